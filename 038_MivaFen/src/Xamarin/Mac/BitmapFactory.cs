/*
 * Builds a lookup of 3-value records from the TextFileSet region at namesInitialized, and does it
 * once, in the constructor. The region starts with a 16-bit record count, followed by that many
 * 6-byte records of three 16-bit values. Each record is stored under its first value. Lookups then
 * return the second or third value for a given first value, or find the first value whose third
 * value matches.
 */
using System.Collections;
using System.Collections.Generic;
namespace MivaFen.Xamarin.Mac
{
    internal sealed class BitmapFactory : LineCollection
    {
        private int MemberCompact;
        static BitmapFactory()
        {
            LineCollection.lineCount = 1667523942;
        }
        /// <summary>
        /// Maps a boxed first value to its int[3] record, and a later record with the same first
        /// value replaces the earlier one.
        /// </summary>
        private readonly Dictionary<object, object> ListHelper = new Dictionary<object, object>();
        internal BitmapFactory(TextFileSet ListHelper, int MemberCompact) : base(ListHelper, MemberCompact)
        {
            ActiveTree();
        }
        internal int ToggleTreeNode
        {
            get
            {
                return MemberCompact;
            }
            private set
            {
                MemberCompact = value;
            }
        }
        /// <summary>
        /// Scans all records in dictionary order, returning the first value of the first record
        /// whose third value equals the argument. If no record matches, the argument is returned
        /// unchanged.
        /// </summary>
        internal int SplitToolbar(int ListHelper)
        {
            IEnumerator keyEnumerator = this.ListHelper.Keys.GetEnumerator();
            while (keyEnumerator.MoveNext())
            {
                int[] entry = (int[])this.ListHelper[keyEnumerator.Current];
                if (ListHelper == ListVector(entry))
                {
                    return SplitToolbar(entry);
                }
            }
            return ListHelper;
        }
        /// <summary>
        /// Returns the second value of the record keyed by the argument. A missing key throws
        /// KeyNotFoundException from the dictionary indexer, and ListVector(int) behaves the same
        /// way for the third value.
        /// </summary>
        internal int AddDockingPane(int ListHelper)
        {
            return AddDockingPane((int[])this.ListHelper[ListHelper]);
        }
        internal int ListVector(int ListHelper)
        {
            return ListVector((int[])this.ListHelper[ListHelper]);
        }
        private void ActiveTree()
        {
            byte[] buffer = new byte[8];
            firstVersion.AddActivity(namesInitialized);
            firstVersion.ExtractIcon(buffer, 0, 2);
            // The count is masked to 0..65535, so at most that many records are read.
            ToggleTreeNode = DiskList.ListDeployment(buffer, 0) & 65535;
            // Records begin right after the 2-byte count, so the stream is moved there before the
            // loop.
            int position = namesInitialized + 2;
            firstVersion.AddActivity(position);
            int index = 0;
            while (index < ToggleTreeNode)
            {
                // Only 6 of the buffer's 8 bytes are filled, and the three static readers below
                // take 16-bit values at offsets 0, 2 and 4.
                firstVersion.ExtractIcon(buffer, 0, 6);
                int[] entry = new int[3];
                entry[0] = SplitToolbar(buffer);
                entry[1] = AddDockingPane(buffer);
                entry[2] = ListVector(buffer);
                ListHelper[entry[0]] = entry;
                index++;
            }
        }
        private static int SplitToolbar(byte[] ListHelper)
        {
            return DiskList.ListDeployment(ListHelper, 0);
        }
        private static int AddDockingPane(byte[] ListHelper)
        {
            return DiskList.ListDeployment(ListHelper, 2);
        }
        private static int ListVector(byte[] ListHelper)
        {
            return DiskList.ListDeployment(ListHelper, 4);
        }
        private static int SplitToolbar(int[] ListHelper)
        {
            return ListHelper[0];
        }
        private static int AddDockingPane(int[] ListHelper)
        {
            return ListHelper[1];
        }
        private static int ListVector(int[] ListHelper)
        {
            return ListHelper[2];
        }
    }
}
