/*
 * Twenty integer constants with no behaviour of their own. They are declared in ten consecutive
 * pairs, and in each pair the second value is larger than the first.
 */
namespace MivaFen.Wpf
{
	internal class StoreScope
	{
		internal const int generator = 19968;

		internal const int currentManager = 40959;

		/// <summary>
		/// This pair's values are below the first pair's values, so the constants are not in
		/// ascending order overall.
		/// </summary>
		internal const int parentAddress = 13312;

		internal const int syncObjectLength = 19903;

		internal const int childName = 131072;

		internal const int keywordsHandle = 173791;

		internal const int rootGenerator = 173824;

		internal const int nodeInstance = 177977;

		internal const int syncObjectList = 177984;

		internal const int wrapperCount = 178205;

		internal const int reasonAvailable = 178208;

		internal const int namesHeader = 183969;

		internal const int versionPosition = 183984;

		internal const int valuesLength = 191456;

		internal const int caption = 191472;

		internal const int urlList = 192093;

		internal const int parentWrapper = 196608;

		internal const int colorList = 201546;

		internal const int fontHandle = 201552;

		internal const int versionInitialized = 205743;
	}
}
