/*
 * Closes this popup by popping the topmost entry of the shared popup stack, at most once per page
 * instance.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WelcomePopupPage : PopupPage
    {
        bool closed = false;
        public WelcomePopupPage()
        {
            InitializeComponent();
        }

        async void OnClose(object sender, EventArgs e)
        {
            if(PopupNavigation.Instance.PopupStack.Count > 0 && !closed)
            {
                // Set before the await so a second close event during the pop animation cannot pop
                // a further popup.
                closed = true;
                await PopupNavigation.Instance.PopAsync();
            }
            
        }
    }
}
