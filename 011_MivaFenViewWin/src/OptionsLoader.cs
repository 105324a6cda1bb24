/*
 * Lets the user drag a rectangle and turns it into a PdfFreeTextAnnotation, but only when the box
 * has both width and height. CleanConnection sets the anchor on a left-button call with a non-null
 * ProcessTree. Each UnregisterActivity passes the corner through CloseDisk when
 * RestrictAnnotationsToVisiblePageArea is set and then repaints with the outline. ShowActivator
 * repaints without the outline and builds the annotation. DrawingRect renders the merged old and
 * new area into an off-screen bitmap, optionally overlays the outline through ClearXmlFile, and
 * copies the bitmap to the view; the started flag, the anchor, the current corner and the last
 * drawn box carry state between calls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
    internal class OptionsLoader : SolutionQueue
    {
        #region Private Fields

        /// <summary>
        /// Set by CleanConnection and cleared by ShowActivator; UnregisterActivity and ClearXmlFile
        /// act only while it is set.
        /// </summary>
        private bool started;
        private Point point;
        private Point mousePoint;
        private Rectangle drawingRect;
        private PathVisualAppearance appearance;

        #endregion //Private Fields

        #region Constructors

        internal OptionsLoader(PdfDocumentView hub)
            : base(hub)
        {
            this.drawingRect = new Rectangle();
            this.appearance = hub.DefaultFreeTextAnnotationAppearance;
        }

        #endregion //Constructors

        #region Internal Methods

        /// <summary>
        /// Returns true when the box has zero size or the button is not the left one, so only a
        /// left-button call after a real drag gives false. For example, anchor (10,10), corner
        /// (30,25) and the left button give false.
        /// </summary>
        internal override bool DeletePackage(Point mouse, MouseButtons button)
        {
            if (this.point.X != this.mousePoint.X || this.point.Y != this.mousePoint.Y)
            {
                return (button != MouseButtons.Left);
            }

            return true;
        }

        internal override void CleanConnection(ProcessTree treeView, Point mousePoint, MouseButtons button)
        {
            if (button == MouseButtons.Left)
            {
                if (treeView != null)
                {
                    this.started = true;
                    this.point = mousePoint;
                    this.mousePoint = mousePoint;
                    this.valuesInstance = treeView;
                }
            }
        }

        internal override void UnregisterActivity(ProcessTree treeView, Point mousePoint, MouseButtons button)
        {
            if (this.started)
            {
                if (this.optionsEnabled.RestrictAnnotationsToVisiblePageArea)
                {
                    mousePoint = this.CloseDisk(mousePoint);
                }

                this.DrawingRect(treeView, mousePoint, true);
            }
        }

        internal override void ShowActivator(ProcessTree treeView, Point mousePoint, MouseButtons button)
        {
            if (!this.started)
            {
                return;
            }

            // Cleared before the final repaint, so ClearXmlFile draws no outline during it.
            this.started = false;

            if (this.optionsEnabled.RestrictAnnotationsToVisiblePageArea)
            {
                mousePoint = this.CloseDisk(mousePoint);
            }

            // Final repaint without the outline; afterwards drawingRect holds the normalised final
            // box.
            this.DrawingRect(this.valuesInstance, mousePoint, false);

            // A click without movement, or a purely horizontal or vertical drag, gives zero width
            // or height, and then no annotation is created.
            if (this.drawingRect.Width > 0 && this.drawingRect.Height > 0)
            {
                PdfFreeTextAnnotation annotation = new PdfFreeTextAnnotation();

                annotation.VisualRectangle = this.valuesInstance.CheckVector(this.drawingRect);

                System.Drawing.SolidBrush solidBrush = this.appearance.Fill;

                if (solidBrush != null)
                {
                    annotation.InteriorColor = new PdfRgbColor(solidBrush.Color.R, solidBrush.Color.G, solidBrush.Color.B);

                    // Fill alpha sets the opacity only when it is below 255, e.g. 191 gives about
                    // 0.749.
                    if (solidBrush.Color.A < 255)
                    {
                        annotation.Opacity = ((double)solidBrush.Color.A) / byte.MaxValue;
                    }
                }

                System.Drawing.Pen pen = this.appearance.Outline;

                if (pen != null)
                {
                    annotation.BorderColor = new PdfRgbColor(pen.Color.R, pen.Color.G, pen.Color.B);
                    annotation.BorderWidth = pen.Width;
                    // Set after the fill step, so when a pen exists its alpha replaces any opacity
                    // taken from the fill.
                    annotation.Opacity = ((double)pen.Color.A) / byte.MaxValue;
                }

                this.FreeToolbox(annotation);
            }
        }

        /// <summary>
        /// Normalises the anchor and the new corner into a box, e.g. anchor (80,30) and corner
        /// (20,50) give X=20, Y=30, Width=60 and Height=20. It then repaints the merged old and new
        /// area off screen and copies the result to the view.
        /// </summary>
        private void DrawingRect(ProcessTree treeView, Point mousePoint, bool refreshRect)
        {
            this.mousePoint = mousePoint;

            //calculate rectangle
            int x1 = this.point.X;
            int width = this.mousePoint.X - this.point.X;

            if (width < 0)
            {
                x1 = this.mousePoint.X;
                width = -width;
            }

            int y1 = this.point.Y;
            int height = this.mousePoint.Y - this.point.Y;

            if (height < 0)
            {
                y1 = this.mousePoint.Y;
                height = -height;
            }

            Rectangle rect = new Rectangle(x1, y1, width, height);

            // Rectangle.IsEmpty holds only when all four values are zero, so the first move takes
            // the new box as is. Later moves merge the previous box so the repaint also covers the
            // old outline.
            if (!this.drawingRect.IsEmpty)
            {
                if (!this.drawingRect.Contains(rect))
                {
                    this.drawingRect = Rectangle.Union(this.drawingRect, rect);
                }
            }
            else
            {
                this.drawingRect = rect;
            }

            //calculate bitmap size
            int borderWidth = 0;

            if (this.appearance.Outline != null)
            {
                // Pen width plus 5.5, truncated: width 1 gives 6 and width 3 gives 8; with no pen
                // there is no margin.
                borderWidth = (int)(this.appearance.Outline.Width + 5.5);
            }

            // Math.Max(1, ...) stops a zero-size box from requesting a bitmap with 0 pixels on a
            // side.
            using (Bitmap bitmap = new Bitmap(Math.Max(1, this.drawingRect.Width + 2 * borderWidth), Math.Max(1, this.drawingRect.Height + 2 * borderWidth), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (System.Drawing.Graphics gc = System.Drawing.Graphics.FromImage(bitmap))
                {
                    // Maps the margin-expanded top-left corner to the bitmap origin, so later
                    // drawing can use view coordinates.
                    gc.TranslateTransform(-this.drawingRect.X + borderWidth, -this.drawingRect.Y + borderWidth);
                    // LoadContext paints the same margin-expanded region, in view coordinates,
                    // into the bitmap before any outline is added.
                    this.optionsEnabled.LoadContext(gc, new Rectangle(this.drawingRect.X - borderWidth, this.drawingRect.Y - borderWidth, this.drawingRect.Width + 2 * borderWidth, this.drawingRect.Height + 2 * borderWidth), false, null);

                    if (refreshRect)
                    {
                        this.ClearXmlFile(gc);
                    }
                }

                // Copied in a single call, so the view shows the finished composition rather than
                // its separate steps.
                using (System.Drawing.Graphics gc = this.optionsEnabled.CreateGraphics())
                {
                    gc.DrawImageUnscaled(bitmap, this.drawingRect.X - borderWidth, this.drawingRect.Y - borderWidth);
                }
            }

            // Keeps only the current box; the next call unions it with the box that comes after
            // it.
            this.drawingRect.X = x1;
            this.drawingRect.Y = y1;
            this.drawingRect.Width = width;
            this.drawingRect.Height = height;
        }

        internal override void ClearXmlFile(System.Drawing.Graphics gc)
        {
            if (this.started)
            {
                int x1 = this.point.X;
                int width = this.mousePoint.X - this.point.X;

                if (width < 0)
                {
                    x1 = this.mousePoint.X;
                    width = -width;
                }

                int y1 = this.point.Y;
                int height = this.mousePoint.Y - this.point.Y;

                if (height < 0)
                {
                    y1 = this.mousePoint.Y;
                    height = -height;
                }

                // Draws the outline through ChangeDirectory(0).IncreaseTemplate with the free-text
                // appearance, using the same normalised box as DrawingRect.
                this.optionsEnabled.ChangeDirectory(0).IncreaseTemplate(gc, new Rectangle(x1, y1, width, height), this.appearance);
            }
        }

        #endregion //Internal Methods
    }
}
