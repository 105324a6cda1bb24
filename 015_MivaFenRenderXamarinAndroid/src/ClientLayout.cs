/*
 * Turns a polyline into the outline of a stroke of a given width. ConnectComponent collects the
 * vertices into sourceVertices through distanceFactory, ResolveMethod prepares them, and each
 * CloneOptions call returns one outline vertex, driven by the status state machine. For an open
 * path the outline runs start cap, joins going forward, end cap, then joins coming back. A closed
 * path gives two rings, one for each side. The static helpers write caps, joins and arcs into the
 * shared outputVertices buffer, which CloneOptions drains before it moves on. Call FormatControl,
 * then ConnectComponent once per vertex, then read from CloneOptions.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal class ClientLayout : TeltanexInvoker
    {
        /// <summary>
        /// Builds each stored source vertex from the x, y and command passed to ConnectComponent.
        /// </summary>
        private PartitionStack distanceFactory;

        /// <summary>
        /// Builds every output vertex; it is handed to the static helpers, which call
        /// ReduceTeltanex with command 0.
        /// </summary>
        private DriveTable vertexFactory;

        /// <summary>
        /// Source vertices; its lockHeader list is indexed by sourceIndex, and each entry's session
        /// is read as the length of the segment from that vertex to the next.
        /// </summary>
        private ImageConverter sourceVertices;

        /// <summary>
        /// Scratch buffer for one cap or join. InsertDisk and AttachDrive clear it first, and the
        /// OutputVertices state drains it through outputIndex.
        /// </summary>
        private List<ProjectEventArgs> outputVertices;

        /// <summary>
        /// Half the stroke width; every edge point lies this far from the centre line.
        /// </summary>
        private double halfWidth;

        /// <summary>
        /// Outer miter limit as a multiple of halfWidth; GenerateFile compares the miter point's
        /// distance with halfWidth * miterLimit.
        /// </summary>
        private double miterLimit;

        /// <summary>
        /// Miter limit for the inside of a turn. With this default just above 1, a right-angle
        /// turn, whose intersection lies about 1.41 half-widths from the vertex, exceeds it and
        /// gets two bevel points.
        /// </summary>
        private double innerMiterLimit;

        /// <summary>
        /// Sets arc precision: round caps and joins pick their angular step so that each chord
        /// stays within 0.125 / approximationScale of the circle, so larger values give more
        /// points.
        /// </summary>
        private double approximationScale;

        private MivaFen.Graphics.PdfLineCap lineCap;

        private MivaFen.Graphics.PdfLineJoin lineJoin;

        private MivaFen.Graphics.PdfLineJoin innerJoin;

        /// <summary>
        /// Non-zero when the path is stroked as closed; ResolveMethod clears it when there are
        /// fewer than three vertices.
        /// </summary>
        private int closed;

        /// <summary>
        /// Current state of CloneOptions; Initial means the vertices changed since the last
        /// ResolveMethod.
        /// </summary>
        private StrokeStatus status;

        /// <summary>
        /// State to resume once OutputVertices has drained the buffer, or once an EndPolygon state
        /// has returned its command.
        /// </summary>
        private StrokeStatus previousStatus;

        /// <summary>
        /// Vertex whose join is built next; the forward walk increments it after use and the
        /// backward walk decrements it before use.
        /// </summary>
        private int sourceIndex;

        /// <summary>
        /// Next position to return from outputVertices.
        /// </summary>
        private int outputIndex;

        /// <summary>
        /// Starts with the same defaults CheckCommand restores: width 1, miter limit 4, butt caps
        /// and miter joins.
        /// </summary>
        internal ClientLayout(DriveTable vertexFactory, PartitionStack distanceFactory)
        {
            this.sourceVertices = new ImageConverter();
            this.outputVertices = new List<ProjectEventArgs>();
            this.halfWidth = 0.5;
            this.miterLimit = 4.0;
            this.innerMiterLimit = 1.0099999904632568;
            this.approximationScale = 1.0;
            this.lineCap = MivaFen.Graphics.PdfLineCap.Butt;
            this.lineJoin = MivaFen.Graphics.PdfLineJoin.Miter;
            this.innerJoin = MivaFen.Graphics.PdfLineJoin.Miter;
            this.closed = 0;
            this.status = StrokeStatus.Initial;
            this.sourceIndex = 0;
            this.outputIndex = 0;
            this.vertexFactory = vertexFactory;
            this.distanceFactory = distanceFactory;
        }

        /// <summary>
        /// Full stroke width, stored halved: setting 3 keeps halfWidth at 1.5, and reading the
        /// property gives 3 back.
        /// </summary>
        internal double ResolvePane
        {
            get
            {
                return this.halfWidth * 2.0;
            }
            set
            {
                this.halfWidth = value / 2.0;
            }
        }

        /// <summary>
        /// Outer miter limit, in multiples of the half width.
        /// </summary>
        internal double PublishDirectory
        {
            get
            {
                return this.miterLimit;
            }
            set
            {
                this.miterLimit = value;
            }
        }

        /// <summary>
        /// Inner miter limit, used when AttachDrive takes the inner-turn branch with a Miter
        /// innerJoin, or with a Round innerJoin whose offsets are short.
        /// </summary>
        internal double EnablePlugin
        {
            get
            {
                return this.innerMiterLimit;
            }
            set
            {
                this.innerMiterLimit = value;
            }
        }

        /// <summary>
        /// Arc approximation scale passed to the round caps and joins.
        /// </summary>
        internal double CloseOutline
        {
            get
            {
                return this.approximationScale;
            }
            set
            {
                this.approximationScale = value;
            }
        }

        /// <summary>
        /// Cap style for both ends of an open path; a closed path goes straight to joins and never
        /// uses it.
        /// </summary>
        internal MivaFen.Graphics.PdfLineCap HideOutline
        {
            get
            {
                return this.lineCap;
            }
            set
            {
                this.lineCap = value;
            }
        }

        /// <summary>
        /// Join style on the outer side of turns; a vertex with bit 128 set in containerDisposed
        /// gets a Miter join instead.
        /// </summary>
        internal MivaFen.Graphics.PdfLineJoin ClonePlugin
        {
            get
            {
                return this.lineJoin;
            }
            set
            {
                this.lineJoin = value;
            }
        }

        /// <summary>
        /// Join style on the inner side of turns; only Miter and Round are handled specially, and
        /// any other value gives a plain two-point bevel.
        /// </summary>
        internal MivaFen.Graphics.PdfLineJoin UpdateBuilder
        {
            get
            {
                return this.innerJoin;
            }
            set
            {
                this.innerJoin = value;
            }
        }

        /// <summary>
        /// Resets geometry, style and state to the constructor's defaults. Unlike FormatControl, it
        /// also empties outputVertices and drops any width, limits, cap and joins set through the
        /// properties.
        /// </summary>
        internal void CheckCommand()
        {
            this.sourceVertices.lockHeader.Clear();
            this.outputVertices.Clear();
            this.halfWidth = 0.5;
            this.miterLimit = 4.0;
            this.innerMiterLimit = 1.0099999904632568;
            this.approximationScale = 1.0;
            this.lineCap = MivaFen.Graphics.PdfLineCap.Butt;
            this.lineJoin = MivaFen.Graphics.PdfLineJoin.Miter;
            this.innerJoin = MivaFen.Graphics.PdfLineJoin.Miter;
            this.closed = 0;
            this.status = StrokeStatus.Initial;
            this.sourceIndex = 0;
            this.outputIndex = 0;
        }

        /// <summary>
        /// Starts a new path but keeps the stroke style; outputVertices is left alone because the
        /// cap and join helpers clear it before each use.
        /// </summary>
        internal override void FormatControl()
        {
            this.sourceVertices.lockHeader.Clear();
            this.closed = 0;
            this.status = StrokeStatus.Initial;
        }

        /// <summary>
        /// Adds one path command through distanceFactory; every call resets status to Initial, so
        /// the next CloneOptions runs ResolveMethod again.
        /// </summary>
        internal override void ConnectComponent(double x, double y, int command)
        {
            this.status = StrokeStatus.Initial;
            if (MenuItemLayout.SearchPane(command))
            {
                this.sourceVertices.ReduceTeltanex(this.distanceFactory.ReduceTeltanex(x, y, command));
                return;
            }
            if (MenuItemLayout.OrderComponent(command))
            {
                this.sourceVertices.UnregisterIcon(this.distanceFactory.ReduceTeltanex(x, y, command));
                return;
            }
            // A command not stored as a vertex only updates closed, from
            // MenuItemLayout.ConnectComponent.
            this.closed = MenuItemLayout.ConnectComponent(command);
        }

        /// <summary>
        /// Rewinds the output. ProcessToolbar prepares the vertex list only when status is still
        /// Initial after new input; later rewinds just restart the walk. flags is not read.
        /// </summary>
        internal override void ResolveMethod(int flags)
        {
            if (this.status == StrokeStatus.Initial)
            {
                this.sourceVertices.ProcessToolbar(this.closed != 0);
                // A closed outline needs three vertices. With only two, closed becomes 0 and the
                // pair is stroked as an open segment with caps.
                if (this.sourceVertices.lockHeader.Count < 3)
                {
                    this.closed = 0;
                }
            }
            this.status = StrokeStatus.Ready;
            this.sourceIndex = 0;
            this.outputIndex = 0;
        }

        /// <summary>
        /// Returns the next outline vertex in x and y, together with its command. The first vertex
        /// of each ring carries 1 and the rest carry 2. A closed path's first ring ends with 95 and
        /// the last ring ends with 111, and these leave x and y untouched. The loop advances status
        /// until a state returns or MenuItemLayout.UncheckDevice accepts command; the Stop state
        /// and the too-few-vertices case set command to 0.
        /// </summary>
        internal override int CloneOptions(ref double x, ref double y)
        {
            // 2 is the command for ordinary vertices; states that start a ring overwrite it with 1
            // before OutputVertices returns that ring's first vertex.
            int command = 2;
            while (!MenuItemLayout.UncheckDevice(command))
            {
                switch (this.status)
                {
                    case StrokeStatus.Initial:
                    case StrokeStatus.Ready:
                        if (this.status == StrokeStatus.Initial)
                        {
                            this.ResolveMethod(0);
                        }
                        // An open path needs 2 vertices and a closed one 3; with fewer, command
                        // becomes 0 and no geometry is built.
                        if (this.sourceVertices.lockHeader.Count < 2 + ((this.closed != 0) ? 1 : 0))
                        {
                            command = 0;
                        }
                        else
                        {
                            // Closed paths skip caps and begin with joins; open paths begin with
                            // the start cap.
                            this.status = ((this.closed != 0) ? StrokeStatus.OutlineForward : StrokeStatus.StartCap);
                            command = 1;
                            this.sourceIndex = 0;
                            this.outputIndex = 0;
                        }
                        break;
                    case StrokeStatus.StartCap:
                        {
                            // The start cap sits on vertex 0 and extends away from vertex 1, using
                            // the length of the first segment.
                            ClientLayout.InsertDisk(this.outputVertices, this.sourceVertices.lockHeader[0], this.sourceVertices.lockHeader[1],
                                this.sourceVertices.lockHeader[0].session, this.lineCap, this.halfWidth, this.approximationScale, this.vertexFactory);
                            // The cap covers vertex 0, so the forward joins begin at vertex 1.
                            this.sourceIndex = 1;
                            this.previousStatus = StrokeStatus.OutlineForward;
                            this.status = StrokeStatus.OutputVertices;
                            this.outputIndex = 0;
                            break;
                        }
                    case StrokeStatus.EndCap:
                        {
                            int count = this.sourceVertices.lockHeader.Count;
                            // End cap on the last vertex, aimed toward the vertex before it and
                            // using the final segment's length; sourceIndex is left at count - 1
                            // for the backward walk.
                            ClientLayout.InsertDisk(this.outputVertices, this.sourceVertices.lockHeader[count - 1], this.sourceVertices.lockHeader[count - 2],
                                this.sourceVertices.lockHeader[count - 2].session, this.lineCap, this.halfWidth, this.approximationScale, this.vertexFactory);
                            this.previousStatus = StrokeStatus.OutlineBackward;
                            this.status = StrokeStatus.OutputVertices;
                            this.outputIndex = 0;
                            break;
                        }
                    case StrokeStatus.OutlineForward:
                        {
                            // A closed path joins every vertex, including vertex 0, whose previous
                            // neighbour wraps to the last; after that the first ring ends with 95
                            // and CloseFirst begins the second. An open path stops one vertex
                            // short, because the last vertex gets the end cap.
                            if (this.closed != 0)
                            {
                                if (this.sourceIndex >= this.sourceVertices.lockHeader.Count)
                                {
                                    this.previousStatus = StrokeStatus.CloseFirst;
                                    this.status = StrokeStatus.EndPolygonFirst;
                                    break;
                                }
                            }
                            else if (this.sourceIndex >= this.sourceVertices.lockHeader.Count - 1)
                            {
                                this.status = StrokeStatus.EndCap;
                                break;
                            }
                            MivaFen.Graphics.PdfLineJoin join = (((ConditionContext)this.sourceVertices.lockHeader[this.sourceIndex]).containerDisposed & 128) != 0 ? MivaFen.Graphics.PdfLineJoin.Miter : this.lineJoin;
                            int count = this.sourceVertices.lockHeader.Count;
                            // Neighbours wrap modulo count: with 4 vertices and sourceIndex 0,
                            // previous is index 3 and next is index 1. An open path keeps
                            // sourceIndex in 1..count-2, so it never wraps.
                            ClientLayout.AttachDrive(this.outputVertices,
                                this.sourceVertices.lockHeader[(this.sourceIndex + count - 1) % count],
                                this.sourceVertices.lockHeader[this.sourceIndex],
                                this.sourceVertices.lockHeader[(this.sourceIndex + 1) % count],
                                this.sourceVertices.lockHeader[(this.sourceIndex + count - 1) % count].session,
                                this.sourceVertices.lockHeader[this.sourceIndex].session,
                                this.halfWidth, join, this.innerJoin, this.miterLimit, this.innerMiterLimit, this.approximationScale, this.vertexFactory);
                            this.sourceIndex++;
                            this.previousStatus = this.status;
                            this.status = StrokeStatus.OutputVertices;
                            this.outputIndex = 0;
                            break;
                        }
                    case StrokeStatus.CloseFirst:
                    case StrokeStatus.OutlineBackward:
                        {
                            // CloseFirst begins the second ring of a closed path: it switches to
                            // the backward walk and sets command 1, so that ring starts a new
                            // outline.
                            if (this.status == StrokeStatus.CloseFirst)
                            {
                                this.status = StrokeStatus.OutlineBackward;
                                command = 1;
                            }
                            // The backward walk joins vertices count-2 down to 1 for an open path,
                            // where vertex 0 has the start cap, and every vertex from count-1 down
                            // to 0 for a closed path.
                            if (this.sourceIndex <= ((this.closed == 0) ? 1 : 0))
                            {
                                this.status = StrokeStatus.EndPolygonSecond;
                                this.previousStatus = StrokeStatus.Stop;
                                break;
                            }
                            this.sourceIndex--;
                            MivaFen.Graphics.PdfLineJoin join = (((ConditionContext)this.sourceVertices.lockHeader[this.sourceIndex]).containerDisposed & 128) != 0 ? MivaFen.Graphics.PdfLineJoin.Miter : this.lineJoin;
                            int count = this.sourceVertices.lockHeader.Count;
                            // Neighbours are passed in reverse order, which flips the
                            // perpendicular offsets, so this walk runs back along the other side
                            // of the centre line.
                            ClientLayout.AttachDrive(this.outputVertices,
                                this.sourceVertices.lockHeader[(this.sourceIndex + 1) % count],
                                this.sourceVertices.lockHeader[this.sourceIndex],
                                this.sourceVertices.lockHeader[(this.sourceIndex + count - 1) % count],
                                this.sourceVertices.lockHeader[this.sourceIndex].session,
                                this.sourceVertices.lockHeader[(this.sourceIndex + count - 1) % count].session,
                                this.halfWidth, join, this.innerJoin, this.miterLimit, this.innerMiterLimit, this.approximationScale, this.vertexFactory);
                            this.previousStatus = this.status;
                            this.status = StrokeStatus.OutputVertices;
                            this.outputIndex = 0;
                            break;
                        }
                    case StrokeStatus.OutputVertices:
                        {
                            // Once the buffer is exhausted, control returns to the state saved in
                            // previousStatus.
                            if (this.outputIndex >= this.outputVertices.Count)
                            {
                                this.status = this.previousStatus;
                                break;
                            }
                            // Output vertices hold x in lockHeader and y in lastVariable.
                            ProjectEventArgs vertex = this.outputVertices[this.outputIndex++];
                            x = vertex.lockHeader;
                            y = vertex.lastVariable;
                            return command;
                        }
                    // Ring terminators return a bare command and leave x and y as they were; the
                    // saved state resumes on the next call.
                    case StrokeStatus.EndPolygonFirst:
                        this.status = this.previousStatus;
                        return 95;
                    case StrokeStatus.EndPolygonSecond:
                        this.status = this.previousStatus;
                        return 111;
                    // Stop keeps giving command 0 until ResolveMethod or new input changes status.
                    case StrokeStatus.Stop:
                        command = 0;
                        break;
                }
            }
            return command;
        }

        /// <summary>
        /// Writes two points that lie width away from start on either side, perpendicular to the
        /// direction toward end. Points use lastVariable as x and activeSession as y, and length
        /// must be the non-zero distance from start to end. Example: start (0,0), end (0,2), length
        /// 2, width 1 give dx 1 and dy 0, so the result holds (-1,0) and (1,0).
        /// </summary>
        internal static void DetachSymbol(double[] result, DeploymentInfo start, DeploymentInfo end, double length, double width)
        {
            double dx = (end.activeSession - start.activeSession) * width / length;
            double dy = (end.lastVariable - start.lastVariable) * width / length;
            result[0] = start.lastVariable - dx;
            result[1] = start.activeSession + dy;
            result[2] = start.lastVariable + dx;
            result[3] = start.activeSession - dy;
        }

        /// <summary>
        /// Fills output with a cap at start for the segment toward next. dx and dy form a
        /// perpendicular offset of length width, so the two edge points are (x - dx, y + dy) and (x
        /// + dx, y - dy). Butt emits just those two points, Square pushes both back by width, and
        /// Round sweeps an arc of pi radians between them.
        /// </summary>
        internal static void InsertDisk(List<ProjectEventArgs> output, DeploymentInfo start, DeploymentInfo next, double length, MivaFen.Graphics.PdfLineCap lineCap, double width, double approximationScale, DriveTable factory)
        {
            output.Clear();
            double dx = (next.activeSession - start.activeSession) / length;
            double dy = (next.lastVariable - start.lastVariable) / length;
            double extendX = 0.0;
            double extendY = 0.0;
            dx *= width;
            dy *= width;
            if (lineCap == MivaFen.Graphics.PdfLineCap.Round)
            {
                double angle = Math.Atan2(dy, -dx);
                double endAngle = angle + 3.141592653589793;
                // Example: width 1 and scale 1 give a step of 2 * acos(1 / 1.125), about 0.95
                // radians, so the half circle gets three points between its two edge points.
                double step = Math.Acos(width / (width + 0.125 / approximationScale)) * 2.0;
                output.Add(factory.ReduceTeltanex(start.lastVariable - dx, start.activeSession + dy, 0));
                angle += step;
                // Stopping a quarter step early keeps the last arc point from landing almost on
                // top of the closing edge point.
                endAngle -= step / 4.0;
                while (angle < endAngle)
                {
                    output.Add(factory.ReduceTeltanex(start.lastVariable + width * Math.Cos(angle), start.activeSession + width * Math.Sin(angle), 0));
                    angle += step;
                }
                output.Add(factory.ReduceTeltanex(start.lastVariable + dx, start.activeSession - dy, 0));
                return;
            }
            if (lineCap == MivaFen.Graphics.PdfLineCap.Square)
            {
                // Swapping the offsets gives a vector of length width along the segment; it is
                // subtracted below, so the square cap extends away from next.
                extendX = dy;
                extendY = dx;
            }
            output.Add(factory.ReduceTeltanex(start.lastVariable - dx - extendX, start.activeSession + dy - extendY, 0));
            output.Add(factory.ReduceTeltanex(start.lastVariable + dx - extendX, start.activeSession - dy - extendY, 0));
        }

        /// <summary>
        /// Fills output with the join at current between the segments previous-current and
        /// current-next. dx1, dy1 and dx2, dy2 are the two segments' perpendicular offsets scaled
        /// to width, so previousLength and currentLength must be those segment lengths.
        /// </summary>
        internal static void AttachDrive(List<ProjectEventArgs> output, DeploymentInfo previous, DeploymentInfo current, DeploymentInfo next, double previousLength, double currentLength, double width, MivaFen.Graphics.PdfLineJoin lineJoin, MivaFen.Graphics.PdfLineJoin innerJoin, double miterLimit, double innerMiterLimit, double approximationScale, DriveTable factory)
        {
            double dx1 = width * (current.activeSession - previous.activeSession) / previousLength;
            double dy1 = width * (current.lastVariable - previous.lastVariable) / previousLength;
            double dx2 = width * (next.activeSession - current.activeSession) / currentLength;
            double dy2 = width * (next.lastVariable - current.lastVariable) / currentLength;
            output.Clear();
            // A positive cross product treats this offset side as the inside of the turn and uses
            // innerJoin; otherwise lineJoin shapes the outside. The points (0,0), (1,0), (1,1)
            // give -1, so that turn goes to lineJoin.
            if (ClientLayout.ExitMenuItem(previous.lastVariable, previous.activeSession, current.lastVariable, current.activeSession, next.lastVariable, next.activeSession) > 0.0)
            {
                switch (innerJoin)
                {
                    case MivaFen.Graphics.PdfLineJoin.Miter:
                        ClientLayout.GenerateFile(output, previous, current, next, dx1, dy1, dx2, dy2, width, MivaFen.Graphics.PdfLineJoin.Miter, innerMiterLimit, 1.0, factory);
                        return;
                    case MivaFen.Graphics.PdfLineJoin.Round:
                        {
                            // If the squared distance between the two offset ends is below both
                            // squared segment lengths, the inner round join is built as a limited
                            // miter. Otherwise the outline goes out to the first offset, back
                            // through current, along a reversed arc, and through current again.
                            double distance = (dx1 - dx2) * (dx1 - dx2) + (dy1 - dy2) * (dy1 - dy2);
                            if (distance < previousLength * previousLength && distance < currentLength * currentLength)
                            {
                                ClientLayout.GenerateFile(output, previous, current, next, dx1, dy1, dx2, dy2, width, MivaFen.Graphics.PdfLineJoin.Miter, innerMiterLimit, 1.0, factory);
                                return;
                            }
                            output.Add(factory.ReduceTeltanex(current.lastVariable + dx1, current.activeSession - dy1, 0));
                            output.Add(factory.ReduceTeltanex(current.lastVariable, current.activeSession, 0));
                            ClientLayout.EnableEditor(output, current.lastVariable, current.activeSession, dx2, -dy2, dx1, -dy1, width, approximationScale, factory);
                            output.Add(factory.ReduceTeltanex(current.lastVariable, current.activeSession, 0));
                            output.Add(factory.ReduceTeltanex(current.lastVariable + dx2, current.activeSession - dy2, 0));
                            return;
                        }
                }
                // Any other innerJoin value gives a two-point bevel.
                output.Add(factory.ReduceTeltanex(current.lastVariable + dx1, current.activeSession - dy1, 0));
                output.Add(factory.ReduceTeltanex(current.lastVariable + dx2, current.activeSession - dy2, 0));
                return;
            }
            switch (lineJoin)
            {
                case MivaFen.Graphics.PdfLineJoin.Miter:
                    ClientLayout.GenerateFile(output, previous, current, next, dx1, dy1, dx2, dy2, width, lineJoin, miterLimit, approximationScale, factory);
                    return;
                case MivaFen.Graphics.PdfLineJoin.Round:
                    ClientLayout.EnableEditor(output, current.lastVariable, current.activeSession, dx1, -dy1, dx2, -dy2, width, approximationScale, factory);
                    return;
            }
            // Outer joins other than Miter and Round are a two-point bevel.
            output.Add(factory.ReduceTeltanex(current.lastVariable + dx1, current.activeSession - dy1, 0));
            output.Add(factory.ReduceTeltanex(current.lastVariable + dx2, current.activeSession - dy2, 0));
        }

        /// <summary>
        /// Appends a miter join: the intersection of the two offset lines if it lies within width *
        /// miterLimit of current, else a fallback chosen by lineJoin. For a right-angle turn with
        /// width 1 the intersection is about 1.41 from current, so a limit of 4 keeps it while the
        /// inner default near 1.01 rejects it.
        /// </summary>
        internal static void GenerateFile(List<ProjectEventArgs> output, DeploymentInfo previous, DeploymentInfo current, DeploymentInfo next, double dx1, double dy1, double dx2, double dy2, double width, MivaFen.Graphics.PdfLineJoin lineJoin, double miterLimit, double approximationScale, DriveTable factory)
        {
            double intersectionX = current.lastVariable;
            double intersectionY = current.activeSession;
            // Stays true unless a single miter point is emitted, in which case nothing else is
            // added.
            bool limitExceeded = true;
            // The offset lines run from previous to current shifted by the first offset, and from
            // current to next shifted by the second; if the lines are parallel, intersectionX and
            // intersectionY keep current's position.
            if (ClientLayout.DisablePage(previous.lastVariable + dx1, previous.activeSession - dy1, current.lastVariable + dx1, current.activeSession - dy1, current.lastVariable + dx2, current.activeSession - dy2, next.lastVariable + dx2, next.activeSession - dy2, ref intersectionX, ref intersectionY))
            {
                double distance = Math.Sqrt((current.lastVariable - intersectionX) * (current.lastVariable - intersectionX) + (current.activeSession - intersectionY) * (current.activeSession - intersectionY));
                double limit = width * miterLimit;
                if (distance <= limit)
                {
                    output.Add(factory.ReduceTeltanex(intersectionX, intersectionY, 0));
                    limitExceeded = false;
                }
            }
            else
            {
                double pointX = current.lastVariable + dx1;
                double pointY = current.activeSession - dy1;
                // For parallel offsets, both expressions project onto the first segment's
                // direction, measured from the offset point. Opposite signs mean next lies ahead
                // of current, so the path goes straight on and the single offset point is the
                // join.
                if (((pointX - previous.lastVariable) * dy1 - (previous.activeSession - pointY) * dx1 < 0.0) != ((pointX - next.lastVariable) * dy1 - (next.activeSession - pointY) * dx1 < 0.0))
                {
                    output.Add(factory.ReduceTeltanex(current.lastVariable + dx1, current.activeSession - dy1, 0));
                    limitExceeded = false;
                }
            }
            if (!limitExceeded)
            {
                return;
            }
            // Fallback when the limit is exceeded or the path doubles back. Miter becomes a
            // two-point bevel, Round an arc, and other values two points pushed out by miterLimit.
            // Every caller in this file passes Miter, so they get the bevel.
            switch (lineJoin)
            {
                case MivaFen.Graphics.PdfLineJoin.Miter:
                    output.Add(factory.ReduceTeltanex(current.lastVariable + dx1, current.activeSession - dy1, 0));
                    output.Add(factory.ReduceTeltanex(current.lastVariable + dx2, current.activeSession - dy2, 0));
                    return;
                case MivaFen.Graphics.PdfLineJoin.Round:
                    ClientLayout.EnableEditor(output, current.lastVariable, current.activeSession, dx1, -dy1, dx2, -dy2, width, approximationScale, factory);
                    return;
            }
            output.Add(factory.ReduceTeltanex(current.lastVariable + dx1 + dy1 * miterLimit, current.activeSession - dy1 + dx1 * miterLimit, 0));
            output.Add(factory.ReduceTeltanex(current.lastVariable + dx2 - dy2 * miterLimit, current.activeSession - dy2 - dx2 * miterLimit, 0));
        }

        /// <summary>
        /// Appends a round join from (x + dx1, y + dy1) around the centre (x, y) to (x + dx2, y +
        /// dy2), using the same chord-tolerance step as the round cap. The arc runs toward
        /// decreasing angle when the start angle exceeds the end by less than pi, and toward
        /// increasing angle otherwise.
        /// </summary>
        internal static void EnableEditor(List<ProjectEventArgs> output, double x, double y, double dx1, double dy1, double dx2, double dy2, double radius, double approximationScale, DriveTable factory)
        {
            double startAngle = Math.Atan2(dy1, dx1);
            double endAngle = Math.Atan2(dy2, dx2);
            double difference = startAngle - endAngle;
            bool clockwise = difference > 0.0 && difference < 3.141592653589793;
            if (radius < 0.0)
            {
                radius = -radius;
            }
            double step = Math.Acos(radius / (radius + 0.125 / approximationScale)) * 2.0;
            output.Add(factory.ReduceTeltanex(x + dx1, y + dy1, 0));
            if (clockwise)
            {
                if (startAngle < endAngle)
                {
                    endAngle -= 6.283185307179586;
                }
                // The first arc point lies one step in, and the loop stops a quarter step before
                // the end, so no arc point crowds the final edge point.
                endAngle += step / 4.0;
                startAngle -= step;
                while (startAngle > endAngle)
                {
                    output.Add(factory.ReduceTeltanex(x + radius * Math.Cos(startAngle), y + radius * Math.Sin(startAngle), 0));
                    startAngle -= step;
                }
            }
            else
            {
                // Adding a full turn keeps the loop moving up toward the end: a start of 3 and an
                // end of -1 differ by 4, more than pi, so the end becomes about 5.28 and the arc
                // covers about 2.28 radians.
                if (startAngle > endAngle)
                {
                    endAngle += 6.283185307179586;
                }
                endAngle -= step / 4.0;
                startAngle += step;
                while (startAngle < endAngle)
                {
                    output.Add(factory.ReduceTeltanex(x + radius * Math.Cos(startAngle), y + radius * Math.Sin(startAngle), 0));
                    startAngle += step;
                }
            }
            output.Add(factory.ReduceTeltanex(x + dx2, y + dy2, 0));
        }

        /// <summary>
        /// Cross product of the edge vectors p1-p2 and p2-p3; its sign gives the direction of the
        /// turn and zero means collinear. Example: (0,0), (1,0), (1,1) give 0*0 - 1*1 = -1.
        /// </summary>
        internal static double ExitMenuItem(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            return (x3 - x2) * (y2 - y1) - (y3 - y2) * (x2 - x1);
        }

        /// <summary>
        /// Intersects the line through a and b with the line through c and e, giving a + t(b - a)
        /// with t = numerator / denominator. Example: a (0,0), b (1,0), c (2,-1), e (2,1) give
        /// numerator 4, denominator 2 and t 2, so the result is (2,0). Nearly parallel lines return
        /// false and leave resultX and resultY untouched.
        /// </summary>
        internal static bool DisablePage(double ax, double ay, double bx, double by, double cx, double cy, double ex, double ey, ref double resultX, ref double resultY)
        {
            double numerator = (ay - cy) * (ex - cx) - (ax - cx) * (ey - cy);
            double denominator = (bx - ax) * (ey - cy) - (by - ay) * (ex - cx);
            if (Math.Abs(denominator) < 1.0000000031710769E-30)
            {
                return false;
            }
            resultX = ax + (bx - ax) * numerator / denominator;
            resultY = ay + (by - ay) * numerator / denominator;
            return true;
        }

        /// <summary>
        /// States of CloneOptions. OutputVertices is entered after each cap or join and hands
        /// control back to previousStatus, and each EndPolygon state returns one terminator
        /// command.
        /// </summary>
        private enum StrokeStatus
        {
            Initial,
            Ready,
            StartCap,
            EndCap,
            OutlineForward,
            CloseFirst,
            OutlineBackward,
            OutputVertices,
            EndPolygonFirst,
            EndPolygonSecond,
            Stop
        }
    }
}
