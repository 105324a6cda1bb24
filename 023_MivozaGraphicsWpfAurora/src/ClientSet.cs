/*
 * Holds four channel values in a packed struct that is handed to native calls, and can pack them
 * into one 32-bit integer with eight bits per channel.
 */
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class ClientSet
    {
        internal ConnectionHelper activeVersion;

        internal ClientSet(double value1, double value2, double value3, double value4)
        {
            this.activeVersion = new ConnectionHelper()
            {
                activeVersion = value1,
                currentUri = value2,
                valuesLength = value3,
                rootLine = value4
            };
        }

        /// <summary>
        /// Each double is scaled by 255 and rounded by adding 0.5 before truncation, then shifted
        /// into its own byte, with the first field in the top byte. Example: 1.0, 0.5, 0.0, 1.0
        /// gives 0xFF, 0x80 (127.5 + 0.5 = 128), 0x00 and 0xFF, so the result is 0xFF8000FF.
        /// </summary>
        internal uint EnableVector()
        {
            return (uint)((uint)(this.activeVersion.activeVersion * 255.0 + 0.5) << 24)
                + (uint)((uint)(this.activeVersion.currentUri * 255.0 + 0.5) << 16)
                + (uint)((uint)(this.activeVersion.valuesLength * 255.0 + 0.5) << 8)
                + (uint)((uint)(this.activeVersion.rootLine * 255.0 + 0.5));
        }
        /// <summary>
        /// Sequential layout with Pack = 1 keeps the declaration order and leaves no padding, so
        /// the struct marshals as four consecutive doubles.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct ConnectionHelper
        {
            internal double activeVersion;

            internal double currentUri;

            internal double valuesLength;

            internal double rootLine;
        }
    }
}
