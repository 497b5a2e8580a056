/*
 * Page for editing account info; its view model gets the page's Navigation, and each time the page
 * appears it waits half a second, then focuses either the email entry or the first entry.
 */
using System;
using System.Threading.Tasks;

using ValviRa.Behaviors;
using ValviRa.Controls;
using ValviRa.ViewModel;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Pages {
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class AccountChangeInfoPage : WHModelPage {
        /// <summary>
        /// Read only in OnAppearing, so set it before the page shows; left false, FirstEntry gets
        /// focus.
        /// </summary>
        public bool IsEmailFirstFocus { get; set; } = false;

        public AccountChangeInfoPage () {
            pageName = "Account Change Info";

            InitializeComponent ();

            BindingContext = new AccountChangeInfoViewModel (Navigation);
        }

        protected override async void OnAppearing () {
            base.OnAppearing ();

            await Task.Delay (500);

            if (IsEmailFirstFocus) {
                EmailEntry.Focus ();
            } else {
                FirstEntry.Focus ();
            }
        }
    }
}
