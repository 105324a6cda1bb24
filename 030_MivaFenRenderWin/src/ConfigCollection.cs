/*
 * Composites runs of pixels with the same layouts and coverage handling as CommandTree, but
 * combines each channel with a two-branch integer formula on 0..255 values instead of a plain mix.
 * With source alpha Sa, destination alpha Da and channels Sc and Dc, when Sc·Da + Dc·Sa ≤ Sa·Da
 * the channel becomes Sc·(255−Da) + Dc·(255−Sa). Otherwise Sa·(Sc·Da + Dc·Sa − Sa·Da)/Sc is added
 * to that sum, and the total is shifted right by 8. This matches the shape of the color-burn
 * equation on premultiplied values. Where the destination keeps alpha, it becomes Sa + Da −
 * Sa·Da/255; layouts without destination alpha treat it as 0xff.
 */
using System.Drawing.Drawing2D;

namespace MivaFen.Render.Win
{
	internal class ConfigCollection : MemoryToken
	{
		public ConfigCollection()
			: base()
		{ }

		/// <summary>
		/// Packed int pixels with alpha in bits 24-31; a zero coverage byte skips the pixel before
		/// anything is unpacked.
		/// </summary>
		internal override void CloseOutline(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] coverage, int coverageOffset)
		{
			byte a, b, c, d, e, f, g, h;
			for (int i = 0; i < count; i++)
			{
				if (coverage[coverageOffset + i] != 0)
				{
					e = (byte)((source[sourceOffset + i] >> 24) & 0xff);
					f = (byte)((source[sourceOffset + i] >> 16) & 0xff);
					g = (byte)((source[sourceOffset + i] >> 8) & 0xff);
					h = (byte)((source[sourceOffset + i]) & 0xff);
					// At full coverage the source alpha is used as is. Below that it is scaled
					// with the round-up shift, which is at least 1 for any non-zero pair: 200 at
					// coverage 64 gives (12800 + 255) >> 8 = 50.
					if (coverage[coverageOffset + i] < 0xff)
					{
						e = (byte)((e * coverage[coverageOffset + i] + 0xff) >> 8);
					}
					if (e != 0)
					{
						a = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
						b = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
						c = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
						d = (byte)((destination[destinationOffset + i]) & 0xff);
						// j and k are 255 minus each alpha, the weights of the parts of each layer
						// that show where the other layer is absent.
						byte j = (byte)(0xff - a);
						byte k = (byte)(0xff - e);
						// l, m and n are Dc·Sa, o, p and q are Sc·Da, and r is Sa·Da, each at most
						// 65025, so the branch tests compare them directly in int.
						int l = b * e;
						int m = c * e;
						int n = d * e;
						int o = f * a;
						int p = g * a;
						int q = h * a;
						int r = e * a;
						// The first branch is taken when the source channel is 0, which also keeps
						// the division from seeing 0, or when the sum stays within Sa·Da. The
						// second branch adds 0xff for rounding and is capped at 0xffff so the
						// shift yields at most 255. Example with both alphas 255, Dc 200 and Sc
						// 100: 25500 + 51000 exceeds 65025, so 255 × 11475 / 100 = 29261. Both
						// 255-minus terms are 0, so adding 0xff gives 29516, which shifts to 115.
						b = (byte)((f == 0 || o + l <= r ? f * j + b * k : System.Math.Min(e * (o + l - r) / f + f * j + b * k + 0xff, 0xffff)) >> 8);
						c = (byte)((g == 0 || p + m <= r ? g * j + c * k : System.Math.Min(e * (p + m - r) / g + g * j + c * k + 0xff, 0xffff)) >> 8);
						d = (byte)((h == 0 || q + n <= r ? h * j + d * k : System.Math.Min(e * (q + n - r) / h + h * j + d * k + 0xff, 0xffff)) >> 8);
						// Alpha union with rounding: 128 over 128 gives 128 + 128 − ((16384 + 255)
						// >> 8) = 192.
						a = (byte)(e + a - ((e * a + 0xff) >> 8));
						destination[destinationOffset + i] = ((a << 24) + (b << 16) + (c << 8) + d);
					}
				}
			}
		}
		/// <summary>
		/// For a constant color, the channels are unpacked once. Its alpha is re-read for each
		/// covered pixel because coverage scaling overwrites e.
		/// </summary>
		internal override void CloseOutline(int[] destination, int destinationOffset, int count, int color, byte[] coverage, int coverageOffset)
		{
			byte a, b, c, d, e;
			byte f = (byte)((color >> 16) & 0xff);
			byte g = (byte)((color >> 8) & 0xff);
			byte h = (byte)((color) & 0xff);
			for (int i = 0; i < count; i++)
			{
				if (coverage[coverageOffset + i] != 0)
				{

					e = (byte)((color >> 24) & 0xff);
					if (coverage[coverageOffset + i] < 0xff)
					{
						e = (byte)((e * coverage[coverageOffset + i] + 0xff) >> 8);
					}
					if (e != 0)
					{
						a = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
						b = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
						c = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
						d = (byte)((destination[destinationOffset + i]) & 0xff);
						byte j = (byte)(0xff - a);
						byte k = (byte)(0xff - e);
						int l = b * e;
						int m = c * e;
						int n = d * e;
						int o = f * a;
						int p = g * a;
						int q = h * a;
						int r = e * a;
						b = (byte)((f == 0 || o + l <= r ? f * j + b * k : System.Math.Min(e * (o + l - r) / f + f * j + b * k + 0xff, 0xffff)) >> 8);
						c = (byte)((g == 0 || p + m <= r ? g * j + c * k : System.Math.Min(e * (p + m - r) / g + g * j + c * k + 0xff, 0xffff)) >> 8);
						d = (byte)((h == 0 || q + n <= r ? h * j + d * k : System.Math.Min(e * (q + n - r) / h + h * j + d * k + 0xff, 0xffff)) >> 8);
						a = (byte)(e + a - ((e * a + 0xff) >> 8));
						destination[destinationOffset + i] = ((a << 24) + (b << 16) + (c << 8) + d);
					}
				}
			}
		}
		/// <summary>
		/// Four-byte pixels with alpha at offset 3, and offsets 0 to 2 paired with the int
		/// overloads' bits 16-23, 8-15 and 0-7.
		/// </summary>
		internal override void CloseOutline(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] coverage, int coverageOffset)
		{
			byte a, b, c, d, e, f, g, h;
			for (int i = 0; i < count; i++)
			{
				if (coverage[coverageOffset + i] != 0)
				{
					f = source[sourceOffset + 4 * i];
					g = source[sourceOffset + 4 * i + 1];
					h = source[sourceOffset + 4 * i + 2];
					e = source[sourceOffset + 4 * i + 3];
					if (coverage[coverageOffset + i] < 0xff)
					{
						e = (byte)((e * coverage[coverageOffset + i] + 0xff) >> 8);
					}
					if (e != 0)
					{
						b = destination[destinationOffset + 4 * i];
						c = destination[destinationOffset + 4 * i + 1];
						d = destination[destinationOffset + 4 * i + 2];
						a = destination[destinationOffset + 4 * i + 3];
						byte j = (byte)(0xff - a);
						byte k = (byte)(0xff - e);
						int l = b * e;
						int m = c * e;
						int n = d * e;
						int o = f * a;
						int p = g * a;
						int q = h * a;
						int r = e * a;
						b = (byte)((f == 0 || o + l <= r ? f * j + b * k : System.Math.Min(e * (o + l - r) / f + f * j + b * k + 0xff, 0xffff)) >> 8);
						c = (byte)((g == 0 || p + m <= r ? g * j + c * k : System.Math.Min(e * (p + m - r) / g + g * j + c * k + 0xff, 0xffff)) >> 8);
						d = (byte)((h == 0 || q + n <= r ? h * j + d * k : System.Math.Min(e * (q + n - r) / h + h * j + d * k + 0xff, 0xffff)) >> 8);
						a = (byte)(e + a - ((e * a + 0xff) >> 8));
						destination[destinationOffset + 4 * i] = b;
						destination[destinationOffset + 4 * i + 1] = c;
						destination[destinationOffset + 4 * i + 2] = d;
						destination[destinationOffset + 4 * i + 3] = a;
					}
				}
			}
		}
		/// <summary>
		/// Constant color into four-byte pixels, using the same per-channel formula and alpha union
		/// as the source overload.
		/// </summary>
		internal override void CloseOutline(byte[] destination, int destinationOffset, int count, int color, byte[] coverage, int coverageOffset)
		{
			byte a, b, c, d, e;
			byte f = (byte)((color >> 16) & 0xff);
			byte g = (byte)((color >> 8) & 0xff);
			byte h = (byte)((color) & 0xff);
			for (int i = 0; i < count; i++)
			{
				if (coverage[coverageOffset + i] != 0)
				{
					e = (byte)((color >> 24) & 0xff);
					if (coverage[coverageOffset + i] < 0xff)
					{
						e = (byte)((e * coverage[coverageOffset + i] + 0xff) >> 8);
					}
					if (e != 0)
					{
						b = destination[destinationOffset + 4 * i];
						c = destination[destinationOffset + 4 * i + 1];
						d = destination[destinationOffset + 4 * i + 2];
						a = destination[destinationOffset + 4 * i + 3];
						byte j = (byte)(0xff - a);
						byte k = (byte)(0xff - e);
						int l = b * e;
						int m = c * e;
						int n = d * e;
						int o = f * a;
						int p = g * a;
						int q = h * a;
						int r = e * a;
						b = (byte)((f == 0 || o + l <= r ? f * j + b * k : System.Math.Min(e * (o + l - r) / f + f * j + b * k + 0xff, 0xffff)) >> 8);
						c = (byte)((g == 0 || p + m <= r ? g * j + c * k : System.Math.Min(e * (p + m - r) / g + g * j + c * k + 0xff, 0xffff)) >> 8);
						d = (byte)((h == 0 || q + n <= r ? h * j + d * k : System.Math.Min(e * (q + n - r) / h + h * j + d * k + 0xff, 0xffff)) >> 8);
						a = (byte)(e + a - ((e * a + 0xff) >> 8));
						destination[destinationOffset + 4 * i] = b;
						destination[destinationOffset + 4 * i + 1] = c;
						destination[destinationOffset + 4 * i + 2] = d;
						destination[destinationOffset + 4 * i + 3] = a;
					}
				}
			}
		}
		/// <summary>
		/// Three-byte destination without alpha: Da is fixed at 0xff, so j is 0 and the Sc·(255−Da)
		/// terms vanish.
		/// </summary>
		internal override void UncheckDockingPane(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] coverage, int coverageOffset)
		{
			byte a = 0xff;
			byte b, c, d, e, f, g, h;
			for (int i = 0; i < count; i++)
			{
				if (coverage[coverageOffset + i] != 0)
				{
					f = source[sourceOffset + 4 * i];
					g = source[sourceOffset + 4 * i + 1];
					h = source[sourceOffset + 4 * i + 2];
					e = source[sourceOffset + 4 * i + 3];
					if (coverage[coverageOffset + i] < 0xff)
					{
						e = (byte)((e * coverage[coverageOffset + i] + 0xff) >> 8);
					}
					if (e != 0)
					{
						b = destination[destinationOffset + 3 * i];
						c = destination[destinationOffset + 3 * i + 1];
						d = destination[destinationOffset + 3 * i + 2];
						byte j = (byte)(0xff - a);
						byte k = (byte)(0xff - e);
						int l = b * e;
						int m = c * e;
						int n = d * e;
						int o = f * a;
						int p = g * a;
						int q = h * a;
						int r = e * a;
						// With Da = 255 and Sc = 0, the test reduces to Dc·Sa ≤ 255·Sa, which
						// always holds, so the division never sees 0. The second branch stays at
						// most 255·Sa + Dc·(255−Sa) + 255 ≤ 65280, which shifts to 255.
						b = (byte)((o + l <= r ? f * j + b * k : e * (o + l - r) / f + f * j + b * k + 0xff) >> 8);
						c = (byte)((p + m <= r ? g * j + c * k : e * (p + m - r) / g + g * j + c * k + 0xff) >> 8);
						d = (byte)((q + n <= r ? h * j + d * k : e * (q + n - r) / h + h * j + d * k + 0xff) >> 8);
						destination[destinationOffset + 3 * i] = b;
						destination[destinationOffset + 3 * i + 1] = c;
						destination[destinationOffset + 3 * i + 2] = d;
					}
				}
			}
		}
		/// <summary>
		/// Unlike the source overload, this one scales the color's three channels by coverage along
		/// with its alpha before the blend.
		/// </summary>
		internal override void UncheckDockingPane(byte[] destination, int destinationOffset, int count, int color, byte[] coverage, int coverageOffset)
		{
			byte a = 0xff;
			byte b, c, d, e, f, g, h;
			for (int i = 0; i < count; i++)
			{
				if (coverage[coverageOffset + i] != 0)
				{
					e = (byte)((color >> 24) & 0xff);
					f = (byte)((color >> 16) & 0xff);
					g = (byte)((color >> 8) & 0xff);
					h = (byte)((color) & 0xff);
					if (coverage[coverageOffset + i] < 0xff)
					{
						f = (byte)((f * coverage[coverageOffset + i] + 0xff) >> 8);
						g = (byte)((g * coverage[coverageOffset + i] + 0xff) >> 8);
						h = (byte)((h * coverage[coverageOffset + i] + 0xff) >> 8);
						e = (byte)((e * coverage[coverageOffset + i] + 0xff) >> 8);
					}
					if (e != 0)
					{
						b = destination[destinationOffset + 3 * i];
						c = destination[destinationOffset + 3 * i + 1];
						d = destination[destinationOffset + 3 * i + 2];
						byte j = (byte)(0xff - a);
						byte k = (byte)(0xff - e);
						int l = b * e;
						int m = c * e;
						int n = d * e;
						int o = f * a;
						int p = g * a;
						int q = h * a;
						int r = e * a;
						b = (byte)((o + l <= r ? f * j + b * k : e * (o + l - r) / f + f * j + b * k + 0xff) >> 8);
						c = (byte)((p + m <= r ? g * j + c * k : e * (p + m - r) / g + g * j + c * k + 0xff) >> 8);
						d = (byte)((q + n <= r ? h * j + d * k : e * (q + n - r) / h + h * j + d * k + 0xff) >> 8);
						destination[destinationOffset + 3 * i] = b;
						destination[destinationOffset + 3 * i + 1] = c;
						destination[destinationOffset + 3 * i + 2] = d;
					}
				}
			}
		}
		/// <summary>
		/// One-byte destination without alpha and two-byte source (value, alpha). Da is fixed at
		/// 0xff as in the three-byte overloads, so a zero source value takes the first branch and
		/// the sum stays within 65280.
		/// </summary>
		internal override void OrderActivator(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] coverage, int coverageOffset)
		{
			byte a = 0xff;
			for (int i = 0; i < count; i++)
			{
				if (coverage[coverageOffset + i] != 0)
				{
					byte b = source[sourceOffset + 2 * i];
					byte c = source[sourceOffset + 2 * i + 1];
					if (coverage[coverageOffset + i] < 0xff)
					{
						c = (byte)((c * coverage[coverageOffset + i] + 0xff) >> 8);
					}
					if (c != 0)
					{
						byte d = destination[destinationOffset + i];
						byte e = (byte)(0xff - a);
						byte f = (byte)(0xff - c);
						int g = d * c;
						int h = b * a;
						int j = c * a;
						// Since e is 0, the result is Dc·(255−Sa), plus the extra term in the
						// second branch, shifted right by 8.
						d = (byte)((h + g <= j ? b * e + d * f : c * (h + g - j) / b + b * e + d * f + 0xff) >> 8);
						destination[destinationOffset + i] = d;
					}
				}
			}
		}

		/// <summary>
		/// The color's bits 8-15 are its alpha and the low byte is its value; a zero alpha skips
		/// the whole run without reading coverage.
		/// </summary>
		internal override void OrderActivator(byte[] destination, int destinationOffset, int count, int color, byte[] coverage, int coverageOffset)
		{
			byte a = 0xff;
			byte b = (byte)((color >> 8) & 0xff);
			byte c = (byte)((color) & 0xff);
			if (b != 0)
			{
				for (int d = 0; d < count; d++)
				{
					if (coverage[coverageOffset + d] != 0)
					{
						byte e = destination[destinationOffset + d];
						byte f;
						if (coverage[coverageOffset + d] < 0xff)
						{
							f = (byte)((b * coverage[coverageOffset + d] + 0xff) >> 8);
						}
						else
						{
							f = b;
						}
						if (f != 0)
						{
							byte g = (byte)(0xff - a);
							byte h = (byte)(0xff - f);
							int i = e * f;
							int j = c * a;
							int k = f * a;
							e = (byte)((j + i <= k ? c * g + e * h : f * (j + i - k) / c + c * g + e * h + 0xff) >> 8);
							destination[destinationOffset + d] = e;
						}
					}
				}
			}
		}
		/// <summary>
		/// The two-byte destination (value, alpha) keeps its own alpha, so the d == 0 guard and the
		/// 0xffff cap are used here as in the four-byte overloads.
		/// </summary>
		internal override void ListComponent(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] coverage, int coverageOffset)
		{
			byte a, b, c, d;
			for (int e = 0; e < count; e++)
			{
				if (coverage[coverageOffset + e] != 0)
				{
					d = source[sourceOffset + 2 * e];
					c = source[sourceOffset + 2 * e + 1];
					if (coverage[coverageOffset + e] < 0xff)
					{
						c = (byte)((c * coverage[coverageOffset + e] + 0xff) >> 8);
					}
					if (c != 0)
					{
						b = destination[destinationOffset + 2 * e];
						a = destination[destinationOffset + 2 * e + 1];
						byte f = (byte)(0xff - a);
						byte g = (byte)(0xff - c);
						int h = b * c;
						int i = d * a;
						int j = c * a;
						b = (byte)((d == 0 || i + h <= j ? d * f + b * g : System.Math.Min(c * (i + h - j) / d + d * f + b * g + 0xff, 0xffff)) >> 8);
						// Alpha union with rounding, as in the four-byte overloads.
						a = (byte)(c + a - ((c * a + 0xff) >> 8));
						destination[destinationOffset + 2 * e] = b;
						destination[destinationOffset + 2 * e + 1] = a;
					}
				}
			}
		}
		/// <summary>
		/// Constant color with the value in the low byte and alpha in bits 8-15; c restarts from
		/// that alpha for each covered pixel before coverage scales it.
		/// </summary>
		internal override void ListComponent(byte[] destination, int destinationOffset, int count, int color, byte[] coverage, int coverageOffset)
		{
			byte a, b, c;
			byte d = (byte)((color >> 8) & 0xff);
			byte e = (byte)((color) & 0xff);
			for (int f = 0; f < count; f++)
			{
				if (coverage[coverageOffset + f] != 0)
				{
					c = d;
					if (coverage[coverageOffset + f] < 0xff)
					{
						c = (byte)((c * coverage[coverageOffset + f] + 0xff) >> 8);
					}
					if (c != 0)
					{
						b = destination[destinationOffset + 2 * f];
						a = destination[destinationOffset + 2 * f + 1];
						byte g = (byte)(0xff - a);
						byte h = (byte)(0xff - c);
						int i = b * c;
						int j = e * a;
						int k = c * a;
						b = (byte)((e == 0 || j + i <= k ? e * g + b * h : System.Math.Min(c * (j + i - k) / e + e * g + b * h + 0xff, 0xffff)) >> 8);
						a = (byte)(c + a - ((c * a + 0xff) >> 8));
						destination[destinationOffset + 2 * f] = b;
						destination[destinationOffset + 2 * f + 1] = a;
					}
				}
			}
		}
	}
}
