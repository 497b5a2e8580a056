/*
 * Builds the payment detail page in code, binding controls to view-model properties and commands;
 * resources resolve from the page first, then the application.
 */
using ValviRa.Controls;
using ValviRa.Converters;
using ValviRa.ViewModel.Payment;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Pages.Payments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentDetailPage : PaymentPageBase
    {
        private CustomDatePicker DatePickerPopup;
        private CustomDatePicker PaidDatePickerPopup;

        private void InitializeComponent()
        {
            var vendorNameConverter = new VendorNameLabelDisplayConverter();
            var paidStatusConverter = new PaymentPaidStatusLabelDisplayConverter();
            var paymentMethodConverter = new PaymentMethodLabelDisplayConverter();

            Resources = new ResourceDictionary();
            Resources.Add("VendorNameLabelDisplayConverter", vendorNameConverter);
            Resources.Add("PaymentPaidStatusLabelDisplayConverter", paidStatusConverter);
            Resources.Add("PaymentMethodLabelDisplayConverter", paymentMethodConverter);

            Title = "Payment Details";
            NavigationPage.SetBackButtonTitle(this, "Back");
            SetDynamicResource(BackgroundColorProperty, "ViewBackground");

            var deleteItem = new ToolbarItem { IconImageSource = "trash_button.png" };
            deleteItem.SetBinding(MenuItem.CommandProperty, "DeletePaymentCommand");
            ToolbarItems.Add(deleteItem);

            var decimalCurrencyConverter = (IValueConverter)FindStaticResource("DecimalCurrencyConverter");
            var stringHasValueConverter = (IValueConverter)FindStaticResource("StringHasValueBooleanConverter");

            var scrollView = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var mainLayout = new StackLayout
            {
                Padding = new Thickness(0),
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            mainLayout.SetDynamicResource(BackgroundColorProperty, "ViewBackground");

            // Amount and totals
            var summaryLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(10),
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };

            var amountLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Padding = new Thickness(10),
                Spacing = 0
            };
            amountLayout.SetDynamicResource(BackgroundColorProperty, "ViewBackground");
            var amountLayoutTap = new TapGestureRecognizer();
            amountLayoutTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowPaymentAmountEditCommand");
            amountLayout.GestureRecognizers.Add(amountLayoutTap);

            var amountHeaderLabel = new Label
            {
                Text = "Amount",
                Margin = new Thickness(0),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            amountHeaderLabel.SetDynamicResource(StyleProperty, "WHTableHeaderTextStyle");
            amountLayout.Children.Add(amountHeaderLabel);

            var amountEntryLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                Margin = new Thickness(0, 10, 0, 0),
                Padding = new Thickness(10, 10, 10, 10),
                BackgroundColor = Color.White
            };
            var amountEntryTap = new TapGestureRecognizer();
            amountEntryTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowPaymentAmountEditCommand");
            amountEntryLayout.GestureRecognizers.Add(amountEntryTap);

            var amountLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Style = (Style)FindStaticResource("WHFakeEntryStyle"),
                BackgroundColor = Color.White
            };
            amountLabel.SetBinding(Label.TextProperty, new Binding("Payment.Amount", converter: decimalCurrencyConverter));
            amountEntryLayout.Children.Add(amountLabel);

            var amountUnderline = new BoxView
            {
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.FromHex("#555555")
            };
            amountEntryLayout.Children.Add(amountUnderline);

            amountLayout.Children.Add(amountEntryLayout);
            summaryLayout.Children.Add(amountLayout);

            var totalsLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 5, 0, 0)
            };

            var paidLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(10, 0)
            };
            var paidHeaderLabel = new Label
            {
                Text = "Paid",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            paidHeaderLabel.SetDynamicResource(StyleProperty, "WHSmallTextStyle");
            paidLayout.Children.Add(paidHeaderLabel);
            var paidValueLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            paidValueLabel.SetBinding(Label.TextProperty, new Binding("TotalPaid", converter: decimalCurrencyConverter));
            paidValueLabel.SetDynamicResource(StyleProperty, "WHSmallTextStyle");
            paidLayout.Children.Add(paidValueLabel);
            totalsLayout.Children.Add(paidLayout);

            var balanceLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(10, 0)
            };
            var balanceHeaderLabel = new Label
            {
                Text = "Balance",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            balanceHeaderLabel.SetDynamicResource(StyleProperty, "WHSmallTextStyle");
            balanceLayout.Children.Add(balanceHeaderLabel);
            var balanceValueLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            balanceValueLabel.SetBinding(Label.TextProperty, new Binding("TotalBalance", converter: decimalCurrencyConverter));
            balanceValueLabel.SetDynamicResource(StyleProperty, "WHSmallTextStyle");
            balanceLayout.Children.Add(balanceValueLabel);
            totalsLayout.Children.Add(balanceLayout);

            var totalLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(10, 0)
            };
            var totalHeaderLabel = new Label
            {
                Text = "Total",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            totalHeaderLabel.SetDynamicResource(StyleProperty, "WHSmallTextStyle");
            totalLayout.Children.Add(totalHeaderLabel);
            var totalValueLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            totalValueLabel.SetBinding(Label.TextProperty, new Binding("TotalAmount", converter: decimalCurrencyConverter));
            totalValueLabel.SetDynamicResource(StyleProperty, "WHSmallTextStyle");
            totalLayout.Children.Add(totalValueLabel);
            totalsLayout.Children.Add(totalLayout);

            summaryLayout.Children.Add(totalsLayout);
            mainLayout.Children.Add(summaryLayout);
            mainLayout.Children.Add(new SectionDivider());

            // Vendor
            var vendorLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.White,
                Padding = new Thickness(10)
            };
            var vendorTap = new TapGestureRecognizer();
            vendorTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowTaskVendorListCommand");
            vendorLayout.GestureRecognizers.Add(vendorTap);

            var categoryImage = new FastImage
            {
                HeightRequest = 29,
                WidthRequest = 29,
                Margin = new Thickness(10, 0)
            };
            categoryImage.SetBinding(FastImage.ImageUrlProperty, new Binding("Payment.CategoryName", converter: (IValueConverter)FindStaticResource("CategoryNameImageDisplayConverter")));
            vendorLayout.Children.Add(categoryImage);

            var vendorLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(5, 0)
            };
            vendorLabel.SetBinding(Label.TextProperty, new Binding("Vendor", converter: vendorNameConverter));
            vendorLabel.SetDynamicResource(StyleProperty, "WHListItemTextStyle");
            vendorLayout.Children.Add(vendorLabel);

            mainLayout.Children.Add(vendorLayout);
            mainLayout.Children.Add(new SectionDivider());

            // Status
            var statusHeaderLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10)
            };
            var statusHeaderLabel = new Label
            {
                Text = "Status",
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(10, 0)
            };
            statusHeaderLabel.SetDynamicResource(StyleProperty, "WHTableHeaderTextStyle");
            statusHeaderLayout.Children.Add(statusHeaderLabel);
            mainLayout.Children.Add(statusHeaderLayout);
            mainLayout.Children.Add(new SectionDivider());

            var statusLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.White,
                Padding = new Thickness(10, 5),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var completedButton = new Button
            {
                WidthRequest = 40,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(5, 0),
                HeightRequest = 40
            };
            completedButton.SetBinding(Button.ImageSourceProperty, new Binding("Payment.Completed", converter: (IValueConverter)FindStaticResource("TaskCheckboxImageDisplayConverter")));
            completedButton.SetBinding(Button.CommandProperty, "ChangePaymentCompletedStatusCommand");
            statusLayout.Children.Add(completedButton);

            var statusLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(5, 5)
            };
            statusLabel.SetBinding(Label.TextProperty, new Binding("Payment.Completed", converter: paidStatusConverter));
            statusLabel.SetDynamicResource(StyleProperty, "WHListItemTextStyle");
            var statusLabelTap = new TapGestureRecognizer();
            statusLabelTap.SetBinding(TapGestureRecognizer.CommandProperty, "ChangePaymentCompletedStatusCommand");
            statusLabel.GestureRecognizers.Add(statusLabelTap);
            statusLayout.Children.Add(statusLabel);

            var depositButton = new Button
            {
                MinimumHeightRequest = 44,
                Text = "Make a Deposit",
                WidthRequest = 120,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0),
                Style = (Style)FindStaticResource("WhiteBtnStyle"),
                BorderWidth = 1,
                BorderColor = Color.FromHex("#ACACAC")
            };
            depositButton.SetBinding(IsVisibleProperty, new Binding("Payment.Completed", converter: (IValueConverter)FindStaticResource("NegatingBooleanConverter")));
            depositButton.SetBinding(Button.CommandProperty, "MakePartialPaymentCommand");
            depositButton.SetBinding(IsEnabledProperty, "IsNotBusy");
            statusLayout.Children.Add(depositButton);

            mainLayout.Children.Add(statusLayout);
            mainLayout.Children.Add(new SectionDivider());

            // Paid date
            var paidDateLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.White,
                Padding = new Thickness(10)
            };
            paidDateLayout.SetBinding(IsVisibleProperty, "Payment.Completed");

            var paidDateImage = new Image
            {
                Source = "paid_date.png",
                HeightRequest = 29,
                WidthRequest = 29,
                Margin = new Thickness(10, 0)
            };
            paidDateLayout.Children.Add(paidDateImage);

            var paidDateTextLayout = new StackLayout { Spacing = 0 };
            var paidDateTap = new TapGestureRecognizer();
            paidDateTap.Tapped += Handle_Paid_Date_Tapped;
            paidDateTextLayout.GestureRecognizers.Add(paidDateTap);

            var paidDateHeaderLabel = new Label
            {
                Text = "Paid Date",
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(5, 0)
            };
            paidDateHeaderLabel.SetDynamicResource(StyleProperty, "WHListItemTextStyle");
            paidDateTextLayout.Children.Add(paidDateHeaderLabel);

            var paidDateValueLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(5, 0)
            };
            paidDateValueLabel.SetBinding(Label.TextProperty, new Binding("Payment.PaidDate", converter: (IValueConverter)FindStaticResource("DateDisplayConverter")));
            paidDateValueLabel.SetDynamicResource(StyleProperty, "WHDetailTextStyle");
            paidDateTextLayout.Children.Add(paidDateValueLabel);

            PaidDatePickerPopup = new CustomDatePicker
            {
                Format = "D",
                IsVisible = false
            };
            PaidDatePickerPopup.SetBinding(DatePicker.DateProperty, "PaidDate");
            PaidDatePickerPopup.SetValue(CustomDatePicker.TitleProperty, "Paid Date");
            paidDateTextLayout.Children.Add(PaidDatePickerPopup);

            paidDateLayout.Children.Add(paidDateTextLayout);
            mainLayout.Children.Add(paidDateLayout);

            var paidDateDivider = new SectionDivider();
            paidDateDivider.SetBinding(IsVisibleProperty, "Payment.Completed");
            mainLayout.Children.Add(paidDateDivider);

            // Due date
            var dueDateLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                Padding = new Thickness(10)
            };

            var dueDateImage = new Image
            {
                Source = "due_date.png",
                HeightRequest = 29,
                WidthRequest = 29,
                Margin = new Thickness(10, 0)
            };
            dueDateLayout.Children.Add(dueDateImage);

            var dueDateTextLayout = new StackLayout
            {
                Spacing = 0,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            var dueDateTap = new TapGestureRecognizer();
            dueDateTap.Tapped += Handle_Date_Tapped;
            dueDateTextLayout.GestureRecognizers.Add(dueDateTap);

            var dueDateHeaderLabel = new Label
            {
                Text = "Due Date",
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(5, 0)
            };
            dueDateHeaderLabel.SetDynamicResource(StyleProperty, "WHListItemTextStyle");
            dueDateTextLayout.Children.Add(dueDateHeaderLabel);

            var dueDateValueLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(5, 0)
            };
            dueDateValueLabel.SetBinding(Label.TextProperty, new Binding("Payment", converter: (IValueConverter)FindStaticResource("TaskDueDateDisplayConverter")));
            dueDateValueLabel.SetDynamicResource(StyleProperty, "WHDetailTextStyle");
            dueDateTextLayout.Children.Add(dueDateValueLabel);

            DatePickerPopup = new CustomDatePicker
            {
                Format = "D",
                IsVisible = false
            };
            DatePickerPopup.SetBinding(DatePicker.DateProperty, "DueDate");
            DatePickerPopup.SetValue(CustomDatePicker.TitleProperty, "Due Date");
            dueDateTextLayout.Children.Add(DatePickerPopup);

            dueDateLayout.Children.Add(dueDateTextLayout);

            var calendarButton = new Button
            {
                HorizontalOptions = LayoutOptions.End,
                BackgroundColor = Color.Transparent,
                ImageSource = "task_detail_calendar.png",
                HeightRequest = 29,
                WidthRequest = 29,
                Margin = new Thickness(10, 0)
            };
            calendarButton.SetBinding(Button.CommandProperty, "AddTaskToCalendarCommand");
            dueDateLayout.Children.Add(calendarButton);

            mainLayout.Children.Add(dueDateLayout);
            mainLayout.Children.Add(new SectionDivider());

            // Transaction details
            var transactionHeaderLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10)
            };
            var transactionHeaderLabel = new Label
            {
                Text = "Transaction Details",
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(10, 0)
            };
            transactionHeaderLabel.SetDynamicResource(StyleProperty, "WHTableHeaderTextStyle");
            transactionHeaderLayout.Children.Add(transactionHeaderLabel);
            mainLayout.Children.Add(transactionHeaderLayout);
            mainLayout.Children.Add(new SectionDivider());

            var payeeLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.White,
                Padding = new Thickness(10)
            };
            var payeeTap = new TapGestureRecognizer();
            payeeTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowPaymentPayeePageCommand");
            payeeLayout.GestureRecognizers.Add(payeeTap);

            var payeeImage = new Image
            {
                Source = "payee.png",
                HeightRequest = 29,
                WidthRequest = 29,
                Margin = new Thickness(10, 0)
            };
            payeeLayout.Children.Add(payeeImage);

            var payeeTextLayout = new StackLayout
            {
                Spacing = 0,
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.Center
            };

            var payeeHeaderLabel = new Label
            {
                Text = "Payee",
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(5, 0)
            };
            payeeHeaderLabel.SetDynamicResource(StyleProperty, "WHListItemTextStyle");
            payeeHeaderLabel.SetBinding(Label.TextColorProperty, "PaymentPayeeTextColor");
            payeeTextLayout.Children.Add(payeeHeaderLabel);

            var payeeValueLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(5, 0)
            };
            payeeValueLabel.SetBinding(Label.TextProperty, "Payment.Payee");
            payeeValueLabel.SetBinding(IsVisibleProperty, new Binding("Payment.Payee", converter: stringHasValueConverter));
            payeeValueLabel.SetDynamicResource(StyleProperty, "WHDetailTextStyle");
            payeeTextLayout.Children.Add(payeeValueLabel);

            payeeLayout.Children.Add(payeeTextLayout);
            mainLayout.Children.Add(payeeLayout);
            mainLayout.Children.Add(new SectionDivider());

            var methodLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.White,
                Padding = new Thickness(10)
            };
            var methodTap = new TapGestureRecognizer();
            methodTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowSelectPaymentMethodPageCommand");
            methodLayout.GestureRecognizers.Add(methodTap);

            var methodImage = new Image
            {
                Source = "payment_method.png",
                HeightRequest = 29,
                WidthRequest = 29,
                Margin = new Thickness(10, 0)
            };
            methodLayout.Children.Add(methodImage);

            var methodTextLayout = new StackLayout
            {
                Spacing = 0,
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.Center
            };

            var methodHeaderLabel = new Label
            {
                Text = "Payment Method",
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(5, 0)
            };
            methodHeaderLabel.SetDynamicResource(StyleProperty, "WHListItemTextStyle");
            methodHeaderLabel.SetBinding(Label.TextColorProperty, "PaymentMethodTextColor");
            methodTextLayout.Children.Add(methodHeaderLabel);

            var methodValueLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(5, 0)
            };
            methodValueLabel.SetBinding(Label.TextProperty, new Binding("Payment.Method", converter: paymentMethodConverter));
            methodValueLabel.SetBinding(IsVisibleProperty, new Binding("Payment.Method", converter: stringHasValueConverter));
            methodValueLabel.SetDynamicResource(StyleProperty, "WHDetailTextStyle");
            methodTextLayout.Children.Add(methodValueLabel);

            methodLayout.Children.Add(methodTextLayout);
            mainLayout.Children.Add(methodLayout);
            mainLayout.Children.Add(new SectionDivider());

            // Memo
            var memoHeaderLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10)
            };
            var memoHeaderLabel = new Label
            {
                Text = "Memo",
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(10, 0)
            };
            memoHeaderLabel.SetDynamicResource(StyleProperty, "WHTableHeaderTextStyle");
            memoHeaderLayout.Children.Add(memoHeaderLabel);
            mainLayout.Children.Add(memoHeaderLayout);
            mainLayout.Children.Add(new SectionDivider());

            var memoLayout = new StackLayout
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(10),
                Margin = new Thickness(0)
            };
            var memoTap = new TapGestureRecognizer();
            memoTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowPaymentMemoPageCommand");
            memoLayout.GestureRecognizers.Add(memoTap);

            var memoLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(5)
            };
            memoLabel.SetBinding(Label.TextProperty, "PaymentMemoText");
            memoLabel.SetBinding(Label.TextColorProperty, "PaymentMemoTextColor");
            memoLabel.SetDynamicResource(StyleProperty, "WHListItemTextStyle");
            memoLayout.Children.Add(memoLabel);

            mainLayout.Children.Add(memoLayout);
            mainLayout.Children.Add(new SectionDivider { Margin = new Thickness(0, 0, 0, 10) });

            scrollView.Content = mainLayout;
            Content = scrollView;
        }

        private object FindStaticResource(string key)
        {
            // Page Resources hold only the three converters added above, so any other key falls
            // through to the application.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            object applicationValue = null;
            // Yields null if the key or the application is missing.
            Application.Current?.Resources?.TryGetValue(key, out applicationValue);
            return applicationValue;
        }
    }
}
