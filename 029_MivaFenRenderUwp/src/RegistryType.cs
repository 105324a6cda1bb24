/*
 * Composites a run of pixels onto a destination buffer in place using an overlay blend. A
 * per-pixel coverage byte controls each pixel: 0 skips it, 255 uses the source alpha unchanged,
 * and anything in between scales the source down. The overloads differ by pixel layout: packed int
 * with alpha in the top byte, four bytes with alpha last, three bytes with no destination alpha,
 * or a gray+alpha source onto one gray byte. Each layout comes in two forms, one reading a source
 * array at an offset and one applying a single packed colour to every pixel. The methods keep no
 * state between calls.
 */
namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Has no fields, so the same instance can serve any number of spans.
	/// </summary>
	internal class RegistryType : SelectionFactory
	{
		public RegistryType()
		{
			
		}

		/// <summary>
		/// lineSet and generatorAvailable hold one packed pixel per int, so colorInitialized and
		/// firstNames are int indexes. categoryID holds one coverage byte per pixel, starting at
		/// colorHandle. cancelInitialized is the pixel count, and a count of zero or less leaves
		/// the destination untouched.
		/// </summary>
		internal override void SplitBuilder(int[] lineSet, int colorInitialized, int cancelInitialized, int[] generatorAvailable, int firstNames, byte[] categoryID, int colorHandle)
		{
			{
				int pixel = 0;
				while (pixel < cancelInitialized)
				{
					// Zero coverage skips the pixel, so neither array is read for it and the
					// destination keeps its value.
					if (categoryID[colorHandle + pixel] != 0)
					{
						// The alpha sits in bits 24–31, followed by the three channels in
						// descending bytes, and all four come from the same packed source pixel.
						byte srcAlpha = (byte)(generatorAvailable[firstNames + pixel] >> 24 & 255);
						byte srcC1 = (byte)(generatorAvailable[firstNames + pixel] >> 16 & 255);
						byte srcC2 = (byte)(generatorAvailable[firstNames + pixel] >> 8 & 255);
						byte srcC3 = (byte)(generatorAvailable[firstNames + pixel] & 255);
						// Full coverage (255) keeps the source alpha exactly, because the rounding
						// formula would otherwise turn 255 into 254. For example, alpha 200 at
						// coverage 128 gives (200*128+255)>>8 = 25855>>8 = 100.
						if (categoryID[colorHandle + pixel] < 255)
						{
							srcAlpha = (byte)(srcAlpha * categoryID[colorHandle + pixel] + 255 >> 8);
						}
						// A source that ends up fully transparent would leave the destination
						// unchanged, so the blend is skipped for it.
						if (srcAlpha != 0)
						{
							// The source is premultiplied by its alpha with rounded division by
							// 256, so the overlay formulas work in premultiplied space.
							byte srcP1 = (byte)(srcC1 * srcAlpha + 255 >> 8);
							byte srcP2 = (byte)(srcC2 * srcAlpha + 255 >> 8);
							byte srcP3 = (byte)(srcC3 * srcAlpha + 255 >> 8);
							// The destination stores straight (non-premultiplied) channels, so it
							// is premultiplied here before blending and divided back afterwards.
							byte dstAlpha = (byte)(lineSet[colorInitialized + pixel] >> 24 & 255);
							byte dstC1 = (byte)(lineSet[colorInitialized + pixel] >> 16 & 255);
							byte dstC2 = (byte)(lineSet[colorInitialized + pixel] >> 8 & 255);
							byte dstC3 = (byte)(lineSet[colorInitialized + pixel] & 255);
							byte dstP1 = (byte)(dstC1 * dstAlpha + 255 >> 8);
							byte dstP2 = (byte)(dstC2 * dstAlpha + 255 >> 8);
							byte dstP3 = (byte)(dstC3 * dstAlpha + 255 >> 8);
							byte invDstAlpha = (byte)(255 - dstAlpha);
							byte invSrcAlpha = (byte)(255 - srcAlpha);
							// Overlay picks its branch from the destination, not the source. A
							// channel under half of its alpha (2 * dstP < dstAlpha) gets the
							// multiply form; the rest get the screen form. Both terms also carry
							// the parts where only one layer is covered (src * (255 - dstAlpha)
							// and dst * (255 - srcAlpha)). Each sum is at most about 255 * 255 *
							// 2, so it fits in int before the >> 8.
							dstC1 = (byte)(((2 * dstP1 < dstAlpha) ? (2 * srcP1 * dstP1 + srcP1 * invDstAlpha + dstP1 * invSrcAlpha) : (srcP1 * (255 + dstAlpha) + dstP1 * (255 + srcAlpha) - 2 * dstP1 * srcP1 - dstAlpha * srcAlpha + 255)) >> 8);
							dstC2 = (byte)(((2 * dstP2 < dstAlpha) ? (2 * srcP2 * dstP2 + srcP2 * invDstAlpha + dstP2 * invSrcAlpha) : (srcP2 * (255 + dstAlpha) + dstP2 * (255 + srcAlpha) - 2 * dstP2 * srcP2 - dstAlpha * srcAlpha + 255)) >> 8);
							dstC3 = (byte)(((2 * dstP3 < dstAlpha) ? (2 * srcP3 * dstP3 + srcP3 * invDstAlpha + dstP3 * invSrcAlpha) : (srcP3 * (255 + dstAlpha) + dstP3 * (255 + srcAlpha) - 2 * dstP3 * srcP3 - dstAlpha * srcAlpha + 255)) >> 8);
							// Standard alpha union: src + dst − src*dst/255. Because srcAlpha is
							// at least 1 here, the result is at least srcAlpha, so it is never 0
							// and the divisions below cannot fault. For example, src 255 over dst
							// 0 gives 255+0−(255>>8) = 255.
							dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
							// Un-premultiplies the blended channel by the new alpha, clamped so
							// that rounding cannot exceed 255. Over a fully transparent
							// destination with an opaque source channel of 100, the screen branch
							// gives (100*255+255)>>8 = 100, and 100*255/255 = 100, so the source
							// passes through unchanged.
							dstC1 = (byte)System.Math.Min(255, dstC1 * 255 / dstAlpha);
							dstC2 = (byte)System.Math.Min(255, dstC2 * 255 / dstAlpha);
							dstC3 = (byte)System.Math.Min(255, dstC3 * 255 / dstAlpha);
							// Repacks as alpha<<24 plus channels. Widening to long keeps the sum
							// correct when alpha is 128 or more and the shifted int is negative,
							// and the final cast restores the signed packed pixel.
							lineSet[colorInitialized + pixel] = (int)((dstAlpha << 24) + (dstC1 << 16) + ((long)dstC2 << 8) + dstC3);
						}
					}
					pixel++;
				}
			}
		}

		/// <summary>
		/// Same blend as the array overload, but generatorAvailable is one packed colour used for
		/// every pixel, firstNames is the coverage array and categoryID is its starting offset.
		/// </summary>
		internal override void SplitBuilder(int[] lineSet, int colorInitialized, int cancelInitialized, int generatorAvailable, byte[] firstNames, int categoryID)
		{
			{
				int pixel = 0;
				while (pixel < cancelInitialized)
				{
					if (firstNames[categoryID + pixel] != 0)
					{
						// The colour is unpacked again for each covered pixel because srcAlpha is
						// overwritten by the coverage scaling below.
						byte srcAlpha = (byte)(generatorAvailable >> 24 & 255);
						byte srcC1 = (byte)(generatorAvailable >> 16 & 255);
						byte srcC2 = (byte)(generatorAvailable >> 8 & 255);
						byte srcC3 = (byte)(generatorAvailable & 255);
						if (firstNames[categoryID + pixel] < 255)
						{
							srcAlpha = (byte)(srcAlpha * firstNames[categoryID + pixel] + 255 >> 8);
						}
						if (srcAlpha != 0)
						{
							byte srcP1 = (byte)(srcC1 * srcAlpha + 255 >> 8);
							byte srcP2 = (byte)(srcC2 * srcAlpha + 255 >> 8);
							byte srcP3 = (byte)(srcC3 * srcAlpha + 255 >> 8);
							byte dstAlpha = (byte)(lineSet[colorInitialized + pixel] >> 24 & 255);
							byte dstC1 = (byte)(lineSet[colorInitialized + pixel] >> 16 & 255);
							byte dstC2 = (byte)(lineSet[colorInitialized + pixel] >> 8 & 255);
							byte dstC3 = (byte)(lineSet[colorInitialized + pixel] & 255);
							byte dstP1 = (byte)(dstC1 * dstAlpha + 255 >> 8);
							byte dstP2 = (byte)(dstC2 * dstAlpha + 255 >> 8);
							byte dstP3 = (byte)(dstC3 * dstAlpha + 255 >> 8);
							byte invDstAlpha = (byte)(255 - dstAlpha);
							byte invSrcAlpha = (byte)(255 - srcAlpha);
							dstC1 = (byte)(((2 * dstP1 < dstAlpha) ? (2 * srcP1 * dstP1 + srcP1 * invDstAlpha + dstP1 * invSrcAlpha) : (srcP1 * (255 + dstAlpha) + dstP1 * (255 + srcAlpha) - 2 * dstP1 * srcP1 - dstAlpha * srcAlpha + 255)) >> 8);
							dstC2 = (byte)(((2 * dstP2 < dstAlpha) ? (2 * srcP2 * dstP2 + srcP2 * invDstAlpha + dstP2 * invSrcAlpha) : (srcP2 * (255 + dstAlpha) + dstP2 * (255 + srcAlpha) - 2 * dstP2 * srcP2 - dstAlpha * srcAlpha + 255)) >> 8);
							dstC3 = (byte)(((2 * dstP3 < dstAlpha) ? (2 * srcP3 * dstP3 + srcP3 * invDstAlpha + dstP3 * invSrcAlpha) : (srcP3 * (255 + dstAlpha) + dstP3 * (255 + srcAlpha) - 2 * dstP3 * srcP3 - dstAlpha * srcAlpha + 255)) >> 8);
							dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
							dstC1 = (byte)System.Math.Min(255, dstC1 * 255 / dstAlpha);
							dstC2 = (byte)System.Math.Min(255, dstC2 * 255 / dstAlpha);
							dstC3 = (byte)System.Math.Min(255, dstC3 * 255 / dstAlpha);
							lineSet[colorInitialized + pixel] = (int)((dstAlpha << 24) + (dstC1 << 16) + ((long)dstC2 << 8) + dstC3);
						}
					}
					pixel++;
				}
			}
		}

		/// <summary>
		/// Byte layout: four bytes per pixel with alpha in the fourth byte, so colorInitialized and
		/// firstNames are byte offsets that advance by 4*pixel. The coverage is still one byte per
		/// pixel at colorHandle + pixel.
		/// </summary>
		internal override void SplitBuilder(byte[] lineSet, int colorInitialized, int cancelInitialized, byte[] generatorAvailable, int firstNames, byte[] categoryID, int colorHandle)
		{
			{
				int pixel = 0;
				while (pixel < cancelInitialized)
				{
					if (categoryID[colorHandle + pixel] != 0)
					{
						// Channel order matches the destination bytes, so the three channels blend
						// position by position.
						byte srcC1 = generatorAvailable[firstNames + 4 * pixel];
						byte srcC2 = generatorAvailable[firstNames + 4 * pixel + 1];
						byte srcC3 = generatorAvailable[firstNames + 4 * pixel + 2];
						var srcAlpha = generatorAvailable[firstNames + 4 * pixel + 3];
						if (categoryID[colorHandle + pixel] < 255)
						{
							srcAlpha = (byte)((srcAlpha * categoryID[colorHandle + pixel] + 255) >> 8);
						}
						if (srcAlpha != 0)
						{
							var srcP1 = (byte)((srcC1 * srcAlpha + 255) >> 8);
							var srcP2 = (byte)((srcC2 * srcAlpha + 255) >> 8);
							var srcP3 = (byte)((srcC3 * srcAlpha + 255) >> 8);
							var dstC1 = lineSet[colorInitialized + 4 * pixel];
							var dstC2 = lineSet[colorInitialized + 4 * pixel + 1];
							var dstC3 = lineSet[colorInitialized + 4 * pixel + 2];
							var dstAlpha = lineSet[colorInitialized + 4 * pixel + 3];
							var dstP1 = (byte)((dstC1 * dstAlpha + 255) >> 8);
							var dstP2 = (byte)((dstC2 * dstAlpha + 255) >> 8);
							var dstP3 = (byte)((dstC3 * dstAlpha + 255) >> 8);
							var invDstAlpha = (byte)(255 - dstAlpha);
							var invSrcAlpha = (byte)(255 - srcAlpha);
							dstC1 = (byte)(((2 * dstP1 < dstAlpha) ? (2 * srcP1 * dstP1 + srcP1 * invDstAlpha + dstP1 * invSrcAlpha) : (srcP1 * (255 + dstAlpha) + dstP1 * (255 + srcAlpha) - 2 * dstP1 * srcP1 - dstAlpha * srcAlpha + 255)) >> 8);
							dstC2 = (byte)(((2 * dstP2 < dstAlpha) ? (2 * srcP2 * dstP2 + srcP2 * invDstAlpha + dstP2 * invSrcAlpha) : (srcP2 * (255 + dstAlpha) + dstP2 * (255 + srcAlpha) - 2 * dstP2 * srcP2 - dstAlpha * srcAlpha + 255)) >> 8);
							dstC3 = (byte)(((2 * dstP3 < dstAlpha) ? (2 * srcP3 * dstP3 + srcP3 * invDstAlpha + dstP3 * invSrcAlpha) : (srcP3 * (255 + dstAlpha) + dstP3 * (255 + srcAlpha) - 2 * dstP3 * srcP3 - dstAlpha * srcAlpha + 255)) >> 8);
							// Alpha union as in the packed form, which again cannot be zero
							// because srcAlpha is nonzero.
							dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255) >> 8));
							dstC1 = (byte)System.Math.Min(255, dstC1 * 255 / dstAlpha);
							dstC2 = (byte)System.Math.Min(255, dstC2 * 255 / dstAlpha);
							dstC3 = (byte)System.Math.Min(255, dstC3 * 255 / dstAlpha);
							// Writes back the same four bytes it read, with the new alpha in the
							// fourth byte.
							lineSet[colorInitialized + 4 * pixel] = dstC1;
							lineSet[colorInitialized + 4 * pixel + 1] = dstC2;
							lineSet[colorInitialized + 4 * pixel + 2] = dstC3;
							lineSet[colorInitialized + 4 * pixel + 3] = dstAlpha;
						}
					}
					pixel++;
				}
			}
		}

		/// <summary>
		/// Solid-colour form for the four-byte layout: the colour is packed with alpha on top, but
		/// the destination keeps alpha in its fourth byte.
		/// </summary>
		internal override void SplitBuilder(byte[] lineSet, int colorInitialized, int cancelInitialized, int generatorAvailable, byte[] firstNames, int categoryID)
		{
			{
				int pixel = 0;
				while (pixel < cancelInitialized)
				{
					if (firstNames[categoryID + pixel] != 0)
					{
						// Unpacking follows the packed int order, not the byte order of lineSet.
						byte srcAlpha = (byte)(generatorAvailable >> 24 & 255);
						byte srcC1 = (byte)(generatorAvailable >> 16 & 255);
						byte srcC2 = (byte)(generatorAvailable >> 8 & 255);
						byte srcC3 = (byte)(generatorAvailable & 255);
						if (firstNames[categoryID + pixel] < 255)
						{
							srcAlpha = (byte)(srcAlpha * firstNames[categoryID + pixel] + 255 >> 8);
						}
						if (srcAlpha != 0)
						{
							var srcP1 = (byte)((srcC1 * srcAlpha + 255) >> 8);
							var srcP2 = (byte)((srcC2 * srcAlpha + 255) >> 8);
							var srcP3 = (byte)((srcC3 * srcAlpha + 255) >> 8);
							var dstC1 = lineSet[colorInitialized + 4 * pixel];
							var dstC2 = lineSet[colorInitialized + 4 * pixel + 1];
							var dstC3 = lineSet[colorInitialized + 4 * pixel + 2];
							var dstAlpha = lineSet[colorInitialized + 4 * pixel + 3];
							var dstP1 = (byte)((dstC1 * dstAlpha + 255) >> 8);
							var dstP2 = (byte)((dstC2 * dstAlpha + 255) >> 8);
							var dstP3 = (byte)((dstC3 * dstAlpha + 255) >> 8);
							var invDstAlpha = (byte)(255 - dstAlpha);
							var invSrcAlpha = (byte)(255 - srcAlpha);
							dstC1 = (byte)(((2 * dstP1 < dstAlpha) ? (2 * srcP1 * dstP1 + srcP1 * invDstAlpha + dstP1 * invSrcAlpha) : (srcP1 * (255 + dstAlpha) + dstP1 * (255 + srcAlpha) - 2 * dstP1 * srcP1 - dstAlpha * srcAlpha + 255)) >> 8);
							dstC2 = (byte)(((2 * dstP2 < dstAlpha) ? (2 * srcP2 * dstP2 + srcP2 * invDstAlpha + dstP2 * invSrcAlpha) : (srcP2 * (255 + dstAlpha) + dstP2 * (255 + srcAlpha) - 2 * dstP2 * srcP2 - dstAlpha * srcAlpha + 255)) >> 8);
							dstC3 = (byte)(((2 * dstP3 < dstAlpha) ? (2 * srcP3 * dstP3 + srcP3 * invDstAlpha + dstP3 * invSrcAlpha) : (srcP3 * (255 + dstAlpha) + dstP3 * (255 + srcAlpha) - 2 * dstP3 * srcP3 - dstAlpha * srcAlpha + 255)) >> 8);
							dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255) >> 8));
							dstC1 = (byte)System.Math.Min(255, dstC1 * 255 / dstAlpha);
							dstC2 = (byte)System.Math.Min(255, dstC2 * 255 / dstAlpha);
							dstC3 = (byte)System.Math.Min(255, dstC3 * 255 / dstAlpha);
							lineSet[colorInitialized + 4 * pixel] = dstC1;
							lineSet[colorInitialized + 4 * pixel + 1] = dstC2;
							lineSet[colorInitialized + 4 * pixel + 2] = dstC3;
							lineSet[colorInitialized + 4 * pixel + 3] = dstAlpha;
						}
					}
					pixel++;
				}
			}
		}

		/// <summary>
		/// The destination has three bytes per pixel and no alpha, so it is treated as opaque. The
		/// source stays four bytes per pixel with alpha last.
		/// </summary>
		internal override void CloseLine(byte[] lineSet, int colorInitialized, int cancelInitialized, byte[] generatorAvailable, int firstNames, byte[] categoryID, int colorHandle)
		{
			// Always 0: with an opaque destination there is no region where only the source is
			// covered, so the src*(255−dstAlpha) term drops out of both branches.
			byte invDstAlpha = (byte)(255 - 255);
			{
				for (int pixel = 0; pixel < cancelInitialized; pixel++)
				{
					if (categoryID[colorHandle + pixel] != 0)
					{
						byte srcC1 = generatorAvailable[firstNames + 4 * pixel];
						byte srcC2 = generatorAvailable[firstNames + 4 * pixel + 1];
						byte srcC3 = generatorAvailable[firstNames + 4 * pixel + 2];
						var srcAlpha = generatorAvailable[firstNames + 4 * pixel + 3];
						// Premultiplication happens before coverage here, and coverage then scales
						// the channels and alpha together, keeping the channels no larger than the
						// alpha.
						srcC1 = (byte)((srcC1 * srcAlpha + 255) >> 8);
						srcC2 = (byte)((srcC2 * srcAlpha + 255) >> 8);
						srcC3 = (byte)((srcC3 * srcAlpha + 255) >> 8);
						// Unlike the four-channel forms, coverage below 255 also scales the
						// already-premultiplied channels, because they are used directly in the
						// formula without being recomputed from alpha.
						if (categoryID[colorHandle + pixel] < 255)
						{
							srcC1 = (byte)((srcC1 * categoryID[colorHandle + pixel] + 255) >> 8);
							srcC2 = (byte)((srcC2 * categoryID[colorHandle + pixel] + 255) >> 8);
							srcC3 = (byte)((srcC3 * categoryID[colorHandle + pixel] + 255) >> 8);
							srcAlpha = (byte)((srcAlpha * categoryID[colorHandle + pixel] + 255) >> 8);
						}
						if (srcAlpha != 0)
						{
							// Opaque destination channels equal their premultiplied values, so
							// they enter the blend without being premultiplied.
							var dstC1 = lineSet[colorInitialized + 3 * pixel];
							var dstC2 = lineSet[colorInitialized + 3 * pixel + 1];
							var dstC3 = lineSet[colorInitialized + 3 * pixel + 2];
							var invSrcAlpha = (byte)(255 - srcAlpha);
							// Equals srcAlpha*dstAlpha with dstAlpha fixed at 255, used in the
							// screen branch.
							var alphaProduct = srcAlpha * 255;
							// The branch depends on the destination channel against half of 255.
							// For an opaque source of 128 over a destination of 100, the multiply
							// branch gives 2*128*100 = 25600, and 25600>>8 = 100. For white (255)
							// over 200, the screen branch gives 65025 − 0 + 0 + 0 + 255 = 65280,
							// and 65280>>8 = 255.
							dstC1 = (byte)(((2 * dstC1 < 255) ? (2 * srcC1 * dstC1 + srcC1 * invDstAlpha + dstC1 * invSrcAlpha) : (alphaProduct - 2 * (255 - dstC1) * (srcAlpha - srcC1) + srcC1 * invDstAlpha + dstC1 * invSrcAlpha + 255)) >> 8);
							dstC2 = (byte)(((2 * dstC2 < 255) ? (2 * srcC2 * dstC2 + srcC2 * invDstAlpha + dstC2 * invSrcAlpha) : (alphaProduct - 2 * (255 - dstC2) * (srcAlpha - srcC2) + srcC2 * invDstAlpha + dstC2 * invSrcAlpha + 255)) >> 8);
							dstC3 = (byte)(((2 * dstC3 < 255) ? (2 * srcC3 * dstC3 + srcC3 * invDstAlpha + dstC3 * invSrcAlpha) : (alphaProduct - 2 * (255 - dstC3) * (srcAlpha - srcC3) + srcC3 * invDstAlpha + dstC3 * invSrcAlpha + 255)) >> 8);
							// Only the three channels are written, since this layout stores no
							// alpha.
							lineSet[colorInitialized + 3 * pixel] = dstC1;
							lineSet[colorInitialized + 3 * pixel + 1] = dstC2;
							lineSet[colorInitialized + 3 * pixel + 2] = dstC3;
						}
					}
				}
			}
		}

		/// <summary>
		/// Solid-colour form of the three-byte blend: generatorAvailable is packed with alpha in
		/// bits 24–31, and the coverage is firstNames starting at categoryID.
		/// </summary>
		internal override void CloseLine(byte[] lineSet, int colorInitialized, int cancelInitialized, int generatorAvailable, byte[] firstNames, int categoryID)
		{
			byte invDstAlpha = (byte)(255 - 255);
			{
				for (int pixel = 0; pixel < cancelInitialized; pixel++)
				{
					if (firstNames[categoryID + pixel] != 0)
					{
						// The channel masks use byte.MaxValue, which is the same 255 mask the
						// other overloads use.
						var srcAlpha = (byte)(generatorAvailable >> 24 & byte.MaxValue);
						byte srcC1 = (byte)(generatorAvailable >> 16 & byte.MaxValue);
						byte srcC2 = (byte)(generatorAvailable >> 8 & byte.MaxValue);
						byte srcC3 = (byte)(generatorAvailable & byte.MaxValue);
						srcC1 = (byte)(srcC1 * srcAlpha + 255 >> 8);
						srcC2 = (byte)(srcC2 * srcAlpha + 255 >> 8);
						srcC3 = (byte)(srcC3 * srcAlpha + 255 >> 8);
						if (firstNames[categoryID + pixel] < 255)
						{
							srcC1 = (byte)(srcC1 * firstNames[categoryID + pixel] + 255 >> 8);
							srcC2 = (byte)(srcC2 * firstNames[categoryID + pixel] + 255 >> 8);
							srcC3 = (byte)(srcC3 * firstNames[categoryID + pixel] + 255 >> 8);
							srcAlpha = (byte)(srcAlpha * firstNames[categoryID + pixel] + 255 >> 8);
						}
						if (srcAlpha != 0)
						{
							var dstC1 = lineSet[colorInitialized + 3 * pixel];
							var dstC2 = lineSet[colorInitialized + 3 * pixel + 1];
							var dstC3 = lineSet[colorInitialized + 3 * pixel + 2];
							var invSrcAlpha = (byte)(255 - srcAlpha);
							var alphaProduct = srcAlpha * 255;
							dstC1 = (byte)(((2 * dstC1 < 255) ? (2 * srcC1 * dstC1 + srcC1 * invDstAlpha + dstC1 * invSrcAlpha) : (alphaProduct - 2 * (255 - dstC1) * (srcAlpha - srcC1) + srcC1 * invDstAlpha + dstC1 * invSrcAlpha + 255)) >> 8);
							dstC2 = (byte)(((2 * dstC2 < 255) ? (2 * srcC2 * dstC2 + srcC2 * invDstAlpha + dstC2 * invSrcAlpha) : (alphaProduct - 2 * (255 - dstC2) * (srcAlpha - srcC2) + srcC2 * invDstAlpha + dstC2 * invSrcAlpha + 255)) >> 8);
							dstC3 = (byte)(((2 * dstC3 < 255) ? (2 * srcC3 * dstC3 + srcC3 * invDstAlpha + dstC3 * invSrcAlpha) : (alphaProduct - 2 * (255 - dstC3) * (srcAlpha - srcC3) + srcC3 * invDstAlpha + dstC3 * invSrcAlpha + 255)) >> 8);
							lineSet[colorInitialized + 3 * pixel] = dstC1;
							lineSet[colorInitialized + 3 * pixel + 1] = dstC2;
							lineSet[colorInitialized + 3 * pixel + 2] = dstC3;
						}
					}
				}
			}
		}

		/// <summary>
		/// Gray layout: the source has two bytes per pixel (gray, then alpha), and the destination
		/// has one opaque gray byte per pixel. Coverage is again one byte per pixel at colorHandle
		/// + pixel.
		/// </summary>
		internal override void OrderTextFile(byte[] lineSet, int colorInitialized, int cancelInitialized, byte[] generatorAvailable, int firstNames, byte[] categoryID, int colorHandle)
		{
			// Always 0 for the same reason as the three-byte form: the destination is treated as
			// opaque.
			byte invDstAlpha = (byte)(255 - 255);
			{
				for (int pixel = 0; pixel < cancelInitialized; pixel++)
				{
					if (categoryID[colorHandle + pixel] != 0)
					{
						var srcGray = generatorAvailable[firstNames + 2 * pixel];
						var srcAlpha = generatorAvailable[firstNames + 2 * pixel + 1];
						// Premultiplies the gray value before coverage, matching the order of the
						// three-channel opaque form.
						srcGray = (byte)((srcGray * srcAlpha + 255) >> 8);
						if (categoryID[colorHandle + pixel] < 255)
						{
							srcGray = (byte)((srcGray * categoryID[colorHandle + pixel] + 255) >> 8);
							srcAlpha = (byte)((srcAlpha * categoryID[colorHandle + pixel] + 255) >> 8);
						}
						if (srcAlpha != 0)
						{
							// One byte per destination pixel, so the offset advances by pixel
							// rather than by a multiple.
							var dstGray = lineSet[colorInitialized + pixel];
							var invSrcAlpha = (byte)(255 - srcAlpha);
							var alphaProduct = srcAlpha * 255;
							// Applies the same single-channel overlay as the three-byte form: the
							// multiply branch when the destination is below half of 255, otherwise
							// the screen branch. The result is rounded down by >>8.
							dstGray = (byte)(((2 * dstGray < 255) ? (2 * srcGray * dstGray + srcGray * invDstAlpha + dstGray * invSrcAlpha) : (alphaProduct - 2 * (255 - dstGray) * (srcAlpha - srcGray) + srcGray * invDstAlpha + dstGray * invSrcAlpha + 255)) >> 8);
							lineSet[colorInitialized + pixel] = dstGray;
						}
					}
				}
			}
		}

		/// <summary>
		/// Solid-gray form: generatorAvailable holds alpha in bits 8–15 and gray in bits 0–7, and
		/// firstNames/categoryID are the coverage array and its offset.
		/// </summary>
		internal override void OrderTextFile(byte[] lineSet, int colorInitialized, int cancelInitialized, int generatorAvailable, byte[] firstNames, int categoryID)
		{
			byte invDstAlpha = (byte)(255 - 255);
			{
				for (int pixel = 0; pixel < cancelInitialized; pixel++)
				{
					if (firstNames[categoryID + pixel] != 0)
					{
						// Only the low two bytes of the packed value are read, and any higher bits
						// are ignored.
						var srcAlpha = (byte)(generatorAvailable >> 8 & 255);
						var srcGray = (byte)(generatorAvailable & 255);
						srcGray = (byte)(srcGray * srcAlpha + 255 >> 8);
						if (firstNames[categoryID + pixel] < 255)
						{
							srcGray = (byte)(srcGray * firstNames[categoryID + pixel] + 255 >> 8);
							srcAlpha = (byte)(srcAlpha * firstNames[categoryID + pixel] + 255 >> 8);
						}
						if (srcAlpha != 0)
						{
							var dstGray = lineSet[colorInitialized + pixel];
							var invSrcAlpha = (byte)(255 - srcAlpha);
							var alphaProduct = srcAlpha * 255;
							// The gray result is written back in place, and the destination has no
							// alpha to update.
							dstGray = (byte)(((2 * dstGray < 255) ? (2 * srcGray * dstGray + srcGray * invDstAlpha + dstGray * invSrcAlpha) : (alphaProduct - 2 * (255 - dstGray) * (srcAlpha - srcGray) + srcGray * invDstAlpha + dstGray * invSrcAlpha + 255)) >> 8);
							lineSet[colorInitialized + pixel] = dstGray;
						}
					}
				}
			}
		}
	}
}
