using System;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	internal class BookmarkManager
	{
		internal const int captionAvailable = 256;

		public BookmarkManager()
		{
		}

		private static MivaFen.Graphics.PdfMatrix GetPixelToShadingMatrix(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Graphics.PdfMatrix matrix)
		{
			MivaFen.Graphics.PdfMatrix shadingMatrix = new MivaFen.Graphics.PdfMatrix();
			MivaFen.Core.Cos.PdfCosArray matrixArray = shading.CosShading[MivaFen.Core.PdfNames.Matrix] as MivaFen.Core.Cos.PdfCosArray;
			if (matrixArray != null)
			{
				shadingMatrix = new MivaFen.Graphics.PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
			}
			MivaFen.Graphics.PdfMatrix result = new MivaFen.Graphics.PdfMatrix(matrix);
			result.Invert();
			MivaFen.Graphics.PdfMatrix inverseShadingMatrix = new MivaFen.Graphics.PdfMatrix(shadingMatrix);
			inverseShadingMatrix.Invert();
			result.Multiply(inverseShadingMatrix, true);
			return result;
		}

		private static bool IntersectEdge(int row, double startX, double startY, double endX, double endY, ref double intersectionX)
		{
			if (startY == endY)
			{
				return false;
			}
			if (startY < endY)
			{
				if (row < startY || row >= endY)
				{
					return false;
				}
			}
			else if (row < endY || row >= startY)
			{
				return false;
			}
			intersectionX = startX + (endX - startX) * (row - startY) / (endY - startY);
			return true;
		}

		internal static void ViewPage(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int conversionFlags)
		{
			MivaFen.Graphics.PdfMatrix inverseMatrix = Mivoza.Graphics.Xamarin.Mac.CoreGraphics.BookmarkManager.GetPixelToShadingMatrix(shading, matrix);
			if (inverseMatrix == null)
			{
				return;
			}
			MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray ?? new MivaFen.Core.Cos.PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
			{
				return;
			}
			double xMin = domain.GetElementAsNumber(0);
			double xMax = domain.GetElementAsNumber(1);
			double yMin = domain.GetElementAsNumber(2);
			double yMax = domain.GetElementAsNumber(3);
			int width = ((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface)surface).Width;
			int height = ((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface)surface).Height;
			double[] point = new double[2];
			double[] color;
			byte[] rgba = new byte[4];
			rgba[3] = (byte)alpha;
			int[][] bitmap = surface.Bitmap;
			for (int row = 0; row < height; row++)
			{
				for (int col = 0; col < width; col++)
				{
					double x = (double)col;
					double y = (double)row;
					inverseMatrix.TransformPoint(ref x, ref y);
					if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
					{
						point[0] = x;
						point[1] = y;
						color = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionFlags);
						bitmap[row][col] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
					}
				}
			}
		}

		internal static void ViewPage(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int conversionFlags)
		{
			MivaFen.Graphics.PdfMatrix inverseMatrix = Mivoza.Graphics.Xamarin.Mac.CoreGraphics.BookmarkManager.GetPixelToShadingMatrix(shading, matrix);
			if (inverseMatrix == null)
			{
				return;
			}
			MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray ?? new MivaFen.Core.Cos.PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
			{
				return;
			}
			double xMin = domain.GetElementAsNumber(0);
			double xMax = domain.GetElementAsNumber(1);
			double yMin = domain.GetElementAsNumber(2);
			double yMax = domain.GetElementAsNumber(3);
			int width = ((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface)surface).Width;
			int height = ((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface)surface).Height;
			double[] point = new double[2];
			double[] color;
			byte[] rgba = new byte[4];
			rgba[3] = (byte)alpha;
			byte[][] bitmap = surface.Bitmap;
			for (int row = 0; row < height; row++)
			{
				for (int col = 0; col < width; col++)
				{
					double x = (double)col;
					double y = (double)row;
					inverseMatrix.TransformPoint(ref x, ref y);
					if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
					{
						point[0] = x;
						point[1] = y;
						color = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionFlags);
						Buffer.BlockCopy(rgba, 0, bitmap[row], col * 4, 4);
					}
				}
			}
		}

		internal static void ChangeCondition(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int conversionFlags)
		{
			MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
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
			MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domainStart = domain.GetElementAsNumber(0);
					domainEnd = domain.GetElementAsNumber(1);
				}
			}
			int width = ((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface)surface).Width;
			int height = ((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface)surface).Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double lengthSquared = dx * dx + dy * dy;
			MivaFen.Graphics.PdfMatrix inverseMatrix = new MivaFen.Graphics.PdfMatrix(matrix);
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
			for (int i = 0; i < Mivoza.Graphics.Xamarin.Mac.CoreGraphics.BookmarkManager.captionAvailable; i++)
			{
				input[0] = ((domainEnd - domainStart) * i / 256) + domainStart;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);
				colorTable[4 * i + alphaIndex] = (byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int col = 0; col < width; col++)
				{
					double x = (double)col;
					double y = (double)row;
					inverseMatrix.TransformPoint(ref x, ref y);
					int index = (int)((((x - x0) * dx + (y - y0) * dy) / lengthSquared) * 255);
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						index = 0;
					}
					else if (index >= Mivoza.Graphics.Xamarin.Mac.CoreGraphics.BookmarkManager.captionAvailable)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						index = 255;
					}
					Buffer.BlockCopy(colorTable, index * 4, bitmap[row], col * 4, 4);
				}
			}
		}

		internal static void ChangeCondition(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int conversionFlags)
		{
			MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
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
			MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domainStart = domain.GetElementAsNumber(0);
					domainEnd = domain.GetElementAsNumber(1);
				}
			}
			int width = ((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface)surface).Width;
			int height = ((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface)surface).Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double lengthSquared = dx * dx + dy * dy;
			MivaFen.Graphics.PdfMatrix inverseMatrix = new MivaFen.Graphics.PdfMatrix(matrix);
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
			for (int i = 0; i < Mivoza.Graphics.Xamarin.Mac.CoreGraphics.BookmarkManager.captionAvailable; i++)
			{
				input[0] = ((domainEnd - domainStart) * i / 256) + domainStart;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);
				colorTable[4 * i + alphaIndex] = (byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int col = 0; col < width; col++)
				{
					double x = (double)col;
					double y = (double)row;
					inverseMatrix.TransformPoint(ref x, ref y);
					int index = (int)((((x - x0) * dx + (y - y0) * dy) / lengthSquared) * 255);
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						index = 0;
					}
					else if (index >= Mivoza.Graphics.Xamarin.Mac.CoreGraphics.BookmarkManager.captionAvailable)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						index = 255;
					}
					Buffer.BlockCopy(colorTable, index * 4, bitmap[row], col * 4, 4);
				}
			}
		}

		internal static void CheckMethod(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int conversionFlags)
		{
			MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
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
			MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}
			double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = ((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface)surface).Width;
			int height = ((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface)surface).Height;
			MivaFen.Graphics.PdfMatrix inverseMatrix = new MivaFen.Graphics.PdfMatrix(matrix);
			inverseMatrix.Invert();
			bool startContainsEnd = false;
			if (r0 > r1 && (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
			{
				startContainsEnd = true;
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
			for (int i = 0; i < Mivoza.Graphics.Xamarin.Mac.CoreGraphics.BookmarkManager.captionAvailable; i++)
			{
				input[0] = ((domainEnd - domainStart) * i / 256) + domainStart;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);
				colorTable[4 * i + alphaIndex] = (byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}
			double t = 0;
			for (int row = 0; row < height; row++)
			{
				for (int col = 0; col < width; col++)
				{
					double x = (double)col;
					double y = (double)row;
					inverseMatrix.TransformPoint(ref x, ref y);
					double quadraticB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					double quadraticC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
					if (quadraticA == 0)
					{
						t = -quadraticC / quadraticB;
					}
					else
					{
						double discriminant = quadraticB * quadraticB - 4 * quadraticA * quadraticC;
						if (discriminant < 0)
						{
							continue;
						}
						double root = Math.Sqrt(discriminant);
						double upperRoot = 0;
						double lowerRoot = 0;
						if (quadraticA > 0)
						{
							lowerRoot = (-quadraticB - root) / (2 * quadraticA);
							upperRoot = (-quadraticB + root) / (2 * quadraticA);
						}
						else
						{
							upperRoot = (-quadraticB - root) / (2 * quadraticA);
							lowerRoot = (-quadraticB + root) / (2 * quadraticA);
						}
						if (startContainsEnd)
						{
							if (lowerRoot >= 0 || shading.Extend[0])
							{
								t = lowerRoot;
							}
							else
							{
								t = upperRoot;
							}
						}
						else if (upperRoot <= 1 || shading.Extend[1])
						{
							t = upperRoot;
						}
						else
						{
							t = lowerRoot;
						}
						if (r0 + t * (r1 - r0) < 0)
						{
							continue;
						}
					}
					int index = (int)(t * 255);
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						index = 0;
					}
					if (index >= Mivoza.Graphics.Xamarin.Mac.CoreGraphics.BookmarkManager.captionAvailable)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						index = 255;
					}
					Buffer.BlockCopy(colorTable, index * 4, bitmap[row], col * 4, 4);
				}
			}
		}

		internal static void CheckMethod(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int conversionFlags)
		{
			MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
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
			MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domainStart = domain.GetElementAsNumber(0);
					domainEnd = domain.GetElementAsNumber(1);
				}
			}
			double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = ((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface)surface).Width;
			int height = ((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface)surface).Height;
			MivaFen.Graphics.PdfMatrix inverseMatrix = new MivaFen.Graphics.PdfMatrix(matrix);
			inverseMatrix.Invert();
			bool startContainsEnd = false;
			if (r0 > r1 && (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
			{
				startContainsEnd = true;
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
			for (int i = 0; i < Mivoza.Graphics.Xamarin.Mac.CoreGraphics.BookmarkManager.captionAvailable; i++)
			{
				input[0] = ((domainEnd - domainStart) * i / 256) + domainStart;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);
				colorTable[4 * i + alphaIndex] = (byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}
			double t = 0;
			for (int row = 0; row < height; row++)
			{
				for (int col = 0; col < width; col++)
				{
					double x = (double)col;
					double y = (double)row;
					inverseMatrix.TransformPoint(ref x, ref y);
					double quadraticB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					double quadraticC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
					if (quadraticA == 0)
					{
						t = -quadraticC / quadraticB;
					}
					else
					{
						double discriminant = quadraticB * quadraticB - 4 * quadraticA * quadraticC;
						if (discriminant < 0)
						{
							continue;
						}
						double root = Math.Sqrt(discriminant);
						double upperRoot = 0;
						double lowerRoot = 0;
						if (quadraticA > 0)
						{
							lowerRoot = (-quadraticB - root) / (2 * quadraticA);
							upperRoot = (-quadraticB + root) / (2 * quadraticA);
						}
						else
						{
							upperRoot = (-quadraticB - root) / (2 * quadraticA);
							lowerRoot = (-quadraticB + root) / (2 * quadraticA);
						}
						if (startContainsEnd)
						{
							if (lowerRoot >= 0 || shading.Extend[0])
							{
								t = lowerRoot;
							}
							else
							{
								t = upperRoot;
							}
						}
						else if (upperRoot <= 1 || shading.Extend[1])
						{
							t = upperRoot;
						}
						else
						{
							t = lowerRoot;
						}
						if (r0 + t * (r1 - r0) < 0)
						{
							continue;
						}
					}
					int index = (int)(t * 255);
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						index = 0;
					}
					if (index >= Mivoza.Graphics.Xamarin.Mac.CoreGraphics.BookmarkManager.captionAvailable)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						index = 255;
					}
					Buffer.BlockCopy(colorTable, index * 4, bitmap[row], col * 4, 4);
				}
			}
		}

		internal static void CheckNetwork(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int conversionFlags)
		{
			CommandService meshReader = new CommandService();
			if (!meshReader.JoinOptions(shading))
			{
				return;
			}
			BitmapSite[] triangle = new BitmapSite[] { new BitmapSite(), new BitmapSite(), new BitmapSite() };
			while (!meshReader.ConnectLine)
			{
				BitmapSite vertex = new BitmapSite();
				int edgeFlag = meshReader.IncreasePackage(vertex, matrix, conversionFlags);
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
					{
						meshReader.IncreasePackage(triangle[i], matrix, conversionFlags);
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
				Mivoza.Graphics.Xamarin.Mac.CoreGraphics.BookmarkManager.FillTriangle(surface, alpha, triangle);
			}
		}

		internal static void CheckNetwork(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int conversionFlags)
		{
			CommandService meshReader = new CommandService();
			if (!meshReader.JoinOptions(shading))
			{
				return;
			}
			BitmapSite[] triangle = new BitmapSite[] { new BitmapSite(), new BitmapSite(), new BitmapSite() };
			while (!meshReader.ConnectLine)
			{
				BitmapSite vertex = new BitmapSite();
				int edgeFlag = meshReader.IncreasePackage(vertex, matrix, conversionFlags);
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
					{
						meshReader.IncreasePackage(triangle[i], matrix, conversionFlags);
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
				Mivoza.Graphics.Xamarin.Mac.CoreGraphics.BookmarkManager.FillTriangle(surface, alpha, triangle);
			}
		}

		internal static void RebuildToolbar(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int conversionFlags)
		{
			double verticesPerRowValue = shading.CosShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.VerticesPerRow, 0);
			if (!(verticesPerRowValue >= 2) || verticesPerRowValue > int.MaxValue / 2)
			{
				return;
			}
			int verticesPerRow = (int)verticesPerRowValue;
			if (verticesPerRow < 2)
			{
				return;
			}
			CommandService meshReader = new CommandService();
			if (!meshReader.JoinOptions(shading))
			{
				return;
			}
			BitmapSite[] rows = new BitmapSite[verticesPerRow * 2];
			for (int i = 0; i < rows.Length; i++)
			{
				rows[i] = new BitmapSite();
			}
			if (!meshReader.ShowDrive(rows, 0, verticesPerRow, matrix, conversionFlags))
			{
				return;
			}
			int currentRow = 0;
			while (true)
			{
				int previousOffset = currentRow * verticesPerRow;
				int nextOffset = (1 - currentRow) * verticesPerRow;
				if (!meshReader.ShowDrive(rows, nextOffset, verticesPerRow, matrix, conversionFlags))
				{
					break;
				}
				BitmapSite[] triangle = new BitmapSite[3];
				for (int j = 1; j < verticesPerRow; j++)
				{
					triangle[0] = rows[previousOffset + j];
					triangle[1] = rows[nextOffset + j - 1];
					triangle[2] = rows[previousOffset + j - 1];
					Mivoza.Graphics.Xamarin.Mac.CoreGraphics.BookmarkManager.FillTriangle(surface, alpha, triangle);
					triangle[2] = rows[nextOffset + j];
					Mivoza.Graphics.Xamarin.Mac.CoreGraphics.BookmarkManager.FillTriangle(surface, alpha, triangle);
				}
				currentRow = 1 - currentRow;
			}
		}

		internal static void RebuildToolbar(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int conversionFlags)
		{
			double verticesPerRowValue = shading.CosShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.VerticesPerRow, 0);
			if (!(verticesPerRowValue >= 2) || verticesPerRowValue > int.MaxValue / 2)
			{
				return;
			}
			int verticesPerRow = (int)verticesPerRowValue;
			if (verticesPerRow < 2)
			{
				return;
			}
			CommandService meshReader = new CommandService();
			if (!meshReader.JoinOptions(shading))
			{
				return;
			}
			BitmapSite[] rows = new BitmapSite[verticesPerRow * 2];
			for (int i = 0; i < rows.Length; i++)
			{
				rows[i] = new BitmapSite();
			}
			if (!meshReader.ShowDrive(rows, 0, verticesPerRow, matrix, conversionFlags))
			{
				return;
			}
			int currentRow = 0;
			while (true)
			{
				int previousOffset = currentRow * verticesPerRow;
				int nextOffset = (1 - currentRow) * verticesPerRow;
				if (!meshReader.ShowDrive(rows, nextOffset, verticesPerRow, matrix, conversionFlags))
				{
					break;
				}
				BitmapSite[] triangle = new BitmapSite[3];
				for (int j = 1; j < verticesPerRow; j++)
				{
					triangle[0] = rows[previousOffset + j];
					triangle[1] = rows[nextOffset + j - 1];
					triangle[2] = rows[previousOffset + j - 1];
					Mivoza.Graphics.Xamarin.Mac.CoreGraphics.BookmarkManager.FillTriangle(surface, alpha, triangle);
					triangle[2] = rows[nextOffset + j];
					Mivoza.Graphics.Xamarin.Mac.CoreGraphics.BookmarkManager.FillTriangle(surface, alpha, triangle);
				}
				currentRow = 1 - currentRow;
			}
		}

		private static void FillTriangle(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, int alpha, BitmapSite[] vertices)
		{
			double minY = vertices[0].handlerInitialized;
			double maxY = vertices[0].handlerInitialized;
			for (int i = 1; i < 3; i++)
			{
				if (minY > vertices[i].handlerInitialized)
				{
					minY = vertices[i].handlerInitialized;
				}
				if (maxY < vertices[i].handlerInitialized)
				{
					maxY = vertices[i].handlerInitialized;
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
			int width = ((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface)surface).Width;
			int height = ((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface)surface).Height;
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
				for (int k = 0; k < 3; k++)
				{
					BitmapSite start = vertices[k];
					BitmapSite end = vertices[(k + 1) % 3];
					if (Mivoza.Graphics.Xamarin.Mac.CoreGraphics.BookmarkManager.IntersectEdge(row, start.captionAvailable, start.handlerInitialized, end.captionAvailable, end.handlerInitialized, ref edgeX[count]))
					{
						edgeRed[count] = (start.activeKeywords + (end.activeKeywords - start.activeKeywords) * (row - start.handlerInitialized) / (end.handlerInitialized - start.handlerInitialized));
						edgeGreen[count] = (start.previousNames + (end.previousNames - start.previousNames) * (row - start.handlerInitialized) / (end.handlerInitialized - start.handlerInitialized));
						edgeBlue[count] = (start.currentLock + (end.currentLock - start.currentLock) * (row - start.handlerInitialized) / (end.handlerInitialized - start.handlerInitialized));
						count++;
					}
				}
				if (count != 2)
				{
					continue;
				}
				int spanStart = 0;
				int spanEnd = 0;
				int left = 0;
				int right = 0;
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
				int fromColumn = spanStart;
				int toColumn = spanEnd;
				if (fromColumn < 0)
				{
					fromColumn = 0;
				}
				if (toColumn > width)
				{
					toColumn = width;
				}
				double redStep = (edgeRed[right] - edgeRed[left]) / (spanEnd - spanStart);
				double greenStep = (edgeGreen[right] - edgeGreen[left]) / (spanEnd - spanStart);
				double blueStep = (edgeBlue[right] - edgeBlue[left]) / (spanEnd - spanStart);
				double red = edgeRed[left] + (fromColumn - spanStart) * redStep;
				double green = edgeGreen[left] + (fromColumn - spanStart) * greenStep;
				double blue = edgeBlue[left] + (fromColumn - spanStart) * blueStep;
				for (int col = fromColumn; col < toColumn; col++)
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

		private static void FillTriangle(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, int alpha, BitmapSite[] vertices)
		{
			double minY = vertices[0].handlerInitialized;
			double maxY = vertices[0].handlerInitialized;
			for (int i = 1; i < 3; i++)
			{
				if (minY > vertices[i].handlerInitialized)
				{
					minY = vertices[i].handlerInitialized;
				}
				if (maxY < vertices[i].handlerInitialized)
				{
					maxY = vertices[i].handlerInitialized;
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
			int width = ((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface)surface).Width;
			int height = ((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface)surface).Height;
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
				for (int k = 0; k < 3; k++)
				{
					BitmapSite start = vertices[k];
					BitmapSite end = vertices[(k + 1) % 3];
					if (Mivoza.Graphics.Xamarin.Mac.CoreGraphics.BookmarkManager.IntersectEdge(row, start.captionAvailable, start.handlerInitialized, end.captionAvailable, end.handlerInitialized, ref edgeX[count]))
					{
						edgeRed[count] = (start.activeKeywords + (end.activeKeywords - start.activeKeywords) * (row - start.handlerInitialized) / (end.handlerInitialized - start.handlerInitialized));
						edgeGreen[count] = (start.previousNames + (end.previousNames - start.previousNames) * (row - start.handlerInitialized) / (end.handlerInitialized - start.handlerInitialized));
						edgeBlue[count] = (start.currentLock + (end.currentLock - start.currentLock) * (row - start.handlerInitialized) / (end.handlerInitialized - start.handlerInitialized));
						count++;
					}
				}
				if (count != 2)
				{
					continue;
				}
				int spanStart = 0;
				int spanEnd = 0;
				int left = 0;
				int right = 0;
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
				int fromColumn = spanStart;
				int toColumn = spanEnd;
				if (fromColumn < 0)
				{
					fromColumn = 0;
				}
				if (toColumn > width)
				{
					toColumn = width;
				}
				double redStep = (edgeRed[right] - edgeRed[left]) / (spanEnd - spanStart);
				double greenStep = (edgeGreen[right] - edgeGreen[left]) / (spanEnd - spanStart);
				double blueStep = (edgeBlue[right] - edgeBlue[left]) / (spanEnd - spanStart);
				double red = edgeRed[left] + (fromColumn - spanStart) * redStep;
				double green = edgeGreen[left] + (fromColumn - spanStart) * greenStep;
				double blue = edgeBlue[left] + (fromColumn - spanStart) * blueStep;
				for (int col = fromColumn; col < toColumn; col++)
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

		internal static void ViewPage(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int conversionFlags)
		{
			MivaFen.Graphics.PdfMatrix inverseMatrix = Mivoza.Graphics.Xamarin.Mac.CoreGraphics.BookmarkManager.GetPixelToShadingMatrix(shading, matrix);
			if (inverseMatrix == null)
			{
				return;
			}
			MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray ?? new MivaFen.Core.Cos.PdfCosArray(0, 1, 0, 1);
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
			rgba[3] = (byte)alpha;
			MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface intSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface;
			if (intSurface != null)
			{
				int[] bitmap = intSurface.Bitmap;
				for (int row = 0; row < height; row++)
				{
					for (int col = 0; col < width; col++)
					{
						double x = (double)col;
						double y = (double)row;
						inverseMatrix.TransformPoint(ref x, ref y);
						if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
						{
							point[0] = x;
							point[1] = y;
							color = shading.CalculateColor(point);
							shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionFlags);
							bitmap[row * width + col] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
						}
					}
				}
				return;
			}
			MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface byteSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface;
			if (byteSurface != null)
			{
				byte[] byteBitmap = byteSurface.Bitmap;
				for (int row = 0; row < height; row++)
				{
					for (int col = 0; col < width; col++)
					{
						double x = (double)col;
						double y = (double)row;
						inverseMatrix.TransformPoint(ref x, ref y);
						if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
						{
							point[0] = x;
							point[1] = y;
							color = shading.CalculateColor(point);
							shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionFlags);
							Buffer.BlockCopy(rgba, 0, byteBitmap, (row * width + col) * 4, 4);
						}
					}
				}
			}
		}

		internal static void ChangeCondition(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int conversionFlags)
		{
			MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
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
			MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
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
			MivaFen.Graphics.PdfMatrix inverseMatrix = new MivaFen.Graphics.PdfMatrix(matrix);
			inverseMatrix.Invert();
			System.Array bitmap = null;
			int greenIndex = 0;
			int redIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;
			MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface intSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface;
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
				MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface byteSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface;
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
				for (int i = 0; i < Mivoza.Graphics.Xamarin.Mac.CoreGraphics.BookmarkManager.captionAvailable; i++)
				{
					input[0] = ((domainEnd - domainStart) * i / 256) + domainStart;
					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);
					colorTable[4 * i + alphaIndex] = (byte)alpha;
					colorTable[4 * i + redIndex] = rgb[0];
					colorTable[4 * i + greenIndex] = rgb[1];
					colorTable[4 * i + blueIndex] = rgb[2];
				}
				for (int row = 0; row < height; row++)
				{
					for (int col = 0; col < width; col++)
					{
						double x = (double)col;
						double y = (double)row;
						inverseMatrix.TransformPoint(ref x, ref y);
						int index = (int)((((x - x0) * dx + (y - y0) * dy) / lengthSquared) * 255);
						if (index < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}
							index = 0;
						}
						else if (index >= Mivoza.Graphics.Xamarin.Mac.CoreGraphics.BookmarkManager.captionAvailable)
						{
							if (!shading.Extend[1])
							{
								continue;
							}
							index = 255;
						}
						Buffer.BlockCopy(colorTable, index * 4, bitmap, (row * width + col) * 4, 4);
					}
				}
			}
		}

		internal static void CheckMethod(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int conversionFlags)
		{
			MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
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
			MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}
			double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;
			MivaFen.Graphics.PdfMatrix inverseMatrix = new MivaFen.Graphics.PdfMatrix(matrix);
			inverseMatrix.Invert();
			bool startContainsEnd = false;
			if (r0 > r1 && (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
			{
				startContainsEnd = true;
			}
			System.Array bitmap = null;
			int greenIndex = 0;
			int redIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;
			MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface intSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface;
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
				MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface byteSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface;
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
				for (int i = 0; i < Mivoza.Graphics.Xamarin.Mac.CoreGraphics.BookmarkManager.captionAvailable; i++)
				{
					input[0] = ((domainEnd - domainStart) * i / 256) + domainStart;
					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);
					colorTable[4 * i + alphaIndex] = (byte)alpha;
					colorTable[4 * i + redIndex] = rgb[0];
					colorTable[4 * i + greenIndex] = rgb[1];
					colorTable[4 * i + blueIndex] = rgb[2];
				}
				double t = 0;
				for (int row = 0; row < height; row++)
				{
					for (int col = 0; col < width; col++)
					{
						double x = (double)col;
						double y = (double)row;
						inverseMatrix.TransformPoint(ref x, ref y);
						double quadraticB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
						double quadraticC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
						if (quadraticA == 0)
						{
							t = -quadraticC / quadraticB;
						}
						else
						{
							double discriminant = quadraticB * quadraticB - 4 * quadraticA * quadraticC;
							if (discriminant < 0)
							{
								continue;
							}
							double root = Math.Sqrt(discriminant);
							double upperRoot = 0;
							double lowerRoot = 0;
							if (quadraticA > 0)
							{
								lowerRoot = (-quadraticB - root) / (2 * quadraticA);
								upperRoot = (-quadraticB + root) / (2 * quadraticA);
							}
							else
							{
								upperRoot = (-quadraticB - root) / (2 * quadraticA);
								lowerRoot = (-quadraticB + root) / (2 * quadraticA);
							}
							if (startContainsEnd)
							{
								if (lowerRoot >= 0 || shading.Extend[0])
								{
									t = lowerRoot;
								}
								else
								{
									t = upperRoot;
								}
							}
							else if (upperRoot <= 1 || shading.Extend[1])
							{
								t = upperRoot;
							}
							else
							{
								t = lowerRoot;
							}
							if (r0 + t * (r1 - r0) < 0)
							{
								continue;
							}
						}
						int index = (int)(t * 255);
						if (index < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}
							index = 0;
						}
						if (index >= Mivoza.Graphics.Xamarin.Mac.CoreGraphics.BookmarkManager.captionAvailable)
						{
							if (!shading.Extend[1])
							{
								continue;
							}
							index = 255;
						}
						Buffer.BlockCopy(colorTable, index * 4, bitmap, (row * width + col) * 4, 4);
					}
				}
			}
		}

		internal static void CheckNetwork(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int conversionFlags)
		{
			CommandService meshReader = new CommandService();
			if (!meshReader.JoinOptions(shading))
			{
				return;
			}
			BitmapSite[] triangle = new BitmapSite[] { new BitmapSite(), new BitmapSite(), new BitmapSite() };
			while (!meshReader.ConnectLine)
			{
				BitmapSite vertex = new BitmapSite();
				int edgeFlag = meshReader.IncreasePackage(vertex, matrix, conversionFlags);
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
					{
						meshReader.IncreasePackage(triangle[i], matrix, conversionFlags);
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
				Mivoza.Graphics.Xamarin.Mac.CoreGraphics.BookmarkManager.FillTriangle(surface, alpha, triangle);
			}
		}

		internal static void RebuildToolbar(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int conversionFlags)
		{
			double verticesPerRowValue = shading.CosShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.VerticesPerRow, 0);
			if (!(verticesPerRowValue >= 2) || verticesPerRowValue > int.MaxValue / 2)
			{
				return;
			}
			int verticesPerRow = (int)verticesPerRowValue;
			if (verticesPerRow < 2)
			{
				return;
			}
			CommandService meshReader = new CommandService();
			if (!meshReader.JoinOptions(shading))
			{
				return;
			}
			BitmapSite[] rows = new BitmapSite[verticesPerRow * 2];
			for (int i = 0; i < rows.Length; i++)
			{
				rows[i] = new BitmapSite();
			}
			if (!meshReader.ShowDrive(rows, 0, verticesPerRow, matrix, conversionFlags))
			{
				return;
			}
			int currentRow = 0;
			while (true)
			{
				int previousOffset = currentRow * verticesPerRow;
				int nextOffset = (1 - currentRow) * verticesPerRow;
				if (!meshReader.ShowDrive(rows, nextOffset, verticesPerRow, matrix, conversionFlags))
				{
					break;
				}
				BitmapSite[] triangle = new BitmapSite[3];
				for (int j = 1; j < verticesPerRow; j++)
				{
					triangle[0] = rows[previousOffset + j];
					triangle[1] = rows[nextOffset + j - 1];
					triangle[2] = rows[previousOffset + j - 1];
					Mivoza.Graphics.Xamarin.Mac.CoreGraphics.BookmarkManager.FillTriangle(surface, alpha, triangle);
					triangle[2] = rows[nextOffset + j];
					Mivoza.Graphics.Xamarin.Mac.CoreGraphics.BookmarkManager.FillTriangle(surface, alpha, triangle);
				}
				currentRow = 1 - currentRow;
			}
		}

		private static void FillTriangle(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, int alpha, BitmapSite[] vertices)
		{
			double minY = vertices[0].handlerInitialized;
			double maxY = vertices[0].handlerInitialized;
			for (int i = 1; i < 3; i++)
			{
				if (minY > vertices[i].handlerInitialized)
				{
					minY = vertices[i].handlerInitialized;
				}
				if (maxY < vertices[i].handlerInitialized)
				{
					maxY = vertices[i].handlerInitialized;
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
			MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface intSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface;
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
				MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface byteSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface;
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
				for (int k = 0; k < 3; k++)
				{
					BitmapSite start = vertices[k];
					BitmapSite end = vertices[(k + 1) % 3];
					if (Mivoza.Graphics.Xamarin.Mac.CoreGraphics.BookmarkManager.IntersectEdge(row, start.captionAvailable, start.handlerInitialized, end.captionAvailable, end.handlerInitialized, ref edgeX[count]))
					{
						edgeRed[count] = (start.activeKeywords + (end.activeKeywords - start.activeKeywords) * (row - start.handlerInitialized) / (end.handlerInitialized - start.handlerInitialized));
						edgeGreen[count] = (start.previousNames + (end.previousNames - start.previousNames) * (row - start.handlerInitialized) / (end.handlerInitialized - start.handlerInitialized));
						edgeBlue[count] = (start.currentLock + (end.currentLock - start.currentLock) * (row - start.handlerInitialized) / (end.handlerInitialized - start.handlerInitialized));
						count++;
					}
				}
				if (count != 2)
				{
					continue;
				}
				int spanStart = 0;
				int spanEnd = 0;
				int left = 0;
				int right = 0;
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
				int fromColumn = spanStart;
				int toColumn = spanEnd;
				if (fromColumn < 0)
				{
					fromColumn = 0;
				}
				if (toColumn > width)
				{
					toColumn = width;
				}
				double redStep = (edgeRed[right] - edgeRed[left]) / (spanEnd - spanStart);
				double greenStep = (edgeGreen[right] - edgeGreen[left]) / (spanEnd - spanStart);
				double blueStep = (edgeBlue[right] - edgeBlue[left]) / (spanEnd - spanStart);
				double red = edgeRed[left] + (fromColumn - spanStart) * redStep;
				double green = edgeGreen[left] + (fromColumn - spanStart) * greenStep;
				double blue = edgeBlue[left] + (fromColumn - spanStart) * blueStep;
				for (int col = fromColumn; col < toColumn; col++)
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
