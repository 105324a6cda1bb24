/*
 * Composites source pixels onto destination pixels in place under a per-pixel mask. Color uses the
 * premultiplied difference formula and alpha uses a union formula. The four RemovePane overloads
 * each pair a destination row, either packed ARGB ints or 4-byte R,G,B,A groups, with a source row
 * in the same layout or with one packed ARGB color. Each overload walks count pixels from the
 * given offsets and writes only pixels whose mask byte and mask-scaled alpha are both non-zero.
 * The class keeps no state.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class AspectDesigner : DirectoryAttribute
	{
		public AspectDesigner()
		{
		}

		/// <summary>
		/// Source and destination are packed ARGB ints with alpha in bits 24-31, one int per pixel.
		/// Pixel i reads src[srcOffset+i], dst[dstOffset+i] and maskData[maskOffset+i], so all
		/// three arrays must hold count entries past their offsets.
		/// </summary>
		internal override void RemovePane (int[] dst, int dstOffset, int count, int[] src, int srcOffset, byte[] maskData, int maskOffset)
		{
			for (var i = 0; i < count; i++)
			{
				// A zero mask byte leaves the destination pixel untouched, with no reads from src
				// or dst.
				if (maskData[maskOffset + i] != 0)
				{
					var a = (byte)((src[srcOffset + i] >> 24) & 0xff);
					var r = (byte)((src[srcOffset + i] >> 16) & 0xff);
					var g = (byte)((src[srcOffset + i] >> 8) & 0xff);
					var b = (byte)((src[srcOffset + i]) & 0xff);

					// Mask 255 skips scaling, so full coverage keeps the source exact. Otherwise
					// all four channels are scaled by (c*m+255)>>8, which keeps color
					// premultiplied. For example, r=200 and m=128 gives (25600+255)>>8 = 100.
					if (maskData[maskOffset + i] < 0xff)
					{
						r=(byte)((((r * maskData[maskOffset + i]) + 0xff) >> 8));
						g=(byte)((((g * maskData[maskOffset + i]) + 0xff) >> 8));
						b=(byte)((((b * maskData[maskOffset + i]) + 0xff) >> 8));
						a=(byte)((((a * maskData[maskOffset + i]) + 0xff) >> 8));
					}

					// A source whose alpha scaled to zero would change nothing, so the destination
					// is not read or written.
					if (a != 0)
					{
						var dsta = (byte)((dst[dstOffset + i] >> 24) & 0xff);
						var dstr = (byte)((dst[dstOffset + i] >> 16) & 0xff);
						var dstg = (byte)((dst[dstOffset + i] >> 8) & 0xff);
						var dstb = (byte)((dst[dstOffset + i]) & 0xff);

						// This is Sc+Dc-2·min(Sc·Da, Dc·Sa)/255. With both pixels opaque, r=200
						// and dstr=50 give 250-((2·12750+255)>>8) = 250-100 = 150, which is
						// |200-50|.
						dstr = (byte)(r + dstr - ((2 * Math.Min(r * dsta, dstr * a) + 0xff) >> 8));
						dstg = (byte)(g + dstg - ((2 * Math.Min(g * dsta, dstg * a) + 0xff) >> 8));
						dstb = (byte)(b + dstb - ((2 * Math.Min(b * dsta, dstb * a) + 0xff) >> 8));
						// Alpha becomes a+dsta-a·dsta/255. For example, a=128 and dsta=128 give
						// 256-((16384+255)>>8) = 256-64 = 192.
						dsta = (byte)(a + dsta - ((a * dsta + 0xff) >> 8));

						// Repacks the channels in the same ARGB bit order they were unpacked from.
						dst[dstOffset + i] = (dsta << 24) + (dstr << 16) + (dstg << 8) + (dstb);
					}
				}
			}
		}

		/// <summary>
		/// One packed ARGB color is blended into every pixel of the row, with only the mask varying
		/// per pixel.
		/// </summary>
		internal override void RemovePane (int[] dst, int dstOffset, int count, int src, byte[] maskData, int maskOffset)
		{
			for (var i = 0; i < count; i++)
			{
				if (maskData[maskOffset + i] != 0)
				{
					var a = (byte)((src >> 24) & 0xff);
					var r = (byte)((src >> 16) & 0xff);
					var g = (byte)((src >> 8) & 0xff);
					var b = (byte)((src) & 0xff);

					if (maskData[maskOffset + i] < 0xff)
					{
						r=(byte)((((r * maskData[maskOffset + i]) + 0xff) >> 8));
						g=(byte)((((g * maskData[maskOffset + i]) + 0xff) >> 8));
						b=(byte)((((b * maskData[maskOffset + i]) + 0xff) >> 8));
						a=(byte)((((a * maskData[maskOffset + i]) + 0xff) >> 8));
					}

					if (a != 0)
					{
						var dsta = (byte)((dst[dstOffset + i] >> 24) & 0xff);
						var dstr = (byte)((dst[dstOffset + i] >> 16) & 0xff);
						var dstg = (byte)((dst[dstOffset + i] >> 8) & 0xff);
						var dstb = (byte)((dst[dstOffset + i]) & 0xff);

						dstr = (byte)(r + dstr - ((2 * Math.Min(r * dsta, dstr * a) + 0xff) >> 8));
						dstg = (byte)(g + dstg - ((2 * Math.Min(g * dsta, dstg * a) + 0xff) >> 8));
						dstb = (byte)(b + dstb - ((2 * Math.Min(b * dsta, dstb * a) + 0xff) >> 8));
						dsta = (byte)(a + dsta - ((a * dsta + 0xff) >> 8));

						dst[dstOffset + i] = (dsta << 24) + (dstr << 16) + (dstg << 8) + (dstb);
					}
				}
			}
		}

		/// <summary>
		/// Pixels here are 4 bytes in R,G,B,A order, so pixel i starts at offset 4*i in src and
		/// dst. The mask still advances one byte per pixel.
		/// </summary>
		internal override void RemovePane (byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] maskData, int maskOffset)
		{
			
			for (var i = 0; i < count; i++)
			{
				if (maskData[maskOffset + i] != 0)
				{
					var r = src[srcOffset + (4 * i)];
					var g = src[srcOffset + (4 * i) + 1];
					var b = src[srcOffset + (4 * i) + 2];
					var a = src[srcOffset + (4 * i) + 3];

					if (maskData[maskOffset + i] < 0xff)
					{
						r=(byte)((((r * maskData[maskOffset + i]) + 0xff) >> 8));
						g=(byte)((((g * maskData[maskOffset + i]) + 0xff) >> 8));
						b=(byte)((((b * maskData[maskOffset + i]) + 0xff) >> 8));
						a=(byte)((((a * maskData[maskOffset + i]) + 0xff) >> 8));
					}

					if (a != 0)
					{
						var dstr = dst[dstOffset + (4 * i)];
						var dstg = dst[dstOffset + (4 * i) + 1];
						var dstb = dst[dstOffset + (4 * i) + 2];
						var dsta = dst[dstOffset + (4 * i) + 3];

						dstr = (byte)(r + dstr - ((2 * Math.Min(r * dsta, dstr * a) + 0xff) >> 8));
						dstg = (byte)(g + dstg - ((2 * Math.Min(g * dsta, dstg * a) + 0xff) >> 8));
						dstb = (byte)(b + dstb - ((2 * Math.Min(b * dsta, dstb * a) + 0xff) >> 8));
						dsta = (byte)(a + dsta - ((a * dsta + 0xff) >> 8));

						dst[dstOffset + (4 * i)] = dstr;
						dst[dstOffset + (4 * i) + 1] = dstg;
						dst[dstOffset + (4 * i) + 2] = dstb;
						dst[dstOffset + (4 * i) + 3] = dsta;
					}
				}
			}
		}

		/// <summary>
		/// The single source color is unpacked from ARGB bit order, but the destination is written
		/// in R,G,B,A byte order.
		/// </summary>
		internal override void RemovePane (byte[] dst, int dstOffset, int count, int src, byte[] maskData, int maskOffset)
		{
			
			for (var i = 0; i < count; i++)
			{
				if (maskData[maskOffset + i] != 0)
				{
					var a = (byte)((src >> 24) & 0xff);
					var r = (byte)((src >> 16) & 0xff);
					var g = (byte)((src >> 8) & 0xff);
					var b = (byte)((src) & 0xff);

					if (maskData[maskOffset + i] < 0xff)
					{
						r=(byte)((((r * maskData[maskOffset + i]) + 0xff) >> 8));
						g=(byte)((((g * maskData[maskOffset + i]) + 0xff) >> 8));
						b=(byte)((((b * maskData[maskOffset + i]) + 0xff) >> 8));
						a=(byte)((((a * maskData[maskOffset + i]) + 0xff) >> 8));
					}

					if (a != 0)
					{
						var dstr = dst[dstOffset + (4 * i)];
						var dstg = dst[dstOffset + (4 * i) + 1];
						var dstb = dst[dstOffset + (4 * i) + 2];
						var dsta = dst[dstOffset + (4 * i) + 3];

						dstr = (byte)(r + dstr - ((2 * Math.Min(r * dsta, dstr * a) + 0xff) >> 8));
						dstg = (byte)(g + dstg - ((2 * Math.Min(g * dsta, dstg * a) + 0xff) >> 8));
						dstb = (byte)(b + dstb - ((2 * Math.Min(b * dsta, dstb * a) + 0xff) >> 8));
						dsta = (byte)(a + dsta - ((a * dsta + 0xff) >> 8));

						dst[dstOffset + (4 * i)] = dstr;
						dst[dstOffset + (4 * i) + 1] = dstg;
						dst[dstOffset + (4 * i) + 2] = dstb;
						dst[dstOffset + (4 * i) + 3] = dsta;
					}
				}
			}
		}



	}
}
