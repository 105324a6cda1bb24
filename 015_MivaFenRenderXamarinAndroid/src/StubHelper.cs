/*
 * Accumulates the cells that a path's edges cross: each fixed-point line (256 units per pixel) is
 * split by pixel rows and then by cells, and every touched cell is given a cover and area value,
 * with cells taken from cellPool and chained through optionsMap behind headCell. The cell bounds
 * are tracked in outputList, optionsMap, activeCancel and reasonHeader. SortCommand and
 * EditFunction add geometry; RegisterTreeNode then buckets the cells by row and orders each row by
 * x through outputList links, after which NavigateDrive returns a row's list. A new line clears
 * the sorted flag, and a move after sorting starts over.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
	internal class StubHelper
	{
		private PathInvoker currentCell;
		private ViewProvider cellPool;
		private int currentX;
		private int currentY;
		internal int outputList;
		internal int activeCancel;
		internal int optionsMap;
		internal int reasonHeader;
		private bool sorted;
		private PathInvoker lastCell;
		private PathInvoker headCell;
		private PathInvoker[] sortedRows;
		internal StubHelper(ViewProvider cellPool)
		{
			// Sentinel head whose optionsMap is the first recorded cell.
			headCell = new PathInvoker(32767, 32767, 0, 0);
			this.cellPool = cellPool;
			sortedRows = new PathInvoker[0];
			PrintCommand();
		}
		internal bool ExtractMethod
		{
			get
			{
				return sorted;
			}
		}
		internal bool OpenTreeNode
		{
			get
			{
				return !(outputList == int.MaxValue);
			}
		}
		internal PathInvoker OpenReference
		{
			get
			{
				return headCell.optionsMap;
			}
		}
		/// <summary>
		/// Only when the position changes: the finished cell is recorded, a fresh one is taken from
		/// the pool, and the bounds widen to include it.
		/// </summary>
		private void SetCurrentCell(int cellX, int cellY)
		{
			if(currentCell.versionCache != cellX || currentCell.rootContainer != cellY)
			{
				AddCurrentCell();
				currentCell = cellPool.NavigateMenuItem(cellX, cellY, 0, 0);
				if(cellX < outputList)
				{
					outputList = cellX;
				}
				if(cellX > optionsMap)
				{
					optionsMap = cellX;
				}
				if(cellY < activeCancel)
				{
					activeCancel = cellY;
				}
				if(cellY > reasonHeader)
				{
					reasonHeader = cellY;
				}
			}
		}

		/// <summary>
		/// A cell is recorded only if it gained area or cover, and never twice in a row.
		/// </summary>
		private void AddCurrentCell()
		{
			if((currentCell.cancelEnabled != 0 || currentCell.containerCache != 0) && currentCell != lastCell)
			{
				lastCell.optionsMap = currentCell;
				lastCell = currentCell;
			}
		}
		/// <summary>
		/// Spreads the part of an edge inside row cellY, from x1 at height fracY1 to x2 at fracY2
		/// (0..256 within the row), over the cells it crosses: each gets its height share as cover
		/// and that height times the sum of its entry and exit x fractions as area. E.g. x1 = 128,
		/// x2 = 640, fracY1 = 0, fracY2 = 200: cell 0 gets 50 with area 384 * 50, cell 1 gets 100
		/// with area 256 * 100, cell 2 gets 50 with area 128 * 50.
		/// </summary>
		private void RenderHorizontalLine(int cellY, int x1, int fracY1, int x2, int fracY2)
		{
			int cellX1 = x1 >> 8;
			int cellX2 = x2 >> 8;
			int fracX1 = x1 & 255;
			int fracX2 = x2 & 255;
			// A flat piece adds nothing and only moves to the end cell.
			if(fracY1 == fracY2)
			{
				SetCurrentCell(cellX2, cellY);
				return;
			}
			int delta;
			if(cellX1 == cellX2)
			{
				delta = fracY2 - fracY1;
				currentCell.SplitTextFile(delta, (fracX1 + fracX2) * delta);
				return;
			}
			int product = (256 - fracX1) * (fracY2 - fracY1);
			int first = 256;
			int deltaX;
			int step = 1;
			deltaX = x2 - x1;
			if(deltaX < 0)
			{
				product = fracX1 * (fracY2 - fracY1);
				first = 0;
				step = -1;
				deltaX = -deltaX;
			}
			// Floor division: a negative remainder is moved into range so the per-cell heights add
			// up exactly to fracY2 - fracY1.
			delta = product / deltaX;
			int lift;
			int modulo = product % deltaX;
			if(modulo < 0)
			{
				delta--;
				modulo += deltaX;
			}
			currentCell.SplitTextFile(delta, (fracX1 + first) * delta);
			cellX1 += step;
			SetCurrentCell(cellX1, cellY);
			fracY1 += delta;
			if(cellX1 != cellX2)
			{
				product = 256 * (fracY2 - fracY1 + delta);
				lift = product / deltaX;
				int remainder = product % deltaX;
				if(remainder < 0)
				{
					lift--;
					remainder += deltaX;
				}
				// modulo runs as an error term; whenever it turns non-negative a cell takes one
				// extra unit, spreading the division remainder evenly.
				modulo -= deltaX;
				while(cellX1 != cellX2)
				{
					delta = lift;
					modulo += remainder;
					if(modulo >= 0)
					{
						modulo -= deltaX;
						delta++;
					}
					currentCell.SplitTextFile(delta, 256 * delta);
					fracY1 += delta;
					cellX1 += step;
					SetCurrentCell(cellX1, cellY);
				}
			}
			delta = fracY2 - fracY1;
			currentCell.SplitTextFile(delta, (fracX2 + 256 - first) * delta);
		}

		/// <summary>
		/// Splits the edge at pixel row boundaries and passes each row's piece to
		/// RenderHorizontalLine; the x at each boundary comes from the same floor-division stepping
		/// with an error term.
		/// </summary>
		private void RenderLine(int x1, int y1, int x2, int y2)
		{
			int limit = 4194304;
			int deltaX = x2 - x1;
			int deltaY, cellY1, cellY2, fracY1, fracY2, fromX, toX, product, remainder, modulo, lift, delta, first, step;
			// Segments 4194304 units or wider are halved recursively, keeping products such as 256
			// * deltaX within int range.
			if(deltaX >= limit || deltaX <= -limit)
			{
				int middleX = x1 + x2 >> 1;
				int middleY = y1 + y2 >> 1;
				RenderLine(x1, y1, middleX, middleY);
				RenderLine(middleX, middleY, x2, y2);
				return;
			}
			deltaY = y2 - y1;
			cellY1 = y1 >> 8;
			cellY2 = y2 >> 8;
			fracY1 = y1 & 255;
			fracY2 = y2 & 255;
			if(cellY1 == cellY2)
			{
				RenderHorizontalLine(cellY1, x1, fracY1, x2, fracY2);
				return;
			}
			step = 1;
			// A vertical edge stays in one cell column, so area is twice the x fraction times the
			// height; e.g. y1 = 100, y2 = 600 give heights 156, 256 and 88, summing to 500.
			if(deltaX == 0)
			{
				int cellX = x1 >> 8;
				int twoFracX = (x1 - (cellX << 8)) << 1;
				first = 256;
				if(deltaY < 0)
				{
					first = 0;
					step = -1;
				}
				delta = first - fracY1;
				currentCell.SplitTextFile(delta, twoFracX * delta);
				cellY1 += step;
				SetCurrentCell(cellX, cellY1);
				delta = first + first - 256;
				int area = twoFracX * delta;
				while(cellY1 != cellY2)
				{
					currentCell.RemoveStream(delta, area);
					cellY1 += step;
					SetCurrentCell(cellX, cellY1);
				}
				delta = fracY2 - 256 + first;
				currentCell.SplitTextFile(delta, twoFracX * delta);
				return;
			}
			product = (256 - fracY1) * deltaX;
			first = 256;
			if(deltaY < 0)
			{
				product = fracY1 * deltaX;
				first = 0;
				step = -1;
				deltaY = -deltaY;
			}
			delta = product / deltaY;
			modulo = product % deltaY;
			if(modulo < 0)
			{
				delta--;
				modulo += deltaY;
			}
			fromX = x1 + delta;
			RenderHorizontalLine(cellY1, x1, fracY1, fromX, first);
			cellY1 += step;
			SetCurrentCell(fromX >> 8, cellY1);
			if(cellY1 != cellY2)
			{
				product = 256 * deltaX;
				lift = product / deltaY;
				remainder = product % deltaY;
				if(remainder < 0)
				{
					lift--;
					remainder += deltaY;
				}
				modulo -= deltaY;
				while(cellY1 != cellY2)
				{
					delta = lift;
					modulo += remainder;
					if(modulo >= 0)
					{
						modulo -= deltaY;
						delta++;
					}
					toX = fromX + delta;
					RenderHorizontalLine(cellY1, fromX, 256 - first, toX, first);
					fromX = toX;
					cellY1 += step;
					SetCurrentCell(fromX >> 8, cellY1);
				}
			}
			RenderHorizontalLine(cellY1, fromX, 256 - first, x2, fracY2);
		}
		/// <summary>
		/// Empties the cell list and sets the bounds to opposite extremes so the first new cell
		/// defines them.
		/// </summary>
		internal void PrintCommand()
		{
			headCell.optionsMap = null;
			lastCell = headCell;
			System.Array.Clear(sortedRows, 0, sortedRows.Length);
			currentCell = cellPool.NavigateMenuItem(32767, 32767, 0, 0);
			currentX = 0;
			currentY = 0;
			outputList = int.MaxValue;
			activeCancel = int.MaxValue;
			optionsMap = int.MinValue;
			reasonHeader = int.MinValue;
			sorted = false;
		}
		/// <summary>
		/// Starts a subpath at (x, y); a sorted store is emptied first.
		/// </summary>
		internal void SortCommand(int x, int y)
		{
			if(sorted)
			{
				PrintCommand();
			}
			SetCurrentCell(x >> 8, y >> 8);
			currentX = x;
			currentY = y;
		}
		internal void EditFunction(int x, int y)
		{
			RenderLine(currentX, currentY, x, y);
			currentX = x;
			currentY = y;
			sorted = false;
		}
		/// <summary>
		/// Records the last cell, then puts each cell in the bucket for its row (offset by
		/// activeCancel) and inserts it before the first cell with equal or larger x, so equal-x
		/// cells sit next to each other for merging.
		/// </summary>
		internal void RegisterTreeNode()
		{
			if(sorted)
			{
				return;
			}
			AddCurrentCell();
			if(headCell.optionsMap == null)
			{
				return;
			}
			if(reasonHeader > 0 && activeCancel < 0)
			{
				return;
			}
			int rowCount = reasonHeader - activeCancel + 1;
			if(sortedRows.Length < rowCount)
			{
				sortedRows = new PathInvoker[rowCount];
			}
			System.Array.Clear(sortedRows, 0, sortedRows.Length);
			{
				PathInvoker next, previous;
				PathInvoker cell = headCell.optionsMap;
				for(; cell != null; cell = cell.optionsMap)
				{
					if(sortedRows[cell.rootContainer - activeCancel] == null)
					{
						cell.outputList = null;
						sortedRows[cell.rootContainer - activeCancel] = cell;
					}
					else
					{
						previous = null;
						next = sortedRows[cell.rootContainer - activeCancel];
						for(; next != null && next.versionCache < cell.versionCache; next = next.outputList)
						{
							previous = next;
						}
						if(previous == null)
						{
							cell.outputList = next;
							sortedRows[cell.rootContainer - activeCancel] = cell;
						}
						else
						{
							previous.outputList = cell;
							cell.outputList = next;
						}
					}
				}
			}
			sorted = true;
		}
		/// <summary>
		/// Returns the x-ordered list for row, or null for a row without cells; meaningful only
		/// after RegisterTreeNode.
		/// </summary>
		internal PathInvoker NavigateDrive(uint row)
		{
			return sortedRows[(int)(row - activeCancel)];
		}
	}
}
