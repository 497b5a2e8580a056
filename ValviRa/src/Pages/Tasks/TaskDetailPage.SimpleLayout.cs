/*
 * Builds the task detail page in code, binding its labels, buttons, triggers and date pickers to
 * view-model properties and commands by name.
 */
using System.Threading.Tasks;

using ValviRa.ViewModel.Tasks;
using ValviRa.Helpers;
using ValviRa.Model;
using ValviRa.Controls;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Pages.Tasks
{

	[XamlFilePath("Pages/Tasks/TaskDetailPage.xaml")]
	public partial class TaskDetailPage : ValviRa.Pages.Tasks.TaskPageBase
	{
		/// <summary>
		/// Binding paths are plain strings, so renaming a view-model member silently breaks its
		/// binding instead of failing to compile.
		/// </summary>
		private void InitializeComponent()
		{
			var deleteItem = new ToolbarItem { Text = "Delete" };
			deleteItem.SetBinding(MenuItem.CommandProperty, "DeleteTaskCommand");
			ToolbarItems.Add(deleteItem);

			var mainLayout = new StackLayout { Spacing = 0 };

			// Header: category, completion toggle and task name
			var headerLayout = new StackLayout { Padding = new Thickness(16) };
			var headerTap = new TapGestureRecognizer();
			headerTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowTaskNameEditCommand");
			headerLayout.GestureRecognizers.Add(headerTap);

			var categoryLabel = new Label { FontSize = 14 };
			categoryLabel.SetBinding(Label.TextProperty, "Task.CategoryName");
			headerLayout.Children.Add(categoryLabel);

			var completeButton = new Button { Text = "Mark as completed" };
			var completedTrigger = new DataTrigger(typeof(Button))
			{
				Binding = new Binding("Task.Completed"),
				Value = true
			};
			completedTrigger.Setters.Add(new Setter { Property = Button.TextProperty, Value = "Completed" });
			completeButton.Triggers.Add(completedTrigger);
			completeButton.SetBinding(Button.CommandProperty, "ChangeTaskCompletedStatusCommand");
			completeButton.SetBinding(Button.CommandParameterProperty, "Task");
			headerLayout.Children.Add(completeButton);

			var nameLabel = new Label { FontSize = 20 };
			nameLabel.SetBinding(Label.TextProperty, "Task.Name");
			var nameTap = new TapGestureRecognizer();
			nameTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowTaskNameEditCommand");
			nameLabel.GestureRecognizers.Add(nameTap);
			headerLayout.Children.Add(nameLabel);

			mainLayout.Children.Add(headerLayout);

			// Completed date
			var completedLayout = new StackLayout { Padding = new Thickness(16, 8) };
			completedLayout.SetBinding(VisualElement.IsVisibleProperty, "Task.Completed");

			var completedDateLabel = new Label();
			completedDateLabel.SetBinding(Label.TextProperty, "Task.DateCompleted", stringFormat: "Completed {0:d}");
			completedLayout.Children.Add(completedDateLabel);

			CompletedDatePickerPopup = new CustomDatePicker { IsVisible = false };
			CompletedDatePickerPopup.SetBinding(DatePicker.DateProperty, "CompletedDate", BindingMode.TwoWay);
			completedLayout.Children.Add(CompletedDatePickerPopup);

			mainLayout.Children.Add(completedLayout);

			// Due date
			var dueLayout = new StackLayout { Padding = new Thickness(16, 8) };
			var dueCompletedTrigger = new DataTrigger(typeof(StackLayout))
			{
				Binding = new Binding("Task.Completed"),
				Value = true
			};
			dueCompletedTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
			dueLayout.Triggers.Add(dueCompletedTrigger);

			var notPastDueLabel = new Label { Text = "Due date" };
			notPastDueLabel.SetBinding(VisualElement.IsVisibleProperty, "IsNotPastDue");
			dueLayout.Children.Add(notPastDueLabel);

			var pastDueLabel = new Label { Text = "Past due", TextColor = Color.Red };
			pastDueLabel.SetBinding(VisualElement.IsVisibleProperty, "IsPastDue");
			dueLayout.Children.Add(pastDueLabel);

			DatePickerPopup = new CustomDatePicker();
			DatePickerPopup.SetBinding(DatePicker.DateProperty, "DueDate", BindingMode.TwoWay);
			dueLayout.Children.Add(DatePickerPopup);

			var calendarButton = new Button { Text = "Add to calendar" };
			calendarButton.SetBinding(Button.CommandProperty, "AddTaskToCalendarCommand");
			calendarButton.SetBinding(Button.CommandParameterProperty, "Task");
			dueLayout.Children.Add(calendarButton);

			mainLayout.Children.Add(dueLayout);

			// Ideas and advice
			var ideasLayout = new StackLayout { Padding = new Thickness(16, 12) };
			ideasLayout.SetBinding(VisualElement.IsVisibleProperty, "IsIdeasAndAdviceVisible");
			var ideasTap = new TapGestureRecognizer();
			ideasTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowIdeasAndAdviceCommand");
			ideasLayout.GestureRecognizers.Add(ideasTap);
			ideasLayout.Children.Add(new Label { Text = "Ideas & Advice" });
			mainLayout.Children.Add(ideasLayout);

			var ideasSeparator = new BoxView { HeightRequest = 1, Color = Color.LightGray };
			ideasSeparator.SetBinding(VisualElement.IsVisibleProperty, "IsIdeasAndAdviceVisible");
			mainLayout.Children.Add(ideasSeparator);

			// Notes
			var notesLayout = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = new Thickness(16, 12) };
			var notesTap = new TapGestureRecognizer();
			notesTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowNoteEditOrListCommand");
			notesLayout.GestureRecognizers.Add(notesTap);
			notesLayout.Children.Add(new Label { Text = "Notes", HorizontalOptions = LayoutOptions.FillAndExpand });

			var notesCountLabel = new Label();
			notesCountLabel.SetBinding(Label.TextProperty, "NotesCount");
			notesCountLabel.SetBinding(VisualElement.IsVisibleProperty, "IsNoteCountVisible");
			notesLayout.Children.Add(notesCountLabel);

			mainLayout.Children.Add(notesLayout);

			// Vendor
			var vendorLayout = new StackLayout { Padding = new Thickness(16, 12) };
			vendorLayout.SetBinding(VisualElement.IsVisibleProperty, "IsVendorVisible");
			var vendorTap = new TapGestureRecognizer();
			vendorTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowVendorDetailCommand");
			vendorLayout.GestureRecognizers.Add(vendorTap);

			var vendorCategoryLabel = new Label();
			vendorCategoryLabel.SetBinding(Label.TextProperty, "Task.CategoryName");
			vendorLayout.Children.Add(vendorCategoryLabel);

			var vendorDetailsLabel = new Label();
			vendorDetailsLabel.SetBinding(Label.TextProperty, "VendorDetails");
			vendorLayout.Children.Add(vendorDetailsLabel);

			mainLayout.Children.Add(vendorLayout);

			var vendorSeparator = new BoxView { HeightRequest = 1, Color = Color.LightGray };
			vendorSeparator.SetBinding(VisualElement.IsVisibleProperty, "IsVendorVisible");
			mainLayout.Children.Add(vendorSeparator);

			// Suggested vendors
			var findVendorHeaderLabel = new Label { Margin = new Thickness(16, 12) };
			findVendorHeaderLabel.SetBinding(VisualElement.IsVisibleProperty, "IsVendorSearchVisible");
			findVendorHeaderLabel.SetBinding(Label.TextProperty, "FindVendorHeaderText");
			mainLayout.Children.Add(findVendorHeaderLabel);

			var vendorSearchSeparator = new BoxView { HeightRequest = 1, Color = Color.LightGray };
			vendorSearchSeparator.SetBinding(VisualElement.IsVisibleProperty, "IsVendorSearchVisible");
			mainLayout.Children.Add(vendorSearchSeparator);

			suggestedVendorAdUnit = new StackLayout();
			suggestedVendorAdUnit.SetBinding(VisualElement.IsVisibleProperty, "IsVendorSearchVisible");
			mainLayout.Children.Add(suggestedVendorAdUnit);

			ScrollView = new ScrollView { Content = mainLayout };
			Content = ScrollView;
		}
	}
}
