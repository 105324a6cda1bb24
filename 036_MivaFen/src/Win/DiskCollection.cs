/*
 * Reads four integer arrays from a stream in a fixed order, each preceded by its own ushort count.
 * They are a plain list, a list whose count is stored one higher than its length, another plain
 * list, and a list of pairs stored flat. A zero in the second count marks the table invalid. Every
 * array is created even when reads fail, so the properties are not null after AllocateQueue.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Win
{
    internal class DiskCollection:OtfTable
    {
        private int[] valuesLength;
        private ushort messageHandle;
        private int[] rootKeywords;
        private int[] activeColor;
        private int[] nextSyncObject;
        public DiskCollection()
        {
        }
        internal int[] EnableActivity
        {
            get
            {
                return valuesLength;
            }
        }
        internal int[] ReplaceLine
        {
            get
            {
                return rootKeywords;
            }
        }
        internal int[] AttachQueue
        {
            get
            {
                return activeColor;
            }
        }
        internal int[] ListAssembly
        {
            get
            {
                return nextSyncObject;
            }
        }
        internal static DiskCollection AllocateQueue(Stream nodeDisposed)
        {
            DiskCollection table = new DiskCollection();
            ushort firstCount = OtfTable.CloneConnection(nodeDisposed, ref table.isValid);
            table.valuesLength = new int[(int)firstCount];
            OtfTable.SelectComponent(nodeDisposed, table.valuesLength, ref table.isValid);
            table.messageHandle = OtfTable.CloneConnection(nodeDisposed, ref table.isValid);
            if(table.messageHandle == 0)
            {
                table.isValid = false;
            }
            // The stored count is one more than the number of entries, so 5 gives 4 values. Zero
            // has already been flagged invalid and gives an empty array.
            table.rootKeywords = new int[table.messageHandle > 0 ? (int)(table.messageHandle - 1) : 0];
            OtfTable.SelectComponent(nodeDisposed, table.rootKeywords, ref table.isValid);
            ushort secondCount = OtfTable.CloneConnection(nodeDisposed, ref table.isValid);
            table.activeColor = new int[(int)secondCount];
            OtfTable.SelectComponent(nodeDisposed, table.activeColor, ref table.isValid);
            ushort pairCount = OtfTable.CloneConnection(nodeDisposed, ref table.isValid);
            // Two ints per pair, so 3 pairs fill 6 entries. The product fits in an int because the
            // count is at most 65535.
            table.nextSyncObject = new int[(int)(pairCount * 2)];
            OtfTable.SelectComponent(nodeDisposed, table.nextSyncObject, ref table.isValid);
            return table;
        }
    }
}
