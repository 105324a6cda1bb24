/*
 * Builds a rows-by-columns map that assigns each cell to one bit of one numbered node, in the
 * manner of Data Matrix module placement. SearchTreeNode walks the grid in zigzag diagonals and
 * drops an eight-cell shape at each free anchor, plus corner shapes at fixed start points. Every
 * shape goes through PlaceModule, which wraps negative indices to the opposite edge. A cell holds
 * node * 10 + bit, so 123 means node 12, bit 3, and 0 means unassigned.
 */
using MivaFen;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.iOS
{
	internal class PathAttribute
	{
		int nbreCase;
		int nbreCaseParLigne;

		int[] ligne;

		internal PathAttribute()
		{
		}

		//	specify case code
		private void PlaceModule(int row, int column, int node, int bit)
		{
			//	if negative index, a loop
			if (row < 0)
			{
				row = row + nbreCase;
				// Wrapping past the top shifts the column by 4 - (rows + 4) % 8. For 10 rows that
				// is 4 - 6 = -2.
				column = column + 4 - (nbreCase + 4) % 8;
			}
			if (column < 0)
			{
				column = column + nbreCaseParLigne;
				row = row + 4 - (nbreCaseParLigne + 4) % 8;//loop...
			}

			// Because bit runs from 1 to 8, dividing the value by 10 gives the node and the
			// remainder gives the bit.
			ligne[row * nbreCaseParLigne + column] = node * 10 + bit;
		}

		//	specify standard 8 cases shape
		private void PlaceStandardShape(int row, int column, int node)
		{
			// Bits 1 to 8 cover the three rows ending at row and the three columns ending at
			// column, leaving out the top-right cell (row - 2, column).
			PlaceModule(row - 2, column - 2, node, 1);
			PlaceModule(row - 2, column - 1, node, 2);
			PlaceModule(row - 1, column - 2, node, 3);
			PlaceModule(row - 1, column - 1, node, 4);
			PlaceModule(row - 1, column, node, 5);
			PlaceModule(row, column - 2, node, 6);
			PlaceModule(row, column - 1, node, 7);
			PlaceModule(row, column, node, 8);
		}

		//	specify corner shape 1
		private void PlaceCorner1(int node)
		{
			PlaceModule(nbreCase - 1, 0, node, 1);
			PlaceModule(nbreCase - 1, 1, node, 2);
			PlaceModule(nbreCase - 1, 2, node, 3);
			PlaceModule(0, nbreCaseParLigne - 2, node, 4);
			PlaceModule(0, nbreCaseParLigne - 1, node, 5);
			PlaceModule(1, nbreCaseParLigne - 1, node, 6);
			PlaceModule(2, nbreCaseParLigne - 1, node, 7);
			PlaceModule(3, nbreCaseParLigne - 1, node, 8);
		}

		//	specify corner shape 2
		private void PlaceCorner2(int node)
		{
			PlaceModule(nbreCase - 3, 0, node, 1);
			PlaceModule(nbreCase - 2, 0, node, 2);
			PlaceModule(nbreCase - 1, 0, node, 3);
			PlaceModule(0, nbreCaseParLigne - 4, node, 4);
			PlaceModule(0, nbreCaseParLigne - 3, node, 5);
			PlaceModule(0, nbreCaseParLigne - 2, node, 6);
			PlaceModule(0, nbreCaseParLigne - 1, node, 7);
			PlaceModule(1, nbreCaseParLigne - 1, node, 8);
		}

		//	specify corner shape 3
		private void PlaceCorner3(int node)
		{
			PlaceModule(nbreCase - 3, 0, node, 1);
			PlaceModule(nbreCase - 2, 0, node, 2);
			PlaceModule(nbreCase - 1, 0, node, 3);
			PlaceModule(0, nbreCaseParLigne - 2, node, 4);
			PlaceModule(0, nbreCaseParLigne - 1, node, 5);
			PlaceModule(1, nbreCaseParLigne - 1, node, 6);
			PlaceModule(2, nbreCaseParLigne - 1, node, 7);
			PlaceModule(3, nbreCaseParLigne - 1, node, 8);
		}

		//	specify corner shape 4
		private void PlaceCorner4(int node)
		{
			PlaceModule(nbreCase - 1, 0, node, 1);
			PlaceModule(nbreCase - 1, nbreCaseParLigne - 1, node, 2);
			PlaceModule(0, nbreCaseParLigne - 3, node, 3);
			PlaceModule(0, nbreCaseParLigne - 2, node, 4);
			PlaceModule(0, nbreCaseParLigne - 1, node, 5);
			PlaceModule(1, nbreCaseParLigne - 3, node, 6);
			PlaceModule(1, nbreCaseParLigne - 2, node, 7);
			PlaceModule(1, nbreCaseParLigne - 1, node, 8);
		}

		//	place the nodes in the cases
		internal int[] SearchTreeNode(int rows, int columns)
		{
			nbreCase = rows;
			nbreCaseParLigne = columns;

			ligne = new int[rows * columns];
			//init, zero
			for (int i = 0; i < rows; i++)
			{
				for (int j = 0; j < columns; j++)
				{
					ligne[i * columns + j] = 0;
				}
			}

			// Node numbers start at 1 so that 0 stays the unfilled marker.
			int countNode = 1;

			int x = 4;
			int y = 0;
			do
			{
				//corner shapes

				if (x == nbreCase && y == 0)
				{
					PlaceCorner1(countNode);
					countNode++;
				}
				if (x == (nbreCase - 2) && y == 0 && columns % 4 != 0)
				{
					PlaceCorner2(countNode);
					countNode++;
				}
				if (x == (nbreCase - 2) && y == 0 && (columns % 8) == 4)
				{
					PlaceCorner3(countNode);
					countNode++;
				}
				if (x == (nbreCase + 4) && y == 2 && (columns % 8) == 0)
				{
					PlaceCorner4(countNode);
					countNode++;
				}

				//explore path
				do
				{
					// Only free, in-range anchors get a shape, so cells already claimed by an
					// earlier shape are not reused as anchors.
					if (x < nbreCase && y >= 0 && ligne[x * nbreCaseParLigne + y] == 0)//case not filled yet
					{
						//init new node
						PlaceStandardShape(x, y, countNode);

						countNode++;
					}
					x -= 2;
					y += 2;
				}
				while (x >= 0 && y < nbreCaseParLigne);//out limit

				// After leaving the grid, the start point steps to the next diagonal and the
				// direction reverses to down-left.
				x = x + 1;
				y = y + 3;

				do
				{
					if (x >= 0 && y < nbreCaseParLigne && ligne[x * nbreCaseParLigne + y] == 0)//case not filled yet
					{
						//init new node
						PlaceStandardShape(x, y, countNode);

						countNode++;
					}

					x += 2;
					y -= 2;
				}
				while (x < nbreCase && y >= 0);//out limit

				x = x + 3;
				y = y + 1;

			}
			while (x < nbreCase || y < nbreCaseParLigne);

			// If the bottom-right cell is still free, it gets the fixed value 1, as does the cell
			// at row rows - 2, column columns - 2.
			if (ligne[nbreCase * nbreCaseParLigne - 1] == 0)//bottom
			{
				ligne[nbreCase * nbreCaseParLigne - 1] = 1;

				ligne[nbreCase * nbreCaseParLigne - nbreCaseParLigne - 2] = 1;
			}

			return ligne;
		}
	}
}
