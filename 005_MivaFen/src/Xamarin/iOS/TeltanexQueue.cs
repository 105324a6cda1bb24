/*
 * Builds an int table from a byte buffer at a given offset. It passes the offset plus 8 to the
 * WindowLoader base, reads three ints at the offset and at +4 and +8, and treats the third one as
 * an entry count. It then reads that many 16-bit entries that start 12 bytes in. The static
 * members only forward to ConditionService.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class TeltanexQueue : WindowLoader
    {
        internal int[] timerList;
        internal int reasonLength;
        internal int categoryAvailable;
        internal int nameSet;
        protected internal TeltanexQueue(int timerList, byte[] reasonLength, int categoryAvailable)
            : base(timerList, reasonLength, categoryAvailable, categoryAvailable + 8)
        {
            this.nameSet = ComponentLoader.OpenProcess(reasonLength, categoryAvailable);
            this.categoryAvailable = ComponentLoader.OpenProcess(reasonLength, categoryAvailable + 4);
            this.reasonLength = ComponentLoader.OpenProcess(reasonLength, categoryAvailable + 8);
            // The count is clamped to the number of 2-byte entries that fit after the 12-byte
            // header; for a 40-byte buffer at offset 8 that is (40-8-12)/2 = 10. A negative or
            // oversized count falls back to this limit.
            int entryLimit = System.Math.Max((reasonLength.Length - categoryAvailable - 12) / 2, 0);
            if (this.reasonLength < 0 || this.reasonLength > entryLimit)
            {
                this.reasonLength = entryLimit;
            }
            this.timerList = new int[this.reasonLength];
            for (int containerToken = 0; containerToken < this.reasonLength; containerToken++)
            {
                // Masking with 65535 keeps only the low 16 bits, so every entry lies in 0 to
                // 65535.
                this.timerList[containerToken] = ComponentLoader.UnregisterStream(reasonLength, categoryAvailable + 12 + containerToken * 2) & 65535;
            }
        }
        internal static double ViewNode(int timerList)
        {
            return ConditionService.ViewNode(timerList);
        }
        internal static short AttachDisk(int timerList)
        {
            return ConditionService.AttachDisk(timerList);
        }
        internal static double ProcessQueue(int timerList)
        {
            return ConditionService.ProcessQueue(timerList);
        }
        /// <summary>
        /// Indexes the array directly, so an index outside 0 to reasonLength-1 throws
        /// IndexOutOfRangeException.
        /// </summary>
        internal int PublishAspect(int timerList)
        {
            return this.timerList[timerList];
        }
    }
}
