/*
 * Places a file attachment annotation at a single point. Only ReplaceLine acts: it converts the
 * point with FindDatabase, copies colours and opacity from the default file attachment appearance
 * and calls CloseDockingPane.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using MivaFen.Annotations;

namespace MivaFen.View.Win
{
    internal class StubToken: PaneEditor
    {
        private PathVisualAppearance mFileAttachmentAnnotationAppearance;

        internal StubToken(PdfDocumentView seedPool) : base(seedPool)
        {
            mFileAttachmentAnnotationAppearance = seedPool.DefaultFileAttachmentAnnotationAppearance;
        }

        /// <summary>
        /// False for the left button, true for any other.
        /// </summary>
        internal override bool JoinAssistant(Point mousePoint, MouseButtons mouseButtons)
        {
            if (mouseButtons == MouseButtons.Left)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// No work here or in RemoveCondition, so nothing is previewed.
        /// </summary>
        internal override void ExtractPlugin(ConditionHelper ruleHandler, Point startPoint, MouseButtons mouseButton)
        { }

        internal override void RemoveCondition(ConditionHelper ruleHandler, Point endPoint, MouseButtons mouseButton)
        { }

        /// <summary>
        /// Acts for any button and skips the visible-area restriction; a null handler creates
        /// nothing.
        /// </summary>
        internal override void ReplaceLine(ConditionHelper ruleHandler, Point endPoint, MouseButtons mouseButton)
        {
            if(ruleHandler != null)
            {
                syncObjectInitialized = ruleHandler;
                PdfFileAttachmentAnnotation fileAnnotation = new PdfFileAttachmentAnnotation();
                fileAnnotation.Location = syncObjectInitialized.FindDatabase(endPoint.X, endPoint.Y);

                System.Drawing.SolidBrush brush = mFileAttachmentAnnotationAppearance.Fill;
                if (brush != null)
                {
                    fileAnnotation.InteriorColor = new MivaFen.Graphics.PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
                    if (brush.Color.A < 255)
                    {
                        fileAnnotation.Opacity = brush.Color.A / 255.0;
                    }
                }

                // The outline's alpha is assigned after the fill's, so it wins when both exist.
                System.Drawing.Pen pen = mFileAttachmentAnnotationAppearance.Outline;
                if (pen != null)
                {
                    fileAnnotation.OutlineColor = new MivaFen.Graphics.PdfRgbColor(pen.Color.R, pen.Color.G, pen.Color.B);
                    fileAnnotation.Opacity = pen.Color.A / 255.0;
                }

                CloseDockingPane(fileAnnotation);
            }
        }
    }
}
