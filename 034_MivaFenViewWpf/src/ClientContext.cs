namespace MivaFen.View.Wpf
{
    using MivaFen.Graphics;
    using MivaFen.Annotations;
    using System.Windows.Media;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Input;
    using System;

    internal class ClientContext : AssemblyCollection
    {
        private PdfAnnotationType annotationType;
        /// <summary>
        /// The preview shape's Points is the viewPoints collection itself, so every change to
        /// viewPoints redraws the preview.
        /// </summary>
        private System.Windows.Shapes.Polyline polyline;
        private PointCollection viewPoints;
        /// <summary>
        /// These are the page-space counterparts of committed clicks; the list never receives the
        /// tracking vertex, so it can differ in length from viewPoints.
        /// </summary>
        private List<Point> pagePoints;
        /// <summary>
        /// This is true while the last entry of viewPoints is the cursor-following vertex that
        /// CleanStore appended.
        /// </summary>
        private bool hasTrackingPoint;

        internal ClientContext(PdfDocumentView documentView, PdfAnnotationType annotationType)
        : base(documentView)
        {
            this.annotationType = annotationType;
            // All three annotation types take the view's default polyline appearance.
            this.optionsPosition = documentView.DefaultPolylineAnnotationAppearance;
            this.viewPoints = new PointCollection();
            this.pagePoints = new List<Point>();
            this.polyline = new System.Windows.Shapes.Polyline();
            this.polyline.Points = this.viewPoints;
            if (this.optionsPosition.Outline != null)
            {
                this.polyline.Stroke = this.optionsPosition.Outline.Brush;
                this.polyline.StrokeThickness = this.optionsPosition.Outline.Thickness;
                this.polyline.StrokeDashArray = this.optionsPosition.Outline.DashStyle.Dashes;
                this.polyline.StrokeDashOffset = this.optionsPosition.Outline.DashStyle.Offset;
            }
            this.polyline.Fill = this.optionsPosition.Fill;
            this.hasTrackingPoint = false;
        }

        internal override bool EnableDockingPane(Point point, MouseButton button)
        {
            return (button != MouseButton.Left);
        }

        internal override void BuildReference(StoreLayout pageLayout, Point viewPoint, Point pagePoint, MouseButton button)
        {
            // When managerInstance is already set, later presses are redirected to that page, so
            // every vertex of one annotation belongs to one page even if the user clicks over
            // another.
            if (pageLayout != this.managerInstance)
            {
                if (this.managerInstance != null)
                {
                    pageLayout = this.managerInstance;
                }
            }
            base.BuildReference(pageLayout, viewPoint, pagePoint, button);
            if (button == MouseButton.Left)
            {
                if (pageLayout != null)
                {
                    // Only the first press adds the preview and the start vertex; later vertices
                    // come from HideControl on release.
                    if (this.viewPoints.Count == 0)
                    {
                        this.OpenPlugin(this.polyline);
                        this.viewPoints.Add(viewPoint);
                        this.pagePoints.Add(pagePoint);
                    }
                }
            }
        }

        internal override void CleanStore(StoreLayout pageLayout, Point viewPoint, Point pagePoint, MouseButton button)
        {
            if (this.viewPoints.Count > 0)
            {
                // When annotations are restricted to the visible page area, the cursor is clamped
                // through HideResource; the position used is kept in dataCount.
                if (this.valuesMap.RestrictAnnotationsToVisiblePageArea)
                {
                    this.dataCount = this.HideResource(viewPoint);
                }
                else
                {
                    this.dataCount = viewPoint;
                }
                // The first move after a release appends a tracking vertex, and later moves
                // overwrite it in place, so the preview shows a rubber-band segment to the cursor.
                if (this.hasTrackingPoint)
                {
                    this.viewPoints[this.viewPoints.Count - 1] = this.dataCount;
                }
                else
                {
                    this.viewPoints.Add(this.dataCount);
                    this.hasTrackingPoint = true;
                }
            }
        }

        internal override void HideControl(StoreLayout pageLayout, Point viewPoint, Point pagePoint, MouseButton button)
        {
            // Clearing the flag leaves the current last view vertex in place, so the next move
            // appends a new tracking vertex instead of overwriting it.
            this.hasTrackingPoint = false;
            if (this.viewPoints.Count != 0)
            {
                if (this.valuesMap.RestrictAnnotationsToVisiblePageArea)
                {
                    this.dataCount = this.HideResource(viewPoint);
                    // The page point is clamped with DetachConfig only in the restricted branch;
                    // otherwise the raw pagePoint argument is stored.
                    pagePoint = this.DetachConfig(pagePoint);
                }
                else
                {
                    this.dataCount = viewPoint;
                }
                this.viewPoints.Add(this.dataCount);
                this.pagePoints.Add(pagePoint);
                // If the released point lies within the stroke thickness of the first vertex, the
                // closing vertex is removed from the preview only; pagePoints keeps it.
                if (this.IsPathClosed())
                {
                    this.viewPoints.RemoveAt(this.viewPoints.Count - 1);
                }
            }
        }

        internal override void DisableXmlFile(StoreLayout pageLayout, Point viewPoint, Point pagePoint, MouseButton button)
        {
            if (this.viewPoints.Count > 0)
            {
                PdfPolylineAnnotation polylineAnnotation = null;
                // The polygon classes are assigned to a PdfPolylineAnnotation variable, so they
                // derive from it and share the same Points, colour and border members.
                switch (this.annotationType)
                {
                    case PdfAnnotationType.PdfPolylineAnnotationType:
                        polylineAnnotation = new PdfPolylineAnnotation();
                        break;

                    case PdfAnnotationType.PdfPolygonAnnotationType:
                        polylineAnnotation = new PdfPolygonAnnotation();
                        break;

                    case PdfAnnotationType.PdfCloudPolygonAnnotationType:
                        polylineAnnotation = new PdfCloudPolygonAnnotation();
                        break;
                }
                // For polygon types, a last vertex that lands on the first is dropped from both
                // lists, since a polygon closes on its own; polylines keep it.
                if ((this.annotationType != PdfAnnotationType.PdfPolylineAnnotationType) && this.IsPathClosed())
                {
                    this.viewPoints.RemoveAt(this.viewPoints.Count - 1);
                    this.pagePoints.RemoveAt(this.pagePoints.Count - 1);
                }
                this.NormalizeOrientation();
                polylineAnnotation.Points = this.ToPdfPoints(this.pagePoints);
                // The preview is removed and both lists are cleared before colours are applied, so
                // the next press starts a new shape.
                this.Select(this.polyline);
                this.viewPoints.Clear();
                this.pagePoints.Clear();
                double opacity;
                // Both colour calls write the same out variable, so the opacity applied is the one
                // from DeployContext, and only when a border results.
                polylineAnnotation.InteriorColor = base.AllocatePackage(this.optionsPosition, out opacity);
                polylineAnnotation.Border = base.DeployContext(this.optionsPosition, out opacity);
                if (polylineAnnotation.Border != null)
                {
                    polylineAnnotation.Opacity = opacity;
                }
                base.FreeClient(polylineAnnotation);
            }
            // Clearing managerInstance ends the page redirection set up by the first press,
            // whether or not an annotation was made.
            this.managerInstance = null;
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

        /// <summary>
        /// Compares the straight-line distance between the first and last view vertices with the
        /// outline thickness, or with 2 when there is no outline. For example, with thickness 3,
        /// first (10,10) and last (12,11), the distance is about 2.24, which is less than 3, so the
        /// path counts as closed. The caller must ensure at least one point exists.
        /// </summary>
        private bool IsPathClosed()
        {
            Point firstPoint = this.viewPoints[0];
            Point lastPoint = this.viewPoints[this.viewPoints.Count - 1];
            double distance = Math.Sqrt((Math.Pow((lastPoint.X - firstPoint.X), 2.0) + Math.Pow((lastPoint.Y - firstPoint.Y), 2.0)));
            double thickness;
            if (this.optionsPosition.Outline != null)
            {
                thickness = this.optionsPosition.Outline.Thickness;
            }
            else
            {
                thickness = 2.0;
            }
            return (distance < thickness);
        }

        /// <summary>
        /// Sums (x - prevX) * (y + prevY) over every edge, including the wrap-around edge from the
        /// last point to the first, and reverses the list when the sum is positive, so every
        /// annotation gets the same winding. For example, (0,0), (1,0), (1,1) gives -1 + 0 + 0 =
        /// -1, so the list is kept.
        /// </summary>
        private void NormalizeOrientation()
        {
            double area = 0.0;
            for (int i = 0; i < this.pagePoints.Count; i++)
            {
                Point previous;
                if (i == 0)
                {
                    previous = this.pagePoints[this.pagePoints.Count - 1];
                }
                else
                {
                    previous = this.pagePoints[i - 1];
                }
                area += (this.pagePoints[i].X - previous.X) * (this.pagePoints[i].Y + previous.Y);
            }
            if (area > 0.0)
            {
                this.pagePoints.Reverse();
            }
        }
    }
}
