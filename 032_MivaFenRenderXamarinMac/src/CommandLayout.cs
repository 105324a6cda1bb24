/*
 * Splits a polyline into dashes following a repeating pattern of dash and gap lengths. Vertices
 * arrive through OrderDialog and are kept in a LineLayout; on the first read, ConnectAssembly
 * finishes that layout and trims its end by shorten. AttachEmulator then returns one point per
 * call, with command 2 while inside a dash, command 1 while inside a gap, and 0 once the path is
 * used up. Each new vertex sets the state back to Initial, so the next read starts again from the
 * first vertex.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
    class CommandLayout : EditorSettings
    {
        /// <summary>
        /// Room for 16 dash and gap pairs.
        /// </summary>
        const int MaxDashes = 32;
        double[] dashes;
        /// <summary>
        /// phase is the pattern start given to DetachServer; dashOffset is how far the walk has
        /// already gone into dashes[dashIndex].
        /// </summary>
        double totalLength, phase, shorten, dashOffset;
        uint dashIndex, dashCount;
        /// <summary>
        /// Distance still to go from the current point to nextVertex.
        /// </summary>
        double segmentLeft;
        LineSerializer currentVertex, nextVertex;
        LineLayout vertices;
        /// <summary>
        /// 64 for a closed figure and 0 for an open one, as returned by BuilderList.OrderDialog.
        /// </summary>
        int closed;

        private int vertexIndex;

        enum DashState { Initial, Ready, Polyline, Stop }

        DashState state;

        internal CommandLayout()
        {
            dashes = new double[MaxDashes];
            vertices = new LineLayout();
            state = DashState.Initial;
            shorten = 0;
        }

        internal void ClearDeployment()
        {
            totalLength = 0;
            dashCount = 0;
            dashOffset = 0;
            dashIndex = 0;
        }

        /// <summary>
        /// Pairs beyond the 32 slots are dropped without notice.
        /// </summary>
        internal void AttachCommand(double dashLength, double gapLength)
        {
            if (dashCount < CommandLayout.MaxDashes)
            {
                totalLength += dashLength + gapLength;
                this.dashes[dashCount++] = dashLength;
                this.dashes[dashCount++] = gapLength;
            }
        }

        internal void DetachServer(double start)
        {
            phase = start;
            SplitPath(Math.Abs(start));
        }

        /// <summary>
        /// Walks the pattern from its start, wrapping after the last entry, to find where offset
        /// lands. Example: with pattern 5, 3 and offset 7, the walk passes the 5-long dash and ends
        /// with dashIndex 1 and dashOffset 2 inside the gap. An empty pattern leaves the walk at
        /// the start.
        /// </summary>
        internal void SplitPath(double offset)
        {
            dashIndex = 0;
            dashOffset = 0;
            while (offset > 0 && dashCount > 0 && totalLength > 0)
                if (offset > dashes[dashIndex])
                {
                    offset -= dashes[dashIndex];
                    if (++dashIndex >= dashCount)
                        dashIndex = 0;
                    dashOffset = 0;
                }
                else
                {
                    dashOffset = offset;
                    offset = 0;
                }
        }

        internal override void IncreaseStub()
        {
            state = DashState.Initial;
            vertices.lineInstance.Clear();
            closed = 0;
        }

        /// <summary>
        /// Command 1 and commands 2..14 go to different LineLayout calls; any other code only
        /// updates closed from its 64 bit.
        /// </summary>
        internal override void OrderDialog(double x, double y, int command)
        {
            state = DashState.Initial;
            if (BuilderList.ResolveNetwork(command))
                vertices.UpdateSolution(new LineSerializer(x, y));
            else if (BuilderList.DeployConfig(command))
                vertices.SaveOptions(new LineSerializer(x, y));
            else
                closed = BuilderList.OrderDialog(command);
        }

        /// <summary>
        /// Finishes and trims the vertex list once per batch of vertices; later calls only restart
        /// reading at the first pattern entry.
        /// </summary>
        internal override void ConnectAssembly(int flags)
        {
            if (state == DashState.Initial)
            {
                vertices.LoadBitmap(closed != 0);
                SelectBitmap(vertices, shorten, closed);
            }
            state = DashState.Ready;
            vertexIndex = 0;
        }

        /// <summary>
        /// Trims amount off the end of the path by using each vertex's messageLength, the length of
        /// the segment leading to the next vertex. An amount of 0 or a path of fewer than two
        /// vertices is left unchanged.
        /// </summary>
        internal void SelectBitmap(LineLayout path, double amount, int closedFlag = 0)
        {
            if (amount > 0 && path.lineInstance.Count > 1)
            {
                double item;
                int i;
                // Drops whole end segments no longer than the amount still to trim; the segment
                // from vertex 0 is never dropped by this loop.
                for (i = path.lineInstance.Count - 2; i > 0; i--)
                    if ((item = path.lineInstance[i].messageLength) > amount)
                        break;
                    else
                    {
                        path.lineInstance.RemoveAt(path.lineInstance.Count - 1);
                        amount -= item;
                    }
                if (path.lineInstance.Count < 2)
                {
                    path.lineInstance.Clear();
                    return;
                }
                i = path.lineInstance.Count - 1;
                LineSerializer iItem = path.lineInstance[i - 1];
                LineSerializer jItem = path.lineInstance[i];
                // Moves the last vertex back along its segment. Example: for the segment
                // (0,0)-(10,0), of length 10, and amount 4, item is 0.6 and the new end is (6,0).
                item = (iItem.messageLength - amount) / iItem.messageLength;
                double u = iItem.sessionMap + (jItem.sessionMap - iItem.sessionMap) * item;
                double v = iItem.versionInitialized + (jItem.versionInitialized - iItem.versionInitialized) * item;
                jItem.sessionMap = u;
                jItem.versionInitialized = v;
                // Depending on iItem.TestFile(jItem), the moved end vertex is removed.
                if (!iItem.TestFile(jItem))
                    path.lineInstance.RemoveAt(path.lineInstance.Count - 1);
                path.LoadBitmap(closedFlag != 0);
            }
        }

        /// <summary>
        /// r stays 1 until some state sets it to 0; each nonzero return delivers the next point.
        /// </summary>
        internal override int AttachEmulator(ref double x, ref double y)
        {
            for (int r = 1; BuilderList.FormatClient(r) == false; )
                switch (state)
                {
                    case DashState.Initial:
                    case DashState.Ready:
                        if (state == DashState.Initial)
                            ConnectAssembly(0);
                        // With fewer than two pattern values or fewer than two vertices there is
                        // nothing to dash, so 0 is returned.
                        if (dashCount < 2 || vertices.lineInstance.Count < 2)
                        {
                            r = 0;
                            break;
                        }
                        state = DashState.Polyline;
                        vertexIndex = 1;
                        currentVertex = vertices.lineInstance[0];
                        nextVertex = vertices.lineInstance[1];
                        segmentLeft = currentVertex.messageLength;
                        x = currentVertex.sessionMap;
                        y = currentVertex.versionInitialized;
                        // A non-negative phase resets the pattern position at the start of each
                        // path; with a negative phase the position set earlier is kept.
                        if (phase >= 0)
                            SplitPath(phase);
                        return 1;
                    case DashState.Polyline:
                        double itemlen = dashes[dashIndex] - dashOffset;
                        // Odd entries are gaps: reaching the end of a gap yields 1, and reaching
                        // the end of a dash yields 2.
                        int cmd = ((dashIndex & 1) != 0) ? 1 : 2;
                        // The current pattern entry ends inside this segment. Example: for segment
                        // (0,0)-(10,0) and pattern 3, 2, the first calls yield (3,0) with 2 and
                        // then (5,0) with 1.
                        if (segmentLeft > itemlen)
                        {
                            segmentLeft -= itemlen;
                            if (++dashIndex >= dashCount)
                                dashIndex = 0;
                            dashOffset = 0;
                            x = (nextVertex.sessionMap - (nextVertex.sessionMap - currentVertex.sessionMap) * segmentLeft / currentVertex.messageLength);
                            y = (nextVertex.versionInitialized - (nextVertex.versionInitialized - currentVertex.versionInitialized) * segmentLeft / currentVertex.messageLength);
                            return cmd;
                        }
                        else
                        {
                            // The segment ends first, so its remaining length is carried into
                            // dashOffset and the next vertex is emitted.
                            dashOffset += segmentLeft;
                            x = nextVertex.sessionMap;
                            y = nextVertex.versionInitialized;
                            vertexIndex++;
                            currentVertex = nextVertex;
                            segmentLeft = currentVertex.messageLength;
                            // A closed figure walks one more segment, from the last vertex back to
                            // vertex 0, before stopping.
                            if (closed != 0)
                            {
                                if (vertexIndex > vertices.lineInstance.Count)
                                    state = DashState.Stop;
                                else
                                    nextVertex = vertices.lineInstance[vertexIndex >= vertices.lineInstance.Count ? 0 : vertexIndex];
                            }
                            else if (vertexIndex >= vertices.lineInstance.Count)
                                state = DashState.Stop;
                            else
                                nextVertex = vertices.lineInstance[vertexIndex];
                        }
                        return cmd;
                    case DashState.Stop:
                        r = 0;
                        break;
                }

            return 0;
        }
    }
}
