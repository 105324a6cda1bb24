/*
 * Classifies integer command codes. Every test first clears bit 128 and then checks either the
 * value in the low bits or the flag bits 16, 32 and 64. A few helpers extract those flag bits or
 * replace them. The constants hold the same values that the methods use as literals, such as 15
 * for the low four bits and 240 for the four high flag bits.
 */
namespace MivaFen.Render.Win
{
    internal class DomainList
    {
        internal const int windowInstance = 0;
        internal const int caption = 1;
        internal const int previousKeywords = 2;
        internal const int sessionInstance = 3;
        internal const int captionCollection = 4;
        internal const int childName = 15;
        internal const int lineInstance = 15;
        internal const int parentMessage = 0;
        internal const int categoryID = 16;
        internal const int lastNode = 32;
        internal const int managerCache = 64;
        internal const int managerLength = 128;
        internal const int firstPropStore = 240;

        /// <summary>
        /// True for 1 through 14 once bit 128 is cleared. 15 is excluded, so 129 passes and 143
        /// does not.
        /// </summary>
        internal static bool RemoveMethod(int command)
        {
            command &= -129;
            return command >= 1 && command < 15;
        }

        internal static bool ResolveMenu(int command)
        {
            command &= -129;
            return command >= 2 && command < 15;
        }

        internal static bool ToggleNetwork(int command)
        {
            command &= -129;
            return command == 0;
        }

        internal static bool TestTeltanex(int command)
        {
            command &= -129;
            return command == 1;
        }

        internal static bool CopyComponent(int command)
        {
            command &= -129;
            return command == 2;
        }

        internal static bool ReduceAssistant(int command)
        {
            command &= -129;
            return command == 3 || command == 4;
        }

        internal static bool RebuildNetwork(int command)
        {
            command &= -129;
            return command == 3;
        }

        internal static bool SearchVector(int command)
        {
            command &= -129;
            return command == 4;
        }

        /// <summary>
        /// Checks only that the low four bits are all set, so 15, 31 and 79 all pass whatever the
        /// higher bits hold.
        /// </summary>
        internal static bool FindRegistry(int command)
        {
            command &= -129;
            return (command & 15) == 15;
        }

        /// <summary>
        /// Ignores bits 16 and 32, then requires exactly 79, which is bit 64 plus all four low
        /// bits. So 127 masks to 79 and passes, while 15 stays 15 and fails.
        /// </summary>
        internal static bool ToggleMethod(int command)
        {
            command &= -129;
            return (command & -49) == 79;
        }

        internal static bool UnregisterWindow(int command)
        {
            command &= -129;
            // True for 0, 1, or any value whose low four bits are all set.
            return DomainList.ToggleNetwork(command) || DomainList.TestTeltanex(command) || DomainList.FindRegistry(command);
        }

        internal static bool UpdateAddin(int command)
        {
            command &= -129;
            return (command & 32) != 0;
        }

        internal static bool FindMenu(int command)
        {
            command &= -129;
            return (command & 16) != 0;
        }

        internal static bool IncreaseDockingPane(int command)
        {
            command &= -129;
            return (command & 48) != 0;
        }

        internal static bool CloneToolbar(int command)
        {
            command &= -129;
            return (command & 64) != 0;
        }

        internal static int OrderGroup(int command)
        {
            command &= -129;
            return command & 64;
        }

        internal static int BuildProcess(int command)
        {
            command &= -129;
            return command & -49;
        }

        internal static int FormatDialog(int command)
        {
            command &= -129;
            return command & 48;
        }

        /// <summary>
        /// Clears bits 16 and 32 and ORs in flags, which are not masked: command 63 with flags 16
        /// gives 15 | 16 = 31.
        /// </summary>
        internal static int BatchBuildFile(int command, int flags)
        {
            command &= -129;
            return DomainList.BuildProcess(command) | flags;
        }
    }
}
