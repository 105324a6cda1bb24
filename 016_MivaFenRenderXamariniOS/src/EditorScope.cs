/*
 * Blends a source into a destination pixel buffer in place with the exclusion rule. It handles
 * packed-int pixels (alpha in the top byte) and four-byte pixels (alpha last), each from a
 * per-pixel source array or from one int colour. Each override walks versionSet pixels and skips
 * those with zero coverage or zero scaled source alpha. For the rest, it scales the source bytes
 * by coverage as (c·m + 255) >> 8, then writes new channels and a combined alpha. Only
 * ShowTemplate is overridden, so UncheckBookmark, SplitPlugin and RegisterDeployment fall back to
 * the base versions.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Holds no fields; every method works only on its arguments.
	/// </summary>
	internal class EditorScope : ActionStack
	{
		/// <summary>
		/// Each int in activeNames and idCount holds alpha in bits 24–31 and three channels below
		/// it. Pixel i reads idCount[previousKeywords + i] and logInitialized[variablePosition +
		/// i], and writes activeNames[colorHeader + i].
		/// </summary>
		internal override void ShowTemplate(int[] activeNames, int colorHeader, int versionSet, int[] idCount,
			int previousKeywords, byte[] logInitialized, int variablePosition)
		{
			// unchecked stops the (byte) casts from throwing under overflow checking; values out
			// of range wrap.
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
						eEventType = (byte) (idCount[previousKeywords + i] >> 24 & 255);
						fFragmentIdentity = (byte) (idCount[previousKeywords + i] >> 16 & 255);
						gGreenComponent = (byte) (idCount[previousKeywords + i] >> 8 & 255);
						hHueValue = (byte) (idCount[previousKeywords + i] & 255);
						// Coverage scaling: c = 255 with m = 64 gives (16320 + 255) >> 8 = 64. The
						// branch is skipped at 255 because the formula would return c unchanged.
						if (logInitialized[variablePosition + i] < 255)
						{
							fFragmentIdentity = (byte) ((fFragmentIdentity*logInitialized[variablePosition + i] + 255) >> 8);
							gGreenComponent = (byte) ((gGreenComponent*logInitialized[variablePosition + i] + 255) >> 8);
							hHueValue = (byte) ((hHueValue*logInitialized[variablePosition + i] + 255) >> 8);
							eEventType = (byte) ((eEventType*logInitialized[variablePosition + i] + 255) >> 8);
						}
						// The channel formula below has no alpha weighting, so a source with zero
						// alpha but non-zero channels would still change the destination if this
						// check did not skip it.
						if (eEventType != 0)
						{
							aAlphaComponent = (byte) (activeNames[colorHeader + i] >> 24 & 255);
							bBlueComponent = (byte) (activeNames[colorHeader + i] >> 16 & 255);
							cCyanComponent = (byte) (activeNames[colorHeader + i] >> 8 & 255);
							dDecimalPoint = (byte) (activeNames[colorHeader + i] & 255);
							// Exclusion on premultiplied values: src + dst - 2*src*dst/255.
							// Example: src 100, dst 200, alphas 255 give
							// 100+200-((2*20000+255)>>8) = 300-157 = 143.
							bBlueComponent =
								(byte)
									(fFragmentIdentity + bBlueComponent -
									 ((2*fFragmentIdentity*bBlueComponent + 255) >> 8));
							cCyanComponent =
								(byte)
									(gGreenComponent + cCyanComponent -
									 ((2*gGreenComponent*cCyanComponent + 255) >> 8));
							dDecimalPoint =
								(byte)
									(hHueValue + dDecimalPoint -
									 ((2*hHueValue*dDecimalPoint + 255) >> 8));
							// Destination alpha feeds only this combine, not the channel formula.
							// A source alpha of 255 always yields 255: 255 + d − ((255d + 255) >>
							// 8) = 255 + d − d.
							aAlphaComponent = (byte) (eEventType + aAlphaComponent - ((eEventType*aAlphaComponent + 255) >> 8));
							activeNames[colorHeader + i] = (aAlphaComponent << 24) + (bBlueComponent << 16) + (cCyanComponent << 8) +
							                                dDecimalPoint;
						}
					}
				}
			}
		}

		/// <summary>
		/// One packed colour is reused for every pixel. It is unpacked again on each pass so that
		/// one pixel's coverage scaling does not carry into the next.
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
							bBlueComponent =
								(byte)
									(fFragmentIdentity + bBlueComponent -
									 ((2*fFragmentIdentity*bBlueComponent + 255) >> 8));
							cCyanComponent =
								(byte)
									(gGreenComponent + cCyanComponent -
									 ((2*gGreenComponent*cCyanComponent + 255) >> 8));
							dDecimalPoint =
								(byte)
									(hHueValue + dDecimalPoint -
									 ((2*hHueValue*dDecimalPoint + 255) >> 8));
							aAlphaComponent = (byte) (eEventType + aAlphaComponent - ((eEventType*aAlphaComponent + 255) >> 8));
							activeNames[colorHeader + i] = (aAlphaComponent << 24) + (bBlueComponent << 16) + (cCyanComponent << 8) +
							                                dDecimalPoint;
						}
					}
				}
			}
		}

		/// <summary>
		/// Pixel i spans bytes 4i to 4i+3 from colorHeader and from previousKeywords, three
		/// channels then alpha; logInitialized advances one byte per pixel.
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
							// Read only for the alpha combine at the end; the channel formulas use
							// the channel bytes alone.
							aAlphaComponent = activeNames[colorHeader + 4*i + 3];
							bBlueComponent =
								(byte)
									(fFragmentIdentity + bBlueComponent -
									 ((2*fFragmentIdentity*bBlueComponent + 255) >> 8));
							cCyanComponent =
								(byte)
									(gGreenComponent + cCyanComponent -
									 ((2*gGreenComponent*cCyanComponent + 255) >> 8));
							dDecimalPoint =
								(byte)
									(hHueValue + dDecimalPoint -
									 ((2*hHueValue*dDecimalPoint + 255) >> 8));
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
		/// The int colour has alpha in its top byte, but the buffer keeps alpha as each pixel's
		/// fourth byte, and the writes below follow the buffer's order.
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
							bBlueComponent =
								(byte)
									(fFragmentIdentity + bBlueComponent -
									 ((2*fFragmentIdentity*bBlueComponent + 255) >> 8));
							cCyanComponent =
								(byte)
									(gGreenComponent + cCyanComponent -
									 ((2*gGreenComponent*cCyanComponent + 255) >> 8));
							dDecimalPoint =
								(byte)
									(hHueValue + dDecimalPoint -
									 ((2*hHueValue*dDecimalPoint + 255) >> 8));
							// Same alpha combine as the other overloads; it is stored last to
							// match the byte order read above.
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
	}
}
