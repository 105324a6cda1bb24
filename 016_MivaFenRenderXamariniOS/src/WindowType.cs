/*
 * Blends spans in double precision as a weighted average. The source weight w is source alpha
 * times mask over 255², the destination keeps 1 − w, and each channel is truncated back to a byte.
 * Where the destination stores alpha below 255, the output alpha becomes Da + w − Da·w and w is
 * divided by it; over a fully transparent destination this makes w exactly 1, giving the source
 * color. Pixels with a zero mask or zero source alpha are left alone, and an opaque destination
 * keeps alpha 255.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class WindowType : ControlInfo
	{
		public WindowType ()
		{
		}

		/// <summary>
		/// Source alpha is mask-scaled by the rounded-up (a·m + 255) &gt;&gt; 8 before weighting.
		/// That byte is zero exactly when the mask or the source alpha is zero, so the next check
		/// also covers a zero mask.
		/// </summary>
		internal override void DisposeResource(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstA;
			byte dstR;
			byte dstG;
			byte dstB;
			byte srcA;
			byte srcR;
			byte srcG;
			byte srcB;
			double srcWeight;
			double dstWeight;
			double outAlpha;
			for (int i = 0; i < count; i++)
			{
				srcA = (byte)((((source[sourceOffset + i] >> 24) & 0xff) * mask[maskOffset + i]) + 0xff >> 8);
				if (srcA == 0)
					continue;
				// Scaled alpha reaches 255 only when source alpha and mask are both 255. That case
				// takes the else path and copies the source int unchanged.
				if (srcA != 0xff)
				{
					srcR = (byte)((source[sourceOffset + i] >> 0x10) & 0xff);
					srcG = (byte)((source[sourceOffset + i] >> 8) & 0xff);
					srcB = (byte)(source[sourceOffset + i] & 0xff);
					dstA = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
					dstR = (byte)((destination[destinationOffset + i] >> 0x10) & 0xff);
					dstG = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
					dstB = (byte)(destination[destinationOffset + i] & 0xff);
					srcWeight = ((double)srcA) / 255;
					// Example: Da = 0 gives outAlpha = w, so w / outAlpha = 1 and the pixel takes
					// the source color. outAlpha cannot be 0 here because w is above 0.
					if (dstA != 0xff)
					{
						outAlpha = ((double)dstA) / 255;
						outAlpha = (outAlpha + srcWeight) - (outAlpha * srcWeight);
						// The cast truncates, so merged alpha rounds down.
						dstA = (byte)(outAlpha * 255);
						srcWeight /= outAlpha;
					}
					// Channels are truncated, not rounded: 100·0.5 + 201·0.5 = 150.5 stores 150.
					dstWeight = 1 - srcWeight;
					dstB = (byte)((dstB * dstWeight) + (srcB * srcWeight));
					dstG = (byte)((dstG * dstWeight) + (srcG * srcWeight));
					dstR = (byte)((dstR * dstWeight) + (srcR * srcWeight));
					destination[destinationOffset + i] = (dstA << 0x18) + (dstR << 0x10) + (dstG << 8) + dstB;
				}
				else
				{
					destination[destinationOffset + i] = source[sourceOffset + i];
				}
			}
		}

		/// <summary>
		/// Color form: RGB and alpha are unpacked once and only the mask varies per pixel. A full
		/// mask over an opaque color writes color itself.
		/// </summary>
		internal override void DisposeResource(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstA;
			byte dstR;
			byte dstG;
			byte dstB;
			byte srcA;
			byte srcR = (byte)((color >> 0x10) & 0xff);
			byte srcG = (byte)((color >> 8) & 0xff);
			byte srcB = (byte)(color & 0xff);
			byte colorA = (byte)((color >> 0x18) & 0xff);
			double srcWeight;
			double dstWeight;
			double outAlpha;
			for (int i = 0; i < count; i++)
			{
				srcA = (byte)((colorA * mask[maskOffset + i]) + 0xff >> 8);
				if (srcA == 0)
					continue;
				if (srcA != 0xff)
				{
					dstA = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
					dstR = (byte)((destination[destinationOffset + i] >> 0x10) & 0xff);
					dstG = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
					dstB = (byte)(destination[destinationOffset + i] & 0xff);
					srcWeight = ((double)srcA) / 255;
					if (dstA != 0xff)
					{
						outAlpha = ((double)dstA) / 255;
						outAlpha = (outAlpha + srcWeight) - (outAlpha * srcWeight);
						dstA = (byte)(outAlpha * 255);
						srcWeight /= outAlpha;
					}
					dstWeight = 1 - srcWeight;
					dstB = (byte)((dstB * dstWeight) + (srcB * srcWeight));
					dstG = (byte)((dstG * dstWeight) + (srcG * srcWeight));
					dstR = (byte)((dstR * dstWeight) + (srcR * srcWeight));
					destination[destinationOffset + i] = (dstA << 0x18) + (dstR << 0x10) + (dstG << 8) + dstB;
				}
				else
				{
					destination[destinationOffset + i] = color;
				}
			}
		}

		/// <summary>
		/// In the four-byte RGBA layout the weight mask·a/255/255 is exact rather than
		/// byte-rounded. There is no copy path, so an opaque, fully covered pixel goes through the
		/// weighted sum with w = 1, which yields the source channels.
		/// </summary>
		internal override void DisposeResource(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstA;
			byte dstR;
			byte dstG;
			byte dstB;
			byte srcA;
			byte srcR;
			byte srcG;
			byte srcB;
			double srcWeight;
			double dstWeight;
			double outAlpha;
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;
				srcA = source[sourceOffset + ((i * 4) + 3)];
				if (srcA == 0)
					continue;
				srcR = source[sourceOffset + (i * 4)];
				srcG = source[sourceOffset + ((i * 4) + 1)];
				srcB = source[sourceOffset + ((i * 4) + 2)];
				dstR = destination[destinationOffset + (i << 2)];
				dstG = destination[destinationOffset + ((i * 4) + 1)];
				dstB = destination[destinationOffset + ((i * 4) + 2)];
				dstA = destination[destinationOffset + ((i * 4) + 3)];
				srcWeight = (mask[maskOffset + i] * srcA) / 255d;
				srcWeight /= 255;
				if (dstA != 0xff)
				{
					outAlpha = ((double)dstA) / 255;
					outAlpha = (outAlpha + srcWeight) - (outAlpha * srcWeight);
					dstA = (byte)(outAlpha * 255);
					srcWeight /= outAlpha;
				}
				dstWeight = 1 - srcWeight;
				dstB = (byte)((dstB * dstWeight) + (srcB * srcWeight));
				dstG = (byte)((dstG * dstWeight) + (srcG * srcWeight));
				dstR = (byte)((dstR * dstWeight) + (srcR * srcWeight));
				destination[destinationOffset + (i << 2)] = dstR;
				destination[destinationOffset + ((i * 4) + 1)] = dstG;
				destination[destinationOffset + ((i * 4) + 2)] = dstB;
				destination[destinationOffset + ((i * 4) + 3)] = dstA;
			}
		}

		/// <summary>
		/// Color form for RGBA bytes. Unlike the span form it byte-rounds the masked alpha. When
		/// that alpha reaches 255 it writes the color's bytes straight out with alpha 255.
		/// </summary>
		internal override void DisposeResource(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstA;
			byte dstR;
			byte dstG;
			byte dstB;
			byte srcA;
			byte srcR = (byte)((color >> 0x10) & 0xff);
			byte srcG = (byte)((color >> 8) & 0xff);
			byte srcB = (byte)(color & 0xff);
			double srcWeight;
			double dstWeight;
			double outAlpha;
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;
				srcA = (byte)((color >> 0x18) & 0xff);
				if (srcA == 0)
					continue;
				srcA = (byte)((srcA * mask[maskOffset + i]) + 0xff >> 8);
				if (srcA == 0xff)
				{
					destination[destinationOffset + (i << 2)] = srcR;
					destination[destinationOffset + ((i * 4) + 1)] = srcG;
					destination[destinationOffset + ((i * 4) + 2)] = srcB;
					destination[destinationOffset + ((i * 4) + 3)] = srcA;
				}
				else
				{
					dstR = destination[destinationOffset + (i << 2)];
					dstG = destination[destinationOffset + ((i * 4) + 1)];
					dstB = destination[destinationOffset + ((i * 4) + 2)];
					dstA = destination[destinationOffset + ((i * 4) + 3)];
					srcWeight = ((double)srcA) / 255;
					if (dstA != 0xff)
					{
						outAlpha = ((double)dstA) / 255;
						outAlpha = (outAlpha + srcWeight) - (outAlpha * srcWeight);
						dstA = (byte)(outAlpha * 255);
						srcWeight /= outAlpha;
					}
					dstWeight = 1 - srcWeight;
					dstB = (byte)((dstB * dstWeight) + (srcB * srcWeight));
					dstG = (byte)((dstG * dstWeight) + (srcG * srcWeight));
					dstR = (byte)((dstR * dstWeight) + (srcR * srcWeight));
					destination[destinationOffset + (i << 2)] = dstR;
					destination[destinationOffset + ((i * 4) + 1)] = dstG;
					destination[destinationOffset + ((i * 4) + 2)] = dstB;
					destination[destinationOffset + ((i * 4) + 3)] = dstA;
				}
			}
		}

		/// <summary>
		/// The destination is one gray byte with no alpha, so only the weighted average is applied
		/// and no alpha is merged. The source is two-byte gray-plus-alpha.
		/// </summary>
		internal override void FreeControl(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstGray;
			byte srcA;
			byte srcGray;
			double srcWeight;
			double dstWeight;
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;
				srcA = source[sourceOffset + ((i * 2) + 1)];
				if (srcA == 0)
					continue;
				srcGray = source[sourceOffset + (i << 1)];
				dstGray = destination[destinationOffset + i];
				srcWeight = (mask[maskOffset + i] * srcA) / 255d;
				srcWeight /= 255;
				dstWeight = 1 - srcWeight;
				dstGray = (byte)((dstGray * dstWeight) + (srcGray * srcWeight));
				destination[destinationOffset + i] = dstGray;
			}
		}

		/// <summary>
		/// Gray comes from bits 0–7 and alpha from bits 8–15, both read once. An alpha of zero
		/// makes every pixel skip.
		/// </summary>
		internal override void FreeControl(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstGray;
			byte srcA = (byte)((color >> 8) & 0xff);
			byte srcGray = (byte)(color & 0xff);
			double srcWeight;
			double dstWeight;
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;
				if (srcA == 0)
					continue;
				dstGray = destination[destinationOffset + i];
				srcWeight = (mask[maskOffset + i] * srcA) / 255d;
				srcWeight /= 255;
				dstWeight = 1 - srcWeight;
				dstGray = (byte)((dstGray * dstWeight) + (srcGray * srcWeight));
				destination[destinationOffset + i] = dstGray;
			}
		}

		/// <summary>
		/// The destination is two-byte gray-plus-alpha. As in the RGBA form, alpha is merged and w
		/// rescaled whenever the stored alpha is below 255.
		/// </summary>
		internal override void ReduceDialog(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstA;
			byte dstGray;
			byte srcA;
			byte srcGray;
			double srcWeight;
			double dstWeight;
			double outAlpha;
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;
				srcA = source[sourceOffset + (i * 2) + 1];
				if (srcA == 0)
					continue;
				srcGray = source[sourceOffset + (i << 1)];
				dstGray = destination[destinationOffset + (i << 1)];
				dstA = destination[destinationOffset + ((i * 2) + 1)];
				srcWeight = (mask[maskOffset + i] * srcA) / 255d;
				srcWeight /= 255;
				if (dstA != 0xff)
				{
					outAlpha = ((double)dstA) / 255;
					outAlpha = (outAlpha + srcWeight) - (outAlpha * srcWeight);
					dstA = (byte)(outAlpha * 255);
					srcWeight /= outAlpha;
				}
				dstWeight = 1 - srcWeight;
				dstGray = (byte)((dstGray * dstWeight) + (srcGray * srcWeight));
				destination[destinationOffset + (i << 1)] = dstGray;
				destination[destinationOffset + ((i * 2) + 1)] = dstA;
			}
		}

		internal override void ReduceDialog(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstA;
			byte dstGray;
			byte srcA = (byte)((color >> 8) & 0xff);
			byte srcGray = (byte)(color & 0xff);
			double srcWeight;
			double dstWeight;
			double outAlpha;
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;
				if (srcA == 0)
					continue;
				dstGray = destination[destinationOffset + (i << 1)];
				dstA = destination[destinationOffset + ((i * 2) + 1)];
				srcWeight = (mask[maskOffset + i] * srcA) / 255d;
				srcWeight /= 255;
				if (dstA != 0xff)
				{
					outAlpha = ((double)dstA) / 255;
					outAlpha = (outAlpha + srcWeight) - (outAlpha * srcWeight);
					dstA = (byte)(outAlpha * 255);
					srcWeight /= outAlpha;
				}
				dstWeight = 1 - srcWeight;
				dstGray = (byte)((dstGray * dstWeight) + (srcGray * srcWeight));
				destination[destinationOffset + (i << 1)] = dstGray;
				destination[destinationOffset + ((i * 2) + 1)] = dstA;
			}
		}

		/// <summary>
		/// The three-byte RGB destination is treated as opaque: no alpha is read or written, so w
		/// is never rescaled. The source is four-byte RGBA.
		/// </summary>
		internal override void InsertBookmark(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstB;
			byte dstG;
			byte dstR;
			byte srcB;
			byte srcA;
			byte srcR;
			byte srcG;
			double srcWeight;
			double dstWeight;
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;
				srcA = source[sourceOffset + ((i * 4) + 3)];
				if (srcA == 0)
					continue;
				srcR = source[sourceOffset + (i * 4)];
				srcG = source[sourceOffset + ((i * 4) + 1)];
				srcB = source[sourceOffset + ((i * 4) + 2)];
				dstB = destination[destinationOffset + ((i * 3) + 2)];
				dstG = destination[destinationOffset + ((i * 3) + 1)];
				dstR = destination[destinationOffset + (i * 3)];
				srcWeight = (mask[maskOffset + i] * srcA) / 255d;
				srcWeight /= 255;
				dstWeight = 1 - srcWeight;
				dstB = (byte)((dstB * dstWeight) + (srcB * srcWeight));
				dstG = (byte)((dstG * dstWeight) + (srcG * srcWeight));
				dstR = (byte)((dstR * dstWeight) + (srcR * srcWeight));
				destination[destinationOffset + ((i * 3) + 2)] = dstB;
				destination[destinationOffset + ((i * 3) + 1)] = dstG;
				destination[destinationOffset + (i * 3)] = dstR;
			}
		}

		/// <summary>
		/// Color form for RGB. Here the mask enters only through the weight; the color's channels
		/// are not scaled, unlike the StoreEditor counterpart.
		/// </summary>
		internal override void InsertBookmark(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstB;
			byte dstG;
			byte dstR;
			byte srcA = (byte)((color >> 0x18) & 0xff);
			byte srcR = (byte)((color >> 0x10) & 0xff);
			byte srcG = (byte)((color >> 8) & 0xff);
			byte srcB = (byte)(color & 0xff);
			double srcWeight;
			double dstWeight;
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;
				if (srcA == 0)
					continue;
				dstR = destination[destinationOffset + (i * 3)];
				dstG = destination[destinationOffset + ((i * 3) + 1)];
				dstB = destination[destinationOffset + ((i * 3) + 2)];
				srcWeight = (mask[maskOffset + i] * srcA) / 255d;
				srcWeight /= 255;
				dstWeight = 1 - srcWeight;
				dstB = (byte)((dstB * dstWeight) + (srcB * srcWeight));
				dstG = (byte)((dstG * dstWeight) + (srcG * srcWeight));
				dstR = (byte)((dstR * dstWeight) + (srcR * srcWeight));
				destination[destinationOffset + (i * 3)] = dstR;
				destination[destinationOffset + ((i * 3) + 1)] = dstG;
				destination[destinationOffset + ((i * 3) + 2)] = dstB;
			}
		}
	}
}
