/*
 * Handles completion taps on the home page's next and last task cards. Each handler changes the
 * view model's task state, waits 250 ms, and fades the NextTask element out. It then reloads the
 * page data, fades the element back in, and sends "Task_list_changed" through MessagingService.
 */
using System;
using System.Threading.Tasks;
using FormsToolkit;
using Microsoft.AppCenter.Analytics;
using ValviRa.Controls;
using ValviRa.Model.Extensions;
using ValviRa.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace ValviRa.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HomePage : WeddingPageBase
	{
        private async void NextTask_Completed(object sender, EventArgs e)
        {
            // When ViewModel is not a HomeViewModel, the task update is skipped, but the fade,
            // reload and message still run.
            if (ViewModel is HomeViewModel vm)
            {
                var task = vm.NextTask;
                if (task != null)
                    task.ChangeCompletedStateAsync(false, Navigation);
            }
            await Task.Delay(250);
            await NextTask.FadeTo(0, 175);

            // The reload runs while the element sits at opacity 0, so refreshed content appears
            // only during the 125 ms fade-in.
            await ViewModel.LoadPageAsync(false);

            await NextTask.FadeTo(1, 125);
            MessagingService.Current.SendMessage("Task_list_changed");

        }
        private async void LastTask_Completed(object sender, EventArgs e)
        {
            // Same sequence as NextTask_Completed, but it acts on LastTask.
            if (ViewModel is HomeViewModel vm)
            {
                var task = vm.LastTask;
                if (task != null)
                    task.ChangeCompletedStateAsync(false, Navigation);
            }
            await Task.Delay(250);
            await NextTask.FadeTo(0, 175);

            await ViewModel.LoadPageAsync(false);

            await NextTask.FadeTo(1, 125);
            MessagingService.Current.SendMessage("Task_list_changed");

        }



    }
}
