/*
 * Lets the user drag out a rectangle on one VectorSet page and turns it into a
 * PdfRubberStampAnnotation. LoadOutline records the page and the start point and sets isDrawing,
 * and ConnectMethod repaints the preview rectangle at each new point. ExitTeltanex clears
 * isDrawing, repaints once without the shape, converts the final rectangle with DetachTeltanex and
 * passes the annotation to GenerateNode. ConnectMethod and ExitTeltanex do nothing unless a
 * left-button LoadOutline with a page started a drag.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using MivaFen.Annotations;

namespace MivaFen.View.Win
{
    internal class ClientList : ImageContext
    {
        /// <summary>
        /// Set only by a left-button LoadOutline on a non-null page. ConnectMethod, ExitTeltanex
        /// and ToggleMenuItem act only while it is true.
        /// </summary>
        private bool isDrawing;
        private Point startPoint;
        private Point endPoint;
        /// <summary>
        /// Normalized rectangle of the last preview frame, kept between drags. After the final
        /// Redraw in ExitTeltanex it holds the finished rectangle.
        /// </summary>
        private Rectangle dirtyRect;
        private PathVisualAppearance appearance;

        internal ClientList(PdfDocumentView view)
            : base(view)
        {
            dirtyRect = Rectangle.Empty;
            appearance = view.DefaultRubberStampAnnotationAppearance;
        }

        /// <summary>
        /// For the left button, returns true only when start and end coincide, meaning a drag that
        /// covered no distance. Any other button returns true.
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
            if (button == MouseButtons.Left)
            {
                if (page != null)
                {
                    isDrawing = true;
                    startPoint = point;
                    endPoint = point;
                    previousGenerator = page;
                }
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

            // Cleared before Redraw so ToggleMenuItem draws nothing and the repaint removes the
            // preview.
            isDrawing = false;

            if (colorID.RestrictAnnotationsToVisiblePageArea)
            {
                point = DeleteConfig(point);
            }

            Redraw(previousGenerator, point, false);

            var annotation = new PdfRubberStampAnnotation();
            // The last Redraw set dirtyRect to the final normalized rectangle, which is what gets
            // converted here.
            annotation.VisualRectangle = previousGenerator.DetachTeltanex(dirtyRect);
            annotation.StampName = annotation.StampName;

            var fill = appearance.Fill;

            if (fill != null)
            {
                // Only the fill alpha is used, and an opaque fill gives 1.0; the outline adds
                // nothing to the annotation.
                annotation.Opacity = (double)fill.Color.A / 255;
            }

            GenerateNode(annotation);
        }

        private void Redraw(VectorSet page, Point point, bool drawShape)
        {
            endPoint = point;

            // Normalizes the two corners so width and height are never negative. Start (50,40) and
            // end (20,60) give x 20, y 40, width 30, height 20.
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

            // The union with the previous frame's rectangle lets this repaint also cover what the
            // last preview drew.
            if (!dirtyRect.IsEmpty)
            {
                if (!dirtyRect.Contains(CurrentRect))
                {
                    dirtyRect = Rectangle.Union(dirtyRect, CurrentRect);
                }
            }

            int borderWidth = 0;

            if (appearance.Outline != null)
            {
                // Margin for the outline's thickness. For example, width 2 gives (int)7.5, which
                // is 7.
                borderWidth = (int)(appearance.Outline.Width + 5.5);
            }

            using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(dirtyRect.Width + 2 * borderWidth, dirtyRect.Height + 2 * borderWidth, PixelFormat.Format32bppArgb))
            {
                using (System.Drawing.Graphics gph = System.Drawing.Graphics.FromImage(bmp))
                {
                    // Maps the view point (dirtyRect.X - borderWidth, dirtyRect.Y - borderWidth)
                    // to bitmap (0,0), matching the DrawImageUnscaled position below.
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

            // Recorded after painting, so the next frame's union includes this rectangle.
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

                // The normalized rectangle and the appearance are handed to the object returned by
                // UnregisterForm(0).
                var renderer = colorID.UnregisterForm(0);

                renderer.FindDirectory(graphics, new Rectangle(x, y, width, height), appearance);
            }
        }
    }
}
