/*
 * Builds a table of 14-bit fixed-point filter weights, sampled 256 times per unit from a ViewList
 * curve. RemoveComponent sizes the table from the curve's standard deviation via CheckContext,
 * fills it symmetrically around its centre, and optionally calls NavigateToolbox, which rescales
 * each of the 256 phases so its taps sum to 1 << 14.
 */
using System;

namespace MivaFen.Render.Win
{
	#region Database

	// Kernel table factory
	internal class DatabaseFactory
	{
		/// <summary>
		/// rootVariable, 16384, stands for a weight of 1.0.
		/// </summary>
		internal const int nodeDisposed = 14; // 14 bits of precision in the kernel weights
		internal const int rootVariable = 1 << nodeDisposed;
		internal const int lockEnabled = rootVariable - 1;

		/// <summary>
		/// Each kernel tap spans 256 table entries, one per sub-pixel phase.
		/// </summary>
		internal const int nextLog = 8; // log2 of the number of samples per unit
		internal const int childGenerator = 1 << nextLog;
		internal const int variableCount = childGenerator - 1;

		private double standardDeviation = 0;	// Standard deviation
		private uint kernelSize = 0;	  // ceiling (stdDev) * 2
		private int kernelStart = 0;
		private short[] kernelTable;

		// Constructor.
		// To initialize the kernels, call RemoveComponent() before getting the table.
		internal DatabaseFactory()
		{
			// CheckContext replaces this array when a wider kernel needs more entries.
			kernelTable = new short[childGenerator];
		}

		#region Internal properties

		internal uint ConnectComponent
		{
			get { return kernelSize; }
		}

		internal short[] ReplaceStub
		{
			get { return kernelTable; }
		}

		#endregion // Internal properties

		#region Internal methods

		// Normalize the distributions by scaling the total sum to one.
		internal void NavigateToolbox()
		{
			uint i;
			int half;
			int toggle = 1;
			int diff;

			// For each phase i, the taps at j * 256 + i must add up to exactly one unit.
			for (i = 0, half = 0; i < 256; i++)
			{
				uint j;
				diff = 0;

				for (j = 0; j < kernelSize; j++)
					diff += kernelTable[j * childGenerator + i];

				while (diff != rootVariable)
				{
					// Rescaling leaves a rounding error, diff, which is then corrected one step at
					// a time.
					double newS = 1 << nodeDisposed;
					newS /= diff;

					diff = 0;

					for (j = 0; j < kernelSize; j++)
						diff += kernelTable[j * 256 + i] = ((short)(kernelTable[j * childGenerator + i] * newS + 0.5));

					diff -= 1 << nodeDisposed;

					{
						int sign = (diff > 0) ? -1 : 1;
						int len = (kernelSize == 0 || diff == 0) ? 0 : Math.Abs(diff);

						for (j = 0; j != len; j++)
						{
							uint index;
							toggle = 1 - toggle;
							// Alternates either side of the centre tap, moving outward every two
							// steps, so corrections spread symmetrically.
							index = toggle != 0 ? kernelSize / 2 + j / 2 : kernelSize / 2 - j / 2;
							if (kernelTable[index * childGenerator + i] < 1 << nodeDisposed)
							{
								kernelTable[index * childGenerator + i] += ((short)(sign));
								diff += sign;
							}
						}
					}

					diff = 0;

					for (j = 0; j < kernelSize; j++)
						diff += kernelTable[j * childGenerator + i];
				}
			}

			// half is the centre index; copying half - i onto half + i restores mirror symmetry
			// after per-phase adjustments.
			half = (int)kernelSize << 7;
			for (i = 0; i < half; i++)
			{
				kernelTable[half + i] = kernelTable[half - i];
			}

			// Index 0 has no mirror partner, so it takes the last entry's value.
			i = (((uint)kernelSize) << nextLog) - 1;
			kernelTable[0] = kernelTable[i];
		}

		internal void CheckContext(double standardDeviation)
		{
			this.standardDeviation = standardDeviation;
			// A deviation of 1.5 gives ceil 2 and four taps; kernelStart is then -1.
			kernelSize = ((uint)Math.Ceiling(standardDeviation)) * 2;
			kernelStart = -((int)(kernelSize / 2) - 1);

			var pos = kernelSize << 8;
			// The table only grows, so a smaller kernel reuses the larger buffer.
			if (((long)pos) > kernelTable.Length)
				kernelTable = new short[(int)pos];
		}

		internal void RemoveComponent(ViewList source, bool normalize = true)
		{
			double curve = source.SaveOptions;

			this.CheckContext(curve);

			uint i, res;
			uint sum;

			// Samples the curve at i / 256 and writes each value at centre ± i; with kernelSize 2,
			// centre is 256 and entries 1 to 511 are filled.
			for (sum = ((uint)kernelSize << 7), i = 0; i < sum; i++)
			{
				double value = 0;

				value = i / 256.0;
				double distSolution;
				distSolution = source.SplitSolution(value);

				kernelTable[(int)sum + i] = kernelTable[(int)sum - i] = (short)(distSolution * (1 << nodeDisposed));
			}

			res = (((uint)kernelSize) << nextLog) - 1;
			kernelTable[0] = kernelTable[res];

			if (normalize)
				this.NavigateToolbox();
		}

		#endregion // Internal methods
	}

	#endregion // Database
}
