/*
 * Declares as abstract the ten blending entry points that IconHelper implements: four AddContext
 * overloads for 32-bit destinations (packed int or 4-byte), and two each of OpenDialog for 3-byte,
 * OpenPath for 1-byte and ShowGroup for 2-byte destinations. In each pair, one form takes a source
 * array with an offset plus a mask array and mask offset. The other takes a packed int source, a
 * mask array and a mask offset.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Adds only abstract declarations to ChannelList, so callers holding this type reach the blend
	/// code of whichever subclass they are given.
	/// </summary>
	internal abstract class LineStack : ChannelList
	{
		internal abstract void AddContext(int[] nextData, int pathCache, int managerAvailable, int[] namesAvailable, int messageToken, byte[] parentFilter, int nextMessage);
		internal abstract void AddContext(int[] nextData, int pathCache, int managerAvailable, int namesAvailable, byte[] messageToken, int parentFilter);
		internal abstract void AddContext(byte[] nextData, int pathCache, int managerAvailable, byte[] namesAvailable, int messageToken, byte[] parentFilter, int nextMessage);
		internal abstract void AddContext(byte[] nextData, int pathCache, int managerAvailable, int namesAvailable, byte[] messageToken, int parentFilter);
		internal abstract void OpenDialog(byte[] nextData, int pathCache, int managerAvailable, byte[] namesAvailable, int messageToken, byte[] parentFilter, int nextMessage);
		internal abstract void OpenDialog(byte[] nextData, int pathCache, int managerAvailable, int namesAvailable, byte[] messageToken, int parentFilter);
		internal abstract void OpenPath(byte[] nextData, int pathCache, int managerAvailable, byte[] namesAvailable, int messageToken, byte[] parentFilter, int nextMessage);
		internal abstract void OpenPath(byte[] nextData, int pathCache, int managerAvailable, int namesAvailable, byte[] messageToken, int parentFilter);
		internal abstract void ShowGroup(byte[] nextData, int pathCache, int managerAvailable, byte[] namesAvailable, int messageToken, byte[] parentFilter, int nextMessage);
		internal abstract void ShowGroup(byte[] nextData, int pathCache, int managerAvailable, int namesAvailable, byte[] messageToken, int parentFilter);
	}
}
