/*
 * An event guests attend, with name, location and address stored as JSON strings and the start and
 * end kept as strings in the .NET "u" date-time format. Typed StartDate/StartTime and
 * EndDate/EndTime properties parse and rebuild those strings, and the two string setters also
 * notify the typed properties derived from them. A client-only dictionary of counts per RSVP
 * status feeds the count properties and two summary strings, and its setter raises all their
 * notifications together.
 */
using System;
using System.Collections.Generic;
using MvvmHelpers;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using ValviRa.Services;
using ValviRa.Interfaces;
using System.Globalization;

namespace ValviRa.Model
{
    public class GuestEvent : BaseDataObject, IHasAddress
    {
        /// <summary>
        /// Start and end are held as formatted strings; only the typed properties below interpret
        /// them.
        /// </summary>
        private string startDateTime;
        private string endDateTime;

        private string name;
        private string location;
        private string address1;
        private string address2;
        private string city;
        private string country;
        private string postalCode;
        private string region;

        /// <summary>
        /// Selection state and the count dictionaries are client-only and never serialized.
        /// </summary>
        private bool isSelectedInList;
        private Dictionary<string, int> guestCountsByFoodOptionId;
        private Dictionary<string, int> guestCountsByGroupId;
        private Dictionary<GuestPartyRsvpStatus, int> guestCountsByRsvpStatus;

        /// <summary>
        /// Changing the stored start string also notifies StartDate and StartTime, since both are
        /// computed from it on each read.
        /// </summary>
        [JsonProperty(PropertyName = "startDateTime")]
        public string StartDateTime { get { return startDateTime; } set { SetProperty(ref startDateTime, value); OnPropertyChanged("StartDate"); OnPropertyChanged("StartTime"); } }
        [JsonProperty(PropertyName = "endDateTime")]
        public string EndDateTime { get { return endDateTime; } set { SetProperty(ref endDateTime, value); OnPropertyChanged("EndDate"); OnPropertyChanged("EndTime"); } }
        [JsonProperty(PropertyName = "name")]
        public string Name { get { return name; } set { SetProperty(ref name, value); } }
        [JsonProperty(PropertyName = "weddingId")]
        public string WeddingId { get; set; }
        [JsonProperty(PropertyName = "location")]
        public string Location { get { return location; } set { SetProperty(ref location, value); } }
        [JsonProperty(PropertyName = "address1")]
        public string Address1 { get { return address1; } set { SetProperty(ref address1, value); } }
        [JsonProperty(PropertyName = "address2")]
        public string Address2 { get { return address2; } set { SetProperty(ref address2, value); } }
        [JsonProperty(PropertyName = "city")]
        public string City { get { return city; } set { SetProperty(ref city, value); } }
        [JsonProperty(PropertyName = "country")]
        public string Country { get { return country; } set { SetProperty(ref country, value); } }
        [JsonProperty(PropertyName = "postalCode")]
        public string PostalCode { get { return postalCode; } set { SetProperty(ref postalCode, value); } }
        [JsonProperty(PropertyName = "region")]
        public string Region { get { return region; } set { SetProperty(ref region, value); } }

        /// <summary>
        /// Parses StartDateTime with the "u" pattern and the invariant culture; an empty or
        /// unparsable string yields DateTime.Now, so this getter never returns null.
        /// </summary>
        [JsonIgnore]
        public DateTime? StartDate
        {
            get
            {
                DateTime d;
                if (!String.IsNullOrEmpty(StartDateTime) && DateTime.TryParseExact(StartDateTime, "u", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out d))
                {
                    return d;
                }
                return DateTime.Now;
            }
            // A value with any time of day is stored as is, while a value exactly at midnight is
            // treated as date-only and keeps the current start's time: an existing 14:30 plus a
            // new midnight date gives the new day at 14:30. With no start stored yet, that kept
            // time is the current clock time, from the DateTime.Now fallback.
            set
            {
                // When setting the date only (no time), retain the existing time
                if (value == null)
                    StartDateTime = null;
                else if (value.Value.TimeOfDay > new TimeSpan(0) || StartDate == null)
                    StartDateTime = value.Value.ToString("u");
                else
                    StartDateTime = (value.Value.Date + StartDate.Value.TimeOfDay).ToString("u");
            }
        }
        /// <summary>
        /// Reads the time of day from StartDate; writing combines the given span with StartDate's
        /// date and goes through the StartDate setter above.
        /// </summary>
        [JsonIgnore]
        public TimeSpan StartTime
        {
            get { return StartDate.GetValueOrDefault().TimeOfDay; }
            set { StartDate = StartDate.GetValueOrDefault().Date + value; }
        }
        /// <summary>
        /// EndDate and EndTime mirror the start properties exactly, reading and writing EndDateTime
        /// instead.
        /// </summary>
        [JsonIgnore]
        public DateTime? EndDate
        {
            get
            {
                DateTime d;
                if (!String.IsNullOrEmpty(EndDateTime) && DateTime.TryParseExact(EndDateTime, "u", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out d))
                {
                    return d;
                }
                return DateTime.Now;
            }
            set
            {
                // When setting the date only (no time), retain the existing time
                if (value == null)
                    EndDateTime = null;
                else if (value.Value.TimeOfDay > new TimeSpan(0) || EndDate == null)
                    EndDateTime = value.Value.ToString("u");
                else
                    EndDateTime = (value.Value.Date + EndDate.Value.TimeOfDay).ToString("u");
            }
        }
        [JsonIgnore]
        public TimeSpan EndTime
        {
            get { return EndDate.GetValueOrDefault().TimeOfDay; }
            set { EndDate = EndDate.GetValueOrDefault().Date + value; }
        }

        [JsonIgnore]
        public bool IsSelectedInList { get { return isSelectedInList; } set { SetProperty(ref isSelectedInList, value); } }
        [JsonIgnore]
        public Dictionary<string, int> GuestCountsByFoodOptionId { get { return guestCountsByFoodOptionId; } set { SetProperty(ref guestCountsByFoodOptionId, value); } }
        [JsonIgnore]
        public Dictionary<string, int> GuestCountsByGroupId { get { return guestCountsByGroupId; } set { SetProperty(ref guestCountsByGroupId, value); } }
        /// <summary>
        /// Setting the dictionary notifies the public count and summary properties derived from it,
        /// since none of them stores its own value.
        /// </summary>
        [JsonIgnore]
        public Dictionary<GuestPartyRsvpStatus, int> GuestCountsByRsvpStatus { get { return guestCountsByRsvpStatus; } set { SetProperty(ref guestCountsByRsvpStatus, value); OnPropertyChanged("InvitedCountsString"); OnPropertyChanged("StatusCountsString"); OnPropertyChanged("AttendingCount"); OnPropertyChanged("DeclinedCount"); OnPropertyChanged("NoResponseCount"); OnPropertyChanged("InvitedCount"); OnPropertyChanged("NotYetInvitedCount"); } }
        /// <summary>
        /// The count getters index the dictionary directly, so it must be set and hold Attending,
        /// Declined, NoResponse and NotYetInvited keys before any count or summary string is read.
        /// Example: Attending 5, Declined 2 and NoResponse 3 give InvitedCount 10.
        /// </summary>
        [JsonIgnore]
        public int InvitedCount { get { return (AttendingCount + DeclinedCount + NoResponseCount); } }
        [JsonIgnore]
        public int NotYetInvitedCount { get { return GuestCountsByRsvpStatus[GuestPartyRsvpStatus.NotYetInvited]; } }
        /// <summary>
        /// Private sum of the invited and not-yet-invited counts; with InvitedCount 10 and
        /// NotYetInvitedCount 4 it is 14.
        /// </summary>
        [JsonIgnore]
        int TotalCount { get { return (InvitedCount + NotYetInvitedCount); } }
        [JsonIgnore]
        public int AttendingCount { get { return GuestCountsByRsvpStatus[GuestPartyRsvpStatus.Attending]; } }
        [JsonIgnore]
        public int DeclinedCount { get { return GuestCountsByRsvpStatus[GuestPartyRsvpStatus.Declined]; } }
        [JsonIgnore]
        public int NoResponseCount { get { return GuestCountsByRsvpStatus[GuestPartyRsvpStatus.NoResponse]; } }
        /// <summary>
        /// Joins the counts with a spaced bullet, e.g. "10 Invited  •  4 Not Yet Invited  •  14
        /// Total".
        /// </summary>
        [JsonIgnore]
        public string InvitedCountsString { get { return InvitedCount + " Invited" + "  •  " + NotYetInvitedCount + " Not Yet Invited" + "  •  " + TotalCount + " Total"; } }
        [JsonIgnore]
        public string StatusCountsString { get { return AttendingCount + " Attending" + "  •  " + DeclinedCount + " Declined" + "  •  " + NoResponseCount + " No Response"; } }

    }
}
