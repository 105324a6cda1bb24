/*
 * Blends source pixels onto destination spans with an overlay rule, in overrides for several
 * pairings of source and destination layout. Each method walks count pixels and reads one coverage
 * byte per pixel from mask. It skips pixels whose coverage is zero or whose source alpha, after
 * coverage, is zero, and writes back only the pixels it blends. The four-channel variants
 * premultiply source and destination, apply overlay, join the alphas and unpremultiply. The
 * three-byte colour and one-byte gray variants treat the destination as opaque, so no alpha is
 * read or stored there. The source is either a second span or one packed colour used for every
 * pixel, and no state is kept between calls.
 */
using System;
using Foundation;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using CoreGraphics;
using ObjCRuntime;

namespace MivaFen.Render.Xamarin.Mac {
	/// <summary>
	/// Offsets into src and dst count bytes in the byte-array overloads but pixels in the Int32
	/// overloads, while maskOffset always counts pixels, since mask holds one byte per pixel.
	/// </summary>
	internal class DockingPaneConverter : EditorAttribute {
		/// <summary>
		/// Source and destination are packed Int32 pixels with alpha in bits 24-31, blue in 16-23,
		/// green in 8-15 and red in 0-7; the result is stored unpremultiplied in the same layout.
		/// </summary>
		internal override void ReduceContext(Int32 [] dst, Int32 dstOffset, Int32 count, Int32 [] src, Int32 srcOffset, Byte [] mask, Int32 maskOffset)
		{
			// overlay of a packed source pixel onto a packed destination pixel
			{
				Byte originalAlpha, originalBlue, originalGreen, originalRed;
				Byte dstBlue, dstGreen, dstRed;
				Byte alphaFromCoverage, sourceBlue, sourceGreen, sourceRed;
				Byte scaledBlue, scaledGreen, scaledRed;

				// A zero coverage byte leaves the destination pixel untouched, and a count of zero
				// or less writes nothing.
				for (Int32 i = 0; i < count; i++)
					if(mask[maskOffset + i] != 0)
					{
						// For alpha of 128 or more the packed value is negative and the arithmetic
						// shift copies the sign bit down, so the & 0xff keeps only the eight
						// wanted bits.
						alphaFromCoverage = (Byte)((src [srcOffset + i] >> 24) & 0xff);
						sourceBlue = (Byte)((src [srcOffset + i] >> 16) & 0xff);
						sourceGreen = (Byte)((src [srcOffset + i] >> 8) & 0xff);
						sourceRed = (Byte)((src [srcOffset + i] >> 0) & 0xff);

						// Coverage 255 keeps the source alpha as it is; lower coverage scales it
						// by (a*m + 255) >> 8, which approximates a*m/255, e.g. alpha 255 with
						// coverage 128 gives (32640 + 255) >> 8 = 128.
						if(mask[maskOffset + i] < 255) 
							alphaFromCoverage =  (Byte)(((alphaFromCoverage * mask[maskOffset + i]) + 0xFF) >> 8);

						// A source that ends fully transparent would not change the pixel, so the
						// destination is neither read nor rewritten.
						if (alphaFromCoverage != 0)
						{					
							// premultiply the source - srca * srcc
							scaledBlue =  (Byte)(((sourceBlue * alphaFromCoverage) + 0xFF) >> 8);
							// Same rounding as the coverage step: channel 128 at alpha 128 gives
							// (16384 + 255) >> 8 = 64.
							scaledGreen =  (Byte)(((sourceGreen * alphaFromCoverage) + 0xFF) >> 8);
							scaledRed =  (Byte)(((sourceRed * alphaFromCoverage) + 0xFF) >> 8);
							// destination components
							originalAlpha =  (Byte)((dst [dstOffset + i] >> 24) & 0xff);
							originalBlue =  (Byte)((dst [dstOffset + i] >> 16) & 0xff);
							originalGreen =  (Byte)((dst [dstOffset + i] >> 8) & 0xff);
							originalRed =  (Byte)((dst [dstOffset + i] >> 0) & 0xff);
							// premultiply the destination - dsta * d
							dstBlue = (Byte)(((originalBlue * originalAlpha) + 0xff) >> 8);
							// The destination colour is stored unpremultiplied, so it is scaled by
							// its own alpha here; with destination alpha 0 every premultiplied
							// channel becomes 0.
							dstGreen = (Byte)(((originalGreen * originalAlpha) + 0xff) >> 8);
							dstRed = (Byte)(((originalRed * originalAlpha) + 0xff) >> 8);
							// These complements stand for (1 - da) and (1 - sa) in 0..255 units
							// and feed both halves of the overlay expression.
							Byte oneMinusOriginal = (Byte)(0xff - originalAlpha);
							Byte oneMinusScaled = (Byte)(0xff - alphaFromCoverage);

							// The branch tests the premultiplied destination channel against its
							// alpha, so the choice between the dark and light halves of the
							// overlay uses the destination colour, not the source. Intermediate
							// sums fit in Int32; the Byte cast keeps only the low eight bits after
							// the shift.
							originalBlue  = (Byte)((2 * dstBlue  < originalAlpha ? 2 * scaledBlue * dstBlue + scaledBlue * oneMinusOriginal + dstBlue * oneMinusScaled : scaledBlue * (0xff + originalAlpha) + dstBlue * (0xff + alphaFromCoverage) - 2 * dstBlue * scaledBlue - originalAlpha * alphaFromCoverage + 0xff) >> 8);
							// The light-half expression expands to sa*da - 2*(da-d)*(sa-s) +
							// s*(255-da) + d*(255-sa), the same quantity the ExtractDomain
							// overloads write in factored form.
							originalGreen = (Byte)((2 * dstGreen < originalAlpha ? 2 * scaledGreen * dstGreen + scaledGreen * oneMinusOriginal + dstGreen * oneMinusScaled : scaledGreen * (0xff + originalAlpha) + dstGreen * (0xff + alphaFromCoverage) - 2 * dstGreen * scaledGreen - originalAlpha * alphaFromCoverage + 0xff) >> 8);
							originalRed   = (Byte)((2 * dstRed   < originalAlpha ? 2 * scaledRed * dstRed + scaledRed * oneMinusOriginal + dstRed * oneMinusScaled : scaledRed * (0xff + originalAlpha) + dstRed * (0xff + alphaFromCoverage) - 2 * dstRed * scaledRed - originalAlpha * alphaFromCoverage + 0xff) >> 8);
							// join both Alphas - sa + da - sa * da
							originalAlpha = (Byte)(alphaFromCoverage + originalAlpha - (((alphaFromCoverage * originalAlpha) + 0xff) >> 8));
							// unpremultiply the result colour
							originalBlue = (Byte)Math.Min(0xff, (originalBlue * 0xff + (originalAlpha >> 1)) / originalAlpha);
							// The joined alpha is never below alphaFromCoverage, which is nonzero
							// here, so the divisor is never 0; e.g. alphas 128 and 128 join to 128
							// + 128 - 64 = 192. Adding half the alpha rounds to nearest and
							// Math.Min clamps to 255, so a channel of 64 at alpha 192 gives (16320
							// + 96) / 192 = 85.
							originalGreen = (Byte)Math.Min(0xff, (originalGreen * 0xff + (originalAlpha >> 1)) / originalAlpha);
							originalRed = (Byte)Math.Min(0xff, (originalRed * 0xff + (originalAlpha >> 1)) / originalAlpha);
							// join both Colors and Alphas
							dst [dstOffset + i] = (originalAlpha << 24) + (originalBlue << 16) + (originalGreen << 8) + originalRed;
						}
					}
			}
		}
		/// <summary>
		/// Same overlay as the span overload, but every masked pixel starts from the one packed
		/// colour, in the same bit layout; only the mask makes the source differ from pixel to
		/// pixel.
		/// </summary>
		internal override void ReduceContext(Int32 [] dst, Int32 dstOffset, Int32 count, Int32 color, Byte [] mask, Int32 maskOffset)
		{
			// overlay of a packed source color onto a packed destination pixel
			{
				Byte originalAlpha, originalBlue, originalGreen, originalRed;
				Byte dstBlue, dstGreen, dstRed;
				Byte alphaFromCoverage, sourceBlue, sourceGreen, sourceRed;
				Byte scaledBlue, scaledGreen, scaledRed;

				// The colour is unpacked again for each masked pixel because the coverage step
				// overwrites alphaFromCoverage per pixel.
				for (Int32 i = 0; i < count; i++)
					if(mask[maskOffset + i] != 0)
					{
						alphaFromCoverage = (Byte)((color >> 24) & 0xff);
						sourceBlue = (Byte)((color >> 16) & 0xff);
						sourceGreen = (Byte)((color >> 8) & 0xff);
						sourceRed = (Byte)((color >> 0) & 0xff);
						// Partial coverage scales only the colour's alpha; the colour channels are
						// premultiplied by that scaled alpha afterwards, so they shrink with it.
						if(mask[maskOffset + i] < 255)
							alphaFromCoverage =  (Byte)(((alphaFromCoverage * mask[maskOffset + i]) + 0xFF) >> 8);

						// Only a colour with alpha 0 lands here as 0, since a nonzero alpha times
						// a nonzero coverage rounds to at least 1; such a colour leaves every
						// destination pixel as it was.
						if (alphaFromCoverage != 0)
						{					
							// premultiply the source - srca * srcc
							scaledBlue =  (Byte)(((sourceBlue * alphaFromCoverage) + 0xFF) >> 8);
							scaledGreen =  (Byte)(((sourceGreen * alphaFromCoverage) + 0xFF) >> 8);
							scaledRed =  (Byte)(((sourceRed * alphaFromCoverage) + 0xFF) >> 8);
							// destination components
							originalAlpha =  (Byte)((dst [dstOffset + i] >> 24) & 0xff);
							originalBlue =  (Byte)((dst [dstOffset + i] >> 16) & 0xff);
							originalGreen =  (Byte)((dst [dstOffset + i] >> 8) & 0xff);
							originalRed =  (Byte)((dst [dstOffset + i] >> 0) & 0xff);
							// premultiply the destination - dsta * d
							dstBlue = (Byte)(((originalBlue * originalAlpha) + 0xff) >> 8);
							dstGreen = (Byte)(((originalGreen * originalAlpha) + 0xff) >> 8);
							dstRed = (Byte)(((originalRed * originalAlpha) + 0xff) >> 8);
							Byte oneMinusOriginal = (Byte)(0xff - originalAlpha);
							Byte oneMinusScaled = (Byte)(0xff - alphaFromCoverage);

							originalBlue  = (Byte)((2 * dstBlue  < originalAlpha ? 2 * scaledBlue * dstBlue + scaledBlue * oneMinusOriginal + dstBlue * oneMinusScaled : scaledBlue * (0xff + originalAlpha) + dstBlue * (0xff + alphaFromCoverage) - 2 * dstBlue * scaledBlue - originalAlpha * alphaFromCoverage + 0xff) >> 8);
							originalGreen = (Byte)((2 * dstGreen < originalAlpha ? 2 * scaledGreen * dstGreen + scaledGreen * oneMinusOriginal + dstGreen * oneMinusScaled : scaledGreen * (0xff + originalAlpha) + dstGreen * (0xff + alphaFromCoverage) - 2 * dstGreen * scaledGreen - originalAlpha * alphaFromCoverage + 0xff) >> 8);
							originalRed   = (Byte)((2 * dstRed   < originalAlpha ? 2 * scaledRed * dstRed + scaledRed * oneMinusOriginal + dstRed * oneMinusScaled : scaledRed * (0xff + originalAlpha) + dstRed * (0xff + alphaFromCoverage) - 2 * dstRed * scaledRed - originalAlpha * alphaFromCoverage + 0xff) >> 8);
							// join both Alphas - sa + da - sa * da
							originalAlpha = (Byte)(alphaFromCoverage + originalAlpha - (((alphaFromCoverage * originalAlpha) + 0xff) >> 8));
							// unpremultiply the result colour
							originalBlue = (Byte)Math.Min(0xff, (originalBlue * 0xff + (originalAlpha >> 1)) / originalAlpha);
							// Unpremultiplying restores the stored form, e.g. a premultiplied 128
							// at alpha 255 gives (32640 + 127) / 255 = 128.
							originalGreen = (Byte)Math.Min(0xff, (originalGreen * 0xff + (originalAlpha >> 1)) / originalAlpha);
							originalRed = (Byte)Math.Min(0xff, (originalRed * 0xff + (originalAlpha >> 1)) / originalAlpha);
							// join both Colors and Alphas
							dst [dstOffset + i] = (originalAlpha << 24) + (originalBlue << 16) + (originalGreen << 8) + originalRed;
						}
					}
			}
		}
		/// <summary>
		/// Each pixel takes four bytes in blue, green, red, alpha order, so pixel i starts at
		/// offset + 4*i in both src and dst, while mask still advances one byte per pixel.
		/// </summary>
		internal override void ReduceContext(Byte [] dst, Int32 dstOffset, Int32 count, Byte [] src, Int32 srcOffset, Byte [] mask, Int32 maskOffset)
		{
			// overlay of a 4-byte source pixel onto a 4-byte destination pixel
			{
				Byte originalAlpha, originalBlue, originalGreen, originalRed;
				Byte dstBlue, dstGreen, dstRed;
				Byte alphaFromCoverage, sourceBlue, sourceGreen, sourceRed;
				Byte scaledBlue, scaledGreen, scaledRed;

				for (Int32 i = 0; i < count; i++)
					if(mask[maskOffset + i] != 0)
					{
						// Channels are read directly from the bytes, so no shift or sign masking
						// is needed, unlike in the packed overloads.
						sourceBlue = src [srcOffset + (4*i) + 0];
						sourceGreen = src [srcOffset + (4*i) + 1];
						sourceRed = src [srcOffset + (4*i) + 2];
						alphaFromCoverage = src [srcOffset + (4*i) + 3];
						if(mask[maskOffset + i] < 255)
							alphaFromCoverage =  (Byte)(((alphaFromCoverage * mask[maskOffset + i]) + 0xFF) >> 8);

						if (alphaFromCoverage != 0)
						{					
							// premultiply the source - srca * srcc
							scaledBlue =  (Byte)(((sourceBlue * alphaFromCoverage) + 0xFF) >> 8);
							scaledGreen =  (Byte)(((sourceGreen * alphaFromCoverage) + 0xFF) >> 8);
							scaledRed =  (Byte)(((sourceRed * alphaFromCoverage) + 0xFF) >> 8);
							// destination components
							originalBlue = dst [dstOffset + (4 * i) + 0];
							originalGreen = dst [dstOffset + (4 * i) + 1];
							originalRed = dst [dstOffset + (4 * i) + 2];
							originalAlpha = dst [dstOffset + (4 * i) + 3];
							// premultiply the destination - dsta * d
							dstBlue = (Byte)(((originalBlue * originalAlpha) + 0xff) >> 8);
							dstGreen = (Byte)(((originalGreen * originalAlpha) + 0xff) >> 8);
							dstRed = (Byte)(((originalRed * originalAlpha) + 0xff) >> 8);
							// With an empty destination (alpha 0) every premultiplied channel is
							// 0, so the test 2*d < da fails and the light half gives (255*s + 255)
							// >> 8, about s; the joined alpha equals the source alpha, so
							// unpremultiplying returns the source colour.
							Byte oneMinusOriginal = (Byte)(0xff - originalAlpha);
							Byte oneMinusScaled = (Byte)(0xff - alphaFromCoverage);

							originalBlue  = (Byte)((2 * dstBlue  < originalAlpha ? 2 * scaledBlue * dstBlue + scaledBlue * oneMinusOriginal + dstBlue * oneMinusScaled : scaledBlue * (0xff + originalAlpha) + dstBlue * (0xff + alphaFromCoverage) - 2 * dstBlue * scaledBlue - originalAlpha * alphaFromCoverage + 0xff) >> 8);
							originalGreen = (Byte)((2 * dstGreen < originalAlpha ? 2 * scaledGreen * dstGreen + scaledGreen * oneMinusOriginal + dstGreen * oneMinusScaled : scaledGreen * (0xff + originalAlpha) + dstGreen * (0xff + alphaFromCoverage) - 2 * dstGreen * scaledGreen - originalAlpha * alphaFromCoverage + 0xff) >> 8);
							originalRed   = (Byte)((2 * dstRed   < originalAlpha ? 2 * scaledRed * dstRed + scaledRed * oneMinusOriginal + dstRed * oneMinusScaled : scaledRed * (0xff + originalAlpha) + dstRed * (0xff + alphaFromCoverage) - 2 * dstRed * scaledRed - originalAlpha * alphaFromCoverage + 0xff) >> 8);
							// join both Alphas - sa + da - sa * da
							originalAlpha = (Byte)(alphaFromCoverage + originalAlpha - (((alphaFromCoverage * originalAlpha) + 0xff) >> 8));
							// unpremultiply the result colour
							originalBlue = (Byte)Math.Min(0xff, (originalBlue * 0xff + (originalAlpha >> 1)) / originalAlpha);
							originalGreen = (Byte)Math.Min(0xff, (originalGreen * 0xff + (originalAlpha >> 1)) / originalAlpha);
							originalRed = (Byte)Math.Min(0xff, (originalRed * 0xff + (originalAlpha >> 1)) / originalAlpha);
							// join both Colors and Alphas
							dst [dstOffset + (4 * i) + 0] = originalBlue;
							// The write keeps the blue, green, red, alpha byte order used for
							// reading, with colour unpremultiplied like the input.
							dst [dstOffset + (4 * i) + 1] = originalGreen;
							dst [dstOffset + (4 * i) + 2] = originalRed;
							dst [dstOffset + (4 * i) + 3] = originalAlpha;
						}
					}
			}
		}
		/// <summary>
		/// The colour is unpacked with the Int32 bit layout, while the destination uses the blue,
		/// green, red, alpha byte order of the byte overload.
		/// </summary>
		internal override void ReduceContext(Byte [] dst, Int32 dstOffset, Int32 count, Int32 color, Byte [] mask, Int32 maskOffset)
		{
			// overlay of a packed source color onto a 4-byte destination pixel
			{
				Byte originalAlpha, originalBlue, originalGreen, originalRed;
				Byte dstBlue, dstGreen, dstRed;
				Byte alphaFromCoverage, sourceBlue, sourceGreen, sourceRed;
				Byte scaledBlue, scaledGreen, scaledRed;

				for (Int32 i = 0; i < count; i++)
					if(mask[maskOffset + i] != 0)
					{
						alphaFromCoverage = (Byte)((color >> 24) & 0xff);
						sourceBlue = (Byte)((color >> 16) & 0xff);
						sourceGreen = (Byte)((color >> 8) & 0xff);
						sourceRed = (Byte)((color >> 0) & 0xff);
						if(mask[maskOffset + i] < 255)
							alphaFromCoverage =  (Byte)(((alphaFromCoverage * mask[maskOffset + i]) + 0xFF) >> 8);

						if (alphaFromCoverage != 0)
						{					
							// premultiply the source - srca * srcc
							scaledBlue =  (Byte)(((sourceBlue * alphaFromCoverage) + 0xFF) >> 8);
							scaledGreen =  (Byte)(((sourceGreen * alphaFromCoverage) + 0xFF) >> 8);
							scaledRed =  (Byte)(((sourceRed * alphaFromCoverage) + 0xFF) >> 8);
							// destination components
							originalBlue = dst [dstOffset + (4 * i) + 0];
							originalGreen = dst [dstOffset + (4 * i) + 1];
							originalRed = dst [dstOffset + (4 * i) + 2];
							originalAlpha = dst [dstOffset + (4 * i) + 3];
							// premultiply the destination - dsta * d
							dstBlue = (Byte)(((originalBlue * originalAlpha) + 0xff) >> 8);
							dstGreen = (Byte)(((originalGreen * originalAlpha) + 0xff) >> 8);
							dstRed = (Byte)(((originalRed * originalAlpha) + 0xff) >> 8);
							Byte oneMinusOriginal = (Byte)(0xff - originalAlpha);
							Byte oneMinusScaled = (Byte)(0xff - alphaFromCoverage);

							originalBlue  = (Byte)((2 * dstBlue  < originalAlpha ? 2 * scaledBlue * dstBlue + scaledBlue * oneMinusOriginal + dstBlue * oneMinusScaled : scaledBlue * (0xff + originalAlpha) + dstBlue * (0xff + alphaFromCoverage) - 2 * dstBlue * scaledBlue - originalAlpha * alphaFromCoverage + 0xff) >> 8);
							originalGreen = (Byte)((2 * dstGreen < originalAlpha ? 2 * scaledGreen * dstGreen + scaledGreen * oneMinusOriginal + dstGreen * oneMinusScaled : scaledGreen * (0xff + originalAlpha) + dstGreen * (0xff + alphaFromCoverage) - 2 * dstGreen * scaledGreen - originalAlpha * alphaFromCoverage + 0xff) >> 8);
							originalRed   = (Byte)((2 * dstRed   < originalAlpha ? 2 * scaledRed * dstRed + scaledRed * oneMinusOriginal + dstRed * oneMinusScaled : scaledRed * (0xff + originalAlpha) + dstRed * (0xff + alphaFromCoverage) - 2 * dstRed * scaledRed - originalAlpha * alphaFromCoverage + 0xff) >> 8);
							// join both Alphas - sa + da - sa * da
							originalAlpha = (Byte)(alphaFromCoverage + originalAlpha - (((alphaFromCoverage * originalAlpha) + 0xff) >> 8));
							// unpremultiply the result colour
							originalBlue = (Byte)Math.Min(0xff, (originalBlue * 0xff + (originalAlpha >> 1)) / originalAlpha);
							originalGreen = (Byte)Math.Min(0xff, (originalGreen * 0xff + (originalAlpha >> 1)) / originalAlpha);
							originalRed = (Byte)Math.Min(0xff, (originalRed * 0xff + (originalAlpha >> 1)) / originalAlpha);
							// join both Colors and Alphas
							dst [dstOffset + (4 * i) + 0] = originalBlue;
							dst [dstOffset + (4 * i) + 1] = originalGreen;
							dst [dstOffset + (4 * i) + 2] = originalRed;
							dst [dstOffset + (4 * i) + 3] = originalAlpha;
						}
					}
			}
		}
		/// <summary>
		/// The destination holds three bytes per pixel, blue, green, red, with no alpha byte, so
		/// pixel i sits at dstOffset + 3*i while the source keeps four bytes per pixel at srcOffset
		/// + 4*i.
		/// </summary>
		internal override void ExtractDomain(Byte [] dst, Int32 dstOffset, Int32 count, Byte [] src, Int32 srcOffset, Byte [] mask, Int32 maskOffset)
		{
			Byte originalAlpha;

			// The destination counts as fully opaque, so its alpha is the constant 255 and its
			// colour already equals its premultiplied value.
			originalAlpha = (byte)0xff;
			// overlay of a 4-byte source pixel onto an opaque 3-byte destination pixel
			{
				Byte originalBlue, originalGreen, originalRed;
				Byte secondAlpha, scaledBlue, scaledGreen;
				Byte scaledRed;

				for (Int32 i = 0; i < count; i++)
					if(mask[maskOffset + i] != 0)
					{
						scaledBlue = src [srcOffset + (4*i) + 0];
						scaledGreen = src [srcOffset + (4*i) + 1];
						scaledRed = src [srcOffset + (4*i) + 2];
						secondAlpha = src [srcOffset + (4*i) + 3];
						// Here the colour is premultiplied before coverage is applied, the reverse
						// of the four-channel overloads, which scale alpha first; the two orders
						// agree up to rounding.
						scaledBlue = (Byte)(((scaledBlue * secondAlpha) + 0xFF) >> 8);
						scaledGreen = (Byte)(((scaledGreen * secondAlpha) + 0xFF) >> 8);
						scaledRed = (Byte)(((scaledRed * secondAlpha) + 0xFF) >> 8);
						// Colour channels are premultiplied by alpha above, so the mask scales
						// colour and alpha alike.
						if(mask[maskOffset + i] < 255)
						{
							scaledBlue =  (Byte)(((scaledBlue * mask[maskOffset + i]) + 0xFF) >> 8);
							scaledGreen =  (Byte)(((scaledGreen * mask[maskOffset + i]) + 0xFF) >> 8);
							scaledRed =  (Byte)(((scaledRed * mask[maskOffset + i]) + 0xFF) >> 8);
							secondAlpha =  (Byte)(((secondAlpha * mask[maskOffset + i]) + 0xFF) >> 8);
						}

						// Coverage scales the source alpha along with its colour, so a zero here
						// means the pixel adds nothing and is skipped.
						if (secondAlpha != 0)
						{					
							originalBlue = dst [dstOffset + 3 * i + 0];
							originalGreen = dst [dstOffset + 3 * i + 1];
							originalRed = dst [dstOffset + 3 * i + 2];
							// With alpha fixed at 255 this is 0, so the s*(1 - da) terms
							// contribute nothing.
							Byte oneMinusOriginal = (byte)(0xff - originalAlpha);
							Byte oneMinusScaled = (byte)(0xff - secondAlpha);
							// The product of the two alphas is the sa*da term of the light half.
							int alphaProduct = (secondAlpha * originalAlpha);

							// Dark half, opaque source s = 128 (sa = 255) on d = 100: 2*128*100 =
							// 25600, plus 0 and 100*0, >> 8 = 100. Light half, opaque white on d =
							// 200: 65025 - 2*55*0 + 0 + 0 + 255 = 65280, >> 8 = 255.
							originalBlue  = (Byte)((2 * originalBlue  < originalAlpha ? 2 * scaledBlue * originalBlue + scaledBlue * oneMinusOriginal + originalBlue * oneMinusScaled : alphaProduct - 2 * (originalAlpha - originalBlue) * (secondAlpha - scaledBlue) + scaledBlue * oneMinusOriginal + originalBlue * oneMinusScaled + 0xff) >> 8);
							originalGreen = (Byte)((2 * originalGreen < originalAlpha ? 2 * scaledGreen * originalGreen + scaledGreen * oneMinusOriginal + originalGreen * oneMinusScaled : alphaProduct - 2 * (originalAlpha - originalGreen) * (secondAlpha - scaledGreen) + scaledGreen * oneMinusOriginal + originalGreen * oneMinusScaled + 0xff) >> 8);
							originalRed   = (Byte)((2 * originalRed   < originalAlpha ? 2 * scaledRed * originalRed + scaledRed * oneMinusOriginal + originalRed * oneMinusScaled : alphaProduct - 2 * (originalAlpha - originalRed) * (secondAlpha - scaledRed) + scaledRed * oneMinusOriginal + originalRed * oneMinusScaled + 0xff) >> 8);
		
							// No alpha byte is written and no unpremultiply step runs, because an
							// opaque destination has alpha 255 throughout.
							dst [dstOffset + 3 * i + 0] = originalBlue;
							dst [dstOffset + 3 * i + 1] = originalGreen;
							dst [dstOffset + 3 * i + 2] = originalRed;
						}
					}
			}
		}
		/// <summary>
		/// Packed colour onto three-byte opaque pixels; the colour channels are read
		/// unpremultiplied and are premultiplied by alpha before the mask scaling below.
		/// </summary>
		internal override void ExtractDomain(Byte [] dst, Int32 dstOffset, Int32 count, Int32 color, Byte [] mask, Int32 maskOffset)
		{
			Byte originalAlpha;

			originalAlpha = (byte)0xff;
			// overlay of a packed source color onto an opaque 3-byte destination pixel
			{
				Byte originalBlue, originalGreen, originalRed;
				Byte secondAlpha, scaledBlue, scaledGreen;
				Byte scaledRed;

				// The packed colour is unpacked again for each masked pixel because the coverage
				// step rescales alpha and colour in place.
				for (Int32 i = 0; i < count; i++)
					if(mask[maskOffset + i] != 0)
					{
						// Same packed layout as the Int32 overloads, with alpha in bits 24-31 and
						// red in bits 0-7, though the destination here is three bytes per pixel.
						secondAlpha = (Byte)((color >> 24) & 0xff);
						scaledBlue = (Byte)((color >> 16) & 0xff);
						scaledGreen = (Byte)((color >> 8) & 0xff);
						scaledRed = (Byte)((color >> 0) & 0xff);
						scaledBlue = (Byte)(((scaledBlue * secondAlpha) + 0xFF) >> 8);
						scaledGreen = (Byte)(((scaledGreen * secondAlpha) + 0xFF) >> 8);
						scaledRed = (Byte)(((scaledRed * secondAlpha) + 0xFF) >> 8);
						// Colour channels are premultiplied by alpha above, so the mask scales
						// colour and alpha alike.
						if(mask[maskOffset + i] < 255)
						{
							scaledBlue =  (Byte)(((scaledBlue * mask[maskOffset + i]) + 0xFF) >> 8);
							scaledGreen =  (Byte)(((scaledGreen * mask[maskOffset + i]) + 0xFF) >> 8);
							scaledRed =  (Byte)(((scaledRed * mask[maskOffset + i]) + 0xFF) >> 8);
							secondAlpha =  (Byte)(((secondAlpha * mask[maskOffset + i]) + 0xFF) >> 8);
						}

						// This is zero only when the colour's alpha is 0, because nonzero alpha
						// and coverage always round to at least 1.
						if (secondAlpha != 0)
						{					
							originalBlue = dst [dstOffset + 3 * i + 0];
							originalGreen = dst [dstOffset + 3 * i + 1];
							originalRed = dst [dstOffset + 3 * i + 2];
							Byte oneMinusOriginal = (byte)(0xff - originalAlpha);
							Byte oneMinusScaled = (byte)(0xff - secondAlpha);
							int alphaProduct = (secondAlpha * originalAlpha);

							originalBlue  = (Byte)((2 * originalBlue  < originalAlpha ? 2 * scaledBlue * originalBlue + scaledBlue * oneMinusOriginal + originalBlue * oneMinusScaled : alphaProduct - 2 * (originalAlpha - originalBlue) * (secondAlpha - scaledBlue) + scaledBlue * oneMinusOriginal + originalBlue * oneMinusScaled + 0xff) >> 8);
							originalGreen = (Byte)((2 * originalGreen < originalAlpha ? 2 * scaledGreen * originalGreen + scaledGreen * oneMinusOriginal + originalGreen * oneMinusScaled : alphaProduct - 2 * (originalAlpha - originalGreen) * (secondAlpha - scaledGreen) + scaledGreen * oneMinusOriginal + originalGreen * oneMinusScaled + 0xff) >> 8);
							originalRed   = (Byte)((2 * originalRed   < originalAlpha ? 2 * scaledRed * originalRed + scaledRed * oneMinusOriginal + originalRed * oneMinusScaled : alphaProduct - 2 * (originalAlpha - originalRed) * (secondAlpha - scaledRed) + scaledRed * oneMinusOriginal + originalRed * oneMinusScaled + 0xff) >> 8);
		
							// Each colour byte is replaced in place; bytes of dst outside the
							// blended pixels keep their values.
							dst [dstOffset + 3 * i + 0] = originalBlue;
							dst [dstOffset + 3 * i + 1] = originalGreen;
							dst [dstOffset + 3 * i + 2] = originalRed;
						}
					}
			}
		}
		/// <summary>
		/// Source pixels are two bytes, gray then alpha, at srcOffset + 2*i; the destination is one
		/// opaque gray byte per pixel at dstOffset + i.
		/// </summary>
		internal override void ReplaceDisk(Byte [] dst, Int32 dstOffset, Int32 count, Byte [] src, Int32 srcOffset, Byte [] mask, Int32 maskOffset)
		{
			Byte originalAlpha;

			originalAlpha = (byte)0xff;
			// overlay of a gray and alpha source pixel onto an opaque gray destination pixel
			{
				Byte sourceAlpha, sourceGray;
				for (Int32 i = 0; i < count; i++)
					if(mask[maskOffset + i] != 0)
					{
						sourceGray = src [srcOffset + 2 * i];
						sourceAlpha = src [srcOffset + (2 * i) + 1];
						// Gray is premultiplied by its alpha, then coverage scales gray and alpha
						// together, as in ExtractDomain.
						sourceGray = (Byte)(((sourceGray * sourceAlpha) + 0xFF) >> 8);
						if(mask[maskOffset + i] < 255)
						{
							sourceGray =  (Byte)(((sourceGray * mask[maskOffset + i]) + 0xFF) >> 8);
							sourceAlpha =  (Byte)(((sourceAlpha * mask[maskOffset + i]) + 0xFF) >> 8);
						}
						if (sourceAlpha != 0)
						{
							// The opaque destination gray equals its premultiplied value, so no
							// scaling is applied to it.
							Byte dix = dst [dstOffset + i];
							Byte oneMinusOriginal = (byte)(0xff - originalAlpha);
							Byte oneMinusSource = (byte)(0xff - sourceAlpha);
							int alphaProduct = (sourceAlpha * originalAlpha);

							// This is the single-channel form of the ExtractDomain expression;
							// e.g. an opaque black source (gray 0, alpha 255) on dix 200 takes the
							// light half: 65025 - 2*55*255 + 0 + 0 + 255 = 37230, >> 8 = 145.
							dix = (Byte)((2 * dix < originalAlpha ? 2 * sourceGray * dix + sourceGray * oneMinusOriginal + dix * oneMinusSource : alphaProduct - 2 * (originalAlpha - dix) * (sourceAlpha - sourceGray) + sourceGray * oneMinusOriginal + dix * oneMinusSource + 0xff) >> 8);
			
							dst [dstOffset + i] = dix;
						}
					}
			}
		}
		/// <summary>
		/// The packed gray source keeps alpha in bits 8-15 and gray in bits 0-7; higher bits are
		/// not read.
		/// </summary>
		internal override void ReplaceDisk(Byte [] dst, Int32 dstOffset, Int32 count, Int32 color, Byte [] mask, Int32 maskOffset)
		{
			Byte originalAlpha;

			originalAlpha = (byte)0xff;
			// overlay of a packed gray and alpha source color onto an opaque gray destination pixel
			{
				Byte sourceAlpha, sourceGray;
				for (Int32 i = 0; i < count; i++)
					if(mask[maskOffset + i] != 0)
					{
						sourceAlpha = (Byte)((color >> 8) & 0xff);
						sourceGray = (Byte)((color >> 0) & 0xff);
						sourceGray = (Byte)(((sourceGray * sourceAlpha) + 0xFF) >> 8);
						if(mask[maskOffset + i] < 255)
						{
							sourceGray =  (Byte)(((sourceGray * mask[maskOffset + i]) + 0xFF) >> 8);
							sourceAlpha =  (Byte)(((sourceAlpha * mask[maskOffset + i]) + 0xFF) >> 8);
						}
						// A zero source alpha leaves the gray byte unchanged, and the destination
						// is not read.
						if (sourceAlpha != 0)
						{
							Byte dix = dst [dstOffset + i];
							Byte oneMinusOriginal = (byte)(0xff - originalAlpha);
							Byte oneMinusSource = (byte)(0xff - sourceAlpha);
							int alphaProduct = (sourceAlpha * originalAlpha);

							dix = (Byte)((2 * dix < originalAlpha ? 2 * sourceGray * dix + sourceGray * oneMinusOriginal + dix * oneMinusSource : alphaProduct - 2 * (originalAlpha - dix) * (sourceAlpha - sourceGray) + sourceGray * oneMinusOriginal + dix * oneMinusSource + 0xff) >> 8);
			
							dst [dstOffset + i] = dix;
						}
					}
			}
		}

	}
}
