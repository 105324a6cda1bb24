using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

#nullable disable
namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics;

internal class ImageAttribute
{
    internal const int nodePosition = 256;

    private static PdfMatrix GetPixelToShadingMatrix(GraphicShading shading, PdfMatrix transform)
    {
        PdfMatrix shadingMatrix = new PdfMatrix();
        object obj = shading.CosShading[PdfNames.Matrix];
        if (obj is PdfCosArray matrixArray)
            shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
        PdfMatrix matrix = new PdfMatrix(transform);
        matrix.Invert();
        PdfMatrix multiplicand = new PdfMatrix(shadingMatrix);
        multiplicand.Invert();
        matrix.Multiply(multiplicand, true);
        return matrix;
    }

    private static bool IntersectEdge(
        int y,
        double x0,
        double y0,
        double x1,
        double y1,
        ref double x)
    {
        if (y0 == y1)
            return false;
        if (y0 < y1)
        {
            if ((double) y < y0 || (double) y >= y1)
                return false;
        }
        else if ((double) y < y1 || (double) y >= y0)
            return false;
        x = x0 + (x1 - x0) * ((double) y - y0) / (y1 - y0);
        return true;
    }

    internal static void UpdateDomain(
        GraphicShading shading,
        PdfStripRenderingSurface<int> surface,
        PdfMatrix transform,
        int alpha,
        int intent)
    {
        PdfMatrix matrix = ImageAttribute.GetPixelToShadingMatrix(shading, transform);
        if (matrix == null)
            return;
        PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
        if (domain.Length < 4)
            return;
        double xMin = domain.GetElementAsNumber(0);
        double xMax = domain.GetElementAsNumber(1);
        double yMin = domain.GetElementAsNumber(2);
        double yMax = domain.GetElementAsNumber(3);
        int width = surface.Width;
        int height = surface.Height;
        double[] point = new double[2];
        byte[] rgba = new byte[4];
        rgba[3] = (byte) alpha;
        int[][] bitmap = surface.Bitmap;
        for (int y = 0; y < height; ++y)
        {
            for (int x = 0; x < width; ++x)
            {
                double px = (double) x;
                double py = (double) y;
                matrix.TransformPoint(ref px, ref py);
                if (px >= xMin && px <= xMax && py >= yMin && py <= yMax)
                {
                    point[0] = px;
                    point[1] = py;
                    double[] components = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, intent);
                    bitmap[y][x] = (alpha << 24) + ((int) rgba[0] << 16) + ((int) rgba[1] << 8) + (int) rgba[2];
                }
            }
        }
    }

    internal static void UpdateDomain(
        GraphicShading shading,
        PdfStripRenderingSurface<byte> surface,
        PdfMatrix transform,
        int alpha,
        int intent)
    {
        PdfMatrix matrix = ImageAttribute.GetPixelToShadingMatrix(shading, transform);
        if (matrix == null)
            return;
        PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
        if (domain.Length < 4)
            return;
        double xMin = domain.GetElementAsNumber(0);
        double xMax = domain.GetElementAsNumber(1);
        double yMin = domain.GetElementAsNumber(2);
        double yMax = domain.GetElementAsNumber(3);
        int width = surface.Width;
        int height = surface.Height;
        double[] point = new double[2];
        byte[] rgba = new byte[4];
        rgba[3] = (byte) alpha;
        byte[][] bitmap = surface.Bitmap;
        for (int y = 0; y < height; ++y)
        {
            for (int x = 0; x < width; ++x)
            {
                double px = (double) x;
                double py = (double) y;
                matrix.TransformPoint(ref px, ref py);
                if (px >= xMin && px <= xMax && py >= yMin && py <= yMax)
                {
                    point[0] = px;
                    point[1] = py;
                    double[] components = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, intent);
                    Buffer.BlockCopy((Array) rgba, 0, (Array) bitmap[y], x * 4, 4);
                }
            }
        }
    }

    internal static void ProcessControl(
        GraphicShading shading,
        PdfStripRenderingSurface<int> surface,
        PdfMatrix transform,
        int alpha,
        int intent)
    {
        PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
        if (coords == null || coords.Length < 4)
            return;
        double x0 = coords.GetElementAsNumber(0);
        double y0 = coords.GetElementAsNumber(1);
        double x1 = coords.GetElementAsNumber(2);
        double y1 = coords.GetElementAsNumber(3);
        double t0 = 0.0;
        double t1 = 1.0;
        object obj = shading.CosShading[PdfNames.Domain];
        if (obj is PdfCosArray domain && domain.Length > 1)
        {
            t0 = domain.GetElementAsNumber(0);
            t1 = domain.GetElementAsNumber(1);
        }
        int width = surface.Width;
        int height = surface.Height;
        double dx = x1 - x0;
        double dy = y1 - y0;
        double lengthSquared = dx * dx + dy * dy;
        PdfMatrix matrix = new PdfMatrix(transform);
        matrix.Invert();
        int[][] bitmap = surface.Bitmap;
        int alphaIndex = 3;
        int redIndex = 2;
        int greenIndex = 1;
        int blueIndex = 0;
        double[] input = new double[1];
        byte[] palette = new byte[1024];
        byte[] rgb = new byte[3];
        for (int i = 0; i < ImageAttribute.nodePosition; ++i)
        {
            input[0] = (t1 - t0) * (double) i / 256.0 + t0;
            double[] components = shading.CalculateColor(input);
            shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, intent);
            palette[4 * i + alphaIndex] = (byte) alpha;
            palette[4 * i + redIndex] = rgb[0];
            palette[4 * i + greenIndex] = rgb[1];
            palette[4 * i + blueIndex] = rgb[2];
        }
        for (int y = 0; y < height; ++y)
        {
            for (int x = 0; x < width; ++x)
            {
                double px = (double) x;
                double py = (double) y;
                matrix.TransformPoint(ref px, ref py);
                int paletteIndex = (int) (((px - x0) * dx + (py - y0) * dy) / lengthSquared * 255.0);
                if (paletteIndex < 0)
                {
                    if (!shading.Extend[0])
                        continue;
                    paletteIndex = 0;
                }
                else if (paletteIndex >= ImageAttribute.nodePosition)
                {
                    if (!shading.Extend[1])
                        continue;
                    paletteIndex = 255;
                }
                Buffer.BlockCopy((Array) palette, paletteIndex * 4, (Array) bitmap[y], x * 4, 4);
            }
        }
    }

    internal static void ProcessControl(
        GraphicShading shading,
        PdfStripRenderingSurface<byte> surface,
        PdfMatrix transform,
        int alpha,
        int intent)
    {
        PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
        if (coords == null || coords.Length < 4)
            return;
        double x0 = coords.GetElementAsNumber(0);
        double y0 = coords.GetElementAsNumber(1);
        double x1 = coords.GetElementAsNumber(2);
        double y1 = coords.GetElementAsNumber(3);
        double t0 = 0.0;
        double t1 = 1.0;
        object obj = shading.CosShading[PdfNames.Domain];
        if (obj is PdfCosArray domain && domain.Length > 1)
        {
            t0 = domain.GetElementAsNumber(0);
            t1 = domain.GetElementAsNumber(1);
        }
        int width = surface.Width;
        int height = surface.Height;
        double dx = x1 - x0;
        double dy = y1 - y0;
        double lengthSquared = dx * dx + dy * dy;
        PdfMatrix matrix = new PdfMatrix(transform);
        matrix.Invert();
        int redIndex = 0;
        int greenIndex = 1;
        int blueIndex = 2;
        int alphaIndex = 3;
        byte[][] bitmap = surface.Bitmap;
        double[] input = new double[1];
        byte[] palette = new byte[1024];
        byte[] rgb = new byte[3];
        for (int i = 0; i < ImageAttribute.nodePosition; ++i)
        {
            input[0] = (t1 - t0) * (double) i / 256.0 + t0;
            double[] components = shading.CalculateColor(input);
            shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, intent);
            palette[4 * i + alphaIndex] = (byte) alpha;
            palette[4 * i + redIndex] = rgb[0];
            palette[4 * i + greenIndex] = rgb[1];
            palette[4 * i + blueIndex] = rgb[2];
        }
        for (int y = 0; y < height; ++y)
        {
            for (int x = 0; x < width; ++x)
            {
                double px = (double) x;
                double py = (double) y;
                matrix.TransformPoint(ref px, ref py);
                int paletteIndex = (int) (((px - x0) * dx + (py - y0) * dy) / lengthSquared * 255.0);
                if (paletteIndex < 0)
                {
                    if (!shading.Extend[0])
                        continue;
                    paletteIndex = 0;
                }
                else if (paletteIndex >= ImageAttribute.nodePosition)
                {
                    if (!shading.Extend[1])
                        continue;
                    paletteIndex = 255;
                }
                Buffer.BlockCopy((Array) palette, paletteIndex * 4, (Array) bitmap[y], x * 4, 4);
            }
        }
    }

    internal static void UpdateSymbol(
        GraphicShading shading,
        PdfStripRenderingSurface<int> surface,
        PdfMatrix transform,
        int alpha,
        int intent)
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
        double t0 = 0.0;
        double t1 = 1.0;
        object obj = shading.CosShading[PdfNames.Domain];
        if (obj is PdfCosArray domain && domain.Length > 1)
        {
            t0 = domain.GetElementAsNumber(0);
            t1 = domain.GetElementAsNumber(1);
        }
        double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
        int width = surface.Width;
        int height = surface.Height;
        PdfMatrix matrix = new PdfMatrix(transform);
        matrix.Invert();
        bool innerCircle = false;
        if (r0 > r1 && (int) Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
            innerCircle = true;
        int redIndex = 2;
        int greenIndex = 1;
        int blueIndex = 0;
        int alphaIndex = 3;
        int[][] bitmap = surface.Bitmap;
        double[] input = new double[1];
        byte[] palette = new byte[1024];
        byte[] rgb = new byte[3];
        for (int i = 0; i < ImageAttribute.nodePosition; ++i)
        {
            input[0] = (t1 - t0) * (double) i / 256.0 + t0;
            double[] components = shading.CalculateColor(input);
            shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, intent);
            palette[4 * i + alphaIndex] = (byte) alpha;
            palette[4 * i + redIndex] = rgb[0];
            palette[4 * i + greenIndex] = rgb[1];
            palette[4 * i + blueIndex] = rgb[2];
        }
        for (int y = 0; y < height; ++y)
        {
            for (int x = 0; x < width; ++x)
            {
                double px = (double) x;
                double py = (double) y;
                matrix.TransformPoint(ref px, ref py);
                double quadB = -2.0 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
                double quadC = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;
                double t;
                if (quadA == 0.0)
                {
                    t = -quadC / quadB;
                }
                else
                {
                    double discriminant = quadB * quadB - 4.0 * quadA * quadC;
                    if (discriminant < 0.0)
                        continue;
                    double root = Math.Sqrt(discriminant);
                    double tLow;
                    double tHigh;
                    if (quadA > 0.0)
                    {
                        tLow = (-quadB - root) / (2.0 * quadA);
                        tHigh = (-quadB + root) / (2.0 * quadA);
                    }
                    else
                    {
                        tHigh = (-quadB - root) / (2.0 * quadA);
                        tLow = (-quadB + root) / (2.0 * quadA);
                    }
                    if (innerCircle)
                    {
                        if (tLow >= 0.0 || shading.Extend[0])
                            t = tLow;
                        else
                            t = tHigh;
                    }
                    else if (tHigh <= 1.0 || shading.Extend[1])
                        t = tHigh;
                    else
                        t = tLow;
                    if (r0 + t * (r1 - r0) < 0.0)
                        continue;
                }
                int paletteIndex = (int) (t * 255.0);
                if (paletteIndex < 0)
                {
                    if (!shading.Extend[0])
                        continue;
                    paletteIndex = 0;
                }
                if (paletteIndex >= ImageAttribute.nodePosition)
                {
                    if (!shading.Extend[1])
                        continue;
                    paletteIndex = 255;
                }
                Buffer.BlockCopy((Array) palette, paletteIndex * 4, (Array) bitmap[y], x * 4, 4);
            }
        }
    }

    internal static void UpdateSymbol(
        GraphicShading shading,
        PdfStripRenderingSurface<byte> surface,
        PdfMatrix transform,
        int alpha,
        int intent)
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
        double t0 = 0.0;
        double t1 = 1.0;
        object obj = shading.CosShading[PdfNames.Domain];
        if (obj is PdfCosArray domain && domain.Length > 1)
        {
            t0 = domain.GetElementAsNumber(0);
            t1 = domain.GetElementAsNumber(1);
        }
        double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
        int width = surface.Width;
        int height = surface.Height;
        PdfMatrix matrix = new PdfMatrix(transform);
        matrix.Invert();
        bool innerCircle = false;
        if (r0 > r1 && (int) Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
            innerCircle = true;
        int redIndex = 0;
        int greenIndex = 1;
        int blueIndex = 2;
        int alphaIndex = 3;
        byte[][] bitmap = surface.Bitmap;
        double[] input = new double[1];
        byte[] palette = new byte[1024];
        byte[] rgb = new byte[3];
        for (int i = 0; i < ImageAttribute.nodePosition; ++i)
        {
            input[0] = (t1 - t0) * (double) i / 256.0 + t0;
            double[] components = shading.CalculateColor(input);
            shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, intent);
            palette[4 * i + alphaIndex] = (byte) alpha;
            palette[4 * i + redIndex] = rgb[0];
            palette[4 * i + greenIndex] = rgb[1];
            palette[4 * i + blueIndex] = rgb[2];
        }
        for (int y = 0; y < height; ++y)
        {
            for (int x = 0; x < width; ++x)
            {
                double px = (double) x;
                double py = (double) y;
                matrix.TransformPoint(ref px, ref py);
                double quadB = -2.0 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
                double quadC = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;
                double t;
                if (quadA == 0.0)
                {
                    t = -quadC / quadB;
                }
                else
                {
                    double discriminant = quadB * quadB - 4.0 * quadA * quadC;
                    if (discriminant < 0.0)
                        continue;
                    double root = Math.Sqrt(discriminant);
                    double tLow;
                    double tHigh;
                    if (quadA > 0.0)
                    {
                        tLow = (-quadB - root) / (2.0 * quadA);
                        tHigh = (-quadB + root) / (2.0 * quadA);
                    }
                    else
                    {
                        tHigh = (-quadB - root) / (2.0 * quadA);
                        tLow = (-quadB + root) / (2.0 * quadA);
                    }
                    if (innerCircle)
                    {
                        if (tLow >= 0.0 || shading.Extend[0])
                            t = tLow;
                        else
                            t = tHigh;
                    }
                    else if (tHigh <= 1.0 || shading.Extend[1])
                        t = tHigh;
                    else
                        t = tLow;
                    if (r0 + t * (r1 - r0) < 0.0)
                        continue;
                }
                int paletteIndex = (int) (t * 255.0);
                if (paletteIndex < 0)
                {
                    if (!shading.Extend[0])
                        continue;
                    paletteIndex = 0;
                }
                if (paletteIndex >= ImageAttribute.nodePosition)
                {
                    if (!shading.Extend[1])
                        continue;
                    paletteIndex = 255;
                }
                Buffer.BlockCopy((Array) palette, paletteIndex * 4, (Array) bitmap[y], x * 4, 4);
            }
        }
    }

    internal static void DisconnectForm(
        GraphicShading shading,
        PdfStripRenderingSurface<int> surface,
        PdfMatrix transform,
        int alpha,
        int intent)
    {
        ActivatorTree reader = new ActivatorTree();
        if (!reader.ResolveImage(shading))
            return;
        MenuSet[] triangle = new MenuSet[3]
        {
            new MenuSet(),
            new MenuSet(),
            new MenuSet()
        };
        while (!reader.RegisterActivator)
        {
            MenuSet vertex = new MenuSet();
            int edgeFlag = reader.ExitClient(vertex, transform, intent);
            if (edgeFlag == 0)
            {
                triangle[0] = vertex;
                for (int index = 1; index < 3; ++index)
                    reader.ExitClient(triangle[index], transform, intent);
            }
            else
            {
                if (edgeFlag == 1)
                    triangle[0] = triangle[1];
                triangle[1] = triangle[2];
                triangle[2] = vertex;
            }
            ImageAttribute.FillTriangle(surface, alpha, triangle);
        }
    }

    internal static void DisconnectForm(
        GraphicShading shading,
        PdfStripRenderingSurface<byte> surface,
        PdfMatrix transform,
        int alpha,
        int intent)
    {
        ActivatorTree reader = new ActivatorTree();
        if (!reader.ResolveImage(shading))
            return;
        MenuSet[] triangle = new MenuSet[3]
        {
            new MenuSet(),
            new MenuSet(),
            new MenuSet()
        };
        while (!reader.RegisterActivator)
        {
            MenuSet vertex = new MenuSet();
            int edgeFlag = reader.ExitClient(vertex, transform, intent);
            if (edgeFlag == 0)
            {
                triangle[0] = vertex;
                for (int index = 1; index < 3; ++index)
                    reader.ExitClient(triangle[index], transform, intent);
            }
            else
            {
                if (edgeFlag == 1)
                    triangle[0] = triangle[1];
                triangle[1] = triangle[2];
                triangle[2] = vertex;
            }
            ImageAttribute.FillTriangle(surface, alpha, triangle);
        }
    }

    internal static void BuildPlugin(
        GraphicShading shading,
        PdfStripRenderingSurface<int> surface,
        PdfMatrix transform,
        int alpha,
        int intent)
    {
        int verticesPerRow = (int) shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
        if (verticesPerRow < 2)
            return;
        ActivatorTree reader = new ActivatorTree();
        if (!reader.ResolveImage(shading))
            return;
        MenuSet[] rows = new MenuSet[verticesPerRow * 2];
        for (int index = 0; index < rows.Length; ++index)
            rows[index] = new MenuSet();
        if (!reader.CleanToolbox(rows, 0, verticesPerRow, transform, intent))
            return;
        int currentRow = 0;
        while (true)
        {
            int currentOffset = currentRow * verticesPerRow;
            int nextOffset = (1 - currentRow) * verticesPerRow;
            if (reader.CleanToolbox(rows, nextOffset, verticesPerRow, transform, intent))
            {
                MenuSet[] triangle = new MenuSet[3];
                for (int index = 1; index < verticesPerRow; ++index)
                {
                    triangle[0] = rows[currentOffset + index];
                    triangle[1] = rows[nextOffset + index - 1];
                    triangle[2] = rows[currentOffset + index - 1];
                    ImageAttribute.FillTriangle(surface, alpha, triangle);
                    triangle[2] = rows[nextOffset + index];
                    ImageAttribute.FillTriangle(surface, alpha, triangle);
                }
                currentRow = 1 - currentRow;
            }
            else
                break;
        }
    }

    internal static void BuildPlugin(
        GraphicShading shading,
        PdfStripRenderingSurface<byte> surface,
        PdfMatrix transform,
        int alpha,
        int intent)
    {
        int verticesPerRow = (int) shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
        if (verticesPerRow < 2)
            return;
        ActivatorTree reader = new ActivatorTree();
        if (!reader.ResolveImage(shading))
            return;
        MenuSet[] rows = new MenuSet[verticesPerRow * 2];
        for (int index = 0; index < rows.Length; ++index)
            rows[index] = new MenuSet();
        if (!reader.CleanToolbox(rows, 0, verticesPerRow, transform, intent))
            return;
        int currentRow = 0;
        while (true)
        {
            int currentOffset = currentRow * verticesPerRow;
            int nextOffset = (1 - currentRow) * verticesPerRow;
            if (reader.CleanToolbox(rows, nextOffset, verticesPerRow, transform, intent))
            {
                MenuSet[] triangle = new MenuSet[3];
                for (int index = 1; index < verticesPerRow; ++index)
                {
                    triangle[0] = rows[currentOffset + index];
                    triangle[1] = rows[nextOffset + index - 1];
                    triangle[2] = rows[currentOffset + index - 1];
                    ImageAttribute.FillTriangle(surface, alpha, triangle);
                    triangle[2] = rows[nextOffset + index];
                    ImageAttribute.FillTriangle(surface, alpha, triangle);
                }
                currentRow = 1 - currentRow;
            }
            else
                break;
        }
    }

    private static void FillTriangle(
        PdfStripRenderingSurface<int> surface,
        int alpha,
        MenuSet[] triangle)
    {
        double minY = triangle[0].childLog;
        double maxY = triangle[0].childLog;
        for (int index = 1; index < 3; ++index)
        {
            if (minY > triangle[index].childLog)
                minY = triangle[index].childLog;
            if (maxY < triangle[index].childLog)
                maxY = triangle[index].childLog;
        }
        if (minY == maxY)
            return;
        int firstRow = (int) Math.Floor(minY);
        int lastRow = (int) Math.Ceiling(maxY);
        if (firstRow < 0)
            firstRow = 0;
        int width = surface.Width;
        int height = surface.Height;
        byte[] pixel = new byte[4];
        double[] edgeX = new double[3];
        double[] edgeRed = new double[3];
        double[] edgeGreen = new double[3];
        double[] edgeBlue = new double[3];
        int redIndex = 2;
        int greenIndex = 1;
        int blueIndex = 0;
        int alphaIndex = 3;
        int[][] bitmap = surface.Bitmap;
        pixel[alphaIndex] = (byte) alpha;
        if (lastRow >= height)
            lastRow = height - 1;
        for (int y = firstRow; y <= lastRow; ++y)
        {
            int hits = 0;
            for (int index = 0; index < 3; ++index)
            {
                MenuSet start = triangle[index];
                MenuSet end = triangle[(index + 1) % 3];
                if (ImageAttribute.IntersectEdge(y, start.nodePosition, start.childLog, end.nodePosition, end.childLog, ref edgeX[hits]))
                {
                    edgeRed[hits] = start.childMessage + (end.childMessage - start.childMessage) * ((double) y - start.childLog) / (end.childLog - start.childLog);
                    edgeGreen[hits] = (double) start.versionDisposed + (double) (end.versionDisposed - start.versionDisposed) * ((double) y - start.childLog) / (end.childLog - start.childLog);
                    edgeBlue[hits] = (double) start.urlCount + ((double) end.urlCount - (double) start.urlCount) * ((double) y - start.childLog) / (end.childLog - start.childLog);
                    ++hits;
                }
            }
            if (hits == 2)
            {
                int spanStart;
                int spanEnd;
                int left;
                int right;
                if (edgeX[0] < edgeX[1])
                {
                    spanStart = (int) Math.Floor(edgeX[0]);
                    spanEnd = (int) Math.Ceiling(edgeX[1]);
                    left = 0;
                    right = 1;
                }
                else
                {
                    spanStart = (int) Math.Floor(edgeX[1]);
                    spanEnd = (int) Math.Ceiling(edgeX[0]);
                    left = 1;
                    right = 0;
                }
                int from = spanStart;
                int to = spanEnd;
                if (from < 0)
                    from = 0;
                if (to > width)
                    to = width;
                double stepRed = (edgeRed[right] - edgeRed[left]) / (double) (spanEnd - spanStart);
                double stepGreen = (edgeGreen[right] - edgeGreen[left]) / (double) (spanEnd - spanStart);
                double stepBlue = (edgeBlue[right] - edgeBlue[left]) / (double) (spanEnd - spanStart);
                double red = edgeRed[left] + (double) (from - spanStart) * stepRed;
                double green = edgeGreen[left] + (double) (from - spanStart) * stepGreen;
                double blue = edgeBlue[left] + (double) (from - spanStart) * stepBlue;
                for (int x = from; x < to; ++x)
                {
                    red += stepRed;
                    green += stepGreen;
                    blue += stepBlue;
                    pixel[redIndex] = (byte) (red * 255.0 + 0.5);
                    pixel[greenIndex] = (byte) (green * 255.0 + 0.5);
                    pixel[blueIndex] = (byte) (blue * 255.0 + 0.5);
                    Buffer.BlockCopy((Array) pixel, 0, (Array) bitmap[y], x * 4, 4);
                }
            }
        }
    }

    private static void FillTriangle(
        PdfStripRenderingSurface<byte> surface,
        int alpha,
        MenuSet[] triangle)
    {
        double minY = triangle[0].childLog;
        double maxY = triangle[0].childLog;
        for (int index = 1; index < 3; ++index)
        {
            if (minY > triangle[index].childLog)
                minY = triangle[index].childLog;
            if (maxY < triangle[index].childLog)
                maxY = triangle[index].childLog;
        }
        if (minY == maxY)
            return;
        int firstRow = (int) Math.Floor(minY);
        int lastRow = (int) Math.Ceiling(maxY);
        if (firstRow < 0)
            firstRow = 0;
        int width = surface.Width;
        int height = surface.Height;
        byte[] pixel = new byte[4];
        double[] edgeX = new double[3];
        double[] edgeRed = new double[3];
        double[] edgeGreen = new double[3];
        double[] edgeBlue = new double[3];
        int redIndex = 0;
        int greenIndex = 1;
        int blueIndex = 2;
        int alphaIndex = 3;
        byte[][] bitmap = surface.Bitmap;
        pixel[alphaIndex] = (byte) alpha;
        if (lastRow >= height)
            lastRow = height - 1;
        for (int y = firstRow; y <= lastRow; ++y)
        {
            int hits = 0;
            for (int index = 0; index < 3; ++index)
            {
                MenuSet start = triangle[index];
                MenuSet end = triangle[(index + 1) % 3];
                if (ImageAttribute.IntersectEdge(y, start.nodePosition, start.childLog, end.nodePosition, end.childLog, ref edgeX[hits]))
                {
                    edgeRed[hits] = start.childMessage + (end.childMessage - start.childMessage) * ((double) y - start.childLog) / (end.childLog - start.childLog);
                    edgeGreen[hits] = (double) start.versionDisposed + (double) (end.versionDisposed - start.versionDisposed) * ((double) y - start.childLog) / (end.childLog - start.childLog);
                    edgeBlue[hits] = (double) start.urlCount + ((double) end.urlCount - (double) start.urlCount) * ((double) y - start.childLog) / (end.childLog - start.childLog);
                    ++hits;
                }
            }
            if (hits == 2)
            {
                int spanStart;
                int spanEnd;
                int left;
                int right;
                if (edgeX[0] < edgeX[1])
                {
                    spanStart = (int) Math.Floor(edgeX[0]);
                    spanEnd = (int) Math.Ceiling(edgeX[1]);
                    left = 0;
                    right = 1;
                }
                else
                {
                    spanStart = (int) Math.Floor(edgeX[1]);
                    spanEnd = (int) Math.Ceiling(edgeX[0]);
                    left = 1;
                    right = 0;
                }
                int from = spanStart;
                int to = spanEnd;
                if (from < 0)
                    from = 0;
                if (to > width)
                    to = width;
                double stepRed = (edgeRed[right] - edgeRed[left]) / (double) (spanEnd - spanStart);
                double stepGreen = (edgeGreen[right] - edgeGreen[left]) / (double) (spanEnd - spanStart);
                double stepBlue = (edgeBlue[right] - edgeBlue[left]) / (double) (spanEnd - spanStart);
                double red = edgeRed[left] + (double) (from - spanStart) * stepRed;
                double green = edgeGreen[left] + (double) (from - spanStart) * stepGreen;
                double blue = edgeBlue[left] + (double) (from - spanStart) * stepBlue;
                for (int x = from; x < to; ++x)
                {
                    red += stepRed;
                    green += stepGreen;
                    blue += stepBlue;
                    pixel[redIndex] = (byte) (red * 255.0 + 0.5);
                    pixel[greenIndex] = (byte) (green * 255.0 + 0.5);
                    pixel[blueIndex] = (byte) (blue * 255.0 + 0.5);
                    Buffer.BlockCopy((Array) pixel, 0, (Array) bitmap[y], x * 4, 4);
                }
            }
        }
    }

    internal static void UpdateDomain(
        GraphicShading shading,
        PdfRenderingSurface surface,
        PdfMatrix transform,
        int alpha,
        int intent)
    {
        PdfMatrix matrix = ImageAttribute.GetPixelToShadingMatrix(shading, transform);
        if (matrix == null)
            return;
        PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
        if (domain.Length < 4)
            return;
        double xMin = domain.GetElementAsNumber(0);
        double xMax = domain.GetElementAsNumber(1);
        double yMin = domain.GetElementAsNumber(2);
        double yMax = domain.GetElementAsNumber(3);
        int width = surface.Width;
        int height = surface.Height;
        double[] point = new double[2];
        byte[] rgba = new byte[4];
        rgba[3] = (byte) alpha;
        if (surface is PdfIntRenderingSurface intSurface)
        {
            int[] bitmap = intSurface.Bitmap;
            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; ++x)
                {
                    double px = (double) x;
                    double py = (double) y;
                    matrix.TransformPoint(ref px, ref py);
                    if (px >= xMin && px <= xMax && py >= yMin && py <= yMax)
                    {
                        point[0] = px;
                        point[1] = py;
                        double[] components = shading.CalculateColor(point);
                        shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, intent);
                        bitmap[y * width + x] = (alpha << 24) + ((int) rgba[0] << 16) + ((int) rgba[1] << 8) + (int) rgba[2];
                    }
                }
            }
        }
        else
        {
            if (!(surface is PdfByteRenderingSurface byteSurface))
                return;
            byte[] bitmap = byteSurface.Bitmap;
            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; ++x)
                {
                    double px = (double) x;
                    double py = (double) y;
                    matrix.TransformPoint(ref px, ref py);
                    if (px >= xMin && px <= xMax && py >= yMin && py <= yMax)
                    {
                        point[0] = px;
                        point[1] = py;
                        double[] components = shading.CalculateColor(point);
                        shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, intent);
                        Buffer.BlockCopy((Array) rgba, 0, (Array) bitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }
    }

    internal static void ProcessControl(
        GraphicShading shading,
        PdfRenderingSurface surface,
        PdfMatrix transform,
        int alpha,
        int intent)
    {
        PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
        if (coords == null || coords.Length < 4)
            return;
        double x0 = coords.GetElementAsNumber(0);
        double y0 = coords.GetElementAsNumber(1);
        double x1 = coords.GetElementAsNumber(2);
        double y1 = coords.GetElementAsNumber(3);
        double t0 = 0.0;
        double t1 = 1.0;
        object obj = shading.CosShading[PdfNames.Domain];
        if (obj is PdfCosArray domain && domain.Length > 1)
        {
            t0 = domain.GetElementAsNumber(0);
            t1 = domain.GetElementAsNumber(1);
        }
        int width = surface.Width;
        int height = surface.Height;
        double dx = x1 - x0;
        double dy = y1 - y0;
        double lengthSquared = dx * dx + dy * dy;
        PdfMatrix matrix = new PdfMatrix(transform);
        matrix.Invert();
        Array bitmap = (Array) null;
        int redIndex = 0;
        int greenIndex = 0;
        int blueIndex = 0;
        int alphaIndex = 0;
        if (surface is PdfIntRenderingSurface intSurface)
        {
            bitmap = (Array) intSurface.Bitmap;
            alphaIndex = 3;
            redIndex = 2;
            greenIndex = 1;
            blueIndex = 0;
        }
        else if (surface is PdfByteRenderingSurface byteSurface)
        {
            redIndex = 0;
            greenIndex = 1;
            blueIndex = 2;
            alphaIndex = 3;
            bitmap = (Array) byteSurface.Bitmap;
        }
        if (bitmap == null)
            return;
        double[] input = new double[1];
        byte[] palette = new byte[1024];
        byte[] rgb = new byte[3];
        for (int i = 0; i < ImageAttribute.nodePosition; ++i)
        {
            input[0] = (t1 - t0) * (double) i / 256.0 + t0;
            double[] components = shading.CalculateColor(input);
            shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, intent);
            palette[4 * i + alphaIndex] = (byte) alpha;
            palette[4 * i + redIndex] = rgb[0];
            palette[4 * i + greenIndex] = rgb[1];
            palette[4 * i + blueIndex] = rgb[2];
        }
        for (int y = 0; y < height; ++y)
        {
            for (int x = 0; x < width; ++x)
            {
                double px = (double) x;
                double py = (double) y;
                matrix.TransformPoint(ref px, ref py);
                int paletteIndex = (int) (((px - x0) * dx + (py - y0) * dy) / lengthSquared * 255.0);
                if (paletteIndex < 0)
                {
                    if (!shading.Extend[0])
                        continue;
                    paletteIndex = 0;
                }
                else if (paletteIndex >= ImageAttribute.nodePosition)
                {
                    if (!shading.Extend[1])
                        continue;
                    paletteIndex = 255;
                }
                Buffer.BlockCopy((Array) palette, paletteIndex * 4, bitmap, (y * width + x) * 4, 4);
            }
        }
    }

    internal static void UpdateSymbol(
        GraphicShading shading,
        PdfRenderingSurface surface,
        PdfMatrix transform,
        int alpha,
        int intent)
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
        double t0 = 0.0;
        double t1 = 1.0;
        object obj = shading.CosShading[PdfNames.Domain];
        if (obj is PdfCosArray domain && domain.Length > 1)
        {
            t0 = domain.GetElementAsNumber(0);
            t1 = domain.GetElementAsNumber(1);
        }
        double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
        int width = surface.Width;
        int height = surface.Height;
        PdfMatrix matrix = new PdfMatrix(transform);
        matrix.Invert();
        bool innerCircle = false;
        if (r0 > r1 && (int) Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
            innerCircle = true;
        Array bitmap = (Array) null;
        int redIndex = 0;
        int greenIndex = 0;
        int blueIndex = 0;
        int alphaIndex = 0;
        if (surface is PdfIntRenderingSurface intSurface)
        {
            bitmap = (Array) intSurface.Bitmap;
            alphaIndex = 3;
            redIndex = 2;
            greenIndex = 1;
            blueIndex = 0;
        }
        else if (surface is PdfByteRenderingSurface byteSurface)
        {
            redIndex = 0;
            greenIndex = 1;
            blueIndex = 2;
            alphaIndex = 3;
            bitmap = (Array) byteSurface.Bitmap;
        }
        if (bitmap == null)
            return;
        double[] input = new double[1];
        byte[] palette = new byte[1024];
        byte[] rgb = new byte[3];
        for (int i = 0; i < ImageAttribute.nodePosition; ++i)
        {
            input[0] = (t1 - t0) * (double) i / 256.0 + t0;
            double[] components = shading.CalculateColor(input);
            shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, intent);
            palette[4 * i + alphaIndex] = (byte) alpha;
            palette[4 * i + redIndex] = rgb[0];
            palette[4 * i + greenIndex] = rgb[1];
            palette[4 * i + blueIndex] = rgb[2];
        }
        for (int y = 0; y < height; ++y)
        {
            for (int x = 0; x < width; ++x)
            {
                double px = (double) x;
                double py = (double) y;
                matrix.TransformPoint(ref px, ref py);
                double quadB = -2.0 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
                double quadC = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;
                double t;
                if (quadA == 0.0)
                {
                    t = -quadC / quadB;
                }
                else
                {
                    double discriminant = quadB * quadB - 4.0 * quadA * quadC;
                    if (discriminant < 0.0)
                        continue;
                    double root = Math.Sqrt(discriminant);
                    double tLow;
                    double tHigh;
                    if (quadA > 0.0)
                    {
                        tLow = (-quadB - root) / (2.0 * quadA);
                        tHigh = (-quadB + root) / (2.0 * quadA);
                    }
                    else
                    {
                        tHigh = (-quadB - root) / (2.0 * quadA);
                        tLow = (-quadB + root) / (2.0 * quadA);
                    }
                    if (innerCircle)
                    {
                        if (tLow >= 0.0 || shading.Extend[0])
                            t = tLow;
                        else
                            t = tHigh;
                    }
                    else if (tHigh <= 1.0 || shading.Extend[1])
                        t = tHigh;
                    else
                        t = tLow;
                    if (r0 + t * (r1 - r0) < 0.0)
                        continue;
                }
                int paletteIndex = (int) (t * 255.0);
                if (paletteIndex < 0)
                {
                    if (!shading.Extend[0])
                        continue;
                    paletteIndex = 0;
                }
                if (paletteIndex >= ImageAttribute.nodePosition)
                {
                    if (!shading.Extend[1])
                        continue;
                    paletteIndex = 255;
                }
                Buffer.BlockCopy((Array) palette, paletteIndex * 4, bitmap, (y * width + x) * 4, 4);
            }
        }
    }

    internal static void DisconnectForm(
        GraphicShading shading,
        PdfRenderingSurface surface,
        PdfMatrix transform,
        int alpha,
        int intent)
    {
        ActivatorTree reader = new ActivatorTree();
        if (!reader.ResolveImage(shading))
            return;
        MenuSet[] triangle = new MenuSet[3]
        {
            new MenuSet(),
            new MenuSet(),
            new MenuSet()
        };
        while (!reader.RegisterActivator)
        {
            MenuSet vertex = new MenuSet();
            int edgeFlag = reader.ExitClient(vertex, transform, intent);
            if (edgeFlag == 0)
            {
                triangle[0] = vertex;
                for (int index = 1; index < 3; ++index)
                    reader.ExitClient(triangle[index], transform, intent);
            }
            else
            {
                if (edgeFlag == 1)
                    triangle[0] = triangle[1];
                triangle[1] = triangle[2];
                triangle[2] = vertex;
            }
            ImageAttribute.FillTriangle(surface, alpha, triangle);
        }
    }

    internal static void BuildPlugin(
        GraphicShading shading,
        PdfRenderingSurface surface,
        PdfMatrix transform,
        int alpha,
        int intent)
    {
        int verticesPerRow = (int) shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
        if (verticesPerRow < 2)
            return;
        ActivatorTree reader = new ActivatorTree();
        if (!reader.ResolveImage(shading))
            return;
        MenuSet[] rows = new MenuSet[verticesPerRow * 2];
        for (int index = 0; index < rows.Length; ++index)
            rows[index] = new MenuSet();
        if (!reader.CleanToolbox(rows, 0, verticesPerRow, transform, intent))
            return;
        int currentRow = 0;
        while (true)
        {
            int currentOffset = currentRow * verticesPerRow;
            int nextOffset = (1 - currentRow) * verticesPerRow;
            if (reader.CleanToolbox(rows, nextOffset, verticesPerRow, transform, intent))
            {
                MenuSet[] triangle = new MenuSet[3];
                for (int index = 1; index < verticesPerRow; ++index)
                {
                    triangle[0] = rows[currentOffset + index];
                    triangle[1] = rows[nextOffset + index - 1];
                    triangle[2] = rows[currentOffset + index - 1];
                    ImageAttribute.FillTriangle(surface, alpha, triangle);
                    triangle[2] = rows[nextOffset + index];
                    ImageAttribute.FillTriangle(surface, alpha, triangle);
                }
                currentRow = 1 - currentRow;
            }
            else
                break;
        }
    }

    private static void FillTriangle(
        PdfRenderingSurface surface,
        int alpha,
        MenuSet[] triangle)
    {
        double minY = triangle[0].childLog;
        double maxY = triangle[0].childLog;
        for (int index = 1; index < 3; ++index)
        {
            if (minY > triangle[index].childLog)
                minY = triangle[index].childLog;
            if (maxY < triangle[index].childLog)
                maxY = triangle[index].childLog;
        }
        if (minY == maxY)
            return;
        int firstRow = (int) Math.Floor(minY);
        int lastRow = (int) Math.Ceiling(maxY);
        if (firstRow < 0)
            firstRow = 0;
        int width = surface.Width;
        int height = surface.Height;
        byte[] pixel = new byte[4];
        double[] edgeX = new double[3];
        double[] edgeRed = new double[3];
        double[] edgeGreen = new double[3];
        double[] edgeBlue = new double[3];
        Array bitmap = (Array) null;
        int redIndex = 0;
        int greenIndex = 0;
        int blueIndex = 0;
        int alphaIndex = 0;
        if (surface is PdfIntRenderingSurface intSurface)
        {
            bitmap = (Array) intSurface.Bitmap;
            alphaIndex = 3;
            redIndex = 2;
            greenIndex = 1;
            blueIndex = 0;
        }
        else if (surface is PdfByteRenderingSurface byteSurface)
        {
            redIndex = 0;
            greenIndex = 1;
            blueIndex = 2;
            alphaIndex = 3;
            bitmap = (Array) byteSurface.Bitmap;
        }
        pixel[alphaIndex] = (byte) alpha;
        if (lastRow >= height)
            lastRow = height - 1;
        for (int y = firstRow; y <= lastRow; ++y)
        {
            int hits = 0;
            for (int index = 0; index < 3; ++index)
            {
                MenuSet start = triangle[index];
                MenuSet end = triangle[(index + 1) % 3];
                if (ImageAttribute.IntersectEdge(y, start.nodePosition, start.childLog, end.nodePosition, end.childLog, ref edgeX[hits]))
                {
                    edgeRed[hits] = start.childMessage + (end.childMessage - start.childMessage) * ((double) y - start.childLog) / (end.childLog - start.childLog);
                    edgeGreen[hits] = (double) start.versionDisposed + (double) (end.versionDisposed - start.versionDisposed) * ((double) y - start.childLog) / (end.childLog - start.childLog);
                    edgeBlue[hits] = (double) start.urlCount + ((double) end.urlCount - (double) start.urlCount) * ((double) y - start.childLog) / (end.childLog - start.childLog);
                    ++hits;
                }
            }
            if (hits == 2)
            {
                int spanStart;
                int spanEnd;
                int left;
                int right;
                if (edgeX[0] < edgeX[1])
                {
                    spanStart = (int) Math.Floor(edgeX[0]);
                    spanEnd = (int) Math.Ceiling(edgeX[1]);
                    left = 0;
                    right = 1;
                }
                else
                {
                    spanStart = (int) Math.Floor(edgeX[1]);
                    spanEnd = (int) Math.Ceiling(edgeX[0]);
                    left = 1;
                    right = 0;
                }
                int from = spanStart;
                int to = spanEnd;
                if (from < 0)
                    from = 0;
                if (to > width)
                    to = width;
                double stepRed = (edgeRed[right] - edgeRed[left]) / (double) (spanEnd - spanStart);
                double stepGreen = (edgeGreen[right] - edgeGreen[left]) / (double) (spanEnd - spanStart);
                double stepBlue = (edgeBlue[right] - edgeBlue[left]) / (double) (spanEnd - spanStart);
                double red = edgeRed[left] + (double) (from - spanStart) * stepRed;
                double green = edgeGreen[left] + (double) (from - spanStart) * stepGreen;
                double blue = edgeBlue[left] + (double) (from - spanStart) * stepBlue;
                for (int x = from; x < to; ++x)
                {
                    red += stepRed;
                    green += stepGreen;
                    blue += stepBlue;
                    pixel[redIndex] = (byte) (red * 255.0 + 0.5);
                    pixel[greenIndex] = (byte) (green * 255.0 + 0.5);
                    pixel[blueIndex] = (byte) (blue * 255.0 + 0.5);
                    Buffer.BlockCopy((Array) pixel, 0, bitmap, (y * width + x) * 4, 4);
                }
            }
        }
    }
}
