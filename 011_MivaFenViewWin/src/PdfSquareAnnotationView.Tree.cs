using MivaFen.Graphics;


namespace MivaFen.View.Win
{
    // represents the class that handles the PdfSquareAnnotation moving with the arrow tool
    class Addin : ToolboxTree
    {
        // initialize new instance of Addin class
        internal Addin(MivaFen.View.Annotations.PdfVisualSquareAnnotation annotation, ActivatorStream pageHost)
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
