/*
 * Blends a run of source pixels into a destination pixel buffer in place, one pixel per loop step,
 * under an 8-bit per-pixel coverage array. Each overload pairs a destination layout with a source
 * that is either a parallel per-pixel array or one packed int reused for every pixel. The
 * destination layouts are packed ARGB ints, 4-byte colour plus alpha, 3-byte colour with no alpha,
 * or one byte. Coverage 0 skips the pixel, and coverage below 255 scales every source channel
 * including alpha. A source alpha of 0 after that scaling leaves the destination untouched.
 * Otherwise colour channels combine as s + d − s·d of alpha-weighted source and destination
 * values, and alpha as the union h + a − h·a.
 */
namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Overrides the TeltanexTree blend entry points with the s + d − s·d channel rule; it holds no
	/// fields, so one instance can serve any number of calls.
	/// </summary>
	internal class AssemblyTree : TeltanexTree
	{
		public AssemblyTree()
		{
		}

		/// <summary>
		/// Packed-int destination and source: keywordsInstance from valuesID and logInitialized
		/// from namesPosition each hold userDataHandle pixels with alpha in bits 24–31 and three
		/// colour bytes below, while nodeAvailable from addressInstance holds one coverage byte per
		/// pixel. Every array must reach its offset plus userDataHandle or indexing throws; a count
		/// of zero or less changes nothing.
		/// </summary>
		internal override void AllocateProcess(int[] keywordsInstance, int valuesID, int userDataHandle, int[] logInitialized, int namesPosition, byte[] nodeAvailable, int addressInstance)
		{
			{
				// h, i, j, k hold source alpha and colour, a–d the destination, e–g the
				// destination colour weighted by its alpha, and l–n the source colour weighted by
				// its alpha.
				byte a, b, c, d, e, f, g, h, i, j, k, l, m, n;
				int o = 0;
				for (; o < userDataHandle; o++)
				{
					if (nodeAvailable[addressInstance + o] != 0)
					{
						// Right shift of an int is arithmetic, so for alpha 128 and up the high
						// bits come back sign-extended; the & 0xFF mask keeps each channel in
						// 0..255.
						h = (byte)((logInitialized[namesPosition + o] >> 24) & 0xFF);
						i = (byte)((logInitialized[namesPosition + o] >> 16) & 0xFF);
						j = (byte)((logInitialized[namesPosition + o] >> 8) & 0xFF);
						k = (byte)((logInitialized[namesPosition + o]) & 0xFF);
						// Coverage 255 counts as full and skips the scaling; lower values scale
						// all four channels, so colour fades with coverage as well as alpha.
						if (nodeAvailable[addressInstance + o] < 255)
						{
							// (x·y + 0xFF) >> 8 stands in for x·y / 255 without a division:
							// 128·128 gives (16384 + 255) >> 8 = 64, 255·255 gives 255, and 0
							// stays 0.
							i = (byte)((i * nodeAvailable[addressInstance + o] + 0xFF) >> 8);
							j = (byte)((j * nodeAvailable[addressInstance + o] + 0xFF) >> 8);
							k = (byte)((k * nodeAvailable[addressInstance + o] + 0xFF) >> 8);
							h = (byte)((h * nodeAvailable[addressInstance + o] + 0xFF) >> 8);
						}
						// A source alpha of 0, whether stored or produced by rounding after
						// coverage scaling, leaves this destination pixel unchanged.
						if (h != 0)
						{
							l = (byte)((i * h + 0xFF) >> 8);
							m = (byte)((j * h + 0xFF) >> 8);
							n = (byte)((k * h + 0xFF) >> 8);
							a = (byte)((keywordsInstance[valuesID + o] >> 24) & 0xFF);
							b = (byte)((keywordsInstance[valuesID + o] >> 16) & 0xFF);
							c = (byte)((keywordsInstance[valuesID + o] >> 8) & 0xFF);
							d = (byte)((keywordsInstance[valuesID + o]) & 0xFF);
							// Destination colour is weighted by destination alpha before mixing,
							// the same way l–n weight the source.
							e = (byte)((b * a + 0xFF) >> 8);
							f = (byte)((c * a + 0xFF) >> 8);
							g = (byte)((d * a + 0xFF) >> 8);
							// Screen-style mix s + d − s·d: with l = 200 and e = 200, (40000 +
							// 255) >> 8 = 157, so the channel becomes 400 − 157 = 243; either
							// input at 255 gives 255.
							b = (byte)(l + e - ((l * e + 0xFF) >> 8));
							c = (byte)(m + f - ((m * f + 0xFF) >> 8));
							d = (byte)(n + g - ((n * g + 0xFF) >> 8));
							// Alpha is the union of both: h = 128 over a = 128 gives 256 − 64 =
							// 192.
							a = (byte)(h + a - ((h * a + 0xFF) >> 8));
							// Repacks the result as ARGB; an alpha of 128 or more lands in the
							// sign bit, which the >> 24 & 0xFF reads undo.
							keywordsInstance[valuesID + o] = (a << 24) + (b << 16) + (c << 8) + d;
						}
					}
				}
			}
		}

		/// <summary>
		/// Same blend with one packed ARGB colour in logInitialized for every pixel; namesPosition
		/// is the coverage array and nodeAvailable its offset. The colour is unpacked again on each
		/// step because coverage scaling overwrites the channel locals.
		/// </summary>
		internal override void AllocateProcess(int[] keywordsInstance, int valuesID, int userDataHandle, int logInitialized, byte[] namesPosition, int nodeAvailable)
		{
			{
				byte a, b, c, d, e, f, g, h, i, j, k, l, m, n;
				int o = 0;
				for (; o < userDataHandle; o++)
				{
					if (namesPosition[nodeAvailable + o] != 0)
					{
						h = (byte)((logInitialized >> 24) & 0xFF);
						i = (byte)((logInitialized >> 16) & 0xFF);
						j = (byte)((logInitialized >> 8) & 0xFF);
						k = (byte)((logInitialized) & 0xFF);
						if (namesPosition[nodeAvailable + o] < 255)
						{
							i = (byte)((i * namesPosition[nodeAvailable + o] + 0xFF) >> 8);
							j = (byte)((j * namesPosition[nodeAvailable + o] + 0xFF) >> 8);
							k = (byte)((k * namesPosition[nodeAvailable + o] + 0xFF) >> 8);
							h = (byte)((h * namesPosition[nodeAvailable + o] + 0xFF) >> 8);
						}
						if (h != 0)
						{
							l = (byte)((i * h + 0xFF) >> 8);
							m = (byte)((j * h + 0xFF) >> 8);
							n = (byte)((k * h + 0xFF) >> 8);
							a = (byte)((keywordsInstance[valuesID + o] >> 24) & 0xFF);
							b = (byte)((keywordsInstance[valuesID + o] >> 16) & 0xFF);
							c = (byte)((keywordsInstance[valuesID + o] >> 8) & 0xFF);
							d = (byte)((keywordsInstance[valuesID + o]) & 0xFF);
							e = (byte)((b * a + 0xFF) >> 8);
							f = (byte)((c * a + 0xFF) >> 8);
							g = (byte)((d * a + 0xFF) >> 8);
							b = (byte)(l + e - ((l * e + 0xFF) >> 8));
							c = (byte)(m + f - ((m * f + 0xFF) >> 8));
							d = (byte)(n + g - ((n * g + 0xFF) >> 8));
							a = (byte)(h + a - ((h * a + 0xFF) >> 8));
							keywordsInstance[valuesID + o] = (a << 24) + (b << 16) + (c << 8) + d;
						}
					}
				}
			}
		}

		/// <summary>
		/// Byte-array variant: each pixel is 4 bytes, three colour bytes at +0..+2 and alpha at +3,
		/// in both keywordsInstance and logInitialized, so pixel o starts at offset + 4·o. The
		/// coverage array still advances one byte per pixel.
		/// </summary>
		internal override void AllocateProcess(byte[] keywordsInstance, int valuesID, int userDataHandle, byte[] logInitialized, int namesPosition, byte[] nodeAvailable, int addressInstance)
		{
			{
				byte a, b, c, d, e, f, g, h, i, j, k, l, m, n;
				int o = 0;
				for (; o < userDataHandle; o++)
				{
					if (nodeAvailable[addressInstance + o] != 0)
					{
						// Bytes +0..+2 take the i, j, k roles that the packed overloads read from
						// bits 16, 8 and 0, and byte +3 takes the alpha role of bits 24–31.
						i = logInitialized[namesPosition + 4 * o];
						j = logInitialized[namesPosition + 4 * o + 1];
						k = logInitialized[namesPosition + 4 * o + 2];
						h = logInitialized[namesPosition + 4 * o + 3];
						if (nodeAvailable[addressInstance + o] < 255)
						{
							i = (byte)((i * nodeAvailable[addressInstance + o] + 0xFF) >> 8);
							j = (byte)((j * nodeAvailable[addressInstance + o] + 0xFF) >> 8);
							k = (byte)((k * nodeAvailable[addressInstance + o] + 0xFF) >> 8);
							h = (byte)((h * nodeAvailable[addressInstance + o] + 0xFF) >> 8);
						}
						if (h != 0)
						{
							l = (byte)((i * h + 0xFF) >> 8);
							m = (byte)((j * h + 0xFF) >> 8);
							n = (byte)((k * h + 0xFF) >> 8);
							b = keywordsInstance[valuesID + 4 * o];
							c = keywordsInstance[valuesID + 4 * o + 1];
							d = keywordsInstance[valuesID + 4 * o + 2];
							a = keywordsInstance[valuesID + 4 * o + 3];
							e = (byte)((b * a + 0xFF) >> 8);
							f = (byte)((c * a + 0xFF) >> 8);
							g = (byte)((d * a + 0xFF) >> 8);
							b = (byte)(l + e - ((l * e + 0xFF) >> 8));
							c = (byte)(m + f - ((m * f + 0xFF) >> 8));
							d = (byte)(n + g - ((n * g + 0xFF) >> 8));
							a = (byte)(h + a - ((h * a + 0xFF) >> 8));
							keywordsInstance[valuesID + 4 * o] = b;
							keywordsInstance[valuesID + 4 * o + 1] = c;
							keywordsInstance[valuesID + 4 * o + 2] = d;
							keywordsInstance[valuesID + 4 * o + 3] = a;
						}
					}
				}
			}
		}

		/// <summary>
		/// 4-byte colour-plus-alpha destination with one packed ARGB source colour; namesPosition
		/// holds coverage from offset nodeAvailable.
		/// </summary>
		internal override void AllocateProcess(byte[] keywordsInstance, int valuesID, int userDataHandle, int logInitialized, byte[] namesPosition, int nodeAvailable)
		{
			{
				byte a, b, c, d, e, f, g, h, i, j, k, l, m, n;
				int o = 0;
				for (; o < userDataHandle; o++)
				{
					if (namesPosition[nodeAvailable + o] != 0)
					{
						h = (byte)((logInitialized >> 24) & 0xFF);
						i = (byte)((logInitialized >> 16) & 0xFF);
						j = (byte)((logInitialized >> 8) & 0xFF);
						k = (byte)((logInitialized) & 0xFF);
						if (namesPosition[nodeAvailable + o] < 255)
						{
							i = (byte)((i * namesPosition[nodeAvailable + o] + 0xFF) >> 8);
							j = (byte)((j * namesPosition[nodeAvailable + o] + 0xFF) >> 8);
							k = (byte)((k * namesPosition[nodeAvailable + o] + 0xFF) >> 8);
							h = (byte)((h * namesPosition[nodeAvailable + o] + 0xFF) >> 8);
						}
						if (h != 0)
						{
							l = (byte)((i * h + 0xFF) >> 8);
							m = (byte)((j * h + 0xFF) >> 8);
							n = (byte)((k * h + 0xFF) >> 8);
							b = keywordsInstance[valuesID + 4 * o];
							c = keywordsInstance[valuesID + 4 * o + 1];
							d = keywordsInstance[valuesID + 4 * o + 2];
							a = keywordsInstance[valuesID + 4 * o + 3];
							e = (byte)((b * a + 0xFF) >> 8);
							f = (byte)((c * a + 0xFF) >> 8);
							g = (byte)((d * a + 0xFF) >> 8);
							b = (byte)(l + e - ((l * e + 0xFF) >> 8));
							c = (byte)(m + f - ((m * f + 0xFF) >> 8));
							d = (byte)(n + g - ((n * g + 0xFF) >> 8));
							a = (byte)(h + a - ((h * a + 0xFF) >> 8));
							keywordsInstance[valuesID + 4 * o] = b;
							keywordsInstance[valuesID + 4 * o + 1] = c;
							keywordsInstance[valuesID + 4 * o + 2] = d;
							keywordsInstance[valuesID + 4 * o + 3] = a;
						}
					}
				}
			}
		}

		/// <summary>
		/// Destination pixels are 3 colour bytes with no alpha, at valuesID + 3·o, while the source
		/// stays 4 bytes with alpha; the destination is treated as fully opaque.
		/// </summary>
		internal override void RebuildConfig(byte[] keywordsInstance, int valuesID, int userDataHandle, byte[] logInitialized, int namesPosition, byte[] nodeAvailable, int addressInstance)
		{
			// Fixed destination alpha: (b·255 + 0xFF) >> 8 returns b exactly for every byte b, so
			// e–g equal the stored colour, e.g. 100 gives 25755 >> 8 = 100.
			byte a = 0xFF;
			{
				byte b, c, d, e, f, g, h, i, j, k, l, m, n;
				int o = 0;
				for (; o < userDataHandle; o++)
				{
					if (nodeAvailable[addressInstance + o] != 0)
					{
						i = logInitialized[namesPosition + 4 * o];
						j = logInitialized[namesPosition + 4 * o + 1];
						k = logInitialized[namesPosition + 4 * o + 2];
						h = logInitialized[namesPosition + 4 * o + 3];
						if (nodeAvailable[addressInstance + o] < 255)
						{
							i = (byte)((i * nodeAvailable[addressInstance + o] + 0xFF) >> 8);
							j = (byte)((j * nodeAvailable[addressInstance + o] + 0xFF) >> 8);
							k = (byte)((k * nodeAvailable[addressInstance + o] + 0xFF) >> 8);
							h = (byte)((h * nodeAvailable[addressInstance + o] + 0xFF) >> 8);
						}
						if (h != 0)
						{
							l = (byte)((i * h + 0xFF) >> 8);
							m = (byte)((j * h + 0xFF) >> 8);
							n = (byte)((k * h + 0xFF) >> 8);
							b = keywordsInstance[valuesID + 3 * o];
							c = keywordsInstance[valuesID + 3 * o + 1];
							d = keywordsInstance[valuesID + 3 * o + 2];
							e = (byte)((b * a + 0xFF) >> 8);
							f = (byte)((c * a + 0xFF) >> 8);
							g = (byte)((d * a + 0xFF) >> 8);
							// No alpha is computed or written, since the destination stores none;
							// only the three colour bytes change.
							b = (byte)(l + e - ((l * e + 0xFF) >> 8));
							c = (byte)(m + f - ((m * f + 0xFF) >> 8));
							d = (byte)(n + g - ((n * g + 0xFF) >> 8));
							keywordsInstance[valuesID + 3 * o] = b;
							keywordsInstance[valuesID + 3 * o + 1] = c;
							keywordsInstance[valuesID + 3 * o + 2] = d;
						}
					}
				}
			}
		}

		/// <summary>
		/// 3-byte opaque destination with one packed ARGB source colour; namesPosition is the
		/// coverage array from offset nodeAvailable.
		/// </summary>
		internal override void RebuildConfig(byte[] keywordsInstance, int valuesID, int userDataHandle, int logInitialized, byte[] namesPosition, int nodeAvailable)
		{
			byte a = 0xFF;
			{
				byte b, c, d, e, f, g, h, i, j, k, l, m, n;
				int o = 0;
				for (; o < userDataHandle; o++)
				{
					if (namesPosition[nodeAvailable + o] != 0)
					{
						h = (byte)((logInitialized >> 24) & 0xFF);
						i = (byte)((logInitialized >> 16) & 0xFF);
						j = (byte)((logInitialized >> 8) & 0xFF);
						k = (byte)((logInitialized) & 0xFF);
						if (namesPosition[nodeAvailable + o] < 255)
						{
							i = (byte)((i * namesPosition[nodeAvailable + o] + 0xFF) >> 8);
							j = (byte)((j * namesPosition[nodeAvailable + o] + 0xFF) >> 8);
							k = (byte)((k * namesPosition[nodeAvailable + o] + 0xFF) >> 8);
							h = (byte)((h * namesPosition[nodeAvailable + o] + 0xFF) >> 8);
						}
						if (h != 0)
						{
							l = (byte)((i * h + 0xFF) >> 8);
							m = (byte)((j * h + 0xFF) >> 8);
							n = (byte)((k * h + 0xFF) >> 8);
							b = keywordsInstance[valuesID + 3 * o];
							c = keywordsInstance[valuesID + 3 * o + 1];
							d = keywordsInstance[valuesID + 3 * o + 2];
							e = (byte)((b * a + 0xFF) >> 8);
							f = (byte)((c * a + 0xFF) >> 8);
							g = (byte)((d * a + 0xFF) >> 8);
							b = (byte)(l + e - ((l * e + 0xFF) >> 8));
							c = (byte)(m + f - ((m * f + 0xFF) >> 8));
							d = (byte)(n + g - ((n * g + 0xFF) >> 8));
							keywordsInstance[valuesID + 3 * o] = b;
							keywordsInstance[valuesID + 3 * o + 1] = c;
							keywordsInstance[valuesID + 3 * o + 2] = d;
						}
					}
				}
			}
		}

		/// <summary>
		/// Single-byte destination, one value per pixel and treated as opaque; the source holds 2
		/// bytes per pixel, value at +0 and alpha at +1, at namesPosition + 2·g.
		/// </summary>
		internal override void ListDevice(byte[] keywordsInstance, int valuesID, int userDataHandle, byte[] logInitialized, int namesPosition, byte[] nodeAvailable, int addressInstance)
		{
			byte a = 0xFF;
			{
				byte b, c, d, e, f;
				int g = 0;
				for (; g < userDataHandle; g++)
				{
					if (nodeAvailable[addressInstance + g] != 0)
					{
						// e is the source value and d its alpha; both are scaled by coverage
						// below.
						e = logInitialized[namesPosition + 2 * g];
						d = logInitialized[namesPosition + 2 * g + 1];
						if (nodeAvailable[addressInstance + g] < 255)
						{
							e = (byte)((e * nodeAvailable[addressInstance + g] + 0xFF) >> 8);
							d = (byte)((d * nodeAvailable[addressInstance + g] + 0xFF) >> 8);
						}
						if (d != 0)
						{
							f = (byte)((e * d + 0xFF) >> 8);
							b = keywordsInstance[valuesID + g];
							c = (byte)((b * a + 0xFF) >> 8);
							// Same s + d − s·d mix on the single channel: f = 255 over any c gives
							// 255, and f = 0 leaves c unchanged.
							b = (byte)(f + c - ((f * c + 0xFF) >> 8));
							keywordsInstance[valuesID + g] = b;
						}
					}
				}
			}
		}

		/// <summary>
		/// Single-byte destination with one packed source: value in bits 0–7 and alpha in bits
		/// 8–15; higher bits are not read.
		/// </summary>
		internal override void ListDevice(byte[] keywordsInstance, int valuesID, int userDataHandle, int logInitialized, byte[] namesPosition, int nodeAvailable)
		{
			byte a = 0xFF;
			{
				byte b, c, d, e, f;
				int g = 0;
				for (; g < userDataHandle; g++)
				{
					if (namesPosition[nodeAvailable + g] != 0)
					{
						d = (byte)((logInitialized >> 8) & 0xFF);
						e = (byte)((logInitialized) & 0xFF);
						if (namesPosition[nodeAvailable + g] < 255)
						{
							e = (byte)((e * namesPosition[nodeAvailable + g] + 0xFF) >> 8);
							d = (byte)((d * namesPosition[nodeAvailable + g] + 0xFF) >> 8);
						}
						if (d != 0)
						{
							f = (byte)((e * d + 0xFF) >> 8);
							b = keywordsInstance[valuesID + g];
							c = (byte)((b * a + 0xFF) >> 8);
							b = (byte)(f + c - ((f * c + 0xFF) >> 8));
							keywordsInstance[valuesID + g] = b;
						}
					}
				}
			}
		}
	}
}
