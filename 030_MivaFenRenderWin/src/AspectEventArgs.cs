/*
 * Turns path commands into scanline coverage. Points arrive as doubles, are scaled by 256 into
 * fixed-point units, may be clipped against a box, and are passed to the rasterizer in
 * timerEnabled as move and line calls. AttachPath and EnableEditor read commands from a path and
 * SortClient dispatches each one. A three-state value in activeId tracks whether a subpath is
 * open, so it can be closed before the next move. ReduceForm strokes a path first and feeds the
 * resulting outline through the same route. After the path is fed, SelectMemory must be called,
 * then AllocateDevice is repeated to sweep coverage one row at a time into a span buffer.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
    internal class AspectEventArgs
    {
        /// <summary>
        /// Subpath state kept in activeId. previousFont means the current subpath has not been
        /// started in the rasterizer, containerToken means a subpath is open, and reasonSet means
        /// the last subpath was closed.
        /// </summary>
        private enum PluginProvider
        {
            previousFont,
            containerToken,
            reasonSet
        }

        private enum WindowDesigner
        {
            previousFont = 256,
            containerToken = 255,
            reasonSet = 512,
            idInitialized = 511
        }

        private DiskScope previousFont;

        private PaneInfo containerToken;

        private ReferenceToken reasonSet;

        private CommandLayout idInitialized;

        private const int sessionSet = 0;

        private const int queryMap = 1;

        private const int outputMap = 2;

        /// <summary>
        /// Fill rule read by ClearClient. Alternate folds coverage for even-odd filling; any other
        /// value takes the absolute coverage.
        /// </summary>
        private PdfFillMode idEnabled;

        /// <summary>
        /// Start point of the open subpath as sent to the rasterizer, in 1/256 units.
        /// AttachActivator draws back to it to close the subpath.
        /// </summary>
        private int currentVersion;

        private int lastMessage;

        /// <summary>
        /// Unclipped move point, kept so CloseNode can send the closing segment through the
        /// clipper.
        /// </summary>
        private int reasonCount;

        private int versionAvailable;

        /// <summary>
        /// Previous point seen by the clipper; it is the start of the next segment clipped in
        /// ChangePage.
        /// </summary>
        private int addressSet;

        private int rootUserData;

        /// <summary>
        /// Outcode of that previous point from ClearQueue; 0 means it lay inside windowMap.
        /// </summary>
        private int rootLog;

        private PluginProvider activeId;

        /// <summary>
        /// Clip box in 1/256 units, consulted only while nextContainer is true.
        /// </summary>
        private BoundingBox windowMap;

        private bool nextContainer;

        /// <summary>
        /// Next scanline row for AllocateDevice. SelectMemory sets it to the rasterizer's first
        /// row, and each returned row advances it.
        /// </summary>
        private int pathPosition;

        internal AssemblyDesigner timerEnabled;

        internal PdfFillMode ExitTemplate
        {
            get
            {
                return idEnabled;
            }
            set
            {
                idEnabled = value;
            }
        }

        /// <summary>
        /// Starts with the Winding rule, no started subpath and clipping off. The stroke settings
        /// object is built over the two helper objects that ProcessOutline later clears.
        /// </summary>
        internal AspectEventArgs(AssemblyDesigner previousFont)
        {
            idEnabled = PdfFillMode.Winding;
            currentVersion = 0;
            lastMessage = 0;
            activeId = PluginProvider.previousFont;
            nextContainer = false;
            windowMap = new BoundingBox();
            timerEnabled = previousFont;
            this.previousFont = new DiskScope();
            containerToken = new PaneInfo();
            reasonSet = new ReferenceToken(this.previousFont, containerToken);
            idInitialized = new CommandLayout();
        }

        /// <summary>
        /// Resets the rasterizer and this object to the constructor's state: Winding rule, no
        /// started subpath, clipping off. The clip box values themselves are kept.
        /// </summary>
        internal void ProcessOutline()
        {
            timerEnabled.CleanProcess();
            idEnabled = PdfFillMode.Winding;
            currentVersion = 0;
            lastMessage = 0;
            activeId = PluginProvider.previousFont;
            nextContainer = false;
            activeId = PluginProvider.previousFont;
            previousFont.CleanSelection();
            containerToken.CleanSelection();
        }

        /// <summary>
        /// Sets the clip box from user coordinates, scaled by 256 and truncated toward zero, and
        /// turns clipping on; e.g. 10.5 becomes 2688.
        /// </summary>
        internal void ListImage(double previousFont, double containerToken, double reasonSet, double idInitialized)
        {
            windowMap.X1 = (int)(previousFont * 256.0);
            windowMap.Y1 = (int)(containerToken * 256.0);
            windowMap.X2 = (int)(reasonSet * 256.0);
            windowMap.Y2 = (int)(idInitialized * 256.0);
            nextContainer = true;
        }

        /// <summary>
        /// Dispatches one path command. The first RegistryInvoker test leads to the close step, the
        /// second to the move step and the third to the line step; a command matching none of them
        /// is dropped. Coordinates are converted to 1/256 units here, so 1.999 becomes 511.
        /// </summary>
        internal void SortClient(double previousFont, double containerToken, int reasonSet)
        {
            if (RegistryInvoker.ListImage(reasonSet))
            {
                CloseNode();
            }
            else if (RegistryInvoker.SplitClient(reasonSet))
            {
                ListTextFile((int)(previousFont * 256.0), (int)(containerToken * 256.0));
            }
            else if (RegistryInvoker.BatchBuildAssembly(reasonSet))
            {
                SearchSelection((int)(previousFont * 256.0), (int)(containerToken * 256.0));
            }
        }

        /// <summary>
        /// Starts a new subpath. With clipping on, any open subpath is closed first and the point
        /// is remembered both as the subpath start and as the clipper's previous point. It is sent
        /// only if its outcode is 0; otherwise the move waits until a later segment enters the box.
        /// Without clipping the move is sent at once, and UncheckConfig closes any open subpath.
        /// </summary>
        internal void ListTextFile(int previousFont, int containerToken)
        {
            if (nextContainer)
            {
                if (timerEnabled.ChangeContext)
                {
                    ProcessOutline();
                }
                if (activeId == PluginProvider.containerToken)
                {
                    CloseNode();
                }
                addressSet = (reasonCount = previousFont);
                rootUserData = (versionAvailable = containerToken);
                activeId = PluginProvider.previousFont;
                rootLog = ClearQueue(previousFont, containerToken, windowMap);
                if (rootLog == 0)
                {
                    UncheckConfig(previousFont, containerToken);
                }
            }
            else
            {
                UncheckConfig(previousFont, containerToken);
            }
        }

        /// <summary>
        /// Adds a line to the point, through the clipper when clipping is on. Without clipping,
        /// JoinActivator drops the line if no subpath has been started.
        /// </summary>
        internal void SearchSelection(int previousFont, int containerToken)
        {
            if (nextContainer)
            {
                ChangePage(previousFont, containerToken);
            }
            else
            {
                JoinActivator(previousFont, containerToken);
            }
        }

        /// <summary>
        /// Closes the open subpath, if any. With clipping on, the segment back to the unclipped
        /// move point is clipped like any other line first. Its visible part reaches the rasterizer
        /// before AttachActivator draws the final edge to the start point.
        /// </summary>
        internal void CloseNode()
        {
            if (activeId == PluginProvider.containerToken)
            {
                if (nextContainer)
                {
                    ChangePage(reasonCount, versionAvailable);
                }
                AttachActivator();
            }
        }

        /// <summary>
        /// Maps an accumulated coverage value to an alpha from 0 to 255. The value is shifted right
        /// by 9 and made positive. Under Alternate it is folded every 512, so values above 256
        /// count down again; when containerToken is true it is thresholded to 0 or 255. E.g. 300
        /// after the shift gives 255 under Winding (clamped) but 512 − 300 = 212 under Alternate;
        /// with thresholding both become 255.
        /// </summary>
        internal int ClearClient(int previousFont, bool containerToken)
        {
            int num = previousFont >> 9;
            if (num < 0)
            {
                num = -num;
            }
            if (idEnabled == PdfFillMode.Alternate)
            {
                num &= 0x1FF;
                if (num > 256)
                {
                    num = 512 - num;
                }
            }
            if (containerToken)
            {
                num = ((num > 127) ? 255 : 0);
            }
            if (num > 255)
            {
                num = 255;
            }
            return num;
        }

        /// <summary>
        /// Closes any open subpath and runs the rasterizer's ListImage. Returns false when the
        /// rasterizer has nothing to draw; otherwise sets the first row to sweep. Must precede the
        /// AllocateDevice loop.
        /// </summary>
        internal bool SelectMemory()
        {
            CloseNode();
            timerEnabled.ListImage();
            if (timerEnabled.ClearPartition == null)
            {
                return false;
            }
            pathPosition = timerEnabled.queryMap;
            return true;
        }

        /// <summary>
        /// Sweeps rows from pathPosition until a row produces at least one span in previousFont,
        /// finalises that row there and returns true. Returns false once the rasterizer's last row
        /// has been passed, and rows without spans are skipped inside the loop. Each row's cells
        /// form a linked list through sessionSet. Their cover values are summed left to right into
        /// a running total, and reasonSet scales that total before it becomes an alpha.
        /// </summary>
        internal bool AllocateDevice(StubHelper previousFont, bool containerToken, double reasonSet)
        {
            bool flag = true;
            while (flag)
            {
                if (pathPosition > timerEnabled.idEnabled)
                {
                    flag = false;
                    continue;
                }
                previousFont.SplitClient(pathPosition);
                OptionsFactory algorithmToken = timerEnabled.SortClient((uint)pathPosition);
                int num = 0;
                int num2 = 0;
                while (algorithmToken != null)
                {
                    int num3 = algorithmToken.previousFont;
                    int num4 = algorithmToken.idInitialized;
                    num += algorithmToken.reasonSet;
                    algorithmToken = algorithmToken.sessionSet;
                    // Cells sharing an x are merged, so each x yields one pixel.
                    while (algorithmToken != null && algorithmToken.previousFont == num3)
                    {
                        num4 += algorithmToken.idInitialized;
                        num += algorithmToken.reasonSet;
                        algorithmToken = algorithmToken.sessionSet;
                    }
                    // A cell with nonzero area is a partly covered pixel. Its alpha comes from the
                    // scaled running cover, shifted left by 9, minus the summed area, and only
                    // that one pixel at num3 is written.
                    if (num4 != 0)
                    {
                        num2 = (int)((double)num * reasonSet);
                        int num5 = ClearClient((num2 << 9) - num4, containerToken);
                        if (num5 != 0)
                        {
                            previousFont.BatchBuildAssembly(num3, num5);
                        }
                        num3++;
                    }
                    // Between this pixel and the next cell the coverage is constant, so the gap is
                    // filled as one run using the running cover alone. E.g. with the cell at x 10
                    // and the next at x 15, pixels 10 to 14 get one value, or 11 to 14 if x 10
                    // held a partial pixel.
                    if (algorithmToken != null && algorithmToken.previousFont > num3)
                    {
                        num2 = (int)((double)num * reasonSet);
                        int num6 = ClearClient(num2 << 9, containerToken);
                        if (num6 != 0)
                        {
                            previousFont.ClearPartition(num3, algorithmToken.previousFont - num3, num6);
                        }
                    }
                }
                // A nonzero span count means this row has output, so the sweep stops here and flag
                // stays true.
                if (previousFont.DetachControl() != 0)
                {
                    break;
                }
                pathPosition++;
            }
            // The row is finalised and pathPosition moves on, so the next call resumes at the
            // following row.
            if (flag)
            {
                previousFont.FormatToolbox(pathPosition);
                pathPosition++;
            }
            return flag;
        }

        /// <summary>
        /// Feeds each command of the path into SortClient, after HideDatabase positions it at
        /// containerToken. Stops when ChangeContext returns a command that
        /// RegistryInvoker.FormatToolbox reports as the end; coordinates go in untransformed.
        /// </summary>
        internal void AttachPath(AddinQueue previousFont, int containerToken = 0)
        {
            double num = 0.0;
            double num2 = 0.0;
            previousFont.HideDatabase(containerToken);
            int session_Val;
            while (!RegistryInvoker.FormatToolbox(session_Val = previousFont.ChangeContext(ref num, ref num2)))
            {
                SortClient(num, num2, session_Val);
            }
        }

        /// <summary>
        /// Same loop as AttachPath from position 0, but each point is first mapped through the
        /// matrix containerToken.
        /// </summary>
        internal void EnableEditor(CommandLayout previousFont, PdfMatrix containerToken)
        {
            double num = 0.0;
            double num2 = 0.0;
            previousFont.HideDatabase(0);
            int session_Val;
            while (!RegistryInvoker.FormatToolbox(session_Val = previousFont.ChangeContext(ref num, ref num2)))
            {
                containerToken.TransformPoint(ref num, ref num2);
                SortClient(num, num2, session_Val);
            }
        }

        /// <summary>
        /// Sends a move to the rasterizer. It closes the open subpath first, then records the point
        /// as the new subpath start so AttachActivator can return to it later.
        /// </summary>
        private void UncheckConfig(int previousFont, int containerToken)
        {
            if (activeId == PluginProvider.containerToken)
            {
                AttachActivator();
            }
            timerEnabled.ExitTemplate(previousFont, containerToken);
            currentVersion = previousFont;
            lastMessage = containerToken;
            activeId = PluginProvider.containerToken;
        }

        /// <summary>
        /// Sends a line only once a subpath has been started; in the unstarted state the point is
        /// dropped. After a close, the line sets the state back to open.
        /// </summary>
        private void JoinActivator(int previousFont, int containerToken)
        {
            if (activeId != PluginProvider.previousFont)
            {
                timerEnabled.ProcessOutline(previousFont, containerToken);
                activeId = PluginProvider.containerToken;
            }
        }

        /// <summary>
        /// Closes the open subpath with an edge back to its start point. It does nothing in the
        /// other two states, so repeated calls have no further effect.
        /// </summary>
        internal void AttachActivator()
        {
            if (activeId == PluginProvider.containerToken)
            {
                timerEnabled.ProcessOutline(currentVersion, lastMessage);
                activeId = PluginProvider.reasonSet;
            }
        }

        /// <summary>
        /// Clips the segment from the previous point to (previousFont, containerToken). Equal
        /// outcodes mean either both ends are inside (0), where the end point is sent directly, or
        /// both share an outside region, where nothing is sent. Different outcodes let UpdateVector
        /// produce up to four points; each is sent as a move while no subpath is started and as a
        /// line after that. Either way the end point then becomes the previous point.
        /// </summary>
        internal void ChangePage(int previousFont, int containerToken)
        {
            int num = ClearQueue(previousFont, containerToken, windowMap);
            if (rootLog == num)
            {
                if (num == 0)
                {
                    switch (activeId)
                    {
                        case PluginProvider.previousFont:
                            UncheckConfig(previousFont, containerToken);
                            break;
                        default:
                            JoinActivator(previousFont, containerToken);
                            break;
                    }
                }
            }
            else
            {
                int[] array = new int[4];
                int[] array2 = new int[4];
                int num2 = UpdateVector(addressSet, rootUserData, previousFont, containerToken, windowMap, array, array2);
                int num3 = 0;
                while (num2-- > 0)
                {
                    switch (activeId)
                    {
                        case PluginProvider.previousFont:
                            UncheckConfig(array[num3], array2[num3]);
                            break;
                        default:
                            JoinActivator(array[num3], array2[num3]);
                            break;
                    }
                    num3++;
                }
            }
            rootLog = num;
            addressSet = previousFont;
            rootUserData = containerToken;
        }

        /// <summary>
        /// Cohen–Sutherland style outcode of a point against box reasonSet: 1 for x &gt; X2, 2 for
        /// y &gt; Y2, 4 for x &lt; X1, 8 for y &lt; Y1, and points on an edge count as inside. E.g.
        /// box 0..256 and point (300, −10) give 1 | 8 = 9.
        /// </summary>
        internal int ClearQueue(int previousFont, int containerToken, BoundingBox reasonSet)
        {
            int num = (previousFont < reasonSet.X1) ? 1 : 0;
            int num2 = (containerToken < reasonSet.Y1) ? 1 : 0;
            int num3 = (previousFont > reasonSet.X2) ? 1 : 0;
            int num4 = (containerToken > reasonSet.Y2) ? 1 : 0;
            return num3 | (num4 << 1) | (num << 2) | (num2 << 3);
        }

        /// <summary>
        /// Clips the segment from (previousFont, containerToken) to (reasonSet, idInitialized)
        /// against sessionSet in the manner of Liang–Barsky polygon clipping. It writes the
        /// resulting points into queryMap and outputMap and returns how many, at most three.
        /// Besides entry, exit and end points it can emit a box corner where the segment passes a
        /// corner region, so a clipped outline still follows the box edges. The start point itself
        /// is never written.
        /// </summary>
        internal int UpdateVector(int previousFont, int containerToken, int reasonSet, int idInitialized, BoundingBox sessionSet, int[] queryMap, int[] outputMap)
        {
            int num = 0;
            double num2 = reasonSet - previousFont;
            double num3 = idInitialized - containerToken;
            int num4 = 0;
            // A vertical segment gets a tiny signed step instead of 0, so the divisions below give
            // huge parameters rather than dividing by zero. Its sign decides which x edge acts as
            // the entry edge.
            if (num2 == 0.0)
            {
                num2 = ((previousFont > sessionSet.X1) ? (-1E-30f) : 1E-30f);
            }
            float num5, num6;
            if (num2 > 0.0)
            {
                num5 = sessionSet.X1;
                num6 = sessionSet.X2;
            }
            else
            {
                num5 = sessionSet.X2;
                num6 = sessionSet.X1;
            }
            // Parameter along the segment, 0 at the start and 1 at the end, where it reaches the
            // entry x edge; num10 below is the same for the entry y edge.
            double num7 = (num5 - previousFont) / num2;
            if (num3 == 0.0)
            {
                num3 = ((containerToken > sessionSet.Y1) ? (-1E-30f) : 1E-30f);
            }
            double num8;
            double num9;
            if (num3 > 0.0)
            {
                num8 = sessionSet.Y1;
                num9 = sessionSet.Y2;
            }
            else
            {
                num8 = sessionSet.Y2;
                num9 = sessionSet.Y1;
            }
            double num10 = (num8 - containerToken) / num3;
            double num11;
            double num12;
            if (num7 < num10)
            {
                num11 = num7;
                num12 = num10;
            }
            else
            {
                num11 = num10;
                num12 = num7;
            }
            // The earlier entry lies within the segment, so the corner where both entry edges meet
            // is added.
            if (num11 <= 1.0 && 0.0 < num11)
            {
                queryMap[num] = (int)num5;
                outputMap[num] = (int)num8;
                num++;
                num4++;
            }
            // The later entry lies beyond the end, so the segment never enters the box and at most
            // that corner is added.
            if (num12 > 1.0)
            {
                return num4;
            }
            double num13 = (num6 - previousFont) / num2;
            double num14 = (num9 - containerToken) / num3;
            double num15 = (num13 < num14) ? num13 : num14;
            // Both the later entry and the earlier exit lie at or before the start, so no point is
            // added.
            if (num12 <= 0.0 && num15 <= 0.0)
            {
                return num4;
            }
            // The later entry is not after the earlier exit, so the segment crosses the box. It
            // adds the entry point when it lies after the start, then the exit point, or the end
            // point itself if the segment ends inside; coordinates are rounded by adding 0.5. E.g.
            // box 0..100 and segment (−50, 50) to (50, 50): the entry at t = 0.5 gives (0, 50),
            // and since the exit t = 1.5 exceeds 1 the end (50, 50) follows, returning 2.
            if (num12 <= num15)
            {
                if (num12 > 0.0)
                {
                    if (num7 > num10)
                    {
                        queryMap[num] = (int)(num5 + 0.5);
                        outputMap[num] = (int)(containerToken + num3 * num7 + 0.5);
                    }
                    else
                    {
                        queryMap[num] = (int)(previousFont + num2 * num10 + 0.5);
                        outputMap[num] = (int)(num8 + 0.5);
                    }
                    num++;
                    num4++;
                }
                if (num15 < 1.0)
                {
                    if (num13 < num14)
                    {
                        queryMap[num] = (int)(num6 + 0.5);
                        outputMap[num] = (int)(containerToken + num3 * num13 + 0.5);
                    }
                    else
                    {
                        queryMap[num] = (int)(previousFont + num2 * num14 + 0.5);
                        outputMap[num] = (int)(num9 + 0.5);
                    }
                }
                else
                {
                    queryMap[num] = reasonSet;
                    outputMap[num] = idInitialized;
                }
                num++;
                num4++;
            }
            else
            {
                // The segment misses the box but passes a corner region, so the corner formed by
                // the later entry edge and the other axis's exit edge is added.
                if (num7 > num10)
                {
                    queryMap[num] = (int)(num5 + 0.5);
                    outputMap[num] = (int)(num9 + 0.5);
                }
                else
                {
                    queryMap[num] = (int)(num6 + 0.5);
                    outputMap[num] = (int)(num8 + 0.5);
                }
                num++;
                num4++;
            }
            return num4;
        }

        /// <summary>
        /// Strokes a path and rasterizes the outline. Width, join, cap and miter limit from
        /// containerToken go into the stroke settings, and the field idInitialized expands the path
        /// into an outline, dashed first when a pattern is set. EnableEditor then feeds that
        /// outline through the matrix reasonSet. The idInitialized argument scales dash lengths and
        /// phase. Returns 2.5 for the thin-line case checked at the end, otherwise 1.0.
        /// </summary>
        internal double ReduceForm(AddinQueue previousFont, StrokeContext containerToken, PdfMatrix reasonSet, double idInitialized = 1.0, bool sessionSet = false, bool queryMap = false)
        {
            double num = PaneProvider.AllocateAssistant(reasonSet);
            double num3 = 1.0 / num;
            double num4 = containerToken.LineWidth;
            // A width whose product with the matrix factor is below 0.3 is widened to 1 / factor,
            // so that product becomes 1; e.g. width 0.1 with factor 2 gives 0.2 and becomes 0.5.
            if (num4 * num < 0.3)
            {
                num4 = num3;
            }
            // With queryMap set, widths of at least 1 are narrowed to 70 %.
            if (num4 >= 1.0 && queryMap)
            {
                num4 *= 0.7;
            }
            if (containerToken.DashPattern == null || containerToken.DashPattern.Length == 0)
            {
                this.reasonSet.EditAddin();
                this.reasonSet.DeleteConfig = containerToken.LineJoin;
                this.reasonSet.ExitIcon = containerToken.LineCap;
                this.reasonSet.ReduceForm = (float)containerToken.MiterLimit;
                this.reasonSet.UpdateVector = (float)num4;
                this.idInitialized.BatchBuildAssembly(previousFont, this.reasonSet);
                EnableEditor(this.idInitialized, reasonSet);
            }
            else
            {
                ProcessStack sedStack = new ProcessStack();
                double[] dashPattern = containerToken.DashPattern;
                // An odd-length pattern is repeated once so dashes and gaps alternate; e.g. [3]
                // becomes [3, 3] and [2, 1, 4] becomes [2, 1, 4, 2, 1, 4].
                if (dashPattern.Length % 2 == 1)
                {
                    double[] array = new double[dashPattern.Length * 2];
                    System.Array.Copy(dashPattern, 0, array, 0, dashPattern.Length);
                    System.Array.Copy(dashPattern, 0, array, dashPattern.Length, dashPattern.Length);
                    dashPattern = array;
                }
                for (int i = 0; i < dashPattern.Length; i += 2)
                {
                    double num5 = dashPattern[i];
                    // Dashes of about 1e-6 or less become 0.1 and negative gaps become 0, before
                    // both are scaled by the idInitialized argument.
                    if (num5 <= 9.999999974752427E-07)
                    {
                        num5 = 0.10000000149011612;
                    }
                    double num6 = dashPattern[i + 1];
                    if (num6 < 0.0)
                    {
                        num6 = 0.0;
                    }
                    sedStack.JoinActivator(num5 * idInitialized, num6 * idInitialized);
                }
                sedStack.AttachActivator(containerToken.DashPhase * idInitialized);
                this.reasonSet.EditAddin();
                this.reasonSet.DeleteConfig = containerToken.LineJoin;
                this.reasonSet.ExitIcon = containerToken.LineCap;
                this.reasonSet.ReduceForm = (float)containerToken.MiterLimit;
                this.reasonSet.UpdateVector = (float)num4;
                // The dash pass writes into a fresh layout, whose output is then stroked by the
                // shared one.
                CommandLayout commandLayout = new CommandLayout();
                commandLayout.BatchBuildAssembly(previousFont, sedStack);
                this.idInitialized.BatchBuildAssembly(commandLayout, this.reasonSet);
                EnableEditor(this.idInitialized, reasonSet);
            }
            // The 2.5 result needs queryMap false and a raw width under 0.1 whose product with the
            // factor stayed between 0.3 and 0.75. E.g. width 0.08 at factor 5 gives 0.4 and
            // returns 2.5. Width 0.08 at factor 2 gives 0.16, is widened above and returns 1.0.
            if (containerToken.LineWidth < 0.1 && num4 * num < 0.75 && !queryMap)
            {
                return 2.5;
            }
            return 1.0;
        }
    }
}
