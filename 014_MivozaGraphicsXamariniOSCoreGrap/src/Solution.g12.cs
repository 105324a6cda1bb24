using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	internal class TeltanexFactory
	{
		internal const int ColorTableSize = 256;

		public TeltanexFactory()
		{
		}

		private static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix transform)
		{
			var shadingMatrix = new PdfMatrix();

			if (shading.CosShading[PdfNames.Matrix] is PdfCosArray matrixArray)
			{
				shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1),
					matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3),
					matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
			}

			var result = new PdfMatrix(transform);
			result.Invert();
			var inverseShadingMatrix = new PdfMatrix(shadingMatrix);
			inverseShadingMatrix.Invert();

			result.Multiply(inverseShadingMatrix, true);

			return result;
		}

		private static bool IntersectEdge(int scanline, double x1, double y1,
			double x2, double y2, ref double intersection)
		{
			if (y1 == y2)
			{
				return false;
			}

			if (y1 < y2)
			{
				if (scanline < y1 || scanline > y2)
				{
					return false;
				}
			}
			else
			{
				if (scanline < y2 || scanline > y1)
				{
					return false;
				}
			}

			intersection = x1 + (x2 - x1) * (scanline - y1) /
				(y2 - y1);

			return true;
		}

		internal static void GeneratePath(GraphicShading shading,
			PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int intent)
		{
			var inverse = GetInverseShadingMatrix(shading, transform);
			if (inverse == null)
			{
				return;
			}

			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			if (domain.Length < 4)
			{
				return;
			}

			var xMin = domain.GetElementAsNumber(0);
			var xMax = domain.GetElementAsNumber(1);
			var yMin = domain.GetElementAsNumber(2);
			var yMax = domain.GetElementAsNumber(3);
			var width = surface.Width;
			var height = surface.Height;
			var point = new double[2];
			double[] color;
			var rgb = new byte[4];
			rgb[3] = (byte)alpha;
			var rows = surface.Bitmap;

			for (var row = 0; row < height; row++)
			{
				for (var column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverse.TransformPoint(ref x, ref y);

					if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
					{
						point[0] = x;
						point[1] = y;
						color = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);
						rows[row][column] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
					}
				}
			}
		}

		internal static void GeneratePath(GraphicShading shading,
			PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int intent)
		{
			var inverse = GetInverseShadingMatrix(shading, transform);
			if (inverse == null)
			{
				return;
			}

			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			if (domain.Length < 4)
			{
				return;
			}

			var xMin = domain.GetElementAsNumber(0);
			var xMax = domain.GetElementAsNumber(1);
			var yMin = domain.GetElementAsNumber(2);
			var yMax = domain.GetElementAsNumber(3);
			var width = surface.Width;
			var height = surface.Height;
			var point = new double[2];
			double[] color;
			var rgb = new byte[4];
			rgb[3] = (byte)alpha;
			var rows = surface.Bitmap;

			for (var row = 0; row < height; row++)
			{
				for (var column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverse.TransformPoint(ref x, ref y);

					if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
					{
						point[0] = x;
						point[1] = y;
						color = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);
						Buffer.BlockCopy(rgb, 0, rows[row], column * 4, 4);
					}
				}
			}
		}

		internal static void ChangeTemplate(GraphicShading shading,
			PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int intent)
		{
			var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coords == null || coords.Length < 4)
			{
				return;
			}

			var x0 = coords.GetElementAsNumber(0);
			var y0 = coords.GetElementAsNumber(1);
			var x1 = coords.GetElementAsNumber(2);
			var y1 = coords.GetElementAsNumber(3);
			var domainStart = 0.0;
			var domainEnd = 1.0;
			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domain != null && domain.Length > 1)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}

			var width = surface.Width;
			var height = surface.Height;
			var dx = x1 - x0;
			var dy = y1 - y0;
			var lengthSquared = dx * dx + dy * dy;
			var inverse = new PdfMatrix(transform);
			inverse.Invert();
			var rows = surface.Bitmap;

			const int alphaIndex = 3;
			const int redIndex = 2;
			const int greenIndex = 1;
			const int blueIndex = 0;

			var input = new double[1];
			double[] color;
			var colorTable = new byte[1024];
			var rgb = new byte[3];

			for (var index = 0; index < ColorTableSize; index++)
			{
				input[0] = (domainEnd - domainStart) * index / 256f + domainStart;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);
				colorTable[4 * index + alphaIndex] = (byte)alpha;
				colorTable[4 * index + redIndex] = rgb[0];
				colorTable[4 * index + greenIndex] = rgb[1];
				colorTable[4 * index + blueIndex] = rgb[2];
			}

			for (var row = 0; row < height; row++)
			{
				for (var column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverse.TransformPoint(ref x, ref y);

					var position = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255);

					if (position < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						position = 0;
					}
					else if (position >= ColorTableSize)
					{
						if (!shading.Extend[1])
						{
							continue;
						}

						position = 255;
					}

					Buffer.BlockCopy(colorTable, position * 4, rows[row], column * 4, 4);
				}
			}
		}

		internal static void ChangeTemplate(GraphicShading shading,
			PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int intent)
		{
			var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coords == null || coords.Length < 4)
			{
				return;
			}

			var x0 = coords.GetElementAsNumber(0);
			var y0 = coords.GetElementAsNumber(1);
			var x1 = coords.GetElementAsNumber(2);
			var y1 = coords.GetElementAsNumber(3);
			var domainStart = 0.0;
			var domainEnd = 1.0;
			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domainStart = domain.GetElementAsNumber(0);
					domainEnd = domain.GetElementAsNumber(1);
				}
			}

			var width = surface.Width;
			var height = surface.Height;
			var dx = x1 - x0;
			var dy = y1 - y0;
			var lengthSquared = dx * dx + dy * dy;
			var inverse = new PdfMatrix(transform);
			inverse.Invert();
			var redIndex = 0;
			var greenIndex = 1;
			var blueIndex = 2;
			var alphaIndex = 3;
			var rows = surface.Bitmap;

			var input = new double[1];
			double[] color;
			var colorTable = new byte[1024];
			var rgb = new byte[3];

			for (var index = 0; index < ColorTableSize; index++)
			{
				input[0] = (domainEnd - domainStart) * index / 256f + domainStart;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);
				colorTable[4 * index + alphaIndex] = (byte)alpha;
				colorTable[4 * index + redIndex] = rgb[0];
				colorTable[4 * index + greenIndex] = rgb[1];
				colorTable[4 * index + blueIndex] = rgb[2];
			}

			for (var row = 0; row < height; row++)
			{
				for (var column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverse.TransformPoint(ref x, ref y);

					var position = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255);

					if (position < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						position = 0;
					}
					else if (position >= ColorTableSize)
					{
						if (!shading.Extend[1])
						{
							continue;
						}

						position = 255;
					}

					Buffer.BlockCopy(colorTable, position * 4, rows[row], column * 4, 4);
				}
			}
		}

		internal static void DetachConnection(GraphicShading shading,
			PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int intent)
		{
			var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coords == null || coords.Length < 6)
			{
				return;
			}

			var x0 = coords.GetElementAsNumber(0);
			var y0 = coords.GetElementAsNumber(1);
			var r0 = coords.GetElementAsNumber(2);
			var x1 = coords.GetElementAsNumber(3);
			var y1 = coords.GetElementAsNumber(4);
			var r1 = coords.GetElementAsNumber(5);
			var domainStart = 0.0;
			var domainEnd = 1.0;
			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domain != null && domain.Length > 1)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}

			var quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			var width = surface.Width;
			var height = surface.Height;
			var inverse = new PdfMatrix(transform);
			inverse.Invert();
			var secondInsideFirst = false;

			if (r0 > r1)
			{
				if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
				{
					secondInsideFirst = true;
				}
			}

			const int redIndex = 2;
			const int greenIndex = 1;
			const int blueIndex = 0;
			const int alphaIndex = 3;
			var rows = surface.Bitmap;

			var input = new double[1];
			double[] color;
			var colorTable = new byte[1024];
			var rgb = new byte[3];

			for (var index = 0; index < ColorTableSize; index++)
			{
				input[0] = (domainEnd - domainStart) * index / 256f + domainStart;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);
				colorTable[4 * index + alphaIndex] = (byte)alpha;
				colorTable[4 * index + redIndex] = rgb[0];
				colorTable[4 * index + greenIndex] = rgb[1];
				colorTable[4 * index + blueIndex] = rgb[2];
			}

			for (var row = 0; row < height; row++)
			{
				for (var column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverse.TransformPoint(ref x, ref y);

					var quadB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					var quadC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

					double t;

					if (quadA == 0)
					{
						t = -quadC / quadB;
					}
					else
					{
						var discriminant = quadB * quadB - 4 * quadA * quadC;
						if (discriminant < 0)
						{
							continue;
						}

						var root = Math.Sqrt(discriminant);

						double lowerT;
						double upperT;

						if (quadA > 0)
						{
							lowerT = (-quadB - root) / (2 * quadA);
							upperT = (-quadB + root) / (2 * quadA);
						}
						else
						{
							upperT = (-quadB - root) / (2 * quadA);
							lowerT = (-quadB + root) / (2 * quadA);
						}

						if (secondInsideFirst)
						{
							t = lowerT >= 0 || shading.Extend[0] ? lowerT : upperT;
						}
						else
						{
							t = upperT <= 1 || shading.Extend[1] ? upperT : lowerT;
						}

						if (r0 + t * (r1 - r0) < 0)
						{
							continue;
						}
					}

					var position = (int)(t * 255);

					if (position < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						position = 0;
					}

					if (position >= ColorTableSize)
					{
						if (!shading.Extend[1])
						{
							continue;
						}

						position = 255;
					}

					Buffer.BlockCopy(colorTable, position * 4, rows[row], column * 4, 4);
				}
			}
		}

		internal static void DetachConnection(GraphicShading shading,
			PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int intent)
		{
			var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coords == null || coords.Length < 6)
			{
				return;
			}

			var x0 = coords.GetElementAsNumber(0);
			var y0 = coords.GetElementAsNumber(1);
			var r0 = coords.GetElementAsNumber(2);
			var x1 = coords.GetElementAsNumber(3);
			var y1 = coords.GetElementAsNumber(4);
			var r1 = coords.GetElementAsNumber(5);
			var domainStart = 0.0;
			var domainEnd = 1.0;
			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domainStart = domain.GetElementAsNumber(0);
					domainEnd = domain.GetElementAsNumber(1);
				}
			}

			var quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			var width = surface.Width;
			var height = surface.Height;
			var inverse = new PdfMatrix(transform);
			inverse.Invert();
			var secondInsideFirst = false;

			if (r0 > r1)
			{
				if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
				{
					secondInsideFirst = true;
				}
			}

			const int redIndex = 0;
			const int greenIndex = 1;
			const int blueIndex = 2;
			const int alphaIndex = 3;
			var rows = surface.Bitmap;

			var input = new double[1];
			double[] color;
			var colorTable = new byte[1024];
			var rgb = new byte[3];

			for (var index = 0; index < ColorTableSize; index++)
			{
				input[0] = (domainEnd - domainStart) * index / 256f + domainStart;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);
				colorTable[4 * index + alphaIndex] = (byte)alpha;
				colorTable[4 * index + redIndex] = rgb[0];
				colorTable[4 * index + greenIndex] = rgb[1];
				colorTable[4 * index + blueIndex] = rgb[2];
			}

			for (var row = 0; row < height; row++)
			{
				for (var column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverse.TransformPoint(ref x, ref y);

					var quadB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					var quadC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

					double t;

					if (quadA == 0)
					{
						t = -quadC / quadB;
					}
					else
					{
						var discriminant = quadB * quadB - 4 * quadA * quadC;
						if (discriminant < 0)
						{
							continue;
						}

						var root = Math.Sqrt(discriminant);

						double lowerT;
						double upperT;

						if (quadA > 0)
						{
							lowerT = (-quadB - root) / (2 * quadA);
							upperT = (-quadB + root) / (2 * quadA);
						}
						else
						{
							upperT = (-quadB - root) / (2 * quadA);
							lowerT = (-quadB + root) / (2 * quadA);
						}

						if (secondInsideFirst)
						{
							t = lowerT >= 0 || shading.Extend[0] ? lowerT : upperT;
						}
						else
						{
							t = upperT <= 1 || shading.Extend[1] ? upperT : lowerT;
						}

						if (r0 + t * (r1 - r0) < 0)
						{
							continue;
						}
					}

					var position = (int)(t * 255);

					if (position < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						position = 0;
					}

					if (position >= ColorTableSize)
					{
						if (!shading.Extend[1])
						{
							continue;
						}

						position = 255;
					}

					Buffer.BlockCopy(colorTable, position * 4, rows[row], column * 4, 4);
				}
			}
		}

		internal static void GenerateDrive(GraphicShading shading,
			PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int intent)
		{
			var decoder = new AssemblyContext();

			if (!decoder.CleanPartition(shading))
			{
				return;
			}

			var triangle = new[] { new IconTable(), new IconTable(), new IconTable() };

			while (!decoder.ProcessStream)
			{
				var vertex = new IconTable();

				var flag = decoder.ToggleImage(vertex, transform, intent);

				if (flag == 0)
				{
					triangle[0] = vertex;

					for (var index = 1; index < 3; index++)
					{
						decoder.ToggleImage(triangle[index], transform, intent);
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

		internal static void GenerateDrive(GraphicShading shading,
			PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int intent)
		{
			var decoder = new AssemblyContext();

			if (!decoder.CleanPartition(shading))
			{
				return;
			}

			var triangle = new[] { new IconTable(), new IconTable(), new IconTable() };

			while (!decoder.ProcessStream)
			{
				var vertex = new IconTable();

				var flag = decoder.ToggleImage(vertex, transform, intent);

				if (flag == 0)
				{
					triangle[0] = vertex;

					for (var index = 1; index < 3; index++)
					{
						decoder.ToggleImage(triangle[index], transform, intent);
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

		internal static void DisableTeltanex(GraphicShading shading,
			PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int intent)
		{
			var verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			if (verticesPerRow < 2)
			{
				return;
			}

			var decoder = new AssemblyContext();
			if (!decoder.CleanPartition(shading))
			{
				return;
			}

			var vertices = new IconTable[verticesPerRow * 2];
			int currentRow;
			int currentOffset;
			int nextOffset;

			for (var index = 0; index < vertices.Length; index++)
			{
				vertices[index] = new IconTable();
			}

			if (!decoder.SplitFunction(vertices, 0, verticesPerRow, transform, intent))
			{
				return;
			}

			currentRow = 0;

			while (true)
			{
				currentOffset = currentRow * verticesPerRow;
				nextOffset = (1 - currentRow) * verticesPerRow;

				if (!decoder.SplitFunction(vertices, nextOffset, verticesPerRow, transform, intent))
				{
					return;
				}

				var triangle = new IconTable[3];

				for (var column = 1; column < verticesPerRow; column++)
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

		internal static void DisableTeltanex(GraphicShading shading,
			PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int intent)
		{
			var verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			if (verticesPerRow < 2)
			{
				return;
			}

			var decoder = new AssemblyContext();

			if (!decoder.CleanPartition(shading))
			{
				return;
			}

			var vertices = new IconTable[verticesPerRow * 2];
			int currentRow;
			int currentOffset;
			int nextOffset;

			for (var index = 0; index < vertices.Length; index++)
			{
				vertices[index] = new IconTable();
			}

			if (!decoder.SplitFunction(vertices, 0, verticesPerRow, transform, intent))
			{
				return;
			}

			currentRow = 0;

			while (true)
			{
				currentOffset = currentRow * verticesPerRow;
				nextOffset = (1 - currentRow) * verticesPerRow;

				if (!decoder.SplitFunction(vertices, nextOffset, verticesPerRow, transform, intent))
				{
					return;
				}

				var triangle = new IconTable[3];

				for (var column = 1; column < verticesPerRow; column++)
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

		private static void FillTriangle(PdfStripRenderingSurface<int> surface,
			int alpha, IconTable[] vertices)
		{
			var minY = vertices[0].keywordsInstance;
			var maxY = vertices[0].keywordsInstance;

			for (var index = 1; index < 3; index++)
			{
				if (minY > vertices[index].keywordsInstance)
				{
					minY = vertices[index].keywordsInstance;
				}

				if (maxY < vertices[index].keywordsInstance)
				{
					maxY = vertices[index].keywordsInstance;
				}
			}

			if (minY == maxY)
			{
				return;
			}

			var firstRow = (int)Math.Floor(minY);
			var lastRow = (int)Math.Ceiling(maxY);

			if (firstRow < 0)
			{
				firstRow = 0;
			}

			var width = surface.Width;
			var height = surface.Height;
			var pixel = new byte[4];

			var edgeX = new double[3];
			var edgeRed = new double[3];
			var edgeGreen = new double[3];
			var edgeBlue = new double[3];

			const int redIndex = 2;
			const int greenIndex = 1;
			const int blueIndex = 0;
			const int alphaIndex = 3;

			var rows = surface.Bitmap;

			pixel[alphaIndex] = (byte)alpha;

			if (lastRow >= height)
			{
				lastRow = height - 1;
			}

			for (var row = firstRow; row <= lastRow; row++)
			{
				var count = 0;

				for (var edge = 0; edge < 3; edge++)
				{
					var start = vertices[edge];
					var end = vertices[(edge + 1) % 3];

					if (!IntersectEdge(row, start.windowList, start.keywordsInstance, end.windowList, end.keywordsInstance,
						ref edgeX[count])) continue;
					edgeRed[count] = start.log + (end.log - start.log) * (row - start.keywordsInstance) /
						(end.keywordsInstance - start.keywordsInstance);
					edgeGreen[count] = start.rootSession + (end.rootSession - start.rootSession) *
						(row - start.keywordsInstance) / (end.keywordsInstance - start.keywordsInstance);
					edgeBlue[count] = start.captionAvailable + (end.captionAvailable - start.captionAvailable) * (row - start.keywordsInstance) /
						(end.keywordsInstance - start.keywordsInstance);
					count++;
				}

				if (count != 2)
				{
					continue;
				}

				int left;
				int right;
				int leftEdge;
				int rightEdge;

				if (edgeX[0] < edgeX[1])
				{
					left = (int)Math.Floor(edgeX[0]);
					right = (int)Math.Ceiling(edgeX[1]);
					leftEdge = 0;
					rightEdge = 1;
				}
				else
				{
					left = (int)Math.Floor(edgeX[1]);
					right = (int)Math.Ceiling(edgeX[0]);
					leftEdge = 1;
					rightEdge = 0;
				}

				int startColumn;
				int endColumn;

				startColumn = left;
				endColumn = right;

				if (startColumn < 0)
				{
					startColumn = 0;
				}

				if (endColumn > width)
				{
					endColumn = width;
				}

				double redStep;
				double greenStep;
				double blueStep;
				double red;
				double green;
				double blue;

				redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
				greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
				blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);

				red = edgeRed[leftEdge] + (startColumn - left) * redStep;
				green = edgeGreen[leftEdge] + (startColumn - left) * greenStep;
				blue = edgeBlue[leftEdge] + (startColumn - left) * blueStep;

				for (var column = startColumn; column < endColumn; column++)
				{
					red += redStep;
					green += greenStep;
					blue += blueStep;

					pixel[redIndex] = (byte)(red * 255 + 0.5);
					pixel[greenIndex] = (byte)(green * 255 + 0.5);
					pixel[blueIndex] = (byte)(blue * 255 + 0.5);

					Buffer.BlockCopy(pixel, 0, rows[row], column * 4, 4);
				}
			}
		}

		private static void FillTriangle(PdfStripRenderingSurface<byte> surface,
			int alpha, IconTable[] vertices)
		{
			var minY = vertices[0].keywordsInstance;
			var maxY = vertices[0].keywordsInstance;

			for (var index = 1; index < 3; index++)
			{
				if (minY > vertices[index].keywordsInstance)
				{
					minY = vertices[index].keywordsInstance;
				}

				if (maxY < vertices[index].keywordsInstance)
				{
					maxY = vertices[index].keywordsInstance;
				}
			}

			if (minY == maxY)
			{
				return;
			}

			var firstRow = (int)Math.Floor(minY);
			var lastRow = (int)Math.Ceiling(maxY);

			if (firstRow < 0)
			{
				firstRow = 0;
			}

			var width = surface.Width;
			var height = surface.Height;
			var pixel = new byte[4];

			var edgeX = new double[3];
			var edgeRed = new double[3];
			var edgeGreen = new double[3];
			var edgeBlue = new double[3];

			const int redIndex = 0;
			const int greenIndex = 1;
			const int blueIndex = 2;
			const int alphaIndex = 3;

			var rows = surface.Bitmap;

			pixel[alphaIndex] = (byte)alpha;

			if (lastRow >= height)
			{
				lastRow = height - 1;
			}

			for (var row = firstRow; row <= lastRow; row++)
			{
				var count = 0;

				for (var edge = 0; edge < 3; edge++)
				{
					var start = vertices[edge];
					var end = vertices[(edge + 1) % 3];

					if (!IntersectEdge(row, start.windowList, start.keywordsInstance, end.windowList, end.keywordsInstance,
						ref edgeX[count])) continue;
					edgeRed[count] = start.log + (end.log - start.log) * (row - start.keywordsInstance) /
						(end.keywordsInstance - start.keywordsInstance);
					edgeGreen[count] = start.rootSession + (end.rootSession - start.rootSession) *
						(row - start.keywordsInstance) / (end.keywordsInstance - start.keywordsInstance);
					edgeBlue[count] = start.captionAvailable + (end.captionAvailable - start.captionAvailable) * (row - start.keywordsInstance) /
						(end.keywordsInstance - start.keywordsInstance);
					count++;
				}

				if (count != 2)
				{
					continue;
				}

				int left;
				int right;
				int leftEdge;
				int rightEdge;

				if (edgeX[0] < edgeX[1])
				{
					left = (int)Math.Floor(edgeX[0]);
					right = (int)Math.Ceiling(edgeX[1]);
					leftEdge = 0;
					rightEdge = 1;
				}
				else
				{
					left = (int)Math.Floor(edgeX[1]);
					right = (int)Math.Ceiling(edgeX[0]);
					leftEdge = 1;
					rightEdge = 0;
				}

				int startColumn;
				int endColumn;

				startColumn = left;
				endColumn = right;

				if (startColumn < 0)
				{
					startColumn = 0;
				}

				if (endColumn > width)
				{
					endColumn = width;
				}

				double redStep;
				double greenStep;
				double blueStep;
				double red;
				double green;
				double blue;

				redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
				greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
				blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);

				red = edgeRed[leftEdge] + (startColumn - left) * redStep;
				green = edgeGreen[leftEdge] + (startColumn - left) * greenStep;
				blue = edgeBlue[leftEdge] + (startColumn - left) * blueStep;

				for (var column = startColumn; column < endColumn; column++)
				{
					red += redStep;
					green += greenStep;
					blue += blueStep;

					pixel[redIndex] = (byte)(red * 255 + 0.5);
					pixel[greenIndex] = (byte)(green * 255 + 0.5);
					pixel[blueIndex] = (byte)(blue * 255 + 0.5);

					Buffer.BlockCopy(pixel, 0, rows[row], column * 4, 4);
				}
			}
		}

		internal static void GeneratePath(GraphicShading shading, PdfRenderingSurface surface,
			PdfMatrix transform, int alpha, int intent)
		{
			var inverse = GetInverseShadingMatrix(shading, transform);
			if (inverse == null)
			{
				return;
			}

			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			if (domain.Length < 4)
			{
				return;
			}

			var xMin = domain.GetElementAsNumber(0);
			var xMax = domain.GetElementAsNumber(1);
			var yMin = domain.GetElementAsNumber(2);
			var yMax = domain.GetElementAsNumber(3);
			var width = surface.Width;
			var height = surface.Height;
			var point = new double[2];
			double[] color;
			var rgb = new byte[4];
			rgb[3] = (byte)alpha;

			if (surface is PdfIntRenderingSurface intSurface)
			{
				var pixels = intSurface.Bitmap;

				for (var row = 0; row < height; row++)
				{
					for (var column = 0; column < width; column++)
					{
						double x = column;
						double y = row;
						inverse.TransformPoint(ref x, ref y);

						if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
						{
							point[0] = x;
							point[1] = y;
							color = shading.CalculateColor(point);
							shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);
							pixels[row * width + column] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
						}
					}
				}
			}
			else
			{
				if (surface is PdfByteRenderingSurface byteSurface)
				{
					var pixels = byteSurface.Bitmap;

					for (var row = 0; row < height; row++)
					{
						for (var column = 0; column < width; column++)
						{
							double x = column;
							double y = row;
							inverse.TransformPoint(ref x, ref y);

							if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
							{
								point[0] = x;
								point[1] = y;
								color = shading.CalculateColor(point);
								shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);
								Buffer.BlockCopy(rgb, 0, pixels, (row * width + column) * 4, 4);
							}
						}
					}
				}
			}
		}

		internal static void ChangeTemplate(GraphicShading shading, PdfRenderingSurface surface,
			PdfMatrix transform, int alpha, int intent)
		{
			var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coords == null || coords.Length < 4)
			{
				return;
			}

			var x0 = coords.GetElementAsNumber(0);
			var y0 = coords.GetElementAsNumber(1);
			var x1 = coords.GetElementAsNumber(2);
			var y1 = coords.GetElementAsNumber(3);
			var domainStart = 0.0;
			var domainEnd = 1.0;
			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domain != null && domain.Length > 1)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}

			var width = surface.Width;
			var height = surface.Height;
			var dx = x1 - x0;
			var dy = y1 - y0;
			var lengthSquared = dx * dx + dy * dy;
			var inverse = new PdfMatrix(transform);
			inverse.Invert();

			Array pixels = null;
			var redIndex = 0;
			var greenIndex = 0;
			var blueIndex = 0;
			var alphaIndex = 0;

			if (surface is PdfIntRenderingSurface intSurface)
			{
				pixels = intSurface.Bitmap;
				alphaIndex = 3;
				redIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			}
			else
			{
				if (surface is PdfByteRenderingSurface byteSurface)
				{
					redIndex = 0;
					greenIndex = 1;
					blueIndex = 2;
					alphaIndex = 3;
					pixels = byteSurface.Bitmap;
				}
			}

			if (pixels != null)
			{
				var input = new double[1];
				double[] color;
				var colorTable = new byte[1024];
				var rgb = new byte[3];

				for (var index = 0; index < ColorTableSize; index++)
				{
					input[0] = (domainEnd - domainStart) * index / 256f + domainStart;
					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);
					colorTable[4 * index + alphaIndex] = (byte)alpha;
					colorTable[4 * index + redIndex] = rgb[0];
					colorTable[4 * index + greenIndex] = rgb[1];
					colorTable[4 * index + blueIndex] = rgb[2];
				}

				for (var row = 0; row < height; row++)
				{
					for (var column = 0; column < width; column++)
					{
						double x = column;
						double y = row;
						inverse.TransformPoint(ref x, ref y);

						var position = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255);

						if (position < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}

							position = 0;
						}
						else if (position >= ColorTableSize)
						{
							if (!shading.Extend[1])
							{
								continue;
							}

							position = 255;
						}

						Buffer.BlockCopy(colorTable, position * 4, pixels, (row * width + column) * 4, 4);
					}
				}
			}
		}

		internal static void DetachConnection(GraphicShading shading, PdfRenderingSurface surface,
			PdfMatrix transform, int alpha, int intent)
		{
			var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coords == null || coords.Length < 6)
			{
				return;
			}

			var x0 = coords.GetElementAsNumber(0);
			var y0 = coords.GetElementAsNumber(1);
			var r0 = coords.GetElementAsNumber(2);
			var x1 = coords.GetElementAsNumber(3);
			var y1 = coords.GetElementAsNumber(4);
			var r1 = coords.GetElementAsNumber(5);
			var domainStart = 0.0;
			var domainEnd = 1.0;
			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domainStart = domain.GetElementAsNumber(0);
					domainEnd = domain.GetElementAsNumber(1);
				}
			}

			var quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			var width = surface.Width;
			var height = surface.Height;
			var inverse = new PdfMatrix(transform);
			inverse.Invert();
			var secondInsideFirst = false;

			if (r0 > r1)
			{
				if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
				{
					secondInsideFirst = true;
				}
			}

			Array pixels = null;
			var redIndex = 0;
			var greenIndex = 0;
			var blueIndex = 0;
			var alphaIndex = 0;

			if (surface is PdfIntRenderingSurface intSurface)
			{
				pixels = intSurface.Bitmap;
				alphaIndex = 3;
				redIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			}
			else
			{
				if (surface is PdfByteRenderingSurface byteSurface)
				{
					redIndex = 0;
					greenIndex = 1;
					blueIndex = 2;
					alphaIndex = 3;
					pixels = byteSurface.Bitmap;
				}
			}

			if (pixels != null)
			{
				var input = new double[1];
				double[] color;
				var colorTable = new byte[1024];
				var rgb = new byte[3];

				for (var index = 0; index < ColorTableSize; index++)
				{
					input[0] = (domainEnd - domainStart) * index / 256f + domainStart;
					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);
					colorTable[4 * index + alphaIndex] = (byte)alpha;
					colorTable[4 * index + redIndex] = rgb[0];
					colorTable[4 * index + greenIndex] = rgb[1];
					colorTable[4 * index + blueIndex] = rgb[2];
				}

				for (var row = 0; row < height; row++)
				{
					for (var column = 0; column < width; column++)
					{
						double x = column;
						double y = row;
						inverse.TransformPoint(ref x, ref y);

						var quadB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
						var quadC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

						double t;

						if (quadA == 0)
						{
							t = -quadC / quadB;
						}
						else
						{
							var discriminant = quadB * quadB - 4 * quadA * quadC;
							if (discriminant < 0)
							{
								continue;
							}

							var root = Math.Sqrt(discriminant);

							double lowerT;
							double upperT;

							if (quadA > 0)
							{
								lowerT = (-quadB - root) / (2 * quadA);
								upperT = (-quadB + root) / (2 * quadA);
							}
							else
							{
								upperT = (-quadB - root) / (2 * quadA);
								lowerT = (-quadB + root) / (2 * quadA);
							}

							if (secondInsideFirst)
							{
								t = lowerT >= 0 || shading.Extend[0] ? lowerT : upperT;
							}
							else
							{
								t = upperT <= 1 || shading.Extend[1] ? upperT : lowerT;
							}

							if (r0 + t * (r1 - r0) < 0)
							{
								continue;
							}
						}

						var position = (int)(t * 255);

						if (position < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}

							position = 0;
						}

						if (position >= ColorTableSize)
						{
							if (!shading.Extend[1])
							{
								continue;
							}

							position = 255;
						}

						Buffer.BlockCopy(colorTable, position * 4, pixels, (row * width + column) * 4, 4);
					}
				}
			}
		}

		internal static void GenerateDrive(GraphicShading shading, PdfRenderingSurface surface,
			PdfMatrix transform, int alpha, int intent)
		{
			var decoder = new AssemblyContext();

			if (!decoder.CleanPartition(shading))
			{
				return;
			}

			var triangle = new[] { new IconTable(), new IconTable(), new IconTable() };

			while (!decoder.ProcessStream)
			{
				var vertex = new IconTable();

				var flag = decoder.ToggleImage(vertex, transform, intent);

				if (flag == 0)
				{
					triangle[0] = vertex;

					for (var index = 1; index < 3; index++)
					{
						decoder.ToggleImage(triangle[index], transform, intent);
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

		internal static void DisableTeltanex(GraphicShading shading, PdfRenderingSurface surface,
			PdfMatrix transform, int alpha, int intent)
		{
			var verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			if (verticesPerRow < 2)
			{
				return;
			}

			var decoder = new AssemblyContext();

			if (!decoder.CleanPartition(shading))
			{
				return;
			}

			var vertices = new IconTable[verticesPerRow * 2];
			int currentRow;
			int currentOffset;
			int nextOffset;

			for (var index = 0; index < vertices.Length; index++)
			{
				vertices[index] = new IconTable();
			}

			if (!decoder.SplitFunction(vertices, 0, verticesPerRow, transform, intent))
			{
				return;
			}

			currentRow = 0;

			while (true)
			{
				currentOffset = currentRow * verticesPerRow;
				nextOffset = (1 - currentRow) * verticesPerRow;

				if (!decoder.SplitFunction(vertices, nextOffset, verticesPerRow, transform, intent))
				{
					return;
				}

				var triangle = new IconTable[3];

				for (var column = 1; column < verticesPerRow; column++)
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

		private static void FillTriangle(PdfRenderingSurface surface,
			int alpha, IconTable[] vertices)
		{
			var minY = vertices[0].keywordsInstance;
			var maxY = vertices[0].keywordsInstance;

			for (var index = 1; index < 3; index++)
			{
				if (minY > vertices[index].keywordsInstance)
				{
					minY = vertices[index].keywordsInstance;
				}

				if (maxY < vertices[index].keywordsInstance)
				{
					maxY = vertices[index].keywordsInstance;
				}
			}

			if (minY == maxY)
			{
				return;
			}

			var firstRow = (int)Math.Floor(minY);
			var lastRow = (int)Math.Ceiling(maxY);

			if (firstRow < 0)
			{
				firstRow = 0;
			}

			var width = surface.Width;
			var height = surface.Height;
			var pixel = new byte[4];

			var edgeX = new double[3];
			var edgeRed = new double[3];
			var edgeGreen = new double[3];
			var edgeBlue = new double[3];

			Array pixels = null;
			var redIndex = 0;
			var greenIndex = 0;
			var blueIndex = 0;
			var alphaIndex = 0;

			if (surface is PdfIntRenderingSurface intSurface)
			{
				pixels = intSurface.Bitmap;
				alphaIndex = 3;
				redIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			}
			else
			{
				if (surface is PdfByteRenderingSurface byteSurface)
				{
					redIndex = 0;
					greenIndex = 1;
					blueIndex = 2;
					alphaIndex = 3;

					pixels = byteSurface.Bitmap;
				}
			}

			pixel[alphaIndex] = (byte)alpha;

			if (lastRow >= height)
			{
				lastRow = height - 1;
			}

			for (var row = firstRow; row <= lastRow; row++)
			{
				var count = 0;

				for (var edge = 0; edge < 3; edge++)
				{
					var start = vertices[edge];
					var end = vertices[(edge + 1) % 3];

					if (!IntersectEdge(row, start.windowList, start.keywordsInstance, end.windowList, end.keywordsInstance,
						ref edgeX[count])) continue;
					edgeRed[count] = start.log + (end.log - start.log) * (row - start.keywordsInstance) /
						(end.keywordsInstance - start.keywordsInstance);
					edgeGreen[count] = start.rootSession + (end.rootSession - start.rootSession) *
						(row - start.keywordsInstance) / (end.keywordsInstance - start.keywordsInstance);
					edgeBlue[count] = start.captionAvailable + (end.captionAvailable - start.captionAvailable) * (row - start.keywordsInstance) /
						(end.keywordsInstance - start.keywordsInstance);
					count++;
				}

				if (count != 2)
				{
					continue;
				}

				int left;
				int right;
				int leftEdge;
				int rightEdge;

				if (edgeX[0] < edgeX[1])
				{
					left = (int)Math.Floor(edgeX[0]);
					right = (int)Math.Ceiling(edgeX[1]);
					leftEdge = 0;
					rightEdge = 1;
				}
				else
				{
					left = (int)Math.Floor(edgeX[1]);
					right = (int)Math.Ceiling(edgeX[0]);
					leftEdge = 1;
					rightEdge = 0;
				}

				int startColumn;
				int endColumn;

				startColumn = left;
				endColumn = right;

				if (startColumn < 0)
				{
					startColumn = 0;
				}

				if (endColumn > width)
				{
					endColumn = width;
				}

				double redStep;
				double greenStep;
				double blueStep;
				double red;
				double green;
				double blue;

				redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
				greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
				blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);

				red = edgeRed[leftEdge] + (startColumn - left) * redStep;
				green = edgeGreen[leftEdge] + (startColumn - left) * greenStep;
				blue = edgeBlue[leftEdge] + (startColumn - left) * blueStep;

				for (var column = startColumn; column < endColumn; column++)
				{
					red += redStep;
					green += greenStep;
					blue += blueStep;

					pixel[redIndex] = (byte)(red * 255 + 0.5);
					pixel[greenIndex] = (byte)(green * 255 + 0.5);
					pixel[blueIndex] = (byte)(blue * 255 + 0.5);

					Buffer.BlockCopy(pixel, 0, pixels, (row * width + column) * 4, 4);
				}
			}
		}
	}
}
