/*
 * Mutable record of an id, an origin pair, a scale, a gap, a short flags value and a kind byte,
 * each exposed through a same-typed property.
 */
namespace MivaFen.Win
{
    internal class MethodCollection
    {
        private int id;
        private int originX;
        private int originY;
        private int scale;
        private int gap;
        private short flags;
        private byte kind;

        public MethodCollection()
        { }

        internal int FindTemplate
        {
            get { return id; }
            set { id = value; }
        }

        internal int SelectDisk
        {
            // ViewTable.BatchBuildDatabase sums this originX value across its items.
            get { return originX; }
            set { originX = value; }
        }

        internal int FindComponent
        {
            get { return originY; }
            set { originY = value; }
        }

        internal int ReduceGroup
        {
            get { return scale; }
            set { scale = value; }
        }

        internal int BatchBuildDatabase
        {
            get { return gap; }
            set { gap = value; }
        }

        internal short OpenRegistry
        {
            get { return flags; }
            set { flags = value; }
        }

        internal byte DisconnectFile
        {
            get { return kind; }
            set { kind = value; }
        }

        /// <summary>
        /// Zeroes every field except id, so an entry with id 7 still has id 7 after the reset.
        /// </summary>
        internal void AllocatePartition()
        {
            originX = 0;
            originY = 0;
            scale = 0;
            gap = 0;
            flags = 0;
            kind = 0;
        }

        public override string ToString()
        {
            // Only scale, gap and the origin pair are printed; id, flags and kind are left out.
            return string.Format("Scale: {0} Gap: {1} OrX: {2} OrY:{3}", scale, gap, originX, originY);
        }
    }
}
