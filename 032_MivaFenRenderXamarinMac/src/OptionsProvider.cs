/*
 * Composites a source colour onto destination pixels with the difference blend. Each channel
 * becomes ma + sa - ((2*min(ma*am, sa*ca) + 255) >> 8), alpha becomes ca + am - ca*am/255, and the
 * result overwrites the destination. Coverage scales the source first, and pixels with zero
 * coverage or zero scaled alpha are skipped. The overrides cover packed ints with alpha in the top
 * byte and four-byte pixels with alpha last, each with either a per-pixel source or a single
 * packed colour.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
	class OptionsProvider : DriveResolver
	{
		/// <summary>
		/// Per-pixel source: pixel i uses cancelID[versionPosition+i], coverage
		/// pathSet[namesInstance+i] and destination activeOptions[parentFilter+i], with all three
		/// stepping together.
		/// </summary>
		internal override void OrderNetwork(int[] activeOptions, int parentFilter, int messageCount, int[] cancelID, int versionPosition, byte[] pathSet, int namesInstance)
		{
			{
				byte am, sa, da, aa, ca, ma, da1, ba;
				for (int i = 0; i < messageCount; i++)
				{
					if (pathSet[namesInstance+i] != 0)	/* coverage != 0 */
					{
						ca = (byte)(((cancelID[versionPosition+i] >> 24)) & 0xff);
						ma = (byte)(((cancelID[versionPosition+i] >> 16)) & 0xff);
						da1 = (byte)(((cancelID[versionPosition+i] >> 8)) & 0xff);
						ba = (byte)(((cancelID[versionPosition+i])) & 0xff);

						/* premultiply src by coverage */
						if (pathSet[namesInstance+i] < 255)
						{
							// Full coverage 255 skips this step, so values stay exact. Otherwise
							// each component becomes about x*c/255, and any non-zero component
							// stays at least 1, so ca is zero below only for a transparent source.
							ma = (byte)((ma * pathSet[namesInstance+i] + 255) >> 8);
							da1 = (byte)((da1 * pathSet[namesInstance+i] + 255) >> 8);
							ba = (byte)((ba * pathSet[namesInstance+i] + 255) >> 8);
							ca = (byte)((ca * pathSet[namesInstance+i] + 255) >> 8);
						}

						if (ca != 0)
						{
							am = (byte)(((uint)activeOptions[parentFilter+i] >> 24) & 0xff);
							sa = (byte)(((uint)activeOptions[parentFilter+i] >> 16) & 0xff);
							da = (byte)(((uint)activeOptions[parentFilter+i] >> 8) & 0xff);
							aa = (byte)(((uint)activeOptions[parentFilter+i]) & 0xff);

							// Math.Min takes the smaller of source-times-destination-alpha and
							// destination-times-source-alpha. Example with ma=200, sa=100 and both
							// alphas 255: min(51000, 25500) = 25500, (51000 + 255) >> 8 = 200, and
							// 200 + 100 - 200 = 100, the absolute difference.
							sa = (byte)(ma + sa - ((2 * Math.Min((ma * am), (sa * ca)) + 255) >> 8));
							da = (byte)(da1 + da - ((2 * Math.Min((da1 * am), (da * ca)) + 255) >> 8));
							aa = (byte)(ba + aa - ((2 * Math.Min((ba * am), (aa * ca)) + 255) >> 8));
							// Alpha does not depend on the channel results: it is the source-over
							// union with the same rounding as the coverage scaling.
							am = (byte)(ca + am - ((ca * am + 255) >> 8));
							activeOptions[parentFilter+i] = ((am << 24) + (sa << 16) + (da << 8) + aa);
						}
					}
				}
			}
		}

		/// <summary>
		/// Solid-colour variant: cancelID is one packed colour blended into every pixel, weighted
		/// by that pixel's coverage at versionPosition[pathSet+i].
		/// </summary>
		internal override void OrderNetwork(int[] activeOptions, int parentFilter, int messageCount, int cancelID, byte[] versionPosition, int pathSet)
		{
			{
				byte am, sa, da, aa, ca, ma, da1, ba;
				for (int i = 0; i < messageCount; i++)
				{
					if (versionPosition[pathSet+i] != 0)	/* coverage != 0 */
					{
						ca = (byte)(((cancelID >> 24)) & 0xff);
						ma = (byte)(((cancelID >> 16)) & 0xff);
						da1 = (byte)(((cancelID >> 8)) & 0xff);
						ba = (byte)(((cancelID)) & 0xff);

						/* premultiply src by coverage */
						if (versionPosition[pathSet+i] < 255)
						{
							ma = (byte)((ma * versionPosition[pathSet+i] + 255) >> 8);
							da1 = (byte)((da1 * versionPosition[pathSet+i] + 255) >> 8);
							ba = (byte)((ba * versionPosition[pathSet+i] + 255) >> 8);
							ca = (byte)((ca * versionPosition[pathSet+i] + 255) >> 8);
						}

						if (ca != 0)
						{
							am = (byte)(((uint)activeOptions[parentFilter+i] >> 24) & 0xff);
							sa = (byte)(((uint)activeOptions[parentFilter+i] >> 16) & 0xff);
							da = (byte)(((uint)activeOptions[parentFilter+i] >> 8) & 0xff);
							aa = (byte)(((uint)activeOptions[parentFilter+i]) & 0xff);

							// With a transparent destination (am = sa = 0), both products are 0,
							// so the minimum term is (0 + 255) >> 8 = 0. The channel becomes just
							// the scaled source ma, and alpha becomes ca.
							sa = (byte)(ma + sa - ((2 * Math.Min((ma * am), (sa * ca)) + 255) >> 8));
							da = (byte)(da1 + da - ((2 * Math.Min((da1 * am), (da * ca)) + 255) >> 8));
							aa = (byte)(ba + aa - ((2 * Math.Min((ba * am), (aa * ca)) + 255) >> 8));
							am = (byte)(ca + am - ((ca * am + 255) >> 8));
							activeOptions[parentFilter+i] = ((am << 24) + (sa << 16) + (da << 8) + aa);
						}
					}
				}
			}
		}

		/// <summary>
		/// Byte layout: both buffers hold four bytes per pixel with alpha at offset 3. Destination
		/// reads and writes step 4*i from parentFilter, source reads step 4*i from versionPosition,
		/// and coverage steps one byte.
		/// </summary>
		internal override void OrderNetwork(byte[] activeOptions, int parentFilter, int messageCount, byte[] cancelID, int versionPosition, byte[] pathSet, int namesInstance)
		{
			{
				byte am, sa, da, aa, ca, ma, da1, ba;
				for (int i = 0; i < messageCount; i++)
				{
					if (pathSet[namesInstance+i] != 0)	/* coverage != 0 */
					{
						ma = cancelID[versionPosition + 4 * i];
						da1 = cancelID[versionPosition + 4 * i + 1];
						ba = cancelID[versionPosition + 4 * i + 2];
						ca = cancelID[versionPosition + 4 * i + 3];

						/* premultiply src by coverage */
						if (pathSet[namesInstance+i] < 255)
						{
							ma = (byte)((ma * pathSet[namesInstance+i] + 255) >> 8);
							da1 = (byte)((da1 * pathSet[namesInstance+i] + 255) >> 8);
							ba = (byte)((ba * pathSet[namesInstance+i] + 255) >> 8);
							ca = (byte)((ca * pathSet[namesInstance+i] + 255) >> 8);
						}

						if (ca != 0)
						{
							sa = activeOptions[parentFilter + 4 * i];
							da = activeOptions[parentFilter + 4 * i + 1];
							aa = activeOptions[parentFilter + 4 * i + 2];
							am = activeOptions[parentFilter + 4 * i + 3];

							// A zero source channel makes the minimum 0, so the destination
							// channel passes through unchanged.
							sa = (byte)(ma + sa - ((2 * Math.Min((ma * am), (sa * ca)) + 255) >> 8));
							da = (byte)(da1 + da - ((2 * Math.Min((da1 * am), (da * ca)) + 255) >> 8));
							aa = (byte)(ba + aa - ((2 * Math.Min((ba * am), (aa * ca)) + 255) >> 8));
							am = (byte)(ca + am - ((ca * am + 255) >> 8));
							activeOptions[parentFilter + 4 * i] = sa;
							activeOptions[parentFilter + 4 * i + 1] = da;
							activeOptions[parentFilter + 4 * i + 2] = aa;
							activeOptions[parentFilter + 4 * i + 3] = am;
						}
					}
				}
			}
		}

		/// <summary>
		/// Packed colour into byte pixels: bits 16-23, 8-15 and 0-7 of cancelID blend into
		/// destination offsets 0, 1 and 2, and its alpha into offset 3.
		/// </summary>
		internal override void OrderNetwork(byte[] activeOptions, int parentFilter, int messageCount, int cancelID, byte[] versionPosition, int pathSet)
		{
			{
				byte am, sa, da, aa, ca, ma, da1, ba;
				for (int i = 0; i < messageCount; i++)
				{
					if (versionPosition[pathSet+i] != 0)	/* coverage != 0 */
					{
						ca = (byte)(((cancelID >> 24)) & 0xff);
						ma = (byte)(((cancelID >> 16)) & 0xff);
						da1 = (byte)(((cancelID >> 8)) & 0xff);
						ba = (byte)(((cancelID)) & 0xff);

						/* premultiply src by coverage */
						if (versionPosition[pathSet+i] < 255)
						{
							ma = (byte)((ma * versionPosition[pathSet+i] + 255) >> 8);
							da1 = (byte)((da1 * versionPosition[pathSet+i] + 255) >> 8);
							ba = (byte)((ba * versionPosition[pathSet+i] + 255) >> 8);
							ca = (byte)((ca * versionPosition[pathSet+i] + 255) >> 8);
						}

						if (ca != 0)
						{
							sa = activeOptions[parentFilter + 4 * i];
							da = activeOptions[parentFilter + 4 * i + 1];
							aa = activeOptions[parentFilter + 4 * i + 2];
							am = activeOptions[parentFilter + 4 * i + 3];

							sa = (byte)(ma + sa - ((2 * Math.Min((ma * am), (sa * ca)) + 255) >> 8));
							da = (byte)(da1 + da - ((2 * Math.Min((da1 * am), (da * ca)) + 255) >> 8));
							aa = (byte)(ba + aa - ((2 * Math.Min((ba * am), (aa * ca)) + 255) >> 8));
							am = (byte)(ca + am - ((ca * am + 255) >> 8));
							activeOptions[parentFilter + 4 * i] = sa;
							activeOptions[parentFilter + 4 * i + 1] = da;
							activeOptions[parentFilter + 4 * i + 2] = aa;
							activeOptions[parentFilter + 4 * i + 3] = am;
						}
					}
				}
			}
		}
	}
}
