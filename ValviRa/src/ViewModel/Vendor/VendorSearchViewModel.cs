/*
 * Runs a two-step vendor search: the user first finds a place through the GeoNames service, by
 * typed text or by the device's postal code, and then that place, the vendor's type and an
 * optional business name go to the business service. SelectedLocation links the two steps.
 * Choosing a place runs the business search and saves the place in the wedding person store, and
 * LoadPageAsync reads it back so a returning user sees results at once. ShouldShowBusinesses and
 * IsCurrentLocationVisible switch the view between the location list and the business list.
 * Tapping a business logs the tap with its list index and pushes a detail page.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Collections.Generic;
using FormsToolkit;
using MvvmHelpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using ValviRa.Helpers;
using ValviRa.Model;
using ValviRa.Model.Extensions;
using ValviRa.Pages;
using ValviRa.Pages.Vendors;
using ValviRa.Model.Server_Requests;
using ValviRa.Services;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel.Vendor
{
    public class VendorSearchViewModel : VendorViewModelBase
    {
        /// <summary>
        /// Filled by SearchLocationAsync with the GeoNames matches and cleared at the start of each
        /// location search.
        /// </summary>
        public ObservableRangeCollection<GeoNamesLocation> Locations { get; } = new ObservableRangeCollection<GeoNamesLocation>();

        /// <summary>
        /// Holds the results of the latest business search; LoadPageAsync searches again only while
        /// this is empty.
        /// </summary>
        public ObservableRangeCollection<BusinessInfo> Businesses { get; } = new ObservableRangeCollection<BusinessInfo>();

        public VendorSearchViewModel(INavigation navigation)
            : base(navigation)
        {
            // Starts on the location list, since ShouldShowLocations is the inverse of this flag.
            ShouldShowBusinesses = false;
        }

        private bool shouldShowBusinesses;
        public bool ShouldShowBusinesses
        {
            get { return shouldShowBusinesses; }
            set
            {
                SetProperty(ref shouldShowBusinesses, value);
                // ShouldShowLocations has no field of its own, so its change has to be raised here
                // each time the source flag is set.
                OnPropertyChanged(nameof(ShouldShowLocations));
            }
        }

        public bool ShouldShowLocations => !ShouldShowBusinesses;

        /// <summary>
        /// Both services are resolved once per view model from the Forms DependencyService.
        /// </summary>
        private readonly IGeoNamesService geoNamesService = DependencyService.Get<IGeoNamesService>();
        private readonly IBusinessService businessSearchService = DependencyService.Get<IBusinessService>();

        private GeoNamesLocation selectedLocation;
        public GeoNamesLocation SelectedLocation
        {
            get { return selectedLocation; }
            private set
            {
                SetProperty(ref selectedLocation, value);
            }
        }

        /// <summary>
        /// Id that the business service returns with the last result set; it is passed to the
        /// lookup log event.
        /// </summary>
        private string VendorSearchId { get; set; }

        #region Properties

        private string locationSearchText;
        public string LocationSearchText
        {
            get { return locationSearchText; }
            set { SetProperty(ref locationSearchText, value); }
        }

        private string businessSearchText;
        public string BusinessSearchText
        {
            get { return businessSearchText; }
            set { SetProperty(ref businessSearchText, value); }
        }

        private string pageTitle;
        public string PageTitle
        {
            get { return pageTitle; }
            set { SetProperty(ref pageTitle, value); }
        }

        private bool isCurrentLocationVisible;
        public bool IsCurrentLocationVisible
        {
            get { return isCurrentLocationVisible; }
            set
            {
                SetProperty(ref isCurrentLocationVisible, value);
            }
        }

        #endregion

        #region Display Focus Logic

        //kept in ViewModel to separate View from Domain Store

        // returns false if if focus should be set to business name entry
        public async Task<bool> ShouldFocusOnLocationEntry()
        {
            var retVal = false;

            // A null stored location means no place has been picked yet, so the view focuses the
            // location entry; otherwise focus goes to the business name entry.
            var location = await StoreManager.WeddingPersonStore.VendorSearchLocation();
            if (location == null)
            {
                retVal = true; //force focus on location entry if location is empty
            }
            return retVal;
        }
        #endregion

        #region Load

        public override async Task LoadPageAsync(bool sync = false)
        {
            // Vendor may be null here, which leaves the title null.
            PageTitle = Vendor?.FormattedString("Search {0} Title");

            // Restores the place saved by an earlier SelectLocationAsync; when there is one and no
            // results are shown, the business search runs again so the page reopens with results.
            SelectedLocation = await StoreManager.WeddingPersonStore.VendorSearchLocation();
            if (SelectedLocation != null && Businesses.Count == 0)
            {
                await SearchBusinessesAsync();
            }
        }
        #endregion

        #region Command handlers

        private ICommand searchLocationCommand;
        public ICommand SearchLocationCommand => searchLocationCommand ?? (searchLocationCommand = new Command(async () =>
        {
            await SearchLocationAsync(LocationSearchText);
        }));

        /// <summary>
        /// useFirstResult is set only by UseCurrentLocationAsync, so that a postal-code query picks
        /// the first match directly instead of listing matches. Blank text does nothing, and with
        /// no network the method returns before touching IsBusy or the list.
        /// </summary>
        private async Task SearchLocationAsync(string searchText, bool useFirstResult = false)
        {
            // only execute with searchText
            if (!string.IsNullOrWhiteSpace(searchText))
            {
                if (!IsNetworkConnected())
                    return;

                IsBusy = true;
                try
                {
                    // Old matches are cleared before the query, so a null result leaves the list
                    // empty.
                    Locations.Clear();

                    // The country filter and country code come from the app config and are null
                    // when there is no config.
                    var result = await geoNamesService.QueryGeoNames(searchText, ConfigService.AppConfig?.showVendorBrowseCountries, ConfigService.AppConfig?.countryCode);

                    if (result == null)
                        return;

                    // select first location when using postalcode
                    if (useFirstResult && result.geonames.Count > 0)
                    {
                        // Selecting a place runs the business search, so Locations is not filled
                        // in this branch.
                        await SelectLocationAsync(result.geonames.First());
                        return;
                    }

                    Locations.ReplaceRange(result.geonames);
                }
                finally
                {
                    // Also runs on the early returns inside the try, so this method never leaves
                    // the busy flag set.
                    IsBusy = false;
                }
            }
        }

        private ICommand selectLocationCommand;
        public ICommand SelectLocationCommand => selectLocationCommand ?? (selectLocationCommand = new Command<GeoNamesLocation>(async (location) =>
        {
            await SelectLocationAsync(location);
        }));

        private async Task SelectLocationAsync(GeoNamesLocation location)
        {
            // Must be set before SearchBusinessesAsync, which returns at once while
            // SelectedLocation is null; saving the place comes last, after the search has finished
            // or swallowed its error.
            SelectedLocation = location;

            FormsToolkit.MessagingService.Current.SendMessage("HideKeyboard");

            await SearchBusinessesAsync();

            await StoreManager.WeddingPersonStore.UpdateVendorSearchLocation(location);

        }

        private ICommand showLocationListCommand;
        public ICommand ShowLocationListCommand => showLocationListCommand ?? (showLocationListCommand = new Command(ShowLocationList));

        private void ShowLocationList()
        {
            // Lets the user go back from the business list to change the location.
            IsCurrentLocationVisible = true;
            ShouldShowBusinesses = false;
        }

        private ICommand showBusinessListCommand;
        public ICommand ShowBusinessListCommand => showBusinessListCommand ?? (showBusinessListCommand = new Command(ShowBusinessList));

        private void ShowBusinessList()
        {
            IsCurrentLocationVisible = false;
            ShouldShowBusinesses = true;
        }


        private ICommand searchBusinessesCommand;
        public ICommand SearchBusinessesCommand => searchBusinessesCommand ?? (searchBusinessesCommand = new Command(async () =>
        {
            await SearchBusinessesAsync();
        }));

        private async Task SearchBusinessesAsync()
        {
            // With no place chosen there is nothing to search, and the view is left as it is.
            if (SelectedLocation == null)
                return;
            IsCurrentLocationVisible = false;
            ShouldShowBusinesses = true;

            // Shows the chosen place in the location entry; for example, Name "Springfield" and
            // RegionName "Ohio" give "Springfield, Ohio".
            LocationSearchText = $"{SelectedLocation.Name}, {SelectedLocation.RegionName}";
            // Cleared before the query, so a failed search shows an empty list and not the results
            // for the previous place.
            Businesses.Clear();

            IsBusy = true;
            try
            {
                var eventName = "Vendor Search";

                // Vendor.NameEnglish is read without a null check, so Vendor must be set before a
                // search. Latitude and longitude are sent as text and are null when the place
                // lacks them.
                var para = new Dictionary<string, string>
                {
                    {"type", Vendor.NameEnglish},
                    {"lat", SelectedLocation.Lat?.ToString()},
                    {"long", SelectedLocation.Lng?.ToString()},
                    {"city", SelectedLocation.Name},
                    {"state", SelectedLocation.AdminCode1},
                    {"country", SelectedLocation.CountryCode}
                };

                // A business name makes this a name search and changes the logged event name.
                if (!string.IsNullOrEmpty(BusinessSearchText))
                {
                    para["name"] = BusinessSearchText;
                    eventName = "Vendor Add Details Search By Name";
                }
                // Any exception from here through the logging is swallowed by the empty catch
                // below, leaving Businesses as it is at that point.
                var businessSearchResult = await businessSearchService.SearchForBusinesses(para);

                Businesses.ReplaceRange(businessSearchResult.businesses);
                // Kept for the lookup event below.
                VendorSearchId = businessSearchResult.vendorSearchId;
                LogService.LogUserSpecialAction("Vendor Search Performed", vendorTypeName: Vendor?.VendorTypeName, location: selectedLocation);

                await LogBusinessLookupEvent(Vendor, eventName, false, VendorSearchId);
            }
            catch
            {
                // ignored
            }
            finally
            {
                IsBusy = false;
            }
        }

        private ICommand useCurrentLocationCommand;
        public ICommand UseCurrentLocationCommand => useCurrentLocationCommand ?? (useCurrentLocationCommand = new Command(async () =>
        {
            await UseCurrentLocationAsync();
        }));

        private async Task UseCurrentLocationAsync()
        {
            // Stays Unknown if the check or the request throws, which skips the location lookup.
            var status = PermissionStatus.Unknown;

            try
            {
                status = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();

                // The user is asked only when the permission is not already granted.
                if (status != PermissionStatus.Granted)
                    status = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
            }
            catch (Exception) { }

            if (status == PermissionStatus.Granted)
            {
                try
                {
                    await Task.Delay(300);

                    IsBusy = true;

                    // The cached position is tried first; a fresh position is requested only when
                    // none is cached.
                    var location = await Geolocation.GetLastKnownLocationAsync();
                    location = location ?? await Geolocation.GetLocationAsync();

                    if (location != null)
                    {
                        // Reverse geocoding; only the first placemark is used.
                        var address = (await Geocoding.GetPlacemarksAsync(location)).FirstOrDefault();
                        if (address != null)
                        {

                            // The postal code is sent as a GeoNames query with useFirstResult, so
                            // the first match is selected and businesses are searched without
                            // showing the list; a blank postal code makes SearchLocationAsync do
                            // nothing.
                            await SearchLocationAsync(address.PostalCode, true);
                        }
                    }
                }
                catch (Exception)
                {
                    // ignored
                }
                finally
                {
                    IsBusy = false;
                }
            }
        }

        private ICommand selectBusinessCommand;
        public ICommand SelectBusinessCommand => selectBusinessCommand ?? (selectBusinessCommand = new Command<BusinessInfo>(async (business) =>
        {
            await SelectBusinessAsync(business);
        }));

        private async Task SelectBusinessAsync(BusinessInfo business)
        {
            if (business != null)
            {
                if (!IsNetworkConnected())
                    return;

                // The business's index in the current results, or -1 if it is not there; the same
                // value goes to the detail page and to both log calls.
                var position = Businesses.IndexOf(business);

                var page = new BusinessDetailPage
                {
                    Vendor = Vendor,
                    Business = business,
                    SearchPosition = position,
                    SearchLocation = SelectedLocation
                };

                LogService.LogUserSpecialAction("Vendor Search Business Tapped", business, Vendor?.VendorTypeName, SelectedLocation, position);

                await LogBusinessLookupEvent(business, "VendorPicker Browse Row Tap", Vendor?.VendorTypeName, false, position);

                await NavigationService.PushAsync(Navigation, page);
            }
        }
        #endregion
    }
}
