/*
 * Handles a visual line annotation inside the form manager by extending Deployment. It reports 255
 * from PublishDomain while unlocked, tests whether a rectangular selection crosses the line, and
 * refines the base hit test with a distance-to-line check. It also treats a 12-pixel square around
 * each endpoint as a drag handle. That handle test steers the cursor kind, which endpoint a drag
 * moves, and how the endpoints are written back to the PDF line annotation.
 */
namespace MivaFen.View.Wpf
{
    internal class DeviceDictionary : Deployment
    {
        internal DeviceDictionary(MivaFen.View.Annotations.PdfVisualLineAnnotation annotation, FormManager manager) : base(annotation, manager)
        {
        }

        /// <summary>
        /// Unlocked lines report 255 and locked ones report 0.
        /// </summary>
        internal override int PublishDomain()
        {
            if (!this.childFilter.Annotation.Locked)
            {
                return 255;
            }
            return 0;
        }

        /// <summary>
        /// Decides whether the selection, converted by CloseSelection into a page rectangle,
        /// touches the line; the line's extension is tested against each rectangle edge, widened by
        /// a tolerance.
        /// </summary>
        internal override bool ReduceComponent(System.Windows.Rect selection)
        {
            MivaFen.Graphics.PdfVisualRectangle pageRect = this.parentCancel.CloseSelection(selection);
            double left = pageRect.Left;
            double top = pageRect.Top;
            double right = pageRect.Left + pageRect.Width;
            double bottom = pageRect.Top + pageRect.Height;
            MivaFen.Graphics.PdfPoint startPoint = ((MivaFen.View.Annotations.PdfVisualLineAnnotation)this.childFilter).StartPoint;
            MivaFen.Graphics.PdfPoint endPoint = ((MivaFen.View.Annotations.PdfVisualLineAnnotation)this.childFilter).EndPoint;
            // If both endpoints lie beyond the same edge, including exactly on it, the segment
            // cannot enter the rectangle, so it is rejected before any slope math.
            if (startPoint.X <= left && endPoint.X <= left || startPoint.Y <= top && endPoint.Y <= top || startPoint.X >= right && endPoint.X >= right || startPoint.Y >= bottom && endPoint.Y >= bottom)
            {
                return false;
            }
            // A line with almost no horizontal extent skips to the final return true: having
            // passed the rejection test, its x lies strictly between left and right and its y span
            // reaches the rectangle.
            if (System.Math.Abs(endPoint.X - startPoint.X) > 0.00001d)
            {
                double slope = (endPoint.Y - startPoint.Y) / (endPoint.X - startPoint.X);
                // Half the stroke width times about the square root of two, so a thick diagonal
                // stroke still counts; a width of 4 gives 2 * 1.41 = 2.82.
                double tolerance = ((MivaFen.View.Annotations.PdfVisualLineAnnotation)this.childFilter).Line.Width / 2.0d * 1.41d;
                // The line's y where it meets the left edge; for a line from (0,0) to (10,10) and
                // left = 5 this is 5, a hit if top < 5 + 2.82 and bottom > 5 - 2.82.
                double y = slope * (left - startPoint.X) + startPoint.Y;
                if (y > top - tolerance && y < bottom + tolerance)
                {
                    return true;
                }
                y = slope * (right - startPoint.X) + startPoint.Y;
                if (y > top - tolerance && y < bottom + tolerance)
                {
                    return true;
                }
                // For a horizontal line the slope is 0, so this division gives infinity or NaN and
                // the comparison fails; such lines are caught by the left and right edge tests
                // above.
                double x = (top - startPoint.Y) / slope + startPoint.X;
                if (x > left - tolerance && x < right + tolerance)
                {
                    return true;
                }
                x = (bottom - startPoint.Y) / slope + startPoint.X;
                if (x > left - tolerance && x < right + tolerance)
                {
                    return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Keeps the base hit result only if the point, converted by GenerateForm into page space,
        /// also lies close to the stroke itself.
        /// </summary>
        internal override bool ExitDevice(int x, int y)
        {
            bool hit = base.ExitDevice(x, y);
            if (hit)
            {
                MivaFen.Graphics.PdfPoint point = this.parentCancel.GenerateForm(x, y);
                MivaFen.Graphics.PdfPoint start = ((MivaFen.View.Annotations.PdfVisualLineAnnotation)this.childFilter).StartPoint;
                MivaFen.Graphics.PdfPoint end = ((MivaFen.View.Annotations.PdfVisualLineAnnotation)this.childFilter).EndPoint;
                double lineWidth = ((MivaFen.View.Annotations.PdfVisualLineAnnotation)this.childFilter).Line.Width;
                // Orders the endpoints so that start.X <= end.X, which the x-range check below
                // depends on.
                if (start.X > end.X)
                {
                    double temp = start.X;
                    start.X = end.X;
                    end.X = temp;
                    temp = start.Y;
                    start.Y = end.Y;
                    end.Y = temp;
                }
                // Near-horizontal or near-vertical lines, within 1 unit, have a flat bounding box,
                // so for them only the x span or the y span is checked.
                bool isHorizontal = System.Math.Abs(start.Y - end.Y) < 1.0d;
                bool isVertical = System.Math.Abs(start.X - end.X) < 1.0d;
                // A point outside the line's bounding box, or outside the matching span for flat
                // lines, is a miss.
                if (isHorizontal && (point.X >= start.X && point.X <= end.X) || (isVertical && (point.Y >= System.Math.Min(start.Y, end.Y) && point.Y <= System.Math.Max(start.Y, end.Y)) || (point.X >= start.X && point.X <= end.X && point.Y >= System.Math.Min(start.Y, end.Y) && point.Y <= System.Math.Max(start.Y, end.Y))))
                {
                    if (System.Math.Abs(end.X - start.X) > 0.00001d)
                    {
                        double slope = (start.Y - end.Y) / ((double) (start.X - end.X));
                        double intercept = start.Y - slope * start.X;
                        // Perpendicular distance |m*x - y + b| / sqrt(m^2 + 1) compared with the
                        // width plus 2; for slope 1, intercept 0 and point (5,7) it is 2 / 1.41 =
                        // 1.41, a hit when the width is 1 or more.
                        hit = System.Math.Abs(slope * point.X - point.Y + intercept) / System.Math.Sqrt(slope * slope + 1.0d) <= lineWidth + 2.0d;
                    }
                    else
                    {
                        // For a vertical line the distance is just the horizontal gap to its x.
                        hit = System.Math.Abs(point.X - start.X) <= lineWidth + 2.0d;
                    }
                }
                else
                {
                    hit = false;
                }
            }
            return hit;
        }

        /// <summary>
        /// Tests whether (x, y) falls inside a 12 by 12 square centred on the handle point, after
        /// that point is converted to view space and offset by NavigateSymbol and BuildAspect.
        /// </summary>
        private bool QuoteDisk(double x, double y, MivaFen.Graphics.PdfPoint handlePoint)
        {
            System.Windows.Point viewPoint = this.parentCancel.ExtractView(handlePoint.X, handlePoint.Y);
            System.Windows.Rect handleRect = new System.Windows.Rect(this.parentCancel.NavigateSymbol + viewPoint.X - 6.0d, this.parentCancel.BuildAspect + viewPoint.Y - 6.0d, 12.0d, 12.0d);
            return handleRect.Contains(x, y);
        }

        /// <summary>
        /// Expects urlList to be the BitmapProvider. It converts the provider's two points through
        /// ReplaceGroup.ReduceDirectory, stores the DPI-adjusted position and size in fields, and
        /// then writes the points to the PDF line annotation.
        /// </summary>
        internal override void ViewBookmark(double x, double y)
        {
            BitmapProvider provider = this.urlList as BitmapProvider;
            System.Windows.Point start = this.parentCancel.ReplaceGroup.ReduceDirectory(provider.ReduceComponent.X, provider.ReduceComponent.Y);
            System.Windows.Point end = this.parentCancel.ReplaceGroup.ReduceDirectory(provider.ViewBookmark.X, provider.ViewBookmark.Y);
            this.childFilter.SelectOutline = true;
            this.colorList = this.caption.AdjustSizeWithScreenDpi(x);
            this.fontHandle = this.caption.AdjustSizeWithScreenDpi(y);
            this.versionInitialized = this.caption.AdjustSizeWithScreenDpi(this.urlList.ActualWidth);
            this.firstMessage = this.caption.AdjustSizeWithScreenDpi(this.urlList.ActualHeight);
            (this.childFilter.Annotation as MivaFen.Annotations.PdfLineAnnotation).SetPoints(new MivaFen.Graphics.PdfPoint(start.X, start.Y), new MivaFen.Graphics.PdfPoint(end.X, end.Y));
        }

        /// <summary>
        /// Reports parentAddress when the point is over either endpoint handle and generator
        /// elsewhere.
        /// </summary>
        internal override ControlConverter FreeToolbox(int x, int y, System.Windows.Rect bounds)
        {
            if (this.QuoteDisk(x, y, ((MivaFen.View.Annotations.PdfVisualLineAnnotation)this.childFilter).StartPoint) || this.QuoteDisk(x, y, ((MivaFen.View.Annotations.PdfVisualLineAnnotation)this.childFilter).EndPoint))
            {
                return ControlConverter.parentAddress;
            }
            return ControlConverter.generator;
        }

        internal override SymbolLoader CheckMenu(object position)
        {
            System.Windows.Point point = (System.Windows.Point) position;
            // Index 0 means the drag grabbed the start handle; any other position, including one
            // over neither handle, gives 1.
            int movesEndPoint = !this.QuoteDisk(point.X, point.Y, ((MivaFen.View.Annotations.PdfVisualLineAnnotation)this.childFilter).StartPoint) ? 1 : 0;
            DialogFactory factory = new DialogFactory((this.caption as PdfDocumentView), this);
            MivaFen.Graphics.PdfPoint start = ((MivaFen.View.Annotations.PdfVisualLineAnnotation)this.childFilter).StartPoint;
            MivaFen.Graphics.PdfPoint end = ((MivaFen.View.Annotations.PdfVisualLineAnnotation)this.childFilter).EndPoint;
            System.Windows.Point startView = this.parentCancel.ExtractView(start.X, start.Y);
            System.Windows.Point endView = this.parentCancel.ExtractView(end.X, end.Y);
            // The dialog factory receives that index plus both endpoints in view coordinates.
            object[] args = new object[2];
            args[0] = movesEndPoint;
            args[1] = new System.Windows.Point[]{startView, endView};
            factory.TestCondition(args);
            return factory;
        }

        /// <summary>
        /// Refreshes the provider through CheckMenu first, then builds the handle set that matches
        /// the view's ResizeHandleStyle; it returns null if the caption is not a PdfDocumentView or
        /// the style matches no case.
        /// </summary>
        internal override MenuItemList ShowForm(int handle, bool constrain)
        {
            (this.urlList as BitmapProvider).CheckMenu();
            MenuItemList handles = null;
            PdfDocumentView view = this.caption as PdfDocumentView;
            if (view != null)
            {
                switch (view.ResizeHandleStyle)
                {
                    case ResizeHandleStyle.Diamond:
                    {
                        handles = new XmlFileSet(this.urlList as FileAttribute, handle, constrain);
                        break;
                    }
                    case ResizeHandleStyle.Square:
                    {
                        handles = new NodeLoader(this.urlList as FileAttribute, handle, constrain);
                        break;
                    }
                    case ResizeHandleStyle.Round:
                    {
                        handles = new DockingPaneResolver(this.urlList as FileAttribute, handle, constrain);
                        break;
                    }
                }
            }
            return handles;
        }

        /// <summary>
        /// The line's editing surface is a BitmapProvider bound to this instance.
        /// </summary>
        internal override FileAttribute RebuildForm()
        {
            return new BitmapProvider(this);
        }
    }
}
