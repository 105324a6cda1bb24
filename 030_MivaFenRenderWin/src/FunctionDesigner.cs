/*
 * Blends a run of pixels into a destination in place using the exclusion formula on premultiplied
 * channels, under one coverage byte per pixel. It handles packed 32-bit ARGB and 4-byte RGBA
 * destinations, each from either a per-pixel source or one repeated packed colour. Coverage scales
 * the source channels and alpha by (x*m + 255) >> 8 before blending. A pixel with mask 0, or with
 * masked source alpha 0, is left untouched. Destination alpha becomes the union of both alphas.
 */
namespace MivaFen.Render.Win
{
	internal class FunctionDesigner : ImageAttribute
	{
		public FunctionDesigner()
			: base()
		{
		}

		/// <summary>
		/// Source and destination are ints with alpha in bits 24-31, red in 16-23, green in 8-15
		/// and blue in 0-7. The mask is childName, starting at lineInstance.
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

					if (childName[lineInstance + i] < 255)
					{
						// Mask 128 on sr 200 gives (25600 + 255) >> 8 = 100. The scaling never
						// lowers a smaller input below a larger one, so a channel at or under its
						// alpha stays at or under the scaled alpha.
						sr = (byte)((sr * childName[lineInstance + i] + 0xFF) >> 8);
						sg = (byte)((sg * childName[lineInstance + i] + 0xFF) >> 8);
						sb = (byte)((sb * childName[lineInstance + i] + 0xFF) >> 8);
						sA = (byte)((sA * childName[lineInstance + i] + 0xFF) >> 8);
					}

					if (sA != 0)
					{
						da = (byte)((windowInstance[caption + i] >> 24) & 0xFF);
						dr = (byte)((windowInstance[caption + i] >> 16) & 0xFF);
						dg = (byte)((windowInstance[caption + i] >> 8) & 0xFF);
						db = (byte)((windowInstance[caption + i]) & 0xFF);

						byte tda = (byte)(0xFF - da);
						byte tsa = (byte)(0xFF - sA);

						// The da and sA terms cancel against tda and tsa, leaving (255s + 255d −
						// 2sd + 255) >> 8, which is about s + d − 2sd/255 whatever the alphas.
						// Example with s=200, d=100: 51000 + 25500 − 40000 + 255 = 36755, and >> 8
						// gives 143.
						dr = (byte)((sr * da + dr * sA - 2 * sr * dr + sr * tda + dr * tsa + 0xFF) >> 8);
						dg = (byte)((sg * da + dg * sA - 2 * sg * dg + sg * tda + dg * tsa + 0xFF) >> 8);
						db = (byte)((sb * da + db * sA - 2 * sb * db + sb * tda + db * tsa + 0xFF) >> 8);

						// Alpha union sA + da − sA·da/255. With sA=128 and da=128 this gives 192.
						da = (byte)(sA + da - ((sA * da + 0xFF) >> 8));

						// An alpha of 128 or more makes the packed int negative. The bits are
						// still in the layout that the unpacking above expects.
						windowInstance[caption + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
					}
				}
			}
		}

		/// <summary>
		/// Same blend with one packed ARGB colour for every pixel. The mask is captionCollection,
		/// starting at childName.
		/// </summary>
		internal override void UpdateRegistry(int[] windowInstance, int caption, int previousKeywords, int sessionInstance, byte[] captionCollection, int childName)
		{
			byte dr, dg, db, da, sr, sg, sb, sA;

			for (int i = 0; i < previousKeywords; ++i)
			{
				if (captionCollection[childName + i] != 0)
				{
					// The colour is unpacked for each pixel because the coverage step overwrites
					// these locals.
					sA = (byte)((sessionInstance >> 24) & 0xFF);
					sr = (byte)((sessionInstance >> 16) & 0xFF);
					sg = (byte)((sessionInstance >> 8) & 0xFF);
					sb = (byte)((sessionInstance) & 0xFF);

					if (captionCollection[childName + i] < 255)
					{
						sr = (byte)((sr * captionCollection[childName + i] + 0xFF) >> 8);
						sg = (byte)((sg * captionCollection[childName + i] + 0xFF) >> 8);
						sb = (byte)((sb * captionCollection[childName + i] + 0xFF) >> 8);
						sA = (byte)((sA * captionCollection[childName + i] + 0xFF) >> 8);
					}

					if (sA != 0)
					{
						da = (byte)((windowInstance[caption + i] >> 24) & 0xFF);
						dr = (byte)((windowInstance[caption + i] >> 16) & 0xFF);
						dg = (byte)((windowInstance[caption + i] >> 8) & 0xFF);
						db = (byte)((windowInstance[caption + i]) & 0xFF);

						byte tda = (byte)(0xFF - da);
						byte tsa = (byte)(0xFF - sA);

						dr = (byte)((sr * da + dr * sA - 2 * sr * dr + sr * tda + dr * tsa + 0xFF) >> 8);
						dg = (byte)((sg * da + dg * sA - 2 * sg * dg + sg * tda + dg * tsa + 0xFF) >> 8);
						db = (byte)((sb * da + db * sA - 2 * sb * db + sb * tda + db * tsa + 0xFF) >> 8);

						da = (byte)(sA + da - ((sA * da + 0xFF) >> 8));

						windowInstance[caption + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
					}
				}
			}
		}

		/// <summary>
		/// Both buffers hold four bytes per pixel in red, green, blue, alpha order, with pixel i at
		/// its offset + 4*i.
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
						sr = (byte)((sr * childName[lineInstance + i] + 0xFF) >> 8);
						sg = (byte)((sg * childName[lineInstance + i] + 0xFF) >> 8);
						sb = (byte)((sb * childName[lineInstance + i] + 0xFF) >> 8);
						sA = (byte)((sA * childName[lineInstance + i] + 0xFF) >> 8);
					}

					if (sA != 0)
					{
						dr = windowInstance[caption + 4 * i + 0];
						dg = windowInstance[caption + 4 * i + 1];
						db = windowInstance[caption + 4 * i + 2];
						da = windowInstance[caption + 4 * i + 3];

						byte tda = (byte)(0xFF - da);
						byte tsa = (byte)(0xFF - sA);

						dr = (byte)((sr * da + dr * sA - 2 * sr * dr + sr * tda + dr * tsa + 0xFF) >> 8);
						dg = (byte)((sg * da + dg * sA - 2 * sg * dg + sg * tda + dg * tsa + 0xFF) >> 8);
						db = (byte)((sb * da + db * sA - 2 * sb * db + sb * tda + db * tsa + 0xFF) >> 8);

						// Same alpha union as the packed form. A destination alpha of 0 takes the
						// masked source alpha unchanged.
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
		/// A single packed ARGB colour goes onto a 4-byte RGBA destination. Its alpha-high bit
		/// order differs from the buffer's alpha-last byte order, so channels are shifted out
		/// before blending.
		/// </summary>
		internal override void UpdateRegistry(byte[] windowInstance, int caption, int previousKeywords, int sessionInstance, byte[] captionCollection, int childName)
		{
			byte dr, dg, db, da, sr, sg, sb, sA;

			for (int i = 0; i < previousKeywords; ++i)
			{
				if (captionCollection[childName + i] != 0)
				{
					sA = (byte)((sessionInstance >> 24) & 0xFF);
					sr = (byte)((sessionInstance >> 16) & 0xFF);
					sg = (byte)((sessionInstance >> 8) & 0xFF);
					sb = (byte)((sessionInstance) & 0xFF);

					if (captionCollection[childName + i] < 255)
					{
						sr = (byte)((sr * captionCollection[childName + i] + 0xFF) >> 8);
						sg = (byte)((sg * captionCollection[childName + i] + 0xFF) >> 8);
						sb = (byte)((sb * captionCollection[childName + i] + 0xFF) >> 8);
						sA = (byte)((sA * captionCollection[childName + i] + 0xFF) >> 8);
					}

					if (sA != 0)
					{
						dr = windowInstance[caption + 4 * i + 0];
						dg = windowInstance[caption + 4 * i + 1];
						db = windowInstance[caption + 4 * i + 2];
						da = windowInstance[caption + 4 * i + 3];

						byte tda = (byte)(0xFF - da);
						byte tsa = (byte)(0xFF - sA);

						dr = (byte)((sr * da + dr * sA - 2 * sr * dr + sr * tda + dr * tsa + 0xFF) >> 8);
						dg = (byte)((sg * da + dg * sA - 2 * sg * dg + sg * tda + dg * tsa + 0xFF) >> 8);
						db = (byte)((sb * da + db * sA - 2 * sb * db + sb * tda + db * tsa + 0xFF) >> 8);

						da = (byte)(sA + da - ((sA * da + 0xFF) >> 8));

						windowInstance[caption + 4 * i + 0] = dr;
						windowInstance[caption + 4 * i + 1] = dg;
						windowInstance[caption + 4 * i + 2] = db;
						windowInstance[caption + 4 * i + 3] = da;
					}
				}
			}
		}
	}
}
