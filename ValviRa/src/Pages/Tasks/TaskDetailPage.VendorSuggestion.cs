/*
 * Builds the vendor area of the task detail page: a search entry and a suggested-vendor ad card
 * that share one grid cell, with view model flags deciding which is visible. Every binding
 * resolves against the inherited binding context, so that context must expose the members named
 * here.
 */
using Xamarin.Forms;

using ValviRa.ViewModel.Tasks;

namespace ValviRa.Pages.Tasks
{
   #region TaskDetailPage (CS)  
   public partial class TaskDetailPage : TaskPageBase
   {
        View CreateVendorSuggestionLayout()
        {
            var vendorSearchEntry = new Entry();
            // Pressing the keyboard's return key runs the search command, and the two-way text
            // binding keeps SearchForVendor in step with what is typed.
            vendorSearchEntry.SetBinding(Entry.ReturnCommandProperty, nameof(TaskDetailViewModel.ShowVendorSearchCommand));
            vendorSearchEntry.SetBinding(Entry.TextProperty, nameof(TaskDetailViewModel.SearchForVendor), BindingMode.TwoWay);
            vendorSearchEntry.SetBinding(VisualElement.IsVisibleProperty, nameof(TaskDetailViewModel.IsVendorSearchVisible));

            var suggestedVendorStack = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(0, 15, 0, 0)
            };
            suggestedVendorStack.SetBinding(VisualElement.IsVisibleProperty, nameof(TaskDetailViewModel.IsSuggestedVendorVisible));

            var titleLabel = new Label { Padding = new Thickness(5, 0) };
            // These string paths reach into SuggestedVendorAdContent, so a renamed member there is
            // not caught by the compiler.
            titleLabel.SetBinding(Label.TextProperty, "SuggestedVendorAdContent.Title");
            suggestedVendorStack.Children.Add(titleLabel);

            var detailLabel = new Label
            {
                Padding = new Thickness(5, 5),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            detailLabel.SetBinding(Label.TextProperty, "SuggestedVendorAdContent.DetailText");

            var suggestedVendorCard = new ContentView
            {
                HeightRequest = 120,
                Margin = new Thickness(10, 0),
                Content = detailLabel
            };
            // The card repeats the stack's visibility flag, so both hide together, and tapping the
            // card runs the ad click command.
            suggestedVendorCard.SetBinding(VisualElement.IsVisibleProperty, nameof(TaskDetailViewModel.IsSuggestedVendorVisible));

            var adTapGesture = new TapGestureRecognizer();
            adTapGesture.SetBinding(TapGestureRecognizer.CommandProperty, nameof(TaskDetailViewModel.PerformSuggestedAdClickCommand));
            suggestedVendorCard.GestureRecognizers.Add(adTapGesture);

            suggestedVendorStack.Children.Add(suggestedVendorCard);

            // The grid has no row or column definitions, so both children sit in its single cell
            // and overlap if both flags are true.
            var vendorGrid = new Grid { BackgroundColor = Color.Transparent };
            vendorGrid.Children.Add(vendorSearchEntry);
            vendorGrid.Children.Add(suggestedVendorStack);

            return vendorGrid;
        }
   }
   #endregion
}
