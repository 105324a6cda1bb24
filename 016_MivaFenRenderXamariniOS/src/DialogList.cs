/*
 * Blends a source into a destination pixel buffer in place with a darken rule. It handles
 * packed-int and four-byte pixels, three-byte pixels with no alpha, and one-byte grey pixels. Each
 * override walks versionSet pixels, and a per-pixel coverage byte first scales the source colour
 * and alpha. Pixels whose coverage or scaled alpha is zero are left untouched; the rest get
 * min(src·dstAlpha, dst·srcAlpha) plus the uncovered part of each side, with every divide by 255
 * approximated as (x + 255) >> 8. The ShowTemplate overloads also combine alphas.
 * RegisterDeployment is not overridden, so it still throws.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Holds no fields; each call reads only its arguments and writes only the destination range.
	/// </summary>
	internal class DialogList : ActionStack
	{
		/// <summary>
		/// Packed-int pixels: each int in activeNames and idCount holds alpha in bits 24–31 and
		/// three colour channels in bits 16–23, 8–15 and 0–7. Each of the three ranges must hold
		/// versionSet entries from its offset. Otherwise an IndexOutOfRangeException stops the loop
		/// part-way, with the earlier pixels already written.
		/// </summary>
		internal override void ShowTemplate(int[] activeNames, int colorHeader, int versionSet, int[] idCount,
			int previousKeywords, byte[] logInitialized, int variablePosition)
		{
			// unchecked keeps the (byte) casts from throwing in a build with overflow checking;
			// values out of range wrap instead.
			unchecked
			{
				byte aAlphaComponent;
				byte bBlueComponent;
				byte cCyanComponent;
				byte dDecimalPoint;
				byte eEventType;
				byte fFragmentIdentity;
				byte gGreenComponent;
				byte hHueValue;
				for (int i = 0; i < versionSet; i++)
				{
					// Zero coverage leaves the destination pixel untouched.
					if (logInitialized[variablePosition + i] != 0)
					{
						eEventType = (byte) (idCount[previousKeywords + i] >> 24 & 255);
						fFragmentIdentity = (byte) (idCount[previousKeywords + i] >> 16 & 255);
						gGreenComponent = (byte) (idCount[previousKeywords + i] >> 8 & 255);
						hHueValue = (byte) (idCount[previousKeywords + i] & 255);
						// Scales each source byte by coverage as (c·m + 255) >> 8. For m = 255
						// this returns c exactly, since c·255 + 255 = 256c + (255 − c), so this
						// branch only saves work. With c = 200 and m = 128 the result is (25600 +
						// 255) >> 8 = 100.
						if (logInitialized[variablePosition + i] < 255)
						{
							fFragmentIdentity = (byte) ((fFragmentIdentity*logInitialized[variablePosition + i] + 255) >> 8);
							gGreenComponent = (byte) ((gGreenComponent*logInitialized[variablePosition + i] + 255) >> 8);
							hHueValue = (byte) ((hHueValue*logInitialized[variablePosition + i] + 255) >> 8);
							eEventType = (byte) ((eEventType*logInitialized[variablePosition + i] + 255) >> 8);
						}
						// A zero scaled alpha leaves the pixel as it is. For premultiplied input
						// the blend would give the same result, since the min and source terms
						// vanish and (d·255 + 255) >> 8 returns d.
						if (eEventType != 0)
						{
							aAlphaComponent = (byte) (activeNames[colorHeader + i] >> 24 & 255);
							bBlueComponent = (byte) (activeNames[colorHeader + i] >> 16 & 255);
							cCyanComponent = (byte) (activeNames[colorHeader + i] >> 8 & 255);
							dDecimalPoint = (byte) (activeNames[colorHeader + i] & 255);
							// 255 minus each alpha is the uncovered share of that side, which lets
							// the other side show through.
							byte jaAlphaComponent = (byte) (255 - aAlphaComponent);
							byte kaAlphaComponent = (byte) (255 - eEventType);
							// Example with both alphas at 255: src 100 and dst 200 give
							// (min(25500, 51000) + 0 + 0 + 255) >> 8 = 100, so the smaller channel
							// wins.
							bBlueComponent =
								(byte)
									((Math.Min(fFragmentIdentity*aAlphaComponent, bBlueComponent*eEventType) +
									  fFragmentIdentity*jaAlphaComponent + bBlueComponent*kaAlphaComponent + 255) >> 8);
							cCyanComponent =
								(byte)
									((Math.Min(gGreenComponent*aAlphaComponent, cCyanComponent*eEventType) +
									  gGreenComponent*jaAlphaComponent + cCyanComponent*kaAlphaComponent + 255) >> 8);
							dDecimalPoint =
								(byte)
									((Math.Min(hHueValue*aAlphaComponent, dDecimalPoint*eEventType) + hHueValue*jaAlphaComponent +
									  dDecimalPoint*kaAlphaComponent + 255) >> 8);
							// Result alpha is srcA + dstA − srcA·dstA/255. For srcA 128 and dstA
							// 128 this gives 256 − ((16384 + 255) >> 8) = 192. The sum stays an
							// int until the cast, so 256 does not wrap first.
							aAlphaComponent = (byte) (eEventType + aAlphaComponent - ((eEventType*aAlphaComponent + 255) >> 8));
							// Repacks in the order the fields were read. The shifted fields don't
							// overlap, so + acts like |. An alpha of 128 or more only makes the
							// int negative.
							activeNames[colorHeader + i] = (aAlphaComponent << 24) + (bBlueComponent << 16) + (cCyanComponent << 8) +
							                                dDecimalPoint;
						}
					}
				}
			}
		}

		/// <summary>
		/// Single-colour form: idCount is one packed colour with the same layout, used for every
		/// pixel, and only the coverage byte previousKeywords[logInitialized + i] varies. The
		/// colour is unpacked again on each pass so that one pixel's coverage scaling does not
		/// carry into the next.
		/// </summary>
		internal override void ShowTemplate(int[] activeNames, int colorHeader, int versionSet, int idCount,
			byte[] previousKeywords, int logInitialized)
		{
			unchecked
			{
				byte aAlphaComponent;
				byte bBlueComponent;
				byte cCyanComponent;
				byte dDecimalPoint;
				byte eEventType;
				byte fFragmentIdentity;
				byte gGreenComponent;
				byte hHueValue;
				for (int i = 0; i < versionSet; i++)
				{
					if (previousKeywords[logInitialized + i] != 0)
					{
						eEventType = (byte) (idCount >> 24 & 255);
						fFragmentIdentity = (byte) (idCount >> 16 & 255);
						gGreenComponent = (byte) (idCount >> 8 & 255);
						hHueValue = (byte) (idCount & 255);
						if (previousKeywords[logInitialized + i] < 255)
						{
							fFragmentIdentity = (byte) ((fFragmentIdentity*previousKeywords[logInitialized + i] + 255) >> 8);
							gGreenComponent = (byte) ((gGreenComponent*previousKeywords[logInitialized + i] + 255) >> 8);
							hHueValue = (byte) ((hHueValue*previousKeywords[logInitialized + i] + 255) >> 8);
							eEventType = (byte) ((eEventType*previousKeywords[logInitialized + i] + 255) >> 8);
						}
						if (eEventType != 0)
						{
							aAlphaComponent = (byte) (activeNames[colorHeader + i] >> 24 & 255);
							bBlueComponent = (byte) (activeNames[colorHeader + i] >> 16 & 255);
							cCyanComponent = (byte) (activeNames[colorHeader + i] >> 8 & 255);
							dDecimalPoint = (byte) (activeNames[colorHeader + i] & 255);
							byte jaAlphaComponent = (byte) (255 - aAlphaComponent);
							byte kaAlphaComponent = (byte) (255 - eEventType);
							bBlueComponent =
								(byte)
									((Math.Min(fFragmentIdentity*aAlphaComponent, bBlueComponent*eEventType) +
									  fFragmentIdentity*jaAlphaComponent + bBlueComponent*kaAlphaComponent + 255) >> 8);
							cCyanComponent =
								(byte)
									((Math.Min(gGreenComponent*aAlphaComponent, cCyanComponent*eEventType) +
									  gGreenComponent*jaAlphaComponent + cCyanComponent*kaAlphaComponent + 255) >> 8);
							dDecimalPoint =
								(byte)
									((Math.Min(hHueValue*aAlphaComponent, dDecimalPoint*eEventType) + hHueValue*jaAlphaComponent +
									  dDecimalPoint*kaAlphaComponent + 255) >> 8);
							aAlphaComponent = (byte) (eEventType + aAlphaComponent - ((eEventType*aAlphaComponent + 255) >> 8));
							activeNames[colorHeader + i] = (aAlphaComponent << 24) + (bBlueComponent << 16) + (cCyanComponent << 8) +
							                                dDecimalPoint;
						}
					}
				}
			}
		}

		/// <summary>
		/// Four-byte pixels: pixel i spans bytes 4i to 4i+3 from each offset, with three colour
		/// bytes followed by alpha. Coverage still steps one byte per pixel, so idCount needs
		/// 4·versionSet bytes from previousKeywords, while logInitialized needs versionSet bytes.
		/// </summary>
		internal override void ShowTemplate(byte[] activeNames, int colorHeader, int versionSet, byte[] idCount,
			int previousKeywords, byte[] logInitialized, int variablePosition)
		{
			unchecked
			{
				byte aAlphaComponent;
				byte bBlueComponent;
				byte cCyanComponent;
				byte dDecimalPoint;
				byte eEventType;
				byte fFragmentIdentity;
				byte gGreenComponent;
				byte hHueValue;
				for (int i = 0; i < versionSet; i++)
				{
					if (logInitialized[variablePosition + i] != 0)
					{
						fFragmentIdentity = idCount[previousKeywords + 4*i];
						gGreenComponent = idCount[previousKeywords + 4*i + 1];
						hHueValue = idCount[previousKeywords + 4*i + 2];
						eEventType = idCount[previousKeywords + 4*i + 3];
						if (logInitialized[variablePosition + i] < 255)
						{
							fFragmentIdentity = (byte) ((fFragmentIdentity*logInitialized[variablePosition + i] + 255) >> 8);
							gGreenComponent = (byte) ((gGreenComponent*logInitialized[variablePosition + i] + 255) >> 8);
							hHueValue = (byte) ((hHueValue*logInitialized[variablePosition + i] + 255) >> 8);
							eEventType = (byte) ((eEventType*logInitialized[variablePosition + i] + 255) >> 8);
						}
						if (eEventType != 0)
						{
							bBlueComponent = activeNames[colorHeader + 4*i];
							cCyanComponent = activeNames[colorHeader + 4*i + 1];
							dDecimalPoint = activeNames[colorHeader + 4*i + 2];
							// Alpha is the fourth byte here, not the top byte as in the packed-int
							// form.
							aAlphaComponent = activeNames[colorHeader + 4*i + 3];
							byte jaAlphaComponent = (byte) (255 - aAlphaComponent);
							byte kaAlphaComponent = (byte) (255 - eEventType);
							bBlueComponent =
								(byte)
									((Math.Min(fFragmentIdentity*aAlphaComponent, bBlueComponent*eEventType) +
									  fFragmentIdentity*jaAlphaComponent + bBlueComponent*kaAlphaComponent + 255) >> 8);
							cCyanComponent =
								(byte)
									((Math.Min(gGreenComponent*aAlphaComponent, cCyanComponent*eEventType) +
									  gGreenComponent*jaAlphaComponent + cCyanComponent*kaAlphaComponent + 255) >> 8);
							dDecimalPoint =
								(byte)
									((Math.Min(hHueValue*aAlphaComponent, dDecimalPoint*eEventType) + hHueValue*jaAlphaComponent +
									  dDecimalPoint*kaAlphaComponent + 255) >> 8);
							aAlphaComponent = (byte) (eEventType + aAlphaComponent - ((eEventType*aAlphaComponent + 255) >> 8));
							activeNames[colorHeader + 4*i] = bBlueComponent;
							activeNames[colorHeader + 4*i + 1] = cCyanComponent;
							activeNames[colorHeader + 4*i + 2] = dDecimalPoint;
							activeNames[colorHeader + 4*i + 3] = aAlphaComponent;
						}
					}
				}
			}
		}

		/// <summary>
		/// Single colour onto four-byte pixels. The int keeps alpha in its top byte, but the buffer
		/// stores it as each pixel's fourth byte, after the three channels.
		/// </summary>
		internal override void ShowTemplate(byte[] activeNames, int colorHeader, int versionSet, int idCount,
			byte[] previousKeywords, int logInitialized)
		{
			unchecked
			{
				byte aAlphaComponent;
				byte bBlueComponent;
				byte cCyanComponent;
				byte dDecimalPoint;
				byte eEventType;
				byte fFragmentIdentity;
				byte gGreenComponent;
				byte hHueValue;
				for (int i = 0; i < versionSet; i++)
				{
					if (previousKeywords[logInitialized + i] != 0)
					{
						eEventType = (byte) (idCount >> 24 & 255);
						fFragmentIdentity = (byte) (idCount >> 16 & 255);
						gGreenComponent = (byte) (idCount >> 8 & 255);
						hHueValue = (byte) (idCount & 255);
						if (previousKeywords[logInitialized + i] < 255)
						{
							fFragmentIdentity = (byte) ((fFragmentIdentity*previousKeywords[logInitialized + i] + 255) >> 8);
							gGreenComponent = (byte) ((gGreenComponent*previousKeywords[logInitialized + i] + 255) >> 8);
							hHueValue = (byte) ((hHueValue*previousKeywords[logInitialized + i] + 255) >> 8);
							eEventType = (byte) ((eEventType*previousKeywords[logInitialized + i] + 255) >> 8);
						}
						if (eEventType != 0)
						{
							bBlueComponent = activeNames[colorHeader + 4*i];
							cCyanComponent = activeNames[colorHeader + 4*i + 1];
							dDecimalPoint = activeNames[colorHeader + 4*i + 2];
							aAlphaComponent = activeNames[colorHeader + 4*i + 3];
							byte jaAlphaComponent = (byte) (255 - aAlphaComponent);
							byte kaAlphaComponent = (byte) (255 - eEventType);
							bBlueComponent =
								(byte)
									((Math.Min(fFragmentIdentity*aAlphaComponent, bBlueComponent*eEventType) +
									  fFragmentIdentity*jaAlphaComponent + bBlueComponent*kaAlphaComponent + 255) >> 8);
							cCyanComponent =
								(byte)
									((Math.Min(gGreenComponent*aAlphaComponent, cCyanComponent*eEventType) +
									  gGreenComponent*jaAlphaComponent + cCyanComponent*kaAlphaComponent + 255) >> 8);
							dDecimalPoint =
								(byte)
									((Math.Min(hHueValue*aAlphaComponent, dDecimalPoint*eEventType) + hHueValue*jaAlphaComponent +
									  dDecimalPoint*kaAlphaComponent + 255) >> 8);
							aAlphaComponent = (byte) (eEventType + aAlphaComponent - ((eEventType*aAlphaComponent + 255) >> 8));
							activeNames[colorHeader + 4*i] = bBlueComponent;
							activeNames[colorHeader + 4*i + 1] = cCyanComponent;
							activeNames[colorHeader + 4*i + 2] = dDecimalPoint;
							activeNames[colorHeader + 4*i + 3] = aAlphaComponent;
						}
					}
				}
			}
		}

		/// <summary>
		/// Blends four-byte source pixels into a three-byte destination that has no alpha. The
		/// destination steps 3 bytes per pixel while the source steps 4.
		/// </summary>
		internal override void SplitPlugin(byte[] activeNames, int colorHeader, int versionSet, byte[] idCount,
			int previousKeywords, byte[] logInitialized, int variablePosition)
		{
			unchecked
			{
				byte aAlphaComponent;
				byte bBlueComponent;
				byte cCyanComponent;
				byte dDecimalPoint;
				byte eEventType;
				byte fFragmentIdentity;
				byte gGreenComponent;
				byte hHueValue;
				for (int i = 0; i < versionSet; i++)
				{
					if (logInitialized[variablePosition + i] != 0)
					{
						fFragmentIdentity = idCount[previousKeywords + 4*i];
						gGreenComponent = idCount[previousKeywords + 4*i + 1];
						hHueValue = idCount[previousKeywords + 4*i + 2];
						eEventType = idCount[previousKeywords + 4*i + 3];
						if (logInitialized[variablePosition + i] < 255)
						{
							fFragmentIdentity = (byte) ((fFragmentIdentity*logInitialized[variablePosition + i] + 255) >> 8);
							gGreenComponent = (byte) ((gGreenComponent*logInitialized[variablePosition + i] + 255) >> 8);
							hHueValue = (byte) ((hHueValue*logInitialized[variablePosition + i] + 255) >> 8);
							eEventType = (byte) ((eEventType*logInitialized[variablePosition + i] + 255) >> 8);
						}
						if (eEventType != 0)
						{
							bBlueComponent = activeNames[colorHeader + 3*i];
							cCyanComponent = activeNames[colorHeader + 3*i + 1];
							dDecimalPoint = activeNames[colorHeader + 3*i + 2];
							// The destination counts as opaque, so the formula reduces to
							// (min(src·255, dst·srcA) + dst·(255 − srcA) + 255) >> 8. For src 100,
							// srcA 255 and dst 200 this gives (25500 + 255) >> 8 = 100. No alpha
							// is stored, because the buffer has no slot for it.
							aAlphaComponent = 255;
							byte jaAlphaComponent = (byte) (255 - aAlphaComponent);
							byte kaAlphaComponent = (byte) (255 - eEventType);
							bBlueComponent =
								(byte)
									((Math.Min(fFragmentIdentity*aAlphaComponent, bBlueComponent*eEventType) +
									  fFragmentIdentity*jaAlphaComponent + bBlueComponent*kaAlphaComponent + 255) >> 8);
							cCyanComponent =
								(byte)
									((Math.Min(gGreenComponent*aAlphaComponent, cCyanComponent*eEventType) +
									  gGreenComponent*jaAlphaComponent + cCyanComponent*kaAlphaComponent + 255) >> 8);
							dDecimalPoint =
								(byte)
									((Math.Min(hHueValue*aAlphaComponent, dDecimalPoint*eEventType) + hHueValue*jaAlphaComponent +
									  dDecimalPoint*kaAlphaComponent + 255) >> 8);
							activeNames[colorHeader + 3*i] = bBlueComponent;
							activeNames[colorHeader + 3*i + 1] = cCyanComponent;
							activeNames[colorHeader + 3*i + 2] = dDecimalPoint;
						}
					}
				}
			}
		}

		/// <summary>
		/// Single-colour form for three-byte pixels: the top byte of idCount is alpha, and only the
		/// three channels below it reach the buffer.
		/// </summary>
		internal override void SplitPlugin(byte[] activeNames, int colorHeader, int versionSet, int idCount,
			byte[] previousKeywords, int logInitialized)
		{
			unchecked
			{
				byte aAlphaComponent;
				byte bBlueComponent;
				byte cCyanComponent;
				byte dDecimalPoint;
				byte eEventType;
				byte fFragmentIdentity;
				byte gGreenComponent;
				byte hHueValue;
				for (int i = 0; i < versionSet; i++)
				{
					if (previousKeywords[logInitialized + i] != 0)
					{
						eEventType = (byte) (idCount >> 24 & 255);
						fFragmentIdentity = (byte) (idCount >> 16 & 255);
						gGreenComponent = (byte) (idCount >> 8 & 255);
						hHueValue = (byte) (idCount & 255);
						if (previousKeywords[logInitialized + i] < 255)
						{
							fFragmentIdentity = (byte) ((fFragmentIdentity*previousKeywords[logInitialized + i] + 255) >> 8);
							gGreenComponent = (byte) ((gGreenComponent*previousKeywords[logInitialized + i] + 255) >> 8);
							hHueValue = (byte) ((hHueValue*previousKeywords[logInitialized + i] + 255) >> 8);
							eEventType = (byte) ((eEventType*previousKeywords[logInitialized + i] + 255) >> 8);
						}
						if (eEventType != 0)
						{
							bBlueComponent = activeNames[colorHeader + 3*i];
							cCyanComponent = activeNames[colorHeader + 3*i + 1];
							dDecimalPoint = activeNames[colorHeader + 3*i + 2];
							aAlphaComponent = 255;
							byte jaAlphaComponent = (byte) (255 - aAlphaComponent);
							byte kaAlphaComponent = (byte) (255 - eEventType);
							bBlueComponent =
								(byte)
									((Math.Min(fFragmentIdentity*aAlphaComponent, bBlueComponent*eEventType) +
									  fFragmentIdentity*jaAlphaComponent + bBlueComponent*kaAlphaComponent + 255) >> 8);
							cCyanComponent =
								(byte)
									((Math.Min(gGreenComponent*aAlphaComponent, cCyanComponent*eEventType) +
									  gGreenComponent*jaAlphaComponent + cCyanComponent*kaAlphaComponent + 255) >> 8);
							dDecimalPoint =
								(byte)
									((Math.Min(hHueValue*aAlphaComponent, dDecimalPoint*eEventType) + hHueValue*jaAlphaComponent +
									  dDecimalPoint*kaAlphaComponent + 255) >> 8);
							activeNames[colorHeader + 3*i] = bBlueComponent;
							activeNames[colorHeader + 3*i + 1] = cCyanComponent;
							activeNames[colorHeader + 3*i + 2] = dDecimalPoint;
						}
					}
				}
			}
		}

		/// <summary>
		/// One-byte grey destination, counted as opaque. The source is two bytes per pixel at
		/// previousKeywords + 2i, grey then alpha.
		/// </summary>
		internal override void UncheckBookmark(byte[] activeNames, int colorHeader, int versionSet, byte[] idCount,
			int previousKeywords, byte[] logInitialized, int variablePosition)
		{
			const byte aAlphaComponent = 255;
			unchecked
			{
				for (int i = 0; i < versionSet; i++)
				{
					if (logInitialized[variablePosition + i] != 0)
					{
						byte bBlueComponent;
						byte eEventType;
						byte grayValue = idCount[previousKeywords + 2*i];
						eEventType = idCount[previousKeywords + 2*i + 1];
						// Grey and source alpha are both scaled by coverage, as in the colour
						// variants.
						if (logInitialized[variablePosition + i] < 255)
						{
							grayValue = (byte) ((grayValue*logInitialized[variablePosition + i] + 255) >> 8);
							eEventType = (byte) ((eEventType*logInitialized[variablePosition + i] + 255) >> 8);
						}
						if (eEventType != 0)
						{
							bBlueComponent = activeNames[colorHeader + i];
							// jaAlphaComponent is always 0 here, so the grey·(255 − dstAlpha) term
							// drops out. Grey 60 with alpha 255 over a destination of 200 gives
							// (min(15300, 51000) + 255) >> 8 = 60.
							byte jaAlphaComponent = (byte) (255 - aAlphaComponent);
							byte kaAlphaComponent = (byte) (255 - eEventType);
							bBlueComponent =
								(byte)
									((Math.Min(grayValue*aAlphaComponent, bBlueComponent*eEventType) + grayValue*jaAlphaComponent +
									  bBlueComponent*kaAlphaComponent + 255) >> 8);
							activeNames[colorHeader + i] = bBlueComponent;
						}
					}
				}
			}
		}

		/// <summary>
		/// Single grey colour: idCount holds alpha in bits 8–15 and grey in bits 0–7; the bits
		/// above are masked off.
		/// </summary>
		internal override void UncheckBookmark(byte[] activeNames, int colorHeader, int versionSet, int idCount,
			byte[] previousKeywords, int logInitialized)
		{
			const byte aAlphaComponent = 255;
			unchecked
			{
				for (int i = 0; i < versionSet; i++)
				{
					if (previousKeywords[logInitialized + i] != 0)
					{
						byte bBlueComponent;
						byte eEventType = (byte) (idCount >> 8 & 255);
						byte grayValue = (byte) (idCount & 255);
						if (previousKeywords[logInitialized + i] < 255)
						{
							grayValue = (byte) ((grayValue*previousKeywords[logInitialized + i] + 255) >> 8);
							eEventType = (byte) ((eEventType*previousKeywords[logInitialized + i] + 255) >> 8);
						}
						if (eEventType != 0)
						{
							bBlueComponent = activeNames[colorHeader + i];
							byte jaAlphaComponent = (byte) (255 - aAlphaComponent);
							byte kaAlphaComponent = (byte) (255 - eEventType);
							bBlueComponent =
								(byte)
									((Math.Min(grayValue*aAlphaComponent, bBlueComponent*eEventType) + grayValue*jaAlphaComponent +
									  bBlueComponent*kaAlphaComponent + 255) >> 8);
							activeNames[colorHeader + i] = bBlueComponent;
						}
					}
				}
			}
		}
	}
}
