using System;
using System.Linq;
using System.Threading.Tasks;
using ValviRa.DataStore.Abstractions;
using ValviRa.Helpers;
using Xamarin.Forms;
using ValviRa.Model;

namespace ValviRa.Model.Extensions
{
    public static class ChatItemExtensions
    {
		internal static string WHAvatarUrl = "https://chat-assets.example/app/shared/chat-icon@2x.png";
        static string PlaceholderImage = "avatar_blank.png";

        /// <summary>
        /// Picks the avatar for a chat message. The reserved sender id "ValviRa" gets the fixed
        /// chat icon, the current user gets their own setting, and anyone else is looked up by
        /// account id.
        /// </summary>
        public static async Task<string> GetAvatarUrlAsync(this ChatItem chatItem)
        {
			var imageUrl = "";

            if (chatItem.AccountUserId == "ValviRa")
            {
                imageUrl = WHAvatarUrl;
            }
            else if (chatItem.AccountUserId == Settings.UserId)
            {
                imageUrl = Settings.AvatarUrl;
            }
            else
            {
                var friend = await DependencyService.Get<IWeddingPersonStore>().GetItemWithAccountIdAsync(chatItem.AccountUserId);
                imageUrl = friend?.AvatarUrl;
            }

            // A null or empty result from any of the three sources falls back to the blank avatar.
            if (string.IsNullOrEmpty(imageUrl))
            {
                imageUrl = PlaceholderImage;
            }

            return imageUrl;
        }

		/// <summary>
		/// Treats any text containing "http" anywhere as HTML, including plain words that merely
		/// contain it; a null item or null text counts as not HTML.
		/// </summary>
		public static bool IsHtmlMessage(this ChatItem chatItem)
		{
            if (chatItem?.Text != null && chatItem.Text.Contains("http"))
            {
                return true;
            }
            else
            {
                return false;
            }
		}
    }
}
