/*
 * Composites source pixels onto destination buffers in place, with every source at half strength:
 * the source alpha is divided by 2 before blending, after or before any per-pixel coverage byte is
 * applied. Each method name has two overloads: one reads a run of source pixels at an offset, the
 * other takes a single packed color, and both weight each pixel by a coverage byte array read at
 * its own offset. CheckClient writes packed ARGB Int32 pixels or 4-byte R, G, B, A pixels,
 * LoadConfig writes 2-byte value/alpha pixels, AttachDevice writes single-byte pixels and
 * OrderPage writes 3-byte RGB pixels. Where the destination carries alpha, the source is laid over
 * it, and the result alpha and a rescaled source weight are computed in doubles.
 */
using System;
using MivaFen;
using MivaFen.Graphics.DeviceIndependent;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// The class holds no state: the constructor does nothing and each override works only on its
	/// arguments.
	/// </summary>
	class MemoryLoader : TreeNodeSerializer
	{
		public MemoryLoader()
		{ }

		/// <summary>
		/// Blends urlCount packed ARGB pixels from rootQuery, starting at address, into
		/// wrapperHeader, starting at syncObjectCollection. Each pixel is weighted by the coverage
		/// byte childPath[firstId + i].
		/// </summary>
		internal override void CheckClient(Int32[] wrapperHeader, Int32 syncObjectCollection, Int32 urlCount, Int32[] rootQuery, Int32 address, Byte[] childPath, Int32 firstId)
		{
			Int32 iterator;
			Double source_alpha;
			Double invers_source_alpha;
			Byte alpha, red, green, blue;
			Byte srcRed, srcGreen, srcBlue;
			Byte newSrcAlpha;
			for (iterator = 0; iterator < urlCount; iterator++)
			{
				// The coverage-scaled source alpha uses (a * c + 255) >> 8 to approximate a * c /
				// 255: for a = 200 and c = 255 it gives 51255 >> 8 = 200. The & 0xFF is needed
				// because >> on Int32 sign-extends when alpha is 128 or more.
				newSrcAlpha = (Byte)((((rootQuery[address + iterator] >> 24) & 0xFF) * childPath[firstId + iterator] + 0x00FF) >> 8);

				// Halving makes every source land at half opacity, so the 200 above becomes 100.
				newSrcAlpha /= 2;

				// Skipping a zero alpha leaves the destination pixel bit-for-bit unchanged and
				// keeps source_alpha, and so result_alpha below, above zero.
				if (newSrcAlpha != 0)
				{
					if (newSrcAlpha == 0xFF)
					{
						wrapperHeader[syncObjectCollection + iterator] = rootQuery[address + iterator];
					}
					else
					{
						srcRed = ((Byte)((rootQuery[address+iterator] >> 16) & 0xFF));
						srcGreen = ((Byte)((rootQuery[address+iterator] >> 8) & 0xFF));
						srcBlue = ((Byte)(rootQuery[address+iterator] & 0xFF));
						red = ((Byte)((wrapperHeader[syncObjectCollection+iterator] >> 16) & 0xFF));
						green = ((Byte)((wrapperHeader[syncObjectCollection+iterator] >> 8) & 0xFF));
						blue = ((Byte)(wrapperHeader[syncObjectCollection+iterator] & 0xFF));
						alpha = ((Byte)((wrapperHeader[syncObjectCollection+iterator] >> 24) & 0xFF));

						// In the running example, 100 / 255 is about 0.392.
						source_alpha = newSrcAlpha / (Double)0xFF;

						// An opaque backdrop stays opaque and keeps the plain source weight.
						// Otherwise the alphas combine as a + b - a*b: a backdrop of 128 (about
						// 0.502) with a source of 0.392 gives about 0.697, stored as 177.
						if (alpha != 255)
						{
							double backdrop_alpha = alpha / 255.0;
							double result_alpha = backdrop_alpha + source_alpha - backdrop_alpha * source_alpha;

							alpha = (Byte)(result_alpha * 255.0);

							// Dividing by result_alpha turns the source weight into its share of
							// the combined coverage, about 0.563 in the example. result_alpha is
							// at least source_alpha, so the weight stays within 0..1.
							source_alpha /= result_alpha;
						}

						invers_source_alpha = 1.0 - source_alpha;

						// Each channel is a convex mix of backdrop and source, so the double stays
						// within 0..255 and the Byte cast truncates its fraction.
						blue = (Byte)(blue * invers_source_alpha + srcBlue * source_alpha);
						green = (Byte)(green * invers_source_alpha + srcGreen * source_alpha);
						red = (Byte)(red * invers_source_alpha + srcRed * source_alpha);

						// This repacks in the same ARGB layout. For alpha 128 or more the shifted
						// byte sets the sign bit, so the stored Int32 is negative, which the &
						// 0xFF masks on unpacking undo.
						wrapperHeader[syncObjectCollection+iterator] = (((Int32)alpha << 24) + ((Int32)red << 16) + ((Int32)green << 8) + blue);
					}
				}
			}
		}

		/// <summary>
		/// This is the same blend as the array overload, but one packed ARGB color is used for
		/// every pixel and only the coverage byte changes per pixel. The color channels are
		/// unpacked once before the loop.
		/// </summary>
		internal override void CheckClient(Int32[] wrapperHeader, Int32 syncObjectCollection, Int32 urlCount, Int32 rootQuery, Byte[] address, Int32 childPath)
		{
			Byte newSrcAlpha;
			Byte alpha, red, green, blue;
			Byte srcRed = ((Byte)((rootQuery >> 16) & 0xFF));
			Byte srcGreen = ((Byte)((rootQuery >> 8) & 0xFF));
			Byte srcBlue = ((Byte)(rootQuery & 0xFF));
			Double source_alpha;
			Double invers_source_alpha;
			Int32 iterator;

			for (iterator = 0; iterator < urlCount; iterator++)
			{
				// The color alpha is multiplied by coverage and then halved on the next line, in
				// the same order as the per-pixel overload.
				newSrcAlpha = (Byte)((((rootQuery >> 24) & 0xFF) * address[childPath + iterator] + 0x00FF) >> 8);

				newSrcAlpha /= 2;

				if (newSrcAlpha != 0)
				{
					if (newSrcAlpha == 0xFF)
					{
						wrapperHeader[syncObjectCollection + iterator] = rootQuery;
					}
					else
					{
						red = ((Byte)((wrapperHeader[syncObjectCollection+iterator] >> 16) & 0xFF));
						green = ((Byte)((wrapperHeader[syncObjectCollection+iterator] >> 8) & 0xFF));
						blue = ((Byte)(wrapperHeader[syncObjectCollection+iterator] & 0xFF));
						alpha = ((Byte)((wrapperHeader[syncObjectCollection+iterator] >> 24) & 0xFF));

						source_alpha = newSrcAlpha / (Double)0xFF;

						if (alpha != 255)
						{
							double backdrop_alpha = alpha / 255.0;
							double result_alpha = backdrop_alpha + source_alpha - backdrop_alpha * source_alpha;

							alpha = (Byte)(result_alpha * 255.0);

							source_alpha /= result_alpha;
						}

						invers_source_alpha = 1.0 - source_alpha;

						blue = (Byte)(blue * invers_source_alpha + srcBlue * source_alpha);
						green = (Byte)(green * invers_source_alpha + srcGreen * source_alpha);
						red = (Byte)(red * invers_source_alpha + srcRed * source_alpha);

						wrapperHeader[syncObjectCollection+iterator] = (((Int32)alpha << 24) + ((Int32)red << 16) + ((Int32)green << 8) + blue);
					}
				}
			}
		}

		/// <summary>
		/// In this byte-buffer variant, destination and source both hold 4 bytes per pixel in R, G,
		/// B, A order, so pixel i starts at offset + 4 * i. Zero-coverage pixels are skipped before
		/// any source byte is read.
		/// </summary>
		internal override void CheckClient(Byte[] wrapperHeader, Int32 syncObjectCollection, Int32 urlCount, Byte[] rootQuery, Int32 address, Byte[] childPath, Int32 firstId)
		{
			
			Int32 iterator;
			double source_alpha;
			double invers_source_alpha;

			Byte alpha, red, green, blue;
			Byte srcAlpha;
			Byte srcRed, srcGreen, srcBlue;

			for (iterator = 0; iterator < urlCount; iterator++)
			{
				if (childPath[firstId + iterator] != 0)
				{

					srcAlpha = rootQuery[address + 4 * iterator + 3];

					// Here the source alpha is halved before coverage is applied, the reverse of
					// the order in the Int32 overloads.
					srcAlpha /= 2;

					if (srcAlpha != 0)
					{
						srcRed = rootQuery[address + 4 * iterator];
						srcGreen = rootQuery[address + 4 * iterator + 1];
						srcBlue = rootQuery[address + 4 * iterator + 2];
						red = wrapperHeader[syncObjectCollection + 4 * iterator];
						green = wrapperHeader[syncObjectCollection + 4 * iterator + 1];
						blue = wrapperHeader[syncObjectCollection + 4 * iterator + 2];
						alpha = wrapperHeader[syncObjectCollection + 4 * iterator + 3];

						// Coverage and halved alpha are both in 0..255, so dividing twice by 255
						// gives a weight in 0..1. Coverage 128 with a source alpha of 255 (halved
						// to 127) gives 16256 / 65025, about 0.25.
						source_alpha = (childPath[firstId + iterator] * srcAlpha) / 255.0 / 255.0;

						if (alpha != 255)
						{
							double backdrop_alpha = alpha / 255.0;
							double result_alpha = backdrop_alpha + source_alpha - backdrop_alpha * source_alpha;

							alpha = (Byte)(result_alpha * 255.0);

							source_alpha /= result_alpha;
						}

						invers_source_alpha = 1.0 - source_alpha;

						blue = (Byte)(blue * invers_source_alpha + srcBlue * source_alpha);
						green = (Byte)(green * invers_source_alpha + srcGreen * source_alpha);
						red = (Byte)(red * invers_source_alpha + srcRed * source_alpha);

						// The channels go back in R, G, B, A order, so the destination keeps its
						// layout.
						wrapperHeader[syncObjectCollection + 4 * iterator] = red;
						wrapperHeader[syncObjectCollection + 4 * iterator+1] = green;
						wrapperHeader[syncObjectCollection + 4 * iterator+2] = blue;
						wrapperHeader[syncObjectCollection + 4 * iterator+3] = alpha;
					}
				}
			}
		}

		/// <summary>
		/// This is the single-color form of the byte-buffer blend: the color arrives packed as ARGB
		/// in an Int32 and is written into 4-byte R, G, B, A pixels.
		/// </summary>
		internal override void CheckClient(Byte[] wrapperHeader, Int32 syncObjectCollection, Int32 urlCount, Int32 rootQuery, Byte[] address, Int32 childPath)
		{
			Byte srcRed = ((Byte)((rootQuery >> 16) & 0xFF));
			Byte srcGreen = ((Byte)((rootQuery >> 8) & 0xFF));
			Byte srcBlue = ((Byte)(rootQuery & 0xFF));

			Int32 iterator;

			Byte alpha, red, green, blue;
			Byte srcAlpha;
			double source_alpha;
			double invers_source_alpha;

			for (iterator = 0; iterator < urlCount; iterator++)
			{
				if (address[childPath + iterator] != 0)
				{
					srcAlpha = ((Byte)((rootQuery >> 24) & 0xFF));

					srcAlpha /= 2;

					if (srcAlpha != 0)
					{
						// The halved alpha is multiplied by coverage with the same +255 >> 8
						// rounding as the Int32 overloads: 127 at coverage 255 gives (32385 + 255)
						// >> 8 = 127. With both factors at least 1, the +255 keeps the result at
						// least 1.
						srcAlpha = ((Byte)((srcAlpha * address[childPath + iterator]+0x00FF) >> 8));

						if (srcAlpha == 0xFF)
						{
							wrapperHeader[syncObjectCollection + 4 * iterator] = srcRed;
							wrapperHeader[syncObjectCollection + 4 * iterator+1] = srcGreen;
							wrapperHeader[syncObjectCollection + 4 * iterator+2] = srcBlue;
							wrapperHeader[syncObjectCollection + 4 * iterator+3] = srcAlpha;

						}
						else
						{
							red = wrapperHeader[syncObjectCollection + 4 * iterator];
							green = wrapperHeader[syncObjectCollection + 4 * iterator + 1];
							blue = wrapperHeader[syncObjectCollection + 4 * iterator + 2];
							alpha = wrapperHeader[syncObjectCollection + 4 * iterator + 3];

							// Coverage is already folded into srcAlpha, so only one division by
							// 255 is needed.
							source_alpha = srcAlpha / 255.0;

							if (alpha != 255)
							{
								double backdrop_alpha = alpha / 255.0;
								double result_alpha = backdrop_alpha + source_alpha - backdrop_alpha * source_alpha;

								alpha = (Byte)(result_alpha * 255.0);

								source_alpha /= result_alpha;
							}

							invers_source_alpha = 1.0 - source_alpha;

							blue = (Byte)(blue * invers_source_alpha + srcBlue * source_alpha);
							green = (Byte)(green * invers_source_alpha + srcGreen * source_alpha);
							red = (Byte)(red * invers_source_alpha + srcRed * source_alpha);

							wrapperHeader[syncObjectCollection + 4 * iterator] = red;
							wrapperHeader[syncObjectCollection + 4 * iterator+1] = green;
							wrapperHeader[syncObjectCollection + 4 * iterator+2] = blue;
							wrapperHeader[syncObjectCollection + 4 * iterator+3] = alpha;
						}
					}
				}
			}
		}

		/// <summary>
		/// Blends into a one-byte-per-pixel destination from a source with two bytes per pixel, the
		/// value first and its alpha second. The destination has no alpha, so the result is a plain
		/// weighted mix of the two values.
		/// </summary>
		internal override void AttachDevice(Byte[] wrapperHeader, Int32 syncObjectCollection, Int32 urlCount, Byte[] rootQuery, Int32 address, Byte[] childPath, Int32 firstId)
		{
			Int32 iterator;
			Byte alpha;
			Byte newSrcAlpha, srcRed;
			double source_alpha;
			double invers_source_alpha;

			for (iterator = 0; iterator < urlCount; iterator++)
			{
				if (childPath[firstId + iterator] != 0)
				{
					newSrcAlpha = rootQuery[address + 2 * iterator + 1];

					newSrcAlpha /= 2;

					if (newSrcAlpha != 0)
					{
						srcRed = rootQuery[address + 2 * iterator];
						// This local holds the destination's single value byte, not an alpha.
						alpha = wrapperHeader[syncObjectCollection + iterator];

						// The weight is computed as in the 4-byte overload: coverage times halved
						// alpha, divided by 255 squared.
						source_alpha = (childPath[firstId + iterator] * newSrcAlpha) / 255.0 / 255.0;
						invers_source_alpha = 1.0 - source_alpha;

						alpha = (Byte)(alpha * invers_source_alpha + srcRed * source_alpha);

						wrapperHeader[syncObjectCollection + iterator] = alpha;
					}
				}
			}
		}

		/// <summary>
		/// In this single-color form, the value sits in the low byte of rootQuery and its alpha in
		/// bits 8 to 15.
		/// </summary>
		internal override void AttachDevice(Byte[] wrapperHeader, Int32 syncObjectCollection, Int32 urlCount, Int32 rootQuery, Byte[] address, Int32 childPath)
		{
			Byte alpha;
			Byte srcAlpha = (Byte)((rootQuery >> 8) & 0xFF);
			Byte newSrcAlpha;
			Byte srcRed = (Byte)(rootQuery & 0xFF);
			Int32 iterator;
			double source_alpha;
			double invers_source_alpha;

			for (iterator = 0; iterator < urlCount; iterator++)
			{
				if (address[childPath + iterator] != 0)
				{
					// The halved alpha depends only on the color, so it is the same for every
					// pixel. A color alpha of 0 or 1 halves to 0, and then the call writes
					// nothing.
					newSrcAlpha = (Byte)(srcAlpha / 2);

					if (newSrcAlpha != 0)
					{
						alpha = wrapperHeader[syncObjectCollection + iterator];

						source_alpha = (address[childPath + iterator] * newSrcAlpha) / 255.0 / 255.0;
						invers_source_alpha = 1.0 - source_alpha;

						alpha = (Byte)(alpha * invers_source_alpha + srcRed * source_alpha);

						wrapperHeader[syncObjectCollection + iterator] = alpha;
					}
				}
			}
		}

		/// <summary>
		/// Both sides hold two bytes per pixel, value then alpha. The value is blended, and the
		/// destination alpha is updated with the same a + b - a*b rule as the 4-channel overloads.
		/// </summary>
		internal override void LoadConfig(Byte[] wrapperHeader, Int32 syncObjectCollection, Int32 urlCount, Byte[] rootQuery, Int32 address, Byte[] childPath, Int32 firstId)
		{
			Byte alpha, red;
			Byte newSrcAlpha, srcRed;
			double source_alpha;
			double invers_source_alpha;
			Int32 iterator;
			
			for (iterator = 0; iterator < urlCount; iterator++)
			{
				if (childPath[firstId + iterator] != 0)
				{
					newSrcAlpha = rootQuery[address + 2 * iterator + 1];

					newSrcAlpha /= 2;

					if (newSrcAlpha != 0)
					{
						srcRed = rootQuery[address + 2 * iterator];
						red = wrapperHeader[syncObjectCollection + 2 * iterator];
						alpha = wrapperHeader[syncObjectCollection + 2 * iterator + 1];


						source_alpha = (childPath[firstId + iterator] * newSrcAlpha) / 255.0 / 255.0;

						// An opaque destination keeps alpha 255 and the unscaled weight. Otherwise
						// the combined alpha is stored and the weight is rescaled by it.
						if (alpha != 255)
						{
							double backdrop_alpha = alpha / 255.0;
							double result_alpha = backdrop_alpha + source_alpha - backdrop_alpha * source_alpha;

							alpha = (Byte)(result_alpha * 255.0);

							source_alpha /= result_alpha;
						}

						invers_source_alpha = 1.0 - source_alpha;

						red = (Byte)(red * invers_source_alpha + (srcRed * source_alpha));

						wrapperHeader[syncObjectCollection + 2 * iterator] = red;
						wrapperHeader[syncObjectCollection + 2 * iterator + 1] = alpha;
					}
				}
			}
		}

		/// <summary>
		/// This is the single-color form of the two-byte blend: the color's value is in the low
		/// byte of rootQuery and its alpha in bits 8 to 15.
		/// </summary>
		internal override void LoadConfig(Byte[] wrapperHeader, Int32 syncObjectCollection, Int32 urlCount, Int32 rootQuery, Byte[] address, Int32 childPath)
		{
			Byte alpha, red;
			Byte srcAlpha = ((Byte)((rootQuery >> 8) & 0xFF));
			Byte newSrcAlpha;
			Byte srcRed = ((Byte)(rootQuery & 0xFF));
			Int32 iterator;
			double source_alpha;
			double invers_source_alpha;

			for (iterator = 0; iterator < urlCount; iterator++)
			{
				if (address[childPath + iterator] != 0)
				{
					newSrcAlpha = (Byte)(srcAlpha / 2);

					if (newSrcAlpha != 0)
					{
						red = wrapperHeader[syncObjectCollection + 2 * iterator];
						alpha = wrapperHeader[syncObjectCollection + 2 * iterator + 1];

						source_alpha = (address[childPath + iterator] * newSrcAlpha) / 255.0 / 255.0;

						if (alpha != 255)
						{
							double backdrop_alpha = alpha / 255.0;
							double result_alpha = backdrop_alpha + source_alpha - backdrop_alpha * source_alpha;

							alpha = (Byte)(result_alpha * 255.0);

							source_alpha /= result_alpha;
						}

						invers_source_alpha = 1.0 - source_alpha;

						red = (Byte)(red * invers_source_alpha + (srcRed * source_alpha));

						wrapperHeader[syncObjectCollection + 2 * iterator] = red;
						wrapperHeader[syncObjectCollection + 2 * iterator + 1] = alpha;
					}
				}
			}
		}

		/// <summary>
		/// Blends 4-byte R, G, B, A source pixels into a 3-byte R, G, B destination, so pixel i is
		/// at 4 * i in the source but at 3 * i in the destination. The destination is treated as
		/// opaque: no result alpha is computed and the weight is used without rescaling.
		/// </summary>
		internal override void OrderPage(Byte[] wrapperHeader, Int32 syncObjectCollection, Int32 urlCount, Byte[] rootQuery, Int32 address, Byte[] childPath, Int32 firstId)
		{
			Int32 iterator;
			double source_alpha;
			double invers_source_alpha;
			Byte red, green, blue;
			Byte srcRed, srcGreen, srcBlue;
			Byte alpha;

			for (iterator = 0; iterator < urlCount; iterator++)
			{
				if (childPath[firstId + iterator] != 0)
				{
					// This local holds the source alpha, which is halved next.
					alpha = rootQuery[address + 4 * iterator + 3];

					alpha /= 2;

					if (alpha != 0)
					{
						srcRed = rootQuery[address + 4 * iterator];
						srcGreen = rootQuery[address + 4 * iterator + 1];
						srcBlue = rootQuery[address + 4 * iterator + 2];
						red = wrapperHeader[syncObjectCollection + 3 * iterator];
						green = wrapperHeader[syncObjectCollection + 3 * iterator + 1];
						blue = wrapperHeader[syncObjectCollection + 3 * iterator + 2];

						source_alpha = (childPath[firstId+iterator] * alpha) / 255.0 / 255.0;

						invers_source_alpha = 1.0 - source_alpha;

						blue = ((Byte)(blue * invers_source_alpha + srcBlue * source_alpha));
						green = ((Byte)(green * invers_source_alpha + srcGreen * source_alpha));
						red = ((Byte)(red * invers_source_alpha + srcRed * source_alpha));

						wrapperHeader[syncObjectCollection + 3 * iterator] = red;
						wrapperHeader[syncObjectCollection + 3 * iterator + 1] = green;
						wrapperHeader[syncObjectCollection + 3 * iterator + 2] = blue;
					}
				}
			}
		}

		/// <summary>
		/// Blends one packed ARGB color into 3-byte RGB pixels, weighting each pixel by coverage
		/// times the halved color alpha.
		/// </summary>
		internal override void OrderPage(Byte[] wrapperHeader, Int32 syncObjectCollection, Int32 urlCount, Int32 rootQuery, Byte[] address, Int32 childPath)
		{
			Byte srcAlpha = ((Byte)((rootQuery >> 24) & 0xFF));
			Byte srcRed = ((Byte)((rootQuery >> 16) & 0xFF));
			Byte srcGreen = ((Byte)((rootQuery >> 8) & 0xFF));
			Byte srcBlue = ((Byte)(rootQuery & 0xFF));
			Byte alpha;

			Int32 iterator;
			double source_alpha;
			double invers_source_alpha;
			Byte red, green, blue;

			for (iterator = 0; iterator < urlCount; iterator++)
			{
				if (address[childPath + iterator] != 0)
				{
					alpha = (Byte)(srcAlpha / 2);

					if (alpha != 0)
					{
						red = wrapperHeader[syncObjectCollection + 3 * iterator];
						green = wrapperHeader[syncObjectCollection + 3 * iterator + 1];
						blue = wrapperHeader[syncObjectCollection + 3 * iterator + 2];

						source_alpha = (address[childPath + iterator] * alpha) / 255.0 / 255.0;

						invers_source_alpha = 1.0 - source_alpha;

						blue = ((Byte)(blue * invers_source_alpha + srcBlue * source_alpha));
						green = ((Byte)(green * invers_source_alpha + srcGreen * source_alpha));
						red = ((Byte)(red * invers_source_alpha + srcRed * source_alpha));

						wrapperHeader[syncObjectCollection + 3 * iterator] = red;
						wrapperHeader[syncObjectCollection + 3 * iterator + 1] = green;
						wrapperHeader[syncObjectCollection + 3 * iterator + 2] = blue;
					}
				}
			}
		}
	}
}
