/*
 * Blends source pixels into a destination buffer in place with a colour-burn rule, weighted per
 * pixel by a byte coverage mask. BuilderTable declares the overloads as virtual methods, and all
 * of its bodies but one throw NotSupportedException; FunctionEventArgs overrides all ten. Each
 * override walks pathMap pixels and skips any pixel whose coverage is zero. It then scales the
 * source alpha by coverage, skips the pixel if that alpha is zero, and otherwise burns each
 * channel and writes it back. The overloads differ in pixel layout (packed ARGB ints, RGBA bytes,
 * opaque RGB bytes, opaque grey bytes or grey-alpha byte pairs) and in whether the source is a
 * buffer or one packed colour; nothing is kept between calls.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Every method is virtual. A caller holding a plain BuilderTable gets NotSupportedException
	/// from nine of them, while the solid-colour PrintStore overload has an empty body and returns
	/// without touching the buffer.
	/// </summary>
	internal class BuilderTable
	{
		public BuilderTable()
		{

		}

		/// <summary>
		/// Buffer-source overloads take (destination, destination offset, pixel count, source,
		/// source offset, coverage mask, mask offset). Solid-colour overloads take (destination,
		/// destination offset, pixel count, packed colour, coverage mask, mask offset). The
		/// overrides in FunctionEventArgs use the parameters in these positions.
		/// </summary>
		internal virtual void SearchFunction(int[] optionsDisposed, int nextOptions, int pathMap, int[] sessionCollection, int captionList, byte[] currentUrl, int currentCaption)
		{
			throw new NotSupportedException();
		}

		internal virtual void SearchFunction(int[] optionsDisposed, int nextOptions, int pathMap, int sessionCollection, byte[] captionList, int currentUrl)
		{
			throw new NotSupportedException();
		}

		internal virtual void SearchFunction(byte[] optionsDisposed, int nextOptions, int pathMap, byte[] sessionCollection, int captionList, byte[] currentUrl, int currentCaption)
		{
			throw new NotSupportedException();
		}

		internal virtual void SearchFunction(byte[] optionsDisposed, int nextOptions, int pathMap, int sessionCollection, byte[] captionList, int currentUrl)
		{
			throw new NotSupportedException();
		}

		internal virtual void InsertToolbox(byte[] optionsDisposed, int nextOptions, int pathMap, byte[] sessionCollection, int captionList, byte[] currentUrl, int currentCaption)
		{
			throw new NotSupportedException();
		}

		internal virtual void InsertToolbox(byte[] optionsDisposed, int nextOptions, int pathMap, int sessionCollection, byte[] captionList, int currentUrl)
		{
			throw new NotSupportedException();
		}

		internal virtual void BatchBuildSelection(byte[] optionsDisposed, int nextOptions, int pathMap, byte[] sessionCollection, int captionList, byte[] currentUrl, int currentCaption)
		{
			throw new NotSupportedException();
		}

		internal virtual void BatchBuildSelection(byte[] optionsDisposed, int nextOptions, int pathMap, int sessionCollection, byte[] captionList, int currentUrl)
		{
			throw new NotSupportedException();
		}

		internal virtual void PrintStore(byte[] optionsDisposed, int nextOptions, int pathMap, byte[] sessionCollection, int captionList, byte[] currentUrl, int currentCaption)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Unlike the other nine, this body is empty, so calling it on a base instance leaves the
		/// buffer unchanged instead of throwing.
		/// </summary>
		internal virtual void PrintStore(byte[] optionsDisposed, int nextOptions, int pathMap, int sessionCollection, byte[] captionList, int currentUrl)
		{

		}
	}

	/// <summary>
	/// Implements every BuilderTable overload with the same per-pixel burn step and varies only how
	/// pixels are read and written for each layout. It has no fields, so one instance can serve any
	/// number of calls.
	/// </summary>
	internal class FunctionEventArgs : BuilderTable
	{
		public FunctionEventArgs()
		{

		}

		/// <summary>
		/// Blends packed ARGB source ints into packed ARGB destination ints, with alpha in bits
		/// 24..31 and blue in bits 0..7. Pixel t reads source index captionList + t, mask index
		/// currentCaption + t and destination index nextOptions + t, so all three arrays must reach
		/// those indices. Otherwise an IndexOutOfRangeException stops the run with earlier pixels
		/// already written. A pixel count of zero or less writes nothing.
		/// </summary>
		internal override void SearchFunction(int[] optionsDisposed, int nextOptions, int pathMap, int[] sessionCollection, int captionList, byte[] currentUrl, int currentCaption)
		{
			byte destAlpha, destRed, destGreen, destBlue;

			byte srcAlpha, srcRed, srcGreen, srcBlue;

			for (int t = 0; t < pathMap; t++)
			{
				// A zero coverage byte leaves the destination pixel untouched, so masked-out
				// pixels are neither read nor written.
				if (currentUrl[currentCaption + t] != 0)
				{
					// Right-shifting a negative int fills with sign bits, and the & 0xff keeps
					// only the wanted byte, so an alpha of 128 or more still unpacks correctly.
					srcAlpha = (byte)((sessionCollection[captionList + t] >> 24) & 0xff);
					srcRed = (byte)((sessionCollection[captionList + t] >> 16) & 0xff);
					srcGreen = (byte)((sessionCollection[captionList + t] >> 8) & 0xff);
					srcBlue = (byte)((sessionCollection[captionList + t] >> 0) & 0xff);

					// Full coverage of 255 keeps the source alpha as it is. Partial coverage
					// scales it as (alpha * coverage + 255) >> 8; for example, alpha 200 at
					// coverage 128 gives 25855 >> 8 = 100.
					if (currentUrl[currentCaption + t] < 0xff)
					{
						srcAlpha = (byte)((srcAlpha * currentUrl[currentCaption + t] + 0xff) >> 8);
					}

					// Since (a * c + 255) >> 8 is at least 1 whenever a and c are both at least 1,
					// only a source alpha that was already zero reaches zero here, and such pixels
					// are left as they are.
					if (srcAlpha != 0)
					{
						destAlpha = (byte)((optionsDisposed[nextOptions + t] >> 24) & 0xff);
						destRed = (byte)((optionsDisposed[nextOptions + t] >> 16) & 0xff);
						destGreen = (byte)((optionsDisposed[nextOptions + t] >> 8) & 0xff);
						destBlue = (byte)((optionsDisposed[nextOptions + t] >> 0) & 0xff);

						// The complements weight the part of each pixel that the other one does
						// not cover. For an opaque destination, invDestAlpha is 0 and the
						// source-only term drops out of the sum.
						byte invDestAlpha = (byte)(255 - destAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);

						// These products and bothAlpha are computed once per pixel and feed both
						// the branch test and the quotient of the burn step for each channel.
						int destRedScaled = destRed * srcAlpha;
						int destGreenScaled = destGreen * srcAlpha;
						int destBlueScaled = destBlue * srcAlpha;

						int srcRedScaled = srcRed * destAlpha;
						int srcGreenScaled = srcGreen * destAlpha;
						int srcBlueScaled = srcBlue * destAlpha;

						int bothAlpha = srcAlpha * destAlpha;

						// Per channel with s = source, d = destination, sa and da = alphas, all
						// 0..255. If s*da + d*sa <= sa*da, the channel burns fully and only the
						// two uncovered terms remain: s*(255-da) + d*(255-sa). Otherwise sa*(s*da
						// + d*sa - sa*da)/s is added to those terms. The final >> 8 stands in for
						// dividing by 255, and the +255 on this branch rounds up. The divide by s
						// is reached only on the second branch, which s = 0 never takes, and that
						// branch is capped at 0xFFFF. Every intermediate is at most about 255^3,
						// which fits in an int.
						destRed = (byte)(((srcRed == 0 || srcRedScaled + destRedScaled <= bothAlpha) ? (srcRed * invDestAlpha + destRed * invSrcAlpha) : System.Math.Min(srcAlpha * (srcRedScaled + destRedScaled - bothAlpha) / srcRed + srcRed * invDestAlpha + destRed * invSrcAlpha + 255, 0xffff)) >> 8);
						destGreen = (byte)(((srcGreen == 0 || srcGreenScaled + destGreenScaled <= bothAlpha) ? (srcGreen * invDestAlpha + destGreen * invSrcAlpha) : System.Math.Min(srcAlpha * (srcGreenScaled + destGreenScaled - bothAlpha) / srcGreen + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255, 0xffff)) >> 8);
						destBlue = (byte)(((srcBlue == 0 || srcBlueScaled + destBlueScaled <= bothAlpha) ? (srcBlue * invDestAlpha + destBlue * invSrcAlpha) : System.Math.Min(srcAlpha * (srcBlueScaled + destBlueScaled - bothAlpha) / srcBlue + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255, 0xffff)) >> 8);

						// Output alpha is sa + da - sa*da/255, with the product rounded by (x +
						// 255) >> 8. For example, sa 100 and da 200 give 20255 >> 8 = 79, so 100 +
						// 200 - 79 = 221; two full alphas give 255, and the result stays within a
						// byte.
						destAlpha = (byte)(srcAlpha + destAlpha - ((srcAlpha * destAlpha + 255) >> 8));

						// Repacks the pixel as ARGB. An alpha of 128 or more shifted into bits
						// 24..31 makes the int negative, which the unpacking above still reads
						// back correctly.
						optionsDisposed[nextOptions + t] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
					}
				}
			}
		}

		/// <summary>
		/// Blends one packed ARGB colour over packed ARGB destination ints. Here captionList is the
		/// coverage mask and currentUrl is its offset, and the mask and the destination each
		/// advance by one element per pixel.
		/// </summary>
		internal override void SearchFunction(int[] optionsDisposed, int nextOptions, int pathMap, int sessionCollection, byte[] captionList, int currentUrl)
		{
			byte destAlpha, destRed, destGreen, destBlue;

			byte srcAlpha, srcRed, srcGreen, srcBlue;

			// The colour channels do not change across the run, so they are unpacked once before
			// the loop.
			srcRed = (byte)((sessionCollection >> 16) & 0xff);
			srcGreen = (byte)((sessionCollection >> 8) & 0xff);
			srcBlue = (byte)((sessionCollection >> 0) & 0xff);

			for (int t = 0; t < pathMap; t++)
			{
				if (captionList[currentUrl + t] != 0)
				{
					// Alpha is re-read from the packed colour for each covered pixel because the
					// coverage scaling below overwrites srcAlpha. Reading it only once would
					// compound the scaling from one pixel to the next.
					srcAlpha = (byte)((sessionCollection >> 24) & 0xff);

					if (captionList[currentUrl + t] < 0xff)
					{
						srcAlpha = (byte)((srcAlpha * captionList[currentUrl + t] + 0xff) >> 8);
					}

					if (srcAlpha != 0)
					{
						destAlpha = (byte)((optionsDisposed[nextOptions + t] >> 24) & 0xff);
						destRed = (byte)((optionsDisposed[nextOptions + t] >> 16) & 0xff);
						destGreen = (byte)((optionsDisposed[nextOptions + t] >> 8) & 0xff);
						destBlue = (byte)((optionsDisposed[nextOptions + t] >> 0) & 0xff);

						byte invDestAlpha = (byte)(255 - destAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);

						int destRedScaled = destRed * srcAlpha;
						int destGreenScaled = destGreen * srcAlpha;
						int destBlueScaled = destBlue * srcAlpha;

						int srcRedScaled = srcRed * destAlpha;
						int srcGreenScaled = srcGreen * destAlpha;
						int srcBlueScaled = srcBlue * destAlpha;

						int bothAlpha = srcAlpha * destAlpha;

						destRed = (byte)(((srcRed == 0 || srcRedScaled + destRedScaled <= bothAlpha) ? (srcRed * invDestAlpha + destRed * invSrcAlpha) : System.Math.Min(srcAlpha * (srcRedScaled + destRedScaled - bothAlpha) / srcRed + srcRed * invDestAlpha + destRed * invSrcAlpha + 255, 0xffff)) >> 8);
						destGreen = (byte)(((srcGreen == 0 || srcGreenScaled + destGreenScaled <= bothAlpha) ? (srcGreen * invDestAlpha + destGreen * invSrcAlpha) : System.Math.Min(srcAlpha * (srcGreenScaled + destGreenScaled - bothAlpha) / srcGreen + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255, 0xffff)) >> 8);
						destBlue = (byte)(((srcBlue == 0 || srcBlueScaled + destBlueScaled <= bothAlpha) ? (srcBlue * invDestAlpha + destBlue * invSrcAlpha) : System.Math.Min(srcAlpha * (srcBlueScaled + destBlueScaled - bothAlpha) / srcBlue + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255, 0xffff)) >> 8);

						destAlpha = (byte)(srcAlpha + destAlpha - ((srcAlpha * destAlpha + 255) >> 8));

						optionsDisposed[nextOptions + t] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
					}
				}
			}
		}

		/// <summary>
		/// Blends RGBA byte pixels, four bytes each in red, green, blue, alpha order, from
		/// sessionCollection at captionList into optionsDisposed at nextOptions. The mask is read
		/// at currentUrl[currentCaption + t]. Both buffer offsets are in bytes, so pixel t starts 4
		/// * t bytes past each offset.
		/// </summary>
		internal override void SearchFunction(byte[] optionsDisposed, int nextOptions, int pathMap, byte[] sessionCollection, int captionList, byte[] currentUrl, int currentCaption)
		{
			byte destAlpha, destRed, destGreen, destBlue;

			byte srcAlpha, srcRed, srcGreen, srcBlue;

			for (int t = 0; t < pathMap; t++)
			{
				if (currentUrl[currentCaption + t] != 0)
				{
					// Source bytes are read only for covered pixels, because the mask rather than
					// the source alpha decides whether a pixel is visited.
					srcRed = sessionCollection[captionList + 4 * t];
					srcGreen = sessionCollection[captionList + 4 * t + 1];
					srcBlue = sessionCollection[captionList + 4 * t + 2];
					srcAlpha = sessionCollection[captionList + 4 * t + 3];

					if (currentUrl[currentCaption + t] < 0xff)
					{
						srcAlpha = (byte)((srcAlpha * currentUrl[currentCaption + t] + 0xff) >> 8);
					}

					if (srcAlpha != 0)
					{
						destRed = optionsDisposed[nextOptions + 4 * t];
						destGreen = optionsDisposed[nextOptions + 4 * t + 1];
						destBlue = optionsDisposed[nextOptions + 4 * t + 2];
						destAlpha = optionsDisposed[nextOptions + 4 * t + 3];

						byte invDestAlpha = (byte)(255 - destAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);

						int destRedScaled = destRed * srcAlpha;
						int destGreenScaled = destGreen * srcAlpha;
						int destBlueScaled = destBlue * srcAlpha;

						int srcRedScaled = srcRed * destAlpha;
						int srcGreenScaled = srcGreen * destAlpha;
						int srcBlueScaled = srcBlue * destAlpha;

						int bothAlpha = srcAlpha * destAlpha;

						// Worked case with both alphas at 255 and s = 128, d = 200: 32640 + 51000
						// = 83640 > 65025, so the second branch gives 255*18615/128 = 37084, plus
						// 255 = 37339, and >> 8 = 145. With s = 50 and d = 100, 38250 <= 65025
						// selects the first branch, and both weights are 0, giving 0.
						destRed = (byte)(((srcRed == 0 || srcRedScaled + destRedScaled <= bothAlpha) ? (srcRed * invDestAlpha + destRed * invSrcAlpha) : System.Math.Min(srcAlpha * (srcRedScaled + destRedScaled - bothAlpha) / srcRed + srcRed * invDestAlpha + destRed * invSrcAlpha + 255, 0xffff)) >> 8);
						destGreen = (byte)(((srcGreen == 0 || srcGreenScaled + destGreenScaled <= bothAlpha) ? (srcGreen * invDestAlpha + destGreen * invSrcAlpha) : System.Math.Min(srcAlpha * (srcGreenScaled + destGreenScaled - bothAlpha) / srcGreen + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255, 0xffff)) >> 8);
						destBlue = (byte)(((srcBlue == 0 || srcBlueScaled + destBlueScaled <= bothAlpha) ? (srcBlue * invDestAlpha + destBlue * invSrcAlpha) : System.Math.Min(srcAlpha * (srcBlueScaled + destBlueScaled - bothAlpha) / srcBlue + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255, 0xffff)) >> 8);

						destAlpha = (byte)(srcAlpha + destAlpha - ((srcAlpha * destAlpha + 255) >> 8));

						// All four bytes are written back in the same order they were read,
						// including the combined alpha.
						optionsDisposed[nextOptions + 4 * t] = destRed;
						optionsDisposed[nextOptions + 4 * t + 1] = destGreen;
						optionsDisposed[nextOptions + 4 * t + 2] = destBlue;
						optionsDisposed[nextOptions + 4 * t + 3] = destAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Blends a packed ARGB colour into RGBA byte pixels. The colour is unpacked by shifts, as
		/// in the int overloads, while the destination advances four bytes per pixel and the mask
		/// one byte per pixel.
		/// </summary>
		internal override void SearchFunction(byte[] optionsDisposed, int nextOptions, int pathMap, int sessionCollection, byte[] captionList, int currentUrl)
		{
			byte destAlpha, destRed, destGreen, destBlue;

			byte srcAlpha, srcRed, srcGreen, srcBlue;

			srcRed = (byte)((sessionCollection >> 16) & 0xff);
			srcGreen = (byte)((sessionCollection >> 8) & 0xff);
			srcBlue = (byte)((sessionCollection >> 0) & 0xff);

			for (int t = 0; t < pathMap; t++)
			{
				if (captionList[currentUrl + t] != 0)
				{
					// Alpha is reset from the packed colour on each covered pixel, since the
					// coverage step rewrites srcAlpha.
					srcAlpha = (byte)((sessionCollection >> 24) & 0xff);

					if (captionList[currentUrl + t] < 0xff)
					{
						srcAlpha = (byte)((srcAlpha * captionList[currentUrl + t] + 0xff) >> 8);
					}

					if (srcAlpha != 0)
					{
						destRed = optionsDisposed[nextOptions + 4 * t];
						destGreen = optionsDisposed[nextOptions + 4 * t + 1];
						destBlue = optionsDisposed[nextOptions + 4 * t + 2];
						destAlpha = optionsDisposed[nextOptions + 4 * t + 3];

						byte invDestAlpha = (byte)(255 - destAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);

						int destRedScaled = destRed * srcAlpha;
						int destGreenScaled = destGreen * srcAlpha;
						int destBlueScaled = destBlue * srcAlpha;

						int srcRedScaled = srcRed * destAlpha;
						int srcGreenScaled = srcGreen * destAlpha;
						int srcBlueScaled = srcBlue * destAlpha;

						int bothAlpha = srcAlpha * destAlpha;

						destRed = (byte)(((srcRed == 0 || srcRedScaled + destRedScaled <= bothAlpha) ? (srcRed * invDestAlpha + destRed * invSrcAlpha) : System.Math.Min(srcAlpha * (srcRedScaled + destRedScaled - bothAlpha) / srcRed + srcRed * invDestAlpha + destRed * invSrcAlpha + 255, 0xffff)) >> 8);
						destGreen = (byte)(((srcGreen == 0 || srcGreenScaled + destGreenScaled <= bothAlpha) ? (srcGreen * invDestAlpha + destGreen * invSrcAlpha) : System.Math.Min(srcAlpha * (srcGreenScaled + destGreenScaled - bothAlpha) / srcGreen + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255, 0xffff)) >> 8);
						destBlue = (byte)(((srcBlue == 0 || srcBlueScaled + destBlueScaled <= bothAlpha) ? (srcBlue * invDestAlpha + destBlue * invSrcAlpha) : System.Math.Min(srcAlpha * (srcBlueScaled + destBlueScaled - bothAlpha) / srcBlue + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255, 0xffff)) >> 8);

						destAlpha = (byte)(srcAlpha + destAlpha - ((srcAlpha * destAlpha + 255) >> 8));

						optionsDisposed[nextOptions + 4 * t] = destRed;
						optionsDisposed[nextOptions + 4 * t + 1] = destGreen;
						optionsDisposed[nextOptions + 4 * t + 2] = destBlue;
						optionsDisposed[nextOptions + 4 * t + 3] = destAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Blends RGBA byte source pixels into three-byte RGB destination pixels that hold no
		/// alpha. The destination is treated as opaque through a fixed alpha of 255, and only the
		/// three colour bytes are written back, so the blended alpha is not stored.
		/// </summary>
		internal override void PrintStore(byte[] optionsDisposed, int nextOptions, int pathMap, byte[] sessionCollection, int captionList, byte[] currentUrl, int currentCaption)
		{
			byte destAlpha;

			byte destRed, destGreen, destBlue;

			byte srcAlpha, srcRed, srcGreen, srcBlue;

			// With destAlpha fixed at 255, invDestAlpha is 0 for every pixel, so the s*(255-da)
			// term always vanishes.
			destAlpha = 0xff;

			for (int t = 0; t < pathMap; t++)
			{
				if (currentUrl[currentCaption + t] != 0)
				{
					srcRed = sessionCollection[captionList + 4 * t];
					srcGreen = sessionCollection[captionList + 4 * t + 1];
					srcBlue = sessionCollection[captionList + 4 * t + 2];
					srcAlpha = sessionCollection[captionList + 4 * t + 3];

					if (currentUrl[currentCaption + t] < 0xff)
					{
						srcAlpha = (byte)((srcAlpha * currentUrl[currentCaption + t] + 0xff) >> 8);
					}

					if (srcAlpha != 0)
					{
						// Destination pixels are three bytes apart while source pixels are four,
						// so the two buffers advance at different strides.
						destRed = optionsDisposed[nextOptions + 3 * t];
						destGreen = optionsDisposed[nextOptions + 3 * t + 1];
						destBlue = optionsDisposed[nextOptions + 3 * t + 2];

						byte invDestAlpha = (byte)(255 - destAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);

						int destRedScaled = destRed * srcAlpha;
						int destGreenScaled = destGreen * srcAlpha;
						int destBlueScaled = destBlue * srcAlpha;

						int srcRedScaled = srcRed * destAlpha;
						int srcGreenScaled = srcGreen * destAlpha;
						int srcBlueScaled = srcBlue * destAlpha;

						int bothAlpha = srcAlpha * destAlpha;

						// This form has no zero-channel guard or 0xffff cap. With da fixed at 255,
						// s = 0 turns the test into d*sa <= sa*255, which holds for every d, so
						// the divide is never reached. On the second branch, d <= 255 keeps the
						// quotient at most 255*sa, so the sum stays at most 65280 and shifts to at
						// most 255.
						destRed = (byte)(((srcRedScaled + destRedScaled <= bothAlpha) ? (srcRed * invDestAlpha + destRed * invSrcAlpha) : (srcAlpha * (srcRedScaled + destRedScaled - bothAlpha) / srcRed + srcRed * invDestAlpha + destRed * invSrcAlpha + 255)) >> 8);
						destGreen = (byte)(((srcGreenScaled + destGreenScaled <= bothAlpha) ? (srcGreen * invDestAlpha + destGreen * invSrcAlpha) : (srcAlpha * (srcGreenScaled + destGreenScaled - bothAlpha) / srcGreen + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255)) >> 8);
						destBlue = (byte)(((srcBlueScaled + destBlueScaled <= bothAlpha) ? (srcBlue * invDestAlpha + destBlue * invSrcAlpha) : (srcAlpha * (srcBlueScaled + destBlueScaled - bothAlpha) / srcBlue + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255)) >> 8);

						optionsDisposed[nextOptions + 3 * t] = destRed;
						optionsDisposed[nextOptions + 3 * t + 1] = destGreen;
						optionsDisposed[nextOptions + 3 * t + 2] = destBlue;
					}
				}
			}
		}

		/// <summary>
		/// Blends a packed ARGB colour over RGB destination pixels, again treated as opaque. Unlike
		/// the other overloads, partial coverage here scales the colour channels as well as the
		/// alpha.
		/// </summary>
		internal override void PrintStore(byte[] optionsDisposed, int nextOptions, int pathMap, int sessionCollection, byte[] captionList, int currentUrl)
		{
			byte destAlpha;

			byte destRed, destGreen, destBlue, srcAlpha;

			byte colorRed, colorGreen, colorBlue;
			byte srcRed, srcGreen, srcBlue;

			destAlpha = 0xff;

			colorRed = (byte)((sessionCollection >> 16) & 0xff);
			colorGreen = (byte)((sessionCollection >> 8) & 0xff);
			colorBlue = (byte)((sessionCollection >> 0) & 0xff);

			for (int t = 0; t < pathMap; t++)
			{
				if (captionList[currentUrl + t] != 0)
				{
					// Alpha and colour are reloaded from the unscaled values for each covered
					// pixel because the coverage step overwrites all four.
					srcAlpha = (byte)((sessionCollection >> 24) & 0xff);
					srcRed = colorRed;
					srcGreen = colorGreen;
					srcBlue = colorBlue;

					if (captionList[currentUrl + t] < 0xff)
					{
						// For example, red 200 at coverage 128 becomes (25600 + 255) >> 8 = 100,
						// and the alpha is scaled the same way.
						srcRed = (byte)((srcRed * captionList[currentUrl + t] + 0xff) >> 8);
						srcGreen = (byte)((srcGreen * captionList[currentUrl + t] + 0xff) >> 8);
						srcBlue = (byte)((srcBlue * captionList[currentUrl + t] + 0xff) >> 8);

						srcAlpha = (byte)((srcAlpha * captionList[currentUrl + t] + 0xff) >> 8);
					}

					if (srcAlpha != 0)
					{
						destRed = optionsDisposed[nextOptions + 3 * t];
						destGreen = optionsDisposed[nextOptions + 3 * t + 1];
						destBlue = optionsDisposed[nextOptions + 3 * t + 2];

						byte invDestAlpha = (byte)(255 - destAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);

						int destRedScaled = destRed * srcAlpha;
						int destGreenScaled = destGreen * srcAlpha;
						int destBlueScaled = destBlue * srcAlpha;

						int srcRedScaled = srcRed * destAlpha;
						int srcGreenScaled = srcGreen * destAlpha;
						int srcBlueScaled = srcBlue * destAlpha;

						int bothAlpha = srcAlpha * destAlpha;

						// This is the same unguarded form as the RGB buffer overload. The fixed
						// destination alpha of 255 keeps a zero channel on the first branch,
						// including a channel that coverage scaling has reduced to 0.
						destRed = (byte)(((srcRedScaled + destRedScaled <= bothAlpha) ? (srcRed * invDestAlpha + destRed * invSrcAlpha) : (srcAlpha * (srcRedScaled + destRedScaled - bothAlpha) / srcRed + srcRed * invDestAlpha + destRed * invSrcAlpha + 255)) >> 8);
						destGreen = (byte)(((srcGreenScaled + destGreenScaled <= bothAlpha) ? (srcGreen * invDestAlpha + destGreen * invSrcAlpha) : (srcAlpha * (srcGreenScaled + destGreenScaled - bothAlpha) / srcGreen + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255)) >> 8);
						destBlue = (byte)(((srcBlueScaled + destBlueScaled <= bothAlpha) ? (srcBlue * invDestAlpha + destBlue * invSrcAlpha) : (srcAlpha * (srcBlueScaled + destBlueScaled - bothAlpha) / srcBlue + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255)) >> 8);

						optionsDisposed[nextOptions + 3 * t] = destRed;
						optionsDisposed[nextOptions + 3 * t + 1] = destGreen;
						optionsDisposed[nextOptions + 3 * t + 2] = destBlue;
					}
				}
			}
		}

		/// <summary>
		/// Blends grey-alpha byte pairs, grey first and then alpha, into a grey destination with
		/// one byte per pixel that is treated as opaque. Source pixel s sits at captionList + 2 * s
		/// and destination pixel s at nextOptions + s.
		/// </summary>
		internal override void InsertToolbox(byte[] optionsDisposed, int nextOptions, int pathMap, byte[] sessionCollection, int captionList, byte[] currentUrl, int currentCaption)
		{
			byte destAlpha;

			byte destGray, srcAlpha, srcGray;

			// Fixing destAlpha at 255 makes invDestAlpha zero and bounds the result in the same
			// way as the RGB overloads, so the grey burn below has no zero guard or cap.
			destAlpha = 0xff;

			for (int s = 0; s < pathMap; s++)
			{
				if (currentUrl[currentCaption + s] != 0)
				{
					srcGray = sessionCollection[captionList + 2 * s];
					srcAlpha = sessionCollection[captionList + 2 * s + 1];

					if (currentUrl[currentCaption + s] < 0xff)
					{
						srcAlpha = (byte)((srcAlpha * currentUrl[currentCaption + s] + 0xff) >> 8);
					}

					if (srcAlpha != 0)
					{
						// Only the grey byte is read, because this destination layout has no alpha
						// byte.
						destGray = optionsDisposed[nextOptions + s];

						byte invDestAlpha = (byte)(255 - destAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);

						int destGrayScaled = destGray * srcAlpha;
						int srcGrayScaled = srcGray * destAlpha;
						int bothAlpha = srcAlpha * destAlpha;

						// With da = 255, srcGray = 0 reduces the test to d*sa <= sa*255, which
						// always holds, so the divide is never reached. For example, s = 0, d =
						// 180 and sa = 128 give 180*127 = 22860, and >> 8 = 89.
						destGray = (byte)(((srcGrayScaled + destGrayScaled <= bothAlpha) ? (srcGray * invDestAlpha + destGray * invSrcAlpha) : (srcAlpha * (srcGrayScaled + destGrayScaled - bothAlpha) / srcGray + srcGray * invDestAlpha + destGray * invSrcAlpha + 255)) >> 8);
						optionsDisposed[nextOptions + s] = destGray;
					}
				}
			}
		}

		/// <summary>
		/// Blends a solid grey colour over opaque grey pixels. The packed colour holds grey in bits
		/// 0..7 and alpha in bits 8..15, and higher bits are ignored.
		/// </summary>
		internal override void InsertToolbox(byte[] optionsDisposed, int nextOptions, int pathMap, int sessionCollection, byte[] captionList, int currentUrl)
		{
			byte destAlpha;

			byte destGray;

			byte colorAlpha, srcAlpha, srcGray;

			destAlpha = 0xff;

			colorAlpha = (byte)((sessionCollection >> 8) & 0xff);
			srcGray = (byte)((sessionCollection >> 0) & 0xff);

			for (int t = 0; t < pathMap; t++)
			{
				if (captionList[currentUrl + t] != 0)
				{
					// srcAlpha is reset to the colour's alpha for each covered pixel, because the
					// coverage step overwrites it.
					srcAlpha = colorAlpha;

					if (captionList[currentUrl + t] < 0xff)
					{
						srcAlpha = (byte)((srcAlpha * captionList[currentUrl + t] + 0xff) >> 8);
					}

					if (srcAlpha != 0)
					{
						destGray = optionsDisposed[nextOptions + t];

						byte invDestAlpha = (byte)(255 - destAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);

						int destGrayScaled = destGray * srcAlpha;
						int srcGrayScaled = srcGray * destAlpha;
						int bothAlpha = srcAlpha * destAlpha;

						// This is the same single-channel burn as the grey buffer overload,
						// applied to the constant grey value.
						destGray = (byte)(((srcGrayScaled + destGrayScaled <= bothAlpha) ? (srcGray * invDestAlpha + destGray * invSrcAlpha) : (srcAlpha * (srcGrayScaled + destGrayScaled - bothAlpha) / srcGray + srcGray * invDestAlpha + destGray * invSrcAlpha + 255)) >> 8);
						optionsDisposed[nextOptions + t] = destGray;
					}
				}
			}
		}

		/// <summary>
		/// Blends grey-alpha byte pairs into grey-alpha byte pairs, two bytes per pixel on both
		/// sides. Unlike the opaque grey overloads, the destination alpha is read for each pixel
		/// and updated.
		/// </summary>
		internal override void BatchBuildSelection(byte[] optionsDisposed, int nextOptions, int pathMap, byte[] sessionCollection, int captionList, byte[] currentUrl, int currentCaption)
		{
			byte destAlpha, destGray;

			byte srcAlpha, srcGray;

			for (int t = 0; t < pathMap; t++)
			{
				if (currentUrl[currentCaption + t] != 0)
				{
					srcGray = sessionCollection[captionList + 2 * t];
					srcAlpha = sessionCollection[captionList + 2 * t + 1];

					if (currentUrl[currentCaption + t] < 0xff)
					{
						srcAlpha = (byte)((srcAlpha * currentUrl[currentCaption + t] + 0xff) >> 8);
					}

					if (srcAlpha != 0)
					{
						// Because da varies here, the burn step below keeps the srcGray == 0 guard
						// and the 0xffff cap that the colour routines use.
						destGray = optionsDisposed[nextOptions + 2 * t];
						destAlpha = optionsDisposed[nextOptions + 2 * t + 1];

						byte invDestAlpha = (byte)(255 - destAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);

						int destGrayScaled = destGray * srcAlpha;
						int srcGrayScaled = srcGray * destAlpha;
						int bothAlpha = srcAlpha * destAlpha;

						// Worked case with s = 100, d = 100, sa = 255, da = 128: 12800 + 25500 =
						// 38300 > 32640, so 255*5660/100 = 14433, plus 100*127 = 12700, plus 255 =
						// 27388, and >> 8 = 106. The alpha becomes 255 + 128 - 128 = 255.
						destGray = (byte)(((srcGray == 0 || srcGrayScaled + destGrayScaled <= bothAlpha) ? (srcGray * invDestAlpha + destGray * invSrcAlpha) : System.Math.Min(srcAlpha * (srcGrayScaled + destGrayScaled - bothAlpha) / srcGray + srcGray * invDestAlpha + destGray * invSrcAlpha + 255, 0xffff)) >> 8);
						destAlpha = (byte)(srcAlpha + destAlpha - ((srcAlpha * destAlpha + 255) >> 8));

						// Grey and alpha are stored back in the same two-byte order they were
						// read.
						optionsDisposed[nextOptions + 2 * t] = destGray;
						optionsDisposed[nextOptions + 2 * t + 1] = destAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Blends a solid grey colour, with grey in bits 0..7 and alpha in bits 8..15, over
		/// grey-alpha byte pairs, and reads and updates the destination alpha for each pixel.
		/// </summary>
		internal override void BatchBuildSelection(byte[] optionsDisposed, int nextOptions, int pathMap, int sessionCollection, byte[] captionList, int currentUrl)
		{
			byte destAlpha, destGray;

			byte colorAlpha, srcAlpha, srcGray;

			// Only alpha is rescaled per pixel, so the grey value is unpacked once outside the
			// loop.
			colorAlpha = (byte)((sessionCollection >> 8) & 0xff);
			srcGray = (byte)((sessionCollection >> 0) & 0xff);

			for (int t = 0; t < pathMap; t++)
			{
				if (captionList[currentUrl + t] != 0)
				{
					// The colour's alpha is reloaded for each covered pixel because coverage
					// scaling overwrites srcAlpha.
					srcAlpha = colorAlpha;

					if (captionList[currentUrl + t] < 0xff)
					{
						srcAlpha = (byte)((srcAlpha * captionList[currentUrl + t] + 0xff) >> 8);
					}

					if (srcAlpha != 0)
					{
						destGray = optionsDisposed[nextOptions + 2 * t];
						destAlpha = optionsDisposed[nextOptions + 2 * t + 1];

						byte invDestAlpha = (byte)(255 - destAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);

						int destGrayScaled = destGray * srcAlpha;
						int srcGrayScaled = srcGray * destAlpha;
						int bothAlpha = srcAlpha * destAlpha;

						// Same burn rule as the colour routines, applied to the single grey
						// channel. With s = 0 the first branch is taken, which avoids the
						// divide.
						destGray = (byte)(((srcGray == 0 || srcGrayScaled + destGrayScaled <= bothAlpha) ? (srcGray * invDestAlpha + destGray * invSrcAlpha) : System.Math.Min(srcAlpha * (srcGrayScaled + destGrayScaled - bothAlpha) / srcGray + srcGray * invDestAlpha + destGray * invSrcAlpha + 255, 0xffff)) >> 8);
						// Alpha is combined as in the colour routines. For example, sa 255 over da
						// 0 gives (0 + 255) >> 8 = 0, so the stored alpha is 255 + 0 - 0 = 255.
						destAlpha = (byte)(srcAlpha + destAlpha - ((srcAlpha * destAlpha + 255) >> 8));

						optionsDisposed[nextOptions + 2 * t] = destGray;
						optionsDisposed[nextOptions + 2 * t + 1] = destAlpha;
					}
				}
			}
		}
	}
}
