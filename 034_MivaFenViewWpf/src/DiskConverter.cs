/*
 * Keeps a line annotation's on-canvas control fitted around the line's two ends. BeginUpdateLayout
 * maps the ends from the annotation's visual rectangle into control-local pixels. It also records
 * the padding to each control edge and adds the canvas position to get absolute ends.
 * ResizeCompleted and MouseEvent each shift one absolute end by a delta. EndLayout then re-derives
 * the local ends, and ResizeLayout moves and resizes the control so the same padding surrounds the
 * line's new bounding box.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Linq;
using System.Windows.Ink;
using MivaFen.View.Annotations;
using MivaFen.View.Forms;
using MivaFen.Core.Actions;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;

namespace MivaFen.View.Wpf {
    internal class DiskConverter : ComponentDesigner {
        private Point startPoint;
        private Point endPoint;
        /// <summary>
        /// Line ends in canvas coordinates: the local ends plus Canvas.Left and Canvas.Top.
        /// </summary>
        private Point visualStartPoint;
        private Point visualEndPoint;
        /// <summary>
        /// startPointOffset is the left padding between the line's bounding box and the control
        /// edge, endPointOffset the top, startOffset the right and endOffset the bottom; all are
        /// set in BeginUpdateLayout and kept unchanged while ends are dragged.
        /// </summary>
        private double startPointOffset;
        private double startOffset;
        private double endPointOffset;
        private double endOffset;

        internal DiskConverter(DeviceSerializer visual)
            : base(visual) {
        }

        internal Point DisplayStartPoint {
            get {
                return startPoint;
            }
        }

        internal Point DisplayEndPoint {
            get {
                return endPoint;
            }
        }

        internal Point VisualStartPoint {
            get {
                return visualStartPoint;
            }
        }

        internal Point VisualEndPoint {
            get {
                return visualEndPoint;
            }
        }

        /// <summary>
        /// Scales a point linearly from the annotation's visual rectangle onto rect; e.g. Left 100,
        /// Width 200, rect.Width 400 and X 150 give 400 * 50 / 200 = 100.
        /// </summary>
        private Point ToScreenRect(PdfVisualLineAnnotation lineAnnotation, PdfPoint point, Rect rect) {
            PdfVisualRectangle visualRect = lineAnnotation.VisualRectangle;
            double screenX = rect.Width * (point.X - visualRect.Left) / visualRect.Width;
            double screenY = rect.Height * (point.Y - visualRect.Top) / visualRect.Height;
            return new Point(screenX, screenY);
        }

        internal void BeginUpdateLayout() {
            PdfVisualLineAnnotation lineAnnotation = (categoryLength as DeviceSerializer).Annotation as PdfVisualLineAnnotation;
            Rect rect = new Rect(0, 0, this.Width, this.Height);
            startPoint = ToScreenRect(lineAnnotation, lineAnnotation.StartPoint, rect);
            endPoint = ToScreenRect(lineAnnotation, lineAnnotation.EndPoint, rect);
            startPointOffset = Math.Min(startPoint.X, endPoint.X);
            endPointOffset = Math.Min(startPoint.Y, endPoint.Y);
            startOffset = this.Width - Math.Max(startPoint.X, endPoint.X);
            endOffset = this.Height - Math.Max(startPoint.Y, endPoint.Y);

            double startX = Canvas.GetLeft(this);
            double startY = Canvas.GetTop(this);

            visualStartPoint = new Point(startPoint.X + startX, startPoint.Y + startY);
            visualEndPoint = new Point(endPoint.X + startX, endPoint.Y + startY);
        }

        protected override void TestContext() {
            BeginUpdateLayout();
        }

        internal void ReleaseDrag() {
        }

        /// <summary>
        /// Rebuilds the absolute ends from the local ends and the current canvas position, so
        /// deltas applied later start from where the control sits now.
        /// </summary>
        internal void ResizeStart() {
            double startX = Canvas.GetLeft(this);
            double startY = Canvas.GetTop(this);

            visualStartPoint = new Point(startPoint.X + startX, startPoint.Y + startY);
            visualEndPoint = new Point(endPoint.X + startX, endPoint.Y + startY);
        }

        internal void ResizeCompleted(double hChange, double vChange) {
            visualStartPoint.X = visualStartPoint.X + hChange;
            visualStartPoint.Y = visualStartPoint.Y + vChange;
            EndLayout();
            ResizeLayout();
        }

        internal void MouseEvent(double hChange, double vChange) {
            visualEndPoint.X = visualEndPoint.X + hChange;
            visualEndPoint.Y = visualEndPoint.Y + vChange;
            EndLayout();
            ResizeLayout();
        }

        /// <summary>
        /// Re-derives local ends from absolute ends, putting the smaller absolute coordinate at the
        /// left or top padding; with padding 5, start (100,50) and end (40,80), the local start
        /// becomes (65,5) and the local end (5,35).
        /// </summary>
        private void EndLayout() {
            double newVisualX = Math.Min(visualStartPoint.X, visualEndPoint.X);
            double newVisualY = Math.Min(visualStartPoint.Y, visualEndPoint.Y);
            startPoint.X = startPointOffset + visualStartPoint.X - newVisualX;
            startPoint.Y = endPointOffset + visualStartPoint.Y - newVisualY;
            endPoint.X = startPointOffset + visualEndPoint.X - newVisualX;
            endPoint.Y = endPointOffset + visualEndPoint.Y - newVisualY;
        }

        /// <summary>
        /// Places the control so that local ends plus its canvas position equal the absolute ends;
        /// continuing the EndLayout example with right padding 5 gives Left = 40 - 5 = 35, Top =
        /// 45, Width = 5 + 60 + 5 = 70, and 35 + 65 = 100.
        /// </summary>
        private void ResizeLayout() {
            Canvas.SetLeft(this, Math.Min(visualStartPoint.X, visualEndPoint.X) - startPointOffset);
            Canvas.SetTop(this, Math.Min(visualStartPoint.Y, visualEndPoint.Y) - endPointOffset);
            this.Width = startPointOffset + Math.Abs(visualEndPoint.X - visualStartPoint.X) + startOffset;
            this.Height = endPointOffset + Math.Abs(visualEndPoint.Y - visualStartPoint.Y) + endOffset;
        }
    }
}
