/*
 * Composites source pixels onto destination buffers in place with an overlay blend, one overload
 * per pixel layout. Every method walks containerCount pixels and skips any pixel whose coverage
 * byte, or whose coverage-scaled source alpha, is zero. It premultiplies the source, and the
 * destination too where that has alpha. For each channel it then picks one of two overlay branches
 * by comparing twice the destination channel with the destination alpha. The JoinBookmark forms
 * keep destination alpha, while InsertDialog and ShowComponent write opaque RGB and single-channel
 * pixels. Each comes in an array-source form and a solid packed-colour form.
 */
namespace MivaFen.Render.Xamarin.Mac {

    /// <summary>
    /// Has no fields, and every method works only on the buffers and offsets passed in, so calls
    /// share no state and need no order.
    /// </summary>
    internal class ProcessTree : PaneLayout {
        /// <summary>
        /// Packed ARGB source array onto a packed ARGB destination. Source pixel n is at
        /// currentAddress[uriHandle+n], its coverage byte is at dataCache[addressHandle+n], and the
        /// destination is messageCache[fontList+n].
        /// </summary>
        internal override void JoinBookmark(int[] messageCache, int fontList, int containerCount, int[] currentAddress, int uriHandle, byte[] dataCache, int addressHandle) {
            for (int n = 0; n < containerCount; n++) {
                // A zero coverage byte skips the pixel entirely, so destination pixels outside the
                // mask are never rewritten.
                if (dataCache[addressHandle + n] != 0) {
                    // Alpha comes from bits 24–31, then red, green and blue from the lower bytes.
                    byte A2 = (byte)(currentAddress[uriHandle + n] >> 24 & 0xFF);
                    byte R1 = (byte)(currentAddress[uriHandle + n] >> 16 & 0xFF);
                    byte G1 = (byte)(currentAddress[uriHandle + n] >> 8 & 0xFF);
                    byte B1 = (byte)(currentAddress[uriHandle + n] & 0xFF);
                    // Coverage scales only the source alpha, and the colour is premultiplied
                    // afterwards by the reduced alpha. Skipping this at full coverage changes
                    // nothing, because (A*255+255)>>8 equals A for every byte A.
                    if (dataCache[addressHandle + n] < 255) {
                        // (x*y+255)>>8 approximates x*y/255 in byte range. For example, alpha 200
                        // at coverage 128 gives (25600+255)>>8 = 100.
                        A2 = (byte)((A2 * dataCache[addressHandle + n] + 255) >> 8);
                    }
                    // A source that is fully transparent after coverage would not change the
                    // destination, so the pixel is left alone.
                    if (A2 != 0) {
                        // SR, SG and SB are the source channels premultiplied by the
                        // coverage-scaled alpha.
                        byte SR = (byte)(R1 * A2 + 255 >> 8);
                        byte SG = (byte)(G1 * A2 + 255 >> 8);
                        byte SB = (byte)(B1 * A2 + 255 >> 8);
                        // The destination is unpacked the same way, and its colour is
                        // premultiplied by its own alpha A1 so both sides enter the blend in the
                        // same form.
                        byte A1 = (byte)(messageCache[fontList + n] >> 24 & 0xFF);
                        byte R2 = (byte)(messageCache[fontList + n] >> 16 & 0xFF);
                        byte G2 = (byte)(messageCache[fontList + n] >> 8 & 0xFF);
                        byte B2 = (byte)(messageCache[fontList + n] & 0xFF);
                        byte DR = (byte)(R2 * A1 + 255 >> 8);
                        byte DG = (byte)(G2 * A1 + 255 >> 8);
                        byte DB = (byte)(B2 * A1 + 255 >> 8);
                        // DVA is 1−Da and DVR is 1−Sa on a 0..255 scale. They weight the part of
                        // each layer that shows where the other is absent.
                        var DVA = (byte)(255 - A1);
                        var DVR = (byte)(255 - A2);
                        // This is overlay per channel. When twice the stored destination channel
                        // is below the destination alpha, the result is 2·S·D + S·(1−Da) +
                        // D·(1−Sa). Otherwise it is S·(1+Da) + D·(1+Sa) − 2·S·D − Sa·Da, which is
                        // the expanded form of Sa·Da − 2(Da−D)(Sa−S) + S(1−Da) + D(1−Sa). The
                        // products are on a 255² scale, and >>8 brings them back to byte scale.
                        R2 = (byte)(2 * R2 < A1 ? (2 * SR * DR + SR * DVA + DR * DVR) >> 8 : (SR * (255 + A1) + DR * (255 + A2) - 2 * DR * SR - A1 * A2 + 255) >> 8);
                        G2 = (byte)(2 * G2 < A1 ? (2 * SG * DG + SG * DVA + DG * DVR) >> 8 : (SG * (255 + A1) + DG * (255 + A2) - 2 * DG * SG - A1 * A2 + 255) >> 8);
                        B2 = (byte)(2 * B2 < A1 ? (2 * SB * DB + SB * DVA + DB * DVR) >> 8 : (SB * (255 + A1) + DB * (255 + A2) - 2 * DB * SB - A1 * A2 + 255) >> 8);
                        // The result alpha is the union Sa + Da − Sa·Da. For example, 128 over 128
                        // gives 256 − ((16384+255)>>8) = 256 − 64 = 192.
                        A1 = (byte)(A2 + A1 - (A2 * A1 + 255 >> 8));
                        // The blended channels are packed as they leave the blend, beside the
                        // union alpha. An alpha of 128 or more makes the int negative, which the
                        // shift-and-mask reads still decode correctly.
                        messageCache[fontList + n] = (A1 << 24) + (R2 << 16) + (G2 << 8) + B2;
                    }
                }
            }
        }
        /// <summary>
        /// Solid-colour form: currentAddress is one packed ARGB colour used for every pixel,
        /// uriHandle is the coverage array and dataCache is the offset into it. The colour is
        /// unpacked again for each pixel because A2 and SR..SB are overwritten by the coverage and
        /// premultiply steps.
        /// </summary>
        internal override void JoinBookmark(int[] messageCache, int fontList, int containerCount, int currentAddress, byte[] uriHandle, int dataCache) {
            for (int n = 0; n < containerCount; n++) {
                if (uriHandle[dataCache + n] != 0) {
                    byte A2 = (byte)(currentAddress >> 24 & 0xFF);
                    byte SR = (byte)(currentAddress >> 16 & 0xFF);
                    byte SG = (byte)(currentAddress >> 8 & 0xFF);
                    byte SB = (byte)(currentAddress & 0xFF);
                    if (uriHandle[dataCache + n] < 255) {
                        A2 = (byte)((A2 * uriHandle[dataCache + n] + 255) >> 8);
                    }
                    if (A2 != 0) {
                        SR = (byte)(SR * A2 + 255 >> 8);
                        SG = (byte)(SG * A2 + 255 >> 8);
                        SB = (byte)(SB * A2 + 255 >> 8);
                        byte A1 = (byte)(messageCache[fontList + n] >> 24 & 0xFF);
                        byte R2 = (byte)(messageCache[fontList + n] >> 16 & 0xFF);
                        byte G2 = (byte)(messageCache[fontList + n] >> 8 & 0xFF);
                        byte B2 = (byte)(messageCache[fontList + n] & 0xFF);
                        byte DR = (byte)(R2 * A1 + 255 >> 8);
                        byte DG = (byte)(G2 * A1 + 255 >> 8);
                        byte DB = (byte)(B2 * A1 + 255 >> 8);
                        var DVA = (byte)(255 - A1);
                        var DVR = (byte)(255 - A2);
                        R2 = (byte)(2 * R2 < A1 ? (2 * SR * DR + SR * DVA + DR * DVR) >> 8 : (SR * (255 + A1) + DR * (255 + A2) - 2 * DR * SR - A1 * A2 + 255) >> 8);
                        G2 = (byte)(2 * G2 < A1 ? (2 * SG * DG + SG * DVA + DG * DVR) >> 8 : (SG * (255 + A1) + DG * (255 + A2) - 2 * DG * SG - A1 * A2 + 255) >> 8);
                        B2 = (byte)(2 * B2 < A1 ? (2 * SB * DB + SB * DVA + DB * DVR) >> 8 : (SB * (255 + A1) + DB * (255 + A2) - 2 * DB * SB - A1 * A2 + 255) >> 8);
                        A1 = (byte)(A2 + A1 - (A2 * A1 + 255 >> 8));
                        messageCache[fontList + n] = (A1 << 24) + (R2 << 16) + (G2 << 8) + B2;
                    }
                }
            }
        }
        /// <summary>
        /// Byte-array form: the source and the destination are 4 bytes per pixel in R, G, B, A
        /// order, so pixel n starts at offset + 4*n. The blend itself matches the packed-int form.
        /// </summary>
        internal override void JoinBookmark(byte[] messageCache, int fontList, int containerCount, byte[] currentAddress, int uriHandle, byte[] dataCache, int addressHandle) {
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
                        // Destination alpha is the fourth byte of each pixel, and the colour is
                        // premultiplied by it below.
                        byte R2 = messageCache[fontList + 4 * n];
                        byte G2 = messageCache[fontList + 4 * n + 1];
                        byte B2 = messageCache[fontList + 4 * n + 2];
                        byte A1 = messageCache[fontList + 4 * n + 3];
                        byte DR = (byte)(R2 * A1 + 255 >> 8);
                        byte DG = (byte)(G2 * A1 + 255 >> 8);
                        byte DB = (byte)(B2 * A1 + 255 >> 8);
                        var DVA = (byte)(255 - A1);
                        var DVR = (byte)(255 - A2);
                        R2 = (byte)(2 * R2 < A1 ? (2 * SR * DR + SR * DVA + DR * DVR) >> 8 : (SR * (255 + A1) + DR * (255 + A2) - 2 * DR * SR - A1 * A2 + 255) >> 8);
                        G2 = (byte)(2 * G2 < A1 ? (2 * SG * DG + SG * DVA + DG * DVR) >> 8 : (SG * (255 + A1) + DG * (255 + A2) - 2 * DG * SG - A1 * A2 + 255) >> 8);
                        B2 = (byte)(2 * B2 < A1 ? (2 * SB * DB + SB * DVA + DB * DVR) >> 8 : (SB * (255 + A1) + DB * (255 + A2) - 2 * DB * SB - A1 * A2 + 255) >> 8);
                        A1 = (byte)(A2 + A1 - (A2 * A1 + 255 >> 8));
                        // Results go back in the same R, G, B, A order they were read.
                        messageCache[fontList + 4 * n] = R2;
                        messageCache[fontList + 4 * n + 1] = G2;
                        messageCache[fontList + 4 * n + 2] = B2;
                        messageCache[fontList + 4 * n + 3] = A1;
                    }
                }
            }
        }
        /// <summary>
        /// Solid packed ARGB colour onto an RGBA byte destination. The colour is read from ARGB bit
        /// positions, while the destination bytes are in R, G, B, A order.
        /// </summary>
        internal override void JoinBookmark(byte[] messageCache, int fontList, int containerCount, int currentAddress, byte[] uriHandle, int dataCache) {
            for (int n = 0; n < containerCount; n++) {
                if (uriHandle[dataCache + n] != 0) {
                    // This is unpacked again for each pixel because coverage and premultiplication
                    // overwrite A2 and SR..SB.
                    byte A2 = (byte)(currentAddress >> 24 & 0xFF);
                    byte SR = (byte)(currentAddress >> 16 & 0xFF);
                    byte SG = (byte)(currentAddress >> 8 & 0xFF);
                    byte SB = (byte)(currentAddress & 0xFF);
                    if (uriHandle[dataCache + n] < 255) {
                        A2 = (byte)((A2 * uriHandle[dataCache + n] + 255) >> 8);
                    }
                    if (A2 != 0) {
                        SR = (byte)(SR * A2 + 255 >> 8);
                        SG = (byte)(SG * A2 + 255 >> 8);
                        SB = (byte)(SB * A2 + 255 >> 8);
                        byte R2 = messageCache[fontList + 4 * n];
                        byte G2 = messageCache[fontList + 4 * n + 1];
                        byte B2 = messageCache[fontList + 4 * n + 2];
                        byte A1 = messageCache[fontList + 4 * n + 3];
                        byte DR = (byte)(R2 * A1 + 255 >> 8);
                        byte DG = (byte)(G2 * A1 + 255 >> 8);
                        byte DB = (byte)(B2 * A1 + 255 >> 8);
                        var DVA = (byte)(255 - A1);
                        var DVR = (byte)(255 - A2);
                        R2 = (byte)(2 * R2 < A1 ? (2 * SR * DR + SR * DVA + DR * DVR) >> 8 : (SR * (255 + A1) + DR * (255 + A2) - 2 * DR * SR - A1 * A2 + 255) >> 8);
                        G2 = (byte)(2 * G2 < A1 ? (2 * SG * DG + SG * DVA + DG * DVR) >> 8 : (SG * (255 + A1) + DG * (255 + A2) - 2 * DG * SG - A1 * A2 + 255) >> 8);
                        B2 = (byte)(2 * B2 < A1 ? (2 * SB * DB + SB * DVA + DB * DVR) >> 8 : (SB * (255 + A1) + DB * (255 + A2) - 2 * DB * SB - A1 * A2 + 255) >> 8);
                        A1 = (byte)(A2 + A1 - (A2 * A1 + 255 >> 8));
                        messageCache[fontList + 4 * n] = R2;
                        messageCache[fontList + 4 * n + 1] = G2;
                        messageCache[fontList + 4 * n + 2] = B2;
                        messageCache[fontList + 4 * n + 3] = A1;
                    }
                }
            }
        }
        /// <summary>
        /// RGBA source onto an opaque RGB destination. The source colour is premultiplied by A2,
        /// and coverage scales the source colour and alpha together.
        /// </summary>
        internal override void InsertDialog(byte[] messageCache, int fontList, int containerCount, byte[] currentAddress, int uriHandle, byte[] dataCache, int addressHandle) {
            // The destination has no alpha channel, so A1 is fixed at 255. That makes DVA zero and
            // drops the S·(1−Da) terms from both overlay branches.
            byte A1 = 255;
            for (int n = 0; n < containerCount; n++) {
                if (dataCache[addressHandle + n] != 0) {
                    byte R2 = currentAddress[uriHandle + 4 * n];
                    byte G2 = currentAddress[uriHandle + 4 * n + 1];
                    byte B2 = currentAddress[uriHandle + 4 * n + 2];
                    byte A2 = currentAddress[uriHandle + 4 * n + 3];
                    R2 = (byte)((R2 * A2 + 255) >> 8);
                    G2 = (byte)((G2 * A2 + 255) >> 8);
                    B2 = (byte)((B2 * A2 + 255) >> 8);
                    if (dataCache[addressHandle + n] < 255) {
                        R2 = (byte)((R2 * dataCache[addressHandle + n] + 255) >> 8);
                        G2 = (byte)((G2 * dataCache[addressHandle + n] + 255) >> 8);
                        B2 = (byte)((B2 * dataCache[addressHandle + n] + 255) >> 8);
                        A2 = (byte)((A2 * dataCache[addressHandle + n] + 255) >> 8);
                    }
                    if (A2 != 0) {
                        // Destination pixels are 3 bytes wide, so pixel n starts at fontList +
                        // 3*n, while the source stays at 4 bytes per pixel.
                        byte DR = messageCache[fontList + 3 * n];
                        byte DG = messageCache[fontList + 3 * n + 1];
                        byte DB = messageCache[fontList + 3 * n + 2];
                        var DVA = (byte)(255 - A1);
                        var DVR = (byte)(255 - A2);
                        // M1 is Sa·Da, the leading term of the screen-like branch. With an opaque
                        // source red of 200 at full coverage over a red of 100, 2·100 < 255, so
                        // the result is (2·200·100)>>8 = 156. Over a red of 200 it is (65025 −
                        // 2·55·55 + 255)>>8 = 231.
                        var M1 = A2 * A1;
                        DR = (byte)(2 * DR < A1 ? (2 * R2 * DR + R2 * DVA + DR * DVR) >> 8 : (M1 - 2 * (A1 - DR) * (A2 - R2) + R2 * DVA + DR * DVR + 255) >> 8);
                        DG = (byte)(2 * DG < A1 ? (2 * G2 * DG + G2 * DVA + DG * DVR) >> 8 : (M1 - 2 * (A1 - DG) * (A2 - G2) + G2 * DVA + DG * DVR + 255) >> 8);
                        DB = (byte)(2 * DB < A1 ? (2 * B2 * DB + B2 * DVA + DB * DVR) >> 8 : (M1 - 2 * (A1 - DB) * (A2 - B2) + B2 * DVA + DB * DVR + 255) >> 8);
                        messageCache[fontList + 3 * n] = DR;
                        messageCache[fontList + 3 * n + 1] = DG;
                        messageCache[fontList + 3 * n + 2] = DB;
                    }
                }
            }
        }
        /// <summary>
        /// Solid ARGB colour onto an RGB destination. The colour channels are scaled by alpha
        /// before coverage is applied.
        /// </summary>
        internal override void InsertDialog(byte[] messageCache, int fontList, int containerCount, int currentAddress, byte[] uriHandle, int dataCache) {
            byte A1 = 255;
            for (int n = 0; n < containerCount; n++) {
                if (uriHandle[dataCache + n] != 0) {
                    // The colour is unpacked and premultiplied inside the loop because coverage
                    // rescales R2..B2 and A2 in place for each pixel.
                    byte A2 = (byte)(currentAddress >> 24 & 0xFF);
                    byte R2 = (byte)(currentAddress >> 16 & 0xFF);
                    byte G2 = (byte)(currentAddress >> 8 & 0xFF);
                    byte B2 = (byte)(currentAddress & 0xFF);
                    R2 = (byte)(R2 * A2 + 255 >> 8);
                    G2 = (byte)(G2 * A2 + 255 >> 8);
                    B2 = (byte)(B2 * A2 + 255 >> 8);
                    if (uriHandle[dataCache + n] < 255) {
                        R2 = (byte)((R2 * uriHandle[dataCache + n] + 255) >> 8);
                        G2 = (byte)((G2 * uriHandle[dataCache + n] + 255) >> 8);
                        B2 = (byte)((B2 * uriHandle[dataCache + n] + 255) >> 8);
                        A2 = (byte)((A2 * uriHandle[dataCache + n] + 255) >> 8);
                    }
                    if (A2 != 0) {
                        byte DR = messageCache[fontList + 3 * n];
                        byte DG = messageCache[fontList + 3 * n + 1];
                        byte DB = messageCache[fontList + 3 * n + 2];
                        var DVA = (byte)(255 - A1);
                        var DVR = (byte)(255 - A2);
                        var M1 = A2 * A1;
                        DR = (byte)(2 * DR < A1 ? (2 * R2 * DR + R2 * DVA + DR * DVR) >> 8 : (M1 - 2 * (A1 - DR) * (A2 - R2) + R2 * DVA + DR * DVR + 255) >> 8);
                        DG = (byte)(2 * DG < A1 ? (2 * G2 * DG + G2 * DVA + DG * DVR) >> 8 : (M1 - 2 * (A1 - DG) * (A2 - G2) + G2 * DVA + DG * DVR + 255) >> 8);
                        DB = (byte)(2 * DB < A1 ? (2 * B2 * DB + B2 * DVA + DB * DVR) >> 8 : (M1 - 2 * (A1 - DB) * (A2 - B2) + B2 * DVA + DB * DVR + 255) >> 8);
                        messageCache[fontList + 3 * n] = DR;
                        messageCache[fontList + 3 * n + 1] = DG;
                        messageCache[fontList + 3 * n + 2] = DB;
                    }
                }
            }
        }
        /// <summary>
        /// Single-channel opaque destination, 1 byte per pixel, with a 2-byte source of value then
        /// alpha. The value is premultiplied by alpha, and coverage then scales value and alpha
        /// together.
        /// </summary>
        internal override void ShowComponent(byte[] messageCache, int fontList, int containerCount, byte[] currentAddress, int uriHandle, byte[] dataCache, int addressHandle) {
            byte A1 = 255;
            for (int n = 0; n < containerCount; n++) {
                if (dataCache[addressHandle + n] != 0) {
                    byte SA = currentAddress[uriHandle + 2 * n];
                    byte A2 = currentAddress[uriHandle + 2 * n + 1];
                    SA = (byte)((SA * A2 + 255) >> 8);
                    if (dataCache[addressHandle + n] < 255) {
                        SA = (byte)((SA * dataCache[addressHandle + n] + 255) >> 8);
                        A2 = (byte)((A2 * dataCache[addressHandle + n] + 255) >> 8);
                    }
                    if (A2 != 0) {
                        byte DR = messageCache[fontList + n];
                        var DVA = (byte)(255 - A1);
                        var DVR = (byte)(255 - A2);
                        var M1 = A2 * A1;
                        // This is the same two-branch overlay as InsertDialog, on one channel,
                        // with SA as the premultiplied source value and Da fixed at 255.
                        DR = (byte)(2 * DR < A1 ? (2 * SA * DR + SA * DVA + DR * DVR) >> 8 : (M1 - 2 * (A1 - DR) * (A2 - SA) + SA * DVA + DR * DVR + 255) >> 8);
                        messageCache[fontList + n] = DR;
                    }
                }
            }
        }
        /// <summary>
        /// Solid form: the value is the low byte of currentAddress and the alpha is bits 8–15.
        /// Higher bits are ignored.
        /// </summary>
        internal override void ShowComponent(byte[] messageCache, int fontList, int containerCount, int currentAddress, byte[] uriHandle, int dataCache) {
            byte A1 = 255;
            for (int n = 0; n < containerCount; n++) {
                if (uriHandle[dataCache + n] != 0) {
                    byte A2 = (byte)(currentAddress >> 8 & 0xFF);
                    byte SA = (byte)(currentAddress & 0xFF);
                    SA = (byte)(SA * A2 + 255 >> 8);
                    if (uriHandle[dataCache + n] < 255) {
                        SA = (byte)((SA * uriHandle[dataCache + n] + 255) >> 8);
                        A2 = (byte)((A2 * uriHandle[dataCache + n] + 255) >> 8);
                    }
                    if (A2 != 0) {
                        byte DR = messageCache[fontList + n];
                        var DVA = (byte)(255 - A1);
                        var DVR = (byte)(255 - A2);
                        var M1 = A2 * A1;
                        DR = (byte)(2 * DR < A1 ? (2 * SA * DR + SA * DVA + DR * DVR) >> 8 : (M1 - 2 * (A1 - DR) * (A2 - SA) + SA * DVA + DR * DVR + 255) >> 8);
                        messageCache[fontList + n] = DR;
                    }
                }
            }
        }
    }
}
