/*
 * Turns a left-button drag over a page into a new form field of the type chosen by the interaction
 * mode. UnregisterDomain records the page and start point and sets isDrawing, which
 * AllocateEmulator and GenerateDialog both require before doing anything. AllocateEmulator redraws
 * the dragged rectangle as a live overlay. GenerateDialog ends the drag, repaints without the
 * overlay, builds the field from the final rectangle and the default form field colors, and passes
 * it to ToggleStream.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Forms;
using MivaFen.View.Forms;

namespace MivaFen.View.Win
{
    internal class DirectoryEditor : ImageSettings
    {
        #region Private Members

        /// <summary>
        /// Read once in the constructor, so later mode changes on the view do not affect this
        /// instance.
        /// </summary>
        private PdfUserInteractionMode interactionMode;

        private bool isDrawing;
        private Point startPoint;
        private Point endPoint;
        /// <summary>
        /// Area DrawShape last painted; after each DrawShape it holds the normalized drag rectangle
        /// that GenerateDialog maps to the page.
        /// </summary>
        private Rectangle bounds;

        private PathVisualAppearance appearance;
        #endregion

        #region Constructors
        internal DirectoryEditor(PdfDocumentView view): base(view)
        {
            this.bounds = new Rectangle();
            this.appearance = view.DefaultFormFieldAppearance;
            this.interactionMode = view.UserInteractionMode;
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// Returns true while startPoint equals endPoint; otherwise false only for the left button.
        /// Example: start (10,10) and end (40,30) give false for Left and true for Right.
        /// </summary>
        internal override bool ExtractCommand(Point point, MouseButtons button)
        {
            // We want to create new annotation if the click is made on different spot
            if ((this.startPoint.X != this.endPoint.X || this.startPoint.Y != this.endPoint.Y))
            {
                return !(button == MouseButtons.Left);
            }
            return true;
        }

        internal override void UnregisterDomain(DeviceDesigner page, Point point, MouseButtons button)
        {
            if (button == MouseButtons.Left && page != null)
            {
                this.isDrawing = true;
                this.startPoint = point;
                this.endPoint = point;
                // GenerateDialog uses this stored page, not its own page argument, so the field
                // lands on the page where the drag began.
                this.versionHandle = page;
            }
        }

        internal override void AllocateEmulator(DeviceDesigner page, Point point, MouseButtons button)
        {
            if (this.isDrawing)
            {
                // Restrict annotation to the visible page area.
                if (this.messageSet.RestrictAnnotationsToVisiblePageArea)
                {
                    // Sort annotation location.
                    point = this.SortStream(point);
                }

                // Create live visual object.
                this.DrawShape(page, point, true);

            }
        }

        internal override void GenerateDialog(DeviceDesigner page, Point point, MouseButtons button)
        {
            if (!this.isDrawing)
                return;

            // Cleared first, so further AllocateEmulator or GenerateDialog calls do nothing until
            // UnregisterDomain starts a new drag.
            this.isDrawing = false;

            // Restrict annotation to the visible page area.
            if (this.messageSet.RestrictAnnotationsToVisiblePageArea)
            {
                // Sort annotation location.
                point = this.SortStream(point);
            }

            // Create live visual object.
            this.DrawShape(this.versionHandle, point, false);

            PdfField field = null;
            // The name is a prefix plus the current local time to tenths of a second, with month,
            // day, hour, minute and second unpadded.
            string name = "Mivoza_" + DateTime.Now.ToString("yyyy_M_d_H_m_s_f");
            // Check box and radio button fields also get an export value and check style on their
            // first widget; the radio case adds a widget before setting them.
            switch (this.interactionMode)
            {
                case PdfUserInteractionMode.AddTextBoxField:
                    field = new PdfTextBoxField(name);
                    break;
                case PdfUserInteractionMode.AddCheckBoxField:
                    field = new PdfCheckBoxField(name);
                    ((PdfCheckBoxWidget)field.Widgets[0]).ExportValue = "myExportValue";
                    ((PdfCheckWidget)(field.Widgets[0] as PdfCheckBoxWidget)).CheckStyle = PdfCheckStyle.Circle;
                    break;
                case PdfUserInteractionMode.AddRadioButtonField:
                    field = new PdfRadioButtonField(name);
                    ((PdfRadioButtonField)field).Widgets.Add(new PdfRadioButtonWidget());
                    ((PdfCheckWidget)(field.Widgets[0] as PdfCheckWidget)).ExportValue = "myExportValue";
                    ((PdfCheckWidget)(field.Widgets[0] as PdfCheckWidget)).CheckStyle = PdfCheckStyle.Cross;
                    break;
                case PdfUserInteractionMode.AddListBoxField:
                    field = new PdfListBoxField(name);
                    break;
                case PdfUserInteractionMode.AddComboBoxField:
                    field = new PdfComboBoxField(name);
                    break;
                case PdfUserInteractionMode.AddPushButtonField:
                    field = new PdfPushButtonField(name);
                    break;
                case PdfUserInteractionMode.AddSignatureField:
                    field = new PdfSignatureField(name);
                    break;

            }

            // Only the first widget is placed; bounds, left by the final DrawShape as the
            // normalized drag rectangle, is converted through the stored page's IncreaseCommand.
            field.Widgets[0].VisualRectangle = this.versionHandle.IncreaseCommand(this.bounds);

            // Only the RGB channels are copied; the alpha of the fill and outline colors is
            // dropped.
            SolidBrush fill = this.appearance.Fill;
            if (fill != null)
            {
                ((PdfFieldWidget)(field.Widgets[0])).BackgroundColor = new PdfRgbColor(fill.Color.R, fill.Color.G, fill.Color.B);
            }

            Pen outline = this.appearance.Outline;
            if (outline != null)
            {
                ((PdfFieldWidget)(field.Widgets[0])).BorderColor = new PdfRgbColor(outline.Color.R, outline.Color.G, outline.Color.B);
                ((PdfFieldWidget)(field.Widgets[0])).BorderWidth = (double)outline.Width;
            }

            this.ToggleStream(field);
        }

        /// <summary>
        /// Adds the field to the pane of the page stored by UnregisterDomain. When FindResource is
        /// on, a handler of the event raised through ProcessToolbox can cancel via AllowAdd; a
        /// cancelled field is not added, and PrintToolbar stays false with no EndUpdate call.
        /// </summary>
        protected void ToggleStream(PdfField field)
        {
            PdfVisualField visualField = PdfVisualField.SelectSolution(field);
            visualField.VisualWidgets[0].PrintToolbar = false;
            visualField.RegisterClient = true;
            bool allowAdd = true;

            // The visual page is set only here, before the event, so handlers can read it.
            if (this.messageSet.FindResource)
            {
                // Set visual page.
                visualField.VisualWidgets[0].VisualPage = this.versionHandle.UpdatePane;

                // Raise PdfVisualFieldAdd event just before adding to the view.
                PdfVisualFieldAddEventArgs addArgs = new PdfVisualFieldAddEventArgs(visualField);
                this.messageSet.ProcessToolbox(addArgs);

                // Check if annotation is allowed to add.
                allowAdd = addArgs.AllowAdd;
            }

            if (allowAdd)
            {
                // Add to the view.
                this.versionHandle.UpdatePane.VisualFields.Add(visualField);

                // Raise PdfVisualFieldAdded.
                if (this.messageSet.CleanTemplate)
                {
                    // Create event args.
                    PdfVisualFieldAddEventArgs addedArgs = new PdfVisualFieldAddEventArgs(visualField);

                    // Raise event.
                    this.messageSet.SaveRegistry(addedArgs);
                }

                // Restore display of user interface objects.
                visualField.VisualWidgets[0].PrintToolbar = true;

                // End visual field update.
                visualField.VisualWidgets[0].EndUpdate();
            }
        }

        /// <summary>
        /// Repaints from the view's own rendering the union of the previous and current drag
        /// rectangles, covering the old overlay, and adds the new overlay when isLive is true. The
        /// frame is built in an off-screen bitmap and copied to the view in one draw call.
        /// </summary>
        private void DrawShape(DeviceDesigner page, Point point, bool isLive)
        {
            // Update Last point.
            this.endPoint = point;

            // Correct coordinates.
            int x = this.startPoint.X;
            // Normalizes drags up or left: start (50,40) to end (20,10) gives x 20, width 30, y
            // 10, height 30.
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

            // Create current rectangle.
            Rectangle current = new Rectangle(x, y, width, height);

            // Expand annotation rectangle.
            if (this.bounds.IsEmpty)
            {
                this.bounds = current;
            }
            else if (!this.bounds.Contains(current))
            {
                // A shrinking drag keeps the larger old bounds, so the old overlay area is still
                // repainted: previous (20,10,50,40) with current (20,10,30,30) stays
                // (20,10,50,40); growing to (20,10,60,50) gives that union.
                this.bounds = Rectangle.Union(this.bounds, current);
            }

            // Expand for outlines to preserve outlines from cropping.
            int expand = 0;
            if (this.appearance.Outline != null)
            {
                // Margin so the outline is not clipped: a width of 1 gives (int)6.5 = 6, adding 12
                // pixels to each bitmap dimension.
                expand = (int)(this.appearance.Outline.Width + 5.5);
            }

            // Create image.
            using (Bitmap image = new Bitmap(Math.Max(1, this.bounds.Width + 2 * expand), Math.Max(1, this.bounds.Height + 2 * expand), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                // Initialize graphics.
                using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(image))
                {
                    // Translate to rendering location.
                    graphics.TranslateTransform(-this.bounds.X + expand, -this.bounds.Y + expand);

                    // Render.
                    this.messageSet.SortTemplate(graphics, new Rectangle(this.bounds.X - expand, this.bounds.Y - expand, this.bounds.Width + 2 * expand, this.bounds.Height + 2 * expand), false, null);

                    // Check if last render.
                    if (isLive)
                    {
                        this.RemoveNetwork(graphics);
                    }
                }

                // Initialize graphics.
                using (System.Drawing.Graphics graphics = this.messageSet.CreateGraphics())
                {
                    // Render.
                    graphics.DrawImageUnscaled(image, this.bounds.X - expand, this.bounds.Y - expand);
                }
            }

            // Mouse down update.
            this.bounds.X = x;
            // Resets bounds to the current rectangle, so the next call unions only the last two
            // rectangles.
            this.bounds.Y = y;
            this.bounds.Width = width;
            this.bounds.Height = height;
        }

        /// <summary>
        /// While a drag is active, draws the normalized drag rectangle through the view's first
        /// resize adorner with the form field appearance. DrawShape sets endPoint before calling
        /// it, so the overlay matches the repainted area.
        /// </summary>
        internal override void RemoveNetwork(System.Drawing.Graphics graphics)
        {
            if (this.isDrawing)
            {
                // Correct coordinates.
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

                ((DialogToken)this.messageSet.GetAnnotationResizeAdorner(0)).IncreaseSelection(graphics, new Rectangle(x, y, width, height), this.appearance);
            }
        }


        #endregion
    }
}
