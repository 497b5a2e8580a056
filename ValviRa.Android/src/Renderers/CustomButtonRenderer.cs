/*
 * Registers the Android renderer for the shared CustomButton control; the renderer adds nothing to
 * the stock ButtonRenderer beyond passing its context through.
 */
using Android.Content;
using Xamarin.Forms;
using ValviRa.Android.Renderers;
using Xamarin.Forms.Platform.Android;
using Android.Graphics.Drawables;

[assembly: ExportRenderer(typeof(ValviRa.Controls.CustomButton), typeof(CustomButtonRenderer))]
namespace ValviRa.Android.Renderers
{
    public class CustomButtonRenderer : ButtonRenderer
    {
        public CustomButtonRenderer(Context context) : base(context)
        { }
    }
}
