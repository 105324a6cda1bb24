/*
 * Holds a filter-weight table in 14-bit fixed point, where 16384 means 1.0, sampled at 256 steps
 * per pixel. FindStub sizes the table through PublishFunction and fills it symmetrically from a
 * ConfigDictionary kernel. By default it then calls ListView, so that the taps of every sub-pixel
 * phase add up to exactly 16384.
 */
using System;

namespace MivaFen.Render.Mono
{
	internal class PathEditor
	{
		internal const int namesAvailable = 14;
		internal const int captionCache = 1 << namesAvailable;//16384
		internal const int namesID = captionCache - 1;//16383
		internal const int outputMap = 8;
		internal const int activeKeywords = 1 << outputMap;//256
		internal const int activeHandler = activeKeywords - 1;//255

		private double radius;
		private uint diameter;
		private int start;
		private short[] weights;

		internal PathEditor()
		{
			weights = new short[activeKeywords];
		}

		internal uint GenerateComponent
		{
			get
			{
				return diameter;
			}
		}

		internal short[] SplitConnection
		{
			get
			{
				return weights;
			}
		}

		internal void ListView()
		{
			uint col;
			int flag = 1;
			for (col = 0; col < activeKeywords; col++)
			{
				for (;;)
				{
					var sum = 0;
					uint row;

					// Entries for one phase col lie 256 apart, one per tap row.
					for (row = 0; row < diameter; row++)
						sum += weights[row * activeKeywords + col];

					if (sum == captionCache)
						break;

					var k = captionCache / (double)sum;
					sum = 0;

					for (row = 0; row < diameter; row++)
						sum +=
							weights[row * activeKeywords + col] =
							(short)Math.Floor(weights[row * activeKeywords + col] * k + 0.5);

					sum -= captionCache;

					// Rounding after the rescale can leave the sum a few units off. Each pass
					// nudges one tap near the centre by one toward 16384, and the outer loop sums
					// again until it matches.
					int incr = sum > 0 ? -1 : 1;

					for (row = 0; row < (diameter == 0 || sum == 0 ? 0 : 1); row++)
					{
						flag ^= 1;
						uint r = flag != 0 ? diameter / 2 + row / 2 : diameter / 2 - row / 2;

						if (weights[r * activeKeywords + col] < captionCache)
						{
							weights[r * activeKeywords + col] += (short)incr;
							sum += incr;
						}
					}
				}
			}

			// The subtraction binds before the shift, so pivot is diameter * 128, the centre of
			// the table; for diameter 4 the table holds 1024 entries and pivot is 512.
			var pivot = diameter << outputMap - 1;

			for (col = 0; col < pivot; col++)
				weights[pivot + col] = weights[pivot - col];

			var end = (diameter << outputMap) - 1;

			weights[0] = weights[end];
		}

		internal void PublishFunction(double filterRadius)
		{
			radius = filterRadius;
			// A radius of 1.5 gives diameter 4 and start -1; the array only ever grows.
			diameter = ((uint)Math.Ceiling(filterRadius)) * 2;
			start = (-((int)(diameter / 2) - 1));

			var size = diameter << outputMap;

			if (size > weights.Length)
				weights = new short[size];
		}

		internal void FindStub(ConfigDictionary filter, bool normalize = true)
		{
			var space = filter.ListLine;

			PublishFunction(space);

			uint col, pivot;

			for (pivot = diameter << outputMap - 1, col = 0; col < pivot; col++)
			{
				var x = col / (double)activeKeywords;
				var v = filter.ShowConfig(x);

				weights[pivot + col] = weights[pivot - col] = (short)(v * captionCache);
			}

			var end = (diameter << outputMap) - 1;
			weights[0] = weights[end];

			if (normalize)
				ListView();
		}
	}
}
