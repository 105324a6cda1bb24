/*
 * Composites source pixels onto a destination pixel buffer under an 8-bit coverage mask, with one
 * overload pair for each destination layout: packed ARGB ints, 4-byte R, G, B, A, one-channel
 * bytes, 2-byte value-plus-alpha, and 3-byte R, G, B. In each pair, one overload reads a source
 * buffer pixel by pixel and the other paints a single packed color. Every loop runs currentData
 * pixels from start offsets into the destination, the source and the mask. A zero mask or zero
 * source alpha leaves the destination untouched. Where the destination has its own alpha, the code
 * uses source-over compositing: it raises the destination alpha and reweights the color by source
 * alpha over the new alpha.
 */
using System.Windows;

namespace SeldaZo
{
    /// <summary>
    /// Overrides the blending hooks of ActivatorResolver and holds no state, so one instance can
    /// serve any buffers.
    /// </summary>
    internal class ActionResolver : ActivatorResolver
    {
        public ActionResolver()
            : base()
        {
        }

        /// <summary>
        /// Blends currentData packed ARGB source pixels from parentId, starting at index
        /// syncObjectCache, into fontToken starting at nextNode. Each source alpha is scaled by the
        /// mask byte at propStoreInstance[categoryHeader + i].
        /// </summary>
        internal override void UpdateStub(int[] fontToken, int nextNode, int currentData, int[] parentId, int syncObjectCache, byte[] propStoreInstance, int categoryHeader)
        {
            // idx0 walks the destination and idx1 walks the source, each from its own start index.
            int idx0 = nextNode;
            int idx1 = syncObjectCache;
            byte pomA;
            byte pomR;
            byte pomG;
            byte pomB;
            byte srcA;
            byte srcR;
            byte srcG;
            byte srcB;
            double resMask;
            double resMaskInv;
            for (int i = 0; i < currentData; i++)
            {
                // (alpha * mask + 255) >> 8 approximates alpha * mask / 255 in integers: 255 and
                // 255 give 65280 >> 8 = 255, 128 and 255 give 32895 >> 8 = 128, and a zero mask
                // gives 255 >> 8 = 0, which the next test skips.
                srcA = (byte)((((parentId[idx1] >> 24) & 0xff) * propStoreInstance[categoryHeader + i] + 0xff) >> 8);
                if ((srcA != 0x00))
                {
                    if ((srcA == 0xff))
                    {
                        // A fully covering pixel replaces the destination word outright, alpha
                        // included, and skips the floating-point path.
                        fontToken[idx0] = parentId[idx1];
                    }
                    else
                    {
                        srcR = (byte)((parentId[idx1] >> 16) & 0xff);
                        srcG = (byte)((parentId[idx1] >> 8) & 0xff);
                        srcB = (byte)(parentId[idx1] & 0xff);
                        pomA = (byte)((fontToken[idx0] >> 24) & 0xff);
                        pomR = (byte)((fontToken[idx0] >> 16) & 0xff);
                        pomG = (byte)((fontToken[idx0] >> 8) & 0xff);
                        pomB = (byte)(fontToken[idx0] & 0xff);
                        // resMask is the effective source opacity in the range 0 to 1.
                        resMask = ((double)srcA) / 0xff;

                        // Only a translucent destination needs the alpha update; an opaque one
                        // keeps alpha 255 and mixes color by source opacity alone.
                        if ((pomA != 0xff))
                        {
                            resMaskInv = ((double)pomA) / 0xff;

                            // Source-over alpha: out = a_s + (1 - a_s) * a_d. Over an empty
                            // destination (a_d = 0) with a_s = 128/255, out stays 128/255, pomA
                            // becomes 128, and resMask below becomes 1, so the color comes
                            // entirely from the source.
                            resMaskInv = resMask + ((1d - resMask) * resMaskInv);

                            pomA = (byte)(resMaskInv * 0xff);

                            // Dividing by the new alpha turns source opacity into the source's
                            // share of the output color; out is never below a_s and a_s is above
                            // zero here, so the ratio stays within 0 to 1.
                            resMask = resMask / resMaskInv;
                        }

                        // For an opaque destination, resMask is still the raw source opacity at
                        // this point.
                        resMaskInv = 1d - resMask;

                        // Each channel is a linear mix of destination and source; the byte casts
                        // truncate toward zero rather than round.
                        pomB = (byte)(((double)pomB) * resMaskInv + (((double)srcB) * resMask));
                        pomG = (byte)(((double)pomG) * resMaskInv + (((double)srcG) * resMask));
                        pomR = (byte)(((double)pomR) * resMaskInv + (((double)srcR) * resMask));

                        // Repacks the channels in the same ARGB bit order they were read from.
                        fontToken[idx0] =
                            (int)(
                                (pomA << 24) + (pomR << 16) + (pomG << 8) + pomB
                            );
                    }
                }
                // Both indices advance even for skipped pixels, which keeps source and destination
                // aligned.
                idx0++;
                idx1++;
            }
        }

        /// <summary>
        /// Paints one packed ARGB color, parentId, over currentData destination pixels from
        /// nextNode, reading mask bytes from syncObjectCache at offset propStoreInstance. The color
        /// is unpacked once outside the loop, and pixels are addressed as nextNode + x.
        /// </summary>
        internal override void UpdateStub(int[] fontToken, int nextNode, int currentData, int parentId, byte[] syncObjectCache, int propStoreInstance)
        {
            byte srcA;
            byte pomA;
            byte pomR;
            byte pomG;
            byte pomB;
            byte srcA2 = (byte)((parentId >> 24) & 0xff);
            byte srcR = (byte)((parentId >> 16) & 0xff);
            byte srcG = (byte)((parentId >> 8) & 0xff);
            byte srcB = (byte)(parentId & 0xff);
            double resMask;
            double resMaskInv;
            int idx0;
            for (int x = 0; x < currentData; x++)
            {
                byte maskVal = syncObjectCache[propStoreInstance + x];
                // A zero mask is skipped before the multiply; the second test below still catches
                // a transparent color, since (0 * m + 255) >> 8 = 0.
                if (maskVal != 0x00)
                {
                    srcA = (byte)((srcA2 * maskVal + 0xff) >> 8);

                    if ((srcA != 0x00))
                    {
                        idx0 = nextNode + x;

                        if ((srcA == 0xff))
                        {
                            // Full coverage writes the color word itself.
                            fontToken[idx0] = parentId;
                        }
                        else
                        {
                            pomA = (byte)((fontToken[idx0] >> 24) & 0xff);
                            pomR = (byte)((fontToken[idx0] >> 16) & 0xff);
                            pomG = (byte)((fontToken[idx0] >> 8) & 0xff);
                            pomB = (byte)(fontToken[idx0] & 0xff);
                            resMask = ((double)srcA) / 0xff;
                            if ((pomA != 0xff))
                            {
                                resMaskInv = ((double)pomA) / 0xff;
                                // The same source-over alpha as in the buffer overload, written as
                                // a_s + a_d - a_s * a_d.
                                resMaskInv = resMask + (resMaskInv - resMask * resMaskInv);
                                pomA = (byte)(resMaskInv * 0xff);
                                resMask = resMask / (double)resMaskInv;
                            }

                            resMaskInv = 1d - resMask;
                            pomB = (byte)(((double)pomB) * resMaskInv + (((double)srcB) * resMask));
                            pomG = (byte)(((double)pomG) * resMaskInv + (((double)srcG) * resMask));
                            pomR = (byte)(((double)pomR) * resMaskInv + (((double)srcR) * resMask));

                            fontToken[idx0] =
                                (int)(
                                    (pomA << 24) + (pomR << 16) + (pomG << 8) + pomB
                                );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends 4-byte pixels stored as R, G, B, A from parentId at offset syncObjectCache into
        /// fontToken at offset nextNode. x &lt;&lt; 2 turns the pixel counter into a byte offset,
        /// so both start offsets count bytes, not pixels.
        /// </summary>
        internal override void UpdateStub(byte[] fontToken, int nextNode, int currentData, byte[] parentId, int syncObjectCache, byte[] propStoreInstance, int categoryHeader)
        {
            byte srcA;
            byte pomA;
            byte pomR;
            byte pomG;
            byte pomB;
            int idx0;
            double resMask;
            double resMaskInv;

            for (int x = 0; x < currentData; x++)
            {
                if (propStoreInstance[categoryHeader + x] != 0x00)
                {
                    srcA = parentId[syncObjectCache + (x << 2) + 3];
                    if ((srcA != 0x00))
                    {
                        byte srcR = parentId[syncObjectCache + (x << 2)];
                        byte srcG = parentId[syncObjectCache + (x << 2) + 1];
                        byte srcB = parentId[syncObjectCache + (x << 2) + 2];
                        pomR = fontToken[nextNode + (x << 2)];
                        pomG = fontToken[nextNode + (x << 2) + 1];
                        pomB = fontToken[nextNode + (x << 2) + 2];
                        pomA = fontToken[nextNode + (x << 2) + 3];

                        // Mask and source alpha are combined in floating point as m * a / 255 /
                        // 255. Unlike the packed-int overloads there is no full-coverage shortcut;
                        // with m = 255 and a = 255, resMask is 1, the destination alpha becomes
                        // 255, and the color is the source's.
                        resMask = ((double)propStoreInstance[categoryHeader + x] * srcA) / 255f / 255f;

                        if ((pomA != 0xff))
                        {
                            resMaskInv = ((double)pomA) / 0xff;

                            resMaskInv = resMask + ((1d - resMask) * resMaskInv);

                            pomA = (byte)(resMaskInv * 0xff);
                            resMask = resMask / resMaskInv;
                        }

                        resMaskInv = 1d - resMask;

                        pomB = (byte)(((double)pomB) * resMaskInv + (((double)srcB) * resMask));
                        pomG = (byte)(((double)pomG) * resMaskInv + (((double)srcG) * resMask));
                        pomR = (byte)(((double)pomR) * resMaskInv + (((double)srcR) * resMask));

                        // Write-back keeps the R, G, B, A byte order used when reading.
                        idx0 = nextNode + (x << 2);

                        fontToken[idx0] = pomR;
                        fontToken[idx0 + 1] = pomG;
                        fontToken[idx0 + 2] = pomB;
                        fontToken[idx0 + 3] = pomA;
                    }
                }
            }
        }

        /// <summary>
        /// Paints one packed ARGB color into a 4-byte R, G, B, A buffer, taking mask bytes from
        /// syncObjectCache at propStoreInstance.
        /// </summary>
        internal override void UpdateStub(byte[] fontToken, int nextNode, int currentData, int parentId, byte[] syncObjectCache, int propStoreInstance)
        {
            byte srcR = (byte)((parentId >> 16) & 0xff);
            byte srcG = (byte)((parentId >> 8) & 0xff);
            byte srcB = (byte)(parentId & 0xff);
            byte srcA;
            byte pomA;
            byte pomR;
            byte pomG;
            byte pomB;
            double resMask;
            double resMaskInv;
            int idx0;
            for (int x = 0; x < currentData; x++)
            {
                byte maskVal = syncObjectCache[propStoreInstance + x];
                if (maskVal != 0x00)
                {
                    srcA = (byte)((parentId >> 24) & 0xff);
                    if ((srcA != 0x00))
                    {
                        // Alpha is scaled by the mask only after both are known to be nonzero; the
                        // result can fall below 255 even when both are high, e.g. 254 and 255 give
                        // 65025 >> 8 = 254.
                        srcA = (byte)((srcA * maskVal + 0xff) >> 8);

                        if ((srcA == 0xff))
                        {
                            fontToken[nextNode + (x << 2)] = srcR;
                            fontToken[nextNode + (x << 2) + 1] = srcG;
                            fontToken[nextNode + (x << 2) + 2] = srcB;
                            // srcA is 255 on this branch, so the pixel becomes opaque.
                            fontToken[nextNode + (x << 2) + 3] = srcA;
                        }
                        else
                        {
                            pomR = fontToken[nextNode + (x << 2)];
                            pomG = fontToken[nextNode + (x << 2) + 1];
                            pomB = fontToken[nextNode + (x << 2) + 2];
                            pomA = fontToken[nextNode + (x << 2) + 3];
                            resMask = ((double)srcA) / 0xff;

                            if ((pomA != 0xff))
                            {
                                resMaskInv = ((double)pomA) / 0xff;
                                resMaskInv = resMask + ((1d - resMask) * resMaskInv);

                                pomA = (byte)(resMaskInv * 0xff);
                                resMask = resMask / resMaskInv;
                            }

                            resMaskInv = 1d - resMask;
                            pomB = (byte)(((double)pomB) * resMaskInv + (((double)srcB) * resMask));
                            pomG = (byte)(((double)pomG) * resMaskInv + (((double)srcG) * resMask));
                            pomR = (byte)(((double)pomR) * resMaskInv + (((double)srcR) * resMask));

                            idx0 = nextNode + (x << 2);

                            fontToken[idx0++] = pomR;
                            fontToken[idx0++] = pomG;
                            fontToken[idx0++] = pomB;
                            fontToken[idx0] = pomA;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends a 2-byte source (value then alpha, hence x &lt;&lt; 1) into a 1-byte destination
        /// that has no alpha, so the result is a plain linear mix. With mask 255, source alpha 128,
        /// destination 0 and source value 200, resMask is about 0.502 and the result truncates
        /// 100.4 to 100.
        /// </summary>
        internal override void JoinBuilder(byte[] fontToken, int nextNode, int currentData, byte[] parentId, int syncObjectCache, byte[] propStoreInstance, int categoryHeader)
        {
            byte pomA;
            byte srcA;
            double resMask;
            double resMaskInv;

            for (int x = 0; x < currentData; x++)
            {
                if (propStoreInstance[categoryHeader + x] != 0x00)
                {
                    srcA = parentId[syncObjectCache + (x << 1) + 1];
                    if ((srcA != 0x00))
                    {
                        byte srcR = parentId[syncObjectCache + (x << 1)];
                        // pomA holds the destination's single channel, not an alpha.
                        pomA = fontToken[nextNode + x];
                        resMask = ((double)propStoreInstance[categoryHeader + x] * srcA) / 255f / 255f;

                        resMaskInv = 1d - resMask;
                        pomA = (byte)(((double)pomA) * resMaskInv + (((double)srcR) * resMask));
                        fontToken[nextNode + x] = pomA;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color form of the one-channel blend: bits 8 to 15 of parentId are the alpha and
        /// bits 0 to 7 the value, and a zero alpha makes the loop write nothing.
        /// </summary>
        internal override void JoinBuilder(byte[] fontToken, int nextNode, int currentData, int parentId, byte[] syncObjectCache, int propStoreInstance)
        {
            byte pomA;
            byte srcA = (byte)((parentId >> 8) & 0xff);
            byte srcA2 = (byte)(parentId & 0xff);
            double resMask;
            double resMaskInv;
            for (int x = 0; x < currentData; x++)
            {
                if (syncObjectCache[propStoreInstance + x] != 0x00 && srcA != 0x00)
                {
                    pomA = fontToken[nextNode + x];
                    resMask = ((double)syncObjectCache[propStoreInstance + x] * srcA) / 255f / 255f;
                    resMaskInv = 1d - resMask;
                    pomA = (byte)(((double)pomA) * resMaskInv + (((double)srcA2) * resMask));
                    fontToken[nextNode + x] = pomA;
                }
            }
        }

        /// <summary>
        /// Blends 2-byte value-plus-alpha source pixels into a destination with the same layout.
        /// The second byte gets the source-over alpha update used by the RGBA overloads, and the
        /// first byte is mixed.
        /// </summary>
        internal override void SaveClient(byte[] fontToken, int nextNode, int currentData, byte[] parentId, int syncObjectCache, byte[] propStoreInstance, int categoryHeader)
        {
            byte srcV;
            byte srcA;
            byte pomV;
            byte pomA;
            int idx0;
            double resMask;
            double resMaskInv;

            for (int x = 0; x < currentData; x++)
            {
                if (propStoreInstance[categoryHeader + x] != 0x00)
                {
                    srcA = parentId[syncObjectCache + (x << 1) + 1];

                    if ((srcA != 0x00))
                    {
                        srcV = parentId[syncObjectCache + (x << 1)];
                        idx0 = nextNode + (x << 1);
                        pomV = fontToken[idx0];
                        pomA = fontToken[idx0 + 1];

                        resMask = ((double)propStoreInstance[categoryHeader + x] * srcA) / 255f / 255f;

                        if ((pomA != 0xff))
                        {
                            resMaskInv = ((double)pomA) / 0xff;

                            resMaskInv = resMask + ((1d - resMask) * resMaskInv);

                            pomA = (byte)(resMaskInv * 0xff);
                            resMask = resMask / resMaskInv;
                        }

                        resMaskInv = 1d - resMask;

                        pomV = (byte)(((double)pomV) * resMaskInv + (((double)srcV) * resMask));

                        fontToken[idx0] = pomV;
                        fontToken[idx0 + 1] = pomA;
                    }
                }
            }
        }

        /// <summary>
        /// Solid form of the value-plus-alpha blend, with the value in the low byte of parentId and
        /// the alpha in the byte above it.
        /// </summary>
        internal override void SaveClient(byte[] fontToken, int nextNode, int currentData, int parentId, byte[] syncObjectCache, int propStoreInstance)
        {
            byte pomV;
            byte pomA;
            byte srcV = (byte)(parentId & 0xff);
            byte srcA = (byte)((parentId >> 8) & 0xff);
            int idx0;
            double resMask;
            double resMaskInv;
            for (int x = 0; x < currentData; x++)
            {
                if (syncObjectCache[propStoreInstance + x] != 0x00 && srcA != 0x00)
                {
                    idx0 = nextNode + (x << 1);
                    pomV = fontToken[idx0];
                    pomA = fontToken[idx0 + 1];
                    resMask = ((double)syncObjectCache[propStoreInstance + x] * srcA) / 255f / 255f;

                    if ((pomA != 0xff))
                    {
                        resMaskInv = ((double)pomA) / 0xff;

                        resMaskInv = resMask + ((1d - resMask) * resMaskInv);

                        pomA = (byte)(resMaskInv * 0xff);
                        resMask = resMask / resMaskInv;
                    }

                    resMaskInv = 1d - resMask;

                    pomV = (byte)(((double)pomV) * resMaskInv + (((double)srcV) * resMask));

                    fontToken[idx0] = pomV;
                    fontToken[idx0 + 1] = pomA;
                }
            }
        }

        /// <summary>
        /// Blends 4-byte R, G, B, A source pixels into a 3-byte R, G, B destination. The
        /// destination stride is x * 3 and the source stride is x &lt;&lt; 2, and since the
        /// destination has no alpha the result is a plain mix weighted by mask times source alpha.
        /// </summary>
        internal override void ShowSymbol(byte[] fontToken, int nextNode, int currentData, byte[] parentId, int syncObjectCache, byte[] propStoreInstance, int categoryHeader)
        {
            byte pomR;
            byte pomG;
            byte pomB;
            byte srcA;
            byte srcR;
            byte srcG;
            byte srcB;
            int idx0;
            double resMask;
            double resMaskInv;
            for (int x = 0; x < currentData; x++)
            {
                if (propStoreInstance[categoryHeader + x] != 0x00)
                {
                    srcA = parentId[syncObjectCache + (x << 2) + 3];

                    if ((srcA != 0x00))
                    {
                        srcR = parentId[syncObjectCache + (x << 2)];
                        srcG = parentId[syncObjectCache + (x << 2) + 1];
                        srcB = parentId[syncObjectCache + (x << 2) + 2];

                        idx0 = nextNode + (x * 3);

                        pomR = fontToken[idx0];
                        pomG = fontToken[idx0 + 1];
                        pomB = fontToken[idx0 + 2];

                        resMask = ((double)propStoreInstance[categoryHeader + x] * srcA) / 255f / 255f;

                        resMaskInv = 1d - resMask;
                        pomB = (byte)(((double)pomB) * resMaskInv + (((double)srcB) * resMask));
                        pomG = (byte)(((double)pomG) * resMaskInv + (((double)srcG) * resMask));
                        pomR = (byte)(((double)pomR) * resMaskInv + (((double)srcR) * resMask));

                        fontToken[idx0++] = pomR;
                        fontToken[idx0++] = pomG;
                        fontToken[idx0] = pomB;
                    }
                }
            }
        }

        /// <summary>
        /// Paints one packed ARGB color into the 3-byte destination; the color's alpha byte only
        /// weights the mix and is never stored.
        /// </summary>
        internal override void ShowSymbol(byte[] fontToken, int nextNode, int currentData, int parentId, byte[] syncObjectCache, int propStoreInstance)
        {
            byte pomR;
            byte pomG;
            byte pomB;
            byte srcA2 = (byte)((parentId >> 24) & 0xff);
            byte srcR = (byte)((parentId >> 16) & 0xff);
            byte srcG = (byte)((parentId >> 8) & 0xff);
            byte srcB = (byte)(parentId & 0xff);
            int idx0;
            double resMask;
            double resMaskInv;
            for (int x = 0; x < currentData; x++)
            {
                byte maskVal = syncObjectCache[propStoreInstance + x];
                if (maskVal != 0x00 && srcA2 != 0x00)
                {
                    idx0 = nextNode + (x * 3);
                    pomR = fontToken[idx0];
                    pomG = fontToken[idx0 + 1];
                    pomB = fontToken[idx0 + 2];
                    resMask = ((double)maskVal * srcA2) / 255f / 255f;

                    resMaskInv = 1d - resMask;
                    pomB = (byte)(((double)pomB) * resMaskInv + (((double)srcB) * resMask));
                    pomG = (byte)(((double)pomG) * resMaskInv + (((double)srcG) * resMask));
                    pomR = (byte)(((double)pomR) * resMaskInv + (((double)srcR) * resMask));

                    fontToken[idx0++] = pomR;
                    fontToken[idx0++] = pomG;
                    fontToken[idx0] = pomB;
                }
            }
        }
    }
}
