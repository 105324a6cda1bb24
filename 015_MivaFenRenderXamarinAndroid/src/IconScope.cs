/*
 * Blends source over destination in normal mode for the same pixel layouts as the StoreSettings
 * hooks, with the weights held as doubles. Each method walks length pixels, skips those whose mask
 * byte or source alpha is zero, and turns mask times source alpha into a 0..1 scale. Where the
 * destination has alpha below 255, that alpha becomes the union of both alphas and the scale is
 * divided by it, so the colour stays a weighted average. Destinations without alpha get a plain
 * linear mix. Fully covering pixels in the packed-int and single-colour RGBA paths are copied
 * straight across.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
	//BlenderModeNormal
	class IconScope : StoreSettings
	{
		public IconScope()
		{
		}

		/// <summary>
		/// Packed ARGB in and out, one int per pixel.
		/// </summary>
		internal override void DisableClient(int[] dest, int destIndex, int length, int[] source, int sourceIndex, byte[] mask, int maskIndex)
		{
			unchecked
			{
				byte alfaSrc, alfaDst, red, green, blue, newRed, newGreen, newBlue;
				double scale, result, inverseScale;
				for (int x = 0; x < length; x++)
				{
					// Mask and source alpha are combined in one step. A zero mask gives (0 + 255)
					// >> 8 = 0 and is skipped, and 255 with 255 gives (65025 + 255) >> 8 = 255,
					// the full-copy case.
					alfaSrc = (byte)(((source[sourceIndex + x] >> 24 & 0xff) * mask[maskIndex + x] + 255) >> 8);
					if (alfaSrc != 0)
					{
						if (alfaSrc == 255)
						{
							//just copy the source, fast
							dest[destIndex + x] = source[sourceIndex + x];
						}
						else
						{
							newRed = (byte)((source[sourceIndex + x] >> 16) & 0xff);
							newGreen = (byte)((source[sourceIndex + x] >> 8) & 0xff);
							newBlue = (byte)(source[sourceIndex + x] & 0xff);

							alfaDst = (byte)((dest[destIndex + x] >> 24) & 0xff);
							red = (byte)((dest[destIndex + x] >> 16) & 0xff);
							green = (byte)((dest[destIndex + x] >> 8) & 0xff);
							blue = (byte)(dest[destIndex + x] & 0xff);

							//alpha scaling for the top, in this case the source
							scale = alfaSrc / 255.0;

							//check for alpha of the backdrop and blend it with the top
							if (alfaDst != 255)
							{
								// Union of the alphas: 0.5 and 0.5 give 0.75, stored as
								// (byte)191.25 = 191 because the cast truncates. Dividing scale by
								// 0.75 turns 0.5 into about 0.667, the source's share of the
								// combined coverage. With an empty backdrop the scale becomes 1
								// and the source colour replaces it. result is never 0 here
								// because scale is above 0.
								result = (alfaDst / 255.0);
								result = result + scale - (result * scale);
								alfaDst = (byte)(result * 255.0);
								scale /= result;								//needed scalar in this configuration.
							}

							// scale never exceeds 1 because the union is at least the source
							// alpha, so each channel is a convex mix that stays within 0..255 and
							// the byte cast only drops the fraction.
							inverseScale = 1.0 - scale;
							blue = (byte)(blue * inverseScale + newBlue * scale);
							green = (byte)(green * inverseScale + newGreen * scale);
							red = (byte)(red * inverseScale + newRed * scale);
							// An opaque backdrop keeps alfaDst at 255.
							dest[destIndex + x] = (alfaDst << 24) + (red << 16) + (green << 8) + blue;
						}
					}
				}
			}
		}


		/// <summary>
		/// Constant ARGB colour version: its alpha and channels are unpacked once outside the loop,
		/// and only the mask varies per pixel.
		/// </summary>
		internal override void DisableClient(int[] dest, int destIndex, int length, int color, byte[] mask, int maskIndex)
		{
			unchecked
			{
				byte alfaDst, red, green, blue;
				byte colorAlfa = (byte)(color >> 24 & 0xff);
				byte alfaSrc;
				byte newRed = (byte)((color >> 16) & 0xff);
				byte newGreen = (byte)((color >> 8) & 0xff);
				byte newBlue = (byte)(color & 0xff);
				double scale, result, inverseScale;
				for (int x = 0; x < length; x++)
				{
					alfaSrc = (byte)((colorAlfa * mask[maskIndex + x] + 255) >> 8);
					if (alfaSrc != 0)
					{
						if (alfaSrc == 255)
						{
							//Copy the source and go on, fast.
							dest[destIndex + x] = color;
						}
						else
						{
							alfaDst = (byte)((dest[destIndex + x] >> 24) & 0xff);
							red = (byte)((dest[destIndex + x] >> 16) & 0xff);
							green = (byte)((dest[destIndex + x] >> 8) & 0xff);
							blue = (byte)(dest[destIndex + x] & 0xff);

							//alpha scaling for the top, in this case the source
							scale = alfaSrc / 255.0;

							//check for alpha of the backdrop and blend it with the top
							if (alfaDst != 255)
							{
								result = (alfaDst / 255.0);
								result = result + scale - (result * scale);
								alfaDst = (byte)(result * 255);
								scale /= result;								//needed scalar in this configuration.
							}

							inverseScale = 1.0 - scale;
							blue = (byte)((blue * inverseScale) + (newBlue * scale));
							green = (byte)((green * inverseScale) + (newGreen * scale));
							red = (byte)((red * inverseScale) + (newRed * scale));
							dest[destIndex + x] = ((alfaDst << 24) + (red << 16) + (green << 8) + blue);
						}
					}

				}
			}
		}

		/// <summary>
		/// RGBA bytes, four per pixel in R, G, B, A order. This overload has no full-coverage copy,
		/// so even mask and alpha of 255 go through the double arithmetic.
		/// </summary>
		internal override void DisableClient(byte[] dest, int destIndex, int length, byte[] source, int sourceIndex, byte[] mask, int maskIndex)
		{
			unchecked
			{
				byte alfaSrc, alfaDst, red, green, blue, newRed, newGreen, newBlue;
				double scale, result, inverseScale;
				for (int x = 0; x < length; x++)
				{
					if (mask[maskIndex + x] != 0)			//do not apply if the result was zero, that is what we want.
					{
						alfaSrc = source[sourceIndex + 4 * x + 3];
						if (alfaSrc != 0)
						{
							newRed = source[sourceIndex + 4 * x + 0];
							newGreen = source[sourceIndex + 4 * x + 1];
							newBlue = source[sourceIndex + 4 * x + 2];

							// The scale divides the int product of mask and alpha by 255 twice:
							// mask 128 with alpha 255 gives 32640 / 65025, about 0.502.
							red = dest[destIndex + 4 * x + 0];
							green = dest[destIndex + 4 * x + 1];
							blue = dest[destIndex + 4 * x + 2];
							alfaDst = dest[destIndex + 4 * x + 3];

							//alpha scaling for the top, in this case the source
							scale = mask[maskIndex + x] * alfaSrc / 255.0 / 255.0;
							//check for alpha of the backdrop and blend it with the top
							if (alfaDst != 255)
							{
								result = (alfaDst / 255.0);
								result = result + scale - (result * scale);
								alfaDst = (byte)(result * 255.0);
								scale /= result;								//needed scalar in this configuration.
							}

							inverseScale = 1.0 - scale;
							blue = (byte)(blue * inverseScale + newBlue * scale);
							green = (byte)(green * inverseScale + newGreen * scale);
							red = (byte)(red * inverseScale + newRed * scale);
							dest[destIndex + 4 * x + 0] = red;
							dest[destIndex + 4 * x + 1] = green;
							dest[destIndex + 4 * x + 2] = blue;
							dest[destIndex + 4 * x + 3] = alfaDst;
						}
					}
				}
			}
		}

		/// <summary>
		/// Single colour into RGBA bytes. Alpha is scaled by the mask only after the zero test, and
		/// since any nonzero alpha and mask give at least 1, the scaled value cannot drop to 0.
		/// </summary>
		internal override void DisableClient(byte[] dest, int destIndex, int length, int color, byte[] mask, int maskIndex)
		{
			unchecked
			{
				byte alfaSrc, alfaDst, red, green, blue;
				byte newRed = (byte)((color >> 16) & 0xff);
				byte newGreen = (byte)((color >> 8) & 0xff);
				byte newBlue = (byte)(color & 0xff);
				double scale, result, inverseScale;
				for (int x = 0; x < length; x++)
				{
					if (mask[maskIndex + x] != 0)
					{
						alfaSrc = (byte)((color >> 24 & 0xff));
						if (alfaSrc != 0)
						{
							alfaSrc = (byte)((alfaSrc * mask[maskIndex + x] + 255) >> 8);
							if (alfaSrc == 255)
							{
								// Full coverage writes the colour channels directly with alpha
								// 255.
								dest[destIndex + 4 * x + 0] = newRed;
								dest[destIndex + 4 * x + 1] = newGreen;
								dest[destIndex + 4 * x + 2] = newBlue;
								dest[destIndex + 4 * x + 3] = alfaSrc;
							}
							else
							{
								red = dest[destIndex + 4 * x + 0];
								green = dest[destIndex + 4 * x + 1];
								blue = dest[destIndex + 4 * x + 2];
								alfaDst = dest[destIndex + 4 * x + 3];
								scale = alfaSrc / 255.0;
								//check for alpha of the backdrop and blend it with the top
								if (alfaDst != 255)
								{
									result = (alfaDst / 255.0);
									result = result + scale - (result * scale);
									alfaDst = (byte)(result * 255);
									scale /= result;								//needed scalar in this configuration.
								}

								inverseScale = 1.0 - scale;
								blue = (byte)((blue * inverseScale) + (newBlue * scale));
								green = (byte)((green * inverseScale) + (newGreen * scale));
								red = (byte)((red * inverseScale) + (newRed * scale));
								dest[destIndex + 4 * x + 0] = red;
								dest[destIndex + 4 * x + 1] = green;
								dest[destIndex + 4 * x + 2] = blue;
								dest[destIndex + 4 * x + 3] = alfaDst;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// One-byte destination with no alpha, from (value, alpha) source pairs at 2 * x. It is a
		/// straight linear mix because there is no backdrop alpha to combine.
		/// </summary>
		internal override void OpenDisk(byte[] dest, int destIndex, int length, byte[] source, int sourceIndex, byte[] mask, int maskIndex)
		{
			unchecked
			{
				byte valueDst, alfaSrc, valueSrc;
				double scale, inverseScale;
				for (int x = 0; x < length; x++)
				{
					if (mask[maskIndex + x] != 0)			//do not apply if the result was zero, that is what we want.
					{
						alfaSrc = source[sourceIndex + 2 * x + 1];
						if (alfaSrc != 0)
						{
							valueSrc = source[sourceIndex + 2 * x + 0];
							valueDst = dest[destIndex + x];

							scale = mask[maskIndex + x] * alfaSrc / 255.0 / 255.0;
							inverseScale = 1.0 - scale;
							valueDst = (byte)(valueDst * inverseScale + valueSrc * scale);
							dest[destIndex + x] = valueDst;
						}
					}
				}
			}
		}

		/// <summary>
		/// Colour holds the value in bits 0-7 and alpha in bits 8-15. A zero alpha leaves every
		/// pixel unchanged.
		/// </summary>
		internal override void OpenDisk(byte[] dest, int destIndex, int length, int color, byte[] mask, int maskIndex)
		{
			unchecked
			{
				byte valueDst;
				byte alfaSrc = (byte)((color >> 8) & 0xff);
				byte valueSrc = (byte)(color & 0xff);
				double scale, inverseScale;
				for (int x = 0; x < length; x++)
				{
					if (mask[maskIndex + x] != 0 && alfaSrc != 0)
					{
						valueDst = dest[destIndex + x];
						scale = mask[maskIndex + x] * alfaSrc / 255.0 / 255.0;
						inverseScale = 1.0 - scale;
						valueDst = (byte)(valueDst * inverseScale + valueSrc * scale);
						dest[destIndex + x] = valueDst;
					}
				}
			}
		}

		/// <summary>
		/// Two-byte (value, alpha) destination, using the same union-and-rescale step as the RGBA
		/// overloads on its single value channel.
		/// </summary>
		internal override void SplitDirectory(byte[] dest, int destIndex, int length, byte[] source, int sourceIndex, byte[] mask, int maskIndex)
		{
			unchecked
			{
				byte alfaSrc, alfaDst, valueSrc, valueDst;
				double scale, result, inverseScale;
				for (int x = 0; x < length; x++)
				{
					if (mask[maskIndex + x] != 0)			//do not apply if the result was zero, that is what we want.
					{
						alfaSrc = source[sourceIndex + 2 * x + 1];
						if (alfaSrc != 0)
						{
							valueSrc = source[sourceIndex + 2 * x + 0];
							valueDst = dest[destIndex + 2 * x + 0];
							alfaDst = dest[destIndex + 2 * x + 1];
							scale = mask[maskIndex + x] * alfaSrc / 255.0 / 255.0;
							if (alfaDst != 255)
							{
								result = (alfaDst / 255.0);
								result = result + scale - (result * scale);
								alfaDst = (byte)(result * 255.0);
								scale /= result;								//needed scalar in this configuration.
							}

							inverseScale = 1.0 - scale;
							valueDst = (byte)(valueDst * inverseScale + valueSrc * scale);
							dest[destIndex + 2 * x + 0] = valueDst;
							dest[destIndex + 2 * x + 1] = alfaDst;
						}
					}
				}
			}
		}

		/// <summary>
		/// Single-colour two-byte version, with the value in bits 0-7 and alpha in bits 8-15 of
		/// color.
		/// </summary>
		internal override void SplitDirectory(byte[] dest, int destIndex, int length, int color, byte[] mask, int maskIndex)
		{
			unchecked
			{
				byte alfaDst, valueDst;
				byte alfaSrc = (byte)((color >> 8) & 0xff);
				byte valueSrc = (byte)(color & 0xff);
				double scale, result, inverseScale;
				for (int x = 0; x < length; x++)
				{
					if (mask[maskIndex + x] != 0 && alfaSrc != 0)
					{
						valueDst = dest[destIndex + 2 * x + 0];
						alfaDst = dest[destIndex + 2 * x + 1];
						scale = mask[maskIndex + x] * alfaSrc / 255.0 / 255.0;
						if (alfaDst != 255)
						{
							result = (alfaDst / 255.0);
							result = result + scale - (result * scale);
							alfaDst = (byte)(result * 255);
							scale /= result;								//needed scalar in this configuration.
						}

						inverseScale = 1.0 - scale;
						valueDst = (byte)((valueDst * inverseScale) + (valueSrc * scale));
						dest[destIndex + 2 * x + 0] = valueDst;
						dest[destIndex + 2 * x + 1] = alfaDst;
					}
				}
			}
		}

		/// <summary>
		/// RGB destination at three bytes per pixel (3 * x), blended from RGBA source bytes at 4 *
		/// x. With no destination alpha the backdrop counts as opaque and only colour is mixed.
		/// </summary>
		internal override void FreeConfig(byte[] dest, int destIndex, int length, byte[] source, int sourceIndex, byte[] mask, int maskIndex)
		{
			unchecked
			{
				byte alfaSrc, red, green, blue, newRed, newGreen, newBlue;
				double scale, inverseScale;
				for (int x = 0; x < length; x++)
				{
					if (mask[maskIndex + x] != 0)			//do not apply if the result was zero, that is what we want.
					{
						alfaSrc = source[sourceIndex + 4 * x + 3];
						if (alfaSrc != 0)
						{
							newRed = source[sourceIndex + 4 * x + 0];
							newGreen = source[sourceIndex + 4 * x + 1];
							newBlue = source[sourceIndex + 4 * x + 2];

							red = dest[destIndex + 3 * x + 0];
							green = dest[destIndex + 3 * x + 1];
							blue = dest[destIndex + 3 * x + 2];
							scale = mask[maskIndex + x] * alfaSrc / 255.0 / 255.0;
							inverseScale = 1.0 - scale;
							blue = (byte)(blue * inverseScale + newBlue * scale);
							green = (byte)(green * inverseScale + newGreen * scale);
							red = (byte)(red * inverseScale + newRed * scale);
							dest[destIndex + 3 * x + 0] = red;
							dest[destIndex + 3 * x + 1] = green;
							dest[destIndex + 3 * x + 2] = blue;
						}
					}
				}
			}
		}

		/// <summary>
		/// Single ARGB colour into RGB bytes; the colour's alpha only sets the scale and is never
		/// stored.
		/// </summary>
		internal override void FreeConfig(byte[] dest, int destIndex, int length, int color, byte[] mask, int maskIndex)
		{
			unchecked
			{
				byte red, green, blue;
				byte newAlfa = (byte)(color >> 24 & 0xff);
				byte newRed = (byte)((color >> 16) & 0xff);
				byte newGreen = (byte)((color >> 8) & 0xff);
				byte newBlue = (byte)(color & 0xff);
				double scale, inverseScale;
				for (int x = 0; x < length; x++)
				{
					if (mask[maskIndex + x] != 0 && newAlfa != 0)
					{
						red = dest[destIndex + 3 * x + 0];
						green = dest[destIndex + 3 * x + 1];
						blue = dest[destIndex + 3 * x + 2];
						// Mask 255 with alpha 128 gives 32640 / 65025, about 0.502, so each
						// channel lands close to halfway between backdrop and colour.
						scale = mask[maskIndex + x] * newAlfa / 255.0 / 255.0;
						inverseScale = 1 - scale;
						blue = (byte)((blue * inverseScale) + (newBlue * scale));
						green = (byte)((green * inverseScale) + (newGreen * scale));
						red = (byte)((red * inverseScale) + (newRed * scale));
						dest[destIndex + 3 * x + 0] = red;
						dest[destIndex + 3 * x + 1] = green;
						dest[destIndex + 3 * x + 2] = blue;
					}
				}
			}
		}

	}
}
