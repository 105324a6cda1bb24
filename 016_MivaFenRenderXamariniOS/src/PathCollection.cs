/*
 * Blends spans of pixels onto a destination span with the multiply rule in premultiplied form:
 * result = srcP*dstP + srcP*(255-dstA) + dstP*(255-srcA), scaled back by 256 with a +255 rounding
 * term. Each pixel layout comes as a pair of overrides of DriveInfo, one reading a source span and
 * one repeating a single packed color, and both pairs run the same per-pixel steps. Four-channel
 * and grey-with-alpha targets store a combined alpha and divide color back out of premultiplied
 * form. RGB and grey-only targets are treated as opaque, so their alpha never changes. A per-pixel
 * coverage mask scales source alpha, and pixels with a zero mask or zero effective alpha are left
 * untouched.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	class PathCollection : DriveInfo
	{
		/// <summary>
		/// Blends packed ARGB ints from source into packed ARGB ints in dest for count pixels.
		/// Source, dest and mask each advance one element per pixel from their own offsets.
		/// </summary>
		internal override void EnableStore(int[] dest, int destOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstA, dstR, dstG, dstB, dstPr, dstPg, dstPb, srcA, srcR, srcG, srcB, srcPr, srcPg, srcPb;
			for (var x = 0; x < count; x++)
			{
				// A zero mask byte means no coverage, so the destination pixel is neither read nor
				// written.
				if (mask[maskOffset + x] != 0)
				{
					// The & 0xff after each shift keeps a channel in 0..255. This matters for
					// alpha, because an int whose alpha is 128 or more is negative and the
					// arithmetic shift fills with sign bits.
					srcA = (byte) ((source[sourceOffset + x] >> 24) & 0xff);
					srcR = (byte) ((source[sourceOffset + x] >> 16) & 0xff);
					srcG = (byte) ((source[sourceOffset + x] >> 8) & 0xff);
					srcB = (byte) ((source[sourceOffset + x]) & 0xff);

					// Partial coverage scales alpha by mask/255 using the (a*b + 255) >> 8
					// approximation used throughout; e.g. alpha 200 and mask 128 give (25600 +
					// 255) >> 8 = 100. A full mask of 0xff skips the multiply, so alpha stays
					// exact.
					if (mask[maskOffset + x] < 0xff)
						srcA = (byte) ((srcA * mask[maskOffset + x] + 0xff) >> 8);

					// Nonzero alpha times a nonzero mask never rounds down to zero, so this test
					// only fails when the source alpha itself is zero, and then the destination is
					// kept.
					if (srcA != 0)
					{
						// Color is premultiplied by alpha before blending; a channel of 255 gives
						// back alpha exactly, e.g. (255*128 + 255) >> 8 = 128.
						srcPr = (byte) ((srcR*srcA + 0xff) >> 8);
						srcPg = (byte) ((srcG*srcA + 0xff) >> 8);
						srcPb = (byte) ((srcB*srcA + 0xff) >> 8);

						dstA = (byte) ((dest[destOffset + x] >> 24) & 0xff);
						dstR = (byte) ((dest[destOffset + x] >> 16) & 0xff);
						dstG = (byte) ((dest[destOffset + x] >> 8) & 0xff);
						dstB = (byte) ((dest[destOffset + x]) & 0xff);

						// An empty destination takes the source pixel's straight color and
						// mask-scaled alpha, which also keeps the division by combined alpha off
						// this path.
						if (dstA != 0)
						{
							dstPr = (byte) ((dstR*dstA + 0xff) >> 8);
							dstPg = (byte) ((dstG*dstA + 0xff) >> 8);
							dstPb = (byte) ((dstB*dstA + 0xff) >> 8);
							var invSrcA = (byte) (0xff - srcA);
							var invDstA = (byte) (0xff - dstA);
							// The product term darkens where both pixels are present, and each
							// color also survives in proportion to the room the other's alpha
							// leaves. White at full alpha gives srcP = 255 and invSrcA = 0, so the
							// result reduces to (255*dstP + 255) >> 8 = dstP.
							dstR = (byte) ((srcPr*dstPr + srcPr*invDstA + dstPr*invSrcA + 0xff) >> 8);
							dstG = (byte) ((srcPg*dstPg + srcPg*invDstA + dstPg*invSrcA + 0xff) >> 8);
							dstB = (byte) ((srcPb*dstPb + srcPb*invDstA + dstPb*invSrcA + 0xff) >> 8);
							// Combined alpha is srcA + dstA - srcA*dstA/255; with both at least 1
							// it is at least 1 (1 and 1 give 2 - 1 = 1), so the divisions below
							// never divide by zero.
							dstA = (byte) (srcA + dstA - ((srcA*dstA + 0xff) >> 8));
							// Un-premultiplies by the combined alpha; rounding can push the
							// quotient above 255, so it is capped before the byte cast.
							dstR = (byte) System.Math.Min(0xff, dstR*0xff/dstA);
							dstG = (byte) System.Math.Min(0xff, dstG*0xff/dstA);
							dstB = (byte) System.Math.Min(0xff, dstB*0xff/dstA);
						}
						else
						{
							dstR = srcR;
							dstG = srcG;
							dstB = srcB;
							dstA = srcA;
						}

						// Repacks as ARGB; an alpha of 128 or more lands in the sign bit, the same
						// layout the source was read from.
						dest[destOffset + x] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
					}
				}
			}
		}

		/// <summary>
		/// Same steps as the span overload, but every covered pixel gets the one ARGB color, whose
		/// color channels are unpacked once before the loop.
		/// </summary>
		internal override void EnableStore(int[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstA, dstR, dstG, dstB, dstPr, dstPg, dstPb, srcA;
			var srcR = (byte) ((color >> 16) & 0xff);
			var srcG = (byte) ((color >> 8) & 0xff);
			var srcB = (byte) ((color) & 0xff);
			byte srcPr, srcPg, srcPb;
			for (var x = 0; x < count; x++)
			{
				if (mask[maskOffset + x] != 0)
				{
					// Alpha is reloaded from color for each pixel because the mask scaling below
					// overwrites srcA.
					srcA = (byte) ((color >> 24) & 0xff);

					if (mask[maskOffset + x] < 0xff)
						srcA = (byte) ((srcA*mask[maskOffset + x] + 0xff) >> 8);

					if (srcA != 0)
					{
						srcPr = (byte) ((srcR*srcA + 0xff) >> 8);
						srcPg = (byte) ((srcG*srcA + 0xff) >> 8);
						srcPb = (byte) ((srcB*srcA + 0xff) >> 8);

						dstA = (byte) ((dest[destOffset + x] >> 24) & 0xff);
						dstR = (byte) ((dest[destOffset + x] >> 16) & 0xff);
						dstG = (byte) ((dest[destOffset + x] >> 8) & 0xff);
						dstB = (byte) ((dest[destOffset + x]) & 0xff);

						if (dstA != 0)
						{
							dstPr = (byte) ((dstR*dstA + 0xff) >> 8);
							dstPg = (byte) ((dstG*dstA + 0xff) >> 8);
							dstPb = (byte) ((dstB*dstA + 0xff) >> 8);
							var invSrcA = (byte) (0xff - srcA);
							var invDstA = (byte) (0xff - dstA);
							dstR = (byte) ((srcPr*dstPr + srcPr*invDstA + dstPr*invSrcA + 0xff) >> 8);
							dstG = (byte) ((srcPg*dstPg + srcPg*invDstA + dstPg*invSrcA + 0xff) >> 8);
							dstB = (byte) ((srcPb*dstPb + srcPb*invDstA + dstPb*invSrcA + 0xff) >> 8);
							dstA = (byte) (srcA + dstA - ((srcA*dstA + 0xff) >> 8));
							dstR = (byte) System.Math.Min(0xff, dstR*0xff/dstA);
							dstG = (byte) System.Math.Min(0xff, dstG*0xff/dstA);
							dstB = (byte) System.Math.Min(0xff, dstB*0xff/dstA);
						}
						else
						{
							dstR = srcR;
							dstG = srcG;
							dstB = srcB;
							dstA = srcA;
						}

						dest[destOffset + x] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
					}
				}
			}
		}

		/// <summary>
		/// Byte layout is four bytes per pixel in R, G, B, A order for source and dest, so pixel x
		/// starts at offset + 4*x while the mask still steps one byte per pixel.
		/// </summary>
		internal override void EnableStore(byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstA, dstR, dstG, dstB, dstPr, dstPg, dstPb, srcA, srcR, srcG, srcB, srcPr, srcPg, srcPb;
			for (var x = 0; x < count; x++)
			{
				if (mask[maskOffset + x] != 0)
				{
					srcR = source[sourceOffset + 4*x];
					srcG = source[sourceOffset + 4*x + 1];
					srcB = source[sourceOffset + 4*x + 2];
					srcA = source[sourceOffset + 4*x + 3];

					if (mask[maskOffset + x] < 0xff)
						srcA = (byte) ((srcA * mask[maskOffset + x] + 0xff) >> 8);

					if (srcA != 0)
					{
						srcPr = (byte) ((srcR*srcA + 0xff) >> 8);
						srcPg = (byte) ((srcG*srcA + 0xff) >> 8);
						srcPb = (byte) ((srcB*srcA + 0xff) >> 8);

						dstR = dest[destOffset + 4*x];
						dstG = dest[destOffset + 4*x + 1];
						dstB = dest[destOffset + 4*x + 2];
						dstA = dest[destOffset + 4*x + 3];

						if (dstA != 0)
						{
							dstPr = (byte) ((dstR*dstA + 0xff) >> 8);
							dstPg = (byte) ((dstG*dstA + 0xff) >> 8);
							dstPb = (byte) ((dstB*dstA + 0xff) >> 8);
							var invSrcA = (byte) (0xff - srcA);
							var invDstA = (byte) (0xff - dstA);
							dstR = (byte) ((srcPr*dstPr + srcPr*invDstA + dstPr*invSrcA + 0xff) >> 8);
							dstG = (byte) ((srcPg*dstPg + srcPg*invDstA + dstPg*invSrcA + 0xff) >> 8);
							dstB = (byte) ((srcPb*dstPb + srcPb*invDstA + dstPb*invSrcA + 0xff) >> 8);
							dstA = (byte) (srcA + dstA - ((srcA*dstA + 0xff) >> 8));
							dstR = (byte) System.Math.Min(0xff, dstR*0xff/dstA);
							dstG = (byte) System.Math.Min(0xff, dstG*0xff/dstA);
							dstB = (byte) System.Math.Min(0xff, dstB*0xff/dstA);
						}
						else
						{
							dstR = srcR;
							dstG = srcG;
							dstB = srcB;
							dstA = srcA;
						}

						// Written back in the same RGBA order it was read.
						dest[destOffset + 4*x] = dstR;
						dest[destOffset + 4*x + 1] = dstG;
						dest[destOffset + 4*x + 2] = dstB;
						dest[destOffset + 4*x + 3] = dstA;
					}
				}
			}
		}

		/// <summary>
		/// Blends one ARGB color into RGBA bytes; the int keeps alpha in its top byte while the
		/// buffer stores it last.
		/// </summary>
		internal override void EnableStore(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstA, dstR, dstG, dstB, dstPr, dstPg, dstPb, srcA;
			var srcR = (byte) ((color >> 16) & 0xff);
			var srcG = (byte) ((color >> 8) & 0xff);
			var srcB = (byte) ((color) & 0xff);
			byte srcPr, srcPg, srcPb;
			for (var x = 0; x < count; x++)
			{
				if (mask[maskOffset + x] != 0)
				{
					// Reloaded per pixel since mask scaling replaces srcA.
					srcA = (byte) ((color >> 24) & 0xff);

					if (mask[maskOffset + x] < 0xff)
						srcA = (byte) ((srcA*mask[maskOffset + x] + 0xff) >> 8);

					if (srcA != 0)
					{
						srcPr = (byte) ((srcR*srcA + 0xff) >> 8);
						srcPg = (byte) ((srcG*srcA + 0xff) >> 8);
						srcPb = (byte) ((srcB*srcA + 0xff) >> 8);

						dstR = dest[destOffset + 4*x];
						dstG = dest[destOffset + 4*x + 1];
						dstB = dest[destOffset + 4*x + 2];
						dstA = dest[destOffset + 4*x + 3];

						if (dstA != 0)
						{
							dstPr = (byte) ((dstR*dstA + 0xff) >> 8);
							dstPg = (byte) ((dstG*dstA + 0xff) >> 8);
							dstPb = (byte) ((dstB*dstA + 0xff) >> 8);
							var invSrcA = (byte) (0xff - srcA);
							var invDstA = (byte) (0xff - dstA);
							dstR = (byte) ((srcPr*dstPr + srcPr*invDstA + dstPr*invSrcA + 0xff) >> 8);
							dstG = (byte) ((srcPg*dstPg + srcPg*invDstA + dstPg*invSrcA + 0xff) >> 8);
							dstB = (byte) ((srcPb*dstPb + srcPb*invDstA + dstPb*invSrcA + 0xff) >> 8);
							dstA = (byte)(srcA + dstA - ((srcA*dstA + 0xff) >> 8));
							dstR = (byte) System.Math.Min(0xff, dstR*0xff/dstA);
							dstG = (byte) System.Math.Min(0xff, dstG*0xff/dstA);
							dstB = (byte) System.Math.Min(0xff, dstB*0xff/dstA);
						}
						else
						{
							dstR = srcR;
							dstG = srcG;
							dstB = srcB;
							dstA = srcA;
						}

						dest[destOffset + 4*x] = dstR;
						dest[destOffset + 4*x + 1] = dstG;
						dest[destOffset + 4*x + 2] = dstB;
						dest[destOffset + 4*x + 3] = dstA;
					}
				}
			}
		}

		/// <summary>
		/// Blends RGBA source bytes into a three-byte RGB destination with no alpha channel,
		/// treated as opaque.
		/// </summary>
		internal override void SaveMenu(byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			// Because destination alpha is fixed at 255, invDstA is 0 and the srcP*invDstA term
			// drops out. The stored color is its own premultiplied value, and no un-premultiply is
			// needed because result alpha stays 255.
			const byte dstA = 0xff;
			byte dstR, dstG, dstB, dstPr, dstPg, dstPb, srcA, srcR, srcG, srcB, srcPr, srcPg, srcPb;
			for (var x = 0; x < count; x++)
			{
				if (mask[maskOffset + x] != 0)
				{
					srcR = source[sourceOffset + 4*x];
					srcG = source[sourceOffset + 4*x + 1];
					srcB = source[sourceOffset + 4*x + 2];
					srcA = source[sourceOffset + 4*x + 3];

					if (mask[maskOffset + x] < 0xff)
						srcA = (byte) ((srcA*mask[maskOffset + x] + 0xff) >> 8);

					if (srcA != 0)
					{
						srcPr = (byte) ((srcR*srcA + 0xff) >> 8);
						srcPg = (byte) ((srcG*srcA + 0xff) >> 8);
						srcPb = (byte) ((srcB*srcA + 0xff) >> 8);

						// Destination pixels step by three bytes while source pixels step by four.
						dstR = dest[destOffset + 3*x];
						dstG = dest[destOffset + 3*x + 1];
						dstB = dest[destOffset + 3*x + 2];
						dstPr = dstR;
						dstPg = dstG;
						dstPb = dstB;


						var invSrcA = (byte) (0xff - srcA);
						var invDstA = (byte) (0xff - dstA);
						// E.g. a source channel of 100 at alpha 255 over a destination of 200:
						// srcP = 100, invSrcA = 0, result (100*200 + 255) >> 8 = 79, close to
						// 100*200/255.
						dstR = (byte) ((srcPr*dstPr + srcPr*invDstA + dstPr*invSrcA + 0xff) >> 8);
						dstG = (byte) ((srcPg*dstPg + srcPg*invDstA + dstPg*invSrcA + 0xff) >> 8);
						dstB = (byte) ((srcPb*dstPb + srcPb*invDstA + dstPb*invSrcA + 0xff) >> 8);
						dest[destOffset + 3*x] = dstR;
						dest[destOffset + 3*x + 1] = dstG;
						dest[destOffset + 3*x + 2] = dstB;
					}
				}
			}
		}

		/// <summary>
		/// Blends one ARGB color onto opaque RGB bytes; the color's alpha byte still acts as
		/// coverage even though the destination stores none.
		/// </summary>
		internal override void SaveMenu(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			const byte dstA = 0xff;
			byte dstR, dstG, dstB, dstPr, dstPg, dstPb, srcA;
			var srcR = (byte) ((color >> 16) & 0xff);
			var srcG = (byte) ((color >> 8) & 0xff);
			var srcB = (byte) ((color) & 0xff);
			byte srcPr, srcPg, srcPb;
			for (var x = 0; x < count; x++)
			{
				if (mask[maskOffset + x] != 0)
				{
					srcA = (byte) ((color >> 24) & 0xff);

					if (mask[maskOffset + x] < 0xff)
						srcA = (byte) ((srcA*mask[maskOffset + x] + 0xff) >> 8);

					if (srcA != 0)
					{
						srcPr = (byte) ((srcR*srcA + 0xff) >> 8);
						srcPg = (byte) ((srcG*srcA + 0xff) >> 8);
						srcPb = (byte) ((srcB*srcA + 0xff) >> 8);

						dstR = dest[destOffset + 3*x];
						dstG = dest[destOffset + 3*x + 1];
						dstB = dest[destOffset + 3*x + 2];
						dstPr = dstR;
						dstPg = dstG;
						dstPb = dstB;


						var invSrcA = (byte) (0xff - srcA);
						var invDstA = (byte) (0xff - dstA);
						dstR = (byte) ((srcPr*dstPr + srcPr*invDstA + dstPr*invSrcA + 0xff) >> 8);
						dstG = (byte) ((srcPg*dstPg + srcPg*invDstA + dstPg*invSrcA + 0xff) >> 8);
						dstB = (byte) ((srcPb*dstPb + srcPb*invDstA + dstPb*invSrcA + 0xff) >> 8);
						dest[destOffset + 3*x] = dstR;
						dest[destOffset + 3*x + 1] = dstG;
						dest[destOffset + 3*x + 2] = dstB;
					}
				}
			}
		}

		/// <summary>
		/// Blends a grey-with-alpha source, two bytes per pixel with grey first, into a one-byte
		/// grey destination treated as opaque, using the reduced formula of the RGB path.
		/// </summary>
		internal override void TestAction(byte[] dest, int destOffset, int count, byte[] source,
			int sourceOffset, byte[] mask, int maskOffset)
		{
			const byte dstA = 0xff;
			byte dstGray, dstPremul, srcA, srcGray, srcPremul;
			for (var x = 0; x < count; x++)
			{
				if (mask[maskOffset + x] != 0)
				{
					srcGray = source[sourceOffset + 2*x];
					srcA = source[sourceOffset + 2*x + 1];

					if (mask[maskOffset + x] < 0xff)
						srcA = (byte) ((srcA * mask[maskOffset + x] + 0xff) >> 8);

					if (srcA != 0)
					{
						srcPremul = (byte) ((srcGray*srcA + 0xff) >> 8);
						// The destination steps one byte per pixel while the source steps two.
						dstGray = dest[destOffset + x];
						dstPremul = dstGray;
						var invSrcA = (byte) (0xff - srcA);
						var invDstA = (byte) (0xff - dstA);
						// E.g. grey 0 at alpha 128 over 200: srcPremul = 0, invSrcA = 127, result
						// (200*127 + 255) >> 8 = 100, so a half-covered black halves the grey.
						dstGray = (byte) ((srcPremul*dstPremul + srcPremul*invDstA + dstPremul*invSrcA + 0xff) >> 8);
						dest[destOffset + x] = dstGray;
					}
				}
			}
		}

		/// <summary>
		/// The packed color holds grey in its low byte and alpha in the next byte; higher bytes are
		/// not read.
		/// </summary>
		internal override void TestAction(byte[] dest, int destOffset, int count, int color,
			byte[] mask, int maskOffset)
		{
			const byte dstA = 0xff;
			byte dstGray, dstPremul, srcA;
			var srcGray = (byte) ((color) & 0xff);
			byte srcPremul;
			for (var x = 0; x < count; x++)
			{
				if (mask[maskOffset + x] != 0)
				{
					// Reloaded per pixel since mask scaling replaces srcA.
					srcA = (byte) ((color >> 8) & 0xff);

					if (mask[maskOffset + x] < 0xff)
						srcA = (byte) ((srcA * mask[maskOffset + x] + 0xff) >> 8);

					if (srcA != 0)
					{
						srcPremul = (byte) ((srcGray*srcA + 0xff) >> 8);
						dstGray = dest[destOffset + x];
						dstPremul = dstGray;
						var invSrcA = (byte) (0xff - srcA);
						var invDstA = (byte) (0xff - dstA);
						dstGray = (byte) ((srcPremul*dstPremul + srcPremul*invDstA + dstPremul*invSrcA + 0xff) >> 8);
						dest[destOffset + x] = dstGray;
					}
				}
			}
		}

		/// <summary>
		/// Blends grey with alpha into grey with alpha. The destination grey is multiplied by its
		/// own alpha before blending, as in the four-channel paths.
		/// </summary>
		internal override void EnableDialog(byte[] dest, int destOffset, int count,
			byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			// Both buffers hold two bytes per pixel, grey then alpha, while the mask steps one
			// byte per pixel.
			byte dstA, dstGray, dstPremul, srcA, srcGray, srcPremul;
			for (var x = 0; x < count; x++)
			{
				if (mask[maskOffset + x] != 0)
				{
					srcGray = source[sourceOffset + 2*x];
					srcA = source[sourceOffset + 2*x + 1];

					if (mask[maskOffset + x] < 0xff)
						srcA = (byte) ((srcA*mask[maskOffset + x] + 0xff) >> 8);

					if (srcA != 0)
					{
						srcPremul = (byte) ((srcGray*srcA + 0xff) >> 8);
						dstGray = dest[destOffset + 2*x];
						dstA = dest[destOffset + 2*x + 1];
						// There is no separate empty-destination branch: with dstA = 0, dstPremul
						// is 0 and the blend leaves grey equal to srcPremul with new alpha srcA,
						// so the division recovers about srcGray and its divisor is never zero.
						dstPremul = (byte) ((dstGray*dstA + 0xff) >> 8);

						var invSrcA = (byte) (0xff - srcA);
						var invDstA = (byte) (0xff - dstA);
						dstGray = (byte) ((srcPremul*dstPremul + srcPremul*invDstA + dstPremul*invSrcA + 0xff) >> 8);
						// E.g. grey 255 at alpha 128 over grey 100 at alpha 255: srcPremul 128,
						// dstPremul 100, grey (12800 + 12700 + 255) >> 8 = 100, alpha 255 + 128 -
						// 128 = 255, so the destination stays 100.
						dstA = (byte) (srcA + dstA - ((srcA*dstA + 0xff) >> 8));
						dstGray = (byte) System.Math.Min(0xff, dstGray*0xff/dstA);

						dest[destOffset + 2*x] = dstGray;
						dest[destOffset + 2*x + 1] = dstA;
					}
				}
			}
		}

		/// <summary>
		/// Same steps as the span overload with one packed color, grey in the low byte and alpha in
		/// the next.
		/// </summary>
		internal override void EnableDialog(byte[] dest, int destOffset, int count, int color,
			byte[] mask, int maskOffset)
		{
			byte dstA, dstGray, dstPremul, srcA;
			var srcGray = (byte) ((color) & 0xff);
			byte srcPremul;

			for (var x = 0; x < count; x++)
			{
				if (mask[maskOffset + x] != 0)
				{
					srcA = (byte) ((color >> 8) & 0xff);

					if (mask[maskOffset + x] < 0xff)
						srcA = (byte) ((srcA * mask[maskOffset + x] + 0xff) >> 8);

					if (srcA != 0)
					{
						srcPremul = (byte) ((srcGray*srcA + 0xff) >> 8);
						dstGray = dest[destOffset + 2*x];
						dstA = dest[destOffset + 2*x + 1];
						dstPremul = (byte) ((dstGray*dstA + 0xff) >> 8);

						var invSrcA = (byte) (0xff - srcA);
						var invDstA = (byte) (0xff - dstA);
						dstGray = (byte) ((srcPremul*dstPremul + srcPremul*invDstA + dstPremul*invSrcA + 0xff) >> 8);
						dstA = (byte) (srcA + dstA - ((srcA*dstA + 0xff) >> 8));
						// Capped at 255 because rounding in the premultiplied steps can make the
						// quotient exceed one byte.
						dstGray = (byte) System.Math.Min(0xff, dstGray*0xff/dstA);

						dest[destOffset + 2*x] = dstGray;
						dest[destOffset + 2*x + 1] = dstA;
					}
				}
			}
		}
	}
}
