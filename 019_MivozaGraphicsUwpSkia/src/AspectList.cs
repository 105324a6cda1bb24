using System;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Uwp.Skia
{
    internal class AspectList
    {
        internal const int timer = 256;

        public AspectList()
        {
        }

        private static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix pageMatrix)
        {
            PdfMatrix shadingMatrix = new PdfMatrix();
            PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (matrixArray != null)
            {
                shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
            }

            PdfMatrix inverseMatrix = new PdfMatrix(pageMatrix);

            inverseMatrix.Invert();

            PdfMatrix inverseShadingMatrix = new PdfMatrix(shadingMatrix);

            inverseShadingMatrix.Invert();
            inverseMatrix.Multiply(inverseShadingMatrix, true);

            return inverseMatrix;
        }

        private static bool IntersectScanline(int scanLine, double startX, double startY, double endX, double endY, ref double intersectionX)
        {
            if (startY == endY)
            {
                return false;
            }

            if (startY < endY)
            {
                if (scanLine < startY || scanLine >= endY)
                {
                    return false;
                }
            }
            else if (scanLine < endY || scanLine >= startY)
            {
                return false;
            }

            intersectionX = startX + (endX - startX) * (scanLine - startY) / (endY - startY);
            return true;
        }

        internal static void HideBookmark(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            PdfMatrix inverseMatrix = GetInverseShadingMatrix(shading, matrix);
            if (inverseMatrix == null)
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

            rgba[3] = (byte)alpha;
            var bitmap = surface.Bitmap as int[][];
            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double px = column;
                    double py = row;
                    inverseMatrix.TransformPoint(ref px, ref py);

                    if (px >= xMin && px <= xMax && py >= yMin && py <= yMax)
                    {
                        point[0] = px;
                        point[1] = py;
                        double[] components = shading.CalculateColor(point);
                        shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, conversionMode);
                        bitmap[row][column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                    }
                }
            }
        }

        internal static void HideBookmark(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            PdfMatrix inverseMatrix = GetInverseShadingMatrix(shading, matrix);
            if (inverseMatrix == null)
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

            rgba[3] = (byte)alpha;
            var bitmap = surface.Bitmap as byte[][];
            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double px = column;
                    double py = row;
                    inverseMatrix.TransformPoint(ref px, ref py);

                    if (px >= xMin && px <= xMax && py >= yMin && py <= yMax)
                    {
                        point[0] = px;
                        point[1] = py;
                        double[] components = shading.CalculateColor(point);
                        shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, conversionMode);
                        Buffer.BlockCopy(rgba, 0, bitmap[row], column * 4, 4);
                    }
                }
            }
        }

        internal static void AllocateSymbol(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
                return;

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);
            double t0 = 0;
            double t1 = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null && domain.Length > 1)
            {
                t0 = domain.GetElementAsNumber(0);
                t1 = domain.GetElementAsNumber(1);
            }

            int width = surface.Width;
            int height = surface.Height;
            double dx = x1 - x0;
            double dy = y1 - y0;
            double lengthSquared = dx * dx + dy * dy;
            PdfMatrix inverseMatrix = new PdfMatrix(matrix);

            inverseMatrix.Invert();

            var bitmap = surface.Bitmap as int[][];
            int alphaIndex = 3;
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            double[] input = new double[1];
            double[] components = new double[3];
            byte[] colorTable = new byte[256 * 4];
            byte[] rgb = new byte[3];

            for (int i = 0; i < 256; i++)
            {
                input[0] = (t1 - t0) * i / 256.0 + t0;
                components = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionMode);
                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = rgb[0];
                colorTable[4 * i + greenIndex] = rgb[1];
                colorTable[4 * i + blueIndex] = rgb[2];
            }

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double px = column;
                    double py = row;
                    inverseMatrix.TransformPoint(ref px, ref py);

                    int index = (int)(((px - x0) * dx + (py - y0) * dy) / lengthSquared * 255.0);
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        index = 0;
                    }
                    else if (index >= 256)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        index = 255;
                    }

                    Buffer.BlockCopy(colorTable, index * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        internal static void AllocateSymbol(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
                return;

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);
            double t0 = 0;
            double t1 = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null && domain.Length > 1)
            {
                t0 = domain.GetElementAsNumber(0);
                t1 = domain.GetElementAsNumber(1);
            }

            int width = surface.Width;
            int height = surface.Height;
            double dx = x1 - x0;
            double dy = y1 - y0;
            double lengthSquared = dx * dx + dy * dy;
            PdfMatrix inverseMatrix = new PdfMatrix(matrix);

            inverseMatrix.Invert();
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            var bitmap = surface.Bitmap as byte[][];
            double[] input = new double[1];
            double[] components = new double[3];
            byte[] colorTable = new byte[256 * 4];
            byte[] rgb = new byte[3];

            for (int i = 0; i < 256; i++)
            {
                input[0] = (t1 - t0) * i / 256.0 + t0;
                components = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionMode);
                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = rgb[0];
                colorTable[4 * i + greenIndex] = rgb[1];
                colorTable[4 * i + blueIndex] = rgb[2];
            }

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double px = column;
                    double py = row;
                    inverseMatrix.TransformPoint(ref px, ref py);

                    int index = (int)(((px - x0) * dx + (py - y0) * dy) / lengthSquared * 255.0);
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        index = 0;
                    }
                    else if (index >= 256)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        index = 255;
                    }

                    Buffer.BlockCopy(colorTable, index * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        internal static void ExtractAssembly(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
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
            double t0 = 0;
            double t1 = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null && domain.Length > 1)
            {
                t0 = domain.GetElementAsNumber(0);
                t1 = domain.GetElementAsNumber(1);
            }

            double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix inverseMatrix = new PdfMatrix(matrix);

            inverseMatrix.Invert();

            bool startContainsEnd = false;
            if (r0 > r1)
            {
                if (Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    startContainsEnd = true;
                }
            }

            var bitmap = surface.Bitmap as int[][];
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;
            double[] input = new double[1];
            double[] components = new double[3];
            byte[] colorTable = new byte[256 * 4];
            byte[] rgb = new byte[3];
            for (int i = 0; i < 256; i++)
            {
                input[0] = (t1 - t0) * i / 256 + t0;
                components = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionMode);
                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = rgb[0];
                colorTable[4 * i + greenIndex] = rgb[1];
                colorTable[4 * i + blueIndex] = rgb[2];
            }

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double px = column;
                    double py = row;
                    inverseMatrix.TransformPoint(ref px, ref py);

                    double quadB = -2.0 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double quadC = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;

                    double t;
                    if (quadA == 0)
                    {
                        t = -quadC / quadB;
                    }
                    else
                    {
                        double discriminant = quadB * quadB - 4.0 * quadA * quadC;
                        if (discriminant < 0)
                        {
                            continue;
                        }

                        double root = Math.Sqrt(discriminant);
                        double tLow;
                        double tHigh;
                        if (quadA > 0)
                        {
                            tLow = (-quadB - root) / (2 * quadA);
                            tHigh = (-quadB + root) / (2 * quadA);
                        }
                        else
                        {
                            tHigh = (-quadB - root) / (2 * quadA);
                            tLow = (-quadB + root) / (2 * quadA);
                        }

                        if (startContainsEnd)
                        {
                            if (tLow >= 0 || shading.Extend[0])
                            {
                                t = tLow;
                            }
                            else
                            {
                                t = tHigh;
                            }
                        }
                        else if (tHigh <= 1 || shading.Extend[1])
                        {
                            t = tHigh;
                        }
                        else
                        {
                            t = tLow;
                        }

                        if (r0 + t * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    int index = (int)(t * 255);
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        index = 0;
                    }

                    if (index >= 256)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        index = 255;
                    }

                    Buffer.BlockCopy(colorTable, index * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        internal static void ExtractAssembly(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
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
            double t0 = 0;
            double t1 = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null && domain.Length > 1)
            {
                t0 = domain.GetElementAsNumber(0);
                t1 = domain.GetElementAsNumber(1);
            }

            double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix inverseMatrix = new PdfMatrix(matrix);

            inverseMatrix.Invert();

            bool startContainsEnd = false;
            if (r0 > r1)
            {
                if (Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    startContainsEnd = true;
                }
            }

            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            var bitmap = surface.Bitmap as byte[][];
            double[] input = new double[1];
            double[] components = new double[3];
            byte[] colorTable = new byte[256 * 4];
            byte[] rgb = new byte[3];
            for (int i = 0; i < 256; i++)
            {
                input[0] = (t1 - t0) * i / 256 + t0;
                components = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionMode);
                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = rgb[0];
                colorTable[4 * i + greenIndex] = rgb[1];
                colorTable[4 * i + blueIndex] = rgb[2];
            }

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double px = column;
                    double py = row;
                    inverseMatrix.TransformPoint(ref px, ref py);

                    double quadB = -2.0 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double quadC = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;

                    double t;
                    if (quadA == 0)
                    {
                        t = -quadC / quadB;
                    }
                    else
                    {
                        double discriminant = quadB * quadB - 4.0 * quadA * quadC;
                        if (discriminant < 0)
                        {
                            continue;
                        }

                        double root = Math.Sqrt(discriminant);
                        double tLow;
                        double tHigh;
                        if (quadA > 0)
                        {
                            tLow = (-quadB - root) / (2 * quadA);
                            tHigh = (-quadB + root) / (2 * quadA);
                        }
                        else
                        {
                            tHigh = (-quadB - root) / (2 * quadA);
                            tLow = (-quadB + root) / (2 * quadA);
                        }

                        if (startContainsEnd)
                        {
                            if (tLow >= 0 || shading.Extend[0])
                            {
                                t = tLow;
                            }
                            else
                            {
                                t = tHigh;
                            }
                        }
                        else if (tHigh <= 1 || shading.Extend[1])
                        {
                            t = tHigh;
                        }
                        else
                        {
                            t = tLow;
                        }

                        if (r0 + t * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    int index = (int)(t * 255);
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        index = 0;
                    }

                    if (index >= 256)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        index = 255;
                    }

                    Buffer.BlockCopy(colorTable, index * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        internal static void AllocateTreeNode(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            WindowService meshReader = new WindowService();
            if (!meshReader.ShowWindow(shading))
                return;

            ProcessSerializer[] triangle = new ProcessSerializer[]
            {
                new ProcessSerializer(),
                new ProcessSerializer(),
                new ProcessSerializer(),
            };

            while (!meshReader.RemoveSymbol)
            {
                ProcessSerializer vertex = new ProcessSerializer();

                int edgeFlag = meshReader.FindBuilder(vertex, matrix, conversionMode);
                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;

                    for (int i = 1; i < 3; i++)
                    {
                        edgeFlag = meshReader.FindBuilder(triangle[i], matrix, conversionMode);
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

                FillTriangle(surface, alpha, triangle);
            }
        }

        internal static void AllocateTreeNode(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            WindowService meshReader = new WindowService();
            if (!meshReader.ShowWindow(shading))
                return;

            ProcessSerializer[] triangle = new ProcessSerializer[]
            {
                new ProcessSerializer(),
                new ProcessSerializer(),
                new ProcessSerializer(),
            };

            while (!meshReader.RemoveSymbol)
            {
                ProcessSerializer vertex = new ProcessSerializer();

                int edgeFlag = meshReader.FindBuilder(vertex, matrix, conversionMode);
                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;

                    for (int i = 1; i < 3; i++)
                    {
                        edgeFlag = meshReader.FindBuilder(triangle[i], matrix, conversionMode);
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

                FillTriangle(surface, alpha, triangle);
            }
        }

        internal static void InsertAssembly(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2)
                return;

            WindowService meshReader = new WindowService();
            if (!meshReader.ShowWindow(shading))
                return;

            ProcessSerializer[] vertices = new ProcessSerializer[verticesPerRow * 2];

            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new ProcessSerializer();
            }

            if (!meshReader.UnregisterConnection(vertices, 0, verticesPerRow, matrix, conversionMode))
                return;

            int currentRow = 0;
            while (true)
            {
                int currentOffset = currentRow * verticesPerRow;
                int nextOffset = (1 - currentRow) * verticesPerRow;
                if (!meshReader.UnregisterConnection(vertices, nextOffset, verticesPerRow, matrix, conversionMode))
                {
                    break;
                }

                ProcessSerializer[] triangle = new ProcessSerializer[3];

                for (int j = 1; j < verticesPerRow; j++)
                {
                    triangle[0] = vertices[currentOffset + j];
                    triangle[1] = vertices[nextOffset + j - 1];
                    triangle[2] = vertices[currentOffset + j - 1];

                    FillTriangle(surface, alpha, triangle);
                    triangle[2] = vertices[nextOffset + j];

                    FillTriangle(surface, alpha, triangle);
                }

                currentRow = 1 - currentRow;
            }
        }

        internal static void InsertAssembly(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2)
                return;

            WindowService meshReader = new WindowService();
            if (!meshReader.ShowWindow(shading))
                return;

            ProcessSerializer[] vertices = new ProcessSerializer[verticesPerRow * 2];

            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new ProcessSerializer();
            }

            if (!meshReader.UnregisterConnection(vertices, 0, verticesPerRow, matrix, conversionMode))
                return;

            int currentRow = 0;
            while (true)
            {
                int currentOffset = currentRow * verticesPerRow;
                int nextOffset = (1 - currentRow) * verticesPerRow;
                if (!meshReader.UnregisterConnection(vertices, nextOffset, verticesPerRow, matrix, conversionMode))
                {
                    break;
                }

                ProcessSerializer[] triangle = new ProcessSerializer[3];

                for (int j = 1; j < verticesPerRow; j++)
                {
                    triangle[0] = vertices[currentOffset + j];
                    triangle[1] = vertices[nextOffset + j - 1];
                    triangle[2] = vertices[currentOffset + j - 1];

                    FillTriangle(surface, alpha, triangle);
                    triangle[2] = vertices[nextOffset + j];

                    FillTriangle(surface, alpha, triangle);
                }

                currentRow = 1 - currentRow;
            }
        }

        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, ProcessSerializer[] triangle)
        {
            double minY = triangle[0].nextContainer;
            double maxY = triangle[0].nextContainer;

            for (int i = 1; i < 3; i++)
            {
                if (minY > triangle[i].nextContainer)
                {
                    minY = triangle[i].nextContainer;
                }

                if (maxY < triangle[i].nextContainer)
                {
                    maxY = triangle[i].nextContainer;
                }
            }

            if (minY == maxY)
                return;

            int startRow = (int)Math.Floor(minY);
            int endRow = (int)Math.Ceiling(maxY);

            if (startRow < 0)
            {
                startRow = 0;
            }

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
            var bitmap = surface.Bitmap as int[][];
            pixel[alphaIndex] = (byte)alpha;
            if (endRow >= height)
            {
                endRow = height - 1;
            }

            for (int y = startRow; y <= endRow; y++)
            {
                int edgeCount = 0;

                for (int edge = 0; edge < 3; edge++)
                {
                    ProcessSerializer start = triangle[edge];
                    ProcessSerializer end = triangle[(edge + 1) % 3];

                    if (IntersectScanline(y, start.timer, start.nextContainer, end.timer, end.nextContainer, ref edgeX[edgeCount]))
                    {
                        edgeRed[edgeCount] = start.valuesMap + (end.valuesMap - start.valuesMap) * (y - start.nextContainer) / (end.nextContainer - start.nextContainer);
                        edgeGreen[edgeCount] = start.captionEnabled + (end.captionEnabled - start.captionEnabled) * (y - start.nextContainer) / (end.nextContainer - start.nextContainer);
                        edgeBlue[edgeCount] = start.containerID + (end.containerID - start.containerID) * (y - start.nextContainer) / (end.nextContainer - start.nextContainer);
                        edgeCount++;
                    }
                }

                if (edgeCount != 2)
                {
                    continue;
                }

                int left;
                int right;
                int leftEdge;
                int rightEdge;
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

                int fromX = left;
                int toX = right;
                if (fromX < 0)
                {
                    fromX = 0;
                }

                if (toX > width)
                {
                    toX = width;
                }

                double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
                double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
                double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);
                double red = edgeRed[leftEdge] + (fromX - left) * redStep;
                double green = edgeGreen[leftEdge] + (fromX - left) * greenStep;
                double blue = edgeBlue[leftEdge] + (fromX - left) * blueStep;

                for (int x = fromX; x < toX; x++)
                {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;
                    pixel[redIndex] = (byte)(red * 255.0 + 0.5);
                    pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
                    pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
                    Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
                }
            }
        }

        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, ProcessSerializer[] triangle)
        {
            double minY = triangle[0].nextContainer;
            double maxY = triangle[0].nextContainer;

            for (int i = 1; i < 3; i++)
            {
                if (minY > triangle[i].nextContainer)
                {
                    minY = triangle[i].nextContainer;
                }

                if (maxY < triangle[i].nextContainer)
                {
                    maxY = triangle[i].nextContainer;
                }
            }

            if (minY == maxY)
                return;

            int startRow = (int)Math.Floor(minY);
            int endRow = (int)Math.Ceiling(maxY);

            if (startRow < 0)
            {
                startRow = 0;
            }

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
            var bitmap = surface.Bitmap as byte[][];
            pixel[alphaIndex] = (byte)alpha;
            if (endRow >= height)
            {
                endRow = height - 1;
            }

            for (int y = startRow; y <= endRow; y++)
            {
                int edgeCount = 0;

                for (int edge = 0; edge < 3; edge++)
                {
                    ProcessSerializer start = triangle[edge];
                    ProcessSerializer end = triangle[(edge + 1) % 3];

                    if (IntersectScanline(y, start.timer, start.nextContainer, end.timer, end.nextContainer, ref edgeX[edgeCount]))
                    {
                        edgeRed[edgeCount] = start.valuesMap + (end.valuesMap - start.valuesMap) * (y - start.nextContainer) / (end.nextContainer - start.nextContainer);
                        edgeGreen[edgeCount] = start.captionEnabled + (end.captionEnabled - start.captionEnabled) * (y - start.nextContainer) / (end.nextContainer - start.nextContainer);
                        edgeBlue[edgeCount] = start.containerID + (end.containerID - start.containerID) * (y - start.nextContainer) / (end.nextContainer - start.nextContainer);
                        edgeCount++;
                    }
                }

                if (edgeCount != 2)
                {
                    continue;
                }

                int left;
                int right;
                int leftEdge;
                int rightEdge;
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

                int fromX = left;
                int toX = right;
                if (fromX < 0)
                {
                    fromX = 0;
                }

                if (toX > width)
                {
                    toX = width;
                }

                double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
                double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
                double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);
                double red = edgeRed[leftEdge] + (fromX - left) * redStep;
                double green = edgeGreen[leftEdge] + (fromX - left) * greenStep;
                double blue = edgeBlue[leftEdge] + (fromX - left) * blueStep;

                for (int x = fromX; x < toX; x++)
                {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;
                    pixel[redIndex] = (byte)(red * 255.0 + 0.5);
                    pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
                    pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
                    Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
                }
            }
        }

        internal static void HideBookmark(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            PdfMatrix inverseMatrix = GetInverseShadingMatrix(shading, matrix);
            if (inverseMatrix == null)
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

            rgba[3] = (byte)alpha;
            var intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                var bitmap = (int[])intSurface.Bitmap;
                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double px = column;
                        double py = row;
                        inverseMatrix.TransformPoint(ref px, ref py);

                        if (px >= xMin && px <= xMax && py >= yMin && py <= yMax)
                        {
                            point[0] = px;
                            point[1] = py;
                            double[] components = shading.CalculateColor(point);
                            shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, conversionMode);
                            bitmap[row * width + column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                        }
                    }
                }

                return;
            }

            var byteSurface = surface as PdfByteRenderingSurface;
            if (byteSurface != null)
            {
                byte[] byteBitmap = (byte[])byteSurface.Bitmap;

                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double px = column;
                        double py = row;
                        inverseMatrix.TransformPoint(ref px, ref py);

                        if (px >= xMin && px <= xMax && py >= yMin && py <= yMax)
                        {
                            point[0] = px;
                            point[1] = py;

                            double[] components = shading.CalculateColor(point);
                            shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, conversionMode);
                            Buffer.BlockCopy(rgba, 0, byteBitmap, (row * width + column) * 4, 4);
                        }
                    }
                }
            }
        }

        internal static void AllocateSymbol(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
                return;

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);
            double t0 = 0;
            double t1 = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null && domain.Length > 1)
            {
                t0 = domain.GetElementAsNumber(0);
                t1 = domain.GetElementAsNumber(1);
            }

            int width = surface.Width;
            int height = surface.Height;
            double dx = x1 - x0;
            double dy = y1 - y0;
            double lengthSquared = dx * dx + dy * dy;
            PdfMatrix inverseMatrix = new PdfMatrix(matrix);

            inverseMatrix.Invert();
            System.Array bitmap = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;
            var intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                bitmap = intSurface.Bitmap;
                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            }
            else
            {
                var byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;
                    bitmap = byteSurface.Bitmap;
                }
            }

            if (bitmap != null)
            {
                double[] input = new double[1];
                double[] components = new double[3];

                byte[] colorTable = new byte[256 * 4];
                byte[] rgb = new byte[3];

                for (int i = 0; i < 256; i++)
                {
                    input[0] = (t1 - t0) * i / 256.0 + t0;
                    components = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionMode);
                    colorTable[4 * i + alphaIndex] = (byte)alpha;
                    colorTable[4 * i + redIndex] = rgb[0];
                    colorTable[4 * i + greenIndex] = rgb[1];
                    colorTable[4 * i + blueIndex] = rgb[2];
                }

                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double px = column;
                        double py = row;
                        inverseMatrix.TransformPoint(ref px, ref py);

                        int index = (int)(((px - x0) * dx + (py - y0) * dy) / lengthSquared * 255.0);
                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }

                            index = 0;
                        }
                        else if (index >= 256)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }

                            index = 255;
                        }

                        Buffer.BlockCopy(colorTable, index * 4, bitmap, (row * width + column) * 4, 4);
                    }
                }
            }
        }

        internal static void ExtractAssembly(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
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

            double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix inverseMatrix = new PdfMatrix(matrix);

            inverseMatrix.Invert();

            bool startContainsEnd = false;
            if (r0 > r1)
            {
                if (Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    startContainsEnd = true;
                }
            }

            System.Array bitmap = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;
            var intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                bitmap = intSurface.Bitmap;
                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            }
            else
            {
                var byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;
                    bitmap = byteSurface.Bitmap;
                }
            }

            if (bitmap != null)
            {
                double[] input = new double[1];
                double[] components = new double[3];
                byte[] colorTable = new byte[256 * 4];
                byte[] rgb = new byte[3];

                for (int i = 0; i < 256; i++)
                {
                    input[0] = (t1 - t0) * i / 256 + t0;
                    components = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionMode);
                    colorTable[4 * i + alphaIndex] = (byte)alpha;
                    colorTable[4 * i + redIndex] = rgb[0];
                    colorTable[4 * i + greenIndex] = rgb[1];
                    colorTable[4 * i + blueIndex] = rgb[2];
                }

                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double px = column;
                        double py = row;
                        inverseMatrix.TransformPoint(ref px, ref py);

                        double quadB = -2.0 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double quadC = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;

                        double t;
                        if (quadA == 0)
                        {
                            t = -quadC / quadB;
                        }
                        else
                        {
                            double discriminant = quadB * quadB - 4.0 * quadA * quadC;

                            if (discriminant < 0)
                            {
                                continue;
                            }

                            double root = Math.Sqrt(discriminant);
                            double tLow;
                            double tHigh;
                            if (quadA > 0)
                            {
                                tLow = (-quadB - root) / (2 * quadA);
                                tHigh = (-quadB + root) / (2 * quadA);
                            }
                            else
                            {
                                tHigh = (-quadB - root) / (2 * quadA);
                                tLow = (-quadB + root) / (2 * quadA);
                            }

                            if (startContainsEnd)
                            {
                                if (tLow >= 0 || shading.Extend[0])
                                {
                                    t = tLow;
                                }
                                else
                                {
                                    t = tHigh;
                                }
                            }
                            else if (tHigh <= 1 || shading.Extend[1])
                            {
                                t = tHigh;
                            }
                            else
                            {
                                t = tLow;
                            }

                            if (r0 + t * (r1 - r0) < 0)
                            {
                                continue;
                            }
                        }

                        int index = (int)(t * 255);
                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }

                            index = 0;
                        }

                        if (index >= 256)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }

                            index = 255;
                        }

                        Buffer.BlockCopy(colorTable, index * 4, bitmap, (row * width + column) * 4, 4);
                    }
                }
            }
        }

        internal static void AllocateTreeNode(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            WindowService meshReader = new WindowService();
            if (!meshReader.ShowWindow(shading))
                return;

            ProcessSerializer[] triangle = new ProcessSerializer[]
            {
                new ProcessSerializer(),
                new ProcessSerializer(),
                new ProcessSerializer(),
            };

            while (!meshReader.RemoveSymbol)
            {
                ProcessSerializer vertex = new ProcessSerializer();
                int edgeFlag = meshReader.FindBuilder(vertex, matrix, conversionMode);
                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;

                    for (int i = 1; i < 3; i++)
                    {
                        edgeFlag = meshReader.FindBuilder(triangle[i], matrix, conversionMode);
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

                FillTriangle(surface, alpha, triangle);
            }
        }

        internal static void InsertAssembly(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2)
                return;

            WindowService meshReader = new WindowService();
            if (!meshReader.ShowWindow(shading))
                return;

            ProcessSerializer[] vertices = new ProcessSerializer[verticesPerRow * 2];

            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new ProcessSerializer();
            }

            if (!meshReader.UnregisterConnection(vertices, 0, verticesPerRow, matrix, conversionMode))
                return;

            int currentRow = 0;
            while (true)
            {
                int currentOffset = currentRow * verticesPerRow;
                int nextOffset = (1 - currentRow) * verticesPerRow;
                if (!meshReader.UnregisterConnection(vertices, nextOffset, verticesPerRow, matrix, conversionMode))
                {
                    break;
                }

                ProcessSerializer[] triangle = new ProcessSerializer[3];

                for (int j = 1; j < verticesPerRow; j++)
                {
                    triangle[0] = vertices[currentOffset + j];
                    triangle[1] = vertices[nextOffset + j - 1];
                    triangle[2] = vertices[currentOffset + j - 1];

                    FillTriangle(surface, alpha, triangle);
                    triangle[2] = vertices[nextOffset + j];

                    FillTriangle(surface, alpha, triangle);
                }

                currentRow = 1 - currentRow;
            }
        }

        private static void FillTriangle(PdfRenderingSurface surface, int alpha, ProcessSerializer[] triangle)
        {
            double minY = triangle[0].nextContainer;
            double maxY = triangle[0].nextContainer;

            for (int i = 1; i < 3; i++)
            {
                if (minY > triangle[i].nextContainer)
                {
                    minY = triangle[i].nextContainer;
                }

                if (maxY < triangle[i].nextContainer)
                {
                    maxY = triangle[i].nextContainer;
                }
            }

            if (minY == maxY)
                return;

            int startRow = (int)Math.Floor(minY);
            int endRow = (int)Math.Ceiling(maxY);

            if (startRow < 0)
            {
                startRow = 0;
            }

            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];
            System.Array bitmap = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;
            var intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                bitmap = (System.Array)intSurface.Bitmap;
                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            }
            else
            {
                var byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;
                    bitmap = (System.Array)byteSurface.Bitmap;
                }
            }

            pixel[alphaIndex] = (byte)alpha;
            if (endRow >= height)
            {
                endRow = height - 1;
            }

            for (int y = startRow; y <= endRow; y++)
            {
                int edgeCount = 0;

                for (int edge = 0; edge < 3; edge++)
                {
                    ProcessSerializer start = triangle[edge];
                    ProcessSerializer end = triangle[(edge + 1) % 3];

                    if (IntersectScanline(y, start.timer, start.nextContainer, end.timer, end.nextContainer, ref edgeX[edgeCount]))
                    {
                        edgeRed[edgeCount] = start.valuesMap + (end.valuesMap - start.valuesMap) * (y - start.nextContainer) / (end.nextContainer - start.nextContainer);
                        edgeGreen[edgeCount] = start.captionEnabled + (end.captionEnabled - start.captionEnabled) * (y - start.nextContainer) / (end.nextContainer - start.nextContainer);
                        edgeBlue[edgeCount] = start.containerID + (end.containerID - start.containerID) * (y - start.nextContainer) / (end.nextContainer - start.nextContainer);
                        edgeCount++;
                    }
                }

                if (edgeCount != 2)
                {
                    continue;
                }

                int left;
                int right;
                int leftEdge;
                int rightEdge;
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

                int fromX = left;
                int toX = right;
                if (fromX < 0)
                {
                    fromX = 0;
                }

                if (toX > width)
                {
                    toX = width;
                }

                double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
                double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
                double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);
                double red = edgeRed[leftEdge] + (fromX - left) * redStep;
                double green = edgeGreen[leftEdge] + (fromX - left) * greenStep;
                double blue = edgeBlue[leftEdge] + (fromX - left) * blueStep;

                for (int x = fromX; x < toX; x++)
                {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;
                    pixel[redIndex] = (byte)(red * 255.0 + 0.5);
                    pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
                    pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
                    Buffer.BlockCopy(pixel, 0, bitmap, (y * width + x) * 4, 4);
                }
            }
        }
    }
}
