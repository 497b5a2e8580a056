/*
 * Backs the export screen. A load sets button visibility and instruction text from whether the
 * wedding is paid; for an unpaid wedding it also loads product info to label the purchase button.
 * Exporting checks payment and email verification, asks the platform wedding service to export,
 * then shows a toast and pops the page. The purchase path buys the product, reloads the page and
 * then runs the same export with its checks.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;

using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Plugin.Toasts;

using FormsToolkit;

using ValviRa.Services;
using ValviRa.Helpers;

namespace ValviRa.ViewModel
{
	public class ExportViewModel : PremiumViewModelBase
	{
		public ExportViewModel(INavigation navigation) : base(navigation)
		{

		}

		#region Bindable Properties

		string busyMessage;
		public string BusyMessage
		{
			get { return busyMessage; }
			set { SetProperty(ref busyMessage, value); }
		}


		string instructionLabelText;
		public string InstructionLabelText
		{
			get { return instructionLabelText; }
			set { SetProperty(ref instructionLabelText, value); }
		}

		string purchaseButtonText;
		public string PurchaseButtonText
		{
			get { return purchaseButtonText; }
			set { SetProperty (ref purchaseButtonText, value); }
		}

		bool isExportCSVButtonVisible;
		public bool IsExportCSVButtonVisible
		{
			get { return isExportCSVButtonVisible; }
			set { SetProperty(ref isExportCSVButtonVisible, value); }
		}

		bool isPurchaseAndSendExportButtonVisible;
		public bool IsPurchaseAndSendExportButtonVisible
		{
			get { return isPurchaseAndSendExportButtonVisible; }
			set { SetProperty(ref isPurchaseAndSendExportButtonVisible, value); }
		}

		#endregion

		#region Property Methods

		public async override Task LoadPageAsync(bool sync = false)
		{
			// IsBusy is set before the base load and cleared in finally, so it resets even if
			// product info loading throws; exceptions are not caught here.
			IsBusy = true;
			try
			{
				await base.LoadPageAsync(sync);
				if(Wedding.IsPaid)
				{
					IsExportCSVButtonVisible = true;
					IsPurchaseAndSendExportButtonVisible = false;
					InstructionLabelText = "We will send your data in CSV file format for your tasks, vendors, payments and notes."; 
					PurchaseButtonText = "";
				}
				else
				{
					IsExportCSVButtonVisible = false;
					IsPurchaseAndSendExportButtonVisible = true;
					InstructionLabelText = "Export all your planning data!\n\nWe will send the data in CSV file format for your tasks, vendors, payments and notes.\n\nTo enable export, please purchase ValviRa Premium.";
					await LoadProductInfo();
					// Read only after LoadProductInfo completes, so the label reflects the product
					// info just loaded.
					PurchaseButtonText = LeftButtonLabel;
				}
			}
			finally
			{
				IsBusy = false;
			}
		}

		/// <summary>
		/// Exceptions from the export reach the caller; finally only resets IsBusy.
		/// </summary>
		async Task ExportWeddingProjectAsync()
		{
			IsBusy = true;
			try
			{
				await DependencyService.Get<IWeddingService>().ExportAsync();
			}
			finally
			{
				IsBusy = false;
			}
		}

		ICommand exportCSVCommand;
		public ICommand ExportCSVCommand =>
			exportCSVCommand ?? (exportCSVCommand = new Command(async () => await ExportCSVAsync()));

		async Task ExportCSVAsync()
		{
			// A null Wedding counts as unpaid, because a null IsPaid is not equal to true.
			if (Wedding?.IsPaid != true)
			{
				MessagingService.Current.SendMessage("message", new MessagingServiceAlert()
				{
					Title = "",
					Message = "Please purchase an Invite to export your wedding project.",
					Cancel = "OK"
				});
				return;
			}

			// The second gate runs only for paid weddings, so an unpaid, unverified user sees only
			// the purchase alert.
			if (!Settings.IsEmailVerified)
			{
				MessagingService.Current.SendMessage("message", new MessagingServiceAlert()
				{
					Title = "",
					Message = "Please verify your email to export your wedding project.",
					Cancel = "OK"
				});
				return;
			}

			try
			{
				await ExportWeddingProjectAsync();
			}
			catch (Exception)
			{
				// Any export failure shows a retry alert and returns, so the toast and the pop run
				// only after ExportAsync completes.
				MessagingService.Current.SendMessage("message", new MessagingServiceAlert()
				{
					Title = "",
					Message = "Unable to export your wedding project. Please try again.",
					Cancel = "OK"
				});
				return;
			}
			await ShowToastMessage("We have sent your files. Please check your email.");
			await NavigationService.TryPopAsync(Navigation, true);
		}

		ICommand purchaseAndSendExportCommand;
		public ICommand PurchaseAndSendExportCommand =>
			purchaseAndSendExportCommand ?? (purchaseAndSendExportCommand = new Command(async () => await PurchaseAndSendExportAsync()));

		async Task PurchaseAndSendExportAsync()
		{
			// A false result skips both the reload and the export.
			bool success = await PurchaseItemAsync(oneUserProduct);
			if (success)
			{
				// The reload runs before the export so the paid or unpaid layout is rebuilt first;
				// ExportCSVAsync still repeats its own payment and email checks.
				await LoadPageAsync(false);
				await ExportCSVAsync();
			}
		}

		async Task ShowToastMessage(string message)
		{
			// Looks up the platform toast notifier on each call and awaits Notify, so the caller's
			// pop waits for it.
			var notificator = DependencyService.Get<IToastNotificator>();
			var options = new NotificationOptions()
			{
				Title = "ValviRa",
				Description = message
			};
			await notificator.Notify(options);
		}
		#endregion
	}
}
