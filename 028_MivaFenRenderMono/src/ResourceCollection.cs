/*
 * Composites runs of pixels with the hard-light blend, using integer arithmetic only. Each
 * overload reads one coverage byte per pixel and skips zero coverage. When coverage is below 255
 * it scales every source channel, alpha included, by that coverage. It then skips pixels whose
 * scaled alpha is zero. The channel formula matches the premultiplied hard-light form: it
 * multiplies when twice the source channel is under the source alpha and screens otherwise, then
 * adds each side's colour weighted by the other's missing alpha, with sums divided by 256.
 * Overloads pair a per-pixel source array with a single packed-colour form, across packed ARGB
 * ints, four-byte R,G,B,A, three-byte R,G,B and one-byte destinations.
 */
namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Overrides the FileList pixel-run operations with hard-light versions and adds no fields of
	/// its own.
	/// </summary>
	internal class ResourceCollection : FileList
	{
		public ResourceCollection()
			: base()
		{
		}

		/// <summary>
		/// Packed ARGB source array into a packed ARGB destination, in place. As in every overload
		/// here, parentOptions and valuesPosition are the destination, fontMap and reasonCache the
		/// source, and timer and containerCount the coverage bytes.
		/// </summary>
		internal override void ReplaceVector(int[] parentOptions, int valuesPosition, int addressCollection, int[] fontMap, int reasonCache, byte[] timer, int containerCount)
		{
			byte sA, dA, sR, dR, sG, dG, sB, dB;

			for (int i = 0; i < addressCollection; i++)
			{
				if (timer[containerCount + i] != 0)
				{
					sA = (byte)((fontMap[reasonCache + i] >> 24) & 0xff);
					sR = (byte)((fontMap[reasonCache + i] >> 16) & 0xff);
					sG = (byte)((fontMap[reasonCache + i] >> 8) & 0xff);
					sB = (byte)(fontMap[reasonCache + i] & 0xff);

					// Coverage 255 is skipped because (x*255 + 255) >> 8 equals x for every byte
					// x: 255 gives 65280 >> 8 = 255 and 128 gives 32895 >> 8 = 128. Below 255, all
					// four channels are scaled so that colour stays in proportion to alpha.
					if (timer[containerCount + i] < 255)
					{
						sA = (byte)((sA * timer[containerCount + i] + 255) >> 8); // color multiply by opacity
						sR = (byte)((sR * timer[containerCount + i] + 255) >> 8);
						sG = (byte)((sG * timer[containerCount + i] + 255) >> 8);
						sB = (byte)((sB * timer[containerCount + i] + 255) >> 8);
					}

					if (sA != 0)
					{
						dA = (byte)((parentOptions[valuesPosition + i] >> 24) & 0xff);
						dR = (byte)((parentOptions[valuesPosition + i] >> 16) & 0xff);
						dG = (byte)((parentOptions[valuesPosition + i] >> 8) & 0xff);
						dB = (byte)(parentOptions[valuesPosition + i] & 0xff);

						// a1 and a2 are the missing alphas of destination and source.
						byte a1 = (byte)(255 - dA);
						byte a2 = (byte)(255 - sA);
						int preend = sA * dA;
						// Example with both alphas 255: sR 64 and dR 200 take the first branch,
						// 2*64*200 = 25600, >> 8 gives 100. sR 200 and dR 100 take the second:
						// 65025 - 2*155*55 = 47975, plus 255 is 48230, >> 8 gives 188.
						dR = (byte)(((2 * sR < sA) ? 2 * sR * dR + sR * a1 + dR * a2 : preend - 2 * (dA - dR) * (sA - sR) + sR * a1 + dR * a2 + 255) >> 8); //HardLight Mode
						dG = (byte)(((2 * sG < sA) ? 2 * sG * dG + sG * a1 + dG * a2 : preend - 2 * (dA - dG) * (sA - sG) + sG * a1 + dG * a2 + 255) >> 8); //HardLight Mode
						dB = (byte)(((2 * sB < sA) ? 2 * sB * dB + sB * a1 + dB * a2 : preend - 2 * (dA - dB) * (sA - sB) + sB * a1 + dB * a2 + 255) >> 8); //HardLight Mode
						// Result alpha is the source-over union with rounding: 128 over 128 gives
						// 128 + 128 - ((16384 + 255) >> 8) = 256 - 64 = 192.
						dA = (byte)(sA + dA - ((sA * dA + 255) >> 8));
						parentOptions[valuesPosition + i] = (int)((dA << 24) + (dR << 16) + (dG << 8) + dB);
					}
				}
			}
		}
		/// <summary>
		/// One packed ARGB colour for every pixel; the channels are unpacked and rescaled inside
		/// the loop because the coverage differs per pixel.
		/// </summary>
		internal override void ReplaceVector(int[] parentOptions, int valuesPosition, int addressCollection, int fontMap, byte[] reasonCache, int timer)
		{
			byte sA, dA, sR, dR, sG, dG, sB, dB;

			for (int i = 0; i < addressCollection; i++)
			{
				if (reasonCache[timer + i] != 0)
				{
					sA = (byte)((fontMap >> 24) & 0xff);
					sR = (byte)((fontMap >> 16) & 0xff);
					sG = (byte)((fontMap >> 8) & 0xff);
					sB = (byte)(fontMap & 0xff);

					if (reasonCache[timer + i] < 255)
					{
						sA = (byte)((sA * reasonCache[timer + i] + 255) >> 8); // color multiply by opacity
						sR = (byte)((sR * reasonCache[timer + i] + 255) >> 8);
						sG = (byte)((sG * reasonCache[timer + i] + 255) >> 8);
						sB = (byte)((sB * reasonCache[timer + i] + 255) >> 8);
					}

					if (sA != 0)
					{
						dA = (byte)((parentOptions[valuesPosition + i] >> 24) & 0xff);
						dR = (byte)((parentOptions[valuesPosition + i] >> 16) & 0xff);
						dG = (byte)((parentOptions[valuesPosition + i] >> 8) & 0xff);
						dB = (byte)(parentOptions[valuesPosition + i] & 0xff);

						byte a1 = (byte)(255 - dA);
						byte a2 = (byte)(255 - sA);
						int preend = sA * dA;
						dR = (byte)(((2 * sR < sA) ? 2 * sR * dR + sR * a1 + dR * a2 : preend - 2 * (dA - dR) * (sA - sR) + sR * a1 + dR * a2 + 255) >> 8); //HardLight Mode
						dG = (byte)(((2 * sG < sA) ? 2 * sG * dG + sG * a1 + dG * a2 : preend - 2 * (dA - dG) * (sA - sG) + sG * a1 + dG * a2 + 255) >> 8); //HardLight Mode
						dB = (byte)(((2 * sB < sA) ? 2 * sB * dB + sB * a1 + dB * a2 : preend - 2 * (dA - dB) * (sA - sB) + sB * a1 + dB * a2 + 255) >> 8); //HardLight Mode
						dA = (byte)(sA + dA - ((sA * dA + 255) >> 8));
						parentOptions[valuesPosition + i] = (int)((dA << 24) + (dR << 16) + (dG << 8) + dB);
					}
				}
			}
		}
		/// <summary>
		/// Four-byte R,G,B,A buffers on both sides, with pixel i at offset + (i &lt;&lt; 2), that
		/// is offset + 4*i.
		/// </summary>
		internal override void ReplaceVector(byte[] parentOptions, int valuesPosition, int addressCollection, byte[] fontMap, int reasonCache, byte[] timer, int containerCount)
		{
			byte sA, dA, sR, dR, sG, dG, sB, dB;

			for (int i = 0; i < addressCollection; i++)
			{
				if (timer[containerCount + i] != 0)
				{
					sR = fontMap[reasonCache + (i << 2)];
					sG = fontMap[reasonCache + (i << 2) + 1];
					sB = fontMap[reasonCache + (i << 2) + 2];
					sA = fontMap[reasonCache + (i << 2) + 3];

					if (timer[containerCount + i] < 255)
					{
						sA = (byte)((sA * timer[containerCount + i] + 255) >> 8); // color multiply by opacity
						sR = (byte)((sR * timer[containerCount + i] + 255) >> 8);
						sG = (byte)((sG * timer[containerCount + i] + 255) >> 8);
						sB = (byte)((sB * timer[containerCount + i] + 255) >> 8);
					}

					if (sA != 0)
					{
						dR = parentOptions[valuesPosition + (i << 2)];
						dG = parentOptions[valuesPosition + (i << 2) + 1];
						dB = parentOptions[valuesPosition + (i << 2) + 2];
						dA = parentOptions[valuesPosition + (i << 2) + 3];

						byte a1 = (byte)(255 - dA);
						byte a2 = (byte)(255 - sA);
						int preend = sA * dA;
						dR = (byte)(((2 * sR < sA) ? 2 * sR * dR + sR * a1 + dR * a2 : preend - 2 * (dA - dR) * (sA - sR) + sR * a1 + dR * a2 + 255) >> 8); //HardLight Mode
						dG = (byte)(((2 * sG < sA) ? 2 * sG * dG + sG * a1 + dG * a2 : preend - 2 * (dA - dG) * (sA - sG) + sG * a1 + dG * a2 + 255) >> 8); //HardLight Mode
						dB = (byte)(((2 * sB < sA) ? 2 * sB * dB + sB * a1 + dB * a2 : preend - 2 * (dA - dB) * (sA - sB) + sB * a1 + dB * a2 + 255) >> 8); //HardLight Mode
						dA = (byte)(sA + dA - ((sA * dA + 255) >> 8));
						// Written back in R, G, B, A order, with the new alpha last.
						parentOptions[valuesPosition + (i << 2)] = dR;
						parentOptions[valuesPosition + (i << 2) + 1] = dG;
						parentOptions[valuesPosition + (i << 2) + 2] = dB;
						parentOptions[valuesPosition + (i << 2) + 3] = dA;
					}
				}
			}
		}
		/// <summary>
		/// Solid packed ARGB colour over a four-byte R,G,B,A destination, with the same per-pixel
		/// coverage scaling as the array form.
		/// </summary>
		internal override void ReplaceVector(byte[] parentOptions, int valuesPosition, int addressCollection, int fontMap, byte[] reasonCache, int timer)
		{
			byte sA, dA, sR, dR, sG, dG, sB, dB;

			for (int i = 0; i < addressCollection; i++)
			{
				if (reasonCache[timer + i] != 0)
				{
					sA = (byte)((fontMap >> 24) & 0xff);
					sR = (byte)((fontMap >> 16) & 0xff);
					sG = (byte)((fontMap >> 8) & 0xff);
					sB = (byte)(fontMap & 0xff);

					if (reasonCache[timer + i] < 255)
					{
						sA = (byte)((sA * reasonCache[timer + i] + 255) >> 8); // color multiply by opacity
						sR = (byte)((sR * reasonCache[timer + i] + 255) >> 8);
						sG = (byte)((sG * reasonCache[timer + i] + 255) >> 8);
						sB = (byte)((sB * reasonCache[timer + i] + 255) >> 8);
					}

					if (sA != 0)
					{
						dR = parentOptions[valuesPosition + (i << 2)];
						dG = parentOptions[valuesPosition + (i << 2) + 1];
						dB = parentOptions[valuesPosition + (i << 2) + 2];
						dA = parentOptions[valuesPosition + (i << 2) + 3];

						byte a1 = (byte)(255 - dA);
						byte a2 = (byte)(255 - sA);
						int preend = sA * dA;
						dR = (byte)(((2 * sR < sA) ? 2 * sR * dR + sR * a1 + dR * a2 : preend - 2 * (dA - dR) * (sA - sR) + sR * a1 + dR * a2 + 255) >> 8); //HardLight Mode
						dG = (byte)(((2 * sG < sA) ? 2 * sG * dG + sG * a1 + dG * a2 : preend - 2 * (dA - dG) * (sA - sG) + sG * a1 + dG * a2 + 255) >> 8); //HardLight Mode
						dB = (byte)(((2 * sB < sA) ? 2 * sB * dB + sB * a1 + dB * a2 : preend - 2 * (dA - dB) * (sA - sB) + sB * a1 + dB * a2 + 255) >> 8); //HardLight Mode
						dA = (byte)(sA + dA - ((sA * dA + 255) >> 8));
						parentOptions[valuesPosition + (i << 2)] = dR;
						parentOptions[valuesPosition + (i << 2) + 1] = dG;
						parentOptions[valuesPosition + (i << 2) + 2] = dB;
						parentOptions[valuesPosition + (i << 2) + 3] = dA;
					}
				}
			}
		}

		/// <summary>
		/// Three-byte R,G,B destination with no alpha channel, treated as opaque: dA is fixed at
		/// 255, so a1 is 0 and the term adding source colour over missing destination alpha drops
		/// out.
		/// </summary>
		internal override void DisposeOptions(byte[] parentOptions, int valuesPosition, int addressCollection, byte[] fontMap, int reasonCache, byte[] timer, int containerCount)
		{
			byte dA = 255;
			byte sA, dR, sR, dG, sG, dB, sB;

			for (int i = 0; i < addressCollection; i++)
			{
				if (timer[containerCount + i] != 0)
				{
					sR = fontMap[reasonCache + (i << 2)];
					sG = fontMap[reasonCache + (i << 2) + 1];
					sB = fontMap[reasonCache + (i << 2) + 2];
					sA = fontMap[reasonCache + (i << 2) + 3];

					if (timer[containerCount + i] < 255)
					{
						sA = (byte)((sA * timer[containerCount + i] + 255) >> 8); // color multiply by opacity
						sR = (byte)((sR * timer[containerCount + i] + 255) >> 8);
						sG = (byte)((sG * timer[containerCount + i] + 255) >> 8);
						sB = (byte)((sB * timer[containerCount + i] + 255) >> 8);
					}

					if (sA != 0)
					{
						dR = parentOptions[valuesPosition + 3 * i];
						dG = parentOptions[valuesPosition + 3 * i + 1];
						dB = parentOptions[valuesPosition + 3 * i + 2];

						byte a1 = (byte)(255 - dA);
						byte a2 = (byte)(255 - sA);
						// With dA fixed at 255, preend is simply sA * 255.
						int preend = sA * dA;
						dR = (byte)(((2 * sR < sA) ? 2 * sR * dR + sR * a1 + dR * a2 : preend - 2 * (dA - dR) * (sA - sR) + sR * a1 + dR * a2 + 255) >> 8); //HardLight Mode
						dG = (byte)(((2 * sG < sA) ? 2 * sG * dG + sG * a1 + dG * a2 : preend - 2 * (dA - dG) * (sA - sG) + sG * a1 + dG * a2 + 255) >> 8); //HardLight Mode
						dB = (byte)(((2 * sB < sA) ? 2 * sB * dB + sB * a1 + dB * a2 : preend - 2 * (dA - dB) * (sA - sB) + sB * a1 + dB * a2 + 255) >> 8); //HardLight Mode
						// Only the three colour bytes are written; no alpha is produced for this
						// layout.
						parentOptions[valuesPosition + 3 * i] = dR;
						parentOptions[valuesPosition + 3 * i + 1] = dG;
						parentOptions[valuesPosition + 3 * i + 2] = dB;
					}
				}
			}
		}
		/// <summary>
		/// Solid-colour form of the three-byte, opaque-destination hard-light blend.
		/// </summary>
		internal override void DisposeOptions(byte[] parentOptions, int valuesPosition, int addressCollection, int fontMap, byte[] reasonCache, int timer)
		{
			byte dA = 255;
			byte sA, dR, sR, dG, sG, dB, sB;

			for (int i = 0; i < addressCollection; i++)
			{
				if (reasonCache[timer + i] != 0)
				{
					sA = (byte)((fontMap >> 24) & 0xff);
					sR = (byte)((fontMap >> 16) & 0xff);
					sG = (byte)((fontMap >> 8) & 0xff);
					sB = (byte)(fontMap & 0xff);

					if (reasonCache[timer + i] < 255)
					{
						sA = (byte)((sA * reasonCache[timer + i] + 255) >> 8); // color multiply by opacity
						sR = (byte)((sR * reasonCache[timer + i] + 255) >> 8);
						sG = (byte)((sG * reasonCache[timer + i] + 255) >> 8);
						sB = (byte)((sB * reasonCache[timer + i] + 255) >> 8);
					}

					if (sA != 0)
					{
						dR = parentOptions[valuesPosition + 3 * i];
						dG = parentOptions[valuesPosition + 3 * i + 1];
						dB = parentOptions[valuesPosition + 3 * i + 2];

						byte a1 = (byte)(255 - dA);
						byte a2 = (byte)(255 - sA);
						int preend = sA * dA;
						dR = (byte)(((2 * sR < sA) ? 2 * sR * dR + sR * a1 + dR * a2 : preend - 2 * (dA - dR) * (sA - sR) + sR * a1 + dR * a2 + 255) >> 8); //HardLight Mode
						dG = (byte)(((2 * sG < sA) ? 2 * sG * dG + sG * a1 + dG * a2 : preend - 2 * (dA - dG) * (sA - sG) + sG * a1 + dG * a2 + 255) >> 8); //HardLight Mode
						dB = (byte)(((2 * sB < sA) ? 2 * sB * dB + sB * a1 + dB * a2 : preend - 2 * (dA - dB) * (sA - sB) + sB * a1 + dB * a2 + 255) >> 8); //HardLight Mode
						parentOptions[valuesPosition + 3 * i] = dR;
						parentOptions[valuesPosition + 3 * i + 1] = dG;
						parentOptions[valuesPosition + 3 * i + 2] = dB;
					}
				}
			}
		}

		/// <summary>
		/// One-byte destination with a two-byte source per pixel, where the variable roles shift:
		/// sA holds the source value from byte 2*i and dM its alpha from byte 2*i+1. The
		/// destination is again treated as opaque, with dA 255.
		/// </summary>
		internal override void CleanVector(byte[] parentOptions, int valuesPosition, int addressCollection, byte[] fontMap, int reasonCache, byte[] timer, int containerCount)
		{
			byte dA = 255;
			byte sA, dM, dV;

			for (int i = 0; i < addressCollection; i++)
			{
				if (timer[containerCount + i] != 0)
				{
					sA = fontMap[reasonCache + (i << 1)];
					dM = fontMap[reasonCache + (i << 1) + 1];

					if (timer[containerCount + i] < 255)
					{
						dM = (byte)((dM * timer[containerCount + i] + 255) >> 8); // color multiply by opacity
						sA = (byte)((sA * timer[containerCount + i] + 255) >> 8);
					}
					if (dM != 0)
					{
						dV = parentOptions[valuesPosition + i];

						byte a1 = (byte)(255 - dA);
						byte a2 = (byte)(255 - dM);
						int preend = dM * dA;
						// The branch test compares twice the source value with its alpha, as the
						// colour overloads do per channel.
						dV = (byte)(((2 * sA < dM) ? 2 * sA * dV + sA * a1 + dV * a2 : preend - 2 * (dA - dV) * (dM - sA) + sA * a1 + dV * a2 + 255) >> 8); //HardLight Mode
						parentOptions[valuesPosition + i] = dV;
					}
				}
			}
		}
		/// <summary>
		/// Solid form: bits 8-15 of fontMap are the alpha, held in sA, and bits 0-7 the value, held
		/// in dM. These roles are the reverse of the array overload's variables, and the upper 16
		/// bits are not read.
		/// </summary>
		internal override void CleanVector(byte[] parentOptions, int valuesPosition, int addressCollection, int fontMap, byte[] reasonCache, int timer)
		{
			byte dA = 255;
			byte sA, dM, dV;

			for (int i = 0; i < addressCollection; i++)
			{
				if (reasonCache[timer + i] != 0)
				{
					sA = (byte)((fontMap >> 8) & 0xff);
					dM = (byte)(fontMap & 0xff);

					if (reasonCache[timer + i] < 255)
					{
						sA = (byte)((sA * reasonCache[timer + i] + 255) >> 8); // color multiply by opacity
						dM = (byte)((dM * reasonCache[timer + i] + 255) >> 8);
					}

					// The skip test is on the alpha, held in sA here.
					if (sA != 0)
					{
						dV = parentOptions[valuesPosition + i];

						byte a1 = (byte)(255 - dA);
						byte a2 = (byte)(255 - sA);
						int preend = sA * dA;

						// Example: alpha 255, value 64 and destination 200 take the multiply
						// branch, 2*64*200 = 25600, >> 8 gives 100.
						dV = (byte)(((2 * dM < sA) ? 2 * dM * dV + dM * a1 + dV * a2 : preend - 2 * (dA - dV) * (sA - dM) + dM * a1 + dV * a2 + 255) >> 8); //HardLight Mode

						parentOptions[valuesPosition + i] = dV;
					}
				}
			}
		}
	}
}
