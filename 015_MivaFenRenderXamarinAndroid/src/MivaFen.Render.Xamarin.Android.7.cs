/*
 * Blends spans of source pixels into destination pixel buffers in place, weighting each pixel by
 * its own coverage byte and using the lighten rule in premultiplied form. Each channel becomes
 * max(Sc·Da, Dc·Sa) + Sc·(1−Da) + Dc·(1−Sa), and alpha becomes Sa + Da − Sa·Da. The overloads
 * differ only in buffer layout: packed 32-bit ARGB ints, 4-byte R,G,B,A, 3-byte R,G,B taken as
 * opaque, 1-byte gray taken as opaque, and 2-byte gray plus alpha. They also differ in whether the
 * source is a span of pixels or one packed color. No state is kept between calls, and each method
 * writes only into the destination span it is given.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{

	/// <summary>
	/// Holds no fields, so one instance can serve any number of calls. Every override runs the same
	/// per-pixel sequence: skip zero coverage, scale the source alpha by coverage, skip if that
	/// alpha is zero, premultiply both colors, blend, then write back.
	/// </summary>
	internal class StoreQueue : ConnectionTree
	{
		public StoreQueue()
		{
		}

		/// <summary>
		/// Blends activeSession packed ARGB pixels from session, starting at containerDisposed,
		/// into lockHeader, starting at lastVariable. Coverage bytes come from nodeDisposed,
		/// starting at activeReason. All three offsets are element indexes that advance by one per
		/// pixel. A count of zero or less writes nothing. A span past any array's end throws
		/// IndexOutOfRangeException partway through, after the earlier pixels are already written.
		/// </summary>
		internal override void CopyBitmap(int[] lockHeader, int lastVariable, int activeSession, int[] session, int containerDisposed, byte[] nodeDisposed, int activeReason)
		{
			byte opacity1;
			byte red1;
			byte green1;
			byte blue1;
			byte premulRed1;
			byte premulGreen1;
			byte premulBlue1;

			byte opacity2;
			byte red2;
			byte green2;
			byte blue2;
			byte premulRed2;
			byte premulGreen2;
			byte premulBlue2;

			for (int i = 0; i < activeSession; ++i)
			{
				// Zero coverage leaves the destination pixel untouched, so masked-out pixels cost
				// only this test.
				if (nodeDisposed[activeReason + i] != 0)
				{
					// Masking with 0xFF isolates each byte; the alpha shift needs it because >> on
					// a negative int (alpha of 128 or more) fills with sign bits.
					opacity2 = (byte)((session[containerDisposed + i] >> 24) & 0xFF);
					red2 = (byte)((session[containerDisposed + i] >> 16) & 0xFF);
					green2 = (byte)((session[containerDisposed + i] >> 8) & 0xFF);
					blue2 = (byte)(session[containerDisposed + i] & 0xFF);

					// Partial coverage scales the source alpha. Every product/255 in this class is
					// approximated as (product + 255) >> 8, which maps 0 to 0 and 255·255 to 255.
					// For example, alpha 200 at coverage 128 gives (25600 + 255) >> 8 = 100.
					if (nodeDisposed[activeReason + i] < 255)
					{
						opacity2 = (byte)((opacity2 * nodeDisposed[activeReason + i] + 0xFF) >> 8);
					}

					// A source whose effective alpha is zero cannot change the result, so the
					// destination is left as it is rather than rewritten.
					if (opacity2 != 0)
					{
						// Both colors are premultiplied first because the lighten terms below
						// compare premultiplied channels, each scaled by the other layer's alpha.
						premulRed2 = (byte)((red2 * opacity2 + 0xFF) >> 8);
						premulGreen2 = (byte)((green2 * opacity2 + 0xFF) >> 8);
						premulBlue2 = (byte)((blue2 * opacity2 + 0xFF) >> 8);

						opacity1 = (byte)((lockHeader[lastVariable + i] >> 24) & 0xFF);
						red1 = (byte)((lockHeader[lastVariable + i] >> 16) & 0xFF);
						green1 = (byte)((lockHeader[lastVariable + i] >> 8) & 0xFF);
						blue1 = (byte)(lockHeader[lastVariable + i] & 0xFF);


						premulRed1 = (byte)((red1 * opacity1 + 0xFF) >> 8);
						premulGreen1 = (byte)((green1 * opacity1 + 0xFF) >> 8);
						premulBlue1 = (byte)((blue1 * opacity1 + 0xFF) >> 8);

						// op2Inv holds 255 minus the destination alpha, and op1Inv holds 255 minus
						// the source alpha; they weight the part of each layer that the other does
						// not cover.
						byte op2Inv = (byte)(255 - opacity1);
						byte op1Inv = (byte)(255 - opacity2);

						// Byte operands are promoted to int, so the sum of three byte products
						// cannot overflow before the shift. Example: source red 255 at alpha 128
						// (premultiplied 128) over opaque black gives max(128·255, 0) + 0 + 0 =
						// 32640, and (32640 + 255) >> 8 = 128.
						red1 = (byte)((Math.Max(premulRed2 * opacity1, premulRed1 * opacity2) + premulRed2 * op2Inv + premulRed1 * op1Inv + 0xFF) >> 8);
						green1 = (byte)((Math.Max(premulGreen2 * opacity1, premulGreen1 * opacity2) + premulGreen2 * op2Inv + premulGreen1 * op1Inv + 0xFF) >> 8);
						blue1 = (byte)((Math.Max(premulBlue2 * opacity1, premulBlue1 * opacity2) + premulBlue2 * op2Inv + premulBlue1 * op1Inv + 0xFF) >> 8);

						// Result alpha is the union Sa + Da − Sa·Da. For example, two alphas of
						// 128 give 128 + 128 − ((16384 + 255) >> 8) = 256 − 64 = 192.
						opacity1 = (byte)(opacity2 + opacity1 - ((opacity2 * opacity1 + 0xFF) >> 8));

						// Repacked as A, R, G, B from the high byte to the low byte; an alpha of
						// 128 or more sets the sign bit, which the masked reads handle on later
						// calls.
						lockHeader[lastVariable + i] = (opacity1 << 24) + (red1 << 16) + (green1 << 8) + blue1;
					}
				}
			}
		}

		/// <summary>
		/// Same blend as the span overload, but every pixel takes the one packed ARGB color in
		/// session. Here containerDisposed is the coverage array and nodeDisposed is its start
		/// offset.
		/// </summary>
		internal override void CopyBitmap(int[] lockHeader, int lastVariable, int activeSession, int session, byte[] containerDisposed, int nodeDisposed)
		{
			byte opacity1;
			byte red1;
			byte green1;
			byte blue1;
			byte premulRed1;
			byte premulGreen1;
			byte premulBlue1;

			byte opacity2;
			byte premulRed2;
			byte premulGreen2;
			byte premulBlue2;

			// The color channels are the same for every pixel, so they are unpacked once, before
			// the loop.
			byte srcRed2 = (byte)((session >> 16) & 0xFF);
			byte srcGreen2 = (byte)((session >> 8) & 0xFF);
			byte srcBlue2 = (byte)(session & 0xFF);

			for (int i = 0; i < activeSession; ++i)
			{
				if (containerDisposed[nodeDisposed + i] != 0)
				{
					// Alpha is re-read from the color for each pixel because the coverage scaling
					// below overwrites opacity2 for that pixel.
					opacity2 = (byte)((session >> 24) & 0xFF);

					if (containerDisposed[nodeDisposed + i] < 255)
					{
						opacity2 = (byte)((opacity2 * containerDisposed[nodeDisposed + i] + 0xFF) >> 8);
					}

					if (opacity2 != 0)
					{
						premulRed2 = (byte)((srcRed2 * opacity2 + 0xFF) >> 8);
						premulGreen2 = (byte)((srcGreen2 * opacity2 + 0xFF) >> 8);
						premulBlue2 = (byte)((srcBlue2 * opacity2 + 0xFF) >> 8);

						opacity1 = (byte)((lockHeader[lastVariable + i] >> 24) & 0xFF);
						red1 = (byte)((lockHeader[lastVariable + i] >> 16) & 0xFF);
						green1 = (byte)((lockHeader[lastVariable + i] >> 8) & 0xFF);
						blue1 = (byte)(lockHeader[lastVariable + i] & 0xFF);


						premulRed1 = (byte)((red1 * opacity1 + 0xFF) >> 8);
						premulGreen1 = (byte)((green1 * opacity1 + 0xFF) >> 8);
						premulBlue1 = (byte)((blue1 * opacity1 + 0xFF) >> 8);

						byte op2Inv = (byte)(255 - opacity1);
						byte op1Inv = (byte)(255 - opacity2);

						red1 = (byte)((Math.Max(premulRed2 * opacity1, premulRed1 * opacity2) + premulRed2 * op2Inv + premulRed1 * op1Inv + 0xFF) >> 8);
						green1 = (byte)((Math.Max(premulGreen2 * opacity1, premulGreen1 * opacity2) + premulGreen2 * op2Inv + premulGreen1 * op1Inv + 0xFF) >> 8);
						blue1 = (byte)((Math.Max(premulBlue2 * opacity1, premulBlue1 * opacity2) + premulBlue2 * op2Inv + premulBlue1 * op1Inv + 0xFF) >> 8);

						opacity1 = (byte)(opacity2 + opacity1 - ((opacity2 * opacity1 + 0xFF) >> 8));

						lockHeader[lastVariable + i] = (opacity1 << 24) + (red1 << 16) + (green1 << 8) + blue1;
					}
				}
			}
		}

		/// <summary>
		/// Byte-buffer form of the span blend. Each pixel is four bytes in R, G, B, A order, so
		/// pixel i sits at offset + 4·i in both lockHeader and session, while the coverage array
		/// still advances one byte per pixel. lastVariable and containerDisposed are therefore byte
		/// offsets, not pixel indexes.
		/// </summary>
		internal override void CopyBitmap(byte[] lockHeader, int lastVariable, int activeSession, byte[] session, int containerDisposed, byte[] nodeDisposed, int activeReason)
		{
			byte opacity1;
			byte red1;
			byte green1;
			byte blue1;
			byte premulRed1;
			byte premulGreen1;
			byte premulBlue1;

			byte opacity2;
			byte red2;
			byte green2;
			byte blue2;
			byte premulRed2;
			byte premulGreen2;
			byte premulBlue2;

			for (int i = 0; i < activeSession; ++i)
			{
				if (nodeDisposed[activeReason + i] != 0)
				{
					red2 = session[containerDisposed + 4 * i];
					green2 = session[containerDisposed + 4 * i + 1];
					blue2 = session[containerDisposed + 4 * i + 2];
					opacity2 = session[containerDisposed + 4 * i + 3];

					if (nodeDisposed[activeReason + i] < 255)
					{
						opacity2 = (byte)((opacity2 * nodeDisposed[activeReason + i] + 0xFF) >> 8);
					}

					if (opacity2 != 0)
					{
						premulRed2 = (byte)((red2 * opacity2 + 0xFF) >> 8);
						premulGreen2 = (byte)((green2 * opacity2 + 0xFF) >> 8);
						premulBlue2 = (byte)((blue2 * opacity2 + 0xFF) >> 8);

						// Destination bytes are read only after the source passes the zero-alpha
						// test, so skipped pixels are never read.
						red1 = lockHeader[lastVariable + 4 * i];
						green1 = lockHeader[lastVariable + 4 * i + 1];
						blue1 = lockHeader[lastVariable + 4 * i + 2];
						opacity1 = lockHeader[lastVariable + 4 * i + 3];

						premulRed1 = (byte)((red1 * opacity1 + 0xFF) >> 8);
						premulGreen1 = (byte)((green1 * opacity1 + 0xFF) >> 8);
						premulBlue1 = (byte)((blue1 * opacity1 + 0xFF) >> 8);

						byte op2Inv = (byte)(255 - opacity1);
						byte op1Inv = (byte)(255 - opacity2);

						red1 = (byte)((Math.Max(premulRed2 * opacity1, premulRed1 * opacity2) + premulRed2 * op2Inv + premulRed1 * op1Inv + 0xFF) >> 8);
						green1 = (byte)((Math.Max(premulGreen2 * opacity1, premulGreen1 * opacity2) + premulGreen2 * op2Inv + premulGreen1 * op1Inv + 0xFF) >> 8);
						blue1 = (byte)((Math.Max(premulBlue2 * opacity1, premulBlue1 * opacity2) + premulBlue2 * op2Inv + premulBlue1 * op1Inv + 0xFF) >> 8);

						opacity1 = (byte)(opacity2 + opacity1 - ((opacity2 * opacity1 + 0xFF) >> 8));

						// Written back channel by channel in the same R, G, B, A order they were
						// read.
						lockHeader[lastVariable + 4 * i] = red1;
						lockHeader[lastVariable + 4 * i + 1] = green1;
						lockHeader[lastVariable + 4 * i + 2] = blue1;
						lockHeader[lastVariable + 4 * i + 3] = opacity1;
					}
				}
			}
		}

		/// <summary>
		/// Single-color version of the four-byte blend. session is still a packed ARGB int,
		/// unpacked here into R, G, B even though the buffer stores them as separate bytes.
		/// </summary>
		internal override void CopyBitmap(byte[] lockHeader, int lastVariable, int activeSession, int session, byte[] containerDisposed, int nodeDisposed)
		{
			byte opacity1;
			byte red1;
			byte green1;
			byte blue1;
			byte premulRed1;
			byte premulGreen1;
			byte premulBlue1;

			byte opacity2;
			byte premulRed2;
			byte premulGreen2;
			byte premulBlue2;

			byte srcRed2 = (byte)((session >> 16) & 0xFF);
			byte srcGreen2 = (byte)((session >> 8) & 0xFF);
			byte srcBlue2 = (byte)(session & 0xFF);

			for (int i = 0; i < activeSession; ++i)
			{
				if (containerDisposed[nodeDisposed + i] != 0)
				{
					opacity2 = (byte)((session >> 24) & 0xFF);

					if (containerDisposed[nodeDisposed + i] < 255)
					{
						opacity2 = (byte)((opacity2 * containerDisposed[nodeDisposed + i] + 0xFF) >> 8);
					}

					if (opacity2 != 0)
					{
						premulRed2 = (byte)((srcRed2 * opacity2 + 0xFF) >> 8);
						premulGreen2 = (byte)((srcGreen2 * opacity2 + 0xFF) >> 8);
						premulBlue2 = (byte)((srcBlue2 * opacity2 + 0xFF) >> 8);

						red1 = lockHeader[lastVariable + 4 * i];
						green1 = lockHeader[lastVariable + 4 * i + 1];
						blue1 = lockHeader[lastVariable + 4 * i + 2];
						opacity1 = lockHeader[lastVariable + 4 * i + 3];

						premulRed1 = (byte)((red1 * opacity1 + 0xFF) >> 8);
						premulGreen1 = (byte)((green1 * opacity1 + 0xFF) >> 8);
						premulBlue1 = (byte)((blue1 * opacity1 + 0xFF) >> 8);

						byte op2Inv = (byte)(255 - opacity1);
						byte op1Inv = (byte)(255 - opacity2);

						red1 = (byte)((Math.Max(premulRed2 * opacity1, premulRed1 * opacity2) + premulRed2 * op2Inv + premulRed1 * op1Inv + 0xFF) >> 8);
						green1 = (byte)((Math.Max(premulGreen2 * opacity1, premulGreen1 * opacity2) + premulGreen2 * op2Inv + premulGreen1 * op1Inv + 0xFF) >> 8);
						blue1 = (byte)((Math.Max(premulBlue2 * opacity1, premulBlue1 * opacity2) + premulBlue2 * op2Inv + premulBlue1 * op1Inv + 0xFF) >> 8);

						opacity1 = (byte)(opacity2 + opacity1 - ((opacity2 * opacity1 + 0xFF) >> 8));

						lockHeader[lastVariable + 4 * i] = red1;
						lockHeader[lastVariable + 4 * i + 1] = green1;
						lockHeader[lastVariable + 4 * i + 2] = blue1;
						lockHeader[lastVariable + 4 * i + 3] = opacity1;
					}
				}
			}
		}

		/// <summary>
		/// Blends four-byte R, G, B, A source pixels into a three-byte R, G, B destination that has
		/// no alpha channel, so destination pixel i is at lastVariable + 3·i while the source uses
		/// 4·i.
		/// </summary>
		internal override void ProcessToolbar(byte[] lockHeader, int lastVariable, int activeSession, byte[] session, int containerDisposed, byte[] nodeDisposed, int activeReason)
		{
			// The destination is taken as fully opaque, so op2Inv below is 0 and the source-only
			// term drops out. Each channel then reduces to max(Sp·255, Dc·Sa) + Dc·(255 − Sa),
			// shifted down by 8.
			byte opacity1 = 255;

			byte red1;
			byte green1;
			byte blue1;
			byte premulRed1;
			byte premulGreen1;
			byte premulBlue1;

			byte opacity2;
			byte red2;
			byte green2;
			byte blue2;
			byte premulRed2;
			byte premulGreen2;
			byte premulBlue2;

			for (int i = 0; i < activeSession; ++i)
			{
				if (nodeDisposed[activeReason + i] != 0)
				{
					red2 = session[containerDisposed + 4 * i];
					green2 = session[containerDisposed + 4 * i + 1];
					blue2 = session[containerDisposed + 4 * i + 2];
					opacity2 = session[containerDisposed + 4 * i + 3];

					if (nodeDisposed[activeReason + i] < 255)
					{
						opacity2 = (byte)((opacity2 * nodeDisposed[activeReason + i] + 0xFF) >> 8);
					}

					if (opacity2 != 0)
					{
						premulRed2 = (byte)((red2 * opacity2 + 0xFF) >> 8);
						premulGreen2 = (byte)((green2 * opacity2 + 0xFF) >> 8);
						premulBlue2 = (byte)((blue2 * opacity2 + 0xFF) >> 8);

						red1 = lockHeader[lastVariable + 3 * i];
						green1 = lockHeader[lastVariable + 3 * i + 1];
						blue1 = lockHeader[lastVariable + 3 * i + 2];

						// With opacity1 fixed at 255, this premultiply returns the channel
						// unchanged: (c·255 + 255) >> 8 = c for every c from 0 to 255.
						premulRed1 = (byte)((red1 * opacity1 + 0xFF) >> 8);
						premulGreen1 = (byte)((green1 * opacity1 + 0xFF) >> 8);
						premulBlue1 = (byte)((blue1 * opacity1 + 0xFF) >> 8);

						byte op2Inv = (byte)(255 - opacity1);
						byte op1Inv = (byte)(255 - opacity2);

						red1 = (byte)((Math.Max(premulRed2 * opacity1, premulRed1 * opacity2) + premulRed2 * op2Inv + premulRed1 * op1Inv + 0xFF) >> 8);
						green1 = (byte)((Math.Max(premulGreen2 * opacity1, premulGreen1 * opacity2) + premulGreen2 * op2Inv + premulGreen1 * op1Inv + 0xFF) >> 8);
						blue1 = (byte)((Math.Max(premulBlue2 * opacity1, premulBlue1 * opacity2) + premulBlue2 * op2Inv + premulBlue1 * op1Inv + 0xFF) >> 8);

						// Only the three color bytes are stored, since this layout has no alpha,
						// so the union alpha is not computed here.
						lockHeader[lastVariable + 3 * i] = red1;
						lockHeader[lastVariable + 3 * i + 1] = green1;
						lockHeader[lastVariable + 3 * i + 2] = blue1;
					}
				}
			}
		}

		/// <summary>
		/// Blends one packed ARGB color into the three-byte opaque layout; the parameters follow
		/// the other single-color overloads, with containerDisposed as the coverage array.
		/// </summary>
		internal override void ProcessToolbar(byte[] lockHeader, int lastVariable, int activeSession, int session, byte[] containerDisposed, int nodeDisposed)
		{
			byte opacity1 = 255;

			byte red1;
			byte green1;
			byte blue1;
			byte premulRed1;
			byte premulGreen1;
			byte premulBlue1;

			byte opacity2;
			byte premulRed2;
			byte premulGreen2;
			byte premulBlue2;

			byte srcRed2 = (byte)((session >> 16) & 0xFF);
			byte srcGreen2 = (byte)((session >> 8) & 0xFF);
			byte srcBlue2 = (byte)(session & 0xFF);

			for (int i = 0; i < activeSession; ++i)
			{
				if (containerDisposed[nodeDisposed + i] != 0)
				{
					opacity2 = (byte)((session >> 24) & 0xFF);

					if (containerDisposed[nodeDisposed + i] < 255)
					{
						opacity2 = (byte)((opacity2 * containerDisposed[nodeDisposed + i] + 0xFF) >> 8);
					}

					if (opacity2 != 0)
					{
						premulRed2 = (byte)((srcRed2 * opacity2 + 0xFF) >> 8);
						premulGreen2 = (byte)((srcGreen2 * opacity2 + 0xFF) >> 8);
						premulBlue2 = (byte)((srcBlue2 * opacity2 + 0xFF) >> 8);

						red1 = lockHeader[lastVariable + 3 * i];
						green1 = lockHeader[lastVariable + 3 * i + 1];
						blue1 = lockHeader[lastVariable + 3 * i + 2];

						premulRed1 = (byte)((red1 * opacity1 + 0xFF) >> 8);
						premulGreen1 = (byte)((green1 * opacity1 + 0xFF) >> 8);
						premulBlue1 = (byte)((blue1 * opacity1 + 0xFF) >> 8);

						byte op2Inv = (byte)(255 - opacity1);
						byte op1Inv = (byte)(255 - opacity2);

						red1 = (byte)((Math.Max(premulRed2 * opacity1, premulRed1 * opacity2) + premulRed2 * op2Inv + premulRed1 * op1Inv + 0xFF) >> 8);
						green1 = (byte)((Math.Max(premulGreen2 * opacity1, premulGreen1 * opacity2) + premulGreen2 * op2Inv + premulGreen1 * op1Inv + 0xFF) >> 8);
						blue1 = (byte)((Math.Max(premulBlue2 * opacity1, premulBlue1 * opacity2) + premulBlue2 * op2Inv + premulBlue1 * op1Inv + 0xFF) >> 8);

						lockHeader[lastVariable + 3 * i] = red1;
						lockHeader[lastVariable + 3 * i + 1] = green1;
						lockHeader[lastVariable + 3 * i + 2] = blue1;
					}
				}
			}
		}

		/// <summary>
		/// Grayscale blend. The source is two bytes per pixel, value then alpha, and the
		/// destination is one byte per pixel taken as opaque, so only the value is blended and
		/// written.
		/// </summary>
		internal override void UnregisterIcon(byte[] lockHeader, int lastVariable, int activeSession, byte[] session, int containerDisposed, byte[] nodeDisposed, int activeReason)
		{
			byte opacity1 = 255;

			byte value1;
			byte premulValue1;

			byte opacity2;
			byte value2;
			byte premulValue2;

			for (int i = 0; i < activeSession; ++i)
			{
				if (nodeDisposed[activeReason + i] != 0)
				{
					// The source index steps by 2·i, while the destination and coverage indexes
					// step by i.
					value2 = session[containerDisposed + 2 * i];
					opacity2 = session[containerDisposed + 2 * i + 1];

					if (nodeDisposed[activeReason + i] < 255)
					{
						opacity2 = (byte)((opacity2 * nodeDisposed[activeReason + i] + 0xFF) >> 8);
					}

					if (opacity2 != 0)
					{
						premulValue2 = (byte)((value2 * opacity2 + 0xFF) >> 8);

						value1 = lockHeader[lastVariable + i];

						premulValue1 = (byte)((value1 * opacity1 + 0xFF) >> 8);

						byte op2Inv = (byte)(255 - opacity1);
						byte op1Inv = (byte)(255 - opacity2);

						// With opacity1 at 255 this reduces to max(Sp·255, D·Sa) + D·(255 − Sa).
						// For example, value 100 at alpha 255 over value 200 gives max(25500,
						// 51000) + 0 = 51000, and (51000 + 255) >> 8 = 200, the lighter of the
						// two.
						value1 = (byte)((Math.Max(premulValue2 * opacity1, premulValue1 * opacity2) + premulValue2 * op2Inv + premulValue1 * op1Inv + 0xFF) >> 8);

						lockHeader[lastVariable + i] = value1;
					}
				}
			}
		}

		/// <summary>
		/// Single-color grayscale blend into the one-byte opaque layout. session packs the gray
		/// value in its low byte and its alpha in bits 8–15, not in the top byte as in the ARGB
		/// overloads.
		/// </summary>
		internal override void UnregisterIcon(byte[] lockHeader, int lastVariable, int activeSession, int session, byte[] containerDisposed, int nodeDisposed)
		{
			byte opacity1 = 255;

			byte value1;
			byte premulValue1;

			byte opacity2;
			byte srcValue2 = (byte)(session & 0xFF);
			byte premulValue2;

			for (int i = 0; i < activeSession; ++i)
			{
				if (containerDisposed[nodeDisposed + i] != 0)
				{
					// Taken afresh for each pixel from bits 8–15, because the coverage scaling
					// overwrites it.
					opacity2 = (byte)((session >> 8) & 0xFF);

					if (containerDisposed[nodeDisposed + i] < 255)
					{
						opacity2 = (byte)((opacity2 * containerDisposed[nodeDisposed + i] + 0xFF) >> 8);
					}

					if (opacity2 != 0)
					{
						premulValue2 = (byte)((srcValue2 * opacity2 + 0xFF) >> 8);

						value1 = lockHeader[lastVariable + i];

						premulValue1 = (byte)((value1 * opacity1 + 0xFF) >> 8);

						byte op2Inv = (byte)(255 - opacity1);
						byte op1Inv = (byte)(255 - opacity2);

						value1 = (byte)((Math.Max(premulValue2 * opacity1, premulValue1 * opacity2) + premulValue2 * op2Inv + premulValue1 * op1Inv + 0xFF) >> 8);

						lockHeader[lastVariable + i] = value1;
					}
				}
			}
		}

		/// <summary>
		/// Grayscale blend with alpha on both sides. Source and destination are each two bytes per
		/// pixel, value then alpha, so both step by 2·i, and the destination receives the blended
		/// value and the union alpha.
		/// </summary>
		internal override void ReduceTeltanex(byte[] lockHeader, int lastVariable, int activeSession, byte[] session, int containerDisposed, byte[] nodeDisposed, int activeReason)
		{

			byte value1;
			byte opacity1;
			byte premulValue1;

			byte opacity2;
			byte value2;
			byte premulValue2;

			for (int i = 0; i < activeSession; ++i)
			{
				if (nodeDisposed[activeReason + i] != 0)
				{
					value2 = session[containerDisposed + 2 * i];
					opacity2 = session[containerDisposed + 2 * i + 1];

					if (nodeDisposed[activeReason + i] < 255)
					{
						opacity2 = (byte)((opacity2 * nodeDisposed[activeReason + i] + 0xFF) >> 8);
					}

					if (opacity2 != 0)
					{
						premulValue2 = (byte)((value2 * opacity2 + 0xFF) >> 8);

						value1 = lockHeader[lastVariable + 2 * i];
						opacity1 = lockHeader[lastVariable + 2 * i + 1];

						premulValue1 = (byte)((value1 * opacity1 + 0xFF) >> 8);

						byte op2Inv = (byte)(255 - opacity1);
						byte op1Inv = (byte)(255 - opacity2);

						value1 = (byte)((Math.Max(premulValue2 * opacity1, premulValue1 * opacity2) + premulValue2 * op2Inv + premulValue1 * op1Inv + 0xFF) >> 8);

						// Same union rule as the color overloads. A fully opaque destination stays
						// at 255, since 255 + Sa − ((255·Sa + 255) >> 8) = 255.
						opacity1 = (byte)(opacity2 + opacity1 - ((opacity2 * opacity1 + 0xFF) >> 8));

						lockHeader[lastVariable + 2 * i] = value1;
						lockHeader[lastVariable + 2 * i + 1] = opacity1;
					}
				}
			}
		}

		/// <summary>
		/// Single-color version of the two-byte gray-and-alpha blend, with session packed the same
		/// way as in the one-byte grayscale overload: value in the low byte, alpha in the next.
		/// </summary>
		internal override void ReduceTeltanex(byte[] lockHeader, int lastVariable, int activeSession, int session, byte[] containerDisposed, int nodeDisposed)
		{
			byte value1;
			byte opacity1;
			byte premulValue1;

			byte opacity2;
			byte srcValue2 = (byte)(session & 0xFF);
			byte premulValue2;

			for (int i = 0; i < activeSession; ++i)
			{
				if (containerDisposed[nodeDisposed + i] != 0)
				{
					// Re-read from bits 8–15 for each pixel because the coverage scaling below
					// overwrites it.
					opacity2 = (byte)((session >> 8) & 0xFF);

					if (containerDisposed[nodeDisposed + i] < 255)
					{
						opacity2 = (byte)((opacity2 * containerDisposed[nodeDisposed + i] + 0xFF) >> 8);
					}

					if (opacity2 != 0)
					{
						premulValue2 = (byte)((srcValue2 * opacity2 + 0xFF) >> 8);

						value1 = lockHeader[lastVariable + 2 * i];
						opacity1 = lockHeader[lastVariable + 2 * i + 1];

						premulValue1 = (byte)((value1 * opacity1 + 0xFF) >> 8);

						byte op2Inv = (byte)(255 - opacity1);
						byte op1Inv = (byte)(255 - opacity2);

						value1 = (byte)((Math.Max(premulValue2 * opacity1, premulValue1 * opacity2) + premulValue2 * op2Inv + premulValue1 * op1Inv + 0xFF) >> 8);

						opacity1 = (byte)(opacity2 + opacity1 - ((opacity2 * opacity1 + 0xFF) >> 8));

						// Value and alpha go back into the same two bytes they were read from.
						lockHeader[lastVariable + 2 * i] = value1;
						lockHeader[lastVariable + 2 * i + 1] = opacity1;
					}
				}
			}
		}
	}
}
