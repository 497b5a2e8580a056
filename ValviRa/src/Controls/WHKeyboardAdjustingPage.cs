/*
 * Content page that measures its layout again after each "KeyboardChanged" message, and listens
 * for that message only while it is on screen.
 */
namespace ValviRa.Controls
{
    using System.Threading.Tasks;

    using FormsToolkit;

    using Xamarin.Forms;

    public class WHKeyboardAdjustingPage : ContentPage
    {
        /// <inheritdoc />
        protected override void OnAppearing()
        {
            base.OnAppearing();

            MessagingService.Current.Subscribe("KeyboardChanged", async (sender) =>
                {
                    // Waits 250 ms after the message before asking for a new measure.
                    await Task.Delay(250);
                    InvalidateMeasure();
                });
        }

        /// <inheritdoc />
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Stops listening when the page leaves the screen; the next appearance subscribes
            // again.
            MessagingService.Current.Unsubscribe("KeyboardChanged");
        }
    }
}
