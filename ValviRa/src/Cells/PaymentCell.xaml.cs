/*
 * Shows a Payment in a task list cell; its handler marks the bound payment not completed, then
 * notifies the enclosing TaskListView through the cell's parent chain, and ClearBindings detaches
 * the three labels' text bindings.
 */
using System;
using ValviRa.Controls;
using ValviRa.Model;
using ValviRa.Model.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentCellView : TaskCellView
    {
        private async void ChangePaymentCompletedStatus(object sender, EventArgs e)
        {
            var payment = this.BindingContext as Payment;

            // Awaited first, so the list view is notified only after the state change finishes.
            await payment.ChangeCompletedStateAsync(false);

            ((this.Parent as TaskCell)?.Parent as TaskListView)?.OnTaskStatusChanged(payment);
        }

        public PaymentCellView()
        {
            this.InitializeComponent();
        }

        public override void ClearBindings()
        {
            this.PaymentNameLabel.RemoveBinding(Label.TextProperty);
            this.PaymentAmountLabel.RemoveBinding(Label.TextProperty);
            this.PaymentMemoLabel.RemoveBinding(Label.TextProperty);
        }
    }
}
