/*
 * Builds a table of 14-bit fixed-point filter weights in cancelSet, indexed tap * 256 + phase.
 * TogglePartition sizes the table from a ProcessType's RegisterRegistry value through
 * ConnectReference and samples ProcessConfig at steps of 1/256 outward from the center into both
 * halves. It can then call InsertImage to rescale each of the 256 phase columns until its taps sum
 * to 16384.
 */
using System;

namespace MivaFen.Render.Win
{
	class StreamService
	{
		/// <summary>
		/// colorHeader, 16384, is weight 1.0, and parentPropStore, 16383, is the fractional mask.
		/// </summary>
		internal const int nodeCount = 14;
		internal const int colorHeader = 1 << nodeCount;
		internal const int parentPropStore = (1 << nodeCount) - 1;
		/// <summary>
		/// 256 &gt;&gt; 5 is 8, so shifting by managerCount multiplies by parentTimer, the 256
		/// phases.
		/// </summary>
		internal const int managerCount = 256 >> 5;
		internal const int parentTimer = 256;
		internal const int filterCollection = 255;

		double firstVariable;
		uint handlerToken;
		int idEnabled;
		short[] cancelSet;

		internal StreamService()
		{
			cancelSet = new short[parentTimer];
		}

		internal uint SaveTeltanex
		{
			get
			{
				return handlerToken;
			}
		}

		internal short[] AllocateDisk
		{
			get
			{
				return cancelSet;
			}
		}
		internal void InsertImage()
		{
			uint column;
			int sign = 1;
			for (column = 0; column < parentTimer; column++)
			{
				int sum = 0;
				uint tap = 0;
				while (tap < handlerToken)
				{
					sum += cancelSet[tap * parentTimer + column];
					tap++;
				}
				// Each pass scales the column by 16384 / sum, rounding with + 0.5 before the cast,
				// then nudges one tap by 1 toward the target and sums again.
				while (sum != colorHeader)
				{
					double diff = ((double)colorHeader) / sum;
					sum = 0;
					tap = 0;
					while (tap < handlerToken)
					{
						sum += cancelSet[tap * parentTimer + column] = (short)(((double)cancelSet[tap * parentTimer + column]) * diff + 0.5);
						tap++;
					}
					// rounding may cause an overflow or underflow, this is the adjustment
					sum -= colorHeader;

					int add = sum > 0 ? -1 : 1;
					//don't write the upper or lower limit
					uint end = handlerToken != 0 && sum != 0 ? 1U : 0U;
					for (tap = 0; tap < end; tap++)
					{
						sign ^= 1;
						// tap stays 0 here, so both branches pick index handlerToken / 2, the
						// middle tap.
						uint index = sign != 0 ? (uint)handlerToken / 2 + tap / 2 : (uint)(handlerToken / 2 - tap / 2);
						if (cancelSet[index * parentTimer + column] < colorHeader)
						{
							cancelSet[index * parentTimer + column] += (short)add;
							sum += add;
						}
					}

					sum = 0;
					tap = 0;
					while (tap < handlerToken)
					{
						sum += cancelSet[tap * parentTimer + column];
						tap++;
					}
				}
			}

			// Subtraction binds before the shift, so half is handlerToken << 7, the center index.
			// The loop then copies the left side over the right to keep the table symmetric.
			uint half = handlerToken << managerCount - 1;
			for (column = 0; column < half; column++)
			{
				cancelSet[half + column] = cancelSet[half - column];
			}
			uint lastIndex = (handlerToken << managerCount) - 1;
			cancelSet[0] = cancelSet[lastIndex];
		}

		/// <summary>
		/// Example: radius 1.5 rounds up to 2, giving handlerToken 4 taps, idEnabled -1 and a
		/// 1024-entry table. An existing larger table is kept.
		/// </summary>
		internal void ConnectReference(double nodeCount)
		{
			firstVariable = nodeCount;
			handlerToken = (uint)Math.Ceiling(nodeCount) << 1;

			idEnabled = -((int)(handlerToken >> 1) - 1);

			uint size = handlerToken << managerCount;
			if (size > cancelSet.Length)
			{
				cancelSet = new short[size];
			}
		}
		internal void TogglePartition(ProcessType nodeCount, bool colorHeader = true)
		{
			double x;
			x = nodeCount.RegisterRegistry;
			ConnectReference(x);
			uint index, half, lastIndex;
			for (half = handlerToken << managerCount - 1, index = 0; index < half; index++)
			{
				double t;
				t = index / (double)parentTimer;
				// t runs from 0 toward the radius in steps of 1/256. With DirectoryConverter,
				// index 128 gives 0.5 and weight 8192 at half + 128 and half - 128.
				double val = nodeCount.ProcessConfig(t);
				cancelSet[half + index] = cancelSet[half - index] = (short)(val * StreamService.colorHeader);
			}
			lastIndex = (handlerToken << managerCount) - 1;
			// half - index never reaches 0, so entry 0 copies the last entry.
			cancelSet[0] = cancelSet[lastIndex];

			if (colorHeader)
				InsertImage();

		}
	}
}
