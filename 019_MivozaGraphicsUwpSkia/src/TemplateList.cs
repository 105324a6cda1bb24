using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace Mivoza.Graphics.Uwp.Skia
{
    internal class TemplateList
    {
        internal const int currentOutput = 256;

        public TemplateList()
        {
        }

        private static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix matrix)
        {
            PdfMatrix shadingMatrix = new PdfMatrix();
            PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;

            if (matrixArray != null)
                shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2),
                    matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));

            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();

            PdfMatrix inverseShading = new PdfMatrix(shadingMatrix);
            inverseShading.Invert();
            inverseMatrix.Multiply(inverseShading, true);

            return inverseMatrix;
        }

        private static bool IntersectEdge(int y, double x1, double y1, double x2, double y2, ref double x)
        {
            if (y1 == y2)
                return false;

            if (y1 < y2)
            {
                if (y < y1 | y >= y2)
                {
                    return false;
                }
            }
            else
            {
                if (y < y2 | y >= y1)
                {
                    return false;
                }
            }

            x = x1 + (x2 - x1) * (y - y1) / (y2 - y1);

            return true;
        }

        internal static void ExitDeployment(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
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

            int containerWidth = surface.Width;
            int containerHeight = surface.Height;

            double[] coordinates = new double[2];
            double[] color;
            byte[] pixel = new byte[4];

            pixel[3] = (byte)alpha;

            int[][] bitmap = surface.Bitmap;

            for (int i = 0; i < containerHeight; i++)
            {
                for (int j = 0; j < containerWidth; j++)
                {
                    double tempX = j;
                    double tempY = i;

                    inverseMatrix.TransformPoint(ref tempX, ref tempY);

                    if (tempX < xMin | tempX > xMax | tempY < yMin | tempY > yMax)
                        continue;

                    coordinates[0] = tempX;
                    coordinates[1] = tempY;

                    color = shading.CalculateColor(coordinates);

                    shading.ColorSpace.ConvertToRgb(color, 0, pixel, 0, renderingIntent);

                    bitmap[i][j] = (alpha << 24) + (pixel[0] << 16) + (pixel[1] << 8) + pixel[2];
                }
            }
        }

        internal static void ExitDeployment(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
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


            int containerWidth = surface.Width;
            int containerHeight = surface.Height;

            double[] coordinates = new double[2];
            double[] color;
            byte[] pixel = new byte[4];

            pixel[3] = (byte)alpha;

            byte[][] bitmap = surface.Bitmap;

            for (int index = 0; index < containerHeight; index++)
            {
                for (int i = 0; i < containerWidth; i++)
                {
                    double tempX = i;
                    double tempY = index;

                    inverseMatrix.TransformPoint(ref tempX, ref tempY);

                    if (tempX < xMin | tempX > xMax | tempY < yMin | tempY > yMax)
                        continue;

                    coordinates[0] = tempX;
                    coordinates[1] = tempY;

                    color = shading.CalculateColor(coordinates);

                    shading.ColorSpace.ConvertToRgb(color, 0, pixel, 0, renderingIntent);

                    Buffer.BlockCopy(pixel, 0, bitmap[index], i * 4, 4);
                }
            }
        }

        internal static void ExitBitmap(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords == null || coords.Length < 4)
                return;

            double xStart = coords.GetElementAsNumber(0);
            double yStart = coords.GetElementAsNumber(1);
            double xEnd = coords.GetElementAsNumber(2);
            double yEnd = coords.GetElementAsNumber(3);


            double debutS = 0;
            double finS = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    debutS = domain.GetElementAsNumber(0);
                    finS = domain.GetElementAsNumber(1);
                }
            }

            int containerWidth = surface.Width;
            int containerHeight = surface.Height;

            double diffX = xEnd - xStart;
            double diffY = yEnd - yStart;

            double diffXY = diffX * diffX + diffY * diffY;

            PdfMatrix tempMatrix = new PdfMatrix(matrix);
            tempMatrix.Invert();

            int[][] bitmap = surface.Bitmap;

            int alphaIndex = 3;
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;

            double[] color = new double[1];
            double[] rgbColor;
            byte[] colorBitmap = new byte[1024];
            byte[] rgbColorBytes = new byte[3];

            for (int i = 0; i < TemplateList.currentOutput; i++)
            {
                color[0] = (finS - debutS) * i / TemplateList.currentOutput + debutS;

                rgbColor = shading.CalculateColor(color);

                shading.ColorSpace.ConvertToRgb(rgbColor, 0, rgbColorBytes, 0, renderingIntent);

                colorBitmap[4 * i + alphaIndex] = (byte)alpha;
                colorBitmap[4 * i + redIndex] = rgbColorBytes[0];
                colorBitmap[4 * i + greenIndex] = rgbColorBytes[1];
                colorBitmap[4 * i + blueIndex] = rgbColorBytes[2];
            }

            for (int i = 0; i < containerHeight; i++)
            {
                for (int j = 0; j < containerWidth; j++)
                {
                    double X = j;
                    double Y = i;

                    tempMatrix.TransformPoint(ref X, ref Y);

                    int k = (int)(((X - xStart) * diffX + ((Y - yStart) * diffY)) / diffXY * 255.0);

                    if (k < 0)
                    {
                        if (shading.Extend[0] == false)
                            continue;

                        k = 0;
                    }
                    else if (k >= TemplateList.currentOutput)
                    {
                        if (shading.Extend[1] == false)
                            continue;

                        k = 255;
                    }

                    Buffer.BlockCopy(colorBitmap, k * 4, bitmap[i], j * 4, 4);
                }
            }
        }

        internal static void ExitBitmap(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords == null || coords.Length < 4)
                return;

            double xStart = coords.GetElementAsNumber(0);
            double yStart = coords.GetElementAsNumber(1);
            double xEnd = coords.GetElementAsNumber(2);
            double yEnd = coords.GetElementAsNumber(3);


            double debutS = 0;
            double finS = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    debutS = domain.GetElementAsNumber(0);
                    finS = domain.GetElementAsNumber(1);
                }
            }

            int containerWidth = surface.Width;
            int containerHeight = surface.Height;

            double diffX = xEnd - xStart;
            double diffY = yEnd - yStart;

            double diffXY = diffX * diffX + diffY * diffY;

            PdfMatrix tempMatrix = new PdfMatrix(matrix);
            tempMatrix.Invert();

            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;

            byte[][] bitmap = surface.Bitmap;

            double[] color = new double[1];
            double[] rgbColor;
            byte[] colorBitmap = new byte[1024];
            byte[] rgbColorBytes = new byte[3];

            for (int i = 0; i < TemplateList.currentOutput; i++)
            {
                color[0] = (finS - debutS) * i / TemplateList.currentOutput + debutS;

                rgbColor = shading.CalculateColor(color);

                shading.ColorSpace.ConvertToRgb(rgbColor, 0, rgbColorBytes, 0, renderingIntent);

                colorBitmap[4 * i + alphaIndex] = (byte)alpha;
                colorBitmap[4 * i + redIndex] = rgbColorBytes[0];
                colorBitmap[4 * i + greenIndex] = rgbColorBytes[1];
                colorBitmap[4 * i + blueIndex] = rgbColorBytes[2];
            }

            for (int i = 0; i < containerHeight; i++)
            {
                for (int j = 0; j < containerWidth; j++)
                {
                    double X = j;
                    double Y = i;

                    tempMatrix.TransformPoint(ref X, ref Y);

                    int k = (int)(((X - xStart) * diffX + ((Y - yStart) * diffY)) / diffXY * 255.0);

                    if (k < 0)
                    {
                        if (shading.Extend[0] == false)
                            continue;

                        k = 0;
                    }
                    else if (k >= TemplateList.currentOutput)
                    {
                        if (shading.Extend[1] == false)
                            continue;

                        k = 255;
                    }

                    Buffer.BlockCopy(colorBitmap, k * 4, bitmap[i], j * 4, 4);
                }
            }
        }

        internal static void CloneDirectory(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords == null || coords.Length < 6)
                return;

            double xStart = coords.GetElementAsNumber(0);
            double yStart = coords.GetElementAsNumber(1);
            double rStart = coords.GetElementAsNumber(2);
            double xEnd = coords.GetElementAsNumber(3);
            double yEnd = coords.GetElementAsNumber(4);
            double rEnd = coords.GetElementAsNumber(5);

            double debutS = 0;
            double finS = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    debutS = domain.GetElementAsNumber(0);
                    finS = domain.GetElementAsNumber(1);
                }
            }

            double dx0 = (xStart - xEnd);
            double dy0 = (yStart - yEnd);
            double dr0 = (rStart - rEnd);

            double diffXYR = dx0 * dx0 + dy0 * dy0 - dr0 * dr0;

            int containerWidth = surface.Width;
            int containerHeight = surface.Height;

            PdfMatrix inverseMatrix = new PdfMatrix(matrix);

            inverseMatrix.Invert();

            bool drawEnd = false;

            if (rStart > rEnd)
            {
                if (Math.Sqrt((xStart - xEnd) * (xStart - xEnd) + (yStart - yEnd) * (yStart - yEnd)) < rStart - rEnd)
                {
                    drawEnd = true;
                }
            }

            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;

            int[][] bitmap = surface.Bitmap;

            double[] color = new double[1];
            double[] rgbColor;
            byte[] colorBitmap = new byte[1024];
            byte[] rgbColorBytes = new byte[3];

            for (int i = 0; i < TemplateList.currentOutput; i++)
            {
                color[0] = (finS - debutS) * i / TemplateList.currentOutput + debutS;

                rgbColor = shading.CalculateColor(color);

                shading.ColorSpace.ConvertToRgb(rgbColor, 0, rgbColorBytes, 0, renderingIntent);

                colorBitmap[4 * i + alphaIndex] = (byte)alpha;
                colorBitmap[4 * i + redIndex] = rgbColorBytes[0];
                colorBitmap[4 * i + greenIndex] = rgbColorBytes[1];
                colorBitmap[4 * i + blueIndex] = rgbColorBytes[2];
            }

            for (int i = 0; i < containerHeight; i++)
            {
                for (int j = 0; j < containerWidth; j++)
                {
                    double tempX = j;
                    double tempY = i;

                    inverseMatrix.TransformPoint(ref tempX, ref tempY);

                    double b = -2 * ((tempX - xStart) * (xEnd - xStart) + (tempY - yStart) * (yEnd - yStart) + rStart * (rEnd - rStart));
                    double c = (tempX - xStart) * (tempX - xStart) + (tempY - yStart) * (tempY - yStart) - rStart * rStart;

                    double s;

                    if (diffXYR == 0)
                    {
                        s = -c / b;
                    }
                    else
                    {
                        double a4ac = b * b - 4 * diffXYR * c;

                        if (a4ac < 0.0)
                            continue;

                        double a4acSqrt = Math.Sqrt(a4ac);

                        double q1;
                        double q2;

                        if (diffXYR > 0.0)
                        {
                            q1 = (-b - a4acSqrt) / (2 * diffXYR);
                            q2 = (-b + a4acSqrt) / (2 * diffXYR);
                        }
                        else
                        {
                            q2 = (-b - a4acSqrt) / (2 * diffXYR);
                            q1 = (-b + a4acSqrt) / (2 * diffXYR);
                        }

                        if (drawEnd == true)
                        {
                            if (q1 < 0.0 & shading.Extend[0] == false)
                            {
                                s = q2;
                            }
                            else
                            {
                                s = q1;
                            }
                        }
                        else
                        {
                            if (q2 > 1.0 & shading.Extend[1] == false)
                            {
                                s = q1;
                            }
                            else
                            {
                                s = q2;
                            }
                        }

                        if (rStart + s * (rEnd - rStart) < 0.0)
                            continue;
                    }

                    int k = (int)(s * 255.0);

                    if (k < 0)
                    {
                        if (shading.Extend[0] == false)
                            continue;

                        k = 0;
                    }

                    if (k >= TemplateList.currentOutput)
                    {
                        if (shading.Extend[1] == false)
                            continue;

                        k = 255;
                    }

                    Buffer.BlockCopy(colorBitmap, k * 4, bitmap[i], j * 4, 4);
                }
            }
        }

        internal static void CloneDirectory(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords == null || coords.Length < 6)
                return;

            double xStart = coords.GetElementAsNumber(0);
            double yStart = coords.GetElementAsNumber(1);
            double rStart = coords.GetElementAsNumber(2);
            double xEnd = coords.GetElementAsNumber(3);
            double yEnd = coords.GetElementAsNumber(4);
            double rEnd = coords.GetElementAsNumber(5);

            double debutS = 0;
            double finS = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    debutS = domain.GetElementAsNumber(0);
                    finS = domain.GetElementAsNumber(1);
                }
            }

            double dx0 = (xStart - xEnd);
            double dy0 = (yStart - yEnd);
            double dr0 = (rStart - rEnd);

            double diffXYR = dx0 * dx0 + dy0 * dy0 - dr0 * dr0;

            int containerWidth = surface.Width;
            int containerHeight = surface.Height;

            PdfMatrix inverseMatrix = new PdfMatrix(matrix);

            inverseMatrix.Invert();

            bool drawEnd = false;

            if (rStart > rEnd)
            {
                if (Math.Sqrt((xStart - xEnd) * (xStart - xEnd) + (yStart - yEnd) * (yStart - yEnd)) < rStart - rEnd)
                {
                    drawEnd = true;
                }
            }

            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;

            byte[][] bitmap = surface.Bitmap;

            double[] color = new double[1];
            double[] rgbColor;
            byte[] colorBitmap = new byte[1024];
            byte[] rgbColorBytes = new byte[3];

            for (int i = 0; i < TemplateList.currentOutput; i++)
            {
                color[0] = (finS - debutS) * i / TemplateList.currentOutput + debutS;

                rgbColor = shading.CalculateColor(color);

                shading.ColorSpace.ConvertToRgb(rgbColor, 0, rgbColorBytes, 0, renderingIntent);

                colorBitmap[4 * i + alphaIndex] = (byte)alpha;
                colorBitmap[4 * i + redIndex] = rgbColorBytes[0];
                colorBitmap[4 * i + greenIndex] = rgbColorBytes[1];
                colorBitmap[4 * i + blueIndex] = rgbColorBytes[2];
            }

            for (int i = 0; i < containerHeight; i++)
            {
                for (int j = 0; j < containerWidth; j++)
                {
                    double tempX = j;
                    double tempY = i;

                    inverseMatrix.TransformPoint(ref tempX, ref tempY);

                    double b = -2 * ((tempX - xStart) * (xEnd - xStart) + (tempY - yStart) * (yEnd - yStart) + rStart * (rEnd - rStart));
                    double c = (tempX - xStart) * (tempX - xStart) + (tempY - yStart) * (tempY - yStart) - rStart * rStart;

                    double s;

                    if (diffXYR == 0)
                    {
                        s = -c / b;
                    }
                    else
                    {
                        double a4ac = b * b - 4 * diffXYR * c;

                        if (a4ac < 0.0)
                            continue;

                        double a4acSqrt = Math.Sqrt(a4ac);

                        double q1;
                        double q2;

                        if (diffXYR > 0.0)
                        {
                            q1 = (-b - a4acSqrt) / (2 * diffXYR);
                            q2 = (-b + a4acSqrt) / (2 * diffXYR);
                        }
                        else
                        {
                            q2 = (-b - a4acSqrt) / (2 * diffXYR);
                            q1 = (-b + a4acSqrt) / (2 * diffXYR);
                        }

                        if (drawEnd == true)
                        {
                            if (q1 < 0.0 & shading.Extend[0] == false)
                            {
                                s = q2;
                            }
                            else
                            {
                                s = q1;
                            }
                        }
                        else
                        {
                            if (q2 > 1.0 & shading.Extend[1] == false)
                            {
                                s = q1;
                            }
                            else
                            {
                                s = q2;
                            }
                        }

                        if (rStart + s * (rEnd - rStart) < 0.0)
                            continue;
                    }

                    int k = (int)(s * 255.0);

                    if (k < 0)
                    {
                        if (shading.Extend[0] == false)
                            continue;

                        k = 0;
                    }

                    if (k >= TemplateList.currentOutput)
                    {
                        if (shading.Extend[1] == false)
                            continue;

                        k = 255;
                    }

                    Buffer.BlockCopy(colorBitmap, k * 4, bitmap[i], j * 4, 4);
                }
            }
        }

        internal static void CheckServer(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            ConnectionInvoker reader = new ConnectionInvoker();
            if (reader.QuoteRegistry(shading) == false)
                return;

            DatabaseHelper[] dBase = new DatabaseHelper[] { new DatabaseHelper(), new DatabaseHelper(), new DatabaseHelper() };

            while (reader.SearchEditor == false)
            {
                DatabaseHelper nextBase = new DatabaseHelper();

                int ret = reader.ReducePackage(nextBase, matrix, renderingIntent);

                if (ret == 0)
                {
                    dBase[0] = nextBase;
                    for (int i = 1; i < 3; i++)
                    {
                        int unused = reader.ReducePackage(dBase[i], matrix, renderingIntent);
                    }
                }
                else if (ret == 1)
                {
                    dBase[0] = dBase[1];
                    dBase[1] = dBase[2];
                    dBase[2] = nextBase;
                }
                else
                {
                    dBase[1] = dBase[2];
                    dBase[2] = nextBase;
                }

                FillTriangle(surface, alpha, dBase);
            }
        }

        internal static void CheckServer(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            ConnectionInvoker reader = new ConnectionInvoker();
            if (reader.QuoteRegistry(shading) == false)
                return;

            DatabaseHelper[] dBase = new DatabaseHelper[] { new DatabaseHelper(), new DatabaseHelper(), new DatabaseHelper() };

            while (reader.SearchEditor == false)
            {
                DatabaseHelper nextBase = new DatabaseHelper();

                int ret = reader.ReducePackage(nextBase, matrix, renderingIntent);

                if (ret == 0)
                {
                    dBase[0] = nextBase;
                    for (int i = 1; i < 3; i++)
                    {
                        int unused = reader.ReducePackage(dBase[i], matrix, renderingIntent);
                    }
                }
                else if (ret == 1)
                {
                    dBase[0] = dBase[1];
                    dBase[1] = dBase[2];
                    dBase[2] = nextBase;
                }
                else
                {
                    dBase[1] = dBase[2];
                    dBase[2] = nextBase;
                }

                FillTriangle(surface, alpha, dBase);
            }
        }

        internal static void ListMemory(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
                return;

            ConnectionInvoker reader = new ConnectionInvoker();
            if (reader.QuoteRegistry(shading) == false)
                return;

            DatabaseHelper[] dataPointList = new DatabaseHelper[verticesPerRow * 2];
            for (int i = 0; i < dataPointList.Length; i++)
            {
                dataPointList[i] = new DatabaseHelper();
            }

            if (reader.CopyOptions(dataPointList, 0, verticesPerRow, matrix, renderingIntent) == false)
                return;

            int startIndex = 0;
            int endIndex;

            while (true)
            {
                endIndex = startIndex * verticesPerRow;

                int endOffset = (1 - startIndex) * verticesPerRow;

                if (reader.CopyOptions(dataPointList, endOffset, verticesPerRow, matrix, renderingIntent) == false)
                    return;

                DatabaseHelper[] nodeList = new DatabaseHelper[3];

                for (int i = 1; i < verticesPerRow; i++)
                {
                    nodeList[0] = dataPointList[endIndex + i];
                    nodeList[1] = dataPointList[endOffset + i - 1];
                    nodeList[2] = dataPointList[endIndex + i - 1];

                    FillTriangle(surface, alpha, (nodeList));

                    nodeList[2] = dataPointList[endOffset + i];

                    FillTriangle(surface, alpha, (nodeList));
                }

                startIndex = 1 - startIndex;
            }
        }

        internal static void ListMemory(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
                return;

            ConnectionInvoker reader = new ConnectionInvoker();
            if (reader.QuoteRegistry(shading) == false)
                return;


            DatabaseHelper[] dataPointList = new DatabaseHelper[verticesPerRow * 2];
            for (int i = 0; i < dataPointList.Length; i++)
            {
                dataPointList[i] = new DatabaseHelper();
            }

            if (reader.CopyOptions(dataPointList, 0, verticesPerRow, matrix, renderingIntent) == false)
                return;

            int startIndex = 0;
            int endIndex;

            while (true)
            {
                endIndex = startIndex * verticesPerRow;

                int endOffset = (1 - startIndex) * verticesPerRow;

                if (reader.CopyOptions(dataPointList, endOffset, verticesPerRow, matrix, renderingIntent) == false)
                    return;

                DatabaseHelper[] nodeList = new DatabaseHelper[3];

                for (int i = 1; i < verticesPerRow; i++)
                {
                    nodeList[0] = dataPointList[endIndex + i];
                    nodeList[1] = dataPointList[endOffset + i - 1];
                    nodeList[2] = dataPointList[endIndex + i - 1];

                    FillTriangle(surface, alpha, (nodeList));

                    nodeList[2] = dataPointList[endOffset + i];
                    FillTriangle(surface, alpha, (nodeList));
                }

                startIndex = 1 - startIndex;
            }
        }

        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, DatabaseHelper[] vertices)
        {
            double yMin = vertices[0].containerEnabled;
            double yMax = vertices[0].containerEnabled;

            for (int i = 1; i < 3; i++)
            {
                if (yMin > vertices[i].containerEnabled)
                    yMin = vertices[i].containerEnabled;

                if (yMax < vertices[i].containerEnabled)
                    yMax = vertices[i].containerEnabled;
            }

            if (yMin == yMax)
                return;

            int yMinInt = (int)Math.Floor(yMin);
            int yMaxInt = (int)Math.Ceiling(yMax);

            if (yMinInt < 0)
                yMinInt = 0;

            int bitmapWidth = surface.Width;
            int bitmapHeight = surface.Height;

            byte[] pixels = new byte[4];

            double[] xx = new double[3];
            double[] color1 = new double[3];
            double[] color2 = new double[3];
            double[] color3 = new double[3];

            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;

            int[][] bitmap = surface.Bitmap;

            pixels[alphaIndex] = (byte)alpha;

            if (yMaxInt >= bitmapHeight)
                yMaxInt = bitmapHeight - 1;

            for (int y = yMinInt; y <= yMaxInt; y++)
            {
                int cur = 0;

                for (int j = 0; j < 3; j++)
                {
                    DatabaseHelper point1 = vertices[j];
                    DatabaseHelper point2 = vertices[(j + 1) % 3];

                    if (IntersectEdge(y, point1.currentOutput, point1.containerEnabled, point2.currentOutput, point2.containerEnabled, ref xx[cur]) == true)
                    {
                        color1[cur] = point1.versionHeader + (point2.versionHeader - point1.versionHeader) * (y - point1.containerEnabled) / (point2.containerEnabled - point1.containerEnabled);
                        color2[cur] = point1.activeKeywords + (point2.activeKeywords - point1.activeKeywords) * (y - point1.containerEnabled) / (point2.containerEnabled - point1.containerEnabled);
                        color3[cur] = point1.outputID + (point2.outputID - point1.outputID) * (y - point1.containerEnabled) / (point2.containerEnabled - point1.containerEnabled);
                        cur++;
                    }
                }

                if (cur == 2)
                {
                    int xMinInt;
                    int xMaxInt;
                    int xSum;
                    int xDiff;

                    if (xx[0] < xx[1])
                    {
                        xMinInt = (int)Math.Floor(xx[0]);
                        xMaxInt = (int)Math.Ceiling(xx[1]);
                        xSum = 0;
                        xDiff = 1;
                    }
                    else
                    {
                        xMinInt = (int)Math.Floor(xx[1]);
                        xMaxInt = (int)Math.Ceiling(xx[0]);
                        xSum = 1;
                        xDiff = 0;
                    }

                    int jMin = xMinInt;
                    int jMax = xMaxInt;

                    if (jMin < 0)
                        jMin = 0;

                    if (jMax > bitmapWidth)
                        jMax = bitmapWidth;

                    double stepR = (color1[xDiff] - color1[xSum]) / (xMaxInt - xMinInt);
                    double stepG = (color2[xDiff] - color2[xSum]) / (xMaxInt - xMinInt);
                    double stepB = (color3[xDiff] - color3[xSum]) / (xMaxInt - xMinInt);

                    double r = color1[xSum] + (jMin - xMinInt) * stepR;
                    double g = color2[xSum] + (jMin - xMinInt) * stepG;
                    double b = color3[xSum] + (jMin - xMinInt) * stepB;

                    for (int i = jMin; i < jMax; i++)
                    {
                        r += stepR;
                        g += stepG;
                        b += stepB;
                        pixels[redIndex] = (byte)(r * 255.0 + 0.5);
                        pixels[greenIndex] = (byte)(g * 255.0 + 0.5);
                        pixels[blueIndex] = (byte)(b * 255.0 + 0.5);

                        Buffer.BlockCopy(pixels, 0, bitmap[y], i * 4, 4);
                    }
                }
            }
        }

        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, DatabaseHelper[] vertices)
        {
            double yMin = vertices[0].containerEnabled;
            double yMax = vertices[0].containerEnabled;

            for (int i = 1; i < 3; i++)
            {
                if (yMin > vertices[i].containerEnabled)
                    yMin = vertices[i].containerEnabled;

                if (yMax < vertices[i].containerEnabled)
                    yMax = vertices[i].containerEnabled;
            }

            if (yMin == yMax)
                return;

            int yMinInt = (int)Math.Floor(yMin);
            int yMaxInt = (int)Math.Ceiling(yMax);

            if (yMinInt < 0)
                yMinInt = 0;

            int bitmapWidth = surface.Width;
            int bitmapHeight = surface.Height;

            byte[] pixels = new byte[4];

            double[] xx = new double[3];
            double[] color1 = new double[3];
            double[] color2 = new double[3];
            double[] color3 = new double[3];

            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;

            byte[][] bitmap = surface.Bitmap;

            pixels[alphaIndex] = (byte)alpha;

            if (yMaxInt >= bitmapHeight)
                yMaxInt = bitmapHeight - 1;

            for (int y = yMinInt; y <= yMaxInt; y++)
            {
                int st = 0;

                for (int t = 0; t < 3; t++)
                {
                    DatabaseHelper pt1 = vertices[t];
                    DatabaseHelper pt2 = vertices[(t + 1) % 3];

                    if (IntersectEdge(y, pt1.currentOutput, pt1.containerEnabled, pt2.currentOutput, pt2.containerEnabled, ref xx[st]) == true)
                    {
                        color1[st] = pt1.versionHeader + (pt2.versionHeader - pt1.versionHeader) * (y - pt1.containerEnabled) / (pt2.containerEnabled - pt1.containerEnabled);
                        color2[st] = pt1.activeKeywords + (pt2.activeKeywords - pt1.activeKeywords) * (y - pt1.containerEnabled) / (pt2.containerEnabled - pt1.containerEnabled);
                        color3[st] = pt1.outputID + (pt2.outputID - pt1.outputID) * (y - pt1.containerEnabled) / (pt2.containerEnabled - pt1.containerEnabled);
                        st++;
                    }
                }

                if (st == 2)
                {
                    int xMinInt;
                    int xMaxInt;
                    int xSum;
                    int xDiff;

                    if (xx[0] < xx[1])
                    {
                        xMinInt = (int)Math.Floor(xx[0]);
                        xMaxInt = (int)Math.Ceiling(xx[1]);
                        xSum = 0;
                        xDiff = 1;
                    }
                    else
                    {
                        xMinInt = (int)Math.Floor(xx[1]);
                        xMaxInt = (int)Math.Ceiling(xx[0]);
                        xSum = 1;
                        xDiff = 0;
                    }

                    int jMin = xMinInt;
                    int jMax = xMaxInt;

                    if (jMin < 0)
                        jMin = 0;

                    if (jMax > bitmapWidth)
                        jMax = bitmapWidth;

                    double stepR = (color1[xDiff] - color1[xSum]) / (xMaxInt - xMinInt);
                    double stepG = (color2[xDiff] - color2[xSum]) / (xMaxInt - xMinInt);
                    double stepB = (color3[xDiff] - color3[xSum]) / (xMaxInt - xMinInt);

                    double r = color1[xSum] + (jMin - xMinInt) * stepR;
                    double g = color2[xSum] + (jMin - xMinInt) * stepG;
                    double b = color3[xSum] + (jMin - xMinInt) * stepB;

                    for (int i = jMin; i < jMax; i++)
                    {
                        r += stepR;
                        g += stepG;
                        b += stepB;
                        pixels[redIndex] = (byte)(r * 255.0 + 0.5);
                        pixels[greenIndex] = (byte)(g * 255.0 + 0.5);
                        pixels[blueIndex] = (byte)(b * 255.0 + 0.5);

                        Buffer.BlockCopy(pixels, 0, bitmap[y], i * 4, 4);
                    }
                }
            }
        }

        internal static void ExitDeployment(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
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

            int containerWidth = surface.Width;
            int containerHeight = surface.Height;

            double[] coordinates = new double[2];
            double[] color;
            byte[] pixel = new byte[4];

            pixel[3] = (byte)alpha;

            if (surface is PdfIntRenderingSurface result)
            {
                int[] bitmap = result.Bitmap;

                for (int i = 0; i < containerHeight; i++)
                {
                    for (int j = 0; j < containerWidth; j++)
                    {
                        double tempX = j;
                        double tempY = i;

                        inverseMatrix.TransformPoint(ref tempX, ref tempY);

                        if (tempX < xMin | tempX > xMax | tempY < yMin | tempY > yMax)
                            continue;

                        coordinates[0] = tempX;
                        coordinates[1] = tempY;

                        color = shading.CalculateColor(coordinates);

                        shading.ColorSpace.ConvertToRgb(color, 0, pixel, 0, renderingIntent);

                        bitmap[i * containerWidth + j] = (alpha << 24)
                            + (pixel[0] << 16)
                            + (pixel[1] << 8)
                            + pixel[2];
                    }
                }
            }
            else if (surface is PdfByteRenderingSurface result1)
            {
                byte[] bitmap = result1.Bitmap;

                for (int i = 0; i < containerHeight; i++)
                {
                    for (int j = 0; j < containerWidth; j++)
                    {
                        double tempX = j;
                        double tempY = i;

                        inverseMatrix.TransformPoint(ref tempX, ref tempY);

                        if (tempX < xMin | tempX > xMax | tempY < yMin | tempY > yMax)
                            continue;

                        coordinates[0] = tempX;
                        coordinates[1] = tempY;

                        color = shading.CalculateColor(coordinates);

                        shading.ColorSpace.ConvertToRgb(color, 0, pixel, 0, renderingIntent);

                        Buffer.BlockCopy(pixel, 0, bitmap, (i * containerWidth + j) * 4, 4);
                    }
                }
            }
        }

        internal static void ExitBitmap(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords == null || coords.Length < 4)
                return;

            double xStart = coords.GetElementAsNumber(0);
            double yStart = coords.GetElementAsNumber(1);
            double xEnd = coords.GetElementAsNumber(2);
            double yEnd = coords.GetElementAsNumber(3);


            double debutS = 0;
            double finS = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    debutS = domain.GetElementAsNumber(0);
                    finS = domain.GetElementAsNumber(1);
                }
            }

            int containerWidth = surface.Width;
            int containerHeight = surface.Height;

            double diffX = xEnd - xStart;
            double diffY = yEnd - yStart;

            double diffXY = diffX * diffX + diffY * diffY;

            PdfMatrix tempMatrix = new PdfMatrix(matrix);
            tempMatrix.Invert();

            Array bitmap = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;

            if (surface is PdfIntRenderingSurface surface1)
            {
                bitmap = surface1.Bitmap;
                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            }
            else if (surface is PdfByteRenderingSurface byteType)
            {
                redIndex = 0;
                greenIndex = 1;
                blueIndex = 2;
                alphaIndex = 3;

                bitmap = byteType.Bitmap;
            }

            if (bitmap != null)
            {
                double[] color = new double[1];
                double[] rgbColor;
                byte[] colorBitmap = new byte[1024];
                byte[] rgbColorBytes = new byte[3];

                for (int h = 0; h < TemplateList.currentOutput; h++)
                {
                    color[0] = (finS - debutS) * h / TemplateList.currentOutput + debutS;

                    rgbColor = shading.CalculateColor(color);

                    shading.ColorSpace.ConvertToRgb(rgbColor, 0, rgbColorBytes, 0, renderingIntent);

                    colorBitmap[4 * h + alphaIndex] = (byte)alpha;
                    colorBitmap[4 * h + redIndex] = rgbColorBytes[0];
                    colorBitmap[4 * h + greenIndex] = rgbColorBytes[1];
                    colorBitmap[4 * h + blueIndex] = rgbColorBytes[2];
                }

                for (int i = 0; i < containerHeight; i++)
                {
                    for (int j = 0; j < containerWidth; j++)
                    {
                        double X = j;
                        double Y = i;

                        tempMatrix.TransformPoint(ref X, ref Y);

                        int k = (int)(((X - xStart) * diffX + ((Y - yStart) * diffY)) / diffXY * 255.0);

                        if (k < 0)
                        {
                            if (shading.Extend[0] == false)
                                continue;

                            k = 0;
                        }
                        else if (k >= TemplateList.currentOutput)
                        {
                            if (shading.Extend[1] == false)
                                continue;

                            k = 255;
                        }

                        Buffer.BlockCopy(colorBitmap, k * 4, bitmap, (i * containerWidth + j) * 4, 4);
                    }
                }
            }
        }

        internal static void CloneDirectory(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords == null || coords.Length < 6)
                return;

            double xStart = coords.GetElementAsNumber(0);
            double yStart = coords.GetElementAsNumber(1);
            double rStart = coords.GetElementAsNumber(2);
            double xEnd = coords.GetElementAsNumber(3);
            double yEnd = coords.GetElementAsNumber(4);
            double rEnd = coords.GetElementAsNumber(5);

            double debutS = 0;
            double finS = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    debutS = domain.GetElementAsNumber(0);
                    finS = domain.GetElementAsNumber(1);
                }
            }

            double dx0 = (xStart - xEnd);
            double dy0 = (yStart - yEnd);
            double dr0 = (rStart - rEnd);

            double diffXYR = dx0 * dx0 + dy0 * dy0 - dr0 * dr0;

            int containerWidth = surface.Width;
            int containerHeight = surface.Height;

            PdfMatrix inverseMatrix = new PdfMatrix(matrix);

            inverseMatrix.Invert();

            bool drawEnd = false;

            if (rStart > rEnd)
            {
                if (Math.Sqrt((xStart - xEnd) * (xStart - xEnd) + (yStart - yEnd) * (yStart - yEnd)) < rStart - rEnd)
                {
                    drawEnd = true;
                }
            }

            Array bitmap = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;

            if (surface is PdfIntRenderingSurface intSurface)
            {
                bitmap = intSurface.Bitmap;
                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            }
            else if (surface is PdfByteRenderingSurface typeSurface)
            {
                redIndex = 0;
                greenIndex = 1;
                blueIndex = 2;
                alphaIndex = 3;


                bitmap = typeSurface.Bitmap;
            }

            if (bitmap != null)
            {
                double[] color = new double[1];
                double[] rgbColor;
                byte[] colorBitmap = new byte[1024];
                byte[] rgbColorBytes = new byte[3];

                for (int c = 0; c < TemplateList.currentOutput; c++)
                {
                    color[0] = (finS - debutS) * c / TemplateList.currentOutput + debutS;

                    rgbColor = shading.CalculateColor(color);

                    shading.ColorSpace.ConvertToRgb(rgbColor, 0, rgbColorBytes, 0, renderingIntent);

                    colorBitmap[4 * c + alphaIndex] = (byte)alpha;
                    colorBitmap[4 * c + redIndex] = rgbColorBytes[0];
                    colorBitmap[4 * c + greenIndex] = rgbColorBytes[1];
                    colorBitmap[4 * c + blueIndex] = rgbColorBytes[2];
                }

                for (int i = 0; i < containerHeight; i++)
                {
                    for (int j = 0; j < containerWidth; j++)
                    {
                        double tempX = j;
                        double tempY = i;

                        inverseMatrix.TransformPoint(ref tempX, ref tempY);

                        double b = -2 * ((tempX - xStart) * (xEnd - xStart) + (tempY - yStart) * (yEnd - yStart) + rStart * (rEnd - rStart));
                        double r = (tempX - xStart) * (tempX - xStart) + (tempY - yStart) * (tempY - yStart) - rStart * rStart;

                        double s;

                        if (diffXYR == 0)
                        {
                            s = -r / b;
                        }
                        else
                        {
                            double bmr = b * b - 4 * diffXYR * r;

                            if (bmr < 0.0)
                                continue;

                            double bmrSqrt = Math.Sqrt(bmr);

                            double q1;
                            double q2;

                            if (diffXYR > 0.0)
                            {
                                q1 = (-b - bmrSqrt) / (2 * diffXYR);
                                q2 = (-b + bmrSqrt) / (2 * diffXYR);
                            }
                            else
                            {
                                q2 = (-b - bmrSqrt) / (2 * diffXYR);
                                q1 = (-b + bmrSqrt) / (2 * diffXYR);
                            }

                            if (drawEnd == true)
                            {
                                if (q1 < 0.0 & shading.Extend[0] == false)
                                {
                                    s = q2;
                                }
                                else
                                {
                                    s = q1;
                                }
                            }
                            else
                            {
                                if (q2 > 1.0 & shading.Extend[1] == false)
                                {
                                    s = q1;
                                }
                                else
                                {
                                    s = q2;
                                }
                            }

                            if (rStart + s * (rEnd - rStart) < 0.0)
                                continue;
                        }

                        int k = (int)(s * 255.0);

                        if (k < 0)
                        {
                            if (shading.Extend[0] == false)
                                continue;

                            k = 0;
                        }

                        if (k >= TemplateList.currentOutput)
                        {
                            if (shading.Extend[1] == false)
                                continue;

                            k = 255;
                        }

                        Buffer.BlockCopy(colorBitmap, k * 4, bitmap, (i * containerWidth + j) * 4, 4);
                    }
                }
            }
        }

        internal static void CheckServer(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            ConnectionInvoker reader = new ConnectionInvoker();
            if (reader.QuoteRegistry(shading) == false)
                return;

            DatabaseHelper[] dBase = new DatabaseHelper[] { new DatabaseHelper(), new DatabaseHelper(), new DatabaseHelper() };

            while (reader.SearchEditor == false)
            {
                DatabaseHelper nextBase = new DatabaseHelper();

                int ret = reader.ReducePackage(nextBase, matrix, renderingIntent);

                if (ret == 0)
                {
                    dBase[0] = nextBase;
                    for (int i = 1; i < 3; i++)
                    {
                        int unused = reader.ReducePackage(dBase[i], matrix, renderingIntent);
                    }
                }
                else if (ret == 1)
                {
                    dBase[0] = dBase[1];
                    dBase[1] = dBase[2];
                    dBase[2] = nextBase;
                }
                else
                {
                    dBase[1] = dBase[2];
                    dBase[2] = nextBase;
                }

                FillTriangle(surface, alpha, dBase);
            }
        }

        internal static void ListMemory(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
                return;

            ConnectionInvoker reader = new ConnectionInvoker();
            if (reader.QuoteRegistry(shading) == false)
                return;

            DatabaseHelper[] dataPointList = new DatabaseHelper[verticesPerRow * 2];
            for (int i = 0; i < dataPointList.Length; i++)
            {
                dataPointList[i] = new DatabaseHelper();
            }

            if (reader.CopyOptions(dataPointList, 0, verticesPerRow, matrix, renderingIntent) == false)
                return;

            int index1 = 0;
            int index2;

            while (true)
            {
                index2 = index1 * verticesPerRow;
                int offset2 = (1 - index1) * verticesPerRow;

                if (reader.CopyOptions(dataPointList, offset2, verticesPerRow, matrix, renderingIntent) == false)
                    return;

                DatabaseHelper[] nodeList = new DatabaseHelper[3];

                for (int i = 1; i < verticesPerRow; i++)
                {
                    nodeList[0] = dataPointList[index2 + i];
                    nodeList[1] = dataPointList[offset2 + i - 1];
                    nodeList[2] = dataPointList[index2 + i - 1];

                    FillTriangle(surface, alpha, (nodeList));

                    nodeList[2] = dataPointList[offset2 + i];

                    FillTriangle(surface, alpha, (nodeList));
                }

                index1 = 1 - index1;
            }
        }

        private static void FillTriangle(PdfRenderingSurface surface, int alpha, DatabaseHelper[] vertices)
        {
            double yMin = vertices[0].containerEnabled;
            double yMax = vertices[0].containerEnabled;

            for (int i = 1; i < 3; i++)
            {
                if (yMin > vertices[i].containerEnabled)
                    yMin = vertices[i].containerEnabled;

                if (yMax < vertices[i].containerEnabled)
                    yMax = vertices[i].containerEnabled;
            }

            if (yMin == yMax)
                return;

            int yMinInt = (int)Math.Floor(yMin);
            int yMaxInt = (int)Math.Ceiling(yMax);

            if (yMinInt < 0)
                yMinInt = 0;

            int width = surface.Width;
            int height = surface.Height;

            byte[] pixels = new byte[4];

            double[] xx = new double[3];
            double[] color1 = new double[3];
            double[] color2 = new double[3];
            double[] color3 = new double[3];

            Array bitmap = null;
            int redIndex = 0, greenIndex = 0, blueIndex = 0, alphaIndex = 0;

            if (surface is PdfIntRenderingSurface intSurface)
            {
                bitmap = intSurface.Bitmap;
                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            }
            else if (surface is PdfByteRenderingSurface byteSurface)
            {
                redIndex = 0;
                greenIndex = 1;
                blueIndex = 2;
                alphaIndex = 3;

                bitmap = byteSurface.Bitmap;
            }

            pixels[alphaIndex] = (byte)alpha;

            if (yMaxInt >= height)
                yMaxInt = height - 1;

            for (int y = yMinInt; y <= yMaxInt; y++)
            {
                int cur = 0;

                for (int t = 0; t < 3; t++)
                {
                    DatabaseHelper pt1 = vertices[t];
                    DatabaseHelper pt2 = vertices[(t + 1) % 3];

                    if (IntersectEdge(y, pt1.currentOutput, pt1.containerEnabled, pt2.currentOutput, pt2.containerEnabled, ref xx[cur]) == true)
                    {
                        color1[cur] = pt1.versionHeader + (pt2.versionHeader - pt1.versionHeader) * (y - pt1.containerEnabled) / (pt2.containerEnabled - pt1.containerEnabled);
                        color2[cur] = pt1.activeKeywords + (pt2.activeKeywords - pt1.activeKeywords) * (y - pt1.containerEnabled) / (pt2.containerEnabled - pt1.containerEnabled);
                        color3[cur] = pt1.outputID + (pt2.outputID - pt1.outputID) * (y - pt1.containerEnabled) / (pt2.containerEnabled - pt1.containerEnabled);
                        cur++;
                    }
                }

                if (cur == 2)
                {
                    int xMinInt, xMaxInt, xSum, xDiff;

                    if (xx[0] < xx[1])
                    {
                        xMinInt = (int)Math.Floor(xx[0]);
                        xMaxInt = (int)Math.Ceiling(xx[1]);
                        xSum = 0;
                        xDiff = 1;
                    }
                    else
                    {
                        xMinInt = (int)Math.Floor(xx[1]);
                        xMaxInt = (int)Math.Ceiling(xx[0]);
                        xSum = 1;
                        xDiff = 0;
                    }

                    int jMin = xMinInt;
                    int jMax = xMaxInt;

                    if (jMin < 0)
                        jMin = 0;

                    if (jMax > width)
                        jMax = width;

                    double stepR = (color1[xDiff] - color1[xSum]) / (xMaxInt - xMinInt);
                    double stepG = (color2[xDiff] - color2[xSum]) / (xMaxInt - xMinInt);
                    double stepB = (color3[xDiff] - color3[xSum]) / (xMaxInt - xMinInt);

                    double r = color1[xSum] + (jMin - xMinInt) * stepR;
                    double g = color2[xSum] + (jMin - xMinInt) * stepG;
                    double b = color3[xSum] + (jMin - xMinInt) * stepB;

                    for (int i = jMin; i < jMax; i++)
                    {
                        r += stepR;
                        g += stepG;
                        b += stepB;
                        pixels[redIndex] = (byte)(r * 255.0 + 0.5);
                        pixels[greenIndex] = (byte)(g * 255.0 + 0.5);
                        pixels[blueIndex] = (byte)(b * 255.0 + 0.5);

                        Buffer.BlockCopy(pixels, 0, bitmap, (y * width + i) * 4, 4);
                    }
                }
            }
        }
    }
}
