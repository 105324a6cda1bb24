using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    class ClientSettings
    {
        internal const int optionsDisposed = 256;
        public ClientSettings()
        {
        }

        private static PdfMatrix GetShadingSpaceMatrix(GraphicShading shading, PdfMatrix transform)
        {
            var shadingMatrix = new PdfMatrix();
            var matrixArray = shading.CosShading[Core.PdfNames.Matrix]
                as Core.Cos.PdfCosArray;
            if (matrixArray != null)
            {
                shadingMatrix = new PdfMatrix(
                    matrixArray.GetElementAsNumber(0),
                    matrixArray.GetElementAsNumber(1),
                    matrixArray.GetElementAsNumber(2),
                    matrixArray.GetElementAsNumber(3),
                    matrixArray.GetElementAsNumber(4),
                    matrixArray.GetElementAsNumber(5));
            }
            var result = new PdfMatrix(transform);
            result.Invert();
            var inverseShadingMatrix = new PdfMatrix(shadingMatrix);
            inverseShadingMatrix.Invert();
            result.Multiply(inverseShadingMatrix, true);
            return result;
        }

        private static bool IntersectEdge(int scanLine, double x0, double y0, double x1, double y1, ref double x)
        {
            if (y0 == y1)
            {
                return false;
            }
            if (y0 < y1)
            {
                if (scanLine < y0 || scanLine > y1)
                {
                    return false;
                }
            }
            else
            {
                if (scanLine < y1 || scanLine > y0)
                {
                    return false;
                }
            }

            x = x0 + (x1 - x0) * (scanLine - y0)/(y1 - y0);
            return true;
        }

        internal static void PrintStore(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorConversion)
        {
            var inverseMatrix = GetShadingSpaceMatrix(shading, matrix);
            if (inverseMatrix == null)
            {
                return;
            }
            var domain = shading.CosShading[Core.PdfNames.Domain]
                as Core.Cos.PdfCosArray;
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
            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;
            int[][] bitmap = surface.Bitmap;
            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;
                    inverseMatrix.TransformPoint(ref x, ref y);
                    if (x < xMin || x > xMax)
                    {
                        continue;
                    }
                    if (y < yMin || y > yMax)
                    {
                        continue;
                    }
                    point[0] = x;
                    point[1] = y;
                    color = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorConversion);
                    bitmap[row][column] =
                        (alpha << 24)
                        + (rgba[0] << 16)
                        + (rgba[1] << 8)
                        + rgba[2];
                }
            }
        }

        internal static void PrintStore(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorConversion)
        {
            var inverseMatrix = GetShadingSpaceMatrix(shading, matrix);
            if (inverseMatrix == null)
            {
                return;
            }
            var domain = shading.CosShading[Core.PdfNames.Domain]
                as Core.Cos.PdfCosArray;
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
            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;
            var bitmap = surface.Bitmap;
            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;
                    inverseMatrix.TransformPoint(ref x, ref y);
                    if (x < xMin || x > xMax)
                    {
                        continue;
                    }
                    if (y < yMin || y > yMax)
                    {
                        continue;
                    }
                    point[0] = x;
                    point[1] = y;
                    color = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorConversion);
                    Buffer.BlockCopy(rgba, 0, bitmap[row], column * 4, 4);
                }
            }
        }

        internal static void Attach(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorConversion)
        {
            var coords = shading.CosShading[Core.PdfNames.Coords]
                as Core.Cos.PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }
            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);
            double d0 = 0;
            double d1 = 1;
            var domain = shading.CosShading[Core.PdfNames.Domain]
                as Core.Cos.PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                d0 = domain.GetElementAsNumber(0);
                d1 = domain.GetElementAsNumber(1);
            }
            int width = surface.Width;
            int height = surface.Height;
            double vx = x1 - x0;
            double vy = y1 - y0;
            double len = vx * vx + vy * vy;
            var inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();
            int[][] bitmap = surface.Bitmap;
            const int indexA = 3;
            const int indexR = 2;
            const int indexG = 1;
            const int indexB = 0;
            double[] functionInput = new double[1];
            double[] color;
            byte[] colorTable = new byte[4 * ClientSettings.optionsDisposed];
            byte[] rgb = new byte[3];
            for (int i = 0; i < ClientSettings.optionsDisposed; i++)
            {
                functionInput[0] = ((d1 - d0) * i / 256) + d0;
                color = shading.CalculateColor(functionInput);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorConversion);
                colorTable[4 * i + indexA] = (byte)alpha;
                colorTable[4 * i + indexR] = rgb[0];
                colorTable[4 * i + indexG] = rgb[1];
                colorTable[4 * i + indexB] = rgb[2];
            }
            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;
                    inverseMatrix.TransformPoint(ref x, ref y);
                    int index = (int)(((x - x0) * vx + (y - y0) * vy) / len * 255);
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        index = 0;
                    }
                    else if (index >= ClientSettings.optionsDisposed)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        index = 255;
                    }
                    Buffer.BlockCopy(colorTable, index * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        internal static void Attach(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorConversion)
        {
            var coords = shading.CosShading[Core.PdfNames.Coords]
                as Core.Cos.PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }
            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);
            double d0 = 0;
            double d1 = 1;
            var domain = shading.CosShading[Core.PdfNames.Domain]
                as Core.Cos.PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    d0 = domain.GetElementAsNumber(0);
                    d1 = domain.GetElementAsNumber(1);
                }
            }
            int width = surface.Width;
            int height = surface.Height;
            double vx = x1 - x0;
            double vy = y1 - y0;
            double len = vx * vx + vy * vy;
            var inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();
            const int indexR = 0;
            const int indexG = 1;
            const int indexB = 2;
            const int indexA = 3;
            byte[][] bitmap = surface.Bitmap;
            double[] functionInput = new double[1];
            double[] color;
            byte[] colorTable = new byte[4 * ClientSettings.optionsDisposed];
            byte[] rgb = new byte[3];
            for (int i = 0; i < ClientSettings.optionsDisposed; i++)
            {
                functionInput[0] = ((d1 - d0) * i / 256) + d0;
                color = shading.CalculateColor(functionInput);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorConversion);
                colorTable[4 * i + indexA] = (byte)alpha;
                colorTable[4 * i + indexR] = rgb[0];
                colorTable[4 * i + indexG] = rgb[1];
                colorTable[4 * i + indexB] = rgb[2];
            }
            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;
                    inverseMatrix.TransformPoint(ref x, ref y);
                    int index = (int)(((x - x0) * vx + (y - y0) * vy) / len * 255);
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        index = 0;
                    }
                    else if (index >= ClientSettings.optionsDisposed)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        index = 255;
                    }
                    Buffer.BlockCopy(colorTable, index * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        internal static void UpdateOptions(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorConversion)
        {
            var coords = shading.CosShading[Core.PdfNames.Coords]
                as Core.Cos.PdfCosArray;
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

            double d0 = 0;
            double d1 = 1;
            var domain = shading.CosShading[Core.PdfNames.Domain] as Core.Cos.PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    d0 = domain.GetElementAsNumber(0);
                    d1 = domain.GetElementAsNumber(1);
                }
            }

            double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;
            var inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();
            bool b_Swap = false;
            if (r0 > r1)
            {
                if ((int)System.Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    b_Swap = true;
                }
            }
            const int indexA = 3;
            const int indexR = 2;
            const int indexG = 1;
            const int indexB = 0;
            int[][] bitmap = surface.Bitmap;
            double[] functionInput = new double[1];
            double[] color;
            byte[] colorTable = new byte[4 * ClientSettings.optionsDisposed];
            byte[] rgb = new byte[3];
            for (int i = 0; i < ClientSettings.optionsDisposed; i++)
            {
                functionInput[0] = ((d1 - d0) * i / 256) + d0;
                color = shading.CalculateColor(functionInput);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorConversion);
                colorTable[4 * i + indexA] = (byte)alpha;
                colorTable[4 * i + indexR] = rgb[0];
                colorTable[4 * i + indexG] = rgb[1];
                colorTable[4 * i + indexB] = rgb[2];
            }
            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double px = column;
                    double py = row;
                    inverseMatrix.TransformPoint(ref px, ref py);

                    double b = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double c = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;

                    double t;
                    int index;
                    if (a == 0)
                    {
                        t = -c / b;
                    }
                    else
                    {
                        double discriminant = b * b - 4 * a * c;
                        if (discriminant < 0)
                        {
                            continue;
                        }
                        double root = System.Math.Sqrt(discriminant);
                        double t0, t1;
                        if (a > 0)
                        {
                            t0 = (-b - root) / (2 * a);
                            t1 = (-b + root) / (2 * a);
                        }
                        else
                        {
                            t1 = (-b - root) / (2 * a);
                            t0 = (-b + root) / (2 * a);
                        }
                        if (b_Swap)
                        {
                            if (t0 >= 0 || shading.Extend[0])
                            {
                                t = t0;
                            }
                            else
                            {
                                t = t1;
                            }
                        }
                        else
                        {
                            if (t1 <= 1 || shading.Extend[1])
                            {
                                t = t1;
                            }
                            else
                            {
                                t = t0;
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
                    if (index >= ClientSettings.optionsDisposed)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        index = 255;
                    }
                    Buffer.BlockCopy(colorTable, index * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        internal static void UpdateOptions(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorConversion)
        {
            var coords = shading.CosShading[Core.PdfNames.Coords]
                as Core.Cos.PdfCosArray;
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

            double d0 = 0;
            double d1 = 1;
            var domain = shading.CosShading[Core.PdfNames.Domain]
                as Core.Cos.PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    d0 = domain.GetElementAsNumber(0);
                    d1 = domain.GetElementAsNumber(1);
                }
            }

            double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;
            var inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();
            bool b_Swap = false;
            if (r0 > r1)
            {
                if ((int)System.Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    b_Swap = true;
                }
            }
            const int indexR = 0;
            const int indexG = 1;
            const int indexB = 2;
            const int indexA = 3;
            byte[][] bitmap = surface.Bitmap;
            double[] functionInput = new double[1];
            double[] color;
            byte[] colorTable = new byte[4 * ClientSettings.optionsDisposed];
            byte[] rgb = new byte[3];
            for (int i = 0; i < ClientSettings.optionsDisposed; i++)
            {
                functionInput[0] = ((d1 - d0) * i / 256) + d0;
                color = shading.CalculateColor(functionInput);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorConversion);
                colorTable[4 * i + indexA] = (byte)alpha;
                colorTable[4 * i + indexR] = rgb[0];
                colorTable[4 * i + indexG] = rgb[1];
                colorTable[4 * i + indexB] = rgb[2];
            }
            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double px = column;
                    double py = row;
                    inverseMatrix.TransformPoint(ref px, ref py);
                    double b = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double c = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;
                    double t;
                    int index;
                    if (a == 0)
                    {
                        t = -c / b;
                    }
                    else
                    {
                        double discriminant = b * b - 4 * a * c;
                        if (discriminant < 0)
                        {
                            continue;
                        }
                        double root = System.Math.Sqrt(discriminant);
                        double t0, t1;
                        if (a > 0)
                        {
                            t0 = (-b - root) / (2 * a);
                            t1 = (-b + root) / (2 * a);
                        }
                        else
                        {
                            t1 = (-b - root) / (2 * a);
                            t0 = (-b + root) / (2 * a);
                        }
                        if (b_Swap)
                        {
                            if (t0 >= 0 || shading.Extend[0])
                            {
                                t = t0;
                            }
                            else
                            {
                                t = t1;
                            }
                        }
                        else
                        {
                            if (t1 <= 1 || shading.Extend[1])
                            {
                                t = t1;
                            }
                            else
                            {
                                t = t0;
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
                    if (index >= ClientSettings.optionsDisposed)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        index = 255;
                    }
                    Buffer.BlockCopy(colorTable, index * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        internal static void SelectProcess(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorConversion)
        {
            var reader = new ProjectManager();
            if (!reader.UncheckAddin(shading))
            {
                return;
            }
            VectorEventArgs[] triangle = { new VectorEventArgs(), new VectorEventArgs(), new VectorEventArgs() };
            while (!reader.UpdateEditor)
            {
                var vertex = new VectorEventArgs();
                int edgeFlag = reader.PublishDomain(vertex, matrix, colorConversion);
                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        reader.PublishDomain(triangle[i], matrix, colorConversion);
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
                ClientSettings.FillTriangle(surface, alpha, triangle);
            }
        }

        internal static void SelectProcess(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorConversion)
        {
            var reader = new ProjectManager();
            if (!reader.UncheckAddin(shading))
            {
                return;
            }
            VectorEventArgs[] triangle = { new VectorEventArgs(), new VectorEventArgs(), new VectorEventArgs() };
            while (!reader.UpdateEditor)
            {
                var vertex = new VectorEventArgs();
                int edgeFlag = reader.PublishDomain(vertex, matrix, colorConversion);
                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        reader.PublishDomain(triangle[i], matrix, colorConversion);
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
                ClientSettings.FillTriangle(surface, alpha, triangle);
            }
        }

        internal static void SplitAspect(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorConversion)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(Core.PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }
            var reader = new ProjectManager();
            if (!reader.UncheckAddin(shading))
            {
                return;
            }
            VectorEventArgs[] vertices = new VectorEventArgs[verticesPerRow * 2];
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new VectorEventArgs();
            }
            if (!reader.UnregisterAction(vertices, 0, verticesPerRow, matrix, colorConversion))
            {
                return;
            }
            int currentRow = 0;
            while(true)
            {
                int previousStart = currentRow * verticesPerRow;
                int nextStart = (1 - currentRow) * verticesPerRow;
                if (!reader.UnregisterAction(vertices, nextStart, verticesPerRow, matrix, colorConversion))
                {
                    return;
                }
                var triangle = new VectorEventArgs[3];
                for (int i = 1; i < verticesPerRow; i++)
                {
                    triangle[0] = vertices[previousStart + i];
                    triangle[1] = vertices[nextStart + i - 1];
                    triangle[2] = vertices[previousStart + i - 1];
                    ClientSettings.FillTriangle(surface, alpha, triangle);
                    triangle[2] = vertices[nextStart + i];
                    ClientSettings.FillTriangle(surface, alpha, triangle);
                }
                currentRow = 1 - currentRow;
            }
        }

        internal static void SplitAspect(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorConversion)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(Core.PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }
            var reader = new ProjectManager();
            if (!reader.UncheckAddin(shading))
            {
                return;
            }
            VectorEventArgs[] vertices = new VectorEventArgs[verticesPerRow * 2];
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new VectorEventArgs();
            }
            if (!reader.UnregisterAction(vertices, 0, verticesPerRow, matrix, colorConversion))
            {
                return;
            }
            int currentRow = 0;
            while (true)
            {
                int previousStart = currentRow * verticesPerRow;
                int nextStart = (1 - currentRow) * verticesPerRow;
                if (!reader.UnregisterAction(vertices, nextStart, verticesPerRow, matrix, colorConversion))
                {
                    return;
                }
                var triangle = new VectorEventArgs[3];
                for (int i = 1; i < verticesPerRow; i++)
                {
                    triangle[0] = vertices[previousStart + i];
                    triangle[1] = vertices[nextStart + i - 1];
                    triangle[2] = vertices[previousStart + i - 1];
                    ClientSettings.FillTriangle(surface, alpha, triangle);
                    triangle[2] = vertices[nextStart + i];
                    ClientSettings.FillTriangle(surface, alpha, triangle);
                }
                currentRow = 1 - currentRow;
            }
        }

		private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, VectorEventArgs[] triangle)
		{
			double minY = triangle[0].nextOptions;
			double maxY = triangle[0].nextOptions;

			for (int i = 1; i < 3; i++)
			{
				if (minY > triangle[i].nextOptions)
				{
					minY = triangle[i].nextOptions;
				}
				if (maxY < triangle[i].nextOptions)
				{
					maxY = triangle[i].nextOptions;
				}
			}
			if (minY == maxY)
			{
				return;
			}
			int firstRow = (int)System.Math.Floor(minY);
			int lastRow = (int)System.Math.Ceiling(maxY);
			if (firstRow < 0)
			{
				firstRow = 0;
			}
			int width = surface.Width;
			int height = surface.Height;

			var pixel = new byte[4] { 0, 0, 0, 0 };

			const int indexR = 2;
			const int indexG = 1;
			const int indexB = 0;
			const int indexA = 3;
			pixel[indexA] = (byte)alpha;

			var edgeX = new double[3];
			var edgeRed = new double[3];
			var edgeGreen = new double[3];
			var edgeBlue = new double[3];

			var bitmap = surface.Bitmap;

			if (lastRow >= height)
			{
				lastRow = height - 1;
			}
			for (int row = firstRow; row <= lastRow; row++)
			{
				int count = 0;
				for (int edge = 0; edge < 3; edge++)
				{
					var start = triangle[edge];
					var end = triangle[(edge + 1) % 3];
					if (ClientSettings.IntersectEdge(row,
						start.optionsDisposed,
						start.nextOptions,
						end.optionsDisposed,
						end.nextOptions,
						ref edgeX[count]))
					{
						edgeRed[count] = start.pathMap + (end.pathMap - start.pathMap) * (row - start.nextOptions) / (end.nextOptions - start.nextOptions);
						edgeGreen[count] = start.sessionCollection + (end.sessionCollection - start.sessionCollection) * (row - start.nextOptions) / (end.nextOptions - start.nextOptions);
						edgeBlue[count] = start.captionList + (end.captionList - start.captionList) * (row - start.nextOptions) / (end.nextOptions - start.nextOptions);
						count++;
					}
				}
				if (count == 2)
				{
					int left;
					int right;
					int leftIndex;
					int rightIndex;
					if (edgeX[0] < edgeX[1])
					{
						left = (int)System.Math.Floor(edgeX[0]);
						right = (int)System.Math.Ceiling(edgeX[1]);
						leftIndex = 0;
						rightIndex = 1;
					}
					else
					{
						left = (int)System.Math.Floor(edgeX[1]);
						right = (int)System.Math.Ceiling(edgeX[0]);
						leftIndex = 1;
						rightIndex = 0;
					}
					int startColumn = left;
					int endColumn = right;
					if (startColumn < 0)
					{
						startColumn = 0;
					}
					if (endColumn > width)
					{
						endColumn = width;
					}
					double stepRed = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (right - left);
					double stepGreen = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (right - left);
					double stepBlue = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (right - left);
					double red = edgeRed[leftIndex] + (startColumn - left) * stepRed;
					double green = edgeGreen[leftIndex] + (startColumn - left) * stepGreen;
					double blue = edgeBlue[leftIndex] + (startColumn - left) * stepBlue;
					for (int column = startColumn; column < endColumn; column++)
					{
						red += stepRed;
						green += stepGreen;
						blue += stepBlue;
						pixel[indexR] = (byte)((red) * 255 + 0.5);
						pixel[indexG] = (byte)((green) * 255 + 0.5);
						pixel[indexB] = (byte)((blue) * 255 + 0.5);
						Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
					}
				}
			}
		}

		private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, VectorEventArgs[] triangle)
		{
			double minY = triangle[0].nextOptions;
			double maxY = triangle[0].nextOptions;

			for (int i = 1; i < 3; i++)
			{
				if (minY > triangle[i].nextOptions)
				{
					minY = triangle[i].nextOptions;
				}
				if (maxY < triangle[i].nextOptions)
				{
					maxY = triangle[i].nextOptions;
				}
			}
			if (minY == maxY)
			{
				return;
			}
			int firstRow = (int)System.Math.Floor(minY);
			int lastRow = (int)System.Math.Ceiling(maxY);
			if (firstRow < 0)
			{
				firstRow = 0;
			}
			int width = surface.Width;
			int height = surface.Height;

			var pixel = new byte[4] { 0, 0, 0, 0 };

			const int indexR = 0;
			const int indexG = 1;
			const int indexB = 2;
			const int indexA = 3;
			pixel[indexA] = (byte)alpha;
			var edgeX = new double[3];
			var edgeRed = new double[3];
			var edgeGreen = new double[3];
			var edgeBlue = new double[3];

			var bitmap = surface.Bitmap;

			if (lastRow >= height)
			{
				lastRow = height - 1;
			}
			for (int row = firstRow; row <= lastRow; row++)
			{
				int count = 0;
				for (int edge = 0; edge < 3; edge++)
				{
					var start = triangle[edge];
					var end = triangle[(edge + 1) % 3];
					if (ClientSettings.IntersectEdge(row,
						start.optionsDisposed,
						start.nextOptions,
						end.optionsDisposed,
						end.nextOptions,
						ref edgeX[count]))
					{
						edgeRed[count] = start.pathMap + (end.pathMap - start.pathMap) * (row - start.nextOptions) / (end.nextOptions - start.nextOptions);
						edgeGreen[count] = start.sessionCollection + (end.sessionCollection - start.sessionCollection) * (row - start.nextOptions) / (end.nextOptions - start.nextOptions);
						edgeBlue[count] = start.captionList + (end.captionList - start.captionList) * (row - start.nextOptions) / (end.nextOptions - start.nextOptions);
						count++;
					}
				}
				if (count == 2)
				{
					int left;
					int right;
					int leftIndex;
					int rightIndex;
					if (edgeX[0] < edgeX[1])
					{
						left = (int)System.Math.Floor(edgeX[0]);
						right = (int)System.Math.Ceiling(edgeX[1]);
						leftIndex = 0;
						rightIndex = 1;
					}
					else
					{
						left = (int)System.Math.Floor(edgeX[1]);
						right = (int)System.Math.Ceiling(edgeX[0]);
						leftIndex = 1;
						rightIndex = 0;
					}
					int startColumn = left;
					int endColumn = right;
					if (startColumn < 0)
					{
						startColumn = 0;
					}
					if (endColumn > width)
					{
						endColumn = width;
					}
					double stepRed = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (right - left);
					double stepGreen = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (right - left);
					double stepBlue = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (right - left);
					double red = edgeRed[leftIndex] + (startColumn - left) * stepRed;
					double green = edgeGreen[leftIndex] + (startColumn - left) * stepGreen;
					double blue = edgeBlue[leftIndex] + (startColumn - left) * stepBlue;
					for (int column = startColumn; column < endColumn; column++)
					{
						red += stepRed;
						green += stepGreen;
						blue += stepBlue;
						pixel[indexR] = (byte)((red) * 255 + 0.5);
						pixel[indexG] = (byte)((green) * 255 + 0.5);
						pixel[indexB] = (byte)((blue) * 255 + 0.5);
						Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
					}
				}
			}
		}



		internal static void PrintStore(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorConversion)
		{
			var inverseMatrix = ClientSettings.GetShadingSpaceMatrix(shading, matrix);
			if (inverseMatrix == null)
			{
				return;
			}
			var domain = shading.CosShading[Core.PdfNames.Domain]
				as Core.Cos.PdfCosArray;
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
			byte[] rgba = new byte[4];
			rgba[3] = (byte)alpha;
			var pdfIntRenderingSurface = surface as PdfIntRenderingSurface;
			if (pdfIntRenderingSurface != null)
			{
				int[] bitmap = pdfIntRenderingSurface.Bitmap;
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = column;
						double y = row;
						inverseMatrix.TransformPoint(ref x, ref y);
						if (x < xMin || x > xMax)
						{
							continue;
						}
						if (y < yMin || y > yMax)
						{
							continue;
						}
						point[0] = x;
						point[1] = y;
						color = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorConversion);
						bitmap[row * width + column] =
							(alpha << 24)
							+ (rgba[0] << 16)
							+ (rgba[1] << 8)
							+ rgba[2];
					}
				}
				return;
			}
			var pdfByteRenderingSurface = surface as PdfByteRenderingSurface;
			if (pdfByteRenderingSurface != null)
			{
				byte[] bitmap = pdfByteRenderingSurface.Bitmap;
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = column;
						double y = row;
						inverseMatrix.TransformPoint(ref x, ref y);
						if (x < xMin || x > xMax)
						{
							continue;
						}
						if (y < yMin || y > yMax)
						{
							continue;
						}
						point[0] = x;
						point[1] = y;
						color = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorConversion);
						Buffer.BlockCopy(rgba, 0, bitmap, (row * width + column) * 4, 4);
					}
				}
			}
		}




		internal static void Attach(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorConversion)
		{
			var coords = shading.CosShading[Core.PdfNames.Coords]
				as Core.Cos.PdfCosArray;
			if (coords == null || coords.Length < 4)
			{
				return;
			}
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			double d0 = 0;
			double d1 = 1;
			var domain = shading.CosShading[Core.PdfNames.Domain]
				as Core.Cos.PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				d0 = domain.GetElementAsNumber(0);
				d1 = domain.GetElementAsNumber(1);
			}
			int width = surface.Width;
			int height = surface.Height;
			double vx = x1 - x0;
			double vy = y1 - y0;
			double len = vx * vx + vy * vy;
			var inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();

			Array bitmap = null;
			int indexR = 0;
			int indexG = 0;
			int indexB = 0;
			int indexA = 0;

			var pdfIntRenderingSurface = surface as PdfIntRenderingSurface;
			if (pdfIntRenderingSurface != null)
			{
				bitmap = pdfIntRenderingSurface.Bitmap;
				indexA = 3;
				indexR = 2;
				indexG = 1;
				indexB = 0;
			}
			else
			{
				var pdfByteRenderingSurface = surface as PdfByteRenderingSurface;
				if (pdfByteRenderingSurface != null)
				{
					indexR = 0;
					indexG = 1;
					indexB = 2;
					indexA = 3;
					bitmap = pdfByteRenderingSurface.Bitmap;
				}
			}
			if (bitmap != null)
			{
				double[] functionInput = new double[1];
				double[] color;
				byte[] colorTable = new byte[4 * ClientSettings.optionsDisposed];
				byte[] rgb = new byte[3];
				for (int i = 0; i < ClientSettings.optionsDisposed; i++)
				{
					functionInput[0] = ((d1 - d0) * i / 256) + d0;
					color = shading.CalculateColor(functionInput);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorConversion);
					colorTable[4 * i + indexA] = (byte)alpha;
					colorTable[4 * i + indexR] = rgb[0];
					colorTable[4 * i + indexG] = rgb[1];
					colorTable[4 * i + indexB] = rgb[2];
				}
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = column;
						double y = row;
						inverseMatrix.TransformPoint(ref x, ref y);
						int index = (int)(((x - x0) * vx + (y - y0) * vy) / len * 255);
						if (index < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}
							index = 0;
						}
						else if (index >= ClientSettings.optionsDisposed)
						{
							if (!shading.Extend[1])
							{
								continue;
							}
							index = 255;
						}
						Buffer.BlockCopy(colorTable, index * 4, bitmap, (row * width + column) * 4, 4);
					}
				}
			}
		}

		internal static void UpdateOptions(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorConversion)
		{
			var coords = shading.CosShading[Core.PdfNames.Coords]
				as Core.Cos.PdfCosArray;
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

			double d0 = 0;
			double d1 = 1;
			var domain = shading.CosShading[Core.PdfNames.Domain] as Core.Cos.PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					d0 = domain.GetElementAsNumber(0);
					d1 = domain.GetElementAsNumber(1);
				}
			}

			double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;
			var inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();
			bool b_Swap = false;
			if (r0 > r1)
			{
				if ((int)System.Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
				{
					b_Swap = true;
				}
			}

			Array bitmap = null;
			int indexR = 0;
			int indexG = 0;
			int indexB = 0;
			int indexA = 0;

			var pdfIntRenderingSurface = surface as PdfIntRenderingSurface;
			if (pdfIntRenderingSurface != null)
			{
				bitmap = pdfIntRenderingSurface.Bitmap;
				indexA = 3;
				indexR = 2;
				indexG = 1;
				indexB = 0;
			}
			else
			{
				var pdfByteRenderingSurface = surface as PdfByteRenderingSurface;
				if (pdfByteRenderingSurface != null)
				{
					indexR = 0;
					indexG = 1;
					indexB = 2;
					indexA = 3;
					bitmap = pdfByteRenderingSurface.Bitmap;
				}
			}
			if (bitmap != null)
			{
				double[] functionInput = new double[1];
				double[] color;
				byte[] colorTable = new byte[4 * ClientSettings.optionsDisposed];
				byte[] rgb = new byte[3];
				for (int i = 0; i < ClientSettings.optionsDisposed; i++)
				{
					functionInput[0] = ((d1 - d0) * i / 256) + d0;
					color = shading.CalculateColor(functionInput);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorConversion);
					colorTable[4 * i + indexA] = (byte)alpha;
					colorTable[4 * i + indexR] = rgb[0];
					colorTable[4 * i + indexG] = rgb[1];
					colorTable[4 * i + indexB] = rgb[2];
				}
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double px = column;
						double py = row;
						inverseMatrix.TransformPoint(ref px, ref py);

						double b = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
						double c = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;

						double t;
						int index;
						if (a == 0)
						{
							t = -c / b;
						}
						else
						{
							double discriminant = b * b - 4 * a * c;
							if (discriminant < 0)
							{
								continue;
							}
							double root = System.Math.Sqrt(discriminant);
							double t0, t1;
							if (a > 0)
							{
								t0 = (-b - root) / (2 * a);
								t1 = (-b + root) / (2 * a);
							}
							else
							{
								t1 = (-b - root) / (2 * a);
								t0 = (-b + root) / (2 * a);
							}
							if (b_Swap)
							{
								if (t0 >= 0 || shading.Extend[0])
								{
									t = t0;
								}
								else
								{
									t = t1;
								}
							}
							else
							{
								if (t1 <= 1 || shading.Extend[1])
								{
									t = t1;
								}
								else
								{
									t = t0;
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
						if (index >= ClientSettings.optionsDisposed)
						{
							if (!shading.Extend[1])
							{
								continue;
							}
							index = 255;
						}
						Buffer.BlockCopy(colorTable, index * 4, bitmap, (row * width + column) * 4, 4);
					}
				}
			}

		}



		internal static void SelectProcess(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorConversion)
		{
			var reader = new ProjectManager();
			if (!reader.UncheckAddin(shading))
			{
				return;
			}
			VectorEventArgs[] triangle = { new VectorEventArgs(), new VectorEventArgs(), new VectorEventArgs() };
			while (!reader.UpdateEditor)
			{
				var vertex = new VectorEventArgs();
				int edgeFlag = reader.PublishDomain(vertex, matrix, colorConversion);
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
					{
						reader.PublishDomain(triangle[i], matrix, colorConversion);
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
				ClientSettings.FillTriangle(surface, alpha, triangle);
			}
		}

		internal static void SplitAspect(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorConversion)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(Core.PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
			{
				return;
			}
			var reader = new ProjectManager();
			if (!reader.UncheckAddin(shading))
			{
				return;
			}
			VectorEventArgs[] vertices = new VectorEventArgs[verticesPerRow * 2];
			for (int i = 0; i < vertices.Length; i++)
			{
				vertices[i] = new VectorEventArgs();
			}
			if (!reader.UnregisterAction(vertices, 0, verticesPerRow, matrix, colorConversion))
			{
				return;
			}
			int currentRow = 0;
			while (true)
			{
				int previousStart = currentRow * verticesPerRow;
				int nextStart = (1 - currentRow) * verticesPerRow;
				if (!reader.UnregisterAction(vertices, nextStart, verticesPerRow, matrix, colorConversion))
				{
					return;
				}
				var triangle = new VectorEventArgs[3];
				for (int i = 1; i < verticesPerRow; i++)
				{
					triangle[0] = vertices[previousStart + i];
					triangle[1] = vertices[nextStart + i - 1];
					triangle[2] = vertices[previousStart + i - 1];
					ClientSettings.FillTriangle(surface, alpha, triangle);
					triangle[2] = vertices[nextStart + i];
					ClientSettings.FillTriangle(surface, alpha, triangle);
				}
				currentRow = 1 - currentRow;
			}
		}


		private static void FillTriangle(PdfRenderingSurface surface, int alpha, VectorEventArgs[] triangle)
		{
			double minY = triangle[0].nextOptions;
			double maxY = triangle[0].nextOptions;

			for (int i = 1; i < 3; i++)
			{
				if (minY > triangle[i].nextOptions)
				{
					minY = triangle[i].nextOptions;
				}
				if (maxY < triangle[i].nextOptions)
				{
					maxY = triangle[i].nextOptions;
				}
			}
			if (minY == maxY)
			{
				return;
			}
			int firstRow = (int)System.Math.Floor(minY);
			int lastRow = (int)System.Math.Ceiling(maxY);
			if (firstRow < 0)
			{
				firstRow = 0;
			}
			int width = surface.Width;
			int height = surface.Height;

			var pixel = new byte[4] { 0, 0, 0, 0 };
			var edgeX = new double[3];
			var edgeRed = new double[3];
			var edgeGreen = new double[3];
			var edgeBlue = new double[3];

			Array bitmap = null;
			int indexR = 0;
			int indexG = 0;
			int indexB = 0;
			int indexA = 0;

			var pdfIntRenderingSurface = surface as PdfIntRenderingSurface;
			if (pdfIntRenderingSurface != null)
			{
				bitmap = pdfIntRenderingSurface.Bitmap;
				indexA = 3;
				indexR = 2;
				indexG = 1;
				indexB = 0;
			}
			else
			{
				var pdfByteRenderingSurface = surface as PdfByteRenderingSurface;
				if (pdfByteRenderingSurface != null)
				{
					indexR = 0;
					indexG = 1;
					indexB = 2;
					indexA = 3;
					bitmap = pdfByteRenderingSurface.Bitmap;
				}
			}
			pixel[indexA] = (byte)alpha;

			if (lastRow >= height)
			{
				lastRow = height - 1;
			}
			for (int row = firstRow; row <= lastRow; row++)
			{
				int count = 0;
				for (int edge = 0; edge < 3; edge++)
				{
					var start = triangle[edge];
					var end = triangle[(edge + 1) % 3];
					if (ClientSettings.IntersectEdge(row,
						start.optionsDisposed,
						start.nextOptions,
						end.optionsDisposed,
						end.nextOptions,
						ref edgeX[count]))
					{
						edgeRed[count] = start.pathMap + (end.pathMap - start.pathMap) * (row - start.nextOptions) / (end.nextOptions - start.nextOptions);
						edgeGreen[count] = start.sessionCollection + (end.sessionCollection - start.sessionCollection) * (row - start.nextOptions) / (end.nextOptions - start.nextOptions);
						edgeBlue[count] = start.captionList + (end.captionList - start.captionList) * (row - start.nextOptions) / (end.nextOptions - start.nextOptions);
						count++;
					}
				}
				if (count == 2)
				{
					int left;
					int right;
					int leftIndex;
					int rightIndex;
					if (edgeX[0] < edgeX[1])
					{
						left = (int)System.Math.Floor(edgeX[0]);
						right = (int)System.Math.Ceiling(edgeX[1]);
						leftIndex = 0;
						rightIndex = 1;
					}
					else
					{
						left = (int)System.Math.Floor(edgeX[1]);
						right = (int)System.Math.Ceiling(edgeX[0]);
						leftIndex = 1;
						rightIndex = 0;
					}
					int startColumn = left;
					int endColumn = right;
					if (startColumn < 0)
					{
						startColumn = 0;
					}
					if (endColumn > width)
					{
						endColumn = width;
					}
					double stepRed = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (right - left);
					double stepGreen = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (right - left);
					double stepBlue = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (right - left);
					double red = edgeRed[leftIndex] + (startColumn - left) * stepRed;
					double green = edgeGreen[leftIndex] + (startColumn - left) * stepGreen;
					double blue = edgeBlue[leftIndex] + (startColumn - left) * stepBlue;
					for (int column = startColumn; column < endColumn; column++)
					{
						red += stepRed;
						green += stepGreen;
						blue += stepBlue;
						pixel[indexR] = (byte)((red) * 255 + 0.5);
						pixel[indexG] = (byte)((green) * 255 + 0.5);
						pixel[indexB] = (byte)((blue) * 255 + 0.5);
						Buffer.BlockCopy(pixel, 0, bitmap, (row * width + column) * 4, 4);
					}
				}
			}
		}


	}
}
