/*
 * Reads a table of three 16-bit values in stream order and exposes them read-only as ViewAction,
 * SaveMemory and ResolveBitmap; nothing changes them after reading.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
    internal class StubQueue : OtfTable
    {
        // Fields.
        private ushort valuesSet;
        private ushort containerLength;
        private ushort nextGenerator;

        // Constructor.
        internal StubQueue()
            : base()
        {
        }

        // Gets the first value of the table.
        internal ushort ViewAction
        {
            get
            {
                return valuesSet;
            }
        }

        // Gets the second value of the table.
        internal ushort SaveMemory
        {
            get
            {
                return containerLength;
            }
        }

        // Gets the third value of the table.
        internal ushort ResolveBitmap
        {
            get
            {
                return nextGenerator;
            }
        }

        // Method reads table from file.
        internal static StubQueue AllocateMenu(Stream syncObjectHandle, uint firstNode)
        {
            StubQueue cfmTable = new StubQueue();
            if (firstNode > 0)
            {
                // A non-zero firstNode marks the table invalid when that many bytes from the
                // current position run past the stream end; the values are read either way.
                cfmTable.IsValid = syncObjectHandle.Position + firstNode <= syncObjectHandle.Length;
            }
            // Stream order matters: ViewAction's value first, then SaveMemory's, then
            // ResolveBitmap's.
            cfmTable.valuesSet = JoinImage(syncObjectHandle, ref cfmTable.isValid);
            cfmTable.containerLength = JoinImage(syncObjectHandle, ref cfmTable.isValid);
            cfmTable.nextGenerator = JoinImage(syncObjectHandle, ref cfmTable.isValid);
            return cfmTable;
        }
    }
}
