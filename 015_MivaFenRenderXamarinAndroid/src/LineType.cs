/*
 * Blends source pixels into a destination row in place, using an exclusion-style formula in 8-bit
 * fixed point. For each of lockHeader pixels, a coverage byte of 0 skips the pixel and a value
 * below 255 scales the source channels down. The scaled source is then combined with the
 * destination. The four overloads pair an int-ARGB or byte-RGBA destination with either a
 * per-pixel source array or one solid ARGB int.
 */
namespace MivaFen.Render.Xamarin.Android
{
	class LineType : NodeEventArgs
	{
		#region Public Constructors

		public LineType()
		{
		}
		#endregion Public Constructors

		#region Internal Methods

		/// <summary>
		/// Source and destination are packed ARGB ints. firstKeywords is read at previousQuery + x,
		/// and the coverage byte at parentGenerator + x.
		/// </summary>
		internal override void HidePackage(int[] containerToken, int lastUserData, int lockHeader, int[] firstKeywords, int previousQuery, byte[] nextColor, int parentGenerator)
		{
			byte bda = 0, bdr, bdg, bdb,
			sda, sdr, sdg, sdb;

			for (int x = 0; x < lockHeader; x++)
			{
				if (nextColor[parentGenerator + x] != 0)
				{
					sda = (byte)((firstKeywords[previousQuery + x] >> 24) & 0xFF);
					sdr = (byte)((firstKeywords[previousQuery + x] >> 16) & 0xFF);
					sdg = (byte)((firstKeywords[previousQuery + x] >> 8) & 0xFF);
					sdb = (byte)((firstKeywords[previousQuery + x]) & 0xFF);

					// Coverage scaling is (s*c+255)>>8, since + binds tighter than >>. For
					// example, c=64 turns s=255 into (16320+255)>>8 = 64.
					if (nextColor[parentGenerator + x] < 255)
					{
						sdr = (byte)(sdr * nextColor[parentGenerator + x] + 255 >> 8);
						sdg = (byte)(sdg * nextColor[parentGenerator + x] + 255 >> 8);
						sdb = (byte)(sdb * nextColor[parentGenerator + x] + 255 >> 8);

						sda = (byte)(sda * nextColor[parentGenerator + x] + 255 >> 8);
					}

					// A source that becomes fully transparent after scaling leaves the destination
					// pixel unchanged.
					if (sda != 0)
					{
						bda = (byte)((containerToken[lastUserData + x] >> 24) & 0xFF);
						bdr = (byte)((containerToken[lastUserData + x] >> 16) & 0xFF);
						bdg = (byte)((containerToken[lastUserData + x] >> 8) & 0xFF);
						bdb = (byte)((containerToken[lastUserData + x]) & 0xFF);

						// These two values are the destinations's and source's complementary
						// alphas, 255 - alpha.
						var bda1 = (byte)(255 - bda);
						var sda1 = (byte)(255 - sda);

						// The alpha terms cancel, so each colour channel reduces to (255*s + 255*d
						// - 2*s*d + 255)>>8. The full sum is computed in int before the cast. With
						// s=100 and d=200, (25500+51000-40000+255)>>8 = 143. With s=d=255 the
						// result is 0.
						bdr = (byte)(sdr * bda + bdr * sda - 2 * sdr * bdr
							+ sdr * bda1 + bdr * sda1 + 255 >> 8);

						bdg = (byte)(sdg * bda + bdg * sda - 2 * sdg * bdg
							+ sdg * bda1 + bdg * sda1 + 255 >> 8);

						bdb = (byte)(sdb * bda + bdb * sda - 2 * sdb * bdb
							+ sdb * bda1 + bdb * sda1 + 255 >> 8);

						// Alpha is combined with the same union rule as in the other blend: sa +
						// da - (sa*da+255)>>8.
						bda = (byte)(sda + bda - (sda * bda + 255 >> 8));

						// Alpha values of 128 and above make the int negative. The read path masks
						// the sign-extended bits with & 0xFF.
						containerToken[lastUserData + x] = (bda << 24) + (bdr << 16) + (bdg << 8) + bdb;
					}
				}
			}
		}

		/// <summary>
		/// One solid ARGB colour (firstKeywords) is blended through a coverage run that starts at
		/// nextColor. The colour is unpacked on every pixel because the scaling step overwrites sda
		/// through sdb.
		/// </summary>
		internal override void HidePackage(int[] containerToken, int lastUserData, int lockHeader, int firstKeywords, byte[] previousQuery, int nextColor)
		{
			byte bda = 0, bdr, bdg, bdb,
			sda, sdr, sdg, sdb;

			for (int x = 0; x < lockHeader; x++)
			{
				if (previousQuery[nextColor + x] != 0)
				{
					sda = (byte)((firstKeywords >> 24) & 0xFF);
					sdr = (byte)((firstKeywords >> 16) & 0xFF);
					sdg = (byte)((firstKeywords >> 8) & 0xFF);
					sdb = (byte)((firstKeywords) & 0xFF);

					if (previousQuery[nextColor + x] < 255)
					{
						sdr = (byte)(sdr * previousQuery[nextColor + x] + 255 >> 8);
						sdg = (byte)(sdg * previousQuery[nextColor + x] + 255 >> 8);
						sdb = (byte)(sdb * previousQuery[nextColor + x] + 255 >> 8);

						sda = (byte)(sda * previousQuery[nextColor + x] + 255 >> 8);
					}

					if (sda != 0)
					{
						bda = (byte)((containerToken[lastUserData + x] >> 24) & 0xFF);
						bdr = (byte)((containerToken[lastUserData + x] >> 16) & 0xFF);
						bdg = (byte)((containerToken[lastUserData + x] >> 8) & 0xFF);
						bdb = (byte)((containerToken[lastUserData + x]) & 0xFF);

						var bda1 = (byte)(255 - bda);
						var sda1 = (byte)(255 - sda);

						bdr = (byte)(sdr * bda + bdr * sda - 2 * sdr * bdr
							+ sdr * bda1 + bdr * sda1 + 255 >> 8);

						bdg = (byte)(sdg * bda + bdg * sda - 2 * sdg * bdg
							+ sdg * bda1 + bdg * sda1 + 255 >> 8);

						bdb = (byte)(sdb * bda + bdb * sda - 2 * sdb * bdb
							+ sdb * bda1 + bdb * sda1 + 255 >> 8);

						bda = (byte)(sda + bda - (sda * bda + 255 >> 8));

						containerToken[lastUserData + x] = (bda << 24) + (bdr << 16) + (bdg << 8) + bdb;
					}
				}
			}
		}

		/// <summary>
		/// Each pixel occupies four bytes in R,G,B,A order, so channel k of pixel x sits at offset
		/// + 4*x + k. The coverage array is indexed once per pixel.
		/// </summary>
		internal override void HidePackage(byte[] containerToken, int lastUserData, int lockHeader, byte[] firstKeywords, int previousQuery, byte[] nextColor, int parentGenerator)
		{
			byte bda = 0, bdr, bdg, bdb,
			sda, sdr, sdg, sdb;

			for (int x = 0; x < lockHeader; x++)
			{
				if (nextColor[parentGenerator + x] != 0)
				{
					sdr = (firstKeywords[previousQuery + 4 * x]);
					sdg = (firstKeywords[previousQuery + 4 * x + 1]);
					sdb = (firstKeywords[previousQuery + 4 * x + 2]);
					sda = (firstKeywords[previousQuery + 4 * x + 3]);

					if (nextColor[parentGenerator + x] < 255)
					{
						sdr = (byte)(sdr * nextColor[parentGenerator + x] + 255 >> 8);
						sdg = (byte)(sdg * nextColor[parentGenerator + x] + 255 >> 8);
						sdb = (byte)(sdb * nextColor[parentGenerator + x] + 255 >> 8);

						sda = (byte)(sda * nextColor[parentGenerator + x] + 255 >> 8);
					}

					if (sda != 0)
					{
						bdr = (containerToken[lastUserData + 4 * x]);
						bdg = (containerToken[lastUserData + 4 * x + 1]);
						bdb = (containerToken[lastUserData + 4 * x + 2]);
						bda = (containerToken[lastUserData + 4 * x + 3]);

						var bda1 = (byte)(255 - bda);
						var sda1 = (byte)(255 - sda);

						bdr = (byte)(sdr * bda + bdr * sda - 2 * sdr * bdr
							+ sdr * bda1 + bdr * sda1 + 255 >> 8);

						bdg = (byte)(sdg * bda + bdg * sda - 2 * sdg * bdg
							+ sdg * bda1 + bdg * sda1 + 255 >> 8);

						bdb = (byte)(sdb * bda + bdb * sda - 2 * sdb * bdb
							+ sdb * bda1 + bdb * sda1 + 255 >> 8);

						bda = (byte)(sda + bda - (sda * bda + 255 >> 8));

						containerToken[lastUserData + 4 * x] = bdr;
						containerToken[lastUserData + 4 * x + 1] = bdg;
						containerToken[lastUserData + 4 * x + 2] = bdb;
						containerToken[lastUserData + 4 * x + 3] = bda;
					}
				}
			}
		}

		/// <summary>
		/// The solid colour is given as packed ARGB, but the destination is R,G,B,A bytes. The
		/// channels are split by shifting and then stored in byte order.
		/// </summary>
		internal override void HidePackage(byte[] containerToken, int lastUserData, int lockHeader, int firstKeywords, byte[] previousQuery, int nextColor)
		{
			byte bda = 0, bdr, bdg, bdb,
			sda, sdr, sdg, sdb;

			for (int x = 0; x < lockHeader; x++)
			{
				if (previousQuery[nextColor + x] != 0)
				{
					sda = (byte)((firstKeywords >> 24) & 0xFF);
					sdr = (byte)((firstKeywords >> 16) & 0xFF);
					sdg = (byte)((firstKeywords >> 8) & 0xFF);
					sdb = (byte)((firstKeywords) & 0xFF);

					if (previousQuery[nextColor + x] < 255)
					{
						sdr = (byte)(sdr * previousQuery[nextColor + x] + 255 >> 8);
						sdg = (byte)(sdg * previousQuery[nextColor + x] + 255 >> 8);
						sdb = (byte)(sdb * previousQuery[nextColor + x] + 255 >> 8);

						sda = (byte)(sda * previousQuery[nextColor + x] + 255 >> 8);
					}

					if (sda != 0)
					{
						bdr = (containerToken[lastUserData + 4 * x]);
						bdg = (containerToken[lastUserData + 4 * x + 1]);
						bdb = (containerToken[lastUserData + 4 * x + 2]);
						bda = (containerToken[lastUserData + 4 * x + 3]);

						var bda1 = (byte)(255 - bda);
						var sda1 = (byte)(255 - sda);

						bdr = (byte)(sdr * bda + bdr * sda - 2 * sdr * bdr
							+ sdr * bda1 + bdr * sda1 + 255 >> 8);

						bdg = (byte)(sdg * bda + bdg * sda - 2 * sdg * bdg
							+ sdg * bda1 + bdg * sda1 + 255 >> 8);

						bdb = (byte)(sdb * bda + bdb * sda - 2 * sdb * bdb
							+ sdb * bda1 + bdb * sda1 + 255 >> 8);

						bda = (byte)(sda + bda - (sda * bda + 255 >> 8));

						containerToken[lastUserData + 4 * x] = bdr;
						containerToken[lastUserData + 4 * x + 1] = bdg;
						containerToken[lastUserData + 4 * x + 2] = bdb;
						containerToken[lastUserData + 4 * x + 3] = bda;
					}
				}
			}
		}

		#endregion Internal Methods
	}
}
