/*
 * Draws a connector between two points as one WPF Path hosted in a Thumb: a filled band around the
 * segment, plus the segment itself as a stroked line. The owner stores the endpoints with
 * SetPoints, and each arrange pass rebuilds the geometry from them. The band is sized from zoom,
 * DPI and line width read through the FileAttribute. The Path is the sole visual child. A
 * left-button release with Ctrl held hides the interaction context, except the first release of a
 * connector created with IsStart true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
    internal class PathConnector : Thumb
    {
        protected override int VisualChildrenCount
        {
            get { return VisualCollection.Count; }
        }

        internal PathConnector(FileAttribute path, PathVisualAppearance appearance, bool IsStart)
        {
            VisualCollection = new VisualCollection(this);
            VisualPath = new Path();
            // Stroke settings are copied only when an outline exists; otherwise the Path keeps no
            // stroke.
            VisualPath.Fill = appearance.Fill;
            if (appearance.Outline != null)
            {
                VisualPath.Stroke = appearance.Outline.Brush;
                VisualPath.StrokeThickness = appearance.Outline.Thickness;
                VisualPath.StrokeDashArray = appearance.Outline.DashStyle.Dashes;
            }

            int index = VisualCollection.Add(VisualPath);

            mPath = path;
            // True makes OnMouseLeftButtonUp skip the first left-button release.
            mIsDragging = IsStart;
        }

        /// <summary>
        /// Only stores the endpoints; the shape changes on the next arrange pass.
        /// </summary>
        internal void SetPoints(Point startPoint, Point endPoint)
        {
            mStartPoint = startPoint;
            mEndPoint = endPoint;
        }

        /// <summary>
        /// Returns the corners of a band of width length centred on the segment. The two corners on
        /// the minus side come first, then the plus-side corners in reverse, so the outline does
        /// not cross itself. Example: start (10,0), end (10,20), length 6 gives (7,0), (7,20),
        /// (13,20), (13,0).
        /// </summary>
        private Point[] CalculatePoints(Point startPoint, Point endPoint, double length)
        {
            Point p1, p2, p3, p4;
            p1 = new Point();
            p2 = new Point();
            p3 = new Point();
            p4 = new Point();

            if (startPoint.X == endPoint.X)
            {
                p1.X = startPoint.X - length / 2;
                p1.Y = startPoint.Y;

                p4.X = startPoint.X + length / 2;
                p4.Y = startPoint.Y;

                p2.X = endPoint.X - length / 2;
                p2.Y = endPoint.Y;

                p3.X = endPoint.X + length / 2;
                p3.Y = endPoint.Y;
            }
            else if (startPoint.Y == endPoint.Y)
            {
                p1.Y = startPoint.Y - length / 2;
                p1.X = startPoint.X;

                p4.Y = startPoint.Y + length / 2;
                p4.X = startPoint.X;

                p2.Y = endPoint.Y - length / 2;
                p2.X = endPoint.X;

                p3.Y = endPoint.Y + length / 2;
                p3.X = endPoint.X;
            }
            else
            {
                // The equal-X and equal-Y cases are taken first, since equal Y would divide by
                // zero here. k is the slope of the perpendicular and (halfX, halfY) has length
                // length/2: start (0,0), end (4,4), length 2 give k = -1, halfX ≈ 0.707, halfY ≈
                // -0.707.
                double k = (double)(startPoint.X - endPoint.X) / (double)(endPoint.Y - startPoint.Y);
                double halfX = (double)(length / Math.Sqrt(1.0 + k * k) * 0.5);
                double halfY = (double)(k * halfX);

                p1.X = startPoint.X - halfX;
                p1.Y = startPoint.Y - halfY;

                p4.X = startPoint.X + halfX;
                p4.Y = startPoint.Y + halfY;

                p2.X = endPoint.X - halfX;
                p2.Y = endPoint.Y - halfY;

                p3.X = endPoint.X + halfX;
                p3.Y = endPoint.Y + halfY;
            }

            return new Point[] { p1, p2, p3, p4 };
        }

        protected override Visual GetVisualChild(int index)
        {
            return VisualCollection[index];
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            PdfVisualLineAnnotation annotation = (mPath.SaveView as PdfVisualListManager).ResourceBitmap as PdfVisualLineAnnotation;
            double lineWidth = 0;
            if (annotation.Line != null)
            {
                // Zoom percent and ActiveDpi/72 scale the width, then 4 is added: zoom 100, width
                // 2, dpi 96 give 2 × 96 / 72 + 4 ≈ 6.67. With no Line the width stays 0 and the
                // band collapses onto the segment.
                lineWidth = mPath.SaveView.CloseSymbol.Zoom / 100.0 * annotation.Line.Width * mPath.SaveView.CloseSymbol.ActiveDpi / 72.0 + 4;
            }

            PathGeometry pathGeometry = new PathGeometry();
            Point[] points = CalculatePoints(mStartPoint, mEndPoint, lineWidth);
            PathFigure pathFigure1 = new PathFigure();
            pathFigure1.IsFilled = true;
            pathFigure1.IsClosed = true;
            pathFigure1.StartPoint = points[0];
            // Band edges are unstroked, so only its fill shows.
            pathFigure1.Segments.Add(new LineSegment(points[1], false));
            pathFigure1.Segments.Add(new LineSegment(points[2], false));
            pathFigure1.Segments.Add(new LineSegment(points[3], false));
            pathGeometry.Figures.Add(pathFigure1);

            PathFigure pathFigure2 = new PathFigure();
            pathFigure2.StartPoint = mStartPoint;
            pathFigure2.Segments.Add(new LineSegment(mEndPoint, true));
            pathGeometry.Figures.Add(pathFigure2);

            VisualPath.Data = pathGeometry;

            return base.ArrangeOverride(finalSize);
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);

            // Consumes the release ending the initial drag; later releases reach the Ctrl check.
            if (mIsDragging)
            {
                mIsDragging = false;
                return;
            }

            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                DocumentViewHost viewer = mPath.SaveView as DocumentViewHost;
                (viewer.CloseSymbol.ActiveInteractionHandler as InteractionManager).HideContext(viewer, false);
                e.Handled = true;
            }
        }

        private FileAttribute mPath;
        private bool mIsDragging;
        private Point mStartPoint;
        private Point mEndPoint;

        private Path mVisualPath;
        private Path VisualPath { set { mVisualPath = value; } get { return mVisualPath; } }

        protected VisualCollection mVisuals;
        private VisualCollection VisualCollection { set { mVisuals = value; } get { return mVisuals; } }
    }
}
