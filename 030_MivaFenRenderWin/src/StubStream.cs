/*
 * Blends a run of pixelCount source pixels onto a destination buffer, with one coverage byte per
 * pixel from alphaBuffer scaling the source first. The overloads differ only in layout: packed int
 * pixels, four bytes per pixel with alpha at offset 3, three-byte destinations taken as opaque,
 * and one-byte destinations fed by two-byte value-and-alpha sources. A second form of each uses
 * one int colour for the whole run. Each follows the same steps: skip on zero coverage, unpack,
 * scale, skip on zero alpha, blend, write back. No state is kept between calls, and only the
 * destination entries of the pixelCount pixels from destIndex are written.
 */
namespace MivaFen.Render.Win
{
	/// <summary>
	/// Overrides the BitmapManager blend hooks with a premultiplied hard-light blend. A channel s
	/// under alpha a meets d under destination alpha da as 2*s*d + s*(255-da) + d*(255-a) when 2*s
	/// &lt; a, else a*da - 2*(da-d)*(a-s) + s*(255-da) + d*(255-a), then shifted right by 8. Only
	/// the second branch adds 0xFF before the shift.
	/// </summary>
	class StubStream : BitmapManager
	{
		public StubStream()
		{
		}

		#region Methods

		/// <summary>
		/// Source and destination are packed ints with alpha in the top byte, held in sb and db,
		/// and the three colour channels in the bytes below it. A mask of 0 leaves the destination
		/// pixel as it was, and a mask of 255 uses the source unscaled.
		/// </summary>
		internal override void AllocateTextFile(int[] destPixels, int destIndex, int pixelCount, int[] srcPixels, int srcIndex, byte[] alphaBuffer, int alphaIndex)
		{
			byte sb, sg, sr, sa, db, dg, dr, da, alpha, ialpha1, ialpha2;
			int alphaScanPos, alphaMul;

			for (int i = 0; i < pixelCount; ++i)
			{
				// Coverage runs from 0 to 255 and is read from alphaBuffer starting at alphaIndex,
				// independent of srcIndex and destIndex.
				alphaScanPos = alphaBuffer[alphaIndex + i];

				if (alphaScanPos == 0)
					continue;	

				sb = (byte)((srcPixels[srcIndex + i] >> 24) & 0xFF);
				sg = (byte)((srcPixels[srcIndex + i] >> 16) & 0xFF);
				sr = (byte)((srcPixels[srcIndex + i] >> 8) & 0xFF);
				sa = (byte)((srcPixels[srcIndex + i]) & 0xFF);

				// (x * m + 0xFF) >> 8 approximates x * m / 255; for example, alpha 200 under mask
				// 128 gives (25600 + 255) >> 8 = 100. sb itself is left unscaled because only
				// alpha is used afterwards.
				if (alphaScanPos < 0xFF)
				{
					alpha = (byte)((sb * alphaScanPos + 0xFF) >> 8);
					sg = (byte)((sg * alphaScanPos + 0xFF) >> 8);
					sr = (byte)((sr * alphaScanPos + 0xFF) >> 8);
					sa = (byte)((sa * alphaScanPos + 0xFF) >> 8);
				}
				else
				{
					alpha = sb;
				}

				// A fully transparent source changes nothing, so the pixel is skipped before the
				// destination is read.
				if (alpha == 0)
					continue;

				db = (byte)((destPixels[destIndex + i] >> 24) & 0xFF);
				dg = (byte)((destPixels[destIndex + i] >> 16) & 0xFF);
				dr = (byte)((destPixels[destIndex + i] >> 8) & 0xFF);
				da = (byte)((destPixels[destIndex + i]) & 0xFF);

				// ialpha1 is 255 minus the destination alpha and ialpha2 is 255 minus the source
				// alpha; they weight the part of each side that the other does not cover.
				ialpha1 = (byte)(0xFF -  db);
				ialpha2 = (byte)(0xFF - alpha);
				alphaMul = alpha * db;

				// Take alpha 200 over an opaque destination with dg 100. For sg 50, 2*50 < 200, so
				// the result is 2*50*100 + 0 + 100*55 = 15500 >> 8 = 60. For sg 150, the other
				// branch applies: 51000 - 2*155*50 + 5500 + 255 = 41255 >> 8 = 161.
				dg = (byte)((2 * sg < alpha ? 2 * sg * dg + sg * ialpha1 + dg * ialpha2 : alphaMul - 2 * (db - dg) * (alpha - sg) + sg * ialpha1 + dg * ialpha2 + 0xFF) >> 8);
				dr = (byte)((2 * sr < alpha ? 2 * sr * dr + sr * ialpha1 + dr * ialpha2 : alphaMul - 2 * (db - dr) * (alpha - sr) + sr * ialpha1 + dr * ialpha2 + 0xFF) >> 8);
				da = (byte)((2 * sa < alpha ? 2 * sa * da + sa * ialpha1 + da * ialpha2 : alphaMul - 2 * (db - da) * (alpha - sa) + sa * ialpha1 + da * ialpha2 + 0xFF) >> 8);

				// The result alpha is a + da - a*da/255; for example, alpha 200 over db 100 gives
				// 300 - ((20000 + 255) >> 8) = 300 - 79 = 221.
				db = (byte)((((alpha) + db) - ((alpha * db + 0xFF) >> 8)));

				// Repacks in the order it was read, with alpha back in the top byte.
				destPixels[destIndex + i] = (db << 24) + (dg << 16) + (dr << 8) + da;

			}

		}

		/// <summary>
		/// Same blend as the packed-int array overload, but every pixel uses the one sourceColor.
		/// It is unpacked again for each pixel because masking overwrites the unpacked channels.
		/// </summary>
		internal override void AllocateTextFile(int[] destPixels, int destIndex, int pixelCount, int sourceColor, byte[] alphaBuffer, int alphaIndex)
		{
			byte sb, sg, sr, sa, db, dg, dr, da, ialpha1, ialpha2;
			int alphaScanPos, alphaMul;

			for (int i = 0; i < pixelCount; ++i)
			{
				alphaScanPos = alphaBuffer[alphaIndex + i];

				if (alphaScanPos == 0)
					continue;

				sb = (byte)((sourceColor >> 24) & 0xFF);
				sg = (byte)((sourceColor >> 16) & 0xFF);
				sr = (byte)((sourceColor >> 8) & 0xFF);
				sa = (byte)((sourceColor) & 0xFF);

				if (alphaScanPos < 0xFF)
				{
					// The colour channels are scaled by the mask with the alpha, so the branch test
					// 2 * s < alpha compares values reduced alike.
					sb = (byte)((sb * alphaScanPos + 0xFF) >> 8);
					sg = (byte)((sg * alphaScanPos + 0xFF) >> 8);
					sr = (byte)((sr * alphaScanPos + 0xFF) >> 8);
					sa = (byte)((sa * alphaScanPos + 0xFF) >> 8);
				}

				// sb holds the alpha here, after any scaling by the mask.
				if (sb == 0)
					continue;


				db = (byte)((destPixels[destIndex + i] >> 24) & 0xFF);
				dg = (byte)((destPixels[destIndex + i] >> 16) & 0xFF);
				dr = (byte)((destPixels[destIndex + i] >> 8) & 0xFF);
				da = (byte)((destPixels[destIndex + i]) & 0xFF);

				ialpha1 = (byte)(0xFF -  db);
				ialpha2 = (byte)(0xFF - sb);
				alphaMul = sb * db;

				dg = (byte)((2 * sg < sb ? 2 * sg * dg + sg * ialpha1 + dg * ialpha2 : alphaMul - 2 * (db - dg) * (sb - sg) + sg * ialpha1 + dg * ialpha2 + 0xFF) >> 8);
				dr = (byte)((2 * sr < sb ? 2 * sr * dr + sr * ialpha1 + dr * ialpha2 : alphaMul - 2 * (db - dr) * (sb - sr) + sr * ialpha1 + dr * ialpha2 + 0xFF) >> 8);
				da = (byte)((2 * sa < sb ? 2 * sa * da + sa * ialpha1 + da * ialpha2 : alphaMul - 2 * (db - da) * (sb - sa) + sa * ialpha1 + da * ialpha2 + 0xFF) >> 8);

				db = (byte)((((sb) + db) - ((sb * db + 0xFF) >> 8)));

				destPixels[destIndex + i] = (db << 24) + (dg << 16) + (dr << 8) + da;

			}

		}

		/// <summary>
		/// Both buffers hold four bytes per pixel, with channels at offsets 0, 1 and 2 and alpha at
		/// offset 3, so pixel i starts at index + 4 * i. The mask buffer stays one byte per pixel.
		/// </summary>
		internal override void AllocateTextFile(byte[] destPixels, int destIndex, int pixelCount, byte[] srcPixels, int srcIndex, byte[] alphaBuffer, int alphaIndex)
		{

			byte sb, sg, sr, sa, db, dg, dr, da, alpha, ialpha1, ialpha2;
			int alphaScanPos, alphaMul;

			for (int i = 0; i < pixelCount; ++i)
			{
				alphaScanPos = alphaBuffer[alphaIndex + i];

				if (alphaScanPos == 0)
					continue;

				sb = srcPixels[srcIndex + (4 * i) + 0];
				sg = srcPixels[srcIndex + (4 * i) + 1];
				sr = srcPixels[srcIndex + (4 * i) + 2];
				sa = srcPixels[srcIndex + (4 * i) + 3];

				if (alphaScanPos < 0xFF)
				{
					alpha = (byte)((sa * alphaScanPos + 0xFF) >> 8);
					sb = (byte)((sb * alphaScanPos + 0xFF) >> 8);
					sg = (byte)((sg * alphaScanPos + 0xFF) >> 8);
					sr = (byte)((sr * alphaScanPos + 0xFF) >> 8);
				}
				else
				{
					alpha = sa;
				}

				if (alpha == 0)
					continue;


				db = destPixels[destIndex + (4 * i) + 0];
				dg = destPixels[destIndex + (4 * i) + 1];
				dr = destPixels[destIndex + (4 * i) + 2];
				da = destPixels[destIndex + (4 * i) + 3];

				// Here the destination alpha is da at offset 3, whereas the packed-int overloads
				// keep it in the top byte.
				ialpha1 = (byte)(0xFF - da);
				ialpha2 = (byte)(0xFF - alpha);
				alphaMul = alpha * da;

				db = (byte)((2 * sb < alpha ? 2 * sb * db + sb * ialpha1 + db * ialpha2 : alphaMul - 2 * (da - db) * (alpha - sb) + sb * ialpha1 + db * ialpha2 + 0xFF) >> 8);
				dg = (byte)((2 * sg < alpha ? 2 * sg * dg + sg * ialpha1 + dg * ialpha2 : alphaMul - 2 * (da - dg) * (alpha - sg) + sg * ialpha1 + dg * ialpha2 + 0xFF) >> 8);
				dr = (byte)((2 * sr < alpha ? 2 * sr * dr + sr * ialpha1 + dr * ialpha2 : alphaMul - 2 * (da - dr) * (alpha - sr) + sr * ialpha1 + dr * ialpha2 + 0xFF) >> 8);

				da = (byte)((((alpha) + da) - ((alpha * da + 0xFF) >> 8)));

				destPixels[destIndex + (4 * i) + 0] = db;
				destPixels[destIndex + (4 * i) + 1] = dg;
				destPixels[destIndex + (4 * i) + 2] = dr;
				destPixels[destIndex + (4 * i) + 3] = da;

			}

		}

		/// <summary>
		/// The single int colour is unpacked with alpha in the top byte and the channels for
		/// offsets 0, 1 and 2 in the bytes below it. The results are then written into four-byte
		/// pixels, as in the array overload.
		/// </summary>
		internal override void AllocateTextFile(byte[] destPixels, int destIndex, int pixelCount, int sourceColor, byte[] alphaBuffer, int alphaIndex)
		{
			byte sb, sg, sr, sa, db, dg, dr, da, ialpha1, ialpha2;
			int alphaScanPos, alphaMul;

			for (int i = 0; i < pixelCount; ++i)
			{
				alphaScanPos = alphaBuffer[alphaIndex + i];

				if (alphaScanPos == 0)
					continue;

				sa = (byte)((sourceColor >> 24) & 0xFF);
				sb = (byte)((sourceColor >> 16) & 0xFF);
				sg = (byte)((sourceColor >> 8) & 0xFF);
				sr = (byte)((sourceColor) & 0xFF);

				if (alphaScanPos < 0xFF)
				{
					sa = (byte)((sa * alphaScanPos + 0xFF) >> 8);
					sb = (byte)((sb * alphaScanPos + 0xFF) >> 8);
					sg = (byte)((sg * alphaScanPos + 0xFF) >> 8);
					sr = (byte)((sr * alphaScanPos + 0xFF) >> 8);
				}

				if (sa == 0)
					continue;


				db = destPixels[destIndex + (4 * i) + 0];
				dg = destPixels[destIndex + (4 * i) + 1];
				dr = destPixels[destIndex + (4 * i) + 2];
				da = destPixels[destIndex + (4 * i) + 3];

				ialpha1 = (byte)(0xFF - da);
				ialpha2 = (byte)(0xFF - sa);
				alphaMul = sa * da;

				db = (byte)((2 * sb < sa ? 2 * sb * db + sb * ialpha1 + db * ialpha2 : alphaMul - 2 * (da - db) * (sa - sb) + sb * ialpha1 + db * ialpha2 + 0xFF) >> 8);
				dg = (byte)((2 * sg < sa ? 2 * sg * dg + sg * ialpha1 + dg * ialpha2 : alphaMul - 2 * (da - dg) * (sa - sg) + sg * ialpha1 + dg * ialpha2 + 0xFF) >> 8);
				dr = (byte)((2 * sr < sa ? 2 * sr * dr + sr * ialpha1 + dr * ialpha2 : alphaMul - 2 * (da - dr) * (sa - sr) + sr * ialpha1 + dr * ialpha2 + 0xFF) >> 8);

				da = (byte)((((sa) + da) - ((sa * da + 0xFF) >> 8)));

				destPixels[destIndex + (4 * i) + 0] = db;
				destPixels[destIndex + (4 * i) + 1] = dg;
				destPixels[destIndex + (4 * i) + 2] = dr;
				destPixels[destIndex + (4 * i) + 3] = da;

			}

		}

		/// <summary>
		/// Blends a four-byte source onto a three-byte destination that has no alpha channel.
		/// Destination pixel i starts at destIndex + 3 * i, while source pixel i starts at srcIndex
		/// + 4 * i.
		/// </summary>
		internal override void CopyEmulator(byte[] destPixels, int destIndex, int pixelCount, byte[] srcPixels, int srcIndex, byte[] alphaBuffer, int alphaIndex)
		{
			// da is fixed at 0xFF, so the destination counts as opaque: ialpha1 becomes 0, which
			// drops the s * (255 - da) terms, and no alpha is written back.
			byte da = 0xFF, sa, sb, sg, sr, db, dg, dr, ialpha1, ialpha2;
			int alphaScanPos, alphaMul;

			for (int i = 0; i < pixelCount; ++i)
			{
				alphaScanPos = alphaBuffer[alphaIndex + i];

				if (alphaScanPos == 0)
					continue;

				sb = srcPixels[srcIndex + (4 * i) + 0];
				sg = srcPixels[srcIndex + (4 * i) + 1];
				sr = srcPixels[srcIndex + (4 * i) + 2];
				sa = srcPixels[srcIndex + (4 * i) + 3];

				if (alphaScanPos < 0xFF)
				{
					sa = (byte)((sa * alphaScanPos + 0xFF) >> 8);
					sb = (byte)((sb * alphaScanPos + 0xFF) >> 8);
					sg = (byte)((sg * alphaScanPos + 0xFF) >> 8);
					sr = (byte)((sr * alphaScanPos + 0xFF) >> 8);
				}

				if (sa == 0)
					continue;

				db = destPixels[destIndex + (3 * i) + 0];
				dg = destPixels[destIndex + (3 * i) + 1];
				dr = destPixels[destIndex + (3 * i) + 2];

				ialpha1 = (byte)(0xFF - da);
				ialpha2 = (byte)(0xFF - sa);
				alphaMul = sa * da;

				// With da at 255, alphaMul is sa * 255, so the upper branch reduces to screening
				// the channel against the destination, scaled by the source alpha.
				db = (byte)((2 * sb < sa ? 2 * sb * db + sb * ialpha1 + db * ialpha2 : alphaMul - 2 * (da - db) * (sa - sb) + sb * ialpha1 + db * ialpha2 + 0xFF) >> 8);
				dg = (byte)((2 * sg < sa ? 2 * sg * dg + sg * ialpha1 + dg * ialpha2 : alphaMul - 2 * (da - dg) * (sa - sg) + sg * ialpha1 + dg * ialpha2 + 0xFF) >> 8);
				dr = (byte)((2 * sr < sa ? 2 * sr * dr + sr * ialpha1 + dr * ialpha2 : alphaMul - 2 * (da - dr) * (sa - sr) + sr * ialpha1 + dr * ialpha2 + 0xFF) >> 8);

				destPixels[destIndex + (3 * i) + 0] = db;
				destPixels[destIndex + (3 * i) + 1] = dg;
				destPixels[destIndex + (3 * i) + 2] = dr;

			}

		}

		/// <summary>
		/// Same as the three-byte array overload, but one int colour, with alpha in its top byte,
		/// is used for the whole run.
		/// </summary>
		internal override void CopyEmulator(byte[] destPixels, int destIndex, int pixelCount, int sourceColor, byte[] alphaBuffer, int alphaIndex)
		{
			byte da = 0xFF, sa, sb, sg, sr, db, dg, dr, ialpha1, ialpha2;
			int alphaScanPos, alphaMul;

			for (int i = 0; i < pixelCount; ++i)
			{
				alphaScanPos = alphaBuffer[alphaIndex + i];

				if (alphaScanPos == 0)
					continue;

				sa = (byte)((sourceColor >> 24) & 0xFF);
				sb = (byte)((sourceColor >> 16) & 0xFF);
				sg = (byte)((sourceColor >> 8) & 0xFF);
				sr = (byte)((sourceColor) & 0xFF);

				if (alphaScanPos < 0xFF)
				{
					sa = (byte)((sa * alphaScanPos + 0xFF) >> 8);
					sb = (byte)((sb * alphaScanPos + 0xFF) >> 8);
					sg = (byte)((sg * alphaScanPos + 0xFF) >> 8);
					sr = (byte)((sr * alphaScanPos + 0xFF) >> 8);
				}

				if (sa == 0)
					continue;

				db = destPixels[destIndex + (3 * i) + 0];
				dg = destPixels[destIndex + (3 * i) + 1];
				dr = destPixels[destIndex + (3 * i) + 2];

				ialpha1 = (byte)(0xFF - da);
				ialpha2 = (byte)(0xFF - sa);
				alphaMul = sa * da;

				db = (byte)((2 * sb < sa ? 2 * sb * db + sb * ialpha1 + db * ialpha2 : alphaMul - 2 * (da - db) * (sa - sb) + sb * ialpha1 + db * ialpha2 + 0xFF) >> 8);
				dg = (byte)((2 * sg < sa ? 2 * sg * dg + sg * ialpha1 + dg * ialpha2 : alphaMul - 2 * (da - dg) * (sa - sg) + sg * ialpha1 + dg * ialpha2 + 0xFF) >> 8);
				dr = (byte)((2 * sr < sa ? 2 * sr * dr + sr * ialpha1 + dr * ialpha2 : alphaMul - 2 * (da - dr) * (sa - sr) + sr * ialpha1 + dr * ialpha2 + 0xFF) >> 8);

				destPixels[destIndex + (3 * i) + 0] = db;
				destPixels[destIndex + (3 * i) + 1] = dg;
				destPixels[destIndex + (3 * i) + 2] = dr;

			}

		}

		/// <summary>
		/// Single-channel blend. Source pixels are two bytes, the value at offset 0 and alpha at
		/// offset 1, and the destination is one byte per pixel, taken as opaque through da = 0xFF.
		/// </summary>
		internal override void RebuildEmulator(byte[] destPixels, int destIndex, int pixelCount, byte[] srcPixels, int srcIndex, byte[] alphaBuffer, int alphaIndex)
		{
			byte da = 0xFF, sg, alpha, dg, ialpha1, ialpha2;
			int alphaScanPos, alphaMul;

			for (int i = 0; i < pixelCount; ++i)
			{
				alphaScanPos = alphaBuffer[alphaIndex + i];

				if (alphaScanPos == 0)
					continue;

				sg = srcPixels[srcIndex + (2 * i) + 0];
				alpha = srcPixels[srcIndex + (2 * i) + 1];

				if (alphaScanPos < 0xFF)
				{
					alpha = (byte)((alpha * alphaScanPos + 0xFF) >> 8);
					sg = (byte)((sg * alphaScanPos + 0xFF) >> 8);
				}

				if (alpha == 0)
					continue;

				dg = destPixels[destIndex + i];


				ialpha1 = (byte)(0xFF - da);
				ialpha2 = (byte)(0xFF - alpha);
				alphaMul = alpha * da;

				dg = (byte)((2 * sg < alpha ? 2 * sg * dg + sg * ialpha1 + dg * ialpha2 : alphaMul - 2 * (da - dg) * (alpha - sg) + sg * ialpha1 + dg * ialpha2 + 0xFF) >> 8);

				destPixels[destIndex + i] = dg;

			}

		}

		/// <summary>
		/// Like the two-byte source overload, with sourceDisp giving alpha in bits 8 to 15 and the
		/// value in bits 0 to 7. Higher bits are ignored.
		/// </summary>
		internal override void RebuildEmulator(byte[] destPixels, int destIndex, int pixelCount, int sourceDisp, byte[] alphaBuffer, int alphaIndex)
		{
			byte da = 0xFF, sg, alpha, dg, ialpha1, ialpha2;
			int alphaScanPos, alphaMul;

			for (int i = 0; i < pixelCount; ++i)
			{
				alphaScanPos = alphaBuffer[alphaIndex + i];

				if (alphaScanPos == 0)
					continue;

				// Unpacked inside the loop because masking overwrites alpha and sg for each pixel.
				alpha = (byte)((sourceDisp >> 8) & 0xFF);
				sg = (byte)((sourceDisp) & 0xFF);

				if (alphaScanPos < 0xFF)
				{
					alpha = (byte)((alpha * alphaScanPos + 0xFF) >> 8);
					sg = (byte)((sg * alphaScanPos + 0xFF) >> 8);
				}

				if (alpha == 0)
					continue;

				dg = destPixels[destIndex + i];


				ialpha1 = (byte)(0xFF - da);
				ialpha2 = (byte)(0xFF - alpha);
				alphaMul = alpha * da;

				dg = (byte)((2 * sg < alpha ? 2 * sg * dg + sg * ialpha1 + dg * ialpha2 : alphaMul - 2 * (da - dg) * (alpha - sg) + sg * ialpha1 + dg * ialpha2 + 0xFF) >> 8);

				destPixels[destIndex + i] = dg;

			}

		}

		#endregion

	}
}
