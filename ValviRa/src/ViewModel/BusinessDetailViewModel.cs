/*
 * Shows one business's profile and lets the user open its links, save it as their vendor or start
 * contacting it. Assigning Business derives the carousel images, the visibility flags and the
 * website label. LoadPageAsync may replace a thin search result with the full business, then sets
 * the button text, the review count and the star image. Saving copies the business into the vendor
 * and calls the base class's save, and NavigateOnVendorSaveAsync removes the page beneath before
 * popping. Contacting opens the existing chat when it already has messages and the intro page
 * otherwise, while a self-scheduling command turns the image carousel as long as the page is
 * showing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;
using ValviRa.Pages;
using ValviRa.Model.Server_Requests;
using FormsToolkit;
using ValviRa.Services;
using ValviRa.Model.Extensions;
using ValviRa.Helpers;
using ValviRa.Model;
using Microsoft.AppCenter.Analytics;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel
{
    public class BusinessDetailViewModel : Vendor.VendorViewModelBase
    {
        /// <summary>
        /// Used only by LoadPageAsync, to fetch the full business.
        /// </summary>
        readonly IBusinessService businessSearchService = DependencyService.Get<IBusinessService>();

        public BusinessDetailViewModel(INavigation navigation) : base(navigation) { }

        private BusinessInfo business;
        public BusinessInfo Business
        {
            get => business;
            set
            {
                SetProperty(ref business, value);
                // A business with photos uses them, and one without gets a one-item list holding
                // its display image. A null value leaves the previous images in place.
                if (value?.Photos != null && value.Photos.Count > 0)
                {
                    CarouselImages = value.Photos;
                }
                else if (value != null)
                {
                    CarouselImages = new List<BusinessProfilePhoto>
                    {
                        new BusinessProfilePhoto
                        {
                            Url = value.DisplayImageUrl
                        }
                    };
                }

                // The links row shows if at least one of the four social addresses is not blank.
                IsLinksVisible = !string.IsNullOrWhiteSpace(Business?.FacebookUrl) 
                                 || !string.IsNullOrWhiteSpace(Business?.PinterestUrl) 
                                 || !string.IsNullOrWhiteSpace(Business?.TwitterUrl) 
                                 || !string.IsNullOrWhiteSpace(Business?.InstagramUrl);
                IsWebsiteVisible = !string.IsNullOrWhiteSpace(Business?.Website);
                if (IsWebsiteVisible)
                {
                    if (Business != null)
                    {
                        // Only an absolute address gives a host. A value without a scheme,
                        // such as "example.com", is shown as stored.
                        if (Uri.TryCreate(Business.Website, UriKind.Absolute, out Uri uriResult) && !string.IsNullOrEmpty(uriResult.Host))
                            WebsiteText = uriResult.Host;
                        else
                            WebsiteText = Business.Website;
                    }
                    if (WebsiteText.StartsWith("www.", StringComparison.Ordinal))
                    {
                        WebsiteText = WebsiteText.Substring(4);
                    }
                }
                // The map needs both a city and a region.
                IsMapVisible = !string.IsNullOrWhiteSpace(Business?.City) && !string.IsNullOrWhiteSpace(Business?.Region);
                IsDescriptionVisible = !string.IsNullOrWhiteSpace(Business?.Description);
            }
        }

        /// <summary>
        /// Starts empty rather than null, and it keeps its previous value when a later business has
        /// no website.
        /// </summary>
        private string websiteText = "";
        public string WebsiteText
        {
            get => websiteText;
            set => SetProperty(ref websiteText, value);
        }

        List<BusinessProfilePhoto> carouselImages;
        public List<BusinessProfilePhoto> CarouselImages { get => carouselImages; set => SetProperty(ref carouselImages, value); }

        string saveAsMyButtonText = "Save as My Vendor";
        public string SaveAsMyButtonText { get => saveAsMyButtonText; set => SetProperty(ref saveAsMyButtonText, value); }
        string yelpStarsImage;
        public string YelpStarsImage { get => yelpStarsImage; set => SetProperty(ref yelpStarsImage, value); }
        /// <summary>
        /// A placeholder until LoadPageAsync puts the review count in front of it, as in "12
        /// Reviews on".
        /// </summary>
        string yelpReviewCount = "Reviews on";
        public string YelpReviewCount
        {
            get => yelpReviewCount;
            set => SetProperty(ref yelpReviewCount, value);
        }

        /// <summary>
        /// Visible by default until a Business is set.
        /// </summary>
        private bool isDescriptionVisible = true;
        public bool IsDescriptionVisible { get => isDescriptionVisible; set => SetProperty(ref isDescriptionVisible, value); }

        private bool isMapVisible;
        public bool IsMapVisible { get => isMapVisible; set => SetProperty(ref isMapVisible, value); }

        private bool isLinksVisible;
        public bool IsLinksVisible { get => isLinksVisible; set => SetProperty(ref isLinksVisible, value); }

        private bool isWebsiteVisible;
        public bool IsWebsiteVisible { get => isWebsiteVisible; set => SetProperty(ref isWebsiteVisible, value); }

        /// <summary>
        /// Turned on in LoadPageAsync only for a business that has a ProfileId.
        /// </summary>
        bool isContactBusinessVisible = false;
        public bool IsContactBusinessVisible { get => isContactBusinessVisible; set => SetProperty(ref isContactBusinessVisible, value); }

        ICommand showYelpCommand;
        public ICommand ShowYelpCommand =>
            showYelpCommand ?? (showYelpCommand = new Command(async () =>
                {
                    // Logs the view twice, once as a user action and once as a lookup event
                    // carrying the search position, before the Yelp page opens.
                    LogService.LogUserSpecialAction("Viewed Business in Yelp", Business, Vendor.VendorTypeName, SearchLocation, SearchPosition);
                    await LogBusinessLookupEvent(Business, "Business Detail Yelp View", Vendor?.VendorTypeName, false, SearchPosition);
                    Launcher.OpenAsync(new Uri(Business.YelpUrl));
                }));

        ICommand showWebsiteCommand;

        public ICommand ShowWebsiteCommand =>
            showWebsiteCommand ?? (showWebsiteCommand = new Command(async () =>
                {
                    // Unlike the social links, the website needs a network check first. The stored
                    // address is not opened directly: BuildRedirectUrl receives it with the vendor
                    // type, the lookup id and YelpId2, and the result is launched.
                    if (!IsNetworkConnected("Please connect to the Internet to continue.", "Network Required"))
                        return;

                    LogService.LogUserSpecialAction("Business Detail Website", Business, Vendor.VendorTypeName, SearchLocation, SearchPosition);
                    await LogBusinessLookupEvent(Business, "Business Detail Website View", Vendor?.VendorTypeName, false, SearchPosition);
                    Launcher.OpenAsync(new Uri(BuildRedirectUrl(Business.Website, null, Vendor?.VendorTypeName, Business.BusinessLookupId, Business.YelpId2)));
                }));

        ICommand showFacebookCommand;
        /// <summary>
        /// The social commands open the stored address as it is, with no network check or logging.
        /// </summary>
        public ICommand ShowFacebookCommand =>
            showFacebookCommand ?? (showFacebookCommand = new Command(() => Launcher.OpenAsync(new Uri(Business.FacebookUrl))));

        ICommand showPinterestCommand;
        public ICommand ShowPinterestCommand =>
            showPinterestCommand ?? (showPinterestCommand = new Command(() => Launcher.OpenAsync(new Uri(Business.PinterestUrl))));

        ICommand showTwitterCommand;
        public ICommand ShowTwitterCommand =>
            showTwitterCommand ?? (showTwitterCommand = new Command(() => Launcher.OpenAsync(new Uri(Business.TwitterUrl))));

        ICommand showInstagramCommand;
        public ICommand ShowInstagramCommand =>
            showInstagramCommand ?? (showInstagramCommand = new Command(() => Launcher.OpenAsync(new Uri(Business.InstagramUrl))));

        // For saving their vendor contact
        public int? SearchPosition { get; internal set; }
        /// <summary>
        /// Set by the page that opens this one and used only as data for the log calls.
        /// </summary>
        public GeoNamesLocation SearchLocation { get; internal set; }

        ICommand saveAsMyCommand;

        public ICommand SaveAsMyCommand =>
            saveAsMyCommand ?? (saveAsMyCommand = new Command(async () => await SaveAsMyAsync()));

        ICommand contactBusinessCommand;
        public ICommand ContactBusinessCommand =>
            contactBusinessCommand ?? (contactBusinessCommand = new Command(async () => await ContactBusinessAsync()));

        async Task SaveAsMyAsync()
        {
            if (IsBusy)
                return;

            // A vendor that is already linked to a business, by lookup id or YelpId2, is asked for
            // confirmation first, since saving copies this business over it; an unlinked vendor is
            // updated at once.
            if (Vendor?.BusinessLookupId != null || Vendor?.YelpId2 != null) // wedding vendor has an associated business
            {
                ConfirmUpdateVendor();
            }
            else
            {
                await UpdateVendorAndPopAsync();
            }
        }

        async Task ContactBusinessAsync()
        {
            if (IsBusy)
                return;

            // Looks up the conversation held for this business, and its stored chat items decide
            // which page opens.
            var conversation = await StoreManager.ConversationStore.GetConversationWithBusinessAsync(Business);
            // Do we have any messages in the chat?
            var chatItems = await StoreManager.ChatItemStore.GetItemsForConversationAsync(conversation);

            Page page = null;
            // With any earlier message the chat opens directly. With none, the intro page gets the
            // conversation, the business, the vendor type and the search position it needs to send
            // the first message.
            if (chatItems.Count > 0)
            {
                page = new ChatConversationPage
                {
                    Conversation = conversation
                };
            }
            else
            {
                page = new BusinessContactIntroPage
                {
                    Conversation = conversation,
                    BusinessInfo = Business,
                    VendorTypeName = this.Vendor.VendorTypeName,
                    SearchPosition = SearchPosition
                };
            }
            
            await NavigationService.PushAsync(Navigation, page, true);
        }

        void ConfirmUpdateVendor()
        {
            // FormattedString fills the template from the vendor, as it also does for the button
            // text in LoadPageAsync.
            var vendorName = Vendor.FormattedString("Are you sure you want to update your {0}?");
            var options = new MessagingServiceQuestion
            {
                Title = "Please Confirm",
                Question = vendorName,
                Positive = "OK",
                Negative = "Cancel",
                OnCompleted = async result =>
                {
                    // Only an OK answer saves; Cancel leaves the vendor untouched.
                    if (result)
                    {
                        await UpdateVendorAndPopAsync();
                    }
                }
            };
            MessagingService.Current.SendMessage("question", options);
        }

        protected override bool ShouldReloadVendorOnPageLoad()
        {
            return false;
        }

        async Task UpdateVendorAndPopAsync()
        {
            // set values from yelp lookup result
            Vendor.PopulateFromBusinessInfo(Business);

            // save vendor
            await SaveVendorAsync();

            // Logged only after SaveVendorAsync has returned.
            LogService.LogUserSpecialAction("Saved Business as Vendor", Business, Vendor.VendorTypeName, SearchLocation, SearchPosition);
            await LogBusinessLookupEvent(Business, "Business Detail Save", Vendor?.VendorTypeName, false, SearchPosition);
        }

        protected override async Task NavigateOnVendorSaveAsync()
        {
            // pop to Vendors, then me
            if (Navigation.NavigationStack.Count > 2)
            {
                // With [A, B, C, Detail] this removes C and the pop lands on B; with two pages or
                // fewer it only pops.
                Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);
            }
            await NavigationService.TryPopAsync(Navigation, true);
        }

        public override async Task LoadPageAsync(bool sync = false)
        {
            await base.LoadPageAsync(sync);
            // Runs only for a business that has a profile and a lookup id but no photo list yet.
            if (Business?.ProfileId != null && Business.BusinessLookupId != null && Business.Photos == null) // pull as passed from yelp search on client
            {
                // we only have a flattened version of the ProfilePhotos from yelp search
                var business = await businessSearchService.GetBusiness(Business.BusinessLookupId);
                if (business != null)
                {
                    // Reassigning Business runs its setter again, so the images, flags and website
                    // text are rebuilt from the full record; a null reply keeps the first record.
                    Business = business;
                }
                // Starts the carousel only when there is more than one image; this first step sets
                // carouselStep to 1, which ResumeCarousel checks later.
                if (CarouselImages.Count > 1)
                    IncrementCarouselPageCommand.Execute(null);
            }

            if (Vendor != null)
            {
                SaveAsMyButtonText = Vendor.FormattedString("Save as My {0}");
            }
            
            IsContactBusinessVisible = Business?.ProfileId != null;

            if (Business != null)
            {
                YelpReviewCount = $"{Business.ReviewCount} Reviews on";
            }
            SetYelpStarsImageName();
        }

        void SetYelpStarsImageName()
        {
            // A missing rating counts as 0. Only the exact half steps from 0.5 to 5.0 pick their
            // own image, and any other value, such as 4.3 or 0, keeps yelpstars_00.png.
            double rating = Business.AvgRating ?? 0;
            var imageName = "yelpstars_00.png";

            // Comparing with double.Epsilon works as an exact equality test.
            if (Math.Abs(rating - 0.5) < double.Epsilon)
            {
                imageName = "yelpstars_05.png";
            }
            else if (Math.Abs(rating - 1.0) < double.Epsilon)
            {
                imageName = "yelpstars_10.png";
            }
            else if (Math.Abs(rating - 1.5) < double.Epsilon)
            {
                imageName = "yelpstars_15.png";
            }
            else if (Math.Abs(rating - 2.0) < double.Epsilon)
            {
                imageName = "yelpstars_20.png";
            }
            else if (Math.Abs(rating - 2.5) < double.Epsilon)
            {
                imageName = "yelpstars_25.png";
            }
            else if (Math.Abs(rating - 3.0) < double.Epsilon)
            {
                imageName = "yelpstars_30.png";
            }
            else if (Math.Abs(rating - 3.5) < double.Epsilon)
            {
                imageName = "yelpstars_35.png";
            }
            else if (Math.Abs(rating - 4.0) < double.Epsilon)
            {
                imageName = "yelpstars_40.png";
            }
            else if (Math.Abs(rating - 4.5) < double.Epsilon)
            {
                imageName = "yelpstars_45.png";
            }
            else if (Math.Abs(rating - 5.0) < double.Epsilon)
            {
                imageName = "yelpstars_50.png";
            }

            YelpStarsImage = imageName;
        }

        /// <summary>
        /// The bound index of the image shown; IncrementCarouselPage moves it forward and wraps it
        /// to 0.
        /// </summary>
        public int CarouselPageIndex
        {
            get => carouselPageIndex;
            set => SetProperty(ref carouselPageIndex, value);
        }

        int carouselPageIndex = 0;

        /// <summary>
        /// isCarouselShowing is set only by StopCarousel and ResumeCarousel. carouselStep holds the
        /// number of the newest step and stays above 0 once a rotation has begun, even after the
        /// rotation stops.
        /// </summary>
        bool isCarouselShowing;
        int carouselStep;

        ICommand incrementCarouselPageCommand;
        /// <summary>
        /// Executing this command returns at once while the async step runs on its own, which lets
        /// each step queue the next one without waiting for it.
        /// </summary>
        ICommand IncrementCarouselPageCommand =>
            incrementCarouselPageCommand ?? (incrementCarouselPageCommand = new Command(async () => await IncrementCarouselPage()));

        /// <summary>
        /// The page calls this as it hides: the images stop turning.
        /// </summary>
        public void StopCarousel() => isCarouselShowing = false;

        /// <summary>
        /// The page calls this as it shows: a rotation that was running starts again.
        /// </summary>
        public void ResumeCarousel()
        {
            isCarouselShowing = true;
            // Steps are numbered from 1, so a number means the load has begun a rotation.
            if (carouselStep > 0)
                IncrementCarouselPageCommand.Execute(null);
        }

        async Task IncrementCarouselPage()
        {
            // The image advances every 8 seconds and wraps around. With 3 images the index goes 0,
            // 1, 2, 0. It turns only while the page shows; each step takes the next number, and
            // one that a newer step has passed ends, so one rotation runs.
            var step = ++carouselStep;
            await Task.Delay(8000);
            // A hidden page or a newer step ends this one without moving the image. For example,
            // if ResumeCarousel starts step 3 while step 2 is still waiting, step 2 sees 3 and
            // returns.
            if (!isCarouselShowing || step != carouselStep)
                return;
            int nextPage = CarouselPageIndex + 1;
            if (nextPage >= CarouselImages.Count)
            {
                nextPage = 0;
            }
            CarouselPageIndex = nextPage;
            // Queues the next step, so the rotation is a chain of delayed calls that ends at the
            // check after the delay.
            IncrementCarouselPageCommand.Execute(null);
        }
    }
}
