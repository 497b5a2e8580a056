/*
 * Page whose binding context is a TaskVendorListViewModel created in the constructor. Setting
 * IsNewPayment copies the flag to that view model and rebuilds the toolbar with one button: Next
 * for a new payment, Done otherwise. Both buttons run the view model's DoneButtonCommand unless it
 * is busy.
 */
using Xamarin.Forms;
using MvvmHelpers;
using ValviRa.Pages;
using ValviRa.ViewModel.Tasks;
using ValviRa.Model;

namespace ValviRa.Pages.Tasks
{
  public partial class TaskVendorListPage : TaskPageBase
  {
    public TaskVendorListPage()
    {
      pageName = "Task Vendor List";
      InitializeComponent();

      BindingContext = new TaskVendorListViewModel(Navigation);

      RefreshPageMessageKey = "Vendor_list_changed";
    }

    void SetUpToolbar()
    {
      // Clearing first keeps a single button when IsNewPayment is set more than once.
      ToolbarItems.Clear();
      if (IsNewPayment)
      {
        ToolbarItem nextButton = new ToolbarItem
        {
          Text = "Next",
          Command = new Command(() =>
          {
            // Taps are ignored while the view model is busy, so the command is not started again
            // before it finishes.
            if (ViewModel.IsBusy)
            {
              return;
            }
            (ViewModel as TaskVendorListViewModel)?.DoneButtonCommand?.Execute(null);
          })
        };
        ToolbarItems.Add(nextButton);
      }
      else
      {
        ToolbarItem doneButton = new ToolbarItem
        {
          Text = "Done",
          Command = new Command(() =>
          {
            if (ViewModel.IsBusy)
            {
              return;
            }
            (ViewModel as TaskVendorListViewModel)?.DoneButtonCommand?.Execute(null);
          })
        };
        ToolbarItems.Add(doneButton);

      }
    }

    public bool IsNewPayment
    {
      // Falls back to false when the binding context is not a TaskVendorListViewModel, which gives
      // the Done button.
      get => (ViewModel as TaskVendorListViewModel)?.IsNewPayment ?? false;
      set
      {
        if (ViewModel is TaskVendorListViewModel vendorViewModel)
        {
          vendorViewModel.IsNewPayment = value;
        }
        // This runs even when the cast fails, so the toolbar matches what the getter returns. The
        // constructor builds no toolbar, so none shows until this setter is used.
        SetUpToolbar();
      }
    }
  }
}
