/*
 * Registered for every Xamarin.Forms Picker, not a custom subclass, so all pickers in the app get
 * the fixed typeface and size from UpdateFont.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Java.Lang;
using ValviRa.Android.Helpers;
using ValviRa.Android.Renderers;
using ValviRa.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;
using AWidget = Android.Widget;

[assembly: ExportRenderer(typeof(Xamarin.Forms.Picker), typeof(CustomPickerRenderer))]
namespace ValviRa.Android.Renderers
{
    public class CustomPickerRenderer : Xamarin.Forms.Platform.Android.AppCompat.PickerRenderer
    {
        public CustomPickerRenderer(Context context)
            : base(context)
        {
        }

        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            UpdateFont();
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            // Runs ahead of base layout so the forced font is in place before the control is laid
            // out.
            UpdateFont();
            base.OnLayout(changed, l, t, r, b);
        }

        /// <summary>
        /// Same styling as the date picker: light sans-serif at size 16, reapplied on attach and on
        /// every layout.
        /// </summary>
        protected void UpdateFont()
        {
            // Control must already be set, since neither line checks it for null.
            Control.Typeface = TypefaceSpan.GetTypeface(Context, "sans-serif-light", false);
            // A bare TextSize is read as scaled pixels, so 16 follows the user's font-scale
            // setting.
            Control.TextSize = 16;
        }
    }
}
