/*
 * Builds the fixed-point filter weight table that DriveHelper reads through PublishView (tap
 * count) and ExtractProcess (weights). JoinTextFile sizes the table from a filter's support as
 * tapCount = 2 × ceil(support) taps of 256 phases each. UnregisterStub then samples the filter's
 * CloneDialog across half the table, mirrors it around the centre and scales it so 1.0 = 16384.
 * When asked to, NavigateStore then adjusts each phase so its tap weights sum to exactly 16384.
 * BookmarkConverter (a linear falloff over half-width 1) and NodeOptions (a cubic B-spline over
 * half-width 2) are the two filters defined here.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
	#region XmlFileSite class definition

	internal class XmlFileSite
	{
		internal const int lineMap = 14; // interpolation fixed pt. shift
		/// <summary>
		/// Weights use 14 fractional bits; the 8-bit constants below give 256 phases per source
		/// pixel.
		/// </summary>
		internal const int nextSession = 1 << lineMap; // fixed point one = 0x4000 = 16384
		internal const int nextAddress = (1 << lineMap) - 1;
		internal const int rootOutput = 8; // 8 bits/color
		internal const int querySet = 1 << rootOutput;
		internal const int propStoreSet = (1 << rootOutput) - 1;

		#region Member fields definitions

		private double filterSupport;
		private uint tapCount;

		private int firstTap;

		private short[] weights;

		#endregion Member fields definitions

		#region Constructor and Finalize definitions

		internal XmlFileSite()
        {
			weights = new short[querySet]; 
        }

		#region Properties definition

		internal uint PublishView
        {
			get { return tapCount; }
        }

		internal short[] ExtractProcess
        {
			get { return weights; }
        }

		#endregion Properties definition

		#endregion Constructor and Finalize definitions

		/// <summary>
		/// For each phase it sums the taps at querySet × tap + phase. When the sum is not 16384, it
		/// rescales them by 16384 / sum with rounding, then moves the centre tap by one toward the
		/// target and repeats until the sum is exact.
		/// </summary>
		internal void NavigateStore()
		{
			uint ii;
			int signal = 1;
			uint contrib, gap;

			for (ii = 0; ii < querySet; ii++)
			{
				while (true)
				{
					int skipped = 0;
					// Tap jj of phase ii is stored at querySet × jj + ii.
					for (uint jj = 0; jj < tapCount; ++jj)
						skipped += weights[querySet * jj + ii];
					if (skipped == nextSession)
						break;

					double skip = (double)nextSession / (double)skipped;
					skipped = 0;
					for (uint jj = 0; jj < tapCount; ++jj)
						skipped += weights[querySet * jj + ii] =
							(short)(((double)weights[querySet * jj + ii]) * skip + 0.5);
					skipped -= nextSession;
					int step = skipped > 0 ? -1 : 1;
					// At most one unit is corrected per pass; the while loop repeats until the
					// residual is zero.
					int opmax = (tapCount > 0 && (skipped != 0)) ? 1 : 0;
					for (uint jj = 0; jj < opmax; ++jj)
					{
						signal ^= 1;

						uint mc = signal > 0 ? tapCount / 2 + jj / 2 : tapCount / 2 - (jj / 2); // move towards center
						if (weights[querySet * mc + ii] < nextSession)
						{
							weights[querySet * mc + ii] += (short)step;
							skipped += step;
						}
					}
				}
			}
			// tapCount × 128 is half of the table length, since querySet is 256; the upper half is
			// copied as a mirror of the lower half.
			contrib = tapCount * 128;
			for (ii = 0; ii < contrib; ++ii)
				weights[contrib + ii] =
				weights[contrib - ii];
			gap = tapCount * querySet - 1;
			weights[0] = weights[(int)gap];
		}

		/// <summary>
		/// For support 2 this gives 4 taps, a table of 1024 entries and firstTap −1; the array only
		/// grows and never shrinks.
		/// </summary>
		internal void JoinTextFile(double support)
		{
			filterSupport = support;
			tapCount = ((uint)(Math.Ceiling(support))) * 2;
			firstTap = -((int)(tapCount / 2) - 1);

			uint ii = tapCount * querySet;
			if (ii > weights.Length)
				weights = new short[ii];
		}

		/// <summary>
		/// With BookmarkConverter (support 1): 2 taps, a 512-entry table and centre 256. At ii =
		/// 64, t = 0.25 and the value 0.75 becomes 12288, stored at 320 and at 192.
		/// </summary>
		internal void UnregisterStub(OptionsInfo filter, bool normalize = true)
		{
			double parsed;

			parsed = filter.SplitCommand;
			JoinTextFile(parsed);

			uint center;
			uint ii;
			for (center = tapCount * 128, ii = 0; ii < center; ii++)
			{
				// Each table step is 1/256 of a source pixel away from the centre.
				double t = (double)ii / querySet;
				double fvalue = filter.CloneDialog(t);

				weights[center + ii] =
				weights[center - ii] = (short)(fvalue * nextSession);
			}
			uint gap = tapCount * querySet - 1;
			weights[0] = weights[(int)gap];

			if (normalize)
				NavigateStore();
		}
	}

	#endregion XmlFileSite class definition
	#region BookmarkConverter class definition

	internal class BookmarkConverter : OptionsInfo
	{
		#region Constructor and Finalize definitions

		internal BookmarkConverter()
        {
			lineMap = 1.0; // fixed filter half width
        }

		#endregion Constructor and Finalize definitions

		internal override double CloneDialog(double x)
        {
			return (1.0 - x);
        }
    }

	#endregion BookmarkConverter class definition
	#region NodeOptions class definition

	internal class NodeOptions : OptionsInfo
	{
		#region Constructor and Finalize definitions

		internal NodeOptions()
        {
			lineMap = 2; // bicubic fixed 2 pt filter width
		}

		#endregion Constructor and Finalize definitions

		/// <summary>
		/// Sum of shifted truncated cubes for the cubic B-spline: x = 0 gives (8 − 4) / 6 ≈ 0.667,
		/// and x = 1 gives (27 − 32 + 6) / 6 = 1/6.
		/// </summary>
		internal override double CloneDialog(double x)
        {
			return (1.0 / 6.0) * (Cube(x + 2) - 4.0 * Cube(x + 1) + 6.0 *
				Cube(x) - 4.0 * Cube(x - 1));
		}

		/// <summary>
		/// Negative arguments give 0, which keeps each cube term zero outside its own interval.
		/// </summary>
		private double Cube(double x)
		{
			if (x > 0.0)
				return x * x * x;
			return 0.0;
		}
	}

	#endregion NodeOptions class definition
}
