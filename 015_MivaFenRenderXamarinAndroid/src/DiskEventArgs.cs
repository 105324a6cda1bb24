/*
 * Blends source pixels into a destination buffer in place, weighting each source colour by its
 * alpha times a coverage byte from a mask array. Overloads come in pairs per destination layout:
 * packed ARGB ints, four bytes per pixel, one byte, two bytes of value and alpha, or three colour
 * bytes. One of each pair reads a source span at an offset, the other one colour packed into an
 * int. Each method walks uriCount pixels and skips pixels whose coverage or alpha is zero. Where
 * the destination has alpha, alphas combine as a + b − a·b and the colour weight is divided by
 * that.
 */
namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Holds no fields, so one instance can serve any number of calls.
	/// </summary>
	internal class DiskEventArgs : ActivityService
	{
		public DiskEventArgs()
		{
		}

		/// <summary>
		/// Packed ints in both buffers, one per pixel with alpha in bits 24–31; the mask byte at
		/// nodePosition + j scales the source alpha of pixel j, and source and destination may
		/// start at different offsets.
		/// </summary>
		internal override void RebuildResource(int[] timerPosition, int parentContainer, int uriCount, int[] pathToken, int messagePosition, byte[] variableCollection, int nodePosition)
		{
			byte ss, ss_r, ss_g, ss_b, dd, dd_r, dd_g, dd_b;
			double mca_r, mca_g;

			for (int j = 0; j < uriCount; j++)
			{
				// (a·m + 255) >> 8 approximates a·m/255 and is exact at both ends: 255 and 255
				// give (65025 + 255) >> 8 = 255, and zero coverage gives (0 + 255) >> 8 = 0, so
				// the skip and copy tests below are exact.
				dd = (byte)((((pathToken[messagePosition + j] >> 24) & 0xFF) * variableCollection[nodePosition + j] + 0xFF) >> 8);
				if (dd == 0)
					continue;

				// Full coverage of an opaque source takes the source int unchanged and bypasses
				// the floating-point blend.
				if (dd == 255)
				{
					timerPosition[parentContainer + j] = pathToken[messagePosition + j];
					continue;
				}

				ss_r = (byte)((pathToken[messagePosition + j] >> 16) & 0xFF);
				ss_g = (byte)((pathToken[messagePosition + j] >> 8)& 0xFF);
				ss_b = (byte)(pathToken[messagePosition + j] & 0xFF);

				dd_r = (byte)((timerPosition[parentContainer + j] >> 16) & 0xFF);
				dd_g = (byte)((timerPosition[parentContainer + j] >> 8) & 0xFF);
				dd_b = (byte)(timerPosition[parentContainer + j] & 0xFF);
				ss = (byte)((timerPosition[parentContainer + j] >> 24) & 0xFF);

				mca_r = (double)dd / 255.0;

				if (ss != 255) // when no alpha channel mca_r equals to dd / 255 all the time
				{
					// A source at effective alpha 128 over a transparent pixel gives 0 + 0.502 − 0
					// = 0.502, stored as 128, and the weight 0.502 / 0.502 = 1 makes the colour
					// purely the source's.
					mca_g = (double)ss / 255.0;
					mca_g = mca_g + mca_r - mca_g * mca_r;
					ss = (byte)(mca_g * 255.0);
					// The union is never zero here, because a zero effective alpha was skipped
					// above, so the division is defined.
					mca_r /= mca_g;
				}

				// Each channel becomes dest·(1 − w) + source·w and the byte cast truncates; dest 0
				// and source 255 at w = 0.5 give 127.
				mca_g = 1.0 - mca_r;
				dd_b = (byte)((dd_b) * (mca_g) + (ss_b) * (mca_r));
				dd_g = (byte)((dd_g) * (mca_g) + (ss_g) * (mca_r));
				dd_r = (byte)((dd_r) * (mca_g) + (ss_r) * (mca_r));

				// The alpha written is ss: an unchanged 255 for an opaque destination, otherwise
				// the union computed in the branch above.
				timerPosition[parentContainer + j] = (ss << 24) + (dd_r << 16) + (dd_g << 8) + dd_b;
			}
		}

		/// <summary>
		/// Same blend with one ARGB colour for every pixel: pathToken is the colour,
		/// messagePosition the mask array and variableCollection the mask offset.
		/// </summary>
		internal override void RebuildResource(int[] timerPosition, int parentContainer, int uriCount, int pathToken, byte[] messagePosition, int variableCollection)
		{
			byte ss;
			byte dd, dd_r, dd_g, dd_b;
			// The colour's channels are unpacked once, outside the loop, because they do not
			// change from pixel to pixel.
			byte ss_a = (byte)((pathToken >> 24) & 0xFF);
			byte ss_r = (byte)((pathToken >> 16) & 0xFF);
			byte ss_g = (byte)((pathToken >> 8) & 0xFF);
			byte ss_b = (byte)(pathToken & 0xFF);

			double mca_r, mca_g;

			for (int j = 0; j < uriCount; j++)
			{
				ss = (byte)((ss_a * messagePosition[variableCollection + j] + 0xFF) >> 8);
				if (ss == 0)
					continue;

				// ss reaches 255 only when both the colour's alpha and the coverage are 255, so
				// the int copied already carries alpha 255.
				if (ss == 255)
				{
					timerPosition[parentContainer + j] = pathToken;
					continue;
				}

				dd_r = (byte)((timerPosition[parentContainer + j] >> 16) & 0xFF);
				dd_g = (byte)((timerPosition[parentContainer + j] >> 8) & 0xFF);
				dd_b = (byte)(timerPosition[parentContainer + j] & 0xFF);
				dd = (byte)((timerPosition[parentContainer + j] >> 24) & 0xFF);

				mca_r = (double)ss / 255.0;

				if (dd != 255)
				{
					mca_g = (double)dd / 255.0;
					mca_g = mca_g + mca_r - mca_g * mca_r;
					dd = (byte)(mca_g * 255.0);
					mca_r /= mca_g;
				}

				mca_g = 1.0 - mca_r;
				dd_b = (byte)((dd_b) * (mca_g) + (ss_b) * (mca_r));
				dd_g = (byte)((dd_g) * (mca_g) + (ss_g) * (mca_r));
				dd_r = (byte)((dd_r) * (mca_g) + (ss_r) * (mca_r));

				timerPosition[parentContainer + j] = (dd << 24) + (dd_r << 16) + (dd_g << 8) + dd_b;
			}
		}

		/// <summary>
		/// Four bytes per pixel in both buffers, read as R, G, B, A at offset + 4·j; the mask still
		/// advances one byte per pixel.
		/// </summary>
		internal override void RebuildResource(byte[] timerPosition, int parentContainer, int uriCount, byte[] pathToken, int messagePosition, byte[] variableCollection, int nodePosition)
		{
			byte ss_a, ss_r, ss_g, ss_b, dd_a, dd_r, dd_g, dd_b;
			double mca_r, mca_g;

			for (int j = 0; j < uriCount; j++)
			{
				// Zero coverage or zero source alpha leaves the pixel untouched; this overload has
				// no opaque copy path, so full coverage still goes through the blend.
				if (variableCollection[nodePosition + j] == 0)
					continue;

				ss_a = pathToken[messagePosition + 4 * j + 3];
				if (ss_a == 0)
					continue;

				ss_r = pathToken[messagePosition + 4 * j];
				ss_g = pathToken[messagePosition + 4 * j + 1];
				ss_b = pathToken[messagePosition + 4 * j + 2];
				dd_r = timerPosition[parentContainer + 4 * j];
				dd_g = timerPosition[parentContainer + 4 * j + 1];
				dd_b = timerPosition[parentContainer + 4 * j + 2];
				dd_a = timerPosition[parentContainer + 4 * j + 3];

				// The weight is coverage·alpha/65025 in floating point; coverage 128 with alpha
				// 255 gives 0.502.
				mca_r = (double)(variableCollection[nodePosition + j] * ss_a) / 255.0 / 255.0;

				// Both factors are nonzero past the skips, so the union below is never zero and
				// the division is defined.
				if (dd_a != 255)
				{
					mca_g = (double)dd_a / 255.0;
					mca_g = mca_g + mca_r - mca_g * mca_r;
					dd_a = (byte)(mca_g * 255.0);
					mca_r /= mca_g;
				}

				mca_g = 1.0 - mca_r;
				dd_b = (byte)((dd_b) * (mca_g) + (ss_b) * (mca_r));
				dd_g = (byte)((dd_g) * (mca_g) + (ss_g) * (mca_r));
				dd_r = (byte)((dd_r) * (mca_g) + (ss_r) * (mca_r));

				timerPosition[parentContainer + 4 * j] = dd_r;
				timerPosition[parentContainer + 4 * j + 1] = dd_g;
				timerPosition[parentContainer + 4 * j + 2] = dd_b;
				timerPosition[parentContainer + 4 * j + 3] = dd_a;
			}
		}

		/// <summary>
		/// Four-byte destination with one packed colour: bits 16–23 (ss_b) go to byte 0, bits 8–15
		/// (ss_g) to byte 1, bits 0–7 (ss_a) to byte 2, and bits 24–31, held in ss_r, are the alpha
		/// at byte 3.
		/// </summary>
		internal override void RebuildResource(byte[] timerPosition, int parentContainer, int uriCount, int pathToken, byte[] messagePosition, int variableCollection)
		{
			byte ss_b = (byte)((pathToken >> 16) & 0xFF);
			byte ss_g = (byte)((pathToken >> 8) & 0xFF);
			byte ss_a = (byte)(pathToken & 0xFF);
			byte ss_r;
			byte dd, dd_r, dd_g, dd_b;

			double mca_r, mca_g;

			for (int j = 0; j < uriCount; j++)
			{
				if (messagePosition[variableCollection + j] == 0)
					continue;

				// ss_r is reloaded from the colour on each pixel because the step below overwrites
				// it with the coverage-scaled alpha.
				ss_r = (byte)((pathToken >> 24) & 0xFF);
				if (ss_r == 0)
					continue;

				ss_r = (byte)((ss_r * messagePosition[variableCollection + j] + 0xFF) >> 8);
				// An alpha of 255 after scaling means both the colour alpha and the coverage are
				// 255, so the colour bytes are copied in the same order the blend writes them.
				if (ss_r == 255)
				{
					timerPosition[parentContainer + 4 * j] = ss_b;
					timerPosition[parentContainer + 4 * j + 1] = ss_g;
					timerPosition[parentContainer + 4 * j + 2] = ss_a;
					timerPosition[parentContainer + 4 * j + 3] = ss_r;
					continue;
				}

				dd_r = timerPosition[parentContainer + 4 * j];
				dd_g = timerPosition[parentContainer + 4 * j + 1];
				dd_b = timerPosition[parentContainer + 4 * j + 2];
				dd = timerPosition[parentContainer + 4 * j + 3];

				mca_r = (double)ss_r / 255.0;

				if (dd != 255)
				{
					mca_g = (double)dd / 255.0;
					mca_g = mca_g + mca_r - mca_g * mca_r;
					dd = (byte)(mca_g * 255.0);
					mca_r /= mca_g;
				}

				mca_g = 1.0 - mca_r;
				// The pairing matches the copy path: byte 2 mixes with ss_a and byte 0 with ss_b.
				dd_b = (byte)((dd_b) * (mca_g) + (ss_a) * (mca_r));
				dd_g = (byte)((dd_g) * (mca_g) + (ss_g) * (mca_r));
				dd_r = (byte)((dd_r) * (mca_g) + (ss_b) * (mca_r));

				timerPosition[parentContainer + 4 * j] = dd_r;
				timerPosition[parentContainer + 4 * j + 1] = dd_g;
				timerPosition[parentContainer + 4 * j + 2] = dd_b;
				timerPosition[parentContainer + 4 * j + 3] = dd;
			}
		}

		/// <summary>
		/// One byte per destination pixel with no alpha; the source has two bytes per pixel, value
		/// then alpha, and the weight coverage·alpha/65025 is applied without any alpha union.
		/// </summary>
		internal override void GenerateWindow(byte[] timerPosition, int parentContainer, int uriCount, byte[] pathToken, int messagePosition, byte[] variableCollection, int nodePosition)
		{
			byte ss, ss_r, dd;
			double mca_r, mca_g;

			for (int j = 0; j < uriCount; j++)
			{
				if (variableCollection[nodePosition + j] == 0)
					continue;

				dd = pathToken[messagePosition + 2 * j + 1];
				if (dd == 0)
					continue;

				ss = pathToken[messagePosition + 2 * j];
				ss_r = timerPosition[parentContainer + j];

				// Coverage 255, alpha 128, destination 0 and source 200 give w = 32640/65025 ≈
				// 0.502 and a result of (byte)(200·0.502) = 100.
				mca_r = (double)(variableCollection[nodePosition + j] * dd) / 255.0 / 255.0;
				mca_g = 1.0 - mca_r;

				ss_r = (byte)((ss_r) * (mca_g) + (ss) * (mca_r));

				timerPosition[parentContainer + j] = ss_r;
			}
		}

		/// <summary>
		/// One-byte destination with one colour int whose bits 8–15 (ss) act as alpha and bits 0–7
		/// (ss_a) as the value; the higher bits are not read.
		/// </summary>
		internal override void GenerateWindow(byte[] timerPosition, int parentContainer, int uriCount, int pathToken, byte[] messagePosition, int variableCollection)
		{
			byte dd;
			byte ss = (byte)((pathToken >> 8) & 0xFF);
			byte ss_a = (byte)(pathToken & 0xFF);
			double mca_r, mca_g;

			for (int j = 0; j < uriCount; j++)
			{
				// ss does not change across the loop, so a colour with zero alpha leaves the whole
				// span unchanged.
				if (messagePosition[variableCollection + j] == 0 || ss == 0)
					continue;

				dd = timerPosition[parentContainer + j];
				mca_r = (double)(messagePosition[variableCollection + j] * ss) / 255.0 / 255.0;
				mca_g = 1.0 - mca_r;

				dd = (byte)((dd) * (mca_g) + (ss_a) * (mca_r));

				timerPosition[parentContainer + j] = dd;
			}
		}

		/// <summary>
		/// Two bytes per pixel in both buffers, value then alpha. The value blends as in the
		/// one-byte case, but the destination alpha is unioned and the weight is divided by the
		/// union.
		/// </summary>
		internal override void EnablePartition(byte[] timerPosition, int parentContainer, int uriCount, byte[] pathToken, int messagePosition, byte[] variableCollection, int nodePosition)
		{
			byte ss, ss_a, dd, dd_a;
			double mca_r, mca_g;

			for (int j = 0; j < uriCount; j++)
			{
				if (variableCollection[nodePosition + j] == 0)
					continue;

				ss_a = pathToken[messagePosition + 2 * j + 1];
				if (ss_a == 0)
					continue;

				ss = pathToken[messagePosition + 2 * j];
				dd = timerPosition[parentContainer + 2 * j];
				dd_a = timerPosition[parentContainer + 2 * j + 1];

				mca_r = (double)(variableCollection[nodePosition + j] * ss_a) / 255.0 / 255.0;

				// At destination alpha 0 and weight 0.5, the union is 0.5 and is stored as 127,
				// while the weight becomes 1, so the value becomes the source's.
				if (dd_a != 255)
				{
					mca_g = (double)dd_a / 255.0;
					mca_g = mca_g + mca_r - mca_g * mca_r;
					dd_a = (byte)(mca_g * 255.0);
					mca_r /= mca_g;
				}

				mca_g = 1.0 - mca_r;
				dd = (byte)((dd) * (mca_g) + (ss) * (mca_r));

				timerPosition[parentContainer + 2 * j] = dd;
				timerPosition[parentContainer + 2 * j + 1] = dd_a;
			}
		}

		/// <summary>
		/// The colour int packs alpha in bits 8–15 (ss) and the value in bits 0–7 (ss_a), as in the
		/// one-byte colour overload, and the destination is two bytes per pixel.
		/// </summary>
		internal override void EnablePartition(byte[] timerPosition, int parentContainer, int uriCount, int pathToken, byte[] messagePosition, int variableCollection)
		{
			byte dd, dd_a;
			byte ss = (byte)((pathToken >> 8) & 0xFF);
			byte ss_a = (byte)(pathToken & 0xFF);
			double mca_r, mca_g;

			for (int j = 0; j < uriCount; j++)
			{
				if (messagePosition[variableCollection + j] == 0 || ss == 0)
					continue;

				dd = timerPosition[parentContainer + 2 * j];
				dd_a = timerPosition[parentContainer + 2 * j + 1];

				mca_r = (double)(messagePosition[variableCollection + j] * ss) / 255.0 / 255.0;

				if (dd_a != 255)
				{
					mca_g = (double)dd_a / 255.0;
					mca_g = mca_g + mca_r - mca_g * mca_r;
					dd_a = (byte)(mca_g * 255.0);
					mca_r /= mca_g;
				}

				mca_g = 1.0 - mca_r;
				dd = (byte)((dd) * (mca_g) + (ss_a) * (mca_r));

				timerPosition[parentContainer + 2 * j] = dd;
				timerPosition[parentContainer + 2 * j + 1] = dd_a;
			}
		}

		/// <summary>
		/// Three-byte RGB destination from a four-byte RGBA source. The strides differ, 3·j against
		/// 4·j, so both index the same pixel j.
		/// </summary>
		internal override void DetachCondition(byte[] timerPosition, int parentContainer, int uriCount, byte[] pathToken, int messagePosition, byte[] variableCollection, int nodePosition)
		{
			byte ss_r, ss_g, ss_b, ss_a, dd_r, dd_g, dd_b;
			double mca_r, mca_g;

			for (int j = 0; j < uriCount; j++)
			{
				if (variableCollection[nodePosition + j] == 0)
					continue;

				ss_a = pathToken[messagePosition + 4 * j + 3];
				if (ss_a == 0)
					continue;

				ss_r = pathToken[messagePosition + 4 * j];
				ss_g = pathToken[messagePosition + 4 * j + 1];
				ss_b = pathToken[messagePosition + 4 * j + 2];
				dd_r = timerPosition[parentContainer + 3 * j];
				dd_g = timerPosition[parentContainer + 3 * j + 1];
				dd_b = timerPosition[parentContainer + 3 * j + 2];

				// Without destination alpha the weight is applied directly; no union or rescale is
				// needed.
				mca_r = (double)(variableCollection[nodePosition + j] * ss_a) / 255.0 / 255.0;
				mca_g = 1.0 - mca_r;
				dd_b = (byte)((dd_b) * (mca_g) + (ss_b) * (mca_r));
				dd_g = (byte)((dd_g) * (mca_g) + (ss_g) * (mca_r));
				dd_r = (byte)((dd_r) * (mca_g) + (ss_r) * (mca_r));

				timerPosition[parentContainer + 3 * j] = dd_r;
				timerPosition[parentContainer + 3 * j + 1] = dd_g;
				timerPosition[parentContainer + 3 * j + 2] = dd_b;
			}
		}

		/// <summary>
		/// Three-byte destination with one ARGB colour; the coverage test and the colour-alpha test
		/// share one condition per pixel.
		/// </summary>
		internal override void DetachCondition(byte[] timerPosition, int parentContainer, int uriCount, int pathToken, byte[] messagePosition, int variableCollection)
		{
			byte ss_a = (byte)((pathToken >> 24) & 0xFF);
			byte ss_r = (byte)((pathToken >> 16) & 0xFF);
			byte ss_g = (byte)((pathToken >> 8) & 0xFF);
			byte ss_b = (byte)(pathToken & 0xFF);
			byte dd_r, dd_g, dd_b;

			double mca_r, mca_g;

			for (int j = 0; j < uriCount; j++)
			{
				if (messagePosition[variableCollection + j] == 0 || ss_a == 0)
					continue;

				dd_r = timerPosition[parentContainer + 3 * j];
				dd_g = timerPosition[parentContainer + 3 * j + 1];
				dd_b = timerPosition[parentContainer + 3 * j + 2];

				mca_r = (double)(messagePosition[variableCollection + j] * ss_a) / 255.0 / 255.0;
				mca_g = 1.0 - mca_r;
				dd_b = (byte)((dd_b) * (mca_g) + (ss_b) * (mca_r));
				dd_g = (byte)((dd_g) * (mca_g) + (ss_g) * (mca_r));
				dd_r = (byte)((dd_r) * (mca_g) + (ss_r) * (mca_r));

				timerPosition[parentContainer + 3 * j] = dd_r;
				timerPosition[parentContainer + 3 * j + 1] = dd_g;
				timerPosition[parentContainer + 3 * j + 2] = dd_b;
			}
		}
	}
}
