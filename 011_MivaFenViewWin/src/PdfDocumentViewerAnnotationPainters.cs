/*
 * Four Package subclasses turn mouse input on a PDF view into annotations: a two-point line, a
 * rectangular link, a polyline, polygon or cloud polygon built vertex by vertex, and a rectangular
 * rubber stamp. Each one follows the same cycle. ListPartition anchors the shape and stores the
 * page layout in userDataCache. AddAction redraws a live preview while a drag is active.
 * HideCommand finishes, converts view points to PDF points through that layout and passes the new
 * annotation to ClosePartition; for the poly shapes, HideCommand only adds a vertex and
 * DisconnectTemplate builds the annotation. Every preview repaints the union of the previous and
 * current shape bounds, plus a margin, in an off-screen bitmap and then copies it to the view in
 * one call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
    /// <summary>
    /// Draws a straight line between a fixed end and the cursor. When constructed with
    /// VectorSettings, it instead updates the points of the PdfLineAnnotation held by those
    /// settings rather than creating a new annotation.
    /// </summary>
    internal class DomainProvider : Package
    {
        /// <summary>
        /// True between ListPartition and HideCommand; AddAction and RebuildImage draw nothing
        /// while it is false.
        /// </summary>
        bool isSet;
        /// <summary>
        /// firstPoint is the fixed end and secondPoint follows the cursor; both are in view
        /// coordinates until they are resolved through userDataCache.
        /// </summary>
        PointF firstPoint;
        PointF secondPoint;
        /// <summary>
        /// Bounds of the shape drawn by the previous DrawPreview call, so the next call can repaint
        /// over it.
        /// </summary>
        RectangleF previewBounds = new RectangleF();
        PathVisualAppearance lineAppearance;
        /// <summary>
        /// Records which element of the ConnectClient point array became the fixed end, so
        /// HideCommand can write the points back in their original order.
        /// </summary>
        bool isReverseOrder;
        
        #region ctor.

        /// <summary>
        /// A non-null painterSettings switches the class to editing mode; its RebuildImage flag
        /// stays false until HideCommand sets it back to true.
        /// </summary>
        internal DomainProvider(PdfDocumentView documentView, VectorSettings painterSettings)
            : base(documentView)
        {
            this.lineAppearance = documentView.DefaultLineAnnotationAppearance;
            this.activeVersion = painterSettings;
            if (painterSettings != null)
            {
                painterSettings.RebuildImage = false;
            }
        }
        #endregion

        #region IPdfDocumentViewLayout Methods

        /// <summary>
        /// For the left button this reports whether both ends coincide, which is the case before
        /// any drag and after HideCommand only if the ends were equal; every other button yields
        /// true.
        /// </summary>
        internal override bool TestNetwork(Point location, MouseButtons mouseButtons)
        {
            if (mouseButtons == MouseButtons.Left)
                return ((this.firstPoint.X == this.secondPoint.X) && (this.firstPoint.Y == this.secondPoint.Y));
            else
                return true;
        }

        /// <summary>
        /// userData must be an object array whose element 0 is an int flag (1 means reverse order)
        /// and whose element 1 is a PointF array with at least two entries; any other shape throws
        /// on the casts.
        /// </summary>
        internal override void ConnectClient(object userData)
        {
            object[] objs = (object[])userData;
            this.isReverseOrder = (((int)objs[0]) == 1);
            PointF[] points = (PointF[])objs[1];
            // The chosen element becomes firstPoint and stays fixed; secondPoint is overwritten by
            // the cursor in DrawPreview, so the other element is the end that moves.
            if (this.isReverseOrder)
            {
                this.firstPoint = points[0];
                this.secondPoint = points[1];
            }
            else
            {
                this.firstPoint = points[1];
                this.secondPoint = points[0];
            }
        }

        /// <summary>
        /// Only a left button on a known page layout starts a drag. In editing mode the ends set by
        /// ConnectClient are kept, so the drag moves just secondPoint.
        /// </summary>
        internal override void ListPartition(ActivatorStream pageLayout, Point location, MouseButtons mouseButtons)
        {
            if ((mouseButtons == MouseButtons.Left) && (pageLayout != null))
            {
                this.isSet = true;
                this.userDataCache = pageLayout;
                if (activeVersion == null)
                {
                    this.firstPoint = location;
                    this.secondPoint = location;
                }
            }
        }

        internal override void AddAction(ActivatorStream pageLayout, Point mouseLocation, MouseButtons mouseButtons)
        {
            if (this.isSet)
            {
                // When annotations are restricted to the visible page area, BuildPlugin replaces
                // the cursor position before it is used as the line end.
                if (handlerHeader.RestrictAnnotationsToVisiblePageArea == true)
                {
                    mouseLocation = BuildPlugin(mouseLocation);
                }

                DrawPreview(pageLayout, mouseLocation, true);
            }
        }

        internal override void HideCommand(ActivatorStream pageLayout, Point mouseLocation, MouseButtons mouseButtons)
        {
            if (!this.isSet)
                return;

            // isSet is cleared first, so that later AddAction calls stop drawing and the final
            // DrawPreview leaves no line behind.
            this.isSet = false;

            if (handlerHeader.RestrictAnnotationsToVisiblePageArea == true)
            {
                mouseLocation = BuildPlugin(mouseLocation);
            }

            // drawShape is false here, so this repaint erases the preview instead of drawing it;
            // it also stores the final secondPoint.
            DrawPreview(this.userDataCache, mouseLocation, false);

            if (activeVersion == null)
            {
                PdfLineAnnotation lineAnnotation = new PdfLineAnnotation();

                // Both view points are resolved through the page layout captured in ListPartition,
                // not the one passed to this call.
                lineAnnotation.SetPoints(userDataCache.ResolveSelection(this.firstPoint.X, this.firstPoint.Y), userDataCache.ResolveSelection(this.secondPoint.X, this.secondPoint.Y));

                SolidBrush fill = lineAppearance.Fill;

                if (fill != null)
                {
                    lineAnnotation.InteriorColor = new PdfRgbColor(fill.Color.R, fill.Color.G, fill.Color.B);
                    // A fully opaque fill leaves Opacity at its default; for example, alpha 128
                    // gives 128 / 255 ≈ 0.50.
                    if (fill.Color.A < 255)
                        lineAnnotation.Opacity = (fill.Color.A / 255d);
                }

                Pen outline = lineAppearance.Outline;

                if (outline != null)
                {
                    lineAnnotation.Line = new PdfAnnotationBorder();

                    lineAnnotation.Line.Color = new PdfRgbColor(outline.Color.R, outline.Color.G, outline.Color.B);
                    lineAnnotation.Line.Width = outline.Width;
                    if (outline.DashStyle != DashStyle.Solid)
                        lineAnnotation.Line.Style = PdfAnnotationBorderStyle.Dashed;
                    lineAnnotation.Line.DashPattern = PathVisualAppearance.InsertOutline(outline);
                    // This runs after the fill branch, so whenever an outline exists its alpha
                    // decides Opacity; for example, fill alpha 128 with outline alpha 255 ends as
                    // 1.0.
                    lineAnnotation.Opacity = (outline.Color.A / 255d);
                }                

                this.ClosePartition(lineAnnotation);
            }
            else
            {
                // Setting RebuildImage back to true undoes the constructor's setting once the edit
                // is finished.
                activeVersion.RebuildImage = true;
                PdfPoint point1;
                PdfPoint point2;
                // Trace with isReverseOrder false: ConnectClient put points[1] in firstPoint and
                // points[0] in secondPoint, so passing secondPoint first restores the array order;
                // with true, no swap is needed. Either way the annotation's first point comes from
                // points[0].
                if (this.isReverseOrder)
                {
                    point1 = userDataCache.ResolveSelection(this.firstPoint.X, this.firstPoint.Y);
                    point2 = userDataCache.ResolveSelection(this.secondPoint.X, this.secondPoint.Y);
                }
                else
                {
                    point1 = userDataCache.ResolveSelection(this.secondPoint.X, this.secondPoint.Y);
                    point2 = userDataCache.ResolveSelection(this.firstPoint.X, this.firstPoint.Y);
                }
                (activeVersion.JoinImage.Annotation as PdfLineAnnotation).SetPoints(point1, point2);
                activeVersion.JoinImage.ResolveTeltanex = true;
                // After the new points are set, the settings are refreshed using the view's
                // current zoom and DPI.
                activeVersion.FindFunction(handlerHeader.Zoom, handlerHeader.ActiveDpi);
            }
            // Only firstPoint is reset; secondPoint keeps the last cursor position.
            this.firstPoint = PointF.Empty;
        }

        /// <summary>
        /// Updates secondPoint from the cursor, applies Shift snapping, and repaints the area
        /// covering both the old and the new line. drawShape chooses between redrawing the line and
        /// only restoring the area.
        /// </summary>
        private void DrawPreview(ActivatorStream pageLayout, Point location, bool drawShape)
        {
            this.secondPoint = location;

            // With Shift held, the line snaps to vertical, horizontal or 45°. The thresholds
            // tan(22.5°) ≈ 0.414 and tan(67.5°) ≈ 2.414 split the ratio dx/dy. From (0,0), a
            // cursor at (10,3) gives 3.33, which snaps to (10,0); a cursor at (10,8) gives 1.25,
            // which snaps to the diagonal (10,10). If dx or dy is zero, the line is already on an
            // axis and is left alone.
            if (Control.ModifierKeys.HasFlag(Keys.Shift))
            {
                int sx = Math.Sign(this.secondPoint.X - this.firstPoint.X);
                int sy = Math.Sign(this.secondPoint.Y - this.firstPoint.Y);
                float dx = (float)Math.Abs(this.secondPoint.X - this.firstPoint.X);
                float dy = (float)Math.Abs(this.secondPoint.Y - this.firstPoint.Y);

                if ((dx != 0) && (dy != 0))
                {
                    if (((dx / dy) < Math.Tan(Math.PI / 8))) //between 0 and 22.5 degree
                    {
                        this.secondPoint.X = this.firstPoint.X;
                    }
                    else if ((dx / dy) > Math.Tan(3 * Math.PI / 8)) //between 67.5 and 90 degree
                    {
                        this.secondPoint.Y = this.firstPoint.Y;
                    }
                    else //45 degree
                    {
                        float distance = Math.Max(dx, dy);
                        this.secondPoint.X = (this.firstPoint.X + (sx * distance));
                        this.secondPoint.Y = (this.firstPoint.Y + (sy * distance));
                    }
                    // A 45° snap uses the larger delta on both axes, so the point can leave the
                    // allowed area and is clamped again.
                    if (handlerHeader.RestrictAnnotationsToVisiblePageArea == true)
                    {
                        this.secondPoint = BuildPlugin(this.secondPoint);
                    }
                }
            }

            // The two ends are normalized into a rectangle with a non-negative width and height,
            // whatever the drag direction.
            float x = this.firstPoint.X;
            float width = this.secondPoint.X - this.firstPoint.X;
            if (width < 0)
            {
                x = this.secondPoint.X;
                width = -width;
            }
            float y = this.firstPoint.Y;
            float height = this.secondPoint.Y - this.firstPoint.Y;
            if (height < 0)
            {
                y = this.secondPoint.Y;
                height = -height;
            }

            RectangleF pictureRect = new RectangleF(x, y, width, height);
            // RectangleF.IsEmpty is true when width or height is not positive. In that case no
            // union is made, and only the padded area around the stored rectangle is repainted.
            if (!this.previewBounds.IsEmpty)
            {
                if (!this.previewBounds.Contains(pictureRect))
                {
                    this.previewBounds = RectangleF.Union(this.previewBounds, pictureRect);
                }
            }

            // Margin equals the pen width rounded plus 5 pixels, so thick or anti-aliased strokes
            // are covered; a 2-pixel pen gives (int)7.5 = 7. With no outline, the margin is 0.
            int extraLength = 0;
            if (lineAppearance.Outline != null)
            {
                extraLength = (int)(lineAppearance.Outline.Width + 0.5 + 5);
            }

            int painterWidth = (int)(this.previewBounds.Width + 2 * extraLength + 0.5);
            int painterHeight = (int)(this.previewBounds.Height + 2 * extraLength + 0.5);

            // The whole affected area is composed off-screen and then drawn in one step, which
            // avoids showing a partly redrawn region.
            using (Bitmap buffer = new Bitmap(painterWidth, painterHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(buffer))
                {
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    // The translation maps the padded area's top-left corner to the bitmap origin,
                    // so CloseDialog and RebuildImage can keep drawing in view coordinates.
                    g.TranslateTransform(-(int)(this.previewBounds.X - extraLength + 0.5), -(int)(this.previewBounds.Y - extraLength + 0.5));
                    handlerHeader.CloseDialog(g, new Rectangle((int)(this.previewBounds.X - extraLength + 0.5), (int)(this.previewBounds.Y - extraLength + 0.5), painterWidth, painterHeight), false, null);
                    if (drawShape)
                    {
                        this.RebuildImage(g);
                    }
                }

                // The bitmap is copied back to the same view position it was translated from.
                using (System.Drawing.Graphics screenGraphics = handlerHeader.CreateGraphics())
                {
                    screenGraphics.DrawImageUnscaled(buffer, (int)(this.previewBounds.X - extraLength + 0.5), (int)(this.previewBounds.Y - extraLength + 0.5));
                }
            }

            // Only the current line's rectangle is kept, so the next call repaints exactly this
            // line plus the new one.
            this.previewBounds.X = x;
            this.previewBounds.Y = y;
            this.previewBounds.Width = width;
            this.previewBounds.Height = height;

        }

        /// <summary>
        /// Paints the in-progress line with the outline pen. In editing mode, it also paints resize
        /// handles at both ends.
        /// </summary>
        internal override void RebuildImage(System.Drawing.Graphics screenGraphics)
        {
            if (this.isSet)
            {
                if (lineAppearance.Outline != null)
                {
                    screenGraphics.DrawLine(lineAppearance.Outline, this.firstPoint.X, this.firstPoint.Y, this.secondPoint.X, this.secondPoint.Y);
                }
                if (activeVersion != null)
                {
                    BitmapType resizeAdorner = (BitmapType)handlerHeader.GetAnnotationResizeAdorner(0);
                    using (SolidBrush brush = resizeAdorner.GeneratePackage(handlerHeader.AnnotationSelectionRectangleAppearance))
                    {
                        // The brush built by GeneratePackage is assigned to the shared selection
                        // appearance only for these two calls and is cleared before it is
                        // disposed.
                        handlerHeader.AnnotationSelectionRectangleAppearance.SearchQueue = brush;
                        // Adding 0.5 before truncating rounds positive coordinates to the nearest
                        // pixel; 3.6 becomes 4.
                        resizeAdorner.DisconnectView(screenGraphics, (int)(this.firstPoint.X + 0.5), (int)(this.firstPoint.Y + 0.5), handlerHeader.AnnotationSelectionRectangleAppearance);
                        resizeAdorner.DisconnectView(screenGraphics, (int)(this.secondPoint.X + 0.5), (int)(this.secondPoint.Y + 0.5), handlerHeader.AnnotationSelectionRectangleAppearance);
                        handlerHeader.AnnotationSelectionRectangleAppearance.SearchQueue = null;
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Lets the user drag out a rectangle that becomes a PdfLinkAnnotation. It keeps integer view
    /// coordinates and repaints its preview with the same bitmap technique as the line painter.
    /// </summary>
    internal class ImageScope : Package
    {
        bool isSet;
        Point firstPoint;
        Point secondPoint;
        Rectangle previewBounds = new Rectangle();
        PathVisualAppearance linkAppearance;

        #region ctor.

        internal ImageScope(PdfDocumentView documentView)
            : base(documentView)
        {
            this.linkAppearance = documentView.DefaultLinkAnnotationAppearance;
        }
        #endregion

        #region IPdfDocumentViewLayout Methods

        /// <summary>
        /// For the left button, returns whether the two corners coincide; any other button yields
        /// true.
        /// </summary>
        internal override bool TestNetwork(Point location, MouseButtons mouseButtons)
        {
            if (mouseButtons == MouseButtons.Left)
                return ((this.firstPoint.X == this.secondPoint.X) && (this.firstPoint.Y == this.secondPoint.Y));
            else
                return true;
        }

        /// <summary>
        /// A left button on a known page layout starts the drag, with both corners at the pressed
        /// location.
        /// </summary>
        internal override void ListPartition(ActivatorStream pageLayout, Point location, MouseButtons mouseButtons)
        {
            if (mouseButtons == MouseButtons.Left)
            {
                if (pageLayout != null)
                {
                    this.isSet = true;
                    this.firstPoint = location;
                    this.secondPoint = location;
                    this.userDataCache = pageLayout;
                }
            }
        }
        
        internal override void AddAction(ActivatorStream pageLayout, Point mouseLocation, MouseButtons mouseButtons)
        {
            if (this.isSet)
            {
                if (handlerHeader.RestrictAnnotationsToVisiblePageArea == true)
                {
                    mouseLocation = BuildPlugin(mouseLocation);
                }

                DrawPreview(pageLayout, mouseLocation, true);
            }
        }

        /// <summary>
        /// Ends the drag, erases the preview, and creates the link annotation from the last
        /// rectangle drawn.
        /// </summary>
        internal override void HideCommand(ActivatorStream pageLayout, Point mouseLocation, MouseButtons mouseButtons)
        {
            if (!this.isSet)
                return;

            this.isSet = false;

            if (handlerHeader.RestrictAnnotationsToVisiblePageArea == true)
            {
                mouseLocation = BuildPlugin(mouseLocation);
            }

            DrawPreview(this.userDataCache, mouseLocation, false);

            PdfLinkAnnotation linkAnnotation = new PdfLinkAnnotation();

            // After the final DrawPreview, previewBounds holds the normalized rectangle between
            // the anchor and the release point, and CloseFunction maps it through the captured
            // page layout.
            linkAnnotation.VisualRectangle = userDataCache.CloseFunction(this.previewBounds);

            // The link gets a URI action whose text is produced by EditorProvider.JoinLine.
            PdfUriAction uriAction = new PdfUriAction(EditorProvider.JoinLine(4478));
            linkAnnotation.Action = uriAction;

            Pen border = linkAppearance.Outline;

            // Only the border is copied from the link appearance: its color, width, dash style and
            // pattern. Neither fill nor opacity is set.
            if (border != null)
            {
                linkAnnotation.Border = new PdfAnnotationBorder();

                linkAnnotation.Border.Color = new PdfRgbColor(border.Color.R, border.Color.G, border.Color.B);
                linkAnnotation.Border.Width = border.Width;
                if (border.DashStyle != DashStyle.Solid)
                    linkAnnotation.Border.Style = PdfAnnotationBorderStyle.Dashed;
                linkAnnotation.Border.DashPattern = PathVisualAppearance.InsertOutline(border);
            }

            this.ClosePartition(linkAnnotation);
        }

        /// <summary>
        /// Same repaint logic as the line painter, but with integer rectangles and no
        /// anti-aliasing, so no rounding is needed.
        /// </summary>
        private void DrawPreview(ActivatorStream pageLayout, Point location, bool drawShape)
        {
            this.secondPoint = location;

            int x = this.firstPoint.X;
            int width = this.secondPoint.X - this.firstPoint.X;
            if (width < 0)
            {
                x = this.secondPoint.X;
                width = -width;
            }
            int y = this.firstPoint.Y;
            int height = this.secondPoint.Y - this.firstPoint.Y;
            if (height < 0)
            {
                y = this.secondPoint.Y;
                height = -height;
            }


            Rectangle pictureRect = new Rectangle(x, y, width, height);
            // Rectangle.IsEmpty is true only when X, Y, Width and Height are all zero, so here a
            // zero-width or zero-height previous rectangle still takes part in the union.
            if (!this.previewBounds.IsEmpty)
            {
                if (!this.previewBounds.Contains(pictureRect))
                {
                    this.previewBounds = Rectangle.Union(this.previewBounds, pictureRect);
                }
            }

            int extraLength = 0;
            if (linkAppearance.Outline != null)
            {
                extraLength = (int)(linkAppearance.Outline.Width + 0.5 + 5);
            }

            // The padding is added on each side; with a 1-pixel pen the margin is (int)6.5 = 6, so
            // the bitmap is 12 pixels wider and 12 pixels taller than the bounds.
            int painterWidth = this.previewBounds.Width + 2 * extraLength;
            int painterHeight = this.previewBounds.Height + 2 * extraLength;

            using (Bitmap buffer = new Bitmap(painterWidth, painterHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(buffer))
                {
                    // The translation moves the padded top-left corner (X - margin, Y - margin) to
                    // the bitmap origin.
                    g.TranslateTransform(-this.previewBounds.X + extraLength, -this.previewBounds.Y + extraLength);
                    handlerHeader.CloseDialog(g, new Rectangle(this.previewBounds.X - extraLength, this.previewBounds.Y - extraLength, this.previewBounds.Width + 2 * extraLength, this.previewBounds.Height + 2 * extraLength), false, null);
                    if (drawShape)
                    {
                        this.RebuildImage(g);
                    }
                }

                using (System.Drawing.Graphics screenGraphics = handlerHeader.CreateGraphics())
                {
                    screenGraphics.DrawImageUnscaled(buffer, this.previewBounds.X - extraLength, this.previewBounds.Y - extraLength);
                }
            }

            this.previewBounds.X = x;
            this.previewBounds.Y = y;
            this.previewBounds.Width = width;
            this.previewBounds.Height = height;

        }

        /// <summary>
        /// Draws the current normalized rectangle through the resize adorner, using the link
        /// appearance.
        /// </summary>
        internal override void RebuildImage(System.Drawing.Graphics screenGraphics)
        {
            if (this.isSet)
            {
                int x = this.firstPoint.X;
                int width = this.secondPoint.X - this.firstPoint.X;
                if (width < 0)
                {
                    x = this.secondPoint.X;
                    width = -width;
                }
                int y = this.firstPoint.Y;
                int height = this.secondPoint.Y - this.firstPoint.Y;
                if (height < 0)
                {
                    y = this.secondPoint.Y;
                    height = -height;
                }

                BitmapType resizeAdorner = (BitmapType)handlerHeader.GetAnnotationResizeAdorner(0);

                resizeAdorner.NavigateMemory(screenGraphics, new Rectangle(x, y, width, height), linkAppearance);
            }
        }
        #endregion
    }


    /// <summary>
    /// Builds a polyline, polygon or cloud polygon one vertex at a time. A vertex is added on each
    /// HideCommand, a rubber-band segment from the last vertex follows the cursor, and
    /// DisconnectTemplate creates the annotation and clears the list.
    /// </summary>
    internal class CommandToken : Package
    {
        /// <summary>
        /// Vertices are stored with the page layout's HideStore and DeletePane offsets subtracted;
        /// each use adds the current offsets back.
        /// </summary>
        List<Point> list = new List<Point>();
        /// <summary>
        /// Latest cursor position in view coordinates, possibly snapped by Shift; it becomes the
        /// next vertex on HideCommand.
        /// </summary>
        Point secondPoint;
        RectangleF previewBounds = new RectangleF();
        PathVisualAppearance lineAppearance;
        /// <summary>
        /// Chooses which annotation class DisconnectTemplate creates and whether a closing vertex
        /// is dropped.
        /// </summary>
        PdfAnnotationType parentType;

        #region ctor.

        internal CommandToken(PdfDocumentView documentView, PdfAnnotationType annotationType)
            : base(documentView)
        {
            this.lineAppearance = documentView.DefaultPolylineAnnotationAppearance;
            this.parentType = annotationType;
        }
        #endregion

        #region IPdfDocumentViewLayout Methods

        /// <summary>
        /// Converts a view point into the stored frame by subtracting the layout offsets;
        /// userDataCache must already be set.
        /// </summary>
        private void AddPoint(Point mouseLocation)
        {
            mouseLocation.X = mouseLocation.X - userDataCache.HideStore;
            mouseLocation.Y = mouseLocation.Y - userDataCache.DeletePane;
            this.list.Add(mouseLocation);
        }

        /// <summary>
        /// Returns true for any button other than the left one, and false for the left button.
        /// </summary>
        internal override bool TestNetwork(Point location, MouseButtons mouse)
        {
            return (mouse != MouseButtons.Left);
        }

        /// <summary>
        /// Only the first press records the page layout and the starting vertex; later presses
        /// leave the list alone, because vertices are added in HideCommand.
        /// </summary>
        internal override void ListPartition(ActivatorStream pageLayout, Point location, MouseButtons mouseButtons)
        {
            if (mouseButtons == MouseButtons.Left)
            {
                if (pageLayout != null)
                {
                    if (this.list.Count == 0)
                    {
                        this.userDataCache = pageLayout;
                        this.AddPoint(location);
                    }
                }
            }
        }

        /// <summary>
        /// Once at least one vertex exists, every move redraws the path plus a segment from the
        /// last vertex to the cursor.
        /// </summary>
        internal override void AddAction(ActivatorStream pageLayout, Point mouseLocation, MouseButtons mouseButtons)
        {
            if (this.list.Count > 0)
            {
                if (handlerHeader.RestrictAnnotationsToVisiblePageArea == true)
                {
                    mouseLocation = BuildPlugin(mouseLocation);
                }

                DrawPreview(pageLayout, mouseLocation, true);

            }
        }

        /// <summary>
        /// Unlike the two-point painters, this keeps the shape open. It draws the preview and then
        /// appends the possibly snapped cursor position as a new vertex.
        /// </summary>
        internal override void HideCommand(ActivatorStream pageLayout, Point mouseLocation, MouseButtons mouseButtons)
        {
            if (this.list.Count == 0)
                return;

            if (handlerHeader.RestrictAnnotationsToVisiblePageArea == true)
            {
                mouseLocation = BuildPlugin(mouseLocation);
            }

            DrawPreview(pageLayout, mouseLocation, true);

            this.AddPoint(this.secondPoint);
            // A vertex that lands within the click distance of the first one is discarded. For
            // example, a plain click with no drag on the first vertex leaves a single vertex
            // instead of two equal ones.
            if (IsNearFirstPoint())
            {
                this.list.RemoveAt(this.list.Count - 1);
            }
        }

        /// <summary>
        /// Finishes the shape: it builds the annotation from the stored vertices and always empties
        /// the list afterwards.
        /// </summary>
        internal override void DisconnectTemplate(ActivatorStream pageLayout, Point mouseLocation, MouseButtons mouseButtons)
        {
            if (this.list.Count > 0)
            {
                PdfPolylineAnnotation polyAnnotation = null;
                    
                // The subclass chosen here depends only on the type passed to the constructor.
                switch(this.parentType)
                {
                    case PdfAnnotationType.PolyLine:
                            polyAnnotation = new PdfPolylineAnnotation();
                            break;
                    case PdfAnnotationType.Polygon:
		                    polyAnnotation = new PdfPolygonAnnotation();
                            break;
				    case PdfAnnotationType.CloudPolygon:
		                    polyAnnotation = new PdfCloudPolygonAnnotation();
                            break;
                }
                                 
                // For closed shapes, a final vertex placed back near the start is dropped, so the
                // first vertex is not listed twice.
                if(this.parentType != PdfAnnotationType.PolyLine)
                {
                    if (IsNearFirstPoint())
                    {
                        this.list.RemoveAt(this.list.Count - 1);
                    }
                }

                // Vertex order is normalized before export, so the stored result does not depend
                // on which way the user went round the shape.
                OrientPoints();

                PdfPoint[] polyPoints = new PdfPoint[this.list.Count];

                for (int i = 0; i < this.list.Count; i++)
                {
                    // The layout offsets are added back so that ResolveSelection receives view
                    // coordinates, matching the line and rectangle painters.
                    polyPoints[i] = userDataCache.ResolveSelection(this.list[i].X + userDataCache.HideStore, this.list[i].Y + userDataCache.DeletePane);
                }

                polyAnnotation.Points = polyPoints;

                SolidBrush fill = lineAppearance.Fill;

                if (fill != null)
                {
                    polyAnnotation.InteriorColor = new PdfRgbColor(fill.Color.R, fill.Color.G, fill.Color.B);
                    if (fill.Color.A < 255)
                        polyAnnotation.Opacity = (fill.Color.A / 255d);
                }

                Pen outline = lineAppearance.Outline;

                // As in the line painter, outline alpha is applied after fill alpha and decides
                // Opacity whenever an outline exists.
                if (this.lineAppearance.Outline != null)
                {
                    polyAnnotation.Border = new PdfAnnotationBorder();

                    polyAnnotation.Border.Color = new PdfRgbColor(outline.Color.R, outline.Color.G, outline.Color.B);
                    polyAnnotation.Border.Width = outline.Width;
                    if (outline.DashStyle != DashStyle.Solid)
                        polyAnnotation.Border.Style = PdfAnnotationBorderStyle.Dashed;
                    polyAnnotation.Border.DashPattern = PathVisualAppearance.InsertOutline(outline);
                    polyAnnotation.Opacity = (outline.Color.A / 255d);
                }

                this.ClosePartition(polyAnnotation);
            }
            // The list is cleared even when it was already empty, so the next press starts a new
            // shape.
            this.list.Clear();
        }

        /// <summary>
        /// Measures the straight distance between the first and last stored vertices. The threshold
        /// is the outline width, or 2 when there is no outline; with a 3-pixel pen, (10,10) and
        /// (12,11) are √5 ≈ 2.24 apart, which counts as near.
        /// </summary>
        private bool IsNearFirstPoint()
        {
            Point firstPoint = this.list[0];
            Point actualPoint = this.list[this.list.Count - 1];

            double length = Math.Sqrt((actualPoint.X - firstPoint.X) * (actualPoint.X - firstPoint.X) + (actualPoint.Y - firstPoint.Y) * (actualPoint.Y - firstPoint.Y));

            double distClick;

            if (this.lineAppearance.Outline == null)
            {
                distClick = 2;
            }
            else
            {
                distClick = this.lineAppearance.Outline.Width;
            }

            return (length < distClick);
        }

        /// <summary>
        /// Sums (x_i − x_prev)(y_i + y_prev) around the closed loop. The square
        /// (0,0),(10,0),(10,10),(0,10) gives −200 and is kept, while the same square listed the
        /// other way round gives +200 and is reversed. The kept order runs clockwise on a y-down
        /// screen, and a zero sum leaves the order unchanged.
        /// </summary>
        private void OrientPoints()
        {
            int sum = 0;

            for (int i = 0; i < this.list.Count; i++)
            {
                Point previousPoint = (i == 0 ? this.list[this.list.Count - 1] : this.list[i - 1]);
                sum += (this.list[i].X - previousPoint.X) * (this.list[i].Y + previousPoint.Y);
            }
            if (sum > 0)
            {
                this.list.Reverse();
            }
        }

        /// <summary>
        /// Repaints the area around the newest rubber-band segment. The cursor point is pushed onto
        /// the list for the duration of the call, so RebuildImage draws it, and it is removed again
        /// at the end.
        /// </summary>
        private void DrawPreview(ActivatorStream pageLayout, Point location, bool drawShape)
        {
            this.secondPoint = location;
            // The last vertex is turned back into view coordinates, so the snapping and bounds
            // below can be compared with the cursor.
            Point tailPoint = this.list[this.list.Count - 1];

            tailPoint.X = tailPoint.X + userDataCache.HideStore;
            tailPoint.Y = tailPoint.Y + userDataCache.DeletePane;

            // Shift snapping works as in the line painter but relative to the last vertex, in
            // integer arithmetic; the ratio is computed in double to avoid integer division.
            if (Control.ModifierKeys.HasFlag(Keys.Shift))
            {
                int sx = Math.Sign(this.secondPoint.X - tailPoint.X);
                int sy = Math.Sign(this.secondPoint.Y - tailPoint.Y);
                int dx = Math.Abs(this.secondPoint.X - tailPoint.X);
                int dy = Math.Abs(this.secondPoint.Y - tailPoint.Y);

                if ((dx != 0) && (dy != 0))
                {
                    if ((((double)dx / dy) < Math.Tan(Math.PI / 8))) //between 0 and 22.5 degree
                    {
                        this.secondPoint.X = tailPoint.X;
                    }
                    else if (((double)dx / dy) > Math.Tan(3 * Math.PI / 8)) //between 67.5 and 90 degree
                    {
                        this.secondPoint.Y = tailPoint.Y;
                    }
                    else //45 degree
                    {
                        int distance = Math.Max(dx, dy);
                        this.secondPoint.X = tailPoint.X + (sx * distance);
                        this.secondPoint.Y = tailPoint.Y + (sy * distance);
                    }
                    if (handlerHeader.RestrictAnnotationsToVisiblePageArea == true)
                    {
                        this.secondPoint = BuildPlugin(this.secondPoint);
                    }
                }
            }
            this.AddPoint(this.secondPoint);

            float x = tailPoint.X;
            float width = this.secondPoint.X - tailPoint.X;
            if (width < 0)
            {
                x = this.secondPoint.X;
                width = -width;
            }
            float y = tailPoint.Y;
            float height = this.secondPoint.Y - tailPoint.Y;
            if (height < 0)
            {
                y = this.secondPoint.Y;
                height = -height;
            }

            // The bounds cover only the newest segment, unioned with the previous segment's
            // bounds; earlier segments stay outside the repainted area.
            RectangleF pictureRect = new RectangleF(x, y, width, height);
            if (!this.previewBounds.IsEmpty)
            {
                if (!this.previewBounds.Contains(pictureRect))
                {
                    this.previewBounds = RectangleF.Union(this.previewBounds, pictureRect);
                }
            }

            int extraLength = 0;
            if (lineAppearance.Outline != null)
            {
                extraLength = (int)(lineAppearance.Outline.Width + 0.5 + 5);
            }

            int painterWidth = (int)(this.previewBounds.Width + 2 * extraLength + 0.5);
            int painterHeight = (int)(this.previewBounds.Height + 2 * extraLength + 0.5);


            using (Bitmap buffer = new Bitmap(painterWidth, painterHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(buffer))
                {
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    g.TranslateTransform(-(int)(this.previewBounds.X - extraLength + 0.5), -(int)(this.previewBounds.Y - extraLength + 0.5));
                    handlerHeader.CloseDialog(g, new Rectangle((int)(this.previewBounds.X - extraLength + 0.5), (int)(this.previewBounds.Y - extraLength + 0.5), painterWidth, painterHeight), false, null);
                    if (drawShape)
                    {
                        this.RebuildImage(g);
                    }
                }

                using (System.Drawing.Graphics screenGraphics = handlerHeader.CreateGraphics())
                {
                    screenGraphics.DrawImageUnscaled(buffer, (int)(this.previewBounds.X - extraLength + 0.5), (int)(this.previewBounds.Y - extraLength + 0.5));
                }
            }

            this.previewBounds.X = x;
            this.previewBounds.Y = y;
            this.previewBounds.Width = width;
            this.previewBounds.Height = height;
            // Removing the temporary vertex keeps the list equal to the vertices committed by
            // HideCommand.
            this.list.RemoveAt(this.list.Count - 1);
        }

        /// <summary>
        /// Joins consecutive vertices into an open path and strokes it with the outline pen. With
        /// fewer than two vertices, the path is empty, and with no outline, nothing is drawn.
        /// </summary>
        internal override void RebuildImage(System.Drawing.Graphics screenGraphics)
        {
            using (GraphicsPath tmpGP = new GraphicsPath())
            {
                for (int i = 0; i < this.list.Count - 1; i++)
                {
                    tmpGP.AddLine(userDataCache.HideStore + this.list[i].X, userDataCache.DeletePane + this.list[i].Y, userDataCache.HideStore + this.list[i + 1].X, userDataCache.DeletePane + this.list[i + 1].Y);
                }
                if (lineAppearance.Outline != null)
                {
                    screenGraphics.DrawPath(lineAppearance.Outline, tmpGP);
                }

            }
        }
        #endregion
    }

    /// <summary>
    /// Lets the user drag out a rectangle that becomes a PdfRubberStampAnnotation. The press, drag
    /// and release handling and the integer preview repaint are the same as for the link rectangle.
    /// </summary>
    internal class ToolbarLoader : Package
    {
        bool isSet;
        Point firstPoint;
        Point secondPoint;
        Rectangle previewBounds = new Rectangle();
        PathVisualAppearance stampAppearance;

        #region ctor.

        internal ToolbarLoader(PdfDocumentView documentView)
            : base(documentView)
        {
            this.stampAppearance = documentView.DefaultRubberStampAnnotationAppearance;
        }
        #endregion

        #region IPdfDocumentViewLayout Methods

        internal override bool TestNetwork(Point location, MouseButtons mouseButtons)
        {
            if (mouseButtons == MouseButtons.Left)
                return ((this.firstPoint.X == this.secondPoint.X) && (this.firstPoint.Y == this.secondPoint.Y));
            else
                return true;
        }

        /// <summary>
        /// A left button on a known page layout anchors both corners at the pressed location and
        /// starts the drag.
        /// </summary>
        internal override void ListPartition(ActivatorStream pageLayout, Point location, MouseButtons mouseButtons)
        {
            if ((mouseButtons == MouseButtons.Left) && (pageLayout != null))
            {
                this.isSet = true;
                this.firstPoint = location;
                this.secondPoint = location;
                this.userDataCache = pageLayout;
            }
        }

        internal override void AddAction(ActivatorStream pageLayout, Point mouseLocation, MouseButtons mouseButtons)
        {
            if (this.isSet)
            {
                if (handlerHeader.RestrictAnnotationsToVisiblePageArea == true)
                {
                    mouseLocation = BuildPlugin(mouseLocation);
                }

                DrawPreview(pageLayout, mouseLocation, true);
            }
        }

        /// <summary>
        /// Ends the drag, erases the preview, and creates the stamp from the last normalized
        /// rectangle.
        /// </summary>
        internal override void HideCommand(ActivatorStream pageLayout, Point mouseLocation, MouseButtons mouseButtons)
        {
            if (!this.isSet)
                return;

            this.isSet = false;

            if (handlerHeader.RestrictAnnotationsToVisiblePageArea == true)
            {
                mouseLocation = BuildPlugin(mouseLocation);
            }

            DrawPreview(this.userDataCache, mouseLocation, false);

            PdfRubberStampAnnotation stampAnnotation = new PdfRubberStampAnnotation();
            stampAnnotation.VisualRectangle = userDataCache.CloseFunction(this.previewBounds);
            
            stampAnnotation.StampName = stampAnnotation.StampName;

            SolidBrush fill = stampAppearance.Fill;

            // The fill alpha is applied even when it is 255, so an opaque fill sets Opacity to
            // 1.0; the outline is not copied.
            if (fill != null)
            {
                stampAnnotation.Opacity = (fill.Color.A / 255d);
            }

            this.ClosePartition(stampAnnotation);
        }

        /// <summary>
        /// Same integer repaint as the link painter; the margin comes from the stamp appearance's
        /// outline.
        /// </summary>
        private void DrawPreview(ActivatorStream pageLayout, Point location, bool drawShape)
        {
            this.secondPoint = location;

            int x = this.firstPoint.X;
            int width = this.secondPoint.X - this.firstPoint.X;
            if (width < 0)
            {
                x = this.secondPoint.X;
                width = -width;
            }
            int y = this.firstPoint.Y;
            int height = this.secondPoint.Y - this.firstPoint.Y;
            if (height < 0)
            {
                y = this.secondPoint.Y;
                height = -height;
            }


            Rectangle pictureRect = new Rectangle(x, y, width, height);
            if (!this.previewBounds.IsEmpty)
            {
                if (!this.previewBounds.Contains(pictureRect))
                {
                    this.previewBounds = Rectangle.Union(this.previewBounds, pictureRect);
                }
            }

            int extraLength = 0;
            if (stampAppearance.Outline != null)
            {
                extraLength = (int)(stampAppearance.Outline.Width + 0.5 + 5);
            }

            int painterWidth = this.previewBounds.Width + 2 * extraLength;
            int painterHeight = this.previewBounds.Height + 2 * extraLength;

            using (Bitmap buffer = new Bitmap(painterWidth, painterHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(buffer))
                {
                    g.TranslateTransform(-this.previewBounds.X + extraLength, -this.previewBounds.Y + extraLength);
                    handlerHeader.CloseDialog(g, new Rectangle(this.previewBounds.X - extraLength, this.previewBounds.Y - extraLength, this.previewBounds.Width + 2 * extraLength, this.previewBounds.Height + 2 * extraLength), false, null);
                    if (drawShape)
                    {
                        this.RebuildImage(g);
                    }
                }

                using (System.Drawing.Graphics screenGraphics = handlerHeader.CreateGraphics())
                {
                    screenGraphics.DrawImageUnscaled(buffer, this.previewBounds.X - extraLength, this.previewBounds.Y - extraLength);
                }
            }

            this.previewBounds.X = x;
            this.previewBounds.Y = y;
            this.previewBounds.Width = width;
            this.previewBounds.Height = height;

        }

        /// <summary>
        /// Draws the current normalized rectangle through the resize adorner, using the stamp
        /// appearance.
        /// </summary>
        internal override void RebuildImage(System.Drawing.Graphics screenGraphics)
        {
            if (this.isSet)
            {
                int x = this.firstPoint.X;
                int width = this.secondPoint.X - this.firstPoint.X;
                if (width < 0)
                {
                    x = this.secondPoint.X;
                    width = -width;
                }
                int y = this.firstPoint.Y;
                int height = this.secondPoint.Y - this.firstPoint.Y;
                if (height < 0)
                {
                    y = this.secondPoint.Y;
                    height = -height;
                }

                BitmapType resizeAdorner = (BitmapType)handlerHeader.GetAnnotationResizeAdorner(0);

                resizeAdorner.NavigateMemory(screenGraphics, new Rectangle(x, y, width, height), stampAppearance);
            }
        }
        #endregion
    }
}
