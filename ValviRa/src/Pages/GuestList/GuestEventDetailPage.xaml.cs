/*
 * Shows a guest event detail form. The constructor sets the page name, builds the controls, then
 * binds a view model that is given this page's Navigation. Four tap handlers open the start and
 * end date and time pickers, first taking focus off a picker that already has it.
 */
using ValviRa.ViewModel.GuestList;
using Xamarin.Forms;

namespace ValviRa.Pages.GuestList
{
    public partial class GuestEventDetailPage : GuestEventPageBase
    {
        public GuestEventDetailPage ()
        {
            pageName = "Guest Event Detail";
            InitializeComponent ();

            // Passing Navigation lets the view model push or pop pages on this page's navigation
            // stack.
            BindingContext = new GuestEventDetailViewModel (Navigation);

        }

        void Handle_Start_Date_Tapped (object sender, System.EventArgs e)
        {
            if (DatePickerPopup.IsFocused)
            {
                DatePickerPopup.Unfocus ();
            }
            DatePickerPopup.ShowDatePicker ();
        }

        void Handle_End_Date_Tapped (object sender, System.EventArgs e)
        {
            if (EndDatePickerPopup.IsFocused)
            {
                EndDatePickerPopup.Unfocus ();
            }
            EndDatePickerPopup.ShowDatePicker ();
        }

        void Handle_Start_Time_Tapped (object sender, System.EventArgs eventArgs)
        {
            if (StartTimePickerPopup.IsFocused) {
                StartTimePickerPopup.Unfocus ();
            }
            // Unfocusing first means a tap on a picker that already has focus still opens it
            // again.
            StartTimePickerPopup.Focus ();
        }

        void Handle_End_Time_Tapped (object sender, System.EventArgs eventArgs)
        {
            if (EndTimePickerPopup.IsFocused) {
                EndTimePickerPopup.Unfocus ();
            }
            EndTimePickerPopup.Focus ();
        }
    }
}
