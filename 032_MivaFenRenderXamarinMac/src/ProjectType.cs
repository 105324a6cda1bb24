/*
 * Splits a polyline into dash and gap pieces and returns one point per call. BuildDomain collects
 * points into a PaneTree until AllocateActivity ends the subpath and trims its end by trimLength.
 * DisconnectMemory then walks the segments, using the length stored on each point, against the
 * pattern loaded by OpenSolution, ChangePage and UncheckStub. The pattern position (dashIndex,
 * dashOffset) and the walk position (currentPoint, nextPoint, segmentRemaining) carry over between
 * calls. UpdateComponent clears the path to start a new one.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class ProjectType : LineConverter
    {
        private enum WalkState
        {
            Building,
            Closed,
            Walking,
            Finished,
        }

        private const int MaxDashEntries = 32;

        /// <summary>
        /// Alternating lengths: even indexes are dashes, odd indexes are gaps.
        /// </summary>
        private double[] dashArray;
        private double dashLength;
        private uint dashCount;
        private double dashPhase;
        private double trimLength;
        /// <summary>
        /// Distance already used up inside the entry at dashIndex.
        /// </summary>
        private double dashOffset;
        private uint dashIndex;
        /// <summary>
        /// Length still to walk on the segment from currentPoint to nextPoint.
        /// </summary>
        private double segmentRemaining;
        private GroupDictionary currentPoint;
        private GroupDictionary nextPoint;
        private PaneTree polyline;
        /// <summary>
        /// Nonzero marks a closed subpath, which adds a segment from the last point back to the
        /// first.
        /// </summary>
        private int closeFlags;
        private WalkState state;
        /// <summary>
        /// Index of nextPoint in the polyline; for a closed path it may equal the point count,
        /// which means point 0.
        /// </summary>
        private int pointIndex;

        /// Constructor.
        internal ProjectType()
        {
            dashArray = new double[MaxDashEntries];
            polyline = new PaneTree();
            state = WalkState.Building;
            trimLength = 0;
        }

        /// <summary>
        /// Clears the pattern before new pairs are added with ChangePage.
        /// </summary>
        internal void OpenSolution()
        {
            dashLength = 0;
            dashCount = 0;
            dashOffset = 0;
            dashIndex = 0;
        }

        internal void ChangePage(double dash, double gap)
        {
            // dashCount only grows by two, so this check keeps both writes inside the 32-slot
            // array.
            if (dashCount < 32)
            {
                dashLength += dash + gap;
                dashArray[(int) dashCount++] = dash;
                dashArray[(int) dashCount++] = gap;
            }
        }

        /// <summary>
        /// The pattern is placed at the absolute phase now; the sign is kept for DisconnectMemory,
        /// which reapplies only a non-negative phase.
        /// </summary>
        internal void UncheckStub(double phase)
        {
            dashPhase = phase;
            ExtractGroup(Math.Abs(phase));
        }

        // Can slide any fraction along the subpath. Useful for dash patterns.
        internal void ExtractGroup(double distance)
        {
            // Walks the pattern from its start, wrapping at dashCount; e.g. pattern [3, 2] and
            // distance 4 consume the 3-long dash and stop at index 1 with offset 1.
            dashIndex = 0;
            dashOffset = 0;
            while (distance > 0.0)
            {
                if (distance > dashArray[(int) dashIndex])
                {
                    distance -= dashArray[(int) dashIndex];
                    dashIndex++;
                    dashOffset = 0;
                    if (dashIndex >= dashCount)
                        dashIndex = 0;
                }
                else
                {
                    dashOffset = distance;
                    distance = 0.0;
                }
            }
        }

        internal override void UpdateComponent()
        {
            state = WalkState.Building;
            polyline.captionAvailable.Clear();
            closeFlags = 0;
        }

        internal override void BuildDomain(double x, double y, int flags)
        {
            state = WalkState.Building;
            // ActivityContext classifies flags: the point goes in through TestDevice or
            // SortVector, and any other flags only set the close flags.
            if (ActivityContext.JoinOptions(flags))
                polyline.TestDevice(new GroupDictionary(x, y));
            else
            {
                if (ActivityContext.ListLine(flags))
                    polyline.SortVector(new GroupDictionary(x, y));
                else
                    closeFlags = ActivityContext.BuildDomain(flags);
            }
        }

        internal override void AllocateActivity(int flags)
        {
            // The path is finished and trimmed only once; later calls just reset the walk.
            if (state == WalkState.Building)
            {
                polyline.ViewPage(closeFlags != 0);
                SortMenuItem(polyline, trimLength, closeFlags);
            }
            state = WalkState.Closed;
            pointIndex = 0;
        }

        /// <summary>
        /// Shortens a path from its end by distance, using each point's stored length of the
        /// segment that starts there.
        /// </summary>
        internal void SortMenuItem(PaneTree path, double distance,
            int flags = 0)
        {
            if (distance > 0.0)
            {
                if (path.captionAvailable.Count > 1)
                {
                    double dist;

                    var i = path.captionAvailable.Count - 2;
                    // Drops whole trailing segments no longer than the remaining distance; e.g.
                    // lengths A→B 5, B→C 4 and distance 6 remove C and leave 2.
                    for (; i > 0; i--)
                    {
                        dist = path.captionAvailable[i].previousNames;
                        if (dist > distance)
                            break;
                        path.captionAvailable.RemoveAt(path.captionAvailable.Count - 1);
                        distance -= dist;
                    }


                    if (path.captionAvailable.Count < 2)
                    {
                        path.captionAvailable.Clear();
                        return;
                    }
                    i = path.captionAvailable.Count - 1;
                    var pnt1 = path.captionAvailable[i - 1];
                    var pnt2 = path.captionAvailable[i];
                    // Fraction of the last segment that is kept; continuing the example, (5 - 2)/5
                    // = 0.6 moves B to 3 units from A.
                    dist = (pnt1.previousNames - distance)/pnt1.previousNames;
                    var x = pnt1.handlerInitialized + (pnt2.handlerInitialized - pnt1.handlerInitialized)*dist;
                    var y = pnt1.activeKeywords + (pnt2.activeKeywords - pnt1.activeKeywords)*dist;
                    pnt2.handlerInitialized = x;
                    pnt2.activeKeywords = y;
                    // When CheckNetwork on the pair returns false, the moved endpoint is dropped.
                    if (!pnt1.CheckNetwork(pnt2))
                        path.captionAvailable.RemoveAt(path.captionAvailable.Count - 1);
                    path.ViewPage(flags != 0);
                }
            }
        }

        internal override int DisconnectMemory(ref double x,
            ref double y)
        {
            // Cases set flag to 0 when they have nothing to emit, which is handed to
            // ActivityContext.ConnectLine to end the loop.
            var flag = 1;
            while (!ActivityContext.ConnectLine(flag))
            {
                switch (state)
                {
                    case WalkState.Building:
                    case WalkState.Closed:
                        if (state == WalkState.Building)
                            AllocateActivity(0);
                        // Fewer than two pattern entries or two points produce no output.
                        if (dashCount < 2 ||
                            polyline.captionAvailable.Count < 2)
                            flag = 0;
                        else
                        {
                            state = WalkState.Walking;
                            pointIndex = 1;
                            currentPoint = polyline.captionAvailable[0];
                            nextPoint = polyline.captionAvailable[1];
                            segmentRemaining = currentPoint.previousNames;
                            x = currentPoint.handlerInitialized;
                            y = currentPoint.activeKeywords;
                            // A non-negative phase restarts the pattern for each walk; a negative
                            // phase keeps the position left by UncheckStub or an earlier walk.
                            if (dashPhase >= 0.0)
                                ExtractGroup(dashPhase);
                            return 1;
                        }
                        break;
                    case WalkState.Walking:
                        var dashRemaining = dashArray[(int) dashIndex] - dashOffset;
                        // Result 2 for points reached inside a dash entry and 1 inside a gap
                        // entry; the first point of a walk is returned as 1.
                        var result = (dashIndex & 1) != 0 ? 1 : 2;
                        // The current entry ends inside this segment, so the point is interpolated
                        // back from nextPoint; e.g. segment 0→10 with a 3-long dash leaves 7,
                        // giving x = 10 - 10*7/10 = 3.
                        if (segmentRemaining > dashRemaining)
                        {
                            segmentRemaining -= dashRemaining;
                            dashIndex++;
                            if (dashIndex >= dashCount)
                                dashIndex = 0;
                            dashOffset = 0;
                            x = nextPoint.handlerInitialized -
                                               (nextPoint.handlerInitialized - currentPoint.handlerInitialized)*
                                               segmentRemaining/currentPoint.previousNames;
                            y = nextPoint.activeKeywords -
                                                 (nextPoint.activeKeywords - currentPoint.activeKeywords)*segmentRemaining/
                                                 currentPoint.previousNames;
                            return result;
                        }
                        // Otherwise the segment ends inside the entry: its length is added to the
                        // offset, and the vertex itself is returned.
                        dashOffset += segmentRemaining;
                        x = nextPoint.handlerInitialized;
                        y = nextPoint.activeKeywords;
                        pointIndex++;
                        currentPoint = nextPoint;
                        segmentRemaining = currentPoint.previousNames;
                        if (closeFlags != 0)
                        {
                            // A closed path walks one extra segment, back to point 0, before
                            // finishing.
                            if (pointIndex > polyline.captionAvailable.Count)
                                state = WalkState.Finished;
                            else
                                nextPoint = polyline.captionAvailable[pointIndex >= polyline.captionAvailable.Count ? 0 : pointIndex];
                        }
                        else
                        {
                            if (pointIndex >= polyline.captionAvailable.Count)
                                state = WalkState.Finished;
                            else
                                nextPoint = polyline.captionAvailable[pointIndex];
                        }
                        return result;
                    case WalkState.Finished:
                        flag = 0;
                        break;
                }
            }
            return 0;
        }
    }
}
