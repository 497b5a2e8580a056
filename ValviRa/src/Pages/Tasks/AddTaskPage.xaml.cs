using System;

using Xamarin.Forms;

using ValviRa.ViewModel.Tasks;

namespace ValviRa.Pages.Tasks
{
    public partial class AddTaskPage : TaskPageBase
    {
        public AddTaskPage()
        {
            pageName = "Task Add";

            InitializeComponent();

            // The view model creates the new task, so callers can fill in its vendor right after
            // construction.
            BindingContext = new AddTaskViewModel(Navigation);
        }

        void Handle_Date_Tapped(object sender, EventArgs e)
        {
            if (DatePickerPopup.IsFocused)
            {
                DatePickerPopup.Unfocus();
            }

            DatePickerPopup.ShowDatePicker();
        }
    }
}
