/*
 * Edit page for a note, which may be linked to a task or vendor: it builds its view model from the
 * constructor arguments, adds a delete toolbar button only when an existing note is passed, and
 * saves the note whenever an "AppSleeping" message arrives while the page is shown.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ValviRa.Controls;
using ValviRa.ViewModel;
using ValviRa.Model;

using FormsToolkit;

namespace ValviRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoteEditPage : WHModelPage
    {
        public NoteEditPage(Note note = null, Task task = null, Vendor vendor = null)
        {
            pageName = "Note Edit";
            InitializeComponent();
            BindingContext = new NoteEditViewModel(Navigation) { Note = note, Task = task, Vendor = vendor};

            var deleteButton = new ToolbarItem
            {
                Command = new Command(() => {
                    // Ignores taps while the view model is busy, so a delete can't start during
                    // another operation.
                    if (ViewModel.IsBusy)
                        return;

                    (ViewModel as NoteEditViewModel)?.DeleteNoteCommand?.Execute(null);
                }),
                IconImageSource = "trash_button.png"
            };
            // Add Delete button if note isn't new
            if (note != null)
            {                
                // Index 0 puts delete ahead of any toolbar items declared in XAML.
                ToolbarItems.Insert(0, deleteButton);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Clearing first keeps repeated appearances from stacking duplicate save handlers.
            MessagingService.Current.Unsubscribe("AppSleeping");
            MessagingService.Current.Subscribe("AppSleeping", async (angel) =>
            {
                if (ViewModel is NoteEditViewModel viewModel)
                    await viewModel.SaveNoteAsync(false);
            });
        }
    }
}
