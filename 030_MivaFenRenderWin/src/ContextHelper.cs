/*
 * Composites pixels with straight (not premultiplied) source-over blending, done in double
 * precision, as overrides of the ToolboxCollection operations. Each method walks wrapperCount
 * pixels of the destination array lastFont from offset lastPath and changes them in place. The
 * source is either an array read from its own offset or a single packed int color. The source
 * alpha is scaled by a per-pixel weight byte: wrapperMap in the array overloads, handlerHandle in
 * the single-color ones. Pixel layouts differ by overload: packed ints with alpha in bits 24–31,
 * 4-byte R,G,B,A, 3-byte R,G,B, 2-byte value-plus-alpha, and 1-byte value. Byte casts truncate the
 * results rather than round them.
 */
namespace MivaFen.Render.Win
{
    internal class ContextHelper : ToolboxCollection
    {
        public ContextHelper()
        {
        }

        /// <summary>
        /// Blends packed int source pixels onto packed int destination pixels. There is no separate
        /// test for a zero weight: a zero weight makes the masked alpha 0, so the pixel is skipped
        /// by the srcA check below.
        /// </summary>
        internal override void InsertMethod(int[] lastFont, int lastPath, int wrapperCount, int[] propStoreHeader, int handlerHandle, byte[] wrapperMap, int rootUrl)
        {
            for (int i = 0; i < wrapperCount; ++i)
            {
                // (a·w + 255) >> 8 rounds up. It is 0 only when a or w is 0, and 255 only when
                // both are 255. For example, a = 128 and w = 128 give (16384 + 255) >> 8 = 64.
                var srcA = (byte)(((propStoreHeader[handlerHandle + i] >> 24) & 0xff) * wrapperMap[rootUrl + i] + 0xff >> 8);

                if (srcA != 0)
                {
                    // Full masked alpha can only come from a source pixel whose own alpha is 255,
                    // so copying that pixel whole is the exact blend result.
                    if (srcA == 0xff)
                    {
                        lastFont[lastPath + i] = propStoreHeader[handlerHandle + i];
                    }
                    else
                    {
                        var srcR = (byte)((propStoreHeader[handlerHandle + i] >> 16) & 0xff);
                        var srcG = (byte)((propStoreHeader[handlerHandle + i] >> 8) & 0xff);
                        var srcB = (byte)(propStoreHeader[handlerHandle + i] & 0xff);

                        var dstA = (byte)((lastFont[lastPath + i] >> 24) & 0xff);
                        var dstR = (byte)((lastFont[lastPath + i] >> 16) & 0xff);
                        var dstG = (byte)((lastFont[lastPath + i] >> 8) & 0xff);
                        var dstB = (byte)(lastFont[lastPath + i] & 0xff);

                        // do a saturating add of src * alpha and dest * (1 - alpha)
                        double srcAFraction = srcA / 255.0;

                        // An opaque destination keeps alpha 255 and uses srcA/255 directly as the
                        // colour weight. Otherwise the output alpha is s + d − s·d, which cannot
                        // be zero because s > 0. Dividing the weight by it makes a transparent
                        // destination take the source colour exactly: d = 0 gives out = s and
                        // weight s/s = 1.
                        if (dstA != 0xff)
                        {
                            // both src and dst need to be processed
                            double dstAFraction = dstA / 255.0;

                            // calculate the target alpha
                            double outAFraction =
                                srcAFraction + dstAFraction - srcAFraction * dstAFraction;

                            // The cast truncates, so an output alpha of 0.999 stores 254, not 255.
                            dstA = (byte)(outAFraction * 255.0);

                            // calculate the source coefficient
                            srcAFraction /= outAFraction;
                        }

                        // The coefficient is at most 1, so each channel below is a convex mix of
                        // destination and source and stays within 0–255.
                        var oneMinusSrcAFraction = 1.0 - srcAFraction;

                        // For example, weight 0.2 over an opaque destination mixes 100 and 200 to
                        // about 120; the cast may truncate that to 119.
                        dstB = (byte)(dstB * oneMinusSrcAFraction + srcB * srcAFraction);
                        dstG = (byte)(dstG * oneMinusSrcAFraction + srcG * srcAFraction);
                        dstR = (byte)(dstR * oneMinusSrcAFraction + srcR * srcAFraction);

                        lastFont[lastPath + i] =
                            (dstA << 24) +
                            (dstR << 16) +
                            (dstG << 8) +
                            dstB;
                    }
                }
            }
        }

        /// <summary>
        /// Same blend for a single packed color drawn through the weights in handlerHandle starting
        /// at wrapperMap. The color channels are unpacked once before the loop, and only the alpha
        /// is rescaled for each pixel.
        /// </summary>
        internal override void InsertMethod(int[] lastFont, int lastPath, int wrapperCount, int propStoreHeader, byte[] handlerHandle, int wrapperMap)
        {
            byte dstA, dstR, dstG, dstB;
            byte srcA;
            byte srcR = (byte)((propStoreHeader >> 16) & 0xff);
            byte srcG = (byte)((propStoreHeader >> 8) & 0xff);
            byte srcB = (byte)(propStoreHeader & 0xff);

            for (int i = 0; i < wrapperCount; ++i)
            {
                // A zero weight or a zero color alpha yields 0 here and leaves the pixel
                // unchanged.
                srcA = (byte)(((propStoreHeader >> 24) & 0xff) * handlerHandle[wrapperMap + i] + 0xff >> 8);

                if (srcA != 0)
                {
                    if (srcA == 0xff)
                    {
                        // Full alpha writes the packed color itself, whose alpha byte is then 255.
                        lastFont[lastPath + i] = propStoreHeader;
                    }
                    else
                    {
                        dstA = (byte)((lastFont[lastPath + i] >> 24) & 0xff);
                        dstR = (byte)((lastFont[lastPath + i] >> 16) & 0xff);
                        dstG = (byte)((lastFont[lastPath + i] >> 8) & 0xff);
                        dstB = (byte)(lastFont[lastPath + i] & 0xff);

                        // do a saturating add of src * alpha and dest * (1 - alpha)
                        double srcAFraction = srcA / 255.0;

                        if (dstA != 0xff)
                        {
                            // both src and dst need to be processed
                            double dstAFraction = dstA / 255.0;

                            // calculate the target alpha
                            double outAFraction =
                                srcAFraction + dstAFraction - srcAFraction * dstAFraction;

                            dstA = (byte)(outAFraction * 255.0);

                            // calculate the source coefficient
                            srcAFraction /= outAFraction;
                        }

                        var oneMinusSrcAFraction = 1.0 - srcAFraction;

                        dstB = (byte)(dstB * oneMinusSrcAFraction + srcB * srcAFraction);
                        dstG = (byte)(dstG * oneMinusSrcAFraction + srcG * srcAFraction);
                        dstR = (byte)(dstR * oneMinusSrcAFraction + srcR * srcAFraction);

                        lastFont[lastPath + i] =
                            (dstA << 24) +
                            (dstR << 16) +
                            (dstG << 8) +
                            dstB;
                    }
                }
            }
        }

        /// <summary>
        /// Blends 4-byte R,G,B,A source pixels onto 4-byte destination pixels. There is no opaque
        /// shortcut. The weight w·a/255/255 is formed from an integer product and then divided in
        /// double, so w = 255 and a = 255 give exactly 1.0 and the destination channels become the
        /// source channels.
        /// </summary>
        internal override void InsertMethod(byte[] lastFont, int lastPath, int wrapperCount, byte[] propStoreHeader, int handlerHandle, byte[] wrapperMap, int rootUrl)
        {
            for (int i = 0; i < wrapperCount; ++i)
            {
                if (wrapperMap[rootUrl + i] == 0)
                {
                    continue;
                }

                // Source alpha is tested before weighting. Because both it and the weight are
                // nonzero, the fraction is positive and the output alpha divisor below cannot be
                // zero.
                var srcA = propStoreHeader[handlerHandle + 4 * i + 3];

                if (srcA != 0)
                {
                    var srcR = propStoreHeader[handlerHandle + 4 * i];
                    var srcG = propStoreHeader[handlerHandle + 4 * i + 1];
                    var srcB = propStoreHeader[handlerHandle + 4 * i + 2];

                    var dstR = lastFont[lastPath + 4 * i];
                    var dstG = lastFont[lastPath + 4 * i + 1];
                    var dstB = lastFont[lastPath + 4 * i + 2];
                    var dstA = lastFont[lastPath + 4 * i + 3];

                    // do a saturating add of src * alpha and dest * (1 - alpha)
                    var srcAFraction = wrapperMap[rootUrl + i] * srcA  / 255.0 / 255.0;

                    // Dest alpha 255 skips the alpha update, so an opaque destination stays opaque
                    // and the fraction is used unchanged.
                    if (dstA != 0xff)
                    {
                        // both src and dst need to be processed
                        var dstAFraction = dstA / 255.0;

                        // calculate the target alpha
                        var outAFraction =
                            srcAFraction + dstAFraction - srcAFraction * dstAFraction;

                        dstA = (byte)(outAFraction * 255.0);

                        // calculate the source coefficient
                        srcAFraction /= outAFraction;
                    }

                    var oneMinusSrcAFraction = 1.0 - srcAFraction;

                    dstB = (byte)(dstB * oneMinusSrcAFraction + srcB * srcAFraction);
                    dstG = (byte)(dstG * oneMinusSrcAFraction + srcG * srcAFraction);
                    dstR = (byte)(dstR * oneMinusSrcAFraction + srcR * srcAFraction);

                    lastFont[lastPath + 4 * i] = dstR;
                    lastFont[lastPath + 4 * i + 1] = dstG;
                    lastFont[lastPath + 4 * i + 2] = dstB;
                    lastFont[lastPath + 4 * i + 3] = dstA;
                }
            }
        }

        /// <summary>
        /// Blends a single packed color onto 4-byte R,G,B,A pixels. The 0xff color is unpacked
        /// once, and the color alpha is re-read for each pixel because srcA is overwritten by the
        /// weighting.
        /// </summary>
        internal override void InsertMethod(byte[] lastFont, int lastPath, int wrapperCount, int propStoreHeader, byte[] handlerHandle, int wrapperMap)
        {
            byte dstA, dstR, dstG, dstB;
            byte srcA;

            byte srcR = (byte)((propStoreHeader >> 16) & 0xff);
            byte srcG = (byte)((propStoreHeader >> 8) & 0xff);
            byte srcB = (byte)(propStoreHeader & 0xff);

            for (int i = 0; i < wrapperCount; ++i)
            {
                if (handlerHandle[wrapperMap + i] == 0)
                {
                    continue;
                }

                srcA = (byte)((propStoreHeader >> 24) & 0xff);

                if (srcA != 0)
                {
                    // Rounding up keeps the result at least 1 when both the color alpha and the
                    // weight are nonzero. For example, alpha 1 and weight 1 give (1 + 255) >> 8 =
                    // 1.
                    srcA = (byte)(srcA * handlerHandle[wrapperMap + i] + 0xff >> 8);

                    // Reaching 255 needs both the color alpha and the weight at 255. The color
                    // channels and alpha 255 are then written without reading the destination.
                    if (srcA == 0xff)
                    {
                        lastFont[lastPath + 4 * i] = srcR;
                        lastFont[lastPath + 4 * i + 1] = srcG;
                        lastFont[lastPath + 4 * i + 2] = srcB;
                        lastFont[lastPath + 4 * i + 3] = srcA;
                        continue;
                    }

                    dstR = lastFont[lastPath + 4 * i];
                    dstG = lastFont[lastPath + 4 * i + 1];
                    dstB = lastFont[lastPath + 4 * i + 2];
                    dstA = lastFont[lastPath + 4 * i + 3];

                    // do a saturating add of src * alpha and dest * (1 - alpha)
                    var srcAFraction = srcA / 255.0;

                    if (dstA != 0xff)
                    {
                        // both src and dst need to be processed
                        var dstAFraction = dstA / 255.0;

                        // calculate the target alpha
                        var outAFraction =
                            srcAFraction + dstAFraction - srcAFraction * dstAFraction;

                        dstA = (byte)(outAFraction * 255.0);

                        // calculate the source coefficient
                        srcAFraction /= outAFraction;
                    }

                    var oneMinusSrcAFraction = 1.0 - srcAFraction;

                    dstB = (byte)(dstB * oneMinusSrcAFraction + srcB * srcAFraction);
                    dstG = (byte)(dstG * oneMinusSrcAFraction + srcG * srcAFraction);
                    dstR = (byte)(dstR * oneMinusSrcAFraction + srcR * srcAFraction);

                    lastFont[lastPath + 4 * i] = dstR;
                    lastFont[lastPath + 4 * i + 1] = dstG;
                    lastFont[lastPath + 4 * i + 2] = dstB;
                    lastFont[lastPath + 4 * i + 3] = dstA;
                }
            }
        }

        /// <summary>
        /// Source pixels are 2 bytes (value, alpha); destination pixels are 1 byte with no alpha.
        /// The destination value is only mixed toward the source value by w·a/65025, with no alpha
        /// bookkeeping. For example, w = 255 and a = 51 give a weight of 0.2.
        /// </summary>
        internal override void ConnectActivity(byte[] lastFont, int lastPath, int wrapperCount, byte[] propStoreHeader, int handlerHandle, byte[] wrapperMap, int rootUrl)
        {
            for (int i = 0; i < wrapperCount; ++i)
            {
                if (wrapperMap[rootUrl + i] == 0)
                {
                    continue;
                }

                // Alpha is the second byte of each source pair, and the value is the first byte.
                var srcA = propStoreHeader[handlerHandle + 2 * i + 1];

                if (srcA != 0)
                {
                    var srcR = propStoreHeader[handlerHandle + 2 * i];
                    var dstR = lastFont[lastPath + i];

                    // do a saturating add of src * alpha and dest * (1 - alpha)
                    var srcRFraction = wrapperMap[rootUrl + i] * srcA  / 255.0 / 255.0;

                    var oneMinussrcRFraction = 1.0 - srcRFraction;

                    dstR = (byte)(dstR * oneMinussrcRFraction + srcR * srcRFraction);

                    lastFont[lastPath + i] = dstR;
                }
            }
        }

        /// <summary>
        /// Single-value variant for 1-byte destinations. Bits 8–15 of the packed int, held in srcR,
        /// are the alpha multiplied by the per-pixel weight. The low byte, held in srcA, is the
        /// value that is blended in.
        /// </summary>
        internal override void ConnectActivity(byte[] lastFont, int lastPath, int wrapperCount, int propStoreHeader, byte[] handlerHandle, int wrapperMap)
        {
            var srcR = (byte)((propStoreHeader >> 8) & 0xff);
            var srcA = (byte)(propStoreHeader & 0xff);

            for (int i = 0; i < wrapperCount; ++i)
            {
                // A zero in bits 8–15 leaves every pixel unchanged, and so does a zero per-pixel
                // weight.
                if (handlerHandle[wrapperMap + i] == 0 || srcR == 0)
                {
                    continue;
                }

                var dstR = lastFont[lastPath + i];

                // do a saturating add of src * alpha and dest * (1 - alpha)
                double srcRFraction = handlerHandle[wrapperMap + i] * srcR  / 255.0 / 255.0;

                var oneMinussrcRFraction = 1.0 - srcRFraction;

                dstR = (byte)(dstR * oneMinussrcRFraction + srcA * srcRFraction);

                lastFont[lastPath + i] = dstR;
            }
        }

        /// <summary>
        /// Blends a 2-byte value-plus-alpha source onto a 2-byte value-plus-alpha destination. It
        /// uses the same output-alpha formula and weight division as the 4-byte overload, so a
        /// destination with alpha 0 takes the source value exactly.
        /// </summary>
        internal override void RegisterClient(byte[] lastFont, int lastPath, int wrapperCount, byte[] propStoreHeader, int handlerHandle, byte[] wrapperMap, int rootUrl)
        {
            for (int i = 0; i < wrapperCount; ++i)
            {
                if (wrapperMap[rootUrl + i] == 0)
                {
                    continue;
                }

                var srcA = propStoreHeader[handlerHandle + 2 * i + 1];

                if (srcA != 0)
                {
                    var srcR = propStoreHeader[handlerHandle + 2 * i];

                    var dstR = lastFont[lastPath + 2 * i];
                    var dstA = lastFont[lastPath + 2 * i + 1];

                    // do a saturating add of src * alpha and dest * (1 - alpha)
                    var srcRFraction = wrapperMap[rootUrl + i] * srcA / 255.0 / 255.0;

                    // The weight is positive here, so the output alpha cannot be zero when it is
                    // used as a divisor.
                    if (dstA != 0xff)
                    {
                        // both src and dst need to be processed
                        var dstAFraction = dstA / 255.0;

                        // calculate the target alpha
                        var outAFraction =
                            srcRFraction + dstAFraction - srcRFraction * dstAFraction;

                        dstA = (byte)(outAFraction * 255.0);

                        // calculate the source coefficient
                        srcRFraction /= outAFraction;
                    }

                    var oneMinussrcRFraction = 1.0 - srcRFraction;

                    dstR = (byte)(dstR * oneMinussrcRFraction + srcR * srcRFraction);

                    lastFont[lastPath + 2 * i] = dstR;
                    lastFont[lastPath + 2 * i + 1] = dstA;
                }
            }
        }

        /// <summary>
        /// Single packed value onto 2-byte value-plus-alpha destinations, with the same bit roles
        /// as the 1-byte variant. The destination alpha grows by the weighted bits 8–15, while the
        /// value moves toward the low byte.
        /// </summary>
        internal override void RegisterClient(byte[] lastFont, int lastPath, int wrapperCount, int propStoreHeader, byte[] handlerHandle, int wrapperMap)
        {
            byte dstA;
            var srcR = (byte)((propStoreHeader >> 8) & 0xff);
            var srcA = (byte)(propStoreHeader & 0xff);

            for (int i = 0; i < wrapperCount; ++i)
            {
                if (handlerHandle[wrapperMap + i] == 0 || srcR == 0)
                {
                    continue;
                }

                var dstR = lastFont[lastPath + 2 * i];
                dstA = lastFont[lastPath + 2 * i + 1];

                // do a saturating add of src * alpha and dest * (1 - alpha)
                var srcRFraction = handlerHandle[wrapperMap + i] * srcR / 255.0 / 255.0;

                if (dstA != 0xff)
                {
                    // both src and dst need to be processed
                    var dstAFraction = dstA / 255.0;

                    // calculate the target alpha
                    var outAFraction =
                        srcRFraction + dstAFraction - srcRFraction * dstAFraction;

                    dstA = (byte)(outAFraction * 255.0);

                    // calculate the source coefficient
                    srcRFraction /= outAFraction;
                }

                var oneMinussrcRFraction = 1.0 - srcRFraction;

                // The value mixed in is the low byte held in srcA; the weight came from srcR.
                dstR = (byte)(dstR * oneMinussrcRFraction + srcA * srcRFraction);

                lastFont[lastPath + 2 * i] = dstR;
                lastFont[lastPath + 2 * i + 1] = dstA;
            }
        }

        /// <summary>
        /// Blends a 4-byte R,G,B,A source onto a 3-byte R,G,B destination. Source offsets step by 4
        /// and destination offsets by 3. With no destination alpha, each channel is a plain mix by
        /// w·a/65025.
        /// </summary>
        internal override void OrderDockingPane(byte[] lastFont, int lastPath, int wrapperCount, byte[] propStoreHeader, int handlerHandle, byte[] wrapperMap, int rootUrl)
        {
            for (int i = 0; i < wrapperCount; ++i)
            {
                if (wrapperMap[rootUrl + i] == 0)
                {
                    continue;
                }

                var srcA = propStoreHeader[handlerHandle + 4 * i + 3];

                if (srcA != 0)
                {
                    var srcR = propStoreHeader[handlerHandle + 4 * i];
                    var srcG = propStoreHeader[handlerHandle + 4 * i + 1];
                    var srcB = propStoreHeader[handlerHandle + 4 * i + 2];

                    var dstR = lastFont[lastPath + 3 * i];
                    var dstG = lastFont[lastPath + 3 * i + 1];
                    var dstB = lastFont[lastPath + 3 * i + 2];

                    // do a saturating add of src * alpha and dest * (1 - alpha)
                    var srcRFraction = wrapperMap[rootUrl + i] * srcA / 255.0 / 255.0;

                    var oneMinussrcRFraction = 1.0 - srcRFraction;

                    dstB = (byte)(dstB * oneMinussrcRFraction + srcB * srcRFraction);
                    dstG = (byte)(dstG * oneMinussrcRFraction + srcG * srcRFraction);
                    dstR = (byte)(dstR * oneMinussrcRFraction + srcR * srcRFraction);

                    lastFont[lastPath + 3 * i] = dstR;
                    lastFont[lastPath + 3 * i + 1] = dstG;
                    lastFont[lastPath + 3 * i + 2] = dstB;
                }
            }
        }

        /// <summary>
        /// Blends a single packed color onto 3-byte R,G,B pixels. The weight is the per-pixel byte
        /// times the color alpha, divided by 65025. The color channels are unpacked once before the
        /// loop.
        /// </summary>
        internal override void OrderDockingPane(byte[] lastFont, int lastPath, int wrapperCount, int propStoreHeader, byte[] handlerHandle, int wrapperMap)
        {
            byte srcA;
            byte srcR = (byte)((propStoreHeader >> 16) & 0xff);
            byte srcG = (byte)((propStoreHeader >> 8) & 0xff);
            byte srcB = (byte)(propStoreHeader & 0xff);

            for (int i = 0; i < wrapperCount; ++i)
            {
                if (handlerHandle[wrapperMap + i] == 0)
                {
                    continue;
                }

                srcA = (byte)((propStoreHeader >> 24) & 0xff);

                if (srcA != 0)
                {
                    var dstR = lastFont[lastPath + 3 * i];
                    var dstG = lastFont[lastPath + 3 * i + 1];
                    var dstB = lastFont[lastPath + 3 * i + 2];

                    // do a saturating add of src * alpha and dest * (1 - alpha)
                    double srcRFraction = handlerHandle[wrapperMap + i] * srcA / 255.0 / 255.0;

                    // An opaque color with weight 255 gives exactly 1.0 here, so the channels are
                    // replaced outright.
                    var oneMinussrcRFraction = 1.0 - srcRFraction;

                    dstB = (byte)(dstB * oneMinussrcRFraction + srcB * srcRFraction);
                    dstG = (byte)(dstG * oneMinussrcRFraction + srcG * srcRFraction);
                    dstR = (byte)(dstR * oneMinussrcRFraction + srcR * srcRFraction);

                    lastFont[lastPath + 3 * i] = dstR;
                    lastFont[lastPath + 3 * i + 1] = dstG;
                    lastFont[lastPath + 3 * i + 2] = dstB;
                }
            }
        }
    }
}
