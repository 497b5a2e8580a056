/*
 * Holds one person's RSVP record within a guest party and derives display state from it. The
 * attributes shown control how it serializes to JSON. Status and RsvpStatus are computed from
 * IsAttending and DateResponded, and the Status setter writes back into those two fields, so the
 * three must be read together. FoodOption converts between the stored GuestFoodOptionId and a name
 * looked up in GuestFoodOptions, so the list must be assigned before a name can be resolved.
 * Setters that affect computed properties raise change notifications for them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace ValviRa.Model
{
    public class GuestPartyPerson : BaseDataObject
    {
        private DateTimeOffset? dateResponded;
        private IList<GuestFoodOption> guestFoodOptions;
        /// <summary>
        /// Cached food option name; null means it has not been resolved yet.
        /// </summary>
        private string foodOption;

        [JsonProperty(PropertyName = "dateResponded")]
        public DateTimeOffset? DateResponded
        {
            get => dateResponded;
            set => SetProperty(ref dateResponded, value);
        }

        [JsonProperty(PropertyName = "guestPartyId")]
        public string GuestPartyId { get; set; }

        [JsonProperty(PropertyName = "guestFoodOptionId")]
        public string GuestFoodOptionId { get; set; }

        /// <summary>
        /// Not serialized. Assigning the list re-notifies FoodOption and IsFoodOptionAvailable
        /// because both read it.
        /// </summary>
        [JsonIgnore]
        public IList<GuestFoodOption> GuestFoodOptions
        {
            get => guestFoodOptions;
            set
            {
                guestFoodOptions = value;

                OnPropertyChanged(nameof(FoodOption));
                OnPropertyChanged(nameof(IsFoodOptionAvailable));
            }
        }

        [JsonIgnore]
        public string FoodOption
        {
            get
            {
                // The name is resolved only once. With no id it becomes empty. With an id but no
                // list it stays null, and the next read tries again. Once it is non-null, later
                // changes to GuestFoodOptionId or the list do not recompute it.
                if (foodOption == null)
                {
                    if (GuestFoodOptionId == null)
                    {
                        foodOption = string.Empty;
                    }
                    else if (GuestFoodOptions != null)
                    {
                        foodOption = GuestFoodOptions.FirstOrDefault(x => x.Id == GuestFoodOptionId)?.Name ?? string.Empty;
                    }
                }
                return foodOption;
            }

            set
            {
                SetProperty(ref foodOption, value);

                // Maps the chosen name back to an id. An empty name, a name missing from the list,
                // or a null list all leave GuestFoodOptionId null.
                if (string.IsNullOrEmpty(value))
                {
                    GuestFoodOptionId = null;
                }
                else
                {
                    var guestFoodOption = GuestFoodOptions?.FirstOrDefault(x => x.Name == value);
                    GuestFoodOptionId = guestFoodOption?.Id;
                }
            }           
        }

        /// <summary>
        /// True only when the person is attending and the list holds at least one option; a null
        /// list counts as none.
        /// </summary>
        [JsonIgnore]
        public bool IsFoodOptionAvailable => IsAttending && (GuestFoodOptions?.Any() ?? false);

        [JsonProperty(PropertyName = "guestPersonId")]
        public string GuestPersonId { get; set; }

        private bool isAttending;

        [JsonProperty(PropertyName = "isAttending")]
        public bool IsAttending
        {
            get => isAttending;
            set
            {
                SetProperty(ref isAttending, value);
                // IsFoodOptionAvailable reads IsAttending, so it is re-notified here.
                OnPropertyChanged(nameof(IsFoodOptionAvailable));
            }
        }

        private bool isInvited;

        [JsonProperty(PropertyName = "isInvited")]
        public bool IsInvited
        {
            get => isInvited;
            set => SetProperty(ref isInvited, value);
        }

        private string status;

        [JsonProperty(PropertyName = "status")]
        public string Status
        {
            get
            {
                // A stored status wins. Otherwise it is derived: for example, a set DateResponded
                // with IsAttending false gives "Declined".
                var result = status;
                if (string.IsNullOrEmpty(result))
                {
                    result = DateResponded == null ? "Has not responded" : (IsAttending ? "Attending" : "Declined");
                }
                return result;
            }
            set
            {

                // Any other string leaves IsAttending unchanged. This must run before the date
                // check below, which reads IsAttending.
                if (string.Equals(value, "Attending"))
                {
                    IsAttending = true;
                }
                else if (string.Equals(value, "Declined") || string.Equals(value, "Has not responded"))
                {
                    IsAttending = false;
                }

                // Stamps a first response. Setting "Declined" with no date sets IsAttending to
                // false and DateResponded to now, so an invited person's RsvpStatus becomes
                // Declined. Setting "Has not responded" clears an existing date.
                if (DateResponded == null && (IsAttending || string.Equals(value, "Declined")))
                {
                    DateResponded = DateTimeOffset.Now;
                }
                else if (DateResponded != null && string.Equals(value, "Has not responded"))
                {
                    DateResponded = null;
                }

                SetProperty(ref status, value);
            }
        }

        [JsonProperty(PropertyName = "weddingId")]
        public string WeddingId { get; set; }

        [JsonIgnore]
        public GuestPartyRsvpStatus RsvpStatus
        {
            get
            {
                // A person who is not invited always gets NotYetInvited. An invited non-attendee
                // counts as declined only once a response date exists.
                var rsvpStatus = GuestPartyRsvpStatus.NotYetInvited;
                if (IsInvited)
                {
                    if (IsAttending)
                    {
                        rsvpStatus = GuestPartyRsvpStatus.Attending;
                    }
                    else
                    {
                        rsvpStatus = DateResponded == null ? GuestPartyRsvpStatus.NoResponse : GuestPartyRsvpStatus.Declined;
                    }
                }
                return rsvpStatus;
            }
        }
    }
}
