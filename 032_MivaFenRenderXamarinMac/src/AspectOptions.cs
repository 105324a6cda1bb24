/*
 * Blends a source onto a destination pixel by pixel with the three-branch soft-light formula,
 * weighting each pixel by a per-pixel mask byte. Four GenerateContext overloads cover packed
 * 32-bit ARGB int pixels and 4-byte RGBA byte pixels, each with either a per-pixel source array or
 * one solid source color packed as ARGB. ReduceResource blends 4-byte RGBA source pixels into a
 * 3-byte RGB destination that has no alpha. Every method follows one recipe: skip pixels whose
 * mask or masked source alpha is zero, normalize channels to 0..1, run the formula per channel,
 * round back to bytes, and write the result in place into the first array. Start offsets for each
 * array are passed separately, and the mask holds one byte per pixel.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Rendering;
using System;

namespace MivaFen.Render.Xamarin.Mac{
    /// <summary>
    /// Keeps no fields and its constructor does nothing, so each method works only on the arrays
    /// and offsets passed in and one instance can serve any buffers.
    /// </summary>
    internal class AspectOptions : ImageSerializer{
        public AspectOptions() {
        }

        /// <summary>
        /// Blends messageLength packed ARGB source pixels from firstUserData, starting at
        /// idInstance, onto ARGB pixels in totalMessageLength, starting at windowId. Pixel i uses
        /// variableInitialized[versionHeader + i] as its mask. The destination is overwritten in
        /// place, and pixels ruled out by the mask or the source alpha keep their old value.
        /// </summary>
        internal override void GenerateContext(int[] totalMessageLength, int windowId, int messageLength, int[] firstUserData, int idInstance, byte[] variableInitialized, int versionHeader) {
            for (int i = 0; i < messageLength; i++) {
                // A zero mask byte leaves the pixel untouched and skips all floating-point work
                // for it.
                if (variableInitialized[versionHeader + i] != 0) {
                    // Alpha sits in the top byte. Because int is signed, >> sign-extends when
                    // alpha is 128 or more, and the & 0xFF strips those extra bits so the byte
                    // comes out right.
                    byte destA = (byte)((totalMessageLength[windowId + i] >> 24) & 0xFF);
                    byte destR = (byte)((totalMessageLength[windowId + i] >> 16) & 0xFF);
                    byte destG = (byte)((totalMessageLength[windowId + i] >> 8) & 0xFF);
                    byte destB = (byte)((totalMessageLength[windowId + i]) & 0xFF);

                    byte srcA = (byte)((firstUserData[idInstance + i] >> 24) & 0xFF);
                    byte srcR = (byte)((firstUserData[idInstance + i] >> 16) & 0xFF);
                    byte srcG = (byte)((firstUserData[idInstance + i] >> 8) & 0xFF);
                    byte srcB = (byte)((firstUserData[idInstance + i]) & 0xFF);

                    // Multiplying the source channel by the mask and dividing by 255 * 255 = 65025
                    // gives a value in 0..1 that already carries the mask's weight. For example,
                    // channel 128 with mask 128 gives 16384 / 65025, about 0.252, and channel 255
                    // with mask 255 gives exactly 1.
                    double mr = (double)(srcR * variableInitialized[versionHeader + i]) / 65025;
                    double mg = (double)(srcG * variableInitialized[versionHeader + i]) / 65025;
                    double mb = (double)(srcB * variableInitialized[versionHeader + i]) / 65025;
                    double ma = (double)(srcA * variableInitialized[versionHeader + i]) / 65025;

                    // The mask is known to be nonzero here, so ma is zero only when source alpha
                    // is zero. Such a pixel would contribute nothing, so it is left as it is.
                    if (ma > 0) {
                        double dr = (double)destR / 255;
                        double dg = (double)destG / 255;
                        double db = (double)destB / 255;
                        // A destination alpha of 0 is treated as 1/255 so that the dr / da
                        // divisions in the formula never divide by zero.
                        double da = (destA == 0 ? 1 : (double)destA) / 255;

                        // Scales source alpha by the mask, rounding up by adding 255 before >> 8.
                        // For example, alpha 255 and mask 128 give (32640 + 255) >> 8 = 128. With
                        // a full mask of 255 the step is skipped and alpha is kept. Overwriting
                        // srcA is fine here because it is reread from the source array for each
                        // pixel.
                        if (variableInitialized[versionHeader + i] < 255) {
                            srcA = (byte)(((srcA * variableInitialized[versionHeader + i]) + 255) >> 8);
                        }

                        // This first branch runs when the masked source channel is below half its
                        // alpha. Then 2 * mr - ma is negative, so the destination darkens in
                        // proportion to (1 - dr / da). With da = ma = 1, dr = 0.5 and mr = 0.2,
                        // the result is 0.5 * (1 + 0.5 * -0.6) = 0.35. The trailing mr * (1 - da)
                        // and dr * (1 - ma) terms add the source where the destination is
                        // transparent and the destination where the source is transparent; both
                        // are zero when both alphas are 1.
                        if (2 * mr < ma) {
                            dr = dr * (ma + (1 - dr / da) * (2 * mr - ma)) + mr * (1 - da) + dr * (1 - ma);
                        }
                        else if (8 * dr <= da) {
                            dr = dr * (ma + (1 - dr / da) * (2 * mr - ma) * (3 - 8 * dr / da)) + mr * (1 - da) + dr * (1 - ma);
                        }
                        else {
                            // This lightening case covers brighter destinations and moves dr
                            // toward sqrt(dr / da) * da. With da = ma = 1, dr = 0.25 and mr = 0.8,
                            // the result is 0.25 + (0.5 - 0.25) * 0.6 = 0.4.
                            dr = dr * ma + (Math.Sqrt(dr / da) * da - dr) * (2 * mr - ma) + mr * (1 - da) + dr * (1 - ma);
                        }

                        // Green and blue repeat the red branches exactly. A change to one
                        // channel's formula has to be made in all three channels, and in every
                        // method of this class.
                        if (2 * mg < ma) {
                            dg = dg * (ma + (1 - dg / da) * (2 * mg - ma)) + mg * (1 - da) + dg * (1 - ma);
                        }
                        else if (8 * dg <= da) {
                            dg = dg * (ma + (1 - dg / da) * (2 * mg - ma) * (3 - 8 * dg / da)) + mg * (1 - da) + dg * (1 - ma);
                        }
                        else {
                            dg = dg * ma + (Math.Sqrt(dg / da) * da - dg) * (2 * mg - ma) + mg * (1 - da) + dg * (1 - ma);
                        }

                        if (2 * mb < ma) {
                            db = db * (ma + (1 - db / da) * (2 * mb - ma)) + mb * (1 - da) + db * (1 - ma);
                        }
                        else if (8 * db <= da) {
                            db = db * (ma + (1 - db / da) * (2 * mb - ma) * (3 - 8 * db / da)) + mb * (1 - da) + db * (1 - ma);
                        }
                        else {
                            db = db * ma + (Math.Sqrt(db / da) * da - db) * (2 * mb - ma) + mb * (1 - da) + db * (1 - ma);
                        }

                        // Scales back to 0..255 and rounds half up by adding 0.5 before the
                        // truncating cast. For example, 0.35 * 255 + 0.5 = 89.75 becomes 89.
                        destR = (byte)(dr * 255 + 0.5);
                        destG = (byte)(dg * 255 + 0.5);
                        destB = (byte)(db * 255 + 0.5);
                        // The new alpha is the union srcA + destA - srcA * destA / 255, using the
                        // mask-scaled srcA. For example, 128 and 128 give 128 + 128 - ((16384 +
                        // 255) >> 8) = 256 - 64 = 192.
                        destA = (byte)(srcA + destA - ((srcA * destA + 255) >> 8));
                        // Repacks the pixel as ARGB. An alpha of 128 or more lands in the sign bit
                        // and makes the int negative, which the >> and & 0xFF unpacking reads back
                        // correctly.
                        totalMessageLength[windowId + i] = (destA << 24) + (destR << 16) + (destG << 8) + destB;
                    }
                }
            }
        }

        /// <summary>
        /// Runs the same blend as the array overload, but one solid ARGB color in firstUserData is
        /// the source for every pixel. The mask is read from idInstance starting at
        /// variableInitialized.
        /// </summary>
        internal override void GenerateContext(int[] totalMessageLength, int windowId, int messageLength, int firstUserData, byte[] idInstance, int variableInitialized) {
            byte destA;
            byte destR;
            byte destG;
            byte destB;

            // The color is unpacked once, before the loop, because it is the same for every pixel.
            byte srcA = (byte)((firstUserData >> 24) & 0xFF);
            byte srcR = (byte)((firstUserData >> 16) & 0xFF);
            byte srcG = (byte)((firstUserData >> 8) & 0xFF);
            byte srcB = (byte)((firstUserData) & 0xFF);

            for (int i = 0; i < messageLength; i++) {
                if (idInstance[variableInitialized + i] != 0) {
                    double mr = (double)(srcR * idInstance[variableInitialized + i]) / 65025;
                    double mg = (double)(srcG * idInstance[variableInitialized + i]) / 65025;
                    double mb = (double)(srcB * idInstance[variableInitialized + i]) / 65025;
                    double ma = (double)(srcA * idInstance[variableInitialized + i]) / 65025;

                    if (ma > 0) {
                        // The destination is read only after both skip checks pass, so masked-out
                        // pixels cost no reads beyond the mask byte.
                        destA = (byte)((totalMessageLength[windowId + i] >> 24) & 0xFF);
                        destR = (byte)((totalMessageLength[windowId + i] >> 16) & 0xFF);
                        destG = (byte)((totalMessageLength[windowId + i] >> 8) & 0xFF);
                        destB = (byte)((totalMessageLength[windowId + i]) & 0xFF);

                        double dr = (double)destR / 255;
                        double dg = (double)destG / 255;
                        double db = (double)destB / 255;
                        double da = (destA == 0 ? 1 : (double)destA) / 255;

                        // A separate alpha local is needed because srcA is shared by all
                        // iterations. Scaling srcA itself would carry one pixel's mask into every
                        // later pixel.
                        byte alpha = srcA;
                        if (idInstance[variableInitialized + i] < 255) {
                            alpha = (byte)(((srcA * idInstance[variableInitialized + i]) + 255) >> 8);
                        }

                        if (2 * mr < ma) {
                            dr = dr * (ma + (1 - dr / da) * (2 * mr - ma)) + mr * (1 - da) + dr * (1 - ma);
                        }
                        else if (8 * dr <= da) {
                            dr = dr * (ma + (1 - dr / da) * (2 * mr - ma) * (3 - 8 * dr / da)) + mr * (1 - da) + dr * (1 - ma);
                        }
                        else {
                            dr = dr * ma + (Math.Sqrt(dr / da) * da - dr) * (2 * mr - ma) + mr * (1 - da) + dr * (1 - ma);
                        }

                        if (2 * mg < ma) {
                            dg = dg * (ma + (1 - dg / da) * (2 * mg - ma)) + mg * (1 - da) + dg * (1 - ma);
                        }
                        else if (8 * dg <= da) {
                            dg = dg * (ma + (1 - dg / da) * (2 * mg - ma) * (3 - 8 * dg / da)) + mg * (1 - da) + dg * (1 - ma);
                        }
                        else {
                            dg = dg * ma + (Math.Sqrt(dg / da) * da - dg) * (2 * mg - ma) + mg * (1 - da) + dg * (1 - ma);
                        }

                        if (2 * mb < ma) {
                            db = db * (ma + (1 - db / da) * (2 * mb - ma)) + mb * (1 - da) + db * (1 - ma);
                        }
                        else if (8 * db <= da) {
                            db = db * (ma + (1 - db / da) * (2 * mb - ma) * (3 - 8 * db / da)) + mb * (1 - da) + db * (1 - ma);
                        }
                        else {
                            db = db * ma + (Math.Sqrt(db / da) * da - db) * (2 * mb - ma) + mb * (1 - da) + db * (1 - ma);
                        }

                        destR = (byte)(dr * 255 + 0.5);
                        destG = (byte)(dg * 255 + 0.5);
                        destB = (byte)(db * 255 + 0.5);
                        // The union of alphas uses the per-pixel alpha, not the unscaled srcA.
                        destA = (byte)(alpha + destA - ((alpha * destA + 255) >> 8));
                        totalMessageLength[windowId + i] = (destA << 24) + (destR << 16) + (destG << 8) + destB;
                    }
                }
            }
        }

        /// <summary>
        /// Performs the per-pixel blend on byte arrays. Each pixel is four bytes in R, G, B, A
        /// order, so pixel i starts at offset + 4 * i in both source and destination. The mask
        /// still uses one byte per pixel, at versionHeader + i.
        /// </summary>
        internal override void GenerateContext(byte[] totalMessageLength, int windowId, int messageLength, byte[] firstUserData, int idInstance, byte[] variableInitialized, int versionHeader) {
            byte destA;
            byte destR;
            byte destG;
            byte destB;

            byte srcA;
            byte srcR;
            byte srcG;
            byte srcB;

            for (int i = 0; i < messageLength; i++) {
                if (variableInitialized[versionHeader + i] != 0) {
                    // Unlike the int overloads, the channel order here is R, G, B, A, with alpha
                    // last.
                    srcR = firstUserData[idInstance + 4 * i];
                    srcG = firstUserData[idInstance + 4 * i + 1];
                    srcB = firstUserData[idInstance + 4 * i + 2];
                    srcA = firstUserData[idInstance + 4 * i + 3];

                    double mr = (double)(srcR * variableInitialized[versionHeader + i]) / 65025;
                    double mg = (double)(srcG * variableInitialized[versionHeader + i]) / 65025;
                    double mb = (double)(srcB * variableInitialized[versionHeader + i]) / 65025;
                    double ma = (double)(srcA * variableInitialized[versionHeader + i]) / 65025;

                    if (ma > 0) {
                        destR = totalMessageLength[windowId + 4 * i];
                        destG = totalMessageLength[windowId + 4 * i + 1];
                        destB = totalMessageLength[windowId + 4 * i + 2];
                        destA = totalMessageLength[windowId + 4 * i + 3];

                        double dr = (double)destR / 255;
                        double dg = (double)destG / 255;
                        double db = (double)destB / 255;
                        double da = (destA == 0 ? 1 : (double)destA) / 255;

                        // As in the int version, srcA may be overwritten here because it is
                        // reloaded from firstUserData for the next pixel.
                        if (variableInitialized[versionHeader + i] < 255) {
                            srcA = (byte)(((srcA * variableInitialized[versionHeader + i]) + 255) >> 8);
                        }

                        if (2 * mr < ma) {
                            dr = dr * (ma + (1 - dr / da) * (2 * mr - ma)) + mr * (1 - da) + dr * (1 - ma);
                        }
                        else if (8 * dr <= da) {
                            dr = dr * (ma + (1 - dr / da) * (2 * mr - ma) * (3 - 8 * dr / da)) + mr * (1 - da) + dr * (1 - ma);
                        }
                        else {
                            dr = dr * ma + (Math.Sqrt(dr / da) * da - dr) * (2 * mr - ma) + mr * (1 - da) + dr * (1 - ma);
                        }

                        if (2 * mg < ma) {
                            dg = dg * (ma + (1 - dg / da) * (2 * mg - ma)) + mg * (1 - da) + dg * (1 - ma);
                        }
                        else if (8 * dg <= da) {
                            dg = dg * (ma + (1 - dg / da) * (2 * mg - ma) * (3 - 8 * dg / da)) + mg * (1 - da) + dg * (1 - ma);
                        }
                        else {
                            dg = dg * ma + (Math.Sqrt(dg / da) * da - dg) * (2 * mg - ma) + mg * (1 - da) + dg * (1 - ma);
                        }

                        if (2 * mb < ma) {
                            db = db * (ma + (1 - db / da) * (2 * mb - ma)) + mb * (1 - da) + db * (1 - ma);
                        }
                        else if (8 * db <= da) {
                            db = db * (ma + (1 - db / da) * (2 * mb - ma) * (3 - 8 * db / da)) + mb * (1 - da) + db * (1 - ma);
                        }
                        else {
                            db = db * ma + (Math.Sqrt(db / da) * da - db) * (2 * mb - ma) + mb * (1 - da) + db * (1 - ma);
                        }

                        destR = (byte)(dr * 255 + 0.5);
                        destG = (byte)(dg * 255 + 0.5);
                        destB = (byte)(db * 255 + 0.5);
                        destA = (byte)(srcA + destA - ((srcA * destA + 255) >> 8));
                        // Writes the four channels back in the same R, G, B, A order and at the
                        // same 4 * i stride used for reading.
                        totalMessageLength[windowId + 4 * i] = destR;
                        totalMessageLength[windowId + 4 * i + 1] = destG;
                        totalMessageLength[windowId + 4 * i + 2] = destB;
                        totalMessageLength[windowId + 4 * i + 3] = destA;
                    }
                }
            }
        }

        /// <summary>
        /// Blends one solid source color onto a byte-array destination. The color arrives packed as
        /// ARGB in an int, while the destination is stored as R, G, B, A bytes.
        /// </summary>
        internal override void GenerateContext(byte[] totalMessageLength, int windowId, int messageLength, int firstUserData, byte[] idInstance, int variableInitialized) {
            byte destA;
            byte destR;
            byte destG;
            byte destB;

            // Unpacking the ARGB bits into separate bytes bridges the two layouts. The writes
            // below follow the destination's RGBA order.
            byte srcA = (byte)((firstUserData >> 24) & 0xFF);
            byte srcR = (byte)((firstUserData >> 16) & 0xFF);
            byte srcG = (byte)((firstUserData >> 8) & 0xFF);
            byte srcB = (byte)((firstUserData) & 0xFF);

            for (int i = 0; i < messageLength; i++) {
                if (idInstance[variableInitialized + i] != 0) {
                    double mr = (double)(srcR * idInstance[variableInitialized + i]) / 65025;
                    double mg = (double)(srcG * idInstance[variableInitialized + i]) / 65025;
                    double mb = (double)(srcB * idInstance[variableInitialized + i]) / 65025;
                    double ma = (double)(srcA * idInstance[variableInitialized + i]) / 65025;

                    if (ma > 0) {
                        destR = totalMessageLength[windowId + 4 * i];
                        destG = totalMessageLength[windowId + 4 * i + 1];
                        destB = totalMessageLength[windowId + 4 * i + 2];
                        destA = totalMessageLength[windowId + 4 * i + 3];

                        double dr = (double)destR / 255;
                        double dg = (double)destG / 255;
                        double db = (double)destB / 255;
                        double da = (destA == 0 ? 1 : (double)destA) / 255;

                        // A per-pixel copy of the alpha keeps the shared srcA unchanged across
                        // iterations, as in the other solid-color overload.
                        byte alpha = srcA;
                        if (idInstance[variableInitialized + i] < 255) {
                            alpha = (byte)(((srcA * idInstance[variableInitialized + i]) + 255) >> 8);
                        }

                        if (2 * mr < ma) {
                            dr = dr * (ma + (1 - dr / da) * (2 * mr - ma)) + mr * (1 - da) + dr * (1 - ma);
                        }
                        else if (8 * dr <= da) {
                            dr = dr * (ma + (1 - dr / da) * (2 * mr - ma) * (3 - 8 * dr / da)) + mr * (1 - da) + dr * (1 - ma);
                        }
                        else {
                            dr = dr * ma + (Math.Sqrt(dr / da) * da - dr) * (2 * mr - ma) + mr * (1 - da) + dr * (1 - ma);
                        }

                        if (2 * mg < ma) {
                            dg = dg * (ma + (1 - dg / da) * (2 * mg - ma)) + mg * (1 - da) + dg * (1 - ma);
                        }
                        else if (8 * dg <= da) {
                            dg = dg * (ma + (1 - dg / da) * (2 * mg - ma) * (3 - 8 * dg / da)) + mg * (1 - da) + dg * (1 - ma);
                        }
                        else {
                            dg = dg * ma + (Math.Sqrt(dg / da) * da - dg) * (2 * mg - ma) + mg * (1 - da) + dg * (1 - ma);
                        }

                        if (2 * mb < ma) {
                            db = db * (ma + (1 - db / da) * (2 * mb - ma)) + mb * (1 - da) + db * (1 - ma);
                        }
                        else if (8 * db <= da) {
                            db = db * (ma + (1 - db / da) * (2 * mb - ma) * (3 - 8 * db / da)) + mb * (1 - da) + db * (1 - ma);
                        }
                        else {
                            db = db * ma + (Math.Sqrt(db / da) * da - db) * (2 * mb - ma) + mb * (1 - da) + db * (1 - ma);
                        }

                        destR = (byte)(dr * 255 + 0.5);
                        destG = (byte)(dg * 255 + 0.5);
                        destB = (byte)(db * 255 + 0.5);
                        // The union of alphas uses the mask-scaled copy, so pixels with a weak
                        // mask raise the destination alpha less.
                        destA = (byte)(alpha + destA - ((alpha * destA + 255) >> 8));
                        totalMessageLength[windowId + 4 * i] = destR;
                        totalMessageLength[windowId + 4 * i + 1] = destG;
                        totalMessageLength[windowId + 4 * i + 2] = destB;
                        totalMessageLength[windowId + 4 * i + 3] = destA;
                    }
                }
            }
        }

        /// <summary>
        /// Blends 4-byte RGBA source pixels onto a 3-byte RGB destination that has no alpha
        /// channel. The destination is treated as opaque, and no alpha is computed or stored, so
        /// the source alpha is never mask-scaled here.
        /// </summary>
        internal override void ReduceResource(byte[] totalMessageLength, int windowId, int messageLength, byte[] firstUserData, int idInstance, byte[] variableInitialized, int versionHeader) {
            byte destR;
            byte destG;
            byte destB;

            byte srcA;
            byte srcR;
            byte srcG;
            byte srcB;

            for (int i = 0; i < messageLength; i++) {
                if (variableInitialized[versionHeader + i] != 0) {
                    srcR = firstUserData[idInstance + 4 * i];
                    srcG = firstUserData[idInstance + 4 * i + 1];
                    srcB = firstUserData[idInstance + 4 * i + 2];
                    srcA = firstUserData[idInstance + 4 * i + 3];

                    double mr = (double)(srcR * variableInitialized[versionHeader + i]) / 65025;
                    double mg = (double)(srcG * variableInitialized[versionHeader + i]) / 65025;
                    double mb = (double)(srcB * variableInitialized[versionHeader + i]) / 65025;
                    double ma = (double)(srcA * variableInitialized[versionHeader + i]) / 65025;

                    if (ma > 0) {
                        // The destination stride is 3 bytes per pixel while the source stride is
                        // 4, so the two offsets advance at different rates.
                        destR = totalMessageLength[windowId + 3 * i];
                        destG = totalMessageLength[windowId + 3 * i + 1];
                        destB = totalMessageLength[windowId + 3 * i + 2];

                        double dr = (double)destR / 255;
                        double dg = (double)destG / 255;
                        double db = (double)destB / 255;
                        // Treating the destination as opaque with da = 1 makes the mr * (1 - da)
                        // terms vanish and turns dr / da into dr, so the formula reduces to its
                        // plain form.
                        double da = 1;

                        // These are the same three branches as in the other methods, with da = 1.
                        // For example, dr = 0.5, mr = 0.2 and ma = 0.5 take the first branch
                        // because 0.4 < 0.5. The result is 0.5 * (0.5 + 0.5 * -0.1) + 0.5 * 0.5 =
                        // 0.225 + 0.25 = 0.475, so half the old color shows through the
                        // half-transparent source.
                        if (2 * mr < ma) {
                            dr = dr * (ma + (1 - dr / da) * (2 * mr - ma)) + mr * (1 - da) + dr * (1 - ma);
                        }
                        else if (8 * dr <= da) {
                            dr = dr * (ma + (1 - dr / da) * (2 * mr - ma) * (3 - 8 * dr / da)) + mr * (1 - da) + dr * (1 - ma);
                        }
                        else {
                            dr = dr * ma + (Math.Sqrt(dr / da) * da - dr) * (2 * mr - ma) + mr * (1 - da) + dr * (1 - ma);
                        }

                        if (2 * mg < ma) {
                            dg = dg * (ma + (1 - dg / da) * (2 * mg - ma)) + mg * (1 - da) + dg * (1 - ma);
                        }
                        else if (8 * dg <= da) {
                            dg = dg * (ma + (1 - dg / da) * (2 * mg - ma) * (3 - 8 * dg / da)) + mg * (1 - da) + dg * (1 - ma);
                        }
                        else {
                            dg = dg * ma + (Math.Sqrt(dg / da) * da - dg) * (2 * mg - ma) + mg * (1 - da) + dg * (1 - ma);
                        }

                        if (2 * mb < ma) {
                            db = db * (ma + (1 - db / da) * (2 * mb - ma)) + mb * (1 - da) + db * (1 - ma);
                        }
                        else if (8 * db <= da) {
                            db = db * (ma + (1 - db / da) * (2 * mb - ma) * (3 - 8 * db / da)) + mb * (1 - da) + db * (1 - ma);
                        }
                        else {
                            db = db * ma + (Math.Sqrt(db / da) * da - db) * (2 * mb - ma) + mb * (1 - da) + db * (1 - ma);
                        }

                        // Rounds half up as in the other methods, by adding 0.5 before the
                        // truncating cast.
                        destR = (byte)(dr * 255 + 0.5);
                        destG = (byte)(dg * 255 + 0.5);
                        destB = (byte)(db * 255 + 0.5);
                        // Only the three color bytes are written, and the stride of 3 must match
                        // the reads above.
                        totalMessageLength[windowId + 3 * i] = destR;
                        totalMessageLength[windowId + 3 * i + 1] = destG;
                        totalMessageLength[windowId + 3 * i + 2] = destB;
                    }
                }
            }
        }
    }
}
