/*
 * Turns a stored polyline into a dash pattern, returning the ends of dash and gap pieces one point
 * per call. Vertices arrive through CloseTemplate into a NetworkStack, FindMethod finishes the
 * path, and FindCommand then walks its segments against the dash lengths. While walking it tracks
 * which dash entry is current and how far into it the walk is. Dash entries come in dash-gap pairs
 * added by DisconnectDockingPane, and CheckMenuItem sets where in the pattern a polyline starts.
 * ChangeMemory clears the vertices so a new path can be collected.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Xamarin.Android
{
    internal class RegistryFactory : SymbolService
    {
        /// <summary>
        /// Holds at most 16 dash-gap pairs; pairs beyond that are dropped.
        /// </summary>
        private const int MaxDashes = 32;
        private double[] dashes;
        private double totalDashLength;
        private uint numDashes;
        private double dashStart;
        /// <summary>
        /// Length HideVector trims from the path end when FindMethod finishes it; at 0 nothing is
        /// trimmed.
        /// </summary>
        private double shorten;
        /// <summary>
        /// Distance already covered within the current dash entry.
        /// </summary>
        private double currentDashStart;
        private uint currentDash;
        /// <summary>
        /// Length of the current segment not yet walked.
        /// </summary>
        private double currentRest;
        private AssistantInvoker firstVertex;
        private AssistantInvoker secondVertex;
        private NetworkStack vertices;
        private int closed;
        private DashStatus status;
        /// <summary>
        /// Index of the current segment's end vertex. For closed paths it runs up to Count, which
        /// wraps to vertex 0.
        /// </summary>
        private int sourceVertex;
        internal RegistryFactory()
        {
            dashes = new double[MaxDashes];
            vertices = new NetworkStack();
            status = DashStatus.Initial;
            shorten = 0;
        }
        internal void ShowMemory()
        {
            totalDashLength = 0;
            numDashes = 0;
            currentDashStart = 0;
            currentDash = 0;
        }
        /// <summary>
        /// numDashes only grows by 2 from 0, so passing the check below 32 leaves room for both
        /// entries.
        /// </summary>
        internal void DisconnectDockingPane(double dashLength, double gapLength)
        {
            if (numDashes < MaxDashes)
            {
                totalDashLength += (dashLength + gapLength);
                this.dashes[(int)numDashes++] = dashLength;
                this.dashes[(int)numDashes++] = gapLength;
            }
        }
        internal void CheckMenuItem(double start)
        {
            dashStart = start;
            PublishVector(System.Math.Abs(start));
        }
        /// <summary>
        /// Finds the dash entry and offset that lie start units into the pattern, wrapping around
        /// it. Example: with entries 5 and 3, start 7 skips the 5-unit dash and lands 2 units into
        /// the gap (currentDash 1, currentDashStart 2).
        /// </summary>
        internal void PublishVector(double start)
        {
            currentDash = 0;
            currentDashStart = 0;
            while (start > 0)
            {
                if (start > dashes[(int)currentDash])
                {
                    start -= dashes[(int)currentDash];
                    currentDash++;
                    currentDashStart = 0;
                    if (currentDash >= numDashes)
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
        internal override void ChangeMemory()
        {
            status = DashStatus.Initial;
            vertices.rootSyncObject.Clear();
            closed = 0;
        }
        /// <summary>
        /// Each call resets status, so the next FindCommand finishes the path again. A command that
        /// passes neither ReferenceConverter check adds no vertex but sets closed from
        /// ReferenceConverter.ChangeMemory.
        /// </summary>
        internal override void CloseTemplate(double x, double y, int command)
        {
            status = DashStatus.Initial;
            if (ReferenceConverter.ClearMenuItem(command))
            {
                vertices.UpdateWindow(new AssistantInvoker(x, y));
                return;
            }
            if (ReferenceConverter.FreeXmlFile(command))
            {
                vertices.ListMethod(new AssistantInvoker(x, y));
                return;
            }
            closed = ReferenceConverter.ChangeMemory(command);
        }
        /// <summary>
        /// The vertex list is finalized and trimmed only while status is Initial; later calls just
        /// restart the walk at vertex 0. pathId is not read.
        /// </summary>
        internal override void FindMethod(int pathId)
        {
            if (status == DashStatus.Initial)
            {
                vertices.FreeBitmap(closed != 0);
                HideVector(vertices, shorten, closed);
            }
            status = DashStatus.Ready;
            sourceVertex = 0;
        }
        /// <summary>
        /// Removes whole end segments no longer than length, then moves the new last vertex back
        /// along its segment by what is left. Example: a last segment of length 10 from (0, 0) to
        /// (10, 0), trimmed by 3, gives ratio 0.7 and moves the end to (7, 0). The end vertex is
        /// dropped if AssistantInvoker.CheckComponent rejects it against the previous vertex.
        /// </summary>
        internal void HideVector(NetworkStack path, double length, int closedFlag = 0)
        {
            if (length > 0)
            {
                if (path.rootSyncObject.Count > 1)
                {
                    double distance;
                    int index = path.rootSyncObject.Count - 2;
                    for (; index > 0; index--)
                    {
                        // Each vertex's timerList is used as the length of the segment that starts
                        // at it.
                        distance = path.rootSyncObject[index].timerList;
                        if (distance > length)
                        {
                            break;
                        }
                        path.rootSyncObject.RemoveAt(path.rootSyncObject.Count - 1);
                        length -= distance;
                    }
                    if (path.rootSyncObject.Count < 2)
                    {
                        path.rootSyncObject.Clear();
                        return;
                    }
                    index = path.rootSyncObject.Count - 1;
                    AssistantInvoker previous = path.rootSyncObject[index - 1];
                    AssistantInvoker last = path.rootSyncObject[index];
                    distance = (previous.timerList - length) / previous.timerList;
                    double x = previous.childReason + (last.childReason - previous.childReason) * distance;
                    double y = previous.uriLength + (last.uriLength - previous.uriLength) * distance;
                    last.childReason = x;
                    last.uriLength = y;
                    if (!previous.CheckComponent(last))
                    {
                        path.rootSyncObject.RemoveAt(path.rootSyncObject.Count - 1);
                    }
                    path.FreeBitmap(closedFlag != 0);
                }
            }
        }
        /// <summary>
        /// Returns one command per call with x and y set. The polyline's first point returns 1;
        /// each later point returns a value chosen by the parity of its dash entry. When there are
        /// fewer than two dash entries or vertices, or the walk has stopped, the command becomes 0,
        /// and the loop exits once ReferenceConverter.CloseEditor accepts it.
        /// </summary>
        internal override int FindCommand(ref double x, ref double y)
        {
            int command = 1;
            while (!ReferenceConverter.CloseEditor(command))
            {
                switch (status)
                {
                case DashStatus.Initial:
                case DashStatus.Ready:
                    if (status == DashStatus.Initial)
                    {
                        FindMethod(0);
                    }
                    if (numDashes < 2 || vertices.rootSyncObject.Count < 2)
                    {
                        command = 0;
                    }
                    else
                    {
                        status = DashStatus.Polyline;
                        sourceVertex = 1;
                        firstVertex = vertices.rootSyncObject[0];
                        secondVertex = vertices.rootSyncObject[1];
                        currentRest = firstVertex.timerList;
                        x = firstVertex.childReason;
                        y = firstVertex.uriLength;
                        // A non-negative offset restarts the pattern at the same place for every
                        // polyline. A negative one was applied once, by its absolute value, in
                        // CheckMenuItem, and the pattern then carries on from the previous path.
                        if (dashStart >= 0)
                        {
                            PublishVector(dashStart);
                        }
                        return 1;
                    }
                    break;
                case DashStatus.Polyline:
                    {
                        double dashRest = dashes[(int)currentDash] - currentDashStart;
                        // Even entries are dashes and odd entries are gaps. A point reached while
                        // in an odd entry returns 1, and one reached in an even entry returns 2.
                        int result = ((currentDash & 1) != 0) ? 1 : 2;
                        // The current entry ends inside this segment: emit its end point,
                        // currentRest short of the second vertex, and move to the next entry.
                        // Example: entries 5 and 3 on a 12-unit segment from (0, 0) to (12, 0)
                        // yield (5, 0) as 2, then (8, 0) as 1, then (12, 0) as 2, with 4 units of
                        // the next dash used.
                        if (currentRest > dashRest)
                        {
                            currentRest -= dashRest;
                            currentDash++;
                            if (currentDash >= numDashes)
                            {
                                currentDash = 0;
                            }
                            currentDashStart = 0;
                            x = secondVertex.childReason - (secondVertex.childReason - firstVertex.childReason) * currentRest / firstVertex.timerList;
                            y = secondVertex.uriLength - (secondVertex.uriLength - firstVertex.uriLength) * currentRest / firstVertex.timerList;
                        }
                        else
                        {
                            currentDashStart += currentRest;
                            x = secondVertex.childReason;
                            y = secondVertex.uriLength;
                            sourceVertex++;
                            firstVertex = secondVertex;
                            currentRest = firstVertex.timerList;
                            // Closed paths walk one more segment, from the last vertex back to
                            // vertex 0, before stopping; open paths stop at the last vertex.
                            if (closed != 0)
                            {
                                if (sourceVertex > vertices.rootSyncObject.Count)
                                {
                                    status = DashStatus.Stop;
                                }
                                else
                                {
                                    secondVertex = vertices.rootSyncObject[(sourceVertex >= vertices.rootSyncObject.Count) ? 0 : sourceVertex];
                                }
                            }
                            else
                            {
                                if (sourceVertex >= vertices.rootSyncObject.Count)
                                {
                                    status = DashStatus.Stop;
                                }
                                else
                                {
                                    secondVertex = vertices.rootSyncObject[sourceVertex];
                                }
                            }
                        }
                        return result;
                    }
                case DashStatus.Stop:
                    command = 0;
                    break;
                }
            }
            return 0;
        }
        private enum DashStatus
        {
            Initial = 0,
            Ready = 1,
            Polyline = 2,
            Stop = 3,
        }
    }
}
