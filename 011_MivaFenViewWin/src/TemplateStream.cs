/*
 * Draws a straight line between two points. It either creates a new line annotation or, when a
 * PackageLoader is supplied in filterAvailable, moves one endpoint of an existing line. Delete
 * starts the drag, RemoveSymbol previews it while isDrawing is set, and UnregisterClient converts
 * both points with the page kept in pathPosition. Without an editor, both points start at the
 * press location and a new PdfLineAnnotation goes to AllocateNode. With an editor, HideAspect must
 * have supplied the existing endpoints first; startPoint then stays fixed, only endPoint follows
 * the drag, and the result is written back through the editor.
 */
using System;
using System.Linq;
using MivaFen.Annotations;
using MivaFen.Functions;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using MivaFen.Graphics;
namespace MivaFen.View.Win
{
    internal class TemplateStream : WindowLayout
    {
        private bool isDrawing;
        private PointF startPoint;
        private PointF endPoint;
        private RectangleF lastBounds;
        private PathVisualAppearance appearance;
        /// <summary>
        /// Set by HideAspect; true when the dragged end is the second of the two supplied points,
        /// so the original order can be restored on write-back.
        /// </summary>
        private bool keepPointOrder;
        internal TemplateStream(PdfDocumentView view, PackageLoader editor)
            :
            base(view)
        {
            this.lastBounds = Rectangle.Empty;
            this.appearance = view.DefaultLineAnnotationAppearance;
            // The editor's RemoveSymbol flag stays false from here until UnregisterClient sets it
            // back to true.
            this.filterAvailable = editor;
            if (editor != null)
            {
                editor.RemoveSymbol = false;
            }
        }
        internal override bool CloneOutline(System.Drawing.Point location, MouseButtons button)
        {
            if (button == MouseButtons.Left)
            {
                // Any button other than the left one yields true; for the left button the result
                // is true only when startPoint equals endPoint.
                if (this.startPoint.X == this.endPoint.X)
                {
                    return (this.startPoint.Y == this.endPoint.Y);
                }
                return false;
            }
            return true;
        }
        internal override void HideAspect(object state)
        {
			// state must be an object array holding an int flag and a PointF array with at least
			// two entries. With flag 1 the points are taken in order, so points[1] becomes the
			// moving endPoint; any other flag swaps them so that points[0] moves.
			object[] values = (object[])state;
			this.keepPointOrder = (int)values[0] == 1;
			PointF[] points = (PointF[])values[1];
			if (keepPointOrder)
			{
				this.startPoint = points[0];
				this.endPoint = points[1];
			}
			else
			{
				this.startPoint = points[1];
				this.endPoint = points[0];
			}
		}
        internal override void Delete(PathTable page, Point location, MouseButtons button)
        {
            if (button == MouseButtons.Left)
            {
                if (page != null)
                {
                    this.isDrawing = true;
                    this.pathPosition = page;
                    // With an editor, the endpoints from HideAspect are kept, so the existing line
                    // stays anchored at startPoint. Without an editor, the line begins with zero
                    // length at the press location.
                    if (this.filterAvailable == null)
                    {
                        this.startPoint = location;
                        this.endPoint = location;
                    }
                }
            }
        }
        internal override void RemoveSymbol(PathTable page, Point location, MouseButtons button)
        {
            if (this.isDrawing)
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
            if (!this.isDrawing)
            {
                return;
            }
            this.isDrawing = false;
			if (this.syncObjectInstance.RestrictAnnotationsToVisiblePageArea)
			{
				location = this.CopyActivity(location);
			}
            // drawShape false repaints the preview area without the line; endPoint now holds the
            // final location, snapped and clamped where that applied.
            this.DrawPreview(this.pathPosition, location, false);
            if (this.filterAvailable == null)
            {
                PdfLineAnnotation annotation = new PdfLineAnnotation();
                // Both points are mapped in start-to-end order with the page kept at the start of
                // the drag.
                annotation.SetPoints(this.pathPosition.SplitPane(this.startPoint.X, this.startPoint.Y), this.pathPosition.SplitPane(this.endPoint.X, this.endPoint.Y));
                SolidBrush fill = this.appearance.Fill;
                if (fill != null)
                {
                    annotation.InteriorColor = new PdfRgbColor(fill.Color.R, fill.Color.G, fill.Color.B);
                    if (fill.Color.A < 255)
                    {
                        // Fill opacity is applied only when the fill is translucent; alpha 64
                        // gives about 0.251.
                        annotation.Opacity = fill.Color.A / 255.0;
                    }
                }
                Pen outline = this.appearance.Outline;
                if (outline != null)
                {
                    annotation.Line = new PdfAnnotationBorder();
                    annotation.Line.Color = new PdfRgbColor(outline.Color.R, outline.Color.G, outline.Color.B);
                    annotation.Line.Width = outline.Width;
                    if (outline.DashStyle != System.Drawing.Drawing2D.DashStyle.Solid)
                    {
                        annotation.Line.Style = PdfAnnotationBorderStyle.Dashed;
                    }
                    annotation.Line.DashPattern = PathVisualAppearance.EditResource(outline);
                    // This is set whenever an outline exists, so it replaces any opacity taken
                    // from the fill.
                    annotation.Opacity = outline.Color.A / 255.0;
                }
                this.AllocateNode(annotation);
            }
            else
            {
                // Restores the flag that the constructor cleared.
                this.filterAvailable.RemoveSymbol = true;
                PdfPoint firstPoint;
                PdfPoint secondPoint;
                // Undoes the swap made in HideAspect so the line's first and second points keep
                // their original roles. With the flag clear, endPoint is the original points[0]
                // and is written first.
                if (keepPointOrder)
                {
                    firstPoint = this.pathPosition.SplitPane(this.startPoint.X, this.startPoint.Y);
                    secondPoint = this.pathPosition.SplitPane(this.endPoint.X, this.endPoint.Y);
                }
                else
                {
                    firstPoint = this.pathPosition.SplitPane(this.endPoint.X, this.endPoint.Y);
                    secondPoint = this.pathPosition.SplitPane(this.startPoint.X, this.startPoint.Y);
                }
                (this.filterAvailable.CopyIcon.Annotation as PdfLineAnnotation).SetPoints(firstPoint, secondPoint);
                // After the points change, RegisterNetwork is set and DeleteProcess is called with
                // the view's current zoom and DPI.
                this.filterAvailable.CopyIcon.RegisterNetwork = true;
                this.filterAvailable.DeleteProcess(this.syncObjectInstance.Zoom, this.syncObjectInstance.ActiveDpi);
            }
            // Only startPoint is reset; endPoint keeps the last location.
            this.startPoint = System.Drawing.PointF.Empty;
        }
        private void DrawPreview(PathTable page, Point location, bool drawShape)
        {
            this.endPoint = (System.Drawing.PointF)location;
            // With Shift held, the line snaps to a multiple of 45 degrees using the same tan(π/8)
            // ≈ 0.414 and tan(3π/8) ≈ 2.414 thresholds, here on float deltas. For dx 3 and dy 20
            // the ratio is 0.15, so endPoint.X is set to startPoint.X and the line becomes
            // vertical.
            if (Control.ModifierKeys.HasFlag(Keys.Shift))
            {
                int signX = Math.Sign(this.endPoint.X - this.startPoint.X);
                int signY = Math.Sign(this.endPoint.Y - this.startPoint.Y);
                float deltaX = Math.Abs(this.endPoint.X - this.startPoint.X);
                float deltaY = Math.Abs(this.endPoint.Y - this.startPoint.Y);
                if (deltaX != 0 && deltaY != 0)
                {
                    if (deltaX / deltaY < Math.Tan(Math.PI / 8))
                    {
                        this.endPoint.X = this.startPoint.X;
                    }
                    else
                        if (deltaX / deltaY > Math.Tan(3 * Math.PI / 8))
                        {
                            this.endPoint.Y = this.startPoint.Y;
                        }
                        else
                        {
                            float delta = Math.Max(deltaX, deltaY);
                            this.endPoint.X = this.startPoint.X + (signX * delta);
                            this.endPoint.Y = this.startPoint.Y + (signY * delta);
                        }
                    if (this.syncObjectInstance.RestrictAnnotationsToVisiblePageArea)
                    {
                        // A snapped endpoint may differ from the clamped location, so it is
                        // clamped again.
                        this.endPoint = this.CopyActivity(this.endPoint);
                    }
                }
            }
            float left = this.startPoint.X;
            float width = this.endPoint.X - this.startPoint.X;
            if (width < 0)
            {
                left = this.endPoint.X;
                width = -width;
            }
            float top = this.startPoint.Y;
            float height = this.endPoint.Y - this.startPoint.Y;
            if (height < 0)
            {
                top = this.endPoint.Y;
                height = -height;
            }
            RectangleF bounds = new RectangleF(left, top, width, height);
            // An empty lastBounds is left unchanged. Otherwise it grows to include the new line's
            // box so that one repaint erases the old line and draws the new one.
            if (!this.lastBounds.IsEmpty)
            {
                if (!this.lastBounds.Contains(bounds))
                {
                    this.lastBounds = RectangleF.Union(this.lastBounds, bounds);
                }
            }
            int margin = 0;
            if (this.appearance.Outline != null)
            {
                // The padding is the pen width plus a few pixels, truncated: a 1-pixel outline
                // gives (int)6.5 = 6 on each side.
                margin = (int)((this.appearance.Outline.Width) + 5.5);
            }
            int bitmapWidth = (int)(this.lastBounds.Width + (2 * margin) + 0.5);
            int bitmapHeight = (int)(this.lastBounds.Height + (2 * margin) + 0.5);
            using (Bitmap bitmap = new Bitmap(bitmapWidth, bitmapHeight, PixelFormat.Format32bppArgb))
            {
                using (System.Drawing.Graphics bitmapGraphics = System.Drawing.Graphics.FromImage(bitmap))
                {
                    bitmapGraphics.SmoothingMode = SmoothingMode.AntiAlias;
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
            // Only the current line's box is kept, and it becomes the area the next preview must
            // repaint.
            this.lastBounds.X = left;
            this.lastBounds.Y = top;
            this.lastBounds.Width = width;
            this.lastBounds.Height = height;
        }
        internal override void ReplaceDockingPane(System.Drawing.Graphics graphics)
        {
            // Nothing is drawn once the drag has ended, so the final DrawPreview call only
            // restores the background.
            if (this.isDrawing)
            {
                if (this.appearance.Outline != null)
                {
                    graphics.DrawLine(this.appearance.Outline, this.startPoint.X, this.startPoint.Y, this.endPoint.X, this.endPoint.Y);
                }
                // When editing, selection handles are drawn at both endpoints, rounded to the
                // nearest pixel.
                if (this.filterAvailable != null)
                {
                    FileProvider adorner = (FileProvider)this.syncObjectInstance.GetAnnotationResizeAdorner(0);
                    // The brush from SelectPackage is disposed at the end of this block. It is
                    // therefore assigned to ExitSolution only for the two RegisterStream calls and
                    // cleared afterward, so the shared appearance keeps no reference to a disposed
                    // brush.
                    using (SolidBrush handleBrush = adorner.SelectPackage(this.syncObjectInstance.AnnotationSelectionRectangleAppearance))
                    {
                        this.syncObjectInstance.AnnotationSelectionRectangleAppearance.ExitSolution = handleBrush;
                        adorner.RegisterStream(graphics, (int)(this.startPoint.X + 0.5), (int)(this.startPoint.Y + 0.5), this.syncObjectInstance.AnnotationSelectionRectangleAppearance);
                        adorner.RegisterStream(graphics, (int)(this.endPoint.X + 0.5), (int)(this.endPoint.Y + 0.5), this.syncObjectInstance.AnnotationSelectionRectangleAppearance);
                        this.syncObjectInstance.AnnotationSelectionRectangleAppearance.ExitSolution = null;
                    }
                }
            }
        }
    }
}
