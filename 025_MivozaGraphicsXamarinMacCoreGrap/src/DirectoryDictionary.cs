using System;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	internal class DirectoryDictionary
	{
		internal const int FUNC_TYPE4_SAMPLEING = 256;

		public DirectoryDictionary
		(
		)
		{
		}

		static PdfMatrix ReverseTransformationMatrix
		(
			GraphicShading graphicShading,
			PdfMatrix ctm
		)
		{
			PdfMatrix matrix = new PdfMatrix();

			PdfCosArray array = graphicShading.CosShading[PdfNames.Matrix] as PdfCosArray;
			if (array != null)
			{
				matrix = new PdfMatrix(array.GetElementAsNumber(0),
										array.GetElementAsNumber(1),
										array.GetElementAsNumber(2),
										array.GetElementAsNumber(3),
										array.GetElementAsNumber(4),
										array.GetElementAsNumber(5));
			}

			PdfMatrix reversedCtm = new PdfMatrix(ctm);
			reversedCtm.Invert();

			PdfMatrix reversedMatrix = new PdfMatrix(matrix);
			reversedMatrix.Invert();

			reversedCtm.Multiply(reversedMatrix, true);

			return reversedCtm;
		}

		static int VerticesPerRow
		(
			GraphicShading graphicShading
		)
		{
			double perRow = graphicShading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (double.IsNaN(perRow) || perRow < 2 || perRow > int.MaxValue / 2)
				return 0;

			return (int) perRow;
		}

		static bool AbsolutePositionOnAxis
		(
			int y,
			double x0,
			double y0,
			double x1,
			double y1,
			ref double pos
		)
		{
			if (y0 == y1)
				return false;

			if (y0 < y1)
			{
				if (y < y0 || y >= y1)
					return false;
			}
			else
			{
				if (y < y1 || y >= y0)
					return false;
			}

			pos = x0 + (x1 - x0) * (y - y0) / (y1 - y0);

			return true;
		}

		internal static void RenderAxialShading
		(
			GraphicShading graphicShading,
			PdfStripRenderingSurface<int> renderingSurface,
			PdfMatrix ctm,
			int opacity,
			int smaskType
		)
		{
			PdfMatrix rMatrix = ReverseTransformationMatrix(graphicShading, ctm);
			if (rMatrix == null)
				return;

			PdfCosArray domain = graphicShading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			if (domain.Length < 4)
				return;

			double x, y;

			double xMin = domain.GetElementAsNumber(0);
			double xMax = domain.GetElementAsNumber(1);

			double yMin = domain.GetElementAsNumber(2);
			double yMax = domain.GetElementAsNumber(3);

			int width = renderingSurface.Width;
			int height = renderingSurface.Height;

			double[] points = new double[2];
			double[] color;

			byte[] buf = new byte[4];
			buf[3] = (byte)opacity;
            
			int[][] bitmap = renderingSurface.Bitmap;

			for (int i = 0; i < height; i++)
			{
				for (int j = 0; j < width; j++)
				{
					x = j;
					y = i;
					rMatrix.TransformPoint(ref x, ref y);

					if (x < xMin || x > xMax)
						continue;

					if (y < yMin || y > yMax)
						continue;

					points[0] = x;
					points[1] = y;
					color = graphicShading.CalculateColor(points);
					graphicShading.ColorSpace.ConvertToRgb(color, 0, buf, 0, smaskType);
					bitmap[i][j] = ((opacity << 24) + (buf[0] << 16) + (buf[1] << 8) + buf[2]);
				}
			}
		} //RenderAxialShading

		internal static void RenderAxialShading
		(
			GraphicShading graphicShading,
			PdfStripRenderingSurface<byte> renderingSurface,
			PdfMatrix ctm,
			int opacity,
			int smaskType
		)
		{
			PdfMatrix rMatrix = ReverseTransformationMatrix(graphicShading, ctm);
			if (rMatrix == null)
				return;

			PdfCosArray domain = graphicShading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			if (domain.Length < 4)
				return;

			double x, y;

			double xMin = domain.GetElementAsNumber(0);
			double xMax = domain.GetElementAsNumber(1);

			double yMin = domain.GetElementAsNumber(2);
			double yMax = domain.GetElementAsNumber(3);

			int width = renderingSurface.Width;
			int height = renderingSurface.Height;

			double[] points = new double[2];
			double[] color;

			byte[] buf = new byte[4];
			buf[3] = (byte)opacity;
            
			byte[][] bitmap = renderingSurface.Bitmap;

			for (int i = 0; i < height; i++)
			{
				for (int j = 0; j < width; j++)
				{
					x = j;
					y = i;
					rMatrix.TransformPoint(ref x, ref y);

					if (x < xMin || x > xMax)
						continue;

					if (y < yMin || y > yMax)
						continue;

					points[0] = x;
					points[1] = y;
					color = graphicShading.CalculateColor(points);
					graphicShading.ColorSpace.ConvertToRgb(color, 0, buf, 0, smaskType);
					Buffer.BlockCopy(buf, 0, bitmap[i], 4 * j, 4);
				}
			}
		} //RenderAxialShading

		internal static void RenderAxialShading2
		(
			GraphicShading graphicShading,
			PdfStripRenderingSurface<int> renderingSurface,
			PdfMatrix ctm,
			int opacity,
			int smaskType
		)
		{
			PdfCosArray coords = graphicShading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 4)
				return;

			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);

			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);

			double t0 = 0.0, t1 = 1.0;
			PdfCosArray domain = graphicShading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{

					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}

			int width = renderingSurface.Width;
			int height = renderingSurface.Height;

			double lineX = x1 - x0;
			double lineY = y1 - y0;
			double d = lineX * lineX + lineY * lineY;

			PdfMatrix rMatrix = new PdfMatrix(ctm);
			rMatrix.Invert();

			int[][] bitmap = renderingSurface.Bitmap;

			const int curIdx = 2;
			const int nextIdx = 1;
			const int colorIdx = 3;

			double[] input = new double[1];
			double[] color;

			byte[] colorTable = new byte[1024];
			byte[] outBuf = new byte[3];
			for (int i = 0; i < FUNC_TYPE4_SAMPLEING; i++)
			{
				input[0] = (t1 - t0) * i / (double) FUNC_TYPE4_SAMPLEING + t0;
				color = graphicShading.CalculateColor(input);
				graphicShading.ColorSpace.ConvertToRgb(color, 0, outBuf, 0, smaskType);
				colorTable[4 * i + colorIdx] = (byte)opacity;
				colorTable[4 * i + curIdx] = outBuf[0];
				colorTable[4 * i + nextIdx] = outBuf[1];
				colorTable[4 * i + 0] = outBuf[2];
			}

			for (int i = 0; i < height; i++)
			{
				for (int j = 0; j < width; j++)
				{
					double x = j;
					double y = i;
					rMatrix.TransformPoint(ref x, ref y);
					int s = (int)((((x - x0) * lineX + (y - y0) * lineY) / d) * 255);

					if (s < 0)
					{
						if (!graphicShading.Extend[0])
							continue;

						s = 0;
					}
					else if (s >= FUNC_TYPE4_SAMPLEING)
					{
						if (!graphicShading.Extend[1])
							continue;

						s = FUNC_TYPE4_SAMPLEING - 1;
					}

					Buffer.BlockCopy(colorTable, s * 4, bitmap[i], j * 4, 4);
				}
			}
		} //RenderAxialShading2

		internal static void RenderAxialShading2
		(
			GraphicShading graphicShading,
			PdfStripRenderingSurface<byte> renderingSurface,
			PdfMatrix ctm,
			int opacity,
			int smaskType
		)
		{
			PdfCosArray coords = graphicShading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 4)
				return;

			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);

			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);

			double t0 = 0.0, t1 = 1.0;
			PdfCosArray domain = graphicShading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}

			int width = renderingSurface.Width;
			int height = renderingSurface.Height;

			double lineX = x1 - x0;
			double lineY = y1 - y0;
			double d = lineX * lineX + lineY * lineY;

			PdfMatrix rMatrix = new PdfMatrix(ctm);
			rMatrix.Invert();

			const int curIdx = 0;
			const int nextIdx = 1;
			const int colorIdx = 3;

			byte[][] bitmap = renderingSurface.Bitmap;

			double[] input = new double[1];
			double[] color;

			byte[] colorTable = new byte[1024];
			byte[] outBuf = new byte[3];
			for (int i = 0; i < FUNC_TYPE4_SAMPLEING; i++)
			{
				input[0] = (t1 - t0) * i / (double) FUNC_TYPE4_SAMPLEING + t0;
				color = graphicShading.CalculateColor(input);
				graphicShading.ColorSpace.ConvertToRgb(color, 0, outBuf, 0, smaskType);
				colorTable[4 * i + colorIdx] = (byte)opacity;
				colorTable[4 * i + curIdx] = outBuf[0];
				colorTable[4 * i + nextIdx] = outBuf[1];
				colorTable[4 * i + colorIdx - 1] = outBuf[2];
			}

			for (int i = 0; i < height; i++)
			{
				for (int j = 0; j < width; j++)
				{
					double x = j;
					double y = i;
					rMatrix.TransformPoint(ref x, ref y);
					int s = (int)((((x - x0) * lineX + (y - y0) * lineY) / d) * 255);

					if (s < 0)
					{
						if (!graphicShading.Extend[0])
							continue;

						s = 0;
					}
					else if (s >= FUNC_TYPE4_SAMPLEING)
					{
						if (!graphicShading.Extend[1])
							continue;

						s = FUNC_TYPE4_SAMPLEING - 1;
					}

					Buffer.BlockCopy(colorTable, s * 4, bitmap[i], j * 4, 4);
				}
			}
		} //RenderAxialShading2

		internal static void RenderRadialShading
		(
			GraphicShading graphicShading,
			PdfStripRenderingSurface<int> renderingSurface,
			PdfMatrix ctm,
			int opacity,
			int smaskType
		)
		{
			PdfCosArray coords = graphicShading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 6)
				return;

			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);

			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);

			double t0 = 0.0, t1 = 1.0;
			PdfCosArray domain = graphicShading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{

					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}

			double k = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

			int width = renderingSurface.Width;
			int height = renderingSurface.Height;

			PdfMatrix rMatrix = new PdfMatrix(ctm);
			rMatrix.Invert();

			bool returnMaxValueForT = false;
			if (r0 > r1)
			{
				if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < (r0 - r1))
				{
					returnMaxValueForT = true;
				}
			}

			const int curIdx = 2;
			const int nxtIdx = 1;
			const int stpIdx = 0;
			const int colorIdx = 3;

			int[][] bitmap = renderingSurface.Bitmap;

			double[] input = new double[1];
			double[] c;

			byte[] colorTable = new byte[1024];
			byte[] colorTable2 = new byte[3];
			for (int i = 0; i < FUNC_TYPE4_SAMPLEING; i++)
			{
				input[0] = (t1 - t0) * i / (double) FUNC_TYPE4_SAMPLEING + t0;
				c = graphicShading.CalculateColor(input);
				graphicShading.ColorSpace.ConvertToRgb(c, 0, colorTable2, 0, smaskType);
				colorTable[4 * i + colorIdx] = (byte)opacity;
				colorTable[4 * i + curIdx] = colorTable2[0];
				colorTable[4 * i + nxtIdx] = colorTable2[1];
				colorTable[4 * i + stpIdx] = colorTable2[2];
			}

			for (int i = 0; i < height; i++)
			{
				for (int j = 0; j < width; j++)
				{
					double x = j;
					double y = i;
					rMatrix.TransformPoint(ref x, ref y);

					double b = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					double c2 = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

					double s;

					if (k == 0)
					{
						s = -c2 / b;
					}
					else
					{
						double v = b * b - 4 * k * c2;

						if (v < 0)
							continue;

						double sqrtVal = Math.Sqrt(v);

						double st0;
						double st1;

						if (k > 0)
						{
							st0 = (-b - sqrtVal) / (2 * k);
							st1 = (-b + sqrtVal) / (2 * k);
						}
						else
						{
							st1 = (-b - sqrtVal) / (2 * k);
							st0 = (-b + sqrtVal) / (2 * k);
						}

						if (returnMaxValueForT)
						{
							if (st0 >= 0.0 || graphicShading.Extend[0])
								s = st0;
							else
								s = st1;
						}
						else
						{
							if (st1 <= 1.0 || graphicShading.Extend[1])
								s = st1;
							else
								s = st0;
						}

						if (r0 + s * (r1 - r0) < 0)
							continue;
					}

					int f = (int) (s * 255);
		    
					if (f < 0)
					{
						if (!graphicShading.Extend[0])
							continue;

						f = 0;
					}

					if (f >= FUNC_TYPE4_SAMPLEING)
					{
						if (!graphicShading.Extend[1])
							continue;

						f = FUNC_TYPE4_SAMPLEING - 1;
					}

					Buffer.BlockCopy(colorTable, f * 4, bitmap[i], j * 4, 4);
				}
			}
		} //RenderRadialShading

		internal static void RenderRadialShading
		(
			GraphicShading graphicShading,
			PdfStripRenderingSurface<byte> renderingSurface,
			PdfMatrix ctm,
			int opacity,
			int smaskType
		)
		{
			PdfCosArray coords = graphicShading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 6)
				return;

			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);

			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);

			double t0 = 0.0, t1 = 1.0;
			PdfCosArray domain = graphicShading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{

					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}

			double k = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

			int width = renderingSurface.Width;
			int height = renderingSurface.Height;

			PdfMatrix rMatrix = new PdfMatrix(ctm);
			rMatrix.Invert();

			bool returnMaxValueForT = false;
			if (r0 > r1)
			{
				if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < (r0 - r1))
				{
					returnMaxValueForT = true;
				}
			}

			const int curIdx = 0;
			const int nxtIdx = 1;
			const int stpIdx = 2;
			const int colorIdx = 3;

			byte[][] bitmap = renderingSurface.Bitmap;

			double[] input = new double[1];
			double[] c;

			byte[] colorTable = new byte[1024];
			byte[] colorTable2 = new byte[3];
			for (int i = 0; i < FUNC_TYPE4_SAMPLEING; i++)
			{
				input[0] = (t1 - t0) * i / (double) FUNC_TYPE4_SAMPLEING + t0;
				c = graphicShading.CalculateColor(input);
				graphicShading.ColorSpace.ConvertToRgb(c, 0, colorTable2, 0, smaskType);
				colorTable[4 * i + colorIdx] = (byte)opacity;
				colorTable[4 * i + curIdx] = colorTable2[0];
				colorTable[4 * i + nxtIdx] = colorTable2[1];
				colorTable[4 * i + stpIdx] = colorTable2[2];
			}

			for (int i = 0; i < height; i++)
			{
				for (int j = 0; j < width; j++)
				{
					double x = j;
					double y = i;
					rMatrix.TransformPoint(ref x, ref y);

					double b = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					double c2 = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

					double s;

					if (k == 0)
					{
						s = -c2 / b;
					}
					else
					{
						double v = b * b - 4 * k * c2;

						if (v < 0)
							continue;

						double sqrtVal = Math.Sqrt(v);

						double st0;
						double st1;

						if (k > 0)
						{
							st0 = (-b - sqrtVal) / (2 * k);
							st1 = (-b + sqrtVal) / (2 * k);
						}
						else
						{
							st1 = (-b - sqrtVal) / (2 * k);
							st0 = (-b + sqrtVal) / (2 * k);
						}

						if (returnMaxValueForT)
						{
							if (st0 >= 0.0 || graphicShading.Extend[0])
								s = st0;
							else
								s = st1;
						}
						else
						{
							if (st1 <= 1.0 || graphicShading.Extend[1])
								s = st1;
							else
								s = st0;
						}

						if (r0 + s * (r1 - r0) < 0)
							continue;
					}

					int f = (int) (s * 255);
		    
					if (f < 0)
					{
						if (!graphicShading.Extend[0])
							continue;

						f = 0;
					}

					if (f >= FUNC_TYPE4_SAMPLEING)
					{
						if (!graphicShading.Extend[1])
							continue;

						f = FUNC_TYPE4_SAMPLEING - 1;
					}

					Buffer.BlockCopy(colorTable, f * 4, bitmap[i], j * 4, 4);
				}
			}
		} //RenderRadialShading

		internal static void RenderFunctionBasedShading
		(
			GraphicShading graphicShading,
			PdfStripRenderingSurface<int> renderingSurface,
			PdfMatrix ctm,
			int opacity,
			int smaskType
		)
		{
			OptionsCollection options = new OptionsCollection();
			if (!options.SetImage(graphicShading))
				return;

			DrawObject[] vertices = { new DrawObject(),
									new DrawObject(),
									new DrawObject() };

			while (!options.EndOfStream)
			{
				DrawObject vertex1 = new DrawObject();
				int ret = options.GetTriangles(vertex1, ctm, smaskType);

				if (ret == 0)
				{
					vertices[0] = vertex1;
					for (int i = 1; i < 3; i++)
					{
						options.GetTriangles(vertices[i], ctm, smaskType);
					}
				}
				else
				{
					if (ret == 1)
						vertices[0] = vertices[1];

					vertices[1] = vertices[2];
					vertices[2] = vertex1;
				}

				FillBitmap(renderingSurface, opacity, vertices);
			}
		} //RenderFunctionBasedShading

		internal static void RenderFunctionBasedShading
		(
			GraphicShading graphicShading,
			PdfStripRenderingSurface<byte> renderingSurface,
			PdfMatrix ctm,
			int opacity,
			int smaskType
		)
		{
			OptionsCollection options = new OptionsCollection();
			if (!options.SetImage(graphicShading))
				return;

			DrawObject[] vertices = { new DrawObject(),
									new DrawObject(),
									new DrawObject() };

			while (!options.EndOfStream)
			{
				DrawObject vertex1 = new DrawObject();
				int ret = options.GetTriangles(vertex1, ctm, smaskType);

				if (ret == 0)
				{
					vertices[0] = vertex1;
					for (int i = 1; i < 3; i++)
					{
						options.GetTriangles(vertices[i], ctm, smaskType);
					}
				}
				else
				{
					if (ret == 1)
						vertices[0] = vertices[1];

					vertices[1] = vertices[2];
					vertices[2] = vertex1;
				}

				FillBitmap(renderingSurface, opacity, vertices);
			}
		} //RenderFunctionBasedShading

		internal static void RenderLatticeFormTriangleShading
		(
			GraphicShading graphicShading,
			PdfStripRenderingSurface<int> renderingSurface,
			PdfMatrix ctm,
			int opacity,
			int smaskType
		)
		{
			int length = VerticesPerRow(graphicShading);
			if (length < 2)
				return;

			OptionsCollection options = new OptionsCollection();
			if (!options.SetImage(graphicShading))
				return;

			DrawObject[] vertices = new DrawObject[length * 2];
			for (int i = 0; i < vertices.Length; i++)
			{
				vertices[i] = new DrawObject();
			}

			if (!options.GetVertices(vertices, 0, length, ctm, smaskType))
				return;

			int pre = 0;
			while (true)
			{
				int cur = pre * length;
				int next = (1 - pre) * length;

				if (!options.GetVertices(vertices, next, length, ctm, smaskType))
					return;

				DrawObject[] triangles = new DrawObject[3];
				for (int i = 1; i < length; i++)
				{
					triangles[0] = vertices[cur + i];
					triangles[1] = vertices[next + i - 1];
					triangles[2] = vertices[cur + i - 1];
					FillBitmap(renderingSurface, opacity, triangles);
					triangles[2] = vertices[next + i];
					FillBitmap(renderingSurface, opacity, triangles);
				}

				pre = 1 - pre;

			}
		} //RenderLatticeFormTriangleShading

		internal static void RenderLatticeFormTriangleShading
		(
			GraphicShading graphicShading,
			PdfStripRenderingSurface<byte> renderingSurface,
			PdfMatrix ctm,
			int opacity,
			int smaskType
		)
		{
			int length = VerticesPerRow(graphicShading);
			if (length < 2)
				return;

			OptionsCollection options = new OptionsCollection();
			if (!options.SetImage(graphicShading))
				return;

			DrawObject[] vertices = new DrawObject[length * 2];
			for (int i = 0; i < vertices.Length; i++)
			{
				vertices[i] = new DrawObject();
			}

			if (!options.GetVertices(vertices, 0, length, ctm, smaskType))
				return;

			int pre = 0;
			while (true)
			{
				int cur = pre * length;
				int next = (1 - pre) * length;

				if (!options.GetVertices(vertices, next, length, ctm, smaskType))
					return;

				DrawObject[] triangles = new DrawObject[3];
				for (int i = 1; i < length; i++)
				{
					triangles[0] = vertices[cur + i];
					triangles[1] = vertices[next + i - 1];
					triangles[2] = vertices[cur + i - 1];
					FillBitmap(renderingSurface, opacity, triangles);
					triangles[2] = vertices[next + i];
					FillBitmap(renderingSurface, opacity, triangles);
				}

				pre = 1 - pre;

			}
		} //RenderLatticeFormTriangleShading

		static void FillBitmap
		(
			PdfStripRenderingSurface<int> renderingSurface,
			int Opacity,
			DrawObject[] vertices
		)
		{
			double minY = vertices[0].y;
			double maxY = vertices[0].y;
			for (int i = 1; i < 3; i++)
			{
				if (minY > vertices[i].y)
					minY = vertices[i].y;

				if (maxY < vertices[i].y)
					maxY = vertices[i].y;
			}

			if (minY == maxY)
				return;

			int iMinY = (int) Math.Floor(minY);
			int iMaxY = (int) Math.Ceiling(maxY);

			if (iMinY < 0)
				iMinY = 0;

			int width = renderingSurface.Width;
			int height = renderingSurface.Height;

			byte[] color = new byte[4];

			double[] x = new double[3];
			double[] c = new double[3];
			double[] c2 = new double[3];
			double[] c3 = new double[3];

			int argbIdx = 2;
			int greenIdx = 1;
			int blueIdx = 0;
			int alphaIdx = 3;

			int[][] bitmap = renderingSurface.Bitmap;

			color[alphaIdx] = (byte)Opacity;

			if (iMaxY >= height)
				iMaxY = height - 1;

			double temp1, temp2, temp3;
			for (int i = iMinY; i <= iMaxY; i++)
			{
				int count = 0;
				for (int j = 0; j < 3; j++)
				{
					DrawObject p0 = vertices[j];
					DrawObject p1 = vertices[(j + 1) % 3];

					if (AbsolutePositionOnAxis(i, p0.x, p0.y, p1.x, p1.y, ref x[count]))
					{
						c[count] = p0.red + (p1.red - p0.red) * (i - p0.y) / (p1.y - p0.y);
						c2[count] = p0.green + (p1.green - p0.green) * (i - p0.y) / (p1.y - p0.y);
						c3[count] = p0.blue + (p1.blue - p0.blue) * (i - p0.y) / (p1.y - p0.y);
						count++;
					}
				}

				if (count == 2)
				{
					int start;
					int end;
					int c1, c4;
					if (x[0] < x[1])
					{
						start = (int)Math.Floor(x[0]);
						end = (int)Math.Ceiling(x[1]);
						c1 = 0;
						c4 = 1;
					}
					else
					{
						start = (int)Math.Floor(x[1]);
						end = (int)Math.Ceiling(x[0]);
						c1 = 1;
						c4 = 0;
					}

					int st = start;
					int end2 = end;
					if (st < 0)
						st = 0;

					if (end2 > width)
						end2 = width;

					temp1 = (c[c4] - c[c1]) / (end - start);
					temp2 = (c2[c4] - c2[c1]) / (end - start);
					temp3 = (c3[c4] - c3[c1]) / (end - start);
					double cc = c[c1] + (st - start) * temp1;
					double cc2 = c2[c1] + (st - start) * temp2;
					double cc3 = c3[c1] + (st - start) * temp3;
					for (int j = st; j < end2; j++)
					{
						cc += temp1;
						cc2 += temp2;
						cc3 += temp3;

						color[argbIdx] = (byte)(cc * 255 + 0.5);
						color[greenIdx] = (byte)(cc2 * 255 + 0.5);
						color[blueIdx] = (byte)(cc3 * 255 + 0.5);

						Buffer.BlockCopy(color, 0, bitmap[i], j * 4, 4);
					}
				}
			}
		} //FillBitmap

		static void FillBitmap
		(
			PdfStripRenderingSurface<byte> renderingSurface,
			int Opacity,
			DrawObject[] vertices
		)
		{
			double minY = vertices[0].y;
			double maxY = vertices[0].y;
			for (int i = 1; i < 3; i++)
			{
				if (minY > vertices[i].y)
					minY = vertices[i].y;

				if (maxY < vertices[i].y)
					maxY = vertices[i].y;
			}

			if (minY == maxY)
				return;

			int iMinY = (int) Math.Floor(minY);
			int iMaxY = (int) Math.Ceiling(maxY);

			if (iMinY < 0)
				iMinY = 0;

			int width = renderingSurface.Width;
			int height = renderingSurface.Height;

			byte[] color = new byte[4];

			double[] x = new double[3];
			double[] c = new double[3];
			double[] c2 = new double[3];
			double[] c3 = new double[3];
                       
			int argbIdx = 0;
			int greenIdx = 1;
			int blueIdx = 2;
			int alphaIdx = 3;

			byte[][] bitmap = renderingSurface.Bitmap;

			color[alphaIdx] = (byte)Opacity;

			if (iMaxY >= height)
				iMaxY = height - 1;

			double temp1, temp2, temp3;
			for (int i = iMinY; i <= iMaxY; i++)
			{
				int count = 0;
				for (int j = 0; j < 3; j++)
				{
					DrawObject p0 = vertices[j];
					DrawObject p1 = vertices[(j + 1) % 3];

					if (AbsolutePositionOnAxis(i, p0.x, p0.y, p1.x, p1.y, ref x[count]))
					{
						c[count] = p0.red + (p1.red - p0.red) * (i - p0.y) / (p1.y - p0.y);
						c2[count] = p0.green + (p1.green - p0.green) * (i - p0.y) / (p1.y - p0.y);
						c3[count] = p0.blue + (p1.blue - p0.blue) * (i - p0.y) / (p1.y - p0.y);
						count++;
					}
				}

				if (count == 2)
				{
					int start;
					int end;
					int c1, c4;
					if (x[0] < x[1])
					{
						start = (int)Math.Floor(x[0]);
						end = (int)Math.Ceiling(x[1]);
						c1 = 0;
						c4 = 1;
					}
					else
					{
						start = (int)Math.Floor(x[1]);
						end = (int)Math.Ceiling(x[0]);
						c1 = 1;
						c4 = 0;
					}

					int st = start;
					int end2 = end;
					if (st < 0)
						st = 0;

					if (end2 > width)
						end2 = width;

					temp1 = (c[c4] - c[c1]) / (end - start);
					temp2 = (c2[c4] - c2[c1]) / (end - start);
					temp3 = (c3[c4] - c3[c1]) / (end - start);
					double cc = c[c1] + (st - start) * temp1;
					double cc2 = c2[c1] + (st - start) * temp2;
					double cc3 = c3[c1] + (st - start) * temp3;
					for (int j = st; j < end2; j++)
					{
						cc += temp1;
						cc2 += temp2;
						cc3 += temp3;

						color[argbIdx] = (byte)(cc * 255 + 0.5);
						color[greenIdx] = (byte)(cc2 * 255 + 0.5);
						color[blueIdx] = (byte)(cc3 * 255 + 0.5);

						Buffer.BlockCopy(color, 0, bitmap[i], j * 4, 4);
					}
				}
			}
		} //FillBitmap

		internal static void RenderAxialShading
		(
			GraphicShading graphicShading,
			PdfRenderingSurface surface,
			PdfMatrix ctm,
			int opacity,
			int smaskType
		)
		{
			PdfMatrix rMatrix = ReverseTransformationMatrix(graphicShading, ctm);
			if (rMatrix == null)
				return;

			PdfCosArray domain = graphicShading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			if (domain.Length < 4)
				return;

			double x, y;

			double xMin = domain.GetElementAsNumber(0);
			double xMax = domain.GetElementAsNumber(1);

			double yMin = domain.GetElementAsNumber(2);
			double yMax = domain.GetElementAsNumber(3);

			int width = surface.Width;
			int height = surface.Height;

			double[] points = new double[2];
			double[] color;

			byte[] buf = new byte[4];
			buf[3] = (byte)opacity;

			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			if (intSurface != null)
			{
				int[] bitmap = intSurface.Bitmap;

				for (int i = 0; i < height; i++)
				{
					for (int j = 0; j < width; j++)
					{
						x = j;
						y = i;
						rMatrix.TransformPoint(ref x, ref y);

						if (x < xMin || x > xMax)
							continue;

						if (y < yMin || y > yMax)
							continue;

						points[0] = x;
						points[1] = y;
						color = graphicShading.CalculateColor(points);
						graphicShading.ColorSpace.ConvertToRgb(color, 0, buf, 0, smaskType);
						bitmap[i * width + j] = ((opacity << 24) + (buf[0] << 16) + (buf[1] << 8) + buf[2]);
					}
				}
			}
			else
			{
				PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
				if (byteSurface != null)
				{
					byte[] bitmap = byteSurface.Bitmap;

					for (int i = 0; i < height; i++)
					{
						for (int j = 0; j < width; j++)
						{
							x = j;
							y = i;
							rMatrix.TransformPoint(ref x, ref y);

							if (x < xMin || x > xMax)
								continue;

							if (y < yMin || y > yMax)
								continue;

							points[0] = x;
							points[1] = y;
							color = graphicShading.CalculateColor(points);
							graphicShading.ColorSpace.ConvertToRgb(color, 0, buf, 0, smaskType);
							Buffer.BlockCopy(buf, 0, bitmap, (i * width + j) * 4, 4);
						}
					}
				}
			}
		} //RenderAxialShading

		internal static void RenderAxialShading2
		(
			GraphicShading graphicShading,
			PdfRenderingSurface surface,
			PdfMatrix ctm,
			int opacity,
			int smaskType
		)
		{
			PdfCosArray coords = graphicShading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 4)
				return;

			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);

			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);

			double t0 = 0.0, t1 = 1.0;
			PdfCosArray domain = graphicShading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				t0 = domain.GetElementAsNumber(0);
				t1 = domain.GetElementAsNumber(1);
			}

			int width = surface.Width;
			int height = surface.Height;

			double lineX = x1 - x0;
			double lineY = y1 - y0;
			double d = lineX * lineX + lineY * lineY;

			PdfMatrix rMatrix = new PdfMatrix(ctm);
			rMatrix.Invert();

			Array vec = null;
			int argbIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;

			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			if (intSurface != null)
			{
				vec = intSurface.Bitmap;
				alphaIndex = 3;
				argbIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			}
			else
			{
				PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
				if (byteSurface != null)
				{
					argbIndex = 0;
					greenIndex = 1;
					blueIndex = 2;
					alphaIndex = 3;
					vec = byteSurface.Bitmap;
				}
			}

			if (vec == null)
				return;

			double[] input = new double[1];
			double[] color;

			byte[] colorTable = new byte[1024];
			byte[] outBuf = new byte[3];
			for (int i = 0; i < FUNC_TYPE4_SAMPLEING; i++)
			{
				input[0] = (t1 - t0) * i / (double) FUNC_TYPE4_SAMPLEING + t0;
				color = graphicShading.CalculateColor(input);
				graphicShading.ColorSpace.ConvertToRgb(color, 0, outBuf, 0, smaskType);
				colorTable[4 * i + alphaIndex] = (byte)opacity;
				colorTable[4 * i + argbIndex] = outBuf[0];
				colorTable[4 * i + greenIndex] = outBuf[1];
				colorTable[4 * i + blueIndex] = outBuf[2];
			}

			for (int i = 0; i < height; i++)
			{
				for (int j = 0; j < width; j++)
				{
					double x = j;
					double y = i;
					rMatrix.TransformPoint(ref x, ref y);
					int s = (int)((((x - x0) * lineX + (y - y0) * lineY) / d) * 255);

					if (s < 0)
					{
						if (!graphicShading.Extend[0])
							continue;

						s = 0;
					}
					else if (s >= FUNC_TYPE4_SAMPLEING)
					{
						if (!graphicShading.Extend[1])
							continue;

						s = FUNC_TYPE4_SAMPLEING - 1;
					}

					Buffer.BlockCopy(colorTable, s * 4, vec, (i * width + j) * 4, 4);
				}
			}
		} //RenderAxialShading2

		internal static void RenderRadialShading
		(
			GraphicShading graphicShading,
			PdfRenderingSurface surface,
			PdfMatrix ctm,
			int opacity,
			int smaskType
		)
		{
			PdfCosArray coords = graphicShading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 6)
				return;

			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);

			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);

			double t0 = 0.0, t1 = 1.0;
			PdfCosArray domain = graphicShading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				t0 = domain.GetElementAsNumber(0);
				t1 = domain.GetElementAsNumber(1);
			}

			double k = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

			int width = surface.Width;
			int height = surface.Height;

			PdfMatrix rMatrix = new PdfMatrix(ctm);
			rMatrix.Invert();

			bool returnMaxValueForT = false;
			if (r0 > r1 && (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < (r0 - r1))
			{
				returnMaxValueForT = true;
			}

			Array vec = null;
			int argbIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;

			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			if (intSurface != null)
			{
				vec = intSurface.Bitmap;
				alphaIndex = 3;
				argbIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			}
			else
			{
				PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
				if (byteSurface != null)
				{
					argbIndex = 0;
					greenIndex = 1;
					blueIndex = 2;
					alphaIndex = 3;
					vec = byteSurface.Bitmap;
				}
			}

			if (vec == null)
				return;

			double[] input = new double[1];
			double[] c;

			byte[] colorTable = new byte[1024];
			byte[] colorTable2 = new byte[3];
			for (int i = 0; i < FUNC_TYPE4_SAMPLEING; i++)
			{
				input[0] = (t1 - t0) * i / (double) FUNC_TYPE4_SAMPLEING + t0;
				c = graphicShading.CalculateColor(input);
				graphicShading.ColorSpace.ConvertToRgb(c, 0, colorTable2, 0, smaskType);
				colorTable[4 * i + alphaIndex] = (byte)opacity;
				colorTable[4 * i + argbIndex] = colorTable2[0];
				colorTable[4 * i + greenIndex] = colorTable2[1];
				colorTable[4 * i + blueIndex] = colorTable2[2];
			}

			for (int i = 0; i < height; i++)
			{
				for (int j = 0; j < width; j++)
				{
					double x = j;
					double y = i;
					rMatrix.TransformPoint(ref x, ref y);

					double b = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					double c2 = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

					double s;

					if (k == 0)
					{
						s = -c2 / b;
					}
					else
					{
						double v = b * b - 4 * k * c2;

						if (v < 0)
							continue;

						double sqrtVal = Math.Sqrt(v);

						double st0;
						double st1;

						if (k > 0)
						{
							st0 = (-b - sqrtVal) / (2 * k);
							st1 = (-b + sqrtVal) / (2 * k);
						}
						else
						{
							st1 = (-b - sqrtVal) / (2 * k);
							st0 = (-b + sqrtVal) / (2 * k);
						}

						if (returnMaxValueForT)
						{
							if (st0 >= 0.0 || graphicShading.Extend[0])
								s = st0;
							else
								s = st1;
						}
						else
						{
							if (st1 <= 1.0 || graphicShading.Extend[1])
								s = st1;
							else
								s = st0;
						}

						if (r0 + s * (r1 - r0) < 0)
							continue;
					}

					int f = (int) (s * 255);

					if (f < 0)
					{
						if (!graphicShading.Extend[0])
							continue;

						f = 0;
					}

					if (f >= FUNC_TYPE4_SAMPLEING)
					{
						if (!graphicShading.Extend[1])
							continue;

						f = FUNC_TYPE4_SAMPLEING - 1;
					}

					Buffer.BlockCopy(colorTable, f * 4, vec, (i * width + j) * 4, 4);
				}
			}
		} //RenderRadialShading

		internal static void RenderFunctionBasedShading
		(
			GraphicShading graphicShading,
			PdfRenderingSurface surface,
			PdfMatrix ctm,
			int opacity,
			int smaskType
		)
		{
			OptionsCollection options = new OptionsCollection();

			if (!options.SetImage(graphicShading))
				return;

			DrawObject[] vertices = { new DrawObject(),
									new DrawObject(),
									new DrawObject() };

			while (!options.EndOfStream)
			{
				DrawObject vertex1 = new DrawObject();
				int ret = options.GetTriangles(vertex1, ctm, smaskType);

				if (ret == 0)
				{
					vertices[0] = vertex1;
					for (int i = 1; i < 3; i++)
					{
						options.GetTriangles(vertices[i], ctm, smaskType);
					}
				}
				else
				{
					if (ret == 1)
						vertices[0] = vertices[1];

					vertices[1] = vertices[2];
					vertices[2] = vertex1;
				}

				FillBitmap(surface, opacity, vertices);
			}
		} //RenderFunctionBasedShading

		internal static void RenderLatticeFormTriangleShading
		(
			GraphicShading graphicShading,
			PdfRenderingSurface surface,
			PdfMatrix ctm,
			int opacity,
			int smaskType
		)
		{
			int length = VerticesPerRow(graphicShading);
			if (length < 2)
				return;

			OptionsCollection options = new OptionsCollection();
			if (!options.SetImage(graphicShading))
				return;

			DrawObject[] vertices = new DrawObject[length * 2];
			for (int i = 0; i < vertices.Length; i++)
			{
				vertices[i] = new DrawObject();
			}

			if (!options.GetVertices(vertices, 0, length, ctm, smaskType))
				return;

			int pre = 0;
			while (true)
			{
				int cur = pre * length;
				int next = (1 - pre) * length;

				if (!options.GetVertices(vertices, next, length, ctm, smaskType))
					return;

				DrawObject[] triangles = new DrawObject[3];
				for (int i = 1; i < length; i++)
				{
					triangles[0] = vertices[cur + i];
					triangles[1] = vertices[next + i - 1];
					triangles[2] = vertices[cur + i - 1];
					FillBitmap(surface, opacity, triangles);
					triangles[2] = vertices[next + i];
					FillBitmap(surface, opacity, triangles);
				}

				pre = 1 - pre;
			}
		} //RenderLatticeFormTriangleShading

		static void FillBitmap
		(
			PdfRenderingSurface surface,
			int opacity,
			DrawObject[] vertices
		)
		{
			double minY = vertices[0].y;
			double maxY = vertices[0].y;
			for (int i = 1; i < 3; i++)
			{
				if (minY > vertices[i].y)
					minY = vertices[i].y;

				if (maxY < vertices[i].y)
					maxY = vertices[i].y;
			}

			if (minY == maxY)
				return;

			int iMinY = (int) Math.Floor(minY);
			int iMaxY = (int) Math.Ceiling(maxY);

			if (iMinY < 0)
				iMinY = 0;

			int width = surface.Width;
			int height = surface.Height;

			byte[] color = new byte[4];

			double[] x = new double[3];
			double[] c = new double[3];
			double[] c2 = new double[3];
			double[] c3 = new double[3];

			Array vec = null;
			int argbIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;

			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			if (intSurface != null)
			{
				vec = intSurface.Bitmap;
				alphaIndex = 3;
				argbIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			}
			else
			{
				PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;

				if (byteSurface != null)
				{
					argbIndex = 0;
					greenIndex = 1;
					blueIndex = 2;
					alphaIndex = 3;
					vec = byteSurface.Bitmap;
				}
			}

			color[alphaIndex] = (byte)opacity;

			if (iMaxY >= height)
				iMaxY = height - 1;

			double temp1, temp2, temp3;
			for (int i = iMinY; i <= iMaxY; i++)
			{
				int count = 0;
				for (int j = 0; j < 3; j++)
				{
					DrawObject p0 = vertices[j];
					DrawObject p1 = vertices[(j + 1) % 3];

					if (AbsolutePositionOnAxis(i, p0.x, p0.y, p1.x, p1.y, ref x[count]))
					{
						c[count] = p0.red + (p1.red - p0.red) * (i - p0.y) / (p1.y - p0.y);
						c2[count] = p0.green + (p1.green - p0.green) * (i - p0.y) / (p1.y - p0.y);
						c3[count] = p0.blue + (p1.blue - p0.blue) * (i - p0.y) / (p1.y - p0.y);
						count++;
					}
				}

				if (count == 2)
				{
					int start;
					int end;
					int c1, c4;
					if (x[0] < x[1])
					{
						start = (int)Math.Floor(x[0]);
						end = (int)Math.Ceiling(x[1]);
						c1 = 0;
						c4 = 1;
					}
					else
					{
						start = (int)Math.Floor(x[1]);
						end = (int)Math.Ceiling(x[0]);
						c1 = 1;
						c4 = 0;
					}

					int st = start;
					int end2 = end;
					if (st < 0)
						st = 0;
					if (end2 > width)
						end2 = width;

					temp1 = (c[c4] - c[c1]) / (end - start);
					temp2 = (c2[c4] - c2[c1]) / (end - start);
					temp3 = (c3[c4] - c3[c1]) / (end - start);
					double cc = c[c1] + (st - start) * temp1;
					double cc2 = c2[c1] + (st - start) * temp2;
					double cc3 = c3[c1] + (st - start) * temp3;
					for (int j = st; j < end2; j++)
					{
						cc += temp1;
						cc2 += temp2;
						cc3 += temp3;

						color[argbIndex] = (byte)(cc * 255 + 0.5);
						color[greenIndex] = (byte)(cc2 * 255 + 0.5);
						color[blueIndex] = (byte)(cc3 * 255 + 0.5);

						Buffer.BlockCopy(color, 0, vec, (i * width + j) * 4, 4);
					}
				}
			}
		} //FillBitmap
	} //class DirectoryDictionary
}
