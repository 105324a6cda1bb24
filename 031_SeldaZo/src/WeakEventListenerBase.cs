/*
 * Blends a run of count pixels into a destination buffer in place, weighting each pixel by its
 * coverage byte and taking color either from a source buffer or from one packed fill color.
 * Overloads cover five layouts: packed Int32 pixels with alpha in bits 24–31, four-byte R, G, B,
 * A, three-byte R, G, B, two-byte gray plus alpha, and one-byte gray. A zero coverage leaves a
 * pixel unchanged. EmulatorDictionary mixes with source-over weights in double arithmetic, while
 * PluginService applies a two-branch color-burn formula with 8-bit integer rounding. Neither class
 * keeps state between calls, and offsets count array elements, not pixels.
 */
using System;
using System.Runtime.CompilerServices;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Rendering.Core.Fonts;

namespace SeldaZo
{
	/// <summary>
	/// Composites with ordinary unpremultiplied source-over. When the destination is opaque, a
	/// channel becomes D·(1−o)+S·o. Otherwise the result alpha is A = Da+o−Da·o, and the color
	/// weight o/A gives (S·o+D·Da·(1−o))/A, because A−o = Da·(1−o). Byte conversions truncate
	/// rather than round.
	/// </summary>
	internal class EmulatorDictionary : BookmarkHelper
	{
		#region Public Constructors

		public EmulatorDictionary()
		{
		}

		#endregion Public Constructors

		#region Internal Methods

		internal override void AllocatePlugin(System.Int32[] destination, System.Int32 destinationOffset, System.Int32 count, System.Int32[] source, System.Int32 sourceOffset, System.Byte[] coverage, System.Int32 coverageOffset)
		{
			System.Byte alpha, red, green, blue, sA, sR, sG, sB;
			System.Int32 index = 0;
			System.Double opacity, remainder, combined;

			while (index < count)
			{
				// (a·c+255)>>8 scales the source alpha by coverage: 255 and 255 give 255, 128 and
				// 255 give 128, and a zero in either gives 0, which leaves the pixel unchanged.
				sA = (System.Byte)(((source[sourceOffset + index] >> 24) & 0xFF) * coverage[coverageOffset + index] + 0xFF >> 8);

				if (sA != 0)
				{
					// Full effective alpha replaces the pixel outright, source alpha byte
					// included, without reading the destination.
					if (sA == 0xFF)
					{
						destination[destinationOffset + index] = source[sourceOffset + index];
					}
					else
					{
						// Source colors are needed only on the partial path, so they are unpacked
						// after the fast-path test.
						sR = (System.Byte)((source[sourceOffset + index] >> 16) & 0xFF);
						sG = (System.Byte)((source[sourceOffset + index] >> 8) & 0xFF);
						sB = (System.Byte)(source[sourceOffset + index] & 0xFF);

						alpha = (Byte)((destination[destinationOffset + index] >> 24) & 0xFF);
						red = (Byte)((destination[destinationOffset + index] >> 16) & 0xFF);
						green = (Byte)((destination[destinationOffset + index] >> 8) & 0xFF);
						blue = (Byte)(destination[destinationOffset + index] & 0xFF);

						opacity = sA / 255d;

						// Only a translucent destination needs the combined alpha; an opaque one
						// keeps alpha 255 and the plain weights. With destination alpha 0,
						// combined equals opacity, so the weight becomes 1 and the colors are
						// copied from the source.
						if (alpha != 0xFF)
						{
							combined = (alpha / 255d);
							combined = combined + opacity - combined * opacity;

							alpha = (System.Byte)(combined * 255d);
							// combined is never below opacity, which is above zero on this path,
							// so the division cannot be by zero.
							opacity /= combined;
						}

						remainder = 1d - opacity;

						// Example with an opaque destination: red 0 under source red 200 at alpha
						// 128 gives 200·128/255 ≈ 100.4, stored as 100.
						blue = (System.Byte)(blue * remainder + sB * opacity);
						green = (System.Byte)(green * remainder + sG * opacity);
						red = (System.Byte)(red * remainder + sR * opacity);

						// The channel fields do not overlap, so addition packs them like a bitwise
						// or; an alpha of 128 or more lands in the sign bit.
						destination[destinationOffset + index] = (alpha << 24) + (red << 16) + (green << 8) + blue;
					}
				}

				index++;
			}
		}

		/// <summary>
		/// Same blend with one packed fill color for every pixel. The effective alpha reaches 255
		/// only when both fill alpha and coverage are 255, since that needs a·c ≥ 65025.
		/// </summary>
		internal override void AllocatePlugin(System.Int32[] destination, System.Int32 destinationOffset, System.Int32 count, System.Int32 fillColor, System.Byte[] coverage, System.Int32 coverageOffset)
		{
			System.Byte alpha, red, green, blue, mask;
			System.Byte sA = (System.Byte)((fillColor >> 24) & 0xFF);
			System.Byte sR = (System.Byte)((fillColor >> 16) & 0xFF);
			System.Byte sG = (System.Byte)((fillColor >> 8) & 0xFF);
			System.Byte sB = (System.Byte)(fillColor & 0xFF);

			System.Int32 index = 0;
			System.Double opacity, remainder, combined;

			while (index < count)
			{
				mask = (System.Byte)(sA * coverage[coverageOffset + index] + 0xFF >> 8);

				// Zero effective alpha, from a zero fill alpha or zero coverage, skips the pixel.
				if (mask != 0)
				{
					if (mask == 0xFF)
					{
						destination[destinationOffset + index] = (Int32)fillColor;
					}
					else
					{
						alpha = (System.Byte)((destination[destinationOffset + index] >> 24) & 0xFF);
						red = (System.Byte)((destination[destinationOffset + index] >> 16) & 0xFF);
						green = (System.Byte)((destination[destinationOffset + index] >> 8) & 0xFF);
						blue = (System.Byte)(destination[destinationOffset + index] & 0xFF);

						opacity = mask / 255d;

						if (alpha != 0xFF)
						{
							combined = (alpha / 255d);
							combined = combined + opacity - combined * opacity;

							alpha = (System.Byte)(combined * 255d);
							opacity /= combined;
						}

						remainder = 1d - opacity;

						blue = (System.Byte)(blue * remainder + sB * opacity);
						green = (System.Byte)(green * remainder + sG * opacity);
						red = (System.Byte)(red * remainder + sR * opacity);

						destination[destinationOffset + index] = (alpha << 24) + (red << 16) + (green << 8) + blue;
					}
				}

				index++;
			}
		}

		/// <summary>
		/// Byte-buffer variant in which each pixel is four bytes in R, G, B, A order. Offsets count
		/// bytes, coverage is indexed per pixel, and zero coverage is tested before the source is
		/// read. There is no full-opacity shortcut.
		/// </summary>
		internal override void AllocatePlugin(System.Byte[] destination, System.Int32 destinationOffset, System.Int32 count, System.Byte[] source, System.Int32 sourceOffset, System.Byte[] coverage, System.Int32 coverageOffset)
		{
			System.Byte alpha, red, green, blue, sA, sR, sG, sB;
			System.Int32 index = 0;
			System.Double opacity, remainder, combined;

			while (index < count)
			{
				if (coverage[coverageOffset + index] != 0)
				{
					sA = (System.Byte)(source[sourceOffset + (index * 4) + 3]);

					if (sA != 0)
					{
						sR = (System.Byte)(source[sourceOffset + (index * 4)]);
						sG = (System.Byte)(source[sourceOffset + (index * 4) + 1]);
						sB = (System.Byte)(source[sourceOffset + (index * 4) + 2]);

						red = destination[destinationOffset + (index * 4)];
						green = destination[destinationOffset + (index * 4) + 1];
						blue = destination[destinationOffset + (index * 4) + 2];
						alpha = destination[destinationOffset + (index * 4) + 3];

						// Coverage and source alpha multiply into one weight. 255 and 255 give
						// 1.0, so the remainder is 0 and the source colors are copied; 128 and 255
						// give about 0.502.
						opacity = (coverage[coverageOffset + index] * sA / 255d) / 255d;

						if (alpha != 0xFF)
						{
							combined = (alpha / 255d);
							combined = combined + opacity - combined * opacity;

							alpha = (System.Byte)(combined * 255d);
							opacity /= combined;
						}

						remainder = 1d - opacity;

						blue = (System.Byte)(blue * remainder + sB * opacity);
						green = (System.Byte)(green * remainder + sG * opacity);
						red = (System.Byte)(red * remainder + sR * opacity);

						destination[destinationOffset + (index * 4)] = red;
						destination[destinationOffset + (index * 4) + 1] = green;
						destination[destinationOffset + (index * 4) + 2] = blue;
						destination[destinationOffset + (index * 4) + 3] = alpha;
					}
				}

				index++;
			}
		}

		/// <summary>
		/// Fill variant for four-byte R, G, B, A pixels; the fill alpha comes from bits 24–31 and
		/// the colors from the lower three bytes.
		/// </summary>
		internal override void AllocatePlugin(System.Byte[] destination, System.Int32 destinationOffset, System.Int32 count, System.Int32 fillColor, System.Byte[] coverage, System.Int32 coverageOffset)
		{
			System.Byte alpha, red, green, blue, mask;
			System.Byte sR = (System.Byte)((fillColor >> 16) & 0xFF);
			System.Byte sG = (System.Byte)((fillColor >> 8) & 0xFF);
			System.Byte sB = (System.Byte)(fillColor & 0xFF);

			System.Int32 index = 0;
			System.Double opacity, remainder, combined;

			while (index < count)
			{
				if (coverage[coverageOffset + index] != 0)
				{
					// Re-read for each covered pixel because the coverage scaling below overwrites
					// mask.
					mask = (System.Byte)((fillColor >> 24) & 0xFF);

					if (mask != 0)
					{
						mask = (System.Byte)(mask * coverage[coverageOffset + index] + 0xFF >> 8);

						// Reached only when fill alpha and coverage are both 255, so the stored
						// alpha byte is 255.
						if (mask == 0xFF)
						{
							destination[destinationOffset + (index * 4)] = sR;
							destination[destinationOffset + (index * 4) + 1] = sG;
							destination[destinationOffset + (index * 4) + 2] = sB;
							destination[destinationOffset + (index * 4) + 3] = mask;
						}
						else
						{
							red = destination[destinationOffset + (index * 4)];
							green = destination[destinationOffset + (index * 4) + 1];
							blue = destination[destinationOffset + (index * 4) + 2];
							alpha = destination[destinationOffset + (index * 4) + 3];

							opacity = mask / 255d;

							if (alpha != 0xFF)
							{
								combined = (alpha / 255d);
								combined = combined + opacity - combined * opacity;

								alpha = (System.Byte)(combined * 255d);
								opacity /= combined;
							}

							remainder = 1d - opacity;

							blue = (System.Byte)(blue * remainder + sB * opacity);
							green = (System.Byte)(green * remainder + sG * opacity);
							red = (System.Byte)(red * remainder + sR * opacity);

							destination[destinationOffset + (index * 4)] = red;
							destination[destinationOffset + (index * 4) + 1] = green;
							destination[destinationOffset + (index * 4) + 2] = blue;
							destination[destinationOffset + (index * 4) + 3] = alpha;
						}
					}
				}

				index++;
			}
		}

		/// <summary>
		/// Gray destination of one byte per pixel with a two-byte source of gray then alpha. The
		/// destination has no alpha, so the gray is a straight mix D·(1−w)+G·w with w =
		/// coverage·alpha/255/255.
		/// </summary>
		internal override void RegisterTemplate(System.Byte[] destination, System.Int32 destinationOffset, System.Int32 count, System.Byte[] source, System.Int32 sourceOffset, System.Byte[] coverage, System.Int32 coverageOffset)
		{
			System.Byte gray, sV;
			System.Int32 index = 0;

			while (index < count)
			{
				if (coverage[coverageOffset + index] != 0)
				{
					sV = (System.Byte)(source[sourceOffset + (index * 2) + 1]);

					if (sV != 0)
					{
						gray = (System.Byte)(source[sourceOffset + (index * 2)]);

						// Example: destination 0, source gray 200, alpha 255 and coverage 128 give
						// w ≈ 0.502 and a result of 100.
						destination[destinationOffset + index] = (System.Byte)(destination[destinationOffset + index] * (1d - ((coverage[coverageOffset + index] * sV / 255d) / 255d)) + gray * ((coverage[coverageOffset + index] * sV / 255d) / 255d));
					}
				}

				index++;
			}
		}

		/// <summary>
		/// Fill variant for one-byte gray: bits 8–15 of fillColor act as the opacity and bits 0–7
		/// as the gray level; bits above 15 are ignored.
		/// </summary>
		internal override void RegisterTemplate(System.Byte[] destination, System.Int32 destinationOffset, System.Int32 count, System.Int32 fillColor, System.Byte[] coverage, System.Int32 coverageOffset)
		{
			System.Byte sV = (System.Byte)((fillColor >> 8) & 0xFF);
			System.Byte gray = (System.Byte)(fillColor & 0xFF);

			System.Int32 index = 0;

			while (index < count)
			{
				// A zero fill opacity leaves every pixel untouched.
				if (coverage[coverageOffset + index] != 0 && sV != 0)
				{
					destination[destinationOffset + index] = (System.Byte)(destination[destinationOffset + index] * (1d - ((coverage[coverageOffset + index] * sV / 255d) / 255d)) + gray * ((coverage[coverageOffset + index] * sV / 255d) / 255d));
				}

				index++;
			}
		}

		/// <summary>
		/// Two-byte gray-plus-alpha pixels in both buffers, blended like the four-byte variant but
		/// with a single color channel; the new alpha is written beside the gray byte.
		/// </summary>
		internal override void UnregisterPane(System.Byte[] destination, System.Int32 destinationOffset, System.Int32 count, System.Byte[] source, System.Int32 sourceOffset, System.Byte[] coverage, System.Int32 coverageOffset)
		{
			System.Byte color, alpha, sV;
			System.Int32 index = 0;
			System.Double opacity, remainder, combined;

			while (index < count)
			{
				if (coverage[coverageOffset + index] != 0)
				{
					sV = (System.Byte)(source[sourceOffset + (index * 2) + 1]);

					if (sV != 0)
					{
						color = destination[destinationOffset + (index * 2)];
						alpha = destination[destinationOffset + (index * 2) + 1];

						// Weight from coverage and source alpha; e.g. 255 and 128 give about
						// 0.502.
						opacity = (coverage[coverageOffset + index] * sV / 255d) / 255d;

						// The combined-alpha step matches the four-byte variant, so a fully
						// transparent destination takes the source gray unchanged.
						if (alpha != 0xFF)
						{
							combined = (alpha / 255d);
							combined = combined + opacity - combined * opacity;

							alpha = (System.Byte)(combined * 255d);
							opacity /= combined;
						}

						remainder = 1d - opacity;

						color = (System.Byte)(color * remainder + source[sourceOffset + (index * 2)] * opacity);

						destination[destinationOffset + (index * 2)] = color;
						destination[destinationOffset + (index * 2) + 1] = alpha;
					}
				}

				index++;
			}
		}

		/// <summary>
		/// Fill variant of the gray-plus-alpha blend, with opacity in bits 8–15 and gray in bits
		/// 0–7.
		/// </summary>
		internal override void UnregisterPane(System.Byte[] destination, System.Int32 destinationOffset, System.Int32 count, System.Int32 fillColor, System.Byte[] coverage, System.Int32 coverageOffset)
		{
			System.Byte color, alpha;
			System.Byte sV = (System.Byte)((fillColor >> 8) & 0xFF);
			System.Byte gray = (System.Byte)(fillColor & 0xFF);

			System.Int32 index = 0;
			System.Double opacity, remainder, combined;

			while (index < count)
			{
				if (coverage[coverageOffset + index] != 0 && sV != 0)
				{
					color = destination[destinationOffset + (index * 2)];
					alpha = destination[destinationOffset + (index * 2) + 1];

					opacity = (coverage[coverageOffset + index] * sV / 255d) / 255d;

					if (alpha != 0xFF)
					{
						combined = (alpha / 255d);
						combined = combined + opacity - combined * opacity;

						alpha = (System.Byte)(combined * 255d);
						opacity /= combined;
					}

					remainder = 1d - opacity;

					color = (System.Byte)(color * remainder + gray * opacity);

					destination[destinationOffset + (index * 2)] = color;
					destination[destinationOffset + (index * 2) + 1] = alpha;
				}

				index++;
			}
		}

		/// <summary>
		/// Mixes four-byte R, G, B, A source pixels into a three-byte R, G, B destination. With no
		/// destination alpha, each channel is D·(1−w)+S·w and no combined alpha is formed.
		/// </summary>
		internal override void DisposeMemory(System.Byte[] destination, System.Int32 destinationOffset, System.Int32 count, System.Byte[] source, System.Int32 sourceOffset, System.Byte[] coverage, System.Int32 coverageOffset)
		{
			System.Byte red, green, blue, sA, sR, sG, sB;
			System.Int32 index = 0;
			System.Double opacity, remainder;

			while (index < count)
			{
				if (coverage[coverageOffset + index] != 0)
				{
					sA = (System.Byte)(source[sourceOffset + (index * 4) + 3]);

					if (sA != 0)
					{
						sR = (System.Byte)(source[sourceOffset + (index * 4)]);
						sG = (System.Byte)(source[sourceOffset + (index * 4) + 1]);
						sB = (System.Byte)(source[sourceOffset + (index * 4) + 2]);

						// Destination offsets step by 3 per pixel while source offsets step by 4.
						red = destination[destinationOffset + (index * 3)];
						green = destination[destinationOffset + (index * 3) + 1];
						blue = destination[destinationOffset + (index * 3) + 2];

						opacity = ((coverage[coverageOffset + index] * sA) / 255d) / 255d;
						remainder = 1d - opacity;

						blue = (System.Byte)(blue * remainder + sB * opacity);
						green = (System.Byte)(green * remainder + sG * opacity);
						red = (System.Byte)(red * remainder + sR * opacity);

						destination[destinationOffset + (index * 3)] = red;
						destination[destinationOffset + (index * 3) + 1] = green;
						destination[destinationOffset + (index * 3) + 2] = blue;
					}
				}

				index++;
			}
		}

		/// <summary>
		/// Fill variant for three-byte pixels; a fill alpha of zero in bits 24–31, or zero
		/// coverage, leaves a pixel as it is.
		/// </summary>
		internal override void DisposeMemory(System.Byte[] destination, System.Int32 destinationOffset, System.Int32 count, System.Int32 fillColor, System.Byte[] coverage, System.Int32 coverageOffset)
		{
			System.Byte red, green, blue;
			System.Byte sA = (System.Byte)((fillColor >> 24) & 0xFF);
			System.Byte sR = (System.Byte)((fillColor >> 16) & 0xFF);
			System.Byte sG = (System.Byte)((fillColor >> 8) & 0xFF);
			System.Byte sB = (System.Byte)(fillColor & 0xFF);

			System.Int32 index = 0;
			System.Double opacity, remainder;

			while (index < count)
			{
				if (coverage[coverageOffset + index] != 0 && sA != 0)
				{
					red = destination[destinationOffset + (index * 3)];
					green = destination[destinationOffset + (index * 3) + 1];
					blue = destination[destinationOffset + (index * 3) + 2];

					// Example: fill alpha 255 and coverage 64 give w ≈ 0.251, so destination 0
					// under red 200 becomes 50.
					opacity = ((coverage[coverageOffset + index] * sA) / 255d) / 255d;
					remainder = 1d - opacity;

					blue = (System.Byte)(blue * remainder + sB * opacity);
					green = (System.Byte)(green * remainder + sG * opacity);
					red = (System.Byte)(red * remainder + sR * opacity);

					destination[destinationOffset + (index * 3)] = red;
					destination[destinationOffset + (index * 3) + 1] = green;
					destination[destinationOffset + (index * 3) + 2] = blue;
				}

				index++;
			}
		}

		#endregion Internal Methods
	}

	/// <summary>
	/// Blends each channel with the two-branch color-burn formula on 0–255 values in integer
	/// arithmetic. Let S and D be the channels and Sa and Da the alphas. If S·Da + D·Sa ≤ Sa·Da,
	/// the channel is S·(255−Da) + D·(255−Sa). Otherwise Sa·(S·Da+D·Sa−Sa·Da)/S and 255 for
	/// rounding are added to that sum. Either sum is then shifted right by 8. The result alpha is
	/// Sa + Da − ((Sa·Da+255)&gt;&gt;8).
	/// </summary>
	internal class PluginService : BookmarkHelper
	{
		#region Public Constructors

		public PluginService()
		{
		}

		#endregion Public Constructors

		#region Internal Methods

		/// <summary>
		/// Packed Int32 variant with alpha in bits 24–31; coverage scales only the source alpha,
		/// and a pixel whose scaled alpha is 0 is skipped.
		/// </summary>
		internal override void AllocatePlugin(System.Int32[] destination, System.Int32 destinationOffset, System.Int32 count, System.Int32[] source, System.Int32 sourceOffset, System.Byte[] coverage, System.Int32 coverageOffset)
		{
			System.Byte alpha, red, green, blue, sA, sR, sG, sB;
			System.Int32 index = 0;

			while (index < count)
			{
				if (coverage[coverageOffset + index] != 0)
				{
					sA = (System.Byte)(source[sourceOffset + index] >> 24 & 0xFF);
					sR = (System.Byte)(source[sourceOffset + index] >> 16 & 0xFF);
					sG = (System.Byte)(source[sourceOffset + index] >> 8 & 0xFF);
					sB = (System.Byte)(source[sourceOffset + index] & 0xFF);

					// At full coverage the scaling would change nothing: (a·255+255)>>8 equals a
					// for every byte a; e.g. 128 gives 32895>>8 = 128.
					if (coverage[coverageOffset + index] < 0xFF)
					{
						sA = (System.Byte)(sA * coverage[coverageOffset + index] + 255 >> 8);
					}

					if (sA != 0)
					{
						alpha = (System.Byte)(destination[destinationOffset + index] >> 24 & 0xFF);
						red = (System.Byte)(destination[destinationOffset + index] >> 16 & 0xFF);
						green = (System.Byte)(destination[destinationOffset + index] >> 8 & 0xFF);
						blue = (System.Byte)(destination[destinationOffset + index] & 0xFF);

						// Complements of each alpha, used as the weights in S·(255−Da) and
						// D·(255−Sa).
						System.Byte destInverse = (System.Byte)(255 - alpha);
						System.Byte sourceInverse = (System.Byte)(255 - sA);

						System.Int32 redDest = red * sA;
						System.Int32 greenDest = green * sA;
						System.Int32 blueDest = blue * sA;
						System.Int32 redSource = sR * alpha;
						System.Int32 greenSource = sG * alpha;
						System.Int32 blueSource = sB * alpha;

						// Example with both alphas 255, source 200 and destination 100: 51000 +
						// 25500 = 76500 exceeds 65025. The second branch gives 255·11475/200 =
						// 14630, plus 0 + 0 + 255 = 14885, and 14885>>8 = 58. Source 50 over 100
						// gives 38250, which takes the first branch and yields 0.
						System.Int32 alphaProduct = sA * alpha;

						// The division by sR is reached only when sR is non-zero and the sum
						// exceeds alphaProduct.
						red = (System.Byte)(((sR == 0 || redSource + redDest <= alphaProduct) ? ((sR * destInverse + red * sourceInverse)) : System.Math.Min((sA * (redSource + redDest - alphaProduct)) / sR + sR * destInverse + red * sourceInverse + 255, 0xffff)) >> 8);
						// Each channel runs its own branch test, so the channels of one pixel can
						// take different branches.
						green = (System.Byte)(((sG == 0 || greenSource + greenDest <= alphaProduct) ? ((sG * destInverse + green * sourceInverse)) : System.Math.Min((sA * (greenSource + greenDest - alphaProduct)) / sG + sG * destInverse + green * sourceInverse + 255, 0xffff)) >> 8);
						blue = (System.Byte)(((sB == 0 || blueSource + blueDest <= alphaProduct) ? ((sB * destInverse + blue * sourceInverse)) : System.Math.Min((sA * (blueSource + blueDest - alphaProduct)) / sB + sB * destInverse + blue * sourceInverse + 255, 0xffff)) >> 8);

						// Example: alphas 128 and 128 give 256 − (16639>>8) = 256 − 64 = 192.
						alpha = (System.Byte)(sA + alpha - (sA * alpha + 255 >> 8));

						destination[destinationOffset + index] = (alpha << 24) + (red << 16) + (green << 8) + blue;
					}
				}

				index++;
			}
		}

		/// <summary>
		/// Fill variant for packed Int32 pixels; the fill alpha is scaled by coverage below 255 at
		/// each covered pixel.
		/// </summary>
		internal override void AllocatePlugin(System.Int32[] destination, System.Int32 destinationOffset, System.Int32 count, System.Int32 fillColor, System.Byte[] coverage, System.Int32 coverageOffset)
		{

			System.Byte alpha, red, green, blue, mask;
			System.Byte sR = (System.Byte)((fillColor >> 16) & 0xFF);
			System.Byte sG = (System.Byte)((fillColor >> 8) & 0xFF);
			System.Byte sB = (System.Byte)(fillColor & 0xFF);

			for (System.Int32 index = 0; index < count; index++)
			{
				if (coverage[coverageOffset + index] != 0)
				{
					// Re-read every pixel because the coverage scaling below overwrites mask.
					mask = (System.Byte)((fillColor >> 24) & 0xFF);

					if (coverage[coverageOffset + index] < 0xFF)
					{
						mask = (System.Byte)(mask * coverage[coverageOffset + index] + 0xFF >> 8);
					}

					if (mask != 0)
					{
						alpha = (System.Byte)((destination[destinationOffset + index] >> 24) & 0xFF);
						red = (System.Byte)((destination[destinationOffset + index] >> 16) & 0xFF);
						green = (System.Byte)((destination[destinationOffset + index] >> 8) & 0xFF);
						blue = (System.Byte)(destination[destinationOffset + index] & 0xFF);

						System.Byte destInverse = (System.Byte)(255 - alpha);
						System.Byte sourceInverse = (System.Byte)(255 - mask);

						System.Int32 redDest = red * mask;
						System.Int32 greenDest = green * mask;
						System.Int32 blueDest = blue * mask;
						System.Int32 redSource = sR * alpha;
						System.Int32 greenSource = sG * alpha;
						System.Int32 blueSource = sB * alpha;

						System.Int32 alphaProduct = mask * alpha;

						// Min caps the second branch at 0xFFFF, so after >>8 the channel never
						// exceeds 255.
						red = (System.Byte)(((sR == 0 || redSource + redDest <= alphaProduct) ? ((sR * destInverse + red * sourceInverse)) : System.Math.Min((mask * (redSource + redDest - alphaProduct)) / sR + sR * destInverse + red * sourceInverse + 255, 0xffff)) >> 8);
						green = (System.Byte)(((sG == 0 || greenSource + greenDest <= alphaProduct) ? ((sG * destInverse + green * sourceInverse)) : System.Math.Min((mask * (greenSource + greenDest - alphaProduct)) / sG + sG * destInverse + green * sourceInverse + 255, 0xffff)) >> 8);
						blue = (System.Byte)(((sB == 0 || blueSource + blueDest <= alphaProduct) ? ((sB * destInverse + blue * sourceInverse)) : System.Math.Min((mask * (blueSource + blueDest - alphaProduct)) / sB + sB * destInverse + blue * sourceInverse + 255, 0xffff)) >> 8);

						// The combined alpha is never below either input, since (mask·a+255)>>8 ≤
						// a; e.g. mask 255 always gives 255.
						alpha = (System.Byte)(mask + alpha - (mask * alpha + 255 >> 8));

						destination[destinationOffset + index] = (alpha << 24) + (red << 16) + (green << 8) + blue;
					}
				}
			}
		}

		/// <summary>
		/// Four-byte R, G, B, A variant of the same blend, reading and writing the bytes in that
		/// order with offsets counted in bytes.
		/// </summary>
		internal override void AllocatePlugin(System.Byte[] destination, System.Int32 destinationOffset, System.Int32 count, System.Byte[] source, System.Int32 sourceOffset, System.Byte[] coverage, System.Int32 coverageOffset)
		{
			System.Byte alpha, red, green, blue, sA, sR, sG, sB;
			System.Int32 index = 0;

			while (index < count)
			{
				if (coverage[coverageOffset + index] != 0)
				{
					sR = (System.Byte)(source[sourceOffset + (index * 4)]);
					sG = (System.Byte)(source[sourceOffset + (index * 4) + 1]);
					sB = (System.Byte)(source[sourceOffset + (index * 4) + 2]);
					sA = (System.Byte)(source[sourceOffset + (index * 4) + 3]);

					// Coverage below 255 scales only the source alpha; the color bytes keep their
					// values.
					if (coverage[coverageOffset + index] < 0xFF)
					{
						sA = (System.Byte)(sA * coverage[coverageOffset + index] + 255 >> 8);
					}

					if (sA != 0)
					{
						red = destination[destinationOffset + (index * 4)];
						green = destination[destinationOffset + (index * 4) + 1];
						blue = destination[destinationOffset + (index * 4) + 2];
						alpha = destination[destinationOffset + (index * 4) + 3];

						System.Byte destInverse = (System.Byte)(255 - alpha);
						System.Byte sourceInverse = (System.Byte)(255 - sA);

						System.Int32 redDest = red * sA;
						System.Int32 greenDest = green * sA;
						System.Int32 blueDest = blue * sA;
						System.Int32 redSource = sR * alpha;
						System.Int32 greenSource = sG * alpha;
						System.Int32 blueSource = sB * alpha;

						System.Int32 alphaProduct = sA * alpha;

						red = (System.Byte)(((sR == 0 || redSource + redDest <= alphaProduct) ? ((sR * destInverse + red * sourceInverse)) : System.Math.Min((sA * (redSource + redDest - alphaProduct)) / sR + sR * destInverse + red * sourceInverse + 255, 0xffff)) >> 8);
						green = (System.Byte)(((sG == 0 || greenSource + greenDest <= alphaProduct) ? ((sG * destInverse + green * sourceInverse)) : System.Math.Min((sA * (greenSource + greenDest - alphaProduct)) / sG + sG * destInverse + green * sourceInverse + 255, 0xffff)) >> 8);
						blue = (System.Byte)(((sB == 0 || blueSource + blueDest <= alphaProduct) ? ((sB * destInverse + blue * sourceInverse)) : System.Math.Min((sA * (blueSource + blueDest - alphaProduct)) / sB + sB * destInverse + blue * sourceInverse + 255, 0xffff)) >> 8);

						alpha = (System.Byte)(sA + alpha - (sA * alpha + 255 >> 8));

						destination[destinationOffset + (index * 4)] = red;
						destination[destinationOffset + (index * 4) + 1] = green;
						destination[destinationOffset + (index * 4) + 2] = blue;
						destination[destinationOffset + (index * 4) + 3] = alpha;
					}
				}

				index++;
			}
		}

		/// <summary>
		/// Fill variant for four-byte R, G, B, A pixels, with the fill colors unpacked once and the
		/// fill alpha scaled per pixel.
		/// </summary>
		internal override void AllocatePlugin(System.Byte[] destination, System.Int32 destinationOffset, System.Int32 count, System.Int32 fillColor, System.Byte[] coverage, System.Int32 coverageOffset)
		{

			System.Byte alpha, red, green, blue, mask;
			System.Byte sR = (System.Byte)((fillColor >> 16) & 0xFF);
			System.Byte sG = (System.Byte)((fillColor >> 8) & 0xFF);
			System.Byte sB = (System.Byte)(fillColor & 0xFF);

			for (System.Int32 index = 0; index < count; index++)
			{
				if (coverage[coverageOffset + index] != 0)
				{
					mask = (System.Byte)((fillColor >> 24) & 0xFF);

					if (coverage[coverageOffset + index] < 0xFF)
					{
						mask = (System.Byte)(mask * coverage[coverageOffset + index] + 0xFF >> 8);
					}

					if (mask != 0)
					{
						red = destination[destinationOffset + (index * 4)];
						green = destination[destinationOffset + (index * 4) + 1];
						blue = destination[destinationOffset + (index * 4) + 2];
						alpha = destination[destinationOffset + (index * 4) + 3];

						System.Byte destInverse = (System.Byte)(255 - alpha);
						System.Byte sourceInverse = (System.Byte)(255 - mask);

						System.Int32 redDest = red * mask;
						System.Int32 greenDest = green * mask;
						System.Int32 blueDest = blue * mask;
						System.Int32 redSource = sR * alpha;
						System.Int32 greenSource = sG * alpha;
						System.Int32 blueSource = sB * alpha;

						System.Int32 alphaProduct = mask * alpha;

						red = (System.Byte)(((sR == 0 || redSource + redDest <= alphaProduct) ? ((sR * destInverse + red * sourceInverse)) : System.Math.Min((mask * (redSource + redDest - alphaProduct)) / sR + sR * destInverse + red * sourceInverse + 255, 0xffff)) >> 8);
						green = (System.Byte)(((sG == 0 || greenSource + greenDest <= alphaProduct) ? ((sG * destInverse + green * sourceInverse)) : System.Math.Min((mask * (greenSource + greenDest - alphaProduct)) / sG + sG * destInverse + green * sourceInverse + 255, 0xffff)) >> 8);
						blue = (System.Byte)(((sB == 0 || blueSource + blueDest <= alphaProduct) ? ((sB * destInverse + blue * sourceInverse)) : System.Math.Min((mask * (blueSource + blueDest - alphaProduct)) / sB + sB * destInverse + blue * sourceInverse + 255, 0xffff)) >> 8);

						alpha = (System.Byte)(mask + alpha - (mask * alpha + 255 >> 8));

						destination[destinationOffset + (index * 4)] = red;
						destination[destinationOffset + (index * 4) + 1] = green;
						destination[destinationOffset + (index * 4) + 2] = blue;
						destination[destinationOffset + (index * 4) + 3] = alpha;
					}
				}
			}
		}

		/// <summary>
		/// Blends four-byte R, G, B, A source pixels into a three-byte R, G, B destination treated
		/// as opaque, so only the color bytes are written.
		/// </summary>
		internal override void DisposeMemory(System.Byte[] destination, System.Int32 destinationOffset, System.Int32 count, System.Byte[] source, System.Int32 sourceOffset, System.Byte[] coverage, System.Int32 coverageOffset)
		{
			System.Byte red, green, blue, sA, sR, sG, sB;
			// Destination alpha is fixed at 255, so destInverse is 0 and the S·(255−Da) term drops
			// out. A zero source channel then always takes the first branch, since D·Sa ≤ 255·Sa,
			// so no division by zero is reached. The second branch stays at or below 65280 before
			// the shift, which fits in a byte after >>8.
			System.Byte alpha = 0xFF;
			System.Int32 index = 0;

			while (index < count)
			{
				if (coverage[coverageOffset + index] != 0)
				{
					sR = (System.Byte)(source[sourceOffset + (index * 4)]);
					sG = (System.Byte)(source[sourceOffset + (index * 4) + 1]);
					sB = (System.Byte)(source[sourceOffset + (index * 4) + 2]);
					sA = (System.Byte)(source[sourceOffset + (index * 4) + 3]);

					if (coverage[coverageOffset + index] < 0xFF)
					{
						sA = (System.Byte)(sA * coverage[coverageOffset + index] + 255 >> 8);
					}

					if (sA != 0)
					{
						red = destination[destinationOffset + (index * 3)];
						green = destination[destinationOffset + (index * 3) + 1];
						blue = destination[destinationOffset + (index * 3) + 2];

						System.Byte destInverse = (System.Byte)(255 - alpha);
						System.Byte sourceInverse = (System.Byte)(255 - sA);

						System.Int32 redDest = red * sA;
						System.Int32 greenDest = green * sA;
						System.Int32 blueDest = blue * sA;
						System.Int32 redSource = sR * alpha;
						System.Int32 greenSource = sG * alpha;
						System.Int32 blueSource = sB * alpha;

						System.Int32 alphaProduct = sA * alpha;

						red = (System.Byte)(((redSource + redDest <= alphaProduct) ? ((sR * destInverse + red * sourceInverse)) : ((sA * (redSource + redDest - alphaProduct)) / sR + sR * destInverse + red * sourceInverse + 255)) >> 8);
						green = (System.Byte)(((greenSource + greenDest <= alphaProduct) ? ((sG * destInverse + green * sourceInverse)) : ((sA * (greenSource + greenDest - alphaProduct)) / sG + sG * destInverse + green * sourceInverse + 255)) >> 8);
						blue = (System.Byte)(((blueSource + blueDest <= alphaProduct) ? ((sB * destInverse + blue * sourceInverse)) : ((sA * (blueSource + blueDest - alphaProduct)) / sB + sB * destInverse + blue * sourceInverse + 255)) >> 8);

						destination[destinationOffset + (index * 3)] = red;
						destination[destinationOffset + (index * 3) + 1] = green;
						destination[destinationOffset + (index * 3) + 2] = blue;
					}
				}

				index++;
			}
		}

		/// <summary>
		/// Fill variant for three-byte pixels. Here coverage below 255 scales the three fill colors
		/// as well as the fill alpha, so a partly covered pixel mixes in a darker color.
		/// </summary>
		internal override void DisposeMemory(System.Byte[] destination, System.Int32 destinationOffset, System.Int32 count, System.Int32 fillColor, System.Byte[] coverage, System.Int32 coverageOffset)
		{
			System.Byte alpha = 0xFF;

			System.Byte red, green, blue, sA, tR, tG, tB;

			for (System.Int32 index = 0; index < count; index++)
			{
				if (coverage[coverageOffset + index] != 0)
				{
					// All four fill bytes are unpacked anew for each pixel because the coverage
					// scaling below overwrites them.
					sA = (System.Byte)((fillColor >> 24) & 0xFF);
					tR = (System.Byte)((fillColor >> 16) & 0xFF);
					tG = (System.Byte)((fillColor >> 8) & 0xFF);
					tB = (System.Byte)(fillColor & 0xFF);

					if (coverage[coverageOffset + index] < 0xFF)
					{
						// A nonzero channel stays nonzero, since c·k+255 ≥ 256 when c and k are at
						// least 1; e.g. 1 and 1 give 1.
						tR = (System.Byte)(tR * coverage[coverageOffset + index] + 255 >> 8);
						tG = (System.Byte)(tG * coverage[coverageOffset + index] + 255 >> 8);
						tB = (System.Byte)(tB * coverage[coverageOffset + index] + 255 >> 8);
						sA = (System.Byte)(sA * coverage[coverageOffset + index] + 255 >> 8);
					}

					if (sA != 0)
					{
						red = destination[destinationOffset + (index * 3)];
						green = destination[destinationOffset + (index * 3) + 1];
						blue = destination[destinationOffset + (index * 3) + 2];

						System.Byte destInverse = (System.Byte)(255 - alpha);
						System.Byte sourceInverse = (System.Byte)(255 - sA);

						System.Int32 redDest = red * sA;
						System.Int32 greenDest = green * sA;
						System.Int32 blueDest = blue * sA;
						System.Int32 redSource = tR * alpha;
						System.Int32 greenSource = tG * alpha;
						System.Int32 blueSource = tB * alpha;

						System.Int32 alphaProduct = sA * alpha;

						// With destination alpha 255, the limits noted for the source variant hold
						// here too: a zero channel takes the first branch, and the sum stays
						// within 65280.
						red = (System.Byte)(((redSource + redDest <= alphaProduct) ? ((tR * destInverse + red * sourceInverse)) : ((sA * (redSource + redDest - alphaProduct)) / tR + tR * destInverse + red * sourceInverse + 255)) >> 8);
						green = (System.Byte)(((greenSource + greenDest <= alphaProduct) ? ((tG * destInverse + green * sourceInverse)) : ((sA * (greenSource + greenDest - alphaProduct)) / tG + tG * destInverse + green * sourceInverse + 255)) >> 8);
						blue = (System.Byte)(((blueSource + blueDest <= alphaProduct) ? ((tB * destInverse + blue * sourceInverse)) : ((sA * (blueSource + blueDest - alphaProduct)) / tB + tB * destInverse + blue * sourceInverse + 255)) >> 8);

						destination[destinationOffset + (index * 3)] = red;
						destination[destinationOffset + (index * 3) + 1] = green;
						destination[destinationOffset + (index * 3) + 2] = blue;
					}
				}
			}
		}

		/// <summary>
		/// Gray destination of one byte per pixel, treated as opaque, with a two-byte
		/// gray-plus-alpha source; the blend is the single-channel form of the formula.
		/// </summary>
		internal override void RegisterTemplate(System.Byte[] destination, System.Int32 destinationOffset, System.Int32 count, System.Byte[] source, System.Int32 sourceOffset, System.Byte[] coverage, System.Int32 coverageOffset)
		{
			System.Byte alpha = 0xFF;

			System.Byte color, gray, sV;
			System.Int32 index = 0;

			while (index < count)
			{
				if (coverage[coverageOffset + index] != 0)
				{
					gray = (System.Byte)(source[sourceOffset + (index * 2)]);
					sV = (System.Byte)(source[sourceOffset + (index * 2) + 1]);

					if (coverage[coverageOffset + index] < 0xFF)
					{
						sV = (Byte)(sV * coverage[coverageOffset + index] + 255 >> 8);
					}

					if (sV != 0)
					{
						color = destination[destinationOffset + index];

						System.Byte destInverse = (System.Byte)(255 - alpha);
						System.Byte sourceInverse = (System.Byte)(255 - sV);

						System.Int32 grayDest = color * sV;
						System.Int32 graySource = gray * alpha;
						System.Int32 alphaProduct = sV * alpha;

						// Destination alpha 255 again keeps gray 0 in the first branch, as
						// color·sV ≤ 255·sV, and keeps the second branch at or below 65280.
						color = (Byte)(((graySource + grayDest <= alphaProduct) ? ((gray * destInverse + color * sourceInverse)) : ((sV * (graySource + grayDest - alphaProduct)) / gray + gray * destInverse + color * sourceInverse + 255)) >> 8);

						destination[destinationOffset + index] = color;
					}
				}

				index++;
			}
		}

		/// <summary>
		/// Fill variant for one-byte gray: bits 0–7 give the gray level and bits 8–15 the opacity,
		/// rescaled by coverage below 255 at each pixel.
		/// </summary>
		internal override void RegisterTemplate(System.Byte[] destination, System.Int32 destinationOffset, System.Int32 count, System.Int32 fillColor, System.Byte[] coverage, System.Int32 coverageOffset)
		{
			System.Byte alpha = 0xFF;

			System.Byte color, sV;
			System.Byte gray = (System.Byte)(fillColor & 0xFF);

			for (System.Int32 index = 0; index < count; index++)
			{
				if (coverage[coverageOffset + index] != 0)
				{
					sV = (System.Byte)((fillColor >> 8) & 0xFF);

					if (coverage[coverageOffset + index] < 0xFF)
					{
						sV = (System.Byte)(sV * coverage[coverageOffset + index] + 255 >> 8);
					}

					if (sV != 0)
					{
						color = destination[destinationOffset + index];

						System.Byte destInverse = (System.Byte)(255 - alpha);
						System.Byte sourceInverse = (System.Byte)(255 - sV);

						System.Int32 grayDest = color * sV;
						System.Int32 graySource = gray * alpha;
						System.Int32 alphaProduct = sV * alpha;

						color = (Byte)(((graySource + grayDest <= alphaProduct) ? ((gray * destInverse + color * sourceInverse)) : ((sV * (graySource + grayDest - alphaProduct)) / gray + gray * destInverse + color * sourceInverse + 255)) >> 8);

						destination[destinationOffset + index] = color;
					}
				}
			}
		}

		/// <summary>
		/// Two-byte gray-plus-alpha pixels in both buffers; the destination alpha is read here and
		/// the new alpha is stored beside the gray byte.
		/// </summary>
		internal override void UnregisterPane(System.Byte[] destination, System.Int32 destinationOffset, System.Int32 count, System.Byte[] source, System.Int32 sourceOffset, System.Byte[] coverage, System.Int32 coverageOffset)
		{
			System.Byte color, gray, alpha, sV;
			System.Int32 index = 0;

			while (index < count)
			{
				if (coverage[coverageOffset + index] != 0)
				{
					gray = (System.Byte)(source[sourceOffset + (index * 2)]);
					sV = (System.Byte)(source[sourceOffset + (index * 2) + 1]);

					if (coverage[coverageOffset + index] < 0xFF)
					{
						sV = (Byte)(sV * coverage[coverageOffset + index] + 255 >> 8);
					}

					if (sV != 0)
					{
						color = destination[destinationOffset + (index * 2)];
						alpha = destination[destinationOffset + (index * 2) + 1];

						System.Byte destInverse = (System.Byte)(255 - alpha);
						System.Byte sourceInverse = (System.Byte)(255 - sV);

						System.Int32 grayDest = color * sV;
						System.Int32 graySource = gray * alpha;
						System.Int32 alphaProduct = sV * alpha;

						// Min caps the second branch at 0xFFFF so the shifted value fits a byte,
						// and the gray == 0 test keeps a zero source gray out of the division.
						color = (Byte)(((gray == 0 || graySource + grayDest <= alphaProduct) ? ((gray * destInverse + color * sourceInverse)) : System.Math.Min((sV * (graySource + grayDest - alphaProduct)) / gray + gray * destInverse + color * sourceInverse + 255, 0xffff)) >> 8);
						// Example: source alpha 255 over destination alpha 0 gives 255 + 0 −
						// (255>>8) = 255.
						alpha = (System.Byte)(sV + alpha - (Byte)((sV * alpha + 255) >> 8));

						destination[destinationOffset + (index * 2)] = color;
						destination[destinationOffset + (index * 2) + 1] = alpha;
					}
				}

				index++;
			}
		}

		/// <summary>
		/// Fill variant for gray-plus-alpha pixels. tV holds the coverage-scaled fill opacity from
		/// bits 8–15 and sV holds the destination alpha, the reverse of their roles in the source
		/// variant.
		/// </summary>
		internal override void UnregisterPane(System.Byte[] destination, System.Int32 destinationOffset, System.Int32 count, System.Int32 fillColor, System.Byte[] coverage, System.Int32 coverageOffset)
		{
			System.Byte color, sV, tV;
			System.Byte gray = (System.Byte)(fillColor & 0xFF);

			for (System.Int32 index = 0; index < count; index++)
			{
				if (coverage[coverageOffset + index] != 0)
				{
					tV = (System.Byte)((fillColor >> 8) & 0xFF);

					if (coverage[coverageOffset + index] < 0xFF)
					{
						tV = (System.Byte)(tV * coverage[coverageOffset + index] + 255 >> 8);
					}

					if (tV != 0)
					{
						color = destination[destinationOffset + (index * 2)];
						sV = destination[destinationOffset + (index * 2) + 1];

						System.Byte destInverse = (System.Byte)(255 - sV);
						System.Byte sourceInverse = (System.Byte)(255 - tV);

						System.Int32 grayDest = color * tV;
						System.Int32 graySource = gray * sV;
						System.Int32 alphaProduct = tV * sV;

						color = (Byte)(((gray == 0 || graySource + grayDest <= alphaProduct) ? ((gray * destInverse + color * sourceInverse)) : System.Math.Min((tV * (graySource + grayDest - alphaProduct)) / gray + gray * destInverse + color * sourceInverse + 255, 0xffff)) >> 8);
						// sV is overwritten with the combined alpha; e.g. fill opacity 255 over
						// destination alpha 128 gives 255 + 128 − (32895>>8) = 383 − 128 = 255.
						sV = (System.Byte)(tV + sV - (tV * sV + 255 >> 8));

						destination[destinationOffset + (index * 2)] = color;
						destination[destinationOffset + (index * 2) + 1] = sV;
					}
				}
			}
		}

		#endregion Internal Methods
	}
}
