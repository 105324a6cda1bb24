/*
 * Blends a run of source pixels into a destination buffer in place, one pixel at a time, using two
 * separable blend rules. ConditionAttribute keeps the larger of each pair of premultiplied channel
 * terms. ProcessStream picks, per channel, one of two formulas depending on whether the
 * destination channel is below half of the destination alpha. Every method walks lastLog pixels,
 * reads one coverage byte per pixel, skips pixels whose coverage is 0 and scales the source alpha
 * when coverage is below 255. Overloads differ by pixel layout: packed ARGB ints, 4-byte B,G,R,A,
 * 3-byte B,G,R, 1-byte, and 2-byte value-plus-alpha. Each layout comes either with a per-pixel
 * source array or with one packed color used for every pixel.
 */
using System;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Blends colors by keeping the lighter of source and backdrop.
	/// </summary>
	internal class ConditionAttribute : LineTable
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MivaFen.Render.Mono.ConditionAttribute"/> class.
		/// </summary>
		public ConditionAttribute()
			: base()
		{
		}

		/// <summary>
		/// Builds the file.
		/// </summary>
		/// <param name="lineLength">Line length.</param>
		/// <param name="windowCache">Window cache.</param>
		/// <param name="lastLog">Last log.</param>
		/// <param name="logInitialized">Log initialized.</param>
		/// <param name="rootReason">Root reason.</param>
		/// <param name="currentId">Current identifier.</param>
		/// <param name="handlerMap">Handler map.</param>
		internal override void BuildFile(int[] lineLength, int windowCache, int lastLog, int[] logInitialized, int rootReason, byte[] currentId, int handlerMap)
		{
			// The back* variables hold the source pixel from logInitialized and a, r, g, b hold
			// the destination pixel from lineLength. Both arrays store one packed int per pixel,
			// with alpha in bits 24-31, red in 16-23, green in 8-15 and blue in 0-7.
			byte b, a, g, r, backB, backA, backG, backR;

			// Destination, source and coverage are each indexed from their own start offset
			// (windowCache, rootReason, handlerMap) plus i. A lastLog of 0 or less writes nothing.
			for (int i = 0; i < lastLog; i++)
			{
				// Zero coverage leaves the destination pixel exactly as it was.
				if (currentId[handlerMap + i] != 0)
				{
					backA = (byte)((logInitialized[rootReason + i] >> 24) & 0xff);
					backR = (byte)((logInitialized[rootReason + i] >> 16) & 0xff);
					backG = (byte)((logInitialized[rootReason + i] >> 8) & 0xff);
					backB = (byte)(logInitialized[rootReason + i] & 0xff);

					// The (x * c + 255) >> 8 form approximates x * c / 255 in integers. For
					// example, 255 * 255 + 255 = 65280, which shifts to 255, and 255 * 128 + 255 =
					// 32895, which shifts to 128. Full coverage skips the step so the alpha is not
					// touched.
					if (currentId[handlerMap + i] < 255)
						backA = (byte)(((backA * currentId[handlerMap + i]) + 0xff) >> 8);

					// When the scaled source alpha is 0, the source adds nothing, so the pixel is
					// left alone.
					if (backA != 0)
					{
						// The source colors are premultiplied by their alpha so the blend below
						// can work on premultiplied terms.
						backR = (byte)(((backR * backA) + 0xff) >> 8);
						backG = (byte)(((backG * backA) + 0xff) >> 8);
						backB = (byte)(((backB * backA) + 0xff) >> 8);

						a = (byte)((lineLength[windowCache + i] >> 24) & 0xff);
						r = (byte)((lineLength[windowCache + i] >> 16) & 0xff);
						g = (byte)((lineLength[windowCache + i] >> 8) & 0xff);
						b = (byte)(lineLength[windowCache + i] & 0xff);

						// The destination colors are premultiplied by the destination alpha in the
						// same way, so both sides of the blend are on the same footing.
						g = (byte)(((g * a) + 0xff) >> 8);
						r = (byte)(((r * a) + 0xff) >> 8);
						b = (byte)(((b * a) + 0xff) >> 8);

						// ca and iba are the complements 255 - Da and 255 - Sa, which weight each
						// side where the other side is absent.
						byte ca = (byte)(0xff - a);
						byte iba = (byte)(0xff - backA);

						// Per channel, the result is max(Sc*Da, Dc*Sa) + Sc*(255-Da) +
						// Dc*(255-Sa), rounded and shifted by 8. Example: an opaque source channel
						// of 200 and an opaque destination channel of 100 give max(51000, 25500) +
						// 0 + 0 + 255 = 51255, which shifts to 200, so the lighter one wins.
						r = (byte)(((Math.Max(backR * a, r * backA) + backR * ca + r * iba + 0xff) >> 8));
						g = (byte)(((Math.Max(backG * a, g * backA) + backG * ca + g * iba + 0xff) >> 8));
						b = (byte)(((Math.Max(backB * a, b * backA) + backB * ca + b * iba + 0xff) >> 8));

						// The new alpha is Sa + Da - Sa*Da. For example, 128 + 128 - ((16384 +
						// 255) >> 8) = 128 + 128 - 64 = 192. It stays within 0 to 255 because 255
						// + 255 - 255 = 255.
						a = (byte)(backA + a - ((backA * a + 0xff) >> 8));

						// The channels are stored as computed, without dividing by the new alpha.
						// An alpha of 128 or more sets the sign bit of the int, but the bit
						// pattern is still the packed ARGB value.
						lineLength[windowCache + i] = (a << 24) | (r << 16) | (g << 8) | b;
					}
				}
			}
		}

		/// <summary>
		/// Builds the file.
		/// </summary>
		/// <param name="lineLength">Line length.</param>
		/// <param name="windowCache">Window cache.</param>
		/// <param name="lastLog">Last log.</param>
		/// <param name="logInitialized">Log initialized.</param>
		/// <param name="rootReason">Root reason.</param>
		/// <param name="currentId">Current identifier.</param>
		internal override void BuildFile(int[] lineLength, int windowCache, int lastLog, int logInitialized, byte[] rootReason, int currentId)
		{
			// This overload blends one packed ARGB color into every destination pixel. Only the
			// coverage byte varies from pixel to pixel.
			byte b, a, g, r, backB, backA, backG, backR;

			// The color channels are unpacked once before the loop because they do not change from
			// pixel to pixel.
			backR = (byte)((logInitialized >> 16) & 0xff);
			backG = (byte)((logInitialized >> 8) & 0xff);
			backB = (byte)(logInitialized & 0xff);

			for (int i = 0; i < lastLog; i++)
			{
				if (rootReason[currentId + i] != 0)
				{
					// The alpha is re-read for each pixel, because the coverage scaling below
					// overwrites backA.
					backA = (byte)((logInitialized >> 24) & 0xff);

					if (rootReason[currentId + i] < 255)
						backA = (byte)(((backA * rootReason[currentId + i]) + 0xff) >> 8);

					if (backA != 0)
					{
						// The premultiplied values go into fr, fg and fb rather than back into
						// backR, backG and backB. The unscaled color has to survive for the next
						// pixel.
						byte fr = (byte)(((backR * backA) + 0xff) >> 8);
						byte fg = (byte)(((backG * backA) + 0xff) >> 8);
						byte fb = (byte)(((backB * backA) + 0xff) >> 8);

						a = (byte)((lineLength[windowCache + i] >> 24) & 0xff);
						r = (byte)((lineLength[windowCache + i] >> 16) & 0xff);
						g = (byte)((lineLength[windowCache + i] >> 8) & 0xff);
						b = (byte)(lineLength[windowCache + i] & 0xff);

						g = (byte)(((g * a) + 0xff) >> 8);
						r = (byte)(((r * a) + 0xff) >> 8);
						b = (byte)(((b * a) + 0xff) >> 8);

						byte ca = (byte)(0xff - a);
						byte iba = (byte)(0xff - backA);

						// This is the same max-plus-complements formula as the per-pixel overload,
						// using the premultiplied copies of the fixed color.
						r = (byte)(((Math.Max(fr * a, r * backA) + fr * ca + r * iba + 0xff) >> 8));
						g = (byte)(((Math.Max(fg * a, g * backA) + fg * ca + g * iba + 0xff) >> 8));
						b = (byte)(((Math.Max(fb * a, b * backA) + fb * ca + b * iba + 0xff) >> 8));

						a = (byte)(backA + a - ((backA * a + 0xff) >> 8));

						lineLength[windowCache + i] = (a << 24) | (r << 16) | (g << 8) | b;
					}
				}
			}
		}

		/// <summary>
		/// Builds the file.
		/// </summary>
		/// <param name="lineLength">Line length.</param>
		/// <param name="windowCache">Window cache.</param>
		/// <param name="lastLog">Last log.</param>
		/// <param name="logInitialized">Log initialized.</param>
		/// <param name="rootReason">Root reason.</param>
		/// <param name="currentId">Current identifier.</param>
		/// <param name="handlerMap">Handler map.</param>
		internal override void BuildFile(byte[] lineLength, int windowCache, int lastLog, byte[] logInitialized, int rootReason, byte[] currentId, int handlerMap)
		{
			// The buffers here are byte arrays with 4 bytes per pixel in B, G, R, A order, so
			// pixel i starts at offset + (i << 2). For example, i = 3 covers bytes 12 to 15.
			byte b, a, g, r, backB, backA, backG, backR;

			for (int i = 0; i < lastLog; i++)
			{
				if (currentId[handlerMap + i] != 0)
				{
					// The source is reloaded for each pixel, so its channels can be overwritten in
					// place when premultiplied.
					backB = logInitialized[rootReason + (i << 2)];
					backG = logInitialized[rootReason + (i << 2) + 1];
					backR = logInitialized[rootReason + (i << 2) + 2];
					backA = logInitialized[rootReason + (i << 2) + 3];

					if (currentId[handlerMap + i] < 255)
						backA = (byte)(((backA * currentId[handlerMap + i]) + 0xff) >> 8);

					if (backA != 0)
					{
						backR = (byte)(((backR * backA) + 0xff) >> 8);
						backG = (byte)(((backG * backA) + 0xff) >> 8);
						backB = (byte)(((backB * backA) + 0xff) >> 8);

						// The destination uses the same 4-byte B, G, R, A layout, read from
						// windowCache + (i << 2).
						b = lineLength[windowCache + (i << 2)];
						g = lineLength[windowCache + (i << 2) + 1];
						r = lineLength[windowCache + (i << 2) + 2];
						a = lineLength[windowCache + (i << 2) + 3];

						g = (byte)(((g * a) + 0xff) >> 8);
						r = (byte)(((r * a) + 0xff) >> 8);
						b = (byte)(((b * a) + 0xff) >> 8);

						byte ca = (byte)(0xff - a);
						byte iba = (byte)(0xff - backA);

						// This is the same lighter-of formula as the packed-int overload, applied
						// to byte channels.
						r = (byte)(((Math.Max(backR * a, r * backA) + backR * ca + r * iba + 0xff) >> 8));
						g = (byte)(((Math.Max(backG * a, g * backA) + backG * ca + g * iba + 0xff) >> 8));
						b = (byte)(((Math.Max(backB * a, b * backA) + backB * ca + b * iba + 0xff) >> 8));

						a = (byte)(backA + a - ((backA * a + 0xff) >> 8));

						// The blended channels and the new alpha go back in the same B, G, R, A
						// order they were read in.
						lineLength[windowCache + (i << 2)] = b;
						lineLength[windowCache + (i << 2) + 1] = g;
						lineLength[windowCache + (i << 2) + 2] = r;
						lineLength[windowCache + (i << 2) + 3] = a;
					}
				}
			}
		}

		/// <summary>
		/// Builds the file.
		/// </summary>
		/// <param name="lineLength">Line length.</param>
		/// <param name="windowCache">Window cache.</param>
		/// <param name="lastLog">Last log.</param>
		/// <param name="logInitialized">Log initialized.</param>
		/// <param name="rootReason">Root reason.</param>
		/// <param name="currentId">Current identifier.</param>
		internal override void BuildFile(byte[] lineLength, int windowCache, int lastLog, int logInitialized, byte[] rootReason, int currentId)
		{
			byte b, a, g, r, backB, backA, backG, backR;

			// The packed color is read with blue in bits 16-23 and red in the low byte, which is
			// the reverse of the packed-int overloads. Alpha is still in bits 24-31.
			backB = (byte)((logInitialized >> 16) & 0xff);
			backG = (byte)((logInitialized >> 8) & 0xff);
			backR = (byte)(logInitialized & 0xff);

			for (int i = 0; i < lastLog; i++)
			{
				if (rootReason[currentId + i] != 0)
				{
					// backA is reset from the color each pixel because coverage scaling replaces
					// it.
					backA = (byte)((logInitialized >> 24) & 0xff);

					if (rootReason[currentId + i] < 255)
						backA = (byte)(((backA * rootReason[currentId + i]) + 0xff) >> 8);

					if (backA != 0)
					{
						// The premultiplied copies keep backR, backG and backB unchanged across
						// iterations.
						byte fr = (byte)(((backR * backA) + 0xff) >> 8);
						byte fg = (byte)(((backG * backA) + 0xff) >> 8);
						byte fb = (byte)(((backB * backA) + 0xff) >> 8);

						b = lineLength[windowCache + (i << 2)];
						g = lineLength[windowCache + (i << 2) + 1];
						r = lineLength[windowCache + (i << 2) + 2];
						a = lineLength[windowCache + (i << 2) + 3];

						g = (byte)(((g * a) + 0xff) >> 8);
						r = (byte)(((r * a) + 0xff) >> 8);
						b = (byte)(((b * a) + 0xff) >> 8);

						byte ca = (byte)(0xff - a);
						byte iba = (byte)(0xff - backA);

						// The result is the lighter-of blend of the fixed color and the 4-byte
						// destination pixel.
						r = (byte)(((Math.Max(fr * a, r * backA) + fr * ca + r * iba + 0xff) >> 8));
						g = (byte)(((Math.Max(fg * a, g * backA) + fg * ca + g * iba + 0xff) >> 8));
						b = (byte)(((Math.Max(fb * a, b * backA) + fb * ca + b * iba + 0xff) >> 8));

						a = (byte)(backA + a - ((backA * a + 0xff) >> 8));

						lineLength[windowCache + (i << 2)] = b;
						lineLength[windowCache + (i << 2) + 1] = g;
						lineLength[windowCache + (i << 2) + 2] = r;
						lineLength[windowCache + (i << 2) + 3] = a;
					}
				}
			}
		}

		/// <summary>
		/// Joins the command.
		/// </summary>
		/// <param name="lineLength">Line length.</param>
		/// <param name="windowCache">Window cache.</param>
		/// <param name="lastLog">Last log.</param>
		/// <param name="logInitialized">Log initialized.</param>
		/// <param name="rootReason">Root reason.</param>
		/// <param name="currentId">Current identifier.</param>
		/// <param name="handlerMap">Handler map.</param>
		internal override void JoinCommand(byte[] lineLength, int windowCache, int lastLog, byte[] logInitialized, int rootReason, byte[] currentId, int handlerMap)
		{
			// The destination here has 3 bytes per pixel in B, G, R order and no alpha byte. The
			// source has 4 bytes per pixel in B, G, R, A order.
			byte b, g, r, backB, backG, backR;

			// A fixed destination alpha of 255 treats every destination pixel as opaque. Then ca
			// is 0, and g * a rounds back to g: 200 * 255 + 255 = 51255, which shifts to 200.
			byte a = 255;

			for (int i = 0; i < lastLog; i++)
			{
				if (currentId[handlerMap + i] != 0)
				{
					backB = logInitialized[rootReason + (i << 2)];
					backG = logInitialized[rootReason + (i << 2) + 1];
					backR = logInitialized[rootReason + (i << 2) + 2];

					byte backA = logInitialized[rootReason + (i << 2) + 3];

					if (currentId[handlerMap + i] < 255)
						backA = (byte)(((backA * currentId[handlerMap + i]) + 0xff) >> 8);

					if (backA != 0)
					{
						backR = (byte)(((backR * backA) + 0xff) >> 8);
						backG = (byte)(((backG * backA) + 0xff) >> 8);
						backB = (byte)(((backB * backA) + 0xff) >> 8);

						// Destination pixels are 3 bytes wide, so pixel i starts at windowCache +
						// i * 3.
						b = lineLength[windowCache + (i * 3)];
						g = lineLength[windowCache + (i * 3) + 1];
						r = lineLength[windowCache + (i * 3) + 2];

						g = (byte)(((g * a) + 0xff) >> 8);
						r = (byte)(((r * a) + 0xff) >> 8);
						b = (byte)(((b * a) + 0xff) >> 8);

						byte ca = (byte)(0xff - a);
						byte iba = (byte)(0xff - backA);

						// With a = 255 the formula reduces to max(Sc*255, Dc*Sa) + Dc*(255-Sa),
						// shifted by 8.
						r = (byte)(((Math.Max(backR * a, r * backA) + backR * ca + r * iba + 0xff) >> 8));
						g = (byte)(((Math.Max(backG * a, g * backA) + backG * ca + g * iba + 0xff) >> 8));
						b = (byte)(((Math.Max(backB * a, b * backA) + backB * ca + b * iba + 0xff) >> 8));

						// Only the three color bytes are written, because this layout has nowhere
						// to store alpha.
						lineLength[windowCache + (i * 3)] = b;
						lineLength[windowCache + (i * 3) + 1] = g;
						lineLength[windowCache + (i * 3) + 2] = r;
					}
				}
			}
		}

		/// <summary>
		/// Joins the command.
		/// </summary>
		/// <param name="lineLength">Line length.</param>
		/// <param name="windowCache">Window cache.</param>
		/// <param name="lastLog">Last log.</param>
		/// <param name="logInitialized">Log initialized.</param>
		/// <param name="rootReason">Root reason.</param>
		/// <param name="currentId">Current identifier.</param>
		internal override void JoinCommand(byte[] lineLength, int windowCache, int lastLog, int logInitialized, byte[] rootReason, int currentId)
		{
			// This overload blends one packed color into an opaque 3-byte B, G, R destination.
			byte b, g, r, backB, backG, backR;

			byte a = 255;

			// As in the other byte overloads taking one color, blue comes from bits 16-23 and red
			// from the low byte.
			backB = (byte)((logInitialized >> 16) & 0xff);
			backG = (byte)((logInitialized >> 8) & 0xff);
			backR = (byte)(logInitialized & 0xff);

			for (int i = 0; i < lastLog; i++)
			{
				if (rootReason[currentId + i] != 0)
				{
					// The alpha is taken from the top byte of the color each pixel and then scaled
					// by that pixel's coverage.
					byte backA = (byte)((logInitialized >> 24) & 0xff);

					if (rootReason[currentId + i] < 255)
						backA = (byte)(((backA * rootReason[currentId + i]) + 0xff) >> 8);

					if (backA != 0)
					{
						// fr, fg and fb hold the premultiplied color so the unpacked channels stay
						// intact for later pixels.
						byte fr = (byte)(((backR * backA) + 0xff) >> 8);
						byte fg = (byte)(((backG * backA) + 0xff) >> 8);
						byte fb = (byte)(((backB * backA) + 0xff) >> 8);

						b = lineLength[windowCache + (i * 3)];
						g = lineLength[windowCache + (i * 3) + 1];
						r = lineLength[windowCache + (i * 3) + 2];

						g = (byte)(((g * a) + 0xff) >> 8);
						r = (byte)(((r * a) + 0xff) >> 8);
						b = (byte)(((b * a) + 0xff) >> 8);

						byte ca = (byte)(0xff - a);
						byte iba = (byte)(0xff - backA);

						// The opaque destination makes the ca terms 0, leaving max(Sc*255, Dc*Sa)
						// + Dc*(255-Sa).
						r = (byte)(((Math.Max(fr * a, r * backA) + fr * ca + r * iba + 0xff) >> 8));
						g = (byte)(((Math.Max(fg * a, g * backA) + fg * ca + g * iba + 0xff) >> 8));
						b = (byte)(((Math.Max(fb * a, b * backA) + fb * ca + b * iba + 0xff) >> 8));

						lineLength[windowCache + (i * 3)] = b;
						lineLength[windowCache + (i * 3) + 1] = g;
						lineLength[windowCache + (i * 3) + 2] = r;
					}
				}
			}
		}

		/// <summary>
		/// Allocates the control.
		/// </summary>
		/// <param name="lineLength">Line length.</param>
		/// <param name="windowCache">Window cache.</param>
		/// <param name="lastLog">Last log.</param>
		/// <param name="logInitialized">Log initialized.</param>
		/// <param name="rootReason">Root reason.</param>
		/// <param name="currentId">Current identifier.</param>
		/// <param name="handlerMap">Handler map.</param>
		internal override void AllocateControl(byte[] lineLength, int windowCache, int lastLog, byte[] logInitialized, int rootReason, byte[] currentId, int handlerMap)
		{
			// The destination has one byte per pixel and no alpha, so the fixed a = 255 treats it
			// as opaque.
			byte a = 255;

			for (int i = 0; i < lastLog; i++)
			{
				if (currentId[handlerMap + i] != 0)
				{
					// The source has 2 bytes per pixel: the value at the even index and its alpha
					// at the odd index that follows.
					byte backA = logInitialized[rootReason + (i << 1) + 1];
					byte backR = logInitialized[rootReason + (i << 1)];

					if (currentId[handlerMap + i] < 255)
						backA = (byte)(((backA * currentId[handlerMap + i]) + 0xff) >> 8);

					if (backA != 0)
					{
						// fr1 is the premultiplied source value. fr2 below is the destination
						// value scaled by the fixed 255, which rounds back to the value itself.
						byte fr1 = (byte)(((backR * backA) + 0xff) >> 8);

						byte r = lineLength[windowCache + i];

						byte fr2 = (byte)(((r * a) + 0xff) >> 8);

						byte ca = (byte)(0xff - a);
						byte iba = (byte)(0xff - backA);

						// The single channel uses the same lighter-of formula as the color
						// overloads. The ca term is 0 because a is 255.
						r = (byte)(((Math.Max(fr1 * a, fr2 * backA) + fr1 * ca + fr2 * iba + 0xff) >> 8));

						// Only the value byte is written, because the destination stores no alpha.
						lineLength[windowCache + i] = r;
					}
				}
			}
		}

		/// <summary>
		/// Allocates the control.
		/// </summary>
		/// <param name="lineLength">Line length.</param>
		/// <param name="windowCache">Window cache.</param>
		/// <param name="lastLog">Last log.</param>
		/// <param name="logInitialized">Log initialized.</param>
		/// <param name="rootReason">Root reason.</param>
		/// <param name="currentId">Current identifier.</param>
		internal override void AllocateControl(byte[] lineLength, int windowCache, int lastLog, int logInitialized, byte[] rootReason, int currentId)
		{
			// This overload blends one packed value-and-alpha into a 1-byte opaque destination.
			byte a = 255;
			// The value comes from the low byte of logInitialized and the alpha from bits 8-15.
			byte backR = (byte)(logInitialized & 0xff);

			for (int i = 0; i < lastLog; i++)
			{
				if (rootReason[currentId + i] != 0)
				{
					// The alpha is re-read for each pixel because coverage scaling overwrites it.
					byte backA = (byte)((logInitialized >> 8) & 0xff);

					if (rootReason[currentId + i] < 255)
						backA = (byte)(((backA * rootReason[currentId + i]) + 0xff) >> 8);

					if (backA != 0)
					{
						byte fr1 = (byte)(((backR * backA) + 0xff) >> 8);

						byte r = lineLength[windowCache + i];

						byte fr2 = (byte)(((r * a) + 0xff) >> 8);

						byte ca = (byte)(0xff - a);
						byte iba = (byte)(0xff - backA);

						// Example: a source value of 200 at alpha 255 over a destination of 100
						// gives max(51000, 25500) + 0 + 0 + 255 = 51255, which shifts to 200.
						r = (byte)(((Math.Max(fr1 * a, fr2 * backA) + fr1 * ca + fr2 * iba + 0xff) >> 8));

						lineLength[windowCache + i] = r;
					}
				}
			}
		}

		/// <summary>
		/// Builds the memory.
		/// </summary>
		/// <param name="lineLength">Line length.</param>
		/// <param name="windowCache">Window cache.</param>
		/// <param name="lastLog">Last log.</param>
		/// <param name="logInitialized">Log initialized.</param>
		/// <param name="rootReason">Root reason.</param>
		/// <param name="currentId">Current identifier.</param>
		/// <param name="handlerMap">Handler map.</param>
		internal override void BuildMemory(byte[] lineLength, int windowCache, int lastLog, byte[] logInitialized, int rootReason, byte[] currentId, int handlerMap)
		{
			// Both buffers have 2 bytes per pixel, a value followed by its alpha, so pixel i
			// starts at offset + (i << 1).
			byte b, a;

			for (int i = 0; i < lastLog; i++)
			{
				if (currentId[handlerMap + i] != 0)
				{
					// The source value and alpha are read from the pair at rootReason + (i << 1).
					byte backA = logInitialized[rootReason + (i << 1) + 1];
					byte backR = logInitialized[rootReason + (i << 1)];

					if (currentId[handlerMap + i] < 255)
						backA = (byte)(((backA * currentId[handlerMap + i]) + 0xff) >> 8);

					if (backA != 0)
					{
						byte fr1 = (byte)(((backR * backA) + 0xff) >> 8);

						// The destination value and alpha are read from the pair at windowCache +
						// (i << 1).
						b = lineLength[windowCache + (i << 1)];
						a = lineLength[windowCache + (i << 1) + 1];

						// fr2 is the destination value premultiplied by the destination alpha.
						byte fr2 = (byte)(((b * a) + 0xff) >> 8);

						byte ca = (byte)(0xff - a);
						byte iba = (byte)(0xff - backA);

						// The value blend is max(Sv*Da, Dv*Sa) + Sv*(255-Da) + Dv*(255-Sa),
						// shifted by 8. The new alpha is Sa + Da - Sa*Da, with a still holding the
						// old destination alpha when it is used.
						b = (byte)(((Math.Max(fr1 * a, fr2 * backA) + fr1 * ca + fr2 * iba + 0xff) >> 8));
						a = (byte)(backA + a - ((backA * a + 0xff) >> 8));

						lineLength[windowCache + (i << 1)] = b;
						// The blended value and the new alpha are written back to the same pair of
						// bytes.
						lineLength[windowCache + (i << 1) + 1] = a;
					}
				}
			}
		}

		/// <summary>
		/// Builds the memory.
		/// </summary>
		/// <param name="lineLength">Line length.</param>
		/// <param name="windowCache">Window cache.</param>
		/// <param name="lastLog">Last log.</param>
		/// <param name="logInitialized">Log initialized.</param>
		/// <param name="rootReason">Root reason.</param>
		/// <param name="currentId">Current identifier.</param>
		internal override void BuildMemory(byte[] lineLength, int windowCache, int lastLog, int logInitialized, byte[] rootReason, int currentId)
		{
			// This overload blends one packed value-and-alpha into a 2-byte value-plus-alpha
			// destination.
			byte b, a;
			// The value comes from the low byte of the color and the alpha from bits 8-15, as in
			// the 1-byte overload.
			byte backR = (byte)(logInitialized & 0xff);

			for (int i = 0; i < lastLog; i++)
			{
				if (rootReason[currentId + i] != 0)
				{
					// The alpha is reset for each pixel, since coverage scaling replaces it.
					byte backA = (byte)((logInitialized >> 8) & 0xff);

					if (rootReason[currentId + i] < 255)
						backA = (byte)(((backA * rootReason[currentId + i]) + 0xff) >> 8);

					if (backA != 0)
					{
						byte fr1 = (byte)(((backR * backA) + 0xff) >> 8);

						b = lineLength[windowCache + (i << 1)];
						a = lineLength[windowCache + (i << 1) + 1];

						byte fr2 = (byte)(((b * a) + 0xff) >> 8);

						byte ca = (byte)(0xff - a);
						byte iba = (byte)(0xff - backA);

						// The value uses the lighter-of formula, and the alpha is combined as Sa +
						// Da - Sa*Da.
						b = (byte)(((Math.Max(fr1 * a, fr2 * backA) + fr1 * ca + fr2 * iba + 0xff) >> 8));
						a = (byte)(backA + a - ((backA * a + 0xff) >> 8));

						lineLength[windowCache + (i << 1)] = b;
						lineLength[windowCache + (i << 1) + 1] = a;
					}
				}
			}
		}
	}

	/// <summary>
	/// Process stream.
	/// </summary>
	internal class ProcessStream : LineTable
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MivaFen.Render.Mono.ProcessStream"/> class.
		/// </summary>
		public ProcessStream()
			: base()
		{
		}

		/// <summary>
		/// Builds the file.
		/// </summary>
		/// <param name="lineLength">Line length.</param>
		/// <param name="windowCache">Window cache.</param>
		/// <param name="lastLog">Last log.</param>
		/// <param name="logInitialized">Log initialized.</param>
		/// <param name="rootReason">Root reason.</param>
		/// <param name="currentId">Current identifier.</param>
		/// <param name="handlerMap">Handler map.</param>
		internal override void BuildFile(int[] lineLength, int windowCache, int lastLog, int[] logInitialized, int rootReason, byte[] currentId, int handlerMap)
		{
			// Same packed ARGB layout as the lighter-of class. back* holds the source and a, r, g,
			// b hold the destination.
			byte b, a, g, r, backB, backA, backG, backR;

			for (int i = 0; i < lastLog; i++)
			{
				if (currentId[handlerMap + i] != 0)
				{
					backA = (byte)((logInitialized[rootReason + i] >> 24) & 0xff);
					backR = (byte)((logInitialized[rootReason + i] >> 16) & 0xff);
					backG = (byte)((logInitialized[rootReason + i] >> 8) & 0xff);
					backB = (byte)(logInitialized[rootReason + i] & 0xff);

					if (currentId[handlerMap + i] < 255)
						backA = (byte)(((backA * currentId[handlerMap + i]) + 0xff) >> 8);

					if (backA != 0)
					{
						backR = (byte)(((backR * backA) + 0xff) >> 8);
						backG = (byte)(((backG * backA) + 0xff) >> 8);
						backB = (byte)(((backB * backA) + 0xff) >> 8);

						a = (byte)((lineLength[windowCache + i] >> 24) & 0xff);
						r = (byte)((lineLength[windowCache + i] >> 16) & 0xff);
						g = (byte)((lineLength[windowCache + i] >> 8) & 0xff);
						b = (byte)(lineLength[windowCache + i] & 0xff);

						// pr, pg and pb are premultiplied copies of the destination colors. r, g
						// and b stay unscaled because the branch test below compares them with the
						// destination alpha.
						byte pg = (byte)(((g * a) + 0xff) >> 8);
						byte pr = (byte)(((r * a) + 0xff) >> 8);
						byte pb = (byte)(((b * a) + 0xff) >> 8);

						// ca and iba are the complements 255 - Da and 255 - Sa used by both
						// branches.
						byte ca = (byte)(0xff - a);
						byte iba = (byte)(0xff - backA);

						// When 2*Dc < Da the result is 2*Sc*Dc + Sc*(255-Da) + Dc*(255-Sa).
						// Otherwise it is Sc*(255+Da) + Dc*(255+Sa) - 2*Dc*Sc - Da*Sa + 255, and
						// either is shifted by 8. Example: an opaque source of 128 over 200 takes
						// the second branch: 65280 + 102000 - 51200 - 65025 + 255 = 51310, which
						// shifts to 200. Over 100 it takes the first: 25600 shifts to 100.
						r = (byte)(((((2 * r < a) ? 2 * backR * pr + backR * ca + pr * iba : backR * (0xff + a) + pr * (0xff + backA) - 2 * pr * backR - a * backA + 0xff)) >> 8));
						g = (byte)(((((2 * g < a) ? 2 * backG * pg + backG * ca + pg * iba : backG * (0xff + a) + pg * (0xff + backA) - 2 * pg * backG - a * backA + 0xff)) >> 8));
						b = (byte)(((((2 * b < a) ? 2 * backB * pb + backB * ca + pb * iba : backB * (0xff + a) + pb * (0xff + backA) - 2 * pb * backB - a * backA + 0xff)) >> 8));

						// The new alpha is the union Sa + Da - Sa*Da, as in the lighter-of blend.
						a = (byte)(backA + a - ((backA * a + 0xff) >> 8));

						// The packed result holds the channels as computed, with alpha in the top
						// byte.
						lineLength[windowCache + i] = (a << 24) | (r << 16) | (g << 8) | b;
					}
				}
			}
		}

		/// <summary>
		/// Builds the file.
		/// </summary>
		/// <param name="lineLength">Line length.</param>
		/// <param name="windowCache">Window cache.</param>
		/// <param name="lastLog">Last log.</param>
		/// <param name="logInitialized">Log initialized.</param>
		/// <param name="rootReason">Root reason.</param>
		/// <param name="currentId">Current identifier.</param>
		internal override void BuildFile(int[] lineLength, int windowCache, int lastLog, int logInitialized, byte[] rootReason, int currentId)
		{
			// This overload blends one packed ARGB color into every destination pixel.
			byte b, a, g, r, backB, backA, backG, backR;

			for (int i = 0; i < lastLog; i++)
			{
				if (rootReason[currentId + i] != 0)
				{
					// The whole color is unpacked again for each pixel, because the premultiply
					// step below overwrites backR, backG and backB as well as backA.
					backA = (byte)((logInitialized >> 24) & 0xff);
					backR = (byte)((logInitialized >> 16) & 0xff);
					backG = (byte)((logInitialized >> 8) & 0xff);
					backB = (byte)(logInitialized & 0xff);

					if (rootReason[currentId + i] < 255)
						backA = (byte)(((backA * rootReason[currentId + i]) + 0xff) >> 8);

					if (backA != 0)
					{
						backR = (byte)(((backR * backA) + 0xff) >> 8);
						backG = (byte)(((backG * backA) + 0xff) >> 8);
						backB = (byte)(((backB * backA) + 0xff) >> 8);

						a = (byte)((lineLength[windowCache + i] >> 24) & 0xff);
						r = (byte)((lineLength[windowCache + i] >> 16) & 0xff);
						g = (byte)((lineLength[windowCache + i] >> 8) & 0xff);
						b = (byte)(lineLength[windowCache + i] & 0xff);

						byte pg = (byte)(((g * a) + 0xff) >> 8);
						byte pr = (byte)(((r * a) + 0xff) >> 8);
						byte pb = (byte)(((b * a) + 0xff) >> 8);

						byte ca = (byte)(0xff - a);
						byte iba = (byte)(0xff - backA);

						// Each channel picks its branch from its own destination value against
						// half the destination alpha, so different channels of one pixel can take
						// different branches.
						r = (byte)(((((2 * r < a) ? 2 * backR * pr + backR * ca + pr * iba : backR * (0xff + a) + pr * (0xff + backA) - 2 * pr * backR - a * backA + 0xff)) >> 8));
						g = (byte)(((((2 * g < a) ? 2 * backG * pg + backG * ca + pg * iba : backG * (0xff + a) + pg * (0xff + backA) - 2 * pg * backG - a * backA + 0xff)) >> 8));
						b = (byte)(((((2 * b < a) ? 2 * backB * pb + backB * ca + pb * iba : backB * (0xff + a) + pb * (0xff + backA) - 2 * pb * backB - a * backA + 0xff)) >> 8));

						a = (byte)(backA + a - ((backA * a + 0xff) >> 8));

						lineLength[windowCache + i] = (a << 24) | (r << 16) | (g << 8) | b;
					}
				}
			}
		}

		/// <summary>
		/// Builds the file.
		/// </summary>
		/// <param name="lineLength">Line length.</param>
		/// <param name="windowCache">Window cache.</param>
		/// <param name="lastLog">Last log.</param>
		/// <param name="logInitialized">Log initialized.</param>
		/// <param name="rootReason">Root reason.</param>
		/// <param name="currentId">Current identifier.</param>
		/// <param name="handlerMap">Handler map.</param>
		internal override void BuildFile(byte[] lineLength, int windowCache, int lastLog, byte[] logInitialized, int rootReason, byte[] currentId, int handlerMap)
		{
			// 4-byte B, G, R, A source and destination, each indexed at its offset plus (i << 2).
			byte b, a, g, r, backB, backA, backG, backR;

			for (int i = 0; i < lastLog; i++)
			{
				if (currentId[handlerMap + i] != 0)
				{
					// The source channels are reloaded for each pixel, so premultiplying them in
					// place below does not affect later pixels.
					backB = logInitialized[rootReason + (i << 2)];
					backG = logInitialized[rootReason + (i << 2) + 1];
					backR = logInitialized[rootReason + (i << 2) + 2];
					backA = logInitialized[rootReason + (i << 2) + 3];

					if (currentId[handlerMap + i] < 255)
						backA = (byte)(((backA * currentId[handlerMap + i]) + 0xff) >> 8);

					if (backA != 0)
					{
						backR = (byte)(((backR * backA) + 0xff) >> 8);
						backG = (byte)(((backG * backA) + 0xff) >> 8);
						backB = (byte)(((backB * backA) + 0xff) >> 8);

						// The destination B, G, R, A bytes are read from windowCache + (i << 2).
						b = lineLength[windowCache + (i << 2)];
						g = lineLength[windowCache + (i << 2) + 1];
						r = lineLength[windowCache + (i << 2) + 2];
						a = lineLength[windowCache + (i << 2) + 3];

						// These are premultiplied copies of the destination colors. The straight
						// values are kept for the branch tests.
						byte pg = (byte)(((g * a) + 0xff) >> 8);
						byte pr = (byte)(((r * a) + 0xff) >> 8);
						byte pb = (byte)(((b * a) + 0xff) >> 8);

						byte ca = (byte)(0xff - a);
						byte iba = (byte)(0xff - backA);

						// This is the same two-branch formula as the packed-int overload, applied
						// channel by channel.
						r = (byte)(((((2 * r < a) ? 2 * backR * pr + backR * ca + pr * iba : backR * (0xff + a) + pr * (0xff + backA) - 2 * pr * backR - a * backA + 0xff)) >> 8));
						g = (byte)(((((2 * g < a) ? 2 * backG * pg + backG * ca + pg * iba : backG * (0xff + a) + pg * (0xff + backA) - 2 * pg * backG - a * backA + 0xff)) >> 8));
						b = (byte)(((((2 * b < a) ? 2 * backB * pb + backB * ca + pb * iba : backB * (0xff + a) + pb * (0xff + backA) - 2 * pb * backB - a * backA + 0xff)) >> 8));

						a = (byte)(backA + a - ((backA * a + 0xff) >> 8));

						// The results and the new alpha are written back in B, G, R, A order.
						lineLength[windowCache + (i << 2)] = b;
						lineLength[windowCache + (i << 2) + 1] = g;
						lineLength[windowCache + (i << 2) + 2] = r;
						lineLength[windowCache + (i << 2) + 3] = a;
					}
				}
			}
		}

		/// <summary>
		/// Builds the file.
		/// </summary>
		/// <param name="lineLength">Line length.</param>
		/// <param name="windowCache">Window cache.</param>
		/// <param name="lastLog">Last log.</param>
		/// <param name="logInitialized">Log initialized.</param>
		/// <param name="rootReason">Root reason.</param>
		/// <param name="currentId">Current identifier.</param>
		internal override void BuildFile(byte[] lineLength, int windowCache, int lastLog, int logInitialized, byte[] rootReason, int currentId)
		{
			byte b, a, g, r, backB, backA, backG, backR;

			for (int i = 0; i < lastLog; i++)
			{
				if (rootReason[currentId + i] != 0)
				{
					// Alpha comes from bits 24-31, blue from 16-23 and red from the low byte, the
					// same order as the lighter-of byte overload taking one color.
					backA = (byte)((logInitialized >> 24) & 0xff);
					backB = (byte)((logInitialized >> 16) & 0xff);
					backG = (byte)((logInitialized >> 8) & 0xff);
					backR = (byte)(logInitialized & 0xff);

					if (rootReason[currentId + i] < 255)
						backA = (byte)(((backA * rootReason[currentId + i]) + 0xff) >> 8);

					if (backA != 0)
					{
						backR = (byte)(((backR * backA) + 0xff) >> 8);
						backG = (byte)(((backG * backA) + 0xff) >> 8);
						backB = (byte)(((backB * backA) + 0xff) >> 8);

						// The destination is read from windowCache + (i << 2) in B, G, R, A order.
						b = lineLength[windowCache + (i << 2)];
						g = lineLength[windowCache + (i << 2) + 1];
						r = lineLength[windowCache + (i << 2) + 2];
						a = lineLength[windowCache + (i << 2) + 3];

						byte pg = (byte)(((g * a) + 0xff) >> 8);
						byte pr = (byte)(((r * a) + 0xff) >> 8);
						byte pb = (byte)(((b * a) + 0xff) >> 8);

						byte ca = (byte)(0xff - a);
						byte iba = (byte)(0xff - backA);

						// For each channel, the straight destination value is compared with half
						// of its alpha to choose between the two branches.
						r = (byte)(((((2 * r < a) ? 2 * backR * pr + backR * ca + pr * iba : backR * (0xff + a) + pr * (0xff + backA) - 2 * pr * backR - a * backA + 0xff)) >> 8));
						g = (byte)(((((2 * g < a) ? 2 * backG * pg + backG * ca + pg * iba : backG * (0xff + a) + pg * (0xff + backA) - 2 * pg * backG - a * backA + 0xff)) >> 8));
						b = (byte)(((((2 * b < a) ? 2 * backB * pb + backB * ca + pb * iba : backB * (0xff + a) + pb * (0xff + backA) - 2 * pb * backB - a * backA + 0xff)) >> 8));

						a = (byte)(backA + a - ((backA * a + 0xff) >> 8));

						lineLength[windowCache + (i << 2)] = b;
						lineLength[windowCache + (i << 2) + 1] = g;
						lineLength[windowCache + (i << 2) + 2] = r;
						lineLength[windowCache + (i << 2) + 3] = a;
					}
				}
			}
		}

		/// <summary>
		/// Joins the command.
		/// </summary>
		/// <param name="lineLength">Line length.</param>
		/// <param name="windowCache">Window cache.</param>
		/// <param name="lastLog">Last log.</param>
		/// <param name="logInitialized">Log initialized.</param>
		/// <param name="rootReason">Root reason.</param>
		/// <param name="currentId">Current identifier.</param>
		/// <param name="handlerMap">Handler map.</param>
		internal override void JoinCommand(byte[] lineLength, int windowCache, int lastLog, byte[] logInitialized, int rootReason, byte[] currentId, int handlerMap)
		{
			// Hard-light into an opaque 3-byte B, G, R destination. Here the source color channels
			// are premultiplied by their alpha, and the coverage then scales them as well as the
			// alpha.
			byte b, g, r, fg, fr, fb, fa;

			// The fixed a = 255 makes ca 0 and af equal to 255 * fa for every pixel.
			byte a = 255;

			for (int i = 0; i < lastLog; i++)
			{
				if (currentId[handlerMap + i] != 0)
				{
					// The source has 4 bytes per pixel in B, G, R, A order, starting at rootReason
					// + (i << 2).
					fb = logInitialized[rootReason + (i << 2)];
					fg = logInitialized[rootReason + (i << 2) + 1];
					fr = logInitialized[rootReason + (i << 2) + 2];
					fa = logInitialized[rootReason + (i << 2) + 3];

					fb = (byte)(((fb * fa) + 0xff) >> 8);
					fg = (byte)(((fg * fa) + 0xff) >> 8);
					fr = (byte)(((fr * fa) + 0xff) >> 8);

					// At full coverage (255) the coverage scaling is skipped, which avoids a
					// rounding loss of one on each channel.
					if (currentId[handlerMap + i] < 255)
					{
						fb = (byte)(((fb * currentId[handlerMap + i]) + 0xff) >> 8);
						fg = (byte)(((fg * currentId[handlerMap + i]) + 0xff) >> 8);
						fr = (byte)(((fr * currentId[handlerMap + i]) + 0xff) >> 8);

						fa = (byte)(((fa * currentId[handlerMap + i]) + 0xff) >> 8);
					}

					// Coverage can bring fa down to 0. Such pixels are skipped.
					if (fa != 0)
					{
						// The destination has 3 bytes per pixel, starting at windowCache + i * 3.
						b = lineLength[windowCache + (i * 3)];
						g = lineLength[windowCache + (i * 3) + 1];
						r = lineLength[windowCache + (i * 3) + 2];

						byte ca = (byte)(0xff - a);
						byte cfa = (byte)(0xff - fa);

						// af is the Da*Sa product used by the second branch.
						int af = a * fa;

						// A channel takes the first branch when it is 127 or less, since 2 * 127 <
						// 255. Example: fb = 128 and fa = 255 over b = 200 give 65025 - 2*55*127 +
						// 0 + 0 + 255 = 51310, which shifts to 200. Over b = 100 they give
						// 2*128*100 = 25600, which shifts to 100.
						b = (byte)((((2 * b < a) ? 2 * fb * b + fb * ca + b * cfa : af - 2 * (a - b) * (fa - fb) + fb * ca + b * cfa + 0xff)) >> 8);
						g = (byte)((((2 * g < a) ? 2 * fg * g + fg * ca + g * cfa : af - 2 * (a - g) * (fa - fg) + fg * ca + g * cfa + 0xff)) >> 8);
						r = (byte)((((2 * r < a) ? 2 * fr * r + fr * ca + r * cfa : af - 2 * (a - r) * (fa - fr) + fr * ca + r * cfa + 0xff)) >> 8);

						// Only the color bytes are written. The opaque destination has no alpha to
						// update.
						lineLength[windowCache + (i * 3)] = b;
						lineLength[windowCache + (i * 3) + 1] = g;
						lineLength[windowCache + (i * 3) + 2] = r;
					}
				}
			}
		}

		/// <summary>
		/// Joins the command.
		/// </summary>
		/// <param name="lineLength">Line length.</param>
		/// <param name="windowCache">Window cache.</param>
		/// <param name="lastLog">Last log.</param>
		/// <param name="logInitialized">Log initialized.</param>
		/// <param name="rootReason">Root reason.</param>
		/// <param name="currentId">Current identifier.</param>
		internal override void JoinCommand(byte[] lineLength, int windowCache, int lastLog, int logInitialized, byte[] rootReason, int currentId)
		{
			// This overload blends one packed color into a 3-byte opaque destination, with the
			// color premultiplied before coverage is applied.
			byte b, g, r, fg, fr, fb, fa;

			byte a = 255;

			for (int i = 0; i < lastLog; i++)
			{
				if (rootReason[currentId + i] != 0)
				{
					// The channels are unpacked for each pixel because the premultiply and
					// coverage steps overwrite them. Blue comes from bits 16-23 and red from the
					// low byte.
					fa = (byte)((logInitialized >> 24) & 0xff);
					fb = (byte)((logInitialized >> 16) & 0xff);
					fg = (byte)((logInitialized >> 8) & 0xff);
					fr = (byte)(logInitialized & 0xff);

					// The color is premultiplied by its own alpha before coverage scales both the
					// colors and the alpha.
					fb = (byte)(((fb * fa) + 0xff) >> 8);
					fg = (byte)(((fg * fa) + 0xff) >> 8);
					fr = (byte)(((fr * fa) + 0xff) >> 8);

					// Full coverage skips the scaling and keeps the premultiplied values as they
					// are.
					if (rootReason[currentId + i] < 255)
					{
						fr = (byte)(((fr * rootReason[currentId + i]) + 0xff) >> 8);
						fg = (byte)(((fg * rootReason[currentId + i]) + 0xff) >> 8);
						fb = (byte)(((fb * rootReason[currentId + i]) + 0xff) >> 8);

						fa = (byte)(((fa * rootReason[currentId + i]) + 0xff) >> 8);
					}

					// A coverage-scaled alpha of 0 leaves the destination pixel unchanged.
					if (fa != 0)
					{
						b = lineLength[windowCache + (i * 3)];
						g = lineLength[windowCache + (i * 3) + 1];
						r = lineLength[windowCache + (i * 3) + 2];

						byte ca = (byte)(0xff - a);
						byte cfa = (byte)(0xff - fa);

						int af = a * fa;

						// This uses the same two-branch formula as the per-pixel overload, with a
						// fixed at 255.
						b = (byte)((((2 * b < a) ? 2 * fb * b + fb * ca + b * cfa : af - 2 * (a - b) * (fa - fb) + fb * ca + b * cfa + 0xff)) >> 8);
						g = (byte)((((2 * g < a) ? 2 * fg * g + fg * ca + g * cfa : af - 2 * (a - g) * (fa - fg) + fg * ca + g * cfa + 0xff)) >> 8);
						r = (byte)((((2 * r < a) ? 2 * fr * r + fr * ca + r * cfa : af - 2 * (a - r) * (fa - fr) + fr * ca + r * cfa + 0xff)) >> 8);

						lineLength[windowCache + (i * 3)] = b;
						lineLength[windowCache + (i * 3) + 1] = g;
						lineLength[windowCache + (i * 3) + 2] = r;
					}
				}
			}
		}

		/// <summary>
		/// Allocates the control.
		/// </summary>
		/// <param name="lineLength">Line length.</param>
		/// <param name="windowCache">Window cache.</param>
		/// <param name="lastLog">Last log.</param>
		/// <param name="logInitialized">Log initialized.</param>
		/// <param name="rootReason">Root reason.</param>
		/// <param name="currentId">Current identifier.</param>
		/// <param name="handlerMap">Handler map.</param>
		internal override void AllocateControl(byte[] lineLength, int windowCache, int lastLog, byte[] logInitialized, int rootReason, byte[] currentId, int handlerMap)
		{
			// The source has 2 bytes per pixel (value, then alpha). The destination has 1 byte per
			// pixel and is treated as opaque through a = 255.
			byte b, fr, fa;

			byte a = 255;

			for (int i = 0; i < lastLog; i++)
			{
				if (currentId[handlerMap + i] != 0)
				{
					// The value sits at the even index and its alpha at the following odd index.
					fr = logInitialized[rootReason + (i << 1)];
					fa = logInitialized[rootReason + (i << 1) + 1];

					// The value is premultiplied by its alpha first, so the coverage step below
					// scales an already premultiplied value.
					fr = (byte)(((fr * fa) + 0xff) >> 8);

					// Coverage below 255 scales the value and the alpha together, which keeps the
					// value premultiplied.
					if (currentId[handlerMap + i] < 255)
					{
						fr = (byte)(((fr * currentId[handlerMap + i]) + 0xff) >> 8);

						fa = (byte)(((fa * currentId[handlerMap + i]) + 0xff) >> 8);
					}

					// A zero alpha after coverage leaves the destination byte unchanged.
					if (fa != 0)
					{
						b = lineLength[windowCache + i];

						byte ca = (byte)(0xff - a);
						byte cfa = (byte)(0xff - fa);

						int af = a * fa;

						// Example: a black opaque source (fr = 0, fa = 255) over 200 takes the
						// second branch: 65025 - 2*55*255 + 0 + 0 + 255 = 37230, which shifts to
						// 145. Over 100 it takes the first branch and gives 0.
						b = (byte)((((2 * b < a) ? 2 * fr * b + fr * ca + b * cfa : af - 2 * (a - b) * (fa - fr) + fr * ca + b * cfa + 0xff)) >> 8);

						lineLength[windowCache + i] = b;
					}
				}
			}
		}

		/// <summary>
		/// Allocates the control.
		/// </summary>
		/// <param name="lineLength">Line length.</param>
		/// <param name="windowCache">Window cache.</param>
		/// <param name="lastLog">Last log.</param>
		/// <param name="logInitialized">Log initialized.</param>
		/// <param name="rootReason">Root reason.</param>
		/// <param name="currentId">Current identifier.</param>
		internal override void AllocateControl(byte[] lineLength, int windowCache, int lastLog, int logInitialized, byte[] rootReason, int currentId)
		{
			// This overload blends one packed value-and-alpha into a 1-byte opaque destination.
			byte b, fr, fa;

			byte a = 255;

			for (int i = 0; i < lastLog; i++)
			{
				if (rootReason[currentId + i] != 0)
				{
					// The alpha comes from bits 8-15 and the value from the low byte. Both are
					// re-read each pixel because premultiplying and coverage overwrite fr and fa.
					fa = (byte)((logInitialized >> 8) & 0xff);
					fr = (byte)(logInitialized & 0xff);

					fr = (byte)(((fr * fa) + 0xff) >> 8);

					if (rootReason[currentId + i] < 255)
					{
						fr = (byte)(((fr * rootReason[currentId + i]) + 0xff) >> 8);

						fa = (byte)(((fa * rootReason[currentId + i]) + 0xff) >> 8);
					}

					if (fa != 0)
					{
						b = lineLength[windowCache + i];

						byte ca = (byte)(0xff - a);
						byte cfa = (byte)(0xff - fa);

						int af = a * fa;

						// This is the same single-channel two-branch blend as the per-pixel
						// overload.
						b = (byte)((((2 * b < a) ? 2 * fr * b + fr * ca + b * cfa : af - 2 * (a - b) * (fa - fr) + fr * ca + b * cfa + 0xff)) >> 8);

						// The blended value replaces the destination byte in place.
						lineLength[windowCache + i] = b;
					}
				}
			}
		}
	}
}
