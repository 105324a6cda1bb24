/*
 * Turns a left-button drag over a page into a circle annotation sized to the dragged rectangle.
 * UnregisterDomain records the page and start point and sets isDrawing, which AllocateEmulator and
 * GenerateDialog require. AllocateEmulator repaints a live anti-aliased ellipse preview.
 * GenerateDialog ends the drag, repaints without the preview, then builds the annotation from the
 * final rectangle and the default circle appearance and passes it to ExitOutline.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
    internal class TextFileContext : ImageSettings
    {
        #region Private Members

        private bool isDrawing;
        private Point startPoint;
        private Point endPoint;
        /// <summary>
        /// Area DrawShape last painted; GenerateDialog converts it into the annotation's rectangle
        /// after the final DrawShape.
        /// </summary>
        private Rectangle bounds;

        private PathVisualAppearance appearance;
        #endregion

        #region Constructors
        internal TextFileContext(PdfDocumentView view) : base(view)
        {
            this.bounds = new Rectangle();
            this.appearance = view.DefaultCircleAnnotationAppearance;
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// True while startPoint equals endPoint; otherwise false only for the left button, so a
        /// right-button call after a drag still returns true.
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
                // Stored so GenerateDialog builds the annotation on the page where the drag began,
                // whatever page it is handed.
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

            // Cleared first, so later calls do nothing until a new drag starts.
            this.isDrawing = false;

            // Restrict annotation to the visible page area.
            if (this.messageSet.RestrictAnnotationsToVisiblePageArea)
            {
                // Sort annotation location.
                point = this.SortStream(point);
            }

            // Create live visual object.
            this.DrawShape(this.versionHandle, point, false);

            // Create annotation.
            PdfCircleAnnotation annotation = new PdfCircleAnnotation();

            // Annotation visual location.
            annotation.VisualRectangle = this.versionHandle.IncreaseCommand(this.bounds);

            // Configure visual.
            SolidBrush fill = this.appearance.Fill;
            // Interior color takes RGB only; opacity comes from the fill alpha only when it is
            // below 255, for example 128 gives about 0.502.
            if (fill != null)
            {
                annotation.InteriorColor = new PdfRgbColor(fill.Color.R, fill.Color.G, fill.Color.B);
                if (fill.Color.A < 255)
                {
                    annotation.Opacity = (double)fill.Color.A / byte.MaxValue;
                }
            }


            Pen outline = this.appearance.Outline;
            if (outline != null)
            {
                annotation.Border = new PdfAnnotationBorder();
                annotation.Border.Color = new PdfRgbColor(outline.Color.R, outline.Color.G, outline.Color.B);
                annotation.Border.Width = (double)outline.Width;
                // Any non-solid dash style maps to Dashed; the dash pattern from
                // PathVisualAppearance.DisconnectMemory is assigned whatever the style.
                if (outline.DashStyle != System.Drawing.Drawing2D.DashStyle.Solid)
                {
                    annotation.Border.Style = PdfAnnotationBorderStyle.Dashed;
                }
                annotation.Border.DashPattern = PathVisualAppearance.DisconnectMemory(outline);
                // Assigned after the fill step, so with an outline its alpha replaces the fill's
                // opacity; an opaque outline gives 1.0.
                annotation.Opacity = (double)outline.Color.A / byte.MaxValue;
            }

            this.ExitOutline(annotation);
        }

        /// <summary>
        /// Repaints from the view's rendering the union of the old and new drag rectangles in an
        /// off-screen bitmap, then copies it to the view; with isLive the ellipse preview is added
        /// on top.
        /// </summary>
        private void DrawShape(DeviceDesigner page, Point point, bool isLive)
        {
            // Update Last point.
            this.endPoint = point;

            // Correct coordinates.
            int x = this.startPoint.X;
            // A drag from (30,60) to (10,20) yields x 10, width 20, y 20, height 40.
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
                // If bounds already contains the new rectangle, as when the drag shrinks, it keeps
                // the old size so the old preview is painted over; otherwise the two are joined.
                this.bounds = Rectangle.Union(this.bounds, current);
            }

            // Expand for outlines to preserve outlines from cropping.
            int expand = 0;
            if (this.appearance.Outline != null)
            {
                // A 2-pixel outline gives (int)7.5 = 7, so the bitmap is 14 pixels wider and
                // taller than bounds.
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
                        // Enable anti-aliasing for mouse-up render operation.
                        graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                        // The preview is drawn only on live calls; the final repaint from
                        // GenerateDialog leaves the view content without it.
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
            // bounds goes back to the current rectangle so the next union covers just the last
            // preview.
            this.bounds.Y = y;
            this.bounds.Width = width;
            this.bounds.Height = height;
        }


        /// <summary>
        /// Draws the ellipse inscribed in the normalized drag rectangle, fill first so the outline
        /// stays visible, then the selection rectangle through the view's first resize adorner, all
        /// only while a drag is active.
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

                if (this.appearance.Fill != null)
                {
                    graphics.FillEllipse(this.appearance.Fill, x, y, width, height);
                }

                if (this.appearance.Outline != null)
                {
                    graphics.DrawEllipse(this.appearance.Outline, x, y, width, height);
                }

                ((DialogToken)this.messageSet.GetAnnotationResizeAdorner(0)).IncreaseSelection(graphics, new Rectangle(x, y, width, height), this.messageSet.SelectionRectangleAppearance);
            }
        }

        #endregion
    }
}
