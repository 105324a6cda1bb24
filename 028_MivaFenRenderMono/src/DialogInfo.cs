/*
 * Builds a table of short filter weights scaled so 16384 means one, laid out as blocks of 256
 * phases per tap, so an entry's index is tap*256+phase. ExitTemplate sizes the table through
 * RegisterWindow from the template's TestPartition. It samples CloneLine at 1/256 steps outward
 * from the middle and mirrors each sample. It can then call ExitOptions so the taps of each phase
 * add up to exactly 16384.
 */
using System;

namespace MivaFen.Render.Mono
{
	internal class DialogInfo
	{
		short[] rootQuery;
		uint lastReason;

		internal DialogInfo()
		{
			rootQuery = new short[rootSession];
		}

		internal uint DetachActivity { get { return lastReason; } }
		internal short[] DeployPane { get { return rootQuery; } }

		internal void ExitOptions()
		{
			int cumul, i, anchor, steps;
			uint x, rx;

			int d, rail;

			i = 1;

			for (x = 0; x < 256; x++)
			{
				while (true)
				{
					for (cumul = 0, rx = 0; rx < lastReason; rx++)
						cumul += rootQuery[rx * 256 + x];

					if (cumul == handlerEnabled)
						break;

					// The taps of phase x are rescaled toward a sum of 16384. Rounding can leave
					// the sum a few units off, so the step below moves the tap at index
					// lastReason/2 by one unit per pass until the sum matches.
					double f = (double)handlerEnabled / (double)cumul;

					for (cumul = 0, rx = 0; rx < lastReason; rx++)
						cumul += rootQuery[rx * 256 + x] = (short)Math.Floor(rootQuery[rx * 256 + x] * f + 0.5);

					cumul -= handlerEnabled;
					d = cumul > 0 ? -1 : 1;

					steps = (lastReason == 0 || cumul == 0) ? 0 : 1;

					for (rx = 0; rx < steps; rx++)
					{
						i ^= 1;
						rail = i != 0 ? (int)lastReason / 2 + (int)rx / 2 : (int)lastReason / 2 - (int)rx / 2;

						if (rootQuery[rail * 256 + x] < handlerEnabled)
						{
							rootQuery[rail * 256 + x] += (short)d;

							cumul += d;
						}
					}
				}
			}

			// The table is mirrored again around its middle index after the per-phase correction,
			// with the lower half copied over the upper half.
			cumul = ((int)lastReason << 7);
			for (x = 0; x < cumul; x++)
			{
				rootQuery[cumul + x] = rootQuery[cumul - x];
			}

			anchor = ((int)lastReason << 8) - 1;

			rootQuery[0] = rootQuery[anchor];
		}

		internal void RegisterWindow(double propStoreAvailable)
		{
			this.timerInitialized = propStoreAvailable;
			// Example: a width of 1.5 rounds up to 2, giving 4 taps and a 1024-entry table. The
			// buffer only grows and is never reallocated smaller.
			lastReason = ((uint)Math.Ceiling(propStoreAvailable)) * 2;
			addressInstance = -((int)(lastReason / 2) - 1);

			var qlen = lastReason << 8;
			if (qlen > rootQuery.Length)
				rootQuery = new short[qlen];
		}


		internal void ExitTemplate(TemplateTree propStoreAvailable, bool handlerEnabled = true)
		{
			double line = propStoreAvailable.TestPartition;

			this.RegisterWindow(line);

			int i, logDisposed, diffusion;

			logDisposed = ((int)lastReason << 7);
			for (i = 0; i < logDisposed; i++)
			{
				var l =  (double)i / 256.0;
				double p = propStoreAvailable.CloneLine(l);

				rootQuery[logDisposed + i] = rootQuery[logDisposed - i] = (short)(p * DialogInfo.handlerEnabled);
			}

			diffusion = ((int)lastReason << 8) - 1;
			// The loop stops short of index 0 (the middle minus the middle), so index 0 takes the
			// last entry's value.
			rootQuery[0] = rootQuery[diffusion];

			if (handlerEnabled)
				this.ExitOptions();
		}

		internal const int propStoreAvailable = 14;   /* fixed point shift */
		internal const int handlerEnabled = 16384;   /* fixed point one */
		internal const int logDisposed = 16383;
		internal const int colorHandle = 8;
		internal const int rootSession = 256;
		internal const int handlerCache = 255;

		double timerInitialized;

		int addressInstance;
	}
}
