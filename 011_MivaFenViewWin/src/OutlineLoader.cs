/*
 * Records a freehand ink stroke. Delete, on the left button over a non-null page, opens a screen
 * Graphics, stores the page and adds the first point. Each RemoveSymbol during drawing draws one
 * segment from the last point to the new one and appends that point. UnregisterClient disposes the
 * Graphics, converts every stored point with SplitPane into one ink path, styles it from the
 * view's default ink appearance, passes it to AllocateNode and clears the list for the next
 * stroke.
 */
namespace MivaFen.View.Win
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using MivaFen.Annotations;
    using MivaFen.Graphics;

    internal class OutlineLoader : WindowLayout
    {
        private bool isDrawing;
        private List<Point> points;
        private RectangleF feedbackRectangle;
        private PathVisualAppearance appearance;
        /// <summary>
        /// Created in Delete and disposed in UnregisterClient, so these calls must come in pairs;
        /// RemoveSymbol draws with it in between.
        /// </summary>
        private Graphics screenGraphics;

        internal OutlineLoader(PdfDocumentView view) : base(view)
        {
            this.feedbackRectangle = new Rectangle();
            this.appearance = view.DefaultInkAnnotationAppearance;
            this.points = new List<Point>();
        }

        /// <summary>
        /// Gives true for any non-left button. For the left button it is true only with exactly one
        /// point or two identical points: [(5,5),(5,5)] gives true, [(5,5),(6,5)] gives false, and
        /// an empty list or three or more points give false.
        /// </summary>
        internal override bool CloneOutline(Point point, MouseButtons button)
        {
            if (button == MouseButtons.Left)
            {
                if (this.points.Count != 1)
                {
                    if (this.points.Count == 2)
                    {
                        if (this.points[0].X == this.points[1].X)
                        {
                            return this.points[0].Y == this.points[1].Y;
                        }
                        return false;
                    }
                    return false;
                }
                return true;
            }
            return true;
        }

        internal override void Delete(PathTable page, Point point, MouseButtons button)
        {
            if (button == MouseButtons.Left)
            {
                if (page != null)
                {
                    this.screenGraphics = syncObjectInstance.CreateGraphics();

                    this.isDrawing = true;
                    this.pathPosition = page;
                    this.points.Add(point);
                }
            }
        }

        internal override void RemoveSymbol(PathTable page, Point point, MouseButtons button)
        {
            if (this.isDrawing)
            {
                if (syncObjectInstance.RestrictAnnotationsToVisiblePageArea)
                {
                    point = CopyActivity(point);
                }
                if (this.appearance.Outline != null)
                {
                    // Only the newest segment is drawn, straight onto the screen Graphics opened
                    // in Delete.
                    this.screenGraphics.DrawLine(this.appearance.Outline, this.points[this.points.Count - 1].X, this.points[this.points.Count - 1].Y, point.X, point.Y);
                }
                this.points.Add(point);
            }
        }

        internal override void UnregisterClient(PathTable page, Point point, MouseButtons button)
        {
            if (this.isDrawing)
            {
                this.isDrawing = false;
                this.screenGraphics.Dispose();

                if (syncObjectInstance.RestrictAnnotationsToVisiblePageArea)
                {
                    point = CopyActivity(point);
                }

                PdfInkAnnotation annotation = new PdfInkAnnotation();

                // The annotation gets a single path holding every point in the order it was
                // recorded.
                PdfPoint[][] inkPoints = new PdfPoint[1][];
                inkPoints[0] = new PdfPoint[this.points.Count];
                for (int i = 0; i < this.points.Count; i++)
                {
                    inkPoints[0][i] = this.pathPosition.SplitPane(this.points[i].X, this.points[i].Y);
                }
                annotation.Points = inkPoints;

                Pen outline = this.appearance.Outline;
                if (outline != null)
                {
                    annotation.Ink = new PdfAnnotationBorder();
                    annotation.Ink.Color = new PdfRgbColor(outline.Color.R, outline.Color.G, outline.Color.B);
                    annotation.Ink.Width = outline.Width;
                    if (outline.DashStyle != System.Drawing.Drawing2D.DashStyle.Solid)
                    {
                        annotation.Ink.Style = PdfAnnotationBorderStyle.Dashed;
                    }
                    annotation.Ink.DashPattern = PathVisualAppearance.EditResource(outline);
                    // Opacity comes only from the outline alpha; with no outline, neither the ink
                    // style nor the opacity is set.
                    annotation.Opacity = outline.Color.A / 255.0;
                }

                base.AllocateNode(annotation);

                this.points.Clear();
            }
        }

        /// <summary>
        /// Redraws the whole stroke as consecutive segments; with fewer than two points the loop
        /// draws nothing.
        /// </summary>
        internal override void ReplaceDockingPane(Graphics graphics)
        {
            if (this.isDrawing)
            {
                if (this.appearance.Outline != null)
                {
                    for (int i = 0; i < (this.points.Count - 1); i++)
                    {
                        graphics.DrawLine(this.appearance.Outline, this.points[i].X, this.points[i].Y, this.points[i + 1].X, this.points[i + 1].Y);
                    }
                }
            }
        }
    }
}
