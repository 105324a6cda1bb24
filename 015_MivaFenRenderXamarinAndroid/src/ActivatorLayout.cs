/*
 * Blends a source row into a destination row in place, using a difference formula in 8-bit fixed
 * point. Each HidePackage overload walks lockHeader pixels and reads one coverage byte per pixel.
 * It scales the source by that coverage and then merges it into the destination. The overloads
 * differ in two ways: the destination is either packed ARGB ints or 4-byte R,G,B,A runs, and the
 * source is either a per-pixel array or one solid ARGB int.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
	class ActivatorLayout : NodeEventArgs
	{
		#region Public Constructors

		public ActivatorLayout()
		{
		}

		#endregion Public Constructors

		#region Internal Methods

		/// <summary>
		/// Both buffers hold one ARGB pixel per int, with alpha in bits 24–31. lastUserData,
		/// previousQuery and parentGenerator are the start offsets into the destination, source and
		/// coverage arrays.
		/// </summary>
		internal override void HidePackage(int[] containerToken, int lastUserData, int lockHeader, int[] firstKeywords, int previousQuery, byte[] nextColor, int parentGenerator)
		{
			byte bda = 0, bdr, bdg, bdb,
			sda, sdr, sdg, sdb;

			for (int x = 0; x < lockHeader; x++)
			{
				// A coverage of 0 skips the pixel entirely, so the destination keeps its old
				// value.
				if (nextColor[parentGenerator + x] != 0)
				{
					// The & 0xFF mask matters. When alpha is 128 or more the int is negative, and
					// >> copies the sign bit into the high bits.
					sda = (byte)((firstKeywords[previousQuery + x] >> 24) & 0xFF);
					sdr = (byte)((firstKeywords[previousQuery + x] >> 16) & 0xFF);
					sdg = (byte)((firstKeywords[previousQuery + x] >> 8) & 0xFF);
					sdb = (byte)((firstKeywords[previousQuery + x]) & 0xFF);

					// Coverage 255 leaves the source unscaled. For other values each channel
					// becomes (s*c+255)>>8, because + binds tighter than >>. For example, s=200
					// and c=128 give 25855>>8 = 100.
					if (nextColor[parentGenerator + x] < 255)
					{
						sdr = (byte)(sdr * nextColor[parentGenerator + x] + 255 >> 8);
						sdg = (byte)(sdg * nextColor[parentGenerator + x] + 255 >> 8);
						sdb = (byte)(sdb * nextColor[parentGenerator + x] + 255 >> 8);

						sda = (byte)(sda * nextColor[parentGenerator + x] + 255 >> 8);
					}

					// If the scaled source alpha is zero, the destination pixel is not touched.
					if (sda != 0)
					{

						bda = (byte)((containerToken[lastUserData + x] >> 24) & 0xFF);
						bdr = (byte)((containerToken[lastUserData + x] >> 16) & 0xFF);
						bdg = (byte)((containerToken[lastUserData + x] >> 8) & 0xFF);
						bdb = (byte)((containerToken[lastUserData + x]) & 0xFF);

						// Each colour channel becomes s + d - 2*min(s*da, d*sa)/256, rounded up.
						// With s=100, d=200 and both alphas 255, min is 25500 and (51000+255)>>8 =
						// 200. The result is 100+200-200 = 100.
						bdr = (byte)(sdr + bdr - (2 * Math.Min(sdr * bda, bdr * sda) + 255 >> 8));
						bdg = (byte)(sdg + bdg - (2 * Math.Min(sdg * bda, bdg * sda) + 255 >> 8));
						bdb = (byte)(sdb + bdb - (2 * Math.Min(sdb * bda, bdb * sda) + 255 >> 8));

						// The result alpha is sa + da - sa*da/256, rounded up. For example, sa=128
						// and da=255 give 128+255-128 = 255.
						bda = (byte)(sda + bda - (sda * bda + 255 >> 8));

						// bda << 24 is done in int. For alpha values of 128 and above it sets the
						// sign bit, which matches the layout the reads expect.
						containerToken[lastUserData + x] = (bda << 24) + (bdr << 16) + (bdg << 8) + bdb;
					}
				}
			}
		}

		/// <summary>
		/// This overload blends one solid ARGB colour (firstKeywords) against a coverage run
		/// (previousQuery, starting at nextColor). The colour is unpacked again inside the loop
		/// because the coverage scaling overwrites sda through sdb for each pixel.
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

						bdr = (byte)(sdr + bdr - (2 * Math.Min(sdr * bda, bdr * sda) + 255 >> 8));
						bdg = (byte)(sdg + bdg - (2 * Math.Min(sdg * bda, bdg * sda) + 255 >> 8));
						bdb = (byte)(sdb + bdb - (2 * Math.Min(sdb * bda, bdb * sda) + 255 >> 8));

						bda = (byte)(sda + bda - (sda * bda + 255 >> 8));

						containerToken[lastUserData + x] = (bda << 24) + (bdr << 16) + (bdg << 8) + bdb;
					}
				}
			}
		}

		/// <summary>
		/// Both buffers store each pixel as four bytes in R,G,B,A order, so pixel x begins at
		/// offset + 4*x. Coverage still uses one byte per pixel, at parentGenerator + x.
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

						bdr = (byte)(sdr + bdr - (2 * Math.Min(sdr * bda, bdr * sda) + 255 >> 8));
						bdg = (byte)(sdg + bdg - (2 * Math.Min(sdg * bda, bdg * sda) + 255 >> 8));
						bdb = (byte)(sdb + bdb - (2 * Math.Min(sdb * bda, bdb * sda) + 255 >> 8));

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
		/// The solid colour arrives as a packed ARGB int, but it is written into an R,G,B,A byte
		/// destination. The unpacked channels are stored in byte order instead of bit order.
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

						bdr = (byte)(sdr + bdr - (2 * Math.Min(sdr * bda, bdr * sda) + 255 >> 8));
						bdg = (byte)(sdg + bdg - (2 * Math.Min(sdg * bda, bdg * sda) + 255 >> 8));
						bdb = (byte)(sdb + bdb - (2 * Math.Min(sdb * bda, bdb * sda) + 255 >> 8));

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
