/*
 * Creates a PdfCircleAnnotation from a rectangle dragged on a page, with the ellipse drawn inside
 * that rectangle. LoadOutline starts the gesture on a left button with a non-null page, and
 * ConnectMethod repaints a live preview through RebuildGroup. ExitTeltanex repaints once more
 * without the preview, then builds the annotation from nextLog and the fill and outline of the
 * default circle appearance. The nodeDisposed flag, set by LoadOutline and cleared by
 * ExitTeltanex, gates the other steps.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MivaFen.View.Win
{
    internal class NodeLoader : ImageContext
    {
        private bool nodeDisposed;
        private Point rootVariable;
        private Point lockEnabled;
        private Rectangle nextLog;
        private PathVisualAppearance childGenerator;

        internal NodeLoader(PdfDocumentView nodeDisposed)
            : base(nodeDisposed)
        {
            nextLog = new Rectangle();
            childGenerator = nodeDisposed.DefaultCircleAnnotationAppearance;
        }

        /// <summary>
        /// Returns true when the corners coincide. Otherwise it returns true only for a non-left
        /// button, which matches ClientHelper.
        /// </summary>
        internal override bool DeleteProcess(Point nodeDisposed, MouseButtons rootVariable)
        {
            if (this.rootVariable.X != lockEnabled.X || this.rootVariable.Y != lockEnabled.Y)
            {
                return rootVariable != MouseButtons.Left;
            }
            return true;
        }

        internal override void LoadOutline(VectorSet nodeDisposed, Point rootVariable, MouseButtons lockEnabled)
        {
            if (lockEnabled == MouseButtons.Left)
            {
                if (nodeDisposed != null)
                {
                    this.nodeDisposed = true;
                    // Both corners start at the press point, giving a zero-size rectangle until
                    // the first move.
                    this.rootVariable = rootVariable;
                    this.lockEnabled = rootVariable;

                    this.previousGenerator = nodeDisposed;
                }
            }
        }

        internal override void ConnectMethod(VectorSet nodeDisposed, Point rootVariable, MouseButtons lockEnabled)
        {
            if (this.nodeDisposed)
            {
                if (this.colorID.RestrictAnnotationsToVisiblePageArea)
                {
                    rootVariable = this.DeleteConfig(rootVariable);
                }

                this.RebuildGroup(nodeDisposed, rootVariable, true);
            }
        }

        internal override void ExitTeltanex(VectorSet nodeDisposed, Point rootVariable, MouseButtons lockEnabled)
        {
            if (!this.nodeDisposed)
            {
                return;
            }

            this.nodeDisposed = false;

            if (this.colorID.RestrictAnnotationsToVisiblePageArea)
            {
                rootVariable = this.DeleteConfig(rootVariable);
            }

            // After this call nextLog holds the normalized final rectangle in control coordinates,
            // which DetachTeltanex turns into the VisualRectangle.
            this.RebuildGroup(previousGenerator, rootVariable, false);

            MivaFen.Annotations.PdfCircleAnnotation annotation = new MivaFen.Annotations.PdfCircleAnnotation();

            annotation.VisualRectangle = this.previousGenerator.DetachTeltanex(nextLog);

            SolidBrush fill = childGenerator.Fill;

            if (fill != null)
            {
                annotation.InteriorColor = new MivaFen.Graphics.PdfRgbColor(fill.Color.R, fill.Color.G, fill.Color.B);

                // Fill opacity is applied only when the fill is partly transparent. For example,
                // alpha 64 gives about 0.251.
                if (fill.Color.A < 255)
                {
                    annotation.Opacity = fill.Color.A / 255.0;
                }
            }

            Pen outline = childGenerator.Outline;

            if (outline != null)
            {
                annotation.Border = new MivaFen.Annotations.PdfAnnotationBorder();

                annotation.Border.Color = new MivaFen.Graphics.PdfRgbColor(outline.Color.R, outline.Color.G, outline.Color.B);

                annotation.Border.Width = outline.Width;

                if (outline.DashStyle != DashStyle.Solid)
                {
                    annotation.Border.Style = MivaFen.Annotations.PdfAnnotationBorderStyle.Dashed;
                }

                annotation.Border.DashPattern = PathVisualAppearance.SaveNetwork(outline);

                // When an outline exists, its alpha replaces any fill opacity. A fully opaque
                // outline therefore sets opacity to 1.0 even when the fill is translucent.
                annotation.Opacity = outline.Color.A / 255.0;
            }

            this.GenerateNode(annotation);
        }

        private void RebuildGroup(VectorSet nodeDisposed, Point rootVariable, bool lockEnabled)
        {
            // Normalizing lets the drag go in any direction. For example, start (10,10) and new
            // point (4,30) give (4,10,6,20).
            this.lockEnabled = rootVariable;

            int x = this.rootVariable.X;

            int width = this.lockEnabled.X - this.rootVariable.X;

            if (width < 0)
            {
                x = this.lockEnabled.X;

                width = -width;
            }

            int y = this.rootVariable.Y;

            int height = this.lockEnabled.Y - this.rootVariable.Y;

            if (height < 0)
            {
                y = this.lockEnabled.Y;

                height = -height;
            }

            Rectangle rectangle = new Rectangle(x, y, width, height);

            // The previous frame is merged into nextLog so the repaint also clears the old
            // ellipse. A Rectangle is empty only when all four values are zero, so the first frame
            // takes the new rectangle as is.
            if (!this.nextLog.IsEmpty)
            {
                if (!this.nextLog.Contains(rectangle))
                {
                    this.nextLog = Rectangle.Union(this.nextLog, rectangle);
                }
            }
            else
            {
                this.nextLog = rectangle;
            }

            int minPadding = 0;

            if (childGenerator.Outline != null)
            {
                // Padding covers the pen beyond the ellipse's bounding box. A 3-pixel outline
                // gives (int)8.5 = 8 pixels per side.
                minPadding = (int)(childGenerator.Outline.Width + 5.5);
            }

            // The region is composed off screen and translated so control coordinates map onto the
            // bitmap, then copied back at the padded origin. Math.Max keeps the bitmap at least
            // 1x1.
            using (Bitmap bmp = new Bitmap(Math.Max(1, this.nextLog.Width + (2 * minPadding)), Math.Max(1, this.nextLog.Height + (2 * minPadding)), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp))
                {
                    g.TranslateTransform(-this.nextLog.X + minPadding, -this.nextLog.Y + minPadding);

                    this.colorID.BatchBuildView(g, new Rectangle(this.nextLog.X - minPadding, this.nextLog.Y - minPadding, this.nextLog.Width + (2 * minPadding), this.nextLog.Height + (2 * minPadding)), false, null);

                    if (lockEnabled)
                    {
                        // Antialiasing is switched on after BatchBuildView, so it affects only the
                        // preview ellipse and not the page rendering.
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                        this.ToggleMenuItem(g);
                    }
                }

                using (System.Drawing.Graphics g = colorID.CreateGraphics())
                {
                    g.DrawImageUnscaled(bmp, this.nextLog.X - minPadding, this.nextLog.Y - minPadding);
                }
            }

            // Keeping only the current rectangle limits the next union to this frame and the next
            // one.
            this.nextLog.X = x;

            this.nextLog.Y = y;

            this.nextLog.Width = width;

            this.nextLog.Height = height;
        }

        /// <summary>
        /// The fill is drawn before the outline so the outline stays on top; each step is skipped
        /// when the appearance lacks that part. FindDirectory then gets the same rectangle together
        /// with the view's SelectionRectangleAppearance.
        /// </summary>
        internal override void ToggleMenuItem(System.Drawing.Graphics nodeDisposed)
        {
            if (this.nodeDisposed)
            {
                int x = this.rootVariable.X;

                int width = this.lockEnabled.X - this.rootVariable.X;

                if (width < 0)
                {
                    x = this.lockEnabled.X;

                    width = -width;
                }

                int y = this.rootVariable.Y;

                int height = this.lockEnabled.Y - this.rootVariable.Y;

                if (height < 0)
                {
                    y = this.lockEnabled.Y;

                    height = -height;
                }

                if (childGenerator.Fill != null)
                {
                    nodeDisposed.FillEllipse(childGenerator.Fill, x, y, width, height);
                }

                if (childGenerator.Outline != null)
                {
                    nodeDisposed.DrawEllipse(childGenerator.Outline, x, y, width, height);
                }

                this.colorID.UnregisterForm(0).FindDirectory(nodeDisposed, new Rectangle(x, y, width, height), this.colorID.SelectionRectangleAppearance);
            }
        }
    }
}
