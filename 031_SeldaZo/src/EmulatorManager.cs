/*
 * Accumulates a path into per-cell coverage data using 24.8 fixed-point coordinates.
 * AllocateBitmap starts a contour and TestVector draws an edge from the current point. RenderLine
 * splits each edge into rows, and RenderHorizontalLine splits each row into cells. SetCurrentCell
 * takes cells from the shared ActivatorManager pool and tracks the bounds. ResolveTemplate then
 * buckets the kept cells by row, sorted by x, for EditStore to read, and calling AllocateBitmap
 * after sorting starts over.
 */
namespace SeldaZo
{
	using MivaFen.Rendering.RenderingSurfaces;

	internal class EmulatorManager
	{
		private ComponentLoader currentCell;
		private ActivatorManager cellPool;
		private int currentX;
		private int currentY;
		/// <summary>
		/// Bounds in cell units: lockInstance and outputLength are the minimum and maximum x, and
		/// rootValues and wrapperMap are the minimum and maximum y.
		/// </summary>
		internal int lockInstance;
		internal int rootValues;
		internal int outputLength;
		internal int wrapperMap;
		private bool sorted;
		private ComponentLoader lastCell;
		private ComponentLoader firstCell;
		private ComponentLoader[] sortedCells;

		internal EmulatorManager(ActivatorManager cellPool)
		{
			firstCell = new ComponentLoader(0x7FFF, 0x7FFF, 0x00, 0x00);
			this.cellPool = cellPool;
			sortedCells = new ComponentLoader[0];
			LoadXmlFile();
		}

		internal bool ShowConnection
		{
			get
			{
				return sorted;
			}
		}

		internal bool SortMenuItem
		{
			get
			{
				// True once any cell has lowered the minimum x from its reset value.
				return (lockInstance != 0x7FFFFFFF);
			}
		}

		internal ComponentLoader ShowOptions
		{
			get
			{
				return firstCell.outputLength;
			}
		}

		private void SetCurrentCell(int x, int y)
		{
			// A cell is stored only when the position changes cell, so many small steps inside one
			// cell accumulate in a single node.
			if (currentCell.previousName != x || currentCell.nextLog != y)
			{
				AddCurrentCell();
				currentCell = cellPool.EnableControl(x, y, 0, 0);

				if (x < lockInstance)
				{
					lockInstance = x;
				}

				if (x > outputLength)
				{
					outputLength = x;
				}

				if (y < rootValues)
				{
					rootValues = y;
				}

				if (y > wrapperMap)
				{
					wrapperMap = y;
				}
			}
		}

		private void AddCurrentCell()
		{
			// Cells with neither cover nor area are dropped. Kept cells are appended to the list
			// that starts at firstCell and is linked through outputLength.
			if (currentCell.lockAvailable != 0 || currentCell.versionList != 0)
			{
				lastCell.outputLength = currentCell;
				lastCell = currentCell;
			}
		}

		/// <summary>
		/// y1 and y2 are fractions from 0 to 256 within row ey. A flat edge only moves the current
		/// cell. An edge inside one cell records its height and that height times the summed
		/// fractional x. Otherwise the edge is walked cell by cell using an integer quotient and
		/// remainder, so the per-cell heights add up exactly to y2 - y1.
		/// </summary>
		private void RenderHorizontalLine(int ey, int x1, int y1, int x2, int y2)
		{
			int p = x1 >> 8;
			int i = x2 >> 8;
			int j = x1 & 255;
			int u = x2 & 255;

			if (y1 == y2)
			{
				SetCurrentCell(i, ey);

				return;
			}
			else if (p == i)
			{
				int s = y2 - y1;

				currentCell.InsertPartition(s, (j + u) * s);

				return;
			}

			int r = (256 - j) * (y2 - y1);
			int q = 256;

			int d = x2 - x1;
			int step = 1;

			if (d < 0)
			{
				r = j * (y2 - y1);
				q = 0;
				step = -1;
				d = -d;
			}

			int s1 = r / d;
			int m = r % d;

			// Turns truncating division into floor division, so the remainder stays within 0..d-1.
			if (m < 0)
			{
				s1--;
				m += d;
			}

			currentCell.InsertPartition(s1, (j + q) * s1);
			p += step;

			SetCurrentCell(p, ey);

			y1 += s1;

			if (p != i)
			{
				r = 256 * (y2 - y1 + s1);

				int m1 = r / d;
				int n = r % d;

				if (n < 0)
				{
					m1--;
					n += d;
				}

				m -= d;

				while (p != i)
				{
					s1 = m1;
					m += n;

					if (m >= 0)
					{
						m -= d;
						s1++;
					}

					currentCell.InsertPartition(s1, 256 * s1);

					y1 += s1;
					p += step;

					SetCurrentCell(p, ey);
				}
			}

			s1 = y2 - y1;

			currentCell.InsertPartition(s1, (u + 256 - q) * s1);
		}

		private void RenderLine(int x1, int y1, int x2, int y2)
		{
			int min = 0x400000;

			int i = x2 - x1;
			int j;

			// Wide edges are halved so that products such as (0x100 - h) * i stay within int.
			if (i >= min || i <= -min)
			{
				int tempX = (x1 + x2) >> 1;
				int tempY = (y1 + y2) >> 1;

				RenderLine(x1, y1, tempX, tempY);
				RenderLine(tempX, tempY, x2, y2);

				return;
			}

			int p = y2 - y1;

			int l = y1 >> 8;
			int t = y2 >> 8;
			int h = y1 & 255;
			int s = y2 & 255;
			int xOffset;

			if (l == t)
			{
				RenderHorizontalLine(l, x1, h, x2, s);

				return;
			}
			else
			{
				int v;
				int xRem;

				int step = 1;

				// A vertical edge stays in one column. xxx is twice the fractional x, and each
				// full row records ±256 times that value.
				if (i == 0)
				{
					int xx = x1 >> 8;
					int xxx = x1 - (xx << 8) << 1;

					j = 0x100;

					if (p < 0)
					{
						j = 0x0;
						step = -1;
					}

					xOffset = j - h;

					currentCell.InsertPartition(xOffset, xxx * xOffset);

					l += step;

					SetCurrentCell(xx, l);

					xOffset = ((j + j) - 0x100);

					int vv = xxx * xOffset;

					while (l != t)
					{
						currentCell.DeployTextFile(xOffset, vv);

						l += step;

						SetCurrentCell(xx, l);
					}

					xOffset = (s - 0x100 + j);

					currentCell.InsertPartition(xOffset, xxx * xOffset);

					return;
				}

				int deltaP = (0x100 - h) * (i);

				j = 0x100;

				if (p < 0)
				{
					deltaP = h * i;
					j = 0x0;
					step = -1;
					p = -p;
				}

				xOffset = deltaP / p;
				xRem = deltaP % p;

				if (xRem < 0)
				{
					xOffset--;
					xRem += p;
				}

				// lineX is where the edge leaves the first row. Each middle row then advances by
				// v, or by v + 1 when the running remainder carries.
				int lineX = x1 + xOffset;

				RenderHorizontalLine(l, x1, h, lineX, j);

				l += step;

				SetCurrentCell(lineX >> 8, l);

				if (l != t)
				{
					deltaP = 0x100 * (i);

					v = deltaP / p;
					int vRem = deltaP % p;

					if (vRem < 0)
					{
						v--;
						vRem += p;
					}

					xRem -= p;

					while (l != t)
					{
						xOffset = v;
						xRem += vRem;
						if (xRem >= 0)
						{
							xRem -= p;
							xOffset++;
						}

						int vv = lineX + xOffset;

						RenderHorizontalLine(l, lineX, 0x100 - j, vv, j);

						lineX = vv;
						l += step;

						SetCurrentCell(lineX >> 8, l);
					}
				}

				RenderHorizontalLine(l, lineX, 0x100 - j, x2, s);
			}
		}

		internal void LoadXmlFile()
		{
			// Starts from a sentinel cell whose zero cover and area keep it out of the list.
			firstCell.outputLength = null;
			lastCell = firstCell;
			System.Array.Clear(sortedCells, 0, sortedCells.Length);
			currentCell = cellPool.EnableControl(0x7FFF, 0x7FFF, 0x00, 0x00);
			currentX = 0;
			currentY = 0;
			lockInstance = 0x7FFFFFFF;
			rootValues = 0x7FFFFFFF;
			outputLength = int.MinValue;
			wrapperMap = int.MinValue;
			sorted = false;
		}

		internal void AllocateBitmap(int x, int y)
		{
			if (sorted)
			{
				LoadXmlFile();
			}

			SetCurrentCell(x >> 8, y >> 8);

			currentX = x;
			currentY = y;
		}

		internal void TestVector(int x, int y)
		{
			RenderLine(currentX, currentY, x, y);

			currentX = x;
			currentY = y;
			sorted = false;
		}

		internal void ResolveTemplate()
		{
			if (sorted)
			{
				return;
			}

			AddCurrentCell();

			if (firstCell.outputLength == null)
			{
				return;
			}
			else if (wrapperMap > 0 && rootValues < 0)
			{
				return;
			}

			// Allocates one bucket per row between the minimum and maximum y. The array only
			// grows, and it is cleared on reset.
			int count = wrapperMap - rootValues + 1;

			if (sortedCells.Length < count)
			{
				sortedCells = new ComponentLoader[count];
			}

			ComponentLoader thisNode = firstCell.outputLength;
			ComponentLoader tempNode, temp2Node;

			while (thisNode != null)
			{
				if (sortedCells[thisNode.nextLog - rootValues] == null)
				{
					sortedCells[thisNode.nextLog - rootValues] = thisNode;
				}
				else
				{
					temp2Node = null;
					tempNode = sortedCells[thisNode.nextLog - rootValues];

					// Inserts by x within a row, placing a cell before any existing cell with
					// equal x. For example, cells at x 5 and then 3 leave 3 at the head, linked to
					// 5.
					while (tempNode != null && tempNode.previousName < thisNode.previousName)
					{
						temp2Node = tempNode;
						tempNode = tempNode.lockInstance;
					}

					if (temp2Node == null)
					{
						thisNode.lockInstance = tempNode;
						sortedCells[thisNode.nextLog - rootValues] = thisNode;
					}
					else
					{
						temp2Node.lockInstance = thisNode;
						thisNode.lockInstance = tempNode;
					}
				}

				thisNode = thisNode.outputLength;
			}

			sorted = true;
		}

		/// <summary>
		/// Valid only after ResolveTemplate. y is a row in cell units, and a row with no cells
		/// returns null.
		/// </summary>
		internal ComponentLoader EditStore(uint y)
		{
			return sortedCells[y - rootValues];
		}
	}
}
