/*
 * Creates square annotations, or cloud squares when constructed with cloud set, using a WPF
 * Rectangle as the preview shape. The fill and border come from the tool's appearance.
 */
using System.Windows;
using System.Windows.Shapes;

using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{         
    internal class SquareAnnotationCreator : ShapeAnnotationCreator
    {
        private bool m_Cloud;

        internal SquareAnnotationCreator(PdfDocumentView pageView, bool cloud, PathVisualAppearance appearance)
            : base(pageView, appearance, new Rectangle())
        {
            m_Cloud = cloud;
        }

        protected override void CreateAnnotation()
        {
            PdfSquareAnnotation square = m_Cloud ? new PdfCloudSquareAnnotation() : new PdfSquareAnnotation();

            double alpha = 1.0;

            PdfColor fillColor = CreateColor(m_Appearance, out alpha);
            square.InteriorColor = fillColor;
           
            // The opacity comes from the fill's alpha when there is a fill.
            if (fillColor != null)
            {
                square.Opacity = alpha;
            }
         
            square.Border = CreateBorder(m_Appearance, out alpha);

            // A border's alpha is assigned after the fill's alpha, so it takes effect when both
            // are present.
            if (square.Border != null)
            {
                square.Opacity = alpha;
            }

            // The annotation's geometry is set only after its colours and border, and just before
            // it is added.
            BuildAnnotation(square);
            AddAnnotation(square);
        }
    }
}
