/*
 * Backs a page that lists the user's weddings and switches the active one. Loading flags the entry
 * whose weddingId equals Settings.WeddingId and rebuilds a date-ordered copy of the list. Tapping
 * an entry moves the highlight flag to it. Done pushes pending store changes, then either leaves
 * the page when the pick is already active or asks the wedding service to load the new one. IsBusy
 * keeps loading and cancelling from running twice.
 */
using MvvmHelpers;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ValviRa.Helpers;
using ValviRa.Interfaces;
using ValviRa.Model;
using ValviRa.Model.Server_Requests;
using ValviRa.Services;
using Xamarin.Forms;
using FormsToolkit;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel.Wedding
{
    public class WeddingSelectViewModel : ViewModelBase
    {
        /// <summary>
        /// Resolved from Xamarin.Forms' DependencyService when the instance is created, and used
        /// only to switch weddings.
        /// </summary>
        private readonly IWeddingService weddingService = DependencyService.Get<IWeddingService>();
        /// <summary>
        /// Source list, kept in the order it was filled. WeddingInfosSorted is rebuilt from it only
        /// by SortWeddingInfos during LoadPageAsync.
        /// </summary>
        public ObservableRangeCollection<WeddingInfo> WeddingInfos { get; set; } = new ObservableRangeCollection<WeddingInfo>();
		public ObservableRangeCollection<WeddingInfo> WeddingInfosSorted { get; } = new ObservableRangeCollection<WeddingInfo>();

		WeddingInfo selectedWeddingInfo;
        public WeddingInfo SelectedWeddingInfo
        {
            get { return selectedWeddingInfo; }
            set { SetProperty(ref selectedWeddingInfo, value); }
        }

        public WeddingSelectViewModel(Xamarin.Forms.INavigation navigation)
             :base(navigation)
        {

        }

		/// <summary>
		/// OrderBy is a stable sort, so weddings with the same date keep their WeddingInfos order.
		/// ReplaceRange swaps the whole contents in one call rather than item by item.
		/// </summary>
		void SortWeddingInfos()
		{
			WeddingInfosSorted.ReplaceRange(WeddingInfos.OrderBy(x => x.weddingDate));
		}

		ICommand selectWeddingInfoCommand;
        /// <summary>
        /// Built on first read and cached, so bindings always get the same command.
        /// </summary>
        public ICommand SelectWeddingInfoCommand => selectWeddingInfoCommand ?? (selectWeddingInfoCommand = new Command<WeddingInfo>(weddingInfo => { SelectWeddingInfo(weddingInfo); }));

        /// <summary>
        /// Clears IsSelectedInList on the previous pick and sets it on the new one. It writes the
        /// backing field, so no SelectedWeddingInfo change notification is raised here.
        /// </summary>
        void SelectWeddingInfo(WeddingInfo weddingInfo)
        {
            if (selectedWeddingInfo != null)
            {
                selectedWeddingInfo.IsSelectedInList = false;
            }
            selectedWeddingInfo = weddingInfo;
            selectedWeddingInfo.IsSelectedInList = true;
        }
        ICommand doneButtonCommand;
        public ICommand DoneButtonCommand => doneButtonCommand ?? (doneButtonCommand = new Command(async ()=>{ await UseSelectedWeddingInfo(); }));

        /// <summary>
        /// Does nothing when no wedding has been picked.
        /// </summary>
        async Task UseSelectedWeddingInfo()
        {
            if (SelectedWeddingInfo != null)
            {
                // Local edits to the current wedding are pushed before any switch, even when the
                // user ends up returning to the same wedding.
                if (!string.IsNullOrEmpty(Settings.WeddingId))
                {
                    // Push out any changed to the wedding
                    await StoreManager.PushAsync();
                }
                
                // See if we are using the selected wedding
                if(Settings.WeddingId == selectedWeddingInfo.weddingId)
                {
                    // Choosing the wedding that is already active needs no reload, so the page
                    // just closes.
                    await NavigationService.TryPopAsync(Navigation, true);
                    return;
                }
                
                // Set the weddingId and let the firstpage fix things up
                IsBusy = true;
                // The finally block resets IsBusy even if LoadWeddingAsync throws; the exception
                // itself is not caught here.
                try
                {
                    await weddingService.LoadWeddingAsync(selectedWeddingInfo.weddingId);
                }
                finally
                {
                    IsBusy = false;
                }
            }
        }

        public override async Task LoadPageAsync(bool sync = false)
        {
            // Also returns when a switch or cancel has set IsBusy. Base loading runs before this
            // method sets the flag itself.
            if(IsBusy) { return; }

            // Loads wedding off the service or the local database
            await base.LoadPageAsync(sync);

			try
			{
                IsBusy = true;

                // With no active wedding nothing is preselected. Otherwise only the first entry
                // with a matching weddingId is selected and flagged.
                if(!string.IsNullOrEmpty(Settings.WeddingId))
                {
                    foreach(WeddingInfo info in WeddingInfos)
                    {
                        if(Settings.WeddingId == info.weddingId)
                        {
                            SelectedWeddingInfo = info;
                            info.IsSelectedInList = true;
                            break;
                        }
                    }
                }

                // Sort Wedding Infos
                SortWeddingInfos();
			}
			catch (Exception ex)
			{
				// Failures while matching or sorting become an "error" message rather than being
				// thrown. Errors from the base load happen outside this try and still propagate.
				MessagingService.Current.SendMessage("error", ex);
			}
			finally
			{
				IsBusy = false;
			}
        }

        /// <summary>
        /// Bound image name for the cancel button. The image is named only when a wedding is
        /// already active.
        /// </summary>
        public string CancelButton
        {
            get
            {
                if(!string.IsNullOrEmpty(Settings.WeddingId))
                {
                    return "cancel_button.png";
                }
                else
                {
                    return "";
                }
            }
        }


        /// <summary>
        /// Unlike the other commands, a new Command is built on every read.
        /// </summary>
        public ICommand CancelCommand => new Command(async ()=> { await CancelAsync(); });
        async Task CancelAsync()
        {
            // Blocks repeated taps while the page pops. IsBusy is not reset afterwards.
            if(IsBusy) { return; }
            IsBusy = true;

            await NavigationService.TryPopAsync(Navigation, true);
        }
    }
}
