/*
 * Stores an RGBA color as four doubles in a sequential struct, which DeviceSet and NodeAttribute
 * hand to LineService on creation, and packs the same color into one integer.
 */
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Win.Aurora
{
    internal class ToolbarFactory
    {
        internal DeploymentConverter reasonSet;

        internal ToolbarFactory(double red, double green, double blue, double alpha)
        {
            this.reasonSet = new DeploymentConverter();

            this.reasonSet.reasonSet = red;
            this.reasonSet.wrapperSet = green;
            this.reasonSet.queryID = blue;
            this.reasonSet.containerHeader = alpha;
        }

        /// <summary>
        /// Packs as 0xRRGGBBAA, each channel scaled by 255 and rounded by adding 0.5 before
        /// truncation: red 1, green 0.5, blue 0 and alpha 1 give 0xFF8000FF.
        /// </summary>
        internal uint JoinLine()
        {
            return (((uint)((this.reasonSet.reasonSet * 255) + 0.5)) << 24) + (((uint)((this.reasonSet.wrapperSet * 255) + 0.5)) << 16) + (((uint)((this.reasonSet.queryID * 255) + 0.5)) << 8) + ((uint)((this.reasonSet.containerHeader * 255) + 0.5));
        }

        /// <summary>
        /// Field order is red, green, blue, alpha, as the constructor assigns them.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct DeploymentConverter
        {
            internal double reasonSet;

            internal double wrapperSet;

            internal double queryID;

            internal double containerHeader;
        }
    }
}
