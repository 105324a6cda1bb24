using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.ColorSpaces;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    class CGS
    {
        internal const int N = 256;

        static PdfMatrix CalcMatrix(GraphicShading shading, PdfMatrix matrix)
        {
            PdfMatrix sMatrix = new PdfMatrix();
            PdfCosArray coss;
            coss = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (coss != null)
                sMatrix = new PdfMatrix(coss.GetElementAsNumber(0), coss.GetElementAsNumber(1), coss.GetElementAsNumber(2),
                    coss.GetElementAsNumber(3), coss.GetElementAsNumber(4), coss.GetElementAsNumber(5));

            PdfMatrix M = new PdfMatrix(matrix);
            M.Invert();
            PdfMatrix Mo = new PdfMatrix(sMatrix);
            Mo.Invert();

            M.Multiply(Mo, true);
            return M;
        }

        static bool InBound(int i, double v0, double v1, double c0, double c1, ref double c)
        {
            if (v0 == v1)
                return false;
            if (v0 < v1)
            {
                if (i < v0 || i >= v1)
                    return false;
            }
            else
            {
                if (i < v1 || i >= v0)
                    return false;
            }
            c = c0 + (c1 - c0) * (i - v0) / (v1 - v0);
            return true;
        }

        internal static void ShadingRaw(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorMatrix)
        {
            PdfMatrix M = CalcMatrix(shading, matrix);
            if (M == null)
                return;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
                return;
            double x0 = domain.GetElementAsNumber(0);
            double x1 = domain.GetElementAsNumber(1);
            double y0 = domain.GetElementAsNumber(2);
            double y1 = domain.GetElementAsNumber(3);
            int width = surface.Width;
            int height = surface.Height;
            double[] cc = new double[2];
            double[] color;
            byte[] cl4 = new byte[4];
            cl4[3] = (byte)alpha;
            int[][] b = surface.Bitmap;
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    double x = j;
                    double y = i;
                    M.TransformPoint(ref x, ref y);
                    if (x < x0 || x > x1 || y < y0 || y > y1)
                        continue;
                    cc[0] = x;
                    cc[1] = y;
                    color = shading.CalculateColor(cc);
                    shading.ColorSpace.ConvertToRgb(color, 0, cl4, 0, colorMatrix);
                    b[i][j] = (alpha << 24) | (cl4[0] << 16) | (cl4[1] << 8) | (cl4[2]);

                }
            }
        }

        internal static void ShadingRaw(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorMatrix)
        {
            PdfMatrix M = CalcMatrix(shading, matrix);
            if (M == null)
                return;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
                return;
            double x0 = domain.GetElementAsNumber(0);
            double x1 = domain.GetElementAsNumber(1);
            double y0 = domain.GetElementAsNumber(2);
            double y1 = domain.GetElementAsNumber(3);
            int width = surface.Width;
            int height = surface.Height;
            double[] cc = new double[2];
            double[] color;
            byte[] cl4 = new byte[4];
            cl4[3] = (byte)alpha;
            byte[][] b = surface.Bitmap;
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    double x = j;
                    double y = i;
                    M.TransformPoint(ref x, ref y);
                    if (x < x0 || x > x1 || y < y0 || y > y1)
                        continue;
                    cc[0] = x;
                    cc[1] = y;
                    color = shading.CalculateColor(cc);
                    shading.ColorSpace.ConvertToRgb(color, 0, cl4, 0, colorMatrix);
                    Buffer.BlockCopy(cl4, 0, b[i], j * 4, 4);
                }
            }
        }

        internal static void AxialShadingBatch(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorMatrix)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
                return;
            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            double t0 = 0, t1 = 1;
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

            double dx = x1 - x0;
            double dy = y1 - y0;
            double d2 = dx * dx + dy * dy;

            PdfMatrix M = new PdfMatrix(matrix);
            M.Invert();

            int[][] b = surface.Bitmap;
            int alphaIndex = 3;
            int b0 = 2;
            int b1 = 1;
            int b2 = 0;
            double[] cc = new double[1];
            double[] color;
            byte[] tline = new byte[N * 4];
            byte[] cl3 = new byte[3];
            for (int i = 0; i < N; i++)
            {
                cc[0] = (t1 - t0) * i / 256 + t0;
                color = shading.CalculateColor(cc);
                shading.ColorSpace.ConvertToRgb(color, 0, cl3, 0, colorMatrix);
                tline[i * 4 + alphaIndex] = (byte)alpha;
                tline[i * 4 + b0] = (byte)cl3[0];
                tline[i * 4 + b1] = (byte)cl3[1];
                tline[i * 4 + b2] = (byte)cl3[2];
            }
            for (int j = 0; j < height; j++)
            {
                for (int i = 0; i < width; i++)
                {
                    double x = i;
                    double y = j;
                    M.TransformPoint(ref x, ref y);
                    int n = (int)(((x - x0) * dx + (y - y0) * dy) / d2 * 255);
                    if (n < 0)
                    {
                        if (shading.Extend[0])
                            n = 0;
                        else
                            continue;
                    }
                    else if (n >= N)
                    {
                        if (shading.Extend[1])
                            n = N - 1;
                        else
                            continue;
                    }
                    Buffer.BlockCopy(tline, n * 4, b[j], i * 4, 4);
                }
            }
        }

        internal static void AxialShadingBatch(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorMatrix)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
                return;
            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            double t0 = 0, t1 = 1;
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

            double dx = x1 - x0;
            double dy = y1 - y0;
            double d2 = dx * dx + dy * dy;

            PdfMatrix M = new PdfMatrix(matrix);
            M.Invert();

            byte[][] b = surface.Bitmap;
            int b0 = 0;
            int b1 = 1;
            int b2 = 2;
            int alphaIndex = 3;
            double[] cc = new double[1];
            double[] color;
            byte[] tline = new byte[N * 4];
            byte[] cl3 = new byte[3];
            for (int i = 0; i < N; i++)
            {
                cc[0] = (t1 - t0) * i / 256 + t0;
                color = shading.CalculateColor(cc);
                shading.ColorSpace.ConvertToRgb(color, 0, cl3, 0, colorMatrix);
                tline[i * 4 + alphaIndex] = (byte)alpha;
                tline[i * 4 + b0] = cl3[0];
                tline[i * 4 + b1] = cl3[1];
                tline[i * 4 + b2] = cl3[2];
            }
            for (int j = 0; j < height; j++)
            {
                for (int i = 0; i < width; i++)
                {
                    double x = i;
                    double y = j;
                    M.TransformPoint(ref x, ref y);
                    int n = (int)(((x - x0) * dx + (y - y0) * dy) / d2 * 255);
                    if (n < 0)
                    {
                        if (shading.Extend[0])
                            n = 0;
                        else
                            continue;
                    }
                    else if (n >= N)
                    {
                        if (shading.Extend[1])
                            n = N - 1;
                        else
                            continue;
                    }
                    Buffer.BlockCopy(tline, n * 4, b[j], i * 4, 4);
                }
            }
        }

        internal static void AxialShadingUpdatePath(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorMatrix)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6)
                return;
            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);

            double t0 = 0, t1 = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            double A = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix M = new PdfMatrix(matrix);
            M.Invert();

            bool specGreater = false;
            if (r0 > r1)
            {
                int intervalValue = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
                if (intervalValue < r0 - r1)
                    specGreater = true;
            }

            int[][] b = surface.Bitmap;
            int alphaIndex = 3;
            int b0 = 2;
            int b1 = 1;
            int b2 = 0;
            double[] cc = new double[1];
            double[] color;
            byte[] tline = new byte[N * 4];
            byte[] cl3 = new byte[3];
            for (int i = 0; i < N; i++)
            {
                cc[0] = (t1 - t0) * i / 256 + t0;
                color = shading.CalculateColor(cc);
                shading.ColorSpace.ConvertToRgb(color, 0, cl3, 0, colorMatrix);
                tline[i * 4 + alphaIndex] = (byte)alpha;
                tline[i * 4 + b0] = (byte)cl3[0];
                tline[i * 4 + b1] = (byte)cl3[1];
                tline[i * 4 + b2] = (byte)cl3[2];
            }
            for (int j = 0; j < height; j++)
            {
                for (int i = 0; i < width; i++)
                {
                    double x = i;
                    double y = j;
                    M.TransformPoint(ref x, ref y);
                    double B = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double C = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
                    double s;
                    if (A == 0)
                    {
                        s = -C / B;
                    }
                    else
                    {
                        double det = B * B - 4 * A * C;
                        if (det < 0)
                            continue;
                        double det2 = Math.Sqrt(det);
                        double sMax, sMin;
                        if (A > 0)
                        {
                            sMax = (-B + det2) / (2 * A);
                            sMin = (-B - det2) / (2 * A);
                        }
                        else
                        {
                            sMin = (-B + det2) / (2 * A);
                            sMax = (-B - det2) / (2 * A);
                        }
                        if (specGreater)
                        {
                            if (sMin >= 0 || shading.Extend[0])
                                s = sMin;
                            else
                                s = sMax;
                        }
                        else
                        {
                            if (sMax <= 1 || shading.Extend[1])
                                s = sMax;
                            else
                                s = sMin;
                        }
                        if (r0 + s * (r1 - r0) < 0)
                            continue;
                    }
                    int n = (int)(s * 255);
                    if (n < 0)
                    {
                        if (shading.Extend[0])
                            n = 0;
                        else
                            continue;
                    }
                    if (n >= N)
                    {
                        if (shading.Extend[1])
                            n = N - 1;
                        else
                            continue;
                    }
                    Buffer.BlockCopy(tline, n * 4, b[j], i * 4, 4);
                }
            }
        }

        internal static void AxialShadingUpdatePath(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorMatrix)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6)
                return;
            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);

            double t0 = 0, t1 = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            double A = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix M = new PdfMatrix(matrix);
            M.Invert();

            bool specGreater = false;
            if (r0 > r1)
            {
                int intervalValue = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
                if (intervalValue < r0 - r1)
                    specGreater = true;
            }

            byte[][] b = surface.Bitmap;
            int b0 = 0;
            int b1 = 1;
            int b2 = 2;
            int alphaIndex = 3;
            double[] cc = new double[1];
            double[] color;
            byte[] tline = new byte[N * 4];
            byte[] cl3 = new byte[3];
            for (int i = 0; i < N; i++)
            {
                cc[0] = (t1 - t0) * i / 256 + t0;
                color = shading.CalculateColor(cc);
                shading.ColorSpace.ConvertToRgb(color, 0, cl3, 0, colorMatrix);
                tline[i * 4 + alphaIndex] = (byte)alpha;
                tline[i * 4 + b0] = (byte)cl3[0];
                tline[i * 4 + b1] = (byte)cl3[1];
                tline[i * 4 + b2] = (byte)cl3[2];
            }
            for (int j = 0; j < height; j++)
            {
                for (int i = 0; i < width; i++)
                {
                    double x = i;
                    double y = j;
                    M.TransformPoint(ref x, ref y);

                    double B = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double C = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
                    double s;
                    if (A == 0)
                    {
                        s = -C / B;
                    }
                    else
                    {
                        double det = B * B - 4 * A * C;
                        if (det < 0)
                            continue;
                        double det2 = Math.Sqrt(det);
                        double sMax, sMin;
                        if (A > 0)
                        {
                            sMax = (-B + det2) / (2 * A);
                            sMin = (-B - det2) / (2 * A);
                        }
                        else
                        {
                            sMin = (-B + det2) / (2 * A);
                            sMax = (-B - det2) / (2 * A);
                        }
                        if (specGreater)
                        {
                            if (sMin >= 0 || shading.Extend[0])
                                s = sMin;
                            else
                                s = sMax;
                        }
                        else
                        {
                            if (sMax <= 1 || shading.Extend[1])
                                s = sMax;
                            else
                                s = sMin;
                        }
                        if (r0 + s * (r1 - r0) < 0)
                            continue;
                    }
                    int n = (int)(s * 255);
                    if (n < 0)
                    {
                        if (shading.Extend[0])
                            n = 0;
                        else
                            continue;
                    }
                    if (n >= N)
                    {
                        if (shading.Extend[1])
                            n = N - 1;
                        else
                            continue;
                    }
                    Buffer.BlockCopy(tline, n * 4, b[j], i * 4, 4);
                }
            }
        }

        internal static void TriangleShadingFlat(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorMatrix)
        {
            ShadingData shadingData = new ShadingData();
            if (!shadingData.UpdateMeshState(shading))
                return;

            ShadingVertice[] vertice = new ShadingVertice[] { new ShadingVertice(), new ShadingVertice(), new ShadingVertice() };
            while (!shadingData.UpdateMeshPath)
            {
                ShadingVertice v = new ShadingVertice();
                int k = shadingData.ReadMeshVertice(v, matrix, colorMatrix);
                if (k == 0)
                {
                    vertice[0] = v;
                    for (int j = 1; j < 3; j++)
                        k = shadingData.ReadMeshVertice(vertice[j], matrix, colorMatrix);
                }
                else
                {
                    if (k == 1)
                        vertice[0] = vertice[1];
                    vertice[1] = vertice[2];
                    vertice[2] = v;
                }
                TriangleFillFlat(surface, alpha, vertice);
            }
        }

        internal static void TriangleShadingFlat(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorMatrix)
        {
            ShadingData shadingData = new ShadingData();
            if (!shadingData.UpdateMeshState(shading))
                return;

            ShadingVertice[] vertice = new ShadingVertice[] { new ShadingVertice(), new ShadingVertice(), new ShadingVertice() };
            while (!shadingData.UpdateMeshPath)
            {
                ShadingVertice v = new ShadingVertice();
                int k = shadingData.ReadMeshVertice(v, matrix, colorMatrix);
                if (k == 0)
                {
                    vertice[0] = v;
                    for (int j = 1; j < 3; j++)
                        k = shadingData.ReadMeshVertice(vertice[j], matrix, colorMatrix);
                }
                else
                {
                    if (k == 1)
                        vertice[0] = vertice[1];
                    vertice[1] = vertice[2];
                    vertice[2] = v;
                }
                TriangleFillFlat(surface, alpha, vertice);
            }
        }

        internal static void TriangleShadingAspect(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorMatrix)
        {
            int row = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (row < 2)
                return;
            ShadingData shadingData = new ShadingData();
            if (!shadingData.UpdateMeshState(shading))
                return;

            ShadingVertice[] vertice = new ShadingVertice[row * 2];
            for (int i = 0; i < vertice.Length; i++)
            {
                vertice[i] = new ShadingVertice();
            }

            if (!shadingData.ReadMeshVertices(vertice, 0, row, matrix, colorMatrix))
                return;
            int i0 = 0;
            do
            {
                int i1 = i0 * row;
                int i2 = (1 - i0) * row;
                if (!shadingData.ReadMeshVertices(vertice, i2, row, matrix, colorMatrix))
                    return;
                ShadingVertice[] local = new ShadingVertice[3];
                for (int j = 1; j < row; j++)
                {
                    local[0] = vertice[i1 + j];
                    local[1] = vertice[i2 + j - 1];
                    local[2] = vertice[i1 + j - 1];
                    TriangleFillFlat(surface, alpha, local);
                    local[2] = vertice[i2 + j];
                    TriangleFillFlat(surface, alpha, local);
                }

                i0 = 1 - i0;
            } while (true);
        }

        internal static void TriangleShadingAspect(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorMatrix)
        {
            int row = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (row < 2)
                return;
            ShadingData shadingData = new ShadingData();
            if (!shadingData.UpdateMeshState(shading))
                return;

            ShadingVertice[] vertice = new ShadingVertice[row * 2];
            for (int i = 0; i < vertice.Length; i++)
            {
                vertice[i] = new ShadingVertice();
            }

            if (!shadingData.ReadMeshVertices(vertice, 0, row, matrix, colorMatrix))
                return;
            int i0 = 0;
            do
            {
                int i1 = i0 * row;
                int i2 = (1 - i0) * row;
                if (!shadingData.ReadMeshVertices(vertice, i2, row, matrix, colorMatrix))
                    return;
                ShadingVertice[] local = new ShadingVertice[3];
                for (int j = 1; j < row; j++)
                {
                    local[0] = vertice[i1 + j];
                    local[1] = vertice[i2 + j - 1];
                    local[2] = vertice[i1 + j - 1];
                    TriangleFillFlat(surface, alpha, local);
                    local[2] = vertice[i2 + j];
                    TriangleFillFlat(surface, alpha, local);
                }

                i0 = 1 - i0;
            } while (true);
        }

        static void TriangleFillFlat(PdfStripRenderingSurface<int> surface, int alpha, ShadingVertice[] vertex)
        {
            double yMin = vertex[0].y, yMax = vertex[0].y;
            for (int i = 1; i < 3; i++)
            {
                if (yMin > vertex[i].y)
                    yMin = vertex[i].y;
                if (yMax < vertex[i].y)
                    yMax = vertex[i].y;
            }
            if (yMin == yMax)
                return;

            int mMin = (int)Math.Floor(yMin);
            int mMax = (int)Math.Ceiling(yMax);
            if (mMin < 0)
                mMin = 0;
            int width = surface.Width;
            int height = surface.Height;

            byte[] solve = new byte[4];
            double[] lineX = new double[3];
            double[] lineCX = new double[3];
            double[] lineCY = new double[3];
            double[] lineCZ = new double[3];

            int idxAlpha = 3;
            int idxA = 2;
            int idxB = 1;
            int idxC = 0;
            int[][] bitmap = surface.Bitmap;
            solve[idxAlpha] = (byte)alpha;
            if (mMax >= height)
                mMax = height - 1;
            for (int j = mMin; j <= mMax; j++)
            {
                int lineCount = 0;
                for (int k = 0; k < 3; k++)
                {
                    ShadingVertice v0 = vertex[k];
                    ShadingVertice v1 = vertex[(k + 1) % 3];
                    if (InBound(j, v0.y, v1.y, v0.x, v1.x, ref lineX[lineCount]))
                    {
                        lineCX[lineCount] = v0.cx + (v1.cx - v0.cx) * (j - v0.y) / (v1.y - v0.y);
                        lineCY[lineCount] = v0.cy + (v1.cy - v0.cy) * (j - v0.y) / (v1.y - v0.y);
                        lineCZ[lineCount] = v0.cz + (v1.cz - v0.cz) * (j - v0.y) / (v1.y - v0.y);
                        lineCount++;
                    }
                }
                if (lineCount == 2)
                {
                    int xMin, xMax;
                    int start, direct;
                    if (lineX[0] < lineX[1])
                    {
                        xMin = (int)Math.Floor(lineX[0]);
                        xMax = (int)Math.Ceiling(lineX[1]);
                        start = 0;
                        direct = 1;
                    }
                    else
                    {
                        xMin = (int)Math.Floor(lineX[1]);
                        xMax = (int)Math.Ceiling(lineX[0]);
                        start = 1;
                        direct = 0;
                    }
                    int x0 = xMin, x1 = xMax;
                    if (x0 < 0)
                        x0 = 0;
                    if (x1 > width)
                        x1 = width;
                    double dcx = (lineCX[direct] - lineCX[start]) / (xMax - xMin);
                    double dcy = (lineCY[direct] - lineCY[start]) / (xMax - xMin);
                    double dcz = (lineCZ[direct] - lineCZ[start]) / (xMax - xMin);
                    double cx = lineCX[start] + (x0 - xMin) * dcx;
                    double cy = lineCY[start] + (x0 - xMin) * dcy;
                    double cz = lineCZ[start] + (x0 - xMin) * dcz;
                    for (int i = x0; i < x1; i++)
                    {
                        cx += dcx;
                        cy += dcy;
                        cz += dcz;
                        solve[idxA] = (byte)(cx * 255 + 0.5);
                        solve[idxB] = (byte)(cy * 255 + 0.5);
                        solve[idxC] = (byte)(cz * 255 + 0.5);
                        Buffer.BlockCopy(solve, 0, bitmap[j], i * 4, 4);
                    }
                }

            }
        }

        static void TriangleFillFlat(PdfStripRenderingSurface<byte> surface, int alpha, ShadingVertice[] vertex)
        {
            double yMin = vertex[0].y, yMax = vertex[0].y;
            for (int i = 1; i < 3; i++)
            {
                if (yMin > vertex[i].y)
                    yMin = vertex[i].y;
                if (yMax < vertex[i].y)
                    yMax = vertex[i].y;
            }
            if (yMin == yMax)
                return;

            int mMin = (int)Math.Floor(yMin);
            int mMax = (int)Math.Ceiling(yMax);
            if (mMin < 0)
                mMin = 0;
            int width = surface.Width;
            int height = surface.Height;

            byte[] solve = new byte[4];
            double[] lineX = new double[3];
            double[] lineCX = new double[3];
            double[] lineCY = new double[3];
            double[] lineCZ = new double[3];

            int idxA = 0;
            int idxB = 1;
            int idxC = 2;
            int idxAlpha = 3;
            byte[][] bitmap = surface.Bitmap;
            solve[idxAlpha] = (byte)alpha;
            if (mMax >= height)
                mMax = height - 1;
            for (int j = mMin; j <= mMax; j++)
            {
                int lineCount = 0;
                for (int k = 0; k < 3; k++)
                {
                    ShadingVertice v0 = vertex[k];
                    ShadingVertice v1 = vertex[(k + 1) % 3];
                    if (InBound(j, v0.y, v1.y, v0.x, v1.x, ref lineX[lineCount]))
                    {
                        lineCX[lineCount] = v0.cx + (v1.cx - v0.cx) * (j - v0.y) / (v1.y - v0.y);
                        lineCY[lineCount] = v0.cy + (v1.cy - v0.cy) * (j - v0.y) / (v1.y - v0.y);
                        lineCZ[lineCount] = v0.cz + (v1.cz - v0.cz) * (j - v0.y) / (v1.y - v0.y);
                        lineCount++;
                    }
                }
                if (lineCount == 2)
                {
                    int xMin, xMax;
                    int start, direct;
                    if (lineX[0] < lineX[1])
                    {
                        xMin = (int)Math.Floor(lineX[0]);
                        xMax = (int)Math.Ceiling(lineX[1]);
                        start = 0;
                        direct = 1;
                    }
                    else
                    {
                        xMin = (int)Math.Floor(lineX[1]);
                        xMax = (int)Math.Ceiling(lineX[0]);
                        start = 1;
                        direct = 0;
                    }
                    int x0 = xMin, x1 = xMax;
                    if (x0 < 0)
                        x0 = 0;
                    if (x1 > width)
                        x1 = width;
                    double dcx = (lineCX[direct] - lineCX[start]) / (xMax - xMin);
                    double dcy = (lineCY[direct] - lineCY[start]) / (xMax - xMin);
                    double dcz = (lineCZ[direct] - lineCZ[start]) / (xMax - xMin);
                    double cx = lineCX[start] + (x0 - xMin) * dcx;
                    double cy = lineCY[start] + (x0 - xMin) * dcy;
                    double cz = lineCZ[start] + (x0 - xMin) * dcz;
                    for (int i = x0; i < x1; i++)
                    {
                        cx += dcx;
                        cy += dcy;
                        cz += dcz;
                        solve[idxA] = (byte)(cx * 255 + 0.5);
                        solve[idxB] = (byte)(cy * 255 + 0.5);
                        solve[idxC] = (byte)(cz * 255 + 0.5);
                        Buffer.BlockCopy(solve, 0, bitmap[j], i * 4, 4);
                    }
                }

            }
        }

        internal static void ShadingRaw(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorMatrix)
        {
            PdfMatrix M = CalcMatrix(shading, matrix);
            if (M == null)
                return;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
                return;
            double x0 = domain.GetElementAsNumber(0);
            double x1 = domain.GetElementAsNumber(1);
            double y0 = domain.GetElementAsNumber(2);
            double y1 = domain.GetElementAsNumber(3);
            int width = surface.Width;
            int height = surface.Height;
            double[] cc = new double[2];
            double[] color;
            byte[] cl4 = new byte[4];
            cl4[3] = (byte)alpha;

            PdfIntRenderingSurface bufSurface = surface as PdfIntRenderingSurface;
            if (bufSurface != null)
            {
                int[] b = bufSurface.Bitmap;
                for (int i = 0; i < height; i++)
                {
                    for (int j = 0; j < width; j++)
                    {
                        double x = j;
                        double y = i;
                        M.TransformPoint(ref x, ref y);
                        if (x < x0 || x > x1 || y < y0 || y > y1)
                            continue;
                        cc[0] = x;
                        cc[1] = y;
                        color = shading.CalculateColor(cc);
                        shading.ColorSpace.ConvertToRgb(color, 0, cl4, 0, colorMatrix);
                        b[i * width + j] = (alpha << 24) | (cl4[0] << 16) | (cl4[1] << 8) | (cl4[2]);
                    }
                }
                return;
            }
            PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
            if (byteSurface != null)
            {
                byte[] b = byteSurface.Bitmap;
                for (int i = 0; i < height; i++)
                {
                    for (int j = 0; j < width; j++)
                    {
                        double x = j;
                        double y = i;
                        M.TransformPoint(ref x, ref y);
                        if (x < x0 || x > x1 || y < y0 || y > y1)
                            continue;
                        cc[0] = x;
                        cc[1] = y;
                        color = shading.CalculateColor(cc);
                        shading.ColorSpace.ConvertToRgb(color, 0, cl4, 0, colorMatrix);
                        Buffer.BlockCopy(cl4, 0, b, (i * width + j) * 4, 4);
                    }

                }
            }
        }

        internal static void AxialShadingBatch(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorMatrix)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
                return;
            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            double t0 = 0, t1 = 1;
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

            double dx = x1 - x0;
            double dy = y1 - y0;
            double d2 = dx * dx + dy * dy;

            PdfMatrix M = new PdfMatrix(matrix);
            M.Invert();

            Array b = null;
            int b0 = 0;
            int b1 = 0;
            int b2 = 0;
            int alphaIndex = 0;
            PdfIntRenderingSurface bufSurface = surface as PdfIntRenderingSurface;
            if (bufSurface != null)
            {
                b = bufSurface.Bitmap;
                alphaIndex = 3;
                b0 = 2;
                b1 = 1;
                b2 = 0;
            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    b0 = 0;
                    b1 = 1;
                    b2 = 2;
                    alphaIndex = 3;
                    b = byteSurface.Bitmap;
                }
            }
            if (b != null)
            {
                double[] cc = new double[1];
                double[] color;
                byte[] tline = new byte[N * 4];
                byte[] cl3 = new byte[3];
                for (int i = 0; i < N; i++)
                {
                    cc[0] = (t1 - t0) * i / 256 + t0;
                    color = shading.CalculateColor(cc);
                    shading.ColorSpace.ConvertToRgb(color, 0, cl3, 0, colorMatrix);
                    tline[i * 4 + alphaIndex] = (byte)alpha;
                    tline[i * 4 + b0] = (byte)cl3[0];
                    tline[i * 4 + b1] = (byte)cl3[1];
                    tline[i * 4 + b2] = (byte)cl3[2];
                }
                for (int j = 0; j < height; j++)
                {
                    for (int i = 0; i < width; i++)
                    {
                        double x = i;
                        double y = j;
                        M.TransformPoint(ref x, ref y);
                        int n = (int)(((x - x0) * dx + (y - y0) * dy) / d2 * 255);
                        if (n < 0)
                        {
                            if (shading.Extend[0])
                                n = 0;
                            else
                                continue;
                        }
                        else if (n >= N)
                        {
                            if (shading.Extend[1])
                                n = N - 1;
                            else
                                continue;
                        }
                        Buffer.BlockCopy(tline, n * 4, b, (j * width + i) * 4, 4);
                    }
                }
            }
        }


        internal static void AxialShadingUpdatePath(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorMatrix)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6)
                return;
            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);

            double t0 = 0, t1 = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            double A = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix M = new PdfMatrix(matrix);
            M.Invert();

            bool specGreater = false;
            if (r0 > r1)
            {
                int intervalValue = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
                if (intervalValue < r0 - r1)
                    specGreater = true;
            }

            Array b = null;
            int b0 = 0, b1 = 0, b2 = 0, alphaIndex = 0;
            PdfIntRenderingSurface bufSurface = surface as PdfIntRenderingSurface;
            if (bufSurface != null)
            {
                b = bufSurface.Bitmap;
                alphaIndex = 3;
                b0 = 2;
                b1 = 1;
                b2 = 0;
            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    b0 = 0;
                    b1 = 1;
                    b2 = 2;
                    alphaIndex = 3;
                    b = byteSurface.Bitmap;
                }
            }

            if (b != null)
            {
                double[] cc = new double[1];
                double[] color;
                byte[] tline = new byte[N * 4];
                byte[] cl3 = new byte[3];
                for (int i = 0; i < N; i++)
                {
                    cc[0] = (t1 - t0) * i / 256 + t0;
                    color = shading.CalculateColor(cc);
                    shading.ColorSpace.ConvertToRgb(color, 0, cl3, 0, colorMatrix);
                    tline[i * 4 + alphaIndex] = (byte)alpha;
                    tline[i * 4 + b0] = (byte)cl3[0];
                    tline[i * 4 + b1] = (byte)cl3[1];
                    tline[i * 4 + b2] = (byte)cl3[2];
                }
                for (int j = 0; j < height; j++)
                {
                    for (int i = 0; i < width; i++)
                    {
                        double x = i;
                        double y = j;
                        M.TransformPoint(ref x, ref y);

                        double B = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double C = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
                        double s;
                        if (A == 0)
                        {
                            s = -C / B;
                        }
                        else
                        {
                            double det = B * B - 4 * A * C;
                            if (det < 0)
                                continue;
                            double det2 = Math.Sqrt(det);
                            double sMax, sMin;
                            if (A > 0)
                            {
                                sMax = (-B + det2) / (2 * A);
                                sMin = (-B - det2) / (2 * A);
                            }
                            else
                            {
                                sMin = (-B + det2) / (2 * A);
                                sMax = (-B - det2) / (2 * A);
                            }
                            if (specGreater)
                            {
                                if (sMin >= 0 || shading.Extend[0])
                                    s = sMin;
                                else
                                    s = sMax;
                            }
                            else
                            {
                                if (sMax <= 1 || shading.Extend[1])
                                    s = sMax;
                                else
                                    s = sMin;
                            }
                            if (r0 + s * (r1 - r0) < 0)
                                continue;
                        }
                        int n = (int)(s * 255);
                        if (n < 0)
                        {
                            if (shading.Extend[0])
                                n = 0;
                            else
                                continue;
                        }
                        if (n >= N)
                        {
                            if (shading.Extend[1])
                                n = N - 1;
                            else
                                continue;
                        }
                        Buffer.BlockCopy(tline, n * 4, b, (j * width + i) * 4, 4);
                    }
                }
            }
        }


        internal static void TriangleShadingFlat(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorMatrix)
        {
            ShadingData shadingData = new ShadingData();
            if (!shadingData.UpdateMeshState(shading))
                return;

            ShadingVertice[] vertice = new ShadingVertice[] { new ShadingVertice(), new ShadingVertice(), new ShadingVertice() };
            while (!shadingData.UpdateMeshPath)
            {
                ShadingVertice v = new ShadingVertice();
                int k = shadingData.ReadMeshVertice(v, matrix, colorMatrix);
                if (k == 0)
                {
                    vertice[0] = v;
                    for (int j = 1; j < 3; j++)
                        k = shadingData.ReadMeshVertice(vertice[j], matrix, colorMatrix);
                }
                else
                {
                    if (k == 1)
                        vertice[0] = vertice[1];
                    vertice[1] = vertice[2];
                    vertice[2] = v;
                }
                TriangleFillFlat(surface, alpha, vertice);
            }
        }

        internal static void TriangleShadingAspect(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorMatrix)
        {
            int row = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (row < 2)
                return;
            ShadingData shadingData = new ShadingData();
            if (!shadingData.UpdateMeshState(shading))
                return;

            ShadingVertice[] vertice = new ShadingVertice[row * 2];
            for (int i = 0; i < vertice.Length; i++)
            {
                vertice[i] = new ShadingVertice();
            }

            if (!shadingData.ReadMeshVertices(vertice, 0, row, matrix, colorMatrix))
                return;
            int i0 = 0;
            do
            {
                int i1 = i0 * row;
                int i2 = (1 - i0) * row;
                if (!shadingData.ReadMeshVertices(vertice, i2, row, matrix, colorMatrix))
                    return;
                ShadingVertice[] local = new ShadingVertice[3];
                for (int j = 1; j < row; j++)
                {
                    local[0] = vertice[i1 + j];
                    local[1] = vertice[i2 + j - 1];
                    local[2] = vertice[i1 + j - 1];
                    TriangleFillFlat(surface, alpha, local);
                    local[2] = vertice[i2 + j];
                    TriangleFillFlat(surface, alpha, local);
                }

                i0 = 1 - i0;
            } while (true);
        }

        static void TriangleFillFlat(PdfRenderingSurface surface, int alpha, ShadingVertice[] vertex)
        {
            double yMin = vertex[0].y, yMax = vertex[0].y;
            for (int i = 1; i < 3; i++)
            {
                if (yMin > vertex[i].y)
                    yMin = vertex[i].y;
                if (yMax < vertex[i].y)
                    yMax = vertex[i].y;
            }
            if (yMin == yMax)
                return;

            int mMin = (int)Math.Floor(yMin);
            int mMax = (int)Math.Ceiling(yMax);
            if (mMin < 0)
                mMin = 0;
            int width = surface.Width;
            int height = surface.Height;

            byte[] solve = new byte[4];
            
            double[] lineX = new double[3];
            double[] lineCX = new double[3];
            double[] lineCY = new double[3];
            double[] lineCZ = new double[3];

            Array bitmap = null;
            int idxAlpha = 0;
            int idxA = 0;
            int idxB = 0;
            int idxC = 0;
            PdfIntRenderingSurface bufSurface = surface as PdfIntRenderingSurface;
            if (bufSurface != null)
            {
                bitmap = bufSurface.Bitmap;
                idxAlpha = 3;
                idxA = 2;
                idxB = 1;
                idxC = 0;
            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    idxA = 0;
                    idxB = 1;
                    idxC = 2;
                    idxAlpha = 3;
                    bitmap = byteSurface.Bitmap;
                }
            }
            solve[idxAlpha] = (byte)alpha;
            if (mMax >= height)
                mMax = height - 1;
            for (int j = mMin; j <= mMax; j++)
            {
                int lineCount = 0;
                for (int k = 0; k < 3; k++)
                {
                    ShadingVertice v0 = vertex[k];
                    ShadingVertice v1 = vertex[(k + 1) % 3];
                    if (InBound(j, v0.y, v1.y, v0.x, v1.x, ref lineX[lineCount]))
                    {
                        lineCX[lineCount] = v0.cx + (v1.cx - v0.cx) * (j - v0.y) / (v1.y - v0.y);
                        lineCY[lineCount] = v0.cy + (v1.cy - v0.cy) * (j - v0.y) / (v1.y - v0.y);
                        lineCZ[lineCount] = v0.cz + (v1.cz - v0.cz) * (j - v0.y) / (v1.y - v0.y);
                        lineCount++;
                    }
                }
                if (lineCount == 2)
                {
                    int xMin, xMax;
                    int start, direct;
                    if (lineX[0] < lineX[1])
                    {
                        xMin = (int)Math.Floor(lineX[0]);
                        xMax = (int)Math.Ceiling(lineX[1]);
                        start = 0;
                        direct = 1;
                    }
                    else
                    {
                        xMin = (int)Math.Floor(lineX[1]);
                        xMax = (int)Math.Ceiling(lineX[0]);
                        start = 1;
                        direct = 0;
                    }
                    int x0 = xMin, x1 = xMax;
                    if (x0 < 0)
                        x0 = 0;
                    if (x1 > width)
                        x1 = width;
                    double dcx = (lineCX[direct] - lineCX[start]) / (xMax - xMin);
                    double dcy = (lineCY[direct] - lineCY[start]) / (xMax - xMin);
                    double dcz = (lineCZ[direct] - lineCZ[start]) / (xMax - xMin);
                    double cx = lineCX[start] + (x0 - xMin) * dcx;
                    double cy = lineCY[start] + (x0 - xMin) * dcy;
                    double cz = lineCZ[start] + (x0 - xMin) * dcz;
                    for (int i = x0; i < x1; i++)
                    {
                        cx += dcx;
                        cy += dcy;
                        cz += dcz;
                        solve[idxA] = (byte)(cx * 255 + 0.5);
                        solve[idxB] = (byte)(cy * 255 + 0.5);
                        solve[idxC] = (byte)(cz * 255 + 0.5);
                        Buffer.BlockCopy(solve, 0, bitmap, (j * width + i) * 4, 4);
                    }
                }
            }
        }
    }
}
