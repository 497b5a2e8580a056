/*
 * Shows a note list whose binding context is a NoteListViewModel given the page's Navigation and
 * an optional task and vendor.
 */
using ValviRa.Controls;
using ValviRa.Model;
using ValviRa.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoteListPage : WHModelPage
    {
        public NoteListPage(Task task = null, Vendor vendor = null)
        {
            pageName = "Note List";
            InitializeComponent();
            // Task and Vendor pass through unchanged, so either may be null.
            BindingContext = new NoteListViewModel(Navigation) { Task = task, Vendor = vendor };
        }
    }
}
