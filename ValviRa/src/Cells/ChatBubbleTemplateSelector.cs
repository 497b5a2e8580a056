/*
 * Chooses the cell that draws each chat item in a list. The four templates are built once in the
 * constructor and reused for every item. OnSelectTemplate picks one from two tests: whether the
 * item's account user id matches the stored user id, which makes it outgoing rather than incoming,
 * and whether the item is an HTML message.
 */
using Xamarin.Forms;
using ValviRa.Helpers;
using ValviRa.Model;
using ValviRa.Model.Extensions;

namespace ValviRa.Cells
{
	internal class ChatBubbleTemplateSelector : DataTemplateSelector
	{
		private readonly DataTemplate incomingDataTemplate;
		private readonly DataTemplate outgoingDataTemplate;
		private readonly DataTemplate incomingHtmlDataTemplate;
		private readonly DataTemplate outgoingHtmlDataTemplate;

		public ChatBubbleTemplateSelector()
		{
			incomingDataTemplate = new DataTemplate(typeof(IncomingChatViewCell));
			outgoingDataTemplate = new DataTemplate(typeof(OutgoingChatViewCell));
			incomingHtmlDataTemplate = new DataTemplate(typeof(IncomingHtmlChatViewCell));
			outgoingHtmlDataTemplate = new DataTemplate(typeof(OutgoingHtmlChatViewCell));
		}

		protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
		{
			var chatItem = item as ChatItem;
			if (chatItem == null)
				return null;

			// The static Equals also returns true when both ids are null, so such an item counts
			// as outgoing.
			bool isOutgoing = Equals(chatItem.AccountUserId, Settings.UserId);

			if (chatItem.IsHtmlMessage())
				return isOutgoing ? outgoingHtmlDataTemplate : incomingHtmlDataTemplate;

			return isOutgoing ? outgoingDataTemplate : incomingDataTemplate;
		}
	}
}
