/*
 * An invited party for a wedding and guest event, keeping invitation date, gift, thank-you state,
 * memo and name in JSON with change notification. Related objects such as the event, group and
 * guest persons live only on the client, while JSON carries just their Id strings. DateSent offers
 * a non-nullable local-date view of the invitation date.
 */
using System;
using System.Collections.Generic;
using MvvmHelpers;
using Newtonsoft.Json;

namespace ValviRa.Model
{
    public class GuestParty : BaseDataObject
    {
        /// <summary>
        /// DateSent reads and writes dateInvitationSent directly, alongside DateInvitationSent.
        /// </summary>
        private DateTimeOffset? dateInvitationSent;
        private string gift;
        private bool hasSentThankYou;
        private string memo;
        private string name;

        private GuestEvent guestEvent;
        private GuestGroup guestGroup;
        private GuestPerson primaryGuestPerson;
        private GuestPerson plusOnePerson;
        private IList<GuestPerson> additionalGuestPersons;

        private bool isSelectedInList;

        [JsonProperty(PropertyName = "dateInvitationSent")]
        public DateTimeOffset? DateInvitationSent { get { return dateInvitationSent; } set { SetProperty(ref dateInvitationSent, value); } }
        /// <summary>
        /// The Id strings and the JSON-ignored objects below are independent: assigning GuestEvent
        /// does not change GuestEventId, nor the reverse.
        /// </summary>
        [JsonProperty(PropertyName = "guestEventId")]
        public string GuestEventId { get; set; }
        [JsonProperty(PropertyName = "guestGroupId")]
        public string GuestGroupId { get; set; }
        [JsonProperty(PropertyName = "gift")]
        public string Gift { get { return gift; } set { SetProperty(ref gift, value); } }
        [JsonProperty(PropertyName = "hasSentThankYou")]
        public bool HasSentThankYou { get { return hasSentThankYou; } set { SetProperty(ref hasSentThankYou, value); } }
        [JsonProperty(PropertyName = "memo")]
        public string Memo { get { return memo; } set { SetProperty(ref memo, value); } }
        [JsonProperty(PropertyName = "name")]
        public string Name { get { return name; } set { SetProperty(ref name, value); } }
        [JsonProperty(PropertyName = "primaryGuestPersonId")]
        public string PrimaryGuestPersonId { get; set; }
        [JsonProperty(PropertyName = "weddingId")]
        public string WeddingId { get; set; }

        /// <summary>
        /// Reading converts the stored offset to local time, or returns DateTime.MinValue when none
        /// is set. Writing ignores years up to 1901, so writing MinValue back leaves a null date
        /// null; otherwise it stores only the date part, at midnight, and notifies
        /// DateInvitationSent as well as DateSent.
        /// </summary>
        [JsonIgnore]
        public DateTime DateSent { get { return dateInvitationSent?.LocalDateTime ?? DateTime.MinValue; } set { if (value.Year > 1901) { SetProperty(ref dateInvitationSent, value.Date); OnPropertyChanged("DateInvitationSent"); } } }
        /// <summary>
        /// These related objects are never serialized, so after deserialization they are null.
        /// </summary>
        [JsonIgnore]
        public GuestEvent GuestEvent { get { return guestEvent; } set { SetProperty(ref guestEvent, value); } }
        [JsonIgnore]
        public GuestGroup GuestGroup { get { return guestGroup; } set { SetProperty(ref guestGroup, value); } }
        [JsonIgnore]
        public GuestPerson PrimaryGuestPerson { get { return primaryGuestPerson; } set { SetProperty(ref primaryGuestPerson, value); } }
        [JsonIgnore]
        public GuestPerson PlusOnePerson { get { return plusOnePerson; } set { SetProperty(ref plusOnePerson, value); } }
        [JsonIgnore]
        public IList<GuestPerson> AdditionalGuestPersons { get { return additionalGuestPersons; } set { SetProperty(ref additionalGuestPersons, value); } }

        [JsonIgnore]
        public bool IsSelectedInList { get { return isSelectedInList; } set { SetProperty(ref isSelectedInList, value); } }
    }
}
