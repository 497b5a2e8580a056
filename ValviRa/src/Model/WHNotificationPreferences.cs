namespace ValviRa.Model
{
    /// <summary>
    /// used as a bit in notification preferences
    /// </summary>
    public enum WHNotificationPreferences {
        /// <summary>
        /// These are bit flags that combine with OR; for example TaskCompleted with TeamJoin gives
        /// 1 | 8 = 9.
        /// </summary>
        WHNotificationNone = 0,
        WHNotificationTaskCompleted = 1,
        WHNotificationTaskDue = 1 << 1,
        WHNotificationTeamInvite = 1 << 2,
        WHNotificationTeamJoin = 1 << 3,
        WHNotificationTeamLeave = 1 << 4,
        WHNotificationVendorAdd = 1 << 5,
        /// <summary>
        /// The top flag is 64, so all flags together give 127; a new flag should take 1 &lt;&lt; 7.
        /// </summary>
        WHNotificationReceiveMessage = 1 << 6
    }
}
