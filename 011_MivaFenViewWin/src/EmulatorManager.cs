/*
 * Lets the user drag a rectangle and turns it into a PdfLinkAnnotation that carries a
 * PdfUriAction. CleanConnection fixes the anchor point on a left-button call. UnregisterActivity
 * moves the opposite corner and repaints with the outline. ShowActivator does a last repaint
 * without the outline and builds the annotation from the final box. Each repaint in DrawingRect
 * composes the affected area off screen in a bitmap, has ClearXmlFile draw the outline into it,
 * and copies it to the view in one call; the anchor, the current corner and the last drawn box are
 * shared between these calls.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
    internal class EmulatorManager : SolutionQueue
    {
        #region Private Fields

        private bool started;
        /// <summary>
        /// Current opposite corner of the drag; point is the anchor set by CleanConnection.
        /// </summary>
        private Point mousePoint;
        private Point point;
        /// <summary>
        /// Box drawn on the last repaint, normalised to a non-negative size; it is merged with the
        /// new box so that the next repaint also covers the old outline.
        /// </summary>
        private Rectangle drawingRect;
        private PathVisualAppearance appearance;
        #endregion //Private Fields

        #region Constructors

        internal EmulatorManager(PdfDocumentView hub)
            : base(hub)
        {
            this.drawingRect = new Rectangle();
            this.appearance = hub.DefaultLinkAnnotationAppearance;
        }

        #endregion //Constructors

        #region Internal Methods

        /// <summary>
        /// For the left button this is true only when the corner never left the anchor (a zero-size
        /// box); any other button gives true.
        /// </summary>
        internal override bool DeletePackage(Point mouse, MouseButtons button)
        {
            if (button == MouseButtons.Left)
            {
                return (this.point.X == this.mousePoint.X && this.point.Y == this.mousePoint.Y);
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
                    this.valuesInstance = treeView;
                    this.point = mousePoint;
                    this.mousePoint = mousePoint;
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

                // refreshRect is true here, so the outline is drawn over the repainted area.
                this.DrawingRect(treeView, mousePoint, true);
            }
        }

        internal override void ShowActivator(ProcessTree treeView, Point mousePoint, MouseButtons button)
        {
            if (!this.started)
            {
                return;
            }

            // Cleared before the final repaint, so ClearXmlFile would draw nothing and the outline
            // is wiped from the view.
            this.started = false;

            if (this.optionsEnabled.RestrictAnnotationsToVisiblePageArea)
            {
                mousePoint = this.CloseDisk(mousePoint);
            }

            // With refreshRect false only LoadContext output fills the repainted area; afterwards
            // drawingRect holds the normalised final box used below.
            this.DrawingRect(this.valuesInstance, mousePoint, false);

            PdfLinkAnnotation annotation = new PdfLinkAnnotation();
            annotation.VisualRectangle = this.valuesInstance.CheckVector(this.drawingRect);
            PdfUriAction action = new PdfUriAction(NetworkStack.RebuildFunction(3806));
            annotation.Action = action;

            System.Drawing.Pen pen = this.appearance.Outline;

            if (pen != null)
            {
                annotation.Border = new PdfAnnotationBorder();
                annotation.Border.Color = new PdfRgbColor(pen.Color.R, pen.Color.G, pen.Color.B);
                annotation.Border.Width = pen.Width;

                if (pen.DashStyle != DashStyle.Solid)
                {
                    annotation.Border.Style = PdfAnnotationBorderStyle.Dashed;
                }

                // The dash pattern is set whatever the style; unlike the ink and free-text
                // builders, no opacity is taken from the pen here.
                annotation.Border.DashPattern = PathVisualAppearance.FormatNetwork(pen);
            }

            this.FreeToolbox(annotation);
        }

        /// <summary>
        /// Normalises the anchor and the new corner into a box with non-negative size. For example,
        /// anchor (50,40) and corner (20,60) give X=20, Y=40, Width=30 and Height=20.
        /// </summary>
        private void DrawingRect(ProcessTree treeView, Point mousePoint, bool refreshRect)
        {
            this.mousePoint = mousePoint;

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

            // Rectangle.IsEmpty is true only when all four values are zero, so the first call
            // takes the new box; later calls union it with the previous box.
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
                // Margin is the pen width plus 5.5, truncated: a width of 1 gives 6 and a width of
                // 2.5 gives 8; with no pen the margin is 0.
                borderWidth = (int)(this.appearance.Outline.Width + 5.5);
            }

            // Math.Max(1, ...) keeps a zero-size box from asking for a bitmap with 0 pixels on a
            // side.
            using (Bitmap bitmap = new Bitmap(Math.Max(1, this.drawingRect.Width + 2 * borderWidth), Math.Max(1, this.drawingRect.Height + 2 * borderWidth), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (System.Drawing.Graphics gc = System.Drawing.Graphics.FromImage(bitmap))
                {
                    // Shifts view coordinates so the margin-expanded corner lands on bitmap pixel
                    // (0,0), which lets LoadContext and ClearXmlFile draw in view coordinates.
                    gc.TranslateTransform(-this.drawingRect.X + borderWidth, -this.drawingRect.Y + borderWidth);
                    this.optionsEnabled.LoadContext(gc, new Rectangle(this.drawingRect.X - borderWidth, this.drawingRect.Y - borderWidth, this.drawingRect.Width + 2 * borderWidth, this.drawingRect.Height + 2 * borderWidth), false, null);

                    if (refreshRect)
                    {
                        this.ClearXmlFile(gc);
                    }
                }

                // The finished bitmap is copied to the view in one call, placed back at the
                // margin-expanded corner.
                using (System.Drawing.Graphics gc = this.optionsEnabled.CreateGraphics())
                {
                    gc.DrawImageUnscaled(bitmap, this.drawingRect.X - borderWidth, this.drawingRect.Y - borderWidth);
                }
            }

            // Reset to just the current box, so the next union covers this box and the next one
            // rather than every earlier one.
            this.drawingRect.X = x1;
            this.drawingRect.Y = y1;
            this.drawingRect.Width = width;
            this.drawingRect.Height = height;
        }

        internal override void ClearXmlFile(System.Drawing.Graphics gc)
        {
            if (this.started)
            {
                // Uses the same normalisation as DrawingRect, from point and mousePoint, so the
                // outline matches the box that was repainted.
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

                this.optionsEnabled.ChangeDirectory(0).IncreaseTemplate(gc, new Rectangle(x1, y1, width, height), this.appearance);
            }
        }

        #endregion //Internal Methods
    }
}
