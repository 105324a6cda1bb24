namespace MivaFen.Inspector
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Windows.Forms;

    /// <summary>
    /// Class FigureTool: figure drawing tool.
    /// </summary>
    internal class FigureTool : DrawingTool
    {
        /// <summary>
        /// Kind of figure to create.
        /// </summary>
        private ActionScope figureType;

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
        /// Initializes a new instance of the FigureTool class.
        /// </summary>
        /// <param name="dataHandler">The tool context.</param>
        internal FigureTool(DiskScope dataHandler) : base(dataHandler)
        {
            // An empty rectangle means no preview has been drawn yet, so the first PublishPane
            // call does not union with it.
            this.lastRectangle = new Rectangle();

            // Appearance properties (fill and outline).
            this.appearance = dataHandler.ViewResource;
            // The figure type is read once here, so changing it in the context later only affects
            // tools created afterwards.
            this.figureType = dataHandler.FindServer;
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

                // Draw the figure preview.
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

            // Restore the area under the figure rectangle.
            this.PublishPane(page, point, false);

            // No size check is made, so a click without dragging still creates a figure with zero
            // width or height.
            NodeProvider figure = null;

            string prefix = IconConverterContextEditor.NavigateXmlFile(19568);
            DateTime now = DateTime.Now;
            // The name is a prefix followed by the current local time, so two figures created
            // within the same time unit may share a name.
            string name = prefix + now.ToString(IconConverterContextEditor.NavigateXmlFile(19571));

            // Instantiate the figure according to the figure type.
            switch (this.figureType)
            {
                // A figure type not listed in this switch leaves figure null and the next
                // statement throws.
                case ActionScope.nextWrapper: figure = new MemoryInfo(name); break;

                case ActionScope.managerEnabled:
                    // This figure type also gets a text value and mode set on its root component
                    // after construction.
                    figure = new NetworkStream(name);
                    (figure.QuoteComponent[0] as DeploymentContext).GenerateBuilder = IconConverterContextEditor.NavigateXmlFile(19588);
                    (figure.QuoteComponent[0] as PaneEventArgs).UncheckAction = SelectionConverter.activeMessage;
                    break;
                
                case ActionScope.idAvailable:
                    figure = new PluginTable(name);
                    // An extra component is added before the root component is configured, so the
                    // component indexes used below must already exist.
                    figure.QuoteComponent.Add(new MemoryTable());
                    (figure.QuoteComponent[0] as PaneEventArgs).GenerateBuilder = IconConverterContextEditor.NavigateXmlFile(19588);
                    (figure.QuoteComponent[0] as PaneEventArgs).UncheckAction = SelectionConverter.activeMessage;
                    break;
                
                case ActionScope.sessionDisposed: figure = new PartitionOptions(name); break;
                case ActionScope.rootWindow: figure = new BookmarkResolver(name); break;
                case ActionScope.firstPath: figure = new Stub(name); break;
                case ActionScope.lineHeader: figure = new ActivatorType(name); break;
            }

            // Bounds come from the preview rectangle, which PublishPane has just set to the final
            // drag.
            figure.QuoteComponent[0].SearchControl = page.PixelsToPageRect(this.lastRectangle);

            // Copy the fill color if there is any.
            SolidBrush fill = this.appearance.ToggleDatabase;

            if (fill != null)
            {
                // Unlike the ellipse and shape tools, only RGB is copied; fill and outline alpha
                // are dropped for figures.
                figure.QuoteComponent[0].HidePath = new PackageSerializer(fill.Color.R, fill.Color.G, fill.Color.B);
            }

            // Copy the outline color if there is any.
            Pen outline = this.appearance.AttachDrive;

            if (outline != null)
            {
                figure.QuoteComponent[0].SaveMenu = new PackageSerializer(outline.Color.R, outline.Color.G, outline.Color.B);
                // The pen width is copied as is, without conversion.
                figure.QuoteComponent[0].AllocateBookmark = outline.Width;
            }

            // Add the figure to the document.
            this.BatchBuildNetwork(figure);
        }

        #region Draw geometry: figure preview and pageViewer object
        /// <summary>
        /// Adds the created figure to the pageViewer.
        /// </summary>
        /// <param name="createElement">Template parameters for figure creation.</param>
        protected void BatchBuildNetwork(NodeProvider createElement)
        {
            // Create the structure element.
            FunctionSite element = FunctionSite.SaveAspect(createElement);

            // Set target word wrap to false since we are drawing figures.
            element.ExitAssistant[0].FreeActivator = false;

            // All changes were made we can turn edit text off.
            element.DisposeMethod = false;

            // Without a current structure parent the element is always appended.
            bool append = true;

            // When a structure parent is active, the helper decides whether the element is
            // appended.
            if (owner.HasElementAddingHandlers)
            {
                // Attach the element to the current structure parent.
                element.ExitAssistant[0].TestOutline = page.DocumentPage;

                // The helper is passed to the viewer, which may set SaveLine to false to cancel
                // the append.
                SelectionHelper helper = new SelectionHelper(element);

                owner.RaiseElementAdding(helper);

                // Verify whether the element should be appended.
                append = helper.SaveLine;
            }

            if (append)
            {
                // Append the figure to the structure element.
                page.DocumentPage.ExitAssistant.Add(element);

                // This step runs only after the element is in the structure.
                if (owner.HasElementAddedHandlers)
                {
                    SelectionHelper tagHelper = new SelectionHelper(element);

                    // The tag helper is given to the viewer once the element has been added.
                    owner.RaiseElementAdded(tagHelper);
                }

                // Restore the word-wrap.
                element.ExitAssistant[0].FreeActivator = true;

                // Store the document structure tree back to the pageViewer.
                element.ExitAssistant[0].OrderComponent();
            }
        }

        /// <summary>
        /// This method draws the figure preview to the control.
        /// </summary>
        /// <param name="tools">Drawing control.</param>
        /// <param name="point">End point.</param>
        /// <param name="drawShape">Whether to draw the figure preview.</param>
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

            // Extra margin around the figure for the outline.
            int margin = 1;

            if (this.appearance.AttachDrive != null)
            {
                // For example, a 2 px outline gives a 4 px margin on every side so the stroke is
                // fully repainted.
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
                        // Display the figure.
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
            // The stored rectangle is reset to the current drag, so the next move only needs to
            // cover this preview and the new one.
            this.lastRectangle.Y = y;
            this.lastRectangle.Width = width;
            this.lastRectangle.Height = height;
        }

        /// <summary>
        /// This method draw pageViewer object.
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
