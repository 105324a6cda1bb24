/*
 * Builds a square annotation, or its cloud variant when the constructor flag is set, from the
 * editor's appearance once the temporary rectangle is finished. The fill gives the interior color
 * and the outline gives the border. GenerateAspect sets the rectangle before the annotation is
 * passed to CleanImage.
 */
using System.Windows;
using MivaFen.Annotations;

namespace MivaFen.View.Wpf
{
    // Handles temporary and permanent cloud and square annotation editors

    internal class ConnectionLayout : BuilderTree
    {
        // Default is square

        private bool sheetCatalog;

        // Constructs the temporary visual editor

        internal ConnectionLayout(PdfDocumentView svnMain, bool sheetCatalog, PathVisualAppearance pictureAddress)
            : base(svnMain, pictureAddress, new System.Windows.Shapes.Rectangle())
        {
            this.sheetCatalog = sheetCatalog;
        }

        // Creates a permanent annotation

        protected override void FormatDatabase()
        {
            // The flag passed at construction picks the cloud subtype; false gives a plain square
            // annotation.
            PdfSquareAnnotation newAnnotation = this.sheetCatalog ? new PdfCloudSquareAnnotation() : new PdfSquareAnnotation();

            var opacity = 1.0;

            newAnnotation.InteriorColor = ShowAssistant(windowHandle, out opacity);
            if (newAnnotation.InteriorColor != null)
            {
                newAnnotation.Opacity = opacity;
            }

            newAnnotation.Border = LoadEmulator(windowHandle, out opacity);
            if (newAnnotation.Border != null)
            {
                newAnnotation.Opacity = opacity;
            }

            GenerateAspect(newAnnotation);

            CleanImage(newAnnotation);
        }
    }
}
