/*
 * Static tests on an int flag word. Every method first clears bit 128, then reads the low four
 * bits as a kind from 0 to 15, or checks bits 16, 32 and 64. The constants name these values: 15
 * is the low-nibble mask and 240 covers the four upper bits.
 */
namespace MivaFen.Render.Uwp
{
	internal class RegistryTree
	{
		internal const int currentOutput = 0;

		internal const int containerEnabled = 1;

		internal const int versionHeader = 2;

		internal const int activeKeywords = 3;

		internal const int outputID = 4;

		internal const int lockMap = 15;

		internal const int syncObjectInitialized = 15;

		internal const int previousKeywords = 0;

		internal const int idList = 16;

		internal const int previousFont = 32;

		internal const int parentFont = 64;

		internal const int valuesToken = 128;

		internal const int lastHandler = 240;

		public RegistryTree()
		{
		}

		/// <summary>
		/// Clearing bit 128 makes 129 and 1 give the same answer. Kinds 1 to 14 pass, so both 0 and
		/// 15 fail.
		/// </summary>
		internal static bool RegisterTemplate(int currentOutput)
		{
			currentOutput &= -129;
			return currentOutput >= 1 && currentOutput < 15;
		}

		internal static bool IncreaseLine(int currentOutput)
		{
			currentOutput &= -129;
			return currentOutput >= 2 && currentOutput < 15;
		}

		/// <summary>
		/// Compares the whole remaining word, so 64 (kind 0 with bit 64 set) is not 0 and gives
		/// false.
		/// </summary>
		internal static bool SearchEditor(int currentOutput)
		{
			currentOutput &= -129;
			return currentOutput == 0;
		}

		internal static bool QuoteRegistry(int currentOutput)
		{
			currentOutput &= -129;
			return currentOutput == 1;
		}

		internal static bool RegisterMenu(int currentOutput)
		{
			currentOutput &= -129;
			return currentOutput == 2;
		}

		internal static bool UnregisterTextFile(int currentOutput)
		{
			currentOutput &= -129;
			return currentOutput == 3 || currentOutput == 4;
		}

		internal static bool SaveAssistant(int currentOutput)
		{
			currentOutput &= -129;
			return currentOutput == 3;
		}

		internal static bool ReducePackage(int currentOutput)
		{
			currentOutput &= -129;
			return currentOutput == 4;
		}

		/// <summary>
		/// Checks only that the low nibble is 15, whatever bits 16, 32 and 64 hold, so 15 and 79
		/// both pass.
		/// </summary>
		internal static bool CopyOptions(int currentOutput)
		{
			currentOutput &= -129;
			return (currentOutput & 15) == 15;
		}

		/// <summary>
		/// Ignores bits 16, 32 and 128, then requires exactly 79, which is 64 | 15. For example,
		/// 111 (79 | 32) passes but 15 alone does not.
		/// </summary>
		internal static bool SplitAction(int currentOutput)
		{
			currentOutput &= -129;
			return (currentOutput & -49) == 79;
		}

		/// <summary>
		/// True for a bare 0, a bare 1, or any word whose low nibble is 15.
		/// </summary>
		internal static bool ResolvePartition(int currentOutput)
		{
			currentOutput &= -129;
			return SearchEditor(currentOutput) || QuoteRegistry(currentOutput) || CopyOptions(currentOutput);
		}

		internal static bool SortConfig(int currentOutput)
		{
			currentOutput &= -129;
			return (currentOutput & 32) > 0;
		}

		internal static bool BuildImage(int currentOutput)
		{
			currentOutput &= -129;
			return (currentOutput & 16) > 0;
		}

		internal static bool BatchBuildAssistant(int currentOutput)
		{
			currentOutput &= -129;
			return (currentOutput & 48) > 0;
		}

		internal static bool BuildDatabase(int currentOutput)
		{
			currentOutput &= -129;
			return (currentOutput & 64) > 0;
		}

		internal static int OrderEmulator(int currentOutput)
		{
			currentOutput &= -129;
			return currentOutput & 64;
		}

		/// <summary>
		/// Drops bits 16, 32 and 128 and keeps the rest. CloseSelection then ORs in new bits: 50
		/// with 16 becomes 2 | 16 = 18.
		/// </summary>
		internal static int ConnectDeployment(int currentOutput)
		{
			currentOutput &= -129;
			return currentOutput & -49;
		}

		internal static int BatchBuildTemplate(int currentOutput)
		{
			currentOutput &= -129;
			return currentOutput & 48;
		}

		internal static int CloseSelection(int currentOutput, int containerEnabled)
		{
			currentOutput &= -129;
			return RegistryTree.ConnectDeployment(currentOutput) | containerEnabled;
		}
	}
}
