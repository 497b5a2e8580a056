// Stand-in for the Android device (Mono.Android): the application context and its data folder.
// The device runner creates the Application; stand-ins keep their files under Context.FilesDir.
using System;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public virtual void Dispose()
        {
        }
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path)
        {
            AbsolutePath = System.IO.Path.GetFullPath(path);
        }

        public string AbsolutePath { get; }
    }
}

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public Context(string filesDir)
        {
            System.IO.Directory.CreateDirectory(filesDir);
            FilesDir = new Java.IO.File(filesDir);
        }

        public virtual Java.IO.File FilesDir { get; }
    }
}

namespace Android.App
{
    public class Application : Android.Content.Context
    {
        public Application(string filesDir) : base(filesDir)
        {
            Context = this;
        }

        public static Android.Content.Context Context { get; private set; }
    }
}
