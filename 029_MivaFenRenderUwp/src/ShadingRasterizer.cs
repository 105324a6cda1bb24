namespace MivaFen.Render.Uwp
{
	using System;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Graphics;
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.RenderingSurfaces;

	internal class ShadingRasterizer
	{
		internal const int GradientSize = 256;

		private static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix matrix)
		{
			PdfMatrix shadingMatrix = new PdfMatrix();

			PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
			if (matrixArray != null)
			{
				shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
			}

			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			PdfMatrix inverseShading = new PdfMatrix(shadingMatrix);

			inverseShading.Invert();
			inverse.Multiply(inverseShading, true);

			return inverse;
		}

		private static bool IntersectEdge(int scanLine, double x1, double y1, double x2, double y2, ref double x)
		{
			if (y1 == y2)
			{
				return false;
			}

			if (y1 < y2)
			{
				if (scanLine < y1 || scanLine >= y2)
				{
					return false;
				}
			}
			else if (scanLine < y2 || scanLine >= y1)
				{
					return false;
				}

			x = x1 + (x2 - x1) * (scanLine - y1) / (y2 - y1);

			return true;
		}

		internal static void RenderFunctionShading(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int intent)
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

			double xMin = domain.GetElementAsNumber(0);
			double xMax = domain.GetElementAsNumber(1);
			double yMin = domain.GetElementAsNumber(2);
			double yMax = domain.GetElementAsNumber(3);

			int width = surface.Width;
			int height = surface.Height;

			double[] input = new double[2];
			double[] color;
			byte[] rgba = new byte[4];
			rgba[3] = (byte)alpha;

			int[][] bitmap = surface.Bitmap;
			for (int row = 0; row < height; row++)
			{
				for (int col = 0; col < width; col++)
				{
					double x = col;
					double y = row;

					inverse.TransformPoint(ref x, ref y);

					if (x < xMin || x > xMax || y < yMin || y > yMax)
					{
						continue;
					}

					input[0] = x;
					input[1] = y;
					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, intent);

					bitmap[row][col] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
				}
			}
		}

		internal static void RenderFunctionShading(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int intent)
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

			double xMin = domain.GetElementAsNumber(0);
			double xMax = domain.GetElementAsNumber(1);
			double yMin = domain.GetElementAsNumber(2);
			double yMax = domain.GetElementAsNumber(3);

			int width = surface.Width;
			int height = surface.Height;

			double[] input = new double[2];
			double[] color;
			byte[] rgba = new byte[4];
			rgba[3] = (byte)alpha;

			byte[][] bitmap = surface.Bitmap;
			for (int row = 0; row < height; row++)
			{
				for (int col = 0; col < width; col++)
				{
					double x = col;
					double y = row;

					inverse.TransformPoint(ref x, ref y);

					if (x < xMin || x > xMax || y < yMin || y > yMax)
					{
						continue;
					}

					input[0] = x;
					input[1] = y;
					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, intent);

					Buffer.BlockCopy(rgba, 0, bitmap[row], col * 4, 4);
				}
			}
		}

		internal static void RenderAxialShading(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int intent)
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

			double domainStart = 0;
			double domainEnd = 1;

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
			byte[] palette = new byte[1024];
			byte[] rgb = new byte[3];

			for (int step = 0; step < GradientSize; step++)
			{
				input[0] = (domainEnd - domainStart) * step / 256 + domainStart;
				color = shading.CalculateColor(input);

				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);

				palette[4 * step + alphaIndex] = (byte)alpha;
				palette[4 * step + redIndex] = rgb[0];
				palette[4 * step + greenIndex] = rgb[1];
				palette[4 * step + blueIndex] = rgb[2];
			}

			for (int row = 0; row < height; row++)
			{
				for (int col = 0; col < width; col++)
				{
					double x = col;
					double y = row;
					inverse.TransformPoint(ref x, ref y);

					int index = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255);
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						index = 0;
					}
					else if (index >= GradientSize)
						{
							if (!shading.Extend[1])
							{
								continue;
							}

							index = 255;
						}

					Buffer.BlockCopy(palette, index * 4, bitmap[row], col * 4, 4);
				}
			}
		}

		internal static void RenderAxialShading(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int intent)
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

			double domainStart = 0;
			double domainEnd = 1;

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
			byte[] palette = new byte[1024];
			byte[] rgb = new byte[3];

			for (int step = 0; step < GradientSize; step++)
			{
				input[0] = (domainEnd - domainStart) * step / 256 + domainStart;
				color = shading.CalculateColor(input);

				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);

				palette[4 * step + alphaIndex] = (byte)alpha;
				palette[4 * step + redIndex] = rgb[0];
				palette[4 * step + greenIndex] = rgb[1];
				palette[4 * step + blueIndex] = rgb[2];
			}

			for (int row = 0; row < height; row++)
			{
				for (int col = 0; col < width; col++)
				{
					double x = col;
					double y = row;
					inverse.TransformPoint(ref x, ref y);

					int index = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255);
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						index = 0;
					}
					else if (index >= GradientSize)
						{
							if (!shading.Extend[1])
							{
								continue;
							}

							index = 255;
						}

					Buffer.BlockCopy(palette, index * 4, bitmap[row], col * 4, 4);
				}
			}
		}

		internal static void RenderRadialShading(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int intent)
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

			double domainStart = 0;
			double domainEnd = 1;

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domainStart = domain.GetElementAsNumber(0);
					domainEnd = domain.GetElementAsNumber(1);
				}
			}

			double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

			int width = surface.Width;
			int height = surface.Height;

			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();

			bool innerEndCircle = false;
			if (r0 > r1)
			{
				if (Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
				{
					innerEndCircle = true;
				}
			}

			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			int alphaIndex = 3;

			int[][] bitmap = surface.Bitmap;

			double[] input = new double[1];
			double[] color;
			byte[] palette = new byte[1024];
			byte[] rgb = new byte[3];

			for (int step = 0; step < GradientSize; step++)
			{
				input[0] = (domainEnd - domainStart) * step / 256 + domainStart;
				color = shading.CalculateColor(input);

				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);

				palette[4 * step + alphaIndex] = (byte)alpha;
				palette[4 * step + redIndex] = rgb[0];
				palette[4 * step + greenIndex] = rgb[1];
				palette[4 * step + blueIndex] = rgb[2];
			}

			for (int row = 0; row < height; row++)
			{
				for (int col = 0; col < width; col++)
				{
					double x = col;
					double y = row;
					inverse.TransformPoint(ref x, ref y);

					double quadB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					double quadC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

					double position;
					int index;
					if (quadA == 0)
					{
						position = -quadC / quadB;
					}
					else
					{
						double discriminant = quadB * quadB - 4 * quadA * quadC;
						if (discriminant < 0)
						{
							continue;
						}
						double root = Math.Sqrt(discriminant);
						double lowerRoot, upperRoot;

						if (quadA > 0)
						{
							lowerRoot = (-quadB - root) / (2 * quadA);
							upperRoot = (-quadB + root) / (2 * quadA);
						}
						else
						{
							upperRoot = (-quadB - root) / (2 * quadA);
							lowerRoot = (-quadB + root) / (2 * quadA);
						}

						if (innerEndCircle)
						{
							position = lowerRoot >= 0 || shading.Extend[0] ? lowerRoot : upperRoot;
						}
						else
						{
							position = upperRoot <= 1 || shading.Extend[1] ? upperRoot : lowerRoot;
						}

						if (r0 + position * (r1 - r0) < 0)
						{
							continue;
						}
					}

					index = (int)(position * 255);
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						index = 0;
					}
					if (index >= GradientSize)
					{
						if (!shading.Extend[1])
						{
							continue;
						}

						index = 255;
					}

					Buffer.BlockCopy(palette, index * 4, bitmap[row], col * 4, 4);
				}
			}
		}

		internal static void RenderRadialShading(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int intent)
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

			double domainStart = 0;
			double domainEnd = 1;

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}

			double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

			int width = surface.Width;
			int height = surface.Height;

			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();

			bool innerEndCircle = false;
			if (r0 > r1)
			{
				if (Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
				{
					innerEndCircle = true;
				}
			}

			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;

			byte[][] bitmap = surface.Bitmap;

			double[] input = new double[1];
			double[] color;
			byte[] palette = new byte[1024];
			byte[] rgb = new byte[3];

			for (int step = 0; step < GradientSize; step++)
			{
				input[0] = (domainEnd - domainStart) * step / 256 + domainStart;
				color = shading.CalculateColor(input);

				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);

				palette[4 * step + alphaIndex] = (byte)alpha;
				palette[4 * step + redIndex] = rgb[0];
				palette[4 * step + greenIndex] = rgb[1];
				palette[4 * step + blueIndex] = rgb[2];
			}

			for (int row = 0; row < height; row++)
			{
				for (int col = 0; col < width; col++)
				{
					double x = col;
					double y = row;
					inverse.TransformPoint(ref x, ref y);

					double quadB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					double quadC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

					double position;
					int index;
					if (quadA == 0)
					{
						position = -quadC / quadB;
					}
					else
					{
						double discriminant = quadB * quadB - 4 * quadA * quadC;
						if (discriminant < 0)
						{
							continue;
						}
						double root = Math.Sqrt(discriminant);
						double lowerRoot, upperRoot;

						if (quadA > 0)
						{
							lowerRoot = (-quadB - root) / (2 * quadA);
							upperRoot = (-quadB + root) / (2 * quadA);
						}
						else
						{
							upperRoot = (-quadB - root) / (2 * quadA);
							lowerRoot = (-quadB + root) / (2 * quadA);
						}

						if (innerEndCircle)
						{
							position = lowerRoot >= 0 || shading.Extend[0] ? lowerRoot : upperRoot;
						}
						else
						{
							position = upperRoot <= 1 || shading.Extend[1] ? upperRoot : lowerRoot;
						}

						if (r0 + position * (r1 - r0) < 0)
						{
							continue;
						}
					}

					index = (int)(position * 255);
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						index = 0;
					}
					if (index >= GradientSize)
					{
						if (!shading.Extend[1])
						{
							continue;
						}

						index = 255;
					}

					Buffer.BlockCopy(palette, index * 4, bitmap[row], col * 4, 4);
				}
			}
		}

		internal static void RenderFreeFormMesh(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int intent)
		{
			MeshShadingReader reader = new MeshShadingReader();

			if (!reader.Init(shading))
			{
				return;
			}

			ShadingVertex[] triangle = new ShadingVertex[] { new ShadingVertex(), new ShadingVertex(), new ShadingVertex() };

			while (!reader.NoMoreData)
			{
				ShadingVertex vertex = new ShadingVertex();
				int flag = reader.ReadVertexWithFlag(vertex, matrix, intent);
				if (flag == 0)
				{
					triangle[0] = vertex;
					for (int index = 1; index < 3; index++)
					{
						reader.ReadVertexWithFlag(triangle[index], matrix, intent);
					}
				}
				else
				{
					if (flag == 1)
					{
						triangle[0] = triangle[1];
					}

					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}

				FillTriangle(surface, alpha, triangle);
			}
		}

		internal static void RenderFreeFormMesh(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int intent)
		{
			MeshShadingReader reader = new MeshShadingReader();

			if (!reader.Init(shading))
			{
				return;
			}

			ShadingVertex[] triangle = new ShadingVertex[] { new ShadingVertex(), new ShadingVertex(), new ShadingVertex() };

			while (!reader.NoMoreData)
			{
				ShadingVertex vertex = new ShadingVertex();
				int flag = reader.ReadVertexWithFlag(vertex, matrix, intent);
				if (flag == 0)
				{
					triangle[0] = vertex;
					for (int index = 1; index < 3; index++)
					{
						reader.ReadVertexWithFlag(triangle[index], matrix, intent);
					}
				}
				else
				{
					if (flag == 1)
					{
						triangle[0] = triangle[1];
					}

					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}

				FillTriangle(surface, alpha, triangle);
			}
		}

		internal static void RenderLatticeMesh(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int intent)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
			{
				return;
			}

			MeshShadingReader reader = new MeshShadingReader();

			if (!reader.Init(shading))
			{
				return;
			}

			ShadingVertex[] vertices = new ShadingVertex[verticesPerRow * 2];
			for (int index = 0; index < vertices.Length; index++)
			{
				vertices[index] = new ShadingVertex();
			}

			if (!reader.ReadVertices(vertices, 0, verticesPerRow, matrix, intent))
			{
				return;
			}

			int current = 0;
			while (true)
			{
				int currentOffset = current * verticesPerRow;
				int nextOffset = (1 - current) * verticesPerRow;
				if (!reader.ReadVertices(vertices, nextOffset, verticesPerRow, matrix, intent))
				{
					return;
				}

				ShadingVertex[] triangle = new ShadingVertex[3];
				for (int column = 1; column < verticesPerRow; column++)
				{
					triangle[0] = vertices[currentOffset + column];
					triangle[1] = vertices[nextOffset + column - 1];
					triangle[2] = vertices[currentOffset + column - 1];

					FillTriangle(surface, alpha, triangle);

					triangle[2] = vertices[nextOffset + column];

					FillTriangle(surface, alpha, triangle);
				}

				current = 1 - current;
			}
		}

		internal static void RenderLatticeMesh(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int intent)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
			{
				return;
			}

			MeshShadingReader reader = new MeshShadingReader();

			if (!reader.Init(shading))
			{
				return;
			}

			ShadingVertex[] vertices = new ShadingVertex[verticesPerRow * 2];
			for (int index = 0; index < vertices.Length; index++)
			{
				vertices[index] = new ShadingVertex();
			}

			if (!reader.ReadVertices(vertices, 0, verticesPerRow, matrix, intent))
			{
				return;
			}

			int current = 0;
			while (true)
			{
				int currentOffset = current * verticesPerRow;
				int nextOffset = (1 - current) * verticesPerRow;
				if (!reader.ReadVertices(vertices, nextOffset, verticesPerRow, matrix, intent))
				{
					return;
				}

				ShadingVertex[] triangle = new ShadingVertex[3];
				for (int column = 1; column < verticesPerRow; column++)
				{
					triangle[0] = vertices[currentOffset + column];
					triangle[1] = vertices[nextOffset + column - 1];
					triangle[2] = vertices[currentOffset + column - 1];

					FillTriangle(surface, alpha, triangle);

					triangle[2] = vertices[nextOffset + column];

					FillTriangle(surface, alpha, triangle);
				}

				current = 1 - current;
			}
		}

		private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, ShadingVertex[] vertices)
		{
			double minY = vertices[0].Y;
			double maxY = vertices[0].Y;

			for (int index = 1; index < 3; index++)
			{
				if (minY > vertices[index].Y)
				{
					minY = vertices[index].Y;
				}
				if (maxY < vertices[index].Y)
				{
					maxY = vertices[index].Y;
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

			if (lastRow >= height)
			{
				lastRow = height - 1;
			}

			for (int row = firstRow; row <= lastRow; row++)
			{
				int count = 0;

				for (int edge = 0; edge < 3; edge++)
				{
					ShadingVertex start = vertices[edge];
					ShadingVertex end = vertices[(edge + 1) % 3];

					if (IntersectEdge(row, start.X, start.Y, end.X, end.Y, ref edgeX[count]))
					{
						edgeRed[count] = start.Red + (end.Red - start.Red) * (row - start.Y) / (end.Y - start.Y);
						edgeGreen[count] = start.Green + (end.Green - start.Green) * (row - start.Y) / (end.Y - start.Y);
						edgeBlue[count] = start.Blue + (end.Blue - start.Blue) * (row - start.Y) / (end.Y - start.Y);
						count++;
					}
				}

				if (count == 2)
				{
					int spanStart;
					int spanEnd;

					int left, right;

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

					int fromX = spanStart;
					int toX = spanEnd;
					if (fromX < 0)
					{
						fromX = 0;
					}
					if (toX > width)
					{
						toX = width;
					}

					double redStep = (edgeRed[right] - edgeRed[left]) / (spanEnd - spanStart);
					double greenStep = (edgeGreen[right] - edgeGreen[left]) / (spanEnd - spanStart);
					double blueStep = (edgeBlue[right] - edgeBlue[left]) / (spanEnd - spanStart);

					double red = edgeRed[left] + (fromX - spanStart) * redStep;
					double green = edgeGreen[left] + (fromX - spanStart) * greenStep;
					double blue = edgeBlue[left] + (fromX - spanStart) * blueStep;

					for (int col = fromX; col < toX; col++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;

						pixel[redIndex] = (byte)(red * 255 + 0.5);
						pixel[greenIndex] = (byte)(green * 255 + 0.5);
						pixel[blueIndex] = (byte)(blue * 255 + 0.5);

						Buffer.BlockCopy(pixel, 0, bitmap[row], col * 4, 4);
					}
				}
			}
		}

		private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, ShadingVertex[] vertices)
		{
			double minY = vertices[0].Y;
			double maxY = vertices[0].Y;

			for (int index = 1; index < 3; index++)
			{
				if (minY > vertices[index].Y)
				{
					minY = vertices[index].Y;
				}
				if (maxY < vertices[index].Y)
				{
					maxY = vertices[index].Y;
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

			if (lastRow >= height)
			{
				lastRow = height - 1;
			}

			for (int row = firstRow; row <= lastRow; row++)
			{
				int count = 0;

				for (int edge = 0; edge < 3; edge++)
				{
					ShadingVertex start = vertices[edge];
					ShadingVertex end = vertices[(edge + 1) % 3];

					if (IntersectEdge(row, start.X, start.Y, end.X, end.Y, ref edgeX[count]))
					{
						edgeRed[count] = start.Red + (end.Red - start.Red) * (row - start.Y) / (end.Y - start.Y);
						edgeGreen[count] = start.Green + (end.Green - start.Green) * (row - start.Y) / (end.Y - start.Y);
						edgeBlue[count] = start.Blue + (end.Blue - start.Blue) * (row - start.Y) / (end.Y - start.Y);
						count++;
					}
				}

				if (count == 2)
				{
					int spanStart;
					int spanEnd;

					int left, right;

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

					int fromX = spanStart;
					int toX = spanEnd;
					if (fromX < 0)
					{
						fromX = 0;
					}
					if (toX > width)
					{
						toX = width;
					}

					double redStep = (edgeRed[right] - edgeRed[left]) / (spanEnd - spanStart);
					double greenStep = (edgeGreen[right] - edgeGreen[left]) / (spanEnd - spanStart);
					double blueStep = (edgeBlue[right] - edgeBlue[left]) / (spanEnd - spanStart);

					double red = edgeRed[left] + (fromX - spanStart) * redStep;
					double green = edgeGreen[left] + (fromX - spanStart) * greenStep;
					double blue = edgeBlue[left] + (fromX - spanStart) * blueStep;

					for (int col = fromX; col < toX; col++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;

						pixel[redIndex] = (byte)(red * 255 + 0.5);
						pixel[greenIndex] = (byte)(green * 255 + 0.5);
						pixel[blueIndex] = (byte)(blue * 255 + 0.5);

						Buffer.BlockCopy(pixel, 0, bitmap[row], col * 4, 4);
					}
				}
			}
		}

		internal static void RenderFunctionShading(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int intent)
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

			double xMin = domain.GetElementAsNumber(0);
			double xMax = domain.GetElementAsNumber(1);
			double yMin = domain.GetElementAsNumber(2);
			double yMax = domain.GetElementAsNumber(3);

			int width = surface.Width;
			int height = surface.Height;

			double[] input = new double[2];
			double[] color;
			byte[] rgba = new byte[4];
			rgba[3] = (byte)alpha;

			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			if (intSurface != null)
			{
				int[] bitmap = intSurface.Bitmap;
				for (int row = 0; row < height; row++)
				{
					for (int col = 0; col < width; col++)
					{
						double x = col;
						double y = row;

						inverse.TransformPoint(ref x, ref y);

						if (x < xMin || x > xMax || y < yMin || y > yMax)
						{
							continue;
						}

						input[0] = x;
						input[1] = y;
						color = shading.CalculateColor(input);
						shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, intent);

						bitmap[row * width + col] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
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
					for (int col = 0; col < width; col++)
					{
						double x = col;
						double y = row;

						inverse.TransformPoint(ref x, ref y);

						if (x < xMin || x > xMax || y < yMin || y > yMax)
						{
							continue;
						}

						input[0] = x;
						input[1] = y;
						color = shading.CalculateColor(input);
						shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, intent);

						Buffer.BlockCopy(rgba, 0, bitmap, (row * width + col) * 4, 4);
					}
				}
			}
		}

		internal static void RenderAxialShading(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int intent)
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

			double domainStart = 0;
			double domainEnd = 1;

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
				byte[] palette = new byte[1024];
				byte[] rgb = new byte[3];

				for (int step = 0; step < GradientSize; step++)
				{
					input[0] = (domainEnd - domainStart) * step / 256 + domainStart;
					color = shading.CalculateColor(input);

					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);

					palette[4 * step + alphaIndex] = (byte)alpha;
					palette[4 * step + redIndex] = rgb[0];
					palette[4 * step + greenIndex] = rgb[1];
					palette[4 * step + blueIndex] = rgb[2];
				}

				for (int row = 0; row < height; row++)
				{
					for (int col = 0; col < width; col++)
					{
						double x = col;
						double y = row;
						inverse.TransformPoint(ref x, ref y);

						int index = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255);
						if (index < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}

							index = 0;
						}
						else if (index >= GradientSize)
							{
								if (!shading.Extend[1])
								{
									continue;
								}

								index = 255;
							}

						Buffer.BlockCopy(palette, index * 4, bitmap, (row * width + col) * 4, 4);
					}
				}
			}
		}

		internal static void RenderRadialShading(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int intent)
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

			double domainStart = 0;
			double domainEnd = 1;

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}

			double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

			int width = surface.Width;
			int height = surface.Height;

			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();

			bool innerEndCircle = false;
			if (r0 > r1)
			{
				if (Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
				{
					innerEndCircle = true;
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
				byte[] palette = new byte[1024];
				byte[] rgb = new byte[3];

				for (int step = 0; step < GradientSize; step++)
				{
					input[0] = (domainEnd - domainStart) * step / 256 + domainStart;
					color = shading.CalculateColor(input);

					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);

					palette[4 * step + alphaIndex] = (byte)alpha;
					palette[4 * step + redIndex] = rgb[0];
					palette[4 * step + greenIndex] = rgb[1];
					palette[4 * step + blueIndex] = rgb[2];
				}

				for (int row = 0; row < height; row++)
				{
					for (int col = 0; col < width; col++)
					{
						double x = col;
						double y = row;
						inverse.TransformPoint(ref x, ref y);

						double quadB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
						double quadC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

						double position;
						int index;
						if (quadA == 0)
						{
							position = -quadC / quadB;
						}
						else
						{
							double discriminant = quadB * quadB - 4 * quadA * quadC;
							if (discriminant < 0)
							{
								continue;
							}
							double root = Math.Sqrt(discriminant);
							double lowerRoot, upperRoot;

							if (quadA > 0)
							{
								lowerRoot = (-quadB - root) / (2 * quadA);
								upperRoot = (-quadB + root) / (2 * quadA);
							}
							else
							{
								upperRoot = (-quadB - root) / (2 * quadA);
								lowerRoot = (-quadB + root) / (2 * quadA);
							}

							if (innerEndCircle)
							{
								position = lowerRoot >= 0 || shading.Extend[0] ? lowerRoot : upperRoot;
							}
							else
							{
								position = upperRoot <= 1 || shading.Extend[1] ? upperRoot : lowerRoot;
							}

							if (r0 + position * (r1 - r0) < 0)
							{
								continue;
							}
						}

						index = (int)(position * 255);
						if (index < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}

							index = 0;
						}
						if (index >= GradientSize)
						{
							if (!shading.Extend[1])
							{
								continue;
							}

							index = 255;
						}

						Buffer.BlockCopy(palette, index * 4, bitmap, (row * width + col) * 4, 4);
					}
				}
			}
		}

		internal static void RenderFreeFormMesh(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int intent)
		{
			MeshShadingReader reader = new MeshShadingReader();

			if (!reader.Init(shading))
			{
				return;
			}

			ShadingVertex[] triangle = new ShadingVertex[] { new ShadingVertex(), new ShadingVertex(), new ShadingVertex() };

			while (!reader.NoMoreData)
			{
				ShadingVertex vertex = new ShadingVertex();
				int flag = reader.ReadVertexWithFlag(vertex, matrix, intent);
				if (flag == 0)
				{
					triangle[0] = vertex;
					for (int index = 1; index < 3; index++)
					{
						reader.ReadVertexWithFlag(triangle[index], matrix, intent);
					}
				}
				else
				{
					if (flag == 1)
					{
						triangle[0] = triangle[1];
					}

					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}

				FillTriangle(surface, alpha, triangle);
			}
		}

		internal static void RenderLatticeMesh(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int intent)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
			{
				return;
			}

			MeshShadingReader reader = new MeshShadingReader();

			if (!reader.Init(shading))
			{
				return;
			}

			ShadingVertex[] vertices = new ShadingVertex[verticesPerRow * 2];
			for (int index = 0; index < vertices.Length; index++)
			{
				vertices[index] = new ShadingVertex();
			}

			if (!reader.ReadVertices(vertices, 0, verticesPerRow, matrix, intent))
			{
				return;
			}

			int current = 0;
			while (true)
			{
				int currentOffset = current * verticesPerRow;
				int nextOffset = (1 - current) * verticesPerRow;
				if (!reader.ReadVertices(vertices, nextOffset, verticesPerRow, matrix, intent))
				{
					return;
				}

				ShadingVertex[] triangle = new ShadingVertex[3];
				for (int column = 1; column < verticesPerRow; column++)
				{
					triangle[0] = vertices[currentOffset + column];
					triangle[1] = vertices[nextOffset + column - 1];
					triangle[2] = vertices[currentOffset + column - 1];

					FillTriangle(surface, alpha, triangle);

					triangle[2] = vertices[nextOffset + column];

					FillTriangle(surface, alpha, triangle);
				}

				current = 1 - current;
			}
		}

		private static void FillTriangle(PdfRenderingSurface surface, int alpha, ShadingVertex[] vertices)
		{
			double minY = vertices[0].Y;
			double maxY = vertices[0].Y;

			for (int index = 1; index < 3; index++)
			{
				if (minY > vertices[index].Y)
				{
					minY = vertices[index].Y;
				}
				if (maxY < vertices[index].Y)
				{
					maxY = vertices[index].Y;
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

			int width = surface.Width;
			int height = surface.Height;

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

			if (lastRow >= height)
			{
				lastRow = height - 1;
			}

			for (int row = firstRow; row <= lastRow; row++)
			{
				int count = 0;

				for (int edge = 0; edge < 3; edge++)
				{
					ShadingVertex start = vertices[edge];
					ShadingVertex end = vertices[(edge + 1) % 3];

					if (IntersectEdge(row, start.X, start.Y, end.X, end.Y, ref edgeX[count]))
					{
						edgeRed[count] = start.Red + (end.Red - start.Red) * (row - start.Y) / (end.Y - start.Y);
						edgeGreen[count] = start.Green + (end.Green - start.Green) * (row - start.Y) / (end.Y - start.Y);
						edgeBlue[count] = start.Blue + (end.Blue - start.Blue) * (row - start.Y) / (end.Y - start.Y);
						count++;
					}
				}

				if (count == 2)
				{
					int spanStart;
					int spanEnd;

					int left, right;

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

					int fromX = spanStart;
					int toX = spanEnd;
					if (fromX < 0)
					{
						fromX = 0;
					}
					if (toX > width)
					{
						toX = width;
					}

					double redStep = (edgeRed[right] - edgeRed[left]) / (spanEnd - spanStart);
					double greenStep = (edgeGreen[right] - edgeGreen[left]) / (spanEnd - spanStart);
					double blueStep = (edgeBlue[right] - edgeBlue[left]) / (spanEnd - spanStart);

					double red = edgeRed[left] + (fromX - spanStart) * redStep;
					double green = edgeGreen[left] + (fromX - spanStart) * greenStep;
					double blue = edgeBlue[left] + (fromX - spanStart) * blueStep;

					for (int col = fromX; col < toX; col++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;

						pixel[redIndex] = (byte)(red * 255 + 0.5);
						pixel[greenIndex] = (byte)(green * 255 + 0.5);
						pixel[blueIndex] = (byte)(blue * 255 + 0.5);

						Buffer.BlockCopy(pixel, 0, bitmap, (row * width + col) * 4, 4);
					}
				}
			}
		}
	}
}
