/*
 * Extends the shared wedding editing view model with the current wedding person's permissions and
 * a stricter save check. After the base load it fetches that person by the stored id and sets the
 * owner and payment-access flags. Saving first requires both names and both roles, and only then
 * defers to the base owner check.
 */
using System.Threading.Tasks;
using ValviRa.Helpers;
using ValviRa.Model;
using FormsToolkit;
using ValviRa.Model.Extensions;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel.Wedding
{
    public class WeddingProfileViewModel : WeddingViewModelBase
    {
        /// <summary>
        /// Set in LoadPageAsync; until then, and whenever the store returns no person, it is null.
        /// </summary>
        protected WeddingPerson weddingPerson;

        bool isOwner;
        public bool IsOwner
        {
            get { return isOwner; }
            set { SetProperty(ref isOwner, value); }
        }
        
        bool canAccessPayments;
        public bool CanAccessPayments
        {
            get { return canAccessPayments; }
            set { SetProperty(ref canAccessPayments, value); }
        }


        public WeddingProfileViewModel(Xamarin.Forms.INavigation navigation)
             : base(navigation)
        {
        }

        public override async Task LoadPageAsync(bool sync = false)
        {
            await base.LoadPageAsync(sync);

            weddingPerson = await StoreManager.WeddingPersonStore.GetItemAsync(Settings.WeddingPersonId);

            // With ?. a missing person never reaches the extension method below, so both flags
            // fall back to false.
            IsOwner = weddingPerson?.IsWeddingOwner ?? false;
            CanAccessPayments = weddingPerson?.IsWeddingOwnerOrCanAccessPayments() ?? false;
        }

        
		/// <summary>
		/// Validate the wedding, and return true/false whether this wedding should be saved
		/// </summary>
		protected override async Task<bool> ShouldSaveWedding()
		{
		    // A role of 0 counts as not chosen. For example, Name1 "Ana", Name2 "Ben", Role1 2 and
		    // Role2 0 still shows the alert and returns false, so the owner check is never
		    // reached.
		    if (string.IsNullOrWhiteSpace(wedding.Name1) || string.IsNullOrWhiteSpace(wedding.Name2)
		        || wedding.Role1 == 0 || wedding.Role2 == 0)
		    {
		        MessagingService.Current.SendMessage("message", new MessagingServiceAlert
		                                             {
		                                                 Title = "Missing Information",
		                                                 Message =
		                                             "Please enter the names and select the clothing preferences of the couple.",
		                                             Cancel = "OK"
		                                                 });
                return false;
		    }

			return await base.ShouldSaveWedding();
		}
    }
}
