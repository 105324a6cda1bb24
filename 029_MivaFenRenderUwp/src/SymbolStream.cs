/*
 * Blends source pixels onto a destination with a soft-light curve worked out per channel in double
 * precision, one pixel per loop step, skipping any pixel whose mask byte is zero. Source channels
 * are scaled by the mask and divided by 255² into the 0–1 range, and the destination is divided by
 * 255. A three-branch formula then picks a darkening or a lightening branch for each destination
 * channel, depending on whether the source channel is below half the source alpha. Results are
 * rounded back to bytes and written in place; alpha, where stored, is the integer union of both
 * alphas.
 */
using System;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Supplies the soft-light versions of the DialogManager blend hooks and keeps no state between
	/// calls.
	/// </summary>
	internal class SymbolStream : DialogManager
	{
		public SymbolStream()
		{ }

		/// <summary>
		/// Packed ARGB source buffer onto a packed ARGB destination, with one mask byte per pixel
		/// read from timerList at currentOutput + i.
		/// </summary>
		internal override void SplitResource(int[] nameMap, int currentHandler, int containerInstance, int[] pathMap, int handlerList, byte[] timerList, int currentOutput)
		{
			byte a = 255, red = 255, green = 255, blue = 255, a2 = 255, red2 = 255, green2 = 255, blue2 = 255;
			for(var i = 0; i < containerInstance; i++)
			{
				if(timerList[currentOutput + i] == 0)
				{ }
				else
				{
					// Unpacked afresh for each pixel, so the later mask scaling of a applies only
					// once per pixel.
					a = (byte) ((pathMap[handlerList + i] >> 24) & 0xff);
					red = (byte) ((pathMap[handlerList + i] >> 16) & 0xff);
					green = (byte) ((pathMap[handlerList + i] >> 8) & 0xff);
					blue = (byte) (pathMap[handlerList + i] & 0xff);
					// 65025 is 255·255, so each value folds the color byte and the mask into one
					// 0–1 factor: red = 128 with mask 128 gives 16384 / 65025 ≈ 0.252. The color
					// is not multiplied by its alpha here.
					double sr = (red * timerList[currentOutput + i] / 65025d);
					double sg = (green * timerList[currentOutput + i] / 65025d);
					double sb = (blue * timerList[currentOutput + i] / 65025d);
					double sa = (a * timerList[currentOutput + i] / 65025d);
					// With a nonzero mask, sa is zero only when the source alpha is zero; such a
					// pixel is left as it was.
					if(sa > 0)
					{
						a2 = (byte) ((nameMap[currentHandler + i] >> 24) & 0xff);
						red2 = (byte) ((nameMap[currentHandler + i] >> 16) & 0xff);
						green2 = (byte) ((nameMap[currentHandler + i] >> 8) & 0xff);
						blue2 = (byte) (nameMap[currentHandler + i] & 0xff);
						// The destination alpha ba falls back to 1 when it is 0, which keeps r /
						// ba finite and zeroes the (1 − ba) terms.
						double r = red2 / 255d, g = green2 / 255d, b = blue2 / 255d, ba = (a2 == 0 ? 1 : a2) / 255d;

						// Only the byte alpha used for the final union is scaled here; the double
						// sa already carries the mask.
						if(timerList[currentOutput + i] < 255)
							a = (byte) (((a * timerList[currentOutput + i]) + 255) >> 8);
						// Darkening branch when 2·sr < sa. With ba = sa = 1, r = 0.5 and sr =
						// 0.25, the side terms vanish and r becomes 0.5 · (1 + 0.5 · (0.5 − 1)) =
						// 0.375, stored as 96.
						if((2 * sr) < sa)
							r = r * (sa + (1 - (r / ba)) * ((2 * sr) - sa)) + sr * (1 - ba) + r * (1 - sa);
						else if((8 * r) <= ba)
							r = r * (sa + ((1 - (r / ba)) * ((2 * sr) - sa) * (3 - (8 * r / ba)))) + sr * (1 - ba) + r * (1 - sa);
						else
							r = r * sa + ((Math.Sqrt(r / ba) * ba) - r) * ((2 * sr) - sa) + sr * (1 - ba) + r * (1 - sa);
						// Green follows the same three branches. When lightening a dark channel
						// (8·g ≤ ba), the polynomial applies: g = 0.1 with sg = sa = ba = 1 gives
						// 0.1 · (1 + 0.9 · 2.2) = 0.298. Otherwise the square-root branch runs: g
						// = 0.25 gives 0.25 + (0.5 − 0.25) · 1 = 0.5.
						if((2 * sg) < sa)
							g = g * (sa + (1 - (g / ba)) * ((2 * sg) - sa)) + sg * (1 - ba) + g * (1 - sa);
						else if((8 * g) <= ba)
							g = g * (sa + ((1 - (g / ba)) * ((2 * sg) - sa) * (3 - (8 * g / ba)))) + sg * (1 - ba) + g * (1 - sa);
						else
							g = g * sa + ((Math.Sqrt(g / ba) * ba) - g) * ((2 * sg) - sa) + sg * (1 - ba) + g * (1 - sa);
						// In every branch, sb·(1 − ba) keeps the source where the destination
						// alpha is low, and b·(1 − sa) keeps the destination where the source
						// alpha is low.
						if((2 * sb) < sa)
							b = b * (sa + (1 - (b / ba)) * ((2 * sb) - sa)) + sb * (1 - ba) + b * (1 - sa);
						else if((8 * b) <= ba)
							b = b * (sa + ((1 - (b / ba)) * ((2 * sb) - sa) * (3 - (8 * b / ba)))) + sb * (1 - ba) + b * (1 - sa);
						else
							b = b * sa + ((Math.Sqrt(b / ba) * ba) - b) * ((2 * sb) - sa) + sb * (1 - ba) + b * (1 - sa);

						// Adding 0.5 before the byte cast rounds to nearest: 0.375 · 255 = 95.625
						// becomes 96.
						red2 = (byte) ((r * 255) + 0.5);
						green2 = (byte) ((g * 255) + 0.5);
						blue2 = (byte) ((b * 255) + 0.5);
						// Alpha union in rounded integer math, a + a2 − a·a2/255; two opaque
						// alphas give 510 − 255 = 255.
						a2 = (byte) (a + a2 - (((a * a2) + 255) >> 8));
						nameMap[currentHandler + i] = (a2 << 24) + (red2 << 16) + (green2 << 8) + blue2;
					}
				}
			}

		}

		/// <summary>
		/// One packed ARGB color for every pixel onto a packed ARGB destination; the color is
		/// unpacked once, before the loop, since it never changes.
		/// </summary>
		internal override void SplitResource(int[] nameMap, int currentHandler, int containerInstance, int pathMap, byte[] handlerList, int timerList)
		{
			byte a = 255, red = 255, green = 255, blue = 255, a2 = 255, a3 = 255, red2 = 255, green2 = 255, blue2 = 255;

			a = (byte) ((pathMap >> 24) & 0xff);
			red = (byte) ((pathMap >> 16) & 0xff);
			green = (byte) ((pathMap >> 8) & 0xff);
			blue = (byte) (pathMap & 0xff);
			for(var i = 0; i < containerInstance; i++)
			{
				if(handlerList[timerList + i] == 0)
				{ }
				else
				{
					double sr = (red * handlerList[timerList + i] / 65025d);
					double sg = (green * handlerList[timerList + i] / 65025d);
					double sb = (blue * handlerList[timerList + i] / 65025d);
					// The mask is read per pixel; only the color is hoisted out of the loop.
					double sa = (a * handlerList[timerList + i] / 65025d);
					if(sa > 0)
					{
						a2 = (byte) ((nameMap[currentHandler + i] >> 24) & 0xff);
						red2 = (byte) ((nameMap[currentHandler + i] >> 16) & 0xff);
						green2 = (byte) ((nameMap[currentHandler + i] >> 8) & 0xff);
						blue2 = (byte) (nameMap[currentHandler + i] & 0xff);
						double r = red2 / 255d, g = green2 / 255d, b = blue2 / 255d, ba = (a2 == 0 ? 1 : a2) / 255d;

						// a3 restarts from the unscaled alpha on each pixel; scaling a itself
						// would compound the mask across the run.
						a3 = a;
						if(handlerList[timerList + i] < 255)
							a3 = (byte) (((a3 * handlerList[timerList + i]) + 255) >> 8);
						if((2 * sr) < sa)
							r = r * (sa + (1 - (r / ba)) * ((2 * sr) - sa)) + sr * (1 - ba) + r * (1 - sa);
						else if((8 * r) <= ba)
							r = r * (sa + ((1 - (r / ba)) * ((2 * sr) - sa) * (3 - (8 * r / ba)))) + sr * (1 - ba) + r * (1 - sa);
						else
							r = r * sa + ((Math.Sqrt(r / ba) * ba) - r) * ((2 * sr) - sa) + sr * (1 - ba) + r * (1 - sa);
						if((2 * sg) < sa)
							g = g * (sa + (1 - (g / ba)) * ((2 * sg) - sa)) + sg * (1 - ba) + g * (1 - sa);
						else if((8 * g) <= ba)
							g = g * (sa + ((1 - (g / ba)) * ((2 * sg) - sa) * (3 - (8 * g / ba)))) + sg * (1 - ba) + g * (1 - sa);
						else
							g = g * sa + ((Math.Sqrt(g / ba) * ba) - g) * ((2 * sg) - sa) + sg * (1 - ba) + g * (1 - sa);
						if((2 * sb) < sa)
							b = b * (sa + (1 - (b / ba)) * ((2 * sb) - sa)) + sb * (1 - ba) + b * (1 - sa);
						else if((8 * b) <= ba)
							b = b * (sa + ((1 - (b / ba)) * ((2 * sb) - sa) * (3 - (8 * b / ba)))) + sb * (1 - ba) + b * (1 - sa);
						else
							b = b * sa + ((Math.Sqrt(b / ba) * ba) - b) * ((2 * sb) - sa) + sb * (1 - ba) + b * (1 - sa);

						red2 = (byte) ((r * 255) + 0.5);
						green2 = (byte) ((g * 255) + 0.5);
						blue2 = (byte) ((b * 255) + 0.5);
						// The union uses a3, the alpha scaled by this pixel's mask.
						a2 = (byte) (a3 + a2 - (((a3 * a2) + 255) >> 8));
						nameMap[currentHandler + i] = (a2 << 24) + (red2 << 16) + (green2 << 8) + blue2;
					}
				}
			}

		}

		/// <summary>
		/// 4-byte R, G, B, A source and destination buffers, pixel i at offset + 4·i, with one mask
		/// byte per pixel.
		/// </summary>
		internal override void SplitResource(byte[] nameMap, int currentHandler, int containerInstance, byte[] pathMap, int handlerList, byte[] timerList, int currentOutput)
		{
			byte a = 255, red = 255, green = 255, blue = 255, a2 = 255, red2 = 255, green2 = 255, blue2 = 255;
			for(var i = 0; i < containerInstance; i++)
			{
				if(timerList[currentOutput + i] == 0)
				{ }
				else
				{
					red = pathMap[handlerList + (4 * i) + 0];
					green = pathMap[handlerList + (4 * i) + 1];
					blue = pathMap[handlerList + (4 * i) + 2];
					// Alpha is the fourth byte here, not the top byte as in the packed form.
					a = pathMap[handlerList + (4 * i) + 3];
					double sr = (red * timerList[currentOutput + i] / 65025d);
					double sg = (green * timerList[currentOutput + i] / 65025d);
					double sb = (blue * timerList[currentOutput + i] / 65025d);
					double sa = (a * timerList[currentOutput + i] / 65025d);
					if(sa > 0)
					{
						red2 = nameMap[currentHandler + (4 * i) + 0];
						green2 = nameMap[currentHandler + (4 * i) + 1];
						blue2 = nameMap[currentHandler + (4 * i) + 2];
						a2 = nameMap[currentHandler + (4 * i) + 3];
						// Destination bytes are normalized exactly as in the packed overloads.
						double r = red2 / 255d, g = green2 / 255d, b = blue2 / 255d, ba = (a2 == 0 ? 1 : a2) / 255d;

						if(timerList[currentOutput + i] < 255)
							a = (byte) (((a * timerList[currentOutput + i]) + 255) >> 8);
						if((2 * sr) < sa)
							r = r * (sa + (1 - (r / ba)) * ((2 * sr) - sa)) + sr * (1 - ba) + r * (1 - sa);
						else if((8 * r) <= ba)
							r = r * (sa + ((1 - (r / ba)) * ((2 * sr) - sa) * (3 - (8 * r / ba)))) + sr * (1 - ba) + r * (1 - sa);
						else
							r = r * sa + ((Math.Sqrt(r / ba) * ba) - r) * ((2 * sr) - sa) + sr * (1 - ba) + r * (1 - sa);
						if((2 * sg) < sa)
							g = g * (sa + (1 - (g / ba)) * ((2 * sg) - sa)) + sg * (1 - ba) + g * (1 - sa);
						else if((8 * g) <= ba)
							g = g * (sa + ((1 - (g / ba)) * ((2 * sg) - sa) * (3 - (8 * g / ba)))) + sg * (1 - ba) + g * (1 - sa);
						else
							g = g * sa + ((Math.Sqrt(g / ba) * ba) - g) * ((2 * sg) - sa) + sg * (1 - ba) + g * (1 - sa);
						if((2 * sb) < sa)
							b = b * (sa + (1 - (b / ba)) * ((2 * sb) - sa)) + sb * (1 - ba) + b * (1 - sa);
						else if((8 * b) <= ba)
							b = b * (sa + ((1 - (b / ba)) * ((2 * sb) - sa) * (3 - (8 * b / ba)))) + sb * (1 - ba) + b * (1 - sa);
						else
							b = b * sa + ((Math.Sqrt(b / ba) * ba) - b) * ((2 * sb) - sa) + sb * (1 - ba) + b * (1 - sa);

						red2 = (byte) ((r * 255) + 0.5);
						green2 = (byte) ((g * 255) + 0.5);
						blue2 = (byte) ((b * 255) + 0.5);
						a2 = (byte) (a + a2 - (((a * a2) + 255) >> 8));
						// Written back in the same R, G, B, A order, alpha last.
						nameMap[currentHandler + (4 * i) + 0] = red2;
						nameMap[currentHandler + (4 * i) + 1] = green2;
						nameMap[currentHandler + (4 * i) + 2] = blue2;
						nameMap[currentHandler + (4 * i) + 3] = a2;
					}
				}
			}

		}

		/// <summary>
		/// One packed ARGB color onto a 4-byte R, G, B, A destination; the color is unpacked once,
		/// and a3 keeps the mask scaling from compounding.
		/// </summary>
		internal override void SplitResource(byte[] nameMap, int currentHandler, int containerInstance, int pathMap, byte[] handlerList, int timerList)
		{
			byte a = 255, red = 255, green = 255, blue = 255, a2 = 255, a3 = 255, red2 = 255, green2 = 255, blue2 = 255;
			a = (byte) ((pathMap >> 24) & 0xff);
			red = (byte) ((pathMap >> 16) & 0xff);
			green = (byte) ((pathMap >> 8) & 0xff);
			blue = (byte) (pathMap & 0xff);
			for(var i = 0; i < containerInstance; i++)
			{
				if(handlerList[timerList + i] == 0)
				{ }
				else
				{
					double sr = (red * handlerList[timerList + i] / 65025d);
					double sg = (green * handlerList[timerList + i] / 65025d);
					double sb = (blue * handlerList[timerList + i] / 65025d);
					double sa = (a * handlerList[timerList + i] / 65025d);
					if(sa > 0)
					{
						// The destination is read from the same four bytes it is written back to.
						red2 = nameMap[currentHandler + (4 * i) + 0];
						green2 = nameMap[currentHandler + (4 * i) + 1];
						blue2 = nameMap[currentHandler + (4 * i) + 2];
						a2 = nameMap[currentHandler + (4 * i) + 3];
						double r = red2 / 255d, g = green2 / 255d, b = blue2 / 255d, ba = (a2 == 0 ? 1 : a2) / 255d;

						a3 = a;
						if(handlerList[timerList + i] < 255)
							a3 = (byte) (((a3 * handlerList[timerList + i]) + 255) >> 8);
						if((2 * sr) < sa)
							r = r * (sa + (1 - (r / ba)) * ((2 * sr) - sa)) + sr * (1 - ba) + r * (1 - sa);
						else if((8 * r) <= ba)
							r = r * (sa + ((1 - (r / ba)) * ((2 * sr) - sa) * (3 - (8 * r / ba)))) + sr * (1 - ba) + r * (1 - sa);
						else
							r = r * sa + ((Math.Sqrt(r / ba) * ba) - r) * ((2 * sr) - sa) + sr * (1 - ba) + r * (1 - sa);
						if((2 * sg) < sa)
							g = g * (sa + (1 - (g / ba)) * ((2 * sg) - sa)) + sg * (1 - ba) + g * (1 - sa);
						else if((8 * g) <= ba)
							g = g * (sa + ((1 - (g / ba)) * ((2 * sg) - sa) * (3 - (8 * g / ba)))) + sg * (1 - ba) + g * (1 - sa);
						else
							g = g * sa + ((Math.Sqrt(g / ba) * ba) - g) * ((2 * sg) - sa) + sg * (1 - ba) + g * (1 - sa);
						if((2 * sb) < sa)
							b = b * (sa + (1 - (b / ba)) * ((2 * sb) - sa)) + sb * (1 - ba) + b * (1 - sa);
						else if((8 * b) <= ba)
							b = b * (sa + ((1 - (b / ba)) * ((2 * sb) - sa) * (3 - (8 * b / ba)))) + sb * (1 - ba) + b * (1 - sa);
						else
							b = b * sa + ((Math.Sqrt(b / ba) * ba) - b) * ((2 * sb) - sa) + sb * (1 - ba) + b * (1 - sa);

						red2 = (byte) ((r * 255) + 0.5);
						green2 = (byte) ((g * 255) + 0.5);
						blue2 = (byte) ((b * 255) + 0.5);
						a2 = (byte) (a3 + a2 - (((a3 * a2) + 255) >> 8));
						nameMap[currentHandler + (4 * i) + 0] = red2;
						nameMap[currentHandler + (4 * i) + 1] = green2;
						nameMap[currentHandler + (4 * i) + 2] = blue2;
						nameMap[currentHandler + (4 * i) + 3] = a2;
					}
				}
			}

		}

		/// <summary>
		/// 4-byte RGBA source onto a 3-byte RGB destination treated as opaque: a2 is fixed at 255,
		/// so ba is 1 and no alpha byte is written.
		/// </summary>
		internal override void CleanSymbol(byte[] nameMap, int currentHandler, int containerInstance, byte[] pathMap, int handlerList, byte[] timerList, int currentOutput)
		{
			byte a = 255, red = 255, green = 255, blue = 255, a2 = 255, red2 = 255, green2 = 255, blue2 = 255;
			for(var i = 0; i < containerInstance; i++)
			{
				if(timerList[currentOutput + i] == 0)
				{ }
				else
				{
					red = pathMap[handlerList + (4 * i) + 0];
					green = pathMap[handlerList + (4 * i) + 1];
					blue = pathMap[handlerList + (4 * i) + 2];
					a = pathMap[handlerList + (4 * i) + 3];
					double sr = (red * timerList[currentOutput + i] / 65025d);
					double sg = (green * timerList[currentOutput + i] / 65025d);
					double sb = (blue * timerList[currentOutput + i] / 65025d);
					double sa = (a * timerList[currentOutput + i] / 65025d);
					if(sa > 0)
					{
						// Destination stride is 3 while the source stride is 4.
						red2 = nameMap[currentHandler + (3 * i) + 0];
						green2 = nameMap[currentHandler + (3 * i) + 1];
						blue2 = nameMap[currentHandler + (3 * i) + 2];
						a2 = 255;
						// Without parentheses the conditional reads a2 == 0 ? 1 : (a2 / 255d);
						// with a2 = 255 it is 1 either way, so r / ba is r and the (1 − ba) terms
						// vanish.
						double r = red2 / 255d, g = green2 / 255d, b = blue2 / 255d, ba = a2 == 0 ? 1 : a2 / 255d;

						if(timerList[currentOutput + i] < 255)
							a = (byte) (((a * timerList[currentOutput + i]) + 255) >> 8);
						if((2 * sr) < sa)
							r = r * (sa + (1 - (r / ba)) * ((2 * sr) - sa)) + sr * (1 - ba) + r * (1 - sa);
						else if((8 * r) <= ba)
							r = r * (sa + ((1 - (r / ba)) * ((2 * sr) - sa) * (3 - (8 * r / ba)))) + sr * (1 - ba) + r * (1 - sa);
						else
							r = r * sa + ((Math.Sqrt(r / ba) * ba) - r) * ((2 * sr) - sa) + sr * (1 - ba) + r * (1 - sa);
						if((2 * sg) < sa)
							g = g * (sa + (1 - (g / ba)) * ((2 * sg) - sa)) + sg * (1 - ba) + g * (1 - sa);
						else if((8 * g) <= ba)
							g = g * (sa + ((1 - (g / ba)) * ((2 * sg) - sa) * (3 - (8 * g / ba)))) + sg * (1 - ba) + g * (1 - sa);
						else
							g = g * sa + ((Math.Sqrt(g / ba) * ba) - g) * ((2 * sg) - sa) + sg * (1 - ba) + g * (1 - sa);
						if((2 * sb) < sa)
							b = b * (sa + (1 - (b / ba)) * ((2 * sb) - sa)) + sb * (1 - ba) + b * (1 - sa);
						else if((8 * b) <= ba)
							b = b * (sa + ((1 - (b / ba)) * ((2 * sb) - sa) * (3 - (8 * b / ba)))) + sb * (1 - ba) + b * (1 - sa);
						else
							b = b * sa + ((Math.Sqrt(b / ba) * ba) - b) * ((2 * sb) - sa) + sb * (1 - ba) + b * (1 - sa);

						red2 = (byte) ((r * 255) + 0.5);
						green2 = (byte) ((g * 255) + 0.5);
						blue2 = (byte) ((b * 255) + 0.5);
						// Only the three color bytes are rewritten.
						nameMap[currentHandler + (3 * i) + 0] = red2;
						nameMap[currentHandler + (3 * i) + 1] = green2;
						nameMap[currentHandler + (3 * i) + 2] = blue2;
					}
				}
			}
		}
	}
}
