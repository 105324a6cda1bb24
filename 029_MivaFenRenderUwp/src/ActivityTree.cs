/*
 * Composites a run of versionHeader source pixels onto a destination buffer at half strength,
 * scaling each pixel by a coverage byte read from a separate mask array at its own offset plus i.
 * Each overload pairs one destination pixel layout with either a source span, read at its offset
 * plus i times the pixel size, or one packed color that applies to the whole run. Packed Int32
 * ARGB and 4-byte RGBA destinations go through DeleteLine, 1-byte gray through CloneCondition,
 * 2-byte gray-plus-alpha through UnregisterView and 3-byte RGB through ExitDeployment. Every
 * overload halves the source alpha before blending. Every overload also skips pixels whose
 * effective alpha ends at zero and changes the destination in place.
 */
using System;

namespace MivaFen.Render.Uwp
{
	internal class ActivityTree : TemplateEditor
	{
		/// <summary>
		/// Blends packed ARGB Int32 source pixels, read from activeKeywords at outputID + i, onto
		/// packed ARGB destination pixels at containerEnabled + i, with one coverage byte per pixel
		/// taken from lockMap at syncObjectInitialized + i.
		/// </summary>
		internal override void DeleteLine(Int32[] currentOutput, Int32 containerEnabled, Int32 versionHeader, Int32[] activeKeywords, Int32 outputID, Byte[] lockMap, Int32 syncObjectInitialized)
		{
			Byte dstAlpha, dstRed, dstGreen, dstBlue, srcRed, srcGreen, srcBlue, srcAlpha;
			Double opacity, combined, inverse;
			for (int i = 0; i < versionHeader; i++)
			{
				// Scales the source alpha by coverage, adding 255 before the shift to round the
				// division by 256. Alpha 255 at coverage 255 gives (65025 + 255) >> 8 = 255, and
				// zero coverage always gives (0 + 255) >> 8 = 0, so masked-out pixels drop to the
				// skip below.
				srcAlpha = (Byte)((((activeKeywords[outputID + i] >> 24) & 0xFF) * lockMap[syncObjectInitialized + i] + 255) >> 8);
				// Halving limits the effective alpha to 127, so a fully covered opaque source gets
				// a weight of only about 127 / 255 ≈ 0.498.
				srcAlpha /= 2;

				if (srcAlpha != 0)
				{
					if (srcAlpha == 255)
					{
						currentOutput[containerEnabled + i] = activeKeywords[outputID + i];
					}
					else
					{
						srcRed = (Byte)((activeKeywords[outputID + i] >> 16) & 0xFF);
						srcGreen = (Byte)((activeKeywords[outputID + i] >> 8) & 0xFF);
						srcBlue = (Byte)(activeKeywords[outputID + i] & 0xFF);

						dstAlpha = (Byte)((currentOutput[containerEnabled + i] >> 24) & 0xFF);
						dstRed = (Byte)((currentOutput[containerEnabled + i] >> 16) & 0xFF);
						dstGreen = (Byte)((currentOutput[containerEnabled + i] >> 8) & 0xFF);
						dstBlue = (Byte)(currentOutput[containerEnabled + i] & 0xFF);

						opacity = srcAlpha / 255.0;

						// A destination that is not fully opaque takes a new alpha by the over
						// rule a + b - a*b. The source weight is then divided by that combined
						// alpha, so the color mix is measured against the resulting coverage.
						// Combined cannot be zero here, because opacity is above zero. Example:
						// destination alpha 0 with opacity 0.4 gives combined 0.4 and weight 1, so
						// the pixel takes the source color outright.
						if (dstAlpha != 0xFF)
						{
							combined = dstAlpha / 255.0;
							combined = combined + opacity - combined * opacity;
							dstAlpha = (Byte)(combined * 255);

							opacity /= combined;
						}

						// Each channel becomes dst * (1 - w) + src * w, and the Byte cast
						// truncates toward zero. Destination 200 and source 100 at weight 0.5 give
						// 150.
						inverse = 1 - opacity;

						dstBlue = (Byte)(dstBlue * inverse + srcBlue * opacity);
						dstGreen = (Byte)(dstGreen * inverse + srcGreen * opacity);
						dstRed = (Byte)(dstRed * inverse + srcRed * opacity);
						// Repacks the channels as ARGB. An alpha of 128 or more shifted into bits
						// 24 to 31 makes a negative Int32, and adding the lower channels to it
						// still gives the same bit pattern as OR-ing them.
						currentOutput[containerEnabled + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// Blends one packed ARGB color from activeKeywords over packed ARGB destination pixels.
		/// The color is unpacked once before the loop, and only the coverage bytes in outputID,
		/// starting at lockMap, change per pixel.
		/// </summary>
		internal override void DeleteLine(Int32[] currentOutput, Int32 containerEnabled, Int32 versionHeader, Int32 activeKeywords, Byte[] outputID, Int32 lockMap)
		{
			Byte dstAlpha, dstRed, dstGreen, dstBlue;
			Byte srcAlpha = (Byte)((activeKeywords >> 24) & 0xFF);
			Byte alpha;
			Byte srcRed = (Byte)((activeKeywords >> 16) & 0xFF);
			Byte srcGreen = (Byte)((activeKeywords >> 8) & 0xFF);
			Byte srcBlue = (Byte)(activeKeywords & 0xFF);

			Double opacity, inverse, combined;
			for (int i = 0; i < versionHeader; i++)
			{
				// Zero coverage rounds to 0 and the pixel is skipped. Full coverage of an opaque
				// color gives 255, which halving lowers to 127.
				alpha = (Byte)((srcAlpha * outputID[lockMap + i] + 255) >> 8);
				alpha /= 2;

				if (alpha != 0)
				{
					if (alpha == 255)
					{
						currentOutput[containerEnabled + i] = activeKeywords;
					}
					else
					{
						dstAlpha = (Byte)((currentOutput[containerEnabled + i] >> 24) & 0xFF);
						dstRed = (Byte)((currentOutput[containerEnabled + i] >> 16) & 0xFF);
						dstGreen = (Byte)((currentOutput[containerEnabled + i] >> 8) & 0xFF);
						dstBlue = (Byte)(currentOutput[containerEnabled + i] & 0xFF);

						opacity = alpha / 255.0;

						if (dstAlpha != 0xFF)
						{
							combined = dstAlpha / 255.0;
							combined = combined + opacity - combined * opacity;
							// Truncating combined * 255 drops the fraction. For example, a
							// combined alpha of 0.5 is stored as 127, not 128.
							dstAlpha = (Byte)(combined * 255);

							opacity /= combined;
						}

						inverse = 1 - opacity;

						dstBlue = (Byte)(dstBlue * inverse + srcBlue * opacity);
						dstGreen = (Byte)(dstGreen * inverse + srcGreen * opacity);
						dstRed = (Byte)(dstRed * inverse + srcRed * opacity);
						currentOutput[containerEnabled + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// Blends 4-byte source pixels onto 4-byte destination pixels, each stored in R, G, B, A
		/// byte order at offset + 4 * i. Coverage is tested before any source byte is read, and a
		/// zero mask byte leaves the pixel as it was.
		/// </summary>
		internal override void DeleteLine(Byte[] currentOutput, Int32 containerEnabled, Int32 versionHeader, Byte[] activeKeywords, Int32 outputID, Byte[] lockMap, Int32 syncObjectInitialized)
		{
			Byte dstAlpha, dstRed, dstGreen, dstBlue, srcGreen, srcRed, srcBlue, srcAlpha;
			Double opacity, combined, inverse;
			for (int i = 0; i < versionHeader; i++)
			{
				if (lockMap[syncObjectInitialized + i] != 0)
				{
					srcAlpha = activeKeywords[outputID + 4 * i + 3];
					srcAlpha /= 2;

					if (srcAlpha != 0)
					{
						srcRed = activeKeywords[outputID + 4 * i];
						srcGreen = activeKeywords[outputID + 4 * i + 1];
						srcBlue = activeKeywords[outputID + 4 * i + 2];

						dstRed = currentOutput[containerEnabled + 4 * i];
						dstGreen = currentOutput[containerEnabled + 4 * i + 1];
						dstBlue = currentOutput[containerEnabled + 4 * i + 2];
						dstAlpha = currentOutput[containerEnabled + 4 * i + 3];

						// Coverage and halved alpha are combined in floating point rather than by
						// the shift used in the packed overloads. Coverage 255 with source alpha
						// 200, halved to 100, gives 25500 / 65025 ≈ 0.392.
						opacity = lockMap[syncObjectInitialized + i] * srcAlpha / 255.0 / 255.0;

						if (dstAlpha != 0xFF)
						{
							combined = dstAlpha / 255.0;
							combined = combined + opacity - combined * opacity;
							dstAlpha = (Byte)(combined * 255);

							opacity /= combined;
						}

						inverse = 1 - opacity;

						dstGreen = (Byte)(dstGreen * inverse + srcGreen * opacity);
						dstBlue = (Byte)(dstBlue * inverse + srcBlue * opacity);
						dstRed = (Byte)(dstRed * inverse + srcRed * opacity);
						// All four bytes are written back. The alpha byte changes only when the
						// destination was translucent, because otherwise dstAlpha keeps its value
						// 255.
						currentOutput[containerEnabled + 4 * i] = dstRed;
						currentOutput[containerEnabled + 4 * i + 1] = dstGreen;
						currentOutput[containerEnabled + 4 * i + 2] = dstBlue;
						currentOutput[containerEnabled + 4 * i + 3] = dstAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Blends one packed ARGB color over 4-byte RGBA destination pixels, using the coverage
		/// bytes in outputID starting at lockMap.
		/// </summary>
		internal override void DeleteLine(Byte[] currentOutput, Int32 containerEnabled, Int32 versionHeader, Int32 activeKeywords, Byte[] outputID, Int32 lockMap)
		{
			Byte dstAlpha, dstRed, dstGreen, dstBlue, srcAlpha;
			Byte srcRed = (Byte)((activeKeywords >> 16) & 0xFF);
			Byte srcGreen = (Byte)((activeKeywords >> 8) & 0xFF);
			Byte srcBlue = (Byte)(activeKeywords & 0xFF);

			Double opacity, inverse, combined;
			for (int i = 0; i < versionHeader; i++)
			{
				if (outputID[lockMap + i] != 0)
				{
					// The alpha is extracted again for each pixel because the masked value
					// computed below overwrites srcAlpha. Reusing it would compound coverage from
					// earlier pixels.
					srcAlpha = (Byte)((activeKeywords >> 24) & 0xFF);
					srcAlpha /= 2;
					if (srcAlpha != 0)
					{
						// Here the alpha is halved before coverage is applied, the reverse of the
						// packed overloads. Alpha 255 halves to 127, and coverage 128 then gives
						// (16256 + 255) >> 8 = 64.
						srcAlpha = (Byte)((((srcAlpha * outputID[lockMap + i]) + 255) >> 8));

						if (srcAlpha == 255)
						{
							currentOutput[containerEnabled + 4 * i] = srcRed;
							currentOutput[containerEnabled + 4 * i + 1] = srcGreen;
							currentOutput[containerEnabled + 4 * i + 2] = srcBlue;
							currentOutput[containerEnabled + 4 * i + 3] = srcAlpha;
						}
						else
						{
							dstRed = currentOutput[containerEnabled + 4 * i];
							dstGreen = currentOutput[containerEnabled + 4 * i + 1];
							dstBlue = currentOutput[containerEnabled + 4 * i + 2];
							dstAlpha = currentOutput[containerEnabled + 4 * i + 3];

							opacity = srcAlpha / 255.0;

							if (dstAlpha != 0xFF)
							{
								combined = dstAlpha / 255.0;
								combined = combined + opacity - combined * opacity;
								dstAlpha = (Byte)(combined * 255);

								opacity /= combined;
							}

							inverse = 1 - opacity;

							dstBlue = (Byte)(dstBlue * inverse + srcBlue * opacity);
							dstGreen = (Byte)(dstGreen * inverse + srcGreen * opacity);
							dstRed = (Byte)(dstRed * inverse + srcRed * opacity);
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
		/// Blends gray-plus-alpha source pairs (gray at 2 * i, alpha at 2 * i + 1) onto a gray
		/// destination of one byte per pixel. The destination has no alpha, so it is blended as
		/// opaque and no combined-alpha step runs.
		/// </summary>
		internal override void CloneCondition(Byte[] currentOutput, Int32 containerEnabled, Int32 versionHeader, Byte[] activeKeywords, Int32 outputID, Byte[] lockMap, Int32 syncObjectInitialized)
		{
			Byte dstGray, srcAlpha, srcGray;
			Double opacity, inverse;
			for (int i = 0; i < versionHeader; i++)
			{
				if (lockMap[syncObjectInitialized + i] != 0)
				{
					srcAlpha = activeKeywords[outputID + 2 * i + 1];
					srcAlpha /= 2;

					if (srcAlpha != 0)
					{
						srcGray = activeKeywords[outputID + 2 * i];
						dstGray = currentOutput[containerEnabled + i];

						// Example: coverage 128 with source alpha 255, halved to 127, gives 16256
						// / 65025 ≈ 0.25. A source gray of 0 over a destination gray of 200 then
						// becomes 150.
						opacity = lockMap[syncObjectInitialized + i] * srcAlpha / 255.0 / 255.0;

						inverse = 1 - opacity;

						dstGray = (Byte)(dstGray * inverse + srcGray * opacity); 
						currentOutput[containerEnabled + i] = dstGray;
					}
				}
			}
		}

		/// <summary>
		/// Same gray blend for one color that carries gray in its low byte and alpha in bits 8 to
		/// 15 of activeKeywords. The coverage bytes come from outputID at lockMap + i.
		/// </summary>
		internal override void CloneCondition(Byte[] currentOutput, Int32 containerEnabled, Int32 versionHeader, Int32 activeKeywords, Byte[] outputID, Int32 lockMap)
		{
			Byte dstGray, alpha;
			Byte srcAlpha = (Byte)((activeKeywords >> 8) & 0xFF);
			Byte srcGray = (Byte)(activeKeywords & 0xFF);

			Double opacity, inverse;
			for (int i = 0; i < versionHeader; i++)
			{
				if (outputID[lockMap + i] != 0)
				{
					alpha = (Byte)(srcAlpha / 2);

					if (alpha != 0)
					{
						dstGray = currentOutput[containerEnabled + i];

						// The halved color alpha is scaled by this pixel's coverage, as in the
						// span overload. Coverage 255 with color alpha 255 gives 127 / 255 ≈
						// 0.498.
						opacity = outputID[lockMap + i] * alpha / 255.0 / 255.0;

						inverse = 1 - opacity;

						dstGray = (Byte)(dstGray * inverse + srcGray * opacity);
						currentOutput[containerEnabled + i] = dstGray;
					}
				}
			}
		}

		/// <summary>
		/// Blends gray-plus-alpha source pairs onto a destination with the same 2-byte layout. The
		/// destination alpha is updated by the over rule and written back next to the gray.
		/// </summary>
		internal override void UnregisterView(Byte[] currentOutput, Int32 containerEnabled, Int32 versionHeader, Byte[] activeKeywords, Int32 outputID, Byte[] lockMap, Int32 syncObjectInitialized)
		{
			Byte dstGray, dstAlpha, srcAlpha, srcGray;
			Double opacity, inverse, combined;
			for (int i = 0; i < versionHeader; i++)
			{
				if (lockMap[syncObjectInitialized + i] != 0)
				{
					srcAlpha = activeKeywords[outputID + 2 * i + 1];
					srcAlpha /= 2;
					if (srcAlpha != 0)
					{
						srcGray = activeKeywords[outputID + 2 * i];
						dstGray = currentOutput[containerEnabled + 2 * i];
						dstAlpha = currentOutput[containerEnabled + 2 * i + 1];

						opacity = lockMap[syncObjectInitialized + i] * srcAlpha / 255.0 / 255.0;

						// Example: destination alpha 0 with opacity 0.25 gives combined 0.25,
						// stored as (Byte)63.75 = 63. The source weight becomes 1, so the gray is
						// replaced by the source gray.
						if (dstAlpha != 0xFF)
						{
							combined = dstAlpha / 255.0;
							combined = combined + opacity - combined * opacity;
							dstAlpha = (Byte)(combined * 255);

							opacity /= combined;
						}

						inverse = 1 - opacity;

						dstGray = (Byte)(dstGray * inverse + srcGray * opacity);
						currentOutput[containerEnabled + 2 * i] = dstGray;
						currentOutput[containerEnabled + 2 * i + 1] = dstAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Single-color form of the gray-plus-alpha blend, which takes gray from bits 0 to 7 and
		/// alpha from bits 8 to 15 of activeKeywords.
		/// </summary>
		internal override void UnregisterView(Byte[] currentOutput, Int32 containerEnabled, Int32 versionHeader, Int32 activeKeywords, Byte[] outputID, Int32 lockMap)
		{
			Byte dstGray, dstAlpha, alpha;
			Byte srcAlpha = (Byte)((activeKeywords >> 8) & 0xFF);
			Byte srcGray = (Byte)(activeKeywords & 0xFF);

			Double opacity, inverse, combined;
			for (int i = 0; i < versionHeader; i++)
			{
				if (outputID[lockMap + i] != 0)
				{
					alpha = (Byte)(srcAlpha / 2);

					if (alpha != 0)
					{
						dstGray = currentOutput[containerEnabled + 2 * i];
						dstAlpha = currentOutput[containerEnabled + 2 * i + 1];

						opacity = outputID[lockMap + i] * alpha / 255.0 / 255.0;

						if (dstAlpha != 0xFF)
						{
							combined = dstAlpha / 255.0;
							combined = combined + opacity - combined * opacity;
							dstAlpha = (Byte)(combined * 255);

							opacity /= combined;
						}

						inverse = 1 - opacity;

						dstGray = (Byte)(dstGray * inverse + srcGray * opacity);
						currentOutput[containerEnabled + 2 * i] = dstGray;
						currentOutput[containerEnabled + 2 * i + 1] = dstAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Blends 4-byte RGBA source pixels onto a 3-byte RGB destination, so the source index
		/// steps by 4 * i and the destination index by 3 * i. With no destination alpha, the pixel
		/// is treated as opaque and only the color mix applies.
		/// </summary>
		internal override void ExitDeployment(Byte[] currentOutput, Int32 containerEnabled, Int32 versionHeader, Byte[] activeKeywords, Int32 outputID, Byte[] lockMap, Int32 syncObjectInitialized)
		{
			Byte dstRed, dstGreen, dstBlue, srcAlpha, srcRed, srcGreen, srcBlue;
			Double opacity, inverse;
			for (int i = 0; i < versionHeader; i++)
			{
				if (lockMap[syncObjectInitialized + i] != 0)
				{
					srcAlpha = activeKeywords[outputID + 4 * i + 3];
					srcAlpha /= 2;
					if (srcAlpha != 0)
					{
						srcRed = activeKeywords[outputID + 4 * i];
						srcGreen = activeKeywords[outputID + 4 * i + 1];
						srcBlue = activeKeywords[outputID + 4 * i + 2];

						dstRed = currentOutput[containerEnabled + 3 * i];
						dstGreen = currentOutput[containerEnabled + 3 * i + 1];
						dstBlue = currentOutput[containerEnabled + 3 * i + 2];

						// The fourth source byte is used only for this weight and is never copied,
						// because the destination has no slot for it.
						opacity = lockMap[syncObjectInitialized + i] * srcAlpha / 255.0 / 255.0;
						inverse = 1 - opacity;

						dstBlue = (Byte)(dstBlue * inverse + srcBlue * opacity);
						dstGreen = (Byte)(dstGreen * inverse + srcGreen * opacity);
						dstRed = (Byte)(dstRed * inverse + srcRed * opacity);

						currentOutput[containerEnabled + 3 * i] = dstRed;
						currentOutput[containerEnabled + 3 * i + 1] = dstGreen;
						currentOutput[containerEnabled + 3 * i + 2] = dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// Blends one packed ARGB color over 3-byte RGB destination pixels. The alpha comes from
		/// bits 24 to 31, and coverage comes from outputID at lockMap + i.
		/// </summary>
		internal override void ExitDeployment(Byte[] currentOutput, Int32 containerEnabled, Int32 versionHeader, Int32 activeKeywords, Byte[] outputID, Int32 lockMap)
		{
			Byte dstRed, dstGreen, dstBlue, alpha;
			Byte srcAlpha = (Byte)((activeKeywords >> 24) & 0xFF);
			Byte srcRed = (Byte)((activeKeywords >> 16) & 0xFF);
			Byte srcGreen = (Byte)((activeKeywords >> 8) & 0xFF);
			Byte srcBlue = (Byte)(activeKeywords & 0xFF);

			Double opacity, inverse;
			for (int i = 0; i < versionHeader; i++)
			{
				if (outputID[lockMap + i] != 0)
				{
					alpha = (Byte)(srcAlpha / 2);
					if (alpha != 0)
					{
						dstRed = currentOutput[containerEnabled + 3 * i];
						dstGreen = currentOutput[containerEnabled + 3 * i + 1];
						dstBlue = currentOutput[containerEnabled + 3 * i + 2];

						// Coverage 255 with color alpha 255 gives 255 * 127 / 65025 ≈ 0.498.
						// Destination 0 under source 255 then ends at 127.
						opacity = outputID[lockMap + i] * alpha / 255.0 / 255.0;
						inverse = 1 - opacity;

						dstBlue = (Byte)(dstBlue * inverse + srcBlue * opacity);
						dstGreen = (Byte)(dstGreen * inverse + srcGreen * opacity);
						dstRed = (Byte)(dstRed * inverse + srcRed * opacity);

						currentOutput[containerEnabled + 3 * i] = dstRed;
						currentOutput[containerEnabled + 3 * i + 1] = dstGreen;
						currentOutput[containerEnabled + 3 * i + 2] = dstBlue;
					}
				}
			}
		}
	}
}
