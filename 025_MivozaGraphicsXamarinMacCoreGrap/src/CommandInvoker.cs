using System;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics {

    internal class CommandInvoker {

        internal const int ColorTableSize = 256;

        public CommandInvoker() {
        }

        private static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix matrix) {
            PdfMatrix shadingMatrix = new PdfMatrix();
            PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (matrixArray != null) {
                shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
            }

            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();

            PdfMatrix inverseShadingMatrix = new PdfMatrix(shadingMatrix);
            inverseShadingMatrix.Invert();

            inverseMatrix.Multiply(inverseShadingMatrix, true);
            return inverseMatrix;
        }

        private static bool IntersectEdge(int scanLine, double x1, double y1, double x2, double y2, ref double intersectionX) {
            if (y1 == y2) {
                return false;
            }

            if (y1 < y2) {
                if (scanLine < y1 || scanLine >= y2) {
                    return false;
                }
            } else if (scanLine < y2 || scanLine >= y1) {
                return false;
            }

            intersectionX = x1 + (x2 - x1) * (scanLine - y1) / (y2 - y1);
            return true;
        }

        internal static void FillFunctionShading(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode) {
            PdfMatrix inverseMatrix = GetInverseShadingMatrix(shading, matrix);
            if (inverseMatrix == null) {
                return;
            }

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4) {
                return;
            }

            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            double[] input = new double[2];
            double[] color;

            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;

            int[][] bitmap = surface.Bitmap;

            for (int y = 0; y < height; y++) {
                for (int x = 0; x < width; x++) {
                    double shadingX = x;
                    double shadingY = y;

                    inverseMatrix.TransformPoint(ref shadingX, ref shadingY);

                    if (shadingX < xMin || shadingX > xMax || shadingY < yMin || shadingY > yMax) {
                        continue;
                    }

                    input[0] = shadingX;
                    input[1] = shadingY;
                    color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);

                    bitmap[y][x] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                }
            }
        }

        internal static void FillFunctionShading(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode) {
            PdfMatrix inverseMatrix = GetInverseShadingMatrix(shading, matrix);
            if (inverseMatrix == null) {
                return;
            }

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4) {
                return;
            }

            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            double[] input = new double[2];
            double[] color;

            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;

            byte[][] bitmap = surface.Bitmap;

            for (int y = 0; y < height; y++) {
                for (int x = 0; x < width; x++) {
                    double shadingX = x;
                    double shadingY = y;

                    inverseMatrix.TransformPoint(ref shadingX, ref shadingY);

                    if (shadingX < xMin || shadingX > xMax || shadingY < yMin || shadingY > yMax) {
                        continue;
                    }

                    input[0] = shadingX;
                    input[1] = shadingY;
                    color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);

                    Buffer.BlockCopy(rgba, 0, bitmap[y], x * 4, 4);
                }
            }
        }

        internal static void FillAxialShading(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode) {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4) {
                return;
            }

            double p1_x = coords.GetElementAsNumber(0);
            double p1_y = coords.GetElementAsNumber(1);
            double p2_x = coords.GetElementAsNumber(2);
            double p2_y = coords.GetElementAsNumber(3);

            double t0 = 0;
            double t1 = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null) {
                if (domain.Length > 1) {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            double dx = p2_x - p1_x;
            double dy = p2_y - p1_y;

            double dx2_dy2 = dx * dx + dy * dy;

            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();

            int[][] bitmap = surface.Bitmap;

            int alphaIndex = 3;
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;

            double[] input = new double[1];
            double[] color;

            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];

            for (int i = 0; i < ColorTableSize; i++) {
                input[0] = (t1 - t0) * i / 256 + t0;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                colorTable[i * 4 + alphaIndex] = (byte)alpha;
                colorTable[i * 4 + redIndex] = rgb[0];
                colorTable[i * 4 + greenIndex] = rgb[1];
                colorTable[i * 4 + blueIndex] = rgb[2];
            }

            for (int y = 0; y < height; y++) {
                for (int x = 0; x < width; x++) {
                    double temp_x = x;
                    double temp_y = y;

                    inverseMatrix.TransformPoint(ref temp_x, ref temp_y);

                    int index = (int)(((temp_x - p1_x) * dx + (temp_y - p1_y) * dy) / dx2_dy2 * 255);

                    if (index < 0) {
                        if (shading.Extend[0] == false) {
                            continue;
                        }

                        index = 0;
                    } else if (index >= ColorTableSize) {
                        if (shading.Extend[1] == false) {
                            continue;
                        }

                        index = 255;
                    }

                    Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        internal static void FillAxialShading(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode) {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4) {
                return;
            }

            double p1_x = coords.GetElementAsNumber(0);
            double p1_y = coords.GetElementAsNumber(1);
            double p2_x = coords.GetElementAsNumber(2);
            double p2_y = coords.GetElementAsNumber(3);

            double t0 = 0;
            double t1 = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null) {
                if (domain.Length > 1) {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            double dx = p2_x - p1_x;
            double dy = p2_y - p1_y;

            double dx2_dy2 = dx * dx + dy * dy;

            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();

            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;

            byte[][] bitmap = surface.Bitmap;

            double[] input = new double[1];
            double[] color;

            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];

            for (int i = 0; i < ColorTableSize; i++) {
                input[0] = (t1 - t0) * i / 256 + t0;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                colorTable[i * 4 + alphaIndex] = (byte)alpha;
                colorTable[i * 4 + redIndex] = rgb[0];
                colorTable[i * 4 + greenIndex] = rgb[1];
                colorTable[i * 4 + blueIndex] = rgb[2];
            }

            for (int y = 0; y < height; y++) {
                for (int x = 0; x < width; x++) {
                    double temp_x = x;
                    double temp_y = y;

                    inverseMatrix.TransformPoint(ref temp_x, ref temp_y);

                    int index = (int)(((temp_x - p1_x) * dx + (temp_y - p1_y) * dy) / dx2_dy2 * 255);

                    if (index < 0) {
                        if (shading.Extend[0] == false) {
                            continue;
                        }

                        index = 0;
                    } else if (index >= ColorTableSize) {
                        if (shading.Extend[1] == false) {
                            continue;
                        }

                        index = 255;
                    }

                    Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        internal static void FillRadialShading(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode) {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6) {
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
            if (domain != null) {
                if (domain.Length > 1) {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            double dx_2 = (x0 - x1) * (x0 - x1);
            double dy_2 = (y0 - y1) * (y0 - y1);
            double dr_2 = (r0 - r1) * (r0 - r1);
            double dea = dx_2 + dy_2 - dr_2;

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();

            bool endCircleInside = false;
            if (r0 > r1) {
                if ((int)Math.Sqrt(dx_2 + dy_2) < r0 - r1) {
                    endCircleInside = true;
                }
            }

            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;

            int[][] bitmap = surface.Bitmap;

            double[] input = new double[1];
            double[] color;

            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];

            for (int i = 0; i < ColorTableSize; i++) {
                input[0] = (t1 - t0) * i / 256 + t0;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                colorTable[i * 4 + alphaIndex] = (byte)alpha;
                colorTable[i * 4 + redIndex] = rgb[0];
                colorTable[i * 4 + greenIndex] = rgb[1];
                colorTable[i * 4 + blueIndex] = rgb[2];
            }

            for (int y = 0; y < height; y++) {
                for (int x = 0; x < width; x++) {
                    double temp_x = x;
                    double temp_y = y;

                    inverseMatrix.TransformPoint(ref temp_x, ref temp_y);

                    double a2 = -2.0 * ((temp_x - x0) * (x1 - x0) + (temp_y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double a1 = ((temp_x - x0) * (temp_x - x0) + (temp_y - y0) * (temp_y - y0) - r0 * r0);

                    double s;
                    if (dea == 0) {
                        s = -a1 / a2;
                    } else {
                        double d0 = a2 * a2 - 4 * dea * a1;
                        if (d0 < 0) {
                            continue;
                        }

                        double dr = Math.Sqrt(d0);
                        double t0_root, t1_root;

                        if (dea > 0) {
                            t0_root = (-a2 - dr) / (2 * dea);
                            t1_root = (-a2 + dr) / (2 * dea);
                        } else {
                            t1_root = (-a2 - dr) / (2 * dea);
                            t0_root = (-a2 + dr) / (2 * dea);
                        }

                        if (endCircleInside) {
                            if (t0_root >= 0 || shading.Extend[0]) {
                                s = t0_root;
                            } else {
                                s = t1_root;
                            }
                        } else {
                            if (t1_root <= 1 || shading.Extend[1]) {
                                s = t1_root;
                            } else {
                                s = t0_root;
                            }
                        }

                        if (r0 + s * (r1 - r0) < 0) {
                            continue;
                        }
                    }

                    int index = (int)(s * 255);
                    if (index < 0) {
                        if (shading.Extend[0] == false) {
                            continue;
                        }

                        index = 0;
                    }

                    if (index >= ColorTableSize) {
                        if (shading.Extend[1] == false) {
                            continue;
                        }

                        index = 255;
                    }

                    Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        internal static void FillRadialShading(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode) {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6) {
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
            if (domain != null) {
                if (domain.Length > 1) {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            double dx_2 = (x0 - x1) * (x0 - x1);
            double dy_2 = (y0 - y1) * (y0 - y1);
            double dr_2 = (r0 - r1) * (r0 - r1);
            double dea = dx_2 + dy_2 - dr_2;

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();

            bool endCircleInside = false;
            if (r0 > r1) {
                if ((int)Math.Sqrt(dx_2 + dy_2) < r0 - r1) {
                    endCircleInside = true;
                }
            }

            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;

            byte[][] bitmap = surface.Bitmap;

            double[] input = new double[1];
            double[] color;

            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];

            for (int i = 0; i < ColorTableSize; i++) {
                input[0] = (t1 - t0) * i / 256 + t0;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                colorTable[i * 4 + alphaIndex] = (byte)alpha;
                colorTable[i * 4 + redIndex] = rgb[0];
                colorTable[i * 4 + greenIndex] = rgb[1];
                colorTable[i * 4 + blueIndex] = rgb[2];
            }

            for (int y = 0; y < height; y++) {
                for (int x = 0; x < width; x++) {
                    double temp_x = x;
                    double temp_y = y;

                    inverseMatrix.TransformPoint(ref temp_x, ref temp_y);

                    double a2 = -2.0 * ((temp_x - x0) * (x1 - x0) + (temp_y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double a1 = ((temp_x - x0) * (temp_x - x0) + (temp_y - y0) * (temp_y - y0) - r0 * r0);

                    double s;
                    if (dea == 0) {
                        s = -a1 / a2;
                    } else {
                        double d0 = a2 * a2 - 4 * dea * a1;
                        if (d0 < 0) {
                            continue;
                        }

                        double dr = Math.Sqrt(d0);
                        double t0_root, t1_root;

                        if (dea > 0) {
                            t0_root = (-a2 - dr) / (2 * dea);
                            t1_root = (-a2 + dr) / (2 * dea);
                        } else {
                            t1_root = (-a2 - dr) / (2 * dea);
                            t0_root = (-a2 + dr) / (2 * dea);
                        }

                        if (endCircleInside) {
                            if (t0_root >= 0 || shading.Extend[0]) {
                                s = t0_root;
                            } else {
                                s = t1_root;
                            }
                        } else {
                            if (t1_root <= 1 || shading.Extend[1]) {
                                s = t1_root;
                            } else {
                                s = t0_root;
                            }
                        }

                        if (r0 + s * (r1 - r0) < 0) {
                            continue;
                        }
                    }

                    int index = (int)(s * 255);
                    if (index < 0) {
                        if (shading.Extend[0] == false) {
                            continue;
                        }

                        index = 0;
                    }

                    if (index >= ColorTableSize) {
                        if (shading.Extend[1] == false) {
                            continue;
                        }

                        index = 255;
                    }

                    Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        internal static void FillFreeFormMeshShading(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode) {
            EmulatorToken token = new EmulatorToken();
            if (!token.TestWindow(shading)) {
                return;
            }

            FunctionCollection[] triangle = new FunctionCollection[] { new FunctionCollection(), new FunctionCollection(), new FunctionCollection() };

            while (!token.ExtractToolbox) {
                FunctionCollection vertex = new FunctionCollection();

                int flag = token.TestOutline(vertex, matrix, conversionMode);
                if (flag == 0) {
                    triangle[0] = vertex;

                    for (int i = 1; i < 3; i++) {
                        token.TestOutline(triangle[i], matrix, conversionMode);
                    }
                } else {
                    if (flag == 1) {
                        triangle[0] = triangle[1];
                    }

                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                FillTriangle(surface, alpha, triangle);
            }
        }

        internal static void FillFreeFormMeshShading(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode) {
            EmulatorToken token = new EmulatorToken();
            if (!token.TestWindow(shading)) {
                return;
            }

            FunctionCollection[] triangle = new FunctionCollection[] { new FunctionCollection(), new FunctionCollection(), new FunctionCollection() };

            while (!token.ExtractToolbox) {
                FunctionCollection vertex = new FunctionCollection();

                int flag = token.TestOutline(vertex, matrix, conversionMode);
                if (flag == 0) {
                    triangle[0] = vertex;

                    for (int i = 1; i < 3; i++) {
                        token.TestOutline(triangle[i], matrix, conversionMode);
                    }
                } else {
                    if (flag == 1) {
                        triangle[0] = triangle[1];
                    }

                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                FillTriangle(surface, alpha, triangle);
            }
        }

        internal static void FillLatticeMeshShading(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode) {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2) {
                return;
            }

            EmulatorToken token = new EmulatorToken();
            if (!token.TestWindow(shading)) {
                return;
            }

            FunctionCollection[] vertices = new FunctionCollection[verticesPerRow * 2];
            for (int i = 0; i < vertices.Length; i++) {
                vertices[i] = new FunctionCollection();
            }

            if (!token.UnregisterDrive(vertices, 0, verticesPerRow, matrix, conversionMode)) {
                return;
            }

            int currentRow = 0;
            while (true) {
                int currentOffset = currentRow * verticesPerRow;
                int nextOffset = (1 - currentRow) * verticesPerRow;
                if (!token.UnregisterDrive(vertices, nextOffset, verticesPerRow, matrix, conversionMode)) {
                    return;
                }

                FunctionCollection[] triangle = new FunctionCollection[3];

                for (int i = 1; i < verticesPerRow; i++) {
                    triangle[0] = vertices[currentOffset + i];
                    triangle[1] = vertices[nextOffset + i - 1];
                    triangle[2] = vertices[currentOffset + i - 1];
                    FillTriangle(surface, alpha, triangle);

                    triangle[2] = vertices[nextOffset + i];
                    FillTriangle(surface, alpha, triangle);
                }

                currentRow = 1 - currentRow;
            }
        }

        internal static void FillLatticeMeshShading(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode) {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2) {
                return;
            }

            EmulatorToken token = new EmulatorToken();
            if (!token.TestWindow(shading)) {
                return;
            }

            FunctionCollection[] vertices = new FunctionCollection[verticesPerRow * 2];
            for (int i = 0; i < vertices.Length; i++) {
                vertices[i] = new FunctionCollection();
            }

            if (!token.UnregisterDrive(vertices, 0, verticesPerRow, matrix, conversionMode)) {
                return;
            }

            int currentRow = 0;
            while (true) {
                int currentOffset = currentRow * verticesPerRow;
                int nextOffset = (1 - currentRow) * verticesPerRow;
                if (!token.UnregisterDrive(vertices, nextOffset, verticesPerRow, matrix, conversionMode)) {
                    return;
                }

                FunctionCollection[] triangle = new FunctionCollection[3];

                for (int i = 1; i < verticesPerRow; i++) {
                    triangle[0] = vertices[currentOffset + i];
                    triangle[1] = vertices[nextOffset + i - 1];
                    triangle[2] = vertices[currentOffset + i - 1];
                    FillTriangle(surface, alpha, triangle);

                    triangle[2] = vertices[nextOffset + i];
                    FillTriangle(surface, alpha, triangle);
                }

                currentRow = 1 - currentRow;
            }
        }

        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, FunctionCollection[] vertices) {
            double minY = vertices[0].fontList;
            double maxY = vertices[0].fontList;

            for (int i = 1; i < 3; i++) {
                if (minY > vertices[i].fontList) {
                    minY = vertices[i].fontList;
                }

                if (maxY < vertices[i].fontList) {
                    maxY = vertices[i].fontList;
                }
            }

            if (minY == maxY) {
                return;
            }

            int startY = (int)Math.Floor(minY);
            int endY = (int)Math.Ceiling(maxY);

            if (startY < 0) {
                startY = 0;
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

            int[][] bitmap = surface.Bitmap;
            pixel[alphaIndex] = (byte)alpha;

            if (endY >= height) {
                endY = height - 1;
            }

            for (int y = startY; y <= endY; y++) {
                int count = 0;
                for (int m = 0; m < 3; m++) {
                    FunctionCollection vertex1 = vertices[m];
                    FunctionCollection vertex2 = vertices[(m + 1) % 3];

                    if (IntersectEdge(y, vertex1.messageCache, vertex1.fontList, vertex2.messageCache, vertex2.fontList, ref edgeX[count])) {
                        edgeRed[count] = vertex1.containerCount + (vertex2.containerCount - vertex1.containerCount) * (y - vertex1.fontList) / (vertex2.fontList - vertex1.fontList);
                        edgeGreen[count] = vertex1.currentAddress + (vertex2.currentAddress - vertex1.currentAddress) * (y - vertex1.fontList) / (vertex2.fontList - vertex1.fontList);
                        edgeBlue[count] = vertex1.uriHandle + (vertex2.uriHandle - vertex1.uriHandle) * (y - vertex1.fontList) / (vertex2.fontList - vertex1.fontList);
                        count++;
                    }
                }

                if (count != 2) {
                    continue;
                }

                int left;
                int right;
                int first;
                int second;

                if (edgeX[0] < edgeX[1]) {
                    left = (int)Math.Floor(edgeX[0]);
                    right = (int)Math.Ceiling(edgeX[1]);
                    first = 0;
                    second = 1;
                } else {
                    left = (int)Math.Floor(edgeX[1]);
                    right = (int)Math.Ceiling(edgeX[0]);
                    first = 1;
                    second = 0;
                }

                int startX = left;
                int endX = right;

                if (startX < 0) {
                    startX = 0;
                }

                if (endX > width) {
                    endX = width;
                }

                double redStep = (edgeRed[second] - edgeRed[first]) / (right - left);
                double greenStep = (edgeGreen[second] - edgeGreen[first]) / (right - left);
                double blueStep = (edgeBlue[second] - edgeBlue[first]) / (right - left);

                double red = edgeRed[first] + (startX - left) * redStep;
                double green = edgeGreen[first] + (startX - left) * greenStep;
                double blue = edgeBlue[first] + (startX - left) * blueStep;

                for (int x = startX; x < endX; x++) {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;
                    pixel[redIndex] = (byte)(red * 255 + 0.5);
                    pixel[greenIndex] = (byte)(green * 255 + 0.5);
                    pixel[blueIndex] = (byte)(blue * 255 + 0.5);

                    Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
                }
            }
        }

        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, FunctionCollection[] vertices) {
            double minY = vertices[0].fontList;
            double maxY = vertices[0].fontList;

            for (int i = 1; i < 3; i++) {
                if (minY > vertices[i].fontList) {
                    minY = vertices[i].fontList;
                }

                if (maxY < vertices[i].fontList) {
                    maxY = vertices[i].fontList;
                }
            }

            if (minY == maxY) {
                return;
            }

            int startY = (int)Math.Floor(minY);
            int endY = (int)Math.Ceiling(maxY);

            if (startY < 0) {
                startY = 0;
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

            byte[][] bitmap = surface.Bitmap;
            pixel[alphaIndex] = (byte)alpha;

            if (endY >= height) {
                endY = height - 1;
            }

            for (int y = startY; y <= endY; y++) {
                int count = 0;
                for (int m = 0; m < 3; m++) {
                    FunctionCollection vertex1 = vertices[m];
                    FunctionCollection vertex2 = vertices[(m + 1) % 3];

                    if (IntersectEdge(y, vertex1.messageCache, vertex1.fontList, vertex2.messageCache, vertex2.fontList, ref edgeX[count])) {
                        edgeRed[count] = vertex1.containerCount + (vertex2.containerCount - vertex1.containerCount) * (y - vertex1.fontList) / (vertex2.fontList - vertex1.fontList);
                        edgeGreen[count] = vertex1.currentAddress + (vertex2.currentAddress - vertex1.currentAddress) * (y - vertex1.fontList) / (vertex2.fontList - vertex1.fontList);
                        edgeBlue[count] = vertex1.uriHandle + (vertex2.uriHandle - vertex1.uriHandle) * (y - vertex1.fontList) / (vertex2.fontList - vertex1.fontList);
                        count++;
                    }
                }

                if (count != 2) {
                    continue;
                }

                int left;
                int right;
                int first;
                int second;

                if (edgeX[0] < edgeX[1]) {
                    left = (int)Math.Floor(edgeX[0]);
                    right = (int)Math.Ceiling(edgeX[1]);
                    first = 0;
                    second = 1;
                } else {
                    left = (int)Math.Floor(edgeX[1]);
                    right = (int)Math.Ceiling(edgeX[0]);
                    first = 1;
                    second = 0;
                }

                int startX = left;
                int endX = right;

                if (startX < 0) {
                    startX = 0;
                }

                if (endX > width) {
                    endX = width;
                }

                double redStep = (edgeRed[second] - edgeRed[first]) / (right - left);
                double greenStep = (edgeGreen[second] - edgeGreen[first]) / (right - left);
                double blueStep = (edgeBlue[second] - edgeBlue[first]) / (right - left);

                double red = edgeRed[first] + (startX - left) * redStep;
                double green = edgeGreen[first] + (startX - left) * greenStep;
                double blue = edgeBlue[first] + (startX - left) * blueStep;

                for (int x = startX; x < endX; x++) {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;
                    pixel[redIndex] = (byte)(red * 255 + 0.5);
                    pixel[greenIndex] = (byte)(green * 255 + 0.5);
                    pixel[blueIndex] = (byte)(blue * 255 + 0.5);

                    Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
                }
            }
        }

        internal static void FillFunctionShading(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode) {
            PdfMatrix inverseMatrix = GetInverseShadingMatrix(shading, matrix);
            if (inverseMatrix == null) {
                return;
            }

            PdfCosArray domain;
            if ((domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1)).Length < 4) {
                return;
            }

            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;
            double[] input = new double[2];
            double[] color;

            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;

            PdfIntRenderingSurface intSurface;
            if ((intSurface = surface as PdfIntRenderingSurface) != null) {
                int[] intBitmap = intSurface.Bitmap;
                for (int y = 0; y < height; y++) {
                    for (int x = 0; x < width; x++) {
                        double shadingX = x;
                        double shadingY = y;

                        inverseMatrix.TransformPoint(ref shadingX, ref shadingY);

                        if (shadingX < xMin || shadingX > xMax || shadingY < yMin || shadingY > yMax) {
                            continue;
                        }

                        input[0] = shadingX;
                        input[1] = shadingY;
                        color = shading.CalculateColor(input);
                        shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);

                        intBitmap[y * width + x] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                    }
                }
            } else {
                PdfByteRenderingSurface byteSurface;
                if ((byteSurface = surface as PdfByteRenderingSurface) != null) {
                    byte[] byteBitmap = byteSurface.Bitmap;
                    for (int y = 0; y < height; y++) {
                        for (int x = 0; x < width; x++) {
                            double shadingX = x;
                            double shadingY = y;

                            inverseMatrix.TransformPoint(ref shadingX, ref shadingY);

                            if (shadingX < xMin || shadingX > xMax || shadingY < yMin || shadingY > yMax) {
                                continue;
                            }

                            input[0] = shadingX;
                            input[1] = shadingY;
                            color = shading.CalculateColor(input);
                            shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);

                            Buffer.BlockCopy(rgba, 0, byteBitmap, (y * width + x) * 4, 4);
                        }
                    }
                }
            }
        }

        internal static void FillAxialShading(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode) {
            PdfCosArray coords;
            if ((coords = shading.CosShading[PdfNames.Coords] as PdfCosArray) == null || coords.Length < 4) {
                return;
            }

            double p1_x = coords.GetElementAsNumber(0);
            double p1_y = coords.GetElementAsNumber(1);
            double p2_x = coords.GetElementAsNumber(2);
            double p2_y = coords.GetElementAsNumber(3);

            double t0 = 0;
            double t1 = 1;
            PdfCosArray domain;
            if ((domain = shading.CosShading[PdfNames.Domain] as PdfCosArray) != null) {
                if (domain.Length > 1) {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            double dx = p2_x - p1_x;
            double dy = p2_y - p1_y;

            double dx2_dy2 = dx * dx + dy * dy;

            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();

            Array bitmap = null;

            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;

            PdfIntRenderingSurface intSurface;
            if ((intSurface = surface as PdfIntRenderingSurface) != null) {
                bitmap = intSurface.Bitmap;

                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            } else {
                PdfByteRenderingSurface byteSurface;
                if ((byteSurface = surface as PdfByteRenderingSurface) != null) {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;

                    bitmap = byteSurface.Bitmap;
                }
            }

            if (bitmap != null) {
                double[] input = new double[1];
                double[] color;

                byte[] colorTable = new byte[1024];
                byte[] rgb = new byte[3];

                for (int i = 0; i < ColorTableSize; i++) {
                    input[0] = (t1 - t0) * i / 256 + t0;
                    color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                    colorTable[i * 4 + alphaIndex] = (byte)alpha;
                    colorTable[i * 4 + redIndex] = rgb[0];
                    colorTable[i * 4 + greenIndex] = rgb[1];
                    colorTable[i * 4 + blueIndex] = rgb[2];
                }

                for (int y = 0; y < height; y++) {
                    for (int x = 0; x < width; x++) {
                        double temp_x = x;
                        double temp_y = y;

                        inverseMatrix.TransformPoint(ref temp_x, ref temp_y);

                        int index = (int)(((temp_x - p1_x) * dx + (temp_y - p1_y) * dy) / dx2_dy2 * 255);

                        if (index < 0) {
                            if (shading.Extend[0] == false) {
                                continue;
                            }

                            index = 0;
                        } else if (index >= ColorTableSize) {
                            if (shading.Extend[1] == false) {
                                continue;
                            }

                            index = 255;
                        }

                        Buffer.BlockCopy(colorTable, index * 4, bitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        internal static void FillRadialShading(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode) {
            PdfCosArray coords;
            if ((coords = shading.CosShading[PdfNames.Coords] as PdfCosArray) == null || coords.Length < 6) {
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
            PdfCosArray domain;
            if ((domain = shading.CosShading[PdfNames.Domain] as PdfCosArray) != null) {
                if (domain.Length > 1) {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            double dx_2 = (x0 - x1) * (x0 - x1);
            double dy_2 = (y0 - y1) * (y0 - y1);
            double dr_2 = (r0 - r1) * (r0 - r1);
            double dea = dx_2 + dy_2 - dr_2;

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();

            bool endCircleInside = false;
            if (r0 > r1) {
                if ((int)Math.Sqrt(dx_2 + dy_2) < r0 - r1) {
                    endCircleInside = true;
                }
            }

            Array bitmap = null;

            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;

            PdfIntRenderingSurface intSurface;
            if ((intSurface = surface as PdfIntRenderingSurface) != null) {
                bitmap = intSurface.Bitmap;

                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            } else {
                PdfByteRenderingSurface byteSurface;
                if ((byteSurface = surface as PdfByteRenderingSurface) != null) {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;

                    bitmap = byteSurface.Bitmap;
                }
            }

            if (bitmap != null) {
                double[] input = new double[1];
                double[] color;

                byte[] colorTable = new byte[1024];
                byte[] rgb = new byte[3];

                for (int i = 0; i < ColorTableSize; i++) {
                    input[0] = (t1 - t0) * i / 256 + t0;
                    color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                    colorTable[i * 4 + alphaIndex] = (byte)alpha;
                    colorTable[i * 4 + redIndex] = rgb[0];
                    colorTable[i * 4 + greenIndex] = rgb[1];
                    colorTable[i * 4 + blueIndex] = rgb[2];
                }

                for (int y = 0; y < height; y++) {
                    for (int x = 0; x < width; x++) {
                        double temp_x = x;
                        double temp_y = y;

                        inverseMatrix.TransformPoint(ref temp_x, ref temp_y);

                        double a2 = -2.0 * ((temp_x - x0) * (x1 - x0) + (temp_y - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double a1 = ((temp_x - x0) * (temp_x - x0) + (temp_y - y0) * (temp_y - y0) - r0 * r0);

                        double s;
                        if (dea == 0) {
                            s = -a1 / a2;
                        } else {
                            double d0 = a2 * a2 - 4 * dea * a1;
                            if (d0 < 0) {
                                continue;
                            }

                            double dr = Math.Sqrt(d0);
                            double t0_root, t1_root;

                            if (dea > 0) {
                                t0_root = (-a2 - dr) / (2 * dea);
                                t1_root = (-a2 + dr) / (2 * dea);
                            } else {
                                t1_root = (-a2 - dr) / (2 * dea);
                                t0_root = (-a2 + dr) / (2 * dea);
                            }

                            if (endCircleInside) {
                                if (t0_root >= 0 || shading.Extend[0]) {
                                    s = t0_root;
                                } else {
                                    s = t1_root;
                                }
                            } else {
                                if (t1_root <= 1 || shading.Extend[1]) {
                                    s = t1_root;
                                } else {
                                    s = t0_root;
                                }
                            }

                            if (r0 + s * (r1 - r0) < 0) {
                                continue;
                            }
                        }

                        int index = (int)(s * 255);
                        if (index < 0) {
                            if (shading.Extend[0] == false) {
                                continue;
                            }

                            index = 0;
                        }

                        if (index >= ColorTableSize) {
                            if (shading.Extend[1] == false) {
                                continue;
                            }

                            index = 255;
                        }

                        Buffer.BlockCopy(colorTable, index * 4, bitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        internal static void FillFreeFormMeshShading(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode) {
            EmulatorToken token = new EmulatorToken();
            if (!token.TestWindow(shading)) {
                return;
            }

            FunctionCollection[] triangle = new FunctionCollection[] { new FunctionCollection(), new FunctionCollection(), new FunctionCollection() };

            while (!token.ExtractToolbox) {
                FunctionCollection vertex = new FunctionCollection();

                int flag = token.TestOutline(vertex, matrix, conversionMode);
                if (flag == 0) {
                    triangle[0] = vertex;

                    for (int i = 1; i < 3; i++) {
                        token.TestOutline(triangle[i], matrix, conversionMode);
                    }
                } else {
                    if (flag == 1) {
                        triangle[0] = triangle[1];
                    }

                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                FillTriangle(surface, alpha, triangle);
            }
        }

        internal static void FillLatticeMeshShading(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode) {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2) {
                return;
            }

            EmulatorToken token = new EmulatorToken();
            if (!token.TestWindow(shading)) {
                return;
            }

            FunctionCollection[] vertices = new FunctionCollection[verticesPerRow * 2];
            for (int i = 0; i < vertices.Length; i++) {
                vertices[i] = new FunctionCollection();
            }

            if (!token.UnregisterDrive(vertices, 0, verticesPerRow, matrix, conversionMode)) {
                return;
            }

            int currentRow = 0;
            while (true) {
                int currentOffset = currentRow * verticesPerRow;
                int nextOffset = (1 - currentRow) * verticesPerRow;
                if (!token.UnregisterDrive(vertices, nextOffset, verticesPerRow, matrix, conversionMode)) {
                    return;
                }

                FunctionCollection[] triangle = new FunctionCollection[3];

                for (int i = 1; i < verticesPerRow; i++) {
                    triangle[0] = vertices[currentOffset + i];
                    triangle[1] = vertices[nextOffset + i - 1];
                    triangle[2] = vertices[currentOffset + i - 1];
                    FillTriangle(surface, alpha, triangle);

                    triangle[2] = vertices[nextOffset + i];
                    FillTriangle(surface, alpha, triangle);
                }

                currentRow = 1 - currentRow;
            }
        }

        private static void FillTriangle(PdfRenderingSurface surface, int alpha, FunctionCollection[] vertices) {
            double minY = vertices[0].fontList;
            double maxY = vertices[0].fontList;

            for (int i = 1; i < 3; i++) {
                if (minY > vertices[i].fontList) {
                    minY = vertices[i].fontList;
                }

                if (maxY < vertices[i].fontList) {
                    maxY = vertices[i].fontList;
                }
            }

            if (minY == maxY) {
                return;
            }

            int startY = (int)Math.Floor(minY);
            int endY = (int)Math.Ceiling(maxY);

            if (startY < 0) {
                startY = 0;
            }

            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];

            Array bitmap = null;

            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;

            PdfIntRenderingSurface intSurface;
            if ((intSurface = surface as PdfIntRenderingSurface) != null) {
                bitmap = intSurface.Bitmap;

                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            } else {
                PdfByteRenderingSurface byteSurface;
                if ((byteSurface = surface as PdfByteRenderingSurface) != null) {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;

                    bitmap = byteSurface.Bitmap;
                }
            }

            pixel[alphaIndex] = (byte)alpha;

            if (endY >= height) {
                endY = height - 1;
            }

            for (int y = startY; y <= endY; y++) {
                int count = 0;
                for (int m = 0; m < 3; m++) {
                    FunctionCollection vertex1 = vertices[m];
                    FunctionCollection vertex2 = vertices[(m + 1) % 3];

                    if (IntersectEdge(y, vertex1.messageCache, vertex1.fontList, vertex2.messageCache, vertex2.fontList, ref edgeX[count])) {
                        edgeRed[count] = vertex1.containerCount + (vertex2.containerCount - vertex1.containerCount) * (y - vertex1.fontList) / (vertex2.fontList - vertex1.fontList);
                        edgeGreen[count] = vertex1.currentAddress + (vertex2.currentAddress - vertex1.currentAddress) * (y - vertex1.fontList) / (vertex2.fontList - vertex1.fontList);
                        edgeBlue[count] = vertex1.uriHandle + (vertex2.uriHandle - vertex1.uriHandle) * (y - vertex1.fontList) / (vertex2.fontList - vertex1.fontList);
                        count++;
                    }
                }

                if (count != 2) {
                    continue;
                }

                int left;
                int right;
                int first;
                int second;

                if (edgeX[0] < edgeX[1]) {
                    left = (int)Math.Floor(edgeX[0]);
                    right = (int)Math.Ceiling(edgeX[1]);
                    first = 0;
                    second = 1;
                } else {
                    left = (int)Math.Floor(edgeX[1]);
                    right = (int)Math.Ceiling(edgeX[0]);
                    first = 1;
                    second = 0;
                }

                int startX = left;
                int endX = right;

                if (startX < 0) {
                    startX = 0;
                }

                if (endX > width) {
                    endX = width;
                }

                double redStep = (edgeRed[second] - edgeRed[first]) / (right - left);
                double greenStep = (edgeGreen[second] - edgeGreen[first]) / (right - left);
                double blueStep = (edgeBlue[second] - edgeBlue[first]) / (right - left);

                double red = edgeRed[first] + (startX - left) * redStep;
                double green = edgeGreen[first] + (startX - left) * greenStep;
                double blue = edgeBlue[first] + (startX - left) * blueStep;

                for (int x = startX; x < endX; x++) {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;
                    pixel[redIndex] = (byte)(red * 255 + 0.5);
                    pixel[greenIndex] = (byte)(green * 255 + 0.5);
                    pixel[blueIndex] = (byte)(blue * 255 + 0.5);

                    Buffer.BlockCopy(pixel, 0, bitmap, (y * width + x) * 4, 4);
                }
            }
        }

    }
}
