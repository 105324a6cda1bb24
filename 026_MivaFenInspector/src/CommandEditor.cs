using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    /// <summary>
    /// CommandEditor: base class for the drawing tools.
    /// </summary>
    internal class CommandEditor : DeploymentScope
    {
        #region Initialization: constructor
        /// <summary>
        /// Initializes a new instance of the CommandEditor class.
        /// </summary>
        /// <param name="client">The tool context.</param>
        internal CommandEditor(DiskScope client) : base(client)
        {
        }
        #endregion
    }
}
