/*
 * Holds an invitation to a wedding role, with its send and acceptance dates. Its properties carry
 * no JsonProperty attributes, so they serialize under their C# names. Only the three date
 * properties raise change notifications through SetProperty; the rest are plain auto-properties.
 */
using System;
using Microsoft.WindowsAzure.MobileServices;
using Newtonsoft.Json;

namespace ValviRa.Model
{
    public class Invitation : BaseDataObject
    {
        public string AvatarUrl { get; set; }

        private DateTimeOffset? dateAccepted;

        public DateTimeOffset? DateAccepted
        {
            get => dateAccepted;
            set => SetProperty(ref dateAccepted, value);
        }

        private DateTimeOffset? dateSent;

        public DateTimeOffset? DateSent
        {
            get => dateSent;
            set => SetProperty(ref dateSent, value);
        }

        public string EmailSentTo { get; set; }

        private DateTimeOffset? updatedAt;

        /// <summary>
        /// The Azure Mobile Apps UpdatedAt attribute marks this as the record's server-maintained
        /// update timestamp.
        /// </summary>
        [UpdatedAt]
        public DateTimeOffset? UpdatedAt
        {
            get => updatedAt;
            set => SetProperty(ref updatedAt, value);
        }

        public string FirstName { get; set; }

        public string LastName { get; set; }
        
        public int SendCount { get; set; }

        public string SenderAccountId { get; set; }

        public string WeddingId { get; set; }

        public string WeddingRole { get; set; }
        
        public string Status { get; set; }
    }
}
