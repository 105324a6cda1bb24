/*
 * Constants and static tests for an int path command. Its low four bits hold a kind (0 to 4, or 15
 * when all four bits are set), bits 16 and 32 form one flag pair, and bit 64 is a further flag.
 * Every method clears bit 128 first, so that bit never affects a result.
 */
namespace SeldaZo
{
	internal class DatabaseLayout
	{
		internal const int queryToken = 0;

		internal const int dataInitialized = 1;

		internal const int currentNames = 2;

		internal const int nextTimer = 3;

		internal const int activeValues = 4;

		internal const int parentNames = 15;

		internal const int queryCount = 15;

		internal const int managerEnabled = 0;

		internal const int filterLength = 16;

		internal const int handlerMap = 32;

		internal const int lastSession = 64;

		internal const int rootOptions = 128;

		internal const int rootOutput = 240;

		public DatabaseLayout()
		{
		}

		/// <summary>
		/// True for kinds 1 through 14. Any of bits 16, 32 or 64 pushes the value to 15 or more, so
		/// flagged commands fail, e.g. 1|16 = 17.
		/// </summary>
		internal static bool ListPath(int command)
		{
			command &= -129;
			return command >= 1 && command < 15;
		}

		internal static bool InsertMenuItem(int command)
		{
			command &= -129;
			return command >= 2 && command < 15;
		}

		internal static bool ConnectFile(int command)
		{
			command &= -129;
			return command == 0;
		}

		internal static bool DisconnectAspect(int command)
		{
			command &= -129;
			return command == 1;
		}

		internal static bool AttachQueue(int command)
		{
			command &= -129;
			return command == 2;
		}

		internal static bool EditAssistant(int command)
		{
			command &= -129;
			return command == 3 || command == 4;
		}

		internal static bool RegisterPackage(int command)
		{
			command &= -129;
			return command == 3;
		}

		internal static bool NavigateIcon(int command)
		{
			command &= -129;
			return command == 4;
		}

		/// <summary>
		/// Only the low four bits are tested, so 15, 31 and 79 all pass.
		/// </summary>
		internal static bool RemoveDevice(int command)
		{
			command &= -129;
			return (command & 15) == 15;
		}

		/// <summary>
		/// Bits 16 and 32 are ignored and the rest must equal 79, which is 64 plus 15. So 79|32
		/// passes, but 15 alone does not.
		/// </summary>
		internal static bool OpenCommand(int command)
		{
			command &= -129;
			return (command & -49) == 79;
		}

		/// <summary>
		/// True for kind 0, kind 1, or any value whose low four bits are all set.
		/// </summary>
		internal static bool OpenDockingPane(int command)
		{
			command &= -129;
			if (!ConnectFile(command))
			{
				if (!DisconnectAspect(command))
				{
					return RemoveDevice(command);
				}
			}
			return true;
		}

		internal static bool ReduceMenuItem(int command)
		{
			command &= -129;
			return (command & 32) != 0;
		}

		internal static bool DisposeServer(int command)
		{
			command &= -129;
			return (command & 16) != 0;
		}

		internal static bool TestFunction(int command)
		{
			command &= -129;
			return (command & 48) != 0;
		}

		internal static bool HideEditor(int command)
		{
			command &= -129;
			return (command & 64) != 0;
		}

		internal static int BatchBuildIcon(int command)
		{
			command &= -129;
			return command & 64;
		}

		/// <summary>
		/// Drops bits 16 and 32 and keeps the kind and bit 64. HideReference uses this to swap in
		/// new flags.
		/// </summary>
		internal static int BuildPage(int command)
		{
			command &= -129;
			return command & -49;
		}

		internal static int ReplaceDatabase(int command)
		{
			command &= -129;
			return command & 48;
		}

		internal static int HideReference(int command, int flags)
		{
			command &= -129;
			return BuildPage(command) | flags;
		}
	}
}
