/*
 * Draws a circle annotation by dragging an ellipse preview in the view's default circle
 * appearance. On release, EnableCondition builds the annotation with its interior color and border
 * taken from that appearance. It then sets the annotation's rectangle and passes it to FindConfig.
 */
using System.Windows.Shapes;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
    internal class ServerStack : Directory
    {
        internal ServerStack(PdfDocumentView documentView)
            : base(documentView, documentView.DefaultCircleAnnotationAppearance, new Ellipse())
        { }

        protected override void EnableCondition()
        {
            PdfCircleAnnotation annotation = new PdfCircleAnnotation();
            double opacity = 1;
            annotation.InteriorColor = ToggleReference(namesCollection, out opacity);

            if (annotation.InteriorColor != null)
            {
                annotation.Opacity = opacity;
            }

            annotation.Border = GenerateOptions(namesCollection, out opacity);

            // When both a fill and a border exist, the border's opacity replaces the one set from
            // the fill.
            if (annotation.Border != null)
            {
                annotation.Opacity = opacity;
            }

            FreePlugin(annotation);
            FindConfig(annotation);
        }
    }
}
