/*
 * Records a freehand stroke with the left mouse button and turns it into a single-stroke ink
 * annotation. CopyLine starts the stroke by opening a Graphics on captionID and storing the first
 * point. Each LoadActivity call draws one segment straight onto that Graphics and appends the
 * point. SaveForm disposes the Graphics, converts the collected points through
 * lastCancel.JoinPage, copies the outline pen into the ink style and hands the result to
 * LoadBitmap. ToggleStub lets a repaint redraw the unfinished stroke, and the activeManager flag
 * gates every step after CopyLine.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
    internal class DriveManager : AspectEventArgs
    {
        #region Fields

        /// <summary>
        /// True from a left press with a non-null serializer until SaveForm; LoadActivity, SaveForm
        /// and ToggleStub do nothing while it is false.
        /// </summary>
        private bool activeManager;

        /// <summary>
        /// Stroke points in the order received, in the coordinates passed to the mouse handlers;
        /// emptied after each saved annotation.
        /// </summary>
        private List<Point> optionsLength;

        private RectangleF managerToken;

        private PathVisualAppearance childManager;

        /// <summary>
        /// Created in CopyLine and disposed in SaveForm, so it is only usable while a stroke is
        /// active.
        /// </summary>
        private Graphics uriDisposed;

        #endregion

        internal DriveManager(PdfDocumentView activeManager)
            : base(activeManager)
        {
            this.managerToken = new Rectangle();
            this.childManager = activeManager.DefaultInkAnnotationAppearance;

            this.optionsLength = new List<Point>();
        }

        #region Methods

        /// <summary>
        /// True for any button other than Left, or while the stroke has no length: one point, or
        /// exactly two equal points such as (5,5) and (5,5).
        /// </summary>
        internal override bool BatchBuildServer(Point activeManager, MouseButtons dataPosition)
        {
            return dataPosition != MouseButtons.Left || this.optionsLength.Count == 1 ||
                    (this.optionsLength.Count == 2 && this.optionsLength[0].X == this.optionsLength[1].X && this.optionsLength[0].Y == this.optionsLength[1].Y);
        }

        internal override void CopyLine(PluginSerializer activeManager, Point dataPosition, MouseButtons nextFilter)
        {
            if (nextFilter == MouseButtons.Left)
            {
                if (activeManager != null)
                {
                    uriDisposed = captionID.CreateGraphics();

                    this.activeManager = true;

                    lastCancel = activeManager;

                    optionsLength.Add(dataPosition);
                }
            }
        }

        internal override void LoadActivity(PluginSerializer activeManager, Point dataPosition, MouseButtons nextFilter)
        {
            if (this.activeManager)
            {
                if (captionID.RestrictAnnotationsToVisiblePageArea)
                    dataPosition = OpenTextFile(dataPosition);

                if (childManager.Outline != null)
                {
                    // Draws only the newest segment, from the last stored point to the current
                    // one, so a mouse move needs no full repaint.
                    uriDisposed.DrawLine(childManager.Outline, this.optionsLength[this.optionsLength.Count - 1].X, this.optionsLength[this.optionsLength.Count - 1].Y, dataPosition.X, dataPosition.Y);
                }

                this.optionsLength.Add(dataPosition);
            }
        }

        internal override void SaveForm(PluginSerializer activeManager, Point dataPosition, MouseButtons nextFilter)
        {
            if (!this.activeManager)
                return;

            this.activeManager = false;

            uriDisposed.Dispose();

            if (captionID.RestrictAnnotationsToVisiblePageArea)
                dataPosition = OpenTextFile(dataPosition);

            PdfInkAnnotation annotation = new PdfInkAnnotation();

            PdfPoint[][] points = new PdfPoint[1][];
            // All points go into one inner array, so the annotation holds a single ink stroke.
            points[0] = new PdfPoint[optionsLength.Count];

            for (int a = 0; a < optionsLength.Count; a++)
            {
                points[0][a] = lastCancel.JoinPage(optionsLength[a].X, optionsLength[a].Y);
            }

            annotation.Points = points;

            Pen outlinePen = childManager.Outline;
            if (outlinePen != null)
            {
                annotation.Ink = new PdfAnnotationBorder();
                annotation.Ink.Color = new PdfRgbColor(outlinePen.Color.R, outlinePen.Color.G, outlinePen.Color.B);
                annotation.Ink.Width = (double)outlinePen.Width;
                if (outlinePen.DashStyle != DashStyle.Solid)
                {
                    annotation.Ink.Style = PdfAnnotationBorderStyle.Dashed;
                }
                annotation.Ink.DashPattern = PathVisualAppearance.AttachOutline(outlinePen);

                // Alpha maps to opacity on a 0 to 1 scale: A = 128 gives 128 / 255, about 0.50.
                annotation.Opacity = (outlinePen.Color.A / 255d);
            }

            LoadBitmap(annotation);

            optionsLength.Clear();
        }

        internal override void ToggleStub(Graphics activeManager)
        {
            if (this.activeManager)
            {
                if (childManager.Outline != null)
                {
                    // Stops at Count - 1 because each pass draws the segment from point a to point
                    // a + 1; with fewer than two points nothing is drawn.
                    for (int a = 0; a < optionsLength.Count - 1; a++)
                    {
                        activeManager.DrawLine(childManager.Outline, optionsLength[a].X, optionsLength[a].Y, optionsLength[a + 1].X, optionsLength[a + 1].Y);
                    }
                }
            }
        }

        #endregion
    }
}
