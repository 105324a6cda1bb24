/*
 * Composites a run of pixels onto a destination buffer in place under a per-pixel coverage mask,
 * using a dodge-style mix that brightens the destination by dividing it by one minus the source's
 * colour relative to its alpha. Every method skips pixels with coverage 0, scales only the source
 * alpha (never the colour) by coverage below 255, and skips pixels whose scaled alpha is 0. For
 * each remaining channel it then picks between a saturating branch and a division branch.
 * Overloads differ in destination layout (packed ARGB ints, four-byte R,G,B,A, opaque three-byte
 * R,G,B, or one byte per pixel) and in whether the source is a buffer or one packed colour for the
 * whole run. Nothing is kept between calls.
 */
namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Implements ConnectionTree's operations. Per channel, when Sc·Da + Dc·Sa ≥ Sa·Da the result
	/// is (Sa·Da + Sc·(255−Da) + Dc·(255−Sa) + 255) &gt;&gt; 8. Otherwise it is Dc·Sa / (255 −
	/// (Sc·256)/Sa) plus ((Sc·(255−Da) + Dc·(255−Sa) + 255) &gt;&gt; 8).
	/// </summary>
	internal class TextFileType : ConnectionTree
	{
		#region Methods

		/// <summary>
		/// Packed ARGB int buffers: blends activeSession pixels of session from containerDisposed
		/// onto lockHeader from lastVariable, weighted by coverage bytes in nodeDisposed from
		/// activeReason. Offsets count elements, one per pixel, and each buffer must reach offset +
		/// activeSession or the loop throws partway through.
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
				if (nodeDisposed[activeReason + index] != 0)
				{
					coefCenter = (byte)((session[containerDisposed + index] >> 24) & 0xff);
					srcRed = (byte)((session[containerDisposed + index] >> 16) & 0xff);
					srcGreen = (byte)((session[containerDisposed + index] >> 8) & 0xff);
					srcBlue = (byte)(session[containerDisposed + index] & 0xff);

					// Unlike the min-based blender in TextFileSite, coverage scales only the alpha
					// here; srcRed, srcGreen and srcBlue keep their full values. Example: alpha
					// 255 under coverage 128 becomes (32640 + 255) >> 8 = 128.
					if (nodeDisposed[activeReason + index] < 255)
					{
						coefCenter = (byte)(((coefCenter * nodeDisposed[activeReason + index]) + 255) >> 8);
					}

					// A scaled alpha of 0 skips the pixel, which also keeps the later division by
					// coefCenter defined.
					if (coefCenter != 0)
					{
						destAlpha = (byte)((lockHeader[lastVariable + index] >> 24) & 0xff);
						destRed = (byte)((lockHeader[lastVariable + index] >> 16) & 0xff);
						destGreen = (byte)((lockHeader[lastVariable + index] >> 8) & 0xff);
						destBlue = (byte)(lockHeader[lastVariable + index] & 0xff);

						byte coefCenterComp = (byte)(255 - destAlpha); // (1 - Da)
						byte coefNeighborComp = (byte)(255 - coefCenter); // (1 - Si)

						// These are the three products the branch test compares: Dc·Sa (centerX),
						// Sc·Da (rightX) and Sa·Da (centerAlpha). Each is at most 65025, so their
						// sums stay well inside int range.
						int centerRed = (destRed * coefCenter);
						int centerGreen = (destGreen * coefCenter);
						int centerBlue = (destBlue * coefCenter);
						int rightRed = (srcRed * destAlpha);
						int rightGreen = (srcGreen * destAlpha);
						int rightBlue = (srcBlue * destAlpha);
						int centerAlpha = (coefCenter * destAlpha);

						// The division branch needs Sc·Da < Sa·(Da − Dc), which forces Da > 0 and
						// Sc < Sa. Then (Sc << 8)/Sa is at most 254 and the divisor is at least 1.
						destRed =
							(byte)
								((rightRed + centerRed >= centerAlpha)
									? (centerAlpha + ((srcRed*coefCenterComp) + (destRed*coefNeighborComp) + 255) >> 8)
									: (centerRed/(0xff - ((srcRed << 8)/coefCenter))) + // no division by zero because of this condition
									  (((srcRed*coefCenterComp) + (destRed*coefNeighborComp) + 255) >> 8));
						// Example, both pixels opaque, Sc 64, Dc 100: 16320 + 25500 < 65025, so
						// the division branch runs. (64 << 8)/255 = 64, 25500/191 = 133, and the
						// remainder term is (0 + 0 + 255) >> 8 = 0, giving 133. With Sc 200 the
						// sum 76500 reaches 65025, and the first branch gives 65280 >> 8 = 255.
						destGreen =
							(byte)
								((rightGreen + centerGreen >= centerAlpha)
									? (centerAlpha + ((srcGreen*coefCenterComp) + (destGreen*coefNeighborComp) + 255) >> 8)
									: (centerGreen/(0xff - ((srcGreen << 8)/coefCenter))) +
									  (((srcGreen*coefCenterComp) + (destGreen*coefNeighborComp) + 255) >> 8));
						// In the first branch + binds tighter than >>, so centerAlpha is added
						// before the shift, not after it.
						destBlue =
							(byte)
								((rightBlue + centerBlue >= centerAlpha)
									? (centerAlpha + ((srcBlue*coefCenterComp) + (destBlue*coefNeighborComp) + 255) >> 8)
									: (centerBlue/(0xff - ((srcBlue << 8)/coefCenter))) +
									  (((srcBlue*coefCenterComp) + (destBlue*coefNeighborComp) + 255) >> 8));

						// Updated after the channels because each channel formula above reads the
						// old destination alpha. For example, Sa 200 over Da 100 gives 200 + 100 −
						// ((20000 + 255) >> 8) = 300 − 79 = 221.
						destAlpha = (byte)(coefCenter + destAlpha - ((coefCenter*destAlpha + 255) >> 8));

						// Packs back as ARGB with alpha in the top byte, the same order it was
						// unpacked from.
						lockHeader[lastVariable + index] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
					}
				}
			}
		}

		/// <summary>
		/// Solid-colour form of the packed-int blend: session is one ARGB colour used for every
		/// pixel, and coverage comes from containerDisposed starting at nodeDisposed.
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
					// Unpacked again for each covered pixel because the coverage step below
					// overwrites coefCenter.
					coefCenter = (byte)((session >> 24) & 0xff);
					srcRed = (byte)((session >> 16) & 0xff);
					srcGreen = (byte)((session >> 8) & 0xff);
					srcBlue = (byte)(session & 0xff);

					if (containerDisposed[nodeDisposed + index] < 255)
					{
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

						int centerRed = (destRed * coefCenter);
						int centerGreen = (destGreen * coefCenter);
						int centerBlue = (destBlue * coefCenter);
						int rightRed = (srcRed * destAlpha);
						int rightGreen = (srcGreen * destAlpha);
						int rightBlue = (srcBlue * destAlpha);
						int centerAlpha = (coefCenter * destAlpha);

						destRed =
							(byte)
								((rightRed + centerRed >= centerAlpha)
									? (centerAlpha + ((srcRed*coefCenterComp) + (destRed*coefNeighborComp) + 255) >> 8)
									: (centerRed/(0xff - ((srcRed << 8)/coefCenter))) + // no division by zero because of this condition
									  (((srcRed*coefCenterComp) + (destRed*coefNeighborComp) + 255) >> 8));
						destGreen =
							(byte)
								((rightGreen + centerGreen >= centerAlpha)
									? (centerAlpha + ((srcGreen*coefCenterComp) + (destGreen*coefNeighborComp) + 255) >> 8)
									: (centerGreen/(0xff - ((srcGreen << 8)/coefCenter))) +
									  (((srcGreen*coefCenterComp) + (destGreen*coefNeighborComp) + 255) >> 8));
						destBlue =
							(byte)
								((rightBlue + centerBlue >= centerAlpha)
									? (centerAlpha + ((srcBlue*coefCenterComp) + (destBlue*coefNeighborComp) + 255) >> 8)
									: (centerBlue/(0xff - ((srcBlue << 8)/coefCenter))) +
									  (((srcBlue*coefCenterComp) + (destBlue*coefNeighborComp) + 255) >> 8));

						destAlpha = (byte)(coefCenter + destAlpha - ((coefCenter*destAlpha + 255) >> 8));

						lockHeader[lastVariable + index] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
					}
				}
			}
		}

		/// <summary>
		/// Four-byte R, G, B, A form: lastVariable and containerDisposed are byte offsets with a
		/// stride of 4, while coverage in nodeDisposed stays one byte per pixel. lockHeader needs
		/// lastVariable + 4·activeSession bytes.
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
					// Alpha is the last byte of each source pixel here, not the high byte as in
					// the int overloads.
					srcRed = session[containerDisposed + (index*4) + 0];
					srcGreen = session[containerDisposed + (index*4) + 1];
					srcBlue = session[containerDisposed + (index*4) + 2];
					coefCenter = session[containerDisposed + (index*4) + 3];

					if (nodeDisposed[activeReason + index] < 255)
					{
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

						int centerRed = (destRed * coefCenter);
						int centerGreen = (destGreen * coefCenter);
						int centerBlue = (destBlue * coefCenter);
						int rightRed = (srcRed * destAlpha);
						int rightGreen = (srcGreen * destAlpha);
						int rightBlue = (srcBlue * destAlpha);
						int centerAlpha = (coefCenter * destAlpha);

						// When Da is 0 the test reduces to Dc·Sa ≥ 0, which always holds, so a
						// fully transparent destination never reaches the division branch.
						destRed =
							(byte)
								((rightRed + centerRed >= centerAlpha)
									? (centerAlpha + ((srcRed*coefCenterComp) + (destRed*coefNeighborComp) + 255) >> 8)
									: (centerRed/(0xff - ((srcRed << 8)/coefCenter))) + // no division by zero because of this condition
									  (((srcRed*coefCenterComp) + (destRed*coefNeighborComp) + 255) >> 8));
						destGreen =
							(byte)
								((rightGreen + centerGreen >= centerAlpha)
									? (centerAlpha + ((srcGreen*coefCenterComp) + (destGreen*coefNeighborComp) + 255) >> 8)
									: (centerGreen/(0xff - ((srcGreen << 8)/coefCenter))) +
									  (((srcGreen*coefCenterComp) + (destGreen*coefNeighborComp) + 255) >> 8));
						destBlue =
							(byte)
								((rightBlue + centerBlue >= centerAlpha)
									? (centerAlpha + ((srcBlue*coefCenterComp) + (destBlue*coefNeighborComp) + 255) >> 8)
									: (centerBlue/(0xff - ((srcBlue << 8)/coefCenter))) +
									  (((srcBlue*coefCenterComp) + (destBlue*coefNeighborComp) + 255) >> 8));

						destAlpha = (byte)(coefCenter + destAlpha - ((coefCenter*destAlpha + 255) >> 8));

						// The four bytes are written only after every channel has been computed
						// from the old destination values.
						lockHeader[lastVariable + (index*4) + 0] = destRed;
						lockHeader[lastVariable + (index*4) + 1] = destGreen;
						lockHeader[lastVariable + (index*4) + 2] = destBlue;
						lockHeader[lastVariable + (index*4) + 3] = destAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Solid-colour form for a four-byte R, G, B, A destination; session is a packed ARGB int
		/// even though the destination stores alpha last.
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
					// Alpha comes from bits 24–31 of session and blue from bits 0–7.
					coefCenter = (byte)((session >> 24) & 0xff);
					srcRed = (byte)((session >> 16) & 0xff);
					srcGreen = (byte)((session >> 8) & 0xff);
					srcBlue = (byte)(session & 0xff);

					if (containerDisposed[nodeDisposed + index] < 255)
					{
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

						int centerRed = (destRed * coefCenter);
						int centerGreen = (destGreen * coefCenter);
						int centerBlue = (destBlue * coefCenter);
						int rightRed = (srcRed * destAlpha);
						int rightGreen = (srcGreen * destAlpha);
						int rightBlue = (srcBlue * destAlpha);
						int centerAlpha = (coefCenter * destAlpha);

						destRed =
							(byte)
								((rightRed + centerRed >= centerAlpha)
									? (centerAlpha + ((srcRed*coefCenterComp) + (destRed*coefNeighborComp) + 255) >> 8)
									: (centerRed/(0xff - ((srcRed << 8)/coefCenter))) + // no division by zero because of this condition
									  (((srcRed*coefCenterComp) + (destRed*coefNeighborComp) + 255) >> 8));
						destGreen =
							(byte)
								((rightGreen + centerGreen >= centerAlpha)
									? (centerAlpha + ((srcGreen*coefCenterComp) + (destGreen*coefNeighborComp) + 255) >> 8)
									: (centerGreen/(0xff - ((srcGreen << 8)/coefCenter))) +
									  (((srcGreen*coefCenterComp) + (destGreen*coefNeighborComp) + 255) >> 8));
						destBlue =
							(byte)
								((rightBlue + centerBlue >= centerAlpha)
									? (centerAlpha + ((srcBlue*coefCenterComp) + (destBlue*coefNeighborComp) + 255) >> 8)
									: (centerBlue/(0xff - ((srcBlue << 8)/coefCenter))) +
									  (((srcBlue*coefCenterComp) + (destBlue*coefNeighborComp) + 255) >> 8));

						destAlpha = (byte)(coefCenter + destAlpha - ((coefCenter*destAlpha + 255) >> 8));

						lockHeader[lastVariable + (index*4) + 0] = destRed;
						lockHeader[lastVariable + (index*4) + 1] = destGreen;
						lockHeader[lastVariable + (index*4) + 2] = destBlue;
						lockHeader[lastVariable + (index*4) + 3] = destAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Three-byte opaque R, G, B destination with a four-byte R, G, B, A source. The strides
		/// differ (3 and 4), and lockHeader needs lastVariable + 3·activeSession bytes.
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

			// Fixed at 255 because the destination has no alpha byte; it is not stored back.
			byte destAlpha = 255;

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
						coefCenter = (byte)(((coefCenter * nodeDisposed[activeReason + index]) + 255) >> 8);
					}

					if (coefCenter != 0)
					{
						destRed = lockHeader[lastVariable + (index*3) + 0];
						destGreen = lockHeader[lastVariable + (index*3) + 1];
						destBlue = lockHeader[lastVariable + (index*3) + 2];

						// With Da fixed at 255 this is 0, so the Sc·(1 − Da) term drops out of
						// both branches.
						byte coefCenterComp = (byte)(255 - destAlpha); // (1 - Da)
						byte coefNeighborComp = (byte)(255 - coefCenter); // (1 - Si)

						int centerRed = (destRed * coefCenter);
						int centerGreen = (destGreen * coefCenter);
						int centerBlue = (destBlue * coefCenter);
						int rightRed = (srcRed * destAlpha);
						int rightGreen = (srcGreen * destAlpha);
						int rightBlue = (srcBlue * destAlpha);
						int centerAlpha = (coefCenter * destAlpha);

						// With Da 255 the test becomes Sc·255 + Dc·Sa ≥ Sa·255. For example, Sa
						// 255, Sc 128, Dc 128 gives 65280 ≥ 65025, so the first branch saturates
						// to (65025 + 0 + 0 + 255) >> 8 = 255.
						destRed =
							(byte)
								((rightRed + centerRed >= centerAlpha)
									? (centerAlpha + ((srcRed*coefCenterComp) + (destRed*coefNeighborComp) + 255) >> 8)
									: (centerRed/(0xff - ((srcRed << 8)/coefCenter))) + // no division by zero because of this condition
									  (((srcRed*coefCenterComp) + (destRed*coefNeighborComp) + 255) >> 8));
						destGreen =
							(byte)
								((rightGreen + centerGreen >= centerAlpha)
									? (centerAlpha + ((srcGreen*coefCenterComp) + (destGreen*coefNeighborComp) + 255) >> 8)
									: (centerGreen/(0xff - ((srcGreen << 8)/coefCenter))) +
									  (((srcGreen*coefCenterComp) + (destGreen*coefNeighborComp) + 255) >> 8));
						destBlue =
							(byte)
								((rightBlue + centerBlue >= centerAlpha)
									? (centerAlpha + ((srcBlue*coefCenterComp) + (destBlue*coefNeighborComp) + 255) >> 8)
									: (centerBlue/(0xff - ((srcBlue << 8)/coefCenter))) +
									  (((srcBlue*coefCenterComp) + (destBlue*coefNeighborComp) + 255) >> 8));

						// Only three bytes are written; no alpha is stored for this layout.
						lockHeader[lastVariable + (index*3) + 0] = destRed;
						lockHeader[lastVariable + (index*3) + 1] = destGreen;
						lockHeader[lastVariable + (index*3) + 2] = destBlue;
					}
				}
			}
		}

		/// <summary>
		/// Solid-colour form of the opaque three-byte blend; session is a packed ARGB int applied
		/// to each covered pixel.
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

			byte destAlpha = 255;

			for (index = 0; index < activeSession; index++)
			{
				if (containerDisposed[nodeDisposed + index] != 0)
				{
					// Alpha comes from the top byte of session even though the destination has
					// none.
					coefCenter = (byte)((session >> 24) & 0xff);
					srcRed = (byte)((session >> 16) & 0xff);
					srcGreen = (byte)((session >> 8) & 0xff);
					srcBlue = (byte)(session & 0xff);

					if (containerDisposed[nodeDisposed + index] < 255)
					{
						coefCenter = (byte)(((coefCenter * containerDisposed[nodeDisposed + index]) + 255) >> 8);
					}

					if (coefCenter != 0)
					{
						destRed = lockHeader[lastVariable + (index*3) + 0];
						destGreen = lockHeader[lastVariable + (index*3) + 1];
						destBlue = lockHeader[lastVariable + (index*3) + 2];

						byte coefCenterComp = (byte)(255 - destAlpha); // (1 - Da)
						byte coefNeighborComp = (byte)(255 - coefCenter); // (1 - Si)

						int centerRed = (destRed * coefCenter);
						int centerGreen = (destGreen * coefCenter);
						int centerBlue = (destBlue * coefCenter);
						int rightRed = (srcRed * destAlpha);
						int rightGreen = (srcGreen * destAlpha);
						int rightBlue = (srcBlue * destAlpha);
						int centerAlpha = (coefCenter * destAlpha);

						destRed =
							(byte)
								((rightRed + centerRed >= centerAlpha)
									? (centerAlpha + ((srcRed*coefCenterComp) + (destRed*coefNeighborComp) + 255) >> 8)
									: (centerRed/(0xff - ((srcRed << 8)/coefCenter))) + // no division by zero because of this condition
									  (((srcRed*coefCenterComp) + (destRed*coefNeighborComp) + 255) >> 8));
						destGreen =
							(byte)
								((rightGreen + centerGreen >= centerAlpha)
									? (centerAlpha + ((srcGreen*coefCenterComp) + (destGreen*coefNeighborComp) + 255) >> 8)
									: (centerGreen/(0xff - ((srcGreen << 8)/coefCenter))) +
									  (((srcGreen*coefCenterComp) + (destGreen*coefNeighborComp) + 255) >> 8));
						destBlue =
							(byte)
								((rightBlue + centerBlue >= centerAlpha)
									? (centerAlpha + ((srcBlue*coefCenterComp) + (destBlue*coefNeighborComp) + 255) >> 8)
									: (centerBlue/(0xff - ((srcBlue << 8)/coefCenter))) +
									  (((srcBlue*coefCenterComp) + (destBlue*coefNeighborComp) + 255) >> 8));

						lockHeader[lastVariable + (index*3) + 0] = destRed;
						lockHeader[lastVariable + (index*3) + 1] = destGreen;
						lockHeader[lastVariable + (index*3) + 2] = destBlue;
					}
				}
			}
		}

		/// <summary>
		/// Single-channel destination, one byte per pixel, from a two-byte source of value then
		/// alpha. The destination is treated as opaque, so the same branch test runs on one channel
		/// with Da 255.
		/// </summary>
		internal override void UnregisterIcon(byte[] lockHeader, int lastVariable, int activeSession, byte[] session, int containerDisposed,
			byte[] nodeDisposed, int activeReason)
		{
			int index;
			byte destValue;
			byte coefCenter;
			byte srcValue;
			byte destAlpha = 255;
			for (index = 0; index < activeSession; index++)
			{
				if (nodeDisposed[activeReason + index] != 0)
				{
					// srcValue is used as read; only the alpha byte is scaled by coverage.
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
						// These are the colour methods' three products under different names:
						// centerAlpha is Dv·Sa, rightAlpha is Sv·255 and newCenterAlpha is Sa·255.
						int centerAlpha = (destValue*coefCenter);
						int rightAlpha = (srcValue*destAlpha);
						int newCenterAlpha = (coefCenter*destAlpha);
						// Example with Sv 100, Sa 255, Dv 50: 25500 + 12750 < 65025, so the
						// division branch runs. (100 << 8)/255 = 100, 12750/155 = 82, plus (0 + 0
						// + 255) >> 8 = 0, giving 82.
						destValue =
							(byte)
								((rightAlpha + centerAlpha >= newCenterAlpha)
									? (newCenterAlpha + ((srcValue*coefCenterComp) + (destValue*coefNeighborComp) + 255) >> 8)
									: (centerAlpha/(0xff - ((srcValue << 8)/coefCenter))) +
									  (((srcValue*coefCenterComp) + (destValue*coefNeighborComp) + 255) >> 8));
						lockHeader[lastVariable + index] = destValue;
					}
				}
			}
		}

		/// <summary>
		/// Solid-value form: session holds alpha in bits 8–15 and the value in bits 0–7, and
		/// coverage comes from containerDisposed starting at nodeDisposed.
		/// </summary>
		internal override void UnregisterIcon(byte[] lockHeader, int lastVariable, int activeSession, int session, byte[] containerDisposed,
			int nodeDisposed)
		{
			int index;
			byte destValue;
			byte coefCenter;
			byte srcValue;
			byte destAlpha = 255;
			for (index = 0; index < activeSession; index++)
			{
				if (containerDisposed[nodeDisposed + index] != 0)
				{
					// Only the low 16 bits of session are read; higher bits have no effect.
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
						int centerAlpha = (destValue*coefCenter);
						int rightAlpha = (srcValue*destAlpha);
						int newCenterAlpha = (coefCenter*destAlpha);
						// The division branch is reached only when Sv·255 + Dv·Sa < Sa·255, which
						// gives Sv < Sa, so the divisor stays at least 1 here as well.
						destValue =
							(byte)
								((rightAlpha + centerAlpha >= newCenterAlpha)
									? (newCenterAlpha + ((srcValue*coefCenterComp) + (destValue*coefNeighborComp) + 255) >> 8)
									: (centerAlpha/(0xff - ((srcValue << 8)/coefCenter))) +
									  (((srcValue*coefCenterComp) + (destValue*coefNeighborComp) + 255) >> 8));
						lockHeader[lastVariable + index] = destValue;
					}
				}
			}
		}

		#endregion
	}
}
