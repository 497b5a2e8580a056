/*
 * Renders FastImage elements on Android by deciding, for each ImageUrl, whether it names an image
 * bundled with the app or one to fetch. Known file names are looked up in a static map and shown
 * directly from drawable resources. Any other string goes to an ImageLoader, created per element,
 * which displays it into the native image view. The URL is applied when an element is attached and
 * again whenever its ImageUrl property changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Android.Content;
using ValviRa.Android.Libraries.MonoDroidToolkit.ImageLoader;
using ValviRa.Controls;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(FastImage), typeof(ValviRa.Android.Renderers.FastImageRenderer))]
namespace ValviRa.Android.Renderers
{
    public class FastImageRenderer : ImageRenderer
    {
        /// <summary>
        /// Created anew in OnElementChanged each time a new element is attached. SetImageUrl relies
        /// on that having run first.
        /// </summary>
        ImageLoader _imageLoader;
        /// <summary>
        /// Filled once in the static constructor and only read afterwards. All renderers share it.
        /// </summary>
        static readonly Dictionary<string, int> ImageResourcesByName;

        public FastImageRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Image> e)
        {
            // The base call runs first so that the base renderer sets up Control before
            // SetImageUrl checks it.
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                var fastImage = e.NewElement as FastImage;
                // A new loader replaces any previous one whenever the renderer gets a new element,
                // even one that is not a FastImage.
                _imageLoader = new ImageLoader(global::Android.App.Application.Context, 64, 40);
                if (fastImage != null)
                {
                    SetImageUrl(fastImage.ImageUrl);
                }
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (Control != null && Element != null)
            {
                // Only ImageUrl changes trigger a reload. If the event argument is null, e?. makes
                // the comparison false instead of throwing.
                if ("ImageUrl".Equals(e?.PropertyName))
                {
                    var fastImage = Element as FastImage;
                    if (fastImage != null)
                    {
                        SetImageUrl(fastImage.ImageUrl);
                    }
                }
            }
        }

        private void SetImageUrl(string imageUrl)
        {
            if (Control == null)
            {
                return;
            }

            // A null URL leaves the image that is already shown in place.
            if (imageUrl == null)
            {
                return;
            }

            // Stays -1 for any name not in the map, and the loader receives that value as its
            // default-image resource id.
            var resourceIdAsDefaultImage = -1;

            // The lookup uses the exact, case-sensitive name. For example, "band.png" hits the
            // map, while "Band.png" or a path ending in band.png falls through to the loader.
            if (ImageResourcesByName.ContainsKey(imageUrl))
            {
                resourceIdAsDefaultImage = ImageResourcesByName[imageUrl];
                Control.SetImageResource(resourceIdAsDefaultImage);
                // Returning here keeps the loader from also handling a bundled name.
                return;
            }

            // Every other string, such as a remote URL, goes to the loader together with the view
            // it should fill.
            _imageLoader.DisplayImage(imageUrl, Control, resourceIdAsDefaultImage);
        }

        /// <summary>
        /// Maps each bundled image file name, including its extension, to its generated drawable
        /// id. A new bundled image needs an entry here, or FastImage passes its name to the loader
        /// instead of using the resource.
        /// </summary>
        static FastImageRenderer()
        {
            ImageResourcesByName = new Dictionary<string, int>
            {
                {"activity_icon.png", Resource.Drawable.activity_icon},
                {"bakery_photo.jpg", Resource.Drawable.bakery_photo},
                {"band.png", Resource.Drawable.band},
                {"band_photo.jpg", Resource.Drawable.band_photo},
                {"beauty.png", Resource.Drawable.beauty},
                {"cake.png", Resource.Drawable.cake},
                {"caterer_photo.jpg", Resource.Drawable.caterer_photo},
                {"clothing.png", Resource.Drawable.clothing},
                {"current_location.png", Resource.Drawable.current_location},
                {"decor.png", Resource.Drawable.decor},
                {"decorations_photo.jpg", Resource.Drawable.decorations_photo},
                {"dj_photo.jpg", Resource.Drawable.dj_photo},
                {"dress_shop_photo.jpg", Resource.Drawable.dress_shop_photo},
                {"favors.png", Resource.Drawable.favors},
                {"favors_photo.jpg", Resource.Drawable.favors_photo},
                {"florist_photo.jpg", Resource.Drawable.florist_photo},
                {"flowers.png", Resource.Drawable.flowers},
                {"food.png", Resource.Drawable.food},
                {"gift_registry_photo.jpg", Resource.Drawable.gift_registry_photo},
                {"hair_stylist_photo.jpg", Resource.Drawable.hair_stylist_photo},
                {"honeymoon.png", Resource.Drawable.honeymoon},
                {"hotel_for_oot_guests_photo.jpg", Resource.Drawable.hotel_for_oot_guests_photo},
                {"invitations.png", Resource.Drawable.invitations},
                {"invitations_photo.jpg", Resource.Drawable.invitations_photo},
                {"jewelry.png", Resource.Drawable.jewelry},
                {"jewelry_photo.jpg", Resource.Drawable.jewelry_photo},
                {"lodging.png", Resource.Drawable.lodging},
                {"make_up_artist_photo.jpg", Resource.Drawable.make_up_artist_photo},
                {"misc.png", Resource.Drawable.misc},
                {"music.png", Resource.Drawable.music},
                {"officiant.png", Resource.Drawable.officiant},
                {"officiant_photo.jpg", Resource.Drawable.officiant_photo},
                {"other_photo.jpg", Resource.Drawable.other_photo},
                {"party_horn.png", Resource.Drawable.party_horn},
                {"payment_method.png", Resource.Drawable.payment_method},
                {"photographer.png", Resource.Drawable.photographer},
                {"photographer_photo.jpg", Resource.Drawable.photographer_photo},
                {"planner.png", Resource.Drawable.planner},
                {"rehearsal_dinner_restaurant_photo.jpg", Resource.Drawable.rehearsal_dinner_restaurant_photo},
                {"rentals.png", Resource.Drawable.rentals},
                {"rentals_photo.jpg", Resource.Drawable.rentals_photo},
                {"signal_attention.png", Resource.Drawable.signal_attention},
                {"tour1_android.png", Resource.Drawable.tour1_android},
                {"transportation.png", Resource.Drawable.transportation},
                {"transportation_photo.jpg", Resource.Drawable.transportation_photo},
                {"travel_agent_photo.jpg", Resource.Drawable.travel_agent_photo},
                {"tux_shop_photo.jpg", Resource.Drawable.tux_shop_photo},
                {"vendor.png", Resource.Drawable.vendor},
                {"venue.png", Resource.Drawable.venue},
                {"venue_photo.jpg", Resource.Drawable.venue_photo},
                {"view_nearby.png", Resource.Drawable.view_nearby},
                {"videographer.png", Resource.Drawable.videographer},
                {"videographer_photo.jpg", Resource.Drawable.videographer_photo},
                {"wedding_planner_photo.jpg", Resource.Drawable.wedding_planner_photo},
                {"wedding_registry.png", Resource.Drawable.wedding_registry},
                { "welcome_to_valvira.png", Resource.Drawable.welcome_to_valvira }
            };
        }
    }
}
