/*
 * Builds a shape vertex by vertex and turns it into a polyline, polygon or cloud polygon
 * annotation, chosen by the type passed to the constructor. CleanConnection stores the first
 * vertex. UnregisterActivity repaints a rubber-band segment from the last vertex to the cursor,
 * ShowActivator fixes the cursor position as a new vertex, and ChangeResource converts the
 * vertices, orders them and passes the annotation to FreeToolbox. A non-empty points list acts as
 * the in-progress flag. Vertices are stored relative to valuesInstance's FindPlugin and
 * ChangeResource offsets and shifted back whenever they are drawn or converted, so drawing follows
 * the offsets current at each call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
    internal class RegistryDictionary : SolutionQueue
    {
        #region Private Fields

        /// <summary>
        /// Vertices with the FindPlugin and ChangeResource offsets subtracted; DrawingRect appends
        /// the cursor for a moment and then removes it again.
        /// </summary>
        private List<Point> points;
        private Point mousePoint;
        private RectangleF drawingRect;
        private PathVisualAppearance appearance;
        /// <summary>
        /// Selects the annotation class in ChangeResource and decides whether a closing vertex near
        /// the start is dropped.
        /// </summary>
        private PdfAnnotationType annotationType;

        #endregion //Private Fields

        #region Constructors

        internal RegistryDictionary(PdfDocumentView hub, PdfAnnotationType type)
            : base(hub)
        {
            this.drawingRect = new RectangleF();
            this.appearance = hub.DefaultPolylineAnnotationAppearance;

            this.points = new List<Point>();
            this.annotationType = type;
        }

        #endregion //Constructors

        #region Private Methods

        /// <summary>
        /// Stores a view point relative to the offsets, e.g. (150,90) with offsets (20,10) is kept
        /// as (130,80); readers add the offsets back.
        /// </summary>
        private void DrawLine(Point pnt)
        {
            pnt.X = pnt.X - this.valuesInstance.FindPlugin;
            pnt.Y = pnt.Y - this.valuesInstance.ChangeResource;

            this.points.Add(pnt);
        }

        #endregion //Private Methods

        #region Internal Methods

        internal override bool DeletePackage(Point mouse, MouseButtons button)
        {
            // True for any non-left button and false for the left one, whatever the points hold.
            return button != MouseButtons.Left;
        }

        internal override void CleanConnection(ProcessTree treeView, Point mousePoint, MouseButtons button)
        {
            if (button == MouseButtons.Left)
            {
                // Only the first vertex is added here; later vertices are added by ShowActivator.
                if (treeView != null && this.points.Count == 0)
                {
                    this.valuesInstance = treeView;
                    this.DrawLine(mousePoint);
                }
            }
        }

        internal override void UnregisterActivity(ProcessTree treeView, Point mousePoint, MouseButtons button)
        {
            if (this.points.Count > 0)
            {
                if (this.optionsEnabled.RestrictAnnotationsToVisiblePageArea)
                {
                    mousePoint = this.CloseDisk(mousePoint);
                }

                this.DrawingRect(treeView, mousePoint, true);
            }
        }

        internal override void ShowActivator(ProcessTree treeView, Point mousePoint, MouseButtons button)
        {
            if (this.points.Count == 0)
            {
                return;
            }

            if (this.optionsEnabled.RestrictAnnotationsToVisiblePageArea)
            {
                mousePoint = this.CloseDisk(mousePoint);
            }

            // Repaints with the rubber band and leaves this.mousePoint at the cursor, possibly
            // snapped by Shift, which is the value stored next.
            this.DrawingRect(treeView, mousePoint, true);

            this.DrawLine(this.mousePoint);

            // Drops the new vertex when it lies within the line width of the first one. For
            // example, a click with no drag right after the first vertex gives distance 0, so the
            // vertex is removed.
            if (this.RemoveLastPoint())
            {
                this.points.RemoveAt(this.points.Count - 1);
            }
        }

        internal override void ChangeResource(ProcessTree treeView, Point mousePoint, MouseButtons button)
        {
            if (this.points.Count == 0)
            {
                return;
            }

            PdfPolylineAnnotation annotation = null;

            switch (this.annotationType)
            {
                case PdfAnnotationType.Polyline:
                    annotation = new PdfPolylineAnnotation();
                    break;
                case PdfAnnotationType.Polygon:
                    annotation = new PdfPolygonAnnotation();
                    break;
                case PdfAnnotationType.CloudPolygon:
                    annotation = new PdfCloudPolygonAnnotation();
                    break;
            }

            // Polygon and cloud polygon drop a last vertex that lies within the line width of the
            // first one; a polyline keeps it.
            if(this.annotationType != PdfAnnotationType.Polyline)
            {
                if (this.RemoveLastPoint())
                {
                    this.points.RemoveAt(this.points.Count - 1);
                }
            }

            // Runs for all three types, so the vertex order of a polyline can be reversed too.
            this.OrderPoints();

            PdfPoint[] pdfPoints = new PdfPoint[this.points.Count];

            for (int i = 0; i < this.points.Count; i++)
            {
                // Offsets are added back before BatchBuildTextFile turns each view point into a
                // PdfPoint.
                pdfPoints[i] = this.valuesInstance.BatchBuildTextFile(this.points[i].X + this.valuesInstance.FindPlugin, this.points[i].Y + this.valuesInstance.ChangeResource);
            }

            annotation.Points = pdfPoints;

            System.Drawing.SolidBrush solidBrush = this.appearance.Fill;

            if (solidBrush != null)
            {
                annotation.InteriorColor = new PdfRgbColor(solidBrush.Color.R, solidBrush.Color.G, solidBrush.Color.B);

                // Fill alpha sets the opacity only when below 255, e.g. 128 gives about 0.502.
                if (solidBrush.Color.A < byte.MaxValue)
                {
                    annotation.Opacity = ((double)solidBrush.Color.A) / byte.MaxValue;
                }
            }

            System.Drawing.Pen pen = this.appearance.Outline;

            if (pen != null)
            {
                annotation.Border = new PdfAnnotationBorder();
                annotation.Border.Color = new PdfRgbColor(pen.Color.R, pen.Color.G, pen.Color.B);
                annotation.Border.Width = pen.Width;

                if (pen.DashStyle != DashStyle.Solid)
                {
                    annotation.Border.Style = PdfAnnotationBorderStyle.Dashed;
                }

                annotation.Border.DashPattern = PathVisualAppearance.FormatNetwork(pen);
                // Set after the fill, so the pen alpha replaces any opacity taken from the fill.
                annotation.Opacity = ((double)pen.Color.A) / byte.MaxValue;
            }

            this.FreeToolbox(annotation);

            // Emptying the list ends the shape; later calls return at their Count guards until
            // CleanConnection stores a new first vertex.
            this.points.Clear();
        }

        /// <summary>
        /// Compares the Euclidean distance from the first to the last vertex with the pen width, or
        /// with 2 when there is no pen. For example, with width 3, first (100,100) and last
        /// (102,101), sqrt(5) is about 2.24, which is below 3, so the result is true. Needs at
        /// least one point; with one point the distance is 0 and the result is true.
        /// </summary>
        private bool RemoveLastPoint()
        {
            Point point1 = this.points[0];
            Point point2 = this.points[this.points.Count - 1];

            double lineLength = Math.Sqrt((point2.X - point1.X) * (point2.X - point1.X) + (point2.Y - point1.Y) * (point2.Y - point1.Y));

            float lineWidth;

            if (this.appearance.Outline == null)
            {
                lineWidth = 2f;
            }
            else
            {
                lineWidth = this.appearance.Outline.Width;
            }

            return (lineLength < lineWidth);
        }

        /// <summary>
        /// Sums the trapezoid form of the shoelace formula, whose sign gives the winding of the
        /// closed outline, and reverses the list when the sum is positive. For example,
        /// (0,0),(10,0),(0,10) gives -100 and stays as it is; (0,0),(0,10),(10,0) gives +100 and is
        /// reversed into the same cyclic order as the first list.
        /// </summary>
        private void OrderPoints()
        {
            int sum = 0;

            for (int i = 0; i < this.points.Count; i++)
            {
                Point prevPoint = i == 0 ? this.points[this.points.Count - 1] : this.points[i - 1];
                sum += (this.points[i].X - prevPoint.X) * (this.points[i].Y + prevPoint.Y);
            }

            if (sum > 0)
            {
                this.points.Reverse();
            }
        }

        /// <summary>
        /// Draws the rubber band. It converts the last vertex back to view coordinates, snaps the
        /// cursor if needed, and appends the cursor as a temporary vertex. It then repaints the
        /// merged old and new box off screen and removes the temporary vertex; this.mousePoint
        /// keeps the snapped cursor for ShowActivator.
        /// </summary>
        private void DrawingRect(ProcessTree treeView, Point mousePoint, bool refreshRect)
        {
            this.mousePoint = mousePoint;

            //calculate polyline rectangle
            Point point = this.points[this.points.Count - 1];

            point.X += this.valuesInstance.FindPlugin;
            point.Y += this.valuesInstance.ChangeResource;

            //Shift is pressed make sure angles are 45 or 90 only
            if (Control.ModifierKeys.HasFlag(Keys.Shift))
            {
                int dx = Math.Sign(this.mousePoint.X - point.X);
                int dy = Math.Sign(this.mousePoint.Y - point.Y);

                int x = Math.Abs(this.mousePoint.X - point.X);
                int y = Math.Abs(this.mousePoint.Y - point.Y);

                // The ratio thresholds tan(22.5°) ≈ 0.414 and tan(67.5°) ≈ 2.414 choose vertical,
                // horizontal or diagonal. From (100,100), cursor (130,110) has 30/10 = 3 and
                // becomes (130,100), while cursor (120,115) has about 1.33 and becomes (120,120).
                // When dx or dy is zero the cursor is already axis-aligned and is left as it is.
                if (x != 0 && y != 0)
                {
                    if ((double)x / y < Math.Tan(Math.PI / 8d))
                    {
                        this.mousePoint.X = point.X;
                    }
                    else if ((double)x / y > Math.Tan(3 * Math.PI / 8d))
                    {
                        this.mousePoint.Y = point.Y;
                    }
                    else
                    {
                        int max = Math.Max(x, y);
                        this.mousePoint.X = point.X + dx * max;
                        this.mousePoint.Y = point.Y + dy * max;
                    }

                    // Snapping can move the point, so it goes through CloseDisk again when the
                    // restriction is on.
                    if (this.optionsEnabled.RestrictAnnotationsToVisiblePageArea)
                    {
                        this.mousePoint = this.CloseDisk(this.mousePoint);
                    }
                }

            }
            // Temporary vertex, so ClearXmlFile draws the segment to the cursor; it is removed at
            // the end of this method.
            this.DrawLine(this.mousePoint);

            // The new box spans only the last fixed vertex and the cursor, not the whole shape.
            float x1 = point.X;
            float width = this.mousePoint.X - point.X;

            if (width < 0)
            {
                x1 = this.mousePoint.X;
                width = -width;
            }

            float y1 = point.Y;
            float height = this.mousePoint.Y - point.Y;

            if (height < 0)
            {
                y1 = this.mousePoint.Y;
                height = -height;
            }

            RectangleF rect = new RectangleF(x1, y1, width, height);

            // The first call takes the new box; later calls union it with the previous segment's
            // box, so the old rubber band is repainted away.
            if (this.drawingRect != RectangleF.Empty)
            {
                if (!this.drawingRect.Contains(rect))
                {
                    this.drawingRect = RectangleF.Union(this.drawingRect, rect);
                }
            }
            else
            {
                this.drawingRect = rect;
            }

            //calculate bitmap size
            int borderWidth = 0;

            if (this.appearance.Outline != null)
            {
                borderWidth = (int)(this.appearance.Outline.Width + 5.5);
            }

            // Adding 0.5 before the cast rounds positive sizes, e.g. 40.3 + 12 + 0.5 gives 52.
            int imageWidth = Math.Max(1, (int)(this.drawingRect.Width + 2 * borderWidth + 0.5));
            int imageHeight = Math.Max(1, (int)(this.drawingRect.Height + 2 * borderWidth + 0.5));

            using (Bitmap bitmap = new Bitmap(imageWidth, imageHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (System.Drawing.Graphics gc = System.Drawing.Graphics.FromImage(bitmap))
                {
                    // Anti-aliased so the redrawn segments are smoothed. The translation,
                    // LoadContext and the final copy all use the same rounded origin, so the
                    // bitmap lines up with the view.
                    gc.SmoothingMode = SmoothingMode.AntiAlias;
                    gc.TranslateTransform(-(int)(this.drawingRect.X - borderWidth + 0.5), -(int)(this.drawingRect.Y - borderWidth + 0.5));

                    this.optionsEnabled.LoadContext(gc, new System.Drawing.Rectangle((int)(this.drawingRect.X - borderWidth + 0.5), (int)(this.drawingRect.Y - borderWidth + 0.5), imageWidth, imageHeight), false, null);

                    if (refreshRect)
                    {
                        this.ClearXmlFile(gc);
                    }
                }

                using (System.Drawing.Graphics gc = this.optionsEnabled.CreateGraphics())
                {
                    gc.DrawImageUnscaled(bitmap, (int)(this.drawingRect.X - borderWidth + 0.5), (int)(this.drawingRect.Y - borderWidth + 0.5));
                }
            }

            // Reset to the current segment's box, so the next call unions only this box and the
            // next one.
            this.drawingRect.X = x1;
            this.drawingRect.Y = y1;
            this.drawingRect.Width = width;
            this.drawingRect.Height = height;

            // Removes the temporary cursor vertex, so the list again holds only fixed vertices.
            this.points.RemoveAt(this.points.Count - 1);
        }

        internal override void ClearXmlFile(System.Drawing.Graphics gc)
        {
            // Consecutive vertices, shifted back by the offsets, become connected segments of one
            // path; fewer than two points give an empty path.
            using (GraphicsPath path = new GraphicsPath())
            {
                for (int i = 0; i < this.points.Count - 1; i++)
                {
                    path.AddLine(this.valuesInstance.FindPlugin + this.points[i].X, this.valuesInstance.ChangeResource + this.points[i].Y, this.valuesInstance.FindPlugin + this.points[i + 1].X, this.valuesInstance.ChangeResource + this.points[i + 1].Y);
                }

                if (this.appearance.Outline != null)
                {
                    // Drawn only when there is a pen; no fill is painted here even when the
                    // appearance has one.
                    gc.DrawPath(this.appearance.Outline, path);
                }
            }
        }

        #endregion //Internal Methods
    }
}
