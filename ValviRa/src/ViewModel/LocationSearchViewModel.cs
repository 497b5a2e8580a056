/*
 * Drives a location picker in which the user either types a place to search or uses the device's
 * current position. Both paths go through SearchAsync, which queries the geo-names service,
 * limited to the configured country code when one is set. Its results either fill the bindable
 * Locations list or, for the current-location path, go straight to SelectLocationAsync. Selecting
 * a location broadcasts it as a "LocationSelected" message, pops this page and then saves it as
 * the vendor search location. IsBusy is set while work runs, and the current-location command
 * checks it to ignore repeated taps.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using FormsToolkit;
using MvvmHelpers;
using Xamarin.Forms;
using Xamarin.Essentials;

using ValviRa.Controls;
using ValviRa.Helpers;
using ValviRa.Services;
using ValviRa.Pages;

namespace ValviRa.ViewModel
{
    public class LocationSearchViewModel : ViewModelBase
    {
        /// <summary>
        /// Backing fields for the commands, each created on first access and then reused.
        /// </summary>
        ICommand searchCommand;
        ICommand useCurrentLocationCommand;
        ICommand selectLocationCommand;

        readonly IGeoNamesService geoNamesService =
            DependencyService.Get<IGeoNamesService>();

        public ObservableRangeCollection<GeoNamesLocation> Locations { get; }
            = new ObservableRangeCollection<GeoNamesLocation>();

        public LocationSearchViewModel(INavigation navigation) : base(navigation)
        {
        }

        public string SearchText { get; set; }

        /// <summary>
        /// With useFirstResult set, a non-empty result selects its first entry directly instead of
        /// listing matches.
        /// </summary>
        async Task SearchAsync(string searchText, bool useFirstResult = false)
        {
            // Blank or whitespace-only text does nothing and leaves IsBusy and Locations
            // unchanged.
            if (string.IsNullOrWhiteSpace(searchText))
                return;

            IsBusy = true;

            try
            {
                // If AppConfig is null, the country code passed is null.
                var response = await geoNamesService.QueryGeoNames(searchText, null, ConfigService.AppConfig?.countryCode);
                // A null response leaves the current Locations untouched; the finally block still
                // clears IsBusy.
                if (response == null)
                    return;

                if (useFirstResult && response.geonames.Count > 0)
                {
                    await SelectLocationAsync(response.geonames.First());
                    return;
                }

                // ReplaceRange swaps the whole list in one operation, so earlier results are
                // discarded.
                Locations.ReplaceRange(response.geonames);
            }
            finally
            {
                IsBusy = false;
            }
        }

        public ICommand SearchCommand =>
            searchCommand ?? (searchCommand = new Command(async () => await SearchAsync(SearchText)));

        public ICommand UseCurrentLocationCommand =>
            useCurrentLocationCommand ?? (useCurrentLocationCommand = new Command(async () => await UseCurrentLocationAsync()));

        async Task UseCurrentLocationAsync()
        {
            if (IsBusy)
                return;

            try
            {
                IsBusy = true;

                // Permission is checked first, and the user is prompted only when it is not
                // already granted; any other final status skips the lookup.
                var status = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
                if (status != PermissionStatus.Granted)
                    status = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();

                if (status == PermissionStatus.Granted)
                {
                    // Waits 300 ms before asking for a location.
                    await Task.Delay(300);

                    // A cached position is preferred, and a fresh fix is requested only when none
                    // is cached.
                    var location = await Geolocation.GetLastKnownLocationAsync() ??
                        await Geolocation.GetLocationAsync();

                    if (location != null)
                    {
                        var placemark = await Geocoding.GetPlacemarksAsync(location);

                        // Only the postal code of the first placemark is used; no placemark or no
                        // postal code means no search.
                        var part = placemark.FirstOrDefault()?.PostalCode;
                        if (part != null)
                            await SearchAsync(part, true);
                    }
                }
            }
            catch
            {
                // Unable to retrieve location, revert back to manual search
            }
            finally
            {
                IsBusy = false;
            }
        }

        public ICommand SelectLocationCommand =>
            selectLocationCommand ?? (selectLocationCommand = new Command<GeoNamesLocation>(async (location) => await SelectLocationAsync(location)));

        async Task SelectLocationAsync(GeoNamesLocation location)
        {
            // Returns without broadcasting or saving when IsNetworkConnected returns false.
            if(!IsNetworkConnected("Please connect to the Internet to continue.", "Network Required"))
                return;

            MessagingService.Current.SendMessage("LocationSelected", location);
            await NavigationService.TryPopAsync(Navigation, animated: true);

            // The store update runs after the pop has been awaited, so listeners receive the
            // location before it is saved.
            await StoreManager.WeddingPersonStore.UpdateVendorSearchLocation(location);
        }
    }
}
