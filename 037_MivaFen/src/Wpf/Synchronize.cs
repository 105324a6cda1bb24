/*
 * Plain data holders with no behaviour beyond their constructors. DialogFactory pairs an int with
 * an IconQueue array, DeviceProvider holds a depth plus a low and a high bound, and File groups a
 * flag, a depth and a list of DeviceProvider. Inside this namespace the name File binds to the
 * class below, not to System.IO.File.
 */
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Wpf
{
    /// <summary>
    /// The huffman decompressor class.
    /// </summary>
    internal class DialogFactory
    {
        /// <summary>
        /// Encoding table.
        /// </summary>
        internal int activeCancel;

        /// <summary>
        /// Symbol encodings.
        /// </summary>
        internal IconQueue[] optionsHandle;

        /// <summary>
        /// Initializes a new instance of the <see cref="DialogFactory"/>.
        /// </summary>
        public DialogFactory()
        {
        }
    }

    /// <summary>
    /// Huffman decompressor tree element.
    /// </summary>
    internal class DeviceProvider
    {
        /// <summary>
        /// Tree node depth.
        /// </summary>
        internal int activeCancel;

        /// <summary>
        /// Lower breakpoint in the tree.
        /// </summary>
        internal int optionsHandle;

        /// <summary>
        /// Higher breakpoint in the tree.
        /// </summary>
        internal int handlerToken;
        /// <summary>
        /// Leaves all three ints at zero.
        /// </summary>
        internal DeviceProvider()
        {
        }

        internal DeviceProvider(int depth, int low, int high)
        {
            this.activeCancel = depth;
            this.optionsHandle = low;
            this.handlerToken = high;
        }
    }

    /// <summary>
    /// Huffman decompressor tree.
    /// </summary>
    internal class File
    {
        /// <summary>
        /// Indicates whether depth on this tree level is set
        /// or if the node value exceeds maximal or minimal values.
        /// </summary>
        internal bool activeCancel;

        /// <summary>
        /// Depth of this node.
        /// </summary>
        internal int optionsHandle;

        /// <summary>
        /// Tree nodes on this level.
        /// </summary>
        internal List<DeviceProvider> handlerToken;
        internal File()
        {
        }

        /// <summary>
        /// The list copies the elements of nodes, so later changes to that array do not reach
        /// handlerToken; a null nodes makes the List constructor throw.
        /// </summary>
        internal File(bool isSet, int depth, DeviceProvider[] nodes)
        {
            this.activeCancel = isSet;
            this.optionsHandle = depth;
            this.handlerToken = new List<DeviceProvider>(nodes);
        }
    }
}
