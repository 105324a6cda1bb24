namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Class representing rectangle annotation factory.
    /// </summary>
    internal class TreeNodeEventArgs : TreeNodeHelper
    {
        /// <summary>
        /// Holds drawing as cloud.
        /// </summary>
        private bool isDrawnAsCloud;

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeNodeEventArgs"/> class.
        /// </summary>
        /// <param name="pdfDocumentView">The PDF document view.</param>
        /// <param name="isDrawnAsCloud">if set to <c>true</c> [is drawn as cloud].</param>
        /// <param name="pdfRectangleVisualAnnotationAppearance">The PDF rectangle visual annotation appearance.</param>
        internal TreeNodeEventArgs(PdfDocumentView pdfDocumentView, bool isDrawnAsCloud, PathVisualAppearance pdfRectangleVisualAnnotationAppearance) :
            base(pdfDocumentView, pdfRectangleVisualAnnotationAppearance, new System.Windows.Shapes.Rectangle())
        {
            this.isDrawnAsCloud = isDrawnAsCloud;
        }

        /// <summary>
        /// Stores edited annotation.
        /// </summary>
        protected override void DisableStore()
        {
            // The cloud kind is a subtype of the square annotation, so the same fill, border and
            // bounds code serves both.
            MivaFen.Annotations.PdfSquareAnnotation pdfAnnotation = this.isDrawnAsCloud ? new MivaFen.Annotations.PdfCloudSquareAnnotation() : new MivaFen.Annotations.PdfSquareAnnotation();
            double opacity = 1.0;
            pdfAnnotation.InteriorColor = this.CloseForm(this.firstVersion, out opacity);
            if (pdfAnnotation.InteriorColor != null)
            {
                pdfAnnotation.Opacity = opacity;
            }

            // Border opacity is applied after fill opacity, so it wins when both are set.
            pdfAnnotation.Border = this.CheckVector(this.firstVersion, out opacity);
            if (pdfAnnotation.Border != null)
            {
                pdfAnnotation.Opacity = opacity;
            }

            this.OrderReference(pdfAnnotation);
            this.CloseStub(pdfAnnotation);
        }
    }
}
