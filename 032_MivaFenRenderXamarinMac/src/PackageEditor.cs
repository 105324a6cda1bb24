/*
 * Precomputes a filter kernel as a table of short weights, 256 entries per tap, scaled so that
 * 16384 means 1.0. IncreaseCondition sizes the table from the filter's support through
 * UncheckAddin, samples the filter symmetrically about the centre and can normalize the result.
 * Samplers read tapCount through CleanDisk and the table through CloseDatabase.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class PackageEditor
	{
		/// <summary>
		/// activeUrl 16384 is a weight of 1.0 with 14 fractional bits; propStoreList 256 is the
		/// number of sub-positions per tap.
		/// </summary>
		internal const int firstFilter = 14, activeUrl = 1 << firstFilter, variableSet = activeUrl - 1, valuesInitialized = 8;
		internal const int propStoreList = 1 << valuesInitialized, namesPosition = propStoreList - 1;

		double support;
		uint tapCount;
		int firstTap;
		short[] weights;

		internal PackageEditor()
		{
			weights = new short[propStoreList];
		}

		internal uint CleanDisk
		{
			get
			{
				return tapCount;
			}
		}

		internal short[] CloseDatabase
		{
			get
			{
				return weights;
			}
		}

		/// <summary>
		/// Rescales each phase column so its tapCount weights, spaced 256 apart, sum to exactly
		/// 16384. Taps around the middle are then nudged by ±1, one per unit of rounding error,
		/// and the column rechecked (continue skips column++), so a flat image keeps its level.
		/// </summary>
		internal void TestActivator()
		{
			uint column, row, center, last, index;
			int sum;
			int toggle = 1;
			column = 0;
			while (column < propStoreList)
			{
				sum = 0;
				for (row = 0; row < tapCount; row++)
				{
					sum += weights[row * propStoreList + column];
				}

				if (sum != activeUrl)
				{
					double scale = (double)activeUrl / sum;
					sum = 0;
					for (row = 0; row < tapCount; row++)
					{
						sum += weights[row * propStoreList + column] = (short)(weights[row * propStoreList + column] * scale + 0.5);
					}

					sum -= activeUrl;

					int step = sum > 0 ? -1 : 1;

					int adjustCount = tapCount == 0 ? 0 : System.Math.Abs(sum);

					for (row = 0; row < adjustCount; row++)
					{
						toggle ^= 1;
						uint offset = (row / 2) % (tapCount / 2);
						uint tap = toggle == 1 ? tapCount / 2 + offset : tapCount / 2 - offset;

						if (weights[tap * propStoreList + column] < activeUrl)
						{
							weights[tap * propStoreList + column] += (short)step;
							sum += step;
						}
					}

					continue;
				}
				column++;
			}

			// Normalization nudges taps without keeping symmetry, so the left half is mirrored
			// onto the right again and entry 0 is refilled.
			center = tapCount << 7;
			for (index = 0; index < center; index++)
			{
				weights[center + index] = weights[center - index];
			}

			last = (tapCount << 8) - 1;
			weights[0] = weights[last];
		}

		/// <summary>
		/// tapCount is twice the support rounded up. For example, support 1.5 gives 4 taps, a
		/// 1024-entry table and firstTap -1. The array only grows, so a larger earlier table is
		/// kept.
		/// </summary>
		internal void UncheckAddin(double support)
		{
			this.support = support;
			tapCount = (uint)System.Math.Ceiling(support) << 1;
			firstTap = -((int)(tapCount >> 1) - 1);

			uint size;
			size = tapCount << 8;

			if (size > weights.Length)
				weights = new short[size];
		}

		internal void IncreaseCondition(ImageLayout filter, bool normalize = true)
		{
			double filterSupport;
			uint index, center, last;

			filterSupport = filter.BuildPlugin;
			UncheckAddin(filterSupport);

			// center is tapCount * 128, the table midpoint, and entries center ± i hold the weight
			// at distance i/256. With ProcessEditor, i = 128 gives 0.5 * 16384 = 8192.
			for (center = tapCount << 7, index = 0; index < center; index++)
			{
				double distance = (double)index / 256;
				double weight = filter.AllocateStore(distance);
				weights[center + index] = weights[center - index] = (short)(weight * activeUrl);
			}

			// The loop stops at center - index = 1, so entry 0 is copied from the last entry, its
			// mirror.
			last = (tapCount << 8) - 1;
			weights[0] = weights[last];

			if (normalize)
				TestActivator();
		}
	}
}
