using System;
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Mono
{
	class ToolbarList
	{
		IconDictionary current;
		DiskDictionary allocator;
		int currentX;
		int currentY;
		internal int lockDisposed;
		internal int parentOutput;
		internal int sessionHandle;
		internal int nodeID;
		bool prepared;
		IconDictionary tail;
		IconDictionary head;
		IconDictionary[] rows;

		internal ToolbarList(DiskDictionary allocator)
		{
			// Sentinel head at chunk 32767,32767; the real list starts at head.sessionHandle.
			head = new IconDictionary(32767, 32767, 0, 0);
			this.allocator = allocator;
			rows = new IconDictionary[0];
			ExtractTemplate();
		}

		// Determine whether the cell rows have been built.
		internal bool SaveAction
		{
			get
			{
				return prepared;
			}
		}

		// Determine whether any cell has been visited.
		internal bool CopyDatabase
		{
			get
			{
				return lockDisposed != int.MaxValue;
			}
		}

		// The start of the list of cells.
		internal IconDictionary PrintView
		{
			get
			{
				return head.sessionHandle;
			}
		}

		// Start a new cell at the specified 'x' and 'y' chunk.
		private void MoveToCell(int chunkX, int chunkY)
		{
			// A new cell is allocated only when the chunk changes, while the bounds of touched
			// chunks are tracked.
			if (this.current.nameDisposed != chunkX || this.current.filterAvailable != chunkY)
			{
				RetireCurrent();
				this.current = this.allocator.InsertPackage(chunkX, chunkY, 0, 0);

				if (chunkX < lockDisposed)
				{
					lockDisposed = chunkX;
				}

				if (chunkX > sessionHandle)
				{
					sessionHandle = chunkX;
				}

				if (chunkY < parentOutput)
				{
					parentOutput = chunkY;
				}

				if (chunkY > nodeID)
				{
					nodeID = chunkY;
				}
			}
		}

		// If the current cell has any coverage, append it to the end of the
		// cell list.
		private void RetireCurrent()
		{
			// Cells with zero cover and zero area are dropped and never linked into the list.
			if (current.rootFont != 0 || current.reasonDisposed != 0)
			{
				tail.sessionHandle = current;
				tail = current;
			}
		}

		// Add a run inside one row of cells, between the two given 'x' points
		// (24.8 format) and the two given fractional 'y' values.
		private void AddRun(int chunkY, int x1, int y1, int x2, int y2)
		{
			int chunkX = x1 >> 8;
			int chunkX2 = x2 >> 8;
			int fracX = x1 & 0xFF;
			int fracX2 = x2 & 0xFF;

			// Empty run?
			if (y1 == y2)
			{
				MoveToCell(chunkX2, chunkY);
				return;
			}

			int height;

			// Run is within one cell?
			if (chunkX == chunkX2)
			{
				height = y2 - y1;
				// Area sums both fractional x positions times height, which is twice the mean x
				// times height.
				this.current.ToggleToolbar(height, (fracX + fracX2) * height);
				return;
			}

			// Height is apportioned to the first cell by how far x travels to the cell edge; for
			// example, fracX 64 with dy 100 and dx 384 gives 192*100/384 = 50.
			int distance = (0x100 - fracX) * (y2 - y1);
			int edgeX = 0x100;
			int step = 1;
			int dx = x2 - x1;

			// Going to the left...
			if (dx < 0)
			{
				distance = fracX * (y2 - y1);
				edgeX = 0;
				step = -1;
				dx = -dx;
			}

			height = distance / dx;
			// Make sure we round downwards:
			int remainder = distance % dx;
			// C# division truncates toward zero, so a negative remainder is corrected to round
			// down.
			if (remainder < 0)
			{
				height--;
				remainder += dx;
			}

			this.current.ToggleToolbar(height, (fracX + edgeX) * height);

			chunkX += step;
			MoveToCell(chunkX, chunkY);
			y1 += height;

			if (chunkX != chunkX2)
			{
				// The height per whole cell crossed is 256*dy/dx, with the remainder carried as a
				// DDA error term.
				distance = 0x100 * (y2 - y1 + height);
				int cellHeight = distance / dx;
				int cellRemainder = distance % dx;
				if (cellRemainder < 0)
				{
					cellHeight--;
					cellRemainder += dx;
				}

				// The first cell is already done.
				remainder -= dx;

				while (chunkX != chunkX2)
				{
					height = cellHeight;
					remainder += cellRemainder;
					if (remainder >= 0)
					{
						remainder -= dx;
						height++;
					}

					this.current.ToggleToolbar(height, 0x100 * height);
					y1 += height;
					chunkX += step;
					MoveToCell(chunkX, chunkY);
				}
			}

			height = y2 - y1;
			this.current.ToggleToolbar(height, (fracX2 + 0x100 - edgeX) * height);
		}

		// Add a line between the two given points (24.8 format), splitting it
		// into runs at each row of cells it crosses.
		private void AddLine(int x1, int y1, int x2, int y2)
		{
			// Very long lines are split in half so that the products such as 256*dx stay within
			// int range.
			int subdivideLimit = 4194304;

			int dx = x2 - x1;
			if (dx >= subdivideLimit || dx <= -subdivideLimit)
			{
				int midX = (x1 + x2) >> 1;
				int midY = (y1 + y2) >> 1;

				AddLine(x1, y1, midX, midY);
				AddLine(midX, midY, x2, y2);
				return;
			}

			int dy = y2 - y1;
			int chunkY = y1 >> 8;
			int chunkY2 = y2 >> 8;
			int fracY = y1 & 0xFF;
			int fracY2 = y2 & 0xFF;

			// Is this line within one row of cells?
			if (chunkY == chunkY2)
			{
				AddRun(chunkY, x1, fracY, x2, fracY2);
				return;
			}

			int step = 1;
			int edgeY;

			if (dx == 0) // Vertical
			{
				int chunkX = x1 >> 8;
				// Twice the x fraction, so that area stays in the same doubled units as AddRun.
				int twiceFracX = (x1 - (chunkX << 8)) << 1;

				edgeY = 0x100;
				if (dy < 0) // Going upwards
				{
					edgeY = 0;
					step = -1;
				}

				int runLength = edgeY - fracY;
				this.current.ToggleToolbar(runLength, twiceFracX * runLength);

				chunkY += step;
				MoveToCell(chunkX, chunkY);

				// Each full row contributes +256 going down and -256 going up.
				runLength = edgeY + edgeY - 0x100;
				int area = twiceFracX * runLength;

				while (chunkY != chunkY2)
				{
					this.current.AllocateTextFile(runLength, area);
					chunkY += step;
					MoveToCell(chunkX, chunkY);
				}

				runLength = fracY2 - 0x100 + edgeY;
				this.current.ToggleToolbar(runLength, twiceFracX * runLength);

				return;
			}

			int distance = (0x100 - fracY) * dx;
			edgeY = 0x100;

			// Going upwards...
			if (dy < 0)
			{
				distance = fracY * dx;
				edgeY = 0;
				step = -1;
				dy = -dy;
			}

			int stepX = distance / dy;
			// Make sure we round downwards:
			int remainder = distance % dy;
			if (remainder < 0)
			{
				stepX--;
				remainder += dy;
			}

			int runX = x1 + stepX;
			AddRun(chunkY, x1, fracY, runX, edgeY);

			chunkY += step;
			MoveToCell(runX >> 8, chunkY);

			if (chunkY != chunkY2)
			{
				distance = 0x100 * dx;
				int rowStepX = distance / dy;
				int rowRemainder = distance % dy;
				if (rowRemainder < 0)
				{
					rowStepX--;
					rowRemainder += dy;
				}

				// The first row is already done.
				remainder -= dy;

				while (chunkY != chunkY2)
				{
					stepX = rowStepX;
					remainder += rowRemainder;
					if (remainder >= 0)
					{
						remainder -= dy;
						stepX++;
					}

					int nextX = runX + stepX;
					AddRun(chunkY, runX, 0x100 - edgeY, nextX, edgeY);
					runX = nextX;
					chunkY += step;
					MoveToCell(runX >> 8, chunkY);
				}
			}

			AddRun(chunkY, runX, 0x100 - edgeY, x2, fracY2);
		}

		/// <summary>
		/// Initialize the cell list and the current cell.
		/// </summary>
		internal void ExtractTemplate()
		{
			head.sessionHandle = null;
			tail = head;
			Array.Clear(rows, 0, rows.Length);
			current = allocator.InsertPackage(32767, 32767, 0, 0);
			currentX = 0;
			currentY = 0;
			lockDisposed = int.MaxValue;
			parentOutput = int.MaxValue;
			sessionHandle = int.MinValue;
			nodeID = int.MinValue;
			prepared = false;
		}

		/// <summary>
		/// Move to the given point. The cell list is reset if it has already
		/// been built.
		/// </summary>
		/// <param name="x">The new 'x' point to move to, in 24.8 format.</param>
		/// <param name="y">The new 'y' point to move to, in 24.8 format.</param>
		internal void ClearDialog(int x, int y)
		{
			if (prepared)
			{
				ExtractTemplate();
			}

			MoveToCell(x >> 8, y >> 8);

			currentX = x;
			currentY = y;
		}

		/// <summary>
		/// Add a line from the current point to the given point.
		/// </summary>
		/// <param name="x">The new 'x' point to end at, in the 24.8 format.</param>
		/// <param name="y">The new 'y' point to end at, in the 24.8 format.</param>
		internal void OrderPane(int x, int y)
		{
			AddLine(currentX, currentY, x, y);
			currentX = x;
			currentY = y;
			prepared = false;
		}

		/// <summary>
		/// Prepare the cell list for scanning. This function must be called before
		/// the cell list is scanned.
		/// </summary>
		internal void RebuildSymbol()
		{
			if (prepared)
			{
				return;
			}

			// Retire the current cell.
			RetireCurrent();

			if (head.sessionHandle == null)
			{
				return;
			}

			// Allocate the row array whose entries each point to a linked list
			// of the cells in that row.
			int chunkHeight = nodeID - parentOutput + 1; // 1 + yChunk.Max - yChunk.Min > 0.

			if (rows.Length < chunkHeight)
			{
				rows = new IconDictionary[chunkHeight];
			}

			// Now assign each cell to the row of its 'y' value, keeping each
			// row sorted by 'x'.
			IconDictionary previousTreeNode;
			IconDictionary currentTreeNode;

			currentTreeNode = head.sessionHandle;
			while (currentTreeNode != null)
			{
				if (rows[currentTreeNode.filterAvailable - parentOutput] == null)
				{
					rows[currentTreeNode.filterAvailable - parentOutput] = currentTreeNode;
				}
				else
				{
					previousTreeNode = null;
					IconDictionary runX = rows[currentTreeNode.filterAvailable - parentOutput];
					// Insertion sort on x keeps each row's cell chain ordered for scanning.
					while (runX != null && (runX.nameDisposed < currentTreeNode.nameDisposed))
					{
						previousTreeNode = runX;
						runX = runX.lockDisposed;
					}

					if (previousTreeNode == null)
					{
						// Insert it at the beginning:
						currentTreeNode.lockDisposed = runX;
						rows[currentTreeNode.filterAvailable - parentOutput] = currentTreeNode;
					}
					else // We have a preceding element, so just insert it into list.
					{
						previousTreeNode.lockDisposed = currentTreeNode;
						currentTreeNode.lockDisposed = runX;
					}
				}

				// Go on to next cell:
				currentTreeNode = currentTreeNode.sessionHandle;
			}

			prepared = true;
		}

		// Get the cells of the given row.
		internal IconDictionary UnregisterTreeNode(uint row)
		{
			// The row is an absolute chunk y; it must lie within the built range.
			return rows[row - parentOutput];
		}
	}
}
