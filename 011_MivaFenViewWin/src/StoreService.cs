/*
 * Builds a free text annotation from the rectangle spanned by a fixed start point and a moving end
 * point. ExtractPlugin arms the editor and stores the handler, and each RemoveCondition call
 * repaints the affected view area with a preview through RebuildSelection. ReplaceLine makes a
 * last repaint and, when the rectangle has area, fills a PdfFreeTextAnnotation from the default
 * free text appearance and passes it to CloseDockingPane. mSelectionRectangle carries the last
 * drawn extent from one repaint to the next.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using MivaFen.Annotations;

namespace MivaFen.View.Win
{
    internal class StoreService : PaneEditor
    {
        /// <summary>
        /// True between ExtractPlugin and ReplaceLine; the other members do nothing while it is
        /// false.
        /// </summary>
        private bool mReadyOnDeployment = false;
        private Point mStartPoint;
        private Point mEndPoint;
        /// <summary>
        /// After each RebuildSelection it holds only the current normalized rectangle, which
        /// ReplaceLine converts into the annotation's bounds.
        /// </summary>
        private Rectangle mSelectionRectangle = new Rectangle();
        private PathVisualAppearance mFreeTextAnnotationAppearance;

        internal StoreService(PdfDocumentView seedPool) : base(seedPool)
        {
            mFreeTextAnnotationAppearance = seedPool.DefaultFreeTextAnnotationAppearance;
        }

        /// <summary>
        /// False only for the left button once the two points differ; e.g. start and end both at
        /// (3,4) give true for any button.
        /// </summary>
        internal override bool JoinAssistant(Point mousePoint, MouseButtons mouseButtons)
        {
            if (mStartPoint.X != mEndPoint.X || mStartPoint.Y != mEndPoint.Y)
            {
                return (mouseButtons != MouseButtons.Left);
            }
            return true;
        }

        internal override void ExtractPlugin(ConditionHelper ruleHandler, Point startPoint,
                                                                            MouseButtons mouseButton)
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

        internal override void RemoveCondition(ConditionHelper ruleHandler, Point endPoint, 
                                                                            MouseButtons mouseButton)
        {
            if (mReadyOnDeployment)
            {
                if (lastUrl.RestrictAnnotationsToVisiblePageArea == true)
                {
                    // The end point is restricted before the preview when
                    // RestrictAnnotationsToVisiblePageArea is set.
                    endPoint = Uncheck(endPoint);
                }
                RebuildSelection(ruleHandler, endPoint, true);
            }
        }

        internal override void ReplaceLine(ConditionHelper ruleHandler, Point endPoint,
                                                                            MouseButtons mouseButton)
        {
            if (mReadyOnDeployment == false)
            {
                return;
            }

            // Cleared before the final repaint, so a repeated call returns early and
            // UnregisterSymbol draws no preview.
            mReadyOnDeployment = false;

            if (lastUrl.RestrictAnnotationsToVisiblePageArea == true)
            {
                endPoint = Uncheck(endPoint);
            }
            // Uses the handler stored by ExtractPlugin and leaves mSelectionRectangle holding the
            // final rectangle.
            RebuildSelection(syncObjectInitialized, endPoint, false);

            // A zero width or height, e.g. when the end never moved from the start, creates no
            // annotation.
            if (mSelectionRectangle.Width > 0 && mSelectionRectangle.Height > 0)
            {
                PdfFreeTextAnnotation freeTextAnnotation = new PdfFreeTextAnnotation();
                freeTextAnnotation.VisualRectangle = syncObjectInitialized.ViewDirectory(mSelectionRectangle);

                // Fill alpha becomes Opacity only below 255; an outline then overwrites Opacity
                // with its own alpha.
                System.Drawing.SolidBrush brush = mFreeTextAnnotationAppearance.Fill;
                if (brush != null)
                {
                    freeTextAnnotation.InteriorColor = new MivaFen.Graphics.PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
                    if (brush.Color.A < 255)
                    {
                        freeTextAnnotation.Opacity = brush.Color.A / 255.0;
                    }
                }

                System.Drawing.Pen pen = mFreeTextAnnotationAppearance.Outline;
                if (pen != null)
                {
                    freeTextAnnotation.BorderColor = new MivaFen.Graphics.PdfRgbColor(pen.Color.R, pen.Color.G, pen.Color.B);
                    freeTextAnnotation.BorderWidth = pen.Width;
                    freeTextAnnotation.Opacity = pen.Color.A / 255.0;
                }

                CloseDockingPane(freeTextAnnotation);
            }
        }

        /// <summary>
        /// Repaints the union of the previous and new rectangles, widened by padding, into an
        /// offscreen bitmap. It adds the preview when temporaryOnly is set and copies the bitmap to
        /// the view at the padded origin.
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

            Rectangle newSelectionRectangle = new Rectangle(startX, startY, width, height);

            // Only a non-empty stored rectangle is merged with the new one. The field is not reset
            // after ReplaceLine, so the first repaint of a new rectangle also covers the previous
            // one.
            if (!mSelectionRectangle.IsEmpty)
            {
                if (!mSelectionRectangle.Contains(newSelectionRectangle))
                {
                    mSelectionRectangle = Rectangle.Union(mSelectionRectangle, newSelectionRectangle);
                }
            }

            int padding = 0;
            if (mFreeTextAnnotationAppearance.Outline != null)
            {
                // E.g. outline width 2 gives (int)7.5 = 7 pixels of margin per side.
                padding = (int)(mFreeTextAnnotationAppearance.Outline.Width + 5.5);
            }

            using (Bitmap bitmap = new Bitmap(mSelectionRectangle.Width + 2 * padding, mSelectionRectangle.Height + 2 * padding,
                                                                        System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
                {
                    // Translating by minus the padded origin lets the view draw in its own
                    // coordinates inside the bitmap.
                    graphics.TranslateTransform(-mSelectionRectangle.X + padding, -mSelectionRectangle.Y + padding);
                    lastUrl.JoinControl(graphics, new Rectangle(mSelectionRectangle.X - padding, mSelectionRectangle.Y - padding,
                                                                    mSelectionRectangle.Width + 2 * padding, mSelectionRectangle.Height + 2 * padding),
                                                                                                                                      false, null);

                    if (temporaryOnly)
                    {
                        UnregisterSymbol(graphics);
                    }
                }

                using (System.Drawing.Graphics graphics = lastUrl.CreateGraphics())
                {
                    graphics.DrawImageUnscaled(bitmap, mSelectionRectangle.X - padding, mSelectionRectangle.Y - padding);
                }
            }

            // Keeps only the current rectangle, both for the next union and for ReplaceLine.
            mSelectionRectangle.X = startX;
            mSelectionRectangle.Y = startY;
            mSelectionRectangle.Width = width;
            mSelectionRectangle.Height = height;
        }

        /// <summary>
        /// Previews the rectangle between the two points through SplitClient with the free text
        /// appearance, normalized the same way as in RebuildSelection.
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

                Rectangle rectangle = new Rectangle(startX, startY, width, height);
                lastUrl.ExtractServer(0).SplitClient(graphics, rectangle, mFreeTextAnnotationAppearance);
            }
        }
    }
}
