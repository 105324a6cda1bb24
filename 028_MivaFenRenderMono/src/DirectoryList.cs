/*
 * Composites a masked source onto a destination in 8-bit integer arithmetic using the screen form
 * a + b − a·b, applied to alpha-premultiplied color and to alpha. The BatchBuildTeltanex overloads
 * handle packed ARGB ints and 4-byte R,G,B,A buffers. DeployDatabase writes into 3-byte RGB pixels
 * taken as opaque. CloneDirectory handles one-byte pixels fed by a two-byte value/alpha source.
 * Every product uses (a·b + 255) >> 8 as a fast a·b/255, which keeps 0 at 0 and 255·255 at 255,
 * and a zero mask or zero scaled alpha skips the pixel.
 */
namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Overrides the AspectService batch hooks and adds no fields. Each call touches only the count
	/// pixels from each offset.
	/// </summary>
	internal class DirectoryList : AspectService
	{
		public DirectoryList ()
			: base ()
		{
		}


		/// <summary>
		/// Source pixels are packed ARGB ints, read at the same index as the destination and the
		/// mask.
		/// </summary>
		internal override void BatchBuildTeltanex (int[] destination, int destinationOffset, int count,
			int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			int i;
			byte u, v, w, x, q0, r0, k, l, m, p, i0, j0, k0, l0;

			for (i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					i0 = (byte) ((source[sourceOffset + i] >> 24) & 0xFF);
					j0 = (byte) ((source[sourceOffset + i] >> 16) & 0xFF);
					k0 = (byte) ((source[sourceOffset + i] >> 8) & 0xFF);
					l0 = (byte) (source[sourceOffset + i] & 0xFF);

					// Below full coverage every source channel, alpha included, is scaled by the
					// mask. For example, j0=200 at mask 128 gives 25855 >> 8 = 100.
					if (mask[maskOffset + i] < 255)
					{
						j0 = (byte) ((j0 * mask[maskOffset + i] + 255) >> 8);
						k0 = (byte) ((k0 * mask[maskOffset + i] + 255) >> 8);
						l0 = (byte) ((l0 * mask[maskOffset + i] + 255) >> 8);
						i0 = (byte) ((i0 * mask[maskOffset + i] + 255) >> 8);
					}

					// After masking, a zero alpha means the source adds nothing, so the
					// destination is left as it is.
					if (i0 != 0)
					{
						// Premultiplies the source color by its alpha: j0=100 and i0=128 give
						// 13055 >> 8 = 50.
						k = (byte) ((j0 * i0 + 255) >> 8);
						l = (byte) ((k0 * i0 + 255) >> 8);
						m = (byte) ((l0 * i0 + 255) >> 8);

						u = (byte) ((destination[destinationOffset + i] >> 24) & 0xFF);
						v = (byte) ((destination[destinationOffset + i] >> 16) & 0xFF);
						w = (byte) ((destination[destinationOffset + i] >> 8) & 0xFF);
						x = (byte) (destination[destinationOffset + i] & 0xFF);

						// The destination color is premultiplied by the destination alpha the same
						// way before combining.
						p = (byte) ((v * u + 255) >> 8);
						q0 = (byte) ((w * u + 255) >> 8);
						r0 = (byte) ((x * u + 255) >> 8);

						// Screen-combines the premultiplied colors. For example, k=50 and p=60
						// give 110 − (3255 >> 8) = 110 − 12 = 98.
						v = (byte) (k + p - ((k * p + 255) >> 8));
						w = (byte) (l + q0 - ((l * q0 + 255) >> 8));
						x = (byte) (m + r0 - ((m * r0 + 255) >> 8));
						// Alpha union with the same form: i0=128 and u=255 give 383 − (32895 >> 8)
						// = 383 − 128 = 255.
						u = (byte) (i0 + u - ((i0 * u + 255) >> 8));

						// Repacked in the same ARGB layout it was read from.
						destination[destinationOffset + i] = (u << 24) + (v << 16) + (w << 8) + x;
					}
				}
			}
		}

		/// <summary>
		/// Constant-color variant. The color is unpacked again for every pixel, so one pixel's mask
		/// scaling never carries into the next.
		/// </summary>
		internal override void BatchBuildTeltanex (int[] destination, int destinationOffset, int count,
			int color, byte[] mask, int maskOffset)
		{
			int i;
			byte u, v, w, x, q0, r0, k, l, m, p, i0, j0, k0, l0;

			for (i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					// Reloaded on each pixel because the mask step below overwrites these locals.
					i0 = (byte) ((color >> 24) & 0xFF);
					j0 = (byte) ((color >> 16) & 0xFF);
					k0 = (byte) ((color >> 8) & 0xFF);
					l0 = (byte) (color & 0xFF);

					if (mask[maskOffset + i] < 255)
					{
						j0 = (byte) ((j0 * mask[maskOffset + i] + 255) >> 8);
						k0 = (byte) ((k0 * mask[maskOffset + i] + 255) >> 8);
						l0 = (byte) ((l0 * mask[maskOffset + i] + 255) >> 8);
						i0 = (byte) ((i0 * mask[maskOffset + i] + 255) >> 8);
					}

					if (i0 != 0)
					{
						k = (byte) ((j0 * i0 + 255) >> 8);
						l = (byte) ((k0 * i0 + 255) >> 8);
						m = (byte) ((l0 * i0 + 255) >> 8);

						u = (byte) ((destination[destinationOffset + i] >> 24) & 0xFF);
						v = (byte) ((destination[destinationOffset + i] >> 16) & 0xFF);
						w = (byte) ((destination[destinationOffset + i] >> 8) & 0xFF);
						x = (byte) (destination[destinationOffset + i] & 0xFF);

						p = (byte) ((v * u + 255) >> 8);
						q0 = (byte) ((w * u + 255) >> 8);
						r0 = (byte) ((x * u + 255) >> 8);

						v = (byte) (k + p - ((k * p + 255) >> 8));
						w = (byte) (l + q0 - ((l * q0 + 255) >> 8));
						x = (byte) (m + r0 - ((m * r0 + 255) >> 8));
						u = (byte) (i0 + u - ((i0 * u + 255) >> 8));

						destination[destinationOffset + i] = (u << 24) + (v << 16) + (w << 8) + x;
					}
				}
			}
		}

		/// <summary>
		/// Byte layout: 4 bytes per pixel in R, G, B, A order at offset + 4·i. Alpha comes from the
		/// fourth byte.
		/// </summary>
		internal override void BatchBuildTeltanex (byte[] destination, int destinationOffset, int count,
			byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			int i;
			byte u, v, w, x, q0, r0, k, l, m, p, i0, j0, k0, l0;

			for (i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					i0 = source[sourceOffset + 4 * i + 3];
					j0 = source[sourceOffset + 4 * i];
					k0 = source[sourceOffset + 4 * i + 1];
					l0 = source[sourceOffset + 4 * i + 2];

					if (mask[maskOffset + i] < 255)
					{
						j0 = (byte) ((j0 * mask[maskOffset + i] + 255) >> 8);
						k0 = (byte) ((k0 * mask[maskOffset + i] + 255) >> 8);
						l0 = (byte) ((l0 * mask[maskOffset + i] + 255) >> 8);
						i0 = (byte) ((i0 * mask[maskOffset + i] + 255) >> 8);
					}

					if (i0 != 0)
					{
						k = (byte) ((j0 * i0 + 255) >> 8);
						l = (byte) ((k0 * i0 + 255) >> 8);
						m = (byte) ((l0 * i0 + 255) >> 8);

						v = destination[destinationOffset + 4 * i];
						w = destination[destinationOffset + 4 * i + 1];
						x = destination[destinationOffset + 4 * i + 2];
						u = destination[destinationOffset + 4 * i + 3];

						p = (byte) ((v * u + 255) >> 8);
						q0 = (byte) ((w * u + 255) >> 8);
						r0 = (byte) ((x * u + 255) >> 8);

						v = (byte) (k + p - ((k * p + 255) >> 8));
						w = (byte) (l + q0 - ((l * q0 + 255) >> 8));
						x = (byte) (m + r0 - ((m * r0 + 255) >> 8));
						u = (byte) (i0 + u - ((i0 * u + 255) >> 8));

						// Written back in the order it was read, with alpha last.
						destination[destinationOffset + 4 * i] = v;
						destination[destinationOffset + 4 * i + 1] = w;
						destination[destinationOffset + 4 * i + 2] = x;
						destination[destinationOffset + 4 * i + 3] = u;
					}
				}
			}
		}

		/// <summary>
		/// A packed ARGB color is blended into a 4-byte R,G,B,A buffer, with channels mapped
		/// through i0, j0, k0 and l0.
		/// </summary>
		internal override void BatchBuildTeltanex (byte[] destination, int destinationOffset, int count,
			int color, byte[] mask, int maskOffset)
		{
			int i;
			byte u, v, w, x, q0, r0, k, l, m, p, i0, j0, k0, l0;

			for (i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					i0 = (byte) ((color >> 24) & 0xFF);
					j0 = (byte) ((color >> 16) & 0xFF);
					k0 = (byte) ((color >> 8) & 0xFF);
					l0 = (byte) (color & 0xFF);

					if (mask[maskOffset + i] < 255)
					{
						j0 = (byte) ((j0 * mask[maskOffset + i] + 255) >> 8);
						k0 = (byte) ((k0 * mask[maskOffset + i] + 255) >> 8);
						l0 = (byte) ((l0 * mask[maskOffset + i] + 255) >> 8);
						i0 = (byte) ((i0 * mask[maskOffset + i] + 255) >> 8);
					}

					if (i0 != 0)
					{
						k = (byte) ((j0 * i0 + 255) >> 8);
						l = (byte) ((k0 * i0 + 255) >> 8);
						m = (byte) ((l0 * i0 + 255) >> 8);

						v = destination[destinationOffset + 4 * i];
						w = destination[destinationOffset + 4 * i + 1];
						x = destination[destinationOffset + 4 * i + 2];
						u = destination[destinationOffset + 4 * i + 3];

						p = (byte) ((v * u + 255) >> 8);
						q0 = (byte) ((w * u + 255) >> 8);
						r0 = (byte) ((x * u + 255) >> 8);

						v = (byte) (k + p - ((k * p + 255) >> 8));
						w = (byte) (l + q0 - ((l * q0 + 255) >> 8));
						x = (byte) (m + r0 - ((m * r0 + 255) >> 8));
						u = (byte) (i0 + u - ((i0 * u + 255) >> 8));

						destination[destinationOffset + 4 * i] = v;
						destination[destinationOffset + 4 * i + 1] = w;
						destination[destinationOffset + 4 * i + 2] = x;
						destination[destinationOffset + 4 * i + 3] = u;
					}
				}
			}
		}

		/// <summary>
		/// The destination is 3-byte RGB at offset + 3·i with no alpha byte, while the source is
		/// 4-byte R,G,B,A at offset + 4·i.
		/// </summary>
		internal override void DeployDatabase (byte[] destination, int destinationOffset, int count,
			byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			int i;
			byte v, w, x, q0, r0, k, l, m, p, i0, j0, k0, l0;

			// The fixed destination alpha of 255 makes p equal to the destination byte, since
			// (v·255 + 255) >> 8 equals v for every byte value.
			byte a = 255;

			for (i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					i0 = source[sourceOffset + 4 * i + 3];
					j0 = source[sourceOffset + 4 * i];
					k0 = source[sourceOffset + 4 * i + 1];
					l0 = source[sourceOffset + 4 * i + 2];

					if (mask[maskOffset + i] < 255)
					{
						j0 = (byte) ((j0 * mask[maskOffset + i] + 255) >> 8);
						k0 = (byte) ((k0 * mask[maskOffset + i] + 255) >> 8);
						l0 = (byte) ((l0 * mask[maskOffset + i] + 255) >> 8);
						i0 = (byte) ((i0 * mask[maskOffset + i] + 255) >> 8);
					}

					if (i0 != 0)
					{
						k = (byte) ((j0 * i0 + 255) >> 8);
						l = (byte) ((k0 * i0 + 255) >> 8);
						m = (byte) ((l0 * i0 + 255) >> 8);

						v = destination[destinationOffset + 3 * i];
						w = destination[destinationOffset + 3 * i + 1];
						x = destination[destinationOffset + 3 * i + 2];

						p = (byte) ((v * a + 255) >> 8);
						q0 = (byte) ((w * a + 255) >> 8);
						r0 = (byte) ((x * a + 255) >> 8);

						v = (byte) (k + p - ((k * p + 255) >> 8));
						w = (byte) (l + q0 - ((l * q0 + 255) >> 8));
						// Only color is written, because the destination has no alpha byte to
						// update.
						x = (byte) (m + r0 - ((m * r0 + 255) >> 8));

						destination[destinationOffset + 3 * i] = v;
						destination[destinationOffset + 3 * i + 1] = w;
						destination[destinationOffset + 3 * i + 2] = x;
					}
				}
			}
		}

		/// <summary>
		/// Constant-color variant for the 3-byte RGB destination, re-unpacking the color on every
		/// pixel.
		/// </summary>
		internal override void DeployDatabase (byte[] destination, int destinationOffset, int count,
			int color, byte[] mask, int maskOffset)
		{
			int i;
			byte v, w, x, q0, r0, k, l, m, p, i0, j0, k0, l0;

			byte a = 255;

			for (i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					i0 = (byte) ((color >> 24) & 0xFF);
					j0 = (byte) ((color >> 16) & 0xFF);
					k0 = (byte) ((color >> 8) & 0xFF);
					l0 = (byte) (color & 0xFF);

					if (mask[maskOffset + i] < 255)
					{
						j0 = (byte) ((j0 * mask[maskOffset + i] + 255) >> 8);
						k0 = (byte) ((k0 * mask[maskOffset + i] + 255) >> 8);
						l0 = (byte) ((l0 * mask[maskOffset + i] + 255) >> 8);
						i0 = (byte) ((i0 * mask[maskOffset + i] + 255) >> 8);
					}

					if (i0 != 0)
					{
						k = (byte) ((j0 * i0 + 255) >> 8);
						l = (byte) ((k0 * i0 + 255) >> 8);
						m = (byte) ((l0 * i0 + 255) >> 8);

						v = destination[destinationOffset + 3 * i];
						w = destination[destinationOffset + 3 * i + 1];
						x = destination[destinationOffset + 3 * i + 2];

						p = (byte) ((v * a + 255) >> 8);
						q0 = (byte) ((w * a + 255) >> 8);
						r0 = (byte) ((x * a + 255) >> 8);

						v = (byte) (k + p - ((k * p + 255) >> 8));
						w = (byte) (l + q0 - ((l * q0 + 255) >> 8));
						x = (byte) (m + r0 - ((m * r0 + 255) >> 8));

						destination[destinationOffset + 3 * i] = v;
						destination[destinationOffset + 3 * i + 1] = w;
						destination[destinationOffset + 3 * i + 2] = x;
					}
				}
			}
		}

		/// <summary>
		/// Single-channel layout: the source has 2 bytes per pixel (value, then alpha) at offset +
		/// 2·i, and the destination has 1 byte per pixel at offset + i.
		/// </summary>
		internal override void CloneDirectory (byte[] destination, int destinationOffset, int count,
			byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			int i;
			byte u, k, l, m, p;

			byte a = 255;

			for (i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					l = source[sourceOffset + 2 * i];
					k = source[sourceOffset + 2 * i + 1];

					if (mask[maskOffset + i] < 255)
					{
						l = (byte) ((l * mask[maskOffset + i] + 255) >> 8);
						k = (byte) ((k * mask[maskOffset + i] + 255) >> 8);
					}

					// The value is premultiplied by alpha and then screen-combined with the
					// destination byte. For example, l=200 and k=128 give m=100; with u=100 the
					// result is 200 − (10255 >> 8) = 200 − 40 = 160.
					if (k != 0)
					{
						m = (byte) ((l * k + 255) >> 8);
						u = destination[destinationOffset + i];

						p = (byte) ((u * a + 255) >> 8);
						u = (byte) (m + p - ((m * p + 255) >> 8));

						destination[destinationOffset + i] = u;
					}
				}
			}
		}

		/// <summary>
		/// Constant-color variant: alpha comes from bits 8–15 of color and the value from its low
		/// byte, while the upper bytes are ignored.
		/// </summary>
		internal override void CloneDirectory (byte[] destination, int destinationOffset, int count,
			int color, byte[] mask, int maskOffset)
		{
			int i;
			byte u, k, l, m, p;

			byte a = 255;

			for (i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					k = (byte) ((color >> 8) & 0xFF);
					l = (byte) (color & 0xFF);

					if (mask[maskOffset + i] < 255)
					{
						l = (byte) ((l * mask[maskOffset + i] + 255) >> 8);
						k = (byte) ((k * mask[maskOffset + i] + 255) >> 8);
					}

					if (k != 0)
					{
						m = (byte) ((l * k + 255) >> 8);
						u = destination[destinationOffset + i];

						p = (byte) ((u * a + 255) >> 8);
						u = (byte) (m + p - ((m * p + 255) >> 8));

						destination[destinationOffset + i] = u;
					}
				}
			}
		}
	}
}
