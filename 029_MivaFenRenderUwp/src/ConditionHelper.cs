/*
 * Turns path outlines into cell coverage on a ViewDictionary, then reads that coverage back as
 * alpha values one scanline at a time. Commands enter through BatchBuildForm, or through
 * ExitBookmark after a matrix transform. LoadActivity turns coordinates into fixed point with 8
 * fractional bits and sends each command to close, move or line handling. When a clip box is set,
 * every vertex gets a region code, and RebuildProject cuts any segment that crosses the box.
 * CloseDatabase must run before InsertBookmark. DetachDeployment builds a stroke outline, dashed
 * or not, and rasterizes it through the same path.
 */
namespace MivaFen.Render.Uwp
{
	using System;

	using MivaFen.Rendering.Core;
	using MivaFen.Graphics;

    internal class ConditionHelper
	{
		/// <summary>
		/// Starts with winding fill, no clip and status Initial, so the first move goes straight to
		/// the surface. The stroker lineCoverXor is built over the same two rasterizer objects that
		/// UnregisterConnection resets.
		/// </summary>
		internal ConditionHelper(ViewDictionary surface)
		{
			fillMode = PdfFillMode.Winding;
			moveToX = moveToY = 0;
			m_status = LineStatus.Initial;
			m_hasClip = false;
			m_clipBox2i = new BoundingBox();

			this.rootNames = surface;
			
			hqRasterizer = new ConfigLayout();
			m_rasterizer2 = new PaneDictionary();
			lineCoverXor = new ComponentOptions(hqRasterizer, m_rasterizer2);

            polygonComponent = new StoreList();
		}

        /// <summary>
        /// Fill rule read by RemoveVector: Alternate folds the coverage into even-odd filling, and
        /// any other value only clamps it.
        /// </summary>
        internal PdfFillMode FindBuilder
        {
            get { return fillMode; }
            set { fillMode = value; }
        }


		/// <summary>
		/// Resets the surface, both rasterizers and the outline state. It also clears the clip flag
		/// but keeps the clip box, so a caller that wants clipping to go on must set the flag
		/// again, as CheckMethod does.
		/// </summary>
		internal void UnregisterConnection()
		{
            rootNames.CheckIcon();
			this.fillMode = PdfFillMode.Winding;
			this.moveToX = this.moveToY = 0;
			this.m_status = LineStatus.Initial;
            m_hasClip = false;
			hqRasterizer.HideBookmark();
			m_rasterizer2.HideBookmark();
		}
		
		
        /// <summary>
        /// The box is stored in the same fixed point as the vertices so that DeployStub compares
        /// like units; for example, a right edge of 100.5 becomes 25728.
        /// </summary>
        internal void ConnectDirectory(double x, double y, double x2, double y2)
        {
            m_clipBox2i.X1 = (int)(x * 256.0);
            m_clipBox2i.Y1 = (int)(y * 256.0);
            m_clipBox2i.X2 = (int)(x2 * 256.0);
            m_clipBox2i.Y2 = (int)(y2 * 256.0);

            m_hasClip = true;
        }
		
        /// <summary>
        /// Close is tested before move and line, so a close is never handled as a vertex. The int
        /// cast truncates: 1.999 becomes 511.
        /// </summary>
        internal void LoadActivity(double xF, double yF, int cmd)
        {
            if (VectorEditor.ConnectDirectory(cmd))
            {
                FormatMemory();
                return;
            }

            if (VectorEditor.ShowWindow(cmd))
            {
                CheckMethod((int)(xF * 256.0), (int)(yF * 256.0));
                return;
            }

            if (VectorEditor.ProcessSelection(cmd))
            {
                ConnectControl((int)(xF * 256.0), (int)(yF * 256.0));
            }
        }

		
        /// <summary>
        /// With clipping on, the point is kept both as the target of the closing edge and as the
        /// start of the next segment. A point outside the box (non-zero flags) is not sent to the
        /// surface and the status stays Initial, so the first inside point that TestProject emits
        /// starts the outline.
        /// </summary>
        internal void CheckMethod(int x, int y)
        {
            if (m_hasClip)
            {
                // The surface flag is checked on every move, and when it is set all state is
                // reset; the fill mode and the clip flag are kept, so later vertices are still
                // clipped.
                if (rootNames.ShowDockingPane)
                {
                    PdfFillMode mode = fillMode;
                    UnregisterConnection();
                    fillMode = mode;
                    m_hasClip = true;
                }

                // An open outline is closed, through the clipper, before the new one begins.
                if (m_status == LineStatus.LineTo)
                {
                    FormatMemory();
                }

                m_prevX = m_clipStartX = x;
                m_prevY = m_clipStartY = y;
                m_status = LineStatus.Initial;
                m_prevFlags = DeployStub(x, y, m_clipBox2i);

                if (m_prevFlags == 0)
                {
                    MoveToDirect(x, y);
                    return;
                }
            }
            else
            {
                MoveToDirect(x, y);
            }
        }

        internal void ConnectControl(int x, int y)
        {
            if (m_hasClip)
            {
                TestProject(x, y);
                return;
            }

            LineToDirect(x, y);
        }

        /// <summary>
        /// Does nothing unless an outline is open. Under clipping, the segment back to the
        /// unclipped start is clipped first. FreeOutline then draws the closing edge to the last
        /// point actually moved to on the surface.
        /// </summary>
        internal void FormatMemory()
        {
            if (m_status != LineStatus.LineTo)
                return;

            if (m_hasClip)
            {
                TestProject(m_clipStartX, m_clipStartY);
            }

            FreeOutline();
        }

        /// <summary>
        /// Maps a cell value to an alpha from 0 to 255. The shift drops 9 fractional bits, so an
        /// area of 131072 gives 256. Under Alternate the value is taken modulo 512 and folded, so
        /// 384 becomes 128 and 512 becomes 0. Aliased mode thresholds at 128. The final clamp turns
        /// 256 into 255.
        /// </summary>
        internal int RemoveVector(int area, bool aliased)
        {
            int cover = area >> 9;
            if (cover < 0)
                cover = -cover;

            if (fillMode == PdfFillMode.Alternate)
            {
                cover &= 511;
                if (cover > 256)
                    cover = 512 - cover;
            }

            if (aliased)
                cover = cover > 127 ? 255 : 0;

            if (cover > 255)
                cover = 255;

            return cover;
        }

        /// <summary>
        /// Closes any open outline and calls the surface's UnregisterConnection. Returns false when
        /// the surface's ProcessSelection is null; otherwise it sets the first row to read from
        /// cancelMap.
        /// </summary>
        internal bool CloseDatabase()
        {
            FormatMemory();
            rootNames.UnregisterConnection();

            if (rootNames.ProcessSelection == null)
                return false;

            m_currentY = rootNames.cancelMap;
            return true;
        }

        /// <summary>
        /// Fills the scanline with the next row that yields at least one span and returns true, or
        /// returns false once m_currentY passes keywordsList. Empty rows are skipped within the
        /// same call.
        /// </summary>
        internal bool InsertBookmark(EmulatorService scanline, bool aliased, double coverScale)
        {
            bool hasLine = true;
            while (hasLine)
            {
                if (m_currentY > rootNames.keywordsList)
                {
                    hasLine = false;
                }
                else
                {
                    scanline.RemoveSymbol(m_currentY);
                    ComponentLayout cell = rootNames.ConnectDirectory((uint)m_currentY);
                    int cover = 0;

                    // Cells that share an x are merged by summing area and cover. The merged cell
                    // takes its alpha from (cover<<9)-area, and the gap up to the next cell's x
                    // gets the full cover as one solid span. For example, a cell at 10 followed by
                    // one at 15 gives a pixel at 10 and a span of 4 pixels from 11.
                    while (cell != null)
                    {
                        int x = cell.timer;
                        int area = cell.captionEnabled;
                        // cover is never reset inside a row: it keeps the running total of every
                        // cell to the left.
                        cover += cell.valuesMap;

                        while ((cell = cell.containerID) != null)
                        {
                            if (cell.timer != x)
                                break;

                            area += cell.captionEnabled;
                            cover += cell.valuesMap;
                        }

                        int alpha;
                        if (area != 0)
                        {
                            alpha = RemoveVector(((int)(cover * coverScale) << 9) - area, aliased);
                            if (alpha != 0)
                                scanline.SaveConnection(x, alpha);
                            // The partial pixel has been written, so the solid span starts one
                            // pixel to its right.
                            x++;
                        }

                        if (cell != null && cell.timer > x)
                        {
                            alpha = RemoveVector((int)(cover * coverScale) << 9, aliased);
                            if (alpha != 0)
                                scanline.ProcessSelection(x, cell.timer - x, alpha);
                        }
                    }

                    // A row with any span ends the search, and m_currentY is left on that row for
                    // the code below.
                    if (scanline.AttachNode() != 0)
                        break;

                    m_currentY++;
                }
            }

            if (hasLine)
            {
                // Writes the row number to the scanline and moves on, so the next call starts at
                // the following row.
                scanline.SelectSymbol(m_currentY);
                m_currentY++;
            }

            return hasLine;
        }

        /// <summary>
        /// Rewinds the path at pathId and feeds each command to LoadActivity untransformed until a
        /// command that VectorEditor.RemoveSymbol accepts.
        /// </summary>
        internal void BatchBuildForm(ReferenceInfo path, int pathId = 0)
        {
            double x = 0.0;
            double y = 0.0;
            path.QuoteIcon(pathId);

            int cmd;
            while (!VectorEditor.RemoveSymbol(cmd = path.ShowDockingPane(ref x, ref y)))
            {
                LoadActivity(x, y, cmd);
            }
        }

        /// <summary>
        /// The same loop as BatchBuildForm, but always from path 0 and with each point passed
        /// through the matrix first.
        /// </summary>
        internal void ExitBookmark(StoreList source, PdfMatrix matrix)
        {
            double x = 0.0;
            double y = 0.0;
            source.QuoteIcon(0);

            int cmd;
            while (!VectorEditor.RemoveSymbol(cmd = source.ShowDockingPane(ref x, ref y)))
            {
                matrix.TransformPoint(ref x, ref y);
                LoadActivity(x, y, cmd);
            }
        }

        /// <summary>
        /// Closes an open outline before the move. The point is recorded so FreeOutline can later
        /// draw the closing edge back to it.
        /// </summary>
        private void MoveToDirect(int x, int y)
        {
            if (m_status == LineStatus.LineTo)
                FreeOutline();

            rootNames.OpenResource(x, y);
            moveToX = x;
            moveToY = y;
            m_status = LineStatus.LineTo;
        }

        /// <summary>
        /// Ignored while Initial, since the surface has no start point yet. After Closed, a line
        /// sets the status back to LineTo.
        /// </summary>
        private void LineToDirect(int x, int y)
        {
            if (m_status != LineStatus.Initial)
            {
                rootNames.FindBuilder(x, y);
                m_status = LineStatus.LineTo;
            }
        }

        internal void FreeOutline()
        {
            if (m_status == LineStatus.LineTo)
            {
                rootNames.FindBuilder(moveToX, moveToY);
                m_status = LineStatus.Closed;
            }
        }

        /// <summary>
        /// Clips the segment from the previous vertex to (x,y). Equal flags of 0 mean both ends are
        /// inside, so the point is passed on. Equal non-zero flags mean both ends lie in the same
        /// outside region, so nothing is emitted. Otherwise the up to four points from
        /// RebuildProject are emitted in order, the first as a move if no outline has started.
        /// </summary>
        internal void TestProject(int x, int y)
        {
            int flags = DeployStub(x, y, m_clipBox2i);

            if (m_prevFlags == flags)
            {
                if (flags == 0)
                {
                    if (m_status == LineStatus.Initial)
                        MoveToDirect(x, y);
                    else
                        LineToDirect(x, y);
                }
            }
            else
            {
                int[] xs = new int[4];
                int[] ys = new int[4];
                int count = RebuildProject(m_prevX, m_prevY, x, y, m_clipBox2i, xs, ys);
                int index = 0;

                while (count-- > 0)
                {
                    if (m_status == LineStatus.Initial)
                        MoveToDirect(xs[index], ys[index]);
                    else
                        LineToDirect(xs[index], ys[index]);
                    index++;
                }
            }

            m_prevFlags = flags;
            m_prevX = x;
            m_prevY = y;
        }

        /// <summary>
        /// Bit 0 is right, bit 1 top, bit 2 left and bit 3 bottom; a point on the border counts as
        /// inside. A point left of and below the box gives 4|8 = 12.
        /// </summary>
        internal int DeployStub(int x, int y, BoundingBox clipBox)
        {
            int left = x < clipBox.X1 ? 1 : 0;
            int bottom = y < clipBox.Y1 ? 1 : 0;
            int right = x > clipBox.X2 ? 1 : 0;
            int top = y > clipBox.Y2 ? 1 : 0;

            return right | top << 1 | left << 2 | bottom << 3;
        }

        /// <summary>
        /// Clips the segment parametrically: t runs from 0 at the start to 1 at the end. tIn marks
        /// where the segment enters each axis slab and tOut where it leaves. A zero delta becomes
        /// ±1e-30, so the division gives a huge t and not a division by zero. The points are
        /// written to xs and ys, and their count is returned.
        /// </summary>
        internal int RebuildProject(int x1, int y1, int x2, int y2, BoundingBox clipBox, int[] xs, int[] ys)
        {
            int index = 0;
            double deltaX = x2 - x1;
            double deltaY = y2 - y1;
            int count = 0;

            if (deltaX == 0.0)
                deltaX = x1 > clipBox.X1 ? -1e-30f : 1e-30f;

            float xIn, xOut;
            if (deltaX > 0.0)
            {
                xIn = clipBox.X1;
                xOut = clipBox.X2;
            }
            else
            {
                xIn = clipBox.X2;
                xOut = clipBox.X1;
            }

            double tInX = (xIn - x1) / deltaX;

            if (deltaY == 0.0)
                deltaY = y1 > clipBox.Y1 ? -1e-30f : 1e-30f;

            double yIn, yOut;
            if (deltaY > 0.0)
            {
                yIn = clipBox.Y1;
                yOut = clipBox.Y2;
            }
            else
            {
                yIn = clipBox.Y2;
                yOut = clipBox.Y1;
            }

            double tInY = (yIn - y1) / deltaY;

            double tIn1, tIn2;
            if (tInX < tInY)
            {
                tIn1 = tInX;
                tIn2 = tInY;
            }
            else
            {
                tIn1 = tInY;
                tIn2 = tInX;
            }

            // If even the first slab is entered after t=1, the segment adds no points.
            if (tIn1 <= 1.0)
            {
                // The segment enters the first slab inside its length, so the box corner (xIn,
                // yIn) is emitted, and the outline runs along the box border while outside it.
                if (0.0 < tIn1)
                {
                    xs[index] = (int)xIn;
                    ys[index] = (int)yIn;
                    index++;
                    count++;
                }

                if (tIn2 <= 1.0)
                {
                    double tOutX = (xOut - x1) / deltaX;
                    double tOutY = (yOut - y1) / deltaY;
                    double tOut1 = tOutX < tOutY ? tOutX : tOutY;

                    if (tIn2 > 0.0 || tOut1 > 0.0)
                    {
                        // The segment really crosses the box. The entry point is emitted if it
                        // lies past t=0, then the exit point, or the end point itself when the
                        // exit lies beyond t=1. The +0.5 rounds to nearest.
                        if (tIn2 <= tOut1)
                        {
                            if (tIn2 > 0.0)
                            {
                                if (tInX > tInY)
                                {
                                    xs[index] = (int)(xIn + 0.5);
                                    ys[index] = (int)(y1 + deltaY * tInX + 0.5);
                                }
                                else
                                {
                                    xs[index] = (int)(x1 + deltaX * tInY + 0.5);
                                    ys[index] = (int)(yIn + 0.5);
                                }
                                index++;
                                count++;
                            }

                            if (tOut1 < 1.0)
                            {
                                if (tOutX < tOutY)
                                {
                                    xs[index] = (int)(xOut + 0.5);
                                    ys[index] = (int)(y1 + deltaY * tOutX + 0.5);
                                }
                                else
                                {
                                    xs[index] = (int)(x1 + deltaX * tOutY + 0.5);
                                    ys[index] = (int)(yOut + 0.5);
                                }
                            }
                            else
                            {
                                xs[index] = x2;
                                ys[index] = y2;
                            }
                            index++;
                            count++;
                        }
                        else
                        {
                            // The slabs are not both crossed at once, so the segment passes
                            // outside a corner and that corner is emitted.
                            if (tInX > tInY)
                            {
                                xs[index] = (int)(xIn + 0.5);
                                ys[index] = (int)(yOut + 0.5);
                            }
                            else
                            {
                                xs[index] = (int)(xOut + 0.5);
                                ys[index] = (int)(yIn + 0.5);
                            }
                            index++;
                            count++;
                        }
                    }
                }
            }

            return count;
        }

		/// <summary>
		/// Builds the stroke outline through lineCoverXor and polygonComponent, then rasterizes it
		/// with ExitBookmark. A width that would fall under 0.30 device units after the matrix
		/// scale is set to one device unit: width 0.1 at scale 2 gives 0.2, so the width becomes
		/// 0.5.
		/// </summary>
		internal double DetachDeployment(ReferenceInfo path,
            MivaFen.Rendering.Core.StrokeContext strokeProperties, 
            PdfMatrix matrix, 
            double dashScale = 1.0, 
            bool smooth = false, 
            bool adjustLineWidth = false)
        {
            double absScale = MethodService.DisableNode(matrix);

            double minDeviceWidth = 0.30;
            double deviceWidth = strokeProperties.LineWidth;

            if (deviceWidth * absScale < minDeviceWidth)
            {
                deviceWidth = (1.0 / absScale);
            }

            // With adjustLineWidth set, any width of at least 1 is cut to 70%.
            if (deviceWidth >= 1.0 && adjustLineWidth)
                deviceWidth *= 0.7;


            if (strokeProperties.DashPattern == null || strokeProperties.DashPattern.Length == 0)
            {
                lineCoverXor.SelectControl();
                lineCoverXor.ReduceSelection = strokeProperties.LineJoin;
                lineCoverXor.CleanAssembly = strokeProperties.LineCap;
                lineCoverXor.RebuildProject = (float)(strokeProperties.MiterLimit);
                lineCoverXor.DeployStub = (float)deviceWidth;

                this.polygonComponent.SaveConnection(path, lineCoverXor);
                this.ExitBookmark(polygonComponent, matrix);
            }
            else
            {
                var dashConv = new LineType();

                double[] dasharray = strokeProperties.DashPattern;

                // An odd-length dash array is repeated once so it splits into dash/gap pairs:
                // [2,1,4] becomes [2,1,4,2,1,4].
                if (dasharray.Length % 2 == 1)
                {
                    var temp = new double[dasharray.Length * 2];
                    Array.Copy(dasharray, 0, temp, 0, dasharray.Length);
                    Array.Copy(dasharray, 0, temp, dasharray.Length, dasharray.Length);
                    dasharray = temp;
                }

                for (int i = 0; i < dasharray.Length; i += 2)
                {
                    double lineLength = dasharray[i];
                    // Near-zero dashes are given length 0.1, and negative gaps become 0.
                    if (lineLength <= 9.999999974752427E-07)
                        lineLength = 0.10000000149011612;

                    double gapLength = dasharray[i + 1];

                    if (gapLength < 0)
                        gapLength = 0;

                    dashConv.FreeReference(lineLength * dashScale, gapLength * dashScale);
                }


                dashConv.DetachProcess(strokeProperties.DashPhase * dashScale);


                lineCoverXor.SelectControl();
                lineCoverXor.ReduceSelection = strokeProperties.LineJoin;
                lineCoverXor.CleanAssembly = strokeProperties.LineCap;
                lineCoverXor.RebuildProject = (float)(strokeProperties.MiterLimit);
                lineCoverXor.DeployStub = (float)deviceWidth;

                var dashSource = new StoreList();
                dashSource.SaveConnection(path, dashConv);
                this.polygonComponent.SaveConnection(dashSource, lineCoverXor);

                this.ExitBookmark(polygonComponent, matrix);
            }

            // Returns 2.5 only when LineWidth is under 0.1, the final width is under 0.75 device
            // units and adjustLineWidth is off. For example, 0.05 at scale 10 gives 0.5. A width
            // raised by the minimum above always reaches 1 device unit, so it gets 1.0.
            if (strokeProperties.LineWidth < 0.1 && ((deviceWidth * absScale) < 0.75) && adjustLineWidth == false)
                return 2.5;

            return 1.0;
        }

		private enum AntiAliasing {
			Scale = 256,
			Mask = 255,
			Scale2 = 512,
			Mask2 = 511,
		};


		private enum LineStatus {
			Initial = 0,
			LineTo = 1,
			Closed = 2,
		};


		private const int StatusInitial = 0;
		private const int StatusLineTo = 1;
		private const int StatusClosed = 2;

		PdfFillMode fillMode;
		/// <summary>
		/// The last point moved to on the surface, which FreeOutline closes back to.
		/// </summary>
		int moveToX, moveToY;
		/// <summary>
		/// First vertex of the current subpath, unclipped; FormatMemory clips the closing segment
		/// back to it.
		/// </summary>
		int m_clipStartX, m_clipStartY;
		/// <summary>
		/// The previous vertex and its region code, where TestProject starts the next segment.
		/// </summary>
		int m_prevX, m_prevY;
		int m_prevFlags;
		LineStatus m_status;
        BoundingBox m_clipBox2i;
		bool m_hasClip;
		/// <summary>
		/// The next row that InsertBookmark examines.
		/// </summary>
		int m_currentY;
		ConfigLayout hqRasterizer;
		PaneDictionary m_rasterizer2;
		ComponentOptions lineCoverXor;
		StoreList polygonComponent;
        internal ViewDictionary rootNames;
	}
}
