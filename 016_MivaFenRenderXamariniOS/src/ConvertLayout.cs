/*
 * Breaks path edges given in fixed-point coordinates with 8 fractional bits into cells of 256 by
 * 256 subpixels, each holding a cover sum and an area sum, then groups the cells into rows sorted
 * by x. ResourceManager keeps a pool of ProcessStack cells chained through syncObjectSet so they
 * can be reused. As edges cross cell borders, GroupEventArgs takes cells from that pool, links the
 * non-empty ones in creation order through userDataHeader and tracks their bounds. Calls run
 * NavigateForm to start a path, InsertWindow for each edge, ViewTreeNode to sort, then
 * CopyPartition for each row; a NavigateForm after sorting starts a fresh set of cells.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class ResourceManager
	{
		private ProcessStack head;
		private ProcessStack current;

		internal ResourceManager ()
		{
			EditAspect ();
		}

		internal ProcessStack DisconnectForm (int x, int y, int cover, int area)
		{
			// The cell after current on the pool chain is reused with its fields reset when
			// present; otherwise a new one is allocated and appended, so the chain only grows
			// until EditAspect replaces it.
			ProcessStack cell = current.syncObjectSet;
			// reuse a pooled cell when there is one
			if (cell == null) {
				cell = new ProcessStack (x, y, cover, area);
				current.syncObjectSet = cell;
			} else {
				cell.nodeInitialized = x;
				cell.nextData = y;
				cell.childId = cover;
				cell.sessionLength = area;
				// The row link and the creation-order link are cleared, but syncObjectSet is kept
				// because it holds the rest of the pool chain.
				cell.containerSet = null;
				cell.userDataHeader = null;
			}

			current = current.syncObjectSet;
			return cell;
		}

		internal void ResolveServer ()
		{
			// Rewinds the pool so the next DisconnectForm calls overwrite cells from the start of
			// the chain; cells handed out before this must no longer be in use.
			current = head;
		}

		internal void EditAspect ()
		{
			// Starts a new chain whose head sits at 32767, 32767 and is never handed out itself;
			// the old chain is dropped.
			head = current = new ProcessStack (32767, 32767, 0, 0);
		}
	}

	/// <summary>
	/// A cell: nodeInitialized and nextData are its x and y in cell units, childId the summed cover
	/// and sessionLength the summed area; containerSet links the next cell in the same row,
	/// syncObjectSet the next pooled cell and userDataHeader the next cell in creation order.
	/// </summary>
	internal class ProcessStack
	{
		internal int nodeInitialized;
		internal int nextData;
		internal int childId;
		internal int sessionLength;
		internal ProcessStack containerSet;
		internal ProcessStack syncObjectSet;
		internal ProcessStack userDataHeader;

		internal ProcessStack (int x, int y, int cover, int area)
		{
			nodeInitialized = x;
			nextData = y;
			sessionLength = area;
			childId = cover;
		}

		internal void SplitBookmark (int x, int y, int cover, int area)
		{
			nodeInitialized = x;
			nextData = y;
			sessionLength = area;
			childId = cover;
		}

		internal void ReplaceFile (int x, int y)
		{
			nodeInitialized = x;
			nextData = y;
		}

		internal void BatchBuildTreeNode (int cover, int area)
		{
			sessionLength = area;
			childId = cover;
		}

		internal void UpdateOptions (int cover, int area)
		{
			// Adds rather than sets, so several edge pieces that pass through the same cell
			// accumulate in it.
			sessionLength += area;
			childId += cover;
		}
	}

	internal class GroupEventArgs
	{
		private ProcessStack currentCell;
		private ResourceManager cellPool;
		private int lastX, lastY;
		/// <summary>
		/// These hold the cell bounds (minimum x, minimum y, maximum x, maximum y) and start at
		/// Int32.MaxValue and Int32.MinValue so the first SetCell to a new cell sets them.
		/// </summary>
		internal int containerSet, syncObjectSet, userDataHeader, valuesEnabled;
		private bool sorted;
		private ProcessStack lastCell;
		/// <summary>
		/// Head of the creation-order list; its userDataHeader is the first real cell.
		/// </summary>
		private ProcessStack cellList;
		/// <summary>
		/// Indexed by cell y minus syncObjectSet after ViewTreeNode; the array grows when needed
		/// but never shrinks.
		/// </summary>
		private ProcessStack[] rows;

		internal GroupEventArgs (ResourceManager cellPool)
		{
			cellList = new ProcessStack (32767, 32767, 0, 0);
			this.cellPool = cellPool;
			rows = new ProcessStack[0];

			ConnectDeployment ();
		}

		internal bool BuildFile {
			get {
				return sorted;
			}
		}

		internal bool UpdateGroup {
			get {
				// True once a SetCell has lowered the minimum x below its Int32.MaxValue start.
				return (containerSet != Int32.MaxValue);
			}
		}

		internal ProcessStack ExitGroup {
			get {
				return cellList.userDataHeader;
			}
		}

		private void SetCell (int x, int y)
		{
			// Moving to a different cell commits the current one and takes a fresh zeroed cell;
			// staying in the same cell keeps adding to it.
			if (currentCell.nodeInitialized != x || currentCell.nextData != y) {
				AddCurrentCell ();
				currentCell = cellPool.DisconnectForm (x, y, 0, 0);
			
				if (x < containerSet)
					containerSet = x;
				if (x > userDataHeader)
					userDataHeader = x;
				if (y < syncObjectSet)
					syncObjectSet = y;
				if (y > valuesEnabled)
					valuesEnabled = y;
			}
		}

		private void AddCurrentCell ()
		{
			// Skips a cell already linked last and any cell with zero cover and area, so empty
			// cells never reach the rows.
			if (currentCell != lastCell && (currentCell.sessionLength != 0 || currentCell.childId != 0)) {
				lastCell.userDataHeader = currentCell;
				lastCell = currentCell;
			}
		}

		// renders the part of a line that lies inside one row of cells
		private void RenderScanline (int row, int x1, int fracY1, int x2, int fracY2)
		{
			// The cell index is x >> 8 and the fraction is x & 0xFF; for example 0x120 is cell 1,
			// fraction 32.
			int cellX1 = x1 >> 8, cellX2 = x2 >> 8;
			int fracX1 = x1 & 0xFF, fracX2 = x2 & 0xFF;
	
			// no vertical movement, only the cell changes
			if (fracY1 == fracY2) {
				SetCell (cellX2, row);
				return;
			}
			int delta;
			// both ends are in the same cell
			if (cellX1 == cellX2) {
				delta = fracY2 - fracY1;
				// The area term adds (fracX1 + fracX2) * delta, which is twice the mean x inside
				// the cell times the height covered.
				currentCell.UpdateOptions (delta, (fracX1 + fracX2) * delta);
				return;
			}
	
			// Moving right, the edge leaves the first cell at fraction 256, and moving left at 0;
			// numerator / dx is the height gained before reaching that border.
			int numerator = (256 - fracX1) * (fracY2 - fracY1);
			int first = 256;
			int increment = 1;
			int dx = x2 - x1;
			if (dx < 0) {
				numerator = fracX1 * (fracY2 - fracY1);
				first = 0;
				increment = -1;
				dx = -dx;
			}
			delta = numerator / dx;
			int remainder = numerator % dx;
	
			// C# division truncates toward zero, so a negative remainder is folded back to make
			// delta a floor and keep remainder non-negative.
			if (remainder < 0) {
				delta -= 1;
				remainder += dx;
			}
			currentCell.UpdateOptions (delta, (fracX1 + first) * delta);
			cellX1 += increment;
			SetCell (cellX1, row);
			fracY1 += delta;
			if (cellX1 != cellX2) {
				// fracY1 already includes delta, so adding delta back gives the full height passed
				// in; lift is that height per 256 of x, the rise across one whole cell.
				numerator = 256 * (fracY2 - fracY1 + delta);
				int lift = numerator / dx;
				int rest = numerator % dx;
				if (rest < 0) {
					lift -= 1;
					rest += dx;
				}
				// Biasing remainder by -dx lets the >= 0 test fire when the carried fractions add
				// up to one more unit of rise.
				remainder -= dx;
	
				while (cellX1 != cellX2) {
					delta = lift;
					remainder += rest;
					if (remainder >= 0) {
						remainder -= dx;
						delta++;
					}
					currentCell.UpdateOptions (delta, 256 * delta);
					fracY1 += delta;
					cellX1 += increment;
					SetCell (cellX1, row);
				}
			}
			// The last cell takes the height that is left, so the covers sum to the height passed
			// in; x from 288 to 848 over heights 0 to 256 gives covers 102, 117 and 37.
			delta = fracY2 - fracY1;
			currentCell.UpdateOptions (delta, (fracX2 + 256 - first) * delta);
		}

		private void RenderLine (int x1, int y1, int x2, int y2)
		{
			// Lines with |dx| of 16384 * 256 or more are halved; below that, products such as (256
			// - fracY1) * dx stay under 2^30 and fit in an int.
			const int limit = 16384 * 256;
	
			int dx = x2 - x1;
	
			// split very long lines in two halves
			if (dx >= limit || dx <= -limit) {
				int middleX = (x1 + x2) >> 1;
				int middleY = (y1 + y2) >> 1;
				RenderLine (x1, y1, middleX, middleY);
				RenderLine (middleX, middleY, x2, y2);
				return;
			}
			int dy = y2 - y1;
			int row1 = y1 >> 8;
			int row2 = y2 >> 8;
			int fracY1 = y1 & 0xFF;
			int fracY2 = y2 & 0xFF;
	
			if (row1 == row2) {
				RenderScanline (row1, x1, fracY1, x2, fracY2);
				return;
			}
			int increment = 1;
			int first = 256;
			int delta;
	
			if (dx == 0) { // vertical line
				int cellX = x1 >> 8;
				// twoFracX is twice the x fraction, because a vertical edge's mean x within a cell
				// equals its x.
				int twoFracX = (x1 - (cellX << 8)) << 1;
				if (dy < 0) {
					first = 0;
					increment = -1;
				}
	
				// first is 256 when y increases and 0 when it decreases; starting at fraction 100
				// with y increasing, the first row gets cover 156.
				delta = first - fracY1;
				currentCell.UpdateOptions (delta, twoFracX * delta);
				row1 += increment;
				SetCell (cellX, row1);
				// Each whole row gets +256 or -256; BatchBuildTreeNode sets this, which equals
				// adding because SetCell has just supplied a zeroed cell for the new row.
				delta = first + first - 256;
				int area = twoFracX * delta;
				while (row1 != row2) {
					currentCell.BatchBuildTreeNode (delta, area);
					row1 += increment;
					SetCell (cellX, row1);
				}
				delta = fracY2 - 256 + first;
				currentCell.UpdateOptions (delta, twoFracX * delta);
				return;
			}
			// numerator / dy is the x advance until the edge reaches the row border, floored as in
			// RenderScanline.
			int numerator = (256 - fracY1) * dx;
	
			if (dy < 0) {
				numerator = fracY1 * dx;
				first = 0;
				increment = -1;
				dy = -dy;
			}
			delta = numerator / dy;
			int remainder = numerator % dy;
			if (remainder < 0) {
				delta--;
				remainder += dy;
			}
			int x = x1 + delta;
	
			// The first row runs from fracY1 to the border, each middle row from 256 - first to
			// first, and the last row from 256 - first to fracY2.
			RenderScanline (row1, x1, fracY1, x, first);
			row1 += increment;
			SetCell (x >> 8, row1);
			if (row1 != row2) {
				numerator = 256 * dx;
				int lift = numerator / dy;
				int rest = numerator % dy;
	
				if (rest < 0) {
					lift--;
					rest += dy;
				}
				remainder -= dy;
				while (row1 != row2) {
					delta = lift;
					remainder += rest;
					if (remainder >= 0) {
						remainder -= dy;
						delta++;
					}
					int nextX = x + delta;
					RenderScanline (row1, x, 256 - first, nextX, first);
					x = nextX;
					row1 += increment;
					SetCell (x >> 8, row1);
				}
			}
			RenderScanline (row1, x, 256 - first, x2, fracY2);
		}

		internal void ConnectDeployment ()
		{
			cellList.userDataHeader = null;
			lastCell = cellList;
			Array.Clear (rows, 0, rows.Length);
			// The current cell starts at 32767, 32767 with zero sums, so if it is replaced before
			// any cover is added, AddCurrentCell drops it.
			currentCell = cellPool.DisconnectForm (32767, 32767, 0, 0);
			lastX = 0;
			lastY = 0;
			containerSet = Int32.MaxValue;
			syncObjectSet = Int32.MaxValue;
			userDataHeader = Int32.MinValue;
			valuesEnabled = Int32.MinValue;
			sorted = false;
		}

		internal void NavigateForm (int x, int y)
		{
			// After a sort, the next move starts over with empty cells instead of adding to the
			// sorted set.
			if (sorted)
				ConnectDeployment ();
			SetCell (x >> 8, y >> 8);
			lastX = x;
			lastY = y;
		}

		internal void InsertWindow (int x, int y)
		{
			// Draws from the last point given, which is (0, 0) after a reset, and clears sorted so
			// ViewTreeNode will rebuild the rows.
			RenderLine (lastX, lastY, x, y);
			lastX = x;
			lastY = y;
			sorted = false;
		}

		internal void ViewTreeNode ()
		{
			if (sorted)
				return;
			// Commits the last cell, which no later SetCell has committed.
			AddCurrentCell ();
			// no cells were added
			if (cellList.userDataHeader == null)
				return;

			// range counts the cell rows between the y bounds; a minimum y of 3 and a maximum of 7
			// give 5 rows.
			int range = valuesEnabled - syncObjectSet + 1;
			if (rows.Length < range)
				rows = new ProcessStack[range];
			Array.Clear (rows, 0, rows.Length);

			{
				ProcessStack live, oldLive;
				ProcessStack cell = cellList.userDataHeader;
				for(;cell != null; cell = cell.userDataHeader) {
					if (rows [cell.nextData - syncObjectSet] == null) {
						cell.containerSet = null;
						rows [cell.nextData - syncObjectSet] = cell;
					} else {
						// find the cell in front of it
						oldLive = null;
						live = rows [cell.nextData - syncObjectSet];
						// Stops at the first cell whose x is not less than the new one, so each
						// row stays sorted by x, and a cell with an x already present goes ahead
						// of the older cells with that x.
						while (live != null && live.nodeInitialized < cell.nodeInitialized) {
							oldLive = live;
							live = live.containerSet;
						}

						// sort
						if (oldLive == null) {
							cell.containerSet = live;
							rows [cell.nextData - syncObjectSet] = cell;
						} else {
							oldLive.containerSet = cell;
							cell.containerSet = live;
						}
					}
				}
			}
			sorted = true;
		}

		internal ProcessStack CopyPartition (uint row)
		{
			// row must lie within the y bounds or the index throws; a row in range with no cells
			// returns null, and the rows are filled only by ViewTreeNode.
			return rows [(int)(row - syncObjectSet)];
		}
	}
}
