/*
 * Turns a sequence of input vertices into the outline of a stroked line. Vertices are gathered
 * through SortPlugin, prepared once by SortView, and then pulled one output point per call from
 * EditMethod. EditMethod is a state machine that walks the stored vertices forward along one side
 * and backward along the other. It fills m_outVertices with the points of a start cap, each join
 * and an end cap (or, for a closed path, two closed contours), and hands those points out before
 * computing the next batch. The static helpers do the geometry: SelectAddin builds caps,
 * CopyBuilder chooses the join handling, SearchCommand builds miters and their fallbacks,
 * ClearEditor approximates arcs, and SearchFunction and ProcessRegistry supply a cross product and
 * a line intersection.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
namespace MivaFen.Render.Mono
{
    internal class ActivatorAttribute : PartitionStream
    {
        /// <summary>
        /// Return values of EditMethod: CmdMoveTo comes with the first point of each contour and
        /// CmdLineTo with the rest. CmdEndPolyCloseCcw follows the forward contour of a closed
        /// path, and CmdEndPolyCloseCw follows the last contour of any path.
        /// </summary>
        private const int CmdStop = 0;
        private const int CmdMoveTo = 1;
        private const int CmdLineTo = 2;
        private const int CmdEndPolyCloseCcw = 95;
        private const int CmdEndPolyCloseCw = 111;

        private ControlSet m_source;
        private ImageScope m_target;
        /// <summary>
        /// Input vertices in order. Each item's propStoreHeader is used as the divisor that
        /// normalizes the segment leaving that vertex, i.e. as that segment's length; for a closed
        /// path the last vertex's value covers the segment back to vertex 0.
        /// </summary>
        private DeploymentList m_srcVertices;
        /// <summary>
        /// Scratch buffer holding the points of the current cap or join. SelectAddin and
        /// CopyBuilder clear it before filling it, and EditMethod hands its items out one by one
        /// through m_outVertex.
        /// </summary>
        private List<PageManager> m_outVertices;
        /// <summary>
        /// Half the stroke width: every offset point is placed this far from the centre line, on
        /// each side.
        /// </summary>
        private double m_halfWidth;
        /// <summary>
        /// Multiples of m_halfWidth: a miter point farther from the vertex than m_halfWidth times
        /// this limit is replaced by the fallback join. m_innerMiterLimit plays the same role on
        /// the side chosen by a positive SearchFunction result.
        /// </summary>
        private double m_miterLimit;
        private double m_innerMiterLimit;
        /// <summary>
        /// Arc precision: the angle step of round caps and joins is 2*acos(w/(w +
        /// 0.125/m_approxScale)), so larger values give smaller steps and more points.
        /// </summary>
        private double m_approxScale;
        private PdfLineCap m_lineCap;
        private PdfLineJoin m_lineJoin;
        private PdfLineJoin m_innerJoin;
        /// <summary>
        /// Nonzero when the path is stroked as closed. It is set from a command in SortPlugin and
        /// cleared by SortView when fewer than three vertices remain.
        /// </summary>
        private int m_closed;
        /// <summary>
        /// Current state of EditMethod, and in m_prevStatus the state to resume once the
        /// m_outVertices buffer has been emptied.
        /// </summary>
        private ControlConverter m_status;
        private ControlConverter m_prevStatus;
        /// <summary>
        /// Index of the next vertex to join; it rises during the forward walk and falls during the
        /// backward walk.
        /// </summary>
        private int m_srcVertex;
        private int m_outVertex;

        /// <summary>
        /// Defaults are width 1 (half width 0.5), miter limit 4, inner miter limit 1.01, precision
        /// 1, butt caps and miter joins on both sides. UpdateProcess restores the same values.
        /// </summary>
        internal ActivatorAttribute(ImageScope target, ControlSet source)
        {
            m_srcVertices = new DeploymentList();
            m_outVertices = new List<PageManager>();
            m_halfWidth = 0.5;
            m_miterLimit = 4;
            m_innerMiterLimit = 1.01f;
            m_approxScale = 1;
            m_lineCap = PdfLineCap.Butt;
            m_lineJoin = PdfLineJoin.Miter;
            m_innerJoin = PdfLineJoin.Miter;
            m_closed = 0;
            m_status = ControlConverter.Initial;
            m_srcVertex = 0;
            m_outVertex = 0;
            m_target = target;
            m_source = source;
        }

        /// <summary>
        /// Stroke width. It is stored halved, so setting 3 keeps 1.5 in m_halfWidth and reading
        /// returns 3 again.
        /// </summary>
        internal double RegisterProcess
        {
            get
            {
                return m_halfWidth * 2;
            }
            set
            {
                m_halfWidth = value / 2;
            }
        }

        internal double SortBuilder
        {
            get
            {
                return m_miterLimit;
            }
            set
            {
                m_miterLimit = value;
            }
        }

        /// <summary>
        /// Limit used by SearchCommand for inner joins, both for the Miter style and for a Round
        /// join that falls back to a miter.
        /// </summary>
        internal double BuildTextFile
        {
            get
            {
                return m_innerMiterLimit;
            }
            set
            {
                m_innerMiterLimit = value;
            }
        }

        /// <summary>
        /// Round caps and joins use this value, but inner Miter joins pass a fixed 1 to
        /// SearchCommand instead.
        /// </summary>
        internal double FindStore
        {
            get
            {
                return m_approxScale;
            }
            set
            {
                m_approxScale = value;
            }
        }

        /// <summary>
        /// Cap style used at both ends of an open path; a closed path gets no caps.
        /// </summary>
        internal PdfLineCap EnableBookmark
        {
            get
            {
                return m_lineCap;
            }
            set
            {
                m_lineCap = value;
            }
        }

        /// <summary>
        /// Join style for the side that CopyBuilder picks when SearchFunction is not positive. A
        /// vertex whose childSyncObject has bit 128 set is joined with Miter whatever this holds.
        /// </summary>
        internal PdfLineJoin ToggleView
        {
            get
            {
                return m_lineJoin;
            }
            set
            {
                m_lineJoin = value;
            }
        }

        internal PdfLineJoin SaveSelection
        {
            get
            {
                return m_innerJoin;
            }
            set
            {
                m_innerJoin = value;
            }
        }

        /// <summary>
        /// Full reset: drops all input and output points and returns every setting to the
        /// constructor's defaults.
        /// </summary>
        internal void UpdateProcess()
        {
            m_srcVertices.parentUserData.Clear();
            m_outVertices.Clear();
            m_halfWidth = 0.5;
            m_miterLimit = 4;
            m_innerMiterLimit = 1.01f;
            m_approxScale = 1;
            m_lineCap = PdfLineCap.Butt;
            m_lineJoin = PdfLineJoin.Miter;
            m_innerJoin = PdfLineJoin.Miter;
            m_closed = 0;
            m_status = ControlConverter.Initial;
            m_srcVertex = 0;
            m_outVertex = 0;
        }

        /// <summary>
        /// Starts a new path. It forgets the input vertices and the closed flag and forces a new
        /// preparation, but keeps width, limits and styles.
        /// </summary>
        internal override void CheckStream()
        {
            m_srcVertices.parentUserData.Clear();
            m_closed = 0;
            m_status = ControlConverter.Initial;
        }

        internal override void SortPlugin(double x, double y, int cmd)
        {
            // Any new input makes the previous preparation stale, so the next EditMethod call runs
            // SortView again.
            m_status = ControlConverter.Initial;
            // Commands accepted by ExtractPackage or BatchBuildClient become vertices made by
            // m_source and go into m_srcVertices through two different methods. Any other command
            // only sets the closed flag from BuildCondition.
            if (ConnectionTree.ExtractPackage(cmd))
            {
                m_srcVertices.SplitEmulator(m_source.SplitEmulator(x, y, cmd));
            }
            else
            {
                if (ConnectionTree.BatchBuildClient(cmd))
                {
                    m_srcVertices.PrintGroup(m_source.SplitEmulator(x, y, cmd));
                }
                else
                {
                    m_closed = ConnectionTree.BuildCondition(cmd);
                }
            }
        }

        /// <summary>
        /// Prepares the stored vertices once per batch of input and resets the walk. Calling it
        /// again while Ready restarts output from the first point.
        /// </summary>
        internal override void SortView(int pathId)
        {
            if (m_status == ControlConverter.Initial)
            {
                // RegisterAspect is told whether the path is closed before the vertex count is
                // checked.
                m_srcVertices.RegisterAspect(m_closed != 0);
                // A closed outline needs at least three vertices, so a closed path with fewer is
                // stroked as an open one.
                if (m_srcVertices.parentUserData.Count < 3)
                {
                    m_closed = 0;
                }
            }
            m_status = ControlConverter.Ready;
            m_srcVertex = 0;
            m_outVertex = 0;
        }

        /// <summary>
        /// Returns the next output command and writes its point into x and y. Each call starts with
        /// r = CmdLineTo and loops through the states until one returns. A state that builds
        /// geometry fills m_outVertices and switches to OutVertices, which returns the buffered
        /// points in order before going back to m_prevStatus.
        /// </summary>
        internal override int EditMethod(ref double x, ref double y)
        {
            int count = 0;
            int r = CmdLineTo;
            PdfLineJoin joinStyle;
            while (true)
            {
                // Each switch break only leaves the switch. The while loop is left only by a
                // return inside it or by this test on r, which is then returned.
                if (ConnectionTree.RebuildDeployment(r)) break;
                switch (m_status)
                {
                    case ControlConverter.Initial:
                    case ControlConverter.Ready:
                        // Initial means input arrived since the last preparation, so SortView runs
                        // first and the state continues as Ready.
                        if (m_status == ControlConverter.Initial)
                        {
                            SortView(0);
                        }
                        // Too few vertices to stroke: at least two are needed for an open path and
                        // three for a closed one. Otherwise r becomes CmdStop.
                        if (m_srcVertices.parentUserData.Count < 2 + (m_closed != 0 ? 1 : 0))
                        {
                            r = CmdStop;
                            break;
                        }
                        // Open paths start with the first cap, while closed paths have no caps and
                        // start joining at vertex 0. r stays CmdMoveTo for the rest of this call,
                        // so the first point returned carries it.
                        m_status = (m_closed != 0 ? ControlConverter.Outline1 : ControlConverter.Cap1);
                        r = CmdMoveTo;
                        m_srcVertex = 0;
                        m_outVertex = 0;
                        break;
                    // Start cap at vertex 0, facing away from vertex 1 and using the length of
                    // segment 0-1. The forward walk then starts at vertex 1, because vertex 0 of
                    // an open path has no join.
                    case ControlConverter.Cap1:
                        SelectAddin(m_outVertices,
                                    m_srcVertices.parentUserData[0],
                                    m_srcVertices.parentUserData[1],
                                    m_srcVertices.parentUserData[0].propStoreHeader,
                                    m_lineCap, m_halfWidth, m_approxScale, m_target);
                        m_srcVertex = 1;
                        m_prevStatus = ControlConverter.Outline1;
                        m_status = ControlConverter.OutVertices;
                        m_outVertex = 0;
                        break;
                    // End cap at the last vertex, facing away from the one before it. m_srcVertex
                    // stays at count - 1, so the backward walk begins with vertex count - 2.
                    case ControlConverter.Cap2:
                        count = m_srcVertices.parentUserData.Count;
                        SelectAddin(m_outVertices,
                                    m_srcVertices.parentUserData[count - 1],
                                    m_srcVertices.parentUserData[count - 2],
                                    m_srcVertices.parentUserData[count - 2].propStoreHeader,
                                    m_lineCap, m_halfWidth, m_approxScale, m_target);
                        m_prevStatus = ControlConverter.Outline2;
                        m_status = ControlConverter.OutVertices;
                        m_outVertex = 0;
                        break;
                    // Forward walk. A closed path joins every vertex from 0 to count-1, while an
                    // open path joins only 1 to count-2 and then moves to the end cap.
                    case ControlConverter.Outline1:
                        if (m_closed != 0)
                        {
                            if (m_srcVertex >= m_srcVertices.parentUserData.Count)
                            {
                                m_prevStatus = ControlConverter.CloseFirst;
                                m_status = ControlConverter.EndPoly1;
                                break;
                            }
                        }
                        else
                        {
                            if (m_srcVertex >= m_srcVertices.parentUserData.Count - 1)
                            {
                                m_status = ControlConverter.Cap2;
                                break;
                            }
                        }
                        // Bit 128 in a vertex's childSyncObject forces a Miter join at that vertex
                        // for the lineJoin side only; the inner join style is unaffected.
                        joinStyle = ((m_srcVertices.parentUserData[m_srcVertex].childSyncObject & 128) != 0
                                     ? PdfLineJoin.Miter
                                     : m_lineJoin);
                        count = m_srcVertices.parentUserData.Count;
                        // Joins segment prev-current with segment current-next; the two
                        // propStoreHeader values are the lengths of those segments. Indices wrap
                        // with % count, so with count 4 and m_srcVertex 0 the previous vertex is 3
                        // and the next is 1.
                        CopyBuilder(m_outVertices,
                                    m_srcVertices.parentUserData[(m_srcVertex + count - 1)%count],
                                    m_srcVertices.parentUserData[m_srcVertex],
                                    m_srcVertices.parentUserData[(m_srcVertex + 1)%count],
                                    m_srcVertices.parentUserData[(m_srcVertex + count - 1)%count].propStoreHeader,
                                    m_srcVertices.parentUserData[m_srcVertex].propStoreHeader,
                                    m_halfWidth,
                                    joinStyle, m_innerJoin, m_miterLimit, m_innerMiterLimit, m_approxScale, m_target);
                        m_srcVertex++;
                        m_prevStatus = m_status;
                        m_status = ControlConverter.OutVertices;
                        m_outVertex = 0;
                        break;
                    // After the forward contour of a closed path has been ended, the backward
                    // contour starts with a fresh CmdMoveTo.
                    case ControlConverter.CloseFirst:
                    case ControlConverter.Outline2:
                        if (m_status == ControlConverter.CloseFirst)
                        {
                            m_status = ControlConverter.Outline2;
                            r = CmdMoveTo;
                        }
                        // The backward walk ends after vertex 1 for an open path, whose vertex 0
                        // is covered by the start cap, and after vertex 0 for a closed path.
                        // EndPoly2 then ends the contour, and Stop follows.
                        if (m_srcVertex <= (m_closed != 0 ? 0 : 1))
                        {
                            m_prevStatus = ControlConverter.Stop;
                            m_status = ControlConverter.EndPoly2;
                        }
                        else
                        {
                            // Same join as in the forward walk but with previous and next swapped,
                            // so the offsets fall on the other side of the centre line. The two
                            // lengths are swapped to match.
                            m_srcVertex--;
                            joinStyle = ((m_srcVertices.parentUserData[m_srcVertex].childSyncObject & 128) != 0
                                         ? PdfLineJoin.Miter
                                         : m_lineJoin);
                            count = m_srcVertices.parentUserData.Count;
                            CopyBuilder(m_outVertices,
                                        m_srcVertices.parentUserData[(m_srcVertex + 1)%count],
                                        m_srcVertices.parentUserData[m_srcVertex],
                                        m_srcVertices.parentUserData[(m_srcVertex + count - 1)%count],
                                        m_srcVertices.parentUserData[m_srcVertex].propStoreHeader,
                                        m_srcVertices.parentUserData[(m_srcVertex + count - 1)%count].propStoreHeader,
                                        m_halfWidth,
                                        joinStyle, m_innerJoin, m_miterLimit, m_innerMiterLimit, m_approxScale, m_target);
                            m_prevStatus = m_status;
                            m_status = ControlConverter.OutVertices;
                            m_outVertex = 0;
                        }
                        break;
                    case ControlConverter.OutVertices:
                        // Once the buffer is exhausted, the state that filled it resumes. Items
                        // come out in the order the helper added them.
                        if (m_outVertex >= m_outVertices.Count)
                        {
                            m_status = m_prevStatus;
                        }
                        else
                        {
                            PageManager vertex = m_outVertices[m_outVertex++];
                            x = vertex.parentUserData;
                            y = vertex.urlEnabled;
                            return r;
                        }
                        break;
                    // Closed path only: ends the forward contour, and CloseFirst then starts the
                    // backward one.
                    case ControlConverter.EndPoly1:
                        m_status = m_prevStatus;
                        return CmdEndPolyCloseCcw;
                    // Ends the last contour; m_prevStatus holds Stop here, so later calls only
                    // yield CmdStop.
                    case ControlConverter.EndPoly2:
                        m_status = m_prevStatus;
                        return CmdEndPolyCloseCw;
                    // Output is finished. This state lasts until SortPlugin, CheckStream or
                    // UpdateProcess sets Initial again.
                    case ControlConverter.Stop:
                        r = CmdStop;
                        break;
                }
            }
            return r;
        }

        /// <summary>
        /// States of EditMethod's walk. An open path runs Ready, Cap1, Outline1, Cap2, Outline2,
        /// EndPoly2, Stop, and a closed path runs Ready, Outline1, EndPoly1, CloseFirst, Outline2,
        /// EndPoly2, Stop. OutVertices is entered after every cap or join and returns to
        /// m_prevStatus.
        /// </summary>
        private enum ControlConverter
        {
            Initial = 0,
            Ready,
            Cap1,
            Cap2,
            Outline1,
            CloseFirst,
            Outline2,
            OutVertices,
            EndPoly1,
            EndPoly2,
            Stop
        }

        /// <summary>
        /// Writes the two points offset from v0 by width at right angles to segment v0-v1 as x,y
        /// pairs, with result[0..1] on one side and result[2..3] on the other. len must be the
        /// segment length and nonzero. Example: v0 (0,0), v1 (1,0), len 1 and width 2 give (0,2)
        /// and (0,-2).
        /// </summary>
        internal static void EditQueue(double[] result, FileFactory v0, FileFactory v1,
                                       double len, double width)
        {
            // Here and in the helpers below, urlEnabled serves as x and categoryHeader as y. dx
            // and dy hold the y and x differences, i.e. the segment direction turned by a right
            // angle and scaled to width.
            double dx = (v1.categoryHeader - v0.categoryHeader)*width/len;
            double dy = (v1.urlEnabled - v0.urlEnabled)*width/len;
            result[0] = (v0.urlEnabled - dx);
            result[1] = (v0.categoryHeader + dy);
            result[2] = (v0.urlEnabled + dx);
            result[3] = (v0.categoryHeader - dy);
        }

        /// <summary>
        /// Fills vertices with one end cap at v0 for the segment pointing towards v1. Butt gives
        /// the two side points, and Square moves both back by width, away from v1. Round adds arc
        /// points between them, stepping the angle as ClearEditor does and stopping a quarter step
        /// early so no tiny last segment appears. Example: width 1 and approxScale 1 give a step of
        /// about 0.95 rad, so the half circle gets three inner points.
        /// </summary>
        internal static void SelectAddin(List<PageManager> vertices, FileFactory v0, FileFactory v1,
                                         double len, PdfLineCap lineCap,
                                         double width, double approxScale, ImageScope target)
        {
            vertices.Clear();
            double dx = (v1.categoryHeader - v0.categoryHeader)/len;
            double dy = (v1.urlEnabled - v0.urlEnabled)/len;
            double dx1 = 0;
            double dy1 = 0;
            dx *= width;
            dy *= width;
            if (lineCap != PdfLineCap.Round)
            {
                if (lineCap == PdfLineCap.Square)
                {
                    dx1 = dy;
                    dy1 = dx;
                }
                vertices.Add(target.SplitEmulator(v0.urlEnabled - dx - dx1, v0.categoryHeader + dy - dy1, 0));
                vertices.Add(target.SplitEmulator(v0.urlEnabled + dx - dx1, v0.categoryHeader - dy - dy1, 0));
            }
            else
            {
                // Angle of the first side point as seen from v0; the arc runs half a turn from
                // there to the opposite side point.
                double da = Math.Atan2(dy, -dx);
                double a1 = da + Math.PI;
                double a2 = Math.Acos(width/(width + 0.125f/approxScale))*2;
                vertices.Add(target.SplitEmulator(v0.urlEnabled - dx, v0.categoryHeader + dy, 0));
                da += a2;
                a1 -= a2/4;
                while (da < a1)
                {
                    vertices.Add(target.SplitEmulator(v0.urlEnabled + width*Math.Cos(da), v0.categoryHeader + width*Math.Sin(da), 0));
                    da += a2;
                }
                vertices.Add(target.SplitEmulator(v0.urlEnabled + dx, v0.categoryHeader - dy, 0));
            }
        }

        /// <summary>
        /// Fills vertices with the join at v1 between segment v0-v1 of length len1 and segment
        /// v1-v2 of length len2. The sign of SearchFunction tells which way the path turns: a
        /// positive value selects innerJoin and innerMiterLimit, and any other value selects
        /// lineJoin and miterLimit. In both cases Miter goes through SearchCommand, Round through
        /// ClearEditor, and any other style gives a bevel of the two offset points.
        /// </summary>
        internal static void CopyBuilder(List<PageManager> vertices, FileFactory v0, FileFactory v1,
                                         FileFactory v2,
                                         double len1, double len2, double width, PdfLineJoin lineJoin,
                                         PdfLineJoin innerJoin, double miterLimit, double innerMiterLimit,
                                         double approxScale, ImageScope target)
        {
            double dx1 =
                (width*(v1.categoryHeader - v0.categoryHeader))/len1;
            double dy1 = (width*(v1.urlEnabled - v0.urlEnabled))/len1;
            double dx2 = (width*(v2.categoryHeader - v1.categoryHeader))/len2;
            double dy2 = (width*(v2.urlEnabled - v1.urlEnabled))/len2;
            vertices.Clear();
            if (SearchFunction(v0.urlEnabled, v0.categoryHeader,
                               v1.urlEnabled, v1.categoryHeader,
                               v2.urlEnabled, v2.categoryHeader) > 0)
            {
                switch (innerJoin)
                {
                    case PdfLineJoin.Miter:
                        // Inner miters pass 0 as SearchCommand's fallback style and a fixed
                        // precision of 1.
                        SearchCommand(vertices, v0, v1, v2,
                                      dx1, dy1, dx2, dy2,
                                      width, 0, innerMiterLimit, 1, target);
                        break;
                    case PdfLineJoin.Round:
                        // Squared distance between the two offset vectors. While it is below both
                        // squared segment lengths the corner is mitered. Otherwise the outline
                        // passes through v1 itself with an arc drawn from the second offset back
                        // to the first, so short segments are still covered.
                        double len = (dx1 - dx2)*(dx1 - dx2) + (dy1 - dy2)*(dy1 - dy2);
                        if (len < len1*len1 &&
                            len < len2*len2)
                        {
                            SearchCommand(vertices, v0, v1, v2,
                                          dx1, dy1, dx2, dy2,
                                          width, 0, innerMiterLimit, 1, target);
                        }
                        else
                        {
                            vertices.Add(target.SplitEmulator(v1.urlEnabled + dx1,
                                                              v1.categoryHeader - dy1, 0));
                            vertices.Add(target.SplitEmulator(v1.urlEnabled,
                                                              v1.categoryHeader, 0));
                            ClearEditor(vertices, v1.urlEnabled, v1.categoryHeader,
                                        dx2, -dy2, dx1, -dy1,
                                        width, approxScale, target);
                            vertices.Add(target.SplitEmulator(v1.urlEnabled,
                                                              v1.categoryHeader, 0));
                            vertices.Add(target.SplitEmulator(v1.urlEnabled + dx2,
                                                              v1.categoryHeader - dy2, 0));
                        }
                        break;
                    default:
                        vertices.Add(target.SplitEmulator(v1.urlEnabled + dx1,
                                                          v1.categoryHeader - dy1, 0));
                        vertices.Add(target.SplitEmulator(v1.urlEnabled + dx2,
                                                          v1.categoryHeader - dy2, 0));
                        break;
                }
            }
            else
            {
                switch (lineJoin)
                {
                    case PdfLineJoin.Miter:
                        SearchCommand(vertices, v0, v1, v2,
                                      dx1, dy1, dx2, dy2,
                                      width, 0, miterLimit, approxScale, target);
                        break;
                    case PdfLineJoin.Round:
                        ClearEditor(vertices, v1.urlEnabled, v1.categoryHeader,
                                    dx1, -dy1, dx2, -dy2,
                                    width, approxScale, target);
                        break;
                    default:
                        vertices.Add(target.SplitEmulator(v1.urlEnabled + dx1,
                                                          v1.categoryHeader - dy1, 0));
                        vertices.Add(target.SplitEmulator(v1.urlEnabled + dx2,
                                                          v1.categoryHeader - dy2, 0));
                        break;
                }
            }
        }

        /// <summary>
        /// Miter join at v1. The two offset lines are intersected, and an intersection within
        /// width*miterLimit of v1 becomes the only point. Example: a right-angle turn puts it about
        /// 1.41*width away, inside the default limit of 4. Otherwise lineJoin picks the fallback:
        /// Miter yields the two bevel points, Round an arc, and any other value two points each
        /// pushed width*miterLimit along its own segment, forward on the incoming one and backward
        /// on the outgoing one.
        /// </summary>
        internal static void SearchCommand(List<PageManager> vertices, FileFactory v0, FileFactory v1,
                                           FileFactory v2,
                                           double dx1, double dy1, double dx2, double dy2,
                                           double width, PdfLineJoin lineJoin, double miterLimit,
                                           double approxScale, ImageScope target)
        {
            double xa = v1.urlEnabled;
            double ya = v1.categoryHeader;
            bool intersection = true;
            if (ProcessRegistry(v0.urlEnabled + dx1, v0.categoryHeader - dy1,
                                v1.urlEnabled + dx1, v1.categoryHeader - dy1,
                                v1.urlEnabled + dx2, v1.categoryHeader - dy2,
                                v2.urlEnabled + dx2, v2.categoryHeader - dy2, ref xa, ref ya))
            {
                double len = Math.Sqrt((v1.urlEnabled - xa) * (v1.urlEnabled - xa) +
                             (v1.categoryHeader - ya) * (v1.categoryHeader - ya));
                double d = width*miterLimit;

                if (len <= d)
                {
                    vertices.Add(target.SplitEmulator(xa, ya, 0));
                    intersection = false;
                }
            }
            else
            {
                // Parallel case
                //---------------
                double x1 = v1.urlEnabled + dx1;
                double y1 = v1.categoryHeader - dy1;
                // Parallel offset lines: these two dot products with the segment direction have
                // opposite signs when v0 lies before and v2 after v1, so the path goes straight on
                // and the single offset point suffices.
                if (((x1 - v0.urlEnabled)*dy1 - (v0.categoryHeader - y1)*dx1 < 0) !=
                    ((x1 - v2.urlEnabled)*dy1 - (v2.categoryHeader - y1)*dx1 < 0))
                {
                    vertices.Add(target.SplitEmulator(v1.urlEnabled + dx1, v1.categoryHeader - dy1, 0));
                    intersection = false;
                }
            }

            if (intersection)
            {
                switch (lineJoin)
                {
                    case PdfLineJoin.Miter:
                        vertices.Add(target.SplitEmulator(v1.urlEnabled + dx1, v1.categoryHeader - dy1, 0));
                        vertices.Add(target.SplitEmulator(v1.urlEnabled + dx2, v1.categoryHeader - dy2, 0));
                        break;
                    case PdfLineJoin.Round:
                        ClearEditor(vertices, v1.urlEnabled, v1.categoryHeader,
                                    dx1, -dy1, dx2, -dy2,
                                    width, approxScale, target);
                        break;
                    default:
                        vertices.Add(target.SplitEmulator(v1.urlEnabled + dx1 + dy1*miterLimit,
                                                          v1.categoryHeader - dy1 + dx1*miterLimit, 0));
                        vertices.Add(target.SplitEmulator(v1.urlEnabled + dx2 - dy2*miterLimit,
                                                          v1.categoryHeader - dy2 - dx2*miterLimit, 0));
                        break;
                }
            }
        }

        /// <summary>
        /// Adds an arc of radius width around (x, y) from offset (dx1, dy1) to offset (dx2, dy2),
        /// with both end points included. When a1 - a2 lies strictly between 0 and π the angle
        /// decreases from a1, otherwise it increases. a2 is shifted by 2π so the loop can reach it
        /// in that direction, and stepping stops a quarter step before the end. Callers pass their
        /// offsets with dy negated to match the point layout.
        /// </summary>
        internal static void ClearEditor(List<PageManager> vertices,
                                         double x, double y,
                                         double dx1, double dy1, double dx2,
                                         double dy2,
                                         double width, double approxScale, ImageScope target)
        {
            double a1 = Math.Atan2(dy1, dx1);
            double a2 = Math.Atan2(dy2, dx2);
            double da = a1 - a2;
            bool ccw = (da > 0 && da < Math.PI);
            // A negative width is used by its absolute value, so the radius and the step below
            // stay well defined.
            if (width < 0)
            {
                width = -width;
            }
            da = Math.Acos(width/(width + 0.125f/approxScale))*2;
            vertices.Add(target.SplitEmulator(x + dx1, y + dy1, 0));
            if (!ccw)
            {
                if (a1 > a2) a2 += 2*Math.PI;
                a2 -= da/4;
                a1 += da;
                while (a1 < a2)
                {
                    vertices.Add(target.SplitEmulator(x + width*Math.Cos(a1),
                                                      y + width*Math.Sin(a1), 0));
                    a1 += da;
                }
            }
            else
            {
                if (a1 < a2) a2 -= 2*Math.PI;
                a2 += da/4;
                a1 -= da;
                while (a1 > a2)
                {
                    vertices.Add(target.SplitEmulator(x + width*Math.Cos(a1),
                                                      y + width*Math.Sin(a1), 0));
                    a1 -= da;
                }
            }
            vertices.Add(target.SplitEmulator(x + dx2, y + dy2, 0));
        }

        /// <summary>
        /// Cross product telling on which side of the directed line (x1,y1)-&gt;(x2,y2) the point
        /// (x,y) lies, with zero for collinear points. Example: the line (0,0)-&gt;(1,0) gives -1
        /// for point (0,1) and 1 for point (0,-1).
        /// </summary>
        internal static double SearchFunction(double x1, double y1, double x2, double y2,
                                              double x, double y)
        {
            return (x - x2)*(y2 - y1) -
                   (y - y2)*(x2 - x1);
        }

        /// <summary>
        /// Intersects the infinite lines AB and CD, with num/den as the parameter along AB. A
        /// denominator below 1e-30 in magnitude counts as parallel: the method returns false and
        /// leaves x and y untouched. Example: A(0,0), B(2,0), C(1,-1), D(1,1) give num 2 and den 4,
        /// so the result is (1,0).
        /// </summary>
        internal static bool ProcessRegistry(double ax, double ay, double bx, double by,
                                             double cx, double cy, double dx, double dy,
                                             ref double x, ref double y)
        {
            double num = (ay - cy)*(dx - cx) - (ax - cx)*(dy - cy);
            double den = (bx - ax)*(dy - cy) - (by - ay)*(dx - cx);
            if (Math.Abs(den) < 1.0e-30f) return false;
            x = ax + (bx - ax) * num / den;
            y = ay + (by - ay) * num / den;
            return true;
        }
    }
}
