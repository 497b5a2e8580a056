/*
 * Builds the business detail page entirely in code: a vertical stack of sections inside a scroll
 * view, then a message button below it. Each section binds by property path to the page's binding
 * context. Section visibility comes from either a view-model flag or a converted text value.
 */
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;
using ValviRa.Controls;
using ValviRa.Pages.Vendors;
using ValviRa.ViewModel;
using ValviRa.Model;
using ValviRa.Model.Server_Requests;
using ValviRa;

namespace ValviRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BusinessDetailPage : VendorPageBase
    {
        /// <summary>
        /// Assigned in InitializeComponent, so the rest of the class can reach the map after the
        /// layout is built.
        /// </summary>
        private Map MapView;

        private static object GetStaticResource(string key)
        {
            // Callers cast this result, so a resource of another type fails at that cast.
            return Application.Current.Resources[key];
        }

        private static Binding HasValueBinding(string path)
        {
            // Shows or hides an element as the text at the path changes, via the app's shared
            // converter.
            return new Binding(path, converter: (IValueConverter)GetStaticResource("StringHasValueBooleanConverter"));
        }

        private static Button CreateSocialButton(string urlPath, string icon, string commandPath)
        {
            var button = new Button
            {
                ImageSource = icon,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 44d,
                HeightRequest = 44d,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0d)
            };
            // Visibility follows the URL path while the command comes from a separate path, e.g.
            // "Business.FacebookUrl" with "ShowFacebookCommand".
            button.SetBinding(VisualElement.IsVisibleProperty, HasValueBinding(urlPath));
            button.SetBinding(Button.CommandProperty, commandPath);
            return button;
        }

        /// <summary>
        /// One carousel page: the photo of a BusinessProfilePhoto, filling the carousel's height.
        /// </summary>
        private static object LoadCarouselImageTemplate()
        {
            // The 200 height matches the carousel's own HeightRequest.
            var image = new Image { Aspect = Aspect.AspectFill, HeightRequest = 200d };
            image.SetBinding(Image.SourceProperty, "Url");
            return image;
        }

        private void InitializeComponent()
        {
            NavigationPage.SetBackButtonTitle(this, "Back");
            BackgroundColor = Color.White;
            this.SetBinding(Page.TitleProperty, "Business.Name");

            var rootLayout = new StackLayout { Padding = new Thickness(0d), Spacing = 0d };
            rootLayout.Children.Add(new SectionDivider());

            var absoluteLayout = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White
            };

            var scrollView = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            AbsoluteLayout.SetLayoutFlags(scrollView, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(scrollView, new Rectangle(0d, 0d, 1d, 1d));

            var contentLayout = new StackLayout
            {
                Padding = new Thickness(0d),
                Spacing = 0d,
                Margin = new Thickness(0d),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White
            };

            // Photo carousel
            var carouselLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.Black,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            carouselLayout.SetBinding(VisualElement.IsVisibleProperty, HasValueBinding("Business.DisplayImageUrl"));
            var carousel = new CarouselView
            {
                HeightRequest = 200d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemTemplate = new DataTemplate(LoadCarouselImageTemplate)
            };
            carousel.SetBinding(CarouselView.PositionProperty, "CarouselPageIndex");
            carousel.SetBinding(ItemsView.ItemsSourceProperty, "CarouselImages");
            carouselLayout.Children.Add(carousel);
            contentLayout.Children.Add(carouselLayout);

            var carouselDivider = new SectionDivider();
            carouselDivider.SetBinding(VisualElement.IsVisibleProperty, HasValueBinding("Business.DisplayImageUrl"));
            contentLayout.Children.Add(carouselDivider);

            // Name and phone
            var headerLayout = new StackLayout
            {
                Margin = new Thickness(10d, 10d, 10d, 0d),
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.White,
                Padding = new Thickness(0d)
            };
            var nameLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(5d, 0d)
            };
            nameLabel.SetBinding(Label.TextProperty, "Business.Name");
            nameLabel.SetDynamicResource(VisualElement.StyleProperty, "WHListItemTextStyle");
            nameLabel.SetDynamicResource(Label.FontFamilyProperty, "WHHeaderFont");
            headerLayout.Children.Add(nameLabel);

            var phoneLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(5d, 0d, 5d, 5d)
            };
            phoneLabel.SetBinding(VisualElement.IsVisibleProperty, HasValueBinding("Business.Phone"));
            phoneLabel.SetBinding(Label.TextProperty, "Business.Phone");
            phoneLabel.SetDynamicResource(VisualElement.StyleProperty, "WHDetailTextStyle");
            headerLayout.Children.Add(phoneLabel);
            headerLayout.Children.Add(new SectionDivider { Margin = new Thickness(0d) });
            contentLayout.Children.Add(headerLayout);

            // Description
            var descriptionGrid = new Grid { Margin = new Thickness(0d), Padding = new Thickness(0d) };
            descriptionGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDescriptionVisible");
            descriptionGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            descriptionGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.5) });
            var descriptionView = new ExtendedWebView { Margin = new Thickness(0d) };
            descriptionView.SetBinding(WebView.SourceProperty, new Binding("Business.Description", converter: (IValueConverter)GetStaticResource("HtmlConverter")));
            Grid.SetRow(descriptionView, 0);
            descriptionGrid.Children.Add(descriptionView);
            contentLayout.Children.Add(descriptionGrid);

            var descriptionDivider = new SectionDivider { Margin = new Thickness(10d, 0d, 10d, 0d) };
            descriptionDivider.SetBinding(VisualElement.IsVisibleProperty, "IsDescriptionVisible");
            contentLayout.Children.Add(descriptionDivider);

            // Website
            var websiteLayout = new StackLayout
            {
                Margin = new Thickness(10d, 5d, 10d, 0d),
                BackgroundColor = Color.White,
                Padding = new Thickness(0d),
                Spacing = 0d
            };
            websiteLayout.SetBinding(VisualElement.IsVisibleProperty, "IsWebsiteVisible");
            var websiteTap = new TapGestureRecognizer();
            websiteTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowWebsiteCommand");
            websiteLayout.GestureRecognizers.Add(websiteTap);

            var websiteTitleLabel = new Label
            {
                Text = "Website",
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(10d, 5d, 0d, 0d)
            };
            websiteTitleLabel.SetDynamicResource(VisualElement.StyleProperty, "WHTableHeaderTextStyle");
            websiteTitleLabel.SetDynamicResource(Label.FontFamilyProperty, "WHFont");
            websiteLayout.Children.Add(websiteTitleLabel);

            var websiteTextLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Color.White,
                Margin = new Thickness(0d),
                Padding = new Thickness(5d, 5d, 5d, 12d),
                Spacing = 0d
            };
            var websiteLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(5d, 0d)
            };
            websiteLabel.SetBinding(Label.TextProperty, "WebsiteText");
            websiteLabel.SetDynamicResource(VisualElement.StyleProperty, "WHTableHeaderTextStyle");
            websiteLabel.SetDynamicResource(Label.FontFamilyProperty, "WHFont");
            websiteTextLayout.Children.Add(websiteLabel);
            websiteLayout.Children.Add(websiteTextLayout);
            websiteLayout.Children.Add(new SectionDivider { Margin = new Thickness(0d) });
            contentLayout.Children.Add(websiteLayout);

            // Map
            var mapLayout = new StackLayout
            {
                Margin = new Thickness(10d, 15d, 10d, 0d),
                Padding = new Thickness(0d),
                Spacing = 0d,
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.White
            };
            mapLayout.SetBinding(VisualElement.IsVisibleProperty, "IsMapVisible");
            MapView = new Map
            {
                StyleId = "MapView",
                HeightRequest = 200d,
                IsShowingUser = false,
                MapType = MapType.Street
            };
            mapLayout.Children.Add(MapView);
            contentLayout.Children.Add(mapLayout);

            // Address
            var addressLayout = new StackLayout
            {
                Margin = new Thickness(10d, 0d),
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.White,
                Padding = new Thickness(0d)
            };
            addressLayout.SetBinding(VisualElement.IsVisibleProperty, HasValueBinding("Business.FullDisplayAddress"));
            var addressLabel = new Label
            {
                Margin = new Thickness(5d, 5d, 5d, 10d),
                VerticalTextAlignment = TextAlignment.Center
            };
            addressLabel.SetBinding(Label.TextProperty, "Business.FullDisplayAddress");
            addressLabel.SetDynamicResource(VisualElement.StyleProperty, "WHSmallTextStyle");
            addressLayout.Children.Add(addressLabel);
            var addressDivider = new SectionDivider();
            addressDivider.SetBinding(VisualElement.IsVisibleProperty, HasValueBinding("Business.FullDisplayAddress"));
            addressLayout.Children.Add(addressDivider);
            contentLayout.Children.Add(addressLayout);

            // Reviews
            var yelpLayout = new StackLayout
            {
                Margin = new Thickness(10d, 0d),
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(0d, 15d)
            };
            yelpLayout.SetBinding(VisualElement.IsVisibleProperty, HasValueBinding("Business.YelpUrl"));
            var yelpTap = new TapGestureRecognizer();
            yelpTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowYelpCommand");
            yelpLayout.GestureRecognizers.Add(yelpTap);

            var starsImage = new Image { VerticalOptions = LayoutOptions.Center };
            starsImage.SetBinding(Image.SourceProperty, "YelpStarsImage");
            yelpLayout.Children.Add(starsImage);

            var reviewCountLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0d)
            };
            reviewCountLabel.SetBinding(Label.TextProperty, "YelpReviewCount");
            reviewCountLabel.SetDynamicResource(VisualElement.StyleProperty, "WHSmallTextStyle");
            yelpLayout.Children.Add(reviewCountLabel);

            yelpLayout.Children.Add(new Image
            {
                Margin = new Thickness(0d),
                Source = "yelp_logo.png",
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = Color.Transparent
            });
            contentLayout.Children.Add(yelpLayout);

            var yelpDivider = new SectionDivider { Margin = new Thickness(10d, 0d) };
            yelpDivider.SetBinding(VisualElement.IsVisibleProperty, HasValueBinding("Business.YelpUrl"));
            contentLayout.Children.Add(yelpDivider);

            // Social links
            var linksLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(10d),
                Margin = new Thickness(0d),
                Spacing = 30d
            };
            linksLayout.SetBinding(VisualElement.IsVisibleProperty, "IsLinksVisible");
            linksLayout.Children.Add(CreateSocialButton("Business.FacebookUrl", "facebook_icon.png", "ShowFacebookCommand"));
            linksLayout.Children.Add(CreateSocialButton("Business.PinterestUrl", "pinterest_icon.png", "ShowPinterestCommand"));
            linksLayout.Children.Add(CreateSocialButton("Business.TwitterUrl", "twitter_icon.png", "ShowTwitterCommand"));
            linksLayout.Children.Add(CreateSocialButton("Business.InstagramUrl", "instagram_icon.png", "ShowInstagramCommand"));
            contentLayout.Children.Add(linksLayout);

            var linksDivider = new SectionDivider();
            linksDivider.SetBinding(VisualElement.IsVisibleProperty, "IsLinksVisible");
            contentLayout.Children.Add(linksDivider);

            // Save as my vendor
            var saveLayout = new StackLayout
            {
                Padding = new Thickness(0d),
                Margin = new Thickness(0d),
                Spacing = 0d,
                BackgroundColor = (Color)GetStaticResource("ViewBackground")
            };
            var saveButton = new Button
            {
                MinimumHeightRequest = 44d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(10d),
                Style = (Style)GetStaticResource("WhiteBtnStyle"),
                BorderWidth = 1d,
                BorderColor = Color.FromRgb(172, 172, 172)
            };
            saveButton.SetBinding(Button.TextProperty, "SaveAsMyButtonText");
            saveButton.SetBinding(Button.CommandProperty, "SaveAsMyCommand");
            saveButton.SetBinding(VisualElement.IsEnabledProperty, "IsNotBusy");
            saveLayout.Children.Add(saveButton);
            contentLayout.Children.Add(saveLayout);

            scrollView.Content = contentLayout;
            absoluteLayout.Children.Add(scrollView);
            rootLayout.Children.Add(absoluteLayout);

            var bottomDivider = new SectionDivider();
            bottomDivider.SetBinding(VisualElement.IsVisibleProperty, "IsLinksVisible");
            rootLayout.Children.Add(bottomDivider);

            // Contact
            var contactButton = new Button
            {
                MinimumHeightRequest = 44d,
                Text = "Send a Message",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(10d),
                Style = (Style)GetStaticResource("GreenBtnStyle")
            };
            contactButton.SetBinding(VisualElement.IsVisibleProperty, "IsContactBusinessVisible");
            contactButton.SetBinding(Button.CommandProperty, "ContactBusinessCommand");
            contactButton.SetBinding(VisualElement.IsEnabledProperty, "IsNotBusy");
            rootLayout.Children.Add(contactButton);

            Content = rootLayout;
        }
    }
}
