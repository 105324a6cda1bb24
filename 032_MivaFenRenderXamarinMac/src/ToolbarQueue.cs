/*
 * Blends source pixels into a destination buffer in place with a hard-light blend, where the
 * formula for each channel depends on the source value. GeneratePlugin covers the same four
 * layouts as the other blends and writes alpha back. JoinPlugin targets three-byte R, G, B pixels
 * and DetachQueue one-byte grey pixels. Both treat the destination as opaque, with dstAlpha fixed
 * at 255, and write no alpha. In every method a mask of 0 or a scaled source alpha of 0 leaves the
 * pixel untouched; otherwise the mask first scales every source channel.
 */
using CoreGraphics;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Hard-light overrides of the StubLoader hooks, including the RGB and grey variants; it has no
	/// fields.
	/// </summary>
	class ToolbarQueue : StubLoader
	{
		/// <summary>
		/// Packed ARGB ints for source urlHandle (from lockHeader) and destination addressInstance
		/// (from queryHeader), one int per pixel, with parentManager from logHandle as a one-byte
		/// mask.
		/// </summary>
		internal override void GeneratePlugin (int[] addressInstance, int queryHeader, int currentCategory, int[] urlHandle, int lockHeader, byte[] parentManager, int logHandle)
		{
			byte srcAlpha, srcRed, srcGreen, srcBlue;

			for (int i = 0; i < currentCategory; i++)
			{
				if (parentManager[logHandle + i] != 0)
				{
					srcAlpha = (byte)((urlHandle[lockHeader + i] >> 24) & 0xff);
					srcRed = (byte)((urlHandle[lockHeader + i] >> 16) & 0xff);
					srcGreen = (byte)((urlHandle[lockHeader + i] >> 8) & 0xff);
					srcBlue = (byte)(urlHandle[lockHeader + i] & 0xff);

					// As in the difference and exclusion blends, the mask scales the source alpha
					// and the colour channels read from urlHandle alike.
					if (parentManager[logHandle + i] < 255)
					{
						srcAlpha = (byte)((srcAlpha * parentManager[logHandle + i] + 0xff) >> 8);
						srcRed = (byte)((srcRed * parentManager[logHandle + i] + 0xff) >> 8);
						srcGreen = (byte)((srcGreen * parentManager[logHandle + i] + 0xff) >> 8);
						srcBlue = (byte)((srcBlue * parentManager[logHandle + i] + 0xff) >> 8);
					}

					// A scaled source alpha of 0 writes nothing for this pixel.
					if (srcAlpha != 0)
					{
						byte dstAlpha = (byte)((addressInstance[queryHeader + i] >> 24) & 0xff);
						byte dstRed = (byte)((addressInstance[queryHeader + i] >> 16) & 0xff);
						byte dstGreen = (byte)((addressInstance[queryHeader + i] >> 8) & 0xff);
						byte dstBlue = (byte)(addressInstance[queryHeader + i] & 0xff);

						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);

						// Product of both alphas, the starting term of the light-half formula for
						// all three channels.
						int srcDstAlpha = srcAlpha * dstAlpha;

						// Hard light per channel. When 2·s < sA the dark half multiplies: 2·s·d
						// plus the uncovered terms s·(255 − dA) and d·(255 − sA). Otherwise the
						// light half screens: sA·dA − 2·(dA − d)·(sA − s), plus the same terms and
						// 255 before the shift. With both alphas 255, s = 50 and d = 100 give
						// 10000 >> 8 = 39, while s = 200 and d = 100 give (65025 − 17050 + 255) >>
						// 8 = 188.
						dstRed = (byte)(((2 * srcRed < srcAlpha) ? 2 * srcRed * dstRed + srcRed * invDstAlpha + dstRed * invSrcAlpha : srcDstAlpha - 2 * (dstAlpha - dstRed) * (srcAlpha - srcRed) + srcRed * invDstAlpha + dstRed * invSrcAlpha + 0xff) >> 8);
						dstGreen = (byte)(((2 * srcGreen < srcAlpha) ? 2 * srcGreen * dstGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha : srcDstAlpha - 2 * (dstAlpha - dstGreen) * (srcAlpha - srcGreen) + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 0xff) >> 8);
						dstBlue = (byte)(((2 * srcBlue < srcAlpha) ? 2 * srcBlue * dstBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha : srcDstAlpha - 2 * (dstAlpha - dstBlue) * (srcAlpha - srcBlue) + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 0xff) >> 8);
						// Alpha union is computed after the colours, which still need the old
						// dstAlpha; sA = dA = 128 gives 192.
						dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 0xff) >> 8));

						// Repacked as ARGB; the int is negative when alpha is 128 or more.
						addressInstance[queryHeader + i] = ((dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue);
					}
				}
			}
		}

		/// <summary>
		/// One packed ARGB colour, urlHandle, is applied to every pixel, masked by lockHeader from
		/// parentManager. Its alpha and colour channels are scaled by the mask.
		/// </summary>
		internal override void GeneratePlugin (int[] addressInstance, int queryHeader, int currentCategory, int urlHandle, byte[] lockHeader, int parentManager)
		{
			byte srcAlpha, srcRed, srcGreen, srcBlue;

			for (int i = 0; i < currentCategory; i++)
			{
				if (lockHeader[parentManager + i] != 0)
				{
					// Unpacked again for each pixel because the mask scaling below overwrites
					// these variables.
					srcAlpha = (byte)((urlHandle >> 24) & 0xff);
					srcRed = (byte)((urlHandle >> 16) & 0xff);
					srcGreen = (byte)((urlHandle >> 8) & 0xff);
					srcBlue = (byte)(urlHandle & 0xff);

					if (lockHeader[parentManager + i] < 255)
					{
						srcAlpha = (byte)((srcAlpha * lockHeader[parentManager + i] + 0xff) >> 8);
						srcRed = (byte)((srcRed * lockHeader[parentManager + i] + 0xff) >> 8);
						srcGreen = (byte)((srcGreen * lockHeader[parentManager + i] + 0xff) >> 8);
						srcBlue = (byte)((srcBlue * lockHeader[parentManager + i] + 0xff) >> 8);
					}

					if (srcAlpha != 0)
					{
						byte dstAlpha = (byte)((addressInstance[queryHeader + i] >> 24) & 0xff);
						byte dstRed = (byte)((addressInstance[queryHeader + i] >> 16) & 0xff);
						byte dstGreen = (byte)((addressInstance[queryHeader + i] >> 8) & 0xff);
						byte dstBlue = (byte)(addressInstance[queryHeader + i] & 0xff);

						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);

						int srcDstAlpha = srcAlpha * dstAlpha;

						dstRed = (byte)(((2 * srcRed < srcAlpha) ? 2 * srcRed * dstRed + srcRed * invDstAlpha + dstRed * invSrcAlpha : srcDstAlpha - 2 * (dstAlpha - dstRed) * (srcAlpha - srcRed) + srcRed * invDstAlpha + dstRed * invSrcAlpha + 0xff) >> 8);
						dstGreen = (byte)(((2 * srcGreen < srcAlpha) ? 2 * srcGreen * dstGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha : srcDstAlpha - 2 * (dstAlpha - dstGreen) * (srcAlpha - srcGreen) + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 0xff) >> 8);
						dstBlue = (byte)(((2 * srcBlue < srcAlpha) ? 2 * srcBlue * dstBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha : srcDstAlpha - 2 * (dstAlpha - dstBlue) * (srcAlpha - srcBlue) + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 0xff) >> 8);
						dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 0xff) >> 8));

						addressInstance[queryHeader + i] = ((dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue);
					}
				}
			}
		}

		/// <summary>
		/// Four bytes per pixel in R, G, B, A order for both buffers, so pixel i starts at offset +
		/// 4 * i; the mask advances one byte per pixel.
		/// </summary>
		internal override void GeneratePlugin (byte[] addressInstance, int queryHeader, int currentCategory, byte[] urlHandle, int lockHeader, byte[] parentManager, int logHandle)
		{
			byte srcAlpha, srcRed, srcGreen, srcBlue;

			for (int i = 0; i < currentCategory; i++)
			{
				if (parentManager[logHandle + i] != 0)
				{
					srcRed = urlHandle[lockHeader + 4 * i + 0];
					srcGreen = urlHandle[lockHeader + 4 * i + 1];
					srcBlue = urlHandle[lockHeader + 4 * i + 2];
					srcAlpha = urlHandle[lockHeader + 4 * i + 3];

					if (parentManager[logHandle + i] < 255)
					{
						srcAlpha = (byte)((srcAlpha * parentManager[logHandle + i] + 0xff) >> 8);
						srcRed = (byte)((srcRed * parentManager[logHandle + i] + 0xff) >> 8);
						srcGreen = (byte)((srcGreen * parentManager[logHandle + i] + 0xff) >> 8);
						srcBlue = (byte)((srcBlue * parentManager[logHandle + i] + 0xff) >> 8);
					}

					if (srcAlpha != 0)
					{
						byte dstRed = (byte)(addressInstance[queryHeader + 4 * i + 0]);
						byte dstGreen = (byte)(addressInstance[queryHeader + 4 * i + 1]);
						byte dstBlue = (byte)(addressInstance[queryHeader + 4 * i + 2]);
						byte dstAlpha = (byte)(addressInstance[queryHeader + 4 * i + 3]);

						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);

						// Same alpha product as in the int overloads, used by the light half of
						// each channel.
						int srcDstAlpha = srcAlpha * dstAlpha;

						dstRed = (byte)(((2 * srcRed < srcAlpha) ? 2 * srcRed * dstRed + srcRed * invDstAlpha + dstRed * invSrcAlpha : srcDstAlpha - 2 * (dstAlpha - dstRed) * (srcAlpha - srcRed) + srcRed * invDstAlpha + dstRed * invSrcAlpha + 0xff) >> 8);
						dstGreen = (byte)(((2 * srcGreen < srcAlpha) ? 2 * srcGreen * dstGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha : srcDstAlpha - 2 * (dstAlpha - dstGreen) * (srcAlpha - srcGreen) + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 0xff) >> 8);
						dstBlue = (byte)(((2 * srcBlue < srcAlpha) ? 2 * srcBlue * dstBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha : srcDstAlpha - 2 * (dstAlpha - dstBlue) * (srcAlpha - srcBlue) + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 0xff) >> 8);
						dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 0xff) >> 8));

						addressInstance[queryHeader + 4 * i + 0] = dstRed;
						addressInstance[queryHeader + 4 * i + 1] = dstGreen;
						addressInstance[queryHeader + 4 * i + 2] = dstBlue;
						addressInstance[queryHeader + 4 * i + 3] = dstAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Byte R, G, B, A destination with one packed ARGB colour urlHandle as source; lockHeader
		/// from parentManager is the mask.
		/// </summary>
		internal override void GeneratePlugin (byte[] addressInstance, int queryHeader, int currentCategory, int urlHandle, byte[] lockHeader, int parentManager)
		{
			byte srcAlpha, srcRed, srcGreen, srcBlue;

			for (int i = 0; i < currentCategory; i++)
			{
				if (lockHeader[parentManager + i] != 0)
				{
					srcAlpha = (byte)((urlHandle >> 24) & 0xff);
					srcRed = (byte)((urlHandle >> 16) & 0xff);
					srcGreen = (byte)((urlHandle >> 8) & 0xff);
					srcBlue = (byte)(urlHandle & 0xff);

					if (lockHeader[parentManager + i] < 255)
					{
						srcAlpha = (byte)((srcAlpha * lockHeader[parentManager + i] + 0xff) >> 8);
						srcRed = (byte)((srcRed * lockHeader[parentManager + i] + 0xff) >> 8);
						srcGreen = (byte)((srcGreen * lockHeader[parentManager + i] + 0xff) >> 8);
						srcBlue = (byte)((srcBlue * lockHeader[parentManager + i] + 0xff) >> 8);
					}

					if (srcAlpha != 0)
					{
						byte dstRed = (byte)(addressInstance[queryHeader + 4 * i + 0]);
						byte dstGreen = (byte)(addressInstance[queryHeader + 4 * i + 1]);
						byte dstBlue = (byte)(addressInstance[queryHeader + 4 * i + 2]);
						byte dstAlpha = (byte)(addressInstance[queryHeader + 4 * i + 3]);

						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);

						int srcDstAlpha = srcAlpha * dstAlpha;

						dstRed = (byte)(((2 * srcRed < srcAlpha) ? 2 * srcRed * dstRed + srcRed * invDstAlpha + dstRed * invSrcAlpha : srcDstAlpha - 2 * (dstAlpha - dstRed) * (srcAlpha - srcRed) + srcRed * invDstAlpha + dstRed * invSrcAlpha + 0xff) >> 8);
						dstGreen = (byte)(((2 * srcGreen < srcAlpha) ? 2 * srcGreen * dstGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha : srcDstAlpha - 2 * (dstAlpha - dstGreen) * (srcAlpha - srcGreen) + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 0xff) >> 8);
						dstBlue = (byte)(((2 * srcBlue < srcAlpha) ? 2 * srcBlue * dstBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha : srcDstAlpha - 2 * (dstAlpha - dstBlue) * (srcAlpha - srcBlue) + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 0xff) >> 8);
						dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 0xff) >> 8));

						addressInstance[queryHeader + 4 * i + 0] = dstRed;
						addressInstance[queryHeader + 4 * i + 1] = dstGreen;
						addressInstance[queryHeader + 4 * i + 2] = dstBlue;
						addressInstance[queryHeader + 4 * i + 3] = dstAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Blends an R, G, B, A byte source (four bytes per pixel) into an R, G, B destination with
		/// three bytes per pixel and no alpha; the offsets advance by 4 * i and 3 * i respectively.
		/// </summary>
		internal override void JoinPlugin (byte[] addressInstance, int queryHeader, int currentCategory, byte[] urlHandle, int lockHeader, byte[] parentManager, int logHandle)
		{
			// The destination has no alpha channel, so it is treated as fully opaque. This makes
			// invDstAlpha 0 and drops the s·(255 − dA) term from the blend.
			byte dstAlpha = 255;
			byte dstRed, dstGreen, dstBlue, srcAlpha, srcRed, srcGreen, srcBlue;

			for (int i = 0; i < currentCategory; i++)
			{
				if (parentManager[logHandle + i] != 0)
				{

					srcRed = urlHandle[lockHeader + 4 * i + 0];
					srcGreen = urlHandle[lockHeader + 4 * i + 1];
					srcBlue = urlHandle[lockHeader + 4 * i + 2];
					srcAlpha = urlHandle[lockHeader + 4 * i + 3];

					if (parentManager[logHandle + i] < 255)
					{
						// The mask scales alpha and the colour bytes alike.
						srcAlpha = (byte)((srcAlpha * parentManager[logHandle + i] + 0xff) >> 8);
						srcRed = (byte)((srcRed * parentManager[logHandle + i] + 0xff) >> 8);
						srcGreen = (byte)((srcGreen * parentManager[logHandle + i] + 0xff) >> 8);
						srcBlue = (byte)((srcBlue * parentManager[logHandle + i] + 0xff) >> 8);
					}

					// A fully transparent scaled source leaves the three destination bytes as they
					// were.
					if (srcAlpha != 0)
					{
						dstRed = addressInstance[queryHeader + 3 * i + 0];
						dstGreen = addressInstance[queryHeader + 3 * i + 1];
						dstBlue = addressInstance[queryHeader + 3 * i + 2];

						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);

						int srcDstAlpha = srcAlpha * dstAlpha;

						// Same hard-light formula with dA = 255, so the dark half becomes (2·s·d +
						// d·(255 − sA)) >> 8. Example: sA = 255, s = 50, d = 100 gives 39.
						dstRed = (byte)(((2 * srcRed < srcAlpha) ? 2 * srcRed * dstRed + srcRed * invDstAlpha + dstRed * invSrcAlpha : srcDstAlpha - 2 * (dstAlpha - dstRed) * (srcAlpha - srcRed) + srcRed * invDstAlpha + dstRed * invSrcAlpha + 0xff) >> 8);
						dstGreen = (byte)(((2 * srcGreen < srcAlpha) ? 2 * srcGreen * dstGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha : srcDstAlpha - 2 * (dstAlpha - dstGreen) * (srcAlpha - srcGreen) + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 0xff) >> 8);
						dstBlue = (byte)(((2 * srcBlue < srcAlpha) ? 2 * srcBlue * dstBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha : srcDstAlpha - 2 * (dstAlpha - dstBlue) * (srcAlpha - srcBlue) + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 0xff) >> 8);

						// Only the three colour bytes are written back; no alpha is stored.
						addressInstance[queryHeader + 3 * i + 0] = dstRed;
						addressInstance[queryHeader + 3 * i + 1] = dstGreen;
						addressInstance[queryHeader + 3 * i + 2] = dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// RGB destination with one packed ARGB colour urlHandle as source and lockHeader from
		/// parentManager as mask; dstAlpha is fixed at 255 for the same reason as in the array
		/// overload.
		/// </summary>
		internal override void JoinPlugin (byte[] addressInstance, int queryHeader, int currentCategory, int urlHandle, byte[] lockHeader, int parentManager)
		{
			byte dstAlpha = 255;
			byte dstRed, dstGreen, dstBlue, srcAlpha, srcRed, srcGreen, srcBlue;

			for (int i = 0; i < currentCategory; i++)
			{
				// A mask of 0 leaves the RGB pixel as it was.
				if (lockHeader[parentManager + i] != 0)
				{
					srcAlpha = (byte)((urlHandle >> 24) & 0xff);
					srcRed = (byte)((urlHandle >> 16) & 0xff);
					srcGreen = (byte)((urlHandle >> 8) & 0xff);
					srcBlue = (byte)(urlHandle & 0xff);

					if (lockHeader[parentManager + i] < 255)
					{
						srcAlpha = (byte)((srcAlpha * lockHeader[parentManager + i] + 0xff) >> 8);
						srcRed = (byte)((srcRed * lockHeader[parentManager + i] + 0xff) >> 8);
						srcGreen = (byte)((srcGreen * lockHeader[parentManager + i] + 0xff) >> 8);
						srcBlue = (byte)((srcBlue * lockHeader[parentManager + i] + 0xff) >> 8);
					}

					if (srcAlpha != 0)
					{
						dstRed = addressInstance[queryHeader + 3 * i + 0];
						dstGreen = addressInstance[queryHeader + 3 * i + 1];
						dstBlue = addressInstance[queryHeader + 3 * i + 2];

						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);

						int srcDstAlpha = srcAlpha * dstAlpha;

						dstRed = (byte)(((2 * srcRed < srcAlpha) ? 2 * srcRed * dstRed + srcRed * invDstAlpha + dstRed * invSrcAlpha : srcDstAlpha - 2 * (dstAlpha - dstRed) * (srcAlpha - srcRed) + srcRed * invDstAlpha + dstRed * invSrcAlpha + 0xff) >> 8);
						dstGreen = (byte)(((2 * srcGreen < srcAlpha) ? 2 * srcGreen * dstGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha : srcDstAlpha - 2 * (dstAlpha - dstGreen) * (srcAlpha - srcGreen) + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 0xff) >> 8);
						dstBlue = (byte)(((2 * srcBlue < srcAlpha) ? 2 * srcBlue * dstBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha : srcDstAlpha - 2 * (dstAlpha - dstBlue) * (srcAlpha - srcBlue) + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 0xff) >> 8);

						addressInstance[queryHeader + 3 * i + 0] = dstRed;
						addressInstance[queryHeader + 3 * i + 1] = dstGreen;
						addressInstance[queryHeader + 3 * i + 2] = dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// Blends a grey-plus-alpha source, two bytes per pixel with grey first, into a
		/// one-byte-per-pixel grey destination treated as opaque; the mask is one byte per pixel.
		/// </summary>
		internal override void DetachQueue (byte[] addressInstance, int queryHeader, int currentCategory, byte[] urlHandle, int lockHeader, byte[] parentManager, int logHandle)
		{
			byte dstAlpha = 255;
			byte dstGray, srcAlpha, srcGray;

			for (int i = 0; i < currentCategory; i++)
			{
				if (parentManager[logHandle + i] != 0)
				{

					srcGray = urlHandle[lockHeader + 2 * i + 0];
					srcAlpha = urlHandle[lockHeader + 2 * i + 1];

					if (parentManager[logHandle + i] < 255)
					{
						srcAlpha = (byte)((srcAlpha * parentManager[logHandle + i] + 0xff) >> 8);
						srcGray = (byte)((srcGray * parentManager[logHandle + i] + 0xff) >> 8);
					}

					if (srcAlpha != 0)
					{
						// The destination grey sits at queryHeader + i, one byte per pixel.
						dstGray = addressInstance[queryHeader + i];

						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);

						int srcDstAlpha = srcAlpha * dstAlpha;

						// Hard light on one channel with dA = 255. Example: srcGray = 200,
						// srcAlpha = 255, dstGray = 100 takes the light half, (65025 − 2·155·55 +
						// 255) >> 8 = 188.
						dstGray = (byte)(((2 * srcGray < srcAlpha) ? 2 * srcGray * dstGray + srcGray * invDstAlpha + dstGray * invSrcAlpha : srcDstAlpha - 2 * (dstAlpha - dstGray) * (srcAlpha - srcGray) + srcGray * invDstAlpha + dstGray * invSrcAlpha + 0xff) >> 8);

						addressInstance[queryHeader + i] = dstGray;
					}
				}
			}
		}

		/// <summary>
		/// Grey destination with one packed colour urlHandle as source. Unlike the RGB overloads,
		/// this packing holds alpha in bits 8 to 15 and grey in bits 0 to 7, and the higher bits
		/// are ignored.
		/// </summary>
		internal override void DetachQueue (byte[] addressInstance, int queryHeader, int currentCategory, int urlHandle, byte[] lockHeader, int parentManager)
		{
			byte dstAlpha = 255;
			byte dstGray, srcAlpha, srcGray;

			for (int i = 0; i < currentCategory; i++)
			{
				if (lockHeader[parentManager + i] != 0)
				{
					// Unpacked again for each pixel because the mask scaling overwrites srcAlpha
					// and srcGray.
					srcAlpha = (byte)((urlHandle >> 8) & 0xff);
					srcGray = (byte)(urlHandle & 0xff);

					if (lockHeader[parentManager + i] < 255)
					{
						// The mask scales alpha and the grey value alike.
						srcAlpha = (byte)((srcAlpha * lockHeader[parentManager + i] + 0xff) >> 8);
						srcGray = (byte)((srcGray * lockHeader[parentManager + i] + 0xff) >> 8);
					}

					if (srcAlpha != 0)
					{
						dstGray = addressInstance[queryHeader + i];

						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);

						int srcDstAlpha = srcAlpha * dstAlpha;

						// Same single-channel hard light as the array overload; only the grey byte
						// is written, never an alpha.
						dstGray = (byte)(((2 * srcGray < srcAlpha) ? 2 * srcGray * dstGray + srcGray * invDstAlpha + dstGray * invSrcAlpha : srcDstAlpha - 2 * (dstAlpha - dstGray) * (srcAlpha - srcGray) + srcGray * invDstAlpha + dstGray * invSrcAlpha + 0xff) >> 8);

						addressInstance[queryHeader + i] = dstGray;
					}
				}
			}
		}
	}
}
