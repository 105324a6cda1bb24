/*
 * Decodes integers packed as bit fields. The low four bits (mask 15) hold a kind: 0 through 4, or
 * 15. Bits 16, 32 and 64 are flags. Each method first clears bit 128, so a value with 128 set
 * tests the same as one without it.
 */
namespace MivaFen.Render.Win
{
    internal class DialogSite
    {
        internal const int queryEnabled = 0;

        internal const int optionsInitialized = 1;

        internal const int windowHandle = 2;

        internal const int lockLength = 3;

        internal const int filterAvailable = 4;

        internal const int generatorToken = 15;

        internal const int nodePosition = 15;

        internal const int filterMap = 0;

        internal const int previousManager = 16;

        internal const int parentVariable = 32;

        internal const int addressToken = 64;

        internal const int handler = 128;

        internal const int messageCollection = 0xF0;

        /// <summary>
        /// With no flag bits set, this is true for kinds 1 through 14: 129 becomes 1 and passes,
        /// while 0 and 15 fail.
        /// </summary>
        internal static bool SplitDockingPane(int value)
        {
            value = value & ~handler;
            return value >= 1 && value < nodePosition;
        }

        internal static bool CloneNetwork(int value)
        {
            value = value & ~handler;
            return value >= 2 && value < nodePosition;
        }

        internal static bool NavigateConfig(int value)
        {
            value = value & ~handler;
            return value == filterMap;
        }

        internal static bool SplitDomain(int value)
        {
            value = value & ~handler;
            return value == optionsInitialized;
        }

        internal static bool DisposeDisk(int value)
        {
            value = value & ~handler;
            return value == windowHandle;
        }

        internal static bool BatchBuildServer(int value)
        {
            value = value & ~handler;
            return value == lockLength || value == filterAvailable;
        }

        internal static bool RebuildImage(int value)
        {
            value = value & ~handler;
            return value == lockLength;
        }

        internal static bool JoinPath(int value)
        {
            value = value & ~handler;
            return value == filterAvailable;
        }

        /// <summary>
        /// True only when all four low bits are set. Bits above them do not change the result.
        /// </summary>
        internal static bool UpdatePath(int value)
        {
            value = value & ~handler;
            return ((value) & nodePosition) == nodePosition;
        }

        /// <summary>
        /// Clears flags 16 and 32, then requires exactly 79, which is 64 | 15: flag 64 plus kind
        /// 15.
        /// </summary>
        internal static bool CleanReference(int value)
        {
            value = value & ~handler;
            return ((value) & ~(previousManager | parentVariable)) == 79;
        }

        /// <summary>
        /// NavigateConfig and SplitDomain compare the whole remaining value, so once any flag bit
        /// is set, only the UpdatePath test can succeed.
        /// </summary>
        internal static bool SplitBookmark(int value)
        {
            value = value & ~handler;

            if (!NavigateConfig(value) && !SplitDomain(value))
            {
                return UpdatePath(value);
            }

            return true;
        }

        internal static bool CloseProcess(int value)
        {
            value = value & ~handler;
            return ((value) & parentVariable) != 0;
        }

        internal static bool ReplaceSymbol(int value)
        {
            value = value & ~handler;
            return ((value) & previousManager) != 0;
        }

        internal static bool ProcessWindow(int value)
        {
            value = value & ~handler;
            return ((value) & (previousManager | parentVariable)) != 0;
        }

        internal static bool ResolveXmlFile(int value)
        {
            value = value & ~handler;
            return ((value) & addressToken) != 0;
        }

        /// <summary>
        /// Returns 64 or 0 rather than a bool.
        /// </summary>
        internal static int FindOutline(int value)
        {
            value = value & ~handler;
            return (value) & addressToken;
        }

        /// <summary>
        /// Keeps flag 64 and the kind but drops 16 and 32. For example, 0xF1 clears to 113, and
        /// removing 48 leaves 65.
        /// </summary>
        internal static int UpdateConnection(int value)
        {
            value = value & ~handler;
            return (value) & ~(previousManager | parentVariable);
        }

        internal static int OrderXmlFile(int value)
        {
            value = value & ~handler;
            return (value) & (previousManager | parentVariable);
        }

        /// <summary>
        /// Replaces flags 16 and 32 with the given flags. For example, value 50 (32|16|2) with
        /// flags 16 gives 2 | 16 = 18. Bits in flags are not masked.
        /// </summary>
        internal static int AddPane(int value, int flags)
        {
            value = value & ~handler;
            return UpdateConnection(value) | flags;
        }
    }
}
