/*
 * Holds only integer constants, with no methods or state. The first four are not in ascending
 * order, while those from colorSet onward increase steadily up to handlerList.
 */
namespace MivaFen.Xamarin.Android
{
	/// <summary>
	/// Represents Unicode characters.
	/// </summary>
	internal class StubSerializer
	{
		/// <summary>
		/// These names repeat field names in StubResolver, but they are separate int constants, not
		/// those byte tables.
		/// </summary>
		internal const int currentWindow = 19968;
		internal const int managerLength = 40959;
		internal const int currentMessage = 13312;
		internal const int caption = 19903;
		internal const int colorSet = 131072;
		internal const int generatorCount = 173791;
		internal const int keywords = 173824;
		internal const int idCollection = 177977;
		internal const int versionCount = 177984;
		internal const int rootSyncObject = 178205;
		internal const int activeValues = 178208;
		internal const int categoryCollection = 183969;
		internal const int urlInstance = 183984;
		internal const int generatorMap = 191456;
		internal const int lastSyncObject = 191472;
		internal const int valuesCollection = 192093;
		internal const int logToken = 196608;
		internal const int optionsAvailable = 201546;
		internal const int timerAvailable = 201552;
		internal const int handlerList = 205743;
	}
}
