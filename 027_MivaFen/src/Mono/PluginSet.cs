/*
 * Reads a palette table and looks up color records in it. The header gives the size of the
 * per-palette start index array, the color record count and the byte offset of the records;
 * RegisterBitmap fills the start indices right after the header, then a seek reaches the records.
 * The offset is added to the stream position at entry, so the stream must start at the table.
 * ShowQueue then adds a palette's start index to an entry number.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
    internal class PluginSet : OtfTable
    {
        // Fields.
        private ushort nodeAvailable;
        private ushort idCollection;
        private uint[] keywordsInitialized;
        private ushort[] firstManager;

        // The constructor.
        internal PluginSet()
            : base()
        {
            tag = 0x4350414C;
        }

        // Gets the color records.
        internal uint[] BatchBuildEditor
        {
            get
            {
                return keywordsInitialized;
            }
        }

        // Method reads table from file.
        internal static PluginSet AllocateMenu(Stream syncObjectHandle, uint firstNode)
        {
            long startPosition = syncObjectHandle.Position;
            PluginSet locaTable = new PluginSet();
            if (firstNode > 0)
            {
                locaTable.IsValid = startPosition + firstNode <= syncObjectHandle.Length;
            }
            locaTable.nodeAvailable = JoinImage(syncObjectHandle, ref locaTable.isValid);
            locaTable.idCollection = JoinImage(syncObjectHandle, ref locaTable.isValid);
            // indexTo sizes firstManager, which RegisterBitmap fills after the 32-bit offset.
            ushort indexTo = JoinImage(syncObjectHandle, ref locaTable.isValid);
            locaTable.firstManager = new ushort[indexTo];
            // subtableOffsets sizes keywordsInitialized, the color records filled by SplitEditor.
            ushort subtableOffsets = JoinImage(syncObjectHandle, ref locaTable.isValid);
            locaTable.keywordsInitialized = new uint[subtableOffsets];
            uint screenWidth = DisableControl(syncObjectHandle, ref locaTable.isValid);
            RegisterBitmap(syncObjectHandle, locaTable.firstManager, ref locaTable.isValid);
            // screenWidth counts from startPosition; e.g. start 2000 and offset 40 move to 2040
            // before the records are read.
            syncObjectHandle.Seek(startPosition + screenWidth, SeekOrigin.Begin);
            SplitEditor(syncObjectHandle, locaTable.keywordsInitialized, ref locaTable.isValid);
            return locaTable;
        }

        // Method returns the color record for a palette and entry.
        internal uint ShowQueue(int syncObjectHandle, int firstNode)
        {
            // The palette's start index plus the entry number picks the record; e.g.
            // firstManager[1] = 16 and entry 3 read keywordsInitialized[19]. An index outside
            // either array throws IndexOutOfRangeException.
            int index = firstManager[syncObjectHandle] + firstNode;
            return keywordsInitialized[index];
        }
    }
}
