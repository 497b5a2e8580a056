using System;
using Xamarin.Forms;

namespace ValviRa.Controls
{
    /// <summary>
    /// Date picker that pages open from a tapped row. ShowDatePicker raises ShowDialog, on which
    /// the platform renderer opens its dialog headed by Title.
    /// </summary>
    public class CustomDatePicker : DatePicker
    {
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(CustomDatePicker));

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public event EventHandler ShowDialog;

        public void ShowDatePicker()
        {
            ShowDialog?.Invoke(this, EventArgs.Empty);
        }
    }
}
