using System;
using System.Collections.Concurrent;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Rendering;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    internal class ReferenceConverter
    {
        internal const int optionsToken = 256;

        private static MivaFen.Graphics.PdfMatrix GetInverseShadingMatrix(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Graphics.PdfMatrix transform)
        {
            MivaFen.Graphics.PdfMatrix shadingMatrix = new MivaFen.Graphics.PdfMatrix();

            MivaFen.Core.Cos.PdfCosArray matrixArray = shading.CosShading[MivaFen.Core.PdfNames.Matrix] as MivaFen.Core.Cos.PdfCosArray;

            if (matrixArray != null)
                shadingMatrix = new MivaFen.Graphics.PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));


            MivaFen.Graphics.PdfMatrix inverseTransform = new MivaFen.Graphics.PdfMatrix(transform);

            inverseTransform.Invert();

            MivaFen.Graphics.PdfMatrix inverseShading = new MivaFen.Graphics.PdfMatrix(shadingMatrix);

            inverseShading.Invert();

            inverseTransform.Multiply(inverseShading, true);

            return inverseTransform;
        }

        private static bool TryGetEdgeX(int scanLine, double startX, double startY, double endX, double endY, ref double x)
        {
            if (startY == endY)
                return false;

            if (startY < endY)
            {
                if (scanLine < startY || scanLine > endY)
                    return false;
            }
            else if (scanLine < endY || scanLine > startY)
                return false;

            x = startX + (endX - startX) * (scanLine - startY) / (endY - startY);
            return true;
        }

        #region CloseBookmark_PdfStripRenderingSurface
        internal static void CloseBookmark(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix transform, int alpha, int colorFlags)
        {
            MivaFen.Graphics.PdfMatrix inverseMatrix = GetInverseShadingMatrix(shading, transform);

            if (inverseMatrix == null)
                return;

            MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray ?? new MivaFen.Core.Cos.PdfCosArray(0, 1, 0, 1);

            if (domain.Length < 4)
                return;


            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;


            double[] point = new double[2];
            double[] color;


            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;

            int[][] rows = surface.Bitmap;



            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;

                    inverseMatrix.TransformPoint(ref x, ref y);

                    if (x < xMin || x > xMax || y < yMin || y > yMax)
                        continue;

                    point[0] = x;
                    point[1] = y;

                    color = shading.CalculateColor(point);

                    shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorFlags);

                    rows[row][column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                }
            }
        }

        internal static void CloseBookmark(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix transform, int alpha, int colorFlags)
        {
            MivaFen.Graphics.PdfMatrix inverseMatrix = GetInverseShadingMatrix(shading, transform);

            if (inverseMatrix == null)
                return;

            MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray ?? new MivaFen.Core.Cos.PdfCosArray(0, 1, 0, 1);

            if (domain.Length < 4)
                return;


            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;


            double[] point = new double[2];
            double[] color;


            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;

            byte[][] rows = surface.Bitmap;



            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;

                    inverseMatrix.TransformPoint(ref x, ref y);

                    if (x < xMin || x > xMax || y < yMin || y > yMax)
                        continue;

                    point[0] = x;
                    point[1] = y;

                    color = shading.CalculateColor(point);

                    shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorFlags);

                    System.Buffer.BlockCopy(rgba, 0, rows[row], column * 4, 4);
                }
            }
        }
        #endregion

        #region DisableOptions_PdfStripRenderingSurface
        internal static void DisableOptions(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix transform, int alpha, int colorFlags)
        {
            MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;

            if (coords == null || coords.Length < 4)
                return;


            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);


            double domainStart = 0;
            double domainEnd = 1;

            MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;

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


            MivaFen.Graphics.PdfMatrix inverseMatrix = new MivaFen.Graphics.PdfMatrix(transform);

            inverseMatrix.Invert();

            int colorCount = ReferenceConverter.optionsToken;


            int alphaIndex = (int)3, redIndex = (int)2, greenIndex = (int)1, blueIndex = (int)0;

            int[][] rows = surface.Bitmap;


            double[] sample = new double[1];
            double[] color;


            byte[] colorTable = new byte[colorCount * 4];
            byte[] rgb = new byte[3];

            for (int entry = 0; entry < colorCount; entry++)
            {
                sample[0] = (domainEnd - domainStart) * entry / colorCount + domainStart;

                color = shading.CalculateColor(sample);

                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorFlags);


                colorTable[4 * entry + alphaIndex] = (byte)alpha;
                colorTable[4 * entry + redIndex] = rgb[0];
                colorTable[4 * entry + greenIndex] = rgb[1];
                colorTable[4 * entry + blueIndex] = rgb[2];
            }


            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;

                    inverseMatrix.TransformPoint(ref x, ref y);

                    int index = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255);

                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                            continue;

                        index = 0;
                    }
                    else if (index >= colorCount)
                    {
                        if (!shading.Extend[1])
                            continue;

                        index = 255;
                    }

                    System.Buffer.BlockCopy(colorTable, index * 4, rows[row], column * 4, 4);
                }
            }
        }

        internal static void DisableOptions(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix transform, int alpha, int colorFlags)
        {
            MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;

            if (coords == null || coords.Length < 4)
                return;


            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);


            double domainStart = 0;
            double domainEnd = 1;

            MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;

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


            MivaFen.Graphics.PdfMatrix inverseMatrix = new MivaFen.Graphics.PdfMatrix(transform);

            inverseMatrix.Invert();

            int redIndex = (int)0, greenIndex = (int)1, blueIndex = (int)2, alphaIndex = (int)3;

            byte[][] rows = surface.Bitmap;


            double[] sample = new double[1];
            double[] color;

            int tableSize = ReferenceConverter.optionsToken * 4;

            byte[] colorTable = new byte[tableSize];
            byte[] rgb = new byte[3];

            for (int entry = 0; entry < ReferenceConverter.optionsToken; entry++)
            {
                sample[0] = (domainEnd - domainStart) * entry / ReferenceConverter.optionsToken + domainStart;

                color = shading.CalculateColor(sample);

                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorFlags);


                colorTable[4 * entry + alphaIndex] = (byte)alpha;
                colorTable[4 * entry + redIndex] = rgb[0];
                colorTable[4 * entry + greenIndex] = rgb[1];
                colorTable[4 * entry + blueIndex] = rgb[2];
            }


            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;

                    inverseMatrix.TransformPoint(ref x, ref y);

                    int index = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255);

                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                            continue;

                        index = 0;
                    }
                    else if (index >= ReferenceConverter.optionsToken)
                    {
                        if (!shading.Extend[1])
                            continue;

                        index = 255;
                    }

                    System.Buffer.BlockCopy(colorTable, index * 4, rows[row], column * 4, 4);
                }
            }
        }
        #endregion

        #region IncreaseFile_PdfStripRenderingSurface
        internal static void IncreaseFile(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix transform, int alpha, int colorFlags)
        {
            MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;

            if (coords == null || coords.Length < 6)
                return;


            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);


            double domainStart = 0;
            double domainEnd = 1;

            MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;

            if (domain != null && domain.Length > 1)
            {
                domainStart = domain.GetElementAsNumber(0);
                domainEnd = domain.GetElementAsNumber(1);
            }


            double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;


            MivaFen.Graphics.PdfMatrix inverseMatrix = new MivaFen.Graphics.PdfMatrix(transform);

            inverseMatrix.Invert();

            bool endCircleInside = false;

            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                    endCircleInside = true;
            }

            int redIndex = (int)2, greenIndex = (int)1, blueIndex = (int)0, alphaIndex = (int)3;

            int[][] rows = surface.Bitmap;

            double[] sample = new double[1];
            double[] color;

            int tableSize = ReferenceConverter.optionsToken * 4;

            byte[] colorTable = new byte[tableSize];
            byte[] rgb = new byte[3];

            for (int entry = 0; entry < ReferenceConverter.optionsToken; entry++)
            {
                sample[0] = (domainEnd - domainStart) * entry / ReferenceConverter.optionsToken + domainStart;

                color = shading.CalculateColor(sample);

                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorFlags);


                colorTable[4 * entry + alphaIndex] = (byte)alpha;
                colorTable[4 * entry + redIndex] = rgb[0];
                colorTable[4 * entry + greenIndex] = rgb[1];
                colorTable[4 * entry + blueIndex] = rgb[2];
            }


            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;

                    inverseMatrix.TransformPoint(ref x, ref y);


                    double quadraticB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double quadraticC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

                    double parameter;

                    if (quadraticA == 0)
                    {
                        parameter = -quadraticC / quadraticB;
                    }
                    else
                    {
                        double discriminant = quadraticB * quadraticB - 4 * quadraticA * quadraticC;

                        if (discriminant < 0)
                            continue;

                        double root = Math.Sqrt(discriminant);

                        double smallerRoot, largerRoot;

                        if (quadraticA > 0)
                        {
                            smallerRoot = (-quadraticB - root) / (2 * quadraticA);
                            largerRoot = (-quadraticB + root) / (2 * quadraticA);
                        }
                        else
                        {
                            largerRoot = (-quadraticB - root) / (2 * quadraticA);
                            smallerRoot = (-quadraticB + root) / (2 * quadraticA);
                        }

                        if (endCircleInside)
                        {
                            if (smallerRoot < 0 && !shading.Extend[0])
                                parameter = largerRoot;
                            else
                                parameter = smallerRoot;
                        }
                        else if (largerRoot > 1 && !shading.Extend[1])
                            parameter = smallerRoot;
                        else
                            parameter = largerRoot;

                        if (r0 + parameter * (r1 - r0) < 0)
                            continue;
                    }


                    int index = (int)(parameter * 255);

                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                            continue;

                        index = 0;
                    }

                    if (index >= ReferenceConverter.optionsToken)
                    {
                        if (!shading.Extend[1])
                            continue;

                        index = 255;
                    }

                    System.Buffer.BlockCopy(colorTable, index * 4, rows[row], column * 4, 4);
                }
            }
        }

        internal static void IncreaseFile(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix transform, int alpha, int colorFlags)
        {
            MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;

            if (coords == null || coords.Length < 6)
                return;


            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);


            double domainStart = 0;
            double domainEnd = 1;

            MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }


            double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;


            MivaFen.Graphics.PdfMatrix inverseMatrix = new MivaFen.Graphics.PdfMatrix(transform);

            inverseMatrix.Invert();

            bool endCircleInside = false;

            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                    endCircleInside = true;
            }

            int redIndex = (int)0, greenIndex = (int)1, blueIndex = (int)2, alphaIndex = (int)3;

            byte[][] rows = surface.Bitmap;

            double[] sample = new double[1];
            double[] color;

            int tableSize = ReferenceConverter.optionsToken * 4;

            byte[] colorTable = new byte[tableSize];
            byte[] rgb = new byte[3];

            for (int entry = 0; entry < ReferenceConverter.optionsToken; entry++)
            {
                sample[0] = (domainEnd - domainStart) * entry / ReferenceConverter.optionsToken + domainStart;

                color = shading.CalculateColor(sample);

                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorFlags);


                colorTable[4 * entry + alphaIndex] = (byte)alpha;
                colorTable[4 * entry + redIndex] = rgb[0];
                colorTable[4 * entry + greenIndex] = rgb[1];
                colorTable[4 * entry + blueIndex] = rgb[2];
            }


            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;

                    inverseMatrix.TransformPoint(ref x, ref y);


                    double quadraticB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double quadraticC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

                    double parameter;

                    if (quadraticA == 0)
                    {
                        parameter = -quadraticC / quadraticB;
                    }
                    else
                    {
                        double discriminant = quadraticB * quadraticB - 4 * quadraticA * quadraticC;

                        if (discriminant < 0)
                            continue;

                        double root = Math.Sqrt(discriminant);

                        double smallerRoot, largerRoot;

                        if (quadraticA > 0)
                        {
                            smallerRoot = (-quadraticB - root) / (2 * quadraticA);
                            largerRoot = (-quadraticB + root) / (2 * quadraticA);
                        }
                        else
                        {
                            largerRoot = (-quadraticB - root) / (2 * quadraticA);
                            smallerRoot = (-quadraticB + root) / (2 * quadraticA);
                        }

                        if (endCircleInside)
                        {
                            if (smallerRoot < 0 && !shading.Extend[0])
                                parameter = largerRoot;
                            else
                                parameter = smallerRoot;
                        }
                        else if (largerRoot > 1 && !shading.Extend[1])
                            parameter = smallerRoot;
                        else
                            parameter = largerRoot;

                        if (r0 + parameter * (r1 - r0) < 0)
                            continue;
                    }


                    int index = (int)(parameter * 255);

                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                            continue;

                        index = 0;
                    }

                    if (index >= ReferenceConverter.optionsToken)
                    {
                        if (!shading.Extend[1])
                            continue;

                        index = 255;
                    }

                    System.Buffer.BlockCopy(colorTable, index * 4, rows[row], column * 4, 4);
                }
            }
        }
        #endregion

        #region DeleteDisk_PdfStripRenderingSurface
        internal static void DeleteDisk(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix transform, int alpha, int colorFlags)
        {
            ToolboxScope reader = new ToolboxScope();

            if (!reader.AllocatePath(shading))
                return;

            WindowOptions[] triangle = new WindowOptions[] { new WindowOptions(), new WindowOptions(), new WindowOptions() };

            while (!reader.BatchBuildBitmap)
            {
                WindowOptions vertex = new WindowOptions();
                int edgeFlag = reader.FindFile(vertex, transform, colorFlags);

                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;

                    for (int index = 1; index < 3; index++)
                    {
                        reader.FindFile(triangle[index], transform, colorFlags);
                    }
                }
                else
                {
                    if (edgeFlag == 1)
                        triangle[0] = triangle[1];

                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                FillTriangle(surface, alpha, triangle);
            }
        }

        internal static void DeleteDisk(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix transform, int alpha, int colorFlags)
        {
            ToolboxScope reader = new ToolboxScope();

            if (!reader.AllocatePath(shading))
                return;

            WindowOptions[] triangle = new WindowOptions[] { new WindowOptions(), new WindowOptions(), new WindowOptions() };

            while (!reader.BatchBuildBitmap)
            {
                WindowOptions vertex = new WindowOptions();
                int edgeFlag = reader.FindFile(vertex, transform, colorFlags);

                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;

                    for (int index = 1; index < 3; index++)
                    {
                        reader.FindFile(triangle[index], transform, colorFlags);
                    }
                }
                else
                {
                    if (edgeFlag == 1)
                        triangle[0] = triangle[1];

                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                FillTriangle(surface, alpha, triangle);
            }
        }
        #endregion

        #region NavigateComponent_PdfStripRenderingSurface
        internal static void NavigateComponent(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix transform, int alpha, int colorFlags)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.VerticesPerRow, 0);

            if (verticesPerRow < 2)
                return;

            ToolboxScope reader = new ToolboxScope();

            if (!reader.AllocatePath(shading))
                return;

            WindowOptions[] vertices = new WindowOptions[verticesPerRow * 2];

            for (int index = 0; index < vertices.Length; index++)
            {
                vertices[index] = new WindowOptions();
            }

            if (!reader.ReplaceTreeNode(vertices, 0, verticesPerRow, transform, colorFlags))
                return;

            int currentRow = 0;

            while (true)
            {
                int previousStart = currentRow * verticesPerRow;
                int nextStart = (1 - currentRow) * verticesPerRow;

                if (!reader.ReplaceTreeNode(vertices, nextStart, verticesPerRow, transform, colorFlags))
                    return;

                WindowOptions[] triangle = new WindowOptions[3];

                for (int column = 1; column < verticesPerRow; column++)
                {
                    triangle[0] = vertices[previousStart + column];
                    triangle[1] = vertices[nextStart + column - 1];
                    triangle[2] = vertices[previousStart + column - 1];

                    FillTriangle(surface, alpha, triangle);

                    triangle[2] = vertices[nextStart + column];

                    FillTriangle(surface, alpha, triangle);
                }

                currentRow = 1 - currentRow;
            }
        }

        internal static void NavigateComponent(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix transform, int alpha, int colorFlags)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.VerticesPerRow, 0);

            if (verticesPerRow < 2)
                return;

            ToolboxScope reader = new ToolboxScope();

            if (!reader.AllocatePath(shading))
                return;

            WindowOptions[] vertices = new WindowOptions[verticesPerRow * 2];

            for (int index = 0; index < vertices.Length; index++)
            {
                vertices[index] = new WindowOptions();
            }

            if (!reader.ReplaceTreeNode(vertices, 0, verticesPerRow, transform, colorFlags))
                return;

            int currentRow = 0;

            while (true)
            {
                int previousStart = currentRow * verticesPerRow;
                int nextStart = (1 - currentRow) * verticesPerRow;

                if (!reader.ReplaceTreeNode(vertices, nextStart, verticesPerRow, transform, colorFlags))
                    return;

                WindowOptions[] triangle = new WindowOptions[3];

                for (int column = 1; column < verticesPerRow; column++)
                {
                    triangle[0] = vertices[previousStart + column];
                    triangle[1] = vertices[nextStart + column - 1];
                    triangle[2] = vertices[previousStart + column - 1];

                    FillTriangle(surface, alpha, triangle);

                    triangle[2] = vertices[nextStart + column];

                    FillTriangle(surface, alpha, triangle);
                }

                currentRow = 1 - currentRow;
            }
        }
        #endregion

        #region FillTriangle_PdfStripRenderingSurface_int
        private static void FillTriangle(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, int alpha, WindowOptions[] vertices)
        {
            double minY = vertices[0].variableHandle;
            double maxY = vertices[0].variableHandle;

            for (int vertex = 1; vertex < 3; vertex++)
            {
                if (minY > vertices[vertex].variableHandle)
                    minY = vertices[vertex].variableHandle;

                if (maxY < vertices[vertex].variableHandle)
                    maxY = vertices[vertex].variableHandle;
            }

            if (minY == maxY)
                return;

            int firstRow = (int)Math.Floor(minY);
            int lastRow = (int)Math.Ceiling(maxY);

            if (firstRow < 0)
                firstRow = 0;

            int width = surface.Width;
            int height = surface.Height;


            byte[] pixel = new byte[4];

            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];


            int redIndex = 2, greenIndex = 1, blueIndex = 0, alphaIndex = 3;

            int[][] rows = surface.Bitmap;


            pixel[alphaIndex] = (byte)alpha;

            if (lastRow >= height)
                lastRow = height - 1;


            for (int row = firstRow; row <= lastRow; row++)
            {
                int edgeCount = 0;

                for (int edge = 0; edge < 3; edge++)
                {
                    WindowOptions start = vertices[edge];
                    WindowOptions end = vertices[(edge + 1) % 3];

                    if (!TryGetEdgeX(row, start.optionsToken, start.variableHandle, end.optionsToken, end.variableHandle, ref edgeX[edgeCount]))
                        continue;

                    edgeRed[edgeCount] = start.nodeSet + (end.nodeSet - start.nodeSet) * (row - start.variableHandle) / (end.variableHandle - start.variableHandle);
                    edgeGreen[edgeCount] = start.reasonPosition + (end.reasonPosition - start.reasonPosition) * (row - start.variableHandle) / (end.variableHandle - start.variableHandle);
                    edgeBlue[edgeCount] = start.idHeader + (end.idHeader - start.idHeader) * (row - start.variableHandle) / (end.variableHandle - start.variableHandle);

                    edgeCount++;
                }

                if (edgeCount != 2)
                    continue;

                int startX, endX, left, right;

                if (edgeX[0] < edgeX[1])
                {
                    startX = (int)Math.Floor(edgeX[0]);
                    endX = (int)Math.Ceiling(edgeX[1]);
                    left = 0;
                    right = 1;
                }
                else
                {
                    startX = (int)Math.Floor(edgeX[1]);
                    endX = (int)Math.Ceiling(edgeX[0]);
                    left = 1;
                    right = 0;
                }

                int fromX = startX, toX = endX;

                if (fromX < 0)
                    fromX = 0;

                if (toX > width)
                    toX = width;


                double redStep = (edgeRed[right] - edgeRed[left]) / (endX - startX);
                double greenStep = (edgeGreen[right] - edgeGreen[left]) / (endX - startX);
                double blueStep = (edgeBlue[right] - edgeBlue[left]) / (endX - startX);

                double red = edgeRed[left] + (fromX - startX) * redStep;
                double green = edgeGreen[left] + (fromX - startX) * greenStep;
                double blue = edgeBlue[left] + (fromX - startX) * blueStep;

                for (int column = fromX; column < toX; column++)
                {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;

                    pixel[redIndex] = (byte)(red * 255 + 0.5);
                    pixel[greenIndex] = (byte)(green * 255 + 0.5);
                    pixel[blueIndex] = (byte)(blue * 255 + 0.5);

                    System.Buffer.BlockCopy(pixel, 0, rows[row], column * 4, 4);
                }
            }
        }
        #endregion

        #region FillTriangle_PdfStripRenderingSurface_byte
        private static void FillTriangle(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, int alpha, WindowOptions[] vertices)
        {
            double minY = vertices[0].variableHandle;
            double maxY = vertices[0].variableHandle;

            for (int vertex = 1; vertex < 3; vertex++)
            {
                if (minY > vertices[vertex].variableHandle)
                    minY = vertices[vertex].variableHandle;

                if (maxY < vertices[vertex].variableHandle)
                    maxY = vertices[vertex].variableHandle;
            }

            if (minY == maxY)
                return;

            int firstRow = (int)Math.Floor(minY);
            int lastRow = (int)Math.Ceiling(maxY);

            if (firstRow < 0)
                firstRow = 0;

            int width = surface.Width;
            int height = surface.Height;


            byte[] pixel = new byte[4];

            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];


            int redIndex = 0, greenIndex = 1, blueIndex = 2, alphaIndex = 3;

            byte[][] rows = surface.Bitmap;


            pixel[alphaIndex] = (byte)alpha;

            if (lastRow >= height)
                lastRow = height - 1;


            for (int row = firstRow; row <= lastRow; row++)
            {
                int edgeCount = 0;

                for (int edge = 0; edge < 3; edge++)
                {
                    WindowOptions start = vertices[edge];
                    WindowOptions end = vertices[(edge + 1) % 3];

                    if (!TryGetEdgeX(row, start.optionsToken, start.variableHandle, end.optionsToken, end.variableHandle, ref edgeX[edgeCount]))
                        continue;

                    edgeRed[edgeCount] = start.nodeSet + (end.nodeSet - start.nodeSet) * (row - start.variableHandle) / (end.variableHandle - start.variableHandle);
                    edgeGreen[edgeCount] = start.reasonPosition + (end.reasonPosition - start.reasonPosition) * (row - start.variableHandle) / (end.variableHandle - start.variableHandle);
                    edgeBlue[edgeCount] = start.idHeader + (end.idHeader - start.idHeader) * (row - start.variableHandle) / (end.variableHandle - start.variableHandle);

                    edgeCount++;
                }

                if (edgeCount != 2)
                    continue;

                int startX, endX, left, right;

                if (edgeX[0] < edgeX[1])
                {
                    startX = (int)Math.Floor(edgeX[0]);
                    endX = (int)Math.Ceiling(edgeX[1]);
                    left = 0;
                    right = 1;
                }
                else
                {
                    startX = (int)Math.Floor(edgeX[1]);
                    endX = (int)Math.Ceiling(edgeX[0]);
                    left = 1;
                    right = 0;
                }

                int fromX = startX, toX = endX;

                if (fromX < 0)
                    fromX = 0;

                if (toX > width)
                    toX = width;


                double redStep = (edgeRed[right] - edgeRed[left]) / (endX - startX);
                double greenStep = (edgeGreen[right] - edgeGreen[left]) / (endX - startX);
                double blueStep = (edgeBlue[right] - edgeBlue[left]) / (endX - startX);

                double red = edgeRed[left] + (fromX - startX) * redStep;
                double green = edgeGreen[left] + (fromX - startX) * greenStep;
                double blue = edgeBlue[left] + (fromX - startX) * blueStep;

                for (int column = fromX; column < toX; column++)
                {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;

                    pixel[redIndex] = (byte)(red * 255 + 0.5);
                    pixel[greenIndex] = (byte)(green * 255 + 0.5);
                    pixel[blueIndex] = (byte)(blue * 255 + 0.5);

                    System.Buffer.BlockCopy(pixel, 0, rows[row], column * 4, 4);
                }
            }
        }
        #endregion

        #region CloseBookmark_PdfRenderingSurface
        internal static void CloseBookmark(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix transform, int alpha, int colorFlags)
        {
            MivaFen.Graphics.PdfMatrix inverseMatrix = GetInverseShadingMatrix(shading, transform);

            if (inverseMatrix == null)
                return;

            MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray ?? new MivaFen.Core.Cos.PdfCosArray(0, 1, 0, 1);

            if (domain.Length < 4)
                return;


            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;



            double[] point = new double[2];
            double[] color;


            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;


            MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface intSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface;


            if (intSurface != null)
            {
                int[] pixels = intSurface.Bitmap;

                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double x = column;
                        double y = row;

                        inverseMatrix.TransformPoint(ref x, ref y);

                        if (x < xMin || x > xMax || y < yMin || y > yMax)
                            continue;

                        point[0] = x;
                        point[1] = y;

                        color = shading.CalculateColor(point);

                        shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorFlags);

                        pixels[row * width + column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                    }
                }

                return;
            }


            MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface byteSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface;

            if (byteSurface != null)
            {
                byte[] pixels = byteSurface.Bitmap;

                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double x = column;
                        double y = row;

                        inverseMatrix.TransformPoint(ref x, ref y);

                        if (x < xMin || x > xMax || y < yMin || y > yMax)
                            continue;

                        point[0] = x;
                        point[1] = y;

                        color = shading.CalculateColor(point);

                        shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorFlags);

                        System.Buffer.BlockCopy(rgba, 0, pixels, (row * width + column) * 4, 4);
                    }
                }
            }
        }
        #endregion

        #region DisableOptions_PdfRenderingSurface
        internal static void DisableOptions(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix transform, int alpha, int colorFlags)
        {
            MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;

            if (coords == null || coords.Length < 4)
                return;


            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);


            double domainStart = 0;
            double domainEnd = 1;

            MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;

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


            MivaFen.Graphics.PdfMatrix inverseMatrix = new MivaFen.Graphics.PdfMatrix(transform);

            inverseMatrix.Invert();


            System.Array pixels = null;
            int redIndex = 0, greenIndex = 0, blueIndex = 0, alphaIndex = 0;


            MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface intSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface;


            if (intSurface != null)
            {
                pixels = intSurface.Bitmap;

                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            }
            else
            {
                MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface byteSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface;

                if (byteSurface != null)
                {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;

                    pixels = byteSurface.Bitmap;
                }
            }


            if (pixels != null)
            {
                double[] sample = new double[1];
                double[] color;

                int tableSize = ReferenceConverter.optionsToken * 4;

                byte[] colorTable = new byte[tableSize];
                byte[] rgb = new byte[3];

                for (int entry = 0; entry < ReferenceConverter.optionsToken; entry++)
                {
                    sample[0] = (domainEnd - domainStart) * entry / ReferenceConverter.optionsToken + domainStart;

                    color = shading.CalculateColor(sample);

                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorFlags);


                    colorTable[4 * entry + alphaIndex] = (byte)alpha;
                    colorTable[4 * entry + redIndex] = rgb[0];
                    colorTable[4 * entry + greenIndex] = rgb[1];
                    colorTable[4 * entry + blueIndex] = rgb[2];
                }


                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double x = column;
                        double y = row;

                        inverseMatrix.TransformPoint(ref x, ref y);

                        int index = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255);

                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                                continue;

                            index = 0;
                        }
                        else if (index >= ReferenceConverter.optionsToken)
                        {
                            if (!shading.Extend[1])
                                continue;

                            index = 255;
                        }

                        System.Buffer.BlockCopy(colorTable, index * 4, pixels, (row * width + column) * 4, 4);
                    }
                }
            }
        }
        #endregion

        #region IncreaseFile_PdfRenderingSurface
        internal static void IncreaseFile(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix transform, int alpha, int colorFlags)
        {
            MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;

            if (coords == null || coords.Length < 6)
                return;


            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);


            double domainStart = 0;
            double domainEnd = 1;

            MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;

            if (domain != null && domain.Length > 1)
            {
                domainStart = domain.GetElementAsNumber(0);
                domainEnd = domain.GetElementAsNumber(1);
            }


            double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;



            MivaFen.Graphics.PdfMatrix inverseMatrix = new MivaFen.Graphics.PdfMatrix(transform);

            inverseMatrix.Invert();

            bool endCircleInside = false;

            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                    endCircleInside = true;
            }


            System.Array pixels = null;
            int redIndex = 0, greenIndex = 0, blueIndex = 0, alphaIndex = 0;


            MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface intSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface;


            if (intSurface != null)
            {
                pixels = intSurface.Bitmap;

                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            }
            else
            {
                MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface byteSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface;

                if (byteSurface != null)
                {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;

                    pixels = byteSurface.Bitmap;
                }
            }


            if (pixels != null)
            {
                double[] sample = new double[1];
                double[] color;

                int tableSize = ReferenceConverter.optionsToken * 4;

                byte[] colorTable = new byte[tableSize];
                byte[] rgb = new byte[3];

                for (int entry = 0; entry < ReferenceConverter.optionsToken; entry++)
                {
                    sample[0] = (domainEnd - domainStart) * entry / ReferenceConverter.optionsToken + domainStart;

                    color = shading.CalculateColor(sample);

                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorFlags);


                    colorTable[4 * entry + alphaIndex] = (byte)alpha;
                    colorTable[4 * entry + redIndex] = rgb[0];
                    colorTable[4 * entry + greenIndex] = rgb[1];
                    colorTable[4 * entry + blueIndex] = rgb[2];
                }


                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double x = column;
                        double y = row;

                        inverseMatrix.TransformPoint(ref x, ref y);



                        double quadraticB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double quadraticC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

                        double parameter;

                        if (quadraticA == 0)
                            parameter = -quadraticC / quadraticB;
                        else
                        {
                            double discriminant = quadraticB * quadraticB - 4 * quadraticA * quadraticC;

                            if (discriminant < 0)
                                continue;

                            double root = Math.Sqrt(discriminant);

                            double smallerRoot, largerRoot;

                            if (quadraticA > 0)
                            {
                                smallerRoot = (-quadraticB - root) / (2 * quadraticA);
                                largerRoot = (-quadraticB + root) / (2 * quadraticA);
                            }
                            else
                            {
                                largerRoot = (-quadraticB - root) / (2 * quadraticA);
                                smallerRoot = (-quadraticB + root) / (2 * quadraticA);
                            }

                            if (endCircleInside)
                            {
                                if (smallerRoot < 0 && !shading.Extend[0])
                                    parameter = largerRoot;
                                else
                                    parameter = smallerRoot;
                            }
                            else if (largerRoot > 1 && !shading.Extend[1])
                                parameter = smallerRoot;
                            else
                                parameter = largerRoot;

                            if (r0 + parameter * (r1 - r0) < 0)
                                continue;
                        }



                        int index = (int)(parameter * 255);

                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                                continue;

                            index = 0;
                        }

                        if (index >= ReferenceConverter.optionsToken)
                        {
                            if (!shading.Extend[1])
                                continue;

                            index = 255;
                        }

                        System.Buffer.BlockCopy(colorTable, index * 4, pixels, (row * width + column) * 4, 4);
                    }
                }
            }
        }
        #endregion

        #region DeleteDisk_PdfRenderingSurface
        internal static void DeleteDisk(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix transform, int alpha, int colorFlags)
        {
            ToolboxScope reader = new ToolboxScope();

            if (!reader.AllocatePath(shading))
                return;

            WindowOptions[] triangle = new WindowOptions[] { new WindowOptions(), new WindowOptions(), new WindowOptions() };

            while (!reader.BatchBuildBitmap)
            {
                WindowOptions vertex = new WindowOptions();
                int edgeFlag = reader.FindFile(vertex, transform, colorFlags);

                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;

                    for (int index = 1; index < 3; index++)
                    {
                        reader.FindFile(triangle[index], transform, colorFlags);
                    }
                }
                else
                {
                    if (edgeFlag == 1)
                        triangle[0] = triangle[1];

                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                FillTriangle(surface, alpha, triangle);
            }
        }
        #endregion

        #region NavigateComponent_PdfRenderingSurface
        internal static void NavigateComponent(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix transform, int alpha, int colorFlags)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.VerticesPerRow, 0);

            if (verticesPerRow < 2)
                return;

            ToolboxScope reader = new ToolboxScope();

            if (!reader.AllocatePath(shading))
                return;

            WindowOptions[] vertices = new WindowOptions[verticesPerRow * 2];

            for (int index = 0; index < vertices.Length; index++)
            {
                vertices[index] = new WindowOptions();
            }

            if (!reader.ReplaceTreeNode(vertices, 0, verticesPerRow, transform, colorFlags))
                return;

            int currentRow = 0;

            while (true)
            {
                int previousStart = currentRow * verticesPerRow;
                int nextStart = (1 - currentRow) * verticesPerRow;

                if (!reader.ReplaceTreeNode(vertices, nextStart, verticesPerRow, transform, colorFlags))
                    return;

                WindowOptions[] triangle = new WindowOptions[3];

                for (int column = 1; column < verticesPerRow; column++)
                {
                    triangle[0] = vertices[previousStart + column];
                    triangle[1] = vertices[nextStart + column - 1];
                    triangle[2] = vertices[previousStart + column - 1];

                    FillTriangle(surface, alpha, triangle);

                    triangle[2] = vertices[nextStart + column];

                    FillTriangle(surface, alpha, triangle);
                }

                currentRow = 1 - currentRow;
            }
        }
        #endregion

        #region FillTriangle_PdfRenderingSurface
        private static void FillTriangle(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, int alpha, WindowOptions[] vertices)
        {
            double minY = vertices[0].variableHandle;
            double maxY = vertices[0].variableHandle;

            for (int vertex = 1; vertex < 3; vertex++)
            {
                if (minY > vertices[vertex].variableHandle)
                    minY = vertices[vertex].variableHandle;

                if (maxY < vertices[vertex].variableHandle)
                    maxY = vertices[vertex].variableHandle;
            }

            if (minY == maxY)
                return;


            int firstRow = (int)Math.Floor(minY);
            int lastRow = (int)Math.Ceiling(maxY);

            if (firstRow < 0)
                firstRow = 0;


            int width = surface.Width;
            int height = surface.Height;


            byte[] pixel = new byte[4];

            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];

            System.Array pixels = null;
            int redIndex = 0, greenIndex = 0, blueIndex = 0, alphaIndex = 0;


            MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface intSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface;


            if (intSurface != null)
            {
                pixels = intSurface.Bitmap;

                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            }
            else
            {
                MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface byteSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface;

                if (byteSurface != null)
                {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;

                    pixels = byteSurface.Bitmap;
                }
            }


            pixel[alphaIndex] = (byte)alpha;

            if (lastRow >= height)
                lastRow = height - 1;


            for (int row = firstRow; row <= lastRow; row++)
            {
                int edgeCount = 0;

                for (int edge = 0; edge < 3; edge++)
                {
                    WindowOptions start = vertices[edge];
                    WindowOptions end = vertices[(edge + 1) % 3];

                    if (!TryGetEdgeX(row, start.optionsToken, start.variableHandle, end.optionsToken, end.variableHandle, ref edgeX[edgeCount]))
                        continue;

                    edgeRed[edgeCount] = start.nodeSet + (end.nodeSet - start.nodeSet) * (row - start.variableHandle) / (end.variableHandle - start.variableHandle);
                    edgeGreen[edgeCount] = start.reasonPosition + (end.reasonPosition - start.reasonPosition) * (row - start.variableHandle) / (end.variableHandle - start.variableHandle);
                    edgeBlue[edgeCount] = start.idHeader + (end.idHeader - start.idHeader) * (row - start.variableHandle) / (end.variableHandle - start.variableHandle);

                    edgeCount++;
                }

                if (edgeCount != 2)
                    continue;

                int startX, endX, left, right;

                if (edgeX[0] < edgeX[1])
                {
                    startX = (int)Math.Floor(edgeX[0]);
                    endX = (int)Math.Ceiling(edgeX[1]);
                    left = 0;
                    right = 1;
                }
                else
                {
                    startX = (int)Math.Floor(edgeX[1]);
                    endX = (int)Math.Ceiling(edgeX[0]);
                    left = 1;
                    right = 0;
                }

                int fromX = startX, toX = endX;

                if (fromX < 0)
                    fromX = 0;

                if (toX > width)
                    toX = width;



                double redStep = (edgeRed[right] - edgeRed[left]) / (endX - startX);
                double greenStep = (edgeGreen[right] - edgeGreen[left]) / (endX - startX);
                double blueStep = (edgeBlue[right] - edgeBlue[left]) / (endX - startX);

                double red = edgeRed[left] + (fromX - startX) * redStep;
                double green = edgeGreen[left] + (fromX - startX) * greenStep;
                double blue = edgeBlue[left] + (fromX - startX) * blueStep;

                for (int column = fromX; column < toX; column++)
                {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;

                    pixel[redIndex] = (byte)(red * 255 + 0.5);
                    pixel[greenIndex] = (byte)(green * 255 + 0.5);
                    pixel[blueIndex] = (byte)(blue * 255 + 0.5);

                    System.Buffer.BlockCopy(pixel, 0, pixels, (row * width + column) * 4, 4);
                }
            }
        }
        #endregion
    }
}
