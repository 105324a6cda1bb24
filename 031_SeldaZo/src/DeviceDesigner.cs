/*
 * Blends a run of pixels from a source into a destination buffer in place, using one coverage-mask
 * byte per pixel and the separable colour-burn formula. Every method walks handlerToken pixels: a
 * zero mask byte skips the pixel, a mask below 255 scales the source down, and a source alpha that
 * ends up zero skips the pixel too. Otherwise each colour channel (and the destination alpha,
 * where the layout stores one) is recomputed and written back. The overloads differ only in
 * layout: packed ARGB ints, four-byte R,G,B,A runs, three-byte opaque RGB, one-byte opaque gray or
 * two-byte gray plus alpha. In each layout the source is either a second buffer or one packed
 * colour, and no state is kept between calls.
 */
namespace SeldaZo
{
	/// <summary>
	/// Supplies the DomainTable overrides; it declares no fields, so an instance carries nothing
	/// from one call to the next.
	/// </summary>
	internal class DeviceDesigner: DomainTable
	{
		/// <summary>
		/// Blends handlerToken packed ARGB ints from dataCount, starting at managerDisposed, into
		/// activeCancel, starting at optionsHandle, masked by currentGenerator from rootKeywords. A
		/// count of zero or less leaves activeCancel untouched.
		/// </summary>
		internal override void EditStore(int[] activeCancel, int optionsHandle, int handlerToken, int[] dataCount, int managerDisposed, byte[] currentGenerator, int rootKeywords)
		{
			// Pixel i reads source and destination at offset + i and the mask at rootKeywords + i.
			// A short array throws IndexOutOfRangeException part way through, after the earlier
			// pixels have already been written.
			for (int i = 0; i < handlerToken; i++)
			{
				// A zero mask byte leaves the destination pixel exactly as it was.
				if (currentGenerator[rootKeywords + i] != (byte)0)
				{
					byte destAlpha;
					byte destRed;
					byte destGreen;
					byte destBlue;
					byte srcAlpha;
					byte srcRed;
					byte srcGreen;
					byte srcBlue;
					// Unpacks alpha from bits 24-31, red from 16-23, green from 8-15 and blue from
					// 0-7; the & 255 drops the sign bits that >> copies down from a negative int.
					srcAlpha = (byte)(dataCount[managerDisposed + i] >> 24 & 255);
					srcRed = (byte)(dataCount[managerDisposed + i] >> 16 & 255);
					srcGreen = (byte)(dataCount[managerDisposed + i] >> 8 & 255);
					srcBlue = (byte)(dataCount[managerDisposed + i] & 0x000000ff);
					// A mask of 255 keeps the source alpha as is; below that it becomes
					// (alpha*mask + 255) >> 8, so alpha 200 and mask 128 give (25600 + 255) >> 8 =
					// 100.
					if (currentGenerator[rootKeywords + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * currentGenerator[rootKeywords + i] + 255 >> 8);
					}

					// A source alpha that is zero, or was scaled down to zero, would contribute
					// nothing, so the pixel is skipped.
					if (srcAlpha != (byte)0)
					{
						destAlpha = (byte)(activeCancel[optionsHandle + i] >> 24 & 255);
						destRed = (byte)(activeCancel[optionsHandle + i] >> 16 & 255);
						destGreen = (byte)(activeCancel[optionsHandle + i] >> 8 & 255);
						destBlue = (byte)(activeCancel[optionsHandle + i] & 0x000000ff);
						// The inverse alphas weight the part of each layer that the other one does
						// not cover.
						byte invDestAlpha = (byte)(0x000000ff - destAlpha);
						byte invSrcAlpha = (byte)(0x000000ff - srcAlpha);
						// These products feed the burn test: a channel gets the extra burn term
						// only when srcTerm + destTerm exceeds alphaTerm, that is
						// srcAlpha*destAlpha.
						int destRedTerm = destRed * srcAlpha;
						int destGreenTerm = destGreen * srcAlpha;
						int destBlueTerm = destBlue * srcAlpha;
						int srcRedTerm = srcRed * destAlpha;
						int srcGreenTerm = srcGreen * destAlpha;
						int srcBlueTerm = srcBlue * destAlpha;
						// With a zero source channel the test still fails whenever destRed exceeds
						// destAlpha, so the srcRed == 0 check below keeps the division from
						// running with a zero divisor.
						int alphaTerm = srcAlpha * destAlpha;
						// If the test holds, the channel is srcC*(255-destAlpha) +
						// destC*(255-srcAlpha). Otherwise srcAlpha*excess/srcC and 255 for
						// rounding are added, capped at 0xffff so the value after >> 8 fits a
						// byte. With both alphas 255 and red 200 on both sides: the excess is
						// 102000 - 65025 = 36975, then 255*36975/200 = 47143, plus 255 gives
						// 47398, and >> 8 gives 185.
						destRed = (byte)(((srcRed == 0 || srcRedTerm + destRedTerm <= alphaTerm ? srcRed * invDestAlpha + destRed * invSrcAlpha : System.Math.Min(srcAlpha * (srcRedTerm + destRedTerm - alphaTerm) / srcRed + srcRed * invDestAlpha + destRed * invSrcAlpha + 255, 0xffff)) >> 8));
						destGreen = (byte)(((srcGreen == 0 || srcGreenTerm + destGreenTerm <= alphaTerm ? srcGreen * invDestAlpha + destGreen * invSrcAlpha : System.Math.Min(srcAlpha * (srcGreenTerm + destGreenTerm - alphaTerm) / srcGreen + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255, 0xffff)) >> 8));
						destBlue = (byte)(((srcBlue == 0 || srcBlueTerm + destBlueTerm <= alphaTerm ? srcBlue * invDestAlpha + destBlue * invSrcAlpha : System.Math.Min(srcAlpha * (srcBlueTerm + destBlueTerm - alphaTerm) / srcBlue + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255, 0xffff)) >> 8));
						// The alphas combine as srcAlpha + destAlpha minus their rounded product
						// over 256: 128 and 128 give 256 - ((16384 + 255) >> 8) = 256 - 64 = 192.
						destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 255 >> 8));
						// Repacks by adding the shifted fields; they do not overlap, so this
						// equals a bitwise OR, and an alpha of 128 or more yields a negative int.
						activeCancel[optionsHandle + i] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
					}
				}
			}
		}

		/// <summary>
		/// Same blend, but with one packed ARGB colour dataCount as the source for every pixel,
		/// masked by managerDisposed starting at currentGenerator.
		/// </summary>
		internal override void EditStore(int[] activeCancel, int optionsHandle, int handlerToken, int dataCount, byte[] managerDisposed, int currentGenerator)
		{
			byte destAlpha;
			byte destRed;
			byte destGreen;
			byte destBlue;
			byte srcAlpha;
			// The colour channels of the single source colour never change inside the loop, so
			// they are unpacked once.
			byte srcRed = (byte)(dataCount >> 16 & 255);
			byte srcGreen = (byte)(dataCount >> 8 & 255);
			byte srcBlue = (byte)(dataCount & 0x000000ff);
			for (int i = 0; i < handlerToken; i++)
			{
				if (managerDisposed[currentGenerator + i] != (byte)0)
				{
					// Alpha is reloaded for each pixel because the mask step below overwrites it
					// for the current pixel only.
					srcAlpha = (byte)(dataCount >> 24 & 255);
					if (managerDisposed[currentGenerator + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * managerDisposed[currentGenerator + i] + 255 >> 8);
					}

					if (srcAlpha != (byte)0)
					{
						destAlpha = (byte)(activeCancel[optionsHandle + i] >> 24 & 255);
						destRed = (byte)(activeCancel[optionsHandle + i] >> 16 & 255);
						destGreen = (byte)(activeCancel[optionsHandle + i] >> 8 & 255);
						destBlue = (byte)(activeCancel[optionsHandle + i] & 0x000000ff);
						byte invDestAlpha = (byte)(0x000000ff - destAlpha);
						byte invSrcAlpha = (byte)(0x000000ff - srcAlpha);
						int destRedTerm = destRed * srcAlpha;
						int destGreenTerm = destGreen * srcAlpha;
						int destBlueTerm = destBlue * srcAlpha;
						int srcRedTerm = srcRed * destAlpha;
						int srcGreenTerm = srcGreen * destAlpha;
						int srcBlueTerm = srcBlue * destAlpha;
						int alphaTerm = srcAlpha * destAlpha;
						// Same burn test, zero guard and 0xffff cap as the packed-buffer overload,
						// with the hoisted source channels.
						destRed = (byte)(((srcRed == 0 || srcRedTerm + destRedTerm <= alphaTerm ? srcRed * invDestAlpha + destRed * invSrcAlpha : System.Math.Min(srcAlpha * (srcRedTerm + destRedTerm - alphaTerm) / srcRed + srcRed * invDestAlpha + destRed * invSrcAlpha + 255, 0xffff)) >> 8));
						destGreen = (byte)(((srcGreen == 0 || srcGreenTerm + destGreenTerm <= alphaTerm ? srcGreen * invDestAlpha + destGreen * invSrcAlpha : System.Math.Min(srcAlpha * (srcGreenTerm + destGreenTerm - alphaTerm) / srcGreen + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255, 0xffff)) >> 8));
						destBlue = (byte)(((srcBlue == 0 || srcBlueTerm + destBlueTerm <= alphaTerm ? srcBlue * invDestAlpha + destBlue * invSrcAlpha : System.Math.Min(srcAlpha * (srcBlueTerm + destBlueTerm - alphaTerm) / srcBlue + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255, 0xffff)) >> 8));
						destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 255 >> 8));
						activeCancel[optionsHandle + i] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
					}
				}
			}
		}

		/// <summary>
		/// Byte-array form with four bytes per pixel in the order red, green, blue, alpha, so pixel
		/// i starts at offset + 4*i in both source and destination.
		/// </summary>
		internal override void EditStore(byte[] activeCancel, int optionsHandle, int handlerToken, byte[] dataCount, int managerDisposed, byte[] currentGenerator, int rootKeywords)
		{
			for (int i = 0; i < handlerToken; i++)
			{
				if (currentGenerator[rootKeywords + i] != (byte)0)
				{
					byte destAlpha;
					byte destRed;
					byte destGreen;
					byte destBlue;
					byte srcAlpha;
					byte srcRed;
					byte srcGreen;
					byte srcBlue;
					// Source and destination offsets step by 4 per pixel, while the mask steps by
					// 1.
					srcRed = dataCount[managerDisposed + 4 * i];
					srcGreen = dataCount[managerDisposed + 4 * i + 1];
					srcBlue = dataCount[managerDisposed + 4 * i + 2];
					srcAlpha = dataCount[managerDisposed + 4 * i + 3];
					if (currentGenerator[rootKeywords + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * currentGenerator[rootKeywords + i] + 255 >> 8);
					}

					if (srcAlpha != (byte)0)
					{
						destRed = activeCancel[optionsHandle + 4 * i];
						destGreen = activeCancel[optionsHandle + 4 * i + 1];
						destBlue = activeCancel[optionsHandle + 4 * i + 2];
						destAlpha = activeCancel[optionsHandle + 4 * i + 3];
						byte invDestAlpha = (byte)(0x000000ff - destAlpha);
						byte invSrcAlpha = (byte)(0x000000ff - srcAlpha);
						int destRedTerm = destRed * srcAlpha;
						int destGreenTerm = destGreen * srcAlpha;
						int destBlueTerm = destBlue * srcAlpha;
						int srcRedTerm = srcRed * destAlpha;
						int srcGreenTerm = srcGreen * destAlpha;
						int srcBlueTerm = srcBlue * destAlpha;
						int alphaTerm = srcAlpha * destAlpha;
						destRed = (byte)(((srcRed == 0 || srcRedTerm + destRedTerm <= alphaTerm ? srcRed * invDestAlpha + destRed * invSrcAlpha : System.Math.Min(srcAlpha * (srcRedTerm + destRedTerm - alphaTerm) / srcRed + srcRed * invDestAlpha + destRed * invSrcAlpha + 255, 0xffff)) >> 8));
						destGreen = (byte)(((srcGreen == 0 || srcGreenTerm + destGreenTerm <= alphaTerm ? srcGreen * invDestAlpha + destGreen * invSrcAlpha : System.Math.Min(srcAlpha * (srcGreenTerm + destGreenTerm - alphaTerm) / srcGreen + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255, 0xffff)) >> 8));
						destBlue = (byte)(((srcBlue == 0 || srcBlueTerm + destBlueTerm <= alphaTerm ? srcBlue * invDestAlpha + destBlue * invSrcAlpha : System.Math.Min(srcAlpha * (srcBlueTerm + destBlueTerm - alphaTerm) / srcBlue + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255, 0xffff)) >> 8));
						destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 255 >> 8));
						// Written back channel by channel, in the same R, G, B, A order in which
						// they were read.
						activeCancel[optionsHandle + 4 * i] = (byte)destRed;
						activeCancel[optionsHandle + 4 * i + 1] = (byte)destGreen;
						activeCancel[optionsHandle + 4 * i + 2] = (byte)destBlue;
						activeCancel[optionsHandle + 4 * i + 3] = (byte)destAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Blends one packed colour into four-byte R,G,B,A pixels; the colour keeps alpha in its
		/// top bits, while the destination stores alpha in its last byte.
		/// </summary>
		internal override void EditStore(byte[] activeCancel, int optionsHandle, int handlerToken, int dataCount, byte[] managerDisposed, int currentGenerator)
		{
			byte destAlpha;
			byte destRed;
			byte destGreen;
			byte destBlue;
			byte srcAlpha;
			// Unpacked once from bits 16-23, 8-15 and 0-7, since only the alpha is changed per
			// pixel.
			byte srcRed = (byte)(dataCount >> 16 & 255);
			byte srcGreen = (byte)(dataCount >> 8 & 255);
			byte srcBlue = (byte)(dataCount & 0x000000ff);
			for (int i = 0; i < handlerToken; i++)
			{
				if (managerDisposed[currentGenerator + i] != (byte)0)
				{
					// Reloaded each pixel because a partial mask on the previous pixel overwrote
					// srcAlpha.
					srcAlpha = (byte)(dataCount >> 24 & 255);
					if (managerDisposed[currentGenerator + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * managerDisposed[currentGenerator + i] + 255 >> 8);
					}

					if (srcAlpha != (byte)0)
					{
						destRed = activeCancel[optionsHandle + 4 * i];
						destGreen = activeCancel[optionsHandle + 4 * i + 1];
						destBlue = activeCancel[optionsHandle + 4 * i + 2];
						destAlpha = activeCancel[optionsHandle + 4 * i + 3];
						byte invDestAlpha = (byte)(0x000000ff - destAlpha);
						byte invSrcAlpha = (byte)(0x000000ff - srcAlpha);
						int destRedTerm = destRed * srcAlpha;
						int destGreenTerm = destGreen * srcAlpha;
						int destBlueTerm = destBlue * srcAlpha;
						int srcRedTerm = srcRed * destAlpha;
						int srcGreenTerm = srcGreen * destAlpha;
						int srcBlueTerm = srcBlue * destAlpha;
						int alphaTerm = srcAlpha * destAlpha;
						destRed = (byte)(((srcRed == 0 || srcRedTerm + destRedTerm <= alphaTerm ? srcRed * invDestAlpha + destRed * invSrcAlpha : System.Math.Min(srcAlpha * (srcRedTerm + destRedTerm - alphaTerm) / srcRed + srcRed * invDestAlpha + destRed * invSrcAlpha + 255, 0xffff)) >> 8));
						destGreen = (byte)(((srcGreen == 0 || srcGreenTerm + destGreenTerm <= alphaTerm ? srcGreen * invDestAlpha + destGreen * invSrcAlpha : System.Math.Min(srcAlpha * (srcGreenTerm + destGreenTerm - alphaTerm) / srcGreen + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255, 0xffff)) >> 8));
						destBlue = (byte)(((srcBlue == 0 || srcBlueTerm + destBlueTerm <= alphaTerm ? srcBlue * invDestAlpha + destBlue * invSrcAlpha : System.Math.Min(srcAlpha * (srcBlueTerm + destBlueTerm - alphaTerm) / srcBlue + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255, 0xffff)) >> 8));
						destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 255 >> 8));
						activeCancel[optionsHandle + 4 * i] = (byte)destRed;
						activeCancel[optionsHandle + 4 * i + 1] = (byte)destGreen;
						activeCancel[optionsHandle + 4 * i + 2] = (byte)destBlue;
						activeCancel[optionsHandle + 4 * i + 3] = (byte)destAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Blends four-byte R,G,B,A source pixels into a destination of three bytes per pixel
		/// (R,G,B) that has no alpha channel, so destAlpha is fixed at 255 for the whole run.
		/// </summary>
		internal override void DeleteBookmark(byte[] activeCancel, int optionsHandle, int handlerToken, byte[] dataCount, int managerDisposed, byte[] currentGenerator, int rootKeywords)
		{
			// With destAlpha 255, invDestAlpha is 0, so the term weighted by the uncovered
			// destination drops out of every channel.
			byte destAlpha = (byte)(255);
			for (int i = 0; i < handlerToken; i++)
			{
				if (currentGenerator[rootKeywords + i] != (byte)0)
				{
					byte destRed;
					byte destGreen;
					byte destBlue;
					byte srcAlpha;
					byte srcRed;
					byte srcGreen;
					byte srcBlue;
					srcRed = dataCount[managerDisposed + 4 * i];
					srcGreen = dataCount[managerDisposed + 4 * i + 1];
					srcBlue = dataCount[managerDisposed + 4 * i + 2];
					srcAlpha = dataCount[managerDisposed + 4 * i + 3];
					if (currentGenerator[rootKeywords + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * currentGenerator[rootKeywords + i] + 255 >> 8);
					}

					if (srcAlpha != (byte)0)
					{
						// The destination steps by 3 per pixel, while the source steps by 4.
						destRed = activeCancel[optionsHandle + 3 * i];
						destGreen = activeCancel[optionsHandle + 3 * i + 1];
						destBlue = activeCancel[optionsHandle + 3 * i + 2];
						byte invDestAlpha = (byte)(0x000000ff - destAlpha);
						byte invSrcAlpha = (byte)(0x000000ff - srcAlpha);
						int destRedTerm = destRed * srcAlpha;
						int destGreenTerm = destGreen * srcAlpha;
						int destBlueTerm = destBlue * srcAlpha;
						int srcRedTerm = srcRed * destAlpha;
						int srcGreenTerm = srcGreen * destAlpha;
						int srcBlueTerm = srcBlue * destAlpha;
						// No zero guard or cap is needed here. With destAlpha 255, a zero source
						// channel gives destC*srcAlpha <= srcAlpha*255, so the division branch is
						// never taken. The branch value also stays at most 255*255 + 255 = 65280,
						// which after >> 8 is 255.
						int alphaTerm = srcAlpha * destAlpha;
						destRed = (byte)(((srcRedTerm + destRedTerm <= alphaTerm ? srcRed * invDestAlpha + destRed * invSrcAlpha : srcAlpha * (srcRedTerm + destRedTerm - alphaTerm) / srcRed + srcRed * invDestAlpha + destRed * invSrcAlpha + 255) >> 8));
						destGreen = (byte)(((srcGreenTerm + destGreenTerm <= alphaTerm ? srcGreen * invDestAlpha + destGreen * invSrcAlpha : srcAlpha * (srcGreenTerm + destGreenTerm - alphaTerm) / srcGreen + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255) >> 8));
						destBlue = (byte)(((srcBlueTerm + destBlueTerm <= alphaTerm ? srcBlue * invDestAlpha + destBlue * invSrcAlpha : srcAlpha * (srcBlueTerm + destBlueTerm - alphaTerm) / srcBlue + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255) >> 8));
						// Only the three colour bytes are written, and the destination stays
						// opaque.
						activeCancel[optionsHandle + 3 * i] = (byte)destRed;
						activeCancel[optionsHandle + 3 * i + 1] = (byte)destGreen;
						activeCancel[optionsHandle + 3 * i + 2] = (byte)destBlue;
					}
				}
			}
		}

		/// <summary>
		/// Single packed ARGB colour into opaque three-byte R,G,B pixels. Unlike the other
		/// single-colour overloads, a mask below 255 scales all four source channels, not just
		/// alpha: mask 128 turns red 200 into (25600 + 255) &gt;&gt; 8 = 100.
		/// </summary>
		internal override void DeleteBookmark(byte[] activeCancel, int optionsHandle, int handlerToken, int dataCount, byte[] managerDisposed, int currentGenerator)
		{
			byte destAlpha = (byte)(255);
			byte destRed;
			byte destGreen;
			byte destBlue;
			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;
			for (int i = 0; i < handlerToken; i++)
			{
				if (managerDisposed[currentGenerator + i] != (byte)0)
				{
					// All four channels are reloaded for each pixel because the mask step below
					// overwrites each of them.
					srcAlpha = (byte)(dataCount >> 24 & 255);
					srcRed = (byte)(dataCount >> 16 & 255);
					srcGreen = (byte)(dataCount >> 8 & 255);
					srcBlue = (byte)(dataCount & 0x000000ff);
					if (managerDisposed[currentGenerator + i] < 255)
					{
						srcRed = (byte)(srcRed * managerDisposed[currentGenerator + i] + 255 >> 8);
						srcGreen = (byte)(srcGreen * managerDisposed[currentGenerator + i] + 255 >> 8);
						srcBlue = (byte)(srcBlue * managerDisposed[currentGenerator + i] + 255 >> 8);
						srcAlpha = (byte)(srcAlpha * managerDisposed[currentGenerator + i] + 255 >> 8);
					}

					if (srcAlpha != (byte)0)
					{
						destRed = activeCancel[optionsHandle + 3 * i];
						destGreen = activeCancel[optionsHandle + 3 * i + 1];
						destBlue = activeCancel[optionsHandle + 3 * i + 2];
						byte invDestAlpha = (byte)(0x000000ff - destAlpha);
						byte invSrcAlpha = (byte)(0x000000ff - srcAlpha);
						int destRedTerm = destRed * srcAlpha;
						int destGreenTerm = destGreen * srcAlpha;
						int destBlueTerm = destBlue * srcAlpha;
						int srcRedTerm = srcRed * destAlpha;
						int srcGreenTerm = srcGreen * destAlpha;
						int srcBlueTerm = srcBlue * destAlpha;
						int alphaTerm = srcAlpha * destAlpha;
						// The uncapped formula still holds for the scaled channels, because
						// destAlpha stays 255.
						destRed = (byte)(((srcRedTerm + destRedTerm <= alphaTerm ? srcRed * invDestAlpha + destRed * invSrcAlpha : srcAlpha * (srcRedTerm + destRedTerm - alphaTerm) / srcRed + srcRed * invDestAlpha + destRed * invSrcAlpha + 255) >> 8));
						destGreen = (byte)(((srcGreenTerm + destGreenTerm <= alphaTerm ? srcGreen * invDestAlpha + destGreen * invSrcAlpha : srcAlpha * (srcGreenTerm + destGreenTerm - alphaTerm) / srcGreen + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255) >> 8));
						destBlue = (byte)(((srcBlueTerm + destBlueTerm <= alphaTerm ? srcBlue * invDestAlpha + destBlue * invSrcAlpha : srcAlpha * (srcBlueTerm + destBlueTerm - alphaTerm) / srcBlue + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255) >> 8));
						activeCancel[optionsHandle + 3 * i] = (byte)destRed;
						activeCancel[optionsHandle + 3 * i + 1] = (byte)destGreen;
						activeCancel[optionsHandle + 3 * i + 2] = (byte)destBlue;
					}
				}
			}
		}

		/// <summary>
		/// Blends two-byte gray-plus-alpha source pixels into a one-byte gray destination treated
		/// as opaque, running the same burn test and formula on the single channel.
		/// </summary>
		internal override void RebuildConfig(byte[] activeCancel, int optionsHandle, int handlerToken, byte[] dataCount, int managerDisposed, byte[] currentGenerator, int rootKeywords)
		{
			byte destAlpha = (byte)(255);
			for (int i = 0; i < handlerToken; i++)
			{
				if (currentGenerator[rootKeywords + i] != (byte)0)
				{
					byte destGray;
					byte srcAlpha;
					byte srcGray;
					// The source steps by 2 per pixel (gray, then alpha), while the destination
					// and the mask step by 1.
					srcGray = dataCount[managerDisposed + 2 * i];
					srcAlpha = dataCount[managerDisposed + 2 * i + 1];
					if (currentGenerator[rootKeywords + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * currentGenerator[rootKeywords + i] + 255 >> 8);
					}

					if (srcAlpha != (byte)0)
					{
						destGray = activeCancel[optionsHandle + i];
						byte invDestAlpha = (byte)(0x000000ff - destAlpha);
						byte invSrcAlpha = (byte)(0x000000ff - srcAlpha);
						int destTerm = destGray * srcAlpha;
						int srcTerm = srcGray * destAlpha;
						int alphaTerm = srcAlpha * destAlpha;
						// As with the opaque RGB target, destAlpha 255 means a zero srcGray never
						// reaches the division and the value stays below 65536, so there is no
						// guard or cap.
						destGray = (byte)(((srcTerm + destTerm <= alphaTerm ? srcGray * invDestAlpha + destGray * invSrcAlpha : srcAlpha * (srcTerm + destTerm - alphaTerm) / srcGray + srcGray * invDestAlpha + destGray * invSrcAlpha + 255) >> 8));
						activeCancel[optionsHandle + i] = (byte)destGray;
					}
				}
			}
		}

		/// <summary>
		/// Single colour into opaque one-byte gray: gray comes from the low byte of dataCount and
		/// alpha from bits 8-15, and any higher bits are ignored.
		/// </summary>
		internal override void RebuildConfig(byte[] activeCancel, int optionsHandle, int handlerToken, int dataCount, byte[] managerDisposed, int currentGenerator)
		{
			byte destAlpha = (byte)(255);
			byte destGray;
			byte srcAlpha;
			byte srcGray = (byte)(dataCount & 0x000000ff);
			for (int i = 0; i < handlerToken; i++)
			{
				if (managerDisposed[currentGenerator + i] != (byte)0)
				{
					// Reloaded for each pixel, since the mask scaling below replaces it.
					srcAlpha = (byte)(dataCount >> 8 & 255);
					if (managerDisposed[currentGenerator + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * managerDisposed[currentGenerator + i] + 255 >> 8);
					}

					if (srcAlpha != (byte)0)
					{
						destGray = activeCancel[optionsHandle + i];
						byte invDestAlpha = (byte)(0x000000ff - destAlpha);
						byte invSrcAlpha = (byte)(0x000000ff - srcAlpha);
						int destTerm = destGray * srcAlpha;
						int srcTerm = srcGray * destAlpha;
						int alphaTerm = srcAlpha * destAlpha;
						destGray = (byte)(((srcTerm + destTerm <= alphaTerm ? srcGray * invDestAlpha + destGray * invSrcAlpha : srcAlpha * (srcTerm + destTerm - alphaTerm) / srcGray + srcGray * invDestAlpha + destGray * invSrcAlpha + 255) >> 8));
						activeCancel[optionsHandle + i] = (byte)destGray;
					}
				}
			}
		}

		/// <summary>
		/// Blends two-byte gray-plus-alpha source pixels into two-byte gray-plus-alpha destination
		/// pixels, updating the destination alpha as well as the gray.
		/// </summary>
		internal override void DeployPartition(byte[] activeCancel, int optionsHandle, int handlerToken, byte[] dataCount, int managerDisposed, byte[] currentGenerator, int rootKeywords)
		{
			for (int i = 0; i < handlerToken; i++)
			{
				if (currentGenerator[rootKeywords + i] != (byte)0)
				{
					byte destGray;
					byte destAlpha;
					byte srcGray;
					byte srcAlpha;
					srcGray = dataCount[managerDisposed + 2 * i];
					srcAlpha = dataCount[managerDisposed + 2 * i + 1];
					if (currentGenerator[rootKeywords + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * currentGenerator[rootKeywords + i] + 255 >> 8);
					}

					if (srcAlpha != (byte)0)
					{
						destGray = activeCancel[optionsHandle + 2 * i];
						destAlpha = activeCancel[optionsHandle + 2 * i + 1];
						byte invDestAlpha = (byte)(0x000000ff - destAlpha);
						byte invSrcAlpha = (byte)(0x000000ff - srcAlpha);
						int destTerm = destGray * srcAlpha;
						int srcTerm = srcGray * destAlpha;
						int alphaTerm = srcAlpha * destAlpha;
						// Destination alpha can be below 255 here, so the zero-gray guard and the
						// 0xffff cap are needed again.
						destGray = (byte)(((srcGray == 0 || srcTerm + destTerm <= alphaTerm ? srcGray * invDestAlpha + destGray * invSrcAlpha : System.Math.Min(srcAlpha * (srcTerm + destTerm - alphaTerm) / srcGray + srcGray * invDestAlpha + destGray * invSrcAlpha + 255, 0xffff)) >> 8));
						// Same alpha union as the colour overloads: two alphas of 255 stay 255,
						// since (65025 + 255) >> 8 = 255.
						destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 255 >> 8));
						activeCancel[optionsHandle + 2 * i] = (byte)destGray;
						activeCancel[optionsHandle + 2 * i + 1] = (byte)destAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Single colour, with gray in the low byte and alpha in bits 8-15, into two-byte
		/// gray-plus-alpha pixels.
		/// </summary>
		internal override void DeployPartition(byte[] activeCancel, int optionsHandle, int handlerToken, int dataCount, byte[] managerDisposed, int currentGenerator)
		{
			byte destGray;
			byte destAlpha;
			byte srcAlpha;
			byte srcGray = (byte)(dataCount & 0x000000ff);
			for (int i = 0; i < handlerToken; i++)
			{
				if (managerDisposed[currentGenerator + i] != (byte)0)
				{
					srcAlpha = (byte)(dataCount >> 8 & 255);
					if (managerDisposed[currentGenerator + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * managerDisposed[currentGenerator + i] + 255 >> 8);
					}

					if (srcAlpha != (byte)0)
					{
						// Destination offsets step by 2 per pixel, while the mask steps by 1.
						destGray = activeCancel[optionsHandle + 2 * i];
						destAlpha = activeCancel[optionsHandle + 2 * i + 1];
						byte invDestAlpha = (byte)(0x000000ff - destAlpha);
						byte invSrcAlpha = (byte)(0x000000ff - srcAlpha);
						int destTerm = destGray * srcAlpha;
						int srcTerm = srcGray * destAlpha;
						int alphaTerm = srcAlpha * destAlpha;
						destGray = (byte)(((srcGray == 0 || srcTerm + destTerm <= alphaTerm ? srcGray * invDestAlpha + destGray * invSrcAlpha : System.Math.Min(srcAlpha * (srcTerm + destTerm - alphaTerm) / srcGray + srcGray * invDestAlpha + destGray * invSrcAlpha + 255, 0xffff)) >> 8));
						destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 255 >> 8));
						// Both bytes are written back; pixels skipped by the mask or by a zero
						// alpha keep their old gray and alpha.
						activeCancel[optionsHandle + 2 * i] = (byte)destGray;
						activeCancel[optionsHandle + 2 * i + 1] = (byte)destAlpha;
					}
				}
			}
		}
	}
}
