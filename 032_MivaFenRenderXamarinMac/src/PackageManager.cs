using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics.Colors;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class PackageManager
    {

        #region Axial And Radial
		internal const int ColorTableSize = 256;

		private static PdfMatrix GetInverseMatrix(GraphicShading shading, PdfMatrix matrix)
		{
			PdfMatrix shadingMatrix = new PdfMatrix();

			PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
			if (matrixArray != null)
			{
				shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
			}

			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();

			PdfMatrix inverseShadingMatrix = new PdfMatrix(shadingMatrix);
			inverseShadingMatrix.Invert();

			inverseMatrix.Multiply(inverseShadingMatrix, true);
			return inverseMatrix;
		}

		private static bool FindIntersection(int scanLine, double x0, double y0, double x1, double y1, ref double intersectionX)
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

			intersectionX = x0 + (x1 - x0) * (scanLine - y0) / (y1 - y0);
			return true;
		}

		internal static void NavigateMethod(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfMatrix inverseMatrix = GetInverseMatrix(shading, matrix);
			if (inverseMatrix == null)
			{
				return;
			}

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain == null || domain.Length < 4)
			{
				return;
			}
			double d0 = domain.GetElementAsNumber(0);
			double d1 = domain.GetElementAsNumber(1);
			double d2 = domain.GetElementAsNumber(2);
			double d3 = domain.GetElementAsNumber(3);

			int width = surface.Width;
			int height = surface.Height;
			double[] c = new double[2];
			double[] color;


			byte[] colorData = new byte[4];
			colorData[3] = (byte)alpha;
			int[][] bitmap = surface.Bitmap;

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double dx = x;
					double dy = y;

					inverseMatrix.TransformPoint(ref dx, ref dy);
					if (dx < d0 || dx > d1 || dy < d2 || dy > d3)
					{
						continue;
					}

					c[0] = dx;
					c[1] = dy;
					color = shading.CalculateColor(c);
					shading.ColorSpace.ConvertToRgb(color, 0, colorData, 0, renderingIntent);

					bitmap[y][x] = (alpha << 24) + (colorData[0] << 16) + (colorData[1] << 8) + colorData[2];
				}
			}
		}

		internal static void NavigateMethod(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfMatrix inverseMatrix = GetInverseMatrix(shading, matrix);
			if (inverseMatrix == null)
			{
				return;
			}

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain == null || domain.Length < 4)
			{
				return;
			}
			double d0 = domain.GetElementAsNumber(0);
			double d1 = domain.GetElementAsNumber(1);
			double d2 = domain.GetElementAsNumber(2);
			double d3 = domain.GetElementAsNumber(3);

			int width = surface.Width;
			int height = surface.Height;
			double[] c = new double[2];
			double[] color;

			byte[] colorData = new byte[4];
			colorData[3] = (byte)alpha;
			byte[][] bitmap = surface.Bitmap;

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double dx = x;
					double dy = y;

					inverseMatrix.TransformPoint(ref dx, ref dy);
					if (dx < d0 || dx > d1 || dy < d2 || dy > d3)
					{
						continue;
					}

					c[0] = dx;
					c[1] = dy;
					color = shading.CalculateColor(c);
					shading.ColorSpace.ConvertToRgb(color, 0, colorData, 0, renderingIntent);
					Buffer.BlockCopy(colorData, 0, bitmap[y], x * 4, 4);
				}
			}
		}

		internal static void RemoveTemplate(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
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

			double d0 = 0;
			double d1 = 1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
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

			double dx = x1 - x0;
			double dy = y1 - y0;

			double sqr = dx * dx + dy * dy;

			PdfMatrix rMatrix = new PdfMatrix(matrix);
			rMatrix.Invert();

			int[][] bitmap = surface.Bitmap;

			int idx_a = 3, idx_r = 2, idx_g = 1, idx_b = 0;
			double[] temp = new double[1];
			double[] color;
			byte[] colors = new byte[1024];
			byte[] rgb = new byte[3];
			for (int i2 = 0; i2 < 256; i2++)
			{
				temp[0] = (d1 - d0) * i2 / 256 + d0;
				color = shading.CalculateColor(temp);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
				colors[4 * i2 + idx_a] = (byte)alpha;
				colors[4 * i2 + idx_r] = rgb[0];
				colors[4 * i2 + idx_g] = rgb[1];
				colors[4 * i2 + idx_b] = rgb[2];
			}

			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					double ox = x;
					double oy = y;

					rMatrix.TransformPoint(ref ox, ref oy);
					int index = (int)((((ox - x0) * dx + (oy - y0) * dy) / sqr) * 255);
					if (index < 0)
					{
						if (!(shading.Extend[0]))
							continue;
						index = 0;
					}
					else
						if (index >= 256)
						{
							if (!(shading.Extend[1]))
								continue;
							index = 255;
						}

					idx_a = index * 4;
					Buffer.BlockCopy(colors, idx_a, bitmap[y], x * 4, 4);
				}
		}

		internal static void RemoveTemplate(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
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

			double d0 = 0;
			double d1 = 1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
				if (domain.Length > 1)
				{
					d0 = domain.GetElementAsNumber(0);
					d1 = domain.GetElementAsNumber(1);
				}

			int width = surface.Width;
			int height = surface.Height;

			double dx = x1 - x0;
			double dy = y1 - y0;

			double sqr = dx * dx + dy * dy;

			PdfMatrix rMatrix = new PdfMatrix(matrix);
			rMatrix.Invert();

			int idx_r = 0, idx_g = 1, idx_b = 2, idx_a = 3;

			byte[][] bitmap = surface.Bitmap;

			double[] temp = new double[1];
			double[] color;
			byte[] colors = new byte[1024];
			byte[] rgb = new byte[3];
			for (int i2 = 0; i2 < 256; i2++)
			{
				temp[0] = (d1 - d0) * i2 / 256 + d0;
				color = shading.CalculateColor(temp);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
				colors[4 * i2 + idx_a] = (byte)alpha;
				colors[4 * i2 + idx_r] = rgb[0];
				colors[4 * i2 + idx_g] = rgb[1];
				colors[4 * i2 + idx_b] = rgb[2];
			}

			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					double ox = x;
					double oy = y;

					rMatrix.TransformPoint(ref ox, ref oy);
					int index = (int)((((ox - x0) * dx + (oy - y0) * dy) / sqr) * 255);
					if (index < 0)
					{
						if (!(shading.Extend[0]))
							continue;
						index = 0;
					}
					else
						if (index >= 256)
						{
							if (!(shading.Extend[1]))
								continue;
							index = 255;
						}

					idx_a = index * 4;
					Buffer.BlockCopy(colors, idx_a, bitmap[y], x * 4, 4);
				}
		}

		internal static void UncheckEditor(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 6)
			{
				return;
			}

			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double d0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double d1 = coords.GetElementAsNumber(5);

			double c0 = 0;
			double c1 = 1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					c0 = domain.GetElementAsNumber(0);
					c1 = domain.GetElementAsNumber(1);
				}
			}

			double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (d0 - d1) * (d0 - d1);

			int width = surface.Width;
			int height = surface.Height;

			PdfMatrix rMatrix = new PdfMatrix(matrix);
			rMatrix.Invert();

			bool conical = false;
			if (d0 > d1)
			{
				if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < (d0 - d1))
					conical = true;
			}

			int idx_r = 2, idx_g = 1, idx_b = 0, idx_a = 3;

			int[][] bitmap = surface.Bitmap;

			double[] temp = new double[1];
			double[] color;
			byte[] colors = new byte[1024];
			byte[] rgb = new byte[3];
			for (int i2 = 0; i2 < 256; i2++)
			{
				temp[0] = (c1 - c0) * i2 / 256 + c0;
				color = shading.CalculateColor(temp);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
				colors[4 * i2 + idx_a] = (byte)alpha;
				colors[4 * i2 + idx_r] = rgb[0];
				colors[4 * i2 + idx_g] = rgb[1];
				colors[4 * i2 + idx_b] = rgb[2];
			}

			double t;
			int index;
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					double ox = x;
					double oy = y;

					rMatrix.TransformPoint(ref ox, ref oy);
					double b = -2 * ((ox - x0) * (x1 - x0) + (oy - y0) * (y1 - y0) + d0 * (d1 - d0));
					double c = (ox - x0) * (ox - x0) + (oy - y0) * (oy - y0) - d0 * d0;

					if (a == 0) //Linear equation
					{
						t = -c / b;
					}
					else //Square equation
					{
						double disc = b * b - 4d * a * c;
						if (disc < 0)  //No solutions
							continue;
						double sqrt = Math.Sqrt(disc);

						double k1, k2;
						if (a > 0)
						{
							k1 = (-b - sqrt) / (2 * a);
							k2 = (-b + sqrt) / (2 * a);
						}
						else
						{
							k2 = (-b - sqrt) / (2 * a);
							k1 = (-b + sqrt) / (2 * a);
						}

						if (conical)
						{
							if (k1 < 0 && shading.Extend[0] == false)
								t = k2;
							else
								t = k1;
						}
						else //pyramid
						{
							if (k2 > 1 && shading.Extend[1] == false)
								t = k1;
							else
								t = k2;
						}

						if (d0 + t * (d1 - d0) < 0)
							continue;
					}

					index = (int)(t * 255);
					if (index < 0)
					{
						if (shading.Extend[0] == false)
							continue;
						index = 0;
					}
					if (index >= 256)
					{
						if (!(shading.Extend[1]))
							continue;
						index = 255;
					}

					idx_a = index * 4;
					Buffer.BlockCopy(colors, idx_a, bitmap[y], x * 4, 4);
				}
		}

		internal static void UncheckEditor(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 6)
			{
				return;
			}

			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double d0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double d1 = coords.GetElementAsNumber(5);

			double c0 = 0;
			double c1 = 1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
				if (domain.Length > 1)
				{
					c0 = domain.GetElementAsNumber(0);
					c1 = domain.GetElementAsNumber(1);
				}

			double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (d0 - d1) * (d0 - d1);

			int width = surface.Width;
			int height = surface.Height;

			PdfMatrix rMatrix = new PdfMatrix(matrix);
			rMatrix.Invert();

			bool conical = false;
			if (d0 > d1)
				if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < (d0 - d1))
					conical = true;

			int idx_r = 0, idx_g = 1, idx_b = 2, idx_a = 3;

			byte[][] bitmap = surface.Bitmap;

			double[] temp = new double[1];
			double[] color;
			byte[] colors = new byte[1024];
			byte[] rgb = new byte[3];
			for (int i2 = 0; i2 < 256; i2++)
			{
				temp[0] = (c1 - c0) * i2 / 256 + c0;
				color = shading.CalculateColor(temp);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
				colors[4 * i2 + idx_a] = (byte)alpha;
				colors[4 * i2 + idx_r] = rgb[0];
				colors[4 * i2 + idx_g] = rgb[1];
				colors[4 * i2 + idx_b] = rgb[2];
			}

			double t;
			int index;
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					double ox = x;
					double oy = y;

					rMatrix.TransformPoint(ref ox, ref oy);
					double b = -2 * ((ox - x0) * (x1 - x0) + (oy - y0) * (y1 - y0) + d0 * (d1 - d0));
					double c = (ox - x0) * (ox - x0) + (oy - y0) * (oy - y0) - d0 * d0;

					if (a == 0) //Linear equation
					{
						t = -c / b;
					}
					else //Square equation
					{
						double disc = b * b - 4d * a * c;
						if (disc < 0)  //No solutions
							continue;
						double sqrt = Math.Sqrt(disc);

						double k1, k2;
						if (a > 0)
						{
							k1 = (-b - sqrt) / (2 * a);
							k2 = (-b + sqrt) / (2 * a);
						}
						else
						{
							k2 = (-b - sqrt) / (2 * a);
							k1 = (-b + sqrt) / (2 * a);
						}

						if (conical)
						{
							if (k1 < 0 && shading.Extend[0] == false)
								t = k2;
							else
								t = k1;
						}
						else //pyramid
						{
							if (k2 > 1 && shading.Extend[1] == false)
								t = k1;
							else
								t = k2;
						}

						if (d0 + t * (d1 - d0) < 0)
							continue;
					}

					index = (int)(t * 255);
					if (index < 0)
					{
						if (shading.Extend[0] == false)
							continue;
						index = 0;
					}
					if (index >= 256)
					{
						if (!(shading.Extend[1]))
							continue;
						index = 255;
					}

					idx_a = index * 4;
					Buffer.BlockCopy(colors, idx_a, bitmap[y], x * 4, 4);
				}
		}
		#endregion

		#region Free Form

		internal static void ChangeServer(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			FileCollection meshReader = new FileCollection();
			if (!meshReader.RebuildStub(shading))
			{
				return;
			}

			MethodEventArgs[] triangle = { new MethodEventArgs(), new MethodEventArgs(), new MethodEventArgs() };

			while (!meshReader.AddSolution)
			{
				MethodEventArgs vertex = new MethodEventArgs();
				int edgeFlag = meshReader.AttachPath(vertex, matrix, renderingIntent);
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;

					for (int j = 1; j < 3; j++)
					{
						meshReader.AttachPath(triangle[j], matrix, renderingIntent);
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

		internal static void ChangeServer(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			FileCollection meshReader = new FileCollection();
			if (!meshReader.RebuildStub(shading))
			{
				return;
			}

			MethodEventArgs[] triangle = { new MethodEventArgs(), new MethodEventArgs(), new MethodEventArgs() };

			while (!meshReader.AddSolution)
			{
				MethodEventArgs vertex = new MethodEventArgs();
				int edgeFlag = meshReader.AttachPath(vertex, matrix, renderingIntent);
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;

					for (int j = 1; j < 3; j++)
					{
						meshReader.AttachPath(triangle[j], matrix, renderingIntent);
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

		internal static void OpenDrive(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2)
			{
				return;
			}

			FileCollection meshReader = new FileCollection();
			if (!meshReader.RebuildStub(shading))
			{
				return;
			}

			MethodEventArgs[] rect = new MethodEventArgs[verticesPerRow * 2];
			for (int i = 0; i < rect.Length; i++)
			{
				rect[i] = new MethodEventArgs();
			}

			if (!meshReader.IncreaseToolbox(rect, 0, verticesPerRow, matrix, renderingIntent))
			{
				return;
			}

			int i0 = 0;
			while (true)
			{
				int j0 = i0 * verticesPerRow;
				int j1 = (1 - i0) * verticesPerRow;
				if (!meshReader.IncreaseToolbox(rect, j1, verticesPerRow, matrix, renderingIntent))
				{
					break;
				}

				MethodEventArgs[] temp = new MethodEventArgs[3];
				for (int i = 1; i < verticesPerRow; i++)
				{
					temp[0] = rect[j0 + i];
					temp[1] = rect[j1 + i - 1];
					temp[2] = rect[j0 + i - 1];
					FillTriangle(surface, alpha, temp);
					temp[2] = rect[j1 + i];
					FillTriangle(surface, alpha, temp);
				}

				i0 = 1 - i0;
			}
		}

		internal static void OpenDrive(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2)
			{
				return;
			}

			FileCollection meshReader = new FileCollection();
			if (!meshReader.RebuildStub(shading))
			{
				return;
			}

			MethodEventArgs[] rect = new MethodEventArgs[verticesPerRow * 2];
			for (int i = 0; i < rect.Length; i++)
			{
				rect[i] = new MethodEventArgs();
			}

			if (!meshReader.IncreaseToolbox(rect, 0, verticesPerRow, matrix, renderingIntent))
			{
				return;
			}

			int i0 = 0;
			while (true)
			{
				int j0 = i0 * verticesPerRow;
				int j1 = (1 - i0) * verticesPerRow;
				if (!meshReader.IncreaseToolbox(rect, j1, verticesPerRow, matrix, renderingIntent))
				{
					break;
				}

				MethodEventArgs[] temp = new MethodEventArgs[3];
				for (int i = 1; i < verticesPerRow; i++)
				{
					temp[0] = rect[j0 + i];
					temp[1] = rect[j1 + i - 1];
					temp[2] = rect[j0 + i - 1];
					FillTriangle(surface, alpha, temp);
					temp[2] = rect[j1 + i];
					FillTriangle(surface, alpha, temp);
				}

				i0 = 1 - i0;
			}
		}

		private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, MethodEventArgs[] vertices)
		{
			// search for min and max y index bounds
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

			// check if area is on vertical
			if (minY == maxY)
			{
				return;
			}

			// turn coord to index
			int minYInt = (int)Math.Floor(minY);
			int maxYInt = (int)Math.Ceiling(maxY);
			if (minYInt < 0)
			{
				minYInt = 0;
			}

			int width = surface.Width;
			int height = surface.Height;

			byte[] b = new byte[4];

			double[] lineX = new double[3];
			double[] lineY = new double[3];
			double[] lineZ = new double[3];
			double[] lineW = new double[3];

			int color_r = 2, color_g = 1, color_b = 0, color_a = 3;
			int[][] bitmap = surface.Bitmap;
			b[color_a] = (byte)alpha;
			if (maxYInt >= height)
			{
				maxYInt = height - 1;
			}

			for (int i = minYInt; i <= maxYInt; i++)
			{
				#region Find Intersections
				int where = 0;
				for (int j = 0; j < 3; j++)
				{
					MethodEventArgs src = vertices[j];
					MethodEventArgs dest = vertices[(j + 1) % 3];
					if (FindIntersection(i, src.generatorCollection, src.previousColor, dest.generatorCollection, dest.previousColor, ref lineX[where]))
					{
						lineY[where] = (src.lastLog + (dest.lastLog - src.lastLog) * (i - src.previousColor) / (dest.previousColor - src.previousColor));
						lineZ[where] = (src.urlLength + (dest.urlLength - src.urlLength) * (i - src.previousColor) / (dest.previousColor - src.previousColor));
						lineW[where] = (src.rootFilter + (dest.rootFilter - src.rootFilter) * (i - src.previousColor) / (dest.previousColor - src.previousColor));
						where++;
					}
				}
				#endregion

				if (where == 2) //intersection found
				{
					int x0, x1;
					int idx0, idx1;
					if (lineX[0] < lineX[1])
					{
						x0 = (int)Math.Floor(lineX[0]);
						x1 = (int)Math.Ceiling(lineX[1]);
						idx0 = 0;
						idx1 = 1;
					}
					else
					{
						x0 = (int)Math.Floor(lineX[1]);
						x1 = (int)Math.Ceiling(lineX[0]);
						idx0 = 1;
						idx1 = 0;
					}

					int dest0, dest1;
					dest0 = x0;
					dest1 = x1;
					if (dest0 < 0)
					{
						dest0 = 0;
					}
					if (dest1 > width)
					{
						dest1 = width;
					}

					double dx = (lineY[idx1] - lineY[idx0]) / (x1 - x0);
					double dy = (lineZ[idx1] - lineZ[idx0]) / (x1 - x0);
					double dz = (lineW[idx1] - lineW[idx0]) / (x1 - x0);

					double yy = lineY[idx0] + (dest0 - x0) * dx;
					double yz = lineZ[idx0] + (dest0 - x0) * dy;
					double yw = lineW[idx0] + (dest0 - x0) * dz;

					for (int x = dest0; x < dest1; x++)
					{
						yy += dx;
						yz += dy;
						yw += dz;
						b[color_r] = (byte)(yy * 255d + 0.5);
						b[color_g] = (byte)(yz * 255d + 0.5);
						b[color_b] = (byte)(yw * 255d + 0.5);
						Buffer.BlockCopy(b, 0, bitmap[i], x * 4, 4);
					}
				}
			}
		}

		private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, MethodEventArgs[] vertices)
		{
			// search for min and max y index bounds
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

			// check if area is on vertical
			if (minY == maxY)
			{
				return;
			}

			// turn coord to index
			int minYInt = (int)Math.Floor(minY);
			int maxYInt = (int)Math.Ceiling(maxY);
			if (minYInt < 0)
			{
				minYInt = 0;
			}

			int width = surface.Width;
			int height = surface.Height;

			byte[] b = new byte[4];

			double[] lineX = new double[3];
			double[] lineY = new double[3];
			double[] lineZ = new double[3];
			double[] lineW = new double[3];

			int color_r = 0, color_g = 1, color_b = 2, color_a = 3;
			byte[][] bitmap = surface.Bitmap;
			b[color_a] = (byte)alpha;
			if (maxYInt >= height)
			{
				maxYInt = height - 1;
			}

			for (int i = minYInt; i <= maxYInt; i++)
			{
				#region Find Intersections
				int where = 0;
				for (int j = 0; j < 3; j++)
				{
					MethodEventArgs src = vertices[j];
					MethodEventArgs dest = vertices[(j + 1) % 3];
					if (FindIntersection(i, src.generatorCollection, src.previousColor, dest.generatorCollection, dest.previousColor, ref lineX[where]))
					{
						lineY[where] = (src.lastLog + (dest.lastLog - src.lastLog) * (i - src.previousColor) / (dest.previousColor - src.previousColor));
						lineZ[where] = (src.urlLength + (dest.urlLength - src.urlLength) * (i - src.previousColor) / (dest.previousColor - src.previousColor));
						lineW[where] = (src.rootFilter + (dest.rootFilter - src.rootFilter) * (i - src.previousColor) / (dest.previousColor - src.previousColor));
						where++;
					}
				}
				#endregion

				if (where == 2) //intersection found
				{
					int x0, x1;
					int idx0, idx1;
					if (lineX[0] < lineX[1])
					{
						x0 = (int)Math.Floor(lineX[0]);
						x1 = (int)Math.Ceiling(lineX[1]);
						idx0 = 0;
						idx1 = 1;
					}
					else
					{
						x0 = (int)Math.Floor(lineX[1]);
						x1 = (int)Math.Ceiling(lineX[0]);
						idx0 = 1;
						idx1 = 0;
					}

					int dest0, dest1;
					dest0 = x0;
					dest1 = x1;
					if (dest0 < 0)
					{
						dest0 = 0;
					}
					if (dest1 > width)
					{
						dest1 = width;
					}

					double dx = (lineY[idx1] - lineY[idx0]) / (x1 - x0);
					double dy = (lineZ[idx1] - lineZ[idx0]) / (x1 - x0);
					double dz = (lineW[idx1] - lineW[idx0]) / (x1 - x0);

					double yy = lineY[idx0] + (dest0 - x0) * dx;
					double yz = lineZ[idx0] + (dest0 - x0) * dy;
					double yw = lineW[idx0] + (dest0 - x0) * dz;

					for (int x = dest0; x < dest1; x++)
					{
						yy += dx;
						yz += dy;
						yw += dz;
						b[color_r] = (byte)(yy * 255d + 0.5);
						b[color_g] = (byte)(yz * 255d + 0.5);
						b[color_b] = (byte)(yw * 255d + 0.5);
						Buffer.BlockCopy(b, 0, bitmap[i], x * 4, 4);
					}
				}
			}
		}

		internal static void NavigateMethod(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfMatrix inverseMatrix = GetInverseMatrix(shading, matrix);
			if (inverseMatrix == null)
			{
				return;
			}

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain == null || domain.Length < 4)
			{
				return;
			}
			double d0 = domain.GetElementAsNumber(0);
			double d1 = domain.GetElementAsNumber(1);
			double d2 = domain.GetElementAsNumber(2);
			double d3 = domain.GetElementAsNumber(3);

			int width = surface.Width;
			int height = surface.Height;

			double[] c = new double[2];
			double[] color;

			int x;
			int y;
			double dx;
			double dy;

			byte[] colorData = new byte[4];
			colorData[3] = (byte)alpha;

			PdfIntRenderingSurface stripInt = surface as PdfIntRenderingSurface;
			if (stripInt != null)
			{
				int[] tempBuf = stripInt.Bitmap;

				for (y = 0; y < height; y++)
				{
					for (x = 0; x < width; x++)
					{
						dx = x;
						dy = y;

						inverseMatrix.TransformPoint(ref dx, ref dy);
						if (dx < d0 || dx > d1 || dy < d2 || dy > d3)
						{
							continue;
						}

						c[0] = dx;
						c[1] = dy;
						color = shading.CalculateColor(c);
						shading.ColorSpace.ConvertToRgb(color, 0, colorData, 0, renderingIntent);

						tempBuf[y * width + x] = (alpha << 24) + (colorData[0] << 16) + (colorData[1] << 8) + colorData[2];
					}
				}

				return;
			}

			PdfByteRenderingSurface stripByte = surface as PdfByteRenderingSurface;
			if (stripByte != null)
			{
				byte[] tempBuf = stripByte.Bitmap;

				for (y = 0; y < height; y++)
				{
					for (x = 0; x < width; x++)
					{
						dx = x;
						dy = y;

						inverseMatrix.TransformPoint(ref dx, ref dy);
						if (dx < d0 || dx > d1 || dy < d2 || dy > d3)
						{
							continue;
						}

						c[0] = dx;
						c[1] = dy;
						color = shading.CalculateColor(c);
						shading.ColorSpace.ConvertToRgb(color, 0, colorData, 0, renderingIntent);
						Buffer.BlockCopy(colorData, 0, tempBuf, (y * width + x) * 4, 4);
					}
				}
			}
		}

		internal static void RemoveTemplate(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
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

			double d0 = 0;
			double d1 = 1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
				if (domain.Length > 1)
				{
					d0 = domain.GetElementAsNumber(0);
					d1 = domain.GetElementAsNumber(1);
				}

			int width = surface.Width;
			int height = surface.Height;

			double dx = x1 - x0;
			double dy = y1 - y0;

			double sqr = dx * dx + dy * dy;

			PdfMatrix rMatrix = new PdfMatrix(matrix);
			rMatrix.Invert();

			int idx_r = 0;
			int idx_g = 0;
			int idx_b = 0;
			int idx_a = 0;

			Array bitmap = null;

			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			if (intSurface != null)
			{
				bitmap = intSurface.Bitmap;
				idx_a = 3;
				idx_r = 2;
				idx_g = 1;
				idx_b = 0;
			}
			else
			{
				PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
				if (byteSurface != null)
				{
					idx_r = 0;
					idx_g = 1;
					idx_b = 2;
					idx_a = 3;
					bitmap = byteSurface.Bitmap;
				}
			}

			if (bitmap != null)
			{
				double[] temp = new double[1];
				double[] color;
				byte[] colors = new byte[1024];
				byte[] rgb = new byte[3];
				for (int i2 = 0; i2 < PackageManager.ColorTableSize; i2++)
				{
					temp[0] = (d1 - d0) * i2 / PackageManager.ColorTableSize + d0;
					color = shading.CalculateColor(temp);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
					colors[4 * i2 + idx_a] = (byte)alpha;
					colors[4 * i2 + idx_r] = rgb[0];
					colors[4 * i2 + idx_g] = rgb[1];
					colors[4 * i2 + idx_b] = rgb[2];
				}

				for (int y = 0; y < height; y++)
					for (int x = 0; x < width; x++)
					{
						double ox = x;
						double oy = y;

						rMatrix.TransformPoint(ref ox, ref oy);
						int index = (int)((((ox - x0) * dx + (oy - y0) * dy) / sqr) * 255);
						if (index < 0)
						{
							if (!(shading.Extend[0]))
								continue;
							index = 0;
						}
						else
							if (index >= PackageManager.ColorTableSize)
							{
								if (!(shading.Extend[1]))
									continue;
								index = 255;
							}

						idx_a = index * 4;
						Buffer.BlockCopy(colors, idx_a, bitmap, (y * width + x) * 4, 4);
					}
			}
		}

		internal static void UncheckEditor(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 6)
			{
				return;
			}

			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double d0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double d1 = coords.GetElementAsNumber(5);

			double c0 = 0;
			double c1 = 1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					c0 = domain.GetElementAsNumber(0);
					c1 = domain.GetElementAsNumber(1);
				}
			}

			double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (d0 - d1) * (d0 - d1);

			int width = surface.Width;
			int height = surface.Height;

			PdfMatrix rMatrix = new PdfMatrix(matrix);
			rMatrix.Invert();

			bool conical = false;
			if (d0 > d1)
				if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < (d0 - d1))
					conical = true;

			int idx_r = 0;
			int idx_g = 0;
			int idx_b = 0;
			int idx_a = 0;

			Array bitmap = null;

			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			if (intSurface != null)
			{
				bitmap = intSurface.Bitmap;
				idx_a = 3;
				idx_r = 2;
				idx_g = 1;
				idx_b = 0;
			}
			else
			{
				PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
				if (byteSurface != null)
				{
					idx_r = 0;
					idx_g = 1;
					idx_b = 2;
					idx_a = 3;
					bitmap = byteSurface.Bitmap;
				}
			}

			if (bitmap != null)
			{
				double[] temp = new double[1];
				double[] color;
				byte[] colors = new byte[1024];
				byte[] rgb = new byte[3];
				for (int i2 = 0; i2 < PackageManager.ColorTableSize; i2++)
				{
					temp[0] = (c1 - c0) * i2 / PackageManager.ColorTableSize + c0;
					color = shading.CalculateColor(temp);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
					colors[4 * i2 + idx_a] = (byte)alpha;
					colors[4 * i2 + idx_r] = rgb[0];
					colors[4 * i2 + idx_g] = rgb[1];
					colors[4 * i2 + idx_b] = rgb[2];
				}

				double t;
				int index;
				for (int y = 0; y < height; y++)
					for (int x = 0; x < width; x++)
					{
						double ox = x;
						double oy = y;

						rMatrix.TransformPoint(ref ox, ref oy);
						double b = -2 * ((ox - x0) * (x1 - x0) + (oy - y0) * (y1 - y0) + d0 * (d1 - d0));
						double c = (ox - x0) * (ox - x0) + (oy - y0) * (oy - y0) - d0 * d0;

						if (a == 0) //Linear equation
						{
							t = -c / b;
						}
						else //Square equation
						{
							double disc = b * b - 4d * a * c;
							if (disc < 0)  //No solutions
								continue;
							double sqrt = Math.Sqrt(disc);

							double k1, k2;
							if (a > 0)
							{
								k1 = (-b - sqrt) / (2 * a);
								k2 = (-b + sqrt) / (2 * a);
							}
							else
							{
								k2 = (-b - sqrt) / (2 * a);
								k1 = (-b + sqrt) / (2 * a);
							}

							if (conical)
							{
								if (k1 < 0 && shading.Extend[0] == false)
									t = k2;
								else
									t = k1;
							}
							else //pyramid
							{
								if (k2 > 1 && shading.Extend[1] == false)
									t = k1;
								else
									t = k2;
							}

							if (d0 + t * (d1 - d0) < 0)
								continue;
						}

						index = (int)(t * 255);
						if (index < 0)
						{
							if (shading.Extend[0] == false)
								continue;
							index = 0;
						}
						if (index >= PackageManager.ColorTableSize)
						{
							if (!(shading.Extend[1]))
								continue;
							index = 255;
						}

						idx_a = index * 4;
						Buffer.BlockCopy(colors, idx_a, bitmap, (y * width + x) * 4, 4);
					}
			}
		}

		internal static void ChangeServer(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			FileCollection meshReader = new FileCollection();
			if (!meshReader.RebuildStub(shading))
			{
				return;
			}

			MethodEventArgs[] triangle = { new MethodEventArgs(), new MethodEventArgs(), new MethodEventArgs() };

			while (!meshReader.AddSolution)
			{
				MethodEventArgs vertex = new MethodEventArgs();
				int edgeFlag = meshReader.AttachPath(vertex, matrix, renderingIntent);
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;

					for (int j = 1; j < 3; j++)
					{
						meshReader.AttachPath(triangle[j], matrix, renderingIntent);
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

		internal static void OpenDrive(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2)
			{
				return;
			}

			FileCollection meshReader = new FileCollection();
			if (!meshReader.RebuildStub(shading))
			{
				return;
			}

			MethodEventArgs[] rect = new MethodEventArgs[verticesPerRow * 2];
			for (int i = 0; i < rect.Length; i++)
			{
				rect[i] = new MethodEventArgs();
			}

			if (!meshReader.IncreaseToolbox(rect, 0, verticesPerRow, matrix, renderingIntent))
			{
				return;
			}

			int i0 = 0;
			while (true)
			{
				int j0 = i0 * verticesPerRow;
				int j1 = (1 - i0) * verticesPerRow;
				if (!meshReader.IncreaseToolbox(rect, j1, verticesPerRow, matrix, renderingIntent))
				{
					break;
				}

				MethodEventArgs[] temp = new MethodEventArgs[3];
				for (int i = 1; i < verticesPerRow; i++)
				{
					temp[0] = rect[j0 + i];
					temp[1] = rect[j1 + i - 1];
					temp[2] = rect[j0 + i - 1];
					FillTriangle(surface, alpha, temp);
					temp[2] = rect[j1 + i];
					FillTriangle(surface, alpha, temp);
				}

				i0 = 1 - i0;
			}
		}

		private static void FillTriangle(PdfRenderingSurface surface, int alpha, MethodEventArgs[] vertices)
		{
			// search for min and max y index bounds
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

			// check if area is on vertical
			if (minY == maxY)
			{
				return;
			}

			// turn coord to index
			int minYInt = (int)Math.Floor(minY);
			int maxYInt = (int)Math.Ceiling(maxY);
			if (minYInt < 0)
			{
				minYInt = 0;
			}

			int width = surface.Width;
			int height = surface.Height;

			byte[] b = new byte[4];

			double[] lineX = new double[3];
			double[] lineY = new double[3];
			double[] lineZ = new double[3];
			double[] lineW = new double[3];

			int color_r = 0, color_g = 0, color_b = 0, color_a = 0;
			Array bitmap = null;

			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			if (intSurface != null)
			{
				bitmap = intSurface.Bitmap;
				color_a = 3;
				color_r = 2;
				color_g = 1;
				color_b = 0;
			}
			else
			{
				PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
				if (byteSurface != null)
				{
					color_r = 0;
					color_g = 1;
					color_b = 2;
					color_a = 3;
					bitmap = byteSurface.Bitmap;
				}
			}

			b[color_a] = (byte)alpha;

			if (maxYInt >= height)
			{
				maxYInt = height - 1;
			}

			for (int i = minYInt; i <= maxYInt; i++)
			{
				#region Find Intersections
				int where = 0;
				for (int j = 0; j < 3; j++)
				{
					MethodEventArgs src = vertices[j];
					MethodEventArgs dest = vertices[(j + 1) % 3];
					if (FindIntersection(i, src.generatorCollection, src.previousColor, dest.generatorCollection, dest.previousColor, ref lineX[where]))
					{
						lineY[where] = (src.lastLog + (dest.lastLog - src.lastLog) * (i - src.previousColor) / (dest.previousColor - src.previousColor));
						lineZ[where] = (src.urlLength + (dest.urlLength - src.urlLength) * (i - src.previousColor) / (dest.previousColor - src.previousColor));
						lineW[where] = (src.rootFilter + (dest.rootFilter - src.rootFilter) * (i - src.previousColor) / (dest.previousColor - src.previousColor));
						where++;
					}
				}
				#endregion

				if (where == 2) //intersection found
				{
					int x0, x1;
					int idx0, idx1;
					if (lineX[0] < lineX[1])
					{
						x0 = (int)Math.Floor(lineX[0]);
						x1 = (int)Math.Ceiling(lineX[1]);
						idx0 = 0;
						idx1 = 1;
					}
					else
					{
						x0 = (int)Math.Floor(lineX[1]);
						x1 = (int)Math.Ceiling(lineX[0]);
						idx0 = 1;
						idx1 = 0;
					}

					int dest0, dest1;
					dest0 = x0;
					dest1 = x1;
					if (dest0 < 0)
					{
						dest0 = 0;
					}
					if (dest1 > width)
					{
						dest1 = width;
					}

					double dx = (lineY[idx1] - lineY[idx0]) / (x1 - x0);
					double dy = (lineZ[idx1] - lineZ[idx0]) / (x1 - x0);
					double dz = (lineW[idx1] - lineW[idx0]) / (x1 - x0);

					double yy = lineY[idx0] + (dest0 - x0) * dx;
					double yz = lineZ[idx0] + (dest0 - x0) * dy;
					double yw = lineW[idx0] + (dest0 - x0) * dz;

					for (int x = dest0; x < dest1; x++)
					{
						yy += dx;
						yz += dy;
						yw += dz;
						b[color_r] = (byte)(yy * 255d + 0.5);
						b[color_g] = (byte)(yz * 255d + 0.5);
						b[color_b] = (byte)(yw * 255d + 0.5);
						Buffer.BlockCopy(b, 0, bitmap, (i * width + x) * 4, 4);
					}
				}
			}
		}
		#endregion
	}
}
