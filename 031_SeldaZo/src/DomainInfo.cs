/*
 * Tests and edits an integer command code. Every method first clears bit 128 by ANDing with -129,
 * which is ~128, so a code carrying that bit behaves like the same code without it. The bool tests
 * then compare the remaining value against 0 to 4 or 15, or check the 16, 32 and 64 bits. The int
 * helpers extract or replace bits: RemoveSolution keeps 64, SelectMethod keeps the 0x30 pair,
 * AttachPartition drops it, and ClonePane swaps it for caller flags.
 */
namespace SeldaZo
{
	internal class DomainInfo
	{
		internal const int activeName = 0;

		internal const int keywordsDisposed = 1;

		internal const int filterID = 2;

		internal const int cancelCollection = 3;

		internal const int handlerCollection = 4;

		internal const int activeVariable = 15;

		internal const int lockCount = 15;

		internal const int lockID = 0;

		internal const int valuesHandle = 16;

		internal const int address = 32;

		internal const int timerSet = 64;

		internal const int queryCollection = 128;

		internal const int nameSet = 240;

		internal static bool CleanSymbol(int command)
		{
			// Example: 129 becomes 1, so CleanSymbol(129) is true, while 0 and 15 fall outside
			// 1..14 and give false.
			command &= -129;
			if (command >= 1)
			{
				return command < 15;
			}
			return false;
		}

		internal static bool SelectWindow(int command)
		{
			command &= -129;
			if (command >= 2)
			{
				return command < 15;
			}
			return false;
		}

		internal static bool CloneOptions(int command)
		{
			command &= -129;
			return command == 0;
		}

		internal static bool GenerateResource(int command)
		{
			command &= -129;
			return command == 1;
		}

		internal static bool TestEmulator(int command)
		{
			command &= -129;
			return command == 2;
		}

		internal static bool DeletePlugin(int command)
		{
			command &= -129;
			if (command != 3)
			{
				return command == 4;
			}
			return true;
		}

		internal static bool GenerateXmlFile(int command)
		{
			command &= -129;
			return command == 3;
		}

		internal static bool JoinPage(int command)
		{
			command &= -129;
			return command == 4;
		}

		internal static bool ListPane(int command)
		{
			command &= -129;
			// Only the low four bits count, so 31 and 47 match as well as 15.
			return (command & 0xF) == 15;
		}

		internal static bool ExtractForm(int command)
		{
			command &= -129;
			// -49 is ~0x30, so the 16 and 32 bits are ignored: 79, 95, 111 and 127 all match.
			return (command & -49) == 79;
		}

		internal static bool FreeTemplate(int command)
		{
			command &= -129;
			// True for 0, for 1, or for any code whose low four bits are all set.
			if (!CloneOptions(command) && !GenerateResource(command))
			{
				return ListPane(command);
			}
			return true;
		}

		internal static bool UncheckVector(int command)
		{
			command &= -129;
			return (command & address) != 0;
		}

		internal static bool ChangeNode(int command)
		{
			command &= -129;
			return (command & valuesHandle) != 0;
		}

		internal static bool DisconnectBookmark(int command)
		{
			command &= -129;
			return (command & 0x30) != 0;
		}

		internal static bool ResolvePath(int command)
		{
			command &= -129;
			return (command & timerSet) != 0;
		}

		internal static int RemoveSolution(int command)
		{
			command &= -129;
			return command & timerSet;
		}

		internal static int AttachPartition(int command)
		{
			command &= -129;
			return command & -49;
		}

		internal static int SelectMethod(int command)
		{
			command &= -129;
			return command & 0x30;
		}

		internal static int ClonePane(int command, int flags)
		{
			command &= -129;
			// The 0x30 bits are cleared before flags are ORed in: ClonePane(0x31, 0x10) gives
			// 0x11.
			return AttachPartition(command) | flags;
		}
	}
}
