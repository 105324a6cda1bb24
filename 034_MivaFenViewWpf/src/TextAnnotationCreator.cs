/*
 * Places a text note at the point where the mouse is released over a page. The note's interior
 * colour and opacity come from the default text-annotation appearance. Its outline colour comes
 * from the appearance's pen when that pen uses a solid colour brush.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{         
    internal class TextAnnotationCreator : AnnotationCreator
    {
        internal TextAnnotationCreator(PdfDocumentView pdfView)
            : base(pdfView)
        {
            m_Appearance = pdfView.DefaultTextAnnotationAppearance;
        }

        internal override bool CanHandleMouse(Point point, MouseButton mouseButton)
        {
            // True for every button except the left one.
            return mouseButton != MouseButton.Left;
        }

        internal override void OnMouseUp(PageContainer pdfPage, Point point, Point clippedPoint, MouseButton mouseButton)
        {
            if (pdfPage != null)
            {
                // Set so that ToPdfPoint and AddAnnotation work against this page; it is cleared
                // to null afterwards.
                pageContainer = pdfPage;

                PdfTextAnnotation textAnnotation = new PdfTextAnnotation();
                // The note is anchored at the release point clippedPoint, converted to page coordinates.
                textAnnotation.Location = ToPdfPoint(clippedPoint.X, clippedPoint.Y);               

                double alpha = 1.0;
                textAnnotation.InteriorColor = CreateColor(m_Appearance, out alpha);
               
                if (textAnnotation.InteriorColor != null)
                {
                    textAnnotation.Opacity = alpha;
                }

                Pen borderPen = m_Appearance.Outline;
                if (borderPen != null)
                {
                    // Only a solid colour brush gives an outline colour. Gradient or other brushes
                    // leave the outline unset.
                    SolidColorBrush brush = borderPen.Brush as SolidColorBrush;
                    if (brush != null)
                    {
                        textAnnotation.OutlineColor = new PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
                        // The brush's alpha replaces any opacity set from the fill. For example, A
                        // = 128 gives 128 / 255 ≈ 0.502.
                        textAnnotation.Opacity = brush.Color.A / 255.0;
                    }
                }

                AddAnnotation(textAnnotation);
            }

            pageContainer = null;
        }
    }
}
