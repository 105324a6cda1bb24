/*
 * Turns path commands into edges for an EmulatorManager, then reads its per-line cells back as
 * coverage spans. Points are scaled by 256 into fixed-point units. ClearConfig routes each command
 * to ListAddin, RemoveTemplate or RegisterImage. These track the subpath state and, when a clip
 * box is set, test each segment's outcode and clip it before emitting it. ChangePane first expands
 * a stroke into an outline path and feeds it through the same route. After GeneratePlugin closes
 * the path, each DeleteBookmark call fills one DriveScope with the next non-empty line, until the
 * manager's last line is passed.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Custom Anti- Aliased Rasterizer Executor
	/// </summary>
	
	internal class DriveInvoker
	{
		/// <summary>
		/// Both are handed to strokeSettings in the constructor and emptied by JoinLine, so
		/// stroking reuses them from path to path.
		/// </summary>
		QueueTable queue;
		PartitionEditor partitionEditor;
		SymbolEventArgs strokeSettings;
		/// <summary>
		/// Receives the stroke outline built by ChangePane, which AllocateTreeNode then replays as
		/// edges.
		/// </summary>
		DirectoryStack strokePath;

		enum PathState
		{
			Empty,
			Open,
			Closed
		}
		/// <summary>
		/// Names the constants InsertOutline writes as literals: 256 is a full pixel, 255 the
		/// largest alpha, 512 the even-odd period and 511 its mask.
		/// </summary>
		enum CoverageLimit
		{
			Full = 256,
			Max = 255,
			Period = 512,
			PeriodMask = 511
		}

		const int stateEmpty = 0;
		const int stateOpen = 1;
		const int stateClosed = 2;

		PdfFillMode fillMode = PdfFillMode.Winding;
		/// <summary>
		/// First point actually sent to the manager for the current subpath; ExitDrive draws the
		/// closing edge back here, and under clipping this may be a clip intersection rather than
		/// the move point.
		/// </summary>
		int startX = 0, startY = 0;
		/// <summary>
		/// The unclipped move point, used by RegisterImage to clip the closing segment.
		/// </summary>
		int subpathX, subpathY;
		/// <summary>
		/// Last unclipped point and its outcode, which form the start of the next segment
		/// ReplaceReference clips.
		/// </summary>
		int previousX, previousY;
		int previousCode;
		PathState pathState = PathState.Empty;
		bool clipEnabled = false;
		int currentLine;

		internal EmulatorManager previousReason;

		BoundingBox clipBox=new BoundingBox();

		internal DriveInvoker(EmulatorManager manager)
		{
			previousReason = manager;
			queue = new QueueTable();
			partitionEditor = new PartitionEditor();
			strokeSettings = new SymbolEventArgs(queue, partitionEditor);
			strokePath = new DirectoryStack();
		}

		internal PdfFillMode BatchBuildEditor
		{
			get { return fillMode; }
			set { fillMode = value; }
		}

		/// <summary>
		/// Reset the rasterizer.
		/// </summary>
		internal void JoinLine()
		{
			// Also sets the fill mode back to winding and turns clipping off, so a caller that
			// keeps them must restore both, as ListAddin does.
			previousReason.IncreaseTextFile();
			this.fillMode = PdfFillMode.Winding;

			startX = startY = 0;
			pathState = PathState.Empty;
			clipEnabled = false;

			pathState = PathState.Empty;
			queue.CopyPackage();
			partitionEditor.CopyPackage();
		}

		/// <summary>
		/// Set a clipping rectangle
		/// </summary>
		internal void HideServer(double x1, double y1, double x2, double y2)
		{
			// Clip coordinates use the same 1/256 units as ClearConfig points; 10.5 becomes 2688.
			clipBox.X1 = (int)(x1 * 256);
			clipBox.Y1 = (int)(y1 * 256);
			clipBox.X2 = (int)(x2 * 256);
			clipBox.Y2 = (int)(y2 * 256);

			clipEnabled = true;
		}

		/// <summary>
		/// Processes one path command at the given point.
		/// </summary>
		internal void ClearConfig(double x, double y, int command)
		{
			// The StoreContext tests are tried in order and the first match wins; a close ignores
			// x and y.
			if (StoreContext.JoinLine(command))
			{
				RegisterImage();
			}
			else if (StoreContext.ExtractDeployment(command))
			{
				ListAddin((int)(x * 256), (int)(y * 256));
			}
			else if (StoreContext.JoinVector(command))
			{
				RemoveTemplate((int)(x * 256), (int)(y * 256));
			}
		}

		/// <summary>
		/// Moves to the given point, starting a new subpath.
		/// </summary>
		internal void ListAddin(int x, int y)
		{
			if (clipEnabled)
			{
				// When the manager's ExtractImage is set the rasterizer is reset, but the fill
				// mode and clip flag, which JoinLine clears, are put back.
				if (previousReason.ExtractImage)
				{
					PdfFillMode savedFillMode = fillMode;
					JoinLine();
					fillMode = savedFillMode;
					clipEnabled = true;
				}

				if (pathState == PathState.Open)
				{
					RegisterImage();
				}

				// The unclipped point is kept even when it lies outside the box, so the next
				// segment is clipped from its true start.
				previousX = subpathX = x;
				previousY = subpathY = y;

				pathState = PathState.Empty;

				previousCode = BuildAction(x, y, clipBox);

				// An outside move emits nothing and pathState stays Empty, so ReplaceReference
				// starts the subpath at the first clipped point inside.
				if (previousCode == 0) // inside
				{
					StartSubpath(x, y);
					return;
				}
			}
			else
			{
				StartSubpath(x, y);
			}
		}

		internal void RemoveTemplate(int x, int y)
		{
			if (clipEnabled)
			{
				ReplaceReference(x, y);
				return;
			}
			AddLine(x, y);
		}

		internal void RegisterImage()
		{
			if (pathState != PathState.Open)
			{
				return;
			}

			if (clipEnabled)
			{
				// Clips the closing segment back to the move point first; ExitDrive then joins the
				// last emitted point to startX, startY.
				ReplaceReference(subpathX, subpathY);
			}

			ExitDrive();
		}

		/// <summary>
		/// The shift by 9 yields coverage where 256 is a full pixel, and negative areas count like
		/// positive ones. Under even-odd the value folds with period 512, so 384 becomes 128.
		/// noAntialias thresholds the value to 0 or 255, and 256 is clamped to 255.
		/// </summary>
		internal int InsertOutline(int area, bool noAntialias)
		{
			int coverage = area >> 9;
			if (coverage < 0)
			{
				coverage = -coverage;
			}
			if (fillMode == PdfFillMode.EvenOdd)
			{
				coverage &= 0x1FF;
				if (coverage > 256)
				{
					coverage = 512 - coverage;
				}
			}
			if (noAntialias)
			{
				coverage = coverage > 127 ? 255 : 0;
			}
			if (coverage > 255)
			{
				coverage = 255;
			}
			return coverage;
		}

		internal bool GeneratePlugin()
		{
			RegisterImage();
			previousReason.JoinLine();
			// After the manager's JoinLine, a null EditIcon makes this return false and callers
			// skip scanning; otherwise scanning starts at the manager's nextData line.
			if (previousReason.EditIcon == null)
			{
				return false;
			}

			currentLine = previousReason.nextData;
			return true;
		}

		internal bool DeleteBookmark(DriveScope scanLine, bool noAntialias, double coverageScale)
		{
			bool hasLine = true;

			while (hasLine)
			{
				// handlerInstance is the last line, inclusive; passing it ends the sweep and makes
				// the method return false.
				if (currentLine > previousReason.handlerInstance)
				{
					hasLine = false;
				}
				else
				{
					scanLine.ExtractDeployment(currentLine);
					PathScope cell = previousReason.HideServer((uint)currentLine);
					int cover = 0;

					int scaledCover = 0;
					// cover is a running sum across the line, so each pixel right of a cell
					// inherits the cover of all cells to its left.
					while (cell != null)
					{
						int x = cell.activeValues;
						int area = cell.versionSet;
						// Neighbouring cells that share an x are merged, so one pixel gets one
						// alpha.
						for (cover += cell.keywordsMap; (cell = cell.valuesLength) != null && cell.activeValues == x;)
						{
							area += cell.versionSet;
							cover += cell.keywordsMap;
						}

						if (area != 0)
						{
							// Partial pixel: full cover minus the cell's area, with coverageScale
							// applied to cover only. With cover 256 and area 65536, (256<<9) -
							// 65536 = 65536, and 65536 >> 9 = 128, about half alpha.
							scaledCover = (int)(cover * coverageScale);

							int alpha = InsertOutline((scaledCover << 9) - area, noAntialias);

							if (alpha != 0)
							{
								scanLine.JoinVector(x, alpha);
							}
							// The partial pixel is done, so a following span starts one pixel to
							// its right.
							x++;
						}

						// Pixels between this cell and the next carry only the running cover, so
						// they are written as one span.
						if (cell != null && cell.activeValues > x)
						{
							scaledCover = (int)(cover * coverageScale);
							int spanAlpha = InsertOutline(scaledCover << 9, noAntialias);
							if (spanAlpha != 0)
							{
								scanLine.EditIcon(x, cell.activeValues - x, spanAlpha);
							}
						}
					} // while

					// Lines with no spans are skipped, so the caller only receives lines with
					// output.
					if (scanLine.SearchActivity() != 0)
					{
						break;
					}
					currentLine++;
				}
			}

			// The clip mask is applied and currentLine advanced, so the next call resumes on the
			// following line.
			if (hasLine)
			{
				scanLine.PublishTreeNode(currentLine);
				currentLine++;
			}

			return hasLine;
		}

		internal void GenerateDeployment(XmlFileType path, int startIndex = 0)
		{
			double x = 0;
			double y = 0;

			path.FindXmlFile(startIndex);
			int command;
			// Walking stops at the command that StoreContext.PublishTreeNode marks as the end.
			while (!StoreContext.PublishTreeNode(command = path.ExtractImage(ref x, ref y)))
			{
				ClearConfig(x, y, command);
			}
		}

		internal void AllocateTreeNode(DirectoryStack path, PdfMatrix matrix)
		{
			double x = 0;
			double y = 0;

			path.FindXmlFile(0);

			int command;
			// Same walk as GenerateDeployment, but always from index 0 and with each point
			// transformed by the matrix before scaling.
			while (!StoreContext.PublishTreeNode(command = path.ExtractImage(ref x, ref y)))
			{
				matrix.TransformPoint(ref x, ref y);
				ClearConfig(x, y, command);
			}
		}

		#region Private Region

		/// <summary>
		/// Starts a new subpath at the given point.
		/// </summary>
		void StartSubpath(int x, int y)
		{
			// Starting a new subpath closes the open one first, so each subpath sent to the
			// manager is closed.
			if (pathState == PathState.Open)
			{
				ExitDrive();
			}

			previousReason.SaveProcess(x, y);

			startX = x;
			startY = y;
			pathState = PathState.Open;
		}

		/// <summary>
		/// Adds a line to the given point.
		/// </summary>
		void AddLine(int x, int y)
		{
			// A line with no start point is dropped; after a close, lines continue from the last
			// point and reopen the subpath.
			if (pathState != PathState.Empty)
			{
				previousReason.BatchBuildEditor(x, y);
				pathState = PathState.Open;
			}
		}

		/// <summary>
		/// Close the latest line to draw.
		/// </summary>
		internal void ExitDrive()
		{
			if (pathState == PathState.Open)
			{
				previousReason.BatchBuildEditor(startX, startY);
				pathState = PathState.Closed;
			}
		}

		/// <summary>
		/// Just as line with clipping test
		/// </summary>
		internal void ReplaceReference(int x, int y)
		{
			int xc, code = BuildAction(x, y, clipBox);

			// Equal nonzero outcodes put both ends beyond the same box edge, so the segment is
			// skipped; equal zero codes mean it lies inside and is passed on unchanged.
			if (previousCode == code)
			{
				if (code == 0) // inside
				{
					if (pathState == PathState.Empty)
					{
						StartSubpath(x, y);
					}
					else
					{
						AddLine(x, y);
					}
				}
			}
			else
			{
				int ix, iy;
				int[] px = new int[4];
				int[] py = new int[4];

				// The clipper can also return box corners, so the emitted outline follows the box
				// edge where the segment ran outside it.
				int edgeCountClip = UpdateMethod(previousX, previousY, x, y, clipBox, px, py);

				xc = 0;
				while (edgeCountClip-- > 0)
				{
					ix = px[xc];
					iy = py[xc];
					if (pathState == PathState.Empty)
					{
						StartSubpath(ix, iy);
					}
					else
					{
						AddLine(ix, iy);
					}

					xc++; // Next point
				}
			}

			// The unclipped end becomes the start of the next segment.
			previousCode = code;

			previousX = x;
			previousY = y;
		}

		/// <summary>
		/// Computes the clipping outcode of a point.
		/// </summary>
		internal int BuildAction(int x, int y, BoundingBox box)
		{
			// Bit 1 is x > X2, bit 2 is y > Y2, bit 4 is x < X1 and bit 8 is y < Y1; x < X1 with y
			// > Y2 gives 6, and 0 means inside or on the box.
			int codeX = x < box.X1 ? 1 : 0;
			int codeY = y < box.Y1 ? 1 : 0;
			int result = x > box.X2 ? 1 : 0;
			int tempCode = y > box.Y2 ? 1 : 0;

			return result | (tempCode << 1) | (codeX << 2) | (codeY << 3);
		}

		/// <summary>
		/// Liang-Barsky line clip
		/// </summary>
		internal int UpdateMethod(int x0, int y0, int x1, int y1, BoundingBox box, int[] outX, int[] outY)
		{
			int index = 0;
			double deltax = x1 - x0;
			double deltay = y1 - y0;
			int count = 0;
			// A zero delta is replaced by a tiny signed one so the divisions below stay finite; it
			// is negative when x0 lies past X1.
			if (deltax == 0)
			{
				deltax = (x0 > box.X1) ? -0.000000000000000000000000000001f : 0.000000000000000000000000000001f;
			}
			float xtmin, xtmax;
			// xtmin is the x edge the segment reaches first and xtmax the one it leaves by; ytmin
			// and ytmax below work the same way.
			if (deltax > 0)
			{
				xtmin = box.X1;
				xtmax = box.X2;
			}
			else
			{
				xtmin = box.X2;
				xtmax = box.X1;
			}

			double tx0 = (xtmin - x0) / deltax;
			if (deltay == 0)
			{
				deltay = (y0 > box.Y1) ? -0.000000000000000000000000000001f : 0.000000000000000000000000000001f;
			}
			double ytmin, ytmax;
			if (deltay > 0)
			{
				ytmin = box.Y1;
				ytmax = box.Y2;
			}
			else
			{
				ytmin = box.Y2;
				ytmax = box.Y1;
			}
			double ty0 = (ytmin - y0) / deltay;
			double dt0, dt1;
			// dt0 and dt1 are the earlier and later of the two entry parameters, where 0 is the
			// segment's start and 1 its end.
			if (tx0 < ty0)
			{
				dt0 = tx0;
				dt1 = ty0;
			}
			else
			{
				dt0 = ty0;
				dt1 = tx0;
			}

			// If both entries lie beyond t = 1, the segment ends before reaching the box and
			// nothing is written.
			if (dt0 <= 1)
			{
				// An entry after the start writes the entry corner (xtmin, ytmin).
				if (0 < dt0)
				{
					outX[index] = (int)xtmin;
					outY[index] = (int)ytmin;
					index++;
					count++;
				}
				if (dt1 <= 1)
				{
					double tx1 = (xtmax - x0) / deltax;
					double ty1 = (ytmax - y0) / deltay;
					double dt0_e = (tx1 < ty1) ? tx1 : ty1;
					// When dt1 is at most the first exit, the segment crosses the box. It writes
					// the entry point on the edge entered last, if that lies after the start. It
					// then writes the exit point or, when the exit lies beyond t = 1, the
					// segment's own end.
					if (dt1 > 0 || dt0_e > 0)
					{
						if (dt1 <= dt0_e)
						{
							if (dt1 > 0)
							{
								if (tx0 > ty0)
								{
									outX[index] = (int)(xtmin + 0.5);
									outY[index] = (int)(y0 + deltay * tx0 + 0.5);
								}
								else
								{
									outX[index] = (int)(x0 + deltax * ty0 + 0.5);
									outY[index] = (int)(ytmin + 0.5);
								}

								index++;
								count++;
							}
							if (dt0_e < 1)
							{
								if (tx1 < ty1)
								{
									outX[index] = (int)(xtmax + 0.5);
									outY[index] = (int)(y0 + deltay * tx1 + 0.5);
								}
								else
								{
									outX[index] = (int)(x0 + deltax * ty1 + 0.5);
									outY[index] = (int)(ytmax + 0.5);
								}
							}
							else
							{
								outX[index] = x1;
								outY[index] = y1;
							}

							index++;
							count++;
						}
						else
						{
							// Otherwise the segment passes the box without entering it, and a
							// turning corner is written instead.
							if (tx0 > ty0)
							{
								outX[index] = (int)(xtmin + 0.5);
								outY[index] = (int)(ytmax + 0.5);
							}
							else
							{
								outX[index] = (int)(xtmax + 0.5);
								outY[index] = (int)(ytmin + 0.5);
							}
							index++;
							count++;
						}
					}
				}
			}

			// At most three points are written per call.
			return count;
		} //  LiangBarskyLineClip

		internal double ChangePane(XmlFileType path, StrokeContext stroke, PdfMatrix matrix, double dashScale = 1.0, bool option = false, bool reduceWidth = false)
		{
			double scale = TemplateInfo.ConnectComponent(matrix);

			double lineWidth = stroke.LineWidth;
			// A device width under 0.3 is widened to one device unit: width 0.1 at scale 2 gives
			// 0.2, so the width becomes 0.5.
			if (lineWidth * scale < 0.3)
			{
				lineWidth = 1 / scale;
			}

			// reduceWidth thins widths of 1 or more by 30 percent.
			if (lineWidth >= 1 && reduceWidth)
			{
				lineWidth *= 0.7;
			}

			if (stroke.DashPattern == null || stroke.DashPattern.Length == 0)
			{
				strokeSettings.PrintBookmark();

				strokeSettings.SaveResource = stroke.LineJoin;
				strokeSettings.UpdateXmlFile = stroke.LineCap;
				strokeSettings.UpdateMethod = (float)stroke.MiterLimit;
				strokeSettings.BuildAction = (float)lineWidth;


				strokePath.JoinVector(path, strokeSettings);
				AllocateTreeNode(strokePath, matrix);
			}
			else
			{
				EmulatorTree dasher = new EmulatorTree();
				double[] dashList = stroke.DashPattern;
				// An odd-length pattern is repeated once so on and off values pair up: [2, 1, 4]
				// becomes [2, 1, 4, 2, 1, 4].
				if ((dashList.Length & 1) == 1)
				{
					// odd number
					double[] newdashList = new double[dashList.Length * 2];
					Array.Copy(dashList, 0, newdashList, 0, dashList.Length);
					Array.Copy(dashList, 0, newdashList, dashList.Length, dashList.Length);
					dashList = newdashList;
				}

				for (int i = 0; i < dashList.Length; i += 2)
				{
					double dashOn = dashList[i];

					// Near-zero dashes become about 0.1 and negative gaps become 0; both, like the
					// phase, are scaled by dashScale.
					if (dashOn <= 1e-6f)
					{
						dashOn = 0.10000000149011612;
					}

					double dashOff = dashList[i + 1];
					if (dashOff < 0)
					{
						dashOff = 0f;
					}

					dasher.ClearPane(dashOn * dashScale, dashOff * dashScale);

				}

				dasher.NavigateStore(stroke.DashPhase * dashScale);

				strokeSettings.PrintBookmark();

				strokeSettings.SaveResource = stroke.LineJoin;
				strokeSettings.UpdateXmlFile = stroke.LineCap;
				strokeSettings.UpdateMethod = (float)stroke.MiterLimit;
				strokeSettings.BuildAction = (float)lineWidth;

				DirectoryStack tempDash = new DirectoryStack();

				// The path is split into dashes first, and the dashed path is then outlined with
				// the stroke settings.
				tempDash.JoinVector(path, dasher);
				strokePath.JoinVector(tempDash, strokeSettings);
				AllocateTreeNode(strokePath, matrix);
			}

			// Returns 2.5 only when the stroke's own width is under 0.1, the adjusted device width
			// is under 0.75 and reduceWidth is off; otherwise it returns 1.0.
			return (!(stroke.LineWidth < 0.1) || !(lineWidth * scale < 0.75) || reduceWidth) ? 1.0 : 2.5;
		}

		#endregion
	}
}
