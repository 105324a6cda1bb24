/*
 * Reads a small table from a stream into an OtfTable subclass: two ushort fields, then a count and
 * that many ushort values, all taken in stream order. Reading starts at the stream's current
 * position and ends just past the last value, and read failures are recorded in the shared isValid
 * flag.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Win
{
    internal class AddinService:OtfTable
    {
        private ushort windowMap;
        private ushort handlerHandle;
        private ushort[] messageCache;
        internal AddinService()
        {
            // Starts at ushort.MaxValue rather than zero until AllocateQueue overwrites it.
            handlerHandle = ushort.MaxValue;
        }
        internal ushort CloneDirectory
        {
            get
            {
                return windowMap;
            }
            set
            {
                windowMap = value;
            }
        }
        internal ushort JoinImage
        {
            get
            {
                return handlerHandle;
            }
            set
            {
                handlerHandle = value;
            }
        }
        internal ushort[] CloseWindow
        {
            get
            {
                return messageCache;
            }
            set
            {
                messageCache = value;
            }
        }
        internal static AddinService AllocateQueue(Stream nodeDisposed, int rootVariable)
        {
            long start = nodeDisposed.Position;
            AddinService table = new AddinService();
            if(rootVariable > 0)
            {
                // A positive length marks the table valid only if it fits in the rest of the
                // stream; for example, start 100, length 20 and stream length 110 give false. Zero
                // or a negative length skips this check.
                table.IsValid = start + (long)rootVariable <= nodeDisposed.Length;
            }
            table.windowMap = OtfTable.CloneConnection(nodeDisposed, ref table.isValid);
            table.handlerHandle = OtfTable.CloneConnection(nodeDisposed, ref table.isValid);
            ushort count = OtfTable.CloneConnection(nodeDisposed, ref table.isValid);
            // A count of zero gives an empty array, so CloseWindow is not null after a read.
            table.messageCache = new ushort[(int)count];
            OtfTable.SelectComponent(nodeDisposed, table.messageCache, ref table.isValid);
            return table;
        }
    }
}
