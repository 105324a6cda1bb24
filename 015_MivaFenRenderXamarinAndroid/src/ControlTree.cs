/*
 * Turns path commands into anti-aliased coverage: coordinates are scaled by 256 into fixed point,
 * optionally clipped against a box, and passed as moves and lines to the StubHelper cell store
 * held in namePosition. After a path is fed in, TestOptions closes and sorts the cells, and each
 * later DisconnectNetwork call sweeps one row of cells into a ViewStack scanline, turning the
 * summed cover and area into alpha through SplitXmlFile. TestActivity builds a stroked, and
 * optionally dashed, outline through the stroker and feeds it in the same way. Start point, status
 * and recorded cells persist across calls until EditFunction clears them.
 */
using System;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ControlTree
	{
		private enum Precision
		{
			SubpixelScale = 256,
			SubpixelMask = 255,
			CoverScale = 512,
			CoverMask = 511
		}
		private enum PathStatus
		{
			Initial,
			Open,
			Closed
		}
		private QueueQueue sourceVertices;
		private ClientType outputVertices;
		private ServerSettings stroker;
		private GroupType strokePath;
		private const int StatusInitial = 0;
		private const int StatusOpen = 1;
		private const int StatusClosed = 2;
		private MivaFen.Graphics.PdfFillMode fillMode;
		private int startX;
		private int startY;
		private int moveX;
		private int moveY;
		private int lastX;
		private int lastY;
		private int lastClipFlags;
		private ControlTree.PathStatus status;
		private MivaFen.Rendering.Core.BoundingBox clipBox;
		private bool clipping;
		private int scanY;
		internal StubHelper namePosition;
		internal ControlTree(StubHelper cells)
		{
			fillMode = (MivaFen.Graphics.PdfFillMode)2;
			startX = 0;
			startY = 0;
			status = ControlTree.PathStatus.Initial;
			clipping = false;
			clipBox = new MivaFen.Rendering.Core.BoundingBox();
			namePosition = cells;
			sourceVertices = new QueueQueue();
			outputVertices = new ClientType();
			// The stroker is wired to the two vertex buffers that EditFunction clears, so a reset
			// also empties the stroker's input and output.
			stroker = new ServerSettings(sourceVertices, outputVertices);
			strokePath = new GroupType();
		}
		internal MivaFen.Graphics.PdfFillMode SortCommand
		{
			get
			{
				return fillMode;
			}
			set
			{
				fillMode = value;
			}
		}
		/// <summary>
		/// Resets cells, fill mode, start point, status and the clipping flag, and clears the
		/// stroker's vertex buffers; clipBox keeps its coordinates, but clipping stays off until
		/// RegisterTreeNode is called again.
		/// </summary>
		internal void EditFunction()
		{
			namePosition.PrintCommand();
			fillMode = (MivaFen.Graphics.PdfFillMode)2;
			startX = 0;
			startY = 0;
			status = ControlTree.PathStatus.Initial;
			clipping = false;
			status = ControlTree.PathStatus.Initial;
			sourceVertices.OrderMenuItem();
			outputVertices.OrderMenuItem();
		}
		/// <summary>
		/// Stores the clip box in the same 256-per-unit fixed point as vertices and turns clipping
		/// on; e.g. x1 = 10.5 becomes 2688.
		/// </summary>
		internal void RegisterTreeNode(double x1, double y1, double x2, double y2)
		{
			clipBox.X1 = (int)(x1 * 256.0);
			clipBox.Y1 = (int)(y1 * 256.0);
			clipBox.X2 = (int)(x2 * 256.0);
			clipBox.Y2 = (int)(y2 * 256.0);
			clipping = true;
		}
		/// <summary>
		/// Checks the command in order and runs only the first matching branch: close the open
		/// subpath, start one at (x, y), or extend it to (x, y), with coordinates scaled by 256 and
		/// truncated toward zero. A command matching none of the checks is ignored.
		/// </summary>
		internal void NavigateDrive(double x, double y, int command)
		{
			if(BuilderLayout.RegisterTreeNode(command))
			{
				DisableOptions();
				return;
			}
			if(BuilderLayout.SearchView(command))
			{
				FreeConfig((int)(x * 256.0), (int)(y * 256.0));
				return;
			}
			if(BuilderLayout.OpenTreeNode(command))
			{
				AllocateDevice((int)(x * 256.0), (int)(y * 256.0));
			}
		}
		/// <summary>
		/// Starts a subpath. With clipping, a store that was already sorted is reset first, an open
		/// subpath is closed, and the point becomes both the clip origin and the close target; the
		/// real move happens here only when the point lies inside the box, otherwise SearchAction
		/// makes it later at the first clipped point.
		/// </summary>
		internal void FreeConfig(int x, int y)
		{
			if(clipping)
			{
				if(namePosition.ExtractMethod)
				{
					MivaFen.Graphics.PdfFillMode mode = fillMode;
					EditFunction();
					fillMode = mode;
					// EditFunction turns clipping off and resets fill mode, so both are restored
					// here.
					clipping = true;
				}
				if(status == ControlTree.PathStatus.Open)
				{
					DisableOptions();
				}
				lastX = moveX = x;
				lastY = moveY = y;
				status = ControlTree.PathStatus.Initial;
				lastClipFlags = UpdateMethod(x, y, clipBox);
				if(lastClipFlags == 0)
				{
					MoveToPoint(x, y);
					return;
				}
			}
			else
			{
				MoveToPoint(x, y);
			}
		}
		internal void AllocateDevice(int x, int y)
		{
			if(clipping)
			{
				SearchAction(x, y);
				return;
			}
			LineToPoint(x, y);
		}
		/// <summary>
		/// Closes an open subpath; with clipping, the segment back to the move point first goes
		/// through the clipper so the closing edge is clipped like any other.
		/// </summary>
		internal void DisableOptions()
		{
			if(status != ControlTree.PathStatus.Open)
			{
				return;
			}
			if(clipping)
			{
				SearchAction(moveX, moveY);
			}
			IncreaseDeployment();
		}

		/// <summary>
		/// area arrives as cover shifted left by 9 minus the cell area, so shifting right by 9
		/// gives coverage where 256 is a full pixel, and a negative result gives the same alpha as
		/// its positive. For fillMode 1 the value is folded modulo 512, so 300 becomes 212 and a
		/// doubly covered 512 becomes 0. noAntialias snaps to 0 or 255 at 127, and values above
		/// 255, such as a full 256, are clamped.
		/// </summary>
		internal int SplitXmlFile(int area, bool noAntialias)
		{
			int alpha;
			alpha = area >> 9;
			if(alpha < 0)
			{
				alpha = -alpha;
			}

			if(fillMode == (MivaFen.Graphics.PdfFillMode)1)
			{
				alpha &= 511;
				if(alpha > 256)
				{
					alpha = 512 - alpha;
				}
			}

			if(noAntialias)
			{
				alpha = alpha > 127 ? 255 : 0;
			}

			if(alpha > 255)
			{
				alpha = 255;
			}

			return alpha;
		}

		/// <summary>
		/// Closes the open subpath and sorts the cells; returns false when no cell was recorded,
		/// otherwise points the sweep at the lowest cell row. This has to run before
		/// DisconnectNetwork.
		/// </summary>
		internal bool TestOptions()
		{
			bool result;
			DisableOptions();
			namePosition.RegisterTreeNode();
			if(namePosition.OpenReference == null)
			{
				result = false;
			}
			else
			{
				scanY = namePosition.activeCancel;
				result = true;
			}

			return result;
		}
		/// <summary>
		/// Advances scanY until a row yields at least one span, fills scanline with that row,
		/// applies clipping through SortContext and moves past it; returns false once scanY passes
		/// the highest cell row. cover is a running sum along the row, so every pixel right of a
		/// cell carries the cover of all cells to its left.
		/// </summary>
		internal bool DisconnectNetwork(ViewStack scanline, bool noAntialias, double coverScale)
		{
			bool found = true;
			while(found)
			{
				if(scanY > namePosition.reasonHeader)
				{
					found = false;
					break;
				}
				scanline.SearchView(scanY);
				PathInvoker cell = namePosition.NavigateDrive((uint)scanY);
				int cover = 0;
				int scaledCover = 0;
				// The row list is sorted by x, so cells sharing an x are adjacent and are merged
				// here before their alpha is computed.
				while(cell != null)
				{
					int x = cell.versionCache;
					int area = cell.cancelEnabled;
					cover += cell.containerCache;
					while((cell = cell.outputList) != null)
					{
						if(cell.versionCache != x)
						{
							break;
						}
						area += cell.cancelEnabled;
						cover += cell.containerCache;
					}
					// A cell with area has partial coverage in its own pixel, which gets (cover <<
					// 9) - area; any span after it then starts one pixel further right.
					if(area != 0)
					{
						scaledCover = (int)((double)cover * coverScale);
						int alpha = SplitXmlFile((scaledCover << 9) - area, noAntialias);
						if(alpha != 0)
						{
							scanline.OpenTreeNode(x, alpha);
						}
						x++;
					}
					// The gap up to the next cell gets the full running cover as one span; e.g. a
					// cell with area at x = 3 followed by one at x = 8 gives a span from x = 4 of
					// length 4.
					if(cell != null && cell.versionCache > x)
					{
						scaledCover = (int)((double)cover * coverScale);
						int spanAlpha = SplitXmlFile(scaledCover << 9, noAntialias);
						if(spanAlpha != 0)
						{
							scanline.OpenReference(x, cell.versionCache - x, spanAlpha);
						}
					}
				}
				// The sweep stops on the first row that produced spans; empty rows are skipped
				// without returning.
				if(scanline.SplitTeltanex() != 0)
				{
					break;
				}
				scanY++;
			}
			if(found)
			{
				scanline.SortContext(scanY);
				scanY++;
			}
			return found;
		}

		/// <summary>
		/// Rewinds the path to pathId and feeds each vertex and command to NavigateDrive until the
		/// path reports its stop command.
		/// </summary>
		internal void DisposeIcon(PathStream path, int pathId = 0)
		{
			double x = 0;
			double y = 0;
			path.AttachDatabase(pathId);
			int cmd;
			while(!BuilderLayout.SortContext(cmd = path.ExtractMethod(ref x, ref y)))
			{
				NavigateDrive(x, y, cmd);
			}
		}
		/// <summary>
		/// Same loop as DisposeIcon, but each vertex is mapped through matrix before it is fed, and
		/// the path is always rewound to 0.
		/// </summary>
		internal void AttachPartition(GroupType path, MivaFen.Graphics.PdfMatrix matrix)
		{
			double x = 0;
			double y = 0;
			path.AttachDatabase(0);
			int cmd;
			while(!BuilderLayout.SortContext(cmd = path.ExtractMethod(ref x, ref y)))
			{
				matrix.TransformPoint(ref x, ref y);
				NavigateDrive(x, y, cmd);
			}
		}

		/// <summary>
		/// Closes a still open subpath before the store moves, so each subpath is closed back to
		/// its own start.
		/// </summary>
		private void MoveToPoint(int x, int y)
		{
			if(status == ControlTree.PathStatus.Open)
			{
				IncreaseDeployment();
			}
			namePosition.SortCommand(x, y);
			startX = x;
			startY = y;
			status = ControlTree.PathStatus.Open;
		}
		/// <summary>
		/// Lines before any move (status Initial) are dropped; after a close the store's current
		/// point is the start, so the next line continues from there and reopens the subpath.
		/// </summary>
		private void LineToPoint(int x, int y)
		{
			if(status != ControlTree.PathStatus.Initial)
			{
				namePosition.EditFunction(x, y);
				status = ControlTree.PathStatus.Open;
			}
		}
		internal void IncreaseDeployment()
		{
			if(status == ControlTree.PathStatus.Open)
			{
				namePosition.EditFunction(startX, startY);
				status = ControlTree.PathStatus.Closed;
			}
		}
		/// <summary>
		/// Clips the segment from (lastX, lastY) to (x, y). Equal outcodes mean both ends are
		/// inside, drawn as is, or both lie on the same outside side, skipped entirely; otherwise
		/// OrderTeltanex supplies up to three points, each either starting the subpath or extending
		/// it.
		/// </summary>
		internal void SearchAction(int x, int y)
		{
			int clipFlags = UpdateMethod(x, y, clipBox);
			if(lastClipFlags == clipFlags)
			{
				if(clipFlags == 0)
				{
					if(status == ControlTree.PathStatus.Initial)
					{
						MoveToPoint(x, y);
					}
					else
					{
						LineToPoint(x, y);
					}
				}
			}
			else
			{
				int index = 0;
				int[] clippedX = new int[4];
				int[] clippedY = new int[4];
				int pointCount = OrderTeltanex(lastX, lastY, x, y, clipBox, clippedX, clippedY);
				while(pointCount-- > 0)
				{
					if(status == ControlTree.PathStatus.Initial)
					{
						MoveToPoint(clippedX[index], clippedY[index]);
					}
					else
					{
						LineToPoint(clippedX[index], clippedY[index]);
					}
					index++;
				}
			}
			lastClipFlags = clipFlags;
			lastX = x;
			lastY = y;
		}
		/// <summary>
		/// Outcode bits: 1 for x &gt; X2, 2 for y &gt; Y2, 4 for x &lt; X1, 8 for y &lt; Y1; points
		/// on an edge count as inside. E.g. x &lt; X1 with y &gt; Y2 gives 6.
		/// </summary>
		internal int UpdateMethod(int x, int y, MivaFen.Rendering.Core.BoundingBox box)
		{
			int left = x < box.X1 ? 1 : 0;
			int top = y < box.Y1 ? 1 : 0;
			int right = x > box.X2 ? 1 : 0;
			int bottom = y > box.Y2 ? 1 : 0;
			return right | bottom << 1 | left << 2 | top << 3;
		}
		/// <summary>
		/// Parametric clip of the segment against the box: the t values where it meets the entering
		/// and leaving edges in x and in y are compared. It writes up to three points: a box corner
		/// when entry begins after the start, the entry point, and then the exit point, the end
		/// point if it ends inside, or a box corner if the segment passes outside a corner; the
		/// return value is how many were written.
		/// </summary>
		internal int OrderTeltanex(int x1, int y1, int x2, int y2, MivaFen.Rendering.Core.BoundingBox box, int[] resultX, int[] resultY)
		{
			int count = 0;
			double deltaX = x2 - x1;
			double deltaY = y2 - y1;
			int index = 0;
			// A zero delta becomes a tiny value signed toward the box, so the divisions below give
			// huge t values instead of dividing by zero.
			if(deltaX == 0.0)
			{
				deltaX = ((x1 <= box.X1) ? 1E-30f : -1E-30f);
			}
			float enterX;
			float leaveX;
			if(deltaX > 0.0)
			{
				enterX = box.X1;
				leaveX = box.X2;
			}
			else
			{
				enterX = box.X2;
				leaveX = box.X1;
			}
			double enterTX = (enterX - x1) / deltaX;
			if(deltaY == 0.0)
			{
				deltaY = ((y1 <= box.Y1) ? 1E-30f : -1E-30f);
			}
			double enterY;
			double leaveY;
			if(deltaY > 0.0)
			{
				enterY = box.Y1;
				leaveY = box.Y2;
			}
			else
			{
				enterY = box.Y2;
				leaveY = box.Y1;
			}
			double enterTY = (enterY - y1) / deltaY;
			double enterT1;
			double enterT2;
			if(enterTX < enterTY)
			{
				enterT1 = enterTX;
				enterT2 = enterTY;
			}
			else
			{
				enterT1 = enterTY;
				enterT2 = enterTX;
			}
			if(enterT1 <= 1.0)
			{
				if(0.0 < enterT1)
				{
					resultX[index] = (int)enterX;
					resultY[index] = (int)enterY;
					index++;
					count++;
				}
				if(enterT2 <= 1.0)
				{
					double leaveTX = (leaveX - x1) / deltaX;
					double leaveTY = (leaveY - y1) / deltaY;
					double leaveT = leaveTX < leaveTY ? leaveTX : leaveTY;
					if(enterT2 > 0.0 || leaveT > 0.0)
					{
						if(enterT2 <= leaveT)
						{
							if(enterT2 > 0.0)
							{
								if(enterTX > enterTY)
								{
									resultX[index] = (int)(enterX + 0.5);
									resultY[index] = (int)(y1 + deltaY * enterTX + 0.5);
								}
								else
								{
									resultX[index] = (int)(x1 + deltaX * enterTY + 0.5);
									resultY[index] = (int)(enterY + 0.5);
								}
								index++;
								count++;
							}
							if(leaveT < 1.0)
							{
								if(leaveTX < leaveTY)
								{
									resultX[index] = (int)(leaveX + 0.5);
									resultY[index] = (int)(y1 + deltaY * leaveTX + 0.5);
								}
								else
								{
									resultX[index] = (int)(x1 + deltaX * leaveTY + 0.5);
									resultY[index] = (int)(leaveY + 0.5);
								}
							}
							else
							{
								resultX[index] = x2;
								resultY[index] = y2;
							}
							index++;
							count++;
						}
						else
						{
							if(enterTX > enterTY)
							{
								resultX[index] = (int)(enterX + 0.5);
								resultY[index] = (int)(leaveY + 0.5);
							}
							else
							{
								resultX[index] = (int)(leaveX + 0.5);
								resultY[index] = (int)(enterY + 0.5);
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
		/// Builds the stroke outline of path with the context's join, cap, miter limit and width,
		/// dashing it first when a dash pattern is present, and rasterizes it through matrix.
		/// </summary>
		internal double TestActivity(PathStream path, MivaFen.Rendering.Core.StrokeContext strokeContext, MivaFen.Graphics.PdfMatrix matrix, double dashScale = 1.0, bool reserved = false, bool thinStroke = false)
		{
			double deviceScale = DirectoryOptions.FreeDialog(matrix);
			double lineWidth = strokeContext.LineWidth;
			// Widths below 0.3 device units are raised to one device unit; e.g. deviceScale 2 and
			// width 0.1 give 0.2, so the width becomes 0.5.
			if(lineWidth * deviceScale < 0.3)
			{
				lineWidth = 1.0 / deviceScale;
			}
			if(lineWidth >= 1.0 & thinStroke)
			{
				lineWidth *= 0.7;
			}
			if(strokeContext.DashPattern == null || strokeContext.DashPattern.Length == 0)
			{
				stroker.FreeSelection();
				stroker.ConnectRegistry = strokeContext.LineJoin;
				stroker.IncreaseIcon = strokeContext.LineCap;
				stroker.OrderTeltanex = (float)strokeContext.MiterLimit;
				stroker.UpdateMethod = (float)lineWidth;
				strokePath.OpenTreeNode(path, stroker);
				AttachPartition(strokePath, matrix);
			}
			else
			{
				ComponentStream dasher = new ComponentStream();
				double[] dashPattern = strokeContext.DashPattern;
				// An odd-length pattern is repeated once so it pairs into dashes and gaps; [3]
				// becomes [3, 3].
				if(dashPattern.Length % 2 == 1)
				{
					double[] doubled = new double[dashPattern.Length * 2];
					Array.Copy(dashPattern, 0, doubled, 0, dashPattern.Length);
					Array.Copy(dashPattern, 0, doubled, dashPattern.Length, dashPattern.Length);
					dashPattern = doubled;
				}
				for(int i = 0; i < dashPattern.Length; i += 2)
				{
					double dash = dashPattern[i];
					// Dashes of about 1e-6 or less become about 0.1 and negative gaps become 0;
					// dash, gap and phase are all scaled by dashScale.
					if(dash <= 9.999999974752427E-07)
					{
						dash = 0.10000000149011612;
					}
					double gap = dashPattern[i + 1];
					if(gap < 0.0)
					{
						gap = 0.0;
					}
					dasher.SearchConnection(dash * dashScale, gap * dashScale);
				}
				dasher.BatchBuildTreeNode(strokeContext.DashPhase * dashScale);
				stroker.FreeSelection();
				stroker.ConnectRegistry = strokeContext.LineJoin;
				stroker.IncreaseIcon = strokeContext.LineCap;
				stroker.OrderTeltanex = (float)strokeContext.MiterLimit;
				stroker.UpdateMethod = (float)lineWidth;
				GroupType dashedPath = new GroupType();
				dashedPath.OpenTreeNode(path, dasher);
				strokePath.OpenTreeNode(dashedPath, stroker);
				AttachPartition(strokePath, matrix);
			}
			// Returns 2.5 only for a nominal width below 0.1 that stays under 0.75 device units
			// without thinStroke, otherwise 1.0.
			return strokeContext.LineWidth < 0.1 && lineWidth * deviceScale < 0.75 && !thinStroke ? 2.5 : 1.0;
		}
	}
}
