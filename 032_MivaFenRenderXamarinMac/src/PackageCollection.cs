/*
 * Turns path commands into polygon edges for a scanline rasterizer, and then into per-row
 * coverage. Coordinates are scaled by 256 into fixed point, and ListIcon sends each command on to
 * start a contour, add an edge or close the contour, with nameInstance receiving the resulting
 * points. When a clip box is set, segments pass through an outcode test and a parametric clip that
 * replaces them with points on or inside the box. After a path is fed, BuildTemplate closes it and
 * readies the sweep, and each ToggleTreeNode call then fills a FileOptions with the next non-empty
 * row.
 */
using System;

using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

using PixelType = System.Int32;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class PackageCollection
	{
		private DomainStream vertexPool = new DomainStream();
		private NetworkService pointPool = new NetworkService();
		private FunctionScope stroker;
		private DialogToken strokedPath = new DialogToken();

		const int StatusInitial = 0;
		const int StatusOpen = 1;
		const int StatusClosed = 2;

		enum PolygonState { Initial, Open, Closed };
		enum CoverageScale { Scale = 0x100, Mask = 0xFF, Scale2 = 0x200, Mask2 = 0x1FF };

		PdfFillMode fillMode = PdfFillMode.Winding;
		int startX = 0;
		int startY = 0;
		int clipStartX;
		int clipStartY;
		int prevX;
		int prevY;
		int prevCode;
		/// <summary>
		/// Initial means no contour has started, Open means points are being added, and Closed
		/// means the last contour was joined back to its start.
		/// </summary>
		PolygonState state = PolygonState.Initial;
		BoundingBox clipBox = new BoundingBox();
		bool clipping = false;
		int scanY;

		internal AspectTable nameInstance;

		internal PackageCollection(AspectTable outline)
		{
			nameInstance = outline;
			stroker = new FunctionScope(vertexPool, pointPool);
		}

		internal void ExitClient(PdfFillMode fillMode)
		{
			this.fillMode = fillMode;
		}

		internal void CleanToolbox()
		{
			nameInstance.GenerateComponent();
			fillMode = PdfFillMode.Winding;
			startX = 0;
			startY = 0;
			state = PolygonState.Initial;
			clipping = false;
			state = PolygonState.Initial;
			vertexPool.UpdateDomain();
			pointPool.UpdateDomain();
		}

		internal void ReduceWindow(double x1, double y1, double x2, double y2)
		{
			// 256 units per pixel: x1 10.5 becomes 2688.
			clipBox.X1 = (int)(x1 * 256);
			clipBox.Y1 = (int)(y1 * 256);
			clipBox.X2 = (int)(x2 * 256);
			clipBox.Y2 = (int)(y2 * 256);
			clipping = true;
		}

		internal void ListIcon(double x, double y, int command)
		{
			// Close is checked first, then start, then edge; any other command is ignored.
			if (MethodOptions.ReduceWindow(command))
			{
				RebuildProject();
				return;
			}

			if (MethodOptions.ResolveImage(command))
			{
				DisposeClient((int)(x * 256), (int)(y * 256));
				return;
			}

			if (MethodOptions.RegisterToolbar(command))
			{
				ClearActivator((int)(x * 256), (int)(y * 256));
				return;
			}
		}

		internal void DisposeClient(int x, int y)
		{
			if (clipping)
			{
				// When nameInstance.UnregisterStub is true the whole polygon is reset, but the
				// fill mode and clip flag are kept.
				if (nameInstance.UnregisterStub)
				{
					PdfFillMode savedMode = fillMode;
					CleanToolbox();
					fillMode = savedMode;
					clipping = true;
				}
				if (this.state == PolygonState.Open)
				{
					RebuildProject();
				}
				// The clip start is remembered so RebuildProject can clip the closing edge back to
				// it.
				prevX = clipStartX = x;
				prevY = clipStartY = y;
				state = PolygonState.Initial;
				prevCode = ResolveIcon(x, y, clipBox);
				// An outside start is not emitted; FormatActivator adds the entry point once a
				// later edge reaches the box.
				if (prevCode == 0)
				{
					SelectAspect(x, y);
					return;
				}
			}
			else
			{
				SelectAspect(x, y);
			}
		}

		internal void ClearActivator(int x, int y)
		{
			if (clipping)
			{
				FormatActivator(x, y);
				return;
			}

			HideAction(x, y);
		}

		internal void RebuildProject()
		{
			if (this.state != PolygonState.Open)
			{
				return;
			}
			if (clipping)
			{
				// Clips the edge back to the contour's original start before closing.
				FormatActivator(clipStartX, clipStartY);
			}
			AddXmlFile();
		}

		internal PixelType FindPath(int area, bool aliased)
		{
			// Worked case: area 153600 gives 300, which is clamped to 255 under winding, while
			// under Alternate it folds to 512 - 300 = 212.
			PixelType coverage = area >> 9;
			if (coverage < 0)
			{
				coverage = (-coverage);
			}
			if (this.fillMode == PdfFillMode.Alternate)
			{
				// Even-odd keeps a 0–511 period and mirrors values above 256, so 256 is full and
				// 512 is empty again.
				coverage &= 0x1FF;
				if (coverage > 256)
				{
					coverage = (512 - coverage);
				}
			}
			if (aliased)
			{
				// Aliased output is all or nothing: 128 and above gives 255.
				coverage = ((coverage > 127) ? 255 : 0);
			}
			if (coverage > 255)
			{
				coverage = 255;
			}
			return coverage;
		}

		internal bool BuildTemplate()
		{
			// The open contour must be closed before the outline is prepared, or its closing edge
			// would be missing.
			this.RebuildProject();
			nameInstance.ReduceWindow();
			// No cells means nothing to sweep; otherwise the sweep begins at currentSyncObject.
			if (nameInstance.DisposeMenu == null)
			{
				return false;
			}
			scanY = nameInstance.currentSyncObject;
			return true;
		}

		/// <summary>
		/// Advances scanY until a row yields at least one span, then returns true with that row in
		/// scanline after the secondary-scanline pass; returns false once scanY passes
		/// nameInstance.timerCache.
		/// </summary>
		internal bool ToggleTreeNode(FileOptions scanline, bool aliased)
		{
			bool scanlinesLeft = true;

			while (scanlinesLeft)
			{
				if (scanY > nameInstance.timerCache)
				{
					scanlinesLeft = false;
					continue;
				}

				scanline.ResolveImage(scanY);
				MemoryOptions span = nameInstance.ListIcon((uint)scanY);
				PixelType coverage = 0;
				while (span != null)
				{
					PixelType x = span.nodePosition;
					PixelType length = span.versionDisposed;
					// Cells sharing an x are merged, so their coverage deltas and area terms add
					// up before any pixel is written.
					coverage += span.childMessage;
					while ((span = span.urlCount) != null)
					{
						if (span.nodePosition != x)
						{
							break;
						}
						length += span.versionDisposed;
						coverage += span.childMessage;
					}
					if (length != 0)
					{
						// The cell's own pixel gets the partial area: coverage 256 and area term
						// 65536 give (131072 - 65536) >> 9 = 128.
						if (FindPath(coverage * 512 - length, aliased) != 0)
						{
							scanline.RegisterToolbar(x, FindPath(coverage * 512 - length, aliased));
						}
						x++;
					}
					// Pixels between this cell and the next share the running coverage with no
					// partial area, so they are written as one run.
					if ((span != null) && (span.nodePosition > x))
					{
						if (FindPath(coverage * 512, aliased) != 0)
						{
							scanline.DisposeMenu(x, span.nodePosition - x, FindPath(coverage * 512, aliased));
						}
					}
				}
				// Stop at the first row that produced spans; empty rows are skipped.
				if (scanline.RemoveOutline() != 0)
				{
					break;
				}
				scanY++;
			}

			// scanY moves past the delivered row so the next call continues below it.
			if (scanlinesLeft)
			{
				scanline.RegisterActivator(scanY);
				scanY++;
			}

			return scanlinesLeft;
		}

		internal void CheckOptions(DialogToken path, int pathId = 0)
		{
			double x = 0, y = 0;
			path.DisableMethod(pathId);
			int commandType;
			// Reads commands until MethodOptions.RegisterActivator marks the end-of-path command.
			while (!MethodOptions.RegisterActivator(commandType = path.UnregisterStub(ref x, ref y)))
			{
				ListIcon(x, y, commandType);
			}
		}
		internal void CheckOptions(TeltanexSettings path, int pathId = 0)
		{
			double x = 0, y = 0;
			path.DisableMethod(pathId);
			int commandType;
			while (!MethodOptions.RegisterActivator(commandType = path.UnregisterStub(ref x, ref y)))
			{
				ListIcon(x, y, commandType);
			}
		}

		internal void EditPlugin(DialogToken path, PdfMatrix matrix, int pathId = 0)
		{
			double x = 0, y = 0;
			path.DisableMethod(pathId);
			int commandType;
			while (!MethodOptions.RegisterActivator(commandType = path.UnregisterStub(ref x, ref y)))
			{
				// Points are transformed before ListIcon scales them to fixed point.
				matrix.TransformPoint(ref x, ref y);
				ListIcon(x, y, commandType);
			}
		}

		private void SelectAspect(int x, int y)
		{
			// Starting a contour closes any open one first, so each contour ends at its own start.
			if (this.state == PolygonState.Open)
			{
				AddXmlFile();
			}
			nameInstance.ExitClient(x, y);
			startX = x;
			startY = y;
			state = PolygonState.Open;
		}

		private void HideAction(int x, int y)
		{
			// An edge before any start is dropped; after a close, an edge reopens the contour
			// without a new start.
			if (this.state != PolygonState.Initial)
			{
				nameInstance.CleanToolbox(x, y);
				state = PolygonState.Open;
			}
		}

		internal void AddXmlFile()
		{
			if (this.state == PolygonState.Open)
			{
				nameInstance.CleanToolbox(startX, startY);
				state = PolygonState.Closed;
			}
		}

		internal void FormatActivator(int x, int y)
		{
			PixelType code = ResolveIcon(x, y, clipBox);
			// Same outcode at both ends: inside segments pass straight through, and a segment that
			// stays in one outside region adds nothing.
			if (prevCode == code)
			{
				if (code == 0)
				{
					if (this.state == PolygonState.Initial)
					{
						SelectAspect(x, y);
					}
					else
					{
						HideAction(x, y);
					}
				}
			}
			else
			{
				const int ClipRectListCount = 4;
				int[] xs = new int[ClipRectListCount];
				int[] ys = new int[ClipRectListCount];

				// compute clipping intersection
				PixelType count = DetachOptions(this.prevX, this.prevY, x, y, clipBox, xs, ys);
				PixelType index = 0;
				while (count-- > 0)
				{
					// The first clipped point starts the contour if none is open; the rest become
					// edges.
					if (state == PolygonState.Initial)
					{
						SelectAspect(xs[index], ys[index]);
					}
					else
					{
						HideAction(xs[index], ys[index]);
					}
					index++;
				}
			}
			prevCode = code;
			prevX = x;
			prevY = y;
		}

		internal PixelType ResolveIcon(int x, int y, BoundingBox clipBox)
		{
			PixelType codeLeft = (x < clipBox.X1) ? 1 : 0;
			PixelType codeAbove = (y < clipBox.Y1) ? 1 : 0;
			PixelType codeRight = (x > clipBox.X2) ? 1 : 0;
			PixelType codeBelow = (y > clipBox.Y2) ? 1 : 0;

			// Bits are 1 right, 2 below, 4 left and 8 above, so a point left of and above the box
			// gives 4 | 8 = 12, and an inside point gives 0.
			return (codeRight | (codeBelow << 1) | (codeLeft << 2) | (codeAbove << 3));
		}

		/// <summary>
		/// Returns how many points, at most three, it wrote into xs and ys to trace the segment's
		/// course along or inside clipBox.
		/// </summary>
		internal PixelType DetachOptions(int startX, int startY, int endX, int endY,
			BoundingBox clipBox, int[] xs, int[] ys)
		{
			PixelType count = 0;
			double dx = endX - startX;
			double dy = endY - startY;
			const float epsilon = 1E-30f;

			PixelType index = 0;
			if (dx == 0)
			{
				// A zero step is replaced by a tiny signed one so the divisions below stay finite;
				// its sign points toward X1.
				dx = (startX > clipBox.X1) ? (-epsilon) : epsilon;
			}

			double t1, t2;
			float xl, xr;
			// xl and bl are the edges the segment crosses first for its direction, and xr and br
			// are the ones it leaves through.
			if (dx > 0)
			{
				xl = clipBox.X1; xr = clipBox.X2;
			}
			else
			{
				xl = clipBox.X2; xr = clipBox.X1;
			}
			t1 = (xl - startX) / dx;

			if (dy == 0)
			{
				dy = (startY > clipBox.Y1) ? (-epsilon) : epsilon;
			}
			double tb, tu;
			double bl, br;
			if (dy > 0)
			{
				bl = clipBox.Y1; br = clipBox.Y2;
			}
			else
			{
				bl = clipBox.Y2; br = clipBox.Y1;
			}
			t2 = (bl - startY) / dy;

			// tb is the earlier and tu the later of the two entry parameters; the segment is
			// inside in both axes only from tu on.
			if (t1 < t2)
			{
				tb = t1; tu = t2;
			}
			else
			{
				tb = t2; tu = t1;
			}

			// Otherwise the rectangle is never entered.
			if (tb <= 1)
			{
				// The corner of the two entry edges is recorded when the first crossing lies ahead
				// of the start.
				if (0 < tb)
				{
					xs[index] = (int)xl;
					ys[index] = (int)bl;
					index++;
					count++;
				}
				if (tu <= 1)
				{
					double t3 = (xr - startX) / dx;
					double t4 = (br - startY) / dy;

					// te is the earliest exit; with tu <= te the segment passes through the box,
					// otherwise it only cuts past a corner.
					double te = (t3 < t4) ? t3 : t4;

					if ((tu > 0) || (te > 0))
					{
						if (tu <= te)
						{
							if (tu > 0)
							{
								// The entry point lies on the edge crossed last, which is the x
								// edge when t1 > t2.
								if (t1 > t2)
								{
									xs[index] = (int)(xl + 0.5);
									ys[index] = (int)(startY + dy * t1 + 0.5);
								}
								else
								{
									xs[index] = (int)(startX + dx * t2 + 0.5);
									ys[index] = (int)(bl + 0.5);
								}
								index++;
								count++;
							}
							if (te < 1)
							{
								if (t3 < t4)
								{
									xs[index] = (int)(xr + 0.5);
									ys[index] = (int)(startY + dy * t3 + 0.5);
								}
								else
								{
									xs[index] = (int)(startX + dx * t4 + 0.5);
									ys[index] = (int)(br + 0.5);
								}
							}
							else
							{
								// The segment ends inside the box, so its own end point is kept.
								xs[index] = endX;
								ys[index] = endY;
							}
							index++;
							count++;
						}
						else
						{
							// Only a box corner is recorded here, chosen by which axis was entered
							// last.
							if (t1 > t2)
							{
								xs[index] = (int)(xl + 0.5);
								ys[index] = (int)(br + 0.5);
							}
							else
							{
								xs[index] = (int)(xr + 0.5);
								ys[index] = (int)(bl + 0.5);
							}
							index++;
							count++;
						}
					}
				}
			}
			return count;
		}

		internal void PrintConnection(TeltanexSettings path, StrokeContext stroke, PdfMatrix matrix,
			double dashScale = 1, bool reserved = false, bool thinLines = false)
		{
			// stroke width in device coordinate space.
			double deviceScale = PluginFactory.AttachStore(matrix);
			double strokeWidth = stroke.LineWidth;
			// A width under 0.3 device pixels is raised to one device pixel: with deviceScale 2,
			// width 0.1 gives 0.2 and becomes 0.5.
			if (strokeWidth * deviceScale < 0.3)
			{
				strokeWidth = 1 / deviceScale;
			}
			if (strokeWidth >= 1 && thinLines)
			{
				// thinLines narrows widths of 1 or more by 30%, so 2 becomes 1.4.
				strokeWidth *= 0.7;
			}

			if (stroke.DashPattern == null || stroke.DashPattern.Length == 0)
			{
				// The stroker is reset and configured before it wraps the path, and the stroked
				// outline is fed with the matrix applied.
				this.stroker.RemovePackage();
				this.stroker.UnregisterAction = stroke.LineJoin;
				this.stroker.CleanAssembly = stroke.LineCap;
				this.stroker.DetachOptions = (float)stroke.MiterLimit;
				this.stroker.ResolveIcon = (float)strokeWidth;
				this.strokedPath.RegisterToolbar(path, this.stroker);
				EditPlugin(this.strokedPath, matrix);
			}
			else
			{
				AddinEditor pattern = new AddinEditor();
				double[] dashPattern = stroke.DashPattern;
				// DashArray must have even length
				if (dashPattern.Length % 2 == 1)
				{
					// An odd array is repeated once: [2, 1, 4] becomes [2, 1, 4, 2, 1, 4].
					double[] temp = new double[dashPattern.Length * 2];
					System.Array.Copy(dashPattern, 0, temp, 0, dashPattern.Length);
					System.Array.Copy(dashPattern, 0, temp, dashPattern.Length, dashPattern.Length);
					dashPattern = temp;
				}
				for (int j = 0; j < dashPattern.Length; j += 2)
				{
					double dash = dashPattern[j];
					// Near-zero dashes become 0.1 and negative gaps become 0, both before
					// dashScale is applied.
					if (dash <= 1E-06f)
					{
						dash = 0.1f;
					}
					double space = dashPattern[j + 1];
					if (space < 0)
					{
						space = 0;
					}
					pattern.SelectAspect(dash * dashScale, space * dashScale);
				}
				pattern.HideAction(stroke.DashPhase * dashScale);
				this.stroker.RemovePackage();
				this.stroker.UnregisterAction = stroke.LineJoin;
				this.stroker.CleanAssembly = stroke.LineCap;
				this.stroker.DetachOptions = (float)stroke.MiterLimit;
				this.stroker.ResolveIcon = (float)strokeWidth;
				DialogToken dashedPath = new DialogToken();
				dashedPath.RegisterToolbar(path, pattern);
				// The dasher runs first, and the stroker then outlines each dash.
				this.strokedPath.RegisterToolbar(dashedPath, this.stroker);
				EditPlugin(this.strokedPath, matrix);
			}
		}
	}
}
