using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using MivaFen.Annotations;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Implements circle annotation
    /// </summary>
    internal class AssemblyToken : RegistryQueue
    {
        /// <summary>
        /// Initializes new instance of the circle annotation tool
        /// </summary>
        /// <param name="pdfViewer">Pdf viewer to attach to.</param>
        internal AssemblyToken(PdfDocumentView pdfViewer)
            : base(pdfViewer, pdfViewer.DefaultCircleAnnotationAppearance, new Ellipse())
        {

        }
        /// <summary>
        /// Called when rectangle should be created
        /// </summary>
        protected override void CloseXmlFile()
        {
            PdfCircleAnnotation annotation = new PdfCircleAnnotation();

            double opacity = 1;

            // Fill opacity is set first and border opacity second, so when both exist the outline
            // alpha decides the annotation opacity.
            annotation.InteriorColor = QuoteNetwork(parentHandler, out opacity);
            if (annotation.InteriorColor != null)
            {
                annotation.Opacity = opacity;
            }

            annotation.Border = BuildTextFile(parentHandler, out opacity);
            if (annotation.Border != null)
            {
                annotation.Opacity = opacity;
            }

            // Builds the rectangle from the drag before the annotation is handed on.
            SearchGroup(annotation);
            ClearXmlFile(annotation);
        }
    }
}
