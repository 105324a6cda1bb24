using System;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.ColorSpaces;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;

using CoreGraphics;
using MivaFen.Rendering.Core.Shadings;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	internal class BuilderService
	{
		internal const int ShadingDomainResolution = 256;

		/// <summary>
		/// Initialize instance of the <see cref="BuilderService"/>
		/// </summary>
		public BuilderService()
		{
		}

		private static PdfMatrix InitializeDictionaryMatrix(GraphicShading shading, PdfMatrix matrix)
		{
			PdfMatrix shadingMatrix = new PdfMatrix();
			PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
			if (matrixArray != null)
			{
				shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0),
					matrixArray.GetElementAsNumber(1),
					matrixArray.GetElementAsNumber(2),
					matrixArray.GetElementAsNumber(3),
					matrixArray.GetElementAsNumber(4),
					matrixArray.GetElementAsNumber(5));
			}

			PdfMatrix transformation = new PdfMatrix(matrix);
			transformation.Invert();

			PdfMatrix invershadingMatrix = new PdfMatrix(shadingMatrix);
			invershadingMatrix.Invert();

			transformation.Multiply(invershadingMatrix, true);

			return transformation;
		}
		private static bool ClipToDomain(int offset, double u1, double u2, double i1, double i2, out double value)
		{
			if (i2 == i1)
			{
				value = 0.0;
				return false;
			}

			if (i2 > i1)
			{
				if (offset < i1 || offset >= i2)
				{
					value = 0.0;
					return false;
				}
			}
			else
			{
				if (offset < i2 || offset >= i1)
				{
					value = 0.0;
					return false;
				}
			}

			value = u1 + ((u2 - u1) * (offset - i1)) / (i2 - i1);

			return true;
		}

		internal static void PaintStripedShading(GraphicShading shading, PdfStripRenderingSurface<int> image, PdfMatrix matrix, int alphaComponent, int bytesPerPixel)
		{
			// get the shading transformation
			PdfMatrix transformation = InitializeDictionaryMatrix(shading, matrix);

			if (transformation == null)
				return;

			PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			if (domainArray.Length < 4)
				return;

			double domainx1 = domainArray.GetElementAsNumber(0);
			double domainx2 = domainArray.GetElementAsNumber(1);
			double domainy1 = domainArray.GetElementAsNumber(2);
			double domainy2 = domainArray.GetElementAsNumber(3);

			int width = image.Width;
			int height = image.Height;
			double[] decode = new double[2];

			byte[] convertedColor;
			byte[] colorData = new byte[4];
			colorData[3] = (byte)alphaComponent;

			var pixelsA32 = image.Bitmap;
			for (int row = 0; row < height; ++row)
			{
				for (int column = 0; column < width; ++column)
				{
					double x = column;
					double y = row;

					transformation.TransformPoint(ref x, ref y);

					if (x < domainx1 || x > domainx2 || y < domainy1 || y > domainy2)
						continue;

					decode[0] = x;
					decode[1] = y;
					convertedColor = shading.CalculateColor(decode);

					shading.ColorSpace.ConvertToRgb(convertedColor, 0, colorData, 0, bytesPerPixel);
					pixelsA32[row][column] = (int)(alphaComponent << 24) | (colorData[0] << 16) | (colorData[1] << 8) | colorData[2];
				}
			}

		}
		internal static void PaintStripedShading(GraphicShading shading, PdfStripRenderingSurface<byte> image, PdfMatrix matrix, int alphaComponent, int bytesPerPixel)
		{
			// get the shading transformation
			PdfMatrix transformation = InitializeDictionaryMatrix(shading, matrix);

			if (transformation == null)
				return;

			PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			if (domainArray.Length < 4)
				return;

			double domainx1 = domainArray.GetElementAsNumber(0);
			double domainx2 = domainArray.GetElementAsNumber(1);
			double domainy1 = domainArray.GetElementAsNumber(2);
			double domainy2 = domainArray.GetElementAsNumber(3);

			int width = image.Width;
			int height = image.Height;
			double[] decode = new double[2];

			byte[] convertedColor;
			byte[] colorData = new byte[4];
			colorData[3] = (byte)alphaComponent;

			var pixelsA32 = image.Bitmap;
			for (int row = 0; row < height; ++row)
			{
				for (int column = 0; column < width; ++column)
				{
					double x = column;
					double y = row;

					transformation.TransformPoint(ref x, ref y);

					if (x < domainx1 || x > domainx2 || y < domainy1 || y > domainy2)
						continue;

					decode[0] = x;
					decode[1] = y;
					convertedColor = shading.CalculateColor(decode);

					shading.ColorSpace.ConvertToRgb(convertedColor, 0, colorData, 0, bytesPerPixel);
					Buffer.BlockCopy(colorData, 0, pixelsA32[row], (column * 4), 4);
				}
			}

		}

		internal static void PaintAxialShading(GraphicShading shading, PdfStripRenderingSurface<int> image, PdfMatrix matrix, int alphaComponent, int bytesPerPixel)
		{
			PdfCosArray coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coordsArray == null || coordsArray.Length < 4)
				return;

			// point 1
			double x1 = coordsArray.GetElementAsNumber(0);
			double y1 = coordsArray.GetElementAsNumber(1);
			// point 2
			double x2 = coordsArray.GetElementAsNumber(2);
			double y2 = coordsArray.GetElementAsNumber(3);

			double minClip = 0.0;
			double maxClip = 1.0;

			PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domainArray != null)
			{
				if (domainArray.Length > 1)
				{
					minClip = domainArray.GetElementAsNumber(0);
					maxClip = domainArray.GetElementAsNumber(1);
				}
			}

			int imageWidth = image.Width;
			int imageHeight = image.Height;

			double deltax = x2 - x1;
			double deltay = y2 - y1;
			double deltasquare = deltax * deltax + deltay * deltay;

			// shading step
			PdfMatrix inverseTransformation = new PdfMatrix(matrix);

			inverseTransformation.Invert();

			byte[] convertedColor;

			byte[] shadingData = new byte[ShadingDomainResolution * 4];
			double[] decode = new double[1];
			byte[] colorData = new byte[3];

			for (int current = 0; current < ShadingDomainResolution; ++current)
			{
				decode[0] = ((maxClip - minClip) * current) / 256.0 + minClip;

				convertedColor = shading.CalculateColor(decode);

				shading.ColorSpace.ConvertToRgb(convertedColor, 0, colorData, 0, bytesPerPixel);

				shadingData[(current * 4) + 3] = (byte)alphaComponent;
				shadingData[(current * 4) + 2] = colorData[0];
				shadingData[(current * 4) + 1] = colorData[1];
				shadingData[(current * 4) + 0] = colorData[2];
			}

			var pixelsA32 = image.Bitmap;
			for (int row = 0; row < imageHeight; ++row)
			{
				for (int column = 0; column < imageWidth; ++column)
				{
					double x = column;
					double y = row;
					inverseTransformation.TransformPoint(ref x, ref y);

					int offset = (int)((((x - x1) * deltax + (y - y1) * deltay)) / deltasquare * 255.0);

					if (offset < 0)
					{
						if (shading.Extend[(int)PdfAxialShadingExtendConstraint.Start] == false)
							continue;

						offset = 0;
					}
					else if (offset >= ShadingDomainResolution)
					{
						if (shading.Extend[(int)PdfAxialShadingExtendConstraint.End] == false)
							continue;

						offset = 255;
					}

					Buffer.BlockCopy(shadingData, offset * 4, pixelsA32[row], (column * 4), 4);
				}
			}
		}
		internal static void PaintAxialShading(GraphicShading shading, PdfStripRenderingSurface<byte> image, PdfMatrix matrix, int alphaComponent, int bytesPerPixel)
		{
			PdfCosArray coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coordsArray == null || coordsArray.Length < 4)
				return;

			// point 1
			double x1 = coordsArray.GetElementAsNumber(0);
			double y1 = coordsArray.GetElementAsNumber(1);
			// point 2
			double x2 = coordsArray.GetElementAsNumber(2);
			double y2 = coordsArray.GetElementAsNumber(3);

			double minClip = 0.0;
			double maxClip = 1.0;

			PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domainArray != null)
			{
				if (domainArray.Length > 1)
				{
					minClip = domainArray.GetElementAsNumber(0);
					maxClip = domainArray.GetElementAsNumber(1);
				}
			}

			int imageWidth = image.Width;
			int imageHeight = image.Height;

			double deltax = x2 - x1;
			double deltay = y2 - y1;
			double deltasquare = deltax * deltax + deltay * deltay;

			// shading step
			PdfMatrix inverseTransformation = new PdfMatrix(matrix);

			inverseTransformation.Invert();

			byte[] convertedColor;

			byte[] shadingData = new byte[ShadingDomainResolution * 4];
			double[] decode = new double[1];
			byte[] colorData = new byte[3];

			for (int current = 0; current < ShadingDomainResolution; ++current)
			{
				decode[0] = ((maxClip - minClip) * current) / 256.0 + minClip;

				convertedColor = shading.CalculateColor(decode);

				shading.ColorSpace.ConvertToRgb(convertedColor, 0, colorData, 0, bytesPerPixel);

				shadingData[(current * 4) + 3] = (byte)alphaComponent;
				shadingData[(current * 4) + 0] = colorData[0];
				shadingData[(current * 4) + 1] = colorData[1];
				shadingData[(current * 4) + 2] = colorData[2];
			}

			var pixelsA32 = image.Bitmap;
			for (int row = 0; row < imageHeight; ++row)
			{
				for (int column = 0; column < imageWidth; ++column)
				{
					double x = column;
					double y = row;
					inverseTransformation.TransformPoint(ref x, ref y);

					int offset = (int)((((x - x1) * deltax + (y - y1) * deltay)) / deltasquare * 255.0);

					if (offset < 0)
					{
						if (shading.Extend[(int)PdfAxialShadingExtendConstraint.Start] == false)
							continue;

						offset = 0;
					}
					else if (offset >= ShadingDomainResolution)
					{
						if (shading.Extend[(int)PdfAxialShadingExtendConstraint.End] == false)
							continue;

						offset = 255;
					}

					Buffer.BlockCopy(shadingData, offset * 4, pixelsA32[row], (column * 4), 4);
				}
			}
		}

		internal static void PaintRadialShading(GraphicShading shading, PdfStripRenderingSurface<int> image, PdfMatrix matrix, int alphaComponent, int bytesPerPixel)
		{
			PdfCosArray coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coordsArray == null || coordsArray.Length < 6)
				return;

			// circle 1
			double cx0 = coordsArray.GetElementAsNumber(0);
			double cy0 = coordsArray.GetElementAsNumber(1);
			double r0 = coordsArray.GetElementAsNumber(2);
			// circle 2
			double cx1 = coordsArray.GetElementAsNumber(3);
			double cy1 = coordsArray.GetElementAsNumber(4);
			double r1 = coordsArray.GetElementAsNumber(5);

			double minClip = 0.0;
			double maxClip = 1.0;

			PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domainArray != null)
			{
				if (domainArray.Length > 1)
				{
					minClip = domainArray.GetElementAsNumber(0);
					maxClip = domainArray.GetElementAsNumber(1);
				}
			}

			double dr = r1 - r0;

			double a = (cx0 - cx1) * (cx0 - cx1) + (cy0 - cy1) * (cy0 - cy1) - dr * dr;

			int imageWidth = image.Width;
			int imageHeight = image.Height;

			PdfMatrix inverseTransformation = new PdfMatrix(matrix);

			inverseTransformation.Invert();

			bool startEmbedded = false;

			if (r0 > r1)
			{
				startEmbedded = (((int)Math.Sqrt((cx0 - cx1) * (cx0 - cx1) + (cy0 - cy1) * (cy0 - cy1))) < (r0 - r1));
			}

			// generate the shading data
			byte[] convertedColor;

			byte[] shadingData = new byte[ShadingDomainResolution * 4];
			double[] decode = new double[1];
			byte[] colorData = new byte[3];

			for (int current = 0; current < ShadingDomainResolution; ++current)
			{
				decode[0] = ((maxClip - minClip) * current) / 256.0 + minClip;

				convertedColor = shading.CalculateColor(decode);

				shading.ColorSpace.ConvertToRgb(convertedColor, 0, colorData, 0, bytesPerPixel);

				shadingData[(current * 4) + 3] = (byte)alphaComponent;
				shadingData[(current * 4) + 2] = colorData[0];
				shadingData[(current * 4) + 1] = colorData[1];
				shadingData[(current * 4) + 0] = colorData[2];
			}

			var pixelsA32 = image.Bitmap;
			for (int row = 0; row < imageHeight; ++row)
			{
				for (int column = 0; column < imageWidth; ++column)
				{
					double x = column;
					double y = row;
					inverseTransformation.TransformPoint(ref x, ref y);

					// at^.t - 2t(px.dx + py.dy + r0.dr) + px^.px + py^.py - r0^.r0 = 0
					double b = -2.0 * ((x - cx0) * (cx1 - cx0) + (y - cy0) * (cy1 - cy0) + r0 * (r1 - r0));
					double c = (x - cx0) * (x - cx0) + (y - cy0) * (y - cy0) - r0 * r0;
					double t;
					if (a == 0.0)
					{
						// -2t(px.dx + py.dy + r0.dr) + px^.px + py^.py - r0^.r0 = 0
						t = -c / b;
					}
					else
					{
						double delta = b * b - 4.0 * a * c;

						if (delta < 0.0)
							continue;

						delta = Math.Sqrt(delta);

						double t1, t2;

						if (a > 0.0)
						{
							t1 = (-b - delta) / (2.0 * a);
							t2 = (-b + delta) / (2.0 * a);
						}
						else
						{
							t2 = (-b - delta) / (2.0 * a);
							t1 = (-b + delta) / (2.0 * a);
						}

						if (startEmbedded)
						{
							if (t1 < 0 && !shading.Extend[(int)PdfRadialShadingExtendConstraint.Start])
								t = t2;
							else
								t = t1;
						}
						else
						{
							if (t2 > 1.0 && !shading.Extend[(int)PdfRadialShadingExtendConstraint.End])
								t = t1;
							else
								t = t2;
						}

						if ((r0 + t * dr) < 0)
							continue;
					}

					int offset = (int)(t * 255.0);

					if (offset < 0)
					{
						if (shading.Extend[(int)PdfRadialShadingExtendConstraint.Start] == false)
							continue;

						offset = 0;
					}

					if (offset >= ShadingDomainResolution)
					{
						if (shading.Extend[(int)PdfRadialShadingExtendConstraint.End] == false)
							continue;

						offset = 255;

					}

					Buffer.BlockCopy(shadingData, offset * 4, pixelsA32[row], (column * 4), 4);
				}
			}
		}
		internal static void PaintRadialShading(GraphicShading shading, PdfStripRenderingSurface<byte> image, PdfMatrix matrix, int alphaComponent, int bytesPerPixel)
		{
			PdfCosArray coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coordsArray == null || coordsArray.Length < 6)
				return;

			// circle 1
			double cx0 = coordsArray.GetElementAsNumber(0);
			double cy0 = coordsArray.GetElementAsNumber(1);
			double r0 = coordsArray.GetElementAsNumber(2);
			// circle 2
			double cx1 = coordsArray.GetElementAsNumber(3);
			double cy1 = coordsArray.GetElementAsNumber(4);
			double r1 = coordsArray.GetElementAsNumber(5);

			double minClip = 0.0;
			double maxClip = 1.0;

			PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domainArray != null)
			{
				if (domainArray.Length > 1)
				{
					minClip = domainArray.GetElementAsNumber(0);
					maxClip = domainArray.GetElementAsNumber(1);
				}
			}

			double dr = r1 - r0;

			double a = (cx0 - cx1) * (cx0 - cx1) + (cy0 - cy1) * (cy0 - cy1) - dr * dr;

			int imageWidth = image.Width;
			int imageHeight = image.Height;

			PdfMatrix inverseTransformation = new PdfMatrix(matrix);

			inverseTransformation.Invert();

			bool startEmbedded = false;

			if (r0 > r1)
			{
				startEmbedded = (((int)Math.Sqrt((cx0 - cx1) * (cx0 - cx1) + (cy0 - cy1) * (cy0 - cy1))) < (r0 - r1));
			}

			// generate the shading data
			byte[] convertedColor;

			byte[] shadingData = new byte[ShadingDomainResolution * 4];
			double[] decode = new double[1];
			byte[] colorData = new byte[3];

			for (int current = 0; current < ShadingDomainResolution; ++current)
			{
				decode[0] = ((maxClip - minClip) * current) / 256.0 + minClip;

				convertedColor = shading.CalculateColor(decode);

				shading.ColorSpace.ConvertToRgb(convertedColor, 0, colorData, 0, bytesPerPixel);

				shadingData[(current * 4) + 3] = (byte)alphaComponent;
				shadingData[(current * 4) + 0] = colorData[0];
				shadingData[(current * 4) + 1] = colorData[1];
				shadingData[(current * 4) + 2] = colorData[2];
			}

			var pixelsA32 = image.Bitmap;
			for (int row = 0; row < imageHeight; ++row)
			{
				for (int column = 0; column < imageWidth; ++column)
				{
					double x = column;
					double y = row;
					inverseTransformation.TransformPoint(ref x, ref y);

					// at^.t - 2t(px.dx + py.dy + r0.dr) + px^.px + py^.py - r0^.r0 = 0
					double b = -2.0 * ((x - cx0) * (cx1 - cx0) + (y - cy0) * (cy1 - cy0) + r0 * (r1 - r0));
					double c = (x - cx0) * (x - cx0) + (y - cy0) * (y - cy0) - r0 * r0;
					double t;
					if (a == 0.0)
					{
						// -2t(px.dx + py.dy + r0.dr) + px^.px + py^.py - r0^.r0 = 0
						t = -c / b;
					}
					else
					{
						double delta = b * b - 4.0 * a * c;

						if (delta < 0.0)
							continue;

						delta = Math.Sqrt(delta);

						double t1, t2;

						if (a > 0.0)
						{
							t1 = (-b - delta) / (2.0 * a);
							t2 = (-b + delta) / (2.0 * a);
						}
						else
						{
							t2 = (-b - delta) / (2.0 * a);
							t1 = (-b + delta) / (2.0 * a);
						}

						if (startEmbedded)
						{
							if (t1 < 0 && !shading.Extend[(int)PdfRadialShadingExtendConstraint.Start])
								t = t2;
							else
								t = t1;
						}
						else
						{
							if (t2 > 1.0 && !shading.Extend[(int)PdfRadialShadingExtendConstraint.End])
								t = t1;
							else
								t = t2;
						}

						if ((r0 + t * dr) < 0)
							continue;
					}

					int offset = (int)(t * 255.0);

					if (offset < 0)
					{
						if (shading.Extend[(int)PdfRadialShadingExtendConstraint.Start] == false)
							continue;

						offset = 0;
					}

					if (offset >= ShadingDomainResolution)
					{
						if (shading.Extend[(int)PdfRadialShadingExtendConstraint.End] == false)
							continue;

						offset = 255;

					}

					Buffer.BlockCopy(shadingData, offset * 4, pixelsA32[row], (column * 4), 4);
				}
			}
		}

		internal static void PaintFreeFormShading(GraphicShading shading, PdfStripRenderingSurface<int> image, PdfMatrix matrix, int alphaComponent, int bytesPerPixel)
		{
			TriangleEnumerator triangles = new TriangleEnumerator();

			if (triangles.Initialize(shading) == false)
				return;

			DomainContext[] triangle = new DomainContext[3];

			for (int index = 0; index < 3; ++index)
			{
				triangle[index] = new DomainContext();
			}

			while (triangles.ExtractTriangle == false)
			{
				DomainContext vertex = new DomainContext();

				int resultOffset = triangles.AddVertex(vertex, matrix, bytesPerPixel);

				if (resultOffset == 0)
				{
					triangle[0] = vertex;

					for (int index = 1; index < 3; ++index)
					{
						int ret = triangles.AddVertex(triangle[index], matrix, bytesPerPixel);
					}
				}
				else
				{
					if (resultOffset == 1)
					{
						triangle[0] = triangle[1];
					}

					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}

				DrawContext(image, alphaComponent, triangle);
			}
		}
		internal static void PaintFreeFormShading(GraphicShading shading, PdfStripRenderingSurface<byte> image, PdfMatrix matrix, int alphaComponent, int bytesPerPixel)
		{
			TriangleEnumerator triangles = new TriangleEnumerator();

			if (triangles.Initialize(shading) == false)
				return;

			DomainContext[] triangle = new DomainContext[3];

			for (int index = 0; index < 3; ++index)
			{
				triangle[index] = new DomainContext();
			}

			while (triangles.ExtractTriangle == false)
			{
				DomainContext vertex = new DomainContext();

				int resultOffset = triangles.AddVertex(vertex, matrix, bytesPerPixel);

				if (resultOffset == 0)
				{
					triangle[0] = vertex;

					for (int index = 1; index < 3; ++index)
					{
						int ret = triangles.AddVertex(triangle[index], matrix, bytesPerPixel);
					}
				}
				else
				{
					if (resultOffset == 1)
					{
						triangle[0] = triangle[1];
					}

					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}

				DrawContext(image, alphaComponent, triangle);
			}
		}

		internal static void PaintLatticeFormShading(GraphicShading shading, PdfStripRenderingSurface<int> image, PdfMatrix matrix, int alphaComponent, int bytesPerPixel)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			if (verticesPerRow < 2)
				return;

			TriangleEnumerator triangles = new TriangleEnumerator();

			if (triangles.Initialize(shading) == false)
				return;

			DomainContext[] vertices = new DomainContext[verticesPerRow * 2];
			for (int i = 0; i < vertices.Length; ++i)
				vertices[i] = new DomainContext();

			if (triangles.BatchBuildPage(vertices, 0, verticesPerRow, matrix, bytesPerPixel) == false)
			{
				return;
			}

			int currentRow = 0;
			while (true)
			{
				int row = currentRow * verticesPerRow;
				int nextRow = (1 - currentRow) * verticesPerRow;

				if (triangles.BatchBuildPage(vertices, nextRow, verticesPerRow, matrix, bytesPerPixel) == false)
				{
					return;
				}

				DomainContext[] triangle = new DomainContext[3];

				for (int column = 1; column < verticesPerRow; ++column)
				{
					triangle[0] = vertices[row + column];
					triangle[1] = vertices[nextRow + column - 1];
					triangle[2] = vertices[row + column - 1];

					DrawContext(image, alphaComponent, triangle);

					triangle[2] = vertices[nextRow + column];

					DrawContext(image, alphaComponent, triangle);
				}

				currentRow = 1 - currentRow;
			}
		}
		internal static void PaintLatticeFormShading(GraphicShading shading, PdfStripRenderingSurface<byte> image, PdfMatrix matrix, int alphaComponent, int bytesPerPixel)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			if (verticesPerRow < 2)
				return;

			TriangleEnumerator triangles = new TriangleEnumerator();

			if (triangles.Initialize(shading) == false)
				return;

			DomainContext[] vertices = new DomainContext[verticesPerRow * 2];
			for (int i = 0; i < vertices.Length; ++i)
				vertices[i] = new DomainContext();

			if (triangles.BatchBuildPage(vertices, 0, verticesPerRow, matrix, bytesPerPixel) == false)
			{
				return;
			}

			int currentRow = 0;
			while (true)
			{
				int row = currentRow * verticesPerRow;
				int nextRow = (1 - currentRow) * verticesPerRow;

				if (triangles.BatchBuildPage(vertices, nextRow, verticesPerRow, matrix, bytesPerPixel) == false)
				{
					return;
				}

				DomainContext[] triangle = new DomainContext[3];

				for (int column = 1; column < verticesPerRow; ++column)
				{
					triangle[0] = vertices[row + column];
					triangle[1] = vertices[nextRow + column - 1];
					triangle[2] = vertices[row + column - 1];

					DrawContext(image, alphaComponent, triangle);

					triangle[2] = vertices[nextRow + column];

					DrawContext(image, alphaComponent, triangle);
				}

				currentRow = 1 - currentRow;
			}
		}

		private static void DrawContext(PdfStripRenderingSurface<int> image, int alphaComponent, DomainContext[] triangle)
		{
			// draw the triangle
			double top = triangle[0].y;
			double bottom = triangle[0].y;

			for (int index = 1; index < 3; ++index)
			{
				if (top > triangle[index].y)
				{
					top = triangle[index].y;
				}
				if (bottom < triangle[index].y)
				{
					bottom = triangle[index].y;
				}
			}

			if (top == bottom)
				return;

			int beginLine = (int)Math.Floor(top);
			int endLine = (int)Math.Ceiling(bottom);
			if (beginLine < 0) beginLine = 0;

			int maxWidth = image.Width;
			int height = image.Height;

			byte[] scanLineData = new byte[4];

			// xpoints and doints contain the intersections of the three lines with the currently scanned row
			double[] xpoints = new double[3];
			double[] rpoints = new double[3];
			double[] gpoints = new double[3];
			double[] bpoints = new double[3];

			int red = 2;
			int green = 1;
			int blue = 0;
			int alpha = 3;

			var pixelsA32 = image.Bitmap;

			scanLineData[alpha] = (byte)alphaComponent;

			if (endLine >= height)
				endLine = height - 1;

			// process each row of the image intersecting the shading area
			for (int row = beginLine; row <= endLine; ++row)
			{
				// Find the intersection of the traingle edges with the scanline and calculate the rgb values
				// at these points

				int npoints = 0;
				for (int index = 0; index < 3; ++index)
				{
					DomainContext stage1 = triangle[index];
					DomainContext stage2 = triangle[(index + 1) % 3];

					if (ClipToDomain(row, stage1.x, stage2.x, stage1.y, stage2.y, out xpoints[npoints]))
					{
						rpoints[npoints] = stage1.r + ((stage2.r - stage1.r) * (row - stage1.y)) / (stage2.y - stage1.y);
						gpoints[npoints] = stage1.g + ((stage2.g - stage1.g) * (row - stage1.y)) / (stage2.y - stage1.y);
						bpoints[npoints] = stage1.b + ((stage2.b - stage1.b) * (row - stage1.y)) / (stage2.y - stage1.y);
						++npoints;
					}
				}
				if (npoints != 2)
					continue;

				int startPix, endPix;
				int startIndex, endIndex;

				if (xpoints[0] < xpoints[1])
				{
					startPix = (int)Math.Floor(xpoints[0]);
					endPix = (int)Math.Ceiling(xpoints[1]);
					startIndex = 0;
					endIndex = 1;
				}
				else
				{
					startPix = (int)Math.Floor(xpoints[1]);
					endPix = (int)Math.Ceiling(xpoints[0]);
					startIndex = 1;
					endIndex = 0;
				}

				int currentBegin = startPix;
				if (currentBegin < 0)
					currentBegin = 0;

				int currentEnd = endPix;
				if (currentEnd > maxWidth)
					currentEnd = maxWidth;

				// generate the shading
				double deltaRed = ((rpoints[endIndex] - rpoints[startIndex]) / (endPix - startPix));
				double deltaGreen = ((gpoints[endIndex] - gpoints[startIndex]) / (endPix - startPix));
				double deltaBlue = ((bpoints[endIndex] - bpoints[startIndex]) / (endPix - startPix));
				double currentRed = rpoints[startIndex] + ((currentBegin - startPix) * deltaRed);
				double currentGreen = gpoints[startIndex] + ((currentBegin - startPix) * deltaGreen);
				double currentBlue = bpoints[startIndex] + ((currentBegin - startPix) * deltaBlue);

				for (int column = currentBegin; column < currentEnd; ++column)
				{
					currentRed += deltaRed;
					currentGreen += deltaGreen;
					currentBlue += deltaBlue;

					scanLineData[red] = (byte)(currentRed * 255 + 0.5);
					scanLineData[green] = (byte)(currentGreen * 255 + 0.5);
					scanLineData[blue] = (byte)(currentBlue * 255 + 0.5);

					Buffer.BlockCopy(scanLineData, 0, pixelsA32[row], (column * 4), 4);
				}
			}
		}
		private static void DrawContext(PdfStripRenderingSurface<byte> image, int alphaComponent, DomainContext[] triangle)
		{
			// draw the triangle
			double top = triangle[0].y;
			double bottom = triangle[0].y;

			for (int index = 1; index < 3; ++index)
			{
				if (top > triangle[index].y)
				{
					top = triangle[index].y;
				}
				if (bottom < triangle[index].y)
				{
					bottom = triangle[index].y;
				}
			}

			if (top == bottom)
				return;

			int beginLine = (int)Math.Floor(top);
			int endLine = (int)Math.Ceiling(bottom);
			if (beginLine < 0) beginLine = 0;

			int maxWidth = image.Width;
			int height = image.Height;

			byte[] scanLineData = new byte[4];

			// xpoints and doints contain the intersections of the three lines with the currently scanned row
			double[] xpoints = new double[3];
			double[] rpoints = new double[3];
			double[] gpoints = new double[3];
			double[] bpoints = new double[3];

			int red = 0;
			int green = 1;
			int blue = 2;
			int alpha = 3;

			var pixelsA32 = image.Bitmap;

			scanLineData[alpha] = (byte)alphaComponent;

			if (endLine >= height)
				endLine = height - 1;

			// process each row of the image intersecting the shading area
			for (int row = beginLine; row <= endLine; ++row)
			{
				// Find the intersection of the traingle edges with the scanline and calculate the rgb values
				// at these points

				int npoints = 0;
				for (int index = 0; index < 3; ++index)
				{
					DomainContext stage1 = triangle[index];
					DomainContext stage2 = triangle[(index + 1) % 3];

					if (ClipToDomain(row, stage1.x, stage2.x, stage1.y, stage2.y, out xpoints[npoints]))
					{
						rpoints[npoints] = stage1.r + ((stage2.r - stage1.r) * (row - stage1.y)) / (stage2.y - stage1.y);
						gpoints[npoints] = stage1.g + ((stage2.g - stage1.g) * (row - stage1.y)) / (stage2.y - stage1.y);
						bpoints[npoints] = stage1.b + ((stage2.b - stage1.b) * (row - stage1.y)) / (stage2.y - stage1.y);
						++npoints;
					}
				}
				if (npoints != 2)
					continue;

				int startPix, endPix;
				int startIndex, endIndex;

				if (xpoints[0] < xpoints[1])
				{
					startPix = (int)Math.Floor(xpoints[0]);
					endPix = (int)Math.Ceiling(xpoints[1]);
					startIndex = 0;
					endIndex = 1;
				}
				else
				{
					startPix = (int)Math.Floor(xpoints[1]);
					endPix = (int)Math.Ceiling(xpoints[0]);
					startIndex = 1;
					endIndex = 0;
				}

				int currentBegin = startPix;
				if (currentBegin < 0)
					currentBegin = 0;

				int currentEnd = endPix;
				if (currentEnd > maxWidth)
					currentEnd = maxWidth;

				// generate the shading
				double deltaRed = ((rpoints[endIndex] - rpoints[startIndex]) / (endPix - startPix));
				double deltaGreen = ((gpoints[endIndex] - gpoints[startIndex]) / (endPix - startPix));
				double deltaBlue = ((bpoints[endIndex] - bpoints[startIndex]) / (endPix - startPix));
				double currentRed = rpoints[startIndex] + ((currentBegin - startPix) * deltaRed);
				double currentGreen = gpoints[startIndex] + ((currentBegin - startPix) * deltaGreen);
				double currentBlue = bpoints[startIndex] + ((currentBegin - startPix) * deltaBlue);

				for (int column = currentBegin; column < currentEnd; ++column)
				{
					currentRed += deltaRed;
					currentGreen += deltaGreen;
					currentBlue += deltaBlue;

					scanLineData[red] = (byte)(currentRed * 255 + 0.5);
					scanLineData[green] = (byte)(currentGreen * 255 + 0.5);
					scanLineData[blue] = (byte)(currentBlue * 255 + 0.5);

					Buffer.BlockCopy(scanLineData, 0, pixelsA32[row], (column * 4), 4);
				}
			}
		}

		internal static void PaintStripedShading(GraphicShading shading, PdfRenderingSurface image, PdfMatrix matrix, int alphaComponent, int bytesPerPixel)
		{
			// get the shading transformation
			PdfMatrix transformation = InitializeDictionaryMatrix(shading, matrix);

			if (transformation == null)
				return;

			PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			if (domainArray.Length < 4)
				return;

			double domainx1 = domainArray.GetElementAsNumber(0);
			double domainx2 = domainArray.GetElementAsNumber(1);
			double domainy1 = domainArray.GetElementAsNumber(2);
			double domainy2 = domainArray.GetElementAsNumber(3);

			int width = image.Width;
			int height = image.Height;
			double[] decode = new double[2];

			byte[] convertedColor;
			byte[] colorData = new byte[4];
			colorData[3] = (byte)alphaComponent;

			PdfByteRenderingSurface image8 = image as PdfByteRenderingSurface;

			if (image8 != null)
			{
				var bitmap = image8.Bitmap;
				// fill the background with the shading
				for (int row = 0; row < height; ++row)
				{
					for (int column = 0; column < width; ++column)
					{
						double x = column;
						double y = row;

						transformation.TransformPoint(ref x, ref y);

						if (x < domainx1 || x > domainx2 || y < domainy1 || y > domainy2)
							continue;

						decode[0] = x;
						decode[1] = y;
						convertedColor = shading.CalculateColor(decode);

						shading.ColorSpace.ConvertToRgb(convertedColor, 0, colorData, 0, bytesPerPixel);
						Buffer.BlockCopy(colorData, 0, bitmap, ((row * width) + column) * 4, 4);
					}
				}

				return;
			}

			PdfIntRenderingSurface image32 = image as PdfIntRenderingSurface;

			if (image32 != null)
			{
				var bitmap = image32.Bitmap;
				// fill the background with the shading
				for (int row = 0; row < height; ++row)
				{
					for (int column = 0; column < width; ++column)
					{
						double x = column;
						double y = row;

						transformation.TransformPoint(ref x, ref y);

						if (x < domainx1 || x > domainx2 || y < domainy1 || y > domainy2)
							continue;

						decode[0] = x;
						decode[1] = y;
						convertedColor = shading.CalculateColor(decode);

						shading.ColorSpace.ConvertToRgb(convertedColor, 0, colorData, 0, bytesPerPixel);
						bitmap[(row * width) + column] = (int)(alphaComponent << 24) | (colorData[0] << 16) | (colorData[1] << 8) | colorData[2];
					}
				}

				return;
			}
		}

		internal static void PaintAxialShading(GraphicShading shading, PdfRenderingSurface image, PdfMatrix matrix, int alphaComponent, int bytesPerPixel)
		{
			PdfCosArray coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coordsArray == null || coordsArray.Length < 4)
				return;

			// point 1
			double x1 = coordsArray.GetElementAsNumber(0);
			double y1 = coordsArray.GetElementAsNumber(1);
			// point 2
			double x2 = coordsArray.GetElementAsNumber(2);
			double y2 = coordsArray.GetElementAsNumber(3);

			double minClip = 0.0;
			double maxClip = 1.0;

			PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domainArray != null)
			{
				if (domainArray.Length > 1)
				{
					minClip = domainArray.GetElementAsNumber(0);
					maxClip = domainArray.GetElementAsNumber(1);
				}
			}


			int imageWidth = image.Width;
			int imageHeight = image.Height;

			double deltax = x2 - x1;
			double deltay = y2 - y1;
			double deltasquare = deltax * deltax + deltay * deltay;

			// shading step
			PdfMatrix inverseTransformation = new PdfMatrix(matrix);

			inverseTransformation.Invert();

			Array shadingImage = null;
			int positionOffset = 0;
			int greenOffset = 0;
			int blueOffset = 0;
			int alphaOffset = 0;

			PdfIntRenderingSurface image32 = image as PdfIntRenderingSurface;

			if (image32 != null)
			{
				shadingImage = image32.Bitmap;
				alphaOffset = 3;
				positionOffset = 2;
				greenOffset = 1;
				blueOffset = 0;
			}
			else
			{
				PdfByteRenderingSurface image8 = image as PdfByteRenderingSurface;

				if (image8 != null)
				{
					positionOffset = 0;
					greenOffset = 1;
					blueOffset = 2;
					alphaOffset = 3;
					shadingImage = image8.Bitmap;
				}
			}

			if (shadingImage != null)
			{
				byte[] convertedColor;

				byte[] shadingData = new byte[ShadingDomainResolution * 4];
				double[] decode = new double[1];
				byte[] colorData = new byte[3];

				for (int current = 0; current < ShadingDomainResolution; ++current)
				{
					decode[0] = ((maxClip - minClip) * current) / 256.0 + minClip;

					convertedColor = shading.CalculateColor(decode);

					shading.ColorSpace.ConvertToRgb(convertedColor, 0, colorData, 0, bytesPerPixel);

					shadingData[(current * 4) + alphaOffset] = (byte)alphaComponent;
					shadingData[(current * 4) + positionOffset] = colorData[0];
					shadingData[(current * 4) + greenOffset] = colorData[1];
					shadingData[(current * 4) + blueOffset] = colorData[2];
				}

				for (int row = 0; row < imageHeight; ++row)
				{
					for (int column = 0; column < imageWidth; ++column)
					{
						double x = column;
						double y = row;
						inverseTransformation.TransformPoint(ref x, ref y);

						int offset = (int)((((x - x1) * deltax + (y - y1) * deltay)) / deltasquare * 255.0);

						if (offset < 0)
						{
							if (shading.Extend[(int)PdfAxialShadingExtendConstraint.Start] == false)
								continue;

							offset = 0;
						}
						else if (offset >= ShadingDomainResolution)
						{
							if (shading.Extend[(int)PdfAxialShadingExtendConstraint.End] == false)
								continue;

							offset = 255;
						}

						Buffer.BlockCopy(shadingData, offset * 4, shadingImage, (row * imageWidth + column) * 4, 4);
					}
				}
			}
		}

		internal static void PaintRadialShading(GraphicShading shading, PdfRenderingSurface image, PdfMatrix matrix, int alphaComponent, int bytesPerPixel)
		{
			PdfCosArray coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coordsArray == null || coordsArray.Length < 6)
				return;

			// circle 1
			double cx0 = coordsArray.GetElementAsNumber(0);
			double cy0 = coordsArray.GetElementAsNumber(1);
			double r0 = coordsArray.GetElementAsNumber(2);
			// circle 2
			double cx1 = coordsArray.GetElementAsNumber(3);
			double cy1 = coordsArray.GetElementAsNumber(4);
			double r1 = coordsArray.GetElementAsNumber(5);

			double minClip = 0.0;
			double maxClip = 1.0;

			PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domainArray != null)
			{
				if (domainArray.Length > 1)
				{
					minClip = domainArray.GetElementAsNumber(0);
					maxClip = domainArray.GetElementAsNumber(1);
				}
			}

			double dr = r1 - r0;

			double a = (cx0 - cx1) * (cx0 - cx1) + (cy0 - cy1) * (cy0 - cy1) - dr * dr;

			int imageWidth = image.Width;
			int imageHeight = image.Height;

			PdfMatrix inverseTransformation = new PdfMatrix(matrix);

			inverseTransformation.Invert();

			bool startEmbedded = false;

			if (r0 > r1)
			{
				startEmbedded = (((int)Math.Sqrt((cx0 - cx1) * (cx0 - cx1) + (cy0 - cy1) * (cy0 - cy1))) < (r0 - r1));
			}

			Array shadingImage = null;
			int positionOffset = 0;
			int greenOffset = 0;
			int blueOffset = 0;
			int alphaOffset = 0;

			PdfIntRenderingSurface image32 = image as PdfIntRenderingSurface;

			if (image32 != null)
			{
				shadingImage = image32.Bitmap;
				alphaOffset = 3;
				positionOffset = 2;
				greenOffset = 1;
				blueOffset = 0;
			}
			else
			{
				PdfByteRenderingSurface image8 = image as PdfByteRenderingSurface;

				if (image8 != null)
				{
					positionOffset = 0;
					greenOffset = 1;
					blueOffset = 2;
					alphaOffset = 3;
					shadingImage = image8.Bitmap;
				}
			}

			if (shadingImage != null)
			{
				// generate the shading data
				byte[] convertedColor;

				byte[] shadingData = new byte[ShadingDomainResolution * 4];
				double[] decode = new double[1];
				byte[] colorData = new byte[3];

				for (int current = 0; current < ShadingDomainResolution; ++current)
				{
					decode[0] = ((maxClip - minClip) * current) / 256.0 + minClip;

					convertedColor = shading.CalculateColor(decode);

					shading.ColorSpace.ConvertToRgb(convertedColor, 0, colorData, 0, bytesPerPixel);

					shadingData[(current * 4) + alphaOffset] = (byte)alphaComponent;
					shadingData[(current * 4) + positionOffset] = colorData[0];
					shadingData[(current * 4) + greenOffset] = colorData[1];
					shadingData[(current * 4) + blueOffset] = colorData[2];
				}

				for (int row = 0; row < imageHeight; ++row)
				{
					for (int column = 0; column < imageWidth; ++column)
					{
						double x = column;
						double y = row;
						inverseTransformation.TransformPoint(ref x, ref y);

						// at^.t - 2t(px.dx + py.dy + r0.dr) + px^.px + py^.py - r0^.r0 = 0
						double b = -2.0 * ((x - cx0) * (cx1 - cx0) + (y - cy0) * (cy1 - cy0) + r0 * (r1 - r0));
						double c = (x - cx0) * (x - cx0) + (y - cy0) * (y - cy0) - r0 * r0;

						double t;
						if (a == 0.0)
						{
							// -2t(px.dx + py.dy + r0.dr) + px^.px + py^.py - r0^.r0 = 0
							t = -c / b;
						}
						else
						{
							double delta = b * b - 4.0 * a * c;

							if (delta < 0.0)
								continue;

							delta = Math.Sqrt(delta);

							double t1, t2;

							if (a > 0.0)
							{
								t1 = (-b - delta) / (2.0 * a);
								t2 = (-b + delta) / (2.0 * a);
							}
							else
							{
								t2 = (-b - delta) / (2.0 * a);
								t1 = (-b + delta) / (2.0 * a);
							}

							if (startEmbedded)
							{
								if (t1 < 0 && !shading.Extend[(int)PdfRadialShadingExtendConstraint.Start])
									t = t2;
								else
									t = t1;
							}
							else
							{
								if (t2 > 1.0 && !shading.Extend[(int)PdfRadialShadingExtendConstraint.End])
									t = t1;
								else
									t = t2;
							}

							if ((r0 + t * dr) < 0)
								continue;
						}

						int offset = (int)(t * 255.0);

						if (offset < 0)
						{
							if (shading.Extend[(int)PdfRadialShadingExtendConstraint.Start] == false)
								continue;

							offset = 0;
						}

						if (offset >= ShadingDomainResolution)
						{
							if (shading.Extend[(int)PdfRadialShadingExtendConstraint.End] == false)
								continue;

							offset = 255;

						}

						Buffer.BlockCopy(shadingData, offset * 4, shadingImage, ((row * imageWidth) + column) * 4, 4);
					}
				}
			}
		}

		internal static void PaintFreeFormShading(GraphicShading shading, PdfRenderingSurface image, PdfMatrix matrix, int alphaComponent, int bytesPerPixel)
		{
			TriangleEnumerator triangles = new TriangleEnumerator();

			if (triangles.Initialize(shading) == false)
				return;

			DomainContext[] triangle = new DomainContext[3];

			for (int index = 0; index < 3; ++index)
			{
				triangle[index] = new DomainContext();
			}

			while (triangles.ExtractTriangle == false)
			{
				DomainContext vertex = new DomainContext();

				int resultOffset = triangles.AddVertex(vertex, matrix, bytesPerPixel);

				if (resultOffset == 0)
				{
					triangle[0] = vertex;

					for (int index = 1; index < 3; ++index)
					{
						int ret = triangles.AddVertex(triangle[index], matrix, bytesPerPixel);
					}
				}
				else
				{
					if (resultOffset == 1)
					{
						triangle[0] = triangle[1];
					}

					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}

				DrawContext(image, alphaComponent, triangle);
			}
		}

		internal static void PaintLatticeFormShading(GraphicShading shading, PdfRenderingSurface image, PdfMatrix matrix, int alphaComponent, int bytesPerPixel)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			if (verticesPerRow < 2)
				return;

			TriangleEnumerator triangles = new TriangleEnumerator();

			if (triangles.Initialize(shading) == false)
				return;

			DomainContext[] vertices = new DomainContext[verticesPerRow * 2];
			for (int i = 0; i < vertices.Length; ++i)
				vertices[i] = new DomainContext();

			if (triangles.BatchBuildPage(vertices, 0, verticesPerRow, matrix, bytesPerPixel) == false)
			{
				return;
			}

			int currentRow = 0;
			while (true)
			{
				int row = currentRow * verticesPerRow;
				int nextRow = (1 - currentRow) * verticesPerRow;

				if (triangles.BatchBuildPage(vertices, nextRow, verticesPerRow, matrix, bytesPerPixel) == false)
				{
					return;
				}

				DomainContext[] triangle = new DomainContext[3];

				for (int column = 1; column < verticesPerRow; ++column)
				{
					triangle[0] = vertices[row + column];
					triangle[1] = vertices[nextRow + column - 1];
					triangle[2] = vertices[row + column - 1];

					DrawContext(image, alphaComponent, triangle);

					triangle[2] = vertices[nextRow + column];

					DrawContext(image, alphaComponent, triangle);
				}

				currentRow = 1 - currentRow;
			}
		}

		private static void DrawContext(PdfRenderingSurface image, int alphaComponent, DomainContext[] triangle)
		{
			// draw the triangle
			double top = triangle[0].y;
			double bottom = triangle[0].y;

			for (int index = 1; index < 3; ++index)
			{
				if (top > triangle[index].y)
				{
					top = triangle[index].y;
				}
				if (bottom < triangle[index].y)
				{
					bottom = triangle[index].y;
				}
			}

			if (top == bottom)
				return;

			int beginLine = (int)Math.Floor(top);
			int endLine = (int)Math.Ceiling(bottom);
			if (beginLine < 0) beginLine = 0;

			int maxWidth = image.Width;
			int height = image.Height;

			byte[] scanLineData = new byte[4];

			// xpoints and doints contain the intersections of the three lines with the currently scanned row
			double[] xpoints = new double[3];
			double[] rpoints = new double[3];
			double[] gpoints = new double[3];
			double[] bpoints = new double[3];

			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;

			Array targetImage = null;

			PdfIntRenderingSurface image32 = image as PdfIntRenderingSurface;

			if (image32 != null)
			{
				targetImage = image32.Bitmap;
				alphaIndex = 3;
				redIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			}
			else
			{
				PdfByteRenderingSurface image8 = image as PdfByteRenderingSurface;

				if (image8 != null)
				{
					redIndex = 0;
					greenIndex = 1;
					blueIndex = 2;
					alphaIndex = 3;
					targetImage = image8.Bitmap;
				}
			}

			scanLineData[alphaIndex] = (byte)alphaComponent;

			if (endLine >= height)
				endLine = height - 1;

			// process each row of the image intersecting the shading area
			for (int row = beginLine; row <= endLine; ++row)
			{
				// Find the intersection of the traingle edges with the scanline and calculate the rgb values
				// at these points

				int npoints = 0;
				for (int index = 0; index < 3; ++index)
				{
					DomainContext stage1 = triangle[index];
					DomainContext stage2 = triangle[(index + 1) % 3];

					if (ClipToDomain(row, stage1.x, stage2.x, stage1.y, stage2.y, out xpoints[npoints]))
					{
						rpoints[npoints] = stage1.r + ((stage2.r - stage1.r) * (row - stage1.y)) / (stage2.y - stage1.y);
						gpoints[npoints] = stage1.g + ((stage2.g - stage1.g) * (row - stage1.y)) / (stage2.y - stage1.y);
						bpoints[npoints] = stage1.b + ((stage2.b - stage1.b) * (row - stage1.y)) / (stage2.y - stage1.y);
						++npoints;
					}
				}
				if (npoints != 2)
					continue;

				int startPix, endPix;
				int startIndex, endIndex;

				if (xpoints[0] < xpoints[1])
				{
					startPix = (int)Math.Floor(xpoints[0]);
					endPix = (int)Math.Ceiling(xpoints[1]);
					startIndex = 0;
					endIndex = 1;
				}
				else
				{
					startPix = (int)Math.Floor(xpoints[1]);
					endPix = (int)Math.Ceiling(xpoints[0]);
					startIndex = 1;
					endIndex = 0;
				}

				int currentBegin = startPix;
				if (currentBegin < 0)
					currentBegin = 0;

				int currentEnd = endPix;
				if (currentEnd > maxWidth)
					currentEnd = maxWidth;

				// generate the shading
				double deltaRed = ((rpoints[endIndex] - rpoints[startIndex]) / (endPix - startPix));
				double deltaGreen = ((gpoints[endIndex] - gpoints[startIndex]) / (endPix - startPix));
				double deltaBlue = ((bpoints[endIndex] - bpoints[startIndex]) / (endPix - startPix));
				double currentRed = rpoints[startIndex] + ((currentBegin - startPix) * deltaRed);
				double currentGreen = gpoints[startIndex] + ((currentBegin - startPix) * deltaGreen);
				double currentBlue = bpoints[startIndex] + ((currentBegin - startPix) * deltaBlue);

				for (int column = currentBegin; column < currentEnd; ++column)
				{
					currentRed += deltaRed;
					currentGreen += deltaGreen;
					currentBlue += deltaBlue;

					scanLineData[redIndex] = (byte)(currentRed * 255 + 0.5);
					scanLineData[greenIndex] = (byte)(currentGreen * 255 + 0.5);
					scanLineData[blueIndex] = (byte)(currentBlue * 255 + 0.5);

					Buffer.BlockCopy(scanLineData, 0, targetImage, (row * maxWidth + column) * 4, 4);
				}
			}
		}
	}
}
