/*
 * Pairs a circle annotation with its owner queue and gives a result based on whether the
 * annotation is locked.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
    internal class GroupProvider : ActionEventArgs
    {
        internal GroupProvider(PdfVisualCircleAnnotation annotation, XmlFileQueue owner)
            : base(annotation, owner)
        {
        }
        internal override int ProcessPlugin()
        {
            // Any Locked value other than true gives 255, and true gives 0.
            return managerDisposed.Annotation.Locked != true ? 255 : 0;
        }
    }
}
