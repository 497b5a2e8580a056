/*
 * Groups GuestPartyPerson items under a GuestParty key; the explicit interface Key returns the
 * base key, and DisplayName raises no change notification.
 */
using MvvmHelpers;
using System.Collections.Generic;
using System.Collections;

namespace ValviRa.Model
{
    public class GuestPartyGrouping : Grouping<GuestParty,GuestPartyPerson>, GuestPartyKeyedGrouping
    {
        GuestParty GuestPartyKeyedGrouping.Key { get { return base.Key; } }

        public GuestPartyGrouping(GuestParty key, IEnumerable<GuestPartyPerson> guestPartyPersons) : base(key, guestPartyPersons)
		{

		}

        public string DisplayName { get; set; }
    }
}
