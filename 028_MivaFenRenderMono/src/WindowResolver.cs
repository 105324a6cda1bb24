/*
 * Overrides every base-class overload with an in-place composite of an incoming colour onto
 * pathPosition destination pixels. Each overload first reads a coverage byte per pixel: 0 skips
 * the pixel, values below 255 scale the incoming alpha (in one overload the colour too), and 255
 * uses the alpha as is. Each channel is then combined with the premultiplied color-burn formula.
 * Where the layout stores a destination alpha, it becomes the union of both alphas. The overloads
 * differ only in layout (packed ARGB ints, RGBA, RGB, value-alpha pairs, single bytes) and in
 * whether the incoming colour is a buffer or one packed int.
 */
namespace MivaFen.Render.Mono
{
	internal class WindowResolver : BookmarkEditor
	{
		#region ctor

		public WindowResolver()
			: base()
		{
		}
		#endregion

		#region methods

		/// <summary>
		/// Destination and source are arrays of packed ints: alpha in bits 24–31, red 16–23, green
		/// 8–15, blue 0–7. namesMap and previousOutput are their start indices, and
		/// fontHeader[rootReason + i] is the coverage of pixel i.
		/// </summary>
		internal override void JoinNode(int[] fontMap, int namesMap, int pathPosition, int[] filterDisposed, int previousOutput, byte[] fontHeader, int rootReason)
		{
			byte srcA;
			byte srcR;
			byte srcG;
			byte srcB;
			byte maskA;
			byte maskR;
			byte maskG;
			byte maskB;
			// pathPosition is the pixel count; a zero or negative count leaves every buffer
			// untouched.
			for (int position = 0; position < pathPosition; position++)
			{
				// Zero coverage leaves the destination pixel unchanged without reading the source
				// pixel.
				if (fontHeader[rootReason + position] != 0)
				{
					// The & 0xff after the shift is needed because >> on a negative int, which is
					// any pixel with alpha of 128 or more, sign-extends.
					maskA = (byte)((filterDisposed[previousOutput + position] >> 24) & 0xff);
					maskR = (byte)((filterDisposed[previousOutput + position] >> 16) & 0xff);
					maskG = (byte)((filterDisposed[previousOutput + position] >> 8) & 0xff);
					maskB = (byte)(filterDisposed[previousOutput + position] & 0xff);
					// Coverage 255 counts as full, so the scaling and its rounding are skipped.
					// Otherwise (a*c + 255) >> 8 approximates a*c/255; for example, alpha 200 at
					// coverage 128 gives (25600 + 255) >> 8 = 100.
					if (fontHeader[rootReason + position] < 255)
					{
						maskA = (byte)(((maskA * fontHeader[rootReason + position]) + 255) >> 8);
					}
					// A zero effective alpha means the incoming colour adds nothing, so the
					// destination pixel is left exactly as it was.
					if (maskA != 0)
					{
						srcA = (byte)((fontMap[namesMap + position] >> 24) & 0xff);
						srcR = (byte)((fontMap[namesMap + position] >> 16) & 0xff);
						srcG = (byte)((fontMap[namesMap + position] >> 8) & 0xff);
						srcB = (byte)(fontMap[namesMap + position] & 0xff);
						byte srcAComplement = (byte)(255 - srcA);
						byte maskAComplement = (byte)(255 - maskA);
						// mask* is the incoming colour (Sc, Sa) and src* the destination (Dc, Da).
						// These products feed the test Sc·Da + Dc·Sa <= Sa·Da, which picks between
						// the two color-burn branches.
						int mbc = srcR * maskA;
						int mgc = srcG * maskA;
						int mdc = srcB * maskA;
						int smb = maskR * srcA;
						int smg = maskG * srcA;
						int smd = maskB * srcA;
						int sm = maskA * srcA;
						// When the test holds, or the incoming channel is 0 (which would make the
						// divisor zero), the channel becomes Sc·(1−Da) + Dc·(1−Sa). Otherwise the
						// term Sa·(Sc·Da + Dc·Sa − Sa·Da)/Sc is added with a +255 rounding bias,
						// and Math.Min caps the sum at 0xffff so the >> 8 result fits in a byte.
						srcR = (byte)(((maskR == 0 || (smb + mbc) <= sm ? ((maskR * srcAComplement) + (srcR * maskAComplement)) : System.Math.Min((maskA * (smb + mbc - sm)) / maskR + ((maskR * srcAComplement) + (srcR * maskAComplement) + 255), 0xffff)) >> 8));
						srcG = (byte)(((maskG == 0 || (smg + mgc) <= sm ? ((maskG * srcAComplement) + (srcG * maskAComplement)) : System.Math.Min((maskA * (smg + mgc - sm)) / maskG + ((maskG * srcAComplement) + (srcG * maskAComplement) + 255), 0xffff)) >> 8));
						srcB = (byte)(((maskB == 0 || (smd + mdc) <= sm ? ((maskB * srcAComplement) + (srcB * maskAComplement)) : System.Math.Min((maskA * (smd + mdc - sm)) / maskB + ((maskB * srcAComplement) + (srcB * maskAComplement) + 255), 0xffff)) >> 8));
						// The result alpha is Sa + Da − Sa·Da in 8-bit form; for example, 128 and
						// 128 give 256 − ((16384 + 255) >> 8) = 192.
						srcA = (byte)(maskA + srcA - ((maskA * srcA + 255) >> 8));
						// The blended pixel overwrites the same destination element it was read
						// from, so later pixels never see a source-side copy.
						fontMap[namesMap + position] = (srcA << 24) + (srcR << 16) + (srcG << 8) + srcB;
					}
				}
			}
		}

		/// <summary>
		/// This form blends a single colour: filterDisposed is one packed ARGB value used for every
		/// pixel, and previousOutput[fontHeader + i] is the coverage of destination pixel i.
		/// </summary>
		internal override void JoinNode(int[] fontMap, int namesMap, int pathPosition, int filterDisposed, byte[] previousOutput, int fontHeader)
		{
			byte srcA;
			byte srcR;
			byte srcG;
			byte srcB;
			byte maskA;
			// The colour channels never change inside the loop, so they are unpacked once here.
			// Alpha is re-read for each pixel because coverage scaling overwrites maskA.
			byte maskR = (byte)((filterDisposed >> 16) & 0xff);
			byte maskG = (byte)((filterDisposed >> 8) & 0xff);
			byte maskB = (byte)(filterDisposed & 0xff);
			for (int position = 0; position < pathPosition; position++)
			{
				if (previousOutput[fontHeader + position] != 0)
				{
					maskA = (byte)((filterDisposed >> 24) & 0xff);
					if (previousOutput[fontHeader + position] < 255)
					{
						maskA = (byte)(((maskA * previousOutput[fontHeader + position]) + 255) >> 8);
					}
					if (maskA != 0)
					{
						srcA = (byte)((fontMap[namesMap + position] >> 24) & 0xff);
						srcR = (byte)((fontMap[namesMap + position] >> 16) & 0xff);
						srcG = (byte)((fontMap[namesMap + position] >> 8) & 0xff);
						srcB = (byte)(fontMap[namesMap + position] & 0xff);
						byte srcAComplement = (byte)(255 - srcA);
						byte maskAComplement = (byte)(255 - maskA);
						int mbc = srcR * maskA;
						int mgc = srcG * maskA;
						int mdc = srcB * maskA;
						int smb = maskR * srcA;
						int smg = maskG * srcA;
						int smd = maskB * srcA;
						int sm = maskA * srcA;
						srcR = (byte)(((maskR == 0 || (smb + mbc) <= sm ? ((maskR * srcAComplement) + (srcR * maskAComplement)) : System.Math.Min((maskA * (smb + mbc - sm)) / maskR + ((maskR * srcAComplement) + (srcR * maskAComplement) + 255), 0xffff)) >> 8));
						srcG = (byte)(((maskG == 0 || (smg + mgc) <= sm ? ((maskG * srcAComplement) + (srcG * maskAComplement)) : System.Math.Min((maskA * (smg + mgc - sm)) / maskG + ((maskG * srcAComplement) + (srcG * maskAComplement) + 255), 0xffff)) >> 8));
						srcB = (byte)(((maskB == 0 || (smd + mdc) <= sm ? ((maskB * srcAComplement) + (srcB * maskAComplement)) : System.Math.Min((maskA * (smd + mdc - sm)) / maskB + ((maskB * srcAComplement) + (srcB * maskAComplement) + 255), 0xffff)) >> 8));
						srcA = (byte)(maskA + srcA - ((maskA * srcA + 255) >> 8));
						fontMap[namesMap + position] = (srcA << 24) + (srcR << 16) + (srcG << 8) + srcB;
					}
				}
			}
		}

		/// <summary>
		/// In this byte layout, each pixel is four bytes in R, G, B, A order for both destination
		/// and source, so pixel i starts at offset + i*4 in each buffer.
		/// </summary>
		internal override void JoinNode(byte[] fontMap, int namesMap, int pathPosition, byte[] filterDisposed, int previousOutput, byte[] fontHeader, int rootReason)
		{
			byte srcA;
			byte srcR;
			byte srcG;
			byte srcB;
			byte maskA;
			byte maskR;
			byte maskG;
			byte maskB;
			for (int position = 0; position < pathPosition; position++)
			{
				if (fontHeader[rootReason + position] != 0)
				{
					// The source uses the same i*4 stride as the destination, so both buffers must
					// hold pathPosition RGBA pixels from their start offsets.
					maskR = filterDisposed[previousOutput + (position * 4)];
					maskG = filterDisposed[previousOutput + (position * 4) + 1];
					maskB = filterDisposed[previousOutput + (position * 4) + 2];
					maskA = filterDisposed[previousOutput + (position * 4) + 3];
					if (fontHeader[rootReason + position] < 255)
					{
						maskA = (byte)(((maskA * fontHeader[rootReason + position]) + 255) >> 8);
					}
					if (maskA != 0)
					{
						srcR = fontMap[namesMap + (position * 4)];
						srcG = fontMap[namesMap + (position * 4) + 1];
						srcB = fontMap[namesMap + (position * 4) + 2];
						srcA = fontMap[namesMap + (position * 4) + 3];
						byte srcAComplement = (byte)(255 - srcA);
						byte maskAComplement = (byte)(255 - maskA);
						int mbc = srcR * maskA;
						int mgc = srcG * maskA;
						int mdc = srcB * maskA;
						int smb = maskR * srcA;
						int smg = maskG * srcA;
						int smd = maskB * srcA;
						int sm = maskA * srcA;
						srcR = (byte)(((maskR == 0 || (smb + mbc) <= sm ? ((maskR * srcAComplement) + (srcR * maskAComplement)) : System.Math.Min((maskA * (smb + mbc - sm)) / maskR + ((maskR * srcAComplement) + (srcR * maskAComplement) + 255), 0xffff)) >> 8));
						srcG = (byte)(((maskG == 0 || (smg + mgc) <= sm ? ((maskG * srcAComplement) + (srcG * maskAComplement)) : System.Math.Min((maskA * (smg + mgc - sm)) / maskG + ((maskG * srcAComplement) + (srcG * maskAComplement) + 255), 0xffff)) >> 8));
						srcB = (byte)(((maskB == 0 || (smd + mdc) <= sm ? ((maskB * srcAComplement) + (srcB * maskAComplement)) : System.Math.Min((maskA * (smd + mdc - sm)) / maskB + ((maskB * srcAComplement) + (srcB * maskAComplement) + 255), 0xffff)) >> 8));
						srcA = (byte)(maskA + srcA - ((maskA * srcA + 255) >> 8));
						fontMap[namesMap + (position * 4)] = srcR;
						fontMap[namesMap + (position * 4) + 1] = srcG;
						fontMap[namesMap + (position * 4) + 2] = srcB;
						fontMap[namesMap + (position * 4) + 3] = srcA;
					}
				}
			}
		}

		/// <summary>
		/// Blends one packed ARGB int colour into a byte RGBA destination, with coverage read from
		/// previousOutput starting at fontHeader.
		/// </summary>
		internal override void JoinNode(byte[] fontMap, int namesMap, int pathPosition, int filterDisposed, byte[] previousOutput, int fontHeader)
		{
			byte srcA;
			byte srcR;
			byte srcG;
			byte srcB;
			byte maskA;
		    byte maskR = (byte)((filterDisposed >> 16) & 0xff);
            byte maskG = (byte)((filterDisposed >> 8) & 0xff);
            byte maskB = (byte)(filterDisposed & 0xff);
			for (int position = 0; position < pathPosition; position++)
			{
				if (previousOutput[fontHeader + position] != 0)
				{
					maskA = (byte)((filterDisposed >> 24) & 0xff);
					if (previousOutput[fontHeader + position] < 255)
					{
						maskA = (byte)(((maskA * previousOutput[fontHeader + position]) + 255) >> 8);
					}
					if (maskA != 0)
					{
						srcR = fontMap[namesMap + (position * 4)];
						srcG = fontMap[namesMap + (position * 4) + 1];
						srcB = fontMap[namesMap + (position * 4) + 2];
						srcA = fontMap[namesMap + (position * 4) + 3];
						byte srcAComplement = (byte)(255 - srcA);
						byte maskAComplement = (byte)(255 - maskA);
						int mbc = srcR * maskA;
						int mgc = srcG * maskA;
						int mdc = srcB * maskA;
						int smb = maskR * srcA;
						int smg = maskG * srcA;
						int smd = maskB * srcA;
						int sm = maskA * srcA;
						srcR = (byte)(((maskR == 0 || (smb + mbc) <= sm ? ((maskR * srcAComplement) + (srcR * maskAComplement)) : System.Math.Min((maskA * (smb + mbc - sm)) / maskR + ((maskR * srcAComplement) + (srcR * maskAComplement) + 255), 0xffff)) >> 8));
						srcG = (byte)(((maskG == 0 || (smg + mgc) <= sm ? ((maskG * srcAComplement) + (srcG * maskAComplement)) : System.Math.Min((maskA * (smg + mgc - sm)) / maskG + ((maskG * srcAComplement) + (srcG * maskAComplement) + 255), 0xffff)) >> 8));
						srcB = (byte)(((maskB == 0 || (smd + mdc) <= sm ? ((maskB * srcAComplement) + (srcB * maskAComplement)) : System.Math.Min((maskA * (smd + mdc - sm)) / maskB + ((maskB * srcAComplement) + (srcB * maskAComplement) + 255), 0xffff)) >> 8));
						srcA = (byte)(maskA + srcA - ((maskA * srcA + 255) >> 8));
						fontMap[namesMap + (position * 4)] = srcR;
						fontMap[namesMap + (position * 4) + 1] = srcG;
						fontMap[namesMap + (position * 4) + 2] = srcB;
						fontMap[namesMap + (position * 4) + 3] = srcA;
					}
				}
			}
		}

		/// <summary>
		/// The destination has three bytes per pixel (R, G, B) and no alpha, so it is treated as
		/// opaque. srcA stays at 255, which makes (1 − Da) zero and drops the Sc·(1−Da) term; the
		/// source is four-byte RGBA.
		/// </summary>
		internal override void PrintStream(byte[] fontMap, int namesMap, int pathPosition, byte[] filterDisposed, int previousOutput, byte[] fontHeader, int rootReason)
		{
			byte srcA = 255;
			byte srcR;
			byte srcG;
			byte srcB;
			byte maskA;
			byte maskR;
			byte maskG;
			byte maskB;
			for (int position = 0; position < pathPosition; position++)
			{
				if (fontHeader[rootReason + position] != 0)
				{
					maskR = filterDisposed[previousOutput + (position * 4)];
					maskG = filterDisposed[previousOutput + (position * 4) + 1];
					maskB = filterDisposed[previousOutput + (position * 4) + 2];
					maskA = filterDisposed[previousOutput + (position * 4) + 3];
					if (fontHeader[rootReason + position] < 255)
					{
						maskA = (byte)(((maskA * fontHeader[rootReason + position]) + 255) >> 8);
					}
					if (maskA != 0)
					{
						srcR = fontMap[namesMap + (position * 3)];
						srcG = fontMap[namesMap + (position * 3) + 1];
						srcB = fontMap[namesMap + (position * 3) + 2];
						byte srcAComplement = (byte)(255 - srcA);
						byte maskAComplement = (byte)(255 - maskA);
						int mbc = srcR * maskA;
						int mgc = srcG * maskA;
						int mdc = srcB * maskA;
						int smb = maskR * srcA;
						int smg = maskG * srcA;
						int smd = maskB * srcA;
						int sm = maskA * srcA;
						// No zero-divisor guard is needed because Da is 255. An incoming channel
						// of 0 reduces the test to Dc·Sa <= Sa·255, which always holds, so the
						// division branch is never reached.
						srcR = (byte)((((smb + mbc) <= sm ? ((maskR * srcAComplement) + (srcR * maskAComplement)) : ((maskA * (smb + mbc - sm)) / maskR + ((maskR * srcAComplement) + (srcR * maskAComplement) + 255))) >> 8));
						srcG = (byte)((((smg + mgc) <= sm ? ((maskG * srcAComplement) + (srcG * maskAComplement)) : ((maskA * (smg + mgc - sm)) / maskG + ((maskG * srcAComplement) + (srcG * maskAComplement) + 255))) >> 8));
						srcB = (byte)((((smd + mdc) <= sm ? ((maskB * srcAComplement) + (srcB * maskAComplement)) : ((maskA * (smd + mdc - sm)) / maskB + ((maskB * srcAComplement) + (srcB * maskAComplement) + 255))) >> 8));
						// Only colour is written back, because the three-byte layout keeps no
						// alpha.
						fontMap[namesMap + (position * 3)] = srcR;
						fontMap[namesMap + (position * 3) + 1] = srcG;
						fontMap[namesMap + (position * 3) + 2] = srcB;
					}
				}
			}
		}

		/// <summary>
		/// Blends one packed ARGB colour into an opaque three-byte RGB destination.
		/// </summary>
		internal override void PrintStream(byte[] fontMap, int namesMap, int pathPosition, int filterDisposed, byte[] previousOutput, int fontHeader)
		{
			byte srcA = 255;
			byte srcR;
			byte srcG;
			byte srcB;
			byte maskA;
            byte maskR;
            byte maskG;
            byte maskB;
			for (int position = 0; position < pathPosition; position++)
			{
				if (previousOutput[fontHeader + position] != 0)
				{
					maskA = (byte)((filterDisposed >> 24) & 0xff);
					maskR = (byte)((filterDisposed >> 16) & 0xff);
					maskG = (byte)((filterDisposed >> 8) & 0xff);
					maskB = (byte)(filterDisposed & 0xff);
					// Unlike the other single-colour overloads, partial coverage here scales all
					// four incoming channels, not only alpha. For example, red 255 at coverage 64
					// becomes (16320 + 255) >> 8 = 64.
					if (previousOutput[fontHeader + position] < 255)
					{
						maskR = (byte)(((maskR * previousOutput[fontHeader + position]) + 255) >> 8);
                        maskG = (byte)(((maskG * previousOutput[fontHeader + position]) + 255) >> 8);
                        maskB = (byte)(((maskB * previousOutput[fontHeader + position]) + 255) >> 8);
						maskA = (byte)(((maskA * previousOutput[fontHeader + position]) + 255) >> 8);
					}
					if (maskA != 0)
					{
						srcR = fontMap[namesMap + (position * 3)];
						srcG = fontMap[namesMap + (position * 3) + 1];
						srcB = fontMap[namesMap + (position * 3) + 2];
						byte srcAComplement = (byte)(255 - srcA);
						byte maskAComplement = (byte)(255 - maskA);
						int mbc = srcR * maskA;
						int mgc = srcG * maskA;
						int mdc = srcB * maskA;
						int smb = maskR * srcA;
						int smg = maskG * srcA;
						int smd = maskB * srcA;
						int sm = maskA * srcA;
						srcR = (byte)((((smb + mbc) <= sm ? ((maskR * srcAComplement) + (srcR * maskAComplement)) : ((maskA * (smb + mbc - sm)) / maskR + ((maskR * srcAComplement) + (srcR * maskAComplement) + 255))) >> 8));
						srcG = (byte)((((smg + mgc) <= sm ? ((maskG * srcAComplement) + (srcG * maskAComplement)) : ((maskA * (smg + mgc - sm)) / maskG + ((maskG * srcAComplement) + (srcG * maskAComplement) + 255))) >> 8));
						srcB = (byte)((((smd + mdc) <= sm ? ((maskB * srcAComplement) + (srcB * maskAComplement)) : ((maskA * (smd + mdc - sm)) / maskB + ((maskB * srcAComplement) + (srcB * maskAComplement) + 255))) >> 8));
						fontMap[namesMap + (position * 3)] = srcR;
						fontMap[namesMap + (position * 3) + 1] = srcG;
						fontMap[namesMap + (position * 3) + 2] = srcB;
					}
				}
			}
		}

		/// <summary>
		/// In this single-channel form, the destination is one byte per pixel and treated as
		/// opaque. The source is two bytes per pixel: a value, then its alpha.
		/// </summary>
		internal override void ReduceCondition(byte[] fontMap, int namesMap, int pathPosition, byte[] filterDisposed, int previousOutput, byte[] fontHeader, int rootReason)
		{
			byte srcA = 255;
			byte srcR;
			byte maskR;
			byte maskA;
			for (int position = 0; position < pathPosition; position++)
			{
				if (fontHeader[rootReason + position] != 0)
				{
					maskR = filterDisposed[previousOutput + (position * 2)];
					maskA = filterDisposed[previousOutput + (position * 2) + 1];
					if (fontHeader[rootReason + position] < 255)
					{
						maskA = (byte)(((maskA * fontHeader[rootReason + position]) + 255) >> 8);
					}
					if (maskA != 0)
					{
						srcR = fontMap[namesMap + position];
						byte srcAComplement = (byte)(255 - srcA);
						byte maskAComplement = (byte)(255 - maskA);
						int mbc = srcR * maskA;
						int smb = maskR * srcA;
						int sm = maskA * srcA;
						// As in the RGB overloads, Da is fixed at 255, so an incoming value of 0
						// always takes the first branch and never divides by maskR.
						srcR = (byte)((((smb + mbc) <= sm ? ((maskR * srcAComplement) + (srcR * maskAComplement)) : ((maskA * (smb + mbc - sm)) / maskR + ((maskR * srcAComplement) + (srcR * maskAComplement) + 255))) >> 8));
						fontMap[namesMap + position] = srcR;
					}
				}
			}
		}

		/// <summary>
		/// The packed int supplies alpha in bits 8–15 (held in maskR) and the value in bits 0–7
		/// (held in maskB); bits 16–31 are not read. The one-byte destination is treated as opaque.
		/// </summary>
		internal override void ReduceCondition(byte[] fontMap, int namesMap, int pathPosition, int filterDisposed, byte[] previousOutput, int fontHeader)
		{
			byte srcA = 255;
			byte srcR;
            byte maskR;
            byte maskB = (byte)(filterDisposed & 0xff);
			for (int position = 0; position < pathPosition; position++)
			{
				if (previousOutput[fontHeader + position] != 0)
				{
					// Re-read for each pixel because the coverage scaling below overwrites maskR.
					maskR = (byte)((filterDisposed >> 8) & 0xff);
					if (previousOutput[fontHeader + position] < 255)
					{
						maskR = (byte)(((maskR * previousOutput[fontHeader + position]) + 255) >> 8);
					}
					if (maskR != 0)
					{
						srcR = fontMap[namesMap + position];
						byte srcAComplement = (byte)(255 - srcA);
						byte maskAComplement = (byte)(255 - maskR);
						int mbc = srcR * maskR;
						int smb = maskB * srcA;
						int sm = maskR * srcA;
						srcR = (byte)((((smb + mbc) <= sm ? ((maskB * srcAComplement) + (srcR * maskAComplement)) : ((maskR * (smb + mbc - sm)) / maskB + ((maskB * srcAComplement) + (srcR * maskAComplement) + 255))) >> 8));
						fontMap[namesMap + position] = srcR;
					}
				}
			}
		}

		/// <summary>
		/// Both destination and source use two bytes per pixel, value then alpha. Unlike
		/// ReduceCondition, the destination's own alpha takes part in the blend and is updated.
		/// </summary>
		internal override void RemoveNode(byte[] fontMap, int namesMap, int pathPosition, byte[] filterDisposed, int previousOutput, byte[] fontHeader, int rootReason)
		{
			byte srcR;
			byte srcA;
			byte maskR;
			byte maskA;
			for (int position = 0; position < pathPosition; position++)
			{
				if (fontHeader[rootReason + position] != 0)
				{
					maskR = filterDisposed[previousOutput + (position * 2)];
					maskA = filterDisposed[previousOutput + (position * 2) + 1];
					if (fontHeader[rootReason + position] < 255)
					{
						maskA = (byte)(((maskA * fontHeader[rootReason + position]) + 255) >> 8);
					}
					if (maskA != 0)
					{
						srcR = fontMap[namesMap + (position * 2)];
						srcA = fontMap[namesMap + (position * 2) + 1];
						byte srcAComplement = (byte)(255 - srcA);
						byte maskAComplement = (byte)(255 - maskA);
						int mbc = srcR * maskA;
						int smb = maskR * srcA;
						int sm = maskA * srcA;
						srcR = (byte)(((maskR == 0 || (smb + mbc) <= sm ? ((maskR * srcAComplement) + (srcR * maskAComplement)) : System.Math.Min((maskA * (smb + mbc - sm)) / maskR + ((maskR * srcAComplement) + (srcR * maskAComplement) + 255), 0xffff)) >> 8));
						srcA = (byte)(maskA + srcA - ((maskA * srcA + 255) >> 8));
						fontMap[namesMap + (position * 2)] = srcR;
						fontMap[namesMap + (position * 2) + 1] = srcA;
					}
				}
			}
		}

		/// <summary>
		/// Blends into a two-byte value-alpha destination from one packed int, whose bits 8–15 give
		/// the alpha (maskR) and bits 0–7 the value (maskB).
		/// </summary>
		internal override void RemoveNode(byte[] fontMap, int namesMap, int pathPosition, int filterDisposed, byte[] previousOutput, int fontHeader)
		{
			byte srcA = 255;
			byte srcR;
            byte maskR;
            byte maskB = (byte)(filterDisposed & 0xff);
			for (int position = 0; position < pathPosition; position++)
			{
				if (previousOutput[fontHeader + position] != 0)
				{
					maskR = (byte)((filterDisposed >> 8) & 0xff);
					if (previousOutput[fontHeader + position] < 255)
					{
						maskR = (byte)(((maskR * previousOutput[fontHeader + position]) + 255) >> 8);
					}
					if (maskR != 0)
					{
						srcR = fontMap[namesMap + (position * 2)];
						srcA = fontMap[namesMap + (position * 2) + 1];
						byte srcAComplement = (byte)(255 - srcA);
						byte maskAComplement = (byte)(255 - maskR);
						int mbc = srcR * maskR;
						int smb = maskB * srcA;
						int sm = maskR * srcA;
						// A maskB of 0 takes the first branch, so the division by maskB never runs
						// with a zero divisor.
						srcR = (byte)(((maskB == 0 || (smb + mbc) <= sm ? ((maskB * srcAComplement) + (srcR * maskAComplement)) : System.Math.Min((maskR * (smb + mbc - sm)) / maskB + ((maskB * srcAComplement) + (srcR * maskAComplement) + 255), 0xffff)) >> 8));
						// The destination alpha becomes the union of the coverage-scaled incoming
						// alpha and its previous alpha, using the same 8-bit formula as the other
						// overloads.
						srcA = (byte)(maskR + srcA - ((maskR * srcA + 255) >> 8));
						fontMap[namesMap + (position * 2)] = srcR;
						fontMap[namesMap + (position * 2) + 1] = srcA;
					}
				}
			}
		}
		#endregion
	}
}
