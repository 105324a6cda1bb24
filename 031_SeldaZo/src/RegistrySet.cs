/*
 * Blends a source into a run of destination pixels in place under a per-pixel byte mask, using the
 * premultiplied colour-dodge formula. Where the alpha-weighted source and destination colours
 * together reach the product of both alphas, the channel saturates. Otherwise the destination
 * colour is divided by the source's remaining headroom, which brightens it. The overloads cover
 * the same layouts as PluginStream: packed ARGB integers, four bytes, three opaque bytes and one
 * grey byte per pixel, each with a source run or one packed colour. The mask scales only source
 * alpha, and no state is kept between calls.
 */
using System;

namespace SeldaZo
{
	/// <summary>
	/// Same overload set as PluginStream; only the mask step and the per-channel formula differ.
	/// </summary>
	internal class RegistrySet : DomainTable
	{
		/// <summary>
		/// Packed ARGB source run into a packed ARGB destination run, one Int32 per pixel each from
		/// its own offset, with mask bytes from currentGenerator[rootKeywords].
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
					// A zero mask byte leaves the destination pixel untouched.
					if (currentGenerator[rootKeywords + i] != 0)
					{
						cA = (Byte)((dataCount[managerDisposed + i] >> 24) & 0xff);
						cR = (Byte)((dataCount[managerDisposed + i] >> 16) & 0xff);
						cG = (Byte)((dataCount[managerDisposed + i] >> 8) & 0xff);
						cB = (Byte)((dataCount[managerDisposed + i]) & 0xff);

						// Only alpha is scaled; the colour channels keep their source values, e.g.
						// m = 128, cA = 255 gives (32640 + 255) >> 8 = 128 while cR stays as read.
						if (currentGenerator[rootKeywords + i] < 255)
						{
							cA = (Byte)((currentGenerator[rootKeywords + i] * +cA + 0xff) >> 8);
						}

						// A masked alpha of zero skips the pixel, which also keeps cA from being a
						// divisor below.
						if (cA != 0)
						{
							a = (Byte)((activeCancel[optionsHandle + i] >> 24) & 0xff);
							r = (Byte)((activeCancel[optionsHandle + i] >> 16) & 0xff);
							g = (Byte)((activeCancel[optionsHandle + i] >> 8) & 0xff);
							b = (Byte)((activeCancel[optionsHandle + i]) & 0xff);

							Byte na = (Byte)(0xFF - a);
							Byte nca = (Byte)(0xFF - cA);
							// tx, ty, tz are destination colours weighted by source alpha, px, py,
							// pz are source colours weighted by destination alpha, and pa is the
							// product of both alphas, all within 0..65025.
							Int32 tx = r * cA;
							Int32 ty = g * cA;
							Int32 tz = b * cA;
							Int32 px = cR * a;
							Int32 py = cG * a;
							Int32 pz = cB * a;
							Int32 pa = cA * a;

							// If px + tx reaches pa the result is (pa + cR*na + r*nca + 255) >> 8,
							// e.g. r = cR = 200 with both alphas 255 gives (65025 + 255) >> 8 =
							// 255. Otherwise tx is divided by 255 minus cR as a fraction of cA in
							// 1/256 steps, and the rounded uncovered terms are added: r = cR = 100
							// gives 25600 / 255 = 100, 25500 / 155 = 164, plus 0, so 164.
							r = (Byte)(((px + tx) >= pa)
								? pa + cR * na + (r * nca)
								+ 0xff >> 8 : tx / (0xFF - ((cR << 8) / cA)) + ((cR * na + (r * nca))
								+ 0xff >> 8));
							g = (Byte)(((py + ty) >= pa)
								? pa + cG * na + (g * nca)
								+ 0xff >> 8 : ty / (0xFF - ((cG << 8) / cA)) + ((cG * na + (g * nca))
								+ 0xff >> 8));
							b = (Byte)(((pz + tz) >= pa)
								? pa + cB * na + (b * nca)
								+ 0xff >> 8 : tz / (0xFF - ((cB << 8) / cA)) + ((cB * na + (b * nca))
								+ 0xff >> 8));

							// Result alpha is cA + a minus their rounded product over 256, which
							// never falls below either input alpha.
							a = (Byte)(+cA + a - (cA * a + 0xff >> 8));

							// Repacked with alpha in the top byte, as it was unpacked.
							activeCancel[optionsHandle + i] = (a << 24) + (r << 16) + (g << 8) + b;
						}
					}
				}
			}
		}

		/// <summary>
		/// Same blend with one packed ARGB colour, dataCount, used for every pixel.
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
						// Re-unpacked for each pixel because the mask step overwrites cA from the
						// previous pixel.
						cA = (Byte)((dataCount >> 24) & 0xff);
						cR = (Byte)((dataCount >> 16) & 0xff);
						cG = (Byte)((dataCount >> 8) & 0xff);
						cB = (Byte)((dataCount) & 0xff);

						if (managerDisposed[currentGenerator + i] < 255)
						{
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
							Int32 tx = r * cA;
							Int32 ty = g * cA;
							Int32 tz = b * cA;
							Int32 px = cR * a;
							Int32 py = cG * a;
							Int32 pz = cB * a;
							Int32 pa = cA * a;

							r = (Byte)(((px + tx) >= pa)
								? pa + cR * na + (r * nca)
								+ 0xff >> 8 : tx / (0xFF - ((cR << 8) / cA)) + ((cR * na + (r * nca))
								+ 0xff >> 8));
							g = (Byte)(((py + ty) >= pa)
								? pa + cG * na + (g * nca)
								+ 0xff >> 8 : ty / (0xFF - ((cG << 8) / cA)) + ((cG * na + (g * nca))
								+ 0xff >> 8));
							b = (Byte)(((pz + tz) >= pa)
								? pa + cB * na + (b * nca)
								+ 0xff >> 8 : tz / (0xFF - ((cB << 8) / cA)) + ((cB * na + (b * nca))
								+ 0xff >> 8));

							a = (Byte)(+cA + a - (cA * a + 0xff >> 8));

							activeCancel[optionsHandle + i] = (a << 24) + (r << 16) + (g << 8) + b;
						}
					}
				}
			}
		}

		/// <summary>
		/// Both arrays hold four bytes per pixel in B, G, R, A order at offset + 4 * i; the mask
		/// advances one byte per pixel.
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
							Int32 tx = r * cA;
							Int32 ty = g * cA;
							Int32 tz = b * cA;
							Int32 px = cR * a;
							Int32 py = cG * a;
							Int32 pz = cB * a;
							Int32 pa = cA * a;

							r = (Byte)(((px + tx) >= pa)
								? pa + cR * na + (r * nca)
								+ 0xff >> 8 : tx / (0xFF - ((cR << 8) / cA)) + ((cR * na + (r * nca))
								+ 0xff >> 8));
							g = (Byte)(((py + ty) >= pa)
								? pa + cG * na + (g * nca)
								+ 0xff >> 8 : ty / (0xFF - ((cG << 8) / cA)) + ((cG * na + (g * nca))
								+ 0xff >> 8));
							b = (Byte)(((pz + tz) >= pa)
								? pa + cB * na + (b * nca)
								+ 0xff >> 8 : tz / (0xFF - ((cB << 8) / cA)) + ((cB * na + (b * nca))
								+ 0xff >> 8));

							a = (Byte)(+cA + a - (cA * a + 0xff >> 8));

							// Stored back in the same B, G, R, A order in which it was read.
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
		/// A order.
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
							Int32 tx = r * cA;
							Int32 ty = g * cA;
							Int32 tz = b * cA;
							Int32 px = cR * a;
							Int32 py = cG * a;
							Int32 pz = cB * a;
							Int32 pa = cA * a;

							r = (Byte)(((px + tx) >= pa)
								? pa + cR * na + (r * nca)
								+ 0xff >> 8 : tx / (0xFF - ((cR << 8) / cA)) + ((cR * na + (r * nca))
								+ 0xff >> 8));
							g = (Byte)(((py + ty) >= pa)
								? pa + cG * na + (g * nca)
								+ 0xff >> 8 : ty / (0xFF - ((cG << 8) / cA)) + ((cG * na + (g * nca))
								+ 0xff >> 8));
							b = (Byte)(((pz + tz) >= pa)
								? pa + cB * na + (b * nca)
								+ 0xff >> 8 : tz / (0xFF - ((cB << 8) / cA)) + ((cB * na + (b * nca))
								+ 0xff >> 8));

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
		/// Opaque three-byte destination in R, G, B order at 3 * i; the source is four bytes, R, G,
		/// B, A, at 4 * i.
		/// </summary>
		internal override void DeleteBookmark(
			Byte[] activeCancel, int optionsHandle, int handlerToken,
			Byte[] dataCount, int managerDisposed,
			Byte[] currentGenerator, int rootKeywords)
		{
			// A constant destination alpha of 255 zeroes na, so the cR * na terms vanish, pa
			// equals cA * 255, and no alpha is written back.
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
							cA = (Byte)((currentGenerator[rootKeywords + i] * +cA + 0xff) >> 8);
						}

						if (cA != 0)
						{
							r = activeCancel[optionsHandle + 3 * i];
							g = activeCancel[optionsHandle + 3 * i + 1];
							b = activeCancel[optionsHandle + 3 * i + 2];

							Byte na = (Byte)(0xFF - a);
							Byte nca = (Byte)(0xFF - cA);
							Int32 tx = r * cA;
							Int32 ty = g * cA;
							Int32 tz = b * cA;
							Int32 px = cR * a;
							Int32 py = cG * a;
							Int32 pz = cB * a;
							Int32 pa = cA * a;

							r = (Byte)(((px + tx) >= pa)
								? pa + cR * na + (r * nca)
								+ 0xff >> 8 : tx / (0xFF - ((cR << 8) / cA)) + ((cR * na + (r * nca))
								+ 0xff >> 8));
							g = (Byte)(((py + ty) >= pa)
								? pa + cG * na + (g * nca)
								+ 0xff >> 8 : ty / (0xFF - ((cG << 8) / cA)) + ((cG * na + (g * nca))
								+ 0xff >> 8));
							b = (Byte)(((pz + tz) >= pa)
								? pa + cB * na + (b * nca)
								+ 0xff >> 8 : tz / (0xFF - ((cB << 8) / cA)) + ((cB * na + (b * nca))
								+ 0xff >> 8));

							activeCancel[optionsHandle + 3 * i] = r;
							activeCancel[optionsHandle + 3 * i + 1] = g;
							activeCancel[optionsHandle + 3 * i + 2] = b;
						}
					}
				}
			}
		}

		/// <summary>
		/// Opaque three-byte destination blended with one packed ARGB colour.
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
						cA = (Byte)((dataCount >> 24) & 0xff);
						cR = (Byte)((dataCount >> 16) & 0xff);
						cG = (Byte)((dataCount >> 8) & 0xff);
						cB = (Byte)((dataCount) & 0xff);

						if (managerDisposed[currentGenerator + i] < 255)
						{
							cA = (Byte)((managerDisposed[currentGenerator + i] * +cA + 0xff) >> 8);
						}

						if (cA != 0)
						{
							r = activeCancel[optionsHandle + 3 * i];
							g = activeCancel[optionsHandle + 3 * i + 1];
							b = activeCancel[optionsHandle + 3 * i + 2];

							Byte na = (Byte)(0xFF - a);
							Byte nca = (Byte)(0xFF - cA);
							Int32 tx = r * cA;
							Int32 ty = g * cA;
							Int32 tz = b * cA;
							Int32 px = cR * a;
							Int32 py = cG * a;
							Int32 pz = cB * a;
							Int32 pa = cA * a;

							r = (Byte)(((px + tx) >= pa)
								? pa + cR * na + (r * nca)
								+ 0xff >> 8 : tx / (0xFF - ((cR << 8) / cA)) + ((cR * na + (r * nca))
								+ 0xff >> 8));
							g = (Byte)(((py + ty) >= pa)
								? pa + cG * na + (g * nca)
								+ 0xff >> 8 : ty / (0xFF - ((cG << 8) / cA)) + ((cG * na + (g * nca))
								+ 0xff >> 8));
							b = (Byte)(((pz + tz) >= pa)
								? pa + cB * na + (b * nca)
								+ 0xff >> 8 : tz / (0xFF - ((cB << 8) / cA)) + ((cB * na + (b * nca))
								+ 0xff >> 8));

							activeCancel[optionsHandle + 3 * i] = r;
							activeCancel[optionsHandle + 3 * i + 1] = g;
							activeCancel[optionsHandle + 3 * i + 2] = b;
						}
					}
				}
			}
		}

		/// <summary>
		/// Grey run: the source has two bytes per pixel, grey then alpha; the destination has one
		/// grey byte per pixel and is treated as opaque.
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

						if (currentGenerator[rootKeywords + i] < 255)
						{
							cA = (Byte)((currentGenerator[rootKeywords + i] * +cA + 0xff) >> 8);
						}

						if (cA != 0)
						{
							r = activeCancel[optionsHandle + i];

							Byte na = (Byte)(0xFF - a);
							Byte nca = (Byte)(0xFF - cA);
							Int32 tx = r * cA;
							Int32 px = cR * a;
							Int32 pa = cA * a;

							// With a = 255 the test is cR*255 + r*cA >= cA*255. A source grey of 0
							// takes the else branch unless r is 255, and with cA = 255 it gives
							// r*255/255 + 0 = r, leaving the destination unchanged.
							r = (Byte)(((px + tx) >= pa)
								? pa + cR * na + (r * nca)
								+ 0xff >> 8 : tx / (0xFF - ((cR << 8) / cA)) + ((cR * na + (r * nca))
								+ 0xff >> 8));

							activeCancel[optionsHandle + i] = r;
						}
					}
				}
			}
		}

		/// <summary>
		/// Uniform grey source over an opaque one-byte grey destination, with the mask scaling only
		/// its alpha.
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
						// Re-read for each pixel because the mask step overwrites cA.
						cA = (Byte)((dataCount >> 8) & 0xff);
						cR = (Byte)((dataCount) & 0xff);

						if (managerDisposed[currentGenerator + i] < 255)
						{
							cA = (Byte)((managerDisposed[currentGenerator + i] * +cA + 0xff) >> 8);
						}

						if (cA != 0)
						{
							r = activeCancel[optionsHandle + i];

							Byte na = (Byte)(0xFF - a);
							Byte nca = (Byte)(0xFF - cA);
							Int32 tx = r * cA;
							Int32 px = cR * a;
							Int32 pa = cA * a;

							r = (Byte)(((px + tx) >= pa)
								? pa + cR * na + (r * nca)
								+ 0xff >> 8 : tx / (0xFF - ((cR << 8) / cA)) + ((cR * na + (r * nca))
								+ 0xff >> 8));

							activeCancel[optionsHandle + i] = r;
						}
					}
				}
			}
		}
	}
}
