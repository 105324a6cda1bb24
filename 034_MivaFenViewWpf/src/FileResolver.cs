/*
 * Hit testing, endpoint handles and endpoint dragging for a line annotation, working on
 * propStoreCache cast to PdfVisualLineAnnotation and on valuesCache for moving between page and
 * screen coordinates. ClonePane tests whether the line crosses a rectangle, and NavigateDomain
 * narrows the base click test to the stroke itself. PublishPane, which finds a 12-pixel square
 * around an endpoint, is used by DisposeCondition and ResolveView to tell an endpoint grab from a
 * body grab. SortXmlFile rewrites both endpoints from the editor's two stored positions, and
 * HideNetwork picks the handle type from the view's ResizeHandleStyle.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.View.Annotations;


namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Represents resizer of the PdfLineAnnotation object designer.
    /// </summary>
    class FileResolver : TreeNodeLayout
    {
        /// <summary>
        /// Initializes a new instance of the ResizeAnnotationDesigner.
        /// </summary>
        internal FileResolver(PdfVisualLineAnnotation annotation, EditorSite editorSite)
            : base(annotation, editorSite)
        {
        }

        /// <summary>
        /// Executes operations required to toggle visible bounds.
        /// </summary>
        internal override int ToggleCondition()
        {
            // Locked lines give 0; every other line gives 255, with no reduced middle value.
            return propStoreCache.Annotation.Locked ? 0 : 255;
        }

        /// <summary>
        /// Executes operation required to perform object click.
        /// </summary>
        internal override bool ClonePane(Rect bounds)
        {
            // The edges are built from Left/Top plus Width/Height of the rectangle that
            // CloseDirectory returns for bounds.
            PdfVisualRectangle port_clipped = valuesCache.CloseDirectory(bounds);
            double left = port_clipped.Left;
            double top = port_clipped.Top;
            double right = port_clipped.Left + port_clipped.Width;
            double bottom = port_clipped.Top + port_clipped.Height;

            PdfPoint point1 = ((PdfVisualLineAnnotation)propStoreCache).StartPoint;
            PdfPoint point2 = ((PdfVisualLineAnnotation)propStoreCache).EndPoint;

            // Rejects the case where both endpoints lie beyond the same edge. The comparisons are
            // inclusive, so a segment lying exactly on an edge is rejected too.
            if ((point1.X <= left && point2.X <= left) || (point1.Y <= top && point2.Y <= top) ||
                (point1.X >= right && point2.X >= right) || (point1.Y >= bottom && point2.Y >= bottom))
            {
                return false;
            }

            // Lines whose X span is 0.00001 or less skip to the final true, since a near-vertical
            // segment that passed the rejection test already overlaps the rectangle.
            if (Math.Abs(point2.X - point1.X) > 0.00001)
            {
                double slope = (point2.Y - point1.Y) / (point2.X - point1.X);
                // Half the stroke width times 1.41 widens the edge tolerance for thick lines; a
                // width of 4 gives 2.82.
                double lineWidthOffset = (((PdfVisualLineAnnotation)propStoreCache).Line.Width / 2) * 1.41;

                // This is where the infinite line meets the left edge. The earlier rejection test
                // keeps this from matching lines whose segment lies wholly outside. For
                // (0,0)-(10,10) and left 5, the value is y = 5.
                double yIntersection = slope * (left - point1.X) + point1.Y;
                if (yIntersection > top - lineWidthOffset && yIntersection < bottom + lineWidthOffset)
                {
                    return true;
                }

                yIntersection = slope * (right - point1.X) + point1.Y;
                if (yIntersection > top - lineWidthOffset && yIntersection < bottom + lineWidthOffset)
                {
                    return true;
                }

                // With slope 0, double division gives infinity, so these two tests fail; a
                // horizontal line that gets this far was already accepted by the left-edge test.
                double xIntersection = (top - point1.Y) / slope + point1.X;
                if (xIntersection > left - lineWidthOffset && xIntersection < right + lineWidthOffset)
                {
                    return true;
                }

                xIntersection = (bottom - point1.Y) / slope + point1.X;
                if (xIntersection > left - lineWidthOffset && xIntersection < right + lineWidthOffset)
                {
                    return true;
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Executes operation required to perform object click.
        /// </summary>
        internal override bool NavigateDomain(int x, int y)
        {
            // The geometric test below runs only when the base test reports a hit, so it can only
            // turn hits into misses.
            bool isClicked = base.NavigateDomain(x, y);

            if (isClicked)
            {
                // ReplaceBookmark maps the screen click into the coordinate space of StartPoint
                // and EndPoint, because the distance math compares them directly.
                PdfPoint point = valuesCache.ReplaceBookmark(x, y);
                PdfPoint point1 = ((PdfVisualLineAnnotation)propStoreCache).StartPoint;
                PdfPoint point2 = ((PdfVisualLineAnnotation)propStoreCache).EndPoint;
                double width = ((PdfVisualLineAnnotation)propStoreCache).Line.Width;

                // The endpoints are ordered so point1 has the smaller X, which the X-range checks
                // below assume.
                if (point1.X > point2.X)
                {
                    double temp;
                    temp = point1.X;
                    point1.X = point2.X;
                    point2.X = temp;

                    temp = point1.Y;
                    point1.Y = point2.Y;
                    point2.Y = temp;
                }

                // A line within 1 unit of flat or upright is tested on one axis only, since its
                // bounding box may be too thin to contain the click.
                bool isHorizontal = Math.Abs(point1.Y - point2.Y) < 1;
                bool isVertical = Math.Abs(point1.X - point2.X) < 1;

                if ((isHorizontal && point.X >= point1.X && point.X <= point2.X) ||
                    (isVertical && point.Y >= Math.Min(point1.Y, point2.Y) && point.Y <= Math.Max(point1.Y, point2.Y)) ||
                    ((point.X >= point1.X && point.X <= point2.X) && (point.Y >= Math.Min(point1.Y, point2.Y) && point.Y <= Math.Max(point1.Y, point2.Y))))
                {
                    if (Math.Abs(point2.X - point1.X) > 0.00001)
                    {
                        // This is the perpendicular distance from the click to y = m·x + b. For
                        // the line (0,0)-(10,10), m=1 and b=0, so the click (6,4) is |6-4|/√2 ≈
                        // 1.41 away and is a hit when width+2 ≥ 1.41.
                        double m = (point1.Y - point2.Y) / (point1.X - point2.X);
                        double b = point1.Y - m * point1.X;
                        isClicked = Math.Abs(m * point.X - point.Y + b) / Math.Sqrt(m * m + 1) <= (width + 2);
                    }
                    else
                    {
                        // For an upright line only the horizontal distance counts, with the same
                        // width+2 tolerance.
                        isClicked = Math.Abs(point.X - point1.X) <= (width + 2);
                    }
                }
                else
                {
                    isClicked = false;
                }
            }

            return isClicked;
        }

        /// <summary>
        /// The endpoint is mapped to screen by FindCondition and shifted by
        /// DetachWindow/SearchAction. The test is a 12×12 square centred there. With zero offsets,
        /// an endpoint at (100,50) gives the square (94,44)-(106,56).
        /// </summary>
        bool PublishPane(double x, double y, PdfPoint linePoint)
        {
            Point point = valuesCache.FindCondition(linePoint.X, linePoint.Y);

            Rect intersectRect = new Rect(valuesCache.DetachWindow + point.X - 6, valuesCache.SearchAction + point.Y - 6, 12, 12);

            return intersectRect.Contains(x, y);
        }

        /// <summary>
        /// Executes operation required to resize the object by drag operation.
        /// </summary>
        internal override void SortXmlFile(double x, double y)
        {
            // The editor's ClonePane and SortXmlFile positions go through
            // GenerateQueue.IncreasePlugin and become the new start and end points. The `as` cast
            // yields null if the editor is some other type.
            ToolboxSettings widgetDesigner = optionsInitialized as ToolboxSettings;
            Point dragStart_transformed = valuesCache.GenerateQueue.IncreasePlugin(widgetDesigner.ClonePane.X, widgetDesigner.ClonePane.Y);
            Point currentPosition_transformed = valuesCache.GenerateQueue.IncreasePlugin(widgetDesigner.SortXmlFile.X, widgetDesigner.SortXmlFile.Y);

            // Before the points are set, the DPI-adjusted drag position and the editor's actual
            // size are stored in fields.
            propStoreCache.ProcessNetwork = true;
            optionsToken = variableCount.AdjustSizeWithScreenDpi(x);
            captionCount = variableCount.AdjustSizeWithScreenDpi(y);
            activeNode = variableCount.AdjustSizeWithScreenDpi(optionsInitialized.ActualWidth);
            captionHandle = variableCount.AdjustSizeWithScreenDpi(optionsInitialized.ActualHeight);

            ((propStoreCache.Annotation as PdfLineAnnotation)).SetPoints(new PdfPoint(dragStart_transformed.X, dragStart_transformed.Y), new PdfPoint(currentPosition_transformed.X, currentPosition_transformed.Y));
        }

        /// <summary>
        /// Executes operation required to determine resize handle.
        /// </summary>
        internal override QueueService DisposeCondition(int x, int y, Rect bounds)
        {
            // A hit on either endpoint square returns propStoreAvailable; any other position, body
            // or not, returns urlList.
            if (PublishPane(x, y, ((PdfVisualLineAnnotation)propStoreCache).StartPoint) || PublishPane(x, y, ((PdfVisualLineAnnotation)propStoreCache).EndPoint))
            {
                return QueueService.propStoreAvailable;
            }

            return QueueService.urlList;
        }

        /// <summary>
        /// Executes operation required to retrieve resize adorner.
        /// </summary>
        internal override ComponentToken ResolveView(object position)
        {
            Point point = (Point)position;
            // n is 0 only over the start handle; the end handle and every other position give 1.
            int n = PublishPane(point.X, point.Y, ((PdfVisualLineAnnotation)propStoreCache).StartPoint) ? 0 : 1;

            EmulatorDictionary adorner = new EmulatorDictionary(variableCount as PdfDocumentView, this);
            PdfPoint pt1 = ((PdfVisualLineAnnotation)propStoreCache).StartPoint;
            PdfPoint pt2 = ((PdfVisualLineAnnotation)propStoreCache).EndPoint;
            Point width = valuesCache.FindCondition(pt1.X, pt1.Y);
            Point height = valuesCache.FindCondition(pt2.X, pt2.Y);
            // The adorner gets the handle index and both endpoints in screen coordinates, start
            // first.
            adorner.ReduceReference(new object[] { n, new Point[] { width, height } });

            return adorner;
        }

        /// <summary>
        /// Executes operation required to retrieve resize adorner.
        /// </summary>
        internal override NodeHelper HideNetwork(int index, bool flag)
        {
            (optionsInitialized as ToolboxSettings).ResolveView();

            // The result stays null when the view is not a PdfDocumentView or its style matches no
            // case.
            NodeHelper result = null;
            PdfDocumentView documentView = variableCount as PdfDocumentView;
            if (documentView != null)
            {
                switch (documentView.ResizeHandleStyle)
                {
                    case ResizeHandleStyle.Round:
                        result = new ToolboxContext(optionsInitialized as FunctionEditor, index, flag);
                        break;

                    case ResizeHandleStyle.Square:
                        result = new DomainSite(optionsInitialized as FunctionEditor, index, flag);
                        break;

                    case ResizeHandleStyle.Diamond:
                        result = new PaneHelper(optionsInitialized as FunctionEditor, index, flag);
                        break;

                    default:
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Executes operation required to retrieve design editor.
        /// </summary>
        internal override FunctionEditor AttachTextFile()
        {
            // SortXmlFile and HideNetwork cast optionsInitialized to ToolboxSettings, so their
            // code depends on the editor being of this type.
            return new ToolboxSettings(this);
        }
    }
}
