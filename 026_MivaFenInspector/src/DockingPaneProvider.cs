/*
 * Lets the user drag out a rectangle on a page with the left button and, on release, adds a shape
 * element built from it. A press records the anchor. Each move repaints a preview outline through
 * PublishPane. The release repaints once without the outline, converts the final pixel rectangle
 * to page units and copies fill and stroke from the chosen style set. The constructor flag picks
 * both that style set and whether an IconCollection or a plain BuilderStack is created, and the
 * anchor, current corner, drag flag and last frame are fields shared by the mouse handlers and
 * Paint.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    internal class DockingPaneProvider : DrawingTool
    {
        /// <summary>
        /// Set once in the constructor; true selects the ProcessImage style set and makes OnMouseUp
        /// create an IconCollection instead of a BuilderStack.
        /// </summary>
        private bool dataHeader;
        /// <summary>
        /// True from a left press on a non-null page until the matching release; moves and releases
        /// do nothing while it is false.
        /// </summary>
        private bool containsName;
        /// <summary>
        /// Anchor of the drag in view pixels, set on press and left unchanged while dragging.
        /// </summary>
        private System.Drawing.Point managerInitialized;
        /// <summary>
        /// Opposite corner of the drag, rewritten by PublishPane on every move and on release.
        /// </summary>
        private System.Drawing.Point activeMessage;
        /// <summary>
        /// Pixel rectangle of the last painted preview; after a release it holds the final
        /// normalized rectangle that OnMouseUp converts to page units.
        /// </summary>
        private System.Drawing.Rectangle lastPropStore = new System.Drawing.Rectangle();
        private AddinList categorySet;

        internal DockingPaneProvider(DiskScope lineAvailable, bool managerInitialized)
            : base(lineAvailable)
        {
            // The chosen set supplies the preview pen and the fill and stroke copied into the new
            // element.
            categorySet = managerInitialized ? lineAvailable.ProcessImage : lineAvailable.AllocateBookmark;
            dataHeader = managerInitialized;
        }

        internal override bool FreeActivator(System.Drawing.Point lineAvailable, MouseButtons managerInitialized)
        {
            // True only for the left button when anchor and corner coincide, e.g. before any move,
            // or after a release at the press point.
            return managerInitialized == MouseButtons.Left && this.managerInitialized.X == activeMessage.X && this.managerInitialized.Y == activeMessage.Y;
        }

        internal override void OnMouseDown(ViewerPage lineAvailable, System.Drawing.Point managerInitialized, MouseButtons activeMessage)
        {
            if (activeMessage == MouseButtons.Left && lineAvailable != null)
            {
                this.containsName = true;
                this.managerInitialized = managerInitialized;
                // Both corners start at the press point, so the first frame has zero width and
                // height.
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

            // Cleared first so later moves stop previewing and a repeated release returns at once.
            this.containsName = false;

            if (owner.EditProcess)
            {
                managerInitialized = ClampToView(managerInitialized);
            }

            // Must run before lastPropStore is read: passing false repaints the background without
            // the outline, and the call leaves the final normalized rectangle in that field.
            PublishPane(page, managerInitialized, false);

            // IconCollection is assignable to BuilderStack, so both kinds go through the same
            // setup below.
            BuilderStack currentEndpoint = dataHeader ? new IconCollection() : new BuilderStack();
            currentEndpoint.SearchControl = page.PixelsToPageRect(lastPropStore);

            System.Drawing.SolidBrush currentBrush = categorySet.ToggleDatabase;
            if (currentBrush != null)
            {
                currentEndpoint.AttachOptions = new PackageSerializer(currentBrush.Color.R, currentBrush.Color.G, currentBrush.Color.B);
                if (currentBrush.Color.A < 255)
                {
                    // Alpha is scaled to 0..1, e.g. A=128 gives about 0.502; a fully opaque brush
                    // leaves the opacity as it was.
                    currentEndpoint.CleanSolution = currentBrush.Color.A / 255d;
                }
            }

            System.Drawing.Pen pen = categorySet.AttachDrive;
            if (pen != null)
            {
                currentEndpoint.CloseControl = new ResourceDictionary();
                currentEndpoint.CloseControl.RemoveProcess = new PackageSerializer(pen.Color.R, pen.Color.G, pen.Color.B);
                currentEndpoint.CloseControl.EditConfig = pen.Width;
                if (pen.DashStyle != DashStyle.Solid)
                {
                    currentEndpoint.CloseControl.AttachDrive = BookmarkEditor.managerInitialized;
                }
                currentEndpoint.CloseControl.ToggleDatabase = AddinList.RemoveProcess(pen);
                // Runs after the brush step, so when both brush and pen exist the pen's alpha is
                // the one kept, even at 255 (1.0).
                currentEndpoint.CleanSolution = pen.Color.A / 255d;
            }

            AddElement(currentEndpoint);
        }

        /// <summary>
        /// Preview painting is the same as in RectangleSelectionTool: repaint the union of old and new
        /// frames with a pen-width margin, then remember the new frame.
        /// </summary>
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

            // An empty previous frame means no union is made, so the first preview repaints only
            // the area of the current frame.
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

            // Margin on each side of the repaint area: pen width plus one, truncated, e.g. width
            // 2.5 gives 3; 1 when there is no pen.
            int penLineWidth = 1;
            if (categorySet.AttachDrive != null)
            {
                penLineWidth = (int)(categorySet.AttachDrive.Width + 1);
            }

            // Example: anchor (10,10), previous corner (50,40), new corner (30,60) give frame
            // (10,10,20,50) and union (10,10,40,50); with margin 3 the bitmap is 46x56 and is
            // drawn at (7,7).
            using (Bitmap tempBitmap = new Bitmap(lastPropStore.Width + 2 * penLineWidth, lastPropStore.Height + 2 * penLineWidth, PixelFormat.Format32bppPArgb))
            {
                using (System.Drawing.Graphics tempGraphics = System.Drawing.Graphics.FromImage(tempBitmap))
                {
                    // Shifts drawing so view point (X - margin, Y - margin) lands at the bitmap
                    // origin, letting PaintArea and Paint work in view coordinates.
                    tempGraphics.TranslateTransform(-lastPropStore.X + penLineWidth, -lastPropStore.Y + penLineWidth);
                    owner.PaintArea(tempGraphics, new System.Drawing.Rectangle(lastPropStore.X - penLineWidth, lastPropStore.Y - penLineWidth, lastPropStore.Width + 2 * penLineWidth, lastPropStore.Height + 2 * penLineWidth), true,
                        null);

                    if (activeMessage)
                    {
                        Paint(tempGraphics);
                    }
                }

                // The composited bitmap reaches the view in one draw, replacing the old preview
                // pixels at once.
                using (System.Drawing.Graphics currentGraphics = owner.CreateGraphics())
                {
                    currentGraphics.DrawImageUnscaled(tempBitmap, lastPropStore.X - penLineWidth, lastPropStore.Y - penLineWidth);
                }
            }

            // Only the current frame is kept, not the union, so the next call erases just what
            // this one covered plus its own new area.
            lastPropStore.X = minX;
            lastPropStore.Y = minY;
            lastPropStore.Width = width;
            lastPropStore.Height = height;
        }

        internal override void Paint(System.Drawing.Graphics lineAvailable)
        {
            // Draws only during a drag, normalizing the corners as PublishPane does so any drag
            // direction gives non-negative width and height.
            if (this.containsName)
            {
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

                owner.GetSelectionHandles(0).Draw(lineAvailable, new System.Drawing.Rectangle(minX, minY, width, height), categorySet);
            }
        }
    }
}
