/*
 * Rasterizes vector paths into anti-aliased pixels on a gray+alpha bitmap. FunctionStream pulls
 * commands from a source path and passes them to a builder in a Read/Build/Emit cycle. DeviceSite
 * splits edges given in 24.8 fixed point into per-cell cover and area values, and then sorts those
 * cells into per-row lists ordered by x. LineTree gathers one scanline's coverage bytes and its
 * runs of touched pixels (spans), optionally writing into a mask surface and optionally scaling by
 * a second coverage source. PaneOptions writes spans, colour runs or copied blocks into the byte
 * surface. TemplateCollection, DirectoryService and ProjectTree are node pools whose linked chains
 * are reused after being rewound.
 */
using System;
using MivaFen;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// The bitmap holds two bytes per pixel, gray then alpha, matching lineBuffer's layout. Each
	/// target offset is (row − Bounds.Y1) times surface.categoryMap (pixels per row), plus (column
	/// − Bounds.X1), all times 2.
	/// </summary>
	internal class PaneOptions : BuilderInvoker
	{
		PdfByteRenderingSurface surface;
		/// <summary>
		/// Scratch row for OpenDrive, sized for maxPixels pixels at two bytes each (32768 bytes).
		/// The count passed to OpenDrive is expected to be at most maxPixels.
		/// </summary>
		byte[] lineBuffer;
		const int maxPixels = 16384;

		internal PaneOptions (PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			this.lineBuffer = new byte [maxPixels * 2];
		}

		/// <summary>
		/// Packs an ARGB colour into a 16-bit value: the plain mean of R, G and B in the low byte
		/// and alpha in the high byte. For example, 0x80FF0000 gives alpha 0x80 and gray
		/// (255+0+0)/3 = 85, so the result is 0x8055. The &amp; 0xff masks also strip the sign bits
		/// that &gt;&gt; 24 brings in when alpha is 128 or more.
		/// </summary>
		internal override int ClearDeployment (int color)
		{
			byte alpha = (byte) ((color >> 24) & 0xff);

			byte rr = (byte) ((color >> 16) & 0xff);
			byte gg = (byte) ((color >> 8) & 0xff);
			byte bb = (byte) ((color) & 0xff);

			byte gray = (byte) ((rr + gg + bb) / 3);
			return (alpha << 8 | gray);
		}

		/// <summary>
		/// Emits every span on the line's current row (FindMenuItem). Spans are numbered 1 to
		/// Enable(), with slot 0 unused. Each span's absolute start x sets the target offset. Its
		/// length, the line's previousSyncObject, the coverage buffer previousId and the span's
		/// relative x (lastLog), which indexes that buffer, are passed along.
		/// </summary>
		internal override void ChangeServer (LineTree line)
		{
			int y = line.FindMenuItem;
			for (int x = 1, n = line.Enable (); x <= n; x++) {
				ConfigDesigner span = line.urlInstance [x];
				childCategory.ChangePackage (this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.categoryMap + (span.generatorCollection - this.surface.Bounds.X1)) * 2, span.previousColor, line.previousSyncObject, line.previousId, span.lastLog);
			}
		}

		/// <summary>
		/// Converts count ARGB colours from colors[offset] into gray/alpha pairs in lineBuffer. It
		/// then passes the whole run, with mask bytes from maskOffset, to ChangePackage at pixel
		/// (x, y). lineBuffer is shared between calls, so its contents hold only until the next
		/// call.
		/// </summary>
		internal override void OpenDrive (int x, int y, int count, int[] colors, int offset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i++) {
				byte alpha = ((byte) ((colors [offset + i] >> 24) & 0xff));

				byte rr = (byte) ((colors [offset + i] >> 16) & 0xff);
				byte gg = (byte) ((colors [offset + i] >> 8) & 0xff);
				byte bb = (byte) ((colors [offset + i]) & 0xff);

				this.lineBuffer [i*2] = (byte)((rr + gg + bb) / 3);
				this.lineBuffer [i*2 + 1] = alpha;
			}

			childCategory.ChangePackage (this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.categoryMap + (x - this.surface.Bounds.X1)) * 2, count, this.lineBuffer, 0, mask, maskOffset);
		}

		/// <summary>
		/// Copies a block of rows by count pixels from a byte surface, starting at (sourceX,
		/// sourceY), to (targetX, targetY), with one ChangePackage call per row. Source rows are
		/// offset by source.Bounds.Y1 and use source.categoryMap as their width.
		/// </summary>
		internal override void GenerateQueue (PdfRenderingSurface source, int sourceX, int sourceY, int count, int rows, int targetX, int targetY, IMaskRenderingSurface maskSurface, int maskOffset)
		{
			byte[] bitmap = (source as PdfByteRenderingSurface).Bitmap;
			int x = sourceX;
			int width = source.categoryMap;

			byte[] mask;

			// Without a mask surface, one row of 255 bytes is built and x and width are set to
			// zero. That makes y * width + x equal 0 for every row, so all rows share this single
			// fully opaque mask row.
			if (maskSurface == null) {
				maskOffset = 0;

				x = 0;
				width = 0;

				mask = new byte [source.categoryMap];

				for (int k = 0; k < source.categoryMap; k++) {
					mask [k] = 255;
				}
			} else {
				// With a mask, row y reads mask bytes from index y * source.categoryMap + sourceX,
				// so the mask bitmap is indexed with the source's width.
				mask = (maskSurface as PdfGray8RenderingSurface).Bitmap;
			}

			for (int y = 0; y < rows; y++) {
				childCategory.ChangePackage (this.surface.Bitmap, ((y + targetY - this.surface.Bounds.Y1) * this.surface.categoryMap + (targetX - this.surface.Bounds.X1)) * 2, count, bitmap, ((y + sourceY - source.Bounds.Y1) * source.categoryMap + sourceX) * 2, mask, y * width + x);
			}
		}
	}

		/// <summary>
		/// Pool of TemplateEditor cells chained through childCategory behind a sentinel head.
		/// NavigateMethod rewinds it so ChangePackage hands out the existing nodes again, and
		/// RemoveTemplate drops the whole chain.
		/// </summary>
		internal class TemplateCollection
		{
			TemplateEditor head;
			TemplateEditor current;

			internal TemplateCollection ()
			{
				RemoveTemplate ();
			}

			/// <summary>
			/// Returns the node after current, reusing it if one exists and otherwise allocating
			/// and appending one, then advances current. A reused node keeps its childCategory pool
			/// link. Its x, y, cover and area are overwritten, and its rootFilter and categoryMap
			/// links are cleared so no row or list links from an earlier pass remain.
			/// </summary>
			internal TemplateEditor ChangePackage (int x, int y, int cover, int area)
			{
				TemplateEditor obj = this.current.childCategory;
				if (obj == null) {
					obj = new TemplateEditor (x, y, cover, area);
					this.current.childCategory = obj;
				} else {
					obj.generatorCollection = x;
					obj.previousColor = y;
					obj.lastLog = cover;
					obj.urlLength = area;
					obj.rootFilter = null;
					obj.categoryMap = null;
				}
				this.current = this.current.childCategory;
				return obj;
			}

			internal void NavigateMethod ()
			{
				current = head;
			}

			internal void RemoveTemplate ()
			{
				head = current = new TemplateEditor (32767, 32767, 0, 0);
			}
		}

		/// <summary>
		/// Accumulates cells for a path in 24.8 fixed point: x &gt;&gt; 8 and y &gt;&gt; 8 pick the
		/// cell column and row, and the low 8 bits give the position inside the cell. Each cell
		/// carries cover and area values (lastLog, urlLength). AttachPath and IncreaseToolbox feed
		/// points, PublishAspect sorts the recorded cells into rows, and HidePartition returns a
		/// row's first cell.
		/// </summary>
		internal class DeviceSite
		{
			TemplateEditor currentCell;	// cell being accumulated
			TemplateCollection pool;

			int lastX, lastY;

			/// <summary>
			/// rootFilter and categoryMap hold the smallest and largest cell column seen, and
			/// childCategory and reasonToken the smallest and largest row. CheckComponent resets
			/// them to int.MaxValue and int.MinValue.
			/// </summary>
			internal int rootFilter;       // the bounding box of the cells
			internal int childCategory, categoryMap;
			internal int reasonToken;

			bool sorted;		// true if the cells have been sorted into rows

			TemplateEditor lastCell;		// end of cell list
			TemplateEditor cellHead;		// head of cell list
			/// <summary>
			/// Row heads are indexed by row minus childCategory. CheckComponent clears the array
			/// but never shrinks it.
			/// </summary>
			TemplateEditor[] rows;	// cells sorted by row

			internal DeviceSite (TemplateCollection pool)
			{
				// Sentinel list head; recorded cells are chained after it through categoryMap.
				cellHead = new TemplateEditor (32767, 32767, 0, 0);
				this.pool = pool;
				rows = new TemplateEditor [0];

				CheckComponent ();
			}

			// true if the cells have been sorted into rows.
			internal bool RebuildNetwork {
				get { return sorted; }
			}

			// true if at least one cell has been recorded.
			internal bool SelectDialog {
				get { return (rootFilter != int.MaxValue); }
			}

			// returns first cell
			internal TemplateEditor OrderAddin {
				get { return cellHead.categoryMap; }
			}

			// start a new cell when the position changes
			void SetCell (int x, int y)
			{
				if (this.currentCell.generatorCollection != x || this.currentCell.previousColor != y) {
					RecordCell ();

					this.currentCell = this.pool.ChangePackage (x, y, 0, 0);
					if (x < rootFilter)
						rootFilter = x;
					if (x > categoryMap)
						categoryMap = x;
					if (y < childCategory)
						childCategory = y;
					if (y > reasonToken)
						reasonToken = y;
				}
			}

			// add the current cell to the list if it has coverage
			void RecordCell ()
			{
				if (currentCell.urlLength != 0 || currentCell.lastLog != 0) {
					lastCell.categoryMap = currentCell;
					lastCell = currentCell;
				}
			}

			// render the part of a line that lies within one row
			void RenderScanline (int ey, int x1, int y1, int x2, int y2)
			{
				int basey = x1 >> 8;
				int finy = x2 >> 8;
				int startxf = x1 & 255;
				int finxf = x2 & 255;

				// trivial cases
				if (y1 == y2) {
					// add empty cell (makes cell collection simpler)
					SetCell (finy, ey);
					return;
				}
				
				int fincount;

				// Both ends fall in one column: the height is y2 − y1, and the area term is the
				// sum of both x fractions times that height.
				if (basey == finy) {
					fincount = y2 - y1;
					this.currentCell.UnregisterEditor (fincount, (startxf + finxf) * fincount);
					return;
				}

				int fracx1 = (256 - startxf) * (y2 - y1);
				int fracx2 = 256;
				int delta;

				int dir = 1;

				delta = x2 - x1;

				// fracx2 is the x fraction where the edge leaves the first cell: 256 going right,
				// 0 going left. A leftward edge therefore measures the first cell's share from
				// startxf instead of 256 − startxf, and later cells are entered at 256 − fracx2.
				if (delta < 0) {
					fracx1 = startxf * (y2 - y1);
					fracx2 = 0;
					dir = -1;
					delta = -delta;
				}

				// C# % truncates toward zero, so a negative remainder (when y2 < y1) is adjusted
				// to floor division: the quotient drops by one and the remainder rises by delta.
				fincount = fracx1 / delta;
				int remx = fracx1 % delta;
				if (remx < 0) {
					fincount--;
					remx += delta;
				}

				// draw first cell
				this.currentCell.UnregisterEditor (fincount, (startxf + fracx2) * fincount);
				basey += dir;
				SetCell (basey, ey);

				y1 += fincount;

				// draw adjacent cells
				if (basey != finy) {
					// y2 − y1 + fincount equals the piece's original height. 256 times that,
					// divided by delta, is the height per full column, and modx is the leftover
					// that remx accumulates to add one extra unit whenever it overflows.
					fracx1 = 256 * (y2 - y1 + fincount);
					int incrx = fracx1 / delta;
					int modx = fracx1 % delta;
					if (modx < 0) {
						incrx--;
						modx += delta;
					}
					// Offsetting remx by −delta lets the test remx >= 0 mark when the accumulated
					// remainders reach a whole unit.
					remx -= delta;

					while (basey != finy) {
						fincount = incrx;
						remx += modx;
						if (remx >= 0) {
							remx -= delta;
							fincount++;
						}

						this.currentCell.UnregisterEditor (fincount, 256 * fincount);

						y1 += fincount;
						basey += dir;
						SetCell (basey, ey);
					}
				}

				// draw final cell
				fincount = y2 - y1;
				this.currentCell.UnregisterEditor (fincount, (finxf + 256 - fracx2) * fincount);
			}

			// Render a line, splitting it into the rows it crosses.
			void RenderLine (int x1, int y1, int x2, int y2)
			{
				int recurselim = 4194304;
				int dy = x2 - x1;
				int mid;
				int basey;
				int delta;
				int finy;
				int endy;
				int dir = 1;

				// Lines that are too long are split at their midpoint.

				if (dy >= recurselim || dy <= -recurselim) {
					int midx = (x1 + x2) >> 1;
					int midspan = (y1 + y2) >> 1;

					RenderLine (x1, y1, midx, midspan);
					RenderLine (midx, midspan, x2, y2);
				} else {
					int startxf, finxf;

					delta = y2 - y1;

					basey = y1 >> 8;
					finy = y2 >> 8;
					startxf = y1 & 255;
					finxf = y2 & 255;

					if (basey == finy) {

						// The line stays within one row.

						RenderScanline (basey, x1, startxf, x2, finxf);

					} else {
						bool samex;

						int incrx;
						int fincount;
						int fracx2;

						// Begin by looking for the vertical case
						samex = (dy == 0);

						// Vertical edge: every row gets the same area term, twice the x fraction
						// (length), times that row's height.
						if (samex) {
							int xl = x1 >> 8;
							int remxl = x1 - (xl << 8);
							int length = remxl << 1;

							fracx2 = 256;
							if (delta < 0) {
								fracx2 = 0;
								dir = -1;
							}

							mid = x1;

							// If the first row is partial, handle it.
							fincount = fracx2 - startxf;

							this.currentCell.UnregisterEditor (fincount, length * fincount);

							basey += dir;
							SetCell (xl, basey);

							// Set incr to proper initial row
							incrx = fracx2 + fracx2 - 256;

							{
								int incry = length * incrx;

								while (basey != finy) {
									this.currentCell.ClearDeployment(incrx, incry);
									basey += dir;
									SetCell (xl, basey);
								}
							}

							// Take care of the final partial row.

							incrx = finxf - 256 + fracx2;
							this.currentCell.UnregisterEditor (incrx, length * incrx);
						} else {
							delta = y2 - y1;
							dy = x2 - x1;
							// incrx is the x span times the first row's remaining height. Dividing
							// by the y span gives fincount, the x travelled before the edge leaves
							// the first row, and mid is the x at that boundary.
							incrx = (256 - startxf) * dy;
							fracx2 = 256;
							dir = 1;

							if (delta < 0) {
								incrx = startxf * dy;
								fracx2 = 0;
								dir = -1;
								delta = -delta;
							}

							fincount = incrx / delta;
							int remx = incrx % delta;
							if (remx < 0) {
								fincount--;
								remx += delta;
							}

							mid = x1 + fincount;
							RenderScanline (basey, x1, startxf, mid, fracx2);

							basey += dir;
							SetCell (mid >> 8, basey);

							if (basey != finy) {
								// Draw adjacent rows
								// subtle modulus arithmetic follows
								incrx = 256 * dy;
								int incrx2 = incrx / delta;
								int modx2 = incrx % delta;
								if (modx2 < 0) {
									incrx2--;
									modx2 += delta;
								}
								remx -= delta;
									
								while (basey != finy) {
									fincount = incrx2;
									remx += modx2;
									if (remx >= 0) {
										remx -= delta;
										fincount ++;
									}

									endy = mid + fincount;
									// Intermediate rows are entered at 256 − fracx2 and left at
									// fracx2, so each covers the whole row height.
									RenderScanline (basey, mid, 256 - fracx2, endy, fracx2);

									mid = endy;
									basey += dir;
									SetCell (mid >> 8, basey);
								}
							}

							// Handle final partial row
							RenderScanline (basey, mid, 256 - fracx2, x2, finxf);
						}
					}
				}
			}

			/// <summary>
			/// Resets the cell list, the row table and the bounding box for a new path. It takes a
			/// fresh current cell from the pool but does not rewind the pool.
			/// </summary>
			internal void CheckComponent ()
			{
				cellHead.categoryMap = null;
				lastCell = cellHead;			// Point to empty header
				Array.Clear (rows, 0, rows.Length);

				currentCell = pool.ChangePackage (32767, 32767, 0, 0);

				lastX = 0;
				lastY = 0;
				rootFilter = int.MaxValue;	// Reset bounding box
				childCategory = int.MaxValue;
				categoryMap = int.MinValue;
				reasonToken = int.MinValue;
				sorted = false;
			}

			/// <summary>
			/// Move-to in 24.8 fixed point; if the cells were already sorted, all earlier cells are
			/// discarded first.
			/// </summary>
			internal void AttachPath (int x, int y)
			{
				if (sorted)
					CheckComponent ();

				SetCell (x >> 8, y >> 8);

				// save first point
				lastX = x;
				lastY = y;
			}

			/// <summary>
			/// Line-to from the last point; clearing sorted makes the next PublishAspect call sort
			/// again.
			/// </summary>
			internal void IncreaseToolbox (int x, int y)
			{
				RenderLine (lastX, lastY, x, y);
				lastX = x;
				lastY = y;

				sorted = false;
			}

			/// <summary>
			/// Records the last cell, then inserts each listed cell into its row's rootFilter chain
			/// in ascending x. While sorted is true it returns at once.
			/// </summary>
			internal void PublishAspect ()
			{

				// do nothing if we have done this already
				if (sorted)
					return;

				// Save the final cell to the list
				RecordCell ();
				// empty case
				if (cellHead.categoryMap == null)
					return;

				// When the cells lie in rows on both sides of row 0, it returns without sorting
				// and sorted stays false.
				if (reasonToken > 0 && childCategory < 0)
					return;

				// band = number of rows
				int band = reasonToken - childCategory + 1;
				// rows is reused when it is already large enough.
				if (rows.Length < band)                                                  
					rows = new TemplateEditor [band];                                    

				// sort the cells into rows, ordered by x
				TemplateEditor previd, pspan;
				TemplateEditor tspan = cellHead.categoryMap;
				for (; tspan != null; tspan = tspan.categoryMap) {
					if (rows [tspan.previousColor - childCategory] == null) {                                       
						rows [tspan.previousColor - childCategory] = tspan;                                             
					} else {                                                                           
						previd = null;                                                              
						pspan = rows [tspan.previousColor - childCategory];              
						// Walks to the first cell whose x is not less than the new cell's and
						// inserts before it, so a new cell with an x already in the row goes ahead
						// of the existing one. Example: with row 3 → 7, inserting 5 gives 3 → 5 →
						// 7, and inserting 2 makes 2 the new head.
						for (; pspan != null && pspan.generatorCollection < tspan.generatorCollection; pspan = pspan.rootFilter) 
							previd = pspan;        
						if (previd == null) {                                                       
							tspan.rootFilter = pspan;                                                    
							rows [tspan.previousColor - childCategory] = tspan;                           
						} else {                                                                    
							previd.rootFilter = tspan;                                                 
							tspan.rootFilter = pspan;                                                    
						}                                                                           
					}
				}

				sorted = true;
			}

			// returns the first cell of a row.
			internal TemplateEditor HidePartition (uint row)
			{
				return rows [(int) (row - childCategory)];
			}
		}

		/// <summary>
		/// One scanline's coverage, written into previousId (or into the mask surface's lines when
		/// one is set) at x relative to originX, plus the runs of touched pixels stored as spans.
		/// When reasonToken is true, every coverage value becomes 255.
		/// </summary>
		internal class LineTree
		{
			int originX, capacity;
			/// <summary>
			/// lastX starts at int.MaxValue − 15, so the first pixel never counts as adjacent and
			/// lastX + 1 cannot overflow.
			/// </summary>
			int lastX, currentY;
			int spanCount;
			int lineOffset;
			IMaskRenderingSurface mask;

			internal bool reasonToken;
			internal DomainEventArgs previousLock;
			internal byte [] previousId;

			/// <summary>
			/// Only slots 1 to spanCount are used. Each span holds its absolute start x
			/// (generatorCollection), its length (previousColor) and its start relative to originX
			/// (lastLog).
			/// </summary>
			internal ConfigDesigner [] urlInstance;	// array of spans
			internal int previousSyncObject;

			internal LineTree ()
			{
				originX = 0;
				capacity = 0;
				lastX = int.MaxValue - 15;
				previousId = null;
				urlInstance = null;
				spanCount = 0;
				lineOffset = 0;
			}

			/// <summary>
			/// size = maxX − minX + 2 covers the inclusive pixel range plus the unused span slot 0;
			/// for example, 10..19 gives 12. The span array only grows: old spans are copied and
			/// new slots get fresh objects. previousId is allocated only when there is no mask
			/// surface.
			/// </summary>
			internal void RebuildNetwork (int minX, int maxX, IMaskRenderingSurface maskSurface)
			{
				int size = maxX - minX + 2;

				mask = maskSurface;
				lineOffset = 0;

				// check to see if the capacity needs to be increased
				if (size > this.capacity) {
					previousId = (maskSurface == null) ? new byte [size] : null;
					ConfigDesigner[] tmpSpans = new ConfigDesigner [size];

					if (urlInstance == null)
						urlInstance = tmpSpans;
					else {
						Array.Copy (urlInstance, tmpSpans, urlInstance.Length);
						urlInstance = tmpSpans;
					}

					for (int x = this.capacity; x < size; x++)
						urlInstance [x] = new ConfigDesigner ();

					this.capacity = size;
				} else if (previousId == null && maskSurface == null)
					previousId = new byte [size];

				// reset
				this.lastX = int.MaxValue - 15;
				this.originX = minX;
				spanCount = 0;			// no spans
			}

			/// <summary>
			/// Stores one pixel's coverage, then extends the last span if x directly follows it and
			/// otherwise opens a new span. Example with originX 0: pixels 10, 11 and 13 give span 1
			/// (x 10, length 2) and span 2 (x 13, length 1).
			/// </summary>
			internal void SelectDialog (int x, int coverage)
			{
				if (reasonToken)
					coverage = 255;

				x -= this.originX;
				if (mask != null) {
					int midindx = mask.GetIndexForPixel (x, currentY, mask.MaskBounds.X1 - this.originX, mask.MaskBounds.Y1, mask.MaskBounds.Width);
					mask.GetMaskLine (x, currentY) [midindx] = (byte)coverage;
				} else
					previousId [lineOffset + x] = (byte)coverage;

				if (x == lastX + 1)
					urlInstance [spanCount].previousColor++;
				else {
					spanCount++;
					urlInstance [spanCount].generatorCollection = x + this.originX;
					urlInstance [spanCount].previousColor = 1;
					urlInstance [spanCount].lastLog = x;
				}

				lastX = x;
			}

			/// <summary>
			/// Does the same as SelectDialog for a run of length pixels sharing one coverage. lastX
			/// becomes the run's last pixel, so a following pixel or run can extend the span.
			/// </summary>
			internal void OrderAddin (int x, int length, int coverage)
			{
				if (reasonToken)
					coverage = 255;

				x -= this.originX;

				if (mask != null) {
					int startIndex = mask.GetIndexForPixel(x, currentY, mask.MaskBounds.X1 - this.originX, mask.MaskBounds.Y1, mask.MaskBounds.Width);
					ActivatorQueue.ReduceDomain (mask.GetMaskLine (x, currentY), startIndex, (byte)coverage, length);
				} else
					ActivatorQueue.ReduceDomain (previousId, lineOffset + x, (byte)coverage, length);

				if (x == this.lastX + 1)
					urlInstance [spanCount].previousColor += length;
				else {
					spanCount++;
					urlInstance [spanCount].generatorCollection = x + this.originX;
					urlInstance [spanCount].previousColor = length;
					urlInstance [spanCount].lastLog = x;
				}

				this.lastX = x + length - 1;
			}

			/// <summary>
			/// Sets the current row. When previousLock is set, it also scales each recorded span's
			/// coverage c by previousLock's byte k for this row as (255 + c*k) &gt;&gt; 8, roughly
			/// c*k/255; for example, c = 128 and k = 255 give 128. Only spans recorded before this
			/// call are affected.
			/// </summary>
			internal void AddSolution (int y)
			{
				currentY = y;
				if (previousLock != null) {
					int o;
					byte[] k;
					if (mask != null) {
						for (int i = 1; i <= Enable (); i++) {
							// Mask lines are indexed here with the absolute span x against
							// MaskBounds.X1, which gives the same offset as the relative x against
							// X1 − originX used when writing.
							int li = mask.GetIndexForPixel (urlInstance [i].generatorCollection, y, mask.MaskBounds.X1, mask.MaskBounds.Y1, mask.MaskBounds.Width);
							byte[] l = mask.GetMaskLine (urlInstance [i].generatorCollection, y);
							
							o = previousLock.UncheckEditor (urlInstance [i].generatorCollection, y);
							k = previousLock.ChangeServer (y);
							
							for (int j = 0; j < urlInstance [i].previousColor; j++)
								l [li + j] = (byte)((255 + l [li + j] * k [o + j]) >> 8);
						}
					} else {
						for (int i = 1; i <= Enable (); i++) {
							o = previousLock.UncheckEditor (urlInstance [i].generatorCollection, y);
							k = previousLock.ChangeServer (y);
							
							for (int j = 0; j < urlInstance [i].previousColor; j++)
								previousId [lineOffset + urlInstance [i].lastLog + j] = (byte)((255 + previousId [lineOffset + urlInstance [i].lastLog + j] * k [o + j]) >> 8);
						}
					}
				}
			}

			/// <summary>
			/// Starts a new row: spans are cleared while the buffers and originX are kept.
			/// </summary>
			internal void RebuildStub (int y)
			{
				lastX = int.MaxValue - 15;
				spanCount = 0;    // no spans
				currentY = y;
			}

			internal int FindMenuItem {
				get { return currentY; }
			}

			internal int Enable ()
			{
				return spanCount;
			}
		}

	/// <summary>
	/// Read takes the first command and point from source, and Build feeds one group of points into
	/// builder. Emit returns builder's output until a command passing Assembly.AddSolution sends
	/// control back to Build.
	/// </summary>
	internal class FunctionStream : SolutionOptions
	{
		SolutionOptions source;
		BuilderTree builder;

		Stage stage;

		int pendingCommand;
		double startX;
		double startY;

		internal FunctionStream ()
		{
		}

		internal void RebuildNetwork (SolutionOptions source, BuilderTree builder)
		{
			this.source = source;
			this.builder = builder;
		}

		/// <summary>
		/// Forwards the command to source and restarts at Read, so the next UnregisterWindow call
		/// reads afresh.
		/// </summary>
		internal override void UnregisterEditor (int command)
		{
			this.source.UnregisterEditor (command);
			stage = Stage.Read;
		}

		/// <summary>
		/// Runs the stages until Emit yields a command to return with x and y. Build returns 0 when
		/// Assembly.AddSolution accepts pendingCommand.
		/// </summary>
		internal override int UnregisterWindow (ref double x, ref double y)
		{
			int pl = 0;
			bool loop = false;

			while (!loop) {
				switch (stage) {
				case Stage.Read:
					// pendingCommand, startX and startY keep the command and point that start the
					// next group across calls.
					pendingCommand = this.source.UnregisterWindow (ref startX, ref startY);

					stage = Stage.Build;
					break;
				
				case Stage.Build:
					if (Assembly.AddSolution (pendingCommand))
						return 0;

					this.builder.DisableMemory ();
					// The group's first point is passed to builder with command 1.
					this.builder.UpdatePage (startX, startY, 1);	// Handle first segment
					
					// Reads commands until one ends the group. One passing both SelectDialog and
					// RebuildStub is saved as the next group's start. One passing AddSolution
					// stores 0 in pendingCommand. One passing IncreaseToolbox is added before
					// stopping. Others failing SelectDialog are skipped.
					while (true) {
						pl = this.source.UnregisterWindow (ref x, ref y);
						if (Assembly.SelectDialog (pl)) {
							pendingCommand = pl;
							if (Assembly.RebuildStub (pl)) {
								startX = x;
								startY = y;
								break;
							}
							this.builder.UpdatePage (x, y, pl);
						} else {
							if (Assembly.AddSolution (pl)) {
								pendingCommand = 0;
								break;
							}

							if (Assembly.IncreaseToolbox (pl)) {
								this.builder.UpdatePage (x, y, pl);
								break;
							}
						}
					}

					this.builder.HideDevice (0);
					stage = Stage.Emit;
					break;
				
				case Stage.Emit:
					pl = this.builder.ExitNetwork (ref x, ref y);
					if (Assembly.AddSolution (pl)) {
						stage = Stage.Build;
					} else {
						loop = true;
					}
					break;
				}
			}

			return pl;
		}

		enum Stage
		{
			Read = 0,
			Build = 1,
			Emit = 2
		}
	}
		
	/// <summary>
	/// Pool of VectorStream nodes chained through urlLength behind a (0, 0, 0) sentinel head,
	/// reused in the same way as TemplateCollection.
	/// </summary>
	internal class DirectoryService
	{
		VectorStream head;
		VectorStream current;
			
		internal DirectoryService ()
		{
			RemoveTemplate ();
		}
			
		/// <summary>
		/// Reuses or appends the node after current and overwrites its x, y and command. The node's
		/// urlLength link is kept, so the rest of the chain stays available for later calls.
		/// </summary>
		internal VectorStream ChangePackage (double x, double y, int command)
		{
			VectorStream obj = this.current.urlLength;
			if (obj == null) {
				obj = new VectorStream (x, y, command);

				this.current.urlLength = obj;
			} else {
				obj.previousColor = x;
				obj.lastLog = y;

				obj.generatorCollection = command;
			}

			this.current = this.current.urlLength;

			return obj;
		}
			
		internal void NavigateMethod ()
		{
			current = head;
		}
			
		internal void RemoveTemplate ()
		{
			head = current = new VectorStream (0, 0, 0);
		}
	}
		
	/// <summary>
	/// generatorCollection holds the command, previousColor x, lastLog y, and urlLength the next
	/// node.
	/// </summary>
	internal class VectorStream
	{
		internal int generatorCollection;
		internal double previousColor;
		internal double lastLog;
			
		internal VectorStream urlLength;

		internal VectorStream (double x, double y, int command)
		{
			this.generatorCollection = command;
			this.previousColor = x;
			this.lastLog = y;
		}
	}

		/// <summary>
		/// The same pool scheme for AspectLayout; here ChangePackage stores x in
		/// generatorCollection, y in previousColor and the command in lastLog.
		/// </summary>
		internal class ProjectTree 
		{
			AspectLayout head;
			AspectLayout current;

			internal ProjectTree ()
			{
				RemoveTemplate ();
			}

			internal AspectLayout ChangePackage (double x, double y, int command)
			{
				AspectLayout obj = this.current.urlLength;
				if (obj == null) {
					obj = new AspectLayout (x, y, command);

					this.current.urlLength = obj;
				} else {
					obj.generatorCollection = x;
					obj.previousColor = y;
					obj.lastLog = command;
				}

				this.current = this.current.urlLength;

				return obj;
			}

			internal void NavigateMethod ()
			{
				current = head;
			}

			internal void RemoveTemplate ()
			{
				head = current = new AspectLayout (0, 0, 0);
			}
		}
	}
