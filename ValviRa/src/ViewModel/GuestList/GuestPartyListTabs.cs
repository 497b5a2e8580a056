/*
 * Ways the guest-party list can be grouped: by name, group or RSVP status.
 */
namespace ValviRa.ViewModel.GuestList {
    public enum GuestPartyListTabs {
        ByName,
        ByGroup,
        ByRsvpStatus,
    }
}
