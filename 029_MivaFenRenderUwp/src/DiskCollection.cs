using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Scan-line rasterizer: takes path points in 24.8 fixed point, optionally clipped against a
	/// box, strokes or dashes paths, and emits per-line coverage.
	/// </summary>
	internal class DiskCollection
	{
		private WindowQueue windowQueue;

		private ServerFactory serverFactory;

		/// <summary>
		/// Stroker holding the line parameters.
		/// </summary>
		private OutlineStream stroker;

		/// <summary>
		/// Outline produced by stroking.
		/// </summary>
		private ActionAttribute strokeOutline;

		/// <summary>
		/// Set fill mode to non zero winding rule (which active edges are displayed).
		/// </summary>
		private const int NON_ZERO_WINDING_RULE = 0;

		/// <summary>
		/// Set fill mode to even odd rule (which active edges are displayed).
		/// </summary>
		private const int EVEN_ODD_RULE = 1;

		/// <summary>
		/// Set fill mode to inversely even odd rule (which active edges are displayed).
		/// </summary>
		private const int INVESERLY_EVEN_ODD_RULE = 2;

		/// <summary>
		/// Current fill mode.
		/// </summary>
		private PdfFillMode fillMode = PdfFillMode.Winding;

		/// <summary>
		/// Start x-coordinate of the current scan.
		/// </summary>
		private int startX;

		/// <summary>
		/// Start y-coordinate of the current scan.
		/// </summary>
		private int startY;

		/// <summary>
		/// Last move-to x-coordinate.
		/// </summary>
		private int moveX;

		/// <summary>
		/// Last move-to y-coordinate.
		/// </summary>
		private int moveY;

		/// <summary>
		/// Last processed x-coordinate.
		/// </summary>
		private int lastX;

		/// <summary>
		/// Last processed y-coordinate.
		/// </summary>
		private int lastY;

		/// <summary>
		/// Clip flags of the last processed point.
		/// </summary>
		private int lastOutcode;

		/// <summary>
		/// Hint of scanner state.
		/// </summary>
		private Client state = Client.NotScanning;

		/// <summary>
		/// Clip box
		/// </summary>
		private MivaFen.Rendering.Core.BoundingBox clipBox = new MivaFen.Rendering.Core.BoundingBox();

		/// <summary>
		/// True if a clip box is set.
		/// </summary>
		private bool clipping;

		/// <summary>
		/// Current scan line within bounding rectangle.
		/// </summary>
		private int currentScanLine;

		internal FileScope firstFont;

		/// <summary>
		/// Create an uninitialized instance.
		/// </summary>
		internal DiskCollection(FileScope edges)
		{
			firstFont = edges;
			this.windowQueue = new WindowQueue();
			serverFactory = new ServerFactory();
			stroker = new OutlineStream(this.windowQueue, serverFactory);
			strokeOutline = new ActionAttribute();
		}

		/// <summary>
		/// Gets or sets the fill mode.
		/// </summary>
		internal PdfFillMode ResolveNetwork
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
		/// Clears scan line rasterizer state.
		/// </summary>
		internal void DisconnectFunction()
		{
			// The edge store is cleared before the clip flag, so a later move starts with no
			// leftover edges.
			firstFont.OpenDockingPane();

			fillMode = PdfFillMode.Winding;
			startX = 0;
			startY = 0;
			state = Client.NotScanning;
			clipping = false;
			state = Client.NotScanning;

			windowQueue.CleanActivator();
			serverFactory.CleanActivator();
		}

		/// <summary>
		/// Sets the clip box.
		/// </summary>
		/// <param name="left">Left x-coordinate.</param>
		/// <param name="top">Top Y-coordinate.</param>
		/// <param name="right">Right x-coordinate.</param>
		/// <param name="bottom">Bottom y-coordinate.</param>
		internal void ChangeContext(double left, double top, double right, double bottom)
		{
			// Clip coordinates are scaled by 256 into the same 24.8 fixed point as the path
			// points; 1.5 becomes 384.
			clipBox.X1 = (int)(left * 256.0f);
			clipBox.Y1 = (int)(top * 256.0f);
			clipBox.X2 = (int)(right * 256.0f);
			clipBox.Y2 = (int)(bottom * 256.0f);

			clipping = true;
		}

		/// <summary>
		/// Processes a path command at the specified point.
		/// </summary>
		/// <param name="x">X-coordinate of the point.</param>
		/// <param name="y">Y-coordinate of the point.</param>
		/// <param name="command">Path command.</param>
		internal void SaveTextFile(double x, double y, int command)
		{
			// The close command is checked first, then move, then line; any other command is
			// ignored.
			if (DiskSettings.ChangeContext(command))
			{
				DisconnectAspect();

				return;
			}

			if (DiskSettings.SelectCommand(command))
			{
				// Coordinates are cast to int after scaling, so fractions below 1/256 are dropped
				// toward zero.
				SelectAssistant((int)(x * 256.0f), (int)(y * 256.0f));

				return;
			}

			if (DiskSettings.DisposeTextFile(command))
			{
				SelectVector((int)(x * 256.0f), (int)(y * 256.0f));
			}
		}

		/// <summary>
		/// Moves scan line rasterizer to the specified point.
		/// </summary>
		/// <param name="x">X-coordinate of the point.</param>
		/// <param name="y">Y-coordinate of the point.</param>
		internal void SelectAssistant(int x, int y)
		{
			if (clipping)
			{
				if (firstFont.ResolvePage)
				{
					PdfFillMode mode = fillMode;
					DisconnectFunction();
					fillMode = mode;
					clipping = true;
				}
				// A move ends any open subpath first, closing it back to its own move point.
				if (state == Client.Scanning)
				{
					DisconnectAspect();
				}

				lastX = moveX = x;
				lastY = moveY = y;
				state = Client.NotScanning;

				// Scanning starts only when the move point lies inside the clip box; otherwise it
				// starts later, when a clipped segment enters the box.
				lastOutcode = PrintMemory(x, y, clipBox);
				if (lastOutcode == 0)
				{
					ToggleTemplate(x, y);
				}
			}
			else
			{
				ToggleTemplate(x, y);
			}
		}

		/// <summary>
		/// Line to point. Clips if required.
		/// </summary>
		/// <param name="x">X-coordinate of the specified point.</param>
		/// <param name="y">Y-coordinate of the specified point.</param>
		internal void SelectVector(int x, int y)
		{
			if (clipping)
			{
				ToggleGroup(x, y);
			}
			else
			{
				ReduceDrive(x, y);
			}
		}

		/// <summary>
		/// Finishes scan line rasterizer draw.
		/// </summary>
		internal void DisconnectAspect()
		{
			if (state != Client.Scanning)
			{
				return;
			}

			if (clipping)
			{
				// With clipping on, the subpath is closed through the clip logic to its move point
				// so the closing edge is clipped too.
				ToggleGroup(moveX, moveY);
			}

			BatchBuildForm();
		}

		/// <summary>
		/// Caculate scan line pixel value.
		/// </summary>
		/// <param name="area">Coverage absolute value in 23.9 fixed point format.</param>
		/// <param name="stroke">True if stroker.</param>
		/// <returns>Pixel value.</returns>
		internal int FreeProcess(int area, bool stroke)
		{
			// Area arrives in 23.9 fixed point, so dropping 9 bits gives coverage with 256 as
			// full; the sign is winding direction and is dropped.
			int alpha = area >> 9;

			if (alpha < 0)
			{
				alpha = -alpha;
			}

			if (fillMode == PdfFillMode.Alternate)
			{
				// Even-odd coverage folds every 512: 300 becomes 212 and 512 becomes 0, so
				// overlaps cancel in pairs.
				alpha &= 0x1FF; // modulo 512

				if (alpha > 256)
				{
					alpha = 512 - alpha;
				}
			}

			if (stroke)
			{
				// Strokes get hard edges: coverage above 127 becomes fully opaque, the rest is
				// dropped.
				alpha = (alpha > 127) ? 0xFF : 0;
			}

			// Non-zero winding can add up past 255 where shapes overlap, so the value is clamped.
			if (alpha > 0xFF)
			{
				alpha = 0xFF;
			}

			return alpha;
		}

		/// <summary>
		/// Start iteration over draw. Findes max scan line extent.
		/// </summary>
		/// <returns> True if iteration is started. False if there no draw to iterate over.</returns>
		internal bool DeployEditor()
		{
			// An open subpath is closed before the edges are sorted, or its last edge would be
			// lost.
			DisconnectAspect();

			firstFont.ChangeContext();

			if (firstFont.ShowDeployment == null)
			{
				return false;
			}

			currentScanLine = firstFont.uriList;

			return true;
		}

		/// <summary>
		/// Emits scan lines from previous iteration by filling line output destination scan methods.
		/// Returns False if iteration is over otherwise True.
		/// </summary>
		/// <param name="output">Line output destination.</param>
		/// <param name="stroke">True if draw stroke.</param>
		/// <param name="coverScale">Cover scaling factor.</param>
		/// <returns>False if iteration is over otherwise True.</returns>
		internal bool LoadCommand(WindowProvider output, bool stroke, double coverScale)
		{
			bool more = true;

			while (more)
			{
				// Iteration ends once the scan line passes the last line of the edge store.
				if (currentScanLine > firstFont.currentOutput)
				{
					more = false;

					break;
				}
				else
				{
					output.SelectCommand(currentScanLine);

					MethodAttribute cell = firstFont.SaveTextFile((uint)currentScanLine);

					int cover = 0;
					int scaledCover = 0;

					while (cell != null)
					{
						int x = cell.captionPosition;

						int area = cell.wrapperCache;

						// Cover runs across the whole line, while area counts only in the cell
						// where it was added.
						cover += cell.nextTimer;

						// Cells at the same x are merged; the list must be sorted by x for this to
						// hold.
						while ((cell = cell.filterCache) != null)
						{
							if (cell.captionPosition != x)
							{
								break;
							}

							area += cell.wrapperCache;

							cover += cell.nextTimer;
						}

						// A cell with area gets its own partial pixel, then x moves one right so
						// the following run starts after it.
						if (area != 0)
						{
							scaledCover = (int)(cover * coverScale);

							// Cover is shifted into the same 23.9 scale as area before the area is
							// taken off.
							int alpha = FreeProcess((scaledCover << 9) - area, stroke);

							if (alpha != 0)
							{
								output.DisposeTextFile(x, alpha);
							}

							x++;
						}
						// Between this cell and the next one, pixels have the running cover alone
						// and are emitted as one run.
						if (cell != null && cell.captionPosition > x)
						{
							scaledCover = (int)(cover * coverScale);

							int alpha = FreeProcess((scaledCover << 9), stroke);

							if (alpha != 0)
							{
								output.ShowDeployment(x, cell.captionPosition - x, alpha);
							}
						}
					}
					// Lines that produce no spans are skipped, so each call returns at most one
					// non-empty line.
					if (output.ShowDrive() == 0)
					{
						currentScanLine++;

						continue;
					}
					break;
				}
			}
			if (more)
			{
				output.InsertDialog(currentScanLine);
				currentScanLine++;
			}
			return more;
		}

		internal void TogglePlugin(FileEventArgs path, int index = 0)
		{
			double x = 0;

			double y = 0;

			path.QuoteStream(index);

			int command;

			// Points are fed until the path reports its end command.
			while (!DiskSettings.InsertDialog(command = path.ResolvePage(ref x, ref y)))
			{
				SaveTextFile(x, y, command);
			}
		}

		internal void Attach(ActionAttribute outline, PdfMatrix matrix)
		{
			double x = 0;

			double y = 0;

			outline.QuoteStream(0);

			int command;

			while (!DiskSettings.InsertDialog(command = outline.ResolvePage(ref x, ref y)))
			{
				// Stroked outlines are built in user space and moved to device space one point at
				// a time here.
				matrix.TransformPoint(ref x, ref y);

				SaveTextFile(x, y, command);
			}
		}

		/// <summary>
		/// Starts scanning.
		/// </summary>
		private void ToggleTemplate(int x, int y)
		{
			// A new start closes any open subpath back to its own start point.
			if (state == Client.Scanning)
			{
				BatchBuildForm();
			}

			firstFont.ResolveNetwork(x, y);

			startX = x;
			startY = y;
			state = Client.Scanning;
		}

		/// <summary>
		/// Scans line from last move to pecified point.
		/// </summary>
		/// <param name="x">X-coordinate of the specified point.</param>
		/// <param name="y">Y-coordinate of the specified point.</param>
		private void ReduceDrive(int x, int y)
		{
			// Points are ignored until a start point has been set.
			if (state != Client.NotScanning)
			{
				firstFont.DisconnectFunction(x, y);

				state = Client.Scanning;
			}
		}

		/// <summary>
		/// Finishes scanning if scanning.
		/// </summary>
		internal void BatchBuildForm()
		{
			if (state == Client.Scanning)
			{
				firstFont.DisconnectFunction(startX, startY);
				state = Client.Finished;
			}
		}

		/// <summary>
		/// Handles line move.
		/// </summary>
		/// <param name="x">X-coordinate of the specified point.</param>
		/// <param name="y">Y-coordinate of the specified point.</param>
		internal void ToggleGroup(int x, int y)
		{
			int n = PrintMemory(x, y, clipBox);

			// Same outcode on both ends: inside, the segment is kept; outside on the same side, it
			// is dropped.
			if (lastOutcode == n)
			{
				if (n == 0)
				{
					if (state == Client.NotScanning)
					{
						ToggleTemplate(x, y);
					}
					else
					{
						ReduceDrive(x, y);
					}
				}
			}
			else
			{
				// Four slots are enough: RegisterWindow adds at most entry corner, entry, exit or
				// end, and one more.
				int[] xs = new int[4];
				int[] ys = new int[4];

				int k = RegisterWindow(lastX, lastY, x, y, clipBox, xs, ys);

				int l = 0;

				while (k-- > 0)
				{
					if (state == Client.NotScanning)
					{
						ToggleTemplate(xs[l], ys[l]);
					}
					else
					{
						ReduceDrive(xs[l], ys[l]);
					}

					++l;
				}
			}

			lastOutcode = n;
			lastX = x;
			lastY = y;
		}

		/// <summary>
		/// Returns flags if the give point outside the specified bounding box.
		/// </summary>
		/// <param name="x">X-coordinate of the specified point.</param>
		/// <param name="y">Y-coordinate of the specified point.</param>
		/// <param name="box">Bounding box.</param>
		/// <returns>Bits 0-3 flag the point beyond x2, y2, x1 and y1 accordingly.</returns>
		internal int PrintMemory(int x, int y, MivaFen.Rendering.Core.BoundingBox box)
		{
			int left = x < box.X1 ? 1 : 0;
			int top = y < box.Y1 ? 1 : 0;

			bool right = x > box.X2;

			int bottom = y > box.Y2 ? 1 : 0;

			// Bit 0 is right of x2, bit 1 below y2, bit 2 left of x1, bit 3 above y1; 0 means
			// inside or on the box.
			return (right ? 1 : 0) | (bottom << 1) | (left << 2) | (top << 3);
		}

		/// <summary>
		/// Merge line with bounding box returns.
		/// </summary>
		/// <param name="x1">X-Coordinate of first end point.</param>
		/// <param name="y1">Y-coordinate of first end point.</param>
		/// <param name="x2">X-Coordinate of second end point.</param>
		/// <param name="y2">Y-coordinate of second end point.</param>
		/// <param name="box">Bounding box.</param>
		/// <param name="xs">X-Coordinate of result buffer.</param>
		/// <param name="ys">Y-coordinate of result buffer.</param>
		/// <returns>Points added to result buffer.</returns>
		internal int RegisterWindow(int x1, int y1, int x2, int y2, MivaFen.Rendering.Core.BoundingBox box, int[] xs, int[] ys)
		{
			int res = 0;
			double dx = x2 - x1;
			double dy = y2 - y1;
			int count = 0;

			// A zero delta becomes a tiny signed value so the parametric divisions below stay
			// finite.
			if (dx == 0.0)
				dx = x1 > box.X1 ? -1e-30f : 1e-30f;
			float Cx1, Cx2;
			if (dx > 0.0)
			{
				Cx1 = box.X1;
				Cx2 = box.X2;
			}
			else
			{
				Cx1 = box.X2;
				Cx2 = box.X1;
			}
			// Lx1 and Ly1 are the line parameters where the segment meets the near x and near y
			// edges of the box.
			double Lx1 = (Cx1 - x1) / dx;

			if (dy == 0.0)
				dy = y1 > box.Y1 ? -1e-30f : 1e-30f;
			double Cy1, Cy2;
			if (dy > 0.0)
			{
				Cy1 = box.Y1;
				Cy2 = box.Y2;
			}
			else
			{
				Cy1 = box.Y2;
				Cy2 = box.Y1;
			}
			double Ly1 = (Cy1 - y1) / dy;

			double tfirst, tlast;
			if (Lx1 < Ly1)
			{
				tfirst = Lx1;
				tlast = Ly1;
			}
			else
			{
				tfirst = Ly1;
				tlast = Lx1;
			}
			// A near-edge parameter above 1 means the segment ends before reaching the box, so no
			// point is added.
			if (tfirst <= 1.0)
			{
				if (0.0 < tfirst)
				{
					// A corner is added so the clipped outline still follows the box edge and the
					// winding stays closed.
					xs[res] = (int)Cx1;
					ys[res] = (int)Cy1;
					res++;
					count++;
				}
				if (tlast <= 1.0)
				{
					// edge spans clip rectangle
					// t1x, t1y, t2x, t2y define t such that line enters and/or exits
					double Lx2 = (Cx2 - x1) / dx;
					double Ly2 = (Cy2 - y1) / dy;
					double tlen = Lx2 < Ly2 ? Lx2 : Ly2;
					if (tlast > 0.0 || tlen > 0.0)
					{
						// In the general case, we get
						// pt0 = p0 + max(0, tin) * (p1 - p0)
						// pt1 = p0 + min(1, tout) * (p1 - p0)
						if (tlast <= tlen)
						{
							// way in
							if (tlast > 0.0)
							{
								if (Lx1 > Ly1)
								{
									xs[res] = (int)(Cx1 + 0.5);
									ys[res] = (int)(y1 + dy * Lx1 + 0.5);
								}
								else
								{
									xs[res] = (int)(x1 + dx * Ly1 + 0.5);
									ys[res] = (int)(Cy1 + 0.5);
								}

								res++;
								count++;
							}

							if (tlen < 1)
							{
								// way out
								if (Lx2 < Ly2)
								{
									xs[res] = (int)(Cx2 + 0.5);
									ys[res] = (int)(y1 + dy * Lx2 + 0.5);
								}
								else
								{
									xs[res] = (int)(x1 + dx * Ly2 + 0.5);
									ys[res] = (int)(Cy2 + 0.5);
								}
							}
							else
							{
								// endpoint
								xs[res] = x2;
								ys[res] = y2;
							}
							res++;
							count++;
						}
						else
						{
							// The segment misses the box interior, so only a corner point is added
							// to keep the outline closed.
							if (Lx1 > Ly1)
							{
								xs[res] = (int)(Cx1 + 0.5);
								ys[res] = (int)(Cy2 + 0.5);
							}
							else
							{
								xs[res] = (int)(Cx2 + 0.5);
								ys[res] = (int)(Cy1 + 0.5);
							}
							res++;
							count++;
						}
					}
				}
			}
			return count;
		}

		/// <summary>
		/// Pencils the shape's outline using the specified pen paramters.
		/// </summary>
		/// <param name="path">Shape path.</param>
		/// <param name="stroke">Stroke parameters.</param>
		/// <param name="matrix">User space to device space transformation matrix.</param>
		/// <param name="scale">User units to user space scaling factor</param>
		/// <param name="reserved">Not used.</param>
		/// <param name="dashTest">True if it's a dash phase test and line widths of 1 or more are reduced.</param>
		/// <returns>The maximum distance by which the outline should be expanded in device space.</returns>
		internal double ResolveGroup(FileEventArgs path, MivaFen.Rendering.Core.StrokeContext stroke, MivaFen.Graphics.PdfMatrix matrix, double scale = 1f, bool reserved = false, bool dashTest = false)
		{
			double scaleFactor = AddinLoader.ChangePage(matrix);

			const double MINIMUM_DEVICE_LINE_WIDTH = 0.3;

			double lineWidth = stroke.LineWidth;

			// Lines thinner than 0.3 device pixels are widened to one device pixel so they stay
			// visible.
			if (lineWidth * scaleFactor < MINIMUM_DEVICE_LINE_WIDTH)
			{
				lineWidth = 1f / scaleFactor;
			}

			// Dash phase tests shrink lines of width 1 or more to 70 percent.
			if (lineWidth >= 1f && dashTest)
			{
				lineWidth *= 0.7;
			}

			if (stroke.DashPattern == null || stroke.DashPattern.Length == 0)
			{
				//no dash
				stroker.ChangeMenuItem();
				stroker.DisableProject = stroke.LineJoin;
				stroker.ProcessStream = stroke.LineCap;
				stroker.PrintMemory = (float)stroke.MiterLimit;
				stroker.ToggleGroup = (float)lineWidth;

				strokeOutline.DisposeTextFile(path, stroker);

				Attach(strokeOutline, matrix);
			}
			else
			{
				OptionsSettings dashOutputDevice = new OptionsSettings();

				double[] dashPatternArray = stroke.DashPattern;

				// An odd-length dash array is repeated once, so [3] becomes [3, 3] as a dash and a
				// gap.
				if (dashPatternArray.Length % 2 == 1)
				{
					double[] dashPatternArray2 = new double[dashPatternArray.Length * 2];

					System.Array.Copy(dashPatternArray, 0, dashPatternArray2, 0, dashPatternArray.Length);
					System.Array.Copy(dashPatternArray, 0, dashPatternArray2, dashPatternArray.Length, dashPatternArray.Length);

					dashPatternArray = dashPatternArray2;
				}

				for (int i = 0; i < dashPatternArray.Length; i += 2)
				{
					double dashLength = dashPatternArray[i];
					// Zero-length dashes become 0.1 units so round or square caps still draw dots.
					if (dashLength <= 1e-6f)
					{
						dashLength = 0.1f;
					}

					double gapLength = dashPatternArray[i + 1];
					if (gapLength < 0)
					{
						gapLength = 0;
					}

					dashOutputDevice.Attach(dashLength * scale, gapLength * scale);
				}
				dashOutputDevice.ToggleTemplate(stroke.DashPhase * scale);

				stroker.ChangeMenuItem();
				stroker.DisableProject = stroke.LineJoin;
				stroker.ProcessStream = stroke.LineCap;
				stroker.PrintMemory = (float)stroke.MiterLimit;
				stroker.ToggleGroup = (float)lineWidth;

				ActionAttribute dashOutput = new ActionAttribute();

				dashOutput.DisposeTextFile(path, dashOutputDevice);

				strokeOutline.DisposeTextFile(dashOutput, stroker);

				Attach(strokeOutline, matrix);
			}

			// Thin lines report a wider expand distance of 2.5 so their anti-aliased edges are not
			// cut off.
			if (stroke.LineWidth >= 0.1 || lineWidth * scaleFactor >= 0.75 || dashTest)
			{
				return 1;
			}
			else
			{
				return 2.5;
			}
		}

		/// <summary>
		/// Human-readable scanner states.
		/// </summary>
		private enum Client
		{
			NotScanning,

			Scanning,

			Finished
		}

		private enum LineProvider
		{
			Shift = 256,
			LocalMask = 255,
			MaxMask = 512,
			GetMask = 511
		}
	}
}
