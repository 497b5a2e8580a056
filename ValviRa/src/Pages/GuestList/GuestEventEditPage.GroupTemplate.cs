/*
 * Builds, in code, the data template for guest-group rows on the guest event edit page: a vertical
 * item holding a white tappable row with the group name, then a divider.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ValviRa.ViewModel.GuestList;
using ValviRa.Model;
using ValviRa.ViewModel;
using ValviRa.Controls;

namespace ValviRa.Pages.GuestList
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class GuestEventEditPage : GuestEventPageBase
	{
		// Row for one guest group: tapping it runs the page's EditGroupCommand with the group.
		private DataTemplate CreateGuestGroupTemplate ()
		{
			// The factory runs for each cell the list creates, so every row gets its own views and
			// tap recognizer.
			return new DataTemplate (() => {
				var item = new StackLayout {
					StyleId = "Item",
					Orientation = StackOrientation.Vertical,
					Padding = new Thickness (0),
					Margin = new Thickness (0),
					Spacing = 0
				};

				var row = new StackLayout {
					Orientation = StackOrientation.Horizontal,
					BackgroundColor = Color.White,
					Padding = new Thickness (10),
					HorizontalOptions = LayoutOptions.FillAndExpand
				};

				var tap = new TapGestureRecognizer ();
				// The source is the page itself, since the row's own context is the group and has
				// no command.
				tap.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("BindingContext.EditGroupCommand", source: this));
				// "." passes the row's group as the command parameter.
				tap.SetBinding (TapGestureRecognizer.CommandParameterProperty, new Binding ("."));
				row.GestureRecognizers.Add (tap);

				var nameLabel = new Label {
					HorizontalOptions = LayoutOptions.StartAndExpand
				};
				nameLabel.SetBinding (Label.TextProperty, nameof (GuestGroup.Name));
				// A dynamic resource, so the style follows runtime resource changes.
				nameLabel.SetDynamicResource (VisualElement.StyleProperty, "WHListItemTextStyle");
				nameLabel.VerticalTextAlignment = TextAlignment.Center;
				nameLabel.Margin = new Thickness (10, 5);

				row.Children.Add (nameLabel);
				item.Children.Add (row);
				// The divider sits outside the tappable row.
				item.Children.Add (new SectionDivider ());
				return item;
			});
		}
	}
}
