using System;

using Xamarin.Forms;

using ValviRa.Controls;
using ValviRa.Helpers;
using ValviRa.Interfaces;

namespace ValviRa.Pages.Vendors
{
    /// <summary>
    /// Edits the address of a vendor, guest event or guest in place; the caller's own save stores it.
    /// </summary>
    public partial class AddressEditPage : WHModelPage
    {
        public AddressEditPage()
        {
            pageName = "Address Edit";
            InitializeComponent();
        }

        public IHasAddress Addressable
        {
            get => BindingContext as IHasAddress;
            set => BindingContext = value;
        }

        async void Handle_Done_Clicked(object sender, EventArgs e)
        {
            await NavigationService.TryPopAsync(Navigation, true);
        }
    }
}
