using MivaFen.Graphics;
using MivaFen;
#if WPF
using System.Windows;
using System.Windows.Ink;
#else
using System.Drawing.Imaging;
#endif

namespace MivaFen.Render.Win
{
    internal class AssistantService : ToolboxCollection
    {
        public AssistantService()
        { }

        internal override void InsertMethod(int[] lastFont, int lastPath, int wrapperCount, int[] propStoreHeader, int handlerHandle, byte[] wrapperMap, int rootUrl)
        {
            byte a1, r1, g1, b1, a2, r2, g2, b2, aa, ba, ca, da, fa, ga;
            for (int index = 0; index < wrapperCount; ++index)
            {
                if (wrapperMap[rootUrl + index] != (byte)0)
                {
                    a1 = (byte)((propStoreHeader[handlerHandle + index] >> 24) & 0xFF);
                    r1 = (byte)((propStoreHeader[handlerHandle + index] >> 16) & 0xFF);
                    g1 = (byte)((propStoreHeader[handlerHandle + index] >> 8) & 0xFF);
                    b1 = (byte)((propStoreHeader[handlerHandle + index]) & 0xFF);
                    if (wrapperMap[rootUrl + index] < 255)
                    {
                        r1 = (byte)((r1 * wrapperMap[rootUrl + index] + 0xFF) >> 8);
                        g1 = (byte)((g1 * wrapperMap[rootUrl + index] + 0xFF) >> 8);
                        b1 = (byte)((b1 * wrapperMap[rootUrl + index] + 0xFF) >> 8);
                        a1 = (byte)((a1 * wrapperMap[rootUrl + index] + 0xFF) >> 8);
                    }

                    if (a1 != 0)
                    {
                        ba = (byte)((r1 * a1 + 0xFF) >> 8);
                        ca = (byte)((g1 * a1 + 0xFF) >> 8);
                        da = (byte)((b1 * a1 + 0xFF) >> 8);

                        a2 = (byte)((lastFont[lastPath + index] >> 24) & 0xFF);
                        r2 = (byte)((lastFont[lastPath + index] >> 16) & 0xFF);
                        g2 = (byte)((lastFont[lastPath + index] >> 8) & 0xFF);
                        b2 = (byte)((lastFont[lastPath + index]) & 0xFF);

                        aa = (byte)((r2 * a2 + 0xFF) >> 8);
                        fa = (byte)((g2 * a2 + 0xFF) >> 8);
                        ga = (byte)((b2 * a2 + 0xFF) >> 8);

                        r2 = (byte)(ba + aa - ((ba * aa + 0xFF) >> 8));
                        g2 = (byte)(ca + fa - ((ca * fa + 0xFF) >> 8));
                        b2 = (byte)(da + ga - ((da * ga + 0xFF) >> 8));

                        a2 = (byte)(a1 + a2 - ((a1 * a2 + 0xFF) >> 8));

                        lastFont[lastPath + index] = (a2 << 24) + (r2 << 16) + (g2 << 8) + b2;
                    }
                }
            }
        }

        internal override void InsertMethod(int[] lastFont, int lastPath, int wrapperCount, int propStoreHeader, byte[] handlerHandle, int wrapperMap)
        {
            byte a1, r1, g1, b1, a2, r2, g2, b2, aa, ba, ca, da, fa, ga;
            for (int index = 0; index < wrapperCount; ++index)
            {
                if (handlerHandle[wrapperMap + index] != (byte)0)
                {
                    r1 = (byte)((propStoreHeader >> 24) & 0xFF);
                    g1 = (byte)((propStoreHeader >> 16) & 0xFF);
                    b1 = (byte)((propStoreHeader >> 8) & 0xFF);
                    a1 = (byte)((propStoreHeader) & 0xFF);
                    if (handlerHandle[wrapperMap + index] < 255)
                    {
                        g1 = (byte)((g1 * handlerHandle[wrapperMap + index] + 0xFF) >> 8);
                        b1 = (byte)((b1 * handlerHandle[wrapperMap + index] + 0xFF) >> 8);
                        a1 = (byte)((a1 * handlerHandle[wrapperMap + index] + 0xFF) >> 8);
                        r1 = (byte)((r1 * handlerHandle[wrapperMap + index] + 0xFF) >> 8);
                    }

                    if (r1 != 0)
                    {
                        ba = (byte)((g1 * r1 + 0xFF) >> 8);
                        ca = (byte)((b1 * r1 + 0xFF) >> 8);
                        da = (byte)((a1 * r1 + 0xFF) >> 8);
                        
                        a2 = (byte)((lastFont[lastPath + index] >> 24) & 0xFF);
                        r2 = (byte)((lastFont[lastPath + index] >> 16) & 0xFF);
                        g2 = (byte)((lastFont[lastPath + index] >> 8) & 0xFF);
                        b2 = (byte)((lastFont[lastPath + index]) & 0xFF);

                        aa = (byte)((r2 * a2 + 0xFF) >> 8);
                        fa = (byte)((g2 * a2 + 0xFF) >> 8);
                        ga = (byte)((b2 * a2 + 0xFF) >> 8);

                        r2 = (byte)(ba + aa - ((ba * aa + 0xFF) >> 8));
                        g2 = (byte)(ca + fa - ((ca * fa + 0xFF) >> 8));
                        b2 = (byte)(da + ga - ((da * ga + 0xFF) >> 8));

                        a2 = (byte)(r1 + a2 - ((r1 * a2 + 0xFF) >> 8));

                        lastFont[lastPath + index] = (a2 << 24) + (r2 << 16) + (g2 << 8) + b2;
                    }
                }
            }
        }

        internal override void InsertMethod(byte[] lastFont, int lastPath, int wrapperCount, byte[] propStoreHeader, int handlerHandle, byte[] wrapperMap, int rootUrl)
        {
            byte a1, r1, g1, b1, aa, ba, ca, da, fa, ga;
            byte r2, g2, b2, a2;
            for (int index = 0; index < wrapperCount; ++index)
            {
                if (wrapperMap[rootUrl + index] != (byte)0)
                {
                    r1 = propStoreHeader[handlerHandle + (4 * index)];
                    g1 = propStoreHeader[handlerHandle + (4 * index) + 1];
                    b1 = propStoreHeader[handlerHandle + (4 * index) + 2];
                    a1 = propStoreHeader[handlerHandle + (4 * index) + 3];
                    if (wrapperMap[rootUrl + index] < 255)
                    {
                        r1 = (byte)((r1 * wrapperMap[rootUrl + index] + 0xFF) >> 8);
                        g1 = (byte)((g1 * wrapperMap[rootUrl + index] + 0xFF) >> 8);
                        b1 = (byte)((b1 * wrapperMap[rootUrl + index] + 0xFF) >> 8);
                        a1 = (byte)((a1 * wrapperMap[rootUrl + index] + 0xFF) >> 8);
                    }
                    if (a1 != 0)
                    {
                        ba = (byte)((r1 * a1 + 0xFF) >> 8);
                        ca = (byte)((g1 * a1 + 0xFF) >> 8);
                        da = (byte)((b1 * a1 + 0xFF) >> 8);

                        r2 = lastFont[lastPath + (4 * index)];
                        g2 = lastFont[lastPath + (4 * index) + 1];
                        b2 = lastFont[lastPath + (4 * index) + 2];
                        a2 = lastFont[lastPath + (4 * index) + 3];

                        aa = (byte)((r2 * a2 + 0xFF) >> 8);
                        fa = (byte)((g2 * a2 + 0xFF) >> 8);
                        ga = (byte)((b2 * a2 + 0xFF) >> 8);

                        r2 = (byte)(ba + aa - ((ba * aa + 0xFF) >> 8));
                        g2 = (byte)(ca + fa - ((ca * fa + 0xFF) >> 8));
                        b2 = (byte)(da + ga - ((da * ga + 0xFF) >> 8));

                        a2 = (byte)(a1 + a2 - ((a1 * a2 + 0xFF) >> 8));
                        lastFont[lastPath + (4 * index)] = r2;
                        lastFont[lastPath + (4 * index) + 1] = g2;
                        lastFont[lastPath + (4 * index) + 2] = b2;
                        lastFont[lastPath + (4 * index) + 3] = a2;

                    }
                }
            }
        }

        internal override void InsertMethod(byte[] lastFont, int lastPath, int wrapperCount, int propStoreHeader, byte[] handlerHandle, int wrapperMap)
        {
            byte a1, r1, g1, b1, aa, ba, ca, da, fa, ga;
            byte r2, g2, b2, a2;

            for (int index = 0; index < wrapperCount; ++index)
            {
                if (handlerHandle[wrapperMap + index] != (byte)0)
                {
                    r1 = (byte)((propStoreHeader >> 24) & 0xFF);
                    g1 = (byte)((propStoreHeader >> 16) & 0xFF);
                    b1 = (byte)((propStoreHeader >> 8) & 0xFF);
                    a1 = (byte)((propStoreHeader) & 0xFF);
                    if (handlerHandle[wrapperMap + index] < 255)
                    {
                        g1 = (byte)((g1 * handlerHandle[wrapperMap + index] + 0xFF) >> 8);
                        b1 = (byte)((b1 * handlerHandle[wrapperMap + index] + 0xFF) >> 8);
                        a1 = (byte)((a1 * handlerHandle[wrapperMap + index] + 0xFF) >> 8);
                        r1 = (byte)((r1 * handlerHandle[wrapperMap + index] + 0xFF) >> 8);
                    }
                    if (r1 != 0)
                    {
                        ba = (byte)((g1 * r1 + 0xFF) >> 8);
                        ca = (byte)((b1 * r1 + 0xFF) >> 8);
                        da = (byte)((a1 * r1 + 0xFF) >> 8);

                        r2 = lastFont[lastPath + (4 * index)];
                        g2 = lastFont[lastPath + (4 * index) + 1];
                        b2 = lastFont[lastPath + (4 * index) + 2];
                        a2 = lastFont[lastPath + (4 * index) + 3];

                        aa = (byte)((r2 * a2 + 0xFF) >> 8);
                        fa = (byte)((g2 * a2 + 0xFF) >> 8);
                        ga = (byte)((b2 * a2 + 0xFF) >> 8);

                        r2 = (byte)(ba + aa - ((ba * aa + 0xFF) >> 8));
                        g2 = (byte)(ca + fa - ((ca * fa + 0xFF) >> 8));
                        b2 = (byte)(da + ga - ((da * ga + 0xFF) >> 8));

                        a2 = (byte)(r1 + a2 - ((r1 * a2 + 0xFF) >> 8));

                        lastFont[lastPath + (4 * index)] = r2;
                        lastFont[lastPath + (4 * index) + 1] = g2;
                        lastFont[lastPath + (4 * index) + 2] = b2;
                        lastFont[lastPath + (4 * index) + 3] = a2;

                    }
                }
            }
        }

        internal override void OrderDockingPane(byte[] lastFont, int lastPath, int wrapperCount, byte[] propStoreHeader, int handlerHandle, byte[] wrapperMap, int rootUrl)
        {
            byte a1, r1, g1, b1, aa, ba, ca, da, fa, ga;
            byte r2, g2, b2, a2 = 255;
            for (int index = 0; index < wrapperCount; ++index)
            {
                if (wrapperMap[rootUrl + index] != (byte)0)
                {
                    r1 = propStoreHeader[handlerHandle + (4 * index)];
                    g1 = propStoreHeader[handlerHandle + (4 * index) + 1];
                    b1 = propStoreHeader[handlerHandle + (4 * index) + 2];
                    a1 = propStoreHeader[handlerHandle + (4 * index) + 3];
                    if (wrapperMap[rootUrl + index] < 255)
                    {
                        r1 = (byte)((r1 * wrapperMap[rootUrl + index] + 0xFF) >> 8);
                        g1 = (byte)((g1 * wrapperMap[rootUrl + index] + 0xFF) >> 8);
                        b1 = (byte)((b1 * wrapperMap[rootUrl + index] + 0xFF) >> 8);
                        a1 = (byte)((a1 * wrapperMap[rootUrl + index] + 0xFF) >> 8);
                    }
                    if (a1 != 0)
                    {
                        ba = (byte)((r1 * a1 + 0xFF) >> 8);
                        ca = (byte)((g1 * a1 + 0xFF) >> 8);
                        da = (byte)((b1 * a1 + 0xFF) >> 8);

                        r2 = lastFont[lastPath + (3 * index)];
                        g2 = lastFont[lastPath + (3 * index) + 1];
                        b2 = lastFont[lastPath + (3 * index) + 2];

                        aa = (byte)((r2 * a2 + 0xFF) >> 8);
                        fa = (byte)((g2 * a2 + 0xFF) >> 8);
                        ga = (byte)((b2 * a2 + 0xFF) >> 8);

                        r2 = (byte)(ba + aa - ((ba * aa + 0xFF) >> 8));
                        g2 = (byte)(ca + fa - ((ca * fa + 0xFF) >> 8));
                        b2 = (byte)(da + ga - ((da * ga + 0xFF) >> 8));

                        lastFont[lastPath + (3 * index)] = r2;
                        lastFont[lastPath + (3 * index) + 1] = g2;
                        lastFont[lastPath + (3 * index) + 2] = b2;
                    }
                }
            }
        }

        internal override void OrderDockingPane(byte[] lastFont, int lastPath, int wrapperCount, int propStoreHeader, byte[] handlerHandle, int wrapperMap)
        {
            byte a1, r1, g1, b1, aa, ba, ca, da, fa, ga;
            byte r2, g2, b2, a2 = 255;

            for (int index = 0; index < wrapperCount; ++index)
            {
                if (handlerHandle[wrapperMap + index] != (byte)0)
                {
                    r1 = (byte)((propStoreHeader >> 24) & 0xFF);
                    g1 = (byte)((propStoreHeader >> 16) & 0xFF);
                    b1 = (byte)((propStoreHeader >> 8) & 0xFF);
                    a1 = (byte)((propStoreHeader) & 0xFF);
                    if (handlerHandle[wrapperMap + index] < 255)
                    {
                        g1 = (byte)((g1 * handlerHandle[wrapperMap + index] + 0xFF) >> 8);
                        b1 = (byte)((b1 * handlerHandle[wrapperMap + index] + 0xFF) >> 8);
                        a1 = (byte)((a1 * handlerHandle[wrapperMap + index] + 0xFF) >> 8);
                        r1 = (byte)((r1 * handlerHandle[wrapperMap + index] + 0xFF) >> 8);
                    }
                    if (r1 != 0)
                    {
                        ba = (byte)((g1 * r1 + 0xFF) >> 8);
                        ca = (byte)((b1 * r1 + 0xFF) >> 8);
                        da = (byte)((a1 * r1 + 0xFF) >> 8);

                        r2 = lastFont[lastPath + (3 * index)];
                        g2 = lastFont[lastPath + (3 * index) + 1];
                        b2 = lastFont[lastPath + (3 * index) + 2];

                        aa = (byte)((r2 * a2 + 0xFF) >> 8);
                        fa = (byte)((g2 * a2 + 0xFF) >> 8);
                        ga = (byte)((b2 * a2 + 0xFF) >> 8);

                        r2 = (byte)(ba + aa - ((ba * aa + 0xFF) >> 8));
                        g2 = (byte)(ca + fa - ((ca * fa + 0xFF) >> 8));
                        b2 = (byte)(da + ga - ((da * ga + 0xFF) >> 8));

                        lastFont[lastPath + (3 * index)] = r2;
                        lastFont[lastPath + (3 * index) + 1] = g2;
                        lastFont[lastPath + (3 * index) + 2] = b2;

                    }
                }
            }
        }

        internal override void ConnectActivity(byte[] lastFont, int lastPath, int wrapperCount, byte[] propStoreHeader, int handlerHandle, byte[] wrapperMap, int rootUrl)
        {
            byte ba;
            byte r1, a1, aa, a2 = 255;
            for (int index = 0; index < wrapperCount; ++index)
            {
                if (wrapperMap[rootUrl + index] != (byte)0)
                {
                    r1 = propStoreHeader[handlerHandle + (2 * index)];
                    a1 = propStoreHeader[handlerHandle + (2 * index) + 1];
                    if (wrapperMap[rootUrl + index] < 255)
                    {
                        r1 = (byte)((r1 * wrapperMap[rootUrl + index] + 0xFF) >> 8);
                        a1 = (byte)((a1 * wrapperMap[rootUrl + index] + 0xFF) >> 8);
                    }
                    if (a1 != 0)
                    {
                        ba = (byte)((r1 * a1 + 0xFF) >> 8);
                        a2 = lastFont[lastPath + index];
                        aa = (byte)((a2 * 255 + 0xFF) >> 8);

                        a2 = (byte)(ba + aa - ((ba * aa + 0xFF) >> 8));

                        lastFont[lastPath + index] = a2;

                    }
                }
            }
        }

        internal override void ConnectActivity(byte[] lastFont, int lastPath, int wrapperCount, int propStoreHeader, byte[] handlerHandle, int wrapperMap)
        {
            byte ba;
            byte r1, a1, aa, a2 = 255;

            for (int index = 0; index < wrapperCount; ++index)
            {
                if (handlerHandle[wrapperMap + index] != (byte)0)
                {
                    a1 = (byte)((propStoreHeader >> 8) & 0xFF);
                    r1 = (byte)((propStoreHeader) & 0xFF);
                    if (handlerHandle[wrapperMap + index] < 255)
                    {
                        r1 = (byte)((r1 * handlerHandle[wrapperMap + index] + 0xFF) >> 8);
                        a1 = (byte)((a1 * handlerHandle[wrapperMap + index] + 0xFF) >> 8);
                    }
                    if (a1 != 0)
                    {
                        ba = (byte)((r1 * a1 + 0xFF) >> 8);
                        a2 = lastFont[lastPath + index];
                        aa = (byte)((a2 * 255 + 0xFF) >> 8);

                        a2 = (byte)(ba + aa - ((ba * aa + 0xFF) >> 8));

                        lastFont[lastPath + index] = a2;

                    }
                }
            }
        }
    }
}
