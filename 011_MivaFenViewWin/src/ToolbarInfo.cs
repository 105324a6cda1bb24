/*
 * Base tool that only holds a MenuSite for subclasses, readable and writable through OrderMenu; it
 * adds no behaviour to the SolutionDesigner hooks.
 */
using System.Windows.Forms;
using MivaFen.View.Annotations;
using System.Drawing.Drawing2D;
namespace MivaFen.View.Win
{
    internal class ToolbarInfo : SolutionDesigner
    {
        protected MenuSite handlerCache;
        internal ToolbarInfo(PdfDocumentView valuesCount)
            : base(valuesCount)
        {
        }
        internal MenuSite OrderMenu
        {
            get
            {
                return this.handlerCache;
            }
            set
            {
                this.handlerCache = value;
            }
        }
    }
}
