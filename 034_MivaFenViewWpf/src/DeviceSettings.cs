namespace MivaFen.View.Wpf
{
    using MivaFen.Graphics;
    using MivaFen.Annotations;
    using System.Windows.Media;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Input;

    internal class DeviceSettings : AssemblyCollection
    {
        private System.Windows.Shapes.Polyline inkPolyline;
        private PointCollection viewPoints;
        private List<Point> pagePoints;
        /// <summary>
        /// This is set by a left press on a page and cleared on release; moves and releases outside
        /// a stroke add nothing.
        /// </summary>
        private bool isDrawing;

        internal DeviceSettings(PdfDocumentView documentView)
        : base(documentView)
        {
            this.optionsPosition = documentView.DefaultInkAnnotationAppearance;
            this.viewPoints = new PointCollection();
            this.pagePoints = new List<Point>();
            this.inkPolyline = new System.Windows.Shapes.Polyline();
            this.inkPolyline.Points = this.viewPoints;
            if (this.optionsPosition.Outline != null)
            {
                this.inkPolyline.Stroke = this.optionsPosition.Outline.Brush;
                this.inkPolyline.StrokeThickness = this.optionsPosition.Outline.Thickness;
                this.inkPolyline.StrokeDashArray = this.optionsPosition.Outline.DashStyle.Dashes;
                this.inkPolyline.StrokeDashOffset = this.optionsPosition.Outline.DashStyle.Offset;
            }
        }

        /// <summary>
        /// When parentSession and dataCount differ, the result is false only for the left button;
        /// when they are equal, it is true for every button.
        /// </summary>
        internal override bool EnableDockingPane(Point point, MouseButton button)
        {
            if ((this.parentSession.X != this.dataCount.X) || (this.parentSession.Y != this.dataCount.Y))
            {
                return (button != MouseButton.Left);
            }
            return true;
        }

        internal override void BuildReference(StoreLayout pageLayout, Point viewPoint, Point pagePoint, MouseButton button)
        {
            base.BuildReference(pageLayout, viewPoint, pagePoint, button);
            if (button == MouseButton.Left)
            {
                if (pageLayout != null)
                {
                    this.isDrawing = true;
                    this.OpenPlugin(this.inkPolyline);
                    this.viewPoints.Add(viewPoint);
                    this.pagePoints.Add(pagePoint);
                }
            }
        }

        internal override void CleanStore(StoreLayout pageLayout, Point viewPoint, Point pagePoint, MouseButton button)
        {
            // The base runs first, and the view vertex appended below is read from dataCount after
            // it returns.
            base.CleanStore(pageLayout, viewPoint, pagePoint, button);
            if (this.isDrawing)
            {
                // In the unrestricted case dataCount is not set here, so the appended view point
                // is whatever dataCount holds after the base call, and the page point is the raw
                // argument.
                if (this.valuesMap.RestrictAnnotationsToVisiblePageArea)
                {
                    this.dataCount = this.HideResource(viewPoint);
                    pagePoint = this.DetachConfig(pagePoint);
                }
                this.viewPoints.Add(this.dataCount);
                this.pagePoints.Add(pagePoint);
            }
        }

        internal override void HideControl(StoreLayout pageLayout, Point viewPoint, Point pagePoint, MouseButton button)
        {
            base.HideControl(pageLayout, viewPoint, pagePoint, button);
            if (this.isDrawing)
            {
                this.isDrawing = false;
                if (this.valuesMap.RestrictAnnotationsToVisiblePageArea)
                {
                    this.dataCount = this.HideResource(viewPoint);
                    pagePoint = this.DetachConfig(pagePoint);
                }
                this.viewPoints.Add(this.dataCount);
                this.pagePoints.Add(pagePoint);
                // Each annotation holds one stroke: the outer array has a single inner array with
                // every page point in order. For example, a press, two moves and a release give
                // four points.
                PdfPoint[][] inkPoints = new PdfPoint[][] { this.ToPdfPoints(this.pagePoints) };
                this.Select(this.inkPolyline);
                // The lists are cleared only after their points are copied into the array, so the
                // next press starts a fresh stroke.
                this.viewPoints.Clear();
                this.pagePoints.Clear();
                PdfInkAnnotation ink = new PdfInkAnnotation();
                ink.Points = inkPoints;
                double opacity;
                // Ink colour and opacity come from the outline through DeployContext, and the
                // opacity is applied only when a pen results.
                ink.Ink = this.DeployContext(this.optionsPosition, out opacity);
                if (ink.Ink != null)
                {
                    ink.Opacity = opacity;
                }
                this.FreeClient(ink);
            }
        }

        /// <summary>
        /// Converts each page point through the base's SortDockingPane, keeping order and count.
        /// </summary>
        private PdfPoint[] ToPdfPoints(List<Point> points)
        {
            PdfPoint[] pointArray = new PdfPoint[points.Count];
            for (int i = 0; i < points.Count; i++)
            {
                pointArray[i] = this.SortDockingPane(points[i].X, points[i].Y);
            }
            return pointArray;
        }
    }
}
