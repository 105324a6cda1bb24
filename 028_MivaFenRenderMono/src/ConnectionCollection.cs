/*
 * Blends a source into a destination pixel buffer in place with integer arithmetic, one pixel at a
 * time, using a per-pixel mask byte that scales source alpha. Every color channel uses the same
 * two-case formula, described beside the first packed-ARGB version, and shifts the sum right by 8
 * to return to byte range. The overloads differ only in pixel layout: packed ARGB ints, four-byte
 * RGBA, three-byte RGB treated as opaque, one-byte values treated as opaque, and two-byte
 * value-plus-alpha pairs. Each method reads a pixel into locals, computes all outputs, then writes
 * them back. A pixel whose mask or effective alpha is zero is left untouched.
 */
namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Has no fields; each override reads its arguments and writes only destination elements from
    /// firstNode onward.
    /// </summary>
    internal class ConnectionCollection : AspectService
    {
        public ConnectionCollection()
        {

        }

        /// <summary>
        /// Packed-ARGB version with a per-pixel source. For i from 0 to nodeInstance - 1, the
        /// destination pixel is syncObjectHandle[firstNode + i], the source is handlerID[nodeID +
        /// i] and the mask is lastCaption[optionsLength + i]. Alpha sits in bits 24–31, followed by
        /// red, green and blue. A nodeInstance of zero or less writes nothing.
        /// </summary>
        internal override void BatchBuildTeltanex(int[] syncObjectHandle, int firstNode, int nodeInstance, int[] handlerID, int nodeID, byte[] lastCaption, int optionsLength)
        {
            byte ba;
            byte rb, gb, bb;
            byte fillsA, fillsR, fillsG, fillsB;
            byte maskAlpha, fillsAlpha;

            int rbAlphaB;
            int gbAlphaB;
            int bbAlphaB;
            int rbAlphaA;
            int gbAlphaA;
            int bbAlphaA;
            int aaMAlphaB;

            for (int fillIndex = 0; fillIndex < nodeInstance; fillIndex++)
            {
                // A zero mask leaves the destination pixel exactly as it was, without even
                // unpacking the source.
                if (lastCaption[optionsLength + fillIndex] != 0)
                {
                    fillsA = (byte)((handlerID[nodeID + fillIndex] >> 24) & 0xff);
                    fillsR = (byte)((handlerID[nodeID + fillIndex] >> 16) & 0xff);
                    fillsG = (byte)((handlerID[nodeID + fillIndex] >> 8) & 0xff);
                    fillsB = (byte)(handlerID[nodeID + fillIndex] & 0xff);
                    // A partial mask scales source alpha with upward rounding: alpha 200 under
                    // mask 128 gives (25600 + 255) >> 8 = 100. A mask of 255 leaves alpha as read.
                    if (lastCaption[optionsLength + fillIndex] < 255)
                        fillsA = (byte)((fillsA * lastCaption[optionsLength + fillIndex] + 255) >> 8);
                    // After scaling, alpha is zero only when the source alpha was zero, because
                    // the +255 lifts any nonzero product to at least 1. Such pixels stay
                    // unchanged.
                    if (fillsA != 0)
                    {
                        ba = (byte)((syncObjectHandle[firstNode + fillIndex] >> 24) & 0xff); //alpha
                        rb = (byte)((syncObjectHandle[firstNode + fillIndex] >> 16) & 0xff); //red
                        gb = (byte)((syncObjectHandle[firstNode + fillIndex] >> 8) & 0xff); //green
                        bb = (byte)(syncObjectHandle[firstNode + fillIndex] & 0xff); //blue

                        // maskAlpha and fillsAlpha are the complements 255 - Da and 255 - Sa.
                        // Every product below multiplies two bytes, so it is at most 65025, and
                        // the sums stay within int range.
                        maskAlpha = (byte)(255 - ba);
                        fillsAlpha = (byte)(255 - fillsA);
                        bbAlphaA = bb * fillsA;
                        gbAlphaA = gb * fillsA;
                        rbAlphaA = rb * fillsA;
                        bbAlphaB = fillsB * ba;
                        gbAlphaB = fillsG * ba;
                        rbAlphaB = fillsR * ba;
                        aaMAlphaB = fillsA * ba;

                        // If s*Ad + d*As does not exceed As*Ad, the result is the plain sum of
                        // s*(255-Ad) + d*(255-As). Otherwise an extra As*(excess)/s term brightens
                        // the channel. That branch divides by the source channel, so a zero source
                        // channel takes the plain sum, and the branch is capped at 0xFFFF.
                        bb = (byte)((fillsB == 0 || bbAlphaB + bbAlphaA <= aaMAlphaB ? fillsB * maskAlpha + bb * fillsAlpha : System.Math.Min(fillsA * (bbAlphaB + bbAlphaA - aaMAlphaB) / fillsB + fillsB * maskAlpha + bb * fillsAlpha + 0xff, 0xffff)) >> 8);
                        // Worked example for one channel with s = 200, Sa = 200, d = 200, Da =
                        // 255. Here s*Da + d*Sa = 51000 + 40000 = 91000, which exceeds Sa*Da =
                        // 51000. The result is 200*40000/200 + 0 + 200*55 + 255 = 51255, which is
                        // under the cap, and 51255 >> 8 = 200. With s = 100 and d = 50 instead,
                        // 25500 + 10000 stays under 51000, so the plain sum 50*55 = 2750 gives 10.
                        gb = (byte)((fillsG == 0 || gbAlphaB + gbAlphaA <= aaMAlphaB ? fillsG * maskAlpha + gb * fillsAlpha : System.Math.Min(fillsA * (gbAlphaB + gbAlphaA - aaMAlphaB) / fillsG + fillsG * maskAlpha + gb * fillsAlpha + 0xff, 0xffff)) >> 8);
                        rb = (byte)((fillsR == 0 || rbAlphaB + rbAlphaA <= aaMAlphaB ? fillsR * maskAlpha + rb * fillsAlpha : System.Math.Min(fillsA * (rbAlphaB + rbAlphaA - aaMAlphaB) / fillsR + fillsR * maskAlpha + rb * fillsAlpha + 0xff, 0xffff)) >> 8);
                        // This must come after the three channels, because they still read the old
                        // destination alpha in ba. The new alpha is Sa + Da minus their product
                        // over 256, rounded up, so it never falls below either input. Sa = 128 and
                        // Da = 128 give 256 - ((16384 + 255) >> 8) = 256 - 64 = 192.
                        ba = (byte)(fillsA + ba - ((fillsA * ba + 0xff) >> 8));

                        // For an alpha of 128 or more the shift yields a negative int. The bits
                        // still form the same ARGB layout the unpacking above reads, and adding
                        // the non-overlapping fields cannot overflow.
                        syncObjectHandle[firstNode + fillIndex] = (ba << 24) + (rb << 16) + (gb << 8) + bb;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color version: handlerID is one packed ARGB color applied to every pixel, and
        /// nodeID[lastCaption + i] is the mask of pixel i. Red, green and blue are unpacked once,
        /// before the loop.
        /// </summary>
        internal override void BatchBuildTeltanex(int[] syncObjectHandle, int firstNode, int nodeInstance, int handlerID, byte[] nodeID, int lastCaption)
        {
            byte ba;
            byte rb, gb, bb;
            byte fillsA, fillsR, fillsG, fillsB;
            byte maskAlpha, fillsAlpha;
            int rbAlphaB;
            int gbAlphaB;
            int bbAlphaB;
            int rbAlphaA;
            int gbAlphaA;
            int bbAlphaA;
            int aaMAlphaB;
            fillsR = (byte)((handlerID >> 16) & 0xff);
            fillsG = (byte)((handlerID >> 8) & 0xff);
            fillsB = (byte)(handlerID & 0xff);
            for (int fillIndex = 0; fillIndex < nodeInstance; fillIndex++)
            {
                if (nodeID[lastCaption + fillIndex] != 0)
                {
                    // Alpha is reread from handlerID for every pixel because the mask scaling
                    // below overwrites fillsA, and the next pixel must start from the unscaled
                    // value.
                    fillsA = (byte)((handlerID >> 24) & 0xff);
                    if (nodeID[lastCaption + fillIndex] < 255)
                        fillsA = (byte)((fillsA * nodeID[lastCaption + fillIndex] + 255) >> 8);
                    if (fillsA != 0)
                    {
                        ba = (byte)((syncObjectHandle[firstNode + fillIndex] >> 24) & 0xff);
                        rb = (byte)((syncObjectHandle[firstNode + fillIndex] >> 16) & 0xff);
                        gb = (byte)((syncObjectHandle[firstNode + fillIndex] >> 8) & 0xff);
                        bb = (byte)(syncObjectHandle[firstNode + fillIndex] & 0xff);
                        maskAlpha = (byte)(255 - ba);
                        fillsAlpha = (byte)(255 - fillsA);
                        bbAlphaA = bb * fillsA;
                        gbAlphaA = gb * fillsA;
                        rbAlphaA = rb * fillsA;
                        bbAlphaB = fillsB * ba;
                        gbAlphaB = fillsG * ba;
                        rbAlphaB = fillsR * ba;
                        aaMAlphaB = fillsA * ba;
                        bb = (byte)((fillsB == 0 || bbAlphaB + bbAlphaA <= aaMAlphaB ? fillsB * maskAlpha + bb * fillsAlpha : System.Math.Min(fillsA * (bbAlphaB + bbAlphaA - aaMAlphaB) / fillsB + fillsB * maskAlpha + bb * fillsAlpha + 0xff, 0xffff)) >> 8);
                        gb = (byte)((fillsG == 0 || gbAlphaB + gbAlphaA <= aaMAlphaB ? fillsG * maskAlpha + gb * fillsAlpha : System.Math.Min(fillsA * (gbAlphaB + gbAlphaA - aaMAlphaB) / fillsG + fillsG * maskAlpha + gb * fillsAlpha + 0xff, 0xffff)) >> 8);
                        rb = (byte)((fillsR == 0 || rbAlphaB + rbAlphaA <= aaMAlphaB ? fillsR * maskAlpha + rb * fillsAlpha : System.Math.Min(fillsA * (rbAlphaB + rbAlphaA - aaMAlphaB) / fillsR + fillsR * maskAlpha + rb * fillsAlpha + 0xff, 0xffff)) >> 8);
                        ba = (byte)(fillsA + ba - ((fillsA * ba + 0xff) >> 8));
                        syncObjectHandle[firstNode + fillIndex] = (ba << 24) + (rb << 16) + (gb << 8) + bb;
                    }
                }
            }
        }

        /// <summary>
        /// RGBA byte version: each pixel takes four bytes in R, G, B, A order. Pixel i therefore
        /// starts at firstNode + 4*i in the destination and at nodeID + 4*i in the source. The mask
        /// keeps one byte per pixel, at optionsLength + i. The blend rules match the packed-ARGB
        /// version.
        /// </summary>
        internal override void BatchBuildTeltanex(byte[] syncObjectHandle, int firstNode, int nodeInstance, byte[] handlerID, int nodeID, byte[] lastCaption, int optionsLength)
        {
            byte ba;
            byte rb, gb, bb;
            byte fillsA, fillsR, fillsG, fillsB;
            byte maskAlpha, fillsAlpha;
            int rbAlphaB;
            int gbAlphaB;
            int bbAlphaB;
            int rbAlphaA;
            int gbAlphaA;
            int bbAlphaA;
            int aaMAlphaB;
            for (int fillIndex = 0; fillIndex < nodeInstance; fillIndex++)
            {
                if (lastCaption[optionsLength + fillIndex] != 0)
                {
                    fillsR = handlerID[nodeID + 4 * fillIndex];
                    fillsG = handlerID[nodeID + 4 * fillIndex + 1];
                    fillsB = handlerID[nodeID + 4 * fillIndex + 2];
                    fillsA = handlerID[nodeID + 4 * fillIndex + 3];
                    if (lastCaption[optionsLength + fillIndex] < 255)
                        fillsA = (byte)((fillsA * lastCaption[optionsLength + fillIndex] + 255) >> 8);
                    if (fillsA != 0)
                    {
                        // Byte order here is R, G, B, A, unlike the A, R, G, B bit order of the
                        // int overloads.
                        rb = syncObjectHandle[firstNode + 4 * fillIndex]; //red
                        gb = syncObjectHandle[firstNode + 4 * fillIndex + 1]; //green
                        bb = syncObjectHandle[firstNode + 4 * fillIndex + 2]; //blue
                        ba = syncObjectHandle[firstNode + 4 * fillIndex + 3]; //alpha
                        maskAlpha = (byte)(255 - ba);
                        fillsAlpha = (byte)(255 - fillsA);
                        bbAlphaA = bb * fillsA;
                        gbAlphaA = gb * fillsA;
                        rbAlphaA = rb * fillsA;
                        bbAlphaB = fillsB * ba;
                        gbAlphaB = fillsG * ba;
                        rbAlphaB = fillsR * ba;
                        aaMAlphaB = fillsA * ba;
                        bb = (byte)((fillsB == 0 || bbAlphaB + bbAlphaA <= aaMAlphaB ? fillsB * maskAlpha + bb * fillsAlpha : System.Math.Min(fillsA * (bbAlphaB + bbAlphaA - aaMAlphaB) / fillsB + fillsB * maskAlpha + bb * fillsAlpha + 0xff, 0xffff)) >> 8);
                        gb = (byte)((fillsG == 0 || gbAlphaB + gbAlphaA <= aaMAlphaB ? fillsG * maskAlpha + gb * fillsAlpha : System.Math.Min(fillsA * (gbAlphaB + gbAlphaA - aaMAlphaB) / fillsG + fillsG * maskAlpha + gb * fillsAlpha + 0xff, 0xffff)) >> 8);
                        rb = (byte)((fillsR == 0 || rbAlphaB + rbAlphaA <= aaMAlphaB ? fillsR * maskAlpha + rb * fillsAlpha : System.Math.Min(fillsA * (rbAlphaB + rbAlphaA - aaMAlphaB) / fillsR + fillsR * maskAlpha + rb * fillsAlpha + 0xff, 0xffff)) >> 8);
                        ba = (byte)(fillsA + ba - ((fillsA * ba + 0xff) >> 8));
                        // All four outputs are written only after every input was read, so the
                        // same bytes can serve as both input and output.
                        syncObjectHandle[firstNode + 4 * fillIndex] = rb;
                        syncObjectHandle[firstNode + 4 * fillIndex + 1] = gb;
                        syncObjectHandle[firstNode + 4 * fillIndex + 2] = bb;
                        syncObjectHandle[firstNode + 4 * fillIndex + 3] = ba;
                    }
                }
            }
        }

        /// <summary>
        /// Solid color into RGBA bytes: handlerID is unpacked from its ARGB bits, and the results
        /// are written in R, G, B, A byte order. The mask of pixel i is nodeID[lastCaption + i].
        /// </summary>
        internal override void BatchBuildTeltanex(byte[] syncObjectHandle, int firstNode, int nodeInstance, int handlerID, byte[] nodeID, int lastCaption)
        {
            byte ba;
            byte rb, gb, bb;
            byte fillsA, fillsR, fillsG, fillsB;
            byte maskAlpha, fillsAlpha;
            int rbAlphaB;
            int gbAlphaB;
            int bbAlphaB;
            int rbAlphaA;
            int gbAlphaA;
            int bbAlphaA;
            int aaMAlphaB;
            fillsR = (byte)((handlerID >> 16) & 0xff);
            fillsG = (byte)((handlerID >> 8) & 0xff);
            fillsB = (byte)(handlerID & 0xff);
            for (int fillIndex = 0; fillIndex < nodeInstance; fillIndex++)
            {
                if (nodeID[lastCaption + fillIndex] != 0)
                {
                    // Reloaded for each pixel for the same reason as in the int solid version: the
                    // mask step overwrites it.
                    fillsA = (byte)((handlerID >> 24) & 0xff);
                    if (nodeID[lastCaption + fillIndex] < 255)
                        fillsA = (byte)((fillsA * nodeID[lastCaption + fillIndex] + 255) >> 8);
                    if (fillsA != 0)
                    {
                        rb = syncObjectHandle[firstNode + 4 * fillIndex];
                        gb = syncObjectHandle[firstNode + 4 * fillIndex + 1];
                        bb = syncObjectHandle[firstNode + 4 * fillIndex + 2];
                        ba = syncObjectHandle[firstNode + 4 * fillIndex + 3];
                        maskAlpha = (byte)(255 - ba);
                        fillsAlpha = (byte)(255 - fillsA);
                        bbAlphaA = bb * fillsA;
                        gbAlphaA = gb * fillsA;
                        rbAlphaA = rb * fillsA;
                        bbAlphaB = fillsB * ba;
                        gbAlphaB = fillsG * ba;
                        rbAlphaB = fillsR * ba;
                        aaMAlphaB = fillsA * ba;
                        bb = (byte)((fillsB == 0 || bbAlphaB + bbAlphaA <= aaMAlphaB ? fillsB * maskAlpha + bb * fillsAlpha : System.Math.Min(fillsA * (bbAlphaB + bbAlphaA - aaMAlphaB) / fillsB + fillsB * maskAlpha + bb * fillsAlpha + 0xff, 0xffff)) >> 8);
                        gb = (byte)((fillsG == 0 || gbAlphaB + gbAlphaA <= aaMAlphaB ? fillsG * maskAlpha + gb * fillsAlpha : System.Math.Min(fillsA * (gbAlphaB + gbAlphaA - aaMAlphaB) / fillsG + fillsG * maskAlpha + gb * fillsAlpha + 0xff, 0xffff)) >> 8);
                        rb = (byte)((fillsR == 0 || rbAlphaB + rbAlphaA <= aaMAlphaB ? fillsR * maskAlpha + rb * fillsAlpha : System.Math.Min(fillsA * (rbAlphaB + rbAlphaA - aaMAlphaB) / fillsR + fillsR * maskAlpha + rb * fillsAlpha + 0xff, 0xffff)) >> 8);
                        ba = (byte)(fillsA + ba - ((fillsA * ba + 0xff) >> 8));
                        syncObjectHandle[firstNode + 4 * fillIndex] = rb;
                        syncObjectHandle[firstNode + 4 * fillIndex + 1] = gb;
                        syncObjectHandle[firstNode + 4 * fillIndex + 2] = bb;
                        syncObjectHandle[firstNode + 4 * fillIndex + 3] = ba;
                    }
                }
            }
        }

        /// <summary>
        /// Three-byte RGB destination with no stored alpha. Because ba stays 255, maskAlpha is 0,
        /// the s*(255-Da) term drops out, and no alpha byte is written. Destination pixel i starts
        /// at firstNode + 3*i, while the source is still four-byte RGBA at nodeID + 4*i.
        /// </summary>
        internal override void DeployDatabase(byte[] syncObjectHandle, int firstNode, int nodeInstance, byte[] handlerID, int nodeID, byte[] lastCaption, int optionsLength)
        {
            byte ba = 0xff;
            byte rb, gb, bb;
            byte fillsA, fillsR, fillsG, fillsB;
            byte maskAlpha, fillsAlpha;
            int rbAlphaB;
            int gbAlphaB;
            int bbAlphaB;
            int rbAlphaA;
            int gbAlphaA;
            int bbAlphaA;
            int aaMAlphaB;
            for (int fillIndex = 0; fillIndex < nodeInstance; fillIndex++)
            {
                if (lastCaption[optionsLength + fillIndex] != 0)
                {
                    fillsR = handlerID[nodeID + 4 * fillIndex];
                    fillsG = handlerID[nodeID + 4 * fillIndex + 1];
                    fillsB = handlerID[nodeID + 4 * fillIndex + 2];
                    fillsA = handlerID[nodeID + 4 * fillIndex + 3];
                    if (lastCaption[optionsLength + fillIndex] < 255)
                        fillsA = (byte)((fillsA * lastCaption[optionsLength + fillIndex] + 255) >> 8);
                    if (fillsA != 0)
                    {
                        rb = syncObjectHandle[firstNode + 3 * fillIndex];
                        gb = syncObjectHandle[firstNode + 3 * fillIndex + 1];
                        bb = syncObjectHandle[firstNode + 3 * fillIndex + 2];
                        maskAlpha = (byte)(255 - ba);
                        fillsAlpha = (byte)(255 - fillsA);
                        bbAlphaA = bb * fillsA;
                        gbAlphaA = gb * fillsA;
                        rbAlphaA = rb * fillsA;
                        bbAlphaB = fillsB * ba;
                        gbAlphaB = fillsG * ba;
                        rbAlphaB = fillsR * ba;
                        aaMAlphaB = fillsA * ba;
                        // With Da fixed at 255 the test becomes s*255 + d*Sa <= Sa*255. For s =
                        // 100, Sa = 200, d = 50 it reads 35500 <= 51000, so the channel becomes
                        // (50*55) >> 8 = 10.
                        bb = (byte)((bbAlphaB + bbAlphaA <= aaMAlphaB ? fillsB * maskAlpha + bb * fillsAlpha : fillsA * (bbAlphaB + bbAlphaA - aaMAlphaB) / fillsB + fillsB * maskAlpha + bb * fillsAlpha + 0xff) >> 8);
                        gb = (byte)((gbAlphaB + gbAlphaA <= aaMAlphaB ? fillsG * maskAlpha + gb * fillsAlpha : fillsA * (gbAlphaB + gbAlphaA - aaMAlphaB) / fillsG + fillsG * maskAlpha + gb * fillsAlpha + 0xff) >> 8);
                        rb = (byte)((rbAlphaB + rbAlphaA <= aaMAlphaB ? fillsR * maskAlpha + rb * fillsAlpha : fillsA * (rbAlphaB + rbAlphaA - aaMAlphaB) / fillsR + fillsR * maskAlpha + rb * fillsAlpha + 0xff) >> 8);
                        syncObjectHandle[firstNode + 3 * fillIndex] = rb;
                        syncObjectHandle[firstNode + 3 * fillIndex + 1] = gb;
                        syncObjectHandle[firstNode + 3 * fillIndex + 2] = bb;
                    }
                }
            }
        }

        /// <summary>
        /// Solid color into RGB bytes. When the mask is partial, red, green and blue are scaled by
        /// it along with alpha, so a red of 200 under mask 128 becomes (25600 + 255) &gt;&gt; 8 =
        /// 100 before blending. The other solid overloads scale alpha only.
        /// </summary>
        internal override void DeployDatabase(byte[] syncObjectHandle, int firstNode, int nodeInstance, int handlerID, byte[] nodeID, int lastCaption)
        {
            byte ba = 0xff;
            byte rb, gb, bb;
            byte fillsA, fillsR, fillsG, fillsB;
            byte maskAlpha, fillsAlpha;
            int rbAlphaB;
            int gbAlphaB;
            int bbAlphaB;
            int rbAlphaA;
            int gbAlphaA;
            int bbAlphaA;
            int aaMAlphaB;

            for (int fillIndex = 0; fillIndex < nodeInstance; fillIndex++)
            {
                if (nodeID[lastCaption + fillIndex] != 0)
                {
                    // All four components are reloaded for each pixel because the partial-mask
                    // branch overwrites them.
                    fillsR = (byte)((handlerID >> 16) & 0xff);
                    fillsG = (byte)((handlerID >> 8) & 0xff);
                    fillsB = (byte)(handlerID & 0xff);
                    fillsA = (byte)((handlerID >> 24) & 0xff);
                    if (nodeID[lastCaption + fillIndex] < 255) {
                        fillsR = (byte)((fillsR * nodeID[lastCaption + fillIndex] + 255) >> 8);
                        fillsG = (byte)((fillsG * nodeID[lastCaption + fillIndex] + 255) >> 8);
                        fillsB = (byte)((fillsB * nodeID[lastCaption + fillIndex] + 255) >> 8);
                        fillsA = (byte)((fillsA * nodeID[lastCaption + fillIndex] + 255) >> 8);
                    }
                    if (fillsA != 0)
                    {
                        rb = syncObjectHandle[firstNode + 3 * fillIndex];
                        gb = syncObjectHandle[firstNode + 3 * fillIndex + 1];
                        bb = syncObjectHandle[firstNode + 3 * fillIndex + 2];
                        maskAlpha = (byte)(255 - ba);
                        fillsAlpha = (byte)(255 - fillsA);
                        bbAlphaA = bb * fillsA;
                        gbAlphaA = gb * fillsA;
                        rbAlphaA = rb * fillsA;
                        bbAlphaB = fillsB * ba;
                        gbAlphaB = fillsG * ba;
                        rbAlphaB = fillsR * ba;
                        aaMAlphaB = fillsA * ba;
                        bb = (byte)((bbAlphaB + bbAlphaA <= aaMAlphaB ? fillsB * maskAlpha + bb * fillsAlpha : fillsA * (bbAlphaB + bbAlphaA - aaMAlphaB) / fillsB + fillsB * maskAlpha + bb * fillsAlpha + 0xff) >> 8);
                        gb = (byte)((gbAlphaB + gbAlphaA <= aaMAlphaB ? fillsG * maskAlpha + gb * fillsAlpha : fillsA * (gbAlphaB + gbAlphaA - aaMAlphaB) / fillsG + fillsG * maskAlpha + gb * fillsAlpha + 0xff) >> 8);
                        rb = (byte)((rbAlphaB + rbAlphaA <= aaMAlphaB ? fillsR * maskAlpha + rb * fillsAlpha : fillsA * (rbAlphaB + rbAlphaA - aaMAlphaB) / fillsR + fillsR * maskAlpha + rb * fillsAlpha + 0xff) >> 8);
                        syncObjectHandle[firstNode + 3 * fillIndex] = rb;
                        syncObjectHandle[firstNode + 3 * fillIndex + 1] = gb;
                        syncObjectHandle[firstNode + 3 * fillIndex + 2] = bb;
                    }
                }
            }
        }

        /// <summary>
        /// One-byte destination treated as opaque (ba is 255), with a two-byte source per pixel.
        /// fillsA takes the first byte as the source value and fillsR the second as its alpha, and
        /// only fillsR is scaled by the mask. The destination value sits at firstNode + i and the
        /// source pair at nodeID + 2*i.
        /// </summary>
        internal override void CloneDirectory(byte[] syncObjectHandle, int firstNode, int nodeInstance, byte[] handlerID, int nodeID, byte[] lastCaption, int optionsLength)
        {
            byte ba = 0xff;
            byte ra, fillsA, fillsR;
            byte maskAlpha, fillsAlpha;
            int rgbAlphaA;
            int rbAlphaA;
            int aaMAlphaB;
            for (int fillIndex = 0; fillIndex < nodeInstance; fillIndex++)
            {
                if (lastCaption[optionsLength + fillIndex] != 0)
                {
                    fillsA = handlerID[nodeID + 2 * fillIndex];
                    fillsR = handlerID[nodeID + 2 * fillIndex + 1];
                    if (lastCaption[optionsLength + fillIndex] < 255)
                        fillsR = (byte)((fillsR * lastCaption[optionsLength + fillIndex] + 255) >> 8);
                    if (fillsR != 0)
                    {
                        ra = syncObjectHandle[firstNode + fillIndex];
                        maskAlpha = (byte)(255 - ba);
                        fillsAlpha = (byte)(255 - fillsR);
                        // Same rule as the color channels, with d = ra, s = fillsA, Sa = fillsR
                        // and Da = 255. Thus rgbAlphaA is d*Sa, rbAlphaA is s*255 and aaMAlphaB is
                        // Sa*255.
                        rgbAlphaA = ra * fillsR;
                        rbAlphaA = fillsA * ba;
                        aaMAlphaB = fillsR * ba;
                        // Because maskAlpha is 0, the plain case reduces to d*(255-Sa) >> 8. For
                        // example, s = 0, d = 200, Sa = 128 passes the test (25600 <= 32640) and
                        // gives (200*127) >> 8 = 99.
                        ra = (byte)((rbAlphaA + rgbAlphaA <= aaMAlphaB ? fillsA * maskAlpha + ra * fillsAlpha : fillsR * (rbAlphaA + rgbAlphaA - aaMAlphaB) / fillsA + fillsA * maskAlpha + ra * fillsAlpha + 0xff) >> 8);
                        syncObjectHandle[firstNode + fillIndex] = ra;
                    }
                }
            }
        }

        /// <summary>
        /// Solid version for one-byte destinations. The low byte of handlerID is the value (fillsA,
        /// read once) and bits 8–15 are its alpha (fillsR). The alpha is reloaded for each pixel
        /// because the mask step overwrites it.
        /// </summary>
        internal override void CloneDirectory(byte[] syncObjectHandle, int firstNode, int nodeInstance, int handlerID, byte[] nodeID, int lastCaption)
        {
            byte ba = 0xff;
            byte ra;
            byte fillsR;
            byte fillsA = (byte)(handlerID & 0xff);
            byte maskAlpha, fillsAlpha;
            int rgbAlphaA;
            int rbAlphaA;
            int aaMAlphaB;
            for (int fillIndex = 0; fillIndex < nodeInstance; fillIndex++)
            {
                if (nodeID[lastCaption + fillIndex] != 0)
                {
                    fillsR = (byte)((handlerID >> 8) & 0xff);
                    if (nodeID[lastCaption + fillIndex] < 255)
                        fillsR = (byte)((fillsR * nodeID[lastCaption + fillIndex] + 255) >> 8);
                    if (fillsR != 0)
                    {
                        ra = syncObjectHandle[firstNode + fillIndex];
                        maskAlpha = (byte)(255 - ba);
                        fillsAlpha = (byte)(255 - fillsR);
                        rgbAlphaA = ra * fillsR;
                        rbAlphaA = fillsA * ba;
                        aaMAlphaB = fillsR * ba;
                        ra = (byte)((rbAlphaA + rgbAlphaA <= aaMAlphaB ? fillsA * maskAlpha + ra * fillsAlpha : fillsR * (rbAlphaA + rgbAlphaA - aaMAlphaB) / fillsA + fillsA * maskAlpha + ra * fillsAlpha + 0xff) >> 8);
                        syncObjectHandle[firstNode + fillIndex] = ra;
                    }
                }
            }
        }

        /// <summary>
        /// Two-byte destination of value then alpha at firstNode + 2*i, with the same two-byte
        /// source layout as CloneDirectory. Unlike that method, it reads the destination alpha and
        /// writes back an updated one.
        /// </summary>
        internal override void Register(byte[] syncObjectHandle, int firstNode, int nodeInstance, byte[] handlerID, int nodeID, byte[] lastCaption, int optionsLength)
        {
            byte ba, ra, fillsA, fillsR;
            byte maskAlpha, fillsAlpha;
            int rgbAlphaA;
            int rbAlphaA;
            int aaMAlphaB;
            for (int fillIndex = 0; fillIndex < nodeInstance; fillIndex++)
            {
                if (lastCaption[optionsLength + fillIndex] != 0)
                {
                    fillsA = handlerID[nodeID + 2 * fillIndex];
                    fillsR = handlerID[nodeID + 2 * fillIndex + 1];
                    if (lastCaption[optionsLength + fillIndex] < 255)
                        fillsR = (byte)((fillsR * lastCaption[optionsLength + fillIndex] + 255) >> 8);
                    if (fillsR != 0)
                    {
                        ra = syncObjectHandle[firstNode + 2 * fillIndex];
                        ba = syncObjectHandle[firstNode + 2 * fillIndex + 1];
                        maskAlpha = (byte)(255 - ba);
                        fillsAlpha = (byte)(255 - fillsR);
                        rgbAlphaA = ra * fillsR;
                        rbAlphaA = fillsA * ba;
                        aaMAlphaB = fillsR * ba;
                        ra = (byte)((fillsA == 0 || rbAlphaA + rgbAlphaA <= aaMAlphaB ? fillsA * maskAlpha + ra * fillsAlpha : System.Math.Min(fillsR * (rbAlphaA + rgbAlphaA - aaMAlphaB) / fillsA + fillsA * maskAlpha + ra * fillsAlpha + 0xff, 0xffff)) >> 8);
                        // Uses the old ba, which the value line above still needed, so this update
                        // must stay after it. Sa = 128 over Da = 128 gives 192.
                        ba = (byte)(fillsR + ba - ((fillsR * ba + 0xff) >> 8));
                        syncObjectHandle[firstNode + 2 * fillIndex] = ra;
                        syncObjectHandle[firstNode + 2 * fillIndex + 1] = ba;
                    }
                }
            }
        }

        /// <summary>
        /// Solid two-byte version: the 0xff given to ba is replaced by the destination alpha read
        /// for each pixel, before any use.
        /// </summary>
        internal override void Register(byte[] syncObjectHandle, int firstNode, int nodeInstance, int handlerID, byte[] nodeID, int lastCaption)
        {
            byte ba = 0xff;
            byte ra;
            byte fillsR;
            byte fillsA = (byte)(handlerID & 0xff);
            byte maskAlpha, fillsAlpha;
            int rgbAlphaA;
            int rbAlphaA;
            int aaMAlphaB;
            for (int fillIndex = 0; fillIndex < nodeInstance; fillIndex++)
            {
                if (nodeID[lastCaption + fillIndex] != 0)
                {
                    fillsR = (byte)((handlerID >> 8) & 0xff);
                    if (nodeID[lastCaption + fillIndex] < 255)
                        fillsR = (byte)((fillsR * nodeID[lastCaption + fillIndex] + 255) >> 8);
                    if (fillsR != 0)
                    {

                        ra = syncObjectHandle[firstNode + 2 * fillIndex];
                        ba = syncObjectHandle[firstNode + 2 * fillIndex + 1];
                        maskAlpha = (byte)(255 - ba);
                        fillsAlpha = (byte)(255 - fillsR);
                        rgbAlphaA = ra * fillsR;
                        rbAlphaA = fillsA * ba;
                        aaMAlphaB = fillsR * ba;
                        ra = (byte)((fillsA == 0 || rbAlphaA + rgbAlphaA <= aaMAlphaB ? fillsA * maskAlpha + ra * fillsAlpha : System.Math.Min(fillsR * (rbAlphaA + rgbAlphaA - aaMAlphaB) / fillsA + fillsA * maskAlpha + ra * fillsAlpha + 0xff, 0xffff)) >> 8);
                        ba = (byte)(fillsR + ba - ((fillsR * ba + 0xff) >> 8));
                        syncObjectHandle[firstNode + 2 * fillIndex] = ra;
                        syncObjectHandle[firstNode + 2 * fillIndex + 1] = ba;
                    }
                }
            }
        }
    }
}
