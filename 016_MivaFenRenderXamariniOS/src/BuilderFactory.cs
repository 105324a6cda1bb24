/*
 * Blends a source colour layer into a pixel span held in timerList, overwriting it in place, for
 * categoryAvailable pixels from a start offset. Each overload follows the same path. It skips
 * pixels whose coverage byte is 0, scales the source alpha by partial coverage, and skips the
 * pixel if that alpha is 0. It then mixes each channel with a two-case formula and, where the
 * layout stores alpha, combines both alphas. The overloads differ in layout (packed 32-bit ints,
 * or four, three or one byte per pixel) and in whether the source is a per-pixel array or one
 * packed colour.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Overrides the NetworkLayout span hooks with one channel formula. Values go into it as
	/// stored, with no premultiply step before it and no divide by the result alpha after it. The
	/// nameSet colour is held in the dst* locals and the timerList pixel in a, b, c and d.
	/// </summary>
	class BuilderFactory : NetworkLayout
	{
		public BuilderFactory()
		{
		}

		/// <summary>
		/// Pixels are 0xAARRGGBB ints. timerList[reasonLength + i] is blended with
		/// nameSet[previousUri + i] under coverage messageCollection[categoryCount + i], for i from
		/// 0 to categoryAvailable − 1. Each array needs that many entries past its offset, or an
		/// IndexOutOfRangeException stops the span with earlier pixels already written.
		/// </summary>
		internal override void SaveCommand(int[] timerList, int reasonLength, int categoryAvailable, int[] nameSet, int previousUri, byte[] messageCollection, int categoryCount)
		{
			int i;

			byte a, b, c, d;
			byte dstA, dstR, dstG, dstB;

			for (i = 0; i < categoryAvailable; ++i)
			{
				// Coverage 0 leaves the timerList pixel, alpha included, exactly as it was.
				if (messageCollection[categoryCount + i] != 0)
				{
					dstA = (byte)((nameSet[previousUri + i] >> 24) & 0xFF);
					dstR = (byte)((nameSet[previousUri + i] >> 16) & 0xFF);
					dstG = (byte)((nameSet[previousUri + i] >> 8) & 0xFF);
					dstB = (byte)((nameSet[previousUri + i]) & 0xFF);

					// Partial coverage scales the source alpha with a +0xFF rounding term, so
					// alpha 255 at coverage 128 gives (255·128 + 255) >> 8 = 128. Full coverage
					// 0xFF skips the multiply and keeps the stored alpha.
					if (messageCollection[categoryCount + i] < 0xFF)
					{
						dstA = (byte)((dstA * messageCollection[categoryCount + i] + 0xFF) >> 8);
					}

					// A zero alpha after scaling leaves the pixel unchanged, and this check keeps
					// dstA nonzero for the divisions by dstA in the channel formulas below.
					if (dstA != 0)
					{
						a = (byte)((timerList[reasonLength + i] >> 24) & 0xFF);
						b = (byte)((timerList[reasonLength + i] >> 16) & 0xFF);
						c = (byte)((timerList[reasonLength + i] >> 8) & 0xFF);
						d = (byte)((timerList[reasonLength + i]) & 0xFF);

						// negatedAlpha is the part of the nameSet colour that the timerList alpha
						// leaves uncovered. negatedInvertAlpha is the part of the timerList colour
						// that the source alpha leaves uncovered. Both are on a 0..255 scale.
						byte negatedAlpha = (byte)(0xFF - a);
						byte negatedInvertAlpha = (byte)(0xFF - dstA);

						// These hold b, c and d times the source alpha, and the source channels
						// times the timerList alpha, each up to 255·255 = 65025. The branch test
						// below compares their sum with premultipliedAlpha.
						int premultipliedGreen = b * dstA;
						int premultipliedBlue = c * dstA;
						int premultipliedRed = d * dstA;

						int srcPremultipliedRed = dstR * a;
						int srcPremultipliedGreen = dstG * a;
						int srcPremultipliedBlue = dstB * a;
						int premultipliedAlpha = dstA * a;

						// If dstR·a + b·dstA reaches dstA·a, the channel is dstA·a plus the two
						// uncovered parts. Otherwise it is b·dstA / (255 − dstR·256 / dstA) plus
						// the same parts. The second case needs a nonzero a (with a = 0 the test
						// reads b·dstA ≥ 0 and passes) and then dstR < dstA, which keeps the
						// divisor at least 1: dstR 254 with dstA 255 gives 255 − 254 = 1. The
						// +0xFF before >> 8 rounds the sum back to a byte.
						b = (byte)((srcPremultipliedRed + premultipliedGreen >= premultipliedAlpha) ? (premultipliedAlpha + dstR * negatedAlpha + b * negatedInvertAlpha + 0xFF) >> 8 : ((premultipliedGreen / (0xFF - ((dstR << 8) / dstA))) + ((dstR * negatedAlpha + b * negatedInvertAlpha + 0xFF) >> 8)));
						c = (byte)((srcPremultipliedGreen + premultipliedBlue >= premultipliedAlpha) ? (premultipliedAlpha + dstG * negatedAlpha + c * negatedInvertAlpha + 0xFF) >> 8 : ((premultipliedBlue / (0xFF - ((dstG << 8) / dstA))) + ((dstG * negatedAlpha + c * negatedInvertAlpha + 0xFF) >> 8)));
						d = (byte)((srcPremultipliedBlue + premultipliedRed >= premultipliedAlpha) ? (premultipliedAlpha + dstB * negatedAlpha + d * negatedInvertAlpha + 0xFF) >> 8 : ((premultipliedRed / (0xFF - ((dstB << 8) / dstA))) + ((dstB * negatedAlpha + d * negatedInvertAlpha + 0xFF) >> 8)));
						// Computed after the channels because their formulas read the old a. The
						// result is dstA + a − dstA·a / 255, rounded, so 128 and 128 give 128 +
						// 128 − 64 = 192, where 64 is (16384 + 255) >> 8.
						a = (byte)(dstA + a - ((dstA * a + 0xFF) >> 8));

						// Repacked in the order it was unpacked. An alpha of 128 or more lands in
						// the sign bit, so the int turns negative while keeping the same bit
						// pattern.
						timerList[reasonLength + i] = (a << 24) + (b << 16) + (c << 8) + d;
					}
				}
			}
		}

		/// <summary>
		/// Same blend with one packed 0xAARRGGBB colour, nameSet, for the whole span. Coverage
		/// comes from previousUri[messageCollection + i], and timerList holds 0xAARRGGBB ints.
		/// </summary>
		internal override void SaveCommand(int[] timerList, int reasonLength, int categoryAvailable, int nameSet, byte[] previousUri, int messageCollection)
		{
			int i;

			byte a, b, c, d;
			byte dstA, dstR, dstG, dstB;

			for (i = 0; i < categoryAvailable; ++i)
			{
				if (previousUri[messageCollection + i] != 0)
				{
					// The colour is unpacked again for every covered pixel because the coverage
					// step below overwrites dstA.
					dstA = (byte)((nameSet >> 24) & 0xFF);
					dstR = (byte)((nameSet >> 16) & 0xFF);
					dstG = (byte)((nameSet >> 8) & 0xFF);
					dstB = (byte)((nameSet) & 0xFF);

					if (previousUri[messageCollection + i] < 0xFF)
					{
						dstA = (byte)((dstA * previousUri[messageCollection + i] + 0xFF) >> 8);
					}

					if (dstA != 0)
					{
						a = (byte)((timerList[reasonLength + i] >> 24) & 0xFF);
						b = (byte)((timerList[reasonLength + i] >> 16) & 0xFF);
						c = (byte)((timerList[reasonLength + i] >> 8) & 0xFF);
						d = (byte)((timerList[reasonLength + i]) & 0xFF);

						byte negatedAlpha = (byte)(0xFF - a);
						byte negatedInvertAlpha = (byte)(0xFF - dstA);

						int premultipliedGreen = b * dstA;
						int premultipliedBlue = c * dstA;
						int premultipliedRed = d * dstA;

						int srcPremultipliedRed = dstR * a;
						int srcPremultipliedGreen = dstG * a;
						int srcPremultipliedBlue = dstB * a;
						int premultipliedAlpha = dstA * a;

						// The source channels are constant across the span here, so only b, c, d,
						// a and the coverage-scaled dstA differ from one pixel to the next.
						b = (byte)((srcPremultipliedRed + premultipliedGreen >= premultipliedAlpha) ? (premultipliedAlpha + dstR * negatedAlpha + b * negatedInvertAlpha + 0xFF) >> 8 : ((premultipliedGreen / (0xFF - ((dstR << 8) / dstA))) + ((dstR * negatedAlpha + b * negatedInvertAlpha + 0xFF) >> 8)));
						c = (byte)((srcPremultipliedGreen + premultipliedBlue >= premultipliedAlpha) ? (premultipliedAlpha + dstG * negatedAlpha + c * negatedInvertAlpha + 0xFF) >> 8 : ((premultipliedBlue / (0xFF - ((dstG << 8) / dstA))) + ((dstG * negatedAlpha + c * negatedInvertAlpha + 0xFF) >> 8)));
						d = (byte)((srcPremultipliedBlue + premultipliedRed >= premultipliedAlpha) ? (premultipliedAlpha + dstB * negatedAlpha + d * negatedInvertAlpha + 0xFF) >> 8 : ((premultipliedRed / (0xFF - ((dstB << 8) / dstA))) + ((dstB * negatedAlpha + d * negatedInvertAlpha + 0xFF) >> 8)));
						a = (byte)(dstA + a - ((dstA * a + 0xFF) >> 8));

						timerList[reasonLength + i] = (a << 24) + (b << 16) + (c << 8) + d;
					}
				}
			}
		}

		/// <summary>
		/// Four bytes per pixel in both timerList and nameSet, three channels then alpha at offsets
		/// +0 to +3, so pixel i starts 4·i bytes past reasonLength or previousUri. Coverage stays
		/// one byte per pixel at categoryCount + i.
		/// </summary>
		internal override void SaveCommand(byte[] timerList, int reasonLength, int categoryAvailable, byte[] nameSet, int previousUri, byte[] messageCollection, int categoryCount)
		{
			int i;

			byte a, b, c, d;
			byte dstA, dstR, dstG, dstB;

			for (i = 0; i < categoryAvailable; ++i)
			{
				if (messageCollection[categoryCount + i] != 0)
				{
					dstR = nameSet[previousUri + 4 * i];
					dstG = nameSet[previousUri + 4 * i + 1];
					dstB = nameSet[previousUri + 4 * i + 2];
					dstA = nameSet[previousUri + 4 * i + 3];

					if (messageCollection[categoryCount + i] < 0xFF)
					{
						dstA = (byte)((dstA * messageCollection[categoryCount + i] + 0xFF) >> 8);
					}

					if (dstA != 0)
					{
						// The timerList bytes are read in the same order as the source bytes, so
						// b, c and d line up with dstR, dstG and dstB, and a with dstA.
						b = timerList[reasonLength + 4 * i];
						c = timerList[reasonLength + 4 * i + 1];
						d = timerList[reasonLength + 4 * i + 2];
						a = timerList[reasonLength + 4 * i + 3];

						byte negatedAlpha = (byte)(0xFF - a);
						byte negatedInvertAlpha = (byte)(0xFF - dstA);

						int premultipliedGreen = b * dstA;
						int premultipliedBlue = c * dstA;
						int premultipliedRed = d * dstA;

						int srcPremultipliedRed = dstR * a;
						int srcPremultipliedGreen = dstG * a;
						int srcPremultipliedBlue = dstB * a;
						int premultipliedAlpha = dstA * a;

						b = (byte)((srcPremultipliedRed + premultipliedGreen >= premultipliedAlpha) ? (premultipliedAlpha + dstR * negatedAlpha + b * negatedInvertAlpha + 0xFF) >> 8 : ((premultipliedGreen / (0xFF - ((dstR << 8) / dstA))) + ((dstR * negatedAlpha + b * negatedInvertAlpha + 0xFF) >> 8)));
						c = (byte)((srcPremultipliedGreen + premultipliedBlue >= premultipliedAlpha) ? (premultipliedAlpha + dstG * negatedAlpha + c * negatedInvertAlpha + 0xFF) >> 8 : ((premultipliedBlue / (0xFF - ((dstG << 8) / dstA))) + ((dstG * negatedAlpha + c * negatedInvertAlpha + 0xFF) >> 8)));
						d = (byte)((srcPremultipliedBlue + premultipliedRed >= premultipliedAlpha) ? (premultipliedAlpha + dstB * negatedAlpha + d * negatedInvertAlpha + 0xFF) >> 8 : ((premultipliedRed / (0xFF - ((dstB << 8) / dstA))) + ((dstB * negatedAlpha + d * negatedInvertAlpha + 0xFF) >> 8)));
						a = (byte)(dstA + a - ((dstA * a + 0xFF) >> 8));

						// The pixel is overwritten in place in the order it was read, with alpha
						// last.
						timerList[reasonLength + 4 * i] = b;
						timerList[reasonLength + 4 * i + 1] = c;
						timerList[reasonLength + 4 * i + 2] = d;
						timerList[reasonLength + 4 * i + 3] = a;
					}
				}
			}
		}

		/// <summary>
		/// The packed nameSet colour is split by shifts, with alpha in the top byte. The timerList
		/// pixels are four separate bytes ending in alpha. Both meet in the same locals before the
		/// shared formula.
		/// </summary>
		internal override void SaveCommand(byte[] timerList, int reasonLength, int categoryAvailable, int nameSet, byte[] previousUri, int messageCollection)
		{

			int i;

			byte a, b, c, d;
			byte dstA, dstR, dstG, dstB;

			for (i = 0; i < categoryAvailable; ++i)
			{
				if (previousUri[messageCollection + i] != 0)
				{
					dstA = (byte)((nameSet >> 24) & 0xFF);
					dstR = (byte)((nameSet >> 16) & 0xFF);
					dstG = (byte)((nameSet >> 8) & 0xFF);
					dstB = (byte)((nameSet) & 0xFF);

					if (previousUri[messageCollection + i] < 0xFF)
					{
						dstA = (byte)((dstA * previousUri[messageCollection + i] + 0xFF) >> 8);
					}

					if (dstA != 0)
					{
						b = timerList[reasonLength + 4 * i];
						c = timerList[reasonLength + 4 * i + 1];
						d = timerList[reasonLength + 4 * i + 2];
						a = timerList[reasonLength + 4 * i + 3];

						byte negatedAlpha = (byte)(0xFF - a);
						byte negatedInvertAlpha = (byte)(0xFF - dstA);

						int premultipliedGreen = b * dstA;
						int premultipliedBlue = c * dstA;
						int premultipliedRed = d * dstA;

						int srcPremultipliedRed = dstR * a;
						int srcPremultipliedGreen = dstG * a;
						int srcPremultipliedBlue = dstB * a;
						int premultipliedAlpha = dstA * a;

						b = (byte)((srcPremultipliedRed + premultipliedGreen >= premultipliedAlpha) ? (premultipliedAlpha + dstR * negatedAlpha + b * negatedInvertAlpha + 0xFF) >> 8 : ((premultipliedGreen / (0xFF - ((dstR << 8) / dstA))) + ((dstR * negatedAlpha + b * negatedInvertAlpha + 0xFF) >> 8)));
						c = (byte)((srcPremultipliedGreen + premultipliedBlue >= premultipliedAlpha) ? (premultipliedAlpha + dstG * negatedAlpha + c * negatedInvertAlpha + 0xFF) >> 8 : ((premultipliedBlue / (0xFF - ((dstG << 8) / dstA))) + ((dstG * negatedAlpha + c * negatedInvertAlpha + 0xFF) >> 8)));
						d = (byte)((srcPremultipliedBlue + premultipliedRed >= premultipliedAlpha) ? (premultipliedAlpha + dstB * negatedAlpha + d * negatedInvertAlpha + 0xFF) >> 8 : ((premultipliedRed / (0xFF - ((dstB << 8) / dstA))) + ((dstB * negatedAlpha + d * negatedInvertAlpha + 0xFF) >> 8)));
						a = (byte)(dstA + a - ((dstA * a + 0xFF) >> 8));

						timerList[reasonLength + 4 * i] = b;
						timerList[reasonLength + 4 * i + 1] = c;
						timerList[reasonLength + 4 * i + 2] = d;
						timerList[reasonLength + 4 * i + 3] = a;
					}
				}
			}
		}

		/// <summary>
		/// timerList pixels are three bytes with no stored alpha, so a is fixed at 0xFF.
		/// negatedAlpha therefore becomes 0, the nameSet colour adds no uncovered part, and no
		/// result alpha is computed or written. Source pixels are still four bytes ending in alpha
		/// at previousUri + 4·i.
		/// </summary>
		internal override void EditAction(byte[] timerList, int reasonLength, int categoryAvailable, byte[] nameSet, int previousUri, byte[] messageCollection, int categoryCount)
		{
			byte a = 0xFF;

			int i;

			byte b, c, d;
			byte dstA, dstR, dstG, dstB;

			for (i = 0; i < categoryAvailable; ++i)
			{
				if (messageCollection[categoryCount + i] != 0)
				{
					dstR = nameSet[previousUri + 4 * i];
					dstG = nameSet[previousUri + 4 * i + 1];
					dstB = nameSet[previousUri + 4 * i + 2];
					dstA = nameSet[previousUri + 4 * i + 3];

					if (messageCollection[categoryCount + i] < 0xFF)
					{
						dstA = (byte)((dstA * messageCollection[categoryCount + i] + 0xFF) >> 8);
					}

					if (dstA != 0)
					{
						b = timerList[reasonLength + 3 * i];
						c = timerList[reasonLength + 3 * i + 1];
						d = timerList[reasonLength + 3 * i + 2];

						// With a = 255 the test reduces to dstR·255 + b·dstA ≥ dstA·255. An opaque
						// source channel of 0 leaves b as it was: b = 100 fails the test and gives
						// 25500 / (255 − 0) + (0 + 0 + 255) >> 8 = 100 + 0 = 100.
						byte negatedAlpha = (byte)(0xFF - a);
						byte negatedInvertAlpha = (byte)(0xFF - dstA);

						int premultipliedGreen = b * dstA;
						int premultipliedBlue = c * dstA;
						int premultipliedRed = d * dstA;

						int srcPremultipliedRed = dstR * a;
						int srcPremultipliedGreen = dstG * a;
						int srcPremultipliedBlue = dstB * a;
						int premultipliedAlpha = dstA * a;

						b = (byte)((srcPremultipliedRed + premultipliedGreen >= premultipliedAlpha) ? (premultipliedAlpha + dstR * negatedAlpha + b * negatedInvertAlpha + 0xFF) >> 8 : ((premultipliedGreen / (0xFF - ((dstR << 8) / dstA))) + ((dstR * negatedAlpha + b * negatedInvertAlpha + 0xFF) >> 8)));
						c = (byte)((srcPremultipliedGreen + premultipliedBlue >= premultipliedAlpha) ? (premultipliedAlpha + dstG * negatedAlpha + c * negatedInvertAlpha + 0xFF) >> 8 : ((premultipliedBlue / (0xFF - ((dstG << 8) / dstA))) + ((dstG * negatedAlpha + c * negatedInvertAlpha + 0xFF) >> 8)));
						d = (byte)((srcPremultipliedBlue + premultipliedRed >= premultipliedAlpha) ? (premultipliedAlpha + dstB * negatedAlpha + d * negatedInvertAlpha + 0xFF) >> 8 : ((premultipliedRed / (0xFF - ((dstB << 8) / dstA))) + ((dstB * negatedAlpha + d * negatedInvertAlpha + 0xFF) >> 8)));

						timerList[reasonLength + 3 * i] = b;
						timerList[reasonLength + 3 * i + 1] = c;
						timerList[reasonLength + 3 * i + 2] = d;
					}
				}
			}
		}

		/// <summary>
		/// One packed 0xAARRGGBB colour over three-byte pixels, with coverage from
		/// previousUri[messageCollection + i] and the same fixed opaque a.
		/// </summary>
		internal override void EditAction(byte[] timerList, int reasonLength, int categoryAvailable, int nameSet, byte[] previousUri, int messageCollection)
		{
			byte a = 0xFF;

			int i;

			byte b, c, d;
			byte dstA, dstR, dstG, dstB;

			for (i = 0; i < categoryAvailable; ++i)
			{
				if (previousUri[messageCollection + i] != 0)
				{
					dstA = (byte)((nameSet >> 24) & 0xFF);
					dstR = (byte)((nameSet >> 16) & 0xFF);
					dstG = (byte)((nameSet >> 8) & 0xFF);
					dstB = (byte)((nameSet) & 0xFF);

					if (previousUri[messageCollection + i] < 0xFF)
					{
						dstA = (byte)((dstA * previousUri[messageCollection + i] + 0xFF) >> 8);
					}

					if (dstA != 0)
					{
						b = timerList[reasonLength + 3 * i];
						c = timerList[reasonLength + 3 * i + 1];
						d = timerList[reasonLength + 3 * i + 2];

						byte negatedAlpha = (byte)(0xFF - a);
						byte negatedInvertAlpha = (byte)(0xFF - dstA);

						int premultipliedGreen = b * dstA;
						int premultipliedBlue = c * dstA;
						int premultipliedRed = d * dstA;

						int srcPremultipliedRed = dstR * a;
						int srcPremultipliedGreen = dstG * a;
						int srcPremultipliedBlue = dstB * a;
						int premultipliedAlpha = dstA * a;

						// An opaque colour channel of 255 always takes the first case and yields
						// (65025 + 0 + 0 + 255) >> 8 = 255, whatever b was.
						b = (byte)((srcPremultipliedRed + premultipliedGreen >= premultipliedAlpha) ? (premultipliedAlpha + dstR * negatedAlpha + b * negatedInvertAlpha + 0xFF) >> 8 : ((premultipliedGreen / (0xFF - ((dstR << 8) / dstA))) + ((dstR * negatedAlpha + b * negatedInvertAlpha + 0xFF) >> 8)));
						c = (byte)((srcPremultipliedGreen + premultipliedBlue >= premultipliedAlpha) ? (premultipliedAlpha + dstG * negatedAlpha + c * negatedInvertAlpha + 0xFF) >> 8 : ((premultipliedBlue / (0xFF - ((dstG << 8) / dstA))) + ((dstG * negatedAlpha + c * negatedInvertAlpha + 0xFF) >> 8)));
						d = (byte)((srcPremultipliedBlue + premultipliedRed >= premultipliedAlpha) ? (premultipliedAlpha + dstB * negatedAlpha + d * negatedInvertAlpha + 0xFF) >> 8 : ((premultipliedRed / (0xFF - ((dstB << 8) / dstA))) + ((dstB * negatedAlpha + d * negatedInvertAlpha + 0xFF) >> 8)));

						timerList[reasonLength + 3 * i] = b;
						timerList[reasonLength + 3 * i + 1] = c;
						timerList[reasonLength + 3 * i + 2] = d;
					}
				}
			}
		}

		/// <summary>
		/// timerList holds one byte per pixel, with a fixed at 0xFF. The source is a two-byte pair,
		/// value then alpha, at previousUri + 2·i, and only the first channel's rule runs on the
		/// single value.
		/// </summary>
		internal override void AttachNetwork(byte[] timerList, int reasonLength, int categoryAvailable, byte[] nameSet, int previousUri, byte[] messageCollection, int categoryCount)
		{
			byte a = 0xFF;

			int i;

			byte b;
			byte dstA, dstR;

			for (i = 0; i < categoryAvailable; ++i)
			{
				if (messageCollection[categoryCount + i] != 0)
				{
					dstR = nameSet[previousUri + 2 * i];
					dstA = nameSet[previousUri + 2 * i + 1];

					if (messageCollection[categoryCount + i] < 0xFF)
					{
						dstA = (byte)((dstA * messageCollection[categoryCount + i] + 0xFF) >> 8);
					}

					if (dstA != 0)
					{
						b = timerList[reasonLength + i];

						byte negatedAlpha = (byte)(0xFF - a);
						byte negatedInvertAlpha = (byte)(0xFF - dstA);

						int premultipliedGreen = b * dstA;

						int srcPremultipliedRed = dstR * a;
						int premultipliedAlpha = dstA * a;

						b = (byte)((srcPremultipliedRed + premultipliedGreen >= premultipliedAlpha) ? (premultipliedAlpha + dstR * negatedAlpha + b * negatedInvertAlpha + 0xFF) >> 8 : ((premultipliedGreen / (0xFF - ((dstR << 8) / dstA))) + ((dstR * negatedAlpha + b * negatedInvertAlpha + 0xFF) >> 8)));

						timerList[reasonLength + i] = b;
					}
				}
			}
		}

		/// <summary>
		/// nameSet carries the value in its low byte and alpha in bits 8 to 15. This packing
		/// differs from the 0xAARRGGBB colours of the other single-colour overloads.
		/// </summary>
		internal override void AttachNetwork(byte[] timerList, int reasonLength, int categoryAvailable, int nameSet, byte[] previousUri, int messageCollection)
		{
			byte a = 0xFF;

			int i;

			byte b;
			byte dstA, dstR;

			for (i = 0; i < categoryAvailable; ++i)
			{
				if (previousUri[messageCollection + i] != 0)
				{
					dstR = (byte)((nameSet) & 0xFF);
					dstA = (byte)((nameSet >> 8) & 0xFF);

					if (previousUri[messageCollection + i] < 0xFF)
					{
						dstA = (byte)((dstA * previousUri[messageCollection + i] + 0xFF) >> 8);
					}

					if (dstA != 0)
					{
						b = timerList[reasonLength + i];

						byte negatedAlpha = (byte)(0xFF - a);
						byte negatedInvertAlpha = (byte)(0xFF - dstA);

						int premultipliedGreen = b * dstA;

						int srcPremultipliedRed = dstR * a;
						int premultipliedAlpha = dstA * a;

						// For a value of 0 at alpha 128 over b = 100, the test 0 + 12800 ≥ 32640
						// fails. The result is 12800 / 255 + (0 + 100·127 + 255) >> 8 = 50 + 50 =
						// 100.
						b = (byte)((srcPremultipliedRed + premultipliedGreen >= premultipliedAlpha) ? (premultipliedAlpha + dstR * negatedAlpha + b * negatedInvertAlpha + 0xFF) >> 8 : ((premultipliedGreen / (0xFF - ((dstR << 8) / dstA))) + ((dstR * negatedAlpha + b * negatedInvertAlpha + 0xFF) >> 8)));

						timerList[reasonLength + i] = b;
					}
				}
			}
		}
	}
}
