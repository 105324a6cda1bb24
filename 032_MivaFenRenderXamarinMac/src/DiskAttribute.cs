/*
 * Composites a span of source pixels, or one packed color, onto a destination span at half the
 * source's opacity, using a straight (non-premultiplied) source-over mix weighted by a per-pixel
 * coverage mask. Each override handles one layout: packed ARGB ints, four-byte R,G,B,A records,
 * one-byte gray, two-byte gray,alpha records, or three-byte R,G,B. Destinations without an alpha
 * byte are mixed as if opaque. Every method walks count pixels from the given offsets, halves the
 * source alpha, skips pixels that end with zero alpha, and overwrites dest in place.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Holds no fields; each method works only on the arrays it is given, and the caller must size
	/// them for count pixels in that method's layout, or indexing throws.
	/// </summary>
	class DiskAttribute : StubLoader
	{
		public DiskAttribute()
		{
		}

		/// <summary>
		/// Packed ARGB ints in both arrays, alpha in bits 24–31, then red, green and blue. The mask
		/// is folded into alpha with (a*m+255)&gt;&gt;8, a fast approximation of a*m/255: alpha 200
		/// under mask 255 gives (51000+255)&gt;&gt;8 = 200, which the halving then turns into 100.
		/// </summary>
		internal override void GeneratePlugin(int[] dest, int destOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			{
				byte destAlpha, destRed, destGreen, destBlue, srcAlpha, srcRed, srcGreen, srcBlue;
				double weight, inverse, alpha;
				int i = 0;
				for (; i < count; i++)
				{
					srcAlpha = (byte)((((source[sourceOffset + i] >> 24) & 0xff) * mask[maskOffset + i] + 0xff) >> 8);
					// Halving comes after the mask, so even a fully opaque source under a full
					// mask contributes alpha 127, about half strength.
					srcAlpha /= 2;
					// A mask of 0 gives (0+255)>>8 = 0, so masked-out pixels fall here and the
					// destination stays untouched.
					if (srcAlpha != 0)
					{
						if (srcAlpha == 255)
						{
							dest[destOffset + i] = source[sourceOffset + i];
						}
						else
						{
							srcRed = (byte)((source[sourceOffset + i] >> 16) & 0xff);
							srcGreen = (byte)((source[sourceOffset + i] >> 8) & 0xff);
							srcBlue = (byte)(source[sourceOffset + i] & 0xff);
							destAlpha = (byte)((dest[destOffset + i] >> 24) & 0xff);
							destRed = (byte)((dest[destOffset + i] >> 16) & 0xff);
							destGreen = (byte)((dest[destOffset + i] >> 8) & 0xff);
							destBlue = (byte)(dest[destOffset + i] & 0xff);
							// Source share of the mixed color, from 0 to 1; halved alpha 100 gives
							// about 0.39.
							weight = srcAlpha/255.0;
							// An opaque destination keeps alpha 255 and uses weight as is.
							// Otherwise coverage is combined as a + w − a·w and weight is divided
							// by the new coverage, so color follows the source's share of it: with
							// destination alpha 0 the new coverage equals weight, weight becomes 1
							// and the pixel takes the source color outright.
							if (destAlpha != 255)
							{
								alpha = destAlpha/255.0;
								alpha = alpha + weight - alpha*weight;
								destAlpha = (byte)(alpha*255);
								weight /= alpha;
							}
							inverse = 1.0 - weight;
							// Linear mix per channel; with weight about 0.39, pure red over opaque
							// black ends near red 100, and each (byte) cast truncates toward zero.
							destBlue = (byte)(destBlue*inverse + srcBlue*weight);
							destGreen = (byte)(destGreen*inverse + srcGreen*weight);
							destRed = (byte)(destRed*inverse + srcRed*weight);
							// Fields are joined with + instead of |; the shifted bytes never
							// overlap, so the bit pattern is the same, and alpha of 128 or more
							// makes the int negative, as in the input layout.
							dest[destOffset + i] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
						}
					}
				}
			}
		}

		/// <summary>
		/// Same blend for one packed ARGB color; its channels are unpacked once before the loop and
		/// only the alpha is re-derived from the mask per pixel.
		/// </summary>
		internal override void GeneratePlugin(int[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destAlpha, destRed, destGreen, destBlue;
			byte colorAlpha = (byte)((color >> 24) & 0xff);
			byte srcAlpha;
			byte srcRed = (byte)((color >> 16) & 0xff);
			byte srcGreen = (byte)((color >> 8) & 0xff);
			byte srcBlue = (byte)(color & 0xff);
			{
				double weight, inverse, alpha;
				int i = 0;
				for (; i < count; i++)
				{
					srcAlpha = (byte)((colorAlpha * mask[maskOffset + i] + 0xff) >> 8);
					srcAlpha /= 2;
					if (srcAlpha != 0)
					{
						if (srcAlpha == 255)
						{
							dest[destOffset + i] = color;
						}
						else
						{
							destAlpha = (byte)((dest[destOffset + i] >> 24) & 0xff);
							destRed = (byte)((dest[destOffset + i] >> 16) & 0xff);
							destGreen = (byte)((dest[destOffset + i] >> 8) & 0xff);
							destBlue = (byte)(dest[destOffset + i] & 0xff);
							weight = srcAlpha/255.0;
							if (destAlpha != 255)
							{
								alpha = destAlpha/255.0;
								alpha = alpha + weight - alpha*weight;
								destAlpha = (byte)(alpha*255);
								weight /= alpha;
							}
							inverse = 1.0 - weight;
							destBlue = (byte)(destBlue*inverse + srcBlue*weight);
							destGreen = (byte)(destGreen*inverse + srcGreen*weight);
							destRed = (byte)(destRed*inverse + srcRed*weight);
							dest[destOffset + i] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
						}
					}
				}
			}
		}

		/// <summary>
		/// Four-byte R,G,B,A records at 4*i, with one mask byte per pixel at maskOffset + i. Here
		/// the mask is not folded into the alpha byte; it enters the weight directly.
		/// </summary>
		internal override void GeneratePlugin(byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			{
				byte destAlpha, destRed, destGreen, destBlue, srcAlpha, srcRed, srcGreen, srcBlue;
				double weight, inverse, alpha;
				int i = 0;
				for (; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						srcAlpha = source[sourceOffset + 4*i + 3];
						srcAlpha /= 2;
						if (srcAlpha != 0)
						{
							srcRed = source[sourceOffset + 4*i];
							srcGreen = source[sourceOffset + 4*i + 1];
							srcBlue = source[sourceOffset + 4*i + 2];
							destRed = dest[destOffset + 4*i];
							destGreen = dest[destOffset + 4*i + 1];
							destBlue = dest[destOffset + 4*i + 2];
							destAlpha = dest[destOffset + 4*i + 3];
							// mask*srcAlpha is computed as an int and then divided as a double:
							// mask 255 and halved alpha 100 give about 0.39, and mask 128 roughly
							// halves that.
							weight = mask[maskOffset + i]*srcAlpha/255.0/255;
							if (destAlpha != 255)
							{
								alpha = destAlpha/255.0;
								alpha = alpha + weight - alpha*weight;
								destAlpha = (byte)(alpha*255);
								weight /= alpha;
							}
							inverse = 1.0 - weight;
							destBlue = (byte)(destBlue*inverse + srcBlue*weight);
							destGreen = (byte)(destGreen*inverse + srcGreen*weight);
							destRed = (byte)(destRed*inverse + srcRed*weight);
							dest[destOffset + 4*i] = destRed;
							dest[destOffset + 4*i + 1] = destGreen;
							dest[destOffset + 4*i + 2] = destBlue;
							dest[destOffset + 4*i + 3] = destAlpha;
						}
					}
				}
			}
		}

		/// <summary>
		/// Single-color version for R,G,B,A bytes; color is read as packed ARGB like the int
		/// overloads.
		/// </summary>
		internal override void GeneratePlugin(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destAlpha, destRed, destGreen, destBlue, srcAlpha;
			byte srcRed = (byte)((color >> 16) & 0xff);
			byte srcGreen = (byte)((color >> 8) & 0xff);
			byte srcBlue = (byte)(color & 0xff);
			{
				double weight, inverse, alpha;
				int i = 0;
				for (; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						// Re-derived for each pixel because the mask step just below overwrites
						// srcAlpha.
						srcAlpha = (byte)((color >> 24) & 0xff);
						srcAlpha /= 2;
						if (srcAlpha != 0)
						{
							// The mask scales the already halved alpha with (a*m+255)>>8, so the
							// weight below needs no separate mask term: halved alpha 127 under
							// mask 128 gives (16256+255)>>8 = 64.
							srcAlpha = (byte)((srcAlpha*mask[maskOffset + i] + 255) >> 8);
							if (srcAlpha == 255)
							{
								dest[destOffset + 4*i] = srcRed;
								dest[destOffset + 4*i + 1] = srcGreen;
								dest[destOffset + 4*i + 2] = srcBlue;
								dest[destOffset + 4*i + 3] = srcAlpha;
							}
							else
							{
								destRed = dest[destOffset + 4*i];
								destGreen = dest[destOffset + 4*i + 1];
								destBlue = dest[destOffset + 4*i + 2];
								destAlpha = dest[destOffset + 4*i + 3];
								weight = srcAlpha/255.0;
								if (destAlpha != 255)
								{
									alpha = destAlpha/255.0;
									alpha = alpha + weight - alpha*weight;
									destAlpha = (byte)(alpha*255);
									weight /= alpha;
								}
								inverse = 1.0 - weight;
								destBlue = (byte)(destBlue*inverse + srcBlue*weight);
								destGreen = (byte)(destGreen*inverse + srcGreen*weight);
								destRed = (byte)(destRed*inverse + srcRed*weight);
								dest[destOffset + 4*i] = destRed;
								dest[destOffset + 4*i + 1] = destGreen;
								dest[destOffset + 4*i + 2] = destBlue;
								dest[destOffset + 4*i + 3] = destAlpha;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Gray destination with no alpha byte, one byte per pixel at destOffset + i, fed by
		/// two-byte gray,alpha source records at 2*i. It is mixed as if opaque, so no coverage
		/// update is needed.
		/// </summary>
		internal override void DetachQueue(byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			{
				byte destGray, srcAlpha, srcGray;
				double weight, inverse;
				int i = 0;
				for (; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						srcAlpha = source[sourceOffset + 2*i + 1];
						srcAlpha /= 2;
						if (srcAlpha != 0)
						{
							srcGray = source[sourceOffset + 2*i];
							destGray = dest[destOffset + i];
							weight = mask[maskOffset + i]*srcAlpha/255.0/255;
							inverse = 1.0 - weight;
							destGray = (byte)(destGray*inverse + srcGray*weight);
							dest[destOffset + i] = destGray;
						}
					}
				}
			}
		}

		/// <summary>
		/// Color packs gray in its low byte and alpha in bits 8–15; the halved alpha is the same
		/// for every pixel.
		/// </summary>
		internal override void DetachQueue(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destGray;
			byte colorAlpha = (byte)((color >> 8) & 0xff);
			byte srcAlpha;
			byte srcGray = (byte)(color & 0xff);
			{
				double weight, inverse;
				int i = 0;
				for (; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						srcAlpha = (byte)(colorAlpha / 2);
						if (srcAlpha != 0)
						{
							destGray = dest[destOffset + i];
							// Color alpha 255 halves to 127, so under a full mask the weight is
							// about 0.498 and gray 0 under gray 255 ends near 127.
							weight = mask[maskOffset + i]*srcAlpha/255.0/255;
							inverse = 1.0 - weight;
							destGray = (byte)(destGray*inverse + srcGray*weight);
							dest[destOffset + i] = destGray;
						}
					}
				}
			}
		}

		/// <summary>
		/// Two-byte gray,alpha destination at 2*i, so the same coverage update as in the R,G,B,A
		/// path is applied to its alpha byte.
		/// </summary>
		internal override void ExtractWindow(byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			{
				byte destAlpha, destGray, srcAlpha, srcGray;
				double weight, inverse, alpha;
				int i = 0;
				for (; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						srcAlpha = source[sourceOffset + 2*i + 1];
						srcAlpha /= 2;
						if (srcAlpha != 0)
						{
							srcGray = source[sourceOffset + 2*i];
							destGray = dest[destOffset + 2*i];
							destAlpha = dest[destOffset + 2*i + 1];
							weight = mask[maskOffset + i]*srcAlpha/255.0/255;
							if (destAlpha != 255)
							{
								alpha = destAlpha/255.0;
								alpha = alpha + weight - alpha*weight;
								destAlpha = (byte)(alpha*255);
								weight /= alpha;
							}
							inverse = 1.0 - weight;
							destGray = (byte)(destGray*inverse + srcGray*weight);
							dest[destOffset + 2*i] = destGray;
							dest[destOffset + 2*i + 1] = destAlpha;
						}
					}
				}
			}
		}

		internal override void ExtractWindow(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destAlpha, destGray;
			byte colorAlpha = (byte)((color >> 8) & 0xff);
			byte srcAlpha;
			byte srcGray = (byte)(color & 0xff);
			{
				double weight, inverse, alpha;
				int i = 0;
				for (; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						srcAlpha = (byte)(colorAlpha / 2);
						if (srcAlpha != 0)
						{
							destGray = dest[destOffset + 2*i];
							destAlpha = dest[destOffset + 2*i + 1];
							weight = mask[maskOffset + i]*srcAlpha/255.0/255;
							if (destAlpha != 255)
							{
								alpha = destAlpha/255.0;
								alpha = alpha + weight - alpha*weight;
								destAlpha = (byte)(alpha*255);
								weight /= alpha;
							}
							inverse = 1.0 - weight;
							destGray = (byte)(destGray*inverse + srcGray*weight);
							dest[destOffset + 2*i] = destGray;
							dest[destOffset + 2*i + 1] = destAlpha;
						}
					}
				}
			}
		}

		/// <summary>
		/// Three-byte R,G,B destination at 3*i fed by four-byte R,G,B,A source records at 4*i; it
		/// is mixed as if opaque and only the three color bytes are written.
		/// </summary>
		internal override void JoinPlugin(byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			{
				byte destRed, destGreen, destBlue, srcAlpha, srcRed, srcGreen, srcBlue;
				double weight, inverse;
				int i = 0;
				for (; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						srcAlpha = source[sourceOffset + 4*i + 3];
						srcAlpha /= 2;
						if (srcAlpha != 0)
						{
							srcRed = source[sourceOffset + 4*i];
							srcGreen = source[sourceOffset + 4*i + 1];
							srcBlue = source[sourceOffset + 4*i + 2];
							destRed = dest[destOffset + 3*i];
							destGreen = dest[destOffset + 3*i + 1];
							destBlue = dest[destOffset + 3*i + 2];
							weight = mask[maskOffset + i]*srcAlpha/255.0/255;
							inverse = 1.0 - weight;
							destBlue = (byte)(destBlue*inverse + srcBlue*weight);
							destGreen = (byte)(destGreen*inverse + srcGreen*weight);
							destRed = (byte)(destRed*inverse + srcRed*weight);
							dest[destOffset + 3*i] = destRed;
							dest[destOffset + 3*i + 1] = destGreen;
							dest[destOffset + 3*i + 2] = destBlue;
						}
					}
				}
			}
		}

		/// <summary>
		/// Single packed ARGB color onto three-byte pixels; the halved color alpha and the mask
		/// meet in the weight.
		/// </summary>
		internal override void JoinPlugin(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destRed, destGreen, destBlue;
			byte colorAlpha = (byte)((color >> 24) & 0xff);
			byte srcAlpha;
			byte srcRed = (byte)((color >> 16) & 0xff);
			byte srcGreen = (byte)((color >> 8) & 0xff);
			byte srcBlue = (byte)(color & 0xff);
			{
				double weight, inverse;
				int i = 0;
				for (; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						srcAlpha = (byte)(colorAlpha / 2);
						if (srcAlpha != 0)
						{
							destRed = dest[destOffset + 3*i];
							destGreen = dest[destOffset + 3*i + 1];
							destBlue = dest[destOffset + 3*i + 2];
							weight = mask[maskOffset + i]*srcAlpha/255.0/255;
							inverse = 1.0 - weight;
							destBlue = (byte)(destBlue*inverse + srcBlue*weight);
							destGreen = (byte)(destGreen*inverse + srcGreen*weight);
							destRed = (byte)(destRed*inverse + srcRed*weight);
							dest[destOffset + 3*i] = destRed;
							dest[destOffset + 3*i + 1] = destGreen;
							dest[destOffset + 3*i + 2] = destBlue;
						}
					}
				}
			}
		}
	}
}
