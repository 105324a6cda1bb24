using System;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	internal class ActivityTable
	{
		internal const int activeWindow = 256;

		public ActivityTable()
		{

		}

		static MivaFen.Graphics.PdfMatrix GetShadingTransform(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Graphics.PdfMatrix matrix)
		{
			MivaFen.Graphics.PdfMatrix decodeArray = new MivaFen.Graphics.PdfMatrix();

			MivaFen.Core.Cos.PdfCosArray matrixArray = shading.CosShading[MivaFen.Core.PdfNames.Matrix] as MivaFen.Core.Cos.PdfCosArray;
			if (matrixArray != null)
				decodeArray = new MivaFen.Graphics.PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));

			MivaFen.Graphics.PdfMatrix transfer = new MivaFen.Graphics.PdfMatrix(matrix);
			transfer.Invert();
			MivaFen.Graphics.PdfMatrix shadingMatrix = new MivaFen.Graphics.PdfMatrix(decodeArray);
			shadingMatrix.Invert();

			transfer.Multiply(shadingMatrix, true);

			return transfer;
		}

		static bool IntersectEdge(int y, double x1, double y1, double x2, double y2, ref double x)
		{
			if (y1 == y2)
				return false;

			if (y1 < y2)
			{
				if (y < y1 || y >= y2)
					return false;
			}
			else if (y < y2 || y >= y1)
				return false;

			x = x1 + (x2 - x1) * (y - y1) / (y2 - y1);
			return true;
		}

		internal static void DetachSelection(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int conversionMode)
		{
			MivaFen.Graphics.PdfMatrix transfer = GetShadingTransform(shading, matrix);
			if (transfer == null)
				return;

			MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray ?? new MivaFen.Core.Cos.PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
				return;

			double domainX1 = domain.GetElementAsNumber(0);
			double domainX2 = domain.GetElementAsNumber(1);
			double domainY1 = domain.GetElementAsNumber(2);
			double domainY2 = domain.GetElementAsNumber(3);

			int width = surface.Width;
			int height = surface.Height;

			double[] colorValues = new double[2];
			double[] rgbColorValues;
			byte[] rgbData = new byte[4];
			rgbData[3] = (byte)alpha;

			int[][] bitmap = surface.Bitmap;

			for (int valueY = 0; valueY < height; valueY++)
			{
				for (int valueX = 0; valueX < width; valueX++)
				{
					double colorValueX = valueX;
					double colorValueY = valueY;

					transfer.TransformPoint(ref colorValueX, ref colorValueY);

					if (colorValueX < domainX1 || colorValueX > domainX2 || colorValueY < domainY1 || colorValueY > domainY2)
						continue;

					colorValues[0] = colorValueX;
					colorValues[1] = colorValueY;

					rgbColorValues = shading.CalculateColor(colorValues);

					shading.ColorSpace.ConvertToRgb(rgbColorValues, 0, rgbData, 0, conversionMode);

					bitmap[valueY][valueX] = (alpha << 24) + (rgbData[0] << 16) + (rgbData[1] << 8) + rgbData[2];
				}
			}
		}

		internal static void DetachSelection(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int conversionMode)
		{
			MivaFen.Graphics.PdfMatrix transfer = GetShadingTransform(shading, matrix);
			if (transfer == null)
				return;

			MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray ?? new MivaFen.Core.Cos.PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
				return;

			double domainX1 = domain.GetElementAsNumber(0);
			double domainX2 = domain.GetElementAsNumber(1);
			double domainY1 = domain.GetElementAsNumber(2);
			double domainY2 = domain.GetElementAsNumber(3);

			int width = surface.Width;
			int height = surface.Height;

			double[] colorValues = new double[2];
			double[] rgbColorValues;
			byte[] rgbData = new byte[4];
			rgbData[3] = (byte)alpha;

			byte[][] bitmap = surface.Bitmap;

			for (int valueY = 0; valueY < height; valueY++)
			{
				for (int valueX = 0; valueX < width; valueX++)
				{
					double colorValueX = valueX;
					double colorValueY = valueY;

					transfer.TransformPoint(ref colorValueX, ref colorValueY);

					if (colorValueX < domainX1 || colorValueX > domainX2 || colorValueY < domainY1 || colorValueY > domainY2)
						continue;

					colorValues[0] = colorValueX;
					colorValues[1] = colorValueY;

					rgbColorValues = shading.CalculateColor(colorValues);

					shading.ColorSpace.ConvertToRgb(rgbColorValues, 0, rgbData, 0, conversionMode);

					System.Buffer.BlockCopy(rgbData, 0, bitmap[valueY], valueX * 4, 4);
				}
			}
		}

		internal static void ListActivity(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int conversionMode)
		{
			MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
			if (coords == null || coords.Length < 4)
				return;

			double coords0 = coords.GetElementAsNumber(0);
			double coords1 = coords.GetElementAsNumber(1);
			double coords2 = coords.GetElementAsNumber(2);
			double coords3 = coords.GetElementAsNumber(3);

			double domain0 = 0;
			double domain1 = 1;

			MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domain0 = domain.GetElementAsNumber(0);
					domain1 = domain.GetElementAsNumber(1);
				}
			}

			int width = surface.Width;
			int height = surface.Height;

			double cx = coords2 - coords0;
			double cy = coords3 - coords1;
			double cc = cx * cx + cy * cy;

			MivaFen.Graphics.PdfMatrix transfer = new MivaFen.Graphics.PdfMatrix(matrix);

			transfer.Invert();

			int[][] bitmap = surface.Bitmap;

			int indexA = 3;
			int indexB = 2;
			int indexC = 1;
			int indexD = 0;

			double[] colorValues = new double[1];
			double[] rgbColorValues;
			byte[] colors = new byte[1024];
			byte[] rgbData = new byte[3];

			for (int i = 0; i < ActivityTable.activeWindow; i++)
			{
				colorValues[0] = (domain1 - domain0) * i / 256d + domain0;
				rgbColorValues = shading.CalculateColor(colorValues);

				shading.ColorSpace.ConvertToRgb(rgbColorValues, 0, rgbData, 0, conversionMode);

				colors[4 * i + indexA] = (byte)alpha;
				colors[4 * i + indexB] = rgbData[0];
				colors[4 * i + indexC] = rgbData[1];
				colors[4 * i + indexD] = rgbData[2];
			}

			for (int valueY = 0; valueY < height; valueY++)
			{
				for (int valueX = 0; valueX < width; valueX++)
				{
					double colorValueX = valueX;
					double colorValueY = valueY;

					transfer.TransformPoint(ref colorValueX, ref colorValueY);

					int colorIndex = (int)(((colorValueX - coords0) * cx + (colorValueY - coords1) * cy) / cc * 255);

					if (colorIndex < 0)
					{
						if (!shading.Extend[0])
							continue;

						colorIndex = 0;
					}
					else if (colorIndex >= ActivityTable.activeWindow)
					{
						if (!shading.Extend[1])
							continue;

						colorIndex = 255;
					}

					System.Buffer.BlockCopy(colors, colorIndex * 4, bitmap[valueY], valueX * 4, 4);
				}
			}
		}

		internal static void ListActivity(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int conversionMode)
		{
			MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
			if (coords == null || coords.Length < 4)
				return;

			double coords0 = coords.GetElementAsNumber(0);
			double coords1 = coords.GetElementAsNumber(1);
			double coords2 = coords.GetElementAsNumber(2);
			double coords3 = coords.GetElementAsNumber(3);

			double domain0 = 0;
			double domain1 = 1;

			MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domain0 = domain.GetElementAsNumber(0);
					domain1 = domain.GetElementAsNumber(1);
				}
			}

			int width = surface.Width;
			int height = surface.Height;

			double cx = coords2 - coords0;
			double cy = coords3 - coords1;
			double cc = cx * cx + cy * cy;

			MivaFen.Graphics.PdfMatrix transfer = new MivaFen.Graphics.PdfMatrix(matrix);

			transfer.Invert();

			int indexA = 0;
			int indexB = 1;
			int indexC = 2;
			int indexD = 3;

			byte[][] bitmap = surface.Bitmap;

			double[] colorValues = new double[1];
			double[] rgbColorValues;
			byte[] colors = new byte[1024];
			byte[] rgbData = new byte[3];

			for (int i = 0; i < ActivityTable.activeWindow; i++)
			{
				colorValues[0] = (domain1 - domain0) * i / 256d + domain0;
				rgbColorValues = shading.CalculateColor(colorValues);

				shading.ColorSpace.ConvertToRgb(rgbColorValues, 0, rgbData, 0, conversionMode);

				colors[4 * i + indexD] = (byte)alpha;
				colors[4 * i + indexA] = rgbData[0];
				colors[4 * i + indexB] = rgbData[1];
				colors[4 * i + indexC] = rgbData[2];
			}

			for (int valueY = 0; valueY < height; valueY++)
			{
				for (int valueX = 0; valueX < width; valueX++)
				{
					double colorValueX = valueX;
					double colorValueY = valueY;

					transfer.TransformPoint(ref colorValueX, ref colorValueY);

					int colorIndex = (int)(((colorValueX - coords0) * cx + (colorValueY - coords1) * cy) / cc * 255);

					if (colorIndex < 0)
					{
						if (!shading.Extend[0])
							continue;

						colorIndex = 0;
					}
					else if (colorIndex >= ActivityTable.activeWindow)
					{
						if (!shading.Extend[1])
							continue;

						colorIndex = 255;
					}

					System.Buffer.BlockCopy(colors, colorIndex * 4, bitmap[valueY], valueX * 4, 4);
				}
			}
		}

		internal static void ConnectEmulator(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int conversionMode)
		{
			MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
			if (coords == null || coords.Length < 6)
				return;

			double coords0 = coords.GetElementAsNumber(0);
			double coords1 = coords.GetElementAsNumber(1);

			double coords2 = coords.GetElementAsNumber(2);
			double coords3 = coords.GetElementAsNumber(3);

			double coords4 = coords.GetElementAsNumber(4);
			double coords5 = coords.GetElementAsNumber(5);

			double domain0 = 0;
			double domain1 = 1;

			MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domain0 = domain.GetElementAsNumber(0);
					domain1 = domain.GetElementAsNumber(1);
				}
			}

			double dx = coords3 - coords0;
			double dy = coords4 - coords1;
			double dr = coords5 - coords2;
			double dd = dx * dx + dy * dy - dr * dr;

			int width = surface.Width;
			int height = surface.Height;

			MivaFen.Graphics.PdfMatrix transfer = new MivaFen.Graphics.PdfMatrix(matrix);

			transfer.Invert();

			bool extendingStart = false;
			if (coords2 > coords5)
			{
				if ((int)Math.Sqrt((coords0 - coords3) * (coords0 - coords3) + (coords1 - coords4) * (coords1 - coords4)) < coords2 - coords5)
					extendingStart = true;
			}

			int[][] bitmap = surface.Bitmap;

			int indexA = 2;
			int indexB = 1;
			int indexC = 0;
			int indexD = 3;

			double[] colorValues = new double[1];
			double[] rgbColorValues;
			byte[] colors = new byte[1024];
			byte[] rgbData = new byte[3];

			for (int i = 0; i < ActivityTable.activeWindow; i++)
			{
				colorValues[0] = (domain1 - domain0) * i / 256d + domain0;
				rgbColorValues = shading.CalculateColor(colorValues);

				shading.ColorSpace.ConvertToRgb(rgbColorValues, 0, rgbData, 0, conversionMode);

				colors[4 * i + indexD] = (byte)alpha;
				colors[4 * i + indexA] = rgbData[0];
				colors[4 * i + indexB] = rgbData[1];
				colors[4 * i + indexC] = rgbData[2];
			}

			for (int valueY = 0; valueY < height; valueY++)
			{
				for (int valueX = 0; valueX < width; valueX++)
				{
					double colorValueX = valueX;
					double colorValueY = valueY;

					transfer.TransformPoint(ref colorValueX, ref colorValueY);

					double ps = -2 * ((colorValueX - coords0) * dx + (colorValueY - coords1) * dy + coords2 * dr);
					double dz = (colorValueX - coords0) * (colorValueX - coords0) + (colorValueY - coords1) * (colorValueY - coords1) - coords2 * coords2;
					double position;

					if (dd == 0)
					{
						position = -dz/ps;
					}
					else
					{
						double pp = ps*ps - 4*dd*dz;

						if (pp < 0)
							continue;

						double sp = Math.Sqrt(pp);
						double s1;
						double s2;
						if (dd > 0)
						{
							s1 = (-ps - sp) / (2 * dd);
							s2 = (-ps + sp) / (2 * dd);
						}
						else
						{
							s2 = (-ps - sp) / (2 * dd);
							s1 = (-ps + sp) / (2 * dd);
						}

						if (extendingStart)
						{
							if (s1 >= 0 || shading.Extend[0])
								position = s1;
							else
								position = s2;
						}
						else
						{
							if (s2 <= 1 || shading.Extend[1])
								position = s2;
							else
								position = s1;
						}

						if (coords2 + position * (coords5 - coords2) < 0)
							continue;
					}

					int colorIndex = (int)(position * 255);

					if (colorIndex < 0)
					{
						if (!shading.Extend[0])
							continue;

						colorIndex = 0;
					}
					else if (colorIndex >= ActivityTable.activeWindow)
					{
						if (!shading.Extend[1])
							continue;

						colorIndex = 255;
					}

					System.Buffer.BlockCopy(colors, colorIndex * 4, bitmap[valueY], valueX * 4, 4);
				}
			}
		}

		internal static void ConnectEmulator(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int conversionMode)
		{
			MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
			if (coords == null || coords.Length < 6)
				return;

			double coords0 = coords.GetElementAsNumber(0);
			double coords1 = coords.GetElementAsNumber(1);

			double coords2 = coords.GetElementAsNumber(2);
			double coords3 = coords.GetElementAsNumber(3);

			double coords4 = coords.GetElementAsNumber(4);
			double coords5 = coords.GetElementAsNumber(5);

			double domain0 = 0;
			double domain1 = 1;

			MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domain0 = domain.GetElementAsNumber(0);
					domain1 = domain.GetElementAsNumber(1);
				}
			}

			double dx = coords3 - coords0;
			double dy = coords4 - coords1;
			double dr = coords5 - coords2;
			double dd = dx * dx + dy * dy - dr * dr;

			int width = surface.Width;
			int height = surface.Height;

			MivaFen.Graphics.PdfMatrix transfer = new MivaFen.Graphics.PdfMatrix(matrix);

			transfer.Invert();

			bool extendingStart = false;
			if (coords2 > coords5)
			{
				if ((int)Math.Sqrt((coords0 - coords3) * (coords0 - coords3) + (coords1 - coords4) * (coords1 - coords4)) < coords2 - coords5)
					extendingStart = true;
			}

			int indexA = 0;
			int indexB = 1;
			int indexC = 2;
			int indexD = 3;

			byte[][] bitmap = surface.Bitmap;

			double[] colorValues = new double[1];
			double[] rgbColorValues;
			byte[] colors = new byte[1024];
			byte[] rgbData = new byte[3];

			for (int i = 0; i < ActivityTable.activeWindow; i++)
			{
				colorValues[0] = (domain1 - domain0) * i / 256d + domain0;
				rgbColorValues = shading.CalculateColor(colorValues);

				shading.ColorSpace.ConvertToRgb(rgbColorValues, 0, rgbData, 0, conversionMode);

				colors[4 * i + indexD] = (byte)alpha;
				colors[4 * i + indexA] = rgbData[0];
				colors[4 * i + indexB] = rgbData[1];
				colors[4 * i + indexC] = rgbData[2];
			}

			for (int valueY = 0; valueY < height; valueY++)
			{
				for (int valueX = 0; valueX < width; valueX++)
				{
					double colorValueX = valueX;
					double colorValueY = valueY;

					transfer.TransformPoint(ref colorValueX, ref colorValueY);

					double ps = -2 * ((colorValueX - coords0) * dx + (colorValueY - coords1) * dy + coords2 * dr);
					double dz = (colorValueX - coords0) * (colorValueX - coords0) + (colorValueY - coords1) * (colorValueY - coords1) - coords2 * coords2;
					double position;

					if (dd == 0)
					{
						position = -dz / ps;
					}
					else
					{
						double pp = ps * ps - 4 * dd * dz;

						if (pp < 0)
							continue;

						double sp = Math.Sqrt(pp);
						double s1;
						double s2;
						if (dd > 0)
						{
							s1 = (-ps - sp) / (2 * dd);
							s2 = (-ps + sp) / (2 * dd);
						}
						else
						{
							s2 = (-ps - sp) / (2 * dd);
							s1 = (-ps + sp) / (2 * dd);
						}

						if (extendingStart)
						{
							if (s1 >= 0 || shading.Extend[0])
								position = s1;
							else
								position = s2;
						}
						else
						{
							if (s2 <= 1 || shading.Extend[1])
								position = s2;
							else
								position = s1;
						}

						if (coords2 + position * (coords5 - coords2) < 0)
							continue;
					}

					int colorIndex = (int)(position * 255);

					if (colorIndex < 0)
					{
						if (!shading.Extend[0])
							continue;

						colorIndex = 0;
					}
					else if (colorIndex >= ActivityTable.activeWindow)
					{
						if (!shading.Extend[1])
							continue;

						colorIndex = 255;
					}

					System.Buffer.BlockCopy(colors, colorIndex * 4, bitmap[valueY], valueX * 4, 4);
				}
			}
		}

		internal static void TestVector(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int conversionMode)
		{
			LineAttribute pdfX = new LineAttribute();

			if (!pdfX.FindCommand(shading))
				return;

			NetworkHelper[] vertices = new NetworkHelper[] {new NetworkHelper(), new NetworkHelper(), new NetworkHelper()};

			while (!pdfX.ListProcess)
			{
				NetworkHelper vertex = new NetworkHelper();

				int index = pdfX.FreeEditor(vertex, matrix, conversionMode);

				if (index == 0)
				{
					vertices[0] = vertex;
					for (int i = 1; i < 3; i++)
						pdfX.FreeEditor(vertices[i], matrix, conversionMode);
				}
				else
				{
					if (index == 1)
						vertices[0] = vertices[1];
					
					vertices[1] = vertices[2];
					vertices[2] = vertex;
				}

				FillTriangle(surface, alpha, vertices);
			}
		}

		internal static void TestVector(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int conversionMode)
		{
			LineAttribute pdfX = new LineAttribute();

			if (!pdfX.FindCommand(shading))
				return;

			NetworkHelper[] vertices = new NetworkHelper[] { new NetworkHelper(), new NetworkHelper(), new NetworkHelper() };

			while (!pdfX.ListProcess)
			{
				NetworkHelper vertex = new NetworkHelper();

				int index = pdfX.FreeEditor(vertex, matrix, conversionMode);

				if (index == 0)
				{
					vertices[0] = vertex;
					for (int i = 1; i < 3; i++)
						pdfX.FreeEditor(vertices[i], matrix, conversionMode);
				}
				else
				{
					if (index == 1)
						vertices[0] = vertices[1];

					vertices[1] = vertices[2];
					vertices[2] = vertex;
				}

				FillTriangle(surface, alpha, vertices);
			}
		}

		internal static void DetachFunction(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int conversionMode)
		{
			int lvc = (int)shading.CosShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.VerticesPerRow, 0);

			if (lvc < 2 || lvc > int.MaxValue / 2)
				return;

			LineAttribute pdfX = new LineAttribute();

			if (!pdfX.FindCommand(shading))
				return;

			NetworkHelper[] vertices = new NetworkHelper[lvc * 2];
			for (int i = 0; i < vertices.Length; i++)
				vertices[i] = new NetworkHelper();

			if (!pdfX.AddPane(vertices, 0, lvc, matrix, conversionMode))
				return;

			int flag = 0;
			while (true)
			{
				int currentRow = flag * lvc;
				int nextRow = (1 - flag) * lvc;

				if (!pdfX.AddPane(vertices, nextRow, lvc, matrix, conversionMode))
					return;

				NetworkHelper[] triangle = new NetworkHelper[3];

				for (int i = 1; i < lvc; i++)
				{
					triangle[0] = vertices[currentRow + i];
					triangle[1] = vertices[nextRow + i - 1];
					triangle[2] = vertices[currentRow + i - 1];

					FillTriangle(surface, alpha, triangle);

					triangle[2] = vertices[nextRow + i];

					FillTriangle(surface, alpha, triangle);
				}

				flag = 1 - flag;
			}
		}

		internal static void DetachFunction(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int conversionMode)
		{
			int lvc = (int)shading.CosShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.VerticesPerRow, 0);

			if (lvc < 2 || lvc > int.MaxValue / 2)
				return;

			LineAttribute pdfX = new LineAttribute();

			if (!pdfX.FindCommand(shading))
				return;

			NetworkHelper[] vertices = new NetworkHelper[lvc * 2];
			for (int i = 0; i < vertices.Length; i++)
				vertices[i] = new NetworkHelper();

			if (!pdfX.AddPane(vertices, 0, lvc, matrix, conversionMode))
				return;

			int flag = 0;
			while (true)
			{
				int currentRow = flag * lvc;
				int nextRow = (1 - flag) * lvc;

				if (!pdfX.AddPane(vertices, nextRow, lvc, matrix, conversionMode))
					return;

				NetworkHelper[] triangle = new NetworkHelper[3];

				for (int i = 1; i < lvc; i++)
				{
					triangle[0] = vertices[currentRow + i];
					triangle[1] = vertices[nextRow + i - 1];
					triangle[2] = vertices[currentRow + i - 1];

					FillTriangle(surface, alpha, triangle);

					triangle[2] = vertices[nextRow + i];

					FillTriangle(surface, alpha, triangle);
				}

				flag = 1 - flag;
			}
		}

		static void FillTriangle(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, int alpha, NetworkHelper[] vertices)
		{
			double minY = vertices[0].optionsAvailable;
			double maxY = vertices[0].optionsAvailable;
			for (int i = 1; i < 3; i++)
			{
				if (minY > vertices[i].optionsAvailable)
				{
					minY = vertices[i].optionsAvailable;
				}
				if (maxY < vertices[i].optionsAvailable)
				{
					maxY = vertices[i].optionsAvailable;
				}
			}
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

			int indexRed = 2;
			int indexGreen = 1;
			int indexBlue = 0;
			int indexAlpha = 3;
			int[][] bitmap = surface.Bitmap;
			pixel[indexAlpha] = (byte)alpha;
			if (endY >= height)
			{
				endY = height - 1;
			}

			for (int y = startY; y <= endY; y++)
			{
				int count = 0;
				for (int j = 0; j < 3; j++)
				{
					NetworkHelper first = vertices[j];
					NetworkHelper second = vertices[(j + 1) % 3];
					double crossX = 0;
					if (IntersectEdge(y, first.activeWindow, first.optionsAvailable, second.activeWindow, second.optionsAvailable, ref crossX))
					{
						double red = first.handler + (second.handler - first.handler) * (y - first.optionsAvailable) / (second.optionsAvailable - first.optionsAvailable);
						double green = first.valuesCache + (second.valuesCache - first.valuesCache) * (y - first.optionsAvailable) / (second.optionsAvailable - first.optionsAvailable);
						double blue = first.messageEnabled + (second.messageEnabled - first.messageEnabled) * (y - first.optionsAvailable) / (second.optionsAvailable - first.optionsAvailable);
						edgeX[count] = crossX;
						edgeRed[count] = red;
						edgeGreen[count] = green;
						edgeBlue[count] = blue;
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

					int startX = left;
					int endX = right;

					if (startX < 0)
					{
						startX = 0;
					}

					if (endX > width)
					{
						endX = width;
					}

					double stepRed = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (right - left);
					double stepGreen = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (right - left);
					double stepBlue = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (right - left);
					double red2 = edgeRed[leftIndex] + (startX - left) * stepRed;
					double green2 = edgeGreen[leftIndex] + (startX - left) * stepGreen;
					double blue2 = edgeBlue[leftIndex] + (startX - left) * stepBlue;

					for (int k = startX; k < endX; k++)
					{
						red2 += stepRed;
						green2 += stepGreen;
						blue2 += stepBlue;

						pixel[indexRed] = (byte)(red2 * 255 + 0.5);
						pixel[indexGreen] = (byte)(green2 * 255 + 0.5);
						pixel[indexBlue] = (byte)(blue2 * 255 + 0.5);

						System.Buffer.BlockCopy(pixel, 0, bitmap[y], k * 4, 4);
					}
				}
			}
		}

		static void FillTriangle(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, int alpha, NetworkHelper[] vertices)
		{
			double minY = vertices[0].optionsAvailable;
			double maxY = vertices[0].optionsAvailable;
			for (int i = 1; i < 3; i++)
			{
				if (minY > vertices[i].optionsAvailable)
				{
					minY = vertices[i].optionsAvailable;
				}
				if (maxY < vertices[i].optionsAvailable)
				{
					maxY = vertices[i].optionsAvailable;
				}
			}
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

			int indexRed = 0;
			int indexGreen = 1;
			int indexBlue = 2;
			int indexAlpha = 3;
			byte[][] bitmap = surface.Bitmap;
			pixel[indexAlpha] = (byte)alpha;
			if (endY >= height)
			{
				endY = height - 1;
			}

			for (int y = startY; y <= endY; y++)
			{
				int count = 0;
				for (int j = 0; j < 3; j++)
				{
					NetworkHelper first = vertices[j];
					NetworkHelper second = vertices[(j + 1) % 3];
					double crossX = 0;
					if (IntersectEdge(y, first.activeWindow, first.optionsAvailable, second.activeWindow, second.optionsAvailable, ref crossX))
					{
						double red = first.handler + (second.handler - first.handler) * (y - first.optionsAvailable) / (second.optionsAvailable - first.optionsAvailable);
						double green = first.valuesCache + (second.valuesCache - first.valuesCache) * (y - first.optionsAvailable) / (second.optionsAvailable - first.optionsAvailable);
						double blue = first.messageEnabled + (second.messageEnabled - first.messageEnabled) * (y - first.optionsAvailable) / (second.optionsAvailable - first.optionsAvailable);
						edgeX[count] = crossX;
						edgeRed[count] = red;
						edgeGreen[count] = green;
						edgeBlue[count] = blue;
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

					int startX = left;
					int endX = right;

					if (startX < 0)
					{
						startX = 0;
					}

					if (endX > width)
					{
						endX = width;
					}

					double stepRed = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (right - left);
					double stepGreen = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (right - left);
					double stepBlue = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (right - left);
					double red2 = edgeRed[leftIndex] + (startX - left) * stepRed;
					double green2 = edgeGreen[leftIndex] + (startX - left) * stepGreen;
					double blue2 = edgeBlue[leftIndex] + (startX - left) * stepBlue;

					for (int k = startX; k < endX; k++)
					{
						red2 += stepRed;
						green2 += stepGreen;
						blue2 += stepBlue;

						pixel[indexRed] = (byte)(red2 * 255 + 0.5);
						pixel[indexGreen] = (byte)(green2 * 255 + 0.5);
						pixel[indexBlue] = (byte)(blue2 * 255 + 0.5);

						System.Buffer.BlockCopy(pixel, 0, bitmap[y], k * 4, 4);
					}
				}
			}
		}

		internal static void DetachSelection(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int conversionMode)
		{
			MivaFen.Graphics.PdfMatrix decodeArray = GetShadingTransform(shading, matrix);
			if (decodeArray == null)
				return;

			MivaFen.Core.Cos.PdfCosArray decode = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray ?? new MivaFen.Core.Cos.PdfCosArray(0, 1, 0, 1);
			if (decode.Length < 4)
				return;

			double decode0 = decode.GetElementAsNumber(0);
			double decode1 = decode.GetElementAsNumber(1);
			double decode2 = decode.GetElementAsNumber(2);
			double decode3 = decode.GetElementAsNumber(3);

			int width = surface.Width;
			int height = surface.Height;

			double[] x;
			double[] y;
			byte[] rgbData = new byte[4];
			rgbData[3] = (byte)alpha;

			MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface rs = surface as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface;
			if (rs != null)
			{
				x = new double[2];
				int[] bitmap = rs.Bitmap;
				for (int colorValueY = 0; colorValueY < height; colorValueY++)
				{
					for (int colorValueX = 0; colorValueX < width; colorValueX++)
					{
						double xValue = colorValueX;
						double yValue = colorValueY;

						decodeArray.TransformPoint(ref xValue, ref yValue);

						if (xValue < decode0 || xValue > decode1 || yValue < decode2 || yValue > decode3)
							continue;

						x[0] = xValue;
						x[1] = yValue;

						y = shading.CalculateColor(x);

						shading.ColorSpace.ConvertToRgb(y, 0, rgbData, 0, conversionMode);

						bitmap[colorValueY * width + colorValueX] = (alpha << 24) + (rgbData[0] << 16) + (rgbData[1] << 8) + rgbData[2];
					}
				}
				return;
			}

			MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface bytesRS = surface as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface;
			if (bytesRS != null)
			{
				x = new double[2];
				byte[] bitmap = bytesRS.Bitmap;
				for (int colorValueY = 0; colorValueY < height; colorValueY++)
				{
					for (int colorValueX = 0; colorValueX < width; colorValueX++)
					{
						double xValue = colorValueX;
						double yValue = colorValueY;

						decodeArray.TransformPoint(ref xValue, ref yValue);

						if (xValue < decode0 || xValue > decode1 || yValue < decode2 || yValue > decode3)
							continue;

						x[0] = xValue;
						x[1] = yValue;

						y = shading.CalculateColor(x);

						shading.ColorSpace.ConvertToRgb(y, 0, rgbData, 0, conversionMode);

						System.Buffer.BlockCopy(rgbData, 0, bitmap, (colorValueY * width + colorValueX) * 4, 4);
					}
				}
				return;
			}
		}

		internal static void ListActivity(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int conversionMode)
		{
			MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
			if (coords == null || coords.Length < 4)
				return;

			double coords0 = coords.GetElementAsNumber(0);
			double coords1 = coords.GetElementAsNumber(1);
			double coords2 = coords.GetElementAsNumber(2);
			double coords3 = coords.GetElementAsNumber(3);

			double domain0 = 0;
			double domain1 = 1;

			MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domain0 = domain.GetElementAsNumber(0);
					domain1 = domain.GetElementAsNumber(1);
				}
			}

			int width = surface.Width;
			int height = surface.Height;

			double cx = coords2 - coords0;
			double cy = coords3 - coords1;
			double cc = cx * cx + cy * cy;

			MivaFen.Graphics.PdfMatrix transfer = new MivaFen.Graphics.PdfMatrix(matrix);

			transfer.Invert();

			Array bitmap = null;

			int indexA = 0;
			int indexB = 0;
			int indexC = 0;
			int indexD = 0;

			MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface rs = surface as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface;
			if (rs != null)
			{
				bitmap = rs.Bitmap;
				indexA = 3;
				indexB = 2;
				indexC = 1;
				indexD = 0;
			}
			else
			{
				MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface bytesRS = surface as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface;
				if (bytesRS != null)
				{
					indexA = 3;
					indexB = 0;
					indexC = 1;
					indexD = 2;
					bitmap = bytesRS.Bitmap;
				}
			}

			if (bitmap != null)
			{
				double[] colorValues = new double[1];
				double[] rgbColorValues;
				byte[] colors = new byte[1024];
				byte[] rgbData = new byte[3];

				for (int i = 0; i < ActivityTable.activeWindow; i++)
				{
					colorValues[0] = (domain1 - domain0) * i / 256d + domain0;
					rgbColorValues = shading.CalculateColor(colorValues);

					shading.ColorSpace.ConvertToRgb(rgbColorValues, 0, rgbData, 0, conversionMode);

					colors[4 * i + indexA] = (byte)alpha;
					colors[4 * i + indexB] = rgbData[0];
					colors[4 * i + indexC] = rgbData[1];
					colors[4 * i + indexD] = rgbData[2];
				}

				for (int valueY = 0; valueY < height; valueY++)
				{
					for (int valueX = 0; valueX < width; valueX++)
					{
						double colorValueX = valueX;
						double colorValueY = valueY;

						transfer.TransformPoint(ref colorValueX, ref colorValueY);

						int colorIndex = (int)(((colorValueX - coords0) * cx + (colorValueY - coords1) * cy) / cc * 255);

						if (colorIndex < 0)
						{
							if (!shading.Extend[0])
								continue;

							colorIndex = 0;
						}
						else if (colorIndex >= ActivityTable.activeWindow)
						{
							if (!shading.Extend[1])
								continue;

							colorIndex = 255;
						}
						System.Buffer.BlockCopy(colors, colorIndex * 4, bitmap, (valueY * width + valueX) * 4, 4);
					}
				}
			}
		}

		internal static void ConnectEmulator(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int conversionMode)
		{
			MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
			if (coords == null || coords.Length < 6)
				return;

			double coords0 = coords.GetElementAsNumber(0);
			double coords1 = coords.GetElementAsNumber(1);

			double coords2 = coords.GetElementAsNumber(2);
			double coords3 = coords.GetElementAsNumber(3);

			double coords4 = coords.GetElementAsNumber(4);
			double coords5 = coords.GetElementAsNumber(5);

			double domain0 = 0;
			double domain1 = 1;

			MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domain0 = domain.GetElementAsNumber(0);
					domain1 = domain.GetElementAsNumber(1);
				}
			}

			double dx = coords3 - coords0;
			double dy = coords4 - coords1;
			double dr = coords5 - coords2;
			double dd = dx * dx + dy * dy - dr * dr;

			int width = surface.Width;
			int height = surface.Height;

			MivaFen.Graphics.PdfMatrix transfer = new MivaFen.Graphics.PdfMatrix(matrix);

			transfer.Invert();

			bool extendingStart = false;
			if (coords2 > coords5)
			{
				if ((int)Math.Sqrt((coords0 - coords3) * (coords0 - coords3) + (coords1 - coords4) * (coords1 - coords4)) < coords2 - coords5)
					extendingStart = true;
			}

			Array bitmap = null;

			int indexA = 0;
			int indexB = 0;
			int indexC = 0;
			int indexD = 0;

			MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface rs = surface as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface;
			if (rs != null)
			{
				bitmap = rs.Bitmap;
				indexA = 2;
				indexB = 1;
				indexC = 0;
				indexD = 3;
			}
			else
			{
				MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface bytesRS = surface as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface;
				if (bytesRS != null)
				{
					indexA = 0;
					indexB = 1;
					indexC = 2;
					indexD = 3;
					bitmap = bytesRS.Bitmap;
				}
			}

			if (bitmap != null)
			{
				double[] colorValues = new double[1];
				double[] rgbColorValues;
				byte[] colors = new byte[1024];
				byte[] rgbData = new byte[3];

				for (int i = 0; i < ActivityTable.activeWindow; i++)
				{
					colorValues[0] = (domain1 - domain0) * i / 256d + domain0;
					rgbColorValues = shading.CalculateColor(colorValues);

					shading.ColorSpace.ConvertToRgb(rgbColorValues, 0, rgbData, 0, conversionMode);

					colors[4 * i + indexD] = (byte)alpha;
					colors[4 * i + indexA] = rgbData[0];
					colors[4 * i + indexB] = rgbData[1];
					colors[4 * i + indexC] = rgbData[2];
				}

				for (int valueY = 0; valueY < height; valueY++)
				{
					for (int valueX = 0; valueX < width; valueX++)
					{
						double colorValueX = valueX;
						double colorValueY = valueY;

						transfer.TransformPoint(ref colorValueX, ref colorValueY);

						double ps = -2 * ((colorValueX - coords0) * dx + (colorValueY - coords1) * dy + coords2 * dr);
						double dz = (colorValueX - coords0) * (colorValueX - coords0) + (colorValueY - coords1) * (colorValueY - coords1) - coords2 * coords2;
						double position;

						if (dd == 0)
						{
							position = -dz / ps;
						}
						else
						{
							double pp = ps * ps - 4 * dd * dz;

							if (pp < 0)
								continue;

							double sp = Math.Sqrt(pp);
							double s1;
							double s2;
							if (dd > 0)
							{
								s1 = (-ps - sp) / (2 * dd);
								s2 = (-ps + sp) / (2 * dd);
							}
							else
							{
								s2 = (-ps - sp) / (2 * dd);
								s1 = (-ps + sp) / (2 * dd);
							}

							if (extendingStart)
							{
								if (s1 >= 0 || shading.Extend[0])
									position = s1;
								else
									position = s2;
							}
							else
							{
								if (s2 <= 1 || shading.Extend[1])
									position = s2;
								else
									position = s1;
							}

							if (coords2 + position * (coords5 - coords2) < 0)
								continue;
						}

						int colorIndex = (int)(position * 255);

						if (colorIndex < 0)
						{
							if (!shading.Extend[0])
								continue;

							colorIndex = 0;
						}
						else if (colorIndex >= ActivityTable.activeWindow)
						{
							if (!shading.Extend[1])
								continue;

							colorIndex = 255;
						}

						System.Buffer.BlockCopy(colors, colorIndex * 4, bitmap, (valueY * width + valueX) * 4, 4);
					}
				}
			}
		}

		internal static void TestVector(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int conversionMode)
		{
			LineAttribute pdfX = new LineAttribute();

			if (!pdfX.FindCommand(shading))
				return;

			NetworkHelper[] vertices = new NetworkHelper[] { new NetworkHelper(), new NetworkHelper(), new NetworkHelper() };

			while (!pdfX.ListProcess)
			{
				NetworkHelper vertex = new NetworkHelper();

				int index = pdfX.FreeEditor(vertex, matrix, conversionMode);

				if (index == 0)
				{
					vertices[0] = vertex;
					for (int i = 1; i < 3; i++)
						pdfX.FreeEditor(vertices[i], matrix, conversionMode);
				}
				else
				{
					if (index == 1)
						vertices[0] = vertices[1];

					vertices[1] = vertices[2];
					vertices[2] = vertex;
				}

				FillTriangle(surface, alpha, vertices);
			}
		}

		internal static void DetachFunction(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int conversionMode)
		{
			int lvc = (int)shading.CosShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.VerticesPerRow, 0);

			if (lvc < 2 || lvc > int.MaxValue / 2)
				return;

			LineAttribute pdfX = new LineAttribute();

			if (!pdfX.FindCommand(shading))
				return;

			NetworkHelper[] vertices = new NetworkHelper[lvc * 2];
			for (int i = 0; i < vertices.Length; i++)
				vertices[i] = new NetworkHelper();

			if (!pdfX.AddPane(vertices, 0, lvc, matrix, conversionMode))
				return;

			int flag = 0;
			while (true)
			{
				int currentRow = flag * lvc;
				int nextRow = (1 - flag) * lvc;

				if (!pdfX.AddPane(vertices, nextRow, lvc, matrix, conversionMode))
					return;

				NetworkHelper[] triangle = new NetworkHelper[3];

				for (int i = 1; i < lvc; i++)
				{
					triangle[0] = vertices[currentRow + i];
					triangle[1] = vertices[nextRow + i - 1];
					triangle[2] = vertices[currentRow + i - 1];

					FillTriangle(surface, alpha, triangle);

					triangle[2] = vertices[nextRow + i];

					FillTriangle(surface, alpha, triangle);
				}

				flag = 1 - flag;
			}
		}

		static void FillTriangle(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, int alpha, NetworkHelper[] vertices)
		{
			double minY = vertices[0].optionsAvailable;
			double maxY = vertices[0].optionsAvailable;
			for (int i = 1; i < 3; i++)
			{
				if (minY > vertices[i].optionsAvailable)
				{
					minY = vertices[i].optionsAvailable;
				}
				if (maxY < vertices[i].optionsAvailable)
				{
					maxY = vertices[i].optionsAvailable;
				}
			}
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

			Array bitmap = null;

			int indexRed = 0;
			int indexGreen = 0;
			int indexBlue = 0;
			int indexAlpha = 0;
			
			MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface rs = surface as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface;
			if (rs != null)
			{
				bitmap = rs.Bitmap;
				indexAlpha = 3;
				indexRed = 2;
				indexGreen = 1;
				indexBlue = 0;
			}
			else
			{
				MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface bytesRS = surface as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface;
				if (bytesRS != null)
				{
					indexRed = 0;
					indexGreen = 1;
					indexBlue = 2;
					indexAlpha = 3;
					bitmap = bytesRS.Bitmap;
				}
			}
				
			pixel[indexAlpha] = (byte)alpha;
			if (endY >= height)
			{
				endY = height - 1;
			}

			for (int y = startY; y <= endY; y++)
			{
				int count = 0;
				for (int j = 0; j < 3; j++)
				{
					NetworkHelper first = vertices[j];
					NetworkHelper second = vertices[(j + 1) % 3];
					double crossX = 0;
					if (IntersectEdge(y, first.activeWindow, first.optionsAvailable, second.activeWindow, second.optionsAvailable, ref crossX))
					{
						double red = first.handler + (second.handler - first.handler) * (y - first.optionsAvailable) / (second.optionsAvailable - first.optionsAvailable);
						double green = first.valuesCache + (second.valuesCache - first.valuesCache) * (y - first.optionsAvailable) / (second.optionsAvailable - first.optionsAvailable);
						double blue = first.messageEnabled + (second.messageEnabled - first.messageEnabled) * (y - first.optionsAvailable) / (second.optionsAvailable - first.optionsAvailable);
						edgeX[count] = crossX;
						edgeRed[count] = red;
						edgeGreen[count] = green;
						edgeBlue[count] = blue;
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

					int startX = left;
					int endX = right;

					if (startX < 0)
					{
						startX = 0;
					}

					if (endX > width)
					{
						endX = width;
					}

					double stepRed = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (right - left);
					double stepGreen = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (right - left);
					double stepBlue = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (right - left);
					double red2 = edgeRed[leftIndex] + (startX - left) * stepRed;
					double green2 = edgeGreen[leftIndex] + (startX - left) * stepGreen;
					double blue2 = edgeBlue[leftIndex] + (startX - left) * stepBlue;

					for (int k = startX; k < endX; k++)
					{
						red2 += stepRed;
						green2 += stepGreen;
						blue2 += stepBlue;

						pixel[indexRed] = (byte)(red2 * 255 + 0.5);
						pixel[indexGreen] = (byte)(green2 * 255 + 0.5);
						pixel[indexBlue] = (byte)(blue2 * 255 + 0.5);

						System.Buffer.BlockCopy(pixel, 0, bitmap, (y * width + k) * 4, 4);
					}
				}
			}
		}
	}
}
