/*
 * Holds four double color components in a sequential, one-byte-packed struct that other wrappers
 * hand to native calls, and can pack them into one unsigned integer.
 */
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Color structure used to pass the color to the native library
    /// </summary>
    internal class DiskList
    {
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct ConditionToken
        {
            internal double generator;
            internal double currentManager;
            internal double parentAddress;
            internal double syncObjectLength;
        }

        internal ConditionToken generator;

        internal DiskList(double red, double green, double blue, double alpha)
        {
            this.generator.generator = red;
            this.generator.currentManager = green;
            this.generator.parentAddress = blue;
            this.generator.syncObjectLength = alpha;
        }

        /// <summary>
        /// Scales each component by 255 and adds 0.5 to round, then shifts red into the top byte
        /// and alpha into the bottom; red 1, green 0.5, blue 0 and alpha 1 give 0xFF8000FF.
        /// </summary>
        internal uint ShowStub()
        {
            return (
                   ((uint)(generator.generator * 255 + 0.5) << 24)
                 + ((uint)(generator.currentManager * 255 + 0.5) << 16)
                 + ((uint)(generator.parentAddress * 255 + 0.5) << 8)
                 + (uint)(generator.syncObjectLength * 255 + 0.5)
               );
        }
    }
}
