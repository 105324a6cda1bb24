using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    /// <summary>
    /// DrawingTool: base class for the drawing tools.
    /// </summary>
    internal class DrawingTool : ElementTool
    {
        #region Initialization: constructor
        /// <summary>
        /// Initializes a new instance of the DrawingTool class.
        /// </summary>
        /// <param name="client">The tool context.</param>
        internal DrawingTool(DiskScope client) : base(client)
        {
        }
        #endregion
    }
}
