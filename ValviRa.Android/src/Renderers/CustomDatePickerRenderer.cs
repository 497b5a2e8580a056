/*
 * Swaps the stock Forms date picker control for a plain EditText that shows Element.Date in
 * Element.Format. It opens an Android DatePickerDialog when the field gains focus or when the
 * CustomDatePicker raises ShowDialog. The dialog's callback writes the chosen date back to the
 * element and clears focus; the resulting Date property change then rewrites the text through
 * OnElementPropertyChanged. A fixed light typeface and text size are reapplied when the view is
 * attached and before every layout pass.
 */
using System;
using System.ComponentModel;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ValviRa.Android.Helpers;
using ValviRa.Android.Renderers;
using ValviRa.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using DatePicker = Xamarin.Forms.DatePicker;
using RelativeLayout = Android.Widget.RelativeLayout;
using View = Android.Views.View;

[assembly: ExportRenderer(typeof(CustomDatePicker), typeof(CustomDatePickerRenderer))]
namespace ValviRa.Android.Renderers
{
    public class CustomDatePickerRenderer : DatePickerRenderer
    {
        /// <summary>
        /// Holds the dialog created by the last ShowDatePicker call. It is set to null once a date
        /// is picked, and Dispose hides and releases it if it is still set.
        /// </summary>
        private DatePickerDialog _dialog;

        public CustomDatePickerRenderer(Context context)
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
            UpdateFont();
            base.OnLayout(changed, l, t, r, b);
        }

        protected void UpdateFont()
        {
            Control.Typeface = TypefaceSpan.GetTypeface(Context, "sans-serif-light", false);
            // The TextSize setter on an Android TextView takes scaled pixels (sp).
            Control.TextSize = 16;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
        {
             base.OnElementChanged(e);

            // A new EditText replaces whatever control the base renderer created. This runs before
            // the null check below.
            SetNativeControl(new EditText(Context));

            if (Control == null || e.NewElement == null)
            {
                return;
            }
    
            // SetDate writes the text and also assigns Element.Date its current value again.
            SetDate(Element.Date);

            // Gaining focus opens the dialog; the picker's own ShowDialog event does
            // the same.
            Control.FocusChange += OnPickerClick;

            var element = Element as CustomDatePicker;
            element.ShowDialog += OnPickerClick;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // The shown text depends on both the date and the format, so a change to either one
            // redraws it.
            if (e.PropertyName == DatePicker.DateProperty.PropertyName || e.PropertyName == DatePicker.FormatProperty.PropertyName)
                SetDate(Element.Date);
        }

        protected override void Dispose(bool disposing)
        {
            // Detaching ShowDialog stops the element's event from keeping a reference to this
            // renderer.
            if (Element != null)
            {
                var element = Element as CustomDatePicker;
                element.ShowDialog -= OnPickerClick;
            }

            if (Control != null && _dialog != null)
            {
                _dialog.Hide();
                _dialog.Dispose();
                _dialog = null;
            }

            base.Dispose(disposing);
        }

        void OnPickerClick(object sender, EventArgs e)
        {
            // Focus changes and ShowDialog both arrive here. Losing focus returns early.
            // ShowDialog args are not FocusChangeEventArgs, so that event always opens the dialog.
            var focusArgs = e as View.FocusChangeEventArgs;
            if (focusArgs != null && !focusArgs.HasFocus)
                return;

            ShowDatePicker();
        }

        void SetDate(DateTime date)
        {
            Control.Text = date.ToString(Element.Format);
            Element.Date = date;
        }

        void ShowDatePicker()
        {
            // DatePickerDialog takes zero-based months, so a Forms month of 3 is passed as 2.
            CreateDatePickerDialog(Element.Date.Year, Element.Date.Month - 1, Element.Date.Day);
            _dialog.Show();
        }

        void CreateDatePickerDialog(int year, int month, int day)
        {
            var view = Element;
            var datePicker = Element as CustomDatePicker;

            // When a date is set, the callback updates the element and clears IsFocused through
            // SetValueFromRenderer. Control.ClearFocus then raises a focus-lost event, which
            // OnPickerClick ignores, so no second dialog opens.
            _dialog = new DatePickerDialog(Context, (o, e) =>
            {
                view.Date = e.Date;
                ((IElementController)view).SetValueFromRenderer(VisualElement.IsFocusedProperty, false);
                Control.ClearFocus();
                _dialog = null;
            }, year, month, day);

            // A custom title view shows the picker's Title in 20dp text on a fixed background
            // color. The SetPadding values are raw pixels, not dp.
            TextView textView = new TextView(Context);
            ViewGroup.LayoutParams layoutParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            textView.LayoutParameters = layoutParams;
            textView.SetPadding(50, 30, 10, 0);
            textView.Gravity = GravityFlags.Left;
            textView.SetTextSize(global::Android.Util.ComplexUnitType.Dip, 20);
            textView.Text = datePicker.Title;
            textView.SetTextColor(global::Android.Graphics.Color.ParseColor("#ffffff"));
            textView.SetBackgroundColor(global::Android.Graphics.Color.ParseColor("#84a626"));

            _dialog.SetCustomTitle(textView);
        }
    }
}
