/*
 * Composites a run of pixels in place into a destination buffer, one coverage byte per pixel, for
 * several pixel layouts. Each method takes a destination array with a start offset, a pixel count,
 * a source (a second array with its own offset, or one packed 32-bit color) and a coverage array
 * with its offset. A coverage byte of zero leaves that pixel untouched. Otherwise the source alpha
 * is scaled by the coverage byte and the result is written back over the destination. The two
 * classes differ only in the blend rule: plain source-over without premultiplication, or an
 * exclusion-style mix of channels that have been scaled by coverage. The methods hold no state, so
 * callers must pass arrays long enough for offset plus count pixels times the layout's bytes per
 * pixel.
 */
using AppKit;
using CoreGraphics;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Source-over blending in which color channels are not premultiplied. Where the destination
	/// has alpha, the new alpha is a + d − a·d. The source weight is then divided by that new
	/// alpha, so the stored color stays unpremultiplied. Where the destination has no alpha, or it
	/// is already 255, the plain lerp dest·(1−a) + src·a is used.
	/// </summary>
	internal class MenuItemConverter : ServerQueue
	{
		public MenuItemConverter ()
		{
		}

		/// <summary>
		/// 32-bit packed pixels with alpha in bits 24–31 and red, green, blue below it, in both
		/// captionAvailable and previousNames; pathLength holds the coverage bytes starting at
		/// childContainer.
		/// </summary>
		internal override void AllocateBuilder (int[] captionAvailable, int handlerInitialized, int activeKeywords, int[] previousNames, int currentLock, byte[] pathLength, int childContainer)
		{
			byte destBa, destBr, destBg, destBb, srcA, srcR, srcG, srcB;
			double alpha, ca, a0;

			for (int n = 0; n < activeKeywords; n++) {

				// (alpha·coverage + 255) >> 8 approximates alpha·coverage/255: source alpha 255
				// with coverage 128 gives (32640 + 255) >> 8 = 128, and 255 with 255 gives 255
				// exactly, so full coverage of an opaque pixel reaches the copy branch below.
				srcA = (byte)(((previousNames [currentLock + n] >> 24 & 0xff) * pathLength [childContainer + n] + 0xff) >> 8);

				if (srcA == 0) {
					continue;
				}

				// A fully opaque result replaces the destination pixel, alpha included, with no
				// floating-point work.
				if (srcA == 0xff) {
					captionAvailable [handlerInitialized + n] = previousNames [currentLock + n];
					continue;
				}

				srcR = (byte)(previousNames [currentLock + n] >> 16 & 0xff);
				srcG = (byte)(previousNames [currentLock + n] >> 8 & 0xff);
				srcB = (byte)(previousNames [currentLock + n] & 0xff);

				destBa = (byte)(captionAvailable [handlerInitialized + n] >> 24 & 0xff);
				destBr = (byte)(captionAvailable [handlerInitialized + n] >> 16 & 0xff);
				destBg = (byte)(captionAvailable [handlerInitialized + n] >> 8 & 0xff);
				destBb = (byte)(captionAvailable [handlerInitialized + n] & 0xff);

				alpha = srcA / 255.0;

				// Example: destination alpha 128 and source alpha 128 give ca ≈ 0.502 + 0.502 −
				// 0.252 = 0.752, stored as 191 because the cast truncates, and a source weight of
				// 0.502/0.752 ≈ 0.667. A transparent destination gives weight 1, so the source
				// color is copied.
				if (destBa != 0xff) {

					ca = destBa / 255.0;

					ca = ca + alpha - ca * alpha;

					destBa = (byte)(ca * 255);

					// ca is never zero here, because srcA is nonzero and ca ≥ alpha.
					alpha = alpha / ca;
				}

				a0 = 1.0 - alpha;

				destBb = (byte)(destBb * a0 + srcB * alpha);
				destBg = (byte)(destBg * a0 + srcG * alpha);
				destBr = (byte)(destBr * a0 + srcR * alpha);

				// When alpha is 128 or more, the packed int comes out negative; only its bit
				// pattern matters to readers that unpack it with shifts and masks.
				captionAvailable [handlerInitialized + n] = (destBa << 24) + (destBr << 16) + (destBg << 8) + destBb;
			}
		}

		/// <summary>
		/// Single-color overload: previousNames is the packed color. srcR holds its alpha byte, and
		/// srcB, srcC and srcD hold red, green and blue, matched by position in the blend below.
		/// currentLock is the coverage array and pathLength is its offset.
		/// </summary>
		internal override void AllocateBuilder (int[] captionAvailable, int handlerInitialized, int activeKeywords, int previousNames, byte[] currentLock, int pathLength)
		{
			byte destBa, destBr, destBg, destBb;
			byte srcR = (byte)(previousNames >> 24 & 0xff);
			byte srcG;
			byte srcB = (byte)(previousNames >> 16 & 0xff);
			byte srcC = (byte)(previousNames >> 8 & 0xff);
			byte srcD = (byte)(previousNames & 0xff);

			double alpha, ca, a0;

			for (int n = 0; n < activeKeywords; n++) {

				// + binds tighter than >>, so this is (alpha·coverage + 255) >> 8, the same
				// rounding as the array overload.
				srcG = (byte)(srcR * currentLock [pathLength + n] + 0xff >> 8);

				if (srcG == 0) {
					continue;
				}

				if (srcG == 0xff) {
					// The whole packed color is written, so the destination alpha becomes the
					// color's own alpha byte, which is 255 on this path.
					captionAvailable [handlerInitialized + n] = previousNames;
					continue;
				}

				destBa = (byte)(captionAvailable [handlerInitialized + n] >> 24 & 0xff);
				destBr = (byte)(captionAvailable [handlerInitialized + n] >> 16 & 0xff);
				destBg = (byte)(captionAvailable [handlerInitialized + n] >> 8 & 0xff);
				destBb = (byte)(captionAvailable [handlerInitialized + n] & 0xff);

				alpha = srcG / 255.0;

				if (destBa != 0xff) {

					ca = destBa / 255.0;

					ca = ca + alpha - ca * alpha;

					destBa = (byte)(ca * 255);

					alpha = alpha / ca;
				}

				a0 = 1.0 - alpha;

				destBb = (byte)(destBb * a0 + srcD * alpha);
				destBg = (byte)(destBg * a0 + srcC * alpha);
				destBr = (byte)(destBr * a0 + srcB * alpha);

				captionAvailable [handlerInitialized + n] = (destBa << 24) + (destBr << 16) + (destBg << 8) + destBb;
			}
		}

		/// <summary>
		/// Byte buffers with four bytes per pixel: three color bytes, then alpha at index 3. Each
		/// destination byte is blended with the source byte at the same index, whatever the local
		/// variable names suggest.
		/// </summary>
		internal override void AllocateBuilder (byte[] captionAvailable, int handlerInitialized, int activeKeywords, byte[] previousNames, int currentLock, byte[] pathLength, int childContainer)
		{
			byte destBa, destBr, destBg, destBb, srcA, srcR, srcG, srcB;

			double alpha, ca, a0;

			for (int n = 0; n < activeKeywords; n++) {

				if (pathLength [childContainer + n] == 0) {
					continue;
				}

				srcA = previousNames [currentLock + 4 * n + 3];

				if (srcA == 0) {
					continue;
				}

				srcR = previousNames [currentLock + 4 * n];
				srcG = previousNames [currentLock + 4 * n + 1];
				srcB = previousNames [currentLock + 4 * n + 2];

				destBa = captionAvailable [handlerInitialized + 4 * n];
				destBr = captionAvailable [handlerInitialized + 4 * n + 1];
				destBg = captionAvailable [handlerInitialized + 4 * n + 2];
				destBb = captionAvailable [handlerInitialized + 4 * n + 3];

				// Coverage and source alpha are multiplied as integers and then divided by 255
				// twice, so 255·255 gives exactly 1.0. Unlike the packed overloads, there is no
				// copy shortcut for an opaque result, so even full coverage goes through the
				// blend.
				alpha = pathLength [childContainer + n] * srcA / 255.0 / 255.0;

				// destBb holds the destination alpha, read from index 3, so this is the same alpha
				// update as the packed overload.
				if (destBb != 0xff) {

					ca = destBb / 255.0;

					ca = ca + alpha - ca * alpha;

					destBb = (byte)(ca * 255);

					alpha = alpha / ca;
				}

				a0 = 1.0 - alpha;

				destBg = (byte)(destBg * a0 + srcB * alpha);
				destBr = (byte)(destBr * a0 + srcG * alpha);
				destBa = (byte)(destBa * a0 + srcR * alpha);

				captionAvailable [handlerInitialized + 4 * n] = destBa;
				captionAvailable [handlerInitialized + 4 * n + 1] = destBr;
				captionAvailable [handlerInitialized + 4 * n + 2] = destBg;
				captionAvailable [handlerInitialized + 4 * n + 3] = destBb;
			}
		}

		/// <summary>
		/// Single-color overload for four-byte pixels: red, green and blue from the packed color go
		/// into bytes 0, 1 and 2, and alpha goes into byte 3.
		/// </summary>
		internal override void AllocateBuilder (byte[] captionAvailable, int handlerInitialized, int activeKeywords, int previousNames, byte[] currentLock, int pathLength)
		{
			byte destBa, destBr, destBg, destBb;
			byte srcA;
			byte srcR = (byte)(previousNames >> 16 & 0xff);
			byte srcG = (byte)(previousNames >> 8 & 0xff);
			byte srcB = (byte)(previousNames & 0xff);

			double alpha, ca, a0;

			for (int n = 0; n < activeKeywords; n++) {

				if (currentLock [pathLength + n] == 0) {
					continue;
				}

				// The color's alpha is reloaded on every pixel because the scaling below
				// overwrites srcA.
				srcA = (byte)(previousNames >> 24 & 0xff);

				if (srcA == 0) {
					continue;
				}

				// Example: color alpha 200 and coverage 128 give (25600 + 255) >> 8 = 100.
				srcA = (byte)(srcA * currentLock [pathLength + n] + 0xff >> 8);

				// Only color alpha 255 under coverage 255 reaches this branch. Alpha 255 is stored
				// directly.
				if (srcA == 0xff) {
					captionAvailable [handlerInitialized + 4 * n] = srcR;
					captionAvailable [handlerInitialized + 4 * n + 1] = srcG;
					captionAvailable [handlerInitialized + 4 * n + 2] = srcB;
					captionAvailable [handlerInitialized + 4 * n + 3] = srcA;
					continue;
				}

				destBa = captionAvailable [handlerInitialized + 4 * n];
				destBr = captionAvailable [handlerInitialized + 4 * n + 1];
				destBg = captionAvailable [handlerInitialized + 4 * n + 2];
				destBb = captionAvailable [handlerInitialized + 4 * n + 3];

				alpha = srcA / 255.0;

				if (destBb != 0xff) {

					ca = destBb / 255.0;

					ca = ca + alpha - ca * alpha;

					destBb = (byte)(ca * 255);

					alpha = alpha / ca;
				}

				a0 = 1.0 - alpha;

				destBg = (byte)(destBg * a0 + srcB * alpha);
				destBr = (byte)(destBr * a0 + srcG * alpha);
				destBa = (byte)(destBa * a0 + srcR * alpha);

				captionAvailable [handlerInitialized + 4 * n] = destBa;
				captionAvailable [handlerInitialized + 4 * n + 1] = destBr;
				captionAvailable [handlerInitialized + 4 * n + 2] = destBg;
				captionAvailable [handlerInitialized + 4 * n + 3] = destBb;
			}
		}

		/// <summary>
		/// Single-channel blend. The destination has one byte per pixel, and the source has two
		/// bytes per pixel, a value and then its weight. The destination carries no alpha, so no
		/// new alpha is computed and the weight is used unchanged.
		/// </summary>
		internal override void SortVector (byte[] captionAvailable, int handlerInitialized, int activeKeywords, byte[] previousNames, int currentLock, byte[] pathLength, int childContainer)
		{
			byte maskA, maskG, maskNewG;
			double alpha, a0;

			for (int n = 0; n < activeKeywords; n++) {

				if (pathLength [childContainer + n] == 0) {
					continue;
				}

				maskNewG = previousNames [currentLock + 2 * n + 1];

				if (maskNewG == 0) {
					continue;
				}

				maskG = previousNames [currentLock + 2 * n];
				maskA = captionAvailable [handlerInitialized + n];

				// Example: coverage 128 and weight 255 give α ≈ 0.502, so a destination of 0 and a
				// value of 200 become (byte)(100.4) = 100.
				alpha = pathLength [childContainer + n] * maskNewG / 255.0 / 255.0;

				a0 = 1.0 - alpha;

				maskA = (byte)(maskA * a0 + maskG * alpha);

				captionAvailable [handlerInitialized + n] = maskA;
			}
		}

		/// <summary>
		/// Single-color form of the one-channel blend: bits 8–15 of previousNames give the weight
		/// and bits 0–7 give the value; higher bits are ignored. A zero weight skips every pixel.
		/// </summary>
		internal override void SortVector (byte[] captionAvailable, int handlerInitialized, int activeKeywords, int previousNames, byte[] currentLock, int pathLength)
		{
			byte maskNewG;
			byte maskA;
			byte maskG = (byte)(previousNames >> 8 & 0xff);
			byte maskR = (byte)(previousNames & 0xff);

			double alpha, a0;

			for (int n = 0; n < activeKeywords; n++) {

				if (currentLock [pathLength + n] == 0) {
					continue;
				}

				maskNewG = maskG;

				if (maskNewG == 0) {
					continue;
				}

				maskA = captionAvailable [handlerInitialized + n];

				alpha = currentLock [pathLength + n] * maskNewG / 255.0 / 255.0;

				a0 = 1.0 - alpha;

				maskA = (byte)(maskA * a0 + maskR * alpha);

				captionAvailable [handlerInitialized + n] = maskA;
			}
		}

		/// <summary>
		/// Two-byte pixels in both buffers: a gray value, then its alpha. The destination alpha is
		/// updated with the same unpremultiplied source-over rule, and the gray value is blended
		/// with the adjusted weight.
		/// </summary>
		internal override void TestDevice (byte[] captionAvailable, int handlerInitialized, int activeKeywords, byte[] previousNames, int currentLock, byte[] pathLength, int childContainer)
		{
			byte maskA, maskNewA, maskNewG;
			byte maskG;
			double alpha, ca, a0;

			for (int n = 0; n < activeKeywords; n++) {

				if (pathLength [childContainer + n] == 0) {
					continue;
				}

				maskNewG = previousNames [currentLock + 2 * n + 1];

				if (maskNewG == 0) {
					continue;
				}

				maskNewA = previousNames [currentLock + 2 * n];

				maskG = captionAvailable [handlerInitialized + 2 * n];
				maskA = captionAvailable [handlerInitialized + 2 * n + 1];

				alpha = pathLength [childContainer + n] * maskNewG / 255.0 / 255.0;

				// Example: destination alpha 0 gives ca = alpha and a weight of 1, so the source
				// gray is copied and the alpha becomes the scaled source alpha.
				if (maskA != 0xff) {

					ca = maskA / 255.0;

					ca = ca + alpha - ca * alpha;

					maskA = (byte)(ca * 255);

					alpha = alpha / ca;
				}

				a0 = 1.0 - alpha;

				maskG = (byte)(maskG * a0 + maskNewA * alpha);

				captionAvailable [handlerInitialized + 2 * n] = maskG;
				captionAvailable [handlerInitialized + 2 * n + 1] = maskA;
			}
		}

		/// <summary>
		/// Single-color gray form: bits 8–15 are the source alpha and bits 0–7 the gray value.
		/// </summary>
		internal override void TestDevice (byte[] captionAvailable, int handlerInitialized, int activeKeywords, int previousNames, byte[] currentLock, int pathLength)
		{
			byte maskA, maskG;
			byte maskNewG = (byte)(previousNames >> 8 & 0xff);
			byte maskNewA = (byte)(previousNames & 0xff);

			double alpha, ca, a0;

			for (int n = 0; n < activeKeywords; n++) {

				if (currentLock [pathLength + n] == 0) {
					continue;
				}

				if (maskNewG == 0) {
					continue;
				}

				maskG = captionAvailable [handlerInitialized + 2 * n];
				maskA = captionAvailable [handlerInitialized + 2 * n + 1];

				alpha = currentLock [pathLength + n] * maskNewG / 255.0 / 255.0;

				if (maskA != 0xff) {

					ca = maskA / 255.0;

					ca = ca + alpha - ca * alpha;

					maskA = (byte)(ca * 255);

					alpha = alpha / ca;
				}

				a0 = 1.0 - alpha;

				maskG = (byte)(maskG * a0 + maskNewA * alpha);

				captionAvailable [handlerInitialized + 2 * n] = maskG;
				captionAvailable [handlerInitialized + 2 * n + 1] = maskA;
			}
		}

		/// <summary>
		/// The destination has three bytes per pixel and no alpha, while the source has four bytes
		/// with alpha last. The plain lerp is used and the destination stays opaque by layout.
		/// Destination byte k is paired with source byte k.
		/// </summary>
		internal override void ViewPage (byte[] captionAvailable, int handlerInitialized, int activeKeywords, byte[] previousNames, int currentLock, byte[] pathLength, int childContainer)
		{
			byte destBr, destBg, destBb, srcA, srcR, srcG, srcB;
			double a0, alpha;

			for (int n = 0; n < activeKeywords; n++) {

				if (pathLength [childContainer + n] == 0) {
					continue;
				}

				srcA = previousNames [currentLock + 4 * n + 3];

				if (srcA == 0) {
					continue;
				}

				srcR = previousNames [currentLock + 4 * n];
				srcG = previousNames [currentLock + 4 * n + 1];
				srcB = previousNames [currentLock + 4 * n + 2];

				destBr = captionAvailable [handlerInitialized + 3 * n];
				destBg = captionAvailable [handlerInitialized + 3 * n + 1];
				destBb = captionAvailable [handlerInitialized + 3 * n + 2];

				// Example: coverage 255 and source alpha 128 give α = 32640/65025 ≈ 0.502.
				alpha = pathLength [childContainer + n] * srcA / 255.0 / 255.0;

				a0 = 1.0 - alpha;

				destBb = (byte)(destBb * a0 + srcB * alpha);
				destBg = (byte)(destBg * a0 + srcG * alpha);
				destBr = (byte)(destBr * a0 + srcR * alpha);

				captionAvailable [handlerInitialized + 3 * n] = destBr;
				captionAvailable [handlerInitialized + 3 * n + 1] = destBg;
				captionAvailable [handlerInitialized + 3 * n + 2] = destBb;
			}
		}

		/// <summary>
		/// Single-color form of the three-byte blend: red, green and blue from bits 16–23, 8–15 and
		/// 0–7 go into bytes 0, 1 and 2, weighted by alpha from bits 24–31 times coverage.
		/// </summary>
		internal override void ViewPage (byte[] captionAvailable, int handlerInitialized, int activeKeywords, int previousNames, byte[] currentLock, int pathLength)
		{
			byte destBr, destBg, destBb;
			byte srcA = (byte)(previousNames >> 24 & 0xff);
			byte srcR = (byte)(previousNames >> 16 & 0xff);
			byte srcG = (byte)(previousNames >> 8 & 0xff);
			byte srcB = (byte)(previousNames & 0xff);

			double a0, alpha;

			for (int n = 0; n < activeKeywords; n++) {

				if (currentLock [pathLength + n] == 0) {
					continue;
				}

				if (srcA == 0) {
					continue;
				}

				destBr = captionAvailable [handlerInitialized + 3 * n];
				destBg = captionAvailable [handlerInitialized + 3 * n + 1];
				destBb = captionAvailable [handlerInitialized + 3 * n + 2];

				alpha = currentLock [pathLength + n] * srcA / 255.0 / 255.0;

				a0 = 1.0 - alpha;

				destBb = (byte)(destBb * a0 + srcB * alpha);
				destBg = (byte)(destBg * a0 + srcG * alpha);
				destBr = (byte)(destBr * a0 + srcR * alpha);

				captionAvailable [handlerInitialized + 3 * n] = destBr;
				captionAvailable [handlerInitialized + 3 * n + 1] = destBg;
				captionAvailable [handlerInitialized + 3 * n + 2] = destBb;
			}
		}
	}

	/// <summary>
	/// Exclusion-style blend. Coverage scales the color channels as well as alpha, so the channels
	/// are treated as premultiplied, and each result channel is about s + d − 2·s·d/255.
	/// </summary>
	internal class DockingPaneHelper : ServerQueue
	{
		public DockingPaneHelper ()
		{
		}

		/// <summary>
		/// Packed 32-bit pixels in both buffers, alpha in the top byte. This covers the same
		/// layouts as the source-over class but has no opaque shortcut.
		/// </summary>
		internal override void AllocateBuilder (int[] captionAvailable, int handlerInitialized, int activeKeywords, int[] previousNames, int currentLock, byte[] pathLength, int childContainer)
		{
			byte destBa, destBr, destBg, destBb, srcA, srcR, srcG, srcB;

			for (int n = 0; n < activeKeywords; n++) {

				if (pathLength [childContainer + n] == 0) {
					continue;
				}

				srcA = (byte)(previousNames [currentLock + n] >> 24 & 0xff);
				srcR = (byte)(previousNames [currentLock + n] >> 16 & 0xff);
				srcG = (byte)(previousNames [currentLock + n] >> 8 & 0xff);
				srcB = (byte)(previousNames [currentLock + n] & 0xff);

				//apply coverage
				if (pathLength [childContainer + n] < 0xff) {
					// Example: a channel of 255 under coverage 128 becomes (32640 + 255) >> 8 =
					// 128. Full coverage skips the scaling, so values stay exact.
					srcR = (byte)((srcR * pathLength [childContainer + n] + 0xff) >> 8);
					srcG = (byte)((srcG * pathLength [childContainer + n] + 0xff) >> 8);
					srcB = (byte)((srcB * pathLength [childContainer + n] + 0xff) >> 8);
					srcA = (byte)((srcA * pathLength [childContainer + n] + 0xff) >> 8);
				}

				// Checked after scaling, because low coverage can round a small alpha down to
				// zero.
				if (srcA == 0) {
					continue;
				}

				destBa = (byte)(captionAvailable [handlerInitialized + n] >> 24 & 0xff);
				destBr = (byte)(captionAvailable [handlerInitialized + n] >> 16 & 0xff);
				destBg = (byte)(captionAvailable [handlerInitialized + n] >> 8 & 0xff);
				destBb = (byte)(captionAvailable [handlerInitialized + n] & 0xff);

				byte da = (byte)(0xFF - destBa);
				byte sa = (byte)(0xFF - srcA);

				// The s·Da and s·(255−Da) terms sum to 255·s, and likewise for d, so this is (255s
				// + 255d − 2sd + 255) >> 8. Example: s = 200 and d = 100 give 36755 >> 8 = 143,
				// close to 200 + 100 − 2·200·100/255 ≈ 143.1.
				destBr = (byte)((srcR * destBa + destBr * srcA - 2 * srcR * destBr + srcR * da + destBr * sa + 0xff) >> 8);
				destBg = (byte)((srcG * destBa + destBg * srcA - 2 * srcG * destBg + srcG * da + destBg * sa + 0xff) >> 8);
				destBb = (byte)((srcB * destBa + destBb * srcA - 2 * srcB * destBb + srcB * da + destBb * sa + 0xff) >> 8);
				// Alpha union Sa + Da − Sa·Da/255: source 128 over destination 128 gives 128 + 128
				// − 64 = 192.
				destBa = (byte)(srcA + destBa - ((srcA * destBa + 0xff) >> 8));

				captionAvailable [handlerInitialized + n] = (destBa << 24) + (destBr << 16) + (destBg << 8) + destBb;
			}
		}

		/// <summary>
		/// Single-color form: the packed color is unpacked again on every pixel because coverage
		/// scaling overwrites the channel variables.
		/// </summary>
		internal override void AllocateBuilder (int[] captionAvailable, int handlerInitialized, int activeKeywords, int previousNames, byte[] currentLock, int pathLength)
		{
			byte destBa, destBr, destBg, destBb, srcA, srcR, srcG, srcB;

			for (int n = 0; n < activeKeywords; n++) {

				if (currentLock [pathLength + n] == 0) {
					continue;
				}

				srcA = (byte)(previousNames >> 24 & 0xff);
				srcR = (byte)(previousNames >> 16 & 0xff);
				srcG = (byte)(previousNames >> 8 & 0xff);
				srcB = (byte)(previousNames & 0xff);

				//apply coverage
				if (currentLock [pathLength + n] < 0xff) {
					srcR = (byte)((srcR * currentLock [pathLength + n] + 0xff) >> 8);
					srcG = (byte)((srcG * currentLock [pathLength + n] + 0xff) >> 8);
					srcB = (byte)((srcB * currentLock [pathLength + n] + 0xff) >> 8);
					srcA = (byte)((srcA * currentLock [pathLength + n] + 0xff) >> 8);
				}

				if (srcA == 0) {
					continue;
				}

				destBa = (byte)(captionAvailable [handlerInitialized + n] >> 24 & 0xff);
				destBr = (byte)(captionAvailable [handlerInitialized + n] >> 16 & 0xff);
				destBg = (byte)(captionAvailable [handlerInitialized + n] >> 8 & 0xff);
				destBb = (byte)(captionAvailable [handlerInitialized + n] & 0xff);

				byte da = (byte)(0xFF - destBa);
				byte sa = (byte)(0xFF - srcA);

				destBr = (byte)((srcR * destBa + destBr * srcA - 2 * srcR * destBr + srcR * da + destBr * sa + 0xff) >> 8);
				destBg = (byte)((srcG * destBa + destBg * srcA - 2 * srcG * destBg + srcG * da + destBg * sa + 0xff) >> 8);
				destBb = (byte)((srcB * destBa + destBb * srcA - 2 * srcB * destBb + srcB * da + destBb * sa + 0xff) >> 8);
				destBa = (byte)(srcA + destBa - ((srcA * destBa + 0xff) >> 8));

				captionAvailable [handlerInitialized + n] = (destBa << 24) + (destBr << 16) + (destBg << 8) + destBb;
			}
		}

		/// <summary>
		/// Four-byte pixels in both buffers, with three color bytes and then alpha at index 3. Each
		/// byte is combined with the byte at the same index.
		/// </summary>
		internal override void AllocateBuilder (byte[] captionAvailable, int handlerInitialized, int activeKeywords, byte[] previousNames, int currentLock, byte[] pathLength, int childContainer)
		{
			byte destBa, destBr, destBg, destBb, srcA, srcR, srcG, srcB;

			for (int n = 0; n < activeKeywords; n++) {

				if (pathLength [childContainer + n] == 0) {
					continue;
				}

				srcR = previousNames [currentLock + 4 * n];
				srcG = previousNames [currentLock + 4 * n + 1];
				srcB = previousNames [currentLock + 4 * n + 2];
				srcA = previousNames [currentLock + 4 * n + 3];

				//apply coverage
				if (pathLength [childContainer + n] < 0xff) {
					srcR = (byte)((srcR * pathLength [childContainer + n] + 0xff) >> 8);
					srcG = (byte)((srcG * pathLength [childContainer + n] + 0xff) >> 8);
					srcB = (byte)((srcB * pathLength [childContainer + n] + 0xff) >> 8);
					srcA = (byte)((srcA * pathLength [childContainer + n] + 0xff) >> 8);
				}

				if (srcA == 0) {
					continue;
				}

				destBr = captionAvailable [handlerInitialized + 4 * n];
				destBg = captionAvailable [handlerInitialized + 4 * n + 1];
				destBb = captionAvailable [handlerInitialized + 4 * n + 2];
				destBa = captionAvailable [handlerInitialized + 4 * n + 3];

				byte da = (byte)(0xFF - destBa);
				byte sa = (byte)(0xFF - srcA);

				destBr = (byte)((srcR * destBa + destBr * srcA - 2 * srcR * destBr + srcR * da + destBr * sa + 0xff) >> 8);
				destBg = (byte)((srcG * destBa + destBg * srcA - 2 * srcG * destBg + srcG * da + destBg * sa + 0xff) >> 8);
				destBb = (byte)((srcB * destBa + destBb * srcA - 2 * srcB * destBb + srcB * da + destBb * sa + 0xff) >> 8);
				destBa = (byte)(srcA + destBa - ((srcA * destBa + 0xff) >> 8));

				captionAvailable [handlerInitialized + 4 * n] = destBr;
				captionAvailable [handlerInitialized + 4 * n + 1] = destBg;
				captionAvailable [handlerInitialized + 4 * n + 2] = destBb;
				captionAvailable [handlerInitialized + 4 * n + 3] = destBa;
			}
		}

		/// <summary>
		/// Single-color form for four-byte pixels: red, green and blue from the packed color are
		/// combined with bytes 0, 1 and 2, and alpha with byte 3.
		/// </summary>
		internal override void AllocateBuilder (byte[] captionAvailable, int handlerInitialized, int activeKeywords, int previousNames, byte[] currentLock, int pathLength)
		{
			byte destBa, destBr, destBg, destBb, srcA, srcR, srcG, srcB;

			for (int n = 0; n < activeKeywords; n++) {

				if (currentLock [pathLength + n] == 0) {
					continue;
				}

				srcA = (byte)(previousNames >> 24 & 0xff);
				srcR = (byte)(previousNames >> 16 & 0xff);
				srcG = (byte)(previousNames >> 8 & 0xff);
				srcB = (byte)(previousNames & 0xff);

				//apply coverage
				if (currentLock [pathLength + n] < 0xff) {
					srcR = (byte)((srcR * currentLock [pathLength + n] + 0xff) >> 8);
					srcG = (byte)((srcG * currentLock [pathLength + n] + 0xff) >> 8);
					srcB = (byte)((srcB * currentLock [pathLength + n] + 0xff) >> 8);
					srcA = (byte)((srcA * currentLock [pathLength + n] + 0xff) >> 8);
				}

				if (srcA == 0) {
					continue;
				}

				destBr = captionAvailable [handlerInitialized + 4 * n];
				destBg = captionAvailable [handlerInitialized + 4 * n + 1];
				destBb = captionAvailable [handlerInitialized + 4 * n + 2];
				destBa = captionAvailable [handlerInitialized + 4 * n + 3];

				byte da = (byte)(0xFF - destBa);
				byte sa = (byte)(0xFF - srcA);

				destBr = (byte)((srcR * destBa + destBr * srcA - 2 * srcR * destBr + srcR * da + destBr * sa + 0xff) >> 8);
				destBg = (byte)((srcG * destBa + destBg * srcA - 2 * srcG * destBg + srcG * da + destBg * sa + 0xff) >> 8);
				destBb = (byte)((srcB * destBa + destBb * srcA - 2 * srcB * destBb + srcB * da + destBb * sa + 0xff) >> 8);
				destBa = (byte)(srcA + destBa - ((srcA * destBa + 0xff) >> 8));

				captionAvailable [handlerInitialized + 4 * n] = destBr;
				captionAvailable [handlerInitialized + 4 * n + 1] = destBg;
				captionAvailable [handlerInitialized + 4 * n + 2] = destBb;
				captionAvailable [handlerInitialized + 4 * n + 3] = destBa;
			}
		}
	}

	/// <summary>
	/// Callback signature taking a shading and the current rendering graphics state.
	/// </summary>
	internal delegate void DialogStack (Rendering.Core.GraphicShading sh, Rendering.PdfRenderingGraphicsState gs);

	/// <summary>
	/// Callback signature taking a path, the graphics state, a fill mode, and a flag telling
	/// whether the path comes from text.
	/// </summary>
	internal delegate void NetworkProvider (Rendering.Core.GraphicPath path, Rendering.PdfRenderingGraphicsState gs, Graphics.PdfFillMode fillMode, bool isTextPath);
}
