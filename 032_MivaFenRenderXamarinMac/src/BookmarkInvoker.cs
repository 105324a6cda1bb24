/*
 * Turns a list of path vertices into the outline points of a stroked line, and reads single pixel
 * values from packed or byte-per-pixel image buffers. BookmarkInvoker gathers vertices through
 * UncheckMenuItem into a TemplateConverter list. PrintMethod tidies that list. Each later
 * QuoteDatabase call then runs a state machine that builds caps with OrderNode and joins with
 * SortConfig, RebuildReference and EnableCommand, and hands back one outline point. The image
 * samplers find a pixel by its row stride and bit offset. The other classes are small bases with
 * empty virtual methods and a vertex type that carries a flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core = MivaFen.Core;
using Content = MivaFen.Content;
using Graphics = MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Stroker whose order of use is: add vertices with UncheckMenuItem, call PrintMethod once
    /// (QuoteDatabase calls it itself if the state is still initial), then call QuoteDatabase until
    /// it returns a stop code. ExitTreeNode or RebuildNetwork starts a new path.
    /// </summary>
    internal class BookmarkInvoker : DiskToken
    {
        /// <summary>
        /// Factory whose UncheckAction(x, y, command) makes the vertex that UncheckMenuItem stores.
        /// </summary>
        SymbolDesigner fontDisposed;
        /// <summary>
        /// Factory passed to every geometry helper to create the output points.
        /// </summary>
        FunctionInvoker firstFont;
        /// <summary>
        /// Input vertex list. Its order is the order in which the path is walked.
        /// </summary>
        TemplateConverter pathInitialized;
        /// <summary>
        /// Points of the cap or join just built. The currentVariable state drains them one per
        /// QuoteDatabase call, with managerCount as the cursor.
        /// </summary>
        List<PageDesigner> colorCollection;
        /// <summary>
        /// Half the stroke width. SelectNetwork exposes the full width.
        /// </summary>
        double categoryEnabled;
        /// <summary>
        /// Limit that SortConfig uses for outer miter joins. It defaults to 4.
        /// </summary>
        double activeColor;
        /// <summary>
        /// Limit that SortConfig uses for inner joins. The float literal 1.01f widens to a double
        /// that is not exactly 1.01.
        /// </summary>
        double firstContainer;
        /// <summary>
        /// Scale used by the arc step formula. A larger value gives smaller angular steps and so
        /// more points per round cap or join.
        /// </summary>
        double windowMap;
        /// <summary>
        /// Cap style for both path ends. Round and Square get their own shapes, and any other value
        /// gives two flat points.
        /// </summary>
        Graphics.PdfLineCap messageLength;
        /// <summary>
        /// Join style for outer corners. A vertex with flag bit 0x80 overrides it with join value
        /// 0.
        /// </summary>
        Graphics.PdfLineJoin currentNode;
        /// <summary>
        /// Join style for inner corners, where ExitTextFile is positive.
        /// </summary>
        Graphics.PdfLineJoin lastWrapper;
        /// <summary>
        /// Nonzero marks the path as closed. UncheckMenuItem sets it and PrintMethod clears it when
        /// fewer than 3 vertices remain.
        /// </summary>
        int lastValues;

        /// <summary>
        /// States of QuoteDatabase: initial, ready, start cap, end cap, forward joins, closed-path
        /// turn, backward joins, drain points, and the three ending steps.
        /// </summary>
        enum EmulatorStack
        {
            firstTimer,
            versionMap,
            outputToken,
            windowHeader,
            colorEnabled,
            windowDisposed,
            lineLength,
            currentVariable,
            namesCache,
            timerInstance,
            firstNode
        }

        EmulatorStack dataID = EmulatorStack.firstTimer;
        /// <summary>
        /// State that currentVariable returns to once colorCollection has been drained.
        /// </summary>
        EmulatorStack firstPath;
        /// <summary>
        /// Index of the vertex whose join is built next. It counts up on the forward side and down
        /// on the backward side.
        /// </summary>
        int query;
        int managerCount;

        /// <summary>
        /// Sets the same defaults as RebuildNetwork and keeps the two factories. No vertex list
        /// exists before this, so every state starts empty.
        /// </summary>
        internal BookmarkInvoker(FunctionInvoker firstTimer, SymbolDesigner versionMap)
        {
            pathInitialized = new TemplateConverter();
            colorCollection = new List<PageDesigner>();
            categoryEnabled = 0.5;
            activeColor = 4;
            firstContainer = 1.01f;
            windowMap = 1;
            messageLength = 0;
            currentNode = 0;
            lastWrapper = 0;
            lastValues = 0;
            dataID = EmulatorStack.firstTimer;
            query = 0;
            managerCount = 0;
            firstFont = firstTimer;
            fontDisposed = versionMap;
        }

        /// <summary>
        /// Stores half of the value given. For example, setting 3 stores 1.5 in categoryEnabled,
        /// and the getter returns 3 again.
        /// </summary>
        internal double SelectNetwork
        {
            get { return categoryEnabled * 2; }
            set { categoryEnabled = value / 2; }
        }

        internal double SelectDomain
        {
            get { return activeColor; }
            set { activeColor = value; }
        }

        internal double ClearReference
        {
            get { return firstContainer; }
            set { firstContainer = value; }
        }

        internal double RegisterAspect
        {
            get { return windowMap; }
            set { windowMap = value; }
        }


        internal Graphics.PdfLineCap DisableEditor
        {
            get { return messageLength; }
            set { messageLength = value; }
        }

        internal Graphics.PdfLineJoin SelectEmulator
        {
            get { return currentNode; }
            set { currentNode = value; }
        }

        internal Graphics.PdfLineJoin ProcessSelection
        {
            get { return lastWrapper; }
            set { lastWrapper = value; }
        }


        /// <summary>
        /// Restores every setting to its constructor default and clears both point lists.
        /// ExitTreeNode clears only the path.
        /// </summary>
        internal void RebuildNetwork()
        {
            pathInitialized.firstTimer.Clear();
            colorCollection.Clear();
            categoryEnabled = 0.5;
            activeColor = 4;
            firstContainer = 1.01f;
            windowMap = 1;
            messageLength = 0;
            currentNode = 0;
            lastWrapper = 0;
            lastValues = 0;
            dataID = EmulatorStack.firstTimer;
            query = 0;
            managerCount = 0;
        }

        /// <summary>
        /// Drops the vertices, the closed flag and the state but keeps width, caps, joins and
        /// limits, so the next path uses the same style.
        /// </summary>
        internal override void ExitTreeNode()
        {
            pathInitialized.firstTimer.Clear();
            lastValues = 0;
            dataID = EmulatorStack.firstTimer;
        }

        /// <summary>
        /// Routes a command by ConnectionOptions. For one kind, the new vertex replaces the last
        /// one, or is added to an empty list. For another, it is appended, and an end vertex that
        /// DisconnectPage rejects is dropped first. Any other command only updates the closed flag.
        /// Each call resets the state to initial, so output restarts from PrintMethod.
        /// </summary>
        internal override void UncheckMenuItem(double firstTimer, double versionMap, int outputToken)
        {
            dataID = EmulatorStack.firstTimer;
            if (ConnectionOptions.Delete(outputToken))
            {
                pathInitialized.UncheckAction(fontDisposed.UncheckAction(firstTimer, versionMap, outputToken));
                return;
            }
            if (ConnectionOptions.DisconnectContext(outputToken))
            {
                pathInitialized.FreePage(fontDisposed.UncheckAction(firstTimer, versionMap, outputToken));
                return;
            }
            lastValues = ConnectionOptions.UncheckMenuItem(outputToken);
        }

        /// <summary>
        /// Tidies the vertex list only while in the initial state, so a second call before new
        /// input does not run OpenDomain again. It always moves to the ready state with both
        /// cursors at zero.
        /// </summary>
        internal override void PrintMethod(int firstTimer)
        {
            if (dataID == EmulatorStack.firstTimer)
            {
                // Merges trailing vertices that DisconnectPage rejects. For a closed path it also
                // drops end vertices rejected against the first one.
                pathInitialized.OpenDomain(lastValues != 0);
                // A closed outline needs at least three distinct vertices. With fewer, the path is
                // treated as open.
                if (pathInitialized.firstTimer.Count < 3)
                {
                    lastValues = 0;
                }
            }
            dataID = EmulatorStack.versionMap;
            query = 0;
            managerCount = 0;
        }

        /// <summary>
        /// Runs states until ConnectionOptions.ResolveVector accepts the local code, then returns
        /// it. For drained points, x and y are written through the ref parameters. The code is 2 by
        /// default, 1 for the first point after a state set it to 1 in this call, and 0 when there
        /// is nothing more to emit. The ending states return the character codes '_' and 'o' as
        /// ints.
        /// </summary>
        internal override int QuoteDatabase(ref double firstTimer, ref double versionMap)
        {
            int outputToken = 0;
            // Local to each call, so a code of 1 marks only the point returned in the same call
            // that started a new outline side.
            int firstNode = 2;
            while (!ConnectionOptions.ResolveVector(firstNode))
            {
                switch (dataID)
                {
                    case EmulatorStack.firstTimer:
                    case EmulatorStack.versionMap:
                        if (dataID == EmulatorStack.firstTimer)
                        {
                            PrintMethod(0);
                        }
                        // Needs 2 vertices for an open path and 3 for a closed one. With fewer,
                        // code 0 is given and nothing is drawn.
                        if (pathInitialized.firstTimer.Count < 2 + (lastValues == 0 ? 0 : 1))
                        {
                            firstNode = 0;
                        }
                        else
                        {
                            // An open path starts with its start cap. A closed path goes straight
                            // to the forward joins.
                            dataID = lastValues == 0 ? EmulatorStack.outputToken : EmulatorStack.colorEnabled;
                            firstNode = 1;
                            query = 0;
                            managerCount = 0;
                        }
                        break;
                    case EmulatorStack.outputToken:
                        // Builds the start cap from vertex 0 toward vertex 1. The windowHeader
                        // value of vertex 0 serves as the length of that segment.
                        OrderNode(colorCollection, pathInitialized.firstTimer[0], pathInitialized.firstTimer[1], pathInitialized.firstTimer[0].windowHeader, messageLength, categoryEnabled, windowMap, firstFont);
                        // Setting query to 1 makes the forward side begin its joins at the second
                        // vertex, because vertex 0 is covered by the cap.
                        query = 1;
                        firstPath = EmulatorStack.colorEnabled;
                        dataID = EmulatorStack.currentVariable;
                        managerCount = 0;
                        break;
                    case EmulatorStack.windowHeader:
                        outputToken = pathInitialized.firstTimer.Count;
                        // Builds the end cap at the last vertex, using the direction from the
                        // second-to-last vertex, so the outline turns round and walks back.
                        OrderNode(colorCollection, pathInitialized.firstTimer[outputToken - 1], pathInitialized.firstTimer[outputToken - 2], pathInitialized.firstTimer[outputToken - 2].windowHeader, messageLength, categoryEnabled, windowMap, firstFont);

                        firstPath = EmulatorStack.lineLength;
                        dataID = EmulatorStack.currentVariable;
                        managerCount = 0;
                        break;
                    case EmulatorStack.colorEnabled:
                        if (lastValues != 0)
                        {
                            // A closed path joins every vertex, including vertex 0, with wrapped
                            // neighbours. After the last one it emits '_' and switches to the
                            // backward side.
                            if (query >= pathInitialized.firstTimer.Count)
                            {
                                firstPath = EmulatorStack.windowDisposed;
                                dataID = EmulatorStack.namesCache;
                            }
                            else
                            {
                                // Flag bit 0x80 on a vertex forces join value 0 there. Otherwise
                                // the outer join style applies. The cast assumes every stored
                                // vertex is a TextFileStack.
                                Graphics.PdfLineJoin currentJoin = (((TextFileStack)(pathInitialized.firstTimer[query])).colorEnabled & 0x80) != 0 ? (Graphics.PdfLineJoin)0 : currentNode;
                                outputToken = pathInitialized.firstTimer.Count;
                                // The modulo wraps neighbours. For example, with 5 vertices and
                                // query 0, the previous vertex is (0+4)%5 = 4 and the next is 1.
                                SortConfig(colorCollection, pathInitialized.firstTimer[(query + outputToken - 1) % outputToken], pathInitialized.firstTimer[query], pathInitialized.firstTimer[(query + 1) % outputToken], pathInitialized.firstTimer[(query + outputToken - 1) % outputToken].windowHeader, pathInitialized.firstTimer[query].windowHeader, categoryEnabled, currentJoin, lastWrapper, activeColor, firstContainer, windowMap, firstFont);
                                query++;
                                firstPath = dataID;
                                dataID = EmulatorStack.currentVariable;
                                managerCount = 0;
                            }
                        }
                        else if (query < pathInitialized.firstTimer.Count - 1)
                        {
                            Graphics.PdfLineJoin currentJoin = (((TextFileStack)(pathInitialized.firstTimer[query])).colorEnabled & 0x80) != 0 ? (Graphics.PdfLineJoin)0 : currentNode;
                            outputToken = pathInitialized.firstTimer.Count;
                            SortConfig(colorCollection, pathInitialized.firstTimer[(query + outputToken - 1) % outputToken], pathInitialized.firstTimer[query], pathInitialized.firstTimer[(query + 1) % outputToken], pathInitialized.firstTimer[(query + outputToken - 1) % outputToken].windowHeader, pathInitialized.firstTimer[query].windowHeader, categoryEnabled, currentJoin, lastWrapper, activeColor, firstContainer, windowMap, firstFont);
                            query++;

                            firstPath = dataID;
                            dataID = EmulatorStack.currentVariable;
                            managerCount = 0;
                        }
                        else
                        {
                            // An open path stops its forward joins one short of the last vertex,
                            // which the end cap handles.
                            dataID = EmulatorStack.windowHeader;
                        }
                        break;

                    case EmulatorStack.windowDisposed:
                    case EmulatorStack.lineLength:
                        // Entering from the closed turn gives code 1, so the backward side starts
                        // a separate outline.
                        if (dataID == EmulatorStack.windowDisposed)
                        {
                            dataID = EmulatorStack.lineLength;
                            firstNode = 1;
                        }

                        // The backward walk stops at index 0 for a closed path (covering count-1
                        // down to 0). For an open path it stops at 1 (covering count-2 down to 1),
                        // since the start cap closes that end.
                        if (query <= (lastValues != 0 ? 0 : 1))
                        {
                            dataID = EmulatorStack.timerInstance;
                            firstPath = EmulatorStack.firstNode;
                        }
                        else
                        {
                            // The neighbours are passed in reverse order along with their lengths,
                            // so the join is built for the other side of the stroke.
                            query--;
                            Graphics.PdfLineJoin currentJoin = (((TextFileStack)(pathInitialized.firstTimer[query])).colorEnabled & 0x80) != 0 ? (Graphics.PdfLineJoin)0 : currentNode;
                            outputToken = pathInitialized.firstTimer.Count;
                            SortConfig(colorCollection, pathInitialized.firstTimer[(query + 1) % outputToken], pathInitialized.firstTimer[query], pathInitialized.firstTimer[(query + outputToken - 1) % outputToken], pathInitialized.firstTimer[query].windowHeader, pathInitialized.firstTimer[(query + outputToken - 1) % outputToken].windowHeader, categoryEnabled, currentJoin, lastWrapper, activeColor, firstContainer, windowMap, firstFont);

                            firstPath = dataID;
                            dataID = EmulatorStack.currentVariable;
                            managerCount = 0;
                        }
                        break;

                    case EmulatorStack.currentVariable:
                        // When all buffered points have been handed out, control returns to the
                        // state stored in firstPath.
                        if (managerCount >= colorCollection.Count)
                        {
                            dataID = firstPath;
                        }
                        else
                        {
                            var p = colorCollection[managerCount++];
                            firstTimer = p.firstTimer;
                            versionMap = p.versionMap;
                            // Returns before the loop test runs, so every buffered point is handed
                            // out on its own call.
                            return firstNode;
                        }
                        break;

                    case EmulatorStack.namesCache:
                        dataID = firstPath;
                        // The state is restored before returning, so the next call goes on to the
                        // backward side.
                        return '_';

                    case EmulatorStack.timerInstance:
                        dataID = firstPath;
                        return 'o';
                    case EmulatorStack.firstNode:
                        // After this code 0 is given. The state stays here, so later calls give 0
                        // again until the path is reset.
                        firstNode = 0;
                        break;
                }
            }
            return firstNode;
        }

        /// <summary>
        /// Writes the two points that lie half of colorEnabled away from versionMap, on either side
        /// of the segment toward outputToken. windowHeader is used as the segment length. The order
        /// is left x, left y, right x, right y.
        /// </summary>
        internal static void ListComponent(double[] firstTimer, MenuService versionMap, MenuService outputToken, double windowHeader, double colorEnabled)
        {
            double v1_x = (outputToken.outputToken - versionMap.outputToken) * colorEnabled / windowHeader;
            double v1_y = (outputToken.versionMap - versionMap.versionMap) * colorEnabled / windowHeader;
            firstTimer[0] = versionMap.versionMap - v1_x;
            firstTimer[1] = versionMap.outputToken + v1_y;
            firstTimer[2] = versionMap.versionMap + v1_x;
            firstTimer[3] = versionMap.outputToken - v1_y;
        }

        /// <summary>
        /// Clears the list and writes a cap at versionMap for the segment toward outputToken. With
        /// a=(0,0), b=(10,0), length 10 and half width 1, the perpendicular (v1_x, v1_y) is (0, 1),
        /// giving flat points (0,1) and (0,-1).
        /// </summary>
        internal static void OrderNode(List<PageDesigner> firstTimer, MenuService versionMap, MenuService outputToken, double windowHeader, Graphics.PdfLineCap colorEnabled, double windowDisposed, double lineLength, FunctionInvoker currentVariable)
        {
            firstTimer.Clear();
            double v1_x = (outputToken.outputToken - versionMap.outputToken) / windowHeader;
            double v1_y = (outputToken.versionMap - versionMap.versionMap) / windowHeader;
            double shiftX = 0;
            double shiftY = 0;
            v1_x *= windowDisposed;
            v1_y *= windowDisposed;
            // For Square, both points move back along the segment by the half width. In the
            // example above, shift (1, 0) gives (-1,1) and (-1,-1).
            if (colorEnabled != Graphics.PdfLineCap.Round)
            {
                if (colorEnabled == Graphics.PdfLineCap.Square)
                {
                    shiftX = v1_y;
                    shiftY = v1_x;
                }
                firstTimer.Add(currentVariable.UncheckAction(versionMap.versionMap - v1_x - shiftX, versionMap.outputToken + v1_y - shiftY, 0));
                firstTimer.Add(currentVariable.UncheckAction(versionMap.versionMap + v1_x - shiftX, versionMap.outputToken - v1_y - shiftY, 0));
            }
            else
            {
                // For Round, an arc from the left offset point to the right one is swept around
                // the back of the point. In the example the angle runs from π/2 to 3π/2.
                double angle = Math.Atan2(v1_y, -v1_x);
                double end_angle = angle + Math.PI;
                // Angular step chosen so each chord stays within 0.125/scale of the circle. For
                // radius 1 and scale 1, acos(1/1.125) ≈ 0.476, so the step is about 0.952 rad.
                double delta = Math.Acos((windowDisposed) / (windowDisposed + 0.125 / lineLength)) * 2;
                firstTimer.Add(currentVariable.UncheckAction(versionMap.versionMap - v1_x, versionMap.outputToken + v1_y, 0));
                angle += delta;
                // The sweep stops a quarter step early, so no arc point lands nearly on top of the
                // final endpoint.
                end_angle -= delta / 4;
                while (angle < end_angle)
                {
                    firstTimer.Add(currentVariable.UncheckAction(versionMap.versionMap + windowDisposed * Math.Cos(angle), versionMap.outputToken + windowDisposed * Math.Sin(angle), 0));
                    angle += delta;
                }
                firstTimer.Add(currentVariable.UncheckAction(versionMap.versionMap + v1_x, versionMap.outputToken - v1_y, 0));
            }
        }

        /// <summary>
        /// Builds the join at outputToken between the segments from versionMap and to windowHeader.
        /// colorEnabled and windowDisposed are used as the two segment lengths. The offsets v1 and
        /// v2 are perpendiculars scaled to the half width lineLength.
        /// </summary>
        internal static void SortConfig(List<PageDesigner> firstTimer, MenuService versionMap, MenuService outputToken, MenuService windowHeader, double colorEnabled, double windowDisposed, double lineLength, Graphics.PdfLineJoin currentVariable, Graphics.PdfLineJoin namesCache, double timerInstance, double firstNode, double pathInitialized, FunctionInvoker lastValues)
        {
            double v1_x = lineLength * (outputToken.outputToken - versionMap.outputToken) / colorEnabled;
            double v1_y = lineLength * (outputToken.versionMap - versionMap.versionMap) / colorEnabled;
            double v2_x = lineLength * (windowHeader.outputToken - outputToken.outputToken) / windowDisposed;
            double v2_y = lineLength * (windowHeader.versionMap - outputToken.versionMap) / windowDisposed;
            firstTimer.Clear();

            // A positive cross product sends the corner to the inner-join branch, which uses the
            // inner style and inner limit. For example, (0,0),(1,0),(1,1) gives -1 and so takes
            // the outer branch.
            if (ExitTextFile(versionMap.versionMap, versionMap.outputToken, outputToken.versionMap, outputToken.outputToken, windowHeader.versionMap, windowHeader.outputToken) > 0)
            {
                switch (namesCache)
                {
                    case Graphics.PdfLineJoin.Miter:
                        RebuildReference(firstTimer, versionMap, outputToken, windowHeader, v1_x, v1_y, v2_x, v2_y, lineLength, Graphics.PdfLineJoin.Miter, firstNode, 1, lastValues);
                        break;
                    case Graphics.PdfLineJoin.Round:
                        // Squared distance between the two offset vectors. While it is shorter
                        // than both segments, the inner corner is mitered. Otherwise the corner is
                        // built around the vertex itself with a reversed arc.
                        double length = (v1_x - v2_x) * (v1_x - v2_x) + (v1_y - v2_y) * (v1_y - v2_y);
                        if (length < colorEnabled * colorEnabled && length < windowDisposed * windowDisposed)
                        {
                            RebuildReference(firstTimer, versionMap, outputToken, windowHeader, v1_x, v1_y, v2_x, v2_y, lineLength, Graphics.PdfLineJoin.Miter, firstNode, 1, lastValues);
                        }
                        else
                        {
                            firstTimer.Add(lastValues.UncheckAction(outputToken.versionMap + v1_x, outputToken.outputToken - v1_y, 0));
                            firstTimer.Add(lastValues.UncheckAction(outputToken.versionMap, outputToken.outputToken, 0));
                            EnableCommand(firstTimer, outputToken.versionMap, outputToken.outputToken, v2_x, -v2_y, v1_x, -v1_y, lineLength, pathInitialized, lastValues);
                            firstTimer.Add(lastValues.UncheckAction(outputToken.versionMap, outputToken.outputToken, 0));
                            firstTimer.Add(lastValues.UncheckAction(outputToken.versionMap + v2_x, outputToken.outputToken - v2_y, 0));
                        }
                        break;
                    default:
                        {
                            firstTimer.Add(lastValues.UncheckAction(outputToken.versionMap + v1_x, outputToken.outputToken - v1_y, 0));
                            firstTimer.Add(lastValues.UncheckAction(outputToken.versionMap + v2_x, outputToken.outputToken - v2_y, 0));
                            break;
                        }
                }
            }
            else
            {
                // Outer corner: miter with the normal limit and scale, arc, or two bevel points.
                switch (currentVariable)
                {
                    case Graphics.PdfLineJoin.Miter:
                        RebuildReference(firstTimer, versionMap, outputToken, windowHeader, v1_x, v1_y, v2_x, v2_y, lineLength, currentVariable, timerInstance, pathInitialized, lastValues);
                        break;
                    case Graphics.PdfLineJoin.Round:
                        EnableCommand(firstTimer, outputToken.versionMap, outputToken.outputToken, v1_x, -v1_y, v2_x, -v2_y, lineLength, pathInitialized, lastValues);
                        break;
                    default:
                        {
                            firstTimer.Add(lastValues.UncheckAction(outputToken.versionMap + v1_x, outputToken.outputToken - v1_y, 0));
                            firstTimer.Add(lastValues.UncheckAction(outputToken.versionMap + v2_x, outputToken.outputToken - v2_y, 0));
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Places the corner where the two offset lines meet. If the miter there is longer than
        /// namesCache times firstNode, or if no single point fits, it falls back to the form that
        /// timerInstance selects.
        /// </summary>
        internal static void RebuildReference(List<PageDesigner> firstTimer, MenuService versionMap, MenuService outputToken, MenuService windowHeader, double colorEnabled, double windowDisposed, double lineLength, double currentVariable, double namesCache, Graphics.PdfLineJoin timerInstance, double firstNode, double pathInitialized, FunctionInvoker lastValues)
        {
            double x = outputToken.versionMap;
            double y = outputToken.outputToken;
            bool doBevel = true;
            // Intersects the offset line of the first segment with that of the second. Both lines
            // are moved by their own offset vectors.
            if (ReplaceTeltanex(versionMap.versionMap + colorEnabled, versionMap.outputToken - windowDisposed, outputToken.versionMap + colorEnabled, outputToken.outputToken - windowDisposed, outputToken.versionMap + lineLength, outputToken.outputToken - currentVariable, windowHeader.versionMap + lineLength, windowHeader.outputToken - currentVariable, ref x, ref y))
            {
                double miterLength = Math.Sqrt((outputToken.versionMap - x) * (outputToken.versionMap - x) + (outputToken.outputToken - y) * (outputToken.outputToken - y));
                // For example, with half width 0.5 and limit 4, the intersection is kept only
                // while it lies within 2 units of the vertex.
                double miterLimit = namesCache * firstNode;
                if (miterLength <= miterLimit)
                {
                    firstTimer.Add(lastValues.UncheckAction(x, y, 0));
                    doBevel = false;
                }
            }
            else
            {
                // Parallel offset lines are the only case here. The cross tests compare the offset
                // point against both neighbours.
                double x1 = outputToken.versionMap + colorEnabled;
                double y1 = outputToken.outputToken - windowDisposed;
                // For (0,0),(1,0),(2,0) with offset (0,-1), the tests give 1 and -1, so one
                // straight-through point is emitted. If the path turns back to (0,0), both give 1
                // and the fallback runs.
                if ((((x1 - versionMap.versionMap) * windowDisposed - (versionMap.outputToken - y1) * colorEnabled) < 0) !=
                    (((x1 - windowHeader.versionMap) * windowDisposed - (windowHeader.outputToken - y1) * colorEnabled) < 0))
                {
                    firstTimer.Add(lastValues.UncheckAction(outputToken.versionMap + colorEnabled, outputToken.outputToken - windowDisposed, 0));
                    doBevel = false;
                }
            }

            if (doBevel)
            {
                switch (timerInstance)
                {
                    case Graphics.PdfLineJoin.Miter:
                        firstTimer.Add(lastValues.UncheckAction(outputToken.versionMap + colorEnabled, outputToken.outputToken - windowDisposed, 0));
                        firstTimer.Add(lastValues.UncheckAction(outputToken.versionMap + lineLength, outputToken.outputToken - currentVariable, 0));
                        break;
                    case Graphics.PdfLineJoin.Round:
                        EnableCommand(firstTimer, outputToken.versionMap, outputToken.outputToken, colorEnabled, -windowDisposed, lineLength, -currentVariable, namesCache, pathInitialized, lastValues);
                        break;
                    default:
                        // Pushes each offset point outward by its own offset vector, turned a
                        // quarter turn in opposite directions and scaled by firstNode.
                        firstTimer.Add(lastValues.UncheckAction(outputToken.versionMap + colorEnabled + windowDisposed * firstNode, outputToken.outputToken - windowDisposed + colorEnabled * firstNode, 0));
                        firstTimer.Add(lastValues.UncheckAction(outputToken.versionMap + lineLength - currentVariable * firstNode, outputToken.outputToken - currentVariable - lineLength * firstNode, 0));
                        break;
                }
            }
        }

        /// <summary>
        /// Adds points on an arc of radius currentVariable around (versionMap, outputToken), from
        /// offset (windowHeader, colorEnabled) to offset (windowDisposed, lineLength). Both
        /// endpoints are always added, with intermediate points spaced by the same chord-error step
        /// that OrderNode uses.
        /// </summary>
        internal static void EnableCommand(List<PageDesigner> firstTimer, double versionMap, double outputToken, double windowHeader, double colorEnabled, double windowDisposed, double lineLength, double currentVariable, double namesCache, FunctionInvoker timerInstance)
        {
            double a1 = Math.Atan2(colorEnabled, windowHeader);
            double a2 = Math.Atan2(lineLength, windowDisposed);
            double d = a1 - a2;
            // When the end angle lies less than π below the start angle, the arc runs clockwise
            // (decreasing angle). Otherwise it runs counterclockwise.
            bool endBulge = d > 0 && d < Math.PI;
            if (currentVariable < 0)
            {
                currentVariable = -currentVariable;
            }

            // A negative radius was made positive above, so the ratio stays within (0, 1) and Acos
            // gets a valid input for a positive scale.
            double delta = Math.Acos(currentVariable / (currentVariable + 0.125 / namesCache)) * 2;

            firstTimer.Add(timerInstance.UncheckAction(versionMap + windowHeader, outputToken + colorEnabled, 0));
            if (!endBulge)
            {
                // One end angle is moved by a full turn so the loop always advances toward it and
                // finishes.
                if (a1 > a2) a2 += Math.PI * 2;
                a2 -= delta / 4;
                a1 += delta;
                while (a1 < a2)
                {
                    firstTimer.Add(timerInstance.UncheckAction(versionMap + currentVariable * Math.Cos(a1), outputToken + currentVariable * Math.Sin(a1), 0));
                    a1 += delta;
                }
            }
            else
            {
                if (a1 < a2) a2 -= Math.PI * 2;
                a2 += delta / 4;
                a1 -= delta;
                while (a1 > a2)
                {
                    firstTimer.Add(timerInstance.UncheckAction(versionMap + currentVariable * Math.Cos(a1), outputToken + currentVariable * Math.Sin(a1), 0));
                    a1 -= delta;
                }
            }
            firstTimer.Add(timerInstance.UncheckAction(versionMap + windowDisposed, outputToken + lineLength, 0));
        }

        /// <summary>
        /// Twice the signed area of the triangle through the three points. Its sign tells which way
        /// the path turns at the middle point. Collinear points give 0.
        /// </summary>
        internal static double ExitTextFile(double firstTimer, double versionMap, double outputToken, double windowHeader, double colorEnabled, double windowDisposed)
        {
            return (colorEnabled - outputToken) * (windowHeader - versionMap) - (windowDisposed - windowHeader) * (outputToken - firstTimer);
        }

        /// <summary>
        /// Intersects the infinite line through the first two points with the line through the last
        /// two, writing the point into the ref parameters. For (0,0)-(2,0) and (1,-1)-(1,1), a=2
        /// and b=4, giving (1,0).
        /// </summary>
        internal static bool ReplaceTeltanex(double firstTimer, double versionMap, double outputToken, double windowHeader, double colorEnabled, double windowDisposed, double lineLength, double currentVariable, ref double namesCache, ref double timerInstance)
        {
            double a = (versionMap - windowDisposed) * (lineLength - colorEnabled) - (firstTimer - colorEnabled) * (currentVariable - windowDisposed);
            double b = (outputToken - firstTimer) * (currentVariable - windowDisposed) - (windowHeader - versionMap) * (lineLength - colorEnabled);
            // A near-zero denominator means parallel lines. The result is then false and the ref
            // values are left unchanged.
            if (Math.Abs(b) < 1e-30f)
            {
                return false;
            }

            namesCache = firstTimer + (outputToken - firstTimer) * a / b;
            timerInstance = versionMap + (windowHeader - versionMap) * a / b;
            return true;
        }
    }

    /// <summary>
    /// Reads pixels from a packed buffer held in the base field dataID. Here query serves as the
    /// row length in pixels and fontDisposed as the row count.
    /// </summary>
    internal class NodeConverter : DirectoryInfo
    {
        private int firstTimer;

        private int versionMap;
        private int outputToken;
        private int colorEnabled;

        internal NodeConverter(Content.PdfVisualImage firstTimer, PageAttribute versionMap, BuilderSettings outputToken, byte[] windowHeader, byte colorEnabled)
            : base(firstTimer, versionMap, outputToken, windowHeader, colorEnabled)
        {
            messageEnabled = 1;
            this.colorEnabled = firstTimer.BitsPerComponent;
            // Pixels per byte. The switch then picks the value mask and the bytes per row. For
            // example, 1 bit per component with 10 pixels gives (10+7)/8 = 2 bytes.
            this.versionMap = 8 / this.colorEnabled;
            switch (this.colorEnabled)
            {
                case 1:
                    this.firstTimer = 1;
                    this.outputToken = (query + 7) / 8;
                    break;
                case 2:
                    this.firstTimer = 3;
                    this.outputToken = (query + 3) / 4;
                    break;
                case 4:
                    this.firstTimer = 15;
                    this.outputToken = (query + 1) / 2;
                    break;
                default:
                    this.firstTimer = 255;
                    this.outputToken = query;
                    break;
            }
        }

        /// <summary>
        /// Clamps the coordinates to the image edges, so any out-of-range request returns the
        /// nearest edge pixel.
        /// </summary>
        internal override int QuoteDatabase(int firstTimer, int versionMap)
        {
            if (firstTimer < 0)
                firstTimer = 0;
            if (firstTimer >= query)
                firstTimer = query - 1;
            if (versionMap < 0)
                versionMap = 0;
            if (versionMap >= fontDisposed)
                versionMap = fontDisposed - 1;

            int index = versionMap * outputToken + firstTimer / this.versionMap;
            int piece = firstTimer % this.versionMap;
            // The first pixel of a byte sits in its highest bits. With 2 bits and x=5: byte 1 of
            // the row, piece 1, shift (4-1-1)*2 = 4.
            int bit = ((this.versionMap) - 1 - piece) * colorEnabled;
            return ((dataID[index] >> bit) & this.firstTimer);
        }

        /// <summary>
        /// Fills colorEnabled row by row with a windowHeader × outputToken block starting at
        /// (firstTimer, versionMap). Each pixel is clamped like QuoteDatabase, so a block reaching
        /// past the edges repeats the edge pixels.
        /// </summary>
        internal override void JoinAction(int firstTimer, int versionMap, int outputToken, int windowHeader, byte[] colorEnabled)
        {
            {
                int dx, dy;
                for (int y = 0; y < windowHeader; y++)
                {
                    dy = versionMap + y;
                    if (dy < 0)
                        dy = 0;
                    if (dy >= fontDisposed)
                        dy = fontDisposed - 1;

                    for (int x = 0; x < outputToken; x++)
                    {
                        dx = firstTimer + x;
                        if (dx < 0)
                            dx = 0;
                        if (dx >= query)
                            dx = query - 1;

                        int index = dy * this.outputToken + dx / this.versionMap;
                        int piece = dx % this.versionMap;
                        int bit = ((this.versionMap) - 1 - piece) * this.colorEnabled;
                        colorEnabled[y * outputToken + x] = (byte)((dataID[index] >> bit) & this.firstTimer);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Holds an image, a PageAttribute and a byte. Both double fields start at 0.5 and both int
    /// fields start at 128. ClearFile and AddImage are virtual and do nothing here.
    /// </summary>
    internal class PartitionDictionary
    {
        protected const int activeColor = 256;
        protected const int firstContainer = 8;
        protected const int windowMap = 255;

        protected PageAttribute messageLength;
        protected Content.PdfVisualImage currentNode;
        protected int lastWrapper;
        protected int firstPath;
        protected double managerCount;
        protected double sessionSet;

        protected int messageEnabled = 0;

        protected byte pathID = 0;

        internal PartitionDictionary(Content.PdfVisualImage firstTimer, PageAttribute versionMap, byte outputToken)
        {
            currentNode = firstTimer;
            messageLength = versionMap;
            pathID = outputToken;
            managerCount = sessionSet = 0.5;
            lastWrapper = firstPath = 128;
        }

        internal PageAttribute JoinResource
        {
            get { return messageLength; }
            set { messageLength = value; }
        }

        internal Content.PdfVisualImage CopyConnection
        {
            get { return currentNode; }
        }

        internal virtual void ClearFile()
        {
        }

        internal virtual void AddImage(int[] firstTimer, int versionMap, int outputToken, int windowHeader, int colorEnabled)
        {
        }
    }

    /// <summary>
    /// Packed-pixel reader like NodeConverter, but it reads the first strip of the image stream
    /// directly. Stride comes from the image Width.
    /// </summary>
    internal class IconDictionary : FileConverter
    {
        private int firstTimer;

        private int versionMap;
        private int outputToken;
        private int colorEnabled;

        internal IconDictionary(Content.PdfVisualImage firstTimer, PageAttribute versionMap, byte[] outputToken, byte windowHeader)
            : base(firstTimer, versionMap, outputToken, windowHeader)
        {
            messageEnabled = 1;
            colorEnabled = firstTimer.BitsPerComponent;
            this.versionMap = 8 / colorEnabled;
            switch (colorEnabled)
            {
                case 1:
                    this.firstTimer = 1;
                    this.outputToken = (firstTimer.Width + 7) / 8;
                    break;
                case 2:
                    this.firstTimer = 3;
                    this.outputToken = (firstTimer.Width + 3) / 4;
                    break;
                case 4:
                    this.firstTimer = 15;
                    this.outputToken = (firstTimer.Width + 1) / 2;
                    break;
                default:
                    this.firstTimer = 255;
                    break;
            }
        }


        /// <summary>
        /// Does no clamping, so callers must pass coordinates inside the image, or the array index
        /// throws.
        /// </summary>
        internal override int QuoteDatabase(int firstTimer, int versionMap)
        {
            byte[] buffer = ((Core.PdfImageStream)(currentNode.ImageStream)).Strips[0];
            int index = versionMap * outputToken + firstTimer / this.versionMap;
            int piece = firstTimer % this.versionMap;
            int bit = ((this.versionMap) - 1 - piece) * colorEnabled;
            return ((buffer[index] >> bit) & this.firstTimer);
        }
    }

    /// <summary>
    /// Reads one byte per pixel from the first strip, with index y × Width + x. The image palette
    /// is passed to the base.
    /// </summary>
    internal class XmlFileList : FileConverter
    {
        internal XmlFileList(Content.PdfVisualImage firstTimer, PageAttribute versionMap, byte outputToken)
            : base(firstTimer, versionMap, firstTimer.Palette, outputToken)
        {
            messageEnabled = 1;
        }

        internal override int QuoteDatabase(int firstTimer, int versionMap)
        {
            return (((Core.PdfImageStream)(currentNode.ImageStream)).Strips[0])[versionMap * currentNode.Width + firstTimer];
        }
    }

    /// <summary>
    /// Same one-byte-per-pixel read as XmlFileList, built on a different base.
    /// </summary>
    internal class RegistryStack : Plugin
    {
        internal RegistryStack(Content.PdfVisualImage firstTimer, PageAttribute versionMap, byte outputToken)
            : base(firstTimer, versionMap, firstTimer.Palette, outputToken)
        {
            messageEnabled = 1;
        }

        internal override int QuoteDatabase(int firstTimer, int versionMap)
        {
            return (((Core.PdfImageStream)(currentNode.ImageStream)).Strips[0])[versionMap * currentNode.Width + firstTimer];
        }
    }

    /// <summary>
    /// Vertex that BookmarkInvoker casts to when reading flags.
    /// </summary>
    internal class TextFileStack : MenuService
    {
        /// <summary>
        /// Flag bits. Bit 0x80 forces join value 0 at this vertex in BookmarkInvoker.
        /// </summary>
        internal int colorEnabled;
        internal TextFileStack windowDisposed;

        internal TextFileStack(double firstTimer, double versionMap, int outputToken)
            : base(firstTimer, versionMap)
        {
            colorEnabled = outputToken;
        }
    }

    /// <summary>
    /// Base for BookmarkInvoker. Every virtual method does nothing, and QuoteDatabase returns 0.
    /// </summary>
    internal class DiskToken
    {
        public DiskToken()
        {

        }

        internal virtual void UncheckMenuItem(double firstTimer, double versionMap, int outputToken)
        {

        }

        internal virtual void PrintMethod(int firstTimer)
        {

        }

        internal virtual int QuoteDatabase(ref double firstTimer, ref double versionMap)
        {
            return 0;
        }

        internal virtual void ExitTreeNode()
        {
        }
    }

    /// <summary>
    /// Ordered vertex list for one path. The firstTimer list is read directly by BookmarkInvoker.
    /// </summary>
    internal class TemplateConverter
    {
        internal List<MenuService> firstTimer;
        internal TemplateConverter()
        {
            firstTimer = new List<MenuService>();
        }

        /// <summary>
        /// Before appending, drops the current last vertex if the one before it rejects it through
        /// DisconnectPage. Only the end of the list is checked.
        /// </summary>
        internal void FreePage(MenuService firstTimer)
        {
            int count = this.firstTimer.Count;
            if (count > 1)
            {
                if (!this.firstTimer[count - 2].DisconnectPage(this.firstTimer[count - 1]))
                {
                    this.firstTimer.RemoveAt(count - 1);
                }
            }
            this.firstTimer.Add(firstTimer);
        }

        /// <summary>
        /// Overwrites the last vertex, or adds the first one when the list is empty.
        /// </summary>
        internal void UncheckAction(MenuService firstTimer)
        {
            if (this.firstTimer.Count > 0)
                this.firstTimer[this.firstTimer.Count - 1] = firstTimer;
            else this.firstTimer.Add(firstTimer);
        }

        /// <summary>
        /// Merges rejected trailing pairs by removing the last vertex and writing it over the
        /// previous one, so the newer point survives. For a closed path it then drops end vertices
        /// rejected against the first.
        /// </summary>
        internal void OpenDomain(bool firstTimer)
        {
            int count = this.firstTimer.Count;
            while (count > 1)
            {
                if (this.firstTimer[count - 2].DisconnectPage(this.firstTimer[count - 1])) break;
                MenuService data = this.firstTimer[count - 1];
                this.firstTimer.RemoveAt(count - 1);
                count = this.firstTimer.Count;
                this.firstTimer[count - 1] = data;
            }
            if (firstTimer)
            {
                while (count > 1)
                {
                    if (this.firstTimer[count - 1].DisconnectPage(this.firstTimer[0])) break;
                    this.firstTimer.RemoveAt(count - 1);
                    count = this.firstTimer.Count;
                }
            }
        }
    }

    /// <summary>
    /// Base whose virtual methods do nothing. BatchBuildMethod returns 0.
    /// </summary>
    internal class PluginInvoker
    {
        public PluginInvoker()
        {

        }

        internal virtual int BatchBuildMethod(ref double firstTimer, ref double versionMap)
        {
            return 0;
        }

        internal virtual void SplitStream(int firstTimer)
        {
        }
    }

    /// <summary>
    /// Two floats and an int. Both constructors are private, so only code inside this class can
    /// create instances.
    /// </summary>
    internal class StreamStack
    {
        internal float firstTimer;
        internal float versionMap;
        internal int outputToken;

        private StreamStack()
        {
        }

        private StreamStack(float firstTimer, float versionMap, int outputToken = 0)
        {
            this.firstTimer = firstTimer;
            this.versionMap = versionMap;
            this.outputToken = outputToken;
        }
    }
}
