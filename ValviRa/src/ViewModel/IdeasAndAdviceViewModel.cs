/*
 * Builds the web view address for the ideas-and-advice section once the base page load has
 * finished, using a page name plus the stored wedding and wedding-person identifiers as query
 * values.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using MvvmHelpers;
using FormsToolkit;

using ValviRa.Extensions;
using ValviRa.Helpers;
using ValviRa.Model;
using ValviRa.ViewModel.Tasks;

using static ValviRa.Helpers.NavigationService;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel
{
    public class IdeasAndAdviceViewModel : TaskViewModelBase
    {
        string webViewSource;

        public IdeasAndAdviceViewModel(INavigation navigation) : base(navigation) { }

        #region Properties & PropertyBindings

        public string WebViewSource
        {
            get => webViewSource;
            // SetProperty raises a change notification, so a view bound to WebViewSource is told
            // each time the address is rebuilt.
            set => SetProperty(ref webViewSource, value);
        }
        #endregion

        public override async Task LoadPageAsync(Boolean sync = false)
        {
            // The base load runs first, and the address is set only after it completes.
            await base.LoadPageAsync(sync);

            var pageName = IdeasAndAdvicePageName();
            WebViewSource = $"https://planner-app.example/app/ideas-and-advice/" +
                $"{pageName}.php?wId={Settings.WeddingId}&wPId={Settings.WeddingPersonId}";
        }
    }
}
