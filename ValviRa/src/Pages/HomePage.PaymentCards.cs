/*
 * Handles taps on the next- and last-payment cards: each toggles that payment's completed state,
 * fades the card out, reloads the page and fades it back in, then tells subscribers the payment
 * list changed.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using FormsToolkit;
using ValviRa.Controls;
using ValviRa.ViewModel;
using ValviRa.Model.Extensions;

namespace ValviRa.Pages
{
	public partial class HomePage : WeddingPageBase
	{
		async void NextPayment_Clicked (object sender, EventArgs e)
		{
			var homeViewModel = ViewModel as HomeViewModel;
			// If the view model is not a HomeViewModel or has no next payment, nothing is toggled,
			// but the fade and reload below still run.
			homeViewModel?.NextPayment?.ChangeCompletedStateAsync ();

			await Task.Delay (250);
			await NextPayment.FadeTo (0, 175);
			await ViewModel.LoadPageAsync ();
			await NextPayment.FadeTo (1, 125);
			MessagingService.Current.SendMessage ("Payment_list_changed");
		}

		async void LastPayment_Clicked (object sender, EventArgs e)
		{
			var homeViewModel = ViewModel as HomeViewModel;
			homeViewModel?.LastPayment?.ChangeCompletedStateAsync ();

			await Task.Delay (250);
			await LastPayment.FadeTo (0, 175);
			await ViewModel.LoadPageAsync ();
			await LastPayment.FadeTo (1, 125);
			MessagingService.Current.SendMessage ("Payment_list_changed");
		}
	}
}
