/*
 * Turns a sequence of vertices into the outline of a stroke of given width, with a configurable
 * line cap, outer join and inner join. Vertices go in through BuildTemplate and are kept in
 * activeTimer; ToggleTreeNode finishes them, and each CheckOptions call then hands back one
 * outline point with a command code. CheckOptions is a state machine over LineCollection: it
 * builds one cap or join at a time into the nodeHeader buffer with the static helpers, returns
 * those points one per call, then resumes the state saved in uriCache. An open path becomes one
 * loop (start cap, forward side, end cap, back side); a closed path becomes two loops, one per
 * side.
 */
using MivaFen;
using MivaFen.Content;
using MivaFen.Graphics;
using System.Collections.Generic;


namespace MivaFen.Render.Xamarin.Mac
{

    /// <summary>
    /// Stroke generator driven through the LineConverter overrides; geometry is computed in doubles
    /// and each output point is created by cancelSet's RemoveCondition(x, y).
    /// </summary>
    internal class FunctionScope : LineConverter
    {
        /// <summary>
        /// Converts the (x, y, command) triples given to BuildTemplate into the vertex objects
        /// stored in activeTimer.
        /// </summary>
        private NetworkService containerHandle;

        /// <summary>
        /// Builds every output point from an (x, y) pair; it is passed down to each cap and join
        /// helper.
        /// </summary>
        private DomainStream cancelSet;
        /// <summary>
        /// Input vertices of the current path; its nodePosition list is indexed with wraparound for
        /// joins, and each entry's versionDisposed serves as the length of the segment to the
        /// following vertex.
        /// </summary>
        private OutlineManager activeTimer;
        /// <summary>
        /// Points of the cap or join being emitted; the helpers clear and refill it, and
        /// CheckOptions reads it out by index syncObjectInstance.
        /// </summary>
        private List<ProcessDictionary> nodeHeader;
        /// <summary>
        /// Half the stroke width, used by the helpers as the offset distance from the centre line.
        /// </summary>
        private double nodeID;
        /// <summary>
        /// Miter limit for outer joins, as a multiple of the half width (default 4).
        /// </summary>
        private double nameInstance;
		/// <summary>
		/// Limit for inner corners, passed as the miter limit of GenerateToolbar in DeleteConfig's
		/// inner-corner branch.
		/// </summary>
		private double activeValues;
		/// <summary>
		/// Scale for arc subdivision in round caps and joins; larger values give smaller angular
		/// steps and more points.
		/// </summary>
		private double reasonCache;
        private PdfLineCap rootKeywords;
        private PdfLineJoin cancelToken;
        private PdfLineJoin lastWrapper;

        /// <summary>
        /// Nonzero when the path is treated as closed: no caps are drawn and every vertex,
        /// including the wraparound ones, gets a join.
        /// </summary>
        private int managerList;
        /// <summary>
        /// Current state of the CheckOptions state machine.
        /// </summary>
        private LineCollection dataCache;
        /// <summary>
        /// State to resume once the buffered points in nodeHeader are used up.
        /// </summary>
        private LineCollection uriCache;
        /// <summary>
        /// Index of the vertex whose join is computed next.
        /// </summary>
        private int captionCount;
	    /// <summary>
	    /// Index of the next buffered point to hand out.
	    /// </summary>
	    private int syncObjectInstance;

        /// <summary>
        /// Starts with width 1, butt caps, miter joins and the initial state; RemovePackage
        /// restores the same defaults.
        /// </summary>
        internal FunctionScope(DomainStream nodePosition, NetworkService childLog)
        {
            activeTimer = new OutlineManager();
            nodeHeader = new List<ProcessDictionary>();
            nodeID = 0.5;
            nameInstance = 4;
		    activeValues =  1.01f;
		    reasonCache = 1;

            rootKeywords = PdfLineCap.Butt;
            cancelToken = PdfLineJoin.Miter;
            lastWrapper = PdfLineJoin.Miter;

            managerList = 0;
            dataCache = LineCollection.nodePosition;
            captionCount = 0;
            syncObjectInstance = 0;

            cancelSet = nodePosition;
            containerHandle = childLog;
        }

        /// <summary>
        /// Full stroke width, stored halved: setting 3 stores 1.5, and the default 0.5 reads back
        /// as 1.
        /// </summary>
        internal double ResolveIcon
        {
            get { return nodeID * 2.0; }
            set { nodeID = value / 2.0; }
        }

        /// <summary>
        /// Outer miter limit; GenerateToolbar multiplies it by the half width to get the longest
        /// allowed distance from the corner to the miter point.
        /// </summary>
        internal double DetachOptions
        {
            get { return nameInstance; }
            set { nameInstance = value; }
        }

        internal double PrintConnection
        {
            get { return activeValues; }
            set { activeValues = value; }
        }

        /// <summary>
        /// Arc subdivision scale used by round caps and joins.
        /// </summary>
        internal double UncheckXmlFile
        {
            get { return reasonCache; }
            set { reasonCache = value; }
        }

        internal PdfLineCap CleanAssembly
        {
            get { return rootKeywords; }
            set { rootKeywords = value; }
        }

        internal PdfLineJoin UnregisterAction
        {
            get { return cancelToken; }
            set { cancelToken = value; }
        }

        internal PdfLineJoin PrintDockingPane
        {
            get { return lastWrapper; }
            set { lastWrapper = value; }
        }

        /// <summary>
        /// Clears the input vertices and the pending output points, and puts width, limits, cap,
        /// joins, closed flag, state and counters back to their constructor defaults.
        /// </summary>
        internal void RemovePackage()
        {
		    activeTimer.nodePosition.Clear();
		    nodeHeader.Clear();
            nodeID = 0.5;
            nameInstance = 4;
		    activeValues =  1.01f;
		    reasonCache = 1;
            rootKeywords = PdfLineCap.Butt;
            cancelToken = PdfLineJoin.Miter;
            lastWrapper = PdfLineJoin.Miter;
            managerList = 0;
            dataCache = LineCollection.nodePosition;
            captionCount = 0;
            syncObjectInstance = 0;
        }

        /// <summary>
        /// Starts a new path: drops stored vertices and the closed flag but keeps width, cap and
        /// join settings; the initial state makes the next CheckOptions finish the vertices first.
        /// </summary>
        internal override void FindPath()
        {
            activeTimer.nodePosition.Clear();
            managerList = 0;
            dataCache = LineCollection.nodePosition;
        }

        /// <summary>
        /// Commands accepted by MethodOptions.ResolveImage go to activeTimer.RemoveCondition and
        /// those accepted by RegisterToolbar to activeTimer.ListControl, both after conversion
        /// through containerHandle; any other command only sets the closed flag from
        /// MethodOptions.BuildTemplate. Resetting the state forces ToggleTreeNode to run again
        /// before the next output.
        /// </summary>
        internal override void BuildTemplate(double nodePosition, double childLog, int childMessage)
        {
            dataCache = LineCollection.nodePosition;
            if (MethodOptions.ResolveImage(childMessage))
            {
                activeTimer.RemoveCondition(containerHandle.RemoveCondition(nodePosition, childLog, childMessage));
                return;
            }
            if (MethodOptions.RegisterToolbar(childMessage))
            {
                activeTimer.ListControl(containerHandle.RemoveCondition(nodePosition, childLog, childMessage));
                return;
            }
            managerList = MethodOptions.BuildTemplate(childMessage);
        }

        /// <summary>
        /// Finishes the stored vertices once per path; the argument is not read. In the initial
        /// state activeTimer.UpdateDomain processes the vertices with the closed flag, and a closed
        /// path left with fewer than 3 vertices is treated as open, so CheckOptions asks for only
        /// 2. It then enters the ready state with both counters at zero.
        /// </summary>
        internal override void ToggleTreeNode(int nodePosition)
        {
            if (dataCache == LineCollection.nodePosition)
            {
                activeTimer.UpdateDomain(managerList != 0);
                if (activeTimer.nodePosition.Count < 3)
                    managerList = 0;
            }
            dataCache = LineCollection.childLog;
            captionCount = 0;
            syncObjectInstance = 0;
        }

        /// <summary>
        /// Returns the next outline point through the refs plus a command code. The code starts at
        /// 2 on every call; the ready state and the first step of the back side set it to 1, and
        /// the emit state returns it with its point. The loop keeps stepping states until
        /// MethodOptions.RegisterActivator accepts the code; the end-of-loop states return the
        /// fixed codes 95 and 111 without touching the refs.
        /// </summary>
        internal override int CheckOptions(ref double nodePosition, ref double childLog)
        {
            int childMessage = 0;
            int versionDisposed = 2;
            while (!MethodOptions.RegisterActivator(versionDisposed))
            {
                switch (dataCache)
                {
                    case LineCollection.nodePosition:
                    case LineCollection.childLog:
                        if (dataCache == LineCollection.nodePosition)
                            ToggleTreeNode(0);
                        // An open path needs at least 2 vertices and a closed one 3; with fewer,
                        // code 0 is set and the state stays ready.
                        if (activeTimer.nodePosition.Count < 2 + (managerList != 0 ? 1 : 0))
                        {
                            versionDisposed = 0;
                        }
                        else
                        {
                            // Closed paths skip caps and go straight to the forward joins; open
                            // paths start with the cap at vertex 0.
                            dataCache = managerList != 0 ? LineCollection.urlCount : LineCollection.childMessage;
                            versionDisposed = 1;
                            captionCount = 0;
                            syncObjectInstance = 0;
                        }
                        break;
                    case LineCollection.childMessage:
                        // Start cap at vertex 0, oriented along the first segment; the forward
                        // joins then begin at vertex 1 since vertex 0 has no incoming segment.
                        JoinTeltanex(nodeHeader, activeTimer.nodePosition[0], activeTimer.nodePosition[1], activeTimer.nodePosition[0].versionDisposed,
                                       rootKeywords, nodeID, reasonCache, cancelSet);
                        captionCount = 1;
                        uriCache = LineCollection.urlCount;
                        dataCache = LineCollection.timerCache;
                        syncObjectInstance = 0;
                        break;
                    case LineCollection.versionDisposed:
                        childMessage = activeTimer.nodePosition.Count;
                        // End cap at the last vertex, oriented back toward the one before it using
                        // that vertex's stored length; the back side then follows within the same
                        // loop.
                        JoinTeltanex(nodeHeader, activeTimer.nodePosition[childMessage - 1], activeTimer.nodePosition[childMessage - 2],
                                       activeTimer.nodePosition[childMessage - 2].versionDisposed, rootKeywords, nodeID, reasonCache, cancelSet);
                        uriCache = LineCollection.handlerDisposed;
                        dataCache = LineCollection.timerCache;
                        syncObjectInstance = 0;
                        break;
                    case LineCollection.urlCount:
                        if (managerList != 0)
                        {
                            // A closed path joins every vertex, so the forward side ends after
                            // index Count - 1 and the 95 return ends that loop before the back
                            // side starts.
                            if (captionCount >= activeTimer.nodePosition.Count )
                            {
                                uriCache = LineCollection.currentSyncObject;
                                dataCache = LineCollection.sessionAvailable;
                                break;
                            }
                        }
                        else
                        {
                            // An open path joins only interior vertices, so the forward side stops
                            // before the last vertex and moves to the end cap.
                            if (captionCount >= activeTimer.nodePosition.Count - 1)
                            {
                                dataCache = LineCollection.versionDisposed;
                                break;
                            }
                        }
                        // A vertex whose flag byte has bit 0x80 set gets a miter join; otherwise
                        // the configured outer join applies.
                        PdfLineJoin urlPressed = (activeTimer.nodePosition[captionCount].urlCount & 0x80) != 0 ? PdfLineJoin.Miter : cancelToken;
                        childMessage = activeTimer.nodePosition.Count;
                        // Neighbours wrap around the list: with 4 vertices and captionCount 0 the
                        // previous vertex is (0 + 4 - 1) % 4 = 3 and the next is 1. The two
                        // lengths are those of the incoming and outgoing segments.
                        DeleteConfig(nodeHeader, activeTimer.nodePosition[(captionCount + childMessage - 1) % childMessage],
                                        activeTimer.nodePosition[captionCount], activeTimer.nodePosition[(captionCount + 1) % childMessage],
                                        activeTimer.nodePosition[(captionCount + childMessage - 1) % childMessage].versionDisposed,
                                        activeTimer.nodePosition[captionCount].versionDisposed, nodeID, urlPressed, lastWrapper, nameInstance, activeValues, reasonCache, cancelSet);
                        captionCount++;
                        uriCache = dataCache;
                        dataCache = LineCollection.timerCache;
                        syncObjectInstance = 0;
                        break;
                    case LineCollection.currentSyncObject:
                    case LineCollection.handlerDisposed:
                        // Only closed paths arrive through currentSyncObject; it switches to the
                        // back side once and sets code 1 so the second loop starts fresh.
                        if (dataCache == LineCollection.currentSyncObject)
                        {
                            dataCache = LineCollection.handlerDisposed;
                            versionDisposed = 1;
                        }
                        // The back side stops at index 0 for closed paths and at 1 for open ones,
                        // where the start cap already covers vertex 0.
                        if (captionCount <= (managerList != 0 ? 0 : 1))
                        {
                            dataCache = LineCollection.timerMap;
                            uriCache = LineCollection.rootQuery;
                            break;
                        }
                        captionCount--;
                        urlPressed = (activeTimer.nodePosition[captionCount].urlCount & 0x80) != 0 ? PdfLineJoin.Miter : cancelToken;
                        childMessage = activeTimer.nodePosition.Count;
                        // Same join as the forward side with neighbours swapped, the vertex after
                        // captionCount as previous and the one before as next, so the outline runs
                        // the other way along the opposite offset side.
                        DeleteConfig(nodeHeader, activeTimer.nodePosition[(captionCount + 1) % childMessage],
                                        activeTimer.nodePosition[captionCount], activeTimer.nodePosition[(captionCount + childMessage - 1) % childMessage],
                                        activeTimer.nodePosition[captionCount].versionDisposed,
                                        activeTimer.nodePosition[(captionCount + childMessage - 1) % childMessage].versionDisposed, nodeID, urlPressed, lastWrapper, nameInstance, activeValues, reasonCache, cancelSet);
                        uriCache = dataCache;
                        dataCache = LineCollection.timerCache;
                        syncObjectInstance = 0;
                        break;
                    case LineCollection.timerCache:
                        // When the buffer is used up, control goes back to the state saved before
                        // emitting.
                        if (syncObjectInstance >= nodeHeader.Count)
                        {
                            dataCache = uriCache;
                            break;
                        }
                        // Hands out one buffered point and returns at once; the next call resumes
                        // in this state.
                        ProcessDictionary pt = nodeHeader[syncObjectInstance++];
                        nodePosition = pt.nodePosition;
                        childLog = pt.childLog;
                        return versionDisposed;
                    // Ends the forward loop of a closed path; the saved state then starts the back
                    // side.
                    case LineCollection.sessionAvailable:
                        dataCache = uriCache;
                        return 95;
                    // Ends the last loop; the saved rootQuery state then sets code 0.
                    case LineCollection.timerMap:
                        dataCache = uriCache;
                        return 111;
                    case LineCollection.rootQuery:
                        versionDisposed = 0;
                        break;
                }
            }
            return versionDisposed;
        }

        /// <summary>
        /// Writes the two points offset by urlCount perpendicular to the segment from childLog to
        /// childMessage (length versionDisposed), at its start, as x, y pairs in out[0..1] and
        /// out[2..3]. Example: segment (0,0) to (2,0), length 2, offset 1 gives (0,1) and (0,-1).
        /// </summary>
        internal static void ProcessPath(double[] nodePosition, ResourceTable childLog, ResourceTable childMessage, double versionDisposed, double urlCount)
        {
            double uiScrollView = (childMessage.childMessage - childLog.childMessage) * urlCount / versionDisposed;
            double uiView = (childMessage.childLog - childLog.childLog) * urlCount / versionDisposed;
            nodePosition[0] = childLog.childLog - uiScrollView;
            nodePosition[1] = childLog.childMessage + uiView;
            nodePosition[2] = childLog.childLog + uiScrollView;
            nodePosition[3] = childLog.childMessage - uiView;
        }
		/// <summary>
		/// Fills the list with a cap at vertex childLog for the segment toward childMessage of
		/// length versionDisposed, with half width currentSyncObject. Butt and square caps emit two
		/// points across the vertex; a round cap emits a half circle from one side to the other.
		/// </summary>
		internal static void JoinTeltanex(List<ProcessDictionary> nodePosition, ResourceTable childLog, ResourceTable childMessage, double versionDisposed, PdfLineCap urlCount,
		                                  double currentSyncObject, double handlerDisposed, DomainStream timerCache)
		{
		    nodePosition.Clear();
		    double p0 = (childMessage.childMessage - childLog.childMessage) / versionDisposed; // normalized vector
		    double p1 = (childMessage.childLog - childLog.childLog) / versionDisposed;
		    double q0 = 0.0f;
		    double q1 = 0.0f;
		    p0 *= currentSyncObject;
		    p1 *= currentSyncObject;
		    // Square moves both points back along the segment by the half width (q is the
		    // direction scaled by it); butt leaves q at zero so the points sit on the vertex.
		    if (urlCount != PdfLineCap.Round)
		    {
			    if (urlCount == PdfLineCap.Square)
			    {
				    q0 = p1;
				    q1 = p0;
			    }
                nodePosition.Add(timerCache.RemoveCondition(childLog.childLog - p0 - q0, childLog.childMessage + p1 - q1));
                nodePosition.Add(timerCache.RemoveCondition(childLog.childLog + p0 - q0, childLog.childMessage - p1 - q1));
			    return; 
		    }
		    // The half circle runs from the angle of the first side point through 180 degrees
		    // around the vertex.
		    double start = System.Math.Atan2(p1, -p0);
		    double end = start + System.Math.PI;
		    // Angular step from radius and scale: with half width 0.5 and scale 1, acos(0.5 /
		    // 0.625) * 2 is about 1.287 rad.
		    double delta = System.Math.Acos(currentSyncObject / (currentSyncObject + 0.125 / handlerDisposed)) * 2.0;
            nodePosition.Add(timerCache.RemoveCondition(childLog.childLog - p0, childLog.childMessage + p1));
		    start += delta;
		    // The first step is skipped because the exact start point was just added, and the end
		    // is pulled back by a quarter step so no arc point lands right beside the exact end
		    // point added after the loop.
		    end -= delta / 4.0;
		    while (start < end)
		    {
                nodePosition.Add(timerCache.RemoveCondition(childLog.childLog + currentSyncObject * System.Math.Cos(start), childLog.childMessage + currentSyncObject * System.Math.Sin(start)));
			    start += delta;
		    }
            nodePosition.Add(timerCache.RemoveCondition(childLog.childLog + p0, childLog.childMessage - p1));
		}
		/// <summary>
		/// Builds the join at vertex childMessage between the segment from childLog (length
		/// urlCount) and the one to versionDisposed (length currentSyncObject). p0,p1 and p2,p3 are
		/// the two segments' offset vectors scaled to the half width handlerDisposed. The turn sign
		/// picks the inner branch (sessionAvailable with limit rootQuery) or the outer branch
		/// (timerCache with miter limit timerMap).
		/// </summary>
		internal static void DeleteConfig(List<ProcessDictionary> nodePosition, ResourceTable childLog, ResourceTable childMessage, ResourceTable versionDisposed, double urlCount, double currentSyncObject, double handlerDisposed, PdfLineJoin timerCache, PdfLineJoin sessionAvailable,
		                                            double timerMap, double rootQuery, double activeTimer, DomainStream managerList)
		{
		    double p0 = handlerDisposed * (childMessage.childMessage - childLog.childMessage) / urlCount;
		    double p1 = handlerDisposed * (childMessage.childLog - childLog.childLog) / urlCount;
		    double p2 = handlerDisposed * (versionDisposed.childMessage - childMessage.childMessage) / currentSyncObject;
		    double p3 = handlerDisposed * (versionDisposed.childLog - childMessage.childLog) / currentSyncObject;
		    nodePosition.Clear();
		    // A positive value, as for (0,0),(1,0),(1,-1), means the path turns toward the offset
		    // side, so the two offset lines cross and the inner join setting applies.
		    if (TestView(childLog.childLog, childLog.childMessage, childMessage.childLog, childMessage.childMessage, versionDisposed.childLog, versionDisposed.childMessage) > 0.0f)
		    {
			    { switch (sessionAvailable)
			    {
				    case PdfLineJoin.Miter:
					    GenerateToolbar(nodePosition, childLog, childMessage, versionDisposed, p0, p1, p2, p3, handlerDisposed, PdfLineJoin.Miter, rootQuery, 1.0f, managerList);
					    return;
				    case PdfLineJoin.Round:
					    // Round inner join: if the offset points are closer than both segment
					    // lengths the plain intersection is used; otherwise the outline goes
					    // through the corner, around an arc and back.
					    double dist2 = (p0 - p2) * (p0 - p2) + (p1 - p3) * (p1 - p3);
					    if (dist2 < urlCount * urlCount && dist2 < currentSyncObject * currentSyncObject)
						    GenerateToolbar(nodePosition, childLog, childMessage, versionDisposed, p0, p1, p2, p3, handlerDisposed, PdfLineJoin.Miter, rootQuery, 1.0f, managerList);
					    else
					    {
                            nodePosition.Add(managerList.RemoveCondition(childMessage.childLog + p0, childMessage.childMessage - p1));
                            nodePosition.Add(managerList.RemoveCondition(childMessage.childLog, childMessage.childMessage));
						    ClosePlugin(nodePosition, childMessage.childLog, childMessage.childMessage, p2, -p3, p0, -p1, handlerDisposed, activeTimer, managerList);
                            nodePosition.Add(managerList.RemoveCondition(childMessage.childLog, childMessage.childMessage));
                            nodePosition.Add(managerList.RemoveCondition(childMessage.childLog + p2, childMessage.childMessage - p3));
					    }
					    break;
				    default:
                        nodePosition.Add(managerList.RemoveCondition(childMessage.childLog + p0, childMessage.childMessage - p1));
                        nodePosition.Add(managerList.RemoveCondition(childMessage.childLog + p2, childMessage.childMessage - p3));
					    break;
			    }
                    return;
			    }
		    }
		    { switch (timerCache)
		    {
			    // Outer corner: miter with limit timerMap, an arc for round, and for any other
			    // join one point on each offset line.
			    case PdfLineJoin.Miter:
				    GenerateToolbar(nodePosition, childLog, childMessage, versionDisposed, p0, p1, p2, p3, handlerDisposed, timerCache, timerMap, activeTimer, managerList);
				    return;
			    case PdfLineJoin.Round:
				    ClosePlugin(nodePosition, childMessage.childLog, childMessage.childMessage, p0, -p1, p2, -p3, handlerDisposed, activeTimer, managerList);
				    return;
			    default:
                    nodePosition.Add(managerList.RemoveCondition(childMessage.childLog + p0, childMessage.childMessage - p1));
                    nodePosition.Add(managerList.RemoveCondition(childMessage.childLog + p2, childMessage.childMessage - p3));
				    break;
		    }
            return;
		    }
		}
		/// <summary>
		/// Miter join at vertex childMessage: intersects the offset lines with directions
		/// (urlCount, currentSyncObject) and (handlerDisposed, timerCache) and emits that point if
		/// it lies within sessionAvailable * rootQuery of the vertex. Otherwise the fallback picked
		/// by timerMap is used; the callers in this class pass Miter, which gives the two offset
		/// points.
		/// </summary>
		internal static void GenerateToolbar(List<ProcessDictionary> nodePosition, ResourceTable childLog, ResourceTable childMessage, ResourceTable versionDisposed, double urlCount, double currentSyncObject, double handlerDisposed, double timerCache,
		                                    double sessionAvailable, PdfLineJoin timerMap, double rootQuery, double activeTimer, DomainStream managerList)
		{
		    double newX = childMessage.childLog;
		    double newY = childMessage.childMessage;
		    bool ok1 = true;
		    // newX and newY start at the vertex and keep that value when the lines are parallel.
		    if (CloneNode(childLog.childLog + urlCount, childLog.childMessage - currentSyncObject, childMessage.childLog + urlCount, childMessage.childMessage - currentSyncObject,
		                      childMessage.childLog + handlerDisposed, childMessage.childMessage - timerCache, versionDisposed.childLog + handlerDisposed, versionDisposed.childMessage - timerCache, ref newX, ref newY))
		    {
			    double len = System.Math.Sqrt((childMessage.childLog - newX) * (childMessage.childLog - newX) + (childMessage.childMessage - newY) * (childMessage.childMessage - newY));
			    // Example: half width 0.5 and limit 4 allow the miter point up to 2 units from the
			    // vertex.
			    double ker = sessionAvailable * rootQuery;
			    if (len <= ker)
			    {
                    nodePosition.Add(managerList.RemoveCondition(newX, newY));
				    ok1 = false;
			    }
		    }
		    else
		    {
			    double A = childMessage.childLog + urlCount;
			    double B = childMessage.childMessage - currentSyncObject;
			    // For parallel offset lines, when the two sign tests against the previous and next
			    // vertices differ, the single offset point A is emitted and no fallback is needed.
			    if (((A - childLog.childLog) * currentSyncObject - (childLog.childMessage - B) * urlCount < 0.0f) != ((A - versionDisposed.childLog) * currentSyncObject - (versionDisposed.childMessage - B) * urlCount < 0.0f))
			    {
                    nodePosition.Add(managerList.RemoveCondition(childMessage.childLog + urlCount, childMessage.childMessage - currentSyncObject));
				    ok1 = false;
			    }
		    }
		    // Reached when the miter point is too far out, or the lines are parallel without the
		    // sign condition.
		    if (ok1)
		    {
			    { switch (timerMap)
			    {
				    case PdfLineJoin.Miter:
                        nodePosition.Add(managerList.RemoveCondition(childMessage.childLog + urlCount, childMessage.childMessage - currentSyncObject));
                        nodePosition.Add(managerList.RemoveCondition(childMessage.childLog + handlerDisposed, childMessage.childMessage - timerCache));
					    break;
				    case PdfLineJoin.Round:
					    ClosePlugin(nodePosition, childMessage.childLog, childMessage.childMessage, urlCount, -currentSyncObject, handlerDisposed, -timerCache, sessionAvailable, activeTimer, managerList);
					    return;
				    default:
                        // Pushes the first offset point forward along the incoming segment and the
                        // second back along the outgoing one, each by rootQuery times the
                        // half-width vector.
                        nodePosition.Add(managerList.RemoveCondition(childMessage.childLog + urlCount + currentSyncObject * rootQuery, childMessage.childMessage - currentSyncObject + urlCount * rootQuery));
                        nodePosition.Add(managerList.RemoveCondition(childMessage.childLog + handlerDisposed - timerCache * rootQuery, childMessage.childMessage - timerCache - handlerDisposed * rootQuery));
					    break;
			    }
                return;
			    }
		    }
		}
		/// <summary>
		/// Emits an arc of radius timerCache around (childLog, childMessage) from offset
		/// (versionDisposed, urlCount) to offset (currentSyncObject, handlerDisposed), with both
		/// exact end points included.
		/// </summary>
		internal static void ClosePlugin(List<ProcessDictionary> nodePosition, double childLog, double childMessage, double versionDisposed, double urlCount, double currentSyncObject, double handlerDisposed, double timerCache,
		                                             double sessionAvailable, DomainStream timerMap)
		{
		    double start = System.Math.Atan2(urlCount, versionDisposed);
		    double end = System.Math.Atan2(handlerDisposed, currentSyncObject);
		    double delta = start - end;
		    // A start angle between 0 and pi ahead of the end angle makes the arc run with
		    // decreasing angle; otherwise it runs with increasing angle.
		    bool dirud = delta > 0.0f && delta < System.Math.PI;
		    if (timerCache < 0.0f) timerCache = -timerCache;
		    // Same step formula as JoinTeltanex; the radius is made positive first so the ratio
		    // stays within Acos's range.
		    delta = System.Math.Acos(timerCache / (timerCache + 0.125 / sessionAvailable)) * 2.0;
            nodePosition.Add(timerMap.RemoveCondition(childLog + versionDisposed, childMessage + urlCount));
		    if (!dirud)
		    {
			    // Unwraps the end by a full turn so the loop moves steadily toward it, then trims
			    // a quarter step because the exact end point is added after the loop.
			    if (start > end) end += 2.0 * System.Math.PI;
			    end -= delta / 4.0;
			    start += delta;
			    while (start < end)
			    {
                    nodePosition.Add(timerMap.RemoveCondition(childLog + timerCache * System.Math.Cos(start), childMessage + timerCache * System.Math.Sin(start)));
				    start += delta;
			    }
		    }
		    else
		    {
			    if (start < end) end -= 2.0 * System.Math.PI;
			    end += delta / 4.0;
			    start -= delta;
			    while (start > end)
			    {
                    nodePosition.Add(timerMap.RemoveCondition(childLog + timerCache * System.Math.Cos(start), childMessage + timerCache * System.Math.Sin(start)));
				    start -= delta;
			    }
		    }
            nodePosition.Add(timerMap.RemoveCondition(childLog + currentSyncObject, childMessage + handlerDisposed));
		}
		/// <summary>
		/// Cross product of (x2-x1, y2-y1) and (x3-x2, y3-y2) with sign reversed: (0,0),(1,0),(1,1)
		/// gives -1, while (0,0),(1,0),(1,-1) gives 1.
		/// </summary>
		internal static double TestView(double nodePosition, double childLog, double childMessage, double versionDisposed, double urlCount, double currentSyncObject)
		{
		    return (urlCount - childMessage) * (versionDisposed - childLog) - (currentSyncObject - versionDisposed) * (childMessage - nodePosition);
		}
		/// <summary>
		/// Intersection of the line through (nodePosition, childLog)-(childMessage,
		/// versionDisposed) with the line through (urlCount, currentSyncObject)-(handlerDisposed,
		/// timerCache). Example: (0,0)-(2,0) and (1,-1)-(1,1) give parab 2 and zn 4, so the point
		/// is (1,0).
		/// </summary>
		internal static bool CloneNode(double nodePosition, double childLog, double childMessage, double versionDisposed, double urlCount, double currentSyncObject,
		                                   double handlerDisposed, double timerCache, ref double sessionAvailable, ref double timerMap)
		{
		    double parab = (childLog - currentSyncObject) * (handlerDisposed - urlCount) - (nodePosition - urlCount) * (timerCache - currentSyncObject);
		    double zn = (childMessage - nodePosition) * (timerCache - currentSyncObject) - (versionDisposed - childLog) * (handlerDisposed - urlCount);
		    // A near-zero determinant means parallel lines; the outputs stay as they were and
		    // false is returned.
		    if (System.Math.Abs(zn) < 1E-30f)
		    {
			    return false;
		    }
		    sessionAvailable = nodePosition + (childMessage - nodePosition) * parab / zn;
		    timerMap = childLog + (versionDisposed - childLog) * parab / zn;
		    return true;
		}


        /// <summary>
        /// CheckOptions states in order: initial, ready, start cap, end cap, forward side, switch
        /// to back side, back side, emit buffered points, end of first loop, end of last loop,
        /// stop.
        /// </summary>
        private enum LineCollection
        {
            nodePosition,
            childLog,
            childMessage,
            versionDisposed,

            urlCount,
            currentSyncObject,
            handlerDisposed,
            timerCache,

            sessionAvailable,
            timerMap,
            rootQuery,
        }

    }
}
