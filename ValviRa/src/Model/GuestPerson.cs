/*
 * Holds a guest's contact, address and name details for JSON serialization, plus display-only
 * state marked JsonIgnore. FirstName, LastName and IsNameUnknown keep each other consistent. An
 * unknown name is stored as the literal first name "guest" with an empty last name, and entering a
 * real name clears the flag. The setters call one another, but their checks stop the chain after
 * one round.
 */
using System;
using Newtonsoft.Json;
using ValviRa.Interfaces;
using ValviRa.Model.Extensions;

namespace ValviRa.Model
{
    public class GuestPerson : BaseDataObject, IHasAddress
    {   
        private string email;

        [JsonProperty(PropertyName = "email")]
        public string Email
        {
            get => email;
            set => SetProperty(ref email, value);
        }

        private string title;

        [JsonProperty(PropertyName = "title")]
        public string Title
        {
            get => title;
            set => SetProperty(ref title, value);
        }

        private string firstName;

        [JsonProperty(PropertyName = "firstName")]
        public string FirstName
        {
            get => firstName;
            set
            {
                SetProperty(ref firstName, value);
                // The comparison with "guest" is exact and case-sensitive. Assigning "guest", as
                // IsNameUnknown does, keeps the flag set, while "Guest" clears it. Blank names
                // leave the flag as it is.
                if (!string.IsNullOrWhiteSpace(value) && !string.Equals(value, "guest"))
                {
                    IsNameUnknown = false;
                }
            }
        }

        [JsonProperty(PropertyName = "isChild")]
        public bool IsChild { get; set; }

        private bool isNameUnknown;

        [JsonProperty(PropertyName = "isNameUnknown")]
        public bool IsNameUnknown
        {
            get => isNameUnknown;
            set
            {
                SetProperty(ref isNameUnknown, value);

                // Setting true overwrites both names. The empty LastName is blank, so LastName's
                // setter does not clear the flag again.
                if (value)
                {
                    FirstName = "guest";
                    LastName = string.Empty;
                }
                else
                {
                    // Setting false removes only the placeholder first name; a real name is kept.
                    if (string.Equals(FirstName, "guest"))
                    {
                        FirstName = string.Empty;
                    }
                }
            }
        }

        private string lastName;

        [JsonProperty(PropertyName = "lastName")]
        public string LastName
        {
            get => lastName;
            set
            {
                SetProperty(ref lastName, value);
                // Any non-blank last name marks the name as known. Blank values leave the flag
                // unchanged.
                if (!String.IsNullOrWhiteSpace(value))
                {
                    IsNameUnknown = false;
                }
            }
        }

        [JsonProperty(PropertyName = "needsLodging")]
        public bool NeedsLodging { get; set; }

        private string phone;

        [JsonProperty(PropertyName = "phone")]
        public string Phone
        {
            get => phone;
            set => SetProperty(ref phone, value);
        }

        [JsonProperty(PropertyName = "weddingId")]
        public string WeddingId { get; set; }

        private string address1;

        [JsonProperty(PropertyName = "address1")]
        public string Address1
        {
            get => address1;
            set => SetProperty(ref address1, value);
        }

        private string address2;

        [JsonProperty(PropertyName = "address2")]
        public string Address2
        {
            get => address2;
            set => SetProperty(ref address2, value);
        }

        private string city;

        [JsonProperty(PropertyName = "city")]
        public string City
        {
            get => city;
            set => SetProperty(ref city, value);
        }

        private string country;

        [JsonProperty(PropertyName = "country")]
        public string Country
        {
            get => country;
            set => SetProperty(ref country, value);
        }

        private string postalCode;

        [JsonProperty(PropertyName = "postalCode")]
        public string PostalCode
        {
            get => postalCode;
            set => SetProperty(ref postalCode, value);
        }

        private string region;

        [JsonProperty(PropertyName = "region")]
        public string Region
        {
            get => region;
            set => SetProperty(ref region, value);
        }

        /// <summary>
        /// Not serialized, so the person's RSVP record within a party is held only in memory.
        /// </summary>
        [JsonIgnore]
        public GuestPartyPerson CurrentGuestPartyPerson { get; set; }

        /// <summary>
        /// The party the person is shown in, for rows that show the party's invitation state.
        /// </summary>
        [JsonIgnore]
        public GuestParty GuestParty { get; set; }

        private bool isSelectedInList;

        [JsonIgnore]
        public bool IsSelectedInList
        {
            get => isSelectedInList;
            set => SetProperty(ref isSelectedInList, value);
        }

        /// <summary>
        /// Computed on each read by the DisplayName extension on this object.
        /// </summary>
        [JsonIgnore]
        public string FullName => this.DisplayName();
    }
}
