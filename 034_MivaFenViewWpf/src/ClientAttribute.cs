/*
 * Wraps a visual text annotation for the form manager through Deployment, and its PublishDomain
 * override returns 0 whether or not the annotation is locked.
 */
namespace MivaFen.View.Wpf
{
    internal class ClientAttribute : Deployment
    {
        internal ClientAttribute(MivaFen.View.Annotations.PdfVisualTextAnnotation annotation, FormManager manager) : base(annotation, manager)
        {
        }

        internal override int PublishDomain()
        {
            return 0;
        }
    }
}
