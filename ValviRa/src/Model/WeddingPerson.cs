using Newtonsoft.Json;

namespace ValviRa.Model
{
    /// <summary>
    /// A member of a wedding's planning team, tied to one account. WeddingRole names a Role;
    /// "weddingName1" and "weddingName2" are the couple. NotificationPrefs holds the
    /// WHNotificationPreferences bits that the Notify properties read.
    /// </summary>
    public class WeddingPerson : BaseDataObject
    {
        /// <summary>
        /// The notification bits by their names on the preferences page.
        /// </summary>
        public enum NotificationType
        {
            /// <summary>
            /// Each member takes the value of its WHNotificationPreferences bit. Casting a member
            /// to int therefore gives the mask that IsNotified tests.
            /// </summary>
            TaskComplete = WHNotificationPreferences.WHNotificationTaskCompleted,
            TaskDue = WHNotificationPreferences.WHNotificationTaskDue,
            Invited = WHNotificationPreferences.WHNotificationTeamInvite,
            Joins = WHNotificationPreferences.WHNotificationTeamJoin,
            Leaves = WHNotificationPreferences.WHNotificationTeamLeave,
            VendorAdded = WHNotificationPreferences.WHNotificationVendorAdd,
            ReceiveMessage = WHNotificationPreferences.WHNotificationReceiveMessage
        }

        private string firstName;
        private string lastName;
        private string avatarUrl;
        private string weddingRole;
        private bool isWeddingOwner;
        private int notificationPrefs;
        private string displayRole;
        private bool isSelectedInList;

        [JsonProperty(PropertyName = "accountId")]
        public string AccountId { get; set; }
        [JsonProperty(PropertyName = "weddingId")]
        public string WeddingId { get; set; }
        /// <summary>
        /// Setting FirstName or LastName also notifies PlanningTeamDisplayName. That event is
        /// raised on every set, even when the value is unchanged.
        /// </summary>
        [JsonProperty(PropertyName = "firstName")]
        public string FirstName { get { return firstName; } set { SetProperty(ref firstName, value); OnPropertyChanged(nameof(PlanningTeamDisplayName)); } }
        [JsonProperty(PropertyName = "lastName")]
        public string LastName { get { return lastName; } set { SetProperty(ref lastName, value); OnPropertyChanged(nameof(PlanningTeamDisplayName)); } }
        [JsonProperty(PropertyName = "avatarUrl")]
        public string AvatarUrl { get { return avatarUrl; } set { SetProperty(ref avatarUrl, value); } }
        [JsonProperty(PropertyName = "weddingRole")]
        public string WeddingRole { get { return weddingRole; } set { SetProperty(ref weddingRole, value); } }
        [JsonProperty(PropertyName = "isWeddingOwner")]
        public bool IsWeddingOwner { get { return isWeddingOwner; } set { SetProperty(ref isWeddingOwner, value); } }
        /// <summary>
        /// Plain auto-properties: changing them raises no notification.
        /// </summary>
        [JsonProperty(PropertyName = "canAccessPayments")]
        public bool CanAccessPayments { get; set; }
        [JsonProperty(PropertyName = "canInvite")]
        public bool CanInvite { get; set; }
        /// <summary>
        /// Changing NotificationPrefs notifies only this property, never the Notify properties
        /// below, so bindings to those keep their old values until rebound.
        /// </summary>
        [JsonProperty(PropertyName = "notificationPrefs")]
        public int NotificationPrefs { get { return notificationPrefs; } set { SetProperty(ref notificationPrefs, value); } }

        [JsonIgnore]
        public bool NotifyReceiveMessage => IsNotified(NotificationType.ReceiveMessage);
        [JsonIgnore]
        public bool NotifyWhenTaskIsDue => IsNotified(NotificationType.TaskDue);
        [JsonIgnore]
        public bool NotifyTaskComplete => IsNotified(NotificationType.TaskComplete);
        [JsonIgnore]
        public bool NotifyAddVendor => IsNotified(NotificationType.VendorAdded);
        [JsonIgnore]
        public bool NotifyInviteSomeone => IsNotified(NotificationType.Invited);
        [JsonIgnore]
        public bool NotifySomeoneJoins => IsNotified(NotificationType.Joins);
        [JsonIgnore]
        public bool NotifySomeoneLeaves => IsNotified(NotificationType.Leaves);

        bool IsNotified(NotificationType type)
        {
            // True when any bit of the type is set in NotificationPrefs. With NotificationPrefs 0,
            // every Notify property is false.
            return (NotificationPrefs & (int)type) != 0;
        }

        /// <summary>
        /// The role text shown in team lists; it holds only what the caller assigns after loading.
        /// </summary>
        [JsonIgnore]
        public string DisplayRole { get { return displayRole; } set { SetProperty(ref displayRole, value); OnPropertyChanged(nameof(ShouldShowPlanningTeamRole)); } }
        /// <summary>
        /// Hidden when DisplayRole is null or empty.
        /// </summary>
        [JsonIgnore]
        public bool ShouldShowPlanningTeamRole => !string.IsNullOrEmpty(DisplayRole);
        /// <summary>
        /// A null name interpolates as an empty string and Trim removes the gap. FirstName "A" with
        /// a null LastName gives "A", and two null names give an empty string.
        /// </summary>
        [JsonIgnore]
        public string PlanningTeamDisplayName => $"{FirstName} {LastName}".Trim();
        [JsonIgnore]
        public bool IsSelectedInList { get { return isSelectedInList; } set { SetProperty(ref isSelectedInList, value); } }
    }
}
