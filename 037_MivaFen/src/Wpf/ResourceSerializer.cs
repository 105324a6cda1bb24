/*
 * Stores int pairs in a fixed 63-slot array used as a stack. UnregisterPane pushes a pair,
 * DisposeMemory drops pairs from the top, and CloseDomain reads one back by its distance from the
 * top.
 */
namespace MivaFen.Wpf
{
    internal class ResourceSerializer
    {
        private const int Capacity = 63;

        private PluginSerializer[] entries;
        private int usedDictionaryCount;

        /* Constructors */
        internal ResourceSerializer()
        {
            entries = new PluginSerializer[Capacity];
            usedDictionaryCount = 0;
        }

        /* Methods */
        internal int UnregisterPane(int first, int second)
        {
            // When all 63 slots are used, the pair is not stored and 0 is returned instead of 1.
            if (this.usedDictionaryCount < Capacity)
            {
                // Slot objects are reused, so an entry returned earlier by CloseDomain is
                // overwritten when its slot is pushed again.
                if (this.entries[this.usedDictionaryCount] == null)
                    this.entries[this.usedDictionaryCount] = new PluginSerializer();
                this.entries[this.usedDictionaryCount].UnregisterPane = first;
                this.entries[this.usedDictionaryCount].DisposeMemory = second;
                this.usedDictionaryCount++;
                return 1;
            }
            return 0;
        }

        internal void DisposeMemory(int count)
        {
            // Dropping more pairs than are stored sets the count to zero.
            if (usedDictionaryCount > count)
                usedDictionaryCount -= count;
            else
                usedDictionaryCount = 0;
        }

        internal int CloseDomain(ref PluginSerializer entry, int offset)
        {
            // With 5 stored, offset 1 gives index 4, the latest pair; a larger offset that gives a
            // negative index returns 0 and leaves entry unchanged.
            int index = this.usedDictionaryCount - offset;
            if (index >= 0)
            {
                entry = this.entries[index];
                return 1;
            }
            return 0;
        }
    }
}
