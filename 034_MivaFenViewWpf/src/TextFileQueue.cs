/*
 * Creates a circle annotation when the shape drag ends. It uses the document view's default circle
 * appearance, with an Ellipse as the preview shape.
 */
using System.Windows;
using System.Windows.Shapes;
using MivaFen.Annotations;

namespace MivaFen.View.Wpf
{
    internal class TextFileQueue : ContextOptions
    {
        /// <inheritdoc />
        internal TextFileQueue(PdfDocumentView documentView)
            : base(documentView, documentView.DefaultCircleAnnotationAppearance, new Ellipse())
        {
        }

        /// <inheritdoc />
        protected override void JoinDatabase()
        {
            var annot = new PdfCircleAnnotation();
            double opacity = 1;
            annot.InteriorColor = this.AllocatePackage(this.optionsPosition, out opacity);
            if (annot.InteriorColor != null)
            {
                annot.Opacity = opacity;
            }
            // The same opacity variable is reused, so when a border exists its alpha replaces the
            // opacity taken from the fill.
            annot.Border = this.DeployContext(this.optionsPosition, out opacity);
            if (annot.Border != null)
            {
                annot.Opacity = opacity;
            }
            // UpdateProject sets the annotation rectangle from the normalized drag corners before
            // FreeClient receives it.
            this.UpdateProject(annot);
            this.FreeClient(annot);
        }
    }
}
