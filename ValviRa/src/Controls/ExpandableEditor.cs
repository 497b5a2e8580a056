using Xamarin.Forms;

namespace ValviRa.Controls
{
    /// <summary>
    /// Editor that grows with its text.
    /// </summary>
    public class ExpandableEditor : Editor
    {
        public ExpandableEditor()
        {
            AutoSize = EditorAutoSizeOption.TextChanges;
        }
    }
}
