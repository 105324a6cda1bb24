/*
 * Base for standard formatters; both internal hooks take the document and do nothing here, so
 * subclasses override the ones they need.
 */
using MivaFen.Core;

namespace MivaFen.Standards
{
    public abstract class PdfStandardFormatter
    {
        protected PdfStandardFormatter()
        {
        }

        internal virtual void ExtractResource(PdfFixedDocument document, bool option)
        {
        }

        internal virtual void Allocate(PdfFixedDocument document)
        {
        }
    }
}
