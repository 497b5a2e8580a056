using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;

namespace ValviRa.Converters
{
    /// <summary>
    /// Gives the bundled icon file for a category name; a name without an icon of its own, or no
    /// name, gets the misc icon. The result is a file name, so it fits FastImage.ImageUrl as well
    /// as Image.Source.
    /// </summary>
    public class CategoryNameImageDisplayConverter : IValueConverter
    {
        static readonly Dictionary<string, string> ImagesByCategoryName = new Dictionary<string, string>
        {
            { "Band", "band.png" },
            { "Beauty", "beauty.png" },
            { "Budget", "payment_method.png" },
            { "Cake", "cake.png" },
            { "Clothing", "clothing.png" },
            { "Decor", "decor.png" },
            { "Engagement", "party_horn.png" },
            { "Favors", "favors.png" },
            { "Flowers", "flowers.png" },
            { "Food", "food.png" },
            { "Honeymoon", "honeymoon.png" },
            { "Invitations", "invitations.png" },
            { "Jewelry", "jewelry.png" },
            { "Lodging", "lodging.png" },
            { "Music", "music.png" },
            { "Officiant", "officiant.png" },
            { "Photographer", "photographer.png" },
            { "Planner", "planner.png" },
            { "Registry", "wedding_registry.png" },
            { "Rentals", "rentals.png" },
            { "Transportation", "transportation.png" },
            { "Venue", "venue.png" },
            { "Videographer", "videographer.png" }
        };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string categoryName && ImagesByCategoryName.TryGetValue(categoryName, out var image))
                return image;

            return "misc.png";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
