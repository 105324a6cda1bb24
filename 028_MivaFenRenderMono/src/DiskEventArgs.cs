/*
 * Composites runs of pixels into a destination buffer at half the source's alpha. Each overload
 * halves the source alpha, combines it with a per-pixel coverage byte, and linearly mixes source
 * into destination. The overloads come in pairs: one takes a per-pixel source array with its own
 * offset, the other a single packed colour. The pairs differ by pixel layout: packed 32-bit ARGB
 * ints, four-byte R,G,B,A, three-byte R,G,B, one-byte, and two-byte value-plus-alpha. Where the
 * destination carries alpha and is not opaque, the result alpha is the union of both alphas and
 * the mixing weight is divided by it.
 */
namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Overrides the FileList pixel-run operations with the half-opacity blend and adds no fields
	/// of its own.
	/// </summary>
	internal class DiskEventArgs : FileList
	{
		#region DiskEventArgs ()

		public DiskEventArgs()
			: base()
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Blends addressCollection packed ARGB pixels from fontMap at reasonCache into packed ARGB
		/// pixels of parentOptions at valuesPosition, in place, each weighted by the coverage byte
		/// timer[containerCount + i]. There is no separate test on coverage here: zero coverage
		/// makes the weighted alpha zero and the pixel is left untouched by the same check.
		/// </summary>
		internal override void ReplaceVector(int[] parentOptions, int valuesPosition, int addressCollection, int[] fontMap, int reasonCache, byte[] timer, int containerCount)
		{
			byte sA, dA, sR, dR, sG, dG, sB, dB;
			double dM, inverse, invd;

			for (int i = 0; i < addressCollection; i++)
			{
				{
					// Source alpha times coverage, divided by 256 with a +255 rounding term: alpha
					// 255 and coverage 255 give (65025 + 255) >> 8 = 255, and coverage 0 gives 0.
					sA = (byte)(((((fontMap[reasonCache + i] >> 24) & 0xff) * timer[containerCount + i] + 255) >> 8));
					// Halving is what makes this class blend at half strength, e.g. 255 becomes
					// 127.
					sA = (byte)(sA / 2);

					if (sA != 0)
					{
						if (sA == 255)
						{
							parentOptions[valuesPosition + i] = fontMap[reasonCache + i];
						}
						else
						{
							sR = (byte)((fontMap[reasonCache + i] >> 16) & 0xff);
							sG = (byte)((fontMap[reasonCache + i] >> 8) & 0xff);
							sB = (byte)(fontMap[reasonCache + i] & 0xff);
							dA = (byte)((parentOptions[valuesPosition + i] >> 24) & 0xff);
							dR = (byte)((parentOptions[valuesPosition + i] >> 16) & 0xff);
							dG = (byte)((parentOptions[valuesPosition + i] >> 8) & 0xff);
							dB = (byte)(parentOptions[valuesPosition + i] & 0xff);

							// Source weight as a fraction of one: 127 gives about 0.498.
							dM = sA / 255.0;
							// When the destination is not fully opaque, the result alpha is the
							// union a + d - a*d and the source weight is divided by it. Over a
							// fully transparent pixel (dA 0) the union equals dM, so dA becomes
							// about 127 and dM becomes 1, and the colour is taken whole from the
							// source.
							if (dA != 255)
							{
								//  alpha = 1 - (1 - alpha) * (1 - dest.alpha)

								inverse = dA / 255.0;

								inverse = inverse + dM - inverse * dM;
								dA = (byte)(inverse * 255);

								dM = dM / inverse;
							}

							// Linear mix per channel; the byte cast truncates, so with dM about
							// 0.498, a destination red of 0 and a source red of 200 give 99.6,
							// stored as 99.
							invd = 1 - dM;

							dB = (byte)(dB * invd + sB * dM);
							dG = (byte)(dG * invd + sG * dM);
							dR = (byte)(dR * invd + sR * dM);

							// Repacks with A in bits 24-31, then R, G, B; the fields do not
							// overlap, so the sum acts as a bitwise OR.
							parentOptions[valuesPosition + i] = (int)((dA << 24) + (dR << 16) + (dG << 8) + dB);
						}
					}
				}
			}
		}
		/// <summary>
		/// Same blend with one packed ARGB colour fontMap for every pixel, with coverage bytes read
		/// from reasonCache at offset timer. The colour channels are unpacked once before the loop,
		/// and only the alpha weight changes per pixel.
		/// </summary>
		internal override void ReplaceVector(int[] parentOptions, int valuesPosition, int addressCollection, int fontMap, byte[] reasonCache, int timer)
		{
			byte dA, dR, dG, dB;
			byte sA = (byte)((fontMap >> 24) & 0xff);
			// sR holds the per-pixel weight (colour alpha times coverage, halved), not a red
			// value; the colour channels are sR1, sG1 and sB1.
			byte sR;
			byte sR1 = (byte)((fontMap >> 16) & 0xff);
			byte sG1 = (byte)((fontMap >> 8) & 0xff);
			byte sB1 = (byte)(fontMap & 0xff);
			{
				double dM, inverse, invd;

				for (int i = 0; i < addressCollection; i++)
				{
					sR = (byte)((((sA) * reasonCache[timer + i] + 255) >> 8));
					sR = (byte)(sR / 2);
					if (sR != 0)
					{
						if (sR == 255)
						{
							parentOptions[valuesPosition + i] = fontMap;
						}
						else
						{
							dA = (byte)((parentOptions[valuesPosition + i] >> 24) & 0xff);
							dR = (byte)((parentOptions[valuesPosition + i] >> 16) & 0xff);
							dG = (byte)((parentOptions[valuesPosition + i] >> 8) & 0xff);
							dB = (byte)(parentOptions[valuesPosition + i] & 0xff);
							// From here the math matches the per-pixel overload, with the fixed
							// channels sR1, sG1, sB1 in place of per-pixel source channels.
							dM = sR / 255.0;
							if (dA != 255)
							{
								inverse = dA / 255.0;
								inverse = inverse + dM - inverse * dM;
								dA = (byte)(inverse * 255);
								dM = dM / inverse;
							}
							invd = 1 - dM;
							dB = (byte)(dB * invd + sB1 * dM);
							dG = (byte)(dG * invd + sG1 * dM);
							dR = (byte)(dR * invd + sR1 * dM);
							parentOptions[valuesPosition + i] = (int)((dA << 24) + (dR << 16) + (dG << 8) + dB);
						}
					}
				}
			}
		}
		/// <summary>
		/// Byte-array form where both buffers hold four bytes per pixel in R, G, B, A order, so
		/// pixel i starts at offset + 4*i. Pixels with zero coverage are skipped before the source
		/// is read.
		/// </summary>
		internal override void ReplaceVector(byte[] parentOptions, int valuesPosition, int addressCollection, byte[] fontMap, int reasonCache, byte[] timer, int containerCount)
		{
			byte sA, dA, sR, dR, sG, dG, sB, dB;
			double dM, inverse, invd;

			for (int i = 0; i < addressCollection; i++)
			{
				if (timer[containerCount + i] != 0)
				{
					// Source alpha sits at byte 3 of the pixel and is halved before coverage is
					// applied.
					sA = fontMap[reasonCache + 4 * i + 3];
					sA = (byte)(sA / 2);

					if (sA != 0)
					{
						{
							sR = fontMap[reasonCache + (i << 2)];
							sG = fontMap[reasonCache + (i << 2) + 1];
							sB = fontMap[reasonCache + (i << 2) + 2];

							dR = parentOptions[valuesPosition + 4 * i];
							dG = parentOptions[valuesPosition + 4 * i + 1];
							dB = parentOptions[valuesPosition + 4 * i + 2];
							dA = parentOptions[valuesPosition + 4 * i + 3];

							// Weight = coverage * halved alpha / 255 / 255. The product is formed
							// in int before the division, so coverage 255 and alpha 127 give 32385
							// / 65025, about 0.498.
							dM = timer[containerCount + i] * sA / 255.0 / 255.0;
							if (dA != 255)
							{
								//  alpha = 1 - (1 - alpha) * (1 - dest.alpha)
								inverse = dA / 255.0;
								inverse = inverse + dM - inverse * dM;
								dA = (byte)(inverse * 255);
								dM = dM / inverse;
							}

							invd = 1 - dM;
							dB = (byte)(dB * invd + sB * dM);
							dG = (byte)(dG * invd + sG * dM);
							dR = (byte)(dR * invd + sR * dM);

							// Written back in the same R, G, B, A order; the alpha byte changes
							// only when the destination was not opaque.
							parentOptions[valuesPosition + 4 * i] = dR;
							parentOptions[valuesPosition + 4 * i + 1] = dG;
							parentOptions[valuesPosition + 4 * i + 2] = dB;
							parentOptions[valuesPosition + 4 * i + 3] = dA;
						}
					}
				}
			}
		}
		/// <summary>
		/// Solid-colour form for four-byte R,G,B,A destinations, with fontMap a packed ARGB int.
		/// Unlike the per-pixel overloads, alpha is halved first and multiplied by coverage second,
		/// with the same divide-by-256 rounding.
		/// </summary>
		internal override void ReplaceVector(byte[] parentOptions, int valuesPosition, int addressCollection, int fontMap, byte[] reasonCache, int timer)
		{
			byte sA, dA, dR, dG, dB;

			byte sR = (byte)((fontMap >> 16) & 0xff);
			byte sG = (byte)((fontMap >> 8) & 0xff);
			byte sB = (byte)(fontMap & 0xff);

			double dM, inverse, invd;

			for (int i = 0; i < addressCollection; i++)
			{
				if (reasonCache[timer + i] != 0)
				{
					sA = (byte)((fontMap >> 24) & 0xff);
					sA = (byte)(sA / 2);

					if (sA != 0)
					{
						// Example: colour alpha 255 halves to 127, and coverage 128 then gives
						// (127*128 + 255) >> 8 = 16511 >> 8 = 64.
						sA = (byte)(((sA) * reasonCache[timer + i] + 255) >> 8);

						if (sA == 255)
						{
							parentOptions[valuesPosition + 4 * i] = sR;
							parentOptions[valuesPosition + 4 * i + 1] = sG;
							parentOptions[valuesPosition + 4 * i + 2] = sB;
							parentOptions[valuesPosition + 4 * i + 3] = sA;
						}
						else
						{
							dR = parentOptions[valuesPosition + 4 * i];
							dG = parentOptions[valuesPosition + 4 * i + 1];
							dB = parentOptions[valuesPosition + 4 * i + 2];
							dA = parentOptions[valuesPosition + 4 * i + 3];

							// Coverage is already folded into sA, so the weight is just sA as a
							// fraction of 255.
							dM = sA / 255.0;

							if (dA != 255)
							{
								inverse = dA / 255.0;
								inverse = inverse + dM - inverse * dM;
								dA = (byte)(inverse * 255);
								dM = dM / inverse;
							}

							invd = 1 - dM;
							dB = (byte)(dB * invd + sB * dM);
							dG = (byte)(dG * invd + sG * dM);
							dR = (byte)(dR * invd + sR * dM);

							parentOptions[valuesPosition + 4 * i] = dR;
							parentOptions[valuesPosition + 4 * i + 1] = dG;
							parentOptions[valuesPosition + 4 * i + 2] = dB;
							parentOptions[valuesPosition + 4 * i + 3] = dA;
						}
					}
				}
			}
		}

		/// <summary>
		/// One-byte destination with a two-byte source per pixel: value at 2*i, alpha at 2*i+1. The
		/// destination has no alpha of its own, so there is no union step and the result is a plain
		/// mix of destination and source value.
		/// </summary>
		internal override void CleanVector(byte[] parentOptions, int valuesPosition, int addressCollection, byte[] fontMap, int reasonCache, byte[] timer, int containerCount)
		{
			byte sA, dA;
			double dM, invd;

			for (int i = 0; i < addressCollection; i++)
			{
				if (timer[containerCount + i] != 0)
				{
					// dA briefly holds the halved source alpha; later it holds the blended
					// destination byte.
					dA = fontMap[reasonCache + 2 * i + 1];
					dA = (byte)(dA / 2);

					if (dA != 0)
					{
						sA = fontMap[reasonCache + 2 * i];
						{
							// Example: coverage 255, halved alpha 127, source value 200 over
							// destination 0 gives 0*0.502 + 200*0.498 = 99.6, stored as 99.
							dM = timer[containerCount + i] * dA / 255.0 / 255.0;
							invd = 1 - dM;
							dA = (byte)(parentOptions[valuesPosition + i] * invd + sA * dM);
						}
						parentOptions[valuesPosition + i] = dA;
					}
				}
			}
		}
		/// <summary>
		/// Solid form where fontMap carries the alpha in bits 8-15 (sR) and the value in bits 0-7
		/// (sR1); the upper 16 bits are not read.
		/// </summary>
		internal override void CleanVector(byte[] parentOptions, int valuesPosition, int addressCollection, int fontMap, byte[] reasonCache, int timer)
		{
			byte sA, dA;
			byte sR = (byte)((fontMap >> 8) & 0xff);
			byte sR1 = (byte)(fontMap & 0xff);
			double dM, invd;

			for (int i = 0; i < addressCollection; i++)
			{
				if (reasonCache[timer + i] != 0)
				{
					sA = (byte)(sR / 2);

					// A colour alpha of 0 or 1 halves to 0, so nothing is written for any pixel.
					if (sA != 0)
					{
						dA = parentOptions[valuesPosition + i];
						dM = reasonCache[timer + i] * sA / 255.0 / 255.0;
						invd = 1 - dM;
						dA = (byte)(dA * invd + sR1 * dM);
						parentOptions[valuesPosition + i] = dA;
					}
				}
			}
		}
		/// <summary>
		/// Two-byte value-plus-alpha layout on both sides: value at 2*i, alpha at 2*i+1. The weight
		/// is formed as in the other byte overloads, and because the destination has its own alpha,
		/// the union and weight rescale are applied.
		/// </summary>
		internal override void ExitAssembly(byte[] parentOptions, int valuesPosition, int addressCollection, byte[] fontMap, int reasonCache, byte[] timer, int containerCount)
		{
			byte sA, dA;
			double dM, inverse, invd;

			for (int i = 0; i < addressCollection; i++)
			{
				if (timer[containerCount + i] != 0)
				{
					dA = fontMap[reasonCache + (i << 1) + 1];
					dA = (byte)(dA / 2);

					if (dA != 0)
					{
						// sA first holds the source value; after the mix it holds the blended
						// value written to byte 2*i.
						sA = fontMap[reasonCache + (i << 1)];

						dM = timer[containerCount + i] * dA / 255.0 / 255.0;
						// dA is reused from here as the destination alpha, replaced by the union
						// when not opaque.
						dA = parentOptions[valuesPosition + (i << 1) + 1];
						if (dA != 255)
						{
							//  alpha = 1 - (1 - alpha) * (1 - dest.alpha)
							inverse = dA / 255.0;
							inverse = inverse + dM - inverse * dM;
							dA = (byte)(inverse * 255);
							dM = dM / inverse;
						}
						invd = 1 - dM;
						sA = (byte)(parentOptions[valuesPosition + (i << 1)] * invd + sA * dM);
						// Both bytes are stored only after the mix has read the old destination
						// value at 2*i.
						parentOptions[valuesPosition + (i << 1) + 1] = dA;

						parentOptions[valuesPosition + (i << 1)] = sA;
					}
				}
			}
		}
		/// <summary>
		/// Solid form of the two-byte blend: fontMap bits 8-15 are the alpha (sA1) and bits 0-7 the
		/// value (sR).
		/// </summary>
		internal override void ExitAssembly(byte[] parentOptions, int valuesPosition, int addressCollection, int fontMap, byte[] reasonCache, int timer)
		{
			byte sA, dA;
			byte sA1 = (byte)((fontMap >> 8) & 0xff);
			byte sR = (byte)(fontMap & 0xff);
			double dM, inverse, invd;

			for (int i = 0; i < addressCollection; i++)
			{
				if (reasonCache[timer + i] != 0)
				{
					sA = (byte)(sA1 / 2);

					if (sA != 0)
					{
						dM = reasonCache[timer + i] * sA / 255.0 / 255.0;
						dA = parentOptions[valuesPosition + (i << 1) + 1];
						if (dA != 255)
						{
							//  alpha = 1 - (1 - alpha) * (1 - dest.alpha)
							inverse = dA / 255.0;
							inverse = inverse + dM - inverse * dM;
							dA = (byte)(inverse * 255);
							dM = dM / inverse;
						}
						invd = 1 - dM;
						sA = (byte)(parentOptions[valuesPosition + (i << 1)] * invd + sR * dM);
						parentOptions[valuesPosition + (i << 1) + 1] = dA;

						parentOptions[valuesPosition + (i << 1)] = sA;
					}
				}
			}
		}

		/// <summary>
		/// Three-byte R,G,B destination with no alpha under a four-byte R,G,B,A source: destination
		/// pixel i starts at 3*i, source pixel i at 4*i. Destination alpha is neither read nor
		/// written, so the result is a plain mix by the weight.
		/// </summary>
		internal override void DisposeOptions(byte[] parentOptions, int valuesPosition, int addressCollection, byte[] fontMap, int reasonCache, byte[] timer, int containerCount)
		{
			byte sA, dR, dG, dB;
			double dM, invd;

			for (int i = 0; i < addressCollection; i++)
			{
				if (timer[containerCount + i] != 0)
				{
					sA = fontMap[reasonCache + 4 * i + 3];
					sA = (byte)(sA / 2);

					if (sA != 0)
					{
						// dR, dG and dB hold the source channels here and are overwritten with the
						// mixed values below.
						dR = fontMap[reasonCache + (i << 2)];
						dG = fontMap[reasonCache + (i << 2) + 1];
						dB = fontMap[reasonCache + (i << 2) + 2];

						dM = timer[containerCount + i] * sA / 255.0 / 255.0;
						invd = 1 - dM;

						dB = (byte)(parentOptions[valuesPosition + 3 * i + 2] * invd + dB * dM);
						dG = (byte)(parentOptions[valuesPosition + 3 * i + 1] * invd + dG * dM);
						dR = (byte)(parentOptions[valuesPosition + 3 * i] * invd + dR * dM);

						parentOptions[valuesPosition + 3 * i] = dR;
						parentOptions[valuesPosition + 3 * i + 1] = dG;
						parentOptions[valuesPosition + 3 * i + 2] = dB;
					}
				}
			}
		}
		/// <summary>
		/// Solid-colour form for three-byte destinations; the colour is unpacked once, and only the
		/// weight varies per pixel through the coverage byte.
		/// </summary>
		internal override void DisposeOptions(byte[] parentOptions, int valuesPosition, int addressCollection, int fontMap, byte[] reasonCache, int timer)
		{
			byte sA;
			byte dR, dG, dB;
			byte sA1 = (byte)((fontMap >> 24) & 0xff);
			byte sR1 = (byte)((fontMap >> 16) & 0xff);
			byte sG1 = (byte)((fontMap >> 8) & 0xff);
			byte sB = (byte)(fontMap & 0xff);

			double dM, invd;

			for (int i = 0; i < addressCollection; i++)
			{
				if (reasonCache[timer + i] != 0)
				{
					sA = (byte)((sA1) / 2);
					if (sA != 0)
					{
						dM = reasonCache[timer + i] * sA / 255.0 / 255.0;
						invd = 1 - dM;

						dB = (byte)(parentOptions[valuesPosition + 3 * i + 2] * invd + sB * dM);
						dG = (byte)(parentOptions[valuesPosition + 3 * i + 1] * invd + sG1 * dM);
						dR = (byte)(parentOptions[valuesPosition + 3 * i] * invd + sR1 * dM);

						parentOptions[valuesPosition + 3 * i] = dR;
						parentOptions[valuesPosition + 3 * i + 1] = dG;
						parentOptions[valuesPosition + 3 * i + 2] = dB;
					}
				}
			}
		}
		#endregion
	}
}
