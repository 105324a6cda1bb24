/*
 * Constants and tests for an int flags word. Every test first clears bit 128 (-129 is ~128), then
 * reads the low four bits as a command from 0 to 15 and bits 16, 32 and 64 separately. The range
 * and equality tests compare the whole remaining value, so they succeed only when no bit above the
 * low four is set: 1 and 129 both pass OpenTextFile, while 17 passes neither it nor PrintProject.
 */
namespace MivaFen.Render.Win
{
    internal class QueueEditor
    {
        internal const int previousWindow = 0;

        internal const int childManager = 1;

        internal const int firstId = 2;

        internal const int categoryToken = 3;

        internal const int activeFont = 4;

        /// <summary>
        /// 15 masks the low four bits and 240 the next four.
        /// </summary>
        internal const int versionEnabled = 15;

        internal const int nodeMap = 15;

        internal const int outputInstance = 0;

        internal const int addressInitialized = 16;

        internal const int timerEnabled = 32;

        internal const int containerAvailable = 64;

        internal const int variableEnabled = 128;

        internal const int urlMap = 240;

        /// <summary>
        /// True for 1 to 14, which includes the value OpenTextFile tests for.
        /// </summary>
        internal static bool
            PrintProject(int flags)
        {
            flags &= -129;
            return ((flags >= 1) &&
                    (flags < 15));
        }

        internal static bool AddRegistry(
            int flags)
        {
            flags &= -129;
            return ((flags >= 2) &&
                    (flags < 15));
        }

        internal static bool AttachPartition(
            int flags)
        {
            flags &= -129;
            return (flags == 0);
        }

        internal static bool OpenTextFile(
            int flags)
        {
            flags &= -129;
            return (flags == 1);
        }

        internal static bool PublishSymbol(
            int flags)
        {
            flags &= -129;
            return (flags == 2);
        }

        internal static bool RegisterSymbol(
            int flags)
        {
            flags &= -129;
            return ((flags == 3) ||
                    (flags == 4));
        }

        internal static bool ClearMenuItem(
            int flags)
        {
            flags &= -129;
            return (flags == 3);
        }

        internal static bool OrderDatabase(
            int flags)
        {
            flags &= -129;
            return (flags == 4);
        }

        internal static bool FindAspect(
            int flags)
        {
            flags &= -129;
            return ((flags & 15) == 15);
        }

        /// <summary>
        /// Bits 16 and 32 are ignored (0xFFFFFFCF clears them) and the rest must equal 79, that is
        /// 64 plus 15; 95 and 111 pass as well.
        /// </summary>
        internal static bool ResolvePartition(
            int flags)
        {
            flags &= -129;
            return ((flags &
                     unchecked((int) 0xFFFFFFCF)) == 79);
        }

        /// <summary>
        /// True for commands 0, 1 and 15; for 0 and 1 no higher bit may be set.
        /// </summary>
        internal static bool FreeAction(
            int flags)
        {
            flags &= -129;
            return (AttachPartition(
                flags) ||
                    OpenTextFile(flags) ||
                    FindAspect(flags));
        }

        internal static bool QuoteOptions(
            int flags)
        {
            flags &= -129;
            return ((flags & timerEnabled) > 0);
        }

        internal static bool RebuildBookmark(
            int flags)
        {
            flags &= -129;
            return ((flags & addressInitialized) > 0);
        }

        internal static bool BatchBuildForm(
            int flags)
        {
            flags &= -129;
            return ((flags & 48) > 0);
        }

        internal static bool CloneTreeNode(
            int flags)
        {
            flags &= -129;
            return ((flags & containerAvailable) > 0);
        }

        /// <summary>
        /// Returns 64 or 0; MethodSettings keeps this as its closing flag.
        /// </summary>
        internal static int SortOptions(
            int flags)
        {
            flags &= -129;
            return (flags & containerAvailable);
        }

        /// <summary>
        /// Returns flags without bits 16, 32 and 128.
        /// </summary>
        internal static int EditAssistant(
            int flags)
        {
            flags &= -129;
            return (flags &
                    unchecked((int) 0xFFFFFFCF));
        }

        internal static int
            UpdateDatabase(int flags)
        {
            flags &= -129;
            return (flags & 48);
        }

        /// <summary>
        /// Replaces bits 16 and 32 with value: flags 95 and value 32 give 79 | 32 = 111.
        /// </summary>
        internal static int LoadProcess(
            int flags, int value)
        {
            flags &= -129;
            return (EditAssistant(flags) |
                    value);
        }
    }
}
