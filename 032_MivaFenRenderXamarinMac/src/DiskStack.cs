/*
 * Blends source pixels into a destination buffer in place, combining each channel with the screen
 * formula s + d − s·d/255 and weighting each pixel by a coverage byte. The overloads match
 * ConfigConverter's. TestDrive covers four-channel destinations packed in ints (alpha in the top
 * byte) or stored as four bytes (alpha last). OpenXmlFile covers three-byte destinations taken as
 * opaque, and InsertForm covers one-byte destinations. Each has an overload reading a source array
 * and one applying a single packed color. Zero coverage or zero effective source alpha skips a
 * pixel; otherwise both sides are premultiplied, screened and written back.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class DiskStack : TeltanexService
	{
		public DiskStack ()
		{
		}

		/// <summary>
		/// Parameters in order are destination, destination start, count, source, source start,
		/// coverage bytes and coverage start. Every array must hold start + count entries.
		/// </summary>
		internal override void TestDrive (int[] dataAvailable, int wrapperEnabled, int timerList, int[] syncObjectCollection, int variableCollection, byte[] queryID, int firstReason)
		{
			byte a, b, c, d, e, f, g, h, i, j, k, l, m, n;

			for (int index = 0; index < timerList; index++)
			{
				if (queryID[firstReason + index] != 0)
				{
					h = (byte)((syncObjectCollection[variableCollection + index] >> 24) & 0xFF);

					i = (byte)((syncObjectCollection[variableCollection + index] >> 16) & 0xFF);
					j = (byte)((syncObjectCollection[variableCollection + index] >> 8) & 0xFF);
					k = (byte)(syncObjectCollection[variableCollection + index] & 0xFF);

					// Unlike ConfigConverter, coverage below 255 scales the three source color
					// bytes as well as alpha.
					if (queryID[firstReason + index] < 255)
					{
						// Example with channel 200 and alpha 200 at coverage 128: both become 100,
						// so the premultiplied channel below is (10000 + 255) >> 8 = 40.
						i = (byte)((i * queryID[firstReason + index] + 0xFF) >> 8);
						j = (byte)((j * queryID[firstReason + index] + 0xFF) >> 8);
						k = (byte)((k * queryID[firstReason + index] + 0xFF) >> 8);
						h = (byte)((h * queryID[firstReason + index] + 0xFF) >> 8);
					}

					// Zero effective alpha leaves the destination pixel untouched.
					if (h != 0)
					{
						l = (byte)((i * h + 0xFF) >> 8);
						m = (byte)((j * h + 0xFF) >> 8);
						n = (byte)((k * h + 0xFF) >> 8);

						a = (byte)((dataAvailable[wrapperEnabled + index] >> 24) & 0xFF);

						b = (byte)((dataAvailable[wrapperEnabled + index] >> 16) & 0xFF);
						c = (byte)((dataAvailable[wrapperEnabled + index] >> 8) & 0xFF);
						d = (byte)(dataAvailable[wrapperEnabled + index] & 0xFF);

						// Destination color premultiplied by destination alpha.
						e = (byte)((b * a + 0xFF) >> 8);
						f = (byte)((c * a + 0xFF) >> 8);
						g = (byte)((d * a + 0xFF) >> 8);

						// Screen per channel, for example 128 and 128 give 256 − ((16384 + 255) >>
						// 8) = 256 − 64 = 192. For any two bytes the result stays within 0–255,
						// since the rounded-up product never falls below s + d − 255, so the cast
						// never wraps.
						b = (byte)(l + e - ((l * e + 0xFF) >> 8));
						c = (byte)(m + f - ((m * f + 0xFF) >> 8));
						d = (byte)(n + g - ((n * g + 0xFF) >> 8));
						// Alpha combines by the same formula, giving 255 whenever either side is
						// opaque.
						a = (byte)(h + a - ((h * a + 0xFF) >> 8));

						// Repacked with alpha in the top byte, where opaque pixels set the sign
						// bit.
						dataAvailable[wrapperEnabled + index] = (a << 24) + (b << 16) + (c << 8) + d;
					}
				}
			}
		}

		/// <summary>
		/// Packed-color variant, unpacked inside the loop because coverage scaling overwrites i, j,
		/// k and h for each pixel.
		/// </summary>
		internal override void TestDrive (int[] dataAvailable, int wrapperEnabled, int timerList, int syncObjectCollection, byte[] variableCollection, int queryID)
		{
			byte a, b, c, d, e, f, g, h, i, j, k, l, m, n;

			for (int index = 0; index < timerList; index++)
			{
				if (variableCollection[queryID + index] != 0)
				{
					h = (byte)((syncObjectCollection >> 24) & 0xFF);

					i = (byte)((syncObjectCollection >> 16) & 0xFF);
					j = (byte)((syncObjectCollection >> 8) & 0xFF);
					k = (byte)(syncObjectCollection & 0xFF);

					if (variableCollection[queryID + index] < 255)
					{
						i = (byte)((i * variableCollection[queryID + index] + 0xFF) >> 8);
						j = (byte)((j * variableCollection[queryID + index] + 0xFF) >> 8);
						k = (byte)((k * variableCollection[queryID + index] + 0xFF) >> 8);
						h = (byte)((h * variableCollection[queryID + index] + 0xFF) >> 8);
					}

					if (h != 0)
					{
						l = (byte)((i * h + 0xFF) >> 8);
						m = (byte)((j * h + 0xFF) >> 8);
						n = (byte)((k * h + 0xFF) >> 8);

						a = (byte)((dataAvailable[wrapperEnabled + index] >> 24) & 0xFF);

						b = (byte)((dataAvailable[wrapperEnabled + index] >> 16) & 0xFF);
						c = (byte)((dataAvailable[wrapperEnabled + index] >> 8) & 0xFF);
						d = (byte)(dataAvailable[wrapperEnabled + index] & 0xFF);

						e = (byte)((b * a + 0xFF) >> 8);
						f = (byte)((c * a + 0xFF) >> 8);
						g = (byte)((d * a + 0xFF) >> 8);

						b = (byte)(l + e - ((l * e + 0xFF) >> 8));
						c = (byte)(m + f - ((m * f + 0xFF) >> 8));
						d = (byte)(n + g - ((n * g + 0xFF) >> 8));
						a = (byte)(h + a - ((h * a + 0xFF) >> 8));

						dataAvailable[wrapperEnabled + index] = (a << 24) + (b << 16) + (c << 8) + d;
					}
				}
			}
		}

		/// <summary>
		/// Four-byte layout at start + 4·index, with three color bytes and then alpha, for both
		/// source and destination.
		/// </summary>
		internal override void TestDrive (byte[] dataAvailable, int wrapperEnabled, int timerList, byte[] syncObjectCollection, int variableCollection, byte[] queryID, int firstReason)
		{
			byte a, b, c, d, e, f, g, h, i, j, k, l, m, n;

			for (int index = 0; index < timerList; index++)
			{
				if (queryID[firstReason + index] != 0)
				{
					i = syncObjectCollection[variableCollection + (4 * index)];

					j = syncObjectCollection[variableCollection + (4 * index) + 1];
					k = syncObjectCollection[variableCollection + (4 * index) + 2];
					h = syncObjectCollection[variableCollection + (4 * index) + 3];

					if (queryID[firstReason + index] < 255)
					{
						i = (byte)((i * queryID[firstReason + index] + 0xFF) >> 8);
						j = (byte)((j * queryID[firstReason + index] + 0xFF) >> 8);
						k = (byte)((k * queryID[firstReason + index] + 0xFF) >> 8);
						h = (byte)((h * queryID[firstReason + index] + 0xFF) >> 8);
					}

					if (h != 0)
					{
						l = (byte)((i * h + 0xFF) >> 8);
						m = (byte)((j * h + 0xFF) >> 8);
						n = (byte)((k * h + 0xFF) >> 8);

						// Destination offsets 0–2 are color and offset 3 is alpha, the same layout
						// as the source.
						b = dataAvailable[wrapperEnabled + (4 * index)];

						c = dataAvailable[wrapperEnabled + (4 * index) + 1];
						d = dataAvailable[wrapperEnabled + (4 * index) + 2];
						a = dataAvailable[wrapperEnabled + (4 * index) + 3];

						e = (byte)((b * a + 0xFF) >> 8);
						f = (byte)((c * a + 0xFF) >> 8);
						g = (byte)((d * a + 0xFF) >> 8);

						b = (byte)(l + e - ((l * e + 0xFF) >> 8));
						c = (byte)(m + f - ((m * f + 0xFF) >> 8));
						d = (byte)(n + g - ((n * g + 0xFF) >> 8));
						a = (byte)(h + a - ((h * a + 0xFF) >> 8));

						dataAvailable[wrapperEnabled + (4 * index)] = b;
						dataAvailable[wrapperEnabled + (4 * index) + 1] = c;
						dataAvailable[wrapperEnabled + (4 * index) + 2] = d;
						dataAvailable[wrapperEnabled + (4 * index) + 3] = a;
					}
				}
			}
		}

		/// <summary>
		/// One packed color screened onto four-byte destination pixels, with alpha in the int's top
		/// byte.
		/// </summary>
		internal override void TestDrive (byte[] dataAvailable, int wrapperEnabled, int timerList, int syncObjectCollection, byte[] variableCollection, int queryID)
		{
			byte a, b, c, d, e, f, g, h, i, j, k, l, m, n;

			for (int index = 0; index < timerList; index++)
			{
				if (variableCollection[queryID + index] != 0)
				{
					h = (byte)((syncObjectCollection >> 24) & 0xFF);

					i = (byte)((syncObjectCollection >> 16) & 0xFF);
					j = (byte)((syncObjectCollection >> 8) & 0xFF);
					k = (byte)(syncObjectCollection & 0xFF);

					if (variableCollection[queryID + index] < 255)
					{
						i = (byte)((i * variableCollection[queryID + index] + 0xFF) >> 8);
						j = (byte)((j * variableCollection[queryID + index] + 0xFF) >> 8);
						k = (byte)((k * variableCollection[queryID + index] + 0xFF) >> 8);
						h = (byte)((h * variableCollection[queryID + index] + 0xFF) >> 8);
					}

					if (h != 0)
					{
						l = (byte)((i * h + 0xFF) >> 8);
						m = (byte)((j * h + 0xFF) >> 8);
						n = (byte)((k * h + 0xFF) >> 8);

						b = dataAvailable[wrapperEnabled + (4 * index)];

						c = dataAvailable[wrapperEnabled + (4 * index) + 1];
						d = dataAvailable[wrapperEnabled + (4 * index) + 2];
						a = dataAvailable[wrapperEnabled + (4 * index) + 3];

						e = (byte)((b * a + 0xFF) >> 8);
						f = (byte)((c * a + 0xFF) >> 8);
						g = (byte)((d * a + 0xFF) >> 8);

						b = (byte)(l + e - ((l * e + 0xFF) >> 8));
						c = (byte)(m + f - ((m * f + 0xFF) >> 8));
						d = (byte)(n + g - ((n * g + 0xFF) >> 8));
						a = (byte)(h + a - ((h * a + 0xFF) >> 8));

						dataAvailable[wrapperEnabled + (4 * index)] = b;
						dataAvailable[wrapperEnabled + (4 * index) + 1] = c;
						dataAvailable[wrapperEnabled + (4 * index) + 2] = d;
						dataAvailable[wrapperEnabled + (4 * index) + 3] = a;
					}
				}
			}
		}

		/// <summary>
		/// Screens four-byte source pixels onto three-byte destination pixels at start + 3·index. a
		/// is fixed at 255, and no destination alpha is read or written.
		/// </summary>
		internal override void OpenXmlFile (byte[] dataAvailable, int wrapperEnabled, int timerList, byte[] syncObjectCollection, int variableCollection, byte[] queryID, int firstReason)
		{
			byte a = 0xFF;
			byte b, c, d, e, f, g, h, i, j, k, l, m, n;

			for (int index = 0; index < timerList; index++)
			{
				if (queryID[firstReason + index] != 0)
				{
					i = syncObjectCollection[variableCollection + (4 * index)];

					j = syncObjectCollection[variableCollection + (4 * index) + 1];
					k = syncObjectCollection[variableCollection + (4 * index) + 2];
					h = syncObjectCollection[variableCollection + (4 * index) + 3];

					if (queryID[firstReason + index] < 255)
					{
						i = (byte)((i * queryID[firstReason + index] + 0xFF) >> 8);
						j = (byte)((j * queryID[firstReason + index] + 0xFF) >> 8);
						k = (byte)((k * queryID[firstReason + index] + 0xFF) >> 8);
						h = (byte)((h * queryID[firstReason + index] + 0xFF) >> 8);
					}

					if (h != 0)
					{
						l = (byte)((i * h + 0xFF) >> 8);
						m = (byte)((j * h + 0xFF) >> 8);
						n = (byte)((k * h + 0xFF) >> 8);

						b = dataAvailable[wrapperEnabled + (3 * index)];

						c = dataAvailable[wrapperEnabled + (3 * index) + 1];
						d = dataAvailable[wrapperEnabled + (3 * index) + 2];

						// Multiplying by a = 255 returns the channel unchanged: (b·255 + 255) >> 8
						// = 255(b + 1) >> 8 = b for all bytes, for example 128 gives 32895 >> 8 =
						// 128.
						e = (byte)((b * a + 0xFF) >> 8);
						f = (byte)((c * a + 0xFF) >> 8);
						g = (byte)((d * a + 0xFF) >> 8);

						b = (byte)(l + e - ((l * e + 0xFF) >> 8));
						c = (byte)(m + f - ((m * f + 0xFF) >> 8));
						d = (byte)(n + g - ((n * g + 0xFF) >> 8));

						dataAvailable[wrapperEnabled + (3 * index)] = b;
						dataAvailable[wrapperEnabled + (3 * index) + 1] = c;
						dataAvailable[wrapperEnabled + (3 * index) + 2] = d;
					}
				}
			}
		}

		/// <summary>
		/// Packed-color variant for three-byte destinations, re-unpacked per pixel because coverage
		/// overwrites the unpacked bytes.
		/// </summary>
		internal override void OpenXmlFile (byte[] dataAvailable, int wrapperEnabled, int timerList, int syncObjectCollection, byte[] variableCollection, int queryID)
		{
			byte a = 0xFF;
			byte b, c, d, e, f, g, h, i, j, k, l, m, n;

			for (int index = 0; index < timerList; index++)
			{
				if (variableCollection[queryID + index] != 0)
				{
					h = (byte)((syncObjectCollection >> 24) & 0xFF);

					i = (byte)((syncObjectCollection >> 16) & 0xFF);
					j = (byte)((syncObjectCollection >> 8) & 0xFF);
					k = (byte)(syncObjectCollection & 0xFF);

					if (variableCollection[queryID + index] < 255)
					{
						i = (byte)((i * variableCollection[queryID + index] + 0xFF) >> 8);
						j = (byte)((j * variableCollection[queryID + index] + 0xFF) >> 8);
						k = (byte)((k * variableCollection[queryID + index] + 0xFF) >> 8);
						h = (byte)((h * variableCollection[queryID + index] + 0xFF) >> 8);
					}

					if (h != 0)
					{
						l = (byte)((i * h + 0xFF) >> 8);
						m = (byte)((j * h + 0xFF) >> 8);
						n = (byte)((k * h + 0xFF) >> 8);

						b = dataAvailable[wrapperEnabled + (3 * index)];

						c = dataAvailable[wrapperEnabled + (3 * index) + 1];
						d = dataAvailable[wrapperEnabled + (3 * index) + 2];

						e = (byte)((b * a + 0xFF) >> 8);
						f = (byte)((c * a + 0xFF) >> 8);
						g = (byte)((d * a + 0xFF) >> 8);

						b = (byte)(l + e - ((l * e + 0xFF) >> 8));
						c = (byte)(m + f - ((m * f + 0xFF) >> 8));
						d = (byte)(n + g - ((n * g + 0xFF) >> 8));

						dataAvailable[wrapperEnabled + (3 * index)] = b;
						dataAvailable[wrapperEnabled + (3 * index) + 1] = c;
						dataAvailable[wrapperEnabled + (3 * index) + 2] = d;
					}
				}
			}
		}

		/// <summary>
		/// Single-channel screen, where the source is two bytes per pixel (value, then alpha) and
		/// the destination is one byte per pixel.
		/// </summary>
		internal override void InsertForm (byte[] dataAvailable, int wrapperEnabled, int timerList, byte[] syncObjectCollection, int variableCollection, byte[] queryID, int firstReason)
		{
			byte a = 0xFF;
			byte b, c, d, e, f;

			for (int index = 0; index < timerList; index++)
			{
				if (queryID[firstReason + index] != 0)
				{
					e = syncObjectCollection[variableCollection + (2 * index)];
					d = syncObjectCollection[variableCollection + (2 * index) + 1];

					// Coverage scales value and alpha before they are multiplied. An opaque 255
					// value at coverage 128 becomes 128 and 128, so the premultiplied value is 64.
					if (queryID[firstReason + index] < 255)
					{
						e = (byte)((e * queryID[firstReason + index] + 0xFF) >> 8);
						d = (byte)((d * queryID[firstReason + index] + 0xFF) >> 8);
					}

					// Zero alpha after coverage leaves the destination byte unchanged.
					if (d != 0)
					{
						f = (byte)((e * d + 0xFF) >> 8);
						b = dataAvailable[wrapperEnabled + index];
						// With a at 255 this equals b for every byte value.
						c = (byte)((b * a + 0xFF) >> 8);

						// Example with premultiplied value 64 and destination 100: 64 + 100 −
						// ((6400 + 255) >> 8) = 164 − 25 = 139.
						b = (byte)(f + c - ((f * c + 0xFF) >> 8));

						dataAvailable[wrapperEnabled + index] = b;
					}
				}
			}
		}

		/// <summary>
		/// Packed variant with alpha in bits 8–15 and the value in bits 0–7. Both are re-read for
		/// each pixel because coverage overwrites them.
		/// </summary>
		internal override void InsertForm (byte[] dataAvailable, int wrapperEnabled, int timerList, int syncObjectCollection, byte[] variableCollection, int queryID)
		{
			byte a = 0xFF;
			byte b, c, d, e, f;

			for (int index = 0; index < timerList; index++)
			{
				if (variableCollection[queryID + index] != 0)
				{
					d = (byte)((syncObjectCollection >> 8) & 0xFF);
					e = (byte)(syncObjectCollection & 0xFF);

					if (variableCollection[queryID + index] < 255)
					{
						e = (byte)((e * variableCollection[queryID + index] + 0xFF) >> 8);
						d = (byte)((d * variableCollection[queryID + index] + 0xFF) >> 8);
					}

					if (d != 0)
					{
						f = (byte)((e * d + 0xFF) >> 8);
						b = dataAvailable[wrapperEnabled + index];
						c = (byte)((b * a + 0xFF) >> 8);

						b = (byte)(f + c - ((f * c + 0xFF) >> 8));

						dataAvailable[wrapperEnabled + index] = b;
					}
				}
			}
		}
	}
}
