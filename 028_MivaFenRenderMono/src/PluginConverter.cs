/*
 * Blends source colors into destination pixels under a per-pixel byte coverage mask using the
 * premultiplied difference formula s + d - 2*min(s*Da, d*Sa)/255, with alpha as Sa + Da -
 * Sa*Da/255. Math.Min, from the System import, picks the smaller cross product for each channel.
 * The four ProcessCollection overrides repeat one per-pixel path: skip on zero coverage, scale the
 * source by coverage, skip on zero source alpha, blend, and write back in place. They differ only
 * in packed-int or four-byte destinations and in an array source versus one packed color.
 */
using System;

namespace MivaFen.Render.Mono
{
    internal class PluginConverter : ProcessCollection
    {
        public PluginConverter() { }

        /// <summary>
        /// The source at lockHandle from nextWrapper, the destination at rootPath from
        /// captionCollection and the mask at queryHandle from messageMap each advance one int or
        /// byte per pixel, for addressHeader pixels.
        /// </summary>
        internal override void CloseConnection(int[] rootPath, int captionCollection, int addressHeader, int[] lockHandle, int nextWrapper, byte[] queryHandle, int messageMap)
        {
            byte B, G, R, A, saA, saR, saG, saB;

            for (int j = 0; j < addressHeader; j++)
            {
                // A zero mask byte leaves the pixel as it was.
                if (queryHandle[messageMap + j] == 0)
                    continue;

                // The top byte, held in R, serves as the source alpha in the formulas below; G, B
                // and A are its color bytes.
                R = (byte)((lockHandle[nextWrapper + j] >> 24) & 0xff);
                G = (byte)((lockHandle[nextWrapper + j] >> 16) & 0xff);
                B = (byte)((lockHandle[nextWrapper + j] >> 8) & 0xff);
                A = (byte)((lockHandle[nextWrapper + j]) & 0xff);

                // A byte of 255 at coverage 64 scales to (16320 + 255) >> 8 = 64; full coverage
                // skips this step.
                if (queryHandle[messageMap + j] < 255)
                {
                    G = (byte)(((G * queryHandle[messageMap + j]) + 255) >> 8);
                    B = (byte)(((B * queryHandle[messageMap + j]) + 255) >> 8);
                    A = (byte)(((A * queryHandle[messageMap + j]) + 255) >> 8);
                    R = (byte)(((R * queryHandle[messageMap + j]) + 255) >> 8);
                }

                // If scaling drove the source alpha to zero, there is nothing to blend.
                if (R == 0)
                    continue;

                saA = (byte)((rootPath[captionCollection + j] >> 24) & 0xff);
                saR = (byte)((rootPath[captionCollection + j] >> 16) & 0xff);
                saG = (byte)((rootPath[captionCollection + j] >> 8) & 0xff);
                saB = (byte)((rootPath[captionCollection + j]) & 0xff);

                // For G = 200, saR = 100 and both alphas 255: min(51000, 25500) = 25500, and
                // (51000 + 255) >> 8 = 200. The result is 200 + 100 - 200 = 100, the absolute
                // difference. These color lines run before saA is replaced because they need the
                // old destination alpha.
                saR= (byte)(G + saR - (((2 * Math.Min(G * saA, saR * R)) + 255) >> 8));
                saG= (byte)(B + saG - (((2 * Math.Min(B * saA, saG * R)) + 255) >> 8));
                saB= (byte)(A + saB - (((2 * Math.Min(A * saA, saB * R)) + 255) >> 8));
                saA= (byte)(R + saA - ((R * saA + 255) >> 8));

                rootPath[captionCollection + j] = (saA << 24) | (saR << 16) | (saG << 8) | saB;
            }
        }

        /// <summary>
        /// One packed color is used for every pixel; only the mask byte changes per pixel.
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

                saR= (byte)(G + saR - (((2 * Math.Min(G * saA, saR * R)) + 255) >> 8));
                saG= (byte)(B + saG - (((2 * Math.Min(B * saA, saG * R)) + 255) >> 8));
                saB= (byte)(A + saB - (((2 * Math.Min(A * saA, saB * R)) + 255) >> 8));
                // As in the array overload, alpha is recomputed only after the three channels have
                // read the old saA.
                saA= (byte)(R + saA - ((R * saA + 255) >> 8));

                rootPath[captionCollection + j] = (saA << 24) | (saR << 16) | (saG << 8) | saB;
            }
        }
        /// <summary>
        /// Four bytes per pixel, so the destination and source offsets step by 4*j while the mask
        /// steps by j.
        /// </summary>
        internal override void CloseConnection(byte[] rootPath, int captionCollection, int addressHeader, byte[] lockHandle, int nextWrapper, byte[] queryHandle, int messageMap)
        {
            byte B, G, R, A, saA, saR, saG, saB;

            for (int j = 0; j < addressHeader; j++)
            {
                if (queryHandle[messageMap + j] == 0)
                    continue;

                // In byte layout the alpha (R) is byte 3 and the color bytes are 0 to 2, in the
                // order G, B, A.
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

                // The destination follows the same order, with saA at byte 3.
                saG = rootPath[captionCollection + 4 * j + 1];
                saB = rootPath[captionCollection + 4 * j + 2];
                saR = rootPath[captionCollection + 4 * j + 0];
                saA = rootPath[captionCollection + 4 * j + 3];

                // Same difference formula as the int overloads, applied to the byte-layout
                // channels.
                saR = (byte)(G + saR - (((2 * Math.Min(G * saA, saR * R)) + 255) >> 8));
                saG = (byte)(B + saG - (((2 * Math.Min(B * saA, saG * R)) + 255) >> 8));
                saB = (byte)(A + saB - (((2 * Math.Min(A * saA, saB * R)) + 255) >> 8));
                saA = (byte)(R + saA - ((R * saA + 255) >> 8));

                rootPath[captionCollection + 4 * j + 1] = saG;
                rootPath[captionCollection + 4 * j + 2] = saB;
                rootPath[captionCollection + 4 * j + 0] = saR;
                rootPath[captionCollection + 4 * j + 3] = saA;
            }
        }
        /// <summary>
        /// Combines a byte-layout destination with one color unpacked from the int layout, whose
        /// alpha is in the top byte.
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

                // The channel lines read the old saA, so the alpha line must stay after them.
                saR = (byte)(G + saR - (((2 * Math.Min(G * saA, saR * R)) + 255) >> 8));
                saG = (byte)(B + saG - (((2 * Math.Min(B * saA, saG * R)) + 255) >> 8));
                saB = (byte)(A + saB - (((2 * Math.Min(A * saA, saB * R)) + 255) >> 8));
                saA = (byte)(R + saA - ((R * saA + 255) >> 8));

                rootPath[captionCollection + 4 * j + 1] = saG;
                rootPath[captionCollection + 4 * j + 2] = saB;
                rootPath[captionCollection + 4 * j + 0] = saR;
                rootPath[captionCollection + 4 * j + 3] = saA;
            }
        }
    }
}
