/*
 * Multiplies a source into a destination pixel run in place, one pixel at a time. Every method
 * loops over currentMessage pixels and skips a pixel whose mask byte is zero. When the mask is
 * below 255 it scales the source alpha by the mask, then premultiplies the source colour. It mixes
 * source and back as source*back + source*(255-backAlpha) + back*(255-sourceAlpha), and each
 * product is brought back to byte range by (x*y+255)>>8. The overloads differ only in pixel layout
 * (packed int ARGB, four bytes with alpha last, three bytes, one byte, or a value and alpha pair)
 * and in whether the source is a per-pixel array or one packed colour. Pixels whose effective
 * alpha is zero are left untouched.
 */
namespace SeldaZo
{
	/// <summary>
	/// Supplies the multiply variant of each SolutionSettings blend entry. Each override takes the
	/// destination array, its start offset and the pixel count first, then either a source array
	/// with its offset or a single packed colour, then the mask array and its offset.
	/// </summary>
	internal class DeviceStack : SolutionSettings
	{
		public DeviceStack()
		{
		}
		/// <summary>
		/// Both arrays hold one packed int per pixel, with alpha in bits 24 to 31. The destination
		/// is read and overwritten at optionsCollection + o, the source is read at firstId + o and
		/// the mask at colorHandle + o, so all three runs need currentMessage entries past their
		/// offsets.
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
				byte l; //Source alpha premultiplied red
				byte m; //Source alpha premultiplied green
				byte n; //Source alpha premultiplied blue
				int o = 0;
				// A count of zero or less runs no iterations and leaves the destination unchanged.
				for (; o < currentMessage; o++)
				{
					// A zero mask byte skips the pixel entirely, so the destination keeps its old
					// value.
					if (parentFilter[colorHandle + o] != 0)
					{
						// Each shift followed by a mask with 255 isolates one byte, so the sign
						// extension of an int whose alpha is 128 or more does not leak into the
						// channel.
						h = (byte)((currentLog[firstId + o] >> 24) & 255);
						i = (byte)((currentLog[firstId + o] >> 16) & 255);
						j = (byte)((currentLog[firstId + o] >> 8) & 255);
						k = (byte)(currentLog[firstId + o] & 255);
						// A mask of 255 counts as full coverage and leaves alpha as is; lower
						// values scale it, e.g. alpha 200 with mask 128 gives (25600+255)>>8 =
						// 100.
						if (parentFilter[colorHandle + o] < 255)
						{
							h = (byte)(((h * parentFilter[colorHandle + o] + 255) >> 8));
						}
						// With zero effective alpha the source would change nothing, so the pixel
						// is skipped and the back is never read.
						if (h != 0)
						{
							// (x*h+255)>>8 approximates x*h/255 while keeping 0 at 0 and 255*255
							// at 255; red 255 at alpha 128 gives (32640+255)>>8 = 128.
							l = (byte)(((i * h + 255) >> 8));
							m = (byte)(((j * h + 255) >> 8));
							n = (byte)(((k * h + 255) >> 8));
							a = (byte)((valuesEnabled[optionsCollection + o] >> 24) & 255);
							b = (byte)((valuesEnabled[optionsCollection + o] >> 16) & 255);
							c = (byte)((valuesEnabled[optionsCollection + o] >> 8) & 255);
							d = (byte)(valuesEnabled[optionsCollection + o] & 255);
							if (a != 0)
							{
								// The back colour is premultiplied by its own alpha, so both
								// operands of the mix are in the same premultiplied form.
								e = (byte)(((b * a + 255) >> 8));
								f = (byte)(((c * a + 255) >> 8));
								g = (byte)(((d * a + 255) >> 8));
								byte a4 = (byte)(255 - h);
								byte a3 = (byte)(255 - a);
								// Because l <= h and e <= a, the sum plus 255 stays at most 65280,
								// so the byte cast cannot wrap. Example with both alphas 255, l =
								// 100 and e = 200: the alpha terms vanish and (20000+255)>>8 = 79,
								// about 100*200/255.
								b = (byte)(((l * e + l * a3 + e * a4 + 255) >> 8));
								c = (byte)(((m * f + m * a3 + f * a4 + 255) >> 8));
								d = (byte)(((n * g + n * a3 + g * a4 + 255) >> 8));
								// Result alpha is the union h + a - h*a/255; two alphas of 128
								// give 256 - ((16384+255)>>8) = 256 - 64 = 192.
								a = (byte)(h + a - ((h * a + 255) >> 8));
							}
							else
							{
								// A fully transparent back contributes nothing, so the
								// unpremultiplied source colour is stored with the masked source
								// alpha.
								b = i;
								c = j;
								d = k;
								a = h;
							}
							// The four bytes sit in separate bit ranges, so adding the shifted
							// values equals or-ing them; an alpha of 128 or more yields a negative
							// int with the same bit pattern.
							valuesEnabled[optionsCollection + o] = (a << 24) + (b << 16) + (c << 8) + d;
						}
					}
				}
			}
		}
		/// <summary>
		/// Blends one packed ARGB colour, passed as currentLog, into a packed int destination
		/// through the mask in firstId starting at parentFilter, which here is an offset rather
		/// than an array.
		/// </summary>
		internal override void OrderMemory(int[] valuesEnabled, int optionsCollection, int currentMessage, int currentLog, byte[] firstId, int parentFilter)
		{
			byte a;//Result alpha
			byte b;//Result red
			byte c;//Result green
			byte d;//Result blue

			byte e;//Back red
			byte f;//Back green
			byte g;//Back blue


			byte h; //Source alpha
			// The colour channels are unpacked once before the loop because they do not change
			// from pixel to pixel.
			byte i = (byte)((currentLog >> 16) & 255); //Source red
			byte j = (byte)((currentLog >> 8) & 255);//Source green
			byte k = (byte)(currentLog & 255);//Source blue

			{
				byte l; //Source alpha premultiplied red
				byte m;//Source alpha premultiplied green
				byte n;//Source alpha premultiplied blue
				int o = 0;
				for (; o < currentMessage; o++)
				{
					if (firstId[parentFilter + o] != 0)
					{
						// Alpha is reloaded for each pixel because the mask scaling below
						// overwrites h for that pixel only.
						h = (byte)((currentLog >> 24) & 255);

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
							if (a != 0)
							{
								e = (byte)(((b * a + 255) >> 8));
								f = (byte)(((c * a + 255) >> 8));
								g = (byte)(((d * a + 255) >> 8));

								byte a4 = (byte)(255 - h);
								byte a3 = (byte)(255 - a);

								b = (byte)(((l * e + l * a3 + e * a4 + 255) >> 8));
								c = (byte)(((m * f + m * a3 + f * a4 + 255) >> 8));
								d = (byte)(((n * g + n * a3 + g * a4 + 255) >> 8));
								a = (byte)(h + a - ((h * a + 255) >> 8));
							}
							else
							{
								b = i;
								c = j;
								d = k;
								a = h;
							}

							valuesEnabled[optionsCollection + o] = (a << 24) + (b << 16) + (c << 8) + d;
						}
					}
				}
			}
		}
		/// <summary>
		/// Byte form of the per-pixel overload: four bytes per pixel, colour at +0, +1 and +2 and
		/// alpha at +3. Pixel o therefore starts at offset + 4*o in both arrays, while the mask
		/// still steps one byte per pixel.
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
							// The back channels come from the same four-byte slot that the result
							// is written back to.
							b = valuesEnabled[optionsCollection + 4 * o];
							c = valuesEnabled[optionsCollection + 4 * o + 1];
							d = valuesEnabled[optionsCollection + 4 * o + 2];
							a = valuesEnabled[optionsCollection + 4 * o + 3];
							if (a != 0)
							{
								e = (byte)(((b * a + 255) >> 8));
								f = (byte)(((c * a + 255) >> 8));
								g = (byte)(((d * a + 255) >> 8));

								byte a4 = (byte)(255 - h);
								byte a3 = (byte)(255 - a);

								b = (byte)(((l * e + l * a3 + e * a4 + 255) >> 8));
								c = (byte)(((m * f + m * a3 + f * a4 + 255) >> 8));
								d = (byte)(((n * g + n * a3 + g * a4 + 255) >> 8));
								a = (byte)(h + a - ((h * a + 255) >> 8));
							}
							else
							{
								b = i;
								c = j;
								d = k;
								a = h;
							}

							// Writes in the same byte order it was read, with alpha last.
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
		/// One packed ARGB colour blended into a four-byte-per-pixel destination; the colour is
		/// unpacked from bit fields, and the results go into byte slots with alpha at +3.
		/// </summary>
		internal override void OrderMemory(byte[] valuesEnabled, int optionsCollection, int currentMessage, int currentLog, byte[] firstId, int parentFilter)
		{
			byte a;//Result alpha
			byte b;//Result red
			byte c;//Result green
			byte d;//Result blue

			byte e;//Back red
			byte f;//Back green
			byte g;//Back blue


			byte h; //Source alpha
			byte i = (byte)((currentLog >> 16) & 255); //Source red
			byte j = (byte)((currentLog >> 8) & 255);//Source green
			byte k = (byte)(currentLog & 255);//Source blue

			{
				byte l; //Source alpha premultiplied red
				byte m;//Source alpha premultiplied green
				byte n;//Source alpha premultiplied blue
				int o = 0;
				for (; o < currentMessage; o++)
				{
					if (firstId[parentFilter + o] != 0)
					{
						// Reloaded for each pixel, since the mask scaling overwrites h.
						h = (byte)((currentLog >> 24) & 255);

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
							if (a != 0)
							{
								e = (byte)(((b * a + 255) >> 8));
								f = (byte)(((c * a + 255) >> 8));
								g = (byte)(((d * a + 255) >> 8));

								byte a4 = (byte)(255 - h);
								byte a3 = (byte)(255 - a);

								b = (byte)(((l * e + l * a3 + e * a4 + 255) >> 8));
								c = (byte)(((m * f + m * a3 + f * a4 + 255) >> 8));
								d = (byte)(((n * g + n * a3 + g * a4 + 255) >> 8));
								a = (byte)(h + a - ((h * a + 255) >> 8));
							}
							else
							{
								b = i;
								c = j;
								d = k;
								a = h;
							}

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
		/// Three-byte destination with no alpha channel, so the back counts as opaque. Source
		/// pixels are four bytes with alpha at +3, so the source steps 4*o while the destination
		/// steps 3*o.
		/// </summary>
		internal override void ExtractIcon(byte[] valuesEnabled, int optionsCollection, int currentMessage, byte[] currentLog, int firstId, byte[] parentFilter, int colorHandle)
		{
			// A fixed back alpha of 255 makes a0 zero, so the l*a0 term drops out and no result
			// alpha is computed or stored.
			byte a = 255; //Back alpha

			{
				byte b;
				byte c;
				byte d;
				byte e;
				byte f;
				byte g;
				byte h;

				byte i; //Source red
				byte j;//Source green
				byte k;//Source blue

				byte l;//Source premultiplied red
				byte m;//Source premultiplied green
				byte n;//Source premultiplied blue
				int o = 0;
				for (; o < currentMessage; o++)
				{
					if (parentFilter[colorHandle + o] != 0)
					{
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
							b = valuesEnabled[optionsCollection + 3 * o];
							c = valuesEnabled[optionsCollection + 3 * o + 1];
							d = valuesEnabled[optionsCollection + 3 * o + 2];
							// With an opaque back the premultiplied back equals the stored back,
							// so the channels are copied rather than multiplied.
							e = b;
							f = c;
							g = d;

							byte a1 = (byte)(255 - h);
							byte a0 = (byte)(255 - a);

							// Example: a white source at alpha 128 has l = 128 and a1 = 127. Over
							// a back of 100 this gives (12800+12700+255)>>8 = 100, so a
							// half-covered white multiply leaves the back as it was.
							b = (byte)(((l * e + l * a0 + e * a1 + 255) >> 8));
							c = (byte)(((m * f + m * a0 + f * a1 + 255) >> 8));
							d = (byte)(((n * g + n * a0 + g * a1 + 255) >> 8));

							valuesEnabled[optionsCollection + 3 * o] = b;
							valuesEnabled[optionsCollection + 3 * o + 1] = c;
							valuesEnabled[optionsCollection + 3 * o + 2] = d;
						}
					}
				}
			}
		}
		/// <summary>
		/// Solid-colour form of the three-byte blend: the colour channels are unpacked once, and
		/// alpha is reloaded from bits 24 to 31 for each pixel.
		/// </summary>
		internal override void ExtractIcon(byte[] valuesEnabled, int optionsCollection, int currentMessage, int currentLog, byte[] firstId, int parentFilter)
		{
			byte a = 255; //Back alpha

			byte b;
			byte c;
			byte d;
			byte e;
			byte f;
			byte g;
			byte h;

			byte i = (byte)((currentLog >> 16) & 255); //Source red
			byte j = (byte)((currentLog >> 8) & 255);//Source green
			byte k = (byte)(currentLog & 255);//Source blue

			{
				byte l;//Source premultiplied red
				byte m;//Source premultiplied green
				byte n;//Source premultiplied blue
				int o = 0;
				for (; o < currentMessage; o++)
				{
					if (firstId[parentFilter + o] != 0)
					{
						h = (byte)((currentLog >> 24) & 255);

						if (firstId[parentFilter + o] < 255)
						{
							h = (byte)(((h * firstId[parentFilter + o] + 255) >> 8));
						}
						if (h != 0)
						{
							l = (byte)(((i * h + 255) >> 8));
							m = (byte)(((j * h + 255) >> 8));
							n = (byte)(((k * h + 255) >> 8));
							b = valuesEnabled[optionsCollection + 3 * o];
							c = valuesEnabled[optionsCollection + 3 * o + 1];
							d = valuesEnabled[optionsCollection + 3 * o + 2];
							e = b;
							f = c;
							g = d;

							byte a1 = (byte)(255 - h);
							byte a0 = (byte)(255 - a);

							b = (byte)(((l * e + l * a0 + e * a1 + 255) >> 8));
							c = (byte)(((m * f + m * a0 + f * a1 + 255) >> 8));
							d = (byte)(((n * g + n * a0 + g * a1 + 255) >> 8));

							valuesEnabled[optionsCollection + 3 * o] = b;
							valuesEnabled[optionsCollection + 3 * o + 1] = c;
							valuesEnabled[optionsCollection + 3 * o + 2] = d;
						}
					}
				}
			}
		}
		/// <summary>
		/// One-byte destination, again treated as opaque. Each source pixel is a value byte
		/// followed by its alpha byte, so the source steps 2*f and the destination steps f.
		/// </summary>
		internal override void ViewDomain(byte[] valuesEnabled, int optionsCollection, int currentMessage, byte[] currentLog, int firstId, byte[] parentFilter, int colorHandle)
		{
			byte a = 255; //Back alpha

			{
				byte b; //Back red

				byte c; //Source premultiplied red

				byte d; //Source alpha

				byte e; //Source red
				int f = 0;
				for (; f < currentMessage; f++)
				{
					if (parentFilter[colorHandle + f] != 0)
					{
						e = currentLog[firstId + 2 * f];
						d = currentLog[firstId + 2 * f + 1];

						if (parentFilter[colorHandle + f] < 255)
						{
							d = (byte)(((d * parentFilter[colorHandle + f] + 255) >> 8));
						}
						if (d != 0)
						{
							// The source value is premultiplied by the masked alpha before the
							// mix.
							c = (byte)(((e * d + 255) >> 8));
							b = valuesEnabled[optionsCollection + f];

							byte a1 = (byte)(255 - d);
							byte a0 = (byte)(255 - a);

							// Since a is 255, a0 is zero, and this reduces to (c*b + b*(255-d) +
							// 255)>>8: the back scaled by the premultiplied source plus its
							// uncovered share.
							b = (byte)(((c * b + c * a0 + b * a1 + 255) >> 8));
							valuesEnabled[optionsCollection + f] = b;
						}

					}
				}
			}
		}
		/// <summary>
		/// Solid form of the one-byte blend: the value comes from bits 0 to 7 of currentLog and the
		/// alpha from bits 8 to 15, and higher bits are ignored.
		/// </summary>
		internal override void ViewDomain(byte[] valuesEnabled, int optionsCollection, int currentMessage, int currentLog, byte[] firstId, int parentFilter)
		{
			byte a = 255; //Back alpha

			byte b; //Back red

			byte c; //Back red copy

			byte d; //Source alpha

			byte e = (byte)(currentLog & 255); //Source red
			{
				byte f; //Source premultiplied red
				int g = 0;
				for (; g < currentMessage; g++)
				{
					if (firstId[parentFilter + g] != 0)
					{
						// Reloaded for each pixel, since the mask scaling overwrites d.
						d = (byte)((currentLog >> 8) & 255);

						if (firstId[parentFilter + g] < 255)
						{
							d = (byte)(((d * firstId[parentFilter + g] + 255) >> 8));
						}
						if (d != 0)
						{
							f = (byte)(((e * d + 255) >> 8));
							b = valuesEnabled[optionsCollection + g];
							c = b;

							byte a1 = (byte)(255 - d);
							byte a0 = (byte)(255 - a);

							b = (byte)(((f * c + f * a0 + c * a1 + 255) >> 8));
							valuesEnabled[optionsCollection + g] = b;
						}

					}
				}
			}
		}
		/// <summary>
		/// Two-byte destination holding a value and its alpha, blended from a two-byte source of
		/// the same layout. Both arrays step by 2, and the result alpha is stored in the odd byte.
		/// </summary>
		internal override void SearchTextFile(byte[] valuesEnabled, int optionsCollection, int currentMessage, byte[] currentLog, int firstId, byte[] parentFilter, int colorHandle)
		{
			{
				byte a;//Result alpha
				byte b;//Result gray
				byte c; //Back gray
				byte d; //Source alpha
				byte e; //Source gray
				byte f; //Source premultiplied gray
				int g = 0;
				for (; g < currentMessage; g++)
				{
					if (parentFilter[colorHandle + g] != 0)
					{
						e = currentLog[firstId + 2 * g];
						d = currentLog[firstId + 2 * g + 1];
						if (parentFilter[colorHandle + g] < 255)
						{
							d = (byte)(((d * parentFilter[colorHandle + g] + 255) >> 8));
						}
						if (d != 0)
						{
							f = (byte)(((e * d + 255) >> 8));
							b = valuesEnabled[optionsCollection + 2 * g];
							a = valuesEnabled[optionsCollection + 2 * g + 1];
							// The back value enters the formula as read, and the back alpha acts
							// only through a0 and the alpha union.
							c = b;

							byte a1 = (byte)(255 - d);
							byte a0 = (byte)(255 - a);

							b = (byte)(((f * c + f * a0 + c * a1 + 255) >> 8));
							// Same union as in the colour overloads; a source alpha of 255 gives
							// 255 whatever the back alpha is.
							a = (byte)(d + a - ((d * a + 255) >> 8));

							valuesEnabled[optionsCollection + 2 * g] = b;
							valuesEnabled[optionsCollection + 2 * g + 1] = a;
						}
					}
				}
			}
		}
		/// <summary>
		/// Solid form of the two-byte blend: the value comes from bits 0 to 7 and the alpha from
		/// bits 8 to 15 of currentLog. The value is fixed across the loop, while alpha is reloaded
		/// for each pixel.
		/// </summary>
		internal override void SearchTextFile(byte[] valuesEnabled, int optionsCollection, int currentMessage, int currentLog, byte[] firstId, int parentFilter)
		{
			byte a;//Result alpha
			byte b;//Result gray
			byte c; //Back gray
			byte d; //Source alpha
			byte e = (byte)(currentLog & 255); //Source gray
			{
				byte f; //Source premultiplied gray
				int g = 0;
				for (; g < currentMessage; g++)
				{
					if (firstId[parentFilter + g] != 0)
					{
						d = (byte)((currentLog >> 8) & 255);

						if (firstId[parentFilter + g] < 255)
						{
							d = (byte)(((d * firstId[parentFilter + g] + 255) >> 8));
						}
						if (d != 0)
						{
							f = (byte)(((e * d + 255) >> 8));
							b = valuesEnabled[optionsCollection + 2 * g];
							a = valuesEnabled[optionsCollection + 2 * g + 1];
							c = b;

							byte a1 = (byte)(255 - d);
							byte a0 = (byte)(255 - a);

							b = (byte)(((f * c + f * a0 + c * a1 + 255) >> 8));
							a = (byte)(d + a - ((d * a + 255) >> 8));

							valuesEnabled[optionsCollection + 2 * g] = b;
							valuesEnabled[optionsCollection + 2 * g + 1] = a;
						}
					}
				}
			}
		}
	}
}
