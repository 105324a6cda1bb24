/*
 * Composites a run of pixels into a destination buffer, one pixel at a time, with a multiply-style
 * blend: each result channel is source times destination plus each side weighted by the other's
 * transparency, and the two alphas combine as a union. Each method pairs one destination layout
 * (packed 32-bit ints, or four, three, two or one bytes per pixel) with either a source buffer or
 * a single packed colour. All of them share one mask rule: a per-pixel mask byte of 0 skips the
 * pixel, 255 leaves the source alpha as is, and any value between scales it. Products of two bytes
 * are brought back to byte range with (x * y + 255) >> 8, which approximates division by 255.
 */
namespace MivaFen.Render.Xamarin.Android {
    /// <summary>
    /// Overrides of the StoreSettings pixel routines. The class declares no fields, so each call
    /// works only on the arrays and offsets it is given and writes its result in place into the
    /// first array.
    /// </summary>
    internal class ConnectionOptions : StoreSettings {
        #region Constructors

        public ConnectionOptions () {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Blends packed-int source pixels into packed-int destination pixels. For pixel i it reads
        /// valuesToken[queryInitialized + i], firstWindow[currentSession + i] and
        /// propStoreHeader[childWrapper + i], so all three arrays need at least valuesMap entries
        /// past their offsets. Both ints are read with alpha in the top byte and three colour
        /// channels in the lower bytes, whatever the local names say.
        /// </summary>
        internal override void DisableClient (int[] firstWindow, int currentSession, int valuesMap, int[] valuesToken, int queryInitialized, byte[] propStoreHeader, int childWrapper) 
        {
            byte sourceA, sourceR, sourceG, sourceB;
            byte sourceARgb, sourceRRgb, sourceGRgb;
            // The loop index counts pixels, so valuesMap is a pixel count, not a byte count.
            for (int lengthDiv4 = 0; lengthDiv4 < valuesMap; ++lengthDiv4) 
            {
                // A mask of 0 leaves the destination pixel untouched.
                if (propStoreHeader[childWrapper + lengthDiv4] == 0)
                    continue;

                // Despite its name, sourceR holds the source alpha from bits 24 to 31; sourceG,
                // sourceB and sourceA hold the colour channels from bits 16, 8 and 0.
                sourceR = (byte) (valuesToken[queryInitialized + lengthDiv4] >> 24 & 0xff);
                sourceG = (byte) (valuesToken[queryInitialized + lengthDiv4] >> 16 & 0xff);
                sourceB = (byte) (valuesToken[queryInitialized + lengthDiv4] >> 8 & 0xff);
                sourceA = (byte) (valuesToken[queryInitialized + lengthDiv4] & 0xff);

                // A mask below 255 scales the alpha: alpha 200 under mask 128 gives (25600 + 255)
                // >> 8 = 100. A mask of 255 skips the multiply, so full coverage keeps the alpha
                // exact.
                if (propStoreHeader[childWrapper + lengthDiv4] < 255)
                    sourceR = (byte) (sourceR * propStoreHeader[childWrapper + lengthDiv4] + 255 >> 8);
                // A source that ends up fully transparent changes nothing, so the pixel is skipped
                // before the destination is read.
                if (sourceR == 0) 
                    continue;

                // Premultiplies the source colour by the scaled alpha, because the blend below
                // works on premultiplied values; 255 at alpha 100 becomes (25500 + 255) >> 8 =
                // 100.
                sourceARgb = (byte) (sourceG * sourceR + 255 >> 8);
                sourceRRgb = (byte) (sourceB * sourceR + 255 >> 8);
                sourceGRgb = (byte) (sourceA * sourceR + 255 >> 8);

                // The destination channels are read unpremultiplied and are scaled by their own
                // alpha in the branch below.
                var alpha = firstWindow[currentSession + lengthDiv4] >> 24 & 0xff;
                var red = firstWindow[currentSession + lengthDiv4] >> 16 & 0xff;
                var green = firstWindow[currentSession + lengthDiv4] >> 8 & 0xff;
                var blue = firstWindow[currentSession + lengthDiv4] & 0xff;
                // A transparent destination takes the source directly: the else branch writes the
                // unpremultiplied source channels with the scaled alpha and runs no blend
                // arithmetic.
                if (alpha != 0) {
                    // destinationAlpha, destinationRed and destinationGreen hold the premultiplied
                    // destination red, green and blue, in that order.
                    var destinationAlpha = (byte) (red * alpha + 255 >> 8);
                    var destinationRed = (byte) (green * alpha + 255 >> 8);
                    var destinationGreen = (byte) (blue * alpha + 255 >> 8);
                    var sourceInvert = (byte) (255 - sourceR);
                    var invert = (byte) (255 - alpha);
                    // Each channel is s*d + s*(255 - da) + d*(255 - sa), rounded by the same +255
                    // >> 8. Premultiplied values never exceed their alpha, so the sum stays at
                    // most 255 * 255 and the byte cast does not wrap; with s = d = 255 and both
                    // alphas 255 it gives 65280 >> 8 = 255.
                    red = (byte) (sourceARgb * destinationAlpha + sourceARgb * invert + destinationAlpha * sourceInvert + 255 >> 8);
                    green = (byte) (sourceRRgb * destinationRed + sourceRRgb * invert + destinationRed * sourceInvert + 255 >> 8);
                    blue = (byte) (sourceGRgb * destinationGreen + sourceGRgb * invert + destinationGreen * sourceInvert + 255 >> 8);
                    // Alpha union sa + da - sa*da/255: two alphas of 128 give 256 - 64 = 192.
                    alpha = (byte) (sourceR + alpha - (sourceR * alpha + 255 >> 8));
                } else {
                    red = sourceG;
                    green = sourceB;
                    blue = sourceA;
                    alpha = sourceR;
                }
                // Repacks with alpha in the top byte. The shifted bytes do not overlap, so + acts
                // like a bitwise or; an alpha of 128 or more makes the int negative, which only
                // reflects its bit pattern.
                firstWindow[currentSession + lengthDiv4] = (alpha << 24) + (red << 16) + (green << 8) + blue;
            }
        }

        /// <summary>
        /// Same blend as the packed-int overload above, but every pixel takes one colour:
        /// valuesToken holds alpha in bits 24 to 31 and the colour channels below it. The mask at
        /// queryInitialized[propStoreHeader + i] is the only per-pixel input besides the
        /// destination.
        /// </summary>
        internal override void DisableClient (int[] firstWindow, int currentSession, int valuesMap, int valuesToken, byte[] queryInitialized, int propStoreHeader) 
        {
            byte sourceR;
            byte sourceARgb, sourceRRgb, sourceGRgb;

            // The colour channels never change, so they are unpacked once before the loop; despite
            // their names these three hold red, green and blue.
            var destinationAlpha = (byte) (valuesToken >> 16 & 0xff); ;
            var destinationRed = (byte) (valuesToken >> 8 & 0xff);
            var destinationGreen = (byte) (valuesToken & 0xff);

            for (int lengthDiv4 = 0; lengthDiv4 < valuesMap; ++lengthDiv4) {
                if (queryInitialized[propStoreHeader + lengthDiv4] == 0)
                    continue;

                // Alpha is reread each pass because the mask scaling below overwrites it for the
                // current pixel only.
                sourceR = (byte) (valuesToken >> 24 & 0xff);
                if (queryInitialized[propStoreHeader + lengthDiv4] < 255)
                    sourceR = (byte) (sourceR * queryInitialized[propStoreHeader + lengthDiv4] + 255 >> 8);

                if (sourceR == 0) 
                    continue;

                // Premultiplies the constant colour by this pixel's alpha, which differs per pixel
                // wherever the mask is partial.
                sourceARgb = (byte) (destinationAlpha * sourceR + 255 >> 8);
                sourceRRgb = (byte) (destinationRed * sourceR + 255 >> 8);
                sourceGRgb = (byte) (destinationGreen * sourceR + 255 >> 8);

                var alpha = firstWindow[currentSession + lengthDiv4] >> 24 & 0xff;
                var red = firstWindow[currentSession + lengthDiv4] >> 16 & 0xff;
                var green = firstWindow[currentSession + lengthDiv4] >> 8 & 0xff;
                var blue = firstWindow[currentSession + lengthDiv4] & 0xff;
                // Same blend and alpha union as the first overload; a transparent destination
                // simply receives the unpremultiplied colour and the scaled alpha.
                if (alpha != 0) {
                    var dstARgb = (byte) (red * alpha + 255 >> 8);
                    var dstRRgb = (byte) (green * alpha + 255 >> 8);
                    var dstGRgb = (byte) (blue * alpha + 255 >> 8);
                    var sourceInvert = (byte) (255 - sourceR);
                    var invert = (byte) (255 - alpha);
                    red = (byte) (sourceARgb * dstARgb + sourceARgb * invert + dstARgb * sourceInvert + 255 >> 8);
                    green = (byte) (sourceRRgb * dstRRgb + sourceRRgb * invert + dstRRgb * sourceInvert + 255 >> 8);
                    blue = (byte) (sourceGRgb * dstGRgb + sourceGRgb * invert + dstGRgb * sourceInvert + 255 >> 8);
                    alpha = (byte) (sourceR + alpha - (sourceR * alpha + 255 >> 8));
                } else {
                    red = destinationAlpha;
                    green = destinationRed;
                    blue = destinationGreen;
                    alpha = sourceR;
                }
                firstWindow[currentSession + lengthDiv4] = (alpha << 24) + (red << 16) + (green << 8) + blue;
            }
        }

        /// <summary>
        /// Byte-buffer form of the first overload: each pixel is four bytes at offset + i * 4 (i
        /// &lt;&lt; 2), with colour in bytes 0 to 2 and alpha in byte 3, in both source and
        /// destination. The mask stays one byte per pixel, so its index advances by i, not i * 4.
        /// </summary>
        internal override void DisableClient (byte[] firstWindow, int currentSession, int valuesMap, byte[] valuesToken, int queryInitialized, byte[] propStoreHeader, int childWrapper) 
        {
            byte sourceA, sourceR, sourceG, sourceB;
            for (int lengthDiv4 = 0; lengthDiv4 < valuesMap; ++lengthDiv4) 
            {
                if (propStoreHeader[childWrapper + lengthDiv4] == 0)
                    continue;

                sourceR = valuesToken[queryInitialized + (lengthDiv4 << 2)];
                sourceG = valuesToken[queryInitialized + (lengthDiv4 << 2) + 1];
                sourceB = valuesToken[queryInitialized + (lengthDiv4 << 2) + 2];
                sourceA = valuesToken[queryInitialized + (lengthDiv4 << 2) + 3];

                // Same mask scaling as above, applied here to byte 3.
                if (propStoreHeader[childWrapper + lengthDiv4] < 255)
                    sourceA = (byte) (sourceA * propStoreHeader[childWrapper + lengthDiv4] + 255 >> 8);
                if (sourceA == 0) 
                    continue;

                var sourceRRgb = (byte) (sourceR * sourceA + 255 >> 8);
                var sourceGRgb = (byte) (sourceG * sourceA + 255 >> 8);
                var sourceBRgb = (byte) (sourceB * sourceA + 255 >> 8);

                var red = firstWindow[currentSession + (lengthDiv4 << 2)];
                var green = firstWindow[currentSession + (lengthDiv4 << 2) + 1];
                var blue = firstWindow[currentSession + (lengthDiv4 << 2) + 2];
                var alpha = firstWindow[currentSession + (lengthDiv4 << 2) + 3];
                // When the destination alpha is 0, the source bytes are copied unpremultiplied
                // together with the scaled alpha.
                if (alpha != 0) {
                    // dstGRgb, dstBRgb and dstARgb hold the premultiplied destination bytes 0, 1
                    // and 2, in that order.
                    var dstGRgb = (byte) (red * alpha + 255 >> 8);
                    var dstBRgb = (byte) (green * alpha + 255 >> 8);
                    var dstARgb = (byte) (blue * alpha + 255 >> 8);
                    var sourceInvert = (byte) (255 - sourceA);
                    var invert = (byte) (255 - alpha);
                    red = (byte) (sourceRRgb * dstGRgb + sourceRRgb * invert + dstGRgb * sourceInvert + 255 >> 8);
                    green = (byte) (sourceGRgb * dstBRgb + sourceGRgb * invert + dstBRgb * sourceInvert + 255 >> 8);
                    blue = (byte) (sourceBRgb * dstARgb + sourceBRgb * invert + dstARgb * sourceInvert + 255 >> 8);
                    alpha = (byte) (sourceA + alpha - (sourceA * alpha + 255 >> 8));
                } else {
                    red = sourceR;
                    green = sourceG;
                    blue = sourceB;
                    alpha = sourceA;
                }
                // The result overwrites the destination pixel in the same byte order it was read.
                firstWindow[currentSession + (lengthDiv4 << 2)] = red;
                firstWindow[currentSession + (lengthDiv4 << 2) + 1] = green;
                firstWindow[currentSession + (lengthDiv4 << 2) + 2] = blue;
                firstWindow[currentSession + (lengthDiv4 << 2) + 3] = alpha;
            }
        }

        /// <summary>
        /// Fills a four-byte-per-pixel destination with one packed colour under the mask. The int
        /// is unpacked as alpha in bits 24 to 31, and bytes 0, 1 and 2 of each pixel come from bits
        /// 16, 8 and 0.
        /// </summary>
        internal override void DisableClient (byte[] firstWindow, int currentSession, int valuesMap, int valuesToken, byte[] queryInitialized, int propStoreHeader) 
        {
            byte sourceA, sourceR, sourceG, sourceB;
            var sourceRRgb = (byte) (valuesToken >> 16 & 0xff);
            var sourceGRgb = (byte) (valuesToken >> 8 & 0xff);
            var sourceBRgb = (byte) (valuesToken & 0xff);

            for (int lengthDiv4 = 0; lengthDiv4 < valuesMap; ++lengthDiv4) 
            {
                if (queryInitialized[propStoreHeader + lengthDiv4] == 0)
                    continue;

                // Alpha is read afresh per pixel because the mask scaling changes it.
                sourceA = (byte) (valuesToken >> 24 & 0xff);
                if (queryInitialized[propStoreHeader + lengthDiv4] < 255)
                    sourceA = (byte) (sourceA * queryInitialized[propStoreHeader + lengthDiv4] + 255 >> 8);

                if (sourceA == 0) 
                    continue;

                // sourceR, sourceG and sourceB are the premultiplied values, while sourceRRgb,
                // sourceGRgb and sourceBRgb keep the raw colour, which the transparent-destination
                // branch writes.
                sourceR = (byte) (sourceRRgb * sourceA + 255 >> 8);
                sourceG = (byte) (sourceGRgb * sourceA + 255 >> 8);
                sourceB = (byte) (sourceBRgb * sourceA + 255 >> 8);

                var red = firstWindow[currentSession + (lengthDiv4 << 2)];
                var green = firstWindow[currentSession + (lengthDiv4 << 2) + 1];
                var blue = firstWindow[currentSession + (lengthDiv4 << 2) + 2];
                var alpha = firstWindow[currentSession + (lengthDiv4 << 2) + 3];
                if (alpha != 0) {
                    var dstGRgb = (byte) (red * alpha + 255 >> 8);
                    var dstBRgb = (byte) (green * alpha + 255 >> 8);
                    var dstARgb = (byte) (blue * alpha + 255 >> 8);
                    var sourceInvert = (byte) (255 - sourceA);
                    var invert = (byte) (255 - alpha);
                    red = (byte) (sourceR * dstGRgb + sourceR * invert + dstGRgb * sourceInvert + 255 >> 8);
                    green = (byte) (sourceG * dstBRgb + sourceG * invert + dstBRgb * sourceInvert + 255 >> 8);
                    blue = (byte) (sourceB * dstARgb + sourceB * invert + dstARgb * sourceInvert + 255 >> 8);
                    alpha = (byte) (sourceA + alpha - (sourceA * alpha + 255 >> 8));
                } else {
                    red = sourceRRgb;
                    green = sourceGRgb;
                    blue = sourceBRgb;
                    alpha = sourceA;
                }
                firstWindow[currentSession + (lengthDiv4 << 2)] = red;
                firstWindow[currentSession + (lengthDiv4 << 2) + 1] = green;
                firstWindow[currentSession + (lengthDiv4 << 2) + 2] = blue;
                firstWindow[currentSession + (lengthDiv4 << 2) + 3] = alpha;
            }
        }

        /// <summary>
        /// Blends a four-byte source pixel into a three-byte destination that has no alpha channel;
        /// destination pixels sit at offset + i * 3. The destination is treated as fully opaque, so
        /// prevAlpha is fixed at 255 and no alpha is written back.
        /// </summary>
        internal override void FreeConfig (byte[] firstWindow, int currentSession, int valuesMap, byte[] valuesToken, int queryInitialized, byte[] propStoreHeader, int childWrapper) {
            var prevAlpha = (byte)255;

            for (int lengthDiv4 = 0; lengthDiv4 < valuesMap; ++lengthDiv4) 
            {
                if (propStoreHeader[childWrapper + lengthDiv4] == 0)
                    continue;

                var sourceRRgb = valuesToken[queryInitialized + (lengthDiv4 << 2)];
                var sourceGRgb = valuesToken[queryInitialized + (lengthDiv4 << 2) + 1];
                var sourceBRgb = valuesToken[queryInitialized + (lengthDiv4 << 2) + 2];
                var sourceA = valuesToken[queryInitialized + (lengthDiv4 << 2) + 3];

                if (propStoreHeader[childWrapper + lengthDiv4] < 0xff)
                    sourceA = (byte) (sourceA * propStoreHeader[childWrapper + lengthDiv4] + 0xff >> 8);

                if (sourceA == 0) 
                    continue;

                var sourceR = (byte) (sourceRRgb * sourceA + 255 >> 8);
                var sourceG = (byte) (sourceGRgb * sourceA + 255 >> 8);
                var sourceB = (byte) (sourceBRgb * sourceA + 255 >> 8);

                // Destination channels are used as stored, without premultiplying, which matches
                // an alpha of 255.
                var prevRed = firstWindow[currentSession + (lengthDiv4 * 3)];
                var prevGreen = firstWindow[currentSession + (lengthDiv4 * 3) + 1];
                var prevBlue = firstWindow[currentSession + (lengthDiv4 * 3) + 2];

                var dstA = prevAlpha;
                var dstR = prevRed;
                var dstG = prevGreen;
                var dstB = prevBlue;

                var sourceInvert = (byte) (255 - sourceA);
                // With dstA fixed at 255, invert is 0, so the s * (255 - da) term drops out and
                // each channel reduces to s*d + d*(255 - sa). For example, s = 100, d = 200 and sa
                // = 128 give (20000 + 25400 + 255) >> 8 = 178.
                var invert = (byte) (255 - dstA);
                var destinationRed = (byte) (sourceR * dstR + sourceR * invert + dstR * sourceInvert + 255 >> 8);
                var destinationGreen = (byte) (sourceG * dstG + sourceG * invert + dstG * sourceInvert + 255 >> 8);
                var destinationBlue = (byte) (sourceB * dstB + sourceB * invert + dstB * sourceInvert + 255 >> 8);

                firstWindow[currentSession + (lengthDiv4 * 3)] = destinationRed;
                firstWindow[currentSession + (lengthDiv4 * 3) + 1] = destinationGreen;
                firstWindow[currentSession + (lengthDiv4 * 3) + 2] = destinationBlue;
            }
        }

        /// <summary>
        /// Same opaque three-byte blend, with one colour: valuesToken holds alpha in bits 24 to 31
        /// and the three channels below it, unpacked on each pass.
        /// </summary>
        internal override void FreeConfig (byte[] firstWindow, int currentSession, int valuesMap, int valuesToken, byte[] queryInitialized, int propStoreHeader) 
        {
            var prevAlpha = (byte)255;

            for (int lengthDiv4 = 0; lengthDiv4 < valuesMap; ++lengthDiv4) {
                if (queryInitialized[propStoreHeader + lengthDiv4] == 0)
                    continue;

                var sourceRRgb = (byte) (valuesToken >> 16 & 0xff);
                var sourceGRgb = (byte) (valuesToken >> 8 & 0xff);
                var sourceBRgb = (byte) (valuesToken & 0xff);
                var sourceA = (byte) (valuesToken >> 24 & 0xff);
                // Only the alpha depends on the pixel, through its mask byte.
                if (queryInitialized[propStoreHeader + lengthDiv4] < 0xff)
                    sourceA = (byte) (sourceA * queryInitialized[propStoreHeader + lengthDiv4] + 0xff >> 8);

                if (sourceA == 0) 
                    continue;

                var sourceR = (byte) (sourceRRgb * sourceA + 255 >> 8);
                var sourceG = (byte) (sourceGRgb * sourceA + 255 >> 8);
                var sourceB = (byte) (sourceBRgb * sourceA + 255 >> 8);

                var prevRed = firstWindow[currentSession + (lengthDiv4 * 3)];
                var prevGreen = firstWindow[currentSession + (lengthDiv4 * 3) + 1];
                var prevBlue = firstWindow[currentSession + (lengthDiv4 * 3) + 2];

                var dstA = prevAlpha;
                var dstR = prevRed;
                var dstG = prevGreen;
                var dstB = prevBlue;

                var sourceInvert = (byte) (255 - sourceA);
                var invert = (byte) (255 - dstA);
                var destinationRed = (byte) (sourceR * dstR + sourceR * invert + dstR * sourceInvert + 255 >> 8);
                var destinationGreen = (byte) (sourceG * dstG + sourceG * invert + dstG * sourceInvert + 255 >> 8);
                var destinationBlue = (byte) (sourceB * dstB + sourceB * invert + dstB * sourceInvert + 255 >> 8);

                firstWindow[currentSession + (lengthDiv4 * 3)] = destinationRed;
                firstWindow[currentSession + (lengthDiv4 * 3) + 1] = destinationGreen;
                firstWindow[currentSession + (lengthDiv4 * 3) + 2] = destinationBlue;
            }
        }

        /// <summary>
        /// Single-channel form: the source is two bytes per pixel (value, then alpha, at offset + i
        /// * 2), and the destination is one opaque byte per pixel at offset + i. As in the
        /// three-byte form, dstA is fixed at 255, so the result is s*d + d*(255 - sa), scaled back
        /// by the +255 &gt;&gt; 8 step.
        /// </summary>
        internal override void OpenDisk(byte[] firstWindow, int currentSession, int valuesMap, byte[] valuesToken, int queryInitialized, byte[] propStoreHeader, int childWrapper) {
            var prevAlpha = (byte)255;

            for (int lengthDiv4 = 0; lengthDiv4 < valuesMap; ++lengthDiv4) 
            {
                if (propStoreHeader[childWrapper + lengthDiv4] == 0)
                    continue;

                var sourceRRgb = valuesToken[queryInitialized + (lengthDiv4 << 1)];
                var sourceA = valuesToken[queryInitialized + (lengthDiv4 << 1) + 1];

                if (propStoreHeader[childWrapper + lengthDiv4] < 0xff)
                    sourceA = (byte) (sourceA * propStoreHeader[childWrapper + lengthDiv4] + 0xff >> 8);
                if (sourceA == 0)
                    continue;

                // The source value is premultiplied by its mask-scaled alpha before the blend.
                var sourceR = (byte) (sourceRRgb * sourceA + 255 >> 8);

                var prevRed = firstWindow[currentSession + lengthDiv4];
                var dstA = prevAlpha;
                var dstR = prevRed;

                var sourceInvert = (byte) (255 - sourceA);
                var invert = (byte) (255 - dstA);
                var destinationRed = (byte) (sourceR * dstR + sourceR * invert + dstR * sourceInvert + 255 >> 8);

                firstWindow[currentSession + lengthDiv4] = destinationRed;
            }
        }

        /// <summary>
        /// One-channel fill from a single packed value: the low byte is the value and bits 8 to 15
        /// are its alpha; higher bits are not read.
        /// </summary>
        internal override void OpenDisk(byte[] firstWindow, int currentSession, int valuesMap, int valuesToken, byte[] queryInitialized, int propStoreHeader) {
            var prevAlpha = (byte)255;
            var sourceRRgb = (byte) (valuesToken & 0xff);
            for (int lengthDiv4 = 0; lengthDiv4 < valuesMap; ++lengthDiv4) {
                if (queryInitialized[propStoreHeader + lengthDiv4] == 0)
                    continue;

                // Alpha is reread each pass so that one pixel's mask scaling does not carry over
                // to the next.
                var sourceA = (byte) (valuesToken >> 8 & 0xff);
                if (queryInitialized[propStoreHeader + lengthDiv4] < 0xff)
                    sourceA = (byte) (sourceA * queryInitialized[propStoreHeader + lengthDiv4] + 0xff >> 8);
                if (sourceA == 0)
                    continue;

                var sourceR = (byte) (sourceRRgb * sourceA + 255 >> 8);

                var prevRed = firstWindow[currentSession + lengthDiv4];
                var dstA = prevAlpha;
                var dstR = prevRed;

                var sourceInvert = (byte) (255 - sourceA);
                var invert = (byte) (255 - dstA);
                var destinationRed = (byte) (sourceR * dstR + sourceR * invert + dstR * sourceInvert + 255 >> 8);

                firstWindow[currentSession + lengthDiv4] = destinationRed;
            }
        }

        /// <summary>
        /// Two-byte destination (value, alpha) blended with a two-byte source, both at offset + i *
        /// 2. Here the destination value is used without scaling by its alpha and there is no
        /// separate path for an alpha of 0. The result alpha is the same union sa + da - sa*da/255
        /// and is written to the second byte.
        /// </summary>
        internal override void SplitDirectory(byte[] firstWindow, int currentSession, int valuesMap, byte[] valuesToken, int queryInitialized, byte[] propStoreHeader, int childWrapper) 
        {
            for (int lengthDiv4 = 0; lengthDiv4 < valuesMap; ++lengthDiv4) {
                if (propStoreHeader[childWrapper + lengthDiv4] == 0)
                    continue;

                var sourceRRgb = valuesToken[queryInitialized + (lengthDiv4 << 1)];
                var sourceA = valuesToken[queryInitialized + (lengthDiv4 << 1) + 1];

                if (propStoreHeader[childWrapper + lengthDiv4] < 0xff)
                    sourceA = (byte) (sourceA * propStoreHeader[childWrapper + lengthDiv4] + 0xff >> 8);

                if (sourceA == 0)
                    continue;

                var sourceR = (byte) (sourceRRgb * sourceA + 255 >> 8);

                var prevRed = firstWindow[currentSession + (lengthDiv4 << 1)];
                var prevAlpha = firstWindow[currentSession + (lengthDiv4 << 1) + 1];

                var dstA = prevAlpha;
                var dstR = prevRed;

                var sourceInvert = (byte) (255 - sourceA);
                var invert = (byte) (255 - dstA);
                var destinationRed = (byte) (sourceR * dstR + sourceR * invert + dstR * sourceInvert + 255 >> 8);
                // dstA is reused for the combined alpha only after invert and the colour have been
                // computed from the old value; moving this line earlier would change invert.
                dstA = (byte) (sourceA + dstA - (sourceA * dstA + 255 >> 8));
                firstWindow[currentSession + (lengthDiv4 << 1)] = destinationRed;
                firstWindow[currentSession + (lengthDiv4 << 1) + 1] = dstA;
            }
        }

        /// <summary>
        /// Fills the two-byte form with one value: the low byte is the value and bits 8 to 15 are
        /// its alpha, while each pixel's own stored alpha feeds the blend.
        /// </summary>
        internal override void SplitDirectory(byte[] firstWindow, int currentSession, int valuesMap, int valuesToken, byte[] queryInitialized, int propStoreHeader) 
        {
            var sourceRRgb = (byte) (valuesToken & 0xff);
            for (int lengthDiv4 = 0; lengthDiv4 < valuesMap; ++lengthDiv4) {
                if (queryInitialized[propStoreHeader + lengthDiv4] == 0)
                    continue;

                var sourceA = (byte) (valuesToken >> 8 & 0xff);
                if (queryInitialized[propStoreHeader + lengthDiv4] < 0xff)
                    sourceA = (byte) (sourceA * queryInitialized[propStoreHeader + lengthDiv4] + 0xff >> 8);

                if (sourceA == 0)
                    continue;

                var sourceR = (byte) (sourceRRgb * sourceA + 255 >> 8);

                var prevRed = firstWindow[currentSession + (lengthDiv4 << 1)];
                var prevAlpha = firstWindow[currentSession + (lengthDiv4 << 1) + 1];

                var dstA = prevAlpha;
                var dstR = prevRed;

                var sourceInvert = (byte) (255 - sourceA);
                var invert = (byte) (255 - dstA);
                var destinationRed = (byte) (sourceR * dstR + sourceR * invert + dstR * sourceInvert + 255 >> 8);
                // The combined alpha goes to byte 1; sa = 128 over da = 64 gives 192 - (8192 + 255
                // >> 8) = 192 - 32 = 160.
                dstA = (byte) (sourceA + dstA - (sourceA * dstA + 255 >> 8));
                firstWindow[currentSession + (lengthDiv4 << 1)] = destinationRed;
                firstWindow[currentSession + (lengthDiv4 << 1) + 1] = dstA;
            }
        }

        #endregion
    }
}
