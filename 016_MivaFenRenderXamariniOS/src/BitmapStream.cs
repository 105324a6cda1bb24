/*
 * Turns polylines into dashed output and adapts a vertex source into it, with helpers for command
 * codes and a reusable vertex chain. QueueStream pulls commands from an OptionsLoader and feeds
 * each contour to a RegistryEventArgs, such as BitmapStream, through EnableDatabase and CopyForm.
 * It then calls OpenAssistant and drains ReplaceVector until that returns 0. BitmapStream holds up
 * to sixteen dash-gap pairs, collects contour vertices into a SolutionProvider and walks them
 * segment by segment, returning 2 at each dash end and 1 at each gap end. NodeSet classifies the
 * integer commands passed between them, clearing the 0x80 bit before every test. DockingPaneLoader
 * hands out linked TemplateStream nodes and reuses them after LoadConfig.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class BitmapStream : RegistryEventArgs
    {
        /// <summary>
        /// Iterator states: wrapperHeader means the vertex list still needs preparing,
        /// syncObjectCollection that it is ready, urlCount that segments are being walked, and
        /// rootQuery that output is finished.
        /// </summary>
        private enum ControlList
        {
            wrapperHeader = 0,
            syncObjectCollection,
            urlCount,
            rootQuery
        }
        #region memembers...
        #region format member variables...
        /// <summary>
        /// Capacity of the pattern array; SaveSelection adds entries in pairs, so at most 16
        /// dash-gap pairs fit.
        /// </summary>
        private const Int32 wrapperHeader = 32; // maximum number of dash entries

        /// <summary>
        /// Even indices hold dashes and odd indices hold gaps; only the first rootQuery entries are
        /// meaningful.
        /// </summary>
        private Double[] syncObjectCollection; // dash and gap lengths

        private Double urlCount; // total length of the dash pattern

        private UInt32 rootQuery; // number of dash entries in use
        /// <summary>
        /// Signed offset set by CleanActivity; ReplaceVector recomputes the dash start from it only
        /// when it is zero or positive.
        /// </summary>
        private Double address; // dash offset
        /// <summary>
        /// Length trimmed from the end of each contour by UncheckMethod; the constructor sets it to
        /// 0, which makes that trimming a no-op.
        /// </summary>
        private Double childPath;

        // coordinates for current iterator position

        private Double firstId;

        /// <summary>
        /// userDataCount indexes the current pattern entry, and firstId, above, is how much of that
        /// entry is already consumed; ViewSelection and ReplaceVector keep both in step.
        /// </summary>
        private UInt32 userDataCount;
        /// <summary>
        /// Reset to the full length of each new segment and reduced each time a dash boundary falls
        /// inside it.
        /// </summary>
        private Double cancelMap; // remaining length of current segment

        /// <summary>
        /// Each TextFileTree's rootQuery is read as the distance to the following vertex, and that
        /// distance drives the interpolation between these two points.
        /// </summary>
        private TextFileTree variableCount, propStoreHandle; // current segment endpoints

        /// <summary>
        /// Filled by CopyForm, prepared by LoadConfig inside OpenAssistant and read by
        /// ReplaceVector.
        /// </summary>
        private SolutionProvider optionsInitialized; // vertices of the current contour
        /// <summary>
        /// Holds NodeSet.CopyForm of a non-vertex command, which is 0 or 0x40; a non-zero value
        /// makes ReplaceVector also walk the closing segment back to vertex 0.
        /// </summary>
        private Int32 rootVersion; // close flag of the current contour

        // Iterator State
        private ControlList
          generatorID;

        /// <summary>
        /// Index of the vertex at the end of the current segment; 0 after OpenAssistant and 1 once
        /// walking starts.
        /// </summary>
        int generatorCollection;

        #endregion

        #region methods...

        /// <summary>
        /// Starts in the preparing state with an empty vertex list and no end trimming; no pattern
        /// entries are in use yet.
        /// </summary>
        internal BitmapStream()
        {

            this.syncObjectCollection = new Double[BitmapStream.wrapperHeader];

            this.optionsInitialized = new SolutionProvider();

            this.generatorID = ControlList.wrapperHeader;

            this.childPath = 0.0;
        }

        /// <summary>
        /// Empties the pattern and rewinds the dash position; the array keeps its old values, which
        /// later SaveSelection calls overwrite.
        /// </summary>
        internal void AddMenuItem()
        {
            this.urlCount = 0.0;

            this.rootQuery = 0;
            this.firstId = 0;
            this.userDataCount = 0;
        }

        /// <summary>
        /// Adds a dash and a gap to the pattern
        /// </summary>
        /// <param name="updateAt">Length of the dash</param>
        /// <param name="enqueue">Length of the gap</param>

        internal void SaveSelection(
          Double updateAt,
          Double enqueue
            )
        {
            // The count starts even and grows by two, so each accepted pair always fits, and a
            // 17th pair is silently dropped.
            if (this.rootQuery < BitmapStream.wrapperHeader)
            {
                this.urlCount += updateAt + enqueue;

                this.syncObjectCollection[this.rootQuery++] = updateAt;
                this.syncObjectCollection[this.rootQuery++] = enqueue;
            }
        }

        /// <summary>
        /// The sign is kept in address while the dash position is computed from the magnitude, so
        /// offsets of -3 and 3 place the start the same way here.
        /// </summary>
        internal void CleanActivity(double value)
        {

            this.address = value;

            this.ViewSelection(Math.Abs(value));
        }

        /// <summary>
        /// Moves the dash position forward by the given length
        /// </summary>

        internal void ViewSelection(Double value)
        {

            // Walks from the start of the pattern, consuming whole entries and wrapping at
            // rootQuery. Example with pattern 4,2 and value 7: skipping the 4-dash leaves 3,
            // skipping the 2-gap leaves 1, the index wraps to 0 and firstId ends at 1.
            this.userDataCount = 0;
            this.firstId = 0.0;

            while (value > 0.0)
            {
                // Strict comparison: a value exactly equal to an entry stays inside that entry,
                // with firstId equal to its full length, rather than moving on to the next entry.
                if (value > this.syncObjectCollection[this.userDataCount])
                {
                    value -= this.syncObjectCollection[this.userDataCount];

                    ++this.userDataCount;

                    this.firstId = 0.0;

                    if (this.userDataCount >= this.rootQuery)
                        this.userDataCount = 0;
                }
                else
                {
                    this.firstId = value;

                    value = 0;
                }
            }
        }

        /// <summary>
        /// Starts a new contour: clears the collected vertices and the close flag, and forces
        /// OpenAssistant to prepare the list again.
        /// </summary>
        internal override void EnableDatabase()
        {
            this.generatorID = ControlList.wrapperHeader;
            this.optionsInitialized.wrapperHeader.Clear();
            this.rootVersion = 0;
        }

        internal override void CopyForm(
          Double startPointX,
          Double startPointY,
          Int32 isFirstSegment
            )
        {

            // Any added vertex returns the iterator to the preparing state, so the list is
            // prepared again before walking.
            this.generatorID = ControlList.wrapperHeader;

            // Move-to commands go to AttachDevice and other vertex commands to CheckClient; any
            // other command only updates the close flag from its 0x40 bit.
            if (NodeSet.DeployToolbar(isFirstSegment))
            {
                this.optionsInitialized.AttachDevice(new TextFileTree(startPointX, startPointY));
            }
            else if (NodeSet.FormatPackage(isFirstSegment))
            {
                this.optionsInitialized.CheckClient(new TextFileTree(startPointX, startPointY));
            }
            else this.rootVersion = NodeSet.CopyForm(isFirstSegment);
        }

        internal override void OpenAssistant(Int32 value)
        {
            // Preparation runs once per contour; a later call while ready or walking only restarts
            // the walk from vertex 0.
            if ((Int32)this.generatorID == 0) // just started
            {
                // LoadConfig receives whether the contour is closed, and it runs before the
                // trimming reads the per-vertex lengths.
                this.optionsInitialized.LoadConfig(this.rootVersion != 0);

                this.UncheckMethod(this.optionsInitialized, this.childPath, this.rootVersion);
            }

            this.generatorID = ControlList.syncObjectCollection;
            this.generatorCollection = 0;
        }

        /// <summary>
        /// Trims dashOffset of length from the end of the point list. Whole trailing segments are
        /// removed while they are no longer than the remainder, and then the last point is pulled
        /// back along the last segment. Example: with B and C 5 apart and dashOffset 3, C ends at
        /// ratio 0.4 from B.
        /// </summary>
        internal void UncheckMethod(SolutionProvider m_points, Double dashOffset, int useFourPointCaches = 0)
        {
            if (dashOffset > 0d && m_points.wrapperHeader.Count > 1)
            {
                Double length;
                Int32 pointIndex = m_points.wrapperHeader.Count - 2; // 2nd to last list index

                // Stops before index 0, so the first point is never examined; each pass drops the
                // last point.
                for (; pointIndex > 0; pointIndex--)
                {
                    length = m_points.wrapperHeader[pointIndex].rootQuery;

                    if (length > dashOffset)
                        break;

                    m_points.wrapperHeader.RemoveAt(m_points.wrapperHeader.Count - 1);

                    dashOffset -= length;
                }

                // When trimming leaves fewer than two points there is no segment, so the list is
                // emptied.
                if (m_points.wrapperHeader.Count < 2)
                {
                    m_points.wrapperHeader.Clear();

                    return;
                }

                Int32 index = m_points.wrapperHeader.Count - 1;

                TextFileTree first_point = m_points.wrapperHeader[index - 1];
                TextFileTree last_point = m_points.wrapperHeader[index];
                Double ratio;
                { // create short segment
                    // ratio is the fraction of first_point's segment that remains, 1 -
                    // dashOffset/length.
                    ratio = (first_point.rootQuery - dashOffset) / first_point.rootQuery;

                    Double xNew = first_point.syncObjectCollection + (last_point.syncObjectCollection - first_point.syncObjectCollection) * ratio;
                    Double yNew = first_point.urlCount + (last_point.urlCount - first_point.urlCount) * ratio;
                    last_point.syncObjectCollection = xNew;
                    last_point.urlCount = yNew;
                }

                // Drops the moved end point when TestPage on the pair returns false; LoadConfig
                // then refreshes the list with the close flag.
                if (!first_point.TestPage(last_point))
                    m_points.wrapperHeader.RemoveAt(m_points.wrapperHeader.Count - 1);

                m_points.LoadConfig(useFourPointCaches != 0);
            }
        }

        /// <summary>
        /// Returns one command per call with coordinates in arg1 and arg2: 1 for the contour start
        /// and for gap ends, 2 for dash ends, and 0 when finished. The loop repeats only when
        /// retVal has been set to 0, which ends it.
        /// </summary>
        internal override int ReplaceVector(ref Double arg1, ref Double arg2)
        {
            int retVal = 1;

            while (!NodeSet.ClearClient(retVal))
            {
                switch (this.generatorID)
                {
                    case ControlList.wrapperHeader: // initialize
                    case ControlList.syncObjectCollection:

                        if ((Int32)this.generatorID == 0)
                            this.OpenAssistant(0);

                        // Fewer than one dash-gap pair or fewer than two vertices produces
                        // nothing: 0 is returned and the state stays ready.
                        if (this.rootQuery < 2 || this.optionsInitialized.wrapperHeader.Count < 2)
                        {
                            retVal = 0;
                            break;
                        }

                        this.generatorID = ControlList.urlCount;
                        this.generatorCollection = 1;
                        this.variableCount = this.optionsInitialized.wrapperHeader[0];
                        this.propStoreHandle = this.optionsInitialized.wrapperHeader[1];
                        this.cancelMap = this.variableCount.rootQuery;
                        arg1 = this.variableCount.syncObjectCollection;
                        arg2 = this.variableCount.urlCount;

                        // Negative offsets are not recomputed here, so the position already held
                        // in userDataCount and firstId is used.
                        if (this.address >= 0)
                            // calculate dash start offset
                            this.ViewSelection(this.address);

                        return 1;

                    case ControlList.urlCount:

                        // Length left in the current pattern entry. Even entries are dashes, so
                        // finishing one yields 2 (draw to here), and finishing a gap yields 1
                        // (move to here).
                        Double stepLength = this.syncObjectCollection[this.userDataCount] - this.firstId;

                        Int32 pattern = (this.userDataCount & 1) != 0 ? 1 : 2;

                        // Example: with pattern 4,2 and a segment from (0,0) to (10,0), successive
                        // calls return (4,0) with 2, then (6,0) with 1, then (10,0) with 2 once
                        // the remaining 4 no longer exceeds the dash.
                        if (this.cancelMap > stepLength) // segment goes past the current dash step
                        {

                            this.cancelMap -= stepLength; // advance

                            ++this.userDataCount;  // wrap
                            if (this.userDataCount >= this.rootQuery)
                                this.userDataCount = 0;
                            this.firstId = 0.0;
                            // The point lies cancelMap short of the segment end. With end x 10,
                            // start x 0, length 10 and cancelMap 6, x is 10 - 10*6/10 = 4.
                            arg1 = this.propStoreHandle.syncObjectCollection - (this.propStoreHandle.syncObjectCollection - this.variableCount.syncObjectCollection) * this.cancelMap / this.variableCount.rootQuery;
                            arg2 = this.propStoreHandle.urlCount - (this.propStoreHandle.urlCount - this.variableCount.urlCount) * this.cancelMap / this.variableCount.rootQuery;

                            return pattern;

                        }

                        // The segment ends inside the current entry, and the unused part carries
                        // into the next segment, so dashes run across vertices.
                        this.firstId += this.cancelMap;

                        arg1 = this.propStoreHandle.syncObjectCollection;
                        arg2 = this.propStoreHandle.urlCount;

                        ++this.generatorCollection;

                        this.variableCount = this.propStoreHandle;
                        this.cancelMap = this.variableCount.rootQuery;

                        // Closed contours walk one extra segment, from the last vertex back to
                        // vertex 0, so generatorCollection may reach Count before the walk stops.
                        if (this.rootVersion != 0)
                        {
                            if (this.generatorCollection > this.optionsInitialized.wrapperHeader.Count)
                            {
                                this.generatorID = ControlList.rootQuery;

                                return pattern;

                            }

                            this.propStoreHandle = this.optionsInitialized.wrapperHeader[this.generatorCollection >= this.optionsInitialized.wrapperHeader.Count ? 0 : this.generatorCollection];
                            // fetch end point
                            return pattern;

                        }

                        // Open contours stop once the last vertex has been returned.
                        if (this.generatorCollection >= this.optionsInitialized.wrapperHeader.Count)
                        {

                            this.generatorID = ControlList.rootQuery;

                            return pattern;

                        }

                        this.propStoreHandle = this.optionsInitialized.wrapperHeader[this.generatorCollection];
                        // fetch end point
                        return pattern;

                    // Finished state: every later call returns 0 until OpenAssistant or a new
                    // contour resets the state.
                    case ControlList.rootQuery:
                        retVal = 0;
                        break;
                }
            }
            return 0;
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// Every member has an empty body; TestPage leaves its arguments untouched and returns 0.
    /// </summary>
    internal class ImageToken
    {
        public ImageToken()
        {

        }

        internal void CheckClient()
        {
        }

        internal void AttachDevice(
          Double startPointX,
          Double startPointY,
          Int32 stop_name
            )
        {
        }

        private void LoadConfig()
        {
        }

        private void OrderPage(
          Int32 original
            )
        {
        }

        internal Int32 TestPage(
          ref Double startPointX,
          ref Double startPointY
            )
        {
            return 0;
        }
    }

    /// <summary>
    /// State machine between a path source and a contour generator; FormatPackage must attach both
    /// before SplitControl or JoinToolbar is called, since neither method checks for null.
    /// </summary>
    internal class QueueStream : OptionsLoader
    {
        #region memembers...
        #region format member variables...
        /// <summary>
        /// States: wrapperHeader reads the first source vertex, syncObjectCollection collects one
        /// contour, and urlCount drains the generator.
        /// </summary>
        private enum DatabaseOptions
        {
            wrapperHeader = 0,
            syncObjectCollection = 1,
            urlCount = 2
        }

        /// <summary>
        /// Source of path commands.
        /// </summary>
        private OptionsLoader wrapperHeader;

        /// <summary>
        /// Generator that receives each contour.
        /// </summary>
        private RegistryEventArgs syncObjectCollection;

        // Iterator State
        private QueueStream.DatabaseOptions
          urlCount;

        /// <summary>
        /// Last command read from the source; 0 marks that the source is exhausted.
        /// </summary>
        private Int32 rootQuery;
        /// <summary>
        /// address and childPath hold the start point of the next contour, saved when a move-to
        /// ends the previous contour.
        /// </summary>
        private Double address;
        private Double childPath;

        #endregion

        #region methods...

        internal QueueStream()
        {
        }

        internal void FormatPackage(OptionsLoader wrapperHeader, RegistryEventArgs syncObjectCollection)
        {

            this.wrapperHeader = wrapperHeader;

            this.syncObjectCollection = syncObjectCollection;

        }

        /// <summary>
        /// Rewinds the source with the given value and restarts from its first vertex; the
        /// generator is reset later, once per contour.
        /// </summary>
        internal override void SplitControl(Int32 value)
        {

            this.wrapperHeader.SplitControl(value);

            this.urlCount = DatabaseOptions.wrapperHeader;

        }

        internal override int JoinToolbar(ref Double arg1, ref Double arg2)
        {

            Int32 retVal = 0;
            bool ahead = false;

            while (!ahead)
            {
                switch (this.urlCount)
                {
                    case DatabaseOptions.wrapperHeader: // initialize iterator from path

                        // Reads the first vertex straight into the pending start point; its
                        // command matters here only when it is 0.
                        this.rootQuery = this.wrapperHeader.JoinToolbar(ref this.address, ref this.childPath);

                        this.urlCount = DatabaseOptions.syncObjectCollection;

                        break;

                    case DatabaseOptions.syncObjectCollection:  // read the next contour from the source

                        // Source exhausted: returns 0 without touching the generator.
                        if (NodeSet.ClearClient(this.rootQuery))
                        {

                            return 0;

                        }

                        this.syncObjectCollection.EnableDatabase();

                        // The pending start point is always fed as a move-to, command 1.
                        this.syncObjectCollection.CopyForm(this.address, this.childPath, 1);

                        // Feeds vertices until a move-to, a stop, or a command whose low four bits
                        // are all set; any other command is skipped and reading continues.
                        while (true)
                        {

                            retVal = this.wrapperHeader.JoinToolbar(ref arg1, ref arg2);

                            if (NodeSet.FormatPackage(retVal))
                            {

                                this.rootQuery = retVal;

                                if (NodeSet.DeployToolbar(retVal))
                                {

                                    // The move-to belongs to the next contour, so it is stored as
                                    // the next start instead of going to the generator.
                                    this.address = arg1;

                                    this.childPath = arg2;

                                    break; // next contour starts here

                                }

                                // vector
                                this.syncObjectCollection.CopyForm(arg1, arg2, retVal);

                                continue;

                            }

                            else if (NodeSet.ClearClient(retVal))
                            {

                                // A stop ends this contour and makes the next collection pass
                                // return 0.
                                this.rootQuery = 0;

                                break;

                            }
                            else if (NodeSet.DisconnectClient(retVal))
                            {
                                // The end command reaches the generator, where CopyForm takes its
                                // 0x40 bit as the close flag.
                                this.syncObjectCollection.CopyForm(arg1, arg2, retVal);

                                break;

                            }
                        }

                        // begin iterations
                        this.syncObjectCollection.OpenAssistant(0);

                        // With the generator rewound, output switches to draining it.
                        this.urlCount = DatabaseOptions.urlCount;

                        break;

                    case DatabaseOptions.urlCount:
                        // vertices
                        retVal = this.syncObjectCollection.ReplaceVector(ref arg1, ref arg2);

                        // A drained generator sends control back to collect the next contour;
                        // otherwise its command and coordinates are returned.
                        if (NodeSet.ClearClient(retVal))
                        {

                            this.urlCount = DatabaseOptions.syncObjectCollection;

                        }

                        else
                        {

                            ahead = true;

                        }

                        break;
                }
            }
            return retVal;
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// Integer command codes and tests on them. Every test first clears the 0x80 bit, so
    /// ClearClient(0x80) and FormatPackage(0x82) are both true.
    /// </summary>
    internal class NodeSet
    {
        internal const Int32 wrapperHeader = 0x00;

        internal const Int32 syncObjectCollection = 0x01;

        internal const Int32 urlCount = 0x02;

        internal const Int32 rootQuery = 0x03;

        internal const Int32 address = 0x04;

        /// <summary>
        /// childPath and firstId are both 0x0F, and userDataCount equals 0.
        /// </summary>
        internal const Int32 childPath = 0x0F;

        internal const Int32 firstId = 0x0F;

        internal const Int32 userDataCount = 0x00;

        /// <summary>
        /// 0x10 and 0x20 are flag bits that OpenAssistant strips and ReplaceVector extracts; 0x40
        /// is the bit that CopyForm returns.
        /// </summary>
        internal const Int32 cancelMap = 0x10;

        internal const Int32 variableCount = 0x20;

        internal const Int32 propStoreHandle = 0x40;

        internal const Int32 optionsInitialized = 0x80;

        internal const Int32 rootVersion = 0xF0;

        #region methods...

        /// <summary>
        /// Only 1 through 14 count as vertices, so a value with 0x10, 0x20 or 0x40 set is never a
        /// vertex.
        /// </summary>
        internal static bool FormatPackage(Int32 arg1)
        {
            arg1 &= ~NodeSet.optionsInitialized;

            return arg1 >= 1 && arg1 < 0x0F;
        }

        /// <summary>
        /// Same range as FormatPackage but excluding 1, the move-to.
        /// </summary>
        internal static bool BatchBuildVector(Int32 arg1)
        {
            arg1 &= ~NodeSet.optionsInitialized;

            return arg1 >= 2 && arg1 < 0x0F;
        }

        internal static bool ClearClient(Int32 arg1)
        {
            arg1 &= ~NodeSet.optionsInitialized;

            return arg1 == 0x00;
        }

        internal static bool DeployToolbar(Int32 arg1)
        {
            arg1 &= ~NodeSet.optionsInitialized;

            return arg1 == 0x01;
        }

        internal static bool PublishProject(Int32 arg1)
        {
            arg1 &= ~NodeSet.optionsInitialized;

            return arg1 == 0x02;
        }

        internal static bool PublishTemplate(Int32 arg1)
        {
            arg1 &= ~NodeSet.optionsInitialized;

            // True for 3 or 4; CloseMenuItem and RegisterActivity test each of them alone.
            return arg1 == 0x03 || arg1 == 0x04;
        }

        internal static bool CloseMenuItem(Int32 arg1)
        {
            arg1 &= ~NodeSet.optionsInitialized;
            return arg1 == 0x03;
        }

        internal static bool RegisterActivity(Int32 arg1)
        {
            arg1 &= ~NodeSet.optionsInitialized;
            return arg1 == 0x04;
        }

        /// <summary>
        /// Checks only the low four bits, so 0x0F, 0x4F and 0x5F all match.
        /// </summary>
        internal static bool DisconnectClient(Int32 arg1)
        {
            arg1 &= ~NodeSet.optionsInitialized;
            return (arg1 & 0x0F) == 0x0F;
        }

        /// <summary>
        /// Requires exactly 0x4F once 0x10 and 0x20 are cleared: 0x6F matches, 0x0F does not.
        /// </summary>
        internal static bool SplitQueue(Int32 arg1)
        {
            arg1 &= ~NodeSet.optionsInitialized;
            return (arg1 & ~(NodeSet.cancelMap | NodeSet.variableCount)) == 0x4F;
        }

        /// <summary>
        /// True for stop, for move-to, or for any value whose low four bits are all set.
        /// </summary>
        internal static bool SelectDevice(Int32 arg1)
        {
            arg1 &= ~NodeSet.optionsInitialized;
            if (!NodeSet.ClearClient(arg1) && !NodeSet.DeployToolbar(arg1))
                return NodeSet.DisconnectClient(arg1);
            return true;
        }

        internal static bool SortPane(Int32 arg1)
        {
            arg1 &= ~NodeSet.optionsInitialized;
            return (arg1 & variableCount) != 0;
        }

        internal static bool ChangeView(Int32 arg1)
        {
            arg1 &= ~NodeSet.optionsInitialized;
            return (arg1 & NodeSet.cancelMap) != 0;
        }

        internal static bool ListEditor(Int32 arg1)
        {
            arg1 &= ~NodeSet.optionsInitialized;
            return (arg1 & (NodeSet.variableCount | NodeSet.cancelMap)) != 0;
        }

        internal static bool EnableDatabase(Int32 arg1)
        {
            arg1 &= ~NodeSet.optionsInitialized;
            return (arg1 & NodeSet.propStoreHandle) != 0;
        }

        /// <summary>
        /// Returns 0x40 or 0, the value BitmapStream stores as its close flag.
        /// </summary>
        internal static Int32 CopyForm(Int32 arg1)
        {
            arg1 &= ~NodeSet.optionsInitialized;
            return arg1 & NodeSet.propStoreHandle;
        }

        internal static Int32 OpenAssistant(Int32 arg1)
        {
            arg1 &= ~NodeSet.optionsInitialized;
            return arg1 & ~(NodeSet.cancelMap | NodeSet.variableCount);
        }

        internal static Int32 ReplaceVector(Int32 arg1)
        {
            arg1 &= ~NodeSet.optionsInitialized;
            return arg1 & (NodeSet.variableCount | NodeSet.cancelMap);
        }

        /// <summary>
        /// Replaces the 0x10 and 0x20 bits with arg2: AddMenuItem(0x5F, 0x20) gives 0x6F.
        /// </summary>
        internal static Int32 AddMenuItem(Int32 arg1, Int32 arg2)
        {
            arg1 &= ~NodeSet.optionsInitialized;
            return NodeSet.OpenAssistant(arg1) | arg2;
        }
        #endregion
    }

    /// <summary>
    /// Chain of TemplateStream nodes linked through each node's rootQuery field and reused across
    /// passes, so nodes are not reallocated.
    /// </summary>
    internal class DockingPaneLoader
    {
        /// <summary>
        /// wrapperHeader is the fixed head node; syncObjectCollection is the cursor, the last node
        /// handed out.
        /// </summary>
        private TemplateStream wrapperHeader;
        private TemplateStream syncObjectCollection;

        internal DockingPaneLoader()
        {
            this.OrderPage();
        }

        /// <summary>
        /// Returns the node after the cursor. It creates and links that node when the chain ends
        /// there, or overwrites the values of a node left from an earlier pass, and then advances
        /// the cursor to it. The head node itself is never returned.
        /// </summary>
        internal TemplateStream AttachDevice(Double syncObjectCollection, Double urlCount, Int32 rootQuery)
        {
            TemplateStream vertex = this.syncObjectCollection.rootQuery;

            if (vertex == null)
            {
                vertex = new TemplateStream(syncObjectCollection, urlCount, rootQuery);

                this.syncObjectCollection.rootQuery = vertex;
            }
            else
            {
                vertex.syncObjectCollection = syncObjectCollection;
                vertex.urlCount = urlCount;
                vertex.wrapperHeader = rootQuery;
            }

            this.syncObjectCollection = this.syncObjectCollection.rootQuery;

            return vertex;
        }

        /// <summary>
        /// Rewinds the cursor, so the next AttachDevice calls overwrite existing nodes from the
        /// start.
        /// </summary>
        internal void LoadConfig()
        {
            this.syncObjectCollection = this.wrapperHeader;
        }

        /// <summary>
        /// Replaces the whole chain with a new head at (0,0,0); earlier nodes are no longer
        /// reachable from here.
        /// </summary>
        internal void OrderPage()
        {
            this.wrapperHeader = this.syncObjectCollection = new TemplateStream(0.0, 0.0, 0);
        }
    }
}
