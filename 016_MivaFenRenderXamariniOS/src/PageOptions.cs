/*
 * Rasterizes vector paths into anti-aliased scanline spans. Path commands arrive through
 * HideReference and are scaled by 256 into fixed-point integers. When a clip box is set, each
 * segment is clipped before its edges reach the TextFileScope cell store. CloneStub then closes
 * the path and prepares the row sweep, and each SplitDisk call turns one nonempty row of cover and
 * area into alpha spans. BuildDockingPane runs strokes and dashes through converter chains and a
 * matrix into the same entry point.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class PageOptions
	{
		private enum PathState
		{
			Empty,
			Open,
			Closed
		}

		private enum FixedPoint
		{
			One = 256,
			Mask = 255,
			Two = 512,
			TwoMask = 511
		}

		private ActivatorAttribute activator;

		private ClientProvider clientProvider;

		private MethodEventArgs strokeSettings;

		private TreeNodeInvoker strokeConverter;

		private const int StateEmpty = 0;

		private const int StateOpen = 1;

		private const int StateClosed = 2;

		private PdfFillMode fillMode = PdfFillMode.Winding;

		private int startX;

		private int startY;

		private int clipStartX;

		private int clipStartY;

		private int lastX;

		private int lastY;

		private int lastOutcode;

		private PathState state = PathState.Empty;

		private BoundingBox clipBox = new BoundingBox();

		private bool clipping;

		private int currentLine;

		internal TextFileScope sessionInitialized;

		internal PdfFillMode DetachTemplate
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

		internal PageOptions(TextFileScope scanner)
		{
			sessionInitialized = scanner;
			activator = new ActivatorAttribute();
			clientProvider = new ClientProvider();
			strokeSettings = new MethodEventArgs(activator, clientProvider);
			strokeConverter = new TreeNodeInvoker();
		}

		/// <summary>
		/// Clears the cell store and resets the path state, fill mode and clipping flag. The clip
		/// box values are kept but ignored until DeleteXmlFile turns clipping back on.
		/// </summary>
		internal void UpdateIcon()
		{
			sessionInitialized.DisposeTextFile();
			fillMode = PdfFillMode.Winding;
			startX = 0;
			startY = 0;
			state = PathState.Empty;
			clipping = false;
			state = PathState.Empty;
			activator.InsertBookmark();
			clientProvider.InsertBookmark();
		}

		/// <summary>
		/// Stores the clip box in fixed point, so x1 = 10.5 becomes 2688, and turns clipping on.
		/// </summary>
		internal void DeleteXmlFile(double x1, double y1, double x2, double y2)
		{
			clipBox.X1 = (int)(x1 * 256.0);
			clipBox.Y1 = (int)(y1 * 256.0);
			clipBox.X2 = (int)(x2 * 256.0);
			clipBox.Y2 = (int)(y2 * 256.0);
			clipping = true;
		}

		/// <summary>
		/// Commands are tested in order. One matching ConfigLoader.DeleteXmlFile closes the open
		/// subpath, DeployIcon starts a new one, and SortDevice draws to the point; anything else
		/// is ignored. The int cast truncates toward zero, so 1.75 becomes 448 and -0.3 becomes
		/// -76.
		/// </summary>
		internal void HideReference(double x, double y, int command)
		{
			if (ConfigLoader.DeleteXmlFile(command))
			{
				DetachDialog();
			}
			else if (ConfigLoader.DeployIcon(command))
			{
				AttachStub((int)(x * 256.0), (int)(y * 256.0));
			}
			else if (ConfigLoader.SortDevice(command))
			{
				ResolveDirectory((int)(x * 256.0), (int)(y * 256.0));
			}
		}

		/// <summary>
		/// With clipping, a start point outside the box is only remembered. State stays Empty until
		/// AttachMenu finds where a later segment reaches the box.
		/// </summary>
		internal void AttachStub(int x, int y)
		{
			if (!clipping)
			{
				MoveTo(x, y);
				return;
			}
			// A true PublishBitmap triggers a full reset; the fill mode is kept and clipping is
			// turned back on before the point is handled.
			if (sessionInitialized.PublishBitmap)
			{
				PdfFillMode mode = fillMode;
				UpdateIcon();
				fillMode = mode;
				clipping = true;
			}
			if (state == PathState.Open)
			{
				DetachDialog();
			}
			lastX = clipStartX = x;
			lastY = clipStartY = y;
			state = PathState.Empty;
			lastOutcode = ConnectMethod(x, y, clipBox);
			if (lastOutcode == 0)
			{
				MoveTo(x, y);
			}
		}

		internal void ResolveDirectory(int x, int y)
		{
			if (clipping)
			{
				AttachMenu(x, y);
			}
			else
			{
				LineTo(x, y);
			}
		}

		/// <summary>
		/// Only an open subpath is closed. Under clipping, the segment back to clipStartX,
		/// clipStartY is clipped first, so the edge PublishCondition adds joins points already
		/// inside the box.
		/// </summary>
		internal void DetachDialog()
		{
			if (state == PathState.Open)
			{
				if (clipping)
				{
					AttachMenu(clipStartX, clipStartY);
				}
				PublishCondition();
			}
		}

		/// <summary>
		/// Shifting right by 9 gives a value where 256 means full coverage, and the sign is
		/// dropped. Under Alternate the value wraps every 512, so 384 becomes 128 and 512 becomes
		/// 0. Aliased mode thresholds at 127. Anything above 255 is clamped, so a full 256 returns
		/// 255.
		/// </summary>
		internal int LoadDevice(int area, bool aliased)
		{
			int alpha = area >> 9;
			if (alpha < 0)
			{
				alpha = -alpha;
			}
			if (fillMode == PdfFillMode.Alternate)
			{
				alpha &= 0x1FF;
				if (alpha > 256)
				{
					alpha = 512 - alpha;
				}
			}
			if (aliased)
			{
				alpha = ((alpha > 127) ? 255 : 0);
			}
			if (alpha > 255)
			{
				alpha = 255;
			}
			return alpha;
		}

		/// <summary>
		/// Closes the open subpath and calls DeleteXmlFile on the cell store. Returns false if
		/// FormatBookmark is then null; otherwise the sweep starts at row parentData.
		/// </summary>
		internal bool CloneStub()
		{
			DetachDialog();
			sessionInitialized.DeleteXmlFile();
			if (sessionInitialized.FormatBookmark == null)
			{
				return false;
			}
			currentLine = sessionInitialized.parentData;
			return true;
		}

		/// <summary>
		/// Fills scanline with the next row that yields at least one span and returns true. Rows
		/// with no spans are skipped, and false is returned once currentLine passes nodeHeader.
		/// </summary>
		internal bool SplitDisk(ControlHelper scanline, bool aliased, double coverScale)
		{
			bool result = true;
			while (result)
			{
				if (currentLine > sessionInitialized.nodeHeader)
				{
					result = false;
					continue;
				}
				scanline.DeployIcon(currentLine);
				ConfigEventArgs cell = sessionInitialized.HideReference((uint)currentLine);
				int cover = 0;
				int scaledCover = 0;
				// cover keeps accumulating across the whole row, so each cell also shades the gap
				// after it. Cells sharing one x are merged first.
				while (cell != null)
				{
					int x = cell.keywordsAvailable;
					int area = cell.handlerCollection;
					cover += cell.namesCount;
					while ((cell = cell.propStoreHeader) != null && cell.keywordsAvailable == x)
					{
						area += cell.handlerCollection;
						cover += cell.namesCount;
					}
					int alpha;
					// A cell with area marks a partly covered pixel at x. That pixel is emitted on
					// its own, and the run starts at x+1.
					if (area != 0)
					{
						scaledCover = (int)((double)cover * coverScale);
						alpha = LoadDevice((scaledCover << 9) - area, aliased);
						if (alpha != 0)
						{
							scanline.SortDevice(x, alpha);
						}
						x++;
					}
					if (cell == null || cell.keywordsAvailable <= x)
					{
						continue;
					}
					scaledCover = (int)((double)cover * coverScale);
					// The gap up to the next cell uses cover alone: a cover of 256 shifts to 256
					// and clamps to 255.
					alpha = LoadDevice(scaledCover << 9, aliased);
					if (alpha != 0)
					{
						scanline.FormatBookmark(x, cell.keywordsAvailable - x, alpha);
					}
				}
				// A row whose cells all gave alpha 0 has no spans and is skipped.
				if (scanline.FindQueue() == 0)
				{
					currentLine++;
					continue;
				}
				break;
			}
			if (result)
			{
				scanline.ClearTextFile(currentLine);
				currentLine++;
			}
			return result;
		}

		/// <summary>
		/// Rewinds source to pathId and replays its commands until ConfigLoader.ClearTextFile
		/// reports the ending command.
		/// </summary>
		internal void OrderVector(DatabaseQueue source, int pathId = 0)
		{
			double x = 0.0;
			double y = 0.0;
			source.CleanTemplate(pathId);
			int command;
			while (!ConfigLoader.ClearTextFile(command = source.PublishBitmap(ref x, ref y)))
			{
				HideReference(x, y, command);
			}
		}

		/// <summary>
		/// Works like OrderVector, except each point is passed through the matrix before
		/// fixed-point scaling.
		/// </summary>
		internal void SelectTextFile(TreeNodeInvoker converter, PdfMatrix matrix)
		{
			double x = 0.0;
			double y = 0.0;
			converter.CleanTemplate(0);
			int command;
			while (!ConfigLoader.ClearTextFile(command = converter.PublishBitmap(ref x, ref y)))
			{
				matrix.TransformPoint(ref x, ref y);
				HideReference(x, y, command);
			}
		}

		private void MoveTo(int x, int y)
		{
			if (state == PathState.Open)
			{
				PublishCondition();
			}
			sessionInitialized.DetachTemplate(x, y);
			startX = x;
			startY = y;
			state = PathState.Open;
		}

		/// <summary>
		/// A line-to before any move-to is dropped; one after a close marks the path Open again.
		/// </summary>
		private void LineTo(int x, int y)
		{
			if (state != PathState.Empty)
			{
				sessionInitialized.UpdateIcon(x, y);
				state = PathState.Open;
			}
		}

		internal void PublishCondition()
		{
			if (state == PathState.Open)
			{
				sessionInitialized.UpdateIcon(startX, startY);
				state = PathState.Closed;
			}
		}

		/// <summary>
		/// Equal outcodes mean both ends lie in the same region. If that region is inside, the
		/// segment is drawn; if outside, the segment cannot cross the box and is dropped. Otherwise
		/// ExitAddin supplies up to four points, and the first becomes a move-to when nothing has
		/// been started.
		/// </summary>
		internal void AttachMenu(int x, int y)
		{
			int outcode = ConnectMethod(x, y, clipBox);
			if (lastOutcode == outcode)
			{
				if (outcode == 0)
				{
					if (state == PathState.Empty)
					{
						MoveTo(x, y);
					}
					else
					{
						LineTo(x, y);
					}
				}
			}
			else
			{
				int[] xs = new int[4];
				int[] ys = new int[4];
				int count = ExitAddin(lastX, lastY, x, y, clipBox, xs, ys);
				int i = 0;
				while (count-- > 0)
				{
					if (state == PathState.Empty)
					{
						MoveTo(xs[i], ys[i]);
					}
					else
					{
						LineTo(xs[i], ys[i]);
					}
					i++;
				}
			}
			lastOutcode = outcode;
			lastX = x;
			lastY = y;
		}

		/// <summary>
		/// Bit 1 means right of X2, 2 above Y2, 4 left of X1 and 8 below Y1; 0 means inside or on
		/// an edge. A point left of and above the box gives 4|2 = 6.
		/// </summary>
		internal int ConnectMethod(int x, int y, BoundingBox box)
		{
			int left = (x < box.X1) ? 1 : 0;
			int bottom = (y < box.Y1) ? 1 : 0;
			int right = (x > box.X2) ? 1 : 0;
			int top = (y > box.Y2) ? 1 : 0;
			return right | (top << 1) | (left << 2) | (bottom << 3);
		}

		/// <summary>
		/// Clips the segment parametrically, where t in 0..1 lies on the segment. A zero delta
		/// becomes ±1E-30 to avoid dividing by zero. The points written depend on the case: a box
		/// corner when the first entering edge is reached, then the entry and exit (or x2, y2 if it
		/// ends inside) when the segment crosses the box, or a single corner when it passes
		/// outside. The return value is how many points were written.
		/// </summary>
		internal int ExitAddin(int x1, int y1, int x2, int y2, BoundingBox box, int[] xs, int[] ys)
		{
			int count = 0;
			double dx = x2 - x1;
			double dy = y2 - y1;
			int result = 0;
			if (dx == 0.0)
			{
				dx = ((x1 <= box.X1) ? 1E-30f : (-1E-30f));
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
			double tInX = ((double)xIn - (double)x1) / dx;
			if (dy == 0.0)
			{
				dy = ((y1 <= box.Y1) ? 1E-30f : (-1E-30f));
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
			double tInY = (yIn - (double)y1) / dy;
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
					xs[count] = (int)xIn;
					ys[count] = (int)yIn;
					count++;
					result++;
				}
				if (tIn2 <= 1.0)
				{
					double tOutX = ((double)xOut - (double)x1) / dx;
					double tOutY = (yOut - (double)y1) / dy;
					double tOut1 = (tOutX >= tOutY) ? tOutY : tOutX;
					if (tIn2 > 0.0 || tOut1 > 0.0)
					{
						if (tIn2 <= tOut1)
						{
							if (tIn2 > 0.0)
							{
								if (tInX > tInY)
								{
									xs[count] = (int)((double)xIn + 0.5);
									ys[count] = (int)((double)y1 + dy * tInX + 0.5);
								}
								else
								{
									xs[count] = (int)((double)x1 + dx * tInY + 0.5);
									ys[count] = (int)(yIn + 0.5);
								}
								count++;
								result++;
							}
							if (tOut1 < 1.0)
							{
								if (tOutX < tOutY)
								{
									xs[count] = (int)((double)xOut + 0.5);
									ys[count] = (int)((double)y1 + dy * tOutX + 0.5);
								}
								else
								{
									xs[count] = (int)((double)x1 + dx * tOutY + 0.5);
									ys[count] = (int)(yOut + 0.5);
								}
							}
							else
							{
								xs[count] = x2;
								ys[count] = y2;
							}
							count++;
							result++;
						}
						else
						{
							if (tInX > tInY)
							{
								xs[count] = (int)((double)xIn + 0.5);
								ys[count] = (int)(yOut + 0.5);
							}
							else
							{
								xs[count] = (int)((double)xOut + 0.5);
								ys[count] = (int)(yIn + 0.5);
							}
							count++;
							result++;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Returns 2.5 for hairlines (LineWidth under 0.1, device width under 0.75 and reduceWidth
		/// off) and 1.0 otherwise.
		/// </summary>
		internal double BuildDockingPane(DatabaseQueue source, StrokeContext stroke, PdfMatrix matrix, double dashScale = 1.0, bool reserved = false, bool reduceWidth = false)
		{
			double scale = TreeNodeStack.DisposeResource(matrix);
			double width = stroke.LineWidth;
			// Widths thinner than 0.3 device pixels are widened to one: scale 2 and width 0.1 give
			// 0.2, so width becomes 0.5.
			if (width * scale < 0.3)
			{
				width = 1.0 / scale;
			}
			if (width >= 1.0 && reduceWidth)
			{
				width *= 0.7;
			}
			if (stroke.DashPattern == null || stroke.DashPattern.Length == 0)
			{
				strokeSettings.NavigateMemory();
				strokeSettings.AllocateMenu = stroke.LineJoin;
				strokeSettings.ToggleTemplate = stroke.LineCap;
				strokeSettings.ExitAddin = (float)stroke.MiterLimit;
				strokeSettings.ConnectMethod = (float)width;
				strokeConverter.SortDevice(source, strokeSettings);
				SelectTextFile(strokeConverter, matrix);
			}
			else
			{
				ToolbarInfo dasher = new ToolbarInfo();
				double[] dashPattern = stroke.DashPattern;
				// An odd-length pattern is repeated once so entries pair up as dash and gap; [3]
				// becomes [3, 3].
				if (dashPattern.Length % 2 == 1)
				{
					double[] array = new double[dashPattern.Length * 2];
					dashPattern.CopyTo(array, 0);
					dashPattern.CopyTo(array, dashPattern.Length);
					dashPattern = array;
				}
				for (int i = 0; i < dashPattern.Length; i += 2)
				{
					double dash = dashPattern[i];
					// Near-zero dashes become 0.1 and negative gaps become 0, and both are then
					// scaled by dashScale.
					if (dash <= 9.999999974752427E-07)
					{
						dash = 0.10000000149011612;
					}
					double gap = dashPattern[i + 1];
					if (gap < 0.0)
					{
						gap = 0.0;
					}
					dasher.SelectPath(dash * dashScale, gap * dashScale);
				}
				dasher.BuildStub(stroke.DashPhase * dashScale);
				strokeSettings.NavigateMemory();
				strokeSettings.AllocateMenu = stroke.LineJoin;
				strokeSettings.ToggleTemplate = stroke.LineCap;
				strokeSettings.ExitAddin = (float)stroke.MiterLimit;
				strokeSettings.ConnectMethod = (float)width;
				TreeNodeInvoker dashConverter = new TreeNodeInvoker();
				dashConverter.SortDevice(source, dasher);
				strokeConverter.SortDevice(dashConverter, strokeSettings);
				SelectTextFile(strokeConverter, matrix);
			}
			if (stroke.LineWidth < 0.1 && width * scale < 0.75 && !reduceWidth)
			{
				return 2.5;
			}
			return 1.0;
		}
	}
}
