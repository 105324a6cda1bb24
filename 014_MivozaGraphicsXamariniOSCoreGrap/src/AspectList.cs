using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;


namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    class AspectList
	{
        
        internal const int queryPosition = 256;

        static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix transform)
        {
            PdfMatrix shadingMatrix = new PdfMatrix();

            var matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;

            if (matrixArray != null)
            {
                shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1),
                    matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3),
                    matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
            }

            PdfMatrix inverseMatrix = new PdfMatrix(transform);

            inverseMatrix.Invert();

            PdfMatrix inverseShadingMatrix = new PdfMatrix(shadingMatrix);

            inverseShadingMatrix.Invert();

            inverseMatrix.Multiply(inverseShadingMatrix, true);

            return inverseMatrix;
        }

        static bool IntersectEdge(int row, double x1, double y1, 
            double x2, double y2, ref double x)
        {
            if (y1 == y2)
            {
                return false;
            }

            if (y1 < y2)
            {
                if (row < y1 || row >= y2)
                {
                    return false;
                }
            }
            else
            {
                if (row < y2 || row >= y1)
                {
                    return false;
                }
            }

            x = x1 + (x2 - x1)*(row - y1)/
                                 (y2 - y1);

            return true;
        }

        internal static void UncheckEmulator(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, 
            int conversionMode)
        {
            PdfMatrix inverseMatrix = GetInverseShadingMatrix(shading, transform);

            if (inverseMatrix == null)
            {
                return;
            }

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (domain.Length < 4)
            {
                return;
            }

            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);

            var width = surface.Width;
            var height = surface.Height;
            var point = new double[2];
            double[] color;
            byte[] rgb = new byte[4];
            rgb[3] = (byte) alpha;

            int[][] bitmap = surface.Bitmap;

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double px = column;
                    double py = row;

                    inverseMatrix.TransformPoint(ref px, ref py);

                    if (px < xMin || px > xMax || py < yMin ||
                        py > yMax)
                    {
                        continue;
                    }

                    point[0] = px;
                    point[1] = py;
                    color = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
                    bitmap[row][column] =
                        (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                }
            }
        }

        internal static void UncheckEmulator(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha,
            int conversionMode)
        {
            PdfMatrix inverseMatrix = GetInverseShadingMatrix(shading, transform);

            if (inverseMatrix == null)
            {
                return;
            }

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (domain.Length < 4)
            {
                return;
            }

            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);

            var width = surface.Width;
            var height = surface.Height;
            double[] point = new double[2];
            double[] color;
            byte[] rgb = new byte[4];
            rgb[3] = (byte) alpha;

            byte[][] bitmap = surface.Bitmap;

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double px = column;
                    double py = row;

                    inverseMatrix.TransformPoint(ref px, ref py);

                    if (px < xMin || px > xMax || py < yMin ||
                        py > yMax)
                    {
                        continue;
                    }

                    point[0] = px;
                    point[1] = py;
                    color = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
                    Buffer.BlockCopy(rgb, 0, bitmap[row], column*4, 4);
                }
            }
        }

        internal static void PrintSolution(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, 
            int alpha, int conversionMode)
        {
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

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

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            var width = surface.Width;
            var height = surface.Height;
            double dx = x1 - x0;
            double dy = y1 - y0;
            double lengthSquared = dx*dx + dy*dy;
            PdfMatrix inverseMatrix = new PdfMatrix(transform);

            inverseMatrix.Invert();

            int[][] bitmap = surface.Bitmap;
            int alphaIndex = 3;
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            var sampleValue = new double[1];
            double[] color;
            byte[] colorTable = new byte[queryPosition*4];
            byte[] rgb = new byte[3];

            for (int sample = 0; sample < queryPosition; sample++)
            {
                sampleValue[0] = (t1 - t0)*sample/queryPosition + t0;
                color = shading.CalculateColor(sampleValue);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
                
                colorTable[4*sample + alphaIndex] = (byte) alpha;
                colorTable[4 * sample + redIndex] = rgb[0];
                colorTable[4 * sample + greenIndex] = rgb[1];
                colorTable[4 * sample + blueIndex] = rgb[2];
            }
            
            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double px = column;
                    double py = row;

                    inverseMatrix.TransformPoint(ref px, ref py);

                    var sampleIndex = (int)(((px - x0)*dx + (py - y0)*dy)/
                                      lengthSquared*255.0);

                    if (sampleIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        sampleIndex = 0;
                    }
                    else if (sampleIndex >= queryPosition)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        sampleIndex = 255;
                    }

                    Buffer.BlockCopy(colorTable, sampleIndex*4, bitmap[row], column*4, 4);
                }
            }
        }
        
        internal static void PrintSolution(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, 
            int alpha, int conversionMode)
        {
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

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

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            var width = surface.Width;
            var height = surface.Height;
            double dx = x1 - x0;
            double dy = y1 - y0;
            double lengthSquared = dx*dx + dy*dy;
            PdfMatrix inverseMatrix = new PdfMatrix(transform);
            inverseMatrix.Invert();

            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;

            byte[][] bitmap = surface.Bitmap;
            var sampleValue = new double[1];
            double[] color;
            byte[] colorTable = new byte[queryPosition*4];
            byte[] rgb = new byte[3];

            for (int sample = 0; sample < queryPosition; sample++)
            {
                sampleValue[0] = (t1 - t0)*sample/queryPosition + t0;
                color = shading.CalculateColor(sampleValue);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                colorTable[4*sample + alphaIndex] = (byte) alpha;
                colorTable[4*sample + redIndex] = rgb[0];
                colorTable[4*sample + greenIndex] = rgb[1];
                colorTable[4*sample + blueIndex] = rgb[2];
            }
            
            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double px = column;
                    double py = row;

                    inverseMatrix.TransformPoint(ref px, ref py);

                    var sampleIndex = (int)(((px - x0)*dx + (py - y0)*dy)/lengthSquared*
                                      255.0);

                    if (sampleIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        sampleIndex = 0;
                    }
                    else if (sampleIndex >= queryPosition)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        sampleIndex = 255;
                    }

                    Buffer.BlockCopy(colorTable, sampleIndex*4, bitmap[row], column*4, 4);
                }
            }
        }

        internal static void SearchNetwork(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, 
            int alpha, int conversionMode)
        {
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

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

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            var quadraticA = (x0 - x1)*(x0 - x1) + 
                         (y0 - y1)*
                         (y0 - y1) - (r0 - r1)*(r0 - r1);

            var width = surface.Width;
            var height = surface.Height;
            PdfMatrix inverseMatrix = new PdfMatrix(transform);
            inverseMatrix.Invert();
            bool endCircleInside = false;

            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1)*(x0 - x1) + 
                    (y0 - y1)*(y0 - y1)) < r0 - r1)
                {
                    endCircleInside = true;
                }
            }

            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;
            int[][] bitmap = surface.Bitmap;
            var sampleValue = new double[1];
            double[] color;
            byte[] colorTable = new byte[queryPosition*4];
            byte[] rgb = new byte[3];

            for (int sample = 0; sample < queryPosition; sample++)
            {
                sampleValue[0] = (t1 - t0)*sample/queryPosition + t0;
                color = shading.CalculateColor(sampleValue);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                colorTable[4 * sample + alphaIndex] = (byte)alpha;
                colorTable[4 * sample + redIndex] = rgb[0];
                colorTable[4 * sample + greenIndex] = rgb[1];
                colorTable[4 * sample + blueIndex] = rgb[2];
            }
            
            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double px = column;
                    double py = row;

                    inverseMatrix.TransformPoint(ref px, ref py);

                    var quadraticB = -2*((px - x0)*(x1 - x0) + (py - y0)*
                                      (y1 - y0) + r0*(r1 - r0));

                    var quadraticC = (px - x0)*(px - x0) + (py - y0)*
                                             (py - y0) - r0*r0;
                    double t;

                    if (quadraticA == 0)
                    {
                        t = -quadraticC/quadraticB;
                    }
                    else
                    {
                        double discriminant = quadraticB*quadraticB - 4*quadraticA*quadraticC;

                        if (discriminant < 0)
                        {
                            continue;
                        }

                        var discriminantRoot = Math.Sqrt(discriminant);
                        double lowerRoot, upperRoot;

                        if (quadraticA > 0)
                        {
                            lowerRoot = (-quadraticB - discriminantRoot)/(2*quadraticA);
                            upperRoot = (-quadraticB + discriminantRoot)/(2*quadraticA);
                        }
                        else
                        {
                            upperRoot = (-quadraticB - discriminantRoot)/(2*quadraticA);
                            lowerRoot = (-quadraticB + discriminantRoot)/(2*quadraticA);
                        }

                        if (endCircleInside)
                        {
                            if (lowerRoot >= 0 || shading.Extend[0])
                            {
                                t = lowerRoot;
                            }
                            else
                            {
                                t = upperRoot;
                            }
                        }
                        else if (upperRoot <= 1 || shading.Extend[1])
                        {
                            t = upperRoot;
                        }
                        else
                        {
                            t = lowerRoot;
                        }

                        if (r0 + t*(r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    var sampleIndex = (int)(t*255.0);

                    if (sampleIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        sampleIndex = 0;
                    }

                    if (sampleIndex >= queryPosition)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        sampleIndex = 255;
                    }

                    Buffer.BlockCopy(colorTable, sampleIndex*4, bitmap[row], column*4, 4);
                }
            }
        }
        
        internal static void SearchNetwork(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, 
            int alpha, int conversionMode)
        {
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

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

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null && domain.Length > 1)
            {
                t0 = domain.GetElementAsNumber(0);
                t1 = domain.GetElementAsNumber(1);
            }

            var quadraticA = (x0 - x1)*(x0 - x1) + 
                         (y0 - y1)*
                         (y0 - y1) - (r0 - r1)*(r0 - r1);

            var width = surface.Width;
            var height = surface.Height;

            PdfMatrix inverseMatrix = new PdfMatrix(transform);
            inverseMatrix.Invert();
            bool endCircleInside = false;

            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1)*(x0 - x1) + 
                    (y0 - y1)*(y0 - y1)) < r0 - r1)
                {
                    endCircleInside = true;
                }
            }

            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;

            byte[][] bitmap = surface.Bitmap;
            var sampleValue = new double[1];
            double[] color;
            byte[] colorTable = new byte[queryPosition*4];
            byte[] rgb = new byte[3];

            for (int sample = 0; sample < queryPosition; sample++)
            {
                sampleValue[0] = (t1 - t0)*sample/queryPosition + t0;
                color = shading.CalculateColor(sampleValue);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                colorTable[4*sample + alphaIndex] = (byte) alpha;
                colorTable[4*sample + redIndex] = rgb[0];
                colorTable[4*sample + greenIndex] = rgb[1];
                colorTable[4*sample + blueIndex] = rgb[2];
            }
            
            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double px = column;
                    double py = row;

                    inverseMatrix.TransformPoint(ref px, ref py);

                    var quadraticB = -2*((px - x0)*(x1 - x0) + (py - y0)*
                                      (y1 - y0) + r0*(r1 - r0));

                    var quadraticC = (px - x0)*(px - x0) + (py - y0)*
                                             (py - y0) - r0*r0;

                    double t;

                    if (quadraticA == 0)
                    {
                        t = -quadraticC/quadraticB;
                    }
                    else
                    {
                        double discriminant = quadraticB*quadraticB - 4*quadraticA*quadraticC;

                        if (discriminant < 0)
                        {
                            continue;
                        }

                        var discriminantRoot = Math.Sqrt(discriminant);
                        double lowerRoot, upperRoot;

                        if (quadraticA > 0)
                        {
                            lowerRoot = (-quadraticB - discriminantRoot)/(2*quadraticA);
                            upperRoot = (-quadraticB + discriminantRoot)/(2*quadraticA);
                        }
                        else
                        {
                            upperRoot = (-quadraticB - discriminantRoot)/(2*quadraticA);
                            lowerRoot = (-quadraticB + discriminantRoot)/(2*quadraticA);
                        }

                        if (endCircleInside)
                        {
                            if (lowerRoot >= 0 || shading.Extend[0])
                            {
                                t = lowerRoot;
                            }
                            else
                            {
                                t = upperRoot;
                            }
                        }
                        else if (upperRoot <= 1 || shading.Extend[1])
                        {
                            t = upperRoot;
                        }
                        else
                        {
                            t = lowerRoot;
                        }

                        if (r0 + t*(r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    var sampleIndex = (int)(t*255.0);

                    if (sampleIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        sampleIndex = 0;
                    }

                    if (sampleIndex >= queryPosition)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        sampleIndex = 255;
                    }

                    Buffer.BlockCopy(colorTable, sampleIndex*4, bitmap[row], column*4, 4);
                }
            }
        }

        internal static void UpdateMenuItem(GraphicShading shading, PdfStripRenderingSurface<int> surface, 
            PdfMatrix transform, int alpha, int conversionMode)
        {
            PaneToken paneToken = new PaneToken();

            if (!paneToken.CopyAssistant(shading))
            {
                return;
            }

            ControlLayout[] controlLayout = new ControlLayout[3] { new ControlLayout(), new ControlLayout(), new ControlLayout() };

            while (!paneToken.ProcessDockingPane)
            {
                ControlLayout linePoints = new ControlLayout();
                int mode = paneToken.AttachLine(linePoints, transform, conversionMode);

                if (mode == 0)
                {
                    controlLayout[0] = linePoints;

                    for (int i = 1; i < 3; i++)
                    {
                        paneToken.AttachLine(controlLayout[i], transform, conversionMode);
                    }
                }
                else
                {
                    if (mode == 1)
                    {
                        controlLayout[0] = controlLayout[1];
                    }

                    controlLayout[1] = controlLayout[2];
                    controlLayout[2] = linePoints;
                }

                FillTriangle(surface, alpha, controlLayout);
            }
        }

        internal static void UpdateMenuItem(GraphicShading shading, PdfStripRenderingSurface<byte> surface, 
            PdfMatrix transform, int alpha, int conversionMode)
        {
            PaneToken paneToken = new PaneToken();

            if (!paneToken.CopyAssistant(shading))
            {
                return;
            }

            ControlLayout[] controlLayout = new ControlLayout[3] { new ControlLayout(), new ControlLayout(), new ControlLayout() };

            while (!paneToken.ProcessDockingPane)
            {
                ControlLayout linePoints = new ControlLayout();
                int mode = paneToken.AttachLine(linePoints, transform, conversionMode);

                if (mode == 0)
                {
                    controlLayout[0] = linePoints;

                    for (int i = 1; i < 3; i++)
                    {
                        paneToken.AttachLine(controlLayout[i], transform, conversionMode);
                    }
                }
                else
                {
                    if (mode == 1)
                    {
                        controlLayout[0] = controlLayout[1];
                    }

                    controlLayout[1] = controlLayout[2];
                    controlLayout[2] = linePoints;
                }

                FillTriangle(surface, alpha, controlLayout);
            }
        }

        internal static void RemoveSymbol(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, 
            int alpha, int conversionMode)
        {
            double verticesPerRowValue = shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);

            if (!(verticesPerRowValue >= 2) || verticesPerRowValue > int.MaxValue / 2)
            {
                return;
            }

            int verticesPerRow = (int)verticesPerRowValue;

            PaneToken paneToken = new PaneToken();

            if (!paneToken.CopyAssistant(shading))
            {
                return;
            }

            ControlLayout[] controlLayout = new ControlLayout[verticesPerRow * 2];

            for (int i = 0; i < controlLayout.Length; i++)
            {
                controlLayout[i] = new ControlLayout();
            }

            if (!paneToken.InsertContext(controlLayout, 0, verticesPerRow, transform, conversionMode))
            {
                return;
            }

            int startOffset = 0;

            while (true)
            {
                int rowFrom = startOffset * verticesPerRow;
                int rowTo = (1 - startOffset) * verticesPerRow;

                if (!paneToken.InsertContext(controlLayout, rowTo, verticesPerRow, transform, conversionMode))
                {
                    return;
                }

                ControlLayout[] controlLayoutArray = new ControlLayout[3];

                for (int i = 1; i < verticesPerRow; i++)
                {
                    controlLayoutArray[0] = controlLayout[rowFrom + i];
                    controlLayoutArray[1] = controlLayout[rowTo + i - 1];
                    controlLayoutArray[2] = controlLayout[rowFrom + i - 1];

                    FillTriangle(surface, alpha, controlLayoutArray);
                    controlLayoutArray[2] = controlLayout[rowTo + i];
                    FillTriangle(surface, alpha, controlLayoutArray);
                }

                startOffset = 1 - startOffset;
            }
        }

        internal static void RemoveSymbol(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, 
            int alpha, int conversionMode)
        {
            double verticesPerRowValue = shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);

            if (!(verticesPerRowValue >= 2) || verticesPerRowValue > int.MaxValue / 2)
            {
                return;
            }

            int verticesPerRow = (int)verticesPerRowValue;

            PaneToken paneToken = new PaneToken();

            if (!paneToken.CopyAssistant(shading))
            {
                return;
            }

            ControlLayout[] controlLayout = new ControlLayout[verticesPerRow*2];

            for (int i = 0; i < controlLayout.Length; i++)
            {
                controlLayout[i] = new ControlLayout();
            }

            if (!paneToken.InsertContext(controlLayout, 0, verticesPerRow, transform, conversionMode))
            {
                return;
            }

            int startOffset = 0;

            while (true)
            {
                int rowFrom = startOffset*verticesPerRow;
                int rowTo = (1 - startOffset)*verticesPerRow;

                if (!paneToken.InsertContext(controlLayout, rowTo, verticesPerRow, transform, conversionMode))
                {
                    return;
                }

                ControlLayout[] controlLayoutArray = new ControlLayout[3];

                for (int i = 1; i < verticesPerRow; i++)
                {
                    controlLayoutArray[0] = controlLayout[rowFrom + i];
                    controlLayoutArray[1] = controlLayout[rowTo + i - 1];
                    controlLayoutArray[2] = controlLayout[rowFrom + i - 1];

                    FillTriangle(surface, alpha, controlLayoutArray);
                    controlLayoutArray[2] = controlLayout[rowTo + i];
                    FillTriangle(surface, alpha, controlLayoutArray);
                }

                startOffset = 1 - startOffset;
            }
        }

        static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, ControlLayout[] vertices)
        {
            double minY = vertices[0].lastFont;
            double maxY = vertices[0].lastFont;

            for (int vertex = 1; vertex < 3; vertex++)
            {
                if (minY > vertices[vertex].lastFont)
                {
                    minY = vertices[vertex].lastFont;
                }

                if (maxY < vertices[vertex].lastFont)
                {
                    maxY = vertices[vertex].lastFont;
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

            var width = surface.Width;
            var height = surface.Height;
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];
            pixel[3] = (byte) alpha;

            if (lastRow >= height)
            {
                lastRow = height - 1;
            }

            for (int row = firstRow; row <= lastRow; row++)
            {
                int intersections = 0;

                for (int edge = 0; edge < 3; edge++)
                {
                    ControlLayout start = vertices[edge];
                    ControlLayout end = vertices[(edge + 1) % 3];

                    if (IntersectEdge(row, start.queryPosition,
                        start.lastFont, end.queryPosition, end.lastFont,
                        ref edgeX[intersections]))
                    {
                        edgeRed[intersections] = start.activeSyncObject +
                                                             (end.activeSyncObject - start.activeSyncObject)*
                                                             (row - start.lastFont)/
                                                             (end.lastFont - start.lastFont);
                        edgeGreen[intersections] = start.previousGenerator +
                                                                   (end.previousGenerator -
                                                                    start.previousGenerator)*
                                                                   (row - start.lastFont)/
                                                                   (end.lastFont - start.lastFont);
                        edgeBlue[intersections] = start.firstHandler +
                                                         (end.firstHandler - start.firstHandler)*
                                                         (row - start.lastFont)/
                                                         (end.lastFont - start.lastFont);
                        intersections++;
                    }
                }

                if (intersections != 2)
                {
                    continue;
                }

                int spanStart;
                int spanEnd;
                int left;
                int right;

                if (edgeX[0] < edgeX[1])
                {
                    spanStart = (int)Math.Floor(edgeX[0]);
                    spanEnd = (int)Math.Ceiling(edgeX[1]);
                    left = 0;
                    right = 1;
                }
                else
                {
                    spanStart = (int)Math.Floor(edgeX[1]);
                    spanEnd = (int)Math.Ceiling(edgeX[0]);
                    left = 1;
                    right = 0;
                }

                int firstColumn = spanStart;
                int lastColumn = spanEnd;

                if (firstColumn < 0)
                {
                    firstColumn = 0;
                }

                if (lastColumn > width)
                {
                    lastColumn = width;
                }

                double redStep = (edgeRed[right] - edgeRed[left])/
                                                 (spanEnd - spanStart);

                double greenStep =
                    (edgeGreen[right] - edgeGreen[left])/
                    (spanEnd - spanStart);
                double blueStep = (edgeBlue[right] - edgeBlue[left])/
                            (spanEnd - spanStart);
                double red = edgeRed[left] + (firstColumn - spanStart)*redStep;
                double green = edgeGreen[left] + (firstColumn - spanStart)*greenStep;
                double blue = edgeBlue[left] + (firstColumn - spanStart)*blueStep;

                for (int column = firstColumn; column < lastColumn; column++)
                {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;
                    pixel[2] = (byte) (red*255.0 + 0.5);
                    pixel[1] = (byte) (green*255.0 + 0.5);
                    pixel[0] = (byte) (blue*255.0 + 0.5);
                    Buffer.BlockCopy(pixel, 0, surface.Bitmap[row], column*4, 4);
                }
            }
        }

        static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, ControlLayout[] vertices)
        {
            double minY = vertices[0].lastFont;
            double maxY = vertices[0].lastFont;

            for (int vertex = 1; vertex < 3; vertex++)
            {
                if (minY > vertices[vertex].lastFont)
                {
                    minY = vertices[vertex].lastFont;
                }

                if (maxY < vertices[vertex].lastFont)
                {
                    maxY = vertices[vertex].lastFont;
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

            var width = surface.Width;
            var height = surface.Height;
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];
            pixel[3] = (byte) alpha;

            if (lastRow >= height)
            {
                lastRow = height - 1;
            }

            for (int row = firstRow; row <= lastRow; row++)
            {
                int intersections = 0;

                for (int edge = 0; edge < 3; edge++)
                {
                    ControlLayout start = vertices[edge];
                    ControlLayout end = vertices[(edge + 1) % 3];

                    if (IntersectEdge(row, start.queryPosition,
                        start.lastFont, end.queryPosition, end.lastFont,
                        ref edgeX[intersections]))
                    {
                        edgeRed[intersections] = start.activeSyncObject +
                                                             (end.activeSyncObject - start.activeSyncObject)*
                                                             (row - start.lastFont)/
                                                             (end.lastFont - start.lastFont);
                        edgeGreen[intersections] = start.previousGenerator +
                                                                   (end.previousGenerator -
                                                                    start.previousGenerator)*
                                                                   (row - start.lastFont)/
                                                                   (end.lastFont - start.lastFont);
                        edgeBlue[intersections] = start.firstHandler +
                                                         (end.firstHandler - start.firstHandler)*
                                                         (row - start.lastFont)/
                                                         (end.lastFont - start.lastFont);
                        intersections++;
                    }
                }

                if (intersections != 2)
                {
                    continue;
                }

                int spanStart;
                int spanEnd;
                int left;
                int right;

                if (edgeX[0] < edgeX[1])
                {
                    spanStart = (int)Math.Floor(edgeX[0]);
                    spanEnd = (int)Math.Ceiling(edgeX[1]);
                    left = 0;
                    right = 1;
                }
                else
                {
                    spanStart = (int)Math.Floor(edgeX[1]);
                    spanEnd = (int)Math.Ceiling(edgeX[0]);
                    left = 1;
                    right = 0;
                }

                int firstColumn = spanStart;
                int lastColumn = spanEnd;

                if (firstColumn < 0)
                {
                    firstColumn = 0;
                }

                if (lastColumn > width)
                {
                    lastColumn = width;
                }

                double redStep = (edgeRed[right] - edgeRed[left])/
                                                 (spanEnd - spanStart);

                double greenStep =
                    (edgeGreen[right] - edgeGreen[left])/
                    (spanEnd - spanStart);
                double blueStep = (edgeBlue[right] - edgeBlue[left])/
                            (spanEnd - spanStart);
                double red = edgeRed[left] + (firstColumn - spanStart)*redStep;
                double green = edgeGreen[left] + (firstColumn - spanStart)*greenStep;
                double blue = edgeBlue[left] + (firstColumn - spanStart)*blueStep;

                for (int column = firstColumn; column < lastColumn; column++)
                {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;
                    pixel[0] = (byte) (red*255.0 + 0.5);
                    pixel[1] = (byte) (green*255.0 + 0.5);
                    pixel[2] = (byte) (blue*255.0 + 0.5);
                    Buffer.BlockCopy(pixel, 0, surface.Bitmap[row], column*4, 4);
                }
            }
        }
    
        internal static void UncheckEmulator(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, 
            int alpha, int conversionMode)
        {
            PdfMatrix inverseMatrix = GetInverseShadingMatrix(shading, transform);

            if (inverseMatrix == null)
            {
                return;
            }

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (domain.Length < 4)
            {
                return;
            }

            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);
            var width = surface.Width;
            var height = surface.Height;
            var point = new double[2];
            double[] color;
            byte[] rgb = new byte[4];
            rgb[3] = (byte) alpha;

            var intSurface = surface as PdfIntRenderingSurface;

            if (intSurface != null)
            {
                int[] intBitmap = intSurface.Bitmap;

                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double px = column;
                        double py = row;

                        inverseMatrix.TransformPoint(ref px, ref py);

                        if (px < xMin || px > xMax || py < yMin ||
                            py > yMax)
                        {
                            continue;
                        }

                        point[0] = px;
                        point[1] = py;
                        color = shading.CalculateColor(point);
                        shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
                        intBitmap[row*width + column] = (alpha << 24) + (rgb[0] << 16) +
                                                           (rgb[1] << 8) + rgb[2];
                    }
                }
            }
            else
            {
                var byteSurface = surface as PdfByteRenderingSurface;

                if (byteSurface != null)
                {
                    var byteBitmap = byteSurface.Bitmap;

                    for (int row = 0; row < height; row++)
                    {
                        for (int column = 0; column < width; column++)
                        {
                            double px = column;
                            double py = row;

                            inverseMatrix.TransformPoint(ref px, ref py);

                            if (px < xMin || px > xMax || py < yMin ||
                                py > yMax)
                            {
                                continue;
                            }

                            point[0] = px;
                            point[1] = py;
                            color = shading.CalculateColor(point);
                            shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
                            Buffer.BlockCopy(rgb, 0, byteBitmap, (row*width + column)*4, 4);
                        }
                    }
                }
            }
        }

        internal static void PrintSolution(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, 
            int alpha, int conversionMode)
        {
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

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

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            var width = surface.Width;
            var height = surface.Height;
            double dx = x1 - x0;
            double dy = y1 - y0;
            double lengthSquared = dx*dx + dy*dy;
            PdfMatrix inverseMatrix = new PdfMatrix(transform);
            inverseMatrix.Invert();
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
                var sampleValue = new double[1];
                double[] color;
                byte[] colorTable = new byte[queryPosition*4];
                byte[] rgb = new byte[3];

                for (int sample = 0; sample < queryPosition; sample++)
                {
                    sampleValue[0] = (t1 - t0)*sample/queryPosition + t0;
                    color = shading.CalculateColor(sampleValue);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
                    colorTable[4*sample + alphaIndex] = (byte) alpha;
                    colorTable[4*sample + redIndex] = rgb[0];
                    colorTable[4*sample + greenIndex] = rgb[1];
                    colorTable[4*sample + blueIndex] = rgb[2];
                }
                
                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double px = column;
                        double py = row;

                        inverseMatrix.TransformPoint(ref px, ref py);

                        var sampleIndex = (int)(((px - x0)*dx + (py - y0)*dy)/lengthSquared*
                                          255.0);

                        if (sampleIndex < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }

                            sampleIndex = 0;
                        }
                        else if (sampleIndex >= queryPosition)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }

                            sampleIndex = 255;
                        }

                        Buffer.BlockCopy(colorTable, sampleIndex*4, bitmap, (row*width + column)*4, 4);
                    }
                }
            }
        }

        internal static void SearchNetwork(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, 
            int alpha, int conversionMode)
        {
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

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

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            var quadraticA = (x0 - x1)*(x0 - x1) + 
                (y0 - y1)*(y0 - y1) - 
                (r0 - r1)*(r0 - r1);

            var width = surface.Width;
            var height = surface.Height;
            PdfMatrix inverseMatrix = new PdfMatrix(transform);
            inverseMatrix.Invert();
            bool endCircleInside = false;

            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    endCircleInside = true;
                }
            }

            Array bitmap = null;

            int redIndex = 0, greenIndex = 0, blueIndex = 0, alphaIndex = 0;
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
                var sampleValue = new double[1];
                double[] color;
                byte[] colorTable = new byte[queryPosition*4];
                byte[] rgb = new byte[3];

                for (int sample = 0; sample < queryPosition; sample++)
                {
                    sampleValue[0] = (t1 - t0)*sample/queryPosition + t0;
                    color = shading.CalculateColor(sampleValue);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
                    colorTable[4*sample + alphaIndex] = (byte) alpha;
                    colorTable[4 * sample + redIndex] = rgb[0];
                    colorTable[4 * sample + greenIndex] = rgb[1];
                    colorTable[4 * sample + blueIndex] = rgb[2];
                }
                
                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double px = column;
                        double py = row;

                        inverseMatrix.TransformPoint(ref px, ref py);

                        var quadraticB = -2*((px - x0)*(x1 - x0) + (py - y0)*
                                          (y1 - y0) + r0*(r1 - r0));

                        var quadraticC = (px - x0)*(px - x0) + (py - y0)*
                                         (py - y0) - r0*r0;

                        double t;

                        if (quadraticA == 0)
                        {
                            t = -quadraticC/quadraticB;
                        }
                        else
                        {
                            double discriminant = quadraticB*quadraticB - 4*quadraticA*quadraticC;

                            if (discriminant < 0)
                            {
                                continue;
                            }

                            var discriminantRoot = Math.Sqrt(discriminant);
                            double lowerRoot, upperRoot;

                            if (quadraticA > 0)
                            {
                                lowerRoot = (-quadraticB - discriminantRoot)/(2*quadraticA);
                                upperRoot = (-quadraticB + discriminantRoot)/(2*quadraticA);
                            }
                            else
                            {
                                upperRoot = (-quadraticB - discriminantRoot)/(2*quadraticA);
                                lowerRoot = (-quadraticB + discriminantRoot)/(2*quadraticA);
                            }

                            if (endCircleInside)
                            {
                                if (lowerRoot >= 0 || shading.Extend[0])
                                {
                                    t = lowerRoot;
                                }
                                else
                                {
                                    t = upperRoot;
                                }
                            }
                            else if (upperRoot <= 1 || shading.Extend[1])
                            {
                                t = upperRoot;
                            }
                            else
                            {
                                t = lowerRoot;
                            }

                            if (r0 + t*(r1 - r0) < 0)
                            {
                                continue;
                            }
                        }

                        var sampleIndex = (int)(t*255.0);

                        if (sampleIndex < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }

                            sampleIndex = 0;
                        }

                        if (sampleIndex >= queryPosition)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }

                            sampleIndex = 255;
                        }

                        Buffer.BlockCopy(colorTable, sampleIndex*4, bitmap, (row*width + column)*4, 4);
                    }
                }                
            }
        }

        internal static void UpdateMenuItem(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, 
            int alpha, int conversionMode)
        {
            PaneToken paneToken = new PaneToken();

            if (!paneToken.CopyAssistant(shading))
            {
                return;
            }

            ControlLayout[] controlLayout = new ControlLayout[3] { new ControlLayout(), new ControlLayout(), new ControlLayout() };

            while (!paneToken.ProcessDockingPane)
            {
                ControlLayout linePoints = new ControlLayout();
                int mode = paneToken.AttachLine(linePoints, transform, conversionMode);

                if (mode == 0)
                {
                    controlLayout[0] = linePoints;

                    for (int i = 1; i < 3; i++)
                    {
                        paneToken.AttachLine(controlLayout[i], transform, conversionMode);
                    }
                }
                else
                {
                    if (mode == 1)
                    {
                        controlLayout[0] = controlLayout[1];
                    }

                    controlLayout[1] = controlLayout[2];
                    controlLayout[2] = linePoints;
                }

                FillTriangle(surface, alpha, controlLayout);
            }
        }

        internal static void RemoveSymbol(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, 
            int alpha, int conversionMode)
        {
            double verticesPerRowValue = shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);

            if (!(verticesPerRowValue >= 2) || verticesPerRowValue > int.MaxValue / 2)
            {
                return;
            }

            int verticesPerRow = (int)verticesPerRowValue;

            PaneToken paneToken = new PaneToken();

            if (!paneToken.CopyAssistant(shading))
            {
                return;
            }

            ControlLayout[] controlLayout = new ControlLayout[verticesPerRow*2];

            for (int i = 0; i < controlLayout.Length; i++)
            {
                controlLayout[i] = new ControlLayout();
            }

            if (!paneToken.InsertContext(controlLayout, 0, verticesPerRow, transform, conversionMode))
            {
                return;
            }

            int startOffset = 0;

            while (true)
            {
                int rowFrom = startOffset * verticesPerRow;
                int rowTo = (1 - startOffset) * verticesPerRow;

                if (!paneToken.InsertContext(controlLayout, rowTo, verticesPerRow, transform, conversionMode))
                {
                    return;
                }

                ControlLayout[] controlLayoutArray = new ControlLayout[3];

                for (int i = 1; i < verticesPerRow; i++)
                {
                    controlLayoutArray[0] = controlLayout[rowFrom + i];
                    controlLayoutArray[1] = controlLayout[rowTo + i - 1];
                    controlLayoutArray[2] = controlLayout[rowFrom + i - 1];

                    FillTriangle(surface, alpha, controlLayoutArray);
                    controlLayoutArray[2] = controlLayout[rowTo + i];
                    FillTriangle(surface, alpha, controlLayoutArray);
                }

                startOffset = 1 - startOffset;
            }
        }

        static void FillTriangle(PdfRenderingSurface surface, int alpha, ControlLayout[] vertices)
        {
            double minY = vertices[0].lastFont;
            double maxY = vertices[0].lastFont;

            for (int vertex = 1; vertex < 3; vertex++)
            {
                if (minY > vertices[vertex].lastFont)
                {
                    minY = vertices[vertex].lastFont;
                }

                if (maxY < vertices[vertex].lastFont)
                {
                    maxY = vertices[vertex].lastFont;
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

            var width = surface.Width;
            var height = surface.Height;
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

            pixel[alphaIndex] = (byte) alpha;

            if (lastRow >= height)
            {
                lastRow = height - 1;
            }

            for (int row = firstRow; row <= lastRow; row++)
            {
                int intersections = 0;

                for (int edge = 0; edge < 3; edge++)
                {
                    ControlLayout start = vertices[edge];
                    ControlLayout end = vertices[(edge + 1) % 3];

                    if (IntersectEdge(row, start.queryPosition,
                        start.lastFont, end.queryPosition, end.lastFont,
                        ref edgeX[intersections]))
                    {
                        edgeRed[intersections] = start.activeSyncObject +
                                                             (end.activeSyncObject - start.activeSyncObject)*
                                                             (row - start.lastFont)/
                                                             (end.lastFont - start.lastFont);
                        edgeGreen[intersections] = start.previousGenerator +
                                                                   (end.previousGenerator -
                                                                    start.previousGenerator)*
                                                                   (row - start.lastFont)/
                                                                   (end.lastFont - start.lastFont);
                        edgeBlue[intersections] = start.firstHandler +
                                                         (end.firstHandler - start.firstHandler)*
                                                         (row - start.lastFont)/
                                                         (end.lastFont - start.lastFont);
                        intersections++;
                    }
                }

                if (intersections != 2)
                {
                    continue;
                }

                int spanStart;
                int spanEnd;
                int left;
                int right;

                if (edgeX[0] < edgeX[1])
                {
                    spanStart = (int)Math.Floor(edgeX[0]);
                    spanEnd = (int)Math.Ceiling(edgeX[1]);
                    left = 0;
                    right = 1;
                }
                else
                {
                    spanStart = (int)Math.Floor(edgeX[1]);
                    spanEnd = (int)Math.Ceiling(edgeX[0]);
                    left = 1;
                    right = 0;
                }

                int firstColumn = spanStart;
                int lastColumn = spanEnd;

                if (firstColumn < 0)
                {
                    firstColumn = 0;
                }

                if (lastColumn > width)
                {
                    lastColumn = width;
                }

                double redStep = (edgeRed[right] - edgeRed[left])/
                                                 (spanEnd - spanStart);

                double greenStep =
                    (edgeGreen[right] - edgeGreen[left])/
                    (spanEnd - spanStart);
                double blueStep = (edgeBlue[right] - edgeBlue[left])/
                            (spanEnd - spanStart);
                double red = edgeRed[left] + (firstColumn - spanStart)*redStep;
                double green = edgeGreen[left] + (firstColumn - spanStart)*greenStep;
                double blue = edgeBlue[left] + (firstColumn - spanStart)*blueStep;

                for (int column = firstColumn; column < lastColumn; column++)
                {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;
                    pixel[redIndex] = (byte) (red*255.0 + 0.5);
                    pixel[greenIndex] = (byte) (green*255.0 + 0.5);
                    pixel[blueIndex] = (byte) (blue*255.0 + 0.5);
                    Buffer.BlockCopy(pixel, 0, bitmap, (row*width + column)*4, 4);
                }
            }
        }
    }
}
