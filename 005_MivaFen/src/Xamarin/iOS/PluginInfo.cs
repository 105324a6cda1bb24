/*
 * Keeps integer constants inside a struct that has no instance fields. Callers read them as
 * PluginInfo members, and each value is compiled into the code that uses it.
 */
namespace MivaFen.Xamarin.iOS
{
	internal struct PluginInfo
	{
		/// <summary>
		/// Each value is a const int and must fit in a signed 32-bit range, and every large value
		/// shown here is positive.
		/// </summary>
		internal const int previousOutput = 1651532643;
		internal const int activeLock = 1919251299;

		internal const int lastNames = 1667523942;
		internal const int firstColor = 1668246642;

		internal const int rootSession = 1668112752;

		internal const int nextCategory = 1785737827;

		/// <summary>
		/// The small values repeat across names. lastPath, lastHandler and nameAvailable are all 0,
		/// and pathCache and nextLock are both 1. Code that compares against these constants can't
		/// tell which name was meant.
		/// </summary>
		internal const int lastPath = 0;
		internal const int childGenerator = 17;
		internal const int uriID = 16;
		internal const int pathCache = 1;
		internal const int lastHandler = 0;
		internal const int wrapperCollection = 1919251300;
		internal const int valuesList = 1718909296;
		internal const int logHeader = 1785737760;
		internal const int syncObjectDisposed = 1768449138;
		internal const int currentQuery = 7;
		internal const int nameAvailable = 0;
		internal const int nextLock = 1;
		internal const int firstUserData = 256;
		internal const int sessionInitialized = 1685074537;

		internal const int colorInitialized = 1785737832;
		internal const int nextFont = 1783636000;

		internal const int variableHeader = 1885564018;
		internal const int previousAddress = 1920099697;

		internal const int windowMap = 1919251232;
		internal const int previousFont = 1970433056;

		internal const int logCache = 1970628964;

		internal const int parentReason = 1969843814;
		internal const int propStorePosition = 1969451892;
		internal const int outputInstance = 2020437024;
	}
}
