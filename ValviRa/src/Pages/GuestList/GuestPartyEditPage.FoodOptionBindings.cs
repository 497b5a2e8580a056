using Xamarin.Forms;
using ValviRa.Helpers;
using ValviRa.Model;

namespace ValviRa.Pages.GuestList
{
	public partial class GuestPartyEditPage : GuestPartyPageBase
	{
		// Bindings of a guest row (BindingContext is a GuestPerson) to the guest's meal choice.
		private static void SetFoodOptionBindings(BindableObject foodOptionView, BindableProperty foodOptionProperty, VisualElement foodOptionRow)
		{
			// TwoWay so that a meal the user picks in the view is written back to FoodOption.
			foodOptionView.SetBinding(foodOptionProperty, new Binding("CurrentGuestPartyPerson.FoodOption", BindingMode.TwoWay));
			// Row visibility follows IsFoodOptionAvailable only.
			foodOptionRow.SetBinding(VisualElement.IsVisibleProperty, new Binding("CurrentGuestPartyPerson.IsFoodOptionAvailable"));
		}
	} // end GuestPartyEditPage
} // end namespace
