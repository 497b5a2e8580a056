/*
 * Supplies the acknowledgements page with a Url built from the installed app version, set after
 * the base load; Message is bindable but not set here.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ValviRa.ViewModel
{
    public class AcknowledgementsViewModel : ViewModelBase
    {
        #region Main

        private string message;
        public string Message
        {
            get => message;
            set => SetProperty(ref message, value);
        }

        private string url;
        public string Url
        {
            get => url;
            set => SetProperty(ref url, value);
        }
        #endregion

        public AcknowledgementsViewModel(INavigation navigation) : base(navigation) { }

        public override async Task LoadPageAsync(bool sync = false)
        {
            await base.LoadPageAsync(sync);
            // AppInfo.VersionString from Xamarin.Essentials is inserted into the path, so each
            // installed version points at its own acknowledgements page.
            Url = "https://planner.example/app/v" + AppInfo.VersionString + "/acknowledgements-android.php";
        }
    }
}
