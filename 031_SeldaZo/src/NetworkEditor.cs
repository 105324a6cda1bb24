/*
 * Builds a table of filter weights in 14-bit fixed point, 256 entries per source pixel across the
 * kernel's diameter. SelectWindow reads a DiskProvider's radius, sizes the table through
 * CleanSymbol, and samples the kernel symmetrically about the table centre. By default it then
 * calls IncreaseMenu, so that the taps for each subpixel position sum to 16384. Users read the
 * diameter and the table through UnregisterBitmap and PrintBuilder.
 */
namespace SeldaZo
{
	internal class NetworkEditor
	{
		internal const int activeName = 14;

		internal const int keywordsDisposed = 16384;

		internal const int filterID = 16383;

		internal const int cancelCollection = 8;

		internal const int handlerCollection = 256;

		internal const int activeVariable = 255;

		private double radius;

		private uint diameter;

		private int start;

		private short[] weights;

		internal uint UnregisterBitmap => diameter;

		internal short[] PrintBuilder => weights;

		internal NetworkEditor()
		{
			weights = new short[handlerCollection];
		}

		/// <summary>
		/// Each subpixel's taps sit at subpixel, subpixel + 256, subpixel + 512 and so on. The
		/// column is rescaled toward 16384 and then nudged by one unit at the centre tap, diameter
		/// / 2, repeating until the sum is exact.
		/// </summary>
		internal void IncreaseMenu()
		{
			int flip = 1;
			for (uint subpixel = 0u; subpixel < handlerCollection; subpixel++)
			{
				while (true)
				{
					int sum = 0;
					for (uint tap = 0u; tap < diameter; tap++)
					{
						sum += weights[(int)(tap * handlerCollection + subpixel)];
					}
					if (sum == keywordsDisposed)
					{
						break;
					}
					double scale = 16384.0 / sum;
					sum = 0;
					for (uint tap = 0u; tap < diameter; tap++)
					{
						sum += weights[(int)(tap * handlerCollection + subpixel)] = (short)System.Math.Floor(weights[(int)(tap * handlerCollection + subpixel)] * scale + 0.5);
					}
					sum -= keywordsDisposed;
					int increment = (sum > 0) ? -1 : 1;
					int steps = (diameter == 0 || sum == 0) ? 0 : 1;
					for (uint step = 0u; step < steps; step++)
					{
						flip ^= 1;
						uint tap = (flip != 0) ? (diameter / 2 + step / 2) : (diameter / 2 - step / 2);
						if (weights[(int)(tap * handlerCollection + subpixel)] < keywordsDisposed)
						{
							weights[(int)(tap * handlerCollection + subpixel)] += (short)increment;
							sum += increment;
						}
					}
				}
			}
			// After normalizing, the first half is mirrored onto the second, so the table stays
			// symmetric about diameter * 128.
			uint pivot = diameter << 7;
			for (uint offset = 0u; offset < pivot; offset++)
			{
				weights[(int)(pivot + offset)] = weights[(int)(pivot - offset)];
			}
			uint end = (diameter << 8) - 1;
			// The first entry takes the last entry's value, closing the table's ends.
			weights[0] = weights[(int)end];
		}

		internal void CleanSymbol(double filterRadius)
		{
			radius = filterRadius;
			// Example: radius 1.5 rounds up to 2, giving diameter 4, start -1 and 1024 entries;
			// the array only ever grows.
			diameter = (uint)System.Math.Ceiling(filterRadius) * 2u;
			start = -((int)(diameter / 2) - 1);
			uint size = diameter << 8;
			if ((ulong)size > (ulong)weights.Length)
			{
				weights = new short[(int)size];
			}
		}

		internal void SelectWindow(DiskProvider filter, bool normalize = true)
		{
			double filterRadius = filter.CloseAssistant;
			CleanSymbol(filterRadius);
			uint pivot = diameter << 7;
			uint offset = 0u;
			while (offset < pivot)
			{
				// Offsets count in 1/256 of a pixel: with PaneFactory, offset 128 samples 0.5 and
				// stores 8192 at pivot + 128 and at pivot - 128.
				double position = (double)offset / 256.0;
				double weight = filter.EnableMenuItem(position);
				int upperIndex = (int)(pivot + offset);
				int lowerIndex = (int)(pivot - offset);
				weights[lowerIndex] = (weights[upperIndex] = (short)(weight * 16384.0));
				offset++;
			}
			uint end = (diameter << 8) - 1;
			weights[0] = weights[(int)end];
			if (normalize)
			{
				IncreaseMenu();
			}
		}
	}
}
