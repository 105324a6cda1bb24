/*
 * Defines integer codes and static tests on them. The low four bits carry a value from 0 to 15,
 * bits 16, 32 and 64 are flags, and every method clears bit 128 before testing. GroupService and
 * ImageEditor use these tests to sort entry codes. logEnabled is 0 and serves as the no-bits-set
 * comparison, while parentHandler is 240, all four upper bits.
 */
namespace MivaFen.Render.Uwp
{
	internal class ViewSerializer
	{
		internal const int childSession = 0;
		internal const int firstId = 1;
		internal const int query = 2;
		internal const int windowEnabled = 3;
		internal const int activeTimer = 4;
		/// <summary>
		/// activeGenerator and optionsList are both 15. The range tests use it as an exclusive
		/// upper bound, and the other tests use it as a low-nibble mask.
		/// </summary>
		internal const int activeGenerator = 15;
		internal const int optionsList = 15;
		internal const int logEnabled = 0;
		internal const int currentValues = 16;
		internal const int previousLine = 32;
		internal const int log = 64;
		internal const int propStoreInstance = 128;
		internal const int parentHandler = currentValues | previousLine | log | propStoreInstance;

		/// <summary>
		/// Returns true for 1 to 14 only. Flag bits 16, 32 and 64 are not stripped, so 1 | 16 = 17
		/// fails.
		/// </summary>
		internal static bool SelectAddin(int childSession)
		{
			childSession &= ~propStoreInstance;

			return childSession >= firstId && childSession < activeGenerator;
		}

		internal static bool ToggleCondition(int childSession)
		{
			childSession &= ~propStoreInstance;

			return childSession >= query && childSession < activeGenerator;
		}

		internal static bool ClearOutline(int childSession)
		{
			childSession &= ~propStoreInstance;

			return childSession == ViewSerializer.childSession;
		}

		internal static bool ClearDatabase(int childSession)
		{
			childSession &= ~propStoreInstance;

			return childSession == firstId;
		}

		internal static bool ViewComponent(int childSession)
		{
			childSession &= ~propStoreInstance;

			return childSession == query;
		}

		internal static bool RegisterView(int childSession)
		{
			childSession &= ~propStoreInstance;

			return childSession == windowEnabled || childSession == activeTimer;
		}

		internal static bool GeneratePackage(int childSession)
		{
			childSession &= ~propStoreInstance;

			return childSession == windowEnabled;
		}

		internal static bool JoinReference(int childSession)
		{
			childSession &= ~propStoreInstance;

			return childSession == activeTimer;
		}

		/// <summary>
		/// Tests whether the low nibble is all ones, whatever the flags: 15 and 79 pass, while 14
		/// fails.
		/// </summary>
		internal static bool BatchBuildProject(int childSession)
		{
			childSession &= ~propStoreInstance;

			return (childSession & optionsList) == optionsList;
		}

		internal static bool SaveDockingPane(int childSession)
		{
			childSession &= ~propStoreInstance;

			// Ignores bits 16 and 32 and requires exactly 64 | 15 = 79 in the rest, so 95 passes
			// and 78 fails.
			return (childSession & ~(currentValues | previousLine)) == (log | optionsList);
		}

		internal static bool SplitTextFile(int childSession)
		{
			childSession &= ~propStoreInstance;

			// Returns true for 0, for 1, and for any code whose low nibble is 15.
			return ClearOutline(childSession) || ClearDatabase(childSession) || BatchBuildProject(childSession);
		}

		internal static bool BuildSymbol(int childSession)
		{
			childSession &= ~propStoreInstance;

			return (childSession & previousLine) != logEnabled;
		}

		internal static bool HideView(int childSession)
		{
			childSession &= ~propStoreInstance;

			return (childSession & currentValues) != logEnabled;
		}

		internal static bool ProcessDevice(int childSession)
		{
			childSession &= ~propStoreInstance;

			return (childSession & (currentValues | previousLine)) != logEnabled;
		}

		internal static bool OrderConnection(int childSession)
		{
			childSession &= ~propStoreInstance;

			return (childSession & log) != logEnabled;
		}

		internal static int CloneControl(int childSession)
		{
			childSession &= ~propStoreInstance;

			return childSession & log;
		}

		internal static int OpenDirectory(int childSession)
		{
			childSession &= ~propStoreInstance;

			// Clears bits 16 and 32 (and 128), keeping the low nibble and bit 64.
			return childSession & ~(currentValues | previousLine);
		}

		internal static int SplitPath(int childSession)
		{
			childSession &= ~propStoreInstance;

			return childSession & (currentValues | previousLine);
		}

		/// <summary>
		/// ORs firstId in after clearing bits 16, 32 and 128. For example, SaveXmlFile(49, 16)
		/// gives 1 | 16 = 17.
		/// </summary>
		internal static int SaveXmlFile(int childSession, int firstId)
		{
			childSession &= ~propStoreInstance;

			return OpenDirectory(childSession) | firstId;
		}
	}
}
