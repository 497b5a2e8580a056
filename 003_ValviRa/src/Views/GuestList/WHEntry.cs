using Xamarin.Forms;

namespace ValviRa.Views.GuestList
{
    /// <summary>
    /// Entry of the guest name form.
    /// </summary>
    public class WHEntry : Entry
    {
    }
}
