/*
 * Turns a path into the outline of its stroke, offset by halfWidth to each side, with caps at open
 * ends and joins at corners. IncreaseToolbox collects transformed vertices into subpath,
 * ReplaceXmlFile finishes them, and ReduceSymbol then runs a state machine that hands out the
 * outline one vertex per call. Each cap or join step fills the shared outline list through the
 * static geometry helpers, and the Emitting state drains that list before the next step.
 * LoadSolution starts a new path with the same settings, while DisablePath also restores the
 * defaults.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class CommanselneNoer : AssistantDictionary
    {

        /// <summary>
        /// pointFactory builds every outline vertex through ResolveClient(x, y, 0). transform maps
        /// incoming coordinates before they are stored.
        /// </summary>
        ToolboxService transform;
        DirectoryTable pointFactory;

        /// <summary>
        /// Vertices in subpath.uriCount are read with pathToken as x and filterLength as y. A
        /// vertex's variableToken is used as the length of the segment to the next vertex.
        /// </summary>
        ToolbarTree subpath = null;
        List<TeltanexScope> outline = null;

        double halfWidth;
        double miterLimit;
        /// <summary>
        /// innerMiterLimit limits miters where UncheckDisk is positive. scale turns into a
        /// tolerance of 0.125 / scale for the arcs of round caps and joins.
        /// </summary>
        double innerMiterLimit;
        double scale;

        PdfLineCap lineCap;
        PdfLineJoin lineJoin;
        PdfLineJoin innerJoin;

        /// <summary>
        /// Nonzero when the subpath is stroked as a closed ring. It is set from
        /// AddinStack.IncreaseToolbox and cleared for subpaths with fewer than three vertices.
        /// </summary>
        int closed;

        /// <summary>
        /// Open subpaths run Ready, StartCap, ForwardJoins, EndCap, BackwardJoins, ClosePath, Done.
        /// Closed ones run Ready, ForwardJoins, EndSubpath, BackwardStart, BackwardJoins,
        /// ClosePath, Done. Emitting is entered after every cap or join.
        /// </summary>
        enum StrokeState
        {
            Building,
            Ready,
            StartCap,
            EndCap,
            ForwardJoins,
            BackwardStart,
            BackwardJoins,
            Emitting,
            EndSubpath,
            ClosePath,
            Done
        }
        StrokeState state; //state machine current state
        StrokeState nextState; //state machine next state
        int pointIndex; //iterator over subpath points
        int outlineIndex; //iterator over outline

        internal CommanselneNoer(DirectoryTable pointFactory, ToolboxService transform)
            : base()
        {

            this.subpath = new ToolbarTree();
            this.outline = new List<TeltanexScope>();

            this.halfWidth = 0.5;
            this.miterLimit = 4;
            this.innerMiterLimit = 1.0099999904632568;
            this.scale = 1.0;
            this.lineCap = PdfLineCap.Butt;
            this.lineJoin = PdfLineJoin.Miter;
            this.innerJoin = PdfLineJoin.Miter;

            this.closed = 0;
            this.state = StrokeState.Building;
            this.pointIndex = 0;
            this.outlineIndex = 0;
            this.pointFactory = pointFactory;
            this.transform = transform;
        }

        /// <summary>
        /// Exposes the full width but stores half of it: setting 3 stores halfWidth 1.5, and
        /// reading returns 3 again.
        /// </summary>
        internal double GenerateToolbox
        {
            get { return this.halfWidth * 2; }
            set { this.halfWidth = (value / 2); }
        }

        internal double DisconnectStream
        {
            get { return this.miterLimit; }
            set { this.miterLimit = value; }
        }

        internal double BatchBuildTemplate
        {
            get { return innerMiterLimit; }
            set { this.innerMiterLimit = value; }
        }

        internal double DetachComponent
        {
            get { return scale; }
            set { this.scale = value; }
        }

        internal PdfLineCap LoadGroup
        {
            get { return lineCap; }
            set { this.lineCap = value; }
        }

        internal PdfLineJoin FindOptions
        {
            get { return lineJoin; }
            set { this.lineJoin = value; }
        }

        internal PdfLineJoin LoadPath
        {
            get { return innerJoin; }
            set { this.innerJoin = value; }
        }

        /// <summary>
        /// Full reset: empties the vertex and outline lists and restores the constructor's
        /// defaults. LoadSolution, by contrast, keeps the width, limits, cap and joins.
        /// </summary>
        internal void DisablePath()
        {
            this.subpath.uriCount.Clear();
            this.outline.Clear();

            this.halfWidth = 0.5;
            this.miterLimit = 4;
            this.innerMiterLimit = 1.0099999904632568;
            this.scale = 1.0;
            this.lineCap = PdfLineCap.Butt;
            this.lineJoin = PdfLineJoin.Miter;
            this.innerJoin = PdfLineJoin.Miter;

            this.closed = 0;
            this.state = StrokeState.Building;
            this.pointIndex = 0;
            this.outlineIndex = 0;
        }

        internal override void LoadSolution()
        {
            this.subpath.uriCount.Clear();
            this.closed = 0;
            this.state = StrokeState.Building;
        }

        /// <summary>
        /// Each call returns the machine to Building. The AddinStack tests on segment choose
        /// between adding the transformed point through the subpath's ResolveClient or its
        /// GeneratePackage; any other segment only updates closed.
        /// </summary>
        internal override void IncreaseToolbox(double x, double y, int segment)
        {
            this.state = StrokeState.Building;
            if (AddinStack.SavePackage(segment))
                this.subpath.ResolveClient(this.transform.ResolveClient(x, y, segment));
            else
                if (AddinStack.ExitFunction(segment))
                    this.subpath.GeneratePackage(this.transform.ResolveClient(x, y, segment));
                else
                    this.closed = AddinStack.IncreaseToolbox(segment);
        }

        /// <summary>
        /// Only from Building is the subpath finished with the closed flag. A subpath left with
        /// fewer than three vertices is then stroked as open.
        /// </summary>
        internal override void ReplaceXmlFile(int segment)
        {
            if (this.state == StrokeState.Building)
            {
                this.subpath.UpdateWindow(this.closed != 0);
                if (this.subpath.uriCount.Count < 3)
                {
                    this.closed = 0;
                }
            }
            this.state = StrokeState.Ready;
            this.pointIndex = 0;
            this.outlineIndex = 0;
        }

        /// <summary>
        /// Ready and BackwardStart set result to 1 where a ring begins; otherwise it stays 2, and
        /// Emitting returns it with a vertex in x and y. EndSubpath and ClosePath return 95 and 111
        /// directly, and too few vertices or Done set result to 0. The loop ends only on a return
        /// or once AddinStack.RemoveStub accepts result.
        /// </summary>
        internal override int ReduceSymbol(ref double x, ref double y)
        {
            int result = 2;
            while (!AddinStack.RemoveStub(result))
                switch (state)
                {
                    case StrokeState.Building:
                    case StrokeState.Ready:
                        if (state == StrokeState.Building)
                            this.ReplaceXmlFile(0);
                        // An open subpath needs two vertices and a closed one needs three. With
                        // fewer, no cap or join is built.
                        if (this.subpath.uriCount.Count < 2 + (this.closed != 0 ? 1 : 0))
                            result = 0;
                        else
                        {
                            state = (closed != 0 ? StrokeState.ForwardJoins : StrokeState.StartCap);
                            result = 1;
                            pointIndex = 0;
                            outlineIndex = 0;
                        }
                        break;

                    case StrokeState.StartCap:
                        // The start cap sits on vertex 0, faces away from vertex 1 and uses vertex
                        // 0's segment length. Joins then resume at vertex 1.
                        ExitToolbox(this.outline, this.subpath.uriCount[0], this.subpath.uriCount[1], this.subpath.uriCount[0].variableToken, this.lineCap, this.halfWidth, this.scale, this.pointFactory);
                        pointIndex = 1;
                        nextState = StrokeState.ForwardJoins;
                        state = StrokeState.Emitting;
                        outlineIndex = 0;
                        break;
                    case StrokeState.EndCap:
                        {
                        int count = this.subpath.uriCount.Count;
                        // The end cap sits on the last vertex and faces away from the vertex
                        // before it, whose length is the final segment's.
                        ExitToolbox(this.outline, this.subpath.uriCount[count-1], this.subpath.uriCount[count-2], this.subpath.uriCount[count-2].variableToken, this.lineCap, this.halfWidth, this.scale, this.pointFactory);
                        nextState = StrokeState.BackwardJoins;
                        state = StrokeState.Emitting;
                        outlineIndex = 0;
                        }
                        break;
                    case StrokeState.ForwardJoins:
                        if (closed == 0)
                        {
                            // An open path gets joins only at interior vertices. With 4 vertices,
                            // joins go at 1 and 2, then EndCap at 3. With 2 vertices, the start
                            // cap leads straight to the end cap.
                            if (pointIndex >= subpath.uriCount.Count - 1)
                                state = StrokeState.EndCap;
                            else
                            {
                                // A vertex whose TeltanexProvider lastWrapper has bit 0x80 set is
                                // mitered whatever lineJoin says.
                                PdfLineJoin currentJoin = ((subpath.uriCount[pointIndex] as TeltanexProvider).lastWrapper & 0x80) != 0 ? PdfLineJoin.Miter : this.lineJoin;
                                int count = subpath.uriCount.Count;
                                // Modulo wrapping lets a closed ring's vertex 0 join the closing
                                // segment from the last vertex. Previous length is the segment
                                // into the vertex, and next length is the segment leaving it.
                                SplitQueue(outline, subpath.uriCount[(pointIndex + count - 1) % count], subpath.uriCount[pointIndex], subpath.uriCount[(pointIndex + 1) % count], subpath.uriCount[(pointIndex + count - 1) % count].variableToken, subpath.uriCount[pointIndex].variableToken, halfWidth, currentJoin, innerJoin, miterLimit, innerMiterLimit, scale, pointFactory);
                                pointIndex++;
                                nextState = state;
                                state = StrokeState.Emitting;
                                outlineIndex = 0;
                            }
                        }
                        else
                        {
                            // A closed ring gets a join at every vertex from 0 to count-1, then
                            // returns 95 through EndSubpath before the second ring.
                            if (pointIndex >= subpath.uriCount.Count)
                            {
                                nextState = StrokeState.BackwardStart;
                                state = StrokeState.EndSubpath;
                            }
                            else
                            {
                                PdfLineJoin currentJoin = ((subpath.uriCount[pointIndex] as TeltanexProvider).lastWrapper & 0x80) != 0 ? PdfLineJoin.Miter : this.lineJoin;
                                int count = subpath.uriCount.Count;
                                SplitQueue(outline, subpath.uriCount[(pointIndex + count - 1) % count], subpath.uriCount[pointIndex], subpath.uriCount[(pointIndex + 1) % count], subpath.uriCount[(pointIndex + count - 1) % count].variableToken, subpath.uriCount[pointIndex].variableToken, halfWidth, currentJoin, innerJoin, miterLimit, innerMiterLimit, scale, pointFactory);
                                pointIndex++;
                                nextState = state;
                                state = StrokeState.Emitting;
                                outlineIndex = 0;
                            }
                        }
                        break;
                    case StrokeState.BackwardStart:
                    case StrokeState.BackwardJoins:
                        if (state == StrokeState.BackwardStart)
                        {
                            state = StrokeState.BackwardJoins;
                            result = 1;
                        }
                        // Walking back, pointIndex falls from count-1 (open) or count (closed)
                        // down to a floor of 1 or 0. So the 4-vertex open path adds joins at 2 and
                        // then 1.
                        if (pointIndex <= (closed == 0 ? 1 : 0))
                        {
                            state = StrokeState.ClosePath;
                            nextState = StrokeState.Done;
                        }
                        else
                        {
                            pointIndex--;
                            PdfLineJoin currentJoin = ((subpath.uriCount[pointIndex] as TeltanexProvider).lastWrapper & 0x80) != 0 ? PdfLineJoin.Miter : lineJoin;
                            int count = subpath.uriCount.Count;
                            // Neighbors and lengths swap going back: previous is vertex i+1 and
                            // next is vertex i-1. This puts the offsets on the other side of the
                            // path.
                            SplitQueue(outline, subpath.uriCount[(pointIndex + 1) % count], subpath.uriCount[pointIndex], subpath.uriCount[(pointIndex + count - 1) % count], subpath.uriCount[pointIndex].variableToken, subpath.uriCount[(pointIndex + count - 1) % count].variableToken, halfWidth, currentJoin, innerJoin, miterLimit, innerMiterLimit, scale, pointFactory);
                            nextState = state;
                            state = StrokeState.Emitting;
                            outlineIndex = 0;
                        }
                        break;
                    case StrokeState.Emitting:
                        // Once the outline list is used up, control passes to nextState within the
                        // same call.
                        if (outlineIndex >= outline.Count)
                            state = nextState;
                        else
                        {
                            TeltanexScope p = outline[outlineIndex++];
                            x = p.uriCount;
                            y = p.pathToken;
                            return result;
                        }
                        break;
                    case StrokeState.EndSubpath:
                        state = nextState;
                        return 95;
                    case StrokeState.ClosePath:
                        state = nextState;
                        return 111;
                    case StrokeState.Done:
                        result = 0;
                        break;
                }
            return result;
        }

        /// <summary>
        /// Fills corners with the two points offset by halfWidth on either side of start, at right
        /// angles to the segment. Start (0,0), end (10,0), length 10 and halfWidth 1 give (0,1) and
        /// (0,-1).
        /// </summary>
        internal static void SortStub(double[] corners, ToolbarEditor start, ToolbarEditor end, double length, double halfWidth)
        {
            double ax = (end.filterLength - start.filterLength) * halfWidth / length;
            double ay = (end.pathToken - start.pathToken) * halfWidth / length;
            corners[0] = start.pathToken - ax;
            corners[1] = start.filterLength + ay;
            corners[2] = start.pathToken + ax;
            corners[3] = start.filterLength - ay;
        }

        /// <summary>
        /// Builds the cap at start for a segment heading toward end, with (ax, ay) as the normal
        /// scaled to halfWidth. Butt caps give the two side points, and square caps push both
        /// points back by halfWidth away from end. Round caps add a half circle between the side
        /// points.
        /// </summary>
        internal static void ExitToolbox(List<TeltanexScope> outline, ToolbarEditor start, ToolbarEditor end, double length, PdfLineCap lineCap, double halfWidth, double scale, DirectoryTable pointFactory)
        {
            outline.Clear();

            double ax = (end.filterLength - start.filterLength) / length;
            double ay = (end.pathToken - start.pathToken) / length;

            double bx = 0;
            double by = 0;

            ax *= halfWidth;
            ay *= halfWidth;

            if (lineCap == PdfLineCap.Square)
            {
                bx = ay;
                by = ax;
            }

            if (lineCap == PdfLineCap.Round)
            {
                double angle = Math.Atan2(ay, -ax);
                double angleMax = angle + Math.PI;
                // For halfWidth 0.5 and scale 1, acos(0.5 / 0.625) * 2 is about 1.287 radians. The
                // half circle then gets interior points at +1.287 and +2.574, since the loop stops
                // a quarter step before π, at about 2.820.
                double delta = Math.Acos(halfWidth / (halfWidth + 0.125 / scale)) * 2;
                outline.Add(pointFactory.ResolveClient(start.pathToken - ax, start.filterLength + ay, 0));
                angle += delta;
                angleMax -= delta / 4;
                while (angle < angleMax)
                {
                    outline.Add(pointFactory.ResolveClient(start.pathToken + halfWidth * Math.Cos(angle), start.filterLength + halfWidth * Math.Sin(angle), 0));
                    angle += delta;
                }
                outline.Add(pointFactory.ResolveClient(start.pathToken + ax, start.filterLength - ay, 0));
            }
            else
            {
                outline.Add(pointFactory.ResolveClient(start.pathToken - ax - bx, start.filterLength + ay - by, 0));
                outline.Add(pointFactory.ResolveClient(start.pathToken + ax - bx, start.filterLength - ay - by, 0));
            }
        }

        /// <summary>
        /// Builds the join at current. abx9/aby9 and bcx9/bcy9 are the incoming and outgoing
        /// segment normals scaled to halfWidth, and the offset points sit at current plus (abx9,
        /// -aby9) or (bcx9, -bcy9).
        /// </summary>
        internal static void SplitQueue(List<TeltanexScope> outline, ToolbarEditor previous, ToolbarEditor current, ToolbarEditor next, double previousLength, double nextLength, double halfWidth, PdfLineJoin lineJoin, PdfLineJoin innerJoin, double miterLimit, double innerMiterLimit, double scale, DirectoryTable pointFactory)
        {
            double abx9 = halfWidth * (current.filterLength - previous.filterLength) / previousLength;
            double aby9 = halfWidth * (current.pathToken - previous.pathToken) / previousLength;
            double bcx9 = halfWidth * (next.filterLength - current.filterLength) / nextLength;
            double bcy9 = halfWidth * (next.pathToken - current.pathToken) / nextLength;

            outline.Clear();
            // A positive UncheckDisk value uses innerJoin, with innerMiterLimit and scale 1 for
            // miters. Zero or negative values, including a straight run, use lineJoin and
            // miterLimit.
            if (UncheckDisk(previous.pathToken, previous.filterLength, current.pathToken, current.filterLength, next.pathToken, next.filterLength) > 0)
                switch (innerJoin)
                {
                    case PdfLineJoin.Miter:
                        GenerateCondition(outline, previous, current, next, abx9, aby9, bcx9, bcy9, halfWidth, PdfLineJoin.Miter, innerMiterLimit, 1, pointFactory);
                        return;
                    case PdfLineJoin.Round:
                        // An inner round join is mitered when the squared gap between the two
                        // offset points is under both squared segment lengths. Otherwise the
                        // outline runs to the first offset, to the vertex, along an arc from the
                        // second offset back to the first, to the vertex again, and out to the
                        // second offset.
                        double rsq9 = (abx9 - bcx9) * (abx9 - bcx9) + (aby9 - bcy9) * (aby9 - bcy9);
                        if (rsq9 < previousLength * previousLength && rsq9 < nextLength * nextLength)
                            GenerateCondition(outline, previous, current, next, abx9, aby9, bcx9, bcy9, halfWidth, PdfLineJoin.Miter, innerMiterLimit, 1, pointFactory);
                        else
                        {
                            outline.Add(pointFactory.ResolveClient(current.pathToken + abx9, current.filterLength - aby9, 0));
                            outline.Add(pointFactory.ResolveClient(current.pathToken, current.filterLength, 0));
                            ClearActivator(outline, current.pathToken, current.filterLength, bcx9, -bcy9, abx9, -aby9, halfWidth, scale, pointFactory);
                            outline.Add(pointFactory.ResolveClient(current.pathToken, current.filterLength, 0));
                            outline.Add(pointFactory.ResolveClient(current.pathToken + bcx9, current.filterLength - bcy9, 0));
                        }
                        return;
                    default:
                        outline.Add(pointFactory.ResolveClient(current.pathToken + abx9, current.filterLength - aby9, 0));
                        outline.Add(pointFactory.ResolveClient(current.pathToken + bcx9, current.filterLength - bcy9, 0));
                        return;
                }

            else
                switch (lineJoin)
                {
                    case PdfLineJoin.Miter:
                        GenerateCondition(outline, previous, current, next, abx9, aby9, bcx9, bcy9, halfWidth, lineJoin, miterLimit, scale, pointFactory);
                        break;
                    case PdfLineJoin.Round:
                        ClearActivator(outline, current.pathToken, current.filterLength, abx9, -aby9, bcx9, -bcy9, halfWidth, scale, pointFactory);
                        break;
                    // Other join kinds connect the two offset points directly.
                    default:
                        outline.Add(pointFactory.ResolveClient(current.pathToken + abx9, current.filterLength - aby9, 0));
                        outline.Add(pointFactory.ResolveClient(current.pathToken + bcx9, current.filterLength - bcy9, 0));
                        break;
                }
        }

        internal static void GenerateCondition(List<TeltanexScope> outline, ToolbarEditor previous, ToolbarEditor current, ToolbarEditor next, double abx, double aby, double bcx, double bcy, double halfWidth, PdfLineJoin lineJoin, double miterLimit, double scale, DirectoryTable pointFactory)
        {
            //intersection:
            double cx2 = current.pathToken;
            double cy2 = current.filterLength;

            bool miterOkay = true;
            // The two shifted segment lines meet in one point. Within halfWidth * miterLimit of
            // the vertex, that point is the whole join: a right angle with halfWidth 0.5 meets
            // about 0.707 away, inside 0.5 * 4 = 2.
            if (OrderEmulator(previous.pathToken + abx, previous.filterLength - aby, current.pathToken + abx, current.filterLength - aby, current.pathToken + bcx, current.filterLength - bcy, next.pathToken + bcx, next.filterLength - bcy, ref cx2, ref cy2))
            {
                double maxHalfSquare = Math.Sqrt((current.pathToken - cx2) * (current.pathToken - cx2) + (current.filterLength - cy2) * (current.filterLength - cy2));
                double maxHalfBase = halfWidth * miterLimit;
                if (maxHalfSquare <= maxHalfBase)
                {
                    outline.Add(pointFactory.ResolveClient(cx2, cy2, 0));
                    miterOkay = false;
                }
            }
            else
            {
                double offsetX = current.pathToken + abx;
                double offsetY = current.filterLength - aby;
                double iab = (offsetX - previous.pathToken) * aby - (previous.filterLength - offsetY) * abx;
                double icd = (offsetX - next.pathToken) * aby - (next.filterLength - offsetY) * abx;
                // For parallel offset lines, iab and icd of opposite sign yield the first offset
                // point alone. Otherwise the fallback below runs.
                if ((iab < 0) != (icd < 0))
                {
                    outline.Add(pointFactory.ResolveClient(current.pathToken + abx, current.filterLength - aby, 0));
                    miterOkay = false;
                }
            }
            // The fallback follows lineJoin. Miter gives both offset points and Round gives an
            // arc. Any other value pushes the first point forward along its segment and the second
            // point backward, each by miterLimit half-widths.
            if (miterOkay)
                switch (lineJoin)
                {
                    case PdfLineJoin.Miter:
                        outline.Add(pointFactory.ResolveClient(current.pathToken + abx, current.filterLength - aby, 0));
                        outline.Add(pointFactory.ResolveClient(current.pathToken + bcx, current.filterLength - bcy, 0));
                        break;
                    case PdfLineJoin.Round:
                        ClearActivator(outline, current.pathToken, current.filterLength, abx, -aby, bcx, -bcy, halfWidth, scale, pointFactory);
                        break;
                    default:
                        outline.Add(pointFactory.ResolveClient(current.pathToken + abx + aby * miterLimit, current.filterLength - aby + abx * miterLimit, 0));
                        outline.Add(pointFactory.ResolveClient(current.pathToken + bcx - bcy * miterLimit, current.filterLength - bcy - bcx * miterLimit, 0));
                        break;
                }
        }

        /// <summary>
        /// Appends an arc around center from center+start to center+end, flipping a negative
        /// radius. Interior points use the round-cap step and stop a quarter step early.
        /// </summary>
        internal static void ClearActivator(List<TeltanexScope> outline, double centerX, double centerY, double startX, double startY, double endX, double endY, double radius, double scale, DirectoryTable pointFactory)
        {
            double angleFrom = Math.Atan2(startY, startX);
            double angleTo = Math.Atan2(endY, endX);

            double delta = angleFrom - angleTo;

            // A difference strictly between 0 and π walks the angle downward; any other difference
            // walks it upward. From 0 to π/2 the difference is -π/2, so points rise from one step
            // past 0 toward π/2.
            bool isNegativeTurnAngle = (delta > 0 && delta < Math.PI);

            if (radius < 0)
                radius = -radius;

            delta = Math.Acos(radius / (radius + 0.125 / scale)) * 2;

            outline.Add(pointFactory.ResolveClient(centerX + startX, centerY + startY, 0));
            if (!isNegativeTurnAngle)
            {
                // Adding a full turn keeps the walk going one way across the ±π seam of Atan2.
                if (angleFrom > angleTo)
                    angleTo += Math.PI * 2;
                angleTo -= delta / 4;
                angleFrom += delta;
                while (angleFrom < angleTo)
                {
                    outline.Add(pointFactory.ResolveClient(centerX + radius * Math.Cos(angleFrom), centerY + radius * Math.Sin(angleFrom), 0));
                    angleFrom += delta;
                }
            }
            else
            {
                if (angleFrom < angleTo)
                    angleTo -= Math.PI * 2;
                angleTo += delta / 4;
                angleFrom -= delta;
                while (angleFrom > angleTo)
                {
                    outline.Add(pointFactory.ResolveClient(centerX + radius * Math.Cos(angleFrom), centerY + radius * Math.Sin(angleFrom), 0));
                    angleFrom -= delta;
                }
            }
            outline.Add(pointFactory.ResolveClient(centerX + endX, centerY + endY, 0));
        }

        /// <summary>
        /// calculates discriminant to find place of first point relative to other two:
        /// </summary>
        /// <returns>+, -, 0 or NaN</returns>
        internal static double UncheckDisk(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            // For (0,0), (1,0), (1,1) this gives 0 * 0 - 1 * 1 = -1, and collinear points give 0.
            return (x3 - x2) * (y2 - y1) - (y3 - y2) * (x2 - x1);
        }

        /// <summary>
        /// calculates the intersection of located first line going through x1,y1 point with slope of (x2-x1)/(y2-y1)
        /// with second line located between point x3,y3 and x4,y4.
        /// returns false if the lines are parallel
        /// </summary>
        internal static bool OrderEmulator(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, ref double x, ref double y)
        {
            // numerator / denominator is how far along (x2-x1, y2-y1) the crossing lies from (x1,
            // y1). A denominator below 1e-30 in size counts as parallel and leaves x and y as
            // passed in.
            double numerator = (y1 - y3) * (x4 - x3) - (x1 - x3) * (y4 - y3);
            double denominator = (x2 - x1) * (y4 - y3) - (y2 - y1) * (x4 - x3);
            if (Math.Abs(denominator) < 1e-30f)
            {
                return false;
            }
            x = x1 + (x2 - x1) * numerator / denominator;
            y = y1 + (y2 - y1) * numerator / denominator;
            return true;
        }
    }
}
