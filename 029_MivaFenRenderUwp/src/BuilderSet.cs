/*
 * Composites source pixels onto a destination with a per-channel blend that brightens the
 * destination by the source, in the form of a color dodge, at full source alpha scaled by a
 * coverage byte per pixel. Each overload pairs a packed Int32 ARGB, 4-byte RGBA, 3-byte RGB or
 * 1-byte gray destination with either a source span or a single packed color. Pixel i is read at
 * the given offset plus i times the pixel size, and its mask byte at the mask offset plus i.
 * Pixels with zero coverage or zero effective alpha stay untouched. Destinations without an alpha
 * channel are blended as if their alpha were 255, and only destinations that store alpha receive a
 * new one.
 */
using System;

namespace MivaFen.Render.Uwp
{
	internal class BuilderSet : TemplateEditor
	{
		/// <summary>
		/// Blends packed ARGB span pixels onto packed ARGB destination pixels, one Int32 per pixel
		/// on each side. Coverage comes from lockMap at syncObjectInitialized + i.
		/// </summary>
		internal override void DeleteLine(Int32[] currentOutput, Int32 containerEnabled, Int32 versionHeader, Int32[] activeKeywords, Int32 outputID, Byte[] lockMap, Int32 syncObjectInitialized)
		{
			Byte dstAlpha, dstRed, dstGreen, dstBlue, srcAlpha, srcRed, srcGreen, srcBlue;
			for (int i = 0; i < versionHeader; i++)
			{

			{
				if (lockMap[syncObjectInitialized + i] != 0)
				{
					srcAlpha = (Byte)((activeKeywords[outputID + i] >> 24) & 0xFF);
					srcRed = (Byte)((activeKeywords[outputID + i] >> 16) & 0xFF);
					srcGreen = (Byte)((activeKeywords[outputID + i] >> 8) & 0xFF);
					srcBlue = (Byte)(activeKeywords[outputID + i] & 0xFF);

					// Full coverage skips the scaling, which would return the same value anyway,
					// since (a * 255 + 255) >> 8 equals a for every byte a. Coverage 128 with
					// alpha 200 gives (25600 + 255) >> 8 = 100.
					if (lockMap[syncObjectInitialized + i] < 255)
					{
						srcAlpha = (Byte)((((srcAlpha * lockMap[syncObjectInitialized + i]) + 255) >> 8));
					}

					if (srcAlpha != 0)
					{
						dstAlpha = (Byte)((currentOutput[containerEnabled + i] >> 24) & 0xFF);
						dstRed = (Byte)((currentOutput[containerEnabled + i] >> 16) & 0xFF);
						dstGreen = (Byte)((currentOutput[containerEnabled + i] >> 8) & 0xFF);
						dstBlue = (Byte)(currentOutput[containerEnabled + i] & 0xFF);

						// bg and fg are the complements of the destination and source alphas. They
						// weight the part of each layer that the other layer does not cover.
						Byte bg = (Byte)(255 - dstAlpha);
						Byte fg = (Byte)(255 - srcAlpha);

						// c, cd and ro are the terms of the per-channel test: the destination
						// channel times the source alpha, the source channel times the destination
						// alpha, and the product of the two alphas, all on a 0 to 65025 scale.
						Int32 c1 = dstRed * srcAlpha;
						Int32 c2 = dstGreen * srcAlpha;
						Int32 c3 = dstBlue * srcAlpha;

						Int32 cd1 = srcRed * dstAlpha;
						Int32 cd2 = srcGreen * dstAlpha;
						Int32 cd3 = srcBlue * dstAlpha;

						Int32 ro = srcAlpha * dstAlpha;

						// When cd + c reaches ro, the channel saturates to the full alpha product
						// plus the uncovered parts. Otherwise the destination term is divided by
						// 255 minus the source channel over the source alpha, scaled by 256. That
						// branch needs destination alpha above zero and srcRed below srcAlpha,
						// which keeps (srcRed << 8) / srcAlpha at most 254 and the divisor at
						// least 1. Addition binds tighter than >>, so each whole sum is shifted.
						dstRed = (Byte)((cd1 + c1 >= ro)
							? ro + srcRed * bg + dstRed * fg + 255 >> 8
							: c1 / (255 - (srcRed << 8) / srcAlpha) + (srcRed * bg + dstRed * fg + 255 >> 8));
						// Example at both alphas 255: channels 128 over 128 give 65280 ≥ 65025, so
						// the result is (65025 + 255) >> 8 = 255. Channels 64 over 64 give 32640 <
						// 65025, so the result is 16320 / (255 - 64) = 85.
						dstGreen = (Byte)((cd2 + c2 >= ro)
							? ro + srcGreen * bg + dstGreen * fg + 255 >> 8
							: c2 / (255 - (srcGreen << 8) / srcAlpha) + (srcGreen * bg + dstGreen * fg + 255 >> 8));
						dstBlue = (Byte)((cd3 + c3 >= ro)
							? ro + srcBlue * bg + dstBlue * fg + 255 >> 8
							: c3 / (255 - (srcBlue << 8) / srcAlpha) + (srcBlue * bg + dstBlue * fg + 255 >> 8));

						// The result alpha is a + b - ab with rounding. Alphas 128 and 128 give
						// 128 + 128 - ((16384 + 255) >> 8) = 192.
						dstAlpha = (Byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
						currentOutput[containerEnabled + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
					}
				}
			}

			}
		}

		/// <summary>
		/// Blends one packed ARGB color through the coverage bytes in outputID from lockMap. Unlike
		/// the span overloads, the alpha is always multiplied by coverage, even at 255.
		/// </summary>
		internal override void DeleteLine(Int32[] currentOutput, Int32 containerEnabled, Int32 versionHeader, Int32 activeKeywords, Byte[] outputID, Int32 lockMap)
		{
			Byte dstAlpha, dstRed, dstGreen, dstBlue;
			Byte srcAlpha = (Byte)((activeKeywords >> 24) & 0xFF);
			Byte srcRed = (Byte)((activeKeywords >> 16) & 0xFF);
			Byte srcGreen = (Byte)((activeKeywords >> 8) & 0xFF);
			Byte srcBlue = (Byte)(activeKeywords & 0xFF);

			Byte alpha;
			for (int i = 0; i < versionHeader; i++)
			{

			{
				if (outputID[lockMap + i] != 0)
				{
					// Coverage 255 with color alpha 255 gives 255. Coverage 1 with alpha 200 gives
					// (200 + 255) >> 8 = 1, so faint coverage still blends a little.
					alpha = (Byte)(srcAlpha * outputID[lockMap + i] + 255 >> 8);

					if (alpha != 0)
					{
						dstAlpha = (Byte)((currentOutput[containerEnabled + i] >> 24) & 0xFF);
						dstRed = (Byte)((currentOutput[containerEnabled + i] >> 16) & 0xFF);
						dstGreen = (Byte)((currentOutput[containerEnabled + i] >> 8) & 0xFF);
						dstBlue = (Byte)(currentOutput[containerEnabled + i] & 0xFF);

						Byte bg = (Byte)(255 - dstAlpha);
						Byte fg = (Byte)(255 - alpha);

						Int32 c1 = dstRed * alpha;
						Int32 c2 = dstGreen * alpha;
						Int32 c3 = dstBlue * alpha;

						Int32 cd1 = srcRed * dstAlpha;
						Int32 cd2 = srcGreen * dstAlpha;
						Int32 cd3 = srcBlue * dstAlpha;

						Int32 ro = alpha * dstAlpha;

						dstRed = (Byte)((cd1 + c1 >= ro)
							? ro + srcRed * bg + dstRed * fg + 255 >> 8
							: c1 / (255 - (srcRed << 8) / alpha) + (srcRed * bg + dstRed * fg + 255 >> 8));
						dstGreen = (Byte)((cd2 + c2 >= ro)
							? ro + srcGreen * bg + dstGreen * fg + 255 >> 8
							: c2 / (255 - (srcGreen << 8) / alpha) + (srcGreen * bg + dstGreen * fg + 255 >> 8));
						dstBlue = (Byte)((cd3 + c3 >= ro)
							? ro + srcBlue * bg + dstBlue * fg + 255 >> 8
							: c3 / (255 - (srcBlue << 8) / alpha) + (srcBlue * bg + dstBlue * fg + 255 >> 8));

						dstAlpha = (Byte)(alpha + dstAlpha - (alpha * dstAlpha + 255 >> 8));
						currentOutput[containerEnabled + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
					}
				}
			}

			}
		}

		/// <summary>
		/// Blends 4-byte span pixels in R, G, B, A order onto 4-byte destination pixels in the same
		/// order, using the same per-channel test as the packed overload.
		/// </summary>
		internal override void DeleteLine(Byte[] currentOutput, Int32 containerEnabled, Int32 versionHeader, Byte[] activeKeywords, Int32 outputID, Byte[] lockMap, Int32 syncObjectInitialized)
		{
			Byte dstAlpha, dstRed, dstGreen, dstBlue, srcAlpha, srcRed, srcGreen, srcBlue;
			for (int i = 0; i < versionHeader; i++)
			{

			{
				if (lockMap[syncObjectInitialized + i] != 0)
				{
					srcRed = activeKeywords[outputID + 4 * i];
					srcGreen = activeKeywords[outputID + 4 * i + 1];
					srcBlue = activeKeywords[outputID + 4 * i + 2];
					srcAlpha = activeKeywords[outputID + 4 * i + 3];

					if (lockMap[syncObjectInitialized + i] < 255)
					{
						srcAlpha = (Byte)((srcAlpha * lockMap[syncObjectInitialized + i] + 255 >> 8));
					}

					if (srcAlpha != 0)
					{
						dstRed = currentOutput[containerEnabled + 4 * i];
						dstGreen = currentOutput[containerEnabled + 4 * i + 1];
						dstBlue = currentOutput[containerEnabled + 4 * i + 2];
						dstAlpha = currentOutput[containerEnabled + 4 * i + 3];

						Byte bg = (Byte)(255 - dstAlpha);
						Byte fg = (Byte)(255 - srcAlpha);

						Int32 c1 = dstRed * srcAlpha;
						Int32 c2 = dstGreen * srcAlpha;
						Int32 c3 = dstBlue * srcAlpha;

						Int32 cd1 = srcRed * dstAlpha;
						Int32 cd2 = srcGreen * dstAlpha;
						Int32 cd3 = srcBlue * dstAlpha;

						Int32 ro = srcAlpha * dstAlpha;

						dstRed = (Byte)((cd1 + c1 >= ro)
							? ro + srcRed * bg + dstRed * fg + 255 >> 8
							: c1 / (255 - (srcRed << 8) / srcAlpha) + (srcRed * bg + dstRed * fg + 255 >> 8));
						dstGreen = (Byte)((cd2 + c2 >= ro)
							? ro + srcGreen * bg + dstGreen * fg + 255 >> 8
							: c2 / (255 - (srcGreen << 8) / srcAlpha) + (srcGreen * bg + dstGreen * fg + 255 >> 8));
						dstBlue = (Byte)((cd3 + c3 >= ro)
							? ro + srcBlue * bg + dstBlue * fg + 255 >> 8
							: c3 / (255 - (srcBlue << 8) / srcAlpha) + (srcBlue * bg + dstBlue * fg + 255 >> 8));

						// The new alpha goes into the fourth byte, after the three color channels.
						dstAlpha = (Byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
						currentOutput[containerEnabled + 4 * i] = dstRed;
						currentOutput[containerEnabled + 4 * i + 1] = dstGreen;
						currentOutput[containerEnabled + 4 * i + 2] = dstBlue;
						currentOutput[containerEnabled + 4 * i + 3] = dstAlpha;
					}
				}
			}

			}
		}

		/// <summary>
		/// Blends one packed ARGB color onto 4-byte RGBA destination pixels, with coverage from
		/// outputID at lockMap + i.
		/// </summary>
		internal override void DeleteLine(Byte[] currentOutput, Int32 containerEnabled, Int32 versionHeader, Int32 activeKeywords, Byte[] outputID, Int32 lockMap)
		{
			Byte dstAlpha, dstRed, dstGreen, dstBlue;
			Byte srcAlpha = (Byte)((activeKeywords >> 24) & 0xFF);
			Byte srcRed = (Byte)((activeKeywords >> 16) & 0xFF);
			Byte srcGreen = (Byte)((activeKeywords >> 8) & 0xFF);
			Byte srcBlue = (Byte)(activeKeywords & 0xFF);

			Byte alpha;
			for (int i = 0; i < versionHeader; i++)
			{

			{
				if (outputID[lockMap + i] != 0)
				{
					alpha = (Byte)(srcAlpha * outputID[lockMap + i] + 255 >> 8);

					if (alpha != 0)
					{
						dstRed = currentOutput[containerEnabled + 4 * i];
						dstGreen = currentOutput[containerEnabled + 4 * i + 1];
						dstBlue = currentOutput[containerEnabled + 4 * i + 2];
						dstAlpha = currentOutput[containerEnabled + 4 * i + 3];

						Byte bg = (Byte)(255 - dstAlpha);
						Byte fg = (Byte)(255 - alpha);

						Int32 c1 = dstRed * alpha;
						Int32 c2 = dstGreen * alpha;
						Int32 c3 = dstBlue * alpha;

						Int32 cd1 = srcRed * dstAlpha;
						Int32 cd2 = srcGreen * dstAlpha;
						Int32 cd3 = srcBlue * dstAlpha;

						Int32 ro = alpha * dstAlpha;

						dstRed = (Byte)((cd1 + c1 >= ro)
							? ro + srcRed * bg + dstRed * fg + 255 >> 8
							: c1 / (255 - (srcRed << 8) / alpha) + (srcRed * bg + dstRed * fg + 255 >> 8));
						dstGreen = (Byte)((cd2 + c2 >= ro)
							? ro + srcGreen * bg + dstGreen * fg + 255 >> 8
							: c2 / (255 - (srcGreen << 8) / alpha) + (srcGreen * bg + dstGreen * fg + 255 >> 8));
						dstBlue = (Byte)((cd3 + c3 >= ro)
							? ro + srcBlue * bg + dstBlue * fg + 255 >> 8
							: c3 / (255 - (srcBlue << 8) / alpha) + (srcBlue * bg + dstBlue * fg + 255 >> 8));

						dstAlpha = (Byte)(alpha + dstAlpha - (alpha * dstAlpha + 255 >> 8));
						currentOutput[containerEnabled + 4 * i] = dstRed;
						currentOutput[containerEnabled + 4 * i + 1] = dstGreen;
						currentOutput[containerEnabled + 4 * i + 2] = dstBlue;
						currentOutput[containerEnabled + 4 * i + 3] = dstAlpha;
					}
				}
			}

			}
		}

		/// <summary>
		/// Blends an RGBA span onto 3-byte RGB destination pixels. dstAlpha is fixed at 255, so bg
		/// is 0, the source's uncovered term drops out, and ro becomes 255 times the effective
		/// source alpha. No alpha is written back.
		/// </summary>
		internal override void ExitDeployment(Byte[] currentOutput, Int32 containerEnabled, Int32 versionHeader, Byte[] activeKeywords, Int32 outputID, Byte[] lockMap, Int32 syncObjectInitialized)
		{
			Byte dstRed, dstGreen, dstBlue, srcAlpha, srcRed, srcGreen, srcBlue, dstAlpha = 255;
			for (int i = 0; i < versionHeader; i++)
			{
				if (lockMap[syncObjectInitialized + i] != 0)
				{
					srcRed = activeKeywords[outputID + 4 * i];
					srcGreen = activeKeywords[outputID + 4 * i + 1];
					srcBlue = activeKeywords[outputID + 4 * i + 2];
					srcAlpha = activeKeywords[outputID + 4 * i + 3];

					if (lockMap[syncObjectInitialized + i] < 255)
					{
						srcAlpha = (Byte)((srcAlpha * lockMap[syncObjectInitialized + i] + 255 >> 8));
					}

					if (srcAlpha != 0)
					{
						// The destination steps by 3 * i while the source steps by 4 * i. The
						// fourth source byte feeds only srcAlpha.
						dstRed = currentOutput[containerEnabled + 3 * i];
						dstGreen = currentOutput[containerEnabled + 3 * i + 1];
						dstBlue = currentOutput[containerEnabled + 3 * i + 2];

						Byte bg = (Byte)(255 - dstAlpha);
						Byte fg = (Byte)(255 - srcAlpha);

						Int32 c1 = dstRed * srcAlpha;
						Int32 c2 = dstGreen * srcAlpha;
						Int32 c3 = dstBlue * srcAlpha;

						Int32 cd1 = srcRed * dstAlpha;
						Int32 cd2 = srcGreen * dstAlpha;
						Int32 cd3 = srcBlue * dstAlpha;

						Int32 ro = srcAlpha * dstAlpha;

						dstRed = (Byte)((cd1 + c1 >= ro)
							? ro + srcRed * bg + dstRed * fg + 255 >> 8
							: c1 / (255 - (srcRed << 8) / srcAlpha) + (srcRed * bg + dstRed * fg + 255 >> 8));
						dstGreen = (Byte)((cd2 + c2 >= ro)
							? ro + srcGreen * bg + dstGreen * fg + 255 >> 8
							: c2 / (255 - (srcGreen << 8) / srcAlpha) + (srcGreen * bg + dstGreen * fg + 255 >> 8));
						dstBlue = (Byte)((cd3 + c3 >= ro)
							? ro + srcBlue * bg + dstBlue * fg + 255 >> 8
							: c3 / (255 - (srcBlue << 8) / srcAlpha) + (srcBlue * bg + dstBlue * fg + 255 >> 8));

						currentOutput[containerEnabled + 3 * i] = dstRed;
						currentOutput[containerEnabled + 3 * i + 1] = dstGreen;
						currentOutput[containerEnabled + 3 * i + 2] = dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// Blends one packed ARGB color onto the 3-byte RGB destination, again taking the
		/// destination alpha as 255, so the divisor in the second branch stays at least 1.
		/// </summary>
		internal override void ExitDeployment(Byte[] currentOutput, Int32 containerEnabled, Int32 versionHeader, Int32 activeKeywords, Byte[] outputID, Int32 lockMap)
		{
			Byte dstRed, dstGreen, dstBlue;
			Byte srcAlpha = (Byte)((activeKeywords >> 24) & 0xFF);
			Byte srcRed = (Byte)((activeKeywords >> 16) & 0xFF);
			Byte srcGreen = (Byte)((activeKeywords >> 8) & 0xFF);
			Byte srcBlue = (Byte)(activeKeywords & 0xFF);

			Byte alpha, dstAlpha = 255;
			for (int i = 0; i < versionHeader; i++)
			{
				if (outputID[lockMap + i] != 0)
				{
					// The color alpha is scaled by coverage for each pixel. Color alpha 255 at
					// coverage 64 gives (16320 + 255) >> 8 = 64.
					alpha = (Byte)(srcAlpha * outputID[lockMap + i] + 255 >> 8);

					if (alpha != 0)
					{
						dstRed = currentOutput[containerEnabled + 3 * i];
						dstGreen = currentOutput[containerEnabled + 3 * i + 1];
						dstBlue = currentOutput[containerEnabled + 3 * i + 2];

						Byte bg = (Byte)(255 - dstAlpha);
						Byte fg = (Byte)(255 - alpha);

						Int32 c1 = dstRed * alpha;
						Int32 c2 = dstGreen * alpha;
						Int32 c3 = dstBlue * alpha;

						Int32 cd1 = srcRed * dstAlpha;
						Int32 cd2 = srcGreen * dstAlpha;
						Int32 cd3 = srcBlue * dstAlpha;

						Int32 ro = alpha * dstAlpha;

						dstRed = (Byte)((cd1 + c1 >= ro)
							? ro + srcRed * bg + dstRed * fg + 255 >> 8
							: c1 / (255 - (srcRed << 8) / alpha) + (srcRed * bg + dstRed * fg + 255 >> 8));
						dstGreen = (Byte)((cd2 + c2 >= ro)
							? ro + srcGreen * bg + dstGreen * fg + 255 >> 8
							: c2 / (255 - (srcGreen << 8) / alpha) + (srcGreen * bg + dstGreen * fg + 255 >> 8));
						dstBlue = (Byte)((cd3 + c3 >= ro)
							? ro + srcBlue * bg + dstBlue * fg + 255 >> 8
							: c3 / (255 - (srcBlue << 8) / alpha) + (srcBlue * bg + dstBlue * fg + 255 >> 8));

						currentOutput[containerEnabled + 3 * i] = dstRed;
						currentOutput[containerEnabled + 3 * i + 1] = dstGreen;
						currentOutput[containerEnabled + 3 * i + 2] = dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// Blends gray-plus-alpha source pairs onto a 1-byte gray destination held at alpha 255,
		/// running the same two-branch test on the single gray channel.
		/// </summary>
		internal override void CloneCondition(Byte[] currentOutput, Int32 containerEnabled, Int32 versionHeader, Byte[] activeKeywords, Int32 outputID, Byte[] lockMap, Int32 syncObjectInitialized)
		{
			Byte dstGray, srcAlpha, srcGray, dstAlpha = 255;
			for (int i = 0; i < versionHeader; i++)
			{
				if (lockMap[syncObjectInitialized + i] != 0)
				{
					srcGray = activeKeywords[outputID + 2 * i];
					srcAlpha = activeKeywords[outputID + 2 * i + 1];

					if (lockMap[syncObjectInitialized + i] < 255)
					{
						srcAlpha = (Byte)((srcAlpha * lockMap[syncObjectInitialized + i] + 255 >> 8));
					}

					if (srcAlpha != 0)
					{
						dstGray = currentOutput[containerEnabled + i];

						Byte bg = (Byte)(255 - dstAlpha);
						Byte fg = (Byte)(255 - srcAlpha);

						Int32 c1 = dstGray * srcAlpha;
						Int32 cd1 = srcGray * dstAlpha;
						Int32 ro = srcAlpha * dstAlpha;

						// Example: source gray 64 with alpha 255 over destination gray 64 gives c
						// = cd = 16320, below ro = 65025. The result is then 16320 / (255 - 64) =
						// 85 plus a rounding term of 0.
						dstGray = (Byte)((cd1 + c1 >= ro)
							? ro + srcGray * bg + dstGray * fg + 255 >> 8
							: c1 / (255 - (srcGray << 8) / srcAlpha) + (srcGray * bg + dstGray * fg + 255 >> 8));

						currentOutput[containerEnabled + i] = dstGray;
					}
				}
			}
		}

		/// <summary>
		/// Blends one color that carries gray in bits 0 to 7 and alpha in bits 8 to 15 of
		/// activeKeywords, with coverage from outputID at lockMap + i.
		/// </summary>
		internal override void CloneCondition(Byte[] currentOutput, Int32 containerEnabled, Int32 versionHeader, Int32 activeKeywords, Byte[] outputID, Int32 lockMap)
		{
			Byte dstGray;
			Byte srcAlpha = (Byte)((activeKeywords >> 8) & 0xFF);
			Byte srcGray = (Byte)(activeKeywords & 0xFF);

			Byte alpha, dstAlpha = 255;
			for (int i = 0; i < versionHeader; i++)
			{
				if (outputID[lockMap + i] != 0)
				{
					alpha = (Byte)(srcAlpha * outputID[lockMap + i] + 255 >> 8);
					if(alpha != 0)
					{
						dstGray = currentOutput[containerEnabled + i];

						Byte bg = (Byte)(255 - dstAlpha);
						Byte fg = (Byte)(255 - alpha);

						Int32 c1 = dstGray * alpha;
						Int32 cd1 = srcGray * dstAlpha;
						Int32 ro = alpha * dstAlpha;

						// With bg at 0, the first branch reduces to ro + dstGray * fg + 255 >> 8.
						// A full-alpha source of gray 255 therefore saturates the pixel to 255.
						dstGray = (Byte)((cd1 + c1 >= ro)
							? ro + srcGray * bg + dstGray * fg + 255 >> 8
							: c1 / (255 - (srcGray << 8) / alpha) + (srcGray * bg + dstGray * fg + 255 >> 8));

						currentOutput[containerEnabled + i] = dstGray;
					}

				}
			}
		}
	}
}
