/*
 * Blends source pixels into destination buffers, weighting each pixel by an 8-bit coverage mask
 * and by the source alpha, which every overload halves before use. The overloads differ by pixel
 * layout: packed 32-bit ints with alpha in the top byte, 4-byte and 2-byte pixels whose last byte
 * is alpha, and 3-byte or 1-byte pixels with no alpha. Each layout has two forms: one reads a
 * source buffer pixel by pixel, and the other paints a single packed colour. Every method walks
 * nextTimer pixels from the given offsets and writes results back in place, skipping pixels whose
 * mask or halved alpha is zero.
 */
using MivaFen.Render.Uwp;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Implements the blend overrides of BookmarkDesigner and holds no fields, so one instance can
	/// serve any set of buffers.
	/// </summary>
	internal class VectorTree : BookmarkDesigner
	{
		public VectorTree()
		{
		}

		/// <summary>
		/// Source and destination are packed ints (alpha in bits 24-31, then three colour bytes),
		/// and the mask gives one coverage byte per pixel. Each array is read from its offset for
		/// nextTimer entries, so it must hold at least offset plus nextTimer elements.
		/// </summary>
		internal override void ChangePage(int[] captionPosition, int syncObject, int nextTimer, int[] wrapperCache, int filterCache, byte[] uriList, int activeQuery)
		{
			int num = 0;
			while (num < nextTimer)
			{
				// Multiplies source alpha by coverage and rounds back into 0..255 by adding 255
				// and shifting right by 8. For example, alpha 200 with mask 255 gives 51255>>8 =
				// 200, which the halving below turns into 100.
				byte b = (byte)((((wrapperCache[filterCache + num] >> 24) & 0xFF) * uriList[activeQuery + num] + 255) >> 8);
				b /= 2;
				if (b != 0)
				{
					if (b == 255)
					{
						captionPosition[syncObject + num] = wrapperCache[filterCache + num];
					}
					else
					{
						byte b2 = (byte)((wrapperCache[filterCache + num] >> 16) & 0xFF);
						byte b3 = (byte)((wrapperCache[filterCache + num] >> 8) & 0xFF);
						byte b4 = (byte)(wrapperCache[filterCache + num] & 0xFF);
						byte b5 = (byte)((captionPosition[syncObject + num] >> 24) & 0xFF);
						byte b6 = (byte)((captionPosition[syncObject + num] >> 16) & 0xFF);
						byte b7 = (byte)((captionPosition[syncObject + num] >> 8) & 0xFF);
						byte b8 = (byte)(captionPosition[syncObject + num] & 0xFF);
						double num2 = (double)(int)b / 255.0;
						// When the destination is not opaque, the result alpha becomes a_d + a_s -
						// a_d*a_s, and the source weight is divided by it so the colour mix
						// reflects the source's share of the new coverage. With destination alpha
						// 0 the weight becomes 1 and the source colour is taken outright. An
						// opaque destination keeps alpha 255 and uses the plain weight.
						if (b5 != 255)
						{
							double num3 = (double)(int)b5 / 255.0;
							num3 = num3 + num2 - num3 * num2;
							b5 = (byte)(num3 * 255.0);
							num2 /= num3;
						}
						double num4 = 1.0 - num2;
						// Each colour channel is a linear mix whose weights sum to 1, so the
						// truncating byte cast stays within 0..255. For example, destination 0,
						// source 200 and weight 100/255 give 78.43, which is stored as 78.
						b8 = (byte)((double)(int)b8 * num4 + (double)(int)b4 * num2);
						b7 = (byte)((double)(int)b7 * num4 + (double)(int)b3 * num2);
						b6 = (byte)((double)(int)b6 * num4 + (double)(int)b2 * num2);
						// Repacks the four bytes. The parts do not overlap, so the sum equals a
						// bitwise OR, and an alpha above 127 yields a negative int.
						captionPosition[syncObject + num] = (int)((b5 << 24) + (b6 << 16) + (b7 << 8) + b8);
					}
				}
				num++;
			}
		}

		/// <summary>
		/// Paints one packed ARGB colour through the mask. The colour is unpacked once before the
		/// loop, and only the per-pixel coverage changes.
		/// </summary>
		internal override void ChangePage(int[] captionPosition, int syncObject, int nextTimer, int wrapperCache, byte[] filterCache, int uriList)
		{
			byte b = (byte)((wrapperCache >> 24) & 0xFF);
			byte b2 = (byte)((wrapperCache >> 16) & 0xFF);
			byte b3 = (byte)((wrapperCache >> 8) & 0xFF);
			byte b4 = (byte)(wrapperCache & 0xFF);
			int num = 0;
			while (num < nextTimer)
			{
				// Uses the same rounding as the buffer version, but from the constant colour
				// alpha. Addition binds tighter than the shift, so this is (alpha*mask+255)>>8.
				byte b5 = (byte)(b * filterCache[uriList + num] + 255 >> 8);
				b5 /= 2;
				if (b5 != 0)
				{
					if (b5 == 255)
					{
						captionPosition[syncObject + num] = wrapperCache;
					}
					else
					{
						byte b6 = (byte)((captionPosition[syncObject + num] >> 24) & 0xFF);
						byte b7 = (byte)((captionPosition[syncObject + num] >> 16) & 0xFF);
						byte b8 = (byte)((captionPosition[syncObject + num] >> 8) & 0xFF);
						byte b9 = (byte)(captionPosition[syncObject + num] & 0xFF);
						double num2 = (double)(int)b5 / 255.0;
						if (b6 != 255)
						{
							double num3 = (double)(int)b6 / 255.0;
							num3 = num3 + num2 - num3 * num2;
							b6 = (byte)(num3 * 255.0);
							num2 /= num3;
						}
						double num4 = 1.0 - num2;
						b9 = (byte)((double)(int)b9 * num4 + (double)(int)b4 * num2);
						b8 = (byte)((double)(int)b8 * num4 + (double)(int)b3 * num2);
						b7 = (byte)((double)(int)b7 * num4 + (double)(int)b2 * num2);
						captionPosition[syncObject + num] = (int)((b6 << 24) + (b7 << 16) + (b8 << 8) + b9);
					}
				}
				num++;
			}
		}

		/// <summary>
		/// Destination and source both use 4 bytes per pixel with alpha in the fourth byte, so
		/// pixel num starts at offset + 4*num. The mask stays at one byte per pixel.
		/// </summary>
		internal override void ChangePage(byte[] captionPosition, int syncObject, int nextTimer, byte[] wrapperCache, int filterCache, byte[] uriList, int activeQuery)
		{
			int num = 0;
			while (num < nextTimer)
			{
				// A zero mask byte skips the pixel before any source byte is read.
				if (uriList[activeQuery + num] != 0)
				{
					byte b = wrapperCache[filterCache + 4 * num + 3];
					b /= 2;
					if (b != 0)
					{
						byte b2 = wrapperCache[filterCache + 4 * num];
						byte b3 = wrapperCache[filterCache + 4 * num + 1];
						byte b4 = wrapperCache[filterCache + 4 * num + 2];
						byte b5 = captionPosition[syncObject + 4 * num];
						byte b6 = captionPosition[syncObject + 4 * num + 1];
						byte b7 = captionPosition[syncObject + 4 * num + 2];
						byte b8 = captionPosition[syncObject + 4 * num + 3];
						// The weight is mask times halved alpha, scaled to 0..1 in floating point
						// with no byte rounding. For example, mask 255 and halved alpha 100 give
						// 0.392.
						double num2 = (double)(uriList[activeQuery + num] * b) / 255.0 / 255.0;
						if (b8 != 255)
						{
							double num3 = (double)(int)b8 / 255.0;
							num3 = num3 + num2 - num3 * num2;
							b8 = (byte)(num3 * 255.0);
							num2 /= num3;
						}
						double num4 = 1.0 - num2;
						b7 = (byte)((double)(int)b7 * num4 + (double)(int)b4 * num2);
						b6 = (byte)((double)(int)b6 * num4 + (double)(int)b3 * num2);
						b5 = (byte)((double)(int)b5 * num4 + (double)(int)b2 * num2);
						captionPosition[syncObject + 4 * num] = b5;
						captionPosition[syncObject + 4 * num + 1] = b6;
						captionPosition[syncObject + 4 * num + 2] = b7;
						captionPosition[syncObject + 4 * num + 3] = b8;
					}
				}
				num++;
			}
		}

		/// <summary>
		/// Single-colour form for 4-byte pixels. Bits 16-23 go to byte 0, bits 8-15 to byte 1, bits
		/// 0-7 to byte 2, and the blended alpha to byte 3.
		/// </summary>
		internal override void ChangePage(byte[] captionPosition, int syncObject, int nextTimer, int wrapperCache, byte[] filterCache, int uriList)
		{
			byte b = (byte)((wrapperCache >> 16) & 0xFF);
			byte b2 = (byte)((wrapperCache >> 8) & 0xFF);
			byte b3 = (byte)(wrapperCache & 0xFF);
			int num = 0;
			while (num < nextTimer)
			{
				if (filterCache[uriList + num] != 0)
				{
					byte b4 = (byte)((wrapperCache >> 24) & 0xFF);
					b4 /= 2;
					if (b4 != 0)
					{
						// Here the alpha is halved before the mask is applied, the reverse of the
						// int versions, and the weight is rounded to a byte before conversion to
						// 0..1. For example, halved alpha 127 with mask 255 gives (32385+255)>>8 =
						// 127.
						b4 = (byte)(b4 * filterCache[uriList + num] + 255 >> 8);
						if (b4 == 255)
						{
							captionPosition[syncObject + 4 * num] = b;
							captionPosition[syncObject + 4 * num + 1] = b2;
							captionPosition[syncObject + 4 * num + 2] = b3;
							captionPosition[syncObject + 4 * num + 3] = b4;
						}
						else
						{
							byte b5 = captionPosition[syncObject + 4 * num];
							byte b6 = captionPosition[syncObject + 4 * num + 1];
							byte b7 = captionPosition[syncObject + 4 * num + 2];
							byte b8 = captionPosition[syncObject + 4 * num + 3];
							double num2 = (double)(int)b4 / 255.0;
							if (b8 != 255)
							{
								double num3 = (double)(int)b8 / 255.0;
								num3 = num3 + num2 - num3 * num2;
								b8 = (byte)(num3 * 255.0);
								num2 /= num3;
							}
							double num4 = 1.0 - num2;
							b7 = (byte)((double)(int)b7 * num4 + (double)(int)b3 * num2);
							b6 = (byte)((double)(int)b6 * num4 + (double)(int)b2 * num2);
							b5 = (byte)((double)(int)b5 * num4 + (double)(int)b * num2);
							captionPosition[syncObject + 4 * num] = b5;
							captionPosition[syncObject + 4 * num + 1] = b6;
							captionPosition[syncObject + 4 * num + 2] = b7;
							captionPosition[syncObject + 4 * num + 3] = b8;
						}
					}
				}
				num++;
			}
		}

		/// <summary>
		/// Destination is one byte per pixel with no alpha, while the source uses 2 bytes per pixel
		/// (value, then alpha). The value is mixed by weight alone, with no alpha-union step, since
		/// there is no destination alpha to update.
		/// </summary>
		internal override void ChangePartition(byte[] captionPosition, int syncObject, int nextTimer, byte[] wrapperCache, int filterCache, byte[] uriList, int activeQuery)
		{
			int num = 0;
			while (num < nextTimer)
			{
				if (uriList[activeQuery + num] != 0)
				{
					byte b = wrapperCache[filterCache + 2 * num + 1];
					b /= 2;
					if (b != 0)
					{
						byte b2 = wrapperCache[filterCache + 2 * num];
						byte b3 = captionPosition[syncObject + num];
						double num2 = (double)(uriList[activeQuery + num] * b) / 255.0 / 255.0;
						double num3 = 1.0 - num2;
						b3 = (byte)((double)(int)b3 * num3 + (double)(int)b2 * num2);
						captionPosition[syncObject + num] = b3;
					}
				}
				num++;
			}
		}

		/// <summary>
		/// Single-value form: the value is the low byte of the int, and alpha is bits 8-15, halved
		/// once before the loop.
		/// </summary>
		internal override void ChangePartition(byte[] captionPosition, int syncObject, int nextTimer, int wrapperCache, byte[] filterCache, int uriList)
		{
			byte b = (byte)((wrapperCache >> 8) & 0xFF);
			byte b2 = (byte)(wrapperCache & 0xFF);
			b /= 2;
			int num = 0;
			while (num < nextTimer)
			{
				if (filterCache[uriList + num] != 0)
				{
					if (b != 0)
					{
						byte b3 = captionPosition[syncObject + num];
						double num2 = (double)(int)filterCache[uriList + num] * (double)(int)b / 255.0 / 255.0;
						double num3 = 1.0 - num2;
						b3 = (byte)((double)(int)b3 * num3 + (double)(int)b2 * num2);
						captionPosition[syncObject + num] = b3;
					}
				}
				num++;
			}
		}

		/// <summary>
		/// Destination and source both use 2 bytes per pixel (value, then alpha). The value mixes
		/// as in the grey versions, and a destination alpha below 255 accumulates as a_d + a_s -
		/// a_d*a_s, which also rescales the weight.
		/// </summary>
		internal override void BuildStub(byte[] captionPosition, int syncObject, int nextTimer, byte[] wrapperCache, int filterCache, byte[] uriList, int activeQuery)
		{
			int num = 0;
			while (num < nextTimer)
			{
				if (uriList[activeQuery + num] != 0)
				{
					byte b = wrapperCache[filterCache + 2 * num + 1];
					b /= 2;
					if (b != 0)
					{
						byte b2 = wrapperCache[filterCache + 2 * num];
						byte b3 = captionPosition[syncObject + 2 * num];
						byte b4 = captionPosition[syncObject + 2 * num + 1];
						double num2 = (double)(uriList[activeQuery + num] * b) / 255.0 / 255.0;
						if (b4 != 255)
						{
							double num3 = (double)(int)b4 / 255.0;
							num3 = num3 + num2 - num3 * num2;
							b4 = (byte)(num3 * 255.0);
							num2 /= num3;
						}
						double num4 = 1.0 - num2;
						b3 = (byte)((double)(int)b3 * num4 + (double)(int)b2 * num2);
						captionPosition[syncObject + 2 * num] = b3;
						captionPosition[syncObject + 2 * num + 1] = b4;
					}
				}
				num++;
			}
		}

		/// <summary>
		/// Single-colour form of the 2-byte blend. Bits 8-15 give the alpha, halved once before the
		/// loop, and the low byte gives the value.
		/// </summary>
		internal override void BuildStub(byte[] captionPosition, int syncObject, int nextTimer, int wrapperCache, byte[] filterCache, int uriList)
		{
			byte b = (byte)((wrapperCache >> 8) & 0xFF);
			byte b2 = (byte)(wrapperCache & 0xFF);
			b /= 2;
			int num = 0;
			while (num < nextTimer)
			{
				if (filterCache[uriList + num] != 0)
				{
					if (b != 0)
					{
						byte b3 = captionPosition[syncObject + 2 * num];
						byte b4 = captionPosition[syncObject + 2 * num + 1];
						double num2 = (double)(int)filterCache[uriList + num] * (double)(int)b / 255.0 / 255.0;
						if (b4 != 255)
						{
							double num3 = (double)(int)b4 / 255.0;
							num3 = num3 + num2 - num3 * num2;
							b4 = (byte)(num3 * 255.0);
							num2 /= num3;
						}
						double num4 = 1.0 - num2;
						b3 = (byte)((double)(int)b3 * num4 + (double)(int)b2 * num2);
						captionPosition[syncObject + 2 * num] = b3;
						captionPosition[syncObject + 2 * num + 1] = b4;
					}
				}
				num++;
			}
		}

		/// <summary>
		/// Destination uses 3 bytes per pixel with no alpha, while the source keeps 4-byte pixels,
		/// so the two buffers advance by different strides (3*num and 4*num). Colour bytes map by
		/// position, and the destination is mixed as if opaque.
		/// </summary>
		internal override void CleanActivator(byte[] captionPosition, int syncObject, int nextTimer, byte[] wrapperCache, int filterCache, byte[] uriList, int activeQuery)
		{
			int num = 0;
			while (num < nextTimer)
			{
				if (uriList[activeQuery + num] != 0)
				{
					byte b = wrapperCache[filterCache + 4 * num + 3];
					b /= 2;
					if (b != 0)
					{
						byte b2 = wrapperCache[filterCache + 4 * num];
						byte b3 = wrapperCache[filterCache + 4 * num + 1];
						byte b4 = wrapperCache[filterCache + 4 * num + 2];
						byte b5 = captionPosition[syncObject + 3 * num];
						byte b6 = captionPosition[syncObject + 3 * num + 1];
						byte b7 = captionPosition[syncObject + 3 * num + 2];
						double num2 = (double)(uriList[activeQuery + num] * b) / 255.0 / 255.0;
						double num3 = 1.0 - num2;
						b7 = (byte)((double)(int)b7 * num3 + (double)(int)b4 * num2);
						b6 = (byte)((double)(int)b6 * num3 + (double)(int)b3 * num2);
						b5 = (byte)((double)(int)b5 * num3 + (double)(int)b2 * num2);
						captionPosition[syncObject + 3 * num] = b5;
						captionPosition[syncObject + 3 * num + 1] = b6;
						captionPosition[syncObject + 3 * num + 2] = b7;
					}
				}
				num++;
			}
		}

		/// <summary>
		/// Single-colour form for 3-byte pixels. The top byte is alpha, halved once before the
		/// loop, and bits 16-23, 8-15 and 0-7 go to bytes 0, 1 and 2.
		/// </summary>
		internal override void CleanActivator(byte[] captionPosition, int syncObject, int nextTimer, int wrapperCache, byte[] filterCache, int uriList)
		{
			byte b = (byte)((wrapperCache >> 24) & 0xFF);
			byte b2 = (byte)((wrapperCache >> 16) & 0xFF);
			byte b3 = (byte)((wrapperCache >> 8) & 0xFF);
			byte b4 = (byte)(wrapperCache & 0xFF);
			b /= 2;
			int num = 0;
			while (num < nextTimer)
			{
				if (filterCache[uriList + num] != 0)
				{
					if (b != 0)
					{
						byte b5 = captionPosition[syncObject + 3 * num];
						byte b6 = captionPosition[syncObject + 3 * num + 1];
						byte b7 = captionPosition[syncObject + 3 * num + 2];
						double num2 = (double)(int)filterCache[uriList + num] * (double)(int)b / 255.0 / 255.0;
						double num3 = 1.0 - num2;
						b7 = (byte)((double)(int)b7 * num3 + (double)(int)b4 * num2);
						b6 = (byte)((double)(int)b6 * num3 + (double)(int)b3 * num2);
						b5 = (byte)((double)(int)b5 * num3 + (double)(int)b2 * num2);
						captionPosition[syncObject + 3 * num] = b5;
						captionPosition[syncObject + 3 * num + 1] = b6;
						captionPosition[syncObject + 3 * num + 2] = b7;
					}
				}
				num++;
			}
		}
	}
}
