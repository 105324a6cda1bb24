using System;
using System.Linq;

using SkiaSharp;

using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Uwp.Skia
{
	internal class PdfAxialRadialShadingPatternRenderer
	{
		internal const int FcalculateSteps = 256;

		private static PdfMatrix CalcCoordinatesMatrix(GraphicShading shading, PdfMatrix matrix)
		{
			PdfMatrix coordinatesMatrix = new PdfMatrix();
			PdfCosArray MatrixCos = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
			if (MatrixCos != null)
			{
				coordinatesMatrix = new PdfMatrix(MatrixCos.GetElementAsNumber(0), MatrixCos.GetElementAsNumber(1), MatrixCos.GetElementAsNumber(2), MatrixCos.GetElementAsNumber(3), MatrixCos.GetElementAsNumber(4), MatrixCos.GetElementAsNumber(5));
			}
			PdfMatrix shadingMatrix = new PdfMatrix(matrix);
			shadingMatrix.Invert();
			PdfMatrix coordinatesMatrixInverse = new PdfMatrix(coordinatesMatrix);
			coordinatesMatrixInverse.Invert();
			shadingMatrix.Multiply(coordinatesMatrixInverse, true);
			return shadingMatrix;
		}

		private static bool FindIntervals(int a, double b, double c, double d, double e, ref double t)
		{
			if (c == e)
			{
				return false;
			}
			if (c < e)
			{
				if (a < c || a >= e)
				{
					return false;
				}
			}
			else
			{
				if (a < e || a >= c)
				{
					return false;
				}
			}
			t = b + (d - b) * (a - c) / (e - c);
			return true;
		}

		internal static void RenderPatternSha(GraphicShading shading, PdfStripRenderingSurface<int> renderingSurface, PdfMatrix matrix, int fillOpacity, int numOfComp)
		{
            PdfMatrix shadingMatrix = CalcCoordinatesMatrix(shading, matrix);
			if (shadingMatrix == null)
			{
				return;
			}
			PdfCosArray DomainCos = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (DomainCos.Length < 4)
			{
				return;
			}
			double d0 = DomainCos.GetElementAsNumber(0);
			double d1 = DomainCos.GetElementAsNumber(1);
			double d2 = DomainCos.GetElementAsNumber(2);
			double d3 = DomainCos.GetElementAsNumber(3);
            //initializes the bitmap width and height
			int xTrimmed = renderingSurface.Width;
			int Width = renderingSurface.Height;
			double[] argument = new double[2];
			byte[] colors = new byte[4];
			colors[3] = (byte)fillOpacity;
			int[][] data = renderingSurface.Bitmap;

			for (int yl1 = 0; yl1 < Width; ++yl1)
			{
				for (int xl1 = 0; xl1 < xTrimmed; ++xl1)
				{
					double xMod = xl1;
					double yMod = yl1;
                    //transforms the x and y of the pixel of the device coordinate system to the target coordinate system's respective coordinates
                    shadingMatrix.TransformPoint(ref xMod, ref yMod);
					if (xMod < d0 || xMod > d1 || yMod < d2 || yMod > d3)
					{
						continue;
					}
					argument[0] = xMod;
					argument[1] = yMod;
					double[] Unboxed = shading.CalculateColor(argument);
					shading.ColorSpace.ConvertToRgb(Unboxed, 0, colors, 0, numOfComp);
					data[yl1][xl1] = (fillOpacity << 24) + (colors[0] << 16) + (colors[1] << 8) + colors[2];
				}
			}
		}

		internal static void RenderPatternSha(GraphicShading shading, PdfStripRenderingSurface<byte> renderingSurface, PdfMatrix matrix, int fillOpacity, int numOfComp)
		{
            PdfMatrix shadingMatrix = CalcCoordinatesMatrix(shading, matrix);
			if (shadingMatrix == null)
			{
				return;
			}
			PdfCosArray DomainCos = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (DomainCos.Length < 4)
			{
				return;
			}
			double d0 = DomainCos.GetElementAsNumber(0);
			double d1 = DomainCos.GetElementAsNumber(1);
			double d2 = DomainCos.GetElementAsNumber(2);
			double d3 = DomainCos.GetElementAsNumber(3);
            //initializes the bitmap width and height
			int xTrimmed = renderingSurface.Width;
			int Width = renderingSurface.Height;
			double[] argument = new double[2];
			byte[] colors = new byte[4];
			colors[3] = (byte)fillOpacity;
			byte[][] data = renderingSurface.Bitmap;

			for (int yl1 = 0; yl1 < Width; ++yl1)
			{
				for (int xl1 = 0; xl1 < xTrimmed; ++xl1)
				{
					double xMod = xl1;
					double yMod = yl1;
                    //transforms the x and y of the pixel of the device coordinate system to the target coordinate system's respective coordinates
                    shadingMatrix.TransformPoint(ref xMod, ref yMod);
					if (xMod < d0 || xMod > d1 || yMod < d2 || yMod > d3)
					{
						continue;
					}
					argument[0] = xMod;
					argument[1] = yMod;
					double[] Unboxed = shading.CalculateColor(argument);
					shading.ColorSpace.ConvertToRgb(Unboxed, 0, colors, 0, numOfComp);
                    Buffer.BlockCopy(colors, 0, data[yl1], xl1 * 4, 4);
				}
			}
		}

		internal static void RenderPatternRad(GraphicShading shading, PdfStripRenderingSurface<int> renderingSurface, PdfMatrix matrix, int fillOpacity, int numOfComp)
		{
			PdfCosArray CoordincatesCos = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (CoordincatesCos == null || CoordincatesCos.Length < 4)
			{
				return;
			}
			double minX = CoordincatesCos.GetElementAsNumber(0);
			double minY = CoordincatesCos.GetElementAsNumber(1);
			double maxX = CoordincatesCos.GetElementAsNumber(2);
			double maxY = CoordincatesCos.GetElementAsNumber(3);
			double from = 0.0;
			double to = 1.0;
			PdfCosArray rangeCos = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (rangeCos != null)
			{
				if (rangeCos.Length > 1)
				{
					from = rangeCos.GetElementAsNumber(0);
					to = rangeCos.GetElementAsNumber(1);
				}
			}
			//initializes the bitmap width and height
			int xTrimmed = renderingSurface.Width;
			int width = renderingSurface.Height;

			double dX = maxX - minX;
			double dY = maxY - minY;
			double dXYDelta = dX * dX + dY * dY;

			PdfMatrix coordinatesMatrix = new PdfMatrix(matrix);
			coordinatesMatrix.Invert();
			int[][] data = renderingSurface.Bitmap;
			int i = 3, j = 2, k = 1, l = 0;
			double dx, dy;
			double[] dFla = new double[1];
			byte[] buffer = new byte[1024];
			byte[] colors = new byte[3];
			double[] dFla1;
			for (int i1 = 0; i1 < 256; ++i1)
			{
				dFla[0] = (to - from) * i1 / 256.0 + from;
				dFla1 = shading.CalculateColor(dFla);
				shading.ColorSpace.ConvertToRgb(dFla1, 0, colors, 0, numOfComp);
				buffer[4 * i1 + i] = (byte)fillOpacity;
				buffer[4 * i1 + j] = colors[0];
				buffer[4 * i1 + k] = colors[1];
				buffer[4 * i1 + l] = colors[2];
			}
			for (int yl1 = 0; yl1 < width; ++yl1)
			{
				for (int xl1 = 0; xl1 < xTrimmed; ++xl1)
				{
					dx = xl1;
					dy = yl1;
					coordinatesMatrix.TransformPoint(ref dx, ref dy);
					int n = (int)(((dx - minX) * dX + (dy - minY) * dY) / dXYDelta * 255);
					if (n < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						n = 0;
					}
					else if (n >= 256)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						n = 255;
					}
					Buffer.BlockCopy(buffer, n * 4, data[yl1], xl1 * 4, 4);
				}
			}
		}

		internal static void RenderPatternRad(GraphicShading shading, PdfStripRenderingSurface<byte> renderingSurface, PdfMatrix matrix, int fillOpacity, int numOfComp)
		{
			PdfCosArray CoordincatesCos = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (CoordincatesCos == null || CoordincatesCos.Length < 4)
			{
				return;
			}
			double minX = CoordincatesCos.GetElementAsNumber(0);
			double minY = CoordincatesCos.GetElementAsNumber(1);
			double maxX = CoordincatesCos.GetElementAsNumber(2);
			double maxY = CoordincatesCos.GetElementAsNumber(3);
			double from = 0.0;
			double to = 1.0;
			PdfCosArray rangeCos = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (rangeCos != null
				&& rangeCos.Length > 1)
			{
				from = rangeCos.GetElementAsNumber(0);
				to = rangeCos.GetElementAsNumber(1);
			}
			//initializes the bitmap width and height
			int xTrimmed = renderingSurface.Width;
			int width = renderingSurface.Height;

			double dX = maxX - minX;
			double dY = maxY - minY;
			double dXYDelta = dX * dX + dY * dY;

			PdfMatrix coordinatesMatrix = new PdfMatrix(matrix);
			coordinatesMatrix.Invert();

			int i = 0, j = 1, k = 2, l = 3;
			byte[][] data = renderingSurface.Bitmap;
			double dx, dy;
			int n;
			double[] dFla = new double[1];
			double[] dFla1;
			byte[] buffer = new byte[1024];
			byte[] colors = new byte[3];

			for (int i1 = 0; i1 < 256; ++i1)
			{
				dFla[0] = (to - from) * i1 / 256.0 + from;
				dFla1 = shading.CalculateColor(dFla);
				shading.ColorSpace.ConvertToRgb(dFla1, 0, colors, 0, numOfComp);
				buffer[4 * i1 + l] = (byte)fillOpacity;
				buffer[4 * i1 + i] = colors[0];
				buffer[4 * i1 + j] = colors[1];
				buffer[4 * i1 + k] = colors[2];
			}
			for (int yl1 = 0; yl1 < width; ++yl1)
			{
				for (int xl1 = 0; xl1 < xTrimmed; ++xl1)
				{
					dx = xl1;
					dy = yl1;
					coordinatesMatrix.TransformPoint(ref dx, ref dy);
					n = (int)(((dx - minX) * dX + (dy - minY) * dY) / dXYDelta * 255);
					if (n < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						n = 0;
					}
					else if (n >= 256)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						n = 255;
					}
					Buffer.BlockCopy(buffer, n * 4, data[yl1], xl1 * 4, 4);
				}
			}
		}

		internal static void RenderPatternRad1(GraphicShading shading, PdfStripRenderingSurface<int> renderingSurface, PdfMatrix matrix, int fillOpacity, int numOfComp)
		{
			PdfCosArray CoordincatesCos = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (CoordincatesCos == null
				|| CoordincatesCos.Length < 6)
			{
				return;
			}
			double x1 = CoordincatesCos.GetElementAsNumber(0);
			double y1 = CoordincatesCos.GetElementAsNumber(1);
			double dR1 = CoordincatesCos.GetElementAsNumber(2);
			double x2 = CoordincatesCos.GetElementAsNumber(3);
			double dy2 = CoordincatesCos.GetElementAsNumber(4);
			double dR2 = CoordincatesCos.GetElementAsNumber(5);
			double d0 = 0.0;
			double d1 = 1.0;
			PdfCosArray domainCos = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domainCos != null)
			{
				if (domainCos.Length > 1)
				{
					d0 = domainCos.GetElementAsNumber(0);
					d1 = domainCos.GetElementAsNumber(1);
				}
			}
			double dxy = (x1 - x2) * (x1 - x2) + (y1 - dy2) * (y1 - dy2) - (dR1 - dR2) * (dR1 - dR2);
            //initializes the bitmap width and height
			int xTrimmed = renderingSurface.Width;
			int width = renderingSurface.Height;
			PdfMatrix matrixInverted = new PdfMatrix(matrix);
			matrixInverted.Invert();
            
			bool extend = false;
			if (dR1 > dR2 && Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - dy2) * (y1 - dy2)) < dR1 - dR2)
			{
				extend = true;
			}

			int i = 2, j = 1, k = 0, l = 3;
			int[][] data = renderingSurface.Bitmap;
			double[] node = new double[1];
			byte[] tabColor = new byte[1024];
			byte[] fillColor = new byte[3];
			double td;
			double a, b;
			int d;
			for (int i1 = 0; i1 < 256; ++i1)
			{
				node[0] = (d1 - d0) * i1 / 256.0 + d0;
				double[] Unboxed = shading.CalculateColor(node);
				shading.ColorSpace.ConvertToRgb(Unboxed, 0, fillColor, 0, numOfComp);
				tabColor[4 * i1 + l] = (byte)fillOpacity;
				tabColor[4 * i1 + i] = fillColor[0];
				tabColor[4 * i1 + j] = fillColor[1];
				tabColor[4 * i1 + k] = fillColor[2];
			}
			// for (double x, y) in the pattern system, solve for t such that
			// (x - c0.x - tc.x)^2 + (y - c0.y - tc.y)^2 = tr^2
			for (int yl1 = 0; yl1 < width; ++yl1)
			{
				for (int xl1 = 0; xl1 < xTrimmed; ++xl1)
				{
					double x = xl1;
					double y = yl1;
					matrixInverted.TransformPoint(ref x, ref y);
					double dA = -2 * ((x - x1) * (x2 - x1) + (y - y1) * (dy2 - y1) + dR1 * (dR2 - dR1));
					double dB = (x - x1) * (x - x1) + (y - y1) * (y - y1) - dR1 * dR1;
					if (dxy == 0)
					{
						td = -dB / dA;
					}
					else
					{
						double det = dA * dA - 4 * dxy * dB;
						if (det < 0)
						{
							continue;
						}
						double sqrtDet = Math.Sqrt(det);
						if (dxy > 0)
						{
							a = (-dA - sqrtDet) / (2 * dxy);
							b = (-dA + sqrtDet) / (2 * dxy);
						}
						else
						{
							b = (-dA - sqrtDet) / (2 * dxy);
							a = (-dA + sqrtDet) / (2 * dxy);
						}
						// use the larger t, if legal; otherwise use the smaller t
						if (extend)
						{
							if (a >= 0 || shading.Extend[0])
							{
								td = a;
							}
							else
							{
								td = b;
							}
						}
						else
						{
							if (b <= 1 || shading.Extend[1])
							{
								td = b;
							}
							else
							{
								td = a;
							}
						}
						if (dR1 + td * (dR2 - dR1) < 0)
						{
							continue;
						}
					}
					// td is the 't' parameter from t0 to t1
					d = (int)(td * 255);
					if (d < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						d = 0;
					}
					if (d >= 256)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						d = 255;
					}
					Buffer.BlockCopy(tabColor, d * 4, data[yl1], xl1 * 4, 4);
				}
			}
		}

		internal static void RenderPatternRad1(GraphicShading shading, PdfStripRenderingSurface<byte> renderingSurface, PdfMatrix matrix, int fillOpacity, int numOfComp)
		{
			PdfCosArray CoordincatesCos = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (CoordincatesCos == null
				|| CoordincatesCos.Length < 6)
			{
				return;
			}
			double x1 = CoordincatesCos.GetElementAsNumber(0);
			double y1 = CoordincatesCos.GetElementAsNumber(1);
			double dR1 = CoordincatesCos.GetElementAsNumber(2);
			double x2 = CoordincatesCos.GetElementAsNumber(3);
			double dy2 = CoordincatesCos.GetElementAsNumber(4);
			double dR2 = CoordincatesCos.GetElementAsNumber(5);
			double d0 = 0.0;
			double d1 = 1.0;
			PdfCosArray domainCos = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domainCos != null
				&& domainCos.Length > 1)
			{
				d0 = domainCos.GetElementAsNumber(0);
				d1 = domainCos.GetElementAsNumber(1);
			}
			double dxy = (x1 - x2) * (x1 - x2) + (y1 - dy2) * (y1 - dy2) - (dR1 - dR2) * (dR1 - dR2);
            //initializes the bitmap width and height
			int xTrimmed = renderingSurface.Width;
			int width = renderingSurface.Height;
			PdfMatrix matrixInverted = new PdfMatrix(matrix);
			matrixInverted.Invert();

			bool extend = false;
			if (dR1 > dR2 && Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - dy2) * (y1 - dy2)) < dR1 - dR2)
			{
				extend = true;
			}

			int i = 0, j = 1, k = 2, l = 3;
			byte[][] data = renderingSurface.Bitmap;
			double[] node = new double[1];
			byte[] tabColor = new byte[1024];
			byte[] fillColor = new byte[3];
			double td;
			double a, b;
			int d;

			for (int i1 = 0; i1 < 256; ++i1)
			{
				node[0] = (d1 - d0) * i1 / 256.0 + d0;
				double[] Unboxed = shading.CalculateColor(node);
				shading.ColorSpace.ConvertToRgb(Unboxed, 0, fillColor, 0, numOfComp);
				tabColor[4 * i1 + l] = (byte)fillOpacity;
				tabColor[4 * i1 + i] = fillColor[0];
				tabColor[4 * i1 + j] = fillColor[1];
				tabColor[4 * i1 + k] = fillColor[2];
			}
			// for (double x, y) in the pattern system, solve for t such that
			// (x - c0.x - tc.x)^2 + (y - c0.y - tc.y)^2 = tr^2
			for (int yl1 = 0; yl1 < width; ++yl1)
			{
				for (int xl1 = 0; xl1 < xTrimmed; ++xl1)
				{
					double x = xl1;
					double y = yl1;
					matrixInverted.TransformPoint(ref x, ref y);
					double dA = -2 * ((x - x1) * (x2 - x1) + (y - y1) * (dy2 - y1) + dR1 * (dR2 - dR1));
					double dB = (x - x1) * (x - x1) + (y - y1) * (y - y1) - dR1 * dR1;
					if (dxy == 0)
					{
						td = -dB / dA;
					}
					else
					{
						double det = dA * dA - 4 * dxy * dB;
						if (det < 0)
						{
							continue;
						}
						double sqrtDet = Math.Sqrt(det);
						if (dxy > 0)
						{
							a = (-dA - sqrtDet) / (2 * dxy);
							b = (-dA + sqrtDet) / (2 * dxy);
						}
						else
						{
							b = (-dA - sqrtDet) / (2 * dxy);
							a = (-dA + sqrtDet) / (2 * dxy);
						}
						// use the larger t, if legal; otherwise use the smaller t
						if (extend)
						{
							if (a >= 0 || shading.Extend[0])
							{
								td = a;
							}
							else
							{
								td = b;
							}
						}
						else
						{
							if (b <= 1 || shading.Extend[1])
							{
								td = b;
							}
							else
							{
								td = a;
							}
						}
						if (dR1 + td * (dR2 - dR1) < 0)
						{
							continue;
						}
					}
					// td is the 't' parameter from t0 to t1
					d = (int)(td * 255);
					if (d < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						d = 0;
					}
					if (d >= 256)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						d = 255;
					}
					Buffer.BlockCopy(tabColor, d * 4, data[yl1], xl1 * 4, 4);
				}
			}
		}

		internal static void RenderPatternSta(GraphicShading shading, PdfStripRenderingSurface<int> renderingSurface, PdfMatrix matrix, int fillOpacity, int numOfComp)
		{
			ShadedTriangleList Triangles = new ShadedTriangleList();
			if (!Triangles.RetrieveFromShading(shading))
			{
				return;
			}
			VerticesNodes[] Nodesinitial = new VerticesNodes[3]
			{
				new VerticesNodes(), new VerticesNodes(), new VerticesNodes()
			};
			while (!Triangles.EndOfList)
			{
				VerticesNodes NodeTmp = new VerticesNodes();
				int decode = Triangles.GetNextVertices(NodeTmp, matrix, numOfComp);
				if (decode == 0)
				{
					Nodesinitial[0] = NodeTmp;
					for (int i = 1; i < 3; i++)
					{
						int ln = Triangles.GetNextVertices(Nodesinitial[i], matrix, numOfComp);
					}
				}
				else
				{
					if (decode == 1)
					{
						Nodesinitial[0] = Nodesinitial[1];
					}
					Nodesinitial[1] = Nodesinitial[2];
					Nodesinitial[2] = NodeTmp;
				}
				CreateTriangle(renderingSurface, fillOpacity, Nodesinitial);
			}
		}

		internal static void RenderPatternSta(GraphicShading shading, PdfStripRenderingSurface<byte> renderingSurface, PdfMatrix matrix, int fillOpacity, int numOfComp)
		{
			ShadedTriangleList Triangles = new ShadedTriangleList();
			if (!Triangles.RetrieveFromShading(shading))
			{
				return;
			}
			VerticesNodes[] Nodesinitial = new VerticesNodes[3]
			{
				new VerticesNodes(), new VerticesNodes(), new VerticesNodes()
			};
			while (!Triangles.EndOfList)
			{
				VerticesNodes NodeTmp = new VerticesNodes();
				int decode = Triangles.GetNextVertices(NodeTmp, matrix, numOfComp);
				if (decode == 0)
				{
					Nodesinitial[0] = NodeTmp;
					for (int i = 1; i < 3; i++)
					{
						Triangles.GetNextVertices(Nodesinitial[i], matrix, numOfComp);
					}
				}
				else
				{
					if (decode == 1)
					{
						Nodesinitial[0] = Nodesinitial[1];
					}
					Nodesinitial[1] = Nodesinitial[2];
					Nodesinitial[2] = NodeTmp;
				}
				CreateTriangle(renderingSurface, fillOpacity, Nodesinitial);
			}
		}

		internal static void RenderPatternLat(GraphicShading shading, PdfStripRenderingSurface<int> renderingSurface, PdfMatrix matrix, int fillOpacity, int numOfComp)
		{
			int VerticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
			if (VerticesPerRow < 2)
			{
				return;
			}
			ShadedTriangleList Triangles = new ShadedTriangleList();
			if (!Triangles.RetrieveFromShading(shading))
			{
				return;
			}
			VerticesNodes[] NodesinitialV = new VerticesNodes[VerticesPerRow * 2];

			for (int i = 0; i < NodesinitialV.Length; i++)
			{
				NodesinitialV[i] = new VerticesNodes();
			}
			if (!Triangles.RetrieveNextRow(NodesinitialV, 0, VerticesPerRow, matrix, numOfComp))
			{
				return;
			}
			int i1 = 0;
			while (true)
			{
				int j1 = i1 * VerticesPerRow;
				int k1 = (1 - i1) * VerticesPerRow;
				if (!Triangles.RetrieveNextRow(NodesinitialV, k1, VerticesPerRow, matrix, numOfComp))
				{
					return;
				}
				VerticesNodes[] NodeTmp = new VerticesNodes[3];
				for (int l1 = 1; l1 < VerticesPerRow; l1++)
				{
					NodeTmp[0] = NodesinitialV[j1 + l1];
					NodeTmp[1] = NodesinitialV[k1 + l1 - 1];
					NodeTmp[2] = NodesinitialV[j1 + l1 - 1];
					CreateTriangle(renderingSurface, fillOpacity, NodeTmp);
					NodeTmp[2] = NodesinitialV[k1 + l1];
					CreateTriangle(renderingSurface, fillOpacity, NodeTmp);
				}
				i1 = 1 - i1;
			}
		}

		internal static void RenderPatternLat(GraphicShading shading, PdfStripRenderingSurface<byte> renderingSurface, PdfMatrix matrix, int fillOpacity, int numOfComp)
		{
			int VerticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
			if (VerticesPerRow < 2)
			{
				return;
			}
			ShadedTriangleList Triangles = new ShadedTriangleList();
			if (!Triangles.RetrieveFromShading(shading))
			{
				return;
			}
			VerticesNodes[] NodesinitialV = new VerticesNodes[VerticesPerRow * 2];

			for (int i = 0; i < NodesinitialV.Length; i++)
			{
				NodesinitialV[i] = new VerticesNodes();
			}
			if (!Triangles.RetrieveNextRow(NodesinitialV, 0, VerticesPerRow, matrix, numOfComp))
			{
				return;
			}
			int i1 = 0;
			while (true)
			{
				int j1 = i1 * VerticesPerRow;
				int k1 = (1 - i1) * VerticesPerRow;
				if (!Triangles.RetrieveNextRow(NodesinitialV, k1, VerticesPerRow, matrix, numOfComp))
				{
					return;
				}
				VerticesNodes[] nodeTmp = new VerticesNodes[3];
				for (int l1 = 1; l1 < VerticesPerRow; l1++)
				{
					nodeTmp[0] = NodesinitialV[j1 + l1];
					nodeTmp[1] = NodesinitialV[k1 + l1 - 1];
					nodeTmp[2] = NodesinitialV[j1 + l1 - 1];
					CreateTriangle(renderingSurface, fillOpacity, nodeTmp);
					nodeTmp[2] = NodesinitialV[k1 + l1];
					CreateTriangle(renderingSurface, fillOpacity, nodeTmp);
				}
				i1 = 1 - i1;
			}
		}

		private static void CreateTriangle(PdfStripRenderingSurface<int> renderingSurface, int fillOpacity, VerticesNodes[] nodes)
		{
			double dThird = nodes[0].Y;
			double max = nodes[0].Y;
			for (int i = 1; i < 3; ++i)
			{
				if (dThird > nodes[i].Y)
				{
					dThird = nodes[i].Y;
				}
				if (max < nodes[i].Y)
				{
					max = nodes[i].Y;
				}
			}
			if (dThird == max)
			{
				return;
			}
			int j = (int)Math.Floor(dThird);
			int k = (int)Math.Ceiling(max);
			if (j < 0)
			{
				j = 0;
			}
			//initializes the bitmap width and height
			int xTrimmed = renderingSurface.Width;
			int Width = renderingSurface.Height;
			byte[] buffer = new byte[4];
			double[] lastX = new double[3];
			double[] lastV = new double[3];
			double[] lastG = new double[3];
			double[] lastW = new double[3];
			int i3 = 2, j3 = 1, k3 = 0, l3 = 3;
			int[][] data = renderingSurface.Bitmap;
			buffer[l3] = (byte)fillOpacity;
			if (k >= Width)
			{
				k = Width - 1;
			}
			for (int i1 = j; i1 <= k; ++i1)
			{
				int j1 = 0;
				for (int k1 = 0; k1 < 3; ++k1)
				{
					VerticesNodes nodek1 = nodes[k1];
					VerticesNodes nodel1 = nodes[(k1 + 1) % 3];
					if (FindIntervals(i1, nodek1.X, nodek1.Y, nodel1.X, nodel1.Y, ref lastX[j1]))
					{
						lastV[j1] = nodek1.V + (nodel1.V - nodek1.V) * (i1 - nodek1.Y) / (nodel1.Y - nodek1.Y);
						lastG[j1] = nodek1.G + (nodel1.G - nodek1.G) * (i1 - nodek1.Y) / (nodel1.Y - nodek1.Y);
						lastW[j1] = nodek1.W + (nodel1.W - nodek1.W) * (i1 - nodek1.Y) / (nodel1.Y - nodek1.Y);
						j1++;
					}
				}
				if (j1 == 2)
				{
					int i2;
					int j2;
					int k2;
					int l2;
					if (lastX[0] < lastX[1])
					{
						i2 = (int)Math.Floor(lastX[0]);
						j2 = (int)Math.Ceiling(lastX[1]);
						k2 = 0;
						l2 = 1;
					}
					else
					{
						i2 = (int)Math.Floor(lastX[1]);
						j2 = (int)Math.Ceiling(lastX[0]);
						k2 = 1;
						l2 = 0;
					}
					int startX = i2;
					int endX = j2;
					if (startX < 0)
					{
						startX = 0;
					}
					if (endX > xTrimmed)
					{
						endX = xTrimmed;
					}
					double dDelta1 = (lastV[l2] - lastV[k2]) / (j2 - i2);
					double dDelta2 = (lastG[l2] - lastG[k2]) / (j2 - i2);
					double dDelta3 = (lastW[l2] - lastW[k2]) / (j2 - i2);
					double dTmp1 = lastV[k2] + (startX - i2) * dDelta1;
					double dTmp2 = lastG[k2] + (startX - i2) * dDelta2;
					double dTmp3 = lastW[k2] + (startX - i2) * dDelta3;
					for (int xl1 = startX; xl1 < endX; ++xl1)
					{
						dTmp1 += dDelta1;
						dTmp2 += dDelta2;
						dTmp3 += dDelta3;
						buffer[i3] = (byte)(dTmp1 * 255.0 + 0.5);
						buffer[j3] = (byte)(dTmp2 * 255.0 + 0.5);
						buffer[k3] = (byte)(dTmp3 * 255.0 + 0.5);
						System.Buffer.BlockCopy(buffer, 0, data[i1], xl1 * 4, 4);
					}
				}
			}
		}

		private static void CreateTriangle(PdfStripRenderingSurface<byte> renderingSurface, int fillOpacity, VerticesNodes[] nodes)
		{
			double dThird = nodes[0].Y;
			double max = nodes[0].Y;
			for (int i = 1; i < 3; ++i)
			{
				if (dThird > nodes[i].Y)
				{
					dThird = nodes[i].Y;
				}
				if (max < nodes[i].Y)
				{
					max = nodes[i].Y;
				}
			}
			if (dThird == max)
			{
				return;
			}
			int j = (int)Math.Floor(dThird);
			int k = (int)Math.Ceiling(max);
			if (j < 0)
			{
				j = 0;
			}
			// initializes the bitmap width and height
			int xTrimmed = renderingSurface.Width;
			int width = renderingSurface.Height;
			byte[] buffer = new byte[4];
			double[] lastX = new double[3];
			double[] lastV = new double[3];
			double[] lastG = new double[3];
			double[] lastW = new double[3];
			int i3 = 0, j3 = 1, k3 = 2, l3 = 3;
			byte[][] data = renderingSurface.Bitmap;
			buffer[l3] = (byte)fillOpacity;
			if (k >= width)
			{
				k = width - 1;
			}

			for (int yl1 = j; yl1 <= k; ++yl1)
			{
				int pointsFound = 0;
				for (int sideIndex = 0; sideIndex < 3; ++sideIndex)
				{
					VerticesNodes edgeStartNode = nodes[sideIndex];
					VerticesNodes edgeEndNode = nodes[(sideIndex + 1) % 3];
					if (FindIntervals(yl1, edgeStartNode.X, edgeStartNode.Y, edgeEndNode.X, edgeEndNode.Y, ref lastX[pointsFound]))
					{
						lastV[pointsFound] = edgeStartNode.V + (edgeEndNode.V - edgeStartNode.V) * (yl1 - edgeStartNode.Y) / (edgeEndNode.Y - edgeStartNode.Y);
						lastG[pointsFound] = edgeStartNode.G + (edgeEndNode.G - edgeStartNode.G) * (yl1 - edgeStartNode.Y) / (edgeEndNode.Y - edgeStartNode.Y);
						lastW[pointsFound] = edgeStartNode.W + (edgeEndNode.W - edgeStartNode.W) * (yl1 - edgeStartNode.Y) / (edgeEndNode.Y - edgeStartNode.Y);
						pointsFound++;
					}
				}
				if (pointsFound == 2)
				{
					int startX1, endX1, firstIndex, secondIndex;
					if (lastX[0] < lastX[1])
					{
						startX1 = (int)Math.Floor(lastX[0]);
						endX1 = (int)Math.Ceiling(lastX[1]);
						firstIndex = 0;
						secondIndex = 1;
					}
					else
					{
						startX1 = (int)Math.Floor(lastX[1]);
						endX1 = (int)Math.Ceiling(lastX[0]);
						firstIndex = 1;
						secondIndex = 0;
					}
					int startX = startX1;
					int endX = endX1;
					if (startX < 0)
					{
						startX = 0;
					}
					if (endX > xTrimmed)
					{
						endX = xTrimmed;
					}
					double deltaV = (lastV[secondIndex] - lastV[firstIndex]) / (endX1 - startX1);
					double deltaG = (lastG[secondIndex] - lastG[firstIndex]) / (endX1 - startX1);
					double dDelta3 = (lastW[secondIndex] - lastW[firstIndex]) / (endX1 - startX1);
					double selectedV = lastV[firstIndex] + (startX - startX1) * deltaV;
					double dTmp2 = lastG[firstIndex] + (startX - startX1) * deltaG;
					double selectedW = lastW[firstIndex] + (startX - startX1) * dDelta3;
					for (int xl1 = startX; xl1 < endX; ++xl1)
					{
						selectedV += deltaV;
						dTmp2 += deltaG;
						selectedW += dDelta3;
						buffer[i3] = (byte)(selectedV * 255.0 + 0.5);
						buffer[j3] = (byte)(dTmp2 * 255.0 + 0.5);
						buffer[k3] = (byte)(selectedW * 255.0 + 0.5);
						Buffer.BlockCopy(buffer, 0, data[yl1], xl1 * 4, 4);
					}
				}
			}
		}

		internal static void RenderPatternSha(GraphicShading shading, PdfRenderingSurface renderingSurface, PdfMatrix matrix, int fillOpacity, int numOfComp)
		{
            //if the backend bitmap is defined using int (4-byte ARGB format)
			if (renderingSurface as PdfIntRenderingSurface != null)
			{
				PdfMatrix shadingMatrix = CalcCoordinatesMatrix(shading, matrix);
				if (shadingMatrix == null)
				{
					return;
				}
				PdfCosArray DomainCos = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
				if (DomainCos.Length < 4)
				{
					return;
				}
				double d0 = DomainCos.GetElementAsNumber(0);
				double d1 = DomainCos.GetElementAsNumber(1);
				double d2 = DomainCos.GetElementAsNumber(2);
				double d3 = DomainCos.GetElementAsNumber(3);
                //initializes the bitmap width and height
				int j = renderingSurface.Width;
				int height = renderingSurface.Height;
				double[] argument = new double[2];
				byte[] colors = new byte[4];
				colors[3] = (byte)fillOpacity;
				int[] tabBitmap = ((PdfIntRenderingSurface)renderingSurface).Bitmap;
				for (int i1 = 0; i1 < height; ++i1)
				{
					for (int j1 = 0; j1 < j; ++j1)
					{
						double dXLocal = j1;
						double dYLocal = i1;
                        //transforms the x and y of the pixel of the device coordinate system to the target coordinate system's respective coordinates
                        shadingMatrix.TransformPoint(ref dXLocal, ref dYLocal);
						if (dXLocal < d0 || dXLocal > d1 || dYLocal < d2 || dYLocal > d3)
						{
							continue;
						}
						argument[0] = dXLocal;
						argument[1] = dYLocal;
						double[] Unboxed = shading.CalculateColor(argument);
						shading.ColorSpace.ConvertToRgb(Unboxed, 0, colors, 0, numOfComp);
						tabBitmap[i1 * j + j1] = (fillOpacity << 24) + (colors[0] << 16) + (colors[1] << 8) + colors[2];
					}
				}
				return;
			}

            //if the backend bitmap is defined using byte (4-byte RGBA format)
			if (renderingSurface as PdfByteRenderingSurface != null)
			{

				PdfMatrix shadingMatrix = CalcCoordinatesMatrix(shading, matrix);
				if (shadingMatrix == null)
				{
					return;
				}
				PdfCosArray DomainCos = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
				if (DomainCos.Length < 4)
				{
					return;
				}
				double d0 = DomainCos.GetElementAsNumber(0);
				double d1 = DomainCos.GetElementAsNumber(1);
				double d2 = DomainCos.GetElementAsNumber(2);
				double d3 = DomainCos.GetElementAsNumber(3);
                //initializes the bitmap width and height
				int j = renderingSurface.Width;
				int height = renderingSurface.Height;
				double[] argument = new double[2];
				byte[] colors = new byte[4];
				colors[3] = (byte)fillOpacity;
				byte[] tabBitmap = ((PdfByteRenderingSurface)renderingSurface).Bitmap;
				for (int i1 = 0; i1 < height; ++i1)
				{
					for (int j1 = 0; j1 < j; ++j1)
					{
						double dXLocal = j1;
						double dYLocal = i1;
                        //transforms the x and y of the pixel of the device coordinate system to the target coordinate system's respective coordinates
                        shadingMatrix.TransformPoint(ref dXLocal, ref dYLocal);
						if (dXLocal < d0 || dXLocal > d1 || dYLocal < d2 || dYLocal > d3)
						{
							continue;
						}
						argument[0] = dXLocal;
						argument[1] = dYLocal;
						double[] Unboxed = shading.CalculateColor(argument);
						shading.ColorSpace.ConvertToRgb(Unboxed, 0, colors, 0, numOfComp);
						Buffer.BlockCopy(colors, 0, tabBitmap, (i1 * j + j1) * 4, 4);
					}
				}
			}
		}

		internal static void RenderPatternRad(GraphicShading shading, PdfRenderingSurface renderingSurface, PdfMatrix matrix, int fillOpacity, int numOfComp)
		{
			PdfCosArray CoordincatesCos = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (CoordincatesCos == null
				|| CoordincatesCos.Length < 4)
			{
				return;
			}
			double minX = CoordincatesCos.GetElementAsNumber(0);
			double minY = CoordincatesCos.GetElementAsNumber(1);
			double maxX = CoordincatesCos.GetElementAsNumber(2);
			double maxY = CoordincatesCos.GetElementAsNumber(3);
			double from = 0.0;
			double to = 1.0;
			PdfCosArray rangeCos = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (rangeCos != null)
			{
				if (rangeCos.Length > 1)
				{
					from = rangeCos.GetElementAsNumber(0);
					to = rangeCos.GetElementAsNumber(1);
				}
			}
            //initializes the bitmap width and height
			int j = renderingSurface.Width;
			int height = renderingSurface.Height;

			double dX = maxX - minX;
			double dY = maxY - minY;
			double k = dX * dX + dY * dY;

			PdfMatrix coordinatesMatrix = new PdfMatrix(matrix);
			coordinatesMatrix.Invert();

			Array tabBitmap = null;
            //variables initialization
			int i = 0;
			int j1 = 0;
			int k1 = 0;
			int l1 = 0;
			if (renderingSurface is PdfIntRenderingSurface)
			{
				tabBitmap = ((PdfIntRenderingSurface)renderingSurface).Bitmap;
				l1 = 3;
				i = 2;
				j1 = 1;
			}
			else
			{
				if (renderingSurface as PdfByteRenderingSurface != null)
				{
					i = 0;
					j1 = 1;
					k1 = 2;
					l1 = 3;
					tabBitmap = ((PdfByteRenderingSurface)renderingSurface).Bitmap;
				}
			}
			if (tabBitmap != null)
			{
				double[] argument1 = new double[1];
				byte[] argument2 = new byte[1024];
				byte[] colors = new byte[3];
				for (int i1 = 0; i1 < FcalculateSteps; ++i1)
				{
					argument1[0] = (to - from) * i1 / FcalculateSteps + from;
					double[] Unboxed = shading.CalculateColor(argument1);
					shading.ColorSpace.ConvertToRgb(Unboxed, 0, colors, 0, numOfComp);
					argument2[4 * i1 + l1] = (byte)fillOpacity;
					argument2[4 * i1 + i] = colors[0];
					argument2[4 * i1 + j1] = colors[1];
					argument2[4 * i1 + k1] = colors[2];
				}
				for (int yl1 = 0; yl1 < height; ++yl1)
				{
					for (int xl1 = 0; xl1 < j; ++xl1)
					{
						double dXLocal = xl1;
						double dYLocal = yl1;
						coordinatesMatrix.TransformPoint(ref dXLocal, ref dYLocal);
						int i2 = (int)(((dXLocal - minX) * dX + (dYLocal - minY) * dY) / k * 255);
						if (i2 < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}
							i2 = 0;
						}
						else
						{
							if (i2 >= FcalculateSteps)
							{
								if (!shading.Extend[1])
								{
									continue;
								}
								i2 = 255;
							}
						}
						Buffer.BlockCopy(argument2, i2 * 4, tabBitmap, (yl1 * j + xl1) * 4, 4);
					}
				}
			}
		}

		internal static void RenderPatternRad1(GraphicShading shading, PdfRenderingSurface renderingSurface, PdfMatrix matrix, int fillOpacity, int numOfComp)
		{
			PdfCosArray CoordincatesCos = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (CoordincatesCos == null
				|| CoordincatesCos.Length < 6)
			{
				return;
			}
			double x1 = CoordincatesCos.GetElementAsNumber(0);
			double y1 = CoordincatesCos.GetElementAsNumber(1);
			double dR1 = CoordincatesCos.GetElementAsNumber(2);
			double x2 = CoordincatesCos.GetElementAsNumber(3);
			double dy2 = CoordincatesCos.GetElementAsNumber(4);
			double dR2 = CoordincatesCos.GetElementAsNumber(5);
			double d0 = 0.0;
			double d1 = 1.0;
			PdfCosArray domainCos = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domainCos != null)
			{
				if (domainCos.Length > 1)
				{
					d0 = domainCos.GetElementAsNumber(0);
					d1 = domainCos.GetElementAsNumber(1);
				}
			}
			double dxy = (x1 - x2) * (x1 - x2) + (y1 - dy2) * (y1 - dy2) - (dR1 - dR2) * (dR1 - dR2);
            //initializes the bitmap width and height
			int j = renderingSurface.Width;
			int height = renderingSurface.Height;
			PdfMatrix matrixInverted = new PdfMatrix(matrix);
			matrixInverted.Invert();
            
			bool extend = false;
			if (dR1 > dR2 && Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - dy2) * (y1 - dy2)) < dR1 - dR2)
			{
				extend = true;
			}

			Array tabBitmap = null;
            //variable initialization
			int i = 0;
			int j1 = 0;
			int k1 = 0;
			int l1 = 0;
			if (renderingSurface is PdfIntRenderingSurface)
			{
				tabBitmap = ((PdfIntRenderingSurface)renderingSurface).Bitmap;
				l1 = 3;
				i = 2;
				j1 = 1;
				k1 = 0;
			}
			else
			{
				if (renderingSurface as PdfByteRenderingSurface != null)
				{
					i = 0;
					j1 = 1;
					k1 = 2;
					l1 = 3;
					tabBitmap = ((PdfByteRenderingSurface)renderingSurface).Bitmap;
				}
			}
			if (tabBitmap != null)
			{
				double[] Unboxed1 = new double[1];
				byte[] tabColor = new byte[1024];
				byte[] fillColor = new byte[3];
				double td;
				double a, b;
				int d;

				for (int i1 = 0; i1 < FcalculateSteps; ++i1)
				{
					Unboxed1[0] = (d1 - d0) * i1 / FcalculateSteps + d0;
					double[] Unboxed = shading.CalculateColor(Unboxed1);
					shading.ColorSpace.ConvertToRgb(Unboxed, 0, fillColor, 0, numOfComp);
					tabColor[4 * i1 + l1] = (byte)fillOpacity;
					tabColor[4 * i1 + i] = fillColor[0];
					tabColor[4 * i1 + j1] = fillColor[1];
					tabColor[4 * i1 + k1] = fillColor[2];
				}
				// for (double x, y) in the pattern system, solve for t such that
				// (x - c0.x - tc.x)^2 + (y - c0.y - tc.y)^2 = tr^2
				for (int yl1 = 0; yl1 < height; ++yl1)
				{
					for (int xl1 = 0; xl1 < j; ++xl1)
					{
						double x = xl1;
						double y = yl1;
						matrixInverted.TransformPoint(ref x, ref y);
						double dA = -2 * ((x - x1) * (x2 - x1) + (y - y1) * (dy2 - y1) + dR1 * (dR2 - dR1));
						double dB = (x - x1) * (x - x1) + (y - y1) * (y - y1) - dR1 * dR1;
						if (dxy == 0)
						{
							td = -dB / dA;
						}
						else
						{
							double det = dA * dA - 4 * dxy * dB;
							if (det < 0)
							{
								continue;
							}
							double sqrtDet = Math.Sqrt(det);
							if (dxy > 0)
							{
								a = (-dA - sqrtDet) / (2 * dxy);
								b = (-dA + sqrtDet) / (2 * dxy);
							}
							else
							{
								b = (-dA - sqrtDet) / (2 * dxy);
								a = (-dA + sqrtDet) / (2 * dxy);
							}
							// use the larger t, if legal; otherwise use the smaller t
							if (extend)
							{
								if (a >= 0 || shading.Extend[0])
								{
									td = a;
								}
								else
								{
									td = b;
								}
							}
							else
							{
								if (b <= 1 || shading.Extend[1])
								{
									td = b;
								}
								else
								{
									td = a;
								}
							}
							if (dR1 + td * (dR2 - dR1) < 0)
							{
								continue;
							}
						}
						// td is the 't' parameter from t0 to t1
						d = (int)(td * 255);
						if (d < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}
							d = 0;
						}
						if (d >= FcalculateSteps)
						{
							if (!shading.Extend[1])
							{
								continue;
							}
							d = 255;
						}
						Buffer.BlockCopy(tabColor, d * 4, tabBitmap, (yl1 * j + xl1) * 4, 4);
					}
				}
			}
		}

		internal static void RenderPatternSta(GraphicShading shading, PdfRenderingSurface renderingSurface, PdfMatrix matrix, int fillOpacity, int numOfComp)
		{
			ShadedTriangleList Triangles = new ShadedTriangleList();
			if (!Triangles.RetrieveFromShading(shading))
			{
				return;
			}
			VerticesNodes[] Nodesinitial = new VerticesNodes[3]
			{
				new VerticesNodes(), new VerticesNodes(), new VerticesNodes()
			};
			while (!Triangles.EndOfList)
			{
				VerticesNodes NodeTmp = new VerticesNodes();
				int decode = Triangles.GetNextVertices(NodeTmp, matrix, numOfComp);
				if (decode == 0)
				{
					Nodesinitial[0] = NodeTmp;
					for (int i = 1; i < 3; i++)
					{
						int ln = Triangles.GetNextVertices(Nodesinitial[i], matrix, numOfComp);
					}
				}
				else
				{
					if (decode == 1)
					{
						Nodesinitial[0] = Nodesinitial[1];
					}
					Nodesinitial[1] = Nodesinitial[2];
					Nodesinitial[2] = NodeTmp;
				}
				CreateTriangle(renderingSurface, fillOpacity, Nodesinitial);
			}
		}

		internal static void RenderPatternLat(GraphicShading shading, PdfRenderingSurface renderingSurface, PdfMatrix matrix, int fillOpacity, int numOfComp)
		{
			int VerticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
			if (VerticesPerRow < 2)
			{
				return;
			}
			ShadedTriangleList Triangles = new ShadedTriangleList();
			if (!Triangles.RetrieveFromShading(shading))
			{
				return;
			}
			VerticesNodes[] NodesinitialV = new VerticesNodes[VerticesPerRow * 2];

			for (int i = 0; i < NodesinitialV.Length; i++)
			{
				NodesinitialV[i] = new VerticesNodes();
			}
			if (!Triangles.RetrieveNextRow(NodesinitialV, 0, VerticesPerRow, matrix, numOfComp))
			{
				return;
			}
			int i1 = 0;
			while (true)
			{
				int j1 = i1 * VerticesPerRow;
				int k1 = (1 - i1) * VerticesPerRow;
				if (!Triangles.RetrieveNextRow(NodesinitialV, k1, VerticesPerRow, matrix, numOfComp))
				{
					return;
				}
				VerticesNodes[] NodeTmp = new VerticesNodes[3];
				for (int l1 = 1; l1 < VerticesPerRow; l1++)
				{
					NodeTmp[0] = NodesinitialV[j1 + l1];
					NodeTmp[1] = NodesinitialV[k1 + l1 - 1];
					NodeTmp[2] = NodesinitialV[j1 + l1 - 1];
					CreateTriangle(renderingSurface, fillOpacity, NodeTmp);
					NodeTmp[2] = NodesinitialV[k1 + l1];
					CreateTriangle(renderingSurface, fillOpacity, NodeTmp);
				}
				i1 = 1 - i1;
			}
		}

		private static void CreateTriangle(PdfRenderingSurface renderingSurface, int fillOpacity, VerticesNodes[] nodes)
		{
			double dThird = nodes[0].Y;
			double max = nodes[0].Y;
			for (int i = 1; i < 3; ++i)
			{
				if (dThird > nodes[i].Y)
				{
					dThird = nodes[i].Y;
				}
				if (max < nodes[i].Y)
				{
					max = nodes[i].Y;
				}
			}
			if (dThird == max)
			{
				return;
			}
			int j = (int)Math.Floor(dThird);
			int k = (int)Math.Ceiling(max);
			if (j < 0)
			{
				j = 0;
			}
            //initializes the bitmap width and height
			int xTrimmed = renderingSurface.Width;
			int Width = renderingSurface.Height;
			byte[] buffer = new byte[4];
			double[] lastX = new double[3];
			double[] lastV = new double[3];
			double[] lastG = new double[3];
			double[] lastW = new double[3];
			Array tabBitmap = null;
            //variables initialization
			int m = 0;
			int n = 0;
			int i1 = 0;
			int j1 = 0;
			if (renderingSurface is PdfIntRenderingSurface)
			{
				tabBitmap = ((PdfIntRenderingSurface)renderingSurface).Bitmap;
				j1 = 3;
				m = 2;
				n = 1;
				i1 = 0;
			}
			else
			{
				PdfByteRenderingSurface pixelSurface = renderingSurface as PdfByteRenderingSurface;
				if (pixelSurface != null)
				{
					m = 0;
					n = 1;
					i1 = 2;
					j1 = 3;
					tabBitmap = pixelSurface.Bitmap;
				}
			}
			buffer[j1] = (byte)fillOpacity;
			if (k >= Width)
			{
				k = Width - 1;
			}
			for (int xl1 = j; xl1 <= k; ++xl1)
			{
				int pointsFound = 0;
				for (int yl1 = 0; yl1 < 3; ++yl1)
				{
					VerticesNodes nodk = nodes[yl1];
					VerticesNodes nodl = nodes[(yl1 + 1) % 3];
					if (FindIntervals(xl1, nodk.X, nodk.Y, nodl.X, nodl.Y, ref lastX[pointsFound]))
					{
						lastV[pointsFound] = nodk.V + (nodl.V - nodk.V) * (xl1 - nodk.Y) / (nodl.Y - nodk.Y);
						lastG[pointsFound] = nodk.G + (nodl.G - nodk.G) * (xl1 - nodk.Y) / (nodl.Y - nodk.Y);
						lastW[pointsFound] = nodk.W + (nodl.W - nodk.W) * (xl1 - nodk.Y) / (nodl.Y - nodk.Y);
						pointsFound++;
					}
				}
				if (pointsFound == 2)
				{
					int i2;
					int j2;
					int k2;
					int l2;
					if (lastX[0] < lastX[1])
					{
						i2 = (int)Math.Floor(lastX[0]);
						j2 = (int)Math.Ceiling(lastX[1]);
						k2 = 0;
						l2 = 1;
					}
					else
					{
						i2 = (int)Math.Floor(lastX[1]);
						j2 = (int)Math.Ceiling(lastX[0]);
						k2 = 1;
						l2 = 0;
					}
					int i3 = i2;
					int j3 = j2;
					if (i3 < 0)
					{
						i3 = 0;
					}
					if (j3 > xTrimmed)
					{
						j3 = xTrimmed;
					}
					double dDelta1 = (lastV[l2] - lastV[k2]) / (j2 - i2);
					double dDelta2 = (lastG[l2] - lastG[k2]) / (j2 - i2);
					double dDelta3 = (lastW[l2] - lastW[k2]) / (j2 - i2);
					double dTmp1 = lastV[k2] + (i3 - i2) * dDelta1;
					double dTmp2 = lastG[k2] + (i3 - i2) * dDelta2;
					double dTmp3 = lastW[k2] + (i3 - i2) * dDelta3;
					for (int column = i3; column < j3; ++column)
					{
						dTmp1 += dDelta1;
						dTmp2 += dDelta2;
						dTmp3 += dDelta3;
						buffer[m] = (byte)(dTmp1 * 255.0 + 0.5);
						buffer[n] = (byte)(dTmp2 * 255.0 + 0.5);
						buffer[i1] = (byte)(dTmp3 * 255.0 + 0.5);
						Buffer.BlockCopy(buffer, 0, tabBitmap, (xl1 * xTrimmed + column) * 4, 4);
					}
				}
			}
		}
	}
}
