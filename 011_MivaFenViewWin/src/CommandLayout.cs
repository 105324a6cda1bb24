/*
 * Adds nothing to BuilderEventArgs; it only passes the document view on.
 */
using System.Windows.Forms;

namespace MivaFen.View.Win {
    internal class CommandLayout : BuilderEventArgs {
        internal CommandLayout(PdfDocumentView documentView) : base(documentView) {
        }
    }
}
