/*
 * Blends spans with an integer per-channel formula. Where s·Da + d·Sa ≤ Sa·Da a channel becomes
 * s·(1−Da) + d·(1−Sa); otherwise Sa·(s·Da + d·Sa − Sa·Da)/s is added to those same terms. Products
 * of two bytes are brought back to byte scale by a right shift of 8, with a +255 bias where
 * rounding up is wanted. Source alpha is first scaled by the mask, and pixels with a zero mask or
 * zero scaled alpha are skipped. Layouts that store destination alpha get Sa + Da − Sa·Da back;
 * the RGB and gray layouts take Da as 255.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class StoreEditor : ControlInfo
	{
		public StoreEditor ()
		{
		}

		/// <summary>
		/// Source and destination are ARGB ints: alpha in bits 24–31, red 16–23, green 8–15 and
		/// blue 0–7. The blended pixel is written back into destination in place; source is only
		/// read.
		/// </summary>
		internal override void DisposeResource(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstA;
			byte dstR;
			byte dstG;
			byte dstB;
			byte srcA;
			byte srcR;
			byte srcG;
			byte srcB;
			int dstTermR;
			int dstTermG;
			int dstTermB;
			int srcTermR;
			int srcTermG;
			int srcTermB;
			int alphaProduct;
			for (int i = 0; i < count; i++)
			{
				// A zero mask byte leaves the pixel as it was and skips all of the arithmetic
				// below.
				if (mask[maskOffset + i] == 0)
					continue;
				srcA = (byte)((source[sourceOffset + i] >> 24) & 0xff);
				srcR = (byte)((source[sourceOffset + i] >> 0x10) & 0xff);
				srcG = (byte)((source[sourceOffset + i] >> 8) & 0xff);
				srcB = (byte)(source[sourceOffset + i] & 0xff);
				// A mask of 255 keeps source alpha as is. Below that, (a·m + 255) >> 8
				// approximates a·m/255 rounded up: a = 255, m = 128 gives (32640 + 255) >> 8 =
				// 128. The result is zero only when a·m is zero, since any product of at least 1
				// reaches 256 after the bias.
				if (mask[maskOffset + i] < 0xff)
				{
					srcA = (byte)((srcA * mask[maskOffset + i]) + 0xff >> 8);
				}
				// The mask is nonzero here, so this skip fires only for a source pixel whose own
				// alpha is zero.
				if (srcA == 0)
					continue;
				dstA = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
				dstR = (byte)((destination[destinationOffset + i] >> 0x10) & 0xff);
				dstG = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
				dstB = (byte)(destination[destinationOffset + i] & 0xff);
				// Complements for the s·(1−Da) + d·(1−Sa) terms that both branches below share.
				byte invDstA = (byte)(0xff - dstA);
				byte invSrcA = (byte)(0xff - srcA);
				// dstTerm is d·Sa, srcTerm is s·Da and alphaProduct is Sa·Da. Each ranges from 0
				// to 65025 on the scale that the final >> 8 maps back to a byte.
				dstTermR = dstR * srcA;
				dstTermG = dstG * srcA;
				dstTermB = dstB * srcA;
				srcTermR = srcR * dstA;
				srcTermG = srcG * dstA;
				srcTermB = srcB * dstA;
				alphaProduct = srcA * dstA;
				// The division by the source channel is reached only when s*Da + d*Sa > Sa*Da.
				// With Sa > 0 that needs s > 0 or d > 0, so a zero source channel with a nonzero
				// destination channel takes the first branch instead of dividing. Values over 65535
				// are clamped before the byte cast.
				dstR = (byte)(((srcR == 0 || (srcTermR + dstTermR) <= alphaProduct) ? ((srcR * invDstA) + (dstR * invSrcA)) : System.Math.Min((((srcA * ((srcTermR + dstTermR) - alphaProduct)) / srcR) + (srcR * invDstA)) + (dstR * invSrcA) + 0xff, 0xffff)) >> 8);
				dstG = (byte)(((srcG == 0 || (srcTermG + dstTermG) <= alphaProduct) ? ((srcG * invDstA) + (dstG * invSrcA)) : System.Math.Min((((srcA * ((srcTermG + dstTermG) - alphaProduct)) / srcG) + (srcG * invDstA)) + (dstG * invSrcA) + 0xff, 0xffff)) >> 8);
				dstB = (byte)(((srcB == 0 || (srcTermB + dstTermB) <= alphaProduct) ? ((srcB * invDstA) + (dstB * invSrcA)) : System.Math.Min((((srcA * ((srcTermB + dstTermB) - alphaProduct)) / srcB) + (srcB * invDstA)) + (dstB * invSrcA) + 0xff, 0xffff)) >> 8);
				// Union alpha Sa + Da − Sa·Da/255, with the product rounded up: Sa = Da = 128
				// gives 256 − ((16384 + 255) >> 8) = 256 − 64 = 192. Because (255 − Sa)(255 − Da)
				// ≥ 0, the result never exceeds 255.
				dstA = (byte)(srcA + dstA - ((((srcA * dstA) + 0xff)) >> 8));
				// The fields do not overlap, so adding them equals combining them bitwise. An
				// alpha of 128 or more sets the sign bit of the int.
				destination[destinationOffset + i] = (dstA << 0x18) + (dstR << 0x10) + (dstG << 8) + dstB;
			}
		}

		/// <summary>
		/// Uses one packed ARGB color as the source for every pixel. Its RGB bytes are unpacked
		/// once before the loop, but alpha is re-read per pixel because the mask scaling overwrites
		/// srcA.
		/// </summary>
		internal override void DisposeResource(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstA;
			byte dstR;
			byte dstG;
			byte dstB;
			byte srcA;
			byte srcR = (byte)((color >> 0x10) & 0xff);
			byte srcG = (byte)((color >> 8) & 0xff);
			byte srcB = (byte)(color & 0xff);
			int dstTermR;
			int dstTermG;
			int dstTermB;
			int srcTermR;
			int srcTermG;
			int srcTermB;
			int alphaProduct;
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;
				srcA = (byte)((color >> 0x18) & 0xff);
				if (mask[maskOffset + i] < 0xff)
				{
					srcA = (byte)((srcA * mask[maskOffset + i]) + 0xff >> 8);
				}
				if (srcA == 0)
					continue;
				dstA = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
				dstR = (byte)((destination[destinationOffset + i] >> 0x10) & 0xff);
				dstG = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
				dstB = (byte)(destination[destinationOffset + i] & 0xff);
				byte invDstA = (byte)(0xff - dstA);
				byte invSrcA = (byte)(0xff - srcA);
				dstTermR = dstR * srcA;
				dstTermG = dstG * srcA;
				dstTermB = dstB * srcA;
				srcTermR = srcR * dstA;
				srcTermG = srcG * dstA;
				srcTermB = srcB * dstA;
				alphaProduct = srcA * dstA;
				dstR = (byte)(((srcR == 0 || (srcTermR + dstTermR) <= alphaProduct) ? ((srcR * invDstA) + (dstR * invSrcA)) : System.Math.Min((((srcA * ((srcTermR + dstTermR) - alphaProduct)) / srcR) + (srcR * invDstA)) + (dstR * invSrcA) + 0xff, 0xffff)) >> 8);
				dstG = (byte)(((srcG == 0 || (srcTermG + dstTermG) <= alphaProduct) ? ((srcG * invDstA) + (dstG * invSrcA)) : System.Math.Min((((srcA * ((srcTermG + dstTermG) - alphaProduct)) / srcG) + (srcG * invDstA)) + (dstG * invSrcA) + 0xff, 0xffff)) >> 8);
				dstB = (byte)(((srcB == 0 || (srcTermB + dstTermB) <= alphaProduct) ? ((srcB * invDstA) + (dstB * invSrcA)) : System.Math.Min((((srcA * ((srcTermB + dstTermB) - alphaProduct)) / srcB) + (srcB * invDstA)) + (dstB * invSrcA) + 0xff, 0xffff)) >> 8);
				dstA = (byte)(srcA + dstA - ((((srcA * dstA) + 0xff)) >> 8));
				destination[destinationOffset + i] = (dstA << 0x18) + (dstR << 0x10) + (dstG << 8) + dstB;
			}
		}

		/// <summary>
		/// In the four-byte layout pixel i occupies elements 4i to 4i+3 in R, G, B, A order, in
		/// both source and destination. i &lt;&lt; 2 and i * 4 index the same element.
		/// </summary>
		internal override void DisposeResource(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstA;
			byte dstR;
			byte dstG;
			byte dstB;
			byte srcA;
			byte srcR;
			byte srcG;
			byte srcB;
			int dstTermR;
			int dstTermG;
			int dstTermB;
			int srcTermR;
			int srcTermG;
			int srcTermB;
			int alphaProduct;
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;
				srcR = source[sourceOffset + (i * 4)];
				srcG = source[sourceOffset + ((i * 4) + 1)];
				srcB = source[sourceOffset + ((i * 4) + 2)];
				srcA = source[sourceOffset + ((i * 4) + 3)];
				if (mask[maskOffset + i] < 0xff)
				{
					srcA = (byte)((srcA * mask[maskOffset + i]) + 0xff >> 8);
				}
				if (srcA == 0)
					continue;
				dstR = destination[destinationOffset + (i << 2)];
				dstG = destination[destinationOffset + ((i * 4) + 1)];
				dstB = destination[destinationOffset + ((i * 4) + 2)];
				dstA = destination[destinationOffset + ((i * 4) + 3)];
				byte invDstA = (byte)(0xff - dstA);
				byte invSrcA = (byte)(0xff - srcA);
				dstTermR = dstR * srcA;
				dstTermG = dstG * srcA;
				dstTermB = dstB * srcA;
				srcTermR = srcR * dstA;
				srcTermG = srcG * dstA;
				srcTermB = srcB * dstA;
				alphaProduct = srcA * dstA;
				dstR = (byte)(((srcR == 0 || (srcTermR + dstTermR) <= alphaProduct) ? ((srcR * invDstA) + (dstR * invSrcA)) : System.Math.Min((((srcA * ((srcTermR + dstTermR) - alphaProduct)) / srcR) + (srcR * invDstA)) + (dstR * invSrcA) + 0xff, 0xffff)) >> 8);
				dstG = (byte)(((srcG == 0 || (srcTermG + dstTermG) <= alphaProduct) ? ((srcG * invDstA) + (dstG * invSrcA)) : System.Math.Min((((srcA * ((srcTermG + dstTermG) - alphaProduct)) / srcG) + (srcG * invDstA)) + (dstG * invSrcA) + 0xff, 0xffff)) >> 8);
				dstB = (byte)(((srcB == 0 || (srcTermB + dstTermB) <= alphaProduct) ? ((srcB * invDstA) + (dstB * invSrcA)) : System.Math.Min((((srcA * ((srcTermB + dstTermB) - alphaProduct)) / srcB) + (srcB * invDstA)) + (dstB * invSrcA) + 0xff, 0xffff)) >> 8);
				dstA = (byte)(srcA + dstA - ((((srcA * dstA) + 0xff)) >> 8));
				destination[destinationOffset + (i << 2)] = dstR;
				destination[destinationOffset + ((i * 4) + 1)] = dstG;
				destination[destinationOffset + ((i * 4) + 2)] = dstB;
				destination[destinationOffset + ((i * 4) + 3)] = dstA;
			}
		}

		/// <summary>
		/// The color arrives as a packed ARGB int but is written out in the R, G, B, A byte order
		/// of the destination.
		/// </summary>
		internal override void DisposeResource(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstA;
			byte dstR;
			byte dstG;
			byte dstB;
			byte srcA;
			byte srcR = (byte)((color >> 0x10) & 0xff);
			byte srcG = (byte)((color >> 8) & 0xff);
			byte srcB = (byte)(color & 0xff);
			int dstTermR;
			int dstTermG;
			int dstTermB;
			int srcTermR;
			int srcTermG;
			int srcTermB;
			int alphaProduct;
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;
				srcA = (byte)((color >> 0x18) & 0xff);
				if (mask[maskOffset + i] < 0xff)
				{
					srcA = (byte)((srcA * mask[maskOffset + i]) + 0xff >> 8);
				}
				if (srcA == 0)
					continue;
				dstR = destination[destinationOffset + (i << 2)];
				dstG = destination[destinationOffset + ((i * 4) + 1)];
				dstB = destination[destinationOffset + ((i * 4) + 2)];
				dstA = destination[destinationOffset + ((i * 4) + 3)];
				byte invDstA = (byte)(0xff - dstA);
				byte invSrcA = (byte)(0xff - srcA);
				dstTermR = dstR * srcA;
				dstTermG = dstG * srcA;
				dstTermB = dstB * srcA;
				srcTermR = srcR * dstA;
				srcTermG = srcG * dstA;
				srcTermB = srcB * dstA;
				alphaProduct = srcA * dstA;
				dstR = (byte)(((srcR == 0 || (srcTermR + dstTermR) <= alphaProduct) ? ((srcR * invDstA) + (dstR * invSrcA)) : System.Math.Min((((srcA * ((srcTermR + dstTermR) - alphaProduct)) / srcR) + (srcR * invDstA)) + (dstR * invSrcA) + 0xff, 0xffff)) >> 8);
				dstG = (byte)(((srcG == 0 || (srcTermG + dstTermG) <= alphaProduct) ? ((srcG * invDstA) + (dstG * invSrcA)) : System.Math.Min((((srcA * ((srcTermG + dstTermG) - alphaProduct)) / srcG) + (srcG * invDstA)) + (dstG * invSrcA) + 0xff, 0xffff)) >> 8);
				dstB = (byte)(((srcB == 0 || (srcTermB + dstTermB) <= alphaProduct) ? ((srcB * invDstA) + (dstB * invSrcA)) : System.Math.Min((((srcA * ((srcTermB + dstTermB) - alphaProduct)) / srcB) + (srcB * invDstA)) + (dstB * invSrcA) + 0xff, 0xffff)) >> 8);
				dstA = (byte)(srcA + dstA - ((((srcA * dstA) + 0xff)) >> 8));
				destination[destinationOffset + (i << 2)] = dstR;
				destination[destinationOffset + ((i * 4) + 1)] = dstG;
				destination[destinationOffset + ((i * 4) + 2)] = dstB;
				destination[destinationOffset + ((i * 4) + 3)] = dstA;
			}
		}

		/// <summary>
		/// The destination is three-byte RGB with no alpha channel, so dstA stays 255 and invDstA
		/// is 0. The s·(1−Da) terms therefore vanish and no output alpha is written. The source is
		/// four-byte RGBA.
		/// </summary>
		internal override void InsertBookmark(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstA = 0xff;
			byte dstR;
			byte dstG;
			byte dstB;
			byte srcA;
			byte srcR;
			byte srcG;
			byte srcB;
			int dstTermR;
			int dstTermG;
			int dstTermB;
			int srcTermR;
			int srcTermG;
			int srcTermB;
			int alphaProduct;
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;
				srcR = source[sourceOffset + (i * 4)];
				srcG = source[sourceOffset + ((i * 4) + 1)];
				srcB = source[sourceOffset + ((i * 4) + 2)];
				srcA = source[sourceOffset + ((i * 4) + 3)];
				if (mask[maskOffset + i] < 0xff)
				{
					srcA = (byte)((srcA * mask[maskOffset + i]) + 0xff >> 8);
				}
				if (srcA == 0)
					continue;
				dstR = destination[destinationOffset + (i * 3)];
				dstG = destination[destinationOffset + ((i * 3) + 1)];
				dstB = destination[destinationOffset + ((i * 3) + 2)];
				byte invDstA = (byte)(0xff - dstA);
				byte invSrcA = (byte)(0xff - srcA);
				dstTermR = dstR * srcA;
				dstTermG = dstG * srcA;
				dstTermB = dstB * srcA;
				srcTermR = srcR * dstA;
				srcTermG = srcG * dstA;
				srcTermB = srcB * dstA;
				alphaProduct = srcA * dstA;
				// With Da = 255 the second branch needs 255·s + d·Sa > 255·Sa, which for s = 0
				// would require d > 255, so s is never 0 at the division. The branch value grows
				// with d; at d = 255 it is 255·Sa + 255·(255 − Sa) = 65025, plus the 255 bias,
				// which stays below 65536 without a clamp.
				dstR = (byte)((((srcTermR + dstTermR) <= alphaProduct) ? ((srcR * invDstA) + (dstR * invSrcA)) : ((((srcA * ((srcTermR + dstTermR) - alphaProduct)) / srcR) + (srcR * invDstA)) + (dstR * invSrcA) + 0xff)) >> 8);
				dstG = (byte)((((srcTermG + dstTermG) <= alphaProduct) ? ((srcG * invDstA) + (dstG * invSrcA)) : ((((srcA * ((srcTermG + dstTermG) - alphaProduct)) / srcG) + (srcG * invDstA)) + (dstG * invSrcA) + 0xff)) >> 8);
				dstB = (byte)((((srcTermB + dstTermB) <= alphaProduct) ? ((srcB * invDstA) + (dstB * invSrcA)) : ((((srcA * ((srcTermB + dstTermB) - alphaProduct)) / srcB) + (srcB * invDstA)) + (dstB * invSrcA) + 0xff)) >> 8);
				destination[destinationOffset + (i * 3)] = dstR;
				destination[destinationOffset + ((i * 3) + 1)] = dstG;
				destination[destinationOffset + ((i * 3) + 2)] = dstB;
			}
		}

		/// <summary>
		/// Color form for the RGB layout. Unlike the other color forms, a partial mask scales all
		/// four color bytes, not only alpha. For that reason the channels are re-read from color at
		/// the start of every pixel.
		/// </summary>
		internal override void InsertBookmark(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstA = 0xff;
			byte dstB;
			byte dstG;
			byte dstR;
			byte srcA;
			byte srcR;
			byte srcG;
			byte srcB;
			int dstTermR;
			int dstTermG;
			int dstTermB;
			int srcTermR;
			int srcTermG;
			int srcTermB;
			int alphaProduct;
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;
				srcA = (byte)((color >> 0x18) & 0xff);
				srcR = (byte)((color >> 0x10) & 0xff);
				srcG = (byte)((color >> 8) & 0xff);
				srcB = (byte)(color & 0xff);
				if (mask[maskOffset + i] < 0xff)
				{
					// Example: a red byte of 200 under mask 128 becomes (25600 + 255) >> 8 = 100.
					srcR = (byte)((srcR * mask[maskOffset + i]) + 0xff >> 8);
					srcG = (byte)((srcG * mask[maskOffset + i]) + 0xff >> 8);
					srcB = (byte)((srcB * mask[maskOffset + i]) + 0xff >> 8);
					srcA = (byte)((srcA * mask[maskOffset + i]) + 0xff >> 8);
				}
				if (srcA == 0)
					continue;
				dstR = destination[destinationOffset + (i * 3)];
				dstG = destination[destinationOffset + ((i * 3) + 1)];
				dstB = destination[destinationOffset + ((i * 3) + 2)];
				byte invDstA = (byte)(0xff - dstA);
				byte invSrcA = (byte)(0xff - srcA);
				dstTermR = dstR * srcA;
				dstTermG = dstG * srcA;
				dstTermB = dstB * srcA;
				srcTermR = srcR * dstA;
				srcTermG = srcG * dstA;
				srcTermB = srcB * dstA;
				alphaProduct = srcA * dstA;
				dstR = (byte)((((srcTermR + dstTermR) <= alphaProduct) ? ((srcR * invDstA) + (dstR * invSrcA)) : ((((srcA * ((srcTermR + dstTermR) - alphaProduct)) / srcR) + (srcR * invDstA)) + (dstR * invSrcA) + 0xff)) >> 8);
				dstG = (byte)((((srcTermG + dstTermG) <= alphaProduct) ? ((srcG * invDstA) + (dstG * invSrcA)) : ((((srcA * ((srcTermG + dstTermG) - alphaProduct)) / srcG) + (srcG * invDstA)) + (dstG * invSrcA) + 0xff)) >> 8);
				dstB = (byte)((((srcTermB + dstTermB) <= alphaProduct) ? ((srcB * invDstA) + (dstB * invSrcA)) : ((((srcA * ((srcTermB + dstTermB) - alphaProduct)) / srcB) + (srcB * invDstA)) + (dstB * invSrcA) + 0xff)) >> 8);
				destination[destinationOffset + (i * 3)] = dstR;
				destination[destinationOffset + ((i * 3) + 1)] = dstG;
				destination[destinationOffset + ((i * 3) + 2)] = dstB;
			}
		}

		/// <summary>
		/// The destination is one gray byte per pixel with implicit alpha 255, and only that byte
		/// is written. The source is two-byte gray-plus-alpha, with gray at 2i and alpha at 2i+1.
		/// </summary>
		internal override void FreeControl(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstA = 0xff;
			byte dstGray;
			byte srcA;
			byte srcGray;
			int dstTerm;
			int srcTerm;
			int alphaProduct;
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;
				srcGray = source[sourceOffset + (i * 2)];
				srcA = source[sourceOffset + ((i * 2) + 1)];
				if (mask[maskOffset + i] < 0xff)
				{
					srcA = (byte)((srcA * mask[maskOffset + i]) + 0xff >> 8);
				}
				if (srcA == 0)
					continue;
				dstGray = destination[destinationOffset + i];
				byte invDstA = (byte)(0xff - dstA);
				byte invSrcA = (byte)(0xff - srcA);
				dstTerm = dstGray * srcA;
				srcTerm = srcGray * dstA;
				alphaProduct = srcA * dstA;
				// As in the RGB form, Da = 255 keeps srcGray nonzero whenever the division is
				// reached. It also bounds the sum at 65280, so the byte cast holds it.
				dstGray = (byte)((((srcTerm + dstTerm) <= alphaProduct) ? ((srcGray * invDstA) + (dstGray * invSrcA)) : ((((srcA * ((srcTerm + dstTerm) - alphaProduct)) / srcGray) + (srcGray * invDstA)) + (dstGray * invSrcA) + 0xff)) >> 8);
				destination[destinationOffset + i] = dstGray;
			}
		}

		/// <summary>
		/// For the gray layouts the packed color holds gray in bits 0–7 and alpha in bits 8–15;
		/// higher bits are not read.
		/// </summary>
		internal override void FreeControl(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstA = 0xff;
			byte dstGray;
			byte srcA;
			byte srcGray = (byte)(color & 0xff);
			int dstTerm;
			int srcTerm;
			int alphaProduct;
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;
				srcA = (byte)((color >> 8) & 0xff);
				if (mask[maskOffset + i] < 0xff)
				{
					srcA = (byte)((srcA * mask[maskOffset + i]) + 0xff >> 8);
				}
				if (srcA == 0)
					continue;
				dstGray = destination[destinationOffset + i];
				byte invDstA = (byte)(0xff - dstA);
				byte invSrcA = (byte)(0xff - srcA);
				dstTerm = dstGray * srcA;
				srcTerm = srcGray * dstA;
				alphaProduct = srcA * dstA;
				dstGray = (byte)((((srcTerm + dstTerm) <= alphaProduct) ? ((srcGray * invDstA) + (dstGray * invSrcA)) : ((((srcA * ((srcTerm + dstTerm) - alphaProduct)) / srcGray) + (srcGray * invDstA)) + (dstGray * invSrcA) + 0xff)) >> 8);
				destination[destinationOffset + i] = dstGray;
			}
		}

		/// <summary>
		/// The destination is two-byte gray-plus-alpha, so Da varies per pixel. Hence the
		/// zero-source guard and 65535 clamp of the ARGB forms appear again, and the merged alpha
		/// is written back at 2i+1.
		/// </summary>
		internal override void ReduceDialog(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstA;
			byte dstGray;
			byte srcA;
			byte srcGray;
			int dstTerm;
			int srcTerm;
			int alphaProduct;
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;
				srcGray = source[sourceOffset + (i * 2)];
				srcA = source[sourceOffset + ((i * 2) + 1)];
				if (mask[maskOffset + i] < 0xff)
				{
					srcA = (byte)((srcA * mask[maskOffset + i]) + 0xff >> 8);
				}
				if (srcA == 0)
					continue;
				dstGray = destination[destinationOffset + (i << 1)];
				dstA = destination[destinationOffset + ((i * 2) + 1)];
				byte invDstA = (byte)(0xff - dstA);
				byte invSrcA = (byte)(0xff - srcA);
				dstTerm = dstGray * srcA;
				srcTerm = srcGray * dstA;
				alphaProduct = srcA * dstA;
				dstGray = (byte)(((srcGray == 0 || (srcTerm + dstTerm) <= alphaProduct) ? ((srcGray * invDstA) + (dstGray * invSrcA)) : System.Math.Min((((srcA * ((srcTerm + dstTerm) - alphaProduct)) / srcGray) + (srcGray * invDstA)) + (dstGray * invSrcA) + 0xff, 0xffff)) >> 8);
				dstA = (byte)(srcA + dstA - ((((srcA * dstA) + 0xff)) >> 8));
				destination[destinationOffset + (i << 1)] = dstGray;
				destination[destinationOffset + ((i * 2) + 1)] = dstA;
			}
		}

		/// <summary>
		/// Color form of the gray-plus-alpha blend. Gray and alpha come from the low two bytes of
		/// color, and only alpha is rescaled by the mask each pixel.
		/// </summary>
		internal override void ReduceDialog(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstA;
			byte dstGray;
			byte srcA;
			byte srcGray = (byte)(color & 0xff);
			int dstTerm;
			int srcTerm;
			int alphaProduct;
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;
				srcA = (byte)((color >> 8) & 0xff);
				if (mask[maskOffset + i] < 0xff)
				{
					srcA = (byte)((srcA * mask[maskOffset + i]) + 0xff >> 8);
				}
				if (srcA == 0)
					continue;
				dstGray = destination[destinationOffset + (i << 1)];
				dstA = destination[destinationOffset + ((i * 2) + 1)];
				byte invDstA = (byte)(0xff - dstA);
				byte invSrcA = (byte)(0xff - srcA);
				dstTerm = dstGray * srcA;
				srcTerm = srcGray * dstA;
				alphaProduct = srcA * dstA;
				dstGray = (byte)(((srcGray == 0 || (srcTerm + dstTerm) <= alphaProduct) ? ((srcGray * invDstA) + (dstGray * invSrcA)) : System.Math.Min((((srcA * ((srcTerm + dstTerm) - alphaProduct)) / srcGray) + (srcGray * invDstA)) + (dstGray * invSrcA) + 0xff, 0xffff)) >> 8);
				dstA = (byte)(srcA + dstA - ((((srcA * dstA) + 0xff)) >> 8));
				destination[destinationOffset + (i << 1)] = dstGray;
				destination[destinationOffset + ((i * 2) + 1)] = dstA;
			}
		}
	}
}
