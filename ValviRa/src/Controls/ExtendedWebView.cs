using Xamarin.Forms;

namespace ValviRa.Controls
{
    /// <summary>
    /// Web view whose platform renderer sizes it to the height of the loaded content and opens
    /// links outside the app.
    /// </summary>
    public class ExtendedWebView : WebView
    {
    }
}
