/*
 * Observable pick-list entry pairing a display label with a stored method value and a bindable
 * selected flag.
 */
using MvvmHelpers;

namespace ValviRa.ViewModel.Payment
{
	public class PaymentMethod : ObservableObject
	{
		public PaymentMethod()
		{
		}

		public string Label
		{
			get;
			set;
		}

		public string Value
		{
			get;
			set;
		}

		bool isSelectedInList;
		public bool IsSelectedInList
		{
			get => isSelectedInList;
			set { SetProperty(ref isSelectedInList, value); }
		}
	}
}
