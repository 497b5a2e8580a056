// Stand-in for ProgressRingControl.Forms.Plugin: the progress ring as a Forms progress bar with a ring
// thickness. (The Android renderer base belongs to the Android device stand-in.)
using Xamarin.Forms;

namespace ProgressRingControl.Forms.Plugin
{
    public class ProgressRing : ProgressBar
    {
        public static readonly BindableProperty RingThicknessProperty =
            BindableProperty.Create(nameof(RingThickness), typeof(double), typeof(ProgressRing), 0d);

        public double RingThickness
        {
            get => (double)GetValue(RingThicknessProperty);
            set => SetValue(RingThicknessProperty, value);
        }
    }
}
