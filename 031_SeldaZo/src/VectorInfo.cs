/*
 * Blends a source color into destination pixels in place with the color-dodge rule. Where S·Da +
 * D·Sa ≥ Sa·Da a channel becomes Sa·Da + S·(1−Da) + D·(1−Sa); otherwise it becomes D·Sa/(1 − S/Sa)
 * + S·(1−Da) + D·(1−Sa). Where the destination has alpha, that alpha becomes Sa + Da − Sa·Da. The
 * overloads differ only in layout: packed int pixels, four-byte RGBA, three-byte RGB over an
 * opaque destination, and one gray byte against a value-and-alpha source. Each takes either
 * per-pixel source colors or one packed color, always with a coverage array.
 */
using MivaFen.Rendering.Core;

namespace SeldaZo
{
    class VectorInfo : DriveEditor
    {
        /// <summary>
        /// Both int arrays hold pixels packed with alpha in the top byte, then red, green and blue.
        /// alphas holds per-pixel coverage, and each array is indexed by pixel from its own start.
        /// </summary>
        internal override void CleanGroup(int[] inputGroup, int inputStart, int length, int[] maskGroup, int maskStart, byte[] alphas, int alphaStart)
        {
            for (int w = 0; w < length; w++)
            {
                // Zero coverage skips the pixel before either array is read at that position.
                if (alphas[alphaStart + w] != 0)
                {

                    // The masks are unsigned, so the top byte comes out as 0 to 255 even when the
                    // packed int is negative.
                    byte ba = (byte)((inputGroup[inputStart + w] & 0xFF000000) >> 24);
                    byte br = (byte)((inputGroup[inputStart + w] & 0x00FF0000) >> 16);
                    byte bg = (byte)((inputGroup[inputStart + w] & 0x0000FF00) >> 8);
                    byte bb = (byte)((inputGroup[inputStart + w] & 0x000000FF));

                    byte aa = (byte)((maskGroup[maskStart + w] & 0xFF000000) >> 24);
                    byte sr = (byte)((maskGroup[maskStart + w] & 0x00FF0000) >> 16);
                    byte sg = (byte)((maskGroup[maskStart + w] & 0x0000FF00) >> 8);
                    byte sb = (byte)((maskGroup[maskStart + w] & 0x000000FF));

                    // Coverage scales source alpha with rounding: alpha 255 at coverage 128 gives
                    // (255·128 + 255) >> 8 = 128. Full coverage leaves it unscaled.
                    if (alphas[alphaStart + w] < 255)
                        aa = (byte)((aa * alphas[alphaStart + w] + 255) >> 8);

                    // A source alpha that scales to zero leaves the destination pixel unchanged.
                    if (aa != 0)
                    {
                        {
                            {
                                // ika and ia are the complements of destination and source alpha;
                                // the k values are channel-times-alpha products on a 0 to 65025
                                // scale.
                                byte ika = (byte)(255 - ba);
                                byte ia = (byte)(255 - aa);
                                int kaag = br * aa;
                                int kabg = bg * aa;
                                int kacg = bb * aa;
                                int kaga = sr * ba;
                                int kaha = sg * ba;
                                int kala = sb * ba;
                                int kb = aa * ba;

                                // In C#, + binds tighter than >>, so the first branch is (kb +
                                // S·ika + D·ia + 255) >> 8. Example with both alphas at 255:
                                // source 255 over destination 100 gives 65025 + 25500 ≥ 65025, so
                                // the result is (65025 + 255) >> 8 = 255. Source 0 takes the
                                // second branch and gives 25500 / 255 + 0 = 100, leaving the
                                // destination unchanged.
                                br = (byte)(kaga + kaag >= kb ? kb + sr * ika + br * ia + 255 >> 8 : kaag / (255 - (sr << 8) / aa) + (sr * ika + br * ia + 255 >> 8));
                                // The second branch runs only when destination alpha is above zero
                                // and the source channel is below source alpha, which keeps 255 −
                                // (S << 8) / aa at 1 or more. For example, sr 254 with aa 255
                                // gives 255 − 254 = 1.
                                bg = (byte)(kaha + kabg >= kb ? kb + sg * ika + bg * ia + 255 >> 8 : kabg / (255 - (sg << 8) / aa) + (sg * ika + bg * ia + 255 >> 8));
                                bb = (byte)(kala + kacg >= kb ? kb + sb * ika + bb * ia + 255 >> 8 : kacg / (255 - (sb << 8) / aa) + (sb * ika + bb * ia + 255 >> 8));

                                // New alpha is aa + ba − aa·ba/255: 128 over 128 gives 128 + 128 −
                                // 64 = 192.
                                ba = (byte)(aa + ba - (aa * ba + 255 >> 8));

                                // Repacked in the same alpha, red, green, blue order it was read
                                // in.
                                inputGroup[inputStart + w] = (ba << 24) + (br << 16) + (bg << 8) + bb;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same blend with one packed source color for every pixel; maskGroup here is one coverage
        /// byte per pixel, not colors.
        /// </summary>
        internal override void CleanGroup(int[] inputGroup, int inputStart, int length, int maskColor, byte[] maskGroup, int maskStart)
        {
            for (int w = 0; w < length; w++)
            {
                if (maskGroup[maskStart + w] != 0)
                {
                    // The color is unpacked afresh for each covered pixel, so each pixel's
                    // coverage scales the color's full alpha rather than the previous pixel's
                    // result.
                    byte maskAlpha = (byte)((maskColor & 0xFF000000) >> 24);
                    byte maskRed = (byte)((maskColor & 0x00FF0000) >> 16);
                    byte maskGreen = (byte)((maskColor & 0x0000FF00) >> 8);
                    byte maskBlue = (byte)((maskColor & 0x000000FF));

                    byte ba = (byte)((inputGroup[inputStart + w] & 0xFF000000) >> 24);
                    byte br = (byte)((inputGroup[inputStart + w] & 0x00FF0000) >> 16);
                    byte bg = (byte)((inputGroup[inputStart + w] & 0x0000FF00) >> 8);
                    byte bb = (byte)((inputGroup[inputStart + w] & 0x000000FF));

                    if (maskGroup[maskStart + w] < 255)
                        maskAlpha = (byte)((maskAlpha * maskGroup[maskStart + w] + 255) >> 8);

                    if (maskAlpha != 0)
                    {
                        {
                            {
                                byte ika = (byte)(255 - ba);
                                byte ia = (byte)(255 - maskAlpha);
                                int kaag = br * maskAlpha;
                                int kabg = bg * maskAlpha;
                                int kacg = bb * maskAlpha;
                                int kaga = maskRed * ba;
                                int kaha = maskGreen * ba;
                                int kala = maskBlue * ba;
                                int kb = maskAlpha * ba;

                                // Same branches as the first overload, with the mask components in
                                // place of sr, sg, sb and aa.
                                br = (byte)(kaga + kaag >= kb ? kb + maskRed * ika + br * ia + 255 >> 8 : kaag / (255 - (maskRed << 8) / maskAlpha) + (maskRed * ika + br * ia + 255 >> 8));
                                bg = (byte)(kaha + kabg >= kb ? kb + maskGreen * ika + bg * ia + 255 >> 8 : kabg / (255 - (maskGreen << 8) / maskAlpha) + (maskGreen * ika + bg * ia + 255 >> 8));
                                bb = (byte)(kala + kacg >= kb ? kb + maskBlue * ika + bb * ia + 255 >> 8 : kacg / (255 - (maskBlue << 8) / maskAlpha) + (maskBlue * ika + bb * ia + 255 >> 8));

                                ba = (byte)(maskAlpha + ba - (maskAlpha * ba + 255 >> 8));

                                inputGroup[inputStart + w] = (ba << 24) + (br << 16) + (bg << 8) + bb;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Four bytes per pixel in red, green, blue, alpha order: pixel w starts at start + 4·w in
        /// both byte arrays, while alphas is still indexed by w.
        /// </summary>
        internal override void CleanGroup(byte[] inputGroup, int inputStart, int length, byte[] maskGroup, int maskStart, byte[] alphas, int alphaStart)
        {

            for (int w = 0; w < length; w++)
            {
                if (alphas[alphaStart + w] != 0)
                {

                    byte br = inputGroup[inputStart + 4 * w];
                    byte bg = inputGroup[inputStart + 4 * w + 1];
                    byte bb = inputGroup[inputStart + 4 * w + 2];
                    byte ba = inputGroup[inputStart + 4 * w + 3];

                    byte sr = maskGroup[maskStart + 4 * w];
                    byte sg = maskGroup[maskStart + 4 * w + 1];
                    byte sb = maskGroup[maskStart + 4 * w + 2];
                    byte aa = maskGroup[maskStart + 4 * w + 3];

                    // Coverage scales the source alpha byte exactly as in the int overloads.
                    if (alphas[alphaStart + w] < 255)
                        aa = (byte)((aa * alphas[alphaStart + w] + 255) >> 8);

                    if (aa != 0)
                    {
                        {
                            {
                                byte ika = (byte)(255 - ba);
                                byte ia = (byte)(255 - aa);
                                int kaag = br * aa;
                                int kabg = bg * aa;
                                int kacg = bb * aa;
                                int kaga = sr * ba;
                                int kaha = sg * ba;
                                int kala = sb * ba;
                                int kb = aa * ba;

                                br = (byte)(kaga + kaag >= kb ? kb + sr * ika + br * ia + 255 >> 8 : kaag / (255 - (sr << 8) / aa) + (sr * ika + br * ia + 255 >> 8));
                                bg = (byte)(kaha + kabg >= kb ? kb + sg * ika + bg * ia + 255 >> 8 : kabg / (255 - (sg << 8) / aa) + (sg * ika + bg * ia + 255 >> 8));
                                bb = (byte)(kala + kacg >= kb ? kb + sb * ika + bb * ia + 255 >> 8 : kacg / (255 - (sb << 8) / aa) + (sb * ika + bb * ia + 255 >> 8));

                                // The channel products were already taken from the old destination
                                // alpha, so updating ba here does not affect them.
                                ba = (byte)(aa + ba - (aa * ba + 255 >> 8));

                                inputGroup[inputStart + 4 * w] = br;
                                inputGroup[inputStart + 4 * w + 1] = bg;
                                inputGroup[inputStart + 4 * w + 2] = bb;
                                inputGroup[inputStart + 4 * w + 3] = ba;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte pixels with one packed source color and a coverage byte per pixel. The color
        /// is unpacked again for every covered pixel, so scaling never compounds.
        /// </summary>
        internal override void CleanGroup(byte[] inputGroup, int inputStart, int length, int maskColor, byte[] maskGroup, int maskStart)
        {

            for (int w = 0; w < length; w++)
            {
                if (maskGroup[maskStart + w] != 0)
                {

                    byte maskAlpha = (byte)((maskColor & 0xFF000000) >> 24);
                    byte maskRed = (byte)((maskColor & 0x00FF0000) >> 16);
                    byte maskGreen = (byte)((maskColor & 0x0000FF00) >> 8);
                    byte maskBlue = (byte)((maskColor & 0x000000FF));

                    byte br = inputGroup[inputStart + 4 * w];
                    byte bg = inputGroup[inputStart + 4 * w + 1];
                    byte bb = inputGroup[inputStart + 4 * w + 2];
                    byte ba = inputGroup[inputStart + 4 * w + 3];

                    if (maskGroup[maskStart + w] < 255)
                        maskAlpha = (byte)((maskAlpha * maskGroup[maskStart + w] + 255) >> 8);

                    if (maskAlpha != 0)
                    {
                        {
                            {
                                byte ika = (byte)(255 - ba);
                                byte ia = (byte)(255 - maskAlpha);
                                int kaag = br * maskAlpha;
                                int kabg = bg * maskAlpha;
                                int kacg = bb * maskAlpha;
                                int kaga = maskRed * ba;
                                int kaha = maskGreen * ba;
                                int kala = maskBlue * ba;
                                int kb = maskAlpha * ba;

                                // Same branches as the int overloads, with maskAlpha as the source
                                // alpha.
                                br = (byte)(kaga + kaag >= kb ? kb + maskRed * ika + br * ia + 255 >> 8 : kaag / (255 - (maskRed << 8) / maskAlpha) + (maskRed * ika + br * ia + 255 >> 8));
                                bg = (byte)(kaha + kabg >= kb ? kb + maskGreen * ika + bg * ia + 255 >> 8 : kabg / (255 - (maskGreen << 8) / maskAlpha) + (maskGreen * ika + bg * ia + 255 >> 8));
                                bb = (byte)(kala + kacg >= kb ? kb + maskBlue * ika + bb * ia + 255 >> 8 : kacg / (255 - (maskBlue << 8) / maskAlpha) + (maskBlue * ika + bb * ia + 255 >> 8));

                                ba = (byte)(maskAlpha + ba - (maskAlpha * ba + 255 >> 8));

                                inputGroup[inputStart + 4 * w] = (br);
                                inputGroup[inputStart + 4 * w + 1] = (bg);
                                inputGroup[inputStart + 4 * w + 2] = (bb);
                                inputGroup[inputStart + 4 * w + 3] = (ba);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The destination has no alpha channel. ba is fixed at 255, so ika is 0 and the S·(1−Da)
        /// term drops out, and only red, green and blue are written back. The source still has four
        /// bytes per pixel.
        /// </summary>
        internal override void ViewGroup(byte[] inputGroup, int inputStart, int length, byte[] maskGroup, int maskStart, byte[] alphas, int alphaStart)
        {
            byte ba = 255;
            for (int w = 0; w < length; w++)
            {
                if (alphas[alphaStart + w] != 0)
                {

                    byte sr = maskGroup[maskStart + 4 * w];
                    byte sg = maskGroup[maskStart + 4 * w + 1];
                    byte sb = maskGroup[maskStart + 4 * w + 2];
                    byte alpha = maskGroup[maskStart + 4 * w + 3];

                    if (alphas[alphaStart + w] < 255)
                        alpha = (byte)((alpha * alphas[alphaStart + w] + 255) >> 8);

                    if (alpha != 0)
                    {
                        // Destination bytes are read at start + 3·w, and only for pixels that will
                        // change.
                        byte br = inputGroup[inputStart + 3 * w];
                        byte bg = inputGroup[inputStart + 3 * w + 1];
                        byte bb = inputGroup[inputStart + 3 * w + 2];

                        {
                            {
                                // With ba at 255, kb is alpha·255, so the first branch applies
                                // whenever S·255 + D·alpha reaches alpha·255. That holds for every
                                // S at or above alpha.
                                byte ika = (byte)(255 - ba);
                                byte ia = (byte)(255 - alpha);
                                int kaag = br * alpha;
                                int kabg = bg * alpha;
                                int kacg = bb * alpha;
                                int kaga = sr * ba;
                                int kaha = sg * ba;
                                int kala = sb * ba;
                                int kb = alpha * ba;

                                br = (byte)(kaga + kaag >= kb ? kb + sr * ika + br * ia + 255 >> 8 : kaag / (255 - (sr << 8) / alpha) + (sr * ika + br * ia + 255 >> 8));
                                bg = (byte)(kaha + kabg >= kb ? kb + sg * ika + bg * ia + 255 >> 8 : kabg / (255 - (sg << 8) / alpha) + (sg * ika + bg * ia + 255 >> 8));
                                bb = (byte)(kala + kacg >= kb ? kb + sb * ika + bb * ia + 255 >> 8 : kacg / (255 - (sb << 8) / alpha) + (sb * ika + bb * ia + 255 >> 8));

                                inputGroup[inputStart + 3 * w] = br;
                                inputGroup[inputStart + 3 * w + 1] = bg;
                                inputGroup[inputStart + 3 * w + 2] = bb;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opaque three-byte destination blended with one packed source color, scaled per pixel by
        /// coverage.
        /// </summary>
        internal override void ViewGroup(byte[] inputGroup, int inputStart, int length, int maskColor, byte[] maskGroup, int maskStart)
        {
            byte ba = 255;
            for (int w = 0; w < length; w++)
            {
                if (maskGroup[maskStart + w] != 0)
                {
                    byte maskAlpha = (byte)((maskColor & 0xFF000000) >> 24);
                    byte maskRed = (byte)((maskColor & 0x00FF0000) >> 16);
                    byte maskGreen = (byte)((maskColor & 0x0000FF00) >> 8);
                    byte maskBlue = (byte)((maskColor & 0x000000FF));

                    if (maskGroup[maskStart + w] < 255)
                        maskAlpha = (byte)((maskAlpha * maskGroup[maskStart + w] + 255) >> 8);

                    if (maskAlpha != 0)
                    {
                        byte br = inputGroup[inputStart + 3 * w];
                        byte bg = inputGroup[inputStart + 3 * w + 1];
                        byte bb = inputGroup[inputStart + 3 * w + 2];

                        {
                            {
                                byte ika = (byte)(255 - ba);
                                byte ia = (byte)(255 - maskAlpha);
                                int kaag = br * maskAlpha;
                                int kabg = bg * maskAlpha;
                                int kacg = bb * maskAlpha;
                                int kaga = maskRed * ba;
                                int kaha = maskGreen * ba;
                                int kala = maskBlue * ba;
                                int kb = maskAlpha * ba;

                                // Same branches as the four-byte overload; no alpha is written
                                // because the destination has none.
                                br = (byte)(kaga + kaag >= kb ? kb + maskRed * ika + br * ia + 255 >> 8 : kaag / (255 - (maskRed << 8) / maskAlpha) + (maskRed * ika + br * ia + 255 >> 8));
                                bg = (byte)(kaha + kabg >= kb ? kb + maskGreen * ika + bg * ia + 255 >> 8 : kabg / (255 - (maskGreen << 8) / maskAlpha) + (maskGreen * ika + bg * ia + 255 >> 8));
                                bb = (byte)(kala + kacg >= kb ? kb + maskBlue * ika + bb * ia + 255 >> 8 : kacg / (255 - (maskBlue << 8) / maskAlpha) + (maskBlue * ika + bb * ia + 255 >> 8));

                                inputGroup[inputStart + 3 * w] = (br);
                                inputGroup[inputStart + 3 * w + 1] = (bg);
                                inputGroup[inputStart + 3 * w + 2] = (bb);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Gray form: one destination byte per pixel against a two-byte source, value first and
        /// alpha second. Destination alpha is fixed at 255 through a.
        /// </summary>
        internal override void ResolveFile(byte[] inputGroup, int inputStart, int length, byte[] maskGroup, int maskStart, byte[] alphas, int alphaStart)
        {
            byte a = 255;
            for (int w = 0; w < length; w++)
            {
                if (alphas[alphaStart + w] != 0)
                {
                    byte aa = maskGroup[maskStart + 2 * w];
                    byte alpha = maskGroup[maskStart + 2 * w + 1];


                    // Coverage scales the source's own alpha byte, not its value.
                    if (alphas[alphaStart + w] < 255)
                        alpha = (byte)((alpha * alphas[alphaStart + w] + 255) >> 8);

                    if (alpha != 0)
                    {
                        byte ba = inputGroup[inputStart + w];

                        {
                            byte ika = (byte)(255 - a);
                            byte ia = (byte)(255 - alpha);
                            int kaag = ba * alpha;
                            int kaga = aa * a;
                            int kb = alpha * a;

                            // With a at 255, ika is 0, so the first branch reduces to (kb + ba·ia
                            // + 255) >> 8. A source value at or above its alpha always takes that
                            // branch.
                            ba = (byte)(kaga + kaag >= kb ? kb + aa * ika + ba * ia + 255 >> 8 : kaag / (255 - (aa << 8) / alpha) + (aa * ika + ba * ia + 255 >> 8));

                            inputGroup[inputStart + w] = (ba);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One packed gray source for every pixel: the low byte is the value and the next byte its
        /// alpha; higher bytes are not read.
        /// </summary>
        internal override void ResolveFile(byte[] inputGroup, int inputStart, int length, int maskColor, byte[] maskGroup, int maskStart)
        {
            byte a = 255;
            for (int w = 0; w < length; w++)
            {
                if (maskGroup[maskStart + w] != 0)
                {
                    byte aa = (byte)(maskColor & 0xFF);
                    byte alpha = (byte)((maskColor >> 8) & 0xFF);


                    if (maskGroup[maskStart + w] < 255)
                        alpha = (byte)((alpha * maskGroup[maskStart + w] + 255) >> 8);

                    if (alpha != 0)
                    {
                        byte ba = inputGroup[inputStart + w];

                        {
                            byte ika = (byte)(255 - a);
                            byte ia = (byte)(255 - alpha);
                            int kaag = ba * alpha;
                            int kaga = aa * a;
                            int kb = alpha * a;

                            // Same single-channel rule as the other ResolveFile overload.
                            ba = (byte)(kaga + kaag >= kb ? kb + aa * ika + ba * ia + 255 >> 8 : kaag / (255 - (aa << 8) / alpha) + (aa * ika + ba * ia + 255 >> 8));

                            inputGroup[inputStart + w] = (ba);
                        }
                    }
                }
            }
        }
    }
}
