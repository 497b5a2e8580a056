/*
 * Restyles every RadioButton segment of the plugin's segmented control. Each button's text is
 * re-wrapped with a sans-serif TypefaceSpan, its text color is set to one fixed value, and its
 * background is set to the custom_selector drawable. The styling is reapplied when the element
 * changes, on every layout pass and whenever the checked segment changes, so it is in place after
 * each of those events.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using SegmentedControl.FormsPlugin.Android;
using ValviRa.Android.Helpers;
using ValviRa.Android.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AWidget = Android.Widget;
using SegmentedControl.FormsPlugin.Abstractions;


[assembly: ExportRenderer(typeof(ValviRa.Controls.CustomSegmentedControl), typeof(CustomFontSegmentedControlRenderer))]
namespace ValviRa.Android.Renderers
{
    public class CustomFontSegmentedControlRenderer : SegmentedControlRenderer
    {

        public CustomFontSegmentedControlRenderer(Context context) : base(context)
        { }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            UpdateFont();
            base.OnLayout(changed, l, t, r, b);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<global::SegmentedControl.FormsPlugin.Abstractions.SegmentedControl> e)
        {
            // The handler is detached from the old control before base.OnElementChanged runs, so
            // one control never gets it twice.
            if (e.OldElement != null && Control != null)
            {
                this.Control.CheckedChange -= this.OnSegmentSelected;
            }

            base.OnElementChanged(e);

            if (Control != null)
            {
               UpdateFont();
               Control.CheckedChange += this.OnSegmentSelected;
            }
        }

        private void OnSegmentSelected(object sender, AWidget.RadioGroup.CheckedChangeEventArgs checkedChangeEventArgs)
        {
            UpdateFont();
        }

        private void UpdateFont()
        {
            if (Control != null)
            {
                var radioGroup = Control;
                // Children that are not RadioButtons are left as they are.
                for (var i = 0; i < radioGroup.ChildCount; i++)
                {
                    var radioButton = radioGroup.GetChildAt(i) as AWidget.RadioButton;
                    if (radioButton != null)
                    {
                      
                        // The current formatted text is copied, and one span covers it from 0 to
                        // Length. ExclusiveExclusive means text inserted at either end later does
                        // not take on the span.
                        var t = new SpannableString(radioButton.TextFormatted);
                        t.SetSpan(new TypefaceSpan(Context, "sans-serif", false), 0, t.Length(), SpanTypes.ExclusiveExclusive);
                        radioButton.TextFormatted = t;

                        radioButton.SetTextColor(Xamarin.Forms.Color.FromHex("0a0a0a").ToAndroid());
                        // The background comes from the app's custom_selector drawable resource.
                        radioButton.SetBackgroundResource(Resource.Drawable.custom_selector);
                    }
                }
            }
        }
    }
}
