/*
 * Composites a source over a run of destination pixels in place using the premultiplied
 * color-dodge formula. Where Sc·Da + Dc·Sa ≥ Sa·Da, a channel saturates to Sa·Da; otherwise it
 * becomes Dc·Sa / (1 − Sc/Sa), and both cases add Sc·(1−Da) + Dc·(1−Sa). Alpha combines as
 * source-over. The overloads match AssemblySite's destination layouts: packed ARGB ints or four
 * bytes with alpha last (ReplaceSelection), opaque three-byte pixels (OpenDrive) and one opaque
 * byte (RegisterOutline), each with a per-pixel or single packed source and a byte mask.
 */
using Foundation;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Implements the IconFactory overrides without fields; every method reads and writes only the
    /// arrays it receives.
    /// </summary>
    internal class VectorFactory : IconFactory
    {
        public VectorFactory()
        {
        }

        /// <summary>
        /// Packed ARGB source and destination, with pixel i at nextOptions + i and childData + i,
        /// weighted by the mask byte at childManager + i.
        /// </summary>
        internal override void ReplaceSelection(int[] firstGenerator, int childData,
			int addressDisposed, int[] sessionList, int nextOptions, byte[] currentNames, int childManager)
        {
			byte b0, b1, b2, b3, t0, t1, t2, t3;
		    for(var i = 0; i < addressDisposed; i++)
			{
				// t0 = alpha value of source pixel w/ mask
				if (currentNames[childManager + i] == 0) continue;
				// i2 first indexes the source. It is then reassigned to the destination index
				// before the destination is read, and the final store uses that destination index.
				var i2 = nextOptions + i;
				t0 = (byte)((sessionList[i2] >> 24) & 255);
				t1 = (byte)((sessionList[i2] >> 16) & 255);
				t2 = (byte)((sessionList[i2] >> 8) & 255);
				t3 = (byte)(sessionList[i2] & 255);
				// Here the mask scales only the source alpha; the three color channels keep their
				// unscaled values.
				if(currentNames[childManager + i] < 255)
					t0 = (byte)(t0 * currentNames[childManager + i] + 255 >> 8);
				// Zero source alpha leaves the pixel untouched and keeps t0 out of the divisions
				// below.
				if (t0 == 0) continue;
				i2 = childData + i;
				b0 = (byte)((firstGenerator[i2] >> 24) & 255);
				b1 = (byte)((firstGenerator[i2] >> 16) & 255);
				b2 = (byte)((firstGenerator[i2] >> 8) & 255);
				b3 = (byte)(firstGenerator[i2] & 255);

				// calculate composite color
				byte ra = (byte)(255 - b0);
				byte rra = (byte)(255 - t0);
				// as_, ags and abs are Dc·Sa per channel, ds, dgs and dbs are Sc·Da, and sa is
				// Sa·Da, all on a 255² scale.
				int as_ = b1 * t0;
				int ags = b2 * t0;
				int abs = b3 * t0;
				int ds = t1 * b0;
				int dgs = t2 * b0;
				int dbs = t3 * b0;
				int sa = t0 * b0;

				// When Sc·Da + Dc·Sa reaches Sa·Da, the channel saturates to sa plus the two
				// transparency terms. Otherwise Dc·Sa is divided by 255 − Sc·256/Sa, which already
				// yields a 0–255 value, so only the remaining terms are shifted. Example with both
				// alphas 255, source 128 and destination 100: 32640 + 25500 < 65025, divisor 255 −
				// 128 = 127, and 25500 / 127 = 200.
				if ((ds + as_ >= sa))
					b1 = (byte)(sa + t1 * ra + b1 * rra + 255 >> 8);
				else
					b1 = (byte)(as_ / (255 - ((t1 << 8) / t0)) + (t1 * ra + b1 *rra + 255 >> 8));
				// The else branch is reached only when Da > 0 and Sc < Sa. That keeps (Sc << 8) /
				// Sa at most 254 and the divisor at least 1, and the same holds in every overload.
				if (dgs + ags >= sa)
					b2 = (byte)(sa + t2 * ra + b2 * rra + 255 >> 8);
				else
					b2 = (byte)(ags / (255 - ((t2 << 8) / t0)) + (t2 * ra + b2 * rra + 255 >> 8));
				if (dbs + abs >= sa)
					b3 = (byte)(sa + t3 * ra + b3 * rra + 255 >> 8);
				else
					b3 = (byte)(abs / (255 - ((t3 << 8) / t0)) + (t3 * ra + b3 * rra + 255 >> 8));
				// Alpha is source-over, Sa + Da − Sa·Da, computed after the three color channels
				// that still read the old destination alpha through ra and sa.
				b0 = (byte)(t0 + b0 - (t0 * b0 + 255 >> 8));


				// store result
				firstGenerator[i2] = (b0 << 24) + (b1 << 16) + (b2 << 8) + b3;

			}
		}

		/// <summary>
		/// Single packed ARGB color as the source. It is unpacked per pixel because the mask step
		/// rewrites t0.
		/// </summary>
		internal override void ReplaceSelection(int[] firstGenerator, int childData,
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
				t3 =(byte)(sessionList & 255);
				if (nextOptions[currentNames + i] < 255)
					t0 = (byte)(t0 * nextOptions[currentNames + i] + 255 >> 8);
				if (t0 == 0) continue;
				b0 = (byte)((firstGenerator[childData + i] >> 24) & 255);
				b1 = (byte)((firstGenerator[childData + i] >> 16) & 255);
				b2 = (byte)((firstGenerator[childData + i] >> 8) & 255);
				b3 = (byte)(firstGenerator[childData + i] & 255);

				// calculate composite color
				byte ra = (byte) (255 - b0);
				byte rra = (byte)(255 - t0);
				int as_ = b1 * t0;
				int ags = b2 * t0;
				int abs = b3 * t0;
				int ds = t1 * b0;
				int dgs = t2 * b0;
				int dbs = t3 * b0;
				int sa = t0 * b0;

				if ((ds + as_ >= sa))
					b1 = (byte)(sa + t1 * ra + b1 * rra + 255 >> 8);
				else
					b1 = (byte)(as_ / (255 - ((t1 << 8) / t0)) + (t1 * ra + b1 * rra + 255 >> 8));
				if (dgs + ags >= sa)
					b2 = (byte)(sa + t2 * ra + b2 * rra + 255 >> 8);
				else
					b2 = (byte)(ags / (255 - ((t2 << 8) / t0)) + (t2 * ra + b2 * rra + 255 >> 8));
				if (dbs + abs >= sa)
					b3 = (byte)(sa + t3 * ra + b3 * rra + 255 >> 8);
				else
					b3 = (byte)(abs / (255 - ((t3 << 8)/ t0)) + (t3 * ra + b3 * rra + 255 >> 8));
				b0 = (byte)(t0 + b0 - (t0 * b0 + 255 >> 8));


				// store result
				firstGenerator[childData + i] = (b0 << 24) + (b1 << 16) + (b2 << 8) + b3;
			}
		}
		/// <summary>
		/// Four bytes per pixel on both sides, colors first and alpha at offset 3, while the mask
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
					t0 = (byte)(t0 * currentNames[childManager + i] + 255 >> 8);
				if (t0 == 0) continue;
				// Alpha is loaded into b0 so the shared dodge formula matches the packed
				// overloads.
				b1 = firstGenerator[childData + 4 * i];
				b2 = firstGenerator[childData + 4 * i + 1];
				b3 = firstGenerator[childData + 4 * i + 2];
				b0 = firstGenerator[childData + 4 * i + 3];

				// calculate composite color
				byte ra = (byte)(255 - b0);
				byte rra = (byte)(255 - t0);
				int as_ = b1 * t0;
				int ags = b2 * t0;
				int abs = b3 * t0;
				int ds = t1 * b0;
				int dgs = t2 * b0;
				int dbs = t3 * b0;
				int sa = t0 * b0;

				if ((ds + as_ >= sa))
					b1 = (byte)(sa + t1 * ra + b1 * rra + 255 >> 8);
				else
					b1 = (byte)(as_ / (255 - ((t1 << 8) / t0)) + (t1 * ra + b1 * rra + 255 >> 8));
				if (dgs + ags >= sa)
					b2 = (byte)(sa + t2 * ra + b2 * rra + 255 >> 8);
				else
					b2 = (byte)(ags / (255 - ((t2 << 8) / t0)) + (t2 * ra + b2 * rra + 255 >> 8));
				if (dbs + abs >= sa)
					b3 = (byte)(sa + t3 * ra + b3 * rra + 255 >> 8);
				else
					b3 = (byte)(abs / (255 - ((t3 << 8) / t0)) + (t3 * ra + b3 * rra + 255 >> 8));
				b0 = (byte)(t0 + b0 - (t0 * b0 + 255 >> 8));


				// store result
				firstGenerator[childData + 4 * i] = b1;
				firstGenerator[childData + 4 * i + 1] = b2;
				firstGenerator[childData + 4 * i + 2] = b3;
				firstGenerator[childData + 4 * i + 3] = b0;

			}
		}
		/// <summary>
		/// Packed ARGB color blended into the four-byte layout and written back color first, alpha
		/// last.
		/// </summary>
		internal override void ReplaceSelection(byte[] firstGenerator, int childData,
			int addressDisposed, int sessionList, byte[] nextOptions, int currentNames)
		{
			byte b0, b1, b2, b3, t0, t1 ,t2, t3;
			for (var i = 0; i < addressDisposed; i++)
			{
				// t0 = alpha value of source pixel w/ mask
				if (nextOptions[currentNames + i] == 0) continue;
				t0 = (byte)((sessionList >> 24) & 255);
				t1 = (byte)((sessionList >> 16) & 255);
				t2 = (byte)((sessionList >> 8) & 255);
				t3 = (byte)(sessionList & 255);
				if (nextOptions[currentNames + i] < 255)
					t0 = (byte)(t0 * nextOptions[currentNames + i] + 255 >> 8);
				if (t0 == 0) continue;
				b1 = firstGenerator[childData + 4 * i];
				b2 = firstGenerator[childData + 4 * i + 1];
				b3 = firstGenerator[childData + 4 * i + 2];
				b0 = firstGenerator[childData + 4 * i + 3];

				// calculate composite color
				byte ra = (byte)(255 - b0);
				byte rra = (byte)(255 - t0);
				int as_ = b1 * t0;
				int ags = b2 * t0;
				int abs = b3 * t0;
				int ds = t1 * b0;
				int dgs = t2 * b0;
				int dbs = t3 * b0;
				int sa = t0 * b0;

				if ((ds + as_ >= sa))
					b1 = (byte)(sa + t1 * ra + b1 * rra + 255 >> 8);
				else
					b1 = (byte)(as_ / (255 - ((t1 << 8) / t0)) + (t1 * ra + b1 * rra + 255 >> 8));
				if (dgs + ags >= sa)
					b2 = (byte)(sa + t2 * ra + b2 * rra + 255 >> 8);
				else
					b2 = (byte)(ags / (255 - ((t2 << 8) / t0)) + (t2 * ra + b2 * rra + 255 >> 8));
				if (dbs + abs >= sa)
					b3 = (byte)(sa + t3 * ra + b3 * rra + 255 >> 8);
				else
					b3 = (byte)(abs / (255 - ((t3 << 8) / t0)) + (t3 * ra + b3 * rra + 255 >> 8));
				b0 = (byte)(t0 + b0 - (t0 * b0 + 255 >> 8));


				// store result
				firstGenerator[childData + 4 * i] = b1;
				firstGenerator[childData + 4 * i + 1] = b2;
				firstGenerator[childData + 4 * i + 2] = b3;
				firstGenerator[childData + 4 * i + 3] = b0;

			}
		}
		/// <summary>
		/// Opaque three-byte destination with a four-byte source. Setting a to 255 makes every
		/// destination pixel count as opaque, so no alpha is computed or stored.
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
					t0 = (byte)(t0 * currentNames[childManager + i] + 255 >> 8);
				if (t0 == 0) continue;
				b0 = firstGenerator[childData + 3 * i];
				b1 = firstGenerator[childData + 3 * i + 1];
				b2 = firstGenerator[childData + 3 * i + 2];

				// ra is 0 because a is 255, which drops the Sc·(1−Da) term from both branches.
				byte ra = (byte)(255 - a);
				byte rra = (byte)(255 - t0);
				int as_ = b0 * t0;
				int ags = b1 * t0;
				int abs = b2 * t0;
				// With a = 255 the test becomes Sc·255 + Dc·Sa ≥ Sa·255. For Sa = 255, Sc = 200
				// and Dc = 100, 51000 + 25500 ≥ 65025, so the channel saturates to (65025 + 0 + 0
				// + 255) >> 8 = 255.
				int ds = t1 * a;
				int dgs = t2 * a;
				int dbs = t3 * a;
				int sa = t0 * a;

				if ((ds + as_ >= sa))
					b0 = (byte)(sa + t1 * ra + b0 * rra + 255 >> 8);
				else
					b0 = (byte)(as_ / (255 - ((t1 << 8) / t0)) + (t1 * ra + b0 * rra + 255 >> 8));
				if (dgs + ags >= sa)
					b1 = (byte)(sa + t2 * ra + b1 * rra + 255 >> 8);
				else
					b1 = (byte)(ags / (255 - ((t2 << 8) / t0)) + (t2 * ra + b1 * rra + 255 >> 8));
				if (dbs + abs >= sa)
					b2 = (byte)(sa + t3 * ra + b2 * rra + 255 >> 8);
				else
					b2 = (byte)(abs / (255 - ((t3 << 8) / t0)) + (t3 * ra + b2 * rra + 255 >> 8));

				// store result
				firstGenerator[childData + 3 * i] = b0;
				firstGenerator[childData + 3 * i + 1] = b1;
				firstGenerator[childData + 3 * i + 2] = b2;
			}
		}
		/// <summary>
		/// Same opaque three-byte dodge, with one packed ARGB color as the source for all pixels.
		/// </summary>
		internal override void OpenDrive(byte[] firstGenerator, int childData,
			int addressDisposed, int sessionList, byte[] nextOptions, int currentNames)
		{
			byte a = 255;
			byte b0, b1, b2, t0, t1, t2 ,t3;
			for (var i = 0; i < addressDisposed; i++)
			{
				// t0 = alpha value of source pixel w/ mask
				if (nextOptions[currentNames + i] == 0) continue;
				t0 = (byte)((sessionList >> 24) & 255);
				t1 = (byte)((sessionList >> 16) & 255);
				t2 = (byte)((sessionList >> 8) & 255);
				t3 = (byte)(sessionList & 255);
				if (nextOptions[currentNames + i] < 255)
					t0 = (byte)(t0 * nextOptions[currentNames + i] + 255 >> 8);
				if (t0 == 0) continue;
				b0 = firstGenerator[childData + 3 * i];
				b1 = firstGenerator[childData + 3 * i + 1];
				b2 = firstGenerator[childData + 3 * i + 2];

				byte ra = (byte)(255 - a);
				byte rra = (byte)(255 - t0);
				int as_ = b0 * t0;
				int ags = b1 * t0;
				int abs = b2 * t0;
				int ds = t1 * a;
				int dgs = t2 * a;
				int dbs = t3 * a;
				int sa = t0 * a;

				if ((ds + as_ >= sa))
					b0 = (byte)(sa + t1 * ra + b0 * rra + 255 >> 8);
				else
					b0 = (byte)(as_ / (255 - ((t1 << 8) / t0)) + (t1 * ra + b0 * rra + 255 >> 8));
				if (dgs + ags >= sa)
					b1 = (byte)(sa + t2 * ra + b1 * rra + 255 >> 8);
				else
					b1 = (byte)(ags / (255 - ((t2 << 8) / t0)) + (t2 * ra + b1 * rra + 255 >> 8));
				if (dbs + abs >= sa)
					b2 = (byte)(sa + t3 * ra + b2 * rra + 255 >> 8);
				else
					b2 = (byte)(abs / (255 - ((t3 << 8) / t0)) + (t3 * ra + b2 * rra + 255 >> 8));

				// store result
				firstGenerator[childData + 3 * i] = b0;
				firstGenerator[childData + 3 * i + 1] = b1;
				firstGenerator[childData + 3 * i + 2] = b2;

			}
		}

		/// <summary>
		/// One opaque byte per destination pixel. The source gives two bytes per pixel, value then
		/// alpha, and only the value is dodged.
		/// </summary>
		internal override void RegisterOutline(byte[] firstGenerator, int childData,
			int addressDisposed, byte[] sessionList, int nextOptions, byte[] currentNames, int childManager)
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
					t0 = (byte)(t0 * currentNames[childManager + i] + 255 >> 8);
				if (t0 == 0) continue;
				b0 = firstGenerator[childData + i];

				byte ra = (byte)(255 - a);
				byte rra = (byte)(255 - t0);
				int as_ = b0 * t0;
				// t1a is Sc·255, the Sc·Da term with the destination taken as opaque.
				int t1a = t1 * a;
				int sa = t0 * a;
				if (t1a + as_ >= sa)
					b0 = (byte)(sa + t1 * ra + b0 * rra + 255 >> 8);
				else
					b0 = (byte)(as_ / (255 - ((t1 << 8) / t0)) + (t1 * ra + b0 * rra + 255 >> 8));
				firstGenerator[childData + i] = b0;
			}
		}

		/// <summary>
		/// Single-channel dodge with one packed source whose bits 8–15 are alpha and bits 0–7 the
		/// value.
		/// </summary>
		internal override void RegisterOutline(byte[] firstGenerator, int childData,
			int addressDisposed, int sessionList, byte[] nextOptions, int currentNames)
		{
			byte a = 255;
			byte b0, t0, t1;
			for (int i = 0; i < addressDisposed; i++)
			{
				// t0 = alpha value of source pixel w/ mask
				if (nextOptions[currentNames + i] == 0) continue;
				t0 = (byte)((sessionList >> 8) & 255);
				t1 = (byte)(sessionList & 255);

				if (nextOptions[currentNames + i] < 255)
					t0 = (byte)(t0 * nextOptions[currentNames + i] + 255 >> 8);
				if (t0 == 0) continue;
				b0 = firstGenerator[childData + i];

				byte ra = (byte)(255 - a);
				byte rra = (byte)(255 - t0);
				int as_ = b0 * t0;
				int t1a = t1 * a;
				int sa = t0 * a;
				// Example with Sa = 128 after masking, Sv = 32 and Dv = 64: 8160 + 8192 < 32640,
				// so the divisor is 255 − 8192 / 128 = 191. Then 8192 / 191 = 42, plus (0 + 64·127
				// + 255) >> 8 = 32, gives 74.
				if (t1a + as_ >= sa)
					b0 = (byte)(sa + t1 * ra + b0 * rra + 255 >> 8);
				else
					b0 = (byte)(as_ / (255 - ((t1 << 8) / t0)) + (t1 * ra + b0 * rra + 255 >> 8));
				firstGenerator[childData + i] = b0;

			}
		}
	}
}
