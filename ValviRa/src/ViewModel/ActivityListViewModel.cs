/*
 * Loads the activity feed newest first, keeps at most 50 entries, fills in missing labels and
 * avatar URLs, and swaps the bound Activities collection in one step. Tapping an activity sends a
 * deep-link message naming the object it refers to.
 */
using System.Linq;
using System.Windows.Input;
using System.Threading.Tasks;

using MvvmHelpers;

using ValviRa.Model;
using ValviRa.Model.Extensions;
using FormsToolkit;
using Xamarin.Forms;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel
{
    public class ActivityListViewModel : ViewModelBase
    {
        #region Main

        public ObservableRangeCollection<Activity> Activities { get; } = new ObservableRangeCollection<Activity>();

        public ActivityListViewModel(INavigation navigation) : base(navigation) { }

        bool noActivityFound;
        public bool NoActivityFound
        {
            get => noActivityFound;
            set => SetProperty(ref noActivityFound, value);
        }

        string noActivityFoundMessage;
        public string NoActivityFoundMessage
        {
            get => noActivityFoundMessage;
            set => SetProperty(ref noActivityFoundMessage, value);
        }

        public override async Task LoadPageAsync(bool sync = false)
        {
            await base.LoadPageAsync(sync);

            // Checked after the base load, so a load started while another is running does nothing
            // further.
            if (IsBusy)
                return;
            IsBusy = true;

            var activityList = await StoreManager.ActivityStore.GetItemsNewestFirstAsync(sync);

            // For example, 73 activities are cut to the first 50, which are the newest because the
            // store returns them newest first.
            if (activityList.Count() > 50)
                activityList = activityList.GetRange(0, 50);

            // A label or avatar URL is computed only when it is null, so items that already have
            // values are not looked up again.
            foreach(Activity activity in activityList)
            {
                if (activity.Label == null)
                    activity.Label = await activity.GetDisplayStringAsync();
                if (activity.AvatarUrl == null)
                    activity.AvatarUrl = await activity.GetAvatarUrlAsync();
            }

            // ReplaceRange from MvvmHelpers swaps the contents with a single collection-changed
            // notification rather than one per item.
            Activities.ReplaceRange(activityList);
            IsBusy = false;
        }

        private ICommand showActivityDetailPageCommand;
        public ICommand ShowActivityDetailPageCommand =>
        showActivityDetailPageCommand ?? (showActivityDetailPageCommand = new Command<Activity>((Activity activity) => ShowActivityDetailPage(activity)));
        void ShowActivityDetailPage(Activity activity)
        {
            // Only the entity type and id are sent; whoever subscribes to OpenDeepLink opens the
            // page.
            MessagingService.Current.SendMessage(MessageKeys.OpenDeepLink, new DeepLinkPage
            {
                Entity = activity.ActivityObjectType,
                ObjectId = activity.ActivityObjectId
            });
        }

        #endregion
    }
}
