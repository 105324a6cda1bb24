/*
 * Blends a source colour into a pixel buffer in place under a per-pixel mask, using an exclusion
 * blend for colour and a source-over union for alpha. The four overloads take packed-int or
 * four-byte pixels, and each is fed either a per-pixel source buffer or a single packed colour.
 * Every overload follows the same steps: skip zero mask bytes, scale the source by the mask, skip
 * zero alpha, then blend and write back. Only the destination array is changed.
 */
using MathUtilities;
using Binding;
using UIKit;
using CoreGraphics;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class VectorDesigner: ViewTable
	{
		public VectorDesigner()
			: base()
		{

		}

		/// <summary>
		/// Pixel i uses the destination at activePath + i, the source at optionsCollection + i and
		/// the mask at logToken + i. No range check is made first, so running past an array end
		/// throws IndexOutOfRangeException.
		/// </summary>
		internal override void PrintTeltanex(int[] sessionCount, int activePath, int filterInitialized, int[] parentQuery,
			int optionsCollection, byte[] parentFilter, int logToken)
		{
			unsafe{

				byte i1, r1, g1, b1, a, r, g, b;

				for (int i = 0; i < filterInitialized; i++)
				{
					if (parentFilter[logToken + i] != 0)
					{
						a = (byte)((parentQuery[optionsCollection + i] >> 24) & 0xFF);
						r = (byte)((parentQuery[optionsCollection + i] >> 16) & 0xFF);
						g = (byte)((parentQuery[optionsCollection + i] >> 8) & 0xFF);
						b = (byte)((parentQuery[optionsCollection + i] >> 0) & 0xFF);

						// Each channel becomes (x*m + 255) >> 8, so 200 under mask 128 gives
						// (25600+255)>>8 = 100. At m = 255 the formula returns x unchanged, so
						// skipping it changes nothing.
						if (parentFilter[logToken + i] < 255)
						{
							r = (byte)(((r * parentFilter[logToken + i]) + 0xff) >> 8);
							g = (byte)(((g * parentFilter[logToken + i]) + 0xff) >> 8);
							b = (byte)(((b * parentFilter[logToken + i]) + 0xff) >> 8);
							a = (byte)(((a * parentFilter[logToken + i]) + 0xff) >> 8);
						}

						// (a*m + 255) >> 8 is zero only when a*m is zero, so this skips exactly
						// the pixels whose source alpha is zero.
						if (a != 0)
						{
							// The destination uses the source's layout: r1 holds its alpha byte,
							// and g1, b1 and i1 hold its colour bytes.
							r1 = (byte)((sessionCount[activePath + i] >> 24) & 0xFF);
							g1 = (byte)((sessionCount[activePath + i] >> 16) & 0xFF);
							b1 = (byte)((sessionCount[activePath + i] >> 8) & 0xFF);
							i1 = (byte)((sessionCount[activePath + i] >> 0) & 0xFF);

							byte r_l = (byte)(0xFF - r1);
							byte a_i = (byte)(0xFF - a);

							// The r1 and r_l terms sum to 255s and the a and a_i terms to 255d,
							// leaving (255s + 255d - 2sd + 255) >> 8, an exclusion blend. For
							// example, s=255 with d=0 gives 255, and s=d=255 gives 0.
							g1 = (byte)(((r * r1) + (g1 * a) - (2 * r * g1) + (r * r_l) + (g1 * a_i) + 255) >> 8);
							b1 = (byte)(((g * r1) + (b1 * a) - (2 * g * b1) + (g * r_l) + (b1 * a_i) + 255) >> 8);
							i1 = (byte)(((b * r1) + (i1 * a) - (2 * b * i1) + (b * r_l) + (i1 * a_i) + 255) >> 8);
							// Alpha becomes a + r1 - a*r1/255, rounded: a = r1 = 128 gives 128 +
							// 128 - 64 = 192. This must follow the colour lines, which still need
							// the old destination alpha.
							r1 = (byte)(a + r1 - (((a * r1) + 0xff) >> 8));

							// Repacks in the layout it was read from. The fields never overlap, so
							// the sum equals a bitwise or even when r1 << 24 sets the sign bit.
							sessionCount[activePath + i] = (r1 << 24) + (g1 << 16) + (b1 << 8) + i1;
						}
					}
				}

			}
		}

		/// <summary>
		/// Same steps as the per-pixel overload, but the one packed colour parentQuery serves every
		/// pixel, with the mask read from optionsCollection at parentFilter + i.
		/// </summary>
		internal override void PrintTeltanex(int[] sessionCount, int activePath, int filterInitialized, int parentQuery,
			byte[] optionsCollection, int parentFilter)
		{
			unsafe
			{

				byte i1, r1, g1, b1, a, r, g, b;


				for (int i = 0; i < filterInitialized; i++)
				{
					if (optionsCollection[parentFilter + i] != 0)
					{
						// Unpacked inside the loop because the mask scaling below overwrites a, r,
						// g and b on each pass.
						a = (byte)((parentQuery >> 24) & 0xFF);
						r = (byte)((parentQuery >> 16) & 0xFF);
						g = (byte)((parentQuery >> 8) & 0xFF);
						b = (byte)((parentQuery >> 0) & 0xFF);

						if (optionsCollection[parentFilter + i] < 255)
						{
							r = (byte)(((r * optionsCollection[parentFilter + i]) + 0xff) >> 8);
							g = (byte)(((g * optionsCollection[parentFilter + i]) + 0xff) >> 8);
							b = (byte)(((b * optionsCollection[parentFilter + i]) + 0xff) >> 8);
							a = (byte)(((a * optionsCollection[parentFilter + i]) + 0xff) >> 8);
						}

						if (a != 0)
						{
							r1 = (byte)((sessionCount[activePath + i] >> 24) & 0xFF);
							g1 = (byte)((sessionCount[activePath + i] >> 16) & 0xFF);
							b1 = (byte)((sessionCount[activePath + i] >> 8) & 0xFF);
							i1 = (byte)((sessionCount[activePath + i] >> 0) & 0xFF);

							byte r_l = (byte)(0xFF - r1);
							byte a_i = (byte)(0xFF - a);

							g1 = (byte)(((r * r1) + (g1 * a) - (2 * r * g1) + (r * r_l) + (g1 * a_i) + 255) >> 8);
							b1 = (byte)(((g * r1) + (b1 * a) - (2 * g * b1) + (g * r_l) + (b1 * a_i) + 255) >> 8);
							i1 = (byte)(((b * r1) + (i1 * a) - (2 * b * i1) + (b * r_l) + (i1 * a_i) + 255) >> 8);
							r1 = (byte)(a + r1 - (((a * r1) + 0xff) >> 8));

							sessionCount[activePath + i] = (r1 << 24) + (g1 << 16) + (b1 << 8) + i1;
						}
					}
				}
			}
		}

		/// <summary>
		/// Four bytes per pixel: pixel p occupies bytes 4p to 4p+3 after each buffer's offset,
		/// while the mask stays one byte per pixel at logToken + p.
		/// </summary>
		internal override void PrintTeltanex(byte[] sessionCount, int activePath, int filterInitialized,
			byte[] parentQuery, int optionsCollection, byte[] parentFilter, int logToken)
		{
			unsafe{

				byte i, r1, g1, b1, a, r, g, b;

				for (int p = 0; p < filterInitialized; p++)
				{
					if (parentFilter[logToken + p] != 0)
					{
						r = parentQuery[optionsCollection + 4 * p + 0];
						g = parentQuery[optionsCollection + 4 * p + 1];
						b = parentQuery[optionsCollection + 4 * p + 2];
						a = parentQuery[optionsCollection + 4 * p + 3];

						if (parentFilter[logToken + p] < 255)
						{
							r = (byte)(((r * parentFilter[logToken + p]) + 0xff) >> 8);
							g = (byte)(((g * parentFilter[logToken + p]) + 0xff) >> 8);
							b = (byte)(((b * parentFilter[logToken + p]) + 0xff) >> 8);
							a = (byte)(((a * parentFilter[logToken + p]) + 0xff) >> 8);
						}

						if (a != 0)
						{
							// Both buffers hold red, green, blue and alpha bytes in that order, so
							// the destination alpha is the fourth byte, kept in r1.
							g1 = sessionCount[activePath + 4 * p + 0];
							b1 = sessionCount[activePath + 4 * p + 1];
							i = sessionCount[activePath + 4 * p + 2];
							r1 = sessionCount[activePath + 4 * p + 3];

							byte r_l = (byte)(0xFF - r1);
							byte a_i = (byte)(0xFF - a);

							g1 = (byte)(((r * r1) + (g1 * a) - (2 * r * g1) + (r * r_l) + (g1 * a_i) + 255) >> 8);
							b1 = (byte)(((g * r1) + (b1 * a) - (2 * g * b1) + (g * r_l) + (b1 * a_i) + 255) >> 8);
							i = (byte)(((b * r1) + (i * a) - (2 * b * i) + (b * r_l) + (i * a_i) + 255) >> 8);
							r1 = (byte)(a + r1 - (((a * r1) + 0xff) >> 8));

							sessionCount[activePath + 4 * p + 0] = g1;
							sessionCount[activePath + 4 * p + 1] = b1;
							sessionCount[activePath + 4 * p + 2] = i;
							sessionCount[activePath + 4 * p + 3] = r1;
						}
					}
				}
			}
		}

		internal override void PrintTeltanex(byte[] sessionCount, int activePath, int filterInitialized,
			int parentQuery, byte[] optionsCollection, int parentFilter)
		{
			unsafe{


				byte i, r1, g1, b1, a, r, g, b;

				for (int p = 0; p < filterInitialized; p++)
				{
					if (optionsCollection[parentFilter + p] != 0)
					{
						// The packed colour carries alpha in its top byte, yet it is blended into
						// bytes that keep alpha last.
						a = (byte)((parentQuery >> 24) & 0xFF);
						r = (byte)((parentQuery >> 16) & 0xFF);
						g = (byte)((parentQuery >> 8) & 0xFF);
						b = (byte)((parentQuery >> 0) & 0xFF);

						if (optionsCollection[parentFilter + p] < 255)
						{
							r = (byte)(((r * optionsCollection[parentFilter + p]) + 0xff) >> 8);
							g = (byte)(((g * optionsCollection[parentFilter + p]) + 0xff) >> 8);
							b = (byte)(((b * optionsCollection[parentFilter + p]) + 0xff) >> 8);
							a = (byte)(((a * optionsCollection[parentFilter + p]) + 0xff) >> 8);
						}

						if (a != 0)
						{
							g1 = sessionCount[activePath + 4 * p + 0];
							b1 = sessionCount[activePath + 4 * p + 1];
							i = sessionCount[activePath + 4 * p + 2];
							r1 = sessionCount[activePath + 4 * p + 3];

							byte r_l = (byte)(0xFF - r1);
							byte a_i = (byte)(0xFF - a);

							g1 = (byte)(((r * r1) + (g1 * a) - (2 * r * g1) + (r * r_l) + (g1 * a_i) + 255) >> 8);
							b1 = (byte)(((g * r1) + (b1 * a) - (2 * g * b1) + (g * r_l) + (b1 * a_i) + 255) >> 8);
							i = (byte)(((b * r1) + (i * a) - (2 * b * i) + (b * r_l) + (i * a_i) + 255) >> 8);
							r1 = (byte)(a + r1 - (((a * r1) + 0xff) >> 8));

							sessionCount[activePath + 4 * p + 0] = g1;
							sessionCount[activePath + 4 * p + 1] = b1;
							sessionCount[activePath + 4 * p + 2] = i;
							sessionCount[activePath + 4 * p + 3] = r1;
						}
					}
				}
			}
		}

	}
}
