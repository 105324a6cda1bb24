/*
 * Holds the header that every lookup shares: a type, a flag set, a list of subtable offsets, and
 * an extra value that is present only when a given flag bit is set. ViewStore fills these fields
 * from the stream, so a subclass can use them before reading its subtables. GenerateMethod packs
 * the flags and that extra value into one integer. ToggleMemory and EnableTreeNode must be
 * overridden, because the base versions throw.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    /// <summary>
    /// Base class for lookup table.
    /// </summary>
    internal class MenuContext : OtfTable
    {
        protected ushort nodeEnabled;
        protected QueueHelper propStoreMap;
        protected ushort nextName;
        protected ushort[] categoryCount;
        protected ushort idHeader;

        internal MenuContext() { }

        internal ushort ListPartition { get { return this.nodeEnabled; } set { this.nodeEnabled = value; } }
        internal QueueHelper ReduceDrive { get { return this.propStoreMap; } set { this.propStoreMap = value; } }
        internal ushort BuildPlugin { get { return this.nextName; } set { this.nextName = value; } }
        internal ushort[] CloseControl { get { return this.categoryCount; } set { this.categoryCount = value; } }
        internal ushort DisposeBookmark { get { return this.idHeader; } set { this.idHeader = value; } }

        internal int GenerateMethod()
        {
            int flag = (int)this.propStoreMap;
            if ((this.propStoreMap & QueueHelper.handlerHandle) == QueueHelper.handlerHandle)
            {
                // Example: with idHeader 3 and flags F that include the bit, the result is (3 <<
                // 16) | F, that is, 196608 plus F. Without the bit, the upper 16 bits stay zero.
                flag = this.idHeader << 16 | flag;
            }

            return flag;
        }

        internal virtual bool ToggleMemory()
        {
            throw new System.NotImplementedException();
        }

        internal virtual bool EnableTreeNode(int chars)
        {
            throw new System.NotImplementedException();
        }

        internal static void ViewStore(MenuContext table, Stream buffer)
        {
            // The reads follow the layout in order: type, flags, count, offsets, then the
            // conditional value.
            table.nodeEnabled = OtfTable.DetachMethod(buffer, ref table.isValid);

            table.propStoreMap = (QueueHelper)OtfTable.DetachMethod(buffer, ref table.isValid);
            table.nextName = OtfTable.DetachMethod(buffer, ref table.isValid);
            // The count read just before this sizes the offsets array; a count of 0 gives an empty
            // array.
            table.categoryCount = new ushort[table.nextName];
            OtfTable.ReduceImage(buffer, table.categoryCount, ref table.isValid);

            // Read only when the flag bit is set, so where the stream ends up after this call
            // depends on the flags.
            if ((table.ReduceDrive & QueueHelper.handlerHandle) == QueueHelper.handlerHandle)
                table.idHeader = OtfTable.DetachMethod(buffer, ref table.isValid);
        }
    }
}
