/*
 * Reads a fixed group of big-endian words from a byte buffer at a given offset, after passing the
 * same buffer and offset+8 to the StubManager base.
 */
namespace MivaFen.Uwp
{
    internal class OutlineQueue : StubManager
    {
        internal EditorOptions lastReason;

        internal int captionMap;

        internal int idAvailable;

        internal int managerHandle;

        internal int generatorHeader;

        internal int manager;

        internal int idToken;

        /// <summary>
        /// idToken comes from the word at the offset and idAvailable from offset+12. manager,
        /// generatorHeader, captionMap and managerHandle each take the word at offset+4, and
        /// lastReason groups the 12 bytes starting at offset+4.
        /// </summary>
        protected internal OutlineQueue(int activeCategory, byte[] nextLine, int manager) : base(activeCategory, nextLine, manager, manager + 8)
        {
            this.idToken = DiskScope.EnableCondition(nextLine, manager);
            this.manager = DiskScope.EnableCondition(nextLine, manager + 4);
            this.generatorHeader = DiskScope.EnableCondition(nextLine, manager + 4);
            this.lastReason = DiskScope.IncreaseGroup(nextLine, manager + 4);
            this.idAvailable = DiskScope.EnableCondition(nextLine, manager + 12);
            this.captionMap = DiskScope.EnableCondition(nextLine, manager + 4);
            this.managerHandle = DiskScope.EnableCondition(nextLine, manager + 4);
        }
    }
}
