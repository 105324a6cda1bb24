/*
 * Composites a masked source, either one value per pixel or a single packed color, onto a
 * destination buffer using a three-case soft-light formula per color channel, computed in doubles.
 * The BatchBuildTeltanex overloads cover packed ARGB ints and 4-byte R,G,B,A buffers.
 * DeployDatabase writes into 3-byte RGB pixels that are treated as opaque. Each pixel's mask byte
 * scales the source before blending, and a zero mask or a zero scaled source alpha leaves that
 * pixel untouched. The result alpha is the union of source and destination alpha, and colors are
 * rounded back to bytes.
 */
using System;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Overrides the AspectService batch hooks and adds no fields. Each call writes only the count
	/// pixels from destinationOffset onward.
	/// </summary>
	internal class AddinLoader : AspectService
	{
		public AddinLoader ()
			: base ()
		{
		}


		/// <summary>
		/// Source pixels are packed ARGB ints, with alpha in bits 24–31 followed by red, green and
		/// blue. Source, destination and mask are read at the same index i, each counted from its
		/// own offset.
		/// </summary>
		internal override void BatchBuildTeltanex (int[] destination, int destinationOffset, int count,
			int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			int i;
			byte u, v, w, x, sa, sr, sg, sb;
			// cr, cg, cb and ca hold the source channels scaled by coverage into 0..1. r, g, b and
			// da hold the destination channels in 0..1.
			double cr, cg, cb, ca, r, g, b, da;

			for (i = 0; i < count; i++)
			{
				// A zero mask byte means no coverage, so the pixel is skipped without reading the
				// source or the destination.
				if (mask[maskOffset + i] != 0)
				{
					sa = (byte) ((source[sourceOffset + i] >> 24) & 0xFF);
					sr = (byte) ((source[sourceOffset + i] >> 16) & 0xFF);
					sg = (byte) ((source[sourceOffset + i] >> 8) & 0xFF);
					sb = (byte) (source[sourceOffset + i] & 0xFF);

					// Dividing by 65025 (255·255) normalizes the channel and the mask at once. For
					// example, sr=200 gives cr≈0.784 at mask 255 and ≈0.394 at mask 128.
					cr = sr * mask[maskOffset + i] / 65025.0;
					cg = sg * mask[maskOffset + i] / 65025.0;
					cb = sb * mask[maskOffset + i] / 65025.0;
					ca = sa * mask[maskOffset + i] / 65025.0;

					// A fully transparent scaled source leaves the destination pixel exactly as it
					// was.
					if (ca > 0.0)
					{
						u = (byte) ((destination[destinationOffset + i] >> 24) & 0xFF);
						v = (byte) ((destination[destinationOffset + i] >> 16) & 0xFF);
						w = (byte) ((destination[destinationOffset + i] >> 8) & 0xFF);
						x = (byte) (destination[destinationOffset + i] & 0xFF);

						r = v / 255.0;
						g = w / 255.0;
						b = x / 255.0;
						// A zero destination alpha is replaced by 1, so r/da and Math.Sqrt(r/da)
						// never divide by zero; da is then 1/255.
						da = (u == 0 ? 1 : u) / 255.0;

						// The integer alpha used for the final alpha union is scaled by coverage
						// with (a·m + 255) >> 8 as a fast a·m/255. For example, sa=200 at mask 128
						// gives 25855 >> 8 = 100. ca was already taken from the unscaled sa, so
						// the order matters. At mask 255 the step would return sa unchanged, so it
						// is skipped.
						if (mask[maskOffset + i] < 255)
						{
							sa = (byte) ((sa * mask[maskOffset + i] + 255) >> 8);
						}

						// Each channel takes one of three forms: the first when 2·cr < ca, the
						// cubic (3 − 8·r/da) form when 8·r ≤ da, and the square-root form
						// otherwise. Every form adds cr·(1 − da) and r·(1 − ca). Example:
						// cr≈0.784, ca=1, r=20/255≈0.078 and da=1 give 2·cr ≥ ca and 8·r≈0.63 ≤ 1.
						// The middle form then yields r≈0.078·(1 + 0.922·0.569·2.373)≈0.176.
						if (2.0 * cr < ca)
						{
							r = r * (ca + (1.0 - r / da) * (2.0 * cr - ca)) + cr * (1.0 - da) + r * (1.0 - ca);
						}
						else if (8.0 * r <= da)
						{
							r = r * (ca + (1.0 - r / da) * (2.0 * cr - ca) * (3.0 - 8.0 * r / da)) +
								cr * (1.0 - da) + r * (1.0 - ca);
						}
						else
						{
							r = r * ca + (Math.Sqrt (r / da) * da - r) * (2.0 * cr - ca) +
								cr * (1.0 - da) + r * (1.0 - ca);
						}

						// Green and blue repeat the red cases with their own values, so a change
						// to one form must be made in all three blocks of every overload.
						if (2.0 * cg < ca)
						{
							g = g * (ca + (1.0 - g / da) * (2.0 * cg - ca)) + cg * (1.0 - da) + g * (1.0 - ca);
						}
						else if (8.0 * g <= da)
						{
							g = g * (ca + (1.0 - g / da) * (2.0 * cg - ca) * (3.0 - 8.0 * g / da)) +
								cg * (1.0 - da) + g * (1.0 - ca);
						}
						else
						{
							g = g * ca + (Math.Sqrt (g / da) * da - g) * (2.0 * cg - ca) +
								cg * (1.0 - da) + g * (1.0 - ca);
						}

						if (2.0 * cb < ca)
						{
							b = b * (ca + (1.0 - b / da) * (2.0 * cb - ca)) + cb * (1.0 - da) + b * (1.0 - ca);
						}
						else if (8.0 * b <= da)
						{
							b = b * (ca + (1.0 - b / da) * (2.0 * cb - ca) * (3.0 - 8.0 * b / da)) +
								cb * (1.0 - da) + b * (1.0 - ca);
						}
						else
						{
							b = b * ca + (Math.Sqrt (b / da) * da - b) * (2.0 * cb - ca) +
								cb * (1.0 - da) + b * (1.0 - ca);
						}

						// Adding 0.5 before the byte cast rounds to the nearest value, since the
						// cast truncates: 0.176·255 = 44.9 becomes 45, so a destination red of 20
						// is written back as 45.
						v = (byte) (r * 255.0 + 0.5);
						w = (byte) (g * 255.0 + 0.5);
						x = (byte) (b * 255.0 + 0.5);
						// Alpha is the union a + b − a·b/255 using the same integer approximation.
						// For example, sa=100 and u=128 give 228 − (13055 >> 8) = 228 − 50 = 178.
						u = (byte) (sa + u - ((sa * u + 255) >> 8));

						// Repacks as ARGB. A u of 128 or more makes the int negative, which the
						// shift-and-mask unpacking reads back correctly.
						destination[destinationOffset + i] = (u << 24) + (v << 16) + (w << 8) + x;
					}
				}
			}
		}

		/// <summary>
		/// Same blend, but one packed ARGB color is used for every pixel, so only the mask and
		/// destination vary along the span.
		/// </summary>
		internal override void BatchBuildTeltanex (int[] destination, int destinationOffset, int count,
			int color, byte[] mask, int maskOffset)
		{
			int i;
			byte u, v, w, x, sa, sr, sg, sb, ea;
			double cr, cg, cb, ca, r, g, b, da;

			// Unpacked once before the loop because the color is the same for every pixel.
			sa = (byte) ((color >> 24) & 0xFF);
			sr = (byte) ((color >> 16) & 0xFF);
			sg = (byte) ((color >> 8) & 0xFF);
			sb = (byte) (color & 0xFF);

			for (i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					cr = sr * mask[maskOffset + i] / 65025.0;
					cg = sg * mask[maskOffset + i] / 65025.0;
					cb = sb * mask[maskOffset + i] / 65025.0;
					ca = sa * mask[maskOffset + i] / 65025.0;

					if (ca > 0.0)
					{
						u = (byte) ((destination[destinationOffset + i] >> 24) & 0xFF);
						v = (byte) ((destination[destinationOffset + i] >> 16) & 0xFF);
						w = (byte) ((destination[destinationOffset + i] >> 8) & 0xFF);
						x = (byte) (destination[destinationOffset + i] & 0xFF);

						r = v / 255.0;
						g = w / 255.0;
						b = x / 255.0;
						da = (u == 0 ? 1 : u) / 255.0;

						// ea is a per-pixel copy because sa is not reloaded inside this loop.
						// Scaling sa itself would compound: two pixels at mask 128 would use 100
						// and then 50 for an original sa of 200, and ca would shrink too.
						ea = sa;
						if (mask[maskOffset + i] < 255)
						{
							ea = (byte) ((sa * mask[maskOffset + i] + 255) >> 8);
						}

						if (2.0 * cr < ca)
						{
							r = r * (ca + (1.0 - r / da) * (2.0 * cr - ca)) + cr * (1.0 - da) + r * (1.0 - ca);
						}
						else if (8.0 * r <= da)
						{
							r = r * (ca + (1.0 - r / da) * (2.0 * cr - ca) * (3.0 - 8.0 * r / da)) +
								cr * (1.0 - da) + r * (1.0 - ca);
						}
						else
						{
							r = r * ca + (Math.Sqrt (r / da) * da - r) * (2.0 * cr - ca) +
								cr * (1.0 - da) + r * (1.0 - ca);
						}

						if (2.0 * cg < ca)
						{
							g = g * (ca + (1.0 - g / da) * (2.0 * cg - ca)) + cg * (1.0 - da) + g * (1.0 - ca);
						}
						else if (8.0 * g <= da)
						{
							g = g * (ca + (1.0 - g / da) * (2.0 * cg - ca) * (3.0 - 8.0 * g / da)) +
								cg * (1.0 - da) + g * (1.0 - ca);
						}
						else
						{
							g = g * ca + (Math.Sqrt (g / da) * da - g) * (2.0 * cg - ca) +
								cg * (1.0 - da) + g * (1.0 - ca);
						}

						if (2.0 * cb < ca)
						{
							b = b * (ca + (1.0 - b / da) * (2.0 * cb - ca)) + cb * (1.0 - da) + b * (1.0 - ca);
						}
						else if (8.0 * b <= da)
						{
							b = b * (ca + (1.0 - b / da) * (2.0 * cb - ca) * (3.0 - 8.0 * b / da)) +
								cb * (1.0 - da) + b * (1.0 - ca);
						}
						else
						{
							b = b * ca + (Math.Sqrt (b / da) * da - b) * (2.0 * cb - ca) +
								cb * (1.0 - da) + b * (1.0 - ca);
						}

						v = (byte) (r * 255.0 + 0.5);
						w = (byte) (g * 255.0 + 0.5);
						x = (byte) (b * 255.0 + 0.5);
						u = (byte) (ea + u - ((ea * u + 255) >> 8));

						destination[destinationOffset + i] = (u << 24) + (v << 16) + (w << 8) + x;
					}
				}
			}
		}

		/// <summary>
		/// Byte layout: 4 bytes per pixel in R, G, B, A order for both source and destination, with
		/// pixel i at offset + 4·i. The mask stays one byte per pixel at maskOffset + i.
		/// </summary>
		internal override void BatchBuildTeltanex (byte[] destination, int destinationOffset, int count,
			byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			int i;
			byte u, v, w, x, sa, sr, sg, sb;
			double cr, cg, cb, ca, r, g, b, da;

			for (i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					sr = source[sourceOffset + 4 * i];
					sg = source[sourceOffset + 4 * i + 1];
					sb = source[sourceOffset + 4 * i + 2];
					sa = source[sourceOffset + 4 * i + 3];

					cr = sr * mask[maskOffset + i] / 65025.0;
					cg = sg * mask[maskOffset + i] / 65025.0;
					cb = sb * mask[maskOffset + i] / 65025.0;
					ca = sa * mask[maskOffset + i] / 65025.0;

					if (ca > 0.0)
					{
						v = destination[destinationOffset + 4 * i];
						w = destination[destinationOffset + 4 * i + 1];
						x = destination[destinationOffset + 4 * i + 2];
						u = destination[destinationOffset + 4 * i + 3];

						r = v / 255.0;
						g = w / 255.0;
						b = x / 255.0;
						da = (u == 0 ? 1 : u) / 255.0;

						if (mask[maskOffset + i] < 255)
						{
							sa = (byte) ((sa * mask[maskOffset + i] + 255) >> 8);
						}

						if (2.0 * cr < ca)
						{
							r = r * (ca + (1.0 - r / da) * (2.0 * cr - ca)) + cr * (1.0 - da) + r * (1.0 - ca);
						}
						else if (8.0 * r <= da)
						{
							r = r * (ca + (1.0 - r / da) * (2.0 * cr - ca) * (3.0 - 8.0 * r / da)) +
								cr * (1.0 - da) + r * (1.0 - ca);
						}
						else
						{
							r = r * ca + (Math.Sqrt (r / da) * da - r) * (2.0 * cr - ca) +
								cr * (1.0 - da) + r * (1.0 - ca);
						}

						if (2.0 * cg < ca)
						{
							g = g * (ca + (1.0 - g / da) * (2.0 * cg - ca)) + cg * (1.0 - da) + g * (1.0 - ca);
						}
						else if (8.0 * g <= da)
						{
							g = g * (ca + (1.0 - g / da) * (2.0 * cg - ca) * (3.0 - 8.0 * g / da)) +
								cg * (1.0 - da) + g * (1.0 - ca);
						}
						else
						{
							g = g * ca + (Math.Sqrt (g / da) * da - g) * (2.0 * cg - ca) +
								cg * (1.0 - da) + g * (1.0 - ca);
						}

						if (2.0 * cb < ca)
						{
							b = b * (ca + (1.0 - b / da) * (2.0 * cb - ca)) + cb * (1.0 - da) + b * (1.0 - ca);
						}
						else if (8.0 * b <= da)
						{
							b = b * (ca + (1.0 - b / da) * (2.0 * cb - ca) * (3.0 - 8.0 * b / da)) +
								cb * (1.0 - da) + b * (1.0 - ca);
						}
						else
						{
							b = b * ca + (Math.Sqrt (b / da) * da - b) * (2.0 * cb - ca) +
								cb * (1.0 - da) + b * (1.0 - ca);
						}

						v = (byte) (r * 255.0 + 0.5);
						w = (byte) (g * 255.0 + 0.5);
						x = (byte) (b * 255.0 + 0.5);
						u = (byte) (sa + u - ((sa * u + 255) >> 8));

						// All four bytes are written back in the order they were read, with alpha
						// last.
						destination[destinationOffset + 4 * i] = v;
						destination[destinationOffset + 4 * i + 1] = w;
						destination[destinationOffset + 4 * i + 2] = x;
						destination[destinationOffset + 4 * i + 3] = u;
					}
				}
			}
		}

		/// <summary>
		/// A packed ARGB color is blended into a 4-byte R,G,B,A buffer; the unpacked sr, sg, sb, sa
		/// bridge the two channel orders.
		/// </summary>
		internal override void BatchBuildTeltanex (byte[] destination, int destinationOffset, int count,
			int color, byte[] mask, int maskOffset)
		{
			int i;
			byte u, v, w, x, sa, sr, sg, sb, ea;
			double cr, cg, cb, ca, r, g, b, da;

			sa = (byte) ((color >> 24) & 0xFF);
			sr = (byte) ((color >> 16) & 0xFF);
			sg = (byte) ((color >> 8) & 0xFF);
			sb = (byte) (color & 0xFF);

			for (i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					cr = sr * mask[maskOffset + i] / 65025.0;
					cg = sg * mask[maskOffset + i] / 65025.0;
					cb = sb * mask[maskOffset + i] / 65025.0;
					ca = sa * mask[maskOffset + i] / 65025.0;

					if (ca > 0.0)
					{
						v = destination[destinationOffset + 4 * i];
						w = destination[destinationOffset + 4 * i + 1];
						x = destination[destinationOffset + 4 * i + 2];
						u = destination[destinationOffset + 4 * i + 3];

						r = v / 255.0;
						g = w / 255.0;
						b = x / 255.0;
						da = (u == 0 ? 1 : u) / 255.0;

						// Per-pixel copy of the constant alpha, for the same reason as in the int
						// overload.
						ea = sa;
						if (mask[maskOffset + i] < 255)
						{
							ea = (byte) ((sa * mask[maskOffset + i] + 255) >> 8);
						}

						if (2.0 * cr < ca)
						{
							r = r * (ca + (1.0 - r / da) * (2.0 * cr - ca)) + cr * (1.0 - da) + r * (1.0 - ca);
						}
						else if (8.0 * r <= da)
						{
							r = r * (ca + (1.0 - r / da) * (2.0 * cr - ca) * (3.0 - 8.0 * r / da)) +
								cr * (1.0 - da) + r * (1.0 - ca);
						}
						else
						{
							r = r * ca + (Math.Sqrt (r / da) * da - r) * (2.0 * cr - ca) +
								cr * (1.0 - da) + r * (1.0 - ca);
						}

						if (2.0 * cg < ca)
						{
							g = g * (ca + (1.0 - g / da) * (2.0 * cg - ca)) + cg * (1.0 - da) + g * (1.0 - ca);
						}
						else if (8.0 * g <= da)
						{
							g = g * (ca + (1.0 - g / da) * (2.0 * cg - ca) * (3.0 - 8.0 * g / da)) +
								cg * (1.0 - da) + g * (1.0 - ca);
						}
						else
						{
							g = g * ca + (Math.Sqrt (g / da) * da - g) * (2.0 * cg - ca) +
								cg * (1.0 - da) + g * (1.0 - ca);
						}

						if (2.0 * cb < ca)
						{
							b = b * (ca + (1.0 - b / da) * (2.0 * cb - ca)) + cb * (1.0 - da) + b * (1.0 - ca);
						}
						else if (8.0 * b <= da)
						{
							b = b * (ca + (1.0 - b / da) * (2.0 * cb - ca) * (3.0 - 8.0 * b / da)) +
								cb * (1.0 - da) + b * (1.0 - ca);
						}
						else
						{
							b = b * ca + (Math.Sqrt (b / da) * da - b) * (2.0 * cb - ca) +
								cb * (1.0 - da) + b * (1.0 - ca);
						}

						v = (byte) (r * 255.0 + 0.5);
						w = (byte) (g * 255.0 + 0.5);
						x = (byte) (b * 255.0 + 0.5);
						u = (byte) (ea + u - ((ea * u + 255) >> 8));

						destination[destinationOffset + 4 * i] = v;
						destination[destinationOffset + 4 * i + 1] = w;
						destination[destinationOffset + 4 * i + 2] = x;
						destination[destinationOffset + 4 * i + 3] = u;
					}
				}
			}
		}

		/// <summary>
		/// The destination has 3 bytes per pixel at offset + 3·i, while the source keeps 4 bytes
		/// per pixel at offset + 4·i, so the two indexes advance at different rates.
		/// </summary>
		internal override void DeployDatabase (byte[] destination, int destinationOffset, int count,
			byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			int i;
			byte u, v, w, x, sa, sr, sg, sb;
			double cr, cg, cb, ca, r, g, b, da;

			for (i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					sr = source[sourceOffset + 4 * i];
					sg = source[sourceOffset + 4 * i + 1];
					sb = source[sourceOffset + 4 * i + 2];
					sa = source[sourceOffset + 4 * i + 3];

					cr = sr * mask[maskOffset + i] / 65025.0;
					cg = sg * mask[maskOffset + i] / 65025.0;
					cb = sb * mask[maskOffset + i] / 65025.0;
					ca = sa * mask[maskOffset + i] / 65025.0;

					if (ca > 0.0)
					{
						v = destination[destinationOffset + 3 * i];
						w = destination[destinationOffset + 3 * i + 1];
						x = destination[destinationOffset + 3 * i + 2];
						// The destination is taken as opaque: u = 255 makes da exactly 1, so the
						// cr·(1 − da) terms vanish.
						u = 255;

						r = v / 255.0;
						g = w / 255.0;
						b = x / 255.0;
						da = (u == 0 ? 1 : u) / 255.0;

						if (2.0 * cr < ca)
						{
							r = r * (ca + (1.0 - r / da) * (2.0 * cr - ca)) + cr * (1.0 - da) + r * (1.0 - ca);
						}
						else if (8.0 * r <= da)
						{
							r = r * (ca + (1.0 - r / da) * (2.0 * cr - ca) * (3.0 - 8.0 * r / da)) +
								cr * (1.0 - da) + r * (1.0 - ca);
						}
						else
						{
							r = r * ca + (Math.Sqrt (r / da) * da - r) * (2.0 * cr - ca) +
								cr * (1.0 - da) + r * (1.0 - ca);
						}

						if (2.0 * cg < ca)
						{
							g = g * (ca + (1.0 - g / da) * (2.0 * cg - ca)) + cg * (1.0 - da) + g * (1.0 - ca);
						}
						else if (8.0 * g <= da)
						{
							g = g * (ca + (1.0 - g / da) * (2.0 * cg - ca) * (3.0 - 8.0 * g / da)) +
								cg * (1.0 - da) + g * (1.0 - ca);
						}
						else
						{
							g = g * ca + (Math.Sqrt (g / da) * da - g) * (2.0 * cg - ca) +
								cg * (1.0 - da) + g * (1.0 - ca);
						}

						if (2.0 * cb < ca)
						{
							b = b * (ca + (1.0 - b / da) * (2.0 * cb - ca)) + cb * (1.0 - da) + b * (1.0 - ca);
						}
						else if (8.0 * b <= da)
						{
							b = b * (ca + (1.0 - b / da) * (2.0 * cb - ca) * (3.0 - 8.0 * b / da)) +
								cb * (1.0 - da) + b * (1.0 - ca);
						}
						else
						{
							b = b * ca + (Math.Sqrt (b / da) * da - b) * (2.0 * cb - ca) +
								cb * (1.0 - da) + b * (1.0 - ca);
						}

						// No alpha is computed or stored here, and the source alpha is never
						// mask-scaled because only ca enters the color formulas.
						v = (byte) (r * 255.0 + 0.5);
						w = (byte) (g * 255.0 + 0.5);
						x = (byte) (b * 255.0 + 0.5);

						destination[destinationOffset + 3 * i] = v;
						destination[destinationOffset + 3 * i + 1] = w;
						destination[destinationOffset + 3 * i + 2] = x;
					}
				}
			}
		}

	}
}
