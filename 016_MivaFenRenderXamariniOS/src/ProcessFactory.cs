/*
 * Splits a polyline into pieces that follow a repeating pattern of lengths. Vertices arrive
 * through ProcessActivator into an OutlineStack, and BuildTextFile and DisposeWindow set the
 * pattern and its starting offset. RebuildResource then works as a state machine: each call emits
 * one point through its ref arguments and returns a command code, or 0 when finished. The pattern
 * position lives in currentIndex and clipInterpolationScan and carries across vertices, so a piece
 * can continue round a corner.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using System;

    internal class ProcessFactory : ConfigConverter
    {
        private const int maximumCurvePoints = 32;

        private enum SelectionStream
        {
            InitializeSegment,
            InitializeSpan,
            GetNextLine,
            ReturnNext,
        }

        /// <summary>
        /// Holds at most 32 lengths, always added in pairs, so yCount stays even.
        /// </summary>
        private double[] ys;

        /// <summary>
        /// Length of the current segment still to be walked.
        /// </summary>
        private double deltaScan;

        private uint yCount;

        private double interpolation;

        /// <summary>
        /// Distance already consumed inside ys[currentIndex].
        /// </summary>
        private double clipInterpolationScan;

        private uint currentIndex;

        private ConfigOptions nextPoint;

        private ConfigOptions endPoint;

        private OutlineStack renderingBezierSegment;

        /// <summary>
        /// Nonzero marks the path as closed; it is set from AssistantContext.SortMenu when the type
        /// is neither of the two point kinds.
        /// </summary>
        private int bitmapY;

        private SelectionStream controlPoint;

        private int vertexIndex;

        private double elapsedScan;

        private double fixedY;

        internal ProcessFactory()
        {
            this.ys = new double[maximumCurvePoints];
            this.renderingBezierSegment = new OutlineStack();
            this.controlPoint = SelectionStream.InitializeSegment;
            this.interpolation = 0.0;
        }

        internal void UpdateCondition()
        {
            this.elapsedScan = 0d;
            this.yCount = 0;
            this.clipInterpolationScan = 0d;
            this.currentIndex = 0;
        }

        /// <summary>
        /// Appends a pair only while fewer than 32 lengths are stored; because yCount grows by two
        /// from zero, the last pair fills indices 30 and 31 and any later pairs are ignored.
        /// </summary>
        internal void BuildTextFile(double a, double m)
        {
            if (this.yCount < 32)
            {
                this.elapsedScan += a + m;
                this.ys[this.yCount++] = a;
                this.ys[this.yCount++] = m;
            }
        }

        /// <summary>
        /// Keeps the signed value so that RebuildResource re-applies the offset at each start only
        /// when it is not negative; a negative start is applied just once, here, by its magnitude.
        /// </summary>
        internal void DisposeWindow(double starty)
        {
            this.fixedY = starty;

            this.UnregisterServer(Math.Abs(starty));
        }

        /// <summary>
        /// Walks the pattern forward by start, wrapping to index 0 after the last length; pattern
        /// 5,3 with start 6 ends at index 1 with 1 unit of ys[1] used.
        /// </summary>
        internal void UnregisterServer(double start)
        {
            this.currentIndex = 0;
            this.clipInterpolationScan = 0d;

            while (start > 0)
            {
                if (start > this.ys[this.currentIndex])
                {
                    start -= this.ys[this.currentIndex];
                    this.currentIndex++;
                    this.clipInterpolationScan = 0d;

                    if (this.currentIndex >= this.yCount)
                    {
                        this.currentIndex = 0;
                    }
                }
                else
                {
                    this.clipInterpolationScan = start;
                    start = 0;
                }
            }
        }

        internal override void SortMenu()
        {
            this.controlPoint = SelectionStream.InitializeSegment;
            this.renderingBezierSegment.syncObjectCollection.Clear();
            this.bitmapY = 0;
        }

        internal override void ProcessActivator(double x, double y, int type)
        {
            this.controlPoint = SelectionStream.InitializeSegment;

            if (AssistantContext.HideBitmap(type))
            {
                this.renderingBezierSegment.AllocateDirectory(new ConfigOptions(x, y));
            }
            else if (AssistantContext.PublishConnection(type))
            {
                this.renderingBezierSegment.ToggleOptions(new ConfigOptions(x, y));
            }
            else
            {
                this.bitmapY = AssistantContext.SortMenu(type);
            }
        }

        /// <summary>
        /// Only the first call after new input closes the vertex list and shortens it; later calls
        /// just reset the state and vertexIndex.
        /// </summary>
        internal override void UncheckOptions(int found)
        {
            if (this.controlPoint == SelectionStream.InitializeSegment)
            {
                this.renderingBezierSegment.ResolveCommand(this.bitmapY != 0);
                this.ViewView(this.renderingBezierSegment, this.interpolation, this.bitmapY);
            }

            this.controlPoint = SelectionStream.InitializeSpan;
            this.vertexIndex = 0;
        }

        /// <summary>
        /// Shortens the polyline's end by deltaPos. Trailing vertices whose incoming segment (the
        /// ScanX of the vertex before) fits in the remaining amount are removed and their lengths
        /// subtracted; the new last point is then pulled back along its segment. Example: p=(0,0),
        /// t=(10,0), ScanX 10 and deltaPos 4 give temppos 0.6 and t=(6,0). If fewer than two
        /// vertices remain, the list is cleared.
        /// </summary>
        internal void ViewView(OutlineStack points, double deltaPos, int close = 0)
        {
            if (deltaPos > 0)
            {
                if (points.syncObjectCollection.Count > 1)
                {
                    int i;
                    for (i = points.syncObjectCollection.Count - 2; i > 0; i--)
                    {
                        var cache = points.syncObjectCollection[i].ScanX;

                        if (cache > deltaPos)
                        {
                            break;
                        }

                        points.syncObjectCollection.RemoveAt(points.syncObjectCollection.Count - 1);
                        deltaPos -= cache;
                    }

                    if (points.syncObjectCollection.Count < 2)
                    {
                        points.syncObjectCollection.Clear();
                        return;
                    }

                    i = points.syncObjectCollection.Count - 1;

                    var p = points.syncObjectCollection[i - 1];
                    var t = points.syncObjectCollection[i];

                    var temppos = (p.ScanX - deltaPos) / p.ScanX;

                    var tx = p.X + ((t.X - p.X) * temppos);
                    var ty = p.Y + ((t.Y - p.Y) * temppos);

                    t.X = tx;
                    t.Y = ty;

                    // If p.AttachView rejects the moved point, that point is dropped.
                    if (!p.AttachView(t))
                    {
                        points.syncObjectCollection.RemoveAt(points.syncObjectCollection.Count - 1);
                    }

                    points.ResolveCommand(close != 0);
                }
            }
        }

        /// <summary>
        /// Each call resumes from controlPoint. The loop runs while AssistantContext.AddActivity
        /// rejects found; the empty and finished cases set found to 0 and break out of the switch
        /// to reach that test.
        /// </summary>
        internal override int RebuildResource(ref double x1, ref double y1)
        {
            var found = 1;

            while (!AssistantContext.AddActivity(found))
            {
                switch (this.controlPoint)
                {
                    case SelectionStream.InitializeSegment:
                    case SelectionStream.InitializeSpan:
                        if (this.controlPoint == SelectionStream.InitializeSegment)
                        {
                            this.UncheckOptions(0);
                        }

                        // Needs at least one pattern pair and two vertices; otherwise nothing is
                        // emitted.
                        if (this.yCount < 2 || this.renderingBezierSegment.syncObjectCollection.Count < 2)
                        {
                            found = 0;
                            break;
                        }

                        this.controlPoint = SelectionStream.GetNextLine;
                        this.vertexIndex = 1;
                        this.nextPoint = this.renderingBezierSegment.syncObjectCollection[0];
                        this.endPoint = this.renderingBezierSegment.syncObjectCollection[1];

                        this.deltaScan = this.nextPoint.ScanX;
                        x1 = this.nextPoint.X;
                        y1 = this.nextPoint.Y;

                        // Restarts the pattern at the stored offset for each new path; a negative
                        // fixedY skips this.
                        if (this.fixedY >= 0d)
                        {
                            this.UnregisterServer(this.fixedY);
                        }

                        return 1;

                    case SelectionStream.GetNextLine:
                        var remainder = this.ys[this.currentIndex] - this.clipInterpolationScan;

                        // Odd pattern indices give code 1, the same code as the first point, and
                        // even indices give 2; the code reflects the entry being finished.
                        var offset = (this.currentIndex & 1) != 0 ? 1 : 2;

                        // The segment outlasts the current pattern entry, so a point is placed
                        // inside it, deltaScan back from endPoint. Example: a segment of length 10
                        // with pattern 3,2 emits a point 3 along (code 2), then a point 5 along
                        // (code 1), while deltaScan goes 10, 7, 5.
                        if (this.deltaScan > remainder)
                        {
                            this.deltaScan -= remainder;
                            this.currentIndex++;

                            if (this.currentIndex >= this.yCount)
                            {
                                this.currentIndex = 0;
                            }

                            this.clipInterpolationScan = 0d;

                            y1 = this.endPoint.Y - (this.endPoint.Y - this.nextPoint.Y) * this.deltaScan / this.nextPoint.ScanX;
                            x1 = this.endPoint.X - (this.endPoint.X - this.nextPoint.X) * this.deltaScan / this.nextPoint.ScanX;

                            return offset;
                        }

                        // The rest of the segment fits in this entry, so its end vertex is emitted
                        // and the walk moves to the next segment, keeping the pattern position.
                        this.clipInterpolationScan += this.deltaScan;
                        y1 = this.endPoint.Y;
                        x1 = this.endPoint.X;

                        this.vertexIndex++;
                        this.nextPoint = this.endPoint;
                        this.deltaScan = this.nextPoint.ScanX;

                        // A closed path walks one extra segment back to vertex 0 and ends once
                        // vertexIndex passes Count; an open path ends when vertexIndex reaches
                        // Count.
                        if (this.bitmapY != 0)
                        {
                            if (this.vertexIndex > this.renderingBezierSegment.syncObjectCollection.Count)
                            {
                                this.controlPoint = SelectionStream.ReturnNext;
                                return offset;
                            }

                            this.endPoint = this.renderingBezierSegment.syncObjectCollection[this.vertexIndex >= this.renderingBezierSegment.syncObjectCollection.Count ? 0 : this.vertexIndex];

                            return offset;
                        }

                        if (this.vertexIndex >= this.renderingBezierSegment.syncObjectCollection.Count)
                        {
                            this.controlPoint = SelectionStream.ReturnNext;
                            return offset;
                        }

                        this.endPoint = this.renderingBezierSegment.syncObjectCollection[this.vertexIndex];

                        return offset;
                    case SelectionStream.ReturnNext:
                        found = 0;
                        break;
                }
            }

            return 0;
        }
    }
}
