/*
 * Turns a polyline into a dashed one. Vertices arrive through ToggleResource, EditOutline finishes
 * the list once per path, and ReduceTemplate then returns one point per call as a move or line
 * command, cutting segments where a dash or gap ends. The pattern is stored as alternating dash
 * and gap lengths added by JoinDomain, with its starting phase set by FindPartition or BuildPage.
 * ExtractDevice clears the vertices before a new path; UnregisterQueue clears the pattern.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Splits a path outline into dashes and gaps.
    /// </summary>
    internal class DeviceDictionary : StoreTree
    {
        /// <summary>
        /// Room for 16 dash/gap pairs.
        /// </summary>
        const int maxDashValues = 32;

        const int moveToCommand = 1;

        const int lineToCommand = 2;

        double[] dashes;

        double totalDashLength;

        uint dashCount;

        double dashStart;

        double shorten;

        /// <summary>
        /// How far into the current dash or gap element the walk already is.
        /// </summary>
        double currentDashStart;

        uint currentDash;

        /// <summary>
        /// Length still left on the current segment from vertex1 to vertex2.
        /// </summary>
        double currentRest;

        ConnectionStream vertex1;

        ConnectionStream vertex2;

        AddinSettings vertices;

        int closed;

        Status status;

        int sourceIndex;

        internal DeviceDictionary() : base()
        {
            dashes = new double[maxDashValues];
            vertices = new AddinSettings();

            status = Status.Initial;
            shorten = 0;
        }

        internal void UnregisterQueue()
        {
            totalDashLength = 0;
            dashCount = 0;
            currentDashStart = 0;
            currentDash = 0;
        }

        internal void JoinDomain(double dashLength, double gapLength)
        {
            // Pairs are added only while fewer than 32 values are stored; later pairs are ignored.
            // Even slots hold dashes, odd slots hold gaps.
            if (dashCount < maxDashValues)
            {
                totalDashLength += dashLength + gapLength;
                this.dashes[dashCount++] = dashLength;
                this.dashes[dashCount++] = gapLength;
            }
        }

        internal void FindPartition(double start)
        {
            // The signed start is kept for ReduceTemplate, which recomputes the phase for each
            // path only when it is not negative; the phase set here uses its absolute value.
            dashStart = start;
            BuildPage(Math.Abs(start));
        }

        internal void BuildPage(double start)
        {
            currentDash = 0;
            currentDashStart = 0;

            // Walks whole elements off the offset, wrapping around the pattern. With pattern 3,2
            // and start 4: 4 > 3 leaves 1 in the gap (currentDash 1), and 1 ≤ 2 sets
            // currentDashStart to 1. An offset equal to an element's length stays on that element.
            while (start > 0)
            {
                if (start > this.dashes[currentDash])
                {
                    start -= this.dashes[currentDash];
                    currentDash += 1;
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

        internal override void ExtractDevice()
        {
            status = Status.Initial;
            vertices.versionMap.Clear();
            closed = 0;
        }

        internal override void ToggleResource(double x, double y, int command)
        {
            // Any new input marks the path unfinished, so EditOutline runs again before the next
            // read.
            status = Status.Initial;
            if (ServerProvider.JoinImage(command))
            {
                vertices.AddIcon(new ConnectionStream(x, y));
            }
            else if (ServerProvider.CleanReference(command))
            {
                vertices.AttachAction(new ConnectionStream(x, y));
            }
            else
            {
                // Commands that add no vertex only update the closed flag.
                closed = ServerProvider.ToggleResource(command);
            }
        }

        internal override void EditOutline(int pathId)
        {
            // Finishing happens once after new input; later calls only rewind sourceIndex.
            if (status == Status.Initial)
            {
                vertices.ExitQueue(closed != 0);
                InsertTextFile(vertices, shorten, closed);
            }

            status = Status.Ready;
            sourceIndex = 0;
        }

        /// <summary>
        /// Shortens the end of the vertex list by the given distance.
        /// </summary>
        internal void InsertTextFile(AddinSettings vertexList, double distance, int closedFlag = 0)
        {
            double dt;
            int end;

            // A distance of zero or less, or a list of one vertex or none, leaves the list as it
            // is.
            if (distance > 0)
            {
                if (vertexList.versionMap.Count > 1)
                {
                    int i;

                    // Walks back from the last segment, dropping the end vertex while that segment
                    // is no longer than the distance still to remove; the loop never drops the
                    // first segment. This relies on each vertex's dataList holding the distance to
                    // the next vertex.
                    for (i = vertexList.versionMap.Count - 2; i > 0; i--)
                    {
                        dt = vertexList.versionMap[i].dataList;
                        if (dt > distance)
                        {
                            break;
                        }

                        vertexList.versionMap.RemoveAt(vertexList.versionMap.Count - 1);
                        distance -= dt;
                    }

                    if (vertexList.versionMap.Count < 2)
                    {
                        vertexList.versionMap.Clear();
                        return;
                    }
                    else
                    {
                        end = vertexList.versionMap.Count - 1;
                        ConnectionStream startPoint = vertexList.versionMap[end - 1];
                        ConnectionStream endPoint = vertexList.versionMap[end];

                        // Moves the new end point back along the last segment. With segments 5, 3,
                        // 2 and distance 4: the length-2 segment is dropped, 2 remains, and the
                        // end lands (3 - 2)/3 = 1/3 of the way along the length-3 segment.
                        dt = (startPoint.dataList - distance)/startPoint.dataList;

                        double x = startPoint.uriLength + (endPoint.uriLength - startPoint.uriLength)*dt;
                        double y = startPoint.rootVersion + (endPoint.rootVersion - startPoint.rootVersion)*dt;

                        endPoint.uriLength = x;
                        endPoint.rootVersion = y;

                        // Recomputes the last segment's length; an end point now within 1e-14 of
                        // its predecessor is dropped.
                        if (!startPoint.FreeForm(endPoint))
                        {
                            vertexList.versionMap.RemoveAt(vertexList.versionMap.Count - 1);
                        }

                        vertexList.ExitQueue(closedFlag != 0);
                    }
                }
            }
        }

        internal override int ReduceTemplate(ref double x, ref double y)
        {
            int move;
            double dashRest;
            int running = 1;

            // running is cleared when there is nothing more to emit; the loop then ends and 0 is
            // returned.
            while (!ServerProvider.ConnectOutline(running))
            {
                switch (status)
                {
                    case Status.Initial:
                    case Status.Ready:
                        if (status == Status.Initial)
                        {
                            EditOutline(0);
                        }

                        // Fewer than one dash/gap pair or fewer than two vertices ends the output
                        // with 0.
                        if (dashCount < 2 || vertices.versionMap.Count < 2)
                        {
                            running = 0;
                            break;
                        }

                        status = Status.Polyline;
                        sourceIndex = 1;
                        vertex1 = vertices.versionMap[0];
                        vertex2 = vertices.versionMap[1];

                        currentRest = vertex1.dataList;

                        x = vertex1.uriLength;
                        y = vertex1.rootVersion;
                        if (dashStart >= 0)
                        {
                            BuildPage(dashStart);
                        }

                        // The first point of a path is always a move to vertex 0.
                        return moveToCommand;
                    case Status.Polyline:
                        dashRest = dashes[currentDash] - currentDashStart;
                        // The element that ends at a point decides its command: the end of a dash
                        // (even index) draws a line, and the end of a gap is a move.
                        move = ((currentDash & 1) != 0) ? moveToCommand : lineToCommand;
                        // The element ends inside this segment, so the point is interpolated back
                        // from vertex2 by the remaining length. For segment (0,0)-(10,0) and
                        // pattern 3,2, one call returns a line to (3,0) and the next a move to
                        // (5,0).
                        if (currentRest > dashRest)
                        {
                            currentRest -= dashRest;

                            if (++currentDash >= dashCount)
                            {
                                currentDash = 0;
                            }

                            currentDashStart = 0;

                            x = vertex2.uriLength -
                                (vertex2.uriLength - vertex1.uriLength)*currentRest/
                                vertex1.dataList;
                            y = vertex2.rootVersion -
                                (vertex2.rootVersion - vertex1.rootVersion)*currentRest/
                                vertex1.dataList;
                            return move;
                        }
                        else
                        {
                            // The segment ends first: the element carries into the next segment,
                            // and vertex2 is emitted with the current element's command.
                            currentDashStart += currentRest;
                        }

                        x = vertex2.uriLength;
                        y = vertex2.rootVersion;

                        sourceIndex++;
                        vertex1 = vertex2;
                        currentRest = vertex1.dataList;

                        if (closed != 0)
                        {
                            // A closed path walks one extra segment, from the last vertex back to
                            // vertex 0, before stopping.
                            if (sourceIndex > vertices.versionMap.Count)
                            {
                                status = Status.Stop;
                            }
                            else
                            {
                                vertex2 = vertices.versionMap[
                                    sourceIndex >= vertices.versionMap.Count ? 0 : sourceIndex];
                            }

                            return move;
                        }
                        else
                        {
                            // An open path stops after its last vertex.
                            if (sourceIndex >= vertices.versionMap.Count)
                            {
                                status = Status.Stop;
                            }
                            else
                            {
                                vertex2 = vertices.versionMap[sourceIndex];
                            }

                            return move;
                        }
                    case Status.Stop:
                        running = 0;
                        break;
                }
            }

            return 0;
        }

        private enum Status
        {
            Initial = 0,
            Ready,
            Polyline,
            Stop
        }
    }
}
