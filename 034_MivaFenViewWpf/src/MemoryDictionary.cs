/*
 * Lays out an editing element over a line annotation on a Canvas and keeps it sized around the
 * line as either end is dragged. ToggleBuilder maps the annotation's endpoints into element-local
 * coordinates, records the margins between the line's bounding box and the element edges, and
 * derives canvas-absolute copies. PrintMenuItem and RegisterAction move one absolute endpoint.
 * HideMemory then rebuilds the local points, and CleanDeployment repositions and resizes the
 * element so those margins stay fixed.
 */
using MivaFen.Graphics;
using MivaFen.View.Annotations;
using Point = System.Windows.Point;
using Rect = System.Windows.Rect;

namespace MivaFen.View.Wpf
{
    internal class MemoryDictionary : WindowEditor
    {
        /// <summary>
        /// Element-local endpoints; the absolute pair below is the same points plus the element's
        /// Canvas.Left and Canvas.Top.
        /// </summary>
        private Point startPoint;
        private Point endPoint;
        private Point absoluteStartPoint;
        private Point absoluteEndPoint;
        /// <summary>
        /// Gaps between the line's bounding box and each element edge, set only by ToggleBuilder
        /// and left unchanged while an end is dragged.
        /// </summary>
        private double left;
        private double right;
        private double top;
        private double bottom;

        internal MemoryDictionary(FileStream parent) : base(parent)
        {
        }

        internal Point UncheckGroup { get { return this.startPoint; } }
        internal Point ClearProject { get { return this.endPoint; } }
        internal Point DisconnectStub { get { return this.absoluteStartPoint; } }
        internal Point IncreaseProcess { get { return this.absoluteEndPoint; } }

        /// <summary>
        /// Scales a point from the annotation's visual rectangle into bounds: with bounds 100x50
        /// and a rectangle at (10,20) sized 200x100, point (110,70) maps to (50,25).
        /// </summary>
        private Point GetPoint(PdfVisualLineAnnotation va, PdfPoint point, System.Windows.Rect bounds)
        {
            PdfVisualRectangle rect = va.VisualRectangle;
            double x = bounds.Width * (point.X - rect.Left) / rect.Width;
            double y = bounds.Height * (point.Y - rect.Top) / rect.Height;

            return new Point(x, y);
        }

        internal void ToggleBuilder()
        {
            PdfVisualLineAnnotation pdfVisualLine = (this.reasonCount as FileStream).PrintBitmap as PdfVisualLineAnnotation;

            Rect bounds = new Rect(0, 0, this.Width, this.Height);

            this.startPoint = GetPoint(pdfVisualLine, pdfVisualLine.StartPoint, bounds);
            this.endPoint = GetPoint(pdfVisualLine, pdfVisualLine.EndPoint, bounds);

            // Example: points (10,5) and (80,40) in a 100x50 element give left 10, top 5, right 20
            // and bottom 10.
            this.left = System.Math.Min(this.startPoint.X, this.endPoint.X);
            this.top = System.Math.Min(this.startPoint.Y, this.endPoint.Y);
            this.right = this.Width - System.Math.Max(this.startPoint.X, this.endPoint.X);
            this.bottom = this.Height - System.Math.Max(this.startPoint.Y, this.endPoint.Y);

            double left = System.Windows.Controls.Canvas.GetLeft(this);
            double top = System.Windows.Controls.Canvas.GetTop(this);

            this.absoluteStartPoint = new Point(this.startPoint.X + left, this.startPoint.Y + top);
            this.absoluteEndPoint = new Point(this.endPoint.X + left, this.endPoint.Y + top);
        }

        protected override void InsertToolbox()
        {
            ToggleBuilder();
        }

        internal void SortMethod()
        {
        }

        internal void LoadXmlFile()
        {
            // Refreshes only the absolute points from the current canvas position, leaving the
            // local points and margins untouched.
            double left = System.Windows.Controls.Canvas.GetLeft(this);
            double top = System.Windows.Controls.Canvas.GetTop(this);

            this.absoluteStartPoint = new Point(this.startPoint.X + left, this.startPoint.Y + top);
            this.absoluteEndPoint = new Point(this.endPoint.X + left, this.endPoint.Y + top);
        }

        internal void PrintMenuItem(double dx, double dy)
        {
            // Only the start end moves by the drag delta; the absolute end point keeps its canvas
            // position.
            this.absoluteStartPoint.X = this.absoluteStartPoint.X + dx;
            this.absoluteStartPoint.Y = this.absoluteStartPoint.Y + dy;

            HideMemory();

            CleanDeployment();
        }

        internal void RegisterAction(double dx, double dy)
        {
            // Mirror of PrintMenuItem for the end point; the absolute start point stays fixed.
            this.absoluteEndPoint.X = this.absoluteEndPoint.X + dx;
            this.absoluteEndPoint.Y = this.absoluteEndPoint.Y + dy;

            HideMemory();

            CleanDeployment();
        }

        private void HideMemory()
        {
            // The line's new top-left corner on the canvas; subtracting it and adding the left/top
            // margins puts the line at (left, top) locally. Example: absolute start (50,60), end
            // (20,90), left 10, top 5 give start (40,5) and end (10,35).
            double minX = System.Math.Min(this.absoluteStartPoint.X, this.absoluteEndPoint.X);
            double minY = System.Math.Min(this.absoluteStartPoint.Y, this.absoluteEndPoint.Y);

            this.startPoint.X = this.left + this.absoluteStartPoint.X - minX;
            this.startPoint.Y = this.top + this.absoluteStartPoint.Y - minY;
            this.endPoint.X = this.left + this.absoluteEndPoint.X - minX;
            this.endPoint.Y = this.top + this.absoluteEndPoint.Y - minY;
        }


        private void CleanDeployment()
        {
            // Continuing the example with right 20 and bottom 10: Canvas.Left becomes 20-10=10,
            // Canvas.Top 60-5=55, Width 10+30+20=60 and Height 5+30+10=45.
            System.Windows.Controls.Canvas.SetLeft(this, System.Math.Min(this.absoluteStartPoint.X, this.absoluteEndPoint.X) - this.left);
            System.Windows.Controls.Canvas.SetTop(this, System.Math.Min(this.absoluteStartPoint.Y, this.absoluteEndPoint.Y) - this.top);

            this.Width = (this.left + System.Math.Abs(this.absoluteEndPoint.X - this.absoluteStartPoint.X) + this.right);
            this.Height = (this.top + System.Math.Abs(this.absoluteEndPoint.Y - this.absoluteStartPoint.Y) + this.bottom);
        }
    }
}
