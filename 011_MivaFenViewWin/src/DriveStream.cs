/*
 * Wraps a line annotation for the Windows view and adds line geometry: whether the segment can
 * cross a screen rectangle, a hit test by perpendicular distance to the line, 12 by 12 pixel grips
 * around both endpoints, and drawing those grips. Page points become screen points through
 * lastOutput conversions plus the DisconnectAddin and SearchNetwork offsets, and every conversion
 * here adds both offsets so grip tests, drawing and the data handed on all agree. AllocateTreeNode
 * passes the grabbed endpoint and both endpoints in screen space to a new BookmarkStream.
 */
namespace MivaFen.View.Win
{
    using System;
    using System.Linq;
    using MivaFen.View.Annotations;
    using MivaFen.Graphics;

    internal class DriveStream : FileStream
    {
        internal DriveStream(PdfVisualLineAnnotation visualAnnotation, ToolboxAttribute viewWin)
            : base(visualAnnotation, viewWin)
        {
        }

        #region Overrides

        /// <summary>
        /// A locked annotation gives 0, any other gives 255.
        /// </summary>
        protected override int TestPartition()
        {
            return previousContainer.Annotation.Locked ? 0 : 255;
        }

        /// <summary>
        /// Reports whether the segment can touch rectangle ctl, after UpdatePartition converts ctl
        /// into the segment's coordinate space.
        /// </summary>
        internal override bool BatchBuildQueue(System.Drawing.Rectangle ctl)
        {
            PdfVisualRectangle windowSubstrate = lastOutput.UpdatePartition(ctl);
            double windowAddr = windowSubstrate.Left;
            double windowCount = windowSubstrate.Top;
            double windowStack = windowSubstrate.Left + windowSubstrate.Width;
            double windowQueue = windowSubstrate.Top + windowSubstrate.Height;

            PdfPoint startPoint = (previousContainer as PdfVisualLineAnnotation).StartPoint;
            PdfPoint endPoint = (previousContainer as PdfVisualLineAnnotation).EndPoint;

            // Quick rejection: when both endpoints lie on the same outer side of any edge, the
            // segment cannot cross the rectangle; with Left 10 and endpoints at X 2 and 8 the
            // result is false, and an endpoint exactly on an edge counts as outside.
            if (startPoint.X <= windowAddr && endPoint.X <= windowAddr ||
                startPoint.Y <= windowCount && endPoint.Y <= windowCount ||
                startPoint.X >= windowStack && endPoint.X >= windowStack ||
                startPoint.Y >= windowQueue && endPoint.Y >= windowQueue)
            {
                return false;
            }

            // A segment whose X difference is at most 0.00001 skips the slope tests and counts as
            // crossing, since it already passed the rejection above.
            if (Math.Abs(endPoint.X - startPoint.X) > 0.00001)
            {
                double tableQueue = (endPoint.Y - startPoint.Y) / (endPoint.X - startPoint.X);

                // Tolerance of half the stroke width times 1.41 widens every edge test so a thick
                // stroke grazing the rectangle still counts; width 4 gives 2.82.
                double ent = (previousContainer as PdfVisualLineAnnotation).Line.Width / 2 * 1.41;

                // Y of the line at the rectangle's left edge; a value inside the widened vertical
                // span means the line crosses that edge.
                double pushImage = tableQueue * (windowAddr - startPoint.X) + startPoint.Y;

                if (pushImage > windowCount - ent && pushImage < windowQueue + ent)
                {
                    return true;
                }

                // Same test at the right edge.
                pushImage = tableQueue * (windowStack - startPoint.X) + startPoint.Y;

                if (pushImage > windowCount - ent && pushImage < windowQueue + ent)
                {
                    return true;
                }

                // X where the line meets the top edge; a zero slope gives infinity or NaN here,
                // and either fails the range test.
                double partitionCount = (windowCount - startPoint.Y) / tableQueue + startPoint.X;

                if (partitionCount > windowAddr - ent && partitionCount < windowStack + ent)
                {
                    return true;
                }

                // Same test at the bottom edge.
                partitionCount = (windowQueue - startPoint.Y) / tableQueue + startPoint.X;

                if (partitionCount > windowAddr - ent && partitionCount < windowStack + ent)
                {
                    return true;
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Hit test: once the base test passes, the point converted by SelectTemplate must fall
        /// within the segment's span and lie no farther than the stroke width plus 2 from the line.
        /// </summary>
        internal override bool InsertEditor(int tag, int wrapper)
        {
            bool processorElement = base.InsertEditor(tag, wrapper);

            if (processorElement)
            {
                PdfPoint driveIndex = lastOutput.SelectTemplate(tag, wrapper);
                PdfPoint startPoint = (previousContainer as PdfVisualLineAnnotation).StartPoint;
                PdfPoint endPoint = (previousContainer as PdfVisualLineAnnotation).EndPoint;
                double lineHandle = (previousContainer as PdfVisualLineAnnotation).Line.Width;

                // Orders the endpoints by X so the range checks below can use startPoint.X as the
                // lower bound and endPoint.X as the upper one.
                if (startPoint.X > endPoint.X)
                {
                    double index = startPoint.X;
                    startPoint.X = endPoint.X;
                    endPoint.X = index;

                    index = startPoint.Y;
                    startPoint.Y = endPoint.Y;
                    endPoint.Y = index;
                }

                // Segments within 1 unit of horizontal or vertical only need the point inside
                // their long span; any other point must lie inside the bounding box, which would
                // be too thin for those cases.
                bool processorDriveIndex = Math.Abs(startPoint.Y - endPoint.Y) < 1;
                bool handleDriveIndex = Math.Abs(startPoint.X - endPoint.X) < 1;

                if ((processorDriveIndex && driveIndex.X >= startPoint.X && driveIndex.X <= endPoint.X) ||
                    (handleDriveIndex && driveIndex.Y >= Math.Min(startPoint.Y, endPoint.Y) && driveIndex.Y <= Math.Max(startPoint.Y, endPoint.Y)) ||
                    (driveIndex.X >= startPoint.X && driveIndex.X <= endPoint.X && driveIndex.Y >= Math.Min(startPoint.Y, endPoint.Y) && driveIndex.Y <= Math.Max(startPoint.Y, endPoint.Y)))
                {
                    if (Math.Abs(endPoint.X - startPoint.X) > 0.00001)
                    {
                        // Distance from the point to y = m·x + b is |m·x − y + b| / √(m² + 1); for
                        // a line from (0,0) to (10,10), m is 1 and b is 0, so point (5,7) gives 2
                        // / 1.414 ≈ 1.41, a hit for width 1 whose limit is 3.
                        double controlPoint = (startPoint.Y - endPoint.Y) / (double)(startPoint.X - endPoint.X);
                        double windowPush = startPoint.Y - controlPoint * startPoint.X;

                        processorElement = Math.Abs(controlPoint * driveIndex.X - driveIndex.Y + windowPush) / Math.Sqrt(controlPoint * controlPoint + 1) <= lineHandle + 2;
                    }
                    else
                    {
                        // For a vertical segment the horizontal distance from the line is the
                        // whole distance.
                        processorElement = Math.Abs(driveIndex.X - startPoint.X) <= lineHandle + 2;
                    }
                }
                else
                {
                    processorElement = false;
                }
            }

            return processorElement;
        }

        /// <summary>
        /// True when screen point (tag, wrapper) lies inside a 12 by 12 box centred on
        /// fontCollection, after DisposeComponent converts it and the view offsets are added.
        /// </summary>
        private bool SortSelection(int tag, int wrapper, PdfPoint fontCollection)
        {
            System.Drawing.Point componentQueue = lastOutput.DisposeComponent(fontCollection.X, fontCollection.Y);

            System.Drawing.Rectangle element = new System.Drawing.Rectangle(
                lastOutput.DisconnectAddin + componentQueue.X - 6,
                lastOutput.SearchNetwork + componentQueue.Y - 6,
                12,
                12);

            return element.Contains(tag, wrapper);
        }

        /// <summary>
        /// Returns ConfigSerializer.fontCollection when the point is on either endpoint grip, else
        /// ConfigSerializer.previousMessage.
        /// </summary>
        internal override ConfigSerializer CheckPackage(int tag, int wrapper, System.Drawing.Rectangle fontCollection)
        {
            if (SortSelection(tag, wrapper, (previousContainer as PdfVisualLineAnnotation).StartPoint) ||
                SortSelection(tag, wrapper, (previousContainer as PdfVisualLineAnnotation).EndPoint))
            {
                return ConfigSerializer.fontCollection;
            }

            return ConfigSerializer.previousMessage;
        }

        internal override LineQueue AllocateTreeNode(object tag)
        {
            // tag must be a boxed System.Drawing.Point, or this cast throws.
            System.Drawing.Point bufferPartition = (System.Drawing.Point)tag;

            // 0 when the start grip is under the point, otherwise 1, so a point on neither grip
            // still selects the end point.
            int switchTuple = SortSelection(bufferPartition.X, bufferPartition.Y, (previousContainer as PdfVisualLineAnnotation).StartPoint) ? 0 : 1;

            BookmarkStream annotationSelector = new BookmarkStream(windowCollection as PdfDocumentView, this);

            PdfPoint startPoint = (previousContainer as PdfVisualLineAnnotation).StartPoint;
            PdfPoint endPoint = (previousContainer as PdfVisualLineAnnotation).EndPoint;

            // Endpoints go through JoinDirectory as floating points and get the same offsets as
            // the grips.
            System.Drawing.PointF windowPoint = lastOutput.JoinDirectory(startPoint.X, startPoint.Y);

            windowPoint.X += lastOutput.DisconnectAddin;
            windowPoint.Y += lastOutput.SearchNetwork;

            System.Drawing.PointF bufferChain = lastOutput.JoinDirectory(endPoint.X, endPoint.Y);

            bufferChain.X += lastOutput.DisconnectAddin;
            bufferChain.Y += lastOutput.SearchNetwork;

            // Passes the grip index first, then both screen endpoints in start, end order.
            annotationSelector.RemoveServer(new object[] { switchTuple, new System.Drawing.PointF[] { windowPoint, bufferChain } });

            return annotationSelector;
        }

        /// <summary>
        /// Draws endpoint grips only when wrapper is true, using the view's resize adorner at index
        /// 0 cast to DomainEventArgs.
        /// </summary>
        protected override void ShowDevice(System.Drawing.Graphics tag, bool wrapper)
        {
            PdfDocumentView viewWin = (PdfDocumentView)windowCollection;
            DomainEventArgs windowQueue = (DomainEventArgs)viewWin.GetAnnotationResizeAdorner(0);

            if (wrapper)
            {
                // The brush is set on the appearance for both InsertDisk calls and cleared before
                // the using block disposes it, so the appearance is not left holding a disposed
                // brush.
                using (System.Drawing.SolidBrush checkAnnotation = windowQueue.DisposeMethod(viewWin.AnnotationSelectionRectangleAppearance))
                {
                    viewWin.AnnotationSelectionRectangleAppearance.FormatReference = checkAnnotation;

                    PdfPoint startPoint = (previousContainer as PdfVisualLineAnnotation).StartPoint;
                    System.Drawing.Point componentPartition = lastOutput.DisposeComponent(startPoint.X, startPoint.Y);

                    windowQueue.InsertDisk(tag, lastOutput.DisconnectAddin + componentPartition.X, lastOutput.SearchNetwork + componentPartition.Y, viewWin.AnnotationSelectionRectangleAppearance);

                    PdfPoint endPoint = (previousContainer as PdfVisualLineAnnotation).EndPoint;
                    System.Drawing.Point componentAddin = lastOutput.DisposeComponent(endPoint.X, endPoint.Y);

                    windowQueue.InsertDisk(tag, lastOutput.DisconnectAddin + componentAddin.X, lastOutput.SearchNetwork + componentAddin.Y, viewWin.AnnotationSelectionRectangleAppearance);

                    viewWin.AnnotationSelectionRectangleAppearance.FormatReference = null;
                }
            }
        }

        #endregion
    }
}
