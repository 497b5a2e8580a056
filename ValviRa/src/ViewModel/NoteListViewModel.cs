/*
 * Loads and shows the notes attached to a task or a vendor, newest first, and opens the note
 * editor for an existing or a new note. LoadPageAsync fetches notes using the Task and Vendor
 * properties, so callers set those before loading. It fills the bound Notes collection and sets
 * NoNotesFound for the empty state. Both commands push a NoteEditPage: editing passes only the
 * note, while adding passes only Task and Vendor so the new note is tied to them.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using FormsToolkit;
using ValviRa.Helpers;
using ValviRa.Model;
using ValviRa.Pages;
using Xamarin.Forms;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel
{
    public class NoteListViewModel : ViewModelBase
    {
        public NoteListViewModel(INavigation navigation) : base(navigation)
        {
        }

        public MvvmHelpers.ObservableRangeCollection<Note> Notes { get; } =
            new MvvmHelpers.ObservableRangeCollection<Note>();

        public Model.Task Task { get; set; }
        public Model.Vendor Vendor { get; set; }

        /// <summary>
        /// A null command parameter is ignored, so a tap with no bound note pushes nothing.
        /// </summary>
        private async Task ShowNoteEditAsync(Note note)
        {
            if (note != null)
            {
                var page = new NoteEditPage(note, null, null);
                await NavigationService.PushAsync(Navigation, page);
            }
        }

        bool noNotesFound;

        public bool NoNotesFound
        {
            get { return noNotesFound; }
            set { SetProperty(ref noNotesFound, value); }
        }

        string noNotesFoundMessage;

        public string NoNotesFoundMessage
        {
            get { return noNotesFoundMessage; }
            set { SetProperty(ref noNotesFoundMessage, value); }
        }

        ICommand showNoteEditCommand;
        public ICommand ShowNoteEditCommand =>
            showNoteEditCommand ?? (showNoteEditCommand =
                new Command<Note>(async (note) => { await ShowNoteEditAsync(note); }));

        public override async Task LoadPageAsync(bool sync = false)
        {
            // IsBusy prevents overlapping loads; a second call made while a load is running
            // returns at once without waiting for it.
            if (IsBusy)
                return;
            try
            {
                IsBusy = true;
                NoNotesFound = false;

                var notes = await StoreManager.NoteStore.GetNotesForTaskOrVendorAsync(Task, Vendor);

                // When the store returns null, Notes keeps what it held from an earlier load, and
                // the count check below decides the empty state from those items.
                if (notes != null)
                {
                    // Ordering by UpdatedAt descending puts the most recently updated note at the
                    // top of the list.
                    var notesSorted =
                        notes.OrderByDescending(x => x
                            .UpdatedAt);
                    Notes.ReplaceRange(notesSorted);
                }

                if (Notes.Count == 0)
                {
                    NoNotesFoundMessage = "No Notes Found";
                    NoNotesFound = true;
                }
                else
                {
                    NoNotesFound = false;
                }
            }
            catch (Exception ex)
            {
                // Errors go out as an "error" message instead of being thrown; the finally block
                // still clears IsBusy so a later load can run.
                MessagingService.Current.SendMessage("error", ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        ICommand addNoteCommand;
        public ICommand AddNoteCommand =>
            addNoteCommand ?? (addNoteCommand = new Command(async () => await AddNewNote()));

        private async Task AddNewNote()
        {
            var page = new NoteEditPage(null, Task, Vendor);
            await NavigationService.PushAsync(Navigation, page);
        }
    }
}
