/*
 * Turns outlines in 24.8 fixed point into pixel cells. Each cell holds cover, the signed vertical
 * extent in 1/256 units, and area, that extent times the sum of its entry and exit x inside the
 * pixel. CloseResource feeds a line to EnableMemory, which cuts it per scanline for
 * AllocateReference, which cuts it per pixel. ToggleForm commits finished cells and draws new ones
 * from the AspectService pool. ProcessMenu then sorts the cells into rows for BuildConnection.
 */
using System;
using MivaFen.Rendering.Projection;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	class ResourceDesigner
	{
		private ViewEditor currentCell;
		private AspectService cellPool;

		private int lastX;
		private int lastY;

		//dirty rectangle
		internal int lockHeader;
		/// <summary>
		/// lockHeader and logHandle are the smallest and largest cell x, and parentManager and
		/// activeUrl the smallest and largest cell y. All four start at opposite int extremes.
		/// </summary>
		internal int parentManager;
		internal int logHandle;
		internal int activeUrl;


		
		private bool sorted;

		// cells in the order they were added
		private ViewEditor lastCell;
		private ViewEditor cellListHead;

		// cells of each scanline, sorted by x
		private ViewEditor[] scanlineCells;

		internal ResourceDesigner(AspectService cellPool)
		{
            cellListHead = new ViewEditor(0x7FFF, 0x7FFF, 0, 0);
			this.cellPool = cellPool;
			this.scanlineCells = new ViewEditor[0];
            BatchBuildTemplate();
		}

        internal bool ListDatabase
        {
            get { return sorted; }
        }

		/// <summary>
		/// True once ToggleForm has switched cells since the last reset, because only ToggleForm
		/// lowers lockHeader from Int32.MaxValue.
		/// </summary>
		internal bool PrintActivity
        {
            get { return !(lockHeader == Int32.MaxValue); }
        }

		internal ViewEditor TestStub
        {
            get { return cellListHead.logHandle; }
        }

		/// <summary>
		/// Returning to an earlier pixel makes a second cell with the same coordinates rather than
		/// reusing the first one.
		/// </summary>
		private void ToggleForm(int cellX, int cellY)
        {
			if (this.currentCell.addressInstance != cellX || this.currentCell.queryHeader != cellY)
			{

                AllocateResource();
                this.currentCell = cellPool.ExtractWindow(cellX, cellY, 0, 0);

				if (cellX < lockHeader)
					lockHeader = cellX;
				if (cellX > logHandle)
					logHandle = cellX;

				if (cellY < parentManager)
					parentManager = cellY;
				if (cellY > activeUrl)
					activeUrl = cellY;

			}
		}

        
		/// <summary>
		/// Cells with zero cover and zero area are left out, which also drops the placeholder cell
		/// from BatchBuildTemplate.
		/// </summary>
		private void AllocateResource()
        {
			if (currentCell.urlHandle != 0 || currentCell.currentCategory != 0)
			{
                lastCell.logHandle = currentCell;
                lastCell = currentCell;
			}
		}

		/// <summary>
		/// Spreads a segment over the pixels of row cellY; the fractions are the y positions inside
		/// the row, from 0 to 256. Within one pixel, x from 0x105 to 0x10F with fractions 0 to 100
		/// adds cover 100 and area (5+15)*100 = 2000.
		/// </summary>
		private void AllocateReference(int cellY, int startX, int startFraction, int endX, int endFraction)
        {
			int xIndex1 = startX >> 8;
			int xIndex2 = endX >> 8;

			int x1 = startX & 0xFF;
			int x2 = endX & 0xFF;

			if (startFraction == endFraction)
            {
                ToggleForm(xIndex2, cellY);
                return;

			}
			int w;
			if (xIndex1 == xIndex2)
			{
				w = endFraction - startFraction;
                currentCell.DisconnectCommand(w, (x1 + x2) * w);
			}
			else
			{
				int ex1;

				int tmp1;
				int dir;
				int ex2;
                
				// The cover up to the first pixel edge is dy times the x distance to that edge,
				// divided by dx. Moving left, the near edge is at 0.
				tmp1 = (256 - x1) * (endFraction - startFraction);
                ex2 = 0x100;
				dir = 1;
				ex1 = endX - startX;

				if (ex1 < 0)
				{
					tmp1 = x1 * (endFraction - startFraction);
                    ex2 = 0;
					dir = -1;
					ex1 = -ex1;
				}

				w = tmp1 / ex1;

				

				// C# division truncates toward zero, so a negative remainder is corrected here to
				// give floor division.
				int tmp2 = tmp1 % ex1;
				if (tmp2 < 0)
				{
					w--;
					tmp2 += ex1;
				}

                currentCell.DisconnectCommand(w, (x1 + ex2) * w);

				xIndex1 += dir;
                
                ToggleForm(xIndex1, cellY);
				startFraction += w;

				if (xIndex1 != xIndex2)
				{

					// startFraction already includes w, so this is 256 times the whole dy, the
					// lift per full pixel. For x from 0x080 to 0x280 with dy 256: the first pixel
					// gets 64, the middle lift is 128, and the last pixel gets 256 - 192 = 64.
					tmp1 = 256 * (endFraction - startFraction + w);
					
					int lift = tmp1 / ex1;
					int r = tmp1 % ex1;

					if (r < 0)
					{
						lift--;
						r += ex1;
					}

					tmp2 -= ex1;
					while (xIndex1 != xIndex2)
					{
						w = lift;
						tmp2 += r;

						if(tmp2 >= 0)
                        {
							tmp2 -= ex1;
                            //ongoing error reached 0, this cell gets one more unit of coverage
							w++;
						}

                        currentCell.DisconnectCommand(w, 256 * w);
						startFraction += w;
						xIndex1 += dir;

                        ToggleForm(xIndex1, cellY);
					}
				}
				w = endFraction - startFraction;

                // The last pixel takes whatever dy remains, so the covers sum exactly to the
                // segment's dy.
                currentCell.DisconnectCommand(w, (x2 + 256 - ex2) * w);
			}
		}

        /// <summary>
        /// Cuts a line into scanline pieces. Any |dx| of 0x400000 or more is halved recursively, so
        /// products such as 0x100 * deltaX stay below 2^30.
        /// </summary>
        private void EnableMemory(int startX, int startY, int endX, int endY)
        {
			int llMaxDeltaX = 0x400000;

			int deltaX = endX - startX;

			if (deltaX >= llMaxDeltaX || deltaX <= -llMaxDeltaX)
			{
				int midX = (startX + endX) >> 1;
				int y = (startY + endY) >> 1;
                EnableMemory(startX, startY, midX, y);
                EnableMemory(midX, y, endX, endY);
                return;
			}

			int ex = endY - startY;
			int yIndex1 = startY >> 8;
			int yIndex2 = endY >> 8;

			int fy1 = startY & 0xFF;
			int fy2 = endY & 0xFF;


			// trivial case, line within one scanline
			if (yIndex1 == yIndex2)
			{
				AllocateReference(yIndex1, startX, fy1, endX, fy2);
				return;
			}

			int ey1;
			int w;
			int dir=1;

			if (deltaX == 0)
            {
				//vertical line segment
				int xInteger = startX >> 8;
				int xError = (startX - (xInteger << 8)) << 1;

				int ey2;
				int penStartIdx =0x100;

				if (ex < 0)
				{
                    penStartIdx = 0;
					dir = -1;//invert direction
				}

				//write first line
				ey2 = penStartIdx - fy1;
				currentCell.DisconnectCommand(ey2, xError * ey2);

				yIndex1 += dir;
				ToggleForm(xInteger, yIndex1);

				// xx is +256 going down and -256 going up, one full row. BuildActivity can set
				// instead of add, because each new row brings a fresh zeroed cell.
				int xx = penStartIdx + penStartIdx - 0x100;
				int rot = xError * xx;

                while (yIndex1 != yIndex2)
				{
                    currentCell.BuildActivity(xx, rot);
					yIndex1 += dir;
					ToggleForm(xInteger, yIndex1);
                }

				ey2 = fy2 - 0x100 + penStartIdx;

				//write last line
				currentCell.DisconnectCommand(ey2, xError * ey2);
				return;
			}
			int tmp1;
            int ey0;
			int x;			


			// This is the x advance to the first row edge. ey0 is the fraction at that edge: 256
			// going down, 0 going up.
			tmp1 = (0x100 - fy1) * deltaX;
			ey0 = 0x100;
			dir = 1;

			if (ex < 0)
			{
				tmp1 = fy1 * deltaX;
				ey0 = 0;
				dir = -1;
				ex = -ex;
			}

			w = tmp1 / ex;

			int tmp2 = tmp1 % ex;

			if (tmp2 < 0)
			{
				w--;
				tmp2 += ex;
			}
			x = startX + w;

			AllocateReference(yIndex1, startX, fy1, x, ey0);
			
            yIndex1 += dir;
			
			ToggleForm(x >> 8, yIndex1);

			if (yIndex1!=yIndex2)
			{

				tmp1 = 0x100 * deltaX;
				
				int r = tmp1 / ex;
				int mod = tmp1 % ex;

				if (mod < 0)
				{
					r--;
					mod += ex;
				}

				tmp2 -= ex;

				while (yIndex1!=yIndex2)
				{
					w = r;
					tmp2 += mod;

					if(tmp2 >= 0)
                    {
						tmp2 -= ex;
                        //ongoing error reached 0, this scanline gets one more unit of width
                        w++;
					}


					ey1 = x + w;

					AllocateReference(yIndex1, x,  0x100 - ey0, ey1, ey0);
					x = ey1;

					yIndex1 += dir;

					ToggleForm(x >> 8, yIndex1);
				}
			}

			AllocateReference(yIndex1, x, 0x100 - ey0, endX, fy2);
		}


		/// <summary>
		/// The 0x7FFF placeholder has no coverage, so the first switch to a real cell commits
		/// nothing.
		/// </summary>
		internal void BatchBuildTemplate()
		{
            cellListHead.logHandle = null;
            lastCell = cellListHead;

			Array.Clear(scanlineCells, 0, scanlineCells.Length);

			currentCell = cellPool.ExtractWindow(0x7FFF, 0x7FFF, 0, 0);
			lastX = 0;
			lastY = 0;

			lockHeader =Int32.MaxValue;
			parentManager =Int32.MaxValue;

			logHandle =Int32.MinValue;
			activeUrl =Int32.MinValue;


            sorted= false;
			
		}

		internal void NavigateConnection(int x, int y)
        {
			if (sorted)
				BatchBuildTemplate();

			ToggleForm(x >> 8, y >> 8);

            lastX = x;
            lastY = y;
		}

		internal void CloseResource(int x, int y)
		{
			EnableMemory(lastX, lastY, x, y);

            lastX = x;
            lastY = y;

            sorted = false;
        }


		/// <summary>
		/// Does nothing if the cells are already sorted or if no cell was committed.
		/// </summary>
		internal void ProcessMenu()
		{
			if (sorted)
				return;

            AllocateResource();

			if(cellListHead.logHandle == null)
				return;

			if (activeUrl>0 && parentManager<0)
				return;

			int yCount = activeUrl - parentManager + 1;

			if (scanlineCells.Length < yCount)
			{
                scanlineCells = new ViewEditor[yCount];
			}

			{
				ViewEditor tmp;
				ViewEditor prev;
                ViewEditor p = cellListHead.logHandle;

				for (; p != null; p = p.logHandle)
				{
					if (scanlineCells[p.queryHeader - parentManager] == null)
					{
						// p.lockHeader is already null here, because ExtractWindow clears it on
						// reuse.
						scanlineCells[p.queryHeader - parentManager] = p;
					}
					else
					{
						prev = null;
						tmp = scanlineCells[p.queryHeader  - parentManager];
						// The scan stops at equal x, so a later cell goes before earlier ones with
						// the same x.
						for (; tmp != null && tmp.addressInstance < p.addressInstance; tmp = tmp.lockHeader)
							prev = tmp;

						if (prev == null)
						{
							p.lockHeader = tmp;
							scanlineCells[p.queryHeader  - parentManager] = p;
						}
						else
						{
							prev.lockHeader = p;
							p.lockHeader = tmp;
						}
					}
				}
			}
            

			sorted = true;
		}

		/// <summary>
		/// Valid only after ProcessMenu and for a scanline from parentManager to activeUrl. Returns
		/// the row's first cell, or null if the row is empty.
		/// </summary>
		internal ViewEditor BuildConnection(uint scanline)
		{
			return this.scanlineCells[scanline - parentManager];
		}
	}

}
