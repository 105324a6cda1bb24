/*
 * Collects a chain of points on one page through repeated press, drag and release, previewing the
 * segment from the last point to the cursor and drawing every segment with the CloseAssistant pen.
 * The first left press on a page stores the starting point. Every later move and release calls
 * PublishPane, which may snap the cursor while Ctrl is held, appends it briefly so Paint sees the
 * segment, repaints the affected area and removes it again. A release then appends the cursor
 * point for good unless it lands within the pen width of the first point. AddStub keeps points
 * page-relative, and PublishPane and Paint add the page offset back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    internal class SymbolService : DrawingTool
    {
        /// <summary>
        /// Points are stored relative to the page offset (X, Y) so the path
        /// survives a page scroll; the offset is added back when drawing.
        /// </summary>
        private List<System.Drawing.Point> rootUri = new List<System.Drawing.Point>();
        /// <summary>
        /// Latest cursor position in view pixels after clamping and any Ctrl snap; OnMouseUp
        /// appends this rather than the raw mouse point.
        /// </summary>
        private System.Drawing.Point activeMessage;
        /// <summary>
        /// Bounds of the last previewed segment, used to erase it on the next repaint.
        /// </summary>
        private System.Drawing.RectangleF lastPropStore = new System.Drawing.RectangleF();
        private AddinList lockMap;
        private StoreContext sessionEnabled;

        internal SymbolService(DiskScope lineAvailable, StoreContext managerInitialized)
            : base(lineAvailable)
        {
            lockMap = lineAvailable.CloseAssistant;
            sessionEnabled = managerInitialized;
        }

        /// <summary>
        /// Precondition: page must already be set, since the point is made page-relative by
        /// subtracting its offsets.
        /// </summary>
        private void AddStub(System.Drawing.Point lineAvailable)
        {
            // Point is a struct passed by value, so these changes do not reach the caller's copy.
            lineAvailable.X -= page.X;
            lineAvailable.Y -= page.Y;

            rootUri.Add(lineAvailable);
        }

        internal override bool FreeActivator(System.Drawing.Point lineAvailable, MouseButtons managerInitialized)
        {
            // The right button qualifies at any point; adding points happens through left presses
            // and releases.
            return managerInitialized == MouseButtons.Right;
        }

        internal override void OnMouseDown(ViewerPage lineAvailable, System.Drawing.Point managerInitialized, MouseButtons activeMessage)
        {
            // Only the first press starts a chain; later presses are ignored, so the page and the
            // starting point stay fixed.
            if (activeMessage == MouseButtons.Left && lineAvailable != null && rootUri.Count == 0)
            {
                page = lineAvailable;

                AddStub(managerInitialized);
            }
        }

        internal override void OnMouseMove(ViewerPage lineAvailable, System.Drawing.Point managerInitialized, MouseButtons activeMessage)
        {
            if (rootUri.Count > 0)
            {
                if (owner.EditProcess)
                {
                    managerInitialized = ClampToView(managerInitialized);
                }

                PublishPane(lineAvailable, managerInitialized, false);
            }
        }

        /// <summary>
        /// Each release commits the segment ending at the mouse, so the list grows by one point
        /// per segment, joined to the previous point as Paint reads it.
        /// </summary>
        internal override void OnMouseUp(ViewerPage lineAvailable, System.Drawing.Point managerInitialized, MouseButtons activeMessage)
        {
            if (rootUri.Count == 0)
            {
                return;
            }

            if (owner.EditProcess)
            {
                managerInitialized = ClampToView(managerInitialized);
            }

            PublishPane(lineAvailable, managerInitialized, false);

            // Uses the point PublishPane stored, so a Ctrl-snapped segment is kept as it was
            // previewed.
            AddStub(this.activeMessage);

            // A release too near the start is dropped: with the 5-pixel default or a pen of width
            // 2, a release exactly on the press point gives distance 0 and is removed, leaving
            // only the start point.
            if (DetachClient())
            {
                rootUri.RemoveAt(rootUri.Count - 1);
            }
        }

        private bool DetachClient()
        {
            System.Drawing.Point firstPoint = rootUri[0];
            System.Drawing.Point lastPoint = rootUri[rootUri.Count - 1];

            // Euclidean distance in page-relative pixels, e.g. (0,0) to (3,4) gives 5.
            double distance = Math.Sqrt((lastPoint.X - firstPoint.X) * (lastPoint.X - firstPoint.X) + (lastPoint.Y - firstPoint.Y) * (lastPoint.Y - firstPoint.Y));
            // The limit is the pen width, or 5 pixels with no pen; the test is strict, so a
            // distance equal to the limit is kept.
            double max = (lockMap.AttachDrive != null) ? lockMap.AttachDrive.Width : 5d;

            return distance < max;
        }

        /// <summary>
        /// Sums (x_i - x_prev) * (y_i + y_prev) around the closed ring, the first point pairing
        /// with the last, and reverses the list when the sum is positive. Example:
        /// (0,0),(10,0),(10,10),(0,10) sums to -200 and is left alone, while the reverse order sums
        /// to +200 and is reversed.
        /// </summary>
        private void ViewPane()
        {
            int sum = 0;

            for (int ctr = 0; ctr < rootUri.Count; ctr = ctr + 1)
            {
                System.Drawing.Point prevPoint = (ctr == 0) ? rootUri[rootUri.Count - 1] : rootUri[ctr - 1];
                sum = sum + (rootUri[ctr].X - prevPoint.X) * (rootUri[ctr].Y + prevPoint.Y);
            }

            if (sum > 0)
            {
                rootUri.Reverse();
            }
        }

        private void PublishPane(ViewerPage lineAvailable, System.Drawing.Point managerInitialized, bool activeMessage)
        {
            this.activeMessage = managerInitialized;

            // Stored points are page-relative, so the page offset is added back to compare with
            // the cursor in view pixels.
            System.Drawing.Point lastPoint = rootUri[rootUri.Count - 1];
            lastPoint.X += page.X;
            lastPoint.Y += page.Y;

            // While Ctrl is held the segment is snapped to horizontal, vertical or 45 degrees.
            if (System.Windows.Forms.Control.ModifierKeys.HasFlag(Keys.Control))
            {
                int signX = Math.Sign(this.activeMessage.X - lastPoint.X);
                int signY = Math.Sign(this.activeMessage.Y - lastPoint.Y);
                int distX = Math.Abs(this.activeMessage.X - lastPoint.X);
                int distY = Math.Abs(this.activeMessage.Y - lastPoint.Y);

                // If either distance is zero the segment is already axis-aligned and is left as
                // is.
                if (distX != 0 && distY != 0)
                {
                    // Below tan 22.5° (about 0.414) the segment is steep, e.g. from (100,100) to
                    // (103,130), so X is set to 100 and the segment becomes vertical.
                    if (((double)distX) / distY < Math.Tan(22.5 * Math.PI / 180))
                    {
                        this.activeMessage.X = (int)lastPoint.X;
                    }
                    else if (((double)distX) / distY > Math.Tan(67.5 * Math.PI / 180))
                    {
                        // Above tan 67.5° (about 2.414), e.g. (130,110) from (100,100) has ratio
                        // 3, so Y is set to 100 and the segment becomes horizontal.
                        this.activeMessage.Y = (int)lastPoint.Y;
                    }
                    else
                    {
                        // Between the two bands the longer distance is used on both axes, e.g.
                        // (130,120) from (100,100) becomes (130,130).
                        int distXY = Math.Max(distX, distY);
                        this.activeMessage.X = (int)lastPoint.X + signX * distXY;
                        this.activeMessage.Y = (int)lastPoint.Y + signY * distXY;
                    }

                    if (owner.EditProcess)
                    {
                        // Snapping moves the point, so ClampToView runs again when EditProcess is
                        // set.
                        this.activeMessage = ClampToView(this.activeMessage);
                    }
                }
            }

            // Temporarily appended so Paint can draw the preview segment; removed at the
            // end.
            AddStub(this.activeMessage);

            float minX = lastPoint.X;
            float width = this.activeMessage.X - lastPoint.X;
            if (width < 0)
            {
                minX = this.activeMessage.X;
                width = -width;
            }
            float minY = lastPoint.Y;
            float height = this.activeMessage.Y - lastPoint.Y;
            if (height < 0)
            {
                minY = this.activeMessage.Y;
                height = -height;
            }
            // This frame covers only the preview segment from the last point to the cursor.
            System.Drawing.RectangleF currentDrawingFrame = new System.Drawing.RectangleF(minX, minY, width, height);

            // The repaint area is the union of last frame and this one, so the previous preview is
            // erased. While lastPropStore is unset, only the current frame is repainted.
            if (lastPropStore != System.Drawing.RectangleF.Empty)
            {
                if (lastPropStore.Contains(currentDrawingFrame) == false)
                {
                    lastPropStore = System.Drawing.RectangleF.Union(lastPropStore, currentDrawingFrame);
                }
            }
            else
            {
                lastPropStore = currentDrawingFrame;
            }

            // Unlike the rectangle tools the margin is 0 with no pen; a fixed 2-pixel pad on each
            // side is added below and used again in the translation and draw offset.
            int penLineWidth = 0;
            if (lockMap.AttachDrive != null)
            {
                penLineWidth = (int)(lockMap.AttachDrive.Width + 1);
            }

            // The int cast truncates, e.g. width 10.7 with margin 3 gives 10.7 + 6 + 4 = 20.7,
            // stored as 20.
            int width2 = (int)(lastPropStore.Width + 2 * penLineWidth + 4);
            int height2 = (int)(lastPropStore.Height + 2 * penLineWidth + 4);

            using (Bitmap tempBitmap = new Bitmap(width2, height2, PixelFormat.Format32bppPArgb))
            {
                using (System.Drawing.Graphics tempGraphics = System.Drawing.Graphics.FromImage(tempBitmap))
                {
                    // Antialiasing applies to Paint's lines drawn into this bitmap.
                    tempGraphics.SmoothingMode = SmoothingMode.AntiAlias;
                    tempGraphics.TranslateTransform((int)(penLineWidth + 2 - lastPropStore.X), (int)(penLineWidth + 2 - lastPropStore.Y));
                    owner.PaintArea(tempGraphics, new System.Drawing.Rectangle((int)(lastPropStore.X - penLineWidth - 2),
                        (int)(lastPropStore.Y - penLineWidth - 2), width2, height2), true,
                        null);

                    if (activeMessage)
                    {
                        Paint(tempGraphics);
                    }
                }

                using (System.Drawing.Graphics currentGraphics = owner.CreateGraphics())
                {
                    currentGraphics.DrawImageUnscaled(tempBitmap, (int)(lastPropStore.X - penLineWidth - 2), (int)(lastPropStore.Y - penLineWidth - 2));
                }
            }

            lastPropStore.X = minX;
            lastPropStore.Y = minY;
            lastPropStore.Width = width;
            lastPropStore.Height = height;

            // Removes the point appended above, leaving only the committed points.
            rootUri.RemoveAt(rootUri.Count - 1);
        }

        internal override void Paint(System.Drawing.Graphics lineAvailable)
        {
            using (GraphicsPath currentPath = new GraphicsPath())
            {
                // Consecutive points are joined, so every segment up to the last point is drawn.
                for (int ctr = 0; ctr < rootUri.Count - 1; ctr += 1)
                {
                    // Stored points are page-relative, so the page offset is added to both ends of
                    // each segment.
                    currentPath.AddLine(page.X + rootUri[ctr].X, page.Y + rootUri[ctr].Y, page.X + rootUri[ctr + 1].X, page.Y + rootUri[ctr + 1].Y);
                }

                // With no pen the path is built but nothing is drawn.
                if (lockMap.AttachDrive != null)
                {
                    lineAvailable.DrawPath(lockMap.AttachDrive, currentPath);
                }
            }
        }
    }
}
