using System;

namespace MivaFen.Mono
{
	/// <summary>
	/// Class containing method to compute mask penalty.
	/// </summary>
	internal sealed class OutlineInfo
	{
		/// <summary>
		/// Class construcotr.
		/// </summary>
		private OutlineInfo()
		{ 

		}

		/// <summary>
		/// Computes a penalty score for columns or rows containing at least 5 or more successive modules.
		/// </summary>
		/// <param name="matrix">Module matrix.</param>
		/// <returns>Penalty score for columns or rows containing at least 5 or more successive modules.</returns>
		internal static int BatchBuildTeltanex(StoreType matrix)
		{	
			// Rows and columns are scored separately, so a run counted in the row pass is not
			// affected by the column pass.
			return ComputeRunPenalty(matrix, true) + ComputeRunPenalty(matrix, false);
		}

		/// <summary>
		/// Computes penalty score for adjacent modules with the same color.
		/// </summary>
		/// <param name="matrix">Module matrix.</param>
		/// <returns>Penalty score for adjacent modules with the same color.</returns>
		internal static int CloneDirectory(StoreType matrix)
		{
			int penalty = 0;

			sbyte[][] modules = matrix.DisconnectFile();
			int width = matrix.AddOutline();
			int height = matrix.DeployDatabase();

			// Both loops stop one short of the edge so x + 1 and y + 1 stay in range; overlapping
			// 2x2 blocks each add 3, so a 3x3 area of one value scores 4 * 3 = 12.
			for (int y = 0; y < height - 1; y++)
			{
				for (int x = 0; x < width - 1; x++)
				{
					int color = modules[y][x];

					if (color == modules[y][x + 1] &&
						color == modules[y + 1][x] &&
						color == modules[y + 1][x + 1])
					{				
						penalty += 3;
					}
				}
			}

			return penalty;
		}

		/// <summary>
		/// Computes penalty score for successions of 1:1:3:1:1 ratio contained inside 4 module wide light bands.
		/// </summary>
		/// <param name="matrix">Module matrix.</param>
		/// <returns>Penalty score for successions of 1:1:3:1:1 ratio contained inside 4 module wide light bands.</returns>
		internal static int Register(StoreType matrix)
		{
			int penalty = 0;

			sbyte[][] modules = matrix.DisconnectFile();

			int width = matrix.AddOutline();
			int height = matrix.DeployDatabase();

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{					
					// The bounds test comes first so short-circuiting keeps x + 6 inside the row
					// before any module is read.
					if (x + 6 < width &&
						modules[y][x] == 1 && modules[y][x + 1] == 0 &&
						modules[y][x + 2] == 1 && modules[y][x + 3] == 1 &&
						modules[y][x + 4] == 1 && modules[y][x + 5] == 0 &&
						modules[y][x + 6] == 1)
					{
						// A match adds 40 once, even when four 0 modules lie on both sides of it.
						if ((x + 10 < width &&
							modules[y][x + 7] == 0 && modules[y][x + 8] == 0 &&
							modules[y][x + 9] == 0 && modules[y][x + 10] == 0) ||
							(x - 4 >= 0 &&
							modules[y][x - 1] == 0 && modules[y][x - 2] == 0 &&
							modules[y][x - 3] == 0 && modules[y][x - 4] == 0))
						{
							penalty += 40;
						}
					}
					
					// Same test down the column, with y in place of x.
					if (y + 6 < height &&
						modules[y][x] == 1 && modules[y + 1][x] == 0 &&
						modules[y + 2][x] == 1 && modules[y + 3][x] == 1 &&
						modules[y + 4][x] == 1 && modules[y + 5][x] == 0 &&
						modules[y + 6][x] == 1)
					{
						if ((y + 10 < height &&
							modules[y + 7][x] == 0 && modules[y + 8][x] == 0 &&
							modules[y + 9][x] == 0 && modules[y + 10][x] == 0) ||
							(y - 4 >= 0 &&
							modules[y - 1][x] == 0 && modules[y - 2][x] == 0 &&
							modules[y - 3][x] == 0 && modules[y - 4][x] == 0))
						{							
							penalty += 40;
						}
					}
				}
			}

			return penalty;
		}
		
		/// <summary>
		/// Computes penalty score for proportion of dark modules in entire matrix.
		/// </summary>
		/// <param name="matrix">Module matrix.</param>
		/// <returns>Penalty score for proportion of dark modules in entire matrix.</returns>
		internal static int DeployDatabase(StoreType matrix)
		{
			int penalty = 0;

			sbyte[][] modules = matrix.DisconnectFile();

			int width = matrix.AddOutline();

			{
				int rows = matrix.DeployDatabase();

				for (int y = 0; y < rows; y++)
				{
					for (int x = 0; x < width; x++)
					{
						if (modules[y][x] == 1)
						{
							// Holds a count of modules equal to 1 here, not yet a score.
							penalty++;
						}
					}
				}
			}

			// Expects a non-empty matrix, since the ratio divides by this product.
			int totalModules = matrix.DeployDatabase() * matrix.AddOutline();

			// Truncated toward zero, then cut into 5-percent steps: 250 of 441 modules gives 56.69
			// - 50 = 6, then 6 / 5 = 1, so the score is 10.
			int deviation = (int)((double)penalty / totalModules * 100 - 50);

			return Math.Abs(deviation) / 5 * 10;
		}
				
		/// <summary>
		/// Returns a value indicating masking state.
		/// </summary>
		/// <param name="maskReference">The mask reference number.</param>
		/// <param name="x">Module x-coordinate.</param>
		/// <param name="y">Module y-coordinate.</param>
		/// <returns>A value indicating masking state.</returns>
		internal static bool AddOutline(int maskReference, int x, int y)
		{
			// A reference rejected by DeviceSettings.AllocateMethod never marks a module.
			if (!DeviceSettings.AllocateMethod(maskReference))
			{
				return false;
			}

			int value;

			switch (maskReference)
			{
			case 0:
				// Here and in cases 6 and 7, + binds tighter than &, so y + x & 1 means (y + x) &
				// 1.
				value = y + x & 1;
				break;
			case 1:
				value = y & 1;
				break;
			case 2:
				value = x % 3;
				break;
			case 3:
				value = (y + x) % 3;
				break;
			case 4:
				value = ((y >> 1) + (x / 3)) & 1;
				break;
			case 5:
				int d = y * x;
				// For non-negative coordinates this is zero only when d is a multiple of 6.
				value = (d & 1) + d % 3;
				break;
			case 6:
				int d1 = y * x;
				value = (d1 & 1) + d1 % 3 & 1;
				break;
			case 7:
				int d2 = y * x;
				value = (d2 % 3 + (y + x & 1) & 1);
				break;											
			default:
				// Any reference that reaches this branch leaves the module unmarked.
				value = 1;
				break;
			}

			return value == 0;
		}

		/// <summary>
		/// Computes a penalty score for rows or columns containing at least 5 adjacent modules with same value.
		/// </summary>
		/// <param name="matrix">Module matrix.</param>
		/// <param name="hasRows">Specifies whether to compute score for rows or for columns.</param>
		/// <returns>Penalty score for rows or for columns containing at least 5 adjacent modules with same value.</returns>
		private static int ComputeRunPenalty(StoreType matrix, bool hasRows)
		{
			int penalty = 0;

			int count = 0;
			// -1 matches no module value, so the first module always starts a new run.
			int color = -1;

			// With hasRows, i walks rows (height) and j walks columns, matching the row-major
			// modules[i][j].
			int side1 = hasRows ? matrix.DeployDatabase() : matrix.AddOutline();

			int side2 = hasRows ? matrix.AddOutline() : matrix.DeployDatabase();

			sbyte[][] modules = matrix.DisconnectFile();

			for (int i = 0; i < side1; i++)
			{
				for (int j = 0; j < side2; j++)
				{
					int c = hasRows ? modules[i][j] : modules[j][i];

					if (c == color)
					{
						count++;

						// A run of 5 adds 3 and each further module adds 1, so a run of 7 scores 3
						// + 1 + 1 = 5.
						if (count == 5)
						{
							penalty += 3;
						}
						else if (count > 5)
						{
							penalty++;
						}
					}
					else
					{
						count = 1;
						color = c;
					}
				}

				// Resetting count stops a run from carrying into the next line; a matching first
				// module then counts from 1.
				count = 0;
			}

			return penalty;
		}
	}
}
