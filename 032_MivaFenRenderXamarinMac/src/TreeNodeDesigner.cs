/*
 * Turns vector paths into scanline coverage from 0 to 255. Points are scaled by 256 into integer
 * subpixel units and, once a clip box is set with LoadTextFile, clipped by outcode tests and a
 * Liang-Barsky style routine before reaching the PageStack as AddFunction and SaveToolbox calls.
 * DisconnectProcess and DisableStub then sweep the PageStack row by row, turning accumulated area
 * and cover into alpha spans in a TreeNodeSite. GenerateLine strokes a path by chaining
 * MethodProvider stages, with a DeviceTable for dashes, into the same pipeline.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    using MivaFen.Graphics;
    using MivaFen.Rendering.Core;

    internal class TreeNodeDesigner
    {
        /// <summary>
        /// Contour state: query means no contour is open, searchStart means one is open, promptSave
        /// means it has been closed back to its start.
        /// </summary>
        private enum StatusHelper
        {
            query = 0,
            searchStart,
            promptSave
        };
        private enum ResourceResolver
        {
            maskToCoverageScale = 256,
            coverageMask = 255,
            lineOverflow = 512,
            lineUnderflow = 511
        }
        private const int modeDepth = 0;
        private const int modeSort = 1;
        private const int modeFind = 2;
        private SolutionCollection popup;
        private PackageDictionary menuCollection;
        private ServerInfo menuView;
        private MethodProvider menuItem;
        /// <summary>
        /// Fill rule; Alternate folds coverage in LoadStub, any other value only clamps it.
        /// </summary>
        private PdfFillMode variableAttribs;
        /// <summary>
        /// searchView and filteredIndex hold the emitted start of the open contour, which
        /// ConnectConnection draws back to.
        /// </summary>
        private int searchView;
        /// <summary>
        /// Row currently being swept by DisableStub.
        /// </summary>
        private int transformCount;
        /// <summary>
        /// solutionVariable and multipleAction hold the unclipped contour start, used by EditAspect
        /// to clip the closing segment.
        /// </summary>
        private int solutionVariable;
        private int nextViews;
        private int filteredIndex;
        /// <summary>
        /// Outcode of the previous point, compared with the next one in SearchDialog.
        /// </summary>
        private int menuPanel;
        private int multipleAction;
        private StatusHelper filterScript;
        /// <summary>
        /// Clip box in the same 1/256 units as the points.
        /// </summary>
        private BoundingBox searchContext;
        /// <summary>
        /// True once a clip box is set; selects the clipped path in CleanXmlFile, DeleteRegistry
        /// and EditAspect.
        /// </summary>
        private bool windowVariable;
        /// <summary>
        /// logIndex and nextViews hold the previous point, the start of the next segment to clip.
        /// </summary>
        private int logIndex;
        internal PageStack panel;

        internal TreeNodeDesigner(PageStack panel)
        {
            this.variableAttribs = PdfFillMode.Winding;
            this.searchView = 0;
            this.filteredIndex = 0;
            this.filterScript = StatusHelper.query;
            this.windowVariable = false;
            this.searchContext = new BoundingBox();
            this.panel = panel;
            this.popup = new SolutionCollection();
            this.menuCollection = new PackageDictionary();
            this.menuView = new ServerInfo(this.popup, this.menuCollection);
            this.menuItem = new MethodProvider();
        }

        internal void AddFunction(PdfFillMode attribs)
        {
            this.variableAttribs = attribs;
        }

        /// <summary>
        /// Full reset: clears the PageStack and both helper collections, restores the Winding rule
        /// and turns clipping off.
        /// </summary>
        internal void SaveToolbox()
        {
            this.panel.DisableActivator();
            this.variableAttribs = PdfFillMode.Winding;
            this.searchView = 0;
            this.filteredIndex = 0;
            this.filterScript = StatusHelper.query;
            this.windowVariable = false;
            this.filterScript = StatusHelper.query;
            this.popup.ReduceResource();
            this.menuCollection.ReduceResource();
        }

        /// <summary>
        /// Stores the box in subpixel units; for example x1 = 10.5 becomes 2688.
        /// </summary>
        internal void LoadTextFile(double x1, double y1, double x2, double y2)
        {
            this.searchContext.X1 = (int)(x1 * 256d);
            this.searchContext.Y1 = (int)(y1 * 256d);
            this.searchContext.X2 = (int)(x2 * 256d);
            this.searchContext.Y2 = (int)(y2 * 256d);
            this.windowVariable = true;
        }

        /// <summary>
        /// Dispatches one path command: LoadTextFile commands close the contour, FreeStub ones
        /// start one, BuildProject ones add a line; each point is scaled by 256 and truncated
        /// toward zero.
        /// </summary>
        internal void ProcessOutline(double idLength, double windowID, int messageLength)
        {
            if (FunctionSettings.LoadTextFile(messageLength))
            {
                this.EditAspect();
            }
            else if (FunctionSettings.FreeStub(messageLength))
            {
                this.CleanXmlFile((int)(idLength * 256d), (int)(windowID * 256d));
            }
            else if (FunctionSettings.BuildProject(messageLength))
            {
                this.DeleteRegistry((int)(idLength * 256d), (int)(windowID * 256d));
            }
        }

        /// <summary>
        /// Starts a contour. Without clipping the point is emitted at once. With clipping, any open
        /// contour is closed first, the point becomes both the contour start and the previous
        /// point, and it is emitted only when it lies inside the box; otherwise SearchDialog emits
        /// the entry point later.
        /// </summary>
        internal void CleanXmlFile(int x, int y)
        {
            if (this.windowVariable)
            {
                if (this.panel.ShowFile)
                {
                    this.SaveToolbox();
                }
                if (this.filterScript == StatusHelper.searchStart)
                {
                    this.EditAspect();
                }
                this.logIndex = this.solutionVariable = x;
                this.nextViews = this.multipleAction = y;
                this.filterScript = StatusHelper.query;
                this.menuPanel = this.QuoteImage(x, y, this.searchContext);
                if (this.menuPanel == 0)
                {
                    this.SearchPlugin(x, y);
                }
            }
            else
            {
                this.SearchPlugin(x, y);
            }
        }

        internal void DeleteRegistry(int x, int y)
        {
            if (this.windowVariable)
            {
                this.SearchDialog(x, y);
            }
            else
            {
                this.FormatMenuItem(x, y);
            }
        }

        /// <summary>
        /// Closes an open contour: with clipping, the segment back to the unclipped start is
        /// clipped first, then ConnectConnection draws to the emitted start.
        /// </summary>
        internal void EditAspect()
        {
            if (this.filterScript != StatusHelper.searchStart)
            {
                return;
            }
            if (this.windowVariable)
            {
                this.SearchDialog(this.solutionVariable, this.multipleAction);
            }
            this.ConnectConnection();
        }

        /// <summary>
        /// Maps accumulated area to alpha. The value is divided by 512, made positive and, under
        /// Alternate, folded over a period of 512 so double coverage cancels. Example: 131072 gives
        /// 256, clamped to 255 under Winding, while 262144 gives 512, which Alternate folds to 0.
        /// When the flag is true, alpha becomes 0 up to 127 and 255 above.
        /// </summary>
        internal int LoadStub(int windowID, bool messageLength)
        {
            int num = windowID >> 9;
            if (num < 0)
            {
                num = -num;
            }
            if (this.variableAttribs == PdfFillMode.Alternate)
            {
                num &= 511;
                if (num > 256)
                {
                    num = 512 - num;
                }
            }
            if (messageLength)
            {
                num = ((num <= 127) ? 0 : 255);
            }
            if (num > 255)
            {
                num = 255;
            }
            return num;
        }

        /// <summary>
        /// Closes the last contour and finalizes the PageStack; returns false when
        /// panel.SearchRegistry is null, otherwise starts the sweep at panel.variableInitialized.
        /// </summary>
        internal bool DisconnectProcess()
        {
            this.EditAspect();
            this.panel.LoadTextFile();
            if (this.panel.SearchRegistry == null)
            {
                return false;
            }
            this.transformCount = this.panel.variableInitialized;
            return true;
        }

        /// <summary>
        /// Fills popup with the next row that has spans and returns true; returns false once the
        /// sweep passes panel.pathID. Rows without spans are skipped.
        /// </summary>
        internal bool DisableStub(TreeNodeSite popup, bool needsAA)
        {
            bool result = true;
            while (result)
            {
                if (this.transformCount > this.panel.pathID)
                {
                    result = false;
                }
                else
                {
                    popup.FreeStub(this.transformCount);
                    DialogSettings layerCadNodeList = this.panel.ProcessOutline((uint)this.transformCount);
                    int num = 0;
                    // Consecutive entries with the same x are merged: their areas are summed and
                    // their cover is added to the running total num.
                    while (layerCadNodeList != null)
                    {
                        int num2 = layerCadNodeList.idLength;
                        int messageLength = layerCadNodeList.firstUserData;
                        num += layerCadNodeList.messageLength;
                        while ((layerCadNodeList = layerCadNodeList.idInstance) != null && layerCadNodeList.idLength == num2)
                        {
                            messageLength += layerCadNodeList.firstUserData;
                            num += layerCadNodeList.messageLength;
                        }
                        // A partly covered column takes its alpha from the cover so far minus its
                        // area; the following run then starts one column to the right.
                        if (messageLength != 0)
                        {
                            int num3 = this.LoadStub((num << 9) - messageLength, needsAA);
                            if (num3 != 0)
                            {
                                popup.BuildProject(num2, num3);
                            }
                            num2++;
                        }
                        // Up to the next entry's x the coverage equals the running cover, so it is
                        // written as one run.
                        if (layerCadNodeList != null && layerCadNodeList.idLength > num2)
                        {
                            int num3 = this.LoadStub(num << 9, needsAA);
                            if (num3 != 0)
                            {
                                popup.SearchRegistry(num2, layerCadNodeList.idLength - num2, num3);
                            }
                        }
                    }
                    if (popup.SaveFile() != 0)
                    {
                        break;
                    }
                    this.transformCount++;
                }
            }
            // CheckDevice sets the row's y and applies any NodeStack to it before the sweep moves
            // on.
            if (result)
            {
                popup.CheckDevice(this.transformCount);
                this.transformCount++;
            }
            return result;
        }

        /// <summary>
        /// Rasterizes a path unchanged: rewinds it with style and feeds each command until
        /// CheckDevice reports the end.
        /// </summary>
        internal void FreePlugin(MethodProvider path, int style = 0)
        {
            double x = 0.0;
            double y = 0.0;
            path.ReplaceTemplate(style);
            int num;
            while (!FunctionSettings.CheckDevice(num = path.FormatLine(ref x, ref y)))
            {
                this.ProcessOutline(x, y, num);
            }
        }

        internal void FreePlugin(DeviceManager path, int style = 0)
        {
            double x = 0.0;
            double y = 0.0;
            path.ReplaceTemplate(style);
            int num;
            while (!FunctionSettings.CheckDevice(num = path.FormatLine(ref x, ref y)))
            {
                this.ProcessOutline(x, y, num);
            }
        }

        /// <summary>
        /// Like FreePlugin, but each point is mapped through matrix first.
        /// </summary>
        internal void ReduceAspect(MethodProvider path, PdfMatrix matrix, int style = 0)
        {
            double x = 0.0;
            double y = 0.0;
            path.ReplaceTemplate(style);
            int num;
            while (!FunctionSettings.CheckDevice(num = path.FormatLine(ref x, ref y)))
            {
                matrix.TransformPoint(ref x, ref y);
                this.ProcessOutline(x, y, num);
            }
        }

        /// <summary>
        /// Emits a move: closes the open contour, if any, and records the point as the new contour
        /// start.
        /// </summary>
        private void SearchPlugin(int x, int y)
        {
            if (this.filterScript == StatusHelper.searchStart)
            {
                this.ConnectConnection();
            }
            this.panel.AddFunction(x, y);
            this.searchView = x;
            this.filteredIndex = y;
            this.filterScript = StatusHelper.searchStart;
        }

        /// <summary>
        /// Emits a line only after a contour was started; a line after a close reopens the contour.
        /// </summary>
        private void FormatMenuItem(int x, int y)
        {
            if (this.filterScript != StatusHelper.query)
            {
                this.panel.SaveToolbox(x, y);
                this.filterScript = StatusHelper.searchStart;
            }
        }

        /// <summary>
        /// Draws back to the contour start once; a second call does nothing because the state is
        /// then promptSave.
        /// </summary>
        internal void ConnectConnection()
        {
            if (this.filterScript == StatusHelper.searchStart)
            {
                this.panel.SaveToolbox(this.searchView, this.filteredIndex);
                this.filterScript = StatusHelper.promptSave;
            }
        }

        /// <summary>
        /// Clipped line to (x, y). Equal outcodes mean both ends are inside or share an outside
        /// region, so the segment is emitted directly or dropped. Differing outcodes go through
        /// DisconnectResource, whose points are emitted in order, the first as a move when no
        /// contour is open.
        /// </summary>
        internal void SearchDialog(int x, int y)
        {
            int num = this.QuoteImage(x, y, this.searchContext);
            if (this.menuPanel == num)
            {
                if (num == 0)
                {
                    if (this.filterScript == StatusHelper.query)
                    {
                        this.SearchPlugin(x, y);
                    }
                    else
                    {
                        this.FormatMenuItem(x, y);
                    }
                }
            }
            else
            {
                int[] array = new int[4];
                int[] array2 = new int[4];
                int num2 = this.DisconnectResource(this.logIndex, this.nextViews, x, y, this.searchContext, array, array2);
                int num3 = 0;
                while (num2-- > 0)
                {
                    if (this.filterScript == StatusHelper.query)
                    {
                        this.SearchPlugin(array[num3], array2[num3]);
                    }
                    else
                    {
                        this.FormatMenuItem(array[num3], array2[num3]);
                    }
                    num3++;
                }
            }
            this.menuPanel = num;
            this.logIndex = x;
            this.nextViews = y;
        }

        /// <summary>
        /// Outcode: bit 0 past X2, bit 1 past Y2, bit 2 before X1, bit 3 before Y1; 0 means inside
        /// or on the border. Example: x &lt; X1 and y &gt; Y2 give 4 | 2 = 6.
        /// </summary>
        internal int QuoteImage(int x, int y, BoundingBox bounds)
        {
            int num = (x < bounds.X1) ? 1 : 0;
            int num2 = (y < bounds.Y1) ? 1 : 0;
            int num3 = (x > bounds.X2) ? 1 : 0;
            int num4 = (y > bounds.Y2) ? 1 : 0;
            return num3 | (num4 << 1) | (num << 2) | (num2 << 3);
        }

        /// <summary>
        /// Clips (x1, y1)-(x2, y2) against bounds, writes up to four points into vpx/vpy and
        /// returns their count. Entry and exit t values are found on each axis; besides the visible
        /// part's start and end, box corners are emitted where the segment passes round the box, so
        /// a clipped contour keeps following the border. Example: box 0..100, segment (-50,
        /// 50)-(50, 50) yields (0, 50) and (50, 50).
        /// </summary>
        internal int DisconnectResource(int x1, int y1, int x2, int y2, BoundingBox bounds, int[] vpx, int[] vpy)
        {
            int num = 0;
            double num2 = x2 - x1;
            double num3 = y2 - y1;
            int num4 = 0;
            // A zero delta becomes a tiny one whose sign depends on x1 against X1, so the
            // divisions below give huge t values instead of dividing by zero.
            if (num2 == 0.0)
            {
                num2 = ((x1 <= bounds.X1) ? 1E-30f : (-1E-30f));
            }
            float num5;
            float num6;
            if (num2 > 0.0)
            {
                num5 = bounds.X1;
                num6 = bounds.X2;
            }
            else
            {
                num5 = bounds.X2;
                num6 = bounds.X1;
            }
            double num7 = (num5 - x1) / num2;
            if (num3 == 0.0)
            {
                num3 = ((y1 <= bounds.Y1) ? 1E-30f : (-1E-30f));
            }
            double num8;
            double num9;
            if (num3 > 0.0)
            {
                num8 = bounds.Y1;
                num9 = bounds.Y2;
            }
            else
            {
                num8 = bounds.Y2;
                num9 = bounds.Y1;
            }
            double num10 = (num8 - y1) / num3;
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
            // When the smaller entry t lies in (0, 1], the entry corner of the box is emitted.
            if (num11 <= 1.0)
            {
                if (0.0 < num11)
                {
                    vpx[num] = (int)num5;
                    vpy[num] = (int)num8;
                    num++;
                    num4++;
                }
                if (num12 <= 1.0)
                {
                    double num13 = (num6 - x1) / num2;
                    double num14 = (num9 - y1) / num3;
                    double num15 = (num13 < num14) ? num13 : num14;
                    if (num12 > 0.0 || num15 > 0.0)
                    {
                        // The segment really crosses the box: the entry point is emitted unless it
                        // starts inside, then the exit point or the segment's own end.
                        if (num12 <= num15)
                        {
                            if (num12 > 0.0)
                            {
                                if (num7 > num10)
                                {
                                    // Adding 0.5 before the cast rounds non-negative values to the
                                    // nearest integer.
                                    vpx[num] = (int)((double)num5 + 0.5);
                                    vpy[num] = (int)((double)y1 + num3 * num7 + 0.5);
                                }
                                else
                                {
                                    vpx[num] = (int)((double)x1 + num2 * num10 + 0.5);
                                    vpy[num] = (int)((double)num8 + 0.5);
                                }
                                num++;
                                num4++;
                            }
                            if (num15 < 1.0)
                            {
                                if (num13 < num14)
                                {
                                    vpx[num] = (int)((double)num6 + 0.5);
                                    vpy[num] = (int)((double)y1 + num3 * num13 + 0.5);
                                }
                                else
                                {
                                    vpx[num] = (int)((double)x1 + num2 * num14 + 0.5);
                                    vpy[num] = (int)((double)num9 + 0.5);
                                }
                            }
                            else
                            {
                                vpx[num] = x2;
                                vpy[num] = y2;
                            }
                            num++;
                            num4++;
                        }
                        else
                        {
                            // Entry comes after exit, so the segment passes outside a corner, and
                            // that corner is emitted instead.
                            if (num7 > num10)
                            {
                                vpx[num] = (int)((double)num5 + 0.5);
                                vpy[num] = (int)((double)num9 + 0.5);
                            }
                            else
                            {
                                vpx[num] = (int)((double)num6 + 0.5);
                                vpy[num] = (int)((double)num8 + 0.5);
                            }
                            num++;
                            num4++;
                        }
                    }
                }
            }
            return num4;
        }

        /// <summary>
        /// Strokes path with the stroke settings under cm. A width below 0.3 after scaling by the
        /// factor from DatabaseList.GenerateContext is raised to 1 / factor, and with preferAA a
        /// width of 1 or more is narrowed by 0.7. Without a dash pattern the chain is path, stroke
        /// outline, rasterizer; with one, a DeviceTable stage comes first.
        /// </summary>
        internal void GenerateLine(DeviceManager path, StrokeContext stroke, PdfMatrix cm, double flatness = 1.0, bool forceAA = false, bool preferAA = false)
        {
            double num = DatabaseList.GenerateContext(cm);
            double num3 = stroke.LineWidth;
            if (num3 * num < 0.3)
            {
                num3 = 1.0 / num;
            }
            if (num3 >= 1.0 & preferAA)
            {
                num3 *= 0.7;
            }
            if (stroke.DashPattern == null || stroke.DashPattern.Length == 0)
            {
                this.menuView.FreeDevice();
                this.menuView.HideStream = stroke.LineJoin;
                this.menuView.HideAspect = stroke.LineCap;
                this.menuView.DisconnectResource = (float)stroke.MiterLimit;
                this.menuView.QuoteImage = (float)num3;
                this.menuItem.ShowFile(path, this.menuView);
                this.ReduceAspect(this.menuItem, cm);
            }
            else
            {
                DeviceTable strokeGenerator = new DeviceTable();
                double[] array = stroke.DashPattern;
                // An odd-length pattern is repeated once, so {2, 1, 3} becomes {2, 1, 3, 2, 1, 3}
                // and every ink has a gap partner.
                if (array.Length % 2 == 1)
                {
                    double[] array2 = new double[array.Length * 2];
                    System.Array.Copy(array, 0, array2, 0, array.Length);
                    System.Array.Copy(array, 0, array2, array.Length, array.Length);
                    array = array2;
                }
                for (int i = 0; i < array.Length; i += 2)
                {
                    double num4 = array[i];
                    // Near-zero dashes become 0.1 and negative gaps 0; lengths and phase are
                    // multiplied by flatness, and SearchPlugin ignores pairs after the sixteenth.
                    if (num4 <= 1E-06f)
                    {
                        num4 = 0.1f;
                    }
                    double num5 = array[i + 1];
                    if (num5 < 0.0)
                    {
                        num5 = 0.0;
                    }
                    strokeGenerator.SearchPlugin(num4 * flatness, num5 * flatness);
                }
                strokeGenerator.FormatMenuItem(stroke.DashPhase * flatness);
                this.menuView.FreeDevice();
                this.menuView.HideStream = stroke.LineJoin;
                this.menuView.HideAspect = stroke.LineCap;
                this.menuView.DisconnectResource = (float)stroke.MiterLimit;
                this.menuView.QuoteImage = (float)num3;
                // dashedPath splits the path into dashes, and menuItem outlines those through
                // menuView.
                MethodProvider dashedPath = new MethodProvider();
                dashedPath.ShowFile(path, strokeGenerator);
                this.menuItem.ShowFile(dashedPath, this.menuView);
                this.ReduceAspect(this.menuItem, cm);
            }
        }
    }
}
