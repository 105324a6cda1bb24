/*
 * Lets the user drag out a rectangle on a page of the PdfDocumentView and turns it into a
 * PdfLinkAnnotation with a URI action. LoadOutline starts the gesture on a left button with a
 * non-null VectorSet, storing that page and the start point. ConnectMethod then repaints a live
 * preview through RebuildGroup. ExitTeltanex ends the gesture, repaints without the preview and
 * builds the annotation from the last rectangle. The nodeDisposed flag gates ConnectMethod,
 * ExitTeltanex and ToggleMenuItem, so they do nothing until LoadOutline has run.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MivaFen.View.Win
{
    internal class ClientHelper : ImageContext
    {
        private bool nodeDisposed;
        /// <summary>
        /// rootVariable is the start corner and lockEnabled the current corner; the rectangle
        /// between them is normalized wherever it is used, so either corner may be the larger one.
        /// </summary>
        private Point rootVariable;
        private Point lockEnabled;
        /// <summary>
        /// After each RebuildGroup this holds the normalized rectangle of the current drag in
        /// control coordinates; during the call it is first widened to also cover the previous
        /// frame.
        /// </summary>
        private Rectangle nextLog;
        private PathVisualAppearance messageLength;

        internal ClientHelper(PdfDocumentView nodeDisposed)
            : base(nodeDisposed)
        {
            nextLog = new Rectangle();
            messageLength = nodeDisposed.DefaultLinkAnnotationAppearance;
        }

        /// <summary>
        /// Returns true for any button other than left. For the left button it returns true only
        /// when the two corners coincide. Parameters reuse the field names, so only the this.
        /// prefix marks a field.
        /// </summary>
        internal override bool DeleteProcess(Point nodeDisposed, MouseButtons rootVariable)
        {
            if (rootVariable == MouseButtons.Left)
            {
                if (this.rootVariable.X == lockEnabled.X && this.rootVariable.Y == lockEnabled.Y)
                {
                    return true;
                }

                return false;
            }
            return true;
        }

        internal override void LoadOutline(VectorSet nodeDisposed, Point rootVariable, MouseButtons lockEnabled)
        {
            if (lockEnabled == MouseButtons.Left && nodeDisposed != null)
            {
                this.nodeDisposed = true;
                // Both corners start at the press point, so the first rectangle has zero size.
                this.rootVariable = rootVariable;
                this.lockEnabled = rootVariable;

                this.previousGenerator = nodeDisposed;
            }
        }

        internal override void ConnectMethod(VectorSet nodeDisposed, Point rootVariable, MouseButtons lockEnabled)
        {
            if (this.nodeDisposed)
            {
                if (this.colorID.RestrictAnnotationsToVisiblePageArea)
                {
                    // With RestrictAnnotationsToVisiblePageArea set, the point goes through
                    // DeleteConfig before it becomes the new corner.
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

            // This is the final repaint without the preview. It leaves nextLog holding the
            // normalized final rectangle that is used below.
            this.RebuildGroup(previousGenerator, rootVariable, false);

            MivaFen.Annotations.PdfLinkAnnotation annotation = new MivaFen.Annotations.PdfLinkAnnotation();

            // nextLog is in control coordinates; the stored page's DetachTeltanex produces the
            // VisualRectangle from it.
            annotation.VisualRectangle = this.previousGenerator.DetachTeltanex(nextLog);

            MivaFen.Actions.PdfUriAction action = new MivaFen.Actions.PdfUriAction(DirectoryTable.SplitSolution(3884));

            annotation.Action = action;

            // The border is set only when the appearance has an outline pen. Only its RGB is
            // copied, and any non-solid dash style becomes Dashed with the pattern from
            // SaveNetwork.
            Pen outline = messageLength.Outline;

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
            }

            this.GenerateNode(annotation);
        }

        private void RebuildGroup(VectorSet nodeDisposed, Point rootVariable, bool lockEnabled)
        {
            // Example: start (50,40) and new point (20,70) give width -30, so x becomes 20 and
            // width 30. Height is 30 from y 40, which yields (20,40,30,30).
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

            // Merging the previous frame into nextLog makes the repaint cover both frames, so a
            // shrinking drag erases the old preview. Rectangle.IsEmpty is true only when all four
            // values are zero, so the first frame takes the new rectangle directly.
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

            // Padding leaves room for the pen beyond the rectangle edges. A 2-pixel outline gives
            // (int)7.5 = 7 pixels per side.
            int minPadding = 0;

            if (messageLength.Outline != null)
            {
                minPadding = (int)(messageLength.Outline.Width + 5.5);
            }

            // The area is composed off screen. The translation maps control coordinates onto the
            // bitmap, so BatchBuildView and the preview draw at their normal positions, and the
            // bitmap is then copied back at the padded origin. Math.Max keeps the bitmap at least
            // 1x1.
            using (Bitmap bmp = new Bitmap(Math.Max(1, this.nextLog.Width + (2 * minPadding)), Math.Max(1, this.nextLog.Height + (2 * minPadding)), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp))
                {
                    g.TranslateTransform(-this.nextLog.X + minPadding, -this.nextLog.Y + minPadding);

                    this.colorID.BatchBuildView(g, new Rectangle(this.nextLog.X - minPadding, this.nextLog.Y - minPadding, this.nextLog.Width + (2 * minPadding), this.nextLog.Height + (2 * minPadding)), false, null);

                    if (lockEnabled)
                    {
                        this.ToggleMenuItem(g);
                    }
                }

                using (System.Drawing.Graphics g = this.colorID.CreateGraphics())
                {
                    g.DrawImageUnscaled(bmp, this.nextLog.X - minPadding, this.nextLog.Y - minPadding);
                }
            }

            // Only the current rectangle is kept, so the next union covers just this frame and the
            // next one.
            this.nextLog.X = x;

            this.nextLog.Y = y;

            this.nextLog.Width = width;

            this.nextLog.Height = height;
        }

        /// <summary>
        /// Draws nothing unless a drag is active. It recomputes the same normalized rectangle as
        /// RebuildGroup and hands it, with the link appearance, to UnregisterForm(0).FindDirectory.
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

                this.colorID.UnregisterForm(0).FindDirectory(nodeDisposed, new Rectangle(x, y, width, height), this.messageLength);
            }
        }
    }
}
