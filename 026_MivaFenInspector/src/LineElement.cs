/*
 * Presents an OptionsStack as a line segment on a page, with UnregisterWindow as its start and
 * SaveStub as its end. IncreaseDockingPane tests whether the segment meets a pixel rectangle, and
 * Contains refines the base hit test with a distance-to-line check. FreeActivator builds a
 * LineTool from the endpoints converted to view pixels. FormatTeltanex draws selection handles at
 * both endpoints. The methods move between pixel and page coordinates through this.page and add
 * the page's X/Y offset whenever they produce view pixels.
 */
namespace MivaFen.Inspector
{
    using System;
    using System.Drawing;

    class LineElement : PageElement
    {
        internal LineElement(OptionsStack lineAvailable, ViewerPage managerInitialized) : base(lineAvailable, managerInitialized)
        {
        }

        protected override Int32 CheckAddin()
        {
            return this.nameCount.OpenQueue.BuildDockingPane ? PaneManagerContextEditor.SaveLine(13960) : PaneManagerContextEditor.SaveLine(13956);
        }

        /// <summary>
        /// Works in page coordinates: the rectangle becomes left/top plus width (ToggleDatabase)
        /// and height (EditConfig), with credential used as the bottom edge.
        /// </summary>
        internal override Boolean IncreaseDockingPane(Rectangle lineAvailable)
        {
            NetworkScope bounds = this.page.PixelsToPageRect(lineAvailable);

            Double left, credential, right, top;

            left = bounds.ReplaceComponent;
            top = bounds.AttachDrive;

            right = bounds.ReplaceComponent + bounds.ToggleDatabase;
            credential = bounds.AttachDrive + bounds.EditConfig;

            ActionList start = ((OptionsStack)this.nameCount).UnregisterWindow;
            ActionList end = ((OptionsStack)this.nameCount).SaveStub;

            // Fast rejection: if both endpoints lie beyond the same edge, the segment cannot cross
            // the rectangle, so the looked-up result for that case is returned without any slope
            // arithmetic.
            if (start.SaveLine <= left && end.SaveLine <= left ||
                start.RebuildAddin <= top && end.RebuildAddin <= top ||
                start.SaveLine >= right && end.SaveLine >= right ||
                start.RebuildAddin >= credential && end.RebuildAddin >= credential)
            {
                return PaneManagerContextEditor.SaveLine(13976) != 0;
            }
            else if (Math.Abs(end.SaveLine - start.SaveLine) > PaneManagerContextEditor.AttachDrive(13980))
            {
                // seconds is the slope dy/dx; for example, a start of (0,0) and an end of (4,2)
                // give 0.5.
                Double seconds = (end.RebuildAddin - start.RebuildAddin) / (end.SaveLine - start.SaveLine);
                // The match tolerance is FindPartition.EditConfig scaled by two looked-up factors,
                // which widens each edge test below.
                Double tolerance = ((OptionsStack)this.nameCount).FindPartition.EditConfig / PaneManagerContextEditor.AttachDrive(13988) * PaneManagerContextEditor.AttachDrive(13996);
                // This is the y at which the infinite line crosses x = left; with the slope 0.5
                // above and left = 2, it gives 1.
                Double metadata = seconds * (left - start.SaveLine) + start.RebuildAddin;

                // These edge tests use the infinite line rather than the segment; the rejection
                // above is what limits false hits.
                if (metadata > top - tolerance && metadata < credential + tolerance)
                {
                    return PaneManagerContextEditor.SaveLine(14008) != 0;
                }

                // The same test is repeated at the right edge.
                metadata = seconds * (right - start.SaveLine) + start.RebuildAddin;

                if (metadata > top - tolerance && metadata < credential + tolerance)
                {
                    return PaneManagerContextEditor.SaveLine(14016) != 0;
                }

                // These steps solve for the x at which the line crosses the top edge, then the
                // bottom edge, and check it against the widened horizontal span.
                Double userId = (top - start.RebuildAddin) / seconds + start.SaveLine;

                if (userId > left - tolerance && userId < right + tolerance)
                {
                    return PaneManagerContextEditor.SaveLine(14024) != 0;
                }

                userId = (credential - start.RebuildAddin) / seconds + start.SaveLine;

                if (userId > left - tolerance && userId < right + tolerance)
                {
                    return PaneManagerContextEditor.SaveLine(14032) != 0;
                }

                // The line crosses none of the four edges within tolerance.
                return PaneManagerContextEditor.SaveLine(14036) != 0;
            }

            // A near-vertical segment that passed the fast rejection gets this result without any
            // further test.
            return PaneManagerContextEditor.SaveLine(14040) != 0;
        }

        /// <summary>
        /// The check is refined only when the base hit test succeeds, so a miss from the base is
        /// returned unchanged.
        /// </summary>
        internal override Boolean Contains(Int32 lineAvailable, Int32 managerInitialized)
        {
            Boolean result = base.Contains(lineAvailable, managerInitialized);

            if (result)
            {
                ActionList point = this.page.PixelsToPage(lineAvailable, managerInitialized);
                ActionList source = ((OptionsStack)this.nameCount).UnregisterWindow;
                ActionList tablespace = ((OptionsStack)this.nameCount).SaveStub;
                Double relationId = ((OptionsStack)this.nameCount).FindPartition.EditConfig;

                // The endpoints are ordered so that source has the smaller x, which lets the range
                // tests below compare point.SaveLine against source then tablespace directly.
                if (source.SaveLine > tablespace.SaveLine)
                {
                    Double credential;

                    credential = source.SaveLine;
                    source.SaveLine = tablespace.SaveLine;
                    tablespace.SaveLine = credential;

                    credential = source.RebuildAddin;
                    source.RebuildAddin = tablespace.RebuildAddin;
                    tablespace.RebuildAddin = credential;
                }

                // Near-horizontal and near-vertical flags each use a looked-up threshold; they
                // decide whether the span test below checks only x, only y, or the full bounding
                // box.
                var isHorizontal = Math.Abs(source.RebuildAddin - tablespace.RebuildAddin) < PaneManagerContextEditor.AttachDrive(14044);
                var isVertical = Math.Abs(source.SaveLine - tablespace.SaveLine) < PaneManagerContextEditor.AttachDrive(14052);

                // The point must fall within the segment's extent: its x range for a flat line,
                // its y range for an upright one, or both ranges otherwise. Points past the ends
                // are rejected even if they are close to the infinite line.
                if (isHorizontal && point.SaveLine >= source.SaveLine && point.SaveLine <= tablespace.SaveLine ||
                    isVertical && point.RebuildAddin >= Math.Min(source.RebuildAddin,
                    tablespace.RebuildAddin) && point.RebuildAddin <= Math.Max(source.RebuildAddin, tablespace.RebuildAddin) ||
                    (point.SaveLine >= source.SaveLine && point.SaveLine <= tablespace.SaveLine &&
                    point.RebuildAddin >= Math.Min(source.RebuildAddin, tablespace.RebuildAddin)) && (point.RebuildAddin <=
                    Math.Max(source.RebuildAddin, tablespace.RebuildAddin)))
                {
                    // For a non-vertical segment this computes the point's perpendicular distance
                    // to y = slope*x + intercept; for example, the endpoints (0,1) and (2,5) give
                    // a slope of 2 and an intercept of 1.
                    if (Math.Abs(tablespace.SaveLine - source.SaveLine) > PaneManagerContextEditor.AttachDrive(14072))
                    {
                        Double slope = (source.RebuildAddin - tablespace.RebuildAddin) / (source.SaveLine -
                            tablespace.SaveLine);
                        Double intercept = source.RebuildAddin - slope * source.SaveLine;
                        Double distance = Math.Abs(slope * point.SaveLine - point.RebuildAddin + intercept) / Math.Sqrt(slope * slope + PaneManagerContextEditor.AttachDrive(14080));

                        // It is a hit when the distance is within relationId plus a looked-up
                        // margin.
                        result = distance <= relationId + PaneManagerContextEditor.AttachDrive(14088);
                    }
                    else
                    {
                        // For a near-vertical segment, the horizontal distance to the start's x
                        // stands in for the perpendicular distance.
                        result = Math.Abs(point.SaveLine - source.SaveLine) <= relationId + PaneManagerContextEditor.AttachDrive(14100);
                    }
                }
                else
                {
                    result = PaneManagerContextEditor.SaveLine(14112) != 0;
                }
            }

            return result;
        }

        /// <summary>
        /// Converts the page point to pixels and tests whether the pixel (lineAvailable,
        /// managerInitialized) lies within a fixed-size box placed around it, shifted by the page
        /// origin.
        /// </summary>
        private Boolean RebuildConnection(Int32 lineAvailable, Int32 managerInitialized, ActionList activeMessage)
        {
            Point transformed_point;
            Rectangle nodeBounds;

            transformed_point = this.page.PageToPixels(activeMessage.SaveLine, activeMessage.RebuildAddin);

            nodeBounds = new Rectangle(this.page.X + transformed_point.X - PaneManagerContextEditor.SaveLine(14116), this.page.Y +
                transformed_point.Y - PaneManagerContextEditor.SaveLine(14120), PaneManagerContextEditor.SaveLine(14124), PaneManagerContextEditor.SaveLine(14128));

            return nodeBounds.Contains(lineAvailable, managerInitialized);
        }

        /// <summary>
        /// The argument is cast to Point, so any other type throws. alpha records whether the press
        /// landed on the start-point box, and that choice is passed to the new LineTool.
        /// </summary>
        internal override PointerTool FreeActivator(Object lineAvailable)
        {
            Int32 alpha;

            Point transformed_point = (Point)lineAvailable;

            if (this.RebuildConnection(transformed_point.X, transformed_point.Y, ((OptionsStack)this.nameCount).UnregisterWindow))
            {
                alpha = PaneManagerContextEditor.SaveLine(14148);
            }
            else
            {
                alpha = PaneManagerContextEditor.SaveLine(14144);
            }

            LineTool result = new LineTool(this.view, this);
            ActionList source = ((OptionsStack)this.nameCount).UnregisterWindow;
            ActionList tablespace = ((OptionsStack)this.nameCount).SaveStub;
            PointF transformed_point1, transformed_point2;

            // Both endpoints are converted with the float overload and offset by the page origin
            // so that the tool receives view-pixel coordinates, matching the points used in
            // RebuildConnection.
            transformed_point1 = this.page.PageToPixelsF(source.SaveLine, source.RebuildAddin);
            transformed_point1.X = transformed_point1.X + this.page.X;
            transformed_point1.Y = transformed_point1.Y + this.page.Y;

            transformed_point2 = this.page.PageToPixelsF(tablespace.SaveLine, tablespace.RebuildAddin);
            transformed_point2.X = transformed_point2.X + this.page.X;
            transformed_point2.Y = transformed_point2.Y + this.page.Y;

            // The array sizes and slots come from looked-up values: alpha goes in one slot, and
            // the two-point array, start first and end second, goes in the slot named by
            // pointsIndex.
            Object[] arguments = new Object[PaneManagerContextEditor.SaveLine(14152)];
            arguments[PaneManagerContextEditor.SaveLine(14156)] = alpha;
            Int32 pointsIndex = PaneManagerContextEditor.SaveLine(14160);
            PointF[] points = new PointF[PaneManagerContextEditor.SaveLine(14164)];
            points[PaneManagerContextEditor.SaveLine(14168)] = transformed_point1;
            points[PaneManagerContextEditor.SaveLine(14172)] = transformed_point2;
            arguments[pointsIndex] = points;

            result.ExitImage(arguments);

            return result;
        }

        /// <summary>
        /// Handles are drawn only when managerInitialized is true; otherwise nothing is painted.
        /// </summary>
        protected override void FormatTeltanex(Graphics lineAvailable, Boolean managerInitialized)
        {
            SelectionHandles kernel = this.view.GetSelectionHandles(PaneManagerContextEditor.SaveLine(14176));

            if (managerInitialized)
            {
                // The brush is placed on RegisterMenuItem only for the two DrawHandles calls and
                // is disposed when the using block ends.
                using (SolidBrush brush = kernel.CreateHandleBrush(this.view.RegisterMenuItem))
                {
                    this.view.RegisterMenuItem.EditConfig = brush;
                    ActionList source = ((OptionsStack)this.nameCount).UnregisterWindow;

                    Point transformed_point = this.page.PageToPixels(source.SaveLine, source.RebuildAddin);

                    kernel.DrawHandles(lineAvailable, this.page.X + transformed_point.X, this.page.Y + transformed_point.Y,
                    this.view.RegisterMenuItem);

                    ActionList tablespace = ((OptionsStack)this.nameCount).SaveStub;

                    transformed_point = this.page.PageToPixels(tablespace.SaveLine, tablespace.RebuildAddin);

                    kernel.DrawHandles(lineAvailable, this.page.X + transformed_point.X, this.page.Y + transformed_point.Y,
                                 this.view.RegisterMenuItem);

                    // The reference is cleared before disposal so RegisterMenuItem is not left
                    // holding a disposed brush.
                    this.view.RegisterMenuItem.EditConfig = null;
                }
            }
        }
    }

}
