/*
 * Base for view models that edit the signed-in wedding person. LoadPageAsync reads the person for
 * Settings.WeddingPersonId and always refreshes currentPerson with it. WeddingPerson is filled
 * only when still null, so a person set earlier is kept. The base wedding load is not called here.
 * SaveWeddingPerson writes WeddingPerson to the store and pushes changes.
 */
using System;
using System.Threading.Tasks;
using ValviRa.DataStore.Abstractions;
using ValviRa.Helpers;
using ValviRa.Model;
using Xamarin.Forms;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel
{
    public class WeddingPersonViewModelBase : ViewModelBase
    {
        private IWeddingPersonStore WeddingPersonStore => StoreManager.WeddingPersonStore;

        protected WeddingPerson currentPerson;

        public virtual WeddingPerson WeddingPerson
        {
            get { return weddingPerson; }
            set { SetProperty(ref weddingPerson, value); }
        }
        private WeddingPerson weddingPerson;
        protected WeddingPersonViewModelBase(INavigation navigation)
            : base(navigation)
        {
        }

        public override async Task LoadPageAsync(bool sync = false)
        {
            if (!string.IsNullOrEmpty(Settings.WeddingPersonId))
            {
                var wp = await WeddingPersonStore.GetItemAsync(Settings.WeddingPersonId, false);
                currentPerson = wp;
                // Keeps a WeddingPerson already assigned, for example one set before the page
                // loads.
                if (WeddingPerson == null)
                {
                    WeddingPerson = wp = currentPerson;
                }

                // Pops the page when no person could be found, or when Settings.WeddingPersonId is
                // empty.
                if (WeddingPerson == null)
                {
                    await NavigationService.TryPopAsync(Navigation, true);
                }

            }
        }

        protected async Task SaveWeddingPerson()
        {
            IsBusy = true;
            try
            {
                // A null person skips the save, but IsBusy is still set and then cleared by
                // finally, even if the update throws.
                if (weddingPerson != null)
                {
                    await WeddingPersonStore.UpdateAsync(weddingPerson);
                    await StoreManager.PushAsync();
                }
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
