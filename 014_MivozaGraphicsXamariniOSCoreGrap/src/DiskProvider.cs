using System;

using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	internal class DiskProvider
	{
		internal const int syncObjectCollection = 256;

		public DiskProvider()
		{
		}

		static PdfMatrix ToggleOptions(GraphicShading shading, PdfMatrix matrixToDevice)
		{
			PdfMatrix inverseMatrix = new PdfMatrix();

			PdfCosArray matrix = shading.CosShading[PdfNames.Matrix] as PdfCosArray;

			if (matrix != null)
			{
				inverseMatrix = new PdfMatrix(matrix.GetElementAsNumber(0), matrix.GetElementAsNumber(1), matrix.GetElementAsNumber(2), matrix.GetElementAsNumber(3), matrix.GetElementAsNumber(4), matrix.GetElementAsNumber(5));
			}

			PdfMatrix matrixToDeviceInverse = new PdfMatrix(matrixToDevice);

			matrixToDeviceInverse.Invert();

			PdfMatrix coordinatesTransformMatrix = new PdfMatrix(inverseMatrix);

			coordinatesTransformMatrix.Invert();

			matrixToDeviceInverse.Multiply(coordinatesTransformMatrix, true);

			return matrixToDeviceInverse;
		}

		static bool AllocateDirectory(int y, double x0, double y0, double x1, double y1, ref double x)
		{
			if (y0 == y1)
			{
				return false;
			}

			if (y0 < y1)
			{
				if (y < y0 || y >= y1)
				{
					return false;
				}
			}
			else
			{
				if (y < y1 || y >= y0)
				{
					return false;
				}
			}

			x = x0 + (x1 - x0) * (y - y0) / (y1 - y0);

			return true;
		}

		internal static void ResolveCommand(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrixToDevice, int alpha, int colorConversion)
		{
			PdfMatrix matrixToDeviceInverse = ToggleOptions(shading, matrixToDevice);

			if (matrixToDeviceInverse == null)
			{
				return;
			}

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			if (domain.Length < 4)
			{
				return;
			}

			double domainXmin = domain.GetElementAsNumber(0);

			double domainXmax = domain.GetElementAsNumber(1);

			double domainYmin = domain.GetElementAsNumber(2);

			double domainYmax = domain.GetElementAsNumber(3);

			int width = surface.Width;

			int height = surface.Height;

			double[] coordinates = new double[2];

			double[] colorComponentValues;

			byte[] componentValues = new byte[4];

			componentValues[3] = (byte)alpha;

			int[][] bitmapArray = surface.Bitmap;

			for (int i = 0; i < height; i++)
			{
				for (int j = 0; j < width; j++)
				{
					double x = j;

					double y = i;

					matrixToDeviceInverse.TransformPoint(ref x, ref y);

					if (x < domainXmin || x > domainXmax || y < domainYmin || y > domainYmax)
					{
						continue;
					}

					coordinates[0] = x;

					coordinates[1] = y;

					colorComponentValues = shading.CalculateColor(coordinates);

					shading.ColorSpace.ConvertToRgb(colorComponentValues, 0, componentValues, 0, colorConversion);

					bitmapArray[i][j] = (alpha << 24) + (componentValues[0] << 16) + (componentValues[1] << 8) + componentValues[2];
				}
			}
		}

		internal static void ResolveCommand(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrixToDevice, int alpha, int colorConversion)
		{
			PdfMatrix matrixToDeviceInverse = ToggleOptions(shading, matrixToDevice);

			if (matrixToDeviceInverse == null)
			{
				return;
			}

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			if (domain.Length < 4)
			{
				return;
			}

			double domainXmin = domain.GetElementAsNumber(0);

			double domainXmax = domain.GetElementAsNumber(1);

			double domainYmin = domain.GetElementAsNumber(2);

			double domainYmax = domain.GetElementAsNumber(3);

			int width = surface.Width;

			int height = surface.Height;

			double[] coordinates = new double[2];

			double[] colorComponentValues;

			byte[] componentValues = new byte[4];

			componentValues[3] = (byte)alpha;

			byte[][] bitmapArray = surface.Bitmap;

			for (int i = 0; i < height; i++)
			{
				for (int j = 0; j < width; j++)
				{
					double x = j;

					double y = i;

					matrixToDeviceInverse.TransformPoint(ref x, ref y);

					if (x < domainXmin || x > domainXmax || y < domainYmin || y > domainYmax)
					{
						continue;
					}

					coordinates[0] = x;

					coordinates[1] = y;

					colorComponentValues = shading.CalculateColor(coordinates);

					shading.ColorSpace.ConvertToRgb(colorComponentValues, 0, componentValues, 0, colorConversion);

					Buffer.BlockCopy(componentValues, 0, bitmapArray[i], j * 4, 4);
				}
			}
		}

		internal static void ChangeDatabase(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrixToDevice, int alpha, int colorConversion)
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

			double dx = x1 - x0;

			double dy = y1 - y0;

			double a2 = dx * dx + dy * dy;

			PdfMatrix matrixToDeviceInverse = new PdfMatrix(matrixToDevice);

			matrixToDeviceInverse.Invert();

			int[][] bitmapArray = surface.Bitmap;

			int A = 3;

			int B = 2;

			int G = 1;

			int R = 0;

			double[] coordinates = new double[1];

			double[] colorComponentValues;

			byte[] colorTable = new byte[syncObjectCollection * 4];

			byte[] componentValues = new byte[3];

			for (int i = 0; i < syncObjectCollection; i++)
			{
				coordinates[0] = (t1 - t0) * i / 256 + t0;

				colorComponentValues = shading.CalculateColor(coordinates);

				shading.ColorSpace.ConvertToRgb(colorComponentValues, 0, componentValues, 0, colorConversion);

				colorTable[i * 4 + A] = (byte)alpha;

				colorTable[i * 4 + B] = componentValues[0];

				colorTable[i * 4 + G] = componentValues[1];

				colorTable[i * 4 + R] = componentValues[2];
			}

			for (int i = 0; i < height; i++)
			{
				for (int j = 0; j < width; j++)
				{
					double x = j;

					double y = i;

					matrixToDeviceInverse.TransformPoint(ref x, ref y);

					int colorIndex = (int)((((x - x0) * dx + (y - y0) * dy) / a2) * 255);

					if (colorIndex < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						colorIndex = 0;
					}
					else
					{
						if (colorIndex >= syncObjectCollection)
						{
							if (!shading.Extend[1])
							{
								continue;
							}

							colorIndex = 255;
						}
					}

					Buffer.BlockCopy(colorTable, colorIndex * 4, bitmapArray[i], j * 4, 4);
				}
			}
		}

		internal static void ChangeDatabase(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrixToDevice, int alpha, int colorConversion)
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

			double dx = x1 - x0;

			double dy = y1 - y0;

			double a2 = dx * dx + dy * dy;

			PdfMatrix matrixToDeviceInverse = new PdfMatrix(matrixToDevice);

			matrixToDeviceInverse.Invert();

			int R = 0;

			int G = 1;

			int B = 2;

			int A = 3;

			byte[][] bitmapArray = surface.Bitmap;

			double[] coordinates = new double[1];

			double[] colorComponentValues;

			byte[] colorTable = new byte[syncObjectCollection * 4];

			byte[] componentValues = new byte[3];

			for (int i = 0; i < syncObjectCollection; i++)
			{
				coordinates[0] = (t1 - t0) * i / 256 + t0;

				colorComponentValues = shading.CalculateColor(coordinates);

				shading.ColorSpace.ConvertToRgb(colorComponentValues, 0, componentValues, 0, colorConversion);

				colorTable[i * 4 + A] = (byte)alpha;

				colorTable[i * 4 + R] = componentValues[0];

				colorTable[i * 4 + G] = componentValues[1];

				colorTable[i * 4 + B] = componentValues[2];
			}

			for (int i = 0; i < height; i++)
			{
				for (int j = 0; j < width; j++)
				{
					double x = j;

					double y = i;

					matrixToDeviceInverse.TransformPoint(ref x, ref y);

					int colorIndex = (int)((((x - x0) * dx + (y - y0) * dy) / a2) * 255);

					if (colorIndex < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						colorIndex = 0;
					}
					else
					{
						if (colorIndex >= syncObjectCollection)
						{
							if (!shading.Extend[1])
							{
								continue;
							}

							colorIndex = 255;
						}
					}

					Buffer.BlockCopy(colorTable, colorIndex * 4, bitmapArray[i], j * 4, 4);
				}
			}
		}

		internal static void RebuildPackage(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrixToDevice, int alpha, int colorConversion)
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

			double dc = ((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)) - ((r0 - r1) * (r0 - r1));

			int width = surface.Width;

			int height = surface.Height;

			PdfMatrix matrixToDeviceInverse = new PdfMatrix(matrixToDevice);

			matrixToDeviceInverse.Invert();

			bool extBeginWithCircleInside = false;

			if (r0 > r1)
			{
				if ((int)(Math.Sqrt(((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)))) < (r0 - r1))
				{
					extBeginWithCircleInside = true;
				}
			}

			int R = 2;

			int G = 1;

			int B = 0;

			int A = 3;

			int[][] bitmapArray = surface.Bitmap;

			double[] coordinates = new double[1];

			double[] colorComponentValues;

			byte[] colorTable = new byte[syncObjectCollection * 4];

			byte[] componentValues = new byte[3];

			for (int i = 0; i < syncObjectCollection; i++)
			{
				coordinates[0] = (t1 - t0) * i / 256 + t0;

				colorComponentValues = shading.CalculateColor(coordinates);

				shading.ColorSpace.ConvertToRgb(colorComponentValues, 0, componentValues, 0, colorConversion);

				colorTable[i * 4 + A] = (byte)alpha;

				colorTable[i * 4 + R] = componentValues[0];

				colorTable[i * 4 + G] = componentValues[1];

				colorTable[i * 4 + B] = componentValues[2];
			}

			for (int i = 0; i < height; i++)
			{
				for (int j = 0; j < width; j++)
				{
					double x = j;

					double y = i;

					matrixToDeviceInverse.TransformPoint(ref x, ref y);

					double b = -2 * (((x - x0) * (x1 - x0)) + ((y - y0) * (y1 - y0)) + (r0 * (r1 - r0)));

					double c = ((x - x0) * (x - x0)) + ((y - y0) * (y - y0)) - (r0 * r0);

					double s;

					double discriminantRoot;

					if (dc == 0)
					{
						s = -c / b;
					}
					else
					{
						double discriminant = ((b * b) - (4 * dc * c));

						if (discriminant < 0)
						{
							continue;
						}

						discriminantRoot = Math.Sqrt(discriminant);

						double s0;

						double s1;

						if (dc > 0)
						{
							s0 = (-b - discriminantRoot) / (2 * dc);

							s1 = (-b + discriminantRoot) / (2 * dc);
						}
						else
						{
							s1 = (-b - discriminantRoot) / (2 * dc);

							s0 = (-b + discriminantRoot) / (2 * dc);
						}

						if (extBeginWithCircleInside)
						{
							if (s0 >= 0 || shading.Extend[0])
							{
								s = s0;
							}
							else
							{
								s = s1;
							}
						}
						else
						{
							if (s1 <= 1 || shading.Extend[1])
							{
								s = s1;
							}
							else
							{
								s = s0;
							}
						}

						if (r0 + s * (r1 - r0) < 0)
						{
							continue;
						}
					}

					int colorIndex = (int)(s * 255);

					if (colorIndex < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						colorIndex = 0;
					}

					if (colorIndex >= syncObjectCollection)
					{
						if (!shading.Extend[1])
						{
							continue;
						}

						colorIndex = 255;
					}

					Buffer.BlockCopy(colorTable, colorIndex * 4, bitmapArray[i], j * 4, 4);
				}
			}
		}

		internal static void RebuildPackage(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrixToDevice, int alpha, int colorConversion)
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

			double dc = ((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)) - ((r0 - r1) * (r0 - r1));

			int width = surface.Width;

			int height = surface.Height;

			PdfMatrix matrixToDeviceInverse = new PdfMatrix(matrixToDevice);

			matrixToDeviceInverse.Invert();

			bool extBeginWithCircleInside = false;

			if (r0 > r1)
			{
				if ((int)(Math.Sqrt(((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)))) < (r0 - r1))
				{
					extBeginWithCircleInside = true;
				}
			}

			int R = 0;

			int G = 1;

			int B = 2;

			int A = 3;

			byte[][] bitmapArray = surface.Bitmap;

			double[] coordinates = new double[1];

			double[] colorComponentValues;

			byte[] colorTable = new byte[syncObjectCollection * 4];

			byte[] componentValues = new byte[3];

			for (int i = 0; i < syncObjectCollection; i++)
			{
				coordinates[0] = (t1 - t0) * i / 256 + t0;

				colorComponentValues = shading.CalculateColor(coordinates);

				shading.ColorSpace.ConvertToRgb(colorComponentValues, 0, componentValues, 0, colorConversion);

				colorTable[i * 4 + A] = (byte)alpha;

				colorTable[i * 4 + R] = componentValues[0];

				colorTable[i * 4 + G] = componentValues[1];

				colorTable[i * 4 + B] = componentValues[2];
			}

			for (int i = 0; i < height; i++)
			{
				for (int j = 0; j < width; j++)
				{
					double x = j;

					double y = i;

					matrixToDeviceInverse.TransformPoint(ref x, ref y);

					double b = -2 * (((x - x0) * (x1 - x0)) + ((y - y0) * (y1 - y0)) + (r0 * (r1 - r0)));

					double c = ((x - x0) * (x - x0)) + ((y - y0) * (y - y0)) - (r0 * r0);

					double s;

					double discriminantRoot;

					if (dc == 0)
					{
						s = -c / b;
					}
					else
					{
						double discriminant = ((b * b) - (4 * dc * c));

						if (discriminant < 0)
						{
							continue;
						}

						discriminantRoot = Math.Sqrt(discriminant);

						double s0;

						double s1;

						if (dc > 0)
						{
							s0 = (-b - discriminantRoot) / (2 * dc);

							s1 = (-b + discriminantRoot) / (2 * dc);
						}
						else
						{
							s1 = (-b - discriminantRoot) / (2 * dc);

							s0 = (-b + discriminantRoot) / (2 * dc);
						}

						if (extBeginWithCircleInside)
						{
							if (s0 >= 0 || shading.Extend[0])
							{
								s = s0;
							}
							else
							{
								s = s1;
							}
						}
						else
						{
							if (s1 <= 1 || shading.Extend[1])
							{
								s = s1;
							}
							else
							{
								s = s0;
							}
						}

						if (r0 + s * (r1 - r0) < 0)
						{
							continue;
						}
					}

					int colorIndex = (int)(s * 255);

					if (colorIndex < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						colorIndex = 0;
					}

					if (colorIndex >= syncObjectCollection)
					{
						if (!shading.Extend[1])
						{
							continue;
						}

						colorIndex = 255;
					}

					Buffer.BlockCopy(colorTable, colorIndex * 4, bitmapArray[i], j * 4, 4);
				}
			}
		}

		internal static void AttachView(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrixToDevice, int alpha, int colorConversion)
		{
			AssistantFactory lightCalculator = new AssistantFactory();

			if (!lightCalculator.HideBitmap(shading))
			{
				return;
			}

			DiskService[] vertex = new DiskService[3] { new DiskService(), new DiskService(), new DiskService() };

			while (!lightCalculator.AddActivity)
			{
				DiskService newVertex = new DiskService();

				int side = lightCalculator.RemoveIcon(newVertex, matrixToDevice, colorConversion);

				if (side == 0)
				{
					vertex[0] = newVertex;

					for (int i = 1; i < 3; i++)
					{
						int side2 = lightCalculator.RemoveIcon(vertex[i], matrixToDevice, colorConversion);
					}
				}
				else
				{
					if (side == 1)
					{
						vertex[0] = vertex[1];
					}

					vertex[1] = vertex[2];

					vertex[2] = newVertex;
				}

				SplitDirectory(surface, alpha, vertex);
			}
		}

		internal static void AttachView(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrixToDevice, int alpha, int colorConversion)
		{
			AssistantFactory lightCalculator = new AssistantFactory();

			if (!lightCalculator.HideBitmap(shading))
			{
				return;
			}

			DiskService[] vertex = new DiskService[3] { new DiskService(), new DiskService(), new DiskService() };

			while (!lightCalculator.AddActivity)
			{
				DiskService newVertex = new DiskService();

				int side = lightCalculator.RemoveIcon(newVertex, matrixToDevice, colorConversion);

				if (side == 0)
				{
					vertex[0] = newVertex;

					for (int i = 1; i < 3; i++)
					{
						int side2 = lightCalculator.RemoveIcon(vertex[i], matrixToDevice, colorConversion);
					}
				}
				else
				{
					if (side == 1)
					{
						vertex[0] = vertex[1];
					}

					vertex[1] = vertex[2];

					vertex[2] = newVertex;
				}

				SplitDirectory(surface, alpha, vertex);
			}
		}

		internal static void EditPage(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrixToDevice, int alpha, int colorConversion)
		{
			int vertices = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			if (vertices < 2 || vertices > int.MaxValue / 2)
			{
				return;
			}

			AssistantFactory lightCalculator = new AssistantFactory();

			if (!lightCalculator.HideBitmap(shading))
			{
				return;
			}

			DiskService[] patchOld = new DiskService[vertices * 2];

			for (int i = 0; i < patchOld.Length; i++)
			{
				patchOld[i] = new DiskService();
			}

			if (!lightCalculator.RegisterFile(patchOld, 0, vertices, matrixToDevice, colorConversion))
			{
				return;
			}

			int patch = 0;

			while (true)
			{
				int patchCur = patch * vertices;

				int patchNext = (1 - patch) * vertices;

				if (!lightCalculator.RegisterFile(patchOld, patchNext, vertices, matrixToDevice, colorConversion))
				{
					return;
				}

				DiskService[] vertex = new DiskService[3];

				for (int i = 1; i < vertices; i++)
				{
					vertex[0] = patchOld[patchCur + i];

					vertex[1] = patchOld[patchNext + i - 1];

					vertex[2] = patchOld[patchCur + i - 1];

					SplitDirectory(surface, alpha, vertex);

					vertex[2] = patchOld[patchNext + i];

					SplitDirectory(surface, alpha, vertex);
				}

				patch = 1 - patch;
			}
		}

		internal static void EditPage(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrixToDevice, int alpha, int colorConversion)
		{
			int vertices = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			if (vertices < 2 || vertices > int.MaxValue / 2)
			{
				return;
			}

			AssistantFactory lightCalculator = new AssistantFactory();

			if (!lightCalculator.HideBitmap(shading))
			{
				return;
			}

			DiskService[] patchOld = new DiskService[vertices * 2];

			for (int i = 0; i < patchOld.Length; i++)
			{
				patchOld[i] = new DiskService();
			}

			if (!lightCalculator.RegisterFile(patchOld, 0, vertices, matrixToDevice, colorConversion))
			{
				return;
			}

			int patch = 0;

			while (true)
			{
				int patchCur = patch * vertices;

				int patchNext = (1 - patch) * vertices;

				if (!lightCalculator.RegisterFile(patchOld, patchNext, vertices, matrixToDevice, colorConversion))
				{
					return;
				}

				DiskService[] vertex = new DiskService[3];

				for (int i = 1; i < vertices; i++)
				{
					vertex[0] = patchOld[patchCur + i];

					vertex[1] = patchOld[patchNext + i - 1];

					vertex[2] = patchOld[patchCur + i - 1];

					SplitDirectory(surface, alpha, vertex);

					vertex[2] = patchOld[patchNext + i];

					SplitDirectory(surface, alpha, vertex);
				}

				patch = 1 - patch;
			}
		}

		private static void SplitDirectory(PdfStripRenderingSurface<int> surface, int alpha, DiskService[] triangle)
		{
			double minY = triangle[0].nodeInitialized;

			double maxY = triangle[0].nodeInitialized;

			for (int i = 1; i < 3; i++)
			{
				if (minY > triangle[i].nodeInitialized)
				{
					minY = triangle[i].nodeInitialized;
				}

				if (maxY < triangle[i].nodeInitialized)
				{
					maxY = triangle[i].nodeInitialized;
				}
			}

			if (minY == maxY)
			{
				return;
			}

			int minLine = (int)Math.Floor(minY);

			int maxLine = (int)Math.Ceiling(maxY);

			if (minLine < 0)
			{
				minLine = 0;
			}

			int width = surface.Width;

			int height = surface.Height;

			byte[] componentValues = new byte[4];

			double[] intersections = new double[3];

			double[] colorComponentValues0 = new double[3];

			double[] colorComponentValues1 = new double[3];

			double[] colorComponentValues2 = new double[3];

			int R = 2;

			int G = 1;

			int B = 0;

			int A = 3;

			int[][] bitmapArray = surface.Bitmap;

			componentValues[A] = (byte)alpha;

			if (maxLine >= height)
			{
				maxLine = height - 1;
			}

			for (int y = minLine; y <= maxLine; y++)
			{
				int i = 0;

				for (int j = 0; j < 3; j++)
				{
					DiskService a0 = triangle[j];

					DiskService a1 = triangle[(j + 1) % 3];

					if (AllocateDirectory(y, a0.syncObjectCollection, a0.nodeInitialized, a1.syncObjectCollection, a1.nodeInitialized, ref intersections[i]))
					{
						colorComponentValues0[i] = a0.categoryToken + (a1.categoryToken - a0.categoryToken) * (y - a0.nodeInitialized) / (a1.nodeInitialized - a0.nodeInitialized);

						colorComponentValues1[i] = a0.userDataEnabled + (a1.userDataEnabled - a0.userDataEnabled) * (y - a0.nodeInitialized) / (a1.nodeInitialized - a0.nodeInitialized);

						colorComponentValues2[i] = a0.optionsInstance + (a1.optionsInstance - a0.optionsInstance) * (y - a0.nodeInitialized) / (a1.nodeInitialized - a0.nodeInitialized);

						i++;
					}
				}

				if (i != 2)
				{
					continue;
				}

				int startIntersection;

				int topIntersection;

				int index0;

				int index1;

				if (intersections[0] < intersections[1])
				{
					startIntersection = (int)Math.Floor(intersections[0]);

					topIntersection = (int)Math.Ceiling(intersections[1]);

					index0 = 0;

					index1 = 1;
				}
				else
				{
					startIntersection = (int)Math.Floor(intersections[1]);

					topIntersection = (int)Math.Ceiling(intersections[0]);

					index0 = 1;

					index1 = 0;
				}

				int startX = startIntersection;

				int stopX = topIntersection;

				if (startX < 0)
				{
					startX = 0;
				}

				if (stopX > width)
				{
					stopX = width;
				}

				double xDeltaComponentValue0 = (colorComponentValues0[index1] - colorComponentValues0[index0]) / (topIntersection - startIntersection);

				double xDeltaComponentValue1 = (colorComponentValues1[index1] - colorComponentValues1[index0]) / (topIntersection - startIntersection);

				double xDeltaComponentValue2 = (colorComponentValues2[index1] - colorComponentValues2[index0]) / (topIntersection - startIntersection);

				double colorComponentValue0 = colorComponentValues0[index0] + ((startX - startIntersection) * xDeltaComponentValue0);

				double colorComponentValue1 = colorComponentValues1[index0] + ((startX - startIntersection) * xDeltaComponentValue1);

				double colorComponentValue2 = colorComponentValues2[index0] + ((startX - startIntersection) * xDeltaComponentValue2);

				for (int j = startX; j < stopX; j++)
				{
					colorComponentValue0 += xDeltaComponentValue0;

					colorComponentValue1 += xDeltaComponentValue1;

					colorComponentValue2 += xDeltaComponentValue2;

					componentValues[R] = (byte)((colorComponentValue0 * 255) + 0.5);

					componentValues[G] = (byte)((colorComponentValue1 * 255) + 0.5);

					componentValues[B] = (byte)((colorComponentValue2 * 255) + 0.5);

					Buffer.BlockCopy(componentValues, 0, bitmapArray[y], j * 4, 4);
				}
			}
		}

		private static void SplitDirectory(PdfStripRenderingSurface<byte> surface, int alpha, DiskService[] triangle)
		{
			double minY = triangle[0].nodeInitialized;

			double maxY = triangle[0].nodeInitialized;

			for (int i = 1; i < 3; i++)
			{
				if (minY > triangle[i].nodeInitialized)
				{
					minY = triangle[i].nodeInitialized;
				}

				if (maxY < triangle[i].nodeInitialized)
				{
					maxY = triangle[i].nodeInitialized;
				}
			}

			if (minY == maxY)
			{
				return;
			}

			int minLine = (int)Math.Floor(minY);

			int maxLine = (int)Math.Ceiling(maxY);

			if (minLine < 0)
			{
				minLine = 0;
			}

			int width = surface.Width;

			int height = surface.Height;

			byte[] componentValues = new byte[4];

			double[] intersections = new double[3];

			double[] colorComponentValues0 = new double[3];

			double[] colorComponentValues1 = new double[3];

			double[] colorComponentValues2 = new double[3];

			int R = 0;

			int G = 1;

			int B = 2;

			int A = 3;

			byte[][] bitmapArray = surface.Bitmap;

			componentValues[A] = (byte)alpha;

			if (maxLine >= height)
			{
				maxLine = height - 1;
			}

			for (int y = minLine; y <= maxLine; y++)
			{
				int i = 0;

				for (int j = 0; j < 3; j++)
				{
					DiskService a0 = triangle[j];

					DiskService a1 = triangle[(j + 1) % 3];

					if (AllocateDirectory(y, a0.syncObjectCollection, a0.nodeInitialized, a1.syncObjectCollection, a1.nodeInitialized, ref intersections[i]))
					{
						colorComponentValues0[i] = a0.categoryToken + (a1.categoryToken - a0.categoryToken) * (y - a0.nodeInitialized) / (a1.nodeInitialized - a0.nodeInitialized);

						colorComponentValues1[i] = a0.userDataEnabled + (a1.userDataEnabled - a0.userDataEnabled) * (y - a0.nodeInitialized) / (a1.nodeInitialized - a0.nodeInitialized);

						colorComponentValues2[i] = a0.optionsInstance + (a1.optionsInstance - a0.optionsInstance) * (y - a0.nodeInitialized) / (a1.nodeInitialized - a0.nodeInitialized);

						i++;
					}
				}

				if (i != 2)
				{
					continue;
				}

				int startIntersection;

				int topIntersection;

				int index0;

				int index1;

				if (intersections[0] < intersections[1])
				{
					startIntersection = (int)Math.Floor(intersections[0]);

					topIntersection = (int)Math.Ceiling(intersections[1]);

					index0 = 0;

					index1 = 1;
				}
				else
				{
					startIntersection = (int)Math.Floor(intersections[1]);

					topIntersection = (int)Math.Ceiling(intersections[0]);

					index0 = 1;

					index1 = 0;
				}

				int startX = startIntersection;

				int stopX = topIntersection;

				if (startX < 0)
				{
					startX = 0;
				}

				if (stopX > width)
				{
					stopX = width;
				}

				double xDeltaComponentValue0 = (colorComponentValues0[index1] - colorComponentValues0[index0]) / (topIntersection - startIntersection);

				double xDeltaComponentValue1 = (colorComponentValues1[index1] - colorComponentValues1[index0]) / (topIntersection - startIntersection);

				double xDeltaComponentValue2 = (colorComponentValues2[index1] - colorComponentValues2[index0]) / (topIntersection - startIntersection);

				double colorComponentValue0 = colorComponentValues0[index0] + ((startX - startIntersection) * xDeltaComponentValue0);

				double colorComponentValue1 = colorComponentValues1[index0] + ((startX - startIntersection) * xDeltaComponentValue1);

				double colorComponentValue2 = colorComponentValues2[index0] + ((startX - startIntersection) * xDeltaComponentValue2);

				for (int j = startX; j < stopX; j++)
				{
					colorComponentValue0 += xDeltaComponentValue0;

					colorComponentValue1 += xDeltaComponentValue1;

					colorComponentValue2 += xDeltaComponentValue2;

					componentValues[R] = (byte)((colorComponentValue0 * 255) + 0.5);

					componentValues[G] = (byte)((colorComponentValue1 * 255) + 0.5);

					componentValues[B] = (byte)((colorComponentValue2 * 255) + 0.5);

					Buffer.BlockCopy(componentValues, 0, bitmapArray[y], j * 4, 4);
				}
			}
		}

		internal static void ResolveCommand(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrixToDevice, int alpha, int colorConversion)
		{
			PdfMatrix matrixToDeviceInverse = ToggleOptions(shading, matrixToDevice);

			if (matrixToDeviceInverse == null)
			{
				return;
			}

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			if (domain.Length < 4)
			{
				return;
			}

			double domainXmin = domain.GetElementAsNumber(0);

			double domainXmax = domain.GetElementAsNumber(1);

			double domainYmin = domain.GetElementAsNumber(2);

			double domainYmax = domain.GetElementAsNumber(3);

			int width = surface.Width;

			int height = surface.Height;

			double[] coordinates = new double[2];

			double[] colorComponentValues;

			byte[] componentValues = new byte[4];

			componentValues[3] = (byte)alpha;

			if (surface is PdfIntRenderingSurface)
			{
				int[] bitmapArray = ((PdfIntRenderingSurface)surface).Bitmap;

				for (int i = 0; i < height; i++)
				{
					for (int j = 0; j < width; j++)
					{
						double x = j;

						double y = i;

						matrixToDeviceInverse.TransformPoint(ref x, ref y);

						if (x < domainXmin || x > domainXmax || y < domainYmin || y > domainYmax)
						{
							continue;
						}

						coordinates[0] = x;

						coordinates[1] = y;

						colorComponentValues = shading.CalculateColor(coordinates);

						shading.ColorSpace.ConvertToRgb(colorComponentValues, 0, componentValues, 0, colorConversion);

						bitmapArray[i * width + j] = (alpha << 24) + (componentValues[0] << 16) + (componentValues[1] << 8) + componentValues[2];
					}
				}
			}
			else if (surface is PdfByteRenderingSurface)
			{
				byte[] bitmapArray = ((PdfByteRenderingSurface)surface).Bitmap;

				for (int i = 0; i < height; i++)
				{
					for (int j = 0; j < width; j++)
					{
						double x = j;

						double y = i;

						matrixToDeviceInverse.TransformPoint(ref x, ref y);

						if (x < domainXmin || x > domainXmax || y < domainYmin || y > domainYmax)
						{
							continue;
						}

						coordinates[0] = x;

						coordinates[1] = y;

						colorComponentValues = shading.CalculateColor(coordinates);

						shading.ColorSpace.ConvertToRgb(colorComponentValues, 0, componentValues, 0, colorConversion);

						Buffer.BlockCopy(componentValues, 0, bitmapArray, ((i * width) + j) * 4, 4);
					}
				}
			}
		}

		internal static void ChangeDatabase(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrixToDevice, int alpha, int colorConversion)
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

			double dx = x1 - x0;

			double dy = y1 - y0;

			double a2 = dx * dx + dy * dy;

			PdfMatrix matrixToDeviceInverse = new PdfMatrix(matrixToDevice);

			matrixToDeviceInverse.Invert();

			Array bitmapArray = null;

			int A = 0;

			int B = 0;

			int G = 0;

			int R = 0;

			if (surface is PdfIntRenderingSurface)
			{
				bitmapArray = ((PdfIntRenderingSurface)surface).Bitmap;

				A = 3;

				B = 2;

				G = 1;

				R = 0;
			}
			else if (surface is PdfByteRenderingSurface)
			{
				B = 0;

				G = 1;

				R = 2;

				A = 3;

				bitmapArray = ((PdfByteRenderingSurface)surface).Bitmap;
			}

			if (bitmapArray != null)
			{
				double[] coordinates = new double[1];

				double[] colorComponentValues;

				byte[] colorTable = new byte[syncObjectCollection * 4];

				byte[] componentValues = new byte[3];

				for (int i = 0; i < syncObjectCollection; i++)
				{
					coordinates[0] = (t1 - t0) * i / 256 + t0;

					colorComponentValues = shading.CalculateColor(coordinates);

					shading.ColorSpace.ConvertToRgb(colorComponentValues, 0, componentValues, 0, colorConversion);

					colorTable[i * 4 + A] = (byte)alpha;

					colorTable[i * 4 + B] = componentValues[0];

					colorTable[i * 4 + G] = componentValues[1];

					colorTable[i * 4 + R] = componentValues[2];
				}

				for (int i = 0; i < height; i++)
				{
					for (int j = 0; j < width; j++)
					{
						double x = j;

						double y = i;

						matrixToDeviceInverse.TransformPoint(ref x, ref y);

						int colorIndex = (int)((((x - x0) * dx + (y - y0) * dy) / a2) * 255);

						if (colorIndex < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}

							colorIndex = 0;
						}
						else
						{
							if (colorIndex >= syncObjectCollection)
							{
								if (!shading.Extend[1])
								{
									continue;
								}

								colorIndex = 255;
							}
						}

						Buffer.BlockCopy(colorTable, colorIndex * 4, bitmapArray, ((i * width) + j) * 4, 4);
					}
				}
			}
		}

		internal static void RebuildPackage(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrixToDevice, int alpha, int colorConversion)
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

			double dc = ((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)) - ((r0 - r1) * (r0 - r1));

			int width = surface.Width;

			int height = surface.Height;

			PdfMatrix matrixToDeviceInverse = new PdfMatrix(matrixToDevice);

			matrixToDeviceInverse.Invert();

			bool extBeginWithCircleInside = false;

			if (r0 > r1)
			{
				if ((int)(Math.Sqrt(((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)))) < (r0 - r1))
				{
					extBeginWithCircleInside = true;
				}
			}

			Array bitmapArray = null;

			int A = 0;

			int B = 0;

			int G = 0;

			int R = 0;

			if (surface is PdfIntRenderingSurface)
			{
				bitmapArray = ((PdfIntRenderingSurface)surface).Bitmap;

				A = 3;

				R = 2;

				G = 1;

				B = 0;
			}
			else if (surface is PdfByteRenderingSurface)
			{
				R = 0;

				G = 1;

				B = 2;

				A = 3;

				bitmapArray = ((PdfByteRenderingSurface)surface).Bitmap;
			}

			if (bitmapArray != null)
			{
				double[] coordinates = new double[1];

				double[] colorComponentValues;

				byte[] colorTable = new byte[syncObjectCollection * 4];

				byte[] componentValues = new byte[3];

				for (int i = 0; i < syncObjectCollection; i++)
				{
					coordinates[0] = (t1 - t0) * i / 256 + t0;

					colorComponentValues = shading.CalculateColor(coordinates);

					shading.ColorSpace.ConvertToRgb(colorComponentValues, 0, componentValues, 0, colorConversion);

					colorTable[i * 4 + A] = (byte)alpha;

					colorTable[i * 4 + R] = componentValues[0];

					colorTable[i * 4 + G] = componentValues[1];

					colorTable[i * 4 + B] = componentValues[2];
				}

				for (int i = 0; i < height; i++)
				{
					for (int j = 0; j < width; j++)
					{
						double x = j;

						double y = i;

						matrixToDeviceInverse.TransformPoint(ref x, ref y);

						double b = -2 * (((x - x0) * (x1 - x0)) + ((y - y0) * (y1 - y0)) + (r0 * (r1 - r0)));

						double c = ((x - x0) * (x - x0)) + ((y - y0) * (y - y0)) - (r0 * r0);

						double s;

						double discriminantRoot;

						if (dc == 0)
						{
							s = -c / b;
						}
						else
						{
							double discriminant = ((b * b) - (4 * dc * c));

							if (discriminant < 0)
							{
								continue;
							}

							discriminantRoot = Math.Sqrt(discriminant);

							double s0;

							double s1;

							if (dc > 0)
							{
								s0 = (-b - discriminantRoot) / (2 * dc);

								s1 = (-b + discriminantRoot) / (2 * dc);
							}
							else
							{
								s1 = (-b - discriminantRoot) / (2 * dc);

								s0 = (-b + discriminantRoot) / (2 * dc);
							}

							if (extBeginWithCircleInside)
							{
								if (s0 >= 0 || shading.Extend[0])
								{
									s = s0;
								}
								else
								{
									s = s1;
								}
							}
							else
							{
								if (s1 <= 1 || shading.Extend[1])
								{
									s = s1;
								}
								else
								{
									s = s0;
								}
							}

							if (r0 + s * (r1 - r0) < 0)
							{
								continue;
							}
						}

						int colorIndex = (int)(s * 255);

						if (colorIndex < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}

							colorIndex = 0;
						}

						if (colorIndex >= syncObjectCollection)
						{
							if (!shading.Extend[1])
							{
								continue;
							}

							colorIndex = 255;
						}

						Buffer.BlockCopy(colorTable, colorIndex * 4, bitmapArray, ((i * width) + j) * 4, 4);
					}
				}
			}
		}

		internal static void AttachView(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrixToDevice, int alpha, int colorConversion)
		{
			AssistantFactory lightCalculator = new AssistantFactory();

			if (!lightCalculator.HideBitmap(shading))
			{
				return;
			}

			DiskService[] vertex = new DiskService[3] { new DiskService(), new DiskService(), new DiskService() };

			while (!lightCalculator.AddActivity)
			{
				DiskService newVertex = new DiskService();

				int side = lightCalculator.RemoveIcon(newVertex, matrixToDevice, colorConversion);

				if (side == 0)
				{
					vertex[0] = newVertex;

					for (int i = 1; i < 3; i++)
					{
						int side2 = lightCalculator.RemoveIcon(vertex[i], matrixToDevice, colorConversion);
					}
				}
				else
				{
					if (side == 1)
					{
						vertex[0] = vertex[1];
					}

					vertex[1] = vertex[2];

					vertex[2] = newVertex;
				}

				SplitDirectory(surface, alpha, vertex);
			}
		}

		internal static void EditPage(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrixToDevice, int alpha, int colorConversion)
		{
			int vertices = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			if (vertices < 2 || vertices > int.MaxValue / 2)
			{
				return;
			}

			AssistantFactory lightCalculator = new AssistantFactory();

			if (!lightCalculator.HideBitmap(shading))
			{
				return;
			}

			DiskService[] patchOld = new DiskService[vertices * 2];

			for (int i = 0; i < patchOld.Length; i++)
			{
				patchOld[i] = new DiskService();
			}

			if (!lightCalculator.RegisterFile(patchOld, 0, vertices, matrixToDevice, colorConversion))
			{
				return;
			}

			int patch = 0;

			while (true)
			{
				int patchCur = patch * vertices;

				int patchNext = (1 - patch) * vertices;

				if (!lightCalculator.RegisterFile(patchOld, patchNext, vertices, matrixToDevice, colorConversion))
				{
					return;
				}

				DiskService[] vertex = new DiskService[3];

				for (int i = 1; i < vertices; i++)
				{
					vertex[0] = patchOld[patchCur + i];

					vertex[1] = patchOld[patchNext + i - 1];

					vertex[2] = patchOld[patchCur + i - 1];

					SplitDirectory(surface, alpha, vertex);

					vertex[2] = patchOld[patchNext + i];

					SplitDirectory(surface, alpha, vertex);
				}

				patch = 1 - patch;
			}
		}

		private static void SplitDirectory(PdfRenderingSurface surface, int alpha, DiskService[] triangle)
		{
			double minY = triangle[0].nodeInitialized;

			double maxY = triangle[0].nodeInitialized;

			for (int i = 1; i < 3; i++)
			{
				if (minY > triangle[i].nodeInitialized)
				{
					minY = triangle[i].nodeInitialized;
				}

				if (maxY < triangle[i].nodeInitialized)
				{
					maxY = triangle[i].nodeInitialized;
				}
			}

			if (minY == maxY)
			{
				return;
			}

			int minLine = (int)Math.Floor(minY);

			int maxLine = (int)Math.Ceiling(maxY);

			if (minLine < 0)
			{
				minLine = 0;
			}

			int width = surface.Width;

			int height = surface.Height;

			byte[] componentValues = new byte[4];

			double[] intersections = new double[3];

			double[] colorComponentValues0 = new double[3];

			double[] colorComponentValues1 = new double[3];

			double[] colorComponentValues2 = new double[3];

			Array bitmapArray = null;

			int R = 0;

			int G = 0;

			int B = 0;

			int A = 0;

			if (surface is PdfIntRenderingSurface)
			{
				bitmapArray = ((PdfIntRenderingSurface)surface).Bitmap;

				A = 3;

				R = 2;

				G = 1;

				B = 0;
			}
			else if (surface is PdfByteRenderingSurface)
			{
				R = 0;

				G = 1;

				B = 2;

				A = 3;

				bitmapArray = ((PdfByteRenderingSurface)surface).Bitmap;
			}

			componentValues[A] = (byte)alpha;

			if (maxLine >= height)
			{
				maxLine = height - 1;
			}

			for (int y = minLine; y <= maxLine; y++)
			{
				int i = 0;

				for (int j = 0; j < 3; j++)
				{
					DiskService a0 = triangle[j];

					DiskService a1 = triangle[(j + 1) % 3];

					if (AllocateDirectory(y, a0.syncObjectCollection, a0.nodeInitialized, a1.syncObjectCollection, a1.nodeInitialized, ref intersections[i]))
					{
						colorComponentValues0[i] = a0.categoryToken + (a1.categoryToken - a0.categoryToken) * (y - a0.nodeInitialized) / (a1.nodeInitialized - a0.nodeInitialized);

						colorComponentValues1[i] = a0.userDataEnabled + (a1.userDataEnabled - a0.userDataEnabled) * (y - a0.nodeInitialized) / (a1.nodeInitialized - a0.nodeInitialized);

						colorComponentValues2[i] = a0.optionsInstance + (a1.optionsInstance - a0.optionsInstance) * (y - a0.nodeInitialized) / (a1.nodeInitialized - a0.nodeInitialized);

						i++;
					}
				}

				if (i != 2)
				{
					continue;
				}

				int startIntersection;

				int topIntersection;

				int index0;

				int index1;

				if (intersections[0] < intersections[1])
				{
					startIntersection = (int)Math.Floor(intersections[0]);

					topIntersection = (int)Math.Ceiling(intersections[1]);

					index0 = 0;

					index1 = 1;
				}
				else
				{
					startIntersection = (int)Math.Floor(intersections[1]);

					topIntersection = (int)Math.Ceiling(intersections[0]);

					index0 = 1;

					index1 = 0;
				}

				int startX = startIntersection;

				int stopX = topIntersection;

				if (startX < 0)
				{
					startX = 0;
				}

				if (stopX > width)
				{
					stopX = width;
				}

				double xDeltaComponentValue0 = (colorComponentValues0[index1] - colorComponentValues0[index0]) / (topIntersection - startIntersection);

				double xDeltaComponentValue1 = (colorComponentValues1[index1] - colorComponentValues1[index0]) / (topIntersection - startIntersection);

				double xDeltaComponentValue2 = (colorComponentValues2[index1] - colorComponentValues2[index0]) / (topIntersection - startIntersection);

				double colorComponentValue0 = colorComponentValues0[index0] + ((startX - startIntersection) * xDeltaComponentValue0);

				double colorComponentValue1 = colorComponentValues1[index0] + ((startX - startIntersection) * xDeltaComponentValue1);

				double colorComponentValue2 = colorComponentValues2[index0] + ((startX - startIntersection) * xDeltaComponentValue2);

				for (int j = startX; j < stopX; j++)
				{
					colorComponentValue0 += xDeltaComponentValue0;

					colorComponentValue1 += xDeltaComponentValue1;

					colorComponentValue2 += xDeltaComponentValue2;

					componentValues[R] = (byte)((colorComponentValue0 * 255) + 0.5);

					componentValues[G] = (byte)((colorComponentValue1 * 255) + 0.5);

					componentValues[B] = (byte)((colorComponentValue2 * 255) + 0.5);

					Buffer.BlockCopy(componentValues, 0, bitmapArray, ((y * width) + j) * 4, 4);
				}
			}
		}
	}
}
