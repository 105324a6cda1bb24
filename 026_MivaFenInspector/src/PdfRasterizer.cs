/*
 * Turns vector paths into per-row coverage. AddPath and AddVertex decode path commands and scale
 * coordinates to integer fixed point. MoveTo and LineTo can clip against clipBox using region
 * codes and ClipSegment, and then feed the shared CellStore outline. RewindScanLines closes the
 * open subpath, sorts the cells and sets scanY to the first row. Each SweepScanLine call then
 * turns cell areas and covers into alpha through CalculateAlpha and writes one row into a
 * ScanLine. AddStrokedPath first turns pen strokes, dashed or solid, into outline paths through
 * toolboxFactory, then adds them transformed.
 */
using System;

namespace MivaFen.Inspector
{
	internal class PdfRasterizer
	{
		/// <summary>
		/// Both pools are handed to toolboxFactory in the constructor and are cleared again in
		/// Reset.
		/// </summary>
		private PointNodePool pointPool;

		private QueueTable queueTable;

		private ToolboxFactory toolboxFactory;

		/// <summary>
		/// Reused stroke output: each AddStrokedPath call refills it through ReduceDialog and then
		/// reads it back through AddTransformedPath.
		/// </summary>
		private DirectoryAttribute strokedPath;

		/// <summary>
		/// These constants follow the ConditionCollection order, while the status checks below
		/// compare against looked-up values.
		/// </summary>
		private const int InitialState = 0;

		private const int MoveToState = 1;

		private const int LineToState = 2;

		private MenuLoader fillMode = (MenuLoader)PaneManagerContextEditor.SaveLine(51497);

		private int startX = PaneManagerContextEditor.SaveLine(51501);

		private int startY = PaneManagerContextEditor.SaveLine(51505);

		/// <summary>
		/// Start of the current subpath before clipping; ClosePolygon clips a closing segment back
		/// to this point.
		/// </summary>
		private int moveX;

		private int moveY;

		/// <summary>
		/// Last unclipped point given to MoveTo or ClipLineTo, used as the start of the next
		/// segment passed to ClipSegment.
		/// </summary>
		private int previousX;

		private int previousY;

		/// <summary>
		/// Region code of previousX/previousY, compared with the code of each new point in
		/// ClipLineTo.
		/// </summary>
		private int previousFlags;

		/// <summary>
		/// Progress of the current subpath: BeginSubpath, AddLine and LineToStart set it, and most
		/// drawing steps test it before they touch the outline.
		/// </summary>
		private PdfRasterizer.ConditionCollection status = (PdfRasterizer.ConditionCollection)PaneManagerContextEditor.SaveLine(51509);

		/// <summary>
		/// Clip box in the same fixed-point units as the coordinates passed to MoveTo and
		/// LineTo.
		/// </summary>
		private PartitionAttribute clipBox = new PartitionAttribute();

		private bool clipping = PaneManagerContextEditor.SaveLine(51513) != 0;

		/// <summary>
		/// Next row SweepScanLine will examine; RewindScanLines starts it at outline.minY.
		/// </summary>
		private int scanY;

		/// <summary>
		/// Cell accumulator that receives every outline move and line, and later supplies sorted
		/// rows to the sweep.
		/// </summary>
		internal CellStore outline;

		/// <summary>
		/// The outline is shared with the caller, and Reset resets it through
		/// Reset.
		/// </summary>
		internal PdfRasterizer(CellStore outline)
		{
			this.outline = outline;
			pointPool = new PointNodePool();
			queueTable = new QueueTable();
			// The stroker shares this instance's point pool and queue table, so Reset also clears
			// state that toolboxFactory works with.
			toolboxFactory = new ToolboxFactory(pointPool, queueTable);
			strokedPath = new DirectoryAttribute();
		}

		internal void SetFillMode(MenuLoader fillMode)
		{
			this.fillMode = fillMode;
		}

		/// <summary>
		/// Restores the fill mode, start point, status and clipping from lookups, and clears the
		/// outline and both pools. Status is assigned twice, and the second value is the one kept.
		/// </summary>
		internal void Reset()
		{
			outline.Reset();
			fillMode = (MenuLoader)PaneManagerContextEditor.SaveLine(50725);
			startX = PaneManagerContextEditor.SaveLine(50729);
			startY = PaneManagerContextEditor.SaveLine(50733);
			status = (PdfRasterizer.ConditionCollection)PaneManagerContextEditor.SaveLine(50737);
			clipping = PaneManagerContextEditor.SaveLine(50741) != 0;
			status = (PdfRasterizer.ConditionCollection)PaneManagerContextEditor.SaveLine(50745);
			pointPool.Reset();
			queueTable.RebuildAddin();
		}

		/// <summary>
		/// Converts the clip rectangle with the same multiplier lookups that AddVertex uses for
		/// points, so box and points are compared in one unit system.
		/// </summary>
		internal void SetClipBox(double left, double bottom, double right, double top)
		{
			clipBox.lineAvailable = (int)(left * PaneManagerContextEditor.AttachDrive(50749));
			clipBox.managerInitialized = (int)(bottom * PaneManagerContextEditor.AttachDrive(50757));
			clipBox.activeMessage = (int)(right * PaneManagerContextEditor.AttachDrive(50765));
			clipBox.lastPropStore = (int)(top * PaneManagerContextEditor.AttachDrive(50773));
			// Setting a box also sets the clipping flag from a lookup; MoveTo, LineTo and
			// ClosePolygon branch on this flag.
			clipping = PaneManagerContextEditor.SaveLine(50781) != 0;
		}

		/// <summary>
		/// Commands accepted by DisableAssistant close the subpath, those accepted by
		/// ReplaceTextFile move, and those accepted by ReduceDialog draw a line; any other command
		/// is dropped. The tests run in this order, so a command passing several takes the first
		/// branch. Coordinates are scaled and then truncated by the int cast.
		/// </summary>
		internal void AddVertex(double x, double y, int command)
		{
			if (WindowHelper.DisableAssistant(command))
			{
				ClosePolygon();
			}
			else if (WindowHelper.ReplaceTextFile(command))
			{
				MoveTo((int)(x * PaneManagerContextEditor.AttachDrive(50785)), (int)(y * PaneManagerContextEditor.AttachDrive(50793)));
			}
			else if (WindowHelper.ReduceDialog(command))
			{
				LineTo((int)(x * PaneManagerContextEditor.AttachDrive(50801)), (int)(y * PaneManagerContextEditor.AttachDrive(50809)));
			}
		}

		/// <summary>
		/// Starts a new subpath. With clipping on, an outline marked by Sorted is reset
		/// first, keeping the fill mode and clipping, and an open subpath is closed before the move.
		/// </summary>
		internal void MoveTo(int x, int y)
		{
			if (clipping)
			{
				if (outline.Sorted)
				{
					MenuLoader mode = fillMode;
					Reset();
					fillMode = mode;
					clipping = true;
				}
				if ((int)status == PaneManagerContextEditor.SaveLine(50817))
				{
					ClosePolygon();
				}
				// The origin and the previous point are both set to the real vertex even when it
				// lies outside the box, so the next clipped segment starts from the true geometry.
				moveX = previousX = x;
				moveY = previousY = y;
				status = (PdfRasterizer.ConditionCollection)PaneManagerContextEditor.SaveLine(50821);
				// Remembers the region code of the start point so ClipLineTo can tell whether
				// the next segment crosses the box edge.
				previousFlags = GetRegionCode(x, y, clipBox);
				// The outline gets a subpath here only when the region code equals the lookup;
				// otherwise BeginSubpath is left to ClipLineTo, which calls it with a clipped
				// point.
				if (previousFlags == PaneManagerContextEditor.SaveLine(50825))
				{
					BeginSubpath(x, y);
				}
			}
			else
			{
				// Without clipping, every move goes straight to the outline.
				BeginSubpath(x, y);
			}
		}

		/// <summary>
		/// Clipped lines go through ClipLineTo, which also updates previousX/previousY and
		/// previousFlags; unclipped lines go directly to AddLine.
		/// </summary>
		internal void LineTo(int x, int y)
		{
			if (clipping)
			{
				ClipLineTo(x, y);
			}
			else
			{
				AddLine(x, y);
			}
		}

		/// <summary>
		/// With clipping on, the closing edge back to moveX/moveY is clipped first so its visible
		/// part reaches the outline. LineToStart then joins the outline to the start it recorded,
		/// which can be a clipped point rather than the original vertex.
		/// </summary>
		internal void ClosePolygon()
		{
			if (((int)status == PaneManagerContextEditor.SaveLine(50829) ? 1 : 0) != PaneManagerContextEditor.SaveLine(50833))
			{
				if (clipping)
				{
					ClipLineTo(moveX, moveY);
				}
				LineToStart();
			}
		}

		/// <summary>
		/// Shifts the area down and takes its absolute value. For the fill mode that matches the
		/// lookup it masks the value and mirrors values above a threshold, so cover becomes a
		/// lookup minus cover. With noAntialias it snaps to one of two looked-up levels, and the
		/// result is finally clamped to a maximum.
		/// </summary>
		internal int CalculateAlpha(int area, bool noAntialias)
		{
			int cover = area >> PaneManagerContextEditor.SaveLine(50837);
			if (cover < PaneManagerContextEditor.SaveLine(50841))
			{
				cover = -cover;
			}
			if ((int)fillMode == PaneManagerContextEditor.SaveLine(50845))
			{
				cover &= PaneManagerContextEditor.SaveLine(50849);
				if (cover > PaneManagerContextEditor.SaveLine(50853))
				{
					cover = PaneManagerContextEditor.SaveLine(50857) - cover;
				}
			}
			if (noAntialias)
			{
				cover = cover > PaneManagerContextEditor.SaveLine(50861) ? PaneManagerContextEditor.SaveLine(50869) : PaneManagerContextEditor.SaveLine(50865);
			}
			if (cover > PaneManagerContextEditor.SaveLine(50873))
			{
				cover = PaneManagerContextEditor.SaveLine(50877);
			}
			return cover;
		}

		/// <summary>
		/// Must run before SweepScanLine: it closes any open subpath, sorts the cells and places
		/// scanY at outline.minY. An empty outline and a non-empty one return different looked-up
		/// flags.
		/// </summary>
		internal bool RewindScanLines()
		{
			ClosePolygon();
			outline.SortCells();
			if (outline.FirstCell == null)
			{
				return PaneManagerContextEditor.SaveLine(50881) != 0;
			}
			else
			{
				scanY = outline.minY;
				return PaneManagerContextEditor.SaveLine(50885) != 0;
			}
		}

		/// <summary>
		/// Walks rows from scanY toward maxY and fills scanline with the first row whose SpanCount
		/// exceeds a lookup, skipping rows below that. When scanY passes maxY, more takes a
		/// looked-up value. A found row is finished, and scanY moves past it so the next call
		/// continues below.
		/// </summary>
		internal bool SweepScanLine(ScanLine scanline, bool noAntialias)
		{
			bool more = PaneManagerContextEditor.SaveLine(50889) != 0;
			while (more)
			{
				if (scanY > outline.maxY)
				{
					more = PaneManagerContextEditor.SaveLine(50893) != 0;
				}
				else
				{
					scanline.ResetSpans(scanY);
					Cell cell = outline.GetRow((uint)scanY);
					int cover = PaneManagerContextEditor.SaveLine(50897);
					while (cell != null)
					{
						int x = cell.x;
						int area = cell.area;
						cover += cell.cover;
						// Cells reached through cell.left are added into area and cover until the
						// x test breaks the loop; cell is left on the first cell not merged, or on
						// null.
						while ((cell = cell.left) != null)
						{
							if ((cell.x == x ? 1 : 0) == PaneManagerContextEditor.SaveLine(50901))
							{
								break;
							}
							area += cell.area;
							cover += cell.cover;
						}
						int alpha;
						if ((uint)area > (uint)PaneManagerContextEditor.SaveLine(50905))
						{
							// The cell's own pixel combines the shifted running cover with its
							// merged area. Afterwards x steps past that pixel so the following run
							// does not cover it again.
							alpha = CalculateAlpha((cover << PaneManagerContextEditor.SaveLine(50909)) - area, noAntialias);
							if ((uint)alpha > (uint)PaneManagerContextEditor.SaveLine(50913))
							{
								scanline.AddCell(x, alpha);
							}
							x += PaneManagerContextEditor.SaveLine(50917);
						}
						// The gap up to the next cell's x is filled with a solid run using only
						// the running cover. After the last cell the condition's value comes from
						// a lookup, and the run length reads cell.x, so cell must not
						// be null there.
						if (cell == null ? PaneManagerContextEditor.SaveLine(50921) != 0 : cell.x > x)
						{
							alpha = CalculateAlpha(cover << PaneManagerContextEditor.SaveLine(50925), noAntialias);
							if ((uint)alpha > (uint)PaneManagerContextEditor.SaveLine(50929))
							{
								scanline.AddSpan(x, cell.x - x, alpha);
							}
						}
					}
					// Rows that produce no spans are skipped by advancing scanY, so one call can
					// consume several empty rows.
					if ((uint)scanline.SpanCount() > (uint)PaneManagerContextEditor.SaveLine(50933))
					{
						break;
					}
					scanY += PaneManagerContextEditor.SaveLine(50937);
				}
			}
			if (more)
			{
				// Finish applies any alpha mask to the found row before scanY advances by a
				// looked-up step.
				scanline.Finish(scanY);
				scanY += PaneManagerContextEditor.SaveLine(50941);
			}
			return more;
		}

		/// <summary>
		/// Rewinds the path to pathId and feeds each vertex it yields to AddVertex until CopyLine
		/// on the command reaches the stop lookup. x and y are passed by ref so the path fills them
		/// at each step.
		/// </summary>
		internal void AddPath(DirectoryAttribute path, int pathId = 0)
		{
			double x = PaneManagerContextEditor.AttachDrive(50945);
			double y = PaneManagerContextEditor.AttachDrive(50953);
			path.EditSymbol(pathId);
			int command;
			while ((WindowHelper.CopyLine(command = path.AttachNetwork(ref x, ref y)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(50961))
			{
				AddVertex(x, y, command);
			}
		}

		/// <summary>
		/// Same loop as the overload above, for the other path type.
		/// </summary>
		internal void AddPath(AssistantInvoker path, int pathId = 0)
		{
			double x = PaneManagerContextEditor.AttachDrive(50965);
			double y = PaneManagerContextEditor.AttachDrive(50973);
			path.EditSymbol(pathId);
			int command;
			while ((WindowHelper.CopyLine(command = path.AttachNetwork(ref x, ref y)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(50981))
			{
				AddVertex(x, y, command);
			}
		}

		/// <summary>
		/// Same as AddPath, but each point is transformed before it is dispatched.
		/// </summary>
		internal void AddTransformedPath(DirectoryAttribute path, ActionEventArgs transform, int pathId = 0)
		{
			double x = PaneManagerContextEditor.AttachDrive(50985);
			double y = PaneManagerContextEditor.AttachDrive(50993);
			path.EditSymbol(pathId);
			int command;
			while ((WindowHelper.CopyLine(command = path.AttachNetwork(ref x, ref y)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(51001))
			{
				// The transform rewrites x and y in place before AddVertex scales them, so
				// clipping works on transformed coordinates.
				transform.CopyMethod(ref x, ref y);
				AddVertex(x, y, command);
			}
		}

		/// <summary>
		/// When status matches the lookup, the previous subpath is closed through LineToStart
		/// first. The new start is then recorded for a later close.
		/// </summary>
		private void BeginSubpath(int x, int y)
		{
			if ((int)status == PaneManagerContextEditor.SaveLine(51005))
			{
				LineToStart();
			}
			outline.MoveTo(x, y);
			startX = x;
			startY = y;
			status = (PdfRasterizer.ConditionCollection)PaneManagerContextEditor.SaveLine(51009);
		}

		/// <summary>
		/// A line is emitted only when status compares above the looked-up value; otherwise the
		/// point is dropped without any error.
		/// </summary>
		private void AddLine(int x, int y)
		{
			if ((uint)status > (uint)PaneManagerContextEditor.SaveLine(51013))
			{
				outline.LineTo(x, y);
				status = (PdfRasterizer.ConditionCollection)PaneManagerContextEditor.SaveLine(51017);
			}
		}

		/// <summary>
		/// Draws the closing edge to startX/startY, the start recorded by BeginSubpath. For clipped
		/// paths this can be a point on the box rather than moveX/moveY.
		/// </summary>
		internal void LineToStart()
		{
			if ((int)status == PaneManagerContextEditor.SaveLine(51021))
			{
				outline.LineTo(startX, startY);
				status = (PdfRasterizer.ConditionCollection)PaneManagerContextEditor.SaveLine(51025);
			}
		}

		/// <summary>
		/// Equal region codes at both ends skip ClipSegment: if the code equals the lookup the
		/// point is added as it is, otherwise the whole segment is dropped. Different codes run
		/// ClipSegment and feed each returned point, starting a subpath when status matches the
		/// lookup. The unclipped point and its code are always stored for the next call.
		/// </summary>
		internal void ClipLineTo(int x, int y)
		{
			int flags = GetRegionCode(x, y, clipBox);
			if (previousFlags == flags)
			{
				if (flags == PaneManagerContextEditor.SaveLine(51029))
				{
					if ((int)status == PaneManagerContextEditor.SaveLine(51033))
					{
						BeginSubpath(x, y);
					}
					else
					{
						AddLine(x, y);
					}
				}
			}
			else
			{
				// Buffers sized by lookup; ClipSegment writes up to three points into them.
				int[] clippedX = new int[PaneManagerContextEditor.SaveLine(51037)];
				int[] clippedY = new int[PaneManagerContextEditor.SaveLine(51041)];
				int count = ClipSegment(previousX, previousY, x, y, clipBox, clippedX, clippedY);
				int index = PaneManagerContextEditor.SaveLine(51045);
				while (count > PaneManagerContextEditor.SaveLine(51061))
				{
					count -= PaneManagerContextEditor.SaveLine(51057);
					if ((int)status == PaneManagerContextEditor.SaveLine(51049))
					{
						BeginSubpath(clippedX[index], clippedY[index]);
					}
					else
					{
						AddLine(clippedX[index], clippedY[index]);
					}
					index += PaneManagerContextEditor.SaveLine(51053);
				}
			}
			previousFlags = flags;
			previousX = x;
			previousY = y;
		}

		/// <summary>
		/// Combines four edge tests into one int: right is used as it is, and top, left and bottom
		/// are shifted by looked-up amounts before the OR. The shifts bind tighter than the ORs.
		/// ClipLineTo compares whole codes.
		/// </summary>
		internal int GetRegionCode(int x, int y, PartitionAttribute box)
		{
			int left = x < box.lineAvailable ? PaneManagerContextEditor.SaveLine(51069) : PaneManagerContextEditor.SaveLine(51065);
			int bottom = y < box.managerInitialized ? PaneManagerContextEditor.SaveLine(51077) : PaneManagerContextEditor.SaveLine(51073);
			int right = x > box.activeMessage ? PaneManagerContextEditor.SaveLine(51085) : PaneManagerContextEditor.SaveLine(51081);
			int top = y > box.lastPropStore ? PaneManagerContextEditor.SaveLine(51093) : PaneManagerContextEditor.SaveLine(51089);
			return right | top << PaneManagerContextEditor.SaveLine(51097) | left << PaneManagerContextEditor.SaveLine(51101) | bottom << PaneManagerContextEditor.SaveLine(51105);
		}

		/// <summary>
		/// Parametric clip of one segment. For each axis it picks the entry and exit edges from the
		/// direction of travel and computes entry and exit fractions. It writes corner, entry, exit
		/// or end points into resultX/resultY and returns how many points it wrote.
		/// </summary>
		internal int ClipSegment(int x1, int y1, int x2, int y2, PartitionAttribute box, int[] resultX, int[] resultY)
		{
			int index = PaneManagerContextEditor.SaveLine(51109);
			double deltaX = x2 - x1;
			double deltaY = y2 - y1;
			int count = PaneManagerContextEditor.SaveLine(51113);
			// A deltaX equal to the lookup is replaced by one of two looked-up values chosen by
			// the side of the left edge that x1 lies on, so the division below never uses the
			// original delta.
			if (deltaX == PaneManagerContextEditor.AttachDrive(51117))
			{
				deltaX = x1 > box.lineAvailable ? PaneManagerContextEditor.ReplaceComponent(51129) : PaneManagerContextEditor.ReplaceComponent(51125);
			}
			float xIn, xOut;
			// When deltaX is above the lookup, lineAvailable is the entry edge and activeMessage
			// the exit edge; otherwise the two swap. The y axis below follows the same scheme.
			if (deltaX > PaneManagerContextEditor.AttachDrive(51133))
			{
				xIn = box.lineAvailable;
				xOut = box.activeMessage;
			}
			else
			{
				xIn = box.activeMessage;
				xOut = box.lineAvailable;
			}
			// Fraction of the segment travelled when x reaches the entry edge: x1 = 0, x2 = 100
			// and xIn = 20 give 20 / 100 = 0.2.
			double tInX = (xIn - x1) / deltaX;
			if (deltaY == PaneManagerContextEditor.AttachDrive(51141))
			{
				deltaY = y1 > box.managerInitialized ? PaneManagerContextEditor.ReplaceComponent(51153) : PaneManagerContextEditor.ReplaceComponent(51149);
			}
			double yIn, yOut;
			if (deltaY > PaneManagerContextEditor.AttachDrive(51157))
			{
				yIn = box.managerInitialized;
				yOut = box.lastPropStore;
			}
			else
			{
				yIn = box.lastPropStore;
				yOut = box.managerInitialized;
			}
			double tInY = (yIn - y1) / deltaY;
			double tIn1, tIn2;
			// tIn1 is the earlier entry and tIn2 the later one; a point can be past both entry
			// edges only from tIn2 on.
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
			if ((!(tIn1 <= PaneManagerContextEditor.AttachDrive(51165)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(51173))
			{
				// When the earlier entry lies after the lookup, the corner (xIn, yIn) is written
				// first.
				if (PaneManagerContextEditor.AttachDrive(51177) < tIn1)
				{
					resultX[index] = (int)xIn;
					resultY[index] = (int)yIn;
					index += PaneManagerContextEditor.SaveLine(51185);
					count += PaneManagerContextEditor.SaveLine(51189);
				}
				if ((!(tIn2 <= PaneManagerContextEditor.AttachDrive(51193)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(51201))
				{
					// Exit fractions are only needed past this point; tOut1 is the earlier of the
					// two exits.
					double tOutX = (xOut - x1) / deltaX;
					double tOutY = (yOut - y1) / deltaY;
					double tOut1 = tOutX < tOutY ? tOutX : tOutY;
					if (tIn2 > PaneManagerContextEditor.AttachDrive(51205) ? PaneManagerContextEditor.SaveLine(51221) != 0 : tOut1 > PaneManagerContextEditor.AttachDrive(51213))
					{
						if ((!(tIn2 <= tOut1) ? 1 : 0) == PaneManagerContextEditor.SaveLine(51225))
						{
							if (tIn2 > PaneManagerContextEditor.AttachDrive(51229))
							{
								// The later entry decides which edge the point lies on. If x was
								// entered later, the point sits on the x entry edge and y is
								// interpolated at tInX, and the reverse otherwise.
								if (tInX > tInY)
								{
									resultX[index] = (int)(xIn + PaneManagerContextEditor.AttachDrive(51237));
									resultY[index] = (int)(y1 + deltaY * tInX + PaneManagerContextEditor.AttachDrive(51245));
								}
								else
								{
									resultX[index] = (int)(x1 + deltaX * tInY + PaneManagerContextEditor.AttachDrive(51253));
									resultY[index] = (int)(yIn + PaneManagerContextEditor.AttachDrive(51261));
								}
								index += PaneManagerContextEditor.SaveLine(51269);
								count += PaneManagerContextEditor.SaveLine(51273);
							}
							// When tOut1 is below the lookup, the exit point on the edge that is
							// left first is written; otherwise the segment's own end point x2, y2
							// is used.
							if (tOut1 < PaneManagerContextEditor.AttachDrive(51277))
							{
								if (tOutX < tOutY)
								{
									resultX[index] = (int)(xOut + PaneManagerContextEditor.AttachDrive(51285));
									resultY[index] = (int)(y1 + deltaY * tOutX + PaneManagerContextEditor.AttachDrive(51293));
								}
								else
								{
									resultX[index] = (int)(x1 + deltaX * tOutY + PaneManagerContextEditor.AttachDrive(51301));
									resultY[index] = (int)(yOut + PaneManagerContextEditor.AttachDrive(51309));
								}
							}
							else
							{
								resultX[index] = x2;
								resultY[index] = y2;
							}
							index += PaneManagerContextEditor.SaveLine(51317);
							count += PaneManagerContextEditor.SaveLine(51321);
						}
						else
						{
							// In the other branch of the tIn2/tOut1 comparison, a single corner
							// mixing one entry edge and one exit edge is written: (xIn, yOut) when
							// x was entered later, otherwise (xOut, yIn).
							if (tInX > tInY)
							{
								resultX[index] = (int)(xIn + PaneManagerContextEditor.AttachDrive(51325));
								resultY[index] = (int)(yOut + PaneManagerContextEditor.AttachDrive(51333));
							}
							else
							{
								resultX[index] = (int)(xOut + PaneManagerContextEditor.AttachDrive(51341));
								resultY[index] = (int)(yIn + PaneManagerContextEditor.AttachDrive(51349));
							}
							index += PaneManagerContextEditor.SaveLine(51357);
							count += PaneManagerContextEditor.SaveLine(51361);
						}
					}
				}
			}
			return count;
		}

		/// <summary>
		/// The pen width is kept at a looked-up minimum after the transform: with a transform scale
		/// of 2 and a width below that minimum, width becomes the minimum divided by 2, so width
		/// times scale equals the minimum. The path is stroked before the transform is applied, so
		/// the transform also scales the stroke.
		/// </summary>
		internal void AddStrokedPath(AssistantInvoker path, FunctionEditor pen, ActionEventArgs transform, double scale = 1d, bool extraOption = false, bool widenThinLines = false)
		{
			double transformScale = MethodTree.OrderPartition(transform);
			double width = pen.lastPropStore;
			if (width * transformScale < PaneManagerContextEditor.AttachDrive(51373))
			{
				width = PaneManagerContextEditor.AttachDrive(51381) / transformScale;
			}
			// When the width test matches the lookup and widenThinLines is set, width is
			// multiplied by a looked-up factor.
			if ((!(width >= PaneManagerContextEditor.AttachDrive(51389)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(51397) & widenThinLines)
			{
				width *= PaneManagerContextEditor.AttachDrive(51401);
			}
			// A null currentName uses a lookup for this test, otherwise the pattern length is
			// compared with a lookup; a true result takes the solid stroke without dashing.
			if (pen.currentName == null ? PaneManagerContextEditor.SaveLine(51413) != 0 : pen.currentName.Length == PaneManagerContextEditor.SaveLine(51409))
			{
				toolboxFactory.ClearResource();
				// toolboxFactory is shared across calls, so it is cleared and set again from the
				// pen each time.
				toolboxFactory.ChangeDomain = pen.managerInitialized;
				toolboxFactory.QuoteComponent = pen.activeMessage;
				toolboxFactory.ResolveNetwork = (float)pen.childVariable;
				toolboxFactory.DetachRegistry = (float)width;
				strokedPath.ReduceDialog(path, toolboxFactory);
				AddTransformedPath(strokedPath, transform, PaneManagerContextEditor.SaveLine(51417));
			}
			else
			{
				ResourceOptions dasher = new ResourceOptions();
				double[] pattern = pen.currentName;
				// When the length test matches, the pattern is copied twice into a larger array,
				// the second copy starting at index pattern.Length, so the entries repeat back to
				// back.
				if (pattern.Length % PaneManagerContextEditor.SaveLine(51421) == PaneManagerContextEditor.SaveLine(51425))
				{
					double[] repeated = new double[pattern.Length * PaneManagerContextEditor.SaveLine(51429)];
					Array.Copy(pattern, PaneManagerContextEditor.SaveLine(51433), repeated, PaneManagerContextEditor.SaveLine(51437), pattern.Length);
					Array.Copy(pattern, PaneManagerContextEditor.SaveLine(51441), repeated, pattern.Length, pattern.Length);
					pattern = repeated;
				}
				// Entries are read as dash/gap pairs, so both i and i plus the looked-up step must
				// stay inside the pattern. Values that fail their threshold tests get looked-up
				// replacements before they are multiplied by scale.
				for (int i = PaneManagerContextEditor.SaveLine(51445); i < pattern.Length; i += PaneManagerContextEditor.SaveLine(51489))
				{
					double dash = pattern[i];
					if ((!(dash <= PaneManagerContextEditor.AttachDrive(51449)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(51457))
					{
						dash = PaneManagerContextEditor.AttachDrive(51461);
					}
					double gap = pattern[i + PaneManagerContextEditor.SaveLine(51469)];
					if (gap < PaneManagerContextEditor.AttachDrive(51473))
					{
						gap = PaneManagerContextEditor.AttachDrive(51481);
					}
					dasher.SelectProcess(dash * scale, gap * scale);
				}
				// categoryEnabled is scaled the same way and passed to the dasher. The dashed path
				// is built first and is then stroked.
				dasher.DetachVector(pen.categoryEnabled * scale);
				toolboxFactory.ClearResource();
				toolboxFactory.ChangeDomain = pen.managerInitialized;
				toolboxFactory.QuoteComponent = pen.activeMessage;
				toolboxFactory.ResolveNetwork = (float)pen.childVariable;
				toolboxFactory.DetachRegistry = (float)width;
				// A fresh dashed path is made on each call; only strokedPath is reused.
				DirectoryAttribute dashedPath = new DirectoryAttribute();
				dashedPath.ReduceDialog(path, dasher);
				strokedPath.ReduceDialog(dashedPath, toolboxFactory);
				AddTransformedPath(strokedPath, transform, PaneManagerContextEditor.SaveLine(51493));
			}
		}

		/// <summary>
		/// Each power of two is paired with its mask: 256 with 255, and 512 with 511.
		/// </summary>
		private enum DriveOptions
		{
			Scale = 256,
			Mask = 255,
			DoubleScale = 512,
			DoubleMask = 511
		}

		/// <summary>
		/// The states that status takes for the current subpath.
		/// </summary>
		private enum ConditionCollection
		{
			Initial,
			MoveTo,
			LineTo
		}
	}
}
