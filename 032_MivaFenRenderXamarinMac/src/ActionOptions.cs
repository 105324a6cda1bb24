/*
 * Blends source pixels into a destination buffer in place with an exclusion blend, with a mask
 * byte gating each pixel. The four overloads share one loop. The destination is either packed ARGB
 * ints (alpha in the top byte) or bytes in R, G, B, A order. The source is either a matching array
 * or one packed ARGB colour reused for every pixel. For each pixel the mask scales all four source
 * channels, then the colour channels are combined by the exclusion formula and alpha by the union
 * of both alphas.
 */
using CoreGraphics;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Exclusion-blend overrides of the StubLoader hooks; it has no fields, so calls do not affect
	/// one another.
	/// </summary>
	class ActionOptions : StubLoader
	{
		/// <summary>
		/// Blends currentCategory pixels of urlHandle, starting at lockHeader, into
		/// addressInstance, starting at queryHeader, with parentManager from logHandle as the mask;
		/// all three advance one element per pixel. A currentCategory of 0 or less writes nothing.
		/// </summary>
		internal override void GeneratePlugin (int[] addressInstance, int queryHeader, int currentCategory, int[] urlHandle, int lockHeader, byte[] parentManager, int logHandle)
		{
			byte srcAlpha, srcRed, srcGreen, srcBlue;

			for (int i = 0; i < currentCategory; i++)
			{
				// A mask of 0 skips the pixel entirely, so the destination keeps its old value.
				if (parentManager[logHandle + i] != 0)
				{
					// The & 0xff after each shift is needed because >> on a negative int (any
					// pixel with alpha 128 or more) fills with sign bits.
					srcAlpha = (byte)((urlHandle[lockHeader + i] >> 24) & 0xff);
					srcRed = (byte)((urlHandle[lockHeader + i] >> 16) & 0xff);
					srcGreen = (byte)((urlHandle[lockHeader + i] >> 8) & 0xff);
					srcBlue = (byte)(urlHandle[lockHeader + i] & 0xff);

					// Scaling is (c * m + 255) >> 8. For m = 255 this returns c exactly, so
					// full-mask pixels skip the multiplies. Example: c = 200, m = 128 gives (25600
					// + 255) >> 8 = 100.
					if (parentManager[logHandle + i] < 255)
					{
						srcRed = (byte)((srcRed * parentManager[logHandle + i] + 0xff) >> 8);
						srcGreen = (byte)((srcGreen * parentManager[logHandle + i] + 0xff) >> 8);
						srcBlue = (byte)((srcBlue * parentManager[logHandle + i] + 0xff) >> 8);
						srcAlpha = (byte)((srcAlpha * parentManager[logHandle + i] + 0xff) >> 8);
					}

					// Pixels whose scaled source alpha is 0 are neither read nor written.
					if (srcAlpha != 0)
					{
						byte dstAlpha = (byte)((addressInstance[queryHeader + i] >> 24) & 0xff);
						byte dstRed = (byte)((addressInstance[queryHeader + i] >> 16) & 0xff);
						byte dstGreen = (byte)((addressInstance[queryHeader + i] >> 8) & 0xff);
						byte dstBlue = (byte)(addressInstance[queryHeader + i] & 0xff);

						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);

						// Exclusion on premultiplied channels: s·dA + d·sA − 2·s·d + s·(255 − dA)
						// + d·(255 − sA), plus 255 before the >> 8. Example with both alphas 255,
						// s = 200, d = 100: (51000 + 25500 − 40000 + 255) >> 8 = 143.
						dstRed = (byte)((srcRed * dstAlpha + dstRed * srcAlpha - 2 * srcRed * dstRed + srcRed * invDstAlpha + dstRed * invSrcAlpha + 0xff) >> 8);
						dstGreen = (byte)((srcGreen * dstAlpha + dstGreen * srcAlpha - 2 * srcGreen * dstGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 0xff) >> 8);
						dstBlue = (byte)((srcBlue * dstAlpha + dstBlue * srcAlpha - 2 * srcBlue * dstBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 0xff) >> 8);
						// Result alpha is sA + dA − sA·dA/255. For example, sA = dA = 128 gives
						// 128 + 128 − ((16384 + 255) >> 8) = 192. Alpha is updated last because
						// the colour lines above still need the old dstAlpha.
						dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 0xff) >> 8));

						// Repacks as ARGB; the int is negative when alpha is 128 or more, which
						// the masked unpacking above reads back correctly.
						addressInstance[queryHeader + i] = ((dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue);
					}
				}
			}
		}

		/// <summary>
		/// Same blend, but the source is one packed ARGB colour urlHandle, masked by lockHeader
		/// from parentManager. The colour is unpacked again for each pixel because the mask scaling
		/// overwrites the src variables.
		/// </summary>
		internal override void GeneratePlugin (int[] addressInstance, int queryHeader, int currentCategory, int urlHandle, byte[] lockHeader, int parentManager)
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
						srcRed = (byte)((srcRed * lockHeader[parentManager + i] + 0xff) >> 8);
						srcGreen = (byte)((srcGreen * lockHeader[parentManager + i] + 0xff) >> 8);
						srcBlue = (byte)((srcBlue * lockHeader[parentManager + i] + 0xff) >> 8);
						srcAlpha = (byte)((srcAlpha * lockHeader[parentManager + i] + 0xff) >> 8);
					}

					if (srcAlpha != 0)
					{
						byte dstAlpha = (byte)((addressInstance[queryHeader + i] >> 24) & 0xff);
						byte dstRed = (byte)((addressInstance[queryHeader + i] >> 16) & 0xff);
						byte dstGreen = (byte)((addressInstance[queryHeader + i] >> 8) & 0xff);
						byte dstBlue = (byte)(addressInstance[queryHeader + i] & 0xff);

						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);

						dstRed = (byte)((srcRed * dstAlpha + dstRed * srcAlpha - 2 * srcRed * dstRed + srcRed * invDstAlpha + dstRed * invSrcAlpha + 0xff) >> 8);
						dstGreen = (byte)((srcGreen * dstAlpha + dstGreen * srcAlpha - 2 * srcGreen * dstGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 0xff) >> 8);
						dstBlue = (byte)((srcBlue * dstAlpha + dstBlue * srcAlpha - 2 * srcBlue * dstBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 0xff) >> 8);
						dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 0xff) >> 8));

						addressInstance[queryHeader + i] = ((dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue);
					}
				}
			}
		}

		/// <summary>
		/// Byte-buffer form: source and destination hold four bytes per pixel in R, G, B, A order,
		/// so pixel i starts at offset + 4 * i, while the mask still advances one byte per pixel.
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
						srcRed = (byte)((srcRed * parentManager[logHandle + i] + 0xff) >> 8);
						srcGreen = (byte)((srcGreen * parentManager[logHandle + i] + 0xff) >> 8);
						srcBlue = (byte)((srcBlue * parentManager[logHandle + i] + 0xff) >> 8);
						srcAlpha = (byte)((srcAlpha * parentManager[logHandle + i] + 0xff) >> 8);
					}

					if (srcAlpha != 0)
					{
						byte dstRed = (byte)(addressInstance[queryHeader + 4 * i + 0]);
						byte dstGreen = (byte)(addressInstance[queryHeader + 4 * i + 1]);
						byte dstBlue = (byte)(addressInstance[queryHeader + 4 * i + 2]);
						byte dstAlpha = (byte)(addressInstance[queryHeader + 4 * i + 3]);

						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);

						dstRed = (byte)((srcRed * dstAlpha + dstRed * srcAlpha - 2 * srcRed * dstRed + srcRed * invDstAlpha + dstRed * invSrcAlpha + 0xff) >> 8);
						dstGreen = (byte)((srcGreen * dstAlpha + dstGreen * srcAlpha - 2 * srcGreen * dstGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 0xff) >> 8);
						dstBlue = (byte)((srcBlue * dstAlpha + dstBlue * srcAlpha - 2 * srcBlue * dstBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 0xff) >> 8);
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
		/// Byte R, G, B, A destination with one packed ARGB colour as source; the int still carries
		/// alpha in its top byte although the destination stores alpha last.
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
						srcRed = (byte)((srcRed * lockHeader[parentManager + i] + 0xff) >> 8);
						srcGreen = (byte)((srcGreen * lockHeader[parentManager + i] + 0xff) >> 8);
						srcBlue = (byte)((srcBlue * lockHeader[parentManager + i] + 0xff) >> 8);
						srcAlpha = (byte)((srcAlpha * lockHeader[parentManager + i] + 0xff) >> 8);
					}

					if (srcAlpha != 0)
					{
						byte dstRed = (byte)(addressInstance[queryHeader + 4 * i + 0]);
						byte dstGreen = (byte)(addressInstance[queryHeader + 4 * i + 1]);
						byte dstBlue = (byte)(addressInstance[queryHeader + 4 * i + 2]);
						byte dstAlpha = (byte)(addressInstance[queryHeader + 4 * i + 3]);

						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);

						dstRed = (byte)((srcRed * dstAlpha + dstRed * srcAlpha - 2 * srcRed * dstRed + srcRed * invDstAlpha + dstRed * invSrcAlpha + 0xff) >> 8);
						dstGreen = (byte)((srcGreen * dstAlpha + dstGreen * srcAlpha - 2 * srcGreen * dstGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 0xff) >> 8);
						dstBlue = (byte)((srcBlue * dstAlpha + dstBlue * srcAlpha - 2 * srcBlue * dstBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 0xff) >> 8);
						dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 0xff) >> 8));

						addressInstance[queryHeader + 4 * i + 0] = dstRed;
						addressInstance[queryHeader + 4 * i + 1] = dstGreen;
						addressInstance[queryHeader + 4 * i + 2] = dstBlue;
						addressInstance[queryHeader + 4 * i + 3] = dstAlpha;
					}
				}
			}
		}
	}
}
