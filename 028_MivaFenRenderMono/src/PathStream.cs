/*
 * Builds a fixed-point filter table from an EmulatorInfo shape, where 16384 means 1.0. The table
 * has 256 entries per tap, stored tap-major, so entry tap * 256 + phase is that tap's weight at a
 * 1/256 sub-pixel phase. IncreaseCommand sizes the table through ExtractTemplate and samples the
 * shape mirrored around the centre. It then normally calls RemoveFunction so that every phase's
 * taps sum to exactly 16384.
 */
using System;

namespace MivaFen.Render.Mono
{
	internal class PathStream
	{
		internal const int activeUserData = 14;
		internal const int generatorHandle = 0x4000;
		internal const int filterList = 0x3fff;
		internal const int optionsToken = 8;
		internal const int uriMap = 256;
		internal const int rootVersion = 255;

		private double filterRadius;

		private uint tapCount;

		private int firstTap;

		private short[] weights;

		internal PathStream()
		{
			weights = new short[uriMap];
		}

		internal uint LoadPath => tapCount;

		internal short[] ListOutline => weights;

		/// <summary>
		/// For each phase, rescales the taps to a sum of 16384 with rounding, then nudges the
		/// centre tap by one until the sum is exact. Radius 1, phase 0: weights 64 and 16384 sum to
		/// 16448, and scaling by 16384/16448 gives 64 and 16320. Afterwards the upper half is
		/// re-mirrored from the lower half.
		/// </summary>
		internal void RemoveFunction()
		{
			int toggle = 1;
			for (uint phase = 0u; phase < 256; phase++)
			{
				while (true)
				{
					int sum = 0;
					for (uint tap = 0u; tap < tapCount; tap++)
					{
						sum += weights[(int)tap * uriMap + (int)phase];
					}
					if (sum == generatorHandle)
					{
						break;
					}
					double scale = 16384.0 / (double)sum;
					sum = 0;
					for (uint tap = 0u; tap < tapCount; tap++)
					{
						int index = (int)tap * uriMap + (int)phase;
						sum += weights[index] = (short)((double)weights[index] * scale + 0.5);
					}
					sum -= generatorHandle;
					int step = ((sum <= 0) ? 1 : (-1));
					int adjustments;
					if (tapCount == 0 || sum == 0)
					{
						adjustments = 0;
					}
					else
					{
						adjustments = 1;
					}
					for (uint tap = 0u; tap < adjustments; tap++)
					{
						toggle ^= 1;
						uint center = ((toggle != 0) ? (tapCount / 2 + tap / 2) : (tapCount / 2 - tap / 2));
						int index = (int)center * uriMap + (int)phase;
						if (weights[index] < generatorHandle)
						{
							weights[index] += (short)step;
							sum += step;
						}
					}
				}
			}
			uint half = tapCount << 7;
			for (uint i = 0u; i < half; i++)
			{
				weights[half + i] = weights[half - i];
			}
			uint last = (tapCount << 8) - 1;
			weights[0] = weights[last];
		}

		internal void ExtractTemplate(double radius)
		{
			filterRadius = radius;
			// Two taps per unit of radius, rounded up: radius 1.5 gives 4 taps and firstTap -1.
			tapCount = (uint)Math.Ceiling(radius) * 2;
			firstTap = -((int)(tapCount / 2) - 1);
			uint size = tapCount << 8;
			if (size > weights.Length)
			{
				weights = new short[size];
			}
		}

		internal void IncreaseCommand(EmulatorInfo filter, bool normalize = true)
		{
			double radius = filter.ClearPlugin;
			ExtractTemplate(radius);
			uint half = tapCount << 7;
			for (uint i = 0; i < half; i++)
			{
				double position = (double)i / 256.0;
				double value = filter.EditComponent(position);
				weights[half + i] = (weights[half - i] = (short)(value * 16384.0));
			}
			uint last = (tapCount << 8) - 1;
			weights[0] = weights[last];
			if (normalize)
			{
				RemoveFunction();
			}
		}
	}
}
