using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Wpf.Skia
{
	internal class TeltanexFactory
	{
		internal const int nextValues = 256;

		public TeltanexFactory()
		{
		}

		private static PdfMatrix GetShadingInverseMatrix(GraphicShading shading, PdfMatrix matrix)
		{
			PdfMatrix shadingMatrix = new PdfMatrix();
			PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
			if (matrixArray != null)
			{
				shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
			}
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			PdfMatrix shadingInverse = new PdfMatrix(shadingMatrix);
			shadingInverse.Invert();
			inverse.Multiply(shadingInverse, true);
			return inverse;
		}

		private static bool IntersectEdge(int row, double x1, double y1, double x2, double y2, ref double x)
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
			else if (row < y2 || row >= y1)
			{
				return false;
			}
			x = x1 + (x2 - x1) * (double)(row - y1) / (y2 - y1);
			return true;
		}

		internal static void EnableDrive(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionFlags)
		{
			PdfMatrix inverse = TeltanexFactory.GetShadingInverseMatrix(shading, matrix);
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
			int width = ((PdfRenderingSurface)surface).Width;
			int height = ((PdfRenderingSurface)surface).Height;
			double[] input = new double[2];
			double[] color;
			byte[] rgb = new byte[4]
			{
				0,
				0,
				0,
				(byte)alpha
			};
			int[][] bitmap = surface.Bitmap;
			for (int row = 0; row < height; row++)
			{
				for (int col = 0; col < width; col++)
				{
					double x = (double)col;
					double y = (double)row;
					inverse.TransformPoint(ref x, ref y);
					if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
					{
						input[0] = x;
						input[1] = y;
						color = shading.CalculateColor(input);
						shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);
						bitmap[row][col] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
					}
				}
			}
		}

		internal static void EnableDrive(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionFlags)
		{
			PdfMatrix inverse = TeltanexFactory.GetShadingInverseMatrix(shading, matrix);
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
			int width = ((PdfRenderingSurface)surface).Width;
			int height = ((PdfRenderingSurface)surface).Height;
			double[] input = new double[2];
			double[] color;
			byte[] rgb = new byte[4]
			{
				0,
				0,
				0,
				(byte)alpha
			};
			byte[][] bitmap = surface.Bitmap;
			for (int row = 0; row < height; row++)
			{
				for (int col = 0; col < width; col++)
				{
					double x = (double)col;
					double y = (double)row;
					inverse.TransformPoint(ref x, ref y);
					if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
					{
						input[0] = x;
						input[1] = y;
						color = shading.CalculateColor(input);
						shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);
						Buffer.BlockCopy(rgb, 0, bitmap[row], col * 4, 4);
					}
				}
			}
		}

		internal static void NavigateTextFile(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionFlags)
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
			double t0 = 0.0;
			double t1 = 1.0;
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
			double[] input = new double[1]
			{
				0.0
			};
			double[] color;
			byte[] palette = new byte[1024];
			byte[] rgb = new byte[3];
			for (int entry = 0; entry < 256; entry++)
			{
				input[0] = (t1 - t0) * (double)entry / 256.0 + t0;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);
				palette[4 * entry + alphaIndex] = (byte)alpha;
				palette[4 * entry + redIndex] = rgb[0];
				palette[4 * entry + greenIndex] = rgb[1];
				palette[4 * entry + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int col = 0; col < width; col++)
				{
					double x = (double)col;
					double y = (double)row;
					inverse.TransformPoint(ref x, ref y);
					int index = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255.0);
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						index = 0;
					}
					else if (index >= 256)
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

		internal static void NavigateTextFile(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionFlags)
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
			double t0 = 0.0;
			double t1 = 1.0;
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
			double[] input = new double[1]
			{
				0.0
			};
			double[] color;
			byte[] palette = new byte[1024];
			byte[] rgb = new byte[3];
			for (int entry = 0; entry < 256; entry++)
			{
				input[0] = (t1 - t0) * (double)entry / 256.0 + t0;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);
				palette[4 * entry + alphaIndex] = (byte)alpha;
				palette[4 * entry + redIndex] = rgb[0];
				palette[4 * entry + greenIndex] = rgb[1];
				palette[4 * entry + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int col = 0; col < width; col++)
				{
					double x = (double)col;
					double y = (double)row;
					inverse.TransformPoint(ref x, ref y);
					int index = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255.0);
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						index = 0;
					}
					else if (index >= 256)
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

		internal static void UnregisterDrive(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionFlags)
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
			double t0 = 0.0;
			double t1 = 1.0;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				t0 = domain.GetElementAsNumber(0);
				t1 = domain.GetElementAsNumber(1);
			}
			double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = ((PdfRenderingSurface)surface).Width;
			int height = ((PdfRenderingSurface)surface).Height;
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			bool innerCircle = false;
			if (r0 > r1 && (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
			{
				innerCircle = true;
			}
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			int alphaIndex = 3;
			int[][] bitmap = surface.Bitmap;
			double[] input = new double[1]
			{
				0.0
			};
			double[] color;
			byte[] palette = new byte[1024];
			byte[] rgb = new byte[3];
			for (int entry = 0; entry < 256; entry++)
			{
				input[0] = (t1 - t0) * (double)entry / 256.0 + t0;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);
				palette[4 * entry + alphaIndex] = (byte)alpha;
				palette[4 * entry + redIndex] = rgb[0];
				palette[4 * entry + greenIndex] = rgb[1];
				palette[4 * entry + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int col = 0; col < width; col++)
				{
					double x = (double)col;
					double y = (double)row;
					inverse.TransformPoint(ref x, ref y);
					double quadB = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					double quadC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
					double t;
					int index;
					if (quadA == 0.0)
					{
						t = -quadC / quadB;
					}
					else
					{
						double discriminant = quadB * quadB - 4.0 * quadA * quadC;
						if (discriminant < 0.0)
						{
							continue;
						}
						double root = Math.Sqrt(discriminant);
						double tLow;
						double tHigh;
						if (quadA > 0.0)
						{
							tLow = (-quadB - root) / (2.0 * quadA);
							tHigh = (-quadB + root) / (2.0 * quadA);
						}
						else
						{
							tHigh = (-quadB - root) / (2.0 * quadA);
							tLow = (-quadB + root) / (2.0 * quadA);
						}
						if (innerCircle)
						{
							if (tLow >= 0.0 || shading.Extend[0])
							{
								t = tLow;
							}
							else
							{
								t = tHigh;
							}
						}
						else if (tHigh <= 1.0 || shading.Extend[1])
						{
							t = tHigh;
						}
						else
						{
							t = tLow;
						}
						if (r0 + t * (r1 - r0) < 0.0)
						{
							continue;
						}
					}
					index = (int)(t * 255.0);
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						index = 0;
					}
					if (index >= 256)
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

		internal static void UnregisterDrive(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionFlags)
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
			double t0 = 0.0;
			double t1 = 1.0;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}
			double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = ((PdfRenderingSurface)surface).Width;
			int height = ((PdfRenderingSurface)surface).Height;
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			bool innerCircle = false;
			if (r0 > r1 && (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
			{
				innerCircle = true;
			}
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			double[] input = new double[1]
			{
				0.0
			};
			double[] color;
			byte[] palette = new byte[1024];
			byte[] rgb = new byte[3];
			for (int entry = 0; entry < 256; entry++)
			{
				input[0] = (t1 - t0) * (double)entry / 256.0 + t0;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);
				palette[4 * entry + alphaIndex] = (byte)alpha;
				palette[4 * entry + redIndex] = rgb[0];
				palette[4 * entry + greenIndex] = rgb[1];
				palette[4 * entry + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int col = 0; col < width; col++)
				{
					double x = (double)col;
					double y = (double)row;
					inverse.TransformPoint(ref x, ref y);
					double quadB = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					double quadC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
					double t;
					int index;
					if (quadA == 0.0)
					{
						t = -quadC / quadB;
					}
					else
					{
						double discriminant = quadB * quadB - 4.0 * quadA * quadC;
						if (discriminant < 0.0)
						{
							continue;
						}
						double root = Math.Sqrt(discriminant);
						double tLow;
						double tHigh;
						if (quadA > 0.0)
						{
							tLow = (-quadB - root) / (2.0 * quadA);
							tHigh = (-quadB + root) / (2.0 * quadA);
						}
						else
						{
							tHigh = (-quadB - root) / (2.0 * quadA);
							tLow = (-quadB + root) / (2.0 * quadA);
						}
						if (innerCircle)
						{
							if (tLow >= 0.0 || shading.Extend[0])
							{
								t = tLow;
							}
							else
							{
								t = tHigh;
							}
						}
						else if (tHigh <= 1.0 || shading.Extend[1])
						{
							t = tHigh;
						}
						else
						{
							t = tLow;
						}
						if (r0 + t * (r1 - r0) < 0.0)
						{
							continue;
						}
					}
					index = (int)(t * 255.0);
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						index = 0;
					}
					if (index >= 256)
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

		internal static void FindXmlFile(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionFlags)
		{
			BitmapResolver reader = new BitmapResolver();
			if (!reader.IncreaseDevice(shading))
			{
				return;
			}
			FormOptions[] triangle = new FormOptions[3]
			{
				new FormOptions(),
				new FormOptions(),
				new FormOptions()
			};
			while (!reader.BatchBuildFunction)
			{
				FormOptions vertex = new FormOptions();
				int flag = reader.DeployCommand(vertex, matrix, conversionFlags);
				if (flag == 0)
				{
					triangle[0] = vertex;
					for (int corner = 1; corner < 3; corner++)
					{
						reader.DeployCommand(triangle[corner], matrix, conversionFlags);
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

		internal static void FindXmlFile(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionFlags)
		{
			BitmapResolver reader = new BitmapResolver();
			if (!reader.IncreaseDevice(shading))
			{
				return;
			}
			FormOptions[] triangle = new FormOptions[3]
			{
				new FormOptions(),
				new FormOptions(),
				new FormOptions()
			};
			while (!reader.BatchBuildFunction)
			{
				FormOptions vertex = new FormOptions();
				int flag = reader.DeployCommand(vertex, matrix, conversionFlags);
				if (flag == 0)
				{
					triangle[0] = vertex;
					for (int corner = 1; corner < 3; corner++)
					{
						reader.DeployCommand(triangle[corner], matrix, conversionFlags);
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

		internal static void ShowToolbox(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionFlags)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
			{
				return;
			}
			BitmapResolver reader = new BitmapResolver();
			if (!reader.IncreaseDevice(shading))
			{
				return;
			}
			FormOptions[] rows = new FormOptions[verticesPerRow * 2];
			for (int vertex = 0; vertex < rows.Length; vertex++)
			{
				rows[vertex] = new FormOptions();
			}
			if (!reader.UpdateClient(rows, 0, verticesPerRow, matrix, conversionFlags))
			{
				return;
			}
			int current = 0;
			int previousStart;
			int nextStart;
			while (true)
			{
				previousStart = current * verticesPerRow;
				nextStart = (1 - current) * verticesPerRow;
				if (!reader.UpdateClient(rows, nextStart, verticesPerRow, matrix, conversionFlags))
				{
					break;
				}
				FormOptions[] triangle = new FormOptions[3];
				for (int col = 1; col < verticesPerRow; col++)
				{
					triangle[0] = rows[previousStart + col];
					triangle[1] = rows[nextStart + col - 1];
					triangle[2] = rows[previousStart + col - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = rows[nextStart + col];
					FillTriangle(surface, alpha, triangle);
				}
				current = 1 - current;
			}
		}

		internal static void ShowToolbox(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionFlags)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
			{
				return;
			}
			BitmapResolver reader = new BitmapResolver();
			if (!reader.IncreaseDevice(shading))
			{
				return;
			}
			FormOptions[] rows = new FormOptions[verticesPerRow * 2];
			for (int vertex = 0; vertex < rows.Length; vertex++)
			{
				rows[vertex] = new FormOptions();
			}
			if (!reader.UpdateClient(rows, 0, verticesPerRow, matrix, conversionFlags))
			{
				return;
			}
			int current = 0;
			int previousStart;
			int nextStart;
			while (true)
			{
				previousStart = current * verticesPerRow;
				nextStart = (1 - current) * verticesPerRow;
				if (!reader.UpdateClient(rows, nextStart, verticesPerRow, matrix, conversionFlags))
				{
					break;
				}
				FormOptions[] triangle = new FormOptions[3];
				for (int col = 1; col < verticesPerRow; col++)
				{
					triangle[0] = rows[previousStart + col];
					triangle[1] = rows[nextStart + col - 1];
					triangle[2] = rows[previousStart + col - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = rows[nextStart + col];
					FillTriangle(surface, alpha, triangle);
				}
				current = 1 - current;
			}
		}

		private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, FormOptions[] vertices)
		{
			double minY = vertices[0].messageSet;
			double maxY = vertices[0].messageSet;
			for (int vertex = 1; vertex < 3; vertex++)
			{
				if (minY > vertices[vertex].messageSet)
				{
					minY = vertices[vertex].messageSet;
				}
				if (maxY < vertices[vertex].messageSet)
				{
					maxY = vertices[vertex].messageSet;
				}
			}
			if (minY == maxY)
			{
				return;
			}
			int startRow = (int)Math.Floor(minY);
			int endRow = (int)Math.Ceiling(maxY);
			if (startRow < 0)
			{
				startRow = 0;
			}
			int width = ((PdfRenderingSurface)surface).Width;
			int height = ((PdfRenderingSurface)surface).Height;
			byte[] pixel = new byte[4]
			{
				0,
				0,
				0,
				(byte)alpha
			};
			double[] edgeX = new double[3];
			double[] edgeRed = new double[3];
			double[] edgeGreen = new double[3];
			double[] edgeBlue = new double[3];
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			int[][] bitmap = surface.Bitmap;
			if (endRow >= height)
			{
				endRow = height - 1;
			}
			for (int row = startRow; row <= endRow; row++)
			{
				int count = 0;
				for (int edge = 0; edge < 3; edge++)
				{
					FormOptions start = vertices[edge];
					FormOptions end = vertices[(edge + 1) % 3];
					if (TeltanexFactory.IntersectEdge(row, start.nextValues, start.messageSet, end.nextValues, end.messageSet, ref edgeX[count]))
					{
						edgeRed[count] = start.lineCount + (end.lineCount - start.lineCount) * (row - start.messageSet) / (end.messageSet - start.messageSet);
						edgeGreen[count] = start.optionsToken + (end.optionsToken - start.optionsToken) * (row - start.messageSet) / (end.messageSet - start.messageSet);
						edgeBlue[count] = start.nameInstance + (end.nameInstance - start.nameInstance) * (row - start.messageSet) / (end.messageSet - start.messageSet);
						count++;
					}
				}
				if (count == 2)
				{
					int left;
					int right;
					int first;
					int second;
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
					int startCol = left;
					int endCol = right;
					if (startCol < 0)
					{
						startCol = 0;
					}
					if (endCol > width)
					{
						endCol = width;
					}
					double redStep = (edgeRed[second] - edgeRed[first]) / (double)(right - left);
					double greenStep = (edgeGreen[second] - edgeGreen[first]) / (double)(right - left);
					double blueStep = (edgeBlue[second] - edgeBlue[first]) / (double)(right - left);
					double red = edgeRed[first] + (double)(startCol - left) * redStep;
					double green = edgeGreen[first] + (double)(startCol - left) * greenStep;
					double blue = edgeBlue[first] + (double)(startCol - left) * blueStep;
					for (int col = startCol; col < endCol; col++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;
						pixel[redIndex] = (byte)(red * 255.0 + 0.5);
						pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
						pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
						Buffer.BlockCopy(pixel, 0, bitmap[row], col * 4, 4);
					}
				}
			}
		}

		private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, FormOptions[] vertices)
		{
			double minY = vertices[0].messageSet;
			double maxY = vertices[0].messageSet;
			for (int vertex = 1; vertex < 3; vertex++)
			{
				if (minY > vertices[vertex].messageSet)
				{
					minY = vertices[vertex].messageSet;
				}
				if (maxY < vertices[vertex].messageSet)
				{
					maxY = vertices[vertex].messageSet;
				}
			}
			if (minY == maxY)
			{
				return;
			}
			int startRow = (int)Math.Floor(minY);
			int endRow = (int)Math.Ceiling(maxY);
			if (startRow < 0)
			{
				startRow = 0;
			}
			int width = ((PdfRenderingSurface)surface).Width;
			int height = ((PdfRenderingSurface)surface).Height;
			byte[] pixel = new byte[4]
			{
				0,
				0,
				0,
				(byte)alpha
			};
			double[] edgeX = new double[3];
			double[] edgeRed = new double[3];
			double[] edgeGreen = new double[3];
			double[] edgeBlue = new double[3];
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			byte[][] bitmap = surface.Bitmap;
			if (endRow >= height)
			{
				endRow = height - 1;
			}
			for (int row = startRow; row <= endRow; row++)
			{
				int count = 0;
				for (int edge = 0; edge < 3; edge++)
				{
					FormOptions start = vertices[edge];
					FormOptions end = vertices[(edge + 1) % 3];
					if (TeltanexFactory.IntersectEdge(row, start.nextValues, start.messageSet, end.nextValues, end.messageSet, ref edgeX[count]))
					{
						edgeRed[count] = start.lineCount + (end.lineCount - start.lineCount) * (row - start.messageSet) / (end.messageSet - start.messageSet);
						edgeGreen[count] = start.optionsToken + (end.optionsToken - start.optionsToken) * (row - start.messageSet) / (end.messageSet - start.messageSet);
						edgeBlue[count] = start.nameInstance + (end.nameInstance - start.nameInstance) * (row - start.messageSet) / (end.messageSet - start.messageSet);
						count++;
					}
				}
				if (count == 2)
				{
					int left;
					int right;
					int first;
					int second;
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
					int startCol = left;
					int endCol = right;
					if (startCol < 0)
					{
						startCol = 0;
					}
					if (endCol > width)
					{
						endCol = width;
					}
					double redStep = (edgeRed[second] - edgeRed[first]) / (double)(right - left);
					double greenStep = (edgeGreen[second] - edgeGreen[first]) / (double)(right - left);
					double blueStep = (edgeBlue[second] - edgeBlue[first]) / (double)(right - left);
					double red = edgeRed[first] + (double)(startCol - left) * redStep;
					double green = edgeGreen[first] + (double)(startCol - left) * greenStep;
					double blue = edgeBlue[first] + (double)(startCol - left) * blueStep;
					for (int col = startCol; col < endCol; col++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;
						pixel[redIndex] = (byte)(red * 255.0 + 0.5);
						pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
						pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
						Buffer.BlockCopy(pixel, 0, bitmap[row], col * 4, 4);
					}
				}
			}
		}

		internal static void EnableDrive(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionFlags)
		{
			PdfMatrix inverse = TeltanexFactory.GetShadingInverseMatrix(shading, matrix);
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
			byte[] rgb = new byte[4]
			{
				0,
				0,
				0,
				(byte)alpha
			};
			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			int[] intBitmap;
			if (intSurface != null)
			{
				intBitmap = intSurface.Bitmap;
				for (int row = 0; row < height; row++)
				{
					for (int col = 0; col < width; col++)
					{
						double x = (double)col;
						double y = (double)row;
						inverse.TransformPoint(ref x, ref y);
						if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
						{
							input[0] = x;
							input[1] = y;
							color = shading.CalculateColor(input);
							shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);
							intBitmap[row * width + col] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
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
					for (int col = 0; col < width; col++)
					{
						double x = (double)col;
						double y = (double)row;
						inverse.TransformPoint(ref x, ref y);
						if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
						{
							input[0] = x;
							input[1] = y;
							color = shading.CalculateColor(input);
							shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);
							Buffer.BlockCopy(rgb, 0, byteBitmap, (row * width + col) * 4, 4);
						}
					}
				}
			}
		}

		internal static void NavigateTextFile(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionFlags)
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
			double t0 = 0.0;
			double t1 = 1.0;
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
				double[] input = new double[1]
				{
					0.0
				};
				double[] color;
				byte[] palette = new byte[1024];
				byte[] rgb = new byte[3];
				for (int entry = 0; entry < 256; entry++)
				{
					input[0] = (t1 - t0) * (double)entry / 256.0 + t0;
					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);
					palette[4 * entry + alphaIndex] = (byte)alpha;
					palette[4 * entry + redIndex] = rgb[0];
					palette[4 * entry + greenIndex] = rgb[1];
					palette[4 * entry + blueIndex] = rgb[2];
				}
				for (int row = 0; row < height; row++)
				{
					for (int col = 0; col < width; col++)
					{
						double x = (double)col;
						double y = (double)row;
						inverse.TransformPoint(ref x, ref y);
						int index = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255.0);
						if (index < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}
							index = 0;
						}
						else if (index >= 256)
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

		internal static void UnregisterDrive(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionFlags)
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
			double t0 = 0.0;
			double t1 = 1.0;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}
			double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			bool innerCircle = false;
			if (r0 > r1 && (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
			{
				innerCircle = true;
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
				double[] input = new double[1]
				{
					0.0
				};
				double[] color;
				byte[] palette = new byte[1024];
				byte[] rgb = new byte[3];
				for (int entry = 0; entry < 256; entry++)
				{
					input[0] = (t1 - t0) * (double)entry / 256.0 + t0;
					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);
					palette[4 * entry + alphaIndex] = (byte)alpha;
					palette[4 * entry + redIndex] = rgb[0];
					palette[4 * entry + greenIndex] = rgb[1];
					palette[4 * entry + blueIndex] = rgb[2];
				}
				for (int row = 0; row < height; row++)
				{
					for (int col = 0; col < width; col++)
					{
						double x = (double)col;
						double y = (double)row;
						inverse.TransformPoint(ref x, ref y);
						double quadB = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
						double quadC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
						double t;
						int index;
						if (quadA == 0.0)
						{
							t = -quadC / quadB;
						}
						else
						{
							double discriminant = quadB * quadB - 4.0 * quadA * quadC;
							if (discriminant < 0.0)
							{
								continue;
							}
							double root = Math.Sqrt(discriminant);
							double tLow;
							double tHigh;
							if (quadA > 0.0)
							{
								tLow = (-quadB - root) / (2.0 * quadA);
								tHigh = (-quadB + root) / (2.0 * quadA);
							}
							else
							{
								tHigh = (-quadB - root) / (2.0 * quadA);
								tLow = (-quadB + root) / (2.0 * quadA);
							}
							if (innerCircle)
							{
								if (tLow >= 0.0 || shading.Extend[0])
								{
									t = tLow;
								}
								else
								{
									t = tHigh;
								}
							}
							else if (tHigh <= 1.0 || shading.Extend[1])
							{
								t = tHigh;
							}
							else
							{
								t = tLow;
							}
							if (r0 + t * (r1 - r0) < 0.0)
							{
								continue;
							}
						}
						index = (int)(t * 255.0);
						if (index < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}
							index = 0;
						}
						if (index >= 256)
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

		internal static void FindXmlFile(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionFlags)
		{
			BitmapResolver reader = new BitmapResolver();
			if (!reader.IncreaseDevice(shading))
			{
				return;
			}
			FormOptions[] triangle = new FormOptions[3]
			{
				new FormOptions(),
				new FormOptions(),
				new FormOptions()
			};
			while (!reader.BatchBuildFunction)
			{
				FormOptions vertex = new FormOptions();
				int flag = reader.DeployCommand(vertex, matrix, conversionFlags);
				if (flag == 0)
				{
					triangle[0] = vertex;
					for (int corner = 1; corner < 3; corner++)
					{
						reader.DeployCommand(triangle[corner], matrix, conversionFlags);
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

		internal static void ShowToolbox(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionFlags)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
			{
				return;
			}
			BitmapResolver reader = new BitmapResolver();
			if (!reader.IncreaseDevice(shading))
			{
				return;
			}
			FormOptions[] rows = new FormOptions[verticesPerRow * 2];
			for (int vertex = 0; vertex < rows.Length; vertex++)
			{
				rows[vertex] = new FormOptions();
			}
			if (!reader.UpdateClient(rows, 0, verticesPerRow, matrix, conversionFlags))
			{
				return;
			}
			int current = 0;
			int previousStart;
			int nextStart;
			while (true)
			{
				previousStart = current * verticesPerRow;
				nextStart = (1 - current) * verticesPerRow;
				if (!reader.UpdateClient(rows, nextStart, verticesPerRow, matrix, conversionFlags))
				{
					break;
				}
				FormOptions[] triangle = new FormOptions[3];
				for (int col = 1; col < verticesPerRow; col++)
				{
					triangle[0] = rows[previousStart + col];
					triangle[1] = rows[nextStart + col - 1];
					triangle[2] = rows[previousStart + col - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = rows[nextStart + col];
					FillTriangle(surface, alpha, triangle);
				}
				current = 1 - current;
			}
		}

		private static void FillTriangle(PdfRenderingSurface surface, int alpha, FormOptions[] vertices)
		{
			double minY = vertices[0].messageSet;
			double maxY = vertices[0].messageSet;
			for (int vertex = 1; vertex < 3; vertex++)
			{
				if (minY > vertices[vertex].messageSet)
				{
					minY = vertices[vertex].messageSet;
				}
				if (maxY < vertices[vertex].messageSet)
				{
					maxY = vertices[vertex].messageSet;
				}
			}
			if (minY == maxY)
			{
				return;
			}
			int startRow = (int)Math.Floor(minY);
			int endRow = (int)Math.Ceiling(maxY);
			if (startRow < 0)
			{
				startRow = 0;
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
			if (endRow >= height)
			{
				endRow = height - 1;
			}
			for (int row = startRow; row <= endRow; row++)
			{
				int count = 0;
				for (int edge = 0; edge < 3; edge++)
				{
					FormOptions start = vertices[edge];
					FormOptions end = vertices[(edge + 1) % 3];
					if (TeltanexFactory.IntersectEdge(row, start.nextValues, start.messageSet, end.nextValues, end.messageSet, ref edgeX[count]))
					{
						edgeRed[count] = start.lineCount + (end.lineCount - start.lineCount) * (row - start.messageSet) / (end.messageSet - start.messageSet);
						edgeGreen[count] = start.optionsToken + (end.optionsToken - start.optionsToken) * (row - start.messageSet) / (end.messageSet - start.messageSet);
						edgeBlue[count] = start.nameInstance + (end.nameInstance - start.nameInstance) * (row - start.messageSet) / (end.messageSet - start.messageSet);
						count++;
					}
				}
				if (count == 2)
				{
					int left;
					int right;
					int first;
					int second;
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
					int startCol = left;
					int endCol = right;
					if (startCol < 0)
					{
						startCol = 0;
					}
					if (endCol > width)
					{
						endCol = width;
					}
					double redStep = (edgeRed[second] - edgeRed[first]) / (double)(right - left);
					double greenStep = (edgeGreen[second] - edgeGreen[first]) / (double)(right - left);
					double blueStep = (edgeBlue[second] - edgeBlue[first]) / (double)(right - left);
					double red = edgeRed[first] + (double)(startCol - left) * redStep;
					double green = edgeGreen[first] + (double)(startCol - left) * greenStep;
					double blue = edgeBlue[first] + (double)(startCol - left) * blueStep;
					for (int col = startCol; col < endCol; col++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;
						pixel[redIndex] = (byte)(red * 255.0 + 0.5);
						pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
						pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
						Buffer.BlockCopy(pixel, 0, bitmap, (row * width + col) * 4, 4);
					}
				}
			}
		}
	}
}
