namespace ValviRa.Model
{
    /// <summary>
    /// Headings of the guest tallies on the event page; they match the words of the count strings
    /// on GuestEvent.
    /// </summary>
    public static class LabelText
    {
        public const string GUESTS_ATTENDING_LABEL = "Attending";
        public const string GUESTS_DECLINED_LABEL = "Declined";
        public const string GUESTS_NO_RESPONSE_LABEL = "No Response";
        public const string GUESTS_INVITED_LABEL = "Invited";
        public const string GUESTS_NOT_YET_INVITED_LABEL = "Not Yet Invited";
    }
}
