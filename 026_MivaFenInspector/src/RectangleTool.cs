/*
 * Draws a new rectangle by dragging. Mouse down stores the press point as both corners. Each move
 * updates the moving corner, and PublishPane repaints the old and new outline area off-screen
 * before copying it to the control. Mouse up does a final repaint, then builds a PathLoader from
 * the remembered rectangle in page coordinates and the configured pen's style and passes it to
 * AddElement. The lineAvailable flag gates all of this, and Paint outlines the rectangle through
 * the owner's selection-handle drawer while a drag is active.
 */
using System.Drawing;
using System.Windows.Forms;
namespace MivaFen.Inspector
{
    internal class RectangleTool : DrawingTool
    {
        /// <summary>
        /// Set by a starting mouse down and cleared at mouse up; Paint and the move handler do
        /// nothing while it is false.
        /// </summary>
        private bool lineAvailable;
        /// <summary>
        /// Fixed corner in control pixels; the moving corner below is replaced on every PublishPane
        /// call.
        /// </summary>
        private Point managerInitialized;
        private Point activeMessage;
        /// <summary>
        /// Normalized rectangle last painted; after the final PublishPane it holds exactly the
        /// released rectangle, which OnMouseUp converts to page space.
        /// </summary>
        private Rectangle lastPropStore;
        private AddinList logHeader;
        internal RectangleTool(DiskScope lineAvailable) : base(lineAvailable)
        {
            lastPropStore = new Rectangle();
            // Style source: its AttachDrive pen outlines the live rectangle and supplies the
            // stroke saved with the element.
            logHeader = lineAvailable.FindProcess;
        }
        /// <summary>
        /// Returns true only for the looked-up button when both corners coincide, meaning nothing
        /// was dragged; other paths give fixed looked-up results.
        /// </summary>
        internal override bool FreeActivator(Point lineAvailable, MouseButtons managerInitialized)
        {
            bool result;
            if (managerInitialized != (MouseButtons)PaneManagerContextEditor.SaveLine(10536))
            {
                result = PaneManagerContextEditor.SaveLine(10544) != 0;
            }
            else if (this.managerInitialized.X != activeMessage.X)
            {
                result = PaneManagerContextEditor.SaveLine(10540) != 0;
            }
            else
            {
                result = this.managerInitialized.Y == activeMessage.Y;
            }
            return result;
        }
        internal override void OnMouseDown(ViewerPage lineAvailable, Point managerInitialized, MouseButtons activeMessage)
        {
            if (activeMessage != (MouseButtons)PaneManagerContextEditor.SaveLine(10548) ? PaneManagerContextEditor.SaveLine(10552) != 0 : lineAvailable != null)
            {
                this.lineAvailable = PaneManagerContextEditor.SaveLine(10556) != 0;
                this.managerInitialized = managerInitialized;
                this.activeMessage = managerInitialized;
                page = lineAvailable;
            }
        }
        internal override void OnMouseMove(ViewerPage lineAvailable, Point managerInitialized, MouseButtons activeMessage)
        {
            if (this.lineAvailable)
            {
                if (owner.EditProcess)
                {
                    managerInitialized = ClampToView(managerInitialized);
                }
                PublishPane(lineAvailable, managerInitialized, activeMessage: PaneManagerContextEditor.SaveLine(10560) != 0);
            }
        }
        internal override void OnMouseUp(ViewerPage lineAvailable, Point managerInitialized, MouseButtons activeMessage)
        {
            if ((this.lineAvailable ? 1 : 0) == PaneManagerContextEditor.SaveLine(10564))
            {
                return;
            }
            this.lineAvailable = PaneManagerContextEditor.SaveLine(10568) != 0;
            if (owner.EditProcess)
            {
                managerInitialized = ClampToView(managerInitialized);
            }
            // Must run before lastPropStore is read below, because this call sets the field to the
            // final rectangle.
            PublishPane(page, managerInitialized, activeMessage: PaneManagerContextEditor.SaveLine(10572) != 0);
            PathLoader pathLoader = new PathLoader();
            pathLoader.SearchControl = page.PixelsToPageRect(lastPropStore);
            // The AspectTable is built from a string lookup and attached to the new element
            // unchanged.
            AspectTable registerToolbar = new AspectTable(IconConverterContextEditor.NavigateXmlFile(19595));
            pathLoader.RegisterToolbar = registerToolbar;
            Pen attachDrive = logHeader.AttachDrive;
            if (attachDrive != null)
            {
                pathLoader.CloseControl = new ResourceDictionary();
                pathLoader.CloseControl.RemoveProcess = new PackageSerializer(attachDrive.Color.R, attachDrive.Color.G, attachDrive.Color.B);
                pathLoader.CloseControl.EditConfig = attachDrive.Width;
                // Every dash style above a looked-up threshold is recorded as the same single
                // BookmarkEditor value.
                if ((uint)attachDrive.DashStyle > (uint)PaneManagerContextEditor.SaveLine(10576))
                {
                    pathLoader.CloseControl.AttachDrive = (BookmarkEditor)PaneManagerContextEditor.SaveLine(10580);
                }
                pathLoader.CloseControl.ToggleDatabase = AddinList.RemoveProcess(attachDrive);
            }
            AddElement(pathLoader);
        }
        /// <summary>
        /// Normalizes the corners and merges them with the area painted last time. It then renders
        /// that area plus a margin into a bitmap and copies the bitmap to the control in one draw,
        /// so the old outline is erased and the new one shown together.
        /// </summary>
        private void PublishPane(ViewerPage lineAvailable, Point managerInitialized, bool activeMessage)
        {
            this.activeMessage = managerInitialized;
            int x = this.managerInitialized.X;
            int width = this.activeMessage.X - this.managerInitialized.X;
            // When a difference is below the looked-up bound, the moving corner becomes the origin
            // and the extent is negated, so a drag up or left still gives a positive size.
            if (width < PaneManagerContextEditor.SaveLine(10584))
            {
                x = this.activeMessage.X;
                width = -width;
            }
            int y = this.managerInitialized.Y;
            int height = this.activeMessage.Y - this.managerInitialized.Y;
            if (height < PaneManagerContextEditor.SaveLine(10588))
            {
                y = this.activeMessage.Y;
                height = -height;
            }
            Rectangle rectangle = new Rectangle(x, y, width, height);
            if ((lastPropStore.IsEmpty ? 1 : 0) == PaneManagerContextEditor.SaveLine(10592))
            {
                if ((lastPropStore.Contains(rectangle) ? 1 : 0) == PaneManagerContextEditor.SaveLine(10596))
                {
                    lastPropStore = Rectangle.Union(lastPropStore, rectangle);
                }
            }
            else
            {
                // An Empty area is replaced outright rather than unioned, since a union with Empty
                // would stretch the area to the origin.
                lastPropStore = lastPropStore == Rectangle.Empty ? rectangle : Rectangle.Union(lastPropStore, rectangle);
            }
            // Margin: a looked-up default, or the pen width plus a looked-up amount, so the
            // repaint covers the outline's thickness.
            int num = PaneManagerContextEditor.SaveLine(10600);
            if (logHeader.AttachDrive != null)
            {
                num = (int)(logHeader.AttachDrive.Width + PaneManagerContextEditor.AttachDrive(10604));
            }
            // The bitmap is the area plus a looked-up multiple of the margin on each axis; the
            // translate puts the area's top-left minus the margin at the bitmap origin, and Paint
            // draws the outline only when asked.
            using (Bitmap bitmap = new Bitmap(lastPropStore.Width + PaneManagerContextEditor.SaveLine(10612) * num, lastPropStore.Height + PaneManagerContextEditor.SaveLine(10616) * num, (System.Drawing.Imaging.PixelFormat)PaneManagerContextEditor.SaveLine(10620)))
            {
                using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
                {
                    graphics.TranslateTransform(-lastPropStore.X + num, -lastPropStore.Y + num);
                    owner.PaintArea(graphics, new Rectangle(lastPropStore.X - num, lastPropStore.Y - num, lastPropStore.Width + PaneManagerContextEditor.SaveLine(10624) * num, lastPropStore.Height + PaneManagerContextEditor.SaveLine(10628) * num), PaneManagerContextEditor.SaveLine(10632) != 0, null);
                    if (activeMessage == true)
                    {
                        Paint(graphics);
                    }
                }
                using (System.Drawing.Graphics graphics2 = owner.CreateGraphics())
                {
                    // Copied back at the same offset the translate used, so the rendered pixels
                    // line up with the control.
                    graphics2.DrawImageUnscaled(bitmap, lastPropStore.X - num, lastPropStore.Y - num);
                }
            }
            // Stores the current rectangle alone, not the union, so the next move erases exactly
            // this outline and OnMouseUp reads the final shape.
            lastPropStore.X = x;
            lastPropStore.Y = y;
            lastPropStore.Width = width;
            lastPropStore.Height = height;
        }
        /// <summary>
        /// Rebuilds the normalized rectangle from the two corners and lets the owner's
        /// selection-handle drawer outline it in logHeader's style.
        /// </summary>
        internal override void Paint(System.Drawing.Graphics lineAvailable)
        {
            if (this.lineAvailable)
            {
                int x = managerInitialized.X;
                int width = activeMessage.X - managerInitialized.X;
                if (width < PaneManagerContextEditor.SaveLine(10636))
                {
                    x = activeMessage.X;
                    width = -width;
                }
                int y = managerInitialized.Y;
                int height = activeMessage.Y - managerInitialized.Y;
                if (height < PaneManagerContextEditor.SaveLine(10640))
                {
                    y = activeMessage.Y;
                    height = -height;
                }
                owner.GetSelectionHandles(PaneManagerContextEditor.SaveLine(10644)).Draw(lineAvailable, new Rectangle(x, y, width, height), logHeader);
            }
        }
    }
}
