using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Win.Aurora
{
    /// <summary>
    /// RGBA color with each channel held as a double and expected in the range 0..1.
    /// </summary>
    class ActivatorConverter
    {
        /// <summary>
        /// Stores color.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct NodeDesigner
        {
            internal double activeMessage;
            internal double nextReason;
            internal double activeLock;
            internal double caption;
        }

        /// <summary>
        /// Passed by value to native constructors. Sequential layout with Pack = 1 keeps the four
        /// doubles contiguous in field order, so reordering the fields changes the marshalled
        /// channel order.
        /// </summary>
        internal NodeDesigner activeMessage;

        /// <summary>
        /// Creates RGBA color.
        /// </summary>
        /// <param name="red">The red channel.</param>
        /// <param name="green">The greed channel</param>
        /// <param name="blue">The blue channel.</param>
        /// <param name="alpha">The alpha channel.</param>
        internal ActivatorConverter(double red, double green, double blue, double alpha)
        {
            this.activeMessage = new NodeDesigner();
            this.activeMessage.activeMessage = red;
            this.activeMessage.nextReason = green;
            this.activeMessage.activeLock = blue;
            this.activeMessage.caption = alpha;
        }

        /// <summary>
        /// Gets RGBA color value.
        /// </summary>
        internal uint HideConnection()
        {
            // Packs RGBA into one uint, with red in the top byte. Each channel is scaled to 0..255
            // and rounded half up by adding 0.5 before truncation, so (1, 0.5, 0, 1) gives
            // 0xFF8000FF.
            return
                ((uint)((activeMessage.activeMessage * 255) + 0.5) << 24) +
                ((uint)((activeMessage.nextReason * 255) + 0.5) << 16) +
                ((uint)((activeMessage.activeLock * 255) + 0.5) << 8) +
                ((uint)((activeMessage.caption * 255) + 0.5));
        }

    }
}
