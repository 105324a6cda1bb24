/*
 * Extends ActivityEventArgs for check box widgets, keeping its lock-based ProcessBookmark and
 * overriding CleanQueue.
 */
using MivaFen.View.Forms;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Specifies Check box widget event argument.
    /// </summary>
    internal class ToolboxScope : ActivityEventArgs
    {
        internal ToolboxScope(PdfVisualCheckWidget valuesEnabled, StoreLayout optionsCollection) :
            base(valuesEnabled, optionsCollection)
        {
            // empty
        }

        /// <summary>
        /// Always reports 2, replacing whatever the base hierarchy returns.
        /// </summary>
        internal override int CleanQueue
        {
            get
            {
                return 2;
            }
        }
    }
}
