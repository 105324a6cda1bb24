/*
 * Blends a masked run of source pixels, or one packed color, into a destination span in place,
 * using a burn-style per-channel formula and, where the destination carries alpha, a rounded union
 * alpha. Each pair of overloads covers one destination layout: packed int ARGB, 4-byte RGBA,
 * 3-byte RGB taken as opaque, 1-byte single channel taken as opaque, or 2-byte value-plus-alpha.
 * Every method walks count pixels and reads one mask byte per pixel. It scales the source alpha by
 * that byte and leaves a pixel untouched when the mask or the scaled alpha is zero. No state is
 * kept between calls.
 */
namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Has no fields; each override touches only the arrays it is handed, so callers must supply
	/// dst, src and mask ranges that hold count pixels from their offsets in that overload's
	/// layout.
	/// </summary>
	internal class DiskManager : NodeEventArgs
	{
		/// <summary>
		/// Packed-int source over a packed-int destination, both 0xAARRGGBB per element, with one
		/// mask byte per element. Each channel is split out, blended on a 0..65025 product scale
		/// and shifted back down by 8 bits.
		/// </summary>
		internal override void BatchBuildLine (int[] dst, int dstOffset, int count, int[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i += 1)
			{
				byte a;
				byte r;
				byte g;
				byte b;
				// A zero mask byte skips the pixel entirely, so dst keeps its old value, alpha
				// included.
				if (mask[maskOffset + i] != 0)
				{
					// The & 0xFF keeps only the wanted byte, since >> on a negative int (alpha 128
					// or more) fills from the left with sign bits.
					byte srcA = (byte)((src[srcOffset + i] >> 24) & 0xFF);
					byte srcR = (byte)((src[srcOffset + i] >> 16) & 0xFF);
					byte srcG = (byte)((src[srcOffset + i] >> 8) & 0xFF);
					byte srcB = (byte)((src[srcOffset + i] >> 0) & 0xFF);
					// A partial mask scales alpha with round-up: srcA 255 and mask 128 give (32640
					// + 255) >> 8 = 128. Because of the +255, a nonzero alpha times a nonzero mask
					// never lands on zero. Mask 255 is skipped because it would leave alpha
					// unchanged anyway.
					if (mask[maskOffset + i] < 255)
						srcA = (byte)(((srcA * mask[maskOffset + i]) + 255) >> 8);
					if (srcA != 0)
					{
						byte dstA = (byte)((dst[dstOffset + i] >> 24) & 0xFF);
						byte dstR = (byte)((dst[dstOffset + i] >> 16) & 0xFF);
						byte dstG = (byte)((dst[dstOffset + i] >> 8) & 0xFF);
						byte dstB = (byte)((dst[dstOffset + i] >> 0) & 0xFF);
						// invDstA and invSrcA are the 1 - da and 1 - sa factors. Every product
						// below lies on a 0..65025 scale, which the final >> 8 brings back to a
						// byte.
						byte invDstA = (byte)(255 - dstA);
						byte invSrcA = (byte)(255 - srcA);
						int srcRa = srcR * dstA;
						int srcGa = srcG * dstA;
						int srcBa = srcB * dstA;
						int dstRa = dstR * srcA;
						int dstGa = dstG * srcA;
						int dstBa = dstB * srcA;
						int aa = srcA * dstA;
						// When sc*da + dc*sa stays within sa*da, or sc is zero, only the unoverlapped terms
						// sc*(1-da) + dc*(1-sa) remain. Otherwise the burn term sa*(sum -
						// sa*da)/sc is added, with +255 rounding up before the shift. The sum
						// is capped at 0xFFFF so the byte cast cannot wrap.
						r = (byte)((((srcRa + dstRa) <= aa || srcR == 0) ? (srcR * invDstA + dstR * invSrcA) : System.Math.Min((srcA * (srcRa + dstRa - aa) / srcR) + srcR * invDstA + dstR * invSrcA + 255, 0xffff)) >> 8);
						g = (byte)((((srcGa + dstGa) <= aa || srcG == 0) ? (srcG * invDstA + dstG * invSrcA) : System.Math.Min((srcA * (srcGa + dstGa - aa) / srcG) + srcG * invDstA + dstG * invSrcA + 255, 0xffff)) >> 8);
						b = (byte)((((srcBa + dstBa) <= aa || srcB == 0) ? (srcB * invDstA + dstB * invSrcA) : System.Math.Min((srcA * (srcBa + dstBa - aa) / srcB) + srcB * invDstA + dstB * invSrcA + 255, 0xffff)) >> 8);
						// Union alpha with round-up: srcA 128 and dstA 128 give 128 + 128 -
						// ((16384 + 255) >> 8) = 256 - 64 = 192. For any two byte alphas the
						// result stays within 0..255.
						a = (byte)(srcA + dstA - ((srcA * dstA + 0xFF) >> 8));
						// Repacks as 0xAARRGGBB. An alpha of 128 or more sets the sign bit, so the
						// stored int is negative but carries the intended bits.
						dst[dstOffset + i] = (a << 24) + (r << 16) + (g << 8) + b;
					}
				}
			}
		}

		/// <summary>
		/// Same blend, with one packed 0xAARRGGBB color as the source for every pixel. Its colour
		/// bytes are split once, before the loop.
		/// </summary>
		internal override void BatchBuildLine (int[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte a;
			byte r;
			byte g;
			byte b;
			byte srcA;
			byte srcR = (byte)((color >> 16) & 0xFF);
			byte srcG = (byte)((color >> 8) & 0xFF);
			byte srcB = (byte)((color >> 0) & 0xFF);
			for (int i = 0; i < count; i += 1)
			{
				if (mask[maskOffset + i] != 0)
				{
					// srcA is reloaded from color on each pixel because the mask scaling below
					// overwrites it. Loading it once outside the loop would carry one pixel's
					// scaled alpha into the next.
					srcA = (byte)((color >> 24) & 0xFF);
					if (mask[maskOffset + i] < 255)
						srcA = (byte)(((srcA*mask[maskOffset + i]) + 255) >> 8);
					if (srcA != 0)
					{
						byte dstA = (byte)((dst[dstOffset + i] >> 24) & 0xFF);
						byte dstR = (byte)((dst[dstOffset + i] >> 16) & 0xFF);
						byte dstG = (byte)((dst[dstOffset + i] >> 8) & 0xFF);
						byte dstB = (byte)((dst[dstOffset + i] >> 0) & 0xFF);
						byte invDstA = (byte)(255 - dstA);
						byte invSrcA = (byte)(255 - srcA);
						int srcRa = srcR * dstA;
						int srcGa = srcG * dstA;
						int srcBa = srcB * dstA;
						int dstRa = dstR * srcA;
						int dstGa = dstG * srcA;
						int dstBa = dstB * srcA;
						int aa = srcA * dstA;
						r = (byte)((((srcRa + dstRa) <= aa || srcR == 0) ? (srcR * invDstA + dstR * invSrcA) : System.Math.Min((srcA * (srcRa + dstRa - aa) / srcR) + srcR * invDstA + dstR * invSrcA + 255, 0xffff)) >> 8);
						g = (byte)((((srcGa + dstGa) <= aa || srcG == 0) ? (srcG * invDstA + dstG * invSrcA) : System.Math.Min((srcA * (srcGa + dstGa - aa) / srcG) + srcG * invDstA + dstG * invSrcA + 255, 0xffff)) >> 8);
						b = (byte)((((srcBa + dstBa) <= aa || srcB == 0) ? (srcB * invDstA + dstB * invSrcA) : System.Math.Min((srcA * (srcBa + dstBa - aa) / srcB) + srcB * invDstA + dstB * invSrcA + 255, 0xffff)) >> 8);
						a = (byte)(srcA + dstA - ((srcA * dstA + 0xFF) >> 8));
						dst[dstOffset + i] = (a << 24) + (r << 16) + (g << 8) + b;
					}
				}
			}
		}

		/// <summary>
		/// Byte-array form: src and dst hold 4 bytes per pixel in R, G, B, A order starting at 4*i,
		/// while mask keeps one byte per pixel at i.
		/// </summary>
		internal override void BatchBuildLine (byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i += 1)
			{
				byte a;
				byte r;
				byte g;
				byte b;
				if (mask[maskOffset + i] != 0)
				{
					byte srcR = src[srcOffset + 4*i];
					byte srcG = src[srcOffset + 4*i + 1];
					byte srcB = src[srcOffset + 4*i + 2];
					byte srcA = src[srcOffset + 4*i + 3];
					if (mask[maskOffset + i] < 255)
						srcA = (byte)(((srcA * mask[maskOffset + i]) + 255) >> 8);
					if (srcA != 0)
					{
						byte dstR = dst[dstOffset + 4*i];
						byte dstG = dst[dstOffset + 4*i + 1];
						byte dstB = dst[dstOffset + 4*i + 2];
						byte dstA = dst[dstOffset + 4*i + 3];
						byte invDstA = (byte)(255 - dstA);
						byte invSrcA = (byte)(255 - srcA);
						int srcRa = srcR * dstA;
						int srcGa = srcG * dstA;
						int srcBa = srcB * dstA;
						int dstRa = dstR * srcA;
						int dstGa = dstG * srcA;
						int dstBa = dstB * srcA;
						int aa = srcA * dstA;
						r = (byte)((((srcRa + dstRa) <= aa || srcR == 0) ? (srcR * invDstA + dstR * invSrcA) : System.Math.Min((srcA * (srcRa + dstRa - aa) / srcR) + srcR * invDstA + dstR * invSrcA + 255, 0xffff)) >> 8);
						g = (byte)((((srcGa + dstGa) <= aa || srcG == 0) ? (srcG * invDstA + dstG * invSrcA) : System.Math.Min((srcA * (srcGa + dstGa - aa) / srcG) + srcG * invDstA + dstG * invSrcA + 255, 0xffff)) >> 8);
						b = (byte)((((srcBa + dstBa) <= aa || srcB == 0) ? (srcB * invDstA + dstB * invSrcA) : System.Math.Min((srcA * (srcBa + dstBa - aa) / srcB) + srcB * invDstA + dstB * invSrcA + 255, 0xffff)) >> 8);
						a = (byte)(srcA + dstA - ((srcA * dstA + 0xFF) >> 8));
						dst[dstOffset + 4*i] = r;
						dst[dstOffset + 4*i + 1] = g;
						dst[dstOffset + 4*i + 2] = b;
						dst[dstOffset + 4*i + 3] = a;
					}
				}
			}
		}

		/// <summary>
		/// Packed color blended into a 4-byte R, G, B, A destination. srcA is reloaded each pixel
		/// for the same reason as in the int-array color form.
		/// </summary>
		internal override void BatchBuildLine (byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte a;
			byte r;
			byte g;
			byte b;
			byte srcA;
			byte srcR = (byte)((color >> 16) & 0xFF);
			byte srcG = (byte)((color >> 8) & 0xFF);
			byte srcB = (byte)((color >> 0) & 0xFF);
			for (int i = 0; i < count; i += 1)
			{
				if (mask[maskOffset + i] != 0)
				{
					srcA = (byte)((color >> 24) & 0xFF);
					if (mask[maskOffset + i] < 255)
						srcA = (byte)(((srcA*mask[maskOffset + i]) + 255) >> 8);
					if (srcA != 0)
					{
						byte dstR = dst[dstOffset + 4*i];
						byte dstG = dst[dstOffset + 4*i + 1];
						byte dstB = dst[dstOffset + 4*i + 2];
						byte dstA = dst[dstOffset + 4*i + 3];
						byte invDstA = (byte)(255 - dstA);
						byte invSrcA = (byte)(255 - srcA);
						int srcRa = srcR * dstA;
						int srcGa = srcG * dstA;
						int srcBa = srcB * dstA;
						int dstRa = dstR * srcA;
						int dstGa = dstG * srcA;
						int dstBa = dstB * srcA;
						int aa = srcA * dstA;
						r = (byte)((((srcRa + dstRa) <= aa || srcR == 0) ? (srcR * invDstA + dstR * invSrcA) : System.Math.Min((srcA * (srcRa + dstRa - aa) / srcR) + srcR * invDstA + dstR * invSrcA + 255, 0xffff)) >> 8);
						g = (byte)((((srcGa + dstGa) <= aa || srcG == 0) ? (srcG * invDstA + dstG * invSrcA) : System.Math.Min((srcA * (srcGa + dstGa - aa) / srcG) + srcG * invDstA + dstG * invSrcA + 255, 0xffff)) >> 8);
						b = (byte)((((srcBa + dstBa) <= aa || srcB == 0) ? (srcB * invDstA + dstB * invSrcA) : System.Math.Min((srcA * (srcBa + dstBa - aa) / srcB) + srcB * invDstA + dstB * invSrcA + 255, 0xffff)) >> 8);
						a = (byte)(srcA + dstA - ((srcA * dstA + 0xFF) >> 8));
						dst[dstOffset + 4*i] = r;
						dst[dstOffset + 4*i + 1] = g;
						dst[dstOffset + 4*i + 2] = b;
						dst[dstOffset + 4*i + 3] = a;
					}
				}
			}
		}

		/// <summary>
		/// Blends 4-byte R, G, B, A source pixels into a 3-byte destination that has no alpha and
		/// is treated as fully opaque, with dstA held at 0xFF. Only the three colour bytes are
		/// written back.
		/// </summary>
		internal override void ReduceSelection (byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			byte dstA = 0xFF;
			for (int i = 0; i < count; i += 1)
			{
				byte r;
				byte g;
				byte b;
				if (mask[maskOffset + i] != 0)
				{
					byte srcR = src[srcOffset + 4*i];
					byte srcG = src[srcOffset + 4*i + 1];
					byte srcB = src[srcOffset + 4*i + 2];
					byte srcA = src[srcOffset + 4*i + 3];
					if (mask[maskOffset + i] < 255)
						srcA = (byte)(((srcA * mask[maskOffset + i]) + 255) >> 8);
					if (srcA != 0)
					{
						r = dst[dstOffset + 3*i + 0];
						g = dst[dstOffset + 3*i + 1];
						b = dst[dstOffset + 3*i + 2];
						// With dstA at 255, invDstA is 0, so the sc*(1 - da) term drops out of
						// every channel.
						byte invDstA = (byte)(255 - dstA);
						byte invSrcA = (byte)(255 - srcA);
						int srcRa = srcR * dstA;
						int srcGa = srcG * dstA;
						int srcBa = srcB * dstA;
						int dstRa = r * srcA;
						int dstGa = g * srcA;
						int dstBa = b * srcA;
						int aa = srcA * dstA;
						// This version has no zero test and no 0xFFFF cap, and dstA at 255 keeps
						// both cases in range. A zero srcR turns the test into r*srcA <= srcA*255,
						// which always holds, so the division never runs with srcR 0. The second
						// branch sums to at most 65280, which shifts down to 255.
						r = (byte)((((srcRa + dstRa) <= aa) ? (srcR * invDstA + r * invSrcA) : ((srcA * (srcRa + dstRa - aa) / srcR) + srcR * invDstA + r * invSrcA + 255)) >> 8);
						g = (byte)((((srcGa + dstGa) <= aa) ? (srcG * invDstA + g * invSrcA) : ((srcA * (srcGa + dstGa - aa) / srcG) + srcG * invDstA + g * invSrcA + 255)) >> 8);
						b = (byte)((((srcBa + dstBa) <= aa) ? (srcB * invDstA + b * invSrcA) : ((srcA * (srcBa + dstBa - aa) / srcB) + srcB * invDstA + b * invSrcA + 255)) >> 8);
						dst[dstOffset + 3*i + 0] = r;
						dst[dstOffset + 3*i + 1] = g;
						dst[dstOffset + 3*i + 2] = b;
					}
				}
			}
		}

		/// <summary>
		/// Packed color into the opaque 3-byte destination. Unlike the other color overloads in
		/// this class, a partial mask here scales the R, G and B bytes as well as alpha.
		/// </summary>
		internal override void ReduceSelection (byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstA = 0xFF;
			byte r;
			byte g;
			byte b;
			byte srcA;
			byte srcR;
			byte srcG;
			byte srcB;
			byte colorR = (byte)((color >> 16) & 0xFF);
			byte colorG = (byte)((color >> 8) & 0xFF);
			byte colorB = (byte)((color >> 0) & 0xFF);
			for (int i = 0; i < count; i += 1)
			{
				if (mask[maskOffset + i] != 0)
				{
					// All four source bytes are reset from the color on each pixel, since the
					// scaling below overwrites them.
					srcA = (byte)((color >> 24) & 0xFF);
					srcR = colorR;
					srcG = colorG;
					srcB = colorB;
					if (mask[maskOffset + i] < 255)
					{
						// + binds tighter than >>, so this reads ((srcR*mask) + 255) >> 8. With
						// mask 128, a red of 200 becomes (25600 + 255) >> 8 = 100.
						srcR = (byte)((srcR*mask[maskOffset + i]) + 255 >> 8);
						srcG = (byte)((srcG*mask[maskOffset + i]) + 255 >> 8);
						srcB = (byte)((srcB*mask[maskOffset + i]) + 255 >> 8);
						srcA = (byte)((srcA*mask[maskOffset + i]) + 255 >> 8);
					}
					if (srcA != 0)
					{
						r = dst[dstOffset + 3*i + 0];
						g = dst[dstOffset + 3*i + 1];
						b = dst[dstOffset + 3*i + 2];
						byte invDstA = (byte)(255 - dstA);
						byte invSrcA = (byte)(255 - srcA);
						int srcRa = srcR * dstA;
						int srcGa = srcG * dstA;
						int srcBa = srcB * dstA;
						int dstRa = r * srcA;
						int dstGa = g * srcA;
						int dstBa = b * srcA;
						int aa = srcA * dstA;
						r = (byte)((((srcRa + dstRa) <= aa) ? (srcR * invDstA + r * invSrcA) : ((srcA * (srcRa + dstRa - aa) / srcR) + srcR * invDstA + r * invSrcA + 255)) >> 8);
						g = (byte)((((srcGa + dstGa) <= aa) ? (srcG * invDstA + g * invSrcA) : ((srcA * (srcGa + dstGa - aa) / srcG) + srcG * invDstA + g * invSrcA + 255)) >> 8);
						b = (byte)((((srcBa + dstBa) <= aa) ? (srcB * invDstA + b * invSrcA) : ((srcA * (srcBa + dstBa - aa) / srcB) + srcB * invDstA + b * invSrcA + 255)) >> 8);
						dst[dstOffset + 3*i + 0] = r;
						dst[dstOffset + 3*i + 1] = g;
						dst[dstOffset + 3*i + 2] = b;
					}
				}
			}
		}

		/// <summary>
		/// Single-channel form: src holds 2 bytes per pixel, a value at 2*i and its alpha at 2*i +
		/// 1. dst holds one byte per pixel, treated as opaque, so only that byte is blended and
		/// written.
		/// </summary>
		internal override void ExitXmlFile (byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			byte dstA = 0xFF;
			for (int i = 0; i < count; i += 1)
			{
				byte x;
				if (mask[maskOffset + i] != 0)
				{
					byte srcW = src[srcOffset + 2*i];
					byte srcA = src[srcOffset + 2*i + 1];
					if (mask[maskOffset + i] < 255)
						srcA = (byte)(((srcA * mask[maskOffset + i]) + 255) >> 8);
					if (srcA != 0)
					{
						x = dst[dstOffset + i];
						byte invDstA = (byte)(255 - dstA);
						byte invSrcA = (byte)(255 - srcA);
						int srcAa = srcW * dstA;
						int dstAa = x * srcA;
						int aa = srcA * dstA;
						// As in the 3-byte form, dstA 255 sends a zero srcW to the first branch
						// (x*srcA <= srcA*255), so the division by srcW runs only when srcW is
						// nonzero.
						x = (byte)((((srcAa + dstAa) <= aa) ? (srcW * invDstA + x * invSrcA) : ((srcA * (srcAa + dstAa - aa) / srcW) + srcW * invDstA + x * invSrcA + 255)) >> 8);
						dst[dstOffset + i] = x;
					}
				}
			}
		}

		/// <summary>
		/// Color form for the single-channel destination. Bits 8..15 of color act as the source
		/// alpha (srcW) and bits 0..7 as the value (srcV); higher bits are not read.
		/// </summary>
		internal override void ExitXmlFile (byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstA = 0xFF;
			byte x;
			byte srcA;
			byte srcW = (byte)((color >> 8) & 0xFF);
			byte srcV = (byte)((color >> 0) & 0xFF);
			for (int i = 0; i < count; i += 1)
			{
				if (mask[maskOffset + i] != 0)
				{
					srcA = srcW;
					if (mask[maskOffset + i] < 255)
						srcA = (byte)(((srcA*mask[maskOffset + i]) + 255) >> 8);
					if (srcA != 0)
					{
						x = dst[dstOffset + i];
						byte invDstA = (byte)(255 - dstA);
						byte invSrcA = (byte)(255 - srcA);
						int srcAa = srcV * dstA;
						int dstAa = x * srcA;
						int aa = srcA * dstA;
						x = (byte)((((srcAa + dstAa) <= aa) ? (srcV * invDstA + x * invSrcA) : ((srcA * (srcAa + dstAa - aa) / srcV) + srcV * invDstA + x * invSrcA + 255)) >> 8);
						dst[dstOffset + i] = x;
					}
				}
			}
		}

		/// <summary>
		/// Two-byte value-plus-alpha destination. This form reads dst's own alpha, so a zero srcW
		/// with v above a would fail the first test; the srcW == 0 check and the 0xFFFF cap keep
		/// that case in range. The method writes back a union alpha as well as the value.
		/// </summary>
		internal override void ShowEditor (byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			{
				byte a;
				byte v;
				for (int i = 0; i < count; i += 1)
				{
					if (mask[maskOffset + i] != 0)
					{
						byte srcW = src[srcOffset + 2*i];
						byte srcA = src[srcOffset + 2*i + 1];
						if (mask[maskOffset + i] < 255)
							srcA = (byte)(((srcA * mask[maskOffset + i]) + 255) >> 8);
						if (srcA != 0)
						{
							v = dst[dstOffset + 2*i];
							a = dst[dstOffset + 2*i + 1];
							byte invDstA = (byte)(255 - a);
							byte invSrcA = (byte)(255 - srcA);
							int srcAa = srcW * a;
							int dstAa = v * srcA;
							int aa = srcA * a;
							v = (byte)((((srcAa + dstAa) <= aa || srcW == 0) ? (srcW * invDstA + v * invSrcA) : System.Math.Min((srcA * (srcAa + dstAa - aa) / srcW) + srcW * invDstA + v * invSrcA + 255, 0xffff)) >> 8);
							// (srcA*a + 255) >> 8 is the ceiling of srcA*a/256, so this is the
							// same rounded union alpha as the 4-channel forms.
							a = (byte)(srcA + a - ((srcA * a + 255) >> 8));
							dst[dstOffset + 2*i] = v;
							dst[dstOffset + 2*i + 1] = a;
						}
					}
				}
			}
		}

		/// <summary>
		/// Color form of the two-byte blend: bits 8..15 of color are the alpha and bits 0..7 the
		/// value, as in the single-channel color form.
		/// </summary>
		internal override void ShowEditor (byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte v;
			byte a;
			byte srcA;
			byte srcW = (byte)((color >> 8) & 0xFF);
			byte srcV = (byte)((color >> 0) & 0xFF);
			for (int i = 0; i < count; i += 1)
			{
				if (mask[maskOffset + i] != 0)
				{
					srcA = srcW;
					if (mask[maskOffset + i] < 255)
						srcA = (byte)(((srcA*mask[maskOffset + i]) + 255) >> 8);
					if (srcA != 0)
					{
						v = dst[dstOffset + 2*i];
						a = dst[dstOffset + 2*i + 1];
						byte invDstA = (byte)(255 - a);
						byte invSrcA = (byte)(255 - srcA);
						int srcAa = srcV * a;
						int dstAa = v * srcA;
						int aa = srcA * a;
						v = (byte)((((srcAa + dstAa) <= aa || srcV == 0) ? (srcV * invDstA + v * invSrcA) : System.Math.Min((srcA * (srcAa + dstAa - aa) / srcV) + srcV * invDstA + v * invSrcA + 255, 0xffff)) >> 8);
						a = (byte)(srcA + a - ((srcA * a + 255) >> 8));
						dst[dstOffset + 2*i] = v;
						dst[dstOffset + 2*i + 1] = a;
					}
				}
			}
		}
	}
}
