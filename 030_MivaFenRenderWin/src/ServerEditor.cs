/*
 * Blends a source color into destination pixel rows using a multiply-style formula, after scaling
 * each source alpha by a per-pixel coverage mask. Every method walks firstId pixels from the given
 * offsets, skips pixels whose mask or scaled alpha is zero, and overwrites the destination array
 * in place. The overloads differ in the source and the destination. The source is either a
 * parallel per-pixel array or one packed int color reused for every pixel. The destination is
 * packed ARGB ints, 4-byte RGBA, 3-byte RGB taken as opaque, a 1-byte single channel, or 2-byte
 * value-plus-alpha. The mask always holds one byte per pixel, whatever the pixel stride.
 */
using System;

namespace MivaFen.Render.Win
{

	/// <summary>
	/// Blends source pixels into destination pixel buffers, weighted by a coverage mask.
	/// </summary>

	internal class ServerEditor : OptionsInvoker
	{
		/// <summary>
		/// Creates a new instance of the ServerEditor class.
		/// </summary>

		public ServerEditor()
		{
		}


		/// <summary>
		/// Blends a per-pixel packed ARGB source (categoryToken from activeFont) into packed ARGB
		/// destination ints (previousWindow from childManager), using mask bytes from nodeMap. Only
		/// pixels with a nonzero mask and a nonzero scaled alpha are written.
		/// </summary>
		internal override void AllocateWindow(int[] previousWindow, int childManager, int firstId, int[] categoryToken, int activeFont, byte[] versionEnabled, int nodeMap)
		{
			// Despite their names, dstA, dstR and dstG hold the destination's premultiplied red,
			// green and blue, not its alpha.
			byte srA, srR, srG, srB, dstA, dstR, dstG;
			byte XC, YC, RC, GC, BC, TM, AM;
			for (int x = 0; x < firstId; x++)
				if (versionEnabled[nodeMap + x] != 0)
				{
					// Alpha sits in the top byte of each packed int. A mask of 255 would leave it
					// unchanged anyway, since (a*255+255)>>8 equals a for every a in 0–255, so the
					// mask test below only saves the multiply.
					AM = (byte)((categoryToken[activeFont + x] >> 24) & 255);
					RC = (byte)((categoryToken[activeFont + x] >> 16) & 255);
					GC = (byte)((categoryToken[activeFont + x] >> 8) & 255);
					BC = (byte)(categoryToken[activeFont + x] & 255);
					// pre-multiply by mask 
					if (versionEnabled[nodeMap + x] < 255)
						AM = (byte)((AM * versionEnabled[nodeMap + x] + 255) >> 8);
					// skip100%transparent mask 
					if (AM != 0)
					{
						// The rounded multiply (c*a+255)>>8 never exceeds a, so each premultiplied
						// channel stays at or below AM and the blend sums below stay within 0–255.
						XC = (byte)((RC * AM + 255) >> 8);
						YC = (byte)((GC * AM + 255) >> 8);
						TM = (byte)((BC * AM + 255) >> 8);
						// The destination is read as straight color and premultiplied only if its
						// alpha is nonzero.
						srA = (byte)((previousWindow[childManager + x] >> 24) & 255);
						srR = (byte)((previousWindow[childManager + x] >> 16) & 255);
						srG = (byte)((previousWindow[childManager + x] >> 8) & 255);
						srB = (byte)(previousWindow[childManager + x] & 255);
						// A fully transparent destination simply takes the straight source color
						// with the mask-scaled alpha, because a blend would have nothing to
						// multiply against.
						if (srA != 0)
						{
							dstA = (byte)((srR * srA + 255) >> 8);
							dstR = (byte)((srG * srA + 255) >> 8);
							dstG = (byte)((srB * srA + 255) >> 8);
							// srcC and dstC are the inverse alphas of the source and the
							// destination.
							byte srcC = (byte)(255 - AM);
							byte dstC = (byte)(255 - srA);
							// Each channel is Sc*Dc + Sc*(255-Da) + Dc*(255-Sa), scaled back by
							// >>8. For example, source red 200, alpha 255, mask 128 gives AM 128
							// and XC 100; an opaque destination red of 100 gives dstA 100 and dstC
							// 0, so (10000 + 0 + 100*127 + 255)>>8 = 89.
							srR = (byte)((XC * dstA + XC * dstC + dstA * srcC + 255) >> 8);
							srG = (byte)((YC * dstR + YC * dstC + dstR * srcC + 255) >> 8);
							srB = (byte)((TM * dstG + TM * dstC + dstG * srcC + 255) >> 8);
							// The result alpha is Sa + Da - Sa*Da. With AM 128 and an opaque
							// destination this is 383 - 128 = 255, so an opaque destination stays
							// opaque.
							srA = (byte)((AM + srA) - ((AM * srA + 255) >> 8));
						}
						else
						{
							srR = (byte)RC;
							srG = (byte)GC;
							srB = (byte)BC;
							srA = (byte)AM;
						}
						// Repacks the channels as ARGB. Shifting the alpha byte into bit 24 can
						// set the sign bit, which int storage keeps as-is.
						previousWindow[childManager + x] = (int)((srA << 24) + (srR << 16) + (srG << 8) + srB);
					}
				}
		}


		/// <summary>
		/// Solid-color variant: categoryToken is a packed ARGB color applied to every pixel, and
		/// the mask starts at index versionEnabled in activeFont.
		/// </summary>
		internal override void AllocateWindow(int[] previousWindow, int childManager, int firstId, int categoryToken, byte[] activeFont, int versionEnabled)
		{
			byte srA, srR, srG, srB, dstA, dstR, dstG;
			byte XC, YC, RC, GC, BC, TM, AM;
			// The color channels are constant across the loop, so they are unpacked once.
			RC = (byte)(((categoryToken >> 16) & 255));
			GC = (byte)(((categoryToken >> 8) & 255));
			BC = (byte)((categoryToken & 255));
			for (int x = 0; x < firstId; x++)
				if (activeFont[versionEnabled + x] != 0)
				{
					// The alpha is re-read for every pixel, because the mask scaling below
					// overwrites AM.
					AM = (byte)(((categoryToken >> 24) & 255));
					// pre-multiply by mask 
					if (activeFont[versionEnabled + x] < 255)
						AM = (byte)((AM * activeFont[versionEnabled + x] + 255) >> 8);
					// skip100%transparent mask 
					if (AM != 0)
					{
						XC = (byte)((RC * AM + 255) >> 8);
						YC = (byte)((GC * AM + 255) >> 8);
						TM = (byte)((BC * AM + 255) >> 8);
						srA = (byte)((previousWindow[childManager + x] >> 24) & 255);
						srR = (byte)((previousWindow[childManager + x] >> 16) & 255);
						srG = (byte)((previousWindow[childManager + x] >> 8) & 255);
						srB = (byte)(previousWindow[childManager + x] & 255);
						if (srA != 0)
						{
							dstA = (byte)((srR * srA + 255) >> 8);
							dstR = (byte)((srG * srA + 255) >> 8);
							dstG = (byte)((srB * srA + 255) >> 8);
							byte srcC = (byte)(255 - AM);
							byte dstC = (byte)(255 - srA);
							srR = (byte)((XC * dstA + XC * dstC + dstA * srcC + 255) >> 8);
							srG = (byte)((YC * dstR + YC * dstC + dstR * srcC + 255) >> 8);
							srB = (byte)((TM * dstG + TM * dstC + dstG * srcC + 255) >> 8);
							srA = (byte)((AM + srA) - ((AM * srA + 255) >> 8));
						}
						else
						{
							srR = (byte)RC;
							srG = (byte)GC;
							srB = (byte)BC;
							srA = (byte)AM;
						}
						previousWindow[childManager + x] = (int)((srA << 24) + (srR << 16) + (srG << 8) + srB);
					}
				}
		}


		/// <summary>
		/// Byte-buffer form of the per-pixel overload. Source and destination both store 4 bytes
		/// per pixel in R, G, B, A order, so pixel x starts at offset + x*4.
		/// </summary>
		internal override void AllocateWindow(byte[] previousWindow, int childManager, int firstId, byte[] categoryToken, int activeFont, byte[] versionEnabled, int nodeMap)
		{
			byte srA, srR, srG, srB, dstA, dstR, dstG;
			byte XC, YC, RC, GC, BC, TM, AM;
			for (int x = 0; x < firstId; x++)
				if (versionEnabled[nodeMap + x] != 0)
				{
					RC = (byte)(categoryToken[activeFont + x * 4]);
					GC = (byte)(categoryToken[activeFont + x * 4 + 1]);
					BC = (byte)(categoryToken[activeFont + x * 4 + 2]);
					AM = (byte)(categoryToken[activeFont + x * 4 + 3]);
					// pre-multiply by mask 
					if (versionEnabled[nodeMap + x] < 255)
						AM = (byte)((AM * versionEnabled[nodeMap + x] + 255) >> 8);
					// skip100%transparent mask 
					if (AM != 0)
					{
						XC = (byte)((RC * AM + 255) >> 8);
						YC = (byte)((GC * AM + 255) >> 8);
						TM = (byte)((BC * AM + 255) >> 8);
						// The destination channels are read as straight values and go through the
						// same premultiply-and-blend path as the packed variant.
						srR = (byte)(previousWindow[childManager + x * 4]);
						srG = (byte)(previousWindow[childManager + x * 4 + 1]);
						srB = (byte)(previousWindow[childManager + x * 4 + 2]);
						srA = (byte)(previousWindow[childManager + x * 4 + 3]);
						if (srA != 0)
						{
							dstA = (byte)((srR * srA + 255) >> 8);
							dstR = (byte)((srG * srA + 255) >> 8);
							dstG = (byte)((srB * srA + 255) >> 8);
							byte srcC = (byte)(255 - AM);
							byte dstC = (byte)(255 - srA);
							srR = (byte)((XC * dstA + XC * dstC + dstA * srcC + 255) >> 8);
							srG = (byte)((YC * dstR + YC * dstC + dstR * srcC + 255) >> 8);
							srB = (byte)((TM * dstG + TM * dstC + dstG * srcC + 255) >> 8);
							srA = (byte)((AM + srA) - ((AM * srA + 255) >> 8));
						}
						else
						{
							srR = RC;
							srG = GC;
							srB = BC;
							srA = AM;
						}
						// The four channels are written back in the same R, G, B, A order they
						// were read in.
						previousWindow[childManager + x * 4] = srR;
						previousWindow[childManager + x * 4 + 1] = srG;
						previousWindow[childManager + x * 4 + 2] = srB;
						previousWindow[childManager + x * 4 + 3] = srA;
					}
				}
		}


		/// <summary>
		/// Solid packed-ARGB color blended into a 4-byte RGBA destination. Only the alpha is
		/// reloaded per pixel, before the mask scales it.
		/// </summary>
		internal override void AllocateWindow(byte[] previousWindow, int childManager, int firstId, int categoryToken, byte[] activeFont, int versionEnabled)
		{
			byte srA, srR, srG, srB, dstA, dstR, dstG;
			byte XC, YC, RC, GC, BC, TM, AM;
			RC = (byte)(((categoryToken >> 16) & 255));
			GC = (byte)(((categoryToken >> 8) & 255));
			BC = (byte)((categoryToken & 255));
			for (int x = 0; x < firstId; x++)
				if (activeFont[versionEnabled + x] != 0)
				{
					AM = (byte)(((categoryToken >> 24) & 255));
					// pre-multiply by mask 
					if (activeFont[versionEnabled + x] < 255)
						AM = (byte)((AM * activeFont[versionEnabled + x] + 255) >> 8);
					// skip100%transparent mask 
					if (AM != 0)
					{
						XC = (byte)((RC * AM + 255) >> 8);
						YC = (byte)((GC * AM + 255) >> 8);
						TM = (byte)((BC * AM + 255) >> 8);
						srR = (byte)(previousWindow[childManager + x * 4]);
						srG = (byte)(previousWindow[childManager + x * 4 + 1]);
						srB = (byte)(previousWindow[childManager + x * 4 + 2]);
						srA = (byte)(previousWindow[childManager + x * 4 + 3]);
						if (srA != 0)
						{
							dstA = (byte)((srR * srA + 255) >> 8);
							dstR = (byte)((srG * srA + 255) >> 8);
							dstG = (byte)((srB * srA + 255) >> 8);
							byte srcC = (byte)(255 - AM);
							byte dstC = (byte)(255 - srA);
							srR = (byte)((XC * dstA + XC * dstC + dstA * srcC + 255) >> 8);
							srG = (byte)((YC * dstR + YC * dstC + dstR * srcC + 255) >> 8);
							srB = (byte)((TM * dstG + TM * dstC + dstG * srcC + 255) >> 8);
							srA = (byte)((AM + srA) - ((AM * srA + 255) >> 8));
						}
						else
						{
							srR = RC;
							srG = GC;
							srB = BC;
							srA = AM;
						}
						previousWindow[childManager + x * 4] = srR;
						previousWindow[childManager + x * 4 + 1] = srG;
						previousWindow[childManager + x * 4 + 2] = srB;
						previousWindow[childManager + x * 4 + 3] = srA;
					}
				}
		}


		/// <summary>
		/// Blends 4-byte RGBA source pixels into a 3-byte RGB destination that has no alpha
		/// channel, so pixel x sits at childManager + x*3.
		/// </summary>
		internal override void DisconnectMethod(byte[] previousWindow, int childManager, int firstId, byte[] categoryToken, int activeFont, byte[] versionEnabled, int nodeMap)
		{
			// The destination is treated as fully opaque, so dstC is always 0 and the Sc*(255-Da)
			// term drops out of the blend.
			byte DA = 0xff;
			byte SR, SG, SB, DR, DG, DB;
			byte XC, YC, RC, GC, BC, TM, AM;
			for (int x = 0; x < firstId; x++)
				if (versionEnabled[nodeMap + x] != 0)
				{
					RC = (byte)(categoryToken[activeFont + x * 4]);
					GC = (byte)(categoryToken[activeFont + x * 4 + 1]);
					BC = (byte)(categoryToken[activeFont + x * 4 + 2]);
					AM = (byte)(categoryToken[activeFont + x * 4 + 3]);
					// pre-multiply by mask 
					if (versionEnabled[nodeMap + x] < 255)
						AM = (byte)((AM * versionEnabled[nodeMap + x] + 255) >> 8);
					// skip100%transparent mask 
					if (AM != 0)
					{
						XC = (byte)((RC * AM + 255) >> 8);
						YC = (byte)((GC * AM + 255) >> 8);
						TM = (byte)((BC * AM + 255) >> 8);
						SR = (byte)(previousWindow[childManager + x * 3]);
						SG = (byte)(previousWindow[childManager + x * 3 + 1]);
						SB = (byte)(previousWindow[childManager + x * 3 + 2]);
						// An opaque destination's straight color already equals its premultiplied
						// color, so the values are copied without a multiply.
						DR = SR;
						DG = SG;
						DB = SB;
						byte srcC = (byte)(255 - AM);
						byte dstC = (byte)(255 - DA);
						// With dstC 0, each channel reduces to (Sc*D + D*(255-Sa) + 255)>>8. A
						// fully opaque source therefore multiplies the destination by the
						// premultiplied source channel.
						SR = (byte)((XC * DR + XC * dstC + DR * srcC + 255) >> 8);
						SG = (byte)((YC * DG + YC * dstC + DG * srcC + 255) >> 8);
						SB = (byte)((TM * DB + TM * dstC + DB * srcC + 255) >> 8);
						previousWindow[childManager + x * 3] = SR;
						previousWindow[childManager + x * 3 + 1] = SG;
						previousWindow[childManager + x * 3 + 2] = SB;
					}
				}
		}


		/// <summary>
		/// Solid packed-ARGB color blended into a 3-byte RGB opaque destination. Its per-pixel
		/// steps match the overload above.
		/// </summary>
		internal override void DisconnectMethod(byte[] previousWindow, int childManager, int firstId, int categoryToken, byte[] activeFont, int versionEnabled)
		{
			byte DA = 0xff;
			byte SR, SG, SB, DR, DG, DB;
			byte XC, YC, RC, GC, BC, TM, AM;
			RC = (byte)(((categoryToken >> 16) & 255));
			GC = (byte)(((categoryToken >> 8) & 255));
			BC = (byte)((categoryToken & 255));
			for (int x = 0; x < firstId; x++)
				if (activeFont[versionEnabled + x] != 0)
				{
					AM = (byte)(((categoryToken >> 24) & 255));
					// pre-multiply by mask 
					if (activeFont[versionEnabled + x] < 255)
						AM = (byte)((AM * activeFont[versionEnabled + x] + 255) >> 8);
					// skip100%transparent mask 
					if (AM != 0)
					{
						XC = (byte)((RC * AM + 255) >> 8);
						YC = (byte)((GC * AM + 255) >> 8);
						TM = (byte)((BC * AM + 255) >> 8);
						SR = (byte)(previousWindow[childManager + x * 3]);
						SG = (byte)(previousWindow[childManager + x * 3 + 1]);
						SB = (byte)(previousWindow[childManager + x * 3 + 2]);
						DR = SR;
						DG = SG;
						DB = SB;
						byte srcC = (byte)(255 - AM);
						byte dstC = (byte)(255 - DA);
						SR = (byte)((XC * DR + XC * dstC + DR * srcC + 255) >> 8);
						SG = (byte)((YC * DG + YC * dstC + DG * srcC + 255) >> 8);
						SB = (byte)((TM * DB + TM * dstC + DB * srcC + 255) >> 8);
						previousWindow[childManager + x * 3] = SR;
						previousWindow[childManager + x * 3 + 1] = SG;
						previousWindow[childManager + x * 3 + 2] = SB;
					}
				}
		}


		/// <summary>
		/// Blends a single-channel source into a 1-byte-per-pixel opaque destination. Each source
		/// pixel is 2 bytes, value then alpha, at activeFont + x*2.
		/// </summary>
		internal override void AllocateConnection(byte[] previousWindow, int childManager, int firstId, byte[] categoryToken, int activeFont, byte[] versionEnabled, int nodeMap)
		{
			byte SA, XA, DC;
			byte DA = 0xff;
			byte MA;
			for (int x = 0; x < firstId; x++)
				if (versionEnabled[nodeMap + x] != 0)
				{
					XA = (byte)(categoryToken[activeFont + x * 2]);
					MA = (byte)(categoryToken[activeFont + x * 2 + 1]);
					// pre-multiply by mask 
					if (versionEnabled[nodeMap + x] < 255)
						MA = (byte)((MA * versionEnabled[nodeMap + x] + 255) >> 8);
					// skip100%transparent mask 
					if (MA != 0)
					{
						// SA is the premultiplied source value. It never exceeds MA, so the blend
						// stays within a byte.
						SA = (byte)((XA * MA + 255) >> 8);
						DC = previousWindow[childManager + x];
						byte srcC = (byte)(255 - MA);
						byte dstC = (byte)(255 - DA);
						// For example, value 200, alpha 255 and mask 255 give SA 200. srcC is 0,
						// so a destination of 100 becomes (20000 + 255)>>8 = 79.
						DC = (byte)((SA * DC + SA * dstC + DC * srcC + 255) >> 8);
						previousWindow[childManager + x] = DC;
					}
				}
		}


		/// <summary>
		/// Solid single-channel color blended into a 1-byte opaque destination.
		/// </summary>
		internal override void AllocateConnection(byte[] previousWindow, int childManager, int firstId, int categoryToken, byte[] activeFont, int versionEnabled)
		{
			byte SA, DC;
			byte DA = 0xff;
			byte MA;
			// The value comes from the low byte of categoryToken. The alpha comes from bits 8–15,
			// not the top byte used by the ARGB overloads.
			byte BC = (byte)(categoryToken & 255);
			for (int x = 0; x < firstId; x++)
				if (activeFont[versionEnabled + x] != 0)
				{
					MA = (byte)(((categoryToken >> 8) & 255));
					// pre-multiply by mask 
					if (activeFont[versionEnabled + x] < 255)
						MA = (byte)((MA * activeFont[versionEnabled + x] + 255) >> 8);
					// skip100%transparent mask 
					if (MA != 0)
					{
						SA = (byte)((BC * MA + 255) >> 8);
						DC = previousWindow[childManager + x];
						byte srcC = (byte)(255 - MA);
						byte dstC = (byte)(255 - DA);
						DC = (byte)((SA * DC + SA * dstC + DC * srcC + 255) >> 8);
						previousWindow[childManager + x] = DC;
					}
				}
		}


		/// <summary>
		/// Blends a 2-byte value-plus-alpha source into a 2-byte value-plus-alpha destination, with
		/// both laid out at offset + x*2.
		/// </summary>
		internal override void NavigateDomain(byte[] previousWindow, int childManager, int firstId, byte[] categoryToken, int activeFont, byte[] versionEnabled, int nodeMap)
		{
			byte srA, srR;
			byte dstA = 0xff, dstR;
			byte XC, AM;
			for (int x = 0; x < firstId; x++)
				if (versionEnabled[nodeMap + x] != 0)
				{
					XC = (byte)(categoryToken[activeFont + x * 2]);
					AM = (byte)(categoryToken[activeFont + x * 2 + 1]);
					// pre-multiply by mask 
					if (versionEnabled[nodeMap + x] < 255)
						AM = (byte)((AM * versionEnabled[nodeMap + x] + 255) >> 8);
					// skip100%transparent mask 
					if (AM != 0)
					{
						srR = (byte)((XC * AM + 255) >> 8);
						// Here srA holds the destination's alpha, read from the second byte of the
						// pair.
						dstR = previousWindow[childManager + x * 2];
						srA = previousWindow[childManager + x * 2 + 1];
						// Unlike the ARGB overloads, this one has no zero-alpha branch. With
						// destination alpha 0, dstR becomes 0 and dstC 255, so the result is
						// (srR*255+255)>>8, which equals srR, the premultiplied source value.
						dstR = (byte)((dstR * srA + 255) >> 8);
						byte srcC = (byte)(255 - AM);
						byte dstC = (byte)(255 - srA);
						dstR = (byte)((srR * dstR + srR * dstC + dstR * srcC + 255) >> 8);
						// The result alpha is AM + srA - AM*srA. It is written together with the
						// blended value, which is stored as computed, without dividing back out by
						// the alpha.
						dstA = (byte)((AM + srA) - ((AM * srA + 255) >> 8));
						previousWindow[childManager + x * 2] = dstR;
						previousWindow[childManager + x * 2 + 1] = dstA;
					}
				}
		}


		/// <summary>
		/// Solid variant of the value-plus-alpha blend, applied to a 2-byte destination.
		/// </summary>
		internal override void NavigateDomain(byte[] previousWindow, int childManager, int firstId, int categoryToken, byte[] activeFont, int versionEnabled)
		{
			byte srA, srR;
			byte dstA = 0xff, dstR;
			byte XC, AM;
			// The value is taken from the low byte once. The alpha, from bits 8–15, is reloaded
			// each pixel, before the mask scales it.
			XC = (byte)((categoryToken & 255));
			for (int x = 0; x < firstId; x++)
				if (activeFont[versionEnabled + x] != 0)
				{
					AM = (byte)(((categoryToken >> 8) & 255));
					// pre-multiply by mask 
					if (activeFont[versionEnabled + x] < 255)
						AM = (byte)((AM * activeFont[versionEnabled + x] + 255) >> 8);
					// skip100%transparent mask 
					if (AM != 0)
					{
						srR = (byte)((XC * AM + 255) >> 8);
						dstR = previousWindow[childManager + x * 2];
						srA = previousWindow[childManager + x * 2 + 1];
						dstR = (byte)((dstR * srA + 255) >> 8);
						byte srcC = (byte)(255 - AM);
						byte dstC = (byte)(255 - srA);
						dstR = (byte)((srR * dstR + srR * dstC + dstR * srcC + 255) >> 8);
						dstA = (byte)((AM + srA) - ((AM * srA + 255) >> 8));
						previousWindow[childManager + x * 2] = dstR;
						previousWindow[childManager + x * 2 + 1] = dstA;
					}
				}
		}
	}
}
