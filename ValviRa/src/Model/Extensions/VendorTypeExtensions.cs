/*
 * Extension methods on VendorType for category lookup, sorting, stub vendors, and search-screen
 * images and labels. Store access goes through DependencyService and is used only when the
 * registered service is the concrete CategoryStore or VendorStore class. Otherwise the lookups
 * return null, and the category name falls back to "Uncategorized". Search images come from a
 * fixed table of vendor-type names mapped to file names.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.Generic;
using ValviRa.DataStore.Abstractions;
using ValviRa.DataStore.Azure;
using Xamarin.Forms;
using ValviRa.Helpers;

namespace ValviRa.Model.Extensions
{
  public static class VendorTypeExtensions
  {
    /// <summary>
    /// A null vendorType, a null CategoryId, or a registration that is not a CategoryStore gives
    /// null without querying any store.
    /// </summary>
    private static async Task<Category> GetCategoryAsync(this VendorType vendorType)
    {
      Category category = null;
      if (vendorType?.CategoryId != null)
      {
        var categoryStore = DependencyService.Get<ICategoryStore>() as CategoryStore;
        if (categoryStore != null)
          category = await categoryStore.GetItemAsync(vendorType.CategoryId, false);
      }

      return category;
    }
    
    public static async Task<string> GetCategoryNameAsync(this VendorType vendorType)
    {
      var category = await vendorType.GetCategoryAsync();

      // Both a missing category and a category with a null name give "Uncategorized".
      return category?.Name ?? "Uncategorized";
    }

    public static IEnumerable<VendorType> SortByName(this IList<VendorType> vendorTypes)
    {
      // OrderBy is deferred: the list is sorted when the result is enumerated and reflects its
      // contents at that time. A null list throws ArgumentNullException here.
      return vendorTypes.OrderBy(x => x.Name);
    }

    public static async Task<Vendor> GetStubVendor(this VendorType vendorType)
    {
      Vendor result = null;
      var vendorStore = DependencyService.Get<IVendorStore>() as VendorStore;
      if (vendorStore != null)
        result = await vendorStore.GetStubVendorForVendorTypeAsync(vendorType);

      return result;
    }

    public static string VendorListSearchPhoto(this VendorType vendorType)
    {
      string retVal = "";
      // Matching is exact and case-sensitive on Name: "D.J." finds "dj_photo.jpg" but "DJ" gets
      // "", never null.
      if (!string.IsNullOrEmpty(vendorType?.Name) && VendorTypeSearchImages.ContainsKey(vendorType.Name))
        retVal = VendorTypeSearchImages[vendorType.Name];

      return retVal;
    }


    public static string VendorListSearchLabel(this VendorType vendorType)
    {
      if (vendorType == null)
        return null;

      // Returns null for a null vendorType; otherwise VendorStrings builds the label from the
      // vendor type and this template key.
      return VendorStrings.FormattedString(vendorType, "Search {0} Title");
    }
    /// <summary>
    /// Keys must be unique, or the initializer throws when the type is first used. "Honeymoon /
    /// Travel" and "Travel Agent" share one image.
    /// </summary>
    static readonly Dictionary<string, string> VendorTypeSearchImages = new Dictionary<string, string>()
    {
      { "Bakery", "bakery_photo.jpg" },
      { "Band", "band_photo.jpg" },
      { "Caterer", "caterer_photo.jpg" },
      { "Decorations", "decorations_photo.jpg" },
      { "D.J.", "dj_photo.jpg" },
      { "Dress Shop", "dress_shop_photo.jpg" },
      { "Favors", "favors_photo.jpg" },
      { "Florist", "florist_photo.jpg" },
      { "Gift Registry", "gift_registry_photo.jpg" },
      { "Hair Stylist", "hair_stylist_photo.jpg" },
      { "Honeymoon / Travel", "travel_agent_photo.jpg" },
      { "Hotel for out of town guests", "hotel_for_oot_guests_photo.jpg" },
      { "Invitations", "invitations_photo.jpg" },
      { "Jeweler", "jewelry_photo.jpg" },
      { "Make-up Artist", "make_up_artist_photo.jpg" },
      { "Officiant", "officiant_photo.jpg" },
      { "Other", "other_photo.jpg" },
      { "Photographer", "photographer_photo.jpg" },
      { "Rehearsal Dinner Restaurant", "rehearsal_dinner_restaurant_photo.jpg" },
      { "Rentals", "rentals_photo.jpg" },
      { "Transportation", "transportation_photo.jpg" },
      { "Travel Agent", "travel_agent_photo.jpg" },
      { "Tux Shop", "tux_shop_photo.jpg" },
      { "Venue", "venue_photo.jpg" },
      { "Videographer", "videographer_photo.jpg" },
      { "Wedding Planner", "wedding_planner_photo.jpg" }
    };
  }
}
