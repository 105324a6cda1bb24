/*
 * Blends source pixels in place into a destination buffer with an overlay blend, under one mask
 * byte per pixel. PublishDevice takes packed ARGB or RGBA byte destinations, FreeBitmap a
 * three-byte opaque destination, and ListMethod a one-byte opaque destination. Each channel picks
 * multiply or screen depending on how light the destination channel is. The PublishDevice paths
 * premultiply both sides, blend, and divide by the new alpha. FreeBitmap and ListMethod
 * premultiply only the source and mask its colour along with its alpha, so their opaque
 * destination needs no conversion back.
 */
namespace MivaFen.Render.Xamarin.Android {
    /// <summary>
    ///    <para>Blends pixel rows using the overlay blend mode.</para>
    /// </summary>
    internal class MethodSettings : RegistryTree {
        /// <summary>
        /// Constructs a new instance of this class.
        /// </summary>
        public MethodSettings() {
            // No other initialization is needed.
        }
        /// <summary>
        /// Overlay of packed ARGB source pixels onto packed destination pixels, with one mask byte
        /// per pixel. It has no separate path for a transparent destination: with a1 = 0 the
        /// premultiplied destination is zero and ia1 is 255, so the blend gives the premultiplied
        /// source, which the division by the new alpha turns back into the source colour.
        /// </summary>
        internal override void PublishDevice(int[] rootSyncObject, int childReason,
                                             int uriLength, int[] timerList, int colorToken,
                                             byte[] categoryID, int logDisposed) {
            // One mask byte per pixel is read from categoryID at logDisposed. The source,
            // destination and mask spans each advance by one entry per pixel.
            for (int i = 0; i < uriLength; i++) {
                if (categoryID[logDisposed + i] == 0) {
                    continue; // No color at this position (skip)
                }
                // Alpha sits in bits 24-31, then red, green and blue. The 0xFF masks clear the
                // sign bits that >> carries in when alpha is 128 or more.
                byte a2 = (byte)((timerList[colorToken + i] >> 24) & 0xFF);
                byte r2 = (byte)((timerList[colorToken + i] >> 16) & 0xFF);
                byte g2 = (byte)((timerList[colorToken + i] >> 8) & 0xFF);
                byte b2 = (byte)((timerList[colorToken + i]) & 0xFF);
                // Masking rounds up, so a nonzero alpha stays nonzero; for example, alpha 1 under
                // mask 1 gives (1 + 255) >> 8 = 1. The a2 == 0 skip therefore catches only source
                // pixels that were already transparent.
                if (categoryID[logDisposed + i] < 255) {
                    a2 = (byte)((a2 * categoryID[logDisposed + i] + 255) >> 8);
                }
                if (a2 == 0) {
                    continue; // Nothing to draw (skip)
                }
                // Premultiplied source colour is at most a2. Example: red 200 at alpha 128 gives
                // (25600 + 255) >> 8 = 100.
                byte r2pre = (byte)((r2 * (int)a2 + 255) >> 8);
                byte g2pre = (byte)((g2 * (int)a2 + 255) >> 8);
                byte b2pre = (byte)((b2 * (int)a2 + 255) >> 8);
                byte a1 = (byte)((rootSyncObject[childReason + i] >> 24) & 0xFF);
                byte r1 = (byte)((rootSyncObject[childReason + i] >> 16) & 0xFF);
                byte g1 = (byte)((rootSyncObject[childReason + i] >> 8) & 0xFF);
                byte b1 = (byte)((rootSyncObject[childReason + i]) & 0xFF);
                // The destination is premultiplied unconditionally. With a1 = 0, every
                // premultiplied channel is (0 + 255) >> 8 = 0.
                byte r1pre = (byte)((r1 * (int)a1 + 255) >> 8);
                byte g1pre = (byte)((g1 * (int)a1 + 255) >> 8);
                byte b1pre = (byte)((b1 * (int)a1 + 255) >> 8);
                byte ia1 = (byte)(255 - a1);
                byte ia2 = (byte)(255 - a2);
                // Comparing 2 * r1pre with a1 picks the branch. A darker half multiplies: 2 * s * d
                // + s * (1 - da) + d * (1 - sa). A lighter half screens: s * (1 + da) + d * (1 +
                // sa) - 2 * s * d - sa * da. The ternary covers only the sum before the shift, and
                // it is evaluated in int so intermediate values above 65535 do not wrap.
                r1 = (byte)((2 * r1pre < a1 ? 2 * r2pre * r1pre + r2pre * ia1 + r1pre * ia2 : r2pre * (255 + a1) + r1pre * (255 + a2) - 2 * r1pre * r2pre - a1 * a2 + 255) >> 8);
                // Worked for red, opaque source 255 over opaque destination 200: r1pre is (51000 +
                // 255) >> 8 = 200, and 400 is not below 255, so the screen side runs. It gives 255
                // * 510 + 200 * 510 - 2 * 200 * 255 - 65025 + 255 = 65280, which shifts to 255.
                // With destination 100 instead, 200 < 255 picks the multiply side: 2 * 255 * 100 =
                // 51000, which shifts to 199.
                g1 = (byte)((2 * g1pre < a1 ? 2 * g2pre * g1pre + g2pre * ia1 + g1pre * ia2 : g2pre * (255 + a1) + g1pre * (255 + a2) - 2 * g1pre * g2pre - a1 * a2 + 255) >> 8);
                b1 = (byte)((2 * b1pre < a1 ? 2 * b2pre * b1pre + b2pre * ia1 + b1pre * ia2 : b2pre * (255 + a1) + b1pre * (255 + a2) - 2 * b1pre * b2pre - a1 * a2 + 255) >> 8);
                // New alpha is the union of both alphas. Because a2 is at least 1 here, the result
                // is at least a2, so the divisions below never divide by zero. Example: a1 = 0 and
                // a2 = 1 give 1 - ((0 + 255) >> 8) = 1.
                a1 = (byte)((a2 + a1) - ((a2 * a1 + 255) >> 8));
                // The blended channels are premultiplied; store them as straight colour like the
                // destination was read.
                r1 = (byte)System.Math.Min(255, r1 * 255 / a1);
                // Division by a1 undoes the premultiplication. Min holds any channel whose
                // premultiplied value ends above a1 at 255, instead of letting the byte cast wrap.
                g1 = (byte)System.Math.Min(255, g1 * 255 / a1);
                b1 = (byte)System.Math.Min(255, b1 * 255 / a1);
                // Repacked as ARGB. The fields do not overlap, so + works as a bitwise OR.
                rootSyncObject[childReason + i] = (a1 << 24) + (r1 << 16) + (g1 << 8) + b1;
            }
        }
        /// <summary>
        /// One packed ARGB colour over a packed span. Here colorToken is the mask array and
        /// categoryID is its start index.
        /// </summary>
        internal override void PublishDevice(int[] rootSyncObject, int childReason,
                                             int uriLength, int timerList,
                                             byte[] colorToken, int categoryID) {
            // The colour channels are the same for every pixel, so they are unpacked once.
            byte r2 = (byte)((timerList >> 16) & 0xFF);
            byte g2 = (byte)((timerList >> 8) & 0xFF);
            byte b2 = (byte)((timerList) & 0xFF);
            for (int i = 0; i < uriLength; i++) {
                if (colorToken[categoryID + i] == 0) {
                    continue; // No color at this position (skip)
                }
                // a2 must be re-read for each pixel: the mask step overwrites it, and keeping it
                // would compound masks across pixels.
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
                byte r1pre = (byte)((r1 * (int)a1 + 255) >> 8);
                byte g1pre = (byte)((g1 * (int)a1 + 255) >> 8);
                byte b1pre = (byte)((b1 * (int)a1 + 255) >> 8);
                byte ia1 = (byte)(255 - a1);
                byte ia2 = (byte)(255 - a2);
                // Red, green and blue each choose multiply or screen independently, so one pixel
                // can mix both sides.
                r1 = (byte)((2 * r1pre < a1 ? 2 * r2pre * r1pre + r2pre * ia1 + r1pre * ia2 : r2pre * (255 + a1) + r1pre * (255 + a2) - 2 * r1pre * r2pre - a1 * a2 + 255) >> 8);
                g1 = (byte)((2 * g1pre < a1 ? 2 * g2pre * g1pre + g2pre * ia1 + g1pre * ia2 : g2pre * (255 + a1) + g1pre * (255 + a2) - 2 * g1pre * g2pre - a1 * a2 + 255) >> 8);
                b1 = (byte)((2 * b1pre < a1 ? 2 * b2pre * b1pre + b2pre * ia1 + b1pre * ia2 : b2pre * (255 + a1) + b1pre * (255 + a2) - 2 * b1pre * b2pre - a1 * a2 + 255) >> 8);
                a1 = (byte)((a2 + a1) - ((a2 * a1 + 255) >> 8));
                // a2 is at least 1 here, so a1 is nonzero and the division is defined.
                r1 = (byte)System.Math.Min(255, r1 * 255 / a1);
                g1 = (byte)System.Math.Min(255, g1 * 255 / a1);
                b1 = (byte)System.Math.Min(255, b1 * 255 / a1);
                rootSyncObject[childReason + i] = (a1 << 24) + (r1 << 16) + (g1 << 8) + b1;
            }
        }
        /// <summary>
        /// RGBA byte spans for both source and destination. Pixel i sits at offset + 4 * i with
        /// alpha last, while the mask advances one byte per pixel.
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
                byte r1pre = (byte)((r1 * (int)a1 + 255) >> 8);
                byte g1pre = (byte)((g1 * (int)a1 + 255) >> 8);
                byte b1pre = (byte)((b1 * (int)a1 + 255) >> 8);
                byte ia1 = (byte)(255 - a1);
                byte ia2 = (byte)(255 - a2);
                // Same per-channel overlay and thresholds as the packed form, applied to channels
                // stored as bytes.
                r1 = (byte)((2 * r1pre < a1 ? 2 * r2pre * r1pre + r2pre * ia1 + r1pre * ia2 : r2pre * (255 + a1) + r1pre * (255 + a2) - 2 * r1pre * r2pre - a1 * a2 + 255) >> 8);
                g1 = (byte)((2 * g1pre < a1 ? 2 * g2pre * g1pre + g2pre * ia1 + g1pre * ia2 : g2pre * (255 + a1) + g1pre * (255 + a2) - 2 * g1pre * g2pre - a1 * a2 + 255) >> 8);
                b1 = (byte)((2 * b1pre < a1 ? 2 * b2pre * b1pre + b2pre * ia1 + b1pre * ia2 : b2pre * (255 + a1) + b1pre * (255 + a2) - 2 * b1pre * b2pre - a1 * a2 + 255) >> 8);
                a1 = (byte)((a2 + a1) - ((a2 * a1 + 255) >> 8));
                // Converted back to straight colour before storing, matching how the destination
                // bytes were read.
                r1 = (byte)System.Math.Min(255, r1 * 255 / a1);
                g1 = (byte)System.Math.Min(255, g1 * 255 / a1);
                b1 = (byte)System.Math.Min(255, b1 * 255 / a1);
                // Written back in R, G, B, A order. Skipped pixels keep their bytes.
                rootSyncObject[childReason + 4 * i] = r1;
                rootSyncObject[childReason + 4 * i + 1] = g1;
                rootSyncObject[childReason + 4 * i + 2] = b1;
                rootSyncObject[childReason + 4 * i + 3] = a1;
            }
        }
        /// <summary>
        /// Packed ARGB colour over an RGBA byte span. The int is unpacked as ARGB but written in
        /// the byte order R, G, B, A.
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
                // Re-extracted for each pixel because masking rewrites a2.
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
                byte r1pre = (byte)((r1 * (int)a1 + 255) >> 8);
                byte g1pre = (byte)((g1 * (int)a1 + 255) >> 8);
                byte b1pre = (byte)((b1 * (int)a1 + 255) >> 8);
                byte ia1 = (byte)(255 - a1);
                byte ia2 = (byte)(255 - a2);
                r1 = (byte)((2 * r1pre < a1 ? 2 * r2pre * r1pre + r2pre * ia1 + r1pre * ia2 : r2pre * (255 + a1) + r1pre * (255 + a2) - 2 * r1pre * r2pre - a1 * a2 + 255) >> 8);
                g1 = (byte)((2 * g1pre < a1 ? 2 * g2pre * g1pre + g2pre * ia1 + g1pre * ia2 : g2pre * (255 + a1) + g1pre * (255 + a2) - 2 * g1pre * g2pre - a1 * a2 + 255) >> 8);
                b1 = (byte)((2 * b1pre < a1 ? 2 * b2pre * b1pre + b2pre * ia1 + b1pre * ia2 : b2pre * (255 + a1) + b1pre * (255 + a2) - 2 * b1pre * b2pre - a1 * a2 + 255) >> 8);
                a1 = (byte)((a2 + a1) - ((a2 * a1 + 255) >> 8));
                r1 = (byte)System.Math.Min(255, r1 * 255 / a1);
                g1 = (byte)System.Math.Min(255, g1 * 255 / a1);
                b1 = (byte)System.Math.Min(255, b1 * 255 / a1);
                rootSyncObject[childReason + 4 * i] = r1;
                rootSyncObject[childReason + 4 * i + 1] = g1;
                rootSyncObject[childReason + 4 * i + 2] = b1;
                rootSyncObject[childReason + 4 * i + 3] = a1;
            }
        }
        /// <summary>
        /// Overlay onto an opaque three-byte RGB destination from an RGBA source. The colour
        /// channels are premultiplied by A1, and the mask then scales them as well as alpha.
        /// </summary>
        internal override void FreeBitmap(byte[] rootSyncObject, int childReason, int uriLength, byte[] timerList, int colorToken, byte[] categoryID, int logDisposed) {
            // A2 stands for the opaque destination, so iA1 is 0. The branch test below becomes 2 *
            // R2 < 255: destination channels of 127 or less multiply, and 128 or more screen.
            byte A2 = 255;
            for (int i = 0; i < uriLength; i++) {
                if (categoryID[logDisposed + i] == 0)
                    continue;
                byte A1 = timerList[colorToken + 4 * i + 3];
                byte R1 = timerList[colorToken + 4 * i + 0];
                byte G1 = timerList[colorToken + 4 * i + 1];
                byte B1 = timerList[colorToken + 4 * i + 2];
                // The colour is premultiplied before masking, so that masking then scales colour
                // and alpha by the same factor. The colour therefore stays premultiplied relative
                // to the masked A1.
                R1 = (byte)((R1 * A1 + 255) >> 8);
                G1 = (byte)((G1 * A1 + 255) >> 8);
                B1 = (byte)((B1 * A1 + 255) >> 8);
                if (categoryID[logDisposed + i] < 255) {
                    R1 = (byte)((R1 * categoryID[logDisposed + i] + 255) >> 8);
                    G1 = (byte)((G1 * categoryID[logDisposed + i] + 255) >> 8);
                    B1 = (byte)((B1 * categoryID[logDisposed + i] + 255) >> 8);
                    A1 = (byte)((A1 * categoryID[logDisposed + i] + 255) >> 8);
                }
                // A1 becomes zero only if the source alpha was zero, since the rounding keeps
                // masked nonzero values nonzero.
                if (A1 == 0)
                    continue;
                // Destination pixels are three bytes wide and indexed by 3 * i, while the source
                // steps by 4 * i.
                byte R2 = rootSyncObject[childReason + 3 * i];
                byte G2 = rootSyncObject[childReason + 3 * i + 1];
                byte B2 = rootSyncObject[childReason + 3 * i + 2];
                byte iA1 = (byte)(255 - A2);
                byte iA2 = (byte)(255 - A1);
                // With A2 at 255, A1A2 is A1 * 255, the sa * da term of the screen side.
                int A1A2 = (A1 * A2);

                // Example, opaque source 255 over destination 200: the screen side gives 65025 - 2
                // * 55 * 0 + 0 + 0 + 255 = 65280, which shifts to 255. Over destination 100, the
                // multiply side gives 2 * 255 * 100 = 51000, which shifts to 199.
                R2 = (byte)((2 * R2 < A2 ? (2 * R1 * R2 + R1 * iA1 + R2 * iA2) : (A1A2 - 2 * (A2 - R2) * (A1 - R1) + R1 * iA1 + R2 * iA2 + 255)) >> 8);
                G2 = (byte)((2 * G2 < A2 ? (2 * G1 * G2 + G1 * iA1 + G2 * iA2) : (A1A2 - 2 * (A2 - G2) * (A1 - G1) + G1 * iA1 + G2 * iA2 + 255)) >> 8);
                B2 = (byte)((2 * B2 < A2 ? (2 * B1 * B2 + B1 * iA1 + B2 * iA2) : (A1A2 - 2 * (A2 - B2) * (A1 - B1) + B1 * iA1 + B2 * iA2 + 255)) >> 8);
                rootSyncObject[childReason + 3 * i] = R2;
                rootSyncObject[childReason + 3 * i + 1] = G2;
                rootSyncObject[childReason + 3 * i + 2] = B2;
            }
        }
        /// <summary>
        /// Single packed ARGB colour over the three-byte destination. The premultiplied colour is
        /// computed once before the loop. Each pixel's mask then makes fresh copies A11, R11, G11
        /// and B11, leaving the hoisted values intact for the next pixel.
        /// </summary>
        internal override void FreeBitmap(byte[] rootSyncObject, int childReason, int uriLength, int timerList, byte[] colorToken, int categoryID) {
            byte A2 = 255;
            byte A1 = (byte)((timerList >> 24) & 0xFF);
            byte R1 = (byte)((timerList >> 16) & 0xFF);
            byte G1 = (byte)((timerList >> 8) & 0xFF);
            byte B1 = (byte)((timerList >> 0) & 0xFF);
            R1 = (byte)((R1 * A1 + 255) >> 8);
            G1 = (byte)((G1 * A1 + 255) >> 8);
            B1 = (byte)((B1 * A1 + 255) >> 8);
            for (int i = 0; i < uriLength; i++) {
                if (colorToken[categoryID + i] == 0)
                    continue;
                byte A11 = (colorToken[categoryID + i] < 255) ? (byte)((A1 * colorToken[categoryID + i] + 255) >> 8) : A1;
                byte R11 = (colorToken[categoryID + i] < 255) ? (byte)((R1 * colorToken[categoryID + i] + 255) >> 8) : R1;
                byte G11 = (colorToken[categoryID + i] < 255) ? (byte)((G1 * colorToken[categoryID + i] + 255) >> 8) : G1;
                byte B11 = (colorToken[categoryID + i] < 255) ? (byte)((B1 * colorToken[categoryID + i] + 255) >> 8) : B1;
                // Masking cannot zero a nonzero alpha, so this skip fires only when the colour's
                // alpha byte is zero.
                if (A11 == 0)
                    continue;
                byte R2 = rootSyncObject[childReason + 3 * i];
                byte G2 = rootSyncObject[childReason + 3 * i + 1];
                byte B2 = rootSyncObject[childReason + 3 * i + 2];
                byte iA1 = (byte)(255 - A2);
                byte iA2 = (byte)(255 - A11);
                int A1A2 = (A11 * A2);

                // Same overlay as the span overload, using the masked copies in place of the
                // source channels.
                R2 = (byte)((2 * R2 < A2 ? (2 * R11 * R2 + R11 * iA1 + R2 * iA2) : (A1A2 - 2 * (A2 - R2) * (A11 - R11) + R11 * iA1 + R2 * iA2 + 255)) >> 8);
                G2 = (byte)((2 * G2 < A2 ? (2 * G11 * G2 + G11 * iA1 + G2 * iA2) : (A1A2 - 2 * (A2 - G2) * (A11 - G11) + G11 * iA1 + G2 * iA2 + 255)) >> 8);
                B2 = (byte)((2 * B2 < A2 ? (2 * B11 * B2 + B11 * iA1 + B2 * iA2) : (A1A2 - 2 * (A2 - B2) * (A11 - B11) + B11 * iA1 + B2 * iA2 + 255)) >> 8);
                rootSyncObject[childReason + 3 * i] = R2;
                rootSyncObject[childReason + 3 * i + 1] = G2;
                rootSyncObject[childReason + 3 * i + 2] = B2;
            }
        }
        /// <summary>
        /// Two-byte source, colour byte then alpha, overlaid on a one-byte destination taken as
        /// opaque. The colour is premultiplied and then masked together with the alpha, as in
        /// FreeBitmap.
        /// </summary>
        internal override void ListMethod(byte[] rootSyncObject, int childReason, int uriLength, byte[] timerList, int colorToken, byte[] categoryID, int logDisposed) {
            byte A2 = 255;
            for (int i = 0; i < uriLength; i++) {
                if (categoryID[logDisposed + i] == 0)
                    continue;
                byte A1 = timerList[colorToken + 2 * i + 1];
                byte R1 = timerList[colorToken + 2 * i];
                R1 = (byte)((R1 * A1 + 255) >> 8);
                if (categoryID[logDisposed + i] < 255) {
                    R1 = (byte)((R1 * categoryID[logDisposed + i] + 255) >> 8);
                    A1 = (byte)((A1 * categoryID[logDisposed + i] + 255) >> 8);
                }
                if (A1 == 0)
                    continue;
                // The destination is one byte per pixel, so it advances by i while the source
                // advances by 2 * i.
                byte R2 = rootSyncObject[childReason + i];
                byte iA1 = (byte)(255 - A2);
                byte iA2 = (byte)(255 - A1);
                int A1A2 = (A1 * A2);
                // Example, source 255 at alpha 128 with a full mask over destination 50: R1
                // becomes (32640 + 255) >> 8 = 128. Since 100 < 255, the multiply side runs: (2 *
                // 128 * 50 + 0 + 50 * 127) >> 8 = 19150 >> 8 = 74.
                R2 = (byte)((2 * R2 < A2 ? (2 * R1 * R2 + R1 * iA1 + R2 * iA2) : (A1A2 - 2 * (A2 - R2) * (A1 - R1) + R1 * iA1 + R2 * iA2 + 255)) >> 8);
                rootSyncObject[childReason + i] = R2;
            }
        }
        /// <summary>
        /// Single colour: the low byte of timerList is the colour and bits 8-15 are its alpha. The
        /// colour is premultiplied once, and the masked copies A11 and R11 are made for each pixel.
        /// </summary>
        internal override void ListMethod(byte[] rootSyncObject, int childReason, int uriLength, int timerList, byte[] colorToken, int categoryID) {
            byte A2 = 255;
            byte A1 = (byte)((timerList >> 8) & 0xFF);
            byte R1 = (byte)((timerList) & 0xFF);
            R1 = (byte)((R1 * A1 + 255) >> 8);
            for (int i = 0; i < uriLength; i++) {
                if (colorToken[categoryID + i] == 0)
                    continue;
                byte A11 = (colorToken[categoryID + i] < 255) ? (byte)((A1 * colorToken[categoryID + i] + 255) >> 8) : A1;
                byte R11 = (colorToken[categoryID + i] < 255) ? (byte)((R1 * colorToken[categoryID + i] + 255) >> 8) : R1;
                // Skips only when the colour's alpha byte is zero, since masking keeps a nonzero
                // alpha nonzero.
                if (A11 == 0)
                    continue;
                byte R2 = rootSyncObject[childReason + i];
                byte iA1 = (byte)(255 - A2);
                byte iA2 = (byte)(255 - A11);
                int A1A2 = (A11 * A2);
                // Same threshold as the span overload: destination values of 127 or less multiply,
                // and 128 or more screen.
                R2 = (byte)((2 * R2 < A2 ? (2 * R11 * R2 + R11 * iA1 + R2 * iA2) : (A1A2 - 2 * (A2 - R2) * (A11 - R11) + R11 * iA1 + R2 * iA2 + 255)) >> 8);
                rootSyncObject[childReason + i] = R2;
            }
        }
    }
}
