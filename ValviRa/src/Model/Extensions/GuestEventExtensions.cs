using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmHelpers;
using ValviRa.DataStore.Abstractions;
using Xamarin.Forms;

namespace ValviRa.Model.Extensions
{
    /// <summary>
    /// Guest tallies and party lists of one event. A party belongs to one event; the same people
    /// join another event through a party record of their own there. Counts are of people, not of
    /// parties.
    /// </summary>
    public static class GuestEventExtensions
    {
        static readonly GuestPartyRsvpStatus[] RsvpStatusOrder =
        {
            GuestPartyRsvpStatus.Attending,
            GuestPartyRsvpStatus.NoResponse,
            GuestPartyRsvpStatus.Declined,
            GuestPartyRsvpStatus.NotYetInvited
        };

        /// <summary>
        /// The party-person links of every party of this event.
        /// </summary>
        public static async Task<List<GuestPartyPerson>> GetPartyPersonsAsync(this GuestEvent guestEvent)
        {
            var guestPartyPersonStore = DependencyService.Get<IGuestPartyPersonStore>();
            var partyPersons = new List<GuestPartyPerson>();
            var guestParties = await DependencyService.Get<IGuestPartyStore>().GetItemsForGuestEventAsync(guestEvent);

            foreach (var guestParty in guestParties)
            {
                partyPersons.AddRange(await guestPartyPersonStore.GetItemsInPartyAsync(guestParty));
            }

            return partyPersons;
        }

        /// <summary>
        /// Holds an entry for every status, zero where nobody has it.
        /// </summary>
        public static async Task<Dictionary<GuestPartyRsvpStatus, int>> GetCountsByRsvpStatus(this GuestEvent guestEvent)
        {
            var counts = new Dictionary<GuestPartyRsvpStatus, int>();
            foreach (GuestPartyRsvpStatus status in Enum.GetValues(typeof(GuestPartyRsvpStatus)))
            {
                counts[status] = 0;
            }

            foreach (var partyPerson in await guestEvent.GetPartyPersonsAsync())
            {
                counts[partyPerson.RsvpStatus]++;
            }

            return counts;
        }

        /// <summary>
        /// Attending people per food option id; options nobody chose have no entry.
        /// </summary>
        public static async Task<Dictionary<string, int>> GetCountsByFoodOptionId(this GuestEvent guestEvent)
        {
            return (await guestEvent.GetPartyPersonsAsync())
                .Where(x => x.IsAttending && x.GuestFoodOptionId != null)
                .GroupBy(x => x.GuestFoodOptionId)
                .ToDictionary(g => g.Key, g => g.Count());
        }

        /// <summary>
        /// Attending people per guest group id, through the group of their party; groups with
        /// nobody attending have no entry.
        /// </summary>
        public static async Task<Dictionary<string, int>> GetCountsByGroupId(this GuestEvent guestEvent)
        {
            var counts = new Dictionary<string, int>();
            var guestPartyPersonStore = DependencyService.Get<IGuestPartyPersonStore>();
            var guestParties = await DependencyService.Get<IGuestPartyStore>().GetItemsForGuestEventAsync(guestEvent);

            foreach (var guestParty in guestParties.Where(x => x.GuestGroupId != null))
            {
                var attending = (await guestPartyPersonStore.GetItemsInPartyAsync(guestParty)).Count(x => x.IsAttending);
                counts.TryGetValue(guestParty.GuestGroupId, out var count);
                counts[guestParty.GuestGroupId] = count + attending;
            }

            return counts;
        }

        /// <summary>
        /// Parties of other events none of whose people take part in this event, one per primary
        /// guest, so people listed in several events are offered once.
        /// </summary>
        public static async Task<IEnumerable<GuestParty>> GetMissingGuestPartiesAsync(this GuestEvent guestEvent)
        {
            var guestPartyPersonStore = DependencyService.Get<IGuestPartyPersonStore>();
            var personIdsInEvent = (await guestEvent.GetPartyPersonsAsync()).Select(x => x.GuestPersonId).ToList();
            var guestParties = await DependencyService.Get<IGuestPartyStore>().GetItemsAsync(false);
            var missing = new List<GuestParty>();

            foreach (var guestParty in guestParties.Where(x => x.GuestEventId != guestEvent.Id))
            {
                var personIds = (await guestPartyPersonStore.GetItemsInPartyAsync(guestParty)).Select(x => x.GuestPersonId);
                if (!personIds.Intersect(personIdsInEvent).Any()
                    && !missing.Any(x => (x.PrimaryGuestPersonId ?? x.Id) == (guestParty.PrimaryGuestPersonId ?? guestParty.Id)))
                {
                    missing.Add(guestParty);
                }
            }

            return missing;
        }

        /// <summary>
        /// Adds the people of a party to this event: a new party record for this event with the
        /// party's name and primary guest, and a link for each of its people, not yet invited.
        /// </summary>
        public static async System.Threading.Tasks.Task AddGuestPartyAsync(this GuestEvent guestEvent, GuestParty guestParty)
        {
            var guestPartyPersonStore = DependencyService.Get<IGuestPartyPersonStore>();
            var partyPersons = await guestPartyPersonStore.GetItemsInPartyAsync(guestParty);

            var newGuestParty = new GuestParty
            {
                GuestEventId = guestEvent.Id,
                Name = guestParty.Name,
                PrimaryGuestPersonId = guestParty.PrimaryGuestPersonId
            };
            await DependencyService.Get<IGuestPartyStore>().InsertAsync(newGuestParty);

            foreach (var partyPerson in partyPersons)
            {
                await guestPartyPersonStore.InsertAsync(new GuestPartyPerson
                {
                    GuestPersonId = partyPerson.GuestPersonId,
                    GuestPartyId = newGuestParty.Id
                });
            }
        }

        /// <summary>
        /// The event's parties grouped under their RSVP status, each party with only its people of
        /// that status. A filter keeps one status; empty groups are left out.
        /// </summary>
        public static async Task<IEnumerable<Grouping<string, GuestPartyGrouping>>> GetPartiesByRsvpStatusAsync(this GuestEvent guestEvent, GuestPartyRsvpStatus? rsvpStatusFilter)
        {
            var guestPartyPersonStore = DependencyService.Get<IGuestPartyPersonStore>();
            var guestPersonStore = DependencyService.Get<IGuestPersonStore>();
            var guestParties = await DependencyService.Get<IGuestPartyStore>().GetItemsForGuestEventAsync(guestEvent);
            var partyPersons = new Dictionary<GuestParty, List<GuestPartyPerson>>();
            foreach (var guestParty in guestParties)
            {
                partyPersons[guestParty] = await guestPartyPersonStore.GetItemsInPartyAsync(guestParty);
            }

            var result = new List<Grouping<string, GuestPartyGrouping>>();
            // The Invited filter keeps every status of an invited guest.
            foreach (var status in RsvpStatusOrder.Where(x => rsvpStatusFilter == null || x == rsvpStatusFilter
                || rsvpStatusFilter == GuestPartyRsvpStatus.Invited && x != GuestPartyRsvpStatus.NotYetInvited))
            {
                var partyGroupings = new List<GuestPartyGrouping>();
                foreach (var guestParty in guestParties)
                {
                    var persons = partyPersons[guestParty].Where(x => x.RsvpStatus == status).ToList();
                    if (persons.Any())
                    {
                        var names = new List<string>();
                        foreach (var person in persons)
                        {
                            names.Add((await guestPersonStore.GetItemAsync(person.GuestPersonId)).DisplayName());
                        }
                        partyGroupings.Add(new GuestPartyGrouping(guestParty, persons) { DisplayName = names.JoinNameList() });
                    }
                }

                if (partyGroupings.Any())
                {
                    result.Add(new Grouping<string, GuestPartyGrouping>(status.ToFriendlyString(), partyGroupings));
                }
            }

            return result;
        }

        public static IEnumerable<GuestEvent> SortByDate(this IEnumerable<GuestEvent> guestEvents)
        {
            return guestEvents.OrderBy(x => x.StartDate).ThenBy(x => x.Name);
        }

        /// <summary>
        /// Events in date order, grouped under their day, such as "Saturday, June 14, 2025".
        /// </summary>
        public static IEnumerable<Grouping<string, GuestEvent>> GroupByDate(this IEnumerable<GuestEvent> guestEvents)
        {
            return guestEvents.SortByDate()
                .GroupBy(x => x.StartDate?.ToString("D"))
                .Select(g => new Grouping<string, GuestEvent>(g.Key, g))
                .ToList();
        }
    }
}
