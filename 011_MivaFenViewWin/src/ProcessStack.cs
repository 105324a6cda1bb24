/*
 * Lets the user drag out a rectangle on a page view with the left mouse button and reports it in
 * both view and PDF units. A left press on a page records the start point and that page in
 * firstValues. Each move during the drag updates the end point and repaints the frame. Release
 * ends the drag and raises the completion event when the rectangle has area. A right click inside
 * a rectangle raises a second event, and zoom changes rescale all stored geometry. Points are
 * stored with the page's DisconnectAddin and SearchNetwork offsets subtracted, and those offsets
 * are added back whenever a rectangle is built.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
    /////////////////////////////////////////////////////////////////
    //
    // class ProcessStack
    //
    // Выделение прямоугольной области страницы мышью.
    //
    /////////////////////////////////////////////////////////////////

    internal class ProcessStack : LineQueue
    {
        // Отрисовка рамки выделения
        private DomainEventArgs selectionRenderer;

        // Признак процесса выделения области
        private bool isSelecting = false;

        // Начальная точка обработки
        private Point startPoint;

        // Конечная точка обработки
        private Point endPoint;

        // Область выделения
        private Rectangle selectionRectangle = new Rectangle();

        // Внешний вид выделяющей области
        private PathVisualAppearance selectionAppearance;

        // Отображать ли выделение после завершения
        private bool persistSelection;

        /// <summary>
        /// persistSelection controls whether the frame is drawn on release and whether
        /// UnregisterSelection draws it once no drag is active.
        /// </summary>
        internal ProcessStack(PdfDocumentView view, PathVisualAppearance appearance, bool persistSelection) : base(view)
        {
            this.selectionAppearance = appearance;
            this.persistSelection = persistSelection;
            // The frame renderer is created once here and reused for every frame drawn by
            // UnregisterSelection.
            this.selectionRenderer = DomainEventArgs.AllocatePartition(view.ResizeHandleStyle, 0, 12);
        }

        /// <summary>
        /// For the left button the result is true only when start and end coincide, meaning the end
        /// point never moved away. For other buttons it is also true whenever location lies outside
        /// selectionRectangle.
        /// </summary>
        internal override bool ConnectImage(Point location, MouseButtons button)
        {
            bool result = false;

            if (button == MouseButtons.Left)
            {
                result = (this.startPoint.X == this.endPoint.X && this.startPoint.Y == this.endPoint.Y);
            }
            else
            {
                if (selectionRectangle.Contains(location) == false)
                {
                    result = true;
                }
                else
                {
                    result = (this.startPoint.X == this.endPoint.X && this.startPoint.Y == this.endPoint.Y);
                }
            }

            return result;
        }

        internal override void SearchNetwork(ToolboxAttribute page, Point location, MouseButtons button)
        {
            // A zero width or height means there is no usable selection, so a right click does
            // nothing.
            if (this.selectionRectangle.Width > 0 && this.selectionRectangle.Height > 0)
            {
                if (this.selectionRectangle.Contains(location) && button == MouseButtons.Right)
                {
                    // UpdatePartition yields the PDF-unit form of the view rectangle. The event
                    // carries both forms plus the page's DisposePane.
                    PdfVisualRectangle selectionInPdfUnits = this.firstValues.UpdatePartition(this.selectionRectangle);

                    PdfRectangleSelectEventArgs eventArgs = new PdfRectangleSelectEventArgs(this.firstValues.DisposePane, this.selectionRectangle, selectionInPdfUnits);

                    this.namesHeader.OpenEmulator(eventArgs);
                }
            }
        }

        /// <summary>
        /// A drag starts only for the left button over a non-null page. The page is kept in
        /// firstValues because the move, release and draw steps all read its offsets from there.
        /// </summary>
        internal override void ReplaceWindow(ToolboxAttribute page, Point location, MouseButtons button)
        {
            if (button == MouseButtons.Left)
            {
                if (page != null)
                {
                    this.isSelecting = true;
                    this.firstValues = page;
                    this.startPoint = new Point(location.X - this.firstValues.DisconnectAddin, location.Y - this.firstValues.SearchNetwork);
                    // The end point starts equal to the start point, so a press followed by
                    // release without movement gives a zero-size rectangle.
                    this.endPoint = new Point(location.X - this.firstValues.DisconnectAddin, location.Y - this.firstValues.SearchNetwork);
                }
            }
        }

        internal override void RebuildToolbox(ToolboxAttribute page, Point location, MouseButtons button)
        {
            if (this.isSelecting == true)
            {
                // The location goes through DeleteDatabase before use, here and again on release,
                // so both paths compute the end point the same way.
                location = this.DeleteDatabase(location);

                this.endPoint.X = location.X - this.firstValues.DisconnectAddin;
                this.endPoint.Y = location.Y - this.firstValues.SearchNetwork;

                this.UpdateSelection(page, location, true);
            }
        }

        internal override void CleanMenuItem(ToolboxAttribute page, Point location, MouseButtons button)
        {
            if (this.isSelecting == false)
            {
                return;
            }

            // isSelecting is cleared before the repaint. Without persistSelection,
            // UnregisterSelection then no longer draws the frame.
            this.isSelecting = false;

            location = this.DeleteDatabase(location);

            this.endPoint.X = location.X - this.firstValues.DisconnectAddin;
            this.endPoint.Y = location.Y - this.firstValues.SearchNetwork;

            // firstValues, the page where the drag began, is used rather than the page argument.
            // The repaint draws the frame only if persistSelection is set; otherwise it erases it.
            this.UpdateSelection(this.firstValues, location, this.persistSelection);

            // A click without movement leaves width or height at zero and raises no completion
            // event.
            if (this.selectionRectangle.Width > 0 && this.selectionRectangle.Height > 0)
            {
                PdfVisualRectangle selectionInPdfUnits = this.firstValues.UpdatePartition(this.selectionRectangle);

                PdfRectangleSelectEventArgs eventArgs = new PdfRectangleSelectEventArgs(this.firstValues.DisposePane, this.selectionRectangle, selectionInPdfUnits);

                this.namesHeader.CleanRegistry(eventArgs);
            }
        }

        /// <summary>
        /// Normalizes start and end into a rectangle in view coordinates. For example, start
        /// (50,40), end (20,70) and offsets (10,5) give x=30, width 30, y=45, height 30. The method
        /// then repaints that area through an off-screen bitmap.
        /// </summary>
        private void UpdateSelection(ToolboxAttribute page, Point location, bool drawSelection)
        {
            int selectionX = this.startPoint.X + this.firstValues.DisconnectAddin;
            int selectionWidth = this.endPoint.X - this.startPoint.X;
            if (selectionWidth < 0)
            {
                selectionX = this.endPoint.X + this.firstValues.DisconnectAddin;
                selectionWidth = -selectionWidth;
            }

            int selectionY = this.startPoint.Y + this.firstValues.SearchNetwork;
            int selectionHeight = this.endPoint.Y - this.startPoint.Y;
            if (selectionHeight < 0)
            {
                selectionY = this.endPoint.Y + this.firstValues.SearchNetwork;
                selectionHeight = -selectionHeight;
            }
            Rectangle newRect = new Rectangle(selectionX, selectionY, selectionWidth, selectionHeight);

            // If the old rectangle does not already contain the new one, the area to repaint
            // becomes their union, so a frame left from a larger earlier drag is painted over. An
            // empty rectangle means this is the first paint.
            if (this.selectionRectangle.IsEmpty == false)
            {
                if (this.selectionRectangle.Contains(newRect) == false)
                {
                    this.selectionRectangle = Rectangle.Union(this.selectionRectangle, newRect);
                }
            }
            else
            {
                this.selectionRectangle = newRect;
            }

            int marginPixels = 0;
            if (this.selectionAppearance.Outline != null)
            {
                // The margin keeps the outline stroke inside the bitmap. An outline width of 1
                // gives (int)6.5 = 6 pixels on each side.
                marginPixels = (int)(this.selectionAppearance.Outline.Width + 5.5);
            }

            using (Bitmap bitmap = new Bitmap(this.selectionRectangle.Width + 2 * marginPixels, this.selectionRectangle.Height + 2 * marginPixels, PixelFormat.Format32bppArgb))
            {
                using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
                {
                    // переходим к системе координат растрового изображения
                    graphics.TranslateTransform(-this.selectionRectangle.X + marginPixels, -this.selectionRectangle.Y + marginPixels);

                    // AddTeltanex draws the page content for the padded area first, which covers
                    // the old frame before the new one is drawn on top.
                    this.firstValues.AddTeltanex(graphics, new Rectangle(this.selectionRectangle.X - marginPixels, this.selectionRectangle.Y - marginPixels, this.selectionRectangle.Width + 2 * marginPixels, this.selectionRectangle.Height + 2 * marginPixels), false, null);

                    if (drawSelection == true)
                    {
                        this.UnregisterSelection(graphics);
                    }
                }

                using (System.Drawing.Graphics graphics = this.namesHeader.CreateGraphics())
                {
                    // The finished bitmap is drawn in one step at the padded origin, straight onto
                    // namesHeader's surface.
                    graphics.DrawImageUnscaled(bitmap, this.selectionRectangle.X - marginPixels, this.selectionRectangle.Y - marginPixels);
                }
            }

            // Only the newly normalized rectangle is kept, not the union. The next call therefore
            // repaints from the last drawn frame.
            this.selectionRectangle.X = selectionX;
            this.selectionRectangle.Y = selectionY;
            this.selectionRectangle.Width = selectionWidth;
            this.selectionRectangle.Height = selectionHeight;
        }

        /// <summary>
        /// Recomputes the normalized rectangle from the points rather than reading
        /// selectionRectangle, so it matches the current start and end even mid-update.
        /// </summary>
        internal override void UnregisterSelection(System.Drawing.Graphics graphics)
        {
            if (this.isSelecting == true || this.persistSelection == true)
            {
                int selectionX = this.startPoint.X + this.firstValues.DisconnectAddin;
                int selectionWidth = this.endPoint.X - this.startPoint.X;
                if (selectionWidth < 0)
                {
                    selectionX = this.endPoint.X + this.firstValues.DisconnectAddin;
                    selectionWidth = -selectionWidth;
                }

                int selectionY = this.startPoint.Y + this.firstValues.SearchNetwork;
                int selectionHeight = this.endPoint.Y - this.startPoint.Y;
                if (selectionHeight < 0)
                {
                    selectionY = this.endPoint.Y + this.firstValues.SearchNetwork;
                    selectionHeight = -selectionHeight;
                }
                this.selectionRenderer.GenerateDeployment(graphics, new Rectangle(selectionX, selectionY, selectionWidth, selectionHeight), this.selectionAppearance);
            }
        }

        internal override void RegisterPage(int zoom)
        {
            // The zoom is read before the base call, so the ratio is taken against the value held
            // on entry.
            int previousZoom = this.lastOutput;

            base.RegisterPage(zoom);

            // Multiplying by 1.0 forces floating division. For example, 150 over 100 gives 1.5.
            double scale = zoom * 1.0 / previousZoom;

            // Adding 0.5 before truncation rounds non-negative values to the nearest integer. At
            // scale 1.5, 33 becomes (int)50.0 = 50.
            this.startPoint.X = (int)(scale * this.startPoint.X + 0.5);
            this.startPoint.Y = (int)(scale * this.startPoint.Y + 0.5);
            this.endPoint.X = (int)(scale * this.endPoint.X + 0.5);
            this.endPoint.Y = (int)(scale * this.endPoint.Y + 0.5);

            this.selectionRectangle.X = (int)(scale * this.selectionRectangle.X + 0.5);
            this.selectionRectangle.Y = (int)(scale * this.selectionRectangle.Y + 0.5);
            this.selectionRectangle.Width = (int)(scale * this.selectionRectangle.Width + 0.5);
            this.selectionRectangle.Height = (int)(scale * this.selectionRectangle.Height + 0.5);
        }

        /// <summary>
        /// Returns the last normalized selection in view coordinates. It is a Rectangle value, so
        /// callers get a copy.
        /// </summary>
        internal Rectangle UnregisterFunction()
        {
            return this.selectionRectangle;
        }
    }
}
