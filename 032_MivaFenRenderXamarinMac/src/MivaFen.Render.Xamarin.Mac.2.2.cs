/*
 * Blends a source row, given either as per-pixel values or as one constant colour, into a
 * destination row in place under a per-pixel coverage mask. Where both layers cover a pixel, each
 * colour channel keeps the larger of the two contributions, each weighted by the other layer's
 * alpha, and adds the parts where only one layer covers it. Every overload walks count pixels and
 * skips any pixel whose mask byte is 0 or whose mask-scaled source alpha is 0. It premultiplies
 * both sides with the rounding (x * a + 255) >> 8, combines them and writes the result back. The
 * overloads differ only in pixel layout: packed ARGB ints, RGBA bytes, opaque RGB bytes,
 * gray-alpha byte pairs and opaque single gray bytes.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Implements BatchBuildMenu, DisposeAssistant, ReplaceView and SplitAddin from DeploymentScope
	/// with the same max-based blend. It holds no fields, so calls don't depend on one another or
	/// on their order.
	/// </summary>
	internal class DirectoryTable : DeploymentScope
	{
		public DirectoryTable()
		{
		}

		/// <summary>
		/// Packed ARGB ints on both sides, with alpha in bits 24-31, then red, green and blue.
		/// Indices are destinationOffset + i, sourceOffset + i and maskOffset + i, so each array
		/// must hold count entries past its offset. Otherwise the loop throws partway through, and
		/// pixels before that point are already rewritten.
		/// </summary>
		internal override void BatchBuildMenu(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstAlpha;
			byte dstRed;
			byte dstGreen;
			byte dstBlue;
			byte dstRedPremul;
			byte dstGreenPremul;
			byte dstBluePremul;
			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;
			byte srcRedPremul;
			byte srcGreenPremul;
			byte srcBluePremul;
			int i = 0;
			while (i < count)
			{
				// A zero mask byte means no coverage: the pixel is left exactly as it was, and
				// neither source nor destination is read.
				if (mask[maskOffset + i] != 0)
				{
					// The & 255 after each shift keeps the value in 0..255 so the byte cast can't
					// overflow even in a checked context. This matters because >> on int is
					// arithmetic, and a pixel with alpha 128 or more is a negative int whose shift
					// fills with sign bits.
					srcAlpha = (byte)(source[sourceOffset + i] >> 24 & 255);
					srcRed = (byte)(source[sourceOffset + i] >> 16 & 255);
					srcGreen = (byte)(source[sourceOffset + i] >> 8 & 255);
					srcBlue = (byte)(source[sourceOffset + i] & 255);
					// Full coverage (255) keeps the source alpha as is, and partial coverage
					// scales it. For example, alpha 200 under mask 128 gives (25600 + 255) >> 8 =
					// 25855 >> 8 = 100.
					if (mask[maskOffset + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
					}
					// The +255 rounding keeps any nonzero alpha under a nonzero mask at 1 or more
					// (1 * 1 + 255 = 256, and 256 >> 8 = 1). So this test only skips pixels whose
					// own source alpha is 0.
					if (srcAlpha != 0)
					{
						// (c * a + 255) >> 8 approximates c * a / 255 and is exact at the ends.
						// For example, 255 * 255 gives (65025 + 255) >> 8 = 255, and 0 * a gives
						// 255 >> 8 = 0.
						srcRedPremul = (byte)(srcRed * srcAlpha + 255 >> 8);
						srcGreenPremul = (byte)(srcGreen * srcAlpha + 255 >> 8);
						srcBluePremul = (byte)(srcBlue * srcAlpha + 255 >> 8);
						dstAlpha = (byte)(destination[destinationOffset + i] >> 24 & 255);
						dstRed = (byte)(destination[destinationOffset + i] >> 16 & 255);
						dstGreen = (byte)(destination[destinationOffset + i] >> 8 & 255);
						dstBlue = (byte)(destination[destinationOffset + i] & 255);
						dstRedPremul = (byte)(dstRed * dstAlpha + 255 >> 8);
						dstGreenPremul = (byte)(dstGreen * dstAlpha + 255 >> 8);
						dstBluePremul = (byte)(dstBlue * dstAlpha + 255 >> 8);
						// The complements weight the regions where only one layer covers the
						// pixel. An opaque layer's complement is 0, which drops the other layer's
						// solo term.
						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						// Each channel is max(Sc * Da, Dc * Sa) + Sc * (255 - Da) + Dc * (255 -
						// Sa) on premultiplied values, rescaled with the same +255 >> 8. Take both
						// layers opaque, source red 200 and destination red 100. The premultiplied
						// values stay 200 and 100 and both complements are 0, so (max(51000,
						// 25500) + 255) >> 8 = 200, the larger of the two.
						dstRed = (byte)((Math.Max(srcRedPremul * dstAlpha, dstRedPremul * srcAlpha) + srcRedPremul * invDstAlpha + dstRedPremul * invSrcAlpha + 255) >> 8);
						dstGreen = (byte)((Math.Max(srcGreenPremul * dstAlpha, dstGreenPremul * srcAlpha) + srcGreenPremul * invDstAlpha + dstGreenPremul * invSrcAlpha + 255) >> 8);
						dstBlue = (byte)((Math.Max(srcBluePremul * dstAlpha, dstBluePremul * srcAlpha) + srcBluePremul * invDstAlpha + dstBluePremul * invSrcAlpha + 255) >> 8);
						// Result alpha is Sa + Da - Sa * Da. For example, Sa 128 over Da 255 gives
						// 128 + 255 - ((32640 + 255) >> 8) = 128 + 255 - 128 = 255, so an opaque
						// destination stays opaque.
						dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
						// The four byte fields don't overlap, so + acts like |. Alpha of 128 or
						// more in bits 24-31 makes the stored int negative, which the unpacking
						// above already handles.
						destination[destinationOffset + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
					}
				}
				i++;
			}
		}

		/// <summary>
		/// Constant-colour form of the ARGB-int overload. Color is one packed ARGB value applied to
		/// every masked pixel, so no source array or offset is needed.
		/// </summary>
		internal override void BatchBuildMenu(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstAlpha;
			byte dstRed;
			byte dstGreen;
			byte dstBlue;
			byte dstRedPremul;
			byte dstGreenPremul;
			byte dstBluePremul;
			byte srcAlpha;
			// The colour's RGB bytes are the same for the whole row, so they are split once before
			// the loop.
			byte srcRed = (byte)(color >> 16 & 255);
			byte srcGreen = (byte)(color >> 8 & 255);
			byte srcBlue = (byte)(color & 255);
			byte srcRedPremul;
			byte srcGreenPremul;
			byte srcBluePremul;
			int i = 0;
			while (i < count)
			{
				if (mask[maskOffset + i] != 0)
				{
					// Alpha is re-read from color on every pixel because the mask scaling below
					// overwrites srcAlpha for the pixel before.
					srcAlpha = (byte)(color >> 24 & 255);
					if (mask[maskOffset + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						srcRedPremul = (byte)(srcRed * srcAlpha + 255 >> 8);
						srcGreenPremul = (byte)(srcGreen * srcAlpha + 255 >> 8);
						srcBluePremul = (byte)(srcBlue * srcAlpha + 255 >> 8);
						dstAlpha = (byte)(destination[destinationOffset + i] >> 24 & 255);
						dstRed = (byte)(destination[destinationOffset + i] >> 16 & 255);
						dstGreen = (byte)(destination[destinationOffset + i] >> 8 & 255);
						dstBlue = (byte)(destination[destinationOffset + i] & 255);
						dstRedPremul = (byte)(dstRed * dstAlpha + 255 >> 8);
						dstGreenPremul = (byte)(dstGreen * dstAlpha + 255 >> 8);
						dstBluePremul = (byte)(dstBlue * dstAlpha + 255 >> 8);
						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						dstRed = (byte)((Math.Max(srcRedPremul * dstAlpha, dstRedPremul * srcAlpha) + srcRedPremul * invDstAlpha + dstRedPremul * invSrcAlpha + 255) >> 8);
						dstGreen = (byte)((Math.Max(srcGreenPremul * dstAlpha, dstGreenPremul * srcAlpha) + srcGreenPremul * invDstAlpha + dstGreenPremul * invSrcAlpha + 255) >> 8);
						dstBlue = (byte)((Math.Max(srcBluePremul * dstAlpha, dstBluePremul * srcAlpha) + srcBluePremul * invDstAlpha + dstBluePremul * invSrcAlpha + 255) >> 8);
						dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
						destination[destinationOffset + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
					}
				}
				i++;
			}
		}

		/// <summary>
		/// In the RGBA byte layout, pixel i occupies four bytes from offset + 4 * i in red, green,
		/// blue, alpha order, while the mask keeps one byte per pixel at maskOffset + i. Source and
		/// destination each need 4 * count bytes past their offsets.
		/// </summary>
		internal override void BatchBuildMenu(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstAlpha;
			byte dstRed;
			byte dstGreen;
			byte dstBlue;
			byte dstRedPremul;
			byte dstGreenPremul;
			byte dstBluePremul;
			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;
			byte srcRedPremul;
			byte srcGreenPremul;
			byte srcBluePremul;
			int i = 0;
			while (i < count)
			{
				if (mask[maskOffset + i] != 0)
				{
					srcRed = source[sourceOffset + 4 * i];
					srcGreen = source[sourceOffset + 4 * i + 1];
					srcBlue = source[sourceOffset + 4 * i + 2];
					srcAlpha = source[sourceOffset + 4 * i + 3];
					if (mask[maskOffset + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						srcRedPremul = (byte)(srcRed * srcAlpha + 255 >> 8);
						srcGreenPremul = (byte)(srcGreen * srcAlpha + 255 >> 8);
						srcBluePremul = (byte)(srcBlue * srcAlpha + 255 >> 8);
						dstRed = destination[destinationOffset + 4 * i];
						dstGreen = destination[destinationOffset + 4 * i + 1];
						dstBlue = destination[destinationOffset + 4 * i + 2];
						dstAlpha = destination[destinationOffset + 4 * i + 3];
						dstRedPremul = (byte)(dstRed * dstAlpha + 255 >> 8);
						dstGreenPremul = (byte)(dstGreen * dstAlpha + 255 >> 8);
						dstBluePremul = (byte)(dstBlue * dstAlpha + 255 >> 8);
						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						dstRed = (byte)((Math.Max(srcRedPremul * dstAlpha, dstRedPremul * srcAlpha) + srcRedPremul * invDstAlpha + dstRedPremul * invSrcAlpha + 255) >> 8);
						dstGreen = (byte)((Math.Max(srcGreenPremul * dstAlpha, dstGreenPremul * srcAlpha) + srcGreenPremul * invDstAlpha + dstGreenPremul * invSrcAlpha + 255) >> 8);
						dstBlue = (byte)((Math.Max(srcBluePremul * dstAlpha, dstBluePremul * srcAlpha) + srcBluePremul * invDstAlpha + dstBluePremul * invSrcAlpha + 255) >> 8);
						dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
						// Channels are written back in the same R, G, B, A order they were read.
						destination[destinationOffset + 4 * i] = dstRed;
						destination[destinationOffset + 4 * i + 1] = dstGreen;
						destination[destinationOffset + 4 * i + 2] = dstBlue;
						destination[destinationOffset + 4 * i + 3] = dstAlpha;
					}
				}
				i++;
			}
		}

		/// <summary>
		/// Constant colour into RGBA bytes. Color is still a packed ARGB int, so its bytes are
		/// taken out by shifting rather than read in RGBA order.
		/// </summary>
		internal override void BatchBuildMenu(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstAlpha;
			byte dstRed;
			byte dstGreen;
			byte dstBlue;
			byte dstRedPremul;
			byte dstGreenPremul;
			byte dstBluePremul;
			byte srcAlpha;
			// The RGB bytes are fixed for the row, and alpha is re-read per pixel below because
			// the mask step overwrites it.
			byte srcRed = (byte)(color >> 16 & 255);
			byte srcGreen = (byte)(color >> 8 & 255);
			byte srcBlue = (byte)(color & 255);
			byte srcRedPremul;
			byte srcGreenPremul;
			byte srcBluePremul;
			int i = 0;
			while (i < count)
			{
				if (mask[maskOffset + i] != 0)
				{
					srcAlpha = (byte)(color >> 24 & 255);
					if (mask[maskOffset + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						srcRedPremul = (byte)(srcRed * srcAlpha + 255 >> 8);
						srcGreenPremul = (byte)(srcGreen * srcAlpha + 255 >> 8);
						srcBluePremul = (byte)(srcBlue * srcAlpha + 255 >> 8);
						dstRed = destination[destinationOffset + 4 * i];
						dstGreen = destination[destinationOffset + 4 * i + 1];
						dstBlue = destination[destinationOffset + 4 * i + 2];
						dstAlpha = destination[destinationOffset + 4 * i + 3];
						dstRedPremul = (byte)(dstRed * dstAlpha + 255 >> 8);
						dstGreenPremul = (byte)(dstGreen * dstAlpha + 255 >> 8);
						dstBluePremul = (byte)(dstBlue * dstAlpha + 255 >> 8);
						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						dstRed = (byte)((Math.Max(srcRedPremul * dstAlpha, dstRedPremul * srcAlpha) + srcRedPremul * invDstAlpha + dstRedPremul * invSrcAlpha + 255) >> 8);
						dstGreen = (byte)((Math.Max(srcGreenPremul * dstAlpha, dstGreenPremul * srcAlpha) + srcGreenPremul * invDstAlpha + dstGreenPremul * invSrcAlpha + 255) >> 8);
						dstBlue = (byte)((Math.Max(srcBluePremul * dstAlpha, dstBluePremul * srcAlpha) + srcBluePremul * invDstAlpha + dstBluePremul * invSrcAlpha + 255) >> 8);
						dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
						destination[destinationOffset + 4 * i] = dstRed;
						destination[destinationOffset + 4 * i + 1] = dstGreen;
						destination[destinationOffset + 4 * i + 2] = dstBlue;
						destination[destinationOffset + 4 * i + 3] = dstAlpha;
					}
				}
				i++;
			}
		}

		/// <summary>
		/// The destination is three-byte RGB with no alpha, so dstAlpha is fixed at 255 and the
		/// destination counts as opaque. The source is RGBA at 4 * i, so the two arrays advance at
		/// different strides (4 and 3 bytes per pixel).
		/// </summary>
		internal override void DisposeAssistant(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			// With dstAlpha at 255, invDstAlpha is 0 and the source-only term vanishes.
			// Premultiplying the destination keeps it as is, e.g. red 100 gives (25500 + 255) >> 8
			// = 100.
			byte dstAlpha = 255;
			byte dstRed;
			byte dstGreen;
			byte dstBlue;
			byte dstRedPremul;
			byte dstGreenPremul;
			byte dstBluePremul;
			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;
			byte srcRedPremul;
			byte srcGreenPremul;
			byte srcBluePremul;
			int i = 0;
			while (i < count)
			{
				if (mask[maskOffset + i] != 0)
				{
					srcRed = source[sourceOffset + 4 * i];
					srcGreen = source[sourceOffset + 4 * i + 1];
					srcBlue = source[sourceOffset + 4 * i + 2];
					srcAlpha = source[sourceOffset + 4 * i + 3];
					if (mask[maskOffset + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						srcRedPremul = (byte)(srcRed * srcAlpha + 255 >> 8);
						srcGreenPremul = (byte)(srcGreen * srcAlpha + 255 >> 8);
						srcBluePremul = (byte)(srcBlue * srcAlpha + 255 >> 8);
						dstRed = destination[destinationOffset + 3 * i];
						dstGreen = destination[destinationOffset + 3 * i + 1];
						dstBlue = destination[destinationOffset + 3 * i + 2];
						dstRedPremul = (byte)(dstRed * dstAlpha + 255 >> 8);
						dstGreenPremul = (byte)(dstGreen * dstAlpha + 255 >> 8);
						dstBluePremul = (byte)(dstBlue * dstAlpha + 255 >> 8);
						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						dstRed = (byte)((Math.Max(srcRedPremul * dstAlpha, dstRedPremul * srcAlpha) + srcRedPremul * invDstAlpha + dstRedPremul * invSrcAlpha + 255) >> 8);
						dstGreen = (byte)((Math.Max(srcGreenPremul * dstAlpha, dstGreenPremul * srcAlpha) + srcGreenPremul * invDstAlpha + dstGreenPremul * invSrcAlpha + 255) >> 8);
						dstBlue = (byte)((Math.Max(srcBluePremul * dstAlpha, dstBluePremul * srcAlpha) + srcBluePremul * invDstAlpha + dstBluePremul * invSrcAlpha + 255) >> 8);
						// Only colour is written back. There is no alpha byte to update, so the
						// result-alpha step of the RGBA overloads is left out.
						destination[destinationOffset + 3 * i] = dstRed;
						destination[destinationOffset + 3 * i + 1] = dstGreen;
						destination[destinationOffset + 3 * i + 2] = dstBlue;
					}
				}
				i++;
			}
		}

		/// <summary>
		/// Constant ARGB colour into opaque three-byte RGB pixels, with the same fixed destination
		/// alpha of 255.
		/// </summary>
		internal override void DisposeAssistant(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstAlpha = 255;
			byte dstRed;
			byte dstGreen;
			byte dstBlue;
			byte dstRedPremul;
			byte dstGreenPremul;
			byte dstBluePremul;
			byte srcAlpha;
			byte srcRed = (byte)(color >> 16 & 255);
			byte srcGreen = (byte)(color >> 8 & 255);
			byte srcBlue = (byte)(color & 255);
			byte srcRedPremul;
			byte srcGreenPremul;
			byte srcBluePremul;
			int i = 0;
			while (i < count)
			{
				if (mask[maskOffset + i] != 0)
				{
					// Alpha is re-read per pixel because the mask scaling replaces it on each
					// masked pixel.
					srcAlpha = (byte)(color >> 24 & 255);
					if (mask[maskOffset + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						srcRedPremul = (byte)(srcRed * srcAlpha + 255 >> 8);
						srcGreenPremul = (byte)(srcGreen * srcAlpha + 255 >> 8);
						srcBluePremul = (byte)(srcBlue * srcAlpha + 255 >> 8);
						dstRed = destination[destinationOffset + 3 * i];
						dstGreen = destination[destinationOffset + 3 * i + 1];
						dstBlue = destination[destinationOffset + 3 * i + 2];
						dstRedPremul = (byte)(dstRed * dstAlpha + 255 >> 8);
						dstGreenPremul = (byte)(dstGreen * dstAlpha + 255 >> 8);
						dstBluePremul = (byte)(dstBlue * dstAlpha + 255 >> 8);
						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						dstRed = (byte)((Math.Max(srcRedPremul * dstAlpha, dstRedPremul * srcAlpha) + srcRedPremul * invDstAlpha + dstRedPremul * invSrcAlpha + 255) >> 8);
						dstGreen = (byte)((Math.Max(srcGreenPremul * dstAlpha, dstGreenPremul * srcAlpha) + srcGreenPremul * invDstAlpha + dstGreenPremul * invSrcAlpha + 255) >> 8);
						dstBlue = (byte)((Math.Max(srcBluePremul * dstAlpha, dstBluePremul * srcAlpha) + srcBluePremul * invDstAlpha + dstBluePremul * invSrcAlpha + 255) >> 8);
						destination[destinationOffset + 3 * i] = dstRed;
						destination[destinationOffset + 3 * i + 1] = dstGreen;
						destination[destinationOffset + 3 * i + 2] = dstBlue;
					}
				}
				i++;
			}
		}

		/// <summary>
		/// Gray-alpha source pairs (gray at 2 * i, alpha at 2 * i + 1) are blended into single
		/// opaque gray bytes at destinationOffset + i. The same max rule runs on one channel.
		/// </summary>
		internal override void ReplaceView(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			// Fixed at 255 because the destination stores no alpha, which zeroes invDstAlpha in
			// the blend.
			byte dstAlpha = 255;
			byte dstGray;
			byte dstGrayPremul;
			byte srcAlpha;
			byte srcGray;
			byte srcGrayPremul;
			int i = 0;
			while (i < count)
			{
				if (mask[maskOffset + i] != 0)
				{
					srcGray = source[sourceOffset + 2 * i];
					srcAlpha = source[sourceOffset + 2 * i + 1];
					if (mask[maskOffset + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						// For example, gray 255 at alpha 100 premultiplies to (25500 + 255) >> 8 =
						// 100.
						srcGrayPremul = (byte)(srcGray * srcAlpha + 255 >> 8);
						dstGray = destination[destinationOffset + i];
						dstGrayPremul = (byte)(dstGray * dstAlpha + 255 >> 8);
						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						dstGray = (byte)((Math.Max(srcGrayPremul * dstAlpha, dstGrayPremul * srcAlpha) + srcGrayPremul * invDstAlpha + dstGrayPremul * invSrcAlpha + 255) >> 8);
						destination[destinationOffset + i] = dstGray;
					}
				}
				i++;
			}
		}

		/// <summary>
		/// Constant gray colour. Unlike the RGB overloads, color packs gray in bits 0-7 and alpha
		/// in bits 8-15. An ARGB value passed here would use its blue byte as gray and its green
		/// byte as alpha.
		/// </summary>
		internal override void ReplaceView(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstAlpha = 255;
			byte dstGray;
			byte dstGrayPremul;
			byte srcAlpha;
			byte srcGray = (byte)(color & 255);
			byte srcGrayPremul;
			int i = 0;
			while (i < count)
			{
				if (mask[maskOffset + i] != 0)
				{
					// Alpha is re-read from bits 8-15 on every pixel since the mask step below
					// overwrites it.
					srcAlpha = (byte)(color >> 8 & 255);
					if (mask[maskOffset + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						srcGrayPremul = (byte)(srcGray * srcAlpha + 255 >> 8);
						dstGray = destination[destinationOffset + i];
						dstGrayPremul = (byte)(dstGray * dstAlpha + 255 >> 8);
						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						dstGray = (byte)((Math.Max(srcGrayPremul * dstAlpha, dstGrayPremul * srcAlpha) + srcGrayPremul * invDstAlpha + dstGrayPremul * invSrcAlpha + 255) >> 8);
						destination[destinationOffset + i] = dstGray;
					}
				}
				i++;
			}
		}

		/// <summary>
		/// Gray-alpha pairs on both sides at stride 2, so both arrays need 2 * count bytes past
		/// their offsets. Unlike the opaque-gray overload, destination alpha is read per pixel and
		/// updated.
		/// </summary>
		internal override void SplitAddin(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstAlpha;
			byte dstGray;
			byte dstGrayPremul;
			byte srcAlpha;
			byte srcGray;
			byte srcGrayPremul;
			int i = 0;
			while (i < count)
			{
				if (mask[maskOffset + i] != 0)
				{
					srcGray = source[sourceOffset + 2 * i];
					srcAlpha = source[sourceOffset + 2 * i + 1];
					if (mask[maskOffset + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						srcGrayPremul = (byte)(srcGray * srcAlpha + 255 >> 8);
						dstGray = destination[destinationOffset + 2 * i];
						dstAlpha = destination[destinationOffset + 2 * i + 1];
						dstGrayPremul = (byte)(dstGray * dstAlpha + 255 >> 8);
						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						dstGray = (byte)((Math.Max(srcGrayPremul * dstAlpha, dstGrayPremul * srcAlpha) + srcGrayPremul * invDstAlpha + dstGrayPremul * invSrcAlpha + 255) >> 8);
						// This is the same union alpha as the colour overloads. A transparent
						// destination (0) takes the source alpha unchanged, since Sa * 0 rounds to
						// (0 + 255) >> 8 = 0.
						dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
						destination[destinationOffset + 2 * i] = dstGray;
						destination[destinationOffset + 2 * i + 1] = dstAlpha;
					}
				}
				i++;
			}
		}

		/// <summary>
		/// Constant gray-alpha colour (gray in bits 0-7, alpha in bits 8-15) blended into
		/// gray-alpha destination pairs.
		/// </summary>
		internal override void SplitAddin(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstAlpha;
			byte dstGray;
			byte dstGrayPremul;
			byte srcAlpha;
			byte srcGray = (byte)(color & 255);
			byte srcGrayPremul;
			int i = 0;
			while (i < count)
			{
				if (mask[maskOffset + i] != 0)
				{
					// Alpha is reset from color for each pixel because the mask scaling overwrites
					// it.
					srcAlpha = (byte)(color >> 8 & 255);
					if (mask[maskOffset + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						srcGrayPremul = (byte)(srcGray * srcAlpha + 255 >> 8);
						dstGray = destination[destinationOffset + 2 * i];
						dstAlpha = destination[destinationOffset + 2 * i + 1];
						dstGrayPremul = (byte)(dstGray * dstAlpha + 255 >> 8);
						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						dstGray = (byte)((Math.Max(srcGrayPremul * dstAlpha, dstGrayPremul * srcAlpha) + srcGrayPremul * invDstAlpha + dstGrayPremul * invSrcAlpha + 255) >> 8);
						dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
						destination[destinationOffset + 2 * i] = dstGray;
						destination[destinationOffset + 2 * i + 1] = dstAlpha;
					}
				}
				i++;
			}
		}
	}
}
