/*
 * Blends a source into a run of destination pixels in place, one pixel per loop step, under a
 * per-pixel byte mask. Each channel is the smaller of the two alpha-weighted colours, plus the
 * part of each side that the other leaves uncovered. The overloads differ only in pixel layout:
 * packed 32-bit ARGB integers, four bytes per pixel, three bytes per pixel over an opaque
 * destination, and one grey byte per pixel. Each layout takes either a source run at its own
 * offset or one packed colour used for every pixel. The mask byte is read first for each pixel,
 * and the class keeps no state, so calls may come in any order.
 */
using System;

namespace SeldaZo
{
	/// <summary>
	/// Each override here writes only into its first array argument, from its offset for
	/// handlerToken pixels.
	/// </summary>
	internal class PluginStream : DomainTable
	{
		/// <summary>
		/// Blends handlerToken packed ARGB source values from dataCount[managerDisposed] into
		/// packed ARGB values from activeCancel[optionsHandle], with mask bytes from
		/// currentGenerator[rootKeywords]; each array must hold handlerToken entries past its
		/// offset.
		/// </summary>
		internal override void EditStore(
			Int32[] activeCancel, int optionsHandle, int handlerToken,
			Int32[] dataCount, int managerDisposed,
			Byte[] currentGenerator, int rootKeywords)
		{
			{
				Byte a, r, g, b;
				Byte cA, cR, cG, cB;
				Int32 i = 0;

				for (; i < handlerToken; i++)
				{
					// A zero mask byte skips the pixel, so the destination keeps its colour and
					// alpha.
					if (currentGenerator[rootKeywords + i] != 0)
					{
						// Shift then & 0xff also strips the sign bits that >> 24 brings in when
						// alpha is 128 or more and the packed value is negative.
						cA = (Byte)((dataCount[managerDisposed + i] >> 24) & 0xff);
						cR = (Byte)((dataCount[managerDisposed + i] >> 16) & 0xff);
						cG = (Byte)((dataCount[managerDisposed + i] >> 8) & 0xff);
						cB = (Byte)((dataCount[managerDisposed + i]) & 0xff);

						// Mask 255 skips scaling so full coverage keeps exact source values;
						// otherwise every channel, alpha included, becomes (m * c + 255) >> 8,
						// e.g. m = 128, c = 200 gives 25855 >> 8 = 100.
						if (currentGenerator[rootKeywords + i] < 255)
						{
							cR = (Byte)((currentGenerator[rootKeywords + i] * +cR + 0xff) >> 8);
							cG = (Byte)((currentGenerator[rootKeywords + i] * +cG + 0xff) >> 8);
							cB = (Byte)((currentGenerator[rootKeywords + i] * +cB + 0xff) >> 8);
							cA = (Byte)((currentGenerator[rootKeywords + i] * +cA + 0xff) >> 8);
						}

						// A masked source alpha of zero could not change the destination, so the
						// read and write are skipped.
						if (cA != 0)
						{
							a = (Byte)((activeCancel[optionsHandle + i] >> 24) & 0xff);
							r = (Byte)((activeCancel[optionsHandle + i] >> 16) & 0xff);
							g = (Byte)((activeCancel[optionsHandle + i] >> 8) & 0xff);
							b = (Byte)((activeCancel[optionsHandle + i]) & 0xff);

							// na and nca are the uncovered shares of destination and source, 255
							// minus each alpha.
							Byte na = (Byte)(0xFF - a);
							Byte nca = (Byte)(0xFF - cA);

							// Shift binds looser than +, so the whole sum is rounded and divided
							// by 256: the smaller of source colour times destination alpha and
							// destination colour times source alpha, plus each colour times the
							// other's uncovered share. With both alphas 255, r = 100 and cR = 200
							// give (25500 + 255) >> 8 = 100, the darker value.
							r = (Byte)(Math.Min(cR * a, r * cA)
								+ cR * na + (r * nca) + 0xff >> 8);
							g = (Byte)(Math.Min(cG * a, g * cA)
								+ cG * na + (g * nca) + 0xff >> 8);
							b = (Byte)(Math.Min(cB * a, b * cA)
								+ cB * na + (b * nca) + 0xff >> 8);

							// Result alpha is cA + a minus their rounded product over 256; cA =
							// 128 over a = 0 gives 128, and over a = 255 gives 383 - 128 = 255.
							a = (Byte)(+cA + a - (cA * a + 0xff >> 8));

							// Repacked as ARGB; an alpha above 127 makes the Int32 negative, which
							// the masked unpacking handles.
							activeCancel[optionsHandle + i] = (a << 24) + (r << 16) + (g << 8) + b;
						}
					}
				}
			}
		}

		/// <summary>
		/// Same blend, but the source is one packed ARGB colour, dataCount, that each pixel's mask
		/// byte scales separately.
		/// </summary>
		internal override void EditStore(
			Int32[] activeCancel, int optionsHandle, int handlerToken,
			Int32 dataCount, Byte[] managerDisposed, int currentGenerator)
		{
			{
				Byte a, r, g, b;
				Byte cA, cR, cG, cB;
				Int32 i = 0;

				for (; i < handlerToken; i++)
				{
					if (managerDisposed[currentGenerator + i] != 0)
					{
						// Unpacked inside the loop because the mask scaling below overwrites cA to
						// cB, which must start from the full colour for every pixel.
						cA = (Byte)((dataCount >> 24) & 0xff);
						cR = (Byte)((dataCount >> 16) & 0xff);
						cG = (Byte)((dataCount >> 8) & 0xff);
						cB = (Byte)((dataCount) & 0xff);

						if (managerDisposed[currentGenerator + i] < 255)
						{
							cR = (Byte)((managerDisposed[currentGenerator + i] * +cR + 0xff) >> 8);
							cG = (Byte)((managerDisposed[currentGenerator + i] * +cG + 0xff) >> 8);
							cB = (Byte)((managerDisposed[currentGenerator + i] * +cB + 0xff) >> 8);
							cA = (Byte)((managerDisposed[currentGenerator + i] * +cA + 0xff) >> 8);
						}

						if (cA != 0)
						{
							a = (Byte)((activeCancel[optionsHandle + i] >> 24) & 0xff);
							r = (Byte)((activeCancel[optionsHandle + i] >> 16) & 0xff);
							g = (Byte)((activeCancel[optionsHandle + i] >> 8) & 0xff);
							b = (Byte)((activeCancel[optionsHandle + i]) & 0xff);

							Byte na = (Byte)(0xFF - a);
							Byte nca = (Byte)(0xFF - cA);

							r = (Byte)(Math.Min(cR * a, r * cA)
								+ cR * na + (r * nca) + 0xff >> 8);
							g = (Byte)(Math.Min(cG * a, g * cA)
								+ cG * na + (g * nca) + 0xff >> 8);
							b = (Byte)(Math.Min(cB * a, b * cA)
								+ cB * na + (b * nca) + 0xff >> 8);

							a = (Byte)(+cA + a - (cA * a + 0xff >> 8));

							activeCancel[optionsHandle + i] = (a << 24) + (r << 16) + (g << 8) + b;
						}
					}
				}
			}
		}

		/// <summary>
		/// Both arrays hold four bytes per pixel in B, G, R, A order, so pixel i starts at offset +
		/// 4 * i; the mask still advances one byte per pixel.
		/// </summary>
		internal override void EditStore(
			Byte[] activeCancel, int optionsHandle, int handlerToken,
			Byte[] dataCount, int managerDisposed,
			Byte[] currentGenerator, int rootKeywords)
		{
			Byte a, r, g, b;
			Byte cA, cR, cG, cB;
			{
				Int32 i = 0;
				for (; i < handlerToken; i++)
				{
					if (currentGenerator[rootKeywords + i] != 0)
					{
						cB = dataCount[managerDisposed + 4 * i];
						cG = dataCount[managerDisposed + 4 * i + 1];
						cR = dataCount[managerDisposed + 4 * i + 2];
						cA = dataCount[managerDisposed + 4 * i + 3];

						if (currentGenerator[rootKeywords + i] < 255)
						{
							cR = (Byte)((currentGenerator[rootKeywords + i] * +cR + 0xff) >> 8);
							cG = (Byte)((currentGenerator[rootKeywords + i] * +cG + 0xff) >> 8);
							cB = (Byte)((currentGenerator[rootKeywords + i] * +cB + 0xff) >> 8);
							cA = (Byte)((currentGenerator[rootKeywords + i] * +cA + 0xff) >> 8);
						}

						if (cA != 0)
						{
							b = activeCancel[optionsHandle + 4 * i];
							g = activeCancel[optionsHandle + 4 * i + 1];
							r = activeCancel[optionsHandle + 4 * i + 2];
							a = activeCancel[optionsHandle + 4 * i + 3];

							Byte na = (Byte)(0xFF - a);
							Byte nca = (Byte)(0xFF - cA);

							r = (Byte)(Math.Min(cR * a, r * cA)
								+ cR * na + (r * nca) + 0xff >> 8);
							g = (Byte)(Math.Min(cG * a, g * cA)
								+ cG * na + (g * nca) + 0xff >> 8);
							b = (Byte)(Math.Min(cB * a, b * cA)
								+ cB * na + (b * nca) + 0xff >> 8);

							a = (Byte)(+cA + a - (cA * a + 0xff >> 8));

							// Written back in the same B, G, R, A order in which it was read.
							activeCancel[optionsHandle + 4 * i] = b;
							activeCancel[optionsHandle + 4 * i + 1] = g;
							activeCancel[optionsHandle + 4 * i + 2] = r;
							activeCancel[optionsHandle + 4 * i + 3] = a;
						}
					}
				}
			}
		}

		/// <summary>
		/// One packed ARGB colour over a four-byte destination that is read and written in R, G, B,
		/// A order, unlike the B, G, R, A order of the overload above.
		/// </summary>
		internal override void EditStore(
			Byte[] activeCancel, int optionsHandle, int handlerToken,
			Int32 dataCount, Byte[] managerDisposed, int currentGenerator)
		{
			Byte a, r, g, b;
			Byte cA, cR, cG, cB;
			{
				Int32 i = 0;
				for (; i < handlerToken; i++)
				{
					if (managerDisposed[currentGenerator + i] != 0)
					{
						cA = (Byte)((dataCount >> 24) & 0xff);
						cR = (Byte)((dataCount >> 16) & 0xff);
						cG = (Byte)((dataCount >> 8) & 0xff);
						cB = (Byte)((dataCount) & 0xff);

						if (managerDisposed[currentGenerator + i] < 255)
						{
							cR = (Byte)((managerDisposed[currentGenerator + i] * +cR + 0xff) >> 8);
							cG = (Byte)((managerDisposed[currentGenerator + i] * +cG + 0xff) >> 8);
							cB = (Byte)((managerDisposed[currentGenerator + i] * +cB + 0xff) >> 8);
							cA = (Byte)((managerDisposed[currentGenerator + i] * +cA + 0xff) >> 8);
						}

						if (cA != 0)
						{
							r = activeCancel[optionsHandle + 4 * i];
							g = activeCancel[optionsHandle + 4 * i + 1];
							b = activeCancel[optionsHandle + 4 * i + 2];
							a = activeCancel[optionsHandle + 4 * i + 3];

							Byte na = (Byte)(0xFF - a);
							Byte nca = (Byte)(0xFF - cA);

							r = (Byte)(Math.Min(cR * a, r * cA)
								+ cR * na + (r * nca) + 0xff >> 8);
							g = (Byte)(Math.Min(cG * a, g * cA)
								+ cG * na + (g * nca) + 0xff >> 8);
							b = (Byte)(Math.Min(cB * a, b * cA)
								+ cB * na + (b * nca) + 0xff >> 8);

							a = (Byte)(+cA + a - (cA * a + 0xff >> 8));

							activeCancel[optionsHandle + 4 * i] = r;
							activeCancel[optionsHandle + 4 * i + 1] = g;
							activeCancel[optionsHandle + 4 * i + 2] = b;
							activeCancel[optionsHandle + 4 * i + 3] = a;
						}
					}
				}
			}
		}

		/// <summary>
		/// The destination has three bytes per pixel, R, G, B, at 3 * i, with no alpha; the source
		/// has four bytes, R, G, B, A, at 4 * i.
		/// </summary>
		internal override void DeleteBookmark(
			Byte[] activeCancel, int optionsHandle, int handlerToken,
			Byte[] dataCount, int managerDisposed,
			Byte[] currentGenerator, int rootKeywords)
		{
			// A constant destination alpha of 255 makes na zero, so the cR * na terms drop out and
			// no alpha is stored.
			const Byte a = 0xff;

			Byte r, g, b;
			Byte cA, cR, cG, cB;
			{
				Int32 i = 0;
				for (; i < handlerToken; i++)
				{
					if (currentGenerator[rootKeywords + i] != 0)
					{
						cR = dataCount[managerDisposed + 4 * i];
						cG = dataCount[managerDisposed + 4 * i + 1];
						cB = dataCount[managerDisposed + 4 * i + 2];
						cA = dataCount[managerDisposed + 4 * i + 3];

						if (currentGenerator[rootKeywords + i] < 255)
						{
							cR = (Byte)((currentGenerator[rootKeywords + i] * +cR + 0xff) >> 8);
							cG = (Byte)((currentGenerator[rootKeywords + i] * +cG + 0xff) >> 8);
							cB = (Byte)((currentGenerator[rootKeywords + i] * +cB + 0xff) >> 8);
							cA = (Byte)((currentGenerator[rootKeywords + i] * +cA + 0xff) >> 8);
						}

						if (cA != 0)
						{
							r = activeCancel[optionsHandle + 3 * i];
							g = activeCancel[optionsHandle + 3 * i + 1];
							b = activeCancel[optionsHandle + 3 * i + 2];

							Byte na = (Byte)(0xFF - a);
							Byte nca = (Byte)(0xFF - cA);

							r = (Byte)(Math.Min(cR * a, r * cA)
								+ cR * na + (r * nca) + 0xff >> 8);
							g = (Byte)(Math.Min(cG * a, g * cA)
								+ cG * na + (g * nca) + 0xff >> 8);
							b = (Byte)(Math.Min(cB * a, b * cA)
								+ cB * na + (b * nca) + 0xff >> 8);

							activeCancel[optionsHandle + 3 * i] = r;
							activeCancel[optionsHandle + 3 * i + 1] = g;
							activeCancel[optionsHandle + 3 * i + 2] = b;
						}
					}
				}
			}
		}

		/// <summary>
		/// Opaque three-byte destination blended with one packed ARGB colour that the mask scales
		/// per pixel.
		/// </summary>
		internal override void DeleteBookmark(
			Byte[] activeCancel, int optionsHandle, int handlerToken,
			Int32 dataCount, Byte[] managerDisposed, int currentGenerator)
		{
			const Byte a = 0xff;

			Byte r, g, b;
			Byte cA, cR, cG, cB;
			{
				Int32 i = 0;
				for (; i < handlerToken; i++)
				{
					if (managerDisposed[currentGenerator + i] != 0)
					{
						// Re-unpacked for each pixel because the mask step overwrites these
						// values.
						cA = (Byte)((dataCount >> 24) & 0xff);
						cR = (Byte)((dataCount >> 16) & 0xff);
						cG = (Byte)((dataCount >> 8) & 0xff);
						cB = (Byte)((dataCount) & 0xff);

						if (managerDisposed[currentGenerator + i] < 255)
						{
							cR = (Byte)((managerDisposed[currentGenerator + i] * +cR + 0xff) >> 8);
							cG = (Byte)((managerDisposed[currentGenerator + i] * +cG + 0xff) >> 8);
							cB = (Byte)((managerDisposed[currentGenerator + i] * +cB + 0xff) >> 8);
							cA = (Byte)((managerDisposed[currentGenerator + i] * +cA + 0xff) >> 8);
						}

						if (cA != 0)
						{
							r = activeCancel[optionsHandle + 3 * i];
							g = activeCancel[optionsHandle + 3 * i + 1];
							b = activeCancel[optionsHandle + 3 * i + 2];

							Byte na = (Byte)(0xFF - a);
							Byte nca = (Byte)(0xFF - cA);

							r = (Byte)(Math.Min(cR * a, r * cA)
								+ cR * na + (r * nca) + 0xff >> 8);
							g = (Byte)(Math.Min(cG * a, g * cA)
								+ cG * na + (g * nca) + 0xff >> 8);
							b = (Byte)(Math.Min(cB * a, b * cA)
								+ cB * na + (b * nca) + 0xff >> 8);

							activeCancel[optionsHandle + 3 * i] = r;
							activeCancel[optionsHandle + 3 * i + 1] = g;
							activeCancel[optionsHandle + 3 * i + 2] = b;
						}
					}
				}
			}
		}

		/// <summary>
		/// Grey blend: the source has two bytes per pixel, grey then alpha, at 2 * i; the
		/// destination has one grey byte per pixel at i and is treated as opaque.
		/// </summary>
		internal override void RebuildConfig(
			Byte[] activeCancel, int optionsHandle, int handlerToken,
			Byte[] dataCount, int managerDisposed,
			Byte[] currentGenerator, int rootKeywords)
		{
			const Byte a = 0xff;

			Byte r;
			Byte cA, cR;
			{
				Int32 i = 0;
				for (; i < handlerToken; i++)
				{
					if (currentGenerator[rootKeywords + i] != 0)
					{
						cR = dataCount[managerDisposed + 2 * i];
						cA = dataCount[managerDisposed + 2 * i + 1];

						// The grey value is scaled by the mask along with alpha, as in the colour
						// overloads of this blend.
						if (currentGenerator[rootKeywords + i] < 255)
						{
							cR = (Byte)((currentGenerator[rootKeywords + i] * +cR + 0xff) >> 8);
							cA = (Byte)((currentGenerator[rootKeywords + i] * +cA + 0xff) >> 8);
						}

						if (cA != 0)
						{
							r = activeCancel[optionsHandle + i];

							Byte na = (Byte)(0xFF - a);
							Byte nca = (Byte)(0xFF - cA);

							// With a = 255 this is (min(cR * 255, r * cA) + r * (255 - cA) + 255)
							// >> 8; cR = 50, cA = 255, r = 90 gives (12750 + 255) >> 8 = 50.
							r = (Byte)(Math.Min(cR * a, r * cA)
								+ cR * na + (r * nca) + 0xff >> 8);

							activeCancel[optionsHandle + i] = r;
						}
					}
				}
			}
		}

		/// <summary>
		/// Uniform grey source with alpha in bits 8–15 and grey in bits 0–7. Grey and alpha are
		/// both scaled by the mask.
		/// </summary>
		internal override void RebuildConfig(
			Byte[] activeCancel, int optionsHandle, int handlerToken,
			Int32 dataCount, Byte[] managerDisposed, int currentGenerator)
		{
			const Byte a = 0xff;

			Byte r;
			Byte cA, cR;
			{
				Int32 i = 0;
				for (; i < handlerToken; i++)
				{
					if (managerDisposed[currentGenerator + i] != 0)
					{
						// Re-read for each pixel because the mask step overwrites cA and cR.
						cA = (Byte)((dataCount >> 8) & 0xff);
						cR = (Byte)((dataCount) & 0xff);

						if (managerDisposed[currentGenerator + i] < 255)
						{
							cR = (Byte)((managerDisposed[currentGenerator + i] * +cR + 0xff) >> 8);
							cA = (Byte)((managerDisposed[currentGenerator + i] * +cA + 0xff) >> 8);
						}

						if (cA != 0)
						{
							r = activeCancel[optionsHandle + i];

							Byte na = (Byte)(0xFF - a);
							Byte nca = (Byte)(0xFF - cA);

							r = (Byte)(Math.Min(cR * a, r * cA)
								+ cR * na + (r * nca) + 0xff >> 8);

							activeCancel[optionsHandle + i] = r;
						}
					}
				}
			}
		}
	}
}
