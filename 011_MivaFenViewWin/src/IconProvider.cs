/*
 * Lets the user drag out a rubber-band rectangle over a page with the left button and reports it
 * when the button is released. A left press stores the start and end points relative to the page.
 * Each move and the release update the end point and call OpenTextFile. That method repaints the
 * page area under the old and the new rectangle into an off-screen bitmap, optionally draws the
 * rectangle, and copies the result to the control. Release raises CleanMethod with the rectangle
 * and its CloseFunction conversion. A later right press inside it raises OpenProject, and zoom
 * changes rescale the stored geometry.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Content;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing;
namespace MivaFen.View.Win
{
    internal class IconProvider : ComponentType
    {
        /// <summary>
        /// Drawer that paints the rectangle through NavigateMemory.
        /// </summary>
        private BitmapType lockPosition;
        /// <summary>
        /// True from a left press until its release, meaning a drag is in progress.
        /// </summary>
        private bool reasonSet;
        /// <summary>
        /// Drag start point, relative to the page (mouse point minus HideStore/DeletePane).
        /// </summary>
        private Point wrapperSet;
        /// <summary>
        /// Current drag end point, in the same page-relative terms as the start point.
        /// </summary>
        private Point queryID;
        /// <summary>
        /// Last drawn rectangle in control coordinates; it is empty until the first draw.
        /// </summary>
        private Rectangle containerHeader;
        private PathVisualAppearance lineMap;
        /// <summary>
        /// When true, RebuildImage keeps drawing the rectangle after release, not only during a
        /// drag.
        /// </summary>
        private readonly bool propStoreID;
        internal IconProvider(PdfDocumentView reasonSet, PathVisualAppearance wrapperSet, bool queryID) : base(reasonSet)
        {
            containerHeader = default;
            lineMap = wrapperSet;
            propStoreID = queryID;
            lockPosition = BitmapType.AddVector(reasonSet.ResizeHandleStyle, 0, 12);
        }
        internal override bool TestNetwork(Point reasonSet, MouseButtons wrapperSet)
        {
            bool flag;
            // A non-left button outside the rectangle gives true; otherwise the result is true
            // only if start and end coincide, i.e. nothing was dragged.
            if (wrapperSet != MouseButtons.Left && !containerHeader.Contains(reasonSet))
            {
                flag = true;
            }
            else
            {
                flag = (this.wrapperSet.X == queryID.X && this.wrapperSet.Y == queryID.Y);
            }
            return flag;
        }
        internal override void HideStore(ActivatorStream reasonSet, Point wrapperSet, MouseButtons queryID)
        {

            // Right press inside a non-empty last rectangle re-raises the selection through
            // OpenProject.
            if (containerHeader.Width > 0 && containerHeader.Height > 0 && containerHeader.Contains(wrapperSet) && queryID == MouseButtons.Right)
            {


                PdfVisualRectangle pdfRect = userDataCache.CloseFunction(containerHeader);
                PdfRectangleSelectEventArgs e2 = new PdfRectangleSelectEventArgs(userDataCache.CloseDatabase, containerHeader, pdfRect);
                handlerHeader.OpenProject(e2);

            }
        }

        internal override void ListPartition(ActivatorStream reasonSet, Point wrapperSet, MouseButtons queryID)
        {

            if (queryID == MouseButtons.Left)
            {

                if (reasonSet != null)
                {
                    this.reasonSet = true;
                    userDataCache = reasonSet;
                    // Start and end are set to the same point, so the rectangle begins with zero
                    // size.
                    this.wrapperSet = new Point(wrapperSet.X - userDataCache.HideStore, wrapperSet.Y - userDataCache.DeletePane);
                    this.queryID = new Point(wrapperSet.X - userDataCache.HideStore, wrapperSet.Y - userDataCache.DeletePane);

                }
            }
        }
        internal override void AddAction(ActivatorStream reasonSet, Point wrapperSet, MouseButtons queryID)
        {

            if (this.reasonSet)
            {
                // BuildPlugin adjusts the mouse point before it becomes the new end point.
                wrapperSet = BuildPlugin(wrapperSet);
                this.queryID.X = wrapperSet.X - userDataCache.HideStore;
                this.queryID.Y = wrapperSet.Y - userDataCache.DeletePane;
                // Always draws the rectangle while dragging, whatever propStoreID is.
                OpenTextFile(reasonSet, wrapperSet, true);
            }
        }

        internal override void HideCommand(ActivatorStream reasonSet, Point wrapperSet, MouseButtons queryID)
        {

            if (!this.reasonSet)
            {
                return;
            }
            // Cleared before OpenTextFile, so RebuildImage there draws only when propStoreID is
            // true.
            this.reasonSet = false;
            wrapperSet = BuildPlugin(wrapperSet);

            this.queryID.X = wrapperSet.X - userDataCache.HideStore;
            this.queryID.Y = wrapperSet.Y - userDataCache.DeletePane;
            // A zero-width or zero-height drag, such as a plain click, raises no CleanMethod.
            OpenTextFile(userDataCache, wrapperSet, propStoreID); if (containerHeader.Width > 0 && containerHeader.Height > 0)
            {

                PdfVisualRectangle pdfRect = userDataCache.CloseFunction(containerHeader);
                PdfRectangleSelectEventArgs e2 = new PdfRectangleSelectEventArgs(userDataCache.CloseDatabase, containerHeader, pdfRect);
                handlerHeader.CleanMethod(e2);

            }

        }
        private void OpenTextFile(ActivatorStream reasonSet, Point wrapperSet, bool queryID)
        {


            // Normalises start/end into x, y, width, height. Example with offset (10,5), start
            // (50,40), end (20,60): num is -30, so x = 20+10 = 30 and width 30; y = 40+5 = 45 and
            // height 20.
            int x = this.wrapperSet.X + userDataCache.HideStore;

            int num = this.queryID.X - this.wrapperSet.X;

            if (num < 0)
            {

                x = this.queryID.X + userDataCache.HideStore;
                num = -num;
            }

            int y = this.wrapperSet.Y + userDataCache.DeletePane;

            int num2 = this.queryID.Y - this.wrapperSet.Y;

            if (num2 < 0)
            {

                y = this.queryID.Y + userDataCache.DeletePane;
                num2 = -num2;
            }
            Rectangle rect = new Rectangle(x, y, num, num2);

            // The dirty area is the union of the old and new rectangles, so pixels of a shrinking
            // rectangle are repainted and erased.
            if (containerHeader.IsEmpty)
            {
                containerHeader = rect;
            }
            else if (!containerHeader.Contains(rect))
            {
                containerHeader = Rectangle.Union(containerHeader, rect);
            }

            int num3 = 0;
            if (lineMap.Outline != null)
            {
                // Padding covers the outline stroke; an outline width of 2 gives (int)7.5 = 7
                // pixels on each side.
                num3 = (int)(lineMap.Outline.Width + 5.5);
            }

            // Math.Max keeps the bitmap at least 1x1 when the dirty area is empty.
            using (Bitmap bitmap = new Bitmap(Math.Max(1, containerHeader.Width + 2 * num3), Math.Max(1, containerHeader.Height + 2 * num3), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
                {
                    // Shifts drawing so the padded dirty area's top-left corner maps to bitmap
                    // (0,0); the page then renders only that area.
                    graphics.TranslateTransform(-containerHeader.X + num3, -containerHeader.Y + num3);
                    userDataCache.ExtractStub(graphics, new Rectangle(containerHeader.X - num3, containerHeader.Y - num3, containerHeader.Width + 2 * num3, containerHeader.Height + 2 * num3), false, null);
                    if (queryID)
                    {

                        RebuildImage(graphics);

                    }
                }
                using (System.Drawing.Graphics graphics2 = handlerHeader.CreateGraphics())
                {
                    graphics2.DrawImageUnscaled(bitmap, containerHeader.X - num3, containerHeader.Y - num3);
                }
            }
            // Stores the new rectangle alone, not the union, so the next call erases exactly what
            // was drawn now.
            containerHeader.X = x;
            containerHeader.Y = y;
            containerHeader.Width = num;
            containerHeader.Height = num2;
        }
        internal override void RebuildImage(System.Drawing.Graphics e)
        {

            // Same normalisation as OpenTextFile; draws during a drag or, when propStoreID is set,
            // after it.
            if (reasonSet || propStoreID)
            {
                int x = wrapperSet.X + userDataCache.HideStore;
                int num = queryID.X - wrapperSet.X;
                if (num < 0)
                {
                    x = queryID.X + userDataCache.HideStore;
                    num = -num;
                }
                int y = wrapperSet.Y + userDataCache.DeletePane;
                int num2 = queryID.Y - wrapperSet.Y;
                if (num2 < 0)
                {
                    y = queryID.Y + userDataCache.DeletePane;
                    num2 = -num2;
                }
                lockPosition.NavigateMemory(e, new Rectangle(x, y, num, num2), lineMap);
            }
        }
        internal override void UncheckSolution(int ratingNum)
        {

            // lastNode is read before the base call so factor compares the new value with the old
            // one.
            int previousRating = lastNode;
            base.UncheckSolution(ratingNum);

            // Multiplying by 1.0 avoids integer division: 150 / 100 would give 1, but this gives
            // 1.5, so a coordinate of 33 becomes (int)(49.5 + 0.5) = 50.
            double factor = ratingNum * 1.0 / previousRating;

            wrapperSet.X = (int)(factor * wrapperSet.X + 0.5);
            wrapperSet.Y = (int)(factor * wrapperSet.Y + 0.5);

            queryID.X = (int)(factor * queryID.X + 0.5);
            queryID.Y = (int)(factor * queryID.Y + 0.5);

            containerHeader.X = (int)(factor * containerHeader.X + 0.5);
            containerHeader.Y = (int)(factor * containerHeader.Y + 0.5);
            containerHeader.Width = (int)(factor * containerHeader.Width + 0.5);
            containerHeader.Height = (int)(factor * containerHeader.Height + 0.5);
        }

        /// <summary>
        /// Returns the last drawn rectangle in control coordinates; it is empty before any drag has
        /// been drawn.
        /// </summary>
        internal Rectangle DisconnectFile()
        {
            return containerHeader;
        }
    }
}
