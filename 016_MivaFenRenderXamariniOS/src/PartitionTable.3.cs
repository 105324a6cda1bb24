using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class PartitionTable
    {
        internal static void RebuildSolution(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            PdfMatrix matrix = GetInverseShadingMatrix(shading, transform);
            if (matrix == null)
            {
                return;
            }

            PdfCosArray array = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (array != null && array.Length < 4)
            {
                return;
            }
            double xMin = array != null ? array.GetElementAsNumber(0) : 0;
            double xMax = array != null ? array.GetElementAsNumber(1) : 1;
            double yMin = array != null ? array.GetElementAsNumber(2) : 0;
            double yMax = array != null ? array.GetElementAsNumber(3) : 1;

            int width = surface.Width;
            int height = surface.Height;

            double[] point = new double[2];
            double[] color;

            byte[] rgb = new byte[4];
            rgb[3] = (byte)alpha;

            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                int[] bitmap = intSurface.Bitmap;
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double px = x;
                        double py = y;
                        matrix.TransformPoint(ref px, ref py);

                        if (px < xMin || px > xMax || py < yMin || py > yMax)
                        {
                            continue;
                        }

                        point[0] = px;
                        point[1] = py;
                        color = shading.CalculateColor(point);
                        shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                        bitmap[y * width + x] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                    }
                }
            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    byte[] bitmap = byteSurface.Bitmap;
                    for (int y = 0; y < height; y++)
                    {
                        for (int x = 0; x < width; x++)
                        {
                            double px = x;
                            double py = y;
                            matrix.TransformPoint(ref px, ref py);

                            if (px < xMin || px > xMax || py < yMin || py > yMax)
                            {
                                continue;
                            }

                            point[0] = px;
                            point[1] = py;
                            color = shading.CalculateColor(point);
                            shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                            System.Buffer.BlockCopy(rgb, 0, bitmap, (y * width + x) * 4, 4);
                        }
                    }
                }
            }
        }

        internal static void ReduceActivity(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            PdfCosArray array = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (array == null || array.Length < 4)
            {
                return;
            }
            double x0 = array.GetElementAsNumber(0);
            double y0 = array.GetElementAsNumber(1);
            double x1 = array.GetElementAsNumber(2);
            double y1 = array.GetElementAsNumber(3);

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

            double dx = x1 - x0;
            double dy = y1 - y0;
            double lengthSquared = dx * dx + dy * dy;

            PdfMatrix matrix = new PdfMatrix(transform);
            matrix.Invert();

            Array bitmap = null;

            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;

            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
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
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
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
                byte[] lookup = new byte[256 * 4];

                byte[] rgb = new byte[3];

                for (int i = 0; i < managerCache; i++)
                {
                    input[0] = (t1 - t0) * i / 256d + t0;
                    color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                    lookup[4 * i + alphaIndex] = (byte)alpha;
                    lookup[4 * i + redIndex] = rgb[0];
                    lookup[4 * i + greenIndex] = rgb[1];
                    lookup[4 * i + blueIndex] = rgb[2];
                }

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double px = x;
                        double py = y;
                        matrix.TransformPoint(ref px, ref py);

                        int index = (int)(((px - x0) * dx + (py - y0) * dy) / lengthSquared * 255);
                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            index = 0;
                        }
                        else if (index >= managerCache)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            index = 255;
                        }
                        System.Buffer.BlockCopy(lookup, index * 4, bitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        internal static void SelectDevice(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            PdfCosArray array = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (array == null || array.Length < 6)
            {
                return;
            }
            double x0 = array.GetElementAsNumber(0);
            double y0 = array.GetElementAsNumber(1);
            double r0 = array.GetElementAsNumber(2);
            double x1 = array.GetElementAsNumber(3);
            double y1 = array.GetElementAsNumber(4);
            double r1 = array.GetElementAsNumber(5);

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

            PdfMatrix matrix = new PdfMatrix(transform);
            matrix.Invert();

            bool firstContainsSecond = false;
            if (r0 > r1)
            {
                if (((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1))) < (r0 - r1))
                {
                    firstContainsSecond = true;
                }
            }

            Array bitmap = null;

            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;

            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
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
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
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
                byte[] lookup = new byte[256 * 4];
                byte[] rgb = new byte[3];

                for (int i = 0; i < managerCache; i++)
                {
                    input[0] = (t1 - t0) * i / 256d + t0;
                    color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                    lookup[4 * i + alphaIndex] = (byte)alpha;
                    lookup[4 * i + redIndex] = rgb[0];
                    lookup[4 * i + greenIndex] = rgb[1];
                    lookup[4 * i + blueIndex] = rgb[2];
                }

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double px = x;
                        double py = y;
                        matrix.TransformPoint(ref px, ref py);

                        double quadB = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double quadC = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;

                        double t;
                        int index;

                        if (quadA == 0)
                        {
                            t = -quadC / quadB;
                        }
                        else
                        {
                            double discriminant = quadB * quadB - 4 * quadA * quadC;
                            if (discriminant < 0)
                            {
                                continue;
                            }

                            double root = Math.Sqrt(discriminant);
                            double tFirst;
                            double tSecond;
                            if (quadA > 0)
                            {
                                tFirst = (-quadB - root) / (2 * quadA);
                                tSecond = (-quadB + root) / (2 * quadA);
                            }
                            else
                            {
                                tSecond = (-quadB - root) / (2 * quadA);
                                tFirst = (-quadB + root) / (2 * quadA);
                            }

                            if (firstContainsSecond)
                            {
                                if (tFirst >= 0 || shading.Extend[0])
                                {
                                    t = tFirst;
                                }
                                else
                                {
                                    t = tSecond;
                                }
                            }
                            else
                            {
                                if (tSecond <= 1 || shading.Extend[1])
                                {
                                    t = tSecond;
                                }
                                else
                                {
                                    t = tFirst;
                                }
                            }

                            if (r0 + t * (r1 - r0) < 0)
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
                        if (index >= managerCache)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            index = 255;
                        }
                        System.Buffer.BlockCopy(lookup, index * 4, bitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        internal static void ReduceDeployment(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            AssemblyEditor editor = new AssemblyEditor();
            if (!editor.RegisterAction(shading))
            {
                return;
            }
            ToolbarDesigner[] vertices = new ToolbarDesigner[3];
            vertices[0] = new ToolbarDesigner();
            vertices[1] = new ToolbarDesigner();
            vertices[2] = new ToolbarDesigner();
            while (!editor.ConnectBookmark)
            {
                ToolbarDesigner vertex = new ToolbarDesigner();
                int edgeFlag = editor.ClearToolbar(vertex, transform, conversionMode);
                if (edgeFlag == 0)
                {
                    vertices[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        editor.ClearToolbar(vertices[i], transform, conversionMode);
                    }
                }
                else
                {
                    if (edgeFlag == 1)
                    {
                        vertices[0] = vertices[1];
                    }
                    vertices[1] = vertices[2];
                    vertices[2] = vertex;
                }
                FillTriangle(surface, alpha, vertices);
            }
        }

        internal static void FormatSolution(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }
            AssemblyEditor editor = new AssemblyEditor();
            if (!editor.RegisterAction(shading))
            {
                return;
            }
            ToolbarDesigner[] vertices = new ToolbarDesigner[verticesPerRow * 2];
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new ToolbarDesigner();
            }
            if (!editor.HideGroup(vertices, 0, verticesPerRow, transform, conversionMode))
            {
                return;
            }
            int row = 0;
            while (true)
            {
                int previousRow = row * verticesPerRow;
                int nextRow = (1 - row) * verticesPerRow;
                if (!editor.HideGroup(vertices, nextRow, verticesPerRow, transform, conversionMode))
                {
                    return;
                }
                ToolbarDesigner[] triangle = new ToolbarDesigner[3];
                for (int j = 1; j < verticesPerRow; j++)
                {
                    triangle[0] = vertices[previousRow + j];
                    triangle[1] = vertices[nextRow + j - 1];
                    triangle[2] = vertices[previousRow + j - 1];
                    FillTriangle(surface, alpha, triangle);
                    triangle[2] = vertices[nextRow + j];
                    FillTriangle(surface, alpha, triangle);
                }
                row = 1 - row;
            }
        }

        private static void FillTriangle(PdfRenderingSurface surface, int alpha, ToolbarDesigner[] vertices)
        {
            double minY = vertices[0].uriCache;
            double maxY = vertices[0].uriCache;
            for (int i = 1; i < 3; i++)
            {
                if (minY > vertices[i].uriCache)
                {
                    minY = vertices[i].uriCache;
                }
                if (maxY < vertices[i].uriCache)
                {
                    maxY = vertices[i].uriCache;
                }
            }
            if (minY == maxY)
            {
                return;
            }
            int startY = (int)Math.Floor(minY);
            int endY = (int)Math.Ceiling(maxY);
            if (startY < 0)
            {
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
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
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
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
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
            if (endY >= height)
            {
                endY = height - 1;
            }
            for (int y = startY; y <= endY; y++)
            {
                int count = 0;
                for (int j = 0; j < 3; j++)
                {
                    ToolbarDesigner start = vertices[j];
                    ToolbarDesigner end = vertices[(j + 1) % 3];
                    if (IntersectEdge(y, start.managerCache, start.uriCache, end.managerCache, end.uriCache, ref edgeX[count]))
                    {
                        edgeRed[count] = start.handlerInitialized + (end.handlerInitialized - start.handlerInitialized) * (y - start.uriCache) / (end.uriCache - start.uriCache);
                        edgeGreen[count] = start.cancelPosition + (end.cancelPosition - start.cancelPosition) * (y - start.uriCache) / (end.uriCache - start.uriCache);
                        edgeBlue[count] = start.idCache + (end.idCache - start.idCache) * (y - start.uriCache) / (end.uriCache - start.uriCache);
                        count++;
                    }
                }
                if (count != 2)
                {
                    continue;
                }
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
                double redStep = (edgeRed[second] - edgeRed[first]) / (right - left);
                double greenStep = (edgeGreen[second] - edgeGreen[first]) / (right - left);
                double blueStep = (edgeBlue[second] - edgeBlue[first]) / (right - left);
                double red = edgeRed[first] + (startX - left) * redStep;
                double green = edgeGreen[first] + (startX - left) * greenStep;
                double blue = edgeBlue[first] + (startX - left) * blueStep;
                for (int x = startX; x < endX; x++)
                {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;
                    pixel[redIndex] = (byte)(red * 255 + 0.5);
                    pixel[greenIndex] = (byte)(green * 255 + 0.5);
                    pixel[blueIndex] = (byte)(blue * 255 + 0.5);
                    System.Buffer.BlockCopy(pixel, 0, bitmap, (y * width + x) * 4, 4);
                }
            }
        }
    }
}
