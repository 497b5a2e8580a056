namespace ValviRa.Controls
{
    /// <summary>
    /// One segment of a CustomSegmentedControl.
    /// </summary>
    public class SegmentedControlOption
    {
        public string Text { get; set; }
    }
}
