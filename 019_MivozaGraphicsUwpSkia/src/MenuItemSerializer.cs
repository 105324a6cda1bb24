using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Uwp.Skia
{
    internal class MenuItemSerializer
    {
        internal const int keywordsToken = 256;

        private static PdfMatrix ComputeShadingTransform(GraphicShading shading,
            PdfMatrix transform)
        {
            var shadingMatrix = new PdfMatrix();
            var matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;

            if (matrixArray != null)
            {
                shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2),
                    matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
            }

            var inverseTransform = new PdfMatrix(transform);
            inverseTransform.Invert();
            var inverseShadingMatrix = new PdfMatrix(shadingMatrix);
            inverseShadingMatrix.Invert();
            inverseTransform.Multiply(inverseShadingMatrix, true);
            return inverseTransform;
        }

        private static bool IntersectScanline(int scanline,
            double x0, double y0, double x1, double y1,
            ref double intersectionX)
        {
            if (y0 == y1)
            {
                return false;
            }

            if (y0 < y1)
            {
                if (scanline < y0 || scanline >= y1)
                {
                    return false;
                }
            }
            else
            {
                if (scanline < y1 || scanline >= y0)
                {
                    return false;
                }
            }

            intersectionX = x0 +
                               (x1 - x0) * (scanline - y0) / (y1 - y0);
            return true;
        }

        internal static void CheckLine(GraphicShading shading,
            PdfStripRenderingSurface<int> surface, PdfMatrix transform,
            int alpha, int conversionMode)
        {
            var matrix = ComputeShadingTransform(shading, transform);

            if (matrix == null)
            {
                return;
            }

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (domain.Length < 4)
            {
                return;
            }

            var domMinX = domain.GetElementAsNumber(0);
            var domMaxX = domain.GetElementAsNumber(1);
            var domMinY = domain.GetElementAsNumber(2);
            var domMaxY = domain.GetElementAsNumber(3);

            var bitmapWidth = surface.Width;
            var bitmapHeight = surface.Height;
            var p = new double[2];
            double[] colorComps;
            var pixel = new byte[4];
            pixel[3] = (byte) alpha;
            var bitmap = surface.Bitmap;

            for (var y = 0; y < bitmapHeight; y++)
            {
                for (var x = 0; x < bitmapWidth; x++)
                {
                    var dx = (double) x;
                    var dy = (double) y;
                    matrix.TransformPoint(ref dx, ref dy);

                    if (dx < domMinX ||
                        dx > domMaxX || dy < domMinY || dy > domMaxY)
                    {
                        continue;
                    }

                    p[0] = dx;
                    p[1] = dy;
                    colorComps = shading.CalculateColor(p);
                    shading.ColorSpace.ConvertToRgb(colorComps, 0, pixel, 0, conversionMode);

                    bitmap[y][x] = (alpha << 24) + (pixel[0] << 16) + (pixel[1] << 8) + pixel[2];
                }
            }
        }

        internal static void CheckLine(GraphicShading shading,
            PdfStripRenderingSurface<byte> surface, PdfMatrix transform,
            int alpha, int conversionMode)
        {
            var matrix = ComputeShadingTransform(shading, transform);

            if (matrix == null)
            {
                return;
            }

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (domain.Length < 4)
            {
                return;
            }

            var domMinX = domain.GetElementAsNumber(0);
            var domMaxX = domain.GetElementAsNumber(1);
            var domMinY = domain.GetElementAsNumber(2);
            var domMaxY = domain.GetElementAsNumber(3);

            var width = surface.Width;
            var height = surface.Height;
            var p = new double[2];
            double[] colorComps;
            var pixel = new byte[4];
            pixel[3] = (byte) alpha;
            var bitmap = surface.Bitmap;

            for (var y = 0; y < height; y++)
            {
                for (var x = 0; x < width; x++)
                {
                    var dx = (double) x;
                    var dy = (double) y;
                    matrix.TransformPoint(ref dx, ref dy);
                    if (dx < domMinX ||
                        dx > domMaxX || dy < domMinY || dy > domMaxY)
                    {
                        continue;
                    }

                    p[0] = dx;
                    p[1] = dy;
                    colorComps = shading.CalculateColor(p);
                    shading.ColorSpace.ConvertToRgb(colorComps, 0, pixel, 0, conversionMode);
                    Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
                }
            }
        }

        internal static void GenerateServer(GraphicShading shading,
            PdfStripRenderingSurface<int> surface, PdfMatrix transform,
            int alpha, int conversionMode)
        {
            var coordinateArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coordinateArray == null || coordinateArray.Length < 4)
            {
                return;
            }

            var x0 = coordinateArray.GetElementAsNumber(0);
            var y0 = coordinateArray.GetElementAsNumber(1);
            var x1 = coordinateArray.GetElementAsNumber(2);
            var y1 = coordinateArray.GetElementAsNumber(3);
            var domainStart = 0.0;
            var domainEnd = 1.0;

            if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            var width = surface.Width;
            var height = surface.Height;
            var axisX = x1 - x0;
            var axisY = y1 - y0;
            var axisLengthSquared = axisX * axisX + axisY * axisY;
            var matrix = new PdfMatrix(transform);
            matrix.Invert();
            var bitmap = surface.Bitmap;
            var alphaOffset = 3;
            var redOffset = 2;
            var greenOffset = 1;
            var blueOffset = 0;
            var parameters = new double[1];
            double[] colorComps;
            var buffer = new byte[1024];
            var color = new byte[3];

            for (var i = 0; i < 256; i++)
            {
                parameters[0] = (domainEnd - domainStart) * i / 256.0 + domainStart;
                colorComps = shading.CalculateColor(parameters);
                shading.ColorSpace.ConvertToRgb(colorComps, 0, color, 0, conversionMode);

                buffer[4 * i + alphaOffset] = (byte) alpha;
                buffer[4 * i + redOffset] = color[0];
                buffer[4 * i + greenOffset] = color[1];
                buffer[4 * i + blueOffset] = color[2];
            }

            for (var m = 0; m < height; m++)
            {
                for (var l = 0; l < width; l++)
                {
                    var x = (double) l;
                    var y = (double) m;
                    matrix.TransformPoint(ref x, ref y);
                    var parameterIndex = (int) ((((x - x0) * axisX) + ((y - y0) * axisY)) / axisLengthSquared * 255.0);

                    if (parameterIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        parameterIndex = 0;
                    }
                    else
                    {
                        if (parameterIndex >= 256)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }

                            parameterIndex = 255;
                        }
                    }

                    Buffer.BlockCopy(buffer, parameterIndex * 4, bitmap[m], l * 4, 4);
                }
            }
        }

        internal static void GenerateServer(GraphicShading shading,
            PdfStripRenderingSurface<byte> surface, PdfMatrix transform,
            int alpha, int conversionMode)
        {
            var coordinateArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coordinateArray == null || coordinateArray.Length < 4)
            {
                return;
            }

            var x0 = coordinateArray.GetElementAsNumber(0);
            var y0 = coordinateArray.GetElementAsNumber(1);
            var x1 = coordinateArray.GetElementAsNumber(2);
            var y1 = coordinateArray.GetElementAsNumber(3);
            var domainStart = 0.0;
            var domainEnd = 1.0;

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            var width = surface.Width;
            var height = surface.Height;
            var axisX = x1 - x0;
            var axisY = y1 - y0;
            var axisLengthSquared = axisX * axisX + axisY * axisY;
            var matrix = new PdfMatrix(transform);
            matrix.Invert();
            var redOffset = 0;
            var greenOffset = 1;
            var blueOffset = 2;
            var alphaOffset = 3;
            var bitmap = surface.Bitmap;
            var parameters = new double[1];
            double[] colorComps;
            var buffer = new byte[1024];
            var color = new byte[3];

            for (var i = 0; i < 256; i++)
            {
                parameters[0] = (domainEnd - domainStart) * i / 256.0 + domainStart;
                colorComps = shading.CalculateColor(parameters);
                shading.ColorSpace.ConvertToRgb(colorComps, 0, color, 0, conversionMode);

                buffer[4 * i + alphaOffset] = (byte) alpha;
                buffer[4 * i + redOffset] = color[0];
                buffer[4 * i + greenOffset] = color[1];
                buffer[4 * i + blueOffset] = color[2];
            }

            for (var m = 0; m < height; m++)
            {
                for (var l = 0; l < width; l++)
                {
                    var x = (double) l;
                    var y = (double) m;
                    matrix.TransformPoint(ref x, ref y);
                    var parameterIndex = (int) ((((x - x0) * axisX) + ((y - y0) * axisY)) / axisLengthSquared * 255.0);

                    if (parameterIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        parameterIndex = 0;
                    }
                    else
                    {
                        if (parameterIndex >= 256)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }

                            parameterIndex = 255;
                        }
                    }

                    Buffer.BlockCopy(buffer, parameterIndex * 4, bitmap[m], l * 4, 4);
                }
            }
        }

        internal static void ExitAssembly(GraphicShading shading,
            PdfStripRenderingSurface<int> surface, PdfMatrix transform,
            int alpha, int conversionMode)
        {
            var coordinateArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coordinateArray == null || coordinateArray.Length < 6)
            {
                return;
            }

            var x0 = coordinateArray.GetElementAsNumber(0);
            var y0 = coordinateArray.GetElementAsNumber(1);
            var r0 = coordinateArray.GetElementAsNumber(2);
            var x1 = coordinateArray.GetElementAsNumber(3);
            var y1 = coordinateArray.GetElementAsNumber(4);
            var r1 = coordinateArray.GetElementAsNumber(5);
            double domainStart = 0;
            double domainEnd = 1;

            if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            var quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            var width = surface.Width;
            var height = surface.Height;
            var matrix = new PdfMatrix(transform);
            matrix.Invert();
            var startContainsEnd = false;

            if (r0 > r1)
            {
                if (Math.Sqrt(((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1))) < r0 - r1)
                {
                    startContainsEnd = true;
                }
            }

            var redOffset = 2;
            var greenOffset = 1;
            var blueOffset = 0;
            var alphaOffset = 3;
            var bitmap = surface.Bitmap;
            var param = new double[1];
            double[] colorComps;
            var buffer = new byte[1024];
            var color = new byte[3];

            for (var i = 0; i < 256; i++)
            {
                param[0] = (domainEnd - domainStart) * i / 256.0 + domainStart;
                colorComps = shading.CalculateColor(param);
                shading.ColorSpace.ConvertToRgb(colorComps, 0, color, 0, conversionMode);

                buffer[4 * i + alphaOffset] = (byte) alpha;
                buffer[4 * i + redOffset] = color[0];
                buffer[4 * i + greenOffset] = color[1];
                buffer[4 * i + blueOffset] = color[2];
            }

            for (var m = 0; m < height; m++)
            {
                for (var l = 0; l < width; l++)
                {
                    var x = (double) l;
                    var y = (double) m;
                    matrix.TransformPoint(ref x, ref y);
                    var quadB = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    var quadC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
                    double parameter;

                    if (quadA == 0)
                    {
                        parameter = -quadC / quadB;
                    }
                    else
                    {
                        var discriminant = quadB * quadB - 4 * quadA * quadC;

                        if (discriminant < 0.0)
                        {
                            continue;
                        }

                        var root = Math.Sqrt(discriminant);
                        double lowerSolution;
                        double upperSolution;

                        if (quadA > 0.0)
                        {
                            lowerSolution = (-quadB - root) / (2 * quadA);
                            upperSolution = (-quadB + root) / (2 * quadA);
                        }
                        else
                        {
                            upperSolution = (-quadB - root) / (2 * quadA);
                            lowerSolution = (-quadB + root) / (2 * quadA);
                        }

                        if (startContainsEnd)
                        {
                            parameter = lowerSolution < 0.0 && !shading.Extend[0] ? upperSolution : lowerSolution;
                        }
                        else
                        {
                            parameter = upperSolution > 1.0 && !shading.Extend[1] ? lowerSolution : upperSolution;
                        }

                        if (r0 + parameter * (r1 - r0) < 0.0)
                        {
                            continue;
                        }
                    }

                    var parameterIndex = (int) (parameter * 255.0);

                    if (parameterIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        parameterIndex = 0;
                    }

                    if (parameterIndex >= 256)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        parameterIndex = 255;
                    }

                    Buffer.BlockCopy(buffer, parameterIndex * 4, bitmap[m], l * 4, 4);
                }
            }
        }

        internal static void ExitAssembly(GraphicShading shading,
            PdfStripRenderingSurface<byte> surface, PdfMatrix transform,
            int alpha, int conversionMode)
        {
            var coordinateArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coordinateArray == null || coordinateArray.Length < 6)
            {
                return;
            }

            var x0 = coordinateArray.GetElementAsNumber(0);
            var y0 = coordinateArray.GetElementAsNumber(1);
            var r0 = coordinateArray.GetElementAsNumber(2);
            var x1 = coordinateArray.GetElementAsNumber(3);
            var y1 = coordinateArray.GetElementAsNumber(4);
            var r1 = coordinateArray.GetElementAsNumber(5);
            double domainStart = 0;
            double domainEnd = 1;

            if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            var quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            var width = surface.Width;
            var height = surface.Height;
            var matrix = new PdfMatrix(transform);
            matrix.Invert();
            var startContainsEnd = false;

            if (r0 > r1)
            {
                if (Math.Sqrt(((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1))) < r0 - r1)
                {
                    startContainsEnd = true;
                }
            }

            var redOffset = 0;
            var greenOffset = 1;
            var blueOffset = 2;
            var alphaOffset = 3;
            var bitmap = surface.Bitmap;
            var param = new double[1];
            double[] colorComps;
            var buffer = new byte[1024];
            var color = new byte[3];

            for (var i = 0; i < 256; i++)
            {
                param[0] = (domainEnd - domainStart) * i / 256.0 + domainStart;
                colorComps = shading.CalculateColor(param);
                shading.ColorSpace.ConvertToRgb(colorComps, 0, color, 0, conversionMode);

                buffer[4 * i + alphaOffset] = (byte) alpha;
                buffer[4 * i + redOffset] = color[0];
                buffer[4 * i + greenOffset] = color[1];
                buffer[4 * i + blueOffset] = color[2];
            }

            for (var m = 0; m < height; m++)
            {
                for (var l = 0; l < width; l++)
                {
                    var x = (double) l;
                    var y = (double) m;
                    matrix.TransformPoint(ref x, ref y);
                    var quadB = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    var quadC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
                    double parameter;

                    if (quadA == 0)
                    {
                        parameter = -quadC / quadB;
                    }
                    else
                    {
                        var discriminant = quadB * quadB - 4 * quadA * quadC;

                        if (discriminant < 0.0)
                        {
                            continue;
                        }

                        var root = Math.Sqrt(discriminant);
                        double lowerSolution;
                        double upperSolution;

                        if (quadA > 0.0)
                        {
                            lowerSolution = (-quadB - root) / (2 * quadA);
                            upperSolution = (-quadB + root) / (2 * quadA);
                        }
                        else
                        {
                            upperSolution = (-quadB - root) / (2 * quadA);
                            lowerSolution = (-quadB + root) / (2 * quadA);
                        }

                        if (startContainsEnd)
                        {
                            parameter = lowerSolution < 0.0 && !shading.Extend[0] ? upperSolution : lowerSolution;
                        }
                        else
                        {
                            parameter = upperSolution > 1.0 && !shading.Extend[1] ? lowerSolution : upperSolution;
                        }

                        if (r0 + parameter * (r1 - r0) < 0.0)
                        {
                            continue;
                        }
                    }

                    var parameterIndex = (int) (parameter * 255.0);

                    if (parameterIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        parameterIndex = 0;
                    }

                    if (parameterIndex >= 256)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        parameterIndex = 255;
                    }

                    Buffer.BlockCopy(buffer, parameterIndex * 4, bitmap[m], l * 4, 4);
                }
            }
        }

        internal static void PublishFile(GraphicShading shading,
            PdfStripRenderingSurface<int> surface, PdfMatrix transform,
            int alpha, int conversionMode)
        {
            var triangleReader = new OptionsService();

            if (triangleReader.IncreaseXmlFile(shading) == false)
            {
                return;
            }

            var groupResolverArray = new[] {new GroupResolver(), new GroupResolver(), new GroupResolver()};

            while (!triangleReader.RegisterOutline)
            {
                var resolver = new GroupResolver();
                var controlIndex = triangleReader.EnableControl(resolver, transform, conversionMode);

                if (controlIndex == 0)
                {
                    groupResolverArray[0] = resolver;
                    for (var i = 1; i < 3; i++)
                    {
                        triangleReader.EnableControl(groupResolverArray[i], transform, conversionMode);
                    }
                }
                else
                {
                    if (controlIndex == 1)
                    {
                        groupResolverArray[0] = groupResolverArray[1];
                    }

                    groupResolverArray[1] = groupResolverArray[2];
                    groupResolverArray[2] = resolver;
                }

                FillTriangle(surface, alpha, groupResolverArray);
            }
        }

        internal static void PublishFile(GraphicShading shading,
            PdfStripRenderingSurface<byte> surface, PdfMatrix transform,
            int alpha, int conversionMode)
        {
            var triangleReader = new OptionsService();

            if (triangleReader.IncreaseXmlFile(shading) == false)
            {
                return;
            }

            var groupResolverArray = new[] {new GroupResolver(), new GroupResolver(), new GroupResolver()};

            while (!triangleReader.RegisterOutline)
            {
                var resolver = new GroupResolver();
                var controlIndex = triangleReader.EnableControl(resolver, transform, conversionMode);

                if (controlIndex == 0)
                {
                    groupResolverArray[0] = resolver;
                    for (var i = 1; i < 3; i++)
                    {
                        triangleReader.EnableControl(groupResolverArray[i], transform, conversionMode);
                    }
                }
                else
                {
                    if (controlIndex == 1)
                    {
                        groupResolverArray[0] = groupResolverArray[1];
                    }

                    groupResolverArray[1] = groupResolverArray[2];
                    groupResolverArray[2] = resolver;
                }

                FillTriangle(surface, alpha, groupResolverArray);
            }
        }

        internal static void ShowCommand(GraphicShading shading,
            PdfStripRenderingSurface<int> surface, PdfMatrix transform,
            int alpha, int conversionMode)
        {
            var verticesPerRowValue =
                shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);

            if (!(verticesPerRowValue >= 2) || verticesPerRowValue > int.MaxValue / 2)
            {
                return;
            }

            var verticesPerRow = (int) verticesPerRowValue;

            var triangleReader = new OptionsService();

            if (triangleReader.IncreaseXmlFile(shading) == false)
            {
                return;
            }

            var groupResolverArray = new GroupResolver[verticesPerRow * 2];

            for (var i = 0; i < groupResolverArray.Length; i++)
            {
                groupResolverArray[i] = new GroupResolver();
            }

            if (!triangleReader.ResolveControl(groupResolverArray, 0, verticesPerRow, transform, conversionMode))
            {
                return;
            }

            var index = 0;
            while (true)
            {
                var controlIndex = index * verticesPerRow;
                var otherOffset = (1 - index) * verticesPerRow;
                if (!triangleReader.ResolveControl(groupResolverArray, otherOffset, verticesPerRow, transform, conversionMode))
                {
                    return;
                }

                var resolverArray = new GroupResolver[3];

                for (var i = 1; i < verticesPerRow; i++)
                {
                    resolverArray[0] = groupResolverArray[controlIndex + i];
                    resolverArray[1] = groupResolverArray[otherOffset + i - 1];
                    resolverArray[2] = groupResolverArray[controlIndex + i - 1];
                    FillTriangle(surface, alpha, resolverArray);

                    resolverArray[2] = groupResolverArray[otherOffset + i];
                    FillTriangle(surface, alpha, resolverArray);
                }

                index = 1 - index;
            }
        }

        internal static void ShowCommand(GraphicShading shading,
            PdfStripRenderingSurface<byte> surface, PdfMatrix transform,
            int alpha, int conversionMode)
        {
            var verticesPerRowValue =
                shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);

            if (!(verticesPerRowValue >= 2) || verticesPerRowValue > int.MaxValue / 2)
            {
                return;
            }

            var verticesPerRow = (int) verticesPerRowValue;

            var triangleReader = new OptionsService();

            if (triangleReader.IncreaseXmlFile(shading) == false)
            {
                return;
            }

            var groupResolverArray = new GroupResolver[verticesPerRow * 2];

            for (var i = 0; i < groupResolverArray.Length; i++)
            {
                groupResolverArray[i] = new GroupResolver();
            }

            if (!triangleReader.ResolveControl(groupResolverArray, 0, verticesPerRow,
                transform, conversionMode))
            {
                return;
            }

            var index = 0;
            while (true)
            {
                var controlIndex = index * verticesPerRow;
                var otherOffset = (1 - index) * verticesPerRow;
                if (!triangleReader.ResolveControl(groupResolverArray, otherOffset, verticesPerRow, transform, conversionMode))
                {
                    return;
                }

                var resolverArray = new GroupResolver[3];

                for (var i = 1; i < verticesPerRow; i++)
                {
                    resolverArray[0] = groupResolverArray[controlIndex + i];
                    resolverArray[1] = groupResolverArray[otherOffset + i - 1];
                    resolverArray[2] = groupResolverArray[controlIndex + i - 1];
                    FillTriangle(surface, alpha, resolverArray);

                    resolverArray[2] = groupResolverArray[otherOffset + i];
                    FillTriangle(surface, alpha, resolverArray);
                }

                index = 1 - index;
            }
        }

        private static void FillTriangle(PdfStripRenderingSurface<int> surface,
            int alpha, GroupResolver[] vertices)
        {
            var minY = vertices[0].idInitialized;
            var maxY = vertices[0].idInitialized;
            for (var i = 1; i < 3; i++)
            {
                if (minY > vertices[i].idInitialized)
                {
                    minY = vertices[i].idInitialized;
                }

                if (maxY < vertices[i].idInitialized)
                {
                    maxY = vertices[i].idInitialized;
                }
            }

            if (minY == maxY)
            {
                return;
            }

            var firstRow = (int) Math.Floor(minY);
            var lastRow = (int) Math.Ceiling(maxY);

            if (firstRow < 0)
            {
                firstRow = 0;
            }

            var width = surface.Width;
            var height = surface.Height;
            var pixel = new byte[4];
            var edgeX = new double[3];
            var edgeRed = new double[3];
            var edgeGreen = new double[3];
            var edgeBlue = new double[3];
            var redOffset = 2;
            var greenOffset = 1;
            var blueOffset = 0;
            var alphaOffset = 3;
            var bitmap = surface.Bitmap;
            pixel[alphaOffset] = (byte) alpha;

            if (lastRow >= height)
            {
                lastRow = height - 1;
            }

            for (var i = firstRow; i <= lastRow; i++)
            {
                var counter = 0;
                for (var j = 0; j < 3; j++)
                {
                    var resolver = vertices[j];
                    var resolver2 = vertices[(j + 1) % 3];
                    if (!IntersectScanline(i, resolver.keywordsToken, resolver.idInitialized,
                        resolver2.keywordsToken, resolver2.idInitialized, ref edgeX[counter]))
                    {
                        continue;
                    }

                    edgeRed[counter] = resolver.pathAvailable + (resolver2.pathAvailable - resolver.pathAvailable) * (i - resolver.idInitialized) /
                        (resolver2.idInitialized - resolver.idInitialized);
                    edgeGreen[counter] = resolver.handler + (resolver2.handler - resolver.handler) * (i - resolver.idInitialized) /
                        (resolver2.idInitialized - resolver.idInitialized);
                    edgeBlue[counter] = resolver.nodeMap + (resolver2.nodeMap - resolver.nodeMap) * (i - resolver.idInitialized) / (resolver2.idInitialized - resolver.idInitialized);
                    counter++;
                }

                if (counter != 2)
                {
                    continue;
                }

                int spanStart;
                int spanEnd;
                int leftEdge;
                int rightEdge;
                if (edgeX[0] < edgeX[1])
                {
                    spanStart = (int) Math.Floor(edgeX[0]);
                    spanEnd = (int) Math.Ceiling(edgeX[1]);
                    leftEdge = 0;
                    rightEdge = 1;
                }
                else
                {
                    spanStart = (int) Math.Floor(edgeX[1]);
                    spanEnd = (int) Math.Ceiling(edgeX[0]);
                    leftEdge = 1;
                    rightEdge = 0;
                }

                var startX = spanStart;
                var endX = spanEnd;

                if (startX < 0)
                {
                    startX = 0;
                }

                if (endX > width)
                {
                    endX = width;
                }

                var redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (spanEnd - spanStart);
                var greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (spanEnd - spanStart);
                var blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (spanEnd - spanStart);
                var red = edgeRed[leftEdge] + (startX - spanStart) * redStep;
                var green = edgeGreen[leftEdge] + (startX - spanStart) * greenStep;
                var blue = edgeBlue[leftEdge] + (startX - spanStart) * blueStep;
                for (var k = startX; k < endX; k++)
                {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;
                    pixel[redOffset] = (byte) ((red * 255.0) + 0.5);
                    pixel[greenOffset] = (byte) ((green * 255.0) + 0.5);
                    pixel[blueOffset] = (byte) ((blue * 255.0) + 0.5);
                    Buffer.BlockCopy(pixel, 0, bitmap[i], k * 4, 4);
                }
            }
        }

        private static void FillTriangle(PdfStripRenderingSurface<byte> surface,
            int alpha, GroupResolver[] vertices)
        {
            var minY = vertices[0].idInitialized;
            var maxY = vertices[0].idInitialized;
            for (var i = 1; i < 3; i++)
            {
                if (minY > vertices[i].idInitialized)
                {
                    minY = vertices[i].idInitialized;
                }

                if (maxY < vertices[i].idInitialized)
                {
                    maxY = vertices[i].idInitialized;
                }
            }

            if (minY == maxY)
            {
                return;
            }

            var firstRow = (int) Math.Floor(minY);
            var lastRow = (int) Math.Ceiling(maxY);

            if (firstRow < 0)
            {
                firstRow = 0;
            }

            var width = surface.Width;
            var height = surface.Height;
            var pixel = new byte[4];
            var edgeX = new double[3];
            var edgeRed = new double[3];
            var edgeGreen = new double[3];
            var edgeBlue = new double[3];
            var redOffset = 0;
            var greenOffset = 1;
            var blueOffset = 2;
            var alphaOffset = 3;
            var bitmap = surface.Bitmap;
            pixel[alphaOffset] = (byte) alpha;

            if (lastRow >= height)
            {
                lastRow = height - 1;
            }

            for (var i = firstRow; i <= lastRow; i++)
            {
                var counter = 0;
                for (var j = 0; j < 3; j++)
                {
                    var resolver = vertices[j];
                    var resolver2 = vertices[(j + 1) % 3];
                    if (!IntersectScanline(i, resolver.keywordsToken, resolver.idInitialized,
                        resolver2.keywordsToken, resolver2.idInitialized, ref edgeX[counter]))
                    {
                        continue;
                    }

                    edgeRed[counter] = resolver.pathAvailable + (resolver2.pathAvailable - resolver.pathAvailable) * (i - resolver.idInitialized) /
                        (resolver2.idInitialized - resolver.idInitialized);
                    edgeGreen[counter] = resolver.handler + (resolver2.handler - resolver.handler) * (i - resolver.idInitialized) /
                        (resolver2.idInitialized - resolver.idInitialized);
                    edgeBlue[counter] = resolver.nodeMap + (resolver2.nodeMap - resolver.nodeMap) * (i - resolver.idInitialized) / (resolver2.idInitialized - resolver.idInitialized);
                    counter++;
                }

                if (counter != 2)
                {
                    continue;
                }

                int spanStart;
                int spanEnd;
                int leftEdge;
                int rightEdge;
                if (edgeX[0] < edgeX[1])
                {
                    spanStart = (int) Math.Floor(edgeX[0]);
                    spanEnd = (int) Math.Ceiling(edgeX[1]);
                    leftEdge = 0;
                    rightEdge = 1;
                }
                else
                {
                    spanStart = (int) Math.Floor(edgeX[1]);
                    spanEnd = (int) Math.Ceiling(edgeX[0]);
                    leftEdge = 1;
                    rightEdge = 0;
                }

                var startX = spanStart;
                var endX = spanEnd;

                if (startX < 0)
                {
                    startX = 0;
                }

                if (endX > width)
                {
                    endX = width;
                }

                var redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (spanEnd - spanStart);
                var greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (spanEnd - spanStart);
                var blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (spanEnd - spanStart);
                var red = edgeRed[leftEdge] + (startX - spanStart) * redStep;
                var green = edgeGreen[leftEdge] + (startX - spanStart) * greenStep;
                var blue = edgeBlue[leftEdge] + (startX - spanStart) * blueStep;
                for (var k = startX; k < endX; k++)
                {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;
                    pixel[redOffset] = (byte) ((red * 255.0) + 0.5);
                    pixel[greenOffset] = (byte) ((green * 255.0) + 0.5);
                    pixel[blueOffset] = (byte) ((blue * 255.0) + 0.5);
                    Buffer.BlockCopy(pixel, 0, bitmap[i], k * 4, 4);
                }
            }
        }

        internal static void CheckLine(GraphicShading shading,
            PdfRenderingSurface surface, PdfMatrix transform,
            int alpha, int conversionMode)
        {
            var matrix = ComputeShadingTransform(shading, transform);
            if (matrix == null)
            {
                return;
            }

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (domain.Length < 4)
            {
                return;
            }

            var domMinX = domain.GetElementAsNumber(0);
            var domMaxX = domain.GetElementAsNumber(1);
            var domMinY = domain.GetElementAsNumber(2);
            var domMaxY = domain.GetElementAsNumber(3);

            var width = surface.Width;
            var height = surface.Height;
            var p = new double[2];
            double[] colorComps;
            var pixel = new byte[4];
            pixel[3] = (byte) alpha;
            var intRenderingSurface = surface as PdfIntRenderingSurface;

            if (intRenderingSurface != null)
            {
                var bitmap = intRenderingSurface.Bitmap;

                for (var y = 0; y < height; y++)
                {
                    for (var x = 0; x < width; x++)
                    {
                        var dx = (double) x;
                        var dy = (double) y;
                        matrix.TransformPoint(ref dx, ref dy);

                        if (dx < domMinX || dx > domMaxX || dy < domMinY || dy > domMaxY)
                        {
                            continue;
                        }

                        p[0] = dx;
                        p[1] = dy;
                        colorComps = shading.CalculateColor(p);
                        shading.ColorSpace.ConvertToRgb(colorComps, 0, pixel, 0, conversionMode);
                        bitmap[(y * width) + x] = (alpha << 24) + (pixel[0] << 16) + (pixel[1] << 8) + pixel[2];
                    }
                }
            }
            else
            {
                var byteRenderingSurface = surface as PdfByteRenderingSurface;
                if (byteRenderingSurface != null)
                {
                    var bitmap = byteRenderingSurface.Bitmap;
                    for (var i = 0; i < height; i++)
                    {
                        for (var j = 0; j < width; j++)
                        {
                            var x = (double) j;
                            var y = (double) i;
                            matrix.TransformPoint(ref x, ref y);
                            if (x < domMinX || x > domMaxX ||
                                y < domMinY || y > domMaxY)
                            {
                                continue;
                            }

                            p[0] = x;
                            p[1] = y;
                            colorComps = shading.CalculateColor(p);
                            shading.ColorSpace.ConvertToRgb(colorComps, 0, pixel, 0, conversionMode);
                            Buffer.BlockCopy(pixel, 0, bitmap, ((i * width) + j) * 4, 4);
                        }
                    }
                }
            }
        }

        internal static void GenerateServer(GraphicShading shading,
            PdfRenderingSurface surface, PdfMatrix transform,
            int alpha, int conversionMode)
        {
            var coordinateArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coordinateArray == null || coordinateArray.Length < 4)
            {
                return;
            }

            var x0 = coordinateArray.GetElementAsNumber(0);
            var y0 = coordinateArray.GetElementAsNumber(1);
            var x1 = coordinateArray.GetElementAsNumber(2);
            var y1 = coordinateArray.GetElementAsNumber(3);
            var domainStart = 0.0;
            var domainEnd = 1.0;

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null && domain.Length > 1)
            {
                domainStart = domain.GetElementAsNumber(0);
                domainEnd = domain.GetElementAsNumber(1);
            }

            var width = surface.Width;
            var height = surface.Height;
            var axisX = x1 - x0;
            var axisY = y1 - y0;
            var axisLengthSquared = axisX * axisX + axisY * axisY;
            var matrix = new PdfMatrix(transform);
            matrix.Invert();
            Array bitmapData = null;
            var redOffset = 0;
            var greenOffset = 0;
            var blueOffset = 0;
            var alphaOffset = 0;
            if (surface is PdfIntRenderingSurface)
            {
                bitmapData = (surface as PdfIntRenderingSurface)!.Bitmap;
                alphaOffset = 3;
                redOffset = 2;
                greenOffset = 1;
                blueOffset = 0;
            }
            else
            {
                if (surface is PdfByteRenderingSurface)
                {
                    redOffset = 0;
                    greenOffset = 1;
                    blueOffset = 2;
                    alphaOffset = 3;
                    bitmapData = (surface as PdfByteRenderingSurface)!.Bitmap;
                }
            }

            if (bitmapData != null)
            {
                var parameters = new double[1];
                double[] colorComps;
                var buffer = new byte[1024];
                var color = new byte[3];

                for (var i = 0; i < 256; i++)
                {
                    parameters[0] = (domainEnd - domainStart) * i / 256.0 + domainStart;
                    colorComps = shading.CalculateColor(parameters);
                    shading.ColorSpace.ConvertToRgb(colorComps, 0, color, 0, conversionMode);

                    buffer[4 * i + alphaOffset] = (byte) alpha;
                    buffer[4 * i + redOffset] = color[0];
                    buffer[4 * i + greenOffset] = color[1];
                    buffer[4 * i + blueOffset] = color[2];
                }

                for (var m = 0; m < height; m++)
                {
                    for (var l = 0; l < width; l++)
                    {
                        var x = (double) l;
                        var y = (double) m;
                        matrix.TransformPoint(ref x, ref y);
                        var parameterIndex = (int) ((((x - x0) * axisX) + ((y - y0) * axisY)) / axisLengthSquared * 255.0);

                        if (parameterIndex < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }

                            parameterIndex = 0;
                        }
                        else
                        {
                            if (parameterIndex >= 256)
                            {
                                if (!shading.Extend[1])
                                {
                                    continue;
                                }

                                parameterIndex = 255;
                            }
                        }

                        Buffer.BlockCopy(buffer, parameterIndex * 4, bitmapData, ((m * width) + l) * 4, 4);
                    }
                }
            }
        }

        internal static void ExitAssembly(GraphicShading shading,
            PdfRenderingSurface surface, PdfMatrix transform,
            int alpha, int conversionMode)
        {
            var coordinateArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coordinateArray == null || coordinateArray.Length < 6)
            {
                return;
            }

            var x0 = coordinateArray.GetElementAsNumber(0);
            var y0 = coordinateArray.GetElementAsNumber(1);
            var r0 = coordinateArray.GetElementAsNumber(2);
            var x1 = coordinateArray.GetElementAsNumber(3);
            var y1 = coordinateArray.GetElementAsNumber(4);
            var r1 = coordinateArray.GetElementAsNumber(5);
            double domainStart = 0;
            double domainEnd = 1;

            if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            var quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            var width = surface.Width;
            var height = surface.Height;
            var matrix = new PdfMatrix(transform);
            matrix.Invert();
            var startContainsEnd = false;

            if (r0 > r1)
            {
                if (Math.Sqrt(((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1))) < r0 - r1)
                {
                    startContainsEnd = true;
                }
            }

            Array dataBuffer = null;
            var redOffset = 0;
            var greenOffset = 0;
            var blueOffset = 0;
            var alphaOffset = 0;
            switch (surface)
            {
                case PdfIntRenderingSurface _:
                    dataBuffer = (surface as PdfIntRenderingSurface)!.Bitmap;
                    alphaOffset = 3;
                    redOffset = 2;
                    greenOffset = 1;
                    blueOffset = 0;
                    break;
                case PdfByteRenderingSurface _:
                    redOffset = 0;
                    greenOffset = 1;
                    blueOffset = 2;
                    alphaOffset = 3;
                    dataBuffer = (surface as PdfByteRenderingSurface)!.Bitmap;
                    break;
            }

            if (dataBuffer != null)
            {
                var param = new double[1];
                double[] colorComps;
                var data = new byte[1024];
                var color = new byte[3];
                for (var i = 0; i < 256; i++)
                {
                    param[0] = (domainEnd - domainStart) * i / 256.0 + domainStart;
                    colorComps = shading.CalculateColor(param);
                    shading.ColorSpace.ConvertToRgb(colorComps, 0, color, 0, conversionMode);

                    data[(4 * i) + alphaOffset] = (byte) alpha;
                    data[(4 * i) + redOffset] = color[0];
                    data[(4 * i) + greenOffset] = color[1];
                    data[(4 * i) + blueOffset] = color[2];
                }

                for (var m = 0; m < height; m++)
                {
                    for (var l = 0; l < width; l++)
                    {
                        var x = (double) l;
                        var y = (double) m;
                        matrix.TransformPoint(ref x, ref y);
                        var quadB = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                        var quadC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
                        double parameter;

                        if (quadA == 0)
                        {
                            parameter = -quadC / quadB;
                        }
                        else
                        {
                            var discriminant = quadB * quadB - 4 * quadA * quadC;

                            if (discriminant < 0.0)
                            {
                                continue;
                            }

                            var root = Math.Sqrt(discriminant);
                            double lowerSolution;
                            double upperSolution;

                            if (quadA > 0.0)
                            {
                                lowerSolution = (-quadB - root) / (2 * quadA);
                                upperSolution = (-quadB + root) / (2 * quadA);
                            }
                            else
                            {
                                upperSolution = (-quadB - root) / (2 * quadA);
                                lowerSolution = (-quadB + root) / (2 * quadA);
                            }

                            if (startContainsEnd)
                            {
                                parameter = lowerSolution < 0.0 && !shading.Extend[0] ? upperSolution : lowerSolution;
                            }
                            else
                            {
                                parameter = upperSolution > 1.0 && !shading.Extend[1] ? lowerSolution : upperSolution;
                            }

                            if (r0 + parameter * (r1 - r0) < 0.0)
                            {
                                continue;
                            }
                        }

                        var parameterIndex = (int) (parameter * 255.0);

                        if (parameterIndex < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }

                            parameterIndex = 0;
                        }

                        if (parameterIndex >= 256)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }

                            parameterIndex = 255;
                        }

                        Buffer.BlockCopy(data, parameterIndex * 4, dataBuffer, ((m * width) + l) * 4, 4);
                    }
                }
            }
        }

        internal static void PublishFile(GraphicShading shading,
            PdfRenderingSurface surface, PdfMatrix transform,
            int alpha, int conversionMode)
        {
            var triangleReader = new OptionsService();
            if (triangleReader.IncreaseXmlFile(shading) == false)
            {
                return;
            }

            var groupResolverArray = new[] {new GroupResolver(), new GroupResolver(), new GroupResolver()};

            while (!triangleReader.RegisterOutline)
            {
                var resolver = new GroupResolver();
                var controlIndex = triangleReader.EnableControl(resolver, transform, conversionMode);

                if (controlIndex == 0)
                {
                    groupResolverArray[0] = resolver;
                    for (var i = 1; i < 3; i++)
                    {
                        triangleReader.EnableControl(groupResolverArray[i], transform, conversionMode);
                    }
                }
                else
                {
                    if (controlIndex == 1)
                    {
                        groupResolverArray[0] = groupResolverArray[1];
                    }

                    groupResolverArray[1] = groupResolverArray[2];
                    groupResolverArray[2] = resolver;
                }

                FillTriangle(surface, alpha, groupResolverArray);
            }
        }

        internal static void ShowCommand(GraphicShading shading,
            PdfRenderingSurface surface, PdfMatrix transform,
            int alpha, int conversionMode)
        {
            var verticesPerRowValue =
                shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);

            if (!(verticesPerRowValue >= 2) || verticesPerRowValue > int.MaxValue / 2)
            {
                return;
            }

            var verticesPerRow = (int) verticesPerRowValue;

            var triangleReader = new OptionsService();

            if (triangleReader.IncreaseXmlFile(shading) == false)
            {
                return;
            }

            var groupResolverArray = new GroupResolver[verticesPerRow * 2];

            for (var i = 0; i < groupResolverArray.Length; i++)
            {
                groupResolverArray[i] = new GroupResolver();
            }

            if (!triangleReader.ResolveControl(groupResolverArray, 0, verticesPerRow, transform, conversionMode))
            {
                return;
            }

            var index = 0;
            while (true)
            {
                var controlIndex = index * verticesPerRow;
                var otherOffset = (1 - index) * verticesPerRow;
                if (!triangleReader.ResolveControl(groupResolverArray, otherOffset, verticesPerRow, transform, conversionMode))
                {
                    return;
                }

                var resolverArray = new GroupResolver[3];

                for (var i = 1; i < verticesPerRow; i++)
                {
                    resolverArray[0] = groupResolverArray[controlIndex + i];
                    resolverArray[1] = groupResolverArray[otherOffset + i - 1];
                    resolverArray[2] = groupResolverArray[controlIndex + i - 1];
                    FillTriangle(surface, alpha, resolverArray);

                    resolverArray[2] = groupResolverArray[otherOffset + i];
                    FillTriangle(surface, alpha, resolverArray);
                }

                index = 1 - index;
            }
        }

        private static void FillTriangle(PdfRenderingSurface surface,
            int alpha, GroupResolver[] vertices)
        {
            var minY = vertices[0].idInitialized;
            var maxY = vertices[0].idInitialized;
            for (var i = 1; i < 3; i++)
            {
                if (minY > vertices[i].idInitialized)
                {
                    minY = vertices[i].idInitialized;
                }

                if (maxY < vertices[i].idInitialized)
                {
                    maxY = vertices[i].idInitialized;
                }
            }

            if (minY == maxY)
            {
                return;
            }

            var firstRow = (int) Math.Floor(minY);
            var lastRow = (int) Math.Ceiling(maxY);

            if (firstRow < 0)
            {
                firstRow = 0;
            }

            var width = surface.Width;
            var height = surface.Height;
            var pixel = new byte[4];
            var edgeX = new double[3];
            var edgeRed = new double[3];
            var edgeGreen = new double[3];
            var edgeBlue = new double[3];
            Array bitmap = null;
            var redOffset = 0;
            var greenOffset = 0;
            var blueOffset = 0;
            var alphaOffset = 0;
            if (surface is PdfIntRenderingSurface)
            {
                bitmap = (surface as PdfIntRenderingSurface)!.Bitmap;
                alphaOffset = 3;
                redOffset = 2;
                greenOffset = 1;
                blueOffset = 0;
            }
            else
            {
                if (surface is PdfByteRenderingSurface)
                {
                    redOffset = 0;
                    greenOffset = 1;
                    blueOffset = 2;
                    alphaOffset = 3;
                    bitmap = (surface as PdfByteRenderingSurface)!.Bitmap;
                }
            }

            pixel[alphaOffset] = (byte) alpha;

            if (lastRow >= height)
            {
                lastRow = height - 1;
            }

            for (var i = firstRow; i <= lastRow; i++)
            {
                var counter = 0;
                for (var j = 0; j < 3; j++)
                {
                    var resolver = vertices[j];
                    var resolver2 = vertices[(j + 1) % 3];
                    if (!IntersectScanline(i, resolver.keywordsToken, resolver.idInitialized,
                        resolver2.keywordsToken, resolver2.idInitialized, ref edgeX[counter]))
                    {
                        continue;
                    }

                    edgeRed[counter] = resolver.pathAvailable + (resolver2.pathAvailable - resolver.pathAvailable) * (i - resolver.idInitialized) /
                        (resolver2.idInitialized - resolver.idInitialized);
                    edgeGreen[counter] = resolver.handler + (resolver2.handler - resolver.handler) * (i - resolver.idInitialized) /
                        (resolver2.idInitialized - resolver.idInitialized);
                    edgeBlue[counter] = resolver.nodeMap + (resolver2.nodeMap - resolver.nodeMap) * (i - resolver.idInitialized) / (resolver2.idInitialized - resolver.idInitialized);
                    counter++;
                }

                if (counter != 2)
                {
                    continue;
                }

                int spanStart;
                int spanEnd;
                int leftEdge;
                int rightEdge;
                if (edgeX[0] < edgeX[1])
                {
                    spanStart = (int) Math.Floor(edgeX[0]);
                    spanEnd = (int) Math.Ceiling(edgeX[1]);
                    leftEdge = 0;
                    rightEdge = 1;
                }
                else
                {
                    spanStart = (int) Math.Floor(edgeX[1]);
                    spanEnd = (int) Math.Ceiling(edgeX[0]);
                    leftEdge = 1;
                    rightEdge = 0;
                }

                var startX = spanStart;
                var endX = spanEnd;

                if (startX < 0)
                {
                    startX = 0;
                }

                if (endX > width)
                {
                    endX = width;
                }

                var redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (spanEnd - spanStart);
                var greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (spanEnd - spanStart);
                var blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (spanEnd - spanStart);
                var red = edgeRed[leftEdge] + (startX - spanStart) * redStep;
                var green = edgeGreen[leftEdge] + (startX - spanStart) * greenStep;
                var blue = edgeBlue[leftEdge] + (startX - spanStart) * blueStep;
                for (var k = startX; k < endX; k++)
                {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;
                    pixel[redOffset] = (byte) ((red * 255.0) + 0.5);
                    pixel[greenOffset] = (byte) ((green * 255.0) + 0.5);
                    pixel[blueOffset] = (byte) ((blue * 255.0) + 0.5);
                    Buffer.BlockCopy(pixel, 0, bitmap, ((i * width) + k) * 4, 4);
                }
            }
        }
    }
}
