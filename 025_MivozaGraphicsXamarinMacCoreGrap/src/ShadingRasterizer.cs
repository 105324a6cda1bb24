using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	internal class ShadingRasterizer
	{
		#region Constructors
		public ShadingRasterizer()
		{
		}
		#endregion

		internal const int ColorTableSize = 256;
		#region Methods
		#region API	
		static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix matrix)
		{
			PdfMatrix shadingMatrix = new PdfMatrix();
			PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
			if (matrixArray != null)
			{
				shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2),
					matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
			}
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			PdfMatrix shadingInverse = new PdfMatrix(shadingMatrix);
			shadingInverse.Invert();
			inverse.Multiply(shadingInverse, true);
			return inverse;
		}

		static bool GetEdgeIntersection(int line, double startX, double startY, double endX, double endY, ref double intersectionX)
		{
			if (startY == endY)
			{
				return false;
			}
			if (startY < endY)
			{
				if (line < startY || line >= endY)
				{
					return false;
				}
			}
			else
			{
				if (line < endY || line >= startY)
				{
					return false;
				}
			}
			intersectionX = startX + (endX - startX) * (line - startY) / (endY - startY);
			return true;
		}

		internal static void RenderFunctionShading(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfMatrix inverse = GetInverseShadingMatrix(shading, matrix);
			if (inverse == null)
			{
				return;
			}
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
			{
				return;
			}
			double minX = domain.GetElementAsNumber(0);
			double maxX = domain.GetElementAsNumber(1);
			double minY = domain.GetElementAsNumber(2);
			double maxY = domain.GetElementAsNumber(3);
			int width = ((PdfRenderingSurface)surface).Width;
			int height = ((PdfRenderingSurface)surface).Height;
			double[] input = new double[2];
			double[] color;
			byte[] rgb = new byte[4];
			rgb[3] = (byte)alpha;
			int[][] bitmap = surface.Bitmap;
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverse.TransformPoint(ref x, ref y);
					if (x < minX || x > maxX || y < minY || y > maxY)
					{
						continue;
					}
					input[0] = x;
					input[1] = y;
					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
					bitmap[row][column] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
				}
			}
		}

		internal static void RenderFunctionShading(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfMatrix inverse = GetInverseShadingMatrix(shading, matrix);
			if (inverse == null)
			{
				return;
			}
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
			{
				return;
			}
			double minX = domain.GetElementAsNumber(0);
			double maxX = domain.GetElementAsNumber(1);
			double minY = domain.GetElementAsNumber(2);
			double maxY = domain.GetElementAsNumber(3);
			int width = ((PdfRenderingSurface)surface).Width;
			int height = ((PdfRenderingSurface)surface).Height;
			double[] input = new double[2];
			double[] color;
			byte[] rgb = new byte[4];
			rgb[3] = (byte)alpha;
			byte[][] bitmap = surface.Bitmap;
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverse.TransformPoint(ref x, ref y);
					if (x < minX || x > maxX || y < minY || y > maxY)
					{
						continue;
					}
					input[0] = x;
					input[1] = y;
					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
					Buffer.BlockCopy(rgb, 0, bitmap[row], column * 4, 4);
				}
			}
		}

		internal static void RenderAxialShading(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 4)
			{
				return;
			}
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			double t0 = 0;
			double t1 = 1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				t0 = domain.GetElementAsNumber(0);
				t1 = domain.GetElementAsNumber(1);
			}
			int width = ((PdfRenderingSurface)surface).Width;
			int height = ((PdfRenderingSurface)surface).Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double lengthSquared = dx * dx + dy * dy;
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			int[][] bitmap = surface.Bitmap;
			int alphaIndex = 3;
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			double[] input = new double[1];
			double[] color;
			byte[] colorTable = new byte[ColorTableSize * 4];
			byte[] rgb = new byte[3];
			for (int index = 0; index < ShadingRasterizer.ColorTableSize; index++)
			{
				input[0] = (t1 - t0) * index / 256.0 + t0;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
				colorTable[4 * index + alphaIndex] = (byte)alpha;
				colorTable[4 * index + redIndex] = rgb[0];
				colorTable[4 * index + greenIndex] = rgb[1];
				colorTable[4 * index + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverse.TransformPoint(ref x, ref y);
					int tableIndex = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255);
					if (tableIndex < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						tableIndex = 0;
					}
					else if (tableIndex >= ShadingRasterizer.ColorTableSize)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						tableIndex = 255;
					}
					Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap[row], column * 4, 4);
				}
			}
		}

		internal static void RenderAxialShading(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 4)
			{
				return;
			}
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			double t0 = 0;
			double t1 = 1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}
			int width = ((PdfRenderingSurface)surface).Width;
			int height = ((PdfRenderingSurface)surface).Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double lengthSquared = dx * dx + dy * dy;
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			double[] input = new double[1];
			double[] color;
			byte[] colorTable = new byte[ColorTableSize * 4];
			byte[] rgb = new byte[3];
			for (int index = 0; index < ShadingRasterizer.ColorTableSize; index++)
			{
				input[0] = (t1 - t0) * index / 256.0 + t0;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
				colorTable[4 * index + alphaIndex] = (byte)alpha;
				colorTable[4 * index + redIndex] = rgb[0];
				colorTable[4 * index + greenIndex] = rgb[1];
				colorTable[4 * index + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverse.TransformPoint(ref x, ref y);
					int tableIndex = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255);
					if (tableIndex < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						tableIndex = 0;
					}
					else if (tableIndex >= ShadingRasterizer.ColorTableSize)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						tableIndex = 255;
					}
					Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap[row], column * 4, 4);
				}
			}
		}

		internal static void RenderRadialShading(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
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
			double t0 = 0;
			double t1 = 1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}
			double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = ((PdfRenderingSurface)surface).Width;
			int height = ((PdfRenderingSurface)surface).Height;
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			bool startCircleContainsEnd = false;
			if (r0 > r1)
			{
				if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
				{
					startCircleContainsEnd = true;
				}
			}

			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			int alphaIndex = 3;
			int[][] bitmap = surface.Bitmap;
			double[] input = new double[1];
			double[] color;
			byte[] colorTable = new byte[ColorTableSize * 4]; // map of color on the raster
			byte[] rgb = new byte[3]; // RGB 
			for (int index = 0; index < ShadingRasterizer.ColorTableSize; index++)
			{
				input[0] = (t1 - t0) * index / 256.0 + t0;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
				colorTable[4 * index + alphaIndex] = (byte)alpha;
				colorTable[4 * index + redIndex] = rgb[0];
				colorTable[4 * index + greenIndex] = rgb[1];
				colorTable[4 * index + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverse.TransformPoint(ref x, ref y);
					double quadraticB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					double quadraticC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
					double parameter;
					int tableIndex;

					if (quadraticA == 0)
					{
						parameter = -quadraticC / quadraticB;
					}
					else
					{
						double discriminant = quadraticB * quadraticB - 4 * quadraticA * quadraticC;
						if (discriminant < 0)
						{
							continue;
						}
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
						if (startCircleContainsEnd)
						{
							if ((smallerRoot >= 0) || (shading.Extend[0]))
							{
								parameter = smallerRoot;
							}
							else
							{
								parameter = largerRoot;
							}
						}
						else
						{
							if ((largerRoot <= 1) || (shading.Extend[1]))
							{
								parameter = largerRoot;
							}
							else
							{
								parameter = smallerRoot;
							}
						}
						if ((r0 + parameter * (r1 - r0)) < 0)
						{
							continue;
						}
					}
					tableIndex = (int)(parameter * 255);
					if (tableIndex < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						tableIndex = 0;
					}
					if (tableIndex >= ShadingRasterizer.ColorTableSize)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						tableIndex = 255;
					}
					Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap[row], column * 4, 4);
				}
			}
		}

		internal static void RenderRadialShading(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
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
			double t0 = 0;
			double t1 = 1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}
			double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = ((PdfRenderingSurface)surface).Width;
			int height = ((PdfRenderingSurface)surface).Height;
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			bool startCircleContainsEnd = false;
			if (r0 > r1)
			{
				if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
				{
					startCircleContainsEnd = true;
				}
			}
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			double[] input = new double[1];
			double[] color;
			byte[] colorTable = new byte[ColorTableSize * 4];
			byte[] rgb = new byte[3];
			for (int index = 0; index < ShadingRasterizer.ColorTableSize; index++)
			{
				input[0] = (t1 - t0) * index / 256.0 + t0;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
				colorTable[4 * index + alphaIndex] = (byte)alpha;
				colorTable[4 * index + redIndex] = rgb[0];
				colorTable[4 * index + greenIndex] = rgb[1];
				colorTable[4 * index + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverse.TransformPoint(ref x, ref y);
					double quadraticB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					double quadraticC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
					double parameter;
					int tableIndex;
					if (quadraticA == 0)
					{
						parameter = -quadraticC / quadraticB;
					}
					else
					{
						double discriminant = quadraticB * quadraticB - 4 * quadraticA * quadraticC;
						if (discriminant < 0)
						{
							continue;
						}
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
						if (startCircleContainsEnd)
						{
							if ((smallerRoot >= 0) || (shading.Extend[0]))
							{
								parameter = smallerRoot;
							}
							else
							{
								parameter = largerRoot;
							}
						}
						else
						{
							if ((largerRoot <= 1) || (shading.Extend[1]))
							{
								parameter = largerRoot;
							}
							else
							{
								parameter = smallerRoot;
							}
						}
						if ((r0 + parameter * (r1 - r0)) < 0)
						{
							continue;
						}
					}
					tableIndex = (int)(parameter * 255);
					if (tableIndex < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						tableIndex = 0;
					}
					if (tableIndex >= ShadingRasterizer.ColorTableSize)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						tableIndex = 255;
					}
					Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap[row], column * 4, 4);
				}
			}
		}

		internal static void RenderFreeFormMeshShading(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			ShadingVertex[] triangle;
			ShadingMeshReader reader = new ShadingMeshReader();
			if (!reader.Initialize(shading))
			{
				return;
			}
			triangle = new ShadingVertex[] { new ShadingVertex(), new ShadingVertex(), new ShadingVertex() };
			while (!reader.EndOfData)
			{
				ShadingVertex vertex = new ShadingVertex();
				int edgeFlag = reader.ReadVertex(vertex, matrix, renderingIntent);
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int index = 1; index < 3; index++)
					{
						reader.ReadVertex(triangle[index], matrix, renderingIntent);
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
				FillTriangle(surface, alpha, triangle);
			}
		}

		internal static void RenderFreeFormMeshShading(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			ShadingVertex[] triangle;
			ShadingMeshReader reader = new ShadingMeshReader();
			if (!reader.Initialize(shading))
			{
				return;
			}
			triangle = new ShadingVertex[] { new ShadingVertex(), new ShadingVertex(), new ShadingVertex() };
			while (!reader.EndOfData)
			{
				ShadingVertex vertex = new ShadingVertex();
				int edgeFlag = reader.ReadVertex(vertex, matrix, renderingIntent);
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int index = 1; index < 3; index++)
					{
						reader.ReadVertex(triangle[index], matrix, renderingIntent);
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
				FillTriangle(surface, alpha, triangle);
			}
		}

		internal static void RenderLatticeMeshShading(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			double verticesPerRowValue = shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (!(verticesPerRowValue >= 2) || verticesPerRowValue > int.MaxValue / 2)
			{
				return;
			}
			int verticesPerRow = (int)verticesPerRowValue;
			ShadingMeshReader reader = new ShadingMeshReader();
			if (!reader.Initialize(shading))
			{
				return;
			}
			ShadingVertex[] vertices = new ShadingVertex[verticesPerRow * 2];
			for (int index = 0; index < vertices.Length; index++)
			{
				vertices[index] = new ShadingVertex();
			}
			if (!reader.ReadVertices(vertices, 0, verticesPerRow, matrix, renderingIntent))
			{
				return;
			}
			int rowToggle = 0;
			while (true)
			{
				int currentRowStart = rowToggle * verticesPerRow;
				int nextRowStart = (1 - rowToggle) * verticesPerRow;
				if (!reader.ReadVertices(vertices, nextRowStart, verticesPerRow, matrix, renderingIntent))
				{
					return;
				}
				ShadingVertex[] triangle = new ShadingVertex[3];
				for (int index = 1; index < verticesPerRow; index++)
				{
					triangle[0] = vertices[currentRowStart + index];
					triangle[1] = vertices[nextRowStart + index - 1];
					triangle[2] = vertices[currentRowStart + index - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = vertices[nextRowStart + index];
					FillTriangle(surface, alpha, triangle);
				}
				rowToggle = 1 - rowToggle;
			}
		}

		internal static void RenderLatticeMeshShading(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			double verticesPerRowValue = shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (!(verticesPerRowValue >= 2) || verticesPerRowValue > int.MaxValue / 2)
			{
				return;
			}
			int verticesPerRow = (int)verticesPerRowValue;
			ShadingMeshReader reader = new ShadingMeshReader();
			if (!reader.Initialize(shading))
			{
				return;
			}
			ShadingVertex[] vertices = new ShadingVertex[verticesPerRow * 2];
			for (int index = 0; index < vertices.Length; index++)
			{
				vertices[index] = new ShadingVertex();
			}
			if (!reader.ReadVertices(vertices, 0, verticesPerRow, matrix, renderingIntent))
			{
				return;
			}
			int rowToggle = 0;
			while (true)
			{
				int currentRowStart = rowToggle * verticesPerRow;
				int nextRowStart = (1 - rowToggle) * verticesPerRow;
				if (!reader.ReadVertices(vertices, nextRowStart, verticesPerRow, matrix, renderingIntent))
				{
					return;
				}
				ShadingVertex[] triangle = new ShadingVertex[3];
				for (int index = 1; index < verticesPerRow; index++)
				{
					triangle[0] = vertices[currentRowStart + index];
					triangle[1] = vertices[nextRowStart + index - 1];
					triangle[2] = vertices[currentRowStart + index - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = vertices[nextRowStart + index];
					FillTriangle(surface, alpha, triangle);
				}
				rowToggle = 1 - rowToggle;
			}
		}

		private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, ShadingVertex[] triangle)
		{
			double minY = triangle[0].Y;
			double maxY = triangle[0].Y;
			for (int index = 1; index < 3; index++)
			{
				if (minY > triangle[index].Y)
				{
					minY = triangle[index].Y;
				}
				if (maxY < triangle[index].Y)
				{
					maxY = triangle[index].Y;
				}
			}
			if (minY == maxY)
			{
				return;
			}
			int firstLine, lastLine, width, height;
			firstLine = (int)Math.Floor(minY);
			lastLine = (int)Math.Ceiling(maxY);
			if (firstLine < 0)
			{
				firstLine = 0;
			}
			width = ((PdfRenderingSurface)surface).Width;
			height = ((PdfRenderingSurface)surface).Height;
			byte[] pixel = new byte[4];
			int spanStart, spanEnd, startEdge, endEdge;
			double[] edgeX = new double[3]; // edge start or end
			double[] edgeRed = new double[3]; // color section
			double[] edgeGreen = new double[3];
			double[] edgeBlue = new double[3];

			int startX, endX, edgeCount;
			double redStep, greenStep, blueStep, red, green, blue;
			int redIndex, greenIndex, blueIndex, alphaIndex;
			int[][] bitmap;

			redIndex = 2;
			greenIndex = 1;
			blueIndex = 0;
			alphaIndex = 3;
			bitmap = surface.Bitmap;
			pixel[alphaIndex] = (byte)alpha;
			if (lastLine >= height)
			{
				lastLine = height - 1;
			}
			for (int line = firstLine; line <= lastLine; line++)
			{ // each line
				edgeCount = 0;
				for (int edge = 0; edge < 3; edge++)
				{ // each edge
					ShadingVertex start, end;
					start = triangle[edge];
					end = triangle[(edge + 1) % 3];
					if (GetEdgeIntersection(line, start.X, start.Y, end.X, end.Y, ref edgeX[edgeCount]))
					{ // edge exists
						edgeRed[edgeCount] = start.Red + (end.Red - start.Red) * (line - start.Y) / (end.Y - start.Y);
						edgeGreen[edgeCount] = start.Green + (end.Green - start.Green) * (line - start.Y) / (end.Y - start.Y);
						edgeBlue[edgeCount] = start.Blue + (end.Blue - start.Blue) * (line - start.Y) / (end.Y - start.Y);
						edgeCount++;
					}
				}
				if (edgeCount == 2)
				{ // line intersects 2 edges
					if (edgeX[0] < edgeX[1])
					{
						spanStart = (int)Math.Floor(edgeX[0]);
						spanEnd = (int)Math.Ceiling(edgeX[1]);
						startEdge = 0;
						endEdge = 1;
					}
					else
					{
						spanStart = (int)Math.Floor(edgeX[1]);
						spanEnd = (int)Math.Ceiling(edgeX[0]);
						startEdge = 1;
						endEdge = 0;
					}
					startX = spanStart;
					endX = spanEnd;
					if (startX < 0)
					{
						startX = 0;
					}
					if (endX > width)
					{
						endX = width;
					}
					redStep = (edgeRed[endEdge] - edgeRed[startEdge]) / (spanEnd - spanStart);
					greenStep = (edgeGreen[endEdge] - edgeGreen[startEdge]) / (spanEnd - spanStart);
					blueStep = (edgeBlue[endEdge] - edgeBlue[startEdge]) / (spanEnd - spanStart);
					red = edgeRed[startEdge] + (startX - spanStart) * redStep;
					green = edgeGreen[startEdge] + (startX - spanStart) * greenStep;
					blue = edgeBlue[startEdge] + (startX - spanStart) * blueStep;
					for (int column = startX; column < endX; column++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;
						pixel[redIndex] = (byte)(red * 255 + 0.5);
						pixel[greenIndex] = (byte)(green * 255 + 0.5);
						pixel[blueIndex] = (byte)(blue * 255 + 0.5);
						Buffer.BlockCopy(pixel, 0, bitmap[line], column * 4, 4);
					}
				}
			}
		}

		private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, ShadingVertex[] triangle)
		{
			double minY = triangle[0].Y;
			double maxY = triangle[0].Y;
			for (int index = 1; index < 3; index++)
			{
				if (minY > triangle[index].Y)
				{
					minY = triangle[index].Y;
				}
				if (maxY < triangle[index].Y)
				{
					maxY = triangle[index].Y;
				}
			}
			if (minY == maxY)
			{
				return;
			}
			int firstLine, lastLine, width, height;
			firstLine = (int)Math.Floor(minY);
			lastLine = (int)Math.Ceiling(maxY);
			if (firstLine < 0)
			{
				firstLine = 0;
			}
			width = ((PdfRenderingSurface)surface).Width;
			height = ((PdfRenderingSurface)surface).Height;
			byte[] pixel = new byte[4];
			int spanStart, spanEnd, startEdge, endEdge;
			double[] edgeX = new double[3]; // edge start or end
			double[] edgeRed = new double[3]; // color section
			double[] edgeGreen = new double[3];
			double[] edgeBlue = new double[3];

			int startX, endX, edgeCount;
			double redStep, greenStep, blueStep, red, green, blue;
			int redIndex, greenIndex, blueIndex, alphaIndex;
			byte[][] bitmap;

			redIndex = 0;
			greenIndex = 1;
			blueIndex = 2;
			alphaIndex = 3;
			bitmap = surface.Bitmap;
			pixel[alphaIndex] = (byte)alpha;
			if (lastLine >= height)
			{
				lastLine = height - 1;
			}
			for (int line = firstLine; line <= lastLine; line++)
			{ // each line
				edgeCount = 0;
				for (int edge = 0; edge < 3; edge++)
				{ // each edge
					ShadingVertex start, end;
					start = triangle[edge];
					end = triangle[(edge + 1) % 3];
					if (GetEdgeIntersection(line, start.X, start.Y, end.X, end.Y, ref edgeX[edgeCount]))
					{ // edge exists
						edgeRed[edgeCount] = start.Red + (end.Red - start.Red) * (line - start.Y) / (end.Y - start.Y);
						edgeGreen[edgeCount] = start.Green + (end.Green - start.Green) * (line - start.Y) / (end.Y - start.Y);
						edgeBlue[edgeCount] = start.Blue + (end.Blue - start.Blue) * (line - start.Y) / (end.Y - start.Y);
						edgeCount++;
					}
				}
				if (edgeCount == 2)
				{ // line intersects 2 edges
					if (edgeX[0] < edgeX[1])
					{
						spanStart = (int)Math.Floor(edgeX[0]);
						spanEnd = (int)Math.Ceiling(edgeX[1]);
						startEdge = 0;
						endEdge = 1;
					}
					else
					{
						spanStart = (int)Math.Floor(edgeX[1]);
						spanEnd = (int)Math.Ceiling(edgeX[0]);
						startEdge = 1;
						endEdge = 0;
					}
					startX = spanStart;
					endX = spanEnd;
					if (startX < 0)
					{
						startX = 0;
					}
					if (endX > width)
					{
						endX = width;
					}
					redStep = (edgeRed[endEdge] - edgeRed[startEdge]) / (spanEnd - spanStart);
					greenStep = (edgeGreen[endEdge] - edgeGreen[startEdge]) / (spanEnd - spanStart);
					blueStep = (edgeBlue[endEdge] - edgeBlue[startEdge]) / (spanEnd - spanStart);
					red = edgeRed[startEdge] + (startX - spanStart) * redStep;
					green = edgeGreen[startEdge] + (startX - spanStart) * greenStep;
					blue = edgeBlue[startEdge] + (startX - spanStart) * blueStep;
					for (int column = startX; column < endX; column++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;
						pixel[redIndex] = (byte)(red * 255 + 0.5);
						pixel[greenIndex] = (byte)(green * 255 + 0.5);
						pixel[blueIndex] = (byte)(blue * 255 + 0.5);
						Buffer.BlockCopy(pixel, 0, bitmap[line], column * 4, 4);
					}
				}
			}
		}

		internal static void RenderFunctionShading(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfMatrix inverse = GetInverseShadingMatrix(shading, matrix);
			if (inverse == null)
			{
				return;
			}
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
			{
				return;
			}
			double minX = domain.GetElementAsNumber(0);
			double maxX = domain.GetElementAsNumber(1);
			double minY = domain.GetElementAsNumber(2);
			double maxY = domain.GetElementAsNumber(3);
			int width = surface.Width;
			int height = surface.Height;
			double[] input = new double[2];
			double[] color;
			byte[] rgb = new byte[4];
			rgb[3] = (byte)alpha;
			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			if (intSurface != null)
			{
				int[] intBitmap;
				intBitmap = intSurface.Bitmap;
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = column;
						double y = row;
						inverse.TransformPoint(ref x, ref y);
						if (x < minX || x > maxX || y < minY || y > maxY)
						{
							continue;
						}
						input[0] = x;
						input[1] = y;
						color = shading.CalculateColor(input);
						shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
						intBitmap[row * width + column] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
					}
				}
				return;
			}
			PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
			if (byteSurface != null)
			{
				byte[] byteBitmap;
				byteBitmap = byteSurface.Bitmap;
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = column;
						double y = row;
						inverse.TransformPoint(ref x, ref y);
						if (x < minX || x > maxX || y < minY || y > maxY)
						{
							continue;
						}
						input[0] = x;
						input[1] = y;
						color = shading.CalculateColor(input);
						shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
						Buffer.BlockCopy(rgb, 0, byteBitmap, (row * width + column) * 4, 4);
					}
				}
			}
		}

		internal static void RenderAxialShading(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 4)
			{
				return;
			}
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			double t0 = 0;
			double t1 = 1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}
			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double lengthSquared = dx * dx + dy * dy;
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
				double[] input = new double[1];
				double[] color;
				byte[] colorTable = new byte[ColorTableSize * 4];
				byte[] rgb = new byte[3];
				for (int index = 0; index < ShadingRasterizer.ColorTableSize; index++)
				{
					input[0] = (t1 - t0) * index / 256.0 + t0;
					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
					colorTable[4 * index + alphaIndex] = (byte)alpha;
					colorTable[4 * index + redIndex] = rgb[0];
					colorTable[4 * index + greenIndex] = rgb[1];
					colorTable[4 * index + blueIndex] = rgb[2];
				}
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = column;
						double y = row;
						inverse.TransformPoint(ref x, ref y);
						int tableIndex = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255);
						if (tableIndex < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}
							tableIndex = 0;
						}
						else if (tableIndex >= ShadingRasterizer.ColorTableSize)
						{
							if (!shading.Extend[1])
							{
								continue;
							}
							tableIndex = 255;
						}
						Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap, (row * width + column) * 4, 4);
					}
				}
			}
		}

		internal static void RenderRadialShading(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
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
			double t0 = 0;
			double t1 = 1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}
			double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			bool startCircleContainsEnd = false;
			if (r0 > r1)
			{
				if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
				{
					startCircleContainsEnd = true;
				}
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
				double[] input = new double[1];
				double[] color;
				byte[] colorTable = new byte[ColorTableSize * 4];
				byte[] rgb = new byte[3];
				for (int index = 0; index < ShadingRasterizer.ColorTableSize; index++)
				{
					input[0] = (t1 - t0) * index / 256.0 + t0;
					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
					colorTable[4 * index + alphaIndex] = (byte)alpha;
					colorTable[4 * index + redIndex] = rgb[0];
					colorTable[4 * index + greenIndex] = rgb[1];
					colorTable[4 * index + blueIndex] = rgb[2];
				}
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = column;
						double y = row;
						inverse.TransformPoint(ref x, ref y);
						double quadraticB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
						double quadraticC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
						double parameter;
						int tableIndex;
						if (quadraticA == 0)
						{
							parameter = -quadraticC / quadraticB;
						}
						else
						{
							double discriminant = quadraticB * quadraticB - 4 * quadraticA * quadraticC;
							if (discriminant < 0)
							{
								continue;
							}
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
							if (startCircleContainsEnd)
							{
								if ((smallerRoot >= 0) || (shading.Extend[0]))
								{
									parameter = smallerRoot;
								}
								else
								{
									parameter = largerRoot;
								}
							}
							else
							{
								if ((largerRoot <= 1) || (shading.Extend[1]))
								{
									parameter = largerRoot;
								}
								else
								{
									parameter = smallerRoot;
								}
							}
							if ((r0 + parameter * (r1 - r0)) < 0)
							{
								continue;
							}
						}
						tableIndex = (int)(parameter * 255);
						if (tableIndex < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}
							tableIndex = 0;
						}
						if (tableIndex >= ShadingRasterizer.ColorTableSize)
						{
							if (!shading.Extend[1])
							{
								continue;
							}
							tableIndex = 255;
						}
						Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap, (row * width + column) * 4, 4);
					}
				}
			}
		}

		internal static void RenderFreeFormMeshShading(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			ShadingVertex[] triangle;
			ShadingMeshReader reader = new ShadingMeshReader();
			if (!reader.Initialize(shading))
			{
				return;
			}
			triangle = new ShadingVertex[] { new ShadingVertex(), new ShadingVertex(), new ShadingVertex() };
			while (!reader.EndOfData)
			{
				ShadingVertex vertex = new ShadingVertex();
				int edgeFlag = reader.ReadVertex(vertex, matrix, renderingIntent);
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int index = 1; index < 3; index++)
					{
						reader.ReadVertex(triangle[index], matrix, renderingIntent);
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
				FillTriangle(surface, alpha, triangle);
			}
		}

		internal static void RenderLatticeMeshShading(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			double verticesPerRowValue = shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (!(verticesPerRowValue >= 2) || verticesPerRowValue > int.MaxValue / 2)
			{
				return;
			}
			int verticesPerRow = (int)verticesPerRowValue;
			ShadingMeshReader reader = new ShadingMeshReader();
			if (!reader.Initialize(shading))
			{
				return;
			}
			ShadingVertex[] vertices = new ShadingVertex[verticesPerRow * 2];
			for (int index = 0; index < vertices.Length; index++)
			{
				vertices[index] = new ShadingVertex();
			}
			if (!reader.ReadVertices(vertices, 0, verticesPerRow, matrix, renderingIntent))
			{
				return;
			}
			int rowToggle = 0;
			while (true)
			{
				int currentRowStart = rowToggle * verticesPerRow;
				int nextRowStart = (1 - rowToggle) * verticesPerRow;
				if (!reader.ReadVertices(vertices, nextRowStart, verticesPerRow, matrix, renderingIntent))
				{
					return;
				}
				ShadingVertex[] triangle = new ShadingVertex[3];
				for (int index = 1; index < verticesPerRow; index++)
				{
					triangle[0] = vertices[currentRowStart + index];
					triangle[1] = vertices[nextRowStart + index - 1];
					triangle[2] = vertices[currentRowStart + index - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = vertices[nextRowStart + index];
					FillTriangle(surface, alpha, triangle);
				}
				rowToggle = 1 - rowToggle;
			}
		}

		private static void FillTriangle(PdfRenderingSurface surface, int alpha, ShadingVertex[] triangle)
		{
			double minY = triangle[0].Y;
			double maxY = triangle[0].Y;
			for (int index = 1; index < 3; index++)
			{
				if (minY > triangle[index].Y)
				{
					minY = triangle[index].Y;
				}
				if (maxY < triangle[index].Y)
				{
					maxY = triangle[index].Y;
				}
			}
			if (minY == maxY)
			{
				return;
			}
			int firstLine, lastLine, width, height;
			firstLine = (int)Math.Floor(minY);
			lastLine = (int)Math.Ceiling(maxY);
			if (firstLine < 0)
			{
				firstLine = 0;
			}
			width = surface.Width;
			height = surface.Height;
			byte[] pixel = new byte[4];
			int spanStart, spanEnd, startEdge, endEdge;
			double[] edgeX = new double[3]; // edge start or end
			double[] edgeRed = new double[3]; // color section
			double[] edgeGreen = new double[3];
			double[] edgeBlue = new double[3];
			int startX, endX, edgeCount;
			double redStep, greenStep, blueStep, red, green, blue;
			Array bitmap;
			int redIndex, greenIndex, blueIndex, alphaIndex;
			bitmap = null;
			redIndex = 0;
			greenIndex = 0;
			blueIndex = 0;
			alphaIndex = 0;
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
			if (lastLine >= height)
			{
				lastLine = height - 1;
			}
			for (int line = firstLine; line <= lastLine; line++)
			{ // each line
				edgeCount = 0;
				for (int edge = 0; edge < 3; edge++)
				{ // each edge
					ShadingVertex start, end;
					start = triangle[edge];
					end = triangle[(edge + 1) % 3];
					if (GetEdgeIntersection(line, start.X, start.Y, end.X, end.Y, ref edgeX[edgeCount]))
					{ // edge exists
						edgeRed[edgeCount] = start.Red + (end.Red - start.Red) * (line - start.Y) / (end.Y - start.Y);
						edgeGreen[edgeCount] = start.Green + (end.Green - start.Green) * (line - start.Y) / (end.Y - start.Y);
						edgeBlue[edgeCount] = start.Blue + (end.Blue - start.Blue) * (line - start.Y) / (end.Y - start.Y);
						edgeCount++;
					}
				}
				if (edgeCount == 2)
				{ // line intersects 2 edges
					if (edgeX[0] < edgeX[1])
					{
						spanStart = (int)Math.Floor(edgeX[0]);
						spanEnd = (int)Math.Ceiling(edgeX[1]);
						startEdge = 0;
						endEdge = 1;
					}
					else
					{
						spanStart = (int)Math.Floor(edgeX[1]);
						spanEnd = (int)Math.Ceiling(edgeX[0]);
						startEdge = 1;
						endEdge = 0;
					}
					startX = spanStart;
					endX = spanEnd;
					if (startX < 0)
					{
						startX = 0;
					}
					if (endX > width)
					{
						endX = width;
					}
					redStep = (edgeRed[endEdge] - edgeRed[startEdge]) / (spanEnd - spanStart);
					greenStep = (edgeGreen[endEdge] - edgeGreen[startEdge]) / (spanEnd - spanStart);
					blueStep = (edgeBlue[endEdge] - edgeBlue[startEdge]) / (spanEnd - spanStart);
					red = edgeRed[startEdge] + (startX - spanStart) * redStep;
					green = edgeGreen[startEdge] + (startX - spanStart) * greenStep;
					blue = edgeBlue[startEdge] + (startX - spanStart) * blueStep;
					for (int column = startX; column < endX; column++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;
						pixel[redIndex] = (byte)(red * 255 + 0.5);
						pixel[greenIndex] = (byte)(green * 255 + 0.5);
						pixel[blueIndex] = (byte)(blue * 255 + 0.5);
						Buffer.BlockCopy(pixel, 0, bitmap, (line * width + column) * 4, 4);
					}
				}
			}
		}

		#endregion API
		#endregion Methods
	}
}
