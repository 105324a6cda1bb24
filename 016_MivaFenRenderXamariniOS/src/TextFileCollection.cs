using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class TextFileCollection
	{
		internal const int previousOutput = 256;

		public TextFileCollection()
		{
		}

		private static MivaFen.Graphics.PdfMatrix ComputeInverseMatrix(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Graphics.PdfMatrix transform)
		{
			MivaFen.Graphics.PdfMatrix shadingMatrix = new MivaFen.Graphics.PdfMatrix();
			MivaFen.Core.Cos.PdfCosArray matrixArray = shading.CosShading[MivaFen.Core.PdfNames.Matrix] as MivaFen.Core.Cos.PdfCosArray;
			if (matrixArray != null)
			{
				shadingMatrix = new MivaFen.Graphics.PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
			}
			MivaFen.Graphics.PdfMatrix inverseTransform = new MivaFen.Graphics.PdfMatrix(transform);
			inverseTransform.Invert();
			MivaFen.Graphics.PdfMatrix inverseShadingMatrix = new MivaFen.Graphics.PdfMatrix(shadingMatrix);
			inverseShadingMatrix.Invert();
			inverseTransform.Multiply(inverseShadingMatrix, true);
			return inverseTransform;
		}

		private static bool IntersectEdge(int scanLine, double startX, double startY, double endX, double endY, ref double intersectionX)
		{
			if (startY == endY)
			{
				return false;
			}
			if (startY < endY)
			{
				if (scanLine < startY || scanLine > endY)
				{
					return false;
				}
			}
			else if (scanLine < endY || scanLine > startY)
			{
				return false;
			}
			intersectionX = startX + ((endX - startX) * (scanLine - startY) / (endY - startY));
			return true;
		}

		internal static void NavigateTemplate(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int conversionOptions)
		{
			MivaFen.Graphics.PdfMatrix inverseMatrix = TextFileCollection.ComputeInverseMatrix(shading, matrix);
			if (inverseMatrix == null)
			{
				return;
			}
			MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray ?? new MivaFen.Core.Cos.PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
			{
				return;
			}
			double minX = domain.GetElementAsNumber(0);
			double maxX = domain.GetElementAsNumber(1);
			double minY = domain.GetElementAsNumber(2);
			double maxY = domain.GetElementAsNumber(3);
			int width = surface.Width;
			int height = surface.Height;
			double[] point = new double[2];
			byte[] rgb = new byte[4];
			rgb[3] = (byte)alpha;
			int[][] bitmap = surface.Bitmap;
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverseMatrix.TransformPoint(ref x, ref y);
					if (!(x < minX) && !(x > maxX) && !(y < minY) && !(y > maxY))
					{
						point[0] = x;
						point[1] = y;
						double[] color = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOptions);
						bitmap[row][column] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
					}
				}
			}
		}

		internal static void NavigateTemplate(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int conversionOptions)
		{
			MivaFen.Graphics.PdfMatrix inverseMatrix = TextFileCollection.ComputeInverseMatrix(shading, matrix);
			if (inverseMatrix == null)
			{
				return;
			}
			MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray ?? new MivaFen.Core.Cos.PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
			{
				return;
			}
			double minX = domain.GetElementAsNumber(0);
			double maxX = domain.GetElementAsNumber(1);
			double minY = domain.GetElementAsNumber(2);
			double maxY = domain.GetElementAsNumber(3);
			int width = surface.Width;
			int height = surface.Height;
			double[] point = new double[2];
			byte[] rgb = new byte[4];
			rgb[3] = (byte)alpha;
			byte[][] bitmap = surface.Bitmap;
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverseMatrix.TransformPoint(ref x, ref y);
					if (!(x < minX) && !(x > maxX) && !(y < minY) && !(y > maxY))
					{
						point[0] = x;
						point[1] = y;
						double[] color = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOptions);
						Buffer.BlockCopy(rgb, 0, bitmap[row], column * 4, 4);
					}
				}
			}
		}

		internal static void SplitStore(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int conversionOptions)
		{
			MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
			if (coords == null || coords.Length < 4)
			{
				return;
			}
			double startX = coords.GetElementAsNumber(0);
			double startY = coords.GetElementAsNumber(1);
			double endX = coords.GetElementAsNumber(2);
			double endY = coords.GetElementAsNumber(3);
			double domainStart = 0;
			double domainEnd = 1;
			MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}
			int width = surface.Width;
			int height = surface.Height;
			double deltaX = endX - startX;
			double deltaY = endY - startY;
			double lengthSquared = (deltaX * deltaX) + (deltaY * deltaY);
			MivaFen.Graphics.PdfMatrix inverseMatrix = new MivaFen.Graphics.PdfMatrix(matrix);
			inverseMatrix.Invert();
			int[][] bitmap = surface.Bitmap;
			int alphaOffset = 3;
			int redOffset = 2;
			int greenOffset = 1;
			int blueOffset = 0;
			double[] parameter = new double[1];
			byte[] colorTable = new byte[4 * TextFileCollection.previousOutput];
			byte[] rgb = new byte[3];
			for (int i = 0; i < TextFileCollection.previousOutput; i++)
			{
				parameter[0] = ((domainEnd - domainStart) * i) / TextFileCollection.previousOutput + domainStart;
				double[] color = shading.CalculateColor(parameter);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOptions);
				colorTable[(4 * i) + alphaOffset] = (byte)alpha;
				colorTable[(4 * i) + redOffset] = rgb[0];
				colorTable[(4 * i) + greenOffset] = rgb[1];
				colorTable[(4 * i) + blueOffset] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverseMatrix.TransformPoint(ref x, ref y);
					int index = (int)((((x - startX) * deltaX) + ((y - startY) * deltaY)) / lengthSquared * 255);
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						index = 0;
					}
					else if (index >= TextFileCollection.previousOutput)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						index = 255;
					}
					Buffer.BlockCopy(colorTable, index * 4, bitmap[row], column * 4, 4);
				}
			}
		}

		internal static void SplitStore(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int conversionOptions)
		{
			MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
			if (coords == null || coords.Length < 4)
			{
				return;
			}
			double startX = coords.GetElementAsNumber(0);
			double startY = coords.GetElementAsNumber(1);
			double endX = coords.GetElementAsNumber(2);
			double endY = coords.GetElementAsNumber(3);
			double domainStart = 0;
			double domainEnd = 1;
			MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}
			int width = surface.Width;
			int height = surface.Height;
			double deltaX = endX - startX;
			double deltaY = endY - startY;
			double lengthSquared = (deltaX * deltaX) + (deltaY * deltaY);
			MivaFen.Graphics.PdfMatrix inverseMatrix = new MivaFen.Graphics.PdfMatrix(matrix);
			inverseMatrix.Invert();
			int redOffset = 0;
			int greenOffset = 1;
			int blueOffset = 2;
			int alphaOffset = 3;
			byte[][] bitmap = surface.Bitmap;
			double[] parameter = new double[1];
			byte[] colorTable = new byte[4 * TextFileCollection.previousOutput];
			byte[] rgb = new byte[3];
			for (int i = 0; i < TextFileCollection.previousOutput; i++)
			{
				parameter[0] = ((domainEnd - domainStart) * i) / TextFileCollection.previousOutput + domainStart;
				double[] color = shading.CalculateColor(parameter);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOptions);
				colorTable[(4 * i) + alphaOffset] = (byte)alpha;
				colorTable[(4 * i) + redOffset] = rgb[0];
				colorTable[(4 * i) + greenOffset] = rgb[1];
				colorTable[(4 * i) + blueOffset] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverseMatrix.TransformPoint(ref x, ref y);
					int index = (int)((((x - startX) * deltaX) + ((y - startY) * deltaY)) / lengthSquared * 255);
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						index = 0;
					}
					else if (index >= TextFileCollection.previousOutput)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						index = 255;
					}
					Buffer.BlockCopy(colorTable, index * 4, bitmap[row], column * 4, 4);
				}
			}
		}

		internal static void ProcessDockingPane(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int conversionOptions)
		{
			MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
			if (coords == null || coords.Length < 6)
			{
				return;
			}
			double startX = coords.GetElementAsNumber(0);
			double startY = coords.GetElementAsNumber(1);
			double startRadius = coords.GetElementAsNumber(2);
			double endX = coords.GetElementAsNumber(3);
			double endY = coords.GetElementAsNumber(4);
			double endRadius = coords.GetElementAsNumber(5);
			double domainStart = 0;
			double domainEnd = 1;
			MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}
			double quadraticA = (((startX - endX) * (startX - endX)) + ((startY - endY) * (startY - endY))) - ((startRadius - endRadius) * (startRadius - endRadius));
			int width = surface.Width;
			int height = surface.Height;
			MivaFen.Graphics.PdfMatrix inverseMatrix = new MivaFen.Graphics.PdfMatrix(matrix);
			inverseMatrix.Invert();
			bool startContainsEnd = false;
			if (startRadius > endRadius && (int)Math.Sqrt(((startX - endX) * (startX - endX)) + ((startY - endY) * (startY - endY))) < startRadius - endRadius)
			{
				startContainsEnd = true;
			}
			int redOffset = 2;
			int greenOffset = 1;
			int blueOffset = 0;
			int alphaOffset = 3;
			int[][] bitmap = surface.Bitmap;
			double[] parameter = new double[1];
			byte[] colorTable = new byte[4 * TextFileCollection.previousOutput];
			byte[] rgb = new byte[3];
			for (int i = 0; i < TextFileCollection.previousOutput; i++)
			{
				parameter[0] = ((domainEnd - domainStart) * i) / TextFileCollection.previousOutput + domainStart;
				double[] color = shading.CalculateColor(parameter);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOptions);
				colorTable[(4 * i) + alphaOffset] = (byte)alpha;
				colorTable[(4 * i) + redOffset] = rgb[0];
				colorTable[(4 * i) + greenOffset] = rgb[1];
				colorTable[(4 * i) + blueOffset] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverseMatrix.TransformPoint(ref x, ref y);
					double quadraticB = -2 * (((x - startX) * (endX - startX)) + ((y - startY) * (endY - startY)) + (startRadius * (endRadius - startRadius)));
					double quadraticC = (((x - startX) * (x - startX)) + ((y - startY) * (y - startY))) - (startRadius * startRadius);
					double t;
					if (quadraticA == 0)
					{
						t = -quadraticC / quadraticB;
					}
					else
					{
						double discriminant = (quadraticB * quadraticB) - (4 * quadraticA * quadraticC);
						if (discriminant < 0)
						{
							continue;
						}
						double root = Math.Sqrt(discriminant);
						double smallerRoot;
						double largerRoot;
						if (quadraticA > 0)
						{
							smallerRoot = (-quadraticB - root) / (2 * quadraticA);
							largerRoot = (-quadraticB + root) / (2 * quadraticA);
						}
						else
						{
							largerRoot = (-quadraticB - root) / (2 * quadraticA);
							smallerRoot = (-quadraticB + root) / (2 * quadraticA);
						}
						if (startContainsEnd)
						{
							if (smallerRoot >= 0 || shading.Extend[0])
							{
								t = smallerRoot;
							}
							else
							{
								t = largerRoot;
							}
						}
						else if (largerRoot <= 1 || shading.Extend[1])
						{
							t = largerRoot;
						}
						else
						{
							t = smallerRoot;
						}
						if (startRadius + (t * (endRadius - startRadius)) < 0)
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
					if (index >= TextFileCollection.previousOutput)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						index = 255;
					}
					Buffer.BlockCopy(colorTable, index * 4, bitmap[row], column * 4, 4);
				}
			}
		}

		internal static void ProcessDockingPane(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int conversionOptions)
		{
			MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
			if (coords == null || coords.Length < 6)
			{
				return;
			}
			double startX = coords.GetElementAsNumber(0);
			double startY = coords.GetElementAsNumber(1);
			double startRadius = coords.GetElementAsNumber(2);
			double endX = coords.GetElementAsNumber(3);
			double endY = coords.GetElementAsNumber(4);
			double endRadius = coords.GetElementAsNumber(5);
			double domainStart = 0;
			double domainEnd = 1;
			MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}
			double quadraticA = (((startX - endX) * (startX - endX)) + ((startY - endY) * (startY - endY))) - ((startRadius - endRadius) * (startRadius - endRadius));
			int width = surface.Width;
			int height = surface.Height;
			MivaFen.Graphics.PdfMatrix inverseMatrix = new MivaFen.Graphics.PdfMatrix(matrix);
			inverseMatrix.Invert();
			bool startContainsEnd = false;
			if (startRadius > endRadius && (int)Math.Sqrt(((startX - endX) * (startX - endX)) + ((startY - endY) * (startY - endY))) < startRadius - endRadius)
			{
				startContainsEnd = true;
			}
			int redOffset = 0;
			int greenOffset = 1;
			int blueOffset = 2;
			int alphaOffset = 3;
			byte[][] bitmap = surface.Bitmap;
			double[] parameter = new double[1];
			byte[] colorTable = new byte[4 * TextFileCollection.previousOutput];
			byte[] rgb = new byte[3];
			for (int i = 0; i < TextFileCollection.previousOutput; i++)
			{
				parameter[0] = ((domainEnd - domainStart) * i) / TextFileCollection.previousOutput + domainStart;
				double[] color = shading.CalculateColor(parameter);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOptions);
				colorTable[(4 * i) + alphaOffset] = (byte)alpha;
				colorTable[(4 * i) + redOffset] = rgb[0];
				colorTable[(4 * i) + greenOffset] = rgb[1];
				colorTable[(4 * i) + blueOffset] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverseMatrix.TransformPoint(ref x, ref y);
					double quadraticB = -2 * (((x - startX) * (endX - startX)) + ((y - startY) * (endY - startY)) + (startRadius * (endRadius - startRadius)));
					double quadraticC = (((x - startX) * (x - startX)) + ((y - startY) * (y - startY))) - (startRadius * startRadius);
					double t;
					if (quadraticA == 0)
					{
						t = -quadraticC / quadraticB;
					}
					else
					{
						double discriminant = (quadraticB * quadraticB) - (4 * quadraticA * quadraticC);
						if (discriminant < 0)
						{
							continue;
						}
						double root = Math.Sqrt(discriminant);
						double smallerRoot;
						double largerRoot;
						if (quadraticA > 0)
						{
							smallerRoot = (-quadraticB - root) / (2 * quadraticA);
							largerRoot = (-quadraticB + root) / (2 * quadraticA);
						}
						else
						{
							largerRoot = (-quadraticB - root) / (2 * quadraticA);
							smallerRoot = (-quadraticB + root) / (2 * quadraticA);
						}
						if (startContainsEnd)
						{
							if (smallerRoot >= 0 || shading.Extend[0])
							{
								t = smallerRoot;
							}
							else
							{
								t = largerRoot;
							}
						}
						else if (largerRoot <= 1 || shading.Extend[1])
						{
							t = largerRoot;
						}
						else
						{
							t = smallerRoot;
						}
						if (startRadius + (t * (endRadius - startRadius)) < 0)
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
					if (index >= TextFileCollection.previousOutput)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						index = 255;
					}
					Buffer.BlockCopy(colorTable, index * 4, bitmap[row], column * 4, 4);
				}
			}
		}

		internal static void ShowQueue(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int conversionOptions)
		{
			ContextLayout reader = new ContextLayout();
			if (!reader.HideReference(shading))
			{
				return;
			}
			ComponentInfo[] triangle = new ComponentInfo[] { new ComponentInfo(), new ComponentInfo(), new ComponentInfo() };
			while (!reader.DisconnectImage)
			{
				ComponentInfo vertex = new ComponentInfo();
				int edgeFlag = reader.CleanAssistant(vertex, matrix, conversionOptions);
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
					{
						reader.CleanAssistant(triangle[i], matrix, conversionOptions);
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
				TextFileCollection.FillTriangle(surface, alpha, triangle);
			}
		}

		internal static void ShowQueue(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int conversionOptions)
		{
			ContextLayout reader = new ContextLayout();
			if (!reader.HideReference(shading))
			{
				return;
			}
			ComponentInfo[] triangle = new ComponentInfo[] { new ComponentInfo(), new ComponentInfo(), new ComponentInfo() };
			while (!reader.DisconnectImage)
			{
				ComponentInfo vertex = new ComponentInfo();
				int edgeFlag = reader.CleanAssistant(vertex, matrix, conversionOptions);
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
					{
						reader.CleanAssistant(triangle[i], matrix, conversionOptions);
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
				TextFileCollection.FillTriangle(surface, alpha, triangle);
			}
		}

		internal static void RebuildAddin(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int conversionOptions)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2)
			{
				return;
			}
			ContextLayout reader = new ContextLayout();
			if (!reader.HideReference(shading))
			{
				return;
			}
			ComponentInfo[] vertices = new ComponentInfo[verticesPerRow * 2];
			for (int i = 0; i < vertices.Length; i++)
			{
				vertices[i] = new ComponentInfo();
			}
			if (!reader.OrderTemplate(vertices, 0, verticesPerRow, matrix, conversionOptions))
			{
				return;
			}
			int currentRow = 0;
			while (true)
			{
				int previousStart = currentRow * verticesPerRow;
				int nextStart = (1 - currentRow) * verticesPerRow;
				if (!reader.OrderTemplate(vertices, nextStart, verticesPerRow, matrix, conversionOptions))
				{
					return;
				}
				ComponentInfo[] triangle = new ComponentInfo[3];
				for (int j = 1; j < verticesPerRow; j++)
				{
					triangle[0] = vertices[previousStart + j];
					triangle[1] = vertices[nextStart + j - 1];
					triangle[2] = vertices[previousStart + j - 1];
					TextFileCollection.FillTriangle(surface, alpha, triangle);
					triangle[2] = vertices[nextStart + j];
					TextFileCollection.FillTriangle(surface, alpha, triangle);
				}
				currentRow = 1 - currentRow;
			}
		}

		internal static void RebuildAddin(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int conversionOptions)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2)
			{
				return;
			}
			ContextLayout reader = new ContextLayout();
			if (!reader.HideReference(shading))
			{
				return;
			}
			ComponentInfo[] vertices = new ComponentInfo[verticesPerRow * 2];
			for (int i = 0; i < vertices.Length; i++)
			{
				vertices[i] = new ComponentInfo();
			}
			if (!reader.OrderTemplate(vertices, 0, verticesPerRow, matrix, conversionOptions))
			{
				return;
			}
			int currentRow = 0;
			while (true)
			{
				int previousStart = currentRow * verticesPerRow;
				int nextStart = (1 - currentRow) * verticesPerRow;
				if (!reader.OrderTemplate(vertices, nextStart, verticesPerRow, matrix, conversionOptions))
				{
					return;
				}
				ComponentInfo[] triangle = new ComponentInfo[3];
				for (int j = 1; j < verticesPerRow; j++)
				{
					triangle[0] = vertices[previousStart + j];
					triangle[1] = vertices[nextStart + j - 1];
					triangle[2] = vertices[previousStart + j - 1];
					TextFileCollection.FillTriangle(surface, alpha, triangle);
					triangle[2] = vertices[nextStart + j];
					TextFileCollection.FillTriangle(surface, alpha, triangle);
				}
				currentRow = 1 - currentRow;
			}
		}

		private static void FillTriangle(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, int alpha, ComponentInfo[] vertices)
		{
			double minY = vertices[0].activeLock;
			double maxY = vertices[0].activeLock;
			for (int i = 1; i < 3; i++)
			{
				if (minY > vertices[i].activeLock)
				{
					minY = vertices[i].activeLock;
				}
				if (maxY < vertices[i].activeLock)
				{
					maxY = vertices[i].activeLock;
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
			int redOffset = 2;
			int greenOffset = 1;
			int blueOffset = 0;
			int alphaOffset = 3;
			int[][] bitmap = surface.Bitmap;
			pixel[alphaOffset] = (byte)alpha;
			if (lastRow >= height)
			{
				lastRow = height - 1;
			}
			for (int row = firstRow; row <= lastRow; row++)
			{
				int count = 0;
				for (int k = 0; k < 3; k++)
				{
					ComponentInfo start = vertices[k];
					ComponentInfo end = vertices[(k + 1) % 3];
					if (TextFileCollection.IntersectEdge(row, start.previousOutput, start.activeLock, end.previousOutput, end.activeLock, ref edgeX[count]))
					{
						edgeRed[count] = start.lastNames + (((end.lastNames - start.lastNames) * (row - start.activeLock)) / (end.activeLock - start.activeLock));
						edgeGreen[count] = start.firstColor + (((end.firstColor - start.firstColor) * (row - start.activeLock)) / (end.activeLock - start.activeLock));
						edgeBlue[count] = start.rootSession + (((end.rootSession - start.rootSession) * (row - start.activeLock)) / (end.activeLock - start.activeLock));
						count++;
					}
				}
				if (count == 2)
				{
					int left;
					int right;
					int leftIndex;
					int rightIndex;
					if (edgeX[0] < edgeX[1])
					{
						left = (int)Math.Floor(edgeX[0]);
						right = (int)Math.Ceiling(edgeX[1]);
						leftIndex = 0;
						rightIndex = 1;
					}
					else
					{
						left = (int)Math.Floor(edgeX[1]);
						right = (int)Math.Ceiling(edgeX[0]);
						leftIndex = 1;
						rightIndex = 0;
					}
					int startColumn = left;
					int endColumn = right;
					if (startColumn < 0)
					{
						startColumn = 0;
					}
					if (endColumn > width)
					{
						endColumn = width;
					}
					double redStep = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (right - left);
					double greenStep = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (right - left);
					double blueStep = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (right - left);
					double red = edgeRed[leftIndex] + ((startColumn - left) * redStep);
					double green = edgeGreen[leftIndex] + ((startColumn - left) * greenStep);
					double blue = edgeBlue[leftIndex] + ((startColumn - left) * blueStep);
					for (int column = startColumn; column < endColumn; column++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;
						pixel[redOffset] = (byte)((red * 255) + 0.5);
						pixel[greenOffset] = (byte)((green * 255) + 0.5);
						pixel[blueOffset] = (byte)((blue * 255) + 0.5);
						Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
					}
				}
			}
		}

		private static void FillTriangle(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, int alpha, ComponentInfo[] vertices)
		{
			double minY = vertices[0].activeLock;
			double maxY = vertices[0].activeLock;
			for (int i = 1; i < 3; i++)
			{
				if (minY > vertices[i].activeLock)
				{
					minY = vertices[i].activeLock;
				}
				if (maxY < vertices[i].activeLock)
				{
					maxY = vertices[i].activeLock;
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
			int redOffset = 0;
			int greenOffset = 1;
			int blueOffset = 2;
			int alphaOffset = 3;
			byte[][] bitmap = surface.Bitmap;
			pixel[alphaOffset] = (byte)alpha;
			if (lastRow >= height)
			{
				lastRow = height - 1;
			}
			for (int row = firstRow; row <= lastRow; row++)
			{
				int count = 0;
				for (int k = 0; k < 3; k++)
				{
					ComponentInfo start = vertices[k];
					ComponentInfo end = vertices[(k + 1) % 3];
					if (TextFileCollection.IntersectEdge(row, start.previousOutput, start.activeLock, end.previousOutput, end.activeLock, ref edgeX[count]))
					{
						edgeRed[count] = start.lastNames + (((end.lastNames - start.lastNames) * (row - start.activeLock)) / (end.activeLock - start.activeLock));
						edgeGreen[count] = start.firstColor + (((end.firstColor - start.firstColor) * (row - start.activeLock)) / (end.activeLock - start.activeLock));
						edgeBlue[count] = start.rootSession + (((end.rootSession - start.rootSession) * (row - start.activeLock)) / (end.activeLock - start.activeLock));
						count++;
					}
				}
				if (count == 2)
				{
					int left;
					int right;
					int leftIndex;
					int rightIndex;
					if (edgeX[0] < edgeX[1])
					{
						left = (int)Math.Floor(edgeX[0]);
						right = (int)Math.Ceiling(edgeX[1]);
						leftIndex = 0;
						rightIndex = 1;
					}
					else
					{
						left = (int)Math.Floor(edgeX[1]);
						right = (int)Math.Ceiling(edgeX[0]);
						leftIndex = 1;
						rightIndex = 0;
					}
					int startColumn = left;
					int endColumn = right;
					if (startColumn < 0)
					{
						startColumn = 0;
					}
					if (endColumn > width)
					{
						endColumn = width;
					}
					double redStep = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (right - left);
					double greenStep = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (right - left);
					double blueStep = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (right - left);
					double red = edgeRed[leftIndex] + ((startColumn - left) * redStep);
					double green = edgeGreen[leftIndex] + ((startColumn - left) * greenStep);
					double blue = edgeBlue[leftIndex] + ((startColumn - left) * blueStep);
					for (int column = startColumn; column < endColumn; column++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;
						pixel[redOffset] = (byte)((red * 255) + 0.5);
						pixel[greenOffset] = (byte)((green * 255) + 0.5);
						pixel[blueOffset] = (byte)((blue * 255) + 0.5);
						Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
					}
				}
			}
		}

		internal static void NavigateTemplate(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int conversionOptions)
		{
			MivaFen.Graphics.PdfMatrix inverseMatrix = TextFileCollection.ComputeInverseMatrix(shading, matrix);
			if (inverseMatrix == null)
			{
				return;
			}
			MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray ?? new MivaFen.Core.Cos.PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
			{
				return;
			}
			double minX = domain.GetElementAsNumber(0);
			double maxX = domain.GetElementAsNumber(1);
			double minY = domain.GetElementAsNumber(2);
			double maxY = domain.GetElementAsNumber(3);
			int width = surface.Width;
			int height = surface.Height;
			double[] point = new double[2];
			byte[] rgb = new byte[4];
			rgb[3] = (byte)alpha;
			MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface intSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface;
			if (intSurface != null)
			{
				int[] bitmap = intSurface.Bitmap;
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = column;
						double y = row;
						inverseMatrix.TransformPoint(ref x, ref y);
						if (!(x < minX) && !(x > maxX) && !(y < minY) && !(y > maxY))
						{
							point[0] = x;
							point[1] = y;
							double[] color = shading.CalculateColor(point);
							shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOptions);
							bitmap[(row * width) + column] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
						}
					}
				}
				return;
			}
			MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface byteSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface;
			if (byteSurface != null)
			{
				byte[] bitmap = byteSurface.Bitmap;
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = column;
						double y = row;
						inverseMatrix.TransformPoint(ref x, ref y);
						if (!(x < minX) && !(x > maxX) && !(y < minY) && !(y > maxY))
						{
							point[0] = x;
							point[1] = y;
							double[] color = shading.CalculateColor(point);
							shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOptions);
							Buffer.BlockCopy(rgb, 0, bitmap, ((row * width) + column) * 4, 4);
						}
					}
				}
			}
		}

		internal static void SplitStore(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int conversionOptions)
		{
			MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
			if (coords == null || coords.Length < 4)
			{
				return;
			}
			double startX = coords.GetElementAsNumber(0);
			double startY = coords.GetElementAsNumber(1);
			double endX = coords.GetElementAsNumber(2);
			double endY = coords.GetElementAsNumber(3);
			double domainStart = 0;
			double domainEnd = 1;
			MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}
			int width = surface.Width;
			int height = surface.Height;
			double deltaX = endX - startX;
			double deltaY = endY - startY;
			double lengthSquared = (deltaX * deltaX) + (deltaY * deltaY);
			MivaFen.Graphics.PdfMatrix inverseMatrix = new MivaFen.Graphics.PdfMatrix(matrix);
			inverseMatrix.Invert();
			Array bitmap = null;
			int redOffset = 0;
			int greenOffset = 0;
			int blueOffset = 0;
			int alphaOffset = 0;
			MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface intSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface;
			if (intSurface != null)
			{
				bitmap = intSurface.Bitmap;
				alphaOffset = 3;
				redOffset = 2;
				greenOffset = 1;
				blueOffset = 0;
			}
			else
			{
				MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface byteSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface;
				if (byteSurface != null)
				{
					redOffset = 0;
					greenOffset = 1;
					blueOffset = 2;
					alphaOffset = 3;
					bitmap = byteSurface.Bitmap;
				}
			}
			if (bitmap != null)
			{
				double[] parameter = new double[1];
				byte[] colorTable = new byte[4 * TextFileCollection.previousOutput];
				byte[] rgb = new byte[3];
				for (int i = 0; i < TextFileCollection.previousOutput; i++)
				{
					parameter[0] = ((domainEnd - domainStart) * i) / TextFileCollection.previousOutput + domainStart;
					double[] color = shading.CalculateColor(parameter);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOptions);
					colorTable[(4 * i) + alphaOffset] = (byte)alpha;
					colorTable[(4 * i) + redOffset] = rgb[0];
					colorTable[(4 * i) + greenOffset] = rgb[1];
					colorTable[(4 * i) + blueOffset] = rgb[2];
				}
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = column;
						double y = row;
						inverseMatrix.TransformPoint(ref x, ref y);
						int index = (int)((((x - startX) * deltaX) + ((y - startY) * deltaY)) / lengthSquared * 255);
						if (index < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}
							index = 0;
						}
						else if (index >= TextFileCollection.previousOutput)
						{
							if (!shading.Extend[1])
							{
								continue;
							}
							index = 255;
						}
						Buffer.BlockCopy(colorTable, index * 4, bitmap, ((row * width) + column) * 4, 4);
					}
				}
			}
		}

		internal static void ProcessDockingPane(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int conversionOptions)
		{
			MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
			if (coords == null || coords.Length < 6)
			{
				return;
			}
			double startX = coords.GetElementAsNumber(0);
			double startY = coords.GetElementAsNumber(1);
			double startRadius = coords.GetElementAsNumber(2);
			double endX = coords.GetElementAsNumber(3);
			double endY = coords.GetElementAsNumber(4);
			double endRadius = coords.GetElementAsNumber(5);
			double domainStart = 0;
			double domainEnd = 1;
			MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}
			double quadraticA = (((startX - endX) * (startX - endX)) + ((startY - endY) * (startY - endY))) - ((startRadius - endRadius) * (startRadius - endRadius));
			int width = surface.Width;
			int height = surface.Height;
			MivaFen.Graphics.PdfMatrix inverseMatrix = new MivaFen.Graphics.PdfMatrix(matrix);
			inverseMatrix.Invert();
			bool startContainsEnd = false;
			if (startRadius > endRadius && (int)Math.Sqrt(((startX - endX) * (startX - endX)) + ((startY - endY) * (startY - endY))) < startRadius - endRadius)
			{
				startContainsEnd = true;
			}
			Array bitmap = null;
			int redOffset = 0;
			int greenOffset = 0;
			int blueOffset = 0;
			int alphaOffset = 0;
			MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface intSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface;
			if (intSurface != null)
			{
				bitmap = intSurface.Bitmap;
				alphaOffset = 3;
				redOffset = 2;
				greenOffset = 1;
				blueOffset = 0;
			}
			else
			{
				MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface byteSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface;
				if (byteSurface != null)
				{
					redOffset = 0;
					greenOffset = 1;
					blueOffset = 2;
					alphaOffset = 3;
					bitmap = byteSurface.Bitmap;
				}
			}
			if (bitmap != null)
			{
				double[] parameter = new double[1];
				byte[] colorTable = new byte[4 * TextFileCollection.previousOutput];
				byte[] rgb = new byte[3];
				for (int i = 0; i < TextFileCollection.previousOutput; i++)
				{
					parameter[0] = ((domainEnd - domainStart) * i) / TextFileCollection.previousOutput + domainStart;
					double[] color = shading.CalculateColor(parameter);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOptions);
					colorTable[(4 * i) + alphaOffset] = (byte)alpha;
					colorTable[(4 * i) + redOffset] = rgb[0];
					colorTable[(4 * i) + greenOffset] = rgb[1];
					colorTable[(4 * i) + blueOffset] = rgb[2];
				}
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = column;
						double y = row;
						inverseMatrix.TransformPoint(ref x, ref y);
						double quadraticB = -2 * (((x - startX) * (endX - startX)) + ((y - startY) * (endY - startY)) + (startRadius * (endRadius - startRadius)));
						double quadraticC = (((x - startX) * (x - startX)) + ((y - startY) * (y - startY))) - (startRadius * startRadius);
						double t;
						if (quadraticA == 0)
						{
							t = -quadraticC / quadraticB;
						}
						else
						{
							double discriminant = (quadraticB * quadraticB) - (4 * quadraticA * quadraticC);
							if (discriminant < 0)
							{
								continue;
							}
							double root = Math.Sqrt(discriminant);
							double smallerRoot;
							double largerRoot;
							if (quadraticA > 0)
							{
								smallerRoot = (-quadraticB - root) / (2 * quadraticA);
								largerRoot = (-quadraticB + root) / (2 * quadraticA);
							}
							else
							{
								largerRoot = (-quadraticB - root) / (2 * quadraticA);
								smallerRoot = (-quadraticB + root) / (2 * quadraticA);
							}
							if (startContainsEnd)
							{
								if (smallerRoot >= 0 || shading.Extend[0])
								{
									t = smallerRoot;
								}
								else
								{
									t = largerRoot;
								}
							}
							else if (largerRoot <= 1 || shading.Extend[1])
							{
								t = largerRoot;
							}
							else
							{
								t = smallerRoot;
							}
							if (startRadius + (t * (endRadius - startRadius)) < 0)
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
						if (index >= TextFileCollection.previousOutput)
						{
							if (!shading.Extend[1])
							{
								continue;
							}
							index = 255;
						}
						Buffer.BlockCopy(colorTable, index * 4, bitmap, ((row * width) + column) * 4, 4);
					}
				}
			}
		}

		internal static void ShowQueue(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int conversionOptions)
		{
			ContextLayout reader = new ContextLayout();
			if (!reader.HideReference(shading))
			{
				return;
			}
			ComponentInfo[] triangle = new ComponentInfo[] { new ComponentInfo(), new ComponentInfo(), new ComponentInfo() };
			while (!reader.DisconnectImage)
			{
				ComponentInfo vertex = new ComponentInfo();
				int edgeFlag = reader.CleanAssistant(vertex, matrix, conversionOptions);
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
					{
						reader.CleanAssistant(triangle[i], matrix, conversionOptions);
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
				TextFileCollection.FillTriangle(surface, alpha, triangle);
			}
		}

		internal static void RebuildAddin(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int conversionOptions)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2)
			{
				return;
			}
			ContextLayout reader = new ContextLayout();
			if (!reader.HideReference(shading))
			{
				return;
			}
			ComponentInfo[] vertices = new ComponentInfo[verticesPerRow * 2];
			for (int i = 0; i < vertices.Length; i++)
			{
				vertices[i] = new ComponentInfo();
			}
			if (!reader.OrderTemplate(vertices, 0, verticesPerRow, matrix, conversionOptions))
			{
				return;
			}
			int currentRow = 0;
			while (true)
			{
				int previousStart = currentRow * verticesPerRow;
				int nextStart = (1 - currentRow) * verticesPerRow;
				if (!reader.OrderTemplate(vertices, nextStart, verticesPerRow, matrix, conversionOptions))
				{
					return;
				}
				ComponentInfo[] triangle = new ComponentInfo[3];
				for (int j = 1; j < verticesPerRow; j++)
				{
					triangle[0] = vertices[previousStart + j];
					triangle[1] = vertices[nextStart + j - 1];
					triangle[2] = vertices[previousStart + j - 1];
					TextFileCollection.FillTriangle(surface, alpha, triangle);
					triangle[2] = vertices[nextStart + j];
					TextFileCollection.FillTriangle(surface, alpha, triangle);
				}
				currentRow = 1 - currentRow;
			}
		}

		private static void FillTriangle(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, int alpha, ComponentInfo[] vertices)
		{
			double minY = vertices[0].activeLock;
			double maxY = vertices[0].activeLock;
			for (int i = 1; i < 3; i++)
			{
				if (minY > vertices[i].activeLock)
				{
					minY = vertices[i].activeLock;
				}
				if (maxY < vertices[i].activeLock)
				{
					maxY = vertices[i].activeLock;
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
			int redOffset = 0;
			int greenOffset = 0;
			int blueOffset = 0;
			int alphaOffset = 0;
			MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface intSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface;
			if (intSurface != null)
			{
				bitmap = intSurface.Bitmap;
				alphaOffset = 3;
				redOffset = 2;
				greenOffset = 1;
				blueOffset = 0;
			}
			else
			{
				MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface byteSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface;
				if (byteSurface != null)
				{
					redOffset = 0;
					greenOffset = 1;
					blueOffset = 2;
					alphaOffset = 3;
					bitmap = byteSurface.Bitmap;
				}
			}
			pixel[alphaOffset] = (byte)alpha;
			if (lastRow >= height)
			{
				lastRow = height - 1;
			}
			for (int row = firstRow; row <= lastRow; row++)
			{
				int count = 0;
				for (int k = 0; k < 3; k++)
				{
					ComponentInfo start = vertices[k];
					ComponentInfo end = vertices[(k + 1) % 3];
					if (TextFileCollection.IntersectEdge(row, start.previousOutput, start.activeLock, end.previousOutput, end.activeLock, ref edgeX[count]))
					{
						edgeRed[count] = start.lastNames + (((end.lastNames - start.lastNames) * (row - start.activeLock)) / (end.activeLock - start.activeLock));
						edgeGreen[count] = start.firstColor + (((end.firstColor - start.firstColor) * (row - start.activeLock)) / (end.activeLock - start.activeLock));
						edgeBlue[count] = start.rootSession + (((end.rootSession - start.rootSession) * (row - start.activeLock)) / (end.activeLock - start.activeLock));
						count++;
					}
				}
				if (count == 2)
				{
					int left;
					int right;
					int leftIndex;
					int rightIndex;
					if (edgeX[0] < edgeX[1])
					{
						left = (int)Math.Floor(edgeX[0]);
						right = (int)Math.Ceiling(edgeX[1]);
						leftIndex = 0;
						rightIndex = 1;
					}
					else
					{
						left = (int)Math.Floor(edgeX[1]);
						right = (int)Math.Ceiling(edgeX[0]);
						leftIndex = 1;
						rightIndex = 0;
					}
					int startColumn = left;
					int endColumn = right;
					if (startColumn < 0)
					{
						startColumn = 0;
					}
					if (endColumn > width)
					{
						endColumn = width;
					}
					double redStep = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (right - left);
					double greenStep = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (right - left);
					double blueStep = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (right - left);
					double red = edgeRed[leftIndex] + ((startColumn - left) * redStep);
					double green = edgeGreen[leftIndex] + ((startColumn - left) * greenStep);
					double blue = edgeBlue[leftIndex] + ((startColumn - left) * blueStep);
					for (int column = startColumn; column < endColumn; column++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;
						pixel[redOffset] = (byte)((red * 255) + 0.5);
						pixel[greenOffset] = (byte)((green * 255) + 0.5);
						pixel[blueOffset] = (byte)((blue * 255) + 0.5);
						Buffer.BlockCopy(pixel, 0, bitmap, ((row * width) + column) * 4, 4);
					}
				}
			}
		}
	}
}
