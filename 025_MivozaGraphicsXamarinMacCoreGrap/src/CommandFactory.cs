namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics;
using System;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

internal class CommandFactory
{
    internal const int variableID = 0x0100;

    public CommandFactory()
    {
    }

    #region Methods

    static PdfMatrix GetInverseMatrix(GraphicShading shading, PdfMatrix matrix)
    {
        PdfMatrix shadingMatrix = new PdfMatrix();
        PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;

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

    static bool IntersectScanline(int y, double startX, double startY, double endX, double endY, ref double x)
    {
        if (startY == endY)
        {
            return false;
        }

        if (startY < endY)
        {
            if (y < startY || y >= endY)
            {
                return false;
            }
        }
        else
        {
            if (y < endY || y >= startY)
            {
                return false;
            }
        }

        x = startX + (endX - startX) * (y - startY) / (endY - startY);

        return true;
    }

    internal static void TestCommand(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorConversion)
    {
        PdfMatrix inverseMatrix = GetInverseMatrix(shading, matrix);

        if (inverseMatrix == null)
        {
            return;
        }

        PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

        if (domainArray.Length < 4)
        {
            return;
        }

        double xMin = domainArray.GetElementAsNumber(0);
        double xMax = domainArray.GetElementAsNumber(1);
        double yMin = domainArray.GetElementAsNumber(2);
        double yMax = domainArray.GetElementAsNumber(3);

        int width = surface.Width;
        int height = surface.Height;
        double[] point = new double[2];

        double[] color;
        byte[] rgbaPixel = new byte[4];

        rgbaPixel[3] = (byte)alpha;

        int[][] bitmap = surface.Bitmap;

        for (int i = 0; i < height; i++)
        {
            for (int j = 0; j < width; j++)
            {
                double dx = j;
                double dy = i;
                inverseMatrix.TransformPoint(ref dx, ref dy);

                if (dx < xMin || dx > xMax || dy < yMin || dy > yMax)
                {
                    continue;
                }

                point[0] = dx;
                point[1] = dy;
                color = shading.CalculateColor(point);
                shading.ColorSpace.ConvertToRgb(color, 0, rgbaPixel, 0, colorConversion);

                bitmap[i][j] = (alpha << 24) + (rgbaPixel[0] << 16) + (rgbaPixel[1] << 8) + rgbaPixel[2];
            }
        }                
    }

    internal static void TestCommand(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorConversion)
    {
        PdfMatrix inverseMatrix = GetInverseMatrix(shading, matrix);

        if (inverseMatrix == null)
        {
            return;
        }

        PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

        if (domainArray.Length < 4)
        {
            return;
        }

        double xMin = domainArray.GetElementAsNumber(0);
        double xMax = domainArray.GetElementAsNumber(1);
        double yMin = domainArray.GetElementAsNumber(2);
        double yMax = domainArray.GetElementAsNumber(3);

        int width = surface.Width;
        int height = surface.Height;
        double[] point = new double[2];

        double[] color;
        byte[] rgbaPixel = new byte[4];

        rgbaPixel[3] = (byte)alpha;

        byte[][] bitmap = surface.Bitmap;

        for (int i = 0; i < height; i++)
        {
            for (int j = 0; j < width; j++)
            {
                double dx = j;
                double dy = i;
                inverseMatrix.TransformPoint(ref dx, ref dy);

                if (dx < xMin || dx > xMax || dy < yMin || dy > yMax)
                {
                    continue;
                }

                point[0] = dx;
                point[1] = dy;
                color = shading.CalculateColor(point);
                shading.ColorSpace.ConvertToRgb(color, 0, rgbaPixel, 0, colorConversion);
                Buffer.BlockCopy(rgbaPixel, 0, bitmap[i], j * 4, 4);
            }
        }
    }

    internal static void QuoteDomain(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorConversion)
    {
        PdfCosArray coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;
        
        if (coordsArray == null || coordsArray.Length < 4)
        {
            return;
        }
                
        double x0 = coordsArray.GetElementAsNumber(0);
        double y0 = coordsArray.GetElementAsNumber(1);
        double x1 = coordsArray.GetElementAsNumber(2);
        double y1 = coordsArray.GetElementAsNumber(3);

        double domainStart = 0;
        double domainEnd = 1;

        PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;

        if (domainArray != null && domainArray.Length > 1)
        {
            domainStart = domainArray.GetElementAsNumber(0);
            domainEnd = domainArray.GetElementAsNumber(1);
        }

        int width = surface.Width;
        int height = surface.Height;

        double axisX = x1 - x0;
        double axisY = y1 - y0;

        double lengthSquared = axisX * axisX + axisY * axisY;

        PdfMatrix inverseMatrix = new PdfMatrix(matrix);
        inverseMatrix.Invert();

        int[][] bitmap = surface.Bitmap;

        int alphaOffset = 3;
        int redOffset = 2;
        int greenOffset = 1;
        int blueOffset = 0;

        double[] t = new double[1];
        double[] color;
        byte[] colorTable = new byte[variableID * 4];
        byte[] rgb = new byte[3];

        for (int i = 0; i < variableID; i++)
        {
            t[0] = (domainEnd - domainStart) * i / (double)variableID + domainStart;

            color = shading.CalculateColor(t);

            shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorConversion);

            colorTable[i * 4 + alphaOffset] = (byte)alpha;
            colorTable[i * 4 + redOffset] = rgb[0];
            colorTable[i * 4 + greenOffset] = rgb[1];
            colorTable[i * 4 + blueOffset] = rgb[2];
        }

        for (int i = 0; i < height; i++)
        {
            for (int j = 0; j < width; j++)
            {
                double dx = j;
                double dy = i;
                inverseMatrix.TransformPoint(ref dx, ref dy);

                int num = (int)(((dx - x0) * axisX + (dy - y0) * axisY)/lengthSquared * 255);

                if (num < 0)
                {
                    if (!shading.Extend[0])
                    {
                        continue;
                    }
                    num = 0;
                }
                else if (num >= variableID)
                {
                    if (!shading.Extend[1])
                    {
                        continue;
                    }
                    num = 255;
                }

                Buffer.BlockCopy(colorTable, num * 4, bitmap[i], j * 4, 4);
            }
        }
    }

    internal static void QuoteDomain(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorConversion)
    {
        PdfCosArray coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;

        if (coordsArray == null || coordsArray.Length < 4)
        {
            return;
        }

        double x0 = coordsArray.GetElementAsNumber(0);
        double y0 = coordsArray.GetElementAsNumber(1);
        double x1 = coordsArray.GetElementAsNumber(2);
        double y1 = coordsArray.GetElementAsNumber(3);

        double domainStart = 0;
        double domainEnd = 1;

        PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;

        if (domainArray != null && domainArray.Length > 1)
        {
            domainStart = domainArray.GetElementAsNumber(0);
            domainEnd = domainArray.GetElementAsNumber(1);
        }

        int width = surface.Width;
        int height = surface.Height;

        double axisX = x1 - x0;
        double axisY = y1 - y0;

        double lengthSquared = axisX * axisX + axisY * axisY;

        PdfMatrix inverseMatrix = new PdfMatrix(matrix);
        inverseMatrix.Invert();

        int redOffset = 0;
        int greenOffset = 1;
        int blueOffset = 2;
        int alphaOffset = 3;

        byte[][] bitmap = surface.Bitmap;

        double[] t = new double[1];
        double[] color;
        byte[] colorTable = new byte[variableID * 4];
        byte[] rgb = new byte[3];

        for (int i = 0; i < variableID; i++)
        {
            t[0] = (domainEnd - domainStart) * i / (double)variableID + domainStart;

            color = shading.CalculateColor(t);

            shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorConversion);

            colorTable[i * 4 + alphaOffset] = (byte)alpha;
            colorTable[i * 4 + redOffset] = rgb[0];
            colorTable[i * 4 + greenOffset] = rgb[1];
            colorTable[i * 4 + blueOffset] = rgb[2];
        }

        for (int i = 0; i < height; i++)
        {
            for (int j = 0; j < width; j++)
            {
                double dx = j;
                double dy = i;
                inverseMatrix.TransformPoint(ref dx, ref dy);

                int num = (int)(((dx - x0) * axisX + (dy - y0) * axisY) / lengthSquared * 255);

                if (num < 0)
                {
                    if (!shading.Extend[0])
                    {
                        continue;
                    }
                    num = 0;
                }
                else if (num >= variableID)
                {
                    if (!shading.Extend[1])
                    {
                        continue;
                    }
                    num = 255;
                }

                Buffer.BlockCopy(colorTable, num * 4, bitmap[i], j * 4, 4);
            }
        }
    }

    internal static void SearchImage(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorConversion)
    {
        PdfCosArray coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;

        if (coordsArray == null || coordsArray.Length < 6)
        {
            return;
        }

        double xCenter = coordsArray.GetElementAsNumber(0);
        double yCenter = coordsArray.GetElementAsNumber(1);
        double radius = coordsArray.GetElementAsNumber(2);
        double xCenterEnd = coordsArray.GetElementAsNumber(3);
        double yCenterEnd = coordsArray.GetElementAsNumber(4);
        double radiusEnd = coordsArray.GetElementAsNumber(5);

        double domainStart = 0;
        double domainEnd = 1;

        PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;

        if (domainArray != null && domainArray.Length > 1)
        {
            domainStart = domainArray.GetElementAsNumber(0);
            domainEnd = domainArray.GetElementAsNumber(1);
        }

        double quadraticA = (xCenter - xCenterEnd) * (xCenter - xCenterEnd) + (yCenter - yCenterEnd) * 
        (yCenter - yCenterEnd) - (radius - radiusEnd) * (radius - radiusEnd);
        int width = surface.Width;
        int height = surface.Height;
        PdfMatrix inverseMatrix = new PdfMatrix(matrix);
        inverseMatrix.Invert();

        bool startContainsEnd = false;

        if (radius > radiusEnd)
        {
            if ((int)Math.Sqrt((xCenter - xCenterEnd) * (xCenter - xCenterEnd) + (yCenter - yCenterEnd) * (yCenter - yCenterEnd)) < radius - radiusEnd) 
            {
                startContainsEnd = true;
            }
        }

        int alphaOffset = 3;
        int redOffset = 2;
        int greenOffset = 1;
        int blueOffset = 0;
        
        int[][] bitmap = surface.Bitmap;

        double[] t = new double[1];
        double[] color;
        byte[] colorTable = new byte[variableID * 4];
        byte[] rgb = new byte[3];

        for (int i = 0; i < variableID; i++)
        {
            t[0] = (domainEnd - domainStart) * i / (double)variableID + domainStart;

            color = shading.CalculateColor(t);

            shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorConversion);

            colorTable[i * 4 + alphaOffset] = (byte)alpha;
            colorTable[i * 4 + redOffset] = rgb[0];
            colorTable[i * 4 + greenOffset] = rgb[1];
            colorTable[i * 4 + blueOffset] = rgb[2];
        }

        for (int i = 0; i < height; i++)
        {
            for (int j = 0; j < width; j++)
            {
                double dx = j;
                double dy = i;
                inverseMatrix.TransformPoint(ref dx, ref dy);

                double b = -2 * ((dx - xCenter) * (xCenterEnd - xCenter) + 
                                 (dy - yCenter) * (yCenterEnd - yCenter) + 
                                 radius * (radiusEnd - radius));
                double c = (dx - xCenter) * (dx - xCenter) + (dy - yCenter) * (dy - yCenter) - radius * radius;
                double result;

                if (quadraticA == 0)
                {
                    result = -c / b;
                }
                else
                {
                    double d = b * b - 4 * quadraticA * c;

                    if (d < 0)
                    {
                        continue;
                    }

                    double e = Math.Sqrt(d);
                    double result0;
                    double result1;

                    if (quadraticA > 0)
                    {
                        result0 = (-b - e) / (2 * quadraticA);
                        result1 = (-b + e) / (2 * quadraticA);
                    }
                    else
                    {
                        result1 = (-b - e) / (2 * quadraticA);
                        result0 = (-b + e) / (2 * quadraticA);
                    }

                    if (startContainsEnd)
                    {
                        if (result0 >= 0 || shading.Extend[0])
                        {
                            result = result0;
                        }
                        else
                        {
                            result = result1;
                        }
                    }
                    else
                    {
                        if (result1 <= 1 || shading.Extend[1])
                        {
                            result = result1;
                        }
                        else
                        {
                            result = result0;
                        }
                    }

                    if (radius + result * (radiusEnd - radius) < 0)
                    {
                        continue;
                    }
                }

                int num = (int)(result * 255);

                if (num < 0)
                {
                    if (!shading.Extend[0])
                    {
                        continue;
                    }
                    num = 0;
                }
                
                if (num >= variableID)
                {
                    if (!shading.Extend[1])
                    {
                        continue;
                    }
                    num = 255;
                }

                Buffer.BlockCopy(colorTable, num * 4, bitmap[i], j * 4, 4);
            }
        }        
    }

    internal static void SearchImage(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorConversion)
    {
        PdfCosArray coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;

        if (coordsArray == null || coordsArray.Length < 6)
        {
            return;
        }

        double xCenter = coordsArray.GetElementAsNumber(0);
        double yCenter = coordsArray.GetElementAsNumber(1);
        double radius = coordsArray.GetElementAsNumber(2);
        double xCenterEnd = coordsArray.GetElementAsNumber(3);
        double yCenterEnd = coordsArray.GetElementAsNumber(4);
        double radiusEnd = coordsArray.GetElementAsNumber(5);

        double domainStart = 0;
        double domainEnd = 1;

        PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;

        if (domainArray != null)
        {
            if (domainArray.Length > 1)
            {
                domainStart = domainArray.GetElementAsNumber(0);
                domainEnd = domainArray.GetElementAsNumber(1);
            }
        }

        double quadraticA = (xCenter - xCenterEnd) * (xCenter - xCenterEnd) + (yCenter - yCenterEnd) * (yCenter - yCenterEnd) - (radius - radiusEnd) * (radius - radiusEnd);
        int width = surface.Width;
        int height = surface.Height;
        PdfMatrix inverseMatrix = new PdfMatrix(matrix);
        inverseMatrix.Invert();

        bool startContainsEnd = false;

        if (radius > radiusEnd)
        {
            if ((int)Math.Sqrt((xCenter - xCenterEnd) * (xCenter - xCenterEnd) + (yCenter - yCenterEnd) * (yCenter - yCenterEnd)) < radius - radiusEnd)
            {
                startContainsEnd = true;
            }
        }

        int redOffset = 0;
        int greenOffset = 1;
        int blueOffset = 2;
        int alphaOffset = 3;

        byte[][] bitmap = surface.Bitmap;

        double[] t = new double[1];
        double[] color;
        byte[] colorTable = new byte[variableID * 4];
        byte[] rgb = new byte[3];

        for (int i = 0; i < variableID; i++)
        {
            t[0] = (domainEnd - domainStart) * i / (double)variableID + domainStart;

            color = shading.CalculateColor(t);

            shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorConversion);

            colorTable[i * 4 + alphaOffset] = (byte)alpha;
            colorTable[i * 4 + redOffset] = rgb[0];
            colorTable[i * 4 + greenOffset] = rgb[1];
            colorTable[i * 4 + blueOffset] = rgb[2];
        }

        for (int i = 0; i < height; i++)
        {
            for (int j = 0; j < width; j++)
            {
                double dx = j;
                double dy = i;
                inverseMatrix.TransformPoint(ref dx, ref dy);

                double b = -2 * ((dx - xCenter) * (xCenterEnd - xCenter) +
                                 (dy - yCenter) * (yCenterEnd - yCenter) +
                                 radius * (radiusEnd - radius));
                double c = (dx - xCenter) * (dx - xCenter) + (dy - yCenter) * (dy - yCenter) - radius * radius;
                double result;

                if (quadraticA == 0)
                {
                    result = -c / b;
                }
                else
                {
                    double d = b * b - 4 * quadraticA * c;

                    if (d < 0)
                    {
                        continue;
                    }

                    double e = Math.Sqrt(d);
                    double result0;
                    double result1;

                    if (quadraticA > 0)
                    {
                        result0 = (-b - e) / (2 * quadraticA);
                        result1 = (-b + e) / (2 * quadraticA);
                    }
                    else
                    {
                        result1 = (-b - e) / (2 * quadraticA);
                        result0 = (-b + e) / (2 * quadraticA);
                    }

                    if (startContainsEnd)
                    {
                        if (result0 >= 0 || shading.Extend[0])
                        {
                            result = result0;
                        }
                        else
                        {
                            result = result1;
                        }
                    }
                    else
                    {
                        if (result1 <= 1 || shading.Extend[1])
                        {
                            result = result1;
                        }
                        else
                        {
                            result = result0;
                        }
                    }

                    if (radius + result * (radiusEnd - radius) < 0)
                    {
                        continue;
                    }
                }

                int num = (int)(result * 255);

                if (num < 0)
                {
                    if (!shading.Extend[0])
                    {
                        continue;
                    }
                    num = 0;
                }

                if (num >= variableID)
                {
                    if (!shading.Extend[1])
                    {
                        continue;
                    }
                    num = 255;
                }

                Buffer.BlockCopy(colorTable, num * 4, bitmap[i], j * 4, 4);
            }
        }        
    }

    internal static void ToggleDockingPane(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorConversion)
    {
        PackageSet meshReader = new PackageSet();

        if (!meshReader.DeployNetwork(shading))
        {
            return;
        }

        DialogSet[] triangle = { new DialogSet(), new DialogSet(), new DialogSet() };

        while (!meshReader.SortBookmark)
        {
            DialogSet vertex = new DialogSet();
            int result = meshReader.TestView(vertex, matrix, colorConversion);

            if (result == 0)
            {                
                triangle[0] = vertex;

                for (int j = 1; j < 3; j++)
                {
                    meshReader.TestView(triangle[j], matrix, colorConversion);
                }
            }
            else
            {
                if (result == 1)
                {
                    triangle[0] = triangle[1];
                }

                triangle[1] = triangle[2];
                triangle[2] = vertex;
            }
            FillTriangle(surface, alpha, triangle);
        }
    }

    internal static void ToggleDockingPane(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorConversion)
    {
        PackageSet meshReader = new PackageSet();

        if (!meshReader.DeployNetwork(shading))
        {
            return;
        }

        DialogSet[] triangle = { new DialogSet(), new DialogSet(), new DialogSet() };

        while (!meshReader.SortBookmark)
        {
            DialogSet vertex = new DialogSet();
            int result = meshReader.TestView(vertex, matrix, colorConversion);
            
            if (result == 0)
            {
                triangle[0] = vertex;

                for (int j = 1; j < 3; j++)
                {
                    int result2 = meshReader.TestView(triangle[j], matrix, colorConversion);
                }
            }
            else
            {
                if (result == 1)
                {
                        triangle[0] = triangle[1];
                }

                triangle[1] = triangle[2];
                triangle[2] = vertex;
            }

            FillTriangle(surface, alpha, triangle);
        }
    }

    internal static void CleanNode(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorConversion)
    {
        int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0d);

        if (verticesPerRow < 2)
        {
            return;
        }

        PackageSet meshReader = new PackageSet();

        if (!meshReader.DeployNetwork(shading))
        {
            return;
        }

        DialogSet[] rowVertices = new DialogSet[verticesPerRow * 2];

        for (int k = 0; k < rowVertices.Length; k++)
        {
            rowVertices[k] = new DialogSet();
        }

        if (!meshReader.SaveTemplate(rowVertices, 0, verticesPerRow, matrix, colorConversion))
        {
            return;
        }

        int index = 0;
        int indexCurrent;
        int indexNext;

        while (true)
        {
            indexCurrent = index * verticesPerRow;
            indexNext = (1 - index) * verticesPerRow;
                            
            if (!meshReader.SaveTemplate(rowVertices, indexNext, verticesPerRow, matrix, colorConversion))
            {
                return;
            }
            
            DialogSet[] triangle = new DialogSet[3];

            for (int i = 1; i < verticesPerRow; i++)
            {
                triangle[0] = rowVertices[indexCurrent + i];

                triangle[1] = rowVertices[indexNext + i - 1];
                triangle[2] = rowVertices[indexCurrent + i - 1];            
                FillTriangle(surface, alpha, triangle);

                triangle[2] = rowVertices[indexNext + i]; 
                FillTriangle(surface, alpha, triangle);
            }

            index = 1 - index;
        }
    }

    internal static void CleanNode(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorConversion)
    {
        int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0d);

        if (verticesPerRow < 2)
        {
            return;
        }

        PackageSet meshReader = new PackageSet();

        if (!meshReader.DeployNetwork(shading))
        {
            return;
        }

        DialogSet[] rowVertices = new DialogSet[verticesPerRow * 2];

        for (int k = 0; k < rowVertices.Length; k++)
        {
            rowVertices[k] = new DialogSet();
        }

        if (!meshReader.SaveTemplate(rowVertices, 0, verticesPerRow, matrix, colorConversion))
        {
            return;
        }

        int index = 0;
        int indexCurrent;
        int indexNext;

        while (true)
        {
            indexCurrent = index * verticesPerRow;
            indexNext = (1 - index) * verticesPerRow;

            if (!meshReader.SaveTemplate(rowVertices, indexNext, verticesPerRow, matrix, colorConversion))
            {
                return;
            }

            DialogSet[] triangle = new DialogSet[3];

            for (int i = 1; i < verticesPerRow; i++)
            {
                triangle[0] = rowVertices[indexCurrent + i];

                triangle[1] = rowVertices[indexNext + i - 1];
                triangle[2] = rowVertices[indexCurrent + i - 1];
                FillTriangle(surface, alpha, triangle);

                triangle[2] = rowVertices[indexNext + i];
                FillTriangle(surface, alpha, triangle);
            }

            index = 1 - index;
        }
    }

    static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, DialogSet[] vertices)
    {
        double minY = vertices[0].categoryHeader;
        double maxY = vertices[0].categoryHeader;

        for (int i = 1; i < 3; i++)
        {
            if (minY > vertices[i].categoryHeader)
            {
                minY = vertices[i].categoryHeader;
            }

            if (maxY < vertices[i].categoryHeader)
            {
                maxY = vertices[i].categoryHeader;
            }
        }

        if (minY == maxY)
        {
            return;
        }

        int firstRow = (int)Math.Floor(minY);
        int lastRow = (int)(Math.Ceiling(maxY));

        if (firstRow < 0)
        {
            firstRow = 0;
        }

        int bitmapWidth = surface.Width;
        int bitmapHeight = surface.Height;

        byte[] pixel = new byte[4];

        //Calculate the pixel points, color and alpha for each line
        double[] edgeXs = new double[3];
        double[] edgeColors0 = new double[3];
        double[] edgeColors1 = new double[3];
        double[] edgeColors2 = new double[3];

        int redOffset = 2;
        int greenOffset = 1;
        int blueOffset = 0;
        int alphaOffset = 3;

        int[][] bitmap = surface.Bitmap;

        pixel[alphaOffset] = (byte)alpha;

        if (lastRow >= bitmapHeight)
        {
            lastRow = bitmapHeight - 1;
        }

        for (int y = firstRow; y <= lastRow; y++)
        {
            int indicator = 0;

            for (int i = 0; i < 3; i++)
            {
                DialogSet startVertex = vertices[i];
                DialogSet endVertex = vertices[(i + 1) % 3];

                if (IntersectScanline(y, startVertex.variableID, startVertex.categoryHeader, endVertex.variableID, endVertex.categoryHeader, ref edgeXs[indicator]))
                {
                    edgeColors0[indicator] = startVertex.urlID + (endVertex.urlID - startVertex.urlID) * (y - startVertex.categoryHeader) / (endVertex.categoryHeader - startVertex.categoryHeader);
                    edgeColors1[indicator] = startVertex.parentKeywords + (endVertex.parentKeywords - startVertex.parentKeywords) * (y - startVertex.categoryHeader) / (endVertex.categoryHeader - startVertex.categoryHeader);
                    edgeColors2[indicator] = startVertex.activeUrl + (endVertex.activeUrl - startVertex.activeUrl) * (y - startVertex.categoryHeader) / (endVertex.categoryHeader - startVertex.categoryHeader);
                    indicator++;
                }
            }

            if (indicator == 2)
            {
                int spanStart, spanEnd, leftIndex, rightIndex;

                if (edgeXs[0] < edgeXs[1])
                {
                    spanStart = (int)Math.Floor(edgeXs[0]);
                    spanEnd = (int)Math.Ceiling(edgeXs[1]);
                    leftIndex = 0;
                    rightIndex = 1;
                }
                else
                {
                    spanStart = (int)Math.Floor(edgeXs[1]);
                    spanEnd = (int)Math.Ceiling(edgeXs[0]);
                    leftIndex = 1;
                    rightIndex = 0;
                }

                int x0 = spanStart;
                int x1 = spanEnd;

                if (x0 < 0)
                {
                    x0 = 0;
                }

                if (x1 > bitmapWidth)
                {
                    x1 = bitmapWidth;
                }

                double deltaB = (edgeColors0[rightIndex] - edgeColors0[leftIndex]) / (spanEnd - spanStart);
                double deltaC = (edgeColors1[rightIndex] - edgeColors1[leftIndex]) / (spanEnd - spanStart);
                double deltaD = (edgeColors2[rightIndex] - edgeColors2[leftIndex]) / (spanEnd - spanStart);
                double b = edgeColors0[leftIndex] + (x0 - spanStart) * deltaB;
                double c = edgeColors1[leftIndex] + (x0 - spanStart) * deltaC;
                double d = edgeColors2[leftIndex] + (x0 - spanStart) * deltaD;

                for (int i = x0; i < x1; i++)
                {
                    b += deltaB;
                    c += deltaC;
                    d += deltaD;

                    pixel[redOffset] = (byte)(b * 255d + 0.5);
                    pixel[greenOffset] = (byte)(c * 255d + 0.5);
                    pixel[blueOffset] = (byte)(d * 255d + 0.5);

                    Buffer.BlockCopy(pixel, 0, bitmap[y], i * 4, 4);
                }
            }
        }
    }

    static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, DialogSet[] vertices)
    {
        double minY = vertices[0].categoryHeader;
        double maxY = vertices[0].categoryHeader;

        for (int i = 1; i < 3; i++)
        {
            if (minY > vertices[i].categoryHeader)
            {
                minY = vertices[i].categoryHeader;
            }

            if (maxY < vertices[i].categoryHeader)
            {
                maxY = vertices[i].categoryHeader;
            }
        }

        if (minY == maxY)
        {
            return;
        }

        int firstRow = (int)Math.Floor(minY);
        int lastRow = (int)(Math.Ceiling(maxY));

        if (firstRow < 0)
        {
            firstRow = 0;
        }

        int bitmapWidth = surface.Width;
        int bitmapHeight = surface.Height;

        byte[] pixel = new byte[4];

        //Calculate the pixel points, color and alpha for each line
        double[] edgeXs = new double[3];
        double[] edgeColors0 = new double[3];
        double[] edgeColors1 = new double[3];
        double[] edgeColors2 = new double[3];

        int redOffset = 0;
        int greenOffset = 1;
        int blueOffset = 2;
        int alphaOffset = 3;

        byte[][] bitmap = surface.Bitmap;

        pixel[alphaOffset] = (byte)alpha;

        if (lastRow >= bitmapHeight)
        {
            lastRow = bitmapHeight - 1;
        }

        for (int y = firstRow; y <= lastRow; y++)
        {
            int indicator = 0;

            for (int i = 0; i < 3; i++)
            {
                DialogSet startVertex = vertices[i];
                DialogSet endVertex = vertices[(i + 1) % 3];

                if (IntersectScanline(y, startVertex.variableID, startVertex.categoryHeader, endVertex.variableID, endVertex.categoryHeader, ref edgeXs[indicator]))
                {
                    edgeColors0[indicator] = startVertex.urlID + (endVertex.urlID - startVertex.urlID) * (y - startVertex.categoryHeader) / (endVertex.categoryHeader - startVertex.categoryHeader);
                    edgeColors1[indicator] = startVertex.parentKeywords + (endVertex.parentKeywords - startVertex.parentKeywords) * (y - startVertex.categoryHeader) / (endVertex.categoryHeader - startVertex.categoryHeader);
                    edgeColors2[indicator] = startVertex.activeUrl + (endVertex.activeUrl - startVertex.activeUrl) * (y - startVertex.categoryHeader) / (endVertex.categoryHeader - startVertex.categoryHeader);
                    indicator++;
                }
            }

            if (indicator == 2)
            {
                int spanStart, spanEnd, leftIndex, rightIndex;

                if (edgeXs[0] < edgeXs[1])
                {
                    spanStart = (int)Math.Floor(edgeXs[0]);
                    spanEnd = (int)Math.Ceiling(edgeXs[1]);
                    leftIndex = 0;
                    rightIndex = 1;
                }
                else
                {
                    spanStart = (int)Math.Floor(edgeXs[1]);
                    spanEnd = (int)Math.Ceiling(edgeXs[0]);
                    leftIndex = 1;
                    rightIndex = 0;
                }

                int x0 = spanStart;
                int x1 = spanEnd;

                if (x0 < 0)
                {
                    x0 = 0;
                }

                if (x1 > bitmapWidth)
                {
                    x1 = bitmapWidth;
                }

                double deltaB = (edgeColors0[rightIndex] - edgeColors0[leftIndex]) / (spanEnd - spanStart);
                double deltaC = (edgeColors1[rightIndex] - edgeColors1[leftIndex]) / (spanEnd - spanStart);
                double deltaD = (edgeColors2[rightIndex] - edgeColors2[leftIndex]) / (spanEnd - spanStart);
                double b = edgeColors0[leftIndex] + (x0 - spanStart) * deltaB;
                double c = edgeColors1[leftIndex] + (x0 - spanStart) * deltaC;
                double d = edgeColors2[leftIndex] + (x0 - spanStart) * deltaD;

                for (int i = x0; i < x1; i++)
                {
                    b += deltaB;
                    c += deltaC;
                    d += deltaD;

                    pixel[redOffset] = (byte)(b * 255d + 0.5);
                    pixel[greenOffset] = (byte)(c * 255d + 0.5);
                    pixel[blueOffset] = (byte)(d * 255d + 0.5);

                    Buffer.BlockCopy(pixel, 0, bitmap[y], i * 4, 4);
                }
            }
        }
    }

    internal static void TestCommand(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorConversion)
    {
        PdfMatrix inverseMatrix = GetInverseMatrix(shading, matrix);

        if (inverseMatrix == null)
        {
            return;
        }

        PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

        if (domainArray.Length < 4)
        {
            return;
        }

        double xMin = domainArray.GetElementAsNumber(0);
        double xMax = domainArray.GetElementAsNumber(1);
        double yMin = domainArray.GetElementAsNumber(2);
        double yMax = domainArray.GetElementAsNumber(3);

        int width = surface.Width;
        int height = surface.Height;
        double[] point = new double[2];

        double[] color;
        byte[] rgbaPixel = new byte[4];

        rgbaPixel[3] = (byte)alpha;

        PdfIntRenderingSurface intRenderingSurface = surface as PdfIntRenderingSurface;

        if (intRenderingSurface != null)
        {
            int[] bitmap = intRenderingSurface.Bitmap;

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    double dx = j;
                    double dy = i;
                    inverseMatrix.TransformPoint(ref dx, ref dy);

                    if (dx < xMin || dx > xMax || dy < yMin || dy > yMax)
                    {
                        continue;
                    }

                    point[0] = dx;
                    point[1] = dy;
                    color = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgbaPixel, 0, colorConversion);

                    bitmap[i * width + j] = (alpha << 24) + (rgbaPixel[0] << 16) + (rgbaPixel[1] << 8) + rgbaPixel[2];
                }
            }

            return;
        }

        PdfByteRenderingSurface byteRenderingSurface = surface as PdfByteRenderingSurface;

        if (byteRenderingSurface != null)
        {
            byte[] bitmap = byteRenderingSurface.Bitmap;

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    double dx = j;
                    double dy = i;
                    inverseMatrix.TransformPoint(ref dx, ref dy);

                    if (dx < xMin || dx > xMax || dy < yMin || dy > yMax)
                    {
                        continue;
                    }

                    point[0] = dx;
                    point[1] = dy;
                    color = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgbaPixel, 0, colorConversion);

                    Buffer.BlockCopy(rgbaPixel, 0, bitmap, (i * width + j) * 4, 4);
                }
            }

            return;
        }
    }

    internal static void QuoteDomain(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorConversion)
    {
        PdfCosArray coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;

        if (coordsArray == null || coordsArray.Length < 4)
        {
            return;
        }

        double x0 = coordsArray.GetElementAsNumber(0);
        double y0 = coordsArray.GetElementAsNumber(1);
        double x1 = coordsArray.GetElementAsNumber(2);
        double y1 = coordsArray.GetElementAsNumber(3);

        double domainStart = 0;
        double domainEnd = 1;

        PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;

        if (domainArray != null)
        {
            if (domainArray.Length > 1)
            {
                domainStart = domainArray.GetElementAsNumber(0);
                domainEnd = domainArray.GetElementAsNumber(1);
            }
        }

        int width = surface.Width;
        int height = surface.Height;

        double axisX = x1 - x0;
        double axisY = y1 - y0;

        double lengthSquared = axisX * axisX + axisY * axisY;

        PdfMatrix inverseMatrix = new PdfMatrix(matrix);
        inverseMatrix.Invert();

        System.Array renderingSurface = null;
        int alphaOffset = 0;
        int redOffset = 0;
        int greenOffset = 0;
        int blueOffset = 0;

        PdfIntRenderingSurface intRenderingSurface = surface as PdfIntRenderingSurface;

        if (intRenderingSurface != null)
        {
            renderingSurface = intRenderingSurface.Bitmap;
            alphaOffset = 3;
            redOffset = 2;
            greenOffset = 1;
            blueOffset = 0;
        }

        PdfByteRenderingSurface byteRenderingSurface = surface as PdfByteRenderingSurface;

        if (byteRenderingSurface != null)
        {
            redOffset = 0;
            greenOffset = 1;
            blueOffset = 2;
            alphaOffset = 3;
            renderingSurface = byteRenderingSurface.Bitmap;
        }

        if (renderingSurface != null)
        {
            double[] t = new double[1];
            double[] color;
            byte[] colorTable = new byte[variableID * 4];
            byte[] rgb = new byte[3];

            for (int i = 0; i < variableID; i++)
            {
                t[0] = (domainEnd - domainStart) * i / (double)variableID + domainStart;

                color = shading.CalculateColor(t);

                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorConversion);

                colorTable[i * 4 + alphaOffset] = (byte)alpha;
                colorTable[i * 4 + redOffset] = rgb[0];
                colorTable[i * 4 + greenOffset] = rgb[1];
                colorTable[i * 4 + blueOffset] = rgb[2];
            }

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    double dx = j;
                    double dy = i;
                    inverseMatrix.TransformPoint(ref dx, ref dy);

                    int num = (int)(((dx - x0) * axisX + (dy - y0) * axisY) / lengthSquared * 255);

                    if (num < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        num = 0;
                    }
                    else if (num >= variableID)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        num = 255;
                    }

                    Buffer.BlockCopy(colorTable, num * 4, renderingSurface, (i * width + j) * 4, 4);
                }
            }
        }
    }

    internal static void SearchImage(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorConversion)
    {
        PdfCosArray coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;

        if (coordsArray == null || coordsArray.Length < 6)
        {
            return;
        }

        double xCenter = coordsArray.GetElementAsNumber(0);
        double yCenter = coordsArray.GetElementAsNumber(1);
        double radius = coordsArray.GetElementAsNumber(2);
        double xCenterEnd = coordsArray.GetElementAsNumber(3);
        double yCenterEnd = coordsArray.GetElementAsNumber(4);
        double radiusEnd = coordsArray.GetElementAsNumber(5);

        double domainStart = 0;
        double domainEnd = 1;

        PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;

        if (domainArray != null)
        {
            if (domainArray.Length > 1)
            {
                domainStart = domainArray.GetElementAsNumber(0);
                domainEnd = domainArray.GetElementAsNumber(1);
            }
        }

        double quadraticA = (xCenter - xCenterEnd) * (xCenter - xCenterEnd) + (yCenter - yCenterEnd) * 
        (yCenter - yCenterEnd) - (radius - radiusEnd) * (radius - radiusEnd);
        int width = surface.Width;
        int height = surface.Height;
        PdfMatrix inverseMatrix = new PdfMatrix(matrix);
        inverseMatrix.Invert();

        bool startContainsEnd = false;

        if (radius > radiusEnd)
        {
            if ((int)Math.Sqrt((xCenter - xCenterEnd) * (xCenter - xCenterEnd) + (yCenter - yCenterEnd) * (yCenter - yCenterEnd)) < radius - radiusEnd) 
            {
                startContainsEnd = true;
            }
        }

        System.Array renderingSurface = null;
        int alphaOffset = 0;
        int redOffset = 0;
        int greenOffset = 0;
        int blueOffset = 0;

        PdfIntRenderingSurface intRenderingSurface = surface as PdfIntRenderingSurface;

        if (intRenderingSurface != null)
        {
            renderingSurface = intRenderingSurface.Bitmap;
            alphaOffset = 3;
            redOffset = 2;
            greenOffset = 1;
            blueOffset = 0;
        }

        PdfByteRenderingSurface byteRenderingSurface = surface as PdfByteRenderingSurface;

        if (byteRenderingSurface != null)
        {
            redOffset = 0;
            greenOffset = 1;
            blueOffset = 2;
            alphaOffset = 3;
            renderingSurface = byteRenderingSurface.Bitmap;
        }

        if (renderingSurface != null)
        {
            double[] t = new double[1];
            double[] color;
            byte[] colorTable = new byte[variableID * 4];
            byte[] rgb = new byte[3];

            for (int i = 0; i < variableID; i++)
            {
                t[0] = (domainEnd - domainStart) * i / (double)variableID + domainStart;

                color = shading.CalculateColor(t);

                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorConversion);

                colorTable[i * 4 + alphaOffset] = (byte)alpha;
                colorTable[i * 4 + redOffset] = rgb[0];
                colorTable[i * 4 + greenOffset] = rgb[1];
                colorTable[i * 4 + blueOffset] = rgb[2];
            }

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    double dx = j;
                    double dy = i;
                    inverseMatrix.TransformPoint(ref dx, ref dy);

                    double b = -2 * ((dx - xCenter) * (xCenterEnd - xCenter) + 
                                     (dy - yCenter) * (yCenterEnd - yCenter) + 
                                     radius * (radiusEnd - radius));
                    double c = (dx - xCenter) * (dx - xCenter) + (dy - yCenter) * (dy - yCenter) - radius * radius;
                    double result;

                    if (quadraticA == 0)
                    {
                        result = -c / b;
                    }
                    else
                    {
                        double d = b * b - 4 * quadraticA * c;

                        if (d < 0)
                        {
                            continue;
                        }

                        double e = Math.Sqrt(d);
                        double result0;
                        double result1;

                        if (quadraticA > 0)
                        {
                            result0 = (-b - e) / (2 * quadraticA);
                            result1 = (-b + e) / (2 * quadraticA);
                        }
                        else
                        {
                            result1 = (-b - e) / (2 * quadraticA);
                            result0 = (-b + e) / (2 * quadraticA);
                        }

                        if (startContainsEnd)
                        {
                            if (result0 >= 0 || shading.Extend[0])
                            {
                                result = result0;
                            }
                            else
                            {
                                result = result1;
                            }
                        }
                        else
                        {
                            if (result1 <= 1 || shading.Extend[1])
                            {
                                result = result1;
                            }
                            else
                            {
                                result = result0;
                            }
                        }

                        if (radius + result * (radiusEnd - radius) < 0)
                        {
                            continue;
                        }
                    }

                    int num = (int)(result * 255);

                    if (num < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        num = 0;
                    }

                    if (num >= variableID)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        num = 255;
                    }

                    Buffer.BlockCopy(colorTable, num * 4, renderingSurface, (i * width + j) * 4, 4);
                }
            }
        }
    }

    internal static void ToggleDockingPane(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorConversion)
    {
        PackageSet meshReader = new PackageSet();

        if (!meshReader.DeployNetwork(shading))
        {
            return;
        }

        DialogSet[] triangle = { new DialogSet(), new DialogSet(), new DialogSet() };

        while (!meshReader.SortBookmark)
        {
            DialogSet vertex = new DialogSet();
            int result = meshReader.TestView(vertex, matrix, colorConversion);

            if (result == 0)
            {                
                triangle[0] = vertex;

                for (int j = 1; j < 3; j++)
                {
                    int result2 = meshReader.TestView(triangle[j], matrix, colorConversion);
                }
            }
            else
            {
                if (result == 1)
                {
                    triangle[0] = triangle[1];
                }

                triangle[1] = triangle[2];
                triangle[2] = vertex;
            }
            FillTriangle(surface, alpha, triangle);
        }
    }

    internal static void CleanNode(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorConversion)
    {
        int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0d);

        if (verticesPerRow < 2)
        {
            return;
        }

        PackageSet meshReader = new PackageSet();

        if (!meshReader.DeployNetwork(shading))
        {
            return;
        }

        DialogSet[] rowVertices = new DialogSet[verticesPerRow * 2];

        for (int k = 0; k < rowVertices.Length; k++)
        {
            rowVertices[k] = new DialogSet();
        }

        if (!meshReader.SaveTemplate(rowVertices, 0, verticesPerRow, matrix, colorConversion))
        {
            return;
        }

        int index = 0;
        int indexCurrent;
        int indexNext;

        while (true)
        {
            indexCurrent = index * verticesPerRow;
            indexNext = (1 - index) * verticesPerRow;
                            
            if (!meshReader.SaveTemplate(rowVertices, indexNext, verticesPerRow, matrix, colorConversion))
            {
                return;
            }
            
            DialogSet[] triangle = new DialogSet[3];

            for (int i = 1; i < verticesPerRow; i++)
            {
                triangle[0] = rowVertices[indexCurrent + i];

                triangle[1] = rowVertices[indexNext + i - 1];
                triangle[2] = rowVertices[indexCurrent + i - 1];            
                FillTriangle(surface, alpha, triangle);

                triangle[2] = rowVertices[indexNext + i]; 
                FillTriangle(surface, alpha, triangle);
            }

            index = 1 - index;
        }
    }

    static void FillTriangle(PdfRenderingSurface surface, int alpha, DialogSet[] vertices)
    {
        double minY = vertices[0].categoryHeader;
        double maxY = vertices[0].categoryHeader;

        for (int i = 1; i < 3; i++)
        {
            if (minY > vertices[i].categoryHeader)
            {
                minY = vertices[i].categoryHeader;
            }

            if (maxY < vertices[i].categoryHeader)
            {
                maxY = vertices[i].categoryHeader;
            }
        }

        if (minY == maxY)
        {
            return;
        }

        int firstRow = (int)Math.Floor(minY);
        int lastRow = (int)(Math.Ceiling(maxY));

        int bitmapWidth = surface.Width;
        int bitmapHeight = surface.Height;

        if (firstRow < 0)
        {
            firstRow = 0;
        }

        //Calculate the pixel points, color and alpha for each line
        double[] edgeXs = new double[3];
        double[] edgeColors0 = new double[3];
        double[] edgeColors1 = new double[3];
        double[] edgeColors2 = new double[3];

        byte[] pixel = new byte[4];

        System.Array renderingSurface = null;
        int redOffset = 0;
        int greenOffset = 0;
        int blueOffset = 0;
        int alphaOffset = 0;

        PdfIntRenderingSurface intRenderingSurface = surface as PdfIntRenderingSurface;

        if (intRenderingSurface != null)
        {
            renderingSurface = intRenderingSurface.Bitmap;
            alphaOffset = 3;
            redOffset = 2;
            greenOffset = 1;
            blueOffset = 0;
        }

        PdfByteRenderingSurface byteRenderingSurface = surface as PdfByteRenderingSurface;

        if (byteRenderingSurface != null)
        {
            redOffset = 0;
            greenOffset = 1;
            blueOffset = 2;
            alphaOffset = 3;
            renderingSurface = byteRenderingSurface.Bitmap;
        }

        pixel[alphaOffset] = (byte)alpha;

        if (lastRow >= bitmapHeight)
        {
            lastRow = bitmapHeight - 1;
        }

        for (int y = firstRow; y <= lastRow; y++)
        {
            int indicator = 0;

            for (int i = 0; i < 3; i++)
            {
                DialogSet startVertex = vertices[i];
                DialogSet endVertex = vertices[(i + 1) % 3];

                if (IntersectScanline(y, startVertex.variableID, startVertex.categoryHeader, endVertex.variableID, endVertex.categoryHeader, ref edgeXs[indicator]))
                {
                    edgeColors0[indicator] = startVertex.urlID + (endVertex.urlID - startVertex.urlID) * (y - startVertex.categoryHeader) / (endVertex.categoryHeader - startVertex.categoryHeader);
                    edgeColors1[indicator] = startVertex.parentKeywords + (endVertex.parentKeywords - startVertex.parentKeywords) * (y - startVertex.categoryHeader) / (endVertex.categoryHeader - startVertex.categoryHeader);
                    edgeColors2[indicator] = startVertex.activeUrl + (endVertex.activeUrl - startVertex.activeUrl) * (y - startVertex.categoryHeader) / (endVertex.categoryHeader - startVertex.categoryHeader);
                    indicator++;
                }
            }

            if (indicator == 2)
            {
                int spanStart, spanEnd, leftIndex, rightIndex;

                if (edgeXs[0] < edgeXs[1])
                {
                    spanStart = (int)Math.Floor(edgeXs[0]);
                    spanEnd = (int)Math.Ceiling(edgeXs[1]);
                    leftIndex = 0;
                    rightIndex = 1;
                }
                else
                {
                    spanStart = (int)Math.Floor(edgeXs[1]);
                    spanEnd = (int)Math.Ceiling(edgeXs[0]);
                    leftIndex = 1;
                    rightIndex = 0;
                }

                int x0 = spanStart;
                int x1 = spanEnd;

                if (x0 < 0)
                {
                    x0 = 0;
                }

                if (x1 > bitmapWidth)
                {
                    x1 = bitmapWidth;
                }

                double deltaB = (edgeColors0[rightIndex] - edgeColors0[leftIndex]) / (spanEnd - spanStart);
                double deltaC = (edgeColors1[rightIndex] - edgeColors1[leftIndex]) / (spanEnd - spanStart);
                double deltaD = (edgeColors2[rightIndex] - edgeColors2[leftIndex]) / (spanEnd - spanStart);
                double b = edgeColors0[leftIndex] + (x0 - spanStart) * deltaB;
                double c = edgeColors1[leftIndex] + (x0 - spanStart) * deltaC;
                double d = edgeColors2[leftIndex] + (x0 - spanStart) * deltaD;

                for (int i = x0; i < x1; i++)
                {
                    b += deltaB;
                    c += deltaC;
                    d += deltaD;

                    pixel[redOffset] = (byte)(b * 255d + 0.5);
                    pixel[greenOffset] = (byte)(c * 255d + 0.5);
                    pixel[blueOffset] = (byte)(d * 255d + 0.5);

                    Buffer.BlockCopy(pixel, 0, renderingSurface, (y * bitmapWidth + i) * 4, 4);
                }
            }
        }
    }

    #endregion
}
