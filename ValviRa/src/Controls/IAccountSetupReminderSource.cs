/*
 * Contract for a source that supplies email-verification reminder text and a command that opens
 * account editing.
 */
using System.Windows.Input;

namespace ValviRa.Controls
{
    public interface IAccountSetupReminderSource
    {
        string AccountVerifyEmailText { get; set; }

        ICommand ShowAccountEditCommand { get; }
    }

}
