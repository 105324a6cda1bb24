/*
 * Builds a circle annotation from the rectangle between a fixed start point and a moving end
 * point, using the same ExtractPlugin, RemoveCondition, ReplaceLine order as the free text editor.
 * Each RemoveCondition call repaints the union of the previous and current rectangles into a
 * bitmap, with the ellipse and a selection rectangle drawn on top. ReplaceLine fills a
 * PdfCircleAnnotation from the default circle appearance and hands it to CloseDockingPane.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using MivaFen.Annotations;

namespace MivaFen.View.Win
{
    internal class TemplateStack: PaneEditor
    {
        /// <summary>
        /// True between ExtractPlugin and ReplaceLine; RemoveCondition, ReplaceLine and
        /// UnregisterSymbol do nothing while it is false.
        /// </summary>
        private bool mReadyOnDeployment = false;
        private Point mStartPoint;
        private Point mEndPoint;
        /// <summary>
        /// After each RebuildSelection it holds only the current normalized rectangle; ReplaceLine
        /// converts it into the annotation's bounds.
        /// </summary>
        private Rectangle mSelectionRectangle = new Rectangle();
        private PathVisualAppearance mCircleAnnotationAppearance;

        internal TemplateStack(PdfDocumentView seedPool) : base(seedPool)
        {
            mCircleAnnotationAppearance = seedPool.DefaultCircleAnnotationAppearance;
        }

        /// <summary>
        /// False only when the left button is given and the points differ; equal points or any
        /// other button give true.
        /// </summary>
        internal override bool JoinAssistant(Point mousePoint, MouseButtons mouseButtons)
        {
            bool retVal = false;

            if (mStartPoint.X != mEndPoint.X || mStartPoint.Y != mEndPoint.Y)
            {
                retVal = (mouseButtons != MouseButtons.Left);
            }
            else
            {
                retVal = true;
            }
            
            return retVal;
        }

        internal override void ExtractPlugin(ConditionHelper ruleHandler, Point startPoint, MouseButtons mouseButton)
        {
            if (mouseButton == MouseButtons.Left)
            {
                if (ruleHandler != null)
                {
                    mReadyOnDeployment = true;
                    // Both points start at startPoint, so the first rectangle has zero size.
                    this.mStartPoint = startPoint;
                    this.mEndPoint = startPoint;
                    syncObjectInitialized = ruleHandler;
                }
            }
        }

        internal override void RemoveCondition(ConditionHelper ruleHandler, Point endPoint, MouseButtons mouseButton)
        {
            if (mReadyOnDeployment)
            {
                if (lastUrl.RestrictAnnotationsToVisiblePageArea == true)
                {
                    endPoint = Uncheck(endPoint);
                }
                RebuildSelection(ruleHandler, endPoint, true);
            }
        }

        internal override void ReplaceLine(ConditionHelper ruleHandler, Point endPoint, MouseButtons mouseButton)
        {
            if (mReadyOnDeployment == false)
            {
                return;
            }

            // Cleared before the final repaint, so UnregisterSymbol then draws nothing and
            // repeated calls return early.
            mReadyOnDeployment = false;

            if (lastUrl.RestrictAnnotationsToVisiblePageArea == true)
            {
                endPoint = Uncheck(endPoint);
            }

            // Leaves mSelectionRectangle holding only the final normalized rectangle used below.
            RebuildSelection(syncObjectInitialized, endPoint, false);

            // There is no size check here, so a rectangle with zero width or height still produces
            // an annotation.
            PdfCircleAnnotation circleAnnotation = new PdfCircleAnnotation();
            circleAnnotation.VisualRectangle = syncObjectInitialized.ViewDirectory(mSelectionRectangle);

            System.Drawing.SolidBrush brush = mCircleAnnotationAppearance.Fill;
            if (brush != null)
            {
                circleAnnotation.InteriorColor = new MivaFen.Graphics.PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
                if (brush.Color.A < 255)
                {
                    circleAnnotation.Opacity = brush.Color.A / 255.0;
                }
            }

            // The border is dashed only for a non-solid pen, but DashPattern is always taken from
            // the pen; the outline's alpha replaces any Opacity set from the fill.
            System.Drawing.Pen pen = mCircleAnnotationAppearance.Outline;
            if (pen != null)
            {
                circleAnnotation.Border = new PdfAnnotationBorder();
                circleAnnotation.Border.Color = new MivaFen.Graphics.PdfRgbColor(pen.Color.R, pen.Color.G, pen.Color.B);
                circleAnnotation.Border.Width = pen.Width;
                if (pen.DashStyle != System.Drawing.Drawing2D.DashStyle.Solid)
                {
                    circleAnnotation.Border.Style = PdfAnnotationBorderStyle.Dashed;
                }
                circleAnnotation.Border.DashPattern = PathVisualAppearance.DisconnectGroup(pen);
                circleAnnotation.Opacity = pen.Color.A / 255.0;
            }

            CloseDockingPane(circleAnnotation);
        }

        /// <summary>
        /// Normalizes the two points, e.g. start (50,40) and end (20,70) give X 20, Y 40, width 30,
        /// height 30. It then repaints the union with the previous rectangle, padded, offscreen and
        /// copies it to the view.
        /// </summary>
        private void RebuildSelection(ConditionHelper ruleHandler, Point endPoint, bool temporaryOnly)
        {
            this.mEndPoint = endPoint;

            int startX = mStartPoint.X;
            int width = mEndPoint.X - mStartPoint.X;
            if (width < 0)
            {
                startX = mEndPoint.X;
                width = -width;
            }

            int startY = mStartPoint.Y;
            int height = mEndPoint.Y - mStartPoint.Y;
            if (height < 0)
            {
                startY = mEndPoint.Y;
                height = -height;
            }

            Rectangle newSelectionRectangle = new Rectangle( startX, startY, width, height);

            // Only a non-empty stored rectangle is merged. Since the field survives ReplaceLine,
            // the first repaint of the next rectangle also covers the previous one.
            if (!mSelectionRectangle.IsEmpty)
            {
                if (!mSelectionRectangle.Contains(newSelectionRectangle))
                {
                    mSelectionRectangle = Rectangle.Union(mSelectionRectangle, newSelectionRectangle );
                }
            }

            int padding = 0;
            if(mCircleAnnotationAppearance.Outline != null)
            {
                // E.g. outline width 1 gives (int)6.5 = 6 pixels of margin per side.
                padding = (int)(mCircleAnnotationAppearance.Outline.Width + 5.5);
            }

            using (Bitmap bitmap = new Bitmap(mSelectionRectangle.Width + 2 * padding, mSelectionRectangle.Height + 2 * padding,
                                                                                System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
                {
                    // Shifting by minus the padded origin lets the view and the preview draw in
                    // view coordinates inside the bitmap.
                    graphics.TranslateTransform(-mSelectionRectangle.X + padding, -mSelectionRectangle.Y + padding);
                    lastUrl.JoinControl(graphics, new Rectangle(mSelectionRectangle.X - padding, mSelectionRectangle.Y - padding,
                                                                    mSelectionRectangle.Width + 2 * padding, mSelectionRectangle.Height + 2 * padding ),
                                                                                                                                                      false, null);

                    if (temporaryOnly)
                    {
                        // Anti-aliasing is turned on only for the preview, after JoinControl has
                        // painted the view area.
                        graphics.SmoothingMode = SmoothingMode.AntiAlias;
                        UnregisterSymbol(graphics);
                    }
                }

                using (System.Drawing.Graphics graphics = lastUrl.CreateGraphics())
                {
                    graphics.DrawImageUnscaled(bitmap, mSelectionRectangle.X - padding, mSelectionRectangle.Y - padding);
                }
            }

            // Keeps only the current rectangle for the next union and for ReplaceLine.
            mSelectionRectangle.X = startX;
            mSelectionRectangle.Y = startY;
            mSelectionRectangle.Width = width;
            mSelectionRectangle.Height = height;
        }

        /// <summary>
        /// Fills, then outlines, the ellipse inscribed in the normalized rectangle, and draws a
        /// selection rectangle over it with SplitClient.
        /// </summary>
        internal override void UnregisterSymbol(System.Drawing.Graphics graphics)
        {
            if (mReadyOnDeployment)
            {
                int startX = mStartPoint.X;
                int width = mEndPoint.X - mStartPoint.X;
                if (width < 0)
                {
                    startX = mEndPoint.X;
                    width = -width;
                }

                int startY = mStartPoint.Y;
                int height = mEndPoint.Y - mStartPoint.Y;
                if (height < 0)
                {
                    startY = mEndPoint.Y;
                    height = -height;
                }

                if (mCircleAnnotationAppearance.Fill != null)
                {
                    graphics.FillEllipse(mCircleAnnotationAppearance.Fill, startX, startY, width, height);
                }

                if (mCircleAnnotationAppearance.Outline != null)
                {
                    graphics.DrawEllipse(mCircleAnnotationAppearance.Outline, startX, startY, width, height);
                }

                Rectangle rectangle = new Rectangle(startX, startY, width, height);
                lastUrl.ExtractServer(0).SplitClient(graphics, rectangle, lastUrl.SelectionRectangleAppearance);
                
            }
        }
    }
}
