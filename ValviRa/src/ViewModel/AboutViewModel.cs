/*
 * Supplies the About screen with a version label, a description read from app configuration, and a
 * command that pushes the acknowledgements page through NavigationService.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using ValviRa.Pages;
using ValviRa.Services;
using Xamarin.Forms;
using Xamarin.Essentials;
using ValviRa.Helpers;

namespace ValviRa.ViewModel
{
    public class AboutViewModel : ViewModelBase
    {
        string versionText;
        public string VersionText
        {
            get => versionText;
            set => SetProperty(ref versionText, value);
        }

        /// <summary>
        /// Null when ConfigService.AppConfig is null, because of the null-conditional access.
        /// </summary>
        public string Description => ConfigService.AppConfig?.aboutWH;

        public AboutViewModel(INavigation navigation) : base(navigation)
        {
            // With an AppInfo.VersionString of "2.1" this yields "Version 2.1".
            VersionText = "Version " + AppInfo.VersionString;
        }

        ICommand showAcknowledgementsPageCommand;
        /// <summary>
        /// The command is built on first read and cached in the field, so every later read returns
        /// the same instance.
        /// </summary>
        public ICommand ShowAcknowledgementsPageCommand =>
            showAcknowledgementsPageCommand ?? (showAcknowledgementsPageCommand = new Command(async () => await ShowAcknowledgementsPageAsync()));

        async Task ShowAcknowledgementsPageAsync()
        {
            var p = new AcknowledgementsPage();
            await NavigationService.PushAsync(Navigation, p);
        }
    }
}
