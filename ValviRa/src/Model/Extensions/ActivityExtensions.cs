/*
 * Turns an Activity record into a one-line feed sentence and picks the avatar image for the person
 * who created it. Both methods compare the activity's creator id with Settings.WeddingPersonId. On
 * a match they use "You" and the locally saved avatar. Otherwise they fetch the creator from the
 * wedding-person store, which is resolved through Xamarin.Forms DependencyService.
 * GetDisplayStringAsync chooses a sentence template from the pair of action type and object type.
 * For guest party, food option and group entries it also loads the object and its guest event so
 * it can name that event.
 */
using System.Linq;
using ValviRa.DataStore.Abstractions;
using Xamarin.Forms;
using System;
using ValviRa.Converters;
using System.Threading.Tasks;
using ValviRa.Helpers;

namespace ValviRa.Model.Extensions
{
    public static class ActivityExtensions
    {
        /// <summary>
        /// Image name that GetAvatarUrlAsync returns when neither the settings nor the store supply
        /// a non-empty avatar url.
        /// </summary>
        static readonly string PlaceholderImage = "avatar_blank.png";

		/// <summary>
		/// Action codes are compared with ==, which is an ordinal, case-sensitive match. An
		/// ActionType that differs only in case matches no branch, and the method returns an empty
		/// string.
		/// </summary>
		static readonly string ActionTypeInsert = "insert";
		static readonly string ActionTypeUpdate = "update";
		static readonly string ActionTypeDelete = "delete";
		static readonly string ActionTypeComplete = "complete";
		static readonly string ActionTypeEditDate = "editDate";
		static readonly string ActionTypeEditCompletedDate = "edComDate";
		static readonly string ActionTypeNewOwner = "newOwner";
        static readonly string ActionTypeIncomplete = "incomplete";
        static readonly string ActionTypeLeave = "leave";

        /// <summary>
        /// Walks an ordered if/else chain, and only the first matching branch builds the sentence.
        /// When no branch matches, or a date branch fails to parse, the result is an empty string.
        /// Any result longer than 150 characters is shortened at the end.
        /// </summary>
        public static async Task<string> GetDisplayStringAsync(this Activity activity)
        {
			var displayString = "";
			// Stays "You" for the current person's own activities, which also skips the store
			// lookup for them.
			var author = "You";
            if (!(activity.CreatedById == Settings.WeddingPersonId))
            {
                var createdBy = await Xamarin.Forms.DependencyService.Get<IWeddingPersonStore>().GetItemAsync(activity.CreatedById);
                // When the store returns no person, the author becomes an empty string. Sentences
                // then begin with a space, such as " invited Ann to join".
                author = createdBy?.FirstName ?? "";
            }

			var actionType = activity.ActionType;
			var objectType = activity.ActivityObjectType;
			var oldValue = activity.OldValue;
			var theNewValue = activity.TheNewValue;
			var displayName = activity.DisplayName;

			// Order matters here. The insert branches for specific object types must stay above
			// the generic insert branch further down, or that branch would catch them first. The
			// delete branches follow the same pattern.
			if (actionType == ActionTypeInsert && objectType == "Invitation")
            {
				var template = "{0} invited {1} to join";
				displayString = string.Format(template, author, theNewValue);
			} else if (actionType == ActionTypeDelete && objectType == "Invitation")
            {
				var template = "{0} revoked the invitation for {1}";
				displayString = string.Format(template, author, oldValue);
			} else if (actionType == ActionTypeInsert && objectType == "WeddingPerson")
            {
				var template = "{0} joined the wedding planning";
				// Uses only the new value as the sentence subject. The author is not part of this
				// sentence.
				displayString = string.Format(template, theNewValue);
			} else if (actionType == ActionTypeInsert && objectType == "Payment")
            {
				var template = "{0} added a {1} for {2}";
				// ToLower turns "Payment" into "payment". A new value of "Flowers" gives "You
				// added a payment for Flowers".
				displayString = string.Format(template, author, objectType.ToLower(), theNewValue);
			} else if (actionType == ActionTypeInsert && objectType == "GuestEvent")
            {
				var template = "{0} added the {1} event";
				displayString = string.Format(template, author, theNewValue);
			} else if (actionType == ActionTypeInsert && objectType == "GuestParty")
            {
				// Looks up the party by ActivityObjectId, then asks it for its guest event. When
				// the event is null, the shorter sentence without an event name is used.
				var guestParty = await Xamarin.Forms.DependencyService.Get<IGuestPartyStore>().GetItemAsync(activity.ActivityObjectId);
				var guestEvent = await guestParty.GetGuestEventAsync();
                if (guestEvent != null)
                {
					var template = "{0} added the {1} party to the {2} event";
					displayString = string.Format(template, author, theNewValue, guestEvent.Name);
                } else {
					var template = "{0} added the {1} party";
					displayString = string.Format(template, author, theNewValue);
                }
			} else if (actionType == ActionTypeInsert && objectType == "GuestFoodOption")
            {
				// Follows the same lookup as the party branch, using the food option store.
				var guestFO = await Xamarin.Forms.DependencyService.Get<IGuestFoodOptionStore>().GetItemAsync(activity.ActivityObjectId);
				var guestEvent = await guestFO.GetGuestEventAsync();
                if (guestEvent != null)
                {
					var template = "{0} added the {1} food option to the {2} event";
					displayString = string.Format(template, author, theNewValue, guestEvent.Name);
                } else {
					var template = "{0} added the {1} food option";
					displayString = string.Format(template, author, theNewValue);
                }
			} else if (actionType == ActionTypeInsert && objectType == "GuestGroup")
            {
				// Follows the same lookup as the party branch, using the group store.
				var guestGroup = await Xamarin.Forms.DependencyService.Get<IGuestGroupStore>().GetItemAsync(activity.ActivityObjectId);
				var guestEvent = await guestGroup.GetGuestEventAsync();
                if (guestEvent != null)
                {
					var template = "{0} added the {1} group to the {2} event";
					displayString = string.Format(template, author, theNewValue, guestEvent.Name);
                } else {
					var template = "{0} added the {1} group";
					displayString = string.Format(template, author, theNewValue);
                }
			} else if (actionType == ActionTypeInsert)
            {
				var template = "{0} added a {1}: {2}";
				displayString = string.Format(template, author, objectType.ToLower(), theNewValue);
			} else if (actionType == ActionTypeDelete && objectType == "WeddingPerson")
            {
				var template = "{0} removed {1} from the wedding planning";
				displayString = string.Format(template, author, oldValue);
			} else if (actionType == ActionTypeLeave)
            {
				var template = "{0} left the wedding planning";
				displayString = string.Format(template, oldValue);
			} else if (actionType == ActionTypeDelete && objectType == "Payment")
            {
				var template = "{0} deleted a {1} for {2}";
				displayString = string.Format(template, author, objectType.ToLower(), oldValue);
			} else if (actionType == ActionTypeDelete && objectType == "GuestParty")
            {
				// Delete entries name the object by its old value, but still load the party by id
				// to find its event.
				var gp = await Xamarin.Forms.DependencyService.Get<IGuestPartyStore>().GetItemAsync(activity.ActivityObjectId);
				var guestEvent = await gp.GetGuestEventAsync();
                if (guestEvent != null)
                {
					var template = "{0} removed the {1} party from the {2} event";
					displayString = string.Format(template, author, oldValue, guestEvent.Name);
                } else {
					var template = "{0} removed the {1} guest party";
					displayString = string.Format(template, author, oldValue);
                }
			} else if (actionType == ActionTypeDelete && objectType == "GuestFoodOption")
            {
				var guestFO = await Xamarin.Forms.DependencyService.Get<IGuestFoodOptionStore>().GetItemAsync(activity.ActivityObjectId);
				var guestEvent = await guestFO.GetGuestEventAsync();
                if (guestEvent != null)
                {
					var template = "{0} removed the {1} food option from the {2} event";
					displayString = string.Format(template, author, oldValue, guestEvent.Name);
                } else {
					var template = "{0} removed the {1} food option";
					displayString = string.Format(template, author, oldValue);
                }
			} else if (actionType == ActionTypeDelete && objectType == "GuestGroup")
            {
				var guestGroup = await Xamarin.Forms.DependencyService.Get<IGuestGroupStore>().GetItemAsync(activity.ActivityObjectId);
				var guestEvent = await guestGroup.GetGuestEventAsync();
                if (guestEvent != null)
                {
					var template = "{0} removed the {1} group from the {2} event";
					displayString = string.Format(template, author, oldValue, guestEvent.Name);
                } else {
					var template = "{0} removed the {1} group";
					displayString = string.Format(template, author, oldValue);
                }
			} else if (actionType == ActionTypeDelete && objectType == "GuestEvent")
            {
				var template = "{0} removed the {1} event";
				displayString = string.Format(template, author, oldValue);
			} else if (actionType == ActionTypeDelete)
            {
				var template = "{0} deleted the {1}: {2}";
				displayString = string.Format(template, author, objectType.ToLower(), oldValue);
			} else if (actionType == ActionTypeComplete && objectType == "Task")
            {
				var template = "{0} marked the {1} complete: {2}";
				// Complete and incomplete entries show DisplayName rather than the old or new
				// value. Only Task and Payment have branches, so other object types produce an
				// empty string.
				displayString = string.Format(template, author, objectType.ToLower(), displayName);
			} else if (actionType == ActionTypeComplete && objectType == "Payment")
            {
				var template = "{0} marked a {1} paid for {2}";
				displayString = string.Format(template, author, objectType.ToLower(), displayName);
			} else if (actionType == ActionTypeIncomplete && objectType == "Task")
            {
				var template = "{0} marked the {1} incomplete: {2}";
				displayString = string.Format(template, author, objectType.ToLower(), displayName);
			} else if (actionType == ActionTypeIncomplete && objectType == "Payment")
            {
				var template = "{0} marked a {1} unpaid for {2}";
				displayString = string.Format(template, author, objectType.ToLower(), displayName);
			} else if (actionType == ActionTypeEditDate)
            {
                // Both values must parse as dates; otherwise displayString stays empty. The "d"
                // format is the current culture's short date pattern, so the text varies with
                // device locale.
                if (DateTimeOffset.TryParse(oldValue, out DateTimeOffset ov) && DateTimeOffset.TryParse(theNewValue, out DateTimeOffset tnv))
                {
                    var ovString = ov.ToString("d");
                    var tnvString = tnv.ToString("d");

					var template = "{0} changed the due date for the {1}: {2} from {3} to {4}";
					displayString = string.Format(template, author, objectType.ToLower(), displayName, ovString, tnvString);
				}
			} else if (actionType == ActionTypeEditCompletedDate)
            {
				// Has the same parse requirement and formatting as the due date branch, but for
				// the completed date.
				if (DateTimeOffset.TryParse(oldValue, out DateTimeOffset ov) && DateTimeOffset.TryParse(theNewValue, out DateTimeOffset tnv))
                {
                    var ovString = ov.ToString("d");
                    var tnvString = tnv.ToString("d");

					var template = "{0} changed the completed date for the {1}: {2} from {3} to {4}";
					displayString = string.Format(template, author, objectType.ToLower(), displayName, ovString, tnvString);
				}
			} else if (actionType == ActionTypeNewOwner && objectType == "Wedding")
            {
				var template = "{0} made {1} the project owner";
				// The author is not used here. The old value fills the subject slot and the new
				// value names the new owner.
				displayString = string.Format(template, oldValue, theNewValue);
			} else if (actionType == ActionTypeUpdate && (objectType == "Task" || objectType == "Vendor"))
            {
				var template = "{0} updated the {1}: {2}";
				displayString = string.Format(template, author, objectType.ToLower(), displayName);
			} else if (actionType == ActionTypeUpdate && objectType == "Payment")
            {
				var template = "{0} changed the {1} for {2}";
				displayString = string.Format(template, author, objectType.ToLower(), displayName);
			} else if (actionType == ActionTypeUpdate && objectType == "Note")
            {
				var template = "{0} updated a {1} from {2} to {3}";
				// Note updates show both the old and new text in full, so these sentences often
				// reach the 150-character cap below.
				displayString = string.Format(template, author, objectType.ToLower(), oldValue, theNewValue);
			} else if (actionType == ActionTypeUpdate && objectType == "GuestParty")
            {
				var gp = await Xamarin.Forms.DependencyService.Get<IGuestPartyStore>().GetItemAsync(activity.ActivityObjectId);
				var guestEvent = await gp.GetGuestEventAsync();
                if (guestEvent != null)
                {
					var template = "{0} updated the {1} party for the {2} event";
					displayString = string.Format(template, author, theNewValue, guestEvent.Name);
                } else {
					var template = "{0} updated the {1} guest party";
					displayString = string.Format(template, author, theNewValue);
                }
			} else if (actionType == ActionTypeUpdate && objectType == "GuestFoodOption")
            {
				// The food option update branch fills the name slot with the old value, whereas
				// the party and group update branches use the new value.
				var guestFO = await Xamarin.Forms.DependencyService.Get<IGuestFoodOptionStore>().GetItemAsync(activity.ActivityObjectId);
				var guestEvent = await guestFO.GetGuestEventAsync();
                if (guestEvent != null)
                {
					var template = "{0} updated the {1} food option for the {2} event";
					displayString = string.Format(template, author, oldValue, guestEvent.Name);
                } else {
					var template = "{0} updated the {1} food option";
					displayString = string.Format(template, author, oldValue);
                }
			} else if (actionType == ActionTypeUpdate && objectType == "GuestGroup")
            {
				var guestGroup = await Xamarin.Forms.DependencyService.Get<IGuestGroupStore>().GetItemAsync(activity.ActivityObjectId);
				var guestEvent = await guestGroup.GetGuestEventAsync();
                if (guestEvent != null)
                {
					var template = "{0} updated the {1} group for the {2} event";
					displayString = string.Format(template, author, theNewValue, guestEvent.Name);
                } else {
					var template = "{0} updated the {1} group";
					displayString = string.Format(template, author, theNewValue);
                }
			} else if (actionType == ActionTypeUpdate && objectType == "GuestEvent")
            {
				// Update entries for types with no branch, such as Wedding, leave the result
				// empty.
				var template = "{0} updated the {1} event";
				displayString = string.Format(template, author, theNewValue);
			}

            // Caps the sentence at 150 characters plus an ellipsis. A 200-character sentence
            // becomes its first 150 characters followed by "...", 153 characters in all. Shorter
            // or empty strings are returned unchanged.
            if (displayString.Length > 150)
            {
                displayString = displayString.Substring(0, 150) + "...";
            }

            return displayString;
        }

		/// <summary>
		/// Starts from the placeholder and replaces it only with a non-empty url. For the current
		/// person the url comes from Settings. For others it comes from the store, and a missing
		/// person or an empty AvatarUrl keeps the placeholder.
		/// </summary>
		public static async Task<string> GetAvatarUrlAsync(this Activity activity)
		{
			string imageUrl = PlaceholderImage;
            // Own activities never call the store, so the avatar shows even when the person record
            // is not available locally.
            if (activity.CreatedById == Settings.WeddingPersonId)
            {
                if (!string.IsNullOrEmpty(Settings.AvatarUrl))
                {
                    imageUrl = Settings.AvatarUrl;
                }
            } else {
				var createdBy = await Xamarin.Forms.DependencyService.Get<IWeddingPersonStore>().GetItemAsync(activity.CreatedById);
				// The null-conditional check covers both a person the store did not return and one
				// without an avatar url.
				if (!string.IsNullOrEmpty(createdBy?.AvatarUrl))
				{
					imageUrl = createdBy.AvatarUrl;
				}
			}
			return imageUrl;
		}
    }
}
