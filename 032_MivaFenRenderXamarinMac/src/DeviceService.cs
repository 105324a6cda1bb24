/*
 * Blends source pixels onto destination pixels in place under a per-pixel mask, using the
 * premultiplied color-dodge formula. The mask scales only the source alpha, never its color
 * channels. The four RemovePane overloads cover packed-ARGB int rows and 4-byte R,G,B,A rows, each
 * with either a source row or one packed color, and they update destination alpha with a union
 * formula. SplitCommand writes into 3-byte R,G,B rows and CloneOptions into 1-byte gray rows. Both
 * treat the destination as opaque and never store an alpha. Every method skips pixels whose mask
 * byte, or whose mask-scaled alpha, is zero.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class DeviceService : DirectoryAttribute
	{
		public DeviceService()
		{
		}

		/// <summary>
		/// Int rows hold one packed ARGB pixel per element. Pixel i uses src[srcOffset+i],
		/// dst[dstOffset+i] and maskData[maskOffset+i].
		/// </summary>
		internal override void RemovePane (int[] dst, int dstOffset, int count, int[] src, int srcOffset, byte[] maskData, int maskOffset)
		{
			for (var i = 0; i < count; i++)
			{
				if (maskData[maskOffset + i] != 0)
				{
					var a = (byte)((src[srcOffset + i] >> 24) & 0xff);
					var r = (byte)((src[srcOffset + i] >> 16) & 0xff);
					var g = (byte)((src[srcOffset + i] >> 8) & 0xff);
					var b = (byte)((src[srcOffset + i]) & 0xff);

					// Only alpha is scaled by the mask; r, g and b keep their raw values. Partial
					// coverage therefore lowers the source's weight without darkening its color.
					if (maskData[maskOffset + i] < 0xff)
					{
						a=(byte)((((a * maskData[maskOffset + i]) + 0xff) >> 8));
					}

					// A zero alpha after masking leaves the destination pixel as it was. This also
					// keeps the divisions by a in the formulas below away from zero.
					if (a != 0)
					{
						var dsta = (byte)((dst[dstOffset + i] >> 24) & 0xff);
						var dstr = (byte)((dst[dstOffset + i] >> 16) & 0xff);
						var dstg = (byte)((dst[dstOffset + i] >> 8) & 0xff);
						var dstb = (byte)((dst[dstOffset + i]) & 0xff);

						// The complements and cross products are all on a 0-255·255 scale, so each
						// blended sum is brought back to a byte by (x+255)>>8.
						var one_minus_dsta = (byte)(0xff - dsta);
						var one_minus_a = (byte)(0xff - a);
						var dstr_a = (dstr * a);
						var dstg_a = (dstg * a);
						var dstb_a = (dstb * a);
						var r_dsta = (r * dsta);
						var g_dsta = (g * dsta);
						var b_dsta = (b * dsta);
						var a_dsta = (a * dsta);
						// When Sc·Da + Dc·Sa reaches Sa·Da, the channel saturates to Sa·Da plus
						// the out-of-overlap terms. Otherwise Dc·Sa is divided by 255-(Sc·256/Sa).
						// Opaque example: r=200 and dstr=100 take the first branch and give
						// (65025+255)>>8 = 255. r=100 and dstr=100 take the second, giving
						// 25500/(255-100) = 164.
						dstr = (byte)((r_dsta + dstr_a >= a_dsta) ? (a_dsta + r * one_minus_dsta + dstr * one_minus_a + 0xff) >> 8 : dstr_a / (0xff - ((r << 8) / a)) + ((r * one_minus_dsta + dstr * one_minus_a + 0xff) >> 8));
						dstg = (byte)((g_dsta + dstg_a >= a_dsta) ? (a_dsta + g * one_minus_dsta + dstg * one_minus_a + 0xff) >> 8 : dstg_a / (0xff - ((g << 8) / a)) + ((g * one_minus_dsta + dstg * one_minus_a + 0xff) >> 8));
						dstb = (byte)((b_dsta + dstb_a >= a_dsta) ? (a_dsta + b * one_minus_dsta + dstb * one_minus_a + 0xff) >> 8 : dstb_a / (0xff - ((b << 8) / a)) + ((b * one_minus_dsta + dstb * one_minus_a + 0xff) >> 8));
						// Alpha uses the same union formula as the color rows; for example, a=255
						// always yields 255.
						dsta = (byte)(a + dsta - ((a * dsta + 0xff) >> 8));

						// Writes the channels back in the ARGB bit order they were read in.
						dst[dstOffset + i] = (dsta << 24) + (dstr << 16) + (dstg << 8) + (dstb);
						
					}
				}
			}
		}

		/// <summary>
		/// One packed ARGB color is used for every pixel; only the mask byte changes from pixel to
		/// pixel.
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
						a=(byte)((((a * maskData[maskOffset + i]) + 0xff) >> 8));
					}

					if (a != 0)
					{
						var dsta = (byte)((dst[dstOffset + i] >> 24) & 0xff);
						var dstr = (byte)((dst[dstOffset + i] >> 16) & 0xff);
						var dstg = (byte)((dst[dstOffset + i] >> 8) & 0xff);
						var dstb = (byte)((dst[dstOffset + i]) & 0xff);

						var one_minus_dsta = (byte)(0xff - dsta);
						var one_minus_a = (byte)(0xff - a);
						var dstr_a = (dstr * a);
						var dstg_a = (dstg * a);
						var dstb_a = (dstb * a);
						var r_dsta = (r * dsta);
						var g_dsta = (g * dsta);
						var b_dsta = (b * dsta);
						var a_dsta = (a * dsta);
						dstr = (byte)((r_dsta + dstr_a >= a_dsta) ? (a_dsta + r * one_minus_dsta + dstr * one_minus_a + 0xff) >> 8 : dstr_a / (0xff - ((r << 8) / a)) + ((r * one_minus_dsta + dstr * one_minus_a + 0xff) >> 8));
						dstg = (byte)((g_dsta + dstg_a >= a_dsta) ? (a_dsta + g * one_minus_dsta + dstg * one_minus_a + 0xff) >> 8 : dstg_a / (0xff - ((g << 8) / a)) + ((g * one_minus_dsta + dstg * one_minus_a + 0xff) >> 8));
						dstb = (byte)((b_dsta + dstb_a >= a_dsta) ? (a_dsta + b * one_minus_dsta + dstb * one_minus_a + 0xff) >> 8 : dstb_a / (0xff - ((b << 8) / a)) + ((b * one_minus_dsta + dstb * one_minus_a + 0xff) >> 8));
						dsta = (byte)(a + dsta - ((a * dsta + 0xff) >> 8));

						dst[dstOffset + i] = (dsta << 24) + (dstr << 16) + (dstg << 8) + (dstb);
						
					}
				}
			}
		}

		/// <summary>
		/// Both rows are 4-byte R,G,B,A pixels, so pixel i sits at offset 4*i while the mask index
		/// advances by one.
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
						a=(byte)((((a * maskData[maskOffset + i]) + 0xff) >> 8));
					}

					if (a != 0)
					{
						var dstr = dst[dstOffset + (4 * i)];
						var dstg = dst[dstOffset + (4 * i) + 1];
						var dstb = dst[dstOffset + (4 * i) + 2];
						var dsta = dst[dstOffset + (4 * i) + 3];

						var one_minus_dsta = (byte)(0xff - dsta);
						var one_minus_a = (byte)(0xff - a);
						var dstr_a = (dstr * a);
						var dstg_a = (dstg * a);
						var dstb_a = (dstb * a);
						var r_dsta = (r * dsta);
						var g_dsta = (g * dsta);
						var b_dsta = (b * dsta);
						var a_dsta = (a * dsta);

						// The same two-branch color-dodge evaluation as the int overloads, with
						// channels read from and written to separate bytes instead of packed bits.
						dstr = (byte)((r_dsta + dstr_a >= a_dsta) ? (a_dsta + r * one_minus_dsta + dstr * one_minus_a + 0xff) >> 8 : dstr_a / (0xff - ((r << 8) / a)) + ((r * one_minus_dsta + dstr * one_minus_a + 0xff) >> 8));
						dstg = (byte)((g_dsta + dstg_a >= a_dsta) ? (a_dsta + g * one_minus_dsta + dstg * one_minus_a + 0xff) >> 8 : dstg_a / (0xff - ((g << 8) / a)) + ((g * one_minus_dsta + dstg * one_minus_a + 0xff) >> 8));
						dstb = (byte)((b_dsta + dstb_a >= a_dsta) ? (a_dsta + b * one_minus_dsta + dstb * one_minus_a + 0xff) >> 8 : dstb_a / (0xff - ((b << 8) / a)) + ((b * one_minus_dsta + dstb * one_minus_a + 0xff) >> 8));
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
		/// The single color is unpacked from ARGB bit order and blended into a destination laid out
		/// as R,G,B,A bytes.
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
						a=(byte)((((a * maskData[maskOffset + i]) + 0xff) >> 8));
					}

					if (a != 0)
					{
						var dstr = dst[dstOffset + (4 * i)];
						var dstg = dst[dstOffset + (4 * i) + 1];
						var dstb = dst[dstOffset + (4 * i) + 2];
						var dsta = dst[dstOffset + (4 * i) + 3];

						var one_minus_dsta = (byte)(0xff - dsta);
						var one_minus_a = (byte)(0xff - a);
						var dstr_a = (dstr * a);
						var dstg_a = (dstg * a);
						var dstb_a = (dstb * a);
						var r_dsta = (r * dsta);
						var g_dsta = (g * dsta);
						var b_dsta = (b * dsta);
						var a_dsta = (a * dsta);

						dstr = (byte)((r_dsta + dstr_a >= a_dsta) ? (a_dsta + r * one_minus_dsta + dstr * one_minus_a + 0xff) >> 8 : dstr_a / (0xff - ((r << 8) / a)) + ((r * one_minus_dsta + dstr * one_minus_a + 0xff) >> 8));
						dstg = (byte)((g_dsta + dstg_a >= a_dsta) ? (a_dsta + g * one_minus_dsta + dstg * one_minus_a + 0xff) >> 8 : dstg_a / (0xff - ((g << 8) / a)) + ((g * one_minus_dsta + dstg * one_minus_a + 0xff) >> 8));
						dstb = (byte)((b_dsta + dstb_a >= a_dsta) ? (a_dsta + b * one_minus_dsta + dstb * one_minus_a + 0xff) >> 8 : dstb_a / (0xff - ((b << 8) / a)) + ((b * one_minus_dsta + dstb * one_minus_a + 0xff) >> 8));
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
		/// Source pixels are 4-byte R,G,B,A, but destination pixels are 3-byte R,G,B with no alpha
		/// stored. Because dsta is fixed at 255, one_minus_dsta is zero and the Sc·(1-Da) term
		/// drops out.
		/// </summary>
		internal override void SplitCommand (byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] maskData, int maskOffset)
		{
			byte dsta = 0xff; // destination alpha is always 255
			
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
						a=(byte)((((a * maskData[maskOffset + i]) + 0xff) >> 8));
					}

					if (a != 0) {

					// Destination pixels are 3 bytes wide, so pixel i begins at 3*i while the
					// source uses 4*i.
					var dstr = dst[dstOffset + (3 * i)];
					var dstg = dst[dstOffset + (3 * i) + 1];
					var dstb = dst[dstOffset + (3 * i) + 2];

					var one_minus_dsta = (byte)(0xff - dsta);
					var one_minus_a = (byte)(0xff - a);
					var dstr_a = (dstr * a);
					var dstg_a = (dstg * a);
					var dstb_a = (dstb * a);
						
					var r_dsta = (r * dsta);
					var g_dsta = (g * dsta);
					var b_dsta = (b * dsta);
					var a_dsta = (a * dsta);

					// Example with a=128: r=100 and dstr=100 give 25500+12800 ≥ 32640, so the
					// first branch yields (32640+100·127+255)>>8 = 178.
					dstr = (byte)((r_dsta + dstr_a >= a_dsta) ? (a_dsta + r * one_minus_dsta + dstr * one_minus_a + 0xff) >> 8 : dstr_a / (0xff - ((r << 8) / a)) + ((r * one_minus_dsta + dstr * one_minus_a + 0xff) >> 8));
					dstg = (byte)((g_dsta + dstg_a >= a_dsta) ? (a_dsta + g * one_minus_dsta + dstg * one_minus_a + 0xff) >> 8 : dstg_a / (0xff - ((g << 8) / a)) + ((g * one_minus_dsta + dstg * one_minus_a + 0xff) >> 8));
					dstb = (byte)((b_dsta + dstb_a >= a_dsta) ? (a_dsta + b * one_minus_dsta + dstb * one_minus_a + 0xff) >> 8 : dstb_a / (0xff - ((b << 8) / a)) + ((b * one_minus_dsta + dstb * one_minus_a + 0xff) >> 8));
						
					dst[dstOffset + (3 * i)] = dstr;
					dst[dstOffset + (3 * i) + 1] = dstg;
					dst[dstOffset + (3 * i) + 2] = dstb;
						
					}
				}
			}
		}
		/// <summary>
		/// A single packed ARGB color is blended into each masked pixel of a 3-byte R,G,B
		/// destination row.
		/// </summary>
		internal override void SplitCommand (byte[] dst, int dstOffset, int count, int src, byte[] maskData, int maskOffset)
		{
			byte dsta = 0xff; // destination alpha is always 255
			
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
						a=(byte)((((a * maskData[maskOffset + i]) + 0xff) >> 8));
					}

					if (a != 0) {
					
					var dstr = dst[dstOffset + (3 * i)];
					var dstg = dst[dstOffset + (3 * i) + 1];
					var dstb = dst[dstOffset + (3 * i) + 2];

					var one_minus_dsta = (byte)(0xff - dsta);
					var one_minus_a = (byte)(0xff - a);
					var dstr_a = (dstr * a);
					var dstg_a = (dstg * a);
					var dstb_a = (dstb * a);
						
					var r_dsta = (r * dsta);
					var g_dsta = (g * dsta);
					var b_dsta = (b * dsta);
					var a_dsta = (a * dsta);

					dstr = (byte)((r_dsta + dstr_a >= a_dsta) ? (a_dsta + r * one_minus_dsta + dstr * one_minus_a + 0xff) >> 8 : dstr_a / (0xff - ((r << 8) / a)) + ((r * one_minus_dsta + dstr * one_minus_a + 0xff) >> 8));
					dstg = (byte)((g_dsta + dstg_a >= a_dsta) ? (a_dsta + g * one_minus_dsta + dstg * one_minus_a + 0xff) >> 8 : dstg_a / (0xff - ((g << 8) / a)) + ((g * one_minus_dsta + dstg * one_minus_a + 0xff) >> 8));
					dstb = (byte)((b_dsta + dstb_a >= a_dsta) ? (a_dsta + b * one_minus_dsta + dstb * one_minus_a + 0xff) >> 8 : dstb_a / (0xff - ((b << 8) / a)) + ((b * one_minus_dsta + dstb * one_minus_a + 0xff) >> 8));
						
					dst[dstOffset + (3 * i)] = dstr;
					dst[dstOffset + (3 * i) + 1] = dstg;
					dst[dstOffset + (3 * i) + 2] = dstb;
						
					}
				}
			}
		}


		/// <summary>
		/// The source is 2 bytes per pixel, gray then alpha, and the destination is 1 gray byte per
		/// pixel. The color-dodge formula is applied to that single channel, and the destination is
		/// treated as opaque.
		/// </summary>
		internal override void CloneOptions (byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] maskData, int maskOffset)
		{
			byte dsta = 0xff; // destination alpha is always 255
			
			for (var i = 0; i < count; i++)
			{
				if (maskData[maskOffset + i] != 0)
				{
					var gray = src[srcOffset + (2 * i)];
					var a = src[srcOffset + (2 * i) + 1];

					if (maskData[maskOffset + i] < 0xff)
					{ 
						a=(byte)((((a * maskData[maskOffset + i]) + 0xff) >> 8));
					}

					if (a != 0) {

					// With dsta fixed at 255, one_minus_dsta is zero, so only the destination's
					// share weighted by one_minus_a adds to the overlap term.
					var dstgray = dst[dstOffset + i];
					var one_minus_dsta = (byte)(0xff - dsta);
					var one_minus_a = (byte)(0xff - a);
					var dstgray_a = (dstgray * a);
					var gray_dsta = (gray * dsta);
					var a_dsta = (a * dsta);
					// Opaque example: gray=50 and dstgray=100 give 12750+25500 < 65025, so the
					// second branch yields 25500/(255-50) = 124.
					dstgray = (byte)((gray_dsta + dstgray_a >= a_dsta) ? (a_dsta + gray * one_minus_dsta + dstgray * one_minus_a + 0xff) >> 8 : dstgray_a / (0xff - ((gray << 8) / a)) + ((gray * one_minus_dsta + dstgray * one_minus_a + 0xff) >> 8));
					dst[dstOffset + i] = dstgray;

					}
				}
			}

		}

		/// <summary>
		/// The single source value carries gray in bits 0-7 and alpha in bits 8-15; higher bits are
		/// not read.
		/// </summary>
		internal override void CloneOptions (byte[] dst, int dstOffset, int count, int src, byte[] maskData, int maskOffset)
		{
			byte dsta = 0xff; // destination alpha is always 255
			
			for (var i = 0; i < count; i++)
			{
				if (maskData[maskOffset + i] != 0)
				{
					// Alpha and gray are extracted once per masked pixel, then alpha alone is
					// scaled by that pixel's mask byte.
					var a = (byte)((src >> 8) & 0xff);
					var gray = (byte)((src) & 0xff);

					if (maskData[maskOffset + i] < 0xff)
					{ 
						a=(byte)((((a * maskData[maskOffset + i]) + 0xff) >> 8));
					}

					if (a != 0) {
					
					var dstgray = dst[dstOffset + i];
					var one_minus_dsta = (byte)(0xff - dsta);
					var one_minus_a = (byte)(0xff - a);
					var dstgray_a = (dstgray * a);
					var gray_dsta = (gray * dsta);
					var a_dsta = (a * dsta);
					dstgray = (byte)((gray_dsta + dstgray_a >= a_dsta) ? (a_dsta + gray * one_minus_dsta + dstgray * one_minus_a + 0xff) >> 8 : dstgray_a / (0xff - ((gray << 8) / a)) + ((gray * one_minus_dsta + dstgray * one_minus_a + 0xff) >> 8));
					dst[dstOffset + i] = dstgray;

					}
				}
			}
		}



	}
}
