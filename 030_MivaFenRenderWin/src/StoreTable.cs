using System;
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
    internal class StoreTable : ToolboxCollection
    {
        public StoreTable()
        {
        }
         internal override void InsertMethod(int[] lastFont, int lastPath, int wrapperCount, int[] propStoreHeader, int handlerHandle, byte[] wrapperMap, int rootUrl)
            {
            byte Alpha, Red, Green, Blue;

            for (int index = 0; index < wrapperCount; ++index)
            {
                if (wrapperMap[rootUrl + index] != (byte)0)
                {
                    Alpha = (byte)((propStoreHeader[handlerHandle + index] >> 24) & 0xFF);
                    Red = (byte)((propStoreHeader[handlerHandle + index] >> 16) & 0xFF);
                    Green = (byte)((propStoreHeader[handlerHandle + index] >> 8) & 0xFF);
                    Blue = (byte)((propStoreHeader[handlerHandle + index]) & 0xFF);

                    double sa = Red * wrapperMap[rootUrl + index] / (255.0 * 255.0);
                    double sda = Green * wrapperMap[rootUrl + index] / (255.0 * 255.0);
                    double saa = Blue * wrapperMap[rootUrl + index] / (255.0 * 255.0);

                    double da = Alpha * wrapperMap[rootUrl + index] / (255.0 * 255.0);
                    if (da > 0)
                    {
                        byte bR, bG, bB, bA;
                        bA = (byte)((lastFont[lastPath + index] >> 24) & 0xFF);
                        bR = (byte)((lastFont[lastPath + index] >> 16) & 0xFF);
                        bG = (byte)((lastFont[lastPath + index] >> 8) & 0xFF);
                        bB = (byte)((lastFont[lastPath + index]) & 0xFF);

                        double dr = bR / 255.0;
                        double dg = bG / 255.0;
                        double db = bB / 255.0;
                        double dA = ((bA == 0 ? 1 : bA) / 255.0);
                        if (wrapperMap[rootUrl + index] < 255)
                        {
                            Alpha = (byte)((Alpha * wrapperMap[rootUrl + index] + 0xFF) >> 8);
                        }
                        if (2 * sa < da)
                        {
                            dr = dr * (da + (1 - dr / dA) * (2 * sa - da)) + sa * (1 - dA) + dr * (1 - da);
                        }
                        else if (8 * dr <= dA)
                        {
                            dr = dr * (da + (1 - dr / dA) * (2 * sa - da) * (3 - 8 * dr / dA)) + sa * (1 - dA) + dr * (1 - da);
                        }
                        else
                        {
                            dr = (dr * da + (System.Math.Sqrt(dr / dA) * dA - dr) * (2 * sa - da) + sa * (1 - dA) + dr * (1 - da));
                        }

                        if (2 * sda < da)
                        {
                            dg = dg * (da + (1 - dg / dA) * (2 * sda - da)) + sda * (1 - dA) + dg * (1 - da);
                        }
                        else if (8 * dg <= dA)
                        {
                            dg = dg * (da + (1 - dg / dA) * (2 * sda - da) * (3 - 8 * dg / dA)) + sda * (1 - dA) + dg * (1 - da);
                        }
                        else
                        {
                            dg = (dg * da + (System.Math.Sqrt(dg / dA) * dA - dg) * (2 * sda - da) + sda * (1 - dA) + dg * (1 - da));
                        }

                        if (2 * saa < da)
                        {
                            db = db * (da + (1 - db / dA) * (2 * saa - da)) + saa * (1 - dA) + db * (1 - da);
                        }
                        else if (8 * db <= dA)
                        {
                            db = db * (da + (1 - db / dA) * (2 * saa - da) * (3 - 8 * db / dA)) + saa * (1 - dA) + db * (1 - da);
                        }
                        else
                        {
                            db = (db * da + (System.Math.Sqrt(db / dA) * dA - db) * (2 * saa - da) + saa * (1 - dA) + db * (1 - da));
                        }
      

                        bR = (byte)((dr * 255) + 0.5);
                        bG = (byte)((dg * 255) + 0.5);
                        bB = (byte)((db * 255) + 0.5);
                        bA = (byte)(Alpha + bA - ((Alpha * bA + 0xFF) >> 8));

                        lastFont[lastPath + index] = (bA << 24) + (bR << 16) + (bG << 8) + bB;
                    }
                }
            }
        }

         internal override void InsertMethod(int[] lastFont, int lastPath, int wrapperCount, int propStoreHeader, byte[] handlerHandle, int wrapperMap)
         {
             byte Alpha, Red, Green, Blue;
             Alpha = (byte)((propStoreHeader >> 24) & 0xFF);
             Red = (byte)((propStoreHeader >> 16) & 0xFF);
             Green = (byte)((propStoreHeader >> 8) & 0xFF);
             Blue = (byte)((propStoreHeader) & 0xFF);
             for (int index = 0; index < wrapperCount; ++index)
             {
                 if (handlerHandle[wrapperMap + index] != (byte)0)
                 {
                     double sa = Red * handlerHandle[wrapperMap + index] / (255.0 * 255.0);
                     double sda = Green * handlerHandle[wrapperMap + index] / (255.0 * 255.0);
                     double saa = Blue * handlerHandle[wrapperMap + index] / (255.0 * 255.0);
                     double da = Alpha * handlerHandle[wrapperMap + index] / (255.0 * 255.0);
                     if (da > 0)
                     {
                         byte bR, bG, bB, bA;
                         bA = (byte)((lastFont[lastPath + index] >> 24) & 0xFF);
                         bR = (byte)((lastFont[lastPath + index] >> 16) & 0xFF);
                         bG = (byte)((lastFont[lastPath + index] >> 8) & 0xFF);
                         bB = (byte)((lastFont[lastPath + index]) & 0xFF);

                         double dr = bR / 255.0;
                         double dg = bG / 255.0;
                         double db = bB / 255.0;
                         double dA = ((bA == 0 ? 1 : bA) / 255.0);
                         byte pixelAlpha = Alpha;
                         if (handlerHandle[wrapperMap + index] < 255)
                         {
                             pixelAlpha = (byte)((Alpha * handlerHandle[wrapperMap + index] + 0xFF) >> 8);
                         }
                        if (2 * sa < da)
                        {
                            dr = dr * (da + (1 - dr / dA) * (2 * sa - da)) + sa * (1 - dA) + dr * (1 - da);
                        }
                        else if (8 * dr <= dA)
                        {
                            dr = dr * (da + (1 - dr / dA) * (2 * sa - da) * (3 - 8 * dr / dA)) + sa * (1 - dA) + dr * (1 - da);
                        }
                        else
                        {
                            dr = (dr * da + (System.Math.Sqrt(dr / dA) * dA - dr) * (2 * sa - da) + sa * (1 - dA) + dr * (1 - da));
                        }

                        if (2 * sda < da)
                        {
                            dg = dg * (da + (1 - dg / dA) * (2 * sda - da)) + sda * (1 - dA) + dg * (1 - da);
                        }
                        else if (8 * dg <= dA)
                        {
                            dg = dg * (da + (1 - dg / dA) * (2 * sda - da) * (3 - 8 * dg / dA)) + sda * (1 - dA) + dg * (1 - da);
                        }
                        else
                        {
                            dg = (dg * da + (System.Math.Sqrt(dg / dA) * dA - dg) * (2 * sda - da) + sda * (1 - dA) + dg * (1 - da));
                        }

                        if (2 * saa < da)
                        {
                            db = db * (da + (1 - db / dA) * (2 * saa - da)) + saa * (1 - dA) + db * (1 - da);
                        }
                        else if (8 * db <= dA)
                        {
                            db = db * (da + (1 - db / dA) * (2 * saa - da) * (3 - 8 * db / dA)) + saa * (1 - dA) + db * (1 - da);
                        }
                        else
                        {
                            db = (db * da + (System.Math.Sqrt(db / dA) * dA - db) * (2 * saa - da) + saa * (1 - dA) + db * (1 - da));
                        }
      

                        bR = (byte)((dr * 255) + 0.5);
                        bG = (byte)((dg * 255) + 0.5);
                        bB = (byte)((db * 255) + 0.5);
                        bA = (byte)(pixelAlpha + bA - ((pixelAlpha * bA + 0xFF) >> 8));

                        lastFont[lastPath + index] = (bA << 24) + (bR << 16) + (bG << 8) + bB;
                     }
                 }
             }
         }

         internal override void InsertMethod(byte[] lastFont, int lastPath, int wrapperCount, byte[] propStoreHeader, int handlerHandle, byte[] wrapperMap, int rootUrl)
         {
             byte Alpha, Red, Green, Blue;
             for (int index = 0; index < wrapperCount; ++index)
             {
                 if (wrapperMap[rootUrl + index] != (byte)0)
                 {
                     Red = propStoreHeader[handlerHandle + (4 * index)];
                     Green = propStoreHeader[handlerHandle + (4 * index) + 1];
                     Blue = propStoreHeader[handlerHandle + (4 * index) + 2];
                     Alpha = propStoreHeader[handlerHandle + (4 * index) + 3];

                     double sa = Red * wrapperMap[rootUrl + index] / (255.0 * 255.0);
                     double sda = Green * wrapperMap[rootUrl + index] / (255.0 * 255.0);
                     double saa = Blue * wrapperMap[rootUrl + index] / (255.0 * 255.0);

                     double da = Alpha * wrapperMap[rootUrl + index] / (255.0 * 255.0);
                     if (da > 0)
                     {
                         byte r2, g2, b2, a2;

                         r2 = lastFont[lastPath + (4 * index)];
                         g2 = lastFont[lastPath + (4 * index) + 1];
                         b2 = lastFont[lastPath + (4 * index) + 2];
                         a2 = lastFont[lastPath + (4 * index) + 3];

                         double dr = r2 / 255.0;
                         double dg = g2 / 255.0;
                         double db = b2 / 255.0;
                         double dA = ((a2 == 0 ? 1 : a2) / 255.0);
                         if (wrapperMap[rootUrl + index] < 255)
                         {
                             Alpha = (byte)((Alpha * wrapperMap[rootUrl + index] + 0xFF) >> 8);
                         }
                         if (2 * sa < da)
                         {
                             dr = dr * (da + (1 - dr / dA) * (2 * sa - da)) + sa * (1 - dA) + dr * (1 - da);
                         }
                         else if (8 * dr <= dA)
                         {
                             dr = dr * (da + (1 - dr / dA) * (2 * sa - da) * (3 - 8 * dr / dA)) + sa * (1 - dA) + dr * (1 - da);
                         }
                         else
                         {
                             dr = (dr * da + (System.Math.Sqrt(dr / dA) * dA - dr) * (2 * sa - da) + sa * (1 - dA) + dr * (1 - da));
                         }

                         if (2 * sda < da)
                         {
                             dg = dg * (da + (1 - dg / dA) * (2 * sda - da)) + sda * (1 - dA) + dg * (1 - da);
                         }
                         else if (8 * dg <= dA)
                         {
                             dg = dg * (da + (1 - dg / dA) * (2 * sda - da) * (3 - 8 * dg / dA)) + sda * (1 - dA) + dg * (1 - da);
                         }
                         else
                         {
                             dg = (dg * da + (System.Math.Sqrt(dg / dA) * dA - dg) * (2 * sda - da) + sda * (1 - dA) + dg * (1 - da));
                         }

                         if (2 * saa < da)
                         {
                             db = db * (da + (1 - db / dA) * (2 * saa - da)) + saa * (1 - dA) + db * (1 - da);
                         }
                         else if (8 * db <= dA)
                         {
                             db = db * (da + (1 - db / dA) * (2 * saa - da) * (3 - 8 * db / dA)) + saa * (1 - dA) + db * (1 - da);
                         }
                         else
                         {
                             db = (db * da + (System.Math.Sqrt(db / dA) * dA - db) * (2 * saa - da) + saa * (1 - dA) + db * (1 - da));
                         }


                         r2 = (byte)((dr * 255) + 0.5);
                         g2 = (byte)((dg * 255) + 0.5);
                         b2 = (byte)((db * 255) + 0.5);
                         a2 = (byte)(Alpha + a2 - ((Alpha * a2 + 0xFF) >> 8));

                         lastFont[lastPath + (4 * index)] = r2;
                         lastFont[lastPath + (4 * index) + 1] = g2;
                         lastFont[lastPath + (4 * index) + 2] = b2;
                         lastFont[lastPath + (4 * index) + 3] = a2;
                     }
                 }
             }
         }

         internal override void InsertMethod(byte[] lastFont, int lastPath, int wrapperCount, int propStoreHeader, byte[] handlerHandle, int wrapperMap)
         { byte Alpha, Red, Green, Blue;
             byte r2, g2, b2, a2;
             Alpha = (byte)((propStoreHeader >> 24) & 0xFF);
             Red = (byte)((propStoreHeader >> 16) & 0xFF);
             Green = (byte)((propStoreHeader >> 8) & 0xFF);
             Blue = (byte)((propStoreHeader) & 0xFF);
             for (int index = 0; index < wrapperCount; ++index)
             {
                 if (handlerHandle[wrapperMap + index] != (byte)0)
                 {
                     double sa = Red * handlerHandle[wrapperMap + index] / (255.0 * 255.0);
                     double sda = Green * handlerHandle[wrapperMap + index] / (255.0 * 255.0);
                     double saa = Blue * handlerHandle[wrapperMap + index] / (255.0 * 255.0);
                     double da = Alpha * handlerHandle[wrapperMap + index] / (255.0 * 255.0);
                     if (da > 0)
                     {
                         r2 = lastFont[lastPath + (4 * index)];
                         g2 = lastFont[lastPath + (4 * index) + 1];
                         b2 = lastFont[lastPath + (4 * index) + 2];
                         a2 = lastFont[lastPath + (4 * index) + 3];
                         double dr = r2 / 255.0;
                         double dg = g2 / 255.0;
                         double db = b2 / 255.0;
                         double dA = ((a2 == 0 ? 1 : a2) / 255.0);
                         byte pixelAlpha = Alpha;
                         if (handlerHandle[wrapperMap + index] < 255)
                         {
                             pixelAlpha = (byte)((Alpha * handlerHandle[wrapperMap + index] + 0xFF) >> 8);
                         }
                        if (2 * sa < da)
                        {
                            dr = dr * (da + (1 - dr / dA) * (2 * sa - da)) + sa * (1 - dA) + dr * (1 - da);
                        }
                        else if (8 * dr <= dA)
                        {
                            dr = dr * (da + (1 - dr / dA) * (2 * sa - da) * (3 - 8 * dr / dA)) + sa * (1 - dA) + dr * (1 - da);
                        }
                        else
                        {
                            dr = (dr * da + (System.Math.Sqrt(dr / dA) * dA - dr) * (2 * sa - da) + sa * (1 - dA) + dr * (1 - da));
                        }

                        if (2 * sda < da)
                        {
                            dg = dg * (da + (1 - dg / dA) * (2 * sda - da)) + sda * (1 - dA) + dg * (1 - da);
                        }
                        else if (8 * dg <= dA)
                        {
                            dg = dg * (da + (1 - dg / dA) * (2 * sda - da) * (3 - 8 * dg / dA)) + sda * (1 - dA) + dg * (1 - da);
                        }
                        else
                        {
                            dg = (dg * da + (System.Math.Sqrt(dg / dA) * dA - dg) * (2 * sda - da) + sda * (1 - dA) + dg * (1 - da));
                        }

                        if (2 * saa < da)
                        {
                            db = db * (da + (1 - db / dA) * (2 * saa - da)) + saa * (1 - dA) + db * (1 - da);
                        }
                        else if (8 * db <= dA)
                        {
                            db = db * (da + (1 - db / dA) * (2 * saa - da) * (3 - 8 * db / dA)) + saa * (1 - dA) + db * (1 - da);
                        }
                        else
                        {
                            db = (db * da + (System.Math.Sqrt(db / dA) * dA - db) * (2 * saa - da) + saa * (1 - dA) + db * (1 - da));
                        }


                         r2 = (byte)((dr * 255) + 0.5);
                         g2 = (byte)((dg * 255) + 0.5);
                         b2 = (byte)((db * 255) + 0.5);
                         a2 = (byte)(pixelAlpha + a2 - ((pixelAlpha * a2 + 0xFF) >> 8));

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
             byte Alpha, Red, Green, Blue;
             byte r2, g2, b2, a2;
             for (int index = 0; index < wrapperCount; ++index)
             {
                 if (wrapperMap[rootUrl + index] != (byte)0)
                 {
                     Red = propStoreHeader[handlerHandle + (4 * index)];
                     Green = propStoreHeader[handlerHandle + (4 * index) + 1];
                     Blue = propStoreHeader[handlerHandle + (4 * index) + 2];
                     Alpha = propStoreHeader[handlerHandle + (4 * index) + 3];

                     double sa = Red * wrapperMap[rootUrl + index] / (255.0 * 255.0);
                     double sda = Green * wrapperMap[rootUrl + index] / (255.0 * 255.0);
                     double saa = Blue * wrapperMap[rootUrl + index] / (255.0 * 255.0);

                     double da = Alpha * wrapperMap[rootUrl + index] / (255.0 * 255.0);
                     if (da > 0)
                     {
                         r2 = lastFont[lastPath + (3 * index)];
                         g2 = lastFont[lastPath + (3 * index) + 1];
                         b2 = lastFont[lastPath + (3 * index) + 2];
                         a2 = 255;
                        double dr = r2 / 255.0;
                        double dg = g2 / 255.0;
                        double db = b2 / 255.0;
                        double dA = ((a2 == 0 ? 1 : a2) / 255.0);
                        if (wrapperMap[rootUrl + index] < 255)
                        {
                            Alpha = (byte)((Alpha * wrapperMap[rootUrl + index] + 0xFF) >> 8);
                        }
                        if (2 * sa < da)
                        {
                            dr = dr * (da + (1 - dr / dA) * (2 * sa - da)) + sa * (1 - dA) + dr * (1 - da);
                        }
                        else if (8 * dr <= dA)
                        {
                            dr = dr * (da + (1 - dr / dA) * (2 * sa - da) * (3 - 8 * dr / dA)) + sa * (1 - dA) + dr * (1 - da);
                        }
                        else
                        {
                            dr = (dr * da + (System.Math.Sqrt(dr / dA) * dA - dr) * (2 * sa - da) + sa * (1 - dA) + dr * (1 - da));
                        }

                         if (2 * sda < da)
                         {
                             dg = dg * (da + (1 - dg / dA) * (2 * sda - da)) + sda * (1 - dA) + dg * (1 - da);
                         }
                         else if (8 * dg <= dA)
                         {
                             dg = dg * (da + (1 - dg / dA) * (2 * sda - da) * (3 - 8 * dg / dA)) + sda * (1 - dA) + dg * (1 - da);
                         }
                         else
                         {
                             dg = (dg * da + (System.Math.Sqrt(dg / dA) * dA - dg) * (2 * sda - da) + sda * (1 - dA) + dg * (1 - da));
                         }

                         if (2 * saa < da)
                         {
                             db = db * (da + (1 - db / dA) * (2 * saa - da)) + saa * (1 - dA) + db * (1 - da);
                         }
                         else if (8 * db <= dA)
                         {
                             db = db * (da + (1 - db / dA) * (2 * saa - da) * (3 - 8 * db / dA)) + saa * (1 - dA) + db * (1 - da);
                         }
                         else
                         {
                             db = (db * da + (System.Math.Sqrt(db / dA) * dA - db) * (2 * saa - da) + saa * (1 - dA) + db * (1 - da));
                         }                                             

                         r2 = (byte)((dr * 255) + 0.5);
                         g2 = (byte)((dg * 255) + 0.5);
                         b2 = (byte)((db * 255) + 0.5);

                         lastFont[lastPath + (3 * index)] = r2;
                         lastFont[lastPath + (3 * index) + 1] = g2;
                         lastFont[lastPath + (3 * index) + 2] = b2;
                     }
                 }
             }
         }
    }
}
