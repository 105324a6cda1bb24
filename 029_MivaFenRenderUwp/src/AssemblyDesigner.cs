/*
 * Blends a source over a target buffer in place with an overlay mode, pixel by pixel, under a
 * per-pixel byte opacity mask. The eight overrides pair one target layout (packed ARGB ints,
 * four-byte RGBA, three-byte RGB or one grey byte) with either a source buffer at an offset or one
 * constant colour. Each method follows the same steps: skip pixels whose mask is zero, scale the
 * source alpha by the mask, premultiply, choose multiply or screen per channel by the target's own
 * level, and write back. Products are divided by 255 approximately as (x * y + 255) >> 8.
 */
namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Holds no fields; each override works only on its arguments and locals, reading source and
	/// mask and rewriting the target range that starts at syncObject.
	/// </summary>
	internal class AssemblyDesigner : BookmarkDesigner
	{
		public AssemblyDesigner()
		{
		}

		/// <summary>
		/// Blends nextTimer packed ARGB source pixels from wrapperCache, starting at filterCache,
		/// onto packed ARGB targets in captionPosition from syncObject, with the mask read from
		/// uriList at activeQuery. Alpha sits in bits 24 to 31 and blue in bits 0 to 7.
		/// </summary>
		internal override void ChangePage(int[] captionPosition, int syncObject, int nextTimer, int[] wrapperCache, int filterCache, byte[] uriList, int activeQuery)
		{
			// s1 = SRC, s2 = DEST, OPACITY
			byte s1_a, s1_r, s1_g, s1_b, s2_a, s2_r, s2_g, s2_b;
			byte o, t1_r, t1_g, t1_b, t2_r, t2_g, t2_b, s1_ia, s2_ia;
			int s1, s2;

			// Pixel i uses offset plus i in each array, so each array must hold nextTimer entries
			// past its own offset or indexing throws.
			for (int i = 0; i < nextTimer; i++)
			{
				o = uriList[activeQuery + i]; // OPACITY

				// A zero mask byte skips the pixel entirely, so the target is neither read nor
				// written there.
				if (o != 0)
				{
					s1 = wrapperCache[filterCache + i];
					// The & 0xff after each shift drops the sign bits that an arithmetic right
					// shift copies in when alpha is 128 or more and the int is negative.
					s1_a = (byte)((s1 >> 24) & 0xff);
					s1_r = (byte)((s1 >> 16) & 0xff);
					s1_g = (byte)((s1 >> 8) & 0xff);
					s1_b = (byte)(s1 & 0xff);

					// Only alpha is scaled by the mask here; the colours stay straight. A mask of
					// 255 is skipped because it would leave alpha unchanged. Example: alpha 200
					// with mask 128 gives (25600 + 255) >> 8 = 100.
					if (o < 255)
					{
						s1_a = (byte)((s1_a * o + 255) >> 8);
					}

					// A source whose alpha is zero, or rounds to zero after masking, contributes
					// nothing, so the pixel is left as it was.
					if (s1_a != 0)
					{
						// Premultiplies by the masked alpha. Example: red 200 at alpha 255 gives
						// (51000 + 255) >> 8 = 200, as adding 255 before the shift makes x * 255
						// come back as x.
						t1_r = (byte)((s1_r * s1_a + 255) >> 8);
						t1_g = (byte)((s1_g * s1_a + 255) >> 8);
						t1_b = (byte)((s1_b * s1_a + 255) >> 8);

						s2 = captionPosition[syncObject + i];
						s2_a = (byte)((s2 >> 24) & 0xff);
						s2_r = (byte)((s2 >> 16) & 0xff);
						s2_g = (byte)((s2 >> 8) & 0xff);
						s2_b = (byte)(s2 & 0xff);

						// The target is premultiplied by its own alpha as well, so both layers
						// enter the blend as premultiplied values.
						t2_r = (byte)((s2_r * s2_a + 255) >> 8);
						t2_g = (byte)((s2_g * s2_a + 255) >> 8);
						t2_b = (byte)((s2_b * s2_a + 255) >> 8);

						s2_ia = (byte)(255 - s2_a);
						s1_ia = (byte)(255 - s1_a);

						// The branch tests the premultiplied target channel against half its alpha,
						// which is the overlay switch between multiply and screen. The terms with
						// s2_ia and s1_ia add each colour where the other layer is uncovered. In
						// the else branch the intermediate can go negative or past 65535 before
						// the shift, and the byte cast keeps only the low 8 bits.
						s2_r = (byte)((2 * t2_r < s2_a ? 2 * t1_r * t2_r + t1_r * s2_ia + t2_r * s1_ia : t1_r * (255 + s2_a) + t2_r * (255 + s1_a) - 2 * t2_r * t1_r - s2_a * s1_a + 255) >> 8);
						// Worked example, both layers opaque: source 200 over target 100 takes the
						// multiply branch since 200 < 255, giving 2*200*100 = 40000 >> 8 = 156;
						// source 100 over target 200 takes the other branch, 51000 + 102000 -
						// 40000 - 65025 + 255 = 48230 >> 8 = 188.
						s2_g = (byte)((2 * t2_g < s2_a ? 2 * t1_g * t2_g + t1_g * s2_ia + t2_g * s1_ia : t1_g * (255 + s2_a) + t2_g * (255 + s1_a) - 2 * t2_g * t1_g - s2_a * s1_a + 255) >> 8);
						s2_b = (byte)((2 * t2_b < s2_a ? 2 * t1_b * t2_b + t1_b * s2_ia + t2_b * s1_ia : t1_b * (255 + s2_a) + t2_b * (255 + s1_a) - 2 * t2_b * t1_b - s2_a * s1_a + 255) >> 8);

						// Combined alpha is the union a + b - a*b/255. Example: 128 with 128 gives
						// 256 - ((16384 + 255) >> 8) = 256 - 64 = 192.
						s2_a = (byte)(s1_a + s2_a - ((s1_a * s2_a + 255) >> 8));
						// Divides the premultiplied result back by the combined alpha to store
						// straight colour; Math.Min caps any quotient above 255 before the byte
						// cast.
						s2_r = (byte)System.Math.Min(255, s2_r * 255 / s2_a);
						s2_g = (byte)System.Math.Min(255, s2_g * 255 / s2_a);
						s2_b = (byte)System.Math.Min(255, s2_b * 255 / s2_a);

						captionPosition[syncObject + i] = (s2_a << 24) + (s2_r << 16) + (s2_g << 8) + s2_b;
					}
				}
			}
		}

		/// <summary>
		/// Same blend as the array overload, but the single packed ARGB colour wrapperCache is the
		/// source for every pixel; filterCache is the mask array and uriList its offset.
		/// </summary>
		internal override void ChangePage(int[] captionPosition, int syncObject, int nextTimer, int wrapperCache, byte[] filterCache, int uriList)
		{
			// s1 = SRC, s2 = DEST, OPACITY
			byte s1_a, s1_r, s1_g, s1_b, s2_a, s2_r, s2_g, s2_b;
			byte o, t1_r, t1_g, t1_b, t2_r, t2_g, t2_b, s1_ia, s2_ia;
			int s2;

			for (int i = 0; i < nextTimer; i++)
			{
				o = filterCache[uriList + i]; // OPACITY

				if (o != 0)
				{
					// The constant colour is unpacked again for each pixel because the masking
					// step overwrites s1_a in place.
					s1_a = (byte)((wrapperCache >> 24) & 0xff);
					s1_r = (byte)((wrapperCache >> 16) & 0xff);
					s1_g = (byte)((wrapperCache >> 8) & 0xff);
					s1_b = (byte)(wrapperCache & 0xff);

					if (o < 255)
					{
						s1_a = (byte)((s1_a * o + 255) >> 8);
					}

					if (s1_a != 0)
					{
						t1_r = (byte)((s1_r * s1_a + 255) >> 8);
						t1_g = (byte)((s1_g * s1_a + 255) >> 8);
						t1_b = (byte)((s1_b * s1_a + 255) >> 8);

						s2 = captionPosition[syncObject + i];
						s2_a = (byte)((s2 >> 24) & 0xff);
						s2_r = (byte)((s2 >> 16) & 0xff);
						s2_g = (byte)((s2 >> 8) & 0xff);
						s2_b = (byte)(s2 & 0xff);

						t2_r = (byte)((s2_r * s2_a + 255) >> 8);
						t2_g = (byte)((s2_g * s2_a + 255) >> 8);
						t2_b = (byte)((s2_b * s2_a + 255) >> 8);

						s2_ia = (byte)(255 - s2_a);
						s1_ia = (byte)(255 - s1_a);

						s2_r = (byte)((2 * t2_r < s2_a ? 2 * t1_r * t2_r + t1_r * s2_ia + t2_r * s1_ia : t1_r * (255 + s2_a) + t2_r * (255 + s1_a) - 2 * t2_r * t1_r - s2_a * s1_a + 255) >> 8);
						s2_g = (byte)((2 * t2_g < s2_a ? 2 * t1_g * t2_g + t1_g * s2_ia + t2_g * s1_ia : t1_g * (255 + s2_a) + t2_g * (255 + s1_a) - 2 * t2_g * t1_g - s2_a * s1_a + 255) >> 8);
						s2_b = (byte)((2 * t2_b < s2_a ? 2 * t1_b * t2_b + t1_b * s2_ia + t2_b * s1_ia : t1_b * (255 + s2_a) + t2_b * (255 + s1_a) - 2 * t2_b * t1_b - s2_a * s1_a + 255) >> 8);

						s2_a = (byte)(s1_a + s2_a - ((s1_a * s2_a + 255) >> 8));
						s2_r = (byte)System.Math.Min(255, s2_r * 255 / s2_a);
						s2_g = (byte)System.Math.Min(255, s2_g * 255 / s2_a);
						s2_b = (byte)System.Math.Min(255, s2_b * 255 / s2_a);

						captionPosition[syncObject + i] = (s2_a << 24) + (s2_r << 16) + (s2_g << 8) + s2_b;
					}
				}
			}
		}

		/// <summary>
		/// Byte-buffer version: source and target both hold four bytes per pixel, so pixel i starts
		/// at its offset plus 4 * i.
		/// </summary>
		internal override void ChangePage(byte[] captionPosition, int syncObject, int nextTimer, byte[] wrapperCache, int filterCache, byte[] uriList, int activeQuery)
		{
			// s1 = SRC, s2 = DEST, OPACITY
			byte s1_a, s1_r, s1_g, s1_b, s2_a, s2_r, s2_g, s2_b;
			byte o, t1_r, t1_g, t1_b, t2_r, t2_g, t2_b, s1_ia, s2_ia;

			for (int i = 0; i < nextTimer; i++)
			{
				o = uriList[activeQuery + i]; // OPACITY

				if (o != 0)
				{
					// Byte order here is red, green, blue, alpha, unlike the packed ints where
					// alpha is the high byte.
					s1_r = wrapperCache[filterCache + 4 * i + 0];
					s1_g = wrapperCache[filterCache + 4 * i + 1];
					s1_b = wrapperCache[filterCache + 4 * i + 2];
					s1_a = wrapperCache[filterCache + 4 * i + 3];

					if (o < 255)
					{
						s1_a = (byte)((s1_a * o + 255) >> 8);
					}

					if (s1_a != 0)
					{
						t1_r = (byte)((s1_r * s1_a + 255) >> 8);
						t1_g = (byte)((s1_g * s1_a + 255) >> 8);
						t1_b = (byte)((s1_b * s1_a + 255) >> 8);

						s2_r = captionPosition[syncObject + 4 * i + 0];
						s2_g = captionPosition[syncObject + 4 * i + 1];
						s2_b = captionPosition[syncObject + 4 * i + 2];
						s2_a = captionPosition[syncObject + 4 * i + 3];

						t2_r = (byte)((s2_r * s2_a + 255) >> 8);
						t2_g = (byte)((s2_g * s2_a + 255) >> 8);
						t2_b = (byte)((s2_b * s2_a + 255) >> 8);

						s2_ia = (byte)(255 - s2_a);
						s1_ia = (byte)(255 - s1_a);

						s2_r = (byte)((2 * t2_r < s2_a ? 2 * t1_r * t2_r + t1_r * s2_ia + t2_r * s1_ia : t1_r * (255 + s2_a) + t2_r * (255 + s1_a) - 2 * t2_r * t1_r - s2_a * s1_a + 255) >> 8);
						s2_g = (byte)((2 * t2_g < s2_a ? 2 * t1_g * t2_g + t1_g * s2_ia + t2_g * s1_ia : t1_g * (255 + s2_a) + t2_g * (255 + s1_a) - 2 * t2_g * t1_g - s2_a * s1_a + 255) >> 8);
						s2_b = (byte)((2 * t2_b < s2_a ? 2 * t1_b * t2_b + t1_b * s2_ia + t2_b * s1_ia : t1_b * (255 + s2_a) + t2_b * (255 + s1_a) - 2 * t2_b * t1_b - s2_a * s1_a + 255) >> 8);

						s2_a = (byte)(s1_a + s2_a - ((s1_a * s2_a + 255) >> 8));
						s2_r = (byte)System.Math.Min(255, s2_r * 255 / s2_a);
						s2_g = (byte)System.Math.Min(255, s2_g * 255 / s2_a);
						s2_b = (byte)System.Math.Min(255, s2_b * 255 / s2_a);

						// Written back in the same red, green, blue, alpha order it was read.
						captionPosition[syncObject + 4 * i + 0] = s2_r;
						captionPosition[syncObject + 4 * i + 1] = s2_g;
						captionPosition[syncObject + 4 * i + 2] = s2_b;
						captionPosition[syncObject + 4 * i + 3] = s2_a;
					}
				}
			}
		}

		/// <summary>
		/// Constant packed ARGB colour onto a four-byte target; the int keeps alpha in its high
		/// byte while the target keeps it in byte 3.
		/// </summary>
		internal override void ChangePage(byte[] captionPosition, int syncObject, int nextTimer, int wrapperCache, byte[] filterCache, int uriList)
		{
			// s1 = SRC, s2 = DEST, OPACITY
			byte s1_a, s1_r, s1_g, s1_b, s2_a, s2_r, s2_g, s2_b;
			byte o, t1_r, t1_g, t1_b, t2_r, t2_g, t2_b, s1_ia, s2_ia;

			for (int i = 0; i < nextTimer; i++)
			{
				o = filterCache[uriList + i]; // OPACITY

				if (o != 0)
				{
					s1_a = (byte)((wrapperCache >> 24) & 0xff);
					s1_r = (byte)((wrapperCache >> 16) & 0xff);
					s1_g = (byte)((wrapperCache >> 8) & 0xff);
					s1_b = (byte)(wrapperCache & 0xff);

					if (o < 255)
					{
						s1_a = (byte)((s1_a * o + 255) >> 8);
					}

					if (s1_a != 0)
					{
						t1_r = (byte)((s1_r * s1_a + 255) >> 8);
						t1_g = (byte)((s1_g * s1_a + 255) >> 8);
						t1_b = (byte)((s1_b * s1_a + 255) >> 8);

						s2_r = captionPosition[syncObject + 4 * i + 0];
						s2_g = captionPosition[syncObject + 4 * i + 1];
						s2_b = captionPosition[syncObject + 4 * i + 2];
						s2_a = captionPosition[syncObject + 4 * i + 3];

						t2_r = (byte)((s2_r * s2_a + 255) >> 8);
						t2_g = (byte)((s2_g * s2_a + 255) >> 8);
						t2_b = (byte)((s2_b * s2_a + 255) >> 8);

						s2_ia = (byte)(255 - s2_a);
						s1_ia = (byte)(255 - s1_a);

						s2_r = (byte)((2 * t2_r < s2_a ? 2 * t1_r * t2_r + t1_r * s2_ia + t2_r * s1_ia : t1_r * (255 + s2_a) + t2_r * (255 + s1_a) - 2 * t2_r * t1_r - s2_a * s1_a + 255) >> 8);
						s2_g = (byte)((2 * t2_g < s2_a ? 2 * t1_g * t2_g + t1_g * s2_ia + t2_g * s1_ia : t1_g * (255 + s2_a) + t2_g * (255 + s1_a) - 2 * t2_g * t1_g - s2_a * s1_a + 255) >> 8);
						s2_b = (byte)((2 * t2_b < s2_a ? 2 * t1_b * t2_b + t1_b * s2_ia + t2_b * s1_ia : t1_b * (255 + s2_a) + t2_b * (255 + s1_a) - 2 * t2_b * t1_b - s2_a * s1_a + 255) >> 8);

						s2_a = (byte)(s1_a + s2_a - ((s1_a * s2_a + 255) >> 8));
						s2_r = (byte)System.Math.Min(255, s2_r * 255 / s2_a);
						s2_g = (byte)System.Math.Min(255, s2_g * 255 / s2_a);
						s2_b = (byte)System.Math.Min(255, s2_b * 255 / s2_a);

						captionPosition[syncObject + 4 * i + 0] = s2_r;
						captionPosition[syncObject + 4 * i + 1] = s2_g;
						captionPosition[syncObject + 4 * i + 2] = s2_b;
						captionPosition[syncObject + 4 * i + 3] = s2_a;
					}
				}
			}
		}

		/// <summary>
		/// 3-byte RGB target, which has no alpha channel and is treated as opaque through the
		/// constant s2_a. The source colours are premultiplied by their alpha, and the mask then
		/// scales them as well as the alpha.
		/// </summary>
		internal override void CleanActivator(byte[] captionPosition, int syncObject, int nextTimer, byte[] wrapperCache, int filterCache, byte[] uriList, int activeQuery)
		{
			// s1 = SRC, s2 = DEST, OPACITY
			const byte s2_a = 255;

			byte s1_a, s1_r, s1_g, s1_b, s2_r, s2_g, s2_b;
			byte o, s1_ia, s2_ia;
			int t;

			for (int i = 0; i < nextTimer; i++)
			{
				o = uriList[activeQuery + i]; // OPACITY

				if (o != 0)
				{
					s1_r = wrapperCache[filterCache + 4 * i + 0];
					s1_g = wrapperCache[filterCache + 4 * i + 1];
					s1_b = wrapperCache[filterCache + 4 * i + 2];
					s1_a = wrapperCache[filterCache + 4 * i + 3];
					// Example: red 100 at alpha 128 premultiplies to (12800 + 255) >> 8 = 50; a
					// mask of 128 then brings it to 25 and alpha to 64.
					s1_r = (byte)((s1_r * s1_a + 255) >> 8);
					s1_g = (byte)((s1_g * s1_a + 255) >> 8);
					s1_b = (byte)((s1_b * s1_a + 255) >> 8);

					if (o < 255)
					{
						s1_r = (byte)((s1_r * o + 255) >> 8);
						s1_g = (byte)((s1_g * o + 255) >> 8);
						s1_b = (byte)((s1_b * o + 255) >> 8);
						s1_a = (byte)((s1_a * o + 255) >> 8);
					}

					if (s1_a != 0)
					{
						// The target has three bytes per pixel, so its stride is 3 * i while the
						// source stride stays 4 * i.
						s2_r = captionPosition[syncObject + 3 * i + 0];
						s2_g = captionPosition[syncObject + 3 * i + 1];
						s2_b = captionPosition[syncObject + 3 * i + 2];

						// With s2_a fixed at 255, s2_ia is always 0, so the terms multiplied by it
						// add nothing and t is 255 times the source alpha.
						s2_ia = (byte)(255 - s2_a);
						s1_ia = (byte)(255 - s1_a);
						t = s1_a * s2_a;

						// The screen half is written as t - 2*(s2_a - d)*(s1_a - s) plus the
						// uncovered terms. Example, opaque source 100 over target 200: 65025 -
						// 17050 + 255 = 48230 >> 8 = 188. Source 50 at alpha 128 over target 100
						// takes the multiply half: 2*50*100 + 100*127 = 22700 >> 8 = 88.
						s2_r = (byte)((2 * s2_r < s2_a ? 2 * s1_r * s2_r + s1_r * s2_ia + s2_r * s1_ia : t - 2 * (s2_a - s2_r) * (s1_a - s1_r) + s1_r * s2_ia + s2_r * s1_ia + 255) >> 8);
						s2_g = (byte)((2 * s2_g < s2_a ? 2 * s1_g * s2_g + s1_g * s2_ia + s2_g * s1_ia : t - 2 * (s2_a - s2_g) * (s1_a - s1_g) + s1_g * s2_ia + s2_g * s1_ia + 255) >> 8);
						s2_b = (byte)((2 * s2_b < s2_a ? 2 * s1_b * s2_b + s1_b * s2_ia + s2_b * s1_ia : t - 2 * (s2_a - s2_b) * (s1_a - s1_b) + s1_b * s2_ia + s2_b * s1_ia + 255) >> 8);

						// Only the three colour bytes are written; the target gains no alpha.
						captionPosition[syncObject + 3 * i + 0] = s2_r;
						captionPosition[syncObject + 3 * i + 1] = s2_g;
						captionPosition[syncObject + 3 * i + 2] = s2_b;
					}
				}
			}
		}

		/// <summary>
		/// Constant packed ARGB colour onto the three-byte target, with the mask array in
		/// filterCache starting at uriList.
		/// </summary>
		internal override void CleanActivator(byte[] captionPosition, int syncObject, int nextTimer, int wrapperCache, byte[] filterCache, int uriList)
		{
			// s1 = SRC, s2 = DEST, OPACITY
			const byte s2_a = 255;

			byte s1_a, s1_r, s1_g, s1_b, s2_r, s2_g, s2_b;
			byte o, s1_ia, s2_ia;
			int t;

			for (int i = 0; i < nextTimer; i++)
			{
				o = filterCache[uriList + i]; // OPACITY

				if (o != 0)
				{
					// Unpacked and premultiplied again for each pixel, as the mask scaling below
					// overwrites these locals.
					s1_a = (byte)((wrapperCache >> 24) & 0xff);
					s1_r = (byte)((wrapperCache >> 16) & 0xff);
					s1_g = (byte)((wrapperCache >> 8) & 0xff);
					s1_b = (byte)(wrapperCache & 0xff);
					s1_r = (byte)((s1_r * s1_a + 255) >> 8);
					s1_g = (byte)((s1_g * s1_a + 255) >> 8);
					s1_b = (byte)((s1_b * s1_a + 255) >> 8);

					if (o < 255)
					{
						s1_r = (byte)((s1_r * o + 255) >> 8);
						s1_g = (byte)((s1_g * o + 255) >> 8);
						s1_b = (byte)((s1_b * o + 255) >> 8);
						s1_a = (byte)((s1_a * o + 255) >> 8);
					}

					if (s1_a != 0)
					{
						s2_r = captionPosition[syncObject + 3 * i + 0];
						s2_g = captionPosition[syncObject + 3 * i + 1];
						s2_b = captionPosition[syncObject + 3 * i + 2];

						s2_ia = (byte)(255 - s2_a);
						s1_ia = (byte)(255 - s1_a);
						t = s1_a * s2_a;

						s2_r = (byte)((2 * s2_r < s2_a ? 2 * s1_r * s2_r + s1_r * s2_ia + s2_r * s1_ia : t - 2 * (s2_a - s2_r) * (s1_a - s1_r) + s1_r * s2_ia + s2_r * s1_ia + 255) >> 8);
						s2_g = (byte)((2 * s2_g < s2_a ? 2 * s1_g * s2_g + s1_g * s2_ia + s2_g * s1_ia : t - 2 * (s2_a - s2_g) * (s1_a - s1_g) + s1_g * s2_ia + s2_g * s1_ia + 255) >> 8);
						s2_b = (byte)((2 * s2_b < s2_a ? 2 * s1_b * s2_b + s1_b * s2_ia + s2_b * s1_ia : t - 2 * (s2_a - s2_b) * (s1_a - s1_b) + s1_b * s2_ia + s2_b * s1_ia + 255) >> 8);

						captionPosition[syncObject + 3 * i + 0] = s2_r;
						captionPosition[syncObject + 3 * i + 1] = s2_g;
						captionPosition[syncObject + 3 * i + 2] = s2_b;
					}
				}
			}
		}

		/// <summary>
		/// One-channel version: the source holds two bytes per pixel, grey then alpha, and the
		/// target one grey byte per pixel treated as opaque.
		/// </summary>
		internal override void ChangePartition(byte[] captionPosition, int syncObject, int nextTimer, byte[] wrapperCache, int filterCache, byte[] uriList, int activeQuery)
		{
			// s1 = SRC, s2 = DEST, OPACITY
			const byte s2_a = 255;

			byte s1_a, s1_c, s2_c;
			byte o, s1_ia, s2_ia;
			int t;

			for (int i = 0; i < nextTimer; i++)
			{
				o = uriList[activeQuery + i]; // OPACITY

				if (o != 0)
				{
					s1_c = wrapperCache[filterCache + 2 * i + 0];
					s1_a = wrapperCache[filterCache + 2 * i + 1];
					s1_c = (byte)((s1_c * s1_a + 255) >> 8);

					if (o < 255)
					{
						s1_c = (byte)((s1_c * o + 255) >> 8);
						s1_a = (byte)((s1_a * o + 255) >> 8);
					}

					if (s1_a != 0)
					{
						s2_c = captionPosition[syncObject + i];

						s2_ia = (byte)(255 - s2_a);
						s1_ia = (byte)(255 - s1_a);
						t = s1_a * s2_a;

						// Same formula as the RGB overloads, applied to a single channel. Example:
						// opaque grey 60 over target 50 gives 2*60*50 = 6000 >> 8 = 23, since 100
						// < 255 selects multiply.
						s2_c = (byte)((2 * s2_c < s2_a ? 2 * s1_c * s2_c + s1_c * s2_ia + s2_c * s1_ia : t - 2 * (s2_a - s2_c) * (s1_a - s1_c) + s1_c * s2_ia + s2_c * s1_ia + 255) >> 8);

						captionPosition[syncObject + i] = s2_c;
					}
				}
			}
		}

		/// <summary>
		/// Constant grey source packed in one int: alpha in bits 8 to 15 and grey in bits 0 to 7;
		/// higher bits are ignored.
		/// </summary>
		internal override void ChangePartition(byte[] captionPosition, int syncObject, int nextTimer, int wrapperCache, byte[] filterCache, int uriList)
		{
			// s1 = SRC, s2 = DEST, OPACITY
			const byte s2_a = 255;

			byte s1_a, s1_c, s2_c;
			byte o, s1_ia, s2_ia;
			int t;

			for (int i = 0; i < nextTimer; i++)
			{
				o = filterCache[uriList + i]; // OPACITY

				if (o != 0)
				{
					s1_a = (byte)((wrapperCache >> 8) & 0xff);
					s1_c = (byte)(wrapperCache & 0xff);
					s1_c = (byte)((s1_c * s1_a + 255) >> 8);

					if (o < 255)
					{
						s1_c = (byte)((s1_c * o + 255) >> 8);
						s1_a = (byte)((s1_a * o + 255) >> 8);
					}

					if (s1_a != 0)
					{
						s2_c = captionPosition[syncObject + i];

						s2_ia = (byte)(255 - s2_a);
						s1_ia = (byte)(255 - s1_a);
						t = s1_a * s2_a;

						s2_c = (byte)((2 * s2_c < s2_a ? 2 * s1_c * s2_c + s1_c * s2_ia + s2_c * s1_ia : t - 2 * (s2_a - s2_c) * (s1_a - s1_c) + s1_c * s2_ia + s2_c * s1_ia + 255) >> 8);

						captionPosition[syncObject + i] = s2_c;
					}
				}
			}
		}
	}
}
