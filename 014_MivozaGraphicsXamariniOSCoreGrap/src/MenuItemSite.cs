using System;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    internal class MenuItemSite
    {
        internal const int activeValues = 256;

        internal static void CopyPackage(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfMatrix baseMatrix = TestLine(shading, matrix);
            if (baseMatrix is null)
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

            double[] point = new double[2];
            double[] color;

            byte[] rgba = new byte[4];

            rgba[3] = (byte)alpha;

            int[][] rows = surface.Bitmap;

            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    double x2 = x;
                    double y2 = y;

                    baseMatrix.TransformPoint(ref x2, ref y2);

                    if ((x2 < x0) || (x2 > x1) || (y2 < y0) || (y2 > y1))
                        continue;

                    point[0] = x2;
                    point[1] = y2;

                    color = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorOptions);

                    rows[y][x] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                }
        }

        internal static void CopyPackage(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfMatrix baseMatrix = TestLine(shading, matrix);
            if (baseMatrix is null)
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

            double[] point = new double[2];
            double[] color;

            byte[] rgba = new byte[4];

            rgba[3] = (byte)alpha;

            byte[][] rows = surface.Bitmap;

            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    double x2 = x;
                    double y2 = y;

                    baseMatrix.TransformPoint(ref x2, ref y2);

                    if ((x2 < x0) || (x2 > x1) || (y2 < y0) || (y2 > y1))
                        continue;

                    point[0] = x2;
                    point[1] = y2;

                    color = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorOptions);

                    Buffer.BlockCopy(rgba, 0, rows[y], x * 4, 4);
                }
        }

        private static PdfMatrix TestLine(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Graphics.PdfMatrix matrix)
        {
            PdfMatrix inverseShadingMatrix = new PdfMatrix();
            PdfCosArray shadingMatrix = shading.CosShading[PdfNames.Matrix] as PdfCosArray;

            if (shadingMatrix is not null)
                inverseShadingMatrix = new PdfMatrix(shadingMatrix.GetElementAsNumber(0), shadingMatrix.GetElementAsNumber(1), shadingMatrix.GetElementAsNumber(2), shadingMatrix.GetElementAsNumber(3), shadingMatrix.GetElementAsNumber(4), shadingMatrix.GetElementAsNumber(5));

            PdfMatrix baseMatrix = new PdfMatrix(matrix);
            baseMatrix.Invert();

            PdfMatrix temp = new PdfMatrix(inverseShadingMatrix);
            temp.Invert();
            baseMatrix.Multiply(temp, true);
            return baseMatrix;
        }

        internal static void DisconnectWindow(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords is null || coords.Length < 4)
                return;

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            double d0 = 0;
            double d1 = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain is not null)
                if (domain.Length > 1)
                {
                    d0 = domain.GetElementAsNumber(0);
                    d1 = domain.GetElementAsNumber(1);
                }

            int width = surface.Width;
            int height = surface.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;

            double denominator = dx * dx + dy * dy;

            PdfMatrix baseMatrix = new PdfMatrix(matrix);
            baseMatrix.Invert();

            int[][] rows = surface.Bitmap;

            int aOffset = 3;
            int rOffset = 2;
            int gOffset = 1;
            int bOffset = 0;

            double[] point = new double[1];
            double[] color;

            byte[] colorTable = new byte[256 * 4];
            byte[] rgb = new byte[3];

            for (int index = 0; index < 256; index++)
            {
                point[0] = index / 256.0 * (d1 - d0) + d0;

                color = shading.CalculateColor(point);

                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);

                colorTable[index * 4 + aOffset] = (byte)alpha;
                colorTable[index * 4 + rOffset] = rgb[0];
                colorTable[index * 4 + gOffset] = rgb[1];
                colorTable[index * 4 + bOffset] = rgb[2];
            }

            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    double x2 = x;
                    double y2 = y;

                    baseMatrix.TransformPoint(ref x2, ref y2);

                    int offsetY2 = (int)(((x2 - x0) * dx + (y2 - y0) * dy) / denominator * 255);

                    if (offsetY2 < 0)
                        if (shading.Extend[0])
                            offsetY2 = 0;
                        else
                            continue;
                    else if (offsetY2 >= 256)
                        if (shading.Extend[1])
                            offsetY2 = 255;
                        else
                            continue;

                    Buffer.BlockCopy(colorTable, offsetY2 * 4, rows[y], x * 4, 4);
                }
        }

        internal static void DisconnectWindow(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords is null || coords.Length < 4)
                return;

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            double d0 = 0;
            double d1 = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain is not null)
                if (domain.Length > 1)
                {
                    d0 = domain.GetElementAsNumber(0);
                    d1 = domain.GetElementAsNumber(1);
                }

            int width = surface.Width;
            int height = surface.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;

            double denominator = dx * dx + dy * dy;

            PdfMatrix baseMatrix = new PdfMatrix(matrix);
            baseMatrix.Invert();

            int bOffset = 0;
            int gOffset = 1;
            int rOffset = 2;
            int aOffset = 3;

            byte[][] rows = surface.Bitmap;

            double[] point = new double[1];
            double[] color;

            byte[] colorTable = new byte[256 * 4];
            byte[] rgb = new byte[3];

            for (int index = 0; index < 256; index++)
            {
                point[0] = index / 256.0 * (d1 - d0) + d0;

                color = shading.CalculateColor(point);

                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);

                colorTable[index * 4 + aOffset] = (byte)alpha;
                colorTable[index * 4 + bOffset] = rgb[0];
                colorTable[index * 4 + gOffset] = rgb[1];
                colorTable[index * 4 + rOffset] = rgb[2];
            }

            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    double x2 = x;
                    double y2 = y;

                    baseMatrix.TransformPoint(ref x2, ref y2);

                    int offsetY2 = (int)(((x2 - x0) * dx + (y2 - y0) * dy) / denominator * 255);

                    if (offsetY2 < 0)
                        if (shading.Extend[0])
                            offsetY2 = 0;
                        else
                            continue;
                    else if (offsetY2 >= 256)
                        if (shading.Extend[1])
                            offsetY2 = 255;
                        else
                            continue;

                    Buffer.BlockCopy(colorTable, offsetY2 * 4, rows[y], x * 4, 4);
                }
        }

        internal static void TestIcon(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords is null || coords.Length < 6)
                return;

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);

            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);

            double d0 = 0;
            double d1 = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain is not null)
                if (domain.Length > 1)
                {
                    d0 = domain.GetElementAsNumber(0);
                    d1 = domain.GetElementAsNumber(1);
                }

            double denominator = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix baseMatrix = new PdfMatrix(matrix);
            baseMatrix.Invert();

            bool isInside = false;

            if (r0 > r1)
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                    isInside = true;

            int aOffset = 3;
            int rOffset = 2;
            int gOffset = 1;
            int bOffset = 0;

            int[][] rows = surface.Bitmap;

            double[] point = new double[1];
            double[] color;

            byte[] colorTable = new byte[256 * 4];
            byte[] rgb = new byte[3];

            for (int index = 0; index < 256; index++)
            {
                point[0] = index / 256.0 * (d1 - d0) + d0;

                color = shading.CalculateColor(point);

                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);

                colorTable[index * 4 + aOffset] = (byte)alpha;
                colorTable[index * 4 + rOffset] = rgb[0];
                colorTable[index * 4 + gOffset] = rgb[1];
                colorTable[index * 4 + bOffset] = rgb[2];
            }

            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    double x2 = x;
                    double y2 = y;

                    baseMatrix.TransformPoint(ref x2, ref y2);

                    double B = -2 * ((x2 - x0) * (x1 - x0) + (y2 - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double C = (x2 - x0) * (x2 - x0) + (y2 - y0) * (y2 - y0) - r0 * r0;

                    double t;

                    if (denominator == 0)
                    {
                        t = -C / B;
                    }
                    else
                    {
                        double det = B * B - 4 * denominator * C;

                        if (det < 0)
                            continue;

                        double det2 = Math.Sqrt(det);

                        double t0;
                        double t1;

                        if (denominator > 0)
                        {
                            t0 = (-B - det2) / (2 * denominator);
                            t1 = (-B + det2) / (2 * denominator);
                        }
                        else
                        {
                            t1 = (-B - det2) / (2 * denominator);
                            t0 = (-B + det2) / (2 * denominator);
                        }

                        if (isInside)
                            if (t0 >= 0 || shading.Extend[0])
                                t = t0;
                            else
                                t = t1;
                        else
                            if (t1 <= 1 || shading.Extend[1])
                            t = t1;
                        else
                            t = t0;

                        if (r0 + t * (r1 - r0) < 0)
                            continue;
                    }

                    int offset = (int)(t * 255);
                    if (offset < 0)
                        if (shading.Extend[0])
                            offset = 0;
                        else
                            continue;

                    if (offset >= 256)
                        if (shading.Extend[1])
                            offset = 255;
                        else
                            continue;

                    Buffer.BlockCopy(colorTable, offset * 4, rows[y], x * 4, 4);
                }
        }

        internal static void TestIcon(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords is null || coords.Length < 6)
                return;

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);

            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);

            double d0 = 0;
            double d1 = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain is not null)
                if (domain.Length > 1)
                {
                    d0 = domain.GetElementAsNumber(0);
                    d1 = domain.GetElementAsNumber(1);
                }

            double denominator = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix baseMatrix = new PdfMatrix(matrix);
            baseMatrix.Invert();

            bool isInside = false;

            if (r0 > r1)
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                    isInside = true;

            int bOffset = 0;
            int gOffset = 1;
            int rOffset = 2;
            int aOffset = 3;

            byte[][] rows = surface.Bitmap;

            double[] point = new double[1];
            double[] color;

            byte[] colorTable = new byte[256 * 4];
            byte[] rgb = new byte[3];

            for (int index = 0; index < 256; index++)
            {
                point[0] = index / 256.0 * (d1 - d0) + d0;

                color = shading.CalculateColor(point);

                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);

                colorTable[index * 4 + aOffset] = (byte)alpha;
                colorTable[index * 4 + bOffset] = rgb[0];
                colorTable[index * 4 + gOffset] = rgb[1];
                colorTable[index * 4 + rOffset] = rgb[2];
            }

            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    double x2 = x;
                    double y2 = y;

                    baseMatrix.TransformPoint(ref x2, ref y2);

                    double B = -2 * ((x2 - x0) * (x1 - x0) + (y2 - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double C = (x2 - x0) * (x2 - x0) + (y2 - y0) * (y2 - y0) - r0 * r0;

                    double t;

                    if (denominator == 0)
                    {
                        t = -C / B;
                    }
                    else
                    {
                        double det = B * B - 4 * denominator * C;

                        if (det < 0)
                            continue;

                        double det2 = Math.Sqrt(det);

                        double t0;
                        double t1;

                        if (denominator > 0)
                        {
                            t0 = (-B - det2) / (2 * denominator);
                            t1 = (-B + det2) / (2 * denominator);
                        }
                        else
                        {
                            t1 = (-B - det2) / (2 * denominator);
                            t0 = (-B + det2) / (2 * denominator);
                        }

                        if (isInside)
                            if (t0 >= 0 || shading.Extend[0])
                                t = t0;
                            else
                                t = t1;
                        else
                            if (t1 <= 1 || shading.Extend[1])
                            t = t1;
                        else
                            t = t0;

                        if (r0 + t * (r1 - r0) < 0)
                            continue;
                    }

                    int offset = (int)(t * 255);
                    if (offset < 0)
                        if (shading.Extend[0])
                            offset = 0;
                        else
                            continue;

                    if (offset >= 256)
                        if (shading.Extend[1])
                            offset = 255;
                        else
                            continue;

                    Buffer.BlockCopy(colorTable, offset * 4, rows[y], x * 4, 4);
                }
        }


        internal static void OpenPlugin(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorOptions)
        {
            AddinType tree = new AddinType();

            if (!tree.ExtractDeployment(shading))
                return;

            TextFileLoader[] trio = new TextFileLoader[3] { new TextFileLoader(), new TextFileLoader(), new TextFileLoader() };

            while (!tree.PublishTreeNode)
            {
                TextFileLoader temp = new TextFileLoader();

                int result = tree.SaveProcess(temp, matrix, colorOptions);

                if (result == 0)
                {
                    trio[0] = temp;
                    for (int index = 1; index < 3; index++)
                        tree.SaveProcess(trio[index], matrix, colorOptions);
                }
                else
                {
                    if (result == 1)
                        trio[0] = trio[1];
                    trio[1] = trio[2];
                    trio[2] = temp;
                }

                OpenContext(surface, alpha, trio);
            }
        }

        internal static void OpenPlugin(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorOptions)
        {
            AddinType tree = new AddinType();

            if (!tree.ExtractDeployment(shading))
                return;

            TextFileLoader[] trio = new TextFileLoader[3] { new TextFileLoader(), new TextFileLoader(), new TextFileLoader() };

            while (!tree.PublishTreeNode)
            {
                TextFileLoader temp = new TextFileLoader();

                int result = tree.SaveProcess(temp, matrix, colorOptions);

                if (result == 0)
                {
                    trio[0] = temp;
                    for (int index = 1; index < 3; index++)
                        result = tree.SaveProcess(trio[index], matrix, colorOptions);
                }
                else
                {
                    if (result == 1)
                        trio[0] = trio[1];
                    trio[1] = trio[2];
                    trio[2] = temp;
                }

                OpenContext(surface, alpha, trio);
            }
        }

        internal static void ReplaceToolbar(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorOptions)
        {
            int vertex = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (vertex < 2 || vertex > int.MaxValue / 2)
                return;

            AddinType tree = new AddinType();
            if (!tree.ExtractDeployment(shading))
                return;

            TextFileLoader[] entries = new TextFileLoader[vertex * 2];

            for (int index = 0; index < entries.Length; index++)
                entries[index] = new TextFileLoader();

            if (!tree.BatchBuildEditor(entries, 0, vertex, matrix, colorOptions))
                return;

            int offset = 0;

            while (true)
            {
                int offset1 = offset * vertex;
                int offset2 = (1 - offset) * vertex;

                if (!tree.BatchBuildEditor(entries, offset2, vertex, matrix, colorOptions))
                    return;

                TextFileLoader[] trio = new TextFileLoader[3];

                for (int index = 1; index < vertex; index++)
                {
                    trio[0] = entries[offset1 + index];
                    trio[1] = entries[offset2 + index - 1];
                    trio[2] = entries[offset1 + index - 1];

                    OpenContext(surface, alpha, trio);

                    trio[2] = entries[offset2 + index];

                    OpenContext(surface, alpha, trio);
                }

                offset = 1 - offset;
            }
        }

        internal static void ReplaceToolbar(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorOptions)
        {
            int vertex = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (vertex < 2 || vertex > int.MaxValue / 2)
                return;

            AddinType tree = new AddinType();
            if (!tree.ExtractDeployment(shading))
                return;

            TextFileLoader[] entries = new TextFileLoader[vertex * 2];

            for (int index = 0; index < entries.Length; index++)
                entries[index] = new TextFileLoader();

            if (!tree.BatchBuildEditor(entries, 0, vertex, matrix, colorOptions))
                return;

            int offset = 0;

            while (true)
            {
                int offset1 = offset * vertex;
                int offset2 = (1 - offset) * vertex;

                if (!tree.BatchBuildEditor(entries, offset2, vertex, matrix, colorOptions))
                    return;

                TextFileLoader[] trio = new TextFileLoader[3];

                for (int index = 1; index < vertex; index++)
                {
                    trio[0] = entries[offset1 + index];
                    trio[1] = entries[offset2 + index - 1];
                    trio[2] = entries[offset1 + index - 1];

                    OpenContext(surface, alpha, trio);

                    trio[2] = entries[offset2 + index];

                    OpenContext(surface, alpha, trio);
                }

                offset = 1 - offset;
            }
        }

        private static void OpenContext(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, int alpha, TextFileLoader[] triangle)
        {
            double minY = triangle[0].urlDisposed;
            double maxY = triangle[0].urlDisposed;

            for (int index = 1; index < 3; index++)
            {
                if (minY > triangle[index].urlDisposed)
                    minY = triangle[index].urlDisposed;

                if (maxY < triangle[index].urlDisposed)
                    maxY = triangle[index].urlDisposed;
            }

            if (minY == maxY)
                return;

            int height0 = (int)Math.Floor(minY);
            int height1 = (int)Math.Ceiling(maxY);

            if (height0 < 0)
                height0 = 0;

            int width = surface.Width;
            int height = surface.Height;

            byte[] colors = new byte[4];

            double[] x = new double[3];
            double[] r = new double[3];
            double[] g = new double[3];
            double[] b = new double[3];

            int aOffset = 3;
            int rOffset = 2;
            int gOffset = 1;
            int bOffset = 0;

            int[][] rows = surface.Bitmap;

            colors[aOffset] = (byte)alpha;

            if (height1 >= height)
                height1 = height - 1;

            for (int y = height0; y <= height1; y++)
            {
                int count = 0;

                for (int i = 0; i < 3; i++)
                {
                    TextFileLoader t0 = triangle[i];
                    TextFileLoader t1 = triangle[(i + 1) % 3];

                    if (CheckVector(y, t0.activeValues, t0.urlDisposed, t1.activeValues, t1.urlDisposed, ref x[count]))
                    {
                        r[count] = t0.keywordsMap + (t1.keywordsMap - t0.keywordsMap) * (y - t0.urlDisposed) / (t1.urlDisposed - t0.urlDisposed);
                        g[count] = t0.versionSet + (t1.versionSet - t0.versionSet) * (y - t0.urlDisposed) / (t1.urlDisposed - t0.urlDisposed);
                        b[count] = t0.valuesLength + (t1.valuesLength - t0.valuesLength) * (y - t0.urlDisposed) / (t1.urlDisposed - t0.urlDisposed);

                        count++;
                    }
                }

                if (count == 2)
                {
                    int x0;
                    int x1;

                    int pos0;
                    int pos1;

                    if (x[0] < x[1])
                    {
                        x0 = (int)Math.Floor(x[0]);
                        x1 = (int)Math.Ceiling(x[1]);

                        pos0 = 0;
                        pos1 = 1;
                    }
                    else
                    {
                        x0 = (int)Math.Floor(x[1]);
                        x1 = (int)Math.Ceiling(x[0]);

                        pos0 = 1;
                        pos1 = 0;
                    }

                    int x2 = x0;
                    int x3 = x1;

                    if (x2 < 0)
                        x2 = 0;

                    if (x3 > width)
                        x3 = width;

                    double dR = (r[pos1] - r[pos0]) / (x1 - x0);
                    double dG = (g[pos1] - g[pos0]) / (x1 - x0);
                    double dB = (b[pos1] - b[pos0]) / (x1 - x0);

                    double R = r[pos0] + ((x2 - x0) * dR);
                    double G = g[pos0] + ((x2 - x0) * dG);
                    double B = b[pos0] + ((x2 - x0) * dB);

                    for (int column = x2; column < x3; column++)
                    {
                        R += dR;
                        G += dG;
                        B += dB;

                        colors[rOffset] = (byte)(R * 255 + 0.5);
                        colors[gOffset] = (byte)(G * 255 + 0.5);
                        colors[bOffset] = (byte)(B * 255 + 0.5);

                        Buffer.BlockCopy(colors, 0, rows[y], column * 4, 4);
                    }
                }
            }
        }

        private static void OpenContext(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, int alpha, TextFileLoader[] triangle)
        {
            double minY = triangle[0].urlDisposed;
            double maxY = triangle[0].urlDisposed;

            for (int index = 1; index < 3; index++)
            {
                if (minY > triangle[index].urlDisposed)
                    minY = triangle[index].urlDisposed;

                if (maxY < triangle[index].urlDisposed)
                    maxY = triangle[index].urlDisposed;
            }

            if (minY == maxY)
                return;

            int height0 = (int)Math.Floor(minY);
            int height1 = (int)Math.Ceiling(maxY);

            if (height0 < 0)
                height0 = 0;

            int width = surface.Width;
            int height = surface.Height;

            byte[] colors = new byte[4];

            double[] x = new double[3];
            double[] r = new double[3];
            double[] g = new double[3];
            double[] b = new double[3];

            int rOffset = 0;
            int gOffset = 1;
            int bOffset = 2;
            int aOffset = 3;

            byte[][] rows = surface.Bitmap;

            colors[aOffset] = (byte)alpha;

            if (height1 >= height)
                height1 = height - 1;

            for (int y = height0; y <= height1; y++)
            {
                int count = 0;

                for (int i = 0; i < 3; i++)
                {
                    TextFileLoader t0 = triangle[i];
                    TextFileLoader t1 = triangle[(i + 1) % 3];

                    if (CheckVector(y, t0.activeValues, t0.urlDisposed, t1.activeValues, t1.urlDisposed, ref x[count]))
                    {
                        r[count] = t0.keywordsMap + (t1.keywordsMap - t0.keywordsMap) * (y - t0.urlDisposed) / (t1.urlDisposed - t0.urlDisposed);
                        g[count] = t0.versionSet + (t1.versionSet - t0.versionSet) * (y - t0.urlDisposed) / (t1.urlDisposed - t0.urlDisposed);
                        b[count] = t0.valuesLength + (t1.valuesLength - t0.valuesLength) * (y - t0.urlDisposed) / (t1.urlDisposed - t0.urlDisposed);

                        count++;
                    }
                }

                if (count == 2)
                {
                    int x0;
                    int x1;

                    int pos0;
                    int pos1;

                    if (x[0] < x[1])
                    {
                        x0 = (int)Math.Floor(x[0]);
                        x1 = (int)Math.Ceiling(x[1]);

                        pos0 = 0;
                        pos1 = 1;
                    }
                    else
                    {
                        x0 = (int)Math.Floor(x[1]);
                        x1 = (int)Math.Ceiling(x[0]);

                        pos0 = 1;
                        pos1 = 0;
                    }

                    int x2 = x0;
                    int x3 = x1;

                    if (x2 < 0)
                        x2 = 0;

                    if (x3 > width)
                        x3 = width;

                    double dR = (r[pos1] - r[pos0]) / (x1 - x0);
                    double dG = (g[pos1] - g[pos0]) / (x1 - x0);
                    double dB = (b[pos1] - b[pos0]) / (x1 - x0);

                    double R = r[pos0] + ((x2 - x0) * dR);
                    double G = g[pos0] + ((x2 - x0) * dG);
                    double B = b[pos0] + ((x2 - x0) * dB);

                    for (int column = x2; column < x3; column++)
                    {
                        R += dR;
                        G += dG;
                        B += dB;

                        colors[rOffset] = (byte)(R * 255 + 0.5);
                        colors[gOffset] = (byte)(G * 255 + 0.5);
                        colors[bOffset] = (byte)(B * 255 + 0.5);

                        Buffer.BlockCopy(colors, 0, rows[y], column * 4, 4);
                    }
                }
            }
        }

        internal static void CopyPackage(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfMatrix baseMatrix = TestLine(shading, matrix);
            if (baseMatrix is null)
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

            double[] point = new double[2];
            double[] color;

            byte[] rgba = new byte[4];

            rgba[3] = (byte)alpha;

            if (surface is PdfIntRenderingSurface)
            {
                int[] pixels = (surface as PdfIntRenderingSurface).Bitmap;

                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                    {
                        double x2 = x;
                        double y2 = y;

                        baseMatrix.TransformPoint(ref x2, ref y2);

                        if ((x2 < x0) || (x2 > x1) || (y2 < y0) || (y2 > y1))
                            continue;

                        point[0] = x2;
                        point[1] = y2;

                        color = shading.CalculateColor(point);

                        shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorOptions);

                        pixels[y * width + x] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                    }
            }
            else if (surface is PdfByteRenderingSurface)
            {
                byte[] pixels = (surface as PdfByteRenderingSurface).Bitmap;

                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                    {
                        double x2 = x;
                        double y2 = y;

                        baseMatrix.TransformPoint(ref x2, ref y2);

                        if ((x2 < x0) || (x2 > x1) || (y2 < y0) || (y2 > y1))
                            continue;

                        point[0] = x2;
                        point[1] = y2;

                        color = shading.CalculateColor(point);

                        shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorOptions);

                        Buffer.BlockCopy(rgba, 0, pixels, (y * width + x) * 4, 4);
                    }
            }
        }

        internal static void DisconnectWindow(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords is null || coords.Length < 4)
                return;

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            double d0 = 0;
            double d1 = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain is not null)
                if (domain.Length > 1)
                {
                    d0 = domain.GetElementAsNumber(0);
                    d1 = domain.GetElementAsNumber(1);
                }

            int width = surface.Width;
            int height = surface.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;

            double denominator = dx * dx + dy * dy;

            PdfMatrix baseMatrix = new PdfMatrix(matrix);
            baseMatrix.Invert();

            System.Array pixels = null;

            int bOffset = 0;
            int gOffset = 0;
            int rOffset = 0;
            int aOffset = 0;

            if (surface is PdfIntRenderingSurface)
            {
                pixels = (surface as PdfIntRenderingSurface).Bitmap;

                aOffset = 3;
                rOffset = 2;
                gOffset = 1;
                bOffset = 0;
            }
            else if (surface is PdfByteRenderingSurface)
            {
                rOffset = 0;
                gOffset = 1;
                bOffset = 2;
                aOffset = 3;

                pixels = (surface as PdfByteRenderingSurface).Bitmap;
            }

            if (pixels is not null)
            {
                double[] point = new double[1];
                double[] color;

                byte[] colorTable = new byte[256 * 4];
                byte[] rgb = new byte[3];

                for (int index = 0; index < 256; index++)
                {
                    point[0] = index / 256.0 * (d1 - d0) + d0;

                    color = shading.CalculateColor(point);

                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);

                    colorTable[index * 4 + aOffset] = (byte)alpha;
                    colorTable[index * 4 + rOffset] = rgb[0];
                    colorTable[index * 4 + gOffset] = rgb[1];
                    colorTable[index * 4 + bOffset] = rgb[2];
                }

                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                    {
                        double x2 = x;
                        double y2 = y;

                        baseMatrix.TransformPoint(ref x2, ref y2);

                        int offsetY2 = (int)(((x2 - x0) * dx + (y2 - y0) * dy) / denominator * 255);

                        if (offsetY2 < 0)
                            if (shading.Extend[0])
                                offsetY2 = 0;
                            else
                                continue;
                        else if (offsetY2 >= 256)
                            if (shading.Extend[1])
                                offsetY2 = 255;
                            else
                                continue;

                        Buffer.BlockCopy(colorTable, offsetY2 * 4, pixels, (y * width + x) * 4, 4);
                    }
            }
        }

        internal static void TestIcon(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords is null || coords.Length < 6)
                return;

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);

            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);

            double d0 = 0;
            double d1 = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain is not null)
                if (domain.Length > 1)
                {
                    d0 = domain.GetElementAsNumber(0);
                    d1 = domain.GetElementAsNumber(1);
                }

            double denominator = ((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)) - ((r0 - r1) * (r0 - r1));

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix baseMatrix = new PdfMatrix(matrix);
            baseMatrix.Invert();

            bool isInside = false;

            if (r0 > r1)
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                    isInside = true;

            System.Array pixels = null;

            int aOffset = 0;
            int rOffset = 0;
            int gOffset = 0;
            int bOffset = 0;

            if (surface is PdfIntRenderingSurface)
            {
                pixels = (surface as PdfIntRenderingSurface).Bitmap;

                aOffset = 3;
                rOffset = 2;
                gOffset = 1;
                bOffset = 0;
            }
            else if (surface is PdfByteRenderingSurface)
            {
                rOffset = 0;
                gOffset = 1;
                bOffset = 2;
                aOffset = 3;

                pixels = (surface as PdfByteRenderingSurface).Bitmap;
            }

            if (pixels is not null)
            {
                double[] point = new double[1];
                double[] color;

                byte[] colorTable = new byte[256 * 4];
                byte[] rgb = new byte[3];

                for (int index = 0; index < 256; index++)
                {
                    point[0] = index / 256.0 * (d1 - d0) + d0;

                    color = shading.CalculateColor(point);

                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);

                    colorTable[index * 4 + aOffset] = (byte)alpha;
                    colorTable[index * 4 + rOffset] = rgb[0];
                    colorTable[index * 4 + gOffset] = rgb[1];
                    colorTable[index * 4 + bOffset] = rgb[2];
                }

                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                    {
                        double x2 = x;
                        double y2 = y;

                        baseMatrix.TransformPoint(ref x2, ref y2);

                        double B = -2 * ((x2 - x0) * (x1 - x0) + (y2 - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double C = (x2 - x0) * (x2 - x0) + (y2 - y0) * (y2 - y0) - r0 * r0;

                        double t;

                        if (denominator == 0)
                        {
                            t = -C / B;
                        }
                        else
                        {
                            double det = B * B - 4 * denominator * C;

                            if (det < 0)
                                continue;

                            double det2 = Math.Sqrt(det);

                            double t0;
                            double t1;

                            if (denominator > 0)
                            {
                                t0 = (-B - det2) / (2 * denominator);
                                t1 = (-B + det2) / (2 * denominator);
                            }
                            else
                            {
                                t1 = (-B - det2) / (2 * denominator);
                                t0 = (-B + det2) / (2 * denominator);
                            }

                            if (isInside)
                                if (t0 >= 0 || shading.Extend[0])
                                    t = t0;
                                else
                                    t = t1;
                            else
                                if (t1 <= 1 || shading.Extend[1])
                                t = t1;
                            else
                                t = t0;

                            if (r0 + t * (r1 - r0) < 0)
                                continue;
                        }

                        int offset = (int)(t * 255);
                        if (offset < 0)
                            if (shading.Extend[0])
                                offset = 0;
                            else
                                continue;

                        if (offset >= 256)
                            if (shading.Extend[1])
                                offset = 255;
                            else
                                continue;

                        Buffer.BlockCopy(colorTable, offset * 4, pixels, (y * width + x) * 4, 4);
                    }
            }
        }

        internal static void OpenPlugin(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorOptions)
        {
            AddinType tree = new AddinType();

            if (!tree.ExtractDeployment(shading))
                return;

            TextFileLoader[] trio = new TextFileLoader[3] { new TextFileLoader(), new TextFileLoader(), new TextFileLoader() };

            while (!tree.PublishTreeNode)
            {
                TextFileLoader temp = new TextFileLoader();

                int result = tree.SaveProcess(temp, matrix, colorOptions);

                if (result == 0)
                {
                    trio[0] = temp;
                    for (int index = 1; index < 3; index++)
                        tree.SaveProcess(trio[index], matrix, colorOptions);
                }
                else
                {
                    if (result == 1)
                        trio[0] = trio[1];
                    trio[1] = trio[2];
                    trio[2] = temp;
                }

                OpenContext(surface, alpha, trio);
            }
        }

        internal static void ReplaceToolbar(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorOptions)
        {
            int vertex = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (vertex < 2 || vertex > int.MaxValue / 2)
                return;

            AddinType tree = new AddinType();
            if (!tree.ExtractDeployment(shading))
                return;

            TextFileLoader[] entries = new TextFileLoader[vertex * 2];

            for (int index = 0; index < entries.Length; index++)
                entries[index] = new TextFileLoader();

            if (!tree.BatchBuildEditor(entries, 0, vertex, matrix, colorOptions))
                return;

            int offset = 0;

            while (true)
            {
                int offset1 = offset * vertex;
                int offset2 = (1 - offset) * vertex;

                if (!tree.BatchBuildEditor(entries, offset2, vertex, matrix, colorOptions))
                    return;

                TextFileLoader[] trio = new TextFileLoader[3];

                for (int index = 1; index < vertex; index++)
                {
                    trio[0] = entries[offset1 + index];
                    trio[1] = entries[offset2 + index - 1];
                    trio[2] = entries[offset1 + index - 1];

                    OpenContext(surface, alpha, trio);

                    trio[2] = entries[offset2 + index];

                    OpenContext(surface, alpha, trio);
                }

                offset = 1 - offset;
            }
        }

        private static void OpenContext(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, int alpha, TextFileLoader[] triangle)
        {
            double minY = triangle[0].urlDisposed;
            double maxY = triangle[0].urlDisposed;

            for (int index = 1; index < 3; index++)
            {
                if (minY > triangle[index].urlDisposed)
                    minY = triangle[index].urlDisposed;

                if (maxY < triangle[index].urlDisposed)
                    maxY = triangle[index].urlDisposed;
            }

            if (minY == maxY)
                return;

            int height0 = (int)Math.Floor(minY);
            int height1 = (int)Math.Ceiling(maxY);

            if (height0 < 0)
                height0 = 0;

            int width = surface.Width;
            int height = surface.Height;

            byte[] colors = new byte[4];

            double[] x = new double[3];
            double[] r = new double[3];
            double[] g = new double[3];
            double[] b = new double[3];

            System.Array pixels = null;

            int bOffset = 0;
            int gOffset = 0;
            int rOffset = 0;
            int aOffset = 0;

            if (surface is PdfIntRenderingSurface)
            {
                pixels = (surface as PdfIntRenderingSurface).Bitmap;

                aOffset = 3;
                rOffset = 2;
                gOffset = 1;
                bOffset = 0;
            }
            else if (surface is PdfByteRenderingSurface)
            {
                rOffset = 0;
                gOffset = 1;
                bOffset = 2;
                aOffset = 3;

                pixels = (surface as PdfByteRenderingSurface).Bitmap;
            }

            colors[aOffset] = (byte)alpha;

            if (height1 >= height)
                height1 = height - 1;

            for (int y = height0; y <= height1; y++)
            {
                int count = 0;

                for (int i = 0; i < 3; i++)
                {
                    TextFileLoader t0 = triangle[i];
                    TextFileLoader t1 = triangle[(i + 1) % 3];

                    if (CheckVector(y, t0.activeValues, t0.urlDisposed, t1.activeValues, t1.urlDisposed, ref x[count]))
                    {
                        r[count] = t0.keywordsMap + (t1.keywordsMap - t0.keywordsMap) * (y - t0.urlDisposed) / (t1.urlDisposed - t0.urlDisposed);
                        g[count] = t0.versionSet + (t1.versionSet - t0.versionSet) * (y - t0.urlDisposed) / (t1.urlDisposed - t0.urlDisposed);
                        b[count] = t0.valuesLength + (t1.valuesLength - t0.valuesLength) * (y - t0.urlDisposed) / (t1.urlDisposed - t0.urlDisposed);

                        count++;
                    }
                }

                if (count == 2)
                {
                    int x0;
                    int x1;

                    int pos0;
                    int pos1;

                    if (x[0] < x[1])
                    {
                        x0 = (int)Math.Floor(x[0]);
                        x1 = (int)Math.Ceiling(x[1]);

                        pos0 = 0;
                        pos1 = 1;
                    }
                    else
                    {
                        x0 = (int)Math.Floor(x[1]);
                        x1 = (int)Math.Ceiling(x[0]);

                        pos0 = 1;
                        pos1 = 0;
                    }

                    int x2 = x0;
                    int x3 = x1;

                    if (x2 < 0)
                        x2 = 0;

                    if (x3 > width)
                        x3 = width;

                    double dR = (r[pos1] - r[pos0]) / (x1 - x0);
                    double dG = (g[pos1] - g[pos0]) / (x1 - x0);
                    double dB = (b[pos1] - b[pos0]) / (x1 - x0);

                    double R = r[pos0] + ((x2 - x0) * dR);
                    double G = g[pos0] + ((x2 - x0) * dG);
                    double B = b[pos0] + ((x2 - x0) * dB);

                    for (int column = x2; column < x3; column++)
                    {
                        R += dR;
                        G += dG;
                        B += dB;

                        colors[rOffset] = (byte)(R * 255 + 0.5);
                        colors[gOffset] = (byte)(G * 255 + 0.5);
                        colors[bOffset] = (byte)(B * 255 + 0.5);

                        Buffer.BlockCopy(colors, 0, pixels, (y * width + column) * 4, 4);
                    }
                }
            }
        }

        private static bool CheckVector(int y, double x0, double y0, double x1, double y1, ref double x)
        {
            if (y0 == y1)
                return false;

            if (y0 < y1)
            {
                if ((y < y0) || (y > y1))
                    return false;
            }
            else
            {
                if ((y < y1) || (y > y0))
                    return false;
            }

            x = x0 + (x1 - x0) * (y - y0) / (y1 - y0);

            return true;
        }
    }
}
