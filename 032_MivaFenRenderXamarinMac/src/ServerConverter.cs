/*
 * Applies the exclusion blend to runs of pixels under an 8-bit coverage mask, changing the
 * destination in place. Each color channel becomes Sc*Da + Dc*Sa - 2*Sc*Dc + Sc*(1 - Da) + Dc*(1 -
 * Sa) in 8-bit fixed point, and alpha becomes Sa + Da - Sa*Da. The four overrides cover packed-int
 * and four-byte destinations, each taking either a per-pixel source array or one packed color. Per
 * pixel, each skips zero coverage and scales all four source channels by partial coverage. It then
 * skips the pixel if the scaled alpha is zero.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class ServerConverter : ToolbarSerializer
    {
        public ServerConverter()
        {
        }

        /// <summary>
        /// Packed-int form: both arrays hold alpha in bits 24-31, then red, green and blue. Source
        /// pixel uriCount + i and destination pixel sessionMap + i pair with coverage byte
        /// firstCancel[logInstance + i].
        /// </summary>
        internal override void SelectReference(int[] lineInstance, int sessionMap, int versionInitialized, int[] messageLength, int uriCount, byte[] firstCancel, int logInstance)
        {
            byte va, vb, vc, vd, sa, sr, sg, sb;
            for (int i = 0; i < versionInitialized; i++)
            {
                if (firstCancel[logInstance + i] != 0)
                {
                    sa = (byte)((messageLength[uriCount + i] >> 24) & 0xff);
                    sr = (byte)((messageLength[uriCount + i] >> 16) & 0xff);
                    sg = (byte)((messageLength[uriCount + i] >> 8) & 0xff);
                    sb = (byte)(messageLength[uriCount + i] & 0xff);

                    if (firstCancel[logInstance + i] < 255)
                    {
                        // Coverage scales color as well as alpha, so a half-covered pixel blends a
                        // source that is half as strong in every channel: 200 at coverage 128
                        // becomes (25600 + 255) >> 8 = 100.
                        sr = (byte)((sr * firstCancel[logInstance + i] + 0xff) >> 8);
                        sg = (byte)((sg * firstCancel[logInstance + i] + 0xff) >> 8);
                        sb = (byte)((sb * firstCancel[logInstance + i] + 0xff) >> 8);
                        sa = (byte)((sa * firstCancel[logInstance + i] + 0xff) >> 8);
                    }

                    // A source alpha of zero after masking leaves the pixel as it was, so the
                    // destination is not read.
                    if (sa != 0)
                    {
                        va = (byte)((lineInstance[sessionMap + i] >> 24) & 0xff);
                        vb = (byte)((lineInstance[sessionMap + i] >> 16) & 0xff);
                        vc = (byte)((lineInstance[sessionMap + i] >> 8) & 0xff);
                        vd = (byte)(lineInstance[sessionMap + i] & 0xff);

                        byte invVa = (byte)(0xff - va);
                        byte invSa = (byte)(0xff - sa);

                        // With sa = va = 255, sr = 200 and vb = 100: 51000 + 25500 - 40000 + 0 + 0
                        // + 255 = 36755, and 36755 >> 8 = 143. The added 255 rounds the scaled
                        // value up before the shift.
                        vb = (byte)((sr * va + vb * sa - 0x2 * sr * vb + sr * invVa + vb * invSa + 0xff) >> 8);
                        vc = (byte)((sg * va + vc * sa - 0x2 * sg * vc + sg * invVa + vc * invSa + 0xff) >> 8);
                        vd = (byte)((sb * va + vd * sa - 0x2 * sb * vd + sb * invVa + vd * invSa + 0xff) >> 8);

                        // Alpha union: a destination with va = 0 takes the source alpha, and one
                        // at 255 stays 255.
                        va = (byte)(((sa + va) - ((sa * va + 0xff) >> 8)));
                        lineInstance[sessionMap + i] = (va << 24) | (vb << 16) | (vc << 8) | (vd);
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color form for packed ints. rv holds bits 24-31 and serves as the destination
        /// alpha in invVa and the alpha union. gv, bv and a hold the next three bytes and pair with
        /// sr, sg and sb.
        /// </summary>
        internal override void SelectReference(int[] lineInstance, int sessionMap, int versionInitialized, int messageLength, byte[] uriCount, int firstCancel)
        {
            byte a, rv, gv, bv, sa, sr, sg, sb;
            for (int i = 0; i < versionInitialized; i++)
            {
                if (uriCount[firstCancel + i] != 0)
                {
                    sa = (byte)((messageLength >> 24) & 0xff);
                    sr = (byte)((messageLength >> 16) & 0xff);
                    sg = (byte)((messageLength >> 8) & 0xff);
                    sb = (byte)(messageLength & 0xff);

                    if (uriCount[firstCancel + i] < 255)
                    {
                        sr = (byte)((sr * uriCount[firstCancel + i] + 0xff) >> 8);
                        sg = (byte)((sg * uriCount[firstCancel + i] + 0xff) >> 8);
                        sb = (byte)((sb * uriCount[firstCancel + i] + 0xff) >> 8);
                        sa = (byte)((sa * uriCount[firstCancel + i] + 0xff) >> 8);
                    }

                    if (sa != 0)
                    {
                        rv = (byte)((lineInstance[sessionMap + i] >> 24) & 0xff);
                        gv = (byte)((lineInstance[sessionMap + i] >> 16) & 0xff);
                        bv = (byte)((lineInstance[sessionMap + i] >> 8) & 0xff);
                        a = (byte)(lineInstance[sessionMap + i] & 0xff);

                        byte invVa = (byte)(0xff - rv);
                        byte invSa = (byte)(0xff - sa);

                        gv = (byte)((sr * rv + gv * sa - 0x2 * sr * gv + sr * invVa + gv * invSa + 0xff) >> 8);
                        bv = (byte)((sg * rv + bv * sa - 0x2 * sg * bv + sg * invVa + bv * invSa + 0xff) >> 8);
                        a = (byte)((sb * rv + a * sa - 0x2 * sb * a + sb * invVa + a * invSa + 0xff) >> 8);

                        rv = (byte)(((sa + rv) - ((sa * rv + 0xff) >> 8)));
                        lineInstance[sessionMap + i] = (rv << 24) | (gv << 16) | (bv << 8) | (a);
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte form: in both source and destination, offset 3 is alpha, 2 red, 1 green and 0
        /// blue. Pixel i starts 4*i past each array's offset.
        /// </summary>
        internal override void SelectReference(byte[] lineInstance, int sessionMap, int versionInitialized, byte[] messageLength, int uriCount, byte[] firstCancel, int logInstance)
        {
            byte va, vb, vc, vd, sa, sr, sg, sb;
            for (int i = 0; i < versionInitialized; i++)
            {
                if (firstCancel[logInstance + i] != 0)
                {
                    sa = messageLength[uriCount + 4 * i + 3];
                    sr = messageLength[uriCount + 4 * i + 2];
                    sg = messageLength[uriCount + 4 * i + 1];
                    sb = messageLength[uriCount + 4 * i + 0];

                    if (firstCancel[logInstance + i] < 255)
                    {
                        sr = (byte)((sr * firstCancel[logInstance + i] + 0xff) >> 8);
                        sg = (byte)((sg * firstCancel[logInstance + i] + 0xff) >> 8);
                        sb = (byte)((sb * firstCancel[logInstance + i] + 0xff) >> 8);
                        sa = (byte)((sa * firstCancel[logInstance + i] + 0xff) >> 8);
                    }

                    if (sa != 0)
                    {
                        va = lineInstance[sessionMap + 4 * i + 3];
                        vb = lineInstance[sessionMap + 4 * i + 2];
                        vc = lineInstance[sessionMap + 4 * i + 1];
                        vd = lineInstance[sessionMap + 4 * i + 0];

                        byte invVa = (byte)(0xff - va);
                        byte invSa = (byte)(0xff - sa);

                        vb = (byte)((sr * va + vb * sa - 0x2 * sr * vb + sr * invVa + vb * invSa + 0xff) >> 8);
                        vc = (byte)((sg * va + vc * sa - 0x2 * sg * vc + sg * invVa + vc * invSa + 0xff) >> 8);
                        vd = (byte)((sb * va + vd * sa - 0x2 * sb * vd + sb * invVa + vd * invSa + 0xff) >> 8);

                        va = (byte)(((sa + va) - ((sa * va + 0xff) >> 8)));
                        lineInstance[sessionMap + 4 * i + 3] = va;
                        lineInstance[sessionMap + 4 * i + 2] = vb;
                        lineInstance[sessionMap + 4 * i + 1] = vc;
                        lineInstance[sessionMap + 4 * i] = vd;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color form for four-byte pixels. rv takes offset 3 as the alpha. The color bytes
        /// are read as gv at offset 0, bv at 1 and a at 2, paired with sr, sg and sb, and written
        /// back to the same offsets.
        /// </summary>
        internal override void SelectReference(byte[] lineInstance, int sessionMap, int versionInitialized, int messageLength, byte[] uriCount, int firstCancel)
        {
            byte a, rv, gv, bv, sa, sr, sg, sb;
            for (int i = 0; i < versionInitialized; i++)
            {
                if (uriCount[firstCancel + i] != 0)
                {
                    sa = (byte)((messageLength >> 24) & 0xff);
                    sr = (byte)((messageLength >> 16) & 0xff);
                    sg = (byte)((messageLength >> 8) & 0xff);
                    sb = (byte)(messageLength & 0xff);

                    if (uriCount[firstCancel + i] < 255)
                    {
                        sr = (byte)((sr * uriCount[firstCancel + i] + 0xff) >> 8);
                        sg = (byte)((sg * uriCount[firstCancel + i] + 0xff) >> 8);
                        sb = (byte)((sb * uriCount[firstCancel + i] + 0xff) >> 8);
                        sa = (byte)((sa * uriCount[firstCancel + i] + 0xff) >> 8);
                    }

                    if (sa != 0)
                    {
                        rv = lineInstance[sessionMap + 4 * i + 3];
                        gv = lineInstance[sessionMap + 4 * i + 0];
                        bv = lineInstance[sessionMap + 4 * i + 1];
                        a = lineInstance[sessionMap + 4 * i + 2];

                        byte invVa = (byte)(0xff - rv);
                        byte invSa = (byte)(0xff - sa);

                        // Uses the same exclusion arithmetic as the other overloads, with rv as
                        // the destination alpha.
                        gv = (byte)((sr * rv + gv * sa - 0x2 * sr * gv + sr * invVa + gv * invSa + 0xff) >> 8);
                        bv = (byte)((sg * rv + bv * sa - 0x2 * sg * bv + sg * invVa + bv * invSa + 0xff) >> 8);
                        a = (byte)((sb * rv + a * sa - 0x2 * sb * a + sb * invVa + a * invSa + 0xff) >> 8);

                        rv = (byte)(((sa + rv) - ((sa * rv + 0xff) >> 8)));
                        lineInstance[sessionMap + 4 * i + 3] = rv;
                        lineInstance[sessionMap + 4 * i + 2] = a;
                        lineInstance[sessionMap + 4 * i + 1] = bv;
                        lineInstance[sessionMap + 4 * i] = gv;
                    }
                }
            }
        }
    }
}
