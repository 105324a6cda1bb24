using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Aurora
{
    /// <summary>
    /// Represents vertex.
    /// </summary>
    internal class OutlineList
    {
        /// <summary>
        /// Gets or sets x coordinate.
        /// </summary>
        internal double activeManager;

        /// <summary>
        /// Gets or sets y coordinate.
        /// </summary>
        internal double dataPosition;

        /// <summary>
        /// Gets or sets r value.
        /// </summary>
        internal double nextFilter;

        /// <summary>
        /// Gets or sets g value.
        /// </summary>
        internal double managerToken;

        /// <summary>
        /// Gets or sets b value.
        /// </summary>
        internal double parentVersion;
    }
}
