/*
 * Wraps a free-text annotation. ViewDialog returns 255 unless the annotation is locked, in which
 * case it returns 0.
 */
namespace MivaFen.View.Win
{
    internal class PluginSettings: MenuInvoker
    {
        internal PluginSettings(MivaFen.View.Annotations.PdfVisualFreeTextAnnotation annotation, VectorSet owner): base(annotation, owner)
        {
        }
        
        protected override int ViewDialog()
        {
            if (!previousGenerator.Annotation.Locked)
            {
                return 255;
            }
            return 0;
        }
    }
}
