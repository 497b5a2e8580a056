/*
 * Chooses a list cell template by each item's runtime type. Invitation items use
 * InvitationTemplate, and WeddingPerson items use PersonTemplate.
 */
using ValviRa.Model;
using Xamarin.Forms;

namespace ValviRa.Cells
{
    public class PlanningTeamTemplateSelector : DataTemplateSelector
    {
        public PlanningTeamTemplateSelector()
        {

        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is Invitation)
            {
                return InvitationTemplate;
            }
            else if (item is WeddingPerson)
            {
                return PersonTemplate;
            }

            // Items of any other type, or a null item, get no template.
            return null;
        }

        public DataTemplate PersonTemplate { get; set; }
        public DataTemplate InvitationTemplate { get; set; }
    }
}
