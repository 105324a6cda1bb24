/*
 * Lets the user build a polyline, polygon or cloud polygon annotation one vertex at a time on one
 * VectorSet page, and previews the path while the pointer moves. LoadOutline records the page in
 * previousGenerator and stores the first vertex. ConnectMethod repaints a preview segment from the
 * last vertex to the pointer, and ExitTeltanex commits the previewed point as a new vertex.
 * SplitMethod turns the vertex list into an annotation, passes it to GenerateNode and clears the
 * list. ConnectMethod, ExitTeltanex and SplitMethod do nothing while the list is empty, so
 * LoadOutline must run first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{

    internal class AddinHelper : ImageContext
    {
        /// <summary>
        /// Vertices in the order they were committed, each stored minus previousGenerator.Join and
        /// DisposeContext. Every reader adds that offset back. Redraw appends one temporary preview
        /// vertex and removes it before it returns.
        /// </summary>
        private List<Point> points;
        /// <summary>
        /// Pointer position from the last Redraw, after Shift snapping and clamping. ExitTeltanex
        /// commits this value rather than its own argument, so the new vertex matches what the
        /// preview showed.
        /// </summary>
        private Point currentPoint;
        /// <summary>
        /// Bounding box of the previous preview segment in view coordinates. It is never reset to
        /// empty after construction, so it carries over from one shape to the next.
        /// </summary>
        private RectangleF dirtyRect;
        /// <summary>
        /// The polyline default appearance serves all three annotation types. Its Outline pen draws
        /// the preview and supplies border data, and its Fill supplies the interior color.
        /// </summary>
        private PathVisualAppearance appearance;
        private PdfAnnotationType annotationType;

        internal AddinHelper(PdfDocumentView view, PdfAnnotationType annotationType)
            : base(view)
        {
            dirtyRect = Rectangle.Empty;
            appearance = view.DefaultPolylineAnnotationAppearance;
            points = new List<Point>();
            this.annotationType = annotationType;
        }

        /// <summary>
        /// Converts a view point to the offset-relative form kept in points. The page must already
        /// be in previousGenerator, because its offset is subtracted here.
        /// </summary>
        private void AddPoint(Point point)
        {
            point.X -= previousGenerator.Join;
            point.Y -= previousGenerator.DisposeContext;
            points.Add(point);
        }

        /// <summary>
        /// Returns true for every button except the left one, without looking at the point or the
        /// vertex list.
        /// </summary>
        internal override bool DeleteProcess(Point point, MouseButtons button)
        {
            return button != MouseButtons.Left;
        }

        internal override void LoadOutline(VectorSet page, Point point, MouseButtons button)
        {
            if (button == MouseButtons.Left)
            {
                if (page != null)
                {
                    // Only a press on an empty list starts a shape. While vertices exist, later
                    // presses are ignored here, and further vertices come from ExitTeltanex.
                    if (points.Count == 0)
                    {
                        // The page is set before AddPoint because AddPoint subtracts this page's
                        // offset.
                        previousGenerator = page;

                        AddPoint(point);
                    }
                }
            }
        }

        internal override void ConnectMethod(VectorSet page, Point point, MouseButtons button)
        {
            if (points.Count > 0)
            {
                if (colorID.RestrictAnnotationsToVisiblePageArea)
                {
                    point = DeleteConfig(point);
                }

                Redraw(page, point, true);
            }
        }

        internal override void ExitTeltanex(VectorSet page, Point point, MouseButtons button)
        {
            if (points.Count == 0)
            {
                return;
            }

            if (colorID.RestrictAnnotationsToVisiblePageArea)
            {
                point = DeleteConfig(point);
            }

            // Redraw applies the Shift snapping and stores the result in currentPoint, which is
            // then committed as the new vertex.
            Redraw(page, point, true);

            AddPoint(currentPoint);

            // A vertex landing closer to the first vertex than the outline width (or 2 without an
            // outline) is dropped. For example, first (0,0) and new (1,1) are about 1.41 apart, so
            // with a threshold of 2 the new vertex is removed.
            if (IsLastPointNearFirst())
            {
                points.RemoveAt(points.Count - 1);
            }
        }

        internal override void SplitMethod(VectorSet page, Point point, MouseButtons button)
        {
            if (points.Count > 0)
            {
                // PdfPolygonAnnotation and PdfCloudPolygonAnnotation are assignable to
                // PdfPolylineAnnotation, so one variable holds any of the three.
                PdfPolylineAnnotation annotation = null;

                switch (annotationType)
                {
                    case PdfAnnotationType.PolylineAnnotation:
                        annotation = new PdfPolylineAnnotation();
                        break;
                    case PdfAnnotationType.PolygonAnnotation:
                        annotation = new PdfPolygonAnnotation();
                        break;
                    case PdfAnnotationType.CloudPolygonAnnotation:
                        annotation = new PdfCloudPolygonAnnotation();
                        break;
                }

                // Closed shapes drop a final vertex that lies near the first, because the closing
                // edge already joins them. A polyline keeps that vertex.
                if (annotationType != PdfAnnotationType.PolylineAnnotation)
                {
                    if (IsLastPointNearFirst())
                    {
                        points.RemoveAt(points.Count - 1);
                    }
                }

                NormalizeOrientation();

                var pdfPoints = new PdfPoint[points.Count];

                for (var i = 0; i < points.Count; i++)
                {
                    // Adds the offset back so DeleteStore receives view coordinates.
                    pdfPoints[i] = previousGenerator.DeleteStore(points[i].X + previousGenerator.Join, points[i].Y + previousGenerator.DisposeContext);
                }

                annotation.Points = pdfPoints;

                var fill = appearance.Fill;

                if (fill != null)
                {
                    annotation.InteriorColor = new PdfRgbColor(fill.Color.R, fill.Color.G, fill.Color.B);

                    // The fill alpha sets Opacity only when it is below 255. For example, alpha
                    // 128 gives 128/255, about 0.50.
                    if (fill.Color.A < 255)
                    {
                        annotation.Opacity = (double)fill.Color.A / 255;
                    }
                }

                var outline = appearance.Outline;

                if (outline != null)
                {
                    annotation.Border = new PdfAnnotationBorder();
                    annotation.Border.Color = new PdfRgbColor(outline.Color.R, outline.Color.G, outline.Color.B);
                    annotation.Border.Width = outline.Width;

                    // Any dash style other than Solid marks the border Dashed. SaveNetwork
                    // supplies the dash pattern in both cases.
                    if (outline.DashStyle != System.Drawing.Drawing2D.DashStyle.Solid)
                    {
                        annotation.Border.Style = PdfAnnotationBorderStyle.Dashed;
                    }

                    annotation.Border.DashPattern = PathVisualAppearance.SaveNetwork(outline);
                    // With an outline present, its alpha always sets Opacity and replaces any fill
                    // value. A fill alpha of 128 with an opaque pen ends at 1.0.
                    annotation.Opacity = (double)outline.Color.A / 255;
                }

                GenerateNode(annotation);
            }

            // Clearing after the annotation is made returns the helper to its empty state, ready
            // for a new LoadOutline.
            points.Clear();
        }

        /// <summary>
        /// Measures the Euclidean distance from the first to the last vertex and returns true when
        /// it is below the outline width, or below 2 without an outline. Needs at least one vertex;
        /// both callers only call it once the list is non-empty.
        /// </summary>
        private bool IsLastPointNearFirst()
        {
            Point first = points[0];
            Point last = points[points.Count - 1];

            double length = Math.Sqrt((last.X - first.X) * (last.X - first.X) + (last.Y - first.Y) * (last.Y - first.Y));

            double minLength = appearance.Outline == null ? 2 : appearance.Outline.Width;

            return length < minLength;
        }

        /// <summary>
        /// Sums (x[i]-x[i-1])*(y[i]+y[i-1]) over every edge, including the closing edge from last
        /// to first, which gives twice the signed area. A positive sum reverses the list, so
        /// afterwards the sum is zero or negative. For example, (0,0),(10,0),(10,10) sums to -100
        /// and stays; the reverse order sums to +100 and is flipped.
        /// </summary>
        private void NormalizeOrientation()
        {
            int sum = 0;

            for (int i = 0; i < points.Count; ++i)
            {
                Point p1 = (i == 0) ? points[points.Count - 1] : points[i - 1];
                sum += (points[i].X - p1.X) * (points[i].Y + p1.Y);
            }

            if (sum > 0)
            {
                points.Reverse();
            }
        }

        /// <summary>
        /// Paints one preview frame. The view under the old and new segment is redrawn into an
        /// offscreen bitmap, the path is drawn over it with the pointer as a temporary last vertex,
        /// and the bitmap is copied onto the control.
        /// </summary>
        private void Redraw(VectorSet page, Point point, bool drawShape)
        {
            currentPoint = point;

            // The last stored vertex, converted back to view coordinates so it can be compared
            // with point.
            Point lastPoint = points[points.Count - 1];
            lastPoint.X += previousGenerator.Join;
            lastPoint.Y += previousGenerator.DisposeContext;

            // With Shift held, the segment snaps to vertical, horizontal or 45 degrees. A ratio
            // absX/absY below tan 22.5° (about 0.414) copies X, above tan 67.5° (about 2.414)
            // copies Y, otherwise both legs take the larger length. From (0,0), pointer (10,3)
            // becomes (10,0) and pointer (10,8) becomes (10,10).
            if (Control.ModifierKeys.HasFlag(Keys.Shift))
            {
                int signX = Math.Sign(currentPoint.X - lastPoint.X);
                int signY = Math.Sign(currentPoint.Y - lastPoint.Y);
                int absX = Math.Abs(currentPoint.X - lastPoint.X);
                int absY = Math.Abs(currentPoint.Y - lastPoint.Y);

                // A zero leg means the segment is already axis-aligned, and skipping it also
                // avoids dividing by zero.
                if (absX != 0 && absY != 0)
                {
                    if ((double)absX / absY < Math.Tan(Math.PI / 8))
                    {
                        currentPoint.X = lastPoint.X;
                    }
                    else if ((double)absX / absY > Math.Tan(3 * Math.PI / 8))
                    {
                        currentPoint.Y = lastPoint.Y;
                    }
                    else
                    {
                        int abs = Math.Max(absX, absY);

                        currentPoint.X = lastPoint.X + signX * abs;
                        currentPoint.Y = lastPoint.Y + signY * abs;
                    }

                    // Snapping can move the point, so the clamp is applied again.
                    if (colorID.RestrictAnnotationsToVisiblePageArea)
                    {
                        currentPoint = DeleteConfig(currentPoint);
                    }

                }
            }

            // The temporary vertex makes ToggleMenuItem draw the segment out to the pointer.
            AddPoint(currentPoint);

            float x = lastPoint.X;
            float width = currentPoint.X - lastPoint.X;

            if (width < 0)
            {
                x = currentPoint.X;
                width = -width;
            }

            float y = lastPoint.Y;
            float height = currentPoint.Y - lastPoint.Y;

            if (height < 0)
            {
                y = currentPoint.Y;
                height = -height;
            }

            RectangleF CurrentRect = new RectangleF(x, y, width, height);

            // The union with the previous segment's box makes this frame also repaint where the
            // old preview segment was drawn.
            if (dirtyRect != RectangleF.Empty)
            {
                if (!dirtyRect.Contains(CurrentRect))
                {
                    dirtyRect = RectangleF.Union(dirtyRect, CurrentRect);
                }
            }
            else
            {
                dirtyRect = CurrentRect;
            }

            int borderWidth = 0;

            if (appearance.Outline != null)
            {
                // Margin for the pen's thickness. A width of 1 gives (int)6.5, which is 6 pixels
                // on each side.
                borderWidth = (int)(appearance.Outline.Width + 5.5);
            }

            // At least 1 pixel, so a zero-size area still yields a valid Bitmap. Adding 0.5 before
            // the int cast rounds positive sizes.
            int newWidth = Math.Max(1, (int)(dirtyRect.Width + 2 * borderWidth + 0.5));
            int newHeight = Math.Max(1, (int)(dirtyRect.Height + 2 * borderWidth + 0.5));

            using (Bitmap bmp = new Bitmap(newWidth, newHeight, PixelFormat.Format32bppArgb))
            {
                using (System.Drawing.Graphics gph = System.Drawing.Graphics.FromImage(bmp))
                {
                    gph.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                    // Maps the view point at the dirty area's top-left minus the margin to bitmap
                    // (0,0), matching the rectangle given to BatchBuildView and the copy position
                    // below.
                    gph.TranslateTransform(-(int)(dirtyRect.X - borderWidth + 0.5), -(int)(dirtyRect.Y - borderWidth + 0.5));

                    colorID.BatchBuildView(gph, new Rectangle((int)(dirtyRect.X - borderWidth + 0.5), (int)(dirtyRect.Y - borderWidth + 0.5), newWidth, newHeight), false, null);

                    if (drawShape)
                    {
                        ToggleMenuItem(gph);
                    }
                }

                using (System.Drawing.Graphics gph = colorID.CreateGraphics())
                {
                    gph.DrawImageUnscaled(bmp, (int)(dirtyRect.X - borderWidth + 0.5), (int)(dirtyRect.Y - borderWidth + 0.5));
                }
            }

            // Keeps only this segment's box, so the next frame unions exactly the old and the new
            // segment.
            dirtyRect.X = x;
            dirtyRect.Y = y;
            dirtyRect.Width = width;
            dirtyRect.Height = height;

            // Removes the temporary vertex, leaving points as it was before the call.
            points.RemoveAt(points.Count - 1);
        }

        /// <summary>
        /// Adds one line for each consecutive pair of vertices, restoring the offset; fewer than
        /// two vertices give an empty path. The path is not closed, even for polygons, and nothing
        /// is drawn without an Outline pen.
        /// </summary>
        internal override void ToggleMenuItem(System.Drawing.Graphics graphics)
        {
            using (System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath())
            {
                for (int i = 0; i < points.Count - 1; ++i)
                {
                    path.AddLine(previousGenerator.Join + points[i].X, previousGenerator.DisposeContext + points[i].Y, previousGenerator.Join + points[i + 1].X, previousGenerator.DisposeContext + points[i + 1].Y);
                }

                if (appearance.Outline != null)
                {
                    graphics.DrawPath(appearance.Outline, path);
                }
            }
        }
    }
}
