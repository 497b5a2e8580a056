/*
 * Renders every Forms Switch as an Android CheckBox with empty text, because the renderer is
 * registered for Xamarin.Forms.Switch itself. The checkbox's checked state and the element's
 * IsToggled are kept in step in both directions.
 */
using System.ComponentModel;
using Android.Content;
using Android.Runtime;
using Android.Widget;
using ValviRa.Android.Renderers;
using ValviRa.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AWidget = Android.Widget;
using Switch = Xamarin.Forms.Switch;

[assembly: ExportRenderer(typeof(Switch), typeof(SwitchRenderer))]
namespace ValviRa.Android.Renderers
{
    public class SwitchRenderer : ViewRenderer<Switch, AWidget.CheckBox>
    {
        public SwitchRenderer(Context context)
            : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Switch> e)
        {
            base.OnElementChanged(e);

            // The checkbox is created once, and its handler is attached before SetNativeControl.
            // Later element changes reuse the same control.
            if (Control == null)
            {
                var checkbox = new AWidget.CheckBox(Context);
                
                checkbox.CheckedChange += CheckBoxCheckedChange;
                SetNativeControl(checkbox);
            }

            Control.Text = "";
            // Skipped when a change only removes the element.
            if (e.NewElement != null)
            {
                Control.Checked = e.NewElement.IsToggled;
            }

        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            switch (e.PropertyName)
            {
                // Matches the property by its string name.
                case "IsToggled":
                    Control.Checked = Element.IsToggled;
                    break;
            }
        }
        
        // Control -> Forms
        private void CheckBoxCheckedChange(object sender, AWidget.CompoundButton.CheckedChangeEventArgs e)
        {
            // Setting Checked from IsToggled raises CheckedChange, which writes back the same
            // value. A BindableProperty raises no PropertyChanged for an unchanged value, so the
            // round trip stops there.
            Element.IsToggled = e.IsChecked;
        }
    }
}
