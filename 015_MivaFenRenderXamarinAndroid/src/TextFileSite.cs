/*
 * Composites a run of pixels onto a destination buffer in place, each pixel weighted by one
 * coverage byte from a mask. Every method follows the same steps: skip pixels whose coverage is 0,
 * read the source colour and alpha, scale them by coverage when it is below 255, skip pixels whose
 * scaled alpha is 0, then mix with the destination using a per-channel minimum of the two
 * alpha-weighted colours. The overloads differ in destination layout (packed 32-bit ARGB ints,
 * four-byte R,G,B,A, opaque three-byte R,G,B, or one byte per pixel) and in whether the source is
 * a buffer or one packed colour repeated for the run. No state is kept between calls, and only the
 * destination slice is written.
 */
using System;
using System.Linq;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Implements ConnectionTree's blending operations with a min-based mix: per channel the result
	/// is (min(Sc·Da, Dc·Sa) + Sc·(255−Da) + Dc·(255−Sa) + 255) &gt;&gt; 8, so where both pixels
	/// are opaque it keeps the smaller of the two channel values.
	/// </summary>
	internal class TextFileSite : ConnectionTree
	{
		#region Methods

		/// <summary>
		/// Blends activeSession pixels from session (packed ARGB ints from containerDisposed) onto
		/// lockHeader from lastVariable, with coverage read from nodeDisposed from activeReason.
		/// All offsets are element indexes, one element per pixel. Each buffer must hold offset +
		/// activeSession entries, or the loop throws IndexOutOfRangeException partway through with
		/// earlier pixels already written. A count of 0 or less writes nothing.
		/// </summary>
		internal override void CopyBitmap(int[] lockHeader, int lastVariable, int activeSession, int[] session, int containerDisposed,
			byte[] nodeDisposed, int activeReason)
		{
			int index;

			byte destAlpha;
			byte destRed;
			byte destGreen;
			byte destBlue;

			byte coefCenter;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;

			for (index = 0; index < activeSession; index++)
			{
				// A coverage of 0 leaves the destination pixel untouched, so fully masked-out
				// pixels cost only this test.
				if (nodeDisposed[activeReason + index] != 0)
				{
					// Alpha sits in the top byte and blue in the bottom. Masking with 0xff after
					// each shift drops the sign bits that an arithmetic shift of a negative int
					// brings in.
					coefCenter = (byte)((session[containerDisposed + index] >> 24) & 0xff);
					srcRed = (byte)((session[containerDisposed + index] >> 16) & 0xff);
					srcGreen = (byte)((session[containerDisposed + index] >> 8) & 0xff);
					srcBlue = (byte)(session[containerDisposed + index] & 0xff);

					// Coverage below 255 scales alpha and colour alike by m/256 with +255
					// rounding. For example, a channel of 200 under coverage 128 becomes (25600 +
					// 255) >> 8 = 100. Coverage 255 is skipped because the same formula would
					// return every value from 0 to 255 unchanged.
					if (nodeDisposed[activeReason + index] < 255)
					{
						srcRed = (byte)(((srcRed * nodeDisposed[activeReason + index]) + 255) >> 8);
						srcGreen = (byte)(((srcGreen * nodeDisposed[activeReason + index]) + 255) >> 8);
						srcBlue = (byte)(((srcBlue * nodeDisposed[activeReason + index]) + 255) >> 8);
						coefCenter = (byte)(((coefCenter * nodeDisposed[activeReason + index]) + 255) >> 8);
					}

					// A scaled source alpha of 0 skips the pixel, so the destination keeps its
					// exact old value instead of passing through the rounding of the blend.
					if (coefCenter != 0)
					{
						destAlpha = (byte)((lockHeader[lastVariable + index] >> 24) & 0xff);
						destRed = (byte)((lockHeader[lastVariable + index] >> 16) & 0xff);
						destGreen = (byte)((lockHeader[lastVariable + index] >> 8) & 0xff);
						destBlue = (byte)(lockHeader[lastVariable + index] & 0xff);

						// These complements weight the uncovered parts: source colour where the
						// destination is transparent, and destination colour where the source is.
						byte coefCenterComp = (byte)(255 - destAlpha); // (1 - Da)
						byte coefNeighborComp = (byte)(255 - coefCenter); // (1 - Si)

						// Example with Sa 128, Sc 100, Da 255, Dc 200: min(25500, 25600) + 100·0 +
						// 200·127 + 255 = 51155, and shifting right by 8 gives 199. Each product
						// is at most 255·255, so the int sum cannot overflow before the shift.
						destRed = (byte)((Math.Min(srcRed * destAlpha, destRed * coefCenter) + (srcRed * coefCenterComp)
										  + (destRed * coefNeighborComp) + 255) >> 8);
						destGreen = (byte)((Math.Min(srcGreen * destAlpha, destGreen * coefCenter) + (srcGreen * coefCenterComp)
											+ (destGreen * coefNeighborComp) + 255) >> 8);
						destBlue = (byte)((Math.Min(srcBlue * destAlpha, destBlue * coefCenter) + (srcBlue * coefCenterComp)
										   + (destBlue * coefNeighborComp) + 255) >> 8);

						// Computed after the three channels because they still need the old
						// destination alpha. The result is Sa + Da − Sa·Da/256 rounded: with Sa
						// 128 and Da 255 it stays 255, and with both at 128 it is 128 + 128 − 64 =
						// 192.
						destAlpha = (byte)(coefCenter + destAlpha - ((coefCenter * destAlpha + 255) >> 8));
						// Repacks in the same ARGB order it was read in; the bytes are promoted to
						// int before shifting, so an alpha of 128 or more lands in the sign bit.
						lockHeader[lastVariable + index] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
					}
				}
			}
		}

		/// <summary>
		/// Same blend as the buffer overload, but every pixel takes the one packed ARGB colour in
		/// session, so only lockHeader and the coverage bytes in containerDisposed (from
		/// nodeDisposed) advance with index.
		/// </summary>
		internal override void CopyBitmap(int[] lockHeader, int lastVariable, int activeSession, int session, byte[] containerDisposed, int nodeDisposed)
		{
			int index;

			byte destAlpha;
			byte destRed;
			byte destGreen;
			byte destBlue;

			byte coefCenter;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;

			for (index = 0; index < activeSession; index++)
			{
				if (containerDisposed[nodeDisposed + index] != 0)
				{
					// The colour is unpacked again for each covered pixel because the coverage
					// scaling below overwrites these locals.
					coefCenter = (byte)((session >> 24) & 0xff);
					srcRed = (byte)((session >> 16) & 0xff);
					srcGreen = (byte)((session >> 8) & 0xff);
					srcBlue = (byte)(session & 0xff);

					if (containerDisposed[nodeDisposed + index] < 255)
					{
						srcRed = (byte)(((srcRed * containerDisposed[nodeDisposed + index]) + 255) >> 8);
						srcGreen = (byte)(((srcGreen * containerDisposed[nodeDisposed + index]) + 255) >> 8);
						srcBlue = (byte)(((srcBlue * containerDisposed[nodeDisposed + index]) + 255) >> 8);
						coefCenter = (byte)(((coefCenter * containerDisposed[nodeDisposed + index]) + 255) >> 8);
					}

					if (coefCenter != 0)
					{
						destAlpha = (byte)((lockHeader[lastVariable + index] >> 24) & 0xff);
						destRed = (byte)((lockHeader[lastVariable + index] >> 16) & 0xff);
						destGreen = (byte)((lockHeader[lastVariable + index] >> 8) & 0xff);
						destBlue = (byte)(lockHeader[lastVariable + index] & 0xff);

						byte coefCenterComp = (byte)(255 - destAlpha); // (1 - Da)
						byte coefNeighborComp = (byte)(255 - coefCenter); // (1 - Si)

						destRed = (byte)((Math.Min(srcRed * destAlpha, destRed * coefCenter) + (srcRed * coefCenterComp)
										  + (destRed * coefNeighborComp) + 255) >> 8);
						destGreen = (byte)((Math.Min(srcGreen * destAlpha, destGreen * coefCenter) + (srcGreen * coefCenterComp)
											+ (destGreen * coefNeighborComp) + 255) >> 8);
						destBlue = (byte)((Math.Min(srcBlue * destAlpha, destBlue * coefCenter) + (srcBlue * coefCenterComp)
										   + (destBlue * coefNeighborComp) + 255) >> 8);

						destAlpha = (byte)(coefCenter + destAlpha - ((coefCenter * destAlpha + 255) >> 8));
						lockHeader[lastVariable + index] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
					}
				}
			}
		}

		/// <summary>
		/// Byte-buffer variant: lockHeader and session hold four bytes per pixel in R, G, B, A
		/// order, with lastVariable and containerDisposed as byte offsets to the first pixel.
		/// Coverage in nodeDisposed stays one byte per pixel from activeReason. The destination
		/// must hold lastVariable + 4·activeSession bytes.
		/// </summary>
		internal override void CopyBitmap(byte[] lockHeader, int lastVariable, int activeSession, byte[] session,
			int containerDisposed, byte[] nodeDisposed, int activeReason)
		{
			int index;

			byte destAlpha;
			byte destRed;
			byte destGreen;
			byte destBlue;

			byte coefCenter;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;

			for (index = 0; index < activeSession; index++)
			{
				if (nodeDisposed[activeReason + index] != 0)
				{
					// Alpha is the fourth byte here, unlike the packed int form where it is the
					// high byte.
					srcRed = session[containerDisposed + (index*4) + 0];
					srcGreen = session[containerDisposed + (index*4) + 1];
					srcBlue = session[containerDisposed + (index*4) + 2];
					coefCenter = session[containerDisposed + (index*4) + 3];

					if (nodeDisposed[activeReason + index] < 255)
					{
						srcRed = (byte)(((srcRed * nodeDisposed[activeReason + index]) + 255) >> 8);
						srcGreen = (byte)(((srcGreen * nodeDisposed[activeReason + index]) + 255) >> 8);
						srcBlue = (byte)(((srcBlue * nodeDisposed[activeReason + index]) + 255) >> 8);
						coefCenter = (byte)(((coefCenter * nodeDisposed[activeReason + index]) + 255) >> 8);
					}

					if (coefCenter != 0)
					{
						// Destination channels are read in the same R, G, B, A order in which they
						// are written back below.
						destRed = lockHeader[lastVariable + (index*4) + 0];
						destGreen = lockHeader[lastVariable + (index*4) + 1];
						destBlue = lockHeader[lastVariable + (index*4) + 2];
						destAlpha = lockHeader[lastVariable + (index*4) + 3];

						byte coefCenterComp = (byte)(255 - destAlpha); // (1 - Da)
						byte coefNeighborComp = (byte)(255 - coefCenter); // (1 - Si)

						destRed = (byte)((Math.Min(srcRed * destAlpha, destRed * coefCenter) + (srcRed * coefCenterComp)
										  + (destRed * coefNeighborComp) + 255) >> 8);
						destGreen = (byte)((Math.Min(srcGreen * destAlpha, destGreen * coefCenter) + (srcGreen * coefCenterComp)
											+ (destGreen * coefNeighborComp) + 255) >> 8);
						destBlue = (byte)((Math.Min(srcBlue * destAlpha, destBlue * coefCenter) + (srcBlue * coefCenterComp)
										   + (destBlue * coefNeighborComp) + 255) >> 8);

						destAlpha = (byte)(coefCenter + destAlpha - ((coefCenter * destAlpha + 255) >> 8));

						// All four bytes are stored only after every channel has been computed
						// from the old destination values, which keeps the pixel consistent.
						lockHeader[lastVariable + (index*4) + 0] = destRed;
						lockHeader[lastVariable + (index*4) + 1] = destGreen;
						lockHeader[lastVariable + (index*4) + 2] = destBlue;
						lockHeader[lastVariable + (index*4) + 3] = destAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Solid-colour form for a four-byte R, G, B, A destination. Because session is a packed
		/// ARGB int, the source comes from bit fields while the destination is read as separate
		/// bytes.
		/// </summary>
		internal override void CopyBitmap(byte[] lockHeader, int lastVariable, int activeSession, int session, byte[] containerDisposed,
			int nodeDisposed)
		{
			int index;

			byte destAlpha;
			byte destRed;
			byte destGreen;
			byte destBlue;

			byte coefCenter;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;

			for (index = 0; index < activeSession; index++)
			{
				if (containerDisposed[nodeDisposed + index] != 0)
				{
					// The top byte of session is alpha, even though the destination stores its
					// alpha as the fourth byte.
					coefCenter = (byte)((session >> 24) & 0xff);
					srcRed = (byte)((session >> 16) & 0xff);
					srcGreen = (byte)((session >> 8) & 0xff);
					srcBlue = (byte)(session & 0xff);

					if (containerDisposed[nodeDisposed + index] < 255)
					{
						srcRed = (byte)(((srcRed * containerDisposed[nodeDisposed + index]) + 255) >> 8);
						srcGreen = (byte)(((srcGreen * containerDisposed[nodeDisposed + index]) + 255) >> 8);
						srcBlue = (byte)(((srcBlue * containerDisposed[nodeDisposed + index]) + 255) >> 8);
						coefCenter = (byte)(((coefCenter * containerDisposed[nodeDisposed + index]) + 255) >> 8);
					}

					if (coefCenter != 0)
					{
						destRed = lockHeader[lastVariable + (index*4) + 0];
						destGreen = lockHeader[lastVariable + (index*4) + 1];
						destBlue = lockHeader[lastVariable + (index*4) + 2];
						destAlpha = lockHeader[lastVariable + (index*4) + 3];

						byte coefCenterComp = (byte)(255 - destAlpha); // (1 - Da)
						byte coefNeighborComp = (byte)(255 - coefCenter); // (1 - Si)

						destRed = (byte)((Math.Min(srcRed * destAlpha, destRed * coefCenter) + (srcRed * coefCenterComp)
										  + (destRed * coefNeighborComp) + 255) >> 8);
						destGreen = (byte)((Math.Min(srcGreen * destAlpha, destGreen * coefCenter) + (srcGreen * coefCenterComp)
											+ (destGreen * coefNeighborComp) + 255) >> 8);
						destBlue = (byte)((Math.Min(srcBlue * destAlpha, destBlue * coefCenter) + (srcBlue * coefCenterComp)
										   + (destBlue * coefNeighborComp) + 255) >> 8);

						destAlpha = (byte)(coefCenter + destAlpha - ((coefCenter * destAlpha + 255) >> 8));

						lockHeader[lastVariable + (index*4) + 0] = destRed;
						lockHeader[lastVariable + (index*4) + 1] = destGreen;
						lockHeader[lastVariable + (index*4) + 2] = destBlue;
						lockHeader[lastVariable + (index*4) + 3] = destAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Blends onto a three-byte R, G, B destination that has no alpha channel, from a four-byte
		/// R, G, B, A source. lastVariable is a byte offset, and the destination must hold
		/// lastVariable + 3·activeSession bytes.
		/// </summary>
		internal override void ProcessToolbar(byte[] lockHeader, int lastVariable, int activeSession, byte[] session,
			int containerDisposed, byte[] nodeDisposed, int activeReason)
		{
			int index;

			byte destRed;
			byte destGreen;
			byte destBlue;

			byte coefCenter;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;

			// The destination is treated as opaque, which makes (1 − Da) zero below. The
			// source-only term then vanishes, and each channel reduces to min(Sc·255, Dc·Sa) +
			// Dc·(255 − Sa), rounded and shifted.
			const byte destAlpha = 255;

			for (index = 0; index < activeSession; index++)
			{
				if (nodeDisposed[activeReason + index] != 0)
				{
					srcRed = session[containerDisposed + (index*4) + 0];
					srcGreen = session[containerDisposed + (index*4) + 1];
					srcBlue = session[containerDisposed + (index*4) + 2];
					coefCenter = session[containerDisposed + (index*4) + 3];

					if (nodeDisposed[activeReason + index] < 255)
					{
						srcRed = (byte)(((srcRed * nodeDisposed[activeReason + index]) + 255) >> 8);
						srcGreen = (byte)(((srcGreen * nodeDisposed[activeReason + index]) + 255) >> 8);
						srcBlue = (byte)(((srcBlue * nodeDisposed[activeReason + index]) + 255) >> 8);
						coefCenter = (byte)(((coefCenter * nodeDisposed[activeReason + index]) + 255) >> 8);
					}

					if (coefCenter != 0)
					{
						// Three bytes per destination pixel against four per source pixel, so the
						// two buffers advance at different strides.
						destRed = lockHeader[lastVariable + (index*3) + 0];
						destGreen = lockHeader[lastVariable + (index*3) + 1];
						destBlue = lockHeader[lastVariable + (index*3) + 2];

						// With destAlpha fixed at 255 this is 0; for example, Sa 128, Sc 100, Dc
						// 200 gives (min(25500, 25600) + 0 + 25400 + 255) >> 8 = 199.
						byte coefCenterComp = (byte)(255 - destAlpha); // (1 - Da)
						byte coefNeighborComp = (byte)(255 - coefCenter); // (1 - Si)

						destRed = (byte)((Math.Min(srcRed * destAlpha, destRed * coefCenter) + (srcRed * coefCenterComp)
										  + (destRed * coefNeighborComp) + 255) >> 8);
						destGreen = (byte)((Math.Min(srcGreen * destAlpha, destGreen * coefCenter) + (srcGreen * coefCenterComp)
											+ (destGreen * coefNeighborComp) + 255) >> 8);
						destBlue = (byte)((Math.Min(srcBlue * destAlpha, destBlue * coefCenter) + (srcBlue * coefCenterComp)
										   + (destBlue * coefNeighborComp) + 255) >> 8);

						// No alpha is stored; the destination stays opaque by assumption.
						lockHeader[lastVariable + (index*3) + 0] = destRed;
						lockHeader[lastVariable + (index*3) + 1] = destGreen;
						lockHeader[lastVariable + (index*3) + 2] = destBlue;
					}
				}
			}
		}

		/// <summary>
		/// Solid-colour form of the opaque three-byte blend, with session a packed ARGB int applied
		/// to every covered pixel.
		/// </summary>
		internal override void ProcessToolbar(byte[] lockHeader, int lastVariable, int activeSession, int session,
			byte[] containerDisposed, int nodeDisposed)
		{
			int index;

			byte destRed;
			byte destGreen;
			byte destBlue;

			byte coefCenter;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;

			const byte destAlpha = 255;

			for (index = 0; index < activeSession; index++)
			{
				if (containerDisposed[nodeDisposed + index] != 0)
				{
					// Unpacked per covered pixel because coverage scaling overwrites these locals.
					coefCenter = (byte)((session >> 24) & 0xff);
					srcRed = (byte)((session >> 16) & 0xff);
					srcGreen = (byte)((session >> 8) & 0xff);
					srcBlue = (byte)(session & 0xff);

					if (containerDisposed[nodeDisposed + index] < 255)
					{
						srcRed = (byte)(((srcRed * containerDisposed[nodeDisposed + index]) + 255) >> 8);
						srcGreen = (byte)(((srcGreen * containerDisposed[nodeDisposed + index]) + 255) >> 8);
						srcBlue = (byte)(((srcBlue * containerDisposed[nodeDisposed + index]) + 255) >> 8);
						coefCenter = (byte)(((coefCenter * containerDisposed[nodeDisposed + index]) + 255) >> 8);
					}

					if (coefCenter != 0)
					{
						destRed = lockHeader[lastVariable + (index*3) + 0];
						destGreen = lockHeader[lastVariable + (index*3) + 1];
						destBlue = lockHeader[lastVariable + (index*3) + 2];

						byte coefCenterComp = (byte)(255 - destAlpha); // (1 - Da)
						byte coefNeighborComp = (byte)(255 - coefCenter); // (1 - Si)

						destRed = (byte)((Math.Min(srcRed * destAlpha, destRed * coefCenter) + (srcRed * coefCenterComp)
										  + (destRed * coefNeighborComp) + 255) >> 8);
						destGreen = (byte)((Math.Min(srcGreen * destAlpha, destGreen * coefCenter) + (srcGreen * coefCenterComp)
											+ (destGreen * coefNeighborComp) + 255) >> 8);
						destBlue = (byte)((Math.Min(srcBlue * destAlpha, destBlue * coefCenter) + (srcBlue * coefCenterComp)
										   + (destBlue * coefNeighborComp) + 255) >> 8);

						lockHeader[lastVariable + (index*3) + 0] = destRed;
						lockHeader[lastVariable + (index*3) + 1] = destGreen;
						lockHeader[lastVariable + (index*3) + 2] = destBlue;
					}
				}
			}
		}

		/// <summary>
		/// Blends onto a single-channel destination, one byte per pixel, from a source of two bytes
		/// per pixel (value, then alpha). The destination is taken as opaque, so with (1 − Da) zero
		/// the result is (min(Sv·255, Dv·Sa) + Dv·(255 − Sa) + 255) &gt;&gt; 8.
		/// </summary>
		internal override void UnregisterIcon(byte[] lockHeader, int lastVariable, int activeSession, byte[] session, int containerDisposed,
			byte[] nodeDisposed, int activeReason)
		{
			int index;
			byte destValue;
			byte coefCenter;
			byte srcValue;
			const byte destAlpha = 255;
			for (index = 0; index < activeSession; index++)
			{
				if (nodeDisposed[activeReason + index] != 0)
				{
					// Only the alpha byte is scaled by coverage in this method; the value byte is
					// used as read.
					srcValue = session[containerDisposed + (index*2) + 0];
					coefCenter = session[containerDisposed + (index*2) + 1];
					if (nodeDisposed[activeReason + index] < 255)
					{
						coefCenter = (byte)(((coefCenter * nodeDisposed[activeReason + index]) + 255) >> 8);
					}
					if (coefCenter != 0)
					{
						destValue = lockHeader[lastVariable + index];
						byte coefCenterComp = (byte)(255 - destAlpha); // (1 - Da)
						byte coefNeighborComp = (byte)(255 - coefCenter); // (1 - Si)
						// Example with Sv 50, Sa 200, Dv 100: min(12750, 20000) + 0 + 100·55 + 255
						// = 18505, and shifting right by 8 gives 72.
						destValue = (byte)((Math.Min(srcValue * destAlpha, destValue * coefCenter) + (srcValue * coefCenterComp)
											+ (destValue * coefNeighborComp) + 255) >> 8);
						lockHeader[lastVariable + index] = destValue;
					}
				}
			}
		}

		/// <summary>
		/// Solid-value form: session carries alpha in bits 8–15 and the value in bits 0–7, and
		/// higher bits are not read. Coverage comes from containerDisposed starting at
		/// nodeDisposed.
		/// </summary>
		internal override void UnregisterIcon(byte[] lockHeader, int lastVariable, int activeSession, int session, byte[] containerDisposed,
			int nodeDisposed)
		{
			int index;
			byte destValue;
			byte coefCenter;
			byte srcValue;
			const byte destAlpha = 255;
			for (index = 0; index < activeSession; index++)
			{
				if (containerDisposed[nodeDisposed + index] != 0)
				{
					// Re-read for each covered pixel since the coverage step overwrites
					// coefCenter.
					coefCenter = (byte)((session >> 8) & 0xff);
					srcValue = (byte)(session & 0xff);
					if (containerDisposed[nodeDisposed + index] < 255)
					{
						coefCenter = (byte)(((coefCenter * containerDisposed[nodeDisposed + index]) + 255) >> 8);
					}
					if (coefCenter != 0)
					{
						destValue = lockHeader[lastVariable + index];
						byte coefCenterComp = (byte)(255 - destAlpha); // (1 - Da)
						byte coefNeighborComp = (byte)(255 - coefCenter); // (1 - Si)
						destValue = (byte)((Math.Min(srcValue * destAlpha, destValue * coefCenter) + (srcValue * coefCenterComp)
											+ (destValue * coefNeighborComp) + 255) >> 8);
						lockHeader[lastVariable + index] = destValue;
					}
				}
			}
		}

		#endregion
	}
}
