/*
 * Builds the task detail screen entirely in code: a root stack with a fixed divider above a scroll
 * view, whose content stack holds rows for the header, name and completion, completed date, due
 * date, ideas, notes, vendor, vendor search and a suggested vendor ad. Almost every text, image,
 * visibility flag and command is a binding path resolved against the page's binding context, so
 * the rows stay empty until a context with matching property names is set. Styles and backgrounds
 * come through dynamic resources, so they follow later changes to those resource keys. Converters
 * come from application resources through AppConverter, except one that the page registers in its
 * own Resources first. The four fields keep controls that this partial class's event handlers
 * reach after construction.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ValviRa.Controls;
using ValviRa.Converters;
using ValviRa.Model;
using ValviRa.ViewModel.Tasks;

namespace ValviRa.Pages.Tasks
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class TaskDetailPage : TaskPageBase
    {
        /// <summary>
        /// Kept as a field because its Scrolled event is handled by Handle_Scrolled, which may need
        /// the scroll position or the view itself.
        /// </summary>
        private ScrollView ScrollView;
        /// <summary>
        /// Hidden picker for the completion date, created in the completed-date row; the tap
        /// handler for that row reaches it through this field.
        /// </summary>
        private CustomDatePicker CompletedDatePickerPopup;
        /// <summary>
        /// Hidden picker for the due date, built the same way as the completed-date picker but
        /// bound to DueDate.
        /// </summary>
        private CustomDatePicker DatePickerPopup;
        /// <summary>
        /// Container for the suggested vendor ad; its PropertyChanged event goes to
        /// Handle_PropertyChanged, so the class can react when its bound visibility changes.
        /// </summary>
        private StackLayout suggestedVendorAdUnit;

        /// <summary>
        /// Builds the whole visual tree top to bottom, adding each row followed by its divider, and
        /// assigns Content only at the end so the page receives a finished tree.
        /// </summary>
        private void InitializeComponent ()
        {
            // Assigning a new dictionary replaces any page resources set earlier; it must come
            // before the due-date label reads this key from Resources, or that lookup throws.
            Resources = new ResourceDictionary
            {
                { "IsSuggestedLabelDisplayConverter", new IsSuggestedLabelDisplayConverter () }
            };
            Title = "Task Details";
            // Sets the back button text shown on pages pushed on top of this one, not on this page
            // itself.
            NavigationPage.SetBackButtonTitle (this, "Back");
            SetDynamicResource (BackgroundColorProperty, "ViewBackground");

            // The delete action has only an icon; its command is bound by path, so it does nothing
            // until the binding context exposes DeleteTaskCommand.
            var deleteItem = new ToolbarItem { IconImageSource = "trash_button.png" };
            deleteItem.SetBinding (MenuItem.CommandProperty, "DeleteTaskCommand");
            ToolbarItems.Add (deleteItem);

            // The root holds a divider and the scroll view, so that first divider stays in place
            // while the content below it scrolls.
            var root = new StackLayout { Padding = 0, Spacing = 0, HorizontalOptions = LayoutOptions.FillAndExpand };
            root.SetDynamicResource (BackgroundColorProperty, "ViewBackground");
            root.Children.Add (new SectionDivider ());

            ScrollView = new ScrollView { VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand };
            // Subscribed once here; the handler runs on every scroll change of the content.
            ScrollView.Scrolled += Handle_Scrolled;

            var content = new StackLayout { Padding = 0, Spacing = 0, HorizontalOptions = LayoutOptions.FillAndExpand };
            content.SetDynamicResource (BackgroundColorProperty, "ViewBackground");
            content.Children.Add (new SectionDivider ());

            // Header
            var headerRow = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = 10 };
            // Tapping anywhere in the header row runs the same name-edit command as tapping the
            // task name lower down.
            AddTapCommand (headerRow, "ShowTaskNameEditCommand");
            var headerImage = new FastImage ();
            // The image URL is derived from the task's category name through an application
            // converter; the vendor row uses the same binding, so both show the same category
            // image.
            headerImage.SetBinding (FastImage.ImageUrlProperty, new Binding ("Task.CategoryName", converter: AppConverter ("CategoryNameImageDisplayConverter")));
            headerImage.HeightRequest = 29;
            headerImage.WidthRequest = 29;
            headerImage.Margin = new Thickness (10, 0);
            headerRow.Children.Add (headerImage);
            var headerLabel = new Label { Text = "Task Information" };
            headerLabel.SetDynamicResource (StyleProperty, "WHTableHeaderTextStyle");
            headerLabel.VerticalTextAlignment = TextAlignment.Center;
            headerLabel.Margin = new Thickness (5, 0);
            headerRow.Children.Add (headerLabel);
            content.Children.Add (headerRow);
            content.Children.Add (new SectionDivider ());

            // Task name and completion
            var nameRow = new StackLayout { Orientation = StackOrientation.Horizontal, BackgroundColor = Color.White, Padding = new Thickness (10, 5) };
            var completedButton = new Button ();
            // The button's image follows Task.Completed through a converter, while its command
            // flips the status; the picture changes only when the context raises a change for the
            // completed flag.
            completedButton.SetBinding (Button.ImageSourceProperty, new Binding ("Task.Completed", converter: AppConverter ("TaskCheckboxImageDisplayConverter")));
            completedButton.WidthRequest = 40;
            completedButton.BackgroundColor = Color.Transparent;
            completedButton.Margin = new Thickness (5, 0);
            completedButton.SetBinding (Button.CommandProperty, "ChangeTaskCompletedStatusCommand");
            completedButton.HeightRequest = 40;
            nameRow.Children.Add (completedButton);
            var nameLabel = new Label ();
            nameLabel.SetBinding (Label.TextProperty, "Task.Name");
            nameLabel.SetDynamicResource (StyleProperty, "WHListItemTextStyle");
            nameLabel.VerticalTextAlignment = TextAlignment.Center;
            nameLabel.Margin = new Thickness (5, 5);
            AddTapCommand (nameLabel, "ShowTaskNameEditCommand");
            nameRow.Children.Add (nameLabel);
            content.Children.Add (nameRow);
            content.Children.Add (new SectionDivider ());

            // Completed date
            var completedRow = new StackLayout { Orientation = StackOrientation.Horizontal, BackgroundColor = Color.White, Padding = 10 };
            // The whole row is hidden unless Task.Completed is true; its divider further down uses
            // the same path, so the row and divider appear and disappear together.
            completedRow.SetBinding (IsVisibleProperty, "Task.Completed");
            completedRow.Children.Add (new Image { Source = "paid_date.png", HeightRequest = 29, WidthRequest = 29, Margin = new Thickness (10, 0) });
            var completedDateStack = new StackLayout { Spacing = 0 };
            // The picker in this stack is invisible, so the stack of labels is the tap target and
            // Handle_Completed_Date_Tapped is what reaches the picker.
            var completedDateTap = new TapGestureRecognizer ();
            completedDateTap.Tapped += Handle_Completed_Date_Tapped;
            completedDateStack.GestureRecognizers.Add (completedDateTap);
            var completedTitleLabel = new Label { Text = "Completed date" };
            completedTitleLabel.SetDynamicResource (StyleProperty, "WHListItemTextStyle");
            completedTitleLabel.VerticalTextAlignment = TextAlignment.Center;
            completedTitleLabel.Margin = new Thickness (5, 0);
            completedDateStack.Children.Add (completedTitleLabel);
            var completedDateLabel = new Label ();
            // Shows the stored completion date formatted by DateDisplayConverter, while the picker
            // below binds to a separate CompletedDate property.
            completedDateLabel.SetBinding (Label.TextProperty, new Binding ("Task.DateCompleted", converter: AppConverter ("DateDisplayConverter")));
            completedDateLabel.SetDynamicResource (StyleProperty, "WHDetailTextStyle");
            completedDateLabel.VerticalTextAlignment = TextAlignment.Center;
            completedDateLabel.Margin = new Thickness (5, 0);
            completedDateStack.Children.Add (completedDateLabel);
            CompletedDatePickerPopup = new CustomDatePicker ();
            // DatePicker.Date binds two-way by default, so a date chosen here is written back to
            // the context's CompletedDate property.
            CompletedDatePickerPopup.SetBinding (DatePicker.DateProperty, "CompletedDate");
            // "D" is the .NET long date pattern, so the text the picker shows depends on the
            // current culture.
            CompletedDatePickerPopup.Format = "D";
            CompletedDatePickerPopup.IsVisible = false;
            // Title is a bindable property of CustomDatePicker, set once as a fixed value rather
            // than bound.
            CompletedDatePickerPopup.SetValue (CustomDatePicker.TitleProperty, "Completed Date");
            completedDateStack.Children.Add (CompletedDatePickerPopup);
            completedRow.Children.Add (completedDateStack);
            content.Children.Add (completedRow);
            var completedDivider = new SectionDivider ();
            completedDivider.SetBinding (IsVisibleProperty, "Task.Completed");
            content.Children.Add (completedDivider);

            // Due date
            var dueRow = new StackLayout { Orientation = StackOrientation.Horizontal, BackgroundColor = Color.White, Padding = 10, HorizontalOptions = LayoutOptions.FillAndExpand };
            dueRow.Children.Add (new Image { Source = "due_date.png", HeightRequest = 29, WidthRequest = 29, Margin = new Thickness (10, 0) });
            // StartAndExpand makes the date stack take the leftover width, which pushes the
            // calendar button, laid out with End, to the right edge.
            var dueDateStack = new StackLayout { Spacing = 0, HorizontalOptions = LayoutOptions.StartAndExpand };
            var dueDateTap = new TapGestureRecognizer ();
            dueDateTap.Tapped += Handle_Due_Date_Tapped;
            dueDateStack.GestureRecognizers.Add (dueDateTap);
            var dueTitleLabel = new Label ();
            // The binding path is the whole Task object, so the converter receives the task
            // itself; the label updates only when the Task property as a whole is reported
            // changed, not when one of its members changes.
            dueTitleLabel.SetBinding (Label.TextProperty, new Binding ("Task", converter: (IValueConverter)Resources["IsSuggestedLabelDisplayConverter"]));
            dueTitleLabel.SetDynamicResource (StyleProperty, "WHListItemTextStyle");
            dueTitleLabel.VerticalTextAlignment = TextAlignment.Center;
            dueTitleLabel.Margin = new Thickness (5, 0);
            dueDateStack.Children.Add (dueTitleLabel);
            var dueDateLabel = new Label ();
            // Same whole-task binding as the title, so the due date text refreshes only when Task
            // itself is replaced or reported changed.
            dueDateLabel.SetBinding (Label.TextProperty, new Binding ("Task", converter: AppConverter ("TaskDueDateDisplayConverter")));
            dueDateLabel.SetDynamicResource (StyleProperty, "WHDetailTextStyle");
            dueDateLabel.VerticalTextAlignment = TextAlignment.Center;
            dueDateLabel.Margin = new Thickness (5, 0);
            // Exactly one of the due date and the red "As soon as possible" text shows only while
            // IsNotPastDue and IsPastDue hold opposite values; if both are true both lines show,
            // and if both are false neither does.
            dueDateLabel.SetBinding (IsVisibleProperty, "IsNotPastDue");
            dueDateStack.Children.Add (dueDateLabel);
            var pastDueLabel = new Label { Text = "As soon as possible" };
            pastDueLabel.SetDynamicResource (StyleProperty, "WHDetailRedTextStyle");
            pastDueLabel.VerticalTextAlignment = TextAlignment.Center;
            pastDueLabel.Margin = new Thickness (5, 0);
            pastDueLabel.SetBinding (IsVisibleProperty, "IsPastDue");
            dueDateStack.Children.Add (pastDueLabel);
            DatePickerPopup = new CustomDatePicker ();
            // Two-way by default, so choosing a date writes DueDate back to the context.
            DatePickerPopup.SetBinding (DatePicker.DateProperty, "DueDate");
            DatePickerPopup.Format = "D";
            DatePickerPopup.IsVisible = false;
            DatePickerPopup.SetValue (CustomDatePicker.TitleProperty, "Due Date");
            dueDateStack.Children.Add (DatePickerPopup);
            dueRow.Children.Add (dueDateStack);
            var calendarButton = new Button
            {
                HorizontalOptions = LayoutOptions.End,
                BackgroundColor = Color.Transparent,
                ImageSource = "task_detail_calendar.png",
                HeightRequest = 29,
                WidthRequest = 29,
                Margin = new Thickness (10, 0)
            };
            // Bound by path like the other commands; the button stays inert if the context has no
            // AddTaskToCalendarCommand.
            calendarButton.SetBinding (Button.CommandProperty, "AddTaskToCalendarCommand");
            dueRow.Children.Add (calendarButton);
            content.Children.Add (dueRow);
            content.Children.Add (new SectionDivider ());

            // Ideas and advice
            var ideasRow = new StackLayout { Orientation = StackOrientation.Horizontal, BackgroundColor = Color.White, Padding = 10 };
            // The row and its divider share the IsIdeasAndAdviceVisible flag, so hiding the row
            // never leaves an orphan divider.
            ideasRow.SetBinding (IsVisibleProperty, "IsIdeasAndAdviceVisible");
            AddTapCommand (ideasRow, "ShowIdeasAndAdviceCommand");
            ideasRow.Children.Add (new Image { Source = "ideas_and_advice.png", HeightRequest = 29, WidthRequest = 29, Margin = new Thickness (10, 0) });
            var ideasLabel = new Label { Text = "Ideas & Advice" };
            ideasLabel.SetDynamicResource (StyleProperty, "WHListItemTextStyle");
            ideasLabel.VerticalTextAlignment = TextAlignment.Center;
            ideasLabel.Margin = new Thickness (5, 0);
            ideasRow.Children.Add (ideasLabel);
            content.Children.Add (ideasRow);
            var ideasDivider = new SectionDivider ();
            ideasDivider.SetBinding (IsVisibleProperty, "IsIdeasAndAdviceVisible");
            content.Children.Add (ideasDivider);

            // Notes
            var notesRow = new StackLayout { Orientation = StackOrientation.Horizontal, BackgroundColor = Color.White, Padding = 10, HorizontalOptions = LayoutOptions.FillAndExpand };
            // A single tap target for notes; ShowNoteEditOrListCommand receives no parameter, so
            // any choice between editing a note and showing the list is left to that command.
            AddTapCommand (notesRow, "ShowNoteEditOrListCommand");
            notesRow.Children.Add (new Image { Source = "notes.png", HeightRequest = 29, WidthRequest = 29, Margin = new Thickness (10, 0) });
            var notesLabel = new Label { Text = "Notes" };
            notesLabel.SetDynamicResource (StyleProperty, "WHListItemTextStyle");
            notesLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            notesLabel.VerticalTextAlignment = TextAlignment.Center;
            notesLabel.Margin = new Thickness (5, 0);
            notesRow.Children.Add (notesLabel);
            var notesCountLabel = new Label ();
            // The count is plain bound text, shown in a 30-wide centred badge at the row's end and
            // hidden when IsNoteCountVisible is false.
            notesCountLabel.SetBinding (Label.TextProperty, "NotesCount");
            notesCountLabel.TextColor = Color.Black;
            notesCountLabel.SetDynamicResource (StyleProperty, "WHSmallTextStyle");
            notesCountLabel.SetDynamicResource (BackgroundColorProperty, "ViewBackground");
            notesCountLabel.HorizontalTextAlignment = TextAlignment.Center;
            notesCountLabel.WidthRequest = 30;
            notesCountLabel.VerticalTextAlignment = TextAlignment.Center;
            notesCountLabel.Margin = new Thickness (5, 0);
            notesCountLabel.HorizontalOptions = LayoutOptions.End;
            notesCountLabel.SetBinding (IsVisibleProperty, "IsNoteCountVisible");
            notesRow.Children.Add (notesCountLabel);
            content.Children.Add (notesRow);
            content.Children.Add (new SectionDivider ());

            // Vendor
            var vendorRow = new StackLayout { Orientation = StackOrientation.Horizontal, BackgroundColor = Color.White, Padding = 10 };
            // The row and its divider both follow IsVendorVisible, and the row's label text comes
            // from VendorDetails.
            vendorRow.SetBinding (IsVisibleProperty, "IsVendorVisible");
            AddTapCommand (vendorRow, "ShowVendorDetailCommand");
            var vendorImage = new FastImage ();
            vendorImage.SetBinding (FastImage.ImageUrlProperty, new Binding ("Task.CategoryName", converter: AppConverter ("CategoryNameImageDisplayConverter")));
            vendorImage.HeightRequest = 29;
            vendorImage.WidthRequest = 29;
            vendorImage.Margin = new Thickness (10, 0);
            vendorRow.Children.Add (vendorImage);
            var vendorLabel = new Label ();
            vendorLabel.SetBinding (Label.TextProperty, "VendorDetails");
            vendorLabel.SetDynamicResource (StyleProperty, "WHListItemTextStyle");
            vendorLabel.VerticalTextAlignment = TextAlignment.Center;
            vendorLabel.Margin = new Thickness (5, 0);
            vendorRow.Children.Add (vendorLabel);
            content.Children.Add (vendorRow);
            var vendorDivider = new SectionDivider ();
            vendorDivider.SetBinding (IsVisibleProperty, "IsVendorVisible");
            content.Children.Add (vendorDivider);

            // Vendor search
            var findVendorHeader = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = 10 };
            // The header, its divider, the search row and the search divider all bind to
            // IsVendorSearchVisible, so these four elements always show or hide together.
            findVendorHeader.SetBinding (IsVisibleProperty, "IsVendorSearchVisible");
            var findVendorLabel = new Label ();
            findVendorLabel.SetBinding (Label.TextProperty, "FindVendorHeaderText");
            findVendorLabel.SetDynamicResource (StyleProperty, "WHTableHeaderTextStyle");
            findVendorLabel.VerticalTextAlignment = TextAlignment.Center;
            findVendorLabel.Margin = new Thickness (10, 0);
            findVendorHeader.Children.Add (findVendorLabel);
            content.Children.Add (findVendorHeader);
            var findVendorDivider = new SectionDivider ();
            findVendorDivider.SetBinding (IsVisibleProperty, "IsVendorSearchVisible");
            content.Children.Add (findVendorDivider);

            var vendorSearchRow = new StackLayout { Orientation = StackOrientation.Horizontal, BackgroundColor = Color.White, Padding = 10 };
            vendorSearchRow.SetBinding (IsVisibleProperty, "IsVendorSearchVisible");
            AddTapCommand (vendorSearchRow, "ShowVendorSearchCommand");
            var nearbyImage = new FastImage ();
            // A fixed image set with SetValue instead of a binding, so it never changes with the
            // context.
            nearbyImage.SetValue (FastImage.ImageUrlProperty, "view_nearby.png");
            nearbyImage.HeightRequest = 29;
            nearbyImage.WidthRequest = 29;
            nearbyImage.Margin = new Thickness (10, 0);
            vendorSearchRow.Children.Add (nearbyImage);
            var searchLabel = new Label ();
            searchLabel.SetBinding (Label.TextProperty, "SearchForVendor");
            searchLabel.SetDynamicResource (StyleProperty, "WHListItemTextStyle");
            searchLabel.VerticalTextAlignment = TextAlignment.Center;
            searchLabel.Margin = new Thickness (5, 0);
            vendorSearchRow.Children.Add (searchLabel);
            content.Children.Add (vendorSearchRow);
            var vendorSearchDivider = new SectionDivider ();
            vendorSearchDivider.SetBinding (IsVisibleProperty, "IsVendorSearchVisible");
            content.Children.Add (vendorSearchDivider);

            // Suggested vendor ad
            suggestedVendorAdUnit = new StackLayout { Padding = 0, Spacing = 0 };
            // Subscribed before the visibility binding is set, so the handler also sees the first
            // IsVisible value the binding applies; it fires for every property change on this
            // stack, not only visibility.
            suggestedVendorAdUnit.PropertyChanged += Handle_PropertyChanged;
            // The ad unit's own visibility and the divider after it share
            // IsSuggestedVendorVisible.
            suggestedVendorAdUnit.SetBinding (IsVisibleProperty, "IsSuggestedVendorVisible");
            var adTitleLabel = new Label ();
            // Paths such as SuggestedVendorAdContent.Title resolve through the nested object, and
            // the label stays empty while SuggestedVendorAdContent is null.
            adTitleLabel.SetBinding (Label.TextProperty, "SuggestedVendorAdContent.Title");
            adTitleLabel.SetDynamicResource (StyleProperty, "WHTableHeaderTextStyle");
            adTitleLabel.VerticalTextAlignment = TextAlignment.Center;
            adTitleLabel.Margin = new Thickness (20, 10);
            suggestedVendorAdUnit.Children.Add (adTitleLabel);
            suggestedVendorAdUnit.Children.Add (new SectionDivider { Margin = 0 });
            var adRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Color.White,
                Margin = 0,
                Padding = new Thickness (5, 12, 5, 12)
            };
            var adTap = new TapGestureRecognizer ();
            // The ad row is the tap target; the command is bound by path, and the fixed parameter
            // set next is passed to it on every tap.
            adTap.SetBinding (TapGestureRecognizer.CommandProperty, "PerformSuggestedAdClickCommand");
            // A constant string that goes unchanged as the command parameter on each tap.
            adTap.CommandParameter = "DetailText";
            adRow.GestureRecognizers.Add (adTap);
            var adImage = new FastImage ();
            adImage.SetValue (FastImage.ImageUrlProperty, "vendor.png");
            adImage.HeightRequest = 29;
            adImage.WidthRequest = 29;
            adImage.Margin = new Thickness (10, 0);
            adRow.Children.Add (adImage);
            var adDetailLabel = new Label ();
            adDetailLabel.SetBinding (Label.TextProperty, "SuggestedVendorAdContent.DetailText");
            adDetailLabel.SetDynamicResource (StyleProperty, "WHListItemTextStyle");
            adDetailLabel.VerticalOptions = LayoutOptions.Center;
            adDetailLabel.VerticalTextAlignment = TextAlignment.Center;
            adDetailLabel.Margin = new Thickness (5, 0);
            adRow.Children.Add (adDetailLabel);
            suggestedVendorAdUnit.Children.Add (adRow);
            content.Children.Add (suggestedVendorAdUnit);
            var adDivider = new SectionDivider ();
            adDivider.SetBinding (IsVisibleProperty, "IsSuggestedVendorVisible");
            content.Children.Add (adDivider);

            // The content stack becomes the scroll view's only child; the root then receives the
            // scroll view after its divider, and the page shows the result once Content is set.
            ScrollView.Content = content;
            root.Children.Add (ScrollView);
            Content = root;
        }

        /// <summary>
        /// Gives any view a command-bound tap recognizer; the recognizer takes the binding context
        /// of the view it is attached to, so the path resolves against the same context as the
        /// view's other bindings. Calling this twice on one view adds two recognizers, and both run
        /// on a tap.
        /// </summary>
        private static void AddTapCommand (View view, string commandPath)
        {
            var tap = new TapGestureRecognizer ();
            tap.SetBinding (TapGestureRecognizer.CommandProperty, commandPath);
            view.GestureRecognizers.Add (tap);
        }

        /// <summary>
        /// Reads a converter from application-level resources at build time, so Application.Current
        /// and its resources must be set before the page is built; a missing key makes the indexer
        /// throw, and an entry that is not an IValueConverter fails the cast.
        /// </summary>
        private static IValueConverter AppConverter (string key)
        {
            return (IValueConverter)Application.Current.Resources[key];
        }
    }
}
