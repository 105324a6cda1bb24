/*
 * Static tests and bit operations on integer path commands. Every method first clears bit 128
 * (command & -129), so vertices the curve flattener flags with 128 classify like plain ones. The
 * low four bits hold the command code, and bits 16, 32 and 64 act as flags.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class BitmapStream
	{
		internal const int		fontHeader		= 0;
		internal const int		reasonPosition	= 1;
		internal const int		messageToken	= 2;
		internal const int		outputHeader	= 3;
 		internal const int		dataList		= 4;
		internal const int		nodeCollection	= 15;
		internal const int		variableList	= 15;
		internal const int		valuesList		= 0;
		internal const int		childSession	= 16;
		internal const int		categoryEnabled	= 32;
		internal const int		colorEnabled	= 64;
		internal const int		childData		= 128;
		internal const int		activeFilter	= 240;

		public BitmapStream ()
		{
		}

		/// <summary>
		/// True for codes 1 through 14: 130 becomes 2 and passes, while 0 and 15 fail.
		/// </summary>
		internal static bool ExitDomain(int command)
		{
			command &= -129;
			return command >= 1 && command < 15;
		}

		internal static bool PublishBookmark(int command)
		{
			command &= -129;
			return command >= 2 && command < 15;
		}

		/// <summary>
		/// Zero is the end-of-output value that the iteration loops test for.
		/// </summary>
		internal static bool ViewTreeNode(int command)
		{
			command &= -129;
			return command == 0;
		}

		internal static bool OpenDisk(int command)
		{
			command &= -129;
			return command == 1;
		}

		internal static bool DisableNetwork(int command)
		{
			command &= -129;
			return command == 2;
		}

		internal static bool CleanOptions(int command)
		{
			command &= -129;
			return command == 3 || command == 4;
		}

		internal static bool CleanEditor(int command)
		{
			command &= -129;
			return command == 3;
		}

		internal static bool FindVector(int command)
		{
			command &= -129;
			return command == 4;
		}

		/// <summary>
		/// True for any command whose low four bits are all set, such as 15 or 79.
		/// </summary>
		internal static bool TestPath(int command)
		{
			command &= -129;
			return (command & 15) == 15;
		}

		/// <summary>
		/// Bits 16 and 32 are ignored, so this is true for 79 (15 with bit 64) and for 79 with
		/// either or both of those bits added.
		/// </summary>
		internal static bool EditStub(int command)
		{
			command &= -129;
			return (command & -49) == 79;
		}

		internal static bool LoadAssembly(int command)
		{
			command &= -129;
			return BitmapStream.ViewTreeNode(command) || BitmapStream.OpenDisk(command) || BitmapStream.TestPath(command);
		}

		internal static bool ClearDatabase(int command)
		{
			command &= -129;
			return (command & BitmapStream.categoryEnabled) != 0;
		}

		internal static bool ClonePage(int command)
		{
			command &= -129;
			return (command & BitmapStream.childSession) != 0;
		}

		internal static bool SplitOptions(int command)
		{
			command &= -129;
			return (command & 48) != 0;
		}

		internal static bool UpdateContext(int command)
		{
			command &= -129;
			return (command & BitmapStream.colorEnabled) != 0;
		}

		/// <summary>
		/// Returns 64 or 0; ActivatorScope stores the result as its closed flag.
		/// </summary>
		internal static int ExtractStore(int command)
		{
			command &= -129;
			return command & BitmapStream.colorEnabled;
		}

		internal static int SearchMenu(int command)
		{
			command &= -129;
			return command & -49;
		}

		internal static int ProcessImage(int command)
		{
			command &= -129;
			return command & 48;
		}

		/// <summary>
		/// Replaces bits 16 and 32 of command with flags and keeps the other bits. Example: command
		/// 63 with flags 16 gives 15 | 16 = 31.
		/// </summary>
		internal static int SortComponent(int command, int flags)
		{
			command &= -129;
			return BitmapStream.SearchMenu(command) | flags;
		}
	}
}
