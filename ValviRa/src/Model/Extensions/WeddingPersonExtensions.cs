/*
 * Permission, identity and role-label helpers for WeddingPerson. The two members of the couple are
 * recognized by the WeddingRole values "weddingName1" and "weddingName2". The current user is
 * found by comparing Id with Settings.WeddingPersonId. Display roles come from the IRoleStore
 * resolved through DependencyService and are then adjusted for the planning-team list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmHelpers;
using ValviRa.DataStore.Abstractions;
using ValviRa.Helpers;
using Xamarin.Forms;

namespace ValviRa.Model.Extensions
{
  public static class WeddingPersonExtensions
  {
    public static bool IsWeddingOwnerOrCanAccessPayments(this WeddingPerson weddingPerson)
    {
      return weddingPerson != null && (weddingPerson.IsWeddingOwner || weddingPerson.CanAccessPayments);
    }
    public static bool IsWeddingOwnerOrCanInvite(this WeddingPerson weddingPerson)
    {
      return weddingPerson != null && (weddingPerson.IsWeddingOwner || weddingPerson.CanInvite);
    }
    public static bool IsCurrentUser(this WeddingPerson weddingPerson)
    {
      // A null person or a null Id gives false rather than throwing.
      return weddingPerson?.Id != null && weddingPerson.Id.Equals(Settings.WeddingPersonId);
    }
    public static bool IsInWeddingCouple(this WeddingPerson weddingPerson)
    {
      return Equals(weddingPerson?.WeddingRole, "weddingName1") ||
        Equals(weddingPerson?.WeddingRole, "weddingName2");
    }
    public static IEnumerable<Grouping<string, object>> FilterTheCouple(this IEnumerable<WeddingPerson> persons)
    {
      // Yields at most one group, keyed "The Couple", with its members sorted by first name; with
      // no couple members the list is empty. A null element throws when its role is read.
      var couple = persons
        .Where(person => Equals(person.WeddingRole, "weddingName1") || Equals(person.WeddingRole, "weddingName2"))
        .OrderBy(person => person.FirstName)
        .GroupBy(person => "The Couple")
        .Select(coupleGroup => new Grouping<string, object>(coupleGroup.Key, coupleGroup))
        .ToList();
      return couple;
    }

    public static async Task<string> GetDisplayRoleAsync(this WeddingPerson weddingPerson, bool useProfileName = false)
    {
      var roleStore = DependencyService.Get<IRoleStore>();
      // Unlike the other helpers, a null weddingPerson throws here when its role is read. A role
      // the store does not find gives "Role Not Selected".
      var role = await roleStore.GetRoleAsync(weddingPerson.WeddingRole);

      var isCurrentUser = Equals(weddingPerson.Id, Settings.WeddingPersonId);

      return role?.GetDisplayRole(isCurrentUser, useProfileName) ?? "Role Not Selected";
    }

    public static async Task<string> GetPlanningTeamDisplayRoleAsync(this WeddingPerson weddingPerson)
    {
      var displayRole = await weddingPerson.GetDisplayRoleAsync(true);
      // Any role starting with "weddingName" is blanked, which covers both couple roles, so a
      // couple member who owns the project shows just "Project Owner".
      if (weddingPerson?.WeddingRole != null && weddingPerson.WeddingRole.StartsWith("weddingName", System.StringComparison.Ordinal))
        displayRole = string.Empty;

      if (weddingPerson != null && weddingPerson.IsWeddingOwner)
        displayRole = displayRole.Length > 0 ? displayRole + " + Project Owner" : "Project Owner";

      return displayRole;
    }
  }
}
