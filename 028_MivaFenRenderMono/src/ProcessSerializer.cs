/*
 * Builds a fixed-point table of filter weights, sampled 256 times per unit of distance and stored
 * as shorts in which 16384 stands for 1.0. CheckMenu first sizes the table from the filter's
 * support through RegisterQueue. It then fills both halves from the filter's CleanVector and,
 * unless told otherwise, calls ShowEmulator so that each fractional offset's taps sum to 16384.
 * The tap count and table are then exposed through ClearNetwork and DeployToolbox.
 */
using System;
using MivaFen.Content;

namespace MivaFen.Render.Mono
{
    internal class ProcessSerializer
	{
		/// <summary>
		/// There are 14 fraction bits: valuesPosition (16384) is weight 1.0 and addressCollection
		/// is its mask.
		/// </summary>
		internal const int parentOptions = 14;
	    internal const int valuesPosition = 1 << parentOptions;
	    internal const int addressCollection = valuesPosition - 1;

	    /// <summary>
	    /// Each unit of distance is split into reasonCache = 256 table steps.
	    /// </summary>
	    internal const int fontMap = 8;
		internal const int reasonCache = 1 << fontMap;
		internal const int timer = reasonCache - 1;

		double radius = 0;
		uint tapCount = 0;
		int tapOffset = 0;
		short[] weights;

		internal ProcessSerializer()
		{
			weights = new short[reasonCache];
		}

		internal uint ClearNetwork
		{
			get
			{
				return tapCount;
			}
		}

		internal short[] DeployToolbox
		{
			get
			{
				return weights;
			}
		}

		internal void ShowEmulator()
		{
			int toggle = 1;

			// line advances only once that column sums to exactly 16384; otherwise the same column
			// is rescaled and checked again.
			for (uint line = 0; line < ProcessSerializer.reasonCache; )
			{
				int sum = 0;

				for (uint j = 0; j < tapCount; j++)
				{
					// Entry j * 256 + line belongs to tap j, so one column gathers every tap's
					// weight for a single fractional offset.
					sum += weights[j * ProcessSerializer.reasonCache + line];
				}

				if (sum != ProcessSerializer.valuesPosition)
				{
					// For example, a column summing to 16000 is scaled by 1.024 and rounded, and
					// any remaining error is moved by one unit per pass at a tap near the middle.
					double factor = 16384.0 / (double)sum;
					sum = 0;

					for (uint j = 0; j < tapCount; j++)
					{
						sum += weights[j * ProcessSerializer.reasonCache + line] = (short)(weights[j * ProcessSerializer.reasonCache + line] * factor + 0.5);
					}

					sum -= valuesPosition;

					int sign = sum > 0 ? -1 : 1;

					int dist = (tapCount > 0 && sum != 0) ? 1 : 0;

					for (uint j = 0; j < dist; j++)
					{
						toggle ^= 1;

						uint index = (toggle != 0) ? (uint)(tapCount / 2 + j / 2) : (uint)(tapCount / 2 - j / 2);

						if (weights[index * reasonCache + line] < valuesPosition)
						{
							weights[index * reasonCache + line] += (short)sign;
							sum += sign;
						}
					}

					continue;
				}

				line++;
			}

			// Copies each entry below center = tapCount * 128 onto its mirror above, making the
			// table symmetric.
			uint center = tapCount << (fontMap - 1);

			for (uint line = 0; line < center; line++)
			{
				weights[center + line] = weights[center - line];
			}

			uint position = (tapCount << fontMap) - 1;

			// Entry 0 has no mirror inside the table, so it takes the last entry's value.
			weights[0] = weights[position];
		}

		internal void RegisterQueue(double support)
		{
			radius = support;
			// A support of 1.5 gives tapCount 4, tapOffset -1 and a 4 * 256 = 1024-short table;
			// the array is reallocated only when it must grow.
			tapCount = 2 * (uint)Math.Ceiling(support);
			tapOffset = -((int)(tapCount / 2) - 1);

			uint size = tapCount << fontMap;

			if (size > weights.Length)
			{
				weights = new short[size];
			}
		}

		internal void CheckMenu(SolutionScope filter, bool normalize = true)
		{
			double
				support = filter.ExitAssembly;

			RegisterQueue(support);

			uint
				position,
				center = tapCount << (fontMap - 1);

			// Samples the filter at position / 256 units from the center and writes both sides, so
			// the weight at -d equals the weight at d.
			for (position = 0; position < center; position++)
			{
				double
					distance = position / (double)reasonCache,
					weight = filter.CleanVector(distance);
				weights[center + position] = weights[center - position] = (short)(weight * valuesPosition);
			}

			uint command = (tapCount << fontMap) - 1;

			weights[0] = weights[command];

			// Without normalizing, the columns keep the raw sampled weights, which need not sum to
			// 16384.
			if (normalize)
			{
				ShowEmulator();
			}
		}
	}
}
