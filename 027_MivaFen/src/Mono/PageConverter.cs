/*
 * Reads a table of two 16-bit values in stream order and exposes them through read-only
 * properties, so nothing can change them once read.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
    internal class PageConverter : OtfTable
    {
        // Fields.
        private ushort valuesSet;
        private ushort lineCache;

        // Constructor.
        internal PageConverter()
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
        internal ushort NavigateImage
        {
            get
            {
                return lineCache;
            }
        }

        // Method reads table from file.
        internal static PageConverter AllocateMenu(Stream syncObjectHandle, uint firstNode)
        {
            PageConverter cfvTable = new PageConverter();
            if (firstNode > 0)
            {
                // A non-zero firstNode marks the table invalid when that many bytes from the
                // current position run past the stream end; the two values are read either way.
                cfvTable.IsValid = syncObjectHandle.Position + firstNode <= syncObjectHandle.Length;
            }
            // Stream order: ViewAction's value first, then NavigateImage's.
            cfvTable.valuesSet = JoinImage(syncObjectHandle, ref cfvTable.isValid);
            cfvTable.lineCache = JoinImage(syncObjectHandle, ref cfvTable.isValid);
            return cfvTable;
        }
    }
}
