/*
 * Implements a rubber-band rectangle selection over a page. A left press records the start point,
 * each move updates the end point and repaints, and the release repaints once more and raises
 * ChangeStore when the rectangle has area. A right-button HideClient inside that rectangle raises
 * RemoveConnection instead. Points are stored relative to the page by subtracting the offset
 * (FindPlugin, ChangeResource), and ViewDrive redraws the page and overlay off-screen over the
 * union of the old and new rectangles before copying the result onto the control.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace MivaFen.View.Win
{
    internal class VectorContext : SolutionDesigner
    {
        internal VectorContext(PdfDocumentView pdfView, PathVisualAppearance focusVisualAppearance, bool draw)
            : base(pdfView)
        {
            rect = default(Rectangle);
            previousHandler = focusVisualAppearance;
            timerLength = draw;
            containerAvailable = DomainManager.ConnectBookmark(pdfView.ResizeHandleStyle, 0, 12);
        }

        internal override bool DeletePackage(Point startPoint, MouseButtons buttons)
        {
            bool result = false;
            // A non-left button outside the current rectangle answers true at once; otherwise the
            // answer is true only for a zero-size drag, where start and end coincide.
            if (buttons != MouseButtons.Left && !rect.Contains(startPoint))
            {
                result = true;
            }
            else
            {
                result = (this.startPoint.X == endPoint.X && this.startPoint.Y == endPoint.Y);
            }
            return result;
        }

        internal override void HideClient(ProcessTree handler, Point startPoint, MouseButtons buttons)
        {
            // Needs a rectangle with area; the event args pair the page with the rectangle and
            // whatever CheckVector returns for it.
            if (rect.Width > 0 && rect.Height > 0 && rect.Contains(startPoint) && buttons == MouseButtons.Right)
            {
                var args = new PdfRectangleSelectEventArgs(valuesInstance.UncheckSolution, rect, valuesInstance.CheckVector(rect));
                optionsEnabled.RemoveConnection(args);
            }
        }

        internal override void CleanConnection(ProcessTree handler, Point startPoint, MouseButtons buttons)
        {
            if (buttons == MouseButtons.Left && handler != null)
            {
                isMouseDown = true;
                valuesInstance = handler;
                this.startPoint = new Point(startPoint.X - valuesInstance.FindPlugin, startPoint.Y - valuesInstance.ChangeResource);
                endPoint = new Point(startPoint.X - valuesInstance.FindPlugin, startPoint.Y - valuesInstance.ChangeResource);
            }
        }

        internal override void UnregisterActivity(ProcessTree handler, Point movePoint, MouseButtons buttons)
        {
            if (isMouseDown)
            {
                // The pointer passes through CloseDisk before it is stored, so the end point comes
                // from that result rather than from the raw position.
                movePoint = CloseDisk(movePoint);
                endPoint.X = movePoint.X - valuesInstance.FindPlugin;
                endPoint.Y = movePoint.Y - valuesInstance.ChangeResource;
                ViewDrive(handler, movePoint, true);
            }
        }

        internal override void ShowActivator(ProcessTree handler, Point endPoint, MouseButtons buttons)
        {
            if (!isMouseDown)
            {
                return;
            }
            // Clearing isMouseDown first means the final ViewDrive paints the overlay only when
            // timerLength is set, and later paints through ClearXmlFile stop unless timerLength is
            // set.
            isMouseDown = false;
            endPoint = CloseDisk(endPoint);
            this.endPoint.X = endPoint.X - valuesInstance.FindPlugin;
            this.endPoint.Y = endPoint.Y - valuesInstance.ChangeResource;
            ViewDrive(valuesInstance, endPoint, timerLength);
            if (rect.Width > 0 && rect.Height > 0)
            {
                var args = new PdfRectangleSelectEventArgs(valuesInstance.UncheckSolution, rect, valuesInstance.CheckVector(rect));
                optionsEnabled.ChangeStore(args);
            }
        }

        private void ViewDrive(ProcessTree handler, Point endPoint, bool addToTemplate)
        {
            // Normalizes the drag to a non-negative size in control coordinates: with start
            // (10,20), end (4,30) and page offset (100,50), this gives x = 104, width 6, y = 70,
            // height 10.
            var x = startPoint.X + valuesInstance.FindPlugin;
            var num = this.endPoint.X - startPoint.X;
            if (num < 0)
            {
                x = this.endPoint.X + valuesInstance.FindPlugin;
                num = -num;
            }
            var y = startPoint.Y + valuesInstance.ChangeResource;
            var num2 = this.endPoint.Y - startPoint.Y;
            if (num2 < 0)
            {
                y = this.endPoint.Y + valuesInstance.ChangeResource;
                num2 = -num2;
            }
            var rect = new Rectangle(x, y, num, num2);
            // The repaint region is the union of the previous and new rectangles, so shrinking the
            // drag also clears the area it left.
            if (this.rect.IsEmpty)
            {
                this.rect = rect;
            }
            else if (!this.rect.Contains(rect))
            {
                this.rect = Rectangle.Union(this.rect, rect);
            }
            var num3 = 0;
            if (previousHandler.Outline != null)
            {
                // The padding covers the outline width plus a margin: an outline of width 1 gives
                // (int)6.5 = 6 pixels on each side.
                num3 = (int)(previousHandler.Outline.Width + 5.5);
            }
            using (var image = new Bitmap(Math.Max(1, this.rect.Width + 2 * num3), Math.Max(1, this.rect.Height + 2 * num3), PixelFormat.Format32bppArgb))
            {
                using (var graphics = System.Drawing.Graphics.FromImage(image))
                {
                    graphics.TranslateTransform(-this.rect.X + num3, -this.rect.Y + num3);
                    valuesInstance.ConnectMenu(graphics, new Rectangle(this.rect.X - num3, this.rect.Y - num3, this.rect.Width + 2 * num3, this.rect.Height + 2 * num3), false, null);
                    if (addToTemplate)
                    {
                        ClearXmlFile(graphics);
                    }
                }
                using (var graphics2 = optionsEnabled.CreateGraphics())
                {
                    graphics2.DrawImageUnscaled(image, this.rect.X - num3, this.rect.Y - num3);
                }
            }
            // Only after painting does rect shrink to the current drag, so the next call's union
            // still covers this one.
            this.rect.X = x;
            this.rect.Y = y;
            this.rect.Width = num;
            this.rect.Height = num2;
        }

        internal override void ClearXmlFile(System.Drawing.Graphics g)
        {
            // Draws while a drag is in progress, or at any time when the tool was created with
            // draw set, using the same normalization as ViewDrive.
            if (isMouseDown || timerLength)
            {
                var x = startPoint.X + valuesInstance.FindPlugin;
                var num = endPoint.X - startPoint.X;
                if (num < 0)
                {
                    x = endPoint.X + valuesInstance.FindPlugin;
                    num = -num;
                }
                var y = startPoint.Y + valuesInstance.ChangeResource;
                var num2 = endPoint.Y - startPoint.Y;
                if (num2 < 0)
                {
                    y = endPoint.Y + valuesInstance.ChangeResource;
                    num2 = -num2;
                }
                containerAvailable.IncreaseTemplate(g, new Rectangle(x, y, num, num2), previousHandler);
            }
        }

        internal override void FindSelection(int dpi)
        {
            // dataInitialized is read before base.FindSelection, and each stored coordinate is
            // scaled by dpi divided by that value: with 96 and 144 the factor is 1.5, so an x of
            // 11 becomes (int)(16.5 + 0.5) = 17.
            var num = dataInitialized;
            base.FindSelection(dpi);
            var num2 = dpi * 1.0 / num;
            startPoint.X = (int)(num2 * startPoint.X + 0.5);
            startPoint.Y = (int)(num2 * startPoint.Y + 0.5);
            endPoint.X = (int)(num2 * endPoint.X + 0.5);
            endPoint.Y = (int)(num2 * endPoint.Y + 0.5);
            rect.X = (int)(num2 * rect.X + 0.5);
            rect.Y = (int)(num2 * rect.Y + 0.5);
            rect.Width = (int)(num2 * rect.Width + 0.5);
            rect.Height = (int)(num2 * rect.Height + 0.5);
        }

        /// <summary>
        /// Returns the last rectangle set by ViewDrive, in control coordinates, or an empty one
        /// before any drag.
        /// </summary>
        internal Rectangle SavePackage()
        {
            return rect;
        }

        private DomainManager containerAvailable;

        /// <summary>
        /// True between a left press and the next ShowActivator; moves are ignored otherwise.
        /// </summary>
        private bool isMouseDown;

        private Point startPoint;

        private Point endPoint;

        private Rectangle rect;

        private PathVisualAppearance previousHandler;

        private bool timerLength;
    }
}
