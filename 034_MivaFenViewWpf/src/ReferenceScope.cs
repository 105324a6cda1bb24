/*
 * Wraps a link annotation through Deployment, reporting 255 from PublishDomain while unlocked and
 * 0 when locked, and supplies a VectorProvider for editing.
 */
namespace MivaFen.View.Wpf
{
    internal class ReferenceScope : Deployment
    {
        internal ReferenceScope(MivaFen.View.Annotations.PdfVisualLinkAnnotation annotation, FormManager manager) : base(annotation, manager)
        {
        }

        internal override int PublishDomain()
        {
            if (!this.childFilter.Annotation.Locked)
            {
                return 255;
            }
            return 0;
        }

        internal override FileAttribute RebuildForm()
        {
            return new VectorProvider(this);
        }
    }
}
