namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Class representing circle annotation factory.
    /// </summary>
    internal class BookmarkSerializer : TreeNodeHelper
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BookmarkSerializer"/> class.
        /// </summary>
        /// <param name="pdfDocumentView">The PDF document view.</param>
        internal BookmarkSerializer(PdfDocumentView pdfDocumentView)
            : base(pdfDocumentView, pdfDocumentView.DefaultCircleAnnotationAppearance, new System.Windows.Shapes.Ellipse())
        {
        }

        /// <summary>
        /// Stores edited annotation.
        /// </summary>
        protected override void DisableStore()
        {
            // Interior fill and border each return their own opacity; the border value is applied
            // last, so it wins when both are set.
            MivaFen.Annotations.PdfCircleAnnotation pdfAnnotation = new MivaFen.Annotations.PdfCircleAnnotation();
            double opacity = 1.0;
            pdfAnnotation.InteriorColor = this.CloseForm(this.firstVersion, out opacity);
            if (pdfAnnotation.InteriorColor != null)
            {
                pdfAnnotation.Opacity = opacity;
            }

            pdfAnnotation.Border = this.CheckVector(this.firstVersion, out opacity);
            if (pdfAnnotation.Border != null)
            {
                pdfAnnotation.Opacity = opacity;
            }

            // The shape bounds are placed on the annotation before it is stored.
            this.OrderReference(pdfAnnotation);

            this.CloseStub(pdfAnnotation);
        }
    }
}
