/*
 * Page for editing a task's name: it binds a view model given this page's navigation, then focuses
 * the first entry half a second after appearing.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;

using ValviRa.ViewModel.Tasks;

namespace ValviRa.Pages.Tasks
{
    public partial class TaskNameEditPage : TaskPageBase
    {
        public TaskNameEditPage()
        {
            pageName = "Task Name Edit";

            InitializeComponent();

            BindingContext = new TaskNameEditViewModel(Navigation);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Because the method is async void, the caller continues before this wait ends, so
            // focus arrives later.
            await System.Threading.Tasks.Task.Delay(500);

            FirstEntry.Focus();
        }
    }
}
