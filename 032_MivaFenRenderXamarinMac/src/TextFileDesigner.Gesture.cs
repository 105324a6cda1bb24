/*
 * Composites source pixels onto destination buffers in place with S·D + S·(1−Da) + D·(1−Sa) on
 * premultiplied values. Each method steps through containerCount pixels and skips those whose
 * coverage byte, or whose coverage-scaled source alpha, is zero. It then premultiplies the source
 * colour, combines it with the destination and writes the result into messageCache. Destinations
 * with alpha also get the union alpha, and the ARGB and RGBA forms divide the colour by it again.
 * Opaque RGB and single-byte destinations treat Da as 255.
 */
namespace MivaFen.Render.Xamarin.Mac {

    /// <summary>
    /// Has no fields, and every method works only on its arguments, so there is no shared state or
    /// call order.
    /// </summary>
    internal class TextFileDesigner : PaneLayout {
        /// <summary>
        /// Packed ARGB source array onto a packed ARGB destination. Source pixel n is at
        /// currentAddress[uriHandle+n], its coverage is at dataCache[addressHandle+n], and the
        /// destination is messageCache[fontList+n].
        /// </summary>
        internal override void JoinBookmark(int[] messageCache, int fontList, int containerCount, int[] currentAddress, int uriHandle, byte[] dataCache, int addressHandle) {
            for (int n = 0; n < containerCount; n++) {
                if (dataCache[addressHandle + n] != 0) {
                    byte A2 = (byte)(currentAddress[uriHandle + n] >> 24 & 0xFF);
                    byte R1 = (byte)(currentAddress[uriHandle + n] >> 16 & 0xFF);
                    byte G1 = (byte)(currentAddress[uriHandle + n] >> 8 & 0xFF);
                    byte B1 = (byte)(currentAddress[uriHandle + n] & 0xFF);
                    // Coverage scales only the alpha. Skipping it at full coverage changes
                    // nothing, because (A*255+255)>>8 equals A for every byte A.
                    if (dataCache[addressHandle + n] < 255) {
                        A2 = (byte)((A2 * dataCache[addressHandle + n] + 255) >> 8);
                    }
                    // With zero effective source alpha the destination stays as it was.
                    if (A2 != 0) {
                        byte SR = (byte)(R1 * A2 + 255 >> 8);
                        byte SG = (byte)(G1 * A2 + 255 >> 8);
                        byte SB = (byte)(B1 * A2 + 255 >> 8);
                        // The destination is unpacked as stored and is premultiplied by A1 only
                        // inside the non-transparent branch.
                        byte A1 = (byte)(messageCache[fontList + n] >> 24 & 0xFF);
                        byte R2 = (byte)(messageCache[fontList + n] >> 16 & 0xFF);
                        byte G2 = (byte)(messageCache[fontList + n] >> 8 & 0xFF);
                        byte B2 = (byte)(messageCache[fontList + n] & 0xFF);
                        // With a fully transparent destination the blend reduces to the source.
                        // The else branch therefore copies the unpremultiplied source colour with
                        // its coverage-scaled alpha and skips the divide-back.
                        if (A1 != 0) {
                            byte DR = (byte)(R2 * A1 + 255 >> 8);
                            byte DG = (byte)(G2 * A1 + 255 >> 8);
                            byte DB = (byte)(B2 * A1 + 255 >> 8);
                            // Here DVA is 1−Sa and DVR is 1−Da, the reverse of their roles in
                            // ProcessTree. DVR weights the source term and DVA weights the
                            // destination term.
                            var DVA = (byte)(255 - A2);
                            var DVR = (byte)(255 - A1);
                            // This expression reduces to S + D*(1 - As). The S*D terms inside the
                            // blend cancel for normal blending. The result is divided by the new
                            // alpha below, so stored channel values stay unpremultiplied.
                            R2 = (byte)((SR * DR + SR * DVR + DR * DVA + 255) >> 8);
                            G2 = (byte)((SG * DG + SG * DVR + DG * DVA + 255) >> 8);
                            B2 = (byte)((SB * DB + SB * DVR + DB * DVA + 255) >> 8);
                            // Union alpha. The result is never below A2, and A2 is nonzero here,
                            // so the divisions that follow cannot divide by zero.
                            A1 = (byte)(A2 + A1 - (A2 * A1 + 255 >> 8));
                            // The channel is divided back by the new alpha with rounding and
                            // clamped to 255 in case a rounded channel exceeds its alpha. For
                            // example, a premultiplied 50 at alpha 128 gives (12750 + 64) / 128 =
                            // 100.
                            R2 = (byte)System.Math.Min(255, (R2 * 255 + A1 / 2) / A1);
                            G2 = (byte)System.Math.Min(255, (G2 * 255 + A1 / 2) / A1);
                            B2 = (byte)System.Math.Min(255, (B2 * 255 + A1 / 2) / A1);
                        } else {
                            R2 = R1;
                            G2 = G1;
                            B2 = B1;
                            A1 = A2;
                        }
                        // For alpha 128 or above the packed int is negative, which the
                        // shift-and-mask reads decode correctly.
                        messageCache[fontList + n] = (A1 << 24) + (R2 << 16) + (G2 << 8) + B2;
                    }
                }
            }
        }
        /// <summary>
        /// Solid packed ARGB colour over a packed ARGB destination, with uriHandle as the coverage
        /// array and dataCache as its offset. The colour channels never change, so they are
        /// unpacked once before the loop. A2 is read again for each pixel because coverage
        /// overwrites it.
        /// </summary>
        internal override void JoinBookmark(int[] messageCache, int fontList, int containerCount, int currentAddress, byte[] uriHandle, int dataCache) {
            byte R1 = (byte)(currentAddress >> 16 & 0xFF);
            byte G1 = (byte)(currentAddress >> 8 & 0xFF);
            byte B1 = (byte)(currentAddress & 0xFF);
            for (int n = 0; n < containerCount; n++) {
                if (uriHandle[dataCache + n] != 0) {
                    byte A2 = (byte)(currentAddress >> 24 & 0xFF);
                    if (uriHandle[dataCache + n] < 255) {
                        A2 = (byte)((A2 * uriHandle[dataCache + n] + 255) >> 8);
                    }
                    if (A2 != 0) {
                        byte SR = (byte)(R1 * A2 + 255 >> 8);
                        byte SG = (byte)(G1 * A2 + 255 >> 8);
                        byte SB = (byte)(B1 * A2 + 255 >> 8);
                        byte A1 = (byte)(messageCache[fontList + n] >> 24 & 0xFF);
                        byte R2 = (byte)(messageCache[fontList + n] >> 16 & 0xFF);
                        byte G2 = (byte)(messageCache[fontList + n] >> 8 & 0xFF);
                        byte B2 = (byte)(messageCache[fontList + n] & 0xFF);
                        if (A1 != 0) {
                            byte DR = (byte)(R2 * A1 + 255 >> 8);
                            byte DG = (byte)(G2 * A1 + 255 >> 8);
                            byte DB = (byte)(B2 * A1 + 255 >> 8);
                            var DVA = (byte)(255 - A2);
                            var DVR = (byte)(255 - A1);
                            R2 = (byte)((SR * DR + SR * DVR + DR * DVA + 255) >> 8);
                            G2 = (byte)((SG * DG + SG * DVR + DG * DVA + 255) >> 8);
                            B2 = (byte)((SB * DB + SB * DVR + DB * DVA + 255) >> 8);
                            A1 = (byte)(A2 + A1 - (A2 * A1 + 255 >> 8));
                            R2 = (byte)System.Math.Min(255, (R2 * 255 + A1 / 2) / A1);
                            G2 = (byte)System.Math.Min(255, (G2 * 255 + A1 / 2) / A1);
                            B2 = (byte)System.Math.Min(255, (B2 * 255 + A1 / 2) / A1);
                        } else {
                            R2 = R1;
                            G2 = G1;
                            B2 = B1;
                            A1 = A2;
                        }
                        messageCache[fontList + n] = (A1 << 24) + (R2 << 16) + (G2 << 8) + B2;
                    }
                }
            }
        }
        /// <summary>
        /// RGBA byte arrays on both sides, 4 bytes per pixel in R, G, B, A order. The steps
        /// otherwise match the packed-int form, including the copy for a transparent destination
        /// and the divide-back.
        /// </summary>
        internal override void JoinBookmark(byte[] messageCache, int fontList, int containerCount, byte[] currentAddress, int uriHandle, byte[] dataCache, int addressHandle) {
            for (int n = 0; n < containerCount; n++) {
                if (dataCache[addressHandle + n] != 0) {
                    byte R1 = currentAddress[uriHandle + 4 * n];
                    byte G1 = currentAddress[uriHandle + 4 * n + 1];
                    byte B1 = currentAddress[uriHandle + 4 * n + 2];
                    byte A2 = currentAddress[uriHandle + 4 * n + 3];
                    if (dataCache[addressHandle + n] < 255) {
                        A2 = (byte)((A2 * dataCache[addressHandle + n] + 255) >> 8);
                    }
                    if (A2 != 0) {
                        byte SR = (byte)(R1 * A2 + 255 >> 8);
                        byte SG = (byte)(G1 * A2 + 255 >> 8);
                        byte SB = (byte)(B1 * A2 + 255 >> 8);
                        byte R2 = messageCache[fontList + 4 * n];
                        byte G2 = messageCache[fontList + 4 * n + 1];
                        byte B2 = messageCache[fontList + 4 * n + 2];
                        byte A1 = messageCache[fontList + 4 * n + 3];
                        if (A1 != 0) {
                            byte DR = (byte)(R2 * A1 + 255 >> 8);
                            byte DG = (byte)(G2 * A1 + 255 >> 8);
                            byte DB = (byte)(B2 * A1 + 255 >> 8);
                            var DVA = (byte)(255 - A2);
                            var DVR = (byte)(255 - A1);
                            R2 = (byte)((SR * DR + SR * DVR + DR * DVA + 255) >> 8);
                            G2 = (byte)((SG * DG + SG * DVR + DG * DVA + 255) >> 8);
                            B2 = (byte)((SB * DB + SB * DVR + DB * DVA + 255) >> 8);
                            A1 = (byte)(A2 + A1 - (A2 * A1 + 255 >> 8));
                            R2 = (byte)System.Math.Min(255, (R2 * 255 + A1 / 2) / A1);
                            G2 = (byte)System.Math.Min(255, (G2 * 255 + A1 / 2) / A1);
                            B2 = (byte)System.Math.Min(255, (B2 * 255 + A1 / 2) / A1);
                        } else {
                            R2 = R1;
                            G2 = G1;
                            B2 = B1;
                            A1 = A2;
                        }
                        messageCache[fontList + 4 * n] = R2;
                        messageCache[fontList + 4 * n + 1] = G2;
                        messageCache[fontList + 4 * n + 2] = B2;
                        messageCache[fontList + 4 * n + 3] = A1;
                    }
                }
            }
        }
        /// <summary>
        /// Solid packed ARGB colour onto RGBA bytes. The colour is unpacked once from ARGB bit
        /// positions and written in R, G, B, A byte order.
        /// </summary>
        internal override void JoinBookmark(byte[] messageCache, int fontList, int containerCount, int currentAddress, byte[] uriHandle, int dataCache) {
            byte R1 = (byte)(currentAddress >> 16 & 0xFF);
            byte G1 = (byte)(currentAddress >> 8 & 0xFF);
            byte B1 = (byte)(currentAddress & 0xFF);
            for (int n = 0; n < containerCount; n++) {
                if (uriHandle[dataCache + n] != 0) {
                    byte A2 = (byte)(currentAddress >> 24 & 0xFF);
                    if (uriHandle[dataCache + n] < 255) {
                        A2 = (byte)((A2 * uriHandle[dataCache + n] + 255) >> 8);
                    }
                    if (A2 != 0) {
                        byte SR = (byte)(R1 * A2 + 255 >> 8);
                        byte SG = (byte)(G1 * A2 + 255 >> 8);
                        byte SB = (byte)(B1 * A2 + 255 >> 8);
                        byte R2 = messageCache[fontList + 4 * n];
                        byte G2 = messageCache[fontList + 4 * n + 1];
                        byte B2 = messageCache[fontList + 4 * n + 2];
                        byte A1 = messageCache[fontList + 4 * n + 3];
                        if (A1 != 0) {
                            byte DR = (byte)(R2 * A1 + 255 >> 8);
                            byte DG = (byte)(G2 * A1 + 255 >> 8);
                            byte DB = (byte)(B2 * A1 + 255 >> 8);
                            var DVA = (byte)(255 - A2);
                            var DVR = (byte)(255 - A1);
                            R2 = (byte)((SR * DR + SR * DVR + DR * DVA + 255) >> 8);
                            G2 = (byte)((SG * DG + SG * DVR + DG * DVA + 255) >> 8);
                            B2 = (byte)((SB * DB + SB * DVR + DB * DVA + 255) >> 8);
                            A1 = (byte)(A2 + A1 - (A2 * A1 + 255 >> 8));
                            R2 = (byte)System.Math.Min(255, (R2 * 255 + A1 / 2) / A1);
                            G2 = (byte)System.Math.Min(255, (G2 * 255 + A1 / 2) / A1);
                            B2 = (byte)System.Math.Min(255, (B2 * 255 + A1 / 2) / A1);
                        } else {
                            R2 = R1;
                            G2 = G1;
                            B2 = B1;
                            A1 = A2;
                        }
                        messageCache[fontList + 4 * n] = R2;
                        messageCache[fontList + 4 * n + 1] = G2;
                        messageCache[fontList + 4 * n + 2] = B2;
                        messageCache[fontList + 4 * n + 3] = A1;
                    }
                }
            }
        }
        /// <summary>
        /// RGBA source onto an opaque 3-byte RGB destination. A1 is fixed at 255, so DVR is zero
        /// and the blend becomes S·D + D·(1−Sa). There is no division afterwards because the
        /// destination keeps no alpha.
        /// </summary>
        internal override void InsertDialog(byte[] messageCache, int fontList, int containerCount, byte[] currentAddress, int uriHandle, byte[] dataCache, int addressHandle) {
            byte A1 = 255;
            for (int n = 0; n < containerCount; n++) {
                if (dataCache[addressHandle + n] != 0) {
                    byte SR = currentAddress[uriHandle + 4 * n];
                    byte SG = currentAddress[uriHandle + 4 * n + 1];
                    byte SB = currentAddress[uriHandle + 4 * n + 2];
                    byte A2 = currentAddress[uriHandle + 4 * n + 3];
                    if (dataCache[addressHandle + n] < 255) {
                        A2 = (byte)((A2 * dataCache[addressHandle + n] + 255) >> 8);
                    }
                    if (A2 != 0) {
                        SR = (byte)(SR * A2 + 255 >> 8);
                        SG = (byte)(SG * A2 + 255 >> 8);
                        SB = (byte)(SB * A2 + 255 >> 8);
                        byte DR = messageCache[fontList + 3 * n];
                        byte DG = messageCache[fontList + 3 * n + 1];
                        byte DB = messageCache[fontList + 3 * n + 2];
                        byte R3 = DR;
                        byte G3 = DG;
                        byte B3 = DB;
                        var DVA = (byte)(255 - A2);
                        var DVR = (byte)(255 - A1);
                        // With an opaque source red of 200 over 100 the result is (200·100 +
                        // 255)>>8 = 79. At source alpha 128 the premultiplied red is 100, giving
                        // (100·100 + 100·127 + 255)>>8 = 89.
                        DR = (byte)((SR * R3 + SR * DVR + R3 * DVA + 255) >> 8);
                        DG = (byte)((SG * G3 + SG * DVR + G3 * DVA + 255) >> 8);
                        DB = (byte)((SB * B3 + SB * DVR + B3 * DVA + 255) >> 8);
                        messageCache[fontList + 3 * n] = DR;
                        messageCache[fontList + 3 * n + 1] = DG;
                        messageCache[fontList + 3 * n + 2] = DB;
                    }
                }
            }
        }
        /// <summary>
        /// Solid packed ARGB colour onto opaque RGB. The colour is unpacked inside the loop because
        /// SR..SB and A2 are overwritten for each pixel.
        /// </summary>
        internal override void InsertDialog(byte[] messageCache, int fontList, int containerCount, int currentAddress, byte[] uriHandle, int dataCache) {
            byte A1 = 255;
            for (int n = 0; n < containerCount; n++) {
                if (uriHandle[dataCache + n] != 0) {
                    byte SR = (byte)(currentAddress >> 16 & 0xFF);
                    byte SG = (byte)(currentAddress >> 8 & 0xFF);
                    byte SB = (byte)(currentAddress & 0xFF);
                    byte A2 = (byte)(currentAddress >> 24 & 0xFF);
                    if (uriHandle[dataCache + n] < 255) {
                        A2 = (byte)((A2 * uriHandle[dataCache + n] + 255) >> 8);
                    }
                    if (A2 != 0) {
                        SR = (byte)(SR * A2 + 255 >> 8);
                        SG = (byte)(SG * A2 + 255 >> 8);
                        SB = (byte)(SB * A2 + 255 >> 8);
                        byte DR = messageCache[fontList + 3 * n];
                        byte DG = messageCache[fontList + 3 * n + 1];
                        byte DB = messageCache[fontList + 3 * n + 2];
                        byte R3 = DR;
                        byte G3 = DG;
                        byte B3 = DB;
                        var DVA = (byte)(255 - A2);
                        var DVR = (byte)(255 - A1);
                        DR = (byte)((SR * R3 + SR * DVR + R3 * DVA + 255) >> 8);
                        DG = (byte)((SG * G3 + SG * DVR + G3 * DVA + 255) >> 8);
                        DB = (byte)((SB * B3 + SB * DVR + B3 * DVA + 255) >> 8);
                        messageCache[fontList + 3 * n] = DR;
                        messageCache[fontList + 3 * n + 1] = DG;
                        messageCache[fontList + 3 * n + 2] = DB;
                    }
                }
            }
        }
        /// <summary>
        /// Single-byte opaque destination with a 2-byte source of value then alpha. The value is
        /// premultiplied by the coverage-scaled alpha and blended as S·D + D·(1−Sa).
        /// </summary>
        internal override void ShowComponent(byte[] messageCache, int fontList, int containerCount, byte[] currentAddress, int uriHandle, byte[] dataCache, int addressHandle) {
            byte A1 = 255;
            for (int n = 0; n < containerCount; n++) {
                if (dataCache[addressHandle + n] != 0) {
                    byte SA = currentAddress[uriHandle + 2 * n];
                    byte A2 = currentAddress[uriHandle + 2 * n + 1];
                    if (dataCache[addressHandle + n] < 255) {
                        A2 = (byte)((A2 * dataCache[addressHandle + n] + 255) >> 8);
                    }
                    if (A2 != 0) {
                        byte SR = (byte)(SA * A2 + 255 >> 8);
                        byte DR = messageCache[fontList + n];
                        byte R3 = DR;
                        var DVA = (byte)(255 - A2);
                        var DVR = (byte)(255 - A1);
                        DR = (byte)((SR * R3 + SR * DVR + R3 * DVA + 255) >> 8);
                        messageCache[fontList + n] = DR;
                    }
                }
            }
        }
        /// <summary>
        /// Solid form: the value is the low byte of currentAddress and the alpha is bits 8–15. SA
        /// is constant and read once, while A2 is read again for each pixel because coverage
        /// scaling overwrites it.
        /// </summary>
        internal override void ShowComponent(byte[] messageCache, int fontList, int containerCount, int currentAddress, byte[] uriHandle, int dataCache) {
            byte A1 = 255;
            byte A2;
            byte SR;
            byte DR;
            byte SA = (byte)(currentAddress & 0xFF);
            for (int n = 0; n < containerCount; n++) {
                if (uriHandle[dataCache + n] != 0) {
                    A2 = (byte)(currentAddress >> 8 & 0xFF);
                    if (uriHandle[dataCache + n] < 255) {
                        A2 = (byte)((A2 * uriHandle[dataCache + n] + 255) >> 8);
                    }
                    if (A2 != 0) {
                        SR = (byte)(SA * A2 + 255 >> 8);
                        DR = messageCache[fontList + n];
                        byte R3 = DR;
                        var DVA = (byte)(255 - A2);
                        var DVR = (byte)(255 - A1);
                        DR = (byte)((SR * R3 + SR * DVR + R3 * DVA + 255) >> 8);
                        messageCache[fontList + n] = DR;
                    }
                }
            }
        }
        /// <summary>
        /// Two-byte value-plus-alpha pixels on both sides. The destination value enters the blend
        /// as stored, and the result is not divided by the new alpha. DA1 supplies the 1−Da weight
        /// and is replaced by the union alpha.
        /// </summary>
        internal override void FormatMemory(byte[] messageCache, int fontList, int containerCount, byte[] currentAddress, int uriHandle, byte[] dataCache, int addressHandle) {
            for (int n = 0; n < containerCount; n++) {
                if (dataCache[addressHandle + n] != 0) {
                    byte SA = currentAddress[uriHandle + 2 * n];
                    byte A2 = currentAddress[uriHandle + 2 * n + 1];
                    if (dataCache[addressHandle + n] < 255) {
                        A2 = (byte)((A2 * dataCache[addressHandle + n] + 255) >> 8);
                    }
                    if (A2 != 0) {
                        byte SR = (byte)(SA * A2 + 255 >> 8);
                        byte DR = messageCache[fontList + 2 * n];
                        byte DA1 = messageCache[fontList + 2 * n + 1];
                        byte R3 = DR;
                        var DVA = (byte)(255 - A2);
                        var DVR = (byte)(255 - DA1);
                        DR = (byte)((SR * R3 + SR * DVR + R3 * DVA + 255) >> 8);
                        // Union alpha, so source alpha 128 over destination alpha 128 gives 192.
                        DA1 = (byte)(A2 + DA1 - (A2 * DA1 + 255 >> 8));
                        messageCache[fontList + 2 * n] = DR;
                        messageCache[fontList + 2 * n + 1] = DA1;
                    }
                }
            }
        }
        /// <summary>
        /// Solid form of the value-plus-alpha blend: the value comes from the low byte of
        /// currentAddress and the alpha from bits 8–15. A2 is read again for each pixel because
        /// coverage overwrites it.
        /// </summary>
        internal override void FormatMemory(byte[] messageCache, int fontList, int containerCount, int currentAddress, byte[] uriHandle, int dataCache) {
            byte A2;
            byte SR;
            byte DR;
            byte DA1;
            byte SA = (byte)(currentAddress & 0xFF);
            for (int n = 0; n < containerCount; n++) {
                if (uriHandle[dataCache + n] != 0) {
                    A2 = (byte)(currentAddress >> 8 & 0xFF);
                    if (uriHandle[dataCache + n] < 255) {
                        A2 = (byte)((A2 * uriHandle[dataCache + n] + 255) >> 8);
                    }
                    if (A2 != 0) {
                        SR = (byte)(SA * A2 + 255 >> 8);
                        DR = messageCache[fontList + 2 * n];
                        DA1 = messageCache[fontList + 2 * n + 1];
                        byte R3 = DR;
                        var DVA = (byte)(255 - A2);
                        var DVR = (byte)(255 - DA1);
                        DR = (byte)((SR * R3 + SR * DVR + R3 * DVA + 255) >> 8);
                        DA1 = (byte)(A2 + DA1 - (A2 * DA1 + 255 >> 8));
                        messageCache[fontList + 2 * n] = DR;
                        messageCache[fontList + 2 * n + 1] = DA1;
                    }
                }
            }
        }
    }
}
