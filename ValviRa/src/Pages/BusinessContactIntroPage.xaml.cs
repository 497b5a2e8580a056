/*
 * Code-behind for a page that shows an intro screen for contacting a business. Each public
 * property forwards to the page's view model, but only when that view model is a
 * BusinessContactIntroViewModel; otherwise reads return null and writes are dropped. Setting
 * Conversation or BusinessInfo to a non-null value refreshes the page title from the
 * conversation's display name. Each time the page appears, a view event is logged if BusinessInfo
 * was set beforehand.
 */
using System;
using System.Threading.Tasks;
using ValviRa.Controls;
using ValviRa.Model;
using ValviRa.Model.Extensions;
using ValviRa.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BusinessContactIntroPage : WHModelPage
    {
        public BusinessContactIntroPage()
        {
            pageName = "BusinessContactIntro";

            InitializeComponent();

            // The view model gets this page's Navigation, so it can push or pop pages itself.
            this.BindingContext = new BusinessContactIntroViewModel(this.Navigation);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // No event is logged unless BusinessInfo was assigned before the page appeared.
            if (this.BusinessInfo != null)
            {
                await this.ViewModel.LogBusinessLookupEvent(BusinessInfo, "View Business Contact Intro", this.VendorTypeName, true);
            }
        }

        #region Properties

        public Conversation Conversation
        {
            get
            {
                return (this.ViewModel as BusinessContactIntroViewModel)?.Conversation;
            }
            set
            {
                if (this.ViewModel is BusinessContactIntroViewModel vm)
                {
                    vm.Conversation = value;
                }

                if (value != null)
                {
                    this.UpdateTitleCommand.Execute(null);
                }
            }
        }

        public Model.Server_Requests.BusinessInfo BusinessInfo
        {
            get
            {
                return (this.ViewModel as BusinessContactIntroViewModel)?.BusinessInfo;
            }
            set
            {
                if (this.ViewModel is BusinessContactIntroViewModel vm)
                {
                    vm.BusinessInfo = value;
                }

                // The title comes only from Conversation, so if BusinessInfo is set while
                // Conversation is still null, this refresh leaves the title unchanged.
                if (value != null)
                {
                    this.UpdateTitleCommand.Execute(null);
                }
            }
        }

        public string VendorTypeName
        {
            get
            {
                return (this.ViewModel as BusinessContactIntroViewModel)?.VendorTypeName;
            }
            set
            {
                if (this.ViewModel is BusinessContactIntroViewModel vm)
                {
                    vm.VendorTypeName = value;
                }
            }
        }

        /// <summary>
        /// Write-only: it is passed to the view model and this page never reads it back.
        /// </summary>
        public int? SearchPosition
        {
            set
            {
                if (this.ViewModel is BusinessContactIntroViewModel vm)
                {
                    vm.SearchPosition = value;
                }
            }
        }


        #endregion

        private Command UpdateTitleCommand
        {
            get
            {
                // Each read builds a new Command, so no state is kept between calls.
                return new Command(async () => await UpdateTitleAsync());
            }
        }

        private async Task UpdateTitleAsync()
        {
            // A null Conversation leaves the existing title in place rather than clearing it.
            if (this.Conversation != null)
            {
                this.Title = await this.Conversation?.GetDisplayNameAsync();
            }
        }
    }
}
