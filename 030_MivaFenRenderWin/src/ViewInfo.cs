/*
 * Splits a polyline into dashes. ListDockingPane builds a pattern of alternating dash and gap
 * lengths, InsertSelection sets its start phase, and GenerateToolbar, SplitSymbol and CloseMenu
 * collect and finalize the vertices. ViewOutline then walks the segments, one point per call. It
 * emits the first vertex with command 1, then a point wherever the pattern switches between dash
 * and gap, and each original vertex. Status keeps the position between calls, and each vertex's
 * wrapperDisposed is used as the length of the segment leaving it.
 */
using System;

namespace MivaFen.Render.Win
{
    internal class ViewInfo : VectorSet
    {
        /// <summary>
        /// Entries are added in pairs, so at most 16 dash/gap pairs fit.
        /// </summary>
        private const int MaxDashes = 32;

        /// <summary>
        /// Even indexes hold dash lengths and odd indexes hold gap lengths.
        /// </summary>
        private double[] dashes;

        private double totalDashLength;
        private uint dashCount;

        /// <summary>
        /// Phase given to InsertSelection; its sign decides whether each new path restarts at this
        /// phase.
        /// </summary>
        private double dashStart;
        private double shorten;

        /// <summary>
        /// Distance already used inside the current pattern entry.
        /// </summary>
        private double currentDashStart;
        private uint currentDash;

        /// <summary>
        /// Length left on the current segment, measured back from vertex2.
        /// </summary>
        private double currentRest;

        private EmulatorSet vertex1, vertex2;

        private TemplateToken vertices;
        /// <summary>
        /// Nonzero when the path is closed, which adds a segment from the last vertex back to the
        /// first.
        /// </summary>
        private int closed;
        private SymbolSettings status;
        /// <summary>
        /// Index of vertex2 in the walk.
        /// </summary>
        private int vertexIndex;

        internal ViewInfo()
        {
            dashes = new double[MaxDashes];
            vertices = new TemplateToken();
            status = SymbolSettings.Start;
            shorten = 0;
        }

        /// <summary>
        /// Clears the pattern; at least one pair must be added afterwards, since ViewOutline yields
        /// nothing with fewer than 2 entries.
        /// </summary>
        internal void ExtractQueue()
        {
            totalDashLength = 0;
            dashCount = 0;
            currentDashStart = 0;
            currentDash = 0;
        }

        internal void ListDockingPane(double dashLength, double gapLength)
        {
            // A pair past the limit is dropped without notice.
            if (dashCount < MaxDashes)
            {
                totalDashLength += dashLength + gapLength;
                dashes[(int)dashCount++] = dashLength;
                dashes[(int)dashCount++] = gapLength;
            }
        }

        internal void InsertSelection(double start)
        {
            dashStart = start;
            // The phase is applied now as a positive distance. ViewOutline repeats it for each new
            // path only when start is not negative, so a negative start sets the phase once and
            // later paths continue where the previous one stopped.
            DetachSymbol(Math.Abs(start));
        }

        internal void DetachSymbol(double start)
        {
            currentDash = 0;
            currentDashStart = 0;
            // Steps through the pattern, wrapping to the first entry: with [3, 2] and a start of
            // 4, 4 > 3 leaves 1, which falls in the gap, so currentDash is 1 and currentDashStart
            // is 1.
            while (start > 0)
            {
                // A start equal to an entry's length stays in that entry, with currentDashStart at
                // its end.
                if (start > dashes[(int)currentDash])
                {
                    start -= dashes[(int)currentDash];
                    currentDash++;
                    currentDashStart = 0;
                    if (currentDash >= dashCount)
                    {
                        currentDash = 0;
                    }
                }
                else
                {
                    currentDashStart = start;
                    start = 0;
                }
            }
        }

        internal override void GenerateToolbar()
        {
            status = SymbolSettings.Start;
            vertices.captionLength.Clear();
            closed = 0;
        }

        internal override void SplitSymbol(double x, double y, int command)
        {
            // Any new vertex resets status to Start, so the next ViewOutline call finalizes the
            // vertex list again.
            status = SymbolSettings.Start;
            if (StoreEditor.ReduceWindow(command))
            {
                vertices.ConnectConnection(new EmulatorSet(x, y));
            }
            else if (StoreEditor.DeleteQueue(command))
            {
                vertices.FindBitmap(new EmulatorSet(x, y));
            }
            else
            {
                // Commands that are neither kind of vertex set the closed flag.
                closed = StoreEditor.UnregisterDeployment(command);
            }
        }

        internal override void CloseMenu(int pathId)
        {
            // Finalizing and shortening run only once per change to the vertex list; later calls
            // only rewind to InCurve.
            if (status == SymbolSettings.Start)
            {
                vertices.ExitDialog(closed != 0);
                GenerateAspect(
                    path: vertices,
                    distance: shorten,
                    closedFlag: closed
                );
            }
            status = SymbolSettings.InCurve;
            vertexIndex = 0;
        }

        internal void GenerateAspect(TemplateToken path, double distance, int closedFlag = 0)
        {
            // distance is how far to cut back from the end of the path; zero or less leaves the
            // path as it is.
            if (distance > 0.0)
            {
                if (path.captionLength.Count > 1)
                {
                    double _length;

                    int _arrayIndex = path.captionLength.Count - 2;
                    // Drops whole trailing segments no longer than the remaining distance, reading
                    // each one's length from its start vertex; the first segment is never dropped
                    // this way.
                    while (_arrayIndex > 0)
                    {
                        _length = path.captionLength[_arrayIndex].wrapperDisposed;

                        if (_length > distance)
                        {
                            break;
                        }
                        path.captionLength.RemoveAt(path.captionLength.Count - 1);
                        distance -= _length;

                        _arrayIndex--;
                    }

                    // Fewer than two vertices leave nothing to draw, so the path is emptied.
                    if (path.captionLength.Count < 2)
                    {
                        path.captionLength.Clear();
                        return;
                    }

                    _arrayIndex = path.captionLength.Count - 1;

                    EmulatorSet _nextCurve = path.captionLength[_arrayIndex - 1];
                    EmulatorSet _newCurve = path.captionLength[_arrayIndex];
                    // Moves the last vertex back along the final segment: for (0, 0) to (10, 0)
                    // with length 10 and 4 left to cut, the fraction is 0.6 and the end becomes
                    // (6, 0).
                    _length = (_nextCurve.wrapperDisposed - distance) / _nextCurve.wrapperDisposed;
                    double _x1 = (_nextCurve.previousUrl + (_newCurve.previousUrl - _nextCurve.previousUrl) * _length);
                    double _y1 = (_nextCurve.childCancel + (_newCurve.childCancel - _nextCurve.childCancel) * _length);
                    _newCurve.previousUrl = _x1;
                    _newCurve.childCancel = _y1;
                    // When the previous vertex's AttachLine returns false for the moved end, that
                    // end is removed.
                    if (!_nextCurve.AttachLine(_newCurve))
                    {
                        path.captionLength.RemoveAt(path.captionLength.Count - 1);
                    }

                    path.ExitDialog(closedFlag != 0);
                }
            }
        }

        internal override int ViewOutline(ref double x, ref double y)
        {
            // Any value other than an end marker keeps the loop going; the finishing cases set it
            // to 0.
            int _retVal = 1;
            while (!StoreEditor.BatchBuildContext(_retVal))
            {
                switch (status)
                {
                    case SymbolSettings.Start:
                    case SymbolSettings.InCurve:
                        {
                            {
                                if (status == SymbolSettings.Start)
                                {
                                    CloseMenu(0);
                                }
                                // A pattern or path that is too short ends the output at once with
                                // 0.
                                if (dashCount < 2 || vertices.captionLength.Count < 2)
                                {
                                    _retVal = 0;
                                    break;
                                }
                                status = SymbolSettings.Border;
                                vertexIndex = 1;
                                vertex1 = vertices.captionLength[0];
                                vertex2 = vertices.captionLength[1];
                                currentRest = vertex1.wrapperDisposed;
                                x = vertex1.previousUrl;
                                y = vertex1.childCancel;

                                // When dashStart is negative, the phase carries over from the
                                // previous path.
                                if (dashStart >= 0)
                                {
                                    DetachSymbol(dashStart);
                                }
                                return 1;
                            }
                        }
                    case SymbolSettings.Border:
                        {
                            {
                                // With pattern [3, 2] from phase 0 on the segment (0, 0) to (10,
                                // 0), the calls return (3, 0) with 2, (5, 0) with 1 and (8, 0)
                                // with 2. They then reach (10, 0) with 1 while still in the gap,
                                // carrying currentDashStart 2 into the next segment.
                                double _cL = dashes[(int)currentDash] - currentDashStart;
                                // Points ending a dash (even index) carry 2 and points ending a
                                // gap carry 1.
                                int _command = ((currentDash & 1) != 0 ? 1 : 2);
                                if (currentRest > _cL)
                                {
                                    currentRest -= _cL;
                                    currentDash++;
                                    if (currentDash >= dashCount)
                                    {
                                        currentDash = 0;
                                    }
                                    currentDashStart = 0;
                                    // The point lies currentRest short of vertex2, scaled by the
                                    // segment length.
                                    x = vertex2.previousUrl - (vertex2.previousUrl - vertex1.previousUrl) * currentRest / vertex1.wrapperDisposed;
                                    y = vertex2.childCancel - (vertex2.childCancel - vertex1.childCancel) * currentRest / vertex1.wrapperDisposed;
                                    return _command;
                                }
                                else
                                {
                                    // The segment ends inside the current entry, so the used part
                                    // of that entry grows and the walk moves to the next segment.
                                    currentDashStart += currentRest;
                                    x = vertex2.previousUrl;
                                    y = vertex2.childCancel;
                                    vertexIndex++;
                                    vertex1 = vertex2;
                                    currentRest = vertex1.wrapperDisposed;

                                    // A closed path takes one more segment, from the last vertex
                                    // back to index 0, and uses the last vertex's length for it.
                                    if (closed != 0)
                                    {
                                        if (vertexIndex > vertices.captionLength.Count)
                                        {
                                            status = SymbolSettings.OutCurve;
                                            return _command;
                                        }
                                        vertex2 = vertices.captionLength[vertexIndex >= vertices.captionLength.Count ? 0 : vertexIndex];
                                        return _command;
                                    }

                                    if (vertexIndex >= vertices.captionLength.Count)
                                    {
                                        status = SymbolSettings.OutCurve;
                                        return _command;
                                    }
                                    vertex2 = vertices.captionLength[vertexIndex];
                                    return _command;
                                }
                            }
                        }
                    // Once the walk is over, calls return 0 until GenerateToolbar or SplitSymbol
                    // resets status.
                    case SymbolSettings.OutCurve:
                    default:
                        {
                            _retVal = 0;
                            break;
                        }
                }
            }

            return 0;
        }

        private enum SymbolSettings
        {
            Start,
            InCurve,
            Border,
            OutCurve
        }
    }
}
