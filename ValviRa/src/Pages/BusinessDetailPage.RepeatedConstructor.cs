/*
 * Shows one business's details, with every control bound by property path to a
 * BusinessDetailViewModel that the constructor creates and sets as BindingContext. The constructor
 * also hands the XAML map control to that view model and applies the app-wide padding and map
 * type. CreateDetailLayout builds a vertical stack of images, labels, a switch and link rows in
 * code. CreateLink builds each tappable link, and ShowDescription flips the same flag that the
 * switch and description label bind to.
 */
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using System;
using System.Diagnostics;
using ValviRa.Model;
using ValviRa.Model.Server_Requests;
using ValviRa.Pages.Vendors;
using ValviRa.ViewModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BusinessDetailPage : VendorPageBase
    {
        /// <summary>
        /// Kept as a typed field so event handlers such as ShowDescription can change view-model
        /// state directly, without casting BindingContext.
        /// </summary>
        BusinessDetailViewModel classVM;

        public BusinessDetailPage()
        {
            // Must run first, because MapView and Content are only set once the XAML is loaded,
            // and the lines below dereference both.
            InitializeComponent();
         
            classVM = new BusinessDetailViewModel(Navigation);
            // All string paths used in CreateDetailLayout and CreateLink resolve against this
            // object.
            BindingContext = classVM;

            // Gives the view model a direct reference to the map control, so it can work with the
            // map itself rather than through bindings.
            classVM.Map = MapView;

            Content.Padding = App.PagePadding;

            MapView.MapType = Constants.MapType;
        }

        View CreateDetailLayout()
        {
            // Binds the page's own title, not a child control, so the navigation title follows
            // Business.Name.
            this.SetBinding(TitleProperty, "Business.Name");

            var headerImage = new Image { Aspect = Aspect.AspectFill };
            headerImage.SetBinding(Image.SourceProperty, "Business.DisplayImageUrl");

            var carousel = new CarouselView();
            // Position and items both come from the view model, so setting CarouselPageIndex there
            // scrolls the carousel.
            carousel.SetBinding(CarouselView.PositionProperty, "CarouselPageIndex");
            carousel.SetBinding(ItemsView.ItemsSourceProperty, "CarouselImages");

            var logoImage = new Image();
            logoImage.SetBinding(Image.SourceProperty, "Business.DisplayImageUrl");

            var nameLabel = new Label { FontAttributes = FontAttributes.Bold };
            nameLabel.SetBinding(Label.TextProperty, "Business.Name");

            var phoneLabel = new Label();
            phoneLabel.SetBinding(Label.TextProperty, "Business.Phone");

            var descriptionToggle = new Switch();
            // Switch.IsToggled binds two-way by default, so flipping the switch writes
            // IsDescriptionVisible back, and the label below shows or hides with it.
            descriptionToggle.SetBinding(Switch.IsToggledProperty, "IsDescriptionVisible");

            var descriptionLabel = new Label();
            descriptionLabel.SetBinding(Label.TextProperty, "Business.Description");
            descriptionLabel.SetBinding(VisualElement.IsVisibleProperty, "IsDescriptionVisible");

            var websiteLabel = new Label();
            websiteLabel.SetBinding(VisualElement.IsVisibleProperty, "IsWebsiteVisible");
            websiteLabel.SetBinding(Label.TextProperty, "WebsiteText");
            var websiteTap = new TapGestureRecognizer();
            websiteTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowWebsiteCommand");
            websiteLabel.GestureRecognizers.Add(websiteTap);

            var addressLabel = new Label();
            addressLabel.SetBinding(VisualElement.IsVisibleProperty, "IsMapVisible");
            addressLabel.SetBinding(Label.TextProperty, "Business.FullDisplayAddress");

            var yelpStars = new Image();
            yelpStars.SetBinding(Image.SourceProperty, "YelpStarsImage");
            var yelpReviews = new Label();
            yelpReviews.SetBinding(Label.TextProperty, "YelpReviewCount");
            // Lays out the Yelp link, star image and review count side by side in one horizontal
            // row.
            var yelpLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { CreateLink("ShowYelpCommand", "Business.YelpUrl"), yelpStars, yelpReviews }
            };

            var linksLayout = new StackLayout();
            // One flag shows or hides all three social links together.
            linksLayout.SetBinding(VisualElement.IsVisibleProperty, "IsLinksVisible");
            linksLayout.Children.Add(CreateLink("ShowFacebookCommand", "Business.FacebookUrl"));
            linksLayout.Children.Add(CreateLink("ShowPinterestCommand", "Business.PinterestUrl"));
            linksLayout.Children.Add(CreateLink("ShowTwitterCommand", "Business.TwitterUrl"));

            return new StackLayout
            {
                Children =
                {
                    headerImage,
                    carousel,
                    logoImage,
                    nameLabel,
                    phoneLabel,
                    descriptionToggle,
                    descriptionLabel,
                    websiteLabel,
                    addressLabel,
                    yelpLayout,
                    linksLayout
                }
            };
        }

        /// <summary>
        /// The label text and the command parameter bind to the same path, so the command receives
        /// exactly the URL the user sees; for "Business.TwitterUrl" the tap runs ShowTwitterCommand
        /// with that URL.
        /// </summary>
        Label CreateLink(string commandPath, string urlPath)
        {
            var link = new Label();
            link.SetBinding(Label.TextProperty, urlPath);
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, urlPath);
            link.GestureRecognizers.Add(tap);
            return link;
        }

        public void ShowDescription(object sender, EventArgs e)
        {
            // Inverts the view-model flag, so a false value becomes true and the description label
            // bound to it appears.
            classVM.IsDescriptionVisible = !classVM.IsDescriptionVisible;
        }
    }
}
