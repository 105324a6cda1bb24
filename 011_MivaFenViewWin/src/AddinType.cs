/*
 * Records a freehand stroke and turns it into a PdfInkAnnotation with a single stroke.
 * CleanConnection starts a stroke on a left-button call with a non-null ProcessTree.
 * UnregisterActivity appends each later point and draws the new segment straight onto a Graphics
 * that stays open for the stroke. ShowActivator disposes that Graphics, converts the points and
 * passes the annotation to FreeToolbox. While a stroke is in progress, ClearXmlFile replays the
 * whole stroke onto a supplied Graphics; the started flag, the points list and the shared Graphics
 * tie these calls together, so nothing is drawn or built until CleanConnection has run.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
    internal class AddinType : SolutionQueue
    {
        #region Private Fields

        private bool started;
        /// <summary>
        /// Screen points of the current stroke, in the order received; the list is emptied only at
        /// the end of ShowActivator.
        /// </summary>
        private List<Point> points;
        private RectangleF drawingRect;
        private PathVisualAppearance appearance;
        /// <summary>
        /// Created in CleanConnection and disposed in ShowActivator; UnregisterActivity draws on it
        /// in between.
        /// </summary>
        private System.Drawing.Graphics graphics;

        #endregion //Private Fields

        #region Constructors

        internal AddinType(PdfDocumentView hub)
            : base(hub)
        {
            this.drawingRect = new RectangleF();
            this.appearance = hub.DefaultInkAnnotationAppearance;

            this.points = new List<Point>();
        }

        #endregion //Constructors

        #region Internal Methods

        /// <summary>
        /// A non-left button always gives true. For the left button the result is true for exactly
        /// one recorded point, or for two points at the same spot, and false otherwise, including
        /// an empty list such as after ShowActivator has cleared it.
        /// </summary>
        internal override bool DeletePackage(Point mouse, MouseButtons button)
        {
            if (button == MouseButtons.Left)
            {
                if (this.points.Count != 1)
                {
                    if (this.points.Count == 2)
                    {
                        if (this.points[0].X == this.points[1].X)
                        {
                            return (this.points[0].Y == this.points[1].Y);
                        }
                    }

                    return false;
                }
            }

            return true;
        }

        internal override void CleanConnection(ProcessTree treeView, Point mousePoint, MouseButtons button)
        {
            if (button == MouseButtons.Left)
            {
                if (treeView != null)
                {
                    this.graphics = this.optionsEnabled.CreateGraphics();
                    this.started = true;
                    this.valuesInstance = treeView;
                    this.points.Add(mousePoint);
                }
            }
        }

        internal override void UnregisterActivity(ProcessTree treeView, Point mousePoint, MouseButtons button)
        {
            if (this.started)
            {
                if (this.optionsEnabled.RestrictAnnotationsToVisiblePageArea)
                {
                    mousePoint = this.CloseDisk(mousePoint);
                }

                if (this.appearance.Outline != null)
                {
                    // Only the segment from the previous last point to the new one is drawn, so
                    // each call adds one line instead of redrawing the stroke.
                    this.graphics.DrawLine(this.appearance.Outline, this.points[this.points.Count - 1].X, this.points[this.points.Count - 1].Y, mousePoint.X, mousePoint.Y);
                }

                this.points.Add(mousePoint);
            }
        }

        internal override void ShowActivator(ProcessTree treeView, Point mousePoint, MouseButtons button)
        {
            if (!this.started)
            {
                return;
            }

            // Cleared first, so a second call without a new CleanConnection returns at the guard
            // above.
            this.started = false;

            this.graphics.Dispose();

            if (this.optionsEnabled.RestrictAnnotationsToVisiblePageArea)
            {
                mousePoint = this.CloseDisk(mousePoint);
            }

            PdfInkAnnotation annotation = new PdfInkAnnotation();
            // A jagged array with one inner array, so the whole gesture becomes one ink stroke;
            // BatchBuildTextFile maps each screen point to a PdfPoint.
            PdfPoint[][] pdfPoints = new PdfPoint[1][];
            pdfPoints[0] = new PdfPoint[this.points.Count];

            for (int i = 0; i < this.points.Count; i++)
            {
                pdfPoints[0][i] = this.valuesInstance.BatchBuildTextFile(this.points[i].X, this.points[i].Y);
            }

            annotation.Points = pdfPoints;

            System.Drawing.Pen pen = this.appearance.Outline;

            if (pen != null)
            {
                annotation.Ink = new PdfAnnotationBorder();
                annotation.Ink.Color = new PdfRgbColor(pen.Color.R, pen.Color.G, pen.Color.B);
                annotation.Ink.Width = pen.Width;

                // Any non-solid dash style is stored as Dashed; the pattern itself comes from
                // FormatNetwork and is set whatever the style.
                if (pen.DashStyle != DashStyle.Solid)
                {
                    annotation.Ink.Style = PdfAnnotationBorderStyle.Dashed;
                }

                annotation.Ink.DashPattern = PathVisualAppearance.FormatNetwork(pen);
                // Pen alpha scaled to 0..1, e.g. 128 / 255 gives about 0.502 and 255 gives 1.
                annotation.Opacity = ((double)pen.Color.A) / byte.MaxValue;
            }

            this.FreeToolbox(annotation);

            // Cleared after FreeToolbox so the next stroke starts from an empty list.
            this.points.Clear();
        }

        internal override void ClearXmlFile(System.Drawing.Graphics gc)
        {
            if (this.started)
            {
                if (this.appearance.Outline != null)
                {
                    // Count - 1 segments between neighbours; with a single point nothing is drawn.
                    for (int i = 0; i < this.points.Count - 1; i++)
                    {
                        gc.DrawLine(this.appearance.Outline, this.points[i].X, this.points[i].Y, this.points[i + 1].X, this.points[i + 1].Y);
                    }
                }
            }
        }

        #endregion //Internal Methods
    }
}
