/*
 * Edits a wedding person's notification choices as on/off switches and saves them as a single
 * integer bitmask. LoadPageAsync lets the base class load WeddingPerson, then copies its seven
 * notification flags into the bound properties. The switches change only these copies.
 * SavePreferencesAsync combines the switches into NotificationPrefs, with one NotificationType bit
 * per switch, saves the person through the base class and leaves the page.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using ValviRa.Helpers;
using ValviRa.Model;
using Xamarin.Forms;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel
{
    public class NotificationPreferencesViewModel : WeddingPersonViewModelBase
    {
        public NotificationPreferencesViewModel(INavigation navigation) : base(navigation)
        {
        }

        /// <summary>
        /// Each backing field mirrors one WeddingPerson flag; SetProperty notifies the bound
        /// switch, but WeddingPerson is not touched until save.
        /// </summary>
        bool notifyReceiveMessage;
        public bool NotifyReceiveMessage {
            get { return notifyReceiveMessage; }
            set { SetProperty(ref notifyReceiveMessage, value); }
        }

        bool notifyWhenTaskIsDue;
        public bool NotifyWhenTaskIsDue {
            get { return notifyWhenTaskIsDue; }
            set { SetProperty(ref notifyWhenTaskIsDue, value); }
        }

        bool notifyTaskComplete;
        public bool NotifyTaskComplete {
            get { return notifyTaskComplete; }
            set { SetProperty(ref notifyTaskComplete, value); }
        }

        bool notifyAddVendor;
        public bool NotifyAddVendor {
            get { return notifyAddVendor; }
            set { SetProperty(ref notifyAddVendor, value); }
        }

        bool notifyInviteSomeone;
        public bool NotifyInviteSomeone {
            get { return notifyInviteSomeone; }
            set { SetProperty(ref notifyInviteSomeone, value); }
        }

        bool notifySomeoneJoins;
        public bool NotifySomeoneJoins {
            get { return notifySomeoneJoins; }
            set { SetProperty(ref notifySomeoneJoins, value); }
        }

        bool notifySomeoneLeaves;
        public bool NotifySomeoneLeaves {
            get { return notifySomeoneLeaves; }
            set { SetProperty(ref notifySomeoneLeaves, value); }
        }

        public override async Task LoadPageAsync(bool sync = false)
        {
            // The base load has to finish first, because the lines below read from WeddingPerson.
            await base.LoadPageAsync(sync);

            NotifyReceiveMessage = WeddingPerson.NotifyReceiveMessage;
            NotifyWhenTaskIsDue = WeddingPerson.NotifyWhenTaskIsDue;
            NotifyTaskComplete = WeddingPerson.NotifyTaskComplete;
            NotifyAddVendor = WeddingPerson.NotifyAddVendor;
            NotifyInviteSomeone = WeddingPerson.NotifyInviteSomeone;
            NotifySomeoneJoins = WeddingPerson.NotifySomeoneJoins;
            NotifySomeoneLeaves = WeddingPerson.NotifySomeoneLeaves;
        }

        ICommand savePreferencesCommand;
        public ICommand SavePreferencesCommand => savePreferencesCommand ?? (savePreferencesCommand =
                new Command(async () => await SavePreferencesAsync()));

        private async Task SavePreferencesAsync()
        {
            // Saving is skipped entirely while IsBusy is set.
            if (IsBusy)
                return;

            // Starts at zero and ORs in each enabled switch's NotificationType value. For example,
            // with only ReceiveMessage and Joins on, the result holds exactly those two values'
            // bits; with every switch off, 0 is saved.
            int prefs = 0;

            if (NotifyReceiveMessage)
                prefs |= (int) WeddingPerson.NotificationType.ReceiveMessage;
            if (NotifyWhenTaskIsDue)
                prefs |= (int) WeddingPerson.NotificationType.TaskDue;
            if (NotifyTaskComplete)
                prefs |= (int) WeddingPerson.NotificationType.TaskComplete;
            if (NotifyAddVendor)
                prefs |= (int) WeddingPerson.NotificationType.VendorAdded;
            if (NotifyInviteSomeone)
                prefs |= (int) WeddingPerson.NotificationType.Invited;
            if (NotifySomeoneJoins)
                prefs |= (int) WeddingPerson.NotificationType.Joins;
            if (NotifySomeoneLeaves)
                prefs |= (int) WeddingPerson.NotificationType.Leaves;

            // Only the combined NotificationPrefs value is written here; the separate flag
            // properties on WeddingPerson are left as they were.
            WeddingPerson.NotificationPrefs = prefs;
            await SaveWeddingPerson();

            // This runs after the awaited save, so the page closes only once SaveWeddingPerson has
            // returned.
            await NavigationService.TryPopAsync(Navigation);
        }
    }
}
