using Xamarin.Forms;

namespace ValviRa.Views.GuestList
{
    /// <summary>
    /// Switch of the guest name form.
    /// </summary>
    public class WHSwitch : Switch
    {
    }
}
