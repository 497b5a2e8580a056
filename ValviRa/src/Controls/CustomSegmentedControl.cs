using System.Collections.Generic;
using Xamarin.Forms;

namespace ValviRa.Controls
{
    /// <summary>
    /// Segmented control of the list pages: one segment per option in Children, in order, so
    /// SelectedSegment is the index of the chosen option.
    /// </summary>
    public class CustomSegmentedControl : SegmentedControl.FormsPlugin.Abstractions.SegmentedControl
    {
        public Color TintColor { get; set; }

        public Color SelectedTextColor { get; set; }

        public IList<SegmentedControlOption> Children { get; } = new List<SegmentedControlOption>();
    }
}
