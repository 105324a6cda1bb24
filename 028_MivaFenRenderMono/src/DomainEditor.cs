using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System;

namespace MivaFen.Render.Mono
{
    internal class DomainEditor
    {
        internal const int previousName = 256;

        #region Functions

        static PdfMatrix OrderToolbar(GraphicShading shading, PdfMatrix transform)
        {
            PdfMatrix matrix = new PdfMatrix();
            PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (matrixArray != null)
            {
                matrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
            }
            PdfMatrix transformation = new PdfMatrix(transform);
            transformation.Invert();
            PdfMatrix m = new PdfMatrix(matrix);
            m.Invert();
            transformation.Multiply(m, true);
            return transformation;
        }

        static bool BatchBuildTemplate(int line, double x0, double y0, double x1, double y1, ref double x)
        {
            if (y0 == y1)
            {
                return false;
            }
            if (y0 < y1)
            {
                if (line < y0 || line > y1)
                {
                    return false;
                }
            }
            else
            {
                if (line < y1 || line > y0)
                {
                    return false;
                }
            }
            // else
            x = x0 + (x1 - x0) * (line - y0) / (y1 - y0);
            return true;
        }
        #endregion

        #region methods
        internal static void OpenToolbar(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorConversion)
        {
            PdfMatrix matrix = OrderToolbar(shading, transform);
            if (matrix == null)
            {
                return;
            }
            PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domainArray == null || domainArray.Length < 4)
            {
                return;
            }
            double xmin = domainArray.GetElementAsNumber(0);
            double xmax = domainArray.GetElementAsNumber(1);
            double ymin = domainArray.GetElementAsNumber(2);
            double ymax = domainArray.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            double[] x = new double[2];
            double[] colors;
            byte[] rgbaColor = new byte[4];
            rgbaColor[3] = (byte)alpha;
            int[][] bitmap = surface.Bitmap;
            for (int y = 0; y < height; y++)
            {
                for (int xx = 0; xx < width; xx++)
                {
                    double tx = xx;
                    double ty = y;
                    matrix.TransformPoint(ref tx, ref ty);
                    if (tx < xmin || tx > xmax || ty < ymin || ty > ymax)
                    {
                        continue;
                    }
                    // else
                    x[0] = tx;
                    x[1] = ty;
                    colors = shading.CalculateColor(x);
                    shading.ColorSpace.ConvertToRgb(colors, 0, rgbaColor, 0, colorConversion);

                    bitmap[y][xx] = (alpha << 24) + (rgbaColor[0] << 16) + (rgbaColor[1] << 8) + rgbaColor[2];
                }
            }
        }

        internal static void OpenToolbar(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorConversion)
        {
            PdfMatrix matrix = OrderToolbar(shading, transform);
            if (matrix == null)
            {
                return;
            }
            PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domainArray == null || domainArray.Length < 4)
            {
                return;
            }
            double xmin = domainArray.GetElementAsNumber(0);
            double xmax = domainArray.GetElementAsNumber(1);
            double ymin = domainArray.GetElementAsNumber(2);
            double ymax = domainArray.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            double[] x = new double[2];
            double[] colors;
            byte[] rgbaColor = new byte[4];
            rgbaColor[3] = (byte)alpha;
            byte[][] bitmap = surface.Bitmap;
            for (int y = 0; y < height; y++)
            {
                for (int xx = 0; xx < width; xx++)
                {
                    double tx = xx;
                    double ty = y;
                    matrix.TransformPoint(ref tx, ref ty);
                    if (tx < xmin || tx > xmax || ty < ymin || ty > ymax)
                    {
                        continue;
                    }
                    // else
                    x[0] = tx;
                    x[1] = ty;
                    colors = shading.CalculateColor(x);
                    shading.ColorSpace.ConvertToRgb(colors, 0, rgbaColor, 0, colorConversion);

                    Buffer.BlockCopy(rgbaColor, 0, bitmap[y], xx * 4, 4);
                }
            }
        }

        internal static void ClearSymbol(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorConversion)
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

            double t0 = 0;
            double t1 = 1;

            PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domainArray != null)
            {
                if (domainArray.Length > 1)
                {
                    t0 = domainArray.GetElementAsNumber(0);
                    t1 = domainArray.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;
            double deltaX = x1 - x0;
            double deltaY = y1 - y0;
            double d = deltaX * deltaX + deltaY * deltaY;


            PdfMatrix m = new PdfMatrix(transform);
            m.Invert();

            int[][] bitmap = surface.Bitmap;
            int aOffset = 3, rOffset = 2, gOffset = 1, bOffset = 0;

            double[] x = new double[1];
            double[] colors;
            byte[] rgbaColor = new byte[1024], alphaRgb = new byte[3];
            for (int ii = 0; ii < DomainEditor.previousName; ii++)
            {
                x[0] = (t1 - t0) * ii / DomainEditor.previousName + t0;
                colors = shading.CalculateColor(x);
                shading.ColorSpace.ConvertToRgb(colors, 0, alphaRgb, 0, colorConversion);
                rgbaColor[4 * ii + aOffset] = (byte)alpha;
                int innerElement = 4 * ii;
                rgbaColor[innerElement + rOffset] = alphaRgb[0];
                rgbaColor[innerElement + gOffset] = alphaRgb[1];
                rgbaColor[innerElement + bOffset] = alphaRgb[2];
            }
            for (int yy = 0; yy < height; yy++)
            {
                for (int xx = 0; xx < width; xx++)
                {
                    double transformedX = xx;
                    double transformedY = yy;
                    m.TransformPoint(ref transformedX, ref transformedY);
                    int colorIndex = (int)(((transformedX - x0) * deltaX + (transformedY - y0) * deltaY) / d * 255);
                    if (colorIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        colorIndex = 0;
                    }
                    else if (colorIndex >= DomainEditor.previousName)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        colorIndex = DomainEditor.previousName - 1;
                    }
                    Buffer.BlockCopy(rgbaColor, colorIndex * 4, bitmap[yy], xx * 4, 4);
                }
            }
        }

        internal static void ClearSymbol(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorConversion)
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

            double t0 = 0;
            double t1 = 1;

            PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domainArray != null)
            {
                if (domainArray.Length > 1)
                {
                    t0 = domainArray.GetElementAsNumber(0);
                    t1 = domainArray.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;
            double deltaX = x1 - x0;
            double deltaY = y1 - y0;
            double d = deltaX * deltaX + deltaY * deltaY;


            PdfMatrix m = new PdfMatrix(transform);
            m.Invert();

            int aOffset = 3, rOffset = 0, gOffset = 1, bOffset = 2;
            byte[][] bitmap = surface.Bitmap;

            double[] x = new double[1];
            double[] colors;
            byte[] rgbaColor = new byte[1024], alphaRgb = new byte[3];
            for (int ii = 0; ii < DomainEditor.previousName; ii++)
            {
                x[0] = (t1 - t0) * ii / DomainEditor.previousName + t0;
                colors = shading.CalculateColor(x);
                shading.ColorSpace.ConvertToRgb(colors, 0, alphaRgb, 0, colorConversion);
                rgbaColor[4 * ii + aOffset] = (byte)alpha;
                int length = 4 * ii;
                rgbaColor[length + rOffset] = alphaRgb[0];
                rgbaColor[length + gOffset] = alphaRgb[1];
                rgbaColor[length + bOffset] = alphaRgb[2];
            }
            for (int yy = 0; yy < height; yy++)
            {
                for (int xx = 0; xx < width; xx++)
                {
                    double transformedX = xx;
                    double transformedY = yy;
                    m.TransformPoint(ref transformedX, ref transformedY);
                    int colorIndex = (int)(((transformedX - x0) * deltaX + (transformedY - y0) * deltaY) / d * 255);
                    if (colorIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        colorIndex = 0;
                    }
                    else
                    {
                        if (colorIndex >= DomainEditor.previousName)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            colorIndex = DomainEditor.previousName - 1;
                        }
                    }
                    Buffer.BlockCopy(rgbaColor, colorIndex * 4, bitmap[yy], xx * 4, 4);
                }
            }
        }

        internal static void GenerateRegistry(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorConversion)
        {
            PdfCosArray coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coordsArray == null || coordsArray.Length < 6)
            {
                return;
            }
            double x0 = coordsArray.GetElementAsNumber(0);
            double y0 = coordsArray.GetElementAsNumber(1);
            double r0 = coordsArray.GetElementAsNumber(2);
            double x1 = coordsArray.GetElementAsNumber(3);
            double y1 = coordsArray.GetElementAsNumber(4);
            double r1 = coordsArray.GetElementAsNumber(5);

            double t0 = 0;
            double t1 = 1;

            PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domainArray != null)
            {
                if (domainArray.Length > 1)
                {
                    t0 = domainArray.GetElementAsNumber(0);
                    t1 = domainArray.GetElementAsNumber(1);
                }
            }

            double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix m = new PdfMatrix(transform);
            m.Invert();

            bool innerCircle = false;
            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    innerCircle = true;
                }
            }

            int rOffset = 2, gOffset = 1, bOffset = 0, aOffset = 3;
            int[][] bitmap = surface.Bitmap;

            double[] x = new double[1];
            double[] colors;
            byte[] rgbaColor = new byte[1024], alphaRgb = new byte[3];
            for (int ii = 0; ii < DomainEditor.previousName; ii++)
            {
                x[0] = (t1 - t0) * ii / DomainEditor.previousName + t0;
                colors = shading.CalculateColor(x);
                shading.ColorSpace.ConvertToRgb(colors, 0, alphaRgb, 0, colorConversion);
                rgbaColor[4 * ii + aOffset] = (byte)alpha;
                int length = 4 * ii;
                rgbaColor[length + rOffset] = alphaRgb[0];
                rgbaColor[length + gOffset] = alphaRgb[1];
                rgbaColor[length + bOffset] = alphaRgb[2];
            }
            for (int y = 0; y < height; y++)
            {
                for (int xx = 0; xx < width; xx++)
                {
                    double tx = xx;
                    double ty = y;
                    m.TransformPoint(ref tx, ref ty);
                    double b = -2 * ((tx - x0) * (x1 - x0) + (ty - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double c = (tx - x0) * (tx - x0) + (ty - y0) * (ty - y0) - r0 * r0;

                    double t;
                    int colorIndex;
                    if (a == 0)
                    {
                        t = -c / b;
                    }
                    else
                    {
                        double sqrt = b * b - 4 * a * c;
                        if (sqrt < 0)
                        {
                            continue;
                        }
                        // else
                        double root = Math.Sqrt(sqrt);
                        double max;
                        double min;
                        if (a > 0)
                        {
                            max = (-b - root) / (2 * a);
                            min = (-b + root) / (2 * a);
                        }
                        else
                        {
                            min = (-b - root) / (2 * a);
                            max = (-b + root) / (2 * a);
                        }
                        if (innerCircle)
                        {
                            if (max < 0 && !shading.Extend[0])
                            {
                                t = min;
                            }
                            else
                            {
                                t = max;
                            }
                        }
                        else
                        {
                            if (min > 1 && !shading.Extend[1])
                            {
                                t = max;
                            }
                            else
                            {
                                t = min;
                            }
                        }
                        {
                            if (r0 + t * (r1 - r0) < 0)
                            {
                                continue;
                            }
                        }
                    }
                    colorIndex = (int)(t * 255);
                    if (colorIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        colorIndex = 0;
                    }
                    if (colorIndex >= DomainEditor.previousName)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        colorIndex = DomainEditor.previousName - 1;
                    }
                    Buffer.BlockCopy(rgbaColor, colorIndex * 4, bitmap[y], xx * 4, 4);
                }
            }
        }
        internal static void GenerateRegistry(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorConversion)
        {
            PdfCosArray coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coordsArray == null || coordsArray.Length < 6)
            {
                return;
            }
            double x0 = coordsArray.GetElementAsNumber(0);
            double y0 = coordsArray.GetElementAsNumber(1);
            double r0 = coordsArray.GetElementAsNumber(2);
            double x1 = coordsArray.GetElementAsNumber(3);
            double y1 = coordsArray.GetElementAsNumber(4);
            double r1 = coordsArray.GetElementAsNumber(5);

            double t0 = 0;
            double t1 = 1;

            PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domainArray != null)
            {
                if (domainArray.Length > 1)
                {
                    t0 = domainArray.GetElementAsNumber(0);
                    t1 = domainArray.GetElementAsNumber(1);
                }
            }

            double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix m = new PdfMatrix(transform);
            m.Invert();

            bool innerCircle = false;
            if (r0 > r1 && (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
            {
                innerCircle = true;
            }

            int rOffset = 0, gOffset = 1, bOffset = 2, aOffset = 3;
            byte[][] bitmap = surface.Bitmap;

            double[] x = new double[1];
            double[] colors;
            byte[] rgbaColor = new byte[1024], alphaRgb = new byte[3];
            for (int ii = 0; ii < DomainEditor.previousName; ii++)
            {
                x[0] = (t1 - t0) * ii / DomainEditor.previousName + t0;
                colors = shading.CalculateColor(x);
                shading.ColorSpace.ConvertToRgb(colors, 0, alphaRgb, 0, colorConversion);
                rgbaColor[4 * ii + aOffset] = (byte)alpha;
                int totalIndex = 4 * ii;
                rgbaColor[totalIndex + rOffset] = alphaRgb[0];
                rgbaColor[totalIndex + gOffset] = alphaRgb[1];
                rgbaColor[totalIndex + bOffset] = alphaRgb[2];
            }
            for (int y = 0; y < height; y++)
            {
                for (int xx = 0; xx < width; xx++)
                {
                    double tx = xx;
                    double ty = y;
                    m.TransformPoint(ref tx, ref ty);
                    double b = -2 * ((tx - x0) * (x1 - x0) + (ty - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double c = (tx - x0) * (tx - x0) + (ty - y0) * (ty - y0) - r0 * r0;

                    double t;
                    int colorIndex;
                    if (a == 0)
                    {
                        t = -c / b;
                    }
                    else
                    {
                        double sqrt = b * b - 4 * a * c;
                        if (sqrt < 0)
                        {
                            continue;
                        }
                        // else
                        double root = Math.Sqrt(sqrt);
                        double max, min;
                        if (a > 0)
                        {
                            max = (-b - root) / (2 * a);
                            min = (-b + root) / (2 * a);
                        }
                        else
                        {
                            min = (-b - root) / (2 * a);
                            max = (-b + root) / (2 * a);
                        }
                        if (innerCircle)
                        {
                            if (max < 0 && !shading.Extend[0])
                            {
                                t = min;
                            }
                            else
                            {
                                t = max;
                            }
                        }
                        else
                        {
                            if (min > 1 && !shading.Extend[1])
                            {
                                t = max;
                            }
                            else
                            {
                                t = min;
                            }
                        }
                        {
                            if (r0 + t * (r1 - r0) < 0)
                            {
                                continue;
                            }
                        }
                    }
                    colorIndex = (int)(t * 255);
                    if (colorIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        colorIndex = 0;
                    }
                    if (colorIndex >= DomainEditor.previousName)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        colorIndex = DomainEditor.previousName - 1;
                    }
                    Buffer.BlockCopy(rgbaColor, colorIndex * 4, bitmap[y], xx * 4, 4);
                }
            }
        }

        internal static void Uncheck(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorConversion)
        {
            PaneEventArgs list = new PaneEventArgs();
            if (!list.IncreaseMenuItem(shading))
            {
                return;
            }
            StreamInfo[] pointsQueue = { new StreamInfo(), new StreamInfo(), new StreamInfo() };
            while (!list.HideView)
            {
                StreamInfo pointInfo = new StreamInfo();
                int returnInfo = list.JoinContext(pointInfo, transform, colorConversion);

                if (returnInfo == 0)
                {
                    pointsQueue[0] = pointInfo;
                    for (int index = 1; index < 3; index++)
                    {
                        int result = list.JoinContext(pointsQueue[index], transform, colorConversion);
                    }
                }
                else
                {
                    if (returnInfo == 1)
                    {
                        pointsQueue[0] = pointsQueue[1];
                    }
                    pointsQueue[1] = pointsQueue[2];
                    pointsQueue[2] = pointInfo;
                }
                UpdateCommand(surface, alpha, pointsQueue);
            }
        }

        internal static void Uncheck(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorConversion)
        {
            PaneEventArgs list = new PaneEventArgs();
            if (!list.IncreaseMenuItem(shading))
            {
                return;
            }
            StreamInfo[] pointsQueue = { new StreamInfo(), new StreamInfo(), new StreamInfo() };
            while (!list.HideView)
            {
                StreamInfo pointInfo = new StreamInfo();
                int returnInfo = list.JoinContext(pointInfo, transform, colorConversion);

                if (returnInfo == 0)
                {
                    pointsQueue[0] = pointInfo;
                    for (int index = 1; index < 3; index++)
                    {
                        list.JoinContext(pointsQueue[index], transform, colorConversion);
                    }
                }
                else
                {
                    if (returnInfo == 1)
                    {
                        pointsQueue[0] = pointsQueue[1];
                    }
                    pointsQueue[1] = pointsQueue[2];
                    pointsQueue[2] = pointInfo;
                }
                UpdateCommand(surface, alpha, pointsQueue);
            }
        }

        internal static void CopyActivity(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorConversion)
        {
            int recordCount = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (recordCount < 2 || recordCount > int.MaxValue / 2)
            {
                return;
            }
            PaneEventArgs list = new PaneEventArgs();
            if (!list.IncreaseMenuItem(shading))
            {
                return;
            }
            StreamInfo[] pointsQueue = new StreamInfo[recordCount * 2];
            for (int index = 0; index < pointsQueue.Length; index++)
            {
                pointsQueue[index] = new StreamInfo();
            }
            if (!list.AllocateTextFile(pointsQueue, 0, recordCount, transform, colorConversion))
            {
                return;
            }
            int currentRow = 0;
            while (true)
            {
                int pointIndex0 = currentRow * recordCount;
                int pointIndex1 = (1 - currentRow) * recordCount;
                if (!list.AllocateTextFile(pointsQueue, pointIndex1, recordCount, transform, colorConversion))
                {
                    return;
                }
                StreamInfo[] points = new StreamInfo[3];
                for (int index = 1; index < recordCount; index++)
                {
                    points[0] = pointsQueue[pointIndex0 + index];
                    points[1] = pointsQueue[pointIndex1 + index - 1];
                    points[2] = pointsQueue[pointIndex0 + index - 1];
                    UpdateCommand(surface, alpha, points);
                    points[2] = pointsQueue[pointIndex1 + index];
                    UpdateCommand(surface, alpha, points);
                }
                currentRow = 1 - currentRow;
            }
        }

        internal static void CopyActivity(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorConversion)
        {
            int recordCount = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (recordCount < 2 || recordCount > int.MaxValue / 2)
            {
                return;
            }
            PaneEventArgs list = new PaneEventArgs();
            if (!list.IncreaseMenuItem(shading))
            {
                return;
            }
            StreamInfo[] pointsQueue = new StreamInfo[recordCount * 2];
            for (int index = 0; index < pointsQueue.Length; index++)
            {
                pointsQueue[index] = new StreamInfo();
            }
            if (!list.AllocateTextFile(pointsQueue, 0, recordCount, transform, colorConversion))
            {
                return;
            }
            int currentRow = 0;
            while (true)
            {
                int pointIndex0 = currentRow * recordCount;
                int pointIndex1 = (1 - currentRow) * recordCount;
                if (!list.AllocateTextFile(pointsQueue, pointIndex1, recordCount, transform, colorConversion))
                {
                    return;
                }
                StreamInfo[] points = new StreamInfo[3];
                for (int index = 1; index < recordCount; index++)
                {
                    points[0] = pointsQueue[pointIndex0 + index];
                    points[1] = pointsQueue[pointIndex1 + index - 1];
                    points[2] = pointsQueue[pointIndex0 + index - 1];
                    UpdateCommand(surface, alpha, points);
                    points[2] = pointsQueue[pointIndex1 + index];
                    UpdateCommand(surface, alpha, points);
                }
                currentRow = 1 - currentRow;
            }
        }

        static void UpdateCommand(PdfStripRenderingSurface<int> surface, int alpha, StreamInfo[] points)
        {
            double miny = points[0].idInstance, maxy = points[0].idInstance;
            for (int index = 1; index < 3; index++)
            {
                if (miny > points[index].idInstance)
                {
                    miny = points[index].idInstance;
                }
                if (maxy < points[index].idInstance)
                {
                    maxy = points[index].idInstance;
                }
            }
            if (miny == maxy)
            {
                return;
            }
            int minLine = (int)Math.Floor(miny);
            int maxLine = (int)Math.Ceiling(maxy);
            if (minLine < 0)
            {
                minLine = 0;
            }

            int width = surface.Width, height = surface.Height;
            byte[] bytes = new byte[4];
            double[] x = new double[3], r = new double[3], g = new double[3], b = new double[3];

            int aOffset = 3, rOffset = 2, gOffset = 1, bOffset = 0;
            int[][] bitmap = surface.Bitmap;
            bytes[aOffset] = (byte)alpha;

            if (maxLine >= height)
            {
                maxLine = height - 1;
            }

            for (int index = minLine; index <= maxLine; index++)
            {
                int count = 0;
                for (int index2 = 0; index2 < 3; index2++)
                {
                    StreamInfo point0 = points[index2], point1 = points[(index2 + 1) % 3];
                    if (BatchBuildTemplate(index, point0.previousName, point0.idInstance, point1.previousName, point1.idInstance, ref x[count]))
                    {
                        r[count] = point0.variableCache + (point1.variableCache - point0.variableCache) * (index - point0.idInstance) / (point1.idInstance - point0.idInstance);
                        g[count] = point0.dataHeader + (point1.dataHeader - point0.dataHeader) * (index - point0.idInstance) / (point1.idInstance - point0.idInstance);
                        b[count] = point0.pathToken + (point1.pathToken - point0.pathToken) * (index - point0.idInstance) / (point1.idInstance - point0.idInstance);
                        count++;
                    }
                }
                if (count == 2)
                {
                    int minColumn, maxColumn;
                    int minIndex, maxIndex;
                    if (x[0] < x[1])
                    {
                        minColumn = (int)Math.Floor(x[0]);
                        maxColumn = (int)Math.Ceiling(x[1]);
                        minIndex = 0;
                        maxIndex = 1;
                    }
                    else
                    {
                        minColumn = (int)Math.Floor(x[1]);
                        maxColumn = (int)Math.Ceiling(x[0]);
                        minIndex = 1;
                        maxIndex = 0;
                    }
                    int minColumn2 = minColumn;
                    int maxColumn2 = maxColumn;
                    if (minColumn2 < 0)
                    {
                        minColumn2 = 0;
                    }
                    if (maxColumn2 > width)
                    {
                        maxColumn2 = width;
                    }
                    double rStep = (r[maxIndex] - r[minIndex]) / (maxColumn - minColumn), gStep = (g[maxIndex] - g[minIndex]) / (maxColumn - minColumn), bStep = (b[maxIndex] - b[minIndex]) / (maxColumn - minColumn);
                    double rCrt = r[minIndex] + (minColumn2 - minColumn) * rStep, gCrt = g[minIndex] + (minColumn2 - minColumn) * gStep, bCrt = b[minIndex] + (minColumn2 - minColumn) * bStep;
                    for (int index2 = minColumn2; index2 < maxColumn2; index2++)
                    {
                        rCrt += rStep;
                        gCrt += gStep;
                        bCrt += bStep;
                        bytes[rOffset] = (byte)(rCrt * 255 + 0.5);
                        bytes[gOffset] = (byte)(gCrt * 255 + 0.5);
                        bytes[bOffset] = (byte)(bCrt * 255 + 0.5);
                        Buffer.BlockCopy(bytes, 0, bitmap[index], index2 * 4, 4);
                    }
                }
            }
        }

        static void UpdateCommand(PdfStripRenderingSurface<byte> surface, int alpha, StreamInfo[] points)
        {
            double miny = points[0].idInstance, maxy = points[0].idInstance;
            for (int index = 1; index < 3; index++)
            {
                if (miny > points[index].idInstance)
                {
                    miny = points[index].idInstance;
                }
                if (maxy < points[index].idInstance)
                {
                    maxy = points[index].idInstance;
                }
            }
            if (miny == maxy)
            {
                return;
            }
            int minLine = (int)Math.Floor(miny);
            int maxLine = (int)Math.Ceiling(maxy);
            if (minLine < 0)
            {
                minLine = 0;
            }

            int width = surface.Width, height = surface.Height;
            byte[] bytes = new byte[4];
            double[] x = new double[3], r = new double[3], g = new double[3], b = new double[3];

            int aOffset = 3, rOffset = 0, gOffset = 1, bOffset = 2;
            byte[][] bitmap = surface.Bitmap;
            bytes[aOffset] = (byte)alpha;

            if (maxLine >= height)
            {
                maxLine = height - 1;
            }

            for (int index = minLine; index <= maxLine; index++)
            {
                int count = 0;
                for (int index2 = 0; index2 < 3; index2++)
                {
                    StreamInfo point0 = points[index2], point1 = points[(index2 + 1) % 3];
                    if (BatchBuildTemplate(index, point0.previousName, point0.idInstance, point1.previousName, point1.idInstance, ref x[count]))
                    {
                        r[count] = point0.variableCache + (point1.variableCache - point0.variableCache) * (index - point0.idInstance) / (point1.idInstance - point0.idInstance);
                        g[count] = point0.dataHeader + (point1.dataHeader - point0.dataHeader) * (index - point0.idInstance) / (point1.idInstance - point0.idInstance);
                        b[count] = point0.pathToken + (point1.pathToken - point0.pathToken) * (index - point0.idInstance) / (point1.idInstance - point0.idInstance);
                        count++;
                    }
                }
                if (count == 2)
                {
                    int minColumn, maxColumn;
                    int minIndex, maxIndex;
                    if (x[0] < x[1])
                    {
                        minColumn = (int)Math.Floor(x[0]);
                        maxColumn = (int)Math.Ceiling(x[1]);
                        minIndex = 0;
                        maxIndex = 1;
                    }
                    else
                    {
                        minColumn = (int)Math.Floor(x[1]);
                        maxColumn = (int)Math.Ceiling(x[0]);
                        minIndex = 1;
                        maxIndex = 0;
                    }
                    int minColumn2 = minColumn;
                    int maxColumn2 = maxColumn;
                    if (minColumn2 < 0)
                    {
                        minColumn2 = 0;
                    }
                    if (maxColumn2 > width)
                    {
                        maxColumn2 = width;
                    }
                    double rStep = (r[maxIndex] - r[minIndex]) / (maxColumn - minColumn), gStep = (g[maxIndex] - g[minIndex]) / (maxColumn - minColumn), bStep = (b[maxIndex] - b[minIndex]) / (maxColumn - minColumn);
                    double rCrt = r[minIndex] + (minColumn2 - minColumn) * rStep, gCrt = g[minIndex] + (minColumn2 - minColumn) * gStep, bCrt = b[minIndex] + (minColumn2 - minColumn) * bStep;
                    for (int index2 = minColumn2; index2 < maxColumn2; index2++)
                    {
                        rCrt += rStep;
                        gCrt += gStep;
                        bCrt += bStep;
                        bytes[rOffset] = (byte)(rCrt * 255 + 0.5);
                        bytes[gOffset] = (byte)(gCrt * 255 + 0.5);
                        bytes[bOffset] = (byte)(bCrt * 255 + 0.5);
                        Buffer.BlockCopy(bytes, 0, bitmap[index], index2 * 4, 4);
                    }
                }
            }
        }

        internal static void OpenToolbar(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorConversion)
        {
            PdfMatrix matrix = OrderToolbar(shading, transform);
            if (matrix == null)
            {
                return;
            }
            PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domainArray == null || domainArray.Length < 4)
            {
                return;
            }
            double xmin = domainArray.GetElementAsNumber(0);
            double xmax = domainArray.GetElementAsNumber(1);
            double ymin = domainArray.GetElementAsNumber(2);
            double ymax = domainArray.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;


            double[] x = new double[2];
            double[] colors;
            byte[] rgbaColor = new byte[4];
            rgbaColor[3] = (byte)alpha;

            if (surface is PdfIntRenderingSurface)
            {
                int[] bitmap = (surface as PdfIntRenderingSurface).Bitmap;
                for (int yy = 0; yy < height; yy++)
                {
                    for (int xx = 0; xx < width; xx++)
                    {
                        double tx = xx;
                        double ty = yy;
                        matrix.TransformPoint(ref tx, ref ty);
                        if (tx < xmin || tx > xmax || ty < ymin || ty > ymax)
                        {
                            continue;
                        }
                        // else
                        x[0] = tx;
                        x[1] = ty;
                        colors = shading.CalculateColor(x);
                        shading.ColorSpace.ConvertToRgb(colors, 0, rgbaColor, 0, colorConversion);

                        bitmap[yy * width + xx] = (alpha << 24) + (rgbaColor[0] << 16) + (rgbaColor[1] << 8) + rgbaColor[2];
                    }
                }
            }
            else if (surface is PdfByteRenderingSurface)
            {
                byte[] bitmap = (surface as PdfByteRenderingSurface).Bitmap;
                for (int yy = 0; yy < height; yy++)
                {
                    for (int xx = 0; xx < width; xx++)
                    {
                        double tx = xx;
                        double ty = yy;
                        matrix.TransformPoint(ref tx, ref ty);
                        if (tx < xmin || tx > xmax || ty < ymin || ty > ymax)
                        {
                            continue;
                        }
                        // else
                        x[0] = tx;
                        x[1] = ty;
                        colors = shading.CalculateColor(x);
                        shading.ColorSpace.ConvertToRgb(colors, 0, rgbaColor, 0, colorConversion);

                        Buffer.BlockCopy(rgbaColor, 0, bitmap, (yy * width + xx) * 4, 4);
                    }
                }
            }
        }

        internal static void ClearSymbol(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorConversion)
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

            double t0 = 0;
            double t1 = 1;

            PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domainArray != null)
            {
                if (domainArray.Length > 1)
                {
                    t0 = domainArray.GetElementAsNumber(0);
                    t1 = domainArray.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;
            double deltaX = x1 - x0;
            double deltaY = y1 - y0;
            double d = deltaX * deltaX + deltaY * deltaY;


            PdfMatrix m = new PdfMatrix(transform);
            m.Invert();

            Array obj = null;
            int aOffset = 0, rOffset = 0, gOffset = 0, bOffset = 0;

            if (surface is PdfIntRenderingSurface)
            {
                obj = (surface as PdfIntRenderingSurface).Bitmap;
                aOffset = 3;
                rOffset = 2;
                gOffset = 1;
                bOffset = 0;
            }
            else if (surface is PdfByteRenderingSurface)
            {
                rOffset = 0;
                gOffset = 1;
                bOffset = 2;
                aOffset = 3;
                obj = (surface as PdfByteRenderingSurface).Bitmap;
            }

            if (obj != null)
            {
                double[] x = new double[1];
                double[] colors;
                byte[] rgbaColor = new byte[1024], alphaRgb = new byte[3];
                for (int ii = 0; ii < DomainEditor.previousName; ii++)
                {
                    x[0] = (t1 - t0) * ii / DomainEditor.previousName + t0;
                    colors = shading.CalculateColor(x);
                    shading.ColorSpace.ConvertToRgb(colors, 0, alphaRgb, 0, colorConversion);
                    rgbaColor[4 * ii + aOffset] = (byte)alpha;
                    int num = 4 * ii;
                    rgbaColor[num + rOffset] = alphaRgb[0];
                    rgbaColor[num + gOffset] = alphaRgb[1];
                    rgbaColor[num + bOffset] = alphaRgb[2];
                }
                for (int yy = 0; yy < height; yy++)
                {
                    for (int xx = 0; xx < width; xx++)
                    {
                        double transformedX = xx;
                        double transformedY = yy;
                        m.TransformPoint(ref transformedX, ref transformedY);
                        int colorIndex = (int)(((transformedX - x0) * deltaX + (transformedY - y0) * deltaY) / d * 255);
                        if (colorIndex < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            colorIndex = 0;
                        }
                        else if (colorIndex >= DomainEditor.previousName)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            colorIndex = DomainEditor.previousName - 1;
                        }
                        Buffer.BlockCopy(rgbaColor, colorIndex * 4, obj, (yy * width + xx) * 4, 4);
                    }
                }
            }
        }

        internal static void GenerateRegistry(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorConversion)
        {
            PdfCosArray coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coordsArray == null || coordsArray.Length < 6)
            {
                return;
            }
            double x0 = coordsArray.GetElementAsNumber(0);
            double y0 = coordsArray.GetElementAsNumber(1);
            double r0 = coordsArray.GetElementAsNumber(2);
            double x1 = coordsArray.GetElementAsNumber(3);
            double y1 = coordsArray.GetElementAsNumber(4);
            double r1 = coordsArray.GetElementAsNumber(5);

            double t0 = 0;
            double t1 = 1;

            PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domainArray != null)
            {
                if (domainArray.Length > 1)
                {
                    t0 = domainArray.GetElementAsNumber(0);
                    t1 = domainArray.GetElementAsNumber(1);
                }
            }

            double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix m = new PdfMatrix(transform);
            m.Invert();

            bool innerCircle = false;
            if (r0 > r1 && (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
            {
                innerCircle = true;
            }

            Array obj = null;
            int rOffset = 0, gOffset = 0, bOffset = 0, aOffset = 0;

            if (surface is PdfIntRenderingSurface)
            {
                obj = (surface as PdfIntRenderingSurface).Bitmap;
                aOffset = 3;
                rOffset = 2;
                gOffset = 1;
                bOffset = 0;
            }
            else if (surface is PdfByteRenderingSurface)
            {
                rOffset = 0;
                gOffset = 1;
                bOffset = 2;
                aOffset = 3;
                obj = (surface as PdfByteRenderingSurface).Bitmap;
            }

            if (obj != null)
            {
                double[] x = new double[1];
                double[] colors;
                byte[] rgbaColor = new byte[1024], alphaRgb = new byte[3];
                for (int ii = 0; ii < DomainEditor.previousName; ii++)
                {
                    x[0] = (t1 - t0) * ii / DomainEditor.previousName + t0;
                    colors = shading.CalculateColor(x);
                    shading.ColorSpace.ConvertToRgb(colors, 0, alphaRgb, 0, colorConversion);
                    rgbaColor[4 * ii + aOffset] = (byte)alpha;
                    int num = 4 * ii;
                    rgbaColor[num + rOffset] = alphaRgb[0];
                    rgbaColor[num + gOffset] = alphaRgb[1];
                    rgbaColor[num + bOffset] = alphaRgb[2];
                }
                for (int yy = 0; yy < height; yy++)
                {
                    for (int xx = 0; xx < width; xx++)
                    {
                        double tx = xx;
                        double ty = yy;
                        m.TransformPoint(ref tx, ref ty);
                        double b = -2 * ((tx - x0) * (x1 - x0) + (ty - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double c = (tx - x0) * (tx - x0) + (ty - y0) * (ty - y0) - r0 * r0;

                        double t;
                        int colorIndex;
                        if (a == 0)
                        {
                            t = -c / b;
                        }
                        else
                        {
                            double sqrt = b * b - 4 * a * c;
                            if (sqrt < 0)
                            {
                                continue;
                            }
                            // else
                            double root = Math.Sqrt(sqrt);
                            double max, min;
                            if (a > 0)
                            {
                                max = (-b - root) / (2 * a);
                                min = (-b + root) / (2 * a);
                            }
                            else
                            {
                                min = (-b - root) / (2 * a);
                                max = (-b + root) / (2 * a);
                            }
                            if (innerCircle)
                            {
                                if (max < 0 && !shading.Extend[0])
                                {
                                    t = min;
                                }
                                else
                                {
                                    t = max;
                                }
                            }
                            else
                            {
                                if (min > 1 && !shading.Extend[1])
                                {
                                    t = max;
                                }
                                else
                                {
                                    t = min;
                                }
                            }
                            {
                                if (r0 + t * (r1 - r0) < 0)
                                {
                                    continue;
                                }
                            }
                        }
                        colorIndex = (int)(t * 255);
                        if (colorIndex < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            colorIndex = 0;
                        }
                        if (colorIndex >= DomainEditor.previousName)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            colorIndex = DomainEditor.previousName - 1;
                        }
                        Buffer.BlockCopy(rgbaColor, colorIndex * 4, obj, (yy * width + xx) * 4, 4);
                    }
                }
            }
        }

        internal static void Uncheck(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorConversion)
        {
            PaneEventArgs list = new PaneEventArgs();
            if (!list.IncreaseMenuItem(shading))
            {
                return;
            }
            StreamInfo[] pointsQueue = { new StreamInfo(), new StreamInfo(), new StreamInfo() };
            while (!list.HideView)
            {
                StreamInfo pointInfo = new StreamInfo();
                int returnInfo = list.JoinContext(pointInfo, transform, colorConversion);

                if (returnInfo == 0)
                {
                    pointsQueue[0] = pointInfo;
                    for (int index = 1; index < 3; index++)
                    {
                        list.JoinContext(pointsQueue[index], transform, colorConversion);
                    }
                }
                else
                {
                    if (returnInfo == 1)
                    {
                        pointsQueue[0] = pointsQueue[1];
                    }
                    pointsQueue[1] = pointsQueue[2];
                    pointsQueue[2] = pointInfo;
                }
                UpdateCommand(surface, alpha, pointsQueue);
            }
        }

        internal static void CopyActivity(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorConversion)
        {
            int recordCount = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (recordCount < 2 || recordCount > int.MaxValue / 2)
            {
                return;
            }
            PaneEventArgs list = new PaneEventArgs();
            if (!list.IncreaseMenuItem(shading))
            {
                return;
            }
            StreamInfo[] pointsQueue = new StreamInfo[recordCount * 2];
            for (int index = 0; index < pointsQueue.Length; index++)
            {
                pointsQueue[index] = new StreamInfo();
            }
            if (!list.AllocateTextFile(pointsQueue, 0, recordCount, transform, colorConversion))
            {
                return;
            }
            int currentRow = 0;
            while (true)
            {
                int pointIndex0 = currentRow * recordCount;
                int pointIndex1 = (1 - currentRow) * recordCount;
                if (!list.AllocateTextFile(pointsQueue, pointIndex1, recordCount, transform, colorConversion))
                {
                    return;
                }
                StreamInfo[] points = new StreamInfo[3];
                for (int index = 1; index < recordCount; index++)
                {
                    points[0] = pointsQueue[pointIndex0 + index];
                    points[1] = pointsQueue[pointIndex1 + index - 1];
                    points[2] = pointsQueue[pointIndex0 + index - 1];
                    UpdateCommand(surface, alpha, points);
                    points[2] = pointsQueue[pointIndex1 + index];
                    UpdateCommand(surface, alpha, points);
                }
                currentRow = 1 - currentRow;
            }
        }

        static void UpdateCommand(PdfRenderingSurface surface, int alpha, StreamInfo[] points)
        {
            double miny = points[0].idInstance, maxy = points[0].idInstance;
            for (int index = 1; index < 3; index++)
            {
                if (miny > points[index].idInstance)
                {
                    miny = points[index].idInstance;
                }
                if (maxy < points[index].idInstance)
                {
                    maxy = points[index].idInstance;
                }
            }
            if (miny == maxy)
            {
                return;
            }
            int minLine = (int)Math.Floor(miny);
            int maxLine = (int)Math.Ceiling(maxy);
            if (minLine < 0)
            {
                minLine = 0;
            }

            int width = surface.Width, height = surface.Height;
            byte[] bytes = new byte[4];
            double[] x = new double[3], r = new double[3], g = new double[3], b = new double[3];

            Array objArray = null;
            int rOffset = 0, gOffset = 0, bOffset = 0, aOffset = 0;

            if (surface is PdfIntRenderingSurface)
            {
                objArray = (surface as PdfIntRenderingSurface).Bitmap;
                aOffset = 3;
                rOffset = 2;
                gOffset = 1;
                bOffset = 0;
            }
            else if (surface is PdfByteRenderingSurface)
            {
                rOffset = 0;
                gOffset = 1;
                bOffset = 2;
                aOffset = 3;
                objArray = (surface as PdfByteRenderingSurface).Bitmap;
            }

            bytes[aOffset] = (byte)alpha;

            if (maxLine >= height)
            {
                maxLine = height - 1;
            }

            for (int index = minLine; index <= maxLine; index++)
            {
                int count = 0;
                for (int index2 = 0; index2 < 3; index2++)
                {
                    StreamInfo point0 = points[index2], point1 = points[(index2 + 1) % 3];
                    if (BatchBuildTemplate(index, point0.previousName, point0.idInstance, point1.previousName, point1.idInstance, ref x[count]))
                    {
                        r[count] = point0.variableCache + (point1.variableCache - point0.variableCache) * (index - point0.idInstance) / (point1.idInstance - point0.idInstance);
                        g[count] = point0.dataHeader + (point1.dataHeader - point0.dataHeader) * (index - point0.idInstance) / (point1.idInstance - point0.idInstance);
                        b[count] = point0.pathToken + (point1.pathToken - point0.pathToken) * (index - point0.idInstance) / (point1.idInstance - point0.idInstance);
                        count++;
                    }
                }
                if (count == 2)
                {
                    int minColumn, maxColumn;
                    int minIndex, maxIndex;
                    if (x[0] < x[1])
                    {
                        minColumn = (int)Math.Floor(x[0]);
                        maxColumn = (int)Math.Ceiling(x[1]);
                        minIndex = 0;
                        maxIndex = 1;
                    }
                    else
                    {
                        minColumn = (int)Math.Floor(x[1]);
                        maxColumn = (int)Math.Ceiling(x[0]);
                        minIndex = 1;
                        maxIndex = 0;
                    }
                    int minColumn2 = minColumn;
                    int maxColumn2 = maxColumn;
                    if (minColumn2 < 0)
                    {
                        minColumn2 = 0;
                    }
                    if (maxColumn2 > width)
                    {
                        maxColumn2 = width;
                    }
                    double rStep = (r[maxIndex] - r[minIndex]) / (maxColumn - minColumn), gStep = (g[maxIndex] - g[minIndex]) / (maxColumn - minColumn), bStep = (b[maxIndex] - b[minIndex]) / (maxColumn - minColumn);
                    double rCrt = r[minIndex] + (minColumn2 - minColumn) * rStep, gCrt = g[minIndex] + (minColumn2 - minColumn) * gStep, bCrt = b[minIndex] + (minColumn2 - minColumn) * bStep;
                    for (int index2 = minColumn2; index2 < maxColumn2; index2++)
                    {
                        rCrt += rStep;
                        gCrt += gStep;
                        bCrt += bStep;
                        bytes[rOffset] = (byte)(rCrt * 255 + 0.5);
                        bytes[gOffset] = (byte)(gCrt * 255 + 0.5);
                        bytes[bOffset] = (byte)(bCrt * 255 + 0.5);
                        Buffer.BlockCopy(bytes, 0, objArray, (index * width + index2) * 4, 4);
                    }
                }
            }
        }
        #endregion
    }
}
