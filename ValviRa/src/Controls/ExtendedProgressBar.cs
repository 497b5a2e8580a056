using Xamarin.Forms;

namespace ValviRa.Controls
{
    /// <summary>
    /// Progress bar with an outline; the platform renderer draws the border.
    /// </summary>
    public class ExtendedProgressBar : ProgressBar
    {
        /// <summary>
        /// The thickness defaults to 0 and the colour to Color.Default. The platform renderer reads
        /// both values when it draws the outline.
        /// </summary>
        public static readonly BindableProperty BorderThicknessProperty =
            BindableProperty.Create(nameof(BorderThickness), typeof(float), typeof(ExtendedProgressBar), 0f);

        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(ExtendedProgressBar), Color.Default);

        public float BorderThickness
        {
            get => (float)GetValue(BorderThicknessProperty);
            set => SetValue(BorderThicknessProperty, value);
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }
    }
}
