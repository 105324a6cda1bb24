/*
 * Overrides the StoreSettings blend hooks with a burn-style composite for each pixel layout:
 * packed ARGB ints, 4-byte RGBA, 3-byte RGB, 1-byte value and 2-byte value-alpha. Every method
 * walks length pixels and skips any pixel whose mask byte is 0. It then scales the source alpha by
 * the mask, skips pixels whose scaled alpha is 0, and rewrites the destination in place. The
 * channel math works on products of 0..255 values and shifts right by 8 at the end. Layouts that
 * carry destination alpha also replace it with the union of the two alphas, and the methods share
 * no state, so their call order does not matter.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
	class ActivityConverter : StoreSettings
	{
		public ActivityConverter()
		{
		}

		/// <summary>
		/// Source and dest are packed ARGB ints with alpha in bits 24-31. destIndex, sourceIndex
		/// and maskIndex are pixel indices, and each of the three arrays must hold length entries
		/// from its start.
		/// </summary>
		internal override void DisableClient(int[] dest, int destIndex, int length, int[] source, int sourceIndex, byte[] mask, int maskIndex)
		{
			unchecked
			{

				byte alphaBackdrop, redBackdrop, greenBackdrop, blueBackdrop, srcAlpha, red, green, blue;
				for (int x = 0; x < length; x++)
				{
					// A zero mask byte leaves the destination pixel untouched.
					if (mask[maskIndex + x] != 0)
					{
						srcAlpha = (byte)((source[sourceIndex + x] >> 24) & 0xff);
						red = (byte)((source[sourceIndex + x] >> 16) & 0xff);
						green = (byte)((source[sourceIndex + x] >> 8) & 0xff);
						blue = (byte)(source[sourceIndex + x] & 0xff);

						if (mask[maskIndex + x] < 255)
						{
							// Mask scaling rounds up: alpha 255 with mask 128 gives (32640 + 255)
							// >> 8 = 128. Any nonzero alpha with a nonzero mask stays at least 1,
							// so the zero test below only catches a source alpha that was already
							// 0.
							srcAlpha = (byte)((srcAlpha * mask[maskIndex + x] + 255) >> 8);
						}

						if (srcAlpha != 0)
						{
							alphaBackdrop = (byte)((dest[destIndex + x] >> 24) & 0xff);
							redBackdrop = (byte)((dest[destIndex + x] >> 16) & 0xff);
							greenBackdrop = (byte)((dest[destIndex + x] >> 8) & 0xff);
							blueBackdrop = (byte)(dest[destIndex + x] & 0xff);
							// The complements weight what each layer leaves uncovered: invsa
							// scales the source over bare backdrop, and invs scales the backdrop
							// outside the source.
							byte invsa = (byte)(255 - alphaBackdrop);
							byte invs = (byte)(255 - srcAlpha);
							// r, g and b are backdrop channels times source alpha; rs, gs and bs
							// are source channels times backdrop alpha; aa is the product of both
							// alphas. All of them sit on the 0..65025 scale that the final >> 8
							// brings back to a byte.
							int r = redBackdrop * srcAlpha, g = greenBackdrop * srcAlpha, b = blueBackdrop * srcAlpha;
							int rs = red * alphaBackdrop, gs = green * alphaBackdrop, bs = blue * alphaBackdrop;
							int aa = srcAlpha * alphaBackdrop;
							// When backdrop plus source, each weighted by the other's alpha, is no
							// more than aa, the burn term is zero and only the weighted terms
							// remain. Otherwise it divides by the source channel; a zero channel
							// takes the first branch, and the sum is capped at 0xFFFF before the
							// shift.
							redBackdrop = (byte)(((red == 0 || rs + r <= aa) ? (red * invsa + redBackdrop * invs) : System.Math.Min(srcAlpha * (rs + r - aa) / red + red * invsa + redBackdrop * invs + 255, 0xffff)) >> 8);
							greenBackdrop = (byte)(((green == 0 || gs + g <= aa) ? (green * invsa + greenBackdrop * invs) : System.Math.Min(srcAlpha * (gs + g - aa) / green + green * invsa + greenBackdrop * invs + 255, 0xffff)) >> 8);
							blueBackdrop = (byte)(((blue == 0 || bs + b <= aa) ? (blue * invsa + blueBackdrop * invs) : System.Math.Min(srcAlpha * (bs + b - aa) / blue + blue * invsa + blueBackdrop * invs + 255, 0xffff)) >> 8);
							// Alpha union Sa + Da - Sa*Da/255 in integer form: 128 and 128 give
							// 128 + 128 - ((16384 + 255) >> 8) = 192.
							alphaBackdrop = (byte)(srcAlpha + alphaBackdrop - (srcAlpha * alphaBackdrop + 255 >> 8));
							// Repacks alpha, red, green and blue in ARGB order; an alpha of 128 or
							// more makes the stored int negative.
							dest[destIndex + x] = (alphaBackdrop << 24) + (redBackdrop << 16) + (greenBackdrop << 8) + blueBackdrop;
						}
					}
				}
			}
		}

		/// <summary>
		/// Same burn composite as the per-pixel overload, but a single ARGB colour is the source.
		/// Its red, green and blue are unpacked once, while srcAlpha is reread for every pixel
		/// because the mask scaling overwrites it.
		/// </summary>
		internal override void DisableClient(int[] dest, int destIndex, int length, int color, byte[] mask, int maskIndex)
		{
			unchecked
			{
				byte alphaBackdrop, redBackdrop, greenBackdrop, blueBackdrop, srcAlpha;
				byte newRed = (byte)((color >> 16) & 0xff);
				byte newGreen = (byte)((color >> 8) & 0xff);
				byte newBlue = (byte)(color & 0xff);
				for (int x = 0; x < length; x++)
				{
					if (mask[maskIndex + x] != 0)
					{
						srcAlpha = (byte)((color >> 24) & 0xff);
						if (mask[maskIndex + x] < 255)
						{
							srcAlpha = (byte)((srcAlpha * mask[maskIndex + x] + 255) >> 8);
						}

						if (srcAlpha != 0)
						{
							alphaBackdrop = (byte)((dest[destIndex + x] >> 24) & 0xff);
							redBackdrop = (byte)((dest[destIndex + x] >> 16) & 0xff);
							greenBackdrop = (byte)((dest[destIndex + x] >> 8) & 0xff);
							blueBackdrop = (byte)(dest[destIndex + x] & 0xff);
							byte invsa = (byte)(255 - alphaBackdrop);
							byte invs = (byte)(255 - srcAlpha);
							int r = redBackdrop * srcAlpha, g = greenBackdrop * srcAlpha, b = blueBackdrop * srcAlpha;
							int rs = newRed * alphaBackdrop, gs = newGreen * alphaBackdrop, bs = newBlue * alphaBackdrop;
							int aa = srcAlpha * alphaBackdrop;
							// The colour's channels stand in for per-pixel source values, and a
							// zero channel again takes the branch without division.
							redBackdrop = (byte)(((newRed == 0 || rs + r <= aa) ? (newRed * invsa + redBackdrop * invs) : System.Math.Min(srcAlpha * (rs + r - aa) / newRed + newRed * invsa + redBackdrop * invs + 255, 0xffff)) >> 8);
							greenBackdrop = (byte)(((newGreen == 0 || gs + g <= aa) ? (newGreen * invsa + greenBackdrop * invs) : System.Math.Min(srcAlpha * (gs + g - aa) / newGreen + newGreen * invsa + greenBackdrop * invs + 255, 0xffff)) >> 8);
							blueBackdrop = (byte)(((newBlue == 0 || bs + b <= aa) ? (newBlue * invsa + blueBackdrop * invs) : System.Math.Min(srcAlpha * (bs + b - aa) / newBlue + newBlue * invsa + blueBackdrop * invs + 255, 0xffff)) >> 8);
							alphaBackdrop = (byte)(srcAlpha + alphaBackdrop - (srcAlpha * alphaBackdrop + 255 >> 8));
							dest[destIndex + x] = (alphaBackdrop << 24) + (redBackdrop << 16) + (greenBackdrop << 8) + blueBackdrop;
						}
					}
				}
			}
		}

		/// <summary>
		/// Four bytes per pixel in R, G, B, A order, so pixel x starts at 4 * x after destIndex or
		/// sourceIndex, while the mask still has one byte per pixel.
		/// </summary>
		internal override void DisableClient(byte[] dest, int destIndex, int length, byte[] source, int sourceIndex, byte[] mask, int maskIndex)
		{
			unchecked
			{
				byte alphaBackdrop, redBackdrop, greenBackdrop, blueBackdrop, srcAlpha, red, green, blue;
				for (int x = 0; x < length; x++)
				{
					if (mask[maskIndex + x] != 0)
					{
						red = source[sourceIndex + 4 * x];
						green = source[sourceIndex + 4 * x + 1];
						blue = source[sourceIndex + 4 * x + 2];
						srcAlpha = source[sourceIndex + 4 * x + 3];
						if (mask[maskIndex + x] < 255)
						{
							srcAlpha = (byte)((srcAlpha * mask[maskIndex + x] + 255) >> 8);
						}

						if (srcAlpha != 0)
						{
							redBackdrop = dest[destIndex + 4 * x];
							greenBackdrop = dest[destIndex + 4 * x + 1];
							blueBackdrop = dest[destIndex + 4 * x + 2];
							alphaBackdrop = dest[destIndex + 4 * x + 3];
							byte invsa = (byte)(255 - alphaBackdrop);
							byte invs = (byte)(255 - srcAlpha);
							int r = redBackdrop * srcAlpha, g = greenBackdrop * srcAlpha, b = blueBackdrop * srcAlpha;
							int rs = red * alphaBackdrop, gs = green * alphaBackdrop, bs = blue * alphaBackdrop;
							int aa = srcAlpha * alphaBackdrop;
							redBackdrop = (byte)(((red == 0 || rs + r <= aa) ? (red * invsa + redBackdrop * invs) : System.Math.Min(srcAlpha * (rs + r - aa) / red + red * invsa + redBackdrop * invs + 255, 0xffff)) >> 8);
							greenBackdrop = (byte)(((green == 0 || gs + g <= aa) ? (green * invsa + greenBackdrop * invs) : System.Math.Min(srcAlpha * (gs + g - aa) / green + green * invsa + greenBackdrop * invs + 255, 0xffff)) >> 8);
							blueBackdrop = (byte)(((blue == 0 || bs + b <= aa) ? (blue * invsa + blueBackdrop * invs) : System.Math.Min(srcAlpha * (bs + b - aa) / blue + blue * invsa + blueBackdrop * invs + 255, 0xffff)) >> 8);
							alphaBackdrop = (byte)(srcAlpha + alphaBackdrop - ((srcAlpha * alphaBackdrop + 255) >> 8));
							// The four channels go back in the same R, G, B, A order they were
							// read.
							dest[destIndex + 4 * x] = redBackdrop;
							dest[destIndex + 4 * x + 1] = greenBackdrop;
							dest[destIndex + 4 * x + 2] = blueBackdrop;
							dest[destIndex + 4 * x + 3] = alphaBackdrop;
						}
					}
				}
			}
		}

		/// <summary>
		/// Single-colour form of the RGBA byte overload: the ARGB colour supplies red, green, blue
		/// and alpha, and the destination is RGBA bytes at 4 * x.
		/// </summary>
		internal override void DisableClient(byte[] dest, int destIndex, int length, int color, byte[] mask, int maskIndex)
		{
			unchecked
			{
				byte alphaBackdrop, redBackdrop, greenBackdrop, blueBackdrop, srcAlpha;
				byte newRed = (byte)((color >> 16) & 0xff);
				byte newGreen = (byte)((color >> 8) & 0xff);
				byte newBlue = (byte)(color & 0xff);
				for (int x = 0; x < length; x++)
				{
					if (mask[maskIndex + x] != 0)
					{
						srcAlpha = (byte)((color >> 24) & 0xff);
						if (mask[maskIndex + x] < 255)
						{
							srcAlpha = (byte)((srcAlpha * mask[maskIndex + x] + 255) >> 8);
						}

						if (srcAlpha != 0)
						{
							redBackdrop = dest[destIndex + 4 * x];
							greenBackdrop = dest[destIndex + 4 * x + 1];
							blueBackdrop = dest[destIndex + 4 * x + 2];
							alphaBackdrop = dest[destIndex + 4 * x + 3];
							byte invsa = (byte)(255 - alphaBackdrop);
							byte invs = (byte)(255 - srcAlpha);
							int r = redBackdrop * srcAlpha, g = greenBackdrop * srcAlpha, b = blueBackdrop * srcAlpha;
							int rs = newRed * alphaBackdrop, gs = newGreen * alphaBackdrop, bs = newBlue * alphaBackdrop;
							int aa = srcAlpha * alphaBackdrop;
							redBackdrop = (byte)(((newRed == 0 || rs + r <= aa) ? (newRed * invsa + redBackdrop * invs) : System.Math.Min(srcAlpha * (rs + r - aa) / newRed + newRed * invsa + redBackdrop * invs + 255, 0xffff)) >> 8);
							greenBackdrop = (byte)(((newGreen == 0 || gs + g <= aa) ? (newGreen * invsa + greenBackdrop * invs) : System.Math.Min(srcAlpha * (gs + g - aa) / newGreen + newGreen * invsa + greenBackdrop * invs + 255, 0xffff)) >> 8);
							blueBackdrop = (byte)(((newBlue == 0 || bs + b <= aa) ? (newBlue * invsa + blueBackdrop * invs) : System.Math.Min(srcAlpha * (bs + b - aa) / newBlue + newBlue * invsa + blueBackdrop * invs + 255, 0xffff)) >> 8);
							alphaBackdrop = (byte)(srcAlpha + alphaBackdrop - ((srcAlpha * alphaBackdrop + 255) >> 8));
							dest[destIndex + 4 * x] = redBackdrop;
							dest[destIndex + 4 * x + 1] = greenBackdrop;
							dest[destIndex + 4 * x + 2] = blueBackdrop;
							dest[destIndex + 4 * x + 3] = alphaBackdrop;
						}
					}
				}
			}
		}

		/// <summary>
		/// The destination is 3-byte RGB with no alpha, so it is treated as opaque: alphaBackdrop
		/// is fixed at 255 and never written.
		/// </summary>
		internal override void FreeConfig(byte[] dest, int destIndex, int length, byte[] source, int sourceIndex, byte[] mask, int maskIndex)
		{
			byte alphaBackdrop = 255, redBackdrop, greenBackdrop, blueBackdrop, srcAlpha, red, green, blue;
			unchecked
			{
				for (int x = 0; x < length; x++)
				{
					if (mask[maskIndex + x] != 0)
					{
						red = source[sourceIndex + 4 * x];
						green = source[sourceIndex + 4 * x + 1];
						blue = source[sourceIndex + 4 * x + 2];
						srcAlpha = source[sourceIndex + 4 * x + 3];
						if (mask[maskIndex + x] < 255)
						{
							srcAlpha = (byte)((srcAlpha * mask[maskIndex + x] + 255) >> 8);
						}

						if (srcAlpha != 0)
						{
							// Pixel x occupies bytes 3 * x to 3 * x + 2 after destIndex, while the
							// source keeps four bytes per pixel.
							redBackdrop = dest[destIndex + 3 * x];
							greenBackdrop = dest[destIndex + 3 * x + 1];
							blueBackdrop = dest[destIndex + 3 * x + 2];
							// With an opaque backdrop invsa is 0, so the source-only term drops
							// out of every channel.
							byte invsa = (byte)(255 - alphaBackdrop);
							byte invs = (byte)(255 - srcAlpha);
							int r = redBackdrop * srcAlpha, g = greenBackdrop * srcAlpha, b = blueBackdrop * srcAlpha;
							int rs = red * alphaBackdrop, gs = green * alphaBackdrop, bs = blue * alphaBackdrop;
							int aa = srcAlpha * alphaBackdrop;
							// No zero guard or cap is needed when Da is 255. A zero source channel
							// gives rs + r = Dc*Sa <= 255*Sa = aa, so it takes the first branch.
							// The second branch sums to at most 255*Sa + Dc*(255 - Sa) + 255 <=
							// 65280, which shifts to at most 255.
							redBackdrop = (byte)(((rs + r <= aa) ? (red * invsa + redBackdrop * invs) : (srcAlpha * (rs + r - aa) / red + red * invsa + redBackdrop * invs + 255)) >> 8);
							greenBackdrop = (byte)(((gs + g <= aa) ? (green * invsa + greenBackdrop * invs) : (srcAlpha * (gs + g - aa) / green + green * invsa + greenBackdrop * invs + 255)) >> 8);
							blueBackdrop = (byte)(((bs + b <= aa) ? (blue * invsa + blueBackdrop * invs) : (srcAlpha * (bs + b - aa) / blue + blue * invsa + blueBackdrop * invs + 255)) >> 8);
							dest[destIndex + 3 * x] = redBackdrop;
							dest[destIndex + 3 * x + 1] = greenBackdrop;
							dest[destIndex + 3 * x + 2] = blueBackdrop;
						}
					}
				}
			}
		}


		/// <summary>
		/// Single-colour form of the RGB overload. When the mask byte is below 255, the colour's
		/// red, green and blue are scaled by it along with alpha, which no other overload in this
		/// class does; for example red 200 with mask 128 becomes (25600 + 255) &gt;&gt; 8 = 100.
		/// </summary>
		internal override void FreeConfig(byte[] dest, int destIndex, int length, int color, byte[] mask, int maskIndex)
		{
			byte alphaBackdrop = 255, redBackdrop, greenBackdrop, blueBackdrop, srcAlpha, red, green, blue;
			unchecked
			{
				byte newRed = (byte)((color >> 16) & 0xff);
				byte newGreen = (byte)((color >> 8) & 0xff);
				byte newBlue = (byte)(color & 0xff);
				for (int x = 0; x < length; x++)
				{
					if (mask[maskIndex + x] != 0)
					{
						srcAlpha = (byte)((color >> 24) & 0xff);
						red = newRed;
						green = newGreen;
						blue = newBlue;
						if (mask[maskIndex + x] < 255)
						{
							red = (byte)((red * mask[maskIndex + x] + 255) >> 8);
							green = (byte)((green * mask[maskIndex + x] + 255) >> 8);
							blue = (byte)((blue * mask[maskIndex + x] + 255) >> 8);
							srcAlpha = (byte)((srcAlpha * mask[maskIndex + x] + 255) >> 8);
						}

						if (srcAlpha != 0)
						{
							redBackdrop = dest[destIndex + 3 * x];
							greenBackdrop = dest[destIndex + 3 * x + 1];
							blueBackdrop = dest[destIndex + 3 * x + 2];
							byte invsa = (byte)(255 - alphaBackdrop);
							byte invs = (byte)(255 - srcAlpha);
							int r = redBackdrop * srcAlpha, g = greenBackdrop * srcAlpha, b = blueBackdrop * srcAlpha;
							int rs = red * alphaBackdrop, gs = green * alphaBackdrop, bs = blue * alphaBackdrop;
							int aa = srcAlpha * alphaBackdrop;
							// The same bounds hold for the mask-scaled channels, since a scaled
							// channel of 0 still satisfies rs + r <= aa.
							redBackdrop = (byte)(((rs + r <= aa) ? (red * invsa + redBackdrop * invs) : (srcAlpha * (rs + r - aa) / red + red * invsa + redBackdrop * invs + 255)) >> 8);
							greenBackdrop = (byte)(((gs + g <= aa) ? (green * invsa + greenBackdrop * invs) : (srcAlpha * (gs + g - aa) / green + green * invsa + greenBackdrop * invs + 255)) >> 8);
							blueBackdrop = (byte)(((bs + b <= aa) ? (blue * invsa + blueBackdrop * invs) : (srcAlpha * (bs + b - aa) / blue + blue * invsa + blueBackdrop * invs + 255)) >> 8);
							dest[destIndex + 3 * x] = redBackdrop;
							dest[destIndex + 3 * x + 1] = greenBackdrop;
							dest[destIndex + 3 * x + 2] = blueBackdrop;
						}
					}
				}
			}
		}


		/// <summary>
		/// One-byte value destination with no alpha, blended from a source of (value, alpha) byte
		/// pairs at 2 * x. The backdrop is again treated as opaque.
		/// </summary>
		internal override void OpenDisk(byte[] dest, int destIndex, int length, byte[] source, int sourceIndex, byte[] mask, int maskIndex)
		{
			byte alphaBackdrop = 255, redBackdrop, srcAlpha, red;
			unchecked
			{
				for (int x = 0; x < length; x++)
				{
					if (mask[maskIndex + x] != 0)
					{
						red = source[sourceIndex + 2 * x];
						srcAlpha = source[sourceIndex + 2 * x + 1];
						if (mask[maskIndex + x] < 255)
						{
							srcAlpha = (byte)((srcAlpha * mask[maskIndex + x] + 255) >> 8);
						}

						if (srcAlpha != 0)
						{
							redBackdrop = dest[destIndex + x];
							byte invsa = (byte)(255 - alphaBackdrop);
							byte invs = (byte)(255 - srcAlpha);
							int r = redBackdrop * srcAlpha;
							int rs = red * alphaBackdrop;
							int aa = srcAlpha * alphaBackdrop;
							// Same opaque-backdrop form as the RGB overloads, so a zero source
							// value never reaches the division.
							redBackdrop = (byte)(((rs + r <= aa) ? (red * invsa + redBackdrop * invs) : (srcAlpha * (rs + r - aa) / red + red * invsa + redBackdrop * invs + 255)) >> 8);
							dest[destIndex + x] = redBackdrop;
						}
					}
				}
			}
		}

		/// <summary>
		/// Colour packs the value in bits 0-7 and alpha in bits 8-15; bits above 15 are ignored.
		/// </summary>
		internal override void OpenDisk(byte[] dest, int destIndex, int length, int color, byte[] mask, int maskIndex)
		{
			byte alphaBackdrop = 255, redBackdrop, srcAlpha;
			unchecked
			{
				byte baseAlpha = (byte)((color >> 8) & 0xff);
				byte red = (byte)(color & 0xff);
				for (int x = 0; x < length; x++)
				{
					if (mask[maskIndex + x] != 0)
					{
						srcAlpha = baseAlpha;
						if (mask[maskIndex + x] < 255)
						{
							srcAlpha = (byte)((srcAlpha * mask[maskIndex + x] + 255) >> 8);
						}

						if (srcAlpha != 0)
						{
							redBackdrop = dest[destIndex + x];
							byte invsa = (byte)(255 - alphaBackdrop);
							byte invs = (byte)(255 - srcAlpha);
							int r = redBackdrop * srcAlpha;
							int rs = red * alphaBackdrop;
							int aa = srcAlpha * alphaBackdrop;
							redBackdrop = (byte)(((rs + r <= aa) ? (red * invsa + redBackdrop * invs) : (srcAlpha * (rs + r - aa) / red + red * invsa + redBackdrop * invs + 255)) >> 8);

							dest[destIndex + x] = redBackdrop;
						}
					}
				}
			}
		}

		/// <summary>
		/// Two-byte (value, alpha) source and destination at 2 * x. The backdrop alpha is read for
		/// every pixel, so this uses the guarded and capped form and writes the alpha union back.
		/// </summary>
		internal override void SplitDirectory(byte[] dest, int destIndex, int length, byte[] source, int sourceIndex, byte[] mask, int maskIndex)
		{
			byte alphaBackdrop, redBackdrop, srcAlpha, red;
			unchecked
			{
				for (int x = 0; x < length; x++)
				{
					if (mask[maskIndex + x] != 0)
					{
						red = source[sourceIndex + 2 * x];
						srcAlpha = source[sourceIndex + 2 * x + 1];
						if (mask[maskIndex + x] < 255)
						{
							srcAlpha = (byte)((srcAlpha * mask[maskIndex + x] + 255) >> 8);
						}

						if (srcAlpha != 0)
						{
							redBackdrop = dest[destIndex + 2 * x];
							alphaBackdrop = dest[destIndex + 2 * x + 1];
							byte invsa = (byte)(255 - alphaBackdrop), invs = (byte)(255 - srcAlpha);
							int r = redBackdrop * srcAlpha;
							int rs = red * alphaBackdrop;
							int aa = srcAlpha * alphaBackdrop;
							redBackdrop = (byte)(((red == 0 || rs + r <= aa) ? (red * invsa + redBackdrop * invs) : System.Math.Min(srcAlpha * (rs + r - aa) / red + red * invsa + redBackdrop * invs + 255, 0xffff)) >> 8);
							alphaBackdrop = (byte)(srcAlpha + alphaBackdrop - ((srcAlpha * alphaBackdrop + 255) >> 8));
							dest[destIndex + 2 * x] = redBackdrop;
							dest[destIndex + 2 * x + 1] = alphaBackdrop;
						}
					}
				}
			}
		}

		/// <summary>
		/// Single-colour form of the two-byte overload, with the colour's value in bits 0-7 and
		/// alpha in bits 8-15.
		/// </summary>
		internal override void SplitDirectory(byte[] dest, int destIndex, int length, int color, byte[] mask, int maskIndex)
		{
			byte alphaBackdrop, redBackdrop, srcAlpha;
			unchecked
			{
				byte baseAlpha = (byte)((color >> 8) & 0xff);
				byte red = (byte)(color & 0xff);
				for (int x = 0; x < length; x++)
				{
					if (mask[maskIndex + x] != 0)
					{
						srcAlpha = baseAlpha;
						if (mask[maskIndex + x] < 255)
						{
							srcAlpha = (byte)((srcAlpha * mask[maskIndex + x] + 255) >> 8);
						}

						if (srcAlpha != 0)
						{
							redBackdrop = dest[destIndex + 2 * x];
							alphaBackdrop = dest[destIndex + 2 * x + 1];
							byte invsa = (byte)(255 - alphaBackdrop), invs = (byte)(255 - srcAlpha);
							int r = redBackdrop * srcAlpha;
							int rs = red * alphaBackdrop;
							int aa = srcAlpha * alphaBackdrop;
							redBackdrop = (byte)(((red == 0 || rs + r <= aa) ? (red * invsa + redBackdrop * invs) : System.Math.Min(srcAlpha * (rs + r - aa) / red + red * invsa + redBackdrop * invs + 255, 0xffff)) >> 8);
							// Same integer alpha union as the four-channel overloads, stored in
							// the second byte of the pixel.
							alphaBackdrop = (byte)(srcAlpha + alphaBackdrop - ((srcAlpha * alphaBackdrop + 255) >> 8));
							dest[destIndex + 2 * x] = redBackdrop;
							dest[destIndex + 2 * x + 1] = alphaBackdrop;
						}
					}
				}
			}
		}
	}
}
