/*
 * Blends source pixels into a destination buffer in place, pixel by pixel, weighting each pixel by
 * a coverage byte. Color channels combine through a two-branch formula, chosen by comparing twice
 * the destination channel with the destination alpha. TestDrive handles four-channel destinations,
 * either packed into ints with alpha in the top byte or stored as four bytes with alpha last.
 * OpenXmlFile handles three-byte destinations treated as opaque, and InsertForm handles one-byte
 * destinations. Each has one overload that reads per-pixel source values from an array and one
 * that applies a single packed color to every pixel. Products of two 0–255 values are divided by
 * 255 as (x*y + 255) >> 8, which maps 255*255 to 255 and keeps any product of two nonzero values
 * at 1 or more.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class ConfigConverter : TeltanexService
	{
		public ConfigConverter ()
		{
		}

		/// <summary>
		/// Parameters in order are destination pixels, destination start, pixel count, source
		/// pixels, source start, coverage bytes and coverage start. All three arrays share the loop
		/// counter, so each needs at least start + count entries or the loop throws
		/// IndexOutOfRangeException.
		/// </summary>
		internal override void TestDrive (int[] dataAvailable, int wrapperEnabled, int timerList, int[] syncObjectCollection, int variableCollection, byte[] queryID, int firstReason)
		{
			byte a, b, c, d, e, f, g, h, i, j, k, l, m, n;

			for (int index = 0; index < timerList; index++)
			{
				// Zero coverage leaves the destination pixel exactly as it was.
				if (queryID[firstReason + index] != 0)
				{
					h = (byte)((syncObjectCollection[variableCollection + index] >> 24) & 0xFF);

					i = (byte)((syncObjectCollection[variableCollection + index] >> 16) & 0xFF);
					j = (byte)((syncObjectCollection[variableCollection + index] >> 8) & 0xFF);
					k = (byte)(syncObjectCollection[variableCollection + index] & 0xFF);

					// Scaling by 255 would return the alpha unchanged ((h*255 + 255) >> 8 equals h
					// for all bytes), so this test only skips work.
					if (queryID[firstReason + index] < 255)
					{
						// Only the source alpha is scaled by coverage, for example alpha 200 with
						// coverage 128 gives (25600 + 255) >> 8 = 100. Color is weighted
						// afterwards through the premultiply by this alpha.
						h = (byte)((h * queryID[firstReason + index] + 0xFF) >> 8);
					}

					// A fully transparent effective source skips the pixel, so its bytes never
					// pass through the rounding below.
					if (h != 0)
					{
						// Source color premultiplied by the effective source alpha.
						l = (byte)((i * h + 0xFF) >> 8);
						m = (byte)((j * h + 0xFF) >> 8);
						n = (byte)((k * h + 0xFF) >> 8);

						a = (byte)((dataAvailable[wrapperEnabled + index] >> 24) & 0xFF);

						b = (byte)((dataAvailable[wrapperEnabled + index] >> 16) & 0xFF);
						c = (byte)((dataAvailable[wrapperEnabled + index] >> 8) & 0xFF);
						d = (byte)(dataAvailable[wrapperEnabled + index] & 0xFF);

						// Destination color premultiplied by destination alpha. The branch test
						// below still uses the unmultiplied channel.
						e = (byte)((b * a + 0xFF) >> 8);
						f = (byte)((c * a + 0xFF) >> 8);
						g = (byte)((d * a + 0xFF) >> 8);

						// Complements 255 − alpha, used by the terms where only one of the two
						// layers contributes.
						byte c0 = (byte)(0xFF - a);
						byte c1 = (byte)(0xFF - h);

						// With s and d the premultiplied source and destination channels, the
						// first branch is 2·s·d + s·(255−Da) + d·(255−Sa). The second branch is
						// the expanded form of Sa·Da − 2(Da−d)(Sa−s) + s·(255−Da) + d·(255−Sa),
						// which OpenXmlFile writes unexpanded. The sum is then shifted right by 8
						// and truncated to a byte.
						b = (byte)(((2 * b < a ? 2 * l * e + l * c0 + e * c1 : l * (0xFF + a) + e * (0xFF + h) - 2 * e * l - a * h + 0xFF)) >> 8);
						c = (byte)(((2 * c < a ? 2 * m * f + m * c0 + f * c1 : m * (0xFF + a) + f * (0xFF + h) - 2 * f * m - a * h + 0xFF)) >> 8);
						d = (byte)(((2 * d < a ? 2 * n * g + n * c0 + g * c1 : n * (0xFF + a) + g * (0xFF + h) - 2 * g * n - a * h + 0xFF)) >> 8);
						// Output alpha is Sa + Da − Sa·Da/255. For example 128 and 128 give 128 +
						// 128 − 64 = 192, and the result is 255 whenever either input is 255.
						a = (byte)(h + a - ((h * a + 0xFF) >> 8));

						// Alpha returns to the top byte. Shifting 255 left by 24 sets the int's
						// sign bit, so opaque pixels are negative ints.
						dataAvailable[wrapperEnabled + index] = (a << 24) + (b << 16) + (c << 8) + d;
					}
				}
			}
		}

		/// <summary>
		/// Same blend using one packed color (alpha in the top byte) for every pixel. Parameters
		/// are destination, destination start, count, color, coverage bytes and coverage start.
		/// </summary>
		internal override void TestDrive (int[] dataAvailable, int wrapperEnabled, int timerList, int syncObjectCollection, byte[] variableCollection, int queryID)
		{
			byte a, b, c, d, e, f, g, h, i, j, k, l, m, n;

			for (int index = 0; index < timerList; index++)
			{
				if (variableCollection[queryID + index] != 0)
				{
					// The color is unpacked inside the loop because coverage scaling overwrites h.
					// Hoisting this would compound the coverage of earlier pixels.
					h = (byte)((syncObjectCollection >> 24) & 0xFF);

					i = (byte)((syncObjectCollection >> 16) & 0xFF);
					j = (byte)((syncObjectCollection >> 8) & 0xFF);
					k = (byte)(syncObjectCollection & 0xFF);

					if (variableCollection[queryID + index] < 255)
					{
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

						byte c0 = (byte)(0xFF - a);
						byte c1 = (byte)(0xFF - h);

						b = (byte)(((2 * b < a ? 2 * l * e + l * c0 + e * c1 : l * (0xFF + a) + e * (0xFF + h) - 2 * e * l - a * h + 0xFF)) >> 8);
						c = (byte)(((2 * c < a ? 2 * m * f + m * c0 + f * c1 : m * (0xFF + a) + f * (0xFF + h) - 2 * f * m - a * h + 0xFF)) >> 8);
						d = (byte)(((2 * d < a ? 2 * n * g + n * c0 + g * c1 : n * (0xFF + a) + g * (0xFF + h) - 2 * g * n - a * h + 0xFF)) >> 8);
						a = (byte)(h + a - ((h * a + 0xFF) >> 8));

						dataAvailable[wrapperEnabled + index] = (a << 24) + (b << 16) + (c << 8) + d;
					}
				}
			}
		}

		/// <summary>
		/// Byte-layout variant where every pixel is four bytes at start + 4·index, with three color
		/// bytes and then alpha, in both source and destination. Coverage stays one byte per pixel
		/// at its own start + index.
		/// </summary>
		internal override void TestDrive (byte[] dataAvailable, int wrapperEnabled, int timerList, byte[] syncObjectCollection, int variableCollection, byte[] queryID, int firstReason)
		{
			byte a, b, c, d, e, f, g, h, i, j, k, l, m, n;

			for (int index = 0; index < timerList; index++)
			{
				if (queryID[firstReason + index] != 0)
				{
					// Source offsets 0, 1 and 2 take the roles of bits 16–23, 8–15 and 0–7 in the
					// packed overloads.
					i = syncObjectCollection[variableCollection + (4 * index)];

					j = syncObjectCollection[variableCollection + (4 * index) + 1];
					k = syncObjectCollection[variableCollection + (4 * index) + 2];
					h = syncObjectCollection[variableCollection + (4 * index) + 3];

					if (queryID[firstReason + index] < 255)
					{
						h = (byte)((h * queryID[firstReason + index] + 0xFF) >> 8);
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

						byte c0 = (byte)(0xFF - a);
						byte c1 = (byte)(0xFF - h);

						b = (byte)(((2 * b < a ? 2 * l * e + l * c0 + e * c1 : l * (0xFF + a) + e * (0xFF + h) - 2 * e * l - a * h + 0xFF)) >> 8);
						c = (byte)(((2 * c < a ? 2 * m * f + m * c0 + f * c1 : m * (0xFF + a) + f * (0xFF + h) - 2 * f * m - a * h + 0xFF)) >> 8);
						d = (byte)(((2 * d < a ? 2 * n * g + n * c0 + g * c1 : n * (0xFF + a) + g * (0xFF + h) - 2 * g * n - a * h + 0xFF)) >> 8);
						a = (byte)(h + a - ((h * a + 0xFF) >> 8));

						// Channels and alpha are written back to the offsets they were read from.
						dataAvailable[wrapperEnabled + (4 * index)] = b;
						dataAvailable[wrapperEnabled + (4 * index) + 1] = c;
						dataAvailable[wrapperEnabled + (4 * index) + 2] = d;
						dataAvailable[wrapperEnabled + (4 * index) + 3] = a;
					}
				}
			}
		}

		/// <summary>
		/// One packed color blended into four-byte destination pixels. Its bytes below alpha go,
		/// high to low, to offsets 0, 1 and 2.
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

						byte c0 = (byte)(0xFF - a);
						byte c1 = (byte)(0xFF - h);

						b = (byte)(((2 * b < a ? 2 * l * e + l * c0 + e * c1 : l * (0xFF + a) + e * (0xFF + h) - 2 * e * l - a * h + 0xFF)) >> 8);
						c = (byte)(((2 * c < a ? 2 * m * f + m * c0 + f * c1 : m * (0xFF + a) + f * (0xFF + h) - 2 * f * m - a * h + 0xFF)) >> 8);
						d = (byte)(((2 * d < a ? 2 * n * g + n * c0 + g * c1 : n * (0xFF + a) + g * (0xFF + h) - 2 * g * n - a * h + 0xFF)) >> 8);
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
		/// Blends four-byte source pixels into three-byte destination pixels at start + 3·index.
		/// The constant a = 255 makes the destination fully opaque, and no destination alpha is
		/// read or written.
		/// </summary>
		internal override void OpenXmlFile (byte[] dataAvailable, int wrapperEnabled, int timerList, byte[] syncObjectCollection, int variableCollection, byte[] queryID, int firstReason)
		{
			byte a = 0xFF;
			byte b, c, d, e, f, g, h;

			for (int index = 0; index < timerList; index++)
			{
				if (queryID[firstReason + index] != 0)
				{
					f = syncObjectCollection[variableCollection + (4 * index)];

					g = syncObjectCollection[variableCollection + (4 * index) + 1];
					h = syncObjectCollection[variableCollection + (4 * index) + 2];
					e = syncObjectCollection[variableCollection + (4 * index) + 3];
					f = (byte)((f * e + 0xFF) >> 8);
					g = (byte)((g * e + 0xFF) >> 8);
					h = (byte)((h * e + 0xFF) >> 8);

					if (queryID[firstReason + index] < 255)
					{
						// The source color, premultiplied by its alpha above, is scaled along with
						// its alpha.
						f = (byte)((f * queryID[firstReason + index] + 0xFF) >> 8);

						g = (byte)((g * queryID[firstReason + index] + 0xFF) >> 8);
						h = (byte)((h * queryID[firstReason + index] + 0xFF) >> 8);
						e = (byte)((e * queryID[firstReason + index] + 0xFF) >> 8);
					}

					// Zero effective alpha, from a transparent source or from coverage, leaves the
					// three destination bytes unchanged.
					if (e != 0)
					{
						b = dataAvailable[wrapperEnabled + (3 * index)];

						c = dataAvailable[wrapperEnabled + (3 * index) + 1];
						d = dataAvailable[wrapperEnabled + (3 * index) + 2];

						// Because a is fixed at 255, c0 is 0 and the source-only terms vanish, and
						// a0 is source alpha times 255.
						byte c0 = (byte)(0xFF - a);
						byte c1 = (byte)(0xFF - e);

						int a0 = e * a;

						// The branch splits between destination 127 and 128 since a is 255. With
						// an opaque source f = 200 (so c1 = 0), b = 100 takes the first branch,
						// 2·200·100 = 40000 >> 8 = 156. b = 200 takes the second, 65025 − 2·55·55
						// + 255 = 59230 >> 8 = 231.
						b = (byte)(((2 * b < a ? 2 * f * b + f * c0 + b * c1 : a0 - 2 * (a - b) * (e - f) + f * c0 + b * c1 + 0xFF)) >> 8);
						c = (byte)(((2 * c < a ? 2 * g * c + g * c0 + c * c1 : a0 - 2 * (a - c) * (e - g) + g * c0 + c * c1 + 0xFF)) >> 8);

						d = (byte)(((2 * d < a ? 2 * h * d + h * c0 + d * c1 : a0 - 2 * (a - d) * (e - h) + h * c0 + d * c1 + 0xFF)) >> 8);

						dataAvailable[wrapperEnabled + (3 * index)] = b;
						dataAvailable[wrapperEnabled + (3 * index) + 1] = c;
						dataAvailable[wrapperEnabled + (3 * index) + 2] = d;
					}
				}
			}
		}

		/// <summary>
		/// Packed-color variant for three-byte destinations, with alpha in the top byte and the
		/// three channels below it.
		/// </summary>
		internal override void OpenXmlFile (byte[] dataAvailable, int wrapperEnabled, int timerList, int syncObjectCollection, byte[] variableCollection, int queryID)
		{
			byte a = 0xFF;
			byte b, c, d, e, f, g, h;

			for (int index = 0; index < timerList; index++)
			{
				if (variableCollection[queryID + index] != 0)
				{
					e = (byte)((syncObjectCollection >> 24) & 0xFF);

					f = (byte)((syncObjectCollection >> 16) & 0xFF);
					g = (byte)((syncObjectCollection >> 8) & 0xFF);
					h = (byte)(syncObjectCollection & 0xFF);
					// The color is premultiplied by the unscaled alpha first. Coverage then scales
					// color and alpha alike, which is why all four are re-unpacked for each pixel.
					f = (byte)((f * e + 0xFF) >> 8);
					g = (byte)((g * e + 0xFF) >> 8);
					h = (byte)((h * e + 0xFF) >> 8);

					if (variableCollection[queryID + index] < 255)
					{
						f = (byte)((f * variableCollection[queryID + index] + 0xFF) >> 8);

						g = (byte)((g * variableCollection[queryID + index] + 0xFF) >> 8);
						h = (byte)((h * variableCollection[queryID + index] + 0xFF) >> 8);
						e = (byte)((e * variableCollection[queryID + index] + 0xFF) >> 8);
					}

					if (e != 0)
					{
						b = dataAvailable[wrapperEnabled + (3 * index)];

						c = dataAvailable[wrapperEnabled + (3 * index) + 1];
						d = dataAvailable[wrapperEnabled + (3 * index) + 2];

						byte c0 = (byte)(0xFF - a);
						byte c1 = (byte)(0xFF - e);

						int a0 = e * a;

						b = (byte)(((2 * b < a ? 2 * f * b + f * c0 + b * c1 : a0 - 2 * (a - b) * (e - f) + f * c0 + b * c1 + 0xFF)) >> 8);
						c = (byte)(((2 * c < a ? 2 * g * c + g * c0 + c * c1 : a0 - 2 * (a - c) * (e - g) + g * c0 + c * c1 + 0xFF)) >> 8);

						d = (byte)(((2 * d < a ? 2 * h * d + h * c0 + d * c1 : a0 - 2 * (a - d) * (e - h) + h * c0 + d * c1 + 0xFF)) >> 8);

						dataAvailable[wrapperEnabled + (3 * index)] = b;
						dataAvailable[wrapperEnabled + (3 * index) + 1] = c;
						dataAvailable[wrapperEnabled + (3 * index) + 2] = d;
					}
				}
			}
		}

		/// <summary>
		/// Single-channel blend, where the destination is one byte per pixel and the source is two
		/// bytes per pixel, a value followed by its alpha. The destination is again taken as
		/// opaque.
		/// </summary>
		internal override void InsertForm (byte[] dataAvailable, int wrapperEnabled, int timerList, byte[] syncObjectCollection, int variableCollection, byte[] queryID, int firstReason)
		{
			byte a = 0xFF;
			byte b, c, d;

			for (int index = 0; index < timerList; index++)
			{
				if (queryID[firstReason + index] != 0)
				{
					d = syncObjectCollection[variableCollection + (2 * index)];
					c = syncObjectCollection[variableCollection + (2 * index) + 1];
					// Value premultiplied by its alpha, for example value 200 at alpha 128 gives
					// (25600 + 255) >> 8 = 100.
					d = (byte)((d * c + 0xFF) >> 8);

					if (queryID[firstReason + index] < 255)
					{
						d = (byte)((d * queryID[firstReason + index] + 0xFF) >> 8);
						c = (byte)((c * queryID[firstReason + index] + 0xFF) >> 8);
					}

					// Zero alpha after coverage leaves the destination byte unchanged.
					if (c != 0)
					{
						b = dataAvailable[wrapperEnabled + index];

						byte c0 = (byte)(0xFF - a);
						byte c1 = (byte)(0xFF - c);

						int a0 = c * a;

						// Example with premultiplied value 100, alpha 128 (c1 = 127) and
						// destination 100: 200 < 255 takes the first branch, 2·100·100 + 100·127 =
						// 32700 >> 8 = 127.
						b = (byte)(((2 * b < a ? 2 * d * b + d * c0 + b * c1 : a0 - 2 * (a - b) * (c - d) + d * c0 + b * c1 + 0xFF)) >> 8);

						dataAvailable[wrapperEnabled + index] = b;
					}
				}
			}
		}

		/// <summary>
		/// Packed variant where alpha sits in bits 8–15 and the value in bits 0–7. Higher bits are
		/// ignored.
		/// </summary>
		internal override void InsertForm (byte[] dataAvailable, int wrapperEnabled, int timerList, int syncObjectCollection, byte[] variableCollection, int queryID)
		{
			byte a = 0xFF;
			byte b, c, d;

			for (int index = 0; index < timerList; index++)
			{
				if (variableCollection[queryID + index] != 0)
				{
					// Re-read on every pixel because coverage scaling below overwrites c and d.
					c = (byte)((syncObjectCollection >> 8) & 0xFF);
					d = (byte)(syncObjectCollection & 0xFF);
					d = (byte)((d * c + 0xFF) >> 8);

					if (variableCollection[queryID + index] < 255)
					{
						d = (byte)((d * variableCollection[queryID + index] + 0xFF) >> 8);
						c = (byte)((c * variableCollection[queryID + index] + 0xFF) >> 8);
					}

					if (c != 0)
					{
						b = dataAvailable[wrapperEnabled + index];

						byte c0 = (byte)(0xFF - a);
						byte c1 = (byte)(0xFF - c);

						int a0 = c * a;

						b = (byte)(((2 * b < a ? 2 * d * b + d * c0 + b * c1 : a0 - 2 * (a - b) * (c - d) + d * c0 + b * c1 + 0xFF)) >> 8);

						dataAvailable[wrapperEnabled + index] = b;
					}
				}
			}
		}
	}
}
