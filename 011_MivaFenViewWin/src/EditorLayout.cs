/*
 * Lets the user drag out a rectangle on one VectorSet page and creates a square or cloud square
 * annotation from it. LoadOutline starts the drag and records the page, and ConnectMethod repaints
 * a preview at each new point. ExitTeltanex ends the drag, repaints without the shape and converts
 * the final rectangle through DetachTeltanex. It then copies the fill and outline settings onto
 * the annotation and passes it to GenerateNode. Each preview frame renders the view into an
 * offscreen bitmap covering the old and new rectangle plus a margin, draws the shape over it and
 * copies the bitmap onto the control.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
    internal class EditorLayout : ImageContext
    {
        private bool isCloud;

        /// <summary>
        /// Set by a left-button LoadOutline with a page. ConnectMethod, ExitTeltanex and
        /// ToggleMenuItem act only while it is true.
        /// </summary>
        private bool isDrawing;
        private Point startPoint;
        private Point endPoint;
        /// <summary>
        /// Normalized rectangle of the last frame; it is not cleared between drags.
        /// </summary>
        private Rectangle dirtyRect;
        private PathVisualAppearance appearance;

        internal EditorLayout(PdfDocumentView view, bool cloud)
            : base(view)
        {
            dirtyRect = Rectangle.Empty;
            // isCloud picks both the default appearance here and the annotation type in
            // ExitTeltanex.
            this.appearance = cloud ? view.DefaultCloudSquareAnnotationAppearance : view.DefaultSquareAnnotationAppearance;
            this.isCloud = cloud;
        }

        /// <summary>
        /// For the left button, true only for a zero-distance drag, where start equals end. For
        /// other buttons, always true.
        /// </summary>
        internal override bool DeleteProcess(Point point, MouseButtons button)
        {
            if (button == MouseButtons.Left)
            {
                if (startPoint.X == endPoint.X)
                {
                    return startPoint.Y == endPoint.Y;
                }

                return false;
            }

            return true;
        }

        internal override void LoadOutline(VectorSet page, Point point, MouseButtons button)
        {
            if (button == MouseButtons.Left && page != null)
            {
                isDrawing = true;
                startPoint = point;
                endPoint = point;
                previousGenerator = page;
            }
        }

        internal override void ConnectMethod(VectorSet page, Point point, MouseButtons button)
        {
            if (isDrawing)
            {
                if (colorID.RestrictAnnotationsToVisiblePageArea)
                {
                    point = DeleteConfig(point);
                }

                Redraw(page, point, true);
            }
        }

        internal override void ExitTeltanex(VectorSet page, Point point, MouseButtons button)
        {
            if (!isDrawing)
            {
                return;
            }

            // Cleared before Redraw so ToggleMenuItem skips the shape and the repaint erases the
            // preview.
            isDrawing = false;

            if (colorID.RestrictAnnotationsToVisiblePageArea)
            {
                point = DeleteConfig(point);
            }

            Redraw(previousGenerator, point, false);

            var annotation = isCloud ? new PdfCloudSquareAnnotation() : new PdfSquareAnnotation();

            // After the final Redraw, dirtyRect holds exactly the normalized end rectangle.
            annotation.VisualRectangle = previousGenerator.DetachTeltanex(dirtyRect);

            var fill = appearance.Fill;

            if (fill != null)
            {
                annotation.InteriorColor = new PdfRgbColor(fill.Color.R, fill.Color.G, fill.Color.B);

                // A fill alpha below 255 sets Opacity. For example, 191 gives 191/255, about 0.75.
                if (fill.Color.A < 255)
                {
                    annotation.Opacity = (double)fill.Color.A / 255;
                }
            }

            var outline = appearance.Outline;

            if (outline != null)
            {
                annotation.Border = new PdfAnnotationBorder();
                annotation.Border.Color = new PdfRgbColor(outline.Color.R, outline.Color.G, outline.Color.B);
                annotation.Border.Width = outline.Width;

                // Non-solid dash styles make the border Dashed. The pattern from SaveNetwork is
                // stored either way.
                if (outline.DashStyle != System.Drawing.Drawing2D.DashStyle.Solid)
                {
                    annotation.Border.Style = PdfAnnotationBorderStyle.Dashed;
                }

                annotation.Border.DashPattern = PathVisualAppearance.SaveNetwork(outline);
                // The outline alpha replaces any Opacity taken from the fill, even when that alpha
                // is 255 and gives 1.0.
                annotation.Opacity = (double)outline.Color.A / 255;
            }

            GenerateNode(annotation);
        }

        private void Redraw(VectorSet page, Point point, bool drawShape)
        {
            endPoint = point;

            // Corners are normalized, so start (50,40) and end (20,60) give the rectangle at
            // (20,40) with size 30×20.
            int x = startPoint.X;
            int width = endPoint.X - startPoint.X;

            if (width < 0)
            {
                x = endPoint.X;
                width = -width;
            }

            int y = startPoint.Y;
            int height = endPoint.Y - startPoint.Y;

            if (height < 0)
            {
                y = endPoint.Y;
                height = -height;
            }

            Rectangle CurrentRect = new Rectangle(x, y, width, height);

            // The union with the last frame's rectangle makes the repaint clear the old preview
            // too. When the stored rectangle is empty, the current one is taken as is.
            if (!dirtyRect.IsEmpty)
            {
                if (!dirtyRect.Contains(CurrentRect))
                {
                    dirtyRect = Rectangle.Union(dirtyRect, CurrentRect);
                }
            }
            else
            {
                dirtyRect = CurrentRect;
            }

            int borderWidth = 0;

            if (appearance.Outline != null)
            {
                // Margin for pen thickness. Width 1 gives (int)6.5, which is 6 pixels on each
                // side.
                borderWidth = (int)(appearance.Outline.Width + 5.5);
            }

            // Math.Max keeps the bitmap at least 1×1 when the rectangle is empty and there is no
            // outline.
            using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(Math.Max(1, dirtyRect.Width + 2 * borderWidth), Math.Max(1, dirtyRect.Height + 2 * borderWidth), PixelFormat.Format32bppArgb))
            {
                using (System.Drawing.Graphics gph = System.Drawing.Graphics.FromImage(bmp))
                {
                    // Maps the margin-adjusted top-left of the dirty area to bitmap (0,0),
                    // matching the rectangle given to BatchBuildView and the DrawImageUnscaled
                    // position.
                    gph.TranslateTransform(-dirtyRect.X + borderWidth, -dirtyRect.Y + borderWidth);

                    colorID.BatchBuildView(gph, new Rectangle(dirtyRect.X - borderWidth, dirtyRect.Y - borderWidth, dirtyRect.Width + 2 * borderWidth, dirtyRect.Height + 2 * borderWidth), false, null);

                    if (drawShape)
                    {
                        ToggleMenuItem(gph);
                    }
                }

                using (System.Drawing.Graphics gph = colorID.CreateGraphics())
                {
                    gph.DrawImageUnscaled(bmp, dirtyRect.X - borderWidth, dirtyRect.Y - borderWidth);
                }
            }

            // Stores only the current rectangle, so the next frame unions exactly the last and the
            // new one.
            dirtyRect.X = x;
            dirtyRect.Y = y;
            dirtyRect.Width = width;
            dirtyRect.Height = height;
        }

        internal override void ToggleMenuItem(System.Drawing.Graphics graphics)
        {
            if (isDrawing)
            {
                int x = startPoint.X;
                int width = endPoint.X - startPoint.X;

                if (width < 0)
                {
                    x = endPoint.X;
                    width = -width;
                }

                int y = startPoint.Y;
                int height = endPoint.Y - startPoint.Y;

                if (height < 0)
                {
                    y = endPoint.Y;
                    height = -height;
                }

                // The object returned by UnregisterForm(0) is given the normalized rectangle
                // together with this class's appearance.
                var renderer = colorID.UnregisterForm(0);
                renderer.FindDirectory(graphics, new Rectangle(x, y, width, height), appearance);
            }
        }
    }
}
