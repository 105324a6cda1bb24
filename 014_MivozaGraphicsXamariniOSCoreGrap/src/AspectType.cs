using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	// Implements shading renderer.
	internal class AspectType
	{
		// Color function cache size.
		internal const int ColorFunctionCache = 256;

		// Constructor.
		public AspectType()
		{
		}

		private static PdfMatrix GetShadingTransform(GraphicShading shading, PdfMatrix matrix)
		{
			PdfMatrix shadingMatrix = new PdfMatrix();

			PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
			if (matrixArray != null)
			{
				shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
			}

			PdfMatrix transform = new PdfMatrix(matrix);
			transform.Invert();

			PdfMatrix inverseShadingMatrix = new PdfMatrix(shadingMatrix);
			inverseShadingMatrix.Invert();

			transform.Multiply(inverseShadingMatrix, true);

			return transform;
		}

		private static bool IntersectEdge(int y, double x1, double y1, double x2, double y2, ref double x)
		{
			if (y1 == y2)
			{
				return false;
			}

			if (y1 < y2)
			{
				if (y < y1 || y >= y2)
				{
					return false;
				}
			}
			else
			{
				if (y < y2 || y >= y1)
				{
					return false;
				}
			}

			x = x1 + (x2 - x1) * (y - y1) / (y2 - y1);

			return true;
		}

		internal static void RebuildSolution(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			PdfMatrix transform = GetShadingTransform(shading, matrix);

			// Invalid matrix.
			if (transform == null)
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
			double[] color;

			byte[] rgba = new byte[4];

			rgba[3] = ((byte)(alpha));

			int[][] bitmap = surface.Bitmap;

			// Draw shading.
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;

					transform.TransformPoint(ref x, ref y);

					if (x < xMin || x > xMax || y < yMin || y > yMax)
					{
						continue;
					}

					point[0] = x;
					point[1] = y;

					color = shading.CalculateColor(point);
					shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);

					bitmap[row][column] = ((((int)alpha) << 24) + (((int)rgba[0]) << 16) + (((int)rgba[1]) << 8) + (int)rgba[2]);
				}
			}
		}

		internal static void RebuildSolution(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			PdfMatrix transform = GetShadingTransform(shading, matrix);

			// Invalid matrix.
			if (transform == null)
			{
				return;
			}

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			if (domain.Length < 4)
			{
				return;
			}

			// Domain rectangle.
			double xMin = domain.GetElementAsNumber(0);
			double xMax = domain.GetElementAsNumber(1);
			double yMin = domain.GetElementAsNumber(2);
			double yMax = domain.GetElementAsNumber(3);

			int width = surface.Width;
			int height = surface.Height;

			double[] point = new double[2];
			double[] color;

			byte[] rgba = new byte[4];

			rgba[3] = ((byte)(alpha));

			byte[][] bitmap = surface.Bitmap;

			// Draw shading.
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;

					transform.TransformPoint(ref x, ref y);

					if ((x < xMin) || (x > xMax) || (y < yMin) || (y > yMax))
					{
						continue;
					}

					point[0] = x;
					point[1] = y;

					color = shading.CalculateColor(point);
					shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);

					Buffer.BlockCopy(rgba, 0, bitmap[row], column * 4, 4);
				}
			}
		}

		internal static void ReduceActivity(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if ((coords == null) || (coords.Length < 4))
			{
				return;
			}

			// Axis.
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

			double lengthSquared = (dx * dx) + (dy * dy);

			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();

			int[][] bitmap = surface.Bitmap;

			int alphaIndex = 3;
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;

			double[] input = new double[1];
			double[] color;

			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];

			// Generate sequence.
			for (int i = 0; i < ColorFunctionCache; i++)
			{
				input[0] = (((domainEnd - domainStart) * i) / 256.0) + domainStart;

				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

				colorTable[(4 * i) + alphaIndex] = ((byte)(alpha));

				colorTable[(4 * i) + redIndex] = rgb[0];
				colorTable[(4 * i) + greenIndex] = rgb[1];
				colorTable[(4 * i) + blueIndex] = rgb[2];
			}

			// Shade shape.
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;

					inverseMatrix.TransformPoint(ref x, ref y);

					// Get sequence index.
					int colorIndex = ((int)(((((x - x0) * dx) + ((y - y0) * dy)) / lengthSquared) * 255.0));

					// Point is out of shading function.
					if (colorIndex < 0)
					{
						if (shading.Extend[0] == false)
						{
							continue;
						}

						colorIndex = 0;
					}
					else if (colorIndex >= ColorFunctionCache)
					{
						if (shading.Extend[1] == false)
						{
							continue;
						}

						colorIndex = 255;
					}

					Buffer.BlockCopy(colorTable, (colorIndex * 4), bitmap[row], (column * 4), 4);
				}
			}
		}

		internal static void ReduceActivity(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if ((coords == null) || (coords.Length < 4))
			{
				return;
			}

			// Axis.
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

			double lengthSquared = (dx * dx) + (dy * dy);

			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();

			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;

			byte[][] bitmap = surface.Bitmap;

			double[] input = new double[1];
			double[] color;

			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];

			// Generate sequence.
			for (int i = 0; i < ColorFunctionCache; i++)
			{
				input[0] = (((domainEnd - domainStart) * i) / 256.0) + domainStart;

				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

				colorTable[(4 * i) + alphaIndex] = ((byte)(alpha));

				colorTable[(4 * i) + redIndex] = rgb[0];
				colorTable[(4 * i) + greenIndex] = rgb[1];
				colorTable[(4 * i) + blueIndex] = rgb[2];
			}

			// Shade shape.
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;

					inverseMatrix.TransformPoint(ref x, ref y);

					// Get sequence index.
					int colorIndex = ((int)(((((x - x0) * dx) + ((y - y0) * dy)) / lengthSquared) * 255.0));

					// Point is out of shading function.
					if (colorIndex < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						colorIndex = 0;
					}
					else if (colorIndex >= ColorFunctionCache)
					{
						if (!shading.Extend[1])
						{
							continue;
						}

						colorIndex = 255;
					}

					Buffer.BlockCopy(colorTable, (colorIndex * 4), bitmap[row], (column * 4), 4);
				}
			}
		}

		internal static void SelectDevice(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if ((coords == null) || (coords.Length < 6))
			{
				return;
			}

			// Cone.
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);

			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);

			// Domain.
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

			double quadA = ((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)) - ((r0 - r1) * (r0 - r1));

			int width = surface.Width;
			int height = surface.Height;

			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();

			bool innerCircle = false;

			// Check if one circle is inside another.
			if (r0 > r1)
			{
				int centerDistance = (int)Math.Sqrt(((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)));

				if ((centerDistance < (r0 - r1)))
				{
					innerCircle = true;
				}
			}

			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			int alphaIndex = 3;

			int[][] bitmap = surface.Bitmap;
			double[] input = new double[1];
			double[] color;

			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];

			for (int i = 0; i < ColorFunctionCache; i++)
			{
				input[0] = (((domainEnd - domainStart) * i) / 256.0) + domainStart;

				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

				colorTable[(4 * i) + alphaIndex] = ((byte)(alpha));

				colorTable[(4 * i) + redIndex] = rgb[0];
				colorTable[(4 * i) + greenIndex] = rgb[1];
				colorTable[(4 * i) + blueIndex] = rgb[2];
			}

			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;

					inverseMatrix.TransformPoint(ref x, ref y);

					// Find shading index.
					double quadB = -2 * (((x - x0) * (x1 - x0)) + ((y - y0) * (y1 - y0)) + (r0 * (r1 - r0)));
					double quadC = ((x - x0) * (x - x0)) + ((y - y0) * (y - y0)) - (r0 * r0);

					double t;

					if (quadA == 0.0)
					{
						t = -quadC / quadB;
					}
					else
					{
						double discriminant = (quadB * quadB) - (4 * quadA * quadC);
						if (discriminant < 0)
						{
							continue;
						}

						double sqrtDiscriminant = Math.Sqrt(discriminant);
						double t1, t2;

						if (quadA > 0)
						{
							t1 = (-quadB - sqrtDiscriminant) / (2 * quadA);
							t2 = (-quadB + sqrtDiscriminant) / (2 * quadA);
						}
						else
						{
							t2 = (-quadB - sqrtDiscriminant) / (2 * quadA);
							t1 = (-quadB + sqrtDiscriminant) / (2 * quadA);
						}

						if (innerCircle)
						{
							if ((t1 >= 0) || (shading.Extend[0]))
							{
								t = t1;
							}
							else
							{
								t = t2;
							}
						}
						else
						{
							if ((t2 <= 1) || (shading.Extend[1]))
							{
								t = t2;
							}
							else
							{
								t = t1;
							}
						}

						// Return to avoid undesired shading.
						if (r0 + (t * (r1 - r0)) < 0)
						{
							continue;
						}
					}

					int colorIndex = ((int)((t * 255.0)));

					if (colorIndex < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						colorIndex = 0;
					}

					if (colorIndex >= ColorFunctionCache)
					{
						if (!shading.Extend[1])
						{
							continue;
						}

						colorIndex = 255;
					}

					Buffer.BlockCopy(colorTable, (colorIndex * 4), bitmap[row], (column * 4), 4);
				}
			}
		}

		internal static void SelectDevice(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if ((coords == null) || (coords.Length < 6))
			{
				return;
			}

			// Cone.
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);

			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);

			// Domain.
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

			double quadA = ((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)) - ((r0 - r1) * (r0 - r1));

			int width = surface.Width;
			int height = surface.Height;

			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();

			bool innerCircle = false;

			// Check if one circle is inside another.
			if (r0 > r1)
			{
				int centerDistance = (int)Math.Sqrt(((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)));

				if (centerDistance < (r0 - r1))
				{
					innerCircle = true;
				}
			}

			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;

			byte[][] bitmap = surface.Bitmap;

			double[] input = new double[1];
			double[] color;

			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];

			for (int i = 0; i < ColorFunctionCache; i++)
			{
				input[0] = (((domainEnd - domainStart) * i) / 256.0) + domainStart;

				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

				colorTable[(4 * i) + alphaIndex] = ((byte)(alpha));

				colorTable[(4 * i) + redIndex] = rgb[0];
				colorTable[(4 * i) + greenIndex] = rgb[1];
				colorTable[(4 * i) + blueIndex] = rgb[2];
			}

			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;

					inverseMatrix.TransformPoint(ref x, ref y);

					// Find shading index.
					double quadB = -2 * (((x - x0) * (x1 - x0)) + ((y - y0) * (y1 - y0)) + (r0 * (r1 - r0)));
					double quadC = ((x - x0) * (x - x0)) + ((y - y0) * (y - y0)) - (r0 * r0);

					double t;

					if (quadA == 0.0)
					{
						t = -quadC / quadB;
					}
					else
					{
						double discriminant = (quadB * quadB) - (4 * quadA * quadC);
						if (discriminant < 0.0)
						{
							continue;
						}

						double sqrtDiscriminant = Math.Sqrt(discriminant);
						double t1, t2;

						if (quadA > 0)
						{
							t1 = (-quadB - sqrtDiscriminant) / (2 * quadA);
							t2 = (-quadB + sqrtDiscriminant) / (2 * quadA);
						}
						else
						{
							t2 = (-quadB - sqrtDiscriminant) / (2 * quadA);
							t1 = (-quadB + sqrtDiscriminant) / (2 * quadA);
						}

						if (innerCircle)
						{
							if ((t1 >= 0.0) || (shading.Extend[0]))
							{
								t = t1;
							}
							else
							{
								t = t2;
							}
						}
						else
						{
							if ((t2 <= 1) || (shading.Extend[1]))
							{
								t = t2;
							}
							else
							{
								t = t1;
							}
						}

						// Return to avoid undesired shading painting.
						if ((r0 + (t * (r1 - r0))) < 0.0)
						{
							continue;
						}
					}

					int colorIndex = ((int)((t * 255.0)));

					if (colorIndex < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						colorIndex = 0;
					}

					if (colorIndex >= ColorFunctionCache)
					{
						if (!shading.Extend[1])
						{
							continue;
						}

						colorIndex = 255;
					}

					Buffer.BlockCopy(colorTable, (colorIndex * 4), bitmap[row], (column * 4), 4);
				}
			}
		}

		internal static void ReduceDeployment(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			MenuManager meshReader = new MenuManager();

			if (!meshReader.RegisterAction(shading))
			{
				return;
			}

			ProcessTree[] triangle = new ProcessTree[] { new ProcessTree(), new ProcessTree(), new ProcessTree() };

			while (!meshReader.ConnectBookmark)
			{
				ProcessTree vertex = new ProcessTree();

				int flag = meshReader.ClearToolbar(vertex, matrix, conversionMode);

				if (flag == 0)
				{
					triangle[0] = vertex;

					for (int i = 1; i < 3; i++)
					{
						meshReader.ClearToolbar(triangle[i], matrix, conversionMode);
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

		internal static void ReduceDeployment(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			MenuManager meshReader = new MenuManager();

			if (!meshReader.RegisterAction(shading))
			{
				return;
			}

			ProcessTree[] triangle = new ProcessTree[] { new ProcessTree(), new ProcessTree(), new ProcessTree() };

			while (!meshReader.ConnectBookmark)
			{
				ProcessTree vertex = new ProcessTree();

				int flag = meshReader.ClearToolbar(vertex, matrix, conversionMode);

				if (flag == 0)
				{
					triangle[0] = vertex;

					for (int i = 1; i < 3; i++)
					{
						meshReader.ClearToolbar(triangle[i], matrix, conversionMode);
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

		internal static void FormatSolution(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			if ((verticesPerRow < 2) || (verticesPerRow > (int.MaxValue / 2)))
			{
				return;
			}

			MenuManager meshReader = new MenuManager();

			if (!meshReader.RegisterAction(shading))
			{
				return;
			}

			ProcessTree[] vertices = new ProcessTree[verticesPerRow * 2];

			// Initialize.
			for (int i = 0; i < vertices.Length; i++)
			{
				vertices[i] = new ProcessTree();
			}

			if (!meshReader.HideGroup(vertices, 0, verticesPerRow, matrix, conversionMode))
			{
				return;
			}

			int index = 0;
			int index1, index2;

			while (true)
			{
				index1 = index * verticesPerRow;
				index2 = (1 - index) * verticesPerRow;

				// Vertex grouping.
				if (!meshReader.HideGroup(vertices, index2, verticesPerRow, matrix, conversionMode))
				{
					return;
				}

				ProcessTree[] triangle = new ProcessTree[3];

				// Draw triangles.
				for (int piece = 1; piece < verticesPerRow; piece++)
				{
					triangle[0] = vertices[index1 + piece];
					triangle[1] = vertices[index2 + piece - 1];
					triangle[2] = vertices[index1 + piece - 1];

					FillTriangle(surface, alpha, triangle);

					triangle[2] = vertices[index2 + piece];
					FillTriangle(surface, alpha, triangle);
				}

				index = 1 - index;
			}
		}

		internal static void FormatSolution(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			if ((verticesPerRow < 2) || (verticesPerRow > (int.MaxValue / 2)))
			{
				return;
			}

			MenuManager meshReader = new MenuManager();

			if (!meshReader.RegisterAction(shading))
			{
				return;
			}

			ProcessTree[] vertices = new ProcessTree[verticesPerRow * 2];

			// Initialize.
			for (int i = 0; i < vertices.Length; i++)
			{
				vertices[i] = new ProcessTree();
			}

			if (!meshReader.HideGroup(vertices, 0, verticesPerRow, matrix, conversionMode))
			{
				return;
			}

			int index = 0;
			int index1, index2;

			while (true)
			{
				index1 = index * verticesPerRow;
				index2 = (1 - index) * verticesPerRow;

				// Vertex grouping.
				if (!meshReader.HideGroup(vertices, index2, verticesPerRow, matrix, conversionMode))
				{
					return;
				}

				ProcessTree[] triangle = new ProcessTree[3];

				// Draw triangles.
				for (int piece = 1; piece < verticesPerRow; piece++)
				{
					triangle[0] = vertices[index1 + piece];
					triangle[1] = vertices[index2 + piece - 1];
					triangle[2] = vertices[index1 + piece - 1];

					FillTriangle(surface, alpha, triangle);

					triangle[2] = vertices[index2 + piece];
					FillTriangle(surface, alpha, triangle);
				}

				index = 1 - index;
			}
		}

		private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, ProcessTree[] vertices)
		{
			// Initialize.
			double minY = vertices[0].uriCache;
			double maxY = vertices[0].uriCache;

			// Find min & max Y values.
			for (int i = 1; i < 3; i++)
			{
				if (minY > vertices[i].uriCache)
				{
					minY = vertices[i].uriCache;
				}

				if (maxY < vertices[i].uriCache)
				{
					maxY = vertices[i].uriCache;
				}
			}

			// This is invalid surface.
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

			int left, right, first, second;

			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			int alphaIndex = 3;

			int[][] bitmap = surface.Bitmap;

			pixel[alphaIndex] = ((byte)(alpha));

			if (endY >= height)
			{
				endY = height - 1;
			}

			// Y dimension.
			for (int y = startY; y <= endY; y++)
			{
				int count = 0;

				// Find intersections.
				for (int edge = 0; edge < 3; edge++)
				{
					ProcessTree start = vertices[edge];
					ProcessTree end = vertices[(edge + 1) % 3];

					if (IntersectEdge(y, start.managerCache, start.uriCache, end.managerCache, end.uriCache, ref edgeX[count]))
					{
						edgeRed[count] = start.handlerInitialized + ((end.handlerInitialized - start.handlerInitialized) * (y - start.uriCache) / (end.uriCache - start.uriCache));
						edgeGreen[count] = start.cancelPosition + ((end.cancelPosition - start.cancelPosition) * (y - start.uriCache) / (end.uriCache - start.uriCache));
						edgeBlue[count] = start.idCache + ((end.idCache - start.idCache) * (y - start.uriCache) / (end.uriCache - start.uriCache));

						count++;
					}
				}

				// Draw horizontal lines.
				if (count == 2)
				{
					if (edgeX[0] < edgeX[1])
					{
						left = (int)Math.Floor(edgeX[0]);
						right = (int)Math.Ceiling(edgeX[1]);

						first = 0;

						second = 1;
					}
					else
					{
						left = (int)Math.Floor(edgeX[1]);
						right = (int)Math.Ceiling(edgeX[0]);

						first = 1;

						second = 0;
					}

					// X dimension.
					int startX = left;
					int endX = right;

					// Check X dimensions.
					if (startX < 0)
					{
						startX = 0;
					}

					if (endX > width)
					{
						endX = width;
					}

					double redStep = (edgeRed[second] - edgeRed[first]) / (right - left);
					double greenStep = (edgeGreen[second] - edgeGreen[first]) / (right - left);
					double blueStep = (edgeBlue[second] - edgeBlue[first]) / (right - left);

					double red = edgeRed[first] + ((startX - left) * redStep);
					double green = edgeGreen[first] + ((startX - left) * greenStep);
					double blue = edgeBlue[first] + ((startX - left) * blueStep);

					// Draw line.
					// X dimension.
					for (int x = startX; x < endX; x++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;

						pixel[redIndex] = ((byte)((red * 255.0) + 0.5));
						pixel[greenIndex] = ((byte)((green * 255.0) + 0.5));
						pixel[blueIndex] = ((byte)((blue * 255.0) + 0.5));

						Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
					}
				}
			}
		}

		private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, ProcessTree[] vertices)
		{
			// Initialize.
			double minY = vertices[0].uriCache;
			double maxY = vertices[0].uriCache;

			// Find min & max Y values.
			for (int i = 1; i < 3; i++)
			{
				if (minY > vertices[i].uriCache)
				{
					minY = vertices[i].uriCache;
				}

				if (maxY < vertices[i].uriCache)
				{
					maxY = vertices[i].uriCache;
				}
			}

			// This is invalid surface.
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

			int left, right, first, second;

			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;

			byte[][] bitmap = surface.Bitmap;

			pixel[alphaIndex] = ((byte)(alpha));

			if (endY >= height)
			{
				endY = height - 1;
			}

			// Y dimension.
			for (int y = startY; y <= endY; y++)
			{
				int count = 0;

				// Find intersections.
				for (int edge = 0; edge < 3; edge++)
				{
					ProcessTree start = vertices[edge];
					ProcessTree end = vertices[(edge + 1) % 3];

					if (IntersectEdge(y, start.managerCache, start.uriCache, end.managerCache, end.uriCache, ref edgeX[count]))
					{
						edgeRed[count] = start.handlerInitialized + ((end.handlerInitialized - start.handlerInitialized) * (y - start.uriCache) / (end.uriCache - start.uriCache));
						edgeGreen[count] = start.cancelPosition + ((end.cancelPosition - start.cancelPosition) * (y - start.uriCache) / (end.uriCache - start.uriCache));
						edgeBlue[count] = start.idCache + ((end.idCache - start.idCache) * (y - start.uriCache) / (end.uriCache - start.uriCache));

						count++;
					}
				}

				// Draw horizontal lines.
				if (count == 2)
				{
					if (edgeX[0] < edgeX[1])
					{
						left = (int)Math.Floor(edgeX[0]);
						right = (int)Math.Ceiling(edgeX[1]);

						first = 0;

						second = 1;
					}
					else
					{
						left = (int)Math.Floor(edgeX[1]);
						right = (int)Math.Ceiling(edgeX[0]);

						first = 1;

						second = 0;
					}

					// X dimension.
					int startX = left;
					int endX = right;

					// Check X dimensions.
					if (startX < 0)
					{
						startX = 0;
					}

					if (endX > width)
					{
						endX = width;
					}

					double redStep = (edgeRed[second] - edgeRed[first]) / (right - left);
					double greenStep = (edgeGreen[second] - edgeGreen[first]) / (right - left);
					double blueStep = (edgeBlue[second] - edgeBlue[first]) / (right - left);

					double red = edgeRed[first] + ((startX - left) * redStep);
					double green = edgeGreen[first] + ((startX - left) * greenStep);
					double blue = edgeBlue[first] + ((startX - left) * blueStep);

					// Draw line.
					// X dimension.
					for (int x = startX; x < endX; x++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;

						pixel[redIndex] = ((byte)((red * 255.0) + 0.5));
						pixel[greenIndex] = ((byte)((green * 255.0) + 0.5));
						pixel[blueIndex] = ((byte)((blue * 255.0) + 0.5));

						Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
					}
				}
			}
		}

		internal static void RebuildSolution(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			PdfMatrix transform = GetShadingTransform(shading, matrix);

			// Invalid matrix.
			if (transform == null)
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
			double[] color;

			byte[] rgba = new byte[4];
			rgba[3] = ((byte)(alpha));

			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;

			if (intSurface != null)
			{
				// Draw shading.
				int[] intBitmap = intSurface.Bitmap;

				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = column;
						double y = row;

						transform.TransformPoint(ref x, ref y);

						if (x < xMin || x > xMax || y < yMin || y > yMax)
						{
							continue;
						}

						point[0] = x;
						point[1] = y;

						color = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);

						intBitmap[(row * width) + column] = (((int)alpha) << 24) + (((int)rgba[0]) << 16) + (((int)rgba[1]) << 8) + ((int)rgba[2]);
					}
				}

				return;
			}

			PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;

			if (byteSurface != null)
			{
				// Draw shading.
				byte[] byteBitmap = byteSurface.Bitmap;

				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = column;
						double y = row;

						transform.TransformPoint(ref x, ref y);

						if (x < xMin || x > xMax || y < yMin || y > yMax)
						{
							continue;
						}

						point[0] = x;
						point[1] = y;

						color = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);

						Buffer.BlockCopy(rgba, 0, byteBitmap, ((row * width) + column) * 4, 4);
					}
				}
			}
		}

		internal static void ReduceActivity(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if ((coords == null) || (coords.Length < 4))
			{
				return;
			}

			// Axis.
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

			double lengthSquared = (dx * dx) + (dy * dy);

			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();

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

				byte[] colorTable = new byte[1024];
				byte[] rgb = new byte[3];

				// Generate sequence.
				for (int i = 0; i < ColorFunctionCache; i++)
				{
					input[0] = (((domainEnd - domainStart) * i) / 256.0) + domainStart;

					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

					colorTable[(4 * i) + alphaIndex] = ((byte)(alpha));

					colorTable[(4 * i) + redIndex] = rgb[0];
					colorTable[(4 * i) + greenIndex] = rgb[1];
					colorTable[(4 * i) + blueIndex] = rgb[2];
				}

				// Shade shape.
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = column;
						double y = row;

						inverseMatrix.TransformPoint(ref x, ref y);

						// Get sequence index.
						int colorIndex = ((int)(((((x - x0) * dx) + ((y - y0) * dy)) / lengthSquared) * 255.0));

						// Point is out of shading function.
						if (colorIndex < 0)
						{
							if (shading.Extend[0] == false)
							{
								continue;
							}

							colorIndex = 0;
						}
						else if (colorIndex >= ColorFunctionCache)
						{
							if (shading.Extend[1] == false)
							{
								continue;
							}

							colorIndex = 255;
						}

						Buffer.BlockCopy(colorTable, (colorIndex * 4), bitmap, ((row * width) + column) * 4, 4);
					}
				}
			}
		}

		internal static void SelectDevice(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if ((coords == null) || (coords.Length < 6))
			{
				return;
			}

			// Cone.
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);

			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);

			// Domain.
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

			double quadA = ((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)) - ((r0 - r1) * (r0 - r1));

			int width = surface.Width;
			int height = surface.Height;

			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();

			bool innerCircle = false;

			// Check if one circle is inside another.
			if (r0 > r1)
			{
				int centerDistance = (int)Math.Sqrt(((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)));

				if (centerDistance < (r0 - r1))
				{
					innerCircle = true;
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

				byte[] colorTable = new byte[1024];
				byte[] rgb = new byte[3];

				for (int i = 0; i < ColorFunctionCache; i++)
				{
					input[0] = (((domainEnd - domainStart) * i) / 256.0) + domainStart;

					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

					colorTable[(4 * i) + alphaIndex] = ((byte)(alpha));

					colorTable[(4 * i) + redIndex] = rgb[0];
					colorTable[(4 * i) + greenIndex] = rgb[1];
					colorTable[(4 * i) + blueIndex] = rgb[2];
				}

				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = column;
						double y = row;

						inverseMatrix.TransformPoint(ref x, ref y);

						// Find shading index.
						double quadB = -2 * (((x - x0) * (x1 - x0)) + ((y - y0) * (y1 - y0)) + (r0 * (r1 - r0)));
						double quadC = ((x - x0) * (x - x0)) + ((y - y0) * (y - y0)) - (r0 * r0);

						double t;

						if (quadA == 0.0)
						{
							t = -quadC / quadB;
						}
						else
						{
							double discriminant = (quadB * quadB) - (4 * quadA * quadC);
							if (discriminant < 0)
							{
								continue;
							}

							double sqrtDiscriminant = Math.Sqrt(discriminant);
							double t1, t2;

							if (quadA > 0)
							{
								t1 = (-quadB - sqrtDiscriminant) / (2 * quadA);
								t2 = (-quadB + sqrtDiscriminant) / (2 * quadA);
							}
							else
							{
								t2 = (-quadB - sqrtDiscriminant) / (2 * quadA);
								t1 = (-quadB + sqrtDiscriminant) / (2 * quadA);
							}

							if (innerCircle)
							{
								if ((t1 >= 0) || (shading.Extend[0]))
								{
									t = t1;
								}
								else
								{
									t = t2;
								}
							}
							else
							{
								if ((t2 <= 1) || (shading.Extend[1]))
								{
									t = t2;
								}
								else
								{
									t = t1;
								}
							}

							// Return to avoid undesired shading.
							if (r0 + (t * (r1 - r0)) < 0)
							{
								continue;
							}
						}

						int colorIndex = ((int)((t * 255.0)));

						if (colorIndex < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}

							colorIndex = 0;
						}

						if (colorIndex >= ColorFunctionCache)
						{
							if (!shading.Extend[1])
							{
								continue;
							}

							colorIndex = 255;
						}

						Buffer.BlockCopy(colorTable, (colorIndex * 4), bitmap, (row * width + column) * 4, 4);
					}
				}
			}
		}

		internal static void ReduceDeployment(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			MenuManager meshReader = new MenuManager();

			if (!meshReader.RegisterAction(shading))
			{
				return;
			}

			ProcessTree[] triangle = new ProcessTree[] { new ProcessTree(), new ProcessTree(), new ProcessTree() };

			while (!meshReader.ConnectBookmark)
			{
				ProcessTree vertex = new ProcessTree();

				int flag = meshReader.ClearToolbar(vertex, matrix, conversionMode);

				if (flag == 0)
				{
					triangle[0] = vertex;

					for (int i = 1; i < 3; i++)
					{
						meshReader.ClearToolbar(triangle[i], matrix, conversionMode);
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

		internal static void FormatSolution(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			if ((verticesPerRow < 2) || (verticesPerRow > (int.MaxValue / 2)))
			{
				return;
			}

			MenuManager meshReader = new MenuManager();

			if (!meshReader.RegisterAction(shading))
			{
				return;
			}

			ProcessTree[] vertices = new ProcessTree[verticesPerRow * 2];

			// Initialize.
			for (int i = 0; i < vertices.Length; i++)
			{
				vertices[i] = new ProcessTree();
			}

			if (!meshReader.HideGroup(vertices, 0, verticesPerRow, matrix, conversionMode))
			{
				return;
			}

			int index = 0;
			int index1, index2;

			while (true)
			{
				index1 = index * verticesPerRow;
				index2 = (1 - index) * verticesPerRow;

				// Vertex grouping.
				if (!meshReader.HideGroup(vertices, index2, verticesPerRow, matrix, conversionMode))
				{
					return;
				}

				ProcessTree[] triangle = new ProcessTree[3];

				// Draw triangles.
				for (int piece = 1; piece < verticesPerRow; piece++)
				{
					triangle[0] = vertices[index1 + piece];
					triangle[1] = vertices[index2 + piece - 1];
					triangle[2] = vertices[index1 + piece - 1];

					FillTriangle(surface, alpha, triangle);

					triangle[2] = vertices[index2 + piece];
					FillTriangle(surface, alpha, triangle);
				}

				index = 1 - index;
			}
		}

		private static void FillTriangle(PdfRenderingSurface surface, int alpha, ProcessTree[] vertices)
		{
			// Initialize.
			double minY = vertices[0].uriCache;
			double maxY = vertices[0].uriCache;

			// Find min & max Y values.
			for (int i = 1; i < 3; i++)
			{
				if (minY > vertices[i].uriCache)
				{
					minY = vertices[i].uriCache;
				}

				if (maxY < vertices[i].uriCache)
				{
					maxY = vertices[i].uriCache;
				}
			}

			// This is invalid surface.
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

			int left, right, first, second;

			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;

			Array bitmap = null;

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

			pixel[alphaIndex] = ((byte)(alpha));

			if (endY >= height)
			{
				endY = height - 1;
			}

			// Y dimension.
			for (int y = startY; y <= endY; y++)
			{
				int count = 0;

				// Find intersections.
				for (int edge = 0; edge < 3; edge++)
				{
					ProcessTree start = vertices[edge];
					ProcessTree end = vertices[(edge + 1) % 3];

					if (IntersectEdge(y, start.managerCache, start.uriCache, end.managerCache, end.uriCache, ref edgeX[count]))
					{
						edgeRed[count] = start.handlerInitialized + ((end.handlerInitialized - start.handlerInitialized) * (y - start.uriCache) / (end.uriCache - start.uriCache));
						edgeGreen[count] = start.cancelPosition + ((end.cancelPosition - start.cancelPosition) * (y - start.uriCache) / (end.uriCache - start.uriCache));
						edgeBlue[count] = start.idCache + ((end.idCache - start.idCache) * (y - start.uriCache) / (end.uriCache - start.uriCache));

						count++;
					}
				}

				if (count == 2)
				{
					// Draw horizontal lines.
					if (edgeX[0] < edgeX[1])
					{
						left = (int)Math.Floor(edgeX[0]);
						right = (int)Math.Ceiling(edgeX[1]);

						first = 0;

						second = 1;
					}
					else
					{
						left = (int)Math.Floor(edgeX[1]);
						right = (int)Math.Ceiling(edgeX[0]);

						first = 1;

						second = 0;
					}

					// X dimension.
					int startX = left;
					int endX = right;

					// Check X dimensions.
					if (startX < 0)
					{
						startX = 0;
					}

					if (endX > width)
					{
						endX = width;
					}

					double redStep = (edgeRed[second] - edgeRed[first]) / (right - left);
					double greenStep = (edgeGreen[second] - edgeGreen[first]) / (right - left);
					double blueStep = (edgeBlue[second] - edgeBlue[first]) / (right - left);

					double red = edgeRed[first] + ((startX - left) * redStep);
					double green = edgeGreen[first] + ((startX - left) * greenStep);
					double blue = edgeBlue[first] + ((startX - left) * blueStep);

					// Draw line.
					// X dimension.
					for (int x = startX; x < endX; x++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;

						pixel[redIndex] = ((byte)((red * 255) + 0.5));
						pixel[greenIndex] = ((byte)((green * 255) + 0.5));
						pixel[blueIndex] = ((byte)((blue * 255) + 0.5));

						Buffer.BlockCopy(pixel, 0, bitmap, ((y * width) + x) * 4, 4);
					}
				}
			}
		}
	}
}
