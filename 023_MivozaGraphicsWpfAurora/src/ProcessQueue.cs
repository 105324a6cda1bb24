/*
 * Stores a colour as four doubles and packs it into one 32-bit value for native calls, with red in
 * the highest byte and alpha in the lowest.
 */
using System.Runtime.InteropServices;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class ProcessQueue
    {
        #region Internal Constructors

        internal ProcessQueue(double red, double green, double blue, double alpha)
        {
            this.urlPosition = new ImageTable();
            this.urlPosition.urlPosition = red;
            this.urlPosition.filterEnabled = green;
            this.urlPosition.rootReason = blue;
            this.urlPosition.versionID = alpha;
        }

        #endregion

        #region Internal Methods

        internal uint SearchPackage()
        {
            // Each component is scaled by 255 and rounded by adding 0.5 before truncation, so
            // components are expected in the range 0 to 1. Red 1, green 0.5, blue 0 and alpha 1
            // give 255, 128, 0 and 255, which is 0xFF8000FF.
            return ((uint)(urlPosition.urlPosition * 255.0D + 0.5D) << 24) + ((uint)(urlPosition.filterEnabled * 255.0D + 0.5D) << 16) + ((uint)(urlPosition.rootReason * 255.0D + 0.5D) << 8) + (uint)(urlPosition.versionID * 255.0D + 0.5D);
        }

        #endregion

        #region Internal Structures

        /// <summary>
        /// Sequential layout with one-byte packing keeps the four doubles in red, green, blue,
        /// alpha order with no padding.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct ImageTable
        {
            internal double urlPosition;
            internal double filterEnabled;
            internal double rootReason;
            internal double versionID;
        }

        #endregion

        #region Internal Fields

        internal ImageTable urlPosition;

        #endregion
    }
}
