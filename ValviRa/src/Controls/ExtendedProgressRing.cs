using ProgressRingControl.Forms.Plugin;
using Xamarin.Forms;

namespace ValviRa.Controls
{
    /// <summary>
    /// Progress ring with an outline round both edges of the ring; the platform renderer draws the
    /// border.
    /// </summary>
    public class ExtendedProgressRing : ProgressRing
    {
        public static readonly BindableProperty BorderThicknessProperty =
            BindableProperty.Create(nameof(BorderThickness), typeof(double), typeof(ExtendedProgressRing), 0d);

        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(ExtendedProgressRing), Color.Default);

        public double BorderThickness
        {
            get => (double)GetValue(BorderThicknessProperty);
            set => SetValue(BorderThicknessProperty, value);
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }
    }
}
