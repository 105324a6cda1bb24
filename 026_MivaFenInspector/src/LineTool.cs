/*
 * Draws a new straight line or drags one end of an existing LineElement. Mouse down fixes the
 * anchor: for a new line both ends start at the press point, and for an element ExitImage has
 * already loaded both ends. Each move passes the pointer to PublishPane. PublishPane may snap it,
 * repaints the affected screen area off-screen and remembers that area. Mouse up either builds an
 * EditorList from the two page-space ends and the configured pen and brush, or rewrites the
 * element's existing geometry, and the lineAvailable flag gates the move, up and Paint paths
 * throughout.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace MivaFen.Inspector
{
    internal class LineTool : DrawingTool
    {
        /// <summary>
        /// True between a starting mouse down and the next mouse up; Paint and the move handler do
        /// nothing while it is false.
        /// </summary>
        bool lineAvailable;
        /// <summary>
        /// Set by ExitImage; it picks which array entry becomes the anchor and, at mouse up, which
        /// end of the element each point is written back to.
        /// </summary>
        bool childAddress;
        /// <summary>
        /// Anchor end in control pixels, fixed during a drag and reset to PointF.Empty after each
        /// mouse up.
        /// </summary>
        PointF managerInitialized;
        /// <summary>
        /// Moving end in control pixels, replaced on every PublishPane call and possibly snapped
        /// there.
        /// </summary>
        PointF activeMessage;
        /// <summary>
        /// Bounds last painted by PublishPane; the next call widens its repaint to cover them so
        /// the previous line position is erased.
        /// </summary>
        RectangleF lastPropStore;
        AddinList currentName;
        /// <summary>
        /// With an element given, the tool edits that element rather than creating one; the
        /// element's QuoteToolbox flag is set here from a lookup and set again at mouse up.
        /// </summary>
        internal LineTool(DiskScope lineAvailable, LineElement managerInitialized) : base(lineAvailable)
        {
            lastPropStore = Rectangle.Empty;
            currentName = lineAvailable.ResolveDialog;
            element = managerInitialized;
            if (managerInitialized != null)
            {
                managerInitialized.QuoteToolbox = PaneManagerContextEditor.SaveLine(10532) != 0;
            }
        }
        /// <summary>
        /// Returns true only for the looked-up button when both ends share X and Y, meaning the
        /// drag has zero length; other buttons and differing X values give fixed looked-up results.
        /// </summary>
        internal override bool FreeActivator(Point lineAvailable, MouseButtons managerInitialized)
        {
            bool result;
            if (managerInitialized != (MouseButtons)PaneManagerContextEditor.SaveLine(10244))
            {
                result = PaneManagerContextEditor.SaveLine(10252) != 0;
            }
            else if (this.managerInitialized.X != activeMessage.X)
            {
                result = PaneManagerContextEditor.SaveLine(10248) != 0;
            }
            else
            {
                result = this.managerInitialized.Y == activeMessage.Y;
            }
            return result;
        }
        /// <summary>
        /// Expects an object[] holding an int and a PointF[]; the int, compared with a looked-up
        /// value, sets childAddress, which decides which two array entries become the anchor and
        /// the moving end. Any other argument shape throws on the casts.
        /// </summary>
        internal override void ExitImage(object lineAvailable)
        {
            object[] obj = (object[])lineAvailable;
            childAddress = (int)obj[PaneManagerContextEditor.SaveLine(10256)] == PaneManagerContextEditor.SaveLine(10260);
            PointF[] array = (PointF[])obj[PaneManagerContextEditor.SaveLine(10264)];
            if (childAddress == true)
            {
                managerInitialized = array[PaneManagerContextEditor.SaveLine(10268)];
                activeMessage = array[PaneManagerContextEditor.SaveLine(10272)];
            }
            else
            {
                managerInitialized = array[PaneManagerContextEditor.SaveLine(10276)];
                activeMessage = array[PaneManagerContextEditor.SaveLine(10280)];
            }
        }
        internal override void OnMouseDown(ViewerPage lineAvailable, Point managerInitialized, MouseButtons activeMessage)
        {
            if (activeMessage != (MouseButtons)PaneManagerContextEditor.SaveLine(10284) ? PaneManagerContextEditor.SaveLine(10288) != 0 : lineAvailable != null)
            {
                this.lineAvailable = PaneManagerContextEditor.SaveLine(10292) != 0;
                page = lineAvailable;
                // A new line starts with both ends on the press point; an edited element keeps the
                // ends set by ExitImage, so the fixed end stays where it was.
                if (element == null)
                {
                    this.managerInitialized = managerInitialized;
                    this.activeMessage = managerInitialized;
                }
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
                // Each move repaints with a looked-up flag that decides whether the line itself is
                // drawn into the repainted area.
                PublishPane(lineAvailable, managerInitialized, PaneManagerContextEditor.SaveLine(10296) != 0);
            }
        }
        internal override void OnMouseUp(ViewerPage lineAvailable, Point managerInitialized, MouseButtons activeMessage)
        {
            if ((this.lineAvailable ? 1 : 0) == PaneManagerContextEditor.SaveLine(10300))
            {
                return;
            }
            this.lineAvailable = PaneManagerContextEditor.SaveLine(10304) != 0;
            if (owner.EditProcess)
            {
                managerInitialized = ClampToView(managerInitialized);
            }
            // A final repaint with the release point, so the stored ends match what was last shown
            // before they are converted.
            PublishPane(page, managerInitialized, PaneManagerContextEditor.SaveLine(10308) != 0);
            if (element == null)
            {
                EditorList pdfDocumentItem = new EditorList();
                // Both ends are converted from control pixels to page coordinates through the page
                // stored at mouse down.
                pdfDocumentItem.RebuildAssistant(page.PixelsToPage(this.managerInitialized.X, this.managerInitialized.Y), page.PixelsToPage(this.activeMessage.X, this.activeMessage.Y));
                SolidBrush toggleDatabase = currentName.ToggleDatabase;
                if (toggleDatabase != null)
                {
                    pdfDocumentItem.AttachOptions = new PackageSerializer(toggleDatabase.Color.R, toggleDatabase.Color.G, toggleDatabase.Color.B);
                    // Fill alpha is recorded only below a looked-up threshold; when a pen also
                    // exists, the pen's alpha assigned further down replaces this CleanSolution
                    // value.
                    if (toggleDatabase.Color.A < PaneManagerContextEditor.SaveLine(10312))
                    {
                        pdfDocumentItem.CleanSolution = toggleDatabase.Color.A / PaneManagerContextEditor.AttachDrive(10316);
                    }
                }
                Pen attachDrive = currentName.AttachDrive;
                if (attachDrive != null)
                {
                    pdfDocumentItem.HideNetwork = new ResourceDictionary();
                    pdfDocumentItem.HideNetwork.RemoveProcess = new PackageSerializer(attachDrive.Color.R, attachDrive.Color.G, attachDrive.Color.B);
                    pdfDocumentItem.HideNetwork.EditConfig = attachDrive.Width;
                    // Every dash style above a looked-up threshold is recorded as the same single
                    // BookmarkEditor value.
                    if ((uint)attachDrive.DashStyle > (uint)PaneManagerContextEditor.SaveLine(10324))
                    {
                        pdfDocumentItem.HideNetwork.AttachDrive = (BookmarkEditor)PaneManagerContextEditor.SaveLine(10328);
                    }
                    pdfDocumentItem.HideNetwork.ToggleDatabase = AddinList.RemoveProcess(attachDrive);
                    pdfDocumentItem.CleanSolution = attachDrive.Color.A / PaneManagerContextEditor.AttachDrive(10332);
                }
                AddElement(pdfDocumentItem);
            }
            else
            {
                element.QuoteToolbox = PaneManagerContextEditor.SaveLine(10340) != 0;
                ActionList quad;
                ActionList quad2;
                // childAddress restores the order the element had, so its start and end keep their
                // roles whichever end was dragged.
                if (childAddress == true)
                {
                    quad = page.PixelsToPage(this.managerInitialized.X, this.managerInitialized.Y);
                    quad2 = page.PixelsToPage(this.activeMessage.X, this.activeMessage.Y);
                }
                else
                {
                    quad = page.PixelsToPage(this.activeMessage.X, this.activeMessage.Y);
                    quad2 = page.PixelsToPage(this.managerInitialized.X, this.managerInitialized.Y);
                }
                (element.ResolveXmlFile.OpenQueue as EditorList).RebuildAssistant(quad, quad2);
                element.ResolveXmlFile.ExitImage = PaneManagerContextEditor.SaveLine(10344) != 0;
                // After the geometry changes, the element gets the owner's CloneMemory and BaseDpi
                // through SetZoom.
                element.SetZoom(owner.CloneMemory, owner.BaseDpi);
            }
            // Only the anchor is cleared here; the moving end keeps its last value.
            this.managerInitialized = PointF.Empty;
        }
        /// <summary>
        /// Updates the moving end and may snap it. It then repaints the union of the old and new
        /// line bounds into a bitmap and copies that bitmap to the control in one draw, so the old
        /// line is erased and the new one shown together.
        /// </summary>
        private void PublishPane(ViewerPage lineAvailable, Point managerInitialized, bool activeMessage)
        {
            this.activeMessage = managerInitialized;
            int num;
            int num2;
            float num3;
            float num4;
            // With the looked-up modifier key held, the end is snapped: vertical when dx/dy is
            // below the tangent of the first looked-up angle, horizontal when above the tangent of
            // the second, otherwise diagonal. Example: anchor (10,10) and pointer (40,35) give dx
            // 30 and dy 25; if the ratio 1.2 lies between the two tangents, both offsets become 30
            // and the end moves to (40,40).
            if (System.Windows.Forms.Control.ModifierKeys.HasFlag((Keys)PaneManagerContextEditor.SaveLine(10348)))
            {
                num = Math.Sign(this.activeMessage.X - this.managerInitialized.X);
                num2 = Math.Sign(this.activeMessage.Y - this.managerInitialized.Y);
                num3 = Math.Abs(this.activeMessage.X - this.managerInitialized.X);
                num4 = Math.Abs(this.activeMessage.Y - this.managerInitialized.Y);
                // Decides from the two distances whether snapping runs at all; it is checked
                // before the division by num4.
                if (num3 == PaneManagerContextEditor.ReplaceComponent(10352) ? PaneManagerContextEditor.SaveLine(10364) != 0 : (num4 == PaneManagerContextEditor.ReplaceComponent(10356) ? 1 : 0) == PaneManagerContextEditor.SaveLine(10360))
                {
                    if (num3 / num4 < Math.Tan(PaneManagerContextEditor.AttachDrive(10368)))
                    {
                        this.activeMessage.X = this.managerInitialized.X;
                    }
                    else if (num3 / num4 > Math.Tan(PaneManagerContextEditor.AttachDrive(10376)))
                    {
                        this.activeMessage.Y = this.managerInitialized.Y;
                    }
                    else
                    {
                        float num5 = Math.Max(num3, num4);
                        this.activeMessage.X = this.managerInitialized.X + num * num5;
                        this.activeMessage.Y = this.managerInitialized.Y + num2 * num5;
                    }
                    // Snapping can push the end outside the view, so it is clamped again.
                    if (owner.EditProcess)
                    {
                        this.activeMessage = ClampToView(this.activeMessage);
                    }
                }
            }
            // When a difference is below the looked-up bound, the moving end becomes the origin
            // and the extent is negated, so a drag up or left still gives a positive width and
            // height.
            float x = this.managerInitialized.X;
            float width = this.activeMessage.X - this.managerInitialized.X;
            if (width < PaneManagerContextEditor.ReplaceComponent(10384))
            {
                x = this.activeMessage.X;
                width = 0f - width;
            }
            float y = this.managerInitialized.Y;
            float height = this.activeMessage.Y - this.managerInitialized.Y;
            if (height < PaneManagerContextEditor.ReplaceComponent(10388))
            {
                y = this.activeMessage.Y;
                height = 0f - height;
            }
            RectangleF rectangleF = new RectangleF(x, y, width, height);
            // Grows the remembered area to include the new bounds; when that area is still Empty
            // the new bounds are used alone, because a union with Empty would stretch the area to
            // the origin.
            if ((lastPropStore.IsEmpty ? 1 : 0) == PaneManagerContextEditor.SaveLine(10392))
            {
                if ((lastPropStore.Contains(rectangleF) ? 1 : 0) == PaneManagerContextEditor.SaveLine(10396))
                {
                    lastPropStore = RectangleF.Union(lastPropStore, rectangleF);
                }
            }
            else
            {
                lastPropStore = lastPropStore == RectangleF.Empty ? rectangleF : RectangleF.Union(lastPropStore, rectangleF);
            }
            // Margin around the area: a looked-up default, or the pen width plus a looked-up
            // amount, so the repaint covers the full stroke thickness.
            int num6 = PaneManagerContextEditor.SaveLine(10400);
            if (currentName.AttachDrive != null)
            {
                num6 = (int)(currentName.AttachDrive.Width + PaneManagerContextEditor.AttachDrive(10404));
            }
            int num7 = (int)(lastPropStore.Width + PaneManagerContextEditor.SaveLine(10412) * num6 + PaneManagerContextEditor.AttachDrive(10416));
            int num8 = (int)(lastPropStore.Height + PaneManagerContextEditor.SaveLine(10424) * num6 + PaneManagerContextEditor.AttachDrive(10428));
            // The translate puts the area's top-left minus the margin at the bitmap origin;
            // owner.PaintArea renders the content underneath, and Paint draws the line on top only
            // when asked.
            using (Bitmap bitmap = new Bitmap(num7, num8, (System.Drawing.Imaging.PixelFormat)PaneManagerContextEditor.SaveLine(10436)))
            {
                using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
                {
                    graphics.SmoothingMode = (System.Drawing.Drawing2D.SmoothingMode)PaneManagerContextEditor.SaveLine(10440);
                    graphics.TranslateTransform(-(int)(lastPropStore.X - num6 + PaneManagerContextEditor.AttachDrive(10444)), -(int)(lastPropStore.Y - num6 + PaneManagerContextEditor.AttachDrive(10452)));
                    owner.PaintArea(graphics, new Rectangle((int)(lastPropStore.X - num6 + PaneManagerContextEditor.AttachDrive(10460)), (int)(lastPropStore.Y - num6 + PaneManagerContextEditor.AttachDrive(10468)), num7, num8), PaneManagerContextEditor.SaveLine(10476) != 0, null);
                    if (activeMessage == true)
                    {
                        Paint(graphics);
                    }
                }
                using (System.Drawing.Graphics graphics2 = owner.CreateGraphics())
                {
                    // One unscaled copy places the bitmap back at the same control position it was
                    // rendered for.
                    graphics2.DrawImageUnscaled(bitmap, (int)(lastPropStore.X - num6 + PaneManagerContextEditor.AttachDrive(10480)), (int)(lastPropStore.Y - num6 + PaneManagerContextEditor.AttachDrive(10488)));
                }
            }
            // Only the current line's bounds are kept, not the union, so the next call erases
            // exactly this position.
            lastPropStore.X = x;
            lastPropStore.Y = y;
            lastPropStore.Width = width;
            lastPropStore.Height = height;
        }
        /// <summary>
        /// Draws the line and, while an element is being edited, grab handles at both ends.
        /// </summary>
        internal override void Paint(System.Drawing.Graphics lineAvailable)
        {
            if (this.lineAvailable == false)
            {
                return;
            }
            if (currentName.AttachDrive != null)
            {
                lineAvailable.DrawLine(currentName.AttachDrive, managerInitialized.X, managerInitialized.Y, activeMessage.X, activeMessage.Y);
            }
            if (element != null)
            {
                SelectionHandles zonePreserver = owner.GetSelectionHandles(PaneManagerContextEditor.SaveLine(10496));
                using (SolidBrush registerMenuItem = zonePreserver.CreateHandleBrush(owner.RegisterMenuItem))
                {
                    // The temporary brush is lent to owner.RegisterMenuItem for the two
                    // DrawHandles calls and cleared afterwards, because the using block disposes
                    // it.
                    owner.RegisterMenuItem.EditConfig = registerMenuItem;
                    zonePreserver.DrawHandles(lineAvailable, (int)(managerInitialized.X + PaneManagerContextEditor.AttachDrive(10500)), (int)(managerInitialized.Y + PaneManagerContextEditor.AttachDrive(10508)), owner.RegisterMenuItem);
                    zonePreserver.DrawHandles(lineAvailable, (int)(activeMessage.X + PaneManagerContextEditor.AttachDrive(10516)), (int)(activeMessage.Y + PaneManagerContextEditor.AttachDrive(10524)), owner.RegisterMenuItem);
                    owner.RegisterMenuItem.EditConfig = null;
                }
            }
        }
    }
}
