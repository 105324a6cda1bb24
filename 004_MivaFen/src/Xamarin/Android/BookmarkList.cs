/*
 * Declares named integer constants; most of them are single-bit values.
 */
namespace MivaFen.Xamarin.Android;
internal class BookmarkList {
	internal const int rootSyncObject = 1;
	internal const int childReason = 2;
	internal const int uriLength = 4;
	internal const int timerList = 8;
	/// <summary>
	/// Equals childReason | uriLength | timerList, that is 2 + 4 + 8.
	/// </summary>
	internal const int colorToken = 14;
	internal const int categoryID = 16;
	internal const int logDisposed = 224;
	/// <summary>
	/// 0xFF00, covering bits 8 to 15.
	/// </summary>
	internal const int rootQuery = 65280;
}
