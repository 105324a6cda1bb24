/*
 * Builds a free text annotation after RegistryQueue ends a drag whose width and height are both
 * above zero, taking colors from the viewer's default free text appearance and the rectangle from
 * the drag.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media;
using MivaFen.Annotations;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Implements free text annotation
    /// </summary>
    internal class SymbolManager : RegistryQueue
    {
        /// <summary>
        /// Initializes new instance of the free text annotation tool
        /// </summary>
        /// <param name="pdfViewer">Pdf viewer to attach to.</param>
        internal SymbolManager(PdfDocumentView pdfViewer)
            : base(pdfViewer, pdfViewer.DefaultFreeTextAnnotationAppearance, new Rectangle())
        {

        }
        /// <summary>
        /// Called when rectangle should be created
        /// </summary>
        protected override void CloseXmlFile()
        {
            PdfFreeTextAnnotation annotation = new PdfFreeTextAnnotation();

            double opacity = 1;

            annotation.InteriorColor = QuoteNetwork(parentHandler, out opacity);
            if (annotation.InteriorColor != null)
            {
                annotation.Opacity = opacity;
            }

            // Only a solid color outline sets the border; its alpha then replaces any fill
            // opacity, so alpha 128 gives 128/255, about 0.502.
            Pen pen = parentHandler.Outline;
            if (pen != null)
            {
                SolidColorBrush brush = pen.Brush as SolidColorBrush;
                if (brush != null)
                {
                    annotation.BorderColor = new Graphics.PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
                    annotation.BorderWidth = pen.Thickness;
                    annotation.Opacity = brush.Color.A / Convert.ToDouble(byte.MaxValue);
                }
            }

            // Must run before ClearXmlFile: it orders the drag's page points so width and height
            // are non-negative, then sets VisualRectangle.
            SearchGroup(annotation);
            ClearXmlFile(annotation);
        }
    }
}
