/*
 * Blends source pixels into a destination buffer in place with a difference blend, with a mask
 * byte gating each pixel. The four overloads cover packed ARGB int or R, G, B, A byte
 * destinations, each with a source array or one packed ARGB colour. Mask scaling, the skips for a
 * mask or scaled source alpha of 0, and the alpha union work as in ActionOptions; only the colour
 * formula differs.
 */
using System;

using CoreGraphics;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Difference-blend overrides of the StubLoader hooks; it has no fields.
	/// </summary>
	class ReferenceFactory : StubLoader
	{
		/// <summary>
		/// Packed ARGB ints: urlHandle from lockHeader and addressInstance from queryHeader advance
		/// one int per pixel, with parentManager from logHandle as the one-byte-per-pixel mask.
		/// </summary>
		internal override void GeneratePlugin (int[] addressInstance, int queryHeader, int currentCategory, int[] urlHandle, int lockHeader, byte[] parentManager, int logHandle)
		{
			byte srcAlpha, srcRed, srcGreen, srcBlue;
			for (int i = 0; i < currentCategory; i++)
			{
				if (parentManager[logHandle + i] != 0)
				{
					// The & 0xff is required because >> keeps the sign bit when alpha is 128 or
					// more.
					srcAlpha = (byte)((urlHandle[lockHeader + i] >> 24) & 0xff);
					srcRed = (byte)((urlHandle[lockHeader + i] >> 16) & 0xff);
					srcGreen = (byte)((urlHandle[lockHeader + i] >> 8) & 0xff);
					srcBlue = (byte)(urlHandle[lockHeader + i] & 0xff);

					// A mask below 255 scales every source channel, alpha included, by (c * m +
					// 255) >> 8; at 255 that formula would return c unchanged, so it is skipped.
					if (parentManager[logHandle + i] < 255)
					{
						srcRed = (byte)((srcRed * parentManager[logHandle + i] + 0xff) >> 8);
						srcGreen = (byte)((srcGreen * parentManager[logHandle + i] + 0xff) >> 8);
						srcBlue = (byte)((srcBlue * parentManager[logHandle + i] + 0xff) >> 8);
						srcAlpha = (byte)((srcAlpha * parentManager[logHandle + i] + 0xff) >> 8);
					}

					// Pixels whose scaled source alpha is 0 are not written.
					if (srcAlpha != 0)
					{
						byte dstAlpha = (byte)((addressInstance[queryHeader + i] >> 24) & 0xff);
						byte dstRed = (byte)((addressInstance[queryHeader + i] >> 16) & 0xff);
						byte dstGreen = (byte)((addressInstance[queryHeader + i] >> 8) & 0xff);
						byte dstBlue = (byte)(addressInstance[queryHeader + i] & 0xff);

						// Difference on premultiplied channels: s + d − 2·min(s·dA, d·sA)/255,
						// rounded by the added 255. Example with both alphas 255, s = 200, d =
						// 100: 300 − ((2·25500 + 255) >> 8) = 300 − 200 = 100, which is |s − d|.
						dstRed = (byte)((srcRed + dstRed) - ((2 * Math.Min(srcRed * dstAlpha, dstRed * srcAlpha) + 0xff) >> 8));
						dstGreen = (byte)((srcGreen + dstGreen) - ((2 * Math.Min(srcGreen * dstAlpha, dstGreen * srcAlpha) + 0xff) >> 8));
						dstBlue = (byte)((srcBlue + dstBlue) - ((2 * Math.Min(srcBlue * dstAlpha, dstBlue * srcAlpha) + 0xff) >> 8));
						// Alpha must be updated after the colour lines, which read the old
						// dstAlpha; sA = dA = 128 gives 192.
						dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 0xff) >> 8));

						// Repacks as ARGB; an alpha of 128 or more makes the int negative, which
						// the masked shifts read back.
						addressInstance[queryHeader + i] = ((dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue);
					}
				}
			}
		}

		/// <summary>
		/// One packed ARGB colour urlHandle is blended into every pixel with lockHeader from
		/// parentManager as mask. It is unpacked again for each pixel because the mask scaling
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

						dstRed = (byte)((srcRed + dstRed) - ((2 * Math.Min(srcRed * dstAlpha, dstRed * srcAlpha) + 0xff) >> 8));
						dstGreen = (byte)((srcGreen + dstGreen) - ((2 * Math.Min(srcGreen * dstAlpha, dstGreen * srcAlpha) + 0xff) >> 8));
						dstBlue = (byte)((srcBlue + dstBlue) - ((2 * Math.Min(srcBlue * dstAlpha, dstBlue * srcAlpha) + 0xff) >> 8));
						dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 0xff) >> 8));

						addressInstance[queryHeader + i] = ((dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue);
					}
				}
			}
		}

		/// <summary>
		/// Four bytes per pixel in R, G, B, A order for source and destination, so pixel i sits at
		/// offset + 4 * i; the mask is one byte per pixel.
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

						dstRed = (byte)((srcRed + dstRed) - ((2 * Math.Min(srcRed * dstAlpha, dstRed * srcAlpha) + 0xff) >> 8));
						dstGreen = (byte)((srcGreen + dstGreen) - ((2 * Math.Min(srcGreen * dstAlpha, dstGreen * srcAlpha) + 0xff) >> 8));
						dstBlue = (byte)((srcBlue + dstBlue) - ((2 * Math.Min(srcBlue * dstAlpha, dstBlue * srcAlpha) + 0xff) >> 8));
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
		/// Byte R, G, B, A destination with one packed ARGB colour (alpha in the top byte) as
		/// source.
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

						dstRed = (byte)((srcRed + dstRed) - ((2 * Math.Min(srcRed * dstAlpha, dstRed * srcAlpha) + 0xff) >> 8));
						dstGreen = (byte)((srcGreen + dstGreen) - ((2 * Math.Min(srcGreen * dstAlpha, dstGreen * srcAlpha) + 0xff) >> 8));
						dstBlue = (byte)((srcBlue + dstBlue) - ((2 * Math.Min(srcBlue * dstAlpha, dstBlue * srcAlpha) + 0xff) >> 8));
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
