/*
 * Helpers for roles. One filters roles into a single titled group for a picker, one fills the
 * %name1% and %name2% placeholders in a role's display texts, and one chooses which display text
 * to show.
 */
using System.Collections.Generic;
using System.Linq;
using MvvmHelpers;

namespace ValviRa.Model.Extensions
{
    public static class RoleExtensions
    {
        /// <summary>
        /// Keeps only roles whose IsVendor equals isVendor and places them all under one group
        /// titled with the prompt. If no role matches, the list is empty.
        /// </summary>
        public static IEnumerable<Grouping<string, Role>> FilterRoles(this IEnumerable<Role> roles, bool isVendor, bool isCurrentUsersWedding)
        {
            var groupTitle = isCurrentUsersWedding ? "Please select your role:" : "Please select a role.";

            var roleGroups = roles.Where(role => role.IsVendor == isVendor)
                                  .GroupBy(role => groupTitle)
                                  .Select(roleGroup => new Grouping<string, Role>(roleGroup.Key, roleGroup))
                                  .ToList();

            return roleGroups;
        }

        /// <summary>
        /// Changes the role in place, replacing every occurrence of each placeholder in
        /// DisplayName, InvitationDisplayName and ProfileDisplayName.
        /// </summary>
        public static void FixNames(this Role role, string name1, string name2)
        {
            role.DisplayName = role.DisplayName.Replace("%name1%", name1);
            role.DisplayName = role.DisplayName.Replace("%name2%", name2);

            role.InvitationDisplayName = role.InvitationDisplayName.Replace("%name1%", name1);
            role.InvitationDisplayName = role.InvitationDisplayName.Replace("%name2%", name2);

            role.ProfileDisplayName = role.ProfileDisplayName.Replace("%name1%", name1);
            role.ProfileDisplayName = role.ProfileDisplayName.Replace("%name2%", name2);
        }

        /// <summary>
        /// For the current person, the weddingName1 and weddingName2 roles always return the fixed
        /// sentence, whatever useProfileName is. Other roles return DisplayName for the current
        /// person unless useProfileName is set; in every remaining case they return
        /// ProfileDisplayName.
        /// </summary>
        public static string GetDisplayRole(this Role role, bool isCurrentPerson, bool useProfileName = false)
        {
            if ((Equals(role.Name, "weddingName1") || Equals(role.Name, "weddingName2")) && isCurrentPerson == true)
            {
                return "It's my wedding.";
            }

            return isCurrentPerson && !useProfileName ? role.DisplayName : role.ProfileDisplayName;
        }
    }
}
