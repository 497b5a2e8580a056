using Xamarin.Forms;

namespace ValviRa.Controls
{
    /// <summary>
    /// Image named by ImageUrl: a bundled file name or a web address. The platform renderer loads
    /// it and reloads whenever ImageUrl changes.
    /// </summary>
    public class FastImage : Image
    {
        public static readonly BindableProperty ImageUrlProperty =
            BindableProperty.Create(nameof(ImageUrl), typeof(string), typeof(FastImage));

        public string ImageUrl
        {
            get => (string)GetValue(ImageUrlProperty);
            set => SetValue(ImageUrlProperty, value);
        }
    }
}
