/*
 * Groups integer constants in a struct with no instance state, so it serves only as a named
 * holder; each use is replaced by its value at compile time, so callers must be rebuilt when a
 * value changes.
 */
namespace MivaFen.Xamarin.iOS
{
	internal struct MenuType
	{
		/// <summary>
		/// The large values are fixed 32-bit integers used as given, and none is computed from
		/// another.
		/// </summary>
		internal const int nodeInitialized = 1651532643;
		internal const int nextData = 1919251299;
		internal const int childId = 1667523942;
		internal const int sessionLength = 1668246642;
		internal const int containerSet = 1668112752;
		internal const int syncObjectSet = 1785737827;
		/// <summary>
		/// userDataHeader, filterAvailable and lineHandle are all 0, and parentAddress and
		/// userDataInstance are both 1, so code that compares by value cannot tell these names
		/// apart.
		/// </summary>
		internal const int userDataHeader = 0;
		internal const int valuesEnabled = 17;
		internal const int parentCancel = 16;
		internal const int parentAddress = 1;
		internal const int filterAvailable = 0;
		internal const int parentSession = 1919251300;
		internal const int valuesList = 1718909296;
		internal const int childNames = 1785737760;
		internal const int logID = 1768449138;
		internal const int rootNames = 7;
		internal const int lineHandle = 0;
		internal const int userDataInstance = 1;
		internal const int currentCancel = 256;
		internal const int generatorID = 1685074537;
		internal const int nodeID = 1785737832;
		internal const int reason = 1783636000;
		internal const int nodeDisposed = 1885564018;
		internal const int firstGenerator = 1920099697;
		internal const int wrapperDisposed = 1919251232;
		internal const int lineAvailable = 1970433056;
		internal const int lockSet = 1970628964;
		internal const int cancelHeader = 1969843814;
		internal const int queryHeader = 1969451892;
		internal const int addressToken = 2020437024;
	}
}
