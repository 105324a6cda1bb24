/*
 * Blends source colors into destination pixels under a per-pixel byte coverage mask, writing each
 * result back in place. Color channels use the premultiplied exclusion formula s + d - 2sd/255,
 * and alpha combines as Sa + Da - Sa*Da/255. The four ProcessCollection overrides share one
 * per-pixel path: skip on zero coverage, scale the source by coverage, skip on zero source alpha,
 * blend, then repack. They differ only in destination storage (packed ints or four bytes per
 * pixel) and in whether the source is an array or one packed color. No state lives between pixels
 * or calls.
 */
namespace MivaFen.Render.Mono
{
    internal class DockingPaneType : ProcessCollection
    {
        public DockingPaneType() { }

        /// <summary>
        /// Walks addressHeader pixels, with the source read from lockHandle at nextWrapper, the
        /// destination at rootPath from captionCollection, and the coverage at queryHandle from
        /// messageMap; all three advance one element per pixel, so each array must reach its offset
        /// plus addressHeader.
        /// </summary>
        internal override void CloseConnection(int[] rootPath, int captionCollection, int addressHeader, int[] lockHandle, int nextWrapper, byte[] queryHandle, int messageMap)
        {
            byte B, G, R, A, saA, saR, saG, saB;

            for (int j = 0; j < addressHeader; j++)
            {
                // Zero coverage leaves the destination pixel unchanged.
                if (queryHandle[messageMap + j] == 0)
                    continue;

                // The top byte goes into R, and the blend below uses R as the source alpha; G, B
                // and A carry the three color bytes that pair with saR, saG and saB.
                R = (byte)((lockHandle[nextWrapper + j] >> 24) & 0xff);
                G = (byte)((lockHandle[nextWrapper + j] >> 16) & 0xff);
                B = (byte)((lockHandle[nextWrapper + j] >> 8) & 0xff);
                A = (byte)((lockHandle[nextWrapper + j]) & 0xff);

                // Partial coverage scales all four bytes by coverage/256 with a +255 bias. For
                // example, a byte of 200 at coverage 128 gives (25600 + 255) >> 8 = 100.
                if (queryHandle[messageMap + j] < 255)
                {
                    G = (byte)(((G * queryHandle[messageMap + j]) + 255) >> 8);
                    B = (byte)(((B * queryHandle[messageMap + j]) + 255) >> 8);
                    A = (byte)(((A * queryHandle[messageMap + j]) + 255) >> 8);
                    R = (byte)(((R * queryHandle[messageMap + j]) + 255) >> 8);
                }

                // After scaling, a zero source alpha contributes nothing, so the pixel is skipped.
                if (R == 0)
                    continue;

                saA = (byte)((rootPath[captionCollection + j] >> 24) & 0xff);
                saR = (byte)((rootPath[captionCollection + j] >> 16) & 0xff);
                saG = (byte)((rootPath[captionCollection + j] >> 8) & 0xff);
                saB = (byte)((rootPath[captionCollection + j]) & 0xff);

                byte A1 = (byte)(255 - saA);
                byte B1 = (byte)(255 - R);

                // The saA and A1 terms sum to 255 times the source byte, and the R and B1 terms
                // sum to 255 times the destination byte. Each line therefore reduces to (255s +
                // 255d - 2sd + 255) >> 8, which stays in 0..255. For s = 200 and d = 100 it gives
                // (51000 + 25500 - 40000 + 255) >> 8 = 143. These lines must run before saA is
                // replaced, because they read the old destination alpha.
                saR = (byte)((G * saA + saR * R - 2 * G * saR + G * A1 + saR * B1 + 255) >> 8);
                saG = (byte)((B * saA + saG * R - 2 * B * saG + B * A1 + saG * B1 + 255) >> 8);
                saB = (byte)((A * saA + saB * R - 2 * A * saB + A * A1 + saB * B1 + 255) >> 8);

                // For R = 128 and saA = 200, the product term is (25600 + 255) >> 8 = 100, so the
                // new alpha is 228.
                saA = (byte)(R + saA - ((R * saA + 255) >> 8));

                rootPath[captionCollection + j] = (saA << 24) | (saR << 16) | (saG << 8) | saB;
            }
        }

        /// <summary>
        /// Same blend, but one packed color applies to every pixel, so only the mask is indexed per
        /// pixel and the color is unpacked and rescaled on each pass.
        /// </summary>
        internal override void CloseConnection(int[] rootPath, int captionCollection, int addressHeader, int lockHandle, byte[] nextWrapper, int queryHandle)
        {
            byte B, G, R, A, saA, saR, saG, saB;

            for (int j = 0; j < addressHeader; j++)
            {
                if (nextWrapper[queryHandle + j] == 0)
                    continue;

                R = (byte)((lockHandle >> 24) & 0xff);
                G = (byte)((lockHandle >> 16) & 0xff);
                B = (byte)((lockHandle >> 8) & 0xff);
                A = (byte)((lockHandle) & 0xff);

                if (nextWrapper[queryHandle + j] < 255)
                {
                    G = (byte)(((G * nextWrapper[queryHandle + j]) + 255) >> 8);
                    B = (byte)(((B * nextWrapper[queryHandle + j]) + 255) >> 8);
                    A = (byte)(((A * nextWrapper[queryHandle + j]) + 255) >> 8);
                    R = (byte)(((R * nextWrapper[queryHandle + j]) + 255) >> 8);
                }

                if (R == 0)
                    continue;

                saA = (byte)((rootPath[captionCollection + j] >> 24) & 0xff);
                saR = (byte)((rootPath[captionCollection + j] >> 16) & 0xff);
                saG = (byte)((rootPath[captionCollection + j] >> 8) & 0xff);
                saB = (byte)((rootPath[captionCollection + j]) & 0xff);

                byte A1 = (byte)(255 - saA);
                byte B1 = (byte)(255 - R);

                saR = (byte)((G * saA + saR * R - 2 * G * saR + G * A1 + saR * B1 + 255) >> 8);
                saG = (byte)((B * saA + saG * R - 2 * B * saG + B * A1 + saG * B1 + 255) >> 8);
                saB = (byte)((A * saA + saB * R - 2 * A * saB + A * A1 + saB * B1 + 255) >> 8);

                saA = (byte)(R + saA - ((R * saA + 255) >> 8));

                rootPath[captionCollection + j] = (saA << 24) | (saR << 16) | (saG << 8) | saB;
            }
        }

        /// <summary>
        /// Here each pixel spans four bytes. captionCollection and nextWrapper are byte offsets
        /// stepped by 4*j, while the mask still steps one byte per pixel.
        /// </summary>
        internal override void CloseConnection(byte[] rootPath, int captionCollection, int addressHeader, byte[] lockHandle, int nextWrapper, byte[] queryHandle, int messageMap)
        {
            byte B, G, R, A, saA, saR, saG, saB;

            for (int j = 0; j < addressHeader; j++)
            {
                if (queryHandle[messageMap + j] == 0)
                    continue;

                // In this layout the alpha (R) is byte 3 and the color bytes G, B and A are bytes
                // 0 to 2.
                R = lockHandle[nextWrapper + 4 * j + 3];
                G = lockHandle[nextWrapper + 4 * j + 0];
                B = lockHandle[nextWrapper + 4 * j + 1];
                A = lockHandle[nextWrapper + 4 * j + 2];

                if (queryHandle[messageMap + j] < 255)
                {
                    G = (byte)(((G * queryHandle[messageMap + j]) + 255) >> 8);
                    B = (byte)(((B * queryHandle[messageMap + j]) + 255) >> 8);
                    A = (byte)(((A * queryHandle[messageMap + j]) + 255) >> 8);
                    R = (byte)(((R * queryHandle[messageMap + j]) + 255) >> 8);
                }

                if (R == 0)
                    continue;

                // The destination uses the same order: saR, saG and saB at bytes 0 to 2 and saA at
                // byte 3.
                saG = rootPath[captionCollection + 4 * j + 1];
                saB = rootPath[captionCollection + 4 * j + 2];
                saR = rootPath[captionCollection + 4 * j + 0];
                saA = rootPath[captionCollection + 4 * j + 3];

                byte A1 = (byte)(255 - saA);
                byte B1 = (byte)(255 - R);

                saR = (byte)((G * saA + saR * R - 2 * G * saR + G * A1 + saR * B1 + 255) >> 8);
                saG = (byte)((B * saA + saG * R - 2 * B * saG + B * A1 + saG * B1 + 255) >> 8);
                saB = (byte)((A * saA + saB * R - 2 * A * saB + A * A1 + saB * B1 + 255) >> 8);

                // As in the other overloads, alpha is updated only after the three color lines
                // have used the old saA.
                saA = (byte)(R + saA - ((R * saA + 255) >> 8));

                rootPath[captionCollection + 4 * j + 1] = saG;
                rootPath[captionCollection + 4 * j + 2] = saB;
                rootPath[captionCollection + 4 * j + 0] = saR;
                rootPath[captionCollection + 4 * j + 3] = saA;
            }
        }

        /// <summary>
        /// The destination is in byte layout (alpha at byte 3), while the single color is unpacked
        /// from the int layout with alpha in its top byte.
        /// </summary>
        internal override void CloseConnection(byte[] rootPath, int captionCollection, int addressHeader, int lockHandle, byte[] nextWrapper, int queryHandle)
        {
            byte B, G, R, A, saA, saR, saG, saB;

            for (int j = 0; j < addressHeader; j++)
            {
                if (nextWrapper[queryHandle + j] == 0)
                    continue;

                R = (byte)((lockHandle >> 24) & 0xff);
                G = (byte)((lockHandle >> 16) & 0xff);
                B = (byte)((lockHandle >> 8) & 0xff);
                A = (byte)((lockHandle) & 0xff);

                if (nextWrapper[queryHandle + j] < 255)
                {
                    G = (byte)(((G * nextWrapper[queryHandle + j]) + 255) >> 8);
                    B = (byte)(((B * nextWrapper[queryHandle + j]) + 255) >> 8);
                    A = (byte)(((A * nextWrapper[queryHandle + j]) + 255) >> 8);
                    R = (byte)(((R * nextWrapper[queryHandle + j]) + 255) >> 8);
                }

                if (R == 0)
                    continue;

                saG = rootPath[captionCollection + 4 * j + 1];
                saB = rootPath[captionCollection + 4 * j + 2];
                saR = rootPath[captionCollection + 4 * j + 0];
                saA = rootPath[captionCollection + 4 * j + 3];

                byte A1 = (byte)(255 - saA);
                byte B1 = (byte)(255 - R);

                saR = (byte)((G * saA + saR * R - 2 * G * saR + G * A1 + saR * B1 + 255) >> 8);
                saG = (byte)((B * saA + saG * R - 2 * B * saG + B * A1 + saG * B1 + 255) >> 8);
                saB = (byte)((A * saA + saB * R - 2 * A * saB + A * A1 + saB * B1 + 255) >> 8);

                // The alpha update again runs last, after the color channels have read the old
                // saA.
                saA = (byte)(R + saA - ((R * saA + 255) >> 8));

                rootPath[captionCollection + 4 * j + 1] = saG;
                rootPath[captionCollection + 4 * j + 2] = saB;
                rootPath[captionCollection + 4 * j + 0] = saR;
                rootPath[captionCollection + 4 * j + 3] = saA;
            }
        }
    }
}
