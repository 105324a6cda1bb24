/*
 * Builds a line annotation from a fixed start point and a moving end point, or moves one end of an
 * existing line annotation supplied through the constructor's StubEditor and ToggleDialog.
 * ExtractPlugin arms the editor, each RemoveCondition call moves mEndPoint and repaints a preview
 * through RebuildSelection, and ReplaceLine makes a final repaint. ReplaceLine then either builds
 * a new PdfLineAnnotation for CloseDockingPane or writes the moved points back into the edited
 * one. mBoundingRectangle remembers the last drawn extent so the next repaint also covers it, and
 * holding Shift snaps the line to horizontal, vertical or 45 degrees.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using MivaFen.Annotations;

namespace MivaFen.View.Win
{
    internal class FileOptions : PaneEditor
    {
        /// <summary>
        /// Set by ExtractPlugin and cleared at the start of ReplaceLine; RemoveCondition,
        /// ReplaceLine and UnregisterSymbol do nothing while it is false.
        /// </summary>
        private bool mReadyOnDeployment = false;
        /// <summary>
        /// Start point is point where line annotation is started, but not necessarily far left point. If shift X (or Y) drawing direction is changed so
        /// <see cref="mStartPoint"/> is not point where line annotation is started.
        /// </summary>
        private System.Drawing.PointF mStartPoint;
        /// <summary>
        /// The end that RebuildSelection overwrites on every call; after Shift snapping it can
        /// differ from the point that was passed in.
        /// </summary>
        private System.Drawing.PointF mEndPoint;
        /// <summary>
        /// Extent drawn by the previous RebuildSelection, kept so the next call can union it with
        /// the new extent.
        /// </summary>
        private RectangleF mBoundingRectangle = new RectangleF();
        private PathVisualAppearance mLineAnnotationAppearance;
        /// <summary>
        /// Taken from the first item of ToggleDialog's context; ReplaceLine uses it to write the
        /// two points back in their original order.
        /// </summary>
        private bool mStartIsMinPoint = false;

        internal FileOptions(PdfDocumentView seedPool, StubEditor editingContext) : base(seedPool)
        {
            mLineAnnotationAppearance = seedPool.DefaultLineAnnotationAppearance;

            // Non-null only when an existing annotation is edited; this decides whether
            // ExtractPlugin seeds the points and which branch ReplaceLine takes.
            pathPosition = editingContext;
            if (editingContext != null)
            {
                editingContext.RemoveCondition = false;
            }
        }

        /// <summary>
        /// Returns false only when the left button is given and the two points differ; any other
        /// button, or coinciding points, give true. Example: start (5,5) and end (5,9) with Left
        /// give false.
        /// </summary>
        internal override bool JoinAssistant(Point mousePoint, MouseButtons mouseButtons)
        {
            if(mouseButtons == MouseButtons.Left)
            {
                if (mStartPoint.X == mEndPoint.X)
                {
                    return mStartPoint.Y == mEndPoint.Y;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Expects an object array whose first item is an int and whose second is a PointF array of
        /// at least two points; any other shape throws on the casts. With flag 1 the points keep
        /// their order, otherwise they are swapped, so the point placed in mEndPoint is the one
        /// RebuildSelection will move.
        /// </summary>
        internal override void ToggleDialog(object editContext)
        {
            object[] contextItems = (object[])editContext;
            mStartIsMinPoint = (int)contextItems[0] == 1;
            PointF[] points = (PointF[])contextItems[1];
            if (mStartIsMinPoint)
            {
                mStartPoint = points[0];
                mEndPoint = points[1];
            }
            else
            {
                mStartPoint = points[1];
                mEndPoint = points[0];
            }
        }

        /// <summary>
        /// Only a left button with a non-null handler arms the editor; when editing, the points set
        /// by ToggleDialog are kept instead of being collapsed onto startPoint.
        /// </summary>
        internal override void ExtractPlugin(ConditionHelper currentPageHandler, Point startPoint, 
                                                                                MouseButtons mouseButton)
        {
            if (mouseButton == MouseButtons.Left)
            {
                if (currentPageHandler != null)
                {
                    mReadyOnDeployment = true;
                    syncObjectInitialized = currentPageHandler;
                    if (this.pathPosition == null)
                    {
                        this.mStartPoint = startPoint;
                        this.mEndPoint = startPoint;
                    }
                }
            }
        }

        internal override void RemoveCondition(ConditionHelper currentPageHandler, Point endPoint, 
                                                                                MouseButtons mouseButton)
        {
            if (mReadyOnDeployment)
            {
                if (lastUrl.RestrictAnnotationsToVisiblePageArea == true)
                {
                    endPoint = Uncheck(endPoint);
                }
                // Repaints with temporaryOnly true, so the preview line is drawn over the
                // refreshed area.
                RebuildSelection(currentPageHandler, endPoint, true);
            }
        }

        internal override void ReplaceLine(ConditionHelper currentPageHandler, Point endPoint,
                                                                            MouseButtons mouseButton)
        {
            if (mReadyOnDeployment == false)
            {
                return;
            }

            // Cleared first, so a repeated ReplaceLine returns early and any later
            // UnregisterSymbol call draws nothing.
            mReadyOnDeployment = false;

            if (lastUrl.RestrictAnnotationsToVisiblePageArea == true)
            {
                endPoint = Uncheck(endPoint);
            }
            // The last repaint uses the handler stored by ExtractPlugin rather than the one passed
            // in, and it may snap mEndPoint before the conversion below.
            RebuildSelection(syncObjectInitialized, endPoint, false);

            if (pathPosition == null)
            {
                PdfLineAnnotation lineAnnotation = new PdfLineAnnotation();
                lineAnnotation.SetPoints(syncObjectInitialized.FindDatabase(mStartPoint.X, mStartPoint.Y), 
                                            syncObjectInitialized.FindDatabase(mEndPoint.X, mEndPoint.Y));

                // A fill sets InteriorColor; its alpha becomes Opacity only below 255, e.g. alpha
                // 128 gives about 0.502.
                System.Drawing.SolidBrush brush = mLineAnnotationAppearance.Fill;
                if (brush != null)
                {
                    lineAnnotation.InteriorColor = new MivaFen.Graphics.PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
                    if (brush.Color.A < 255)
                    {
                        lineAnnotation.Opacity = brush.Color.A / 255.0;
                    }
                }

                // The outline's alpha is assigned to Opacity after the fill's, so it overrides it
                // even when it is 255.
                System.Drawing.Pen pen = mLineAnnotationAppearance.Outline;
                if (pen != null)
                {
                    lineAnnotation.Line = new PdfAnnotationBorder();
                    lineAnnotation.Line.Color = new MivaFen.Graphics.PdfRgbColor(pen.Color.R, pen.Color.G, pen.Color.B);
                    lineAnnotation.Line.Width = pen.Width;
                    // Only a non-solid pen marks the line as dashed, but DashPattern is taken from
                    // the pen in either case.
                    if (pen.DashStyle != System.Drawing.Drawing2D.DashStyle.Solid)
                    {
                        lineAnnotation.Line.Style = PdfAnnotationBorderStyle.Dashed;
                    }
                    lineAnnotation.Line.DashPattern = PathVisualAppearance.DisconnectGroup(pen);
                    lineAnnotation.Opacity = pen.Color.A / 255.0;
                }

                CloseDockingPane(lineAnnotation);
            }
            else
            {
                pathPosition.RemoveCondition = true;
                MivaFen.Graphics.PdfPoint startPoint;
                MivaFen.Graphics.PdfPoint lineEndPoint;

                // Undoes the swap made by ToggleDialog, so the annotation's first point is still
                // the one that came from points[0]. Example: with flag 0, points[0] sits in
                // mEndPoint and is written first.
                if (mStartIsMinPoint)
                {
                    startPoint = syncObjectInitialized.FindDatabase(mStartPoint.X, mStartPoint.Y);
                    lineEndPoint = syncObjectInitialized.FindDatabase(mEndPoint.X, mEndPoint.Y);
                }
                else
                {
                    startPoint = syncObjectInitialized.FindDatabase(mEndPoint.X, mEndPoint.Y);
                    lineEndPoint = syncObjectInitialized.FindDatabase(mStartPoint.X, mStartPoint.Y);
                }

                (pathPosition.OrderRegistry.Annotation as PdfLineAnnotation).SetPoints(startPoint, lineEndPoint);
                pathPosition.OrderRegistry.ListTextFile = true;
                pathPosition.ExitAction(lastUrl.Zoom, lastUrl.ClosePane);
            }

            // Only the start is reset; mEndPoint keeps its last value until ExtractPlugin or
            // ToggleDialog sets it again.
            mStartPoint = System.Drawing.PointF.Empty;
        }

        /// <summary>
        /// Moves mEndPoint to endPoint and applies the Shift snap. It then repaints the union of
        /// the previous and current extents, padded for the pen, into an offscreen bitmap that is
        /// copied to the view in one call. temporaryOnly adds the UnregisterSymbol preview before
        /// the copy.
        /// </summary>
        private void RebuildSelection(ConditionHelper currentPageHandler, Point endPoint, bool temporaryOnly)
        {
            this.mEndPoint = endPoint;

            // The Shift snap compares dx/dy with tan(22.5°)≈0.414 and tan(67.5°)≈2.414. From start
            // (0,0), end (10,3) gives 3.33, so Y snaps to 0; end (2,10) gives 0.2, so X snaps to
            // 0. End (10,8) gives 1.25, so it becomes (10,10) using the larger offset and the
            // original signs.
            if (Control.ModifierKeys.HasFlag( Keys.Shift ))
            {
                int signX = Math.Sign(mEndPoint.X - mStartPoint.X);
                int signY = Math.Sign(mEndPoint.Y - mStartPoint.Y);
                float dx = Math.Abs(mEndPoint.X - mStartPoint.X);
                float dy = Math.Abs(mEndPoint.Y - mStartPoint.Y);

                // A zero offset means the line is already horizontal, vertical or a single point,
                // so it is left unsnapped.
                if (dx != 0 && dy != 0)
                {
                    if (dx / dy < Math.Tan(Math.PI / 8))
                    {
                        mEndPoint.X = mStartPoint.X;
                    }
                    else if (dx / dy > Math.Tan(3 * Math.PI / 8))
                    {
                        mEndPoint.Y = mStartPoint.Y;
                    }
                    else
                    {
                        float d = Math.Max(dx, dy);
                        mEndPoint.X = mStartPoint.X + signX * d;
                        mEndPoint.Y = mStartPoint.Y + signY * d;

                    }

                    // The 45-degree case can push the end further out than the restricted point it
                    // started from, so the restriction is applied again.
                    if (lastUrl.RestrictAnnotationsToVisiblePageArea == true)
                    {
                        mEndPoint = Uncheck(mEndPoint);
                    }
                }
            }

            // Normalizes the two points to a rectangle with non-negative size, whichever way the
            // line points.
            float startX = mStartPoint.X;
            float width = mEndPoint.X - mStartPoint.X;
            if (width < 0)
                {
                startX = mEndPoint.X;
                width = -width;
                }

            float startY = mStartPoint.Y;
            float height = mEndPoint.Y - mStartPoint.Y;
            if (height < 0)
                {
                startY = mEndPoint.Y;
                height = -height;
                }

            RectangleF newSelectionRectangle = new RectangleF(startX, startY, width, height);
            // An empty rectangle means no earlier extent is known, so the current one is used
            // alone; otherwise both are merged. ReplaceLine does not clear this field, so the
            // first repaint of the next line also spans the last one.
            if (mBoundingRectangle != RectangleF.Empty)
            {
                if (!mBoundingRectangle.Contains(newSelectionRectangle))
            {
                    mBoundingRectangle = RectangleF.Union(mBoundingRectangle, newSelectionRectangle);
            }
            }
            else
            {
                mBoundingRectangle = newSelectionRectangle;
            }

            int padding = 0;
            if (mLineAnnotationAppearance.Outline != null)
            {
                // Margin for the pen width plus slack; e.g. width 1 gives (int)6.5 = 6 pixels on
                // each side.
                padding = (int)(mLineAnnotationAppearance.Outline.Width + 5.5);
            }

            // Bitmap throws for a zero size, so a single-point line still gets a 1 by 1 bitmap;
            // adding 0.5 before truncating rounds non-negative sizes to the nearest pixel.
            int realSelectionWidth = Math.Max(1, (int)(mBoundingRectangle.Width + 2 * padding + 0.5));
            int realSelectionHeight = Math.Max(1, (int)(mBoundingRectangle.Height + 2 * padding + 0.5));
            using (Bitmap bitmap = new Bitmap(realSelectionWidth, realSelectionHeight,
                                                                        System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
                {
                    graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    // Shifting by the bitmap's view origin lets all drawing below use view
                    // coordinates; e.g. X 100 with padding 6 shifts by -94, so view x 100 lands at
                    // bitmap x 6.
                    graphics.TranslateTransform(-(int)(mBoundingRectangle.X - padding  + 0.5), 
                                                        -(int)(mBoundingRectangle.Y - padding + 0.5));
                    lastUrl.JoinControl(graphics, new Rectangle((int)(mBoundingRectangle.X - padding + 0.5),
                                                (int)(mBoundingRectangle.Y - padding + 0.5),
                                                realSelectionWidth, realSelectionHeight),
                                                false, null);

                    if (temporaryOnly)
                    {
                        UnregisterSymbol(graphics);
                    }
                }

                using (System.Drawing.Graphics graphics = lastUrl.CreateGraphics())
                {
                    graphics.DrawImageUnscaled(bitmap, (int)(mBoundingRectangle.X - padding + 0.5),
                                                                        (int)(mBoundingRectangle.Y - padding + 0.5));
                }
            }

            // Keeps only the current extent, so the next union covers exactly where this preview
            // now sits.
            mBoundingRectangle.X = startX;
            mBoundingRectangle.Y = startY;
            mBoundingRectangle.Width = width;
            mBoundingRectangle.Height = height;
        }

        /// <summary>
        /// Draws the preview line with the outline pen and, when editing, a marker at each end
        /// through BatchBuildAssembly; nothing is drawn once ReplaceLine has cleared
        /// mReadyOnDeployment.
        /// </summary>
        internal override void UnregisterSymbol(System.Drawing.Graphics graphics)
        {
            if (mReadyOnDeployment)
            {
                if(mLineAnnotationAppearance.Outline != null)
                {
                    graphics.DrawLine(mLineAnnotationAppearance.Outline, mStartPoint.X, mStartPoint.Y, mEndPoint.X,
                                                                                                            mEndPoint.Y);
                }

                if (pathPosition != null)
                {
                    ClientSettings pageViewCollection = lastUrl.ExtractServer(0);

                    using (System.Drawing.SolidBrush brush = pageViewCollection.ClearClient(
                                                                        lastUrl.AnnotationSelectionRectangleAppearance))
                    {
                        // The brush is set on the shared appearance only for the two marker calls
                        // and reset to null before the using block disposes it.
                        lastUrl.AnnotationSelectionRectangleAppearance.ClearAction = brush;
                pageViewCollection.BatchBuildAssembly(graphics, (int)(mStartPoint.X + 0.5), (int)(mStartPoint.Y + 0.5),
                                        lastUrl.AnnotationSelectionRectangleAppearance);
                pageViewCollection.BatchBuildAssembly(graphics, (int)(mEndPoint.X + 0.5), (int)(mEndPoint.Y + 0.5),
                                        lastUrl.AnnotationSelectionRectangleAppearance);
                        lastUrl.AnnotationSelectionRectangleAppearance.ClearAction = null;
                    }
                }
            }
        }
    }
}
