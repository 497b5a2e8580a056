/*
 * Sorts and groups vendor lists for display, looks up a vendor's category and type names, and
 * moves a vendor between its stub state and a state filled from business data. IsStubVendor is the
 * shared test. DisplayName and VendorListDisplayName use it to choose between Name and
 * NameEnglish, and ChangeCompletedStateAsync uses it to decide on a booking popup.
 * PopulateFromBusinessInfo fills a vendor from a BusinessInfo and clears the stub flag, and
 * ResetToStub undoes that. The name lookups use concrete stores from DependencyService and fall
 * back to Uncategorized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmHelpers;
using ValviRa.DataStore.Abstractions;
using ValviRa.DataStore.Azure;
using ValviRa.Model.Server_Requests;
using Xamarin.Forms;

namespace ValviRa.Model.Extensions
{
    public static class VendorExtensions
    {
        public static IEnumerable<Grouping<string, Vendor>> FilterAndGroupByType(this IList<Vendor> vendors)
        {
            // Groups by NameEnglish, not by vendor type. Sections are alphabetical, and vendors
            // inside each are ordered by Name.
            var vendorGroups = vendors.OrderBy(vendor => vendor.NameEnglish)
                .ThenBy(vendor => vendor.Name)
                .GroupBy(vendor => vendor.NameEnglish)
                .Select(vendorGroup => new Grouping<string, Vendor>(vendorGroup.Key, vendorGroup))
                .ToList();

            return vendorGroups;
        }

        public static IEnumerable<Grouping<string, Vendor>> FilterByName(this IList<Vendor> vendors)
        {
            // Leaves out stubs and vendors with an empty name, and puts the rest in one
            // alphabetical section keyed by an empty string. The result is an empty list when no
            // vendor qualifies.
            var vendorGroups = vendors.Where(vendor => !vendor.IsStub && vendor.Name.Length > 0)
                .OrderBy(vendor => vendor.Name)
                .GroupBy(vendor => "")
                .Select(vendorGroup => new Grouping<string, Vendor>(vendorGroup.Key, vendorGroup))
                .ToList();

            return vendorGroups;
        }

        public static IEnumerable<Vendor> SortByTypeAndName(this IList<Vendor> vendors)
        {
            // Returns a lazily ordered flat sequence, not groups.
            var vendorTypeGroups =
                vendors.OrderBy(x => x.VendorTypeName)
                    .ThenBy(x => x.Name);

            return vendorTypeGroups;
        }


        public static async Task<string> GetCategoryNameAsync(this Vendor vendor)
        {
            Category category = null;
            if (vendor.CategoryId != null)
            {
                // Any registered implementation other than CategoryStore gives Uncategorized, as
                // does a missing category id or category.
                var categoryStore = DependencyService.Get<ICategoryStore>() as CategoryStore;
                if (categoryStore != null)
                    category = await categoryStore.GetItemAsync(vendor.CategoryId);
            }

            return category?.Name ?? "Uncategorized";
        }

        static async Task<VendorType> GetVendorTypeAsync(this Vendor vendor)
        {
            VendorType vendorType = null;
            if (vendor.VendorTypeId != null)
            {
                var vendorTypeStore = DependencyService.Get<IVendorTypeStore>() as VendorTypeStore;
                if (vendorTypeStore != null)
                    vendorType = await vendorTypeStore.GetItemAsync(vendor.VendorTypeId);
            }

            return vendorType;
        }

        public static async Task<string> GetVendorTypeNameAsync(this Vendor vendor)
        {
            // This never returns null, because a missing type id, store or record each give
            // Uncategorized.
            var vendorType = await vendor.GetVendorTypeAsync();
            return vendorType?.Name ?? "Uncategorized";
        }

        public static bool IsStubVendor(this Vendor vendor)
        {
            // A vendor with IsStub set to false but a blank name still counts as a stub.
            return vendor == null || vendor.IsStub || string.IsNullOrWhiteSpace(vendor.Name);
        }

        public static string DisplayName(this Vendor vendor)
        {
            // Stubs show NameEnglish, and filled vendors show their own Name.
            if (!vendor.IsStubVendor())
                return vendor.Name;
            return vendor.NameEnglish;
        }

        public static string VendorListDisplayName(this Vendor vendor)
        {
            // A null vendor gives "Vendor". A stub whose NameEnglish is Florist gives "Florist
            // Details".
            var name = "Vendor";
            if (vendor != null)
            {
                if (vendor.IsStubVendor())
                    name = vendor.NameEnglish + " Details";
                else
                    name = vendor.Name;
            }

            return name;
        }

        public static void PopulateFromBusinessInfo(this Vendor vendor, BusinessInfo business)
        {
            vendor.Name = business.Name;
            vendor.ContactPhone = business.Phone;
            vendor.ContactUrl = business.Website;
            vendor.Address1 = business.Address1;
            vendor.Address2 = business.Address2;
            vendor.City = business.City;
            vendor.Region = business.Region;
            vendor.PostalCode = business.PostalCode;
            vendor.Country = business.Country;
            vendor.BusinessLookupId = business.BusinessLookupId;
            // Stamps the save time and clears IsStub. Contact names, email and the user-edited
            // flags are left unchanged.
            vendor.BusinessSaveDate = DateTimeOffset.Now;
            vendor.YelpId2 = business.YelpId2;
            vendor.YelpUrl = business.YelpUrl;
            vendor.IsStub = false;
            // An existing SavedFrom is kept, so the first source saved stays until ResetToStub
            // clears it.
            if (vendor.SavedFrom == null)
                vendor.SavedFrom = business.SavedFrom;
        }

        public static void ResetToStub(this Vendor vendor)
        {
            // Puts the name back to NameEnglish, drops business data, contact data and user-edit
            // flags, and clears SavedFrom so the next PopulateFromBusinessInfo records a new
            // source.
            vendor.Name = vendor.NameEnglish;
            vendor.ContactEmail = null;
            vendor.ContactFirstName = null;
            vendor.ContactLastName = null;
            vendor.ContactPhone = null;
            vendor.ContactUrl = null;
            vendor.Address1 = null;
            vendor.Address2 = null;
            vendor.City = null;
            vendor.IsUserEdited = false;
            vendor.IsUserEditedName = false;
            vendor.IsUserUrl = false;
            vendor.Region = null;
            vendor.PostalCode = null;
            vendor.Country = null;
            vendor.BusinessLookupId = null;
            vendor.BusinessSaveDate = null;
            vendor.YelpId2 = null;
            vendor.YelpUrl = null;
            vendor.SavedFrom = null;
            vendor.IsStub = true;
        }
    }
}
