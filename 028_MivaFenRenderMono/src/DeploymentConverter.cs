/*
 * Blends source pixels into a destination buffer in place under a per-pixel byte mask, combining
 * premultiplied channels with the lighten rule. Each method name covers one destination layout:
 * TestAspect for 32-bit pixels, as packed ints with alpha in the top byte or as bytes B, G, R, A;
 * UpdateXmlFile for three opaque bytes; ShowConfig for one opaque byte; ListLine for a value byte
 * then an alpha byte. Every layout has a form that reads source pixels from a buffer and a form
 * that paints one packed int color. All of them skip a zero mask, scale the source alpha by the
 * mask, skip a transparent result, then blend.
 */
using System;
using System.Linq;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Overrides the ProjectStack blend entry points and declares no fields, so each call's result
    /// depends only on its arguments and the buffer it writes. Across all overloads namesAvailable
    /// is the destination, captionCache its start offset and namesID the pixel count.
    /// Buffer-reading forms take the source at activeKeywords and the mask array activeHandler at
    /// parentColor. Single-color forms take the color in outputMap and the mask array
    /// activeKeywords at activeHandler.
    /// </summary>
    internal class DeploymentConverter : MivaFen.Render.Mono.ProjectStack
    {
        #region Methods

        /// <summary>
        /// Destination and source are int arrays with one pixel per element: alpha in bits 24-31,
        /// red in 16-23, green in 8-15 and blue in 0-7. The mask holds one coverage byte per pixel.
        /// Pixel i reads source element activeKeywords + i and mask byte parentColor + i.
        /// namesAvailable[captionCache + i] is overwritten with the blend, or left alone when the
        /// pixel is skipped.
        /// </summary>
        internal override void TestAspect(int[] namesAvailable, int captionCache, int namesID, int[] outputMap, int activeKeywords, byte[] activeHandler, int parentColor)
        {
            // unchecked makes the narrowing byte casts wrap rather than throw if the build turns
            // on overflow checking.
            unchecked
            {
                byte resultA, resultR, resultG, resultB;
                byte newA, newR, newG, newB;
                byte valA, valR, valG, valB;
                byte preR, preG, preB;
                byte curR, curG, curB;
                byte diffA, diffB;

                for (int i = 0; i < namesID; i++)
                {
                    // A mask byte of 0 means no coverage: the destination pixel keeps its value
                    // and no channel math runs.
                    if (activeHandler[parentColor + i] == 0)
                        continue;

                    // The shifts work for negative ints too: the arithmetic shift copies the sign
                    // bit, but the 0xFF mask keeps only the wanted byte.
                    newA = (byte)((outputMap[activeKeywords + i] >> 24) & 0xFF);
                    newR = (byte)((outputMap[activeKeywords + i] >> 16) & 0xFF);
                    newG = (byte)((outputMap[activeKeywords + i] >> 8) & 0xFF);
                    newB = (byte)((outputMap[activeKeywords + i] >> 0) & 0xFF);

                    // Partial coverage scales the source alpha with (a * m + 255) >> 8, an integer
                    // approximation of a * m / 255. Example: alpha 200 under mask 128 gives (25600
                    // + 255) >> 8 = 100. A mask of 255 skips the multiply; the formula would
                    // return the same alpha anyway, since (a * 255 + 255) >> 8 equals a for every
                    // byte a.
                    if (activeHandler[parentColor + i] < 0xFF)
                        newA = (byte)((newA * activeHandler[parentColor + i] + 0xFF) >> 8);

                    // The mask is nonzero here, so the scaled alpha is 0 only when the source
                    // alpha itself is 0. This skip therefore leaves the destination untouched for
                    // fully transparent source pixels.
                    if (newA == 0x00)
                        continue;

                    // Premultiplies the source color by its alpha with the same (x * y + 255) >> 8
                    // rounding. For example, 255 * 255 gives 255, 128 * 128 gives (16384 + 255) >>
                    // 8 = 64, and any channel under alpha 0 gives 0.
                    preR = (byte)((newR * newA + 0xFF) >> 8);
                    preG = (byte)((newG * newA + 0xFF) >> 8);
                    preB = (byte)((newB * newA + 0xFF) >> 8);

                    // Reads the current destination pixel in the same packed layout as the source.
                    valA = (byte)((namesAvailable[captionCache + i] >> 24) & 0xFF);
                    valR = (byte)((namesAvailable[captionCache + i] >> 16) & 0xFF);
                    valG = (byte)((namesAvailable[captionCache + i] >> 8) & 0xFF);
                    valB = (byte)((namesAvailable[captionCache + i] >> 0) & 0xFF);

                    // Premultiplies the destination by its own alpha, so both sides enter the
                    // blend on the same scale; a fully transparent destination contributes 0 on
                    // every channel.
                    curR = (byte)((valR * valA + 0xFF) >> 8);
                    curG = (byte)((valG * valA + 0xFF) >> 8);
                    curB = (byte)((valB * valA + 0xFF) >> 8);

                    // diffA is the part of the pixel not covered by the destination and diffB the
                    // part not covered by the source. Each weights the other side's premultiplied
                    // color in the sums below.
                    diffA = (byte)(0xFF - valA);
                    diffB = (byte)(0xFF - newA);

                    // Combined alpha a + b - a * b / 255. Source 128 over destination 0 gives 128
                    // + 0 - ((0 + 255) >> 8) = 128. Any alpha over a destination of 255 gives 255
                    // + a - a = 255, so an opaque destination stays opaque.
                    resultA = (byte)(newA + valA - ((newA * valA + 0xFF) >> 8));

                    // Each channel follows the lighten rule on premultiplied values: take the
                    // larger of source times destination alpha and destination times source alpha,
                    // add each side's share where the other is absent, then shift down by 8 after
                    // adding 255. Example with both alphas 255, source channel 100 and destination
                    // 200: (max(25500, 51000) + 0 + 0 + 255) >> 8 = 200, so the brighter value
                    // wins. Over a transparent destination the sum is (pre * 255 + 255) >> 8,
                    // which equals the premultiplied source channel.
                    resultB = (byte)((Math.Max(preB * valA, curB * newA) + preB * diffA + curB * diffB + 0xFF) >> 8);
                    resultG = (byte)((Math.Max(preG * valA, curG * newA) + preG * diffA + curG * diffB + 0xFF) >> 8);
                    resultR = (byte)((Math.Max(preR * valA, curR * newA) + preR * diffA + curR * diffB + 0xFF) >> 8);

                    // Repacks the channels as A, R, G, B from the high byte to the low byte. With
                    // alpha 128 or above the stored int is negative, which the unpacking shifts
                    // above handle.
                    namesAvailable[captionCache + i] = (resultA << 24) + (resultR << 16) + (resultG << 8) + resultB;
                }
            }
        }

        /// <summary>
        /// Paints one packed ARGB color, outputMap, into int pixels through the mask activeKeywords
        /// starting at activeHandler. The color channels are unpacked once before the loop because
        /// they are the same for every pixel; only alpha depends on the mask.
        /// </summary>
        internal override void TestAspect(int[] namesAvailable, int captionCache, int namesID, int outputMap, byte[] activeKeywords, int activeHandler)
        {
            byte resultA, resultR, resultG, resultB;
            byte newR = (byte)((outputMap >> 16) & 0xFF);
            byte newG = (byte)((outputMap >> 8) & 0xFF);
            byte newB = (byte)((outputMap >> 0) & 0xFF);

            unchecked
            {
                byte newA;
                byte valA, valR, valG, valB;
                byte preR, preG, preB;
                byte curR, curG, curB;
                byte diffA, diffB;

                for (int i = 0; i < namesID; i++)
                {
                    if (activeKeywords[activeHandler + i] == 0)
                        continue;

                    // Alpha is re-read from the color on every pixel because the mask scaling
                    // below overwrites newA. Reading it once would carry one pixel's scaled alpha
                    // into the next pixel.
                    newA = (byte)((outputMap >> 24) & 0xFF);

                    if (activeKeywords[activeHandler + i] < 0xFF)
                        newA = (byte)((newA * activeKeywords[activeHandler + i] + 0xFF) >> 8);

                    if (newA == 0x00)
                        continue;

                    preR = (byte)((newR * newA + 0xFF) >> 8);
                    preG = (byte)((newG * newA + 0xFF) >> 8);
                    preB = (byte)((newB * newA + 0xFF) >> 8);

                    // From here on, the steps match the buffer-reading int overload: premultiply
                    // both sides, then apply the alpha union and the lighten rule.
                    valA = (byte)((namesAvailable[captionCache + i] >> 24) & 0xFF);
                    valR = (byte)((namesAvailable[captionCache + i] >> 16) & 0xFF);
                    valG = (byte)((namesAvailable[captionCache + i] >> 8) & 0xFF);
                    valB = (byte)((namesAvailable[captionCache + i] >> 0) & 0xFF);

                    curR = (byte)((valR * valA + 0xFF) >> 8);
                    curG = (byte)((valG * valA + 0xFF) >> 8);
                    curB = (byte)((valB * valA + 0xFF) >> 8);

                    diffA = (byte)(0xFF - valA);
                    diffB = (byte)(0xFF - newA);

                    resultA = (byte)(newA + valA - ((newA * valA + 0xFF) >> 8));

                    resultB = (byte)((Math.Max(preB * valA, curB * newA) + preB * diffA + curB * diffB + 0xFF) >> 8);
                    resultG = (byte)((Math.Max(preG * valA, curG * newA) + preG * diffA + curG * diffB + 0xFF) >> 8);
                    resultR = (byte)((Math.Max(preR * valA, curR * newA) + preR * diffA + curR * diffB + 0xFF) >> 8);

                    namesAvailable[captionCache + i] = (resultA << 24) + (resultR << 16) + (resultG << 8) + resultB;
                }
            }
        }

        /// <summary>
        /// Same blend for byte buffers with four bytes per pixel. Pixel i starts at offset + 4 * i
        /// in both source and destination, while the mask still advances one byte per pixel.
        /// </summary>
        internal override void TestAspect(byte[] namesAvailable, int captionCache, int namesID, byte[] outputMap, int activeKeywords, byte[] activeHandler, int parentColor)
        {
            unchecked
            {
                byte resultA, resultR, resultG, resultB;
                byte newA, newR, newG, newB;
                byte valA, valR, valG, valB;
                byte preR, preG, preB;
                byte curR, curG, curB;
                byte diffA, diffB;

                for (int i = 0; i < namesID; i++)
                {
                    if (activeHandler[parentColor + i] == 0)
                        continue;

                    // The bytes of a pixel run B, G, R, A, with alpha last.
                    newB = outputMap[activeKeywords + (4 * i)];
                    newG = outputMap[activeKeywords + (4 * i) + 1];
                    newR = outputMap[activeKeywords + (4 * i) + 2];
                    newA = outputMap[activeKeywords + (4 * i) + 3];

                    if (activeHandler[parentColor + i] < 0xFF)
                        newA = (byte)((newA * activeHandler[parentColor + i] + 0xFF) >> 8);

                    if (newA == 0x00)
                        continue;

                    preR = (byte)((newR * newA + 0xFF) >> 8);
                    preG = (byte)((newG * newA + 0xFF) >> 8);
                    preB = (byte)((newB * newA + 0xFF) >> 8);

                    // Destination bytes use the same B, G, R, A order, so each pixel reads and
                    // writes the same four bytes.
                    valB = namesAvailable[captionCache + (4 * i) + 0];
                    valG = namesAvailable[captionCache + (4 * i) + 1];
                    valR = namesAvailable[captionCache + (4 * i) + 2];
                    valA = namesAvailable[captionCache + (4 * i) + 3];

                    curR = (byte)((valR * valA + 0xFF) >> 8);
                    curG = (byte)((valG * valA + 0xFF) >> 8);
                    curB = (byte)((valB * valA + 0xFF) >> 8);

                    diffA = (byte)(0xFF - valA);
                    diffB = (byte)(0xFF - newA);

                    // Same alpha union as the packed form. The result is stored as a plain byte,
                    // so there is no sign bit to handle.
                    resultA = (byte)(newA + valA - ((newA * valA + 0xFF) >> 8));

                    resultB = (byte)((Math.Max(preB * valA, curB * newA) + preB * diffA + curB * diffB + 0xFF) >> 8);
                    resultG = (byte)((Math.Max(preG * valA, curG * newA) + preG * diffA + curG * diffB + 0xFF) >> 8);
                    resultR = (byte)((Math.Max(preR * valA, curR * newA) + preR * diffA + curR * diffB + 0xFF) >> 8);

                    // Written back in B, G, R, A order, so a later call reads the blended pixel in
                    // the layout it expects.
                    namesAvailable[captionCache + (4 * i) + 0] = resultB;
                    namesAvailable[captionCache + (4 * i) + 1] = resultG;
                    namesAvailable[captionCache + (4 * i) + 2] = resultR;
                    namesAvailable[captionCache + (4 * i) + 3] = resultA;
                }
            }
        }

        /// <summary>
        /// Paints one int color into four-byte pixels. Bits 16-23 are taken as blue and bits 0-7 as
        /// red, the reverse of the int-buffer overloads. Blue therefore lands in byte 0 and red in
        /// byte 2, while bits 24-31 give the color alpha.
        /// </summary>
        internal override void TestAspect(byte[] namesAvailable, int captionCache, int namesID, int outputMap, byte[] activeKeywords, int activeHandler)
        {
            byte resultA, resultR, resultG, resultB;
            byte newB = (byte)((outputMap >> 16) & 0xFF);
            byte newG = (byte)((outputMap >> 8) & 0xFF);
            byte newR = (byte)((outputMap >> 0) & 0xFF);

            unchecked
            {
                byte newA;
                byte valA, valR, valG, valB;
                byte preR, preG, preB;
                byte curR, curG, curB;
                byte diffA, diffB;

                for (int i = 0; i < namesID; i++)
                {
                    if (activeKeywords[activeHandler + i] == 0)
                        continue;

                    // Re-read on each pixel because the mask scaling below overwrites it.
                    newA = (byte)((outputMap >> 24) & 0xFF);

                    if (activeKeywords[activeHandler + i] < 0xFF)
                        newA = (byte)((newA * activeKeywords[activeHandler + i] + 0xFF) >> 8);

                    if (newA == 0x00)
                        continue;

                    preR = (byte)((newR * newA + 0xFF) >> 8);
                    preG = (byte)((newG * newA + 0xFF) >> 8);
                    preB = (byte)((newB * newA + 0xFF) >> 8);

                    valB = namesAvailable[captionCache + (4 * i) + 0];
                    valG = namesAvailable[captionCache + (4 * i) + 1];
                    valR = namesAvailable[captionCache + (4 * i) + 2];
                    valA = namesAvailable[captionCache + (4 * i) + 3];

                    curR = (byte)((valR * valA + 0xFF) >> 8);
                    curG = (byte)((valG * valA + 0xFF) >> 8);
                    curB = (byte)((valB * valA + 0xFF) >> 8);

                    diffA = (byte)(0xFF - valA);
                    diffB = (byte)(0xFF - newA);

                    resultA = (byte)(newA + valA - ((newA * valA + 0xFF) >> 8));

                    resultB = (byte)((Math.Max(preB * valA, curB * newA) + preB * diffA + curB * diffB + 0xFF) >> 8);
                    resultG = (byte)((Math.Max(preG * valA, curG * newA) + preG * diffA + curG * diffB + 0xFF) >> 8);
                    resultR = (byte)((Math.Max(preR * valA, curR * newA) + preR * diffA + curR * diffB + 0xFF) >> 8);

                    namesAvailable[captionCache + (4 * i) + 0] = resultB;
                    namesAvailable[captionCache + (4 * i) + 1] = resultG;
                    namesAvailable[captionCache + (4 * i) + 2] = resultR;
                    namesAvailable[captionCache + (4 * i) + 3] = resultA;
                }
            }
        }

        /// <summary>
        /// Blends four-byte B, G, R, A source pixels into three-byte B, G, R destination pixels
        /// that carry no alpha. The destination is held opaque through the constant valA. Pixel i
        /// sits at 4 * i in the source and 3 * i in the destination.
        /// </summary>
        internal override void UpdateXmlFile(byte[] namesAvailable, int captionCache, int namesID, byte[] outputMap, int activeKeywords, byte[] activeHandler, int parentColor)
        {
            // A destination alpha of 255 makes curR, curG and curB equal the stored bytes exactly,
            // since (c * 255 + 255) >> 8 = c for every byte c. It also makes diffA 0.
            const byte valA = 0xFF;

            unchecked
            {
                byte resultB, resultG, resultR;
                byte newA, newR, newG, newB;
                byte valR, valG, valB;
                byte preR, preG, preB;
                byte curR, curG, curB;
                byte diffA, diffB;

                for (int i = 0; i < namesID; i++)
                {
                    if (activeHandler[parentColor + i] == 0)
                        continue;

                    newB = outputMap[activeKeywords + (4 * i)];
                    newG = outputMap[activeKeywords + (4 * i) + 1];
                    newR = outputMap[activeKeywords + (4 * i) + 2];
                    newA = outputMap[activeKeywords + (4 * i) + 3];

                    if (activeHandler[parentColor + i] < 0xFF)
                        newA = (byte)((newA * activeHandler[parentColor + i] + 0xFF) >> 8);

                    if (newA == 0x00)
                        continue;

                    preR = (byte)((newR * newA + 0xFF) >> 8);
                    preG = (byte)((newG * newA + 0xFF) >> 8);
                    preB = (byte)((newB * newA + 0xFF) >> 8);

                    // The destination stride is 3, unlike the source stride of 4.
                    valB = namesAvailable[captionCache + (3 * i) + 0];
                    valG = namesAvailable[captionCache + (3 * i) + 1];
                    valR = namesAvailable[captionCache + (3 * i) + 2];

                    curR = (byte)((valR * valA + 0xFF) >> 8);
                    curG = (byte)((valG * valA + 0xFF) >> 8);
                    curB = (byte)((valB * valA + 0xFF) >> 8);

                    // This is always 0 here, which removes the source-only term from the color
                    // sums.
                    diffA = (byte)(0xFF - valA);
                    diffB = (byte)(0xFF - newA);

                    // With the destination opaque, each channel reduces to (max(pre * 255, c *
                    // newA) + c * (255 - newA) + 255) >> 8. Example: an opaque source of 100 over
                    // a destination of 200 gives (max(25500, 51000) + 0 + 255) >> 8 = 200. No
                    // alpha is computed because the destination has nowhere to store it.
                    resultB = (byte)((Math.Max(preB * valA, curB * newA) + preB * diffA + curB * diffB + 0xFF) >> 8);
                    resultG = (byte)((Math.Max(preG * valA, curG * newA) + preG * diffA + curG * diffB + 0xFF) >> 8);
                    resultR = (byte)((Math.Max(preR * valA, curR * newA) + preR * diffA + curR * diffB + 0xFF) >> 8);

                    namesAvailable[captionCache + (3 * i) + 0] = resultB;
                    namesAvailable[captionCache + (3 * i) + 1] = resultG;
                    namesAvailable[captionCache + (3 * i) + 2] = resultR;
                }
            }
        }

        /// <summary>
        /// Paints one int color into three-byte pixels. As in the four-byte single-color form, bits
        /// 16-23 are blue, bits 0-7 are red and bits 24-31 give the alpha, which is re-read on each
        /// pixel.
        /// </summary>
        internal override void UpdateXmlFile(byte[] namesAvailable, int captionCache, int namesID, int outputMap, byte[] activeKeywords, int activeHandler)
        {
            const byte valA = 0xFF;
            byte resultB, resultG, resultR;
            byte newB = (byte)((outputMap >> 16) & 0xFF);
            byte newG = (byte)((outputMap >> 8) & 0xFF);
            byte newR = (byte)((outputMap >> 0) & 0xFF);

            unchecked
            {
                byte newA;
                byte valR, valG, valB;
                byte preR, preG, preB;
                byte curR, curG, curB;
                byte diffA, diffB;

                for (int i = 0; i < namesID; i++)
                {
                    if (activeKeywords[activeHandler + i] == 0)
                        continue;

                    newA = (byte)((outputMap >> 24) & 0xFF);

                    if (activeKeywords[activeHandler + i] < 0xFF)
                        newA = (byte)((newA * activeKeywords[activeHandler + i] + 0xFF) >> 8);

                    if (newA == 0x00)
                        continue;

                    preR = (byte)((newR * newA + 0xFF) >> 8);
                    preG = (byte)((newG * newA + 0xFF) >> 8);
                    preB = (byte)((newB * newA + 0xFF) >> 8);

                    valB = namesAvailable[captionCache + (3 * i) + 0];
                    valG = namesAvailable[captionCache + (3 * i) + 1];
                    valR = namesAvailable[captionCache + (3 * i) + 2];

                    curR = (byte)((valR * valA + 0xFF) >> 8);
                    curG = (byte)((valG * valA + 0xFF) >> 8);
                    curB = (byte)((valB * valA + 0xFF) >> 8);

                    diffA = (byte)(0xFF - valA);
                    diffB = (byte)(0xFF - newA);

                    resultB = (byte)((Math.Max(preB * valA, curB * newA) + preB * diffA + curB * diffB + 0xFF) >> 8);
                    resultG = (byte)((Math.Max(preG * valA, curG * newA) + preG * diffA + curG * diffB + 0xFF) >> 8);
                    resultR = (byte)((Math.Max(preR * valA, curR * newA) + preR * diffA + curR * diffB + 0xFF) >> 8);

                    namesAvailable[captionCache + (3 * i) + 0] = resultB;
                    namesAvailable[captionCache + (3 * i) + 1] = resultG;
                    namesAvailable[captionCache + (3 * i) + 2] = resultR;
                }
            }
        }

        /// <summary>
        /// Single-channel version. Each destination pixel is one opaque byte at captionCache + i.
        /// Each source pixel is two bytes at activeKeywords + 2 * i: a value, then an alpha.
        /// </summary>
        internal override void ShowConfig(byte[] namesAvailable, int captionCache, int namesID, byte[] outputMap, int activeKeywords, byte[] activeHandler, int parentColor)
        {
            const byte valA = 0xFF;

            unchecked
            {
                byte resultR;
                byte newA, newR;
                byte valR;
                byte preR, curR;
                byte diffA, diffR;

                for (int i = 0; i < namesID; i++)
                {
                    if (activeHandler[parentColor + i] == 0)
                        continue;

                    newR = outputMap[activeKeywords + (2 * i) + 0];
                    newA = outputMap[activeKeywords + (2 * i) + 1];

                    if (activeHandler[parentColor + i] < 0xFF)
                        newA = (byte)((newA * activeHandler[parentColor + i] + 0xFF) >> 8);

                    if (newA == 0x00)
                        continue;

                    preR = (byte)((newR * newA + 0xFF) >> 8);

                    valR = namesAvailable[captionCache + i];

                    // With valA fixed at 255 this equals valR, and diffA below is 0.
                    curR = (byte)((valR * valA + 0xFF) >> 8);

                    diffA = (byte)(0xFF - valA);
                    diffR = (byte)(0xFF - newA);

                    // Reduces to (max(preR * 255, valR * newA) + valR * (255 - newA) + 255) >> 8,
                    // which is never below valR. Example: a source value of 50 at alpha 128 over a
                    // destination of 200 gives preR 25 and (25600 + 25400 + 255) >> 8 = 200, so
                    // the destination keeps 200.
                    resultR = (byte)((Math.Max(preR * valA, curR * newA) + preR * diffA + curR * diffR + 0xFF) >> 8);

                    namesAvailable[captionCache + i] = resultR;
                }
            }
        }

        /// <summary>
        /// Paints one value with one alpha into one-byte opaque pixels: the value comes from bits
        /// 0-7 of outputMap and the alpha from bits 8-15. Bits above 15 are not read.
        /// </summary>
        internal override void ShowConfig(byte[] namesAvailable, int captionCache, int namesID, int outputMap, byte[] activeKeywords, int activeHandler)
        {
            const byte valA = 0xFF;
           
            byte newR = (byte)((outputMap >> 0) & 0xFF);

            unchecked
            {
                byte resultR;
                byte newA;
                byte valR;
                byte preR, curR;
                byte diffA, diffR;

                for (int i = 0; i < namesID; i++)
                {
                    if (activeKeywords[activeHandler + i] == 0)
                        continue;

                    // Re-read on each pixel because the mask scaling below overwrites it.
                    newA = (byte)((outputMap >> 8) & 0xFF);

                    if (activeKeywords[activeHandler + i] < 0xFF)
                        newA = (byte)((newA * activeKeywords[activeHandler + i] + 0xFF) >> 8);

                    if (newA == 0x00)
                        continue;

                    preR = (byte)((newR * newA + 0xFF) >> 8);

                    valR = namesAvailable[captionCache + i];

                    curR = (byte)((valR * valA + 0xFF) >> 8);

                    diffA = (byte)(0xFF - valA);
                    diffR = (byte)(0xFF - newA);

                    resultR = (byte)((Math.Max(preR * valA, curR * newA) + preR * diffA + curR * diffR + 0xFF) >> 8);

                    namesAvailable[captionCache + i] = resultR;
                }
            }
        }

        /// <summary>
        /// Both sides use two-byte pixels, a value then an alpha. Unlike ShowConfig, the
        /// destination alpha takes part in the blend and is updated.
        /// </summary>
        internal override void ListLine(byte[] namesAvailable, int captionCache, int namesID, byte[] outputMap, int activeKeywords, byte[] activeHandler, int parentColor)
        {
            unchecked
            {
                byte resultA, resultB;
                byte newA, newR;
                byte valA, valR;
                byte preR, curR;
                byte diffA, diffR;

                for (int i = 0; i < namesID; i++)
                {
                    if (activeHandler[parentColor + i] == 0)
                        continue;

                    newR = outputMap[activeKeywords + (2 * i) + 0];
                    newA = outputMap[activeKeywords + (2 * i) + 1];

                    if (activeHandler[parentColor + i] < 0xFF)
                        newA = (byte)((newA * activeHandler[parentColor + i] + 0xFF) >> 8);

                    if (newA == 0x00)
                        continue;

                    preR = (byte)((newR * newA + 0xFF) >> 8);

                    valR = namesAvailable[captionCache + (2 * i) + 0];
                    valA = namesAvailable[captionCache + (2 * i) + 1];

                    curR = (byte)((valR * valA + 0xFF) >> 8);

                    diffA = (byte)(0xFF - valA);
                    diffR = (byte)(0xFF - newA);

                    // resultB holds the value channel and is stored in byte 0; resultA is the
                    // alpha union and is stored in byte 1.
                    resultB = (byte)((Math.Max(preR * valA, curR * newA) + preR * diffA + curR * diffR + 0xFF) >> 8);
                    resultA = (byte)(newA + valA - ((newA * valA + 0xFF) >> 8));

                    namesAvailable[captionCache + (2 * i) + 0] = resultB;
                    namesAvailable[captionCache + (2 * i) + 1] = resultA;
                }
            }
        }

        /// <summary>
        /// Single-color form of the two-byte blend: the value comes from bits 0-7 of outputMap and
        /// the alpha from bits 8-15.
        /// </summary>
        internal override void ListLine(byte[] namesAvailable, int captionCache, int namesID, int outputMap, byte[] activeKeywords, int activeHandler)
        {
            byte resultA, resultB;
            byte newR = (byte)((outputMap >> 0) & 0xFF);

            unchecked
            {
                byte newA;
                byte valA, valR;
                byte preR, curR;
                byte diffA, diffR;

                for (int i = 0; i < namesID; i++)
                {
                    if (activeKeywords[activeHandler + i] == 0)
                        continue;

                    // Re-read on each pixel because the mask scaling below overwrites it.
                    newA = (byte)((outputMap >> 8) & 0xFF);

                    if (activeKeywords[activeHandler + i] < 0xFF)
                        newA = (byte)((newA * activeKeywords[activeHandler + i] + 0xFF) >> 8);

                    if (newA == 0x00)
                        continue;

                    preR = (byte)((newR * newA + 0xFF) >> 8);

                    valR = namesAvailable[captionCache + (2 * i) + 0];
                    valA = namesAvailable[captionCache + (2 * i) + 1];

                    curR = (byte)((valR * valA + 0xFF) >> 8);

                    diffA = (byte)(0xFF - valA);
                    diffR = (byte)(0xFF - newA);

                    resultB = (byte)((Math.Max(preR * valA, curR * newA) + preR * diffA + curR * diffR + 0xFF) >> 8);
                    resultA = (byte)(newA + valA - ((newA * valA + 0xFF) >> 8));

                    namesAvailable[captionCache + (2 * i) + 0] = resultB;
                    namesAvailable[captionCache + (2 * i) + 1] = resultA;
                }
            }
        }

        #endregion //Methods

    } //DeploymentConverter
}
