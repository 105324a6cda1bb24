/*
 * Blends source pixels in place into a destination buffer of uriLength pixels, under one coverage
 * mask byte per pixel. Each method has two overloads: one reads a source span, the other applies
 * one packed colour across the span. PublishDevice handles four-channel pixels, packed into ints
 * as ARGB or stored as four RGBA bytes. FreeBitmap writes a three-byte opaque destination, and
 * ListMethod and UpdateWindow take a two-byte source of one colour byte then one alpha byte. Every
 * path scales source alpha by the mask, premultiplies the source, and combines with s * d + s * (1
 * - da) + d * (1 - sa).
 */
namespace MivaFen.Render.Xamarin.Android {
    /// <summary>
    ///    <para>Blends pixel rows using the multiply blend mode.</para>
    /// </summary>
    internal class EmulatorService : RegistryTree {
        /// <summary>
        /// Constructs a new instance of this class.
        /// </summary>
        public EmulatorService() {
            // No other initialization is needed.
        }
        /// <summary>
        /// Blends packed ARGB source pixels from timerList, starting at colorToken, into
        /// rootSyncObject, starting at childReason. Mask bytes come from categoryID, starting at
        /// logDisposed. All three offsets advance by one per pixel, so every span must hold
        /// uriLength entries from its offset, or the array indexer throws.
        /// </summary>
        internal override void PublishDevice(int[] rootSyncObject, int childReason,
                                             int uriLength, int[] timerList, int colorToken,
                                             byte[] categoryID, int logDisposed) {
            // A zero mask byte leaves the destination pixel untouched before any source value is
            // read.
            for (int i = 0; i < uriLength; i++) {
                if (categoryID[logDisposed + i] == 0) {
                    continue; // No color at this position (skip)
                }
                // Alpha sits in bits 24-31, then red, green and blue in descending bytes. The 0xFF
                // mask also strips the sign bits that >> shifts in when alpha is 128 or more.
                byte a2 = (byte)((timerList[colorToken + i] >> 24) & 0xFF);
                byte r2 = (byte)((timerList[colorToken + i] >> 16) & 0xFF);
                byte g2 = (byte)((timerList[colorToken + i] >> 8) & 0xFF);
                byte b2 = (byte)((timerList[colorToken + i]) & 0xFF);
                // Partial coverage scales alpha by mask / 255, using the (x * y + 255) >> 8
                // rounding used throughout. Example: alpha 255 and mask 128 give (32640 + 255) >>
                // 8 = 128. A mask of 255 skips the multiply, which would return the alpha
                // unchanged anyway.
                if (categoryID[logDisposed + i] < 255) {
                    a2 = (byte)((a2 * categoryID[logDisposed + i] + 255) >> 8);
                }
                // The rounding adds 255, so masking never turns a nonzero alpha into zero. This
                // skip therefore fires only for a source pixel whose own alpha is zero.
                if (a2 == 0) {
                    continue; // Nothing to draw (skip)
                }
                // Premultiplied colour never exceeds a2, because (255 * (a2 + 1)) >> 8 is at most
                // a2. Example: red 200 at alpha 128 gives (25600 + 255) >> 8 = 100.
                byte r2pre = (byte)((r2 * (int)a2 + 255) >> 8);
                byte g2pre = (byte)((g2 * (int)a2 + 255) >> 8);
                byte b2pre = (byte)((b2 * (int)a2 + 255) >> 8);
                byte a1 = (byte)((rootSyncObject[childReason + i] >> 24) & 0xFF);
                byte r1 = (byte)((rootSyncObject[childReason + i] >> 16) & 0xFF);
                byte g1 = (byte)((rootSyncObject[childReason + i] >> 8) & 0xFF);
                byte b1 = (byte)((rootSyncObject[childReason + i]) & 0xFF);
                // A transparent destination has nothing to mix with, so the else branch copies the
                // straight source colour and the masked alpha instead of running the blend.
                if (a1 != 0) {
                    byte r1pre = (byte)((r1 * (int)a1 + 255) >> 8);
                    byte g1pre = (byte)((g1 * (int)a1 + 255) >> 8);
                    byte b1pre = (byte)((b1 * (int)a1 + 255) >> 8);
                    byte ia2 = (byte)(255 - a2);
                    byte ia1 = (byte)(255 - a1);
                    // Multiply in premultiplied form, with each product divided by 255 through the
                    // shared rounding. Both premultiplied values are at most their alphas, so the
                    // sum stays at or below 65280 and the shifted result fits a byte. Example:
                    // opaque red 255 over opaque red 128 gives (255 * 128 + 0 + 0 + 255) >> 8 =
                    // 128.
                    r1 = (byte)((r2pre * r1pre + r2pre * ia1 + r1pre * ia2 + 255) >> 8);
                    g1 = (byte)((g2pre * g1pre + g2pre * ia1 + g1pre * ia2 + 255) >> 8);
                    b1 = (byte)((b2pre * b1pre + b2pre * ia1 + b1pre * ia2 + 255) >> 8);
                    // Result alpha is the union a2 + a1 - a2 * a1 / 255. Example: 128 over 128
                    // gives 256 - ((16384 + 255) >> 8) = 256 - 64 = 192.
                    a1 = (byte)((a2 + a1) - ((a2 * a1 + 255) >> 8));
                } else {
                    r1 = r2;
                    g1 = g2;
                    b1 = b2;
                    a1 = a2;
                }
                // The four fields do not overlap, so + acts as a bitwise OR. An a1 of 128 or more
                // lands in the sign bit, giving the negative int that holds that ARGB value.
                rootSyncObject[childReason + i] = (a1 << 24) + (r1 << 16) + (g1 << 8) + b1;
            }
        }
        /// <summary>
        /// Same blend with one packed ARGB colour, timerList, applied across the span. Here
        /// colorToken is the mask array and categoryID is its starting index.
        /// </summary>
        internal override void PublishDevice(int[] rootSyncObject, int childReason,
                                             int uriLength, int timerList,
                                             byte[] colorToken, int categoryID) {
            // The colour channels are the same for every pixel, so they are unpacked once before
            // the loop.
            byte r2 = (byte)((timerList >> 16) & 0xFF);
            byte g2 = (byte)((timerList >> 8) & 0xFF);
            byte b2 = (byte)((timerList) & 0xFF);
            for (int i = 0; i < uriLength; i++) {
                if (colorToken[categoryID + i] == 0) {
                    continue; // No color at this position (skip)
                }
                // Alpha is unpacked anew for each pixel because the mask step below overwrites a2.
                // Hoisting it would carry one pixel's masked alpha into the next.
                byte a2 = (byte)((timerList >> 24) & 0xFF);
                if (colorToken[categoryID + i] < 255) {
                    a2 = (byte)((a2 * colorToken[categoryID + i] + 255) >> 8);
                }
                if (a2 == 0) {
                    continue; // Nothing to draw (skip)
                }
                byte r2pre = (byte)((r2 * (int)a2 + 255) >> 8);
                byte g2pre = (byte)((g2 * (int)a2 + 255) >> 8);
                byte b2pre = (byte)((b2 * (int)a2 + 255) >> 8);
                byte a1 = (byte)((rootSyncObject[childReason + i] >> 24) & 0xFF);
                byte r1 = (byte)((rootSyncObject[childReason + i] >> 16) & 0xFF);
                byte g1 = (byte)((rootSyncObject[childReason + i] >> 8) & 0xFF);
                byte b1 = (byte)((rootSyncObject[childReason + i]) & 0xFF);
                if (a1 != 0) {
                    byte r1pre = (byte)((r1 * (int)a1 + 255) >> 8);
                    byte g1pre = (byte)((g1 * (int)a1 + 255) >> 8);
                    byte b1pre = (byte)((b1 * (int)a1 + 255) >> 8);
                    byte ia2 = (byte)(255 - a2);
                    byte ia1 = (byte)(255 - a1);
                    r1 = (byte)((r2pre * r1pre + r2pre * ia1 + r1pre * ia2 + 255) >> 8);
                    g1 = (byte)((g2pre * g1pre + g2pre * ia1 + g1pre * ia2 + 255) >> 8);
                    b1 = (byte)((b2pre * b1pre + b2pre * ia1 + b1pre * ia2 + 255) >> 8);
                    a1 = (byte)((a2 + a1) - ((a2 * a1 + 255) >> 8));
                } else {
                    r1 = r2;
                    g1 = g2;
                    b1 = b2;
                    a1 = a2;
                }
                rootSyncObject[childReason + i] = (a1 << 24) + (r1 << 16) + (g1 << 8) + b1;
            }
        }
        /// <summary>
        /// Byte-array form: each pixel takes four bytes in R, G, B, A order, so pixel i begins at
        /// offset + 4 * i. The mask still advances one byte per pixel. The offsets childReason and
        /// colorToken count bytes, not pixels.
        /// </summary>
        internal override void PublishDevice(byte[] rootSyncObject, int childReason,
                                             int uriLength, byte[] timerList, int colorToken,
                                             byte[] categoryID, int logDisposed) {
            for (int i = 0; i < uriLength; i++) {
                if (categoryID[logDisposed + i] == 0) {
                    continue; // No color at this position (skip)
                }
                byte r2 = timerList[colorToken + 4 * i];
                byte g2 = timerList[colorToken + 4 * i + 1];
                byte b2 = timerList[colorToken + 4 * i + 2];
                byte a2 = timerList[colorToken + 4 * i + 3];
                if (categoryID[logDisposed + i] < 255) {
                    a2 = (byte)((a2 * categoryID[logDisposed + i] + 255) >> 8);
                }
                if (a2 == 0) {
                    continue; // Nothing to draw (skip)
                }
                byte r2pre = (byte)((r2 * (int)a2 + 255) >> 8);
                byte g2pre = (byte)((g2 * (int)a2 + 255) >> 8);
                byte b2pre = (byte)((b2 * (int)a2 + 255) >> 8);
                byte r1 = rootSyncObject[childReason + 4 * i];
                byte g1 = rootSyncObject[childReason + 4 * i + 1];
                byte b1 = rootSyncObject[childReason + 4 * i + 2];
                byte a1 = rootSyncObject[childReason + 4 * i + 3];
                if (a1 != 0) {
                    byte r1pre = (byte)((r1 * (int)a1 + 255) >> 8);
                    byte g1pre = (byte)((g1 * (int)a1 + 255) >> 8);
                    byte b1pre = (byte)((b1 * (int)a1 + 255) >> 8);
                    byte ia2 = (byte)(255 - a2);
                    byte ia1 = (byte)(255 - a1);
                    r1 = (byte)((r2pre * r1pre + r2pre * ia1 + r1pre * ia2 + 255) >> 8);
                    g1 = (byte)((g2pre * g1pre + g2pre * ia1 + g1pre * ia2 + 255) >> 8);
                    b1 = (byte)((b2pre * b1pre + b2pre * ia1 + b1pre * ia2 + 255) >> 8);
                    a1 = (byte)((a2 + a1) - ((a2 * a1 + 255) >> 8));
                } else {
                    r1 = r2;
                    g1 = g2;
                    b1 = b2;
                    a1 = a2;
                }
                // Only pixels that passed both skips are written. Every other pixel keeps its
                // original four bytes.
                rootSyncObject[childReason + 4 * i] = r1;
                rootSyncObject[childReason + 4 * i + 1] = g1;
                rootSyncObject[childReason + 4 * i + 2] = b1;
                rootSyncObject[childReason + 4 * i + 3] = a1;
            }
        }
        /// <summary>
        /// Packed ARGB colour blended into an RGBA byte span. The int is unpacked as ARGB, and its
        /// channels are written in the byte order R, G, B, A.
        /// </summary>
        internal override void PublishDevice(byte[] rootSyncObject, int childReason,
                                             int uriLength, int timerList,
                                             byte[] colorToken, int categoryID) {
            byte r2 = (byte)((timerList >> 16) & 0xFF);
            byte g2 = (byte)((timerList >> 8) & 0xFF);
            byte b2 = (byte)((timerList) & 0xFF);
            for (int i = 0; i < uriLength; i++) {
                if (colorToken[categoryID + i] == 0) {
                    continue; // No color at this position (skip)
                }
                // Re-read for each pixel because the mask step overwrites a2.
                byte a2 = (byte)((timerList >> 24) & 0xFF);
                if (colorToken[categoryID + i] < 255) {
                    a2 = (byte)((a2 * colorToken[categoryID + i] + 255) >> 8);
                }
                if (a2 == 0) {
                    continue; // Nothing to draw (skip)
                }
                byte r2pre = (byte)((r2 * (int)a2 + 255) >> 8);
                byte g2pre = (byte)((g2 * (int)a2 + 255) >> 8);
                byte b2pre = (byte)((b2 * (int)a2 + 255) >> 8);
                byte r1 = rootSyncObject[childReason + 4 * i];
                byte g1 = rootSyncObject[childReason + 4 * i + 1];
                byte b1 = rootSyncObject[childReason + 4 * i + 2];
                byte a1 = rootSyncObject[childReason + 4 * i + 3];
                if (a1 != 0) {
                    byte r1pre = (byte)((r1 * (int)a1 + 255) >> 8);
                    byte g1pre = (byte)((g1 * (int)a1 + 255) >> 8);
                    byte b1pre = (byte)((b1 * (int)a1 + 255) >> 8);
                    byte ia2 = (byte)(255 - a2);
                    byte ia1 = (byte)(255 - a1);
                    r1 = (byte)((r2pre * r1pre + r2pre * ia1 + r1pre * ia2 + 255) >> 8);
                    g1 = (byte)((g2pre * g1pre + g2pre * ia1 + g1pre * ia2 + 255) >> 8);
                    b1 = (byte)((b2pre * b1pre + b2pre * ia1 + b1pre * ia2 + 255) >> 8);
                    a1 = (byte)((a2 + a1) - ((a2 * a1 + 255) >> 8));
                } else {
                    r1 = r2;
                    g1 = g2;
                    b1 = b2;
                    a1 = a2;
                }
                rootSyncObject[childReason + 4 * i] = r1;
                rootSyncObject[childReason + 4 * i + 1] = g1;
                rootSyncObject[childReason + 4 * i + 2] = b1;
                rootSyncObject[childReason + 4 * i + 3] = a1;
            }
        }
        /// <summary>
        /// Blends an RGBA byte source into a three-byte RGB destination that has no alpha channel.
        /// The names swap roles here: R1, G1, B1 and A1 are the source, and R2, G2 and B2 are the
        /// destination.
        /// </summary>
        internal override void FreeBitmap(byte[] rootSyncObject, int childReason, int uriLength, byte[] timerList, int colorToken, byte[] categoryID, int logDisposed) {
            // A2 is fixed at 255 for the opaque destination. As a result iA1 below is always 0,
            // and the term that keeps source colour over a transparent destination drops out.
            byte A2 = 255;
            for (int i = 0; i < uriLength; i++) {
                if (categoryID[logDisposed + i] == 0)
                    continue;
                byte R1 = timerList[colorToken + 4 * i + 0];
                byte G1 = timerList[colorToken + 4 * i + 1];
                byte B1 = timerList[colorToken + 4 * i + 2];
                byte A1 = timerList[colorToken + 4 * i + 3];
                if (categoryID[logDisposed + i] < 255)
                    A1 = (byte)((A1 * categoryID[logDisposed + i] + 255) >> 8);
                if (A1 == 0)
                    continue;
                byte R1pre = (byte)((R1 * A1 + 255) >> 8);
                byte G1pre = (byte)((G1 * A1 + 255) >> 8);
                byte B1pre = (byte)((B1 * A1 + 255) >> 8);
                // Destination pixels are three bytes wide, so their index steps by 3 * i while the
                // source steps by 4 * i.
                byte R2 = rootSyncObject[childReason + 3 * i];
                byte G2 = rootSyncObject[childReason + 3 * i + 1];
                byte B2 = rootSyncObject[childReason + 3 * i + 2];
                byte iA1 = (byte)(255 - A2);
                byte iA2 = (byte)(255 - A1);

                // Multiply with an opaque destination, whose colour is used as stored since its
                // alpha is 255. Example: source red 255 at alpha 128 (R1pre 128) over destination
                // red 100 gives (12800 + 0 + 100 * 127 + 255) >> 8 = 25755 >> 8 = 100. No alpha is
                // written.
                R2 = (byte)((R1pre * R2 + R1pre * iA1 + R2 * iA2 + 255) >> 8);
                G2 = (byte)((G1pre * G2 + G1pre * iA1 + G2 * iA2 + 255) >> 8);
                B2 = (byte)((B1pre * B2 + B1pre * iA1 + B2 * iA2 + 255) >> 8);
                rootSyncObject[childReason + 3 * i] = R2;
                rootSyncObject[childReason + 3 * i + 1] = G2;
                rootSyncObject[childReason + 3 * i + 2] = B2;
            }
        }
        /// <summary>
        /// Single packed ARGB colour over the three-byte destination. The colour bytes are unpacked
        /// once, and A1 is unpacked for each pixel because masking rewrites it.
        /// </summary>
        internal override void FreeBitmap(byte[] rootSyncObject, int childReason, int uriLength, int timerList, byte[] colorToken, int categoryID) {
            byte A2 = 255;
            byte R1 = (byte)((timerList >> 16) & 0xFF);
            byte G1 = (byte)((timerList >> 8) & 0xFF);
            byte B1 = (byte)((timerList >> 0) & 0xFF);
            for (int i = 0; i < uriLength; i++) {
                if (colorToken[categoryID + i] == 0)
                    continue;
                // Re-read for each pixel so the previous pixel's mask does not compound.
                byte A1 = (byte)((timerList >> 24) & 0xFF);
                if (colorToken[categoryID + i] < 255)
                    A1 = (byte)((A1 * colorToken[categoryID + i] + 255) >> 8);
                if (A1 == 0)
                    continue;
                byte R1pre = (byte)((R1 * A1 + 255) >> 8);
                byte G1pre = (byte)((G1 * A1 + 255) >> 8);
                byte B1pre = (byte)((B1 * A1 + 255) >> 8);
                byte R2 = rootSyncObject[childReason + 3 * i];
                byte G2 = rootSyncObject[childReason + 3 * i + 1];
                byte B2 = rootSyncObject[childReason + 3 * i + 2];
                byte iA1 = (byte)(255 - A2);
                byte iA2 = (byte)(255 - A1);

                R2 = (byte)((R1pre * R2 + R1pre * iA1 + R2 * iA2 + 255) >> 8);
                G2 = (byte)((G1pre * G2 + G1pre * iA1 + G2 * iA2 + 255) >> 8);
                B2 = (byte)((B1pre * B2 + B1pre * iA1 + B2 * iA2 + 255) >> 8);
                rootSyncObject[childReason + 3 * i] = R2;
                rootSyncObject[childReason + 3 * i + 1] = G2;
                rootSyncObject[childReason + 3 * i + 2] = B2;
            }
        }
        /// <summary>
        /// Two-byte source, colour byte first and alpha second, blended into a one-byte destination
        /// treated as opaque. No alpha is kept for the destination.
        /// </summary>
        internal override void ListMethod(byte[] rootSyncObject, int childReason, int uriLength, byte[] timerList, int colorToken, byte[] categoryID, int logDisposed) {
            byte A2 = 255;
            for (int i = 0; i < uriLength; i++) {
                if (categoryID[logDisposed + i] == 0)
                    continue;
                byte A1 = timerList[colorToken + 2 * i + 1];
                byte R1 = timerList[colorToken + 2 * i];
                if (categoryID[logDisposed + i] < 255)
                    A1 = (byte)((A1 * categoryID[logDisposed + i] + 255) >> 8);
                if (A1 == 0)
                    continue;
                byte R1pre = (byte)((R1 * A1 + 255) >> 8);
                byte R2 = rootSyncObject[childReason + i];
                // As in FreeBitmap, the fixed A2 of 255 makes iA1 zero.
                byte iA1 = (byte)(255 - A2);
                byte iA2 = (byte)(255 - A1);
                // Example: source 200 at alpha 255 over destination 255 gives R1pre = 200, then
                // (200 * 255 + 0 + 0 + 255) >> 8 = 51255 >> 8 = 200.
                R2 = (byte)((R1pre * R2 + R1pre * iA1 + R2 * iA2 + 255) >> 8);
                rootSyncObject[childReason + i] = R2;
            }
        }
        /// <summary>
        /// Single colour: the low byte of timerList is the colour value and bits 8-15 are its
        /// alpha. Higher bits are not read.
        /// </summary>
        internal override void ListMethod(byte[] rootSyncObject, int childReason, int uriLength, int timerList, byte[] colorToken, int categoryID) {
            byte A2 = 255;
            byte R1 = (byte)((timerList) & 0xFF);
            for (int i = 0; i < uriLength; i++) {
                if (colorToken[categoryID + i] == 0)
                    continue;
                // Re-read for each pixel because the mask step below overwrites A1.
                byte A1 = (byte)((timerList >> 8) & 0xFF);
                if (colorToken[categoryID + i] < 255)
                    A1 = (byte)((A1 * colorToken[categoryID + i] + 255) >> 8);
                if (A1 == 0)
                    continue;
                byte R1pre = (byte)((R1 * A1 + 255) >> 8);
                byte R2 = rootSyncObject[childReason + i];
                byte iA1 = (byte)(255 - A2);
                byte iA2 = (byte)(255 - A1);
                R2 = (byte)((R1pre * R2 + R1pre * iA1 + R2 * iA2 + 255) >> 8);
                rootSyncObject[childReason + i] = R2;
            }
        }
        /// <summary>
        /// Two-byte source into a two-byte destination that keeps its own alpha, colour byte first.
        /// Unlike ListMethod, the destination alpha is read per pixel, so iA1 lets source colour
        /// show through where the destination is transparent.
        /// </summary>
        internal override void UpdateWindow(byte[] rootSyncObject, int childReason, int uriLength, byte[] timerList, int colorToken, byte[] categoryID, int logDisposed) {
            for (int i = 0; i < uriLength; i++) {
                if (categoryID[logDisposed + i] == 0)
                    continue;
                byte A1 = timerList[colorToken + 2 * i + 1];
                byte R1 = timerList[colorToken + 2 * i];
                if (categoryID[logDisposed + i] < 255)
                    A1 = (byte)((A1 * categoryID[logDisposed + i] + 255) >> 8);
                if (A1 == 0)
                    continue;
                byte R1pre = (byte)((R1 * A1 + 255) >> 8);
                // The destination colour byte is used as stored, without premultiplying it by A2.
                byte R2 = rootSyncObject[childReason + 2 * i];
                byte A2 = rootSyncObject[childReason + 2 * i + 1];
                byte iA1 = (byte)(255 - A2);
                byte iA2 = (byte)(255 - A1);
                R2 = (byte)((R1pre * R2 + R1pre * iA1 + R2 * iA2 + 255) >> 8);
                // Destination alpha becomes the union of both alphas. Example: A1 = 255 over any
                // A2 gives 255 + A2 - ((255 * A2 + 255) >> 8) = 255.
                A2 = (byte)((A1 + A2) - ((A1 * A2 + 255) >> 8));
                rootSyncObject[childReason + 2 * i] = R2;
                rootSyncObject[childReason + 2 * i + 1] = A2;
            }
        }
        /// <summary>
        /// Single colour for the two-byte destination, with the same bit layout as the
        /// single-colour ListMethod: low byte colour, bits 8-15 alpha.
        /// </summary>
        internal override void UpdateWindow(byte[] rootSyncObject, int childReason, int uriLength, int timerList, byte[] colorToken, int categoryID) {
            byte R1 = (byte)((timerList) & 0xFF);
            for (int i = 0; i < uriLength; i++) {
                if (colorToken[categoryID + i] == 0)
                    continue;
                byte A1 = (byte)((timerList >> 8) & 0xFF);
                if (colorToken[categoryID + i] < 255)
                    A1 = (byte)((A1 * colorToken[categoryID + i] + 255) >> 8);
                if (A1 == 0)
                    continue;
                byte R1pre = (byte)((R1 * A1 + 255) >> 8);
                byte R2 = rootSyncObject[childReason + 2 * i];
                byte A2 = rootSyncObject[childReason + 2 * i + 1];
                byte iA1 = (byte)(255 - A2);
                byte iA2 = (byte)(255 - A1);
                R2 = (byte)((R1pre * R2 + R1pre * iA1 + R2 * iA2 + 255) >> 8);
                A2 = (byte)((A1 + A2) - ((A1 * A2 + 255) >> 8));
                rootSyncObject[childReason + 2 * i] = R2;
                rootSyncObject[childReason + 2 * i + 1] = A2;
            }
        }
    }
}
