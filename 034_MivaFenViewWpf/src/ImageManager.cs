/*
 * Adapts a line annotation to the ServerSettings base and supplies its geometry: a
 * rectangle-overlap test, a hit test against the drawn stroke, and endpoint handles.
 * CleanReference centres a 12×12 screen box on an endpoint. DisableToolbar and SearchPlugin use
 * that box to tell whether the pointer is on the start or end handle. UncheckNode writes the
 * SelectionDictionary's two points back to the annotation.
 */
namespace MivaFen.View.Wpf
{
    using System;
    using System.Windows;
    using MivaFen.Annotations;
    using MivaFen.Graphics;
    using MivaFen.View.Annotations;
    internal class ImageManager : ServerSettings
    {
        internal ImageManager(global::MivaFen.View.Annotations.PdfVisualLineAnnotation attachAction, ConnectionEditor debugCommand)
            : base((global::MivaFen.View.Annotations.PdfVisualAnnotation)attachAction, debugCommand) { }
        internal override int AttachOptions()
        {
            if (!this.windowSet.Annotation.Locked)
            {
                return 255;
            }
            return 0;
        }
        /// <summary>
        /// Tests whether the line may overlap the rectangle that AllocateForm produces. The
        /// edge-crossing checks use the infinite line through both endpoints, padded by w.
        /// </summary>
        internal override bool ResolveNetwork(Rect editorHandler)
        {
            PdfVisualRectangle vls = this.nextVersion.AllocateForm(editorHandler);
            double x1 = vls.Left;
            double y1 = vls.Top;
            double x2 = vls.Left + vls.Width;
            double y2 = vls.Top + vls.Height;
            PdfPoint p1 = ((PdfVisualLineAnnotation)this.windowSet).StartPoint;
            PdfPoint p2 = ((PdfVisualLineAnnotation)this.windowSet).EndPoint;
            // Rejects early when both endpoints lie on or beyond the same side of the rectangle,
            // because then the segment cannot cross it.
            if (p1.X <= x1 && p2.X <= x1 || p1.Y <= y1 && p2.Y <= y1 || p1.X >= x2 && p2.X >= x2 || p1.Y >= y2 && p2.Y >= y2)
            {
                return false;
            }
            // A line with |dx| ≤ 0.00001 counts as vertical, and having passed the rejection above
            // it reaches the final return true.
            if (Math.Abs(p2.X - p1.X) > 0.00001)
            {
                double a = (p2.Y - p1.Y) / (p2.X - p1.X);
                // Pads the edges by half the stroke width times 1.41, roughly √2, so a thick
                // stroke that touches a corner diagonally still counts.
                double w = ((PdfVisualLineAnnotation)this.windowSet).Line.Width / 2 * 1.41;
                // Finds y where the line meets the left edge. For example, slope 2 through (−5,−5)
                // with x1 = 0 gives 5, which is inside a 0..10 box.
                double tt1 = a * (x1 - p1.X) + p1.Y;
                if (tt1 > y1 - w && tt1 < y2 + w)
                {
                    return true;
                }
                tt1 = a * (x2 - p1.X) + p1.Y;
                if (tt1 > y1 - w && tt1 < y2 + w)
                {
                    return true;
                }
                // Solves for x at the top and bottom edges. A horizontal line that passed the
                // rejection has already matched the left-edge test.
                tt1 = (y1 - p1.Y) / a + p1.X;
                if (tt1 > x1 - w && tt1 < x2 + w)
                {
                    return true;
                }
                tt1 = (y2 - p1.Y) / a + p1.X;
                if (tt1 > x1 - w && tt1 < x2 + w)
                {
                    return true;
                }
                return false;
            }
            return true;
        }
        /// <summary>
        /// Adds a hit test on top of the base check. The point is mapped to page coordinates, must
        /// fall inside the endpoints' box, and must lie within width + 2 of the line.
        /// </summary>
        internal override bool ExitTextFile(int deviceOffset, int textView)
        {
            bool result = base.ExitTextFile(deviceOffset, textView);
            if (result)
            {
                PdfPoint p = this.nextVersion.IncreaseCondition(deviceOffset, textView);
                PdfPoint p1 = ((PdfVisualLineAnnotation)this.windowSet).StartPoint;
                PdfPoint p2 = ((PdfVisualLineAnnotation)this.windowSet).EndPoint;
                double width = ((PdfVisualLineAnnotation)this.windowSet).Line.Width;
                // Orders the endpoints so that p1.X ≤ p2.X for the range checks below, and swaps Y
                // along with X to keep each pair together.
                if (p1.X > p2.X)
                {
                    double ntm = p1.X;
                    p1.X = p2.X;
                    p2.X = ntm;
                    ntm = p1.Y;
                    p1.Y = p2.Y;
                    p2.Y = ntm;
                }
                // A line with less than 1 unit of spread in one axis only needs the point inside
                // the other axis's range, because its box is too thin to hit.
                bool h = Math.Abs(p1.Y - p2.Y) < 1;
                bool v = Math.Abs(p1.X - p2.X) < 1;
                if ((h && p.X >= p1.X && p.X <= p2.X) || (v && p.Y >= Math.Min(p1.Y, p2.Y) && p.Y <= Math.Max(p1.Y, p2.Y)) || 
                    (p.X >= p1.X && p.X <= p2.X && p.Y >= Math.Min(p1.Y, p2.Y) && p.Y <= Math.Max(p1.Y, p2.Y)))
                {
                    if (Math.Abs(p2.X - p1.X) > 0.00001)
                    {
                        double k = (p1.Y - p2.Y) / (p1.X - p2.X);
                        double b = p1.Y - k * p1.X;
                        // Measures the distance from p to y = kx + b. For example, the line
                        // (0,0)-(10,10) with width 1 and p at (5,6) gives |5−6|/√2 ≈ 0.71 ≤ 3, a
                        // hit.
                        result = Math.Abs(k * p.X - p.Y + b) / Math.Sqrt(k * k + 1) <= width + 2;
                    }
                    else
                    {
                        result = Math.Abs(p.X - p1.X) <= width + 2;
                    }
                }
                else
                {
                    result = false;
                }
            }
            return result;
        }
        /// <summary>
        /// True when (accumulatedLength, x2) falls in a 12×12 box centred on p's screen position,
        /// which is ClearResource's result offset by BatchBuildEditor and GenerateTextFile.
        /// </summary>
        private bool CleanReference(double accumulatedLength, double x2, PdfPoint p)
        {
            Point lr = this.nextVersion.ClearResource(p.X, p.Y);
            Rect mrtg = new Rect(this.nextVersion.BatchBuildEditor + lr.X - 6, this.nextVersion.GenerateTextFile + lr.Y - 6, 12, 12);
            return mrtg.Contains(accumulatedLength, x2);
        }
        /// <summary>
        /// Sets AttachFunction and stores the position and reasonPosition's size through
        /// ProcessTeltanex. It then sets the line to the PrintMemory-mapped CloneLine and ExitDrive
        /// points.
        /// </summary>
        internal override void UncheckNode(double externalNode, double y1)
        {
            SelectionDictionary memory = this.reasonPosition as SelectionDictionary;
            Point p1 = this.nextVersion.FreeTreeNode.PrintMemory(memory.CloneLine.X, memory.CloneLine.Y);
            Point p2 = this.nextVersion.FreeTreeNode.PrintMemory(memory.ExitDrive.X, memory.ExitDrive.Y);
            this.windowSet.AttachFunction = true;
            this.messagePosition = this.sessionToken.ProcessTeltanex(externalNode);
            this.versionSet = this.sessionToken.ProcessTeltanex(y1);
            this.optionsLength = this.sessionToken.ProcessTeltanex(this.reasonPosition.ActualWidth);
            this.rootWrapper = this.sessionToken.ProcessTeltanex(this.reasonPosition.ActualHeight);
            (((PdfVisualLineAnnotation)this.windowSet).Annotation as PdfLineAnnotation).SetPoints(new PdfPoint(p1.X, p1.Y), new PdfPoint(p2.X, p2.Y));
        }
        internal override ProjectType DisableToolbar(int center, int mtu, Rect sizeEntity)
        {
            if (this.CleanReference(center, mtu, ((PdfVisualLineAnnotation)this.windowSet).StartPoint) || this.CleanReference(center, mtu, ((PdfVisualLineAnnotation)this.windowSet).EndPoint))
            {
                return ProjectType.previousVersion;
            }
            return ProjectType.dataPosition;
        }
        internal override StubToken SearchPlugin(object active)
        {
            Point p = (Point)active;
            // Gives 0 when the pointer is on the start handle and 1 otherwise, including when it
            // is on neither handle.
            int dragHandle = !this.CleanReference(p.X, p.Y, ((PdfVisualLineAnnotation)this.windowSet).StartPoint) ? 1 : 0;
            QueueTable queue = new QueueTable(this.sessionToken, this);
            PdfPoint p1 = ((PdfVisualLineAnnotation)this.windowSet).StartPoint;
            PdfPoint p2 = ((PdfVisualLineAnnotation)this.windowSet).EndPoint;
            Point op1 = this.nextVersion.ClearResource(p1.X, p1.Y);
            Point op2 = this.nextVersion.ClearResource(p2.X, p2.Y);
            queue.AllocateForm(new object[] { dragHandle, new Point[] { op1, op2 } });
            return queue;
        }
        internal override BitmapProvider JoinRegistry(int internalOffset, bool formState)
        {
            (this.reasonPosition as SelectionDictionary).UnregisterBitmap();
            BitmapProvider result = null;
            // Any style other than the three below leaves result null.
            switch (this.sessionToken.ResizeHandleStyle)
            {
                case ResizeHandleStyle.Round:
                    result = new EditorEventArgs(this.reasonPosition as MemoryResolver, internalOffset, formState);
                    break;
                case ResizeHandleStyle.Square:
                    result = new EmulatorSite(this.reasonPosition as MemoryResolver, internalOffset, formState);
                    break;
                case ResizeHandleStyle.Diamond:
                    result = new DeviceOptions(this.reasonPosition as MemoryResolver, internalOffset, formState);
                    break;
            }
            return result;
        }
        /// <summary>
        /// Creates the SelectionDictionary type that UncheckNode and JoinRegistry cast
        /// reasonPosition to.
        /// </summary>
        internal override MemoryResolver InsertStore()
        {
            return new SelectionDictionary(this);
        }
    }
}
