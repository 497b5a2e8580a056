// Stand-in for the bitmap side of Android.Widget.ImageView (Mono.Android): an image view shows a decoded bitmap.
using Android.Graphics;

namespace Android.Widget
{
    public partial class ImageView
    {
        /// <summary>The bitmap shown, or null.</summary>
        public Bitmap ImageBitmap { get; private set; }

        public void SetImageBitmap(Bitmap bm)
        {
            ImageBitmap = bm;
            ImageResource = 0;
        }
    }
}
