/*
 * Blends a run of source pixels into a destination buffer in place under an 8-bit per-pixel
 * coverage array, using a product-based rule rather than an additive one. The overloads cover
 * packed ARGB ints, 4-byte colour plus alpha, 3-byte opaque colour, 1-byte opaque values and
 * 2-byte value plus alpha. Each layout takes either a per-pixel source array or one packed int for
 * all pixels. Coverage here scales only the source alpha, not its colour. Colour becomes s·d +
 * s·(255 − αd) + d·(255 − αs), scaled back by 255, over alpha-weighted values. Alpha becomes the
 * union, and a 4-channel destination with alpha 0 takes the source colour outright.
 */
namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Overrides the same TeltanexTree entry points with the product rule; it keeps no fields.
	/// </summary>
	internal class PartitionLayout : TeltanexTree
	{
		public PartitionLayout()
		{
		}

		/// <summary>
		/// Packed ARGB destination and source with alpha in bits 24–31, coverage one byte per pixel
		/// from addressInstance; every array must reach its offset plus userDataHandle or indexing
		/// throws.
		/// </summary>
		internal override void AllocateProcess(int[] keywordsInstance, int valuesID, int userDataHandle, int[] logInitialized, int namesPosition, byte[] nodeAvailable, int addressInstance)
		{
			{
				byte a, b, c, d, e, f, g, h, i, j, k, l, m, n;
				int o = 0;
				for (; o < userDataHandle; o++)
				{
					if (nodeAvailable[addressInstance + o] != 0)
					{
						h = (byte)((logInitialized[namesPosition + o] >> 24) & 0xFF);
						i = (byte)((logInitialized[namesPosition + o] >> 16) & 0xFF);
						j = (byte)((logInitialized[namesPosition + o] >> 8) & 0xFF);
						k = (byte)((logInitialized[namesPosition + o]) & 0xFF);
						// Only alpha is scaled by coverage; the colour channels keep full strength
						// and are weighted afterwards through l–n = colour · h.
						if (nodeAvailable[addressInstance + o] < 255)
						{
							h = (byte)((h * nodeAvailable[addressInstance + o] + 0xFF) >> 8);
						}
						if (h != 0)
						{
							// Source colour premultiplied by the coverage-scaled alpha, using (x·y
							// + 0xFF) >> 8 for x·y / 255, e.g. 200·128 gives (25600 + 255) >> 8 =
							// 100.
							l = (byte)((i * h + 0xFF) >> 8);
							m = (byte)((j * h + 0xFF) >> 8);
							n = (byte)((k * h + 0xFF) >> 8);
							a = (byte)((keywordsInstance[valuesID + o] >> 24) & 0xFF);
							b = (byte)((keywordsInstance[valuesID + o] >> 16) & 0xFF);
							c = (byte)((keywordsInstance[valuesID + o] >> 8) & 0xFF);
							d = (byte)((keywordsInstance[valuesID + o]) & 0xFF);
							// A destination alpha of 0 contributes nothing, so the else branch
							// writes the unweighted source colour and alpha h instead of the
							// blended values.
							if (a != 0)
							{
								e = (byte)((b * a + 0xFF) >> 8);
								f = (byte)((c * a + 0xFF) >> 8);
								g = (byte)((d * a + 0xFF) >> 8);
								// p and q are the transparencies, 255 minus alpha, of source and
								// destination.
								byte p = (byte)(255 - h);
								byte q = (byte)(255 - a);
								// The sum l·e + l·q + e·p is at most 255·h + 255·a − h·a, never
								// above 255·255, so the result fits a byte. With both alphas 255
								// it reduces to l·e: l = 200, e = 100 gives (20000 + 255) >> 8 =
								// 79.
								b = (byte)((l * e + l * q + e * p + 0xFF) >> 8);
								c = (byte)((m * f + m * q + f * p + 0xFF) >> 8);
								d = (byte)((n * g + n * q + g * p + 0xFF) >> 8);
								// Alpha union h + a − h·a, as in the other overloads.
								a = (byte)(h + a - ((h * a + 0xFF) >> 8));
							}
							else
							{
								b = i;
								c = j;
								d = k;
								a = h;
							}
							keywordsInstance[valuesID + o] = (a << 24) + (b << 16) + (c << 8) + d;
						}
					}
				}
			}
		}

		/// <summary>
		/// One packed ARGB colour for every pixel; its colour bytes are unpacked once before the
		/// loop because coverage changes only alpha, which is re-read from bits 24–31 each step.
		/// </summary>
		internal override void AllocateProcess(int[] keywordsInstance, int valuesID, int userDataHandle, int logInitialized, byte[] namesPosition, int nodeAvailable)
		{
			byte a, b, c, d, e, f, g, h;
			byte i = (byte)((logInitialized >> 16) & 0xFF);
			byte j = (byte)((logInitialized >> 8) & 0xFF);
			byte k = (byte)((logInitialized) & 0xFF);
			{
				byte l, m, n;
				int o = 0;
				for (; o < userDataHandle; o++)
				{
					if (namesPosition[nodeAvailable + o] != 0)
					{
						// Re-read on every step because the coverage scaling below overwrites h.
						h = (byte)((logInitialized >> 24) & 0xFF);
						if (namesPosition[nodeAvailable + o] < 255)
						{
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
							if (a != 0)
							{
								e = (byte)((b * a + 0xFF) >> 8);
								f = (byte)((c * a + 0xFF) >> 8);
								g = (byte)((d * a + 0xFF) >> 8);
								byte p = (byte)(255 - h);
								byte q = (byte)(255 - a);
								b = (byte)((l * e + l * q + e * p + 0xFF) >> 8);
								c = (byte)((m * f + m * q + f * p + 0xFF) >> 8);
								d = (byte)((n * g + n * q + g * p + 0xFF) >> 8);
								a = (byte)(h + a - ((h * a + 0xFF) >> 8));
							}
							else
							{
								b = i;
								c = j;
								d = k;
								a = h;
							}
							keywordsInstance[valuesID + o] = (a << 24) + (b << 16) + (c << 8) + d;
						}
					}
				}
			}
		}

		/// <summary>
		/// 4-byte pixels, colour at +0..+2 and alpha at +3, in both destination and source arrays,
		/// with pixel o at offset + 4·o; coverage is one byte per pixel.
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
						i = logInitialized[namesPosition + 4 * o];
						j = logInitialized[namesPosition + 4 * o + 1];
						k = logInitialized[namesPosition + 4 * o + 2];
						h = logInitialized[namesPosition + 4 * o + 3];
						if (nodeAvailable[addressInstance + o] < 255)
						{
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
							if (a != 0)
							{
								e = (byte)((b * a + 0xFF) >> 8);
								f = (byte)((c * a + 0xFF) >> 8);
								g = (byte)((d * a + 0xFF) >> 8);
								byte p = (byte)(255 - h);
								byte q = (byte)(255 - a);
								b = (byte)((l * e + l * q + e * p + 0xFF) >> 8);
								c = (byte)((m * f + m * q + f * p + 0xFF) >> 8);
								d = (byte)((n * g + n * q + g * p + 0xFF) >> 8);
								a = (byte)(h + a - ((h * a + 0xFF) >> 8));
							}
							else
							{
								b = i;
								c = j;
								d = k;
								a = h;
							}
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
		/// 4-byte destination with one packed ARGB source colour whose colour bytes are read once;
		/// namesPosition is the coverage array from offset nodeAvailable.
		/// </summary>
		internal override void AllocateProcess(byte[] keywordsInstance, int valuesID, int userDataHandle, int logInitialized, byte[] namesPosition, int nodeAvailable)
		{
			byte a, b, c, d, e, f, g, h;
			byte i = (byte)((logInitialized >> 16) & 0xFF);
			byte j = (byte)((logInitialized >> 8) & 0xFF);
			byte k = (byte)((logInitialized) & 0xFF);
			{
				byte l, m, n;
				int o = 0;
				for (; o < userDataHandle; o++)
				{
					if (namesPosition[nodeAvailable + o] != 0)
					{
						h = (byte)((logInitialized >> 24) & 0xFF);
						if (namesPosition[nodeAvailable + o] < 255)
						{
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
							if (a != 0)
							{
								e = (byte)((b * a + 0xFF) >> 8);
								f = (byte)((c * a + 0xFF) >> 8);
								g = (byte)((d * a + 0xFF) >> 8);
								byte p = (byte)(255 - h);
								byte q = (byte)(255 - a);
								b = (byte)((l * e + l * q + e * p + 0xFF) >> 8);
								c = (byte)((m * f + m * q + f * p + 0xFF) >> 8);
								d = (byte)((n * g + n * q + g * p + 0xFF) >> 8);
								a = (byte)(h + a - ((h * a + 0xFF) >> 8));
							}
							else
							{
								b = i;
								c = j;
								d = k;
								a = h;
							}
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
		/// 3-byte opaque destination with a 4-byte source; a is pinned at 0xFF, so q is 0 and the
		/// blend reduces to (l·e + e·p) &gt;&gt; 8.
		/// </summary>
		internal override void RebuildConfig(byte[] keywordsInstance, int valuesID, int userDataHandle, byte[] logInitialized, int namesPosition, byte[] nodeAvailable, int addressInstance)
		{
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
							// With destination alpha fixed at 255 the colour needs no weighting
							// and is used as stored.
							e = b;
							f = c;
							g = d;
							byte p = (byte)(255 - h);
							byte q = (byte)(255 - a);
							// Example: source alpha h = 128 so p = 127, with l = 100 and e = 200,
							// gives (20000 + 25400 + 255) >> 8 = 178.
							b = (byte)((l * e + l * q + e * p + 0xFF) >> 8);
							c = (byte)((m * f + m * q + f * p + 0xFF) >> 8);
							d = (byte)((n * g + n * q + g * p + 0xFF) >> 8);
							keywordsInstance[valuesID + 3 * o] = b;
							keywordsInstance[valuesID + 3 * o + 1] = c;
							keywordsInstance[valuesID + 3 * o + 2] = d;
						}
					}
				}
			}
		}

		/// <summary>
		/// Opaque 3-byte destination with one packed ARGB source colour; colour bytes are unpacked
		/// once, alpha on every step.
		/// </summary>
		internal override void RebuildConfig(byte[] keywordsInstance, int valuesID, int userDataHandle, int logInitialized, byte[] namesPosition, int nodeAvailable)
		{
			byte a = 0xFF;
			byte b, c, d, e, f, g, h;

			byte i = (byte)((logInitialized >> 16) & 0xFF);
			byte j = (byte)((logInitialized >> 8) & 0xFF);
			byte k = (byte)((logInitialized) & 0xFF);

			{
				byte l, m, n;
				int o = 0;
				for (; o < userDataHandle; o++)
				{
					if (namesPosition[nodeAvailable + o] != 0)
					{
						h = (byte)((logInitialized >> 24) & 0xFF);
						if (namesPosition[nodeAvailable + o] < 255)
						{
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
							e = b;
							f = c;
							g = d;
							byte p = (byte)(255 - h);
							byte q = (byte)(255 - a);
							b = (byte)((l * e + l * q + e * p + 0xFF) >> 8);
							c = (byte)((m * f + m * q + f * p + 0xFF) >> 8);
							d = (byte)((n * g + n * q + g * p + 0xFF) >> 8);
							keywordsInstance[valuesID + 3 * o] = b;
							keywordsInstance[valuesID + 3 * o + 1] = c;
							keywordsInstance[valuesID + 3 * o + 2] = d;
						}
					}
				}
			}
		}

		/// <summary>
		/// Opaque 1-byte destination with a 2-byte source, value at +0 and alpha at +1; coverage
		/// scales only the source alpha d.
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
						e = logInitialized[namesPosition + 2 * g];
						d = logInitialized[namesPosition + 2 * g + 1];
						if (nodeAvailable[addressInstance + g] < 255)
						{
							d = (byte)((d * nodeAvailable[addressInstance + g] + 0xFF) >> 8);
						}
						if (d != 0)
						{
							f = (byte)((e * d + 0xFF) >> 8);
							b = keywordsInstance[valuesID + g];

							c = b;
							byte h = (byte)(255 - d);
							byte i = (byte)(255 - a);
							// i is 0 because a is 255, so this is f·c + c·(255 − d); a source with
							// d = 255 and value 255 leaves c unchanged.
							b = (byte)((f * c + f * i + c * h + 0xFF) >> 8);
							keywordsInstance[valuesID + g] = b;
						}
					}
				}
			}
		}

		/// <summary>
		/// Same as the array overload with one packed source: value in bits 0–7 read once before
		/// the loop, alpha in bits 8–15 re-read and scaled on each step.
		/// </summary>
		internal override void ListDevice(byte[] keywordsInstance, int valuesID, int userDataHandle, int logInitialized, byte[] namesPosition, int nodeAvailable)
		{
			byte a = 0xFF;
			byte b, c, d;
			byte e = (byte)((logInitialized) & 0xFF);
			{
				byte f;
				int g = 0;
				for (; g < userDataHandle; g++)
				{
					if (namesPosition[nodeAvailable + g] != 0)
					{
						d = (byte)((logInitialized >> 8) & 0xFF);
						if (namesPosition[nodeAvailable + g] < 255)
						{
							d = (byte)((d * namesPosition[nodeAvailable + g] + 0xFF) >> 8);
						}
						if (d != 0)
						{
							f = (byte)((e * d + 0xFF) >> 8);
							b = keywordsInstance[valuesID + g];

							c = b;
							byte h = (byte)(255 - d);
							byte i = (byte)(255 - a);
							b = (byte)((f * c + f * i + c * h + 0xFF) >> 8);
							keywordsInstance[valuesID + g] = b;
						}
					}
				}
			}
		}

		/// <summary>
		/// 2-byte destination, value at +0 and alpha at +1, with a 2-byte source of the same
		/// layout; both value and alpha are written back.
		/// </summary>
		internal override void LoadCommand(byte[] keywordsInstance, int valuesID, int userDataHandle, byte[] logInitialized, int namesPosition, byte[] nodeAvailable, int addressInstance)
		{
			{
				byte a, b, c, d, e, f;
				int g = 0;
				for (; g < userDataHandle; g++)
				{
					if (nodeAvailable[addressInstance + g] != 0)
					{
						e = logInitialized[namesPosition + 2 * g];
						d = logInitialized[namesPosition + 2 * g + 1];
						if (nodeAvailable[addressInstance + g] < 255)
						{
							d = (byte)((d * nodeAvailable[addressInstance + g] + 0xFF) >> 8);
						}
						if (d != 0)
						{
							f = (byte)((e * d + 0xFF) >> 8);
							b = keywordsInstance[valuesID + 2 * g];
							a = keywordsInstance[valuesID + 2 * g + 1];

							// The destination value enters as stored rather than weighted by its
							// alpha a, while i = 255 − a still weights the source term.
							c = b;
							byte h = (byte)(255 - d);
							// When destination alpha a is 0, i is 255 and the value becomes f plus
							// c weighted by 255 − d.
							byte i = (byte)(255 - a);
							b = (byte)((f * c + f * i + c * h + 0xFF) >> 8);
							// Alpha union: d = 255 makes the result 255 whatever a was, since
							// (255·a + 255) >> 8 equals a.
							a = (byte)(d + a - ((d * a + 0xFF) >> 8));
							keywordsInstance[valuesID + 2 * g] = b;
							keywordsInstance[valuesID + 2 * g + 1] = a;
						}
					}
				}
			}
		}

		/// <summary>
		/// 2-byte value-plus-alpha destination with one packed source: value in bits 0–7 read once,
		/// alpha in bits 8–15 scaled by coverage on each step.
		/// </summary>
		internal override void LoadCommand(byte[] keywordsInstance, int valuesID, int userDataHandle, int logInitialized, byte[] namesPosition, int nodeAvailable)
		{
			byte a, b, c, d;
			byte e = (byte)((logInitialized) & 0xFF);
			{
				byte f;
				int g = 0;
				for (; g < userDataHandle; g++)
				{
					if (namesPosition[nodeAvailable + g] != 0)
					{
						d = (byte)((logInitialized >> 8) & 0xFF);
						if (namesPosition[nodeAvailable + g] < 255)
						{
							d = (byte)((d * namesPosition[nodeAvailable + g] + 0xFF) >> 8);
						}
						if (d != 0)
						{
							f = (byte)((e * d + 0xFF) >> 8);
							b = keywordsInstance[valuesID + 2 * g];
							a = keywordsInstance[valuesID + 2 * g + 1];

							c = b;
							byte h = (byte)(255 - d);
							byte i = (byte)(255 - a);
							b = (byte)((f * c + f * i + c * h + 0xFF) >> 8);
							a = (byte)(d + a - ((d * a + 0xFF) >> 8));
							keywordsInstance[valuesID + 2 * g] = b;
							keywordsInstance[valuesID + 2 * g + 1] = a;
						}
					}
				}
			}
		}


	}
}
