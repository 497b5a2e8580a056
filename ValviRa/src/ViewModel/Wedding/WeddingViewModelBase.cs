/*
 * Shared base for wedding editing pages: it turns the bound Wedding into values that pickers can
 * show and writes edits back into it. Currency is shown by name but stored as an ISO code, and the
 * two are matched by position in two lists from the currency manager. Location and date are
 * derived from the wedding's fields. Setting Wedding seeds the currency and refreshes the
 * location. Saving runs ShouldSaveWedding, updates the store, navigates and then pushes store
 * changes; subclasses override the validation and navigation steps.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Input;
using ValviRa.DataStore.Abstractions;
using ValviRa.Helpers;
using ValviRa.Interfaces;
using FormsToolkit;
using Xamarin.Forms;
using ValviRa.Model;
using System.Threading.Tasks;
using ValviRa.Services;
using ValviRa.Pages;
using Task = System.Threading.Tasks.Task;



namespace ValviRa.ViewModel.Wedding
{

	public class WeddingViewModelBase : ViewModelBase
	{
		/// <summary>
		/// Resolved from DependencyService. Its name list and code list must line up by index,
		/// because SelectedCurrency maps between them only by shared position.
		/// </summary>
		readonly ICurrencyManager currencyManager = DependencyService.Get<ICurrencyManager>();

        DateTime minimumWeddingDate;
        public DateTime MinimumWeddingDate
        {
            get{ return minimumWeddingDate; }
            set{ SetProperty(ref minimumWeddingDate, value); }
        }

        DateTime maximumWeddingDate;
        public DateTime MaximumWeddingDate
        {
            get { return maximumWeddingDate; }
            set { SetProperty(ref maximumWeddingDate, value); }
        }

        List<string> currencyNames;
        /// <summary>
        /// Loaded on first read and kept for the life of the instance; the code list below works
        /// the same way.
        /// </summary>
        public List<string> CurrencyNames{    get{ return currencyNames ?? (currencyNames = currencyManager.CurrencyNames()); } }

        List<string> currencyCodes;
        List<string> CurrencyCodes => currencyCodes ?? (currencyCodes = currencyManager.IsoCurrencyCodes());

        string selectedCurrency;
        /// <summary>
        /// Derives the display name lazily from wedding.Currency. For example, if the code list
        /// holds "EUR" at index 3, the name at index 3 is cached and returned. An unknown code
        /// leaves the value null, so the lookup is tried again on the next read.
        /// </summary>
        public string SelectedCurrency
        {
            get
            {
                if(selectedCurrency == null)
                {
                    if(wedding?.Currency != null)
                    {
                        var index = CurrencyCodes.IndexOf(wedding.Currency);
                        if(index != -1)
                        {
                            selectedCurrency = CurrencyNames[index];
                        }
                    }
                }
                return selectedCurrency;
            }

            set
            {
                // Takes either a display name or an ISO code, checking names first. For example,
                // "USD" is not found among the names but is found at index i among the codes, so
                // the wedding stores codes[i] and the picker shows names[i].
                var defaultIndex = CurrencyNames.IndexOf(value); // Is it a named currency

                if(defaultIndex == -1)// It's an ISO currency
                    defaultIndex = CurrencyCodes.IndexOf(value);

                // An unknown value changes nothing, but the notification below still fires so the
                // picker rereads the current name.
                if(defaultIndex != -1){
                    Wedding.Currency = CurrencyCodes[defaultIndex];
                    selectedCurrency = CurrencyNames[defaultIndex];
                }
                OnPropertyChanged(nameof(SelectedCurrency));
            }
        }

        /// <summary>
        /// The getter joins City and Region, so "Lyon" and "Auvergne" give "Lyon, Auvergne"; a null
        /// part is left out along with its separator. The setter ignores its value and only raises
        /// the change notification.
        /// </summary>
        public string WeddingLocation
        {
            get
            {
                var theseValues = new List<string>();
                if(Wedding?.City != null) { theseValues.Add(Wedding.City); }
                if(Wedding?.Region != null) { theseValues.Add(Wedding.Region); }
                return string.Join(", ", theseValues);
            }

            set
            {
                OnPropertyChanged(nameof(WeddingLocation));
            }
        }

		/// <summary>
		/// Overridden so that assigning a new wedding also refreshes the derived currency and
		/// location values.
		/// </summary>
		public override Model.Wedding Wedding
        {
			get
			{
				return base.Wedding;
			}

			set
			{
				base.Wedding = value;
                if(wedding != null)
                {
                    // A wedding without a currency is given the current region's ISO currency
                    // code. That goes through the SelectedCurrency setter, so it is also written
                    // into the wedding when the code is in the list.
                    SelectedCurrency = wedding.Currency ?? RegionInfo.CurrentRegion.ISOCurrencySymbol;
                }
                // The assigned value is ignored; this only raises the WeddingLocation change.
                WeddingLocation = wedding?.City;
			}
        }

            
        public DateTime WeddingDate
        {
            // Shows the stored date offset in local time, or the current time when there is no
            // wedding or no date. The setter's DateTime is converted implicitly when stored into
            // the wedding.
            get => wedding?.WeddingDate != null ? (wedding?.WeddingDate).Value.LocalDateTime : DateTime.Now;

            set {
                if(wedding != null) {
                    wedding.WeddingDate = value;
                }
                OnPropertyChanged(nameof(WeddingDate));
            }
        }
        
        protected WeddingViewModelBase(INavigation navigation = null)
             : base(navigation)
        {
            // The picker bounds run from now to five years ahead, fixed at construction.
            MaximumWeddingDate = DateTime.Now.AddYears(5);
            MinimumWeddingDate = DateTime.Now;
        }

        #region Wedding store operations
        /// <summary>
        /// Loads the giving item from the store
        /// </summary>
        public override async Task LoadPageAsync(bool sync = false)
        {
			// The reassignment below goes through the WeddingDate setter, which stores the value
			// back into the wedding and notifies bound pickers.
			await base.LoadPageAsync(sync);

            // Convert the UTC DateTime to local, the DatePicker just loads UTC time and shows that, doesn't convert to local first
            if(Wedding?.WeddingDate != null) { WeddingDate = Wedding.WeddingDate.Value.LocalDateTime; }
        }



        #endregion
        #region Role Bindable properties and commands


        ICommand showLocationSearchCommand;
        public ICommand ShowLocationSearchCommand =>
            showLocationSearchCommand ?? (showLocationSearchCommand = 
            new Command(async ()=> { await ShowLocationSearchPage(); }));

        private IWeddingStore WeddingStore => StoreManager.WeddingStore;

        async Task ShowLocationSearchPage()
        {
            // Only the owner gets the search page; for anyone else, or a missing person record,
            // the tap does nothing.
            var wp = await StoreManager.WeddingPersonStore.GetItemAsync(Settings.WeddingPersonId);
            // Only the wedding owner can set the wedding location
            if (wp?.IsWeddingOwner ?? false)
            {
                //Register callback for when a location is selected in page
                MessagingService.Current.Unsubscribe<GeoNamesLocation>("LocationSelected");
                // The unsubscribe just above removes a handler left by an earlier tap that never
                // got a selection. This handler removes itself only after applying a non-null
                // location to an existing wedding.
                MessagingService.Current.Subscribe<GeoNamesLocation>("LocationSelected", 
                                                                     (IMessagingService sender, GeoNamesLocation location) => 
			                                                         {
                    								                    if (Wedding != null && location != null)
                    								                    {
                                                                            //setting city, region
                                                                            Wedding.City = location.Name;
                                                                            // For a US place, Region takes the AdminCode1 value;
                                                                            // for other countries it takes AdminName1.
                                                                            Wedding.Region = location.CountryCode.Equals("US") ? location.AdminCode1 : location.AdminName1;
                                                                            Wedding.Country = location.CountryCode;

                    								                        MessagingService.Current.Unsubscribe<GeoNamesLocation>("LocationSelected");
                                                                            // The setter ignores the Country value; the call
                                                                            // only makes bindings reread City and Region.
                                                                            WeddingLocation = Wedding.Country;
                    								                    }
                                                                     });


                // Pushed after the subscription is in place, so a selection made on that page
                // reaches the handler.
                var page = new LocationSearchPage();
                await NavigationService.PushAsync(Navigation, page, true);

            }


        }

        ICommand setRole1Command;
        public ICommand SetRole1Command =>
            setRole1Command ?? (setRole1Command = new Command<int>(SetRole1));

        /// <summary>
        /// Assumes Wedding is set. WeddingProfileViewModel treats a role of 0 as not chosen.
        /// </summary>
        void SetRole1(int newRole)
        {
            Wedding.Role1 = newRole;
        }


        ICommand setRole2Command;
        public ICommand SetRole2Command =>
            setRole2Command ?? (setRole2Command = new Command<int>(SetRole2));

        void SetRole2(int newRole)
        {
            Wedding.Role2 = newRole;
        }


        #endregion
        #region Save Wedding

        ICommand saveWeddingCommand;
        public ICommand SaveWeddingCommand =>
            saveWeddingCommand ?? (saveWeddingCommand = new Command(async () => await SaveWeddingAsync()));

        async Task SaveWeddingAsync()
        {
            // When validation returns false, nothing is stored, navigated or pushed.
            if(IsBusy) { return; }

            var shouldSaveWedding = await ShouldSaveWedding();

            if (shouldSaveWedding)
            {
                // The local store is updated before the page is left, and PushAsync runs only
                // after navigation completes.
                await SaveTheWedding();
                await NavigateOnWeddingSaveAsync();

				await StoreManager.PushAsync();
			}

        }

        protected async Task SaveTheWedding()
        {
			// IsBusy covers only the store update, and the finally block resets it even if
			// UpdateAsync throws.
			IsBusy = true;
			try
			{
				if (wedding != null)
				{
					// Settings.CurrencyCode is changed even if UpdateAsync then fails.
					Settings.CurrencyCode = Wedding.Currency;
					await WeddingStore.UpdateAsync(wedding);
					MessagingService.Current.SendMessage("Wedding_list_changed");
				}
			}
			finally
			{
                IsBusy = false;
			}
        }

		/// <summary>
		/// Pop the current page off, by default
		/// </summary>
		protected virtual async Task NavigateOnWeddingSaveAsync()
		{
			await NavigationService.TryPopAsync(Navigation, true);
		}


		/// <summary>
		/// Validate the wedding, and return true/false whether this wedding should be saved
		/// </summary>
		protected virtual async Task<bool> ShouldSaveWedding()
		{
			// A missing person record counts as not allowed. WeddingProfileViewModel calls this
			// only after its own field checks pass.
			var wp = await StoreManager.WeddingPersonStore.GetItemAsync(Settings.WeddingPersonId);

			// We only save when current WeddingPerson is able to save the wedding
			return wp?.IsWeddingOwner ?? false;
		}
        /// <summary>
        /// Default to not reloading the wedding
        /// </summary>
        /// <returns>false</returns>
        protected override bool ShouldReloadWedding()
        {
            return false;
        }

        #endregion

    }
}
