/*
 * Tests and edits integer point types whose low four bits give a kind and whose bits 16, 32 and 64
 * act as flags; every method first clears bit 128, so that bit never changes a result.
 */
namespace MivaFen.Render.Uwp
{
	internal class PackageEditor
	{
		internal const int dataHeader = 0;
		internal const int wrapperSet = 1;
		internal const int variableHandle = 2;
		internal const int firstLine = 3;
		internal const int keywordsHeader = 4;
		internal const int filterSet = 15;
		internal const int lineInstance = 15;
		internal const int propStoreHeader = 0;
		internal const int wrapper = 16;
		internal const int keywordsInitialized = 32;
		internal const int syncObjectList = 64;
		internal const int sessionHeader = 128;
		internal const int sessionList = 240;

		internal static bool SplitWindow(int type)
		{
			type = type & (~128);
			// Kinds 1 to 14 pass, while 0 and 15 do not.
			return (type >= 1) && (type < 15);
		}

		internal static bool BuildTreeNode(int type)
		{
			type = type & (~128);
			return (type >= 2) && (type < 15);
		}

		internal static bool HideTreeNode(int type)
		{
			type = type & (~128);
			return type == 0;
		}

		internal static bool ReduceStore(int type)
		{
			type = type & (~128);
			return type == 1;
		}

		internal static bool CopyToolbox(int type)
		{
			type = type & (~128);
			return type == 2;
		}

		internal static bool FindActivator(int type)
		{
			type = type & (~128);
			return (type == 3) || (type == 4);
		}

		internal static bool Uncheck(int type)
		{
			type = type & (~128);
			return type == 3;
		}

		internal static bool AllocateComponent(int type)
		{
			type = type & (~128);
			return type == 4;
		}

		internal static bool PublishTeltanex(int type)
		{
			type = type & (~128);
			// True whenever all four low bits are set, whatever the flag bits.
			return (type & 15) == 15;
		}

		internal static bool ShowAspect(int type)
		{
			type = type & (~128);
			// 79 is 64 plus 15, and masking off 16 and 32 lets either of them be set, so 79, 95,
			// 111 and 127 all match.
			return (type & (~48)) == 79;
		}

		internal static bool ExtractNetwork(int type)
		{
			type = type & (~128);
			return HideTreeNode(type) || ReduceStore(type) || PublishTeltanex(type);
		}

		internal static bool AddMenu(int type)
		{
			type = type & (~128);
			return (type & 32) != 0;
		}

		internal static bool ConnectView(int type)
		{
			type = type & (~128);
			return (type & 16) != 0;
		}

		internal static bool AllocateWindow(int type)
		{
			type = type & (~128);
			return (type & (32 + 16)) != 0;
		}

		internal static bool SortMemory(int type)
		{
			type = type & (~128);
			return (type & 64) != 0;
		}

		internal static int ReduceMethod(int type)
		{
			type = type & (~128);
			return type & (64);
		}

		internal static int ExitConfig(int type)
		{
			type = type & (~128);
			// ~16 - 32 equals ~48 (-17 - 32 = -49), so this clears flags 16 and 32 and keeps the
			// rest.
			return type & (~16 - 32);
		}

		internal static int ReplaceConnection(int type)
		{
			type = type & (~128);
			return type & (16 + 32);
		}

		internal static int SortSelection(int type, int flags)
		{
			type = type & (~128);
			// Replaces flags 16 and 32 with flags: type 50 with flags 16 gives 2 | 16 = 18.
			return ExitConfig(type) | flags;
		}
	}
}
