/*
 * Wraps a line annotation with line-specific hit testing. JoinTeltanex tests a Rectangle against
 * the line, DetachImage narrows the base hit test to points near the segment, and each endpoint
 * gets a 12-pixel handle square. DeployOutline and UnregisterStore both call ProcessFile to find
 * which handle a point is on, and OrderDevice draws the handles through the view's first resize
 * adorner. Annotation coordinates are converted through syncObjectInstance, with OpenView and
 * CopyForm added to each converted point.
 */
using System;
using System.Drawing;
using MivaFen.View.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
    internal class PackageLoader : AssistantToken
    {
        internal PackageLoader(PdfVisualLineAnnotation annotation, PathTable layer)
            : base(annotation, layer)
        {
        }

        protected override int TestPage()
        {
            if (!this.pathPosition.Annotation.Locked)
                return 255;
            return 0;
        }

        /// <summary>
        /// Rejects when both endpoints lie beyond the same edge, then checks where the infinite
        /// line crosses each edge, widening edges by half the line width times 1.41. Example: line
        /// (0,0)-(10,10), width 2, box left 4, top 2, right 6, bottom 3: k = 1, extent 1.41, the
        /// left-edge crossing y = 4 lies in (0.59, 4.41), so true.
        /// </summary>
        internal override bool JoinTeltanex(Rectangle rectangle)
        {
            PdfVisualRectangle boundingRectangle = syncObjectInstance.NavigatePath(rectangle);

            double boundingLeft = boundingRectangle.Left;
            double boundingTop = boundingRectangle.Top;
            double boundingRight = boundingRectangle.Left + boundingRectangle.Width;
            double boundingBottom = boundingRectangle.Top + boundingRectangle.Height;

            PdfPoint startPoint = ((PdfVisualLineAnnotation)this.pathPosition).StartPoint;
            PdfPoint endPoint = ((PdfVisualLineAnnotation)this.pathPosition).EndPoint;

            // Each rejection uses <= or >=, so a segment lying exactly on an edge line counts as
            // outside.
            if (startPoint.X <= boundingLeft && endPoint.X <= boundingLeft)
                return false;

            if (startPoint.Y <= boundingTop && endPoint.Y <= boundingTop)
                return false;

            if (startPoint.X >= boundingRight && endPoint.X >= boundingRight)
                return false;

            if (startPoint.Y >= boundingBottom && endPoint.Y >= boundingBottom)
                return false;

            if (Math.Abs(endPoint.X - startPoint.X) > 0.00001)
            {
                double k = (endPoint.Y - startPoint.Y) / (endPoint.X - startPoint.X);

                double extent = (((PdfVisualLineAnnotation)this.pathPosition).Line.Width / 2 * 1.41);

                // When k is 0, the top and bottom divisions give infinity or NaN and their
                // comparisons fail, so horizontal lines are decided by the left and right tests.
                double tmp = k * (boundingLeft - startPoint.X) + startPoint.Y;
                if (tmp > boundingTop - extent && tmp < boundingBottom + extent)
                    return true;

                tmp = k * (boundingRight - startPoint.X) + startPoint.Y;
                if (tmp > boundingTop - extent && tmp < boundingBottom + extent)
                    return true;

                tmp = (boundingTop - startPoint.Y) / k + startPoint.X;
                if (tmp > boundingLeft - extent && tmp < boundingRight + extent)
                    return true;

                tmp = (boundingBottom - startPoint.Y) / k + startPoint.X;
                if (tmp > boundingLeft - extent && tmp < boundingRight + extent)
                    return true;

                return false;
            }

            // Near-vertical segment: passing the four rejections means its X is within the
            // rectangle and its Y span overlaps it.
            return true;
        }

        /// <summary>
        /// Only points already accepted by the base hit test are checked further, against the
        /// segment itself.
        /// </summary>
        internal override bool DetachImage(int xClient, int column)
        {
            bool result = base.DetachImage(xClient, column);

            if (result)
            {
                PdfPoint sitePoint = syncObjectInstance.SplitPane(xClient, column);

                PdfPoint startPoint = ((PdfVisualLineAnnotation)this.pathPosition).StartPoint;
                PdfPoint endPoint = ((PdfVisualLineAnnotation)this.pathPosition).EndPoint;

                double width = ((PdfVisualLineAnnotation)this.pathPosition).Line.Width;

                // Orders endpoints so startPoint has the smaller X, letting the span tests use
                // startPoint.X and endPoint.X as minimum and maximum.
                if (startPoint.X > endPoint.X)
                {
                    double tmp = startPoint.X;
                    startPoint.X = endPoint.X;
                    endPoint.X = tmp;

                    tmp = startPoint.Y;
                    startPoint.Y = endPoint.Y;
                    endPoint.Y = tmp;
                }

                // Segments within 1 unit of horizontal or vertical have a flat bounding box, so
                // only their long span is tested; other points must fall inside the full box.
                bool flagY = Math.Abs(startPoint.Y - endPoint.Y) < 1.0;
                bool flagX = Math.Abs(startPoint.X - endPoint.X) < 1.0;

                if ((flagY && (sitePoint.X >= startPoint.X && sitePoint.X <= endPoint.X)) ||
                    (flagX && (sitePoint.Y >= Math.Min(startPoint.Y,endPoint.Y) && sitePoint.Y <= Math.Max(startPoint.Y, endPoint.Y))) ||
                    (sitePoint.X >= startPoint.X && sitePoint.X <= endPoint.X && sitePoint.Y >= Math.Min(startPoint.Y, endPoint.Y) &&
                                    sitePoint.Y <= Math.Max(startPoint.Y, endPoint.Y)))
                {
                    if (Math.Abs(endPoint.X - startPoint.X) > 0.00001)
                    {
                        double k = (startPoint.Y - endPoint.Y) / (double)(startPoint.X - endPoint.X);
                        double b = startPoint.Y - k * startPoint.X;

                        // Perpendicular distance to y = kx + b must be at most width + 2;
                        // near-vertical segments use horizontal distance instead. Example: segment
                        // (0,0)-(10,0), width 1, point (5,2.5): k = 0, distance 2.5 <= 3, so true.
                        result = (Math.Abs(k * sitePoint.X - sitePoint.Y + b) / Math.Sqrt(k * k + 1)) <= (width + 2);
                    }
                    else
                        result = Math.Abs(sitePoint.X - startPoint.X) <= width + 2;
                }
                else    
                    result = false;
            }

            return result;
        }

        /// <summary>
        /// Rectangle.Contains excludes the right and bottom edges, so the hit range is -6 to +5
        /// pixels around the converted point on each axis.
        /// </summary>
        private bool ProcessFile(int xClient, int column, PdfPoint viewPoint)
        {
            Point point = syncObjectInstance.IncreaseLine(viewPoint.X, viewPoint.Y);

            Rectangle rectangle = new Rectangle(syncObjectInstance.OpenView + point.X - 6, syncObjectInstance.CopyForm + point.Y - 6, 12, 12);

            return rectangle.Contains(xClient, column);
        }

        /// <summary>
        /// The start point is checked first; a point near neither endpoint yields Inside.
        /// </summary>
        internal override VectorTree DeployOutline(int xClient, int column, Rectangle viewRect)
        {
            if (ProcessFile(xClient, column, ((PdfVisualLineAnnotation)this.pathPosition).StartPoint) ||
                ProcessFile(xClient, column, ((PdfVisualLineAnnotation)this.pathPosition).EndPoint))
                return VectorTree.Handle;

            return VectorTree.Inside;
        }

        internal override FunctionTable UnregisterStore(object nextWrapper)
        {
            Point p = (Point)nextWrapper;

            // Index 0 means the start handle was hit; 1 is used for every other point, not only
            // end-handle hits.
            int nodeIndex = ProcessFile(p.X, p.Y, ((PdfVisualLineAnnotation)this.pathPosition).StartPoint) ? 0 : 1;

            TemplateStream container = new TemplateStream(this.currentAddress as PdfDocumentView, this);

            PdfPoint sp = ((PdfVisualLineAnnotation)this.pathPosition).StartPoint;
            PdfPoint ep = ((PdfVisualLineAnnotation)this.pathPosition).EndPoint;

            // OrderPackage yields float coordinates, unlike the integer IncreaseLine used for hit
            // tests, and the same offsets are added.
            PointF startBasePoint = syncObjectInstance.OrderPackage(sp.X, sp.Y);
            startBasePoint.X += syncObjectInstance.OpenView;
            startBasePoint.Y += syncObjectInstance.CopyForm;

            PointF endBasePoint = syncObjectInstance.OrderPackage(ep.X, ep.Y);
            endBasePoint.X += syncObjectInstance.OpenView;
            endBasePoint.Y += syncObjectInstance.CopyForm;

            container.HideAspect(new object[] { nodeIndex, new PointF[] { startBasePoint, endBasePoint } });
            return container;
        }

        /// <summary>
        /// Draws only when drawNodes is set, one handle per endpoint, with a brush built from the
        /// selection appearance.
        /// </summary>
        protected override void OrderDevice(Graphics g, bool drawNodes)
        {
            PdfDocumentView documentView = (PdfDocumentView)this.currentAddress;

            FileProvider annotationResizeAdorner = (FileProvider)documentView.GetAnnotationResizeAdorner(0);

            if (drawNodes)
            {
                SolidBrush solidBrush = annotationResizeAdorner.SelectPackage(documentView.AnnotationSelectionRectangleAppearance);

                try
                {
                    documentView.AnnotationSelectionRectangleAppearance.ExitSolution = solidBrush;
                    PdfPoint spPoint = ((PdfVisualLineAnnotation)this.pathPosition).StartPoint;

                    Point spBasePoint = syncObjectInstance.IncreaseLine(spPoint.X, spPoint.Y);
                    annotationResizeAdorner.RegisterStream(g, syncObjectInstance.OpenView + spBasePoint.X, syncObjectInstance.CopyForm + spBasePoint.Y, documentView.AnnotationSelectionRectangleAppearance);

                    PdfPoint epPoint = ((PdfVisualLineAnnotation)this.pathPosition).EndPoint;
                    Point epBasePoint = syncObjectInstance.IncreaseLine(epPoint.X, epPoint.Y);
                    annotationResizeAdorner.RegisterStream(g, syncObjectInstance.OpenView + epBasePoint.X, syncObjectInstance.CopyForm + epBasePoint.Y, documentView.AnnotationSelectionRectangleAppearance);

                    // Cleared before finally disposes the brush, so the appearance no longer
                    // refers to it afterwards.
                    documentView.AnnotationSelectionRectangleAppearance.ExitSolution = null;
                }
                finally
                {
                    if (solidBrush != null)
                        solidBrush.Dispose();
                }
            }
        }
    }
}
