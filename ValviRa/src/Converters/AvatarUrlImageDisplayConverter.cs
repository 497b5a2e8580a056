using System;
using System.Globalization;
using Xamarin.Forms;

namespace ValviRa.Converters
{
    /// <summary>
    /// Shows the picture at the avatar URL, or the blank avatar when there is none.
    /// </summary>
    public class AvatarUrlImageDisplayConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var avatarUrl = value as string;
            return (ImageSource)(string.IsNullOrEmpty(avatarUrl) ? "avatar_blank.png" : avatarUrl);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
