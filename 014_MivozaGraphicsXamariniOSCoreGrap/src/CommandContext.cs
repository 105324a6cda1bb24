using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	/// <summary>
	/// Provides methods to paint shadings into rendering surfaces.
	/// </summary>
	internal class CommandContext
	{
		// Performance speed-up: we are pre-computing the results for the 256 possible values for a parameter t of type Double in [0.0, 1.0].
		internal const int wrapperHeader = 256;

		public CommandContext()
		{
		}

		/// <summary>
		/// Determines the matrix that maps surface points into the shading domain.
		/// </summary>
		/// <param name="shading">The shading whose Matrix entry is used.</param>
		/// <param name="matrix">The transformation matrix.</param>
		private static PdfMatrix ComputeShadingMatrix(GraphicShading shading, PdfMatrix matrix)
		{
			// Determine global matrix
			PdfMatrix shadingMatrix = new PdfMatrix();
			PdfCosArray matrixAsArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
			if (matrixAsArray != null)
			{
				shadingMatrix = new PdfMatrix(matrixAsArray.GetElementAsNumber(0),
					matrixAsArray.GetElementAsNumber(1),
					matrixAsArray.GetElementAsNumber(2),
					matrixAsArray.GetElementAsNumber(3),
					matrixAsArray.GetElementAsNumber(4),
					matrixAsArray.GetElementAsNumber(5));
			}
			// Compose graphic state matrix with pattern matrix
			PdfMatrix joinMatrix = new PdfMatrix(matrix);
			joinMatrix.Invert();
			PdfMatrix inverseShadingMatrix = new PdfMatrix(shadingMatrix);
			inverseShadingMatrix.Invert();
			joinMatrix.Multiply(inverseShadingMatrix, true);

			return joinMatrix;
		}

		/// <summary>
		/// Computes where a scanline crosses a triangle edge.
		/// </summary>
		/// <param name="y">The scanline.</param>
		/// <param name="x1">X-coordinate of the first edge point.</param>
		/// <param name="y1">Y-coordinate of the first edge point.</param>
		/// <param name="x2">X-coordinate of the second edge point.</param>
		/// <param name="y2">Y-coordinate of the second edge point.</param>
		/// <param name="x">The x-coordinate of the crossing point.</param>
		private static bool IntersectEdge(int y, double x1, double y1, double x2, double y2, ref double x)
		{
			if (y1 == y2)
			{
				return false;
			}
			if (y1 < y2)
			{
				if ((y < y1) || (y >= y2))
				{
					return false;
				}
			}
			else
			{
				if ((y < y2) || (y >= y1))
				{
					return false;
				}
			}
			x = x1 + (x2 - x1) * (y - y1) / (y2 - y1);
			return true;
		}

		/// <summary>
		/// Paints a function-based shading into specified surface.
		/// </summary>
		/// <param name="shading">The function-based shading to paint.</param>
		/// <param name="surface">The surface to paint.</param>
		/// <param name="matrix">The transformation matrix.</param>
		/// <param name="opacity">The opacity of the painted pixels.</param>
		/// <param name="colorOptions">The color conversion options.</param>
		internal static void LoadConfig(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int opacity, int colorOptions)
		{
			// Determine the transformation matrix
			PdfMatrix joinMatrix = ComputeShadingMatrix(shading, matrix);
			if (joinMatrix == null)
			{
				return;
			}

			PdfCosArray shadingDomainsAsArray = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (shadingDomainsAsArray.Length < 4)
			{
				return;
			}
			double xMin = shadingDomainsAsArray.GetElementAsNumber(0);  // (xmin, xmax, ymin, ymax)
			double xMax = shadingDomainsAsArray.GetElementAsNumber(1);
			double yMin = shadingDomainsAsArray.GetElementAsNumber(2);
			double yMax = shadingDomainsAsArray.GetElementAsNumber(3);

			int maxWidth = surface.Width;
			int maxHeight = surface.Height;
			// Paint shading

			double[] xy = new double[2];

			byte[] rgb = new byte[4];
			rgb[3] = (byte)opacity;

			int[][] bitmap = surface.Bitmap;
			for (int y = 0; y < maxHeight; y++)
			{
				for (int x = 0; x < maxWidth; x++)
				{
					double tempX = x;
					double tempY = y;
					joinMatrix.TransformPoint(ref tempX, ref tempY);
					if ((tempX >= xMin) && (tempX <= xMax) && (tempY >= yMin) && (tempY <= yMax))
					{
						xy[0] = tempX;
						xy[1] = tempY;
						double[] values = shading.CalculateColor(xy);

						shading.ColorSpace.ConvertToRgb(values, 0, rgb, 0, colorOptions);

						bitmap[y][x] = ((opacity << 24) +
						(rgb[0] << 16) +
						(rgb[1] << 8) +
						(rgb[2]));
					}
				}
			}
		}

		/// <summary>
		/// Paints a function-based shading into specified surface.
		/// </summary>
		/// <param name="shading">The function-based shading to paint.</param>
		/// <param name="surface">The surface to paint.</param>
		/// <param name="matrix">The transformation matrix.</param>
		/// <param name="opacity">The opacity of the painted pixels.</param>
		/// <param name="colorOptions">The color conversion options.</param>
		internal static void LoadConfig(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int opacity, int colorOptions)
		{
			// Determine the transformation matrix
			PdfMatrix joinMatrix = ComputeShadingMatrix(shading, matrix);
			if (joinMatrix == null)
			{
				return;
			}

			PdfCosArray shadingDomainsAsArray = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (shadingDomainsAsArray.Length < 4)
			{
				return;
			}
			double xMin = shadingDomainsAsArray.GetElementAsNumber(0);  // (xmin, xmax, ymin, ymax)
			double xMax = shadingDomainsAsArray.GetElementAsNumber(1);
			double yMin = shadingDomainsAsArray.GetElementAsNumber(2);
			double yMax = shadingDomainsAsArray.GetElementAsNumber(3);

			int maxWidth = surface.Width;
			int maxHeight = surface.Height;
			// Paint shading

			double[] xy = new double[2];

			byte[] rgb = new byte[4];
			rgb[3] = (byte)opacity;

			int bytePerPixel = 4;

			byte[][] bitmap = surface.Bitmap;
			for (int y = 0; y < maxHeight; y++)
			{
				for (int x = 0; x < maxWidth; x++)
				{
					double tempX = x;
					double tempY = y;
					joinMatrix.TransformPoint(ref tempX, ref tempY);
					if ((tempX >= xMin) && (tempX <= xMax) && (tempY >= yMin) && (tempY <= yMax))
					{
						xy[0] = tempX;
						xy[1] = tempY;
						double[] values = shading.CalculateColor(xy);

						shading.ColorSpace.ConvertToRgb(values, 0, rgb, 0, colorOptions);

						Buffer.BlockCopy(rgb, 0, bitmap[y], x * bytePerPixel, bytePerPixel);
					}
				}
			}
		}

		/// <summary>
		/// Paints an axial shading into specified surface.
		/// </summary>
		/// <param name="shading">The axial shading to paint.</param>
		/// <param name="surface">The surface to paint.</param>
		/// <param name="matrix">The transformation matrix.</param>
		/// <param name="opacity">The opacity of the painted pixels.</param>
		/// <param name="colorOptions">The color conversion options.</param>
		internal static void OrderPage(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int opacity, int colorOptions)
		{
			PdfCosArray shadingCoordsAsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (shadingCoordsAsArray == null)
			{
				return;
			}
			if (shadingCoordsAsArray.Length < 4)
			{
				return;
			}
			double xs = shadingCoordsAsArray.GetElementAsNumber(0);
			double ys = shadingCoordsAsArray.GetElementAsNumber(1);
			double xe = shadingCoordsAsArray.GetElementAsNumber(2);
			double ye = shadingCoordsAsArray.GetElementAsNumber(3);

			double t0 = 0.0;
			double t1 = 1.0;
			PdfCosArray shadingDomainsAsArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (shadingDomainsAsArray != null)
			{
				if (shadingDomainsAsArray.Length > 1)
				{
					t0 = shadingDomainsAsArray.GetElementAsNumber(0);
					t1 = shadingDomainsAsArray.GetElementAsNumber(1);
				}
			}
			int maxWidth = surface.Width;
			int maxHeight = surface.Height;
			double xp = xe - xs;
			double yp = ye - ys;
			double dotProd = xp * xp + yp * yp;
			// Compose graphic state matrix with pattern matrix
			PdfMatrix joinMatrix = new PdfMatrix(matrix);
			joinMatrix.Invert();

			// Paint shading
			int[][] bitmap = surface.Bitmap;

			int a = 3;
			int r = 2;
			int g = 1;
			int b = 0;

			// Precalculate colors
			double[] clrs = new double[1];
			double[] vals;
			byte[] clipCol = new byte[256 * 4];
			byte[] col = new byte[3];
			for (int i = 0; i < CommandContext.wrapperHeader; i++)
			{
				clrs[0] = (t1 - t0) * i / 256.0 + t0;

				vals = shading.CalculateColor(clrs);
				shading.ColorSpace.ConvertToRgb(vals, 0, col, 0, colorOptions);
				
				clipCol[4 * i + a] = (byte)opacity;
				clipCol[4 * i + r] = col[0];
				clipCol[4 * i + g] = col[1];
				clipCol[4 * i + b] = col[2];
			}

			for (int y = 0; y < maxHeight; y++)
			{
				for (int x = 0; x < maxWidth; x++)
				{
					double tempX = x;
					double tempy = y;
					joinMatrix.TransformPoint(ref tempX, ref tempy);

					int index = (int)((((tempX - xs) * xp + (tempy - ys) * yp) / dotProd) * 255);
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						else
						{
							index = 0;
						}
					}
					else if (index >= CommandContext.wrapperHeader)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						else
						{
							index = 255;
						}
					}

					Buffer.BlockCopy(clipCol, index * 4, bitmap[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Paints an axial shading into specified surface.
		/// </summary>
		/// <param name="shading">The axial shading to paint.</param>
		/// <param name="surface">The surface to paint.</param>
		/// <param name="matrix">The transformation matrix.</param>
		/// <param name="opacity">The opacity of the painted pixels.</param>
		/// <param name="colorOptions">The color conversion options.</param>
		internal static void OrderPage(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int opacity, int colorOptions)
		{
			PdfCosArray shadingCoordsAsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (shadingCoordsAsArray == null)
			{
				return;
			}
			if (shadingCoordsAsArray.Length < 4)
			{
				return;
			}
			double xs = shadingCoordsAsArray.GetElementAsNumber(0);
			double ys = shadingCoordsAsArray.GetElementAsNumber(1);
			double xe = shadingCoordsAsArray.GetElementAsNumber(2);
			double ye = shadingCoordsAsArray.GetElementAsNumber(3);

			double t0 = 0.0;
			double t1 = 1.0;
			PdfCosArray shadingDomainsAsArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (shadingDomainsAsArray != null)
			{
				if (shadingDomainsAsArray.Length > 1)
				{
					t0 = shadingDomainsAsArray.GetElementAsNumber(0);
					t1 = shadingDomainsAsArray.GetElementAsNumber(1);
				}
			}
			int maxWidth = surface.Width;
			int maxHeight = surface.Height;
			double xp = xe - xs;
			double yp = ye - ys;
			double dotProd = xp * xp + yp * yp;
			// Compose graphic state matrix with pattern matrix
			PdfMatrix joinMatrix = new PdfMatrix(matrix);
			joinMatrix.Invert();

			// Paint shading
			int bytePerPixel = 4;
			int a = 3;

			byte[][] bitmap = surface.Bitmap;

			// Precalculate colors
			double[] clrs = new double[1];
			double[] vals;
			byte[] clipCol = new byte[256 * bytePerPixel];
			byte[] col = new byte[3];
			for (int i = 0; i < CommandContext.wrapperHeader; i++)
			{
				clrs[0] = (t1 - t0) * i / 256.0 + t0;
				vals = shading.CalculateColor(clrs);

				shading.ColorSpace.ConvertToRgb(vals, 0, col, 0, colorOptions);

				clipCol[4 * i + a] = (byte)opacity;
				clipCol[4 * i + bytePerPixel - 4] = col[0];
				clipCol[4 * i + bytePerPixel - 3] = col[1];
				clipCol[4 * i + bytePerPixel - 2] = col[2];
			}

			for (int y = 0; y < maxHeight; y++)
			{
				for (int x = 0; x < maxWidth; x++)
				{
					double tempX = x;
					double tempy = y;
					joinMatrix.TransformPoint(ref tempX, ref tempy);

					int index = (int)((((tempX - xs) * xp + (tempy - ys) * yp) / dotProd) * 255);
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						else
						{
							index = 0;
						}
					}
					else if (index >= CommandContext.wrapperHeader)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						else
						{
							index = 255;
						}
					}

					Buffer.BlockCopy(clipCol, index * bytePerPixel, bitmap[y], x * bytePerPixel, bytePerPixel);
				}
			}
		}

		/// <summary>
		/// Paints a radial shading into specified surface.
		/// </summary>
		/// <param name="shading">The radial shading to paint.</param>
		/// <param name="surface">The surface to paint.</param>
		/// <param name="matrix">The transformation matrix.</param>
		/// <param name="opacity">The opacity of the painted pixels.</param>
		/// <param name="colorOptions">The color conversion options.</param>
		internal static void TestPage(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int opacity, int colorOptions)
		{
			PdfCosArray shadingCoordAsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (shadingCoordAsArray == null)
			{
				return;
			}
			if (shadingCoordAsArray.Length < 6)
			{
				return;
			}
			double x1 = shadingCoordAsArray.GetElementAsNumber(0);  // (x0, y0, r0, x1, y1, r1)
			double y1 = shadingCoordAsArray.GetElementAsNumber(1);
			double r1 = shadingCoordAsArray.GetElementAsNumber(2);
			double x2 = shadingCoordAsArray.GetElementAsNumber(3);
			double y2 = shadingCoordAsArray.GetElementAsNumber(4);
			double r2 = shadingCoordAsArray.GetElementAsNumber(5);

			double t0 = 0.0;
			double t1 = 1.0;
			PdfCosArray shadingDomainAsArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (shadingDomainAsArray != null)
			{
				if (shadingDomainAsArray.Length > 1)
				{
					t0 = shadingDomainAsArray.GetElementAsNumber(0);
					t1 = shadingDomainAsArray.GetElementAsNumber(1);
				}
			}
			double a = ((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2) - (r1 - r2) * (r1 - r2));
			int maxWidth = surface.Width;
			int maxHeight = surface.Height;
			// Compose graphic state matrix with pattern matrix
			PdfMatrix joinMatrix = new PdfMatrix(matrix);
			joinMatrix.Invert();

			bool enclosed = false;
			if (r1 > r2)
			{
				if ((int)Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2)) < (r1 - r2))
				{
					enclosed = true;
				}
			}

			// Paint shading
			int r = 2;
			int c = 1;
			int b = 0;
			int alphaIndex = 3;

			int[][] bitmap = surface.Bitmap;

			// Precalculate colors
			double[] clrs = new double[1];
			double[] vals;
			byte[] clipCol = new byte[256 * 4];
			byte[] col = new byte[3];
			for (int i = 0; i < CommandContext.wrapperHeader; i++)
			{
				clrs[0] = (t1 - t0) * i / 256.0 + t0;
				vals = shading.CalculateColor(clrs);
				shading.ColorSpace.ConvertToRgb(vals, 0, col, 0, colorOptions);
				clipCol[4 * i + alphaIndex] = (byte)opacity;
				clipCol[4 * i + r] = col[0];
				clipCol[4 * i + c] = col[1];
				clipCol[4 * i + b] = col[2];
			}
			for (int y = 0; y < maxHeight; y++)
			{
				for (int x = 0; x < maxWidth; x++)
				{
					double tempX = x;
					double tempY = y;
					joinMatrix.TransformPoint(ref tempX, ref tempY);
					double b0 = -2 * ((tempX - x1) * (x2 - x1) + (tempY - y1) * (y2 - y1) + r1 * (r2 - r1));
					double c0 = ((tempX - x1) * (tempX - x1) + (tempY - y1) * (tempY - y1) - r1 * r1);
					double s;
					if (a == 0)
					{
						s = -c0 / b0;
					}
					else
					{
						double det = b0 * b0 - 4 * a * c0;
						if (det < 0)
						{
							continue;
						}
						else
						{
							double sqrdet = Math.Sqrt(det);
							double s1;
							double s2;
							if (a > 0)
							{
								s1 = (-b0 - sqrdet) / (2 * a);
								s2 = (-b0 + sqrdet) / (2 * a);
							}
							else
							{
								s2 = (-b0 - sqrdet) / (2 * a);
								s1 = (-b0 + sqrdet) / (2 * a);
							}
							if (enclosed)
							{
								if ((s1 < 0) && !shading.Extend[0])
								{
									s = s2;
								}
								else
								{
									s = s1;
								}
							}
							else
							{
								if ((s2 > 1) && !shading.Extend[1])
								{
									s = s1;
								}
								else
								{
									s = s2;
								}
							}
							if (r1 + s * (r2 - r1) < 0)
							{
								continue;
							}
						}
					}
					int index = (int)((s) * 255);
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						else
						{
							index = 0;
						}
					}
					if (index >= CommandContext.wrapperHeader)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						else
						{
							index = 255;
						}
					}
					Buffer.BlockCopy(clipCol, index * 4, bitmap[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Paints a radial shading into specified surface.
		/// </summary>
		/// <param name="shading">The radial shading to paint.</param>
		/// <param name="surface">The surface to paint.</param>
		/// <param name="matrix">The transformation matrix.</param>
		/// <param name="opacity">The opacity of the painted pixels.</param>
		/// <param name="colorOptions">The color conversion options.</param>
		internal static void TestPage(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int opacity, int colorOptions)
		{
			PdfCosArray shadingCoordAsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (shadingCoordAsArray == null)
			{
				return;
			}
			if (shadingCoordAsArray.Length < 6)
			{
				return;
			}
			double x1 = shadingCoordAsArray.GetElementAsNumber(0);  // (x0, y0, r0, x1, y1, r1)
			double y1 = shadingCoordAsArray.GetElementAsNumber(1);
			double r1 = shadingCoordAsArray.GetElementAsNumber(2);
			double x2 = shadingCoordAsArray.GetElementAsNumber(3);
			double y2 = shadingCoordAsArray.GetElementAsNumber(4);
			double r2 = shadingCoordAsArray.GetElementAsNumber(5);

			double t0 = 0.0;
			double t1 = 1.0;
			PdfCosArray shadingDomainAsArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (shadingDomainAsArray != null)
			{
				if (shadingDomainAsArray.Length > 1)
				{
					t0 = shadingDomainAsArray.GetElementAsNumber(0);
					t1 = shadingDomainAsArray.GetElementAsNumber(1);
				}
			}
			double a = ((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2) - (r1 - r2) * (r1 - r2));
			int maxWidth = surface.Width;
			int maxHeight = surface.Height;
			// Compose graphic state matrix with pattern matrix
			PdfMatrix joinMatrix = new PdfMatrix(matrix);
			joinMatrix.Invert();

			bool enclosed = false;
			if (r1 > r2)
			{
				if ((int)Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2)) < (r1 - r2))
				{
					enclosed = true;
				}
			}

			// Paint shading
			int index1 = 0;
			int index2 = 1;
			int index3 = 2;
			int a2 = 3;

			byte[][] bitmap = surface.Bitmap;

			// Precalculate colors
			double[] clrs = new double[1];
			double[] vals;
			byte[] clipCol = new byte[256 * 4];
			byte[] col = new byte[3];
			for (int i = 0; i < CommandContext.wrapperHeader; i++)
			{
				clrs[0] = (t1 - t0) * i / 256.0 + t0;
				vals = shading.CalculateColor(clrs);
				shading.ColorSpace.ConvertToRgb(vals, 0, col, 0, colorOptions);
				clipCol[4 * i + a2] = (byte)opacity;
				clipCol[4 * i + index1] = col[0];
				clipCol[4 * i + index2] = col[1];
				clipCol[4 * i + index3] = col[2];
			}

			for (int y = 0; y < maxHeight; y++)
			{
				for (int x = 0; x < maxWidth; x++)
				{
					double tempX = x;
					double tempY = y;
					joinMatrix.TransformPoint(ref tempX, ref tempY);
					double b0 = -2 * ((tempX - x1) * (x2 - x1) + (tempY - y1) * (y2 - y1) + r1 * (r2 - r1));
					double c0 = ((tempX - x1) * (tempX - x1) + (tempY - y1) * (tempY - y1) - r1 * r1);
					double s;
					if (a == 0)
					{
						s = -c0 / b0;
					}
					else
					{
						double det = b0 * b0 - 4 * a * c0;
						if (det < 0)
						{
							continue;
						}
						else
						{
							double sqrdet = Math.Sqrt(det);
							double s1;
							double s2;
							if (a > 0)
							{
								s1 = (-b0 - sqrdet) / (2 * a);
								s2 = (-b0 + sqrdet) / (2 * a);
							}
							else
							{
								s2 = (-b0 - sqrdet) / (2 * a);
								s1 = (-b0 + sqrdet) / (2 * a);
							}
							if (enclosed)
							{
								if (s1 < 0 && !shading.Extend[0])
								{
									s = s2;
								}
								else
								{
									s = s1;
								}
							}
							else
							{
								if (s2 > 1 && !shading.Extend[1])
								{
									s = s1;
								}
								else
								{
									s = s2;
								}
							}
							if (r1 + s * (r2 - r1) < 0)
							{
								continue;
							}
						}
					}
					int index = (int)((s) * 255);
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						else
						{
							index = 0;
						}
					}
					if (index >= CommandContext.wrapperHeader)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						else
						{
							index = 255;
						}
					}
					Buffer.BlockCopy(clipCol, index * 4, bitmap[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Paints a free-form triangle mesh shading into specified surface.
		/// </summary>
		/// <param name="shading">The triangle mesh shading to paint.</param>
		/// <param name="surface">The surface to paint.</param>
		/// <param name="matrix">The transformation matrix.</param>
		/// <param name="opacity">The opacity of the painted pixels.</param>
		/// <param name="colorOptions">The color conversion options.</param>
		internal static void JoinMenu(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int opacity, int colorOptions)
		{
			SymbolTree navigator = new SymbolTree();

			if (!navigator.DeployToolbar(shading))
			{
				return;
			}

			ToolboxSite[] data = new ToolboxSite[]
			{
				new ToolboxSite(), new ToolboxSite(), new ToolboxSite()
			};

			while (!navigator.ClearClient)
			{
				ToolboxSite vertex = new ToolboxSite();
				int flag = navigator.RegisterActivity(vertex, matrix, colorOptions);
				switch (flag)
				{
					case 0:
						data[0] = vertex;
						// Must load a full triple
						for (int i = 1; i < 3; i++)
						{
							navigator.RegisterActivity(data[i], matrix, colorOptions);
						}
						break;
					case 1:
						data[0] = data[1];
						data[1] = data[2];
						data[2] = vertex;
						break;
					default:
						data[1] = data[2];
						data[2] = vertex;
						break;
				}

				PaintTriangle(surface, opacity, data);
			}
		}

		/// <summary>
		/// Paints a free-form triangle mesh shading into specified surface.
		/// </summary>
		/// <param name="shading">The triangle mesh shading to paint.</param>
		/// <param name="surface">The surface to paint.</param>
		/// <param name="matrix">The transformation matrix.</param>
		/// <param name="opacity">The opacity of the painted pixels.</param>
		/// <param name="colorOptions">The color conversion options.</param>
		internal static void JoinMenu(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int opacity, int colorOptions)
		{
			SymbolTree navigator = new SymbolTree();

			if (!navigator.DeployToolbar(shading))
			{
				return;
			}

			ToolboxSite[] data = new ToolboxSite[]
			{
				new ToolboxSite(), new ToolboxSite(), new ToolboxSite()
			};

			while (!navigator.ClearClient)
			{
				ToolboxSite vertex = new ToolboxSite();
				int flag = navigator.RegisterActivity(vertex, matrix, colorOptions);
				switch (flag)
				{
					case 0:
						data[0] = vertex;
						// Must load a full triple
						for (int i = 1; i < 3; i++)
						{
							navigator.RegisterActivity(data[i], matrix, colorOptions);
						}
						break;
					case 1:
						data[0] = data[1];
						data[1] = data[2];
						data[2] = vertex;
						break;
					default:
						data[1] = data[2];
						data[2] = vertex;
						break;
				}

				PaintTriangle(surface, opacity, data);
			}
		}

		/// <summary>
		/// Paints a lattice-form triangle mesh shading into specified surface.
		/// </summary>
		/// <param name="shading">The lattice-form shading to paint.</param>
		/// <param name="surface">The surface to paint.</param>
		/// <param name="matrix">The transformation matrix.</param>
		/// <param name="opacity">The opacity of the painted pixels.</param>
		/// <param name="colorOptions">The color conversion options.</param>
		internal static void AddMemory(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int opacity, int colorOptions)
		{
			int vertexNumber = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (vertexNumber < 2)
			{
				return;
			}
			SymbolTree navigator = new SymbolTree();
			if (!navigator.DeployToolbar(shading))
			{
				return;
			}
			ToolboxSite[] items = new ToolboxSite[vertexNumber * 2];  // Two rows of vertices
			for (int i = 0; i < items.Length; i++)
			{
				items[i] = new ToolboxSite();
			}
			if (!navigator.DisconnectClient(items, 0, vertexNumber, matrix, colorOptions))
			{
				return;
			}
			int row = 0;  // Index of the current vertex row
			while (true)
			{
				int offset1 = row * vertexNumber;
				int offset2 = (1 - row) * vertexNumber;
				if (!navigator.DisconnectClient(items, offset2, vertexNumber, matrix, colorOptions))
				{
					break;
				}
				ToolboxSite[] items2 = new ToolboxSite[3];
				for (int i = 1; i < vertexNumber; i++)
				{
					items2[0] = items[offset1 + i];
					items2[1] = items[offset2 + i - 1];
					items2[2] = items[offset1 + i - 1];
					PaintTriangle(surface, opacity, items2);
					items2[2] = items[offset2 + i];
					PaintTriangle(surface, opacity, items2);
				}
				row = 1 - row;
			}
		}

		/// <summary>
		/// Paints a lattice-form triangle mesh shading into specified surface.
		/// </summary>
		/// <param name="shading">The lattice-form shading to paint.</param>
		/// <param name="surface">The surface to paint.</param>
		/// <param name="matrix">The transformation matrix.</param>
		/// <param name="opacity">The opacity of the painted pixels.</param>
		/// <param name="colorOptions">The color conversion options.</param>
		internal static void AddMemory(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int opacity, int colorOptions)
		{
			int vertexNumber = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (vertexNumber < 2)
			{
				return;
			}
			SymbolTree navigator = new SymbolTree();
			if (!navigator.DeployToolbar(shading))
			{
				return;
			}
			ToolboxSite[] items = new ToolboxSite[vertexNumber * 2];  // Two rows of vertices
			for (int i = 0; i < items.Length; i++)
			{
				items[i] = new ToolboxSite();
			}
			if (!navigator.DisconnectClient(items, 0, vertexNumber, matrix, colorOptions))
			{
				return;
			}
			int row = 0;  // Index of the current vertex row
			while (true)
			{
				int offset1 = row * vertexNumber;
				int offset2 = (1 - row) * vertexNumber;
				if (!navigator.DisconnectClient(items, offset2, vertexNumber, matrix, colorOptions))
				{
					break;
				}
				ToolboxSite[] items2 = new ToolboxSite[3];
				for (int i = 1; i < vertexNumber; i++)
				{
					items2[0] = items[offset1 + i];
					items2[1] = items[offset2 + i - 1];
					items2[2] = items[offset1 + i - 1];
					PaintTriangle(surface, opacity, items2);
					items2[2] = items[offset2 + i];
					PaintTriangle(surface, opacity, items2);
				}
				row = 1 - row;
			}
		}

		/// <summary>
		/// Paints a single triangle using scanline rendering.
		/// </summary>
		/// <param name="surface">The surface to paint.</param>
		/// <param name="opacity">The opacity of the painted pixels.</param>
		/// <param name="triangle">The three vertices of the triangle.</param>
		private static void PaintTriangle(PdfStripRenderingSurface<int> surface, int opacity, ToolboxSite[] triangle)
		{
			// Determine vertical contribution
			double yMin = triangle[0].syncObjectCollection;
			double yMax = triangle[0].syncObjectCollection;
			for (int i = 1; i < 3; i++)
			{
				if (yMin > triangle[i].syncObjectCollection)
				{
					yMin = triangle[i].syncObjectCollection;
				}
				if (yMax < triangle[i].syncObjectCollection)
				{
					yMax = triangle[i].syncObjectCollection;
				}
			}
			if (yMin == yMax)
			{
				return;
			}
			int y1 = (int)Math.Floor(yMin);
			int y2 = (int)Math.Ceiling(yMax);
			if (y1 < 0)
			{
				y1 = 0;
			}
			int maxWidth = surface.Width;
			int maxHeight = surface.Height;

			byte[] color = new byte[4];
			double[] xLeft = new double[3];  // Logical-x coordinate of each border scanline
			double[] vLeft = new double[3];  // Color value of each border scanline
			double[] vVal1 = new double[3];
			double[] vVal2 = new double[3];
			int[][] bitmap = surface.Bitmap;

			int index1 = 2;
			int index2 = 1;
			int index3 = 0;
			int alphaIndex = 3;
			color[alphaIndex] = (byte)opacity;
			if (y2 >= maxHeight)
			{
				y2 = maxHeight - 1;
			}
			for (int y = y1; y <= y2; y++)
			{
				int actual = 0;  // Number of edges this scanline intersects
				for (int i = 0; i < 3; i++)
				{
					ToolboxSite point1 = triangle[i];
					ToolboxSite point2 = triangle[(i + 1) % 3];
					if (IntersectEdge(y, point1.wrapperHeader, point1.syncObjectCollection, point2.wrapperHeader, point2.syncObjectCollection, ref xLeft[actual]))
					{
						vVal1[actual] = point1.urlCount + (point2.urlCount - point1.urlCount) * (y - point1.syncObjectCollection) / (point2.syncObjectCollection - point1.syncObjectCollection);
						vVal2[actual] = point1.rootQuery + (point2.rootQuery - point1.rootQuery) * (y - point1.syncObjectCollection) / (point2.syncObjectCollection - point1.syncObjectCollection);
						vLeft[actual] = point1.address + (point2.address - point1.address) * (y - point1.syncObjectCollection) / (point2.syncObjectCollection - point1.syncObjectCollection);
						actual++;
					}
				}
				if (actual == 2)
				{
					// Must sort both by logical-x coordinate so left-most edge comes first
					int x1;
					int x2;
					int pointerIndex1;  // Index into sorted array
					int pointerIndex2;
					if (xLeft[0] < xLeft[1])
					{
						x1 = (int)Math.Floor(xLeft[0]);
						x2 = (int)Math.Ceiling(xLeft[1]);
						pointerIndex1 = 0;
						pointerIndex2 = 1;
					}
					else
					{
						x1 = (int)Math.Floor(xLeft[1]);
						x2 = (int)Math.Ceiling(xLeft[0]);
						pointerIndex1 = 1;
						pointerIndex2 = 0;
					}
					int xStart = x1;
					int xEnd = x2;
					if (xStart < 0)
					{
						xStart = 0;
					}
					if (xEnd > maxWidth)
					{
						xEnd = maxWidth;
					}
					double change1 = (vVal1[pointerIndex2] - vVal1[pointerIndex1]) / (x2 - x1);
					double change2 = (vVal2[pointerIndex2] - vVal2[pointerIndex1]) / (x2 - x1);
					double change3 = (vLeft[pointerIndex2] - vLeft[pointerIndex1]) / (x2 - x1);
					double value1 = vVal1[pointerIndex1] + (xStart - x1) * change1;
					double value2 = vVal2[pointerIndex1] + (xStart - x1) * change2;
					double value3 = vLeft[pointerIndex1] + (xStart - x1) * change3;
					for (int x = xStart; x < xEnd; x++)
					{
						value1 += change1;
						value2 += change2;
						value3 += change3;
						color[index1] = (byte)(value1 * 255 + 0.5);
						color[index2] = (byte)(value2 * 255 + 0.5);
						color[index3] = (byte)(value3 * 255 + 0.5);
						Buffer.BlockCopy(color, 0, bitmap[y], x * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Paints a single triangle using scanline rendering.
		/// </summary>
		/// <param name="surface">The surface to paint.</param>
		/// <param name="opacity">The opacity of the painted pixels.</param>
		/// <param name="triangle">The three vertices of the triangle.</param>
		private static void PaintTriangle(PdfStripRenderingSurface<byte> surface, int opacity, ToolboxSite[] triangle)
		{
			// Determine vertical contribution
			double yMin = triangle[0].syncObjectCollection;
			double yMax = triangle[0].syncObjectCollection;
			for (int i = 1; i < 3; i++)
			{
				if (yMin > triangle[i].syncObjectCollection)
				{
					yMin = triangle[i].syncObjectCollection;
				}
				if (yMax < triangle[i].syncObjectCollection)
				{
					yMax = triangle[i].syncObjectCollection;
				}
			}
			if (yMin == yMax)
			{
				return;
			}
			int y1 = (int)Math.Floor(yMin);
			int y2 = (int)Math.Ceiling(yMax);
			if (y1 < 0)
			{
				y1 = 0;
			}
			int maxWidth = surface.Width;
			int height = surface.Height;

			byte[] color = new byte[4];
			double[] xLeft = new double[3];  // Logical-x coordinate of each border scanline
			double[] vLeft = new double[3];  // Color value of each border scanline
			double[] vVal1 = new double[3];
			double[] vVal2 = new double[3];
			byte[][] bitmap = surface.Bitmap;

			int index1 = 0;
			int index2 = 1;
			int index3 = 2;
			int alphaIndex = 3;
			color[alphaIndex] = (byte)opacity;
			if (y2 >= height)
			{
				y2 = height - 1;
			}
			for (int y = y1; y <= y2; y++)
			{
				int actual = 0;  // Number of edges this scanline intersects
				for (int i = 0; i < 3; i++)
				{
					ToolboxSite point1 = triangle[i];
					ToolboxSite point2 = triangle[(i + 1) % 3];
					if (IntersectEdge(y, point1.wrapperHeader, point1.syncObjectCollection, point2.wrapperHeader, point2.syncObjectCollection, ref xLeft[actual]))
					{
						vVal1[actual] = point1.urlCount + (point2.urlCount - point1.urlCount) * (y - point1.syncObjectCollection) / (point2.syncObjectCollection - point1.syncObjectCollection);
						vVal2[actual] = point1.rootQuery + (point2.rootQuery - point1.rootQuery) * (y - point1.syncObjectCollection) / (point2.syncObjectCollection - point1.syncObjectCollection);
						vLeft[actual] = point1.address + (point2.address - point1.address) * (y - point1.syncObjectCollection) / (point2.syncObjectCollection - point1.syncObjectCollection);
						actual++;
					}
				}
				if (actual == 2)
				{
					// Must sort both by logical-x coordinate so left-most edge comes first
					int x1;
					int x2;
					int pointerIndex1;  // Index into sorted array
					int pointerIndex2;
					if (xLeft[0] < xLeft[1])
					{
						x1 = (int)Math.Floor(xLeft[0]);
						x2 = (int)Math.Ceiling(xLeft[1]);
						pointerIndex1 = 0;
						pointerIndex2 = 1;
					}
					else
					{
						x1 = (int)Math.Floor(xLeft[1]);
						x2 = (int)Math.Ceiling(xLeft[0]);
						pointerIndex1 = 1;
						pointerIndex2 = 0;
					}
					int xStart = x1;
					int xEnd = x2;
					if (xStart < 0)
					{
						xStart = 0;
					}
					if (xEnd > maxWidth)
					{
						xEnd = maxWidth;
					}
					double change1 = (vVal1[pointerIndex2] - vVal1[pointerIndex1]) / (x2 - x1);
					double change2 = (vVal2[pointerIndex2] - vVal2[pointerIndex1]) / (x2 - x1);
					double change3 = (vLeft[pointerIndex2] - vLeft[pointerIndex1]) / (x2 - x1);
					double value1 = vVal1[pointerIndex1] + (xStart - x1) * change1;
					double value2 = vVal2[pointerIndex1] + (xStart - x1) * change2;
					double value3 = vLeft[pointerIndex1] + (xStart - x1) * change3;
					for (int x = xStart; x < xEnd; x++)
					{
						value1 += change1;
						value2 += change2;
						value3 += change3;
						color[index1] = (byte)(value1 * 255 + 0.5);
						color[index2] = (byte)(value2 * 255 + 0.5);
						color[index3] = (byte)(value3 * 255 + 0.5);
						Buffer.BlockCopy(color, 0, bitmap[y], x * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Paints a function-based shading into specified surface.
		/// </summary>
		/// <param name="shading">The function-based shading to paint.</param>
		/// <param name="surface">The surface to paint.</param>
		/// <param name="matrix">The transformation matrix.</param>
		/// <param name="opacity">The opacity of the painted pixels.</param>
		/// <param name="colorOptions">The color conversion options.</param>
		internal static void LoadConfig(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int opacity, int colorOptions)
		{
			// Determine the transformation matrix
			PdfMatrix joinMatrix = ComputeShadingMatrix(shading, matrix);
			if (joinMatrix == null)
			{
				return;
			}

			PdfCosArray shadingDomainsAsArray = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (shadingDomainsAsArray.Length < 4)
			{
				return;
			}
			double xMin = shadingDomainsAsArray.GetElementAsNumber(0);  // (xmin, xmax, ymin, ymax)
			double xMax = shadingDomainsAsArray.GetElementAsNumber(1);
			double yMin = shadingDomainsAsArray.GetElementAsNumber(2);
			double yMax = shadingDomainsAsArray.GetElementAsNumber(3);

			int maxWidth = surface.Width;
			int maxHeight = surface.Height;
			// Paint shading

			double[] xy = new double[2];

			byte[] rgb = new byte[4];
			rgb[3] = (byte)opacity;

			if (surface is PdfIntRenderingSurface)
			{
				int[] bitmap = ((PdfIntRenderingSurface)surface).Bitmap;
				for (int y = 0; y < maxHeight; y++)
				{
					for (int x = 0; x < maxWidth; x++)
					{
						double tempX = x;
						double tempY = y;
						joinMatrix.TransformPoint(ref tempX, ref tempY);
						if ((tempX >= xMin) && (tempX <= xMax) && (tempY >= yMin) && (tempY <= yMax))
						{
							xy[0] = tempX;
							xy[1] = tempY;
							double[] values = shading.CalculateColor(xy);

							shading.ColorSpace.ConvertToRgb(values, 0, rgb, 0, colorOptions);

							bitmap[y * maxWidth + x] = ((opacity << 24) +
							(rgb[0] << 16) +
							(rgb[1] << 8) +
							(rgb[2]));
						}
					}
				}
			}
			else
			{
				PdfByteRenderingSurface pdfByteRenderingSurface = surface as PdfByteRenderingSurface;
				if (pdfByteRenderingSurface != null)
				{
					byte[] bitmap = pdfByteRenderingSurface.Bitmap;
					int bytePerPixel = 4;

					for (int y = 0; y < maxHeight; y++)
					{
						for (int x = 0; x < maxWidth; x++)
						{
							double tempX = x;
							double tempy = y;
							joinMatrix.TransformPoint(ref tempX, ref tempy);
							if ((tempX >= xMin) && (tempX <= xMax) && (tempy >= yMin) && (tempy <= yMax))
							{
								xy[0] = tempX;
								xy[1] = tempy;
								double[] col = shading.CalculateColor(xy);

								shading.ColorSpace.ConvertToRgb(col, 0, rgb, 0, colorOptions);

								Buffer.BlockCopy(rgb, 0, bitmap, (y * maxWidth + x) * bytePerPixel, bytePerPixel);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Paints an axial shading into specified surface.
		/// </summary>
		/// <param name="shading">The axial shading to paint.</param>
		/// <param name="surface">The surface to paint.</param>
		/// <param name="matrix">The transformation matrix.</param>
		/// <param name="opacity">The opacity of the painted pixels.</param>
		/// <param name="colorOptions">The color conversion options.</param>
		internal static void OrderPage(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int opacity, int colorOptions)
		{
			PdfCosArray shadingCoordsAsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (shadingCoordsAsArray == null)
			{
				return;
			}
			if (shadingCoordsAsArray.Length < 4)
			{
				return;
			}
			double xs = shadingCoordsAsArray.GetElementAsNumber(0);
			double ys = shadingCoordsAsArray.GetElementAsNumber(1);
			double xe = shadingCoordsAsArray.GetElementAsNumber(2);
			double ye = shadingCoordsAsArray.GetElementAsNumber(3);

			double t0 = 0.0;
			double t1 = 1.0;
			PdfCosArray shadingDomainsAsArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (shadingDomainsAsArray != null)
			{
				if (shadingDomainsAsArray.Length > 1)
				{
					t0 = shadingDomainsAsArray.GetElementAsNumber(0);
					t1 = shadingDomainsAsArray.GetElementAsNumber(1);
				}
			}
			int maxWidth = surface.Width;
			int maxHeight = surface.Height;
			double xp = xe - xs;
			double yp = ye - ys;
			double dotProd = xp * xp + yp * yp;
			// Compose graphic state matrix with pattern matrix
			PdfMatrix joinMatrix = new PdfMatrix(matrix);
			joinMatrix.Invert();

			// Paint shading
			Array bitmap = null;

			int r = 0;
			int c = 0;
			int b = 0;
			int a = 0;

			PdfIntRenderingSurface pdfIntRenderingSurface = surface as PdfIntRenderingSurface;
			if (pdfIntRenderingSurface != null)
			{
				bitmap = pdfIntRenderingSurface.Bitmap;
				a = 3;
				r = 2;
				c = 1;
				b = 0;
			}
			else
			{
				PdfByteRenderingSurface pdfByteRenderingSurface = surface as PdfByteRenderingSurface;
				if (pdfByteRenderingSurface != null)
				{
					r = 0;
					c = 1;
					b = 2;
					a = 3;
					bitmap = pdfByteRenderingSurface.Bitmap;
				}
			}

			if (bitmap != null)
			{
				// Precalculate colors
				double[] clrs = new double[1];
				double[] vals;
				byte[] clipCol = new byte[256 * 4];
				byte[] col = new byte[3];
				for (int i = 0; i < CommandContext.wrapperHeader; i++)
				{
					clrs[0] = (t1 - t0) * i / 256.0 + t0;
					vals = shading.CalculateColor(clrs);

					shading.ColorSpace.ConvertToRgb(vals, 0, col, 0, colorOptions);

					clipCol[4 * i + a] = (byte)opacity;
					clipCol[4 * i + r] = col[0];
					clipCol[4 * i + c] = col[1];
					clipCol[4 * i + b] = col[2];
				}

				for (int y = 0; y < maxHeight; y++)
				{
					for (int x = 0; x < maxWidth; x++)
					{
						double tempX = x;
						double tempy = y;
						joinMatrix.TransformPoint(ref tempX, ref tempy);

						int index = (int)((((tempX - xs) * xp + (tempy - ys) * yp) / dotProd) * 255);
						if (index < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}
							else
							{
								index = 0;
							}
						}
						else if (index >= CommandContext.wrapperHeader)
						{
							if (!shading.Extend[1])
							{
								continue;
							}
							else
							{
								index = 255;
							}
						}

						Buffer.BlockCopy(clipCol, index * 4, bitmap, (y * maxWidth + x) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Paints a radial shading into specified surface.
		/// </summary>
		/// <param name="shading">The radial shading to paint.</param>
		/// <param name="surface">The surface to paint.</param>
		/// <param name="matrix">The transformation matrix.</param>
		/// <param name="opacity">The opacity of the painted pixels.</param>
		/// <param name="colorOptions">The color conversion options.</param>
		internal static void TestPage(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int opacity, int colorOptions)
		{
			PdfCosArray shadingCoordAsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (shadingCoordAsArray == null)
			{
				return;
			}
			if (shadingCoordAsArray.Length < 6)
			{
				return;
			}
			double x1 = shadingCoordAsArray.GetElementAsNumber(0);  // (x0, y0, r0, x1, y1, r1)
			double y1 = shadingCoordAsArray.GetElementAsNumber(1);
			double r1 = shadingCoordAsArray.GetElementAsNumber(2);
			double x2 = shadingCoordAsArray.GetElementAsNumber(3);
			double y2 = shadingCoordAsArray.GetElementAsNumber(4);
			double r2 = shadingCoordAsArray.GetElementAsNumber(5);

			double t0 = 0.0;
			double t1 = 1.0;
			PdfCosArray shadingDomainAsArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (shadingDomainAsArray != null)
			{
				if (shadingDomainAsArray.Length > 1)
				{
					t0 = shadingDomainAsArray.GetElementAsNumber(0);
					t1 = shadingDomainAsArray.GetElementAsNumber(1);
				}
			}
			double a = ((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2) - (r1 - r2) * (r1 - r2));
			int maxWidth = surface.Width;
			int maxHeight = surface.Height;
			// Compose graphic state matrix with pattern matrix
			PdfMatrix joinMatrix = new PdfMatrix(matrix);
			joinMatrix.Invert();

			bool enclosed = false;
			if (r1 > r2)
			{
				if ((int)Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2)) < (r1 - r2))
				{
					enclosed = true;
				}
			}

			Array bitmap = null;

			int r = 0;
			int c = 0;
			int b = 0;
			int alphaIndex = 0;

			PdfIntRenderingSurface pdfIntRenderingSurface = surface as PdfIntRenderingSurface;
			if (pdfIntRenderingSurface != null)
			{
				bitmap = pdfIntRenderingSurface.Bitmap;
				alphaIndex = 3;
				r = 2;
				c = 1;
				b = 0;
			}
			else
			{
				PdfByteRenderingSurface pdfByteRenderingSurface = surface as PdfByteRenderingSurface;
				if (pdfByteRenderingSurface != null)
				{
					r = 0;
					c = 1;
					b = 2;
					alphaIndex = 3;
					bitmap = pdfByteRenderingSurface.Bitmap;
				}
			}

			// Paint shading
			if (bitmap != null)
			{
				int bytePerPixel = 4;

				// Precalculate colors
				double[] clrs = new double[1];
				double[] vals;
				byte[] clipCol = new byte[256 * bytePerPixel];
				byte[] col = new byte[3];
				for (int i = 0; i < CommandContext.wrapperHeader; i++)
				{
					clrs[0] = (t1 - t0) * i / 256.0 + t0;
					vals = shading.CalculateColor(clrs);

					shading.ColorSpace.ConvertToRgb(vals, 0, col, 0, colorOptions);

					clipCol[4 * i + alphaIndex] = (byte)opacity;
					clipCol[4 * i + r] = col[0];
					clipCol[4 * i + c] = col[1];
					clipCol[4 * i + b] = col[2];
				}

				for (int y = 0; y < maxHeight; y++)
				{
					for (int x = 0; x < maxWidth; x++)
					{
						double tempX = x;
						double tempY = y;
						joinMatrix.TransformPoint(ref tempX, ref tempY);
						double b0 = -2 * ((tempX - x1) * (x2 - x1) + (tempY - y1) * (y2 - y1) + r1 * (r2 - r1));
						double c0 = ((tempX - x1) * (tempX - x1) + (tempY - y1) * (tempY - y1) - r1 * r1);
						double s;
						if (a == 0)
						{
							s = -c0 / b0;
						}
						else
						{
							double det = b0 * b0 - 4 * a * c0;
							if (det < 0)
							{
								continue;
							}
							else
							{
								double sqrdet = Math.Sqrt(det);
								double s1;
								double s2;
								if (a > 0)
								{
									s1 = (-b0 - sqrdet) / (2 * a);
									s2 = (-b0 + sqrdet) / (2 * a);
								}
								else
								{
									s2 = (-b0 - sqrdet) / (2 * a);
									s1 = (-b0 + sqrdet) / (2 * a);
								}
								if (enclosed)
								{
									if ((s1 < 0) && !shading.Extend[0])
									{
										s = s2;
									}
									else
									{
										s = s1;
									}
								}
								else
								{
									if ((s2 > 1) && !shading.Extend[1])
									{
										s = s1;
									}
									else
									{
										s = s2;
									}
								}
								if (r1 + s * (r2 - r1) < 0)
								{
									continue;
								}
							}
						}
						int index = (int)((s) * 255);
						if (index < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}
							else
							{
								index = 0;
							}
						}
						if (index >= CommandContext.wrapperHeader)
						{
							if (!shading.Extend[1])
							{
								continue;
							}
							else
							{
								index = 255;
							}
						}

						Buffer.BlockCopy(clipCol, index * 4, bitmap, (y * maxWidth + x) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Paints a free-form triangle mesh shading into specified surface.
		/// </summary>
		/// <param name="shading">The triangle mesh shading to paint.</param>
		/// <param name="surface">The surface to paint.</param>
		/// <param name="matrix">The transformation matrix.</param>
		/// <param name="opacity">The opacity of the painted pixels.</param>
		/// <param name="colorOptions">The color conversion options.</param>
		internal static void JoinMenu(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int opacity, int colorOptions)
		{
			SymbolTree navigator = new SymbolTree();

			if (!navigator.DeployToolbar(shading))
			{
				return;
			}

			ToolboxSite[] data = new ToolboxSite[]
			{
				new ToolboxSite(), new ToolboxSite(), new ToolboxSite()
			};

			while (!navigator.ClearClient)
			{
				ToolboxSite vertex = new ToolboxSite();
				int flag = navigator.RegisterActivity(vertex, matrix, colorOptions);
				switch (flag)
				{
					case 0:
						data[0] = vertex;
						// Must load a full triple
						for (int i = 1; i < 3; i++)
						{
							navigator.RegisterActivity(data[i], matrix, colorOptions);
						}
						break;
					case 1:
						data[0] = data[1];
						data[1] = data[2];
						data[2] = vertex;
						break;
					default:
						data[1] = data[2];
						data[2] = vertex;
						break;
				}

				PaintTriangle(surface, opacity, data);
			}
		}

		/// <summary>
		/// Paints a lattice-form triangle mesh shading into specified surface.
		/// </summary>
		/// <param name="shading">The lattice-form shading to paint.</param>
		/// <param name="surface">The surface to paint.</param>
		/// <param name="matrix">The transformation matrix.</param>
		/// <param name="opacity">The opacity of the painted pixels.</param>
		/// <param name="colorOptions">The color conversion options.</param>
		internal static void AddMemory(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int opacity, int colorOptions)
		{
			int vertexNumber = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (vertexNumber < 2)
			{
				return;
			}
			SymbolTree navigator = new SymbolTree();
			if (!navigator.DeployToolbar(shading))
			{
				return;
			}
			ToolboxSite[] items = new ToolboxSite[vertexNumber * 2];  // Two rows of vertices
			for (int i = 0; i < items.Length; i++)
			{
				items[i] = new ToolboxSite();
			}
			if (!navigator.DisconnectClient(items, 0, vertexNumber, matrix, colorOptions))
			{
				return;
			}
			int row = 0;  // Index of the current vertex row
			while (true)
			{
				int offset1 = row * vertexNumber;
				int offset2 = (1 - row) * vertexNumber;
				if (!navigator.DisconnectClient(items, offset2, vertexNumber, matrix, colorOptions))
				{
					break;
				}
				ToolboxSite[] items2 = new ToolboxSite[3];
				for (int i = 1; i < vertexNumber; i++)
				{
					items2[0] = items[offset1 + i];
					items2[1] = items[offset2 + i - 1];
					items2[2] = items[offset1 + i - 1];
					PaintTriangle(surface, opacity, items2);
					items2[2] = items[offset2 + i];
					PaintTriangle(surface, opacity, items2);
				}
				row = 1 - row;
			}
		}

		/// <summary>
		/// Paints a single triangle using scanline rendering.
		/// </summary>
		/// <param name="surface">The surface to paint.</param>
		/// <param name="opacity">The opacity of the painted pixels.</param>
		/// <param name="triangle">The three vertices of the triangle.</param>
		private static void PaintTriangle(PdfRenderingSurface surface, int opacity, ToolboxSite[] triangle)
		{
			// Determine vertical contribution
			double yMin = triangle[0].syncObjectCollection;
			double yMax = triangle[0].syncObjectCollection;
			for (int i = 1; i < 3; i++)
			{
				if (yMin > triangle[i].syncObjectCollection)
				{
					yMin = triangle[i].syncObjectCollection;
				}
				if (yMax < triangle[i].syncObjectCollection)
				{
					yMax = triangle[i].syncObjectCollection;
				}
			}
			if (yMin == yMax)
			{
				return;
			}
			int y1 = (int)Math.Floor(yMin);
			int y2 = (int)Math.Ceiling(yMax);
			if (y1 < 0)
			{
				y1 = 0;
			}
			int maxWidth = surface.Width;
			int height = surface.Height;

			byte[] color = new byte[4];
			double[] xLeft = new double[3];  // Logical-x coordinate of each border scanline
			double[] vLeft = new double[3];  // Color value of each border scanline
			double[] vVal1 = new double[3];
			double[] vVal2 = new double[3];

			Array bitmap = null;

			int index1 = 0;
			int index2 = 0;
			int index3 = 0;
			int alphaIndex = 0;

			PdfIntRenderingSurface pdfIntRenderingSurface = surface as PdfIntRenderingSurface;
			if (pdfIntRenderingSurface != null)
			{
				bitmap = pdfIntRenderingSurface.Bitmap;
				alphaIndex = 3;
				index1 = 2;
				index2 = 1;
				index3 = 0;
			}
			else
			{
				PdfByteRenderingSurface pdfByteRenderingSurface = surface as PdfByteRenderingSurface;
				if (pdfByteRenderingSurface != null)
				{
					index1 = 0;
					index2 = 1;
					index3 = 2;
					alphaIndex = 3;
					bitmap = pdfByteRenderingSurface.Bitmap;
				}
			}

			color[alphaIndex] = (byte)opacity;
			if (y2 >= height)
			{
				y2 = height - 1;
			}
			for (int y = y1; y <= y2; y++)
			{
				int actual = 0;  // Number of edges this scanline intersects
				for (int i = 0; i < 3; i++)
				{
					ToolboxSite point1 = triangle[i];
					ToolboxSite point2 = triangle[(i + 1) % 3];
					if (IntersectEdge(y, point1.wrapperHeader, point1.syncObjectCollection, point2.wrapperHeader, point2.syncObjectCollection, ref xLeft[actual]))
					{
						vVal1[actual] = point1.urlCount + (point2.urlCount - point1.urlCount) * (y - point1.syncObjectCollection) / (point2.syncObjectCollection - point1.syncObjectCollection);
						vVal2[actual] = point1.rootQuery + (point2.rootQuery - point1.rootQuery) * (y - point1.syncObjectCollection) / (point2.syncObjectCollection - point1.syncObjectCollection);
						vLeft[actual] = point1.address + (point2.address - point1.address) * (y - point1.syncObjectCollection) / (point2.syncObjectCollection - point1.syncObjectCollection);
						actual++;
					}
				}
				if (actual == 2)
				{
					int x1;
					int x2;
					int pointerIndex1;  // Index into sorted array
					int pointerIndex2;
					if (xLeft[0] < xLeft[1])
					{
						x1 = (int)Math.Floor(xLeft[0]);
						x2 = (int)Math.Ceiling(xLeft[1]);
						pointerIndex1 = 0;
						pointerIndex2 = 1;
					}
					else
					{
						x1 = (int)Math.Floor(xLeft[1]);
						x2 = (int)Math.Ceiling(xLeft[0]);
						pointerIndex1 = 1;
						pointerIndex2 = 0;
					}
					int xStart = x1;
					int xEnd = x2;
					if (xStart < 0)
					{
						xStart = 0;
					}
					if (xEnd > maxWidth)
					{
						xEnd = maxWidth;
					}
					double change1 = (vVal1[pointerIndex2] - vVal1[pointerIndex1]) / (x2 - x1);
					double change2 = (vVal2[pointerIndex2] - vVal2[pointerIndex1]) / (x2 - x1);
					double change3 = (vLeft[pointerIndex2] - vLeft[pointerIndex1]) / (x2 - x1);
					double value1 = vVal1[pointerIndex1] + (xStart - x1) * change1;
					double value2 = vVal2[pointerIndex1] + (xStart - x1) * change2;
					double value3 = vLeft[pointerIndex1] + (xStart - x1) * change3;
					for (int x = xStart; x < xEnd; x++)
					{
						value1 += change1;
						value2 += change2;
						value3 += change3;

						color[index1] = (byte)(value1 * 255 + 0.5);
						color[index2] = (byte)(value2 * 255 + 0.5);
						color[index3] = (byte)(value3 * 255 + 0.5);
						Buffer.BlockCopy(color, 0, bitmap, (y * maxWidth + x) * 4, 4);
					}
				}
			}
		}
	}
}
