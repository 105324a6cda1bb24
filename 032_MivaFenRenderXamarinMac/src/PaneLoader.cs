/*
 * Blends with hard light, choosing per channel between two branches. When twice the scaled source
 * channel is below the scaled source alpha, it uses the multiply branch 2*ma*sa. Otherwise it uses
 * the screen branch ta - 2*(am-sa)*(ca-ma), with ta = ca*am. Both branches add the uncovered parts
 * ma*qa1 + sa*qa2 before the shift by 8. The OrderNetwork overrides handle RGBA data as packed
 * ints or four-byte pixels. IncreaseDevice writes three-byte pixels and ClearVector one-byte
 * pixels; both treat the destination as opaque and store no alpha.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Hard light blend. As in the difference and exclusion blenders, coverage scales the colour
	/// channels as well as the source alpha.
	/// </summary>
	class PaneLoader : DriveResolver
	{
		/// <summary>
		/// Packed-int variant with a source per pixel: alpha sits in bits 24-31 of both source and
		/// destination, and pixel i uses offset +i in all three arrays.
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

						if (pathSet[namesInstance+i] < 255)
						{
							// The channels take the coverage with the alpha, so the later 2*s < sa
							// test compares values scaled alike.
							ca = (byte)((ca * pathSet[namesInstance+i] + 255) >> 8);
							ma = (byte)((ma * pathSet[namesInstance+i] + 255) >> 8);
							da1 = (byte)((da1 * pathSet[namesInstance+i] + 255) >> 8);
							ba = (byte)((ba * pathSet[namesInstance+i] + 255) >> 8);
						}

						// Coverage is at least 1 here, so ca is zero only for a fully transparent
						// source, which leaves the pixel unchanged.
						if (ca != 0)
						{
							am = (byte)(((uint)activeOptions[parentFilter+i] >> 24) & 0xff);
							sa = (byte)(((uint)activeOptions[parentFilter+i] >> 16) & 0xff);
							da = (byte)(((uint)activeOptions[parentFilter+i] >> 8) & 0xff);
							aa = (byte)(((uint)activeOptions[parentFilter+i]) & 0xff);

							var qa1 = (byte)(255 - am);
							var qa2 = (byte)(255 - ca);
							// ta, the product of both alphas, is the value the screen branch
							// starts from.
							var ta = ca * am;
							// Multiply example with both alphas 255: ma=50, sa=100 gives 100 <
							// 255, then 2*50*100 = 10000 and >> 8 gives 39. Screen example:
							// ma=200, sa=100 gives 65025 - 2*155*55 + 255 = 48230, and >> 8 gives
							// 188.
							sa = (byte)(((2 * ma < ca) ? 2 * ma * sa + ma * qa1 + sa * qa2 : ta - 2 * (am - sa) * (ca - ma) + ma * qa1 + sa * qa2 + 255) >> 8);
							da = (byte)(((2 * da1 < ca) ? 2 * da1 * da + da1 * qa1 + da * qa2 : ta - 2 * (am - da) * (ca - da1) + da1 * qa1 + da * qa2 + 255) >> 8);
							aa = (byte)(((2 * ba < ca) ? 2 * ba * aa + ba * qa1 + aa * qa2 : ta - 2 * (am - aa) * (ca - ba) + ba * qa1 + aa * qa2 + 255) >> 8);
							// Alpha is the source-over union ca + am - ca*am/255, independent of
							// which branch each channel took.
							am = (byte)(ca + am - ((ca * am + 255) >> 8));
							activeOptions[parentFilter+i] = ((am << 24) + (sa << 16) + (da << 8) + aa);
						}
					}
				}
			}
		}

		/// <summary>
		/// One packed colour for the whole span; only the coverage at versionPosition[pathSet+i]
		/// changes from pixel to pixel.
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

						if (versionPosition[pathSet+i] < 255)
						{
							// Example: ma=200 and ca=255 at coverage 128 become 100 and 128. Since
							// 2*100 is not below 128, the screen branch is taken, as it would be
							// at full coverage.
							ca = (byte)((ca * versionPosition[pathSet+i] + 255) >> 8);
							ma = (byte)((ma * versionPosition[pathSet+i] + 255) >> 8);
							da1 = (byte)((da1 * versionPosition[pathSet+i] + 255) >> 8);
							ba = (byte)((ba * versionPosition[pathSet+i] + 255) >> 8);
						}

						if (ca != 0)
						{
							am = (byte)(((uint)activeOptions[parentFilter+i] >> 24) & 0xff);
							sa = (byte)(((uint)activeOptions[parentFilter+i] >> 16) & 0xff);
							da = (byte)(((uint)activeOptions[parentFilter+i] >> 8) & 0xff);
							aa = (byte)(((uint)activeOptions[parentFilter+i]) & 0xff);

							var qa1 = (byte)(255 - am);
							var qa2 = (byte)(255 - ca);
							var ta = ca * am;
							sa = (byte)(((2 * ma < ca) ? 2 * ma * sa + ma * qa1 + sa * qa2 : ta - 2 * (am - sa) * (ca - ma) + ma * qa1 + sa * qa2 + 255) >> 8);
							da = (byte)(((2 * da1 < ca) ? 2 * da1 * da + da1 * qa1 + da * qa2 : ta - 2 * (am - da) * (ca - da1) + da1 * qa1 + da * qa2 + 255) >> 8);
							aa = (byte)(((2 * ba < ca) ? 2 * ba * aa + ba * qa1 + aa * qa2 : ta - 2 * (am - aa) * (ca - ba) + ba * qa1 + aa * qa2 + 255) >> 8);
							am = (byte)(ca + am - ((ca * am + 255) >> 8));
							activeOptions[parentFilter+i] = ((am << 24) + (sa << 16) + (da << 8) + aa);
						}
					}
				}
			}
		}

		/// <summary>
		/// Four bytes per pixel in both buffers, with alpha at offset 3. Source and destination
		/// step 4*i from their offsets, and coverage steps one byte.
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

						if (pathSet[namesInstance+i] < 255)
						{
							ca = (byte)((ca * pathSet[namesInstance+i] + 255) >> 8);
							ma = (byte)((ma * pathSet[namesInstance+i] + 255) >> 8);
							da1 = (byte)((da1 * pathSet[namesInstance+i] + 255) >> 8);
							ba = (byte)((ba * pathSet[namesInstance+i] + 255) >> 8);
						}

						if (ca != 0)
						{
							sa = activeOptions[parentFilter + 4 * i];
							da = activeOptions[parentFilter + 4 * i + 1];
							aa = activeOptions[parentFilter + 4 * i + 2];
							am = activeOptions[parentFilter + 4 * i + 3];

							var qa1 = (byte)(255 - am);
							var qa2 = (byte)(255 - ca);
							var ta = ca * am;
							sa = (byte)(((2 * ma < ca) ? 2 * ma * sa + ma * qa1 + sa * qa2 : ta - 2 * (am - sa) * (ca - ma) + ma * qa1 + sa * qa2 + 255) >> 8);
							da = (byte)(((2 * da1 < ca) ? 2 * da1 * da + da1 * qa1 + da * qa2 : ta - 2 * (am - da) * (ca - da1) + da1 * qa1 + da * qa2 + 255) >> 8);
							aa = (byte)(((2 * ba < ca) ? 2 * ba * aa + ba * qa1 + aa * qa2 : ta - 2 * (am - aa) * (ca - ba) + ba * qa1 + aa * qa2 + 255) >> 8);
							am = (byte)(ca + am - ((ca * am + 255) >> 8));
							// Each byte goes back to the offset it was read from, with alpha last
							// at offset 3.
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
		/// Packed colour into four-byte pixels: bits 16-23, 8-15 and 0-7 map to offsets 0, 1 and 2,
		/// and alpha to offset 3.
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

						if (versionPosition[pathSet+i] < 255)
						{
							ca = (byte)((ca * versionPosition[pathSet+i] + 255) >> 8);
							ma = (byte)((ma * versionPosition[pathSet+i] + 255) >> 8);
							da1 = (byte)((da1 * versionPosition[pathSet+i] + 255) >> 8);
							ba = (byte)((ba * versionPosition[pathSet+i] + 255) >> 8);
						}

						if (ca != 0)
						{
							sa = activeOptions[parentFilter + 4 * i];
							da = activeOptions[parentFilter + 4 * i + 1];
							aa = activeOptions[parentFilter + 4 * i + 2];
							am = activeOptions[parentFilter + 4 * i + 3];

							var qa1 = (byte)(255 - am);
							var qa2 = (byte)(255 - ca);
							var ta = ca * am;
							sa = (byte)(((2 * ma < ca) ? 2 * ma * sa + ma * qa1 + sa * qa2 : ta - 2 * (am - sa) * (ca - ma) + ma * qa1 + sa * qa2 + 255) >> 8);
							da = (byte)(((2 * da1 < ca) ? 2 * da1 * da + da1 * qa1 + da * qa2 : ta - 2 * (am - da) * (ca - da1) + da1 * qa1 + da * qa2 + 255) >> 8);
							aa = (byte)(((2 * ba < ca) ? 2 * ba * aa + ba * qa1 + aa * qa2 : ta - 2 * (am - aa) * (ca - ba) + ba * qa1 + aa * qa2 + 255) >> 8);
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
		/// Blends a four-byte source with alpha at offset 3 into a three-byte destination with no
		/// alpha byte. The destination steps 3*i and the source 4*i.
		/// </summary>
		internal override void IncreaseDevice(byte[] activeOptions, int parentFilter, int messageCount, byte[] cancelID, int versionPosition, byte[] pathSet, int namesInstance)
		{
			{
				// In this method sa is the destination alpha, fixed at 255, so qa1 is 0 and every
				// ma*qa1 term vanishes. The three destination channels are held in am, da and aa
				// instead.
				byte sa = 255;
				byte am, da, aa, ca, ma, da1, ba;
				for (int i = 0; i < messageCount; i++)
				{
					if (pathSet[namesInstance+i] != 0)	/* coverage != 0 */
					{
						ma = cancelID[versionPosition + 4 * i];
						da1 = cancelID[versionPosition + 4 * i + 1];
						ba = cancelID[versionPosition + 4 * i + 2];
						ca = cancelID[versionPosition + 4 * i + 3];

						if (pathSet[namesInstance+i] < 255)
						{
							ca = (byte)((ca * pathSet[namesInstance+i] + 255) >> 8);
							ma = (byte)((ma * pathSet[namesInstance+i] + 255) >> 8);
							da1 = (byte)((da1 * pathSet[namesInstance+i] + 255) >> 8);
							ba = (byte)((ba * pathSet[namesInstance+i] + 255) >> 8);
						}

						if (ca != 0)
						{
							am = activeOptions[parentFilter + 3 * i];
							da = activeOptions[parentFilter + 3 * i + 1];
							aa = activeOptions[parentFilter + 3 * i + 2];

							var qa1 = (byte)(255 - sa);
							var qa2 = (byte)(255 - ca);
							var ta = ca * sa;
							// Example with ca=255, ma=128 and destination 64: 256 is not below
							// 255, so the screen branch runs. It computes 65025 - 2*191*127 + 255
							// = 16766, and >> 8 gives 65.
							am = (byte)(((2 * ma < ca) ? 2 * ma * am + ma * qa1 + am * qa2 : ta - 2 * (sa - am) * (ca - ma) + ma * qa1 + am * qa2 + 255) >> 8);
							da = (byte)(((2 * da1 < ca) ? 2 * da1 * da + da1 * qa1 + da * qa2 : ta - 2 * (sa - da) * (ca - da1) + da1 * qa1 + da * qa2 + 255) >> 8);
							aa = (byte)(((2 * ba < ca) ? 2 * ba * aa + ba * qa1 + aa * qa2 : ta - 2 * (sa - aa) * (ca - ba) + ba * qa1 + aa * qa2 + 255) >> 8);
							activeOptions[parentFilter + 3 * i] = am;
							activeOptions[parentFilter + 3 * i + 1] = da;
							activeOptions[parentFilter + 3 * i + 2] = aa;
						}
					}
				}
			}
		}

		/// <summary>
		/// Packed-int source into three-byte pixels: bits 16-23, 8-15 and 0-7 blend into offsets 0,
		/// 1 and 2, and the source alpha only weights the blend.
		/// </summary>
		internal override void IncreaseDevice(byte[] activeOptions, int parentFilter, int messageCount, int cancelID, byte[] versionPosition, int pathSet)
		{
			{
				byte sa = 255;
				byte am, da, aa, ca, ma, da1, ba;
				for (int i = 0; i < messageCount; i++)
				{
					if (versionPosition[pathSet+i] != 0)	/* coverage != 0 */
					{
						ca = (byte)(((cancelID >> 24)) & 0xff);
						ma = (byte)(((cancelID >> 16)) & 0xff);
						da1 = (byte)(((cancelID >> 8)) & 0xff);
						ba = (byte)(((cancelID)) & 0xff);

						if (versionPosition[pathSet+i] < 255)
						{
							ca = (byte)((ca * versionPosition[pathSet+i] + 255) >> 8);
							ma = (byte)((ma * versionPosition[pathSet+i] + 255) >> 8);
							da1 = (byte)((da1 * versionPosition[pathSet+i] + 255) >> 8);
							ba = (byte)((ba * versionPosition[pathSet+i] + 255) >> 8);
						}

						if (ca != 0)
						{
							am = activeOptions[parentFilter + 3 * i];
							da = activeOptions[parentFilter + 3 * i + 1];
							aa = activeOptions[parentFilter + 3 * i + 2];

							var qa1 = (byte)(255 - sa);
							var qa2 = (byte)(255 - ca);
							var ta = ca * sa;
							am = (byte)(((2 * ma < ca) ? 2 * ma * am + ma * qa1 + am * qa2 : ta - 2 * (sa - am) * (ca - ma) + ma * qa1 + am * qa2 + 255) >> 8);
							da = (byte)(((2 * da1 < ca) ? 2 * da1 * da + da1 * qa1 + da * qa2 : ta - 2 * (sa - da) * (ca - da1) + da1 * qa1 + da * qa2 + 255) >> 8);
							aa = (byte)(((2 * ba < ca) ? 2 * ba * aa + ba * qa1 + aa * qa2 : ta - 2 * (sa - aa) * (ca - ba) + ba * qa1 + aa * qa2 + 255) >> 8);
							activeOptions[parentFilter + 3 * i] = am;
							activeOptions[parentFilter + 3 * i + 1] = da;
							activeOptions[parentFilter + 3 * i + 2] = aa;
						}
					}
				}
			}
		}

		/// <summary>
		/// One-byte destination pixels blended from a two-byte source, where offset 0 is the value
		/// ca and offset 1 its alpha da. The destination again counts as opaque through sa = 255.
		/// </summary>
		internal override void ClearVector(byte[] activeOptions, int parentFilter, int messageCount, byte[] cancelID, int versionPosition, byte[] pathSet, int namesInstance)
		{
			{
				byte sa = 255;
				byte ma, da, ca;
				for (int i = 0; i < messageCount; i++)
				{
					if (pathSet[namesInstance+i] != 0)	/* coverage != 0 */
					{
						ca = cancelID[versionPosition + 2 * i];
						da = cancelID[versionPosition + 2 * i + 1];

						if (pathSet[namesInstance+i] < 255)
						{
							da = (byte)((da * pathSet[namesInstance+i] + 255) >> 8);
							ca = (byte)((ca * pathSet[namesInstance+i] + 255) >> 8);
						}

						// Here da is the source alpha, so after coverage scaling it is zero only
						// if the stored alpha was zero, and then the pixel is skipped.
						if (da != 0)
						{
							ma = activeOptions[parentFilter + i];

							var qa1 = (byte)(255 - sa);
							var qa2 = (byte)(255 - da);
							var ta = da * sa;
							// Same hard light, with ca as source value, da as source alpha and ma
							// as destination value. Example: ca=0 with da=255 takes the multiply
							// branch, giving 0 whatever the destination.
							ma = (byte)(((2 * ca < da) ? 2 * ca * ma + ca * qa1 + ma * qa2 : ta - 2 * (sa - ma) * (da - ca) + ca * qa1 + ma * qa2 + 255) >> 8);
							activeOptions[parentFilter + i] = ma;
						}
					}
				}
			}
		}

		/// <summary>
		/// Packed-int source: only bits 8-15 (alpha, into da) and bits 0-7 (value, into ca) are
		/// read, and the upper 16 bits are ignored.
		/// </summary>
		internal override void ClearVector(byte[] activeOptions, int parentFilter, int messageCount, int cancelID, byte[] versionPosition, int pathSet)
		{
			{
				byte sa = 255;
				byte ma, da, ca;
				for (int i = 0; i < messageCount; i++)
				{
					if (versionPosition[pathSet+i] != 0)	/* coverage != 0 */
					{
						da = (byte)(((cancelID >> 8)) & 0xff);
						ca = (byte)(((cancelID)) & 0xff);

						if (versionPosition[pathSet+i] < 255)
						{
							da = (byte)((da * versionPosition[pathSet+i] + 255) >> 8);
							ca = (byte)((ca * versionPosition[pathSet+i] + 255) >> 8);
						}

						if (da != 0)
						{
							ma = activeOptions[parentFilter + i];

							var qa1 = (byte)(255 - sa);
							var qa2 = (byte)(255 - da);
							var ta = da * sa;
							// Example at coverage 128: a source with value 255 and alpha 255
							// scales to ca = da = 128. With destination 100, 256 is not below 128,
							// so the screen branch gives 32640 - 0 + 0 + 100*127 + 255 = 45595,
							// and >> 8 gives 178.
							ma = (byte)(((2 * ca < da) ? 2 * ca * ma + ca * qa1 + ma * qa2 : ta - 2 * (sa - ma) * (da - ca) + ca * qa1 + ma * qa2 + 255) >> 8);
							activeOptions[parentFilter + i] = ma;
						}
					}
				}
			}
		}
	}
}
