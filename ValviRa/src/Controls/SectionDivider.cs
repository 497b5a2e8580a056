using Xamarin.Forms;

namespace ValviRa.Controls
{
    /// <summary>
    /// Thin full-width line between sections, drawn like the list separators.
    /// </summary>
    public class SectionDivider : BoxView
    {
        public SectionDivider()
        {
            HeightRequest = 0.5;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            BackgroundColor = Color.FromHex("#DCDCDC");
        }
    }
}
