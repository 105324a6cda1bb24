using System;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Functions;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	internal class StoreService
	{
		internal const int generatorCollection = 256;

		public StoreService()
		{
		}

		private static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix matrix)
		{
			PdfMatrix shadingMatrix = new PdfMatrix();
			if (shading.CosShading[PdfNames.Matrix] is PdfCosArray matrixArray)
			{
				shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
			}
			PdfMatrix result = new PdfMatrix(matrix);
			result.Invert();
			PdfMatrix inverseShadingMatrix = new PdfMatrix(shadingMatrix);
			inverseShadingMatrix.Invert();
			result.Multiply(inverseShadingMatrix, true);
			return result;
		}

		private static bool IntersectEdge(int y, double startX, double startY, double endX, double endY, ref double x)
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
			else if (y < endY || y >= startY)
			{
				return false;
			}
			x = startX + ((endX - startX) * (double)(y - startY)) / (endY - startY);
			return true;
		}

		internal static void NavigateMethod(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			PdfMatrix inverseMatrix = StoreService.GetInverseShadingMatrix(shading, matrix);
			if (inverseMatrix == null)
			{
				return;
			}
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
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
			byte[] rgba = new byte[4];
			rgba[3] = (byte)alpha;
			int[][] bitmap = surface.Bitmap;
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = (double)column;
					double y = (double)row;
					inverseMatrix.TransformPoint(ref x, ref y);
					if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
					{
						point[0] = x;
						point[1] = y;
						double[] color = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);
						bitmap[row][column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
					}
				}
			}
		}

		internal static void NavigateMethod(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			PdfMatrix inverseMatrix = StoreService.GetInverseShadingMatrix(shading, matrix);
			if (inverseMatrix == null)
			{
				return;
			}
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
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
			byte[] rgba = new byte[4];
			rgba[3] = (byte)alpha;
			byte[][] bitmap = surface.Bitmap;
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = (double)column;
					double y = (double)row;
					inverseMatrix.TransformPoint(ref x, ref y);
					if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
					{
						point[0] = x;
						point[1] = y;
						double[] color = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);
						Buffer.BlockCopy(rgba, 0, bitmap[row], column * 4, 4);
					}
				}
			}
		}

		internal static void RemoveTemplate(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			double t1;
			if (!(shading.CosShading[PdfNames.Coords] is PdfCosArray coords) || coords.Length < 4)
			{
				return;
			}
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			double t0 = 0;
			t1 = 1;
			if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain && domain.Length > 1)
			{
				t0 = domain.GetElementAsNumber(0);
				t1 = domain.GetElementAsNumber(1);
			}
			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double lengthSquared = dx * dx + dy * dy;
			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();
			int[][] bitmap = surface.Bitmap;
			int alphaIndex = 3;
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			double[] input = new double[1];
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			for (int i = 0; i < StoreService.generatorCollection; i++)
			{
				input[0] = ((t1 - t0) * (double)i) / 256 + t0;
				double[] color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
				colorTable[4 * i + alphaIndex] = (byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = (double)column;
					double y = (double)row;
					inverseMatrix.TransformPoint(ref x, ref y);
					int index = (int)((((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255));
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						index = 0;
					}
					else if (index >= StoreService.generatorCollection)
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

		internal static void RemoveTemplate(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			double t1;
			if (!(shading.CosShading[PdfNames.Coords] is PdfCosArray coords) || coords.Length < 4)
			{
				return;
			}
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			double t0 = 0;
			t1 = 1;
			if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain && domain.Length > 1)
			{
				t0 = domain.GetElementAsNumber(0);
				t1 = domain.GetElementAsNumber(1);
			}
			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double lengthSquared = dx * dx + dy * dy;
			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			double[] input = new double[1];
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			for (int i = 0; i < StoreService.generatorCollection; i++)
			{
				input[0] = ((t1 - t0) * (double)i) / 256 + t0;
				double[] color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
				colorTable[4 * i + alphaIndex] = (byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = (double)column;
					double y = (double)row;
					inverseMatrix.TransformPoint(ref x, ref y);
					int index = (int)((((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255));
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						index = 0;
					}
					else if (index >= StoreService.generatorCollection)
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

		internal static void UncheckEditor(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			double t1;
			if (!(shading.CosShading[PdfNames.Coords] is PdfCosArray coords) || coords.Length < 6)
			{
				return;
			}
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);
			double t0 = 0;
			t1 = 1;
			if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain && domain.Length > 1)
			{
				t0 = domain.GetElementAsNumber(0);
				t1 = domain.GetElementAsNumber(1);
			}
			double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();
			bool endCircleInside = false;
			if (r0 > r1)
			{
				if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
				{
					endCircleInside = true;
				}
			}
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			int alphaIndex = 3;
			int[][] bitmap = surface.Bitmap;
			double[] input = new double[1];
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			for (int i = 0; i < StoreService.generatorCollection; i++)
			{
				input[0] = ((t1 - t0) * (double)i) / 256 + t0;
				double[] color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
				colorTable[4 * i + alphaIndex] = (byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = (double)column;
					double y = (double)row;
					inverseMatrix.TransformPoint(ref x, ref y);
					double b = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					double c = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
					double t;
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
						double root = Math.Sqrt(discriminant);
						double tLow;
						double tHigh;
						if (a > 0)
						{
							tLow = (-b - root) / (2 * a);
							tHigh = (-b + root) / (2 * a);
						}
						else
						{
							tHigh = (-b - root) / (2 * a);
							tLow = (-b + root) / (2 * a);
						}
						if (endCircleInside)
						{
							if (tLow >= 0 || shading.Extend[0])
							{
								t = tLow;
							}
							else
							{
								t = tHigh;
							}
						}
						else if (tHigh <= 1 || shading.Extend[1])
						{
							t = tHigh;
						}
						else
						{
							t = tLow;
						}
						if (r0 + t * (r1 - r0) < 0)
						{
							continue;
						}
					}
					int index = (int)(t * 255);
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						index = 0;
					}
					if (index >= StoreService.generatorCollection)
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

		internal static void UncheckEditor(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			double t1;
			if (!(shading.CosShading[PdfNames.Coords] is PdfCosArray coords) || coords.Length < 6)
			{
				return;
			}
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);
			double t0 = 0;
			t1 = 1;
			if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain && domain.Length > 1)
			{
				t0 = domain.GetElementAsNumber(0);
				t1 = domain.GetElementAsNumber(1);
			}
			double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();
			bool endCircleInside = false;
			if (r0 > r1)
			{
				if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
				{
					endCircleInside = true;
				}
			}
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			double[] input = new double[1];
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			for (int i = 0; i < StoreService.generatorCollection; i++)
			{
				input[0] = ((t1 - t0) * (double)i) / 256 + t0;
				double[] color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
				colorTable[4 * i + alphaIndex] = (byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = (double)column;
					double y = (double)row;
					inverseMatrix.TransformPoint(ref x, ref y);
					double b = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					double c = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
					double t;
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
						double root = Math.Sqrt(discriminant);
						double tLow;
						double tHigh;
						if (a > 0)
						{
							tLow = (-b - root) / (2 * a);
							tHigh = (-b + root) / (2 * a);
						}
						else
						{
							tHigh = (-b - root) / (2 * a);
							tLow = (-b + root) / (2 * a);
						}
						if (endCircleInside)
						{
							if (tLow >= 0 || shading.Extend[0])
							{
								t = tLow;
							}
							else
							{
								t = tHigh;
							}
						}
						else if (tHigh <= 1 || shading.Extend[1])
						{
							t = tHigh;
						}
						else
						{
							t = tLow;
						}
						if (r0 + t * (r1 - r0) < 0)
						{
							continue;
						}
					}
					int index = (int)(t * 255);
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						index = 0;
					}
					if (index >= StoreService.generatorCollection)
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

		internal static void ChangeServer(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			NodeOptions meshReader = new NodeOptions();
			if (!meshReader.RebuildStub(shading))
			{
				return;
			}
			ViewStream[] triangle = new ViewStream[] { new ViewStream(), new ViewStream(), new ViewStream() };
			while (!meshReader.AddSolution)
			{
				ViewStream vertex = new ViewStream();
				int edgeFlag = meshReader.AttachPath(vertex, matrix, conversionMode);
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
					{
						meshReader.AttachPath(triangle[i], matrix, conversionMode);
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
				StoreService.FillTriangle(surface, alpha, triangle);
			}
		}

		internal static void ChangeServer(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			NodeOptions meshReader = new NodeOptions();
			if (!meshReader.RebuildStub(shading))
			{
				return;
			}
			ViewStream[] triangle = new ViewStream[] { new ViewStream(), new ViewStream(), new ViewStream() };
			while (!meshReader.AddSolution)
			{
				ViewStream vertex = new ViewStream();
				int edgeFlag = meshReader.AttachPath(vertex, matrix, conversionMode);
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
					{
						meshReader.AttachPath(triangle[i], matrix, conversionMode);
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
				StoreService.FillTriangle(surface, alpha, triangle);
			}
		}

		internal static void OpenDrive(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			int currentRow;
			int currentOffset;
			int nextOffset;
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
			{
				return;
			}
			NodeOptions meshReader = new NodeOptions();
			if (!meshReader.RebuildStub(shading))
			{
				return;
			}
			ViewStream[] rows = new ViewStream[verticesPerRow * 2];
			for (int i = 0; i < rows.Length; i++)
			{
				rows[i] = new ViewStream();
			}
			if (!meshReader.IncreaseToolbox(rows, 0, verticesPerRow, matrix, conversionMode))
			{
				return;
			}
			currentRow = 0;
			while (true)
			{
				currentOffset = currentRow * verticesPerRow;
				nextOffset = (1 - currentRow) * verticesPerRow;
				if (!meshReader.IncreaseToolbox(rows, nextOffset, verticesPerRow, matrix, conversionMode))
				{
					break;
				}
				ViewStream[] triangle = new ViewStream[3];
				for (int j = 1; j < verticesPerRow; j++)
				{
					triangle[0] = rows[currentOffset + j];
					triangle[1] = rows[nextOffset + j - 1];
					triangle[2] = rows[currentOffset + j - 1];
					StoreService.FillTriangle(surface, alpha, triangle);
					triangle[2] = rows[nextOffset + j];
					StoreService.FillTriangle(surface, alpha, triangle);
				}
				currentRow = 1 - currentRow;
			}
		}

		internal static void OpenDrive(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			int currentRow;
			int currentOffset;
			int nextOffset;
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
			{
				return;
			}
			NodeOptions meshReader = new NodeOptions();
			if (!meshReader.RebuildStub(shading))
			{
				return;
			}
			ViewStream[] rows = new ViewStream[verticesPerRow * 2];
			for (int i = 0; i < rows.Length; i++)
			{
				rows[i] = new ViewStream();
			}
			if (!meshReader.IncreaseToolbox(rows, 0, verticesPerRow, matrix, conversionMode))
			{
				return;
			}
			currentRow = 0;
			while (true)
			{
				currentOffset = currentRow * verticesPerRow;
				nextOffset = (1 - currentRow) * verticesPerRow;
				if (!meshReader.IncreaseToolbox(rows, nextOffset, verticesPerRow, matrix, conversionMode))
				{
					break;
				}
				ViewStream[] triangle = new ViewStream[3];
				for (int j = 1; j < verticesPerRow; j++)
				{
					triangle[0] = rows[currentOffset + j];
					triangle[1] = rows[nextOffset + j - 1];
					triangle[2] = rows[currentOffset + j - 1];
					StoreService.FillTriangle(surface, alpha, triangle);
					triangle[2] = rows[nextOffset + j];
					StoreService.FillTriangle(surface, alpha, triangle);
				}
				currentRow = 1 - currentRow;
			}
		}

		private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, ViewStream[] vertices)
		{
			double minY = vertices[0].previousColor;
			double maxY = vertices[0].previousColor;
			for (int i = 1; i < 3; i++)
			{
				if (minY > vertices[i].previousColor)
				{
					minY = vertices[i].previousColor;
				}
				if (maxY < vertices[i].previousColor)
				{
					maxY = vertices[i].previousColor;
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
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			int alphaIndex = 3;
			int[][] bitmap = surface.Bitmap;
			pixel[alphaIndex] = (byte)alpha;
			if (endY >= height)
			{
				endY = height - 1;
			}
			for (int y = startY; y <= endY; y++)
			{
				int count = 0;
				for (int k = 0; k < 3; k++)
				{
					ViewStream start = vertices[k];
					ViewStream end = vertices[(k + 1) % 3];
					if (StoreService.IntersectEdge(y, start.generatorCollection, start.previousColor, end.generatorCollection, end.previousColor, ref edgeX[count]))
					{
						edgeRed[count] = start.lastLog + (end.lastLog - start.lastLog) * (y - start.previousColor) / (end.previousColor - start.previousColor);
						edgeGreen[count] = start.urlLength + (end.urlLength - start.urlLength) * (y - start.previousColor) / (end.previousColor - start.previousColor);
						edgeBlue[count] = start.rootFilter + (end.rootFilter - start.rootFilter) * (y - start.previousColor) / (end.previousColor - start.previousColor);
						count++;
					}
				}
				if (count == 2)
				{
					int left = 0;
					int right = 0;
					int leftEdge = 0;
					int rightEdge = 0;
					if (edgeX[0] >= edgeX[1])
					{
						left = (int)Math.Floor(edgeX[1]);
						right = (int)Math.Ceiling(edgeX[0]);
						leftEdge = 1;
						rightEdge = 0;
					}
					else
					{
						left = (int)Math.Floor(edgeX[0]);
						right = (int)Math.Ceiling(edgeX[1]);
						leftEdge = 0;
						rightEdge = 1;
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
					double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
					double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
					double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);
					double red = edgeRed[leftEdge] + (startX - left) * redStep;
					double green = edgeGreen[leftEdge] + (startX - left) * greenStep;
					double blue = edgeBlue[leftEdge] + (startX - left) * blueStep;
					for (int x = startX; x < endX; x++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;
						pixel[redIndex] = (byte)(red * 255 + 0.5);
						pixel[greenIndex] = (byte)(green * 255 + 0.5);
						pixel[blueIndex] = (byte)(blue * 255 + 0.5);
						Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
					}
				}
			}
		}

		private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, ViewStream[] vertices)
		{
			double minY = vertices[0].previousColor;
			double maxY = vertices[0].previousColor;
			for (int i = 1; i < 3; i++)
			{
				if (minY > vertices[i].previousColor)
				{
					minY = vertices[i].previousColor;
				}
				if (maxY < vertices[i].previousColor)
				{
					maxY = vertices[i].previousColor;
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
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			pixel[alphaIndex] = (byte)alpha;
			if (endY >= height)
			{
				endY = height - 1;
			}
			for (int y = startY; y <= endY; y++)
			{
				int count = 0;
				for (int k = 0; k < 3; k++)
				{
					ViewStream start = vertices[k];
					ViewStream end = vertices[(k + 1) % 3];
					if (StoreService.IntersectEdge(y, start.generatorCollection, start.previousColor, end.generatorCollection, end.previousColor, ref edgeX[count]))
					{
						edgeRed[count] = start.lastLog + (end.lastLog - start.lastLog) * (y - start.previousColor) / (end.previousColor - start.previousColor);
						edgeGreen[count] = start.urlLength + (end.urlLength - start.urlLength) * (y - start.previousColor) / (end.previousColor - start.previousColor);
						edgeBlue[count] = start.rootFilter + (end.rootFilter - start.rootFilter) * (y - start.previousColor) / (end.previousColor - start.previousColor);
						count++;
					}
				}
				if (count == 2)
				{
					int left = 0;
					int right = 0;
					int leftEdge = 0;
					int rightEdge = 0;
					if (edgeX[0] >= edgeX[1])
					{
						left = (int)Math.Floor(edgeX[1]);
						right = (int)Math.Ceiling(edgeX[0]);
						leftEdge = 1;
						rightEdge = 0;
					}
					else
					{
						left = (int)Math.Floor(edgeX[0]);
						right = (int)Math.Ceiling(edgeX[1]);
						leftEdge = 0;
						rightEdge = 1;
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
					double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
					double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
					double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);
					double red = edgeRed[leftEdge] + (startX - left) * redStep;
					double green = edgeGreen[leftEdge] + (startX - left) * greenStep;
					double blue = edgeBlue[leftEdge] + (startX - left) * blueStep;
					for (int x = startX; x < endX; x++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;
						pixel[redIndex] = (byte)(red * 255 + 0.5);
						pixel[greenIndex] = (byte)(green * 255 + 0.5);
						pixel[blueIndex] = (byte)(blue * 255 + 0.5);
						Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
					}
				}
			}
		}

		internal static void NavigateMethod(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			PdfMatrix inverseMatrix = StoreService.GetInverseShadingMatrix(shading, matrix);
			if (inverseMatrix == null)
			{
				return;
			}
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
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
			byte[] rgba = new byte[4];
			rgba[3] = (byte)alpha;
			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			if (intSurface != null)
			{
				int[] bitmap = intSurface.Bitmap;
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = (double)column;
						double y = (double)row;
						inverseMatrix.TransformPoint(ref x, ref y);
						if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
						{
							point[0] = x;
							point[1] = y;
							double[] color = shading.CalculateColor(point);
							shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);
							bitmap[row * width + column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
						}
					}
				}
				return;
			}
			PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
			if (byteSurface != null)
			{
				byte[] byteBitmap = byteSurface.Bitmap;
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = (double)column;
						double y = (double)row;
						inverseMatrix.TransformPoint(ref x, ref y);
						if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
						{
							point[0] = x;
							point[1] = y;
							double[] color = shading.CalculateColor(point);
							shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);
							Buffer.BlockCopy(rgba, 0, byteBitmap, (row * width + column) * 4, 4);
						}
					}
				}
			}
		}

		internal static void RemoveTemplate(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			double t1;
			if (!(shading.CosShading[PdfNames.Coords] is PdfCosArray coords) || coords.Length < 4)
			{
				return;
			}
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			double t0 = 0;
			t1 = 1;
			if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain && domain.Length > 1)
			{
				t0 = domain.GetElementAsNumber(0);
				t1 = domain.GetElementAsNumber(1);
			}
			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double lengthSquared = dx * dx + dy * dy;
			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();
			Array array = null;
			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;
			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			if (intSurface != null)
			{
				array = intSurface.Bitmap;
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
					array = byteSurface.Bitmap;
				}
			}
			if (array != null)
			{
				double[] input = new double[1];
				byte[] colorTable = new byte[1024];
				byte[] rgb = new byte[3];
				for (int i = 0; i < StoreService.generatorCollection; i++)
				{
					input[0] = ((t1 - t0) * (double)i) / 256 + t0;
					double[] color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
					colorTable[4 * i + alphaIndex] = (byte)alpha;
					colorTable[4 * i + redIndex] = rgb[0];
					colorTable[4 * i + greenIndex] = rgb[1];
					colorTable[4 * i + blueIndex] = rgb[2];
				}
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = (double)column;
						double y = (double)row;
						inverseMatrix.TransformPoint(ref x, ref y);
						int index = (int)((((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255));
						if (index < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}
							index = 0;
						}
						else if (index >= StoreService.generatorCollection)
						{
							if (!shading.Extend[1])
							{
								continue;
							}
							index = 255;
						}
						Buffer.BlockCopy(colorTable, index * 4, array, (row * width + column) * 4, 4);
					}
				}
			}
		}

		internal static void UncheckEditor(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			double t1;
			if (!(shading.CosShading[PdfNames.Coords] is PdfCosArray coords) || coords.Length < 6)
			{
				return;
			}
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);
			double t0 = 0;
			t1 = 1;
			if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain && domain.Length > 1)
			{
				t0 = domain.GetElementAsNumber(0);
				t1 = domain.GetElementAsNumber(1);
			}
			double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();
			bool endCircleInside = false;
			if (r0 > r1)
			{
				if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
				{
					endCircleInside = true;
				}
			}
			Array array = null;
			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;
			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			if (intSurface != null)
			{
				array = intSurface.Bitmap;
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
					array = byteSurface.Bitmap;
				}
			}
			if (array != null)
			{
				double[] input = new double[1];
				byte[] colorTable = new byte[1024];
				byte[] rgb = new byte[3];
				for (int i = 0; i < StoreService.generatorCollection; i++)
				{
					input[0] = ((t1 - t0) * (double)i) / 256 + t0;
					double[] color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
					colorTable[4 * i + alphaIndex] = (byte)alpha;
					colorTable[4 * i + redIndex] = rgb[0];
					colorTable[4 * i + greenIndex] = rgb[1];
					colorTable[4 * i + blueIndex] = rgb[2];
				}
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = (double)column;
						double y = (double)row;
						inverseMatrix.TransformPoint(ref x, ref y);
						double b = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
						double c = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
						double t;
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
							double root = Math.Sqrt(discriminant);
							double tLow;
							double tHigh;
							if (a > 0)
							{
								tLow = (-b - root) / (2 * a);
								tHigh = (-b + root) / (2 * a);
							}
							else
							{
								tHigh = (-b - root) / (2 * a);
								tLow = (-b + root) / (2 * a);
							}
							if (endCircleInside)
							{
								if (tLow >= 0 || shading.Extend[0])
								{
									t = tLow;
								}
								else
								{
									t = tHigh;
								}
							}
							else if (tHigh <= 1 || shading.Extend[1])
							{
								t = tHigh;
							}
							else
							{
								t = tLow;
							}
							if (r0 + t * (r1 - r0) < 0)
							{
								continue;
							}
						}
						int index = (int)(t * 255);
						if (index < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}
							index = 0;
						}
						if (index >= StoreService.generatorCollection)
						{
							if (!shading.Extend[1])
							{
								continue;
							}
							index = 255;
						}
						Buffer.BlockCopy(colorTable, index * 4, array, (row * width + column) * 4, 4);
					}
				}
			}
		}

		internal static void ChangeServer(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			NodeOptions meshReader = new NodeOptions();
			if (!meshReader.RebuildStub(shading))
			{
				return;
			}
			ViewStream[] triangle = new ViewStream[] { new ViewStream(), new ViewStream(), new ViewStream() };
			while (!meshReader.AddSolution)
			{
				ViewStream vertex = new ViewStream();
				int edgeFlag = meshReader.AttachPath(vertex, matrix, conversionMode);
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
					{
						meshReader.AttachPath(triangle[i], matrix, conversionMode);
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
				StoreService.FillTriangle(surface, alpha, triangle);
			}
		}

		internal static void OpenDrive(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			int currentRow;
			int currentOffset;
			int nextOffset;
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
			{
				return;
			}
			NodeOptions meshReader = new NodeOptions();
			if (!meshReader.RebuildStub(shading))
			{
				return;
			}
			ViewStream[] rows = new ViewStream[verticesPerRow * 2];
			for (int i = 0; i < rows.Length; i++)
			{
				rows[i] = new ViewStream();
			}
			if (!meshReader.IncreaseToolbox(rows, 0, verticesPerRow, matrix, conversionMode))
			{
				return;
			}
			currentRow = 0;
			while (true)
			{
				currentOffset = currentRow * verticesPerRow;
				nextOffset = (1 - currentRow) * verticesPerRow;
				if (!meshReader.IncreaseToolbox(rows, nextOffset, verticesPerRow, matrix, conversionMode))
				{
					break;
				}
				ViewStream[] triangle = new ViewStream[3];
				for (int j = 1; j < verticesPerRow; j++)
				{
					triangle[0] = rows[currentOffset + j];
					triangle[1] = rows[nextOffset + j - 1];
					triangle[2] = rows[currentOffset + j - 1];
					StoreService.FillTriangle(surface, alpha, triangle);
					triangle[2] = rows[nextOffset + j];
					StoreService.FillTriangle(surface, alpha, triangle);
				}
				currentRow = 1 - currentRow;
			}
		}

		private static void FillTriangle(PdfRenderingSurface surface, int alpha, ViewStream[] vertices)
		{
			double minY = vertices[0].previousColor;
			double maxY = vertices[0].previousColor;
			for (int i = 1; i < 3; i++)
			{
				if (minY > vertices[i].previousColor)
				{
					minY = vertices[i].previousColor;
				}
				if (maxY < vertices[i].previousColor)
				{
					maxY = vertices[i].previousColor;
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
			Array array = null;
			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;
			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			if (intSurface != null)
			{
				array = intSurface.Bitmap;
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
					array = byteSurface.Bitmap;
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
				for (int k = 0; k < 3; k++)
				{
					ViewStream start = vertices[k];
					ViewStream end = vertices[(k + 1) % 3];
					if (StoreService.IntersectEdge(y, start.generatorCollection, start.previousColor, end.generatorCollection, end.previousColor, ref edgeX[count]))
					{
						edgeRed[count] = start.lastLog + (end.lastLog - start.lastLog) * (y - start.previousColor) / (end.previousColor - start.previousColor);
						edgeGreen[count] = start.urlLength + (end.urlLength - start.urlLength) * (y - start.previousColor) / (end.previousColor - start.previousColor);
						edgeBlue[count] = start.rootFilter + (end.rootFilter - start.rootFilter) * (y - start.previousColor) / (end.previousColor - start.previousColor);
						count++;
					}
				}
				if (count == 2)
				{
					int left = 0;
					int right = 0;
					int leftEdge = 0;
					int rightEdge = 0;
					if (edgeX[0] >= edgeX[1])
					{
						left = (int)Math.Floor(edgeX[1]);
						right = (int)Math.Ceiling(edgeX[0]);
						leftEdge = 1;
						rightEdge = 0;
					}
					else
					{
						left = (int)Math.Floor(edgeX[0]);
						right = (int)Math.Ceiling(edgeX[1]);
						leftEdge = 0;
						rightEdge = 1;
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
					double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
					double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
					double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);
					double red = edgeRed[leftEdge] + (startX - left) * redStep;
					double green = edgeGreen[leftEdge] + (startX - left) * greenStep;
					double blue = edgeBlue[leftEdge] + (startX - left) * blueStep;
					for (int x = startX; x < endX; x++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;
						pixel[redIndex] = (byte)(red * 255 + 0.5);
						pixel[greenIndex] = (byte)(green * 255 + 0.5);
						pixel[blueIndex] = (byte)(blue * 255 + 0.5);
						Buffer.BlockCopy(pixel, 0, array, (y * width + x) * 4, 4);
					}
				}
			}
		}
	}
}
