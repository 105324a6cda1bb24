/*
 * Adds nothing to ComponentQueue; the tool classes derive from it.
 */
using System.Windows.Forms;

namespace MivaFen.View.Win
{
    internal class ImageSettings : ComponentQueue
    {
        #region Constructors
        internal ImageSettings(PdfDocumentView view)
            : base(view)
        {
        }
        #endregion
    }
}
