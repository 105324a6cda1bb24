/*
 * Lets the user drag out a rectangle on a page and turns it into a rubber stamp annotation. Delete
 * starts the drag for the left button on a non-null page. RemoveSymbol redraws a live preview
 * while isDrawing is set. UnregisterClient ends the drag, repaints the preview area and passes a
 * new PdfRubberStampAnnotation to AllocateNode. DrawPreview and ReplaceDockingPane share
 * startPoint, endPoint and lastBounds, where lastBounds holds the rectangle drawn by the previous
 * preview so the next preview can paint over it.
 */
using System;
using System.Linq;
using MivaFen.Annotations;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using MivaFen.Graphics;
namespace MivaFen.View.Win
{
    internal class FormAttribute : WindowLayout
    {
        private bool isDrawing;
        private Point startPoint;
        private Point endPoint;
        /// <summary>
        /// Control-space rectangle of the last preview; it starts empty and is overwritten at the
        /// end of every DrawPreview call.
        /// </summary>
        private Rectangle lastBounds;
        private PathVisualAppearance appearance;
        internal FormAttribute(PdfDocumentView view)
            : base(view)
        {
            this.lastBounds = new Rectangle();
            // The outline width of this appearance sets the repaint margin, and its fill alpha
            // sets the final opacity.
            this.appearance = view.DefaultRubberStampAnnotationAppearance;
        }
        internal override bool CloneOutline(System.Drawing.Point location, MouseButtons button)
        {
            // Any button other than the left one yields true; for the left button the result is
            // true only when the stored start and end points coincide.
            if (button == MouseButtons.Left)
            {
                if (this.startPoint.X == this.endPoint.X)
                {
                    return (this.startPoint.Y == this.endPoint.Y);
                }
                return false;
            }
            return true;
        }
        internal override void Delete(PathTable page, Point location, MouseButtons button)
        {
            if (button == MouseButtons.Left)
            {
                if (page != null)
                {
                    // Both points start at the press location, so the first preview is a zero-size
                    // rectangle. The page is kept in pathPosition because UnregisterClient
                    // converts the final rectangle with it rather than with its own page argument.
                    this.isDrawing = true;
                    this.startPoint = location;
                    this.endPoint = location;
                    this.pathPosition = page;
                }
            }
        }
        internal override void RemoveSymbol(PathTable page, Point location, MouseButtons button)
        {
            if (this.isDrawing)
            {
				// Clamping happens before the preview, so endPoint, and with it the final
				// rectangle, takes the location CopyActivity returns instead of the raw one.
				if (this.syncObjectInstance.RestrictAnnotationsToVisiblePageArea)
				{
					location = this.CopyActivity(location);
				}
                this.DrawPreview(page, location, true);
            }
        }
        internal override void UnregisterClient(PathTable page, Point location, MouseButtons button)
        {
            if (!this.isDrawing)
            {
                return;
            }
            this.isDrawing = false;
			if (this.syncObjectInstance.RestrictAnnotationsToVisiblePageArea)
			{
				location = this.CopyActivity(location);
			}
            // Passing false repaints the last preview area without drawing the shape, which
            // removes the rubber band before the annotation is added; the call also stores the
            // final rectangle in lastBounds.
            this.DrawPreview(this.pathPosition, location, false);
            PdfRubberStampAnnotation annotation = new PdfRubberStampAnnotation();
            // lastBounds now holds the normalized final rectangle in control coordinates, and
            // NavigatePath maps it through the page kept at the start of the drag.
            annotation.VisualRectangle = this.pathPosition.NavigatePath(this.lastBounds);
            annotation.StampName = annotation.StampName;
            SolidBrush fill = this.appearance.Fill;
            if (fill != null)
            {
                // Alpha is scaled to 0..1, so 128 gives 128 / 255.0 ≈ 0.502; with no fill, the
                // annotation's opacity is left unset here.
                annotation.Opacity = fill.Color.A / 255.0;
            }
            this.AllocateNode(annotation);
        }
        private void DrawPreview(PathTable page, Point location, bool drawShape)
        {
            // The rectangle is normalized so that a drag up or to the left still has a positive
            // size: start (10,20) and end (4,30) give left 4, width 6, top 20, height 10.
            this.endPoint = location;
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
            Rectangle bounds = new Rectangle(left, top, width, height);
            // Growing lastBounds to also cover the new rectangle lets a single repaint erase the
            // old outline and draw the new one; an empty lastBounds is left as it is.
            if (!this.lastBounds.IsEmpty)
            {
                if (!this.lastBounds.Contains(bounds))
                {
                    this.lastBounds = Rectangle.Union(this.lastBounds, bounds);
                }
            }
            int margin = 0;
            if (this.appearance.Outline != null)
            {
                // The padding is the pen width plus a few pixels, truncated: a 2-pixel outline
                // gives (int)7.5 = 7 on each side.
                margin = (int)((this.appearance.Outline.Width) + 5.5);
            }
            using (Bitmap bitmap = new Bitmap(this.lastBounds.Width + 2 * margin, this.lastBounds.Height + 2 * margin, PixelFormat.Format32bppArgb))
            {
                using (System.Drawing.Graphics bitmapGraphics = System.Drawing.Graphics.FromImage(bitmap))
                {
                    // The bitmap's origin matches the padded top-left corner of lastBounds, so
                    // anything drawn in control coordinates lands inside the bitmap; QuoteIcon
                    // receives the same padded area in control coordinates.
                    bitmapGraphics.TranslateTransform(-this.lastBounds.X + margin, -this.lastBounds.Y + margin);
                    this.syncObjectInstance.QuoteIcon(bitmapGraphics, new Rectangle(this.lastBounds.X - margin, this.lastBounds.Y - margin, this.lastBounds.Width + 2 * margin, this.lastBounds.Height + 2 * margin), false, null);
                    if (drawShape)
                    {
                        this.ReplaceDockingPane(bitmapGraphics);
                    }
                }
                using (System.Drawing.Graphics controlGraphics = this.syncObjectInstance.CreateGraphics())
                {
                    // The finished bitmap is copied at the padded origin in a single call,
                    // covering exactly the area that was rendered off-screen.
                    controlGraphics.DrawImageUnscaled(bitmap, this.lastBounds.X - margin, this.lastBounds.Y - margin);
                }
            }
            // Storing the current rectangle rather than the union makes it the area that the next
            // preview must cover.
            this.lastBounds.X = left;
            this.lastBounds.Y = top;
            this.lastBounds.Width = width;
            this.lastBounds.Height = height;
        }
        internal override void ReplaceDockingPane(System.Drawing.Graphics graphics)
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
                ((FileProvider)this.syncObjectInstance.GetAnnotationResizeAdorner(0)).UncheckImage(graphics, new System.Drawing.Rectangle(left, top, width, height), this.appearance);
            }
        }
    }
}
