/*
 * Builds the app's main tabbed screen with Home, Tasks, Vendors, an optional Payments tab and
 * Guest List, and places the Android tab bar at the bottom. Messaging subscriptions let other code
 * switch tabs, swap the payments landing page for the payment list, or open one item from a deep
 * link. A deep link is cached in a field and acted on only once the page has appeared: OnAppearing
 * sets isRunning and calls GoToDeepLink, and links arriving after that navigate at once. Callers
 * load tab data by awaiting InitHomePage and InitOtherPages.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ValviRa.Model;
using ValviRa.Helpers;
using FormsToolkit;
using ValviRa.Controls;
using ValviRa.Pages.Tasks;
using ValviRa.Pages.Vendors;
using ValviRa.Pages.Payments;
using Plugin.Connectivity;
using ValviRa.Pages.GuestList;
using System.Windows.Input;
using Xamarin.Forms;
using System.Linq;
using ValviRa.DataStore.Abstractions;
using ValviRa.Services;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.Pages
{
	public class MainWeddingTabbedPage : WHTabbedPage
    {
		HomePage homePage;
		TaskListPage taskListPage;
		VendorListPage vendorListPage;
		PaymentListPage paymentListPage;
		GuestEventListPage guestEventListPage;
		DeepLinkPage page;
		/// <summary>
		/// Set to true on appearing and never reset here; it decides whether a deep-link message
		/// navigates now or waits for OnAppearing.
		/// </summary>
		bool isRunning;

		static StoreManager storeManager;
		/// <summary>
		/// Resolved lazily on first use and shared across instances; the as-cast gives null if the
		/// registered IStoreManager is not a StoreManager.
		/// </summary>
		static StoreManager StoreManager => storeManager ?? (storeManager = DependencyService.Get<IStoreManager>() as StoreManager);

        public MainWeddingTabbedPage()
        {
        	Init();

			Xamarin.Forms.PlatformConfiguration.AndroidSpecific.TabbedPage.SetToolbarPlacement(this.On<Xamarin.Forms.PlatformConfiguration.Android>(), Xamarin.Forms.PlatformConfiguration.AndroidSpecific.ToolbarPlacement.Bottom);

			// subscribe for messages below this page for a deep link to a specific item
			MessagingService.Current.Subscribe<DeepLinkPage>("OpenDeepLinkPage", (m, p) =>
			{
				// cache this until we are running
				page = p;

				if (isRunning)
				{
					// already running so navigate now
					Device.BeginInvokeOnMainThread(async () =>
					{
						await GoToDeepLink();
					});
				}
			});
        }

        void Init()
        {
        	BarBackgroundColor = (Color)Application.Current.Resources["Primary"];
        	BarTextColor = (Color)Application.Current.Resources["NavigationText"];

			homePage = new HomePage
			{
				Title = "Home",
				IconImageSource = ImageSource.FromFile("Tabbar_Home_Line.png")
			};

			Children.Add(homePage);

			// The navigation icon follows the home page view model's HamburgerIcon, and the left
			// navigation command is this page's ShowMoreCommand.
			this.SetBinding(NavigationIconProperty, new Binding("HamburgerIcon", BindingMode.OneWay, source: homePage.BindingContext));
			this.SetBinding(LeftNavigationCommandProperty, new Binding("ShowMoreCommand", BindingMode.OneWay, source: this));

			taskListPage = new TaskListPage
			{
				Title = "Tasks",
				IconImageSource = (FileImageSource)ImageSource.FromFile("Tabbar_Tasks_Line.png")
			};

			Children.Add(taskListPage);

			vendorListPage = new VendorListPage
			{
				Title = "Vendors",
				IconImageSource = (FileImageSource)ImageSource.FromFile("Tabbar_Vendor_Line.png")
			};

			Children.Add(vendorListPage);

			// The Payments tab is added right after Vendors, so it sits at index 3 (Home 0, Tasks
			// 1, Vendors 2); the Children[3] lookups below depend on this order.
			if (ValviRa.Helpers.Settings.CanAccessPayments)
			{
				if (Helpers.Settings.IsPaymentSetupComplete)
				{
					paymentListPage = new PaymentListPage
					{
						Title = "Payments",
						IconImageSource = ImageSource.FromFile("Tabbar_Payment_Line.png")
					};

					Children.Add(paymentListPage);
				}
				else
				{
					var paymentLandingPage = new PaymentLandingPage
					{
						Title = "Payments",
						IconImageSource = ImageSource.FromFile("Tabbar_Payment_Line.png")
					};

					Children.Add(paymentLandingPage);

					// The handler unsubscribes first so it runs only once, then replaces the
					// landing page in slot 3 with the payment list and selects it.
					MessagingService.Current.Subscribe("PaymentSetupCompleted", m =>
					{
						MessagingService.Current.Unsubscribe("PaymentSetupCompleted");

						paymentListPage = new PaymentListPage
						{
							Title = "Payments",
							IconImageSource = ImageSource.FromFile("Tabbar_Payment_Line.png")
						};
						Children[3] = paymentListPage;
						CurrentPage = paymentListPage;
					});
				}

				MessagingService.Current.Subscribe("show_payments_tab", m =>
				{
					// Pushed pages are popped without animation so the chosen tab is visible; the
					// pop is not awaited, so the tab switch happens while it runs.
					if (Navigation.NavigationStack.Count > 1)
					{
						Navigation.PopToRootAsync(animated: false);
					}
					// Selects whichever payment page currently fills slot 3, either the landing
					// page or the list.
					CurrentPage = Children[3];
				});
			}

			guestEventListPage = new GuestEventListPage
			{
				IconImageSource = ImageSource.FromFile("Tabbar_GuestList_Line.png"),
				Title = "Guest List"
			};

			Children.Add(guestEventListPage);

			MessagingService.Current.Subscribe("show_guest_list_tab", m =>
			{
				if (Navigation.NavigationStack.Count > 1)
				{
					Navigation.PopToRootAsync(animated: false);
				}
				CurrentPage = guestEventListPage;
			});

			MessagingService.Current.Subscribe("show_search_all_vendors_tab", m =>
			{
				if (Navigation.NavigationStack.Count > 1)
				{
					Navigation.PopToRootAsync(animated: false);
				}
				CurrentPage = vendorListPage;
				// Besides selecting the Vendors tab, this opens that page's search tab.
				vendorListPage.ShowSearchTab();
			});
        }

        ICommand showMoreCommand;
        /// <summary>
        /// The command is created once and reused; each execution pushes a new modal More page.
        /// </summary>
        public ICommand ShowMoreCommand =>
			showMoreCommand ?? (showMoreCommand = new Command(async () => await ShowMoreAsync()));

		async Task ShowMoreAsync()
		{
			var morePage = new WHNavigationPage(new MorePage());

			await NavigationService.PushModalAsync(Navigation, morePage);
		}

		public async Task InitHomePage()
		{
			await homePage.InitializePage();
		}

		/// <summary>
		/// paymentListPage is null when payments are inaccessible or setup is incomplete, so it is
		/// skipped then; the guest list page is not initialized here.
		/// </summary>
		public async Task InitOtherPages()
		{
			await taskListPage.InitializePage();
			await vendorListPage.InitializePage();

			if (paymentListPage != null)
			{
				await paymentListPage.InitializePage();
			}
		}

		/// <summary>
		/// Being async void, any exception from GoToDeepLink cannot be awaited or caught by a
		/// caller.
		/// </summary>
		protected async override void OnAppearing()
		{
			base.OnAppearing();

			isRunning = true;

			await GoToDeepLink();
		}

		async Task GoToDeepLink()
		{
			if (page == null)
			{
				return;
			}

			var entityName = page.Entity;
			var objectId = page.ObjectId;

			// A link that lacks an entity or an id is left cached, so the early return does not
			// discard it.
			if (string.IsNullOrEmpty(entityName) || string.IsNullOrEmpty(objectId)) return;

			// Cleared before any await, so a second call, such as from a message and from
			// OnAppearing, cannot open the same item twice.
			page = null;

			WHModelPage newPage = null;

			// Unknown entity names or items not found leave newPage null, and nothing is pushed.
			switch (entityName)
			{
				case "Conversation":
					var convo = await StoreManager.ConversationStore.GetItemAsync(objectId);
					if (convo == null) break;

					newPage = new ChatConversationPage { Conversation = convo };
					break;

				case "Payment":
					// A payment link is dropped when payments are not accessible, even if the item
					// exists.
					if (!ValviRa.Helpers.Settings.CanAccessPayments) break;

					var payment = await StoreManager.PaymentStore.GetItemAsync(objectId);
					if (payment == null) break;

					newPage = new PaymentDetailPage { Payment = payment };
					break;

				case "Task":
					var task = await StoreManager.TaskStore.GetItemAsync(objectId);
					if (task == null) break;

					newPage = new TaskDetailPage { Task = task };
					break;

				case "Vendor":
					var vendor = await StoreManager.VendorStore.GetItemAsync(objectId);
					if (vendor == null) break;

					newPage = new VendorDetailPage { Vendor = vendor };
					break;

				case "Note":
					var note = await StoreManager.NoteStore.GetItemAsync(objectId);
					if (note == null) break;

					newPage = new NoteEditPage(note, null, null);
					break;

				case "GuestEvent":
					var guestEvent = await StoreManager.GuestEventStore.GetItemAsync(objectId);
					if (guestEvent == null) break;

					// The page shows the event's RSVP counts as soon as it is given the event, as the event list counts them.
					guestEvent.GuestCountsByRsvpStatus = await Model.Extensions.GuestEventExtensions.GetCountsByRsvpStatus(guestEvent);
					newPage = new GuestEventDetailPage { GuestEvent = guestEvent };
					break;

				case "GuestParty":
					var guestParty = await StoreManager.GuestPartyStore.GetItemAsync(objectId);
					if (guestParty != null)
					{
						newPage = new GuestPartyEditPage { GuestParty = guestParty };
					}
					break;
			}

			if (newPage != null)
			{
				var nav = Navigation;
				// When a modal such as the More page is open, the detail page is pushed onto the
				// top modal's navigation so it appears above it.
				if (Navigation.ModalStack.Count > 0)
				{
					nav = Navigation.ModalStack.Last().Navigation;
				}
				await NavigationService.PushAsync(nav, newPage);
			}
		}
    }
}
