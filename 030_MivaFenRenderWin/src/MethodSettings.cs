/*
 * Turns a polyline into a dashed sequence of points. Points arrive through SortOptions and are
 * kept in a GroupList, EditPane and LoadProcess build the alternating dash and gap lengths,
 * JoinServer or ExtractOutline set where in that pattern the walk begins, and UpdateDatabase is
 * then called repeatedly to pull output points one at a time with a command code. The state field
 * moves through Start, Ready, Dashing and Finished: the first UpdateDatabase call finalizes the
 * point list through EditAssistant, later calls walk the segments using the length each point
 * stores in categoryToken, and CloneTreeNode resets everything for the next path.
 */
using System;

namespace MivaFen.Render.Win
{
    internal class MethodSettings :
        DeploymentOptions
    {
        /// <summary>
        /// dashArray holds up to 32 entries, that is 16 dash-gap pairs.
        /// </summary>
        private const int MaxDashCount = 32;

        /// <summary>
        /// Even indices hold dash lengths and odd indices gap lengths, as written by EditPane.
        /// </summary>
        private double[] dashArray;

        /// <summary>
        /// Sum of all dash and gap lengths added since LoadProcess.
        /// </summary>
        private double dashLength;

        private uint dashCount;

        /// <summary>
        /// Phase given to JoinServer; UpdateDatabase reapplies it at the start of dashing only when
        /// it is not negative.
        /// </summary>
        private double dashPhase;

        /// <summary>
        /// Length trimmed from the end of the path by SaveDockingPane; it is 0 here, so that trim
        /// leaves the points unchanged.
        /// </summary>
        private double endTrim;

        /// <summary>
        /// How far into the current dash or gap entry the walk already is.
        /// </summary>
        private double dashOffset;

        private uint dashIndex;

        /// <summary>
        /// Distance left on the current segment, counted toward segmentEnd.
        /// </summary>
        private double segmentRemaining;

        private OutlineContext segmentStart;

        private OutlineContext segmentEnd;

        private GroupList points;

        /// <summary>
        /// Nonzero when the path is closed; it is the 64 bit of the last flags SortOptions saw
        /// outside the 1 to 14 range.
        /// </summary>
        private int closeFlag;

        private LineType state;

        /// <summary>
        /// Index of the point that segmentEnd was taken from.
        /// </summary>
        private int pointIndex;

        internal MethodSettings()
        {
            dashArray =
                new double[MaxDashCount];
            points =
                new GroupList();
            state = LineType.Start;
            endTrim = 0.0;
        }

        internal void LoadProcess()
        {
            // Clears the pattern; old values stay in dashArray, but dashCount 0 leaves them
            // unused.
            dashLength = 0.0;
            dashCount = 0;
            dashOffset = 0.0;
            dashIndex = 0U;
        }

        internal void EditPane(double dash,
                              double gap)
        {
            // Entries are added in pairs and the count starts at 0, so it stays even and this
            // check keeps it at most 32; further pairs are dropped.
            if (dashCount <
                MaxDashCount)
            {
                dashLength += dash +
                           gap;
                dashArray[
                        dashCount++] =
                    dash;
                dashArray[
                        dashCount++] =
                    gap;
            }
        }

        internal void JoinServer(
            double phase)
        {
            // The stored phase keeps its sign; only its magnitude positions the pattern now.
            dashPhase = phase;

            ExtractOutline(Math.Abs(phase));
        }

        internal void ExtractOutline(
            double offset)
        {
            // Walks the pattern from entry 0, wrapping past the last entry, until offset lies
            // inside an entry. With pattern [3, 2] and offset 4 the dash is skipped, leaving
            // dashIndex 1 and dashOffset 1; an offset of exactly 3 stays in entry 0 with
            // dashOffset 3 because the test is strictly greater.
            dashIndex = 0;
            dashOffset = 0.0;
            while (offset > 0.0)
            {
                if (
                    offset >
                    dashArray[dashIndex])
                {
                    offset -=
                        dashArray[
                            dashIndex];
                    dashIndex++;
                    dashOffset = 0.0;
                    if (dashIndex >=
                        dashCount)
                        dashIndex = 0U;
                }
                else
                {
                    dashOffset = offset;
                    offset = 0.0;
                }
            }
        }

        internal override void CloneTreeNode()
        {
            // Starts a new path: no points, not closed, finalization pending.
            state = LineType.Start;
            points.previousWindow
                .Clear();
            closeFlag = 0;
        }

        internal override void SortOptions(
            double x,
            double y, int flags)
        {
            // Any new input puts the walk back to Start, so the next UpdateDatabase finalizes the
            // points again.
            state = LineType.Start;
            // Flags are tested with bit 128 ignored: 1 begins a new point list, 2 to 14 append a
            // point, and anything else only records whether bit 64 is set.
            if (QueueEditor.OpenTextFile(flags))
            {
                points.NavigateDomain(
                    new OutlineContext(
                        x,
                        y));
            }
            else
            {
                if (QueueEditor.PrintProject(
                    flags))
                {
                    points.AllocateConnection(
                        new OutlineContext(
                            x,
                            y));
                }
                else
                    closeFlag =
                        QueueEditor.SortOptions(
                            flags);
            }
        }

        internal override void EditAssistant(
            int flags)
        {
            // Finalizing runs once per path; afterwards the state stays Ready until new points
            // arrive.
            if (state ==
                LineType.Start)
            {
                points.DisconnectMethod(closeFlag !=
                                      0);
                SaveDockingPane(points,
                       endTrim,
                       closeFlag);
            }

            state = LineType.Ready;
            pointIndex = 0;
        }

        /// <summary>
        /// Shortens the polyline by length from its end. Each point's categoryToken is the length
        /// of the segment leaving it, so whole trailing segments are dropped while they fit in
        /// length, then the new last segment is cut so that previous.categoryToken - length of it
        /// remains.
        /// </summary>
        internal void SaveDockingPane(
            GroupList group, 
                              double length, 
                              int close = 0)
        {
            if (length > 0.0)
            {
                if (group.previousWindow.Count >1)
                {
                    double
                        segmentLength;
                    int
                        index;
                    // Walks back from the last segment and stops at index 1, so the first segment
                    // is never dropped here.
                    for (index =
                             group.
                                 previousWindow.
                                 Count - 2;
                         index > 0;
                         index--)
                    {
                        segmentLength =
                            group.
                                previousWindow[
                                    index]
                                .categoryToken;
                        if (segmentLength > 
                            length)
                            break;
                        group
                            .previousWindow
                            .RemoveAt(group.
                                          previousWindow.
                                          Count - 1);
                        length -= segmentLength;
                    }

                    if (group.
                            previousWindow.Count <
                        2)
                    {
                        group
                            .previousWindow
                            .Clear();
                        return;
                    }

                    index =
                        group.
                            previousWindow.
                            Count - 1;
                    OutlineContext
                        previous =
                            group.
                                previousWindow[
                                    index -
                                    1];
                    OutlineContext
                        last =
                            group.
                                previousWindow[
                                    index];

                    // Fraction of the segment kept: previous (0, 0) with length 10, last (10, 0)
                    // and length 4 give 0.6 and a new last point (6, 0).
                    segmentLength = (previous.categoryToken -
                           length)/previous.categoryToken;
                    double
                        newX =
                            previous.childManager +
                            (last.childManager -
                             previous.childManager)*segmentLength;
                    double
                        newY =
                            previous.firstId +
                            (last.firstId -
                             previous.firstId)*segmentLength;

                    last.childManager = newX;
                    last.firstId = newY;
                    // If OutlineContext.QuoteVector returns false for the shortened pair, the last
                    // point is dropped.
                    if (!previous.QuoteVector(last))
                    {
                        group.
                            previousWindow.
                            RemoveAt(
                                group.
                                    previousWindow.
                                    Count - 1);
                    }

                    // The list is finalized again with the closing flag, as EditAssistant does
                    // after points are added.
                    group.
                        DisconnectMethod(close !=
                                         0);
                }
            }
        }

        /// <summary>
        /// Returns the next output point through x and y plus a command: 1 for the first point and
        /// at the end of a gap entry, 2 at the end of a dash entry, 0 when the path is exhausted. 1
        /// and 2 are the flags SortOptions treats as starting a new point list and appending to it.
        /// </summary>
        internal override int UpdateDatabase(
            ref double x,
            ref double y)
        {
            int active = 1;
            while (active != 0)
            {
                if (QueueEditor.AttachPartition(active))
                    return 0;

                switch (state)
                {
                    case LineType.
                        Start:
                    case LineType.Ready:

                        if (state ==
                            LineType.
                                Start)
                        {
                            EditAssistant(
                                0);
                        }

                        // With no complete dash-gap pair or fewer than two points there is nothing
                        // to dash, and 0 is returned.
                        if ((dashCount < 2) ||
                            (points
                                 .previousWindow.
                                 Count < 2))
                        {
                            active = 0;
                        }
                        else
                        {
                            state =
                                LineType.Dashing;
                            pointIndex = 1;
                            segmentStart =
                                points
                                    .previousWindow
                                    [0];
                            segmentEnd =
                                points
                                    .previousWindow
                                    [1];
                            segmentRemaining =
                                segmentStart.
                                    categoryToken;
                            // The first output is the first point, with code 1.
                            x =
                                segmentStart.
                                    childManager;
                            y =
                                segmentStart.
                                    firstId;
                            // The pattern position is reset from dashPhase only when the phase is
                            // not negative; otherwise the current position in the pattern is kept.
                            if (dashPhase >= 0.0)

                                ExtractOutline(dashPhase);

                            return 1;
                        }
                        break;

                    case LineType.Dashing:
                        double
                            dashLeft =
                                dashArray[
                                    dashIndex] -
                                dashOffset;
                        // Code 1 for an odd (gap) entry, 2 for an even (dash) entry.
                        int result =
                            ((dashIndex &
                              1U) > 0)
                                ? 1
                                : 2;
                        // The current entry ends inside this segment, and the output point lies
                        // segmentRemaining before segmentEnd. Example: segment (0, 0) to (10, 0)
                        // of length 10 with pattern [3, 2] gives (3, 0) with code 2, then (5, 0)
                        // with code 1.
                        if (
                            segmentRemaining >
                            dashLeft)
                        {
                            segmentRemaining -=
                                dashLeft;
                            dashIndex++;
                            if (dashIndex >=
                                dashCount)
                                dashIndex =
                                    0U;
                            dashOffset = 0.0;
                            x =
                                segmentEnd
                                    .
                                    childManager -
                                (segmentEnd
                                     .
                                     childManager -
                                 segmentStart
                                     .
                                     childManager)*
                                segmentRemaining/
                                segmentStart
                                    .
                                    categoryToken;

                            y =
                                segmentEnd
                                    .
                                    firstId -
                                (segmentEnd
                                     .
                                     firstId -
                                 segmentStart
                                     .
                                     firstId)*
                                segmentRemaining/
                                segmentStart
                                    .
                                    categoryToken;
                            return result;
                        }

                        // Otherwise the entry continues into the next segment: the segment end is
                        // output with the entry's code and the walk moves on by one point.
                        dashOffset +=
                            segmentRemaining;
                        x =
                            segmentEnd
                                .childManager;
                        y =
                            segmentEnd
                                .firstId;
                        pointIndex++;
                        segmentStart =
                            segmentEnd;
                        segmentRemaining =
                            segmentStart
                                .categoryToken;
                        // A closed path also walks the segment from the last point back to point
                        // 0, finishing only when pointIndex passes Count.
                        if (closeFlag != 0)
                        {
                            if (
                                pointIndex >
                                points
                                    .previousWindow
                                    .Count)
                            {
                                state =
                                    LineType
                                        .
                                        Finished;
                                return result;
                            }

                            segmentEnd =
                                points
                                    .previousWindow
                                    [
                                        (pointIndex >=
                                         points
                                             .previousWindow
                                             .
                                             Count)
                                            ? 0
                                            : pointIndex];
                            return result;
                        }

                        // An open path finishes at its last point.
                        if (pointIndex >=
                            points
                                .previousWindow.
                                Count)
                        {
                            state =
                                LineType
                                    .Finished;
                            return result;
                        }

                        segmentEnd =
                            points
                                .previousWindow[
                                    pointIndex];
                        return result;

                    case LineType.Finished:
                        active = 0;
                        break;
                }

                
            }
            return 0;
        }

        /// <summary>
        /// Start means the points still need finalizing, Ready that they are finalized but the walk
        /// has not begun.
        /// </summary>
        private enum LineType
        {
            Start,

            Ready,

            Dashing,

            Finished,
        }
    }
}
