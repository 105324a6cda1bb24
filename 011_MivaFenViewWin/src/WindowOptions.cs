/*
 * Collects a freehand stroke as a list of view points and turns it into an ink annotation with one
 * stroke. ExtractPlugin opens a Graphics on the view and adds the first point, and each
 * RemoveCondition call draws one segment onto that Graphics and appends the point. ReplaceLine
 * disposes the Graphics, converts every point with FindDatabase, copies the pen settings and
 * passes the annotation to CloseDockingPane. UnregisterSymbol can redraw the whole stroke while it
 * is in progress.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
    internal class WindowOptions : PaneEditor
    {
        /// <summary>
        /// True between ExtractPlugin and ReplaceLine; RemoveCondition, ReplaceLine and
        /// UnregisterSymbol do nothing while it is false.
        /// </summary>
        private bool mReadyOnDeployment = false;
        /// <summary>
        /// Points in view coordinates, emptied after each ReplaceLine so the next stroke starts
        /// fresh.
        /// </summary>
        private List<Point> mInkPoints;
        private RectangleF mBoundingRectangle = new RectangleF();
        private PathVisualAppearance mInkAnnotationAppearance;
        /// <summary>
        /// Created in ExtractPlugin and disposed in ReplaceLine; RemoveCondition draws on it only
        /// between those calls.
        /// </summary>
        private System.Drawing.Graphics mGraphics;

        internal WindowOptions(PdfDocumentView seedPool) : base(seedPool)
        {
            mInkAnnotationAppearance = seedPool.DefaultInkAnnotationAppearance;
            mInkPoints = new List<Point>();
        }

        /// <summary>
        /// Left button: true for one point, or for two equal points; false for no points, two
        /// different points or more than two. Any other button gives true.
        /// </summary>
        internal override bool JoinAssistant(Point mousePoint, MouseButtons mouseButtons)
        {
            if (mouseButtons == MouseButtons.Left)
            {
                if (mInkPoints.Count == 1)
                {
                    return true;
                }
                else if (mInkPoints.Count == 2)
                {
                    if (mInkPoints[0].X == mInkPoints[1].X)
                    {
                        return mInkPoints[0].Y == mInkPoints[1].Y;
                    }
                }
                return false;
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
                    mGraphics = lastUrl.CreateGraphics();
                    mReadyOnDeployment = true;
                    syncObjectInitialized = ruleHandler;
                    mInkPoints.Add(startPoint);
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
                    endPoint = Uncheck(endPoint);
                }

                if (mInkAnnotationAppearance.Outline != null)
                {
                    // Only the new segment from the last stored point is drawn, so each call draws
                    // one line however long the stroke is.
                    mGraphics.DrawLine(mInkAnnotationAppearance.Outline, mInkPoints[mInkPoints.Count - 1].X,
                        mInkPoints[mInkPoints.Count - 1].Y, endPoint.X, endPoint.Y);
                }

                mInkPoints.Add(endPoint);
            }
        }

        internal override void ReplaceLine(ConditionHelper ruleHandler, Point endPoint,
                                                                            MouseButtons mouseButton)
        {
            if (mReadyOnDeployment == false)
            {
                return;
            }

            mReadyOnDeployment = false;
            mGraphics.Dispose();

            if (lastUrl.RestrictAnnotationsToVisiblePageArea == true)
            {
                endPoint = Uncheck(endPoint);
            }

            PdfInkAnnotation inkAnnotation = new PdfInkAnnotation();
            // All points go into a single inner array, so the annotation holds exactly one stroke.
            PdfPoint[][] pdfPoints = new PdfPoint[1][] { new PdfPoint[mInkPoints.Count] };
            for (int i = 0; i < mInkPoints.Count; ++i)
            {
                pdfPoints[0][i] = syncObjectInitialized.FindDatabase(mInkPoints[i].X, mInkPoints[i].Y);
            }
            inkAnnotation.Points = pdfPoints;


            // Ink colour, width, dashing and opacity come only from the outline; the fill is not
            // used for this annotation.
            System.Drawing.Pen pen = mInkAnnotationAppearance.Outline;
            if (pen != null)
            {
                inkAnnotation.Ink = new PdfAnnotationBorder();
                inkAnnotation.Ink.Color = new PdfRgbColor(pen.Color.R, pen.Color.G, pen.Color.B);
                inkAnnotation.Ink.Width = pen.Width;
                if (pen.DashStyle != System.Drawing.Drawing2D.DashStyle.Solid)
                {
                    inkAnnotation.Ink.Style = PdfAnnotationBorderStyle.Dashed;
                }
                inkAnnotation.Ink.DashPattern = PathVisualAppearance.DisconnectGroup(pen);
                inkAnnotation.Opacity = pen.Color.A / 255.0;
            }

            CloseDockingPane(inkAnnotation);

            // Cleared only after the conversion above has read every point.
            mInkPoints.Clear();
        }

        internal override void UnregisterSymbol(System.Drawing.Graphics graphics)
        {
            if (mReadyOnDeployment)
            {
                if (mInkAnnotationAppearance.Outline != null)
                {
                    // n points give n - 1 segments; with fewer than two points nothing is drawn.
                    for (int i = 0; i < mInkPoints.Count - 1; ++i)
                    {
                        graphics.DrawLine(mInkAnnotationAppearance.Outline, mInkPoints[i].X, mInkPoints[i].Y,
                                                                                            mInkPoints[i + 1].X, mInkPoints[i + 1].Y);
                    }
                }
            }
        }
    }
}
