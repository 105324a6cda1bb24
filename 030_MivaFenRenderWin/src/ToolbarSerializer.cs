using System;

namespace MivaFen.Render.Win
{
    internal class ToolbarSerializer
    {
        internal const int dataSet = 256;

        private static Graphics.PdfMatrix GetInverseShadingMatrix(Rendering.Core.GraphicShading shading, Graphics.PdfMatrix transform)
        {
            Graphics.PdfMatrix shadingMatrix = new Graphics.PdfMatrix();
            Core.Cos.PdfCosArray matrixArray = shading.CosShading[Core.PdfNames.Matrix] as Core.Cos.PdfCosArray;
            if (matrixArray != null)
            {
                shadingMatrix = new Graphics.PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
            }
            Graphics.PdfMatrix inverse = new Graphics.PdfMatrix(transform);
            inverse.Invert();
            Graphics.PdfMatrix inverseShadingMatrix = new Graphics.PdfMatrix(shadingMatrix);
            inverseShadingMatrix.Invert();
            inverse.Multiply(inverseShadingMatrix, true);
            return inverse;
        }

        private static bool IntersectEdge(int scanline, double startX, double startY, double endX, double endY, ref double x)
        {
            if (startY == endY)
            {
                return false;
            }
            if (startY < endY)
            {
                if (scanline < startY || scanline > endY)
                {
                    return false;
                }
            }
            else if (scanline < endY || scanline > startY)
            {
                return false;
            }
            x = startX + (endX - startX) * (double)(scanline - startY) / (double)(endY - startY);
            return true;
        }

        internal static void ReduceNetwork(Rendering.Core.GraphicShading shading, Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, Graphics.PdfMatrix transform, int alpha, int renderingIntent)
        {
            Graphics.PdfMatrix inverse = GetInverseShadingMatrix(shading, transform);
            if (inverse == null)
            {
                return;
            }
            Core.Cos.PdfCosArray domain = shading.CosShading[Core.PdfNames.Domain] as Core.Cos.PdfCosArray;
            if (domain == null || domain.Length < 4)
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
            double[] color;
            byte[] rgb = new byte[4]
            {
            0,
            0,
            0,
            (byte)alpha
            };
            int[][] bitmap = surface.Bitmap;
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    double x = j;
                    double y = i;
                    inverse.TransformPoint(ref x, ref y);
                    if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
                    {
                        point[0] = x;
                        point[1] = y;
                        color = shading.CalculateColor(point);
                        shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                        bitmap[i][j] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                    }
                }
            }
        }

        internal static void ReduceNetwork(Rendering.Core.GraphicShading shading, Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, Graphics.PdfMatrix transform, int alpha, int renderingIntent)
        {
            Graphics.PdfMatrix inverse = GetInverseShadingMatrix(shading, transform);
            if (inverse == null)
            {
                return;
            }
            Core.Cos.PdfCosArray domain = shading.CosShading[Core.PdfNames.Domain] as Core.Cos.PdfCosArray;
            if (domain == null || domain.Length < 4)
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
            double[] color;
            byte[] rgb = new byte[4]
            {
            0,
            0,
            0,
            (byte)alpha
            };
            byte[][] bitmap = surface.Bitmap;
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    double x = j;
                    double y = i;
                    inverse.TransformPoint(ref x, ref y);
                    if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
                    {
                        point[0] = x;
                        point[1] = y;
                        color = shading.CalculateColor(point);
                        shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                        Buffer.BlockCopy(rgb, 0, bitmap[i], j << 2, 4);
                    }
                }
            }
        }

        internal static void DisconnectComponent(Rendering.Core.GraphicShading shading, Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, Graphics.PdfMatrix transform, int alpha, int renderingIntent)
        {
            Core.Cos.PdfCosArray coords = shading.CosShading[Core.PdfNames.Coords] as Core.Cos.PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }
            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);
            double t0 = 0.0;
            double t1 = 1.0;
            Core.Cos.PdfCosArray domain = shading.CosShading[Core.PdfNames.Domain] as Core.Cos.PdfCosArray;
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
            Graphics.PdfMatrix inverse = new Graphics.PdfMatrix(transform);
            inverse.Invert();
            int[][] bitmap = surface.Bitmap;
            int alphaIndex = 3;
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            double[] input = new double[1];
            double[] color;
            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];
            for (int i = 0; i < dataSet; i++)
            {
                input[0] = (t1 - t0) * (double)i / 256.0 + t0;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = rgb[0];
                colorTable[4 * i + greenIndex] = rgb[1];
                colorTable[4 * i + blueIndex] = rgb[2];
            }
            for (int j = 0; j < height; j++)
            {
                for (int k = 0; k < width; k++)
                {
                    double x = k;
                    double y = j;
                    inverse.TransformPoint(ref x, ref y);
                    int index = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255.0);
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        index = 0;
                    }
                    else if (index >= dataSet)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        index = 255;
                    }
                    Buffer.BlockCopy(colorTable, index << 2, bitmap[j], k << 2, 4);
                }
            }
        }

        internal static void DisconnectComponent(Rendering.Core.GraphicShading shading, Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, Graphics.PdfMatrix transform, int alpha, int renderingIntent)
        {
            Core.Cos.PdfCosArray coords = shading.CosShading[Core.PdfNames.Coords] as Core.Cos.PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }
            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);
            double t0 = 0.0;
            double t1 = 1.0;
            Core.Cos.PdfCosArray domain = shading.CosShading[Core.PdfNames.Domain] as Core.Cos.PdfCosArray;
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
            Graphics.PdfMatrix inverse = new Graphics.PdfMatrix(transform);
            inverse.Invert();
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;
            double[] input = new double[1];
            double[] color;
            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];
            for (int i = 0; i < dataSet; i++)
            {
                input[0] = (t1 - t0) * (double)i / 256.0 + t0;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = rgb[0];
                colorTable[4 * i + greenIndex] = rgb[1];
                colorTable[4 * i + blueIndex] = rgb[2];
            }
            for (int j = 0; j < height; j++)
            {
                for (int k = 0; k < width; k++)
                {
                    double x = k;
                    double y = j;
                    inverse.TransformPoint(ref x, ref y);
                    int index = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255.0);
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        index = 0;
                    }
                    else if (index >= dataSet)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        index = 255;
                    }
                    Buffer.BlockCopy(colorTable, index << 2, bitmap[j], k << 2, 4);
                }
            }
        }

        internal static void AllocateRegistry(Rendering.Core.GraphicShading shading, Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, Graphics.PdfMatrix transform, int alpha, int renderingIntent)
        {
            Core.Cos.PdfCosArray coords = shading.CosShading[Core.PdfNames.Coords] as Core.Cos.PdfCosArray;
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
            double t0 = 0.0;
            double t1 = 1.0;
            Core.Cos.PdfCosArray domain = shading.CosShading[Core.PdfNames.Domain] as Core.Cos.PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                t0 = domain.GetElementAsNumber(0);
                t1 = domain.GetElementAsNumber(1);
            }
            double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;
            Graphics.PdfMatrix inverse = new Graphics.PdfMatrix(transform);
            inverse.Invert();
            bool endCircleInside = false;
            if (r0 > r1 && (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
            {
                endCircleInside = true;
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
            for (int i = 0; i < dataSet; i++)
            {
                input[0] = (t1 - t0) * (double)i / 256.0 + t0;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = rgb[0];
                colorTable[4 * i + greenIndex] = rgb[1];
                colorTable[4 * i + blueIndex] = rgb[2];
            }
            for (int j = 0; j < height; j++)
            {
                for (int k = 0; k < width; k++)
                {
                    double x = k;
                    double y = j;
                    inverse.TransformPoint(ref x, ref y);
                    double quadraticB = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double quadraticC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
                    double t;
                    int index;
                    if (quadraticA == 0.0)
                    {
                        t = (0.0 - quadraticC) / quadraticB;
                    }
                    else
                    {
                        double discriminant = quadraticB * quadraticB - 4.0 * quadraticA * quadraticC;
                        if (discriminant < 0.0)
                        {
                            continue;
                        }
                        double root = Math.Sqrt(discriminant);
                        double smallerRoot;
                        double largerRoot;
                        if (quadraticA > 0.0)
                        {
                            smallerRoot = (0.0 - quadraticB - root) / (2.0 * quadraticA);
                            largerRoot = (0.0 - quadraticB + root) / (2.0 * quadraticA);
                        }
                        else
                        {
                            largerRoot = (0.0 - quadraticB - root) / (2.0 * quadraticA);
                            smallerRoot = (0.0 - quadraticB + root) / (2.0 * quadraticA);
                        }
                        if (endCircleInside)
                        {
                            t = ((smallerRoot >= 0.0 || shading.Extend[0]) ? smallerRoot : largerRoot);
                        }
                        else
                        {
                            t = ((largerRoot <= 1.0 || shading.Extend[1]) ? largerRoot : smallerRoot);
                        }
                        if (r0 + t * (r1 - r0) < 0.0)
                        {
                            continue;
                        }
                    }
                    index = (int)(t * 255.0);
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        index = 0;
                    }
                    if (index >= dataSet)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        index = 255;
                    }
                    Buffer.BlockCopy(colorTable, index << 2, bitmap[j], k << 2, 4);
                }
            }
        }

        internal static void AllocateRegistry(Rendering.Core.GraphicShading shading, Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, Graphics.PdfMatrix transform, int alpha, int renderingIntent)
        {
            Core.Cos.PdfCosArray coords = shading.CosShading[Core.PdfNames.Coords] as Core.Cos.PdfCosArray;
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
            double t0 = 0.0;
            double t1 = 1.0;
            Core.Cos.PdfCosArray domain = shading.CosShading[Core.PdfNames.Domain] as Core.Cos.PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                t0 = domain.GetElementAsNumber(0);
                t1 = domain.GetElementAsNumber(1);
            }
            double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;
            Graphics.PdfMatrix inverse = new Graphics.PdfMatrix(transform);
            inverse.Invert();
            bool endCircleInside = false;
            if (r0 > r1 && (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
            {
                endCircleInside = true;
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
            for (int i = 0; i < dataSet; i++)
            {
                input[0] = (t1 - t0) * (double)i / 256.0 + t0;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = rgb[0];
                colorTable[4 * i + greenIndex] = rgb[1];
                colorTable[4 * i + blueIndex] = rgb[2];
            }
            for (int j = 0; j < height; j++)
            {
                for (int k = 0; k < width; k++)
                {
                    double x = k;
                    double y = j;
                    inverse.TransformPoint(ref x, ref y);
                    double quadraticB = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double quadraticC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
                    double t;
                    int index;
                    if (quadraticA == 0.0)
                    {
                        t = (0.0 - quadraticC) / quadraticB;
                    }
                    else
                    {
                        double discriminant = quadraticB * quadraticB - 4.0 * quadraticA * quadraticC;
                        if (discriminant < 0.0)
                        {
                            continue;
                        }
                        double root = Math.Sqrt(discriminant);
                        double smallerRoot;
                        double largerRoot;
                        if (quadraticA > 0.0)
                        {
                            smallerRoot = (0.0 - quadraticB - root) / (2.0 * quadraticA);
                            largerRoot = (0.0 - quadraticB + root) / (2.0 * quadraticA);
                        }
                        else
                        {
                            largerRoot = (0.0 - quadraticB - root) / (2.0 * quadraticA);
                            smallerRoot = (0.0 - quadraticB + root) / (2.0 * quadraticA);
                        }
                        if (endCircleInside)
                        {
                            t = ((smallerRoot >= 0.0 || shading.Extend[0]) ? smallerRoot : largerRoot);
                        }
                        else
                        {
                            t = ((largerRoot <= 1.0 || shading.Extend[1]) ? largerRoot : smallerRoot);
                        }
                        if (r0 + t * (r1 - r0) < 0.0)
                        {
                            continue;
                        }
                    }
                    index = (int)(t * 255.0);
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        index = 0;
                    }
                    if (index >= dataSet)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        index = 255;
                    }
                    Buffer.BlockCopy(colorTable, index << 2, bitmap[j], k << 2, 4);
                }
            }
        }

        internal static void LoadRegistry(Rendering.Core.GraphicShading shading, Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, Graphics.PdfMatrix transform, int alpha, int renderingIntent)
        {
            ReferenceSerializer meshReader = new ReferenceSerializer();
            if (!meshReader.UpdateMenuItem(shading))
            {
                return;
            }
            DeviceSettings[] triangle = new DeviceSettings[3]
            {
            new DeviceSettings(),
            new DeviceSettings(),
            new DeviceSettings()
            };
            while (!meshReader.BuildTreeNode)
            {
                DeviceSettings vertex = new DeviceSettings();
                int edgeFlag = meshReader.RegisterPage(vertex, transform, renderingIntent);
                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        meshReader.RegisterPage(triangle[i], transform, renderingIntent);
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

        internal static void LoadRegistry(Rendering.Core.GraphicShading shading, Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, Graphics.PdfMatrix transform, int alpha, int renderingIntent)
        {
            ReferenceSerializer meshReader = new ReferenceSerializer();
            if (!meshReader.UpdateMenuItem(shading))
            {
                return;
            }
            DeviceSettings[] triangle = new DeviceSettings[3]
            {
            new DeviceSettings(),
            new DeviceSettings(),
            new DeviceSettings()
            };
            while (!meshReader.BuildTreeNode)
            {
                DeviceSettings vertex = new DeviceSettings();
                int edgeFlag = meshReader.RegisterPage(vertex, transform, renderingIntent);
                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        meshReader.RegisterPage(triangle[i], transform, renderingIntent);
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

        internal static void AddOutline(Rendering.Core.GraphicShading shading, Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, Graphics.PdfMatrix transform, int alpha, int renderingIntent)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(Core.PdfNames.VerticesPerRow, 0.0);
            if (verticesPerRow < 2)
            {
                return;
            }
            ReferenceSerializer meshReader = new ReferenceSerializer();
            if (!meshReader.UpdateMenuItem(shading))
            {
                return;
            }
            DeviceSettings[] vertices = new DeviceSettings[verticesPerRow * 2];
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new DeviceSettings();
            }
            if (!meshReader.DeleteOptions(vertices, 0, verticesPerRow, transform, renderingIntent))
            {
                return;
            }
            int currentRow = 0;
            while (true)
            {
                int currentOffset = currentRow * verticesPerRow;
                int nextOffset = (1 - currentRow) * verticesPerRow;
                if (!meshReader.DeleteOptions(vertices, nextOffset, verticesPerRow, transform, renderingIntent))
                {
                    break;
                }
                DeviceSettings[] triangle = new DeviceSettings[3];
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

        internal static void AddOutline(Rendering.Core.GraphicShading shading, Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, Graphics.PdfMatrix transform, int alpha, int renderingIntent)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(Core.PdfNames.VerticesPerRow, 0.0);
            if (verticesPerRow < 2)
            {
                return;
            }
            ReferenceSerializer meshReader = new ReferenceSerializer();
            if (!meshReader.UpdateMenuItem(shading))
            {
                return;
            }
            DeviceSettings[] vertices = new DeviceSettings[verticesPerRow * 2];
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new DeviceSettings();
            }
            if (!meshReader.DeleteOptions(vertices, 0, verticesPerRow, transform, renderingIntent))
            {
                return;
            }
            int currentRow = 0;
            while (true)
            {
                int currentOffset = currentRow * verticesPerRow;
                int nextOffset = (1 - currentRow) * verticesPerRow;
                if (!meshReader.DeleteOptions(vertices, nextOffset, verticesPerRow, transform, renderingIntent))
                {
                    break;
                }
                DeviceSettings[] triangle = new DeviceSettings[3];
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

        private static void FillTriangle(Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, int alpha, DeviceSettings[] triangle)
        {
            double minY = triangle[0].keywordsList;
            double maxY = triangle[0].keywordsList;
            for (int i = 1; i < 3; i++)
            {
                if (minY > triangle[i].keywordsList)
                {
                    minY = triangle[i].keywordsList;
                }
                if (maxY < triangle[i].keywordsList)
                {
                    maxY = triangle[i].keywordsList;
                }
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
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;
            int[][] bitmap = surface.Bitmap;
            pixel[alphaIndex] = (byte)alpha;
            if (lastRow >= height)
            {
                lastRow = height - 1;
            }
            for (int row = firstRow; row <= lastRow; row++)
            {
                int count = 0;
                for (int k = 0; k < 3; k++)
                {
                    DeviceSettings start = triangle[k];
                    DeviceSettings end = triangle[(k + 1) % 3];
                    if (IntersectEdge(row, start.dataSet, start.keywordsList, end.dataSet, end.keywordsList, ref edgeX[count]))
                    {
                        edgeRed[count] = start.lineList + (end.lineList - start.lineList) * (double)(row - start.keywordsList) / (end.keywordsList - start.keywordsList);
                        edgeGreen[count] = start.valuesHandle + (end.valuesHandle - start.valuesHandle) * (double)(row - start.keywordsList) / (end.keywordsList - start.keywordsList);
                        edgeBlue[count] = start.previousQuery + (end.previousQuery - start.previousQuery) * (double)(row - start.keywordsList) / (end.keywordsList - start.keywordsList);
                        count++;
                    }
                }
                if (count != 2)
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
                int firstColumn = left;
                int lastColumn = right;
                if (firstColumn < 0)
                {
                    firstColumn = 0;
                }
                if (lastColumn > width)
                {
                    lastColumn = width;
                }
                double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (double)(right - left);
                double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (double)(right - left);
                double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (double)(right - left);
                double red = edgeRed[leftEdge] + (double)(firstColumn - left) * redStep;
                double green = edgeGreen[leftEdge] + (double)(firstColumn - left) * greenStep;
                double blue = edgeBlue[leftEdge] + (double)(firstColumn - left) * blueStep;
                for (int column = firstColumn; column < lastColumn; column++)
                {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;
                    pixel[redIndex] = (byte)(red * 255.0 + 0.5);
                    pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
                    pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
                    Buffer.BlockCopy(pixel, 0, bitmap[row], column << 2, 4);
                }
            }
        }

        private static void FillTriangle(Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, int alpha, DeviceSettings[] triangle)
        {
            double minY = triangle[0].keywordsList;
            double maxY = triangle[0].keywordsList;
            for (int i = 1; i < 3; i++)
            {
                if (minY > triangle[i].keywordsList)
                {
                    minY = triangle[i].keywordsList;
                }
                if (maxY < triangle[i].keywordsList)
                {
                    maxY = triangle[i].keywordsList;
                }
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
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;
            pixel[alphaIndex] = (byte)alpha;
            if (lastRow >= height)
            {
                lastRow = height - 1;
            }
            for (int row = firstRow; row <= lastRow; row++)
            {
                int count = 0;
                for (int k = 0; k < 3; k++)
                {
                    DeviceSettings start = triangle[k];
                    DeviceSettings end = triangle[(k + 1) % 3];
                    if (IntersectEdge(row, start.dataSet, start.keywordsList, end.dataSet, end.keywordsList, ref edgeX[count]))
                    {
                        edgeRed[count] = start.lineList + (end.lineList - start.lineList) * (double)(row - start.keywordsList) / (end.keywordsList - start.keywordsList);
                        edgeGreen[count] = start.valuesHandle + (end.valuesHandle - start.valuesHandle) * (double)(row - start.keywordsList) / (end.keywordsList - start.keywordsList);
                        edgeBlue[count] = start.previousQuery + (end.previousQuery - start.previousQuery) * (double)(row - start.keywordsList) / (end.keywordsList - start.keywordsList);
                        count++;
                    }
                }
                if (count != 2)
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
                int firstColumn = left;
                int lastColumn = right;
                if (firstColumn < 0)
                {
                    firstColumn = 0;
                }
                if (lastColumn > width)
                {
                    lastColumn = width;
                }
                double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (double)(right - left);
                double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (double)(right - left);
                double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (double)(right - left);
                double red = edgeRed[leftEdge] + (double)(firstColumn - left) * redStep;
                double green = edgeGreen[leftEdge] + (double)(firstColumn - left) * greenStep;
                double blue = edgeBlue[leftEdge] + (double)(firstColumn - left) * blueStep;
                for (int column = firstColumn; column < lastColumn; column++)
                {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;
                    pixel[redIndex] = (byte)(red * 255.0 + 0.5);
                    pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
                    pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
                    Buffer.BlockCopy(pixel, 0, bitmap[row], column << 2, 4);
                }
            }
        }

        internal static void ReduceNetwork(Rendering.Core.GraphicShading shading, Rendering.RenderingSurfaces.PdfRenderingSurface surface, Graphics.PdfMatrix transform, int alpha, int renderingIntent)
        {
            Graphics.PdfMatrix inverse = GetInverseShadingMatrix(shading, transform);
            if (inverse == null)
            {
                return;
            }
            Core.Cos.PdfCosArray domain = shading.CosShading[Core.PdfNames.Domain] as Core.Cos.PdfCosArray;
            if (domain == null || domain.Length < 4)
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
            double[] color;
            byte[] rgb = new byte[4]
            {
            0,
            0,
            0,
            (byte)alpha
            };
            Rendering.RenderingSurfaces.PdfIntRenderingSurface intSurface = surface as Rendering.RenderingSurfaces.PdfIntRenderingSurface;
            if (intSurface != null)
            {
                int[] bitmap = intSurface.Bitmap;
                for (int i = 0; i < height; i++)
                {
                    for (int j = 0; j < width; j++)
                    {
                        double x = j;
                        double y = i;
                        inverse.TransformPoint(ref x, ref y);
                        if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
                        {
                            point[0] = x;
                            point[1] = y;
                            color = shading.CalculateColor(point);
                            shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                            bitmap[i * width + j] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                        }
                    }
                }
                return;
            }
            Rendering.RenderingSurfaces.PdfByteRenderingSurface byteSurface = surface as Rendering.RenderingSurfaces.PdfByteRenderingSurface;
            if (byteSurface != null)
            {
                byte[] byteBitmap = byteSurface.Bitmap;
                for (int k = 0; k < height; k++)
                {
                    for (int l = 0; l < width; l++)
                    {
                        double x = l;
                        double y = k;
                        inverse.TransformPoint(ref x, ref y);
                        if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
                        {
                            point[0] = x;
                            point[1] = y;
                            color = shading.CalculateColor(point);
                            shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                            Buffer.BlockCopy(rgb, 0, byteBitmap, k * width + l << 2, 4);
                        }
                    }
                }
            }
        }

        internal static void DisconnectComponent(Rendering.Core.GraphicShading shading, Rendering.RenderingSurfaces.PdfRenderingSurface surface, Graphics.PdfMatrix transform, int alpha, int renderingIntent)
        {
            Core.Cos.PdfCosArray coords = shading.CosShading[Core.PdfNames.Coords] as Core.Cos.PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }
            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);
            double t0 = 0.0;
            double t1 = 1.0;
            Core.Cos.PdfCosArray domain = shading.CosShading[Core.PdfNames.Domain] as Core.Cos.PdfCosArray;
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
            Graphics.PdfMatrix inverse = new Graphics.PdfMatrix(transform);
            inverse.Invert();
            Array bitmap = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;
            Rendering.RenderingSurfaces.PdfIntRenderingSurface intSurface = surface as Rendering.RenderingSurfaces.PdfIntRenderingSurface;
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
                Rendering.RenderingSurfaces.PdfByteRenderingSurface byteSurface = surface as Rendering.RenderingSurfaces.PdfByteRenderingSurface;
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
                double[] color;
                byte[] colorTable = new byte[1024];
                byte[] rgb = new byte[3];
                for (int i = 0; i < dataSet; i++)
                {
                    input[0] = (t1 - t0) * (double)i / 256.0 + t0;
                    color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                    colorTable[4 * i + alphaIndex] = (byte)alpha;
                    colorTable[4 * i + redIndex] = rgb[0];
                    colorTable[4 * i + greenIndex] = rgb[1];
                    colorTable[4 * i + blueIndex] = rgb[2];
                }
                for (int j = 0; j < height; j++)
                {
                    for (int k = 0; k < width; k++)
                    {
                        double x = k;
                        double y = j;
                        inverse.TransformPoint(ref x, ref y);
                        int index = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255.0);
                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            index = 0;
                        }
                        else if (index >= dataSet)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            index = 255;
                        }
                        Buffer.BlockCopy(colorTable, index << 2, bitmap, j * width + k << 2, 4);
                    }
                }
            }
        }

        internal static void AllocateRegistry(Rendering.Core.GraphicShading shading, Rendering.RenderingSurfaces.PdfRenderingSurface surface, Graphics.PdfMatrix transform, int alpha, int renderingIntent)
        {
            Core.Cos.PdfCosArray coords = shading.CosShading[Core.PdfNames.Coords] as Core.Cos.PdfCosArray;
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
            double t0 = 0.0;
            double t1 = 1.0;
            Core.Cos.PdfCosArray domain = shading.CosShading[Core.PdfNames.Domain] as Core.Cos.PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                t0 = domain.GetElementAsNumber(0);
                t1 = domain.GetElementAsNumber(1);
            }
            double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;
            Graphics.PdfMatrix inverse = new Graphics.PdfMatrix(transform);
            inverse.Invert();
            bool endCircleInside = false;
            if (r0 > r1 && (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
            {
                endCircleInside = true;
            }
            Array bitmap = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;
            Rendering.RenderingSurfaces.PdfIntRenderingSurface intSurface = surface as Rendering.RenderingSurfaces.PdfIntRenderingSurface;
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
                Rendering.RenderingSurfaces.PdfByteRenderingSurface byteSurface = surface as Rendering.RenderingSurfaces.PdfByteRenderingSurface;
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
                double[] color;
                byte[] colorTable = new byte[1024];
                byte[] rgb = new byte[3];
                for (int i = 0; i < dataSet; i++)
                {
                    input[0] = (t1 - t0) * (double)i / 256.0 + t0;
                    color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                    colorTable[4 * i + alphaIndex] = (byte)alpha;
                    colorTable[4 * i + redIndex] = rgb[0];
                    colorTable[4 * i + greenIndex] = rgb[1];
                    colorTable[4 * i + blueIndex] = rgb[2];
                }
                for (int j = 0; j < height; j++)
                {
                    for (int k = 0; k < width; k++)
                    {
                        double x = k;
                        double y = j;
                        inverse.TransformPoint(ref x, ref y);
                        double quadraticB = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double quadraticC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
                        double t;
                        int index;
                        if (quadraticA == 0.0)
                        {
                            t = (0.0 - quadraticC) / quadraticB;
                        }
                        else
                        {
                            double discriminant = quadraticB * quadraticB - 4.0 * quadraticA * quadraticC;
                            if (discriminant < 0.0)
                            {
                                continue;
                            }
                            double root = Math.Sqrt(discriminant);
                            double smallerRoot;
                            double largerRoot;
                            if (quadraticA > 0.0)
                            {
                                smallerRoot = (0.0 - quadraticB - root) / (2.0 * quadraticA);
                                largerRoot = (0.0 - quadraticB + root) / (2.0 * quadraticA);
                            }
                            else
                            {
                                largerRoot = (0.0 - quadraticB - root) / (2.0 * quadraticA);
                                smallerRoot = (0.0 - quadraticB + root) / (2.0 * quadraticA);
                            }
                            if (endCircleInside)
                            {
                                t = ((smallerRoot >= 0.0 || shading.Extend[0]) ? smallerRoot : largerRoot);
                            }
                            else
                            {
                                t = ((largerRoot <= 1.0 || shading.Extend[1]) ? largerRoot : smallerRoot);
                            }
                            if (r0 + t * (r1 - r0) < 0.0)
                            {
                                continue;
                            }
                        }
                        index = (int)(t * 255.0);
                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            index = 0;
                        }
                        if (index >= dataSet)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            index = 255;
                        }
                        Buffer.BlockCopy(colorTable, index << 2, bitmap, j * width + k << 2, 4);
                    }
                }
            }
        }

        internal static void LoadRegistry(Rendering.Core.GraphicShading shading, Rendering.RenderingSurfaces.PdfRenderingSurface surface, Graphics.PdfMatrix transform, int alpha, int renderingIntent)
        {
            ReferenceSerializer meshReader = new ReferenceSerializer();
            if (!meshReader.UpdateMenuItem(shading))
            {
                return;
            }
            DeviceSettings[] triangle = new DeviceSettings[3]
            {
            new DeviceSettings(),
            new DeviceSettings(),
            new DeviceSettings()
            };
            while (!meshReader.BuildTreeNode)
            {
                DeviceSettings vertex = new DeviceSettings();
                int edgeFlag = meshReader.RegisterPage(vertex, transform, renderingIntent);
                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        meshReader.RegisterPage(triangle[i], transform, renderingIntent);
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

        internal static void AddOutline(Rendering.Core.GraphicShading shading, Rendering.RenderingSurfaces.PdfRenderingSurface surface, Graphics.PdfMatrix transform, int alpha, int renderingIntent)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(Core.PdfNames.VerticesPerRow, 0.0);
            if (verticesPerRow < 2)
            {
                return;
            }
            ReferenceSerializer meshReader = new ReferenceSerializer();
            if (!meshReader.UpdateMenuItem(shading))
            {
                return;
            }
            DeviceSettings[] vertices = new DeviceSettings[verticesPerRow * 2];
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new DeviceSettings();
            }
            if (!meshReader.DeleteOptions(vertices, 0, verticesPerRow, transform, renderingIntent))
            {
                return;
            }
            int currentRow = 0;
            while (true)
            {
                int currentOffset = currentRow * verticesPerRow;
                int nextOffset = (1 - currentRow) * verticesPerRow;
                if (!meshReader.DeleteOptions(vertices, nextOffset, verticesPerRow, transform, renderingIntent))
                {
                    break;
                }
                DeviceSettings[] triangle = new DeviceSettings[3];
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

        private static void FillTriangle(Rendering.RenderingSurfaces.PdfRenderingSurface surface, int alpha, DeviceSettings[] triangle)
        {
            double minY = triangle[0].keywordsList;
            double maxY = triangle[0].keywordsList;
            for (int i = 1; i < 3; i++)
            {
                if (minY > triangle[i].keywordsList)
                {
                    minY = triangle[i].keywordsList;
                }
                if (maxY < triangle[i].keywordsList)
                {
                    maxY = triangle[i].keywordsList;
                }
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
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;
            Rendering.RenderingSurfaces.PdfIntRenderingSurface intSurface = surface as Rendering.RenderingSurfaces.PdfIntRenderingSurface;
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
                Rendering.RenderingSurfaces.PdfByteRenderingSurface byteSurface = surface as Rendering.RenderingSurfaces.PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;
                    bitmap = byteSurface.Bitmap;
                }
            }
            pixel[alphaIndex] = (byte)alpha;
            if (lastRow >= height)
            {
                lastRow = height - 1;
            }
            for (int row = firstRow; row <= lastRow; row++)
            {
                int count = 0;
                for (int k = 0; k < 3; k++)
                {
                    DeviceSettings start = triangle[k];
                    DeviceSettings end = triangle[(k + 1) % 3];
                    if (IntersectEdge(row, start.dataSet, start.keywordsList, end.dataSet, end.keywordsList, ref edgeX[count]))
                    {
                        edgeRed[count] = start.lineList + (end.lineList - start.lineList) * (double)(row - start.keywordsList) / (end.keywordsList - start.keywordsList);
                        edgeGreen[count] = start.valuesHandle + (end.valuesHandle - start.valuesHandle) * (double)(row - start.keywordsList) / (end.keywordsList - start.keywordsList);
                        edgeBlue[count] = start.previousQuery + (end.previousQuery - start.previousQuery) * (double)(row - start.keywordsList) / (end.keywordsList - start.keywordsList);
                        count++;
                    }
                }
                if (count != 2)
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
                int firstColumn = left;
                int lastColumn = right;
                if (firstColumn < 0)
                {
                    firstColumn = 0;
                }
                if (lastColumn > width)
                {
                    lastColumn = width;
                }
                double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (double)(right - left);
                double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (double)(right - left);
                double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (double)(right - left);
                double red = edgeRed[leftEdge] + (double)(firstColumn - left) * redStep;
                double green = edgeGreen[leftEdge] + (double)(firstColumn - left) * greenStep;
                double blue = edgeBlue[leftEdge] + (double)(firstColumn - left) * blueStep;
                for (int column = firstColumn; column < lastColumn; column++)
                {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;
                    pixel[redIndex] = (byte)(red * 255.0 + 0.5);
                    pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
                    pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
                    Buffer.BlockCopy(pixel, 0, bitmap, row * width + column << 2, 4);
                }
            }
        }
    }
}
