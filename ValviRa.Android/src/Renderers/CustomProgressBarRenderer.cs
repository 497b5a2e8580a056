/*
 * Restyles the Forms progress bar for ExtendedProgressBar. The native bar is stretched to twice
 * its height, and its progress drawable is tinted before each draw. After the base draw, a
 * rectangle outline in the element's BorderColor is stroked around the middle half of the view's
 * height. The border thickness is in density-independent units and is converted to pixels with the
 * display density.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Google.Android.Material.Snackbar;
using ValviRa.Android.Helpers;
using ValviRa.Android.Renderers;
using ValviRa.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Color = Android.Graphics.Color;
using View = Android.Views.View;

[assembly: ExportRenderer(typeof(ExtendedProgressBar), typeof(CustomProgressBarRenderer))]
namespace ValviRa.Android.Renderers
{
    public class CustomProgressBarRenderer : ProgressBarRenderer
    {
        public CustomProgressBarRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<ProgressBar> e)
        {
            base.OnElementChanged(e);

            // ScaleY doubles the bar's drawn height without changing its layout size.
            Control.ScaleY = 2f;
            // ViewGroups skip OnDraw by default; clearing this flag lets the OnDraw override below
            // run.
            SetWillNotDraw(false);
        }

        protected override void OnDraw(Canvas canvas)
        {
            var color = Xamarin.Forms.Color.FromRgb(14, 128, 202).ToAndroid();
            // BlendModeColorFilter exists only from API 29, so older devices use the PorterDuff
            // overload with the same color.
            if ((int)Build.VERSION.SdkInt >= 29) // VERSION_CODES.Q=29 and above only:
            {
                Control.ProgressDrawable?.SetColorFilter(new BlendModeColorFilter(color, BlendMode.SrcIn));
            }
            else
            {
                Control.ProgressDrawable?.SetColorFilter(color, PorterDuff.Mode.SrcIn);
            }

            // A tint list is also set on every draw, in addition to the color filter.
            Control.ProgressTintList = global::Android.Content.Res.ColorStateList.ValueOf(Xamarin.Forms.Color.FromRgb(0, 128, 255).ToAndroid());

            base.OnDraw(canvas);

            DrawOutline(canvas);
        }

        private void DrawOutline(Canvas canvas)
        {
            // The using blocks dispose the native Paint and Path after each draw.
            using (var paint = new Paint { AntiAlias = true })
            using (var path = new Path())
            {
                var ourBorderThickness = ((ExtendedProgressBar)Element).BorderThickness;
                // Without display metrics the path stays empty, so the outline draws nothing.
                if (Context?.Resources?.DisplayMetrics != null)
                {
                    var density = Context.Resources.DisplayMetrics.Density;
                    var borderThicknessInPx = ourBorderThickness * density;

                    var alteredBorderThickness = borderThicknessInPx;

                    // The rectangle is inset by the border width on both sides and runs from 25%
                    // to 75% of the height. For width 300, height 40 and 1dp at density 3, it is
                    // left 3, top 10, right 297, bottom 30.
                    path.AddRect(new RectF(alteredBorderThickness, Height * 0.25f, Width - alteredBorderThickness, Height * 0.75f), Path.Direction.Cw);
                    paint.StrokeWidth = (float)borderThicknessInPx;
                }

                paint.SetStyle(Paint.Style.Stroke);
                paint.Color = ((ExtendedProgressBar)Element).BorderColor.ToAndroid();
                canvas.DrawPath(path, paint);
            }
        }
    }
}
