/*
 * Chooses a row template for each bound item, switching from the normal to the premier template
 * for business info items that have a profile id.
 */
using Xamarin.Forms;
using ValviRa.Model;
using ValviRa.Model.Server_Requests;

namespace ValviRa.Cells
{
    public class VendorSearchTemplateSelector : DataTemplateSelector
    {
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var itemObj = item as BusinessInfo;
            // Items that are not BusinessInfo, including null, get a null template.
            if (itemObj is null)
                return null;

            var result = NormalTemplate;
            // Empty or whitespace-only ids count as absent, so those items keep the normal
            // template.
            if (!string.IsNullOrWhiteSpace(itemObj.ProfileId))
            {
                result = PremierTemplate;
            }
            return result;
        }

        public DataTemplate NormalTemplate { get; set; }
        public DataTemplate PremierTemplate { get; set; }
    }
}
