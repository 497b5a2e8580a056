/*
 * A page base that sets a refresh message key and passes an assigned GuestEvent to its view model,
 * if that view model is a GuestEventViewModelBase.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using ValviRa.Services;
using ValviRa.Controls;
using ValviRa.ViewModel.GuestList;
using ImageCircle.Forms.Plugin.Abstractions;
using ValviRa.Model;

namespace ValviRa.Pages.GuestList
{
	public class GuestEventPageBase : WHModelPage
	{
		protected GuestEventPageBase()
		{
            RefreshPageMessageKey = "GuestEvent_list_changed";
		}

		public GuestEvent GuestEvent
		{
			set
			{
                // If ViewModel is null or of another type, the assigned value is dropped.
                if (ViewModel is GuestEventViewModelBase guestEventViewModel)
                {
                    guestEventViewModel.GuestEvent = value;
				}
			}
		}
	}
}
