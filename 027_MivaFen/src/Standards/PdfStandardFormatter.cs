/*
 * Base formatter with two empty virtual hooks that subclasses override to adjust a document.
 */
namespace MivaFen.Standards
{
    public abstract class PdfStandardFormatter
    {
        protected PdfStandardFormatter() { }

        internal virtual void DisconnectFile(PdfFixedDocument document, bool flag) {
        }

        internal virtual void DisposeMethod(PdfFixedDocument document) {
        }
    }
}
