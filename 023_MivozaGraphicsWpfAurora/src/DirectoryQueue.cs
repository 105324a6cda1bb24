/*
 * Holds an RGBA color as four doubles in a byte-packed struct that is passed to native code, and
 * can pack the color into 32 bits.
 */
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class DirectoryQueue
    {
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct EmulatorOptions
        {
            internal double urlList;
            internal double colorHeader;
            internal double propStoreAvailable;
            internal double nodeCount;
        }

        internal EmulatorOptions urlList;

        internal DirectoryQueue(double red, double green, double blue, double alpha)
        {
            this.urlList = default(EmulatorOptions);
            this.urlList.urlList = red;
            this.urlList.colorHeader = green;
            this.urlList.propStoreAvailable = blue;
            this.urlList.nodeCount = alpha;
        }

        /// <summary>
        /// Red goes to the top byte and alpha to the lowest. Each channel is multiplied by 255 and
        /// rounded by adding 0.5, so (1, 0.5, 0, 1) gives 0xFF8000FF. Channels above 1 carry into
        /// the next byte.
        /// </summary>
        internal uint TestPartition()
        {
            return ((uint)(urlList.urlList * 255.0 + 0.5) << 24) + ((uint)(urlList.colorHeader * 255.0 + 0.5) << 16) + ((uint)(urlList.propStoreAvailable * 255.0 + 0.5) << 8) + (uint)(urlList.nodeCount * 255.0 + 0.5);
        }
    }
}
