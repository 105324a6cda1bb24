/*
 * Composites a source onto a destination run of pixels with the overlay blend formula, weighting
 * each pixel by a coverage mask byte. Each method walks valuesMap pixels and skips any pixel whose
 * mask byte is 0. Masks below 255 scale the source alpha, and a pixel is skipped again if that
 * alpha ends up 0, so untouched pixels keep their bytes. DisableClient handles four-channel
 * pixels, FreeConfig three-byte opaque pixels and OpenDisk one-byte opaque grey. Each comes in a
 * form taking a per-pixel source buffer with its offset and a form taking one packed colour for
 * the whole run, and all use (x * y + 255) >> 8 as an approximate divide by 255.
 */
namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Overrides the StoreSettings blend hooks; it declares no fields, so calls share no state and
    /// can be made in any order.
    /// </summary>
    class ConditionType : StoreSettings
    {
        /// <summary>
        /// Blends a per-pixel packed-int source into a packed-int destination, with alpha in bits
        /// 24-31, then red, green and blue. Destination, source and mask start at currentSession,
        /// queryInitialized and childWrapper and each advances one element per pixel, so every
        /// array must hold valuesMap entries past its offset.
        /// </summary>
        internal override void DisableClient(int[] firstWindow, int currentSession, int valuesMap, int[] valuesToken, int queryInitialized, byte[] propStoreHeader, int childWrapper)
        {
            // In the four-channel methods t holds source channels and d destination channels, p
            // holds the premultiplied destination and r, g, b the premultiplied source.
            byte r, g, b;
            byte dA, dR, dG, dB;
            byte pR, pG, pB;
            byte tA, tR, tG, tB;

            // valuesMap is a pixel count; zero or a negative value leaves the buffer untouched.
            for (var i = 0; i < valuesMap; i++)
            {
                // A mask byte of 0 means no coverage, so the pixel is skipped before the source is
                // read.
                if (propStoreHeader[childWrapper + i] != 0)
                {
                    // The 0xff masks keep each shifted value to one byte, so the sign bits of a
                    // packed int whose alpha is 128 or more do not leak into the channel.
                    tA = (byte)((valuesToken[queryInitialized + i] >> 24) & 0xff);
                    tR = (byte)((valuesToken[queryInitialized + i] >> 16) & 0xff);
                    tG = (byte)((valuesToken[queryInitialized + i] >> 8) & 0xff);
                    tB = (byte)((valuesToken[queryInitialized + i] >> 0) & 0xff);

                    // At 255 the scaling would return tA unchanged, since (tA * 255 + 255) >> 8
                    // equals tA for every byte, so it is skipped. For example, tA 200 under mask
                    // 128 gives (25600 + 255) >> 8 = 100.
                    if (propStoreHeader[childWrapper + i] < 255)
                    {
                        tA = (byte)((tA * propStoreHeader[childWrapper + i] + 255) >> 8);
                    }

                    // A zero effective alpha leaves the destination pixel exactly as it was, alpha
                    // included.
                    if (tA != 0)
                    {
                        // Premultiplies the source colour by its effective alpha. For example, tR
                        // 255 with tA 128 gives (32640 + 255) >> 8 = 128.
                        r = (byte)((tR * tA + 255) >> 8);
                        g = (byte)((tG * tA + 255) >> 8);
                        b = (byte)((tB * tA + 255) >> 8);

                        dA = (byte)((firstWindow[currentSession + i] >> 24) & 0xff);
                        dR = (byte)((firstWindow[currentSession + i] >> 16) & 0xff);
                        dG = (byte)((firstWindow[currentSession + i] >> 8) & 0xff);
                        dB = (byte)((firstWindow[currentSession + i] >> 0) & 0xff);

                        // The destination is premultiplied by its own alpha, so both sides of the
                        // blend are in the same alpha-weighted form.
                        pR = (byte)((dR * dA + 255) >> 8);
                        pG = (byte)((dG * dA + 255) >> 8);
                        pB = (byte)((dB * dA + 255) >> 8);

                        // These complements weight the part of each layer that the other layer
                        // does not cover.
                        byte da1 = (byte)(255 - dA);
                        byte sa1 = (byte)(255 - tA);

                        // Overlay per channel: when twice the stored destination channel is below
                        // its alpha, the branch 2·s·d + s·(255−dA) + d·(255−tA) applies, otherwise
                        // s·(255+dA) + d·(255+tA) − 2·s·d − dA·tA. The sums are built as int and
                        // shifted right by 8 before the byte cast. For example, opaque r 200 over
                        // opaque pR 100 takes the first branch: 2·200·100 = 40000, and 40000 >> 8
                        // = 156.
                        dR = (byte)((2 * dR < dA ? 2 * r * pR + r * da1 + pR * sa1 : r * (255 + dA) + pR * (255 + tA) - 2 * pR * r - dA * tA + 255) >> 8);
                        dG = (byte)((2 * dG < dA ? 2 * g * pG + g * da1 + pG * sa1 : g * (255 + dA) + pG * (255 + tA) - 2 * pG * g - dA * tA + 255) >> 8);
                        dB = (byte)((2 * dB < dA ? 2 * b * pB + b * da1 + pB * sa1 : b * (255 + dA) + pB * (255 + tA) - 2 * pB * b - dA * tA + 255) >> 8);

                        // The result alpha is the union tA + dA − tA·dA/255. For example, tA 128
                        // and dA 128 give 128 + 128 − 64 = 192.
                        dA = (byte)(tA + dA - ((tA * dA + 255) >> 8));
                        // Repacks the channels as an int; shifting an alpha of 128 or more by 24
                        // sets the sign bit, which matches how such pixels were read.
                        firstWindow[currentSession + i] = (dA << 24) + (dR << 16) + (dG << 8) + dB;
                    }
                }
            }
        }

        /// <summary>
        /// Same blend as the per-pixel int overload, but one packed colour, valuesToken, covers the
        /// whole run. Here queryInitialized is the mask array and propStoreHeader is its start
        /// offset.
        /// </summary>
        internal override void DisableClient(int[] firstWindow, int currentSession, int valuesMap, int valuesToken, byte[] queryInitialized, int propStoreHeader)
        {
            byte r, g, b;
            byte dA, dR, dG, dB;
            byte pR, pG, pB;
            byte tA, tR, tG, tB;

            for (var i = 0; i < valuesMap; i++)
            {
                if (queryInitialized[propStoreHeader + i] != 0)
                {
                    // The colour is unpacked inside the loop because the mask step below
                    // overwrites tA for each pixel.
                    tA = (byte)((valuesToken >> 24) & 0xff);
                    tR = (byte)((valuesToken >> 16) & 0xff);
                    tG = (byte)((valuesToken >> 8) & 0xff);
                    tB = (byte)((valuesToken >> 0) & 0xff);

                    if (queryInitialized[propStoreHeader + i] < 255)
                    {
                        tA = (byte)((tA * queryInitialized[propStoreHeader + i] + 255) >> 8);
                    }

                    if (tA != 0)
                    {
                        r = (byte)((tR * tA + 255) >> 8);
                        g = (byte)((tG * tA + 255) >> 8);
                        b = (byte)((tB * tA + 255) >> 8);

                        dA = (byte)((firstWindow[currentSession + i] >> 24) & 0xff);
                        dR = (byte)((firstWindow[currentSession + i] >> 16) & 0xff);
                        dG = (byte)((firstWindow[currentSession + i] >> 8) & 0xff);
                        dB = (byte)((firstWindow[currentSession + i] >> 0) & 0xff);

                        pR = (byte)((dR * dA + 255) >> 8);
                        pG = (byte)((dG * dA + 255) >> 8);
                        pB = (byte)((dB * dA + 255) >> 8);

                        byte da1 = (byte)(255 - dA);
                        byte sa1 = (byte)(255 - tA);

                        dR = (byte)((2 * dR < dA ? 2 * r * pR + r * da1 + pR * sa1 : r * (255 + dA) + pR * (255 + tA) - 2 * pR * r - dA * tA + 255) >> 8);
                        dG = (byte)((2 * dG < dA ? 2 * g * pG + g * da1 + pG * sa1 : g * (255 + dA) + pG * (255 + tA) - 2 * pG * g - dA * tA + 255) >> 8);
                        dB = (byte)((2 * dB < dA ? 2 * b * pB + b * da1 + pB * sa1 : b * (255 + dA) + pB * (255 + tA) - 2 * pB * b - dA * tA + 255) >> 8);

                        dA = (byte)(tA + dA - ((tA * dA + 255) >> 8));
                        firstWindow[currentSession + i] = (dA << 24) + (dR << 16) + (dG << 8) + dB;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-buffer form of the per-pixel blend. Both buffers hold four bytes per pixel in blue,
        /// green, red, alpha order, so pixel i starts at offset + i * 4, while the mask still
        /// advances one byte per pixel.
        /// </summary>
        internal override void DisableClient(byte[] firstWindow, int currentSession, int valuesMap, byte[] valuesToken, int queryInitialized, byte[] propStoreHeader, int childWrapper)
        {
            byte r, g, b;
            byte dA, dR, dG, dB;
            byte pR, pG, pB;
            byte tA, tR, tG, tB;

            for (var i = 0; i < valuesMap; i++)
            {
                if (propStoreHeader[childWrapper + i] != 0)
                {
                    tB = valuesToken[queryInitialized + (i * 4)];
                    tG = valuesToken[queryInitialized + (i * 4) + 1];
                    tR = valuesToken[queryInitialized + (i * 4) + 2];
                    tA = valuesToken[queryInitialized + (i * 4) + 3];

                    if (propStoreHeader[childWrapper + i] < 255)
                    {
                        tA = (byte)((tA * propStoreHeader[childWrapper + i] + 255) >> 8);
                    }

                    if (tA != 0)
                    {
                        r = (byte)((tR * tA + 255) >> 8);
                        g = (byte)((tG * tA + 255) >> 8);
                        b = (byte)((tB * tA + 255) >> 8);

                        // The destination is read in the same blue, green, red, alpha byte order
                        // as the source and is written back in that order below.
                        dB = firstWindow[currentSession + (i * 4)];
                        dG = firstWindow[currentSession + (i * 4) + 1];
                        dR = firstWindow[currentSession + (i * 4) + 2];
                        dA = firstWindow[currentSession + (i * 4) + 3];

                        pB = (byte)((dB * dA + 255) >> 8);
                        pG = (byte)((dG * dA + 255) >> 8);
                        pR = (byte)((dR * dA + 255) >> 8);

                        byte da1 = (byte)(255 - dA);
                        byte sa1 = (byte)(255 - tA);

                        // Same two overlay branches as the int overload, applied per byte channel.
                        dB = (byte)((2 * dB < dA ? 2 * b * pB + b * da1 + pB * sa1 : b * (255 + dA) + pB * (255 + tA) - 2 * pB * b - dA * tA + 255) >> 8);
                        dG = (byte)((2 * dG < dA ? 2 * g * pG + g * da1 + pG * sa1 : g * (255 + dA) + pG * (255 + tA) - 2 * pG * g - dA * tA + 255) >> 8);
                        dR = (byte)((2 * dR < dA ? 2 * r * pR + r * da1 + pR * sa1 : r * (255 + dA) + pR * (255 + tA) - 2 * pR * r - dA * tA + 255) >> 8);

                        dA = (byte)(tA + dA - ((tA * dA + 255) >> 8));

                        firstWindow[currentSession + (i * 4)] = dB;
                        firstWindow[currentSession + (i * 4) + 1] = dG;
                        firstWindow[currentSession + (i * 4) + 2] = dR;
                        firstWindow[currentSession + (i * 4) + 3] = dA;
                    }
                }
            }
        }

        /// <summary>
        /// One packed colour over a buffer of four bytes per pixel. The colour is unpacked as
        /// alpha, red, green, blue from the top byte down, and destination bytes are read and
        /// written as dR, dG, dB, dA at offsets 0 to 3.
        /// </summary>
        internal override void DisableClient(byte[] firstWindow, int currentSession, int valuesMap, int valuesToken, byte[] queryInitialized, int propStoreHeader)
        {
            byte r, g, b;
            byte dA, dR, dG, dB;
            byte pR, pG, pB;
            byte tA, tR, tG, tB;

            for (var i = 0; i < valuesMap; i++)
            {
                if (queryInitialized[propStoreHeader + i] != 0)
                {
                    tA = (byte)((valuesToken >> 24) & 0xff);
                    tR = (byte)((valuesToken >> 16) & 0xff);
                    tG = (byte)((valuesToken >> 8) & 0xff);
                    tB = (byte)((valuesToken >> 0) & 0xff);

                    if (queryInitialized[propStoreHeader + i] < 255)
                    {
                        tA = (byte)((tA * queryInitialized[propStoreHeader + i] + 255) >> 8);
                    }

                    if (tA != 0)
                    {
                        r = (byte)((tR * tA + 255) >> 8);
                        g = (byte)((tG * tA + 255) >> 8);
                        b = (byte)((tB * tA + 255) >> 8);

                        dR = firstWindow[currentSession + (i * 4)];
                        dG = firstWindow[currentSession + (i * 4) + 1];
                        dB = firstWindow[currentSession + (i * 4) + 2];
                        dA = firstWindow[currentSession + (i * 4) + 3];

                        pR = (byte)((dR * dA + 255) >> 8);
                        pG = (byte)((dG * dA + 255) >> 8);
                        pB = (byte)((dB * dA + 255) >> 8);

                        byte da1 = (byte)(255 - dA);
                        byte sa1 = (byte)(255 - tA);

                        dR = (byte)((2 * dR < dA ? 2 * r * pR + r * da1 + pR * sa1 : r * (255 + dA) + pR * (255 + tA) - 2 * pR * r - dA * tA + 255) >> 8);
                        dG = (byte)((2 * dG < dA ? 2 * g * pG + g * da1 + pG * sa1 : g * (255 + dA) + pG * (255 + tA) - 2 * pG * g - dA * tA + 255) >> 8);
                        dB = (byte)((2 * dB < dA ? 2 * b * pB + b * da1 + pB * sa1 : b * (255 + dA) + pB * (255 + tA) - 2 * pB * b - dA * tA + 255) >> 8);

                        dA = (byte)(tA + dA - ((tA * dA + 255) >> 8));

                        firstWindow[currentSession + (i * 4)] = dR;
                        firstWindow[currentSession + (i * 4) + 1] = dG;
                        firstWindow[currentSession + (i * 4) + 2] = dB;
                        firstWindow[currentSession + (i * 4) + 3] = dA;
                    }
                }
            }
        }

        /// <summary>
        /// 24-bit target, three bytes per pixel with no stored alpha, so the destination is treated
        /// as fully opaque (sa = 255). Source pixels are four bytes, the fourth being alpha. The
        /// colour bytes are premultiplied by that alpha, as in the four-channel overloads.
        /// </summary>
        internal override void FreeConfig(byte[] firstWindow, int currentSession, int valuesMap, byte[] valuesToken, int queryInitialized, byte[] propStoreHeader, int childWrapper)
        {
            // With sa fixed at 255, its complement sa1 is 0, so terms weighted by it vanish and
            // the branch test reduces to the destination byte being 127 or less.
            byte sa = (byte)255;
            byte sr, sg, sb;
            byte da;
            byte drgba0, drgba1, drgba2;

            for (var i = 0; i < valuesMap; i++)
            {
                if (propStoreHeader[childWrapper + i] != 0)
                {
                    // In this method the s-prefixed variables hold destination bytes and the
                    // d-prefixed ones hold the source; the source quad is read as blue, green,
                    // red, alpha.
                    drgba0 = valuesToken[queryInitialized + (i * 4)];
                    drgba1 = valuesToken[queryInitialized + (i * 4) + 1];
                    drgba2 = valuesToken[queryInitialized + (i * 4) + 2];
                    da = valuesToken[queryInitialized + (i * 4) + 3];
                    drgba0 = (byte)((drgba0 * da + 255) >> 8);
                    drgba1 = (byte)((drgba1 * da + 255) >> 8);
                    drgba2 = (byte)((drgba2 * da + 255) >> 8);

                    // The mask scales colour and alpha alike, keeping their ratio for the
                    // premultiplied source.
                    if (propStoreHeader[childWrapper + i] < 255)
                    {
                        drgba0 = (byte)((drgba0 * propStoreHeader[childWrapper + i] + 255) >> 8);
                        drgba1 = (byte)((drgba1 * propStoreHeader[childWrapper + i] + 255) >> 8);
                        drgba2 = (byte)((drgba2 * propStoreHeader[childWrapper + i] + 255) >> 8);
                        da = (byte)((da * propStoreHeader[childWrapper + i] + 255) >> 8);
                    }

                    // A source whose masked alpha is 0 leaves the three destination bytes
                    // unchanged.
                    if (da != 0)
                    {
                        // The destination is read at i * 3, so it advances three bytes per pixel
                        // while the source advances four.
                        sb = firstWindow[currentSession + (i * 3)];
                        sg = firstWindow[currentSession + (i * 3) + 1];
                        sr = firstWindow[currentSession + (i * 3) + 2];

                        int sa1 = sa ^ 0xff;
                        int da1 = da ^ 0xff;

                        // srca is the product of both alphas, the term the second branch starts
                        // from. For example, opaque source blue 200 over destination 100 gives
                        // 2·200·100 = 40000, written as 156. Over destination 200 it gives 65025 −
                        // 2·55·55 + 255 = 59230, written as 231.
                        int srca = da * sa;
                        int b = 2 * sb < sa ? 2 * drgba0 * sb + drgba0 * sa1 + sb * da1 : srca - 2 * (sa - sb) * (da - drgba0) +
                            drgba0 * sa1 + sb * da1 + 255;
                        int g = 2 * sg < sa ? 2 * drgba1 * sg + drgba1 * sa1 + sg * da1 : srca - 2 * (sa - sg) * (da - drgba1) +
                            drgba1 * sa1 + sg * da1 + 255;
                        int r = 2 * sr < sa ? 2 * drgba2 * sr + drgba2 * sa1 + sr * da1 : srca - 2 * (sa - sr) * (da - drgba2) +
                            drgba2 * sa1 + sr * da1 + 255;

                        // The int sums are shifted back into byte range and stored in the same
                        // blue, green, red positions they were read from.
                        firstWindow[currentSession + (i * 3)] = (byte)(b >> 8);
                        firstWindow[currentSession + (i * 3) + 1] = (byte)(g >> 8);
                        firstWindow[currentSession + (i * 3) + 2] = (byte)(r >> 8);
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour form of the three-byte blend. valuesToken is unpacked as alpha in the top
        /// byte followed by three colour bytes, and the mask comes from queryInitialized at
        /// propStoreHeader + i.
        /// </summary>
        internal override void FreeConfig(byte[] firstWindow, int currentSession, int valuesMap, int valuesToken, byte[] queryInitialized, int propStoreHeader)
        {
            byte sa = (byte)255;
            byte sr, sg, sb;
            byte da;
            byte drgba0, drgba1, drgba2;

            for (var i = 0; i < valuesMap; i++)
            {
                if (queryInitialized[propStoreHeader + i] != 0)
                {
                    da = (byte)((valuesToken >> 24) & 0xff);
                    drgba0 = (byte)((valuesToken >> 16) & 0xff);
                    drgba1 = (byte)((valuesToken >> 8) & 0xff);
                    drgba2 = (byte)((valuesToken >> 0) & 0xff);
                    // The colour is premultiplied before masking, so the mask step then scales
                    // colour and alpha by the same byte and keeps their ratio.
                    drgba0 = (byte)((drgba0 * da + 255) >> 8);
                    drgba1 = (byte)((drgba1 * da + 255) >> 8);
                    drgba2 = (byte)((drgba2 * da + 255) >> 8);

                    if (queryInitialized[propStoreHeader + i] < 255)
                    {
                        drgba0 = (byte)((drgba0 * queryInitialized[propStoreHeader + i] + 255) >> 8);
                        drgba1 = (byte)((drgba1 * queryInitialized[propStoreHeader + i] + 255) >> 8);
                        drgba2 = (byte)((drgba2 * queryInitialized[propStoreHeader + i] + 255) >> 8);
                        da = (byte)((da * queryInitialized[propStoreHeader + i] + 255) >> 8);
                    }

                    if (da != 0)
                    {
                        sb = firstWindow[currentSession + (i * 3)];
                        sg = firstWindow[currentSession + (i * 3) + 1];
                        sr = firstWindow[currentSession + (i * 3) + 2];

                        int sa1 = sa ^ 0xff;
                        int da1 = da ^ 0xff;

                        int srca = da * sa;
                        int b = 2 * sb < sa ? 2 * drgba0 * sb + drgba0 * sa1 + sb * da1 : srca - 2 * (sa - sb) * (da - drgba0) +
                            drgba0 * sa1 + sb * da1 + 255;
                        int g = 2 * sg < sa ? 2 * drgba1 * sg + drgba1 * sa1 + sg * da1 : srca - 2 * (sa - sg) * (da - drgba1) +
                            drgba1 * sa1 + sg * da1 + 255;
                        int r = 2 * sr < sa ? 2 * drgba2 * sr + drgba2 * sa1 + sr * da1 : srca - 2 * (sa - sr) * (da - drgba2) +
                            drgba2 * sa1 + sr * da1 + 255;

                        firstWindow[currentSession + (i * 3)] = (byte)(b >> 8);
                        firstWindow[currentSession + (i * 3) + 1] = (byte)(g >> 8);
                        firstWindow[currentSession + (i * 3) + 2] = (byte)(r >> 8);
                    }
                }
            }
        }

        /// <summary>
        /// Grey version of the blend. The destination is one opaque byte per pixel, and the source
        /// is two bytes per pixel, grey then alpha. The grey is premultiplied by alpha, masked, and
        /// blended with the same overlay formula as FreeConfig, with the destination alpha taken as
        /// 255.
        /// </summary>
        internal override void OpenDisk(byte[] firstWindow, int currentSession, int valuesMap, byte[] valuesToken, int queryInitialized, byte[] propStoreHeader, int childWrapper)
        {
            byte sa = (byte)255;
            byte sg;
            byte da;
            byte dga0;

            for (var i = 0; i < valuesMap; i++)
            {
                if (propStoreHeader[childWrapper + i] != 0)
                {
                    // Source pairs start at queryInitialized + i * 2, while the destination
                    // advances one byte per pixel.
                    dga0 = valuesToken[queryInitialized + (i * 2)];
                    da = valuesToken[queryInitialized + (i * 2) + 1];
                    dga0 = (byte)((dga0 * da + 255) >> 8);

                    // Masking grey and alpha alike keeps them in proportion; a mask of 255 is
                    // skipped because the scaling would return both unchanged.
                    if (propStoreHeader[childWrapper + i] < 255)
                    {
                        dga0 = (byte)((dga0 * propStoreHeader[childWrapper + i] + 255) >> 8);
                        da = (byte)((da * propStoreHeader[childWrapper + i] + 255) >> 8);
                    }

                    if (da != 0)
                    {
                        sg = firstWindow[currentSession + i];
                        int sa1 = sa ^ 0xff;
                        int da1 = da ^ 0xff;

                        // For example, source grey 128 at alpha 255 over destination 64 takes the
                        // first branch because 2 * 64 < 255: 2·128·64 = 16384, written as 64.
                        int srca = da * sa;
                        int g = 2 * sg < sa ? 2 * dga0 * sg + dga0 * sa1 + sg * da1 : srca - 2 * (sa - sg) * (da - dga0) +
                            dga0 * sa1 + sg * da1 + 255;
                        firstWindow[currentSession + i] = (byte)(g >> 8);
                    }
                }
            }
        }

        /// <summary>
        /// One packed value covers the whole run: bits 8-15 are alpha and bits 0-7 are grey, and
        /// any higher bits are ignored.
        /// </summary>
        internal override void OpenDisk(byte[] firstWindow, int currentSession, int valuesMap, int valuesToken, byte[] queryInitialized, int propStoreHeader)
        {
            byte sa = (byte)255;
            byte sg;
            byte da;
            byte dga0;

            for (var i = 0; i < valuesMap; i++)
            {
                if (queryInitialized[propStoreHeader + i] != 0)
                {
                    da = (byte)((valuesToken >> 8) & 0xff);
                    dga0 = (byte)((valuesToken >> 0) & 0xff);
                    // Premultiplied again for each pixel because the mask step overwrites da and
                    // dga0.
                    dga0 = (byte)((dga0 * da + 255) >> 8);

                    if (queryInitialized[propStoreHeader + i] < 255)
                    {
                        dga0 = (byte)((dga0 * queryInitialized[propStoreHeader + i] + 255) >> 8);
                        da = (byte)((da * queryInitialized[propStoreHeader + i] + 255) >> 8);
                    }

                    if (da != 0)
                    {
                        sg = firstWindow[currentSession + i];
                        int sa1 = sa ^ 0xff;
                        int da1 = da ^ 0xff;

                        int srca = da * sa;
                        int g = 2 * sg < sa ? 2 * dga0 * sg + dga0 * sa1 + sg * da1 : srca - 2 * (sa - sg) * (da - dga0) +
                            dga0 * sa1 + sg * da1 + 255;
                        // Only the grey byte is written, since the destination stores no alpha to
                        // update.
                        firstWindow[currentSession + i] = (byte)(g >> 8);
                    }
                }
            }
        }
    }
}
