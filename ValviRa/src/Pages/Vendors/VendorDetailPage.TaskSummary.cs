/*
 * Builds the vendor page's summary block in code: a next-task row, a task count, a note count, a
 * payment count and an add-task button. Every visibility flag, text and tap command is bound by
 * property path to the inherited binding context. The paths use VendorDetailViewModel member
 * names, so the view shows and does nothing until a context with those members is set.
 */
using ValviRa.Model;
using ValviRa.ViewModel;
using ValviRa.ViewModel.Vendor;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Pages.Vendors
{
	public partial class VendorDetailPage : VendorPageBase
	{
		private View CreateVendorSummaryView()
		{
			var completedMark = new BoxView();
			// A dotted string path, so renaming Completed is not caught at compile time; while
			// NextTask is null the binding yields false and the mark stays hidden.
			completedMark.SetBinding(IsVisibleProperty, "NextTask.Completed");
			var completedTap = new TapGestureRecognizer();
			completedTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(VendorDetailViewModel.ChangeTaskCompletedStatusCommand));
			// The tapped task object itself is passed as the parameter, so the command knows which
			// task to toggle.
			completedTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, nameof(VendorDetailViewModel.NextTask));
			// The tap sits on a wrapper, not on the mark, because a hidden BoxView takes no taps;
			// the wrapper stays tappable when the task is not yet completed.
			var completedLayout = new ContentView { Content = completedMark };
			completedLayout.GestureRecognizers.Add(completedTap);

			var nextTaskNameLabel = new Label();
			nextTaskNameLabel.SetBinding(Label.TextProperty, "NextTask.Name");
			var nextTaskTap = new TapGestureRecognizer();
			nextTaskTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(VendorDetailViewModel.ShowNextTaskCommand));
			nextTaskNameLabel.GestureRecognizers.Add(nextTaskTap);

			// These two marks bind to separate flags, so one shows only while the view model keeps
			// IsNotPastDue and IsPastDue opposite.
			var notPastDueMark = new BoxView();
			notPastDueMark.SetBinding(IsVisibleProperty, nameof(VendorDetailViewModel.IsNotPastDue));
			var pastDueMark = new BoxView();
			pastDueMark.SetBinding(IsVisibleProperty, nameof(VendorDetailViewModel.IsPastDue));

			var nextTaskLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Children = { completedLayout, nextTaskNameLabel, notPastDueMark, pastDueMark }
			};
			// Hiding the whole row also hides the NextTask-bound children when there is no next
			// task.
			nextTaskLayout.SetBinding(IsVisibleProperty, nameof(VendorDetailViewModel.HasNextTask));

			var allTasksCompletedMark = new BoxView();
			allTasksCompletedMark.SetBinding(IsVisibleProperty, nameof(VendorDetailViewModel.AllTasksCompleted));

			var tasksSeparator = new BoxView();
			tasksSeparator.SetBinding(IsVisibleProperty, nameof(VendorDetailViewModel.HasTasks));

			var taskCountLabel = new Label();
			taskCountLabel.SetBinding(Label.TextProperty, nameof(VendorDetailViewModel.TaskCount));
			taskCountLabel.SetBinding(IsVisibleProperty, nameof(VendorDetailViewModel.IsTaskCountVisible));
			var tasksLayout = new StackLayout { Children = { taskCountLabel } };
			// The tap area follows HasTasks, while the label has its own flag, so the row can be
			// tappable with its count hidden.
			tasksLayout.SetBinding(IsVisibleProperty, nameof(VendorDetailViewModel.HasTasks));
			var tasksTap = new TapGestureRecognizer();
			tasksTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(VendorDetailViewModel.ShowVendorTaskListCommand));
			tasksLayout.GestureRecognizers.Add(tasksTap);

			var notesCountLabel = new Label();
			notesCountLabel.SetBinding(Label.TextProperty, nameof(VendorDetailViewModel.NotesCount));
			notesCountLabel.SetBinding(IsVisibleProperty, nameof(VendorDetailViewModel.IsNoteCountVisible));
			// This row has no visibility binding, so it stays tappable whatever the note count;
			// only the label hides.
			var notesLayout = new StackLayout { Children = { notesCountLabel } };
			var notesTap = new TapGestureRecognizer();
			notesTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(VendorDetailViewModel.ShowNoteEditOrListCommand));
			notesLayout.GestureRecognizers.Add(notesTap);

			var paymentCountLabel = new Label();
			paymentCountLabel.SetBinding(Label.TextProperty, nameof(VendorDetailViewModel.PaymentCount));
			paymentCountLabel.SetBinding(IsVisibleProperty, nameof(VendorDetailViewModel.IsPaymentCountVisible));
			var paymentsLayout = new StackLayout { Children = { paymentCountLabel } };
			paymentsLayout.SetBinding(IsVisibleProperty, nameof(VendorDetailViewModel.IsPaymentsVisible));
			var paymentsTap = new TapGestureRecognizer();
			paymentsTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(VendorDetailViewModel.ShowVendorPaymentListCommand));
			paymentsLayout.GestureRecognizers.Add(paymentsTap);

			var addTaskButton = new Button();
			// A bound Button command also drives IsEnabled through the command's CanExecute.
			addTaskButton.SetBinding(Button.CommandProperty, nameof(VendorDetailViewModel.AddTaskCommand));
			var addTaskLayout = new StackLayout { Children = { addTaskButton } };

			// Child order sets the top-to-bottom order of the default vertical stack.
			return new StackLayout
			{
				Children =
				{
					nextTaskLayout,
					allTasksCompletedMark,
					tasksSeparator,
					tasksLayout,
					notesLayout,
					paymentsLayout,
					addTaskLayout
				}
			};
		}
	}
}
