/*
 * Blends a source over a destination span in place with a two-branch rule per channel. Where twice
 * the destination channel is below the destination alpha, it uses a doubled product; otherwise it
 * uses a screen-like form. Each branch adds the non-overlap terms. It covers packed-int RGBA, byte
 * RGBA, byte RGB and one-byte gray destinations, each with a per-pixel source overload and a
 * single packed-color overload. Coverage bytes gate each pixel: zero skips it and values below 255
 * scale the source. RGBA paths premultiply both layers, blend, then divide by the union alpha; RGB
 * and gray paths treat the destination as opaque.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	using MivaFen.Graphics;
	using MivaFen.Graphics.Colors;
    using CLR;

	/// <summary>
	/// A set of ContextResolver overrides with no fields, so nothing is kept between calls.
	/// </summary>
	internal class StubToken : ContextResolver
	{
		public StubToken()
		{
		}

		/// <summary>
		/// Packed-int RGBA with a per-pixel source: source and destination ints hold alpha in bits
		/// 24-31, then red, green and blue.
		/// </summary>
		internal override void ConnectComponent(int[] activeValues, int urlDisposed, int keywordsMap, int[] versionSet, int valuesLength, byte[] nextData, int variable)
		{
			byte backrR;
			byte backG;
			byte backB;
			byte backA;

			byte sR;
			byte sG;
			byte sB;

			byte premR;
			byte premG;
			byte premB;

			byte vR;
			byte vG;
			byte vB;
			byte vA;


			// keywordsMap is the pixel count; a coverage byte of 0 skips the pixel, and one below
			// 255 scales only the alpha in the RGBA paths.
			for (int i = 0; i < keywordsMap; i++)
			{
				if (nextData[variable + i] != 0)
				{

					vA = (byte)((versionSet[valuesLength + i] >> 24) & 0xFF);
					vR = (byte)((versionSet[valuesLength + i] >> 16) & 0xFF);
					vG = (byte)((versionSet[valuesLength + i] >> 8) & 0xFF);
					vB = (byte)(versionSet[valuesLength + i] & 0xFF);

					if (nextData[variable + i] < 0xFF)
					{
						vA = (byte)((vA * nextData[variable + i] + 0xFF) >> 8);
					}

					if (vA != 0)
					{
						// Premultiplied source channels.
						sR = (byte)((vR * vA + 0xFF) >> 8);
						sG = (byte)((vG * vA + 0xFF) >> 8);
						sB = (byte)((vB * vA + 0xFF) >> 8);

						// Unlike ClientFactory, this path has no empty-destination branch. With
						// backA 0 the premultiplied backdrop is 0, and the second formula gives
						// (255 * sR + 255) >> 8 = sR. The union alpha becomes vA and the division
						// returns about vR, so the source comes through.
						backA = (byte)((activeValues[urlDisposed + i] >> 24) & 0xFF);
						backrR = (byte)((activeValues[urlDisposed + i] >> 16) & 0xFF);
						backG = (byte)((activeValues[urlDisposed + i] >> 8) & 0xFF);
						backB = (byte)(activeValues[urlDisposed + i] & 0xFF);

						// The backdrop is premultiplied here.
						premR = (byte)((backrR * backA + 0xFF) >> 8);
						premG = (byte)((backG * backA + 0xFF) >> 8);
						premB = (byte)((backB * backA + 0xFF) >> 8);

						// toHideVA is the backdrop's inverse alpha and toHidevA is the source's;
						// the two names differ only in case.
						var toHideVA = (byte)(0xFF - backA);
						var toHidevA = (byte)(0xFF - vA);

						// 2*b < ab picks the darkening half, 2*s*b plus the non-overlap terms.
						// Otherwise the screen-like half is used. The test compares premultiplied color
						// against alpha, so with full alpha it splits at 128.
						backrR = (byte)((2 * premR < backA ? (2 * sR * premR + sR * toHideVA + premR * toHidevA) : (sR * (0xFF + backA) + premR * (0xFF + vA) - 2 * premR * sR - backA * vA + 0xFF)) >> 8);
						backG = (byte)((2 * premG < backA ? (2 * sG * premG + sG * toHideVA + premG * toHidevA) : (sG * (0xFF + backA) + premG * (0xFF + vA) - 2 * premG * sG - backA * vA + 0xFF)) >> 8);
						backB = (byte)((2 * premB < backA ? (2 * sB * premB + sB * toHideVA + premB * toHidevA) : (sB * (0xFF + backA) + premB * (0xFF + vA) - 2 * premB * sB - backA * vA + 0xFF)) >> 8);

						// Union alpha. vA is nonzero here and the result is at least vA, so the
						// divisions below always have a nonzero divisor.
						backA = (byte)((vA + backA - ((vA * backA + 0xFF) >> 8)) & 0xFF);
						// Back to straight color, rounded by adding half the alpha and clamped at
						// 255.
						backrR = (byte)System.Math.Min(0xFF, (backrR * 0xFF + backA / 2) / backA);
						backG = (byte)System.Math.Min(0xFF, (backG * 0xFF + backA / 2) / backA);
						backB = (byte)System.Math.Min(0xFF, (backB * 0xFF + backA / 2) / backA);

						// Repacked as alpha, red, green, blue; an alpha of 128 or more sets the
						// int's sign bit.
						activeValues[urlDisposed + i] = (((backA << 24) + (backrR << 16) + (backG << 8) + backB));
					}
				}
			}
		}

		/// <summary>
		/// Single-color packed-int form: versionSet holds one alpha-red-green-blue color, and
		/// valuesLength is the coverage array read from nextData. The alpha has to be unpacked
		/// inside the loop because coverage overwrites vA.
		/// </summary>
		internal override void ConnectComponent(int[] activeValues, int urlDisposed, int keywordsMap, int versionSet, byte[] valuesLength, int nextData)
		{
			byte backR;
			byte backG;
			byte backB;
			byte backA;

			byte sR;
			byte sG;
			byte sB;

			byte premR;
			byte premG;
			byte premB;

			byte vR;
			byte vG;
			byte vB;
			byte vA;


			for (int i = 0; i < keywordsMap; i++)
			{
				if (valuesLength[nextData + i] != 0)
				{

					vA = (byte)((versionSet >> 24) & 0xFF);
					vR = (byte)((versionSet >> 16) & 0xFF);
					vG = (byte)((versionSet >> 8) & 0xFF);
					vB = (byte)(versionSet & 0xFF);

					if (valuesLength[nextData + i] < 0xFF)
					{
						vA = (byte)((vA * valuesLength[nextData + i] + 0xFF) >> 8);
					}

					if (vA != 0)
					{
						sR = (byte)((vR * vA + 0xFF) >> 8);
						sG = (byte)((vG * vA + 0xFF) >> 8);
						sB = (byte)((vB * vA + 0xFF) >> 8);

						backA = (byte)((activeValues[urlDisposed + i] >> 24) & 0xFF);
						backR = (byte)((activeValues[urlDisposed + i] >> 16) & 0xFF);
						backG = (byte)((activeValues[urlDisposed + i] >> 8) & 0xFF);
						backB = (byte)(activeValues[urlDisposed + i] & 0xFF);

						premR = (byte)((backR * backA + 0xFF) >> 8);
						premG = (byte)((backG * backA + 0xFF) >> 8);
						premB = (byte)((backB * backA + 0xFF) >> 8);

						var toHideVA = (byte)(0xFF - backA);
						var toHidevA = (byte)(0xFF - vA);

						backR = (byte)((2 * premR < backA ? (2 * sR * premR + sR * toHideVA + premR * toHidevA) : (sR * (0xFF + backA) + premR * (0xFF + vA) - 2 * premR * sR - backA * vA + 0xFF)) >> 8);
						backG = (byte)((2 * premG < backA ? (2 * sG * premG + sG * toHideVA + premG * toHidevA) : (sG * (0xFF + backA) + premG * (0xFF + vA) - 2 * premG * sG - backA * vA + 0xFF)) >> 8);
						backB = (byte)((2 * premB < backA ? (2 * sB * premB + sB * toHideVA + premB * toHidevA) : (sB * (0xFF + backA) + premB * (0xFF + vA) - 2 * premB * sB - backA * vA + 0xFF)) >> 8);

						backA = (byte)((vA + backA - ((vA * backA + 0xFF) >> 8)) & 0xFF);
						backR = (byte)System.Math.Min(0xFF, (backR * 0xFF + backA / 2) / backA);
						backG = (byte)System.Math.Min(0xFF, (backG * 0xFF + backA / 2) / backA);
						backB = (byte)System.Math.Min(0xFF, (backB * 0xFF + backA / 2) / backA);

						activeValues[urlDisposed + i] = (((backA << 24) + (backR << 16) + (backG << 8) + backB));
					}
				}
			}
		}

		/// <summary>
		/// Byte RGBA form: four bytes per pixel in red, green, blue, alpha order for both source
		/// and destination.
		/// </summary>
		internal override void ConnectComponent(byte[] activeValues, int urlDisposed, int keywordsMap, byte[] versionSet, int valuesLength, byte[] nextData, int variable)
		{
			byte backR;
			byte backG;
			byte backB;
			byte backA;

			byte sR;
			byte sG;
			byte sB;

			byte premR;
			byte premG;
			byte premB;

			byte vR;
			byte vG;
			byte vB;
			byte vA;

			for (int i = 0; i < keywordsMap; i++)
			{
				if (nextData[variable + i] != 0)
				{
					vR = versionSet[valuesLength + 4 * i];
					vG = versionSet[valuesLength + 4 * i + 1];
					vB = versionSet[valuesLength + 4 * i + 2];
					vA = versionSet[valuesLength + 4 * i + 3];

					if (nextData[variable + i] < 0xFF)
					{
						vA = (byte)((vA * nextData[variable + i] + 0xFF) >> 8);
					}

					if (vA != 0)
					{

						sR = (byte)((vR * vA + 0xFF) >> 8);
						sG = (byte)((vG * vA + 0xFF) >> 8);
						sB = (byte)((vB * vA + 0xFF) >> 8);

						backR = activeValues[urlDisposed + 4 * i];
						backG = activeValues[urlDisposed + 4 * i + 1];
						backB = activeValues[urlDisposed + 4 * i + 2];
						backA = activeValues[urlDisposed + 4 * i + 3];

						premR = (byte)((backR * backA + 0xFF) >> 8);
						premG = (byte)((backG * backA + 0xFF) >> 8);
						premB = (byte)((backB * backA + 0xFF) >> 8);

						var toHideVA = (byte)(0xFF - backA);
						var toHidevA = (byte)(0xFF - vA);

						// The branch tests the premultiplied backdrop channel against the backdrop
						// alpha, as the arithmetic uses premR.
						backR = (byte)((2 * premR < backA ? (2 * sR * premR + sR * toHideVA + premR * toHidevA) : (sR * (0xFF + backA) + premR * (0xFF + vA) - 2 * premR * sR - backA * vA + 0xFF)) >> 8);
						backG = (byte)((2 * premG < backA ? (2 * sG * premG + sG * toHideVA + premG * toHidevA) : (sG * (0xFF + backA) + premG * (0xFF + vA) - 2 * premG * sG - backA * vA + 0xFF)) >> 8);
						backB = (byte)((2 * premB < backA ? (2 * sB * premB + sB * toHideVA + premB * toHidevA) : (sB * (0xFF + backA) + premB * (0xFF + vA) - 2 * premB * sB - backA * vA + 0xFF)) >> 8);

						backA = (byte)((vA + backA - ((vA * backA + 0xFF) >> 8)) & 0xFF);
						backR = (byte)System.Math.Min(0xFF, (backR * 0xFF + backA / 2) / backA);
						backG = (byte)System.Math.Min(0xFF, (backG * 0xFF + backA / 2) / backA);
						backB = (byte)System.Math.Min(0xFF, (backB * 0xFF + backA / 2) / backA);

						// Written back in the byte order in which it was read.
						activeValues[urlDisposed + 4 * i] = backR;
						activeValues[urlDisposed + 4 * i + 1] = backG;
						activeValues[urlDisposed + 4 * i + 2] = backB;
						activeValues[urlDisposed + 4 * i + 3] = backA;
					}
				}
			}
		}

		/// <summary>
		/// Byte RGBA destination with one packed alpha-red-green-blue int as the source color.
		/// </summary>
		internal override void ConnectComponent(byte[] activeValues, int urlDisposed, int keywordsMap, int versionSet, byte[] valuesLength, int nextData)
		{
			byte backR;
			byte backG;
			byte backB;
			byte backA;

			byte sR;
			byte sG;
			byte sB;

			byte premR;
			byte premG;
			byte premB;

			byte vR;
			byte vG;
			byte vB;
			byte vA;

			for (int i = 0; i < keywordsMap; i++)
			{
				if (valuesLength[nextData + i] != 0)
				{
					vA = (byte)((versionSet >> 24) & 0xFF);
					vR = (byte)((versionSet >> 16) & 0xFF);
					vG = (byte)((versionSet >> 8) & 0xFF);
					vB = (byte)(versionSet & 0xFF);

					if (valuesLength[nextData + i] < 0xFF)
					{
						vA = (byte)((vA * valuesLength[nextData + i] + 0xFF) >> 8);
					}

					if (vA != 0)
					{

						sR = (byte)((vR * vA + 0xFF) >> 8);
						sG = (byte)((vG * vA + 0xFF) >> 8);
						sB = (byte)((vB * vA + 0xFF) >> 8);

						backR = activeValues[urlDisposed + 4 * i];
						backG = activeValues[urlDisposed + 4 * i + 1];
						backB = activeValues[urlDisposed + 4 * i + 2];
						backA = activeValues[urlDisposed + 4 * i + 3];

						premR = (byte)((backR * backA + 0xFF) >> 8);
						premG = (byte)((backG * backA + 0xFF) >> 8);
						premB = (byte)((backB * backA + 0xFF) >> 8);

						var toHideVA = (byte)(0xFF - backA);
						var toHidevA = (byte)(0xFF - vA);

						backR = (byte)((2 * premR < backA ? (2 * sR * premR + sR * toHideVA + premR * toHidevA) : (sR * (0xFF + backA) + premR * (0xFF + vA) - 2 * premR * sR - backA * vA + 0xFF)) >> 8);
						backG = (byte)((2 * premG < backA ? (2 * sG * premG + sG * toHideVA + premG * toHidevA) : (sG * (0xFF + backA) + premG * (0xFF + vA) - 2 * premG * sG - backA * vA + 0xFF)) >> 8);
						backB = (byte)((2 * premB < backA ? (2 * sB * premB + sB * toHideVA + premB * toHidevA) : (sB * (0xFF + backA) + premB * (0xFF + vA) - 2 * premB * sB - backA * vA + 0xFF)) >> 8);

						backA = (byte)((vA + backA - ((vA * backA + 0xFF) >> 8)) & 0xFF);
						backR = (byte)System.Math.Min(0xFF, (backR * 0xFF + backA / 2) / backA);
						backG = (byte)System.Math.Min(0xFF, (backG * 0xFF + backA / 2) / backA);
						backB = (byte)System.Math.Min(0xFF, (backB * 0xFF + backA / 2) / backA);

						activeValues[urlDisposed + 4 * i] = backR;
						activeValues[urlDisposed + 4 * i + 1] = backG;
						activeValues[urlDisposed + 4 * i + 2] = backB;
						activeValues[urlDisposed + 4 * i + 3] = backA;
					}
				}
			}
		}

		/// <summary>
		/// RGB destination, taken as opaque. The source is premultiplied by its alpha, and partial
		/// coverage scales the color as well as the alpha.
		/// </summary>
		internal override void CopyPackage(byte[] activeValues, int urlDisposed, int keywordsMap, byte[] versionSet, int valuesLength, byte[] nextData, int variable)
		{
			// Destination alpha is fixed at 255, so toHideVA below is 0 and the vR * toHideVA
			// terms vanish.
			byte a = 0xFF;


			byte backR;
			byte backG;
			byte backB;

			byte vR;
			byte vG;
			byte vB;
			byte vA;


			for (int i = 0; i < keywordsMap; i++)
			{
				if (nextData[variable + i] != 0)
				{

					vR = versionSet[valuesLength + 4 * i];
					vG = versionSet[valuesLength + 4 * i + 1];
					vB = versionSet[valuesLength + 4 * i + 2];
					vA = versionSet[valuesLength + 4 * i + 3];
					// The color is premultiplied before coverage is applied, so no separate
					// sR-style step is needed after the coverage check.
					vR = (byte)((vR * vA + 0xFF) >> 8);
					vG = (byte)((vG * vA + 0xFF) >> 8);
					vB = (byte)((vB * vA + 0xFF) >> 8);

					if (nextData[variable + i] < 0xFF)
					{
						vR = (byte)((vR * nextData[variable + i] + 0xFF) >> 8);
						vG = (byte)((vG * nextData[variable + i] + 0xFF) >> 8);
						vB = (byte)((vB * nextData[variable + i] + 0xFF) >> 8);
						vA = (byte)((vA * nextData[variable + i] + 0xFF) >> 8);
					}

					// Only a source that still has alpha after coverage changes the pixel.
					if (vA != 0)
					{
						backR = activeValues[urlDisposed + 3 * i];
						backG = activeValues[urlDisposed + 3 * i + 1];
						backB = activeValues[urlDisposed + 3 * i + 2];

						var toHideVA = (byte)(0xFF - a);
						var toHidevA = (byte)(0xFF - vA);

						// multBestTri is vA * 255, the alpha product used by the screen-like
						// branch.
						var multBestTri = vA * a;

						// With a at 255, backR up to 127 takes the first branch. A backR of 0
						// stays 0 for any source. A backR of 255 gives 255 * vA + 255 * (255 - vA)
						// + 255 = 65280, which shifts to 255, so black and white destinations are
						// unchanged.
						backR = (byte)(((2 * backR < a ? (2 * vR * backR + vR * toHideVA + backR * toHidevA) : (multBestTri - 2 * (a - backR) * (vA - vR) + vR * toHideVA + backR * toHidevA) + 0xFF)) >> 8);
						backG = (byte)(((2 * backG < a ? (2 * vG * backG + vG * toHideVA + backG * toHidevA) : (multBestTri - 2 * (a - backG) * (vA - vG) + vG * toHideVA + backG * toHidevA) + 0xFF)) >> 8);
						backB = (byte)(((2 * backB < a ? (2 * vB * backB + vB * toHideVA + backB * toHidevA) : (multBestTri - 2 * (a - backB) * (vA - vB) + vB * toHideVA + backB * toHidevA) + 0xFF)) >> 8);

						activeValues[urlDisposed + 3 * i] = backR;
						activeValues[urlDisposed + 3 * i + 1] = backG;
						activeValues[urlDisposed + 3 * i + 2] = backB;
					}
				}
			}
		}

		/// <summary>
		/// Single-color RGB form: versionSet is one packed alpha-red-green-blue color,
		/// premultiplied and coverage-scaled per pixel, then run through the same
		/// opaque-destination formula.
		/// </summary>
		internal override void CopyPackage(byte[] activeValues, int urlDisposed, int keywordsMap, int versionSet, byte[] valuesLength, int nextData)
		{
			byte a = 0xFF;

			byte backR;
			byte backG;
			byte backB;

			byte vR;
			byte vG;
			byte vB;
			byte vA;

			for (int i = 0; i < keywordsMap; i++)
			{
				if (valuesLength[nextData + i] != 0)
				{
					vA = (byte)((versionSet >> 24) & 0xFF);
					vR = (byte)((versionSet >> 16) & 0xFF);
					vG = (byte)((versionSet >> 8) & 0xFF);
					vB = (byte)(versionSet & 0xFF);
					vR = (byte)((vR * vA + 0xFF) >> 8);
					vG = (byte)((vG * vA + 0xFF) >> 8);
					vB = (byte)((vB * vA + 0xFF) >> 8);

					if (valuesLength[nextData + i] < 0xFF)
					{
						vR = (byte)((vR * valuesLength[nextData + i] + 0xFF) >> 8);
						vG = (byte)((vG * valuesLength[nextData + i] + 0xFF) >> 8);
						vB = (byte)((vB * valuesLength[nextData + i] + 0xFF) >> 8);
						vA = (byte)((vA * valuesLength[nextData + i] + 0xFF) >> 8);
					}

					if (vA != 0)
					{
						backR = activeValues[urlDisposed + 3 * i];
						backG = activeValues[urlDisposed + 3 * i + 1];
						backB = activeValues[urlDisposed + 3 * i + 2];

						var toHideVA = (byte)(0xFF - a);
						var toHidevA = (byte)(0xFF - vA);

						var multBestTri = vA * a;

						backR = (byte)(((2 * backR < a ? (2 * vR * backR + vR * toHideVA + backR * toHidevA) : (multBestTri - 2 * (a - backR) * (vA - vR) + vR * toHideVA + backR * toHidevA) + 0xFF)) >> 8);
						backG = (byte)(((2 * backG < a ? (2 * vG * backG + vG * toHideVA + backG * toHidevA) : (multBestTri - 2 * (a - backG) * (vA - vG) + vG * toHideVA + backG * toHidevA) + 0xFF)) >> 8);
						backB = (byte)(((2 * backB < a ? (2 * vB * backB + vB * toHideVA + backB * toHidevA) : (multBestTri - 2 * (a - backB) * (vA - vB) + vB * toHideVA + backB * toHidevA) + 0xFF)) >> 8);

						activeValues[urlDisposed + 3 * i] = backR;
						activeValues[urlDisposed + 3 * i + 1] = backG;
						activeValues[urlDisposed + 3 * i + 2] = backB;
					}
				}
			}
		}

		/// <summary>
		/// One-byte gray destination, taken as opaque. The source is two bytes per pixel: the byte
		/// at 2 * i goes to vA and the byte at 2 * i + 1 goes to vR, and vR plays the alpha role
		/// throughout.
		/// </summary>
		internal override void TestLine(byte[] activeValues, int urlDisposed, int keywordsMap, byte[] versionSet, int valuesLength, byte[] nextData, int variable)
		{
			byte a = 0xFF;

			byte backA;

			byte vR;
			byte vA;

			for (int i = 0; i < keywordsMap; i++)
			{

				if (nextData[variable + i] != 0)
				{
					vA = versionSet[valuesLength + 2 * i];
					vR = versionSet[valuesLength + 2 * i + 1];
					vA = (byte)((vA * vR + 0xFF) >> 8);

					// vA is premultiplied by vR, and both source bytes are scaled by coverage.
					if (nextData[variable + i] < 0xFF)
					{
						vA = (byte)((vA * nextData[variable + i] + 0xFF) >> 8);
						vR = (byte)((vR * nextData[variable + i] + 0xFF) >> 8);
					}

					// vR is the coverage-scaled alpha at this point, so a zero skips the pixel.
					if (vR != 0)
					{

						backA = activeValues[urlDisposed + i];

						var toHideVA = (byte)(0xFF - a);
						var toHidevA = (byte)(0xFF - vR);
						// multBestTri is vR * 255 for the screen-like branch, and toHideVA is 0
						// because a is 255.
						var multBestTri = vR * a;

						// The same rule as the RGB path, with vA as the color and vR as the alpha:
						// a backA of 0 stays 0, and a backA of 255 gives 255 * vR + 255 * (255 -
						// vR) + 255 = 65280, which shifts to 255.
						backA = (byte)(((2 * backA) < a ? (2 * vA * backA + vA * toHideVA + backA * toHidevA) : (multBestTri - 2 * (a - backA) * (vR - vA) + vA * toHideVA + backA * toHidevA + 0xFF)) >> 8);

						activeValues[urlDisposed + i] = backA;
					}
				}
			}
		}

		/// <summary>
		/// Single-color gray form: bits 8-15 of versionSet go to vR, the alpha, and the low byte
		/// goes to vA, the gray.
		/// </summary>
		internal override void TestLine(byte[] activeValues, int urlDisposed, int keywordsMap, int versionSet, byte[] valuesLength, int nextData)
		{
			byte a = 0xFF;

			byte backA;

			byte vR;
			byte vA;

			for (int i = 0; i < keywordsMap; i++)
			{
				if (valuesLength[nextData + i] != 0)
				{
					// Both values are reread on every iteration because premultiplying and
					// coverage scaling overwrite them.
					vR = (byte)((versionSet >> 8) & 0xFF);
					vA = (byte)(versionSet & 0xFF);
					vA = (byte)((vA * vR + 0xFF) >> 8);

					if (valuesLength[nextData + i] < 0xFF)
					{
						vA = (byte)((vA * valuesLength[nextData + i] + 0xFF) >> 8);
						vR = (byte)((vR * valuesLength[nextData + i] + 0xFF) >> 8);
					}

					if (vR != 0)
					{

						backA = activeValues[urlDisposed + i];

						var toHideVA = (byte)(0xFF - a);
						var toHidevA = (byte)(0xFF - vR);
						var multBestTri = vR * a;

						backA = (byte)(((2 * backA) < a ? (2 * vA * backA + vA * toHideVA + backA * toHidevA) : (multBestTri - 2 * (a - backA) * (vR - vA) + vA * toHideVA + backA * toHidevA + 0xFF)) >> 8);

						activeValues[urlDisposed + i] = backA;
					}
				}
			}
		}
	}
}
