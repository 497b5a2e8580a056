using System.Threading.Tasks;

namespace ValviRa.Interfaces
{
    /// <summary>
    /// OK, so entirely unlike the rest of the interface objects, the picture-getters return the actual images
    /// (this is necessary because iOS and Android require fundamentally different access - for Android you need to
    /// open an intent and wait for an activity to return; for iOS you actually handle the intents in the native code).
    /// </summary>
    public interface IPicturePicker
    {
		/// <summary>
		/// This returns raw image bytes rather than a path, because each platform picks pictures
		/// its own way.
		/// </summary>
		Task<byte[]> GetAvatarImageBytesAsync();
    }
}
