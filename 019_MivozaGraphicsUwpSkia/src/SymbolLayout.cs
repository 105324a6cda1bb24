using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System;

namespace Mivoza.Graphics.Uwp.Skia
{
    internal class SymbolLayout
    {
        internal const int parentLine = 256;

        public SymbolLayout()
        {
        }

        private static PdfMatrix GetInverseShadingTransform(GraphicShading shading, PdfMatrix transform)
        {
            PdfMatrix matrix = new PdfMatrix();

            PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;

            if (matrixArray is not null)
            {
                matrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
            }

            PdfMatrix result = new PdfMatrix(transform);
            result.Invert();
            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();
            result.Multiply(inverseMatrix, true);

            return result;
        }

        private static bool IntersectEdge(int row, double startX, double startY, double endX, double endY, ref double x)
        {
            if (startY == endY)
            {
                return false;
            }

            if (startY < endY)
            {
                if (row < startY || row >= endY)
                {
                    return false;
                }
            }
            else
            {
                if (row < endY || row >= startY)
                {
                    return false;
                }
            }

            x = startX + (endX - startX) * (row - startY) / (endY - startY);

            return true;
        }

        internal static void QuotePlugin(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            PdfMatrix inverse = GetInverseShadingTransform(shading, transform);

            if (inverse is null)
            {
                return;
            }

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (domain.Length < 4)
            {
                return;
            }

            double xMin = domain.GetElementAsNumber(0), xMax = domain.GetElementAsNumber(1), yMin = domain.GetElementAsNumber(2), yMax = domain.GetElementAsNumber(3);
            int width = surface.Width, height = surface.Height;

            double[] point = new double[2];
            double[] color;
            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;

            int[][] bitmap = surface.Bitmap;

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column, y = row;

                    inverse.TransformPoint(ref x, ref y);

                    if (x < xMin || x > xMax || y < yMin || y > yMax)
                    {
                        continue;
                    }

                    point[0] = x;
                    point[1] = y;

                    color = shading.CalculateColor(point);

                    shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);

                    bitmap[row][column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                }
            }

        }

        internal static void QuotePlugin(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            PdfMatrix inverse = GetInverseShadingTransform(shading, transform);

            if (inverse is null)
            {
                return;
            }

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (domain.Length < 4)
            {
                return;
            }

            double xMin = domain.GetElementAsNumber(0), xMax = domain.GetElementAsNumber(1), yMin = domain.GetElementAsNumber(2), yMax = domain.GetElementAsNumber(3);
            int width = surface.Width, height = surface.Height;

            double[] point = new double[2];
            double[] color;
            byte[] rgba = new byte[4];

            rgba[3] = (byte)alpha;

            byte[][] bitmap = surface.Bitmap;

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column, y = row;

                    inverse.TransformPoint(ref x, ref y);

                    if (x < xMin || x > xMax || y < yMin || y > yMax)
                    {
                        continue;
                    }

                    point[0] = x;
                    point[1] = y;

                    color = shading.CalculateColor(point);

                    shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);
                    Buffer.BlockCopy(rgba, 0, bitmap[row], column * 4, 4);
                }
            }

        }

        internal static void RegisterMemory(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords is null || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0), y0 = coords.GetElementAsNumber(1), x1 = coords.GetElementAsNumber(2), y1 = coords.GetElementAsNumber(3);
            double t0 = 0, t1 = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain is not null && domain.Length > 1)
            {
                t0 = domain.GetElementAsNumber(0);
                t1 = domain.GetElementAsNumber(1);
            }

            int width = surface.Width, height = surface.Height;
            double dx = x1 - x0, dy = y1 - y0, lengthSquared = dx * dx + dy * dy;

            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();

            int[][] bitmap = surface.Bitmap;

            int alphaIndex = 3, redIndex = 2, greenIndex = 1, blueIndex = 0;
            double[] parameter = new double[1];
            double[] color;

            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];

            for (int index = 0; index < SymbolLayout.parentLine; index++)
            {
                parameter[0] = (t1 - t0) * index / parentLine + t0;
                color = shading.CalculateColor(parameter);

                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                colorTable[4 * index + alphaIndex] = (byte)alpha;
                colorTable[4 * index + redIndex] = rgb[0];
                colorTable[4 * index + greenIndex] = rgb[1];
                colorTable[4 * index + blueIndex] = rgb[2];
            }

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column, y = row;
                    inverse.TransformPoint(ref x, ref y);

                    int tableIndex = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255);

                    if (tableIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        tableIndex = 0;
                    }
                    else if (tableIndex >= parentLine)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        tableIndex = 255;
                    }

                    Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap[row], column * 4, 4);

                }
            }
        }

        internal static void RegisterMemory(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords is null || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0), y0 = coords.GetElementAsNumber(1), x1 = coords.GetElementAsNumber(2), y1 = coords.GetElementAsNumber(3);
            double t0 = 0, t1 = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain is not null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            int width = surface.Width, height = surface.Height;
            double dx = x1 - x0, dy = y1 - y0, lengthSquared = dx * dx + dy * dy;

            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();

            int redIndex = 0, greenIndex = 1, blueIndex = 2, alphaIndex = 3;

            byte[][] bitmap = surface.Bitmap;

            double[] parameter = new double[1];
            double[] color;

            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];

            for (int index = 0; index < SymbolLayout.parentLine; index++)
            {
                parameter[0] = (t1 - t0) * index / parentLine + t0;
                color = shading.CalculateColor(parameter);

                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
                colorTable[4 * index + alphaIndex] = (byte)alpha;
                colorTable[4 * index + redIndex] = rgb[0];
                colorTable[4 * index + greenIndex] = rgb[1];
                colorTable[4 * index + blueIndex] = rgb[2];
            }

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column, y = row;

                    inverse.TransformPoint(ref x, ref y);

                    int tableIndex = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255);

                    if (tableIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        tableIndex = 0;
                    }
                    else if (tableIndex >= parentLine)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        tableIndex = 255;
                    }

                    Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        internal static void ReduceOptions(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords is null || coords.Length < 6)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0), y0 = coords.GetElementAsNumber(1), r0 = coords.GetElementAsNumber(2), x1 = coords.GetElementAsNumber(3), y1 = coords.GetElementAsNumber(4), r1 = coords.GetElementAsNumber(5);
            double t0 = 0, t1 = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain is not null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width, height = surface.Height;
            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();

            bool startContainsEnd = false;

            if (r0 > r1)
            {
                if (Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    startContainsEnd = true;
                }
            }

            int redIndex = 2, greenIndex = 1, blueIndex = 0, alphaIndex = 3;
            int[][] bitmap = surface.Bitmap;

            double[] parameter = new double[1];
            double[] color;
            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];

            for (int index = 0; index < SymbolLayout.parentLine; index++)
            {
                parameter[0] = (t1 - t0) * index / parentLine + t0;
                color = shading.CalculateColor(parameter);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                colorTable[4 * index + alphaIndex] = (byte)alpha;
                colorTable[4 * index + redIndex] = rgb[0];
                colorTable[4 * index + greenIndex] = rgb[1];
                colorTable[4 * index + blueIndex] = rgb[2];

            }

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column, y = row;
                    inverse.TransformPoint(ref x, ref y);

                    double quadraticB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));

                    double quadraticC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

                    double s;

                    if (quadraticA == 0)
                    {
                        s = -quadraticC / quadraticB;
                    }
                    else
                    {
                        double discriminant = quadraticB * quadraticB - 4 * quadraticA * quadraticC;

                        if (discriminant < 0)
                        {
                            continue;
                        }

                        double root = Math.Sqrt(discriminant), smaller, larger;

                        if (quadraticA > 0)
                        {
                            smaller = (-quadraticB - root) / (2 * quadraticA);
                            larger = (-quadraticB + root) / (2 * quadraticA);
                        }
                        else
                        {
                            larger = (-quadraticB - root) / (2 * quadraticA);
                            smaller = (-quadraticB + root) / (2 * quadraticA);
                        }

                        if (startContainsEnd)
                        {
                            if (smaller >= 0 || shading.Extend[0])
                            {
                                s = smaller;
                            }
                            else
                            {
                                s = larger;
                            }
                        }
                        else if (larger <= 1 || shading.Extend[1])
                        {
                            s = larger;
                        }
                        else
                        {
                            s = smaller;
                        }

                        if (r0 + s * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }


                    int tableIndex = (int)(s * 255);

                    if (tableIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        tableIndex = 0;
                    }

                    if (tableIndex >= parentLine)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        tableIndex = 255;
                    }

                    Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap[row], column * 4, 4);

                }
            }

        }

        internal static void ReduceOptions(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords is null || coords.Length < 6)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0), y0 = coords.GetElementAsNumber(1), r0 = coords.GetElementAsNumber(2), x1 = coords.GetElementAsNumber(3), y1 = coords.GetElementAsNumber(4), r1 = coords.GetElementAsNumber(5);
            double t0 = 0, t1 = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain is not null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width, height = surface.Height;
            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();

            bool startContainsEnd = false;

            if (r0 > r1)
            {
                if (Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    startContainsEnd = true;
                }
            }

            int redIndex = 0, greenIndex = 1, blueIndex = 2, alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;

            double[] parameter = new double[1];
            double[] color;

            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];

            for (int index = 0; index < SymbolLayout.parentLine; index++)
            {
                parameter[0] = (t1 - t0) * index / parentLine + t0;
                color = shading.CalculateColor(parameter);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
                colorTable[4 * index + alphaIndex] = (byte)alpha;
                colorTable[4 * index + redIndex] = rgb[0];
                colorTable[4 * index + greenIndex] = rgb[1];
                colorTable[4 * index + blueIndex] = rgb[2];
            }

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column, y = row;
                    inverse.TransformPoint(ref x, ref y);

                    double quadraticB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double quadraticC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
                    double s;

                    if (quadraticA == 0)
                    {
                        s = -quadraticC / quadraticB;
                    }
                    else
                    {
                        double discriminant = quadraticB * quadraticB - 4 * quadraticA * quadraticC;

                        if (discriminant < 0)
                        {
                            continue;
                        }

                        double root = Math.Sqrt(discriminant), smaller, larger;

                        if (quadraticA > 0)
                        {
                            smaller = (-quadraticB - root) / (2 * quadraticA);
                            larger = (-quadraticB + root) / (2 * quadraticA);
                        }
                        else
                        {
                            larger = (-quadraticB - root) / (2 * quadraticA);
                            smaller = (-quadraticB + root) / (2 * quadraticA);
                        }

                        if (startContainsEnd)
                        {
                            if (smaller >= 0 || shading.Extend[0])
                            {
                                s = smaller;
                            }
                            else
                            {
                                s = larger;
                            }
                        }
                        else if (larger <= 1 || shading.Extend[1])
                        {
                            s = larger;
                        }
                        else
                        {
                            s = smaller;
                        }

                        if (r0 + s * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    int tableIndex = (int)(s * 255);

                    if (tableIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        tableIndex = 0;
                    }

                    if (tableIndex >= parentLine)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        tableIndex = 255;
                    }

                    Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        internal static void OpenCondition(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            FunctionScope reader = new FunctionScope();

            if (!reader.SplitCondition(shading))
            {
                return;
            }

            OptionsSettings[] triangle = new OptionsSettings[3] { new OptionsSettings(), new OptionsSettings(), new OptionsSettings() };

            int flag, index;
            OptionsSettings vertex;

            while (!reader.SortConfig)
            {
                vertex = new OptionsSettings();
                flag = reader.GenerateAddin(vertex, transform, conversionMode);

                if (flag == 0)
                {
                    triangle[0] = vertex;

                    for (index = 1; index < 3; index++)
                    {
                        flag = reader.GenerateAddin(triangle[index], transform, conversionMode);
                    }
                }
                else
                {
                    if (flag == 1)
                    {
                        triangle[0] = triangle[1];
                    }

                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                FillTriangle(surface, alpha, triangle);
            }

        }

        internal static void OpenCondition(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            FunctionScope reader = new FunctionScope();

            if (!reader.SplitCondition(shading))
            {
                return;
            }

            OptionsSettings[] triangle = new OptionsSettings[3] { new OptionsSettings(), new OptionsSettings(), new OptionsSettings() };

            int flag, index;
            OptionsSettings vertex;

            while (!reader.SortConfig)
            {
                vertex = new OptionsSettings();
                flag = reader.GenerateAddin(vertex, transform, conversionMode);

                if (flag == 0)
                {
                    triangle[0] = vertex;

                    for (index = 1; index < 3; index++)
                    {
                        flag = reader.GenerateAddin(triangle[index], transform, conversionMode);
                    }
                }
                else
                {
                    if (flag == 1)
                    {
                        triangle[0] = triangle[1];
                    }

                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                FillTriangle(surface, alpha, triangle);
            }
        }

        internal static void DisposeOutline(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (verticesPerRow < 2)
            {
                return;
            }

            FunctionScope reader = new FunctionScope();

            if (!reader.SplitCondition(shading))
            {
                return;
            }

            OptionsSettings[] vertices = new OptionsSettings[verticesPerRow * 2];

            for (int index = 0; index < vertices.Length; index++)
            {
                vertices[index] = new OptionsSettings();
            }

            if (!reader.RegisterAssistant(vertices, 0, verticesPerRow, transform, conversionMode))
            {
                return;
            }

            int rowSelector = 0;

            for (; ; )
            {
                int currentRow = rowSelector * verticesPerRow, nextRow = (1 - rowSelector) * verticesPerRow;

                if (!reader.RegisterAssistant(vertices, nextRow, verticesPerRow, transform, conversionMode))
                {
                    return;
                }

                OptionsSettings[] triangle = new OptionsSettings[3];

                for (int index = 1; index < verticesPerRow; index++)
                {
                    triangle[0] = vertices[currentRow + index];
                    triangle[1] = vertices[nextRow + index - 1];
                    triangle[2] = vertices[currentRow + index - 1];
                    FillTriangle(surface, alpha, triangle);
                    triangle[2] = vertices[nextRow + index];
                    FillTriangle(surface, alpha, triangle);
                }

                rowSelector = 1 - rowSelector;
            }

        }

        internal static void DisposeOutline(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (verticesPerRow < 2)
            {
                return;
            }

            FunctionScope reader = new FunctionScope();

            if (!reader.SplitCondition(shading))
            {
                return;
            }

            OptionsSettings[] vertices = new OptionsSettings[verticesPerRow * 2];

            for (int index = 0; index < vertices.Length; index++)
            {
                vertices[index] = new OptionsSettings();
            }

            if (!reader.RegisterAssistant(vertices, 0, verticesPerRow, transform, conversionMode))
            {
                return;
            }

            int rowSelector = 0;

            for (; ; )
            {
                int currentRow = rowSelector * verticesPerRow, nextRow = (1 - rowSelector) * verticesPerRow;

                if (!reader.RegisterAssistant(vertices, nextRow, verticesPerRow, transform, conversionMode))
                {
                    return;
                }

                OptionsSettings[] triangle = new OptionsSettings[3];

                for (int index = 1; index < verticesPerRow; index++)
                {
                    triangle[0] = vertices[currentRow + index];
                    triangle[1] = vertices[nextRow + index - 1];
                    triangle[2] = vertices[currentRow + index - 1];
                    FillTriangle(surface, alpha, triangle);
                    triangle[2] = vertices[nextRow + index];
                    FillTriangle(surface, alpha, triangle);
                }

                rowSelector = 1 - rowSelector;
            }
        }

        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, OptionsSettings[] vertices)
        {
            double minY = vertices[0].childLock, maxY = vertices[0].childLock;

            for (int index = 1; index < 3; index++)
            {
                if (minY > vertices[index].childLock)
                {
                    minY = vertices[index].childLock;
                }

                if (maxY < vertices[index].childLock)
                {
                    maxY = vertices[index].childLock;
                }
            }

            if (minY == maxY)
            {
                return;
            }

            int startRow = (int)Math.Floor(minY), endRow = (int)Math.Ceiling(maxY);

            if (startRow < 0)
            {
                startRow = 0;
            }

            int width = surface.Width, height = surface.Height;

            byte[] pixel = new byte[4];

            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];

            int redIndex = 2, greenIndex = 1, blueIndex = 0, alphaIndex = 3;
            int[][] bitmap = surface.Bitmap;

            pixel[alphaIndex] = (byte)alpha;

            if (endRow >= height)
            {
                endRow = height - 1;
            }

            for (int row = startRow; row <= endRow; row++)
            {
                int count = 0;

                for (int edge = 0; edge < 3; edge++)
                {
                    OptionsSettings start = vertices[edge], end = vertices[(edge + 1) % 3];

                    if (!IntersectEdge(row, start.parentLine, start.childLock, end.parentLine, end.childLock, ref edgeX[count]))
                    {
                        continue;
                    }

                    edgeRed[count] = start.currentUrl + (end.currentUrl - start.currentUrl) * (row - start.childLock) / (end.childLock - start.childLock);
                    edgeGreen[count] = start.filterSet + (end.filterSet - start.filterSet) * (row - start.childLock) / (end.childLock - start.childLock);
                    edgeBlue[count] = start.nextName + (end.nextName - start.nextName) * (row - start.childLock) / (end.childLock - start.childLock);
                    count++;
                }

                if (count != 2)
                {
                    continue;
                }

                int left, right, leftEdge, rightEdge;

                if (edgeX[0] < edgeX[1])
                {
                    left = (int)Math.Floor(edgeX[0]);
                    right = (int)Math.Ceiling(edgeX[1]);
                    leftEdge = 0;
                    rightEdge = 1;
                }
                else
                {
                    left = (int)Math.Floor(edgeX[1]);
                    right = (int)Math.Ceiling(edgeX[0]);
                    leftEdge = 1;
                    rightEdge = 0;
                }

                int firstColumn = left, lastColumn = right;

                if (firstColumn < 0)
                {
                    firstColumn = 0;
                }

                if (lastColumn > width)
                {
                    lastColumn = width;
                }

                double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left), greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left), blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left), red = edgeRed[leftEdge] + (firstColumn - left) * redStep, green = edgeGreen[leftEdge] + (firstColumn - left) * greenStep, blue = edgeBlue[leftEdge] + (firstColumn - left) * blueStep;

                for (int column = firstColumn; column < lastColumn; column++)
                {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;
                    pixel[redIndex] = (byte)(red * 255 + 0.5);
                    pixel[greenIndex] = (byte)(green * 255 + 0.5);
                    pixel[blueIndex] = (byte)(blue * 255 + 0.5);
                    Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
                }
            }
        }

        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, OptionsSettings[] vertices)
        {
            double minY = vertices[0].childLock, maxY = vertices[0].childLock;

            for (int index = 1; index < 3; index++)
            {
                if (minY > vertices[index].childLock)
                {
                    minY = vertices[index].childLock;
                }

                if (maxY < vertices[index].childLock)
                {
                    maxY = vertices[index].childLock;
                }
            }

            if (minY == maxY)
            {
                return;
            }

            int startRow = (int)Math.Floor(minY), endRow = (int)Math.Ceiling(maxY);

            if (startRow < 0)
            {
                startRow = 0;
            }

            int width = surface.Width, height = surface.Height;

            byte[] pixel = new byte[4];

            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];

            int redIndex = 0, greenIndex = 1, blueIndex = 2, alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;

            pixel[alphaIndex] = (byte)alpha;

            if (endRow >= height)
            {
                endRow = height - 1;
            }

            for (int row = startRow; row <= endRow; row++)
            {
                int count = 0;

                for (int edge = 0; edge < 3; edge++)
                {
                    OptionsSettings start = vertices[edge], end = vertices[(edge + 1) % 3];

                    if (!IntersectEdge(row, start.parentLine, start.childLock, end.parentLine, end.childLock, ref edgeX[count]))
                    {
                        continue;
                    }

                    edgeRed[count] = start.currentUrl + (end.currentUrl - start.currentUrl) * (row - start.childLock) / (end.childLock - start.childLock);
                    edgeGreen[count] = start.filterSet + (end.filterSet - start.filterSet) * (row - start.childLock) / (end.childLock - start.childLock);
                    edgeBlue[count] = start.nextName + (end.nextName - start.nextName) * (row - start.childLock) / (end.childLock - start.childLock);
                    count++;
                }

                if (count != 2)
                {
                    continue;
                }

                int left, right, leftEdge, rightEdge;

                if (edgeX[0] < edgeX[1])
                {
                    left = (int)Math.Floor(edgeX[0]);
                    right = (int)Math.Ceiling(edgeX[1]);
                    leftEdge = 0;
                    rightEdge = 1;
                }
                else
                {
                    left = (int)Math.Floor(edgeX[1]);
                    right = (int)Math.Ceiling(edgeX[0]);
                    leftEdge = 1;
                    rightEdge = 0;
                }

                int firstColumn = left, lastColumn = right;

                if (firstColumn < 0)
                {
                    firstColumn = 0;
                }

                if (lastColumn > width)
                {
                    lastColumn = width;
                }

                double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
                double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
                double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);
                double red = edgeRed[leftEdge] + (firstColumn - left) * redStep;
                double green = edgeGreen[leftEdge] + (firstColumn - left) * greenStep;
                double blue = edgeBlue[leftEdge] + (firstColumn - left) * blueStep;

                for (int column = firstColumn; column < lastColumn; column++)
                {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;
                    pixel[redIndex] = (byte)(red * 255 + 0.5);
                    pixel[greenIndex] = (byte)(green * 255 + 0.5);
                    pixel[blueIndex] = (byte)(blue * 255 + 0.5);
                    Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
                }
            }
        }

        internal static void QuotePlugin(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            PdfMatrix inverse = GetInverseShadingTransform(shading, transform);

            if (inverse is null)
            {
                return;
            }

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (domain.Length < 4)
            {
                return;
            }

            double xMin = domain.GetElementAsNumber(0), xMax = domain.GetElementAsNumber(1), yMin = domain.GetElementAsNumber(2), yMax = domain.GetElementAsNumber(3);
            int width = surface.Width, height = surface.Height;

            double[] point = new double[2];
            double[] color;
            byte[] rgba = new byte[4];

            rgba[3] = (byte)alpha;

            if (surface is PdfIntRenderingSurface)
            {
                int[] bitmap = (surface as PdfIntRenderingSurface).Bitmap;

                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double x = column, y = row;

                        inverse.TransformPoint(ref x, ref y);

                        if (x < xMin || x > xMax || y < yMin || y > yMax)
                        {
                            continue;
                        }

                        point[0] = x;
                        point[1] = y;

                        color = shading.CalculateColor(point);

                        shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);

                        bitmap[row * width + column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                    }
                }
            }
            else if (surface is PdfByteRenderingSurface)
            {
                byte[] bitmap = (surface as PdfByteRenderingSurface).Bitmap;

                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double x = column, y = row;

                        inverse.TransformPoint(ref x, ref y);

                        if (x < xMin || x > xMax || y < yMin || y > yMax)
                        {
                            continue;
                        }

                        point[0] = x;
                        point[1] = y;

                        color = shading.CalculateColor(point);

                        shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);
                        Buffer.BlockCopy(rgba, 0, bitmap, (row * width + column) * 4, 4);
                    }
                }
            }
        }

        internal static void RegisterMemory(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords is null || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0), y0 = coords.GetElementAsNumber(1), x1 = coords.GetElementAsNumber(2), y1 = coords.GetElementAsNumber(3);
            double t0 = 0, t1 = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain is not null && domain.Length > 1)
            {
                t0 = domain.GetElementAsNumber(0);
                t1 = domain.GetElementAsNumber(1);
            }

            int width = surface.Width, height = surface.Height;
            double dx = x1 - x0, dy = y1 - y0, lengthSquared = dx * dx + dy * dy;
            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();

            Array bitmap = null;

            int redIndex = 0, greenIndex = 0, blueIndex = 0, alphaIndex = 0;

            if (surface is PdfIntRenderingSurface)
            {
                bitmap = (surface as PdfIntRenderingSurface).Bitmap;
                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            }
            else if (surface is PdfByteRenderingSurface)
            {
                redIndex = 0;
                greenIndex = 1;
                blueIndex = 2;
                alphaIndex = 3;
                bitmap = (surface as PdfByteRenderingSurface).Bitmap;
            }

            if (bitmap is not null)
            {
                double[] parameter = new double[1];
                double[] color;

                byte[] colorTable = new byte[1024];
                byte[] rgb = new byte[3];

                for (int index = 0; index < SymbolLayout.parentLine; index++)
                {
                    parameter[0] = (t1 - t0) * index / parentLine + t0;
                    color = shading.CalculateColor(parameter);

                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                    colorTable[4 * index + alphaIndex] = (byte)alpha;
                    colorTable[4 * index + redIndex] = rgb[0];
                    colorTable[4 * index + greenIndex] = rgb[1];
                    colorTable[4 * index + blueIndex] = rgb[2];
                }

                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double x = column, y = row;
                        inverse.TransformPoint(ref x, ref y);

                        int tableIndex = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255);

                        if (tableIndex < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }

                            tableIndex = 0;
                        }
                        else if (tableIndex >= parentLine)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }

                            tableIndex = 255;
                        }

                        Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap, (row * width + column) * 4, 4);

                    }
                }
            }
        }

        internal static void ReduceOptions(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords is null || coords.Length < 6)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0), y0 = coords.GetElementAsNumber(1), r0 = coords.GetElementAsNumber(2), x1 = coords.GetElementAsNumber(3), y1 = coords.GetElementAsNumber(4), r1 = coords.GetElementAsNumber(5);
            double t0 = 0, t1 = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain is not null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width, height = surface.Height;
            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();

            bool startContainsEnd = false;

            if (r0 > r1)
            {
                if (Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    startContainsEnd = true;
                }
            }

            Array bitmap = null;

            int redIndex = 0, greenIndex = 0, blueIndex = 0, alphaIndex = 0;

            if (surface is PdfIntRenderingSurface)
            {
                bitmap = (surface as PdfIntRenderingSurface).Bitmap;
                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            }
            else if (surface is PdfByteRenderingSurface)
            {
                redIndex = 0;
                greenIndex = 1;
                blueIndex = 2;
                alphaIndex = 3;
                bitmap = (surface as PdfByteRenderingSurface).Bitmap;
            }

            if (bitmap is not null)
            {
                double[] parameter = new double[1];
                double[] color;

                byte[] colorTable = new byte[1024];
                byte[] rgb = new byte[3];

                for (int index = 0; index < SymbolLayout.parentLine; index++)
                {
                    parameter[0] = (t1 - t0) * index / parentLine + t0;
                    color = shading.CalculateColor(parameter);

                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                    colorTable[4 * index + alphaIndex] = (byte)alpha;
                    colorTable[4 * index + redIndex] = rgb[0];
                    colorTable[4 * index + greenIndex] = rgb[1];
                    colorTable[4 * index + blueIndex] = rgb[2];
                }

                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double x = column, y = row;
                        inverse.TransformPoint(ref x, ref y);

                        double quadraticB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double quadraticC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
                        double s;

                        if (quadraticA == 0)
                        {
                            s = -quadraticC / quadraticB;
                        }
                        else
                        {
                            double discriminant = quadraticB * quadraticB - 4 * quadraticA * quadraticC;

                            if (discriminant < 0)
                            {
                                continue;
                            }

                            double root = Math.Sqrt(discriminant), smaller, larger;

                            if (quadraticA > 0)
                            {
                                smaller = (-quadraticB - root) / (2 * quadraticA);
                                larger = (-quadraticB + root) / (2 * quadraticA);
                            }
                            else
                            {
                                larger = (-quadraticB - root) / (2 * quadraticA);
                                smaller = (-quadraticB + root) / (2 * quadraticA);
                            }

                            if (startContainsEnd)
                            {
                                if (smaller >= 0 || shading.Extend[0])
                                {
                                    s = smaller;
                                }
                                else
                                {
                                    s = larger;
                                }
                            }
                            else if (larger <= 1 || shading.Extend[1])
                            {
                                s = larger;
                            }
                            else
                            {
                                s = smaller;
                            }

                            if (r0 + s * (r1 - r0) < 0)
                            {
                                continue;
                            }
                        }

                        int tableIndex = (int)(s * 255);

                        if (tableIndex < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }

                            tableIndex = 0;
                        }

                        if (tableIndex >= parentLine)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }

                            tableIndex = 255;
                        }

                        Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap, (row * width + column) * 4, 4);

                    }
                }
            }
        }

        internal static void OpenCondition(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            FunctionScope reader = new FunctionScope();

            if (!reader.SplitCondition(shading))
            {
                return;
            }

            OptionsSettings[] triangle = new OptionsSettings[3] { new OptionsSettings(), new OptionsSettings(), new OptionsSettings() };

            int flag, index;
            OptionsSettings vertex;

            while (!reader.SortConfig)
            {
                vertex = new OptionsSettings();
                flag = reader.GenerateAddin(vertex, transform, conversionMode);

                if (flag == 0)
                {
                    triangle[0] = vertex;

                    for (index = 1; index < 3; index++)
                    {
                        flag = reader.GenerateAddin(triangle[index], transform, conversionMode);
                    }
                }
                else
                {
                    if (flag == 1)
                    {
                        triangle[0] = triangle[1];
                    }

                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                FillTriangle(surface, alpha, triangle);
            }
        }

        internal static void DisposeOutline(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (verticesPerRow < 2)
            {
                return;
            }

            FunctionScope reader = new FunctionScope();

            if (!reader.SplitCondition(shading))
            {
                return;
            }

            OptionsSettings[] vertices = new OptionsSettings[verticesPerRow * 2];

            for (int index = 0; index < vertices.Length; index++)
            {
                vertices[index] = new OptionsSettings();
            }

            if (!reader.RegisterAssistant(vertices, 0, verticesPerRow, transform, conversionMode))
            {
                return;
            }

            int rowSelector = 0;

            for (; ; )
            {
                int currentRow = rowSelector * verticesPerRow, nextRow = (1 - rowSelector) * verticesPerRow;

                if (!reader.RegisterAssistant(vertices, nextRow, verticesPerRow, transform, conversionMode))
                {
                    return;
                }

                OptionsSettings[] triangle = new OptionsSettings[3];

                for (int index = 1; index < verticesPerRow; index++)
                {
                    triangle[0] = vertices[currentRow + index];
                    triangle[1] = vertices[nextRow + index - 1];
                    triangle[2] = vertices[currentRow + index - 1];
                    FillTriangle(surface, alpha, triangle);
                    triangle[2] = vertices[nextRow + index];
                    FillTriangle(surface, alpha, triangle);
                }

                rowSelector = 1 - rowSelector;
            }
        }

        private static void FillTriangle(PdfRenderingSurface surface, int alpha, OptionsSettings[] vertices)
        {
            double minY = vertices[0].childLock, maxY = vertices[0].childLock;

            for (int index = 1; index < 3; index++)
            {
                if (minY > vertices[index].childLock)
                {
                    minY = vertices[index].childLock;
                }

                if (maxY < vertices[index].childLock)
                {
                    maxY = vertices[index].childLock;
                }
            }

            if (minY == maxY)
            {
                return;
            }

            int startRow = (int)Math.Floor(minY), endRow = (int)Math.Ceiling(maxY);

            if (startRow < 0)
            {
                startRow = 0;
            }

            int width = surface.Width, height = surface.Height;

            byte[] pixel = new byte[4];

            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];
            Array bitmap = null;

            int redIndex = 0, greenIndex = 0, blueIndex = 0, alphaIndex = 0;


            if (surface is PdfIntRenderingSurface)
            {
                bitmap = (surface as PdfIntRenderingSurface).Bitmap;
                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            }
            else if (surface is PdfByteRenderingSurface)
            {
                redIndex = 0;
                greenIndex = 1;
                blueIndex = 2;
                alphaIndex = 3;
                bitmap = (surface as PdfByteRenderingSurface).Bitmap;
            }

            pixel[alphaIndex] = (byte)alpha;

            if (endRow >= height)
            {
                endRow = height - 1;
            }

            for (int row = startRow; row <= endRow; row++)
            {
                int count = 0;

                for (int edge = 0; edge < 3; edge++)
                {
                    OptionsSettings start = vertices[edge], end = vertices[(edge + 1) % 3];

                    if (!IntersectEdge(row, start.parentLine, start.childLock, end.parentLine, end.childLock, ref edgeX[count]))
                    {
                        continue;
                    }

                    edgeRed[count] = start.currentUrl + (end.currentUrl - start.currentUrl) * (row - start.childLock) / (end.childLock - start.childLock);
                    edgeGreen[count] = start.filterSet + (end.filterSet - start.filterSet) * (row - start.childLock) / (end.childLock - start.childLock);
                    edgeBlue[count] = start.nextName + (end.nextName - start.nextName) * (row - start.childLock) / (end.childLock - start.childLock);
                    count++;
                }

                if (count != 2)
                {
                    continue;
                }

                int left, right, leftEdge, rightEdge;

                if (edgeX[0] < edgeX[1])
                {
                    left = (int)Math.Floor(edgeX[0]);
                    right = (int)Math.Ceiling(edgeX[1]);
                    leftEdge = 0;
                    rightEdge = 1;
                }
                else
                {
                    left = (int)Math.Floor(edgeX[1]);
                    right = (int)Math.Ceiling(edgeX[0]);
                    leftEdge = 1;
                    rightEdge = 0;
                }

                int firstColumn = left, lastColumn = right;

                if (firstColumn < 0)
                {
                    firstColumn = 0;
                }

                if (lastColumn > width)
                {
                    lastColumn = width;
                }

                double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
                double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
                double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);
                double red = edgeRed[leftEdge] + (firstColumn - left) * redStep;
                double green = edgeGreen[leftEdge] + (firstColumn - left) * greenStep;
                double blue = edgeBlue[leftEdge] + (firstColumn - left) * blueStep;

                for (int column = firstColumn; column < lastColumn; column++)
                {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;
                    pixel[redIndex] = (byte)(red * 255 + 0.5);
                    pixel[greenIndex] = (byte)(green * 255 + 0.5);
                    pixel[blueIndex] = (byte)(blue * 255 + 0.5);
                    Buffer.BlockCopy(pixel, 0, bitmap, (row * width + column) * 4, 4);
                }
            }
        }
    }
}
