/*
 * Extension methods for guest parties. The grouping methods sort an in-memory list and wrap each
 * LINQ group in an MvvmHelpers Grouping so a grouped list can display it. The async methods look
 * up a party's event, group and members through data stores taken from the Xamarin.Forms
 * DependencyService. UpdatePartyName combines both halves: it loads the primary and additional
 * persons when the party does not already hold them, then builds the party's name from their
 * display names with JoinNameList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using MvvmHelpers;
using ValviRa.DataStore.Abstractions;
using Xamarin.Forms;

namespace ValviRa.Model.Extensions
{
    public static class GuestPartyExtensions
    {
        /// <summary>
        /// Parties with no primary person, or a null last name, sort first, because the default
        /// string comparer orders null before any text. An empty input yields an empty list with no
        /// group at all.
        /// </summary>
        public static IEnumerable<Grouping<string, GuestParty>> OrderByName(this IList<GuestParty> guestParties)
        {
            // Order by last name then first name
            var guestPartiesByLastName = guestParties.OrderBy(guestParty => guestParty.PrimaryGuestPerson?.LastName).ThenBy(guestParty => guestParty.PrimaryGuestPerson?.FirstName).ThenBy(guestParty => "");

            // Put all guest parties into a single untitled group
            var guestPartyGroups = guestPartiesByLastName
                .GroupBy(guestParty => "")
                .Select(guestPartyGroup => new Grouping<string, GuestParty>(guestPartyGroup.Key, guestPartyGroup))
                .ToList();

            return guestPartyGroups;
        }

        /// <summary>
        /// A null StartDate and a null event name both sort first. Parties without an event
        /// therefore come first, and GroupBy keeps the order in which keys first appear, so the "No
        /// event" group leads the result. Events that share a name fall into one group.
        /// </summary>
        public static IEnumerable<Grouping<string, GuestParty>> GroupByEvent(this IList<GuestParty> guestParties)
        {
            // Order by event start time then event name then party name
            var guestPartiesByEvent = guestParties.OrderBy(guestParty => guestParty.GuestEvent?.StartDate).ThenBy(guestParty => guestParty.GuestEvent?.Name)
                .ThenBy(guestParty => guestParty.Name);

            // Group guest parties by event name
            var guestPartyGroups = guestPartiesByEvent
                .GroupBy(guestParty => guestParty.GuestEvent?.Name ?? "No event")
                .Select(guestPartyGroup => new Grouping<string, GuestParty>(guestPartyGroup.Key, guestPartyGroup))
                .ToList();

            return guestPartyGroups;
        }

        /// <summary>
        /// Null group names sort first, so the "No group" section heads the result, for the same
        /// reason as in GroupByEvent.
        /// </summary>
        public static IEnumerable<Grouping<string, GuestParty>> GroupByGroup(this IList<GuestParty> guestParties)
        {
            // Order by group name then party name
            var guestPartiesByGroup = guestParties.OrderBy(guestParty => guestParty.GuestGroup?.Name)
                .ThenBy(guestParty => guestParty.Name);

            // Group guest parties by group name
            var guestPartyGroups = guestPartiesByGroup
                .GroupBy(guestParty => guestParty.GuestGroup?.Name ?? "No group")
                .Select(guestPartyGroup => new Grouping<string, GuestParty>(guestPartyGroup.Key, guestPartyGroup))
                .ToList();

            return guestPartyGroups;
        }

        /// <summary>
        /// Returns null when the party is null, has no GuestEventId, or no IGuestEventStore is
        /// registered. Otherwise it returns whatever the store returns for that id.
        /// </summary>
        public static async Task<GuestEvent> GetGuestEventAsync(this GuestParty guestParty)
        {
            GuestEvent guestEvent = null;

            if (guestParty?.GuestEventId != null)
            {
                var guestEventStore = DependencyService.Get<IGuestEventStore>();

                if (guestEventStore != null)
                {
                    guestEvent = await guestEventStore.GetItemAsync(guestParty.GuestEventId);
                }
            }

            return guestEvent;
        }

        public static async Task<GuestGroup> GetGuestGroupAsync(this GuestParty guestParty)
        {
            GuestGroup guestGroup = null;

            if (guestParty?.GuestGroupId != null)
            {
                var guestGroupStore = DependencyService.Get<IGuestGroupStore>();

                if (guestGroupStore != null)
                {
                    guestGroup = await guestGroupStore.GetItemAsync(guestParty.GuestGroupId);
                }
            }

            return guestGroup;
        }

        /// <summary>
        /// Reads the party-person link rows for the party, then fetches each linked person one at a
        /// time. Links whose person lookup returns null are skipped. Each person that is kept has
        /// CurrentGuestPartyPerson set to its link, so callers can reach the link data through the
        /// person.
        /// </summary>
        public static async Task<List<GuestPerson>> GetGuestPersonsAsync(this GuestParty guestParty)
        {
            var guestPartyPersonStore = DependencyService.Get<IGuestPartyPersonStore>();
            var guestPersonStore = DependencyService.Get<IGuestPersonStore>();
            var persons = new List<GuestPerson>();
            var partyPersons = await guestPartyPersonStore.GetItemsInPartyAsync(guestParty);

            foreach (var guestPartyPerson in partyPersons)
            {
                var person = await guestPersonStore.GetItemAsync(guestPartyPerson.GuestPersonId);

                if (person != null)
                {
                    person.CurrentGuestPartyPerson = guestPartyPerson;
                    persons.Add(person);
                }
            }

            return persons;
        }

        /// <summary>
        /// Takes the full member list and removes the entry whose Id equals PrimaryGuestPersonId.
        /// If the party has no primary id, or the primary is not among the members, the full list
        /// is returned unchanged.
        /// </summary>
        public static async Task<List<GuestPerson>> GetAdditionalGuestPersonsAsync(this GuestParty guestParty)
        {
            var guestPersons = await guestParty.GetGuestPersonsAsync();

            if (guestParty.PrimaryGuestPersonId != null)
            {
                var primaryPerson = guestPersons.FirstOrDefault(arg => arg.Id == guestParty.PrimaryGuestPersonId);

                if (primaryPerson != null)
                {
                    guestPersons.Remove(primaryPerson);
                }
            }

            return guestPersons;
        }

        public static string ToFriendlyString(this GuestPartyRsvpStatus rsvpStatus)
        {
            // The lookahead (?!^) skips the first character. Every later capital gets a space in
            // front of it, so a value named like NotYetReplied would read "Not Yet Replied".
            return Regex.Replace(rsvpStatus.ToString(), "(?!^)([A-Z])", " $1");
        }

        /// <summary>
        /// Zero names give "", one gives the name itself, two give "Ann and Ben", and three or more
        /// use a serial comma, so Ann, Ben, Cal becomes "Ann, Ben, and Cal".
        /// </summary>
        public static string JoinNameList(this IList<string> names)
        {
            var nameList = "";

            if (names.Count == 1)
            {
                nameList = names[0];
            }
            else if (names.Count == 2)
            {
                nameList = string.Concat(names[0], " and ", names[1]);
            }
            else if (names.Count > 2)
            {
                var lastName = names.Last();
                // This removes the last name from the caller's own list, so a list passed with
                // three or more entries comes back one shorter.
                names.RemoveAt(names.Count - 1);
                nameList = string.Join(", ", names.ToArray());
                nameList = string.Concat(nameList, ", and ", lastName);
            }

            return nameList;
        }

        /// <summary>
        /// An event counts as missing when none of its party persons belongs to this party. For
        /// event persons {A, B} and party persons {B}, Except leaves {A}: the counts 1 and 2
        /// differ, so the event is not missing. For party persons {C}, Except leaves {A, B}, the
        /// counts match, and the event is added. An event with no persons also matches, because 0
        /// equals 0.
        /// </summary>
        public static async Task<List<GuestEvent>> GetMissingGuestEventsAsync(this GuestParty guestParty)
        {
            var missingGuestEvents = new List<GuestEvent>();
            var guestEventStore = DependencyService.Get<IGuestEventStore>();
            var returnedPersons = await DependencyService.Get<IGuestPartyPersonStore>().GetItemsInPartyAsync(guestParty);
            var personIdsInParty = returnedPersons.Select(gpp => gpp.GuestPersonId).ToList();
            var guestEvents = await guestEventStore.GetItemsAsync(false);

            foreach (var guestEvent in guestEvents)
            {
                var persons = await guestEvent.GetPartyPersonsAsync();
                var guestPersonIds = persons.Select(gpp => gpp.GuestPersonId).ToList();
                var missingIds = guestPersonIds.Except(personIdsInParty);

                if ((guestPersonIds.Count == missingIds.Count()))
                {
                    missingGuestEvents.Add(guestEvent);
                }
            }

            return missingGuestEvents;
        }

        /// <summary>
        /// Only assigns guestParty.Name; nothing is saved here. The primary person is taken from
        /// memory when present, otherwise it is fetched by PrimaryGuestPersonId.
        /// </summary>
        public static async System.Threading.Tasks.Task UpdatePartyName(this GuestParty guestParty)
        {
            var guestPersonStore = DependencyService.Get<IGuestPersonStore>();
            var primaryGuestPerson = guestParty.PrimaryGuestPerson ?? await guestPersonStore.GetItemAsync(guestParty.PrimaryGuestPersonId);
            IList<GuestPerson> additionalGuestPersons;

            if (guestParty.AdditionalGuestPersons != null)
            {
                // The copy lets the plus-one be placed first without changing the party's own
                // AdditionalGuestPersons list. The plus-one is added only on this in-memory path;
                // the store path below returns linked persons only.
                additionalGuestPersons = new List<GuestPerson>(guestParty.AdditionalGuestPersons);

                if (guestParty.PlusOnePerson != null)
                    additionalGuestPersons.Insert(0, guestParty.PlusOnePerson);
            }
            else
            {
                additionalGuestPersons = await guestParty.GetAdditionalGuestPersonsAsync();
            }

            // The primary's name always comes first, so a primary Ann with additional persons Ben
            // and Cal yields "Ann, Ben, and Cal".
            var names = new List<string>
            {
                primaryGuestPerson.DisplayName()
            };

            foreach (var additionalGuestPerson in additionalGuestPersons)
            {
                names.Add(additionalGuestPerson.DisplayName());
            }

            guestParty.Name = names.JoinNameList();
        }
    }
}
