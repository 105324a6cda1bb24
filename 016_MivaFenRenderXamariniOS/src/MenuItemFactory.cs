using System;

using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class MenuItemFactory
    {
        internal const int uriCount = 256;

        internal static void UpdateWindow(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionFlags)
        {
            PdfMatrix inverseMatrix = GetInverseShadingMatrix(shading, matrix);

            if (inverseMatrix == null)
            {
                return;
            }

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null && domain.Length < 4)
            {
                return;
            }

            double xMin = domain != null ? domain.GetElementAsNumber(0) : 0;
            double xMax = domain != null ? domain.GetElementAsNumber(1) : 1;
            double yMin = domain != null ? domain.GetElementAsNumber(2) : 0;
            double yMax = domain != null ? domain.GetElementAsNumber(3) : 1;

            int width = surface.Width;
            int height = surface.Height;

            double[] point = new double[2];
            double[] color;

            byte[] rgb = new byte[4];
            rgb[3] = (byte)alpha;

            int[][] bitmap = surface.Bitmap;

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double px = (double)x;
                    double py = (double)y;

                    inverseMatrix.TransformPoint(ref px, ref py);

                    if (!(px < xMin) && !(px > xMax) && !(py < yMin) && !(py > yMax))
                    {
                        point[0] = px;
                        point[1] = py;

                        color = shading.CalculateColor(point);

                        shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);

                        bitmap[y][x] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                    }
                }
            }
        }

        internal static void UpdateWindow(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionFlags)
        {
            PdfMatrix inverseMatrix = GetInverseShadingMatrix(shading, matrix);

            if (inverseMatrix == null)
            {
                return;
            }

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null && domain.Length < 4)
            {
                return;
            }

            double xMin = domain != null ? domain.GetElementAsNumber(0) : 0;
            double xMax = domain != null ? domain.GetElementAsNumber(1) : 1;
            double yMin = domain != null ? domain.GetElementAsNumber(2) : 0;
            double yMax = domain != null ? domain.GetElementAsNumber(3) : 1;

            int width = surface.Width;
            int height = surface.Height;

            double[] point = new double[2];
            double[] color;

            byte[] rgb = new byte[4];
            rgb[3] = (byte)alpha;

            byte[][] bitmap = surface.Bitmap;

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double px = (double)x;
                    double py = (double)y;

                    inverseMatrix.TransformPoint(ref px, ref py);

                    if (!(px < xMin) && !(px > xMax) && !(py < yMin) && !(py > yMax))
                    {
                        point[0] = px;
                        point[1] = py;

                        color = shading.CalculateColor(point);

                        shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);

                        Buffer.BlockCopy(rgb, 0, bitmap[y], x * 4, 4);
                    }
                }
            }
        }

        internal static void RebuildBitmap(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionFlags)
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

            double domainStart = 0;
            double domainEnd = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            double dx = (x1 - x0);
            double dy = (y1 - y0);
            double lengthSquared = ((dx * dx) + (dy * dy));

            PdfMatrix invertedMatrix = new PdfMatrix(matrix);
            invertedMatrix.Invert();

            int[][] bitmap = surface.Bitmap;

            int alphaIndex = 3;
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;

            double[] parameter = new double[1];
            double[] color;

            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];

            for (int i = 0; i < uriCount; i++)
            {
                parameter[0] = (domainEnd - domainStart) * i / 256.0 + domainStart;

                color = shading.CalculateColor(parameter);

                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);

                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = rgb[0];
                colorTable[4 * i + greenIndex] = rgb[1];
                colorTable[4 * i + blueIndex] = rgb[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double px = (double)x;
                    double py = (double)y;

                    invertedMatrix.TransformPoint(ref px, ref py);

                    int index = (int)((((px - x0) * dx + (py - y0) * dy) / lengthSquared) * 255);

                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        index = 0;
                    }
                    else if (index >= uriCount)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        index = 255;
                    }

                    Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        internal static void RebuildBitmap(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionFlags)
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

            double domainStart = 0;
            double domainEnd = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            double dx = (x1 - x0);
            double dy = (y1 - y0);
            double lengthSquared = ((dx * dx) + (dy * dy));

            PdfMatrix invertedMatrix = new PdfMatrix(matrix);
            invertedMatrix.Invert();

            byte[][] bitmap = surface.Bitmap;

            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;

            double[] parameter = new double[1];
            double[] color;

            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];

            for (int i = 0; i < uriCount; i++)
            {
                parameter[0] = (domainEnd - domainStart) * i / 256.0 + domainStart;

                color = shading.CalculateColor(parameter);

                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);

                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = rgb[0];
                colorTable[4 * i + greenIndex] = rgb[1];
                colorTable[4 * i + blueIndex] = rgb[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double px = (double)x;
                    double py = (double)y;

                    invertedMatrix.TransformPoint(ref px, ref py);

                    int index = (int)((((px - x0) * dx + (py - y0) * dy) / lengthSquared) * 255);

                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        index = 0;
                    }
                    else if (index >= uriCount)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        index = 255;
                    }

                    Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        internal static void SplitServer(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionFlags)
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

            double domainStart = 0;
            double domainEnd = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null && domain.Length > 1)
            {
                domainStart = domain.GetElementAsNumber(0);
                domainEnd = domain.GetElementAsNumber(1);
            }

            double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            var invertedMatrix = new PdfMatrix(matrix);
            invertedMatrix.Invert();

            var isCenterOutside = false;

            if ((r0 > r1) && ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < (r0 - r1)))
            {
                isCenterOutside = true;
            }

            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;

            int[][] bitmap = surface.Bitmap;

            double[] parameter = new double[1];
            double[] color;

            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];

            for (int i = 0; i < uriCount; i++)
            {
                parameter[0] = ((domainEnd - domainStart) * i) / 256.0 + domainStart;

                color = shading.CalculateColor(parameter);

                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);

                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = rgb[0];
                colorTable[4 * i + greenIndex] = rgb[1];
                colorTable[4 * i + blueIndex] = rgb[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double px = (double)x;
                    double py = (double)y;

                    invertedMatrix.TransformPoint(ref px, ref py);

                    double quadB = ((-2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0))));

                    double quadC = ((px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0);

                    double t;

                    int index;

                    if (quadA == 0)
                    {
                        t = (-quadC / quadB);
                    }
                    else
                    {
                        double discriminant = (quadB * quadB - 4 * quadA * quadC);

                        if (discriminant < 0)
                        {
                            continue;
                        }

                        double root = Math.Sqrt(discriminant);
                        double t1;
                        double t2;

                        if (quadA > 0)
                        {
                            t1 = ((-quadB - root) / (2 * quadA));
                            t2 = ((-quadB + root) / (2 * quadA));
                        }
                        else
                        {
                            t2 = ((-quadB - root) / (2 * quadA));
                            t1 = ((-quadB + root) / (2 * quadA));
                        }

                        if (isCenterOutside)
                        {
                            if (t1 >= 0 || shading.Extend[0])
                            {
                                t = t1;
                            }
                            else
                            {
                                t = t2;
                            }
                        }
                        else if (t2 <= 1 || shading.Extend[1])
                        {
                            t = t2;
                        }
                        else
                        {
                            t = t1;
                        }

                        if ((r0 + t * (r1 - r0)) < 0)
                        {
                            continue;
                        }
                    }

                    index = (int)(t * 255);

                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        index = 0;
                    }

                    if (index >= uriCount)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        index = 255;
                    }

                    Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        internal static void SplitServer(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionFlags)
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

            double domainStart = 0;
            double domainEnd = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            double quadA = ((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1));

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix invertedMatrix = new PdfMatrix(matrix);
            invertedMatrix.Invert();

            bool isCenterOutside = false;

            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < (r0 - r1))
                {
                    isCenterOutside = true;
                }
            }

            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;

            byte[][] bitmap = surface.Bitmap;

            double[] parameter = new double[1];
            double[] color;

            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];

            for (int i = 0; i < uriCount; i++)
            {
                parameter[0] = ((domainEnd - domainStart) * i) / 256.0 + domainStart;

                color = shading.CalculateColor(parameter);

                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);

                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = rgb[0];
                colorTable[4 * i + greenIndex] = rgb[1];
                colorTable[4 * i + blueIndex] = rgb[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double px = (double)x;
                    double py = (double)y;

                    invertedMatrix.TransformPoint(ref px, ref py);

                    double quadB = ((-2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0))));
                    double quadC = ((px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0);

                    double t;
                    int index;

                    if (quadA == 0)
                    {
                        t = (-quadC / quadB);
                    }
                    else
                    {
                        double discriminant = (quadB * quadB - 4 * quadA * quadC);

                        if (discriminant < 0)
                        {
                            continue;
                        }

                        double root = Math.Sqrt(discriminant);
                        double t1;
                        double t2;

                        if (quadA > 0)
                        {
                            t1 = ((-quadB - root) / (2 * quadA));
                            t2 = ((-quadB + root) / (2 * quadA));
                        }
                        else
                        {
                            t2 = ((-quadB - root) / (2 * quadA));
                            t1 = ((-quadB + root) / (2 * quadA));
                        }

                        if (isCenterOutside)
                        {
                            if (t1 >= 0 || shading.Extend[0])
                            {
                                t = t1;
                            }
                            else
                            {
                                t = t2;
                            }
                        }
                        else if (t2 <= 1 || shading.Extend[1])
                        {
                            t = t2;
                        }
                        else
                        {
                            t = t1;
                        }

                        if ((r0 + t * (r1 - r0)) < 0)
                        {
                            continue;
                        }
                    }

                    index = (int)((255 * t));

                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        index = 0;
                    }

                    if (index >= uriCount)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        index = 255;
                    }

                    Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        internal static void CheckQueue(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionFlags)
        {
            var reader = new StoreSettings();

            if (!reader.SavePackage(shading))
            {
                return;
            }

            var triangle = new RegistryService[] { new RegistryService(), new RegistryService(), new RegistryService() };

            while (!reader.RemoveStub)
            {
                var vertex = new RegistryService();
                int flag = reader.ToggleSelection(vertex, matrix, conversionFlags);

                if (flag == 0)
                {
                    triangle[0] = vertex;

                    for (int i = 1; i < 3; i++)
                    {
                        reader.ToggleSelection(triangle[i], matrix, conversionFlags);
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

        internal static void CheckQueue(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionFlags)
        {
            var reader = new StoreSettings();

            if (!reader.SavePackage(shading))
            {
                return;
            }

            var triangle = new RegistryService[] { new RegistryService(), new RegistryService(), new RegistryService() };

            while (!reader.RemoveStub)
            {
                var vertex = new RegistryService();
                int flag = reader.ToggleSelection(vertex, matrix, conversionFlags);

                if (flag == 0)
                {
                    triangle[0] = vertex;

                    for (int i = 1; i < 3; i++)
                    {
                        reader.ToggleSelection(triangle[i], matrix, conversionFlags);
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

        internal static void InsertProject(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionFlags)
        {

            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            var reader = new StoreSettings();

            if (!reader.SavePackage(shading))
            {
                return;
            }

            RegistryService[] vertices = new RegistryService[verticesPerRow * 2];

            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new RegistryService();
            }

            if (!reader.CloseStub(vertices, 0, verticesPerRow, matrix, conversionFlags))
            {
                return;
            }

            int row = 0;

            while (true)
            {
                int nextRowStart = (1 - row) * verticesPerRow;

                int currentRowStart = row * verticesPerRow;

                if (!reader.CloseStub(vertices, nextRowStart, verticesPerRow, matrix, conversionFlags))
                {
                    return;
                }

                var triangle = new RegistryService[3];

                for (int k = 1; k < verticesPerRow; k++)
                {
                    triangle[0] = vertices[currentRowStart + k];

                    triangle[1] = vertices[nextRowStart + k - 1];

                    triangle[2] = vertices[currentRowStart + k - 1];

                    FillTriangle(surface, alpha, triangle);

                    triangle[2] = vertices[nextRowStart + k];

                    FillTriangle(surface, alpha, triangle);
                }

                row = 1 - row;
            }
        }

        internal static void InsertProject(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionFlags)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            var reader = new StoreSettings();

            if (!reader.SavePackage(shading))
            {
                return;
            }

            RegistryService[] vertices = new RegistryService[verticesPerRow * 2];

            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new RegistryService();
            }

            if (!reader.CloseStub(vertices, 0, verticesPerRow, matrix, conversionFlags))
            {
                return;
            }

            int row = 0;

            while (true)
            {
                int nextRowStart = (1 - row) * verticesPerRow;

                int currentRowStart = row * verticesPerRow;

                if (!reader.CloseStub(vertices, nextRowStart, verticesPerRow, matrix, conversionFlags))
                {
                    return;
                }

                var triangle = new RegistryService[3];

                for (int k = 1; k < verticesPerRow; k++)
                {
                    triangle[0] = vertices[currentRowStart + k];

                    triangle[1] = vertices[nextRowStart + k - 1];

                    triangle[2] = vertices[currentRowStart + k - 1];

                    FillTriangle(surface, alpha, triangle);

                    triangle[2] = vertices[nextRowStart + k];

                    FillTriangle(surface, alpha, triangle);
                }

                row = 1 - row;
            }
        }

        private static MivaFen.Graphics.PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix matrix)
        {
            var shadingMatrix = new PdfMatrix();

            PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;

            if (matrixArray != null)
            {
                shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
            }

            var invertedMatrix = new PdfMatrix(matrix);
            invertedMatrix.Invert();

            PdfMatrix invertedShadingMatrix = new PdfMatrix(shadingMatrix);
            invertedShadingMatrix.Invert();
            invertedMatrix.Multiply(invertedShadingMatrix, true);

            return invertedMatrix;
        }

        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, RegistryService[] vertices)
        {
            double minY = vertices[0].pathToken;
            double maxY = vertices[0].pathToken;

            for (int i = 1; i < 3; i++)
            {
                if (minY > vertices[i].pathToken)
                {
                    minY = vertices[i].pathToken;
                }

                if (maxY < vertices[i].pathToken)
                {
                    maxY = vertices[i].pathToken;
                }
            }

            if (minY == maxY)
            {
                return;
            }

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
            double[] edgeColor1 = new double[3];
            double[] edgeColor2 = new double[3];
            double[] edgeColor3 = new double[3];

            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;

            int[][] bitmap = surface.Bitmap;

            pixel[alphaIndex] = (byte)alpha;

            if (endRow >= height)
            {
                endRow = height - 1;
            }

            for (int y = startRow; y <= endRow; y++)
            {
                int count = 0;

                for (int edge = 0; edge < 3; edge++)
                {
                    RegistryService start = vertices[edge];
                    RegistryService end = vertices[(edge + 1) % 3];

                    if (IntersectScanline(y, start.uriCount, start.pathToken, end.uriCount, end.pathToken, ref edgeX[count]))
                    {
                        edgeColor1[count] = start.filterLength + (((end.filterLength - start.filterLength) * (y - start.pathToken)) / (end.pathToken - start.pathToken));
                        edgeColor2[count] = start.variableToken + (((end.variableToken - start.variableToken) * (y - start.pathToken)) / (end.pathToken - start.pathToken));
                        edgeColor3[count] = start.lastWrapper + (((end.lastWrapper - start.lastWrapper) * (y - start.pathToken)) / (end.pathToken - start.pathToken));
                        count++;
                    }
                }

                if (count == 2)
                {
                    int left;
                    int right;
                    int first;
                    int second;

                    if (edgeX[0] < edgeX[1])
                    {
                        left = (int)Math.Floor(edgeX[0]);
                        right = (int)Math.Ceiling(edgeX[1]);
                        first = 0;
                        second = 1;
                    }
                    else
                    {
                        left = (int)Math.Floor(edgeX[1]);
                        right = (int)Math.Ceiling(edgeX[0]);
                        first = 1;
                        second = 0;
                    }

                    int startX = left;
                    int endX = right;

                    if (startX < 0)
                    {
                        startX = 0;
                    }

                    if (endX > width)
                    {
                        endX = width;
                    }

                    double step1 = (edgeColor1[second] - edgeColor1[first]) / (right - left);
                    double step2 = (edgeColor2[second] - edgeColor2[first]) / (right - left);
                    double step3 = (edgeColor3[second] - edgeColor3[first]) / (right - left);

                    double color1 = edgeColor1[first] + (startX - left) * step1;
                    double color2 = edgeColor2[first] + (startX - left) * step2;
                    double color3 = edgeColor3[first] + (startX - left) * step3;

                    for (int x = startX; x < endX; x++)
                    {
                        color1 += step1;
                        color2 += step2;
                        color3 += step3;

                        pixel[redIndex] = (byte)((color1 * 255) + 0.5);
                        pixel[greenIndex] = (byte)((color2 * 255) + 0.5);
                        pixel[blueIndex] = (byte)((color3 * 255) + 0.5);

                        Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
                    }
                }
            }
        }

        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, RegistryService[] vertices)
        {
            double minY = vertices[0].pathToken;
            double maxY = vertices[0].pathToken;

            for (int i = 1; i < 3; i++)
            {
                if (minY > vertices[i].pathToken)
                {
                    minY = vertices[i].pathToken;
                }

                if (maxY < vertices[i].pathToken)
                {
                    maxY = vertices[i].pathToken;
                }
            }

            if (minY == maxY)
            {
                return;
            }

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
            double[] edgeColor1 = new double[3];
            double[] edgeColor2 = new double[3];
            double[] edgeColor3 = new double[3];

            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;

            byte[][] bitmap = surface.Bitmap;

            pixel[alphaIndex] = (byte)alpha;

            if (endRow >= height)
            {
                endRow = height - 1;
            }

            for (int y = startRow; y <= endRow; y++)
            {
                int count = 0;

                for (int edge = 0; edge < 3; edge++)
                {
                    RegistryService start = vertices[edge];
                    RegistryService end = vertices[(edge + 1) % 3];

                    if (IntersectScanline(y, start.uriCount, start.pathToken, end.uriCount, end.pathToken, ref edgeX[count]))
                    {
                        edgeColor1[count] = start.filterLength + (((end.filterLength - start.filterLength) * (y - start.pathToken)) / (end.pathToken - start.pathToken));
                        edgeColor2[count] = start.variableToken + (((end.variableToken - start.variableToken) * (y - start.pathToken)) / (end.pathToken - start.pathToken));
                        edgeColor3[count] = start.lastWrapper + (((end.lastWrapper - start.lastWrapper) * (y - start.pathToken)) / (end.pathToken - start.pathToken));
                        count++;
                    }
                }

                if (count == 2)
                {
                    int left;
                    int right;
                    int first;
                    int second;

                    if (edgeX[0] < edgeX[1])
                    {
                        left = (int)Math.Floor(edgeX[0]);
                        right = (int)Math.Ceiling(edgeX[1]);
                        first = 0;
                        second = 1;
                    }
                    else
                    {
                        left = (int)Math.Floor(edgeX[1]);
                        right = (int)Math.Ceiling(edgeX[0]);
                        first = 1;
                        second = 0;
                    }

                    int startX = left;
                    int endX = right;

                    if (startX < 0)
                    {
                        startX = 0;
                    }

                    if (endX > width)
                    {
                        endX = width;
                    }

                    double step1 = (edgeColor1[second] - edgeColor1[first]) / (right - left);
                    double step2 = (edgeColor2[second] - edgeColor2[first]) / (right - left);
                    double step3 = (edgeColor3[second] - edgeColor3[first]) / (right - left);

                    double color1 = edgeColor1[first] + (startX - left) * step1;
                    double color2 = edgeColor2[first] + (startX - left) * step2;
                    double color3 = edgeColor3[first] + (startX - left) * step3;

                    for (int x = startX; x < endX; x++)
                    {
                        color1 += step1;
                        color2 += step2;
                        color3 += step3;

                        pixel[redIndex] = (byte)((color1 * 255) + 0.5);
                        pixel[greenIndex] = (byte)((color2 * 255) + 0.5);
                        pixel[blueIndex] = (byte)((color3 * 255) + 0.5);

                        Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
                    }
                }
            }
        }

        internal static void UpdateWindow(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionFlags)
        {
            PdfMatrix inverseMatrix = GetInverseShadingMatrix(shading, matrix);

            if (inverseMatrix == null)
            {
                return;
            }

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null && domain.Length < 4)
            {
                return;
            }

            double xMin = domain != null ? domain.GetElementAsNumber(0) : 0;
            double xMax = domain != null ? domain.GetElementAsNumber(1) : 1;
            double yMin = domain != null ? domain.GetElementAsNumber(2) : 0;
            double yMax = domain != null ? domain.GetElementAsNumber(3) : 1;

            int width = surface.Width;
            int height = surface.Height;

            double[] point = new double[2];
            double[] color;

            byte[] rgb = new byte[4];
            rgb[3] = (byte)alpha;

            var intSurface = surface as PdfIntRenderingSurface;

            if (intSurface != null)
            {
                var bitmap = intSurface.Bitmap;

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double px = (double)x;
                        double py = (double)y;

                        inverseMatrix.TransformPoint(ref px, ref py);

                        if (!(px < xMin) && !(px > xMax) && !(py < yMin) && !(py > yMax))
                        {
                            point[0] = px;
                            point[1] = py;

                            color = shading.CalculateColor(point);

                            shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);

                            bitmap[y * width + x] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                        }
                    }
                }

                return;
            }

            var byteSurface = surface as PdfByteRenderingSurface;

            if (byteSurface != null)
            {
                byte[] bitmap = byteSurface.Bitmap;

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double px = (double)x;
                        double py = (double)y;

                        inverseMatrix.TransformPoint(ref px, ref py);

                        if (!(px < xMin) && !(px > xMax) && !(py < yMin) && !(py > yMax))
                        {
                            point[0] = px;
                            point[1] = py;

                            color = shading.CalculateColor(point);

                            shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);

                            Buffer.BlockCopy(rgb, 0, bitmap, (y * width + x) * 4, 4);
                        }
                    }
                }
            }
        }

        internal static void RebuildBitmap(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionFlags)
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

            double domainStart = 0;
            double domainEnd = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }
            
            int width = surface.Width;
            int height = surface.Height;

            double dx = (x1 - x0);
            double dy = (y1 - y0);
            double lengthSquared = ((dx * dx) + (dy * dy));

            PdfMatrix invertedMatrix = new PdfMatrix(matrix);
            invertedMatrix.Invert();

            Array bitmap = null;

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
                double[] parameter = new double[1];
                double[] color;

                byte[] colorTable = new byte[1024];
                byte[] rgb = new byte[3];

                for (int i = 0; i < uriCount; i++)
                {
                    parameter[0] = (domainEnd - domainStart) * i / 256.0 + domainStart;

                    color = shading.CalculateColor(parameter);

                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);

                    colorTable[4 * i + alphaIndex] = (byte)alpha;
                    colorTable[4 * i + redIndex] = rgb[0];
                    colorTable[4 * i + greenIndex] = rgb[1];
                    colorTable[4 * i + blueIndex] = rgb[2];
                }

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double px = (double)x;
                        double py = (double)y;

                        invertedMatrix.TransformPoint(ref px, ref py);

                        int index = (int)((((px - x0) * dx + (py - y0) * dy) / lengthSquared) * 255);

                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }

                            index = 0;
                        }
                        else if (index >= uriCount)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }

                            index = 255;
                        }

                        Buffer.BlockCopy(colorTable, index * 4, bitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        internal static void SplitServer(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionFlags)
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

            double domainStart = 0;
            double domainEnd = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            var invertedMatrix = new PdfMatrix(matrix);
            invertedMatrix.Invert();

            var isCenterOutside = false;

            if (r0 > r1 && (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < (r0 - r1))
            {
                isCenterOutside = true;
            }

            Array bitmap = null;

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
                double[] parameter = new double[1];
                double[] color;

                byte[] colorTable = new byte[1024];
                byte[] rgb = new byte[3];

                for (int i = 0; i < uriCount; i++)
                {
                    parameter[0] = ((domainEnd - domainStart) * i) / 256.0 + domainStart;

                    color = shading.CalculateColor(parameter);

                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);

                    colorTable[4 * i + alphaIndex] = (byte)alpha;
                    colorTable[4 * i + redIndex] = rgb[0];
                    colorTable[4 * i + greenIndex] = rgb[1];
                    colorTable[4 * i + blueIndex] = rgb[2];
                }

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double px = (double)x;
                        double py = (double)y;

                        invertedMatrix.TransformPoint(ref px, ref py);

                        double quadB = ((-2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0))));
                        double quadC = ((px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0);

                        double t;
                        int index;

                        if (quadA == 0)
                        {
                            t = (-quadC / quadB);

                        }
                        else
                        {
                            double discriminant = (quadB * quadB - 4 * quadA * quadC);

                            if (discriminant < 0)
                            {
                                continue;
                            }

                            double root = Math.Sqrt(discriminant);
                            double t1;
                            double t2;

                            if (quadA > 0)
                            {
                                t1 = ((-quadB - root) / (2 * quadA));
                                t2 = ((-quadB + root) / (2 * quadA));
                            }
                            else
                            {
                                t2 = ((-quadB - root) / (2 * quadA));
                                t1 = ((-quadB + root) / (2 * quadA));
                            }

                            if (isCenterOutside)
                            {
                                if (t1 >= 0 || shading.Extend[0])
                                {
                                    t = t1;
                                }
                                else
                                {
                                    t = t2;
                                }
                            }
                            else if (t2 <= 1 || shading.Extend[1])
                            {
                                t = t2;
                            }
                            else
                            {
                                t = t1;
                            }

                            if ((r0 + t * (r1 - r0)) < 0)
                            {
                                continue;
                            }
                        }

                        index = (int)((255 * t));

                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }

                            index = 0;
                        }

                        if (index >= uriCount)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }

                            index = 255;
                        }

                        Buffer.BlockCopy(colorTable, index * 4, bitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        internal static void CheckQueue(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionFlags)
        {
            var reader = new StoreSettings();

            if (!reader.SavePackage(shading))
            {
                return;
            }

            var triangle = new RegistryService[] { new RegistryService(), new RegistryService(), new RegistryService() };

            while (!reader.RemoveStub)
            {
                var vertex = new RegistryService();
                int flag = reader.ToggleSelection(vertex, matrix, conversionFlags);

                if (flag == 0)
                {
                    triangle[0] = vertex;

                    for (int i = 1; i < 3; i++)
                    {
                        reader.ToggleSelection(triangle[i], matrix, conversionFlags);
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

        internal static void InsertProject(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionFlags)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            var reader = new StoreSettings();

            if (!reader.SavePackage(shading))
            {
                return;
            }

            RegistryService[] vertices = new RegistryService[verticesPerRow * 2];

            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new RegistryService();
            }

            if (!reader.CloseStub(vertices, 0, verticesPerRow, matrix, conversionFlags))
            {
                return;
            }

            int row = 0;

            while (true)
            {
                int nextRowStart = (1 - row) * verticesPerRow;

                int currentRowStart = row * verticesPerRow;

                if (!reader.CloseStub(vertices, nextRowStart, verticesPerRow, matrix, conversionFlags))
                {
                    return;
                }

                var triangle = new RegistryService[3];

                for (int k = 1; k < verticesPerRow; k++)
                {
                    triangle[0] = vertices[currentRowStart + k];

                    triangle[1] = vertices[nextRowStart + k - 1];

                    triangle[2] = vertices[currentRowStart + k - 1];

                    FillTriangle(surface, alpha, triangle);

                    triangle[2] = vertices[nextRowStart + k];

                    FillTriangle(surface, alpha, triangle);
                }

                row = 1 - row;
            }
        }

        private static void FillTriangle(PdfRenderingSurface surface, int alpha, RegistryService[] vertices)
        {
            double minY = vertices[0].pathToken;
            double maxY = vertices[0].pathToken;

            for (int i = 1; i < 3; i++)
            {
                if (minY > vertices[i].pathToken)
                {
                    minY = vertices[i].pathToken;
                }

                if (maxY < vertices[i].pathToken)
                {
                    maxY = vertices[i].pathToken;
                }
            }

            if (minY == maxY)
            {
                return;
            }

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
            double[] edgeColor1 = new double[3];
            double[] edgeColor2 = new double[3];
            double[] edgeColor3 = new double[3];

            Array buffer = null;

            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;

            var intSurface = surface as PdfIntRenderingSurface;

            if (intSurface != null)
            {
                buffer = intSurface.Bitmap;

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
                    buffer = byteSurface.Bitmap;
                }
            }

            pixel[alphaIndex] = (byte)alpha;

            if (endRow >= height)
            {
                endRow = height - 1;
            }

            for (int y = startRow; y <= endRow; y++)
            {
                int count = 0;

                for (int edge = 0; edge < 3; edge++)
                {
                    RegistryService start = vertices[edge];
                    RegistryService end = vertices[(edge + 1) % 3];

                    if (IntersectScanline(y, start.uriCount, start.pathToken, end.uriCount, end.pathToken, ref edgeX[count]))
                    {
                        edgeColor1[count] = start.filterLength + (((end.filterLength - start.filterLength) * (y - start.pathToken)) / (end.pathToken - start.pathToken));
                        edgeColor2[count] = start.variableToken + (((end.variableToken - start.variableToken) * (y - start.pathToken)) / (end.pathToken - start.pathToken));
                        edgeColor3[count] = start.lastWrapper + (((end.lastWrapper - start.lastWrapper) * (y - start.pathToken)) / (end.pathToken - start.pathToken));
                        count++;
                    }
                }

                if (count == 2)
                {
                    int left;
                    int right;
                    int first;
                    int second;

                    if (edgeX[0] < edgeX[1])
                    {
                        left = (int)Math.Floor(edgeX[0]);
                        right = (int)Math.Ceiling(edgeX[1]);
                        first = 0;
                        second = 1;
                    }
                    else
                    {
                        left = (int)Math.Floor(edgeX[1]);
                        right = (int)Math.Ceiling(edgeX[0]);
                        first = 1;
                        second = 0;
                    }

                    int startX = left;
                    int endX = right;

                    if (startX < 0)
                    {
                        startX = 0;
                    }

                    if (endX > width)
                    {
                        endX = width;
                    }

                    double step1 = (edgeColor1[second] - edgeColor1[first]) / (right - left);
                    double step2 = (edgeColor2[second] - edgeColor2[first]) / (right - left);
                    double step3 = (edgeColor3[second] - edgeColor3[first]) / (right - left);

                    double color1 = edgeColor1[first] + (startX - left) * step1;
                    double color2 = edgeColor2[first] + (startX - left) * step2;
                    double color3 = edgeColor3[first] + (startX - left) * step3;

                    for (int x = startX; x < endX; x++)
                    {
                        color1 += step1;
                        color2 += step2;
                        color3 += step3;

                        pixel[redIndex] = (byte)((color1 * 255) + 0.5);
                        pixel[greenIndex] = (byte)((color2 * 255) + 0.5);
                        pixel[blueIndex] = (byte)((color3 * 255) + 0.5);

                        Buffer.BlockCopy(pixel, 0, buffer, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        private static bool IntersectScanline(int y, double x0, double y0, double x1, double y1, ref double x)
        {
            if (y0 == y1)
            {
                return false;
            }

            if (y0 < y1)
            {
                if ((y < y0) || (y > y1))
                {
                    return false;
                }
            }
            else if ((y < y1) || (y > y0))
            {
                return false;
            }

            x = (((x1 - x0) * (y - y0)) / (y1 - y0)) + x0;

            return true;
        }
    }
}
