namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Blends source pixels into a destination buffer under a per-pixel coverage mask, with a
	/// hard-light style formula chosen per channel by comparing twice the destination value against
	/// its alpha.
	/// </summary>
	internal class PaneEventArgs : AspectTable
	{
		public PaneEventArgs()
		{
		}

		/// <summary>
		/// Packed ARGB ints on both sides. Mask zero skips the pixel; a mask below 255 scales only
		/// the source alpha, so colour channels stay straight until premultiplied.
		/// </summary>
		internal override void PublishDatabase(int[] dest, int destOffset, int count, int[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			unchecked
			{
				byte srcAlpha;
				byte srcRed;
				byte srcGreen;
				byte srcBlue;
				byte dstAlpha;
				byte dstRed;
				byte dstGreen;
				byte dstBlue;
				byte srcRedPremul;
				byte srcGreenPremul;
				byte srcBluePremul;
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] == 0)
					{
						continue;
					}
					srcAlpha = (byte)(src[srcOffset + i] >> 24);
					srcRed = (byte)(src[srcOffset + i] >> 16);
					srcGreen = (byte)(src[srcOffset + i] >> 8);
					srcBlue = (byte)src[srcOffset + i];
					if (mask[maskOffset + i] < 255)
					{
						// Adding 255 before the shift approximates division by 255 with rounding
						// up, e.g. alpha 200 and mask 128 gives (25600 + 255) >> 8 = 100.
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
					}
					// A source that is fully transparent after masking leaves the destination
					// untouched.
					if (srcAlpha != 0)
					{
						srcRedPremul = (byte)(srcRed * srcAlpha + 255 >> 8);
						srcGreenPremul = (byte)(srcGreen * srcAlpha + 255 >> 8);
						srcBluePremul = (byte)(srcBlue * srcAlpha + 255 >> 8);
						dstAlpha = (byte)(dest[destOffset + i] >> 24);
						dstRed = (byte)(dest[destOffset + i] >> 16);
						dstGreen = (byte)(dest[destOffset + i] >> 8);
						dstBlue = (byte)dest[destOffset + i];
						// Destination colour is premultiplied by its own alpha so both sides enter
						// the blend on the same scale.
						byte dstRedPremul = (byte)(dstRed * dstAlpha + 255 >> 8);
						byte dstGreenPremul = (byte)(dstGreen * dstAlpha + 255 >> 8);
						byte dstBluePremul = (byte)(dstBlue * dstAlpha + 255 >> 8);
						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						// The branch is picked on the premultiplied destination value: below half its
						// alpha it multiplies, otherwise it screens. Results are truncated to a
						// byte by the cast.
						dstRed = (byte)((2 * dstRedPremul < dstAlpha) ? (2 * srcRedPremul * dstRedPremul + srcRedPremul * invDstAlpha + dstRedPremul * invSrcAlpha >> 8) : ((srcRedPremul * (255 + dstAlpha) + dstRedPremul * (255 + srcAlpha) - 2 * dstRedPremul * srcRedPremul - dstAlpha * srcAlpha + 255) >> 8));
						dstGreen = (byte)((2 * dstGreenPremul < dstAlpha) ? (2 * srcGreenPremul * dstGreenPremul + srcGreenPremul * invDstAlpha + dstGreenPremul * invSrcAlpha >> 8) : ((srcGreenPremul * (255 + dstAlpha) + dstGreenPremul * (255 + srcAlpha) - 2 * dstGreenPremul * srcGreenPremul - dstAlpha * srcAlpha + 255) >> 8));
						dstBlue = (byte)((2 * dstBluePremul < dstAlpha) ? (2 * srcBluePremul * dstBluePremul + srcBluePremul * invDstAlpha + dstBluePremul * invSrcAlpha >> 8) : ((srcBluePremul * (255 + dstAlpha) + dstBluePremul * (255 + srcAlpha) - 2 * dstBluePremul * srcBluePremul - dstAlpha * srcAlpha + 255) >> 8));
						// Result alpha is the union of coverage, a + b - a*b/255; for 128 and 128
						// that is 256 - 64 = 192.
						dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
						dstRed = (byte)System.Math.Min(255, dstRed * 255 / dstAlpha);
						dstGreen = (byte)System.Math.Min(255, dstGreen * 255 / dstAlpha);
						dstBlue = (byte)System.Math.Min(255, dstBlue * 255 / dstAlpha);
						// Addition works as bitwise OR here because every field is a byte in its
						// own lane.
						dest[destOffset + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// Same blend as the buffer overload, but with one packed ARGB colour for every pixel.
		/// </summary>
		internal override void PublishDatabase(int[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			unchecked
			{
				byte srcAlpha;
				byte srcRed;
				byte srcGreen;
				byte srcBlue;
				byte dstAlpha;
				byte dstRed;
				byte dstGreen;
				byte dstBlue;
				byte srcRedPremul;
				byte srcGreenPremul;
				byte srcBluePremul;
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] == 0)
					{
						continue;
					}
					srcAlpha = (byte)(color >> 24);
					srcRed = (byte)(color >> 16);
					srcGreen = (byte)(color >> 8);
					srcBlue = (byte)color;
					if (mask[maskOffset + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						srcRedPremul = (byte)(srcRed * srcAlpha + 255 >> 8);
						srcGreenPremul = (byte)(srcGreen * srcAlpha + 255 >> 8);
						srcBluePremul = (byte)(srcBlue * srcAlpha + 255 >> 8);
						dstAlpha = (byte)(dest[destOffset + i] >> 24);
						dstRed = (byte)(dest[destOffset + i] >> 16);
						dstGreen = (byte)(dest[destOffset + i] >> 8);
						dstBlue = (byte)dest[destOffset + i];
						byte dstRedPremul = (byte)(dstRed * dstAlpha + 255 >> 8);
						byte dstGreenPremul = (byte)(dstGreen * dstAlpha + 255 >> 8);
						byte dstBluePremul = (byte)(dstBlue * dstAlpha + 255 >> 8);
						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						dstRed = (byte)((2 * dstRedPremul < dstAlpha) ? (2 * srcRedPremul * dstRedPremul + srcRedPremul * invDstAlpha + dstRedPremul * invSrcAlpha >> 8) : ((srcRedPremul * (255 + dstAlpha) + dstRedPremul * (255 + srcAlpha) - 2 * dstRedPremul * srcRedPremul - dstAlpha * srcAlpha + 255) >> 8));
						dstGreen = (byte)((2 * dstGreenPremul < dstAlpha) ? (2 * srcGreenPremul * dstGreenPremul + srcGreenPremul * invDstAlpha + dstGreenPremul * invSrcAlpha >> 8) : ((srcGreenPremul * (255 + dstAlpha) + dstGreenPremul * (255 + srcAlpha) - 2 * dstGreenPremul * srcGreenPremul - dstAlpha * srcAlpha + 255) >> 8));
						dstBlue = (byte)((2 * dstBluePremul < dstAlpha) ? (2 * srcBluePremul * dstBluePremul + srcBluePremul * invDstAlpha + dstBluePremul * invSrcAlpha >> 8) : ((srcBluePremul * (255 + dstAlpha) + dstBluePremul * (255 + srcAlpha) - 2 * dstBluePremul * srcBluePremul - dstAlpha * srcAlpha + 255) >> 8));
						dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
						dstRed = (byte)System.Math.Min(255, dstRed * 255 / dstAlpha);
						dstGreen = (byte)System.Math.Min(255, dstGreen * 255 / dstAlpha);
						dstBlue = (byte)System.Math.Min(255, dstBlue * 255 / dstAlpha);
						dest[destOffset + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// Byte buffers laid out RGBA, four bytes per pixel on both source and destination.
		/// </summary>
		internal override void PublishDatabase(byte[] dest, int destOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			unchecked
			{
				byte srcAlpha;
				byte srcRed;
				byte srcGreen;
				byte srcBlue;
				byte dstAlpha;
				byte dstRed;
				byte dstGreen;
				byte dstBlue;
				byte srcRedPremul;
				byte srcGreenPremul;
				byte srcBluePremul;
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] == 0)
					{
						continue;
					}
					srcRed = src[srcOffset + 4 * i];
					srcGreen = src[srcOffset + 4 * i + 1];
					srcBlue = src[srcOffset + 4 * i + 2];
					srcAlpha = src[srcOffset + 4 * i + 3];
					if (mask[maskOffset + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						srcRedPremul = (byte)(srcRed * srcAlpha + 255 >> 8);
						srcGreenPremul = (byte)(srcGreen * srcAlpha + 255 >> 8);
						srcBluePremul = (byte)(srcBlue * srcAlpha + 255 >> 8);
						dstRed = dest[destOffset + 4 * i];
						dstGreen = dest[destOffset + 4 * i + 1];
						dstBlue = dest[destOffset + 4 * i + 2];
						dstAlpha = dest[destOffset + 4 * i + 3];
						byte dstRedPremul = (byte)(dstRed * dstAlpha + 255 >> 8);
						byte dstGreenPremul = (byte)(dstGreen * dstAlpha + 255 >> 8);
						byte dstBluePremul = (byte)(dstBlue * dstAlpha + 255 >> 8);
						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						dstRed = (byte)((2 * dstRedPremul < dstAlpha) ? (2 * srcRedPremul * dstRedPremul + srcRedPremul * invDstAlpha + dstRedPremul * invSrcAlpha >> 8) : ((srcRedPremul * (255 + dstAlpha) + dstRedPremul * (255 + srcAlpha) - 2 * dstRedPremul * srcRedPremul - dstAlpha * srcAlpha + 255) >> 8));
						dstGreen = (byte)((2 * dstGreenPremul < dstAlpha) ? (2 * srcGreenPremul * dstGreenPremul + srcGreenPremul * invDstAlpha + dstGreenPremul * invSrcAlpha >> 8) : ((srcGreenPremul * (255 + dstAlpha) + dstGreenPremul * (255 + srcAlpha) - 2 * dstGreenPremul * srcGreenPremul - dstAlpha * srcAlpha + 255) >> 8));
						dstBlue = (byte)((2 * dstBluePremul < dstAlpha) ? (2 * srcBluePremul * dstBluePremul + srcBluePremul * invDstAlpha + dstBluePremul * invSrcAlpha >> 8) : ((srcBluePremul * (255 + dstAlpha) + dstBluePremul * (255 + srcAlpha) - 2 * dstBluePremul * srcBluePremul - dstAlpha * srcAlpha + 255) >> 8));
						dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
						dstRed = (byte)System.Math.Min(255, dstRed * 255 / dstAlpha);
						dstGreen = (byte)System.Math.Min(255, dstGreen * 255 / dstAlpha);
						dstBlue = (byte)System.Math.Min(255, dstBlue * 255 / dstAlpha);
						dest[destOffset + 4 * i] = dstRed;
						dest[destOffset + 4 * i + 1] = dstGreen;
						dest[destOffset + 4 * i + 2] = dstBlue;
						dest[destOffset + 4 * i + 3] = dstAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Single packed ARGB colour blended into an RGBA byte buffer.
		/// </summary>
		internal override void PublishDatabase(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			unchecked
			{
				byte srcAlpha;
				byte srcRed;
				byte srcGreen;
				byte srcBlue;
				byte dstAlpha;
				byte dstRed;
				byte dstGreen;
				byte dstBlue;
				byte srcRedPremul;
				byte srcGreenPremul;
				byte srcBluePremul;
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] == 0)
					{
						continue;
					}
					srcAlpha = (byte)(color >> 24);
					srcRed = (byte)(color >> 16);
					srcGreen = (byte)(color >> 8);
					srcBlue = (byte)color;
					if (mask[maskOffset + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						srcRedPremul = (byte)(srcRed * srcAlpha + 255 >> 8);
						srcGreenPremul = (byte)(srcGreen * srcAlpha + 255 >> 8);
						srcBluePremul = (byte)(srcBlue * srcAlpha + 255 >> 8);
						dstRed = dest[destOffset + 4 * i];
						dstGreen = dest[destOffset + 4 * i + 1];
						dstBlue = dest[destOffset + 4 * i + 2];
						dstAlpha = dest[destOffset + 4 * i + 3];
						byte dstRedPremul = (byte)(dstRed * dstAlpha + 255 >> 8);
						byte dstGreenPremul = (byte)(dstGreen * dstAlpha + 255 >> 8);
						byte dstBluePremul = (byte)(dstBlue * dstAlpha + 255 >> 8);
						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						dstRed = (byte)((2 * dstRedPremul < dstAlpha) ? (2 * srcRedPremul * dstRedPremul + srcRedPremul * invDstAlpha + dstRedPremul * invSrcAlpha >> 8) : ((srcRedPremul * (255 + dstAlpha) + dstRedPremul * (255 + srcAlpha) - 2 * dstRedPremul * srcRedPremul - dstAlpha * srcAlpha + 255) >> 8));
						dstGreen = (byte)((2 * dstGreenPremul < dstAlpha) ? (2 * srcGreenPremul * dstGreenPremul + srcGreenPremul * invDstAlpha + dstGreenPremul * invSrcAlpha >> 8) : ((srcGreenPremul * (255 + dstAlpha) + dstGreenPremul * (255 + srcAlpha) - 2 * dstGreenPremul * srcGreenPremul - dstAlpha * srcAlpha + 255) >> 8));
						dstBlue = (byte)((2 * dstBluePremul < dstAlpha) ? (2 * srcBluePremul * dstBluePremul + srcBluePremul * invDstAlpha + dstBluePremul * invSrcAlpha >> 8) : ((srcBluePremul * (255 + dstAlpha) + dstBluePremul * (255 + srcAlpha) - 2 * dstBluePremul * srcBluePremul - dstAlpha * srcAlpha + 255) >> 8));
						dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
						dstRed = (byte)System.Math.Min(255, dstRed * 255 / dstAlpha);
						dstGreen = (byte)System.Math.Min(255, dstGreen * 255 / dstAlpha);
						dstBlue = (byte)System.Math.Min(255, dstBlue * 255 / dstAlpha);
						dest[destOffset + 4 * i] = dstRed;
						dest[destOffset + 4 * i + 1] = dstGreen;
						dest[destOffset + 4 * i + 2] = dstBlue;
						dest[destOffset + 4 * i + 3] = dstAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Destination is RGB, three bytes per pixel, with no alpha, so it is treated as opaque.
		/// Source is RGBA, four bytes per pixel.
		/// </summary>
		internal override void ToggleDockingPane(byte[] dest, int destOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			byte dstAlpha = byte.MaxValue;
			unchecked
			{
				byte srcRed;
				byte srcGreen;
				byte srcBlue;
				byte srcAlpha;
				byte dstRed;
				byte dstGreen;
				byte dstBlue;
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] == 0)
					{
						continue;
					}
					srcRed = src[srcOffset + 4 * i];
					srcGreen = src[srcOffset + 4 * i + 1];
					srcBlue = src[srcOffset + 4 * i + 2];
					srcAlpha = src[srcOffset + 4 * i + 3];
					srcRed = (byte)(srcRed * srcAlpha + 255 >> 8);
					srcGreen = (byte)(srcGreen * srcAlpha + 255 >> 8);
					srcBlue = (byte)(srcBlue * srcAlpha + 255 >> 8);
					// Here the mask scales the premultiplied colour channels as well as alpha.
					if (mask[maskOffset + i] < 255)
					{
						srcRed = (byte)(srcRed * mask[maskOffset + i] + 255 >> 8);
						srcGreen = (byte)(srcGreen * mask[maskOffset + i] + 255 >> 8);
						srcBlue = (byte)(srcBlue * mask[maskOffset + i] + 255 >> 8);
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						dstRed = dest[destOffset + 3 * i];
						dstGreen = dest[destOffset + 3 * i + 1];
						dstBlue = dest[destOffset + 3 * i + 2];
						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						int alphaProduct = srcAlpha * dstAlpha;
						// Because dstAlpha is fixed at 255, invDstAlpha is zero and the
						// source-over-empty term drops out.
						dstRed = (byte)((2 * dstRed < dstAlpha) ? (2 * srcRed * dstRed + srcRed * invDstAlpha + dstRed * invSrcAlpha >> 8) : (alphaProduct - 2 * (dstAlpha - dstRed) * (srcAlpha - srcRed) + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255 >> 8));
						dstGreen = (byte)((2 * dstGreen < dstAlpha) ? (2 * srcGreen * dstGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha >> 8) : (alphaProduct - 2 * (dstAlpha - dstGreen) * (srcAlpha - srcGreen) + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255 >> 8));
						dstBlue = (byte)((2 * dstBlue < dstAlpha) ? (2 * srcBlue * dstBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha >> 8) : (alphaProduct - 2 * (dstAlpha - dstBlue) * (srcAlpha - srcBlue) + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255 >> 8));
						dest[destOffset + 3 * i] = dstRed;
						dest[destOffset + 3 * i + 1] = dstGreen;
						dest[destOffset + 3 * i + 2] = dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// Single packed ARGB colour blended into an opaque RGB destination.
		/// </summary>
		internal override void ToggleDockingPane(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstAlpha = byte.MaxValue;
			unchecked
			{
				byte srcAlpha;
				byte srcRed;
				byte srcGreen;
				byte srcBlue;
				byte dstRed;
				byte dstGreen;
				byte dstBlue;
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] == 0)
					{
						continue;
					}
					srcAlpha = (byte)(color >> 24);
					srcRed = (byte)(color >> 16);
					srcGreen = (byte)(color >> 8);
					srcBlue = (byte)color;
					srcRed = (byte)(srcRed * srcAlpha + 255 >> 8);
					srcGreen = (byte)(srcGreen * srcAlpha + 255 >> 8);
					srcBlue = (byte)(srcBlue * srcAlpha + 255 >> 8);
					if (mask[maskOffset + i] < 255)
					{
						srcRed = (byte)(srcRed * mask[maskOffset + i] + 255 >> 8);
						srcGreen = (byte)(srcGreen * mask[maskOffset + i] + 255 >> 8);
						srcBlue = (byte)(srcBlue * mask[maskOffset + i] + 255 >> 8);
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						dstRed = dest[destOffset + 3 * i];
						dstGreen = dest[destOffset + 3 * i + 1];
						dstBlue = dest[destOffset + 3 * i + 2];
						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						int alphaProduct = srcAlpha * dstAlpha;
						dstRed = (byte)((2 * dstRed < dstAlpha) ? (2 * srcRed * dstRed + srcRed * invDstAlpha + dstRed * invSrcAlpha >> 8) : (alphaProduct - 2 * (dstAlpha - dstRed) * (srcAlpha - srcRed) + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255 >> 8));
						dstGreen = (byte)((2 * dstGreen < dstAlpha) ? (2 * srcGreen * dstGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha >> 8) : (alphaProduct - 2 * (dstAlpha - dstGreen) * (srcAlpha - srcGreen) + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255 >> 8));
						dstBlue = (byte)((2 * dstBlue < dstAlpha) ? (2 * srcBlue * dstBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha >> 8) : (alphaProduct - 2 * (dstAlpha - dstBlue) * (srcAlpha - srcBlue) + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255 >> 8));
						dest[destOffset + 3 * i] = dstRed;
						dest[destOffset + 3 * i + 1] = dstGreen;
						dest[destOffset + 3 * i + 2] = dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// Grey destination with one byte per pixel, taken as opaque. Source holds grey and alpha
		/// pairs, two bytes per pixel.
		/// </summary>
		internal override void DisposeStore(byte[] dest, int destOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			byte dstAlpha = byte.MaxValue;
			unchecked
			{
				byte dstGray;
				byte srcAlpha;
				byte srcGray;
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] == 0)
					{
						continue;
					}
					srcGray = src[srcOffset + 2 * i];
					srcAlpha = src[srcOffset + 2 * i + 1];
					srcGray = (byte)(srcGray * srcAlpha + 255 >> 8);
					if (mask[maskOffset + i] < 255)
					{
						srcGray = (byte)(srcGray * mask[maskOffset + i] + 255 >> 8);
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						dstGray = dest[destOffset + i];
						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						int alphaProduct = srcAlpha * dstAlpha;
						dstGray = (byte)((2 * dstGray < dstAlpha) ? (2 * srcGray * dstGray + srcGray * invDstAlpha + dstGray * invSrcAlpha >> 8) : (alphaProduct - 2 * (dstAlpha - dstGray) * (srcAlpha - srcGray) + srcGray * invDstAlpha + dstGray * invSrcAlpha + 255 >> 8));
						dest[destOffset + i] = dstGray;
					}
				}
			}
		}

		/// <summary>
		/// The colour packs alpha in bits 8 to 15 and grey in the low byte; any higher bits are
		/// ignored.
		/// </summary>
		internal override void DisposeStore(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstAlpha = byte.MaxValue;
			unchecked
			{
				byte dstGray;
				byte srcAlpha;
				byte srcGray;
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] == 0)
					{
						continue;
					}
					srcAlpha = (byte)(color >> 8);
					srcGray = (byte)color;
					srcGray = (byte)(srcGray * srcAlpha + 255 >> 8);
					if (mask[maskOffset + i] < 255)
					{
						srcGray = (byte)(srcGray * mask[maskOffset + i] + 255 >> 8);
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						dstGray = dest[destOffset + i];
						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						int alphaProduct = srcAlpha * dstAlpha;
						dstGray = (byte)((2 * dstGray < dstAlpha) ? (2 * srcGray * dstGray + srcGray * invDstAlpha + dstGray * invSrcAlpha >> 8) : (alphaProduct - 2 * (dstAlpha - dstGray) * (srcAlpha - srcGray) + srcGray * invDstAlpha + dstGray * invSrcAlpha + 255 >> 8));
						dest[destOffset + i] = dstGray;
					}
				}
			}
		}
	}
}
