/*
 * Turns path commands into rasterizer calls in 24.8 fixed point (coordinates × 256) and reads the
 * resulting cells back as coverage spans. Fill and stroke paths enter through OpenPane or
 * SearchDatabase, and each command is routed to close, move or line handling. When clip bounds are
 * set, each point gets an outcode and crossing segments are clipped before reaching the
 * rasterizer. After SavePane, repeated PublishCommand calls walk the cell rows, turn accumulated
 * area and cover into alpha using the fill rule, and fill a PathSettings. PublishStore first
 * builds stroke outlines, with optional dashing, and then feeds them through the same path.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class SymbolTable
	{
		internal SymbolTable (DockingPaneLoader rasterizer)
		{
			fillMode = PdfFillMode.Winding;

			subpathStartX = 0;
			subpathStartY = 0;

			subpathState = SubpathState.Empty;
			hasClipBounds = false;
			clipBounds = new BoundingBox ();

			firstAddress = rasterizer;

			lm = new CommandSerializer ();
			flattenedPath = new EditorLoader ();

			stroker = new GroupList (lm, flattenedPath);

			strokedPath = new ActivityInfo ();
		}

		internal PdfFillMode DetachQueue {
			get { return fillMode; }
			set { fillMode = value; }
		}

		internal void ExtractFile ()
		{
			firstAddress.UncheckEmulator ();

			fillMode = PdfFillMode.Winding;

			subpathStartX = 0;
			subpathStartY = 0;

			subpathState = SubpathState.Empty;
			hasClipBounds = false;

			lm.IncreaseDevice ();
			flattenedPath.IncreaseDevice ();
		}

		/// <summary>
		/// Stored in the same 24.8 fixed point as path points, so a bound of 1.5 becomes 384.
		/// </summary>
		internal void ReduceSymbol (double minX, double minY, double maxX, double maxY)
		{
			clipBounds.X1 = (int)(minX * 256d);
			clipBounds.Y1 = (int)(minY * 256d);
			clipBounds.X2 = (int)(maxX * 256d);
			clipBounds.Y2 = (int)(maxY * 256d);

			hasClipBounds = true;
		}

		/// <summary>
		/// The first matching AssemblyScope test wins: close the subpath, start a new one, or add a
		/// line; any other command is ignored.
		/// </summary>
		internal void UnregisterAddin (double x, double y, int command)
		{
			if (AssemblyScope.ReduceSymbol (command))
			{
				OpenTreeNode ();
				return;
			}

			if (AssemblyScope.CheckDomain (command))
			{
				DeleteQueue ((int)(x * 256d), (int)(y * 256d));
				return;
			}

			if (AssemblyScope.PrintXmlFile (command))
				UnregisterOptions ((int)(x * 256d), (int)(y * 256d));
		}

		/// <summary>
		/// ExtractFile clears the fill mode and the clip flag, so both are restored after a reset.
		/// A start point outside the clip box is only recorded; the subpath begins once clipping
		/// brings an edge inside.
		/// </summary>
		internal void DeleteQueue (int x, int y)
		{
			if (hasClipBounds)
			{
				if (firstAddress.InsertXmlFile)
				{
					PdfFillMode keptFillMode = fillMode;
					ExtractFile ();
					fillMode = keptFillMode;
					hasClipBounds = true;
				}

				if (subpathState == SubpathState.Open)
					OpenTreeNode ();

				prevX = firstX = x;
				prevY = firstY = y;
				subpathState = SubpathState.Empty;

				prevOutcode = AllocateClient (x, y, clipBounds);
				if (prevOutcode == 0)
					StartSubpath (x, y);
			}
			else
				StartSubpath (x, y);
		}

		internal void UnregisterOptions (int x, int y)
		{
			if (hasClipBounds)
			{
				DisconnectClient (x, y);
				return;
			}

			AddLine (x, y);
		}

		/// <summary>
		/// With clipping, the closing edge back to the first point also goes through the clipper
		/// before Exit draws the final line to the subpath start.
		/// </summary>
		internal void OpenTreeNode ()
		{
			if (subpathState != SubpathState.Open)
				return;

			if (hasClipBounds)
				DisconnectClient (firstX, firstY);

			Exit ();
		}

		/// <summary>
		/// area &gt;&gt; 9 turns accumulated area into 0..256 coverage; under Alternate the value
		/// folds every 512, so 300 becomes 212 and 512 becomes 0, while nonzero winding only clamps
		/// to 255. Aliased output thresholds at 127.
		/// </summary>
		internal int ReplaceBitmap (int area, bool aliased)
		{
			int coverage = area >> 9;

			if (coverage < 0)
				coverage = -coverage;

			if (fillMode == PdfFillMode.Alternate)
			{
				coverage &= 511;
				if (coverage > 256)
					coverage = 512 - coverage;
			}

			if (aliased)
				coverage = coverage > 127 ? 255 : 0;

			if (coverage > 255)
				coverage = 255;

			return coverage;
		}

		/// <summary>
		/// Closes any open subpath and prepares the rasterizer; returns false when no cells exist,
		/// otherwise rewinds the scanline cursor to the rasterizer's first row.
		/// </summary>
		internal bool SavePane ()
		{
			OpenTreeNode ();
			firstAddress.ReduceSymbol ();

			if (firstAddress.ClearBookmark == null)
				return false;

			scanline = firstAddress.pathSet;
			return true;
		}

		/// <summary>
		/// Skips empty rows until one produces spans, applies OrderProcess to it and advances the
		/// cursor; returns false once the cursor passes the rasterizer's last row. coverageScale
		/// scales cover but not the area correction.
		/// </summary>
		internal bool PublishCommand (PathSettings spans, bool aliased, double coverageScale)
		{
			bool more = true;

			while (more)
			{
				if (scanline > firstAddress.pathInitialized)
					more = false;
				else
				{
					spans.CheckDomain (scanline);

					RegistryInfo cell = firstAddress.UnregisterAddin ((uint)scanline);
					int cover = 0;
					int scaledCover = 0;

					while (cell != null)
					{
						int x = cell.activeOptions;
						int area = cell.cancelID;
						cover += cell.messageCount;

						// Cells sharing an x are summed before any alpha is emitted.
						while ((cell = cell.versionPosition) != null)
						{
							if (cell.activeOptions != x)
								break;

							area += cell.cancelID;
							cover += cell.messageCount;
						}

						int alpha;

						// A nonzero area means the boundary crosses this pixel, so it gets its own
						// partial alpha and the run starts one pixel later.
						if (area != 0)
						{
							scaledCover = (int)(cover * coverageScale);
							alpha = ReplaceBitmap ((scaledCover << 9) - area, aliased);
							if (alpha != 0)
								spans.PrintXmlFile (x, alpha);
							x++;
						}

						// Pixels strictly between this cell and the next share the accumulated
						// cover, for example cover 256 gives 256 << 9, then 256 after >> 9,
						// clamped to 255.
						if (cell != null && cell.activeOptions > x)
						{
							scaledCover = (int)(cover * coverageScale);
							alpha = ReplaceBitmap (scaledCover << 9, aliased);
							if (alpha != 0)
								spans.ClearBookmark (x, cell.activeOptions - x, alpha);
						}
					}

					// Stops at the first row with spans so the caller consumes one row per call.
					if (spans.AddStub () != 0)
						break;

					scanline++;
				}
			}

			if (more)
			{
				spans.OrderProcess (scanline);
				scanline++;
			}

			return more;
		}

		/// <summary>
		/// Rewinds the source at start and replays commands until AssemblyScope.OrderProcess marks
		/// the end.
		/// </summary>
		internal void OpenPane (DeviceStack source, int start = 0)
		{
			double x = 0d;
			double y = 0d;

			source.DisableComponent (start);

			int command;
			while (!AssemblyScope.OrderProcess (command = source.InsertXmlFile (ref x, ref y)))
				UnregisterAddin (x, y, command);
		}

		/// <summary>
		/// Like OpenPane from the beginning, but each point is transformed by the matrix before it
		/// is dispatched.
		/// </summary>
		internal void SearchDatabase (ActivityInfo source, PdfMatrix matrix)
		{
			double x = 0d;
			double y = 0d;

			source.DisableComponent (0);

			int command;
			while (!AssemblyScope.OrderProcess (command = source.InsertXmlFile (ref x, ref y)))
			{
				matrix.TransformPoint (ref x, ref y);
				UnregisterAddin (x, y, command);
			}
		}

		private void StartSubpath (int x, int y)
		{
			if (subpathState == SubpathState.Open)
				Exit ();

			firstAddress.DetachQueue (x, y);

			subpathStartX = x;
			subpathStartY = y;
			subpathState = SubpathState.Open;
		}

		/// <summary>
		/// A line with no start point is dropped; after a close, it marks the subpath open again so
		/// Exit will close it.
		/// </summary>
		private void AddLine (int x, int y)
		{
			if (subpathState != SubpathState.Empty)
			{
				firstAddress.ExtractFile (x, y);
				subpathState = SubpathState.Open;
			}
		}

		internal void Exit ()
		{
			if (subpathState == SubpathState.Open)
			{
				firstAddress.ExtractFile (subpathStartX, subpathStartY);
				subpathState = SubpathState.Closed;
			}
		}

		/// <summary>
		/// Equal outcodes mean the segment is either wholly inside, so it passes straight through,
		/// or outside on the same sides, so it is dropped; otherwise the clipped points replace it.
		/// </summary>
		internal void DisconnectClient (int x, int y)
		{
			int outcode = AllocateClient (x, y, clipBounds);

			if (prevOutcode == outcode)
			{
				if (outcode == 0)
				{
					if (subpathState == SubpathState.Empty)
						StartSubpath (x, y);
					else
						AddLine (x, y);
				}
			}
			else
			{
				int[] clippedX = new int[4];
				int[] clippedY = new int[4];

				int count = IncreaseStore (prevX, prevY, x, y, clipBounds, clippedX, clippedY);
				int index = 0;

				while (count-- > 0)
				{
					if (subpathState == SubpathState.Empty)
						StartSubpath (clippedX[index], clippedY[index]);
					else
						AddLine (clippedX[index], clippedY[index]);

					index++;
				}
			}

			prevOutcode = outcode;
			prevX = x;
			prevY = y;
		}

		/// <summary>
		/// Outcode bits are right 1, bottom 2, left 4 and top 8; a point left of X1 and below Y2
		/// gives 4 | 2 = 6, and 0 means inside.
		/// </summary>
		internal int AllocateClient (int x, int y, BoundingBox bounds)
		{
			int left = x < bounds.X1 ? 1 : 0;
			int top = y < bounds.Y1 ? 1 : 0;
			int right = x > bounds.X2 ? 1 : 0;
			int bottom = y > bounds.Y2 ? 1 : 0;

			return right | bottom << 1 | left << 2 | top << 3;
		}

		/// <summary>
		/// Parametric clip against the box that appends at most three points: a box corner when the
		/// segment enters through a corner region, the entry point, and then the exit point or the
		/// segment's own end. This keeps outside parts of a polygon traced along the box edges.
		/// </summary>
		internal int IncreaseStore (int x0, int y0, int x1, int y1, BoundingBox bounds, int[] clippedX, int[] clippedY)
		{
			int index = 0;
			double dx = x1 - x0;
			double dy = y1 - y0;
			int count = 0;

			// A tiny slope replaces zero so the divisions below stay finite, signed to point
			// toward the box interior.
			if (dx == 0d)
				dx = x0 > bounds.X1 ? -1e-30f : 1e-30f;

			float xIn, xOut;
			if (dx > 0d)
			{
				xIn = bounds.X1;
				xOut = bounds.X2;
			}
			else
			{
				xIn = bounds.X2;
				xOut = bounds.X1;
			}

			double tInX = (xIn - x0) / dx;

			if (dy == 0d)
				dy = y0 > bounds.Y1 ? -1e-30f : 1e-30f;

			double yIn, yOut;
			if (dy > 0d)
			{
				yIn = bounds.Y1;
				yOut = bounds.Y2;
			}
			else
			{
				yIn = bounds.Y2;
				yOut = bounds.Y1;
			}

			double tInY = (yIn - y0) / dy;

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

			if (tIn1 <= 1d)
			{
				if (0d < tIn1)
				{
					clippedX[index] = (int)xIn;
					clippedY[index] = (int)yIn;
					index++;
					count++;
				}

				if (tIn2 <= 1d)
				{
					double tOutX = (xOut - x0) / dx;
					double tOutY = (yOut - y0) / dy;
					double tOut = tOutX < tOutY ? tOutX : tOutY;

					if (tIn2 > 0d || tOut > 0d)
					{
						if (tIn2 <= tOut)
						{
							if (tIn2 > 0d)
							{
								if (tInX > tInY)
								{
									clippedX[index] = (int)(xIn + 0.5);
									clippedY[index] = (int)(y0 + dy * tInX + 0.5);
								}
								else
								{
									clippedX[index] = (int)(x0 + dx * tInY + 0.5);
									clippedY[index] = (int)(yIn + 0.5);
								}
								index++;
								count++;
							}

							if (tOut < 1d)
							{
								if (tOutX < tOutY)
								{
									clippedX[index] = (int)(xOut + 0.5);
									clippedY[index] = (int)(y0 + dy * tOutX + 0.5);
								}
								else
								{
									clippedX[index] = (int)(x0 + dx * tOutY + 0.5);
									clippedY[index] = (int)(yOut + 0.5);
								}
							}
							else
							{
								clippedX[index] = x1;
								clippedY[index] = y1;
							}
							index++;
							count++;
						}
						else
						{
							if (tInX > tInY)
							{
								clippedX[index] = (int)(xIn + 0.5);
								clippedY[index] = (int)(yOut + 0.5);
							}
							else
							{
								clippedX[index] = (int)(xOut + 0.5);
								clippedY[index] = (int)(yIn + 0.5);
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
		/// Strokes the path by stroking and optionally dashing it into strokedPath, then rasterizes
		/// that through SearchDatabase.
		/// </summary>
		internal double PublishStore (DeviceStack path, StrokeContext stroke, PdfMatrix matrix, double dashScale = 1d, bool option = false, bool softerLines = false)
		{
			double scaleFactor = BitmapSet.OrderNetwork (matrix);

			double effectiveWidth = stroke.LineWidth;

			// Widths under 0.3 device units are raised to one device unit.
			if (effectiveWidth * scaleFactor < 0.3)
				effectiveWidth = 1d / scaleFactor;

			if (effectiveWidth >= 1d && softerLines)
				effectiveWidth *= 0.7;

			if (stroke.DashPattern == null || stroke.DashPattern.Length == 0)
			{
				stroker.UnregisterDatabase ();
				stroker.FindRegistry = stroke.LineJoin;
				stroker.JoinFile = stroke.LineCap;
				stroker.IncreaseStore = (float)stroke.MiterLimit;
				stroker.AllocateClient = (float)effectiveWidth;

				strokedPath.PrintXmlFile (path, stroker);
				SearchDatabase (strokedPath, matrix);
			}
			else
			{
				ImageInfo dasher = new ImageInfo ();
				double[] pattern = stroke.DashPattern;
				ActivityInfo dashedPath;

				// An odd pattern is repeated once so that dashes and gaps pair up, for example [3]
				// becomes [3, 3].
				if (pattern.Length % 2 == 1)
				{
					double[] doubled = new double[pattern.Length * 2];
					Array.Copy (pattern, 0, doubled, 0, pattern.Length);
					Array.Copy (pattern, 0, doubled, pattern.Length, pattern.Length);
					pattern = doubled;
				}

				for (int i = 0; i < pattern.Length; i += 2)
				{
					double dash = pattern[i];
					if (dash <= 1e-6f)
						dash = 0.1f;

					double gap = pattern[i + 1];
					if (gap < 0d)
						gap = 0d;

					dasher.RemoveView (dash * dashScale, gap * dashScale);
				}

				dasher.CloseDialog (stroke.DashPhase * dashScale);

				stroker.UnregisterDatabase ();
				stroker.FindRegistry = stroke.LineJoin;
				stroker.JoinFile = stroke.LineCap;
				stroker.IncreaseStore = (float)stroke.MiterLimit;
				stroker.AllocateClient = (float)effectiveWidth;

				dashedPath = new ActivityInfo ();
				dashedPath.PrintXmlFile (path, dasher);

				strokedPath.PrintXmlFile (dashedPath, stroker);
				SearchDatabase (strokedPath, matrix);
			}

			// Returns 2.5 only for hairlines: original width below 0.1, device width below 0.75
			// and softerLines off. For example, width 0.05 at scale 10 is 0.5 device units, so 2.5
			// is returned.
			if (!(stroke.LineWidth < 0.1) || !(effectiveWidth * scaleFactor < 0.75) || softerLines)
				return 1d;

			return 2.5;
		}

		const int linearPtr = 0;
		const int linearSize = 1;
		const int numberPtr = 2;

		enum Overlay
		{
			Extra = 256,
			Trivial = 255,
			Effect = 512,
			Burst = 511
		};

		/// <summary>
		/// Empty means no start point, Open means lines can be added, and Closed means Exit has
		/// already drawn the closing edge.
		/// </summary>
		enum SubpathState
		{
			Empty = 0,
			Open = 1,
			Closed = 2
		};

		CommandSerializer lm;
		EditorLoader flattenedPath;
		GroupList stroker;
		ActivityInfo strokedPath;

		PdfFillMode fillMode;

		int subpathStartX;
		int subpathStartY;

		/// <summary>
		/// Unclipped start of the current subpath, used to clip the closing edge.
		/// </summary>
		int firstX;
		int firstY;

		/// <summary>
		/// Previous point and its outcode, which together form the start of the next segment to
		/// clip.
		/// </summary>
		int prevX;
		int prevY;
		int prevOutcode;

		SubpathState subpathState;

		BoundingBox clipBounds;
		bool hasClipBounds;

		/// <summary>
		/// Next row PublishCommand will read; it is set by SavePane.
		/// </summary>
		int scanline;

		internal DockingPaneLoader firstAddress;
	}
}
