/*
 * Draws a free text annotation box by dragging. Delete starts a drag on the left button over a
 * non-null page, and RemoveSymbol extends the box and repaints live feedback while dragging.
 * UnregisterClient ends the drag and removes the feedback. Only when the final box has positive
 * width and height does it convert the box with NavigatePath, style it from the view's default
 * free text appearance and pass it to AllocateNode. The preview itself comes from the adorner's
 * UncheckImage rather than from a shape drawn here.
 */
namespace MivaFen.View.Win
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using MivaFen.Annotations;
    using MivaFen.Graphics;

    internal class StubSettings : WindowLayout
    {
        /// <summary>
        /// Only Delete sets this flag, and it gates RemoveSymbol, UnregisterClient and
        /// ReplaceDockingPane.
        /// </summary>
        private bool isDrawing;
        private Point startPoint;
        private Point endPoint;
        private Rectangle feedbackRectangle;
        private PathVisualAppearance appearance;

        internal StubSettings(PdfDocumentView view) : base(view)
        {
            this.feedbackRectangle = new Rectangle();
            this.appearance = view.DefaultFreeTextAnnotationAppearance;
        }

        /// <summary>
        /// With no drag the result is true for any button; once start and end differ, it is true
        /// only for a non-left button.
        /// </summary>
        internal override bool CloneOutline(Point point, MouseButtons button)
        {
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

                // After this call, feedbackRectangle is the final normalized box that the size
                // check below reads.
                this.DrawFeedback(this.pathPosition, point, false);

                // A click without movement leaves width and height at 0, so no annotation is made;
                // a straight vertical drag from (10,10) to (10,40) is dropped too because its
                // width is 0.
                if (this.feedbackRectangle.Width > 0)
                {
                    if (this.feedbackRectangle.Height > 0)
                    {
                        PdfFreeTextAnnotation annotation = new PdfFreeTextAnnotation();
                        annotation.VisualRectangle = this.pathPosition.NavigatePath(this.feedbackRectangle);

                        SolidBrush fill = this.appearance.Fill;
                        if (fill != null)
                        {
                            annotation.InteriorColor = new PdfRgbColor(fill.Color.R, fill.Color.G, fill.Color.B);
                            // Fill opacity applies only below alpha 255, and an outline, when
                            // present, then overwrites it with its own alpha.
                            if (fill.Color.A < 255)
                            {
                                annotation.Opacity = fill.Color.A / 255.0;
                            }
                        }

                        Pen outline = this.appearance.Outline;
                        if (outline != null)
                        {
                            annotation.BorderColor = new PdfRgbColor(outline.Color.R, outline.Color.G, outline.Color.B);
                            annotation.BorderWidth = outline.Width;
                            annotation.Opacity = outline.Color.A / 255.0;
                        }

                        base.AllocateNode(annotation);
                    }
                }
            }
        }

        /// <summary>
        /// Normalizes the box so a drag in any direction gives a positive size; start (30,30) to
        /// end (20,50) gives left 20, width 10, top 30, height 20. It then grows the stored box by
        /// union so the repaint also clears the last frame's preview.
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
            // A stored box with every field zero is simply replaced; otherwise the new box is
            // added only when it is not already inside.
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

            int margin = 0;
            if (this.appearance.Outline != null)
            {
                // Pads each side by the outline width plus 5.5, truncated, so width 1 gives 6;
                // without an outline the padding is 0.
                margin = (int)(this.appearance.Outline.Width + 5.5);
            }

            // Sizes are clamped to at least 1 because Bitmap rejects zero dimensions, and the
            // padded region is built off-screen before being copied at its top-left corner.
            using (Bitmap bitmap = new Bitmap(Math.Max(1, this.feedbackRectangle.Width + 2 * margin), Math.Max(1, this.feedbackRectangle.Height + (2 * margin)), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (Graphics bitmapGraphics = Graphics.FromImage(bitmap))
                {
                    bitmapGraphics.TranslateTransform(-this.feedbackRectangle.X + margin, -this.feedbackRectangle.Y + margin);
                    syncObjectInstance.QuoteIcon(bitmapGraphics, new Rectangle(this.feedbackRectangle.X - margin, this.feedbackRectangle.Y - margin, this.feedbackRectangle.Width + 2 * margin, this.feedbackRectangle.Height + 2 * margin), false, null);

                    if (drawShape)
                    {
                        this.ReplaceDockingPane(bitmapGraphics);
                    }
                }
                using (Graphics screenGraphics = syncObjectInstance.CreateGraphics())
                {
                    screenGraphics.DrawImageUnscaled(bitmap, this.feedbackRectangle.X - margin, this.feedbackRectangle.Y - margin);
                }
            }

            // Keeps only the current box, so the next union spans just this frame and the next.
            this.feedbackRectangle.X = left;
            this.feedbackRectangle.Y = top;
            this.feedbackRectangle.Width = width;
            this.feedbackRectangle.Height = height;
        }

        /// <summary>
        /// Draws no shape itself. It normalizes the box from startPoint and endPoint and passes it
        /// with the free text appearance to UncheckImage on the adorner at index 0, which must be a
        /// FileProvider or the cast throws.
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

                ((FileProvider)syncObjectInstance.GetAnnotationResizeAdorner(0)).UncheckImage(graphics, new Rectangle(left, top, width, height), this.appearance);
            }
        }
    }
}
