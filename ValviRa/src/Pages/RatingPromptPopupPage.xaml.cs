/*
 * Popup page whose three buttons each record a rating choice through HappyRater and then dismiss
 * the popup, at most once per page instance.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using ValviRa.Helpers;
using Xamarin.Forms.Xaml;

namespace ValviRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RatingPromptPopupPage
    {
        /// <summary>
        /// Set once the page starts closing and never reset, so later taps do not pop again.
        /// </summary>
        bool closed;

        public RatingPromptPopupPage()
        {
            InitializeComponent();
        }

        async Task ClosePopup()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0 && !closed)
            {
                // Set before awaiting so a tap arriving while PopAsync runs already sees it and
                // skips a second pop.
                closed = true;
                await PopupNavigation.Instance.PopAsync();
            }
        }

        async void RateNow(object sender, EventArgs e)
        {
            HappyRater.RateNow();
            await ClosePopup();
        }

        async void RemindMe(object sender, EventArgs e)
        {
            HappyRater.RemindMe();
            await ClosePopup();
        }

        async void NoRating(object sender, EventArgs e)
        {
            HappyRater.LeaveMeAlone();
            await ClosePopup();
        }
    }
}
