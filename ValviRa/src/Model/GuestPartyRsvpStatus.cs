/*
 * RSVP states of a guest party; NotYetInvited, being 0, is the default.
 */
namespace ValviRa.Model {
    public enum GuestPartyRsvpStatus {
        NotYetInvited,
        NoResponse,
        Attending,
        Declined,
        Invited
    }
}
