/*
 * Composites a source over a run of destination pixels in place. Each color channel is blended
 * with the premultiplied darken formula min(Sc·Da, Dc·Sa) + Sc·(1−Da) + Dc·(1−Sa), and alpha is
 * combined as source-over. The ReplaceSelection overloads write four-channel pixels, either packed
 * ARGB ints or four bytes with alpha last. OpenDrive writes three-byte pixels that count as
 * opaque, and RegisterOutline writes one byte per pixel. Each call takes a destination with offset
 * and pixel count, a per-pixel or single packed source, and a byte mask with offset. All math is
 * on 0–255 integers, with (x + 255) >> 8 approximating x/255.
 */
using System;
using Foundation;
using System.Linq;


namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Implements the IconFactory blend overrides and declares no fields, so each call works only
    /// on the arrays and offsets passed to it.
    /// </summary>
    internal class AssemblySite : IconFactory
    {

        public AssemblySite()
        {
        }

        /// <summary>
        /// Packed ARGB on both sides. Pixel i reads sessionList[nextOptions + i], is weighted by
        /// currentNames[childManager + i] and writes firstGenerator[childData + i]. Bits 24–31 hold
        /// alpha and the lower three bytes hold the color channels.
        /// </summary>
        internal override void ReplaceSelection(int[] firstGenerator, int childData,
            int addressDisposed, int[] sessionList, int nextOptions, byte[] currentNames, int childManager)
        {
			// b variables hold destination channels and t variables hold source channels; index 0
			// is alpha in both.
			byte b0, b1, b2, b3, t0, t1 ,t2, t3;
			for (var i = 0; i < addressDisposed; i++)
			{
				// t0 = alpha value of source pixel w/ mask
				if(currentNames[childManager + i] == 0) continue;
				t0 = (byte)((sessionList[nextOptions + i] >> 24) & 255);
				t1 = (byte)((sessionList[nextOptions + i] >> 16) & 255);
				t2 = (byte)((sessionList[nextOptions + i] >> 8) & 255);
				t3 = (byte)((sessionList[nextOptions + i]) & 255);
				// A mask below 255 scales all four source channels alike, which keeps the source
				// premultiplied. For example, a channel of 255 with mask 128 gives (32640 + 255)
				// >> 8 = 128. A full mask leaves the source unchanged.
				if (currentNames[childManager + i] < 255)
				{
					t1 =(byte)(t1 * currentNames[childManager + i] + 255 >> 8);
					t2 = (byte)(t2*currentNames[childManager + i] + 255 >> 8);
					t3 = (byte)(t3 * currentNames[childManager + i] + 255 >> 8);
					t0 = (byte)(t0 * currentNames[childManager + i] + 255 >> 8);
				}
				// A source with zero alpha leaves the destination pixel untouched, so the read and
				// the write are both skipped.
				if (t0 == 0) continue;
				b0 = (byte)((firstGenerator[childData + i] >> 24) & 255);
				b1 = (byte)((firstGenerator[childData + i] >> 16) & 255);
				b2 = (byte)((firstGenerator[childData + i] >> 8) & 255);
				b3 = (byte)(firstGenerator[childData + i] & 255);

				// calculate composite color
				byte rb = (byte)(255 - b0);
				// rb and rt are the destination and source transparencies, 255 − alpha, used as
				// the (1 − Da) and (1 − Sa) factors.
				byte rt = (byte)(255 - t0);

				// The smaller of Sc·Da and Dc·Sa keeps the darker premultiplied color, and each
				// side's color is added where the other is transparent. With both alphas 255,
				// source 80 and destination 200, this gives min(20400, 51000) + 0 + 0 + 255 >> 8 =
				// 80.
				b1 = (byte)(Math.Min(t1 * b0, b1 * t0) + t1 * rb + b1 * rt + 255 >> 8);
				b2 = (byte)(Math.Min(t2 * b0, b2 * t0) + t2 * rb + b2 * rt + 255 >> 8);
				b3 = (byte)(Math.Min(t3 * b0, b3 * t0) + t3 * rb + b3 * rt + 255 >> 8);
				// Result alpha is Sa + Da − Sa·Da. For example, 128 over 128 gives 256 − ((16384 +
				// 255) >> 8) = 192. The packed store adds shifted bytes, which equals OR because
				// the four fields do not overlap.
				b0 = (byte)(t0 + b0 - (t0 * b0 + 255 >> 8));



				// store result
				firstGenerator[childData + i] = (b0 << 24) + (b1 << 16) + (b2 << 8) + (b3);
			}
		}


		/// <summary>
		/// Same blend, but one packed ARGB color is the source for every pixel and only the mask
		/// varies along the run.
		/// </summary>
		internal override void ReplaceSelection(int[] firstGenerator, int childData, 
			int addressDisposed, int sessionList, byte[] nextOptions, int currentNames)
		{
			byte b0, b1, b2, b3, t0, t1, t2, t3;
			for (var i = 0; i < addressDisposed; i++)
			{
				// t0 = alpha value of source pixel w/ mask
				if (nextOptions[currentNames + i] == 0) continue;
				// The color is unpacked inside the loop because the mask step below overwrites the
				// t values for each pixel.
				t0 = (byte)((sessionList >> 24) & 255);
				t1 = (byte)((sessionList >> 16) & 255);
				t2 = (byte)((sessionList >> 8) & 255);
				t3 = (byte)(sessionList & 255);
				if (nextOptions[currentNames + i] < 255)
				{
					t1 = (byte)(t1 * nextOptions[currentNames + i] + 255 >> 8);
					t2 = (byte)(t2 * nextOptions[currentNames + i] + 255 >> 8);
					t3 = (byte)(t3 * nextOptions[currentNames + i] + 255 >> 8);
					t0 = (byte)(t0 * nextOptions[currentNames + i] + 255 >> 8);
				}
				if (t0 == 0) continue;
				b0 = (byte)((firstGenerator[childData + i] >> 24) & 255);
				b1 = (byte)((firstGenerator[childData + i] >> 16) & 255);
				b2 = (byte)((firstGenerator[childData + i] >> 8) & 255);
				b3 = (byte)(firstGenerator[childData + i] & 255);

				// calculate composite color
				byte rb = (byte)(255 - b0);
				byte rt = (byte)(255 - t0);

				b1 = (byte)(Math.Min(t1 * b0, b1 * t0) + t1 * rb + b1 * rt + 255 >> 8);
				b2 = (byte)(Math.Min(t2 * b0, b2 * t0) + t2 * rb + b2 * rt + 255 >> 8);
				b3 = (byte)(Math.Min(t3 * b0, b3 * t0) + t3 * rb + b3 * rt + 255 >> 8);
				b0 = (byte)(t0 + b0 - (t0 * b0 + 255 >> 8));


				// store result
				firstGenerator[childData + i] = (b0 << 24) + (b1 << 16) + (b2 << 8) + b3;
			}
		}
		/// <summary>
		/// Byte layout with four bytes per pixel, color channels at offsets 0–2 and alpha at offset
		/// 3. Pixel i starts at nextOptions + 4·i and childData + 4·i, while the mask still
		/// advances one byte per pixel.
		/// </summary>
		internal override void ReplaceSelection(byte[] firstGenerator, int childData, 
			int addressDisposed, byte[] sessionList, int nextOptions, byte[] currentNames, int childManager)
		{
			byte b0, b1, b2, b3, t0, t1, t2, t3;

			for (var i = 0; i < addressDisposed; i++)
			{
				// t0 = alpha value of source pixel w/ mask
				if (currentNames[childManager + i] == 0) continue;
				t1 = sessionList[nextOptions + 4 * i];
				t2 = sessionList[nextOptions + 4 * i + 1];
				t3 = sessionList[nextOptions + 4 * i + 2];
				t0 = sessionList[nextOptions + 4 * i + 3];
				if (currentNames[childManager + i] < 255)
				{
					t1 = (byte)(t1 * currentNames[childManager + i] + 255 >> 8);
					t2 = (byte)(t2 * currentNames[childManager + i] + 255 >> 8);
					t3 = (byte)(t3 * currentNames[childManager + i] + 255 >> 8);
					t0 = (byte)(t0 * currentNames[childManager + i] + 255 >> 8);
				}
				if (t0 == 0) continue;
				// The destination is read in the same color-first, alpha-last order. Alpha lands
				// in b0, so the formula lines match the packed overloads.
				b1 = firstGenerator[childData + 4 * i];
				b2 = firstGenerator[childData + 4 * i + 1];
				b3 = firstGenerator[childData + 4 * i + 2];
				b0 = firstGenerator[childData + 4 * i + 3];

				// calculate composite color
				byte rb = (byte)(255 - b0);
				byte rt = (byte)(255 - t0);

				b1 = (byte)(Math.Min(t1*b0, b1 * t0) + t1 * rb + b1 * rt + 255 >> 8);
				b2 = (byte)(Math.Min(t2 * b0, b2 * t0) + t2 * rb + b2 * rt + 255 >> 8);
				b3 = (byte)(Math.Min(t3 * b0, b3 * t0) + t3 * rb + b3 * rt + 255 >> 8);
				b0 = (byte)(t0 + b0 - (t0 * b0 + 255 >> 8));

				// store result
				firstGenerator[childData + 4 * i] = b1;
				firstGenerator[childData + 4 * i + 1] = b2;
				firstGenerator[childData + 4 * i + 2] = b3;
				firstGenerator[childData + 4 * i + 3] = b0;
			}
		}

		/// <summary>
		/// A packed ARGB color, with alpha in its top byte, is blended into the four-byte layout
		/// and written back color first, alpha last.
		/// </summary>
		internal override void ReplaceSelection(byte[] firstGenerator, int childData,
			int addressDisposed, int sessionList, byte[] nextOptions, int currentNames)
		{
			byte b0, b1, b2, b3, t0, t1, t2, t3;
			for (var i = 0; i < addressDisposed; i++)
			{
				// t0 = alpha value of source pixel w/ mask
				if (nextOptions[currentNames + i] == 0) continue;
				t0 = (byte)((sessionList >> 24) & 255);
				t1 = (byte)((sessionList >> 16) & 255);
				t2 = (byte)((sessionList >> 8) & 255);
				t3 = (byte)(sessionList & 255);
				if (nextOptions[currentNames + i] < 255)
				{
					t1 = (byte)(t1 * nextOptions[currentNames + i] + 255 >> 8);
					t2 = (byte)(t2 * nextOptions[currentNames + i] + 255 >> 8);
					t3 = (byte)(t3 * nextOptions[currentNames + i] + 255 >> 8);
					t0 = (byte)(t0 * nextOptions[currentNames + i] + 255 >> 8);
				}
				if (t0 == 0) continue;
				b1 = firstGenerator[childData + 4 * i];
				b2 = firstGenerator[childData + 4 * i +1];
				b3 = firstGenerator[childData + 4 * i + 2];
				b0 = firstGenerator[childData + 4 * i + 3];

				// calculate composite color
				byte rb = (byte)(255 - b0);
				byte rt = (byte)(255 - t0);

				b1 = (byte)(Math.Min(t1 * b0, b1 * t0) + t1 * rb + b1 * rt + 255 >> 8);
				b2 = (byte)(Math.Min(t2 * b0, b2 * t0) + t2 * rb + b2 * rt + 255 >> 8);
				b3 = (byte)(Math.Min(t3 * b0, b3 * t0) + t3 * rb + b3 * rt + 255 >> 8);
				b0 = (byte)(t0 + b0 - (t0 * b0 + 255 >> 8));

				// store result
				firstGenerator[childData + 4 * i] = b1;
				firstGenerator[childData + 4 * i + 1] = b2;
				firstGenerator[childData + 4 * i + 2] = b3;
				firstGenerator[childData + 4 * i + 3] = b0;
			}
		}
		/// <summary>
		/// Three-byte destination pixels with no alpha, written at stride 3, while the source keeps
		/// its four-byte stride. Setting a to 255 makes every destination pixel count as opaque.
		/// </summary>
		internal override void OpenDrive(byte[] firstGenerator, int childData,
			int addressDisposed, byte[] sessionList, int nextOptions, byte[] currentNames, int childManager)
		{
			byte a = 255;
			byte b0, b1, b2, t0, t1, t2, t3;
			for (var i = 0; i < addressDisposed; i++)
			{
				// t0 = alpha value of source pixel w/ mask
				if (currentNames[childManager + i] == 0) continue;
				t1 = sessionList[nextOptions + 4 * i];
				t2 = sessionList[nextOptions + 4 * i + 1];
				t3 = sessionList[nextOptions + 4 * i + 2];
				t0 = sessionList[nextOptions + 4 * i + 3];
				if (currentNames[childManager + i] < 255)
				{
					t1 = (byte)(t1 * currentNames[childManager + i] + 255 >> 8);
					t2 = (byte)(t2 * currentNames[childManager + i] + 255 >> 8);
					t3 = (byte)(t3 * currentNames[childManager + i] + 255 >> 8);
					t0 = (byte)(t0 * currentNames[childManager + i] + 255 >> 8);
				}
				if (t0 == 0) continue;
				b0 = firstGenerator[childData + 3 * i];
				b1 = firstGenerator[childData + 3 * i + 1];
				b2 = firstGenerator[childData + 3 * i + 2];


				// calculate composite color
				byte ra = (byte)(255 - a);
				// Because a is 255, ra is 0 and the Sc·(1−Da) term vanishes. Each channel reduces
				// to min(Sc·255, Dc·Sa) + Dc·(255 − Sa), and no alpha is written back.
				byte rra = (byte)(255 - t0);

				// For example, source 60 at alpha 255 over destination 150 gives min(15300, 38250)
				// + 0 + 0 + 255 >> 8 = 60.
				b0 = (byte)(Math.Min(t1 * a, b0 * t0) + t1 * ra + b0 * rra + 255 >> 8);
				b1 = (byte)(Math.Min(t2 * a, b1 * t0) + t2 * ra + b1 * rra + 255 >> 8);
				b2 = (byte)(Math.Min(t3 * a, b2 * t0) + t3 * ra + b2 * rra + 255 >> 8);


				// store result
				firstGenerator[childData + 3 * i] = b0;
				firstGenerator[childData + 3 * i + 1] = b1;
				firstGenerator[childData + 3 * i + 2] = b2;
			}
		}
		/// <summary>
		/// Same opaque three-byte darken blend, with one packed ARGB color as the source for all
		/// pixels.
		/// </summary>
		internal override void OpenDrive(byte[] firstGenerator, int childData,
			int addressDisposed, int sessionList, byte[] nextOptions, int currentNames)
		{
			byte a = 255;
			byte b0, b1, b2, t0, t1, t2, t3;
			for (var i = 0; i < addressDisposed; i++)
			{
				// t0 = alpha value of source pixel w/ mask
				if (nextOptions[currentNames + i] == 0) continue;
				t0 = (byte)((sessionList >> 24) & 255);
				t1 = (byte)((sessionList >> 16) & 255);
				t2 = (byte)((sessionList >> 8) & 255);
				t3 = (byte)(sessionList & 255);
				if (nextOptions[currentNames + i] < 255)
				{
					t1 = (byte)(t1 * nextOptions[currentNames + i] + 255 >> 8);
					t2 = (byte)(t2 * nextOptions[currentNames + i] + 255 >> 8);
					t3 = (byte)(t3 * nextOptions[currentNames + i] + 255 >> 8);
					t0 = (byte)(t0 * nextOptions[currentNames + i] + 255 >> 8);
				}
				if (t0 == 0) continue;
				b0 = firstGenerator[childData + 3 * i];
				b1 = firstGenerator[childData + 3 * i + 1];
				b2 = firstGenerator[childData + 3 * i + 2];


				// calculate composite color
				byte ra = (byte)(255 - a);
				byte rra = (byte)(255 - t0);

				b0 = (byte)(Math.Min(t1 * a, b0 * t0) + t1 * ra + b0 * rra + 255 >> 8);
				b1 = (byte)(Math.Min(t2 * a, b1 * t0) + t2 * ra + b1 * rra + 255 >> 8);
				b2 = (byte)(Math.Min(t3 * a, b2 * t0) + t3 * ra + b2 * rra + 255 >> 8);

				// store result
				firstGenerator[childData + 3 * i] = b0;
				firstGenerator[childData + 3 * i + 1] = b1;
				firstGenerator[childData + 3 * i + 2] = b2;
			}
		}

		/// <summary>
		/// Single-channel destination at one byte per pixel, treated as opaque. The source supplies
		/// two bytes per pixel, value at offset 0 and alpha at offset 1.
		/// </summary>
		internal override void RegisterOutline(byte[] firstGenerator, int childData,
			int addressDisposed,byte[] sessionList, int nextOptions, byte[] currentNames, int childManager)
		{
			byte a = 255;
			byte b0, t0, t1;
			for (var i = 0; i < addressDisposed; i++)
			{
				// t0 = alpha value of source pixel w/ mask
				if (currentNames[childManager + i] == 0) continue;
				t1 = sessionList[nextOptions + 2 * i];
				t0 = sessionList[nextOptions + 2 * i + 1];
				if (currentNames[childManager + i] < 255)
				{
					t1 = (byte)(t1 * currentNames[childManager + i] + 255 >> 8);
					t0 = (byte)(t0 * currentNames[childManager + i] + 255 >> 8);
				}
				if (t0 == 0) continue;
				b0 = firstGenerator[childData + i];


				// calculate composite color
				byte ra = (byte)(255 - a);
				byte rra = (byte)(255 - t0);

				// Only the value channel is blended. With a = 255 it becomes min(Sv·255, Dv·Sa) +
				// Dv·(255 − Sa).
				b0 = (byte)(Math.Min(t1 * a, b0 * t0) + t1 * ra + b0 * rra + 255 >> 8);

				// store result
				firstGenerator[childData + i] = b0;
			}
		}

		/// <summary>
		/// Single-channel blend with one packed source: bits 8–15 are its alpha, bits 0–7 its
		/// value, and higher bits are not read.
		/// </summary>
		internal override void RegisterOutline(byte[] firstGenerator, int childData,
			int addressDisposed, int sessionList, byte[] nextOptions, int currentNames)
		{
			byte a = 255;
			byte b0, t0, t1;
			for (var i = 0; i < addressDisposed; i++)
			{
				// t0 = alpha value of source pixel w/ mask
				if (nextOptions[currentNames + i] == 0) continue;
				t0 = (byte)((sessionList >> 8) & 255);
				t1 = (byte)(sessionList & 255);
				if (nextOptions[currentNames + i] < 255)
				{
					t1 = (byte)(t1 * nextOptions[currentNames + i] + 255 >> 8);
					t0 = (byte)(t0 * nextOptions[currentNames + i] + 255 >> 8);
				}
				if (t0 == 0) continue;
				b0 = firstGenerator[childData + i];


				// calculate composite color
				byte ra = (byte)(255 - a);
				byte rra = (byte)(255 - t0);

				b0 = (byte)(Math.Min(t1 * a, b0 * t0) + t1 * ra + b0 * rra + 255 >> 8);

				// store result
				firstGenerator[childData + i] = b0;
			}
		}
	}
}
