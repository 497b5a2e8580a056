namespace ValviRa.Model {
	/// <summary>
	/// This groups guest parties under a key, with a name to show for each group.
	/// </summary>
	public interface GuestPartyKeyedGrouping {
		// Quoting the docs here:
		// If the element is a group, returns the key of the group.Otherwise, item.Key equals the item.
		GuestParty Key { get; }

		string DisplayName { get; }
	}
}
