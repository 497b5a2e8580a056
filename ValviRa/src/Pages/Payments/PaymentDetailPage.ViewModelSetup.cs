/*
 * Creates a payment detail view model, makes it the page's binding context, and binds the page's
 * date, method, memo and color properties and its two edit commands to that view model.
 */
using Xamarin.Forms;
using ValviRa.Model;
using ValviRa.ViewModel.Payment;

namespace ValviRa.Pages.Payments
{
    public partial class PaymentDetailPage : PaymentPageBase
    {
        /// <summary>
        /// ビューモデルの設定
        /// </summary>
        protected override void SetViewModels()
        {
            var vm = new PaymentDetailViewModel();
            // The binding paths below are resolved against this view model.
            BindingContext = vm;
            // 支払日
            SetBinding(DateTextProperty, nameof(PaymentDetailViewModel.PaymentDateText));
            // 支払方法
            SetBinding(PaymentMethodTextProperty, "Payment.Method", BindingMode.TwoWay);
            // TwoWay mode also writes a color set on the page back to the view model.
            SetBinding(PaymentMethodTextColorProperty, nameof(PaymentDetailViewModel.PaymentMethodTextColor), BindingMode.TwoWay);
            // 支払方法変更コマンドの取得
            SetBinding(ShowPaymentMethodEditPageCommandProperty, nameof(PaymentDetailViewModel.ShowPaymentMethodEditPageCommand));
            // メモ・備考
            SetBinding(MemoFieldTextProperty, nameof(PaymentDetailViewModel.PaymentMemoText), BindingMode.TwoWay);
            // Memo text and color are TwoWay, so page-side edits reach the view model.
            SetBinding(MemoFieldColorProperty, nameof(PaymentDetailViewModel.PaymentMemoTextColor), BindingMode.TwoWay);
            // メモ・備考変更コマンドの取得
            SetBinding(ShowMemoEditPageCommandProperty, nameof(PaymentDetailViewModel.ShowPaymentMemoPageCommand));
        }
    }
}
