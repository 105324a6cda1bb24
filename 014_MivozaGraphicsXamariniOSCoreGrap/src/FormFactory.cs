using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    internal class FormFactory
    {
        internal const int timerID = 256;

        public FormFactory()
        {
            
        }

        static PdfMatrix GetShadingTransform(GraphicShading shading, PdfMatrix transform)
        {
            // get shading matrix.
            PdfMatrix shadingMatrix = new PdfMatrix();
            PdfCosArray matrix = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (matrix != null)
            {
                shadingMatrix = new PdfMatrix(matrix.GetElementAsNumber(0), matrix.GetElementAsNumber(1), matrix.GetElementAsNumber(2), matrix.GetElementAsNumber(3), matrix.GetElementAsNumber(4), matrix.GetElementAsNumber(5));
            }
            PdfMatrix renderingMatrix = new PdfMatrix(transform);
            renderingMatrix.Invert();
            PdfMatrix shadingMatrix2 = new PdfMatrix(shadingMatrix);
            shadingMatrix2.Invert();
            renderingMatrix.Multiply(shadingMatrix2, true);
            return renderingMatrix;
        }

        static bool IntersectEdge(int y, double x0, double y0, double x1, double y1, ref double x)
        {
            if (y0 == y1)
            {
                return false;
            }
            else if (y0 < y1)
            {
                if (y < y0 || y >= y1)
                {
                    return false;
                }
            }
            else
            {
                if (y < y1 || y >= y0)
                {
                    return false;
                }
            }
            x = x0 + (x1 - x0) * (y - y0) / (y1 - y0);
            return true;
        }

        internal static void CheckTextFile(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorMode)
        {
            PdfMatrix shadingMatrix2 = GetShadingTransform(shading, transform);
            if (shadingMatrix2 == null)
            {
                return;
            }

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }

            double minX = domain.GetElementAsNumber(0);
            double maxX = domain.GetElementAsNumber(1);
            double minY = domain.GetElementAsNumber(2);
            double maxY = domain.GetElementAsNumber(3);

            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;

            double[] shadingPoint = new double[2];
            double[] colorVector;
            byte[] colorBytes = new byte[4];
            colorBytes[3] = (Byte)alpha;

            int[][] bitmap = surface.Bitmap;
            // for every row.
            for (int r = 0; r < height; r++)
            {
                // for every column.
                for (int c = 0; c < width; c++)
                {
                    double x = c;
                    double y = r;
                    // transform point to shading space.
                    shadingMatrix2.TransformPoint(ref x, ref y);

                    if (x < minX || x > maxX || y < minY || y > maxY)
                    {
                        continue;
                    }
                    // calculate color of the point.
                    shadingPoint[0] = x;
                    shadingPoint[1] = y;
                    colorVector = shading.CalculateColor(shadingPoint);
                    shading.ColorSpace.ConvertToRgb(colorVector, 0, colorBytes, 0, colorMode);
                    bitmap[r][c] = (alpha << 24) + (colorBytes[0] << 16) + (colorBytes[1] << 8) + (colorBytes[2]);
                }
            }
        }

        internal static void CheckTextFile(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorMode)
        {
            PdfMatrix shadingMatrix2 = GetShadingTransform(shading, transform);
            if (shadingMatrix2 == null)
            {
                return;
            }

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }

            double minX = domain.GetElementAsNumber(0);
            double maxX = domain.GetElementAsNumber(1);
            double minY = domain.GetElementAsNumber(2);
            double maxY = domain.GetElementAsNumber(3);

            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;

            double[] shadingPoint = new double[2];
            double[] colorVector;
            byte[] colorBytes = new byte[4];
            colorBytes[3] = (Byte)alpha;

            byte[][] bitmap = surface.Bitmap;
            // for every row.
            for (int r = 0; r < height; r++)
            {
                // for every column.
                for (int c = 0; c < width; c++)
                {
                    double x = c;
                    double y = r;
                    // transform point to shading space.
                    shadingMatrix2.TransformPoint(ref x, ref y);

                    if (x < minX || x > maxX || y < minY || y > maxY)
                    {
                        continue;
                    }
                    // calculate color of the point.
                    shadingPoint[0] = x;
                    shadingPoint[1] = y;
                    colorVector = shading.CalculateColor(shadingPoint);
                    shading.ColorSpace.ConvertToRgb(colorVector, 0, colorBytes, 0, colorMode);
                    Buffer.BlockCopy(colorBytes, 0, bitmap[r], c * 4, 4);
                }
            }
        }

        internal static void DeployPath(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            double t0 = 0;
            double t1 = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;

            double xd = x1 - x0;
            double yd = y1 - y0;

            double rt = xd * xd + yd * yd;

            // create local copy of shading matrix and invert it.
            PdfMatrix shadingMatrix = new PdfMatrix(transform);
            shadingMatrix.Invert();

            int[][] bitmap = surface.Bitmap;

            // prepare shading colors.
            int aa = 3;
            int rr = 2;
            int gg = 1;
            int bb = 0;
            double[] t = new double[1];
            double[] colorVector;
            byte[] colors = new byte[256 * 4];
            byte[] colorBytes = new byte[3];
            for (int i = 0; i < timerID; i++)
            {
                t[0] = (t1 - t0) * i / 256.0 + t0;
                colorVector = shading.CalculateColor(t);
                shading.ColorSpace.ConvertToRgb(colorVector, 0, colorBytes, 0, colorMode);
                colors[i * 4 + aa] = (Byte)alpha;
                colors[i * 4 + rr] = colorBytes[0];
                colors[i * 4 + gg] = colorBytes[1];
                colors[i * 4 + bb] = colorBytes[2]; ;
            }

            // for every row.
            for (int r = 0; r < height; r++)
            {
                // for every column.
                for (int c = 0; c < width; c++)
                {
                    double x = c;
                    double y = r;
                    // transform point to shading space.
                    shadingMatrix.TransformPoint(ref x, ref y);
                    int lookupValue = (int)((((x - x0) * xd + (y - y0) * yd) / rt) * 255.0);
                    if (lookupValue < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        lookupValue = 0;
                    }
                    else if (lookupValue >= timerID)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        lookupValue = 255;
                    }
                    Buffer.BlockCopy(colors, lookupValue * 4, bitmap[r], c * 4, 4);
                }
            }
        }

        internal static void DeployPath(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            double t0 = 0;
            double t1 = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;

            double xd = x1 - x0;
            double yd = y1 - y0;

            double rt = xd * xd + yd * yd;

            // create local copy of shading matrix and invert it.
            PdfMatrix shadingMatrix = new PdfMatrix(transform);
            shadingMatrix.Invert();

            int rr = 0;
            int gg = 1;
            int bb = 2;
            int aa = 3;

            byte[][] bitmap = surface.Bitmap;

            // prepare shading colors.
            double[] t = new double[1];
            double[] colorVector;
            byte[] colors = new byte[256 * 4];
            byte[] colorBytes = new byte[3];
            for (int i = 0; i < timerID; i++)
            {
                t[0] = (t1 - t0) * i / 256.0 + t0;
                colorVector = shading.CalculateColor(t);
                shading.ColorSpace.ConvertToRgb(colorVector, 0, colorBytes, 0, colorMode);
                colors[i * 4 + aa] = (Byte)alpha;
                colors[i * 4 + rr] = colorBytes[0];
                colors[i * 4 + gg] = colorBytes[1];
                colors[i * 4 + bb] = colorBytes[2]; ;
            }

            // for every row.
            for (int r = 0; r < height; r++)
            {
                // for every column.
                for (int c = 0; c < width; c++)
                {
                    double x = c;
                    double y = r;
                    // transform point to shading space.
                    shadingMatrix.TransformPoint(ref x, ref y);
                    int lookupValue = (int)((((x - x0) * xd + (y - y0) * yd) / rt) * 255.0);
                    if (lookupValue < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        lookupValue = 0;
                    }
                    else if (lookupValue >= timerID)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        lookupValue = 255;
                    }
                    Buffer.BlockCopy(colors, lookupValue * 4, bitmap[r], c * 4, 4);
                }
            }
        }

        internal static void ExitDirectory(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);

            double t0 = 0;
            double t1 = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            double xd = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;

            PdfMatrix shadingMatrix = new PdfMatrix(transform);
            shadingMatrix.Invert();

            bool shouldExitInside = false;
            if (r0 > r1)
            {
                double diffx = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1);
                if ((int)Math.Sqrt(diffx) < (r0 - r1))
                {
                    shouldExitInside = true;
                }
            }

            int[][] bitmap = surface.Bitmap;

            // prepare shading colors.
            int aa = 3;
            int rr = 2;
            int gg = 1;
            int bb = 0;
            double[] t = new double[1];
            double[] colorVector;
            byte[] colors = new byte[256 * 4];
            byte[] colorBytes = new byte[3];
            for (int i = 0; i < timerID; i++)
            {
                t[0] = (t1 - t0) * i / 256.0 + t0;
                colorVector = shading.CalculateColor(t);
                shading.ColorSpace.ConvertToRgb(colorVector, 0, colorBytes, 0, colorMode);
                colors[i * 4 + aa] = (Byte)alpha;
                colors[i * 4 + rr] = colorBytes[0];
                colors[i * 4 + gg] = colorBytes[1];
                colors[i * 4 + bb] = colorBytes[2]; ;
            }

            // for every row.
            for (int r = 0; r < height; r++)
            {
                // for every column.
                for (int c = 0; c < width; c++)
                {
                    double x = c;
                    double y = r;
                    shadingMatrix.TransformPoint(ref x, ref y);

                    double B = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double C = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

                    double s;
                    if (xd == 0)
                    {
                        s = -C / B;
                    }
                    else
                    {
                        double D = B * B - 4 * xd * C;
                        if (D < 0)
                        {
                            continue;
                        }
                        double sqrtD = Math.Sqrt(D);
                        double s1, s2;
                        if (xd > 0)
                        {
                            s1 = (-B - sqrtD) / (2.0 * xd);
                            s2 = (-B + sqrtD) / (2.0 * xd);
                        }
                        else
                        {
                            s2 = (-B - sqrtD) / (2.0 * xd);
                            s1 = (-B + sqrtD) / (2.0 * xd);
                        }
                        if (shouldExitInside)
                        {
                            if (s1 >= 0 || shading.Extend[0])
                            {
                                s = s1;
                            }
                            else
                            {
                                s = s2;
                            }
                        }
                        else
                        {
                            if (s2 <= 1 || shading.Extend[1])
                            {
                                s = s2;
                            }
                            else
                            {
                                s = s1;
                            }
                        }
                        if (r0 + s * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }
                    int lookupValue = (int)(s * 255.0);
                    if (lookupValue < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        lookupValue = 0;
                    }
                    if (lookupValue >= timerID)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        lookupValue = 255;
                    }
                    Buffer.BlockCopy(colors, lookupValue * 4, bitmap[r], c * 4, 4);
                }
            }
        }

        internal static void ExitDirectory(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);

            double t0 = 0;
            double t1 = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            double xd = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;

            PdfMatrix shadingMatrix = new PdfMatrix(transform);
            shadingMatrix.Invert();

            bool shouldExitInside = false;
            if (r0 > r1)
            {
                double diffx = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1);
                if ((int)Math.Sqrt(diffx) < (r0 - r1))
                {
                    shouldExitInside = true;
                }
            }

            int rr = 0;
            int gg = 1;
            int bb = 2;
            int aa = 3;
            byte[][] bitmap = surface.Bitmap;

            // prepare shading colors.
            double[] t = new double[1];
            double[] colorVector;
            byte[] colors = new byte[256 * 4];
            byte[] colorBytes = new byte[3];
            for (int i = 0; i < timerID; i++)
            {
                t[0] = (t1 - t0) * i / 256.0 + t0;
                colorVector = shading.CalculateColor(t);
                shading.ColorSpace.ConvertToRgb(colorVector, 0, colorBytes, 0, colorMode);
                colors[i * 4 + aa] = (Byte)alpha;
                colors[i * 4 + rr] = colorBytes[0];
                colors[i * 4 + gg] = colorBytes[1];
                colors[i * 4 + bb] = colorBytes[2]; ;
            }

            // for every row.
            for (int r = 0; r < height; r++)
            {
                // for every column.
                for (int c = 0; c < width; c++)
                {
                    double x = c;
                    double y = r;
                    shadingMatrix.TransformPoint(ref x, ref y);
                    double B = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double C = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

                    double s;
                    if (xd == 0)
                    {
                        s = -C / B;
                    }
                    else
                    {
                        double D = B * B - 4 * xd * C;
                        if (D < 0)
                        {
                            continue;
                        }
                        double sqrtD = Math.Sqrt(D);
                        double s1, s2;
                        if (xd > 0)
                        {
                            s1 = (-B - sqrtD) / (2.0 * xd);
                            s2 = (-B + sqrtD) / (2.0 * xd);
                        }
                        else
                        {
                            s2 = (-B - sqrtD) / (2.0 * xd);
                            s1 = (-B + sqrtD) / (2.0 * xd);
                        }
                        if (shouldExitInside)
                        {
                            if (s1 >= 0 || shading.Extend[0])
                            {
                                s = s1;
                            }
                            else
                            {
                                s = s2;
                            }
                        }
                        else
                        {
                            if (s2 <= 1 || shading.Extend[1])
                            {
                                s = s2;
                            }
                            else
                            {
                                s = s1;
                            }
                        }
                        if (r0 + s * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }
                    int lookupValue = (int)(s * 255.0);
                    if (lookupValue < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        lookupValue = 0;
                    }
                    if (lookupValue >= timerID)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        lookupValue = 255;
                    }
                    Buffer.BlockCopy(colors, lookupValue * 4, bitmap[r], c * 4, 4);
                }
            }
        }

        internal static void CopyOptions(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorMode)
        {
            PageEventArgs tokenBlock = new PageEventArgs();

            if (!tokenBlock.BuildPlugin(shading))
            {
                return;
            }

            GroupToken[] tcs = { new GroupToken(), new GroupToken(), new GroupToken() };

            while (!tokenBlock.UncheckComponent)
            {
                GroupToken currentvertex = new GroupToken();
                int status = tokenBlock.BatchBuildSymbol(currentvertex, transform, colorMode);
                if (status == 0)
                {
                    tcs[0] = currentvertex;

                    for (int i = 1; i < 3; i++)
                    {
                        int status2 = tokenBlock.BatchBuildSymbol(tcs[i], transform, colorMode);

                    }
                }
                else
                {
                    if (status == 1)
                    {
                        tcs[0] = tcs[1];
                    }
                    tcs[1] = tcs[2];
                    tcs[2] = currentvertex;
                }
                FillTriangle(surface, alpha, tcs);
            }
        }

        internal static void CopyOptions(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorMode)
        {
            PageEventArgs tokenBlock = new PageEventArgs();

            if (!tokenBlock.BuildPlugin(shading))
            {
                return;
            }

            GroupToken[] tcs = { new GroupToken(), new GroupToken(), new GroupToken() };

            while (!tokenBlock.UncheckComponent)
            {
                GroupToken currentvertex = new GroupToken();
                int status = tokenBlock.BatchBuildSymbol(currentvertex, transform, colorMode);
                if (status == 0)
                {
                    tcs[0] = currentvertex;

                    for (int i = 1; i < 3; i++)
                    {
                        int status2 = tokenBlock.BatchBuildSymbol(tcs[i], transform, colorMode);

                    }
                }
                else
                {
                    if (status == 1)
                    {
                        tcs[0] = tcs[1];
                    }
                    tcs[1] = tcs[2];
                    tcs[2] = currentvertex;
                }
                FillTriangle(surface, alpha, tcs);
            }
        }

        internal static void RemoveControl(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorMode)
        {
            var verticesPerRowValue = shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (!(verticesPerRowValue >= 2) || verticesPerRowValue > int.MaxValue / 2)
            {
                return;
            }
            int verticesPerRow = (int)verticesPerRowValue;

            PageEventArgs tokenBlock = new PageEventArgs();

            if (!tokenBlock.BuildPlugin(shading))
            {
                return;
            }

            GroupToken[] tcs = new GroupToken[verticesPerRow * 2];
            for (int i = 0; i < tcs.Length; i++)
            {
                tcs[i] = new GroupToken();
            }

            if (!tokenBlock.LoadGroup(tcs, 0, verticesPerRow, transform, colorMode))
            {
                return;
            }

            int flag = 0;
            int prowIdx, rowIdx;
            while (true)
            {
                prowIdx = flag * verticesPerRow;
                rowIdx = (1 - flag) * verticesPerRow;

                if (!tokenBlock.LoadGroup(tcs, rowIdx, verticesPerRow, transform, colorMode))
                {
                    return;
                }

                GroupToken[] gts = new GroupToken[3];
                for (int i = 1; i < verticesPerRow; i++)
                {
                    gts[0] = tcs[prowIdx + i];
                    gts[1] = tcs[rowIdx + i - 1];
                    gts[2] = tcs[prowIdx + i - 1];
                    FillTriangle(surface, alpha, gts);
                    gts[2] = tcs[rowIdx + i];
                    FillTriangle(surface, alpha, gts);
                }
                flag = 1 - flag;
            }
        }

        internal static void RemoveControl(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorMode)
        {
            var verticesPerRowValue = shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (!(verticesPerRowValue >= 2) || verticesPerRowValue > int.MaxValue / 2)
            {
                return;
            }
            int verticesPerRow = (int)verticesPerRowValue;

            PageEventArgs tokenBlock = new PageEventArgs();

            if (!tokenBlock.BuildPlugin(shading))
            {
                return;
            }

            GroupToken[] tcs = new GroupToken[verticesPerRow * 2];
            for (int i = 0; i < tcs.Length; i++)
            {
                tcs[i] = new GroupToken();
            }

            if (!tokenBlock.LoadGroup(tcs, 0, verticesPerRow, transform, colorMode))
            {
                return;
            }

            int flag = 0;
            int prowIdx, rowIdx;
            while (true)
            {
                prowIdx = flag * verticesPerRow;
                rowIdx = (1 - flag) * verticesPerRow;

                if (!tokenBlock.LoadGroup(tcs, rowIdx, verticesPerRow, transform, colorMode))
                {
                    return;
                }

                GroupToken[] gts = new GroupToken[3];
                for (int i = 1; i < verticesPerRow; i++)
                {
                    gts[0] = tcs[prowIdx + i];
                    gts[1] = tcs[rowIdx + i - 1];
                    gts[2] = tcs[prowIdx + i - 1];
                    FillTriangle(surface, alpha, gts);
                    gts[2] = tcs[rowIdx + i];
                    FillTriangle(surface, alpha, gts);
                }
                flag = 1 - flag;
            }
        }

        static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, GroupToken[] vertices)
        {
            double baseY = vertices[0].currentVersion;
            double maxY = vertices[0].currentVersion;
            for (int i = 1; i < 3; i++)
            {
                if (baseY > vertices[i].currentVersion)
                {
                    baseY = vertices[i].currentVersion;
                }
                if (maxY < vertices[i].currentVersion)
                {
                    maxY = vertices[i].currentVersion;
                }
            }
            if (baseY == maxY)
            {
                return;
            }
            int baseRow = (int)Math.Floor(baseY);
            int maxRow = (int)Math.Ceiling(maxY);
            if (baseRow < 0)
            {
                baseRow = 0;
            }
            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;

            byte[] colorBytes = new byte[4];
            double[] unique = new double[3];
            double[] x1s = new double[3];
            double[] colors = new double[3];
            double[] alphas = new double[3];
            int rr = 2;
            int gg = 1;
            int bb = 0;
            int aa = 3;
            int[][] bitmap = surface.Bitmap;

            colorBytes[aa] = (Byte)alpha;

            if (maxRow >= height)
            {
                maxRow = height - 1;
            }
            for (int row = baseRow; row <= maxRow; row++)
            {
                int count = 0;
                int baseX, maxX, baseIdx, maxIdx;
                for (int i = 0; i < 3; i++)
                {
                    GroupToken item0 = vertices[i];
                    GroupToken item1 = vertices[(i + 1) % 3];

                    if (IntersectEdge(row, item0.timerID, item0.currentVersion, item1.timerID, item1.currentVersion, ref unique[count]))
                    {
                        x1s[count] = (item0.logHandle) + ((item1.logHandle) - (item0.logHandle)) * (row - item0.currentVersion) / (item1.currentVersion - item0.currentVersion);
                        colors[count] = (item0.activeData) + ((item1.activeData) - (item0.activeData)) * (row - item0.currentVersion) / (item1.currentVersion - item0.currentVersion);
                        alphas[count] = (item0.logInstance) + ((item1.logInstance) - (item0.logInstance)) * (row - item0.currentVersion) / (item1.currentVersion - item0.currentVersion);
                        count++;
                    }
                }
                if (count == 2)
                {
                    if (unique[0] < unique[1])
                    {
                        baseX = (int)Math.Floor(unique[0]);
                        maxX = (int)Math.Ceiling(unique[1]);
                        baseIdx = 0;
                        maxIdx = 1;
                    }
                    else
                    {
                        baseX = (int)Math.Floor(unique[1]);
                        maxX = (int)Math.Ceiling(unique[0]);
                        baseIdx = 1;
                        maxIdx = 0;
                    }
                    int baseCol = baseX;
                    int maxCol = maxX;
                    if (baseCol < 0)
                    {
                        baseCol = 0;
                    }
                    if (maxCol > width)
                    {
                        maxCol = width;
                    }
                    double xStep = (x1s[maxIdx] - x1s[baseIdx]) / (maxX - baseX);
                    double colorStep = (colors[maxIdx] - colors[baseIdx]) / (maxX - baseX);
                    double alphaStep = (alphas[maxIdx] - alphas[baseIdx]) / (maxX - baseX);
                    double x = x1s[baseIdx] + (baseCol - baseX) * xStep;
                    double color = colors[baseIdx] + (baseCol - baseX) * colorStep;
                    double alpha2 = alphas[baseIdx] + (baseCol - baseX) * alphaStep;
                    for (int col = baseCol; col < maxCol; col++)
                    {
                        x += xStep;
                        color += colorStep;
                        alpha2 += alphaStep;
                        colorBytes[rr] = (Byte)((x * 255.0) + 0.5);
                        colorBytes[gg] = (Byte)((color * 255.0) + 0.5);
                        colorBytes[bb] = (Byte)((alpha2 * 255.0) + 0.5);
                        System.Buffer.BlockCopy(colorBytes, 0, bitmap[row], col * 4, 4);
                    }
                }
            }
        }

        static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, GroupToken[] vertices)
        {
            double baseY = vertices[0].currentVersion;
            double maxY = vertices[0].currentVersion;
            for (int i = 1; i < 3; i++)
            {
                if (baseY > vertices[i].currentVersion)
                {
                    baseY = vertices[i].currentVersion;
                }
                if (maxY < vertices[i].currentVersion)
                {
                    maxY = vertices[i].currentVersion;
                }
            }
            if (baseY == maxY)
            {
                return;
            }
            int baseRow = (int)Math.Floor(baseY);
            int maxRow = (int)Math.Ceiling(maxY);
            if (baseRow < 0)
            {
                baseRow = 0;
            }
            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;

            byte[] colorBytes = new byte[4];
            double[] unique = new double[3];
            double[] x1s = new double[3];
            double[] colors = new double[3];
            double[] alphas = new double[3];
            int rr = 0;
            int gg = 1;
            int bb = 2;
            int aa = 3;
            byte[][] bitmap = surface.Bitmap;

            colorBytes[aa] = (Byte)alpha;

            if (maxRow >= height)
            {
                maxRow = height - 1;
            }
            for (int row = baseRow; row <= maxRow; row++)
            {
                int count = 0;
                int baseX, maxX, baseIdx, maxIdx;
                for (int i = 0; i < 3; i++)
                {
                    GroupToken item0 = vertices[i];
                    GroupToken item1 = vertices[(i + 1) % 3];

                    if (IntersectEdge(row, item0.timerID, item0.currentVersion, item1.timerID, item1.currentVersion, ref unique[count]))
                    {
                        x1s[count] = (item0.logHandle) + ((item1.logHandle) - (item0.logHandle)) * (row - item0.currentVersion) / (item1.currentVersion - item0.currentVersion);
                        colors[count] = (item0.activeData) + ((item1.activeData) - (item0.activeData)) * (row - item0.currentVersion) / (item1.currentVersion - item0.currentVersion);
                        alphas[count] = (item0.logInstance) + ((item1.logInstance) - (item0.logInstance)) * (row - item0.currentVersion) / (item1.currentVersion - item0.currentVersion);
                        count++;
                    }
                }
                if (count == 2)
                {
                    if (unique[0] < unique[1])
                    {
                        baseX = (int)Math.Floor(unique[0]);
                        maxX = (int)Math.Ceiling(unique[1]);
                        baseIdx = 0;
                        maxIdx = 1;
                    }
                    else
                    {
                        baseX = (int)Math.Floor(unique[1]);
                        maxX = (int)Math.Ceiling(unique[0]);
                        baseIdx = 1;
                        maxIdx = 0;
                    }
                    int baseCol = baseX;
                    int maxCol = maxX;
                    if (baseCol < 0)
                    {
                        baseCol = 0;
                    }
                    if (maxCol > width)
                    {
                        maxCol = width;
                    }
                    double xStep = (x1s[maxIdx] - x1s[baseIdx]) / (maxX - baseX);
                    double colorStep = (colors[maxIdx] - colors[baseIdx]) / (maxX - baseX);
                    double alphaStep = (alphas[maxIdx] - alphas[baseIdx]) / (maxX - baseX);
                    double x = x1s[baseIdx] + (baseCol - baseX) * xStep;
                    double color = colors[baseIdx] + (baseCol - baseX) * colorStep;
                    double alpha2 = alphas[baseIdx] + (baseCol - baseX) * alphaStep;
                    for (int col = baseCol; col < maxCol; col++)
                    {
                        x += xStep;
                        color += colorStep;
                        alpha2 += alphaStep;
                        colorBytes[rr] = (Byte)((x * 255.0) + 0.5);
                        colorBytes[gg] = (Byte)((color * 255.0) + 0.5);
                        colorBytes[bb] = (Byte)((alpha2 * 255.0) + 0.5);
                        System.Buffer.BlockCopy(colorBytes, 0, bitmap[row], col * 4, 4);
                    }
                }
            }
        }

        internal static void CheckTextFile(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorMode)
        {
            PdfMatrix shadingMatrix2 = GetShadingTransform(shading, transform);
            if(shadingMatrix2==null)
            {
                return;
            }

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }

            double minX = domain.GetElementAsNumber(0);
            double maxX = domain.GetElementAsNumber(1);
            double minY = domain.GetElementAsNumber(2);
            double maxY = domain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            double[] shadingPoint = new double[2];
            double[] colorVector;
            byte[] colorBytes = new byte[4];
            colorBytes[3] = (Byte)alpha;

            var rsi = surface as PdfIntRenderingSurface;
            if (rsi != null)
            {
                int[] bitmapi = rsi.Bitmap;
                // for every row.
                for (int r = 0; r < height; r++)
                {
                    int offset = r * width;
                 
                    // for every column.
                    for (int c = 0; c < width; c++)
                    {
                        double x = c;
                        double y = r;
                        // transform point to shading space.
                        shadingMatrix2.TransformPoint(ref x, ref y);

                        if (x < minX || x > maxX || y < minY || y > maxY)
                        {
                            continue;
                        }
                        // calculate color of the point.
                        shadingPoint[0] = x;
                        shadingPoint[1] = y;
                        colorVector = shading.CalculateColor(shadingPoint);
                        shading.ColorSpace.ConvertToRgb(colorVector, 0, colorBytes, 0, colorMode);
                        bitmapi[offset + c] = (alpha << 24) + (colorBytes[0] << 16) + (colorBytes[1] << 8) + (colorBytes[2]);
                    }
                }
                return;
            }

            var rsb = surface as PdfByteRenderingSurface;
            if (rsb != null)
            {
                byte[] bitmapb = rsb.Bitmap;
                // for every row.
                for (int r = 0; r < height; r++)
                {
                    // for every column.
                    for (int c = 0; c < width; c++)
                    {
                        double x = c;
                        double y = r;
                        // transform point to shading space.
                        shadingMatrix2.TransformPoint(ref x, ref y);

                        if (x < minX || x > maxX || y < minY || y > maxY)
                        {
                            continue;
                        }
                        // calculate color of the point.
                        shadingPoint[0] = x;
                        shadingPoint[1] = y;
                        colorVector = shading.CalculateColor(shadingPoint);
                        shading.ColorSpace.ConvertToRgb(colorVector, 0, colorBytes, 0, colorMode);
                        Buffer.BlockCopy(colorBytes, 0, bitmapb, (r * width + c) * 4, 4);
                    }
                }
            }
        }

        internal static void DeployPath(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            double t0 = 0;
            double t1 = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            double xd = x1 - x0;
            double yd = y1 - y0;

            double rt = xd * xd + yd * yd;

            // create local copy of shading matrix and invert it.
            PdfMatrix shadingMatrix = new PdfMatrix(transform);
            shadingMatrix.Invert();

            Array bitmap = null;
            int rr = 0;
            int gg = 0;
            int bb = 0;
            int aa = 0;

            var rsi = surface as PdfIntRenderingSurface;
            if (rsi != null)
            {
                bitmap = rsi.Bitmap;
                aa = 3;
                rr = 2;
                gg = 1;
                bb = 0;
            }
            else
            {
                var rsb = surface as PdfByteRenderingSurface;
                if (rsb != null)
                {
                    rr = 0;
                    gg = 1;
                    bb = 2;
                    aa = 3;
                    bitmap = rsb.Bitmap;
                }
            }

            if (bitmap != null)
            {
                // prepare shading colors.
                double[] t = new double[1];
                double[] colorVector;
                byte[] colors = new byte[256 * 4];
                byte[] colorBytes = new byte[3];
                for (int i = 0; i < timerID; i++)
                {
                    t[0] = (t1 - t0) * i / 256.0 + t0;
                    colorVector = shading.CalculateColor(t);
                    shading.ColorSpace.ConvertToRgb(colorVector, 0, colorBytes, 0, colorMode);
                    colors[i * 4 + aa] = (Byte)alpha;
                    colors[i * 4 + rr] = colorBytes[0];
                    colors[i * 4 + gg] = colorBytes[1];
                    colors[i * 4 + bb] = colorBytes[2]; ;
                }

                // for every row.
                for (int r = 0; r < height; r++)
                {
                    int offset = r * width;
                 
                    // for every column.
                    for (int c = 0; c < width; c++)
                    {
                        double x = c;
                        double y = r;
                        // transform point to shading space.
                        shadingMatrix.TransformPoint(ref x, ref y);
                        int lookupValue = (int)((((x - x0) * xd + (y - y0) * yd) / rt) * 255.0);
                        if (lookupValue < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            lookupValue = 0;
                        }
                        else if (lookupValue >= timerID)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            lookupValue = 255;
                        }
                        Buffer.BlockCopy(colors, lookupValue * 4, bitmap, (offset + c) * 4, 4);
                    }
                }
            }
        }

        internal static void ExitDirectory(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);

            double t0 = 0;
            double t1 = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            double xd = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix shadingMatrix = new PdfMatrix(transform);
            shadingMatrix.Invert();

            bool shouldExitInside = false;
            if (r0 > r1)
            {
                double diffx = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1);
                if ((int)Math.Sqrt(diffx) < (r0 - r1))
                {
                    shouldExitInside = true;
                }
            }

            Array bitmap = null;
            int rr = 0;
            int gg = 0;
            int bb = 0;
            int aa = 0;

            var rsi = surface as PdfIntRenderingSurface;
            if (rsi != null)
            {
                bitmap = rsi.Bitmap;
                aa = 3;
                rr = 2;
                gg = 1;
                bb = 0;
            }
            else
            {
                var rsb = surface as PdfByteRenderingSurface;
                if (rsb != null)
                {
                    rr = 0;
                    gg = 1;
                    bb = 2;
                    aa = 3;
                    bitmap = rsb.Bitmap;
                }
            }

            if (bitmap != null)
            {
                // prepare shading colors.
                double[] t = new double[1];
                double[] colorVector;
                byte[] colors = new byte[256 * 4];
                byte[] colorBytes = new byte[3];
                for (int i = 0; i < timerID; i++)
                {
                    t[0] = (t1 - t0) * i / 256.0 + t0;
                    colorVector = shading.CalculateColor(t);
                    shading.ColorSpace.ConvertToRgb(colorVector, 0, colorBytes, 0, colorMode);
                    colors[i * 4 + aa] = (Byte)alpha;
                    colors[i * 4 + rr] = colorBytes[0];
                    colors[i * 4 + gg] = colorBytes[1];
                    colors[i * 4 + bb] = colorBytes[2]; ;
                }

                // for every row.
                for (int r = 0; r < height; r++)
                {
                    int offset = r * width;
                 
                    // for every column.
                    for (int c = 0; c < width; c++)
                    {
                        double x = c;
                        double y = r;
                        shadingMatrix.TransformPoint(ref x, ref y);

                        double B = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double C = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

                        double s;
                        if (xd == 0)
                        {
                            s = -C / B;
                        }
                        else
                        {
                            double D = B * B - 4 * xd * C;
                            if (D < 0)
                            {
                                continue;
                            }
                            double sqrtD = Math.Sqrt(D);
                            double s1, s2;
                            if (xd > 0)
                            {
                                s1 = (-B - sqrtD) / (2.0 * xd);
                                s2 = (-B + sqrtD) / (2.0 * xd);
                            }
                            else
                            {
                                s2 = (-B - sqrtD) / (2.0 * xd);
                                s1 = (-B + sqrtD) / (2.0 * xd);
                            }
                            if (shouldExitInside)
                            {
                                if (s1 >= 0 || shading.Extend[0])
                                {
                                    s = s1;
                                }
                                else
                                {
                                    s = s2;
                                }
                            }
                            else
                            {
                                if (s2 <= 1 || shading.Extend[1])
                                {
                                    s = s2;
                                }
                                else
                                {
                                    s = s1;
                                }
                            }
                            if (r0 + s * (r1 - r0) < 0)
                            {
                                continue;
                            }
                        }
                        int lookupValue = (int)(s * 255.0);
                        if (lookupValue < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            lookupValue = 0;
                        }
                        if (lookupValue >= timerID)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            lookupValue = 255;
                        }

                        Buffer.BlockCopy(colors, lookupValue * 4, bitmap, (offset + c) * 4, 4);
                    }
                }
            }
        }

        internal static void CopyOptions(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorMode)
        {
            PageEventArgs tokenBlock = new PageEventArgs();

            if (!tokenBlock.BuildPlugin(shading))
            {
                return;
            }

            GroupToken[] tcs = { new GroupToken(), new GroupToken(), new GroupToken() };

            while (!tokenBlock.UncheckComponent)
            {
                GroupToken currentvertex = new GroupToken();
                int status = tokenBlock.BatchBuildSymbol(currentvertex, transform, colorMode);
                if (status == 0)
                {
                    tcs[0] = currentvertex;

                    for (int i = 1; i < 3; i++)
                    {
                        int status2 = tokenBlock.BatchBuildSymbol(tcs[i], transform, colorMode);

                    }
                }
                else
                {
                    if (status == 1)
                    {
                        tcs[0] = tcs[1];
                    }
                    tcs[1] = tcs[2];
                    tcs[2] = currentvertex;
                }
                FillTriangle(surface, alpha, tcs);
            }
        }

        internal static void RemoveControl(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorMode)
        {
            var verticesPerRowValue = shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (!(verticesPerRowValue >= 2) || verticesPerRowValue > int.MaxValue / 2)
            {
                return;
            }
            int verticesPerRow = (int)verticesPerRowValue;

            PageEventArgs tokenBlock = new PageEventArgs();

            if (!tokenBlock.BuildPlugin(shading))
            {
                return;
            }

            GroupToken[] tcs = new GroupToken[verticesPerRow * 2];
            for (int i = 0; i < tcs.Length; i++)
            {
                tcs[i] = new GroupToken();
            }

            if (!tokenBlock.LoadGroup(tcs, 0, verticesPerRow, transform, colorMode))
            {
                return;
            }

            int flag = 0;
            int prowIdx, rowIdx;
            while (true)
            {
                prowIdx = flag * verticesPerRow;
                rowIdx = (1 - flag) * verticesPerRow;

                if (!tokenBlock.LoadGroup(tcs, rowIdx, verticesPerRow, transform, colorMode))
                {
                    return;
                }

                GroupToken[] gts = new GroupToken[3];
                for (int i = 1; i < verticesPerRow; i++)
                {
                    gts[0] = tcs[prowIdx + i];
                    gts[1] = tcs[rowIdx + i - 1];
                    gts[2] = tcs[prowIdx + i - 1];
                    FillTriangle(surface, alpha, gts);
                    gts[2] = tcs[rowIdx + i];
                    FillTriangle(surface, alpha, gts);
                }
                flag = 1 - flag;
            }
        }

        static void FillTriangle(PdfRenderingSurface surface, int alpha, GroupToken[] vertices)
        {
            double baseY = vertices[0].currentVersion;
            double maxY = vertices[0].currentVersion;
            for (int i = 1; i < 3; i++)
            {
                if (baseY > vertices[i].currentVersion)
                {
                    baseY = vertices[i].currentVersion;
                }
                if (maxY < vertices[i].currentVersion)
                {
                    maxY = vertices[i].currentVersion;
                }
            }
            if (baseY == maxY)
            {
                return;
            }
            
            int baseRow = (int)Math.Floor(baseY);
            int maxRow = (int)Math.Ceiling(maxY);
            if (baseRow < 0)
            {
                baseRow = 0;
            }
            int width = surface.Width;
            int height = surface.Height;

            byte[] colorBytes = new byte[4];
            double[] unique = new double[3];
            double[] x1s = new double[3];
            double[] colors = new double[3];
            double[] alphas = new double[3];

            Array bitmap = null;
            int rr = 0;
            int gg = 0;
            int bb = 0;
            int aa = 0;

            var rsi = surface as PdfIntRenderingSurface;
            if (rsi != null)
            {
                bitmap = rsi.Bitmap;
                aa = 3;
                rr = 2;
                gg = 1;
                bb = 0;
            }
            else
            {
                var rsb = surface as PdfByteRenderingSurface;
                if (rsb != null)
                {
                    rr = 0;
                    gg = 1;
                    bb = 2;
                    aa = 3;
                    bitmap = rsb.Bitmap;
                }
            }

            colorBytes[aa] = (Byte)alpha;

            if (maxRow >= height)
            {
                maxRow = height - 1;
            }
            for (int row = baseRow; row <= maxRow; row++)
            {
                int count = 0;
                int baseX, maxX, baseIdx, maxIdx;
                for (int i = 0; i < 3; i++)
                {
                    GroupToken item0 = vertices[i];
                    GroupToken item1 = vertices[(i + 1) % 3];

                    if (IntersectEdge(row, item0.timerID, item0.currentVersion, item1.timerID, item1.currentVersion, ref unique[count]))
                    {
                        x1s[count] = (item0.logHandle) + ((item1.logHandle) - (item0.logHandle)) * (row - item0.currentVersion) / (item1.currentVersion - item0.currentVersion);
                        colors[count] = (item0.activeData) + ((item1.activeData) - (item0.activeData)) * (row - item0.currentVersion) / (item1.currentVersion - item0.currentVersion);
                        alphas[count] = (item0.logInstance) + ((item1.logInstance) - (item0.logInstance)) * (row - item0.currentVersion) / (item1.currentVersion - item0.currentVersion);
                        count++;
                    }
                }
                if (count == 2)
                {
                    if (unique[0] < unique[1])
                    {
                        baseX = (int)Math.Floor(unique[0]);
                        maxX = (int)Math.Ceiling(unique[1]);
                        baseIdx = 0;
                        maxIdx = 1;
                    }
                    else
                    {
                        baseX = (int)Math.Floor(unique[1]);
                        maxX = (int)Math.Ceiling(unique[0]);
                        baseIdx = 1;
                        maxIdx = 0;
                    }
                    int baseCol = baseX;
                    int maxCol = maxX;
                    if (baseCol < 0)
                    {
                        baseCol = 0;
                    }
                    if (maxCol > width)
                    {
                        maxCol = width;
                    }
                    double xStep = (x1s[maxIdx] - x1s[baseIdx]) / (maxX - baseX);
                    double colorStep = (colors[maxIdx] - colors[baseIdx]) / (maxX - baseX);
                    double alphaStep = (alphas[maxIdx] - alphas[baseIdx]) / (maxX - baseX);
                    double x = x1s[baseIdx] + (baseCol - baseX) * xStep;
                    double color = colors[baseIdx] + (baseCol - baseX) * colorStep;
                    double alpha2 = alphas[baseIdx] + (baseCol - baseX) * alphaStep;
                    for (int col = baseCol; col < maxCol; col++)
                    {
                        x += xStep;
                        color += colorStep;
                        alpha2 += alphaStep;
                        colorBytes[rr] = (Byte)((x * 255.0) + 0.5);
                        colorBytes[gg] = (Byte)((color * 255.0) + 0.5);
                        colorBytes[bb] = (Byte)((alpha2 * 255.0) + 0.5);
                        Buffer.BlockCopy(colorBytes, 0, bitmap, ((row * width) + col) * 4, 4);
                    }
                }
            }
        }
    }
}
