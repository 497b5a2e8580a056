/*
 * Backs a note editing screen. It holds a note and the optional task or vendor it belongs to. It
 * saves the note by inserting or updating it through StoreManager.NoteStore, and deletes it after
 * the user confirms a question sent through MessagingService. isNewNote chooses between insert and
 * update and whether removal is needed, while navigationPopped keeps the save and delete paths
 * from popping the page twice. IsBusy keeps a second save or delete from starting while one is
 * running.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using ValviRa.DataStore.Abstractions;
using ValviRa.Helpers;
using ValviRa.Model;
using FormsToolkit;
using Xamarin.Forms;
using Microsoft.AppCenter.Analytics;
using Task = System.Threading.Tasks.Task;


namespace ValviRa.ViewModel
{
    public class NoteEditViewModel : ViewModelBase
    {
        bool isNewNote;
        Note note;
        Model.Task task;
		Model.Vendor vendor;

		public Note Note
		{
			get { return note; }
			set
			{
                // A null assignment starts a fresh note and marks it new, so the first save
                // inserts it instead of updating it.
                if (value == null)
                {
                    isNewNote = true;

                    SetProperty(ref note, new Note());
                }
                else
                {
                    isNewNote = false;

                    SetProperty(ref note, value);
                }
			}
		}

        public Model.Task Task
        {
            get { return task; }
            set { SetProperty(ref task, value); }
        }

        public Model.Vendor Vendor
        {
            get { return vendor; }
            set { SetProperty(ref vendor, value); }
        }

		string message;

		public string Message
        {
            get { return message; }
            set { SetProperty(ref message, value); }
        }

		public NoteEditViewModel(INavigation navigation) : base(navigation)
        {
        }

        ICommand saveNoteCommand;

        /// <summary>
        /// The command is created on first access and cached, so every later read returns the same
        /// instance.
        /// </summary>
        public ICommand SaveNoteCommand =>
            saveNoteCommand ?? (saveNoteCommand = new Command(async() => {
                await SaveNoteAsync();
            }));

        bool navigationPopped = false;

        public async Task SaveNoteAsync(bool navigate = true)
        {
            if (IsBusy)
                return;

            try
            {
                IsBusy = true;

                // Empty or whitespace-only text means the note is discarded. With navigate, a
                // stored note is removed and the page popped; without it, nothing is written.
                if (string.IsNullOrWhiteSpace(Note?.Text))
                {
                    if (navigate)
                        await DeleteNoteAndPopAsync();
                    
                    return;
                }

                //ensure a note is connected to either a 
                //task or vendor and settle for null if neither is specified
                Note.TaskId = Note.TaskId ?? Task?.Id;
                Note.VendorId = Note.VendorId ?? Vendor?.Id;

                if (isNewNote)
                {
                    await StoreManager.NoteStore.InsertAsync(Note);
                    // Clearing the flag makes later saves update this note instead of inserting it
                    // again.
                    isNewNote = false;
                }
                else
                {
                    await StoreManager.NoteStore.UpdateAsync(Note);
                }

                // Checking navigationPopped prevents a second pop when a save repeats or a delete
                // has already popped the page.
                if (navigate && !navigationPopped)
                {
                    navigationPopped = true;

                    await StoreManager.NoteStore.SyncAsync(false);
                    await NavigationService.TryPopAsync(Navigation, true);
                }

            }
            finally
            {
                //never unset if popped otherwise we'll run into an ObjectDisposed-Exception
                if (!navigate)
                    IsBusy = false;
            }
        }

		public ICommand DeleteNoteCommand => new Command(ShowDeleteConfirmation);

        void ShowDeleteConfirmation()
        {
            if (IsBusy)
                return;
            
            IsBusy = true;

			string msg = "Are you sure you want to delete this note?";

			MessagingService.Current.SendMessage("question", new MessagingServiceQuestion
			{
				Title = "Please Confirm",
				Question = msg,
				Positive = "Delete Note",
				Negative = "Cancel",
				OnCompleted = async (result) =>
				{
					// ShowDeleteConfirmation set IsBusy, and only this callback ends the dialog,
					// so both answers must reset it.
					if (result)
					{
						await DeleteNoteAndPopAsync();
						IsBusy = false;
					}
					else
					{
						IsBusy = false;
					}
				}
			});
		}

        async Task DeleteNoteAndPopAsync()
        {
            // Exceptions from removal, sync or pop are swallowed. If the pop throws,
            // navigationPopped stays false.
            try
            {
                // A new note was never inserted, so there is nothing to remove or sync, and only
                // the pop runs.
                if (!isNewNote)
                {
                    await StoreManager.NoteStore.RemoveAsync(Note);
                    await StoreManager.NoteStore.SyncAsync(false);
                }
                
                if (!navigationPopped)
                {
                    await NavigationService.TryPopAsync(Navigation, true);
                    navigationPopped = true;
                }
            }
            catch 
            {

            }
        }
    }
}
