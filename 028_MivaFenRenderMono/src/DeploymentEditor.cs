/*
 * Blends a run of source pixels, or one packed source color, into a destination buffer in place,
 * using the premultiplied color-burn formula on each channel and scaling the source alpha by a
 * per-pixel mask byte. Each overload walks addressCollection pixels and skips any pixel whose mask
 * byte is zero or whose scaled source alpha comes out zero. The overloads differ only in pixel
 * layout: packed ints with alpha in the top byte, four bytes with alpha last, three bytes with an
 * implied opaque destination, one opaque byte, or two bytes holding a value and its alpha. No
 * state is kept between calls.
 */
namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Overrides every virtual blend method of FileList, so no call through an instance of this
	/// class reaches a base NotSupportedException.
	/// </summary>
	internal class DeploymentEditor : FileList
	{
		#region Constructors

		public DeploymentEditor() : base()
		{
		}

		#endregion

		#region Internal

		/// <summary>
		/// Per-pixel source. fontMap[reasonCache + i] and parentOptions[valuesPosition + i] are
		/// packed ints with alpha in bits 24-31 and the three channels in bits 16, 8 and 0.
		/// timer[containerCount + i] is the mask byte. The destination is read and written at the
		/// same index, and all three ranges must hold addressCollection entries.
		/// </summary>
		internal override void ReplaceVector(int[] parentOptions, int valuesPosition, int addressCollection, int[] fontMap, int reasonCache, byte[] timer, int containerCount)
		{
			// These scratch values are declared once outside the loop, but each one is reassigned
			// before use for every pixel, so nothing carries over from one pixel to the next.
			var onScreen = default(byte);
			var indicatePosition = default(byte);
			var stateFont = default(byte);
			var annotContent = default(byte);
			var widthCount = default(byte);
			var widthMap = default(byte);
			var contentTexture = default(byte);
			var scaleBounds = default(byte);

			for (var index = 0; index < addressCollection; index++)
			{
				// A zero mask byte leaves the destination pixel untouched.
				if (timer[containerCount + index] != 0)
				{
					// The packed value is a signed int, so >> copies sign bits down when the top
					// byte is 128 or more; the & 0xff removes them.
					widthCount = (byte)((fontMap[reasonCache + index] >> 24) & 0xff);
					widthMap = (byte)((fontMap[reasonCache + index] >> 16) & 0xff);
					contentTexture = (byte)((fontMap[reasonCache + index] >> 8) & 0xff);
					scaleBounds = (byte)(fontMap[reasonCache + index] & 0xff);

					// A mask of 255 means full coverage and skips the scaling. Otherwise alpha
					// becomes (As * m + 255) >> 8: As 255 with m 128 gives 32895 >> 8 = 128. Any
					// nonzero As and m sum to at least 256 before the shift, so the result is zero
					// only when the source alpha is zero.
					if (timer[containerCount + index] < 255)
					{
						widthCount = (byte)(((widthCount * timer[containerCount + index]) + 255) >> 8);
					}

					// A fully transparent source would change nothing, so the destination read and
					// write are skipped.
					if (widthCount != 0)
					{
						onScreen = (byte)((parentOptions[valuesPosition + index] >> 24) & 0xff);
						indicatePosition = (byte)((parentOptions[valuesPosition + index] >> 16) & 0xff);
						stateFont = (byte)((parentOptions[valuesPosition + index] >> 8) & 0xff);
						annotContent = (byte)(parentOptions[valuesPosition + index] & 0xff);

						// alias is 255 - Ab and document0 is 255 - As, the uncovered shares used
						// by every channel. document1..3 are Cb * As, document4..6 are Cs * Ab and
						// document7 is As * Ab, each at most 65025, so all later sums fit easily
						// in an int.
						var alias = (byte)(255 - onScreen);
						var document0 = (byte)(255 - widthCount);
						var document1 = indicatePosition * widthCount;
						var document2 = stateFont * widthCount;
						var document3 = annotContent * widthCount;
						var document4 = widthMap * onScreen;
						var document5 = contentTexture * onScreen;
						var document6 = scaleBounds * onScreen;
						var document7 = widthCount * onScreen;

						// When Cs*Ab + Cb*As <= As*Ab the burn term is zero and only the two
						// uncovered shares remain, truncated by >>8. Otherwise the term As*(sum -
						// As*Ab)/Cs is added and the result rounded up with +255. The division
						// only happens in that branch, which a zero Cs never takes, and the sum is
						// capped at 0xFFFF.
						indicatePosition = (byte)(((widthMap == 0 || (document4 + document1) <= document7 ? ((widthMap * alias) + (indicatePosition * document0)) >> 8 : System.Math.Min((widthCount * (document4 + document1 - document7) / widthMap) + (widthMap * alias) + (indicatePosition * document0) + 255, 0xffff) >> 8)));
						// Worked example for one channel with As = Ab = 255, Cs 200 and Cb 100:
						// Cs*Ab + Cb*As = 76500 exceeds 65025, so the result is (255 * 11475 / 200
						// + 0 + 0 + 255) >> 8 = (14630 + 255) >> 8 = 58. With Cs 50 instead, the
						// sum 38250 stays at or below 65025 and both uncovered shares are zero,
						// which gives 0.
						stateFont = (byte)(((contentTexture == 0 || (document5 + document2) <= document7 ? ((contentTexture * alias) + (stateFont * document0)) >> 8 : System.Math.Min((widthCount * (document5 + document2 - document7) / contentTexture) + (contentTexture * alias) + (stateFont * document0) + 255, 0xffff) >> 8)));
						// Empty destination example: with Ab = 0 and Cb = 0, both Cb*As and
						// document7 are 0, so the first branch yields (Cs * 255) >> 8. For
						// instance Cs 128 becomes 127, and the alpha below becomes As unchanged.
						annotContent = (byte)(((scaleBounds == 0 || (document6 + document3) <= document7 ? ((scaleBounds * alias) + (annotContent * document0)) >> 8 : System.Math.Min((widthCount * (document6 + document3 - document7) / scaleBounds) + (scaleBounds * alias) + (annotContent * document0) + 255, 0xffff) >> 8)));
						// Result alpha is As + Ab minus their rounded product. As 128 and Ab 128
						// give 256 - ((16384 + 255) >> 8) = 256 - 64 = 192.
						onScreen = (byte)((widthCount + onScreen) - (((widthCount * onScreen) + 255) >> 8));

						// Repacks in the same bit order it was read. A top byte of 128 or more
						// shifted into bit 24 makes the int negative, and the masked unpacking
						// above reads that back correctly.
						parentOptions[valuesPosition + index] = (onScreen << 24) | (indicatePosition << 16) | (stateFont << 8) | annotContent;
					}
				}
			}
		}

		/// <summary>
		/// Same blend, but one packed source color fontMap is applied to every pixel. The mask is
		/// reasonCache[timer + i], and the destination uses the same packed-int layout as the
		/// per-pixel overload.
		/// </summary>
		internal override void ReplaceVector(int[] parentOptions, int valuesPosition, int addressCollection, int fontMap, byte[] reasonCache, int timer)
		{
			var onScreen = default(byte);
			var indicatePosition = default(byte);
			var stateFont = default(byte);
			var annotContent = default(byte);

			// The three color bytes do not change during the call, so they are unpacked once
			// before the loop.
			var widthMap = (byte)((fontMap >> 16) & 0xff);
			var contentTexture = (byte)((fontMap >> 8) & 0xff);
			var scaleBounds = (byte)(fontMap & 0xff);

			for (var index = 0; index < addressCollection; index++)
			{
				if (reasonCache[timer + index] != 0)
				{
					// Source alpha is re-read from fontMap for each pixel, because the mask
					// scaling below overwrites it and one pixel's scaled value must not feed into
					// the next.
					var widthCount = (byte)((fontMap >> 24) & 0xff);
					if (reasonCache[timer + index] < 255)
					{
						widthCount = (byte)((widthCount * reasonCache[timer + index] + 255) >> 8);
					}

					if (widthCount != 0)
					{
						onScreen = (byte)((parentOptions[valuesPosition + index] >> 24) & 0xff);
						indicatePosition = (byte)((parentOptions[valuesPosition + index] >> 16) & 0xff);
						stateFont = (byte)((parentOptions[valuesPosition + index] >> 8) & 0xff);
						annotContent = (byte)(parentOptions[valuesPosition + index] & 0xff);

						var alias = (byte)(255 - onScreen);
						var document0 = (byte)(255 - widthCount);
						var document1 = indicatePosition * widthCount;
						var document2 = stateFont * widthCount;
						var document3 = annotContent * widthCount;
						var document4 = widthMap * onScreen;
						var document5 = contentTexture * onScreen;
						var document6 = scaleBounds * onScreen;
						var document7 = widthCount * onScreen;

						indicatePosition = (byte)((widthMap == 0 || (document4 + document1) <= document7 ? ((widthMap * alias) + (indicatePosition * document0)) >> 8 : System.Math.Min((widthCount * (document4 + document1 - document7) / widthMap) + (widthMap * alias) + (indicatePosition * document0) + 255, 0xffff) >> 8));
						stateFont = (byte)((contentTexture == 0 || (document5 + document2) <= document7 ? ((contentTexture * alias) + (stateFont * document0)) >> 8 : System.Math.Min((widthCount * (document5 + document2 - document7) / contentTexture) + (contentTexture * alias) + (stateFont * document0) + 255, 0xffff) >> 8));
						annotContent = (byte)((scaleBounds == 0 || (document6 + document3) <= document7 ? ((scaleBounds * alias) + (annotContent * document0)) >> 8 : System.Math.Min((widthCount * (document6 + document3 - document7) / scaleBounds) + (scaleBounds * alias) + (annotContent * document0) + 255, 0xffff) >> 8));
						onScreen = (byte)((widthCount + onScreen) - (((widthCount * onScreen) + 255) >> 8));

						// The result is written back to the slot it was read from, so a pixel's
						// blend depends only on its own prior value.
						parentOptions[valuesPosition + index] = (onScreen << 24) | (indicatePosition << 16) | (stateFont << 8) | annotContent;
					}
				}
			}
		}

		/// <summary>
		/// Byte-layout version of the per-pixel blend. Both buffers use four bytes per pixel, with
		/// channels at offsets 0-2 and alpha at offset 3, so pixel i starts at offset + i * 4. The
		/// mask stays one byte per pixel at timer[containerCount + i].
		/// </summary>
		internal override void ReplaceVector(byte[] parentOptions, int valuesPosition, int addressCollection, byte[] fontMap, int reasonCache, byte[] timer, int containerCount)
		{
			var onScreen = default(byte);
			var indicatePosition = default(byte);
			var stateFont = default(byte);
			var annotContent = default(byte);
			var widthCount = default(byte);
			var widthMap = default(byte);
			var contentTexture = default(byte);
			var scaleBounds = default(byte);

			for (var index = 0; index < addressCollection; index++)
			{
				if (timer[containerCount + index] != 0)
				{
					// The source alpha sits at offset 3 here, not in a high byte, and it is this
					// byte that the mask scales.
					widthMap = fontMap[reasonCache + (index * 4)];
					contentTexture = fontMap[reasonCache + (index * 4) + 1];
					scaleBounds = fontMap[reasonCache + (index * 4) + 2];
					widthCount = fontMap[reasonCache + (index * 4) + 3];

					if (timer[containerCount + index] < 255)
					{
						widthCount = (byte)((widthCount * timer[containerCount + index] + 255) >> 8);
					}

					if (widthCount != 0)
					{
						// The destination alpha is the fourth byte; reading it into onScreen lets
						// the same formula apply unchanged.
						indicatePosition = parentOptions[valuesPosition + (index * 4)];
						stateFont = parentOptions[valuesPosition + (index * 4) + 1];
						annotContent = parentOptions[valuesPosition + (index * 4) + 2];
						onScreen = parentOptions[valuesPosition + (index * 4) + 3];

						var alias = (byte)(255 - onScreen);
						var document0 = (byte)(255 - widthCount);
						var document1 = indicatePosition * widthCount;
						var document2 = stateFont * widthCount;
						var document3 = annotContent * widthCount;
						var document4 = widthMap * onScreen;
						var document5 = contentTexture * onScreen;
						var document6 = scaleBounds * onScreen;
						var document7 = widthCount * onScreen;

						indicatePosition = (byte)((widthMap == 0 || (document4 + document1) <= document7 ? ((widthMap * alias) + (indicatePosition * document0)) >> 8 : System.Math.Min((widthCount * (document4 + document1 - document7) / widthMap) + (widthMap * alias) + (indicatePosition * document0) + 255, 0xffff) >> 8));
						stateFont = (byte)((contentTexture == 0 || (document5 + document2) <= document7 ? ((contentTexture * alias) + (stateFont * document0)) >> 8 : System.Math.Min((widthCount * (document5 + document2 - document7) / contentTexture) + (contentTexture * alias) + (stateFont * document0) + 255, 0xffff) >> 8));
						annotContent = (byte)((scaleBounds == 0 || (document6 + document3) <= document7 ? ((scaleBounds * alias) + (annotContent * document0)) >> 8 : System.Math.Min((widthCount * (document6 + document3 - document7) / scaleBounds) + (scaleBounds * alias) + (annotContent * document0) + 255, 0xffff) >> 8));
						onScreen = (byte)((widthCount + onScreen) - (((widthCount * onScreen) + 255) >> 8));

						// All four bytes are rewritten, including the updated alpha at offset 3.
						parentOptions[valuesPosition + (index * 4)] = indicatePosition;
						parentOptions[valuesPosition + (index * 4) + 1] = stateFont;
						parentOptions[valuesPosition + (index * 4) + 2] = annotContent;
						parentOptions[valuesPosition + (index * 4) + 3] = onScreen;
					}
				}
			}
		}

		/// <summary>
		/// One packed source color (alpha in the high byte, channels in bits 16, 8 and 0) is
		/// blended into a four-bytes-per-pixel buffer whose order is channel 0, 1, 2, then alpha.
		/// </summary>
		internal override void ReplaceVector(byte[] parentOptions, int valuesPosition, int addressCollection, int fontMap, byte[] reasonCache, int timer)
		{
			var onScreen = default(byte);
			var indicatePosition = default(byte);
			var stateFont = default(byte);
			var annotContent = default(byte);

			var widthMap = (byte)((fontMap >> 16) & 0xff);
			var contentTexture = (byte)((fontMap >> 8) & 0xff);
			var scaleBounds = (byte)(fontMap & 0xff);

			for (var index = 0; index < addressCollection; index++)
			{
				if (reasonCache[timer + index] != 0)
				{
					// The alpha is reset from fontMap for each pixel because the mask scaling
					// replaces it.
					var widthCount = (byte)((fontMap >> 24) & 0xff);
					if (reasonCache[timer + index] < 255)
					{
						widthCount = (byte)((widthCount * reasonCache[timer + index] + 255) >> 8);
					}

					if (widthCount != 0)
					{
						indicatePosition = parentOptions[valuesPosition + (index * 4)];
						stateFont = parentOptions[valuesPosition + (index * 4) + 1];
						annotContent = parentOptions[valuesPosition + (index * 4) + 2];
						onScreen = parentOptions[valuesPosition + (index * 4) + 3];

						var alias = (byte)(255 - onScreen);
						var document0 = (byte)(255 - widthCount);
						var document1 = indicatePosition * widthCount;
						var document2 = stateFont * widthCount;
						var document3 = annotContent * widthCount;
						var document4 = widthMap * onScreen;
						var document5 = contentTexture * onScreen;
						var document6 = scaleBounds * onScreen;
						var document7 = widthCount * onScreen;

						indicatePosition = (byte)((widthMap == 0 || (document4 + document1) <= document7 ? ((widthMap * alias) + (indicatePosition * document0)) >> 8 : System.Math.Min((widthCount * (document4 + document1 - document7) / widthMap) + (widthMap * alias) + (indicatePosition * document0) + 255, 0xffff) >> 8));
						stateFont = (byte)((contentTexture == 0 || (document5 + document2) <= document7 ? ((contentTexture * alias) + (stateFont * document0)) >> 8 : System.Math.Min((widthCount * (document5 + document2 - document7) / contentTexture) + (contentTexture * alias) + (stateFont * document0) + 255, 0xffff) >> 8));
						annotContent = (byte)((scaleBounds == 0 || (document6 + document3) <= document7 ? ((scaleBounds * alias) + (annotContent * document0)) >> 8 : System.Math.Min((widthCount * (document6 + document3 - document7) / scaleBounds) + (scaleBounds * alias) + (annotContent * document0) + 255, 0xffff) >> 8));
						onScreen = (byte)((widthCount + onScreen) - (((widthCount * onScreen) + 255) >> 8));

						parentOptions[valuesPosition + (index * 4)] = indicatePosition;
						parentOptions[valuesPosition + (index * 4) + 1] = stateFont;
						parentOptions[valuesPosition + (index * 4) + 2] = annotContent;
						parentOptions[valuesPosition + (index * 4) + 3] = onScreen;
					}
				}
			}
		}

		/// <summary>
		/// The destination has three bytes per pixel and no alpha byte. onScreen is fixed at 255,
		/// which treats every destination pixel as opaque: alias is 0, document7 becomes As * 255,
		/// and no alpha is written back. The source still has four bytes per pixel with alpha at
		/// offset 3, so the two buffers advance at different strides, i * 4 and i * 3.
		/// </summary>
		internal override void DisposeOptions(byte[] parentOptions, int valuesPosition, int addressCollection, byte[] fontMap, int reasonCache, byte[] timer, int containerCount)
		{
			var onScreen = (byte)0xff;
			var indicatePosition = default(byte);
			var stateFont = default(byte);
			var annotContent = default(byte);
			var widthCount = default(byte);
			var widthMap = default(byte);
			var contentTexture = default(byte);
			var scaleBounds = default(byte);

			for (var index = 0; index < addressCollection; index++)
			{
				if (timer[containerCount + index] != 0)
				{
					widthMap = fontMap[reasonCache + (index * 4)];
					contentTexture = fontMap[reasonCache + (index * 4) + 1];
					scaleBounds = fontMap[reasonCache + (index * 4) + 2];
					widthCount = fontMap[reasonCache + (index * 4) + 3];

					if (timer[containerCount + index] < 255)
					{
						widthCount = (byte)((widthCount * timer[containerCount + index] + 255) >> 8);
					}

					if (widthCount != 0)
					{
						// The destination stride is 3, not 4.
						indicatePosition = parentOptions[valuesPosition + (index * 3)];
						stateFont = parentOptions[valuesPosition + (index * 3) + 1];
						annotContent = parentOptions[valuesPosition + (index * 3) + 2];

						var alias = (byte)(255 - onScreen);
						var document0 = (byte)(255 - widthCount);
						var document1 = indicatePosition * widthCount;
						var document2 = stateFont * widthCount;
						var document3 = annotContent * widthCount;
						var document4 = widthMap * onScreen;
						var document5 = contentTexture * onScreen;
						var document6 = scaleBounds * onScreen;
						var document7 = widthCount * onScreen;

						// There is no zero-channel guard or 0xFFFF cap here. With Ab fixed at 255,
						// Cb * As can never exceed As * 255, so a zero source channel always takes
						// the first branch and never reaches the division.
						indicatePosition = (byte)(((document4 + document1) <= document7 ? ((widthMap * alias) + (indicatePosition * document0)) >> 8 : ((widthCount * (document4 + document1 - document7) / widthMap) + (widthMap * alias) + (indicatePosition * document0) + 255) >> 8));
						stateFont = (byte)(((document5 + document2) <= document7 ? ((contentTexture * alias) + (stateFont * document0)) >> 8 : ((widthCount * (document5 + document2 - document7) / contentTexture) + (contentTexture * alias) + (stateFont * document0) + 255) >> 8));
						annotContent = (byte)(((document6 + document3) <= document7 ? ((scaleBounds * alias) + (annotContent * document0)) >> 8 : ((widthCount * (document6 + document3 - document7) / scaleBounds) + (scaleBounds * alias) + (annotContent * document0) + 255) >> 8));

						parentOptions[valuesPosition + (index * 3)] = indicatePosition;
						parentOptions[valuesPosition + (index * 3) + 1] = stateFont;
						parentOptions[valuesPosition + (index * 3) + 2] = annotContent;
					}
				}
			}
		}

		/// <summary>
		/// Three-byte opaque destination with one packed source color. Here annotContent holds the
		/// source alpha, and indexContainer holds the third destination byte.
		/// </summary>
		internal override void DisposeOptions(byte[] parentOptions, int valuesPosition, int addressCollection, int fontMap, byte[] reasonCache, int timer)
		{
			var onScreen = (byte)0xff;
			var indicatePosition = default(byte);
			var stateFont = default(byte);
			var annotContent = default(byte);

			for (var index = 0; index < addressCollection; index++)
			{
				if (reasonCache[timer + index] != 0)
				{
					// All four source bytes are unpacked again for each pixel, because the mask
					// scaling below overwrites them.
					var widthMap = (byte)((fontMap >> 16) & 0xff);
					var contentTexture = (byte)((fontMap >> 8) & 0xff);
					var scaleBounds = (byte)(fontMap & 0xff);
					annotContent = (byte)((fontMap >> 24) & 0xff);
					// Unlike the other single-color overloads, a partial mask scales the three
					// color bytes as well as the alpha, each by (v * m + 255) >> 8. With m 128, a
					// byte of 200 becomes (25600 + 255) >> 8 = 100.
					if (reasonCache[timer + index] < 255)
					{
						widthMap = (byte)((widthMap * reasonCache[timer + index] + 255) >> 8);
						contentTexture = (byte)((contentTexture * reasonCache[timer + index] + 255) >> 8);
						scaleBounds = (byte)((scaleBounds * reasonCache[timer + index] + 255) >> 8);
						annotContent = (byte)((annotContent * reasonCache[timer + index] + 255) >> 8);
					}

					// Only the scaled alpha decides whether the pixel is touched.
					if (annotContent != 0)
					{
						indicatePosition = parentOptions[valuesPosition + (index * 3)];
						stateFont = parentOptions[valuesPosition + (index * 3) + 1];
						var indexContainer = parentOptions[valuesPosition + (index * 3) + 2];

						var alias = (byte)(255 - onScreen);
						var document0 = (byte)(255 - annotContent);
						var document1 = indicatePosition * annotContent;
						var document2 = stateFont * annotContent;
						var document3 = indexContainer * annotContent;
						var document4 = widthMap * onScreen;
						var document5 = contentTexture * onScreen;
						var document6 = scaleBounds * onScreen;
						var document7 = annotContent * onScreen;

						// The opaque destination keeps a zero channel out of the division here
						// too: with Ab at 255, Cb * As is at most As * 255, so that case takes the
						// first branch.
						indicatePosition = (byte)(((document4 + document1) <= document7 ? ((widthMap * alias) + (indicatePosition * document0)) >> 8 : ((annotContent * (document4 + document1 - document7) / widthMap) + (widthMap * alias) + (indicatePosition * document0) + 255) >> 8));
						stateFont = (byte)(((document5 + document2) <= document7 ? ((contentTexture * alias) + (stateFont * document0)) >> 8 : ((annotContent * (document5 + document2 - document7) / contentTexture) + (contentTexture * alias) + (stateFont * document0) + 255) >> 8));
						indexContainer = (byte)(((document6 + document3) <= document7 ? ((scaleBounds * alias) + (indexContainer * document0)) >> 8 : ((annotContent * (document6 + document3 - document7) / scaleBounds) + (scaleBounds * alias) + (indexContainer * document0) + 255) >> 8));

						parentOptions[valuesPosition + (index * 3)] = indicatePosition;
						parentOptions[valuesPosition + (index * 3) + 1] = stateFont;
						parentOptions[valuesPosition + (index * 3) + 2] = indexContainer;
					}
				}
			}
		}

		/// <summary>
		/// Single-channel blend. The destination is one byte per pixel and treated as opaque:
		/// document2 is the fixed destination alpha 255, so onScreen, the uncovered destination
		/// share, is 0. The source is two bytes per pixel, the value at i * 2 and its alpha at i *
		/// 2 + 1.
		/// </summary>
		internal override void CleanVector(byte[] parentOptions, int valuesPosition, int addressCollection, byte[] fontMap, int reasonCache, byte[] timer, int containerCount)
		{
			var document2 = (byte)0xff;
			var indicatePosition = default(byte);
			var document0 = default(byte);
			var indexContainer = default(byte);

			for (var index = 0; index < addressCollection; index++)
			{
				if (timer[containerCount + index] != 0)
				{
					indexContainer = fontMap[reasonCache + (index * 2)];
					document0 = fontMap[reasonCache + (index * 2) + 1];

					if (timer[containerCount + index] < 255)
					{
						document0 = (byte)((document0 * timer[containerCount + index] + 255) >> 8);
					}

					if (document0 != 0)
					{
						indicatePosition = parentOptions[valuesPosition + index];
						var onScreen = (byte)(255 - document2);
						var indicatePosition0 = (byte)(255 - document0);
						var indicatePosition1 = indicatePosition * document0;
						var indicatePosition2 = indexContainer * document2;
						var indicatePosition3 = document0 * document2;

						// indicatePosition2 is Cs * 255, indicatePosition1 is Cb * As and
						// indicatePosition3 is As * 255, so a zero Cs always takes the first
						// branch. Example with As 255, Cs 128 and Cb 200: 32640 + 51000 exceeds
						// 65025, giving (255 * 18615 / 128 + 255) >> 8 = (37084 + 255) >> 8 = 145.
						indicatePosition = (byte)(((indicatePosition2 + indicatePosition1) <= indicatePosition3 ? ((indexContainer * onScreen) + (indicatePosition * indicatePosition0)) >> 8 : ((document0 * (indicatePosition2 + indicatePosition1 - indicatePosition3) / indexContainer) + (indexContainer * onScreen) + (indicatePosition * indicatePosition0) + 255) >> 8));

						parentOptions[valuesPosition + index] = indicatePosition;
					}
				}
			}
		}

		/// <summary>
		/// Single-channel opaque blend with one packed source. The value comes from the low byte of
		/// fontMap and its alpha from bits 8-15; the upper two bytes are not read.
		/// </summary>
		internal override void CleanVector(byte[] parentOptions, int valuesPosition, int addressCollection, int fontMap, byte[] reasonCache, int timer)
		{
			var document2 = (byte)0xff;
			var indicatePosition = default(byte);
			var scaleBounds = (byte)(fontMap & 0xff);

			for (var index = 0; index < addressCollection; index++)
			{
				if (reasonCache[timer + index] != 0)
				{
					// The alpha is re-read for each pixel since the mask scaling overwrites it.
					var contentTexture = (byte)((fontMap >> 8) & 0xff);
					if (reasonCache[timer + index] < 255)
					{
						contentTexture = (byte)((contentTexture * reasonCache[timer + index] + 255) >> 8);
					}

					if (contentTexture != 0)
					{
						indicatePosition = parentOptions[valuesPosition + index];
						var onScreen = (byte)(255 - document2);
						var indicatePosition0 = (byte)(255 - contentTexture);
						var indicatePosition1 = indicatePosition * contentTexture;
						var indicatePosition2 = scaleBounds * document2;
						var indicatePosition3 = contentTexture * document2;

						indicatePosition = (byte)(((indicatePosition2 + indicatePosition1) <= indicatePosition3 ? ((scaleBounds * onScreen) + (indicatePosition * indicatePosition0)) >> 8 : ((contentTexture * (indicatePosition2 + indicatePosition1 - indicatePosition3) / scaleBounds) + (scaleBounds * onScreen) + (indicatePosition * indicatePosition0) + 255) >> 8));

						parentOptions[valuesPosition + index] = indicatePosition;
					}
				}
			}
		}

		/// <summary>
		/// Both buffers use two-byte pixels, value first and alpha second. Destination alpha is
		/// read per pixel and updated here. The zero-value guard and 0xFFFF cap are present
		/// because, with destination alpha below 255, a zero value is no longer sure to take the
		/// first branch.
		/// </summary>
		internal override void ExitAssembly(byte[] parentOptions, int valuesPosition, int addressCollection, byte[] fontMap, int reasonCache, byte[] timer, int containerCount)
		{
			var onScreen = default(byte);
			var indicatePosition = default(byte);
			var containerCount0 = default(byte);
			var indexContainer = default(byte);

			for (var index = 0; index < addressCollection; index++)
			{
				if (timer[containerCount + index] != 0)
				{
					indexContainer = fontMap[reasonCache + (index * 2)];
					containerCount0 = fontMap[reasonCache + (index * 2) + 1];

					if (timer[containerCount + index] < 255)
					{
						containerCount0 = (byte)((containerCount0 * timer[containerCount + index] + 255) >> 8);
					}

					if (containerCount0 != 0)
					{
						onScreen = parentOptions[valuesPosition + (index * 2)];
						indicatePosition = parentOptions[valuesPosition + (index * 2) + 1];

						var stateFont = (byte)(255 - indicatePosition);
						var annotContent = (byte)(255 - containerCount0);
						var containerCount1 = onScreen * containerCount0;
						var containerCount2 = indexContainer * indicatePosition;
						var containerCount3 = containerCount0 * indicatePosition;

						// stateFont is 255 - Ab and annotContent is 255 - As. containerCount1..3
						// are Cb * As, Cs * Ab and As * Ab.
						onScreen = (byte)((indexContainer == 0 || (containerCount2 + containerCount1) <= containerCount3 ? ((indexContainer * stateFont) + (onScreen * annotContent)) >> 8 : System.Math.Min((containerCount0 * (containerCount2 + containerCount1 - containerCount3) / indexContainer) + (indexContainer * stateFont) + (onScreen * annotContent) + 255, 0xffff) >> 8));
						// Alpha is combined as As + Ab minus their rounded product, as in the
						// packed overloads.
						indicatePosition = (byte)(containerCount0 + indicatePosition - (((containerCount0 * indicatePosition) + 255) >> 8));

						parentOptions[valuesPosition + (index * 2)] = onScreen;
						parentOptions[valuesPosition + (index * 2) + 1] = indicatePosition;
					}
				}
			}
		}

		/// <summary>
		/// Two-byte destination with one packed source: the value comes from the low byte of
		/// fontMap and its alpha from bits 8-15. The name containerCount inside this method refers
		/// to a local holding 255 - Ab.
		/// </summary>
		internal override void ExitAssembly(byte[] parentOptions, int valuesPosition, int addressCollection, int fontMap, byte[] reasonCache, int timer)
		{
			var onScreen = default(byte);
			var indicatePosition = default(byte);
			var annotContent = (byte)(fontMap & 0xff);

			for (var index = 0; index < addressCollection; index++)
			{
				if (reasonCache[timer + index] != 0)
				{
					// The alpha is reset each pixel because the mask scaling replaces it.
					var stateFont = (byte)((fontMap >> 8) & 0xff);
					if (reasonCache[timer + index] < 255)
					{
						stateFont = (byte)((stateFont * reasonCache[timer + index] + 255) >> 8);
					}

					if (stateFont != 0)
					{
						onScreen = parentOptions[valuesPosition + (index * 2)];
						indicatePosition = parentOptions[valuesPosition + (index * 2) + 1];

						var containerCount = (byte)(255 - indicatePosition);
						var containerCount0 = (byte)(255 - stateFont);
						var containerCount1 = onScreen * stateFont;
						var containerCount2 = annotContent * indicatePosition;
						var containerCount3 = stateFont * indicatePosition;

						onScreen = (byte)((annotContent == 0 || (containerCount2 + containerCount1) <= containerCount3 ? ((annotContent * containerCount) + (onScreen * containerCount0)) >> 8 : System.Math.Min((stateFont * (containerCount2 + containerCount1 - containerCount3) / annotContent) + (annotContent * containerCount) + (onScreen * containerCount0) + 255, 0xffff) >> 8));
						indicatePosition = (byte)((stateFont + indicatePosition) - (((stateFont * indicatePosition) + 255) >> 8));

						parentOptions[valuesPosition + (index * 2)] = onScreen;
						parentOptions[valuesPosition + (index * 2) + 1] = indicatePosition;
					}
				}
			}
		}

		#endregion
	}
}
