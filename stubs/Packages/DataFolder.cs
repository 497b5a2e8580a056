// Part of the stand-ins for outside libraries: where they keep their files, the app's data folder
// that the Android device stand-in sets (Android.App.Application.Context.FilesDir).
using System;
using System.IO;

namespace Packages
{
    internal static class DataFolder
    {
        public static string PathOf(string fileName)
        {
            return Path.Combine(Android.App.Application.Context.FilesDir.AbsolutePath, fileName);
        }

        /// <summary>
        /// Adds one line, stamped with the UTC time, to a record file in the data folder.
        /// </summary>
        public static void AppendLine(string fileName, string line)
        {
            lock (typeof(DataFolder))
            {
                File.AppendAllText(PathOf(fileName), DateTime.UtcNow.ToString("o") + "\t" + line + Environment.NewLine);
            }
        }
    }
}
