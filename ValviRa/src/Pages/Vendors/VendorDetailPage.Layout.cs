/*
 * Builds the vendor detail page in code as a scroll view over one vertical stack: vendor info,
 * search, a suggested-vendor ad, the next task, links to tasks, notes and payments, and an
 * add-task button. Almost every text, visibility and command is a binding path against the page's
 * BindingContext. Static helpers build the labels, rows, dividers and images. Converters and
 * styles come from the application resources.
 */
using Microsoft.AppCenter.Analytics;
using Xamarin.Forms;
using ValviRa.Controls;
using ValviRa.ViewModel.Vendor;

namespace ValviRa.Pages.Vendors
{
    public partial class VendorDetailPage : VendorPageBase
    {
        /// <summary>
        /// Shared by every row from CreateRow and by the ad row, so the rows stand out from the
        /// dynamic "ViewBackground" behind them.
        /// </summary>
        private static readonly Color RowBackground = Color.FromHex("#FFFFFF");

        private ScrollView ScrollView;
        /// <summary>
        /// Handle_PropertyChanged is subscribed to this stack's property changes.
        /// </summary>
        private StackLayout suggestedVendorAdUnit;

        /// <summary>
        /// Children are added in display order. Each divider binds to the same path as the section
        /// it follows, so a hidden section leaves no lone divider.
        /// </summary>
        private void InitializeComponent()
        {
            ScrollView = new ScrollView();
            suggestedVendorAdUnit = new StackLayout();

            this.SetBinding(TitleProperty, "VendorDetails");
            NavigationPage.SetBackButtonTitle(this, "Back");
            SetDynamicResource(BackgroundColorProperty, "ViewBackground");

            var deleteItem = new ToolbarItem { IconImageSource = "trash_button.png" };
            deleteItem.SetBinding(MenuItem.CommandProperty, "DeleteVendorCommand");
            ToolbarItems.Add(deleteItem);

            var content = new StackLayout
            {
                Padding = new Thickness(0),
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            content.SetDynamicResource(BackgroundColorProperty, "ViewBackground");

            // Vendor information
            var infoTitle = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = new Thickness(10) };
            var infoLabel = CreateLabel("WHTableHeaderTextStyle", new Thickness(5, 0));
            infoLabel.SetBinding(Label.TextProperty, "VendorInformation");
            infoTitle.Children.Add(infoLabel);
            content.Children.Add(infoTitle);
            content.Children.Add(new SectionDivider());

            var vendorRow = CreateRow("ShowVendorEditCommand");
            var categoryImage = new Image
            {
                HeightRequest = 29,
                WidthRequest = 29,
                Margin = new Thickness(10, 0),
                VerticalOptions = LayoutOptions.Center
            };
            categoryImage.SetBinding(Image.SourceProperty, new Binding("Vendor.CategoryName", converter: GetConverter("CategoryNameImageDisplayConverter")));
            vendorRow.Children.Add(categoryImage);

            var vendorText = new StackLayout
            {
                Padding = new Thickness(0),
                Margin = new Thickness(5, 0),
                Spacing = 0,
                VerticalOptions = LayoutOptions.Center
            };

            var nameLabel = CreateLabel("WHListItemTextStyle", new Thickness(0));
            nameLabel.VerticalOptions = LayoutOptions.Center;
            nameLabel.SetBinding(Label.TextProperty, "VendorDisplayName");
            vendorText.Children.Add(nameLabel);

            vendorText.Children.Add(CreateDetailLabel("VendorContactName", null));
            vendorText.Children.Add(CreateDetailLabel("Vendor.ContactPhone", "PhoneVendorCommand"));
            vendorText.Children.Add(CreateDetailLabel("VendorAddress", null));
            vendorText.Children.Add(CreateDetailLabel("Vendor.ContactUrl", "ShowVendorWebsiteCommand"));

            vendorRow.Children.Add(vendorText);
            content.Children.Add(vendorRow);
            content.Children.Add(new SectionDivider());

            // Vendor search
            var searchTitle = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = new Thickness(10) };
            searchTitle.SetBinding(IsVisibleProperty, "IsVendorSearchVisible");
            var findLabel = CreateLabel("WHTableHeaderTextStyle", new Thickness(5, 0));
            findLabel.SetBinding(Label.TextProperty, "FindVendor");
            searchTitle.Children.Add(findLabel);
            content.Children.Add(searchTitle);
            content.Children.Add(CreateDivider("IsVendorSearchVisible"));

            var searchRow = CreateRow(null);
            searchRow.SetBinding(IsVisibleProperty, "IsVendorSearchVisible");
            AddTap(searchRow, "ShowVendorSearchCommand", null);
            searchRow.Children.Add(CreateFastImage("view_nearby.png"));
            var searchLabel = CreateLabel("WHListItemTextStyle", new Thickness(5, 0));
            searchLabel.SetBinding(Label.TextProperty, "SearchForVendor");
            searchRow.Children.Add(searchLabel);
            content.Children.Add(searchRow);
            content.Children.Add(CreateDivider("IsVendorSearchVisible"));

            // Suggested vendor ad
            suggestedVendorAdUnit.Padding = new Thickness(0);
            suggestedVendorAdUnit.Spacing = 0;
            suggestedVendorAdUnit.PropertyChanged += Handle_PropertyChanged;
            suggestedVendorAdUnit.SetBinding(IsVisibleProperty, "IsSuggestedVendorVisible");

            var adTitle = CreateLabel("WHTableHeaderTextStyle", new Thickness(20, 10));
            adTitle.SetBinding(Label.TextProperty, "SuggestedVendorAdContent.Title");
            suggestedVendorAdUnit.Children.Add(adTitle);
            suggestedVendorAdUnit.Children.Add(new SectionDivider { Margin = new Thickness(0) });

            var adRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = RowBackground,
                Margin = new Thickness(0),
                Padding = new Thickness(5, 12, 5, 12)
            };
            AddTap(adRow, "PerformSuggestedAdClickCommand", "DetailText");
            adRow.Children.Add(CreateFastImage("vendor.png"));
            var adDetail = CreateLabel("WHListItemTextStyle", new Thickness(5, 0));
            adDetail.VerticalOptions = LayoutOptions.Center;
            adDetail.SetBinding(Label.TextProperty, "SuggestedVendorAdContent.DetailText");
            adRow.Children.Add(adDetail);
            suggestedVendorAdUnit.Children.Add(adRow);
            content.Children.Add(suggestedVendorAdUnit);
            content.Children.Add(CreateDivider("IsSuggestedVendorVisible"));

            // Next task
            var taskTitle = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = new Thickness(10) };
            taskTitle.SetBinding(IsVisibleProperty, "HasTasks");
            var taskTitleLabel = CreateLabel("WHTableHeaderTextStyle", new Thickness(5, 0));
            taskTitleLabel.Text = "Next Task to Do";
            taskTitle.Children.Add(taskTitleLabel);
            content.Children.Add(taskTitle);
            content.Children.Add(CreateDivider("HasTasks"));

            var nextTaskRow = CreateRow(null);
            nextTaskRow.SetBinding(IsVisibleProperty, "HasNextTask");
            var checkButton = new Button
            {
                WidthRequest = 40,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(5, 0),
                HeightRequest = 40
            };
            checkButton.SetBinding(Button.ImageSourceProperty, new Binding("NextTask.Completed", converter: GetConverter("TaskCheckboxImageDisplayConverter")));
            checkButton.SetBinding(Button.CommandProperty, "ChangeTaskCompletedStatusCommand");
            nextTaskRow.Children.Add(checkButton);

            var nextTaskText = new StackLayout { Spacing = 0 };
            AddTap(nextTaskText, "ShowNextTaskCommand", null);
            var nextTaskName = CreateLabel("WHListItemTextStyle", new Thickness(5, 0));
            nextTaskName.SetBinding(Label.TextProperty, "NextTask.Name");
            nextTaskText.Children.Add(nextTaskName);

            var dueDateLabel = CreateLabel("WHDetailTextStyle", new Thickness(5, 0));
            dueDateLabel.SetBinding(Label.TextProperty, new Binding("NextTask", converter: GetConverter("TaskDueDateDisplayConverter")));
            dueDateLabel.SetBinding(IsVisibleProperty, "IsNotPastDue");
            nextTaskText.Children.Add(dueDateLabel);

            var pastDueLabel = CreateLabel("WHDetailRedTextStyle", new Thickness(5, 0));
            pastDueLabel.Text = "As soon as possible";
            pastDueLabel.SetBinding(IsVisibleProperty, "IsPastDue");
            nextTaskText.Children.Add(pastDueLabel);

            nextTaskRow.Children.Add(nextTaskText);
            content.Children.Add(nextTaskRow);

            var completedRow = CreateRow(null);
            completedRow.SetBinding(IsVisibleProperty, "AllTasksCompleted");
            var completedLabel = CreateLabel("WHListItemTextStyle", new Thickness(10, 0));
            completedLabel.Text = "All tasks completed";
            completedRow.Children.Add(completedLabel);
            content.Children.Add(completedRow);
            content.Children.Add(CreateDivider("HasTasks"));

            // All tasks
            var tasksRow = CreateRow("ShowVendorTaskListCommand");
            tasksRow.SetBinding(IsVisibleProperty, "HasTasks");
            tasksRow.Children.Add(CreateIcon("all_tasks.png"));
            tasksRow.Children.Add(CreateLinkLabel("All Tasks"));
            tasksRow.Children.Add(CreateCountLabel("TaskCount", "IsTaskCountVisible"));
            content.Children.Add(tasksRow);
            content.Children.Add(CreateDivider("HasTasks"));

            var spacerRow = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = new Thickness(0) };
            var spacerLabel = CreateLabel("WHListItemTextStyle", new Thickness(5, 0));
            spacerLabel.Text = "";
            spacerRow.Children.Add(spacerLabel);
            content.Children.Add(spacerRow);
            content.Children.Add(new SectionDivider());

            // Notes
            var notesRow = CreateRow("ShowNoteEditOrListCommand");
            notesRow.HorizontalOptions = LayoutOptions.FillAndExpand;
            notesRow.Children.Add(CreateIcon("notes.png"));
            notesRow.Children.Add(CreateLinkLabel("Notes"));
            notesRow.Children.Add(CreateCountLabel("NotesCount", "IsNoteCountVisible"));
            content.Children.Add(notesRow);
            content.Children.Add(new SectionDivider());

            // Payments
            var paymentsRow = CreateRow(null);
            paymentsRow.SetBinding(IsVisibleProperty, "IsPaymentsVisible");
            AddTap(paymentsRow, "ShowVendorPaymentListCommand", null);
            paymentsRow.Children.Add(CreateIcon("payment_method.png"));
            paymentsRow.Children.Add(CreateLinkLabel("Payments"));
            paymentsRow.Children.Add(CreateCountLabel("PaymentCount", "IsPaymentCountVisible"));
            content.Children.Add(paymentsRow);
            content.Children.Add(CreateDivider("IsPaymentsVisible"));

            var addTaskButton = new Button
            {
                Text = "Add a Task",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(20),
                Style = (Style)GetResource("GreyBtnStyle")
            };
            addTaskButton.SetBinding(Button.CommandProperty, "AddTaskCommand");
            content.Children.Add(addTaskButton);

            ScrollView.Content = content;
            Content = ScrollView;
        }

        private static object GetResource(string key)
        {
            // The ResourceDictionary indexer throws for a missing key, so every converter key used
            // here must exist when InitializeComponent runs.
            return Application.Current.Resources[key];
        }

        private static IValueConverter GetConverter(string key)
        {
            return (IValueConverter)GetResource(key);
        }

        private static Label CreateLabel(string styleKey, Thickness margin)
        {
            var label = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                Margin = margin
            };
            // A dynamic resource, unlike a converter lookup, waits for a missing key and follows
            // later changes to it.
            label.SetDynamicResource(VisualElement.StyleProperty, styleKey);
            return label;
        }

        private static Label CreateDetailLabel(string textPath, string commandPath)
        {
            var label = CreateLabel("WHDetailTextStyle", new Thickness(0, 6, 0, 0));
            label.SetBinding(Label.TextProperty, textPath);
            // Visibility uses the same path as the text, passed through
            // StringHasValueBooleanConverter, so the line and its tap gesture appear or hide
            // together.
            label.SetBinding(VisualElement.IsVisibleProperty, new Binding(textPath, converter: GetConverter("StringHasValueBooleanConverter")));
            if (commandPath != null)
            {
                AddTap(label, commandPath, null);
            }
            return label;
        }

        private static Label CreateLinkLabel(string text)
        {
            var label = CreateLabel("WHListItemTextStyle", new Thickness(5, 0));
            label.Text = text;
            label.HorizontalOptions = LayoutOptions.StartAndExpand;
            return label;
        }

        private static Label CreateCountLabel(string textPath, string visibilityPath)
        {
            var label = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                WidthRequest = 30,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(5, 0),
                HorizontalOptions = LayoutOptions.End
            };
            label.SetBinding(Label.TextProperty, textPath);
            label.SetDynamicResource(VisualElement.StyleProperty, "WHSmallTextStyle");
            label.SetDynamicResource(VisualElement.BackgroundColorProperty, "ViewBackground");
            label.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
            return label;
        }

        private static StackLayout CreateRow(string commandPath)
        {
            var row = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = RowBackground,
                Padding = new Thickness(10)
            };
            if (commandPath != null)
            {
                AddTap(row, commandPath, null);
            }
            return row;
        }

        private static void AddTap(View view, string commandPath, object parameter)
        {
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            // With null the parameter stays unset. The ad row passes the literal string
            // "DetailText", not a binding.
            if (parameter != null)
            {
                tap.CommandParameter = parameter;
            }
            view.GestureRecognizers.Add(tap);
        }

        private static SectionDivider CreateDivider(string visibilityPath)
        {
            var divider = new SectionDivider();
            divider.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
            return divider;
        }

        private static Image CreateIcon(string source)
        {
            return new Image
            {
                Source = source,
                HeightRequest = 29,
                WidthRequest = 29,
                Margin = new Thickness(10, 0)
            };
        }

        private static FastImage CreateFastImage(string imageUrl)
        {
            var image = new FastImage
            {
                HeightRequest = 29,
                WidthRequest = 29,
                Margin = new Thickness(10, 0)
            };
            image.SetValue(FastImage.ImageUrlProperty, imageUrl);
            return image;
        }
    }
}
