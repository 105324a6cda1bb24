using MivaFen.Graphics;
using MivaFen.Annotations;


namespace MivaFen.View.Win
{
    // represents the class that handles the link annotation selecting with the arrow mouse button
    class PluginScope : ToolboxTree
    {
        // initialize new instance of PluginScope class
        internal PluginScope(MivaFen.View.Annotations.PdfVisualLinkAnnotation annotation, ActivatorStream pageHost)
            : base(annotation, pageHost)
        {
        }

        // returns the opacity, which depends on the lock state
        protected override int DeleteAddin()
        {
            // Unlocked gives 0xFF; locked gives 0.
            if (childVersion.Annotation.Locked == false)
            {
                return 0xFF;
            }

            return 0;
        }
    }
}
