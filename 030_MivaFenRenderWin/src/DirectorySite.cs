/*
 * Blends a run of pixels into a destination buffer in place, with one overload per pair of
 * layouts. The layouts are packed 32-bit ints with alpha in the top byte, 4-byte
 * red-green-blue-alpha arrays, 3-byte red-green-blue arrays with no alpha (SelectFunction), and
 * 1-byte gray written from a 2-byte gray-alpha source (EnableEmulator). Each layout has two forms:
 * one reads a source pixel per position, the other repeats one packed colour. previousKeywords is
 * the pixel count, and each buffer has its own starting offset. Every overload skips a pixel whose
 * mask byte is 0 or whose masked source alpha is 0.
 */
namespace MivaFen.Render.Win
{
	/// <summary>
	/// Hard-light compositing on premultiplied channels under a coverage mask. Where a source
	/// channel is below half its alpha it multiplies; otherwise it screens. The mask scales
	/// the source alpha and colour channels alike.
	/// </summary>
	internal class DirectorySite : ImageAttribute
	{
		public DirectorySite()
			: base()
		{
		}

		/// <summary>
		/// Source and destination are ints with alpha in bits 24-31, red in 16-23, green in 8-15
		/// and blue in 0-7. The mask is childName, starting at lineInstance, with one coverage byte
		/// per pixel.
		/// </summary>
		internal override void UpdateRegistry(int[] windowInstance, int caption, int previousKeywords, int[] sessionInstance, int captionCollection, byte[] childName, int lineInstance)
		{
			byte dr, dg, db, da, sr, sg, sb, sA;

			for (int i = 0; i < previousKeywords; ++i)
			{
				if (childName[lineInstance + i] != 0)
				{
					sA = (byte)((sessionInstance[captionCollection + i] >> 24) & 0xFF);
					sr = (byte)((sessionInstance[captionCollection + i] >> 16) & 0xFF);
					sg = (byte)((sessionInstance[captionCollection + i] >> 8) & 0xFF);
					sb = (byte)((sessionInstance[captionCollection + i]) & 0xFF);

					// Alpha and colour are scaled by coverage alike, so the 2*s < sA comparison
					// uses masked values on both sides.
					if (childName[lineInstance + i] < 255)
					{
						// (x*m + 255) >> 8 keeps 0 at 0. Alpha 255 under mask 128 gives (32640 +
						// 255) >> 8 = 128. A mask of 255 skips this step, so fully covered pixels
						// use the source unchanged.
						sA = (byte)((sA * childName[lineInstance + i] + 0xFF) >> 8);
						sr = (byte)((sr * childName[lineInstance + i] + 0xFF) >> 8);
						sg = (byte)((sg * childName[lineInstance + i] + 0xFF) >> 8);
						sb = (byte)((sb * childName[lineInstance + i] + 0xFF) >> 8);
					}

					if (sA != 0)
					{
						da = (byte)((windowInstance[caption + i] >> 24) & 0xFF);
						dr = (byte)((windowInstance[caption + i] >> 16) & 0xFF);
						dg = (byte)((windowInstance[caption + i] >> 8) & 0xFF);
						db = (byte)((windowInstance[caption + i]) & 0xFF);

						// tda and tsa are the uncovered parts of each alpha on a 0..255 scale. c =
						// sA*da is the full-overlap term that the screen branch starts from.
						byte tda = (byte)(0xFF - da);
						byte tsa = (byte)(0xFF - sA);
						int c = (sA * da);

						// Screen example: sA=255, sr=200, da=255, dr=100. Since 400 ≥ 255 this
						// takes the screen branch: 65025 − 2·155·55 + 255 = 48230, and >> 8 gives
						// 188. Multiply example: sr=50 gives 2·50·100 = 10000, and >> 8 gives 39.
						// The byte cast keeps the low 8 bits of the shifted sum.
						dr = (byte)((2 * sr < sA ? 2 * sr * dr + sr * tda + dr * tsa : c - 2 * (da - dr) * (sA - sr) + sr * tda + dr * tsa + 0xFF) >> 8);
						dg = (byte)((2 * sg < sA ? 2 * sg * dg + sg * tda + dg * tsa : c - 2 * (da - dg) * (sA - sg) + sg * tda + dg * tsa + 0xFF) >> 8);
						db = (byte)((2 * sb < sA ? 2 * sb * db + sb * tda + db * tsa : c - 2 * (da - db) * (sA - sb) + sb * tda + db * tsa + 0xFF) >> 8);

						// Result alpha is sA + da − sA·da/255. With sA=128 and da=128 this gives
						// 128 + 128 − 64 = 192. Two 255s give 255, so the result fits a byte.
						da = (byte)(sA + da - ((sA * da + 0xFF) >> 8));

						// Shifting an alpha of 128 or more into bits 24-31 makes the int negative.
						// The bit pattern is still the packed value that the unpacking above
						// reads.
						windowInstance[caption + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
					}
				}
			}
		}

		/// <summary>
		/// Uses the same blend with one packed ARGB colour for every pixel. Here the mask is
		/// captionCollection, starting at childName.
		/// </summary>
		internal override void UpdateRegistry(int[] windowInstance, int caption, int previousKeywords, int sessionInstance, byte[] captionCollection, int childName)
		{
			byte dr, dg, db, da, sr, sg, sb, sA;

			for (int i = 0; i < previousKeywords; ++i)
			{
				if (captionCollection[childName + i] != 0)
				{
					// The colour is unpacked again for each pixel because the mask step overwrites
					// sr, sg, sb and sA in place.
					sA = (byte)((sessionInstance >> 24) & 0xFF);
					sr = (byte)((sessionInstance >> 16) & 0xFF);
					sg = (byte)((sessionInstance >> 8) & 0xFF);
					sb = (byte)((sessionInstance) & 0xFF);

					if (captionCollection[childName + i] < 255)
					{
						sA = (byte)((sA * captionCollection[childName + i] + 0xFF) >> 8);
						sr = (byte)((sr * captionCollection[childName + i] + 0xFF) >> 8);
						sg = (byte)((sg * captionCollection[childName + i] + 0xFF) >> 8);
						sb = (byte)((sb * captionCollection[childName + i] + 0xFF) >> 8);
					}

					if (sA != 0)
					{
						da = (byte)((windowInstance[caption + i] >> 24) & 0xFF);
						dr = (byte)((windowInstance[caption + i] >> 16) & 0xFF);
						dg = (byte)((windowInstance[caption + i] >> 8) & 0xFF);
						db = (byte)((windowInstance[caption + i]) & 0xFF);

						byte tda = (byte)(0xFF - da);
						byte tsa = (byte)(0xFF - sA);
						int c = (sA * da);

						dr = (byte)((2 * sr < sA ? 2 * sr * dr + sr * tda + dr * tsa : c - 2 * (da - dr) * (sA - sr) + sr * tda + dr * tsa + 0xFF) >> 8);
						dg = (byte)((2 * sg < sA ? 2 * sg * dg + sg * tda + dg * tsa : c - 2 * (da - dg) * (sA - sg) + sg * tda + dg * tsa + 0xFF) >> 8);
						db = (byte)((2 * sb < sA ? 2 * sb * db + sb * tda + db * tsa : c - 2 * (da - db) * (sA - sb) + sb * tda + db * tsa + 0xFF) >> 8);

						da = (byte)(sA + da - ((sA * da + 0xFF) >> 8));

						windowInstance[caption + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
					}
				}
			}
		}

		/// <summary>
		/// Both buffers hold four bytes per pixel in red, green, blue, alpha order. Pixel i starts
		/// at its buffer's offset + 4*i, and the mask has one byte per pixel.
		/// </summary>
		internal override void UpdateRegistry(byte[] windowInstance, int caption, int previousKeywords, byte[] sessionInstance, int captionCollection, byte[] childName, int lineInstance)
		{
			byte dr, dg, db, da, sr, sg, sb, sA;

			for (int i = 0; i < previousKeywords; ++i)
			{
				if (childName[lineInstance + i] != 0)
				{
					sr = sessionInstance[captionCollection + 4 * i + 0];
					sg = sessionInstance[captionCollection + 4 * i + 1];
					sb = sessionInstance[captionCollection + 4 * i + 2];
					sA = sessionInstance[captionCollection + 4 * i + 3];

					if (childName[lineInstance + i] < 255)
					{
						sA = (byte)((sA * childName[lineInstance + i] + 0xFF) >> 8);
						sr = (byte)((sr * childName[lineInstance + i] + 0xFF) >> 8);
						sg = (byte)((sg * childName[lineInstance + i] + 0xFF) >> 8);
						sb = (byte)((sb * childName[lineInstance + i] + 0xFF) >> 8);
					}

					if (sA != 0)
					{
						dr = windowInstance[caption + 4 * i + 0];
						dg = windowInstance[caption + 4 * i + 1];
						db = windowInstance[caption + 4 * i + 2];
						da = windowInstance[caption + 4 * i + 3];

						byte tda = (byte)(0xFF - da);
						byte tsa = (byte)(0xFF - sA);
						int c = (sA * da);

						dr = (byte)((2 * sr < sA ? 2 * sr * dr + sr * tda + dr * tsa : c - 2 * (da - dr) * (sA - sr) + sr * tda + dr * tsa + 0xFF) >> 8);
						dg = (byte)((2 * sg < sA ? 2 * sg * dg + sg * tda + dg * tsa : c - 2 * (da - dg) * (sA - sg) + sg * tda + dg * tsa + 0xFF) >> 8);
						db = (byte)((2 * sb < sA ? 2 * sb * db + sb * tda + db * tsa : c - 2 * (da - db) * (sA - sb) + sb * tda + db * tsa + 0xFF) >> 8);

						// Same alpha union as the packed-int overloads. For example, sA 255 over
						// da 0 gives 255 + 0 − 0 = 255.
						da = (byte)(sA + da - ((sA * da + 0xFF) >> 8));

						windowInstance[caption + 4 * i + 0] = dr;
						windowInstance[caption + 4 * i + 1] = dg;
						windowInstance[caption + 4 * i + 2] = db;
						windowInstance[caption + 4 * i + 3] = da;
					}
				}
			}
		}

		/// <summary>
		/// A single packed ARGB colour goes onto a 4-byte RGBA destination. The colour's bit order
		/// (alpha high) differs from the buffer's byte order (alpha last), so the channels are
		/// taken by shift rather than copied.
		/// </summary>
		internal override void UpdateRegistry(byte[] windowInstance, int caption, int previousKeywords, int sessionInstance, byte[] captionCollection, int childName)
		{
			byte dr, dg, db, da, sr, sg, sb, sA;

			for (int i = 0; i < previousKeywords; ++i)
			{
				if (captionCollection[childName + i] != 0)
				{
					// The colour is unpacked per pixel again, since the coverage step below
					// overwrites these locals.
					sA = (byte)((sessionInstance >> 24) & 0xFF);
					sr = (byte)((sessionInstance >> 16) & 0xFF);
					sg = (byte)((sessionInstance >> 8) & 0xFF);
					sb = (byte)((sessionInstance) & 0xFF);

					if (captionCollection[childName + i] < 255)
					{
						sA = (byte)((sA * captionCollection[childName + i] + 0xFF) >> 8);
						sr = (byte)((sr * captionCollection[childName + i] + 0xFF) >> 8);
						sg = (byte)((sg * captionCollection[childName + i] + 0xFF) >> 8);
						sb = (byte)((sb * captionCollection[childName + i] + 0xFF) >> 8);
					}

					if (sA != 0)
					{
						dr = windowInstance[caption + 4 * i + 0];
						dg = windowInstance[caption + 4 * i + 1];
						db = windowInstance[caption + 4 * i + 2];
						da = windowInstance[caption + 4 * i + 3];

						byte tda = (byte)(0xFF - da);
						byte tsa = (byte)(0xFF - sA);
						int c = (sA * da);

						dr = (byte)((2 * sr < sA ? 2 * sr * dr + sr * tda + dr * tsa : c - 2 * (da - dr) * (sA - sr) + sr * tda + dr * tsa + 0xFF) >> 8);
						dg = (byte)((2 * sg < sA ? 2 * sg * dg + sg * tda + dg * tsa : c - 2 * (da - dg) * (sA - sg) + sg * tda + dg * tsa + 0xFF) >> 8);
						db = (byte)((2 * sb < sA ? 2 * sb * db + sb * tda + db * tsa : c - 2 * (da - db) * (sA - sb) + sb * tda + db * tsa + 0xFF) >> 8);

						da = (byte)(sA + da - ((sA * da + 0xFF) >> 8));

						windowInstance[caption + 4 * i + 0] = dr;
						windowInstance[caption + 4 * i + 1] = dg;
						windowInstance[caption + 4 * i + 2] = db;
						windowInstance[caption + 4 * i + 3] = da;
					}
				}
			}
		}

		/// <summary>
		/// The destination has three bytes per pixel and no alpha, at caption + 3*i. The source is
		/// 4-byte RGBA.
		/// </summary>
		internal override void SelectFunction(byte[] windowInstance, int caption, int previousKeywords, byte[] sessionInstance, int captionCollection, byte[] childName, int lineInstance)
		{
			byte sr, sg, sb, sA;
			// da is set once to 255 and never changed, so the destination counts as opaque. tda is
			// then 0, the s*tda term drops out, and there is no alpha to write back.
			byte db, dg, dr, da = 0xFF;

			for (int i = 0; i < previousKeywords; ++i)
			{
				if (childName[lineInstance + i] != 0)
				{
					sr = sessionInstance[captionCollection + 4 * i + 0];
					sg = sessionInstance[captionCollection + 4 * i + 1];
					sb = sessionInstance[captionCollection + 4 * i + 2];
					sA = sessionInstance[captionCollection + 4 * i + 3];

					if (childName[lineInstance + i] < 255)
					{
						sA = (byte)((sA * childName[lineInstance + i] + 0xFF) >> 8);
						sr = (byte)((sr * childName[lineInstance + i] + 0xFF) >> 8);
						sg = (byte)((sg * childName[lineInstance + i] + 0xFF) >> 8);
						sb = (byte)((sb * childName[lineInstance + i] + 0xFF) >> 8);
					}

					if (sA != 0)
					{
						dr = windowInstance[caption + 3 * i + 0];
						dg = windowInstance[caption + 3 * i + 1];
						db = windowInstance[caption + 3 * i + 2];

						byte tda = (byte)(0xFF - da);
						byte tsa = (byte)(0xFF - sA);
						// With da fixed at 255, c is sA·255. Screen example: sA=255, sr=200,
						// dr=100 gives the same 188 as in the 4-channel case.
						int c = (sA * da);

						dr = (byte)((2 * sr < sA ? 2 * sr * dr + sr * tda + dr * tsa : c - 2 * (da - dr) * (sA - sr) + sr * tda + dr * tsa + 0xFF) >> 8);
						dg = (byte)((2 * sg < sA ? 2 * sg * dg + sg * tda + dg * tsa : c - 2 * (da - dg) * (sA - sg) + sg * tda + dg * tsa + 0xFF) >> 8);
						db = (byte)((2 * sb < sA ? 2 * sb * db + sb * tda + db * tsa : c - 2 * (da - db) * (sA - sb) + sb * tda + db * tsa + 0xFF) >> 8);

						windowInstance[caption + 3 * i + 0] = dr;
						windowInstance[caption + 3 * i + 1] = dg;
						windowInstance[caption + 3 * i + 2] = db;
					}
				}
			}
		}

		/// <summary>
		/// A single packed ARGB colour goes onto the 3-byte RGB destination, treated as opaque as
		/// above. The mask is captionCollection, starting at childName.
		/// </summary>
		internal override void SelectFunction(byte[] windowInstance, int caption, int previousKeywords, int sessionInstance, byte[] captionCollection, int childName)
		{
			byte sr, sg, sb, sA;
			byte db, dg, dr, da = 0xFF;

			for (int i = 0; i < previousKeywords; ++i)
			{
				if (captionCollection[childName + i] != 0)
				{
					// The colour is unpacked per pixel because the coverage step scales these
					// locals in place.
					sA = (byte)((sessionInstance >> 24) & 0xFF);
					sr = (byte)((sessionInstance >> 16) & 0xFF);
					sg = (byte)((sessionInstance >> 8) & 0xFF);
					sb = (byte)((sessionInstance) & 0xFF);

					if (captionCollection[childName + i] < 255)
					{
						sA = (byte)((sA * captionCollection[childName + i] + 0xFF) >> 8);
						sr = (byte)((sr * captionCollection[childName + i] + 0xFF) >> 8);
						sg = (byte)((sg * captionCollection[childName + i] + 0xFF) >> 8);
						sb = (byte)((sb * captionCollection[childName + i] + 0xFF) >> 8);
					}

					if (sA != 0)
					{
						dr = windowInstance[caption + 3 * i + 0];
						dg = windowInstance[caption + 3 * i + 1];
						db = windowInstance[caption + 3 * i + 2];

						byte tda = (byte)(0xFF - da);
						byte tsa = (byte)(0xFF - sA);
						int c = (sA * da);

						dr = (byte)((2 * sr < sA ? 2 * sr * dr + sr * tda + dr * tsa : c - 2 * (da - dr) * (sA - sr) + sr * tda + dr * tsa + 0xFF) >> 8);
						dg = (byte)((2 * sg < sA ? 2 * sg * dg + sg * tda + dg * tsa : c - 2 * (da - dg) * (sA - sg) + sg * tda + dg * tsa + 0xFF) >> 8);
						db = (byte)((2 * sb < sA ? 2 * sb * db + sb * tda + db * tsa : c - 2 * (da - db) * (sA - sb) + sb * tda + db * tsa + 0xFF) >> 8);

						windowInstance[caption + 3 * i + 0] = dr;
						windowInstance[caption + 3 * i + 1] = dg;
						windowInstance[caption + 3 * i + 2] = db;
					}
				}
			}
		}

		/// <summary>
		/// The destination has one byte per pixel at caption + i. The source has two bytes per
		/// pixel, value then alpha, at captionCollection + 2*i. The destination counts as opaque
		/// through the fixed da of 255.
		/// </summary>
		internal override void EnableEmulator(byte[] windowInstance, int caption, int previousKeywords, byte[] sessionInstance, int captionCollection, byte[] childName, int lineInstance)
		{

			byte sr, sA;
			byte dr, da = 0xFF;

			for (int i = 0; i < previousKeywords; ++i)
			{
				if (childName[lineInstance + i] != 0)
				{
					sr = sessionInstance[captionCollection + 2 * i + 0];
					sA = sessionInstance[captionCollection + 2 * i + 1];

					if (childName[lineInstance + i] < 255)
					{
						sA = (byte)((sA * childName[lineInstance + i] + 0xFF) >> 8);
						sr = (byte)((sr * childName[lineInstance + i] + 0xFF) >> 8);
					}

					if (sA != 0)
					{
						dr = windowInstance[caption + i + 0];

						byte tda = (byte)(0xFF - da);
						byte tsa = (byte)(0xFF - sA);
						int c = (sA * da);

						// Only one channel is blended. Example with sA=255, sr=50, dr=100: since
						// 100 < 255 the multiply branch applies, giving 10000 >> 8 = 39.
						dr = (byte)((2 * sr < sA ? 2 * sr * dr + sr * tda + dr * tsa : c - 2 * (da - dr) * (sA - sr) + sr * tda + dr * tsa + 0xFF) >> 8);

						windowInstance[caption + i + 0] = dr;
					}
				}
			}
		}

		/// <summary>
		/// The packed colour here holds the gray value in bits 0-7 and its alpha in bits 8-15. This
		/// is not the ARGB packing the other single-colour overloads read.
		/// </summary>
		internal override void EnableEmulator(byte[] windowInstance, int caption, int previousKeywords, int sessionInstance, byte[] captionCollection, int childName)
		{
			byte sr, sA;
			byte dr, da = 0xFF;

			for (int i = 0; i < previousKeywords; ++i)
			{
				if (captionCollection[childName + i] != 0)
				{
					sr = (byte)((sessionInstance) & 0xFF);
					sA = (byte)((sessionInstance >> 8) & 0xFF);

					if (captionCollection[childName + i] < 255)
					{
						sA = (byte)((sA * captionCollection[childName + i] + 0xFF) >> 8);
						sr = (byte)((sr * captionCollection[childName + i] + 0xFF) >> 8);
					}

					if (sA != 0)
					{
						dr = windowInstance[caption + i + 0];

						byte tda = (byte)(0xFF - da);
						byte tsa = (byte)(0xFF - sA);
						int c = (sA * da);

						dr = (byte)((2 * sr < sA ? 2 * sr * dr + sr * tda + dr * tsa : c - 2 * (da - dr) * (sA - sr) + sr * tda + dr * tsa + 0xFF) >> 8);

						windowInstance[caption + i + 0] = dr;
					}
				}
			}
		}
	}
}
