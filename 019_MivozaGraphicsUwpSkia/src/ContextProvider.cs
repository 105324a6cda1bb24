using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Uwp.Skia
{
	internal class ContextProvider
	{
		internal const int parentMessage = 256;

		private static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix pageMatrix)
		{
			PdfMatrix shadingMatrix = new PdfMatrix();
			PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
			if (matrixArray != null)
			{
				shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1),
					matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3),
					matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
			}
			PdfMatrix inverse = new PdfMatrix(pageMatrix);
			inverse.Invert();
			PdfMatrix shadingInverse = new PdfMatrix(shadingMatrix);
			shadingInverse.Invert();
			inverse.Multiply(shadingInverse, true);
			return inverse;
		}

		private static bool IntersectEdge(int scanline, double startX, double startY, double endX, double endY, ref double intersectionX)
		{
			if (startY == endY)
				return false;
			if (startY < endY)
			{
				if (scanline < startY || scanline >= endY)
					return false;
			}
			else
			{
				if (scanline < endY || scanline >= startY)
					return false;
			}
			intersectionX = startX + ((endX - startX) * (scanline - startY)) / (endY - startY);
			return true;
		}

		internal static void OpenDatabase(GraphicShading shading, PdfStripRenderingSurface<int> surface,
			PdfMatrix matrix, int alpha, int colorOptions)
		{
			PdfMatrix inverse = GetInverseShadingMatrix(shading, matrix);
			if (inverse == null)
				return;
			double xMin = 0.0;
			double xMax = 1.0;
			double yMin = 0.0;
			double yMax = 1.0;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length < 4)
					return;
				xMin = domain.GetElementAsNumber(0);
				xMax = domain.GetElementAsNumber(1);
				yMin = domain.GetElementAsNumber(2);
				yMax = domain.GetElementAsNumber(3);
			}
			int width = surface.Width;
			int height = surface.Height;
			double[] point = new double[2];
			double[] color;
			byte[] rgba = new byte[4] { 0, 0, 0, (byte)alpha };
			int[][] bitmap = surface.Bitmap;
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverse.TransformPoint(ref x, ref y);
					if (x < xMin || x > xMax || y < yMin || y > yMax)
						continue;
					point[0] = x;
					point[1] = y;
					color = shading.CalculateColor(point);
					shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorOptions);
					bitmap[row][column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
				}
			}
		}

		internal static void OpenDatabase(GraphicShading shading, PdfStripRenderingSurface<byte> surface,
			PdfMatrix matrix, int alpha, int colorOptions)
		{
			PdfMatrix inverse = GetInverseShadingMatrix(shading, matrix);
			if (inverse == null)
				return;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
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
			byte[] rgba = new byte[4] { 0, 0, 0, (byte)alpha };
			byte[][] bitmap = surface.Bitmap;
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverse.TransformPoint(ref x, ref y);
					if (x < xMin || x > xMax || y < yMin || y > yMax)
						continue;
					point[0] = x;
					point[1] = y;
					color = shading.CalculateColor(point);
					shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorOptions);
					Buffer.BlockCopy(rgba, 0, bitmap[row], column * 4, 4);
				}
			}
		}

		internal static void FormatCommand(GraphicShading shading, PdfStripRenderingSurface<int> surface,
			PdfMatrix matrix, int alpha, int colorOptions)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 4)
				return;
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			double domainStart = 0.0;
			double domainEnd = 1.0;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domainStart = domain.GetElementAsNumber(0);
					domainEnd = domain.GetElementAsNumber(1);
				}
			}
			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double lengthSquared = (dx * dx) + (dy * dy);
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			int[][] bitmap = surface.Bitmap;
			int alphaIndex = 3;
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			double[] parameter = new double[1];
			double[] color;
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			for (int index = 0; index < parentMessage; index++)
			{
				parameter[0] = (((domainEnd - domainStart) * (double)index) / 256) + domainStart;
				color = shading.CalculateColor(parameter);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
				colorTable[(4 * index) + alphaIndex] = (byte)alpha;
				colorTable[(4 * index) + redIndex] = rgb[0];
				colorTable[(4 * index) + greenIndex] = rgb[1];
				colorTable[(4 * index) + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverse.TransformPoint(ref x, ref y);
					int entry = (int)(((((x - x0) * dx) + ((y - y0) * dy)) / lengthSquared) * 255);
					if (entry < 0)
					{
						if (!shading.Extend[0])
							continue;
						entry = 0;
					}
					else if (entry >= parentMessage)
					{
						if (!shading.Extend[1])
							continue;
						entry = 255;
					}
					Buffer.BlockCopy(colorTable, entry * 4, bitmap[row], column * 4, 4);
				}
			}
		}

		internal static void FormatCommand(GraphicShading shading, PdfStripRenderingSurface<byte> surface,
			PdfMatrix matrix, int alpha, int colorOptions)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 4)
				return;
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			double domainStart = 0.0;
			double domainEnd = 1.0;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domainStart = domain.GetElementAsNumber(0);
					domainEnd = domain.GetElementAsNumber(1);
				}
			}
			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double lengthSquared = (dx * dx) + (dy * dy);
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			double[] parameter = new double[1];
			double[] color;
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			for (int index = 0; index < parentMessage; index++)
			{
				parameter[0] = (((domainEnd - domainStart) * (double)index) / 256) + domainStart;
				color = shading.CalculateColor(parameter);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
				colorTable[(4 * index) + alphaIndex] = (byte)alpha;
				colorTable[(4 * index) + redIndex] = rgb[0];
				colorTable[(4 * index) + greenIndex] = rgb[1];
				colorTable[(4 * index) + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverse.TransformPoint(ref x, ref y);
					int entry = (int)(((((x - x0) * dx) + ((y - y0) * dy)) / lengthSquared) * 255);
					if (entry < 0)
					{
						if (!shading.Extend[0])
							continue;
						entry = 0;
					}
					else if (entry >= parentMessage)
					{
						if (!shading.Extend[1])
							continue;
						entry = 255;
					}
					Buffer.BlockCopy(colorTable, entry * 4, bitmap[row], column * 4, 4);
				}
			}
		}

		internal static void ClearNetwork(GraphicShading shading, PdfStripRenderingSurface<int> surface,
			PdfMatrix matrix, int alpha, int colorOptions)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 6)
				return;
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);
			double domainStart = 0.0;
			double domainEnd = 1.0;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}
			double quadA = ((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)) - ((r0 - r1) * (r0 - r1));
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			bool endCircleInside = false;
			if (r0 > r1)
			{
				if (Math.Sqrt(((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1))) < (r0 - r1))
					endCircleInside = true;
			}
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			int alphaIndex = 3;
			int[][] bitmap = surface.Bitmap;
			double[] parameter = new double[1];
			double[] color;
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			for (int index = 0; index < parentMessage; index++)
			{
				parameter[0] = (((domainEnd - domainStart) * (double)index) / 256) + domainStart;
				color = shading.CalculateColor(parameter);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
				colorTable[(4 * index) + alphaIndex] = (byte)alpha;
				colorTable[(4 * index) + redIndex] = rgb[0];
				colorTable[(4 * index) + greenIndex] = rgb[1];
				colorTable[(4 * index) + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverse.TransformPoint(ref x, ref y);
					double quadB = -2 * (((x - x0) * (x1 - x0)) + ((y - y0) * (y1 - y0)) + (r0 * (r1 - r0)));
					double quadC = ((x - x0) * (x - x0)) + ((y - y0) * (y - y0)) - (r0 * r0);
					double t;
					int entry;
					if (quadA == 0)
						t = -quadC / quadB;
					else
					{
						double discriminant = (quadB * quadB) - (4 * quadA * quadC);
						if (discriminant < 0)
							continue;
						double root = Math.Sqrt(discriminant);
						double t1, t2;
						if (quadA > 0)
						{
							t1 = (-quadB - root) / (2 * quadA);
							t2 = (-quadB + root) / (2 * quadA);
						}
						else
						{
							t2 = (-quadB - root) / (2 * quadA);
							t1 = (-quadB + root) / (2 * quadA);
						}
						if (endCircleInside)
						{
							if (t1 >= 0 || shading.Extend[0])
								t = t1;
							else
								t = t2;
						}
						else
						{
							if (t2 <= 1 || shading.Extend[1])
								t = t2;
							else
								t = t1;
						}
						if (r0 + t * (r1 - r0) < 0)
							continue;
					}
					entry = (int)(t * 255);
					if (entry < 0)
					{
						if (!shading.Extend[0])
							continue;
						entry = 0;
					}
					if (entry >= parentMessage)
					{
						if (!shading.Extend[1])
							continue;
						entry = 255;
					}
					Buffer.BlockCopy(colorTable, entry * 4, bitmap[row], column * 4, 4);
				}
			}
		}

		internal static void ClearNetwork(GraphicShading shading, PdfStripRenderingSurface<byte> surface,
			PdfMatrix matrix, int alpha, int colorOptions)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 6)
				return;
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);
			double domainStart = 0.0;
			double domainEnd = 1.0;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domainStart = domain.GetElementAsNumber(0);
					domainEnd = domain.GetElementAsNumber(1);
				}
			}
			double quadA = ((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)) - ((r0 - r1) * (r0 - r1));
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			bool endCircleInside = false;
			if (r0 > r1)
			{
				if (Math.Sqrt(((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1))) < (r0 - r1))
					endCircleInside = true;
			}
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			double[] parameter = new double[1];
			double[] color;
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			for (int index = 0; index < parentMessage; index++)
			{
				parameter[0] = (((domainEnd - domainStart) * (double)index) / 256) + domainStart;
				color = shading.CalculateColor(parameter);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
				colorTable[(4 * index) + alphaIndex] = (byte)alpha;
				colorTable[(4 * index) + redIndex] = rgb[0];
				colorTable[(4 * index) + greenIndex] = rgb[1];
				colorTable[(4 * index) + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverse.TransformPoint(ref x, ref y);
					double quadB = -2 * (((x - x0) * (x1 - x0)) + ((y - y0) * (y1 - y0)) + (r0 * (r1 - r0)));
					double quadC = ((x - x0) * (x - x0)) + ((y - y0) * (y - y0)) - (r0 * r0);
					double t;
					int entry;
					if (quadA == 0)
						t = -quadC / quadB;
					else
					{
						double discriminant = (quadB * quadB) - (4 * quadA * quadC);
						if (discriminant < 0)
							continue;
						double root = Math.Sqrt(discriminant);
						double t1, t2;
						if (quadA > 0)
						{
							t1 = (-quadB - root) / (2 * quadA);
							t2 = (-quadB + root) / (2 * quadA);
						}
						else
						{
							t2 = (-quadB - root) / (2 * quadA);
							t1 = (-quadB + root) / (2 * quadA);
						}
						if (endCircleInside)
						{
							if (t1 >= 0 || shading.Extend[0])
								t = t1;
							else
								t = t2;
						}
						else
						{
							if (t2 <= 1 || shading.Extend[1])
								t = t2;
							else
								t = t1;
						}
						if (r0 + t * (r1 - r0) < 0)
							continue;
					}
					entry = (int)(t * 255);
					if (entry < 0)
					{
						if (!shading.Extend[0])
							continue;
						entry = 0;
					}
					if (entry >= parentMessage)
					{
						if (!shading.Extend[1])
							continue;
						entry = 255;
					}
					Buffer.BlockCopy(colorTable, entry * 4, bitmap[row], column * 4, 4);
				}
			}
		}

		internal static void ProcessDatabase(GraphicShading shading, PdfStripRenderingSurface<int> surface,
			PdfMatrix matrix, int alpha, int colorOptions)
		{
			MenuSite reader = new MenuSite();
			if (!reader.RebuildSymbol(shading))
				return;
			ProcessResolver[] triangle = new ProcessResolver[3] { new ProcessResolver(), new ProcessResolver(), new ProcessResolver() };
			while (!reader.CheckDatabase)
			{
				ProcessResolver vertex = new ProcessResolver();
				int flag = reader.ListEmulator(vertex, matrix, colorOptions);
				if (flag == 0)
				{
					triangle[0] = vertex;
					for (int index = 1; index < 3; index++)
					{
						reader.ListEmulator(triangle[index], matrix, colorOptions);
					}
				}
				else
				{
					if (flag == 1)
						triangle[0] = triangle[1];
					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}
				FillTriangle(surface, alpha, triangle);
			}
		}

		internal static void ProcessDatabase(GraphicShading shading, PdfStripRenderingSurface<byte> surface,
			PdfMatrix matrix, int alpha, int colorOptions)
		{
			MenuSite reader = new MenuSite();
			if (!reader.RebuildSymbol(shading))
				return;
			ProcessResolver[] triangle = new ProcessResolver[3] { new ProcessResolver(), new ProcessResolver(), new ProcessResolver() };
			while (!reader.CheckDatabase)
			{
				ProcessResolver vertex = new ProcessResolver();
				int flag = reader.ListEmulator(vertex, matrix, colorOptions);
				if (flag == 0)
				{
					triangle[0] = vertex;
					for (int index = 1; index < 3; index++)
					{
						reader.ListEmulator(triangle[index], matrix, colorOptions);
					}
				}
				else
				{
					if (flag == 1)
						triangle[0] = triangle[1];
					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}
				FillTriangle(surface, alpha, triangle);
			}
		}

		internal static void RegisterGroup(GraphicShading shading, PdfStripRenderingSurface<int> surface,
			PdfMatrix matrix, int alpha, int colorOptions)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
				return;
			MenuSite reader = new MenuSite();
			if (!reader.RebuildSymbol(shading))
				return;
			ProcessResolver[] vertices = new ProcessResolver[verticesPerRow * 2];
			for (int index = 0; index < vertices.Length; index++)
				vertices[index] = new ProcessResolver();
			if (!reader.LoadReference(vertices, 0, verticesPerRow, matrix, colorOptions))
				return;
			int currentRow = 0;
			while (true)
			{
				int currentOffset = currentRow * verticesPerRow;
				int nextOffset = (1 - currentRow) * verticesPerRow;
				if (!reader.LoadReference(vertices, nextOffset, verticesPerRow, matrix, colorOptions))
					return;
				ProcessResolver[] triangle = new ProcessResolver[3];
				for (int column = 1; column < verticesPerRow; column++)
				{
					triangle[0] = vertices[currentOffset + column];
					triangle[1] = vertices[nextOffset + column - 1];
					triangle[2] = vertices[currentOffset + column - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = vertices[nextOffset + column];
					FillTriangle(surface, alpha, triangle);
				}
				currentRow = 1 - currentRow;
			}
		}

		internal static void RegisterGroup(GraphicShading shading, PdfStripRenderingSurface<byte> surface,
			PdfMatrix matrix, int alpha, int colorOptions)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
				return;
			MenuSite reader = new MenuSite();
			if (!reader.RebuildSymbol(shading))
				return;
			ProcessResolver[] vertices = new ProcessResolver[verticesPerRow * 2];
			for (int index = 0; index < vertices.Length; index++)
				vertices[index] = new ProcessResolver();
			if (!reader.LoadReference(vertices, 0, verticesPerRow, matrix, colorOptions))
				return;
			int currentRow = 0;
			while (true)
			{
				int currentOffset = currentRow * verticesPerRow;
				int nextOffset = (1 - currentRow) * verticesPerRow;
				if (!reader.LoadReference(vertices, nextOffset, verticesPerRow, matrix, colorOptions))
					return;
				ProcessResolver[] triangle = new ProcessResolver[3];
				for (int column = 1; column < verticesPerRow; column++)
				{
					triangle[0] = vertices[currentOffset + column];
					triangle[1] = vertices[nextOffset + column - 1];
					triangle[2] = vertices[currentOffset + column - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = vertices[nextOffset + column];
					FillTriangle(surface, alpha, triangle);
				}
				currentRow = 1 - currentRow;
			}
		}

		private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, ProcessResolver[] triangle)
		{
			double minY = triangle[0].firstMessage;
			double maxY = triangle[0].firstMessage;
			for (int vertexIndex = 1; vertexIndex < 3; vertexIndex++)
			{
				if (minY > triangle[vertexIndex].firstMessage)
					minY = triangle[vertexIndex].firstMessage;
				if (maxY < triangle[vertexIndex].firstMessage)
					maxY = triangle[vertexIndex].firstMessage;
			}
			if (minY == maxY)
				return;
			int startRow = (int)Math.Floor(minY);
			int endRow = (int)Math.Ceiling(maxY);
			if (startRow < 0)
				startRow = 0;

			int width = surface.Width;
			int height = surface.Height;
			byte[] pixel = new byte[4];
			double[] intersections = new double[3];
			double[] reds = new double[3];
			double[] greens = new double[3];
			double[] blues = new double[3];

			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			int alphaIndex = 3;

			int[][] bitmap = surface.Bitmap;
			pixel[alphaIndex] = (byte)alpha;

			if (endRow >= height)
				endRow = height - 1;

			for (int row = startRow; row <= endRow; row++)
			{
				int count = 0;
				for (int edge = 0; edge < 3; edge++)
				{
					ProcessResolver start = triangle[edge];
					ProcessResolver end = triangle[(edge + 1) % 3];
					if (IntersectEdge(row, start.parentMessage, start.firstMessage, end.parentMessage, end.firstMessage, ref intersections[count]) == true)
					{
						reds[count] = start.previousUrl + ((end.previousUrl - start.previousUrl) * (row - start.firstMessage)) / (end.firstMessage - start.firstMessage);
						greens[count] = start.firstLine + ((end.firstLine - start.firstLine) * (row - start.firstMessage)) / (end.firstMessage - start.firstMessage);
						blues[count] = start.namesList + ((end.namesList - start.namesList) * (row - start.firstMessage)) / (end.firstMessage - start.firstMessage);
						count++;
					}
				}
				if (count == 2)
				{
					int left, right, leftEdge, rightEdge;
					if (intersections[0] < intersections[1])
					{
						left = (int)Math.Floor(intersections[0]);
						right = (int)Math.Ceiling(intersections[1]);
						leftEdge = 0;
						rightEdge = 1;
					}
					else
					{
						left = (int)Math.Floor(intersections[1]);
						right = (int)Math.Ceiling(intersections[0]);
						leftEdge = 1;
						rightEdge = 0;
					}
					int startColumn = left;
					int endColumn = right;
					if (startColumn < 0)
						startColumn = 0;
					if (endColumn > width)
						endColumn = width;
					double redStep = (reds[rightEdge] - reds[leftEdge]) / (right - left);
					double greenStep = (greens[rightEdge] - greens[leftEdge]) / (right - left);
					double blueStep = (blues[rightEdge] - blues[leftEdge]) / (right - left);
					double red = reds[leftEdge] + (startColumn - left) * redStep;
					double green = greens[leftEdge] + (startColumn - left) * greenStep;
					double blue = blues[leftEdge] + (startColumn - left) * blueStep;

					for (int column = startColumn; column < endColumn; column++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;
						pixel[redIndex] = (byte)(red * 255 + 0.5);
						pixel[greenIndex] = (byte)(green * 255 + 0.5);
						pixel[blueIndex] = (byte)(blue * 255 + 0.5);
						Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
					}
				}
			}
		}

		private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, ProcessResolver[] triangle)
		{
			double minY = triangle[0].firstMessage;
			double maxY = triangle[0].firstMessage;
			for (int vertexIndex = 1; vertexIndex < 3; vertexIndex++)
			{
				if (minY > triangle[vertexIndex].firstMessage)
					minY = triangle[vertexIndex].firstMessage;
				if (maxY < triangle[vertexIndex].firstMessage)
					maxY = triangle[vertexIndex].firstMessage;
			}
			if (minY == maxY)
				return;
			int startRow = (int)Math.Floor(minY);
			int endRow = (int)Math.Ceiling(maxY);
			if (startRow < 0)
				startRow = 0;
			int width = surface.Width;
			int height = surface.Height;
			byte[] pixel = new byte[4];
			double[] intersections = new double[3];
			double[] reds = new double[3];
			double[] greens = new double[3];
			double[] blues = new double[3];
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			pixel[alphaIndex] = (byte)alpha;
			if (endRow >= height)
				endRow = height - 1;
			for (int row = startRow; row <= endRow; row++)
			{
				int count = 0;
				for (int edge = 0; edge < 3; edge++)
				{
					ProcessResolver start = triangle[edge];
					ProcessResolver end = triangle[(edge + 1) % 3];
					if (IntersectEdge(row, start.parentMessage, start.firstMessage, end.parentMessage, end.firstMessage, ref intersections[count]) == true)
					{
						reds[count] = start.previousUrl + ((end.previousUrl - start.previousUrl) * (row - start.firstMessage)) / (end.firstMessage - start.firstMessage);
						greens[count] = start.firstLine + ((end.firstLine - start.firstLine) * (row - start.firstMessage)) / (end.firstMessage - start.firstMessage);
						blues[count] = start.namesList + ((end.namesList - start.namesList) * (row - start.firstMessage)) / (end.firstMessage - start.firstMessage);
						count++;
					}
				}
				if (count == 2)
				{
					int left, right, leftEdge, rightEdge;
					if (intersections[0] < intersections[1])
					{
						left = (int)Math.Floor(intersections[0]);
						right = (int)Math.Ceiling(intersections[1]);
						leftEdge = 0;
						rightEdge = 1;
					}
					else
					{
						left = (int)Math.Floor(intersections[1]);
						right = (int)Math.Ceiling(intersections[0]);
						leftEdge = 1;
						rightEdge = 0;
					}
					int startColumn = left;
					int endColumn = right;
					if (startColumn < 0)
						startColumn = 0;
					if (endColumn > width)
						endColumn = width;
					double redStep = (reds[rightEdge] - reds[leftEdge]) / (right - left);
					double greenStep = (greens[rightEdge] - greens[leftEdge]) / (right - left);
					double blueStep = (blues[rightEdge] - blues[leftEdge]) / (right - left);
					double red = reds[leftEdge] + (startColumn - left) * redStep;
					double green = greens[leftEdge] + (startColumn - left) * greenStep;
					double blue = blues[leftEdge] + (startColumn - left) * blueStep;
					for (int column = startColumn; column < endColumn; column++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;
						pixel[redIndex] = (byte)(red * 255 + 0.5);
						pixel[greenIndex] = (byte)(green * 255 + 0.5);
						pixel[blueIndex] = (byte)(blue * 255 + 0.5);
						Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
					}
				}
			}
		}

		internal static void OpenDatabase(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			PdfMatrix inverse = GetInverseShadingMatrix(shading, matrix);
			if (inverse == null)
				return;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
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
			byte[] rgba = new byte[4] { 0, 0, 0, (byte)alpha };
			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			if (intSurface != null)
			{
				int[] bitmap = intSurface.Bitmap;
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = column;
						double y = row;
						inverse.TransformPoint(ref x, ref y);
						if (x < xMin || x > xMax || y < yMin || y > yMax)
							continue;
						point[0] = x;
						point[1] = y;
						color = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorOptions);
						bitmap[row * width + column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
					}
				}
				return;
			}
			PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
			if (byteSurface != null)
			{
				byte[] bitmap = byteSurface.Bitmap;
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = column;
						double y = row;
						inverse.TransformPoint(ref x, ref y);
						if (x < xMin || x > xMax || y < yMin || y > yMax)
							continue;
						point[0] = x;
						point[1] = y;
						color = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorOptions);
						Buffer.BlockCopy(rgba, 0, bitmap, (row * width + column) * 4, 4);
					}
				}
			}
		}

		internal static void FormatCommand(GraphicShading shading, PdfRenderingSurface surface,
			PdfMatrix matrix, int alpha, int colorOptions)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 4)
				return;
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			double domainStart = 0.0;
			double domainEnd = 1.0;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}
			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double lengthSquared = (dx * dx) + (dy * dy);
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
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
				double[] parameter = new double[1];
				double[] color;
				byte[] colorTable = new byte[1024];
				byte[] rgb = new byte[3];
				for (int index = 0; index < parentMessage; index++)
				{
					parameter[0] = (((domainEnd - domainStart) * (double)index) / 256) + domainStart;
					color = shading.CalculateColor(parameter);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
					colorTable[(4 * index) + alphaIndex] = (byte)alpha;
					colorTable[(4 * index) + redIndex] = rgb[0];
					colorTable[(4 * index) + greenIndex] = rgb[1];
					colorTable[(4 * index) + blueIndex] = rgb[2];
				}
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = column;
						double y = row;
						inverse.TransformPoint(ref x, ref y);
						int entry = (int)(((((x - x0) * dx) + ((y - y0) * dy)) / lengthSquared) * 255);
						if (entry < 0)
						{
							if (!shading.Extend[0])
								continue;
							entry = 0;
						}
						else if (entry >= parentMessage)
						{
							if (!shading.Extend[1])
								continue;
							entry = 255;
						}
						Buffer.BlockCopy(colorTable, entry * 4, bitmap, (row * width + column) * 4, 4);
					}
				}
			}
		}

		internal static void ClearNetwork(GraphicShading shading, PdfRenderingSurface surface,
			PdfMatrix matrix, int alpha, int colorOptions)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 6)
				return;
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);
			double domainStart = 0.0;
			double domainEnd = 1.0;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}
			double quadA = ((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)) - ((r0 - r1) * (r0 - r1));
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			bool endCircleInside = false;
			if (r0 > r1)
			{
				if (Math.Sqrt(((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1))) < (r0 - r1))
					endCircleInside = true;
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
				double[] parameter = new double[1];
				double[] color;
				byte[] colorTable = new byte[1024];
				byte[] rgb = new byte[3];
				for (int index = 0; index < parentMessage; index++)
				{
					parameter[0] = (((domainEnd - domainStart) * (double)index) / 256) + domainStart;
					color = shading.CalculateColor(parameter);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
					colorTable[(4 * index) + alphaIndex] = (byte)alpha;
					colorTable[(4 * index) + redIndex] = rgb[0];
					colorTable[(4 * index) + greenIndex] = rgb[1];
					colorTable[(4 * index) + blueIndex] = rgb[2];
				}
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = column;
						double y = row;
						inverse.TransformPoint(ref x, ref y);
						double quadB = -2 * (((x - x0) * (x1 - x0)) + ((y - y0) * (y1 - y0)) + (r0 * (r1 - r0)));
						double quadC = ((x - x0) * (x - x0)) + ((y - y0) * (y - y0)) - (r0 * r0);
						double t;
						int entry;
						if (quadA == 0)
							t = -quadC / quadB;
						else
						{
							double discriminant = (quadB * quadB) - (4 * quadA * quadC);
							if (discriminant < 0)
								continue;
							double root = Math.Sqrt(discriminant);
							double t1, t2;
							if (quadA > 0)
							{
								t1 = (-quadB - root) / (2 * quadA);
								t2 = (-quadB + root) / (2 * quadA);
							}
							else
							{
								t2 = (-quadB - root) / (2 * quadA);
								t1 = (-quadB + root) / (2 * quadA);
							}
							if (endCircleInside)
							{
								if (t1 >= 0 || shading.Extend[0])
									t = t1;
								else
									t = t2;
							}
							else
							{
								if (t2 <= 1 || shading.Extend[1])
									t = t2;
								else
									t = t1;
							}
							if (r0 + t * (r1 - r0) < 0)
								continue;
						}
						entry = (int)(t * 255);
						if (entry < 0)
						{
							if (!shading.Extend[0])
								continue;
							entry = 0;
						}
						if (entry >= parentMessage)
						{
							if (!shading.Extend[1])
								continue;
							entry = 255;
						}
						Buffer.BlockCopy(colorTable, entry * 4, bitmap, (row * width + column) * 4, 4);
					}
				}
			}
		}

		internal static void ProcessDatabase(GraphicShading shading, PdfRenderingSurface surface,
			PdfMatrix matrix, int alpha, int colorOptions)
		{
			MenuSite reader = new MenuSite();
			if (!reader.RebuildSymbol(shading))
				return;
			ProcessResolver[] triangle = new ProcessResolver[3] { new ProcessResolver(), new ProcessResolver(), new ProcessResolver() };
			while (!reader.CheckDatabase)
			{
				ProcessResolver vertex = new ProcessResolver();
				int flag = reader.ListEmulator(vertex, matrix, colorOptions);
				if (flag == 0)
				{
					triangle[0] = vertex;
					for (int index = 1; index < 3; index++)
					{
						reader.ListEmulator(triangle[index], matrix, colorOptions);
					}
				}
				else
				{
					if (flag == 1)
						triangle[0] = triangle[1];
					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}
				FillTriangle(surface, alpha, triangle);
			}
		}

		internal static void RegisterGroup(GraphicShading shading, PdfRenderingSurface surface,
			PdfMatrix matrix, int alpha, int colorOptions)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
				return;
			MenuSite reader = new MenuSite();
			if (!reader.RebuildSymbol(shading))
				return;
			ProcessResolver[] vertices = new ProcessResolver[verticesPerRow * 2];
			for (int index = 0; index < vertices.Length; index++)
				vertices[index] = new ProcessResolver();
			if (!reader.LoadReference(vertices, 0, verticesPerRow, matrix, colorOptions))
				return;
			int currentRow = 0;
			while (true)
			{
				int currentOffset = currentRow * verticesPerRow;
				int nextOffset = (1 - currentRow) * verticesPerRow;
				if (!reader.LoadReference(vertices, nextOffset, verticesPerRow, matrix, colorOptions))
					return;
				ProcessResolver[] triangle = new ProcessResolver[3];
				for (int column = 1; column < verticesPerRow; column++)
				{
					triangle[0] = vertices[currentOffset + column];
					triangle[1] = vertices[nextOffset + column - 1];
					triangle[2] = vertices[currentOffset + column - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = vertices[nextOffset + column];
					FillTriangle(surface, alpha, triangle);
				}
				currentRow = 1 - currentRow;
			}
		}

		private static void FillTriangle(PdfRenderingSurface surface, int alpha, ProcessResolver[] triangle)
		{
			double minY = triangle[0].firstMessage;
			double maxY = triangle[0].firstMessage;
			for (int vertexIndex = 1; vertexIndex < 3; vertexIndex++)
			{
				if (minY > triangle[vertexIndex].firstMessage)
					minY = triangle[vertexIndex].firstMessage;
				if (maxY < triangle[vertexIndex].firstMessage)
					maxY = triangle[vertexIndex].firstMessage;
			}
			if (minY == maxY)
				return;
			int startRow = (int)Math.Floor(minY);
			int endRow = (int)Math.Ceiling(maxY);
			if (startRow < 0)
				startRow = 0;
			int width = surface.Width;
			int height = surface.Height;
			byte[] pixel = new byte[4];
			double[] intersections = new double[3];
			double[] reds = new double[3];
			double[] greens = new double[3];
			double[] blues = new double[3];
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
			if (endRow >= height)
				endRow = height - 1;
			for (int row = startRow; row <= endRow; row++)
			{
				int count = 0;
				for (int edge = 0; edge < 3; edge++)
				{
					ProcessResolver start = triangle[edge];
					ProcessResolver end = triangle[(edge + 1) % 3];
					if (IntersectEdge(row, start.parentMessage, start.firstMessage, end.parentMessage, end.firstMessage, ref intersections[count]) == true)
					{
						reds[count] = start.previousUrl + ((end.previousUrl - start.previousUrl) * (row - start.firstMessage)) / (end.firstMessage - start.firstMessage);
						greens[count] = start.firstLine + ((end.firstLine - start.firstLine) * (row - start.firstMessage)) / (end.firstMessage - start.firstMessage);
						blues[count] = start.namesList + ((end.namesList - start.namesList) * (row - start.firstMessage)) / (end.firstMessage - start.firstMessage);
						count++;
					}
				}
				if (count == 2)
				{
					int left, right, leftEdge, rightEdge;
					if (intersections[0] < intersections[1])
					{
						left = (int)Math.Floor(intersections[0]);
						right = (int)Math.Ceiling(intersections[1]);
						leftEdge = 0;
						rightEdge = 1;
					}
					else
					{
						left = (int)Math.Floor(intersections[1]);
						right = (int)Math.Ceiling(intersections[0]);
						leftEdge = 1;
						rightEdge = 0;
					}
					int startColumn = left;
					int endColumn = right;
					if (startColumn < 0)
						startColumn = 0;
					if (endColumn > width)
						endColumn = width;
					double redStep = (reds[rightEdge] - reds[leftEdge]) / (right - left);
					double greenStep = (greens[rightEdge] - greens[leftEdge]) / (right - left);
					double blueStep = (blues[rightEdge] - blues[leftEdge]) / (right - left);
					double red = reds[leftEdge] + (startColumn - left) * redStep;
					double green = greens[leftEdge] + (startColumn - left) * greenStep;
					double blue = blues[leftEdge] + (startColumn - left) * blueStep;
					for (int column = startColumn; column < endColumn; column++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;
						pixel[redIndex] = (byte)(red * 255 + 0.5);
						pixel[greenIndex] = (byte)(green * 255 + 0.5);
						pixel[blueIndex] = (byte)(blue * 255 + 0.5);
						Buffer.BlockCopy(pixel, 0, bitmap, (row * width + column) * 4, 4);
					}
				}
			}
		}
	}
}
