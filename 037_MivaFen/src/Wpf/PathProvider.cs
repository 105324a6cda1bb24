/*
 * Holds twenty int constants that, read in declaration order, pair up as a lower and a higher
 * value.
 */
namespace MivaFen.Wpf
{
	internal class PathProvider
	{
		/// <summary>
		/// Each pair bounds a span for which NodeToken.PrintPage returns 2; e.g. 19968 and 40959
		/// are 0x4E00 and 0x9FFF, and activePath, 173791, is 0x2A6DF.
		/// </summary>
		internal const int userDataAvailable = 19968;

		internal const int userDataInitialized = 40959;

		internal const int valuesAvailable = 13312;

		internal const int colorHandle = 19903;

		internal const int timerDisposed = 131072;

		internal const int activePath = 173791;

		internal const int rootHandler = 173824;

		internal const int urlMap = 177977;

		internal const int firstVersion = 177984;

		internal const int syncObjectID = 178205;

		internal const int wrapperSet = 178208;

		internal const int variableInstance = 183969;

		internal const int queryInstance = 183984;

		internal const int namesCache = 191456;

		internal const int optionsCount = 191472;

		internal const int namesID = 192093;

		internal const int activeName = 196608;

		internal const int categoryLength = 201546;

		internal const int outputToken = 201552;

		internal const int previousVersion = 205743;
	}
}
