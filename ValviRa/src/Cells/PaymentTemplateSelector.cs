/*
 * Picks the cell template for each item in a payments list. A Payment flagged as a header
 * placeholder gets SummaryTemplate, and any other Payment gets PaymentTemplate.
 */
using ValviRa.Model;
using Xamarin.Forms;

namespace ValviRa.Cells
{
    public class PaymentTemplateSelector : DataTemplateSelector
    {
        public PaymentTemplateSelector()
        {

        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var payment = item as Payment;

            // Items that are not Payment objects, including null, get no template at all.
            if (payment == null)
                return null;

            DataTemplate returnTemplate = PaymentTemplate;

            if (payment.IsHeaderPlaceholder)
            {
                returnTemplate = SummaryTemplate;
            }

            return returnTemplate;
        }

        public DataTemplate SummaryTemplate { get; set; }
        public DataTemplate PaymentTemplate { get; set; }
    }
}
