/*
 * Decodes an int flag word. Every helper first clears bit 0x80 and then tests what remains: the
 * low four bits hold a kind value (0 to 4, or 15 with all four bits set), and 0x10, 0x20 and 0x40
 * are separate switch bits. The constants name these same values. ProcessEmulator, LoadMenu and
 * ExtractToolbar read or replace the 0x30 pair.
 */
namespace SeldaZo
{
    internal class IconDesigner
    {
        internal const int fontToken = 0x00;
        internal const int nextNode = 0x01;
        internal const int currentData = 0x02;
        internal const int parentId = 0x03;
        internal const int syncObjectCache = 0x04;
        internal const int propStoreInstance = 0x0F;
        internal const int categoryHeader = 0x0F;
        internal const int handlerCache = 0x00;
        internal const int colorDisposed = 0x10;
        internal const int filterEnabled = 0x20;
        internal const int urlPosition = 0x40;
        internal const int nameHandle = 0x80;
        internal const int currentKeywords = 0xF0;

        public IconDesigner()
        {

        }

        internal static bool ListDomain(int flags)
        {
            // Compares the whole remaining value, so any set 0x10, 0x20 or 0x40 bit pushes it to
            // 16 or more and gives false. For example, 0x81 gives true and 0x11 gives false.
            flags = flags & ~128;
            return flags >= 1 && flags < 15;
        }

        internal static bool ConnectNetwork(int flags)
        {
            flags = flags & ~128;
            return flags >= 2 && flags < 15;
        }

        /// <summary>
        /// This test and the equality tests below all fail when any of bits 0x10 to 0x40 is set.
        /// </summary>
        internal static bool UnregisterMenuItem(int flags)
        {
            flags = flags & ~128;
            return flags == 0;
        }

        internal static bool UpdateDialog(int flags)
        {
            flags = flags & ~128;
            return flags == 1;
        }

        internal static bool HideDeployment(int flags)
        {
            flags = flags & ~128;
            return flags == 2;
        }

        internal static bool QuoteOutline(int flags)
        {
            flags = flags & ~128;
            return flags == 3 || flags == 4;
        }

        internal static bool QuoteAction(int flags)
        {
            flags = flags & ~128;
            return (flags == 3);
        }

        internal static bool ReduceAssembly(int flags)
        {
            flags = flags & ~128;
            return (flags == 4);
        }

        /// <summary>
        /// Only the low four bits are checked, so 0x1F, 0x4F and 0x8F all count.
        /// </summary>
        internal static bool UncheckTextFile(int flags)
        {
            flags = flags & ~128;
            return (flags & 15) == 15;
        }

        /// <summary>
        /// The 0x30 pair is cleared as well as 0x80, so the value must be exactly 0x40 with 15 in
        /// the low bits. 0x7F passes and 0x0F does not.
        /// </summary>
        internal static bool ReplaceDirectory(int flags)
        {
            flags = (flags & ~128) & ~48;
            return flags == 0x4f;
        }

        /// <summary>
        /// True for a remaining value of exactly 0 or 1, or for any value whose low four bits are
        /// all set.
        /// </summary>
        internal static bool DisposeEditor(int flags)
        {
            flags = flags & ~128;
            if ((UnregisterMenuItem(flags) || UpdateDialog(flags)) || UncheckTextFile(flags))
            {
                return true;
            }
            return false;
        }

        internal static bool EditForm(int flags)
        {
            flags = flags & ~128;
            return (flags & 0x20) != 0;
        }

        internal static bool ToggleFunction(int flags)
        {
            flags = flags & ~128;
            return (flags & 16) != 0;
        }

        internal static bool QuoteProcess(int flags)
        {
            flags = flags & ~128;
            return (flags & 48) != 0;
        }

        internal static bool JoinQueue(int flags)
        {
            flags = flags & ~128;
            return (flags & 64) != 0;
        }

        /// <summary>
        /// Returns 64 or 0 rather than a bool.
        /// </summary>
        internal static int InsertFunction(int flags)
        {
            flags = flags & ~128;
            return flags & 64;
        }

        /// <summary>
        /// Keeps every bit except 0x80 and the 0x30 pair.
        /// </summary>
        internal static int ProcessEmulator(int flags)
        {
            flags = flags & ~128;
            return flags & ~48;
        }

        internal static int LoadMenu(int flags)
        {
            flags = flags & ~128;
            return flags & 48;
        }

        /// <summary>
        /// Swaps the 0x30 pair for value. For example, flags 0x93 with value 0x20 become 0x03 and
        /// then 0x23. value is ORed in unmasked, so it can set other bits too.
        /// </summary>
        internal static int ExtractToolbar(int flags, int value)
        {
            flags = flags & ~128;
            return ProcessEmulator(flags) | value;
        }
    }
}
