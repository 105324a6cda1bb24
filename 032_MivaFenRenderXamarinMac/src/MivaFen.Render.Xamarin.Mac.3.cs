/*
 * Blends a source row or a constant colour into a destination row in place at half the source
 * alpha, using straight-alpha source-over mixing in double precision. Each overload halves the
 * source alpha, skips pixels where the result is 0, and derives a source weight w from that alpha
 * and the mask. It then mixes each channel as dst * (1 - w) + src * w. Where the destination
 * carries alpha below 255, the union alpha is stored and w is divided by it, so colour is mixed
 * relative to the combined coverage. The pixel layouts are those of DirectoryTable: packed ARGB
 * ints, RGBA bytes, RGB bytes, gray-alpha pairs and single gray bytes.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// A second DeploymentScope implementation with no fields. It overrides the same four method
	/// names as DirectoryTable with this half-strength over blend.
	/// </summary>
	internal class DockingPaneInvoker : DeploymentScope
	{
		public DockingPaneInvoker()
		{
		}

		/// <summary>
		/// Unlike the byte overloads, this one doesn't test the mask first and folds it into alpha
		/// directly. A zero mask still yields (a * 0 + 255) &gt;&gt; 8 = 0, which the alpha check
		/// below skips.
		/// </summary>
		internal override void BatchBuildMenu(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstAlpha;
			byte dstRed;
			byte dstGreen;
			byte dstBlue;
			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;
			double srcWeight;
			double dstWeight;
			double resultAlpha;
			int i = 0;
			while (i < count)
			{
				// The alpha is scaled by the mask, then halved. Alpha 255 under mask 255 gives
				// (65025 + 255) >> 8 = 255, then 255 / 2 = 127, so the source weight never exceeds
				// 127 / 255.
				srcAlpha = (byte)((source[sourceOffset + i] >> 24 & 255) * mask[maskOffset + i] + 255 >> 8);
				srcAlpha = (byte)(srcAlpha / 2);
				if (srcAlpha != 0)
				{
					if (srcAlpha == 255)
					{
						destination[destinationOffset + i] = source[sourceOffset + i];
					}
					else
					{
						srcRed = (byte)(source[sourceOffset + i] >> 16 & 255);
						srcGreen = (byte)(source[sourceOffset + i] >> 8 & 255);
						srcBlue = (byte)(source[sourceOffset + i] & 255);
						dstAlpha = (byte)(destination[destinationOffset + i] >> 24 & 255);
						dstRed = (byte)(destination[destinationOffset + i] >> 16 & 255);
						dstGreen = (byte)(destination[destinationOffset + i] >> 8 & 255);
						dstBlue = (byte)(destination[destinationOffset + i] & 255);
						// Straight-alpha weight in 0..1; colours in this class are never
						// premultiplied.
						srcWeight = (double)srcAlpha / 255;
						// An opaque destination stays opaque and keeps the plain weight, so the
						// union step is skipped.
						if (dstAlpha != 255)
						{
							// Union alpha is da + w - da * w, and w is then divided by it. With a
							// fully transparent destination the union equals w, so the new weight
							// is w / w = 1 and the source colour replaces the destination colour.
							// Because w > 0 here, the union is never 0.
							resultAlpha = (double)dstAlpha / 255;
							resultAlpha = resultAlpha + srcWeight - resultAlpha * srcWeight;
							dstAlpha = (byte)(resultAlpha * 255);
							srcWeight = srcWeight / resultAlpha;
						}
						dstWeight = 1 - srcWeight;
						// The double-to-byte cast truncates. For example, mixing 0 and 255 at
						// weight 0.5 gives 127.5, which is stored as 127.
						dstBlue = (byte)(dstBlue * dstWeight + srcBlue * srcWeight);
						dstGreen = (byte)(dstGreen * dstWeight + srcGreen * srcWeight);
						dstRed = (byte)(dstRed * dstWeight + srcRed * srcWeight);
						destination[destinationOffset + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
					}
				}
				i++;
			}
		}

		/// <summary>
		/// Constant ARGB colour form. The colour's alpha is extracted once into colorAlpha and
		/// scaled by each pixel's mask inside the loop.
		/// </summary>
		internal override void BatchBuildMenu(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstAlpha;
			byte dstRed;
			byte dstGreen;
			byte dstBlue;
			byte colorAlpha = (byte)(color >> 24 & 255);
			byte srcAlpha;
			byte srcRed = (byte)(color >> 16 & 255);
			byte srcGreen = (byte)(color >> 8 & 255);
			byte srcBlue = (byte)(color & 255);
			double srcWeight;
			double dstWeight;
			double resultAlpha;
			int i = 0;
			while (i < count)
			{
				srcAlpha = (byte)(colorAlpha * mask[maskOffset + i] + 255 >> 8);
				srcAlpha = (byte)(srcAlpha / 2);
				if (srcAlpha != 0)
				{
					if (srcAlpha == 255)
					{
						destination[destinationOffset + i] = color;
					}
					else
					{
						dstAlpha = (byte)(destination[destinationOffset + i] >> 24 & 255);
						dstRed = (byte)(destination[destinationOffset + i] >> 16 & 255);
						dstGreen = (byte)(destination[destinationOffset + i] >> 8 & 255);
						dstBlue = (byte)(destination[destinationOffset + i] & 255);
						srcWeight = (double)srcAlpha / 255;
						if (dstAlpha != 255)
						{
							resultAlpha = (double)dstAlpha / 255;
							resultAlpha = resultAlpha + srcWeight - resultAlpha * srcWeight;
							dstAlpha = (byte)(resultAlpha * 255);
							srcWeight = srcWeight / resultAlpha;
						}
						dstWeight = 1 - srcWeight;
						dstBlue = (byte)(dstBlue * dstWeight + srcBlue * srcWeight);
						dstGreen = (byte)(dstGreen * dstWeight + srcGreen * srcWeight);
						dstRed = (byte)(dstRed * dstWeight + srcRed * srcWeight);
						destination[destinationOffset + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
					}
				}
				i++;
			}
		}

		/// <summary>
		/// RGBA bytes at stride 4. Here the mask is not folded into the integer alpha; it enters
		/// the weight in double precision as mask * halvedAlpha / 255 / 255.
		/// </summary>
		internal override void BatchBuildMenu(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstAlpha;
			byte dstRed;
			byte dstGreen;
			byte dstBlue;
			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;
			double srcWeight;
			double dstWeight;
			double resultAlpha;
			int i = 0;
			while (i < count)
			{
				if (mask[maskOffset + i] != 0)
				{
					srcAlpha = source[sourceOffset + 4 * i + 3];
					srcAlpha = (byte)(srcAlpha / 2);
					if (srcAlpha != 0)
					{
						srcRed = source[sourceOffset + 4 * i];
						srcGreen = source[sourceOffset + 4 * i + 1];
						srcBlue = source[sourceOffset + 4 * i + 2];
						dstRed = destination[destinationOffset + 4 * i];
						dstGreen = destination[destinationOffset + 4 * i + 1];
						dstBlue = destination[destinationOffset + 4 * i + 2];
						dstAlpha = destination[destinationOffset + 4 * i + 3];
						// Example: mask 255 with source alpha 200 (halved to 100) gives 255 * 100
						// / 255 / 255 ≈ 0.392, and mask 128 gives about 0.197.
						srcWeight = (double)(mask[maskOffset + i] * srcAlpha) / 255 / 255;
						if (dstAlpha != 255)
						{
							resultAlpha = (double)dstAlpha / 255;
							resultAlpha = resultAlpha + srcWeight - resultAlpha * srcWeight;
							dstAlpha = (byte)(resultAlpha * 255);
							srcWeight = srcWeight / resultAlpha;
						}
						dstWeight = 1 - srcWeight;
						dstBlue = (byte)(dstBlue * dstWeight + srcBlue * srcWeight);
						dstGreen = (byte)(dstGreen * dstWeight + srcGreen * srcWeight);
						dstRed = (byte)(dstRed * dstWeight + srcRed * srcWeight);
						destination[destinationOffset + 4 * i] = dstRed;
						destination[destinationOffset + 4 * i + 1] = dstGreen;
						destination[destinationOffset + 4 * i + 2] = dstBlue;
						destination[destinationOffset + 4 * i + 3] = dstAlpha;
					}
				}
				i++;
			}
		}

		/// <summary>
		/// Constant colour into RGBA bytes. Unlike the source-array form, the halved alpha is
		/// scaled by the mask with integer rounding before the weight is taken.
		/// </summary>
		internal override void BatchBuildMenu(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstAlpha;
			byte dstRed;
			byte dstGreen;
			byte dstBlue;
			byte srcAlpha;
			byte srcRed = (byte)(color >> 16 & 255);
			byte srcGreen = (byte)(color >> 8 & 255);
			byte srcBlue = (byte)(color & 255);
			double srcWeight;
			double dstWeight;
			double resultAlpha;
			int i = 0;
			while (i < count)
			{
				if (mask[maskOffset + i] != 0)
				{
					srcAlpha = (byte)(color >> 24 & 255);
					srcAlpha = (byte)(srcAlpha / 2);
					if (srcAlpha != 0)
					{
						// For example, colour alpha 255 halves to 127, and under mask 200 becomes
						// (25400 + 255) >> 8 = 100.
						srcAlpha = (byte)(mask[maskOffset + i] * srcAlpha + 255 >> 8);
						if (srcAlpha == 255)
						{
							destination[destinationOffset + 4 * i] = srcRed;
							destination[destinationOffset + 4 * i + 1] = srcGreen;
							destination[destinationOffset + 4 * i + 2] = srcBlue;
							destination[destinationOffset + 4 * i + 3] = srcAlpha;
						}
						else
						{
							dstRed = destination[destinationOffset + 4 * i];
							dstGreen = destination[destinationOffset + 4 * i + 1];
							dstBlue = destination[destinationOffset + 4 * i + 2];
							dstAlpha = destination[destinationOffset + 4 * i + 3];
							srcWeight = (double)srcAlpha / 255;
							if (dstAlpha != 255)
							{
								resultAlpha = (double)dstAlpha / 255;
								resultAlpha = resultAlpha + srcWeight - resultAlpha * srcWeight;
								dstAlpha = (byte)(resultAlpha * 255);
								srcWeight = srcWeight / resultAlpha;
							}
							dstWeight = 1 - srcWeight;
							dstBlue = (byte)(dstBlue * dstWeight + srcBlue * srcWeight);
							dstGreen = (byte)(dstGreen * dstWeight + srcGreen * srcWeight);
							dstRed = (byte)(dstRed * dstWeight + srcRed * srcWeight);
							destination[destinationOffset + 4 * i] = dstRed;
							destination[destinationOffset + 4 * i + 1] = dstGreen;
							destination[destinationOffset + 4 * i + 2] = dstBlue;
							destination[destinationOffset + 4 * i + 3] = dstAlpha;
						}
					}
				}
				i++;
			}
		}

		/// <summary>
		/// Gray-alpha source pairs into single gray destination bytes. The destination has no
		/// alpha, so it is mixed as if opaque and no union step is needed.
		/// </summary>
		internal override void ReplaceView(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstGray;
			byte srcAlpha;
			byte srcGray;
			double srcWeight;
			double dstWeight;
			int i = 0;
			while (i < count)
			{
				if (mask[maskOffset + i] != 0)
				{
					srcAlpha = source[sourceOffset + 2 * i + 1];
					srcAlpha = (byte)(srcAlpha / 2);
					if (srcAlpha != 0)
					{
						srcGray = source[sourceOffset + 2 * i];
						dstGray = destination[destinationOffset + i];
						srcWeight = (double)(mask[maskOffset + i] * srcAlpha) / 255 / 255;
						dstWeight = 1 - srcWeight;
						dstGray = (byte)(dstGray * dstWeight + srcGray * srcWeight);
						destination[destinationOffset + i] = dstGray;
					}
				}
				i++;
			}
		}

		/// <summary>
		/// Constant gray colour with gray in bits 0-7 and alpha in bits 8-15. The alpha is the same
		/// for every pixel, so it is halved once before the loop.
		/// </summary>
		internal override void ReplaceView(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstGray;
			byte srcAlpha = (byte)(color >> 8 & 255);
			byte srcGray = (byte)(color & 255);
			double srcWeight;
			double dstWeight;
			int i = 0;
			srcAlpha = (byte)(srcAlpha / 2);
			while (i < count)
			{
				if (mask[maskOffset + i] != 0)
				{
					if (srcAlpha != 0)
					{
						dstGray = destination[destinationOffset + i];
						srcWeight = (double)(mask[maskOffset + i] * srcAlpha) / 255 / 255;
						dstWeight = 1 - srcWeight;
						dstGray = (byte)(dstGray * dstWeight + srcGray * srcWeight);
						destination[destinationOffset + i] = dstGray;
					}
				}
				i++;
			}
		}

		/// <summary>
		/// Gray-alpha pairs on both sides. The destination alpha is read per pixel and replaced by
		/// the union alpha when it was below 255.
		/// </summary>
		internal override void SplitAddin(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstAlpha;
			byte dstGray;
			byte srcAlpha;
			byte srcGray;
			double srcWeight;
			double dstWeight;
			double resultAlpha;
			int i = 0;
			while (i < count)
			{
				if (mask[maskOffset + i] != 0)
				{
					srcAlpha = source[sourceOffset + 2 * i + 1];
					srcAlpha = (byte)(srcAlpha / 2);
					if (srcAlpha != 0)
					{
						srcGray = source[sourceOffset + 2 * i];
						dstGray = destination[destinationOffset + 2 * i];
						dstAlpha = destination[destinationOffset + 2 * i + 1];
						srcWeight = (double)(mask[maskOffset + i] * srcAlpha) / 255 / 255;
						if (dstAlpha != 255)
						{
							resultAlpha = (double)dstAlpha / 255;
							resultAlpha = resultAlpha + srcWeight - resultAlpha * srcWeight;
							dstAlpha = (byte)(resultAlpha * 255);
							srcWeight = srcWeight / resultAlpha;
						}
						dstWeight = 1 - srcWeight;
						dstGray = (byte)(dstGray * dstWeight + srcGray * srcWeight);
						destination[destinationOffset + 2 * i] = dstGray;
						destination[destinationOffset + 2 * i + 1] = dstAlpha;
					}
				}
				i++;
			}
		}

		/// <summary>
		/// Constant gray-alpha colour into gray-alpha pairs, with alpha halved once before the loop
		/// as in the constant gray overload.
		/// </summary>
		internal override void SplitAddin(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstAlpha;
			byte dstGray;
			byte srcAlpha = (byte)(color >> 8 & 255);
			byte srcGray = (byte)(color & 255);
			double srcWeight;
			double dstWeight;
			double resultAlpha;
			int i = 0;
			srcAlpha = (byte)(srcAlpha / 2);
			while (i < count)
			{
				if (mask[maskOffset + i] != 0)
				{
					if (srcAlpha != 0)
					{
						dstGray = destination[destinationOffset + 2 * i];
						dstAlpha = destination[destinationOffset + 2 * i + 1];
						srcWeight = (double)(mask[maskOffset + i] * srcAlpha) / 255 / 255;
						if (dstAlpha != 255)
						{
							resultAlpha = (double)dstAlpha / 255;
							resultAlpha = resultAlpha + srcWeight - resultAlpha * srcWeight;
							dstAlpha = (byte)(resultAlpha * 255);
							srcWeight = srcWeight / resultAlpha;
						}
						dstWeight = 1 - srcWeight;
						dstGray = (byte)(dstGray * dstWeight + srcGray * srcWeight);
						destination[destinationOffset + 2 * i] = dstGray;
						destination[destinationOffset + 2 * i + 1] = dstAlpha;
					}
				}
				i++;
			}
		}

		/// <summary>
		/// RGBA source at stride 4 into a three-byte RGB destination at stride 3. With no
		/// destination alpha the pixel is treated as opaque, so colour is a plain weighted mix.
		/// </summary>
		internal override void DisposeAssistant(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstRed;
			byte dstGreen;
			byte dstBlue;
			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;
			double srcWeight;
			double dstWeight;
			int i = 0;
			while (i < count)
			{
				if (mask[maskOffset + i] != 0)
				{
					srcAlpha = source[sourceOffset + 4 * i + 3];
					srcAlpha = (byte)(srcAlpha / 2);
					if (srcAlpha != 0)
					{
						srcRed = source[sourceOffset + 4 * i];
						srcGreen = source[sourceOffset + 4 * i + 1];
						srcBlue = source[sourceOffset + 4 * i + 2];
						dstRed = destination[destinationOffset + 3 * i];
						dstGreen = destination[destinationOffset + 3 * i + 1];
						dstBlue = destination[destinationOffset + 3 * i + 2];
						srcWeight = (double)(mask[maskOffset + i] * srcAlpha) / 255 / 255;
						dstWeight = 1 - srcWeight;
						dstBlue = (byte)(dstBlue * dstWeight + srcBlue * srcWeight);
						dstGreen = (byte)(dstGreen * dstWeight + srcGreen * srcWeight);
						dstRed = (byte)(dstRed * dstWeight + srcRed * srcWeight);
						destination[destinationOffset + 3 * i] = dstRed;
						destination[destinationOffset + 3 * i + 1] = dstGreen;
						destination[destinationOffset + 3 * i + 2] = dstBlue;
					}
				}
				i++;
			}
		}

		/// <summary>
		/// Constant ARGB colour into RGB bytes. Alpha is halved once before the loop and then
		/// combined with each pixel's mask in the weight.
		/// </summary>
		internal override void DisposeAssistant(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstRed;
			byte dstGreen;
			byte dstBlue;
			byte srcAlpha = (byte)(color >> 24 & 255);
			byte srcRed = (byte)(color >> 16 & 255);
			byte srcGreen = (byte)(color >> 8 & 255);
			byte srcBlue = (byte)(color & 255);
			double srcWeight;
			double dstWeight;
			int i = 0;
			srcAlpha = (byte)(srcAlpha / 2);
			while (i < count)
			{
				if (mask[maskOffset + i] != 0)
				{
					if (srcAlpha != 0)
					{
						dstRed = destination[destinationOffset + 3 * i];
						dstGreen = destination[destinationOffset + 3 * i + 1];
						dstBlue = destination[destinationOffset + 3 * i + 2];
						srcWeight = (double)(mask[maskOffset + i] * srcAlpha) / 255 / 255;
						dstWeight = 1 - srcWeight;
						dstBlue = (byte)(dstBlue * dstWeight + srcBlue * srcWeight);
						dstGreen = (byte)(dstGreen * dstWeight + srcGreen * srcWeight);
						dstRed = (byte)(dstRed * dstWeight + srcRed * srcWeight);
						destination[destinationOffset + 3 * i] = dstRed;
						destination[destinationOffset + 3 * i + 1] = dstGreen;
						destination[destinationOffset + 3 * i + 2] = dstBlue;
					}
				}
				i++;
			}
		}
	}
}
