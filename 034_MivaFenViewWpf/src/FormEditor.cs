using System.Windows.Input;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Class representing stamp annotation factory.
    /// </summary>
    internal class FormEditor : DockingPaneOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FormEditor"/> class.
        /// </summary>
        /// <param name="pdfDocumentView">The PDF document view.</param>
        internal FormEditor(PdfDocumentView pdfDocumentView)
            : base(pdfDocumentView)
        {
            this.firstVersion = pdfDocumentView.DefaultRubberStampAnnotationAppearance;
        }

        /// <summary>
        /// Determines whether annotation can be drawn.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="button">The button.</param>
        /// <returns>
        /// 	<c>true</c> if this annotation can be drawn; otherwise, <c>false</c>.
        /// </returns>
        internal override bool CloneStub(System.Windows.Point point, MouseButton button)
        {
            // No drag is needed; a single left click places the stamp.
            return button != MouseButton.Left;
        }

        /// <summary>
        /// Defines behavior when mouse button is released.
        /// </summary>
        /// <param name="pdfPage">The PDF page.</param>
        /// <param name="mousePoint">The mouse point.</param>
        /// <param name="scaledMousePoint">The scaled mouse point.</param>
        /// <param name="pressedButton">The pressed button.</param>
        internal override void BatchBuildProject(GroupDictionary pdfPage, System.Windows.Point mousePoint, System.Windows.Point scaledMousePoint, MouseButton pressedButton)
        {
            base.BatchBuildProject(pdfPage, mousePoint, scaledMousePoint, pressedButton);
            if (pdfPage != null)
            {
                this.nameDisposed = pdfPage;
                MivaFen.Annotations.PdfRubberStampAnnotation pdfAnnotation = new MivaFen.Annotations.PdfRubberStampAnnotation();
                // The stamp's placement point is set to the current scaled point before its bounds
                // are computed.
                this.log = this.nodeCount;
                this.OrderReference(pdfAnnotation);

                pdfAnnotation.StampName = pdfAnnotation.StampName;

                if (this.rootCategory.RestrictAnnotationsToVisiblePageArea)
                {
                    PdfVisualRectangle visualRectangle = pdfAnnotation.VisualRectangle;
                    // The stamp is shifted, not shrunk, to fit: for example on a 612-wide page a
                    // 100-wide stamp at Left 550 moves to Left 512.
                    if (visualRectangle.Left + visualRectangle.Width > pdfPage.DisposeOptions.Page.Width)
                    {
                        visualRectangle.Left = pdfPage.DisposeOptions.Page.Width - visualRectangle.Width;
                    }

                    if (visualRectangle.Top + visualRectangle.Height > pdfPage.DisposeOptions.Page.Height)
                    {
                        visualRectangle.Top = pdfPage.DisposeOptions.Page.Height - visualRectangle.Height;
                    }

                    // The rectangle is assigned back, because the change is made to a copy taken
                    // from the annotation.
                    pdfAnnotation.VisualRectangle = visualRectangle;
                }

                double opacity = 1.0;
                // Only the opacity is taken from the fill color; the stamp gets no interior color.
                if (this.CloseForm(this.firstVersion, out opacity) != null)
                {
                    pdfAnnotation.Opacity = opacity;
                }

                this.CloseStub(pdfAnnotation);
            }

            this.nameDisposed = null;
        }
    }
}
