/*
 * Keeps the PdfDocumentView given at construction and exposes it read-only through VisualDocument.
 */
namespace MivaFen.View.Wpf
{
    internal class AddinHelper
    {
        public AddinHelper(PdfDocumentView node)
        {
            _global = node;
        }

        internal PdfDocumentView VisualDocument
        {
            get { return _global; }
        }

        protected PdfDocumentView _global;
    }
}
