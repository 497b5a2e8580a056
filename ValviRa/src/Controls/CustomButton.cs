using Xamarin.Forms;

namespace ValviRa.Controls
{
    /// <summary>
    /// Button that the Android head renders with its own renderer.
    /// </summary>
    public class CustomButton : Button
    {
    }
}
