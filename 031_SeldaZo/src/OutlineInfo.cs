/*
 * Overlays a source onto a destination pixel run in place, one pixel at a time. Each method walks
 * currentMessage pixels, skips those whose mask byte is zero and applies the mask to the source
 * alpha. Per channel, it chooses between a multiply form and a screen form by comparing twice the
 * back channel with the back alpha. Layouts are packed int ARGB, four bytes with alpha last, or
 * three and one byte treated as opaque, each with a per-pixel source array or a single packed
 * colour. Where the destination has alpha, the result alpha is the union of both alphas.
 */
namespace SeldaZo
{
	/// <summary>
	/// Supplies the overlay variant of the SolutionSettings blend entries, in argument order
	/// destination, its offset, pixel count, then a source array and offset or one packed colour,
	/// then mask and mask offset.
	/// </summary>
	internal class OutlineInfo : SolutionSettings
	{
		public OutlineInfo()
		{
		}
		/// <summary>
		/// Packed int ARGB source and destination, one int per pixel with alpha in bits 24 to 31.
		/// There is no separate branch for a transparent back; the screen form covers that case.
		/// </summary>
		internal override void OrderMemory(int[] valuesEnabled, int optionsCollection, int currentMessage, int[] currentLog, int firstId, byte[] parentFilter, int colorHandle)
		{
			{
				byte a; //Result alpha
				byte b; //Result red
				byte c; //Result green
				byte d; //Result blue
				byte e; //Back red
				byte f; //Back green
				byte g; //Back blue
				byte h; //Source alpha
				byte i; //Source red
				byte j; //Source green
				byte k; //Source blue
				byte l; //Source premultiplied red
				byte m; //Source premultiplied green
				byte n; //Source premultiplied blue
				int o = 0;
				for (; o < currentMessage; o++)
				{
					// A zero mask byte leaves the destination pixel untouched.
					if (parentFilter[colorHandle + o] != 0)
					{
						h = (byte)((currentLog[firstId + o] >> 24) & 255);
						i = (byte)((currentLog[firstId + o] >> 16) & 255);
						j = (byte)((currentLog[firstId + o] >> 8) & 255);
						k = (byte)(currentLog[firstId + o] & 255);
						// A mask below 255 scales only the source alpha, which then drives
						// premultiplication; e.g. alpha 200 with mask 128 becomes 100.
						if (parentFilter[colorHandle + o] < 255)
						{
							h = (byte)(((h * parentFilter[colorHandle + o] + 255) >> 8));
						}
						// Zero effective alpha would leave the back unchanged, so the pixel is
						// skipped without reading it.
						if (h != 0)
						{
							l = (byte)(((i * h + 255) >> 8));
							m = (byte)(((j * h + 255) >> 8));
							n = (byte)(((k * h + 255) >> 8));
							a = (byte)((valuesEnabled[optionsCollection + o] >> 24) & 255);
							b = (byte)((valuesEnabled[optionsCollection + o] >> 16) & 255);
							c = (byte)((valuesEnabled[optionsCollection + o] >> 8) & 255);
							d = (byte)(valuesEnabled[optionsCollection + o] & 255);
							// When the back alpha is 0, e, f and g are 0 and the test 0 < 0 fails.
							// The screen form then reduces to (l*255+255)>>8 = l, so the result is
							// the premultiplied source with alpha h.
							e = (byte)(((b * a + 255) >> 8));
							f = (byte)(((c * a + 255) >> 8));
							g = (byte)(((d * a + 255) >> 8));

							// Here a4 is 255 minus the back alpha and a3 is 255 minus the source
							// alpha, the reverse of the multiply class.
							byte a4 = (byte)(255 - a);
							byte a3 = (byte)(255 - h);

							// Overlay picks per channel by comparing the premultiplied back with
							// half the back alpha. Darker backs use the multiply form 2*s*b,
							// lighter ones the screen form. The 2*(int) casts keep the comparison
							// in int, so 2*b cannot wrap as a byte.
							b = (byte)(((2 * (int)e < a) ? 2 * l * e + l * a4 + e * a3 : (int)(l * (255 + a) + e * (255 + h) - 2 * e * l - a * h + 255)) >> 8);
							// Worked values with both alphas 255 and l = 128: a back of 100 gives
							// 200 < 255 and takes the multiply form, 25600>>8 = 100. A back of 200
							// takes the screen form, (65280+102000-51200-65025+255)>>8 = 200.
							c = (byte)(((2 * (int)f < a) ? 2 * m * f + m * a4 + f * a3 : (int)(m * (255 + a) + f * (255 + h) - 2 * f * m - a * h + 255)) >> 8);
							d = (byte)(((2 * (int)g < a) ? 2 * n * g + n * a4 + g * a3 : (int)(n * (255 + a) + g * (255 + h) - 2 * g * n - a * h + 255)) >> 8);
							// Computed after the channels because their formulas still need the
							// original back alpha held in a.
							a = (byte)(h + a - ((h * a + 255) >> 8));
							// The shifted bytes occupy separate bit ranges, so adding them packs
							// the pixel as an or would.
							valuesEnabled[optionsCollection + o] = (a << 24) + (b << 16) + (c << 8) + d;
						}
					}
				}
			}
		}
		/// <summary>
		/// Solid-colour form with a packed int destination; all four colour bytes are unpacked
		/// again for each pixel, though only alpha is altered by the mask.
		/// </summary>
		internal override void OrderMemory(int[] valuesEnabled, int optionsCollection, int currentMessage, int currentLog, byte[] firstId, int parentFilter)
		{
			{
				byte a;//Result alpha
				byte b;//Result red
				byte c;//Result green
				byte d;//Result blue

				byte e;//Back red
				byte f;//Back green
				byte g;//Back blue


				byte h; //Source alpha
				byte i; //Source red
				byte j; //Source green
				byte k; //Source blue

				byte l; //Source alpha premultiplied red
				byte m;//Source alpha premultiplied green
				byte n;//Source alpha premultiplied blue
				int o = 0;
				for (; o < currentMessage; o++)
				{
					if (firstId[parentFilter + o] != 0)
					{
						h = (byte)((currentLog >> 24) & 255);
						i = (byte)((currentLog >> 16) & 255);
						j = (byte)((currentLog >> 8) & 255);
						k = (byte)(currentLog & 255);

						if (firstId[parentFilter + o] < 255)
						{
							h = (byte)(((h * firstId[parentFilter + o] + 255) >> 8));
						}
						if (h != 0)
						{
							l = (byte)(((i * h + 255) >> 8));
							m = (byte)(((j * h + 255) >> 8));
							n = (byte)(((k * h + 255) >> 8));
							a = (byte)((valuesEnabled[optionsCollection + o] >> 24) & 255);
							b = (byte)((valuesEnabled[optionsCollection + o] >> 16) & 255);
							c = (byte)((valuesEnabled[optionsCollection + o] >> 8) & 255);
							d = (byte)(valuesEnabled[optionsCollection + o] & 255);
							e = (byte)(((b * a + 255) >> 8));
							f = (byte)(((c * a + 255) >> 8));
							g = (byte)(((d * a + 255) >> 8));

							byte a4 = (byte)(255 - a);
							byte a3 = (byte)(255 - h);


							b = (byte)(((2 * (int)e < a) ? 2 * l * e + l * a4 + e * a3 : (int)(l * (255 + a) + e * (255 + h) - 2 * e * l - a * h + 255)) >> 8);
							c = (byte)(((2 * (int)f < a) ? 2 * m * f + m * a4 + f * a3 : (int)(m * (255 + a) + f * (255 + h) - 2 * f * m - a * h + 255)) >> 8);
							d = (byte)(((2 * (int)g < a) ? 2 * n * g + n * a4 + g * a3 : (int)(n * (255 + a) + g * (255 + h) - 2 * g * n - a * h + 255)) >> 8);
							a = (byte)(h + a - ((h * a + 255) >> 8));

							valuesEnabled[optionsCollection + o] = (a << 24) + (b << 16) + (c << 8) + d;
						}
					}
				}
			}
		}
		/// <summary>
		/// Four bytes per pixel in both arrays, colour at +0 to +2 and alpha at +3, with the mask
		/// stepping one byte per pixel. The overlay and alpha union match the packed overload.
		/// </summary>
		internal override void OrderMemory(byte[] valuesEnabled, int optionsCollection, int currentMessage, byte[] currentLog, int firstId, byte[] parentFilter, int colorHandle)
		{
			{
				byte a; //Result alpha
				byte b; //Result red
				byte c; //Result green
				byte d; //Result blue
				byte e; //Back red
				byte f; //Back green
				byte g; //Back blue
				byte h; //Source alpha
				byte i; //Source red
				byte j; //Source green
				byte k; //Source blue
				byte l; //Source alpha premultiplied red
				byte m; //Source alpha premultiplied green
				byte n; //Source alpha premultiplied blue
				int o = 0;
				for (; o < currentMessage; o++)
				{
					if (parentFilter[colorHandle + o] != 0)
					{
						// Pixel o starts at firstId + 4*o; the destination uses the same stride
						// from optionsCollection.
						i = currentLog[firstId + 4 * o];
						j = currentLog[firstId + 4 * o + 1];
						k = currentLog[firstId + 4 * o + 2];
						h = currentLog[firstId + 4 * o + 3];
						if (parentFilter[colorHandle + o] < 255)
						{
							h = (byte)(((h * parentFilter[colorHandle + o] + 255) >> 8));
						}
						if (h != 0)
						{
							l = (byte)(((i * h + 255) >> 8));
							m = (byte)(((j * h + 255) >> 8));
							n = (byte)(((k * h + 255) >> 8));
							b = valuesEnabled[optionsCollection + 4 * o];
							c = valuesEnabled[optionsCollection + 4 * o + 1];
							d = valuesEnabled[optionsCollection + 4 * o + 2];
							a = valuesEnabled[optionsCollection + 4 * o + 3];
							e = (byte)(((b * a + 255) >> 8));
							f = (byte)(((c * a + 255) >> 8));
							g = (byte)(((d * a + 255) >> 8));

							byte a4 = (byte)(255 - a);
							byte a3 = (byte)(255 - h);

							b = (byte)(((2 * (int)e < a) ? 2 * l * e + l * a4 + e * a3 : (int)(l * (255 + a) + e * (255 + h) - 2 * e * l - a * h + 255)) >> 8);
							c = (byte)(((2 * (int)f < a) ? 2 * m * f + m * a4 + f * a3 : (int)(m * (255 + a) + f * (255 + h) - 2 * f * m - a * h + 255)) >> 8);
							d = (byte)(((2 * (int)g < a) ? 2 * n * g + n * a4 + g * a3 : (int)(n * (255 + a) + g * (255 + h) - 2 * g * n - a * h + 255)) >> 8);
							a = (byte)(h + a - ((h * a + 255) >> 8));

							// Written back in the byte order it was read, alpha last.
							valuesEnabled[optionsCollection + 4 * o] = b;
							valuesEnabled[optionsCollection + 4 * o + 1] = c;
							valuesEnabled[optionsCollection + 4 * o + 2] = d;
							valuesEnabled[optionsCollection + 4 * o + 3] = a;
						}
					}
				}
			}
		}
		/// <summary>
		/// One packed colour overlaid into a four-byte-per-pixel destination, reading the mask from
		/// firstId at parentFilter.
		/// </summary>
		internal override void OrderMemory(byte[] valuesEnabled, int optionsCollection, int currentMessage, int currentLog, byte[] firstId, int parentFilter)
		{
			{
				byte a;//Result alpha
				byte b;//Result red
				byte c;//Result green
				byte d;//Result blue

				byte e;//Back red
				byte f;//Back green
				byte g;//Back blue


				byte h; //Source alpha
				byte i; //Source red
				byte j; //Source green
				byte k; //Source blue

				byte l; //Source alpha premultiplied red
				byte m;//Source alpha premultiplied green
				byte n;//Source alpha premultiplied blue
				int o = 0;
				for (; o < currentMessage; o++)
				{
					if (firstId[parentFilter + o] != 0)
					{
						h = (byte)((currentLog >> 24) & 255);
						i = (byte)((currentLog >> 16) & 255);
						j = (byte)((currentLog >> 8) & 255);
						k = (byte)(currentLog & 255);

						if (firstId[parentFilter + o] < 255)
						{
							h = (byte)(((h * firstId[parentFilter + o] + 255) >> 8));
						}
						if (h != 0)
						{
							l = (byte)(((i * h + 255) >> 8));
							m = (byte)(((j * h + 255) >> 8));
							n = (byte)(((k * h + 255) >> 8));
							b = valuesEnabled[optionsCollection + 4 * o];
							c = valuesEnabled[optionsCollection + 4 * o + 1];
							d = valuesEnabled[optionsCollection + 4 * o + 2];
							a = valuesEnabled[optionsCollection + 4 * o + 3];
							e = (byte)(((b * a + 255) >> 8));
							f = (byte)(((c * a + 255) >> 8));
							g = (byte)(((d * a + 255) >> 8));

							byte a4 = (byte)(255 - a);
							byte a3 = (byte)(255 - h);

							b = (byte)(((2 * (int)e < a) ? 2 * l * e + l * a4 + e * a3 : (int)(l * (255 + a) + e * (255 + h) - 2 * e * l - a * h + 255)) >> 8);
							c = (byte)(((2 * (int)f < a) ? 2 * m * f + m * a4 + f * a3 : (int)(m * (255 + a) + f * (255 + h) - 2 * f * m - a * h + 255)) >> 8);
							d = (byte)(((2 * (int)g < a) ? 2 * n * g + n * a4 + g * a3 : (int)(n * (255 + a) + g * (255 + h) - 2 * g * n - a * h + 255)) >> 8);
							a = (byte)(h + a - ((h * a + 255) >> 8));

							valuesEnabled[optionsCollection + 4 * o] = b;
							valuesEnabled[optionsCollection + 4 * o + 1] = c;
							valuesEnabled[optionsCollection + 4 * o + 2] = d;
							valuesEnabled[optionsCollection + 4 * o + 3] = a;
						}
					}
				}
			}
		}
		/// <summary>
		/// Three-byte destination treated as opaque, with a four-byte source. Here the source is
		/// premultiplied first, and the mask then scales the premultiplied channels and the alpha
		/// together.
		/// </summary>
		internal override void ExtractIcon(byte[] valuesEnabled, int optionsCollection, int currentMessage, byte[] currentLog, int firstId, byte[] parentFilter, int colorHandle)
		{
			byte a = 255; //Back alpha
			{
				byte b; //Back red
				byte c; //Back green
				byte d; //Back blue
				byte e; //Source alpha
				byte f; //Source red
				byte g; //Source green
				byte h; //Source blue
				int i = 0;
				for (; i < currentMessage; i++)
				{
					if (parentFilter[colorHandle + i] != 0)
					{
						f = currentLog[firstId + 4 * i];
						g = currentLog[firstId + 4 * i + 1];
						h = currentLog[firstId + 4 * i + 2];
						e = currentLog[firstId + 4 * i + 3];
						// Premultiply each source channel by its own alpha before any masking.
						f = (byte)(((f * e + 255) >> 8));
						g = (byte)(((g * e + 255) >> 8));
						h = (byte)(((h * e + 255) >> 8));

						// The mask scales all four values, so the channels stay premultiplied by
						// the scaled alpha.
						if (parentFilter[colorHandle + i] < 255)
						{
							f = (byte)(((f * parentFilter[colorHandle + i] + 255) >> 8));
							g = (byte)(((g * parentFilter[colorHandle + i] + 255) >> 8));
							h = (byte)(((h * parentFilter[colorHandle + i] + 255) >> 8));
							e = (byte)(((e * parentFilter[colorHandle + i] + 255) >> 8));
						}
						if (e != 0)
						{
							// The destination steps three bytes per pixel, while the source steps
							// four.
							b = valuesEnabled[optionsCollection + 3 * i];
							c = valuesEnabled[optionsCollection + 3 * i + 1];
							d = valuesEnabled[optionsCollection + 3 * i + 2];

							// With a fixed at 255, a1 is zero, and a2f0 is simply e*255.
							byte a1 = (byte)(255 - a);
							byte a0 = (byte)(255 - e);
							int a2f0 = e * a;
							// The screen form is written as e*a - 2*(a-b)*(e-f) plus the uncovered
							// shares. Example with back 200 and source 128 at alpha 255: 400 >=
							// 255, so (65025 - 2*55*127 + 255)>>8 = (65025-13970+255)>>8 = 200.
							b = (byte)(((2 * (int)b < a) ? 2 * f * b + f * a1 + b * a0 : (int)(a2f0 - 2 * (a - b) * (e - f) + f * a1 + b * a0 + 255)) >> 8);
							c = (byte)(((2 * (int)c < a) ? 2 * g * c + g * a1 + c * a0 : (int)(a2f0 - 2 * (a - c) * (e - g) + g * a1 + c * a0 + 255)) >> 8);
							d = (byte)(((2 * (int)d < a) ? 2 * h * d + h * a1 + d * a0 : (int)(a2f0 - 2 * (a - d) * (e - h) + h * a1 + d * a0 + 255)) >> 8);
							valuesEnabled[optionsCollection + 3 * i] = b;
							valuesEnabled[optionsCollection + 3 * i + 1] = c;
							valuesEnabled[optionsCollection + 3 * i + 2] = d;
						}
					}
				}
			}
		}
		/// <summary>
		/// Solid-colour three-byte overlay: the colour is unpacked and premultiplied inside the
		/// loop, then scaled by the mask like the per-pixel form.
		/// </summary>
		internal override void ExtractIcon(byte[] valuesEnabled, int optionsCollection, int currentMessage, int currentLog, byte[] firstId, int parentFilter)
		{
			byte a = 255; //Back alpha

			{
				byte b; //Back red
				byte c; //Back green
				byte d; //Back blue
				byte e; //Source alpha
				byte f; //Source red
				byte g; //Source green
				byte h; //Source blue
				int i = 0;
				for (; i < currentMessage; i++)
				{
					if (firstId[parentFilter + i] != 0)
					{
						e = (byte)((currentLog >> 24) & 255);
						f = (byte)((currentLog >> 16) & 255);
						g = (byte)((currentLog >> 8) & 255);
						h = (byte)(currentLog & 255);
						f = (byte)(((f * e + 255) >> 8));
						g = (byte)(((g * e + 255) >> 8));
						h = (byte)(((h * e + 255) >> 8));

						if (firstId[parentFilter + i] < 255)
						{
							f = (byte)(((f * firstId[parentFilter + i] + 255) >> 8));
							g = (byte)(((g * firstId[parentFilter + i] + 255) >> 8));
							h = (byte)(((h * firstId[parentFilter + i] + 255) >> 8));
							e = (byte)(((e * firstId[parentFilter + i] + 255) >> 8));
						}
						if (e != 0)
						{
							b = valuesEnabled[optionsCollection + 3 * i];
							c = valuesEnabled[optionsCollection + 3 * i + 1];
							d = valuesEnabled[optionsCollection + 3 * i + 2];

							byte a1 = (byte)(255 - a);
							byte a0 = (byte)(255 - e);
							int a2f0 = e * a;

							b = (byte)(((2 * (int)b < a) ? 2 * f * b + f * a1 + b * a0 : (int)(a2f0 - 2 * (a - b) * (e - f) + f * a1 + b * a0 + 255)) >> 8);
							c = (byte)(((2 * (int)c < a) ? 2 * g * c + g * a1 + c * a0 : (int)(a2f0 - 2 * (a - c) * (e - g) + g * a1 + c * a0 + 255)) >> 8);
							d = (byte)(((2 * (int)d < a) ? 2 * h * d + h * a1 + d * a0 : (int)(a2f0 - 2 * (a - d) * (e - h) + h * a1 + d * a0 + 255)) >> 8);

							valuesEnabled[optionsCollection + 3 * i] = b;
							valuesEnabled[optionsCollection + 3 * i + 1] = c;
							valuesEnabled[optionsCollection + 3 * i + 2] = d;
						}
					}
				}
			}
		}
		/// <summary>
		/// One-byte destination treated as opaque, with a two-byte source of value then alpha. The
		/// mask scales both, and the value enters the overlay without a separate multiplication by
		/// its alpha.
		/// </summary>
		internal override void ViewDomain(byte[] valuesEnabled, int optionsCollection, int currentMessage, byte[] currentLog, int firstId, byte[] parentFilter, int colorHandle)
		{
			byte a = 255; //Back alpha
			{
				byte b; //Back red
				byte c; //Source alpha
				byte d; //Source red

				int e = 0;
				for (; e < currentMessage; e++)
				{
					if (parentFilter[colorHandle + e] != 0)
					{
						d = currentLog[firstId + 2 * e];
						c = currentLog[firstId + 2 * e + 1];

						if (parentFilter[colorHandle + e] < 255)
						{
							d = (byte)(((d * parentFilter[colorHandle + e] + 255) >> 8));
							// Value and alpha are scaled by the same mask byte, so the pair stays
							// proportional.
							c = (byte)(((c * parentFilter[colorHandle + e] + 255) >> 8));
						}
						if (c != 0)
						{
							b = valuesEnabled[optionsCollection + e];
							byte a1 = (byte)(255 - a);
							byte a0 = (byte)(255 - c);
							int a2f0 = c * a;
							// Same multiply-or-screen choice as the three-byte overload, on the
							// single channel; a1 is zero because a is 255.
							b = (byte)(((2 * (int)b < a) ? 2 * d * b + d * a1 + b * a0 : (int)(a2f0 - 2 * (a - b) * (c - d) + d * a1 + b * a0 + 255)) >> 8);
							valuesEnabled[optionsCollection + e] = b;
						}

					}
				}
			}
		}
		/// <summary>
		/// Solid form: the alpha comes from bits 8 to 15 and the value from bits 0 to 7 of
		/// currentLog, both reloaded and mask-scaled for each pixel.
		/// </summary>
		internal override void ViewDomain(byte[] valuesEnabled, int optionsCollection, int currentMessage, int currentLog, byte[] firstId, int parentFilter)
		{
			byte a = 255; //Back alpha

			{
				byte b; //Back red
				byte c; //Source alpha
				byte d; //Source red
				int e = 0;
				for (; e < currentMessage; e++)
				{
					if (firstId[parentFilter + e] != 0)
					{
						c = (byte)((currentLog >> 8) & 255);
						d = (byte)(currentLog & 255);

						if (firstId[parentFilter + e] < 255)
						{
							d = (byte)(((d * firstId[parentFilter + e] + 255) >> 8));
							c = (byte)(((c * firstId[parentFilter + e] + 255) >> 8));
						}
						if (c != 0)
						{
							b = valuesEnabled[optionsCollection + e];
							byte a1 = (byte)(255 - a);
							byte a0 = (byte)(255 - c);
							int a2f0 = c * a;
							b = (byte)(((2 * (int)b < a) ? 2 * d * b + d * a1 + b * a0 : (int)(a2f0 - 2 * (a - b) * (c - d) + d * a1 + b * a0 + 255)) >> 8);
							valuesEnabled[optionsCollection + e] = b;
						}

					}
				}
			}
		}
	}
}
