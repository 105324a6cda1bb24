using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	internal class OutlineConverter
	{
		#region Methods

		internal const int ColorTableSize = 256;

		static PdfMatrix GetInverseShadingTransform(GraphicShading shading, PdfMatrix pageMatrix)
		{

			PdfMatrix matrix = new PdfMatrix();
			var matrixArr = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
			if (matrixArr != null)
			{
				matrix = new PdfMatrix(
					matrixArr.GetElementAsNumber(0),
					matrixArr.GetElementAsNumber(1),
					matrixArr.GetElementAsNumber(2),
					matrixArr.GetElementAsNumber(3),
					matrixArr.GetElementAsNumber(4),
					matrixArr.GetElementAsNumber(5)
					);
			}


			var transform = new PdfMatrix(pageMatrix);
			transform.Invert();

			var newMatrix = new PdfMatrix(matrix);
			newMatrix.Invert();
			transform.Multiply(newMatrix, true);

			return transform;
		}

		static bool IntersectEdge(int y, double x0, double y0, double x1, double y1, ref double x)
		{
			if (y0 == y1)
			{
				return false;
			}
			else if (y0 < y1)
			{
				if (y < y0 || y >= y1)
				{
					return false;
				}
			}
			else if (y < y1 || y >= y0)
			{
				return false;
			}

			x = x0 + (x1 - x0) * (y - y0) / (y1 - y0);
			return true;
		}

		internal static void DrawFunctionShading(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix pageMatrix, int alpha, int options)
		{

			PdfMatrix transform = GetInverseShadingTransform(shading, pageMatrix);
			if (transform == null)
			{
				return;
			}

			var domainArr = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			if (domainArr.Length < 4)
			{
				return;
			}

			double dMinX = domainArr.GetElementAsNumber(0);
			double dMaxX = domainArr.GetElementAsNumber(1);
			double dMinY = domainArr.GetElementAsNumber(2);
			double dMaxY = domainArr.GetElementAsNumber(3);

			int bmpWidth = surface.Width;
			int bmpHeight = surface.Height;
			double[] point = new double[2];
			double[] color;

			var rgb = new byte[4];
			rgb[3] = (byte)alpha;

			var bitmap = surface.Bitmap;

			for (int y = 0; y < bmpHeight; y++)
			{
				for (int x = 0; x < bmpWidth; x++)
				{

					double sx = x;
					double sy = y;

					transform.TransformPoint(ref sx, ref sy);

					if (sx < dMinX || sx > dMaxX || sy < dMinY || sy > dMaxY)
					{
						continue;
					}

					point[0] = sx;
					point[1] = sy;

					color = shading.CalculateColor(point);

					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, options);

					bitmap[y][x] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
				}
			}
		}
		internal static void DrawFunctionShading(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix pageMatrix, int alpha, int options)
		{

			PdfMatrix transform = GetInverseShadingTransform(shading, pageMatrix);
			if (transform == null)
			{
				return;
			}

			var domainArr = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			if (domainArr.Length < 4)
			{
				return;
			}

			double dMinX = domainArr.GetElementAsNumber(0);
			double dMaxX = domainArr.GetElementAsNumber(1);
			double dMinY = domainArr.GetElementAsNumber(2);
			double dMaxY = domainArr.GetElementAsNumber(3);

			int bmpWidth = surface.Width;
			int bmpHeight = surface.Height;
			double[] point = new double[2];
			double[] color;

			var rgb = new byte[4];
			rgb[3] = (byte)alpha;

			var bitmap = surface.Bitmap;

			for (int y = 0; y < bmpHeight; y++)
			{
				for (int x = 0; x < bmpWidth; x++)
				{

					double sx = x;
					double sy = y;

					transform.TransformPoint(ref sx, ref sy);

					if (sx < dMinX || sx > dMaxX || sy < dMinY || sy > dMaxY)
					{
						continue;
					}

					point[0] = sx;
					point[1] = sy;

					color = shading.CalculateColor(point);

					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, options);

					Buffer.BlockCopy(rgb, 0, bitmap[y], x * 4, 4);

				}
			}
		}

		internal static void DrawAxialShading(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix pageMatrix, int alpha, int options)
		{

			var coordsArr = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coordsArr == null || coordsArr.Length < 4)
			{
				return;
			}

			var x0 = coordsArr.GetElementAsNumber(0);
			var y0 = coordsArr.GetElementAsNumber(1);
			var x1 = coordsArr.GetElementAsNumber(2);
			var y1 = coordsArr.GetElementAsNumber(3);
			double fMinX = 0.0;
			double fMaxX = 1.0;

			var domainArr = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domainArr != null)
			{
				if (domainArr.Length > 1)
				{
					fMinX = domainArr.GetElementAsNumber(0);
					fMaxX = domainArr.GetElementAsNumber(1);
				}
			}

			int bmpWidth = surface.Width;
			int bmpHeight = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double dyx = dx * dx + dy * dy;
			var inverted = new PdfMatrix(pageMatrix);
			inverted.Invert();
			var bitmap = surface.Bitmap;
			int alphaOffset = 3;
			int redOffset = 2;
			int greenOffset = 1;
			int blueOffset = 0;
			double[] currentColor = new double[1];
			double[] rgbArr;
			var colorBuffer = new byte[256 * 4];
			var rgb = new byte[3];
			for (int i = 0; i < ColorTableSize; i++)
			{
				currentColor[0] = (fMaxX - fMinX) * i / 256d + fMinX;
				rgbArr = shading.CalculateColor(currentColor);
				shading.ColorSpace.ConvertToRgb(rgbArr, 0, rgb, 0, options);
				colorBuffer[i * 4 + alphaOffset] = (byte)alpha;
				colorBuffer[i * 4 + redOffset] = rgb[0];
				colorBuffer[i * 4 + greenOffset] = rgb[1];
				colorBuffer[i * 4 + blueOffset] = rgb[2];
			}

			for (int y = 0; y < bmpHeight; y++)
			{
				for (int x = 0; x < bmpWidth; x++)
				{
					double lx = x;
					double ly = y;
					inverted.TransformPoint(ref lx, ref ly);

					int point = (int)(((lx - x0) * dx + (ly - y0) * dy) / dyx * 255);

					if (point < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						point = 0;
					}
					else if (point >= ColorTableSize)
					{
						if (!shading.Extend[1])
						{
							continue;
						}

						point = 255;
					}

					Buffer.BlockCopy(colorBuffer, point * 4, bitmap[y], x * 4, 4);


				}
			}
		}
		internal static void DrawAxialShading(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix pageMatrix, int alpha, int options)
		{

			var coordsArr = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coordsArr == null || coordsArr.Length < 4)
			{
				return;
			}

			var x0 = coordsArr.GetElementAsNumber(0);
			var y0 = coordsArr.GetElementAsNumber(1);
			var x1 = coordsArr.GetElementAsNumber(2);
			var y1 = coordsArr.GetElementAsNumber(3);
			double fMinX = 0.0;
			double fMaxX = 1.0;

			var domainArr = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domainArr != null)
			{
				if (domainArr.Length > 1)
				{
					fMinX = domainArr.GetElementAsNumber(0);
					fMaxX = domainArr.GetElementAsNumber(1);
				}
			}

			int bmpWidth = surface.Width;
			int bmpHeight = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double dyx = dx * dx + dy * dy;
			var inverted = new PdfMatrix(pageMatrix);
			inverted.Invert();

			var redOffset = 0;
			var greenOffset = 1;
			var blueOffset = 2;
			var alphaOffset = 3;

			var bitmap = surface.Bitmap;

			double[] currentColor = new double[1];
			double[] rgbArr;
			var colorBuffer = new byte[256 * 4];
			var rgb = new byte[3];
			for (int i = 0; i < ColorTableSize; i++)
			{
				currentColor[0] = (fMaxX - fMinX) * i / 256d + fMinX;
				rgbArr = shading.CalculateColor(currentColor);
				shading.ColorSpace.ConvertToRgb(rgbArr, 0, rgb, 0, options);
				colorBuffer[i * 4 + alphaOffset] = (byte)alpha;
				colorBuffer[i * 4 + redOffset] = rgb[0];
				colorBuffer[i * 4 + greenOffset] = rgb[1];
				colorBuffer[i * 4 + blueOffset] = rgb[2];
			}

			for (int y = 0; y < bmpHeight; y++)
			{
				for (int x = 0; x < bmpWidth; x++)
				{

					double lx = x;
					double ly = y;
					inverted.TransformPoint(ref lx, ref ly);

					int point = (int)(((lx - x0) * dx + (ly - y0) * dy) / dyx * 255);

					if (point < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						point = 0;
					}
					else if (point >= ColorTableSize)
					{
						if (!shading.Extend[1])
						{
							continue;
						}

						point = 255;
					}

					Buffer.BlockCopy(colorBuffer, point * 4, bitmap[y], x * 4, 4);

				}
			}

		}

		internal static void DrawRadialShading(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix pageMatrix, int alpha, int options)
		{

			var coordsArr = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coordsArr == null || coordsArr.Length < 6)
			{
				return;
			}

			var x0 = coordsArr.GetElementAsNumber(0);
			var y0 = coordsArr.GetElementAsNumber(1);
			var r0 = coordsArr.GetElementAsNumber(2);
			var x1 = coordsArr.GetElementAsNumber(3);
			var y1 = coordsArr.GetElementAsNumber(4);
			var r1 = coordsArr.GetElementAsNumber(5);
			double fMinX = 0.0;
			double fMaxX = 1.0;

			var domainArr = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domainArr != null)
			{
				if (domainArr.Length > 1)
				{
					fMinX = domainArr.GetElementAsNumber(0);
					fMaxX = domainArr.GetElementAsNumber(1);
				}
			}

			double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

			int bmpWidth = surface.Width;
			int bmpHeight = surface.Height;
			var inverted = new PdfMatrix(pageMatrix);
			inverted.Invert();
			bool f = false;

			if (r0 > r1)
			{
				if (Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
				{
					f = true;
				}
			}

			var redOffset = 2;
			var greenOffset = 1;
			var blueOffset = 0;
			var alphaOffset = 3;

			var bitmap = surface.Bitmap;

			double[] currentColor = new double[1];
			double[] rgbArr;
			var colorBuffer = new byte[256 * 4];
			var rgb = new byte[3];
			for (int i = 0; i < ColorTableSize; i++)
			{
				currentColor[0] = (fMaxX - fMinX) * i / 256d + fMinX;
				rgbArr = shading.CalculateColor(currentColor);
				shading.ColorSpace.ConvertToRgb(rgbArr, 0, rgb, 0, options);
				colorBuffer[i * 4 + alphaOffset] = (byte)alpha;
				colorBuffer[i * 4 + redOffset] = rgb[0];
				colorBuffer[i * 4 + greenOffset] = rgb[1];
				colorBuffer[i * 4 + blueOffset] = rgb[2];
			}

			for (int y = 0; y < bmpHeight; y++)
			{
				for (int x = 0; x < bmpWidth; x++)
				{
					double sx = x;
					double sy = y;
					inverted.TransformPoint(ref sx, ref sy);

					double b = -2 * ((sx - x0) * (x1 - x0) + (sy - y0) * (y1 - y0) + r0 * (r1 - r0));
					double c = (sx - x0) * (sx - x0) + (sy - y0) * (sy - y0) - r0 * r0;
					double point;

					if (a == 0)
					{
						point = -c / b;
					}
					else
					{
						double s = b * b - 4 * a * c;
						if (s < 0) { continue; }
						double squareS = Math.Sqrt(s);

						double t0;
						double t1;

						if (a > 0)
						{
							t0 = (-b - squareS) / (2 * a);
							t1 = (-b + squareS) / (2 * a);
						}
						else
						{
							t1 = (-b - squareS) / (2 * a);
							t0 = (-b + squareS) / (2 * a);
						}

						if (f)
						{
							if (t0 >= 0 || shading.Extend[0])
							{
								point = t0;
							}
							else
							{
								point = t1;
							}
						}
						else
						{
							if (t1 <= 1 || shading.Extend[1])
							{
								point = t1;
							}
							else
							{
								point = t0;
							}
						}

						if (r0 + point * (r1 - r0) < 0) { continue; } // invalid

					}

					var index = (int)(point * 255);

					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						index = 0;
					}

					if (index >= ColorTableSize)
					{
						if (!shading.Extend[1])
						{
							continue;
						}

						index = 255;
					}

					Buffer.BlockCopy(colorBuffer, index * 4, bitmap[y], x * 4, 4);

				}
			}
		}
		internal static void DrawRadialShading(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix pageMatrix, int alpha, int options)
		{

			var coordsArr = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coordsArr == null || coordsArr.Length < 6)
			{
				return;
			}

			var x0 = coordsArr.GetElementAsNumber(0);
			var y0 = coordsArr.GetElementAsNumber(1);
			var r0 = coordsArr.GetElementAsNumber(2);
			var x1 = coordsArr.GetElementAsNumber(3);
			var y1 = coordsArr.GetElementAsNumber(4);
			var r1 = coordsArr.GetElementAsNumber(5);
			double fMinX = 0.0;
			double fMaxX = 1.0;

			var domainArr = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domainArr != null)
			{
				if (domainArr.Length > 1)
				{
					fMinX = domainArr.GetElementAsNumber(0);
					fMaxX = domainArr.GetElementAsNumber(1);
				}
			}

			double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

			int bmpWidth = surface.Width;
			int bmpHeight = surface.Height;
			var inverted = new PdfMatrix(pageMatrix);
			inverted.Invert();
			bool f = false;

			if (r0 > r1)
			{
				if (Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
				{
					f = true;
				}
			}

			var redOffset = 0;
			var greenOffset = 1;
			var blueOffset = 2;
			var alphaOffset = 3;

			var bitmap = surface.Bitmap;

			double[] currentColor = new double[1];
			double[] rgbArr;
			var colorBuffer = new byte[256 * 4];
			var rgb = new byte[3];
			for (int i = 0; i < ColorTableSize; i++)
			{
				currentColor[0] = (fMaxX - fMinX) * i / 256d + fMinX;
				rgbArr = shading.CalculateColor(currentColor);
				shading.ColorSpace.ConvertToRgb(rgbArr, 0, rgb, 0, options);
				colorBuffer[i * 4 + alphaOffset] = (byte)alpha;
				colorBuffer[i * 4 + redOffset] = rgb[0];
				colorBuffer[i * 4 + greenOffset] = rgb[1];
				colorBuffer[i * 4 + blueOffset] = rgb[2];
			}

			for (int y = 0; y < bmpHeight; y++)
			{
				for (int x = 0; x < bmpWidth; x++)
				{
					double sx = x;
					double sy = y;
					inverted.TransformPoint(ref sx, ref sy);

					double b = -2 * ((sx - x0) * (x1 - x0) + (sy - y0) * (y1 - y0) + r0 * (r1 - r0));
					double c = (sx - x0) * (sx - x0) + (sy - y0) * (sy - y0) - r0 * r0;
					double point;

					if (a == 0)
					{
						point = -c / b;
					}
					else
					{
						double s = b * b - 4 * a * c;
						if (s < 0) { continue; }
						double squareS = Math.Sqrt(s);

						double t0;
						double t1;

						if (a > 0)
						{
							t0 = (-b - squareS) / (2 * a);
							t1 = (-b + squareS) / (2 * a);
						}
						else
						{
							t1 = (-b - squareS) / (2 * a);
							t0 = (-b + squareS) / (2 * a);
						}

						if (f)
						{
							if (t0 >= 0 || shading.Extend[0])
							{
								point = t0;
							}
							else
							{
								point = t1;
							}
						}
						else
						{
							if (t1 <= 1 || shading.Extend[1])
							{
								point = t1;
							}
							else
							{
								point = t0;
							}
						}

						if (r0 + point * (r1 - r0) < 0) { continue; } // invalid
					}

					var index = (int)(point * 255);

					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						index = 0;
					}

					if (index >= ColorTableSize)
					{
						if (!shading.Extend[1])
						{
							continue;
						}

						index = 255;
					}

					Buffer.BlockCopy(colorBuffer, index * 4, bitmap[y], x * 4, 4);

				}
			}
		}

		internal static void DrawFreeFormMeshShading(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix pageMatrix, int alpha, int options)
		{

			SelectionToken handler = new SelectionToken();

			if (!handler.BuildAspect(shading))
			{
				return;
			}

			var vertices = new[] { new SolutionSerializer(), new SolutionSerializer(), new SolutionSerializer() };

			while (!handler.ResolveDeployment)
			{

				var newVertex = new SolutionSerializer();
				int result = handler.ProcessFunction(newVertex, pageMatrix, options);

				if (result == 0)
				{
					vertices[0] = newVertex;
					for (int level = 1; level < 3; level++)
					{
						var l = handler.ProcessFunction(vertices[level], pageMatrix, options);
					}
				}
				else
				{
					if (result == 1)
					{
						vertices[0] = vertices[1];
					}
					vertices[1] = vertices[2];
					vertices[2] = newVertex;
				}

				FillTriangle(surface, alpha, vertices);
			}

		}
		internal static void DrawFreeFormMeshShading(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix pageMatrix, int alpha, int options)
		{

			SelectionToken handler = new SelectionToken();

			if (!handler.BuildAspect(shading))
			{
				return;
			}

			var vertices = new[] { new SolutionSerializer(), new SolutionSerializer(), new SolutionSerializer() };

			while (!handler.ResolveDeployment)
			{

				var newVertex = new SolutionSerializer();
				int result = handler.ProcessFunction(newVertex, pageMatrix, options);

				if (result == 0)
				{
					vertices[0] = newVertex;
					for (int level = 1; level < 3; level++)
					{
						var l = handler.ProcessFunction(vertices[level], pageMatrix, options);
					}
				}
				else
				{
					if (result == 1)
					{
						vertices[0] = vertices[1];
					}
					vertices[1] = vertices[2];
					vertices[2] = newVertex;
				}

				FillTriangle(surface, alpha, vertices);
			}
		}

		internal static void DrawLatticeMeshShading(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix pageMatrix, int alpha, int options)
		{

			double vertexCount = shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			if (!(vertexCount >= 2) || vertexCount > int.MaxValue / 2)
			{
				return;
			}

			int vertexPerRow = (int)vertexCount;

			SelectionToken handler = new SelectionToken();

			if (!handler.BuildAspect(shading))
			{
				return;
			}

			var lastRow = new SolutionSerializer[vertexPerRow * 2];
			for (int i = 0; i < lastRow.Length; i++)
			{
				lastRow[i] = new SolutionSerializer();
			}

			if (!handler.FreeDeployment(lastRow, 0, vertexPerRow, pageMatrix, options))
			{
				return;
			}

			int currentRowIndex = 0;
			while (true)
			{
				int currentRow = currentRowIndex * vertexPerRow;
				int previousRow = (1 - currentRowIndex) * vertexPerRow;

				if (!handler.FreeDeployment(lastRow, previousRow, vertexPerRow, pageMatrix, options))
				{
					return;
				}

				var vertices = new SolutionSerializer[3];

				for (int i = 1; i < vertexPerRow; i++)
				{
					vertices[0] = lastRow[currentRow + i];
					vertices[1] = lastRow[previousRow + i - 1];
					vertices[2] = lastRow[currentRow + i - 1];
					FillTriangle(surface, alpha, vertices);
					vertices[2] = lastRow[previousRow + i];
					FillTriangle(surface, alpha, vertices);
				}
				currentRowIndex = 1 - currentRowIndex;
			}

		}
		internal static void DrawLatticeMeshShading(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix pageMatrix, int alpha, int options)
		{

			double vertexCount = shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			if (!(vertexCount >= 2) || vertexCount > int.MaxValue / 2)
			{
				return;
			}

			int vertexPerRow = (int)vertexCount;

			SelectionToken handler = new SelectionToken();

			if (!handler.BuildAspect(shading))
			{
				return;
			}

			var lastRow = new SolutionSerializer[vertexPerRow * 2];
			for (int i = 0; i < lastRow.Length; i++)
			{
				lastRow[i] = new SolutionSerializer();
			}

			if (!handler.FreeDeployment(lastRow, 0, vertexPerRow, pageMatrix, options))
			{
				return;
			}

			int currentRowIndex = 0;
			while (true)
			{
				int currentRow = currentRowIndex * vertexPerRow;
				int previousRow = (1 - currentRowIndex) * vertexPerRow;

				if (!handler.FreeDeployment(lastRow, previousRow, vertexPerRow, pageMatrix, options))
				{
					return;
				}

				var vertices = new SolutionSerializer[3];

				for (int i = 1; i < vertexPerRow; i++)
				{
					vertices[0] = lastRow[currentRow + i];
					vertices[1] = lastRow[previousRow + i - 1];
					vertices[2] = lastRow[currentRow + i - 1];
					FillTriangle(surface, alpha, vertices);
					vertices[2] = lastRow[previousRow + i];
					FillTriangle(surface, alpha, vertices);
				}
				currentRowIndex = 1 - currentRowIndex;
			}
		}

		static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, SolutionSerializer[] vertices)
		{

			double dMinY = vertices[0].colorInitialized;
			double dMaxY = vertices[0].colorInitialized;

			for (int i = 1; i < 3; i++)
			{
				if (dMinY > vertices[i].colorInitialized)
				{
					dMinY = vertices[i].colorInitialized;
				}

				if (dMaxY < vertices[i].colorInitialized)
				{
					dMaxY = vertices[i].colorInitialized;
				}
			}

			if (dMinY == dMaxY)
			{
				return;
			}

			int top = (int)Math.Floor(dMinY);
			int bottom = (int)Math.Ceiling(dMaxY);
			if (top < 0)
			{
				top = 0;
			}

			int bmpWidth = surface.Width;
			int bmpHeight = surface.Height;
			var rgb = new byte[4];
			double[] intersections_x = new double[3];
			double[] redValues = new double[3];
			double[] greenValues = new double[3];
			double[] blueValues = new double[3];

			int redOffset = 2;
			int greenOffset = 1;
			int blueOffset = 0;
			int alphaOffset = 3;

			var bitmap = surface.Bitmap;
			rgb[alphaOffset] = (byte)alpha;

			if (bottom >= bmpHeight)
			{
				bottom = bmpHeight - 1;
			}
			for (int y = top; y <= bottom; y++)
			{
				int count = 0;
				for (int i = 0; i < 3; i++)
				{
					var vertex0 = vertices[i];
					var vertex1 = vertices[(i + 1) % 3];

					if (IntersectEdge(y, vertex0.lineSet, vertex0.colorInitialized, vertex1.lineSet, vertex1.colorInitialized, ref intersections_x[count]))
					{
						redValues[count] = vertex0.cancelInitialized + (vertex1.cancelInitialized - vertex0.cancelInitialized) * (y - vertex0.colorInitialized) / (vertex1.colorInitialized - vertex0.colorInitialized);
						greenValues[count] = vertex0.generatorAvailable + (vertex1.generatorAvailable - vertex0.generatorAvailable) * (y - vertex0.colorInitialized) / (vertex1.colorInitialized - vertex0.colorInitialized);
						blueValues[count] = vertex0.firstNames + (vertex1.firstNames - vertex0.firstNames) * (y - vertex0.colorInitialized) / (vertex1.colorInitialized - vertex0.colorInitialized);
						count++;
					}
				}


				if (count == 2)
				{
					int right;
					int left;

					int rightIndex;
					int leftIndex;

					if (intersections_x[0] < intersections_x[1])
					{
						left = (int)Math.Floor(intersections_x[0]);
						right = (int)Math.Ceiling(intersections_x[1]);
						leftIndex = 0;
						rightIndex = 1;
					}
					else
					{
						left = (int)Math.Floor(intersections_x[1]);
						right = (int)Math.Ceiling(intersections_x[0]);
						leftIndex = 1;
						rightIndex = 0;
					}

					int walk_0 = left;
					int walk_1 = right;
					if (walk_0 < 0)
					{
						walk_0 = 0;
					}

					if (walk_1 > bmpWidth)
					{
						walk_1 = bmpWidth;
					}

					double step0 = (redValues[rightIndex] - redValues[leftIndex]) / (right - left);
					double step1 = (greenValues[rightIndex] - greenValues[leftIndex]) / (right - left);
					double step2 = (blueValues[rightIndex] - blueValues[leftIndex]) / (right - left);

					double currentval0 = redValues[leftIndex] + (walk_0 - left) * step0;
					double currentval1 = greenValues[leftIndex] + (walk_0 - left) * step1;
					double currentval2 = blueValues[leftIndex] + (walk_0 - left) * step2;

					for (int i = walk_0; i < walk_1; i++)
					{

						currentval0 += step0;
						currentval1 += step1;
						currentval2 += step2;

						rgb[redOffset] = (byte)(currentval0 * 255 + 0.5);
						rgb[greenOffset] = (byte)(currentval1 * 255 + 0.5);
						rgb[blueOffset] = (byte)(currentval2 * 255 + 0.5);

						Buffer.BlockCopy(rgb, 0, bitmap[y], i * 4, 4);
					}
				}
			}

		}
		static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, SolutionSerializer[] vertices)
		{

			double dMinY = vertices[0].colorInitialized;
			double dMaxY = vertices[0].colorInitialized;

			for (int i = 1; i < 3; i++)
			{
				if (dMinY > vertices[i].colorInitialized)
				{
					dMinY = vertices[i].colorInitialized;
				}

				if (dMaxY < vertices[i].colorInitialized)
				{
					dMaxY = vertices[i].colorInitialized;
				}
			}

			if (dMinY == dMaxY)
			{
				return;
			}

			int top = (int)Math.Floor(dMinY);
			int bottom = (int)Math.Ceiling(dMaxY);
			if (top < 0)
			{
				top = 0;
			}

			int bmpWidth = surface.Width;
			int bmpHeight = surface.Height;
			var rgb = new byte[4];
			double[] intersections_x = new double[3];
			double[] redValues = new double[3];
			double[] greenValues = new double[3];
			double[] blueValues = new double[3];

			int redOffset = 0;
			int greenOffset = 1;
			int blueOffset = 2;
			int alphaOffset = 3;

			var bitmap = surface.Bitmap;
			rgb[alphaOffset] = (byte)alpha;

			if (bottom >= bmpHeight)
			{
				bottom = bmpHeight - 1;
			}
			for (int y = top; y <= bottom; y++)
			{
				int count = 0;
				for (int i = 0; i < 3; i++)
				{
					var vertex0 = vertices[i];
					var vertex1 = vertices[(i + 1) % 3];

					if (IntersectEdge(y, vertex0.lineSet, vertex0.colorInitialized, vertex1.lineSet, vertex1.colorInitialized, ref intersections_x[count]))
					{
						redValues[count] = vertex0.cancelInitialized + (vertex1.cancelInitialized - vertex0.cancelInitialized) * (y - vertex0.colorInitialized) / (vertex1.colorInitialized - vertex0.colorInitialized);
						greenValues[count] = vertex0.generatorAvailable + (vertex1.generatorAvailable - vertex0.generatorAvailable) * (y - vertex0.colorInitialized) / (vertex1.colorInitialized - vertex0.colorInitialized);
						blueValues[count] = vertex0.firstNames + (vertex1.firstNames - vertex0.firstNames) * (y - vertex0.colorInitialized) / (vertex1.colorInitialized - vertex0.colorInitialized);
						count++;
					}
				}


				if (count == 2)
				{
					int right;
					int left;

					int rightIndex;
					int leftIndex;

					if (intersections_x[0] < intersections_x[1])
					{
						left = (int)Math.Floor(intersections_x[0]);
						right = (int)Math.Ceiling(intersections_x[1]);
						leftIndex = 0;
						rightIndex = 1;
					}
					else
					{
						left = (int)Math.Floor(intersections_x[1]);
						right = (int)Math.Ceiling(intersections_x[0]);
						leftIndex = 1;
						rightIndex = 0;
					}

					int walk_0 = left;
					int walk_1 = right;
					if (walk_0 < 0)
					{
						walk_0 = 0;
					}

					if (walk_1 > bmpWidth)
					{
						walk_1 = bmpWidth;
					}

					double step0 = (redValues[rightIndex] - redValues[leftIndex]) / (right - left);
					double step1 = (greenValues[rightIndex] - greenValues[leftIndex]) / (right - left);
					double step2 = (blueValues[rightIndex] - blueValues[leftIndex]) / (right - left);

					double currentval0 = redValues[leftIndex] + (walk_0 - left) * step0;
					double currentval1 = greenValues[leftIndex] + (walk_0 - left) * step1;
					double currentval2 = blueValues[leftIndex] + (walk_0 - left) * step2;

					for (int i = walk_0; i < walk_1; i++)
					{

						currentval0 += step0;
						currentval1 += step1;
						currentval2 += step2;

						rgb[redOffset] = (byte)(currentval0 * 255 + 0.5);
						rgb[greenOffset] = (byte)(currentval1 * 255 + 0.5);
						rgb[blueOffset] = (byte)(currentval2 * 255 + 0.5);

						Buffer.BlockCopy(rgb, 0, bitmap[y], i * 4, 4);
					}
				}
			}
		}


		internal static void DrawFunctionShading(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix pageMatrix, int alpha, int options)
		{

			PdfMatrix transform = GetInverseShadingTransform(shading, pageMatrix);
			if (transform == null)
			{
				return;
			}

			var domainArr = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			if (domainArr.Length < 4)
			{
				return;
			}

			double dMinX = domainArr.GetElementAsNumber(0);
			double dMaxX = domainArr.GetElementAsNumber(1);
			double dMinY = domainArr.GetElementAsNumber(2);
			double dMaxY = domainArr.GetElementAsNumber(3);

			int bmpWidth = surface.Width;
			int bmpHeight = surface.Height;
			double[] point = new double[2];
			double[] color;

			var rgb = new byte[4];
			rgb[3] = (byte)alpha;

			var intBitmap = surface as PdfIntRenderingSurface;

			if (intBitmap != null)
			{
				var bitmap = intBitmap.Bitmap;
				for (int y = 0; y < bmpHeight; y++)
				{
					for (int x = 0; x < bmpWidth; x++)
					{
						double sx = x;
						double sy = y;
						transform.TransformPoint(ref sx, ref sy);
						if (sx < dMinX || sx > dMaxX || sy < dMinY || sy > dMaxY)
						{
							continue;
						}

						point[0] = sx;
						point[1] = sy;

						color = shading.CalculateColor(point);

						shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, options);

						bitmap[y * bmpWidth + x] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
					}
				}
				return;
			}

			var byteBitmap = surface as PdfByteRenderingSurface;

			if (byteBitmap != null)
			{
				var bitmap = byteBitmap.Bitmap;
				for (int y = 0; y < bmpHeight; y++)
				{
					for (int x = 0; x < bmpWidth; x++)
					{
						double sx = x;
						double sy = y;
						transform.TransformPoint(ref sx, ref sy);

						if (sx < dMinX || sx > dMaxX || sy < dMinY || sy > dMaxY)
						{
							continue;
						}

						point[0] = sx;
						point[1] = sy;

						color = shading.CalculateColor(point);

						shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, options);

						Buffer.BlockCopy(rgb, 0, bitmap, (y * bmpWidth + x) * 4, 4);

					}
				}
			}
		}

		internal static void DrawAxialShading(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix pageMatrix, int alpha, int options)
		{

			var coordsArr = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coordsArr == null || coordsArr.Length < 4)
			{
				return;
			}

			var x0 = coordsArr.GetElementAsNumber(0);
			var y0 = coordsArr.GetElementAsNumber(1);
			var x1 = coordsArr.GetElementAsNumber(2);
			var y1 = coordsArr.GetElementAsNumber(3);
			double fMinX = 0.0;
			double fMaxX = 1.0;

			var domainArr = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domainArr != null)
			{
				if (domainArr.Length > 1)
				{
					fMinX = domainArr.GetElementAsNumber(0);
					fMaxX = domainArr.GetElementAsNumber(1);
				}
			}

			int bmpWidth = surface.Width;
			int bmpHeight = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double dyx = dx * dx + dy * dy;
			var inverted = new PdfMatrix(pageMatrix);
			inverted.Invert();

			Array array = null;
			int redOffset = 0;
			int greenOffset = 0;
			int blueOffset = 0;
			int alphaOffset = 0;

			var intBitmap = surface as PdfIntRenderingSurface;
			if (intBitmap != null)
			{
				array = intBitmap.Bitmap;
				alphaOffset = 3;
				redOffset = 2;
				greenOffset = 1;
				blueOffset = 0;
			}
			else
			{
				var byteBitmap = surface as PdfByteRenderingSurface;

				if (byteBitmap != null)
				{
					redOffset = 0;
					greenOffset = 1;
					blueOffset = 2;
					alphaOffset = 3;
					array = byteBitmap.Bitmap;
				}
			}

			if (array != null)
			{
				double[] currentColor = new double[1];
				double[] rgbArr;
				var colorBuffer = new byte[256 * 4];
				var rgb = new byte[3];
				for (int i = 0; i < ColorTableSize; i++)
				{
					currentColor[0] = (fMaxX - fMinX) * i / 256d + fMinX;
					rgbArr = shading.CalculateColor(currentColor);
					shading.ColorSpace.ConvertToRgb(rgbArr, 0, rgb, 0, options);
					colorBuffer[i * 4 + alphaOffset] = (byte)alpha;
					colorBuffer[i * 4 + redOffset] = rgb[0];
					colorBuffer[i * 4 + greenOffset] = rgb[1];
					colorBuffer[i * 4 + blueOffset] = rgb[2];
				}

				for (int y = 0; y < bmpHeight; y++)
				{
					for (int x = 0; x < bmpWidth; x++)
					{
						double sx = x;
						double sy = y;
						inverted.TransformPoint(ref sx, ref sy);

						int point = (int)(((sx - x0) * dx + (sy - y0) * dy) / dyx * 255);

						if (point < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}

							point = 0;
						}
						else if (point >= ColorTableSize)
						{
							if (!shading.Extend[1])
							{
								continue;
							}

							point = 255;
						}

						Buffer.BlockCopy(colorBuffer, point * 4, array, (y * bmpWidth + x) * 4, 4);
					}
				}
			}
		}

		internal static void DrawRadialShading(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix pageMatrix, int alpha, int options)
		{

			var coordsArr = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coordsArr == null || coordsArr.Length < 6)
			{
				return;
			}

			var x0 = coordsArr.GetElementAsNumber(0);
			var y0 = coordsArr.GetElementAsNumber(1);
			var r0 = coordsArr.GetElementAsNumber(2);
			var x1 = coordsArr.GetElementAsNumber(3);
			var y1 = coordsArr.GetElementAsNumber(4);
			var r1 = coordsArr.GetElementAsNumber(5);
			double fMinX = 0.0;
			double fMaxX = 1.0;

			var domainArr = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domainArr != null)
			{
				if (domainArr.Length > 1)
				{
					fMinX = domainArr.GetElementAsNumber(0);
					fMaxX = domainArr.GetElementAsNumber(1);
				}
			}

			double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

			int bmpWidth = surface.Width;
			int bmpHeight = surface.Height;
			var inverted = new PdfMatrix(pageMatrix);
			inverted.Invert();
			bool f = false;

			if (r0 > r1)
			{
				if (Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
				{
					f = true;
				}
			}

			Array array = null;
			int redOffset = 0;
			int greenOffset = 0;
			int blueOffset = 0;
			int alphaOffset = 0;

			var intBitmap = surface as PdfIntRenderingSurface;
			if (intBitmap != null)
			{
				array = intBitmap.Bitmap;
				alphaOffset = 3;
				redOffset = 2;
				greenOffset = 1;
				blueOffset = 0;
			}
			else
			{
				var byteBitmap = surface as PdfByteRenderingSurface;

				if (byteBitmap != null)
				{
					redOffset = 0;
					greenOffset = 1;
					blueOffset = 2;
					alphaOffset = 3;
					array = byteBitmap.Bitmap;
				}
			}

			if (array != null)
			{
				double[] currentColor = new double[1];
				double[] rgbArr;
				var colorBuffer = new byte[256 * 4];
				var rgb = new byte[3];
				for (int i = 0; i < ColorTableSize; i++)
				{
					currentColor[0] = (fMaxX - fMinX) * i / 256d + fMinX;
					rgbArr = shading.CalculateColor(currentColor);
					shading.ColorSpace.ConvertToRgb(rgbArr, 0, rgb, 0, options);
					colorBuffer[i * 4 + alphaOffset] = (byte)alpha;
					colorBuffer[i * 4 + redOffset] = rgb[0];
					colorBuffer[i * 4 + greenOffset] = rgb[1];
					colorBuffer[i * 4 + blueOffset] = rgb[2];
				}

				for (int y = 0; y < bmpHeight; y++)
				{
					for (int x = 0; x < bmpWidth; x++)
					{
						double sx = x;
						double sy = y;
						inverted.TransformPoint(ref sx, ref sy);

						double b = -2 * ((sx - x0) * (x1 - x0) + (sy - y0) * (y1 - y0) + r0 * (r1 - r0));
						double c = (sx - x0) * (sx - x0) + (sy - y0) * (sy - y0) - r0 * r0;
						double point;

						if (a == 0)
						{
							point = -c / b;
						}
						else
						{
							double s = b * b - 4 * a * c;
							if (s < 0) { continue; }
							double squareS = Math.Sqrt(s);

							double t0;
							double t1;

							if (a > 0)
							{
								t0 = (-b - squareS) / (2 * a);
								t1 = (-b + squareS) / (2 * a);
							}
							else
							{
								t1 = (-b - squareS) / (2 * a);
								t0 = (-b + squareS) / (2 * a);
							}

							if (f)
							{
								if (t0 >= 0 || shading.Extend[0])
								{
									point = t0;
								}
								else
								{
									point = t1;
								}
							}
							else
							{
								if (t1 <= 1 || shading.Extend[1])
								{
									point = t1;
								}
								else
								{
									point = t0;
								}
							}

							if (r0 + point * (r1 - r0) < 0) { continue; } // invalid

						}

						var index = (int)(point * 255);

						if (index < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}

							index = 0;
						}

						if (index >= ColorTableSize)
						{
							if (!shading.Extend[1])
							{
								continue;
							}

							index = 255;
						}

						Buffer.BlockCopy(colorBuffer, index * 4, array, (y * bmpWidth + x) * 4, 4);
					}
				}
			}
		}

		internal static void DrawFreeFormMeshShading(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix pageMatrix, int alpha, int options)
		{

			SelectionToken handler = new SelectionToken();

			if (!handler.BuildAspect(shading))
			{
				return;
			}

			var vertices = new[] { new SolutionSerializer(), new SolutionSerializer(), new SolutionSerializer() };

			while (!handler.ResolveDeployment)
			{

				var newVertex = new SolutionSerializer();
				int result = handler.ProcessFunction(newVertex, pageMatrix, options);

				if (result == 0)
				{
					vertices[0] = newVertex;
					for (int level = 1; level < 3; level++)
					{
						var l = handler.ProcessFunction(vertices[level], pageMatrix, options);
					}
				}
				else
				{
					if (result == 1)
					{
						vertices[0] = vertices[1];
					}
					vertices[1] = vertices[2];
					vertices[2] = newVertex;
				}

				FillTriangle(surface, alpha, vertices);
			}
		}
		internal static void DrawLatticeMeshShading(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix pageMatrix, int alpha, int options)
		{

			double vertexCount = shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			if (!(vertexCount >= 2) || vertexCount > int.MaxValue / 2)
			{
				return;
			}

			int vertexPerRow = (int)vertexCount;

			SelectionToken handler = new SelectionToken();

			if (!handler.BuildAspect(shading))
			{
				return;
			}

			var lastRow = new SolutionSerializer[vertexPerRow * 2];
			for (int i = 0; i < lastRow.Length; i++)
			{
				lastRow[i] = new SolutionSerializer();
			}

			if (!handler.FreeDeployment(lastRow, 0, vertexPerRow, pageMatrix, options))
			{
				return;
			}

			int currentRowIndex = 0;
			while (true)
			{
				int currentRow = currentRowIndex * vertexPerRow;
				int previousRow = (1 - currentRowIndex) * vertexPerRow;

				if (!handler.FreeDeployment(lastRow, previousRow, vertexPerRow, pageMatrix, options))
				{
					return;
				}

				var vertices = new SolutionSerializer[3];

				for (int i = 1; i < vertexPerRow; i++)
				{
					vertices[0] = lastRow[currentRow + i];
					vertices[1] = lastRow[previousRow + i - 1];
					vertices[2] = lastRow[currentRow + i - 1];
					FillTriangle(surface, alpha, vertices);
					vertices[2] = lastRow[previousRow + i];
					FillTriangle(surface, alpha, vertices);
				}
				currentRowIndex = 1 - currentRowIndex;
			}
		}

		static void FillTriangle(PdfRenderingSurface surface, int alpha, SolutionSerializer[] vertices)
		{

			double dMinY = vertices[0].colorInitialized;
			double dMaxY = vertices[0].colorInitialized;

			for (int i = 1; i < 3; i++)
			{
				if (dMinY > vertices[i].colorInitialized)
				{
					dMinY = vertices[i].colorInitialized;
				}

				if (dMaxY < vertices[i].colorInitialized)
				{
					dMaxY = vertices[i].colorInitialized;
				}
			}

			if (dMinY == dMaxY)
			{
				return;
			}

			int top = (int)Math.Floor(dMinY);
			int bottom = (int)Math.Ceiling(dMaxY);
			if (top < 0)
			{
				top = 0;
			}

			int bmpWidth = surface.Width;
			int bmpHeight = surface.Height;
			var rgb = new byte[4];
			double[] intersections_x = new double[3];
			double[] redValues = new double[3];
			double[] greenValues = new double[3];
			double[] blueValues = new double[3];

			Array array = null;

			int redOffset = 0;
			int greenOffset = 0;
			int blueOffset = 0;
			int alphaOffset = 0;

			var intBitmap = surface as PdfIntRenderingSurface;
			if (intBitmap != null)
			{
				array = intBitmap.Bitmap;
				alphaOffset = 3;
				redOffset = 2;
				greenOffset = 1;
				blueOffset = 0;
			}
			else
			{
				var byteBitmap = surface as PdfByteRenderingSurface;

				if (byteBitmap != null)
				{
					redOffset = 0;
					greenOffset = 1;
					blueOffset = 2;
					alphaOffset = 3;
					array = byteBitmap.Bitmap;
				}
			}

			rgb[alphaOffset] = (byte)alpha;

			if (bottom >= bmpHeight)
			{
				bottom = bmpHeight - 1;
			}

			for (int y = top; y <= bottom; y++)
			{
				int count = 0;
				for (int i = 0; i < 3; i++)
				{
					var vertex0 = vertices[i];
					var vertex1 = vertices[(i + 1) % 3];

					if (IntersectEdge(y, vertex0.lineSet, vertex0.colorInitialized, vertex1.lineSet, vertex1.colorInitialized, ref intersections_x[count]))
					{
						redValues[count] = vertex0.cancelInitialized + (vertex1.cancelInitialized - vertex0.cancelInitialized) * (y - vertex0.colorInitialized) / (vertex1.colorInitialized - vertex0.colorInitialized);
						greenValues[count] = vertex0.generatorAvailable + (vertex1.generatorAvailable - vertex0.generatorAvailable) * (y - vertex0.colorInitialized) / (vertex1.colorInitialized - vertex0.colorInitialized);
						blueValues[count] = vertex0.firstNames + (vertex1.firstNames - vertex0.firstNames) * (y - vertex0.colorInitialized) / (vertex1.colorInitialized - vertex0.colorInitialized);
						count++;
					}
				}

				if (count == 2)
				{
					int right;
					int left;

					int rightIndex;
					int leftIndex;

					if (intersections_x[0] < intersections_x[1])
					{
						left = (int)Math.Floor(intersections_x[0]);
						right = (int)Math.Ceiling(intersections_x[1]);
						leftIndex = 0;
						rightIndex = 1;
					}
					else
					{
						left = (int)Math.Floor(intersections_x[1]);
						right = (int)Math.Ceiling(intersections_x[0]);
						leftIndex = 1;
						rightIndex = 0;
					}

					int walk_0 = left;
					int walk_1 = right;
					if (walk_0 < 0)
					{
						walk_0 = 0;
					}

					if (walk_1 > bmpWidth)
					{
						walk_1 = bmpWidth;
					}

					double step0 = (redValues[rightIndex] - redValues[leftIndex]) / (right - left);
					double step1 = (greenValues[rightIndex] - greenValues[leftIndex]) / (right - left);
					double step2 = (blueValues[rightIndex] - blueValues[leftIndex]) / (right - left);

					double currentval0 = redValues[leftIndex] + (walk_0 - left) * step0;
					double currentval1 = greenValues[leftIndex] + (walk_0 - left) * step1;
					double currentval2 = blueValues[leftIndex] + (walk_0 - left) * step2;

					for (int i = walk_0; i < walk_1; i++)
					{

						currentval0 += step0;
						currentval1 += step1;
						currentval2 += step2;

						rgb[redOffset] = (byte)(currentval0 * 255 + 0.5);
						rgb[greenOffset] = (byte)(currentval1 * 255 + 0.5);
						rgb[blueOffset] = (byte)(currentval2 * 255 + 0.5);

						Buffer.BlockCopy(rgb, 0, array, (y * bmpWidth + i) * 4, 4);
					}
				}
			}

		}
		#endregion
	}
}
