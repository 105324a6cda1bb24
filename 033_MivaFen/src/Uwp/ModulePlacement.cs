/*
 * Fills a numRows by numColumns grid with Data Matrix module assignments. Each cell receives 10 ×
 * character + bit, where characters are numbered from 1 and bits run 1 to 8. Place sweeps the grid
 * diagonally, alternating up-right and down-left passes. Wherever an in-bounds cell is still 0, it
 * drops the eight-module Utah shape for the next character, and at fixed positions on the left
 * edge it uses one of four corner shapes instead. PlaceModule wraps negative coordinates to the
 * opposite edge, so shapes that hang off the grid land on the far side. Cells left at 0 are
 * unassigned, and the value 1 marks the fixed bottom-right pattern.
 */
namespace MivaFen.Uwp
{
	internal class ModulePlacement
	{
		private int numRows;
		private int numColumns;
		private int[] modules;

		internal ModulePlacement()
		{
		}


		// Z(x,y) = 10X + Y

		private void PlaceModule(int row, int column, int character, int bit)
		{
			// A negative row wraps to the bottom and the column shifts by 4 - (numRows+4)%8. For
			// example, numRows 10 gives 14 % 8 = 6, so the column moves left by 2.
			if (row < 0)
			{
				row += this.numRows;
				column = column + 4 - (this.numRows + 4) % 8;
			}

			// A negative column wraps to the right edge and the row shifts by the same rule, using
			// numColumns.
			if (column < 0)
			{
				column += this.numColumns;
				row = row + 4 - (this.numColumns + 4) % 8;
			}

			this.modules[row * this.numColumns + column] = 10 * character + bit;
		}

		private void PlaceUtah(int row, int column, int character)
		{
			// The eight modules form a block whose bottom-right cell is (row, column). Bit 1 is
			// two rows up and two columns left, and bit 8 is at the anchor itself.
			PlaceModule(row - 2, column - 2, character, 1);
			PlaceModule(row - 2, column - 1, character, 2);
			PlaceModule(row - 1, column - 2, character, 3);
			PlaceModule(row - 1, column - 1, character, 4);
			PlaceModule(row - 1, column, character, 5);
			PlaceModule(row, column - 2, character, 6);
			PlaceModule(row, column - 1, character, 7);
			PlaceModule(row, column, character, 8);
		}

		private void PlaceCorner1(int character)
		{
			PlaceModule(this.numRows - 1, 0, character, 1);
			PlaceModule(this.numRows - 1, 1, character, 2);
			PlaceModule(this.numRows - 1, 2, character, 3);
			PlaceModule(0, numColumns - 2, character, 4);
			PlaceModule(0, numColumns - 1, character, 5);
			PlaceModule(1, numColumns - 1, character, 6);
			PlaceModule(2, numColumns - 1, character, 7);
			PlaceModule(3, numColumns - 1, character, 8);
		}

		private void PlaceCorner2(int character)
		{
			PlaceModule(this.numRows - 3, 0, character, 1);
			PlaceModule(this.numRows - 2, 0, character, 2);
			PlaceModule(this.numRows - 1, 0, character, 3);
			PlaceModule(0, numColumns - 4, character, 4);
			PlaceModule(0, numColumns - 3, character, 5);
			PlaceModule(0, numColumns - 2, character, 6);
			PlaceModule(0, numColumns - 1, character, 7);
			PlaceModule(1, numColumns - 1, character, 8);
		}

		private void PlaceCorner3(int character)
		{
			PlaceModule(this.numRows - 3, 0, character, 1);
			PlaceModule(this.numRows - 2, 0, character, 2);
			PlaceModule(this.numRows - 1, 0, character, 3);
			PlaceModule(0, numColumns - 2, character, 4);
			PlaceModule(0, numColumns - 1, character, 5);
			PlaceModule(1, numColumns - 1, character, 6);
			PlaceModule(2, numColumns - 1, character, 7);
			PlaceModule(3, numColumns - 1, character, 8);
		}

		private void PlaceCorner4(int character)
		{
			PlaceModule(this.numRows - 1, 0, character, 1);
			PlaceModule(this.numRows - 1, numColumns - 1, character, 2);
			PlaceModule(0, numColumns - 3, character, 3);
			PlaceModule(0, numColumns - 2, character, 4);
			PlaceModule(0, numColumns - 1, character, 5);
			PlaceModule(1, numColumns - 3, character, 6);
			PlaceModule(1, numColumns - 2, character, 7);
			PlaceModule(1, numColumns - 1, character, 8);
		}

		internal int[] Place(int numRows, int numColumns)
		{
			this.numRows = numRows;
			this.numColumns = numColumns;

			modules = new int[numRows * numColumns];

			int row = 0;
			int column;

			for (; row < numRows; row++)
			{
				column = 0;

				for (; column < numColumns; column++)
				{
					modules[row * numColumns + column] = 0;
				}
			}

			// Characters are numbered from 1, so every real cell value is at least 11 and 0 still
			// means empty.
			int character = 1;

			row = 4;
			column = 0;

			do
			{
				// Each corner shape takes the next character number at the point the sweep reaches
				// its trigger position. Corners 2 and 3 never both apply, because numColumns % 8
				// == 4 implies numColumns % 4 == 0.
				if (row == numRows && column == 0)
				{
					PlaceCorner1(character++);
				}

				if (row == numRows - 2 && column == 0 && numColumns % 4 != 0)
				{
					PlaceCorner2(character++);
				}

				if (row == numRows - 2 && column == 0 && numColumns % 8 == 4)
				{
					PlaceCorner3(character++);
				}

				if (row == numRows + 4 && column == 2 && numColumns % 8 == 0)
				{
					PlaceCorner4(character++);
				}

				do
				{
					// Only in-bounds cells that are still empty get a Utah shape. Diagonal steps
					// that land outside the grid are skipped.
					if ((row < numRows) && (column >= 0) && (modules[row * numColumns + column] == 0))
					{
						PlaceUtah(row, column, character++);
					}

					row -= 2;
					column += 2;
				}
				while ((row >= 0) && (column < numColumns));

				// Turns the sweep around to the next down-left diagonal.
				row += 1;
				column += 3;

				do
				{
					if ((row >= 0) && (column < numColumns) && (modules[row * numColumns + column] == 0))
					{
						PlaceUtah(row, column, character++);
					}

					row += 2;
					column -= 2;
				}
				while ((row < numRows) && (column >= 0));

				// Moves to the start of the next up-right diagonal. The outer loop ends once both
				// row and column have run past the grid.
				row += 3;
				column += 1;
			}
			while ((row < numRows) || (column < numColumns));

			// If the bottom-right cell is still empty, marks it and the cell at (numRows-2,
			// numColumns-2) with 1. That value can be no character's module.
			if (modules[numRows * numColumns - 1] == 0)
			{
				modules[numRows * numColumns - 1] = 1;
				modules[numRows * numColumns - numColumns - 2] = 1;
			}

			return modules;
		}
	}
}
