using SkiaSharp;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System;

namespace Mivoza.Graphics.Uwp.Skia
{
    internal class ProcessTable
    {
        internal const int optionsList = 256;

        private static PdfMatrix GetShadingSpaceMatrix(
          GraphicShading shading,
          PdfMatrix matrix)
        {
            PdfMatrix shadingMatrix = new PdfMatrix();
            MivaFen.Core.Cos.PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as MivaFen.Core.Cos.PdfCosArray;
            if (matrixArray != null)
            {
                shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
            }
            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();
            PdfMatrix inverseShadingMatrix = new PdfMatrix(shadingMatrix);
            inverseShadingMatrix.Invert();
            inverseMatrix.Multiply(inverseShadingMatrix, true);
            return inverseMatrix;
        }

        private static bool IntersectEdge(
          int scanY,
          double x1,
          double y1,
          double x2,
          double y2,
          ref double intersectionX)
        {
            if (y1 == y2)
            {
                return false;
            }
            if (y1 < y2)
            {
                if (scanY < y1 || scanY >= y2)
                    return false;
            }
            else if (scanY < y2 || scanY >= y1)
                return false;
            intersectionX = x1 + (x2 - x1) * (scanY - y1) / (y2 - y1);
            return true;
        }

        internal static void RemoveStore(
          GraphicShading shading,
          PdfStripRenderingSurface<int> surface,
          PdfMatrix matrix,
          int alpha,
          int conversionMode)
        {
            PdfMatrix inverseMatrix = GetShadingSpaceMatrix(shading, matrix);
            if (inverseMatrix == null)
            {
                return;
            }
            MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray ?? new MivaFen.Core.Cos.PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }
            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);
            int width = surface.Width;
            int height = surface.Height;
            double[] point = new double[2];
            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;
            int[][] bitmap = surface.Bitmap;
            for (int row = 0; row < height; ++row)
            {
                for (int column = 0; column < width; ++column)
                {
                    double x = column;
                    double y = row;
                    inverseMatrix.TransformPoint(ref x, ref y);
                    if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
                    {
                        point[0] = x;
                        point[1] = y;
                        double[] color = shading.CalculateColor(point);
                        shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);
                        bitmap[row][column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                    }
                }
            }
        }

        internal static void RemoveStore(
          GraphicShading shading,
          PdfStripRenderingSurface<byte> surface,
          PdfMatrix matrix,
          int alpha,
          int conversionMode)
        {
            PdfMatrix inverseMatrix = GetShadingSpaceMatrix(shading, matrix);
            if (inverseMatrix == null)
            {
                return;
            }
            MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray ?? new MivaFen.Core.Cos.PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }
            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);
            int width = surface.Width;
            int height = surface.Height;
            double[] point = new double[2];
            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;
            byte[][] bitmap = surface.Bitmap;
            for (int row = 0; row < height; ++row)
            {
                for (int column = 0; column < width; ++column)
                {
                    double x = column;
                    double y = row;
                    inverseMatrix.TransformPoint(ref x, ref y);
                    if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
                    {
                        point[0] = x;
                        point[1] = y;
                        double[] color = shading.CalculateColor(point);
                        shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);
                        Buffer.BlockCopy(rgba, 0, bitmap[row], column << 2, 4);
                    }
                }
            }
        }

        internal static void PublishEditor(
          GraphicShading shading,
          PdfStripRenderingSurface<int> surface,
          PdfMatrix matrix,
          int alpha,
          int conversionMode)
        {
            MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }
            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);
            double domainStart = 0.0;
            double domainEnd = 1.0;
            MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                domainStart = domain.GetElementAsNumber(0);
                domainEnd = domain.GetElementAsNumber(1);
            }
            int width = surface.Width;
            int height = surface.Height;
            double dx = x1 - x0;
            double dy = y1 - y0;
            double lengthSquared = dx * dx + dy * dy;
            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();
            int[][] bitmap = surface.Bitmap;
            int alphaOffset = 3;
            int redOffset = 2;
            int greenOffset = 1;
            int blueOffset = 0;
            double[] input = new double[1];
            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];
            for (int index = 0; index < 256; ++index)
            {
                input[0] = (domainEnd - domainStart) * index / 256.0 + domainStart;
                double[] color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
                colorTable[4 * index + alphaOffset] = (byte)alpha;
                colorTable[4 * index + redOffset] = rgb[0];
                colorTable[4 * index + greenOffset] = rgb[1];
                colorTable[4 * index + blueOffset] = rgb[2];
            }
            for (int row = 0; row < height; ++row)
            {
                for (int column = 0; column < width; ++column)
                {
                    double x = column;
                    double y = row;
                    inverseMatrix.TransformPoint(ref x, ref y);
                    int colorIndex = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255.0);
                    if (colorIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        colorIndex = 0;
                    }
                    else if (colorIndex >= 256)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        colorIndex = 255;
                    }
                    Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        internal static void PublishEditor(
          GraphicShading shading,
          PdfStripRenderingSurface<byte> surface,
          PdfMatrix matrix,
          int alpha,
          int conversionMode)
        {
            MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }
            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);
            double domainStart = 0.0;
            double domainEnd = 1.0;
            MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                domainStart = domain.GetElementAsNumber(0);
                domainEnd = domain.GetElementAsNumber(1);
            }
            int width = surface.Width;
            int height = surface.Height;
            double dx = x1 - x0;
            double dy = y1 - y0;
            double lengthSquared = dx * dx + dy * dy;
            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();
            int redOffset = 0;
            int greenOffset = 1;
            int blueOffset = 2;
            int alphaOffset = 3;
            byte[][] bitmap = surface.Bitmap;
            double[] input = new double[1];
            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];
            for (int index = 0; index < 256; ++index)
            {
                input[0] = (domainEnd - domainStart) * index / 256.0 + domainStart;
                double[] color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
                colorTable[4 * index + alphaOffset] = (byte)alpha;
                colorTable[4 * index + redOffset] = rgb[0];
                colorTable[4 * index + greenOffset] = rgb[1];
                colorTable[4 * index + blueOffset] = rgb[2];
            }
            for (int row = 0; row < height; ++row)
            {
                for (int column = 0; column < width; ++column)
                {
                    double x = column;
                    double y = row;
                    inverseMatrix.TransformPoint(ref x, ref y);
                    int colorIndex = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255.0);
                    if (colorIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        colorIndex = 0;
                    }
                    else if (colorIndex >= 256)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        colorIndex = 255;
                    }
                    Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        internal static void TestComponent(
          GraphicShading shading,
          PdfStripRenderingSurface<int> surface,
          PdfMatrix matrix,
          int alpha,
          int conversionMode)
        {
            MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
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
            double domainStart = 0.0;
            double domainEnd = 1.0;
            MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                domainStart = domain.GetElementAsNumber(0);
                domainEnd = domain.GetElementAsNumber(1);
            }
            double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();
            bool endCircleInside = false;
            if (r0 > r1 && Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
            {
                endCircleInside = true;
            }
            int[][] bitmap = surface.Bitmap;
            int redOffset = 2;
            int greenOffset = 1;
            int blueOffset = 0;
            int alphaOffset = 3;
            double[] input = new double[1];
            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];
            for (int index = 0; index < 256; ++index)
            {
                input[0] = (domainEnd - domainStart) * index / 256.0 + domainStart;
                double[] color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
                colorTable[4 * index + alphaOffset] = (byte)alpha;
                colorTable[4 * index + redOffset] = rgb[0];
                colorTable[4 * index + greenOffset] = rgb[1];
                colorTable[4 * index + blueOffset] = rgb[2];
            }
            for (int row = 0; row < height; ++row)
            {
                for (int column = 0; column < width; ++column)
                {
                    double x = column;
                    double y = row;
                    inverseMatrix.TransformPoint(ref x, ref y);
                    double quadraticB = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double quadraticC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
                    double t;
                    if (quadraticA == 0.0)
                    {
                        t = -quadraticC / quadraticB;
                    }
                    else
                    {
                        double discriminant = quadraticB * quadraticB - 4.0 * quadraticA * quadraticC;
                        if (discriminant < 0.0)
                        {
                            continue;
                        }
                        double root = Math.Sqrt(discriminant);
                        double smallerT;
                        double largerT;
                        if (quadraticA > 0.0)
                        {
                            smallerT = (-quadraticB - root) / (2.0 * quadraticA);
                            largerT = (-quadraticB + root) / (2.0 * quadraticA);
                        }
                        else
                        {
                            largerT = (-quadraticB - root) / (2.0 * quadraticA);
                            smallerT = (-quadraticB + root) / (2.0 * quadraticA);
                        }
                        t = !endCircleInside ? (largerT <= 1.0 || shading.Extend[1] ? largerT : smallerT) : (smallerT >= 0.0 || shading.Extend[0] ? smallerT : largerT);
                        if (r0 + t * (r1 - r0) < 0.0)
                            continue;
                    }
                    int colorIndex = (int)(t * 255.0);
                    if (colorIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        colorIndex = 0;
                    }
                    else if (colorIndex >= 256)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        colorIndex = 255;
                    }
                    Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        internal static void TestComponent(
          GraphicShading shading,
          PdfStripRenderingSurface<byte> surface,
          PdfMatrix matrix,
          int alpha,
          int conversionMode)
        {
            MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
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
            double domainStart = 0.0;
            double domainEnd = 1.0;
            MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                domainStart = domain.GetElementAsNumber(0);
                domainEnd = domain.GetElementAsNumber(1);
            }
            double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();
            bool endCircleInside = false;
            if (r0 > r1 && Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
            {
                endCircleInside = true;
            }
            int redOffset = 0;
            int greenOffset = 1;
            int blueOffset = 2;
            int alphaOffset = 3;
            byte[][] bitmap = surface.Bitmap;
            double[] input = new double[1];
            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];
            for (int index = 0; index < 256; ++index)
            {
                input[0] = (domainEnd - domainStart) * index / 256.0 + domainStart;
                double[] color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
                colorTable[4 * index + alphaOffset] = (byte)alpha;
                colorTable[4 * index + redOffset] = rgb[0];
                colorTable[4 * index + greenOffset] = rgb[1];
                colorTable[4 * index + blueOffset] = rgb[2];
            }
            for (int row = 0; row < height; ++row)
            {
                for (int column = 0; column < width; ++column)
                {
                    double x = column;
                    double y = row;
                    inverseMatrix.TransformPoint(ref x, ref y);
                    double quadraticB = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double quadraticC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
                    double t;
                    if (quadraticA == 0.0)
                    {
                        t = -quadraticC / quadraticB;
                    }
                    else
                    {
                        double discriminant = quadraticB * quadraticB - 4.0 * quadraticA * quadraticC;
                        if (discriminant < 0.0)
                        {
                            continue;
                        }
                        double root = Math.Sqrt(discriminant);
                        double smallerT;
                        double largerT;
                        if (quadraticA > 0.0)
                        {
                            smallerT = (-quadraticB - root) / (2.0 * quadraticA);
                            largerT = (-quadraticB + root) / (2.0 * quadraticA);
                        }
                        else
                        {
                            largerT = (-quadraticB - root) / (2.0 * quadraticA);
                            smallerT = (-quadraticB + root) / (2.0 * quadraticA);
                        }
                        t = !endCircleInside ? (largerT <= 1.0 || shading.Extend[1] ? largerT : smallerT) : (smallerT >= 0.0 || shading.Extend[0] ? smallerT : largerT);
                        if (r0 + t * (r1 - r0) < 0.0)
                            continue;
                    }
                    int colorIndex = (int)(t * 255.0);
                    if (colorIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        colorIndex = 0;
                    }
                    else if (colorIndex >= 256)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        colorIndex = 255;
                    }
                    Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        internal static void InsertProject(
          GraphicShading shading,
          PdfStripRenderingSurface<int> surface,
          PdfMatrix matrix,
          int alpha,
          int conversionMode)
        {
            OutlineOptions meshReader = new OutlineOptions();
            if (!meshReader.ChangeDeployment(shading))
            {
                return;
            }
            AspectList[] triangle = new AspectList[3]
            {
                new AspectList(),
                new AspectList(),
                new AspectList()
            };
            for (; !meshReader.PublishFile; FillTriangle(surface, alpha, triangle))
            {
                AspectList vertex = new AspectList();
                int edgeFlag = meshReader.UncheckAspect(vertex, matrix, conversionMode);
                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;
                    for (int index = 1; index < 3; ++index)
                    {
                        meshReader.UncheckAspect(triangle[index], matrix, conversionMode);
                    }
                }
                else
                {
                    if (edgeFlag == 1)
                    {
                        triangle[0] = triangle[1];
                    }
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }
            }
        }

        internal static void InsertProject(
          GraphicShading shading,
          PdfStripRenderingSurface<byte> surface,
          PdfMatrix matrix,
          int alpha,
          int conversionMode)
        {
            OutlineOptions meshReader = new OutlineOptions();
            if (!meshReader.ChangeDeployment(shading))
            {
                return;
            }
            AspectList[] triangle = new AspectList[3]
            {
                new AspectList(),
                new AspectList(),
                new AspectList()
            };
            for (; !meshReader.PublishFile; FillTriangle(surface, alpha, triangle))
            {
                AspectList vertex = new AspectList();
                int edgeFlag = meshReader.UncheckAspect(vertex, matrix, conversionMode);
                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;
                    for (int index = 1; index < 3; ++index)
                    {
                        meshReader.UncheckAspect(triangle[index], matrix, conversionMode);
                    }
                }
                else
                {
                    if (edgeFlag == 1)
                    {
                        triangle[0] = triangle[1];
                    }
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }
            }
        }

        internal static void RemoveStub(
          GraphicShading shading,
          PdfStripRenderingSurface<int> surface,
          PdfMatrix matrix,
          int alpha,
          int conversionMode)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (verticesPerRow < 2)
            {
                return;
            }
            OutlineOptions meshReader = new OutlineOptions();
            if (!meshReader.ChangeDeployment(shading))
            {
                return;
            }
            AspectList[] vertices = new AspectList[verticesPerRow * 2];
            for (int index = 0; index < vertices.Length; ++index)
                vertices[index] = new AspectList();
            if (!meshReader.ProcessView(vertices, 0, verticesPerRow, matrix, conversionMode))
                return;
            int currentRow = 0;
            while (true)
            {
                int currentStart = currentRow * verticesPerRow;
                int nextStart = (1 - currentRow) * verticesPerRow;
                if (meshReader.ProcessView(vertices, nextStart, verticesPerRow, matrix, conversionMode))
                {
                    for (int index = 1; index < verticesPerRow; ++index)
                    {
                        AspectList[] triangle = new AspectList[3]
                        {
                            vertices[currentStart + index],
                            vertices[nextStart + index - 1],
                            vertices[currentStart + index - 1]
                        };
                        FillTriangle(surface, alpha, triangle);
                        triangle[2] = vertices[nextStart + index];
                        FillTriangle(surface, alpha, triangle);
                    }
                    currentRow = 1 - currentRow;
                }
                else
                    break;
            }
        }

        internal static void RemoveStub(
          GraphicShading shading,
          PdfStripRenderingSurface<byte> surface,
          PdfMatrix matrix,
          int alpha,
          int conversionMode)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (verticesPerRow < 2)
            {
                return;
            }
            OutlineOptions meshReader = new OutlineOptions();
            if (!meshReader.ChangeDeployment(shading))
            {
                return;
            }
            AspectList[] vertices = new AspectList[verticesPerRow * 2];
            for (int index = 0; index < vertices.Length; ++index)
                vertices[index] = new AspectList();
            if (!meshReader.ProcessView(vertices, 0, verticesPerRow, matrix, conversionMode))
                return;
            int currentRow = 0;
            while (true)
            {
                int currentStart = currentRow * verticesPerRow;
                int nextStart = (1 - currentRow) * verticesPerRow;
                if (meshReader.ProcessView(vertices, nextStart, verticesPerRow, matrix, conversionMode))
                {
                    for (int index = 1; index < verticesPerRow; ++index)
                    {
                        AspectList[] triangle = new AspectList[3]
                        {
                            vertices[currentStart + index],
                            vertices[nextStart + index - 1],
                            vertices[currentStart + index - 1]
                        };
                        FillTriangle(surface, alpha, triangle);
                        triangle[2] = vertices[nextStart + index];
                        FillTriangle(surface, alpha, triangle);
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
          AspectList[] triangle)
        {
            double minY = triangle[0].dataSet;
            double maxY = triangle[0].dataSet;
            for (int index = 1; index < 3; ++index)
            {
                if (minY > triangle[index].dataSet)
                    minY = triangle[index].dataSet;
                if (maxY < triangle[index].dataSet)
                    maxY = triangle[index].dataSet;
            }
            if (minY == maxY)
            {
                return;
            }
            int firstRow = (int)Math.Floor(minY);
            int lastRow = (int)Math.Ceiling(maxY);
            if (firstRow < 0)
            {
                firstRow = 0;
            }
            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];
            int redOffset = 2;
            int greenOffset = 1;
            int blueOffset = 0;
            int alphaOffset = 3;
            int[][] bitmap = surface.Bitmap;
            pixel[alphaOffset] = (byte)alpha;
            if (lastRow >= height)
            {
                lastRow = height - 1;
            }
            for (int row = firstRow; row <= lastRow; ++row)
            {
                int crossings = 0;
                for (int edge = 0; edge < 3; ++edge)
                {
                    AspectList start = triangle[edge];
                    AspectList end = triangle[(edge + 1) % 3];
                    if (IntersectEdge(row, start.optionsList, start.dataSet, end.optionsList, end.dataSet, ref edgeX[crossings]))
                    {
                        edgeRed[crossings] = start.childOptions + (end.childOptions - start.childOptions) * (row - start.dataSet) / (end.dataSet - start.dataSet);
                        edgeGreen[crossings] = start.wrapperEnabled + (end.wrapperEnabled - start.wrapperEnabled) * (row - start.dataSet) / (end.dataSet - start.dataSet);
                        edgeBlue[crossings] = start.pathAvailable + (end.pathAvailable - start.pathAvailable) * (row - start.dataSet) / (end.dataSet - start.dataSet);
                        ++crossings;
                    }
                }
                if (crossings == 2)
                {
                    int left;
                    int right;
                    int leftIndex;
                    int rightIndex;
                    if (edgeX[0] < edgeX[1])
                    {
                        left = (int)Math.Floor(edgeX[0]);
                        right = (int)Math.Ceiling(edgeX[1]);
                        leftIndex = 0;
                        rightIndex = 1;
                    }
                    else
                    {
                        left = (int)Math.Floor(edgeX[1]);
                        right = (int)Math.Ceiling(edgeX[0]);
                        leftIndex = 1;
                        rightIndex = 0;
                    }
                    int startColumn = left;
                    int endColumn = right;
                    if (startColumn < 0)
                    {
                        startColumn = 0;
                    }
                    if (endColumn > width)
                    {
                        endColumn = width;
                    }
                    double redStep = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (right - left);
                    double greenStep = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (right - left);
                    double blueStep = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (right - left);
                    double red = edgeRed[leftIndex] + (startColumn - left) * redStep;
                    double green = edgeGreen[leftIndex] + (startColumn - left) * greenStep;
                    double blue = edgeBlue[leftIndex] + (startColumn - left) * blueStep;
                    for (int column = startColumn; column < endColumn; ++column)
                    {
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;
                        pixel[redOffset] = (byte)(red * byte.MaxValue + 0.5);
                        pixel[greenOffset] = (byte)(green * byte.MaxValue + 0.5);
                        pixel[blueOffset] = (byte)(blue * byte.MaxValue + 0.5);
                        Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
                    }
                }
            }
        }

        private static void FillTriangle(
          PdfStripRenderingSurface<byte> surface,
          int alpha,
          AspectList[] triangle)
        {
            double minY = triangle[0].dataSet;
            double maxY = triangle[0].dataSet;
            for (int index = 1; index < 3; ++index)
            {
                if (minY > triangle[index].dataSet)
                    minY = triangle[index].dataSet;
                if (maxY < triangle[index].dataSet)
                    maxY = triangle[index].dataSet;
            }
            if (minY == maxY)
            {
                return;
            }
            int firstRow = (int)Math.Floor(minY);
            int lastRow = (int)Math.Ceiling(maxY);
            if (firstRow < 0)
            {
                firstRow = 0;
            }
            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];
            int redOffset = 0;
            int greenOffset = 1;
            int blueOffset = 2;
            int alphaOffset = 3;
            byte[][] bitmap = surface.Bitmap;
            pixel[alphaOffset] = (byte)alpha;
            if (lastRow >= height)
            {
                lastRow = height - 1;
            }
            for (int row = firstRow; row <= lastRow; ++row)
            {
                int crossings = 0;
                for (int edge = 0; edge < 3; ++edge)
                {
                    AspectList start = triangle[edge];
                    AspectList end = triangle[(edge + 1) % 3];
                    if (IntersectEdge(row, start.optionsList, start.dataSet, end.optionsList, end.dataSet, ref edgeX[crossings]))
                    {
                        edgeRed[crossings] = start.childOptions + (end.childOptions - start.childOptions) * (row - start.dataSet) / (end.dataSet - start.dataSet);
                        edgeGreen[crossings] = start.wrapperEnabled + (end.wrapperEnabled - start.wrapperEnabled) * (row - start.dataSet) / (end.dataSet - start.dataSet);
                        edgeBlue[crossings] = start.pathAvailable + (end.pathAvailable - start.pathAvailable) * (row - start.dataSet) / (end.dataSet - start.dataSet);
                        ++crossings;
                    }
                }
                if (crossings == 2)
                {
                    int left;
                    int right;
                    int leftIndex;
                    int rightIndex;
                    if (edgeX[0] < edgeX[1])
                    {
                        left = (int)Math.Floor(edgeX[0]);
                        right = (int)Math.Ceiling(edgeX[1]);
                        leftIndex = 0;
                        rightIndex = 1;
                    }
                    else
                    {
                        left = (int)Math.Floor(edgeX[1]);
                        right = (int)Math.Ceiling(edgeX[0]);
                        leftIndex = 1;
                        rightIndex = 0;
                    }
                    int startColumn = left;
                    int endColumn = right;
                    if (startColumn < 0)
                    {
                        startColumn = 0;
                    }
                    if (endColumn > width)
                    {
                        endColumn = width;
                    }
                    double redStep = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (right - left);
                    double greenStep = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (right - left);
                    double blueStep = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (right - left);
                    double red = edgeRed[leftIndex] + (startColumn - left) * redStep;
                    double green = edgeGreen[leftIndex] + (startColumn - left) * greenStep;
                    double blue = edgeBlue[leftIndex] + (startColumn - left) * blueStep;
                    for (int column = startColumn; column < endColumn; ++column)
                    {
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;
                        pixel[redOffset] = (byte)(red * byte.MaxValue + 0.5);
                        pixel[greenOffset] = (byte)(green * byte.MaxValue + 0.5);
                        pixel[blueOffset] = (byte)(blue * byte.MaxValue + 0.5);
                        Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
                    }
                }
            }
        }

        internal static void RemoveStore(
          GraphicShading shading,
          PdfRenderingSurface surface,
          PdfMatrix matrix,
          int alpha,
          int conversionMode)
        {
            PdfMatrix inverseMatrix = GetShadingSpaceMatrix(shading, matrix);
            if (inverseMatrix == null)
            {
                return;
            }
            MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray ?? new MivaFen.Core.Cos.PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }
            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);
            int width = surface.Width;
            int height = surface.Height;
            double[] point = new double[2];
            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                int[] bitmap = intSurface.Bitmap;
                for (int row = 0; row < height; ++row)
                {
                    for (int column = 0; column < width; ++column)
                    {
                        double x = column;
                        double y = row;
                        inverseMatrix.TransformPoint(ref x, ref y);
                        if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
                        {
                            point[0] = x;
                            point[1] = y;
                            double[] color = shading.CalculateColor(point);
                            shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);
                            bitmap[row * width + column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                        }
                    }
                }
            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface == null)
                {
                    return;
                }
                byte[] bitmap = byteSurface.Bitmap;
                for (int row = 0; row < height; ++row)
                {
                    for (int column = 0; column < width; ++column)
                    {
                        double x = column;
                        double y = row;
                        inverseMatrix.TransformPoint(ref x, ref y);
                        if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
                        {
                            point[0] = x;
                            point[1] = y;
                            double[] color = shading.CalculateColor(point);
                            shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);
                            Buffer.BlockCopy(rgba, 0, bitmap, (row * width + column) << 2, 4);
                        }
                    }
                }
            }
        }

        internal static void PublishEditor(
          GraphicShading shading,
          PdfRenderingSurface surface,
          PdfMatrix matrix,
          int alpha,
          int conversionMode)
        {
            MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }
            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);
            double domainStart = 0.0;
            double domainEnd = 1.0;
            MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                domainStart = domain.GetElementAsNumber(0);
                domainEnd = domain.GetElementAsNumber(1);
            }
            int width = surface.Width;
            int height = surface.Height;
            double dx = x1 - x0;
            double dy = y1 - y0;
            double lengthSquared = dx * dx + dy * dy;
            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();
            Array bitmap = null;
            int redOffset = 0;
            int greenOffset = 0;
            int blueOffset = 0;
            int alphaOffset = 0;
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                bitmap = intSurface.Bitmap;
                alphaOffset = 3;
                redOffset = 2;
                greenOffset = 1;
                blueOffset = 0;
            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    redOffset = 0;
                    greenOffset = 1;
                    blueOffset = 2;
                    alphaOffset = 3;
                    bitmap = byteSurface.Bitmap;
                }
            }
            if (bitmap != null)
            {
                double[] input = new double[1];
                byte[] colorTable = new byte[1024];
                byte[] rgb = new byte[3];
                for (int index = 0; index < 256; ++index)
                {
                    input[0] = (domainEnd - domainStart) * index / 256.0 + domainStart;
                    double[] color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
                    colorTable[4 * index + alphaOffset] = (byte)alpha;
                    colorTable[4 * index + redOffset] = rgb[0];
                    colorTable[4 * index + greenOffset] = rgb[1];
                    colorTable[4 * index + blueOffset] = rgb[2];
                }
                for (int row = 0; row < height; ++row)
                {
                    for (int column = 0; column < width; ++column)
                    {
                        double x = column;
                        double y = row;
                        inverseMatrix.TransformPoint(ref x, ref y);
                        int colorIndex = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255.0);
                        if (colorIndex < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            colorIndex = 0;
                        }
                        else if (colorIndex >= 256)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            colorIndex = 255;
                        }
                        Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap, (row * width + column) << 2, 4);
                    }
                }
            }
        }

        internal static void TestComponent(
          GraphicShading shading,
          PdfRenderingSurface surface,
          PdfMatrix matrix,
          int alpha,
          int conversionMode)
        {
            MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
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
            double domainStart = 0.0;
            double domainEnd = 1.0;
            MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                domainStart = domain.GetElementAsNumber(0);
                domainEnd = domain.GetElementAsNumber(1);
            }
            double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();
            bool endCircleInside = false;
            if (r0 > r1 && Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
            {
                endCircleInside = true;
            }
            Array bitmap = null;
            int redOffset = 0;
            int greenOffset = 0;
            int blueOffset = 0;
            int alphaOffset = 0;
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                bitmap = intSurface.Bitmap;
                alphaOffset = 3;
                redOffset = 2;
                greenOffset = 1;
                blueOffset = 0;
            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    redOffset = 0;
                    greenOffset = 1;
                    blueOffset = 2;
                    alphaOffset = 3;
                    bitmap = byteSurface.Bitmap;
                }
            }
            if (bitmap != null)
            {
                double[] input = new double[1];
                byte[] colorTable = new byte[1024];
                byte[] rgb = new byte[3];
                for (int index = 0; index < 256; ++index)
                {
                    input[0] = (domainEnd - domainStart) * index / 256.0 + domainStart;
                    double[] color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
                    colorTable[4 * index + alphaOffset] = (byte)alpha;
                    colorTable[4 * index + redOffset] = rgb[0];
                    colorTable[4 * index + greenOffset] = rgb[1];
                    colorTable[4 * index + blueOffset] = rgb[2];
                }
                for (int row = 0; row < height; ++row)
                {
                    for (int column = 0; column < width; ++column)
                    {
                        double x = column;
                        double y = row;
                        inverseMatrix.TransformPoint(ref x, ref y);
                        double quadraticB = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double quadraticC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
                        double t;
                        if (quadraticA == 0.0)
                        {
                            t = -quadraticC / quadraticB;
                        }
                        else
                        {
                            double discriminant = quadraticB * quadraticB - 4.0 * quadraticA * quadraticC;
                            if (discriminant < 0.0)
                            {
                                continue;
                            }
                            double root = Math.Sqrt(discriminant);
                            double smallerT;
                            double largerT;
                            if (quadraticA > 0.0)
                            {
                                smallerT = (-quadraticB - root) / (2.0 * quadraticA);
                                largerT = (-quadraticB + root) / (2.0 * quadraticA);
                            }
                            else
                            {
                                largerT = (-quadraticB - root) / (2.0 * quadraticA);
                                smallerT = (-quadraticB + root) / (2.0 * quadraticA);
                            }
                            t = !endCircleInside ? (largerT <= 1.0 || shading.Extend[1] ? largerT : smallerT) : (smallerT >= 0.0 || shading.Extend[0] ? smallerT : largerT);
                            if (r0 + t * (r1 - r0) < 0.0)
                                continue;
                        }
                        int colorIndex = (int)(t * 255.0);
                        if (colorIndex < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            colorIndex = 0;
                        }
                        else if (colorIndex >= 256)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            colorIndex = 255;
                        }
                        Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap, (row * width + column) << 2, 4);
                    }
                }
            }
        }

        internal static void InsertProject(
          GraphicShading shading,
          PdfRenderingSurface surface,
          PdfMatrix matrix,
          int alpha,
          int conversionMode)
        {
            OutlineOptions meshReader = new OutlineOptions();
            if (!meshReader.ChangeDeployment(shading))
            {
                return;
            }
            AspectList[] triangle = new AspectList[3]
            {
                new AspectList(),
                new AspectList(),
                new AspectList()
            };
            for (; !meshReader.PublishFile; FillTriangle(surface, alpha, triangle))
            {
                AspectList vertex = new AspectList();
                int edgeFlag = meshReader.UncheckAspect(vertex, matrix, conversionMode);
                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;
                    for (int index = 1; index < 3; ++index)
                    {
                        meshReader.UncheckAspect(triangle[index], matrix, conversionMode);
                    }
                }
                else
                {
                    if (edgeFlag == 1)
                    {
                        triangle[0] = triangle[1];
                    }
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }
            }
        }

        internal static void RemoveStub(
          GraphicShading shading,
          PdfRenderingSurface surface,
          PdfMatrix matrix,
          int alpha,
          int conversionMode)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (verticesPerRow < 2)
            {
                return;
            }
            OutlineOptions meshReader = new OutlineOptions();
            if (!meshReader.ChangeDeployment(shading))
            {
                return;
            }
            AspectList[] vertices = new AspectList[verticesPerRow * 2];
            for (int index = 0; index < vertices.Length; ++index)
                vertices[index] = new AspectList();
            if (!meshReader.ProcessView(vertices, 0, verticesPerRow, matrix, conversionMode))
                return;
            int currentRow = 0;
            while (true)
            {
                int currentStart = currentRow * verticesPerRow;
                int nextStart = (1 - currentRow) * verticesPerRow;
                if (meshReader.ProcessView(vertices, nextStart, verticesPerRow, matrix, conversionMode))
                {
                    for (int index = 1; index < verticesPerRow; ++index)
                    {
                        AspectList[] triangle = new AspectList[3]
                        {
                            vertices[currentStart + index],
                            vertices[nextStart + index - 1],
                            vertices[currentStart + index - 1]
                        };
                        FillTriangle(surface, alpha, triangle);
                        triangle[2] = vertices[nextStart + index];
                        FillTriangle(surface, alpha, triangle);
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
          AspectList[] triangle)
        {
            double minY = triangle[0].dataSet;
            double maxY = triangle[0].dataSet;
            for (int index = 1; index < 3; ++index)
            {
                if (minY > triangle[index].dataSet)
                    minY = triangle[index].dataSet;
                if (maxY < triangle[index].dataSet)
                    maxY = triangle[index].dataSet;
            }
            if (minY == maxY)
            {
                return;
            }
            int firstRow = (int)Math.Floor(minY);
            int lastRow = (int)Math.Ceiling(maxY);
            if (firstRow < 0)
            {
                firstRow = 0;
            }
            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];
            Array bitmap = null;
            int redOffset = 0;
            int greenOffset = 0;
            int blueOffset = 0;
            int alphaOffset = 0;
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                bitmap = intSurface.Bitmap;
                alphaOffset = 3;
                redOffset = 2;
                greenOffset = 1;
                blueOffset = 0;
            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    redOffset = 0;
                    greenOffset = 1;
                    blueOffset = 2;
                    alphaOffset = 3;
                    bitmap = byteSurface.Bitmap;
                }
            }
            pixel[alphaOffset] = (byte)alpha;
            if (lastRow >= height)
            {
                lastRow = height - 1;
            }
            for (int row = firstRow; row <= lastRow; ++row)
            {
                int crossings = 0;
                for (int edge = 0; edge < 3; ++edge)
                {
                    AspectList start = triangle[edge];
                    AspectList end = triangle[(edge + 1) % 3];
                    if (IntersectEdge(row, start.optionsList, start.dataSet, end.optionsList, end.dataSet, ref edgeX[crossings]))
                    {
                        edgeRed[crossings] = start.childOptions + (end.childOptions - start.childOptions) * (row - start.dataSet) / (end.dataSet - start.dataSet);
                        edgeGreen[crossings] = start.wrapperEnabled + (end.wrapperEnabled - start.wrapperEnabled) * (row - start.dataSet) / (end.dataSet - start.dataSet);
                        edgeBlue[crossings] = start.pathAvailable + (end.pathAvailable - start.pathAvailable) * (row - start.dataSet) / (end.dataSet - start.dataSet);
                        ++crossings;
                    }
                }
                if (crossings == 2)
                {
                    int left;
                    int right;
                    int leftIndex;
                    int rightIndex;
                    if (edgeX[0] < edgeX[1])
                    {
                        left = (int)Math.Floor(edgeX[0]);
                        right = (int)Math.Ceiling(edgeX[1]);
                        leftIndex = 0;
                        rightIndex = 1;
                    }
                    else
                    {
                        left = (int)Math.Floor(edgeX[1]);
                        right = (int)Math.Ceiling(edgeX[0]);
                        leftIndex = 1;
                        rightIndex = 0;
                    }
                    int startColumn = left;
                    int endColumn = right;
                    if (startColumn < 0)
                    {
                        startColumn = 0;
                    }
                    if (endColumn > width)
                    {
                        endColumn = width;
                    }
                    double redStep = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (right - left);
                    double greenStep = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (right - left);
                    double blueStep = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (right - left);
                    double red = edgeRed[leftIndex] + (startColumn - left) * redStep;
                    double green = edgeGreen[leftIndex] + (startColumn - left) * greenStep;
                    double blue = edgeBlue[leftIndex] + (startColumn - left) * blueStep;
                    for (int column = startColumn; column < endColumn; ++column)
                    {
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;
                        pixel[redOffset] = (byte)(red * byte.MaxValue + 0.5);
                        pixel[greenOffset] = (byte)(green * byte.MaxValue + 0.5);
                        pixel[blueOffset] = (byte)(blue * byte.MaxValue + 0.5);
                        Buffer.BlockCopy(pixel, 0, bitmap, (row * width + column) << 2, 4);
                    }
                }
            }
        }
    }
}
