using System;
using MvvmHelpers;
using Newtonsoft.Json;

namespace ValviRa.Model.Server_Requests
{
    /// <summary>
    /// One wedding an account belongs to, as the login reply lists it. DisplayName is the name the
    /// server gives the wedding; IsSelectedInList is list state of the wedding picker.
    /// </summary>
    public class WeddingInfo : ObservableObject
    {
        private bool isSelectedInList;

        public string weddingId { get; set; }
        public DateTimeOffset? weddingDate { get; set; }
        public string DisplayName { get; set; }

        [JsonIgnore]
        public bool IsSelectedInList { get { return isSelectedInList; } set { SetProperty(ref isSelectedInList, value); } }
    }
}
