/*
 * Parses a fixed CBLC-tagged block of eight one-byte values and exposes them through read-only
 * properties. ConditionSerializer reads one right after its step value, and TextFileSettings reads
 * one before a data block.
 */
namespace MivaFen.Win
{
    using System.IO;
    using MivaFen.Graphics.Fonts.Otf;

    internal class PaneStack : OtfTable
    {

        private byte dataHeader;
        private byte urlHeader;
        private sbyte childKeywords;
        private sbyte previousContainer;
        private byte syncObjectCollection;
        private sbyte userDataPosition;
        private sbyte queryList;
        private byte addressInstance;
        
        internal PaneStack()
        {
            tag = (int)OtfTableTag.CBLC;
        }

        /// <summary>
        /// AddSelection and RemoveNode share their names with SymbolDictionary's first two
        /// properties, and both are likewise taken from the first two unsigned bytes.
        /// </summary>
        internal byte AddSelection
        {
            get { return this.dataHeader; }
        }

        internal byte RemoveNode
        {
            get { return this.urlHeader; }
        }

        internal sbyte CloseConfig
        {
            get { return this.childKeywords; }
        }

        internal sbyte ToggleNetwork
        {
            get { return this.previousContainer; }
        }

        internal byte DisableStub
        {
            get { return this.syncObjectCollection; }
        }

        internal sbyte ListAssembly
        {
            get { return this.userDataPosition; }
        }

        internal sbyte HideMemory
        {
            get { return this.queryList; }
        }

        internal byte DeleteStore
        {
            get { return this.addressInstance; }
        }

        internal static PaneStack CheckDialog(Stream value, uint length)
        {
            long startPosition = value.Position;
            PaneStack value1 = new PaneStack();

            if (length > 0)
            {
                // The callers shown pass length 0, which skips this check.
                value1.IsValid = ((startPosition + length) <= value.Length);
            }

            // The first, second, fifth and eighth values stay unsigned (0–255). The third, fourth,
            // sixth and seventh are cast to sbyte, so 200 reads back as -56. Swapping any two
            // lines would shift every later field.
            value1.dataHeader = OtfTable.HideMenu(value, ref value1.isValid);
            value1.urlHeader = OtfTable.HideMenu(value, ref value1.isValid);
            value1.childKeywords = (sbyte)OtfTable.HideMenu(value, ref value1.isValid);
            value1.previousContainer = (sbyte)OtfTable.HideMenu(value, ref value1.isValid);
            value1.syncObjectCollection = OtfTable.HideMenu(value, ref value1.isValid);
            value1.userDataPosition = (sbyte)OtfTable.HideMenu(value, ref value1.isValid);
            value1.queryList = (sbyte)OtfTable.HideMenu(value, ref value1.isValid);
            value1.addressInstance = OtfTable.HideMenu(value, ref value1.isValid);
            return value1;
        }
    }
}
