/*
 * Reads one uint factor and a DriveProvider from a stream, then answers lookups by multiplying the
 * difference of two ushort keys by that factor.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    internal class EmulatorSet : ActivityDesigner
    {
        internal EmulatorSet()
        {
        }

        internal static EmulatorSet ClearDirectory(Stream captionPosition)
        {
            EmulatorSet table = new EmulatorSet();
            table.categoryEnabled = OtfTable.ToggleRegistry(captionPosition, ref table.isValid);
            table.firstNames = DriveProvider.ClearDirectory(captionPosition, 0U);
            return table;
        }

        internal override uint JoinSelection(ushort captionPosition, ushort syncObject)
        {
            // Example: keys 12 and 10 with a factor of 3 give 6. If the first key is smaller, the
            // product is negative before the cast to uint.
            return (uint)((captionPosition - syncObject) * (long)(ulong)this.categoryEnabled);
        }

        private uint categoryEnabled;

        private DriveProvider firstNames;
    }
}
