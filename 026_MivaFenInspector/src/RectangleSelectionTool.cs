/*
 * Builds a TextFileProvider element from a rectangle dragged on a page, styled from the HidePath
 * set. OnMouseDown stores the anchor, OnMouseMove repaints a preview through PublishPane, and
 * OnMouseUp repaints without the outline and turns the final pixel rectangle into page units.
 * PublishPane and Paint share the anchor, corner and last-frame fields, and a release without a
 * prior left press is ignored.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Rectangle selection tool: a left press starts, dragging previews, release creates the
    /// annotation from the covered area.
    /// </summary>
    internal class RectangleSelectionTool : DrawingTool
    {
        /// <summary>
        /// Drag in progress; set only by a left press on a non-null page.
        /// </summary>
        private bool containsName;
        /// <summary>
        /// Drag anchor in view pixels, fixed for the whole drag.
        /// </summary>
        private System.Drawing.Point managerInitialized;
        /// <summary>
        /// Moving drag corner, rewritten on every PublishPane call.
        /// </summary>
        private System.Drawing.Point activeMessage;
        /// <summary>
        /// Last repainted frame; before any drag it is all zeros, which Rectangle.IsEmpty treats as
        /// empty.
        /// </summary>
        private System.Drawing.Rectangle lastPropStore = new System.Drawing.Rectangle();
        private AddinList lockMap;

        internal RectangleSelectionTool(DiskScope lineAvailable)
            : base(lineAvailable)
        {
            lockMap = lineAvailable.HidePath;
        }

        internal override bool FreeActivator(System.Drawing.Point lineAvailable, MouseButtons managerInitialized)
        {
            // Left button with zero drag extent: anchor and corner at the same point.
            return managerInitialized == MouseButtons.Left && this.managerInitialized.X == activeMessage.X && this.managerInitialized.Y == activeMessage.Y;
        }

        internal override void OnMouseDown(ViewerPage lineAvailable, System.Drawing.Point managerInitialized, MouseButtons activeMessage)
        {
            if (activeMessage == MouseButtons.Left && lineAvailable != null)
            {
                this.containsName = true;
                this.managerInitialized = managerInitialized;
                this.activeMessage = managerInitialized;

                page = lineAvailable;
            }
        }

        internal override void OnMouseMove(ViewerPage lineAvailable, System.Drawing.Point managerInitialized, MouseButtons activeMessage)
        {
            if (this.containsName)
            {
                if (owner.EditProcess)
                {
                    managerInitialized = ClampToView(managerInitialized);
                }

                PublishPane(lineAvailable, managerInitialized, true);
            }
        }

        internal override void OnMouseUp(ViewerPage lineAvailable, System.Drawing.Point managerInitialized, MouseButtons activeMessage)
        {
            if (this.containsName == false)
            {
                return;
            }

            // Cleared before the final preview so Paint no longer draws the outline.
            this.containsName = false;

            if (owner.EditProcess)
            {
                managerInitialized = ClampToView(managerInitialized);
            }

            // Leaves the final normalized rectangle in lastPropStore, which the next lines read.
            PublishPane(page, managerInitialized, false);

            TextFileProvider currentEndpoint = new TextFileProvider();
            currentEndpoint.SearchControl = page.PixelsToPageRect(lastPropStore);
            currentEndpoint.ConnectLine = currentEndpoint.ConnectLine;

            System.Drawing.SolidBrush currentBrush = lockMap.ToggleDatabase;
            if (currentBrush != null)
            {
                // Only the brush alpha is used, scaled to 0..1, e.g. A=64 gives about 0.251; with
                // no brush the opacity is not set here.
                currentEndpoint.CleanSolution = currentBrush.Color.A / 255d;
            }

            AddElement(currentEndpoint);
        }

        private void PublishPane(ViewerPage lineAvailable, System.Drawing.Point managerInitialized, bool activeMessage)
        {
            this.activeMessage = managerInitialized;

            int minX = this.managerInitialized.X;
            int width = this.activeMessage.X - this.managerInitialized.X;
            if (width < 0)
            {
                minX = this.activeMessage.X;
                width = -width;
            }
            int minY = this.managerInitialized.Y;
            int height = this.activeMessage.Y - this.managerInitialized.Y;
            if (height < 0)
            {
                minY = this.activeMessage.Y;
                height = -height;
            }
            System.Drawing.Rectangle currentDrawingFrame = new System.Drawing.Rectangle(minX, minY, width, height);

            // A new frame inside the previous one keeps the larger previous area, so shrinking a
            // drag still erases the old outline.
            if (lastPropStore.IsEmpty == false)
            {
                if (lastPropStore.Contains(currentDrawingFrame) == false)
                {
                    lastPropStore = System.Drawing.Rectangle.Union(lastPropStore, currentDrawingFrame);
                }
            }
            else
            {
                lastPropStore = currentDrawingFrame;
            }

            // Margin on each side: 1 without a pen, otherwise pen width plus one, truncated.
            int penLineWidth = 1;
            if (lockMap.AttachDrive != null)
            {
                penLineWidth = (int)(lockMap.AttachDrive.Width + 1);
            }

            // Example: a first frame (20,30,0,0) with margin 1 gives a 2x2 bitmap drawn at
            // (19,29).
            using (Bitmap tempBitmap = new Bitmap(lastPropStore.Width + 2 * penLineWidth, lastPropStore.Height + 2 * penLineWidth, PixelFormat.Format32bppPArgb))
            {
                using (System.Drawing.Graphics tempGraphics = System.Drawing.Graphics.FromImage(tempBitmap))
                {
                    // Maps the top-left of the padded area to the bitmap origin so painting uses
                    // view coordinates.
                    tempGraphics.TranslateTransform(-lastPropStore.X + penLineWidth, -lastPropStore.Y + penLineWidth);
                    owner.PaintArea(tempGraphics, new System.Drawing.Rectangle(lastPropStore.X - penLineWidth, lastPropStore.Y - penLineWidth, lastPropStore.Width + 2 * penLineWidth, lastPropStore.Height + 2 * penLineWidth), true,
                        null);

                    // Only moves pass true; the release pass repaints the background alone, which
                    // removes the outline.
                    if (activeMessage)
                    {
                        Paint(tempGraphics);
                    }
                }

                using (System.Drawing.Graphics currentGraphics = owner.CreateGraphics())
                {
                    currentGraphics.DrawImageUnscaled(tempBitmap, lastPropStore.X - penLineWidth, lastPropStore.Y - penLineWidth);
                }
            }

            // Keeps the current frame rather than the union for the next erase.
            lastPropStore.X = minX;
            lastPropStore.Y = minY;
            lastPropStore.Width = width;
            lastPropStore.Height = height;
        }

        internal override void Paint(System.Drawing.Graphics lineAvailable)
        {
            if (this.containsName)
            {
                // Corners are normalized so a drag up or left still yields non-negative width and
                // height.
                int minX = managerInitialized.X;
                int width = activeMessage.X - managerInitialized.X;
                if (width < 0)
                {
                    minX = activeMessage.X;
                    width = -width;
                }
                int minY = managerInitialized.Y;
                int height = activeMessage.Y - managerInitialized.Y;
                if (height < 0)
                {
                    minY = activeMessage.Y;
                    height = -height;
                }

                // Draws the outline through the owner's handle drawer with this tool's style set.
                owner.GetSelectionHandles(0).Draw(lineAvailable, new System.Drawing.Rectangle(minX, minY, width, height), lockMap);
            }
        }
    }
}
