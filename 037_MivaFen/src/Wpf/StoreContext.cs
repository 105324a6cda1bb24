/*
 * Builds a grid of m_Lines rows by m_NumberOfCharacters columns in which each cell holds
 * 10*codeword+bit, with bit from 1 to 8. Build walks the grid along diagonals, alternately
 * up-right and down-left, and places an eight-cell pattern at each free anchor. At fixed walk
 * positions it also adds special corner patterns, depending on the column count. ExtractIcon wraps
 * cells that fall outside the grid back inside it. Cells never reached keep 0, and an empty last
 * cell gets a fixed filler.
 */
namespace MivaFen.Wpf
{
	internal class StoreContext
	{
		private int m_Lines;
		private int m_NumberOfCharacters;
		private int[] m_CharactersData;

		internal StoreContext()
		{
		}

		/// <summary>
		/// Wraps out-of-range coordinates. A negative row adds m_Lines and shifts the column by
		/// 4-((m_Lines+4)%8); a negative column adds m_NumberOfCharacters and shifts the row the
		/// same way. With 10 rows, x=-1 becomes 9 and y moves by 4-6 = -2. Any later write to the
		/// same cell overwrites it.
		/// </summary>
		private void ExtractIcon(int x, int y, int numberOfBuild, int state)
		{
			if (0 > x)
			{
				x += this.m_Lines;
				y += 4 - ((this.m_Lines + 4)%8);
			}
			if (0 > y)
			{
				y += this.m_NumberOfCharacters;
				x += 4 - ((this.m_NumberOfCharacters + 4)%8);
			}
			this.m_CharactersData[x*this.m_NumberOfCharacters + y] = 10*numberOfBuild + state;
		}

		/// <summary>
		/// Places one codeword's eight bits around the anchor (x,y): two cells in row x-2, three in
		/// row x-1 and three in row x, with bit 8 at the anchor itself.
		/// </summary>
		private void AddDatabase(int x, int y, int numberOfBuild)
		{
			this.ExtractIcon(x - 2, y - 2, numberOfBuild, 1);
			this.ExtractIcon(x - 2, y - 1, numberOfBuild, 2);
			this.ExtractIcon(x - 1, y - 2, numberOfBuild, 3);
			this.ExtractIcon(x - 1, y - 1, numberOfBuild, 4);
			this.ExtractIcon(x - 1, y, numberOfBuild, 5);
			this.ExtractIcon(x, y - 2, numberOfBuild, 6);
			this.ExtractIcon(x, y - 1, numberOfBuild, 7);
			this.ExtractIcon(x, y, numberOfBuild, 8);
		}

		/// <summary>
		/// Corner pattern that spreads one codeword over the first three cells of the bottom row
		/// and the top-right corner cells.
		/// </summary>
		private void ChangeGroup(int numberOfBuild)
		{
			this.ExtractIcon(this.m_Lines - 1, 0, numberOfBuild, 1);
			this.ExtractIcon(this.m_Lines - 1, 1, numberOfBuild, 2);
			this.ExtractIcon(this.m_Lines - 1, 2, numberOfBuild, 3);
			this.ExtractIcon(0, this.m_NumberOfCharacters - 2, numberOfBuild, 4);
			this.ExtractIcon(0, this.m_NumberOfCharacters - 1, numberOfBuild, 5);
			this.ExtractIcon(1, this.m_NumberOfCharacters - 1, numberOfBuild, 6);
			this.ExtractIcon(2, this.m_NumberOfCharacters - 1, numberOfBuild, 7);
			this.ExtractIcon(3, this.m_NumberOfCharacters - 1, numberOfBuild, 8);
		}

		/// <summary>
		/// Corner pattern that uses the last three rows of column 0 and the last four columns of
		/// row 0, plus row 1 of the last column.
		/// </summary>
		private void CloneXmlFile(int numberOfBuild)
		{
			this.ExtractIcon(this.m_Lines - 3, 0, numberOfBuild, 1);
			this.ExtractIcon(this.m_Lines - 2, 0, numberOfBuild, 2);
			this.ExtractIcon(this.m_Lines - 1, 0, numberOfBuild, 3);
			this.ExtractIcon(0, this.m_NumberOfCharacters - 4, numberOfBuild, 4);
			this.ExtractIcon(0, this.m_NumberOfCharacters - 3, numberOfBuild, 5);
			this.ExtractIcon(0, this.m_NumberOfCharacters - 2, numberOfBuild, 6);
			this.ExtractIcon(0, this.m_NumberOfCharacters - 1, numberOfBuild, 7);
			this.ExtractIcon(1, this.m_NumberOfCharacters - 1, numberOfBuild, 8);
		}

		/// <summary>
		/// Same as CloneXmlFile except that bits 4 to 8 sit in the top-right corner's last two
		/// columns of row 0 and rows 1 to 3 of the last column.
		/// </summary>
		private void HideActivity(int numberOfBuild)
		{
			this.ExtractIcon(this.m_Lines - 3, 0, numberOfBuild, 1);
			this.ExtractIcon(this.m_Lines - 2, 0, numberOfBuild, 2);
			this.ExtractIcon(this.m_Lines - 1, 0, numberOfBuild, 3);
			this.ExtractIcon(0, this.m_NumberOfCharacters - 2, numberOfBuild, 4);
			this.ExtractIcon(0, this.m_NumberOfCharacters - 1, numberOfBuild, 5);
			this.ExtractIcon(1, this.m_NumberOfCharacters - 1, numberOfBuild, 6);
			this.ExtractIcon(2, this.m_NumberOfCharacters - 1, numberOfBuild, 7);
			this.ExtractIcon(3, this.m_NumberOfCharacters - 1, numberOfBuild, 8);
		}

		/// <summary>
		/// Corner pattern that uses the bottom-left and bottom-right cells and the last three
		/// columns of rows 0 and 1.
		/// </summary>
		private void BatchBuildForm(int numberOfBuild)
		{
			this.ExtractIcon(this.m_Lines - 1, 0, numberOfBuild, 1);
			this.ExtractIcon(this.m_Lines - 1, this.m_NumberOfCharacters - 1, numberOfBuild, 2);
			this.ExtractIcon(0, this.m_NumberOfCharacters - 3, numberOfBuild, 3);
			this.ExtractIcon(0, this.m_NumberOfCharacters - 2, numberOfBuild, 4);
			this.ExtractIcon(0, this.m_NumberOfCharacters - 1, numberOfBuild, 5);
			this.ExtractIcon(1, this.m_NumberOfCharacters - 3, numberOfBuild, 6);
			this.ExtractIcon(1, this.m_NumberOfCharacters - 2, numberOfBuild, 7);
			this.ExtractIcon(1, this.m_NumberOfCharacters - 1, numberOfBuild, 8);
		}

		/// <summary>
		/// Clears the grid and starts the walk at row 4, column 0, numbering codewords from 1 in
		/// placement order; the returned array is the shared field, replaced by the next Build
		/// call.
		/// </summary>
		internal int[] Build(int pLines, int pNumberOfCharacters)
		{
			this.m_Lines = pLines;
			this.m_NumberOfCharacters = pNumberOfCharacters;
			this.m_CharactersData = new int[pLines*pNumberOfCharacters];
			for (int v_x = 0; v_x < pLines; v_x++)
			{
				for (int v_y = 0; v_y < pNumberOfCharacters; v_y++)
				{
					this.m_CharactersData[v_x*pNumberOfCharacters + v_y] = 0;
				}
			}
			int v_NumberOfBuild = 1;
			int v_x1 = 4, v_y1 = 0;
			do
			{
				// Corner patterns are tested before each up-right sweep. They fire at (rows, 0)
				// always, at (rows-2, 0) when the column count is not a multiple of 4 or leaves 4
				// mod 8, and at (rows+4, 2) when it is a multiple of 8.
				if (v_x1 == pLines && v_y1 == 0)
				{
					this.ChangeGroup(v_NumberOfBuild++);
				}
				if (v_x1 == pLines - 2 && v_y1 == 0)
				{
					if (0 != pNumberOfCharacters%4)
					{
						this.CloneXmlFile(v_NumberOfBuild++);
					}
				}
				if (v_x1 == pLines - 2 && v_y1 == 0)
				{
					if (4 == pNumberOfCharacters%8)
					{
						this.HideActivity(v_NumberOfBuild++);
					}
				}
				if (v_x1 == pLines + 4 && v_y1 == 2)
				{
					if (0 == pNumberOfCharacters%8)
					{
						this.BatchBuildForm(v_NumberOfBuild++);
					}
				}

				do
				{
					// Anchors outside the grid are skipped but the walk goes on, and a cell
					// already filled by a corner pattern or an earlier codeword is not reused.
					if ((v_x1 < pLines) && (v_y1 >= 0))
					{
						if (0 == this.m_CharactersData[v_x1*pNumberOfCharacters + v_y1])
						{
							this.AddDatabase(v_x1, v_y1, v_NumberOfBuild++);
						}
					}
					v_x1 -= 2;
					v_y1 += 2;
				} while ((v_x1 >= 0) && (v_y1 < pNumberOfCharacters));
				// Between sweeps the position steps one row down and three columns right; after
				// the down-left sweep it steps three rows down and one column right.
				v_x1++;
				v_y1 += 3;
				do
				{
					if ((v_x1 >= 0) && (v_y1 < pNumberOfCharacters))
					{
						if (0 == this.m_CharactersData[v_x1*pNumberOfCharacters + v_y1])
						{
							this.AddDatabase(v_x1, v_y1, v_NumberOfBuild++);
						}
					}
					v_x1 += 2;
					v_y1 -= 2;
				} while ((v_x1 < pLines) && (v_y1 >= 0));
				v_x1 += 3;
				v_y1 ++;
			} while (v_x1 < pLines || v_y1 < pNumberOfCharacters);
			// The value 1 is below any 10*codeword+bit value, whose smallest is 11. The second
			// cell set is row rows-2, column cols-2.
			if (0 == this.m_CharactersData[pLines*pNumberOfCharacters - 1])
			{
				this.m_CharactersData[pLines*pNumberOfCharacters - 1] = 1;
				this.m_CharactersData[pLines*pNumberOfCharacters - pNumberOfCharacters - 2] = 1;
			}
			return this.m_CharactersData;
		}
	}
}
