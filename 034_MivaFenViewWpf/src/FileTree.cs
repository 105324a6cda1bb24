/*
 * Wraps a visual polyline annotation through Deployment; its PublishDomain override always returns
 * 0.
 */
namespace MivaFen.View.Wpf
{
    internal class FileTree : Deployment
    {
        internal FileTree(MivaFen.View.Annotations.PdfVisualPolylineAnnotation annotation, FormManager manager) : base(annotation, manager)
        {
        }

        internal override int PublishDomain()
        {
            return 0;
        }
    }
}
