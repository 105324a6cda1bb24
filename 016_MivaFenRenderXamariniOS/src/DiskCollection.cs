/*
 * Composites a source into a destination pixel buffer with the overlay blend mode, weighting each
 * pixel by an 8-bit coverage mask. The CloseForm overloads handle destinations that carry their
 * own alpha, either packed ARGB ints or 4-byte RGBA runs, and un-premultiply the blended result
 * before storing it. NavigateFile and CloseMemory handle 3-byte RGB and 1-byte single-channel
 * destinations that are treated as opaque, so their results need no division. Each overload takes
 * a destination array, start offset and pixel count, then a per-pixel source array with its offset
 * or one constant colour, then a coverage array with its offset.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Each override is a self-contained loop over childFont pixels that reads the coverage byte
	/// first, skips the pixel when coverage or effective alpha is zero, and otherwise rewrites it
	/// in place; the overloads differ only in pixel layout and in whether the source varies per
	/// pixel, and the class keeps no state between calls.
	/// </summary>
	internal class DiskCollection : SolutionList
	{
        public DiskCollection() : base()
		{
		}

        /// <summary>
        /// Destination and source are both packed ARGB ints, alpha in bits 24-31 and blue in bits
        /// 0-7; pixel i reads nameInstance[queryInstance + i], colorEnabled[rootCaption + i] and
        /// coverage userDataCount[cancelSet + i]. All three ranges need childFont entries, since an
        /// index past an array end throws IndexOutOfRangeException.
        /// </summary>
        internal override void CloseForm(int[] nameInstance, int queryInstance, int childFont, int[] colorEnabled, int rootCaption, byte[] userDataCount, int cancelSet)
        {
            // Unchecked matters at the final pack: shifting an alpha of 128 or more left by 24
            // goes past int.MaxValue, and the wrap gives the required negative bit pattern instead
            // of an OverflowException in a checked build.
            unchecked {
                for (int i = 0; i < childFont; ++i) {
                    // Zero coverage leaves the destination pixel exactly as it was, without
                    // reading the source.
                    if (userDataCount[cancelSet + i] == 0)
                        continue;

                    byte unpackedR = (byte)(colorEnabled[rootCaption + i] >> 16 & 0xff);
                    byte unpackedG = (byte)(colorEnabled[rootCaption + i] >> 8 & 0xff);
                    byte unpackedB = (byte)(colorEnabled[rootCaption + i] & 0xff);
                    // Masking with 0xff after the shift removes the sign bits that >> copies in
                    // from a negative int, so an alpha byte of 0xFF unpacks as 255 rather than as
                    // a negative value.
                    byte unpackedAlpha = (byte)(colorEnabled[rootCaption + i] >> 24 & 0xff);
                    // Full coverage keeps the source alpha as is; otherwise (alpha * coverage +
                    // 255) >> 8 approximates alpha * coverage / 255, e.g. alpha 200 with coverage
                    // 128 gives (25600 + 255) >> 8 = 100.
                    if (userDataCount[cancelSet + i] < 255)
                        unpackedAlpha = (byte)(unpackedAlpha * userDataCount[cancelSet + i] + 255 >> 8);

                    // Besides skipping invisible pixels, this keeps the effective source alpha at
                    // 1 or more, which in turn keeps the union alpha computed later at 1 or more,
                    // so the un-premultiply divisions never divide by zero.
                    if (unpackedAlpha == 0)
                        continue;

                    // alphaSource, blendRed and blendGreen hold the source red, green and blue
                    // premultiplied by the effective alpha; (x * a + 255) >> 8 maps 255 * 255 to
                    // 255 and 0 * a to 0, so every product stays within a byte.
                    byte alphaSource = (byte)(unpackedR * unpackedAlpha + 255 >> 8);
                    byte blendRed = (byte)(unpackedG * unpackedAlpha + 255 >> 8);
                    byte blendGreen = (byte)(unpackedB * unpackedAlpha + 255 >> 8);

                    // The destination is unpacked in the same ARGB layout as the source.
                    byte unpackedAlphaDest = (byte)(nameInstance[queryInstance + i] >> 24 & 0xff);
                    byte unpackedRedDest = (byte)(nameInstance[queryInstance + i] >> 16 & 0xff);
                    byte unpackedGreenDest = (byte)(nameInstance[queryInstance + i] >> 8 & 0xff);
                    byte unpackedBlueDest = (byte)(nameInstance[queryInstance + i] >> 0 & 0xff);

                    // Destination channels are premultiplied by the destination alpha so both
                    // blend operands are in premultiplied form; a fully transparent destination
                    // makes all three zero.
                    byte blendRedDest = (byte)(unpackedRedDest * unpackedAlphaDest + 255 >> 8);
                    byte blendGreenDest = (byte)(unpackedGreenDest * unpackedAlphaDest + 255 >> 8);
                    byte blendBlueDest = (byte)(unpackedBlueDest * unpackedAlphaDest + 255 >> 8);

                    // These complements weight the part of each layer not covered by the other. In
                    // the overlay below, a premultiplied destination channel Db below half the
                    // destination alpha da takes 2*S*Db + S*(255-da) + Db*(255-sa); otherwise the
                    // screen-like branch S*(255+da) + Db*(255+sa) - 2*Db*S - da*sa is used, and
                    // either sum is shifted right by 8 back to a byte.
                    byte opMixAlphaDest = (byte)(255 - unpackedAlphaDest);
                    byte opMixAlphaSource = (byte)(255 - unpackedAlpha);

                    // Overlay blending mode.
                    unpackedRedDest = (byte)((2 * blendRedDest < unpackedAlphaDest ? 2 * alphaSource * blendRedDest + alphaSource * opMixAlphaDest + blendRedDest * opMixAlphaSource : alphaSource * (255 + unpackedAlphaDest) + blendRedDest * (255 + unpackedAlpha) - 2 * blendRedDest * alphaSource - unpackedAlphaDest * unpackedAlpha + 255) >> 8);
                    // Green and blue repeat the red formula with their own premultiplied source
                    // and destination values.
                    unpackedGreenDest = (byte)((2 * blendGreenDest < unpackedAlphaDest ? 2 * blendRed * blendGreenDest + blendRed * opMixAlphaDest + blendGreenDest * opMixAlphaSource : blendRed * (255 + unpackedAlphaDest) + blendGreenDest * (255 + unpackedAlpha) - 2 * blendGreenDest * blendRed - unpackedAlphaDest * unpackedAlpha + 255) >> 8);
                    unpackedBlueDest = (byte)((2 * blendBlueDest < unpackedAlphaDest ? 2 * blendGreen * blendBlueDest + blendGreen * opMixAlphaDest + blendBlueDest * opMixAlphaSource : blendGreen * (255 + unpackedAlphaDest) + blendBlueDest * (255 + unpackedAlpha) - 2 * blendBlueDest * blendGreen - unpackedAlphaDest * unpackedAlpha + 255) >> 8);
                    // Result alpha is the union as + ab - as*ab. Channels are un-premultiplied by
                    // the result alpha before being written back.
                    unpackedAlphaDest = (byte)(unpackedAlpha + unpackedAlphaDest - (unpackedAlpha * unpackedAlphaDest + 255 >> 8));
                    // Rounds to nearest by adding half the divisor before dividing, and caps at
                    // 255 so the byte cast cannot wrap; e.g. premultiplied channel 100 with result
                    // alpha 200 gives (25500 + 100) / 200 = 128.
                    unpackedRedDest = (byte)System.Math.Min(255, (unpackedRedDest * 255 + unpackedAlphaDest / 2) / unpackedAlphaDest);
                    unpackedGreenDest = (byte)System.Math.Min(255, (unpackedGreenDest * 255 + unpackedAlphaDest / 2) / unpackedAlphaDest);
                    unpackedBlueDest = (byte)System.Math.Min(255, (unpackedBlueDest * 255 + unpackedAlphaDest / 2) / unpackedAlphaDest);
                    // Fields are added rather than ORed, which gives the same bits because each
                    // byte sits in its own 8-bit field; an alpha of 128 or more makes the stored
                    // int negative.
                    nameInstance[queryInstance + i] = (unpackedAlphaDest << 24) + (unpackedRedDest << 16) + (unpackedGreenDest << 8) + (unpackedBlueDest);
                }
            }
        }

        /// <summary>
        /// Same overlay as the packed-source overload, but the source is one constant ARGB colour
        /// passed as colorEnabled, and the coverage array is rootCaption read from index
        /// userDataCount + i; the destination is still packed ARGB ints.
        /// </summary>
        internal override void CloseForm(int[] nameInstance, int queryInstance, int childFont, int colorEnabled, byte[] rootCaption, int userDataCount)
        {
            unchecked {
                for (int i = 0; i < childFont; ++i) {
                    if (rootCaption[userDataCount + i] == 0)
                        continue;

                    // The constant colour is unpacked again for each pixel; only the coverage byte
                    // differs between pixels, so the effective alpha and premultiplied source
                    // change with it.
                    byte unpackedR = (byte)(colorEnabled >> 16 & 0xff);
                    byte unpackedG = (byte)(colorEnabled >> 8 & 0xff);
                    byte unpackedB = (byte)(colorEnabled & 0xff);
                    byte unpackedAlpha = (byte)(colorEnabled >> 24 & 0xff);
                    if (rootCaption[userDataCount + i] < 255)
                        unpackedAlpha = (byte)(unpackedAlpha * rootCaption[userDataCount + i] + 255 >> 8);

                    // A constant colour whose alpha is zero makes every pixel skip here, leaving
                    // the whole destination range untouched.
                    if (unpackedAlpha == 0)
                        continue;

                    byte alphaSource = (byte)(unpackedR * unpackedAlpha + 255 >> 8);
                    byte blendRed = (byte)(unpackedG * unpackedAlpha + 255 >> 8);
                    byte blendGreen = (byte)(unpackedB * unpackedAlpha + 255 >> 8);

                    byte unpackedAlphaDest = (byte)(nameInstance[queryInstance + i] >> 24 & 0xff);
                    byte unpackedRedDest = (byte)(nameInstance[queryInstance + i] >> 16 & 0xff);
                    byte unpackedGreenDest = (byte)(nameInstance[queryInstance + i] >> 8 & 0xff);
                    byte unpackedBlueDest = (byte)(nameInstance[queryInstance + i] >> 0 & 0xff);

                    byte blendRedDest = (byte)(unpackedRedDest * unpackedAlphaDest + 255 >> 8);
                    byte blendGreenDest = (byte)(unpackedGreenDest * unpackedAlphaDest + 255 >> 8);
                    byte blendBlueDest = (byte)(unpackedBlueDest * unpackedAlphaDest + 255 >> 8);

                    byte opMixAlphaDest = (byte)(255 - unpackedAlphaDest);
                    byte opMixAlphaSource = (byte)(255 - unpackedAlpha);

                    // Overlay blending mode.
                    unpackedRedDest = (byte)((2 * blendRedDest < unpackedAlphaDest ? 2 * alphaSource * blendRedDest + alphaSource * opMixAlphaDest + blendRedDest * opMixAlphaSource : alphaSource * (255 + unpackedAlphaDest) + blendRedDest * (255 + unpackedAlpha) - 2 * blendRedDest * alphaSource - unpackedAlphaDest * unpackedAlpha + 255) >> 8);
                    unpackedGreenDest = (byte)((2 * blendGreenDest < unpackedAlphaDest ? 2 * blendRed * blendGreenDest + blendRed * opMixAlphaDest + blendGreenDest * opMixAlphaSource : blendRed * (255 + unpackedAlphaDest) + blendGreenDest * (255 + unpackedAlpha) - 2 * blendGreenDest * blendRed - unpackedAlphaDest * unpackedAlpha + 255) >> 8);
                    unpackedBlueDest = (byte)((2 * blendBlueDest < unpackedAlphaDest ? 2 * blendGreen * blendBlueDest + blendGreen * opMixAlphaDest + blendBlueDest * opMixAlphaSource : blendGreen * (255 + unpackedAlphaDest) + blendBlueDest * (255 + unpackedAlpha) - 2 * blendBlueDest * blendGreen - unpackedAlphaDest * unpackedAlpha + 255) >> 8);
                    // Same union alpha as the first overload; with source alpha 255 it always
                    // comes out 255, e.g. 255 + 90 - ((255 * 90 + 255) >> 8) = 255 + 90 - 90 =
                    // 255.
                    unpackedAlphaDest = (byte)(unpackedAlpha + unpackedAlphaDest - (unpackedAlpha * unpackedAlphaDest + 255 >> 8));
                    unpackedRedDest = (byte)System.Math.Min(255, (unpackedRedDest * 255 + unpackedAlphaDest / 2) / unpackedAlphaDest);
                    unpackedGreenDest = (byte)System.Math.Min(255, (unpackedGreenDest * 255 + unpackedAlphaDest / 2) / unpackedAlphaDest);
                    unpackedBlueDest = (byte)System.Math.Min(255, (unpackedBlueDest * 255 + unpackedAlphaDest / 2) / unpackedAlphaDest);
                    // Written back as one packed int in the ARGB layout it was read from.
                    nameInstance[queryInstance + i] = (unpackedAlphaDest << 24) + (unpackedRedDest << 16) + (unpackedGreenDest << 8) + (unpackedBlueDest);
                }
            }
        }

        /// <summary>
        /// Byte-array version of the per-pixel-source overload: destination and source store four
        /// bytes per pixel in R, G, B, A order, so pixel i starts at its offset + 4 * i, while the
        /// coverage array still advances one byte per pixel at cancelSet + i.
        /// </summary>
        internal override void CloseForm(byte[] nameInstance, int queryInstance, int childFont, byte[] colorEnabled, int rootCaption, byte[] userDataCount, int cancelSet)
        {
            unchecked {
                for (int i = 0; i < childFont; ++i) {
                    if (userDataCount[cancelSet + i] == 0)
                        continue;

                    byte unpackedR = colorEnabled[rootCaption + 4 * i + 0];
                    byte unpackedG = colorEnabled[rootCaption + 4 * i + 1];
                    byte unpackedB = colorEnabled[rootCaption + 4 * i + 2];
                    byte unpackedAlpha = colorEnabled[rootCaption + 4 * i + 3];
                    if (userDataCount[cancelSet + i] < 255)
                        unpackedAlpha = (byte)(unpackedAlpha * userDataCount[cancelSet + i] + 255 >> 8);

                    if (unpackedAlpha == 0)
                        continue;

                    byte alphaSource = (byte)(unpackedR * unpackedAlpha + 255 >> 8);
                    byte blendRed = (byte)(unpackedG * unpackedAlpha + 255 >> 8);
                    byte blendGreen = (byte)(unpackedB * unpackedAlpha + 255 >> 8);

                    byte unpackedRedDest = nameInstance[queryInstance + 4 * i + 0];
                    byte unpackedGreenDest = nameInstance[queryInstance + 4 * i + 1];
                    byte unpackedBlueDest = nameInstance[queryInstance + 4 * i + 2];
                    // Alpha is the fourth byte here, unlike the packed ints, where it is the high
                    // byte.
                    byte unpackedAlphaDest = nameInstance[queryInstance + 4 * i + 3];

                    byte blendRedDest = (byte)(unpackedRedDest * unpackedAlphaDest + 255 >> 8);
                    byte blendGreenDest = (byte)(unpackedGreenDest * unpackedAlphaDest + 255 >> 8);
                    byte blendBlueDest = (byte)(unpackedBlueDest * unpackedAlphaDest + 255 >> 8);

                    byte opMixAlphaDest = (byte)(255 - unpackedAlphaDest);
                    byte opMixAlphaSource = (byte)(255 - unpackedAlpha);

                    // Overlay blending mode.
                    unpackedRedDest = (byte)((2 * blendRedDest < unpackedAlphaDest ? 2 * alphaSource * blendRedDest + alphaSource * opMixAlphaDest + blendRedDest * opMixAlphaSource : alphaSource * (255 + unpackedAlphaDest) + blendRedDest * (255 + unpackedAlpha) - 2 * blendRedDest * alphaSource - unpackedAlphaDest * unpackedAlpha + 255) >> 8);
                    unpackedGreenDest = (byte)((2 * blendGreenDest < unpackedAlphaDest ? 2 * blendRed * blendGreenDest + blendRed * opMixAlphaDest + blendGreenDest * opMixAlphaSource : blendRed * (255 + unpackedAlphaDest) + blendGreenDest * (255 + unpackedAlpha) - 2 * blendGreenDest * blendRed - unpackedAlphaDest * unpackedAlpha + 255) >> 8);
                    unpackedBlueDest = (byte)((2 * blendBlueDest < unpackedAlphaDest ? 2 * blendGreen * blendBlueDest + blendGreen * opMixAlphaDest + blendBlueDest * opMixAlphaSource : blendGreen * (255 + unpackedAlphaDest) + blendBlueDest * (255 + unpackedAlpha) - 2 * blendBlueDest * blendGreen - unpackedAlphaDest * unpackedAlpha + 255) >> 8);
                    unpackedAlphaDest = (byte)(unpackedAlpha + unpackedAlphaDest - (unpackedAlpha * unpackedAlphaDest + 255 >> 8));
                    unpackedRedDest = (byte)System.Math.Min(255, (unpackedRedDest * 255 + unpackedAlphaDest / 2) / unpackedAlphaDest);
                    unpackedGreenDest = (byte)System.Math.Min(255, (unpackedGreenDest * 255 + unpackedAlphaDest / 2) / unpackedAlphaDest);
                    unpackedBlueDest = (byte)System.Math.Min(255, (unpackedBlueDest * 255 + unpackedAlphaDest / 2) / unpackedAlphaDest);
                    // Bytes go back into the same R, G, B, A positions they came from; skipped
                    // pixels are never written.
                    nameInstance[queryInstance + 4 * i + 0] = unpackedRedDest;
                    nameInstance[queryInstance + 4 * i + 1] = unpackedGreenDest;
                    nameInstance[queryInstance + 4 * i + 2] = unpackedBlueDest;
                    nameInstance[queryInstance + 4 * i + 3] = unpackedAlphaDest;
                }
            }
        }

        /// <summary>
        /// Constant-colour version for RGBA byte destinations: the colour is still a packed ARGB
        /// int, so its channels are taken by shifting while the destination is read byte by byte
        /// with a 4-byte stride.
        /// </summary>
        internal override void CloseForm(byte[] nameInstance, int queryInstance, int childFont, int colorEnabled, byte[] rootCaption, int userDataCount)
        {
            unchecked {
                for (int i = 0; i < childFont; ++i) {
                    if (rootCaption[userDataCount + i] == 0)
                        continue;

                    byte unpackedR = (byte)(colorEnabled >> 16 & 0xff);
                    byte unpackedG = (byte)(colorEnabled >> 8 & 0xff);
                    byte unpackedB = (byte)(colorEnabled & 0xff);
                    byte unpackedAlpha = (byte)(colorEnabled >> 24 & 0xff);
                    if (rootCaption[userDataCount + i] < 255)
                        unpackedAlpha = (byte)(unpackedAlpha * rootCaption[userDataCount + i] + 255 >> 8);

                    if (unpackedAlpha == 0)
                        continue;

                    byte alphaSource = (byte)(unpackedR * unpackedAlpha + 255 >> 8);
                    byte blendRed = (byte)(unpackedG * unpackedAlpha + 255 >> 8);
                    byte blendGreen = (byte)(unpackedB * unpackedAlpha + 255 >> 8);

                    byte unpackedRedDest = nameInstance[queryInstance + 4 * i + 0];
                    byte unpackedGreenDest = nameInstance[queryInstance + 4 * i + 1];
                    byte unpackedBlueDest = nameInstance[queryInstance + 4 * i + 2];
                    byte unpackedAlphaDest = nameInstance[queryInstance + 4 * i + 3];

                    byte blendRedDest = (byte)(unpackedRedDest * unpackedAlphaDest + 255 >> 8);
                    byte blendGreenDest = (byte)(unpackedGreenDest * unpackedAlphaDest + 255 >> 8);
                    byte blendBlueDest = (byte)(unpackedBlueDest * unpackedAlphaDest + 255 >> 8);

                    byte opMixAlphaDest = (byte)(255 - unpackedAlphaDest);
                    byte opMixAlphaSource = (byte)(255 - unpackedAlpha);

                    // Overlay blending mode.
                    unpackedRedDest = (byte)((2 * blendRedDest < unpackedAlphaDest ? 2 * alphaSource * blendRedDest + alphaSource * opMixAlphaDest + blendRedDest * opMixAlphaSource : alphaSource * (255 + unpackedAlphaDest) + blendRedDest * (255 + unpackedAlpha) - 2 * blendRedDest * alphaSource - unpackedAlphaDest * unpackedAlpha + 255) >> 8);
                    unpackedGreenDest = (byte)((2 * blendGreenDest < unpackedAlphaDest ? 2 * blendRed * blendGreenDest + blendRed * opMixAlphaDest + blendGreenDest * opMixAlphaSource : blendRed * (255 + unpackedAlphaDest) + blendGreenDest * (255 + unpackedAlpha) - 2 * blendGreenDest * blendRed - unpackedAlphaDest * unpackedAlpha + 255) >> 8);
                    unpackedBlueDest = (byte)((2 * blendBlueDest < unpackedAlphaDest ? 2 * blendGreen * blendBlueDest + blendGreen * opMixAlphaDest + blendBlueDest * opMixAlphaSource : blendGreen * (255 + unpackedAlphaDest) + blendBlueDest * (255 + unpackedAlpha) - 2 * blendBlueDest * blendGreen - unpackedAlphaDest * unpackedAlpha + 255) >> 8);
                    unpackedAlphaDest = (byte)(unpackedAlpha + unpackedAlphaDest - (unpackedAlpha * unpackedAlphaDest + 255 >> 8));
                    unpackedRedDest = (byte)System.Math.Min(255, (unpackedRedDest * 255 + unpackedAlphaDest / 2) / unpackedAlphaDest);
                    unpackedGreenDest = (byte)System.Math.Min(255, (unpackedGreenDest * 255 + unpackedAlphaDest / 2) / unpackedAlphaDest);
                    unpackedBlueDest = (byte)System.Math.Min(255, (unpackedBlueDest * 255 + unpackedAlphaDest / 2) / unpackedAlphaDest);
                    nameInstance[queryInstance + 4 * i + 0] = unpackedRedDest;
                    nameInstance[queryInstance + 4 * i + 1] = unpackedGreenDest;
                    nameInstance[queryInstance + 4 * i + 2] = unpackedBlueDest;
                    nameInstance[queryInstance + 4 * i + 3] = unpackedAlphaDest;
                }
            }
        }

        /// <summary>
        /// Overlay onto a 3-byte RGB destination that has no alpha of its own and is treated as
        /// opaque; the source is 4-byte RGBA per pixel. Because the destination alpha stays 255,
        /// the blended value is already the stored colour and no division follows.
        /// </summary>
        internal override void NavigateFile(byte[] nameInstance, int queryInstance, int childFont, byte[] colorEnabled, int rootCaption, byte[] userDataCount, int cancelSet)
        {
            // Here alphaSource is the fixed destination alpha, not a source value; every term that
            // uses it below assumes an opaque backdrop.
            byte alphaSource = 0xFF;
            unchecked {
                for (int i = 0; i < childFont; ++i) {
                    if (userDataCount[cancelSet + i] == 0)
                        continue;

                    byte unpackedR = colorEnabled[rootCaption + 4 * i + 0];
                    byte unpackedG = colorEnabled[rootCaption + 4 * i + 1];
                    byte unpackedB = colorEnabled[rootCaption + 4 * i + 2];
                    byte unpackedAlpha = colorEnabled[rootCaption + 4 * i + 3];
                    unpackedR = (byte)(unpackedR * unpackedAlpha + 255 >> 8);
                    unpackedG = (byte)(unpackedG * unpackedAlpha + 255 >> 8);
                    unpackedB = (byte)(unpackedB * unpackedAlpha + 255 >> 8);
                    // The source channels are premultiplied by alpha above. Here coverage scales
                    // the colour channels as well as alpha.
                    if (userDataCount[cancelSet + i] < 255) {
                        // E.g. premultiplied red 200 at alpha 255 with coverage 128 become (200 *
                        // 128 + 255) >> 8 = 100 and (255 * 128 + 255) >> 8 = 128, keeping the
                        // colour premultiplied by the reduced alpha.
                        unpackedR = (byte)(unpackedR * userDataCount[cancelSet + i] + 255 >> 8);
                        unpackedG = (byte)(unpackedG * userDataCount[cancelSet + i] + 255 >> 8);
                        unpackedB = (byte)(unpackedB * userDataCount[cancelSet + i] + 255 >> 8);
                        unpackedAlpha = (byte)(unpackedAlpha * userDataCount[cancelSet + i] + 255 >> 8);
                    }
                    // Skipped pixels keep their RGB bytes unchanged.
                    if (unpackedAlpha == 0)
                        continue;

                    // Destination pixel i starts at queryInstance + 3 * i, while the source uses a
                    // 4-byte stride and the coverage a 1-byte stride.
                    byte unpackedRedDest = nameInstance[queryInstance + 3 * i + 0];
                    byte unpackedGreenDest = nameInstance[queryInstance + 3 * i + 1];
                    byte unpackedBlueDest = nameInstance[queryInstance + 3 * i + 2];

                    // With alphaSource fixed at 255, opMixAlphaDest is always 0, so the S *
                    // opMixAlphaDest terms below add nothing.
                    byte opMixAlphaDest = (byte)(255 - alphaSource);
                    byte opMixAlphaSource = (byte)(255 - unpackedAlpha);

                    // Overlay blending mode: B(Cb, Cs) = HardLight(Cs, Cb).
                    int comp = unpackedAlpha * alphaSource;
                    // A dark backdrop (2 * Db < 255) takes the multiply branch, a light one the
                    // screen branch. E.g. opaque white over backdrop 200: comp = 65025, the (255 -
                    // 200) * (255 - 255) term is 0, giving (65025 + 255) >> 8 = 255; opaque black
                    // over backdrop 100 takes the first branch and gives 0.
                    unpackedRedDest = (byte)((2 * unpackedRedDest < alphaSource ? 2 * unpackedR * unpackedRedDest + unpackedR * opMixAlphaDest + unpackedRedDest * opMixAlphaSource : comp - 2 * (alphaSource - unpackedRedDest) * (unpackedAlpha - unpackedR) + unpackedR * opMixAlphaDest + unpackedRedDest * opMixAlphaSource + 255) >> 8);
                    unpackedGreenDest = (byte)((2 * unpackedGreenDest < alphaSource ? 2 * unpackedG * unpackedGreenDest + unpackedG * opMixAlphaDest + unpackedGreenDest * opMixAlphaSource : comp - 2 * (alphaSource - unpackedGreenDest) * (unpackedAlpha - unpackedG) + unpackedG * opMixAlphaDest + unpackedGreenDest * opMixAlphaSource + 255) >> 8);
                    unpackedBlueDest = (byte)((2 * unpackedBlueDest < alphaSource ? 2 * unpackedB * unpackedBlueDest + unpackedB * opMixAlphaDest + unpackedBlueDest * opMixAlphaSource : comp - 2 * (alphaSource - unpackedBlueDest) * (unpackedAlpha - unpackedB) + unpackedB * opMixAlphaDest + unpackedBlueDest * opMixAlphaSource + 255) >> 8);
                    nameInstance[queryInstance + 3 * i + 0] = unpackedRedDest;
                    nameInstance[queryInstance + 3 * i + 1] = unpackedGreenDest;
                    nameInstance[queryInstance + 3 * i + 2] = unpackedBlueDest;
                }
            }
        }

        /// <summary>
        /// Same as the RGB overload above with one constant packed ARGB colour instead of the
        /// per-pixel source; the coverage array is rootCaption, indexed from userDataCount.
        /// </summary>
        internal override void NavigateFile(byte[] nameInstance, int queryInstance, int childFont, int colorEnabled, byte[] rootCaption, int userDataCount)
        {
            byte alphaSource = 0xFF;
            unchecked {
                for (int i = 0; i < childFont; ++i) {
                    if (rootCaption[userDataCount + i] == 0)
                        continue;

                    byte unpackedR = (byte)(colorEnabled >> 16 & 0xff);
                    byte unpackedG = (byte)(colorEnabled >> 8 & 0xff);
                    byte unpackedB = (byte)(colorEnabled & 0xff);
                    byte unpackedAlpha = (byte)(colorEnabled >> 24 & 0xff);
                    // The constant colour is premultiplied again for each pixel before the
                    // coverage scales it.
                    unpackedR = (byte)(unpackedR * unpackedAlpha + 255 >> 8);
                    unpackedG = (byte)(unpackedG * unpackedAlpha + 255 >> 8);
                    unpackedB = (byte)(unpackedB * unpackedAlpha + 255 >> 8);
                    if (rootCaption[userDataCount + i] < 255) {
                        unpackedR = (byte)(unpackedR * rootCaption[userDataCount + i] + 255 >> 8);
                        unpackedG = (byte)(unpackedG * rootCaption[userDataCount + i] + 255 >> 8);
                        unpackedB = (byte)(unpackedB * rootCaption[userDataCount + i] + 255 >> 8);
                        unpackedAlpha = (byte)(unpackedAlpha * rootCaption[userDataCount + i] + 255 >> 8);
                    }
                    if (unpackedAlpha == 0)
                        continue;

                    byte unpackedRedDest = nameInstance[queryInstance + 3 * i + 0];
                    byte unpackedGreenDest = nameInstance[queryInstance + 3 * i + 1];
                    byte unpackedBlueDest = nameInstance[queryInstance + 3 * i + 2];

                    byte opMixAlphaDest = (byte)(255 - alphaSource);
                    byte opMixAlphaSource = (byte)(255 - unpackedAlpha);

                    // Overlay blending mode: B(Cb, Cs) = HardLight(Cs, Cb).
                    int comp = unpackedAlpha * alphaSource;
                    unpackedRedDest = (byte)((2 * unpackedRedDest < alphaSource ? 2 * unpackedR * unpackedRedDest + unpackedR * opMixAlphaDest + unpackedRedDest * opMixAlphaSource : comp - 2 * (alphaSource - unpackedRedDest) * (unpackedAlpha - unpackedR) + unpackedR * opMixAlphaDest + unpackedRedDest * opMixAlphaSource + 255) >> 8);
                    unpackedGreenDest = (byte)((2 * unpackedGreenDest < alphaSource ? 2 * unpackedG * unpackedGreenDest + unpackedG * opMixAlphaDest + unpackedGreenDest * opMixAlphaSource : comp - 2 * (alphaSource - unpackedGreenDest) * (unpackedAlpha - unpackedG) + unpackedG * opMixAlphaDest + unpackedGreenDest * opMixAlphaSource + 255) >> 8);
                    unpackedBlueDest = (byte)((2 * unpackedBlueDest < alphaSource ? 2 * unpackedB * unpackedBlueDest + unpackedB * opMixAlphaDest + unpackedBlueDest * opMixAlphaSource : comp - 2 * (alphaSource - unpackedBlueDest) * (unpackedAlpha - unpackedB) + unpackedB * opMixAlphaDest + unpackedBlueDest * opMixAlphaSource + 255) >> 8);
                    nameInstance[queryInstance + 3 * i + 0] = unpackedRedDest;
                    nameInstance[queryInstance + 3 * i + 1] = unpackedGreenDest;
                    nameInstance[queryInstance + 3 * i + 2] = unpackedBlueDest;
                }
            }
        }

        /// <summary>
        /// Overlay onto a one-byte-per-pixel single-channel destination treated as opaque. The
        /// source holds two bytes per pixel, a value and then its alpha, so pixel i reads
        /// colorEnabled[rootCaption + 2 * i] and the alpha right after it.
        /// </summary>
        internal override void CloseMemory(byte[] nameInstance, int queryInstance, int childFont, byte[] colorEnabled, int rootCaption, byte[] userDataCount, int cancelSet)
        {
            byte alphaSource = 0xFF;
            unchecked {
                for (int i = 0; i < childFont; ++i) {
                    if (userDataCount[cancelSet + i] == 0)
                        continue;

                    byte unpackedR = colorEnabled[rootCaption + 2 * i];
                    byte unpackedAlpha = colorEnabled[rootCaption + 2 * i + 1];
                    // The value is premultiplied, then value and alpha are both scaled by partial
                    // coverage, as in the RGB version.
                    unpackedR = (byte)(unpackedR * unpackedAlpha + 255 >> 8);
                    if (userDataCount[cancelSet + i] < 255) {
                        unpackedR = (byte)(unpackedR * userDataCount[cancelSet + i] + 255 >> 8);
                        unpackedAlpha = (byte)(unpackedAlpha * userDataCount[cancelSet + i] + 255 >> 8);
                    }
                    if (unpackedAlpha == 0)
                        continue;

                    byte unpackedRedDest = nameInstance[queryInstance + i];

                    byte opMixAlphaDest = (byte)(255 - alphaSource);
                    byte opMixAlphaSource = (byte)(255 - unpackedAlpha);
                    int comp = unpackedAlpha * alphaSource;
                    // The same overlay formula as the RGB overloads, applied to the single
                    // channel; with alphaSource at 255 the opMixAlphaDest term is 0.
                    unpackedRedDest = (byte)((2 * unpackedRedDest < alphaSource ? 2 * unpackedR * unpackedRedDest + unpackedR * opMixAlphaDest + unpackedRedDest * opMixAlphaSource : comp - 2 * (alphaSource - unpackedRedDest) * (unpackedAlpha - unpackedR) + unpackedR * opMixAlphaDest + unpackedRedDest * opMixAlphaSource + 255) >> 8);
                    nameInstance[queryInstance + i] = unpackedRedDest;
                }
            }
        }

        /// <summary>
        /// Constant-colour single-channel version: colorEnabled carries the value in bits 0-7 and
        /// its alpha in bits 8-15, and any higher bits are ignored.
        /// </summary>
        internal override void CloseMemory(byte[] nameInstance, int queryInstance, int childFont, int colorEnabled, byte[] rootCaption, int userDataCount)
        {
            byte alphaSource = 0xFF;
            unchecked {
                for (int i = 0; i < childFont; ++i) {
                    if (rootCaption[userDataCount + i] == 0)
                        continue;

                    byte unpackedG = (byte)(colorEnabled & 0xff);
                    byte unpackedAlpha = (byte)(colorEnabled >> 8 & 0xff);
                    unpackedG = (byte)(unpackedG * unpackedAlpha + 255 >> 8);
                    if (rootCaption[userDataCount + i] < 255) {
                        unpackedG = (byte)(unpackedG * rootCaption[userDataCount + i] + 255 >> 8);
                        unpackedAlpha = (byte)(unpackedAlpha * rootCaption[userDataCount + i] + 255 >> 8);
                    }
                    if (unpackedAlpha == 0)
                        continue;

                    // The destination is read and written with a one-byte stride at queryInstance
                    // + i.
                    byte unpackedRedDest = nameInstance[queryInstance + i];

                    byte opMixAlphaDest = (byte)(255 - alphaSource);
                    byte opMixAlphaSource = (byte)(255 - unpackedAlpha);
                    int comp = unpackedAlpha * alphaSource;
                    unpackedRedDest = (byte)((2 * unpackedRedDest < alphaSource ? 2 * unpackedG * unpackedRedDest + unpackedG * opMixAlphaDest + unpackedRedDest * opMixAlphaSource : comp - 2 * (alphaSource - unpackedRedDest) * (unpackedAlpha - unpackedG) + unpackedG * opMixAlphaDest + unpackedRedDest * opMixAlphaSource + 255) >> 8);
                    nameInstance[queryInstance + i] = unpackedRedDest;
                }
            }
        }
    }
}
