using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    internal class ConnectionSerializer
    {
        internal const int uriCount = 256;

        public ConnectionSerializer()
		{
		}

		/// <summary>
		/// Calculate inverse matrix from shading matrix.
		/// </summary>
		private static PdfMatrix GeneratePackage(GraphicShading shading, PdfMatrix matrix)
		{
			PdfMatrix mtx = new PdfMatrix();
			PdfCosArray cosShadingMatrix = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
			if (cosShadingMatrix != null)
			{
				mtx = new PdfMatrix(cosShadingMatrix.GetElementAsNumber(0),
					cosShadingMatrix.GetElementAsNumber(1),
					cosShadingMatrix.GetElementAsNumber(2),
					cosShadingMatrix.GetElementAsNumber(3),
					cosShadingMatrix.GetElementAsNumber(4),
					cosShadingMatrix.GetElementAsNumber(5));
			}
			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();

			// calculate source matrix
			PdfMatrix sourceMatrix = new PdfMatrix(mtx);
			sourceMatrix.Invert();

			inverseMatrix.Multiply(sourceMatrix, true);

			return inverseMatrix;
		}

		/// <summary>
		///  Intersect a scan line with an edge; returns false when the scan line misses the edge.
		/// </summary>
		private static bool ResolveClient(int x, double x0, double x1, double x2, double x3, ref double y)
		{
			if (x1 == x3)
			{
				return false;
			}
			if (x1 < x3)
			{
				if (x < x1 || x >= x3)
				{
					return false;
				}
			}
			else
			{
				if (x < x3 || x >= x1)
				{
					return false;
				}
			}
			y = x0 + (x2 - x0) * (x - x1) / (x3 - x1);
			return true;
		}

		/// <summary>
		/// Draw bitmap for "Function based shading".
		/// </summary>
		/// <param name="shading">The shading.</param>
		/// <param name="bitmap">Target bitmap.</param>
		/// <param name="matrix">Active matrix.</param>
		/// <param name="alpha">Alpha.</param>
		/// <param name="splashBackground">Background</param>
		internal static void UpdateWindow(GraphicShading shading, PdfStripRenderingSurface<int> bitmap, PdfMatrix matrix, int alpha, int splashBackground)
		{
			int x, y;
			double[] color,
				vec = new double[2];
			double xc, yc;
			byte[] rgb = new byte[4];
			int width = bitmap.Width,
				height = bitmap.Height;
			int[][] surface = bitmap.Bitmap;

			// get inverse matrix.
			PdfMatrix matrixInv = GeneratePackage(shading, matrix);
			if (matrixInv == null)
			{
				return;
			}

			// get bounding box.
			double x0, y0, x1, y1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
			{
				return;
			}
			x0 = domain.GetElementAsNumber(0);
			x1 = domain.GetElementAsNumber(1);
			y0 = domain.GetElementAsNumber(2);
			y1 = domain.GetElementAsNumber(3);
			rgb[3] = (byte)alpha;
			for (y = 0; y < height; y++)
			{
				for (x = 0; x < width; x++)
				{
					xc = x;
					yc = y;
					matrixInv.TransformPoint(ref xc, ref yc);

					if (xc < x0 || xc > x1 || yc < y0 || yc > y1)
						continue;

					vec[0] = xc;
					vec[1] = yc;
					color = shading.CalculateColor(vec);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, splashBackground);
					surface[y][x] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
				}
			}
		}
		internal static void UpdateWindow(GraphicShading shading, PdfStripRenderingSurface<byte> bitmap, PdfMatrix matrix, int alpha, int splashBackground)
		{
			int x, y;
			double[] color,
				vec = new double[2];
			double xc, yc;
			byte[] rgb = new byte[4];
			int width = bitmap.Width,
				height = bitmap.Height;
			byte[][] surface = bitmap.Bitmap;

			// get inverse matrix.
			PdfMatrix matrixInv = GeneratePackage(shading, matrix);
			if (matrixInv == null)
			{
				return;
			}

			// get bounding box.
			double x0, y0, x1, y1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
			{
				return;
			}
			x0 = domain.GetElementAsNumber(0);
			x1 = domain.GetElementAsNumber(1);
			y0 = domain.GetElementAsNumber(2);
			y1 = domain.GetElementAsNumber(3);
			rgb[3] = (byte)alpha;
			for (y = 0; y < height; y++)
			{
				for (x = 0; x < width; x++)
				{
					xc = x;
					yc = y;
					matrixInv.TransformPoint(ref xc, ref yc);

					if (xc < x0 || xc > x1 || yc < y0 || yc > y1)
						continue;

					vec[0] = xc;
					vec[1] = yc;
					color = shading.CalculateColor(vec);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, splashBackground);
					System.Buffer.BlockCopy(rgb, 0, surface[y], x *4, 4);
				}
			}
		}

		/// <summary>
		///  Draw bitmap for "axial shading".
		/// </summary>
		/// <param name="shading">The shading.</param>
		internal static void RebuildBitmap(GraphicShading shading, PdfStripRenderingSurface<int> bitmap, PdfMatrix matrix, int alpha, int splashBackground)
		{
			// get coordinate for start/end point.
			PdfCosArray cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (cosCoords == null || cosCoords.Length < 4)
				return;

			double cx0,
				cy0,
				cx1,
				cy1;
			cx0 = cosCoords.GetElementAsNumber(0);
			cy0 = cosCoords.GetElementAsNumber(1);
			cx1 = cosCoords.GetElementAsNumber(2);
			cy1 = cosCoords.GetElementAsNumber(3);

			double t0 = 0,
				t1 = 1;
			PdfCosArray cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (cosDomain != null)
			{
				if (cosDomain.Length > 1)
				{
					t0 = cosDomain.GetElementAsNumber(0);
					t1 = cosDomain.GetElementAsNumber(1);
				}
			}

			int width = bitmap.Width,
				height = bitmap.Height;

			double dx = cx1 - cx0,
				dy = cy1 - cy0,
				dl = dx*dx + dy*dy;

			// get inverse matrix.
			PdfMatrix matrixInv = new PdfMatrix(matrix);
			matrixInv.Invert();

			int[][] surface = bitmap.Bitmap;

			int reverseColorIndex = 3;
			int rgbBIndex = 2;
			int rgbGIndex = 1;
			int rgbRIndex = 0;

			// Cache gradient colors.
			int n = uriCount;
			double[] vec = new double[1];
			double[] color;
			byte[] pad = new byte[n << 2];
			byte[] rgb = new byte[3];
			for (int i = 0; i < n; i++)
			{
				vec[0] = ((t1 - t0) * i) / n + t0;
				color = shading.CalculateColor(vec);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, splashBackground);
				pad[(i << 2) + reverseColorIndex] = (byte)alpha;
				pad[(i << 2) + rgbBIndex] = rgb[0];
				pad[(i << 2) + rgbGIndex] = rgb[1];
				pad[(i << 2) + rgbRIndex] = rgb[2];
			}

			// The subpixel method is consistent with Function-based Shading
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double xc = x, yc = y;  // center
					matrixInv.TransformPoint(ref xc, ref yc);
					// Calculate t from angle and use it to query the pad gradient
					int i = (int)((((xc - cx0) * dx + (yc - cy0) * dy) / dl) * 255);

					// Clamp to start/end color
					if (i < 0)
					{

						if (!shading.Extend[0])
							continue;
						i = 0;
					}
					else if (i >= n)
					{

						if (!shading.Extend[1])
							continue;
						i = 255;
					}

					// bitmap[y][x] = rgb[i]
					System.Buffer.BlockCopy(pad, (i << 2), surface[y], x << 2, 4);
				}
			}
		}
		internal static void RebuildBitmap(GraphicShading shading, PdfStripRenderingSurface<byte> bitmap, PdfMatrix matrix, int alpha, int splashBackground)
		{
			// get coordinate for start/end point.
			PdfCosArray cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (cosCoords == null || cosCoords.Length < 4)
				return;

			double cx0,
				cy0,
				cx1,
				cy1;
			cx0 = cosCoords.GetElementAsNumber(0);
			cy0 = cosCoords.GetElementAsNumber(1);
			cx1 = cosCoords.GetElementAsNumber(2);
			cy1 = cosCoords.GetElementAsNumber(3);

			double t0 = 0,
				t1 = 1;
			PdfCosArray cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (cosDomain != null)
			{
				if (cosDomain.Length > 1)
				{
					t0 = cosDomain.GetElementAsNumber(0);
					t1 = cosDomain.GetElementAsNumber(1);
				}
			}

			int width = bitmap.Width,
				height = bitmap.Height;

			double dx = cx1 - cx0,
				dy = cy1 - cy0,
				dl = dx*dx + dy*dy;

			// get inverse matrix.
			PdfMatrix matrixInv = new PdfMatrix(matrix);
			matrixInv.Invert();

			byte[][] surface = bitmap.Bitmap;

			int rgbRIndex = 0; // R
			int rgbGIndex = 1; // G
			int rgbBIndex = 2; // B
			int reverseColorIndex = 3;

			// Cache gradient colors.
			int n = uriCount;
			double[] vec = new double[1];
			double[] color;
			byte[] pad = new byte[n << 2];
			byte[] rgb = new byte[3];
			for (int i = 0; i < n; i++)
			{
				vec[0] = ((t1 - t0) * i) / n + t0;
				color = shading.CalculateColor(vec);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, splashBackground);
				pad[(i << 2) + reverseColorIndex] = (byte)alpha;
				pad[(i << 2) + rgbRIndex] = rgb[0];
				pad[(i << 2) + rgbGIndex] = rgb[1];
				pad[(i << 2) + rgbBIndex] = rgb[2];
			}

			// The subpixel method is consistent with Function-based Shading
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double xc = x, yc = y;  // center
					matrixInv.TransformPoint(ref xc, ref yc);
					// Calculate t from angle and use it to query the pad gradient
					int i = (int)((((xc - cx0) * dx + (yc - cy0) * dy) / dl) * 255);

					// Clamp to start/end color
					if (i < 0)
					{

						if (!shading.Extend[0])
							continue;
						i = 0;
					}
					else if (i >= n)
					{

						if (!shading.Extend[1])
							continue;
						i = 255;
					}

					// bitmap[y][x] = rgb[i]
					System.Buffer.BlockCopy(pad, (i << 2), surface[y], x << 2, 4);
				}
			}
		}

		/// <summary>
		/// Draw bitmap for "radial shading".
		/// </summary>
		internal static void SplitServer(GraphicShading shading, PdfStripRenderingSurface<int> bitmap, PdfMatrix matrix, int alpha, int splashBackground)
		{
			// get coordinate for start/end point.
			PdfCosArray cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (cosCoords == null || cosCoords.Length < 6)
				return;

			double cx0,
				cy0,
				cr0,
				cx1,
				cy1,
				cr1;
			cx0 = cosCoords.GetElementAsNumber(0);
			cy0 = cosCoords.GetElementAsNumber(1);
			cr0 = cosCoords.GetElementAsNumber(2);
			cx1 = cosCoords.GetElementAsNumber(3);
			cy1 = cosCoords.GetElementAsNumber(4);
			cr1 = cosCoords.GetElementAsNumber(5);
            
			double t0 = 0,
				t1 = 1;
			PdfCosArray cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (cosDomain != null)
			{
				if (cosDomain.Length > 1)
				{
					t0 = cosDomain.GetElementAsNumber(0);
					t1 = cosDomain.GetElementAsNumber(1);
				}
			}
			// Quadratic roots
			double a = (cx0 - cx1)*(cx0 - cx1) + (cy0 - cy1)*(cy0 - cy1) - (cr0 - cr1)*(cr0 - cr1);

			int width = bitmap.Width,
				height = bitmap.Height;

			// get inverse matrix.
			PdfMatrix matrixInv = new PdfMatrix(matrix);
			matrixInv.Invert();

			bool diff = false;
			if ((int)(System.Math.Sqrt((cx0 - cx1) *(cx0 - cx1) + (cy0 - cy1) *(cy0 - cy1))) < cr0 - cr1)
			{
				diff = true;
			}

			int[][] surface = bitmap.Bitmap;

			int reverseColorIndex = 3;
			int rgbBIndex = 2;
			int rgbGIndex = 1;
			int rgbRIndex = 0;

			// The subpixel method is consistent with Function-based Shading
			int n = uriCount;
			double[] vec = new double[1];
			double[] color;
			byte[] pad = new byte[n << 2];
			byte[] rgb = new byte[3];
			for (int i = 0; i < n; i++)
			{
				vec[0] = (t1 - t0) * i / n + t0;
				color = shading.CalculateColor(vec);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, splashBackground);
				pad[(i << 2) + reverseColorIndex] = (byte)alpha;
				pad[(i << 2) + rgbBIndex] = rgb[0];
				pad[(i << 2) + rgbGIndex] = rgb[1];
				pad[(i << 2) + rgbRIndex] = rgb[2];
			}

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double xc = x, yc = y;
					matrixInv.TransformPoint(ref xc, ref yc);

					double dx = -2 * ((xc - cx0) * (cx1 - cx0) + (yc - cy0) * (cy1 - cy0) + cr0 * (cr1 - cr0));
					double dy = (xc - cx0) * (xc - cx0) + (yc - cy0) * (yc - cy0) - cr0 * cr0;

					double theta;
					int i;
					if (a == 0)
					{
						theta = -dy / dx;
					}
					else
					{
						double delta = dx * dx - 4 * a * dy;
						// No roots, and continue.
						if (delta < 0)
							continue;
						double t = System.Math.Sqrt(delta);
						double root1, root2;
						if (a > 0)
						{
							root1 = (-dx - t) / (2 * a);
							root2 = (-dx + t) / (2 * a);
						}
						else
						{
							root2 = (-dx - t) / (2 * a);
							root1 = (-dx + t) / (2 * a);
						}
						if (diff)
						{
							// Select solution by (x, y).
							if ((root1 >= 0) || shading.Extend[0])
								theta = root1;
							else
								theta = root2;
						}
						else
						{
							// Select solution by r.
							if ((root2 > 1) && !shading.Extend[1])
								theta = root1;
							else
								theta = root2;
						}

						// Skip if the radius is negative.
						if (cr0 + theta * (cr1 - cr0) < 0)
							continue;
					}

					i = (int)(theta *255);

					// Query the gradient
					if (i < 0)
					{
						if (!shading.Extend[0])
							continue;
						i = 0;
					}
					if (i >= n)
					{
						if (!shading.Extend[1])
							continue;
						i = 255;
					}

					// bitmap[y][x] = rgb[i];
					System.Buffer.BlockCopy(pad, (i << 2), surface[y], x <<2, 4);
				}
			}
		}
		internal static void SplitServer(GraphicShading shading, PdfStripRenderingSurface<byte> bitmap, PdfMatrix matrix, int alpha, int splashBackground)
		{
			// get coordinate for start/end point.
			PdfCosArray cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (cosCoords == null || cosCoords.Length < 6)
				return;

			double cx0,
				cy0,
				cr0,
				cx1,
				cy1,
				cr1;
			cx0 = cosCoords.GetElementAsNumber(0);
			cy0 = cosCoords.GetElementAsNumber(1);
			cr0 = cosCoords.GetElementAsNumber(2);
			cx1 = cosCoords.GetElementAsNumber(3);
			cy1 = cosCoords.GetElementAsNumber(4);
			cr1 = cosCoords.GetElementAsNumber(5);
            
			double t0 = 0,
				t1 = 1;
			PdfCosArray cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (cosDomain != null)
			{
				if (cosDomain.Length > 1)
				{
					t0 = cosDomain.GetElementAsNumber(0);
					t1 = cosDomain.GetElementAsNumber(1);
				}
			}
			// Quadratic roots
			double a = (cx0 - cx1)*(cx0 - cx1) + (cy0 - cy1)*(cy0 - cy1) - (cr0 - cr1)*(cr0 - cr1);

			int width = bitmap.Width,
				height = bitmap.Height;

			// get inverse matrix.
			PdfMatrix matrixInv = new PdfMatrix(matrix);
			matrixInv.Invert();

			bool diff = false;
			if ((int)(System.Math.Sqrt((cx0 - cx1) *(cx0 - cx1) + (cy0 - cy1) *(cy0 - cy1))) < cr0 - cr1)
			{
				diff = true;
			}

			byte[][] surface = bitmap.Bitmap;

			int reverseColorIndex = 3;
			int rgbRIndex = 0;
			int rgbGIndex = 1;
			int rgbBIndex = 2;

			// The subpixel method is consistent with Function-based Shading
			int n = uriCount;
			double[] vec = new double[1];
			double[] color;
			byte[] pad = new byte[n << 2];
			byte[] rgb = new byte[3];
			for (int i = 0; i < n; i++)
			{
				vec[0] = (t1 - t0) * i / n + t0;
				color = shading.CalculateColor(vec);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, splashBackground);
				pad[(i << 2) + reverseColorIndex] = (byte)alpha;
				pad[(i << 2) + rgbRIndex] = rgb[0];
				pad[(i << 2) + rgbGIndex] = rgb[1];
				pad[(i << 2) + rgbBIndex] = rgb[2];
			}

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double xc = x, yc = y;
					matrixInv.TransformPoint(ref xc, ref yc);

					double dx = -2 * ((xc - cx0) * (cx1 - cx0) + (yc - cy0) * (cy1 - cy0) + cr0 * (cr1 - cr0));
					double dy = (xc - cx0) * (xc - cx0) + (yc - cy0) * (yc - cy0) - cr0 * cr0;

					double theta;
					int i;
					if (a == 0)
					{
						theta = -dy / dx;
					}
					else
					{
						double delta = dx * dx - 4 * a * dy;
						// No roots, and continue.
						if (delta < 0)
							continue;
						double t = System.Math.Sqrt(delta);
						double root1, root2;
						if (a > 0)
						{
							root1 = (-dx - t) / (2 * a);
							root2 = (-dx + t) / (2 * a);
						}
						else
						{
							root2 = (-dx - t) / (2 * a);
							root1 = (-dx + t) / (2 * a);
						}
						if (diff)
						{
							// Select solution by (x, y).
							if ((root1 >= 0) || shading.Extend[0])
								theta = root1;
							else
								theta = root2;
						}
						else
						{
							// Select solution by r.
							if ((root2 > 1) && !shading.Extend[1])
								theta = root1;
							else
								theta = root2;
						}

						// Skip if the radius is negative.
						if (cr0 + theta * (cr1 - cr0) < 0)
							continue;
					}

					i = (int)(theta *255);

					// Query the gradient
					if (i < 0)
					{
						if (!shading.Extend[0])
							continue;
						i = 0;
					}
					if (i >= n)
					{
						if (!shading.Extend[1])
							continue;
						i = 255;
					}

					// bitmap[y][x] = rgb[i];
					System.Buffer.BlockCopy(pad, (i << 2), surface[y], x <<2, 4);
				}
			}
		}

		/// <summary>
		///  Draw bitmap for "triangle shading".
		/// </summary>
		internal static void CheckQueue(GraphicShading shading, PdfStripRenderingSurface<int> bitmap, PdfMatrix matrix, int alpha, int splashBackground)
		{
			NodeInvoker loader = new NodeInvoker();
			if (!loader.SavePackage(shading))
			{
				return;
			}

			VectorType[] vertex = new VectorType[] { new VectorType(), new VectorType(), new VectorType() };

			// get vertices for "triangle shading"
			while (!loader.RemoveStub)
			{
				VectorType next = new VectorType();
				int retVal = loader.ToggleSelection(next, matrix, splashBackground);
				if (retVal == 0)
				{
					vertex[0] = next;
					for (int i = 1; i < 3; ++i)
					{
						retVal = loader.ToggleSelection(vertex[i], matrix, splashBackground);
					}
				}
				else
				{
					if (retVal == 1)
					{
						// replace vertex[0] by vertex[1]
						vertex[0] = vertex[1];
					}
					// replace vertex[1] by vertex[2]
					vertex[1] = vertex[2];
					vertex[2] = next;
				}
                DeploySymbol(bitmap, alpha, vertex);
			}
		}
		internal static void CheckQueue(GraphicShading shading, PdfStripRenderingSurface<byte> bitmap, PdfMatrix matrix, int alpha, int splashBackground)
		{
			NodeInvoker loader = new NodeInvoker();
			if (!loader.SavePackage(shading))
			{
				return;
			}

			VectorType[] vertex = new VectorType[] { new VectorType(), new VectorType(), new VectorType() };

			// get vertices for "triangle shading"
			while (!loader.RemoveStub)
			{
				VectorType next = new VectorType();
				int retVal = loader.ToggleSelection(next, matrix, splashBackground);
				if (retVal == 0)
				{
					vertex[0] = next;
					for (int i = 1; i < 3; ++i)
					{
						retVal = loader.ToggleSelection(vertex[i], matrix, splashBackground);
					}
				}
				else
				{
					if (retVal == 1)
					{
						// replace vertex[0] by vertex[1]
						vertex[0] = vertex[1];
					}
					// replace vertex[1] by vertex[2]
					vertex[1] = vertex[2];
					vertex[2] = next;
				}
                DeploySymbol(bitmap, alpha, vertex);
			}
		}

		/// <summary>
		/// Draw bitmap for "lattice-form triangle mesh shading".
		/// </summary>
		internal static void InsertProject(GraphicShading shading, PdfStripRenderingSurface<int> bitmap, PdfMatrix matrix, int alpha, int splashBackground)
		{
			int rowCount = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (rowCount < 2 || rowCount > int.MaxValue / 2) return;

			NodeInvoker loader = new NodeInvoker();
			if (!loader.SavePackage(shading))
			{
				return;
			}

			// get vertices for "lattice-form triangle shading"
			VectorType[] vertex = new VectorType[rowCount << 1];
			for (int i = 0; i < vertex.Length; ++i)
			{
				vertex[i] = new VectorType();
			}
			if (!loader.CloseStub(vertex, 0, rowCount, matrix, splashBackground))
			{
				return;
			}
			int oldIndex = 0;
			while (true)
			{
				int curIndex = oldIndex * rowCount;
				int nextIndex = (1 - oldIndex) * rowCount;
				if (!loader.CloseStub(vertex, nextIndex, rowCount, matrix, splashBackground))
				{
					break;
				}

				VectorType[] vertex3 = new VectorType[3];
				for (int x = 1; x < rowCount; ++x)
				{
					//createTriangle
					// |\
					// | \
					// |__\
					// |  /
					// | /
					// |/
					//
					vertex3[0] = vertex[curIndex + x];
					vertex3[1] = vertex[nextIndex + x - 1];
					vertex3[2] = vertex[curIndex + x - 1];
                    DeploySymbol(bitmap, alpha, vertex3);

					//createTriangle
					// __
					// \ |
					//  \|
					//   \
					//  /|
					// /_|

					vertex3[2] = vertex[nextIndex + x];
                    DeploySymbol(bitmap, alpha, vertex3);
				}
				oldIndex = 1 - oldIndex;
			}
		}
		internal static void InsertProject(GraphicShading shading, PdfStripRenderingSurface<byte> bitmap, PdfMatrix matrix, int alpha, int splashBackground)
		{
			int rowCount = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (rowCount < 2 || rowCount > int.MaxValue / 2) return;

			NodeInvoker loader = new NodeInvoker();
			if (!loader.SavePackage(shading))
			{
				return;
			}

			// get vertices for "lattice-form triangle shading"
			VectorType[] vertex = new VectorType[rowCount << 1];
			for (int i = 0; i < vertex.Length; ++i)
			{
				vertex[i] = new VectorType();
			}
			if (!loader.CloseStub(vertex, 0, rowCount, matrix, splashBackground))
			{
				return;
			}
			int oldIndex = 0;
			while (true)
			{
				int curIndex = oldIndex * rowCount;
				int nextIndex = (1 - oldIndex) * rowCount;
				if (!loader.CloseStub(vertex, nextIndex, rowCount, matrix, splashBackground))
				{
					break;
				}

				VectorType[] vertex3 = new VectorType[3];
				for (int x = 1; x < rowCount; ++x)
				{
					//createTriangle
					// |\
					// | \
					// |__\
					// |  /
					// | /
					// |/
					//
					vertex3[0] = vertex[curIndex + x];
					vertex3[1] = vertex[nextIndex + x - 1];
					vertex3[2] = vertex[curIndex + x - 1];
                    DeploySymbol(bitmap, alpha, vertex3);

					//createTriangle
					// __
					// \ |
					//  \|
					//   \
					//  /|
					// /_|

					vertex3[2] = vertex[nextIndex + x];
                    DeploySymbol(bitmap, alpha, vertex3);
				}
				oldIndex = 1 - oldIndex;
			}
		}

		// Scan the triangle line by line in direction of x-axis and fill pixels.
		//
		// Scanning constraint conditions are here.
		//
		// (1) area between the maximum and the minimum of the delta-y.
		// (2) area between the maximum and the minimum of the delta-x. 
		private static void DeploySymbol(PdfStripRenderingSurface<int> targetRenderingSurface, int alpha, VectorType[] vertex)
		{
			double ymin = vertex[0].pathToken;
			double ymax = vertex[0].pathToken;
			for (int i = 1; i < 3; ++i)
			{
				if (ymin > vertex[i].pathToken)
				{
					ymin = vertex[i].pathToken;
				}
				if (ymax < vertex[i].pathToken)
				{
					ymax = vertex[i].pathToken;
				}
			}

			// non-filling
			if (ymin == ymax)
			{
				return;
			}

			// limit y range to maximum and minimum of current triangle.
			int ymin2 = (int)System.Math.Floor(ymin),
				ymax2 = (int)System.Math.Ceiling(ymax);
			if (ymin2 < 0)
			{
				ymin2 = 0;
			}

			// get bitmap metrics.
			int width = targetRenderingSurface.Width,
				height = targetRenderingSurface.Height;

			// cache variable
			byte[] rgb = new byte[4];
			double[] srcX = new double[3],
				newX = new double[3],
				Y = new double[3],
				Z = new double[3];

			// declare index definition
			int reverseColorIndex = 3;
			int colorBIndex = 0;
			int colorGIndex = 1;
			int colorRIndex = 2;

			int[][] surface = targetRenderingSurface.Bitmap;
			rgb[reverseColorIndex] = (byte)alpha;

			// fill the scan lines.
			if (ymax2 >= height)
			{
				ymax2 = height - 1;
			}
			for (int y = ymin2; y <= ymax2; ++y)
			{
				// find left/right X and edge
				int nIntersections = 0;
				for (int i = 0; i < 3; ++i)
				{
					VectorType v0 = vertex[i];
					VectorType v1 = vertex[(i + 1) % 3];
					if (ResolveClient(y, v0.uriCount, v0.pathToken, v1.uriCount, v1.pathToken, ref srcX[nIntersections]))
					{
						newX[nIntersections] = v0.filterLength + ((v1.filterLength - v0.filterLength) * (y - v0.pathToken) / (v1.pathToken - v0.pathToken));
						Y[nIntersections] = v0.variableToken + ((v1.variableToken - v0.variableToken) * (y - v0.pathToken) / (v1.pathToken - v0.pathToken));
						Z[nIntersections] = v0.lastWrapper + ((v1.lastWrapper - v0.lastWrapper) * (y - v0.pathToken) / (v1.pathToken - v0.pathToken));
						++nIntersections;
					}
				}
				if (nIntersections == 2)
				{
					int Xstart, Xend;
					int lIndex, rIndex;
					if (srcX[0] < srcX[1])
					{
						Xstart = (int)System.Math.Floor(srcX[0]);
						Xend = (int)System.Math.Ceiling(srcX[1]);
						lIndex = 0;
						rIndex = 1;
					}
					else
					{
						Xstart = (int)System.Math.Floor(srcX[1]);
						Xend = (int)System.Math.Ceiling(srcX[0]);
						lIndex = 1;
						rIndex = 0;
					}
					int mx0 = Xstart,
						mx1 = Xend;
					if (mx0 < 0)
						mx0 = 0;
					if (mx1 > width)
						mx1 = width;

					// linear interpolation of the colors along x
					double lSlope = (newX[rIndex] - newX[lIndex]) / (Xend - Xstart);
					double rSlope = (Y[rIndex] - Y[lIndex]) / (Xend - Xstart);
					double lZSlope = (Z[rIndex] - Z[lIndex]) / (Xend - Xstart);
					double lVal = newX[lIndex] + (mx0 - Xstart) * lSlope;
					double rVal = Y[lIndex] + (mx0 - Xstart) * rSlope;
					double zVal = Z[lIndex] + (mx0 - Xstart) * lZSlope;

					for (int x = mx0; x < mx1; ++x)
					{
						lVal += lSlope;
						rVal += rSlope;
						zVal += lZSlope;
						rgb[colorRIndex] = (byte)(lVal * 255 + 0.5);
						rgb[colorGIndex] = (byte)(rVal * 255 + 0.5);
						rgb[colorBIndex] = (byte)(zVal * 255 + 0.5);
						System.Buffer.BlockCopy(rgb, 0, surface[y], x <<2, 4);
					}
				}
			}
		}
		private static void DeploySymbol(PdfStripRenderingSurface<byte> targetRenderingSurface, int alpha, VectorType[] vertex)
		{
			double ymin = vertex[0].pathToken;
			double ymax = vertex[0].pathToken;
			for (int i = 1; i < 3; ++i)
			{
				if (ymin > vertex[i].pathToken)
				{
					ymin = vertex[i].pathToken;
				}
				if (ymax < vertex[i].pathToken)
				{
					ymax = vertex[i].pathToken;
				}
			}

			// non-filling
			if (ymin == ymax)
			{
				return;
			}

			// limit y range to maximum and minimum of current triangle.
			int ymin2 = (int)System.Math.Floor(ymin),
				ymax2 = (int)System.Math.Ceiling(ymax);
			if (ymin2 < 0)
			{
				ymin2 = 0;
			}

			// get bitmap metrics.
			int width = targetRenderingSurface.Width,
				height = targetRenderingSurface.Height;

			// cache variable
			byte[] rgb = new byte[4];
			double[] srcX = new double[3],
				newX = new double[3],
				Y = new double[3],
				Z = new double[3];

			// declare index definition
			int reverseColorIndex = 3;
			int colorBIndex = 2;
			int colorGIndex = 1;
			int colorRIndex = 0;

			byte[][] surface = targetRenderingSurface.Bitmap;
			rgb[reverseColorIndex] = (byte)alpha;

			// fill the scan lines.
			if (ymax2 >= height)
			{
				ymax2 = height - 1;
			}
			for (int y = ymin2; y <= ymax2; ++y)
			{
				// find left/right X and edge
				int nIntersections = 0;
				for (int i = 0; i < 3; ++i)
				{
					VectorType v0 = vertex[i];
					VectorType v1 = vertex[(i + 1) % 3];
					if (ResolveClient(y, v0.uriCount, v0.pathToken, v1.uriCount, v1.pathToken, ref srcX[nIntersections]))
					{
						newX[nIntersections] = v0.filterLength + ((v1.filterLength - v0.filterLength) * (y - v0.pathToken) / (v1.pathToken - v0.pathToken));
						Y[nIntersections] = v0.variableToken + ((v1.variableToken - v0.variableToken) * (y - v0.pathToken) / (v1.pathToken - v0.pathToken));
						Z[nIntersections] = v0.lastWrapper + ((v1.lastWrapper - v0.lastWrapper) * (y - v0.pathToken) / (v1.pathToken - v0.pathToken));
						++nIntersections;
					}
				}
				if (nIntersections == 2)
				{
					int Xstart, Xend;
					int lIndex, rIndex;
					if (srcX[0] < srcX[1])
					{
						Xstart = (int)System.Math.Floor(srcX[0]);
						Xend = (int)System.Math.Ceiling(srcX[1]);
						lIndex = 0;
						rIndex = 1;
					}
					else
					{
						Xstart = (int)System.Math.Floor(srcX[1]);
						Xend = (int)System.Math.Ceiling(srcX[0]);
						lIndex = 1;
						rIndex = 0;
					}
					int mx0 = Xstart,
						mx1 = Xend;
					if (mx0 < 0)
						mx0 = 0;
					if (mx1 > width)
						mx1 = width;

					// linear interpolation of the colors along x
					double lSlope = (newX[rIndex] - newX[lIndex]) / (Xend - Xstart);
					double rSlope = (Y[rIndex] - Y[lIndex]) / (Xend - Xstart);
					double lZSlope = (Z[rIndex] - Z[lIndex]) / (Xend - Xstart);
					double lVal = newX[lIndex] + (mx0 - Xstart) * lSlope;
					double rVal = Y[lIndex] + (mx0 - Xstart) * rSlope;
					double zVal = Z[lIndex] + (mx0 - Xstart) * lZSlope;

					for (int x = mx0; x < mx1; ++x)
					{
						lVal += lSlope;
						rVal += rSlope;
						zVal += lZSlope;
						rgb[colorRIndex] = (byte)(lVal * 255 + 0.5);
						rgb[colorGIndex] = (byte)(rVal * 255 + 0.5);
						rgb[colorBIndex] = (byte)(zVal * 255 + 0.5);
						System.Buffer.BlockCopy(rgb, 0, surface[y], x <<2, 4);
					}
				}
			}
		}

		internal static void UpdateWindow(GraphicShading shading, PdfRenderingSurface bitmap, PdfMatrix matrix, int alpha, int splashBackground)
		{
            int x, y;
            double[] color,
                vec = new double[2];
            double xc, yc;
            byte[] rgb = new byte[4];
            int width = bitmap.Width,
                height = bitmap.Height;
            
            // get inverse matrix.
            PdfMatrix matrixInv = GeneratePackage(shading, matrix);
            if (matrixInv == null)
            {
                return;
            }

            // get bounding box.
            double x0, y0, x1, y1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }
            x0 = domain.GetElementAsNumber(0);
            x1 = domain.GetElementAsNumber(1);
            y0 = domain.GetElementAsNumber(2);
            y1 = domain.GetElementAsNumber(3);
            rgb[3] = (byte)alpha;

            PdfIntRenderingSurface intRenderingsurface = bitmap as PdfIntRenderingSurface;
            if (intRenderingsurface != null)
            {
                int[] surface = intRenderingsurface.Bitmap;
                for (y = 0; y < height; y++)
                {
                    for (x = 0; x < width; x++)
                    {
                        xc = x;
                        yc = y;
                        matrixInv.TransformPoint(ref xc, ref yc);

                        if (xc < x0 || xc > x1 || yc < y0 || yc > y1)
                            continue;

                        vec[0] = xc;
                        vec[1] = yc;
                        color = shading.CalculateColor(vec);
                        shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, splashBackground);
                        surface[y * width + x] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                    }
                }
                return;
            }

            PdfByteRenderingSurface byteRenderingSurface = bitmap as PdfByteRenderingSurface;
            if (byteRenderingSurface != null)
            {
                byte[] surface = byteRenderingSurface.Bitmap;
                for (y = 0; y < height; y++)
                {
                    for (x = 0; x < width; x++)
                    {
                        xc = x;
                        yc = y;
                        matrixInv.TransformPoint(ref xc, ref yc);

                        if (xc < x0 || xc > x1 || yc < y0 || yc > y1)
                            continue;

                        vec[0] = xc;
                        vec[1] = yc;
                        color = shading.CalculateColor(vec);
                        shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, splashBackground);
                        System.Buffer.BlockCopy(rgb, 0, surface, (y * width + x) << 2, 4);
                    }
                }
            }
		}

        /// <summary>
        ///  Draw bitmap for "axial shading".
        /// </summary>
        /// <param name="shading">The shading.</param>
        internal static void RebuildBitmap(GraphicShading shading, PdfRenderingSurface bitmap, PdfMatrix matrix, int alpha, int splashBackground)
        {
            // get coordinate for start/end point.
            PdfCosArray cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (cosCoords == null || cosCoords.Length < 4)
                return;

            double cx0,
                cy0,
                cx1,
                cy1;
            cx0 = cosCoords.GetElementAsNumber(0);
            cy0 = cosCoords.GetElementAsNumber(1);
            cx1 = cosCoords.GetElementAsNumber(2);
            cy1 = cosCoords.GetElementAsNumber(3);

            double t0 = 0,
                t1 = 1;
            PdfCosArray cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosDomain != null)
            {
                if (cosDomain.Length > 1)
                {
                    t0 = cosDomain.GetElementAsNumber(0);
                    t1 = cosDomain.GetElementAsNumber(1);
                }
            }

            int width = bitmap.Width,
                height = bitmap.Height;

            double dx = cx1 - cx0,
                dy = cy1 - cy0,
                dl = dx * dx + dy * dy;

            // get inverse matrix.
            PdfMatrix matrixInv = new PdfMatrix(matrix);
            matrixInv.Invert();

            Array surface = null;
            int reverseColorIndex = 0;
            int rgbBIndex = 0;
            int rgbGIndex = 0;
            int rgbRIndex = 0;

            PdfIntRenderingSurface intRenderingsurface = bitmap as PdfIntRenderingSurface;
            if (intRenderingsurface != null)
            {
                surface = intRenderingsurface.Bitmap;
                reverseColorIndex = 3;
                rgbRIndex = 2;
                rgbGIndex = 1;
                rgbBIndex = 0;
            }
            else
            {
                PdfByteRenderingSurface byteRenderingSurface = bitmap as PdfByteRenderingSurface;
                if (byteRenderingSurface != null)
                {
                    rgbRIndex = 0;
                    rgbGIndex = 1;
                    rgbBIndex = 2;
                    reverseColorIndex = 3;
                    surface = byteRenderingSurface.Bitmap;
                }
            }

            if (surface != null)
            {
                // Cache gradient colors.
                int n = uriCount;
                double[] vec = new double[1];
                double[] color;
                byte[] pad = new byte[n << 2];
                byte[] rgb = new byte[3];
                for (int i = 0; i < n; i++)
                {
                    vec[0] = ((t1 - t0) * i) / n + t0;
                    color = shading.CalculateColor(vec);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, splashBackground);
                    pad[(i << 2) + reverseColorIndex] = (byte)alpha;
                    pad[(i << 2) + rgbRIndex] = rgb[0];
                    pad[(i << 2) + rgbGIndex] = rgb[1];
                    pad[(i << 2) + rgbBIndex] = rgb[2];
                }

                // The subpixel method is consistent with Function-based Shading
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double xc = x, yc = y;  // center
                        matrixInv.TransformPoint(ref xc, ref yc);
                        // Calculate t from angle and use it to query the pad gradient
                        int i = (int)((((xc - cx0) * dx + (yc - cy0) * dy) / dl) * 255);

                        // Clamp to start/end color
                        if (i < 0)
                        {
                            if (!shading.Extend[0])
                                continue;
                            i = 0;
                        }
                        else if (i >= n)
                        {

                            if (!shading.Extend[1])
                                continue;
                            i = 255;
                        }

                        // bitmap[y][x] = rgb[i]
                        System.Buffer.BlockCopy(pad, (i << 2), surface, (y * width + x) << 2, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Draw bitmap for "radial shading".
        /// </summary>
        internal static void SplitServer(GraphicShading shading, PdfRenderingSurface bitmap, PdfMatrix matrix, int alpha, int splashBackground)
        {
            // get coordinate for start/end point.
            PdfCosArray cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (cosCoords == null || cosCoords.Length < 6)
                return;

            double cx0,
                cy0,
                cr0,
                cx1,
                cy1,
                cr1;
            cx0 = cosCoords.GetElementAsNumber(0);
            cy0 = cosCoords.GetElementAsNumber(1);
            cr0 = cosCoords.GetElementAsNumber(2);
            cx1 = cosCoords.GetElementAsNumber(3);
            cy1 = cosCoords.GetElementAsNumber(4);
            cr1 = cosCoords.GetElementAsNumber(5);

            double t0 = 0,
                t1 = 1;
            PdfCosArray cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosDomain != null)
            {
                if (cosDomain.Length > 1)
                {
                    t0 = cosDomain.GetElementAsNumber(0);
                    t1 = cosDomain.GetElementAsNumber(1);
                }
            }
            // Quadratic roots
            double a = (cx0 - cx1) * (cx0 - cx1) + (cy0 - cy1) * (cy0 - cy1) - (cr0 - cr1) * (cr0 - cr1);

            int width = bitmap.Width,
                height = bitmap.Height;

            // get inverse matrix.
            PdfMatrix matrixInv = new PdfMatrix(matrix);
            matrixInv.Invert();

            bool diff = false;
            if ((int)(System.Math.Sqrt((cx0 - cx1) * (cx0 - cx1) + (cy0 - cy1) * (cy0 - cy1))) < cr0 - cr1)
            {
                diff = true;
            }

            Array surface = null;
            int reverseColorIndex = 0;
            int rgbBIndex = 0;
            int rgbGIndex = 0;
            int rgbRIndex = 0;

            PdfIntRenderingSurface intRenderingsurface = bitmap as PdfIntRenderingSurface;
            if (intRenderingsurface != null)
            {
                surface = intRenderingsurface.Bitmap;
                reverseColorIndex = 3;
                rgbBIndex = 0;
                rgbGIndex = 1;
                rgbRIndex = 2;
            }
            else
            {
                PdfByteRenderingSurface byteRenderingSurface = bitmap as PdfByteRenderingSurface;
                if (byteRenderingSurface != null)
                {
                    rgbRIndex = 0;
                    rgbGIndex = 1;
                    rgbBIndex = 2;
                    reverseColorIndex = 3;
                    surface = byteRenderingSurface.Bitmap;
                }
            }

            if (surface != null)
            {
                // The subpixel method is consistent with Function-based Shading
                int n = uriCount;
                double[] vec = new double[1];
                double[] color;
                byte[] pad = new byte[n << 2];
                byte[] rgb = new byte[3];
                for (int i = 0; i < n; i++)
                {
                    vec[0] = (t1 - t0) * i / n + t0;
                    color = shading.CalculateColor(vec);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, splashBackground);
                    pad[(i << 2) + reverseColorIndex] = (byte)alpha;
                    pad[(i << 2) + rgbRIndex] = rgb[0];
                    pad[(i << 2) + rgbGIndex] = rgb[1];
                    pad[(i << 2) + rgbBIndex] = rgb[2];
                }

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double xc = x, yc = y;
                        matrixInv.TransformPoint(ref xc, ref yc);

                        double dx = -2 * ((xc - cx0) * (cx1 - cx0) + (yc - cy0) * (cy1 - cy0) + cr0 * (cr1 - cr0));
                        double dy = (xc - cx0) * (xc - cx0) + (yc - cy0) * (yc - cy0) - cr0 * cr0;

                        double theta;
                        int i;
                        if (a == 0)
                        {
                            theta = -dy / dx;
                        }
                        else
                        {
                            double delta = dx * dx - 4 * a * dy;
                            // No roots, and continue.
                            if (delta < 0)
                                continue;
                            double t = System.Math.Sqrt(delta);
                            double root1, root2;
                            if (a > 0)
                            {
                                root1 = (-dx - t) / (2 * a);
                                root2 = (-dx + t) / (2 * a);
                            }
                            else
                            {
                                root2 = (-dx - t) / (2 * a);
                                root1 = (-dx + t) / (2 * a);
                            }
                            if (diff)
                            {
                                // Select solution by (x, y).
                                if ((root1 >= 0) || shading.Extend[0])
                                    theta = root1;
                                else
                                    theta = root2;
                            }
                            else
                            {
                                // Select solution by r.
                                if ((root2 > 1) && !shading.Extend[1])
                                    theta = root1;
                                else
                                    theta = root2;
                            }

                            // Skip if the radius is negative.
                            if (cr0 + theta * (cr1 - cr0) < 0)
                                continue;
                        }

                        i = (int)(theta * 255);

                        // Query the gradient
                        if (i < 0)
                        {
                            if (!shading.Extend[0])
                                continue;
                            i = 0;
                        }
                        if (i >= n)
                        {
                            if (!shading.Extend[1])
                                continue;
                            i = 255;
                        }

                        // bitmap[y][x] = rgb[i];
                        System.Buffer.BlockCopy(pad, (i << 2), surface, (y * width + x) << 2, 4);
                    }
                }
            }
        }

        /// <summary>
        ///  Draw bitmap for "triangle shading".
        /// </summary>
        /// <param name="shading">The shading.</param>
        internal static void CheckQueue(GraphicShading shading, PdfRenderingSurface bitmap, PdfMatrix matrix, int alpha, int splashBackground)
        {
            NodeInvoker loader = new NodeInvoker();
            if (!loader.SavePackage(shading))
            {
                return;
            }

            VectorType[] vertex = new VectorType[] { new VectorType(), new VectorType(), new VectorType() };

            // get vertices for "triangle shading"
            while (!loader.RemoveStub)
            {
                VectorType next = new VectorType();
                int retVal = loader.ToggleSelection(next, matrix, splashBackground);
                if (retVal == 0)
                {
                    vertex[0] = next;
                    for (int i = 1; i < 3; ++i)
                    {
                        retVal = loader.ToggleSelection(vertex[i], matrix, splashBackground);
                    }
                }
                else
                {
                    if (retVal == 1)
                    {
                        // replace vertex[0] by vertex[1]
                        vertex[0] = vertex[1];
                    }
                    // replace vertex[1] by vertex[2]
                    vertex[1] = vertex[2];
                    vertex[2] = next;
                }
                DeploySymbol(bitmap, alpha, vertex);
            }
        }

        /// <summary>
        /// Draw bitmap for "lattice-form triangle mesh shading".
        /// </summary>
        internal static void InsertProject(GraphicShading shading, PdfRenderingSurface bitmap, PdfMatrix matrix, int alpha, int splashBackground)
        {
            int rowCount = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (rowCount < 2 || rowCount > int.MaxValue / 2) return;

            NodeInvoker loader = new NodeInvoker();
            if (!loader.SavePackage(shading))
            {
                return;
            }

            // get vertices for "lattice-form triangle shading"
            VectorType[] vertex = new VectorType[rowCount << 1];
            for (int i = 0; i < vertex.Length; ++i)
            {
                vertex[i] = new VectorType();
            }
            if (!loader.CloseStub(vertex, 0, rowCount, matrix, splashBackground))
            {
                return;
            }
            int oldIndex = 0;
            while (true)
            {
                int curIndex = oldIndex * rowCount;
                int nextIndex = (1 - oldIndex) * rowCount;
                if (!loader.CloseStub(vertex, nextIndex, rowCount, matrix, splashBackground))
                {
                    break;
                }

                VectorType[] vertex3 = new VectorType[3];
                for (int x = 1; x < rowCount; ++x)
                {
                    //createTriangle
                    // |\
                    // | \
                    // |__\
                    // |  /
                    // | /
                    // |/
                    //
                    vertex3[0] = vertex[curIndex + x];
                    vertex3[1] = vertex[nextIndex + x - 1];
                    vertex3[2] = vertex[curIndex + x - 1];
                    DeploySymbol(bitmap, alpha, vertex3);
      
                    //createTriangle
                    // __
                    // \ |
                    //  \|
                    //   \
                    //  /|
                    // /_|

                    vertex3[2] = vertex[nextIndex + x];
                    DeploySymbol(bitmap, alpha, vertex3);
                }
                oldIndex = 1 - oldIndex;
            }
        }

        // Scan the triangle line by line in direction of x-axis and fill pixels.
        //
        // Scanning constraint conditions are here.
        //
        // (1) area between the maximum and the minimum of the delta-y.
        // (2) area between the maximum and the minimum of the delta-x. 
        private static void DeploySymbol(PdfRenderingSurface targetRenderingSurface, int alpha, VectorType[] vertex)
        {
            double ymin = vertex[0].pathToken;
            double ymax = vertex[0].pathToken;
            for (int i = 1; i < 3; ++i)
            {
                if (ymin > vertex[i].pathToken)
                {
                    ymin = vertex[i].pathToken;
                }
                if (ymax < vertex[i].pathToken)
                {
                    ymax = vertex[i].pathToken;
                }
            }

            // non-filling
            if (ymin == ymax)
            {
                return;
            }

            // limit y range to maximum and minimum of current triangle.
            int ymin2 = (int)System.Math.Floor(ymin),
                ymax2 = (int)System.Math.Ceiling(ymax);
            if (ymin2 < 0)
            {
                ymin2 = 0;
            }

            // get bitmap metrics.
            int width = targetRenderingSurface.Width,
                height = targetRenderingSurface.Height;

            // cache variable
            byte[] rgb = new byte[4];
            double[] srcX = new double[3],
                newX = new double[3],
                Y = new double[3],
                Z = new double[3];

            // declare index definition
            int reverseColorIndex = 0;
            int rgbBIndex = 0;
            int rgbGIndex = 0;
            int rgbRIndex = 0;

            Array surface = null;
            PdfIntRenderingSurface intRenderingsurface = targetRenderingSurface as PdfIntRenderingSurface;
            if (intRenderingsurface != null)
            {
                surface = intRenderingsurface.Bitmap;
                reverseColorIndex = 3;
                rgbRIndex = 2;
                rgbGIndex = 1;
                rgbBIndex = 0;
            }
            else
            {
                PdfByteRenderingSurface byteRenderingSurface = targetRenderingSurface as PdfByteRenderingSurface;
                if (byteRenderingSurface != null)
                {
                    rgbRIndex = 0;
                    rgbGIndex = 1;
                    rgbBIndex = 2;
                    reverseColorIndex = 3;
                    surface = byteRenderingSurface.Bitmap;
                }
            }
            rgb[reverseColorIndex] = (byte)alpha;

            // fill the scan lines.
            if (ymax2 >= height)
            {
                ymax2 = height - 1;
            }
            for (int y = ymin2; y <= ymax2; ++y)
            {
                // find left/right X and edge
                int nIntersections = 0;
                for (int i = 0; i < 3; ++i)
                {
                    VectorType v0 = vertex[i];
                    VectorType v1 = vertex[(i + 1) % 3];
                    if (ResolveClient(y, v0.uriCount, v0.pathToken, v1.uriCount, v1.pathToken, ref srcX[nIntersections]))
                    {
                        newX[nIntersections] = v0.filterLength + ((v1.filterLength - v0.filterLength) * (y - v0.pathToken) / (v1.pathToken - v0.pathToken));
                        Y[nIntersections] = v0.variableToken + ((v1.variableToken - v0.variableToken) * (y - v0.pathToken) / (v1.pathToken - v0.pathToken));
                        Z[nIntersections] = v0.lastWrapper + ((v1.lastWrapper - v0.lastWrapper) * (y - v0.pathToken) / (v1.pathToken - v0.pathToken));
                        ++nIntersections;
                    }
                }
                if (nIntersections == 2)
                {
                    int Xstart, Xend;
                    int lIndex, rIndex;
                    if (srcX[0] < srcX[1])
                    {
                        Xstart = (int)System.Math.Floor(srcX[0]);
                        Xend = (int)System.Math.Ceiling(srcX[1]);
                        lIndex = 0;
                        rIndex = 1;
                    }
                    else
                    {
                        Xstart = (int)System.Math.Floor(srcX[1]);
                        Xend = (int)System.Math.Ceiling(srcX[0]);
                        lIndex = 1;
                        rIndex = 0;
                    }
                    int mx0 = Xstart,
                        mx1 = Xend;
                    if (mx0 < 0)
                        mx0 = 0;
                    if (mx1 > width)
                        mx1 = width;

                    // linear interpolation of the colors along x
                    double lSlope = (newX[rIndex] - newX[lIndex]) / (Xend - Xstart);
                    double rSlope = (Y[rIndex] - Y[lIndex]) / (Xend - Xstart);
                    double lZSlope = (Z[rIndex] - Z[lIndex]) / (Xend - Xstart);
                    double lVal = newX[lIndex] + (mx0 - Xstart) * lSlope;
                    double rVal = Y[lIndex] + (mx0 - Xstart) * rSlope;
                    double zVal = Z[lIndex] + (mx0 - Xstart) * lZSlope;

                    for (int x = mx0; x < mx1; ++x)
                    {
                        lVal += lSlope;
                        rVal += rSlope;
                        zVal += lZSlope;
                        rgb[rgbRIndex] = (byte)(lVal * 255 + 0.5);
                        rgb[rgbGIndex] = (byte)(rVal * 255 + 0.5);
                        rgb[rgbBIndex] = (byte)(zVal * 255 + 0.5);
                        System.Buffer.BlockCopy(rgb, 0, surface, (y * width + x) << 2, 4);
                    }
                }
            }
        }
	}
}
