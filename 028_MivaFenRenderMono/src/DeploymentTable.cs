/*
 * Decodes an integer flag word with static predicates and helpers. The low four bits hold a kind
 * value. Bits 16, 32 and 64 are separate flags. Bit 128 is cleared by every helper before it tests
 * anything, so it never affects a result. Callers combine the predicates, as PrintStream does, or
 * rebuild a word with InsertTemplate.
 */
namespace MivaFen.Render.Mono
{
    internal class DeploymentTable
    {
        internal const int dataSet = 0;

        internal const int nextData = 1;

        internal const int propStoreInitialized = 2;

        internal const int windowList = 3;
        internal const int variableList = 4;
        /// <summary>
        /// messagePosition and node both equal 15, a mask over the four low bits.
        /// </summary>
        internal const int messagePosition = 15;
        internal const int node = 15;
        internal const int captionMap = 0;
        internal const int keywordsMap = 1 << 4;
        internal const int nodeCollection = 1 << 5;
        internal const int logInitialized = 1 << 6;
        internal const int idSet = 1 << 7;
        /// <summary>
        /// Subtraction binds tighter than shift: (16 - 1) &lt;&lt; 4 = 240, covering bits 16
        /// through 128.
        /// </summary>
        internal const int currentLock = keywordsMap - 1 << 4;

        /// <summary>
        /// Range check on the whole word: 0x81 becomes 1 and passes, but 0x11 is 17 and fails,
        /// because any of bits 16, 32 or 64 lifts the value past 15.
        /// </summary>
        internal static bool DetachConfig(int flags)
        {
            flags &= ~idSet;
            return flags >= nextData && flags < node;
        }

        internal static bool SearchAspect(int flags)
        {
            flags &= ~idSet;
            return flags >= propStoreInitialized && flags < node;
        }

        internal static bool ReplaceClient(int flags)
        {
            flags &= ~idSet;
            return flags == captionMap;
        }

        internal static bool InsertAssistant(int flags)
        {
            flags &= ~idSet;
            return flags == nextData;
        }

        internal static bool SelectPackage(int flags)
        {
            flags &= ~idSet;
            return flags == propStoreInitialized;
        }

        internal static bool SearchDialog(int flags)
        {
            flags &= ~idSet;
            return flags == windowList || flags == variableList;
        }

        internal static bool ChangeDirectory(int flags)
        {
            flags &= ~idSet;
            return flags == windowList;
        }

        internal static bool DisableDialog(int flags)
        {
            flags &= ~idSet;
            return flags == variableList;
        }

        /// <summary>
        /// True only when all four low bits are set, whatever the bits above them.
        /// </summary>
        internal static bool JoinGroup(int flags)
        {
            flags &= ~idSet;
            return (flags & node) == node;
        }

        /// <summary>
        /// Bits 16 and 32 are ignored; the rest must be exactly 64 | 15 = 79, so 0x6F (111) passes
        /// and 0x4E fails.
        /// </summary>
        internal static bool IncreasePlugin(int flags)
        {
            flags &= ~idSet;
            return (flags & ~(nodeCollection | keywordsMap)) == (logInitialized | node);
        }

        /// <summary>
        /// True for kind 0 or 1 with no upper flags, or for any word whose low nibble is 15.
        /// </summary>
        internal static bool PrintStream(int flags)
        {
            flags &= ~idSet;
            return ReplaceClient(flags) || InsertAssistant(flags) || JoinGroup(flags);
        }

        internal static bool EnableSymbol(int flags)
        {
            flags &= ~idSet;
            return (flags & nodeCollection) != 0;
        }

        internal static bool HideActivator(int flags)
        {
            flags &= ~idSet;
            return (flags & keywordsMap) != 0;
        }

        internal static bool InsertMenu(int flags)
        {
            flags &= ~idSet;
            return (flags & (nodeCollection | keywordsMap)) != 0;
        }

        internal static bool SplitAspect(int flags)
        {
            flags &= ~idSet;
            return (flags & logInitialized) != 0;
        }

        /// <summary>
        /// Returns 64 or 0, not a bool.
        /// </summary>
        internal static int RegisterMenuItem(int flags)
        {
            flags &= ~idSet;
            return (flags & logInitialized);
        }

        /// <summary>
        /// Strips bits 16, 32 and 128, for example 0xBF gives 0x0F | 0x40 = 0x4F.
        /// </summary>
        internal static int CopyMenu(int flags)
        {
            flags &= ~idSet;
            return flags & ~(nodeCollection | keywordsMap);
        }

        internal static int EditFile(int flags)
        {
            flags &= ~idSet;
            return flags & (nodeCollection | keywordsMap);
        }

        /// <summary>
        /// Replaces bits 16 and 32 with the caller's bits: InsertTemplate(0x34, 0x10) gives 0x14.
        /// </summary>
        internal static int InsertTemplate(int flags, int bits)
        {
            flags &= ~idSet;
            return CopyMenu(flags) | bits;
        }
    }
}
