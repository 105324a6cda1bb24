/*
 * Collects clicked points into a polyline, polygon or cloud polygon annotation and previews the
 * edge being drawn. Delete stores the first point. RemoveSymbol previews a segment from the last
 * stored point to the current location. UnregisterClient commits that location as a new vertex.
 * OpenView builds the annotation of the type given at construction, passes it to AllocateNode and
 * clears the list. Points are kept relative to the OpenView and CopyForm offsets of pathPosition,
 * and those offsets are added back whenever the points are drawn or mapped with SplitPane.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Annotations;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using MivaFen.Graphics;
namespace MivaFen.View.Win
{
    internal class OutlineCollection : WindowLayout
    {
        /// <summary>
        /// Vertices stored relative to the page offsets; an empty list means no shape is in
        /// progress.
        /// </summary>
        private List<Point> points;
        /// <summary>
        /// Location from the latest preview after optional snapping and clamping; UnregisterClient
        /// commits this value, not its raw argument.
        /// </summary>
        private Point currentPoint;
        private RectangleF lastBounds;
        private PathVisualAppearance appearance;
        private PdfAnnotationType annotationType;
        internal OutlineCollection(PdfDocumentView view, PdfAnnotationType type)
            : base(view)
        {
            this.lastBounds = Rectangle.Empty;
            this.appearance = view.DefaultPolylineAnnotationAppearance;
            this.points = new List<Point>();
            this.annotationType = type;
        }
        /// <summary>
        /// Subtracting the page offsets stores a control point relative to the page, so (150,220)
        /// with offsets 100 and 200 becomes (50,20). Every reader adds the offsets back.
        /// </summary>
        private void AddPoint(Point point)
        {
            point.X = point.X - this.pathPosition.OpenView;
            point.Y = point.Y - this.pathPosition.CopyForm;
            this.points.Add(point);
        }
        internal override bool CloneOutline(System.Drawing.Point location, MouseButtons button)
        {
            // Returns true for every button except the left one.
            return (button != MouseButtons.Left);
        }
        internal override void Delete(PathTable page, Point location, MouseButtons button)
        {
            if (button == MouseButtons.Left)
            {
                if (page != null)
                {
                    // Only the first press of a shape sets pathPosition and a vertex. Later
                    // presses are ignored here because UnregisterClient adds the following
                    // vertices.
                    if (this.points.Count == 0)
                    {
                        this.pathPosition = page;
                        this.AddPoint(location);
                    }
                }
            }
        }
        internal override void RemoveSymbol(PathTable page, Point location, MouseButtons button)
        {
            if (this.points.Count > 0)
            {
				if (this.syncObjectInstance.RestrictAnnotationsToVisiblePageArea)
				{
					location = this.CopyActivity(location);
				}
                this.DrawPreview(page, location, true);
            }
        }
        internal override void UnregisterClient(PathTable page, Point location, MouseButtons button)
        {
            if (this.points.Count == 0)
            {
                return;
            }
			if (this.syncObjectInstance.RestrictAnnotationsToVisiblePageArea)
			{
				location = this.CopyActivity(location);
			}
            // DrawPreview refreshes currentPoint, including Shift snapping, so the committed
            // vertex matches the segment last shown.
            this.DrawPreview(page, location, true);
            this.AddPoint(this.currentPoint);
            // A vertex placed back within tolerance of the first one is not kept. This includes a
            // release right where the shape began, which would otherwise duplicate the first
            // point.
            if (this.IsLastPointNearFirst())
            {
                this.points.RemoveAt(this.points.Count - 1);
            }
        }
        internal override void OpenView(PathTable page, Point location, MouseButtons button)
        {
            if (this.points.Count > 0)
            {
                PdfPolylineAnnotation annotation = null;
                switch (this.annotationType)
                {
                    case PdfAnnotationType.Polyline:
                        {
                            annotation = new PdfPolylineAnnotation();
                            break;
                        }
                    case PdfAnnotationType.Polygon:
                        {
                            annotation = new PdfPolygonAnnotation();
                            break;
                        }
                    case PdfAnnotationType.CloudPolygon:
                        {
                            annotation = new PdfCloudPolygonAnnotation();
                            break;
                        }
                }
                // For polygon types the closing edge is implied, so a last point within tolerance
                // of the first is removed; a polyline keeps it.
                if (this.annotationType != PdfAnnotationType.Polyline)
                {
                    if (this.IsLastPointNearFirst())
                    {
                        this.points.RemoveAt(this.points.Count - 1);
                    }
                }
                // Normalizing here means the PdfPoint array below is built in the fixed winding
                // order.
                this.NormalizeOrientation();
                PdfPoint[] pdfPoints = new PdfPoint[this.points.Count];
                for (int i = 0; i < this.points.Count; i++)
                {
                    // Each stored point has the page offsets added back before SplitPane maps it,
                    // restoring the control coordinates it was clicked at.
                    pdfPoints[i] = this.pathPosition.SplitPane(this.points[i].X + this.pathPosition.OpenView, this.points[i].Y + this.pathPosition.CopyForm);
                }
                annotation.Points = pdfPoints;
                SolidBrush fill = this.appearance.Fill;
                if (fill != null)
                {
                    annotation.InteriorColor = new PdfRgbColor(fill.Color.R, fill.Color.G, fill.Color.B);
                    // Opacity comes from the fill only when the fill is translucent; alpha 191
                    // gives about 0.749.
                    if (fill.Color.A < 255)
                    {
                        annotation.Opacity = fill.Color.A / 255.0;
                    }
                }
                Pen outline = this.appearance.Outline;
                if (outline != null)
                {
                    annotation.Border = new PdfAnnotationBorder();
                    annotation.Border.Color = new PdfRgbColor(outline.Color.R, outline.Color.G, outline.Color.B);
                    annotation.Border.Width = outline.Width;
                    if (outline.DashStyle != System.Drawing.Drawing2D.DashStyle.Solid)
                    {
                        annotation.Border.Style = PdfAnnotationBorderStyle.Dashed;
                    }
                    annotation.Border.DashPattern = PathVisualAppearance.EditResource(outline);
                    // This is set whenever an outline exists, so it replaces any opacity taken
                    // from the fill above; an opaque outline gives 1.0.
                    annotation.Opacity = outline.Color.A / 255.0;
                }
                this.AllocateNode(annotation);
            }
            // The list is cleared even when no points were collected, which ends the shape in
            // every case.
            this.points.Clear();
        }
        /// <summary>
        /// Compares the Euclidean distance between the first and last vertex with the outline
        /// width, or with 2 when there is no outline. For example, first (0,0) and last (1,1) are
        /// 1.414 apart, which is within a tolerance of 2. At least one point is required, and with
        /// exactly one point the distance is 0.
        /// </summary>
        private bool IsLastPointNearFirst()
        {
            Point firstPoint = this.points[0];
            Point lastPoint = this.points[this.points.Count - 1];
            double distance = Math.Sqrt((lastPoint.X - firstPoint.X) * (lastPoint.X - firstPoint.X) + (lastPoint.Y - firstPoint.Y) * (lastPoint.Y - firstPoint.Y));
            double tolerance = this.appearance.Outline == null ? 1 * 2.0 : this.appearance.Outline.Width;
            return (distance < tolerance);
        }
        /// <summary>
        /// Sums (x - prevX) * (y + prevY) around the closed loop, and the sign of the sum gives the
        /// winding. The square (0,0),(1,0),(1,1),(0,1), clockwise on screen with y growing
        /// downward, gives terms 0, 0, 0 and -2, so its order stays. The opposite order sums to +2
        /// and is reversed. A zero sum leaves the list unchanged.
        /// </summary>
        private void NormalizeOrientation()
        {
            int area = 0;
            int index = 0;
            while (index < this.points.Count)
            {
                Point previousPoint = index == 0 ? (this.points[this.points.Count - 1]) : (this.points[index - 1]);
                area += (this.points[index].X - previousPoint.X) * (this.points[index].Y + previousPoint.Y);
                index++;
            }
            if (area > 0)
            {
                this.points.Reverse();
            }
        }
        private void DrawPreview(PathTable page, Point location, bool drawShape)
        {
            this.currentPoint = location;
            // The last vertex is copied and shifted back to control coordinates so it can be
            // compared with the raw location.
            Point lastPoint = this.points[this.points.Count - 1];
            lastPoint.X = lastPoint.X + this.pathPosition.OpenView;
            lastPoint.Y += this.pathPosition.CopyForm;
            // With Shift held, the segment snaps to a multiple of 45 degrees. The thresholds
            // tan(π/8) ≈ 0.414 and tan(3π/8) ≈ 2.414 split the range: dx/dy below 0.414 gives a
            // vertical segment, above 2.414 a horizontal one, and anything between gives a
            // diagonal of length max(dx, dy). For dx 10 and dy 8 the ratio is 1.25, so both
            // offsets become 10 with their original signs. A segment with dx or dy already 0 is
            // left alone.
            if (Control.ModifierKeys.HasFlag(Keys.Shift))
            {
                int signX = Math.Sign(this.currentPoint.X - lastPoint.X);
                int signY = Math.Sign(this.currentPoint.Y - lastPoint.Y);
                int deltaX = Math.Abs(this.currentPoint.X - lastPoint.X);
                int deltaY = Math.Abs(this.currentPoint.Y - lastPoint.Y);
                if (deltaX != 0 && deltaY != 0)
                {
                    if ((float)deltaX / deltaY < Math.Tan(Math.PI / 8))
                    {
                        this.currentPoint.X = lastPoint.X;
                    }
                    else
                        if ((float)deltaX / deltaY > Math.Tan(3 * Math.PI / 8))
                        {
                            this.currentPoint.Y = lastPoint.Y;
                        }
                        else
                        {
                            int delta = Math.Max(deltaX, deltaY);
                            this.currentPoint.X = lastPoint.X + (signX * delta);
                            this.currentPoint.Y = lastPoint.Y + (signY * delta);
                        }
                    // Snapping can move the point away from the location the earlier clamp
                    // produced, so it is clamped again.
                    if (this.syncObjectInstance.RestrictAnnotationsToVisiblePageArea)
                    {
                        this.currentPoint = this.CopyActivity(this.currentPoint);
                    }
                }
            }
            // The preview vertex exists only for the duration of this call, so ReplaceDockingPane
            // draws the rubber-band segment together with the committed edges.
            this.AddPoint(this.currentPoint);
            float left = lastPoint.X;
            float width = this.currentPoint.X - lastPoint.X;
            if (width < 0)
            {
                left = this.currentPoint.X;
                width = -width;
            }
            float top = lastPoint.Y;
            float height = this.currentPoint.Y - lastPoint.Y;
            if (height < 0)
            {
                top = this.currentPoint.Y;
                height = -height;
            }
            RectangleF bounds = new RectangleF(left, top, width, height);
            // The first preview takes the segment's box as it is. Later previews union it with the
            // previous segment's box so that one repaint covers both the old and the new segment.
            if (this.lastBounds != RectangleF.Empty)
            {
                if (!this.lastBounds.Contains(bounds))
                {
                    this.lastBounds = RectangleF.Union(this.lastBounds, bounds);
                }
            }
            else
            {
                this.lastBounds = bounds;
            }
            int margin = 0;
            if (this.appearance.Outline != null)
            {
                margin = (int)((this.appearance.Outline.Width) + 5.5);
            }
            // Sizes are rounded to the nearest pixel and kept at least 1, because Bitmap throws
            // ArgumentException for a zero width or height, as happens with a purely horizontal
            // segment and no outline.
            int bitmapWidth = Math.Max(1, (int)(this.lastBounds.Width + (2 * margin) + 0.5));
            int bitmapHeight = Math.Max(1, (int)(this.lastBounds.Height + (2 * margin) + 0.5));
            using (Bitmap bitmap = new Bitmap(bitmapWidth, bitmapHeight, PixelFormat.Format32bppArgb))
            {
                using (System.Drawing.Graphics bitmapGraphics = System.Drawing.Graphics.FromImage(bitmap))
                {
                    bitmapGraphics.SmoothingMode = SmoothingMode.AntiAlias;
                    // The same rounded offset is used for the transform, the QuoteIcon rectangle
                    // and the final copy, so the bitmap lines up with the screen area it replaces.
                    bitmapGraphics.TranslateTransform(-(int)(this.lastBounds.X - margin + 0.5), -(int)(this.lastBounds.Y - margin + 0.5));
                    this.syncObjectInstance.QuoteIcon(bitmapGraphics, new System.Drawing.Rectangle((int)(this.lastBounds.X - margin + 0.5), (int)(this.lastBounds.Y - margin + 0.5), bitmapWidth, bitmapHeight), false, null);
                    if (drawShape)
                    {
                        this.ReplaceDockingPane(bitmapGraphics);
                    }
                }
                using (System.Drawing.Graphics controlGraphics = this.syncObjectInstance.CreateGraphics())
                {
                    controlGraphics.DrawImageUnscaled(bitmap, (int)(this.lastBounds.X - margin + 0.5), (int)(this.lastBounds.Y - margin + 0.5));
                }
            }
            // Only the current segment's box is kept, and it becomes the area the next preview
            // must repaint.
            this.lastBounds.X = left;
            this.lastBounds.Y = top;
            this.lastBounds.Width = width;
            this.lastBounds.Height = height;
            // Removes the temporary preview vertex so the list again holds only committed points.
            this.points.RemoveAt(this.points.Count - 1);
        }
        internal override void ReplaceDockingPane(System.Drawing.Graphics graphics)
        {
            using (GraphicsPath path = new GraphicsPath())
            {
                // Joins consecutive vertices with lines after adding the page offsets back; with
                // fewer than two points the path stays empty, and without an outline nothing is
                // drawn.
                for (int i = 0; i < this.points.Count - 1; i++)
                {
                    path.AddLine(this.pathPosition.OpenView + this.points[i].X, this.pathPosition.CopyForm + this.points[i].Y, this.pathPosition.OpenView + this.points[i + 1].X, this.pathPosition.CopyForm + this.points[i + 1].Y);
                }
                if (this.appearance.Outline != null)
                {
                    graphics.DrawPath(this.appearance.Outline, path);
                }
            }
        }
    }
}
