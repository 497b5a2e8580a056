/*
 * Builds the header cell shown above each group in the guest party list, and its content depends
 * on the group's Key. A 22-unit spacer and a padded bar that shows the Key as text are both bound
 * to Key through converter resources. Colours and converters are looked up on the page first, then
 * on the application.
 */
using ValviRa.Converters;
using ValviRa.Model;
using ValviRa.ViewModel.GuestList;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Pages.GuestList
{
	public partial class GuestPartyListPage : GuestEventPageBase
	{
		/// <summary>
		/// Each read returns a new template that calls CreateGroupHeaderCell for every header cell
		/// it creates.
		/// </summary>
		DataTemplate GroupHeaderTemplate => new DataTemplate(CreateGroupHeaderCell);

		ViewCell CreateGroupHeaderCell()
		{
			var cell = new ViewCell();

			var container = new StackLayout
			{
				Padding = new Thickness(0),
				Margin = new Thickness(0),
				Spacing = 0,
				BackgroundColor = (Color)FindResource("ViewBackground")
			};

			var emptyKeySpacer = new StackLayout();
			// The spacer and the header bar below both take their visibility from Key, each
			// through its own converter resource.
			emptyKeySpacer.SetBinding(VisualElement.IsVisibleProperty,
				new Binding(nameof(GuestPartyKeyedGrouping.Key), converter: (IValueConverter)FindResource("StringIsEmptyBooleanConverter")));
			emptyKeySpacer.Children.Add(new BoxView { HeightRequest = 22 });
			container.Children.Add(emptyKeySpacer);

			var headerBar = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				Padding = new Thickness(10),
				Spacing = 0,
				Margin = new Thickness(0),
				BackgroundColor = (Color)FindResource("ViewBackground")
			};
			headerBar.SetBinding(VisualElement.IsVisibleProperty,
				new Binding(nameof(GuestPartyKeyedGrouping.Key), converter: (IValueConverter)FindResource("StringHasValueBooleanConverter")));

			var headerLabel = new Label
			{
				HorizontalOptions = LayoutOptions.Start,
				StyleId = "SessionItem",
				VerticalTextAlignment = TextAlignment.Center,
				Margin = new Thickness(10, 0)
			};
			headerLabel.SetBinding(Label.TextProperty, nameof(GuestPartyKeyedGrouping.Key));
			// A dynamic resource keeps the label's style in step if that style entry is later
			// replaced.
			headerLabel.SetDynamicResource(VisualElement.StyleProperty, "WHTableHeaderTextStyle");
			headerBar.Children.Add(headerLabel);

			container.Children.Add(headerBar);

			cell.View = container;
			return cell;
		}

		object FindResource(string key)
		{
			// The page's own dictionary wins. If it is null or lacks the key, the application
			// dictionary's indexer is used, and that throws when the key is missing there as well.
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;

			return Application.Current.Resources[key];
		}
	}
}
