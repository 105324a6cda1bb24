/*
 * Four mouse-driven tools turn gestures on a page of the PdfDocumentView into PDF annotations: a
 * link, a polyline or polygon family, a rubber stamp, and a square or cloud square. Each overrides
 * DockingPaneTree: ReplaceWindow starts a gesture and keeps the page in the inherited firstValues,
 * and RebuildToolbox redraws a rubber band. CleanMenuItem ends a rectangle drag; for the polyline
 * tool it adds a vertex, and CloneActivity builds the annotation. Each redraw goes through a
 * private ListCondition that repaints the viewer into an off-screen bitmap covering the old and
 * new band, then copies it to the screen. Finished annotations take colour, width and dash pattern
 * from a PathVisualAppearance among the viewer's defaults and go to BatchBuildIcon.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing.Imaging;

using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Actions;


namespace MivaFen.View.Win
{
    /// <summary>
    /// Link tool: a left-button drag spans a rectangle that becomes a PdfLinkAnnotation carrying a
    /// PdfUriAction once CleanMenuItem ends the drag.
    /// </summary>
    class GroupCollection : DockingPaneTree
    {
        /// <summary>
        /// Set by ReplaceWindow and cleared by CleanMenuItem; while it is false, RebuildToolbox,
        /// CleanMenuItem and UnregisterSelection do nothing.
        /// </summary>
        bool started;

        /// <summary>
        /// Drag anchor and latest point in viewer coordinates; a press sets both to the same point,
        /// so they stay equal until ListCondition moves currentOrigin.
        /// </summary>
        Point previousOrigin, currentOrigin;

        /// <summary>
        /// Band drawn by the previous redraw, kept so the next repaint can cover it; after the
        /// final redraw it is the rectangle the link is built from.
        /// </summary>
        Rectangle areaRectangle;

        PathVisualAppearance appearance;


        internal GroupCollection(PdfDocumentView viewer)
            :
            base(viewer)
        {
            this.areaRectangle = new Rectangle();

            // The Outline of this appearance sets both the repaint margin and the link border.
            this.appearance = viewer.DefaultLinkAnnotationAppearance;
        }


        /// <summary>
        /// Returns true for any button but the left, and for the left only while previousOrigin
        /// equals currentOrigin, as right after a press or after a drag that ends on its start
        /// point.
        /// </summary>
        internal override bool ConnectImage(Point value, MouseButtons button)
        {
            if (button == MouseButtons.Left)
            {
                if ((previousOrigin.X == currentOrigin.X) && (previousOrigin.Y == currentOrigin.Y))
                {
                    return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Starts a drag only for the left button over a non-null listener. The listener is kept in
        /// firstValues because CleanMenuItem converts the band with it, not with the listener
        /// passed to that call.
        /// </summary>
        internal override void ReplaceWindow(ToolboxAttribute listener, Point value, MouseButtons button)
        {
            if (button == MouseButtons.Left)
            {
                if (listener != null)
                {
                    started = true;

                    previousOrigin = value;
                    currentOrigin = value;

                    firstValues = listener;
                }
            }
        }

        internal override void RebuildToolbox(ToolboxAttribute listener, Point value, MouseButtons fontCollection)
        {
            if (started == true)
            {
                // With RestrictAnnotationsToVisiblePageArea set, the point goes through
                // DeleteDatabase before it can move the band.
                if (namesHeader.RestrictAnnotationsToVisiblePageArea)
                {
                    value = DeleteDatabase(value);
                }

                // Passing true paints the band on top of the repainted page.
                ListCondition(listener, value, true);
            }
        }

        /// <summary>
        /// Ends the drag. The final redraw passes false, so the page is repainted without the band,
        /// and areaRectangle then holds the normalised rectangle used for the link.
        /// </summary>
        internal override void CleanMenuItem(ToolboxAttribute listener, Point value, MouseButtons button)
        {
            if (started == false)
            {
                return;
            }

            // Cleared first, so another call without a new press returns at once.
            started = false;

            if (namesHeader.RestrictAnnotationsToVisiblePageArea)
            {
                value = DeleteDatabase(value);
            }

            // Must run before the annotation is built, since this call writes the final rectangle
            // into areaRectangle.
            ListCondition(firstValues, value, false);


            // create the link annotation
            var urlEvent = new PdfUriAction(DriveToken.RebuildEmulator(4253));

            var url = new PdfLinkAnnotation();
            // UpdatePartition on the press page turns the viewer-space rectangle into the
            // annotation rectangle.
            url.VisualRectangle = firstValues.UpdatePartition(areaRectangle);
            url.Action = urlEvent;

            // Without an Outline the link gets no Border. Otherwise the colour drops its alpha,
            // and only a non-solid DashStyle sets the style to Dashed.
            var linkBorder = this.appearance.Outline;
            if (linkBorder != null)
            {
                url.Border = new PdfAnnotationBorder();
                url.Border.Color = new PdfRgbColor(linkBorder.Color.R, linkBorder.Color.G, linkBorder.Color.B);
                url.Border.Width = linkBorder.Width;
                if (linkBorder.DashStyle != System.Drawing.Drawing2D.DashStyle.Solid)
                {
                    url.Border.Style = PdfAnnotationBorderStyle.Dashed;
                }

                url.Border.DashPattern = PathVisualAppearance.UnregisterPartition(linkBorder);
            }

            BatchBuildIcon(url);
        }



        /// <summary>
        /// Moves the band end to value and repaints; listener is not used. The band is normalised
        /// from its two corners: anchor (100,50) and value (60,80) give X=60, Y=50, width 40,
        /// height 30.
        /// </summary>
        void ListCondition(ToolboxAttribute listener, Point value, bool fontCollection)
        {
            currentOrigin = value;

            int X;
            int width;

            if (previousOrigin.X <= currentOrigin.X)
            {
                X = previousOrigin.X;
                width = currentOrigin.X - previousOrigin.X;
            }
            else
            {
                X = currentOrigin.X;
                width = previousOrigin.X - currentOrigin.X;
            }

            int Y;
            int height;

            if (previousOrigin.Y <= currentOrigin.Y)
            {
                Y = previousOrigin.Y;
                height = currentOrigin.Y - previousOrigin.Y;
            }
            else
            {
                Y = currentOrigin.Y;
                height = previousOrigin.Y - currentOrigin.Y;
            }

            var draggingArea = new Rectangle(X, Y, width, height);

            // Only a non-empty previous band is widened, and only when the new band is not already
            // inside it, so the repaint also covers where the old band was drawn.
            if (!areaRectangle.IsEmpty)
            {
                if (!areaRectangle.Contains(draggingArea))
                {
                    areaRectangle = Rectangle.Union(areaRectangle, draggingArea);
                }
            }


            // Margin added on every side of the repaint area, so a stroke on the band edge falls
            // inside it. A 1-pixel outline gives (int)(1 + 5.5) = 6 pixels; with no outline the
            // margin is 0.
            int outlineWidth = 0;
            if (appearance.Outline != null)
            {
                outlineWidth = (int)(appearance.Outline.Width + 5.5);
            }


            // The bitmap is the repaint area plus twice the margin in each direction; 32-bit ARGB
            // keeps an alpha channel.
            using (Bitmap offScreenBitmap = new Bitmap((areaRectangle.Width + (2 * outlineWidth)), (areaRectangle.Height + (2 * outlineWidth)), PixelFormat.Format32bppArgb))
            {
                using (Graphics offScreenBuilder = Graphics.FromImage(offScreenBitmap))
                {
                    // Shifts drawing so the viewer point (X − margin, Y − margin) lands on the
                    // bitmap origin, letting the page and band be drawn at their usual
                    // coordinates.
                    offScreenBuilder.TranslateTransform((-areaRectangle.X + outlineWidth), (-areaRectangle.Y + outlineWidth));

                    // Render bitmap to the offscreen bitmap
                    namesHeader.NavigateDatabase(offScreenBuilder, new Rectangle((areaRectangle.X - outlineWidth), (areaRectangle.Y - outlineWidth), (areaRectangle.Width + (2 * outlineWidth)), (areaRectangle.Height + (2 * outlineWidth))), false, null);

                    // True during moves draws the band over the repainted page; false on the final
                    // call leaves only the page, which erases the band.
                    if (fontCollection == true)
                    {
                        UnregisterSelection(offScreenBuilder);
                    }
                }
                // The finished bitmap is copied to the screen in one call, at the same
                // margin-adjusted corner used for the translation.
                using (var screenBuilder = namesHeader.CreateGraphics())
                {
                    screenBuilder.DrawImageUnscaled(offScreenBitmap, (areaRectangle.X - outlineWidth), (areaRectangle.Y - outlineWidth));
                }
            }

            // Stored after painting, so the next call repaints over this band.
            areaRectangle.X = X;
            areaRectangle.Y = Y;
            areaRectangle.Width = width;
            areaRectangle.Height = height;
        }

        /// <summary>
        /// Draws the current band through the first resize adorner, cast to DomainEventArgs, using
        /// this tool's appearance. It recomputes the same normalised rectangle as ListCondition and
        /// draws nothing while no drag is active.
        /// </summary>
        internal override void UnregisterSelection(Graphics g)
        {
            if (started == true)
            {
                int X;
                int width;

                if (previousOrigin.X <= currentOrigin.X)
                {
                    X = previousOrigin.X;
                    width = currentOrigin.X - previousOrigin.X;
                }
                else
                {
                    X = currentOrigin.X;
                    width = previousOrigin.X - currentOrigin.X;
                }

                int Y;
                int height;

                if (previousOrigin.Y <= currentOrigin.Y)
                {
                    Y = previousOrigin.Y;
                    height = currentOrigin.Y - previousOrigin.Y;
                }
                else
                {
                    Y = currentOrigin.Y;
                    height = previousOrigin.Y - currentOrigin.Y;
                }

                ((DomainEventArgs)namesHeader.GetAnnotationResizeAdorner(0)).GenerateDeployment(g, new Rectangle(X, Y, width, height), appearance);
            }
        }
    }



    /// <summary>
    /// Polyline, polygon and cloud polygon tool. Each CleanMenuItem call adds a vertex, a vertex
    /// landing near the first one is removed, and CloneActivity turns the collected vertices into
    /// the annotation type chosen at construction.
    /// </summary>
    class DockingPaneInfo : DockingPaneTree
    {
        /// <summary>
        /// Vertices stored relative to the press page's DisconnectAddin and SearchNetwork offsets;
        /// an empty list means no path is in progress. During a redraw the moving point sits
        /// briefly at the end.
        /// </summary>
        List<Point> cachePath;

        /// <summary>
        /// Latest pointer position after any Shift snapping; CleanMenuItem commits this value
        /// rather than its own argument.
        /// </summary>
        Point currentOrigin;

        /// <summary>
        /// Bounds of the previously drawn segment, used like the band rectangle of the rectangle
        /// tools.
        /// </summary>
        RectangleF areaRectangle;

        PathVisualAppearance appearance;

        /// <summary>
        /// Decides in CloneActivity which annotation class is created and whether a closing
        /// duplicate vertex is dropped.
        /// </summary>
        MivaFen.Annotations.PdfAnnotationType annotationType;



        internal DockingPaneInfo(PdfDocumentView viewer, MivaFen.Annotations.PdfAnnotationType type)
            :
            base(viewer)
        {
            this.areaRectangle = new RectangleF();

            this.appearance = viewer.DefaultPolylineAnnotationAppearance;

            this.cachePath = new List<Point>();

            this.annotationType = type;
        }


        /// <summary>
        /// Stores value relative to the press page by subtracting its offsets. Every reader adds
        /// them back, so firstValues must already be set, as ReplaceWindow ensures for the first
        /// vertex.
        /// </summary>
        void CleanQueue(Point value)
        {
            value.X = value.X - firstValues.DisconnectAddin;
            value.Y = value.Y - firstValues.SearchNetwork;

            cachePath.Add(value);
        }

        /// <summary>
        /// Returns false for the left button whatever the point, and true for any other button.
        /// </summary>
        internal override bool ConnectImage(Point value, MouseButtons button)
        {
            if (button != MouseButtons.Left)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only the first left press of a path records the page and the first vertex. Later presses
        /// are ignored while vertices exist, so all vertices share the first page's offsets.
        /// </summary>
        internal override void ReplaceWindow(ToolboxAttribute listener, Point value, MouseButtons button)
        {
            if (button == MouseButtons.Left)
            {
                if (listener != null)
                {
                    if (cachePath.Count == 0)
                    {
                        firstValues = listener;

                        CleanQueue(value);
                    }
                }
            }
        }

        internal override void RebuildToolbox(ToolboxAttribute listener, Point value, MouseButtons fontCollection)
        {
            // Rubber-bands a segment from the last vertex to the pointer once a path has begun.
            if (cachePath.Count > 0)
            {
                if (namesHeader.RestrictAnnotationsToVisiblePageArea)
                {
                    value = DeleteDatabase(value);
                }

                ListCondition(listener, value, true);
            }
        }

        /// <summary>
        /// Commits a vertex. The final redraw snaps and clamps the point into currentOrigin, and
        /// that point, not value, is appended; a release at the press point is therefore removed
        /// again, leaving only the first vertex.
        /// </summary>
        internal override void CleanMenuItem(ToolboxAttribute listener, Point value, MouseButtons button)
        {
            if (cachePath.Count == 0)
            {
                return;
            }

            if (namesHeader.RestrictAnnotationsToVisiblePageArea)
            {
                value = DeleteDatabase(value);
            }

            ListCondition(listener, value, true);


            CleanQueue(currentOrigin);


            // Example: with a 2-pixel outline, a vertex at (1,1) beside a first vertex at (0,0) is
            // 1.41 away, under the margin, so it is removed.
            if (FreeProject())
            {
                cachePath.RemoveAt(cachePath.Count - 1);
            }
        }

        /// <summary>
        /// Builds the annotation from the collected vertices, if there are any, then always empties
        /// the path so the next press starts a new one.
        /// </summary>
        internal override void CloneActivity(ToolboxAttribute listener, Point value, MouseButtons button)
        {
            if (cachePath.Count > 0)
            {
                PdfPolylineAnnotation annotation = null;

                switch (annotationType)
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

                // For the two polygon types a last vertex lying on the first is dropped, since the
                // closing edge already joins them; a polyline keeps it.
                if (annotationType != PdfAnnotationType.Polyline)
                {
                    if (FreeProject())
                    {
                        cachePath.RemoveAt(cachePath.Count - 1);
                    }
                }

                // Orientation is normalised before conversion, so the stored point order depends
                // on winding, not only on click order.
                UpdateStream();

                PdfPoint[] polylinePoints = new PdfPoint[cachePath.Count];
                for (int i = 0; i < cachePath.Count; i++)
                {
                    // Offsets are added back to get viewer coordinates, which SelectTemplate on
                    // the press page converts to PdfPoint values.
                    polylinePoints[i] = firstValues.SelectTemplate(cachePath[i].X + firstValues.DisconnectAddin,
                        cachePath[i].Y + firstValues.SearchNetwork);
                }

                annotation.Points = polylinePoints;

                // A fill alpha below 255 becomes the opacity; alpha 128 gives 128/255 ≈ 0.50. An
                // opaque fill leaves Opacity unchanged.
                SolidBrush polygonFill = this.appearance.Fill;

                if (polygonFill != null)
                {
                    annotation.InteriorColor = new PdfRgbColor(polygonFill.Color.R, polygonFill.Color.G, polygonFill.Color.B);
                    if (polygonFill.Color.A < 255)
                    {
                        annotation.Opacity = (double)polygonFill.Color.A / 255;
                    }
                }


                // When an outline exists, its alpha sets Opacity last and overrides any value
                // taken from the fill.
                Pen polygonBorder = this.appearance.Outline;
                if (polygonBorder != null)
                {
                    annotation.Border = new PdfAnnotationBorder();
                    annotation.Border.Color = new PdfRgbColor(polygonBorder.Color.R, polygonBorder.Color.G, polygonBorder.Color.B);
                    annotation.Border.Width = polygonBorder.Width;

                    if (polygonBorder.DashStyle != System.Drawing.Drawing2D.DashStyle.Solid)
                    {
                        annotation.Border.Style = PdfAnnotationBorderStyle.Dashed;
                    }

                    annotation.Border.DashPattern = PathVisualAppearance.UnregisterPartition(polygonBorder);
                    annotation.Opacity = (double)polygonBorder.Color.A / 255;
                }

                BatchBuildIcon(annotation);

            }

            // Runs even when no vertices were collected.
            cachePath.Clear();
        }





        /// <summary>
        /// Check whether the last point lies close to the first point.
        /// </summary>
        bool FreeProject()
        {
            // Needs at least one vertex; with only one, the distance is 0. The margin is the
            // outline width, or 2 without an outline: with width 3, points (0,0) and (2,2) are
            // 2.83 apart and count as close.
            Point pt1 = cachePath[0];
            Point pt2 = cachePath[cachePath.Count - 1];

            double dist = Math.Sqrt((pt2.X - pt1.X) * (pt2.X - pt1.X) + (pt2.Y - pt1.Y) * (pt2.Y - pt1.Y));

            double margin;
            margin = appearance.Outline == null ? 2d : appearance.Outline.Width;


            return (dist < margin);
        }

        /// <summary>
        /// Reverse the list if the points are clock wise.
        /// </summary>
        private void UpdateStream()
        {
            // Sums (x2 − x1)(y2 + y1) over every edge, including the closing edge from the last
            // vertex to the first. For (0,0),(10,0),(10,10) the sum is −100 and the order is kept;
            // the reverse order sums to 100 and is flipped, so a kept list never has a positive
            // sum.
            int iSum = 0;
            for (int i = 0; i < cachePath.Count; i++)
            {
                var pt1 = (i == 0 ? cachePath[cachePath.Count - 1] : cachePath[i - 1]);
                var pt2 = (i == 0 ? cachePath[i] : cachePath[i]);
                iSum += ((pt2.X - pt1.X) * (pt2.Y + pt1.Y));
            }

            if (iSum > 0)
            {
                cachePath.Reverse();
            }
        }

        /// <summary>
        /// Redraws the segment from the last vertex to value, which becomes currentOrigin. The
        /// moving point is appended so UnregisterSelection draws it as the path end, then removed,
        /// so the vertex count is unchanged on return.
        /// </summary>
        void ListCondition(ToolboxAttribute listener, Point value, bool fontCollection)
        {
            currentOrigin = value;

            int X;
            int width;

            // The last vertex is shifted back into viewer coordinates to anchor the segment.
            Point previousOrigin = cachePath[cachePath.Count - 1];
            previousOrigin.X = previousOrigin.X + firstValues.DisconnectAddin;
            previousOrigin.Y = previousOrigin.Y + firstValues.SearchNetwork;

            // Hold Shift to constrain the segment to horizontal, vertical or diagonal.
            if (Control.ModifierKeys.HasFlag(Keys.Shift))
            {
                // Snapping by angle: dx/dy below tan 22.5° ≈ 0.414 makes the segment vertical,
                // above tan 67.5° ≈ 2.414 horizontal, otherwise a 45° diagonal of length max(dx,
                // dy). From (0,0), pointer (10,100) snaps to (0,100) and (30,20) to (30,30); pure
                // horizontal or vertical moves are left as they are.
                var xSign = Math.Sign(currentOrigin.X - previousOrigin.X);
                var ySign = Math.Sign(currentOrigin.Y - previousOrigin.Y);
                var dx = Math.Abs(currentOrigin.X - previousOrigin.X);
                var dy = Math.Abs(currentOrigin.Y - previousOrigin.Y);

                if (dx != 0 && dy != 0)
                {
                    if ((double)dx / (double)dy < Math.Tan(22.5 * Math.PI / 180))
                    {
                        currentOrigin.X = previousOrigin.X;
                    }
                    else if ((double)dx / (double)dy > Math.Tan(67.5 * Math.PI / 180))
                    {
                        currentOrigin.Y = previousOrigin.Y;
                    }
                    else
                    {
                        var length = Math.Max(dx, dy);
                        currentOrigin.X = previousOrigin.X + xSign * length;
                        currentOrigin.Y = previousOrigin.Y + ySign * length;
                    }

                    // Snapping can move the point, so it passes through DeleteDatabase again when
                    // the restriction is on.
                    if (namesHeader.RestrictAnnotationsToVisiblePageArea)
                    {
                        currentOrigin = DeleteDatabase(currentOrigin);
                    }
                }
            }

            // Appended only for drawing; the RemoveAt at the end undoes it.
            CleanQueue(currentOrigin);

            if (previousOrigin.X <= currentOrigin.X)
            {
                X = previousOrigin.X;
                width = currentOrigin.X - previousOrigin.X;
            }
            else
            {
                X = currentOrigin.X;
                width = previousOrigin.X - currentOrigin.X;
            }

            int Y;
            int height;

            if (previousOrigin.Y <= currentOrigin.Y)
            {
                Y = previousOrigin.Y;
                height = currentOrigin.Y - previousOrigin.Y;
            }
            else
            {
                Y = currentOrigin.Y;
                height = previousOrigin.Y - currentOrigin.Y;
            }

            var draggingArea = new RectangleF(X, Y, width, height);

            // As in the rectangle tools, only a non-empty previous area is widened to include the
            // new segment bounds.
            if (!areaRectangle.IsEmpty)
            {
                if (!areaRectangle.Contains(draggingArea))
                {
                    areaRectangle = RectangleF.Union(areaRectangle, draggingArea);
                }
            }


            int outlineWidth = 0;
            if (appearance.Outline != null)
            {
                outlineWidth = (int)(appearance.Outline.Width + 5.5);
            }

            // The repaint area is the segment bounds grown by the margin on each side, converted
            // by adding 0.5 and truncating. The same corner is used for the translation, the
            // render call and the final copy, so they line up.
            Rectangle viewingArea = new Rectangle((int)(areaRectangle.X - outlineWidth + 0.5), (int)(areaRectangle.Y - outlineWidth + 0.5),
                (int)(areaRectangle.Width + (2 * outlineWidth) + 0.5), (int)(areaRectangle.Height + (2 * outlineWidth) + 0.5));

            using (Bitmap offScreenBitmap = new Bitmap(viewingArea.Width, viewingArea.Height, PixelFormat.Format32bppArgb))
            {
                using (Graphics offScreenBuilder = Graphics.FromImage(offScreenBitmap))
                {
                    // Antialiasing applies to both the page render and the segment path drawn on
                    // this bitmap.
                    offScreenBuilder.SmoothingMode = SmoothingMode.AntiAlias;
                    offScreenBuilder.TranslateTransform((-(int)(areaRectangle.X - outlineWidth + 0.5)), (-(int)(areaRectangle.Y - outlineWidth + 0.5)));

                    // Render bitmap to the offscreen bitmap
                    namesHeader.NavigateDatabase(offScreenBuilder, new Rectangle((int)(areaRectangle.X - outlineWidth + 0.5), (int)(areaRectangle.Y - outlineWidth + 0.5), (int)viewingArea.Width, (int)viewingArea.Height), false, null);

                    if (fontCollection == true)
                    {
                        UnregisterSelection(offScreenBuilder);
                    }
                }
                using (var screenBuilder = namesHeader.CreateGraphics())
                {
                    screenBuilder.DrawImageUnscaled(offScreenBitmap, (int)(areaRectangle.X - outlineWidth + 0.5), (int)(areaRectangle.Y - outlineWidth + 0.5));
                }
            }

            areaRectangle.X = X;
            areaRectangle.Y = Y;
            areaRectangle.Width = width;
            areaRectangle.Height = height;

            // Removes the point appended above, so cachePath holds only committed vertices again.
            cachePath.RemoveAt(cachePath.Count - 1);
        }

        /// <summary>
        /// Draws lines between consecutive vertices in viewer coordinates. Fewer than two vertices
        /// add no line, and nothing is drawn without an outline pen.
        /// </summary>
        internal override void UnregisterSelection(Graphics g)
        {
            using (GraphicsPath everyStep = new GraphicsPath())
            {
                for (int i = 0; i < cachePath.Count - 1; i++)
                {
                    everyStep.AddLine(firstValues.DisconnectAddin + cachePath[i].X,
                        firstValues.SearchNetwork + cachePath[i].Y,
                        firstValues.DisconnectAddin + cachePath[i + 1].X,
                        firstValues.SearchNetwork + cachePath[i + 1].Y);
                }

                if (appearance.Outline != null)
                {
                    g.DrawPath(appearance.Outline, everyStep);
                }
            }
        }
    }



    /// <summary>
    /// Rubber stamp tool: a left-button drag spans a rectangle that becomes a
    /// PdfRubberStampAnnotation; press, move and redraw follow the link tool's steps.
    /// </summary>
    class DialogList : DockingPaneTree
    {
        bool started;

        Point previousOrigin, currentOrigin;

        Rectangle areaRectangle;

        /// <summary>
        /// From DefaultRubberStampAnnotationAppearance. Only its Fill alpha reaches the stamp,
        /// while its Outline sets the repaint margin and the band's look.
        /// </summary>
        PathVisualAppearance appearance;


        internal DialogList(PdfDocumentView viewer)
            :
            base(viewer)
        {
            this.areaRectangle = new Rectangle();

            this.appearance = viewer.DefaultRubberStampAnnotationAppearance;
        }


        /// <summary>
        /// Same rule as the link tool: true for non-left buttons, or while no movement has been
        /// recorded.
        /// </summary>
        internal override bool ConnectImage(Point value, MouseButtons button)
        {
            if (button == MouseButtons.Left)
            {
                if ((previousOrigin.X == currentOrigin.X) && (previousOrigin.Y == currentOrigin.Y))
                {
                    return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Records the anchor and page only on a left press over a non-null listener; any other
        /// press leaves the earlier state as it was.
        /// </summary>
        internal override void ReplaceWindow(ToolboxAttribute listener, Point value, MouseButtons button)
        {
            if (button == MouseButtons.Left)
            {
                if (listener != null)
                {
                    started = true;

                    previousOrigin = value;
                    currentOrigin = value;

                    firstValues = listener;
                }
            }
        }

        internal override void RebuildToolbox(ToolboxAttribute listener, Point value, MouseButtons fontCollection)
        {
            if (started == true)
            {
                if (namesHeader.RestrictAnnotationsToVisiblePageArea)
                {
                    value = DeleteDatabase(value);
                }

                ListCondition(listener, value, true);
            }
        }

        /// <summary>
        /// Repaints without the band one last time, then places a stamp over the stored rectangle.
        /// </summary>
        internal override void CleanMenuItem(ToolboxAttribute listener, Point value, MouseButtons button)
        {
            if (started == false)
            {
                return;
            }

            started = false;

            if (namesHeader.RestrictAnnotationsToVisiblePageArea)
            {
                value = DeleteDatabase(value);
            }

            ListCondition(firstValues, value, false);

            var stampAnnotation = new PdfRubberStampAnnotation();
            // Converted through the press page, not the page passed to this call.
            stampAnnotation.VisualRectangle = firstValues.UpdatePartition(areaRectangle);
            stampAnnotation.StampName = stampAnnotation.StampName;
            // Opacity comes from the fill alpha even at 255, giving 1.0; with no fill, Opacity is
            // not set here.
            SolidBrush stampFill = this.appearance.Fill;
            if (stampFill != null)
            {
                stampAnnotation.Opacity = (double)stampFill.Color.A / 255;
            }

            BatchBuildIcon(stampAnnotation);
        }


        /// <summary>
        /// Same normalise, union, margin and off-screen repaint steps as the link tool; anchor
        /// (20,20) and value (5,40) give a band at (5,20) sized 15 by 20.
        /// </summary>
        void ListCondition(ToolboxAttribute listener, Point value, bool fontCollection)
        {
            currentOrigin = value;

            int X;
            int width;

            if (previousOrigin.X <= currentOrigin.X)
            {
                X = previousOrigin.X;
                width = currentOrigin.X - previousOrigin.X;
            }
            else
            {
                X = currentOrigin.X;
                width = previousOrigin.X - currentOrigin.X;
            }

            int Y;
            int height;

            if (previousOrigin.Y <= currentOrigin.Y)
            {
                Y = previousOrigin.Y;
                height = currentOrigin.Y - previousOrigin.Y;
            }
            else
            {
                Y = currentOrigin.Y;
                height = previousOrigin.Y - currentOrigin.Y;
            }

            var draggingArea = new Rectangle(X, Y, width, height);

            if (!areaRectangle.IsEmpty)
            {
                if (!areaRectangle.Contains(draggingArea))
                {
                    areaRectangle = Rectangle.Union(areaRectangle, draggingArea);
                }
            }


            // An outline width of 2.5 gives (int)8.0 = 8 pixels of margin.
            int outlineWidth = 0;
            if (appearance.Outline != null)
            {
                outlineWidth = (int)(appearance.Outline.Width + 5.5);
            }


            using (Bitmap offScreenBitmap = new Bitmap((areaRectangle.Width + (2 * outlineWidth)), (areaRectangle.Height + (2 * outlineWidth)), PixelFormat.Format32bppArgb))
            {
                using (Graphics offScreenBuilder = Graphics.FromImage(offScreenBitmap))
                {
                    offScreenBuilder.TranslateTransform((-areaRectangle.X + outlineWidth), (-areaRectangle.Y + outlineWidth));

                    // Render bitmap to the offscreen bitmap
                    namesHeader.NavigateDatabase(offScreenBuilder, new Rectangle((areaRectangle.X - outlineWidth), (areaRectangle.Y - outlineWidth), (areaRectangle.Width + (2 * outlineWidth)), (areaRectangle.Height + (2 * outlineWidth))), false, null);

                    if (fontCollection == true)
                    {
                        UnregisterSelection(offScreenBuilder);
                    }
                }
                using (var screenBuilder = namesHeader.CreateGraphics())
                {
                    screenBuilder.DrawImageUnscaled(offScreenBitmap, (areaRectangle.X - outlineWidth), (areaRectangle.Y - outlineWidth));
                }
            }

            // Kept for the next repaint and for the stamp rectangle in CleanMenuItem.
            areaRectangle.X = X;
            areaRectangle.Y = Y;
            areaRectangle.Width = width;
            areaRectangle.Height = height;
        }

        /// <summary>
        /// Draws the band with the first resize adorner and this tool's appearance, only while a
        /// drag is active.
        /// </summary>
        internal override void UnregisterSelection(Graphics g)
        {
            if (started == true)
            {
                int X;
                int width;

                if (previousOrigin.X <= currentOrigin.X)
                {
                    X = previousOrigin.X;
                    width = currentOrigin.X - previousOrigin.X;
                }
                else
                {
                    X = currentOrigin.X;
                    width = previousOrigin.X - currentOrigin.X;
                }

                int Y;
                int height;

                if (previousOrigin.Y <= currentOrigin.Y)
                {
                    Y = previousOrigin.Y;
                    height = currentOrigin.Y - previousOrigin.Y;
                }
                else
                {
                    Y = currentOrigin.Y;
                    height = previousOrigin.Y - currentOrigin.Y;
                }

                ((DomainEventArgs)namesHeader.GetAnnotationResizeAdorner(0)).GenerateDeployment(g, new Rectangle(X, Y, width, height), appearance);
            }
        }
    }



    /// <summary>
    /// Square tool: a left-button drag becomes a PdfSquareAnnotation, or a PdfCloudSquareAnnotation
    /// when cloudBorder is set.
    /// </summary>
    class ReferenceEditor : DockingPaneTree
    {
        /// <summary>
        /// Set at construction; it selects both the default appearance and the annotation class.
        /// </summary>
        bool cloudBorder;

        bool started;

        Point previousOrigin, currentOrigin;

        Rectangle areaRectangle;

        PathVisualAppearance appearance;


        internal ReferenceEditor(PdfDocumentView viewer, bool cloudBorder)
            :
            base(viewer)
        {
            this.areaRectangle = new Rectangle();

            // Cloud and plain squares read separate default appearances from the viewer.
            this.appearance = cloudBorder ? viewer.DefaultCloudSquareAnnotationAppearance : viewer.DefaultSquareAnnotationAppearance;

            this.cloudBorder = cloudBorder;
        }


        /// <summary>
        /// True for non-left buttons, and for a left button before the band has moved off its
        /// anchor.
        /// </summary>
        internal override bool ConnectImage(Point value, MouseButtons button)
        {
            if (button == MouseButtons.Left)
            {
                if ((previousOrigin.X == currentOrigin.X) && (previousOrigin.Y == currentOrigin.Y))
                {
                    return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Begins a drag only for a left press over a non-null listener, and saves that listener as
        /// the page for the final conversion.
        /// </summary>
        internal override void ReplaceWindow(ToolboxAttribute listener, Point value, MouseButtons button)
        {
            if (button == MouseButtons.Left)
            {
                if (listener != null)
                {
                    started = true;

                    previousOrigin = value;
                    currentOrigin = value;

                    firstValues = listener;
                }
            }
        }

        /// <summary>
        /// Redraws the band while a drag is active, first passing the point through DeleteDatabase
        /// when restricted to the visible page area.
        /// </summary>
        internal override void RebuildToolbox(ToolboxAttribute listener, Point value, MouseButtons fontCollection)
        {
            if (started == true)
            {
                if (namesHeader.RestrictAnnotationsToVisiblePageArea)
                {
                    value = DeleteDatabase(value);
                }

                ListCondition(listener, value, true);
            }
        }

        /// <summary>
        /// Same finishing order as the link tool: clear started, repaint without the band, then
        /// build from areaRectangle.
        /// </summary>
        internal override void CleanMenuItem(ToolboxAttribute listener, Point value, MouseButtons button)
        {
            if (started == false)
            {
                return;
            }

            started = false;

            if (namesHeader.RestrictAnnotationsToVisiblePageArea)
            {
                value = DeleteDatabase(value);
            }

            ListCondition(firstValues, value, false);

            PdfSquareAnnotation square = cloudBorder ? new PdfCloudSquareAnnotation() : new PdfSquareAnnotation();
            square.VisualRectangle = firstValues.UpdatePartition(areaRectangle);

            // The fill colour loses its alpha, which becomes Opacity only when below 255.
            SolidBrush squareFill = this.appearance.Fill;
            if (squareFill != null)
            {
                square.InteriorColor = new PdfRgbColor(squareFill.Color.R, squareFill.Color.G, squareFill.Color.B);
                if (squareFill.Color.A < 255)
                {
                    square.Opacity = (double)squareFill.Color.A / 255;
                }
            }

            // If an outline exists, its alpha becomes the final Opacity; alpha 255 gives 1.0 even
            // after a translucent fill set a lower value.
            Pen squareBorder = this.appearance.Outline;
            if (squareBorder != null)
            {
                square.Border = new PdfAnnotationBorder();
                square.Border.Color = new PdfRgbColor(squareBorder.Color.R, squareBorder.Color.G, squareBorder.Color.B);
                square.Border.Width = squareBorder.Width;

                if (squareBorder.DashStyle != System.Drawing.Drawing2D.DashStyle.Solid)
                {
                    square.Border.Style = PdfAnnotationBorderStyle.Dashed;
                }

                square.Border.DashPattern = PathVisualAppearance.UnregisterPartition(squareBorder);
                square.Opacity = (double)squareBorder.Color.A / 255;
            }

            BatchBuildIcon(square);
        }


        /// <summary>
        /// Band redraw with the same steps as the other rectangle tools; listener is unused, and
        /// areaRectangle is only widened when it is already non-empty.
        /// </summary>
        void ListCondition(ToolboxAttribute listener, Point value, bool fontCollection)
        {
            currentOrigin = value;

            int X;
            int width;

            if (previousOrigin.X <= currentOrigin.X)
            {
                X = previousOrigin.X;
                width = currentOrigin.X - previousOrigin.X;
            }
            else
            {
                X = currentOrigin.X;
                width = previousOrigin.X - currentOrigin.X;
            }

            int Y;
            int height;

            if (previousOrigin.Y <= currentOrigin.Y)
            {
                Y = previousOrigin.Y;
                height = currentOrigin.Y - previousOrigin.Y;
            }
            else
            {
                Y = currentOrigin.Y;
                height = previousOrigin.Y - currentOrigin.Y;
            }

            var draggingArea = new Rectangle(X, Y, width, height);

            if (!areaRectangle.IsEmpty)
            {
                if (!areaRectangle.Contains(draggingArea))
                {
                    areaRectangle = Rectangle.Union(areaRectangle, draggingArea);
                }
            }


            int outlineWidth = 0;
            if (appearance.Outline != null)
            {
                outlineWidth = (int)(appearance.Outline.Width + 5.5);
            }


            using (Bitmap offScreenBitmap = new Bitmap((areaRectangle.Width + (2 * outlineWidth)), (areaRectangle.Height + (2 * outlineWidth)), PixelFormat.Format32bppArgb))
            {
                using (Graphics offScreenBuilder = Graphics.FromImage(offScreenBitmap))
                {
                    offScreenBuilder.TranslateTransform((-areaRectangle.X + outlineWidth), (-areaRectangle.Y + outlineWidth));

                    // Render bitmap to the offscreen bitmap
                    namesHeader.NavigateDatabase(offScreenBuilder, new Rectangle((areaRectangle.X - outlineWidth), (areaRectangle.Y - outlineWidth), (areaRectangle.Width + (2 * outlineWidth)), (areaRectangle.Height + (2 * outlineWidth))), false, null);

                    if (fontCollection == true)
                    {
                        UnregisterSelection(offScreenBuilder);
                    }
                }
                using (var screenBuilder = namesHeader.CreateGraphics())
                {
                    screenBuilder.DrawImageUnscaled(offScreenBitmap, (areaRectangle.X - outlineWidth), (areaRectangle.Y - outlineWidth));
                }
            }

            // Saved as the last-drawn band; CleanMenuItem reads it right after its final call
            // here.
            areaRectangle.X = X;
            areaRectangle.Y = Y;
            areaRectangle.Width = width;
            areaRectangle.Height = height;
        }

        /// <summary>
        /// Draws nothing outside a drag; otherwise draws the normalised band through the first
        /// resize adorner.
        /// </summary>
        internal override void UnregisterSelection(Graphics g)
        {
            if (started == true)
            {
                int X;
                int width;

                if (previousOrigin.X <= currentOrigin.X)
                {
                    X = previousOrigin.X;
                    width = currentOrigin.X - previousOrigin.X;
                }
                else
                {
                    X = currentOrigin.X;
                    width = previousOrigin.X - currentOrigin.X;
                }

                int Y;
                int height;

                if (previousOrigin.Y <= currentOrigin.Y)
                {
                    Y = previousOrigin.Y;
                    height = currentOrigin.Y - previousOrigin.Y;
                }
                else
                {
                    Y = currentOrigin.Y;
                    height = previousOrigin.Y - currentOrigin.Y;
                }

                ((DomainEventArgs)namesHeader.GetAnnotationResizeAdorner(0)).GenerateDeployment(g, new Rectangle(X, Y, width, height), appearance);
            }
        }
    }
}
