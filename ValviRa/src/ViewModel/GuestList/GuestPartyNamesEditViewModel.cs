/*
 * Drives the page that names a guest party's people, in one of two modes chosen by
 * ShowPartySizeOptions before LoadPageAsync runs: adding a new party, where Single, Couple and
 * Family buttons pick the party size, or editing the names of an existing party. The flags
 * IsSingle, IsFamily and IncludePlusOne shape the party on save: SaveTheGuestParty drops an
 * unwanted or blank plus-one, clears additional people unless IsFamily is set, and removes
 * additional people with no name. For a stored party, changes go to the stores as they are made or
 * on save; for a new party nothing is stored here, and saving moves on to event selection with the
 * in-memory party.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using FormsToolkit;

using ValviRa.Helpers;
using ValviRa.Model;
using ValviRa.Model.Extensions;
using ValviRa.Pages.GuestList;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel.GuestList
{
    public class GuestPartyNamesEditViewModel : GuestPartyViewModelBase
    {
        /// <summary>
        /// Starts true, so a new party shows the Single layout until a size button is pressed; edit
        /// mode sets it false in LoadPageAsync.
        /// </summary>
        private bool isSingle = true;
        private string navigationIcon;
        private bool showPartySizeOptions;
        private bool isFamily;
        private Style singleButtonStyle;
        private Style coupleButtonStyle;
        private Style familyButtonStyle;
        private bool includePlusOne;
        /// <summary>
        /// Working copy of the additional people bound to the page; SaveTheGuestParty copies it
        /// back into GuestParty.AdditionalGuestPersons.
        /// </summary>
        private ObservableCollection<GuestPerson> additionalPersons = new ObservableCollection<GuestPerson>();
        private List<string> titles;
        private string pageTitle = "";
        private string saveOrNextButtonLabelText = "";
        /// <summary>
        /// Set by the first load that gets past the checks, so later LoadPageAsync calls keep the
        /// edits made on the page instead of reloading them from the party.
        /// </summary>
        private bool isInitialized;

        public GuestPartyNamesEditViewModel(INavigation navigation) : base(navigation)
        {
        }

        public string NavigationIcon
        {
            get { return this.navigationIcon; }
            set { SetProperty(ref this.navigationIcon, value); }
        }

        public bool ShowPartySizeOptions
        {
            get { return this.showPartySizeOptions; }
            set { SetProperty(ref this.showPartySizeOptions, value); }
        }

        public bool IsSingle
        {
            get { return this.isSingle; }
            set { SetProperty(ref this.isSingle, value); }
        }

        public bool IsFamily
        {
            get { return this.isFamily; }
            set { SetProperty(ref this.isFamily, value); }
        }

        public Style SingleButtonStyle
        {
            get { return this.singleButtonStyle; }
            set { SetProperty(ref this.singleButtonStyle, value); }
        }

        public Style CoupleButtonStyle
        {
            get { return this.coupleButtonStyle; }
            set { SetProperty(ref this.coupleButtonStyle, value); }
        }

        public Style FamilyButtonStyle
        {
            get { return this.familyButtonStyle; }
            set { SetProperty(ref this.familyButtonStyle, value); }
        }

        public bool IncludePlusOne
        {
            get { return this.includePlusOne; }
            set
            {
                SetProperty(ref this.includePlusOne, value);

                // Turning the flag on creates an empty plus-one when the party has none, so
                // GuestParty must already be set; turning it off leaves the person in place, and
                // SaveTheGuestParty removes it.
                if (value && this.GuestParty.PlusOnePerson == null)
                {
                    this.GuestParty.PlusOnePerson = new GuestPerson();
                }
            }
        }

        public List<string> Titles
        {
            get
            {
                // Built on first read and reused after that.
                return titles ?? (titles = new List<string>(new string[] { "", "Mr.", "Mrs.", "Ms.", "Miss", "Dr." }));
            }
        }

        public ObservableCollection<GuestPerson> AdditionalPersons
        {
            get { return additionalPersons; }
            set { SetProperty(ref additionalPersons, value); }
        }

        public string PageTitle
        {
            get { return this.pageTitle; }
            set { SetProperty(ref this.pageTitle, value); }
        }

        public string SaveOrNextButtonLabelText
        {
            get { return this.saveOrNextButtonLabelText; }
            set { SetProperty(ref this.saveOrNextButtonLabelText, value); }
        }

        public override async Task LoadPageAsync(bool sync = false)
        {
            // The base load reads GuestParty.PrimaryGuestPerson, so GuestParty must be assigned
            // before this runs.
            await base.LoadPageAsync(sync);

            if (this.isInitialized)
            {
                return;
            }

            if (this.IsBusy)
            {
                return;
            }

            this.IsBusy = true;
            this.isInitialized = true;

            // In add mode, Single is highlighted to match the isSingle default, and the page shows
            // a cancel icon.
            if (this.ShowPartySizeOptions)
            {
                this.PageTitle = "Add Guests";
                this.SaveOrNextButtonLabelText = "Next";

                this.SingleButtonStyle = Application.Current.Resources["GuestPartySizeSelectOnBtn"] as Style;
                this.CoupleButtonStyle = Application.Current.Resources["GuestPartySizeSelectOffBtn"] as Style;
                this.FamilyButtonStyle = Application.Current.Resources["GuestPartySizeSelectOffBtn"] as Style;
                this.NavigationIcon = "cancel_button.png";
            }
            else
            {
                this.PageTitle = "Edit Guest Names";
                this.SaveOrNextButtonLabelText = "Done";

                // Edit mode shows every section: IsFamily true keeps AdditionalPersons on save,
                // and IncludePlusOne mirrors whether a plus-one already exists, so an existing
                // named plus-one survives the save.
                this.IsFamily = true;
                this.IsSingle = false;
                this.IncludePlusOne = this.GuestParty.PlusOnePerson != null;

                if (this.GuestParty.AdditionalGuestPersons != null)
                {
                    // Copies the party's list so that edits on the page touch only
                    // AdditionalPersons until save; when the party list is null, the empty
                    // collection from the field stays.
                    this.AdditionalPersons = new ObservableCollection<GuestPerson>(this.GuestParty.AdditionalGuestPersons);
                }
            }

            this.IsBusy = false;
        }

        protected override bool ShouldSaveGuestParty()
        {
            // A null party, a null primary person or a primary person without a first or last name
            // all block the save (DisplayName never comes back empty: it falls back to "guest").
            if (string.IsNullOrWhiteSpace(this.GuestParty?.PrimaryGuestPerson?.FirstName) && string.IsNullOrWhiteSpace(this.GuestParty?.PrimaryGuestPerson?.LastName))
            {
                // The alert goes out under the "message" key and the save stops; otherwise the
                // base check decides, and it always allows the save.
                var args = new MessagingServiceAlert
                {
                    Title = "Missing Information",
                    Message = "Please add the name of at least one person.",
                    Cancel = "OK"
                };

                MessagingService.Current.SendMessage("message", args);

                return false;
            }

            return base.ShouldSaveGuestParty();
        }

        protected override async Task SaveTheGuestParty()
        {
            // This override replaces the base save, so the base store update and its list-changed
            // message are not used; persistence goes through the calls below.
            if (this.GuestParty == null)
            {
                return;
            }

            // For a stored party, the primary person is written and its name is pushed onto the
            // party names; a new party has nothing stored to update yet.
            if(!this.IsNewGuestParty)
            {
                await this.StoreManager.GuestPersonStore.UpdateAsync(this.GuestParty.PrimaryGuestPerson);
                await this.GuestParty.PrimaryGuestPerson.UpdatePartyNamesWithPersonAsync();
            }

            // Removes the plus-one when IncludePlusOne is off, or when the plus-one exists with no
            // first or last name and IsNameUnknown false. For example, a Couple party whose
            // plus-one fields stay empty ends up with no plus-one. A stored party also loses the
            // plus-one's link record and person record.
            if (!this.IncludePlusOne || (this.GuestParty.PlusOnePerson != null &&
                string.IsNullOrEmpty(this.GuestParty.PlusOnePerson?.FirstName) &&
                string.IsNullOrEmpty(this.GuestParty.PlusOnePerson?.LastName) &&
                this.GuestParty.PlusOnePerson?.IsNameUnknown == false)) // if plus one is not included, delete the plus one if present
            {
                if (!this.IsNewGuestParty && this.GuestParty.PlusOnePerson != null)
                {
                    if (this.GuestParty.PlusOnePerson.CurrentGuestPartyPerson != null)
                    {
                        await this.StoreManager.GuestPartyPersonStore.RemoveAsync(this.GuestParty.PlusOnePerson.CurrentGuestPartyPerson);
                    }

                    await this.StoreManager.GuestPersonStore.RemoveAsync(this.GuestParty.PlusOnePerson);
                }

                this.GuestParty.PlusOnePerson = null;
            }

            if (!this.IsFamily)
            {
                // if there are additional people, clear and remove them
                this.AdditionalPersons.Clear();
            }

            // add back to the party
            this.GuestParty.AdditionalGuestPersons = new List<GuestPerson>(this.AdditionalPersons);

            // The loop runs over AdditionalPersons while removing from the separate list made just
            // above, so the collection being iterated never changes during the loop.
            foreach (var person in this.AdditionalPersons)
            {
                // A person counts as defined if it has a first or last name, or has IsNameUnknown
                // set. For example, no first name, no last name and IsNameUnknown false gives
                // false, and the person is dropped.
                var isDefinedPerson = !(string.IsNullOrEmpty(person.FirstName) && string.IsNullOrEmpty(person.LastName) && !person.IsNameUnknown);

                if(!isDefinedPerson) // if the person doesn't have a name, throw it away
                {
                    if (!this.IsNewGuestParty)
                    {
                        if (person.CurrentGuestPartyPerson != null)
                        {
                            await this.StoreManager.GuestPartyPersonStore.RemoveAsync(person.CurrentGuestPartyPerson);
                        }

                        await this.StoreManager.GuestPersonStore.RemoveAsync(person);
                    }

                    this.GuestParty.AdditionalGuestPersons.Remove(person);
                }
                else // otherwise, ensure we update the persons's name on the party
                {
                    if (!this.IsNewGuestParty)
                    {
                        await this.StoreManager.GuestPersonStore.UpdateAsync(person);
                        await person.UpdatePartyNamesWithPersonAsync();

                    }
                }
            }

            // This runs after the people lists are final, so the party name is rebuilt from the
            // people who were kept; a stored party is then written to the store.
            await this.GuestParty.UpdatePartyName();

            if (!this.IsNewGuestParty)
            {
                await this.GuestPartyStore.UpdateAsync(this.GuestParty);
            }
        }

        public ICommand CancelCommand
        {
            get { return new Command(async () => await this.CancelAsync()); }
        }

        async Task CancelAsync()
        {
            if (IsBusy)
                return;
            IsBusy = true;

            // Add mode was shown modally and edit mode on the navigation stack, so each one is
            // popped the matching way.
            if(this.ShowPartySizeOptions)
            {
                await NavigationService.TryPopModalAsync(this.Navigation);
            }
            else
            {
                await NavigationService.TryPopAsync(this.Navigation);
            }
        }

        protected override async Task NavigateOnGuestPartySaveAsync()
        {
            if (this.ShowPartySizeOptions)
            {
                // A new party goes on to event selection with the same party and event list,
                // marked as new, instead of popping the page.
                var page = new GuestEventSelectPage { GuestEvents = this.GuestEvents, GuestParty = this.GuestParty, IsNewGuestParty = true };
                await NavigationService.PushAsync(this.Navigation, page);
            }
            else
            {
                await base.NavigateOnGuestPartySaveAsync();
            }
        }

        public ICommand SelectPartyTypeCommand
        {
            // pass the button text "Single" "Couple" "Family"
            get { return new Command<string>(this.SelectPartyType); }
        }

        /// <summary>
        /// Matches the command parameter exactly and with case sensitivity; any other value leaves
        /// everything unchanged. Single turns IncludePlusOne off, while Couple and Family turn it
        /// on (creating an empty plus-one through its setter), and only Family keeps additional
        /// people on save.
        /// </summary>
        private void SelectPartyType(string type)
        {
            if (string.Equals(type, "Single"))
            {
                this.IsSingle = true;
                this.SingleButtonStyle = Application.Current.Resources["GuestPartySizeSelectOnBtn"] as Style;
                this.CoupleButtonStyle = Application.Current.Resources["GuestPartySizeSelectOffBtn"] as Style;
                this.IsFamily = false;
                this.FamilyButtonStyle = Application.Current.Resources["GuestPartySizeSelectOffBtn"] as Style;
                this.IncludePlusOne = false;
            }
            else if (string.Equals(type, "Couple"))
            {
                this.IsSingle = false;
                this.SingleButtonStyle = Application.Current.Resources["GuestPartySizeSelectOffBtn"] as Style;
                this.CoupleButtonStyle = Application.Current.Resources["GuestPartySizeSelectOnBtn"] as Style;
                this.IsFamily = false;
                this.FamilyButtonStyle = Application.Current.Resources["GuestPartySizeSelectOffBtn"] as Style;
                this.IncludePlusOne = true;
            }
            else if (string.Equals(type, "Family"))
            {
                this.IsSingle = false;
                this.SingleButtonStyle = Application.Current.Resources["GuestPartySizeSelectOffBtn"] as Style;
                this.CoupleButtonStyle = Application.Current.Resources["GuestPartySizeSelectOffBtn"] as Style;
                this.IsFamily = true;
                this.FamilyButtonStyle = Application.Current.Resources["GuestPartySizeSelectOnBtn"] as Style;
                this.IncludePlusOne = true;
            }
        }

        public ICommand AddGuestPersonCommand
        {
            get { return new Command(async () => await this.AddGuestPerson()); }
        }

        private async Task AddGuestPerson()
        {
            var newPerson = new GuestPerson();

            if (!this.IsNewGuestParty) // if this is a new entry, we can't persist to the store yet since the party doesn't exist
            {
                // The person is inserted first because the link record takes newPerson.Id. The
                // link is then attached to the person, and the save and delete paths use it to
                // remove that record.
                await this.StoreManager.GuestPersonStore.InsertAsync(newPerson);

                var guestPartyPerson = new GuestPartyPerson
                {
                    GuestPartyId = this.GuestParty.Id,
                    GuestPersonId = newPerson.Id
                };

                newPerson.CurrentGuestPartyPerson = guestPartyPerson;

                await this.StoreManager.GuestPartyPersonStore.InsertAsync(guestPartyPerson);
            }

            // For a new party, the person exists only in this collection until SaveTheGuestParty
            // copies it into the party.
            this.AdditionalPersons.Add(newPerson);
        }

        public ICommand DeleteAdditionalPersonCommand
        {
            get { return new Command<GuestPerson>(this.DeleteAdditionalPerson); }
        }

        /// <summary>
        /// Asks for confirmation through the "question" message. On Remove, a stored party loses
        /// the person's link record and the person leaves the collection; IsBusy is cleared
        /// whatever the answer.
        /// </summary>
        private void DeleteAdditionalPerson(GuestPerson person)
        {
            var args = new MessagingServiceQuestion
            {
                Title = "Please Confirm",
                Question = "Are you sure you want to remove this guest?",
                Positive = "Remove",
                Negative = "Cancel",
                OnCompleted = async result =>
                {
                    if (result)
                    {
                        if (!this.IsNewGuestParty && person.CurrentGuestPartyPerson != null) // previously saved
                        {
                            await this.StoreManager.GuestPartyPersonStore.RemoveAsync(person.CurrentGuestPartyPerson);
                        }

                        this.AdditionalPersons.Remove(person);
                    }

                    this.IsBusy = false;
                }
            };

            MessagingService.Current.SendMessage("question", args);
        }
    }
}
