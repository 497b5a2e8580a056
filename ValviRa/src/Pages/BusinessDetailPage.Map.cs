/*
 * Shows the current business on the map: old pins are cleared, a lookup event is logged, then the
 * map centers on the business with one labeled pin, or hides when coordinates are missing.
 */
using System;
using ValviRa.Model.Server_Requests;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using ValviRa.ViewModel;
using Xamarin.Forms.Xaml;

namespace ValviRa.Pages
{
    public partial class BusinessDetailPage : Pages.Vendors.VendorPageBase
    {
        async void LoadMap()
        {
            // Clearing first means no stale pin remains if this business has no coordinates.
            MapView.Pins.Clear();
            if (Business != null)
            {
                await ViewModel.LogBusinessLookupEvent(Business, "Business Detail View", Vendor?.VendorTypeName,
                    false, SearchPosition);
            }

            // Both must be non-null because their .Value is read below.
            if (Business?.Latitude != null && Business?.Longitude != null)
            {
                MapView.IsVisible = true;
                MapView.MoveToRegion(MapSpan.FromCenterAndRadius(
                        new Position(Business.Latitude.Value, Business.Longitude.Value), Distance.FromMiles(3)));

                var pin = new Pin
                {
                    Position = new Position(Business.Latitude.Value, Business.Longitude.Value),
                    Label = Business.Name
                };

                MapView.Pins.Add(pin);
            }
            else
            {
                MapView.IsVisible = false;
            }
        }
    }
}
