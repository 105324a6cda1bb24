using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	internal class StubInvoker
	{
		internal const int versionMap = 256;
		public StubInvoker ()
		{
		}

		private static PdfMatrix GetShadingInverseMatrix(GraphicShading shading, PdfMatrix ctm)
		{
			PdfMatrix shadingMatrix = new PdfMatrix();
			PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
			if (matrixArray != null)
			{
				shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
			}

			PdfMatrix ctmRev = new PdfMatrix(ctm);
			ctmRev.Invert();

			PdfMatrix patternMtx = new PdfMatrix(shadingMatrix);
			patternMtx.Invert();

			ctmRev.Multiply(patternMtx, true);

			return ctmRev;
		}

		private static bool IntersectEdge(int scanline, double x0, double y0, double x1, double y1, ref double x)
		{
			if (y0 == y1)
			{
				return false;
			}

			if (y0 < y1)
			{
				if (scanline < y0 || scanline >= y1)
				{
					return false;
				}
			}
			else
			{
				if (scanline < y1 || scanline >= y0)
				{
					return false;
				}
			}

			x = x0 + (x1 - x0) * (scanline - y0) / (y1 - y0);

			return true;
		}
		
		internal static void ExitQueue(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix ctm, int alpha, int renderingIntent)
		{
			PdfMatrix ctmRevPatternMtxInverted = GetShadingInverseMatrix(shading, ctm);

			if (ctmRevPatternMtxInverted == null)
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
			byte[] rgb = new byte[4];
			rgb[3] = (byte)alpha;

			int[][] bitmap = surface.Bitmap;

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double px = x;
					double py = y;
					ctmRevPatternMtxInverted.TransformPoint(ref px, ref py);

					if (px < xMin || px > xMax || py < yMin || py > yMax)
						continue;

					point[0] = px;
					point[1] = py;

					color = shading.CalculateColor(point);

					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
					bitmap[y][x] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
				}
			}
		}

		internal static void ExitQueue(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix ctm, int alpha, int renderingIntent)
		{
			PdfMatrix ctmRevPatternMtxInverted = GetShadingInverseMatrix(shading, ctm);

			if (ctmRevPatternMtxInverted == null)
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
			byte[] rgb = new byte[4];
			rgb[3] = (byte)alpha;

			byte[][] bitmap = surface.Bitmap;

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double px = x;
					double py = y;

					ctmRevPatternMtxInverted.TransformPoint(ref px, ref py);

					if (px < xMin || px > xMax || py < yMin || py > yMax)
						continue;

					point[0] = px;
					point[1] = py;

					color = shading.CalculateColor(point);

					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
					Buffer.BlockCopy(rgb, 0, bitmap[y], x * 4, 4);
				}
			}
		}
		
		internal static void RegisterWindow(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix ctm, int alpha, int renderingIntent)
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

			int width = surface.Width;
			int height = surface.Height;

			double pos_x = x1 - x0;
			double pos_y = y1 - y0;
			double ac = pos_x * pos_x + pos_y * pos_y;
			PdfMatrix inverseCtm = new PdfMatrix(ctm);
			inverseCtm.Invert();

			int[][] bitmap = surface.Bitmap;
			int alphaIndex = 3, redIndex = 2, greenIndex = 1, blueIndex = 0, i;
			double[] t = new double[1];
			double[] color;
			byte[] colorTable = new byte[256 * 4];
			byte[] rgb = new byte[3];

			for (i = 0; i < versionMap; ++i)
			{
				t[0] = (t1 - t0) * i / (double)versionMap + t0;
				color = shading.CalculateColor(t);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
				colorTable[4 * i + alphaIndex] = (byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double px = x;
					double py = y;
					inverseCtm.TransformPoint(ref px, ref py);

					int src_index = (int)(((px - x0) * pos_x + (py - y0) * pos_y) / ac * 255.0);

					if (src_index < 0)
					{
						if (!shading.Extend[0]) continue;
						src_index = 0;
					}
					else if (src_index >= versionMap)
					{
						if (!shading.Extend[1]) continue;
						src_index = 255;
					}

					Buffer.BlockCopy(colorTable, src_index * 4, bitmap[y], x * 4, 4);
				}
			}
		}

		internal static void RegisterWindow(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix ctm, int alpha, int renderingIntent)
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

			double pos_x = x1 - x0;
			double pos_y = y1 - y0;
			double ac = pos_x * pos_x + pos_y * pos_y;
			PdfMatrix inverseCtm = new PdfMatrix(ctm);
			inverseCtm.Invert();
			int redIndex = 0, greenIndex = 1, blueIndex = 2, alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			int i;
			double[] t = new double[1];
			double[] color;
			byte[] colorTable = new byte[256 * 4];
			byte[] rgb = new byte[3];

			for (i = 0; i < versionMap; ++i)
			{
				t[0] = (t1 - t0) * i / (double)versionMap + t0;
				color = shading.CalculateColor(t);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);

				colorTable[4 * i + alphaIndex] = (byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double px = x;
					double py = y;
					inverseCtm.TransformPoint(ref px, ref py);

					int srcIndex = (int)(((px - x0) * pos_x + (py - y0) * pos_y) / ac * 255.0);

					if (srcIndex < 0)
					{
						if (!shading.Extend[0]) continue;
						srcIndex = 0;
					}
					else if (srcIndex >= versionMap)
					{
						if (!shading.Extend[1]) continue;
						srcIndex = 255;
					}

					Buffer.BlockCopy(colorTable, srcIndex * 4, bitmap[y], x * 4, 4);
				}
			}
		}

		internal static void HideDevice(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix ctm, int alpha, int renderingIntent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coords == null || coords.Length < 6)
			{
				return;
			}

			double start0 = coords.GetElementAsNumber(0);
			double start1 = coords.GetElementAsNumber(1);
			double start_rad = coords.GetElementAsNumber(2);

			double end0 = coords.GetElementAsNumber(3);
			double end1 = coords.GetElementAsNumber(4);
			double end_rad = coords.GetElementAsNumber(5);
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

			double eq_a, last_mapped;

			eq_a = (start0 - end0) * (start0 - end0) + (start1 - end1) * (start1 - end1) - (start_rad - end_rad) * (start_rad - end_rad);

			int width = surface.Width;
			int height = surface.Height;

			PdfMatrix inverseCtm = new PdfMatrix(ctm);
			inverseCtm.Invert();

			bool startEnclosesEnd = false;
			if (start_rad > end_rad)
			{
				int centerDistance = (int)Math.Sqrt((start0 - end0) * (start0 - end0) + (start1 - end1) * (start1 - end1));
				if (centerDistance < start_rad - end_rad)
				{
					startEnclosesEnd = true;
				}
			}

			int[][] bitmap = surface.Bitmap;

			int alphaIndex = 3, redIndex = 2, greenIndex = 1, blueIndex = 0;
			int i;
			double[] t = new double[1];
			double[] color;
			byte[] colorTable = new byte[256 * 4];
			byte[] rgb = new byte[3];

			for (i = 0; i < versionMap; ++i)
			{
				t[0] = (t1 - t0) * i / (double)versionMap + t0;
				color = shading.CalculateColor(t);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);

				colorTable[4 * i + alphaIndex] = (byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double px = x;
					double py = y;
					inverseCtm.TransformPoint(ref px, ref py);

					double eq_b = -2 * ((px - start0) * (end0 - start0) + (py - start1) * (end1 - start1) + start_rad * (end_rad - start_rad));
					double eq_c = (px - start0) * (px - start0) + (py - start1) * (py - start1) - start_rad * start_rad;

					if (eq_a == 0)
					{
						last_mapped = -eq_c / eq_b;
					}
					else
					{
						double discriminant = eq_b * eq_b - 4 * eq_a * eq_c;

						if (discriminant < 0)
							continue;

						double sqrt_discriminant = Math.Sqrt(discriminant);
						double s0, s1;

						if (eq_a > 0)
						{
							s0 = (-eq_b - sqrt_discriminant) / (2 * eq_a);
							s1 = (-eq_b + sqrt_discriminant) / (2 * eq_a);
						}
						else
						{
							s1 = (-eq_b - sqrt_discriminant) / (2 * eq_a);
							s0 = (-eq_b + sqrt_discriminant) / (2 * eq_a);
						}
						if (startEnclosesEnd)
						{
							if (s0 < 0 && !shading.Extend[0])
								last_mapped = s1;
							else
								last_mapped = s0;
						}
						else
						{
							if (s1 > 1 && !shading.Extend[1])
								last_mapped = s0;
							else
								last_mapped = s1;
						}

						if (start_rad + last_mapped * (end_rad - start_rad) < 0)
							continue;
					}

					int srcIndex = (int)(last_mapped * 255);
					if (srcIndex < 0)
					{
						if (!shading.Extend[0]) continue;
						srcIndex = 0;
					}

					if (srcIndex >= versionMap)
					{
						if (!shading.Extend[1]) continue;
						srcIndex = 255;
					}

					Buffer.BlockCopy(colorTable, srcIndex * 4, bitmap[y], x * 4, 4);
				}
			}
		}

		internal static void HideDevice(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix ctm, int alpha, int renderingIntent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coords == null || coords.Length < 6)
			{
				return;
			}

			double start0 = coords.GetElementAsNumber(0);
			double start1 = coords.GetElementAsNumber(1);
			double start_rad = coords.GetElementAsNumber(2);

			double end0 = coords.GetElementAsNumber(3);
			double end1 = coords.GetElementAsNumber(4);
			double end_rad = coords.GetElementAsNumber(5);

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

			double eq_a, last_mapped;

			eq_a = (start0 - end0) * (start0 - end0) + (start1 - end1) * (start1 - end1) - (start_rad - end_rad) * (start_rad - end_rad);

			int width = surface.Width;
			int height = surface.Height;

			PdfMatrix inverseCtm = new PdfMatrix(ctm);
			inverseCtm.Invert();

			bool startEnclosesEnd = false;
			if (start_rad > end_rad)
			{
				int centerDistance = (int)Math.Sqrt((start0 - end0) * (start0 - end0) + (start1 - end1) * (start1 - end1));
				if (centerDistance < start_rad - end_rad)
				{
					startEnclosesEnd = true;
				}
			}

			int redIndex = 0, greenIndex = 1, blueIndex = 2, alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			int i;
			double[] t = new double[1];
			double[] color;
			byte[] colorTable = new byte[256 * 4];
			byte[] rgb = new byte[3];

			for (i = 0; i < versionMap; ++i)
			{
				t[0] = (t1 - t0) * i / (double)versionMap + t0;
				color = shading.CalculateColor(t);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);

				colorTable[4 * i + alphaIndex] = (byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double px = x;
					double py = y;
					inverseCtm.TransformPoint(ref px, ref py);

					double eq_b = -2 * ((px - start0) * (end0 - start0) + (py - start1) * (end1 - start1) + start_rad * (end_rad - start_rad));
					double eq_c = (px - start0) * (px - start0) + (py - start1) * (py - start1) - start_rad * start_rad;

					if (eq_a == 0)
					{
						last_mapped = -eq_c / eq_b;
					}
					else
					{
						double discriminant = eq_b * eq_b - 4 * eq_a * eq_c;

						if (discriminant < 0)
							continue;

						double sqrt_discriminant = Math.Sqrt(discriminant);
						double s0, s1;

						if (eq_a > 0)
						{
							s0 = (-eq_b - sqrt_discriminant) / (2 * eq_a);
							s1 = (-eq_b + sqrt_discriminant) / (2 * eq_a);
						}
						else
						{
							s1 = (-eq_b - sqrt_discriminant) / (2 * eq_a);
							s0 = (-eq_b + sqrt_discriminant) / (2 * eq_a);
						}
						if (startEnclosesEnd)
						{
							if (s0 < 0 && !shading.Extend[0])
								last_mapped = s1;
							else
								last_mapped = s0;
						}
						else
						{
							if (s1 > 1 && !shading.Extend[1])
								last_mapped = s0;
							else
								last_mapped = s1;
						}

						if (start_rad + last_mapped * (end_rad - start_rad) < 0)
							continue;
					}

					int srcIndex = (int)(last_mapped * 255);
					if (srcIndex < 0)
					{
						if (!shading.Extend[0]) continue;
						srcIndex = 0;
					}

					if (srcIndex >= versionMap)
					{
						if (!shading.Extend[1]) continue;
						srcIndex = 255;
					}

					Buffer.BlockCopy(colorTable, srcIndex * 4, bitmap[y], x * 4, 4);
				}
			}
		}

		internal static void FreeForm(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix ctm, int alpha, int renderingIntent)
		{
			SolutionScope meshReader = new SolutionScope();

			if (!meshReader.JoinImage(shading))
			{
				return;
			}

			PluginContext[] triangle;

			triangle = new PluginContext[] { new PluginContext(), new PluginContext(), new PluginContext() };

			while (!meshReader.ConnectOutline)
			{
				PluginContext vertex = new PluginContext();
				int edgeFlag = meshReader.OrderTemplate(vertex, ctm, renderingIntent);

				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; ++i)
						meshReader.OrderTemplate(triangle[i], ctm, renderingIntent);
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

		internal static void FreeForm(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix ctm, int alpha, int renderingIntent)
		{
			SolutionScope meshReader = new SolutionScope();

			if (!meshReader.JoinImage(shading))
			{
				return;
			}

			PluginContext[] triangle;

			triangle = new PluginContext[] { new PluginContext(), new PluginContext(), new PluginContext() };

			while (!meshReader.ConnectOutline)
			{
				PluginContext vertex = new PluginContext();
				int edgeFlag = meshReader.OrderTemplate(vertex, ctm, renderingIntent);

				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; ++i)
						meshReader.OrderTemplate(triangle[i], ctm, renderingIntent);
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

		internal static void TestDrive(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix ctm, int alpha, int renderingIntent)
		{
			int verticesPerRow;

			var verticesPerRowValue = shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			if (!(verticesPerRowValue >= 2 && verticesPerRowValue <= int.MaxValue / 2))
			{
				return;
			}

			verticesPerRow = (int)verticesPerRowValue;

			if (verticesPerRow < 2)
			{
				return;
			}

			SolutionScope meshReader = new SolutionScope();

			if (!meshReader.JoinImage(shading))
			{
				return;
			}

			PluginContext[] vertices = new PluginContext[verticesPerRow * 2];

			for (int i = 0; i < vertices.Length; ++i)
				vertices[i] = new PluginContext();
			if (!meshReader.EnableView(vertices, 0, verticesPerRow, ctm, renderingIntent))
			{
				return;
			}

			PluginContext[] triangle;
			int state, current, opposite, p;

			state = 0;

			while (true)
			{
				current = state * verticesPerRow;
				opposite = (1 - state) * verticesPerRow;

				if (!meshReader.EnableView(vertices, opposite, verticesPerRow, ctm, renderingIntent))
				{
					return;
				}

				triangle = new PluginContext[3];

				for (p = 1; p < verticesPerRow; ++p)
				{
					triangle[0] = vertices[current + p];
					triangle[1] = vertices[opposite + p - 1];
					triangle[2] = vertices[current + p - 1];

					FillTriangle(surface, alpha, triangle);

					triangle[2] = vertices[opposite + p];

					FillTriangle(surface, alpha, triangle);
				}
				state = 1 - state;
			}
		}

		internal static void TestDrive(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix ctm, int alpha, int renderingIntent)
		{
			int verticesPerRow;

			var verticesPerRowValue = shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			if (!(verticesPerRowValue >= 2 && verticesPerRowValue <= int.MaxValue / 2))
			{
				return;
			}

			verticesPerRow = (int)verticesPerRowValue;

			if (verticesPerRow < 2)
			{
				return;
			}

			SolutionScope meshReader = new SolutionScope();

			if (!meshReader.JoinImage(shading))
			{
				return;
			}

			PluginContext[] vertices = new PluginContext[verticesPerRow * 2];

			for (int i = 0; i < vertices.Length; ++i)
				vertices[i] = new PluginContext();
			if (!meshReader.EnableView(vertices, 0, verticesPerRow, ctm, renderingIntent))
			{
				return;
			}

			PluginContext[] triangle;
			int state, current, opposite, p;

			state = 0;

			while (true)
			{
				current = state * verticesPerRow;
				opposite = (1 - state) * verticesPerRow;

				if (!meshReader.EnableView(vertices, opposite, verticesPerRow, ctm, renderingIntent))
				{
					return;
				}

				triangle = new PluginContext[3];

				for (p = 1; p < verticesPerRow; ++p)
				{
					triangle[0] = vertices[current + p];
					triangle[1] = vertices[opposite + p - 1];
					triangle[2] = vertices[current + p - 1];

					FillTriangle(surface, alpha, triangle);

					triangle[2] = vertices[opposite + p];

					FillTriangle(surface, alpha, triangle);
				}
				state = 1 - state;
			}
		}

		private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, PluginContext[] vertices)
		{
			double l1, l2;
			l1 = vertices[0].uriLength;
			l2 = vertices[0].uriLength;

			for (int i = 1; i < 3; ++i)
			{
				if (l1 > vertices[i].uriLength)
					l1 = vertices[i].uriLength;

				if (l2 < vertices[i].uriLength)
					l2 = vertices[i].uriLength;
			}

			if (l1 == l2)
				return;

			int li, li_n, width, height;

			li = (int)Math.Floor(l1);
			li_n = (int)Math.Ceiling(l2);

			if (li < 0)
				li = 0;

			width = surface.Width;
			height = surface.Height;

			byte[] pixel = new byte[4];
			double[] crossX = new double[3],
						crossC0 = new double[3],
						crossC1 = new double[3],
						crossC2 = new double[3];
			int c0Index = 2, c1Index = 1, c2Index = 0, alphaIndex = 3;
			int[][] bitmap = surface.Bitmap;
			pixel[alphaIndex] = (byte)alpha;

			if (li_n >= height)
				li_n = height - 1;

			for (int y = li; y <= li_n; y++)
			{
				int crossings = 0;
				for (int i = 0; i < 3; ++i)
				{
					PluginContext edgeStart = vertices[i];
					PluginContext edgeEnd = vertices[(i + 1) % 3];

					if (IntersectEdge(y, edgeStart.versionMap, edgeStart.uriLength, edgeEnd.versionMap, edgeEnd.uriLength, ref crossX[crossings]))
					{
						crossC0[crossings] = edgeStart.rootVersion + (edgeEnd.rootVersion - edgeStart.rootVersion) * (y - edgeStart.uriLength) / (edgeEnd.uriLength - edgeStart.uriLength);
						crossC1[crossings] = edgeStart.dataList + (edgeEnd.dataList - edgeStart.dataList) * (y - edgeStart.uriLength) / (edgeEnd.uriLength - edgeStart.uriLength);
						crossC2[crossings] = edgeStart.captionInstance + (edgeEnd.captionInstance - edgeStart.captionInstance) * (y - edgeStart.uriLength) / (edgeEnd.uriLength - edgeStart.uriLength);
						++crossings;
					}
				}

				if (crossings != 2)
					continue;

				int cmpl, cmpr, cmll, cmlr;

				if (crossX[0] < crossX[1])
				{
					cmpl = (int)Math.Floor(crossX[0]);
					cmpr = (int)Math.Ceiling(crossX[1]);
					cmll = 0;
					cmlr = 1;
				}
				else
				{
					cmpl = (int)Math.Floor(crossX[1]);
					cmpr = (int)Math.Ceiling(crossX[0]);
					cmll = 1;
					cmlr = 0;
				}

				int tmpl, tmpr;

				tmpl = cmpl;
				tmpr = cmpr;

				if (tmpl < 0)
					tmpl = 0;
				if (tmpr > width)
					tmpr = width;

				double m0, m1, m2;
				m0 = (crossC0[cmlr] - crossC0[cmll]) / (cmpr - cmpl);
				m1 = (crossC1[cmlr] - crossC1[cmll]) / (cmpr - cmpl);
				m2 = (crossC2[cmlr] - crossC2[cmll]) / (cmpr - cmpl);

				double v0, v1, v2;
				v0 = crossC0[cmll] + (tmpl - cmpl) * m0;
				v1 = crossC1[cmll] + (tmpl - cmpl) * m1;
				v2 = crossC2[cmll] + (tmpl - cmpl) * m2;

				for (int x = tmpl; x < tmpr; x++)
				{
					v0 += m0;
					v1 += m1;
					v2 += m2;
					pixel[c0Index] = (byte)(v0 * 255 + 0.5);
					pixel[c1Index] = (byte)(v1 * 255 + 0.5);
					pixel[c2Index] = (byte)(v2 * 255 + 0.5);

					Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
				}
			}
		}

		private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, PluginContext[] vertices)
		{
			double l1, l2;
			l1 = vertices[0].uriLength;
			l2 = vertices[0].uriLength;

			for (int i = 1; i < 3; ++i)
			{
				if (l1 > vertices[i].uriLength)
					l1 = vertices[i].uriLength;

				if (l2 < vertices[i].uriLength)
					l2 = vertices[i].uriLength;
			}

			if (l1 == l2)
				return;

			int li, li_n, width, alphaIndex;

			li = (int)Math.Floor(l1);
			li_n = (int)Math.Ceiling(l2);

			if (li < 0)
				li = 0;
			width = surface.Width;
			int height = surface.Height;

			byte[] pixel = new byte[4];
			double[] crossX = new double[3],
						crossC0 = new double[3],
						crossC1 = new double[3],
						crossC2 = new double[3];
			int c0Index, c1Index, c2Index;
			c0Index = 0;
			c1Index = 1;
			c2Index = 2;
			alphaIndex = 3;

			byte[][] bitmap;
			bitmap = surface.Bitmap;
			pixel[alphaIndex] = (byte)alpha;

			if (li_n >= height)
				li_n = height - 1;

			for (int y = li; y <= li_n; y++)
			{
				int crossings = 0;
				for (int i = 0; i < 3; ++i)
				{
					PluginContext edgeStart = vertices[i];
					PluginContext edgeEnd = vertices[(i + 1) % 3];

					if (IntersectEdge(y, edgeStart.versionMap, edgeStart.uriLength, edgeEnd.versionMap, edgeEnd.uriLength, ref crossX[crossings]))
					{
						crossC0[crossings] = edgeStart.rootVersion + (edgeEnd.rootVersion - edgeStart.rootVersion) * (y - edgeStart.uriLength) / (edgeEnd.uriLength - edgeStart.uriLength);
						crossC1[crossings] = edgeStart.dataList + (edgeEnd.dataList - edgeStart.dataList) * (y - edgeStart.uriLength) / (edgeEnd.uriLength - edgeStart.uriLength);
						crossC2[crossings] = edgeStart.captionInstance + (edgeEnd.captionInstance - edgeStart.captionInstance) * (y - edgeStart.uriLength) / (edgeEnd.uriLength - edgeStart.uriLength);
						++crossings;
					}
				}

				if (crossings != 2)
					continue;

				int cmpl, cmpr, cmll, cmlr;

				if (crossX[0] < crossX[1])
				{
					cmpl = (int)Math.Floor(crossX[0]);
					cmpr = (int)Math.Ceiling(crossX[1]);
					cmll = 0;
					cmlr = 1;
				}
				else
				{
					cmpl = (int)Math.Floor(crossX[1]);
					cmpr = (int)Math.Ceiling(crossX[0]);
					cmll = 1;
					cmlr = 0;
				}

				int tmpl, tmpr;

				tmpl = cmpl;
				tmpr = cmpr;

				if (tmpl < 0)
					tmpl = 0;
				if (tmpr > width)
					tmpr = width;

				double m0, m1, m2;
				m0 = (crossC0[cmlr] - crossC0[cmll]) / (cmpr - cmpl);
				m1 = (crossC1[cmlr] - crossC1[cmll]) / (cmpr - cmpl);
				m2 = (crossC2[cmlr] - crossC2[cmll]) / (cmpr - cmpl);

				double v0, v1, v2;
				v0 = crossC0[cmll] + (tmpl - cmpl) * m0;
				v1 = crossC1[cmll] + (tmpl - cmpl) * m1;
				v2 = crossC2[cmll] + (tmpl - cmpl) * m2;

				for (int x = tmpl; x < tmpr; x++)
				{
					v0 += m0;
					v1 += m1;
					v2 += m2;
					pixel[c0Index] = (byte)(v0 * 255 + 0.5);
					pixel[c1Index] = (byte)(v1 * 255 + 0.5);
					pixel[c2Index] = (byte)(v2 * 255 + 0.5);

					Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
				}
			}
		}
		
		internal static void ExitQueue(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix ctm, int alpha, int renderingIntent)
		{
			PdfMatrix ctmRevPatternMtxInverted = GetShadingInverseMatrix(shading, ctm);

			if (ctmRevPatternMtxInverted == null)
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
			byte[] rgb = new byte[4];
			rgb[3] = (byte)alpha;

			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			if (intSurface != null)
			{
				int[] bitmap = intSurface.Bitmap;

				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						double px = x;
						double py = y;
						ctmRevPatternMtxInverted.TransformPoint(ref px, ref py);

						if (px < xMin || px > xMax || py < yMin || py > yMax)
							continue;

						point[0] = px;
						point[1] = py;

						color = shading.CalculateColor(point);

						shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
						bitmap[y * width + x] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
					}
				}
				return;
			}

			PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
			if (byteSurface != null)
			{
				byte[] bitmap = byteSurface.Bitmap;

				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						double px = x;
						double py = y;

						ctmRevPatternMtxInverted.TransformPoint(ref px, ref py);

						if (px < xMin || px > xMax || py < yMin || py > yMax)
							continue;

						point[0] = px;
						point[1] = py;

						color = shading.CalculateColor(point);

						shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
						Buffer.BlockCopy(rgb, 0, bitmap, (y * width + x)*4, 4);
					}
				}
			}
		}
		internal static void RegisterWindow(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix ctm, int alpha, int renderingIntent)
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

			double pos_x = x1 - x0;
			double pos_y = y1 - y0;
			double ac = pos_x * pos_x + pos_y * pos_y;
			PdfMatrix inverseCtm = new PdfMatrix(ctm);
			inverseCtm.Invert();

			Array bitmap = null;
			int redIndex = 0, greenIndex = 0, blueIndex = 0, alphaIndex = 0;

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
				int i;
				double[] t = new double[1];
				double[] color;
				byte[] colorTable = new byte[256 * 4];
				byte[] rgb = new byte[3];

				for (i = 0; i < versionMap; ++i)
				{
					t[0] = (t1 - t0) * i / (double)versionMap + t0;
					color = shading.CalculateColor(t);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
					colorTable[4 * i + alphaIndex] = (byte)alpha;
					colorTable[4 * i + redIndex] = rgb[0];
					colorTable[4 * i + greenIndex] = rgb[1];
					colorTable[4 * i + blueIndex] = rgb[2];
				}

				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						double px = x;
						double py = y;
						inverseCtm.TransformPoint(ref px, ref py);

						int srcIndex = (int)(((px - x0) * pos_x + (py - y0) * pos_y) / ac * 255.0);

						if (srcIndex < 0)
						{
							if (!shading.Extend[0]) continue;
							srcIndex = 0;
						}
						else if (srcIndex >= versionMap)
						{
							if (!shading.Extend[1]) continue;
							srcIndex = 255;
						}
						Buffer.BlockCopy(colorTable, srcIndex * 4, bitmap, (y * width + x) * 4, 4);
					}
				}
			}
		}

		internal static void HideDevice(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix ctm, int alpha, int renderingIntent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coords == null || coords.Length < 6)
			{
				return;
			}

			double start0 = coords.GetElementAsNumber(0);
			double start1 = coords.GetElementAsNumber(1);
			double start_rad = coords.GetElementAsNumber(2);

			double end0 = coords.GetElementAsNumber(3);
			double end1 = coords.GetElementAsNumber(4);
			double end_rad = coords.GetElementAsNumber(5);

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

			double eq_a, last_mapped;

			eq_a = (start0 - end0) * (start0 - end0) + (start1 - end1) * (start1 - end1) - (start_rad - end_rad) * (start_rad - end_rad);

			int width = surface.Width;
			int height = surface.Height;

			PdfMatrix inverseCtm = new PdfMatrix(ctm);
			inverseCtm.Invert();

			bool startEnclosesEnd = false;
			if (start_rad > end_rad)
			{
				int centerDistance = (int)Math.Sqrt((start0 - end0) * (start0 - end0) + (start1 - end1) * (start1 - end1));
				if (centerDistance < start_rad - end_rad)
				{
					startEnclosesEnd = true;
				}
			}

			Array bitmap = null;
			int blueIndex = 0, redIndex = 0, greenIndex = 0, alphaIndex = 0;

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
				int i;
				double[] t = new double[1];
				double[] color;
				byte[] colorTable = new byte[256 * 4];
				byte[] rgb = new byte[3];

				for (i = 0; i < versionMap; ++i)
				{
					t[0] = (t1 - t0) * i / (double)versionMap + t0;
					color = shading.CalculateColor(t);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);

					colorTable[4 * i + alphaIndex] = (byte)alpha;
					colorTable[4 * i + redIndex] = rgb[0];
					colorTable[4 * i + greenIndex] = rgb[1];
					colorTable[4 * i + blueIndex] = rgb[2];
				}

				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						double px = x;
						double py = y;
						inverseCtm.TransformPoint(ref px, ref py);

						double eq_b = -2 * ((px - start0) * (end0 - start0) + (py - start1) * (end1 - start1) + start_rad * (end_rad - start_rad));
						double eq_c = (px - start0) * (px - start0) + (py - start1) * (py - start1) - start_rad * start_rad;

						if (eq_a == 0)
						{
							last_mapped = -eq_c / eq_b;
						}
						else
						{
							double discriminant = eq_b * eq_b - 4 * eq_a * eq_c;

							if (discriminant < 0)
								continue;

							double sqrt_discriminant = Math.Sqrt(discriminant);
							double s0, s1;

							if (eq_a > 0)
							{
								s0 = (-eq_b - sqrt_discriminant) / (2 * eq_a);
								s1 = (-eq_b + sqrt_discriminant) / (2 * eq_a);
							}
							else
							{
								s1 = (-eq_b - sqrt_discriminant) / (2 * eq_a);
								s0 = (-eq_b + sqrt_discriminant) / (2 * eq_a);
							}
							if (startEnclosesEnd)
							{
								if (s0 < 0 && !shading.Extend[0])
									last_mapped = s1;
								else
									last_mapped = s0;
							}
							else
							{
								if (s1 > 1 && !shading.Extend[1])
									last_mapped = s0;
								else
									last_mapped = s1;
							}

							if (start_rad + last_mapped * (end_rad - start_rad) < 0)
								continue;
						}

						int srcIndex = (int)(last_mapped * 255);
						if (srcIndex < 0)
						{
							if (!shading.Extend[0]) continue;
							srcIndex = 0;
						}

						if (srcIndex >= versionMap)
						{
							if (!shading.Extend[1]) continue;
							srcIndex = 255;
						}

						Buffer.BlockCopy(colorTable, srcIndex * 4, bitmap, (y * width + x) * 4, 4);
					}
				}
			}
		}
		internal static void FreeForm(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix ctm, int alpha, int renderingIntent)
		{
			SolutionScope meshReader = new SolutionScope();

			if (!meshReader.JoinImage(shading))
			{
				return;
			}

			PluginContext[] triangle;

			triangle = new PluginContext[] { new PluginContext(), new PluginContext(), new PluginContext() };

			while (!meshReader.ConnectOutline)
			{
				PluginContext vertex = new PluginContext();
				int edgeFlag = meshReader.OrderTemplate(vertex, ctm, renderingIntent);

				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; ++i)
						meshReader.OrderTemplate(triangle[i], ctm, renderingIntent);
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

		internal static void TestDrive(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix ctm, int alpha, int renderingIntent)
		{
			int verticesPerRow;

			var verticesPerRowValue = shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			if (!(verticesPerRowValue >= 2 && verticesPerRowValue <= int.MaxValue / 2))
			{
				return;
			}

			verticesPerRow = (int)verticesPerRowValue;

			if (verticesPerRow < 2)
			{
				return;
			}

			SolutionScope meshReader = new SolutionScope();

			if (!meshReader.JoinImage(shading))
			{
				return;
			}

			PluginContext[] vertices = new PluginContext[verticesPerRow * 2];

			for (int i = 0; i < vertices.Length; ++i)
				vertices[i] = new PluginContext();
			if (!meshReader.EnableView(vertices, 0, verticesPerRow, ctm, renderingIntent))
			{
				return;
			}

			PluginContext[] triangle;
			int state, current, opposite, p;

			state = 0;

			while (true)
			{
				current = state * verticesPerRow;
				opposite = (1 - state) * verticesPerRow;

				if (!meshReader.EnableView(vertices, opposite, verticesPerRow, ctm, renderingIntent))
				{
					return;
				}

				triangle = new PluginContext[3];

				for (p = 1; p < verticesPerRow; ++p)
				{
					triangle[0] = vertices[current + p];
					triangle[1] = vertices[opposite + p - 1];
					triangle[2] = vertices[current + p - 1];

					FillTriangle(surface, alpha, triangle);

					triangle[2] = vertices[opposite + p];

					FillTriangle(surface, alpha, triangle);
				}
				state = 1 - state;
			}
		}

		private static void FillTriangle(PdfRenderingSurface surface, int alpha, PluginContext[] vertices)
		{
			double l1, l2;
			l1 = vertices[0].uriLength;
			l2 = vertices[0].uriLength;

			for (int i = 1; i < 3; ++i)
			{
				if (l1 > vertices[i].uriLength)
					l1 = vertices[i].uriLength;

				if (l2 < vertices[i].uriLength)
					l2 = vertices[i].uriLength;
			}

			if (l1 == l2)
				return;

			int li, li_n, width, height, alphaIndex;

			li = (int)Math.Floor(l1);
			li_n = (int)Math.Ceiling(l2);

			if (li < 0)
				li = 0;
			width = surface.Width;
			height = surface.Height;

			byte[] pixel = new byte[4];
			double[] crossX = new double[3],
						crossC0 = new double[3],
						crossC1 = new double[3],
						crossC2 = new double[3];
			Array bitmap = null;
			int c0Index = 0, c1Index = 0, c2Index = 0;
			alphaIndex = 0;

			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			if (intSurface != null)
			{
				bitmap = intSurface.Bitmap;
				alphaIndex = 3;
				c0Index = 2;
				c1Index = 1;
				c2Index = 0;
			}
			else
			{
				PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
				if (byteSurface != null)
				{
					c0Index = 0;
					c1Index = 1;
					c2Index = 2;
					alphaIndex = 3;
					bitmap = byteSurface.Bitmap;
				}
			}

			pixel[alphaIndex] = (byte)alpha;

			if (li_n >= height)
				li_n = height - 1;

			for (int y = li; y <= li_n; y++)
			{
				int crossings = 0;
				for (int i = 0; i < 3; ++i)
				{
					PluginContext edgeStart = vertices[i];
					PluginContext edgeEnd = vertices[(i + 1) % 3];

					if (IntersectEdge(y, edgeStart.versionMap, edgeStart.uriLength, edgeEnd.versionMap, edgeEnd.uriLength, ref crossX[crossings]))
					{
						crossC0[crossings] = edgeStart.rootVersion + (edgeEnd.rootVersion - edgeStart.rootVersion) * (y - edgeStart.uriLength) / (edgeEnd.uriLength - edgeStart.uriLength);
						crossC1[crossings] = edgeStart.dataList + (edgeEnd.dataList - edgeStart.dataList) * (y - edgeStart.uriLength) / (edgeEnd.uriLength - edgeStart.uriLength);
						crossC2[crossings] = edgeStart.captionInstance + (edgeEnd.captionInstance - edgeStart.captionInstance) * (y - edgeStart.uriLength) / (edgeEnd.uriLength - edgeStart.uriLength);
						++crossings;
					}
				}

				if (crossings != 2)
					continue;

				int cmpl, cmpr, cmll, cmlr;

				if (crossX[0] < crossX[1])
				{
					cmpl = (int)Math.Floor(crossX[0]);
					cmpr = (int)Math.Ceiling(crossX[1]);
					cmll = 0;
					cmlr = 1;
				}
				else
				{
					cmpl = (int)Math.Floor(crossX[1]);
					cmpr = (int)Math.Ceiling(crossX[0]);
					cmll = 1;
					cmlr = 0;
				}

				int tmpl, tmpr;

				tmpl = cmpl;
				tmpr = cmpr;

				if (tmpl < 0)
					tmpl = 0;
				if (tmpr > width)
					tmpr = width;

				double m0, m1, m2;
				m0 = (crossC0[cmlr] - crossC0[cmll]) / (cmpr - cmpl);
				m1 = (crossC1[cmlr] - crossC1[cmll]) / (cmpr - cmpl);
				m2 = (crossC2[cmlr] - crossC2[cmll]) / (cmpr - cmpl);

				double v0, v1, v2;
				v0 = crossC0[cmll] + (tmpl - cmpl) * m0;
				v1 = crossC1[cmll] + (tmpl - cmpl) * m1;
				v2 = crossC2[cmll] + (tmpl - cmpl) * m2;

				for (int x = tmpl; x < tmpr; x++)
				{
					v0 += m0;
					v1 += m1;
					v2 += m2;
					pixel[c0Index] = (byte)(v0 * 255 + 0.5);
					pixel[c1Index] = (byte)(v1 * 255 + 0.5);
					pixel[c2Index] = (byte)(v2 * 255 + 0.5);

					Buffer.BlockCopy(pixel, 0, bitmap, (y * width + x) * 4, 4);
				}
			}
		}
	}
}
