namespace ValviRa.Controls
{
    /// <summary>
    ///     Base page for pages of wedding list
    /// </summary>
    public class WeddingPageBase : WHModelPage
    {
        protected WeddingPageBase()
        {
            // Pages of the wedding list reload when this shared message is sent.
            RefreshPageMessageKey = "Wedding_list_changed";
        }
    }
}
