/*
 * Draws a circle annotation by dragging out its bounding box. Delete starts a drag on the left
 * button over a non-null page, and RemoveSymbol extends the box and repaints live feedback while
 * the drag is active. UnregisterClient ends the drag, removes the feedback, turns the final box
 * into the annotation rectangle with NavigatePath, styles it from the view's default circle
 * appearance and hands it to AllocateNode. ReplaceDockingPane paints the in-progress ellipse, both
 * for the feedback bitmap and when called from outside.
 */
namespace MivaFen.View.Win
{
    using System.Drawing;
    using System.Windows.Forms;
    using MivaFen.Annotations;
    using MivaFen.Graphics;

    internal class EditorEventArgs : WindowLayout
    {
        /// <summary>
        /// Only Delete sets this and only UnregisterClient clears it. RemoveSymbol,
        /// UnregisterClient and ReplaceDockingPane do nothing while it is false, so a press must
        /// come first.
        /// </summary>
        private bool isDrawing;
        private Point startPoint;
        private Point endPoint;
        /// <summary>
        /// Holds the normalized box from the previous feedback pass, so the next pass repaints both
        /// the old and the new area.
        /// </summary>
        private Rectangle feedbackRectangle;
        private PathVisualAppearance appearance;

        internal EditorEventArgs(PdfDocumentView view) : base(view)
        {
            this.feedbackRectangle = new Rectangle();
            this.appearance = view.DefaultCircleAnnotationAppearance;
        }

        internal override bool CloneOutline(Point point, MouseButtons button)
        {
            // With no drag, start equals end and the result is true for any button; after a drag,
            // only a non-left button gives true.
            if ((this.startPoint.X != this.endPoint.X) || (this.startPoint.Y != this.endPoint.Y))
            {
                return button != MouseButtons.Left;
            }
            return true;
        }

        internal override void Delete(PathTable page, Point point, MouseButtons button)
        {
            if (button == MouseButtons.Left)
            {
                if (page != null)
                {
                    this.isDrawing = true;
                    this.startPoint = point;
                    this.endPoint = point;
                    this.pathPosition = page;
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
                this.DrawFeedback(page, point, true);
            }
        }

        internal override void UnregisterClient(PathTable page, Point point, MouseButtons button)
        {
            if (this.isDrawing)
            {
                this.isDrawing = false;

                if (syncObjectInstance.RestrictAnnotationsToVisiblePageArea)
                {
                    point = CopyActivity(point);
                }

                // Passing false repaints the covered region without the ellipse, which removes the
                // feedback. It also leaves feedbackRectangle equal to the final normalized box
                // that is read next.
                this.DrawFeedback(this.pathPosition, point, false);

                PdfCircleAnnotation annotation = new PdfCircleAnnotation();
                // No size check is made, so a click without movement yields a 0 by 0 box that is
                // still converted and stored.
                annotation.VisualRectangle = this.pathPosition.NavigatePath(this.feedbackRectangle);

                SolidBrush fill = this.appearance.Fill;
                if (fill != null)
                {
                    annotation.InteriorColor = new PdfRgbColor(fill.Color.R, fill.Color.G, fill.Color.B);
                    // This fill-based opacity holds only when no outline exists, because the
                    // outline block below overwrites it.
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
                    // Any dash style other than Solid marks the border as dashed, while
                    // DashPattern is taken from the pen in every case.
                    if (outline.DashStyle != System.Drawing.Drawing2D.DashStyle.Solid)
                    {
                        annotation.Border.Style = PdfAnnotationBorderStyle.Dashed;
                    }
                    annotation.Border.DashPattern = PathVisualAppearance.EditResource(outline);
                    annotation.Opacity = outline.Color.A / 255.0;
                }

                base.AllocateNode(annotation);
            }
        }

        /// <summary>
        /// Normalizes the box from startPoint to the new end so any drag direction gives a positive
        /// size; start (10,20) and end (4,30) give left 4, width 6, top 20, height 10. It then
        /// joins this box with the previous one so the redraw also covers the old ellipse.
        /// </summary>
        private void DrawFeedback(PathTable page, Point point, bool drawShape)
        {
            this.endPoint = point;

            int left = this.startPoint.X;
            int width = this.endPoint.X - this.startPoint.X;
            if (width < 0)
            {
                left = this.endPoint.X;
                width = -width;
            }

            int top = this.startPoint.Y;
            int height = this.endPoint.Y - this.startPoint.Y;
            if (height < 0)
            {
                top = this.endPoint.Y;
                height = -height;
            }

            Rectangle current = new Rectangle(left, top, width, height);
            // Rectangle.IsEmpty is true only when X, Y, width and height are all zero. In that
            // case the current rectangle is taken as it is.
            if (!feedbackRectangle.IsEmpty)
            {
                if (!this.feedbackRectangle.Contains(current))
                {
                    this.feedbackRectangle = Rectangle.Union(this.feedbackRectangle, current);
                }
            }
            else
            {
                this.feedbackRectangle = current;
            }

            // Pads each side by the outline width plus 5.5, truncated, so a 2 pixel pen gives 7;
            // with no outline the padding stays 0.
            int margin = 0;
            if (this.appearance.Outline != null)
            {
                margin = (int)(this.appearance.Outline.Width + 5.5);
            }

            // The padded region is composed off-screen and copied to the screen in one
            // DrawImageUnscaled call. Sizes are clamped to at least 1 because Bitmap rejects zero
            // dimensions.
            using (Bitmap bitmap = new Bitmap(System.Math.Max(1, this.feedbackRectangle.Width + 2 * margin), System.Math.Max(1, this.feedbackRectangle.Height + (2 * margin)), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (Graphics bitmapGraphics = Graphics.FromImage(bitmap))
                {
                    // The shift puts the padded region's top-left corner at the bitmap origin, so
                    // QuoteIcon and ReplaceDockingPane can draw in view coordinates.
                    bitmapGraphics.TranslateTransform(-this.feedbackRectangle.X + margin, -this.feedbackRectangle.Y + margin);
                    syncObjectInstance.QuoteIcon(bitmapGraphics, new Rectangle(this.feedbackRectangle.X - margin, this.feedbackRectangle.Y - margin, this.feedbackRectangle.Width + 2 * margin, this.feedbackRectangle.Height + 2 * margin), false, null);

                    if (drawShape)
                    {
                        bitmapGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                        this.ReplaceDockingPane(bitmapGraphics);
                    }
                }
                using (Graphics screenGraphics = syncObjectInstance.CreateGraphics())
                {
                    screenGraphics.DrawImageUnscaled(bitmap, this.feedbackRectangle.X - margin, this.feedbackRectangle.Y - margin);
                }
            }

            // Keeps only the current box, so the next union spans this frame and the next rather
            // than every earlier one.
            this.feedbackRectangle.X = left;
            this.feedbackRectangle.Y = top;
            this.feedbackRectangle.Width = width;
            this.feedbackRectangle.Height = height;
        }

        /// <summary>
        /// Recomputes the normalized box, fills and then outlines the ellipse, and passes the box
        /// to UncheckImage on the adorner at index 0. That adorner must be a FileProvider, or the
        /// cast throws InvalidCastException.
        /// </summary>
        internal override void ReplaceDockingPane(Graphics graphics)
        {
            if (this.isDrawing)
            {
                int left = this.startPoint.X;
                int width = this.endPoint.X - this.startPoint.X;
                if (width < 0)
                {
                    left = this.endPoint.X;
                    width = -width;
                }

                int top = this.startPoint.Y;
                int height = this.endPoint.Y - this.startPoint.Y;
                if (height < 0)
                {
                    top = this.endPoint.Y;
                    height = -height;
                }

                if (this.appearance.Fill != null)
                {
                    graphics.FillEllipse(this.appearance.Fill, left, top, width, height);
                }

                if (this.appearance.Outline != null)
                {
                    graphics.DrawEllipse(this.appearance.Outline, left, top, width, height);
                }

                ((FileProvider)syncObjectInstance.GetAnnotationResizeAdorner(0)).UncheckImage(graphics, new Rectangle(left, top, width, height), syncObjectInstance.SelectionRectangleAppearance);
            }
        }
    }
}
