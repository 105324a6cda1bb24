/*
 * Empty subclass that only passes the document view to PathInvoker's constructor.
 */
namespace MivaFen.View.Win
{
    internal class OutlineSerializer : PathInvoker
    {
        internal OutlineSerializer(PdfDocumentView versionAvailable)
            : base(versionAvailable)
        {
        }
    }
}
