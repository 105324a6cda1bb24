/*
 * Places a rubber-stamp annotation where a mouse button is released over a page. The stamp's
 * rectangle comes from BuildAnnotation. It is shifted back inside the page when the view restricts
 * annotations to the visible area. The stamp's opacity is taken from the default rubber-stamp
 * appearance.
 */
using System.Windows;
using System.Windows.Input;

using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{         
    internal class RubberStampAnnotationCreator : AnnotationCreator
    {        
        internal RubberStampAnnotationCreator(PdfDocumentView pdfView)
            : base(pdfView)
        {
            m_Appearance = pdfView.DefaultRubberStampAnnotationAppearance;
        }

        internal override bool CanHandleMouse(Point point, MouseButton mouseButton)
        {
            // True for every button except the left one.
            return mouseButton != MouseButton.Left;
        }

        internal override void OnMouseUp(PageContainer pdfPage, Point point, Point clippedPoint, MouseButton mouseButton)
        {
            base.OnMouseUp(pdfPage, point, clippedPoint, mouseButton);
            
            if (pdfPage != null)
            {
                // Set before BuildAnnotation, which works from the current page container. It is
                // reset to null at the end even when no stamp is made.
                pageContainer = pdfPage;
 
                PdfRubberStampAnnotation rubberStamp = new PdfRubberStampAnnotation();
                BuildAnnotation(rubberStamp);
                rubberStamp.StampName = rubberStamp.StampName;
                
                if (documentView.RestrictAnnotationsToVisiblePageArea)
                {
                    PdfVisualRectangle visual = rubberStamp.VisualRectangle;
                    // Only the right and bottom edges are checked. For a page width of 612, with
                    // Left 580 and Width 100, the right edge is 680, so Left becomes 512.
                    if (visual.Left + visual.Width > pdfPage.VisualPage.Page.Width)
                    {
                        visual.Left = pdfPage.VisualPage.Page.Width - visual.Width;
                    }
                    if (visual.Top + visual.Height > pdfPage.VisualPage.Page.Height)
                    {
                        visual.Top = pdfPage.VisualPage.Page.Height - visual.Height;
                    }
                    // The adjusted copy is assigned back, so the changes reach the annotation.
                    rubberStamp.VisualRectangle = visual;
                }

                double alpha = 1.0;
                PdfColor fillColor = CreateColor(m_Appearance, out alpha);
                // The alpha is applied only when the appearance produces a fill colour. The colour
                // itself is not set on the stamp.
                if (fillColor != null)
                {
                    rubberStamp.Opacity = alpha;
                }
              
                AddAnnotation(rubberStamp);
            }

            pageContainer = null;
        }
    }
}
