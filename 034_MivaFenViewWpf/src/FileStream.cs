/*
 * Supports line annotations in the WPF view by hit-testing a line against a rectangle or a point,
 * finding its endpoint grips, and building the state and resize-handle objects used to edit it.
 * Line geometry is worked in page coordinates from the shared generator. Grips are tested in
 * control coordinates from generator.ClearAspect plus the FindDevice and SaveDomain offsets.
 * HideMemory and CleanDeployment both go through SelectWindow, so changing the grip size changes
 * which endpoint is picked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MivaFen.Annotations;
using System.Windows.Shapes;
using MivaFen.View.Annotations;
using MivaFen.Graphics;
using MivaFen.Models;

namespace MivaFen.View.Wpf
{
    internal class FileStream : AspectLoader
    {
        internal FileStream(PdfVisualLineAnnotation annotation, GroupDictionary owner) : base(annotation, owner)
        {
        }

        /// <summary>
        /// Returns 255 while the underlying annotation is not Locked and 0 once it is.
        /// </summary>
        internal override int LoadXmlFile()
        {
            if (!this.nodeHandle.Annotation.Locked)
            {
                return 255;
            }

            return 0;
        }

        /// <summary>
        /// After rejecting a line whose endpoints both lie past the same edge of the box, a
        /// non-vertical line is treated as y = k(x - start.X) + start.Y. It is accepted if it
        /// crosses any edge inside the box widened by half the line width times 1.41. Example: for
        /// (0,0)-(10,10) with width 2 and a box with left 2, top 3, right 8 and bottom 9, the line
        /// is at y=2 when x=2, which lies in (1.59, 10.41), so the result is true.
        /// </summary>
        internal override bool PrintMenuItem(Rect bounds)
        {
            PdfVisualRectangle rectangle = generator.LoadToolbox(bounds);
            double rectLeft = rectangle.Left;
            double rectTop = rectangle.Top;
            double rectRight = rectangle.Left + rectangle.Width;
            double rectBottom = rectangle.Top + rectangle.Height;

            PdfPoint start = ((PdfVisualLineAnnotation)this.nodeHandle).StartPoint;
            PdfPoint end = ((PdfVisualLineAnnotation)this.nodeHandle).EndPoint;
            if ((start.X <= rectLeft && end.X <= rectLeft) || (start.Y <= rectTop && end.Y <= rectTop) || (start.X >= rectRight && end.X >= rectRight) || (start.Y >= rectBottom && end.Y >= rectBottom))
            {
                return false;
            }

            // A nearly vertical line that passed the rejection test falls through to the final
            // true without dividing by its near-zero run.
            if (Math.Abs(end.X - start.X) > 0.00001)
            {
                double k = (end.Y - start.Y) / (end.X - start.X);
                double expand = (((PdfVisualLineAnnotation)this.nodeHandle).Line.Width / 2) * 1.41;

                double y = k * (rectLeft - start.X) + start.Y;
                if (y > (rectTop - expand) && y < (rectBottom + expand))
                {
                    return true;
                }

                y = k * (rectRight - start.X) + start.Y;
                if (y > (rectTop - expand) && y < (rectBottom + expand))
                {
                    return true;
                }

                // An exactly horizontal line that gets this far has already returned true at the
                // left-edge check, because its constant Y lies between top and bottom, so k is not
                // zero here.
                double x = (rectTop - start.Y) / k + start.X;
                if (x > (rectLeft - expand) && x < (rectRight + expand))
                {
                    return true;
                }

                x = (rectBottom - start.Y) / k + start.X;
                if (x > (rectLeft - expand) && x < (rectRight + expand))
                {
                    return true;
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Refines the base hit-test. The endpoints are ordered by X, the position must lie within
        /// the segment's extent, and its perpendicular distance to the line must not exceed the
        /// line width plus 2. Example: for (0,0)-(4,4) with width 1 and position (3,1), the tangent
        /// is 1 and the shift is 0, so the distance is |3-1|/√2 ≈ 1.41, which is at most 3, so the
        /// line is selected.
        /// </summary>
        internal override bool SortMethod(int x, int y)
        {
            bool isSelected = base.SortMethod(x, y);
            if (isSelected)
            {
                PdfPoint position = generator.SearchNode(x, y);
                PdfPoint start = ((PdfVisualLineAnnotation)this.nodeHandle).StartPoint;
                PdfPoint end = ((PdfVisualLineAnnotation)this.nodeHandle).EndPoint;
                double lineWidth = ((PdfVisualLineAnnotation)this.nodeHandle).Line.Width;
                if (start.X > end.X)
                {
                    double temp = start.X;
                    start.X = end.X;
                    end.X = temp;
                    temp = start.Y;
                    start.Y = end.Y;
                    end.Y = temp;
                }
                // Near-flat lines check only the X range, and near-vertical lines only the Y
                // range, so a position beside a thin line's almost empty bounding box can still
                // reach the distance test.
                bool isHorizontal = Math.Abs(start.Y - end.Y) < 1;
                bool isVertical = Math.Abs(start.X - end.X) < 1;
                if ((isHorizontal && (position.X >= start.X && position.X <= end.X)) || (isVertical && (position.Y >= Math.Min(start.Y, end.Y) && position.Y <= Math.Max(start.Y, end.Y))) || (position.X >= start.X && position.X <= end.X && position.Y >= Math.Min(start.Y, end.Y) && position.Y <= Math.Max(start.Y, end.Y)))
                {
                    if (Math.Abs(end.X - start.X) > 0.00001)
                    {
                        double tangent = (start.Y - end.Y) / (start.X - end.X);
                        double shift = start.Y - tangent * start.X;
                        isSelected = (Math.Abs(tangent * position.X - position.Y + shift) / Math.Sqrt(tangent * tangent + 1)) <= lineWidth + 2;
                    }
                    else
                    {
                        // With no run, the distance is just the horizontal offset from the line's
                        // X.
                        isSelected = Math.Abs(position.X - start.X) <= lineWidth + 2;
                    }
                }
                else
                {
                    isSelected = false;
                }
            }
            return isSelected;
        }

        /// <summary>
        /// Returns true when (x, y) lies within 6 units on each side of the point's control
        /// position.
        /// </summary>
        private bool SelectWindow(double x, double y, PdfPoint point)
        {
            Point childPoint = generator.ClearAspect(point.X, point.Y);
            Rect rect = new Rect(generator.FindDevice + childPoint.X - 6, generator.SaveDomain + childPoint.Y - 6, 12, 12);
            return rect.Contains(x, y);
        }

        /// <summary>
        /// Maps the MemoryDictionary's DisconnectStub and IncreaseProcess positions through
        /// GenerateTextFile.ShowGroup and sets them as the line's start and end points. Before that
        /// it sets DeleteFunction and stores x, y and the editor's actual size, each passed through
        /// lastColor.ExtractEmulator.
        /// </summary>
        internal override void RegisterAction(double x, double y)
        {
            MemoryDictionary dictionary = this.idCollection as MemoryDictionary;
            Point reversedPoint = generator.GenerateTextFile.ShowGroup(dictionary.DisconnectStub.X, dictionary.DisconnectStub.Y);
            Point reverPoint = generator.GenerateTextFile.ShowGroup(dictionary.IncreaseProcess.X, dictionary.IncreaseProcess.Y);
            this.nodeHandle.DeleteFunction = true;
            this.wrapperCollection = this.lastColor.ExtractEmulator(x);
            this.log = this.lastColor.ExtractEmulator(y);
            this.nodeCount = this.lastColor.ExtractEmulator(this.idCollection.ActualWidth);
            this.reasonCount = this.lastColor.ExtractEmulator(this.idCollection.ActualHeight);
            (this.nodeHandle.Annotation as PdfLineAnnotation).SetPoints(new PdfPoint(reversedPoint.X, reversedPoint.Y), new PdfPoint(reverPoint.X, reverPoint.Y));
        }

        /// <summary>
        /// Returns childVersion when (x, y) is on either endpoint grip, checking the start first,
        /// and uriInitialized otherwise.
        /// </summary>
        internal override DirectorySettings HideMemory(int x, int y, Rect bounds)
        {
            if (this.SelectWindow(x, y, ((PdfVisualLineAnnotation)this.nodeHandle).StartPoint) || this.SelectWindow(x, y, ((PdfVisualLineAnnotation)this.nodeHandle).EndPoint))
            {
                return DirectorySettings.childVersion;
            }
            return DirectorySettings.uriInitialized;
        }

        internal override DriveAttribute CleanDeployment(object position)
        {
            Point point = (Point)position;
            // Index 0 picks the start point only when the position is on its grip; any other
            // position, including one on neither grip, gives 1.
            int anchorPos = (!this.SelectWindow(point.X, point.Y, ((PdfVisualLineAnnotation)this.nodeHandle).StartPoint)) ? 1 : 0;
            BitmapEventArgs args = new BitmapEventArgs(this.lastColor, this);
            PdfPoint start = ((PdfVisualLineAnnotation)this.nodeHandle).StartPoint;
            PdfPoint end = ((PdfVisualLineAnnotation)this.nodeHandle).EndPoint;
            Point startPoint = generator.ClearAspect(start.X, start.Y);
            Point endPoint = generator.ClearAspect(end.X, end.Y);
            object[] paramObj = new object[] { anchorPos, new Point[] { startPoint, endPoint } };
            args.ChangePage(paramObj);
            return args;
        }

        internal override ControlStream OrderAspect(int index, bool option)
        {
            (this.idCollection as MemoryDictionary).ToggleBuilder();
            ControlStream anchor = null;
            // The handle class follows lastColor.ResizeHandleStyle; any style other than these
            // three leaves anchor null.
            switch (this.lastColor.ResizeHandleStyle)
            {
                case ResizeHandleStyle.Round:
                    anchor = new SymbolEventArgs(this.idCollection as WindowEditor, index, option);
                    break;
                case ResizeHandleStyle.Square:
                    anchor = new ProjectLoader(this.idCollection as WindowEditor, index, option);
                    break;
                case ResizeHandleStyle.Diamond:
                    anchor = new SolutionCollection(this.idCollection as WindowEditor, index, option);
                    break;
            }
            return anchor;
        }

        /// <summary>
        /// Creates a MemoryDictionary, the type that RegisterAction and OrderAspect cast
        /// idCollection to.
        /// </summary>
        internal override WindowEditor SaveTemplate()
        {
            return new MemoryDictionary(this);
        }
    }
}
