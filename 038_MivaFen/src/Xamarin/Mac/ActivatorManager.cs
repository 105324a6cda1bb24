/*
 * Reads the TextFileSet region between the inherited namesInitialized and reasonSet offsets as
 * consecutive 4-byte records, and does it once, in the constructor. Each record is kept in order
 * in a list. Callers then read fields from a record by its position: a 16-bit value from the first
 * two bytes, and single unsigned bytes from offsets 2 and 3.
 */
using System.Collections.Generic;
namespace MivaFen.Xamarin.Mac
{
    internal sealed class ActivatorManager : LineCollection
    {
        private int SettingToken;
        static ActivatorManager()
        {
            // lineCount is a static field of LineCollection, so this value is shared with every
            // other LineCollection subclass that assigns it in its own static constructor.
            LineCollection.lineCount = 1668112752;
        }
        /// <summary>
        /// Each element is a 4-byte byte[] read by AddPackage, and its list position is the index
        /// taken by the accessors below.
        /// </summary>
        private readonly List<object> MemberCompact = new List<object>(10);
        internal ActivatorManager(TextFileSet ListHelper, int MemberCompact) : base(ListHelper, MemberCompact)
        {
            AddPackage();
        }
        internal int TestProcess
        {
            get
            {
                return SettingToken;
            }
            private set
            {
                SettingToken = value;
            }
        }
        internal int CheckOutline(int ListHelper)
        {
            // Combines bytes 0 and 1 through ListDeployment, and the 65535 mask keeps the result
            // in 0..65535. An index past the list end throws ArgumentOutOfRangeException from
            // List.
            return DiskList.ListDeployment(((byte[])MemberCompact[ListHelper]), 0) & 65535;
        }
        internal short UnregisterDirectory(int ListHelper)
        {
            return (short)(((byte[])MemberCompact[ListHelper])[2] & 255);
        }
        internal short AddActivity(int ListHelper)
        {
            return (short)(((byte[])MemberCompact[ListHelper])[3] & 255);
        }
        internal void AddPackage()
        {
            // Record count by integer division, e.g. a span of 40 bytes gives 10.
            TestProcess = (reasonSet - namesInitialized) / 4;
            firstVersion.AddActivity(namesInitialized);
            // The loop variable only counts steps, because every read continues sequentially from
            // where AddActivity placed the stream.
            for (int offset = namesInitialized; offset < reasonSet; offset += 4)
            {
                byte[] entry = new byte[4];
                firstVersion.ExtractIcon(entry, 0, 4);
                MemberCompact.Add(entry);
            }
        }
    }
}
