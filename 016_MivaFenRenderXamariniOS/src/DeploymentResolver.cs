/*
 * Turns path commands into coverage cells, then sweeps those cells one scanline at a time into
 * spans with 0-255 alpha. Points are multiplied by 256 on entry, so cells and the optional clip
 * box use 1/256-pixel units. With clipping on, every segment is first cut against clipBox, using
 * the last point and its outcode. A pass runs HideGroup, optionally OrderVector, then
 * ViewActivator, BuildBuilder or SearchToolbar. After that it calls AddRegistry once and
 * DetachConnection until that returns false.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class DeploymentResolver
	{
		private enum PathState
		{
			Initial,
			Started,
			Closed
		}

		private enum SubpixelScale
		{
			Scale = 0x100,
			Mask = 0xff,
			DoubleScale = 0x200,
			DoubleMask = 0x1ff
		}

		private MethodList methodList;

		private DeviceCollection deviceCollection;

		private ActivitySet stroker;

		private ContextSet strokedPath;

		private const int InitialState = 0;

		private const int StartedState = 1;

		private const int ClosedState = 2;

		private PdfFillMode fillMode = PdfFillMode.Nonzero;

		private int startX = 0;

		private int startY = 0;

		private int subpathX;

		private int subpathY;

		private int lastX;

		private int lastY;

		private int lastClipCode;

		private PathState pathState = PathState.Initial;

		private BoundingBox clipBox = new BoundingBox();

		private bool clipEnabled;

		private int currentScanline;

		internal ConfigToken reasonAvailable;

		internal PdfFillMode ClearToolbar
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

		internal DeploymentResolver(ConfigToken cells)
		{
			reasonAvailable = cells;
			this.methodList = new MethodList();
			deviceCollection = new DeviceCollection();
			stroker = new ActivitySet(this.methodList, deviceCollection);
			strokedPath = new ContextSet();
		}

		/// <summary>
		/// Restores the defaults for a new pass: cells are discarded, the fill mode is nonzero and
		/// clipping is off. clipBox keeps its values but is ignored until OrderVector turns
		/// clipping on again.
		/// </summary>
		internal void HideGroup()
		{
			reasonAvailable.DisposeAspect();
			fillMode = PdfFillMode.Nonzero;
			startX = 0;
			startY = 0;
			pathState = PathState.Initial;
			clipEnabled = false;
			pathState = PathState.Initial;
			methodList.RebuildSolution();
			deviceCollection.RebuildSolution();
		}

		/// <summary>
		/// The box uses the same 1/256 units as path points, so x1 = 1.5 becomes 384, and it stays
		/// in effect until HideGroup.
		/// </summary>
		internal void OrderVector(double x1, double y1, double x2, double y2)
		{
			clipBox.X1 = (int)(x1 * 256.0);
			clipBox.Y1 = (int)(y1 * 256.0);
			clipBox.X2 = (int)(x2 * 256.0);
			clipBox.Y2 = (int)(y2 * 256.0);
			clipEnabled = true;
		}

		/// <summary>
		/// Commands that match none of the three FileLoader tests are ignored. Only points sent to
		/// AddImage or RegisterOptions are scaled, while SortOptions uses the stored subpath start.
		/// </summary>
		internal void CleanDirectory(double x, double y, int command)
		{
			if (FileLoader.OrderVector(command))
			{
				SortOptions();
			}
			else if (FileLoader.RegisterAction(command))
			{
				AddImage((int)(x * 256.0), (int)(y * 256.0));
			}
			else if (FileLoader.ClearProject(command))
			{
				RegisterOptions((int)(x * 256.0), (int)(y * 256.0));
			}
		}

		/// <summary>
		/// With clipping on, the start is kept for a later close and reaches the cell store only
		/// when it lies inside clipBox. Otherwise the first clipped line enters at the box edge.
		/// </summary>
		internal void AddImage(int x, int y)
		{
			if (clipEnabled)
			{
				// When the cell store asks for it, the cells and path state are reset before a new subpath begins.
				if (reasonAvailable.AllocateEditor)
				{
					reasonAvailable.DisposeAspect();
					pathState = PathState.Initial;
				}

				if (pathState == PathState.Started)
				{
					SortOptions();
				}

				lastX = (subpathX = x);
				lastY = (subpathY = y);
				pathState = PathState.Initial;
				lastClipCode = IncreaseLine(x, y, clipBox);

				if (lastClipCode == 0)
				{
					NavigateXmlFile(x, y);
				}
			}
			else
			{
				NavigateXmlFile(x, y);
			}
		}

		internal void RegisterOptions(int x, int y)
		{
			if (clipEnabled)
			{
				CloseStore(x, y);
			}
			else
			{
				CloneForm(x, y);
			}
		}

		/// <summary>
		/// Under clipping, the closing segment back to the kept subpath start is clipped first.
		/// OpenProject then adds the final line to the last start given to the cell store.
		/// </summary>
		internal void SortOptions()
		{
			if (pathState != PathState.Started)
			{
				return;
			}

			if (clipEnabled)
			{
				CloseStore(subpathX, subpathY);
			}

			OpenProject();
		}

		/// <summary>
		/// Callers shift cover left by 9, so area &gt;&gt; 9 returns to cover units. Even-odd folds
		/// the value modulo 512: 300 becomes 212 and 512 becomes 0. Aliased output snaps to 0 or
		/// 255 at the 127 threshold, and larger values are clamped, so 600 gives 255.
		/// </summary>
		internal int ProcessFile(int area, bool aliased)
		{
			int coverage = area >> 9;

			if (coverage < 0)
			{
				coverage = -coverage;
			}

			if (fillMode == PdfFillMode.EvenOdd)
			{
				coverage &= 0x1ff;

				if (coverage > 256)
				{
					coverage = 512 - coverage;
				}
			}

			if (aliased)
			{
				coverage = ((coverage <= 127) ? 0 : 255);
			}

			if (coverage > 255)
			{
				coverage = 255;
			}

			return coverage;
		}

		/// <summary>
		/// Must run after all geometry is added. It closes any open subpath and finishes the cell
		/// store, returning false when ResolvePane is null. On true, the sweep starts at the
		/// store's timerMap row.
		/// </summary>
		internal bool AddRegistry()
		{
			SortOptions();
			reasonAvailable.OrderVector();

			if (reasonAvailable.ResolvePane == null)
			{
				return false;
			}

			currentScanline = reasonAvailable.timerMap;
			return true;
		}

		/// <summary>
		/// Each call moves on to the next row that yields spans, skipping empty rows, and returns
		/// false once currentScanline passes containerCount. Cells sharing an x are merged. Cover
		/// is a running sum across the row, so the gap up to the next cell's x is filled from cover
		/// alone.
		/// </summary>
		internal bool DetachConnection(MemoryList spans, bool aliased, double coverScale)
		{
			bool result = true;

			while (result)
			{
				if (currentScanline > reasonAvailable.containerCount)
				{
					result = false;
				}
				else
				{
					spans.RegisterAction(currentScanline);
					NetworkAttribute cell = reasonAvailable.CleanDirectory((uint)currentScanline);
					int cover = 0;
					int scaledCover = 0;

					while (cell != null)
					{
						int x = cell.managerCache;
						int area = cell.cancelPosition;
						cover += cell.handlerInitialized;

						while ((cell = cell.idCache) != null)
						{
							if (cell.managerCache != x)
							{
								break;
							}

							area += cell.cancelPosition;
							cover += cell.handlerInitialized;
						}

						// A nonzero area means an edge crosses this pixel, so the pixel gets its
						// own alpha from cover minus area, and the following run starts at x + 1.
						if (area != 0)
						{
							// coverScale stretches cover before the shift, so cover 100 with scale
							// 2.5 becomes 250.
							scaledCover = (int)((double)cover * coverScale);
							int alpha = ProcessFile((scaledCover << 9) - area, aliased);

							if (alpha != 0)
							{
								spans.ClearProject(x, alpha);
							}

							x++;
						}

						if (cell != null && cell.managerCache > x)
						{
							scaledCover = (int)((double)cover * coverScale);
							int alpha = ProcessFile(scaledCover << 9, aliased);

							if (alpha != 0)
							{
								spans.ResolvePane(x, cell.managerCache - x, alpha);
							}
						}
					}

					// A row with spans stops the search while result is still true, and the row is
					// recorded before currentScanline advances.
					if (spans.EditGroup() != 0)
					{
						break;
					}

					currentScanline++;
				}
			}

			if (result)
			{
				spans.ConnectBookmark(currentScanline);
				currentScanline++;
			}

			return result;
		}

		internal void ViewActivator(PartitionStream path, int startIndex = 0)
		{
			double x = 0.0;
			double y = 0.0;
			path.UpdatePath(startIndex);

			int command;

			while (!FileLoader.ConnectBookmark(command = path.AllocateEditor(ref x, ref y)))
			{
				CleanDirectory(x, y, command);
			}
		}

		internal void BuildBuilder(ContextSet path, PdfMatrix matrix)
		{
			double x = 0.0;
			double y = 0.0;
			path.UpdatePath(0);

			int command;

			while (!FileLoader.ConnectBookmark(command = path.AllocateEditor(ref x, ref y)))
			{
				// Points are transformed before the 256 scaling, so the matrix works in the path's
				// own units.
				matrix.TransformPoint(ref x, ref y);
				CleanDirectory(x, y, command);
			}
		}

		/// <summary>
		/// Any open subpath is closed before the cursor moves; startX and startY mark where a close
		/// returns to.
		/// </summary>
		private void NavigateXmlFile(int x, int y)
		{
			if (pathState == PathState.Started)
			{
				OpenProject();
			}

			reasonAvailable.ClearToolbar(x, y);
			startX = x;
			startY = y;
			pathState = PathState.Started;
		}

		/// <summary>
		/// Lines are dropped until a subpath has started.
		/// </summary>
		private void CloneForm(int x, int y)
		{
			if (pathState != PathState.Initial)
			{
				reasonAvailable.HideGroup(x, y);
				pathState = PathState.Started;
			}
		}

		internal void OpenProject()
		{
			if (pathState == PathState.Started)
			{
				reasonAvailable.HideGroup(startX, startY);
				pathState = PathState.Closed;
			}
		}

		/// <summary>
		/// If both ends share an outcode, the line is added when that code is zero and skipped when
		/// both ends lie off the same side. Otherwise the points from ProcessDisk are added in
		/// order, and the first becomes a move when no subpath has started.
		/// </summary>
		internal void CloseStore(int x, int y)
		{
			int clipCode = IncreaseLine(x, y, clipBox);

			if (lastClipCode == clipCode)
			{
				if (clipCode == 0)
				{
					if (pathState == PathState.Initial)
					{
						NavigateXmlFile(x, y);
					}
					else
					{
						CloneForm(x, y);
					}
				}
			}
			else
			{
				int[] xs = new int[4];
				int[] ys = new int[4];
				int count = ProcessDisk(lastX, lastY, x, y, clipBox, xs, ys);
				int index = 0;

				while (count-- > 0)
				{
					if (pathState == PathState.Initial)
					{
						NavigateXmlFile(xs[index], ys[index]);
					}
					else
					{
						CloneForm(xs[index], ys[index]);
					}

					index++;
				}
			}

			lastClipCode = clipCode;
			lastX = x;
			lastY = y;
		}

		/// <summary>
		/// Bit 1 means x &gt; X2, bit 2 means y &gt; Y2, bit 4 means x &lt; X1 and bit 8 means y
		/// &lt; Y1, with zero meaning inside. For example, x &lt; X1 with y &gt; Y2 gives 4 | 2 =
		/// 6.
		/// </summary>
		internal int IncreaseLine(int x, int y, BoundingBox box)
		{
			int left = (x < box.X1) ? 1 : 0;
			int top = (y < box.Y1) ? 1 : 0;
			int right = (x > box.X2) ? 1 : 0;
			int bottom = (y > box.Y2) ? 1 : 0;

			return right | (bottom << 1) | (left << 2) | (top << 3);
		}

		/// <summary>
		/// Clips by the line parameter t, where t in (0, 1] lies on the segment. A zero delta
		/// becomes ±1e-30 so the divisions stay finite and point toward the box. Up to three points
		/// are written in t order. A segment that misses the box still writes a box corner, so the
		/// outline runs along the border.
		/// </summary>
		internal int ProcessDisk(int x1, int y1, int x2, int y2, BoundingBox box, int[] xs, int[] ys)
		{
			int index = 0;
			double dx = x2 - x1;
			double dy = y2 - y1;
			int count = 0;

			if (dx == 0.0)
			{
				dx = ((x1 > box.X1) ? (-1E-30f) : 1E-30f);
			}

			float xIn;
			float xOut;

			if (dx > 0.0)
			{
				xIn = box.X1;
				xOut = box.X2;
			}
			else
			{
				xIn = box.X2;
				xOut = box.X1;
			}

			double tInX = (xIn - x1) / dx;

			if (dy == 0.0)
			{
				dy = ((y1 > box.Y1) ? (-1E-30f) : 1E-30f);
			}

			double yIn;
			double yOut;

			if (dy > 0.0)
			{
				yIn = box.Y1;
				yOut = box.Y2;
			}
			else
			{
				yIn = box.Y2;
				yOut = box.Y1;
			}

			double tInY = (yIn - y1) / dy;
			double tIn1;
			double tIn2;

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

			if (tIn1 <= 1.0)
			{
				if (0.0 < tIn1)
				{
					xs[index] = (int)xIn;
					ys[index] = (int)yIn;
					index++;
					count++;
				}

				if (tIn2 <= 1.0)
				{
					double tOutX = (xOut - x1) / dx;
					double tOutY = (yOut - y1) / dy;
					double tOut1 = (tOutX < tOutY) ? tOutX : tOutY;

					if (tIn2 > 0.0 || tOut1 > 0.0)
					{
						if (tIn2 <= tOut1)
						{
							if (tIn2 > 0.0)
							{
								if (tInX > tInY)
								{
									xs[index] = (int)(xIn + 0.5);
									ys[index] = (int)(y1 + dy * tInX + 0.5);
								}
								else
								{
									xs[index] = (int)(x1 + dx * tInY + 0.5);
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
									ys[index] = (int)(y1 + dy * tOutX + 0.5);
								}
								else
								{
									xs[index] = (int)(x1 + dx * tOutY + 0.5);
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
		/// Outlines the path with the stroker, going through the dasher first when a dash pattern
		/// is set. That outline is then filled through BuildBuilder with the same matrix.
		/// </summary>
		internal double SearchToolbar(PartitionStream path, StrokeContext stroke, PdfMatrix matrix, double dashScale = 1.0, bool clipToBounds = false, bool thinLines = false)
		{
			double scale = MemoryType.OrderServer(matrix);
			double lineWidth = stroke.LineWidth;

			// Widths under 0.3 device pixels are raised to one device pixel: width 0.1 at scale 2
			// gives 0.2, so the width becomes 0.5.
			if (lineWidth * scale < 0.3)
			{
				lineWidth = 1.0 / scale;
			}

			if (lineWidth >= 1.0 & thinLines)
			{
				lineWidth *= 0.7;
			}

			if (stroke.DashPattern == null || stroke.DashPattern.Length == 0)
			{
				this.stroker.FindEmulator();
				this.stroker.CloneNetwork = stroke.LineJoin;
				this.stroker.SaveConnection = stroke.LineCap;
				this.stroker.ProcessDisk = (float)stroke.MiterLimit;
				this.stroker.IncreaseLine = (float)lineWidth;
				this.strokedPath.ClearProject(path, this.stroker);
				BuildBuilder(this.strokedPath, matrix);
			}
			else
			{
				DockingPaneSerializer dasher = new DockingPaneSerializer();
				double[] dashPattern = stroke.DashPattern;

				// An odd pattern is repeated to form on/off pairs: [2, 1, 4] becomes [2, 1, 4, 2,
				// 1, 4].
				if (dashPattern.Length % 2 == 1)
				{
					double[] doubled = new double[dashPattern.Length * 2];
					Array.Copy(dashPattern, 0, doubled, 0, dashPattern.Length);
					Array.Copy(dashPattern, 0, doubled, dashPattern.Length, dashPattern.Length);
					dashPattern = doubled;
				}

				for (int i = 0; i < dashPattern.Length; i += 2)
				{
					double dashLength = dashPattern[i];

					// Dashes of about 1e-6 or less are lengthened to about 0.1, and negative gaps
					// become zero.
					if (dashLength <= 9.9999999747524271E-07)
					{
						dashLength = 0.10000000149011612;
					}

					double gapLength = dashPattern[i + 1];

					if (gapLength < 0.0)
					{
						gapLength = 0.0;
					}

					dasher.NavigateXmlFile(dashLength * dashScale, gapLength * dashScale);
				}

				dasher.CloneForm(stroke.DashPhase * dashScale);
				this.stroker.FindEmulator();
				this.stroker.CloneNetwork = stroke.LineJoin;
				this.stroker.SaveConnection = stroke.LineCap;
				this.stroker.ProcessDisk = (float)stroke.MiterLimit;
				this.stroker.IncreaseLine = (float)lineWidth;
				ContextSet dashedPath = new ContextSet();
				dashedPath.ClearProject(path, dasher);
				this.strokedPath.ClearProject(dashedPath, this.stroker);
				BuildBuilder(this.strokedPath, matrix);
			}

			// Returns 2.5 only when the width is below 0.1, its device width stays under 0.75 and
			// thinLines is off: width 0.08 at scale 5 gives 0.4 and returns 2.5. A raised width is
			// one device pixel, so it returns 1.0.
			if (!(stroke.LineWidth < 0.1) || !(lineWidth * scale < 0.75) || thinLines)
			{
				return 1.0;
			}

			return 2.5;
		}
	}
}
