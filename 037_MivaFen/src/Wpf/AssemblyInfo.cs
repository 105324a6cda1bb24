using System;

namespace MivaFen.Wpf
{
	internal sealed class AssemblyInfo
	{
		#region Private Constructors

		private AssemblyInfo()
		{
		}

		#endregion

		#region Internal Methods

		internal static int EditEmulator(ToolboxSerializer matrix)
		{
			return ListBitmap(matrix, true) + ListBitmap(matrix, false);
		}

		/// <summary>
		/// Gives 3 penalty points for each 2x2 block of cells that all have the same color.
		/// </summary>
		internal static int TestPartition(ToolboxSerializer matrix)
		{
			int penalty = 0;
			sbyte[][] array = matrix.SearchAspect();
			int width = matrix.SortBookmark();
			int height = matrix.ConnectOptions();
			for (int y = 0; y < height - 1; y++)
			{
				for (int x = 0; x < width - 1; x++)
				{
					int value = array[y][x];
					if (value == array[y][x + 1] && value == array[y + 1][x] && value == array[y + 1][x + 1])
					{
						penalty += 3;
					}
				}
			}
			return penalty;
		}

		internal static int NavigateForm(ToolboxSerializer matrix)
		{
			int penalty = 0;
			sbyte[][] array = matrix.SearchAspect();
			int width = matrix.SortBookmark();
			int height = matrix.ConnectOptions();
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					if (x + 6 < width && array[y][x] == 1 && array[y][x + 1] == 0 &&
						array[y][x + 2] == 1 && array[y][x + 3] == 1 && array[y][x + 4] == 1 &&
						array[y][x + 5] == 0 && array[y][x + 6] == 1 &&
						((x + 10 < width && array[y][x + 7] == 0 && array[y][x + 8] == 0 && array[y][x + 9] == 0 && array[y][x + 10] == 0) ||
						 (x - 4 >= 0 && array[y][x - 1] == 0 && array[y][x - 2] == 0 && array[y][x - 3] == 0 && array[y][x - 4] == 0)))
					{
						penalty += 40;
					}
					if (y + 6 < height && array[y][x] == 1 && array[y + 1][x] == 0 && array[y + 2][x] == 1 &&
						array[y + 3][x] == 1 && array[y + 4][x] == 1 && array[y + 5][x] == 0 && array[y + 6][x] == 1 &&
						((y + 10 < height && array[y + 7][x] == 0 && array[y + 8][x] == 0 && array[y + 9][x] == 0 && array[y + 10][x] == 0) ||
						 (y - 4 >= 0 && array[y - 1][x] == 0 && array[y - 2][x] == 0 && array[y - 3][x] == 0 && array[y - 4][x] == 0)))
					{
						penalty += 40;
					}
				}
			}
			return penalty;
		}

		internal static int ConnectOptions(ToolboxSerializer matrix)
		{
			int numDarkCells = 0;
			sbyte[][] array = matrix.SearchAspect();
			int width = matrix.SortBookmark();
			int height = matrix.ConnectOptions();
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					if (array[y][x] == 1)
					{
						numDarkCells++;
					}
				}
			}
			int numTotalCells = matrix.ConnectOptions() * matrix.SortBookmark();
			// Give penalty to both cases:
			// 1. If there are more than 50% dark cells.
			// 2. If there are more than 50% white cells.
			// But in either case, the more percents we are from 50%, the more points we have (and the worse).
			return System.Math.Abs((int)(((double)numDarkCells / (double)numTotalCells) * 100 - 50)) / 5 * 10;
		}

		internal static bool SortBookmark(int maskPattern, int x, int y)
		{
			if (!DeploymentStream.IncreasePlugin(maskPattern))
			{
				return false;
			}

			int tmp;
			switch (maskPattern)
			{
				case 0:
					tmp = (y + x) & 0x1;
					break;
				case 1:
					tmp = y & 0x1;
					break;
				case 2:
					tmp = x % 3;
					break;
				case 3:
					tmp = (y + x) % 3;
					break;
				case 4:
					tmp = ((y >> 1) + (x / 3)) & 0x1;
					break;
				case 5:
					tmp = y * x;
					tmp = (tmp & 0x1) + (tmp % 3);
					break;
				case 6:
					tmp = y * x;
					tmp = ((tmp & 0x1) + (tmp % 3)) & 0x1;
					break;
				case 7:
					tmp = y * x;
					tmp = ((tmp % 3) + ((y + x) & 0x1)) & 0x1;
					break;
				default:
					tmp = 1;
					break;
			}
			return tmp == 0;
		}

		#endregion

		#region Private Methods

		private static int ListBitmap(ToolboxSerializer matrix, bool isHorizontal)
		{

			int penalty = 0;
			int iset = 0;
			int firstInSet = -1;
			int d1 = isHorizontal ? matrix.ConnectOptions() : matrix.SortBookmark();
			int d2 = isHorizontal ? matrix.SortBookmark() : matrix.ConnectOptions();
			sbyte[][] array = matrix.SearchAspect();
			for (int i = 0; i < d1; i++)
			{
				for (int j = 0; j < d2; j++)
				{
					int value = isHorizontal ? array[i][j] : array[j][i];
					if (value == firstInSet)
					{
						iset++;
						if (iset == 5)
						{
							penalty += 3;
						}
						else if (iset > 5)
						{
							penalty++;
						}
					}
					else
					{
						iset = 1;
						firstInSet = value;
					}
				}
				iset = 0;
			}
			return penalty;
		}

		#endregion
	}
}
