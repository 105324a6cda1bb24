#region

using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

#endregion

namespace MivaFen.Render.Xamarin.Mac
{
    internal class NodeToken
    {
        internal const int firstFilter = 256;

        private static PdfMatrix GetInverseShadingMatrix(GraphicShading pShading, PdfMatrix pCtm)
        {
            var metMatrix = new PdfMatrix();
            PdfCosArray arrMatrix = pShading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (arrMatrix != null)
                metMatrix = new PdfMatrix(arrMatrix.GetElementAsNumber(0), arrMatrix.GetElementAsNumber(1),
                    arrMatrix.GetElementAsNumber(2), arrMatrix.GetElementAsNumber(3),
                    arrMatrix.GetElementAsNumber(4), arrMatrix.GetElementAsNumber(5));


            var invCtm = new PdfMatrix(pCtm);
            invCtm.Invert();

            var shInverse = new PdfMatrix(metMatrix);
            shInverse.Invert();
            invCtm.Multiply(shInverse, true);
            return invCtm;
        }

        private static bool IntersectEdge(int pY, double pX0, double pY0, double pX1, double pY1,
            ref double pX)
        {
            if (pY0 == pY1)
                return false;

            if (pY0 < pY1)
            {
                if ((pY < pY0) || (pY > pY1)) return false;
            }
            else
            {
                if ((pY < pY1) || (pY > pY0)) return false;
            }

            pX = pX0 + ((pX1 - pX0)*(pY - pY0))/(pY1 - pY0);
            return true;
        }

        //Function-based Shading
        internal static void CloseTemplate(GraphicShading pShading, PdfStripRenderingSurface<int> pSrfc, PdfMatrix pCtm, int pAlpha, int pBitsPerComp)
        {
            PdfMatrix invMatrix = GetInverseShadingMatrix(pShading, pCtm);
            if (invMatrix == null)
                return;

            //Limits
            var arrDomain = pShading.CosShading[PdfNames.Domain] as PdfCosArray;
            if ((arrDomain == null) || (arrDomain.Length < 4)) return;

            double xmin = arrDomain.GetElementAsNumber(0);
            double xmax = arrDomain.GetElementAsNumber(1);
            double ymin = arrDomain.GetElementAsNumber(2);
            double ymax = arrDomain.GetElementAsNumber(3);

            int width = pSrfc.Width;
            int height = pSrfc.Height;
            double[] coords = new double[2];
            double[] colors;
            byte[] rgba = new byte[4];
            rgba[3] = (byte) pAlpha;
            int[][] bitmap = pSrfc.Bitmap;
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    double x = (double) j;
                    double y = (double) i;
                    invMatrix.TransformPoint(ref x, ref y);

                    if ((x < xmin) || (x > xmax) || (y < ymin) || (y > ymax)) continue;
                    coords[0] = x;
                    coords[1] = y;
                    colors = pShading.CalculateColor(coords);
                    pShading.ColorSpace.ConvertToRgb(colors, 0, rgba, 0, pBitsPerComp);
                    bitmap[i][j] = (pAlpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                }
            }
        }

        internal static void CloseTemplate(GraphicShading pShading, PdfStripRenderingSurface<byte> pSrfc, PdfMatrix pCtm, int pAlpha, int pBitsPerComp)
        {
            PdfMatrix invMatrix = GetInverseShadingMatrix(pShading, pCtm);
            if (invMatrix == null)
                return;

            //Limits
            var arrDomain = pShading.CosShading[PdfNames.Domain] as PdfCosArray;
            if ((arrDomain == null) || (arrDomain.Length < 4)) return;

            double xmin = arrDomain.GetElementAsNumber(0);
            double xmax = arrDomain.GetElementAsNumber(1);
            double ymin = arrDomain.GetElementAsNumber(2);
            double ymax = arrDomain.GetElementAsNumber(3);

            int width = pSrfc.Width;
            int height = pSrfc.Height;
            double[] coords = new double[2];
            double[] colors;
            byte[] rgba = new byte[4];
            rgba[3] = (byte)pAlpha;

            byte[][] bitmap = pSrfc.Bitmap;
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    double x = (double)j;
                    double y = (double)i;
                    invMatrix.TransformPoint(ref x, ref y);

                    if ((x < xmin) || (x > xmax) || (y < ymin) ||
                         (y > ymax)) continue;
                    coords[0] = x;
                    coords[1] = y;
                    colors = pShading.CalculateColor(coords);
                    pShading.ColorSpace.ConvertToRgb(colors, 0, rgba, 0, pBitsPerComp);

                    System.Buffer.BlockCopy(rgba, 0, bitmap[i], j*4, 4 );

                }
            }
        }

        //Axial Shading
        internal static void ChangeStub(GraphicShading pShading, PdfStripRenderingSurface<int> pSrfc, PdfMatrix pCtm, int pAlpha, int pBitsPerComp)
        {
            var arrCoords = pShading.CosShading[PdfNames.Coords] as PdfCosArray;
            if ((arrCoords == null) || (arrCoords.Length < 4)) return;

            double x0 = arrCoords.GetElementAsNumber(0);
            double y0 = arrCoords.GetElementAsNumber(1);
            double x1 = arrCoords.GetElementAsNumber(2);
            double y1 = arrCoords.GetElementAsNumber(3);

            double t0 = 0;
            double t1 = 1;
            var arrDomain = pShading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (arrDomain != null)
            {
                if (arrDomain.Length > 1)
                {
                    t0 = arrDomain.GetElementAsNumber(0);
                    t1 = arrDomain.GetElementAsNumber(1);
                }
            }

            int width = pSrfc.Width;
            int height = pSrfc.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;
            double lengthSq = dx*dx + dy*dy;

            var invCtm = new PdfMatrix(pCtm);
            invCtm.Invert();

            int[][] bitmap = pSrfc.Bitmap;

            int offsetA = 3;
            int offsetR = 2;
            int offsetG = 1;
            int offsetB = 0;

            double[] v = new double[1];
            double[] colors;
            byte[] colorTable = new byte[4*firstFilter];
            byte[] colorRGB = new byte[3];
            for (int i = 0; i < firstFilter; i++)
            {
                v[0] = (t1 - t0)*i/256.0 + t0;
                colors = pShading.CalculateColor(v);
                pShading.ColorSpace.ConvertToRgb(colors, 0, colorRGB, 0, pBitsPerComp);
                colorTable[4*i + offsetA] = (byte) pAlpha;
                colorTable[4*i + offsetR] = colorRGB[0];
                colorTable[4*i + offsetG] = colorRGB[1];
                colorTable[4*i + offsetB] = colorRGB[2];
            }

            for (int j = 0; j < height; j++)
            {
                for (int k = 0; k < width; k++)
                {
                    double dc = (double) k;
                    double dr = (double) j;
                    invCtm.TransformPoint(ref dc, ref dr);

                    int m = (int)(((dc - x0)*dx + (dr - y0)*dy)/lengthSq*255.0);
                    if (m < 0)
                    {
                        if (!pShading.Extend[0]) continue;
                        m = 0;
                    }
                    else if (m >= firstFilter)
                    {
                        if (!pShading.Extend[1]) continue;
                        m = 255;
                    }

                    System.Buffer.BlockCopy(colorTable, m * 4, bitmap[j], k * 4, 4);
                }
            }
        }

        internal static void ChangeStub(GraphicShading pShading, PdfStripRenderingSurface<byte> pSrfc, PdfMatrix pCtm, int pAlpha, int pBitsPerComp)
        {
            var arrCoords = pShading.CosShading[PdfNames.Coords] as PdfCosArray;
            if ((arrCoords == null) || (arrCoords.Length < 4)) return;

            double x0 = arrCoords.GetElementAsNumber(0);
            double y0 = arrCoords.GetElementAsNumber(1);
            double x1 = arrCoords.GetElementAsNumber(2);
            double y1 = arrCoords.GetElementAsNumber(3);

            double t0 = 0;
            double t1 = 1;
            var arrDomain = pShading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (arrDomain != null &&
                     (arrDomain.Length > 1))
            {
                t0 = arrDomain.GetElementAsNumber(0);
                t1 = arrDomain.GetElementAsNumber(1);
            }

            int width = pSrfc.Width;
            int height = pSrfc.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;
            double lengthSq = dx*dx + dy*dy;

            var invCtm = new PdfMatrix(pCtm);
            invCtm.Invert();

            int offsetR = 0;
            int offsetG = 1;
            int offsetB = 2;
            int offsetA = 3;

            byte[][] bitmap = pSrfc.Bitmap;

            double[] v = new double[1];
            double[] colors;
            byte[] colorTable = new byte[4*firstFilter];
            byte[] colorRGB = new byte[3];
            for (int i = 0; i < firstFilter; i++)
            {
                v[0] = (t1 - t0)*i/256.0 + t0;
                colors = pShading.CalculateColor(v);
                pShading.ColorSpace.ConvertToRgb(colors, 0, colorRGB, 0, pBitsPerComp);
                colorTable[4*i + offsetA] = (byte) pAlpha;
                colorTable[4*i + offsetR] = colorRGB[0];
                colorTable[4*i + offsetG] = colorRGB[1];
                colorTable[4*i + offsetB] = colorRGB[2];
            }

            for (int j = 0; j < height; j++)
            {
                for (int k = 0; k < width; k++)
                {
                    double dc = (double) k;
                    double dr = (double) j;
                    invCtm.TransformPoint(ref dc, ref dr);

                    int m = (int) (((dc - x0)*dx + (dr - y0)*dy)/lengthSq*255.0);
                    if (m < 0)
                    {
                        if (!pShading.Extend[0]) continue;
                        m = 0;
                    }
                    else if (m >= firstFilter)
                    {
                        if (!pShading.Extend[1]) continue;
                        m = 255;
                    }

                    System.Buffer.BlockCopy(colorTable, m * 4, bitmap[j], k * 4, 4);

                }
            }
        }

        //Radial Shading
        internal static void ChangePane(GraphicShading pShading, PdfStripRenderingSurface<int> pSrfc, PdfMatrix pCtm, int pAlpha, int pBitsPerComp)
        {
            var arrCoords = pShading.CosShading[PdfNames.Coords] as PdfCosArray;
            if ((arrCoords == null) || (arrCoords.Length < 6)) return;

            double x0 = arrCoords.GetElementAsNumber(0);
            double y0 = arrCoords.GetElementAsNumber(1);
            double r0 = arrCoords.GetElementAsNumber(2);
            double x1 = arrCoords.GetElementAsNumber(3);
            double y1 = arrCoords.GetElementAsNumber(4);
            double r1 = arrCoords.GetElementAsNumber(5);

            double t0 = 0;
            double t1 = 1;
            var arrDomain = pShading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (arrDomain != null &&
                     (arrDomain.Length > 1))
            {
                t0 = arrDomain.GetElementAsNumber(0);
                t1 = arrDomain.GetElementAsNumber(1);
            }

            double tamano = (x0 - x1)*(x0 - x1) + (y0 - y1)*(y0 - y1) - (r0 - r1)*(r0 - r1);

            int width = pSrfc.Width;
            int height = pSrfc.Height;

            var invCtm = new PdfMatrix(pCtm);
            invCtm.Invert();

            bool inside = false;
            if (r0 > r1)
                if ((int) Math.Sqrt((x0 - x1)*(x0 - x1) + (y0 - y1)*(y0 - y1)) < r0 - r1)
                    inside = true;
            int offsetR = 2;
            int offsetG = 1;
            int offsetB = 0;
            int offsetA = 3;
            int[][] bitmap = pSrfc.Bitmap;
            double[] v = new double[1];
            double[] colors;
            byte[] colorTable = new byte[4*firstFilter];
            byte[] colorRGB = new byte[3];


            for (int i = 0; i < firstFilter; i++)
            {
                v[0] = (t1 - t0)*i/256.0 + t0;
                colors = pShading.CalculateColor(v);
                pShading.ColorSpace.ConvertToRgb(colors, 0, colorRGB, 0, pBitsPerComp);
                colorTable[4*i + offsetA] = (byte) pAlpha;
                colorTable[4*i + offsetR] = colorRGB[0];
                colorTable[4*i + offsetG] = colorRGB[1];
                colorTable[4*i + offsetB] = colorRGB[2];
            }

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    double dc = (double) j;
                    double dr = (double) i;
                    invCtm.TransformPoint(ref dc, ref dr);

                    double agg = -2*((dc - x0)*(x1 - x0) + (dr - y0)*(y1 - y0) + r0*(r1 - r0));
                    double dist = (dc - x0)*(dc - x0) + (dr - y0)*(dr - y0) - r0*r0;
                    double s;
                    int m;

                    if (tamano == 0)
                        s = -dist/agg;
                    else
                    {
                        double delta = agg*agg - 4*tamano*dist;
                        if (delta < 0) continue;
                        double raiz = Math.Sqrt(delta);
                        double s0;
                        double s1;
                        if (tamano > 0)
                        {
                            s0 = (-agg - raiz)/(2*tamano);
                            s1 = (-agg + raiz)/(2*tamano);
                        }
                        else
                        {
                            s1 = (-agg - raiz)/(2*tamano);
                            s0 = (-agg + raiz)/(2*tamano);
                        }
                        if (inside)
                        {
                            if (s0 >= 0 || pShading.Extend[0])
                                s = s0;
                            else
                                s = s1;
                        }
                        else
                        {
                            if (s1 <= 1 || pShading.Extend[1])
                                s = s1;
                            else
                                s = s0;
                        }
                        if ((r0 + s*(r1 - r0)) < 0) continue;
                    }

                    m = (int) (s*255);
                    if (m < 0)
                    {
                        if (!pShading.Extend[0]) continue;
                        m = 0;
                    }
                    if (m >= firstFilter)
                    {
                        if (!pShading.Extend[1]) continue;
                        m = 255;
                    }

                    System.Buffer.BlockCopy(colorTable, m * 4, bitmap[i], j * 4, 4);

                }
            }
        }

        internal static void ChangePane(GraphicShading pShading, PdfStripRenderingSurface<byte> pSrfc, PdfMatrix pCtm, int pAlpha, int pBitsPerComp)
        {
            PdfCosArray arrCoords = pShading.CosShading[PdfNames.Coords] as PdfCosArray;
            if ((arrCoords == null) || (arrCoords.Length < 6)) return;

            double x0 = arrCoords.GetElementAsNumber(0);
            double y0 = arrCoords.GetElementAsNumber(1);
            double r0 = arrCoords.GetElementAsNumber(2);
            double x1 = arrCoords.GetElementAsNumber(3);
            double y1 = arrCoords.GetElementAsNumber(4);
            double r1 = arrCoords.GetElementAsNumber(5);

            double t0 = 0;
            double t1 = 1;
            PdfCosArray arrDomain = pShading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (arrDomain != null &&
                     (arrDomain.Length > 1))
            {
                t0 = arrDomain.GetElementAsNumber(0);
                t1 = arrDomain.GetElementAsNumber(1);
            }

            double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = pSrfc.Width;
            int height = pSrfc.Height;

            PdfMatrix invCtm = new PdfMatrix(pCtm);
            invCtm.Invert();

            bool inside = false;
            if (r0 > r1)
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1) inside = true;

            int bitmap32offsetR = 0;
            int bitmap32offsetG = 1;
            int bitmap32offsetB = 2;
            int bitmap32offsetA = 3;

            byte[][] srfcBitmap = pSrfc.Bitmap;

            double[] v = new double[1];
            double[] colors;
            byte[] bitmap32BitColors = new byte[1024];
            byte[] colorRGB = new byte[3];
            for (int i = 0; i < 256; i++)
            {
                v[0] = (t1 - t0) * i/256.0 + t0;
                colors = pShading.CalculateColor(v);
                pShading.ColorSpace.ConvertToRgb(colors, 0, colorRGB, 0, pBitsPerComp);
                bitmap32BitColors[4 * i + bitmap32offsetA] = (byte)pAlpha;
                bitmap32BitColors[4 * i + bitmap32offsetR] = colorRGB[0];
                bitmap32BitColors[4 * i + bitmap32offsetG] = colorRGB[1];
                bitmap32BitColors[4 * i + bitmap32offsetB] = colorRGB[2];
            }

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    double dc = (double)j;
                    double dr = (double)i;
                    invCtm.TransformPoint(ref dc, ref dr);

                    double agg = -2 * ((dc - x0) * (x1 - x0) + (dr - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double dist = (dc - x0) * (dc - x0) + (dr - y0) * (dr - y0) - r0 * r0;
                    double s;
                    int m;

                    if (a == 0)
                        s = -dist / agg;
                    else
                    {
                        double delta = agg * agg - 4 * a * dist;
                        if (delta < 0) continue;
                        double raiz = Math.Sqrt(delta);
                        double s0;
                        double s1;
                        if (a > 0)
                        {
                            s0 = (-agg - raiz) / (2 * a);
                            s1 = (-agg + raiz) / (2 * a);
                        }
                        else
                        {
                            s1 = (-agg - raiz) / (2 * a);
                            s0 = (-agg + raiz) / (2 * a);
                        }
                        if (inside)
                        {
                            if (s0 >= 0 || pShading.Extend[0])
                                s = s0;
                            else
                                s = s1;
                        }
                        else
                        {
                            if (s1 <= 1 || pShading.Extend[1])
                                s = s1;
                            else
                                s = s0;
                        }
                        if ((r0 + s * (r1 - r0)) < 0) continue;
                    }

                    m = (int)(s * 255);
                    if (m < 0)
                    {
                        if (!pShading.Extend[0]) continue;
                        m = 0;
                    }
                    if (m >= 256)
                    {
                        if (!pShading.Extend[1]) continue;
                        m = 255;
                    }

                    System.Buffer.BlockCopy(bitmap32BitColors, m * 4, srfcBitmap[i], j * 4, 4);
                }
            }
        }


        //Free-form triangle mesh shading
        internal static void SearchBookmark(GraphicShading pShading, PdfStripRenderingSurface<int> pSrfc, PdfMatrix pCtm, int pAlpha, int pBitsPerComp)
        {
            var meshReader = new BuilderFactory();
            if (!meshReader.BatchBuildSolution(pShading)) return;
            var triangle = new PackageDesigner[] {new PackageDesigner(), new PackageDesigner(), new PackageDesigner()};

            while (!meshReader.ShowComponent)
            {
                var vertex = new PackageDesigner();
                int state = meshReader.SearchSelection(vertex, pCtm, pBitsPerComp);
                if (state == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        meshReader.SearchSelection(triangle[i], pCtm, pBitsPerComp);
                    }
                }
                else
                {
                    if (state == 1)
                        triangle[0] = triangle[1];

                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }
                FillTriangle(pSrfc, pAlpha, triangle);
            }
        }

        internal static void SearchBookmark(GraphicShading pShading, PdfStripRenderingSurface<byte> pSrfc, PdfMatrix pCtm, int pAlpha, int pBitsPerComp)
        {
            var meshReader = new BuilderFactory();
            if (!meshReader.BatchBuildSolution(pShading)) return;
            var triangle = new PackageDesigner[] { new PackageDesigner(), new PackageDesigner(), new PackageDesigner() };

            while (!meshReader.ShowComponent)
            {
                var vertex = new PackageDesigner();
                int state = meshReader.SearchSelection(vertex, pCtm, pBitsPerComp);
                if (state == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        meshReader.SearchSelection(triangle[i], pCtm, pBitsPerComp);
                    }
                }
                else
                {
                    if (state == 1)
                        triangle[0] = triangle[1];

                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }
                FillTriangle(pSrfc, pAlpha, triangle);
            }
        }

        internal static void DeleteDirectory(GraphicShading pShading, PdfStripRenderingSurface<int> pSrfc, PdfMatrix pCtm, int pAlpha, int pBitsPerComp)
        {
            var verticesPerRow = (int)pShading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
                return;

            var meshReader = new BuilderFactory();
            if (!meshReader.BatchBuildSolution(pShading))
                return;
            var vertices = new PackageDesigner[verticesPerRow*2];
            for (int i = 0; i < vertices.Length; i++) vertices[i] = new PackageDesigner();

            if (!meshReader.CloseStore(vertices, 0, verticesPerRow, pCtm, pBitsPerComp)) return;

            int pos = 0;
            while (true)
            {
                int org = pos*verticesPerRow;
                int end = (1 - pos)*verticesPerRow;

                if (!meshReader.CloseStore(vertices, end, verticesPerRow, pCtm, pBitsPerComp)) return;

                var triangle = new PackageDesigner[3];
                for (int i = 1; i < verticesPerRow; i++)
                {
                    triangle[0] = vertices[org + i];
                    triangle[1] = vertices[end + i - 1];
                    triangle[2] = vertices[org + i - 1];
                    FillTriangle(pSrfc, pAlpha, triangle);
                    triangle[2] = vertices[end + i];
                    FillTriangle(pSrfc, pAlpha, triangle);
                }
                pos = 1 - pos;
            }
        }

        internal static void DeleteDirectory(GraphicShading pShading, PdfStripRenderingSurface<byte> pSrfc, PdfMatrix pCtm, int pAlpha, int pBitsPerComp)
        {
            var verticesPerRow = (int)pShading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
                return;

            var meshReader = new BuilderFactory();
            if (!meshReader.BatchBuildSolution(pShading)) return;
            var vertices = new PackageDesigner[verticesPerRow * 2];
            for (int i = 0; i < vertices.Length; i++) vertices[i] = new PackageDesigner();

            if (!meshReader.CloseStore(vertices, 0, verticesPerRow, pCtm, pBitsPerComp)) return;

            int pos = 0;
            while (true)
            {
                int org = pos * verticesPerRow;
                int end = (1 - pos) * verticesPerRow;

                if (!meshReader.CloseStore(vertices, end, verticesPerRow, pCtm, pBitsPerComp)) return;

                var triangle = new PackageDesigner[3];
                for (int i = 1; i < verticesPerRow; i++)
                {
                    triangle[0] = vertices[org + i];
                    triangle[1] = vertices[end + i - 1];
                    triangle[2] = vertices[org + i - 1];
                    FillTriangle(pSrfc, pAlpha, triangle);
                    triangle[2] = vertices[end + i];
                    FillTriangle(pSrfc, pAlpha, triangle);
                }
                pos = 1 - pos;
            }
        }

        private static void FillTriangle(PdfStripRenderingSurface<int> pSrfc, int pAlpha, PackageDesigner[] pVertices)
        {
            double minY = pVertices[0].activeUrl;
            double maxY = pVertices[0].activeUrl;
            for (int i = 1; i < 3; i++)
            {
                if (minY > pVertices[i].activeUrl) minY = pVertices[i].activeUrl;
                if (maxY < pVertices[i].activeUrl) maxY = pVertices[i].activeUrl;
            }
            if (minY == maxY) return;

            int inicio = (int)Math.Floor(minY);
            int fin = (int)Math.Ceiling(maxY);
            if (inicio < 0) inicio = 0;

            int width = pSrfc.Width;
            int height = pSrfc.Height;

            var colors = new byte[4];

            int bitmap32BitOffsetR = 2;
            int bitmap32BitOffsetG = 1;
            int bitmap32BitOffsetB = 0;
            int bitmap32BitOffsetA = 3;
            int[][] bitmap = pSrfc.Bitmap;

            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];

            colors[bitmap32BitOffsetA] = (byte)pAlpha;
            if (fin >= height) fin = height - 1;

            for (int i = inicio; i <= fin; i++)
            {
                int cur = 0;
                for (int j = 0; j < 3; j++)
                {
                    var v0 = pVertices[j];
                    var v1 = pVertices[(j + 1)%3];
                    if (IntersectEdge(i, v0.firstFilter, v0.activeUrl, v1.firstFilter, v1.activeUrl, ref edgeX[cur]))
                    {
                        edgeRed[cur] = v0.variableSet + (v1.variableSet - v0.variableSet)*(i - v0.activeUrl)/(v1.activeUrl - v0.activeUrl);
                        edgeGreen[cur] = v0.valuesInitialized + (v1.valuesInitialized - v0.valuesInitialized)*(i - v0.activeUrl)/(v1.activeUrl - v0.activeUrl);
                        edgeBlue[cur] = v0.propStoreList + (v1.propStoreList - v0.propStoreList)*(i - v0.activeUrl)/(v1.activeUrl - v0.activeUrl);
                        cur++;
                    }
                }
                if (cur == 2)
                {
                    int x_ini, x_fin, L, R;
                    if (edgeX[0] < edgeX[1])
                    {
                        x_ini = (int)Math.Floor(edgeX[0]);
                        x_fin = (int)Math.Ceiling(edgeX[1]);
                        L = 0;
                        R = 1;

                    }
                    else
                    {
                        x_ini = (int)Math.Floor(edgeX[1]);
                        x_fin = (int)Math.Ceiling(edgeX[0]);
                        L = 1;
                        R = 0;
                    }
                    int Xi = x_ini;
                    int Xf = x_fin;
                    if (Xi < 0) Xi = 0;
                    if (Xf > width) Xf = width;

                    double redB = (edgeRed[R] - edgeRed[L])/(x_fin - x_ini);
                    double greenB = (edgeGreen[R] - edgeGreen[L])/(x_fin - x_ini);
                    double blueB = (edgeBlue[R] - edgeBlue[L])/(x_fin - x_ini);

                    double redA = edgeRed[L] + (Xi - x_ini)*redB;
                    double greenA = edgeGreen[L] + (Xi - x_ini)*greenB;
                    double blueA = edgeBlue[L] + (Xi - x_ini)*blueB;

                    for (int j = Xi; j < Xf; j++)
                    {
                        redA = redA + redB;
                        greenA = greenA + greenB;
                        blueA = blueA + blueB;

                        colors[bitmap32BitOffsetR] = (byte)(redA * 255 + 0.5);
                        colors[bitmap32BitOffsetG] = (byte)(greenA * 255 + 0.5);
                        colors[bitmap32BitOffsetB] = (byte)(blueA * 255 + 0.5);

                        System.Buffer.BlockCopy(colors, 0, bitmap[i], j * 4, 4);
                    }
                }
            }
        }

        private static void FillTriangle(PdfStripRenderingSurface<byte> pSrfc, int pAlpha, PackageDesigner[] pVertices)
        {
            double minY = pVertices[0].activeUrl;
            double maxY = pVertices[0].activeUrl;
            for (int i = 1; i < 3; i++)
            {
                if (minY > pVertices[i].activeUrl) minY = pVertices[i].activeUrl;
                if (maxY < pVertices[i].activeUrl) maxY = pVertices[i].activeUrl;
            }
            if (minY == maxY) return;

            int inicio = (int)Math.Floor(minY);
            int fin = (int)Math.Ceiling(maxY);
            if (inicio < 0) inicio = 0;

            int width = pSrfc.Width;
            int height = pSrfc.Height;

            var colors = new byte[4];

            int bitmap32BitOffsetR = 0;
            int bitmap32BitOffsetG = 1;
            int bitmap32BitOffsetB = 2;
            int bitmap32BitOffsetA = 3;
            byte[][] bitmap = pSrfc.Bitmap;
            
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];

            colors[bitmap32BitOffsetA] = (byte)pAlpha;
            if (fin >= height) fin = height - 1;

            for (int i = inicio; i <= fin; i++)
            {
                int cur = 0;
                for (int j = 0; j < 3; j++)
                {
                    var v0 = pVertices[j];
                    var v1 = pVertices[(j + 1)%3];
                    if (IntersectEdge(i, v0.firstFilter, v0.activeUrl, v1.firstFilter, v1.activeUrl, ref edgeX[cur]))
                    {
                        edgeRed[cur] = v0.variableSet + (v1.variableSet - v0.variableSet)*(i - v0.activeUrl)/(v1.activeUrl - v0.activeUrl);
                        edgeGreen[cur] = v0.valuesInitialized + (v1.valuesInitialized - v0.valuesInitialized)*(i - v0.activeUrl)/(v1.activeUrl - v0.activeUrl);
                        edgeBlue[cur] = v0.propStoreList + (v1.propStoreList - v0.propStoreList)*(i - v0.activeUrl)/(v1.activeUrl - v0.activeUrl);
                        cur++;
                    }
                }
                if (cur == 2)
                {
                    int x_ini, x_fin, L, R;

                    if (edgeX[0] < edgeX[1])
                    {
                        x_ini = (int)Math.Floor(edgeX[0]);
                        x_fin = (int)Math.Ceiling(edgeX[1]);
                        L = 0;
                        R = 1;

                    }
                    else
                    {
                        x_ini = (int)Math.Floor(edgeX[1]);
                        x_fin = (int)Math.Ceiling(edgeX[0]);
                        L = 1;
                        R = 0;
                    }
                    int Xi = x_ini;
                    int Xf = x_fin;
                    if (Xi < 0) Xi = 0;
                    if (Xf > width) Xf = width;

                    double redB = (edgeRed[R] - edgeRed[L])/(x_fin - x_ini);
                    double greenB = (edgeGreen[R] - edgeGreen[L])/(x_fin - x_ini);
                    double blueB = (edgeBlue[R] - edgeBlue[L])/(x_fin - x_ini);

                    double redA = edgeRed[L] + (Xi - x_ini)*redB;
                    double greenA = edgeGreen[L] + (Xi - x_ini)*greenB;
                    double blueA = edgeBlue[L] + (Xi - x_ini)*blueB;

                    for (int j = Xi; j < Xf; j++)
                    {
                        redA = redA + redB;
                        greenA = greenA + greenB;
                        blueA = blueA + blueB;

                        colors[bitmap32BitOffsetR] = (byte)(redA * 255 + 0.5);
                        colors[bitmap32BitOffsetG] = (byte)(greenA * 255 + 0.5);
                        colors[bitmap32BitOffsetB] = (byte)(blueA * 255 + 0.5);

                        System.Buffer.BlockCopy(colors, 0, bitmap[i], j * 4, 4);
                    }
                }
            }
        }

        //Handles the function-based shading (type 1), computing the color of every pixel
        //inside the shading domain
        internal static void CloseTemplate(GraphicShading pShading, PdfRenderingSurface pSrfc, PdfMatrix pCtm, int pAlpha, int pBitsPerComp)
        {
            PdfMatrix invMatrix = GetInverseShadingMatrix(pShading, pCtm);
            if (invMatrix == null)
                return;

            //Limits
            var arrDomain = pShading.CosShading[PdfNames.Domain] as PdfCosArray;
            if ((arrDomain == null) || (arrDomain.Length < 4)) return;

            double xmin = arrDomain.GetElementAsNumber(0);
            double xmax = arrDomain.GetElementAsNumber(1);
            double ymin = arrDomain.GetElementAsNumber(2);
            double ymax = arrDomain.GetElementAsNumber(3);

            int width = pSrfc.Width;
            int height = pSrfc.Height;
            double[] coords = new double[2];
            double[] colors;
            byte[] rgba = new byte[4];
            rgba[3] = (byte)pAlpha;
            var intBitmap = pSrfc as PdfIntRenderingSurface;
            if (intBitmap != null)
            {
                int[] bitmap = intBitmap.Bitmap;
                for (int i = 0; i < height; i++)
                {
                    for (int j = 0; j < width; j++)
                    {
                        double x = (double)j;
                        double y = (double)i;
                        invMatrix.TransformPoint(ref x, ref y);

                        if ((x < xmin) || (x > xmax) || (y < ymin) || (y > ymax)) continue;
                        coords[0] = x;
                        coords[1] = y;
                        colors = pShading.CalculateColor(coords);
                        pShading.ColorSpace.ConvertToRgb(colors, 0, rgba, 0, pBitsPerComp);
                        bitmap[i * width + j] = (pAlpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) +
                                                rgba[2];
                    }

                }
                return;
            }

            var byteBitmap = pSrfc as PdfByteRenderingSurface;
            if (byteBitmap != null)
            {
                byte[] bitmap = byteBitmap.Bitmap;
                for (int i = 0; i < height; i++)
                {
                    for (int j = 0; j < width; j++)
                    {
                        double x = (double)j;
                        double y = (double)i;
                        invMatrix.TransformPoint(ref x, ref y);

                        if ((x < xmin) || (x > xmax) || (y < ymin) || (y > ymax)) continue;
                        coords[0] = x;
                        coords[1] = y;
                        colors = pShading.CalculateColor(coords);
                        pShading.ColorSpace.ConvertToRgb(colors, 0, rgba, 0, pBitsPerComp);
                        System.Buffer.BlockCopy(rgba, 0, bitmap, (i * width + j) * 4, 4);
                    }
                }
            }
        }

        internal static void ChangeStub(GraphicShading pShading, PdfRenderingSurface pSrfc, PdfMatrix pCtm, int pAlpha, int pBitsPerComp)
        {
            var arrCoords = pShading.CosShading[PdfNames.Coords] as PdfCosArray;
            if ((arrCoords == null) || (arrCoords.Length < 4)) return;

            double x0 = arrCoords.GetElementAsNumber(0);
            double y0 = arrCoords.GetElementAsNumber(1);
            double x1 = arrCoords.GetElementAsNumber(2);
            double y1 = arrCoords.GetElementAsNumber(3);

            double t0 = 0;
            double t1 = 1;
            var arrDomain = pShading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (arrDomain != null)
            {
                if (arrDomain.Length > 1)
                {
                    t0 = arrDomain.GetElementAsNumber(0);
                    t1 = arrDomain.GetElementAsNumber(1);
                }
            }

            int width = pSrfc.Width;
            int height = pSrfc.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;
            double lengthSq = dx * dx + dy * dy;

            var invCtm = new PdfMatrix(pCtm);
            invCtm.Invert();

            Array bitmap = null;
            int offsetR = 0;
            int offsetG = 0;
            int offsetB = 0;
            int offsetA = 0;

            var intBitmap = pSrfc as PdfIntRenderingSurface;
            if (intBitmap != null)
            {
                bitmap = intBitmap.Bitmap;
                offsetA = 3;
                offsetR = 2;
                offsetG = 1;
                offsetB = 0;
            }
            else
            {
                var byteBitmap = pSrfc as PdfByteRenderingSurface;
                if (byteBitmap != null)
                {
                    offsetR = 0;
                    offsetG = 1;
                    offsetB = 2;
                    offsetA = 3;
                    bitmap = byteBitmap.Bitmap;
                }
            }

            if (bitmap != null)
            {
                double[] v = new double[1];
                double[] colors;
                byte[] colorTable = new byte[4 * 256];
                byte[] colorRGB = new byte[3];
                for (int i = 0; i < 256; i++)
                {
                    v[0] = (t1 - t0) * i / 256.0 + t0;
                    colors = pShading.CalculateColor(v);
                    pShading.ColorSpace.ConvertToRgb(colors, 0, colorRGB, 0, pBitsPerComp);
                    colorTable[4 * i + offsetA] = (byte)pAlpha;
                    colorTable[4 * i + offsetR] = colorRGB[0];
                    colorTable[4 * i + offsetG] = colorRGB[1];
                    colorTable[4 * i + offsetB] = colorRGB[2];
                }

                for (int j = 0; j < height; j++)
                {
                    for (int k = 0; k < width; k++)
                    {
                        double dc = (double)k;
                        double dr = (double)j;
                        invCtm.TransformPoint(ref dc, ref dr);

                        int m = (int)(((dc - x0) * dx + (dr - y0) * dy) / lengthSq * 255.0);
                        if (m < 0)
                        {
                            if (!pShading.Extend[0]) continue;
                            m = 0;
                        }
                        else if (m >= 256)
                        {
                            if (!pShading.Extend[1]) continue;
                            m = 255;
                        }

                        System.Buffer.BlockCopy(colorTable, m * 4, bitmap, (j * width + k) * 4, 4);
                    }
                }
            }
        }

        internal static void ChangePane(GraphicShading pShading, PdfRenderingSurface pSrfc, PdfMatrix pCtm, int pAlpha, int pBitsPerComp)
        {
            var arrCoords = pShading.CosShading[PdfNames.Coords] as PdfCosArray;
            if ((arrCoords == null) || (arrCoords.Length < 6)) return;

            double x0 = arrCoords.GetElementAsNumber(0);
            double y0 = arrCoords.GetElementAsNumber(1);
            double r0 = arrCoords.GetElementAsNumber(2);
            double x1 = arrCoords.GetElementAsNumber(3);
            double y1 = arrCoords.GetElementAsNumber(4);
            double r1 = arrCoords.GetElementAsNumber(5);

            double t0 = 0;
            double t1 = 1;
            var arrDomain = pShading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (arrDomain != null &&
                (arrDomain.Length > 1))
            {
                t0 = arrDomain.GetElementAsNumber(0);
                t1 = arrDomain.GetElementAsNumber(1);
            }

            double tamano = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = pSrfc.Width;
            int height = pSrfc.Height;

            var invCtm = new PdfMatrix(pCtm);
            invCtm.Invert();

            bool inside = false;
            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                    inside = true;
            }

            Array bitmap = null;
            int offsetR = 0;
            int offsetG = 0;
            int offsetB = 0;
            int offsetA = 0;

            var intBitmap = pSrfc as PdfIntRenderingSurface;
            if (intBitmap != null)
            {
                bitmap = intBitmap.Bitmap;
                offsetA = 3;
                offsetR = 2;
                offsetG = 1;
                offsetB = 0;
            }
            else
            {
                var byteBitmap = pSrfc as PdfByteRenderingSurface;
                if (byteBitmap != null)
                {
                    offsetR = 0;
                    offsetG = 1;
                    offsetB = 2;
                    offsetA = 3;
                    bitmap = byteBitmap.Bitmap;
                }
            }

            if (bitmap != null)
            {
                double[] v = new double[1];
                double[] colors;
                byte[] colorTable = new byte[4 * 256];
                byte[] colorRGB = new byte[3];

                for (int i = 0; i < 256; i++)
                {
                    v[0] = (t1 - t0) * i / 256.0 + t0;
                    colors = pShading.CalculateColor(v);
                    pShading.ColorSpace.ConvertToRgb(colors, 0, colorRGB, 0, pBitsPerComp);
                    colorTable[4 * i + offsetA] = (byte)pAlpha;
                    colorTable[4 * i + offsetR] = colorRGB[0];
                    colorTable[4 * i + offsetG] = colorRGB[1];
                    colorTable[4 * i + offsetB] = colorRGB[2];
                }

                for (int i = 0; i < height; i++)
                {
                    for (int j = 0; j < width; j++)
                    {
                        double dc = (double)j;
                        double dr = (double)i;
                        invCtm.TransformPoint(ref dc, ref dr);

                        double agg = -2 * ((dc - x0) * (x1 - x0) + (dr - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double dist = (dc - x0) * (dc - x0) + (dr - y0) * (dr - y0) - r0 * r0;
                        double s;
                        int m;

                        if (tamano == 0)
                            s = -dist / agg;
                        else
                        {
                            double delta = agg * agg - 4 * tamano * dist;
                            if (delta < 0) continue;
                            double raiz = Math.Sqrt(delta);
                            double s0;
                            double s1;
                            if (tamano > 0)
                            {
                                s0 = (-agg - raiz) / (2 * tamano);
                                s1 = (-agg + raiz) / (2 * tamano);
                            }
                            else
                            {
                                s1 = (-agg - raiz) / (2 * tamano);
                                s0 = (-agg + raiz) / (2 * tamano);
                            }
                            if (inside)
                            {
                                if (s0 >= 0 || pShading.Extend[0])
                                    s = s0;
                                else
                                    s = s1;
                            }
                            else
                            {
                                if (s1 <= 1 || pShading.Extend[1])
                                    s = s1;
                                else
                                    s = s0;
                            }
                            if ((r0 + s * (r1 - r0)) < 0) continue;
                        }

                        m = (int)(s * 255);
                        if (m < 0)
                        {
                            if (!pShading.Extend[0]) continue;
                            m = 0;
                        }
                        if (m >= 256)
                        {
                            if (!pShading.Extend[1]) continue;
                            m = 255;
                        }

                        System.Buffer.BlockCopy(colorTable, m * 4, bitmap, (i * width + j) * 4, 4);

                    }
                }
            }
        }

        internal static void SearchBookmark(GraphicShading pShading, PdfRenderingSurface pSrfc, PdfMatrix pCtm, int pAlpha, int pBitsPerComp)
        {
            var meshReader = new BuilderFactory();
            if (!meshReader.BatchBuildSolution(pShading)) return;
            var triangle = new PackageDesigner[] { new PackageDesigner(), new PackageDesigner(), new PackageDesigner() };

            while (!meshReader.ShowComponent)
            {
                var vertex = new PackageDesigner();
                int state = meshReader.SearchSelection(vertex, pCtm, pBitsPerComp);
                if (state == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        meshReader.SearchSelection(triangle[i], pCtm, pBitsPerComp);
                    }
                }
                else
                {
                    if (state == 1)
                        triangle[0] = triangle[1];

                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }
                FillTriangle(pSrfc, pAlpha, triangle);
            }
        }

        internal static void DeleteDirectory(GraphicShading pShading, PdfRenderingSurface pSrfc, PdfMatrix pCtm, int pAlpha, int pBitsPerComp)
        {
            var verticesPerRow = (int)pShading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            //vertices per row must be at least 2
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
                return;

            var meshReader = new BuilderFactory();
            if (!meshReader.BatchBuildSolution(pShading))
                return;
            var vertices = new PackageDesigner[verticesPerRow * 2];
            for (int i = 0; i < vertices.Length; i++) vertices[i] = new PackageDesigner();

            if (!meshReader.CloseStore(vertices, 0, verticesPerRow, pCtm, pBitsPerComp)) return;

            int pos = 0;
            while (true)
            {
                int org = pos * verticesPerRow;
                int end = (1 - pos) * verticesPerRow;

                if (!meshReader.CloseStore(vertices, end, verticesPerRow, pCtm, pBitsPerComp)) return;

                var triangle = new PackageDesigner[3];
                for (int i = 1; i < verticesPerRow; i++)
                {
                    triangle[0] = vertices[org + i];
                    triangle[1] = vertices[end + i - 1];
                    triangle[2] = vertices[org + i - 1];
                    FillTriangle(pSrfc, pAlpha, triangle);
                    triangle[2] = vertices[end + i];
                    FillTriangle(pSrfc, pAlpha, triangle);
                }
                pos = 1 - pos;
            }
        }

        private static void FillTriangle(PdfRenderingSurface pSrfc, int pAlpha, PackageDesigner[] pVertices)
        {
            double minY = pVertices[0].activeUrl;
            double maxY = pVertices[0].activeUrl;
            for (int i = 1; i < 3; i++)
            {
                if (minY > pVertices[i].activeUrl) minY = pVertices[i].activeUrl;
                if (maxY < pVertices[i].activeUrl) maxY = pVertices[i].activeUrl;
            }
            if (minY == maxY) return;

            int inicio = (int)Math.Floor(minY);
            int fin = (int)Math.Ceiling(maxY);
            if (inicio < 0) inicio = 0;

            int width = pSrfc.Width;
            int height = pSrfc.Height;

            var colors = new byte[4];

            Array ImagenData = null;
            Int32 bitmap32BitOffsetR = 0;
            Int32 bitmap32BitOffsetG = 0;
            Int32 bitmap32BitOffsetB = 0;
            Int32 bitmap32BitOffsetA = 0;
            var intBitmap = pSrfc as PdfIntRenderingSurface;
            if (intBitmap != null)
            {
                ImagenData = intBitmap.Bitmap;
                bitmap32BitOffsetA = 3;
                bitmap32BitOffsetR = 2;
                bitmap32BitOffsetG = 1;
                bitmap32BitOffsetB = 0;
            }
            else
            {
                var byteBitmap = pSrfc as PdfByteRenderingSurface;
                if (byteBitmap != null)
                {
                    bitmap32BitOffsetR = 0;
                    bitmap32BitOffsetG = 1;
                    bitmap32BitOffsetB = 2;
                    bitmap32BitOffsetA = 3;
                    ImagenData = byteBitmap.Bitmap;
                }
            }
            colors[bitmap32BitOffsetA] = (byte)pAlpha;
            if (fin >= height) fin = height - 1;

            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];
            for (int i = inicio; i <= fin; i++)
            {
                int cur = 0;
                for (int j = 0; j < 3; j++)
                {
                    var v0 = pVertices[j];
                    var v1 = pVertices[(j + 1) % 3];
                    if (IntersectEdge(i, v0.firstFilter, v0.activeUrl, v1.firstFilter, v1.activeUrl, ref edgeX[cur]))
                    {
                        edgeRed[cur] = v0.variableSet + (v1.variableSet - v0.variableSet) * (i - v0.activeUrl) / (v1.activeUrl - v0.activeUrl);
                        edgeGreen[cur] = v0.valuesInitialized + (v1.valuesInitialized - v0.valuesInitialized) * (i - v0.activeUrl) / (v1.activeUrl - v0.activeUrl);
                        edgeBlue[cur] = v0.propStoreList + (v1.propStoreList - v0.propStoreList) * (i - v0.activeUrl) / (v1.activeUrl - v0.activeUrl);
                        cur++;
                    }
                }
                if (cur == 2)
                {
                    int x_ini, x_fin, L, R;
                    if (edgeX[0] < edgeX[1])
                    {
                        x_ini = (int)Math.Floor(edgeX[0]);
                        x_fin = (int)Math.Ceiling(edgeX[1]);
                        L = 0;
                        R = 1;
                    }
                    else
                    {
                        x_ini = (int)Math.Floor(edgeX[1]);
                        x_fin = (int)Math.Ceiling(edgeX[0]);
                        L = 1;
                        R = 0;
                    }
                    int Xi = x_ini;
                    int Xf = x_fin;
                    if (Xi < 0) Xi = 0;
                    if (Xf > width) Xf = width;

                    double redB = (edgeRed[R] - edgeRed[L]) / (x_fin - x_ini);
                    double greenB = (edgeGreen[R] - edgeGreen[L]) / (x_fin - x_ini);
                    double blueB = (edgeBlue[R] - edgeBlue[L]) / (x_fin - x_ini);

                    double redA = edgeRed[L] + (Xi - x_ini) * redB;
                    double greenA = edgeGreen[L] + (Xi - x_ini) * greenB;
                    double blueA = edgeBlue[L] + (Xi - x_ini) * blueB;

                    for (int j = Xi; j < Xf; j++)
                    {
                        redA = redA + redB;
                        greenA = greenA + greenB;
                        blueA = blueA + blueB;

                        colors[bitmap32BitOffsetR] = (byte)(redA * 255 + 0.5);
                        colors[bitmap32BitOffsetG] = (byte)(greenA * 255 + 0.5);
                        colors[bitmap32BitOffsetB] = (byte)(blueA * 255 + 0.5);

                        System.Buffer.BlockCopy(colors, 0, ImagenData, (i * width + j) * 4, 4);
                    }
                }
            }
        }
    }
}
