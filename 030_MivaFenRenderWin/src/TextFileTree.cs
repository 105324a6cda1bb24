/*
 * Per-pixel blend overrides for several layouts: packed ARGB ints, 4-byte RGBA, 3-byte RGB or
 * 1-byte gray destinations treated as opaque, and 2-byte gray-alpha. Each layout has two forms:
 * one reads a source pixel array, the other applies one packed color. Both walk a pixel count from
 * destination, source and mask offsets and update the destination in place. A mask byte of 0 skips
 * the pixel, and values below 255 scale the source alpha. All forms share one integer channel
 * formula on 0..255 values, with >> 8 standing in for division by 255.
 */
namespace MivaFen.Render.Win
{
	internal class TextFileTree : TextFileFactory
	{
		public TextFileTree ()
		{
		}

		/// <summary>
		/// dataSet/keywordsList are the destination pixels and offset, and lineList is the pixel
		/// count. valuesHandle/previousQuery are the source pixels and offset, and
		/// managerCache/outputDisposed are the mask and its offset, with one mask byte per pixel.
		/// </summary>
		internal override void ListClient (int [] dataSet, int keywordsList, int lineList, int [] valuesHandle, int previousQuery, byte [] managerCache, int outputDisposed)
		{
			byte dstAlpha, dstRed, dstGreen, dstBlue;
			byte srcAlpha, srcRed, srcGreen, srcBlue;
			int i;

			for (i = 0; i < lineList; i++)
				if (managerCache [outputDisposed + i] != 0) {
					// Alpha comes from bits 24–31, followed by red, green and blue in descending
					// bytes.
					srcAlpha = (byte) ((valuesHandle [previousQuery + i] >> 24) & 0xff);
					srcRed = (byte) ((valuesHandle [previousQuery + i] >> 16) & 0xff);
					srcGreen = (byte) ((valuesHandle [previousQuery + i] >> 8) & 0xff);
					srcBlue = (byte) ((valuesHandle [previousQuery + i]) & 0xff);

					if (managerCache [outputDisposed + i] < 0xff) {
						// The +0xff rounds up. Example: alpha 255 with mask 128 gives (32640 +
						// 255) >> 8 = 128.
						srcAlpha = (byte) ((srcAlpha * managerCache [outputDisposed + i] + 0xff) >> 8);
					}
					
					// Pixels whose effective alpha is 0 are left untouched.
					if (srcAlpha != 0) {
						dstAlpha = (byte) ((dataSet [keywordsList + i] >> 24) & 0xff);
						dstRed = (byte) ((dataSet [keywordsList + i] >> 16) & 0xff);
						dstGreen = (byte) ((dataSet [keywordsList + i] >> 8) & 0xff);
						dstBlue = (byte) ((dataSet [keywordsList + i]) & 0xff);


						// ia and tia are the complements of the destination and source alpha.
						// r/gr/bl are destination channels times source alpha, r1/g1/b1 are source
						// channels times destination alpha, and rgb is the alpha product, all on a
						// 0..65025 scale.
						byte ia = (byte) (0xff - dstAlpha);
						byte tia= (byte) (0xff - srcAlpha);
						int r = (dstRed * srcAlpha);
						int gr = (dstGreen * srcAlpha);
						int bl = (dstBlue * srcAlpha);
						int r1 = (srcRed * dstAlpha);
						int g1 = (srcGreen * dstAlpha);
						int b1 = (srcBlue * dstAlpha);
						int rgb = (srcAlpha * dstAlpha);
						
						// If S·Da + D·Sa ≤ Sa·Da the result is S·(255−Da) + D·(255−Sa); otherwise
						// Sa·(S·Da + D·Sa − Sa·Da)/S is added. The S == 0 test keeps the divisor
						// nonzero, and the 0xffff cap keeps the shifted value within a byte.
						// Example with both alphas 255 and S = D = 200: 255·36975/200 = 47143,
						// plus 255, gives 47398 >> 8 = 185.
						dstRed = (byte) (((srcRed == 0 || r1 + r <= rgb) ? srcRed * ia + dstRed * tia : System.Math.Min(srcAlpha * (r1 + r - rgb) / srcRed + srcRed * ia + dstRed * tia + 0xff, 0xffff)) >> 8);
						dstGreen = (byte) (((srcGreen == 0 || g1 + gr <= rgb) ? srcGreen * ia + dstGreen * tia : System.Math.Min(srcAlpha * (g1 + gr - rgb) / srcGreen + srcGreen * ia + dstGreen * tia + 0xff, 0xffff)) >> 8);
						dstBlue = (byte) (((srcBlue == 0 || b1 + bl <= rgb) ? srcBlue * ia + dstBlue * tia : System.Math.Min(srcAlpha * (b1 + bl - rgb) / srcBlue + srcBlue * ia + dstBlue * tia + 0xff, 0xffff)) >> 8);
						// The combined alpha never falls below either input alpha.
						dstAlpha = (byte) (srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 0xff) >> 8));

						// Repacks in the same ARGB bit order; an alpha above 127 makes the int
						// negative.
						dataSet [keywordsList + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
					}
				}
		}

		/// <summary>
		/// One ARGB color is applied to lineList pixels through the mask previousQuery at offset
		/// managerCache.
		/// </summary>
		internal override void ListClient (int [] dataSet, int keywordsList, int lineList, int valuesHandle, byte [] previousQuery, int managerCache)
		{
			byte dstAlpha, dstRed, dstGreen, dstBlue, srcAlpha, srcRed, srcGreen, srcBlue;
			
			srcRed = (byte) ((valuesHandle >> 16) & 0xff);
			srcGreen = (byte) ((valuesHandle >> 8) & 0xff);
			srcBlue = (byte) ((valuesHandle) & 0xff);

			for (int i = 0; i < lineList; i++) {
				if (previousQuery [managerCache + i] != 0) {
					// Alpha is reset from the packed color on each pixel so that one pixel's mask
					// scaling does not carry over to the next.
					srcAlpha = (byte) ((valuesHandle >> 24) & 0xff);
					if (previousQuery [managerCache + i] < 0xff) {
						srcAlpha = (byte) ((srcAlpha * previousQuery [managerCache + i] + 0xff) >> 8);
					}
					
					if (srcAlpha != 0) {
						dstAlpha = (byte) ((dataSet [keywordsList + i] >> 24) & 0xff);
						dstRed = (byte) ((dataSet [keywordsList + i] >> 16) & 0xff);
						dstGreen = (byte) ((dataSet [keywordsList + i] >> 8) & 0xff);
						dstBlue = (byte) ((dataSet [keywordsList + i]) & 0xff);
						
						byte ia = (byte) (0xff - dstAlpha);
						byte tia= (byte) (0xff - srcAlpha);
						int r = (dstRed * srcAlpha);
						int gr = (dstGreen * srcAlpha);
						int bl = (dstBlue * srcAlpha);
						int r1 = (srcRed * dstAlpha);
						int g1 = (srcGreen * dstAlpha);
						int b1 = (srcBlue * dstAlpha);
						int rgb = (srcAlpha * dstAlpha);
						
						// This is the same channel formula, with the solid color taking the place
						// of a source pixel.
						dstRed = (byte) (((srcRed == 0 || r1 + r <= rgb) ? srcRed * ia + dstRed * tia : System.Math.Min(srcAlpha * (r1 + r - rgb) / srcRed + srcRed * ia + dstRed * tia + 0xff, 0xffff)) >> 8);
						dstGreen = (byte) (((srcGreen == 0 || g1 + gr <= rgb) ? srcGreen * ia + dstGreen * tia : System.Math.Min(srcAlpha * (g1 + gr - rgb) / srcGreen + srcGreen * ia + dstGreen * tia + 0xff, 0xffff)) >> 8);
						dstBlue = (byte) (((srcBlue == 0 || b1 + bl <= rgb) ? srcBlue * ia + dstBlue * tia : System.Math.Min(srcAlpha * (b1 + bl - rgb) / srcBlue + srcBlue * ia + dstBlue * tia + 0xff, 0xffff)) >> 8);
						dstAlpha = (byte) (srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 0xff) >> 8));

						dataSet [keywordsList + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// Both source and destination store red, green, blue and alpha bytes, so pixel i starts at
		/// offset + 4·i. The mask stays one byte per pixel.
		/// </summary>
		internal override void ListClient (byte [] dataSet, int keywordsList, int lineList, byte [] valuesHandle, int previousQuery, byte [] managerCache, int outputDisposed)
		{
			byte dstAlpha, dstRed, dstGreen, dstBlue;
			byte srcAlpha, srcRed, srcGreen, srcBlue;
			int i;

			for (i = 0; i < lineList; i++)
				if (managerCache [outputDisposed + i] != 0) {
					srcRed = valuesHandle [previousQuery + 4 * i];
					srcGreen = valuesHandle [previousQuery + 4 * i + 1];
					srcBlue = valuesHandle [previousQuery + 4 * i + 2];
					srcAlpha = valuesHandle [previousQuery + 4 * i + 3];

					if (managerCache [outputDisposed + i] < 0xff) {
						// Only alpha is scaled by the mask; the color bytes are used as read.
						srcAlpha = (byte) ((srcAlpha * managerCache [outputDisposed + i] + 0xff) >> 8);
					}
					
					if (srcAlpha != 0) {
						dstRed = dataSet [keywordsList + 4 * i];
						dstGreen = dataSet [keywordsList + 4 * i + 1];
						dstBlue = dataSet [keywordsList + 4 * i + 2];
						dstAlpha = dataSet [keywordsList + 4 * i + 3];

						byte ia = (byte) (0xff - dstAlpha);
						byte tia= (byte) (0xff - srcAlpha);
						int r = (dstRed * srcAlpha);
						int gr = (dstGreen * srcAlpha);
						int bl = (dstBlue * srcAlpha);
						int r1 = (srcRed * dstAlpha);
						int g1 = (srcGreen * dstAlpha);
						int b1 = (srcBlue * dstAlpha);
						int rgb = (srcAlpha * dstAlpha);
						
						// Example with Sa and Da both 255, S = 128 and D = 64: 48960 ≤ 65025 takes
						// the first branch, and both complements are 0, so the channel becomes 0.
						dstRed = (byte) (((srcRed == 0 || r1 + r <= rgb) ? srcRed * ia + dstRed * tia : System.Math.Min(srcAlpha * (r1 + r - rgb) / srcRed + srcRed * ia + dstRed * tia + 0xff, 0xffff)) >> 8);
						dstGreen = (byte) (((srcGreen == 0 || g1 + gr <= rgb) ? srcGreen * ia + dstGreen * tia : System.Math.Min(srcAlpha * (g1 + gr - rgb) / srcGreen + srcGreen * ia + dstGreen * tia + 0xff, 0xffff)) >> 8);
						dstBlue = (byte) (((srcBlue == 0 || b1 + bl <= rgb) ? srcBlue * ia + dstBlue * tia : System.Math.Min(srcAlpha * (b1 + bl - rgb) / srcBlue + srcBlue * ia + dstBlue * tia + 0xff, 0xffff)) >> 8);
						dstAlpha = (byte) (srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 0xff) >> 8));

						// Written back in the same R, G, B, A byte order that was read.
						dataSet [keywordsList + 4 * i] = dstRed;
						dataSet [keywordsList + 4 * i + 1] = dstGreen;
						dataSet [keywordsList + 4 * i + 2] = dstBlue;
						dataSet [keywordsList + 4 * i + 3] = dstAlpha;
					}
				}
		}

		/// <summary>
		/// The color is packed ARGB as in the int forms, while the destination holds RGBA bytes, so
		/// the channels are split by shifts.
		/// </summary>
		internal override void ListClient (byte [] dataSet, int keywordsList, int lineList, int valuesHandle, byte [] previousQuery, int managerCache)
		{
			byte dstAlpha, dstRed, dstGreen, dstBlue, srcAlpha;
			byte srcRed = (byte) ((valuesHandle >> 16) & 0xff);
			byte srcGreen = (byte) ((valuesHandle >> 8) & 0xff);
			byte srcBlue = (byte) ((valuesHandle) & 0xff);

			for (int i = 0; i < lineList; i++) {
				if (previousQuery [managerCache + i] != 0) {
					srcAlpha = (byte) ((valuesHandle >> 24) & 0xff);
					if (previousQuery [managerCache + i] < 0xff) {
						srcAlpha = (byte) ((srcAlpha * previousQuery [managerCache + i] + 0xff) >> 8);
					}
					
					if (srcAlpha != 0) {
						// Destination pixel i starts at byte 4·i past keywordsList.
						dstRed = dataSet [keywordsList + 4 * i];
						dstGreen = dataSet [keywordsList + 4 * i + 1];
						dstBlue = dataSet [keywordsList + 4 * i + 2];
						dstAlpha = dataSet [keywordsList + 4 * i + 3];

						byte ia = (byte) (0xff - dstAlpha);
						byte tia= (byte) (0xff - srcAlpha);
						int r = (dstRed * srcAlpha);
						int gr = (dstGreen * srcAlpha);
						int bl = (dstBlue * srcAlpha);
						int r1 = (srcRed * dstAlpha);
						int g1 = (srcGreen * dstAlpha);
						int b1 = (srcBlue * dstAlpha);
						int rgb = (srcAlpha * dstAlpha);
						
						dstRed = (byte) (((srcRed == 0 || r1 + r <= rgb) ? srcRed * ia + dstRed * tia : System.Math.Min(srcAlpha * (r1 + r - rgb) / srcRed + srcRed * ia + dstRed * tia + 0xff, 0xffff)) >> 8);
						dstGreen = (byte) (((srcGreen == 0 || g1 + gr <= rgb) ? srcGreen * ia + dstGreen * tia : System.Math.Min(srcAlpha * (g1 + gr - rgb) / srcGreen + srcGreen * ia + dstGreen * tia + 0xff, 0xffff)) >> 8);
						dstBlue = (byte) (((srcBlue == 0 || b1 + bl <= rgb) ? srcBlue * ia + dstBlue * tia : System.Math.Min(srcAlpha * (b1 + bl - rgb) / srcBlue + srcBlue * ia + dstBlue * tia + 0xff, 0xffff)) >> 8);
						dstAlpha = (byte) (srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 0xff) >> 8));

						dataSet [keywordsList + 4 * i] = dstRed;
						dataSet [keywordsList + 4 * i + 1] = dstGreen;
						dataSet [keywordsList + 4 * i + 2] = dstBlue;
						dataSet [keywordsList + 4 * i + 3] = dstAlpha;
					}
				}
			}
		}

		/// <summary>
		/// The destination has three bytes per pixel and no alpha, while the source is still 4-byte
		/// RGBA. dstAlpha is fixed at 255, so ia is 0 and the destination stays opaque without
		/// storing alpha.
		/// </summary>
		internal override void ReduceNetwork (byte [] dataSet, int keywordsList, int lineList, byte [] valuesHandle, int previousQuery, byte [] managerCache, int outputDisposed)
		{
			const byte dstAlpha = 0xff;
			byte dstRed, dstGreen, dstBlue;
			byte srcAlpha, srcRed, srcGreen, srcBlue;
			int i;

			for (i = 0; i < lineList; i++)
				if (managerCache [outputDisposed + i] != 0) {
					srcRed = valuesHandle [previousQuery + 4 * i];
					srcGreen = valuesHandle [previousQuery + 4 * i + 1];
					srcBlue = valuesHandle [previousQuery + 4 * i + 2];
					srcAlpha = valuesHandle [previousQuery + 4 * i + 3];
					if (managerCache [outputDisposed + i] < 0xff) {
						srcAlpha = (byte) ((srcAlpha * managerCache [outputDisposed + i] + 0xff) >> 8);
					}
					
					if (srcAlpha != 0) {
						// Destination pixel i starts at 3·i.
						dstRed = dataSet [keywordsList + 3 * i];
						dstGreen = dataSet [keywordsList + 3 * i + 1];
						dstBlue = dataSet [keywordsList + 3 * i + 2];

						byte ia = (byte) (0xff - dstAlpha);
						byte tia= (byte) (0xff - srcAlpha);
						int r = (dstRed * srcAlpha);
						int gr = (dstGreen * srcAlpha);
						int bl = (dstBlue * srcAlpha);
						int r1 = (srcRed * dstAlpha);
						int g1 = (srcGreen * dstAlpha);
						int b1 = (srcBlue * dstAlpha);
						int rgb = (srcAlpha * dstAlpha);
						
						// With Da = 255 and S = 0, D·Sa never exceeds Sa·255, so the first branch
						// is always taken and the division is not reached.
						dstRed = (byte) (((r1 + r <= rgb) ? srcRed * ia + dstRed * tia : (srcAlpha * (r1 + r - rgb) / srcRed + srcRed * ia + dstRed * tia + 0xff)) >> 8);
						dstGreen = (byte) (((g1 + gr <= rgb) ? srcGreen * ia + dstGreen * tia : (srcAlpha * (g1 + gr - rgb) / srcGreen + srcGreen * ia + dstGreen * tia + 0xff)) >> 8);
						dstBlue = (byte) (((b1 + bl <= rgb) ? srcBlue * ia + dstBlue * tia : (srcAlpha * (b1 + bl - rgb) / srcBlue + srcBlue * ia + dstBlue * tia + 0xff)) >> 8);

						dataSet [keywordsList + 3 * i] = dstRed;
						dataSet [keywordsList + 3 * i + 1] = dstGreen;
						dataSet [keywordsList + 3 * i + 2] = dstBlue;
					}
				}
		}

		/// <summary>
		/// Solid color over RGB. Here a mask below 255 scales the color channels as well as alpha.
		/// </summary>
		internal override void ReduceNetwork (byte [] dataSet, int keywordsList, int lineList, int valuesHandle, byte [] previousQuery, int managerCache)
		{
			const byte dstAlpha = 0xff;
			byte dstRed, dstGreen, dstBlue, srcAlpha;
			byte srcRed = (byte) ((valuesHandle >> 16) & 0xff);
			byte srcGreen = (byte) ((valuesHandle >> 8) & 0xff);
			byte srcBlue = (byte) ((valuesHandle) & 0xff);

			for (int i = 0; i < lineList; i++) {
				if (previousQuery [managerCache + i] != 0) {
					// All four channels are re-read from the packed color on every pixel so that
					// mask scaling does not compound across pixels.
					srcAlpha = (byte) ((valuesHandle >> 24) & 0xff);
					srcRed = (byte) ((valuesHandle >> 16) & 0xff);
					srcGreen = (byte) ((valuesHandle >> 8) & 0xff);
					srcBlue = (byte) ((valuesHandle) & 0xff);

					if (previousQuery [managerCache + i] < 0xff) {
						// Example: red 200 with mask 128 becomes (25600 + 255) >> 8 = 100.
						srcRed = (byte) ((srcRed * previousQuery [managerCache + i] + 0xff) >> 8);
						srcGreen = (byte) ((srcGreen * previousQuery [managerCache + i] + 0xff) >> 8);
						srcBlue = (byte) ((srcBlue * previousQuery [managerCache + i] + 0xff) >> 8);
						srcAlpha = (byte) ((srcAlpha * previousQuery [managerCache + i] + 0xff) >> 8);
					}
					
					if (srcAlpha != 0) {
						dstRed = dataSet [keywordsList + 3 * i];
						dstGreen = dataSet [keywordsList + 3 * i + 1];
						dstBlue = dataSet [keywordsList + 3 * i + 2];

						byte ia = (byte) (0xff - dstAlpha);
						byte tia= (byte) (0xff - srcAlpha);
						int r = (dstRed * srcAlpha);
						int gr = (dstGreen * srcAlpha);
						int bl = (dstBlue * srcAlpha);
						int r1 = (srcRed * dstAlpha);
						int g1 = (srcGreen * dstAlpha);
						int b1 = (srcBlue * dstAlpha);
						int rgb = (srcAlpha * dstAlpha);
						
						dstRed = (byte) (((r1 + r <= rgb) ? srcRed * ia + dstRed * tia : (srcAlpha * (r1 + r - rgb) / srcRed + srcRed * ia + dstRed * tia + 0xff)) >> 8);
						dstGreen = (byte) (((g1 + gr <= rgb) ? srcGreen * ia + dstGreen * tia : (srcAlpha * (g1 + gr - rgb) / srcGreen + srcGreen * ia + dstGreen * tia + 0xff)) >> 8);
						dstBlue = (byte) (((b1 + bl <= rgb) ? srcBlue * ia + dstBlue * tia : (srcAlpha * (b1 + bl - rgb) / srcBlue + srcBlue * ia + dstBlue * tia + 0xff)) >> 8);

						dataSet [keywordsList + 3 * i] = dstRed;
						dataSet [keywordsList + 3 * i + 1] = dstGreen;
						dataSet [keywordsList + 3 * i + 2] = dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// The destination is 1-byte gray treated as opaque. The source is 2-byte gray-alpha, with
		/// gray at 2·i and alpha at 2·i + 1. This is the single-channel version of the RGB formula
		/// with Da = 255.
		/// </summary>
		internal override void NavigateActivity (byte [] dataSet, int keywordsList, int lineList, byte [] valuesHandle, int previousQuery, byte [] managerCache, int outputDisposed)
		{
			const byte dstAlpha = 0xff;
			byte dstGray, srcAlpha, srcGray;
			int i;

			for (i = 0; i < lineList; i++)
				if (managerCache [outputDisposed + i] != 0) {
					srcGray = valuesHandle [previousQuery + 2 * i];
					srcAlpha = valuesHandle [previousQuery + 2 * i + 1];
					if (managerCache [outputDisposed + i] < 0xff) {
						srcAlpha = (byte) ((srcAlpha * managerCache [outputDisposed + i] + 0xff) >> 8);
					}
					
					if (srcAlpha != 0) {
						dstGray = dataSet [keywordsList + i];

						byte ia = (byte) (0xff - dstAlpha);
						byte tia= (byte) (0xff - srcAlpha);
						int r = (dstGray * srcAlpha);
						int r1 = (srcGray * dstAlpha);
						int rgb = (srcAlpha * dstAlpha);
						
						// Example with Sa 255: gray 200 over 200 gives 185, and gray 100 over 100
						// gives 51000 ≤ 65025, so the result is 0.
						dstGray = (byte) (((r1 + r <= rgb) ? srcGray * ia + dstGray * tia : (srcAlpha * (r1 + r - rgb) / srcGray + srcGray * ia + dstGray * tia + 0xff)) >> 8);

						dataSet [keywordsList + i] = dstGray;
					}
				}
		}

		/// <summary>
		/// The solid color packs alpha in bits 8–15 and gray in bits 0–7. It is blended through the
		/// mask onto an opaque 1-byte gray destination.
		/// </summary>
		internal override void NavigateActivity (byte [] dataSet, int keywordsList, int lineList, int valuesHandle, byte [] previousQuery, int managerCache)
		{
			const byte dstAlpha = 0xff;
			byte dstGray;

			byte srcAlpha = (byte) ((valuesHandle >> 8) & 0xff);
			byte srcGray = (byte) ((valuesHandle) & 0xff);

			for (int i = 0; i < lineList; i++) {
				if (previousQuery [managerCache + i] != 0) {
					// Re-read on every pixel because the mask scaling below overwrites it.
					srcAlpha = (byte) ((valuesHandle >> 8) & 0xff);
					if (previousQuery [managerCache + i] < 0xff) {
						srcAlpha = (byte) ((srcAlpha * previousQuery [managerCache + i] + 0xff) >> 8);
					}
					
					if (srcAlpha != 0) {
						dstGray = dataSet [keywordsList + i];

						byte ia = (byte) (0xff - dstAlpha);
						byte tia= (byte) (0xff - srcAlpha);
						int r = (dstGray * srcAlpha);
						int r1 = (srcGray * dstAlpha);
						int rgb = (srcAlpha * dstAlpha);
						
						dstGray = (byte) (((r1 + r <= rgb) ? srcGray * ia + dstGray * tia : (srcAlpha * (r1 + r - rgb) / srcGray + srcGray * ia + dstGray * tia + 0xff)) >> 8);

						dataSet [keywordsList + i] = dstGray;
					}
				}
			}
		}

		/// <summary>
		/// Gray-alpha on both sides, two bytes per pixel with gray first. The destination alpha is
		/// read here and updated with the same union formula as the color forms.
		/// </summary>
		internal override void AttachFile (byte [] dataSet, int keywordsList, int lineList, byte [] valuesHandle, int previousQuery, byte [] managerCache, int outputDisposed)
		{
			byte dstAlpha, dstGray, srcAlpha, srcGray;
			int i;

			for (i = 0; i < lineList; i++)
				if (managerCache [outputDisposed + i] != 0) {
					srcGray = valuesHandle [previousQuery + 2 * i];
					srcAlpha = valuesHandle [previousQuery + 2 * i + 1];
					if (managerCache [outputDisposed + i] < 0xff) {
						srcAlpha = (byte) ((srcAlpha * managerCache [outputDisposed + i] + 0xff) >> 8);
					}
					
					if (srcAlpha != 0) {
						dstGray = dataSet [keywordsList + 2 * i];
						dstAlpha = dataSet [keywordsList + 2 * i + 1];

						byte ia = (byte) (0xff - dstAlpha);
						byte tia= (byte) (0xff - srcAlpha);
						int r = (dstGray * srcAlpha);
						int r1 = (srcGray * dstAlpha);
						int rgb = (srcAlpha * dstAlpha);
						
						// With Da below 255 and S = 0, the first branch is taken only when D ≤ Da,
						// so the srcGray == 0 test is what stops a zero divisor.
						dstGray = (byte) (((srcGray == 0 || r1 + r <= rgb) ? srcGray * ia + dstGray * tia : System.Math.Min(srcAlpha * (r1 + r - rgb) / srcGray + srcGray * ia + dstGray * tia + 0xff, 0xffff)) >> 8);
						dstAlpha = (byte) (srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 0xff) >> 8));

						dataSet [keywordsList + 2 * i] = dstGray;
						dataSet [keywordsList + 2 * i + 1] = dstAlpha;
					}
				}
		}

		/// <summary>
		/// The solid gray-alpha color uses the same packing as NavigateActivity. It is blended
		/// through the mask onto a gray-alpha destination.
		/// </summary>
		internal override void AttachFile (byte [] dataSet, int keywordsList, int lineList, int valuesHandle, byte [] previousQuery, int managerCache)
		{
			byte dstGray;

			byte srcAlpha = (byte) ((valuesHandle >> 8) & 0xff);
			byte srcGray = (byte) ((valuesHandle) & 0xff);

			for (int i = 0; i < lineList; i++) {
				if (previousQuery [managerCache + i] != 0) {
					srcAlpha = (byte) ((valuesHandle >> 8) & 0xff);
					if (previousQuery [managerCache + i] < 0xff) {
						srcAlpha = (byte) ((srcAlpha * previousQuery [managerCache + i] + 0xff) >> 8);
					}
					
					if (srcAlpha != 0) {
						dstGray = dataSet [keywordsList + 2 * i];
						byte dstAlpha = dataSet [keywordsList + 2 * i + 1];

						byte ia = (byte) (0xff - dstAlpha);
						byte tia= (byte) (0xff - srcAlpha);
						int r = (dstGray * srcAlpha);
						int r1 = (srcGray * dstAlpha);
						int rgb = (srcAlpha * dstAlpha);
						
						dstGray = (byte) (((srcGray == 0 || r1 + r <= rgb) ? srcGray * ia + dstGray * tia : System.Math.Min(srcAlpha * (r1 + r - rgb) / srcGray + srcGray * ia + dstGray * tia + 0xff, 0xffff)) >> 8);
						// Destination alpha grows toward 255: Sa 128 over Da 128 gives 256 − 64 =
						// 192.
						dstAlpha = (byte) (srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 0xff) >> 8));

						dataSet [keywordsList + 2 * i] = dstGray;
						dataSet [keywordsList + 2 * i + 1] = dstAlpha;
					}
				}
			}
		}
	}
}
