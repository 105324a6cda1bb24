/*
 * Defines thirty integer codes, 0 through 29, and two predicates that test a code against groups
 * of them. Each predicate turns the value into flags through
 * SolutionConverter.DisconnectComponent. It then ANDs those flags with a mask made by OR-ing
 * AllocateRegistry results for several code numbers.
 */
namespace MivaFen.Win
{
	internal class ActivatorTable
	{
		internal const int dataSet = 0;

		internal const int keywordsList = 1;

		internal const int lineList = 2;

		internal const int valuesHandle = 3;

		internal const int previousQuery = 4;

		internal const int managerCache = 5;

		internal const int outputDisposed = 6;

		internal const int rootSyncObject = 7;

		internal const int captionInitialized = 8;

		internal const int activeContainer = 9;

		internal const int fontCache = 10;

		internal const int idCache = 11;

		internal const int addressHandle = 12;

		internal const int colorMap = 13;

		internal const int childNode = 14;

		internal const int dataLength = 15;

		internal const int pathPosition = 16;

		internal const int fontLength = 17;

		internal const int activeColor = 18;

		internal const int wrapperCount = 19;

		internal const int propStoreSet = 20;

		internal const int timerSet = 21;

		internal const int handlerHeader = 22;

		internal const int variableMap = 23;

		internal const int lastOptions = 24;

		internal const int childUri = 25;

		internal const int activeSyncObject = 26;

		internal const int pathMap = 27;

		internal const int messageLength = 28;

		internal const int logCollection = 29;

		/// <summary>
		/// True when the flags for value share any bit with the mask for codes 10, 11 and 12
		/// (fontCache, idCache, addressHandle). A single overlapping bit is enough.
		/// </summary>
		internal static bool NavigateLine(int value)
		{
			return (SolutionConverter.DisconnectComponent(value) & (SolutionConverter.AllocateRegistry(10) | SolutionConverter.AllocateRegistry(11) | SolutionConverter.AllocateRegistry(12))) != 0;
		}

		/// <summary>
		/// Same test against codes 5 through 9, managerCache up to activeContainer. It yields false
		/// when no bit is shared with their combined mask.
		/// </summary>
		internal static bool CopyPath(int value)
		{
			return (SolutionConverter.DisconnectComponent(value) & (SolutionConverter.AllocateRegistry(5) | SolutionConverter.AllocateRegistry(6) | SolutionConverter.AllocateRegistry(7) | SolutionConverter.AllocateRegistry(8) | SolutionConverter.AllocateRegistry(9))) != 0;
		}
	}
}
