#region using

using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

#endregion

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	#region class QueueAttribute

	internal class QueueAttribute
	{
		internal const int QtyShadingColors = 256;

		#region static methods

		private static PdfMatrix ResolveQueue(GraphicShading arguments, PdfMatrix objBlock)
		{
			PdfMatrix matrix = new PdfMatrix();

			PdfCosArray array = arguments.CosShading[PdfNames.Matrix] as PdfCosArray;

			if (array != null)
			{
				matrix = new PdfMatrix(array.GetElementAsNumber(0), array.GetElementAsNumber(1), array.GetElementAsNumber(2), array.GetElementAsNumber(3), array.GetElementAsNumber(4), array.GetElementAsNumber(5));
			}

			PdfMatrix workMatrix = new PdfMatrix(objBlock);

			workMatrix.Invert();

			PdfMatrix shadeMatrix = new PdfMatrix(matrix);
			shadeMatrix.Invert();

			workMatrix.Multiply(shadeMatrix, true);

			return workMatrix;
		}

		private static bool PrintPartition(int y, double x0, double y0, double x1, double y1, ref double x)
		{
			if (y0 == y1)
			{
				return false;
			}

			if (y0 < y1)
			{
				if (y < y0 || y > y1)
				{
					return false;
				}
			}
			else
			{
				if (y < y1 || y > y0)
				{
					return false;
				}
			}

			x = x0 + (x1 - x0)*(y - y0)/(y1 - y0);

			return true;
		}

		internal static void SortConnection(GraphicShading arguments, PdfStripRenderingSurface<int> surface, PdfMatrix objBlock, int alpha, int picture)
		{
			PdfMatrix workMatrix = ResolveQueue(arguments, objBlock);

			if (workMatrix == null)
			{
				return;
			}

			PdfCosArray domainArray = arguments.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			if (domainArray.Length < 4)
			{
				return;
			}

			double xmin = domainArray.GetElementAsNumber(0);
			double xmax = domainArray.GetElementAsNumber(1);
			double ymin = domainArray.GetElementAsNumber(2);
			double ymax = domainArray.GetElementAsNumber(3);

			int width = surface.Width;
			int height = surface.Height;

			double[] data = new double[2];
			double[] colorValues;
			byte[] color = new byte[4];
			color[3] = (byte)alpha;

			int[][] bitmap = surface.Bitmap;

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double x0 = x;
					double y0 = y;

					workMatrix.TransformPoint(ref x0, ref y0);

					if (x0 < xmin)
					{
						continue;
					}

					if (x0 > xmax)
					{
						continue;
					}

					if (y0 < ymin)
					{
						continue;
					}

					if (y0 > ymax)
					{
						continue;
					}

					data[0] = x0;
					data[1] = y0;

					colorValues = arguments.CalculateColor(data);

					arguments.ColorSpace.ConvertToRgb(colorValues, 0, color, 0, picture);

					bitmap[y][x] = (alpha << 24) + (color[0] << 16) + (color[1] << 8) + (color[2]);
				}
			}
		}

		internal static void SortConnection(GraphicShading arguments, PdfStripRenderingSurface<byte> surface, PdfMatrix objBlock, int alpha, int picture)
		{
			PdfMatrix workMatrix = ResolveQueue(arguments, objBlock);

			if (workMatrix == null)
			{
				return;
			}

			PdfCosArray domainArray = arguments.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			if (domainArray.Length < 4)
			{
				return;
			}

			double xmin = domainArray.GetElementAsNumber(0);
			double xmax = domainArray.GetElementAsNumber(1);
			double ymin = domainArray.GetElementAsNumber(2);
			double ymax = domainArray.GetElementAsNumber(3);

			int width = surface.Width;
			int height = surface.Height;

			double[] data = new double[2];
			double[] colorValues;
			byte[] color = new byte[4];
			color[3] = (byte)alpha;

			byte[][] bitmap = surface.Bitmap;

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double x0 = x;
					double y0 = y;

					workMatrix.TransformPoint(ref x0, ref y0);

					if (x0 < xmin)
					{
						continue;
					}

					if (x0 > xmax)
					{
						continue;
					}

					if (y0 < ymin)
					{
						continue;
					}

					if (y0 > ymax)
					{
						continue;
					}

					data[0] = x0;
					data[1] = y0;

					colorValues = arguments.CalculateColor(data);

					arguments.ColorSpace.ConvertToRgb(colorValues, 0, color, 0, picture);

					Buffer.BlockCopy(color, 0, bitmap[y], x*4, 4);

				}
			}
		}

		internal static void AllocateAssistant(GraphicShading arguments, PdfStripRenderingSurface<int> surface, PdfMatrix objBlock, int alpha, int picture)
		{
			PdfCosArray coordsArray = arguments.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coordsArray == null || coordsArray.Length < 4)
			{
				return;
			}

			double x0 = coordsArray.GetElementAsNumber(0);
			double y0 = coordsArray.GetElementAsNumber(1);
			double x1 = coordsArray.GetElementAsNumber(2);
			double y1 = coordsArray.GetElementAsNumber(3);

			double t0 = 0d;
			double t1 = 1d;

			PdfCosArray domainArray = arguments.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domainArray != null)
			{
				if (domainArray.Length > 1)
				{
					t0 = domainArray.GetElementAsNumber(0);
					t1 = domainArray.GetElementAsNumber(1);
				}
			}

			int width = surface.Width;
			int height = surface.Height;

			double dx = x1 - x0;
			double dy = y1 - y0;
			double d = dx*dx + dy*dy;

			PdfMatrix reverseMatrix = new PdfMatrix(objBlock);

			reverseMatrix.Invert();

			int[][] bitmap = surface.Bitmap;

			double[] t = new double[1];

			double[] colorValues;

			byte[] shadingColors = new byte[1024];

			byte[] rgbColor = new byte[3];

			int qtyShadingColors = 256;

			const int shift3 = 3;
			const int shift2 = 2;
			const int shift1 = 1;
			const int shift0 = 0;

			for (int i = 0; i < qtyShadingColors; i++)
			{
				t[0] = (t1 - t0)*i/qtyShadingColors + t0;

				colorValues = arguments.CalculateColor(t);

				arguments.ColorSpace.ConvertToRgb(colorValues, 0, rgbColor, 0, picture);

				shadingColors[4*i + shift3] = (byte)alpha;
				shadingColors[4*i + shift2] = rgbColor[0];
				shadingColors[4*i + shift1] = rgbColor[1];
				shadingColors[4*i + shift0] = rgbColor[2];
			}

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double x2 = x;
					double y2 = y;

					reverseMatrix.TransformPoint(ref x2, ref y2);

					int i = (int)(((x2 - x0)*dx + (y2 - y0)*dy)/d*255);
					if (i < 0)
					{
						if (!arguments.Extend[0])
						{
							continue;
						}
						i = 0;
					}
					else if (i >= qtyShadingColors)
					{
						if (!arguments.Extend[1])
						{
							continue;
						}
						i = 255;
					}
					Buffer.BlockCopy(shadingColors, i*4, bitmap[y], x*4, 4);
				}
			}
		}

		internal static void AllocateAssistant(GraphicShading arguments, PdfStripRenderingSurface<byte> surface, PdfMatrix objBlock, int alpha, int picture)
		{
			PdfCosArray coordsArray = arguments.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coordsArray == null || coordsArray.Length < 4)
			{
				return;
			}

			double x0 = coordsArray.GetElementAsNumber(0);
			double y0 = coordsArray.GetElementAsNumber(1);
			double x1 = coordsArray.GetElementAsNumber(2);
			double y1 = coordsArray.GetElementAsNumber(3);

			double t0 = 0d;
			double t1 = 1d;

			PdfCosArray domainArray = arguments.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domainArray != null)
			{
				if (domainArray.Length > 1)
				{
					t0 = domainArray.GetElementAsNumber(0);
					t1 = domainArray.GetElementAsNumber(1);
				}
			}

			int width = surface.Width;
			int height = surface.Height;

			double dx = x1 - x0;
			double dy = y1 - y0;
			double d = dx*dx + dy*dy;

			PdfMatrix reverseMatrix = new PdfMatrix(objBlock);

			reverseMatrix.Invert();

			const int shift0 = 0;
			const int shift1 = 1;
			const int shift2 = 2;
			const int shift3 = 3;

			byte[][] bitmap = surface.Bitmap;

			double[] t = new double[1];

			double[] colorValues;

			byte[] shadingColors = new byte[1024];

			byte[] rgbColor = new byte[3];

			int qtyShadingColors = 256;

			for (int i = 0; i < qtyShadingColors; i++)
			{
				t[0] = (t1 - t0)*i/qtyShadingColors + t0;

				colorValues = arguments.CalculateColor(t);

				arguments.ColorSpace.ConvertToRgb(colorValues, 0, rgbColor, 0, picture);

				shadingColors[4*i + shift3] = (byte)alpha;
				shadingColors[4*i + shift0] = rgbColor[0];
				shadingColors[4*i + shift1] = rgbColor[1];
				shadingColors[4*i + shift2] = rgbColor[2];
			}

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double x2 = x;
					double y2 = y;

					reverseMatrix.TransformPoint(ref x2, ref y2);

					int i = (int)(((x2 - x0)*dx + (y2 - y0)*dy)/d*255);
					if (i < 0)
					{
						if (!arguments.Extend[0])
						{
							continue;
						}
						i = 0;
					}
					else if (i >= qtyShadingColors)
					{
						if (!arguments.Extend[1])
						{
							continue;
						}
						i = 255;
					}

					Buffer.BlockCopy(shadingColors, i*4, bitmap[y], x*4, 4);
				}
			}
		}

		internal static void PublishXmlFile(GraphicShading arguments, PdfStripRenderingSurface<int> surface, PdfMatrix objBlock, int alpha, int picture)
		{
			PdfCosArray coordsArray = arguments.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coordsArray == null || coordsArray.Length < 6)
			{
				return;
			}

			double x0 = coordsArray.GetElementAsNumber(0);
			double y0 = coordsArray.GetElementAsNumber(1);
			double r0 = coordsArray.GetElementAsNumber(2);
			double x1 = coordsArray.GetElementAsNumber(3);
			double y1 = coordsArray.GetElementAsNumber(4);
			double r1 = coordsArray.GetElementAsNumber(5);

			double t0 = 0d;
			double t1 = 1d;

			PdfCosArray domainArray = arguments.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domainArray != null)
			{
				if (domainArray.Length > 1)
				{
					t0 = domainArray.GetElementAsNumber(0);
					t1 = domainArray.GetElementAsNumber(1);
				}
			}

			double dr = r1 - r0;
			double a = (x0 - x1)*(x0 - x1) + (y0 - y1)*(y0 - y1) - (r0 - r1)*(r0 - r1);

			int width = surface.Width;
			int height = surface.Height;

			PdfMatrix reverseMatrix = new PdfMatrix(objBlock);

			reverseMatrix.Invert();

			bool flag = false;

			if (r0 > r1)
			{
				if (((int)Math.Sqrt((x0 - x1)*(x0 - x1) + (y0 - y1)*(y0 - y1))) < r0 - r1)
				{
					flag = true;
				}
			}

			const int shift2 = 2;
			const int shift1 = 1;
			const int shift0 = 0;
			const int shift3 = 3;

			int[][] bitmap = surface.Bitmap;

			double[] t = new double[1];

			double[] colorValues;

			byte[] shadingColors = new byte[1024];

			byte[] rgbColor = new byte[3];

			int qtyShadingColors = 256;

			for (int i = 0; i < qtyShadingColors; i++)
			{
				t[0] = (t1 - t0)*i/qtyShadingColors + t0;

				colorValues = arguments.CalculateColor(t);

				arguments.ColorSpace.ConvertToRgb(colorValues, 0, rgbColor, 0, picture);

				shadingColors[4*i + shift3] = (byte)alpha;
				shadingColors[4*i + shift2] = rgbColor[0];
				shadingColors[4*i + shift1] = rgbColor[1];
				shadingColors[4*i + shift0] = rgbColor[2];
			}

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double x2 = x;
					double y2 = y;
					reverseMatrix.TransformPoint(ref x2, ref y2);

					double b = -2*((x2 - x0)*(x1 - x0) + (y2 - y0)*(y1 - y0) + r0*dr);
					double c = (x2 - x0)*(x2 - x0) + (y2 - y0)*(y2 - y0) - r0*r0;

					double s;

					if (a != 0)
					{
						double det = b*b - 4*a*c;
						if (det < 0)
						{
							continue;
						}
						double sqrt_val = Math.Sqrt(det);
						double s0, s1;
						if (a > 0)
						{
							s0 = (-b - sqrt_val)/(2*a);
							s1 = (-b + sqrt_val)/(2*a);
						}
						else
						{
							s1 = (-b - sqrt_val)/(2*a);
							s0 = (-b + sqrt_val)/(2*a);
						}

						if (flag)
						{
							if (s0 < 0 && !arguments.Extend[0])
							{
								s = s1;
							}
							else
							{
								s = s0;
							}
						}
						else
						{
							if (s1 > 1 && !arguments.Extend[1])
							{
								s = s0;
							}
							else
							{
								s = s1;
							}
						}

						if (r0 + s*dr < 0)
						{
							continue;
						}
					}
					else
					{
						s = -c/b;
					}

					int ti = (int)(s*255);

					if (ti < 0)
					{
						if (!arguments.Extend[0])
						{
							continue;
						}
						ti = 0;
					}
					if (ti >= qtyShadingColors)
					{
						if (!arguments.Extend[1])
						{
							continue;
						}
						ti = 255;
					}

					Buffer.BlockCopy(shadingColors, ti*4, bitmap[y], x*4, 4);
				}
			}
		}

		internal static void PublishXmlFile(GraphicShading arguments, PdfStripRenderingSurface<byte> surface, PdfMatrix objBlock, int alpha, int picture)
		{
			PdfCosArray coordsArray = arguments.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coordsArray == null || coordsArray.Length < 6)
			{
				return;
			}

			double x0 = coordsArray.GetElementAsNumber(0);
			double y0 = coordsArray.GetElementAsNumber(1);
			double r0 = coordsArray.GetElementAsNumber(2);
			double x1 = coordsArray.GetElementAsNumber(3);
			double y1 = coordsArray.GetElementAsNumber(4);
			double r1 = coordsArray.GetElementAsNumber(5);

			double t0 = 0d;
			double t1 = 1d;

			PdfCosArray domainArray = arguments.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domainArray != null)
			{
				if (domainArray.Length > 1)
				{
					t0 = domainArray.GetElementAsNumber(0);
					t1 = domainArray.GetElementAsNumber(1);
				}
			}

			double dr = r1 - r0;
			double a = (x0 - x1)*(x0 - x1) + (y0 - y1)*(y0 - y1) - (r0 - r1)*(r0 - r1);

			int width = surface.Width;
			int height = surface.Height;

			PdfMatrix reverseMatrix = new PdfMatrix(objBlock);

			reverseMatrix.Invert();

			bool flag = false;

			if (r0 > r1)
			{
				if (((int)Math.Sqrt((x0 - x1)*(x0 - x1) + (y0 - y1)*(y0 - y1))) < r0 - r1)
				{
					flag = true;
				}
			}

			const int shift0 = 0;
			const int shift1 = 1;
			const int shift2 = 2;
			const int shift3 = 3;

			byte[][] bitmap = surface.Bitmap;

			double[] t = new double[1];

			double[] colorValues;

			byte[] shadingColors = new byte[1024];

			byte[] rgbColor = new byte[3];

			int qtyShadingColors = 256;

			for (int i = 0; i < qtyShadingColors; i++)
			{
				t[0] = (t1 - t0)*i/qtyShadingColors + t0;

				colorValues = arguments.CalculateColor(t);

				arguments.ColorSpace.ConvertToRgb(colorValues, 0, rgbColor, 0, picture);

				shadingColors[4*i + shift3] = (byte)alpha;
				shadingColors[4*i + shift0] = rgbColor[0];
				shadingColors[4*i + shift1] = rgbColor[1];
				shadingColors[4*i + shift2] = rgbColor[2];
			}

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double x2 = x;
					double y2 = y;
					reverseMatrix.TransformPoint(ref x2, ref y2);

					double b = -2*((x2 - x0)*(x1 - x0) + (y2 - y0)*(y1 - y0) + r0*dr);
					double c = (x2 - x0)*(x2 - x0) + (y2 - y0)*(y2 - y0) - r0*r0;

					double s;

					if (a != 0)
					{
						double det = b*b - 4*a*c;
						if (det < 0)
						{
							continue;
						}
						double sqrt_val = Math.Sqrt(det);
						double s0, s1;
						if (a > 0)
						{
							s0 = (-b - sqrt_val)/(2*a);
							s1 = (-b + sqrt_val)/(2*a);
						}
						else
						{
							s1 = (-b - sqrt_val)/(2*a);
							s0 = (-b + sqrt_val)/(2*a);
						}

						if (flag)
						{
							if (s0 < 0 && !arguments.Extend[0])
							{
								s = s1;
							}
							else
							{
								s = s0;
							}
						}
						else
						{
							if (s1 > 1 && !arguments.Extend[1])
							{
								s = s0;
							}
							else
							{
								s = s1;
							}
						}

						if (r0 + s*dr < 0)
						{
							continue;
						}
					}
					else
					{
						s = -c/b;
					}

					int ti = (int)(s*255);

					if (ti < 0)
					{
						if (!arguments.Extend[0])
						{
							continue;
						}
						ti = 0;
					}
					if (ti >= qtyShadingColors)
					{
						if (!arguments.Extend[1])
						{
							continue;
						}
						ti = 255;
					}

					Buffer.BlockCopy(shadingColors, ti*4, bitmap[y], x*4, 4);
				}
			}
		}

		internal static void OpenBitmap(GraphicShading arguments, PdfStripRenderingSurface<int> surface, PdfMatrix objBlock, int alpha, int picture)
		{
			DeploymentDictionary ddict = new DeploymentDictionary();

			if (!ddict.CheckDrive(arguments))
			{
				return;
			}

			ProcessEventArgs[] array = {new ProcessEventArgs(), new ProcessEventArgs(), new ProcessEventArgs()};

			while (!ddict.UpdateBookmark)
			{
				ProcessEventArgs task = new ProcessEventArgs();
				int v = ddict.HideServer(task, objBlock, picture);
				if (v == 0)
				{
					array[0] = task;
					for (int j = 1; j < 3; j++)
					{
						ddict.HideServer(array[j], objBlock, picture);
					}
				}
				else
				{
					if (v == 1)
					{
						array[0] = array[1];
					}
					array[1] = array[2];
					array[2] = task;
				}

				CopyMethod(surface, alpha, array);
			}
		}

		internal static void OpenBitmap(GraphicShading arguments, PdfStripRenderingSurface<byte> surface, PdfMatrix objBlock, int alpha, int picture)
		{
			DeploymentDictionary ddict = new DeploymentDictionary();

			if (!ddict.CheckDrive(arguments))
			{
				return;
			}

			ProcessEventArgs[] array = {new ProcessEventArgs(), new ProcessEventArgs(), new ProcessEventArgs()};

			while (!ddict.UpdateBookmark)
			{
				ProcessEventArgs task = new ProcessEventArgs();
				int v = ddict.HideServer(task, objBlock, picture);
				if (v == 0)
				{
					array[0] = task;
					for (int j = 1; j < 3; j++)
					{
						ddict.HideServer(array[j], objBlock, picture);
					}
				}
				else
				{
					if (v == 1)
					{
						array[0] = array[1];
					}
					array[1] = array[2];
					array[2] = task;
				}

				CopyMethod(surface, alpha, array);
			}
		}

		internal static void GeneratePage(GraphicShading arguments, PdfStripRenderingSurface<int> surface, PdfMatrix objBlock, int alpha, int picture)
		{
			double verticesPerRow = arguments.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			if (!(verticesPerRow >= 2) || verticesPerRow > int.MaxValue/2)
			{
				return;
			}

			int numPerRow = (int)verticesPerRow;

			DeploymentDictionary ddict = new DeploymentDictionary();

			if (!ddict.CheckDrive(arguments))
			{
				return;
			}

			ProcessEventArgs[] inf = new ProcessEventArgs[numPerRow*2];

			for (int i = 0; i < inf.Length; i++)
			{
				inf[i] = new ProcessEventArgs();
			}

			if (!ddict.FreeBookmark(inf, 0, numPerRow, objBlock, picture))
			{
				return;
			}

			int tempColor = 0;

			while (true)
			{
				int src1 = tempColor*numPerRow;
				int src0 = (1 - tempColor)*numPerRow;
				if (!ddict.FreeBookmark(inf, src0, numPerRow, objBlock, picture))
				{
					return;
				}

				ProcessEventArgs[] array = new ProcessEventArgs[3];

				for (int i = 1; i < numPerRow; i++)
				{
					array[0] = inf[src1 + i];
					array[1] = inf[src0 + i - 1];
					array[2] = inf[src1 + i - 1];
					CopyMethod(surface, alpha, array);
					array[2] = inf[src0 + i];
					CopyMethod(surface, alpha, array);
				}

				tempColor = 1 - tempColor;
			}
		}

		internal static void GeneratePage(GraphicShading arguments, PdfStripRenderingSurface<byte> surface, PdfMatrix objBlock, int alpha, int picture)
		{
			double verticesPerRow = arguments.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			if (!(verticesPerRow >= 2) || verticesPerRow > int.MaxValue/2)
			{
				return;
			}

			int numPerRow = (int)verticesPerRow;

			DeploymentDictionary ddict = new DeploymentDictionary();

			if (!ddict.CheckDrive(arguments))
			{
				return;
			}

			ProcessEventArgs[] inf = new ProcessEventArgs[numPerRow*2];

			for (int i = 0; i < inf.Length; i++)
			{
				inf[i] = new ProcessEventArgs();
			}

			if (!ddict.FreeBookmark(inf, 0, numPerRow, objBlock, picture))
			{
				return;
			}

			int tempColor = 0;

			while (true)
			{
				int src1 = tempColor*numPerRow;
				int src0 = (1 - tempColor)*numPerRow;
				if (!ddict.FreeBookmark(inf, src0, numPerRow, objBlock, picture))
				{
					return;
				}

				ProcessEventArgs[] array = new ProcessEventArgs[3];

				for (int i = 1; i < numPerRow; i++)
				{
					array[0] = inf[src1 + i];
					array[1] = inf[src0 + i - 1];
					array[2] = inf[src1 + i - 1];
					CopyMethod(surface, alpha, array);
					array[2] = inf[src0 + i];
					CopyMethod(surface, alpha, array);
				}

				tempColor = 1 - tempColor;
			}
		}


		private static void CopyMethod(PdfStripRenderingSurface<int> l, int alpha, ProcessEventArgs[] inf)
		{
			double t0 = inf[0].t;
			double t1 = inf[0].t;
			for (int i = 1; i < 3; i++)
			{
				if (t0 > inf[i].t)
				{
					t0 = inf[i].t;
				}
				if (t1 < inf[i].t)
				{
					t1 = inf[i].t;
				}
			}

			if (t0 == t1)
			{
				return;
			}

			int ymin = (int)Math.Floor(t0);
			int ymax = (int)Math.Ceiling(t1);

			if (ymin < 0)
			{
				ymin = 0;
			}

			int width = l.Width;
			int height = l.Height;

			byte[] color = new byte[4];

			const int shift3 = 3;
			const int shift2 = 2;
			const int shift1 = 1;
			const int shift0 = 0;

			color[shift3] = (byte)alpha;

			int[][] surface = l.Bitmap;

			if (ymax >= height)
			{
				ymax = height - 1;
			}

			double[] xx = new double[3];
			double[] cr = new double[3];
			double[] cg = new double[3];
			double[] cb = new double[3];

			for (int y = ymin; y <= ymax; y++)
			{
				int temp = 0;
				for (int i = 0; i < 3; i++)
				{
					ProcessEventArgs task0 = inf[i];
					ProcessEventArgs task1 = inf[(i + 1)%3];
					if (PrintPartition(y, task0.x, task0.t, task1.x, task1.t, ref xx[temp]))
					{
						cr[temp] = task0.a + (task1.a - task0.a)*(y - task0.t)/(task1.t - task0.t);
						cg[temp] = task0.b + (task1.b - task0.b)*(y - task0.t)/(task1.t - task0.t);
						cb[temp] = task0.c + (task1.c - task0.c)*(y - task0.t)/(task1.t - task0.t);

						temp++;
					}
				}

				if (temp != 2)
				{
					continue;
				}
				int a;
				int b;
				int a0;
				int b0;
				if (xx[0] < xx[1])
				{
					a = (int)Math.Floor(xx[0]);
					b = (int)Math.Ceiling(xx[1]);

					a0 = 0;
					b0 = 1;
				}
				else
				{
					a = (int)Math.Floor(xx[1]);
					b = (int)Math.Ceiling(xx[0]);

					a0 = 1;
					b0 = 0;
				}

				int xmin = a;
				int xmax = b;
				if (xmin < 0)
				{
					xmin = 0;
				}
				if (xmax > width)
				{
					xmax = width;
				}

				double dr = (cr[b0] - cr[a0])/(b - a);
				double dg = (cg[b0] - cg[a0])/(b - a);
				double db = (cb[b0] - cb[a0])/(b - a);

				double cdr = cr[a0] + (xmin - a)*dr;
				double cdg = cg[a0] + (xmin - a)*dg;
				double cdb = cb[a0] + (xmin - a)*db;

				for (int x = xmin; x < xmax; x++)
				{
					cdr += dr;
					cdg += dg;
					cdb += db;
					color[shift2] = (byte)(cdr*255.0 + 0.5);
					color[shift1] = (byte)(cdg*255.0 + 0.5);
					color[shift0] = (byte)(cdb*255.0 + 0.5);
					Buffer.BlockCopy(color, 0, surface[y], x*4, 4);
				}
			}
		}

		private static void CopyMethod(PdfStripRenderingSurface<byte> l, int alpha, ProcessEventArgs[] inf)
		{
			double t0 = inf[0].t;
			double t1 = inf[0].t;
			for (int i = 1; i < 3; i++)
			{
				if (t0 > inf[i].t)
				{
					t0 = inf[i].t;
				}
				if (t1 < inf[i].t)
				{
					t1 = inf[i].t;
				}
			}

			if (t0 == t1)
			{
				return;
			}

			int ymin = (int)Math.Floor(t0);
			int ymax = (int)Math.Ceiling(t1);

			if (ymin < 0)
			{
				ymin = 0;
			}

			int width = l.Width;
			int height = l.Height;

			byte[] color = new byte[4];

			const int shift0 = 0;
			const int shift1 = 1;
			const int shift2 = 2;
			const int shift3 = 3;

			color[shift3] = (byte)alpha;

			byte[][] surface = l.Bitmap;

			if (ymax >= height)
			{
				ymax = height - 1;
			}

			double[] xx = new double[3];
			double[] cr = new double[3];
			double[] cg = new double[3];
			double[] cb = new double[3];

			for (int y = ymin; y <= ymax; y++)
			{
				int temp = 0;
				for (int i = 0; i < 3; i++)
				{
					ProcessEventArgs task0 = inf[i];
					ProcessEventArgs task1 = inf[(i + 1)%3];
					if (PrintPartition(y, task0.x, task0.t, task1.x, task1.t, ref xx[temp]))
					{
						cr[temp] = task0.a + (task1.a - task0.a)*(y - task0.t)/(task1.t - task0.t);
						cg[temp] = task0.b + (task1.b - task0.b)*(y - task0.t)/(task1.t - task0.t);
						cb[temp] = task0.c + (task1.c - task0.c)*(y - task0.t)/(task1.t - task0.t);

						temp++;
					}
				}

				if (temp != 2)
				{
					continue;
				}
				int a;
				int b;
				int a0;
				int b0;
				if (xx[0] < xx[1])
				{
					a = (int)Math.Floor(xx[0]);
					b = (int)Math.Ceiling(xx[1]);

					a0 = 0;
					b0 = 1;
				}
				else
				{
					a = (int)Math.Floor(xx[1]);
					b = (int)Math.Ceiling(xx[0]);

					a0 = 1;
					b0 = 0;
				}

				int xmin = a;
				int xmax = b;
				if (xmin < 0)
				{
					xmin = 0;
				}
				if (xmax > width)
				{
					xmax = width;
				}

				double dr = (cr[b0] - cr[a0])/(b - a);
				double dg = (cg[b0] - cg[a0])/(b - a);
				double db = (cb[b0] - cb[a0])/(b - a);

				double cdr = cr[a0] + (xmin - a)*dr;
				double cdg = cg[a0] + (xmin - a)*dg;
				double cdb = cb[a0] + (xmin - a)*db;

				for (int x = xmin; x < xmax; x++)
				{
					cdr += dr;
					cdg += dg;
					cdb += db;
					color[shift0] = (byte)(cdr*255.0 + 0.5);
					color[shift1] = (byte)(cdg*255.0 + 0.5);
					color[shift2] = (byte)(cdb*255.0 + 0.5);
					Buffer.BlockCopy(color, 0, surface[y], x*4, 4);
				}
			}
		}

		#endregion

		#region static methods

		internal static void SortConnection(GraphicShading arguments, PdfRenderingSurface surface, PdfMatrix objBlock, int alpha, int picture)
		{
			PdfMatrix workMatrix = ResolveQueue(arguments, objBlock);

			if (workMatrix == null)
			{
				return;
			}

			PdfCosArray domainArray = arguments.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			if (domainArray.Length < 4)
			{
				return;
			}

			double xmin = domainArray.GetElementAsNumber(0);
			double xmax = domainArray.GetElementAsNumber(1);
			double ymin = domainArray.GetElementAsNumber(2);
			double ymax = domainArray.GetElementAsNumber(3);

			int width = surface.Width;
			int height = surface.Height;

			double[] data = new double[2];
			double[] colorValues;
			byte[] color = new byte[4];
			color[3] = (byte)alpha;

			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;

			if (intSurface != null)
			{
				int[] bitmap = intSurface.Bitmap;

				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						double x0 = x;
						double y0 = y;

						workMatrix.TransformPoint(ref x0, ref y0);

						if (x0 < xmin)
						{
							continue;
						}

						if (x0 > xmax)
						{
							continue;
						}

						if (y0 < ymin)
						{
							continue;
						}

						if (y0 > ymax)
						{
							continue;
						}

						data[0] = x0;
						data[1] = y0;

						colorValues = arguments.CalculateColor(data);

						arguments.ColorSpace.ConvertToRgb(colorValues, 0, color, 0, picture);

						bitmap[y*width + x] = (alpha << 24) + (color[0] << 16) + (color[1] << 8) + (color[2]);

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
						double x0 = x;
						double y0 = y;

						workMatrix.TransformPoint(ref x0, ref y0);

						if (x0 < xmin)
						{
							continue;
						}

						if (x0 > xmax)
						{
							continue;
						}

						if (y0 < ymin)
						{
							continue;
						}

						if (y0 > ymax)
						{
							continue;
						}

						data[0] = x0;
						data[1] = y0;

						colorValues = arguments.CalculateColor(data);

						arguments.ColorSpace.ConvertToRgb(colorValues, 0, color, 0, picture);

						Buffer.BlockCopy(color, 0, bitmap, (y*width + x)*4, 4);
					}
				}
			}
		}

		internal static void AllocateAssistant(GraphicShading arguments, PdfRenderingSurface surface, PdfMatrix objBlock, int alpha, int picture)
		{
			PdfCosArray coordsArray = arguments.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coordsArray == null || coordsArray.Length < 4)
			{
				return;
			}

			double x0 = coordsArray.GetElementAsNumber(0);
			double y0 = coordsArray.GetElementAsNumber(1);
			double x1 = coordsArray.GetElementAsNumber(2);
			double y1 = coordsArray.GetElementAsNumber(3);

			double t0 = 0d;
			double t1 = 1d;

			PdfCosArray domainArray = arguments.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domainArray != null)
			{
				if (domainArray.Length > 1)
				{
					t0 = domainArray.GetElementAsNumber(0);
					t1 = domainArray.GetElementAsNumber(1);
				}
			}

			int width = surface.Width;
			int height = surface.Height;

			double dx = x1 - x0;
			double dy = y1 - y0;
			double d = dx*dx + dy*dy;

			PdfMatrix reverseMatrix = new PdfMatrix(objBlock);

			reverseMatrix.Invert();

			Array bitmap = null;

			int shift0 = 0;
			int shift1 = 0;
			int shift2 = 0;
			int shift3 = 0;

			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			if (intSurface != null)
			{
				bitmap = intSurface.Bitmap;
				shift3 = 3;
				shift0 = 2;
				shift1 = 1;
				shift2 = 0;
			}
			else
			{
				PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
				if (byteSurface != null)
				{
					shift0 = 0;
					shift1 = 1;
					shift2 = 2;
					shift3 = 3;
					bitmap = byteSurface.Bitmap;
				}
			}

			if (bitmap != null)
			{
				double[] t = new double[1];

				double[] colorValues;

				byte[] shadingColors = new byte[1024];

				byte[] rgbColor = new byte[3];

				int qtyShadingColors = 256;

				for (int i = 0; i < qtyShadingColors; i++)
				{
					t[0] = (t1 - t0)*i/qtyShadingColors + t0;

					colorValues = arguments.CalculateColor(t);

					arguments.ColorSpace.ConvertToRgb(colorValues, 0, rgbColor, 0, picture);

					shadingColors[4*i + shift3] = (byte)alpha;
					shadingColors[4*i + shift0] = rgbColor[0];
					shadingColors[4*i + shift1] = rgbColor[1];
					shadingColors[4*i + shift2] = rgbColor[2];
				}

				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						double x2 = x;
						double y2 = y;

						reverseMatrix.TransformPoint(ref x2, ref y2);

						int i = (int)(((x2 - x0)*dx + (y2 - y0)*dy)/d*255);
						if (i < 0)
						{
							if (!arguments.Extend[0])
							{
								continue;
							}
							i = 0;
						}
						else if (i >= qtyShadingColors)
						{
							if (!arguments.Extend[1])
							{
								continue;
							}
							i = 255;
						}

						Buffer.BlockCopy(shadingColors, i*4, bitmap, (y*width + x)*4, 4);
					}
				}
			}
		}

		internal static void PublishXmlFile(GraphicShading arguments, PdfRenderingSurface surface, PdfMatrix objBlock, int alpha, int picture)
		{
			PdfCosArray coordsArray = arguments.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coordsArray == null || coordsArray.Length < 6)
			{
				return;
			}

			double x0 = coordsArray.GetElementAsNumber(0);
			double y0 = coordsArray.GetElementAsNumber(1);
			double r0 = coordsArray.GetElementAsNumber(2);
			double x1 = coordsArray.GetElementAsNumber(3);
			double y1 = coordsArray.GetElementAsNumber(4);
			double r1 = coordsArray.GetElementAsNumber(5);

			double t0 = 0d;
			double t1 = 1d;

			PdfCosArray domainArray = arguments.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domainArray != null)
			{
				if (domainArray.Length > 1)
				{
					t0 = domainArray.GetElementAsNumber(0);
					t1 = domainArray.GetElementAsNumber(1);
				}
			}

			double dr = r1 - r0;
			double a = (x0 - x1)*(x0 - x1) + (y0 - y1)*(y0 - y1) - (r0 - r1)*(r0 - r1);

			int width = surface.Width;
			int height = surface.Height;

			PdfMatrix reverseMatrix = new PdfMatrix(objBlock);

			reverseMatrix.Invert();

			bool flag = false;

			if (r0 > r1)
			{
				if (((int)Math.Sqrt((x0 - x1)*(x0 - x1) + (y0 - y1)*(y0 - y1))) < r0 - r1)
				{
					flag = true;
				}
			}

			Array bitmap = null;

			int shift0 = 0;
			int shift1 = 0;
			int shift2 = 0;
			int shift3 = 0;

			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;

			if (intSurface != null)
			{
				bitmap = intSurface.Bitmap;
				shift3 = 3;
				shift0 = 2;
				shift1 = 1;
				shift2 = 0;
			}
			else
			{
				PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
				if (byteSurface != null)
				{
					shift0 = 0;
					shift1 = 1;
					shift2 = 2;
					shift3 = 3;
					bitmap = byteSurface.Bitmap;
				}
			}

			if (bitmap != null)
			{
				double[] t = new double[1];

				double[] colorValues;

				byte[] shadingColors = new byte[1024];

				byte[] rgbColor = new byte[3];

				int qtyShadingColors = 256;

				for (int i = 0; i < qtyShadingColors; i++)
				{
					t[0] = (t1 - t0)*i/qtyShadingColors + t0;

					colorValues = arguments.CalculateColor(t);

					arguments.ColorSpace.ConvertToRgb(colorValues, 0, rgbColor, 0, picture);

					shadingColors[4*i + shift3] = (byte)alpha;
					shadingColors[4*i + shift0] = rgbColor[0];
					shadingColors[4*i + shift1] = rgbColor[1];
					shadingColors[4*i + shift2] = rgbColor[2];
				}

				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						double x2 = x;
						double y2 = y;
						reverseMatrix.TransformPoint(ref x2, ref y2);

						double b = -2*((x2 - x0)*(x1 - x0) + (y2 - y0)*(y1 - y0) + r0*dr);
						double c = (x2 - x0)*(x2 - x0) + (y2 - y0)*(y2 - y0) - r0*r0;

						double s;

						if (a != 0)
						{
							double det = b*b - 4*a*c;
							if (det < 0)
							{
								continue;
							}
							double sqrt_val = Math.Sqrt(det);
							double s0, s1;
							if (a > 0)
							{
								s0 = (-b - sqrt_val)/(2*a);
								s1 = (-b + sqrt_val)/(2*a);
							}
							else
							{
								s1 = (-b - sqrt_val)/(2*a);
								s0 = (-b + sqrt_val)/(2*a);
							}

							if (flag)
							{
								if (s0 < 0 && !arguments.Extend[0])
								{
									s = s1;
								}
								else
								{
									s = s0;
								}
							}
							else
							{
								if (s1 > 1 && !arguments.Extend[1])
								{
									s = s0;
								}
								else
								{
									s = s1;
								}
							}

							if (r0 + s*dr < 0)
							{
								continue;
							}
						}
						else
						{
							s = -c/b;
						}

						int ti = (int)(s*255);

						if (ti < 0)
						{
							if (!arguments.Extend[0])
							{
								continue;
							}
							ti = 0;
						}
						if (ti >= qtyShadingColors)
						{
							if (!arguments.Extend[1])
							{
								continue;
							}
							ti = 255;
						}

						Buffer.BlockCopy(shadingColors, ti*4, bitmap, (y*width + x)*4, 4);
					}
				}
			}
		}

		internal static void OpenBitmap(GraphicShading arguments, PdfRenderingSurface surface, PdfMatrix objBlock, int alpha, int picture)
		{
			DeploymentDictionary ddict = new DeploymentDictionary();

			if (!ddict.CheckDrive(arguments))
			{
				return;
			}

			ProcessEventArgs[] array = {new ProcessEventArgs(), new ProcessEventArgs(), new ProcessEventArgs()};

			while (!ddict.UpdateBookmark)
			{
				ProcessEventArgs task = new ProcessEventArgs();
				int v = ddict.HideServer(task, objBlock, picture);
				if (v == 0)
				{
					array[0] = task;
					for (int j = 1; j < 3; j++)
					{
						ddict.HideServer(array[j], objBlock, picture);
					}
				}
				else
				{
					if (v == 1)
					{
						array[0] = array[1];
					}
					array[1] = array[2];
					array[2] = task;
				}

				CopyMethod(surface, alpha, array);
			}
		}

		internal static void GeneratePage(GraphicShading arguments, PdfRenderingSurface surface, PdfMatrix objBlock, int alpha, int picture)
		{
			double verticesPerRow = arguments.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			if (!(verticesPerRow >= 2) || verticesPerRow > int.MaxValue/2)
			{
				return;
			}

			int numPerRow = (int)verticesPerRow;

			DeploymentDictionary ddict = new DeploymentDictionary();

			if (!ddict.CheckDrive(arguments))
			{
				return;
			}

			ProcessEventArgs[] inf = new ProcessEventArgs[numPerRow*2];

			for (int i = 0; i < inf.Length; i++)
			{
				inf[i] = new ProcessEventArgs();
			}

			if (!ddict.FreeBookmark(inf, 0, numPerRow, objBlock, picture))
			{
				return;
			}

			int tempColor = 0;

			while (true)
			{
				int src1 = tempColor*numPerRow;
				int src0 = (1 - tempColor)*numPerRow;
				if (!ddict.FreeBookmark(inf, src0, numPerRow, objBlock, picture))
				{
					return;
				}

				ProcessEventArgs[] array = new ProcessEventArgs[3];

				for (int i = 1; i < numPerRow; i++)
				{
					array[0] = inf[src1 + i];
					array[1] = inf[src0 + i - 1];
					array[2] = inf[src1 + i - 1];
					CopyMethod(surface, alpha, array);
					array[2] = inf[src0 + i];
					CopyMethod(surface, alpha, array);
				}

				tempColor = 1 - tempColor;
			}
		}

		private static void CopyMethod(PdfRenderingSurface l, int alpha, ProcessEventArgs[] inf)
		{
			double t0 = inf[0].t;
			double t1 = inf[0].t;
			for (int i = 1; i < 3; i++)
			{
				if (t0 > inf[i].t)
				{
					t0 = inf[i].t;
				}
				if (t1 < inf[i].t)
				{
					t1 = inf[i].t;
				}
			}

			if (t0 == t1)
			{
				return;
			}

			int ymin = (int)Math.Floor(t0);
			int ymax = (int)Math.Ceiling(t1);

			if (ymin < 0)
			{
				ymin = 0;
			}

			int width = l.Width;
			int height = l.Height;

			byte[] color = new byte[4];

			Array surface = null;
			int shift0M = 0;
			int shift1M = 0;
			int shift2M = 0;
			int shift3M = 0;

			PdfIntRenderingSurface intSurface = l as PdfIntRenderingSurface;
			if (intSurface != null)
			{
				surface = intSurface.Bitmap;
				shift3M = 3;
				shift0M = 2;
				shift1M = 1;
				shift2M = 0;
			}
			else
			{
				PdfByteRenderingSurface byteSurface = l as PdfByteRenderingSurface;
				if (byteSurface != null)
				{
					shift0M = 0;
					shift1M = 1;
					shift2M = 2;
					shift3M = 3;
					surface = byteSurface.Bitmap;
				}
			}

			color[shift3M] = (byte)alpha;

			if (ymax >= height)
			{
				ymax = height - 1;
			}

			double[] xx = new double[3];
			double[] cr = new double[3];
			double[] cg = new double[3];
			double[] cb = new double[3];

			for (int y = ymin; y <= ymax; y++)
			{
				int temp = 0;
				for (int i = 0; i < 3; i++)
				{
					ProcessEventArgs task0 = inf[i];
					ProcessEventArgs task1 = inf[(i + 1)%3];
					if (PrintPartition(y, task0.x, task0.t, task1.x, task1.t, ref xx[temp]))
					{
						cr[temp] = task0.a + (task1.a - task0.a)*(y - task0.t)/(task1.t - task0.t);
						cg[temp] = task0.b + (task1.b - task0.b)*(y - task0.t)/(task1.t - task0.t);
						cb[temp] = task0.c + (task1.c - task0.c)*(y - task0.t)/(task1.t - task0.t);

						temp++;
					}
				}

				if (temp != 2)
				{
					continue;
				}
				int a;
				int b;
				int a0;
				int b0;
				if (xx[0] < xx[1])
				{
					a = (int)Math.Floor(xx[0]);
					b = (int)Math.Ceiling(xx[1]);

					a0 = 0;
					b0 = 1;
				}
				else
				{
					a = (int)Math.Floor(xx[1]);
					b = (int)Math.Ceiling(xx[0]);

					a0 = 1;
					b0 = 0;
				}

				int xmin = a;
				int xmax = b;
				if (xmin < 0)
				{
					xmin = 0;
				}
				if (xmax > width)
				{
					xmax = width;
				}

				double dr = (cr[b0] - cr[a0])/(b - a);
				double dg = (cg[b0] - cg[a0])/(b - a);
				double db = (cb[b0] - cb[a0])/(b - a);

				double cdr = cr[a0] + (xmin - a)*dr;
				double cdg = cg[a0] + (xmin - a)*dg;
				double cdb = cb[a0] + (xmin - a)*db;

				for (int x = xmin; x < xmax; x++)
				{
					cdr += dr;
					cdg += dg;
					cdb += db;
					color[shift0M] = (byte)(cdr*255.0 + 0.5);
					color[shift1M] = (byte)(cdg*255.0 + 0.5);
					color[shift2M] = (byte)(cdb*255.0 + 0.5);
					Buffer.BlockCopy(color, 0, surface, (y*width + x)*4, 4);
				}
			}
		}

		#endregion
	}

	#endregion
}
