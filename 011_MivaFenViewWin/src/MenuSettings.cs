/*
 * Adds a single slot to the base tool, an EmulatorInvoker that is read and written through
 * FindClient; nothing in this class reads it itself.
 */
using System.Windows.Forms;

using MivaFen.View.Forms;
using MivaFen.View.Annotations;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Forms;

namespace MivaFen.View.Win
{
    /************************************************/

    internal class MenuSettings : RegistryTable
    {
        /// <summary>
        /// This field is null until something assigns it through FindClient; subclasses can also
        /// reach it directly.
        /// </summary>
        protected EmulatorInvoker _activeToken;

        internal MenuSettings(PdfDocumentView view): 
            base(view)
        {
        }

        internal EmulatorInvoker FindClient
        {
            get
            {
                return _activeToken;
            }
            set
            {
                _activeToken = value;
            }
        }
    }
}
