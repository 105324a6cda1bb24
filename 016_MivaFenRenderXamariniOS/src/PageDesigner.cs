/*
 * Composites source pixels, or a single colour, over a destination with plain source-over
 * weighting in floating point, using one mask byte per pixel. For each pixel, source alpha times
 * mask coverage becomes a weight between 0 and 1. If the destination is not opaque, the code first
 * forms the union alpha and divides the weight by it, so colour is averaged against the coverage
 * that exists. Channels are then dst*(1-w) + src*w, truncated to a byte. Layouts covered are
 * packed ARGB ints, 4-byte RGBA, 2-byte gray-plus-alpha, 1-byte gray and 3-byte RGB; the last two
 * are treated as opaque and keep no alpha.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class PageDesigner : MivaFen.Render.Xamarin.iOS.DriveInfo
	{
		public PageDesigner()
		{
		}

		/// <summary>
		/// Source alpha is scaled by the mask before any test. A zero mask byte gives
		/// (0+255)&gt;&gt;8 = 0, so the pixel is skipped. Alpha 255 under mask 255 gives
		/// (65025+255)&gt;&gt;8 = 255, so the source int is copied whole.
		/// </summary>
		internal override void EnableStore(int[] dest, int destOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstAlpha, dstRed, dstGreen, dstBlue;
			byte srcAlpha, srcRed, srcGreen, srcBlue;
			double srcWeight, dstWeight, resultAlpha;
			int index = 0;
			for (; index < count; index++)
			{
				srcAlpha = (byte)((source[sourceOffset + index] >> 24 & 255) * mask[maskOffset + index] + 255 >> 8);
				if (srcAlpha != 0)
				{
					// When the pixel is fully opaque after masking, the source replaces it
					// outright, skipping the floating-point path and its truncation.
					if (srcAlpha == 255)
					{
						dest[destOffset + index] = source[sourceOffset + index];
					}
					else
					{
						srcRed = (byte)(source[sourceOffset + index] >> 16 & 255);
						srcGreen = (byte)(source[sourceOffset + index] >> 8 & 255);
						srcBlue = (byte)(source[sourceOffset + index] & 255);
						dstAlpha = (byte)(dest[destOffset + index] >> 24 & 255);
						dstRed = (byte)(dest[destOffset + index] >> 16 & 255);
						dstGreen = (byte)(dest[destOffset + index] >> 8 & 255);
						dstBlue = (byte)(dest[destOffset + index] & 255);
						srcWeight = srcAlpha / 255.0;
						// An opaque destination keeps alpha 255 and uses the raw weight. Otherwise
						// the union alpha Ab + s - Ab*s becomes the new alpha, and the weight is
						// divided by it. Over a fully transparent destination the union equals s,
						// so the weight becomes exactly 1 and the colour becomes the source's. The
						// union is never zero here because s is greater than 0.
						if (dstAlpha != 255)
						{
							resultAlpha = dstAlpha / 255.0;
							resultAlpha = resultAlpha + srcWeight - resultAlpha * srcWeight;
							dstAlpha = (byte)(resultAlpha * 255);
							srcWeight /= resultAlpha;
						}
						// Channels are linear mixes truncated toward zero. With an opaque
						// destination, source alpha 64 gives w = 64/255 ≈ 0.251. Destination 200
						// mixed with source 0 then becomes 200*0.749 ≈ 149.8, stored as 149.
						dstWeight = 1 - srcWeight;
						dstBlue = (byte)(dstBlue * dstWeight + srcBlue * srcWeight);
						dstGreen = (byte)(dstGreen * dstWeight + srcGreen * srcWeight);
						dstRed = (byte)(dstRed * dstWeight + srcRed * srcWeight);
						dest[destOffset + index] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// In this colour overload the channels are unpacked once, outside the loop, since only the
		/// mask-scaled alpha changes from pixel to pixel. A pixel that reaches alpha 255 gets the
		/// colour int unchanged.
		/// </summary>
		internal override void EnableStore(int[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstAlpha, dstRed, dstGreen, dstBlue;
			byte colorAlpha = (byte)(color >> 24 & 255);
			byte srcAlpha;
			byte colorRed = (byte)(color >> 16 & 255);
			byte colorGreen = (byte)(color >> 8 & 255);
			byte colorBlue = (byte)(color & 255);
			double srcWeight, dstWeight, resultAlpha;
			int index = 0;
			for (; index < count; index++)
			{
				srcAlpha = (byte)(colorAlpha * mask[maskOffset + index] + 255 >> 8);
				if (srcAlpha != 0)
				{
					if (srcAlpha == 255)
					{
						dest[destOffset + index] = color;
					}
					else
					{
						dstAlpha = (byte)(dest[destOffset + index] >> 24 & 255);
						dstRed = (byte)(dest[destOffset + index] >> 16 & 255);
						dstGreen = (byte)(dest[destOffset + index] >> 8 & 255);
						dstBlue = (byte)(dest[destOffset + index] & 255);
						srcWeight = srcAlpha / 255.0;
						if (dstAlpha != 255)
						{
							resultAlpha = dstAlpha / 255.0;
							resultAlpha = resultAlpha + srcWeight - resultAlpha * srcWeight;
							dstAlpha = (byte)(resultAlpha * 255);
							srcWeight /= resultAlpha;
						}
						dstWeight = 1 - srcWeight;
						dstBlue = (byte)(dstBlue * dstWeight + colorBlue * srcWeight);
						dstGreen = (byte)(dstGreen * dstWeight + colorGreen * srcWeight);
						dstRed = (byte)(dstRed * dstWeight + colorRed * srcWeight);
						dest[destOffset + index] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// Works on 4-byte RGBA buffers with one mask byte per pixel. Unlike the packed overloads,
		/// mask and source alpha combine in floating point as mask*alpha/65025. There is no opaque
		/// copy shortcut: a full weight of 1 still goes through the mix, which over an opaque
		/// destination yields the source channel exactly.
		/// </summary>
		internal override void EnableStore(byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstAlpha, dstRed, dstGreen, dstBlue;
			byte srcAlpha, srcRed, srcGreen, srcBlue;
			double srcWeight, dstWeight, resultAlpha;
			int index = 0;
			for (; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					srcAlpha = source[sourceOffset + 4 * index + 3];
					if (srcAlpha != 0)
					{
						srcRed = source[sourceOffset + 4 * index + 0];
						srcGreen = source[sourceOffset + 4 * index + 1];
						srcBlue = source[sourceOffset + 4 * index + 2];
						dstRed = dest[destOffset + 4 * index + 0];
						dstGreen = dest[destOffset + 4 * index + 1];
						dstBlue = dest[destOffset + 4 * index + 2];
						dstAlpha = dest[destOffset + 4 * index + 3];
						srcWeight = mask[maskOffset + index] * srcAlpha / 255.0 / 255.0;
						if (dstAlpha != 255)
						{
							resultAlpha = dstAlpha / 255.0;
							resultAlpha = resultAlpha + srcWeight - resultAlpha * srcWeight;
							dstAlpha = (byte)(resultAlpha * 255);
							srcWeight /= resultAlpha;
						}
						dstWeight = 1 - srcWeight;
						dstBlue = (byte)(dstBlue * dstWeight + srcBlue * srcWeight);
						dstGreen = (byte)(dstGreen * dstWeight + srcGreen * srcWeight);
						dstRed = (byte)(dstRed * dstWeight + srcRed * srcWeight);
						dest[destOffset + 4 * index + 0] = dstRed;
						dest[destOffset + 4 * index + 1] = dstGreen;
						dest[destOffset + 4 * index + 2] = dstBlue;
						dest[destOffset + 4 * index + 3] = dstAlpha;
					}
				}
			}
		}

		/// <summary>
		/// When the colour's alpha is zero, the pixel is skipped before masking. If the masked
		/// alpha is 255, the colour bytes and alpha 255 are written directly; otherwise the
		/// union-alpha mix applies.
		/// </summary>
		internal override void EnableStore(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstAlpha, dstRed, dstGreen, dstBlue, srcAlpha;
			byte colorRed = (byte)(color >> 16 & 255);
			byte colorGreen = (byte)(color >> 8 & 255);
			byte colorBlue = (byte)(color & 255);
			double srcWeight, dstWeight, resultAlpha;
			int index = 0;
			for (; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					srcAlpha = (byte)(color >> 24 & 255);
					if (srcAlpha != 0)
					{
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
						if (srcAlpha == 255)
						{
							dest[destOffset + 4 * index + 0] = colorRed;
							dest[destOffset + 4 * index + 1] = colorGreen;
							dest[destOffset + 4 * index + 2] = colorBlue;
							dest[destOffset + 4 * index + 3] = srcAlpha;
						}
						else
						{
							dstRed = dest[destOffset + 4 * index + 0];
							dstGreen = dest[destOffset + 4 * index + 1];
							dstBlue = dest[destOffset + 4 * index + 2];
							dstAlpha = dest[destOffset + 4 * index + 3];
							srcWeight = srcAlpha / 255.0;
							if (dstAlpha != 255)
							{
								resultAlpha = dstAlpha / 255.0;
								resultAlpha = resultAlpha + srcWeight - resultAlpha * srcWeight;
								dstAlpha = (byte)(resultAlpha * 255);
								srcWeight /= resultAlpha;
							}
							dstWeight = 1 - srcWeight;
							dstBlue = (byte)(dstBlue * dstWeight + colorBlue * srcWeight);
							dstGreen = (byte)(dstGreen * dstWeight + colorGreen * srcWeight);
							dstRed = (byte)(dstRed * dstWeight + colorRed * srcWeight);
							dest[destOffset + 4 * index + 0] = dstRed;
							dest[destOffset + 4 * index + 1] = dstGreen;
							dest[destOffset + 4 * index + 2] = dstBlue;
							dest[destOffset + 4 * index + 3] = dstAlpha;
						}
					}
				}
			}
		}

		/// <summary>
		/// The gray destination is one byte per pixel and treated as opaque, so no union alpha is
		/// formed. The source is two bytes per pixel, gray then alpha.
		/// </summary>
		internal override void TestAction(byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstGray, srcAlpha, srcGray;
			double srcWeight, dstWeight;
			int index = 0;
			for (; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					srcAlpha = source[sourceOffset + 2 * index + 1];
					if (srcAlpha != 0)
					{
						srcGray = source[sourceOffset + 2 * index + 0];
						dstGray = dest[destOffset + index];
						srcWeight = mask[maskOffset + index] * srcAlpha / 255.0 / 255.0;
						dstWeight = 1 - srcWeight;
						dstGray = (byte)(dstGray * dstWeight + srcGray * srcWeight);
						dest[destOffset + index] = dstGray;
					}
				}
			}
		}

		/// <summary>
		/// For gray colours, alpha is in bits 8-15 and gray in bits 0-7. A zero colour alpha skips
		/// every pixel.
		/// </summary>
		internal override void TestAction(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstGray;
			byte colorAlpha = (byte)(color >> 8 & 255);
			byte colorGray = (byte)(color & 255);
			double srcWeight, dstWeight;
			int index = 0;
			for (; index < count; index++)
			{
				if (mask[maskOffset + index] != 0 && colorAlpha != 0)
				{
					dstGray = dest[destOffset + index];
					srcWeight = mask[maskOffset + index] * colorAlpha / 255.0 / 255.0;
					dstWeight = 1 - srcWeight;
					dstGray = (byte)(dstGray * dstWeight + colorGray * srcWeight);
					dest[destOffset + index] = dstGray;
				}
			}
		}

		/// <summary>
		/// This is the gray-plus-alpha destination. Both buffers use two bytes per pixel, gray at
		/// even offsets and alpha at odd ones. The destination alpha is updated with the same union
		/// rule that the RGBA overloads use.
		/// </summary>
		internal override void EnableDialog(byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstAlpha, dstGray, srcAlpha, srcGray;
			double srcWeight, dstWeight, resultAlpha;
			int index = 0;
			for (; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					srcAlpha = source[sourceOffset + 2 * index + 1];
					if (srcAlpha != 0)
					{
						srcGray = source[sourceOffset + 2 * index + 0];
						dstGray = dest[destOffset + 2 * index + 0];
						dstAlpha = dest[destOffset + 2 * index + 1];
						srcWeight = mask[maskOffset + index] * srcAlpha / 255.0 / 255.0;
						if (dstAlpha != 255)
						{
							resultAlpha = dstAlpha / 255.0;
							resultAlpha = resultAlpha + srcWeight - resultAlpha * srcWeight;
							dstAlpha = (byte)(resultAlpha * 255);
							srcWeight /= resultAlpha;
						}
						dstWeight = 1 - srcWeight;
						dstGray = (byte)(dstGray * dstWeight + srcGray * srcWeight);
						dest[destOffset + 2 * index + 0] = dstGray;
						dest[destOffset + 2 * index + 1] = dstAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Colour variant of the gray-plus-alpha blend. The colour's gray and alpha are read once,
		/// before the loop.
		/// </summary>
		internal override void EnableDialog(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstAlpha, dstGray;
			byte colorAlpha = (byte)(color >> 8 & 255);
			byte colorGray = (byte)(color & 255);
			double srcWeight, dstWeight, resultAlpha;
			int index = 0;
			for (; index < count; index++)
			{
				if (mask[maskOffset + index] != 0 && colorAlpha != 0)
				{
					dstGray = dest[destOffset + 2 * index + 0];
					dstAlpha = dest[destOffset + 2 * index + 1];
					srcWeight = mask[maskOffset + index] * colorAlpha / 255.0 / 255.0;
					if (dstAlpha != 255)
					{
						resultAlpha = dstAlpha / 255.0;
						resultAlpha = resultAlpha + srcWeight - resultAlpha * srcWeight;
						dstAlpha = (byte)(resultAlpha * 255);
						srcWeight /= resultAlpha;
					}
					dstWeight = 1 - srcWeight;
					dstGray = (byte)(dstGray * dstWeight + colorGray * srcWeight);
					dest[destOffset + 2 * index + 0] = dstGray;
					dest[destOffset + 2 * index + 1] = dstAlpha;
				}
			}
		}

		/// <summary>
		/// The destination is RGB, three bytes per pixel with no alpha, and is treated as opaque.
		/// The source is 4-byte RGBA, and only the three colour bytes are written.
		/// </summary>
		internal override void SaveMenu(byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstRed, dstGreen, dstBlue, srcAlpha;
			byte srcRed, srcGreen, srcBlue;
			double srcWeight, dstWeight;
			int index = 0;
			for (; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					srcAlpha = source[sourceOffset + 4 * index + 3];
					if (srcAlpha != 0)
					{
						srcRed = source[sourceOffset + 4 * index + 0];
						srcGreen = source[sourceOffset + 4 * index + 1];
						srcBlue = source[sourceOffset + 4 * index + 2];
						dstRed = dest[destOffset + 3 * index + 0];
						dstGreen = dest[destOffset + 3 * index + 1];
						dstBlue = dest[destOffset + 3 * index + 2];
						srcWeight = mask[maskOffset + index] * srcAlpha / 255.0 / 255.0;
						dstWeight = 1 - srcWeight;
						dstBlue = (byte)(dstBlue * dstWeight + srcBlue * srcWeight);
						dstGreen = (byte)(dstGreen * dstWeight + srcGreen * srcWeight);
						dstRed = (byte)(dstRed * dstWeight + srcRed * srcWeight);
						dest[destOffset + 3 * index + 0] = dstRed;
						dest[destOffset + 3 * index + 1] = dstGreen;
						dest[destOffset + 3 * index + 2] = dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// In the colour-into-RGB case the weight is mask*alpha/65025. Mask 255 with alpha 255
		/// gives exactly 1, so the colour replaces the pixel. Mask 128 with alpha 255 gives 128/255
		/// ≈ 0.502.
		/// </summary>
		internal override void SaveMenu(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstRed, dstGreen, dstBlue;
			byte colorAlpha = (byte)(color >> 24 & 255);
			byte colorRed = (byte)(color >> 16 & 255);
			byte colorGreen = (byte)(color >> 8 & 255);
			byte colorBlue = (byte)(color & 255);
			double srcWeight, dstWeight;
			int index = 0;
			for (; index < count; index++)
			{
				if (mask[maskOffset + index] != 0 && colorAlpha != 0)
				{
					dstRed = dest[destOffset + 3 * index + 0];
					dstGreen = dest[destOffset + 3 * index + 1];
					dstBlue = dest[destOffset + 3 * index + 2];
					srcWeight = mask[maskOffset + index] * colorAlpha / 255.0 / 255.0;
					dstWeight = 1 - srcWeight;
					dstBlue = (byte)(dstBlue * dstWeight + colorBlue * srcWeight);
					dstGreen = (byte)(dstGreen * dstWeight + colorGreen * srcWeight);
					dstRed = (byte)(dstRed * dstWeight + colorRed * srcWeight);
					dest[destOffset + 3 * index + 0] = dstRed;
					dest[destOffset + 3 * index + 1] = dstGreen;
					dest[destOffset + 3 * index + 2] = dstBlue;
				}
			}
		}
	}
}
