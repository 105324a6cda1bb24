/*
 * Composites a source colour onto a span of destination pixels with the exclusion blend. Each
 * channel becomes about ma + sa - 2*ma*sa/255, alpha becomes ca + am - ca*am/255, and the result
 * overwrites the destination. A pixel with zero coverage or zero scaled source alpha is left
 * untouched. The four overrides differ only in layout: packed ints with alpha in bits 24-31 or
 * four bytes per pixel with alpha last, and either a source per pixel or one packed colour for the
 * whole span.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	class AssistantStack : DriveResolver
	{
		/// <summary>
		/// Pixel i reads its source from cancelID[versionPosition+i], its coverage from
		/// pathSet[namesInstance+i] and its destination from activeOptions[parentFilter+i]. All
		/// three step by one together, so each range needs messageCount entries.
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
							// (x*c + 255) >> 8 approximates x*c/255: x=200 at c=128 gives 25855 >>
							// 8 = 100. With c at least 1, a non-zero x never drops to 0, so ca is
							// zero below only for a fully transparent source.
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

							var qa1 = (byte)(255 - am);
							var qa2 = (byte)(255 - ca);
							// The qa terms cancel the alpha products, leaving (255*ma + 255*sa -
							// 2*ma*sa + 255) >> 8. Because + binds tighter than >>, the 255 is
							// added before the shift. Example with ma=200 and sa=100: 51000 +
							// 25500 - 40000 + 255 = 36755, and >> 8 gives 143.
							sa = (byte)(ma * am + sa * ca - 2 * ma * sa + ma * qa1 + sa * qa2 + 255 >> 8);
							da = (byte)(da1 * am + da * ca - 2 * da1 * da + da1 * qa1 + da * qa2 + 255 >> 8);
							aa = (byte)(ba * am + aa * ca - 2 * ba * aa + ba * qa1 + aa * qa2 + 255 >> 8);
							// Source-over alpha with the same rounding: ca = am = 128 gives 128 +
							// 128 - ((16384 + 255) >> 8) = 192.
							am = (byte)(ca + am - ((ca * am + 255) >> 8));
							// The pixel is repacked alpha-first, as it was read. An alpha of 128
							// or more shifted by 24 lands in the sign bit, so the stored int is
							// negative.
							activeOptions[parentFilter+i] = ((am << 24) + (sa << 16) + (da << 8) + aa);
						}
					}
				}
			}
		}

		/// <summary>
		/// One packed colour cancelID blends into every pixel, and only the coverage from
		/// versionPosition[pathSet+i] varies. The colour is therefore unpacked afresh for each
		/// pixel before scaling.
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

							var qa1 = (byte)(255 - am);
							var qa2 = (byte)(255 - ca);
							sa = (byte)(ma * am + sa * ca - 2 * ma * sa + ma * qa1 + sa * qa2 + 255 >> 8);
							da = (byte)(da1 * am + da * ca - 2 * da1 * da + da1 * qa1 + da * qa2 + 255 >> 8);
							aa = (byte)(ba * am + aa * ca - 2 * ba * aa + ba * qa1 + aa * qa2 + 255 >> 8);
							am = (byte)(ca + am - ((ca * am + 255) >> 8));
							activeOptions[parentFilter+i] = ((am << 24) + (sa << 16) + (da << 8) + aa);
						}
					}
				}
			}
		}

		/// <summary>
		/// Byte layout: each pixel is four bytes, with channels at offsets 0-2 and alpha at offset
		/// 3. This holds for both the source from versionPosition and the destination from
		/// parentFilter, while coverage still advances one byte per pixel.
		/// </summary>
		internal override void OrderNetwork(byte[] activeOptions, int parentFilter, int messageCount, byte[] cancelID, int versionPosition, byte[] pathSet, int namesInstance)
		{
			{
				byte am, sa, da, aa, ca, ma, da1, ba;
				for (int i = 0; i < messageCount; i++)
				{
					if (pathSet[namesInstance+i] != 0)	/* coverage != 0 */
					{
						// Offsets 0, 1 and 2 fill ma, da1 and ba, the roles bits 16-23, 8-15 and
						// 0-7 have in the int layout, so the blend lines stay the same.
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

							var qa1 = (byte)(255 - am);
							var qa2 = (byte)(255 - ca);
							sa = (byte)(ma * am + sa * ca - 2 * ma * sa + ma * qa1 + sa * qa2 + 255 >> 8);
							da = (byte)(da1 * am + da * ca - 2 * da1 * da + da1 * qa1 + da * qa2 + 255 >> 8);
							aa = (byte)(ba * am + aa * ca - 2 * ba * aa + ba * qa1 + aa * qa2 + 255 >> 8);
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

							var qa1 = (byte)(255 - am);
							var qa2 = (byte)(255 - ca);
							// With a transparent destination (am = sa = 0), this reduces to
							// (255*ma + 255) >> 8, which equals ma for every byte value, so the
							// scaled source is copied as is.
							sa = (byte)(ma * am + sa * ca - 2 * ma * sa + ma * qa1 + sa * qa2 + 255 >> 8);
							da = (byte)(da1 * am + da * ca - 2 * da1 * da + da1 * qa1 + da * qa2 + 255 >> 8);
							aa = (byte)(ba * am + aa * ca - 2 * ba * aa + ba * qa1 + aa * qa2 + 255 >> 8);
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
