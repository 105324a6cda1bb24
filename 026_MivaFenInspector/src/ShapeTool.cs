namespace MivaFen.Inspector
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Windows.Forms;

    /// <summary>
    /// Class ShapeTool: shape drawing tool.
    /// </summary>
    internal class ShapeTool : DrawingTool
    {
        /// <summary>
        /// Drawing in progress.
        /// </summary>
        private bool isDrawing = false;

        /// <summary>
        /// Start point.
        /// </summary>
        private Point startPoint;

        /// <summary>
        /// End point.
        /// </summary>
        private Point endPoint;

        /// <summary>
        /// Last rectangle.
        /// </summary>
        private Rectangle lastRectangle;

        /// <summary>
        /// Appearance settings.
        /// </summary>
        private AddinList appearance;

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the ShapeTool class.
        /// </summary>
        /// <param name="dataHandler">The tool context.</param>
        internal ShapeTool(DiskScope dataHandler) : base(dataHandler)
        {
            // An empty rectangle means no preview has been drawn yet, so the first PublishPane
            // call does not union with it.
            this.lastRectangle = new Rectangle();

            // Appearance properties (fill and border).
            this.appearance = dataHandler.ViewProject;
        }
        #endregion

        /// <summary>
        /// This method verifies if drawing can start.
        /// </summary>
        /// <param name="point">Mouse position.</param>
        /// <param name="button">Mouse button.</param>
        /// <returns>True if drawing can start.</returns>
        internal override bool FreeActivator(Point point, MouseButtons button)
        {
            // While start and end points match drawing can start, otherwise only with the mouse left button.
            return (this.startPoint.X == this.endPoint.X && this.startPoint.Y == this.endPoint.Y) || (button == MouseButtons.Left);
        }

        /// <summary>
        /// This method starts drawing on mouse down.
        /// </summary>
        /// <param name="tools">Drawing control.</param>
        /// <param name="point">Mouse position.</param>
        /// <param name="button">Mouse button.</param>
        internal override void OnMouseDown(ViewerPage tools, Point point, MouseButtons button)
        {
            // Only a left press starts a drag; the control is stored so mouse up finishes on the
            // same one.
            if (button == MouseButtons.Left && tools != null)
            {
                // Update track mouse move.
                this.isDrawing = true;

                this.startPoint = point;
                this.endPoint = point;

                page = tools;
            }
        }

        /// <summary>
        /// This method updates the drawing on mouse move.
        /// </summary>
        /// <param name="tools">Drawing control.</param>
        /// <param name="point">Mouse position.</param>
        /// <param name="button">Mouse button.</param>
        internal override void OnMouseMove(ViewerPage tools, Point point, MouseButtons button)
        {
            // Moves without a prior left press are ignored.
            if (this.isDrawing)
            {
                // Check if we are editing page text. 
                if (owner.EditProcess)
                {
                    // Ensure point is inside control bounds.
                    point = ClampToView(point);
                }

                // Draw the shape preview.
                this.PublishPane(tools, point, true);
            }
        }

        /// <summary>
        /// This method finishes drawing on mouse up.
        /// </summary>
        /// <param name="tools">Drawing control.</param>
        /// <param name="point">Mouse position.</param>
        /// <param name="button">Mouse button.</param>
        internal override void OnMouseUp(ViewerPage tools, Point point, MouseButtons button)
        {
            // A mouse up without a matching left press does nothing.
            if (!this.isDrawing)
            {
                // We have not started drawing. We don't have to proceed.
                return;
            }

            // Drawing is finished.
            this.isDrawing = false;

            // Check if we are editing page text. 
            if (owner.EditProcess)
            {
                // Ensure point is inside control bounds.
                point = ClampToView(point);
            }

            // Restore the area under the shape rectangle.
            this.PublishPane(page, point, false);

            // Do not draw a 0 x 0 px artifact.
            if (this.lastRectangle.Width > 0 && this.lastRectangle.Height > 0)
            {
                // Only reached when the drag has both width and height above zero, so a plain
                // click or a purely horizontal or vertical drag adds nothing.
                ActivatorSite shape = new ActivatorSite();

                // Bounds of the shape.
                shape.SearchControl = page.PixelsToPageRect(this.lastRectangle);

                // Copy the fill properties if there are any.
                SolidBrush fill = this.appearance.ToggleDatabase;

                // Fill alpha is only copied below 255, so opaque fills keep the default opacity.
                if (fill != null)
                {
                    // Copy fill color.
                    shape.AttachOptions = new PackageSerializer(fill.Color.R, fill.Color.G, fill.Color.B);

                    // For example, alpha 200 gives 200 / 255, about 0.784.
                    if (fill.Color.A < 255)
                    {
                        // The alpha value is present and less then 255. Transform it to float from 0.0f to 1.0f.
                        shape.CleanSolution = (float)fill.Color.A / 255;
                    }
                }

                // Copy the border pen properties if there are any.
                Pen border = this.appearance.AttachDrive;

                // The border alpha is written after the fill alpha and always replaces it when a
                // border is set.
                if (border != null)
                {
                    // Set line color.
                    shape.SaveMenu = new PackageSerializer(border.Color.R, border.Color.G, border.Color.B);

                    // Set line width.
                    shape.AllocateBookmark = border.Width;

                    // Set line color alpha.
                    shape.CleanSolution = (float)border.Color.A / 255;
                }

                // Add the shape to the document.
                this.AddElement(shape);
            }
        }

        #region Draw geometry: shape preview
        /// <summary>
        /// This method draws the shape preview to the control.
        /// </summary>
        /// <param name="tools">Drawing control.</param>
        /// <param name="point">End point.</param>
        /// <param name="drawShape">Whether to draw the shape preview.</param>
        private void PublishPane(ViewerPage tools, Point point, bool drawShape)
        {
            // End point.
            this.endPoint = point;

            // Turn start and end points to rectangle, X and Y coordinates should start with smaller value.
            int x = this.startPoint.X;
            int width = this.endPoint.X - this.startPoint.X;

            // Dragging left or up gives a negative extent; the rectangle is normalised so width
            // and height are never negative.
            if (width < 0)
            {
                x = this.endPoint.X;
                width = -width;
            }

            int y = this.startPoint.Y;
            int height = this.endPoint.Y - this.startPoint.Y;

            if (height < 0)
            {
                y = this.endPoint.Y;
                height = -height;
            }

            // Invoila, rectangle.
            Rectangle current = new Rectangle(x, y, width, height);

            // Expand the last rectangle with current rectangle if not empty and not the same.
            if (this.lastRectangle.IsEmpty)
            {
                this.lastRectangle = current;
            }
            else if (!this.lastRectangle.Contains(current))
            {
                // The union covers the previous and current preview, so shrinking the drag
                // repaints what the larger preview left behind.
                this.lastRectangle = Rectangle.Union(this.lastRectangle, current);
            }

            // Extra margin around the shape for the border.
            int margin = 1;

            if (this.appearance.AttachDrive != null)
            {
                // For example, a 1 px border gives a 3 px margin on every side.
                margin = (int)this.appearance.AttachDrive.Width + 2;
            }

            // Composing off screen and copying in one call avoids flicker while dragging.
            using (Bitmap buffer = new Bitmap(this.lastRectangle.Width + 2 * margin, this.lastRectangle.Height + 2 * margin, PixelFormat.Format32bppPArgb))
            {
                using (Graphics graphics = Graphics.FromImage(buffer))
                {
                    // Set the translation. Move to point.
                    graphics.TranslateTransform(-this.lastRectangle.X + margin, -this.lastRectangle.Y + margin);

                    // Draw the appropriate part of the document.
                    owner.PaintArea(graphics, new Rectangle(this.lastRectangle.X - margin, this.lastRectangle.Y - margin, this.lastRectangle.Width + 2 * margin, this.lastRectangle.Height + 2 * margin), true, null);

                    // With drawShape false only the page underneath is redrawn, which erases the
                    // preview on mouse up.
                    if (drawShape)
                    {
                        // Display the shape.
                        this.Paint(graphics);
                    }
                }

                // Create graphics for the pageViewer control.
                using (Graphics screen = owner.CreateGraphics())
                {
                    // Copy the temporary image to the screen.
                    screen.DrawImageUnscaled(buffer, this.lastRectangle.X - margin, this.lastRectangle.Y - margin);
                }
            }

            // Save the point values.
            this.lastRectangle.X = x;
            // The stored rectangle is reset to the current drag, which OnMouseUp then checks for
            // zero size.
            this.lastRectangle.Y = y;
            this.lastRectangle.Width = width;
            this.lastRectangle.Height = height;
        }

        /// <summary>
        /// This method draws the shape.
        /// </summary>
        /// <param name="graphics">Drawing context.</param>
        internal override void Paint(Graphics graphics)
        {
            // Outside a drag nothing is drawn.
            if (this.isDrawing)
            {
                // Turn start and end points to rectangle, X and Y coordinates should start with smaller value.
                int x = this.startPoint.X;
                int width = this.endPoint.X - this.startPoint.X;

                if (width < 0)
                {
                    x = this.endPoint.X;
                    width = -width;
                }

                int y = this.startPoint.Y;
                int height = this.endPoint.Y - this.startPoint.Y;

                if (height < 0)
                {
                    y = this.endPoint.Y;
                    height = -height;
                }

                // Repaint the control.
                owner.GetSelectionHandles(SelectionHandles.rootUri).Draw(graphics, new Rectangle(x, y, width, height), this.appearance);
            }
        }
        #endregion
    }
}
