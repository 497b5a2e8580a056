/*
 * Describes a wedding role as loaded from JSON, plus local list-selection state.
 * ContextAwareDisplayName chooses between two server-supplied names depending on whether the role
 * belongs to the current user.
 */
using Newtonsoft.Json;

namespace ValviRa.Model
{
    public class Role : BaseDataObject
    {
        private bool isSelectedInList;

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "displayName")]
        public string DisplayName { get; set; }

        [JsonProperty(PropertyName = "invitationDisplayName")]
        public string InvitationDisplayName { get; set; }

        [JsonProperty(PropertyName = "order")]
        public int Order { get; set; }

        [JsonProperty(PropertyName = "isVendor")]
        public bool IsVendor { get; set; }

        [JsonProperty(PropertyName = "profileDisplayName")]
        public string ProfileDisplayName { get; set; }

        /// <summary>
        /// Write-only from outside and not serialized. It defaults to false, which makes
        /// ContextAwareDisplayName use InvitationDisplayName.
        /// </summary>
        [JsonIgnore]
        public bool IsCurrentUsersRole { private get; set; }

        [JsonIgnore]
        public bool IsSelectedInList
        {
            get => isSelectedInList;
            set => SetProperty(ref isSelectedInList, value);
        }

        [JsonIgnore]
        public string ContextAwareDisplayName
        {
            get
            {
                // Uses DisplayName for the current user's own role and InvitationDisplayName
                // otherwise.
                var roleName = DisplayName;
                if (!IsCurrentUsersRole)
                {
                    roleName = InvitationDisplayName;
                }
                return roleName;
            }
        }
    }
}
