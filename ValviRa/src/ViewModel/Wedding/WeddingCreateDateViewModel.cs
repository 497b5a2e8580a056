/*
 * First step of creating a wedding. It starts a fresh Wedding dated one year and one day from now,
 * with both roles set to 0. Continuing pushes the names page carrying that same Wedding object.
 * Cancelling broadcasts "create_wedding_canceled" and closes the modal.
 */
using FormsToolkit;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using ValviRa.DataStore.Abstractions;
using ValviRa.Model;
using ValviRa.Pages;
using ValviRa.Services;
using Xamarin.Forms;
using MvvmHelpers;
using ValviRa.Helpers;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel.Wedding
{
    public class WeddingCreateDateViewModel : WeddingViewModelBase
    {
        public WeddingCreateDateViewModel(INavigation navigation)
            : base(navigation)
        {         
            this.Wedding = new Model.Wedding();
            // The local time a year and a day ahead becomes the default date.
            var date = DateTimeOffset.Now;
            date = date.AddYears(1);
            date = date.AddDays(1);
            WeddingDate = date.LocalDateTime;
            this.Wedding.Role1 = 0;
            this.Wedding.Role2 = 0;
        }

        /// <summary>
        /// The constructor assigns Wedding. Sealing the override keeps any further subclass from
        /// changing what that assignment does.
        /// </summary>
        public sealed override Model.Wedding Wedding { get => base.Wedding; set => base.Wedding = value; }

        ICommand weddingCreateDateCommand;
        public ICommand WeddingCreateDateCommand =>
            weddingCreateDateCommand ?? (weddingCreateDateCommand = new Command(async () => await WeddingCreateDateAsync()));

        async Task WeddingCreateDateAsync()
        {
            if (IsBusy)
                return;

            WeddingCreateNamesPage weddingCreateNamesPage = new WeddingCreateNamesPage();
            weddingCreateNamesPage.Wedding = wedding;
            await NavigationService.PushAsync(Navigation, weddingCreateNamesPage, true);
        }

        /// <summary>
        /// A new Command is built on each read, unlike the cached commands elsewhere.
        /// </summary>
        public ICommand CancelCommand =>
            new Command(async () => await CancelAsync());

        async Task CancelAsync()
        {
            
            if (IsBusy)
                return;

            // IsBusy is never cleared here. It blocks both commands while the modal closes.
            IsBusy = true; 

            MessagingService.Current.SendMessage("create_wedding_canceled");

            await Navigation.PopModalAsync();
        }
    }
}
