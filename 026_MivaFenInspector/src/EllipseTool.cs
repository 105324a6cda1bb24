namespace MivaFen.Inspector
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Windows.Forms;

    /// <summary>
    /// Class EllipseTool: ellipse drawing tool.
    /// </summary>
    internal class EllipseTool : DrawingTool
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
        /// Initializes a new instance of the EllipseTool class.
        /// </summary>
        /// <param name="dataHandler">The tool context.</param>
        internal EllipseTool(DiskScope dataHandler) : base(dataHandler)
        {
            // An empty rectangle means no preview has been drawn yet, so the first PublishPane
            // call does not union with it.
            this.lastRectangle = new Rectangle();

            // Appearance properties (fill and border).
            this.appearance = dataHandler.SaveMenu;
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
            // Only a left press starts a drag; the tool context is stored so mouse up can finish
            // on the same control even if a different one is passed later.
            if (button == MouseButtons.Left && tools != null)
            {
                this.isDrawing = true;
                this.startPoint = point;
                this.endPoint = point;

                // Kept for OnMouseUp, which uses this stored control rather than its own
                // argument.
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
            // Moves without a prior left press are ignored, so hovering draws nothing.
            if (this.isDrawing)
            {
                // Check if we are editing page text. 
                if (owner.EditProcess)
                {
                    // Ensure point is inside control bounds.
                    point = ClampToView(point);
                }

                // Draw the ellipse preview.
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
            // A mouse up without a matching left press does nothing, so a stray release never adds
            // an ellipse.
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

            // Restore the area under the ellipse rectangle.
            this.PublishPane(page, point, false);

            // Unlike the shape tool, no size check is made here, so a click without dragging still
            // adds an ellipse with zero width or height.
            MethodCollection ellipse = new MethodCollection();

            // Bounds of the ellipse.
            ellipse.SearchControl = page.PixelsToPageRect(this.lastRectangle);

            // Copy the fill properties if there are any.
            SolidBrush fill = this.appearance.ToggleDatabase;

            // A null fill brush leaves the ellipse unfilled; fill alpha is only copied when it is
            // below 255, so opaque fills keep the default opacity.
            if (fill != null)
            {
                // Copy fill color.
                ellipse.AttachOptions = new PackageSerializer(fill.Color.R, fill.Color.G, fill.Color.B);

                // For example, alpha 128 gives 128 / 255, about 0.502.
                if (fill.Color.A < 255)
                {
                    // The alpha value is present and less then 255. Transform it to float from 0.0f to 1.0f.
                    ellipse.CleanSolution = (float)fill.Color.A / 255;
                }
            }

            // Copy the border pen properties if there are any.
            Pen border = this.appearance.AttachDrive;

            // When a border exists its alpha is written last and overwrites any fill alpha set
            // above, even when the border is fully opaque (255 gives 1.0).
            if (border != null)
            {
                // Create information about the border.
                ellipse.CloseControl = new ResourceDictionary();

                // Set line color.
                ellipse.CloseControl.RemoveProcess = new PackageSerializer(border.Color.R, border.Color.G, border.Color.B);

                // Set line width.
                ellipse.CloseControl.EditConfig = border.Width;

                // Any non-solid dash style, including custom ones, is marked simply as dashed; the
                // exact pattern is copied on the next step.
                if (border.DashStyle != DashStyle.Solid)
                {
                    // Mark the border as dashed.
                    ellipse.CloseControl.AttachDrive = BookmarkEditor.managerInitialized;
                }

                // Now copy the dash pattern if the line is dashed.
                ellipse.CloseControl.ToggleDatabase = AddinList.RemoveProcess(border);

                // Set line color alpha.
                ellipse.CleanSolution = (float)border.Color.A / 255;
            }

            // Add the ellipse to the document.
            this.AddElement(ellipse);
        }

        #region Draw geometry: ellipse preview

        /// <summary>
        /// This method draws an ellipse to the control.
        /// </summary>
        /// <param name="tools">Drawing control.</param>
        /// <param name="point">End point.</param>
        /// <param name="drawShape">Whether to draw the ellipse preview.</param>
        private void PublishPane(ViewerPage tools, Point point, bool drawShape)
        {
            // End point.
            this.endPoint = point;

            // Turn start and end points to rectangle, X and Y coordinates should start with smaller value.
            int x = this.startPoint.X;
            int width = this.endPoint.X - this.startPoint.X;

            // Dragging left or up gives a negative extent; the rectangle is normalised so it
            // always has a non-negative width and height.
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
                // The union covers both the previous preview and the new one, so shrinking the
                // drag repaints the area the older, larger preview left behind.
                this.lastRectangle = Rectangle.Union(this.lastRectangle, current);
            }

            // Extra margin around the ellipse for the border.
            int margin = 1;

            if (this.appearance.AttachDrive != null)
            {
                // The margin grows with the pen width so a thick border drawn on the edge is fully
                // repainted; for example a 3.5 px pen gives (int)3.5 + 2 = 5 px on every side.
                margin = (int)this.appearance.AttachDrive.Width + 2;
            }

            // The page area and preview are composed off screen first and copied in one call,
            // which avoids flicker during the drag.
            using (Bitmap buffer = new Bitmap(this.lastRectangle.Width + 2 * margin, this.lastRectangle.Height + 2 * margin, PixelFormat.Format32bppPArgb))
            {
                using (Graphics graphics = Graphics.FromImage(buffer))
                {
                    // Set the translation. Move to point.
                    graphics.TranslateTransform(-this.lastRectangle.X + margin, -this.lastRectangle.Y + margin);

                    // Draw the appropriate part of the document.
                    owner.PaintArea(graphics, new Rectangle(this.lastRectangle.X - margin, this.lastRectangle.Y - margin, this.lastRectangle.Width + 2 * margin, this.lastRectangle.Height + 2 * margin), true, null);

                    // With drawShape false only the page underneath is repainted, which erases the
                    // preview on mouse up.
                    if (drawShape)
                    {
                        // Turn anti-aliasing on.
                        graphics.SmoothingMode = SmoothingMode.AntiAlias;

                        // Display an ellipse.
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
            // After drawing, the stored rectangle is reset to the current drag only, so the next
            // move unions just the last preview with the new one.
            this.lastRectangle.Y = y;
            this.lastRectangle.Width = width;
            this.lastRectangle.Height = height;
        }

        /// <summary>
        /// This method draw ellipse.
        /// </summary>
        /// <param name="graphics">Drawing context.</param>
        internal override void Paint(Graphics graphics)
        {
            // Outside a drag nothing is drawn, so repaints of the control do not show a stale
            // preview.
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

                // Draw the ellipsis using fill and color properties;
                // Fill the ellipse if the fill color was set.
                if (this.appearance.ToggleDatabase != null)
                {
                    // The brush and pen are the shared appearance objects, so the preview always
                    // matches what mouse up will copy into the ellipse.
                    graphics.FillEllipse(this.appearance.ToggleDatabase, x, y, width, height);
                }

                // Draw the outline if the outline color was set.
                if (this.appearance.AttachDrive != null)
                {
                    graphics.DrawEllipse(this.appearance.AttachDrive, x, y, width, height);
                }

                // Repaint the control.
                owner.GetSelectionHandles(SelectionHandles.rootUri).Draw(graphics, new Rectangle(x, y, width, height), owner.SelectTreeNode);
            }
        }
        #endregion
    }
}
