using System;
using System.IO;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Class representing line annotation factory.
    /// </summary>
    internal class BitmapEventArgs : TreeNodeHelper
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BitmapEventArgs"/> class.
        /// </summary>
        /// <param name="pdfDocumentView">The PDF document view.</param>
        /// <param name="tempFileStream">The temporary file stream.</param>
        internal BitmapEventArgs(PdfDocumentView pdfDocumentView, FileStream tempFileStream) :
            base(pdfDocumentView, pdfDocumentView.DefaultLineAnnotationAppearance, new System.Windows.Shapes.Line())
        {
            // The temporary file stream is passed in by the caller and is only held here.
            this.childLog = tempFileStream;
        }

        /// <summary>
        /// Stores edited annotation.
        /// </summary>
        protected override void DisableStore()
        {
            // Interior and line colors each return an opacity; the line value is applied last, so
            // it wins when both are set.
            MivaFen.Annotations.PdfLineAnnotation pdfAnnotation = new MivaFen.Annotations.PdfLineAnnotation();

            double opacity = 1.0;
            pdfAnnotation.InteriorColor = this.CloseForm(this.firstVersion, out opacity);
            if (pdfAnnotation.InteriorColor != null)
            {
                pdfAnnotation.Opacity = opacity;
            }

            pdfAnnotation.Line = this.CheckVector(this.firstVersion, out opacity);
            if (pdfAnnotation.Line != null)
            {
                pdfAnnotation.Opacity = opacity;
            }

            // The end points are the stored start and end points converted to PDF space, so the
            // line's direction is kept.
            pdfAnnotation.SetPoints(this.TestImage(this.log.X, this.log.Y), this.TestImage(this.nodeCount.X, this.nodeCount.Y));

            this.CloseStub(pdfAnnotation);
        }

        /// <summary>
        /// Resizes drawing element.
        /// </summary>
        /// <param name="mousePoint">The mouse point.</param>
        /// <param name="scaledMousePoint">The scaled mouse point.</param>
        protected override void ClearAspect(System.Windows.Point mousePoint, System.Windows.Point scaledMousePoint)
        {
            // The size is used only to detect a zero-length drag: a line that is purely horizontal
            // or vertical has zero height or width, and the base release then stores nothing.
            this.reasonCount.Width = Math.Abs(scaledMousePoint.X - mousePoint.X);
            this.reasonCount.Height = Math.Abs(scaledMousePoint.Y - mousePoint.Y);
            System.Windows.Shapes.Line line = this.categoryInstance as System.Windows.Shapes.Line;

            // The line is drawn between the two points as given, not inside a normalized
            // rectangle, so it can run in any direction.
            line.X1 = mousePoint.X;
            line.Y1 = mousePoint.Y;
            line.X2 = scaledMousePoint.X;
            line.Y2 = scaledMousePoint.Y;
        }
    }
}
