/*
 * Places a text annotation at the point of the finishing call, styled from the view's default text
 * annotation appearance; the start and move calls do nothing.
 */
using System.Windows.Forms;
using System.Drawing;
using MivaFen.View.Annotations;
using MivaFen.Annotations;
using System.Drawing.Drawing2D;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
    internal class MethodConverter : SolutionQueue
    {
        private PathVisualAppearance messageHandle;
        internal MethodConverter(PdfDocumentView valuesCount)
            : base(valuesCount)
        {
            this.messageHandle = valuesCount.DefaultTextAnnotationAppearance;
        }
        /// <summary>
        /// True for every button except the left one.
        /// </summary>
        internal override bool DeletePackage(Point valuesCount, MouseButtons handlerCollection)
        {
            return handlerCollection != MouseButtons.Left;
        }
        internal override void CleanConnection(ProcessTree valuesCount, Point handlerCollection, MouseButtons userDataLength)
        {
        }
        internal override void UnregisterActivity(ProcessTree valuesCount, Point handlerCollection, MouseButtons userDataLength)
        {
        }
        internal override void ShowActivator(ProcessTree valuesCount, Point handlerCollection, MouseButtons userDataLength)
        {
            // A null page means no annotation is created.
            if (valuesCount != null)
            {
                // Stored first because FreeToolbox adds the annotation to valuesInstance's page.
                this.valuesInstance = valuesCount;
                PdfTextAnnotation pdfTextAnnotation = new PdfTextAnnotation();
                // The page converts the view point into the annotation's location.
                pdfTextAnnotation.Location = this.valuesInstance.BatchBuildTextFile(handlerCollection.X, handlerCollection.Y);
                var branch = this.messageHandle.Fill;
                if (branch != null)
                {
                    pdfTextAnnotation.InteriorColor = new PdfRgbColor(branch.Color.R, branch.Color.G, branch.Color.B);
                    if (branch.Color.A < 255)
                    {
                        // A fill alpha below 255 sets the opacity, so 64 gives about 0.25; an
                        // outline below replaces it with the outline's alpha.
                        pdfTextAnnotation.Opacity = (double)branch.Color.A / 255.0;
                    }
                }
                var request = this.messageHandle.Outline;
                if (request != null)
                {
                    // The outline only sets OutlineColor; no border or width is given to this
                    // annotation type.
                    pdfTextAnnotation.OutlineColor = new PdfRgbColor(request.Color.R, request.Color.G, request.Color.B);
                    pdfTextAnnotation.Opacity = (double)request.Color.A / 255.0;
                }
                this.FreeToolbox(pdfTextAnnotation);
            }
        }
    }
}
