/*
 * Applies a premultiplied difference blend to runs of pixels under a per-pixel byte mask: each
 * colour channel becomes S + D - 2*min(S*Da, D*Sa)/255, with source-over alpha. Four overloads
 * cover packed 32-bit ints (alpha in the top byte) and 4-byte pixels (alpha last). Each layout
 * takes either a parallel source array or one packed colour for all pixels. A zero mask byte, or a
 * source alpha that is zero after masking, leaves the pixel untouched. A mask below 255 scales the
 * source alpha and channels by (x*m + 255) >> 8, and results overwrite the destination in place.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
    class ToolboxContext : ViewTable
	{
		public ToolboxContext()
		{
		}

		/// <summary>
		/// The src_* variables hold the destination read from sessionCount; cS, f, g and h hold the
		/// source alpha and channels from parentQuery.
		/// </summary>
		internal override void PrintTeltanex(int[] sessionCount, int activePath, int filterInitialized, int[] parentQuery, int optionsCollection, byte[] parentFilter, int logToken)
		{
			byte src_r, src_g, src_b, src_a;
			byte cS, f, g, h;
			for (int i = 0; i < filterInitialized; i++)
			{
				if (parentFilter[logToken + i] != 0)
				{
					cS = (byte)((parentQuery[optionsCollection + i] >> 24) & 0xFF);
					f = (byte)((parentQuery[optionsCollection + i] >> 16) & 0xFF);
					g = (byte)((parentQuery[optionsCollection + i] >> 8) & 0xFF);
					h = (byte)((parentQuery[optionsCollection + i]) & 0xFF);
					if (parentFilter[logToken + i] < 255)
					{
						f = (byte)((f * parentFilter[logToken + i] + 255) >> 8);
						g = (byte)((g * parentFilter[logToken + i] + 255) >> 8);
						h = (byte)((h * parentFilter[logToken + i] + 255) >> 8);
						cS = (byte)((cS * parentFilter[logToken + i] + 255) >> 8);
					}
					if (cS != 0)
					{
						src_a = (byte)((sessionCount[activePath + i] >> 24) & 0xFF);
						src_r = (byte)((sessionCount[activePath + i] >> 16) & 0xFF);
						src_g = (byte)((sessionCount[activePath + i] >> 8) & 0xFF);
						src_b = (byte)((sessionCount[activePath + i]) & 0xFF);

						// Subtracting twice the smaller of Sc*Da and Dc*Sa gives the premultiplied
						// absolute difference. Opaque example: Sc=200, Dc=100 gives min(51000,
						// 25500) = 25500, then 51255 >> 8 = 200, and 200 + 100 - 200 = 100.
						src_r = (byte)((f + src_r - (((2 * Math.Min(f * src_a, src_r * cS) + 255) >> 8))));
						src_g = (byte)((g + src_g - (((2 * Math.Min(g * src_a, src_g * cS) + 255) >> 8))));
						src_b = (byte)((h + src_b - (((2 * Math.Min(h * src_a, src_b * cS) + 255) >> 8))));
						// Alpha is Sa + Da - Sa*Da/255, rounded through the same shift.
						src_a = (byte)((cS + src_a - ((cS * src_a + 255) >> 8)));
						// When alpha is 128 or more the packed int is negative, but it carries the
						// same bit pattern.
						sessionCount[activePath + i] = ((src_a << 24) + (src_r << 16) + (src_g << 8) + src_b);
					}
				}
			}
		}

		/// <summary>
		/// One packed colour for all pixels, unpacked again each time because masking overwrites
		/// the bytes.
		/// </summary>
		internal override void PrintTeltanex(int[] sessionCount, int activePath, int filterInitialized, int parentQuery, byte[] optionsCollection, int parentFilter)
		{
			byte src_r, src_g, src_b, src_a;
			byte B_o, cB_o, b, H;
			for (int i = 0; i < filterInitialized; i++)
			{
				if (optionsCollection[parentFilter + i] != 0)
				{
					B_o = (byte)((parentQuery >> 24) & 0xFF);
					cB_o = (byte)((parentQuery >> 16) & 0xFF);
					b = (byte)((parentQuery >> 8) & 0xFF);
					H = (byte)((parentQuery) & 0xFF);
					if (optionsCollection[parentFilter + i] < 255)
					{
						cB_o = (byte)((cB_o * optionsCollection[parentFilter + i] + 255) >> 8);
						b = (byte)((b * optionsCollection[parentFilter + i] + 255) >> 8);
						H = (byte)((H * optionsCollection[parentFilter + i] + 255) >> 8);
						B_o = (byte)((B_o * optionsCollection[parentFilter + i] + 255) >> 8);
					}
					if (B_o != 0)
					{
						src_a = (byte)((sessionCount[activePath + i] >> 24) & 0xFF);
						src_r = (byte)((sessionCount[activePath + i] >> 16) & 0xFF);
						src_g = (byte)((sessionCount[activePath + i] >> 8) & 0xFF);
						src_b = (byte)((sessionCount[activePath + i]) & 0xFF);

						src_r = (byte)((cB_o + src_r - (((2 * Math.Min(cB_o * src_a, src_r * B_o) + 255) >> 8))));
						src_g = (byte)((b + src_g - (((2 * Math.Min(b * src_a, src_g * B_o) + 255) >> 8))));
						src_b = (byte)((H + src_b - (((2 * Math.Min(H * src_a, src_b * B_o) + 255) >> 8))));
						src_a = (byte)((B_o + src_a - ((B_o * src_a + 255) >> 8)));
						sessionCount[activePath + i] = ((src_a << 24) + (src_r << 16) + (src_g << 8) + src_b);
					}
				}
			}
		}

		/// <summary>
		/// 4-byte pixels with alpha last: h, d, Z and V are the source channels and alpha, while b,
		/// cB, k and B are the destination.
		/// </summary>
		internal override void PrintTeltanex(byte[] sessionCount, int activePath, int filterInitialized, byte[] parentQuery, int optionsCollection, byte[] parentFilter, int logToken)
		{
			byte b, cB, k, B, h, d, Z, V;
			for (int i = 0; i < filterInitialized; i++)
			{
				if (parentFilter[logToken + i] != 0)
				{
					h = parentQuery[optionsCollection + 4 * i];
					d = parentQuery[optionsCollection + 4 * i + 1];
					Z = parentQuery[optionsCollection + 4 * i + 2];
					V = parentQuery[optionsCollection + 4 * i + 3];
					if (parentFilter[logToken + i] < 255)
					{
						h = (byte)((h * parentFilter[logToken + i] + 255) >> 8);
						d = (byte)((d * parentFilter[logToken + i] + 255) >> 8);
						Z = (byte)((Z * parentFilter[logToken + i] + 255) >> 8);
						V = (byte)((V * parentFilter[logToken + i] + 255) >> 8);
					}
					if (V != 0)
					{
						b = sessionCount[activePath + 4 * i];
						cB = sessionCount[activePath + 4 * i + 1];
						k = sessionCount[activePath + 4 * i + 2];
						B = sessionCount[activePath + 4 * i + 3];

						// Same difference formula, with B as Da and V as Sa.
						b = (byte)((h + b - (((2 * Math.Min(h * B, b * V) + 255) >> 8))));
						cB = (byte)((d + cB - (((2 * Math.Min(d * B, cB * V) + 255) >> 8))));
						k = (byte)((Z + k - (((2 * Math.Min(Z * B, k * V) + 255) >> 8))));
						B = (byte)((V + B - ((V * B + 255) >> 8)));
						sessionCount[activePath + 4 * i] = b;
						sessionCount[activePath + 4 * i + 1] = cB;
						sessionCount[activePath + 4 * i + 2] = k;
						sessionCount[activePath + 4 * i + 3] = B;
					}
				}
			}
		}

		/// <summary>
		/// Colour bits 16-23 go to byte 0, bits 8-15 to byte 1 and bits 0-7 to byte 2; the top byte
		/// pairs with the alpha in byte 3.
		/// </summary>
		internal override void PrintTeltanex(byte[] sessionCount, int activePath, int filterInitialized, int parentQuery, byte[] optionsCollection, int parentFilter)
		{
			byte B, cB, D, d, B_o, cB_o, b, H;
			for (int i = 0; i < filterInitialized; i++)
			{
				if (optionsCollection[parentFilter + i] != 0)
				{
					B_o = (byte)((parentQuery >> 24) & 0xFF);
					cB_o = (byte)((parentQuery >> 16) & 0xFF);
					b = (byte)((parentQuery >> 8) & 0xFF);
					H = (byte)((parentQuery) & 0xFF);
					if (optionsCollection[parentFilter + i] < 255)
					{
						cB_o = (byte)((cB_o * optionsCollection[parentFilter + i] + 255) >> 8);
						b = (byte)((b * optionsCollection[parentFilter + i] + 255) >> 8);
						H = (byte)((H * optionsCollection[parentFilter + i] + 255) >> 8);
						B_o = (byte)((B_o * optionsCollection[parentFilter + i] + 255) >> 8);
					}
					if (B_o != 0)
					{
						B = sessionCount[activePath + 4 * i];
						cB = sessionCount[activePath + 4 * i + 1];
						D = sessionCount[activePath + 4 * i + 2];
						d = sessionCount[activePath + 4 * i + 3];

						B = (byte)((cB_o + B - (((2 * Math.Min(cB_o * d, B * B_o) + 255) >> 8))));
						cB = (byte)((b + cB - (((2 * Math.Min(b * d, cB * B_o) + 255) >> 8))));
						D = (byte)((H + D - (((2 * Math.Min(H * d, D * B_o) + 255) >> 8))));
						d = (byte)((B_o + d - ((B_o * d + 255) >> 8)));
						sessionCount[activePath + 4 * i] = B;
						sessionCount[activePath + 4 * i + 1] = cB;
						sessionCount[activePath + 4 * i + 2] = D;
						sessionCount[activePath + 4 * i + 3] = d;
					}
				}
			}
		}
	}
}
