using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Class representing note annotation factory.
    /// </summary>
    internal class DialogQueue : DockingPaneOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DialogQueue"/> class.
        /// </summary>
        /// <param name="pdfDocumentView">The PDF document view.</param>
        internal DialogQueue(PdfDocumentView pdfDocumentView)
            : base(pdfDocumentView)
        {
            this.firstVersion = pdfDocumentView.DefaultTextAnnotationAppearance;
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
            // Unlike the other factories, this one does not call the base release handler before
            // placing the note.
            if (pdfPage != null)
            {
                this.nameDisposed = pdfPage;
                MivaFen.Annotations.PdfTextAnnotation pdfAnnotation = new MivaFen.Annotations.PdfTextAnnotation();
                pdfAnnotation.Location = this.TestImage(scaledMousePoint.X, scaledMousePoint.Y);

                double opacity = 1.0;
                pdfAnnotation.InteriorColor = this.CloseForm(this.firstVersion, out opacity);
                if (pdfAnnotation.InteriorColor != null)
                {
                    pdfAnnotation.Opacity = opacity;
                }

                Pen pen = this.firstVersion.Outline;
                if (pen != null)
                {
                    System.Windows.Media.SolidColorBrush sdb = pen.Brush as System.Windows.Media.SolidColorBrush;
                    if (sdb != null)
                    {
                        pdfAnnotation.OutlineColor = new MivaFen.Graphics.PdfRgbColor(sdb.Color.R, sdb.Color.G, sdb.Color.B);
                        // A solid outline brush sets the opacity from its alpha channel (for
                        // example alpha 128 gives about 0.5), overriding the fill opacity set
                        // above.
                        pdfAnnotation.Opacity = sdb.Color.A / 255.0;
                    }
                }

                this.CloseStub(pdfAnnotation);
            }

            // The target page is cleared even when the click did not land on a page.
            this.nameDisposed = null;
        }
    }
}
