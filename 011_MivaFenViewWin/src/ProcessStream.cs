/*
 * Turns a dragged box into a circle annotation. AddCondition, given the left button and a page,
 * fixes startPoint and endPoint. FormatDeployment moves endPoint and calls DrawTracking, which
 * puts ExtractNetwork's output and the ellipse into a padded bitmap and copies it to the view.
 * HideStream repaints once without the ellipse, builds a PdfCircleAnnotation for the final box,
 * styles it from the default circle appearance and passes it to CloneBookmark.
 */
using System;
using System.Windows.Forms;
using MivaFen.Annotations;
using MivaFen.Graphics;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MivaFen.View.Win
{
    internal class ProcessStream : AddinStack
    {
        bool isDrawing;
        Point startPoint;
        Point endPoint;
        Rectangle drawnRectangle;

        PathVisualAppearance appearance;

        internal ProcessStream(PdfDocumentView view)
            : base(view)
        {
            this.drawnRectangle = new Rectangle();
            this.appearance = view.DefaultCircleAnnotationAppearance;
        }

        /// <summary>
        /// True when start and end coincide, including before any drag; otherwise true for any
        /// non-left button.
        /// </summary>
        internal override bool SortSymbol(Point location, MouseButtons button)
        {
            if ((this.startPoint.X == this.endPoint.X) && (this.startPoint.Y == this.endPoint.Y))
            {
                return (true);
            }

            return (button != MouseButtons.Left);
        }

        internal override void AddCondition(PartitionSerializer page, Point location, MouseButtons button)
        {
            if (button == MouseButtons.Left)
            {
                if (page != null)
                {
                    this.isDrawing = true;

                    this.startPoint = location;
                    this.endPoint = location;

                    this.uriCount = page;
                }
            }
        }

        internal override void FormatDeployment(PartitionSerializer page, Point location, MouseButtons button)
        {
            if (this.isDrawing)
            {
                if (this.idCache.RestrictAnnotationsToVisiblePageArea)
                {
                    location = this.FormatEditor(location);
                }

                this.DrawTracking(page, location, true);
            }
        }

        internal override void HideStream(PartitionSerializer page, Point location, MouseButtons button)
        {
            if (!this.isDrawing)
            {
                return;
            }

            this.isDrawing = false;

            if (this.idCache.RestrictAnnotationsToVisiblePageArea)
            {
                location = this.FormatEditor(location);
            }

            // With drawShape false, the ellipse is not drawn again, and drawnRectangle is left
            // holding the final normalized box used just below.
            this.DrawTracking(this.uriCount, location, false);

            PdfCircleAnnotation circle = new PdfCircleAnnotation();
            circle.VisualRectangle = this.uriCount.QuoteConfig(this.drawnRectangle);

            SolidBrush fill = this.appearance.Fill;
            if (fill != null)
            {
                circle.InteriorColor = new PdfRgbColor(fill.Color.R, fill.Color.G, fill.Color.B);
                // Fill alpha is used only below 255, and an outline's alpha replaces it. For
                // example, fill A = 100 with outline A = 200 gives 200 / 255 ≈ 0.784.
                if (fill.Color.A < 255)
                {
                    circle.Opacity = fill.Color.A / 255.0;
                }
            }
            Pen outline = this.appearance.Outline;
            if (outline != null)
            {
                circle.Border = new PdfAnnotationBorder();
                circle.Border.Color = new PdfRgbColor(outline.Color.R, outline.Color.G, outline.Color.B);
                circle.Border.Width = outline.Width;
                if (outline.DashStyle != DashStyle.Solid)
                {
                    circle.Border.Style = PdfAnnotationBorderStyle.Dashed;
                }
                circle.Border.DashPattern = PathVisualAppearance.RemoveFunction(outline);
                circle.Opacity = outline.Color.A / 255.0;
            }

            this.CloneBookmark(circle);
        }

        /// <summary>
        /// Normalizes the two points; start (50,40) and end (20,10) give the box (20,10,30,30). The
        /// box is united with the last one, so the repaint also covers the previous ellipse.
        /// </summary>
        private void DrawTracking(PartitionSerializer page, Point location, bool drawShape)
        {
            this.endPoint = location;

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

            Rectangle boxRic = new Rectangle(x, y, width, height);

            if (!this.drawnRectangle.IsEmpty)
            {
                if (!this.drawnRectangle.Contains(boxRic))
                {
                    this.drawnRectangle = Rectangle.Union(this.drawnRectangle, boxRic);
                }
            }
            else
            {
                this.drawnRectangle = boxRic;
            }

            int margin = 0;

            if (this.appearance.Outline != null)
            {
                // Pads for the pen: a 1-pixel outline gives (int)6.5 = 6 pixels on each side.
                margin = (int)(this.appearance.Outline.Width + 5.5);
            }

            using (Bitmap bitmap = new Bitmap(Math.Max(1, this.drawnRectangle.Width + 2 * margin), Math.Max(1, this.drawnRectangle.Height + 2 * margin), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (System.Drawing.Graphics gg = System.Drawing.Graphics.FromImage(bitmap))
                {
                    // Moves the padded box corner to the bitmap origin, so drawing can use view
                    // coordinates.
                    gg.TranslateTransform(-this.drawnRectangle.X + margin, -this.drawnRectangle.Y + margin);

                    this.idCache.ExtractNetwork(gg, new Rectangle(this.drawnRectangle.X - margin, this.drawnRectangle.Y - margin, this.drawnRectangle.Width + 2 * margin, this.drawnRectangle.Height + 2 * margin), false, null);

                    if (drawShape)
                    {
                        // Anti-aliasing is turned on after ExtractNetwork has drawn, so it applies
                        // only to the ellipse and the adorner.
                        gg.SmoothingMode = SmoothingMode.AntiAlias;
                        this.QuoteDeployment(gg);
                    }
                }

                using (System.Drawing.Graphics g = this.idCache.CreateGraphics())
                {
                    g.DrawImageUnscaled(bitmap, this.drawnRectangle.X - margin, this.drawnRectangle.Y - margin);
                }
            }

            // Only the current box is kept; the next call unites it with the new one.
            this.drawnRectangle.X = x;
            this.drawnRectangle.Y = y;
            this.drawnRectangle.Width = width;
            this.drawnRectangle.Height = height;
        }

        internal override void QuoteDeployment(System.Drawing.Graphics graphics)
        {
            if (this.isDrawing)
            {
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

                // Fill comes first, then the outline, so the outline stays on top.
                if (this.appearance.Fill != null)
                {
                    graphics.FillEllipse(this.appearance.Fill, x, y, width, height);
                }
                if (this.appearance.Outline != null)
                {
                    graphics.DrawEllipse(this.appearance.Outline, x, y, width, height);
                }

                // The first resize adorner, cast to MemoryOptions, draws over the ellipse's box
                // using the view's SelectionRectangleAppearance.
                MemoryOptions adorner = (MemoryOptions) this.idCache.GetAnnotationResizeAdorner(0);
                adorner.DisableEditor(graphics, new Rectangle(x, y, width, height), this.idCache.SelectionRectangleAppearance);
            }
        }
    }
}
