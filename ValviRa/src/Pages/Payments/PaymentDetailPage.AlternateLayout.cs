/*
 * Builds the payment detail view in code as one vertical stack of labels, icons, sub-stacks and a
 * button. Text, colors, visibility and tap actions are bound by property path to the binding
 * context, so the view holds no payment state of its own. Taps reach view-model commands through
 * tap recognizers. The PaidDatePickerPopup and DatePickerPopup members are bound to dates here but
 * are not added to the returned stack.
 */
using Xamarin.Forms;
namespace ValviRa.Pages.Payments
{
    public partial class PaymentDetailPage : PaymentPageBase
    {
        /// <summary>
        /// Besides returning the stack, each call adds a delete item to the page's ToolbarItems as
        /// a side effect.
        /// </summary>
        private View CreatePaymentDetailLayout()
        {
            var deleteItem = new ToolbarItem();
            // The path is resolved against the page's binding context at runtime, so renaming the
            // command in the view model means changing this string too.
            deleteItem.SetBinding(MenuItem.CommandProperty, "DeletePaymentCommand");
            ToolbarItems.Add(deleteItem);

            var amountLabel = new Label();
            // The amount label and the edit icon each get their own recognizer bound to the same
            // command, so tapping either one runs ShowPaymentAmountEditCommand.
            var amountLabelTap = new TapGestureRecognizer();
            amountLabelTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowPaymentAmountEditCommand");
            amountLabel.GestureRecognizers.Add(amountLabelTap);
            // The dotted path reads Amount from the Payment object, and "{0:C}" formats it as
            // currency for the current culture; in en-US, 1234.5 shows as $1,234.50.
            amountLabel.SetBinding(Label.TextProperty, "Payment.Amount", stringFormat: "{0:C}");

            var amountEditIcon = new Image();
            var amountEditIconTap = new TapGestureRecognizer();
            amountEditIconTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowPaymentAmountEditCommand");
            amountEditIcon.GestureRecognizers.Add(amountEditIconTap);

            var totalPaidLabel = new Label();
            totalPaidLabel.SetBinding(Label.TextProperty, "TotalPaid", stringFormat: "{0:C}");

            var totalBalanceLabel = new Label();
            totalBalanceLabel.SetBinding(Label.TextProperty, "TotalBalance", stringFormat: "{0:C}");

            var totalAmountLabel = new Label();
            totalAmountLabel.SetBinding(Label.TextProperty, "TotalAmount", stringFormat: "{0:C}");

            // The recognizer sits on the whole sub-stack, so a tap on the category or vendor label
            // runs ShowTaskVendorListCommand.
            var vendorSection = new StackLayout();
            var vendorSectionTap = new TapGestureRecognizer();
            vendorSectionTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowTaskVendorListCommand");
            vendorSection.GestureRecognizers.Add(vendorSectionTap);

            var categoryLabel = new Label();
            categoryLabel.SetBinding(Label.TextProperty, "Payment.CategoryName");

            var vendorLabel = new Label();
            vendorLabel.SetBinding(Label.TextProperty, "Vendor");

            vendorSection.Children.Add(categoryLabel);
            vendorSection.Children.Add(vendorLabel);

            var completedIcon = new Image();
            // The icon and the label below are shown only while Payment.Completed is true, and
            // tapping either runs ChangePaymentCompletedStatusCommand.
            completedIcon.SetBinding(VisualElement.IsVisibleProperty, "Payment.Completed");
            var completedIconTap = new TapGestureRecognizer();
            completedIconTap.SetBinding(TapGestureRecognizer.CommandProperty, "ChangePaymentCompletedStatusCommand");
            completedIcon.GestureRecognizers.Add(completedIconTap);

            var completedLabel = new Label();
            completedLabel.SetBinding(VisualElement.IsVisibleProperty, "Payment.Completed");
            var completedLabelTap = new TapGestureRecognizer();
            completedLabelTap.SetBinding(TapGestureRecognizer.CommandProperty, "ChangePaymentCompletedStatusCommand");
            completedLabel.GestureRecognizers.Add(completedLabelTap);

            var partialPaymentButton = new Button();
            // Visibility comes from Payment.Completed passed through the NegatingBooleanConverter
            // resource. The explicit cast throws if the resource found under that key is not an
            // IValueConverter.
            partialPaymentButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("Payment.Completed", converter: (IValueConverter)FindStaticResource("NegatingBooleanConverter")));
            partialPaymentButton.SetBinding(Button.CommandProperty, "MakePartialPaymentCommand");
            // Enabled state follows IsNotBusy, separately from the button's command binding.
            partialPaymentButton.SetBinding(VisualElement.IsEnabledProperty, "IsNotBusy");

            var paidDateSection = new StackLayout();
            // The paid date section is shown only while Payment.Completed is true.
            paidDateSection.SetBinding(VisualElement.IsVisibleProperty, "Payment.Completed");

            var paidDateLabel = new Label();
            // "{0:d}" renders the date in the current culture's short date pattern.
            paidDateLabel.SetBinding(Label.TextProperty, "Payment.PaidDate", stringFormat: "{0:d}");
            paidDateSection.Children.Add(paidDateLabel);

            // Both popups bind to the top-level PaidDate and DueDate properties, not to paths
            // under Payment.
            PaidDatePickerPopup.SetBinding(DatePicker.DateProperty, "PaidDate");

            var dueDateSection = new StackLayout();

            DatePickerPopup.SetBinding(DatePicker.DateProperty, "DueDate");

            var calendarIcon = new Image();
            var calendarIconTap = new TapGestureRecognizer();
            // The bound Payment object is passed as the parameter when AddTaskToCalendarCommand
            // runs.
            calendarIconTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Payment");
            calendarIconTap.SetBinding(TapGestureRecognizer.CommandProperty, "AddTaskToCalendarCommand");
            calendarIcon.GestureRecognizers.Add(calendarIconTap);
            dueDateSection.Children.Add(calendarIcon);

            var payeeLabel = new Label();
            var payeeLabelTap = new TapGestureRecognizer();
            payeeLabelTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowPaymentPayeePageCommand");
            payeeLabel.GestureRecognizers.Add(payeeLabelTap);
            // The color path must produce a Color for the label to use it.
            payeeLabel.SetBinding(Label.TextColorProperty, "PaymentPayeeTextColor");
            payeeLabel.SetBinding(Label.TextProperty, "Payment.Payee");

            var paymentMethodLabel = new Label();
            var paymentMethodLabelTap = new TapGestureRecognizer();
            paymentMethodLabelTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowSelectPaymentMethodPageCommand");
            paymentMethodLabel.GestureRecognizers.Add(paymentMethodLabelTap);
            paymentMethodLabel.SetBinding(Label.TextColorProperty, "PaymentMethodTextColor");

            // StackLayout stacks vertically by default, so the order of these Add calls is the
            // on-screen order from top to bottom.
            var layout = new StackLayout();
            layout.Children.Add(amountLabel);
            layout.Children.Add(amountEditIcon);
            layout.Children.Add(totalPaidLabel);
            layout.Children.Add(totalBalanceLabel);
            layout.Children.Add(totalAmountLabel);
            layout.Children.Add(vendorSection);
            layout.Children.Add(completedIcon);
            layout.Children.Add(completedLabel);
            layout.Children.Add(partialPaymentButton);
            layout.Children.Add(paidDateSection);
            layout.Children.Add(dueDateSection);
            layout.Children.Add(payeeLabel);
            layout.Children.Add(paymentMethodLabel);
            return layout;
        }
    }
}
