/*
 * Blends a source onto a target buffer in place with the screen mode, pixel by pixel, under a
 * per-pixel byte opacity mask. The eight overrides cover packed ARGB int, four-byte RGBA,
 * three-byte RGB and one-byte grey targets, each with either a source buffer at an offset or one
 * constant colour. Each method skips pixels whose mask is zero, scales the source colours and
 * alpha by the mask, premultiplies both layers and combines them as s + d - s*d/255. Four-channel
 * targets also receive the union alpha and are divided back to straight colour; the others are
 * treated as opaque.
 */
namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Holds no fields; each override works only on its arguments and locals and rewrites the
	/// target range in place.
	/// </summary>
	internal class ServerLoader : BookmarkDesigner
	{
		public ServerLoader()
		{
		}

		/// <summary>
		/// Packed ARGB source pixels from wrapperCache at filterCache onto packed ARGB targets in
		/// captionPosition at syncObject, nextTimer of them, masked by uriList from activeQuery.
		/// </summary>
		internal override void ChangePage(int[] captionPosition, int syncObject, int nextTimer, int[] wrapperCache, int filterCache, byte[] uriList, int activeQuery)
		{
			// s1 = DEST, s2 = SRC, OPACITY
			byte s1_a, s1_r, s1_g, s1_b, s2_a, s2_r, s2_g, s2_b, st_r, st_g, st_b, dt_r, dt_g, dt_b;
			byte o;
			int s1, s2;

			for (int i = 0; i < nextTimer; i++)
			{
				o = uriList[activeQuery + i]; // OPACITY

				if (o != 0)
				{
					s2 = wrapperCache[filterCache + i];
					// The & 0xff masks drop the sign bits that the right shift copies in when the
					// int is negative.
					s2_a = (byte)((s2 >> 24) & 0xff);
					s2_r = (byte)((s2 >> 16) & 0xff);
					s2_g = (byte)((s2 >> 8) & 0xff);
					s2_b = (byte)(s2 & 0xff);

					// The mask scales the source colours as well as alpha, and below the colours
					// are multiplied again by that masked alpha. Example: opaque red 200 with mask
					// 128 yields red 100 and alpha 128, then st_r = (12800 + 255) >> 8 = 50.
					if (o < 255)
					{
						s2_r = (byte)((s2_r * o + 255) >> 8);
						s2_g = (byte)((s2_g * o + 255) >> 8);
						s2_b = (byte)((s2_b * o + 255) >> 8);
						s2_a = (byte)((s2_a * o + 255) >> 8);
					}

					// Zero alpha after masking leaves the target pixel untouched.
					if (s2_a != 0)
					{
						st_r = (byte)((s2_r * s2_a + 255) >> 8);
						st_g = (byte)((s2_g * s2_a + 255) >> 8);
						st_b = (byte)((s2_b * s2_a + 255) >> 8);

						s1 = captionPosition[syncObject + i];
						s1_a = (byte)((s1 >> 24) & 0xff);
						s1_r = (byte)((s1 >> 16) & 0xff);
						s1_g = (byte)((s1 >> 8) & 0xff);
						s1_b = (byte)(s1 & 0xff);

						// The target is premultiplied by its own alpha so both layers are combined
						// on the same footing.
						dt_r = (byte)((s1_r * s1_a + 255) >> 8);
						dt_g = (byte)((s1_g * s1_a + 255) >> 8);
						dt_b = (byte)((s1_b * s1_a + 255) >> 8);

						// Screen on premultiplied values. Example: st 100 and dt 200 give 300 -
						// ((20000 + 255) >> 8) = 300 - 79 = 221. The result stays within 0 to 255,
						// so the byte cast loses nothing.
						s1_r = (byte)(st_r + dt_r - ((st_r * dt_r + 255) >> 8));
						s1_g = (byte)(st_g + dt_g - ((st_g * dt_g + 255) >> 8));
						s1_b = (byte)(st_b + dt_b - ((st_b * dt_b + 255) >> 8));

						// Union alpha: an opaque layer keeps the result at 255, since (255 * b +
						// 255) >> 8 equals b for every byte, so 255 + b - b = 255.
						s1_a = (byte)(s2_a + s1_a - ((s2_a * s1_a + 255) >> 8));
						s1_r = (byte)System.Math.Min(255, s1_r * 255 / s1_a);
						s1_g = (byte)System.Math.Min(255, s1_g * 255 / s1_a);
						s1_b = (byte)System.Math.Min(255, s1_b * 255 / s1_a);

						// The result is divided back by the new alpha, as the target was read
						// as straight colour and multiplied by its alpha. Repacking with + is
						// valid because every field fits in 8 bits.
						captionPosition[syncObject + i] = (s1_a << 24) + (s1_r << 16) + (s1_g << 8) + s1_b;
					}
				}
			}
		}

		/// <summary>
		/// Same screen blend with the single packed ARGB colour wrapperCache as the source for
		/// every pixel; filterCache is the mask and uriList its offset.
		/// </summary>
		internal override void ChangePage(int[] captionPosition, int syncObject, int nextTimer, int wrapperCache, byte[] filterCache, int uriList)
		{
			// s1 = DEST, s2 = SRC, OPACITY
			byte s1_a, s1_r, s1_g, s1_b, s2_a, s2_r, s2_g, s2_b, st_r, st_g, st_b, dt_r, dt_g, dt_b;
			byte o;
			int s1;

			for (int i = 0; i < nextTimer; i++)
			{
				o = filterCache[uriList + i]; // OPACITY

				if (o != 0)
				{
					// Unpacked again for each pixel because the mask step overwrites these locals.
					s2_a = (byte)((wrapperCache >> 24) & 0xff);
					s2_r = (byte)((wrapperCache >> 16) & 0xff);
					s2_g = (byte)((wrapperCache >> 8) & 0xff);
					s2_b = (byte)(wrapperCache & 0xff);

					if (o < 255)
					{
						s2_r = (byte)((s2_r * o + 255) >> 8);
						s2_g = (byte)((s2_g * o + 255) >> 8);
						s2_b = (byte)((s2_b * o + 255) >> 8);
						s2_a = (byte)((s2_a * o + 255) >> 8);
					}

					if (s2_a != 0)
					{
						st_r = (byte)((s2_r * s2_a + 255) >> 8);
						st_g = (byte)((s2_g * s2_a + 255) >> 8);
						st_b = (byte)((s2_b * s2_a + 255) >> 8);

						s1 = captionPosition[syncObject + i];
						s1_a = (byte)((s1 >> 24) & 0xff);
						s1_r = (byte)((s1 >> 16) & 0xff);
						s1_g = (byte)((s1 >> 8) & 0xff);
						s1_b = (byte)(s1 & 0xff);

						dt_r = (byte)((s1_r * s1_a + 255) >> 8);
						dt_g = (byte)((s1_g * s1_a + 255) >> 8);
						dt_b = (byte)((s1_b * s1_a + 255) >> 8);

						s1_r = (byte)(st_r + dt_r - ((st_r * dt_r + 255) >> 8));
						s1_g = (byte)(st_g + dt_g - ((st_g * dt_g + 255) >> 8));
						s1_b = (byte)(st_b + dt_b - ((st_b * dt_b + 255) >> 8));

						s1_a = (byte)(s2_a + s1_a - ((s2_a * s1_a + 255) >> 8));
						s1_r = (byte)System.Math.Min(255, s1_r * 255 / s1_a);
						s1_g = (byte)System.Math.Min(255, s1_g * 255 / s1_a);
						s1_b = (byte)System.Math.Min(255, s1_b * 255 / s1_a);

						captionPosition[syncObject + i] = (s1_a << 24) + (s1_r << 16) + (s1_g << 8) + s1_b;
					}
				}
			}
		}

		/// <summary>
		/// Four-byte red, green, blue, alpha buffers for both source and target, pixel i starting
		/// at its offset plus 4 * i.
		/// </summary>
		internal override void ChangePage(byte[] captionPosition, int syncObject, int nextTimer, byte[] wrapperCache, int filterCache, byte[] uriList, int activeQuery)
		{
			// s1 = DEST, s2 = SRC, OPACITY
			byte s1_a, s1_r, s1_g, s1_b, s2_a, s2_r, s2_g, s2_b, st_r, st_g, st_b, dt_r, dt_g, dt_b;
			byte o;

			for (int i = 0; i < nextTimer; i++)
			{
				o = uriList[activeQuery + i]; // OPACITY

				if (o != 0)
				{
					s2_r = wrapperCache[filterCache + 4 * i + 0];
					s2_g = wrapperCache[filterCache + 4 * i + 1];
					s2_b = wrapperCache[filterCache + 4 * i + 2];
					s2_a = wrapperCache[filterCache + 4 * i + 3];

					if (o < 255)
					{
						s2_r = (byte)((s2_r * o + 255) >> 8);
						s2_g = (byte)((s2_g * o + 255) >> 8);
						s2_b = (byte)((s2_b * o + 255) >> 8);
						s2_a = (byte)((s2_a * o + 255) >> 8);
					}

					if (s2_a != 0)
					{
						st_r = (byte)((s2_r * s2_a + 255) >> 8);
						st_g = (byte)((s2_g * s2_a + 255) >> 8);
						st_b = (byte)((s2_b * s2_a + 255) >> 8);

						s1_r = captionPosition[syncObject + 4 * i + 0];
						s1_g = captionPosition[syncObject + 4 * i + 1];
						s1_b = captionPosition[syncObject + 4 * i + 2];
						s1_a = captionPosition[syncObject + 4 * i + 3];

						dt_r = (byte)((s1_r * s1_a + 255) >> 8);
						dt_g = (byte)((s1_g * s1_a + 255) >> 8);
						dt_b = (byte)((s1_b * s1_a + 255) >> 8);

						// 0xff is the same 255 rounding term used in the other overloads.
						s1_r = (byte)(st_r + dt_r - ((st_r * dt_r + 0xff) >> 8));
						s1_g = (byte)(st_g + dt_g - ((st_g * dt_g + 0xff) >> 8));
						s1_b = (byte)(st_b + dt_b - ((st_b * dt_b + 0xff) >> 8));

						s1_a = (byte)(s2_a + s1_a - ((s2_a * s1_a + 0xff) >> 8));
						s1_r = (byte)System.Math.Min(255, s1_r * 255 / s1_a);
						s1_g = (byte)System.Math.Min(255, s1_g * 255 / s1_a);
						s1_b = (byte)System.Math.Min(255, s1_b * 255 / s1_a);

						// Written back in the order it was read, alpha in byte 3.
						captionPosition[syncObject + 4 * i + 0] = s1_r;
						captionPosition[syncObject + 4 * i + 1] = s1_g;
						captionPosition[syncObject + 4 * i + 2] = s1_b;
						captionPosition[syncObject + 4 * i + 3] = s1_a;
					}
				}
			}
		}

		/// <summary>
		/// Constant packed ARGB colour onto a four-byte target; alpha is the int's high byte but
		/// the target's byte 3.
		/// </summary>
		internal override void ChangePage(byte[] captionPosition, int syncObject, int nextTimer, int wrapperCache, byte[] filterCache, int uriList)
		{
			// s1 = DEST, s2 = SRC, OPACITY
			byte s1_a, s1_r, s1_g, s1_b, s2_a, s2_r, s2_g, s2_b, st_r, st_g, st_b, dt_r, dt_g, dt_b;
			byte o;

			for (int i = 0; i < nextTimer; i++)
			{
				o = filterCache[uriList + i]; // OPACITY

				if (o != 0)
				{
					s2_a = (byte)((wrapperCache >> 24) & 0xff);
					s2_r = (byte)((wrapperCache >> 16) & 0xff);
					s2_g = (byte)((wrapperCache >> 8) & 0xff);
					s2_b = (byte)(wrapperCache & 0xff);

					if (o < 255)
					{
						s2_r = (byte)((s2_r * o + 255) >> 8);
						s2_g = (byte)((s2_g * o + 255) >> 8);
						s2_b = (byte)((s2_b * o + 255) >> 8);
						s2_a = (byte)((s2_a * o + 255) >> 8);
					}

					if (s2_a != 0)
					{
						st_r = (byte)((s2_r * s2_a + 255) >> 8);
						st_g = (byte)((s2_g * s2_a + 255) >> 8);
						st_b = (byte)((s2_b * s2_a + 255) >> 8);

						s1_r = captionPosition[syncObject + 4 * i + 0];
						s1_g = captionPosition[syncObject + 4 * i + 1];
						s1_b = captionPosition[syncObject + 4 * i + 2];
						s1_a = captionPosition[syncObject + 4 * i + 3];

						dt_r = (byte)((s1_r * s1_a + 255) >> 8);
						dt_g = (byte)((s1_g * s1_a + 255) >> 8);
						dt_b = (byte)((s1_b * s1_a + 255) >> 8);

						s1_r = (byte)(st_r + dt_r - ((st_r * dt_r + 0xff) >> 8));
						s1_g = (byte)(st_g + dt_g - ((st_g * dt_g + 0xff) >> 8));
						s1_b = (byte)(st_b + dt_b - ((st_b * dt_b + 0xff) >> 8));

						s1_a = (byte)(s2_a + s1_a - ((s2_a * s1_a + 0xff) >> 8));
						s1_r = (byte)System.Math.Min(255, s1_r * 255 / s1_a);
						s1_g = (byte)System.Math.Min(255, s1_g * 255 / s1_a);
						s1_b = (byte)System.Math.Min(255, s1_b * 255 / s1_a);

						captionPosition[syncObject + 4 * i + 0] = s1_r;
						captionPosition[syncObject + 4 * i + 1] = s1_g;
						captionPosition[syncObject + 4 * i + 2] = s1_b;
						captionPosition[syncObject + 4 * i + 3] = s1_a;
					}
				}
			}
		}

		/// <summary>
		/// Four-byte RGBA source onto a three-byte RGB target without alpha; the constant s1_a of
		/// 255 makes the target opaque, and no alpha is written.
		/// </summary>
		internal override void CleanActivator(byte[] captionPosition, int syncObject, int nextTimer, byte[] wrapperCache, int filterCache, byte[] uriList, int activeQuery)
		{
			// s1 = DEST, s2 = SRC, OPACITY
			const byte s1_a = 255;

			byte s1_r, s1_g, s1_b, s2_a, s2_r, s2_g, s2_b, st_r, st_g, st_b, dt_r, dt_g, dt_b;
			byte o;

			for (int i = 0; i < nextTimer; i++)
			{
				o = uriList[activeQuery + i]; // OPACITY

				if (o != 0)
				{
					s2_r = wrapperCache[filterCache + 4 * i + 0];
					s2_g = wrapperCache[filterCache + 4 * i + 1];
					s2_b = wrapperCache[filterCache + 4 * i + 2];
					s2_a = wrapperCache[filterCache + 4 * i + 3];

					if (o < 255)
					{
						s2_r = (byte)((s2_r * o + 255) >> 8);
						s2_g = (byte)((s2_g * o + 255) >> 8);
						s2_b = (byte)((s2_b * o + 255) >> 8);
						s2_a = (byte)((s2_a * o + 255) >> 8);
					}

					if (s2_a != 0)
					{
						st_r = (byte)((s2_r * s2_a + 255) >> 8);
						st_g = (byte)((s2_g * s2_a + 255) >> 8);
						st_b = (byte)((s2_b * s2_a + 255) >> 8);

						// Target stride is 3 * i against the source's 4 * i.
						s1_r = captionPosition[syncObject + 3 * i + 0];
						s1_g = captionPosition[syncObject + 3 * i + 1];
						s1_b = captionPosition[syncObject + 3 * i + 2];

						// With s1_a at 255, (x * 255 + 255) >> 8 returns x for every byte, so dt
						// equals the target channel.
						dt_r = (byte)((s1_r * s1_a + 255) >> 8);
						dt_g = (byte)((s1_g * s1_a + 255) >> 8);
						dt_b = (byte)((s1_b * s1_a + 255) >> 8);

						// No division back is needed: with an opaque target the union alpha is
						// 255, so the premultiplied result is already straight colour.
						s1_r = (byte)(st_r + dt_r - ((st_r * dt_r + 0xff) >> 8));
						s1_g = (byte)(st_g + dt_g - ((st_g * dt_g + 0xff) >> 8));
						s1_b = (byte)(st_b + dt_b - ((st_b * dt_b + 0xff) >> 8));

						captionPosition[syncObject + 3 * i + 0] = s1_r;
						captionPosition[syncObject + 3 * i + 1] = s1_g;
						captionPosition[syncObject + 3 * i + 2] = s1_b;
					}
				}
			}
		}

		/// <summary>
		/// Constant packed ARGB colour onto the three-byte target, with the mask in filterCache
		/// starting at uriList.
		/// </summary>
		internal override void CleanActivator(byte[] captionPosition, int syncObject, int nextTimer, int wrapperCache, byte[] filterCache, int uriList)
		{
			// s1 = DEST, s2 = SRC, OPACITY
			const byte s1_a = 255;

			byte s1_r, s1_g, s1_b, s2_a, s2_r, s2_g, s2_b, st_r, st_g, st_b, dt_r, dt_g, dt_b;
			byte o;

			for (int i = 0; i < nextTimer; i++)
			{
				o = filterCache[uriList + i]; // OPACITY

				if (o != 0)
				{
					s2_a = (byte)((wrapperCache >> 24) & 0xff);
					s2_r = (byte)((wrapperCache >> 16) & 0xff);
					s2_g = (byte)((wrapperCache >> 8) & 0xff);
					s2_b = (byte)(wrapperCache & 0xff);

					if (o < 255)
					{
						s2_r = (byte)((s2_r * o + 255) >> 8);
						s2_g = (byte)((s2_g * o + 255) >> 8);
						s2_b = (byte)((s2_b * o + 255) >> 8);
						s2_a = (byte)((s2_a * o + 255) >> 8);
					}

					if (s2_a != 0)
					{
						st_r = (byte)((s2_r * s2_a + 255) >> 8);
						st_g = (byte)((s2_g * s2_a + 255) >> 8);
						st_b = (byte)((s2_b * s2_a + 255) >> 8);

						s1_r = captionPosition[syncObject + 3 * i + 0];
						s1_g = captionPosition[syncObject + 3 * i + 1];
						s1_b = captionPosition[syncObject + 3 * i + 2];

						dt_r = (byte)((s1_r * s1_a + 255) >> 8);
						dt_g = (byte)((s1_g * s1_a + 255) >> 8);
						dt_b = (byte)((s1_b * s1_a + 255) >> 8);

						s1_r = (byte)(st_r + dt_r - ((st_r * dt_r + 0xff) >> 8));
						s1_g = (byte)(st_g + dt_g - ((st_g * dt_g + 0xff) >> 8));
						s1_b = (byte)(st_b + dt_b - ((st_b * dt_b + 0xff) >> 8));

						captionPosition[syncObject + 3 * i + 0] = s1_r;
						captionPosition[syncObject + 3 * i + 1] = s1_g;
						captionPosition[syncObject + 3 * i + 2] = s1_b;
					}
				}
			}
		}

		/// <summary>
		/// Grey version: the source has two bytes per pixel, grey then alpha, and the target one
		/// opaque grey byte per pixel.
		/// </summary>
		internal override void ChangePartition(byte[] captionPosition, int syncObject, int nextTimer, byte[] wrapperCache, int filterCache, byte[] uriList, int activeQuery)
		{
			// s1 = DEST, s2 = SRC, OPACITY
			const byte s1_a = 255;

			byte s1_c, dt_c, st_c, s2_a, s2_c;
			byte o;

			for (int i = 0; i < nextTimer; i++)
			{
				o = uriList[activeQuery + i]; // OPACITY

				if (o != 0)
				{
					s2_c = wrapperCache[filterCache + 2 * i + 0];
					s2_a = wrapperCache[filterCache + 2 * i + 1];

					if (o < 255)
					{
						s2_c = (byte)((s2_c * o + 255) >> 8);
						s2_a = (byte)((s2_a * o + 255) >> 8);
					}

					if (s2_a != 0)
					{
						st_c = (byte)((s2_c * s2_a + 255) >> 8);

						// Target stride is 1 while the source stride is 2.
						s1_c = captionPosition[syncObject + i];

						// dt_c equals s1_c here, since s1_a is 255.
						dt_c = (byte)((s1_c * s1_a + 255) >> 8);

						// Example: a masked, premultiplied source of 100 over target 50 gives 150
						// - ((5000 + 255) >> 8) = 150 - 20 = 130.
						s1_c = (byte)(st_c + dt_c - ((st_c * dt_c + 255) >> 8));

						captionPosition[syncObject + i] = s1_c;
					}
				}
			}
		}

		/// <summary>
		/// Constant grey source in one int: alpha in bits 8 to 15, grey in bits 0 to 7, higher bits
		/// ignored.
		/// </summary>
		internal override void ChangePartition(byte[] captionPosition, int syncObject, int nextTimer, int wrapperCache, byte[] filterCache, int uriList)
		{
			// s1 = DEST, s2 = SRC, OPACITY
			const byte s1_a = 255;

			byte s1_c, dt_c, st_c, s2_a, s2_c;
			byte o;

			for (int i = 0; i < nextTimer; i++)
			{
				o = filterCache[uriList + i]; // OPACITY

				if (o != 0)
				{
					s2_a = (byte)((wrapperCache >> 8) & 0xff);
					s2_c = (byte)(wrapperCache & 0xff);

					if (o < 255)
					{
						s2_c = (byte)((s2_c * o + 255) >> 8);
						s2_a = (byte)((s2_a * o + 255) >> 8);
					}

					if (s2_a != 0)
					{
						st_c = (byte)((s2_c * s2_a + 255) >> 8);

						s1_c = captionPosition[syncObject + i];

						dt_c = (byte)((s1_c * s1_a + 255) >> 8);

						s1_c = (byte)(st_c + dt_c - ((st_c * dt_c + 255) >> 8));

						captionPosition[syncObject + i] = s1_c;
					}
				}
			}
		}
	}
}
