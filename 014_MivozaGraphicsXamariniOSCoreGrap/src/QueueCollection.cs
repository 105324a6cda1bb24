using System;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	/// <summary>
	/// Provides PdfShadingGraphicRenderer methods
	/// </summary>
	class QueueCollection
	{
		#region fields
		internal const int NUM256 = 256;

		#endregion
		public QueueCollection()
		{
		}

		static PdfMatrix GetInverseShadingMatrix(MivaFen.Rendering.Core.GraphicShading shading, PdfMatrix matrix)
		{
			PdfMatrix shadingMatrix = new PdfMatrix();
			var tx = shading.CosShading[MivaFen.Core.PdfNames.Matrix] as MivaFen.Core.Cos.PdfCosArray;
			if (tx != null)
				shadingMatrix = new PdfMatrix(tx.GetElementAsNumber(0), tx.GetElementAsNumber(1), tx.GetElementAsNumber(2),
																		 tx.GetElementAsNumber(3), tx.GetElementAsNumber(4), tx.GetElementAsNumber(5));

			var invshadingMatrix = new PdfMatrix(matrix);
			invshadingMatrix.Invert();

			var invMatrix = new PdfMatrix(shadingMatrix);
			invMatrix.Invert();

			invshadingMatrix.Multiply(invMatrix, true);
			return invshadingMatrix;
		}

		static bool IntersectEdge(int i, double x0, double x1, double x, double x2, ref double t)
		{
			if (x1 == x2)
				return false;

			if (x1 < x2)
			{
				if (i < x1 || i > x2)
					return false;
			}
			else
			{
				if (i < x2 || i > x1)
					return false;
			}

			t = x0 + (x - x0) * (i - x1) / (x2 - x1);

			return true;
		}

		//rendering functions
		internal static void NavigateActivity(MivaFen.Rendering.Core.GraphicShading shading, PdfStripRenderingSurface<int> bitmap, PdfMatrix matrix, int alpha, int paintOperator)
		{
			var invshadingMatrix = GetInverseShadingMatrix(shading, matrix);
			if (invshadingMatrix == null)
				return;

			var domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray ?? new MivaFen.Core.Cos.PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
				return;

			double x0 = domain.GetElementAsNumber(0);
			double x1 = domain.GetElementAsNumber(1);
			double y0 = domain.GetElementAsNumber(2);
			double y1 = domain.GetElementAsNumber(3);

			var width = bitmap.Width;
			var height = bitmap.Height;

			double[] res = new double[2];
			double[] rgb;

			byte[] color = new byte[4];
			color[3] = (byte)alpha;

			var ptrint = bitmap.Bitmap;

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double xx = x, yy = y;
					invshadingMatrix.TransformPoint(ref xx, ref yy);
					if (xx < x0 || xx > x1 || yy < y0 || yy > y1)
						continue;

					res[0] = xx;
					res[1] = yy;

					rgb = shading.CalculateColor(res);

					//convert to rgb
					shading.ColorSpace.ConvertToRgb(rgb, 0, color, 0, paintOperator);

					ptrint[y][x] = (alpha << 24) + (color[0] << 16) + (color[1] << 8) + (color[2]);
				}
			}
		}
		internal static void NavigateActivity(MivaFen.Rendering.Core.GraphicShading shading, PdfStripRenderingSurface<byte> bitmap, PdfMatrix matrix, int alpha, int paintOperator)
		{
			var invshadingMatrix = GetInverseShadingMatrix(shading, matrix);
			if (invshadingMatrix == null)
				return;

			var domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray ?? new MivaFen.Core.Cos.PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
				return;

			double x0 = domain.GetElementAsNumber(0);
			double x1 = domain.GetElementAsNumber(1);
			double y0 = domain.GetElementAsNumber(2);
			double y1 = domain.GetElementAsNumber(3);

			var width = bitmap.Width;
			var height = bitmap.Height;

			double[] res = new double[2];
			double[] rgb;

			byte[] BGRA = new byte[4];
			BGRA[3] = (byte)alpha;

			var ptrint = bitmap.Bitmap;

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double xx = x, yy = y;
					invshadingMatrix.TransformPoint(ref xx, ref yy);
					if (xx < x0 || xx > x1 || yy < y0 || yy > y1)
						continue;

					res[0] = xx;
					res[1] = yy;

					rgb = shading.CalculateColor(res);

					//convert to rgb
					shading.ColorSpace.ConvertToRgb(rgb, 0, BGRA, 0, paintOperator);

					Buffer.BlockCopy(BGRA, 0, ptrint[y], x * 4, 4);
				}
			}
		}

		internal static void AllocateTextFile(MivaFen.Rendering.Core.GraphicShading shading, PdfStripRenderingSurface<int> bitmap, PdfMatrix matrix, int alpha, int paintOperator)
		{
			var coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
			if (coords == null || coords.Length < 4)
				return;

			double Ax = coords.GetElementAsNumber(0);
			double Ay = coords.GetElementAsNumber(1);
			double Bx = coords.GetElementAsNumber(2);
			double By = coords.GetElementAsNumber(3);

			double t0 = 0, t1 = 1;
			var domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}
			var width = bitmap.Width;
			var height = bitmap.Height;

			double dx = Bx - Ax, dy = By - Ay;
			double denom = dx * dx + dy * dy;

			var invshadingMatrix = new PdfMatrix(matrix);
			invshadingMatrix.Invert();

			var ptrint = bitmap.Bitmap;

			//calc color vec
			int vecLen = NUM256;

			//set array size for double[]
			double[] inputs = new double[1];
			double[] outputs;

			byte[] colorvec = new byte[256 * 4];
			int pos3 = 3;
			int pos2 = 0; int pos1 = 1; int pos0 = 2;

			byte[] RGB = new byte[3];
			for (int i = 0; i < vecLen; i++)
			{
				inputs[0] = ((((t1 - t0) * i) / 256.0) + t0);
				outputs = shading.CalculateColor(inputs);

				shading.ColorSpace.ConvertToRgb(outputs, 0, RGB, 0, paintOperator);
				colorvec[(4 * i) + pos3] = (byte)alpha;

				colorvec[(4 * i) + pos0] = RGB[0];
				colorvec[(4 * i) + pos1] = RGB[1];
				colorvec[(4 * i) + pos2] = RGB[2];
			}

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double xx = x, yy = y;
					invshadingMatrix.TransformPoint(ref xx, ref yy);

					int pos = (int)(((xx - Ax) * dx + (yy - Ay) * dy) / denom * 255.0);

					if (pos < 0)
					{
						if (shading.Extend[0] == false)
							continue;

						pos = 0;
					}
					else if (pos >= vecLen)
					{
						if (shading.Extend[1] == false)
							continue;

						pos = 255;
					}

					Buffer.BlockCopy(colorvec, pos * 4, ptrint[y], x * 4, 4);
				}
			}
		}
		internal static void AllocateTextFile(MivaFen.Rendering.Core.GraphicShading shading, PdfStripRenderingSurface<byte> bitmap, PdfMatrix matrix, int alpha, int paintOperator)
		{
			var coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
			if (coords == null || coords.Length < 4)
				return;

			double Ax = coords.GetElementAsNumber(0);
			double Ay = coords.GetElementAsNumber(1);
			double Bx = coords.GetElementAsNumber(2);
			double By = coords.GetElementAsNumber(3);

			double t0 = 0, t1 = 1;
			var domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}
			var width = bitmap.Width;
			var height = bitmap.Height;

			double dx = Bx - Ax, dy = By - Ay;
			double denom = dx * dx + dy * dy;

			var invshadingMatrix = new PdfMatrix(matrix);
			invshadingMatrix.Invert();

			int pos0 = 0, pos1 = 1, pos2 = 2, pos3 = 3;

			var ptrint = bitmap.Bitmap;
			//calc color vec
			int vecLen = NUM256;

			//set array size for double[]
			double[] inputs = new double[1];
			double[] outputs;

			byte[] colorvec = new byte[256 * 4];

			byte[] RGB = new byte[3];
			for (int i = 0; i < vecLen; i++)
			{
				inputs[0] = (t1 - t0) * i / 256.0 + t0;
				outputs = shading.CalculateColor(inputs);

				shading.ColorSpace.ConvertToRgb(outputs, 0, RGB, 0, paintOperator);
				colorvec[(4 * i) + pos3] = (byte)alpha;

				colorvec[(4 * i) + pos0] = RGB[0];
				colorvec[(4 * i) + pos1] = RGB[1];
				colorvec[(4 * i) + pos2] = RGB[2];
			}

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double xx = x, yy = y;
					invshadingMatrix.TransformPoint(ref xx, ref yy);

					int pos = (int)(((xx - Ax) * dx + (yy - Ay) * dy) / denom * 255.0);

					if (pos < 0)
					{
						if (shading.Extend[0] == false)
							continue;

						pos = 0;
					}
					else if (pos >= vecLen)
					{
						if (shading.Extend[1] == false)
							continue;

						pos = 255;
					}

					Buffer.BlockCopy(colorvec, pos * 4, ptrint[y], x * 4, 4);
				}
			}
		}

		internal static void DeleteCommand(MivaFen.Rendering.Core.GraphicShading shading, PdfStripRenderingSurface<int> bitmap, PdfMatrix matrix, int alpha, int paintOperator)
		{
			var coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
			if (coords == null || coords.Length < 6)
				return;

			double Ax = coords.GetElementAsNumber(0);
			double Ay = coords.GetElementAsNumber(1);
			double Ar = coords.GetElementAsNumber(2);
			double Bx = coords.GetElementAsNumber(3);
			double By = coords.GetElementAsNumber(4);
			double Br = coords.GetElementAsNumber(5);

			double t0 = 0, t1 = 1;
			var domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}
			double denom = (Bx - Ax) * (Bx - Ax) + (By - Ay) * (By - Ay) - (Br - Ar) * (Br - Ar);

			var width = bitmap.Width;
			var height = bitmap.Height;

			var invshadingMatrix = new PdfMatrix(matrix);
			invshadingMatrix.Invert();

			bool degenerating = false;
			if (Ar > Br)
			{
				var temp = (int)Math.Sqrt((Bx - Ax) * (Bx - Ax) + (By - Ay) * (By - Ay));
				if (temp < Ar - Br)
					degenerating = true;
			}

			int pos2 = 0, pos1 = 1, pos0 = 2;
			int pos3 = 3;

			var ptrint = bitmap.Bitmap;
			//calc color vec
			int vecLen = NUM256;

			//set array size for double[]
			double[] inputs = new double[1];
			double[] outputs;

			byte[] colorvec = new byte[256 * 4];

			byte[] RGB = new byte[3];
			for (int i = 0; i < vecLen; i++)
			{
				inputs[0] = (t1 - t0) * i / 256.0 + t0;
				outputs = shading.CalculateColor(inputs);

				shading.ColorSpace.ConvertToRgb(outputs, 0, RGB, 0, paintOperator);
				colorvec[(4 * i) + pos3] = (byte)alpha;

				colorvec[(4 * i) + pos0] = RGB[0];
				colorvec[(4 * i) + pos1] = RGB[1];
				colorvec[(4 * i) + pos2] = RGB[2];
			}

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double xx = x, yy = y;
					invshadingMatrix.TransformPoint(ref xx, ref yy);

					double B = -2 * ((xx - Ax) * (Bx - Ax) + (yy - Ay) * (By - Ay) + Ar * (Br - Ar));
					double C = (xx - Ax) * (xx - Ax) + (yy - Ay) * (yy - Ay) - Ar * Ar;

					double s = 0;
					if (denom == 0)
					{
						s = -C / B;
					}
					else
					{
						double dev = B * B - 4 * denom * C;
						if (dev < 0)
						{
							continue;
						}

						double dis = Math.Sqrt(dev);
						double s1, s2;
						if (denom > 0)
						{
							s1 = (-B - dis) / (2 * denom);
							s2 = (-B + dis) / (2 * denom);
						}
						else
						{
							s2 = (-B - dis) / (2 * denom);
							s1 = (-B + dis) / (2 * denom);
						}

						if (degenerating)
						{
							if (s1 >= 0 || shading.Extend[0])
								s = s1;
							else
								s = s2;
						}
						else
						{
							if (s2 <= 1 || shading.Extend[1])
								s = s2;
							else
								s = s1;
						}

						if (Ar + s * (Br - Ar) < 0)
							continue;
					}


					int pos = (int)(s * 255.0);
					if (pos < 0)
					{
						if (shading.Extend[0] == false)
							continue;

						pos = 0;
					}

					if (pos >= vecLen)
					{
						if (shading.Extend[1] == false)
							continue;

						pos = 255;
					}

					Buffer.BlockCopy(colorvec, pos * 4, ptrint[y], x * 4, 4);
				}
			}
		}
		internal static void DeleteCommand(MivaFen.Rendering.Core.GraphicShading shading, PdfStripRenderingSurface<byte> bitmap, PdfMatrix matrix, int alpha, int paintOperator)
		{
			var coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
			if (coords == null || coords.Length < 6)
				return;

			double Ax = coords.GetElementAsNumber(0);
			double Ay = coords.GetElementAsNumber(1);
			double Ar = coords.GetElementAsNumber(2);
			double Bx = coords.GetElementAsNumber(3);
			double By = coords.GetElementAsNumber(4);
			double Br = coords.GetElementAsNumber(5);

			double t0 = 0, t1 = 1;
			var domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}
			double denom = (Bx - Ax) * (Bx - Ax) + (By - Ay) * (By - Ay) - (Br - Ar) * (Br - Ar);

			var width = bitmap.Width;
			var height = bitmap.Height;

			var invshadingMatrix = new PdfMatrix(matrix);
			invshadingMatrix.Invert();

			bool degenerating = false;
			if (Ar > Br)
			{
				var temp = (int)Math.Sqrt((Bx - Ax) * (Bx - Ax) + (By - Ay) * (By - Ay));
				if (temp < Ar - Br)
					degenerating = true;
			}

			int pos0 = 0, pos1 = 1, pos2 = 2, pos3 = 3;
			var ptrint = bitmap.Bitmap;
			//calc color vec
			int vecLen = NUM256;

			//set array size for double[]
			double[] inputs = new double[1];
			double[] outputs;

			byte[] colorvec = new byte[256 * 4];
			byte[] BGR = new byte[3];
			for (int i = 0; i < vecLen; i++)
			{
				inputs[0] = (t1 - t0) * i / 256.0 + t0;
				outputs = shading.CalculateColor(inputs);

				shading.ColorSpace.ConvertToRgb(outputs, 0, BGR, 0, paintOperator);
				colorvec[(4 * i) + pos3] = (byte)alpha;
				colorvec[(4 * i) + pos0] = BGR[0];
				colorvec[(4 * i) + pos1] = BGR[1];
				colorvec[(4 * i) + pos2] = BGR[2];
			}

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double xx = x, yy = y;
					invshadingMatrix.TransformPoint(ref xx, ref yy);

					double B = -2 * ((xx - Ax) * (Bx - Ax) + (yy - Ay) * (By - Ay) + Ar * (Br - Ar));
					double C = (xx - Ax) * (xx - Ax) + (yy - Ay) * (yy - Ay) - Ar * Ar;

					double s = 0;
					if (denom == 0)
					{
						s = -C / B;
					}
					else
					{
						double dev = B * B - 4 * denom * C;
						if (dev < 0)
						{
							continue;
						}

						double dis = Math.Sqrt(dev);
						double s1, s2;
						if (denom > 0)
						{
							s1 = (-B - dis) / (2 * denom);
							s2 = (-B + dis) / (2 * denom);
						}
						else
						{
							s2 = (-B - dis) / (2 * denom);
							s1 = (-B + dis) / (2 * denom);
						}

						if (degenerating)
						{
							if (s1 >= 0 || shading.Extend[0])
								s = s1;
							else
								s = s2;
						}
						else
						{
							if (s2 <= 1 || shading.Extend[1])
								s = s2;
							else
								s = s1;
						}

						if (Ar + s * (Br - Ar) < 0)
							continue;
					}


					int pos = (int)(s * 255.0);
					if (pos < 0)
					{
						if (shading.Extend[0] == false)
							continue;

						pos = 0;
					}

					if (pos >= vecLen)
					{
						if (shading.Extend[1] == false)
							continue;

						pos = 255;
					}

					Buffer.BlockCopy(colorvec, pos * 4, ptrint[y], x * 4, 4);
				}
			}
		}
		internal static void PrintXmlFile(MivaFen.Rendering.Core.GraphicShading shading, PdfStripRenderingSurface<int> bitmap, PdfMatrix matrix, int alpha, int paintOperator)
		{
			var decoder = new LineService();
			if (!decoder.AddPlugin(shading))
				return;

			var points = new ToolbarResolver[] { new ToolbarResolver(), new ToolbarResolver(), new ToolbarResolver() };

			while (!decoder.RegisterDirectory)
			{
				var C = new ToolbarResolver();

				int rt = decoder.PublishMenuItem(C, matrix, paintOperator);

				if (rt == 0)
				{
					//first
					points[0] = C;

					for (int j = 1; j < 3; j++)
						decoder.PublishMenuItem(points[j], matrix, paintOperator);
				}
				else
				{
					//swap
					if (rt == 1)
						points[0] = points[1];

					points[1] = points[2];
					points[2] = C;
				}

				EnableToolbox(bitmap, alpha, points);
			}
		}
		internal static void PrintXmlFile(MivaFen.Rendering.Core.GraphicShading shading, PdfStripRenderingSurface<byte> bitmap, PdfMatrix matrix, int alpha, int paintOperator)
		{
			var decoder = new LineService();
			if (!decoder.AddPlugin(shading))
				return;

			var points = new ToolbarResolver[] { new ToolbarResolver(), new ToolbarResolver(), new ToolbarResolver() };

			while (!decoder.RegisterDirectory)
			{
				var C = new ToolbarResolver();

				int rt = decoder.PublishMenuItem(C, matrix, paintOperator);

				if (rt == 0)
				{
					//first
					points[0] = C;

					for (int j = 1; j < 3; j++)
						decoder.PublishMenuItem(points[j], matrix, paintOperator);
				}
				else
				{
					//swap
					if (rt == 1)
						points[0] = points[1];

					points[1] = points[2];
					points[2] = C;
				}

				EnableToolbox(bitmap, alpha, points);
			}
		}
		
		internal static void NavigateComponent(MivaFen.Rendering.Core.GraphicShading shading, PdfStripRenderingSurface<int> bitmap, PdfMatrix matrix, int alpha, int paintOperator)
		{
			var vpr = (int)shading.CosShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.VerticesPerRow, 0);
			if (vpr < 2 || vpr > int.MaxValue / 2)
				return;

			var decoder = new LineService();
			if (!decoder.AddPlugin(shading))
				return;

			var points = new ToolbarResolver[vpr * 2];

			for (int i = 0; i < points.Length; i++)
				points[i] = new ToolbarResolver();
			bool rt = decoder.SelectStream(points, 0, vpr, matrix, paintOperator);

			if (rt == false)
				return;

			int x0 = 0;
			while (true)
			{
				int x1 = x0 * vpr;
				int x2 = (1 - x0) * vpr;

				// next row
				rt = decoder.SelectStream(points, x2, vpr, matrix, paintOperator);

				if (rt == false)
					break;

				// a row
				var filled = new ToolbarResolver[3];
				for (int j = 1; j < vpr; j++)
				{
					filled[0] = points[x1 + j];
					filled[1] = points[x2 + j - 1];
					filled[2] = points[x1 + j - 1];
					EnableToolbox(bitmap, alpha, filled);

					filled[2] = points[x2 + j];
					EnableToolbox(bitmap, alpha, filled);
				}

				x0 = 1 - x0;
			}
		}
		internal static void NavigateComponent(MivaFen.Rendering.Core.GraphicShading shading, PdfStripRenderingSurface<byte> bitmap, PdfMatrix matrix, int alpha, int paintOperator)
		{
			var vpr = (int)shading.CosShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.VerticesPerRow, 0);
			if (vpr < 2 || vpr > int.MaxValue / 2)
				return;

			var decoder = new LineService();
			if (!decoder.AddPlugin(shading))
				return;

			var points = new ToolbarResolver[vpr * 2];

			for (int i = 0; i < points.Length; i++)
				points[i] = new ToolbarResolver();
			bool rt = decoder.SelectStream(points, 0, vpr, matrix, paintOperator);

			if (rt == false)
				return;

			int x0 = 0;
			while (true)
			{
				int x1 = x0 * vpr;
				int x2 = (1 - x0) * vpr;

				// next row
				rt = decoder.SelectStream(points, x2, vpr, matrix, paintOperator);

				if (rt == false)
					break;

				// a row
				var filled = new ToolbarResolver[3];
				for (int j = 1; j < vpr; j++)
				{
					filled[0] = points[x1 + j];
					filled[1] = points[x2 + j - 1];
					filled[2] = points[x1 + j - 1];
					EnableToolbox(bitmap, alpha, filled);

					filled[2] = points[x2 + j];
					EnableToolbox(bitmap, alpha, filled);
				}

				x0 = 1 - x0;
			}
		}

		static void EnableToolbox(PdfStripRenderingSurface<int> bitmap, int alpha, ToolbarResolver[] P)
		{
			double v0 = P[0].fontAvailable, v1 = P[0].fontAvailable;// min/max
			for (int i = 1; i < 3; i++)
			{
				if (v0 > P[i].fontAvailable)
					v0 = P[i].fontAvailable;

				if (v1 < P[i].fontAvailable)
					v1 = P[i].fontAvailable;
			}

			if (v0 == v1)
				return;

			int y0 = (int)Math.Floor(v0);
			int y1 = (int)Math.Ceiling(v1);

			if (y0 < 0)
				y0 = 0;


			var xlen = bitmap.Width;
			var ylen = bitmap.Height;


			byte[] ptrbyte = new byte[4];

			double[] xx = new double[3];

			double[] light = new double[3];
			double[] dark = new double[3];
			double[] mmax = new double[3];

			//set alpha
			var pos3 = 3;
			
			ptrbyte[pos3] = (byte)alpha;

			var ptrint = bitmap.Bitmap;
			if (y1 >= ylen)
				y1 = ylen - 1;

			// y0 ... y1
			int len;
			for (int y = y0; y <= y1; y++)
			{
				int z0 = 0;
				for (int i = 0; i < 3; i++)
				{
					int j = (i + 1) % 3;

					if (IntersectEdge(y, P[i].messageAvailable, P[i].fontAvailable, P[j].messageAvailable, P[j].fontAvailable, ref xx[z0]))
					{
						light[z0] = P[i].nameSet + (P[j].nameSet - P[i].nameSet) * (y - P[i].fontAvailable) / (P[j].fontAvailable - P[i].fontAvailable);
						dark[z0] = P[i].handlerPosition + (P[j].handlerPosition - P[i].handlerPosition) * (y - P[i].fontAvailable) / (P[j].fontAvailable - P[i].fontAvailable);
						mmax[z0] = P[i].rootPath + (P[j].rootPath - P[i].rootPath) * (y - P[i].fontAvailable) / (P[j].fontAvailable - P[i].fontAvailable);
						++z0;
					}

				}

				if (z0 == 2)
				{
					int z1, z2, zs, ze;
					//between a pair of path
					if (xx[0] < xx[1])
					{

						z1 = (int)Math.Floor(xx[0]);
						z2 = (int)Math.Ceiling(xx[1]);

						zs = 0;
						ze = 1;
					}
					else
					{

						z1 = (int)Math.Floor(xx[1]);
						z2 = (int)Math.Ceiling(xx[0]);

						zs = 1;
						ze = 0;
					}

					int x_start = z1;
					int x_end = z2;

					if (x_start < 0)
					{
						x_start = 0;
					}
					if (x_end > xlen)
					{
						x_end = xlen;
					}

					len = z2 - z1;
					double mmaxLen = (mmax[ze] - mmax[zs]) / len;
					double lightLen = (light[ze] - light[zs]) / len;
					double darkLen = (dark[ze] - dark[zs]) / len;
					double mmaxx = mmax[zs] + (x_start - z1) * mmaxLen; //a+n*d
					double lightx = light[zs] + (x_start - z1) * lightLen;
					double darkx = dark[zs] + (x_start - z1) * darkLen;

					int pos2 = 2, pos1 = 1, pos0 = 0;
					for (int x = x_start; x < x_end; x++)
					{
						mmaxx = mmaxx + mmaxLen;
						lightx = lightx + lightLen;
						darkx = darkx + darkLen;

						ptrbyte[pos2] = (byte)((mmaxx * 0xFF) + 0.5);
						ptrbyte[pos1] = (byte)((lightx * 0xFF) + 0.5);
						ptrbyte[pos0] = (byte)((darkx * 0xFF) + 0.5);

						Buffer.BlockCopy(ptrbyte, 0, ptrint[y], x * 4, 4);
					}
				}
			}
		}
		static void EnableToolbox(PdfStripRenderingSurface<byte> bitmap, int alpha, ToolbarResolver[] P)
		{
			double v0 = P[0].fontAvailable, v1 = P[0].fontAvailable;// min/max
			for (int i = 1; i < 3; i++)
			{
				if (v0 > P[i].fontAvailable)
					v0 = P[i].fontAvailable;

				if (v1 < P[i].fontAvailable)
					v1 = P[i].fontAvailable;
			}

			if (v0 == v1)
				return;

			int y0 = (int)Math.Floor(v0);
			int y1 = (int)Math.Ceiling(v1);

			if (y0 < 0)
				y0 = 0;


			var xlen = bitmap.Width;
			var ylen = bitmap.Height;


			byte[] ptrbyte = new byte[4];

			double[] xx = new double[3];

			double[] light = new double[3];
			double[] dark = new double[3];
			double[] mmax = new double[3];

			//set alpha
			var pos3 = 3;
			
			ptrbyte[pos3] = (byte)alpha;

			var ptrint = bitmap.Bitmap;
			if (y1 >= ylen)
				y1 = ylen - 1;

			// y0 ... y1
			int len;
			int pos0 = 2, pos1 = 1, pos2 = 0;

			for (int y = y0; y <= y1; y++)
			{
				int z0 = 0;
				for (int i = 0; i < 3; i++)
				{
					int j = (i + 1) % 3;

					if (IntersectEdge(y, P[i].messageAvailable, P[i].fontAvailable, P[j].messageAvailable, P[j].fontAvailable, ref xx[z0]))
					{
						light[z0] = P[i].nameSet + (P[j].nameSet - P[i].nameSet) * (y - P[i].fontAvailable) / (P[j].fontAvailable - P[i].fontAvailable);
						dark[z0] = P[i].handlerPosition + (P[j].handlerPosition - P[i].handlerPosition) * (y - P[i].fontAvailable) / (P[j].fontAvailable - P[i].fontAvailable);
						mmax[z0] = P[i].rootPath + (P[j].rootPath - P[i].rootPath) * (y - P[i].fontAvailable) / (P[j].fontAvailable - P[i].fontAvailable);
						++z0;
					}

				}

				if (z0 == 2)
				{
					int z1, z2, zs, ze;
					//between a pair of path
					if (xx[0] < xx[1])
					{

						z1 = (int)Math.Floor(xx[0]);
						z2 = (int)Math.Ceiling(xx[1]);

						zs = 0;
						ze = 1;
					}
					else
					{

						z1 = (int)Math.Floor(xx[1]);
						z2 = (int)Math.Ceiling(xx[0]);

						zs = 1;
						ze = 0;
					}

					int x_start = z1;
					int x_end = z2;

					if (x_start < 0)
					{
						x_start = 0;
					}
					if (x_end > xlen)
					{
						x_end = xlen;
					}

					len = z2 - z1;
					double mmaxLen = (mmax[ze] - mmax[zs]) / len;
					double lightLen = (light[ze] - light[zs]) / len;
					double darkLen = (dark[ze] - dark[zs]) / len;
					double mmaxx = mmax[zs] + (x_start - z1) * mmaxLen; //a+n*d
					double lightx = light[zs] + (x_start - z1) * lightLen;
					double darkx = dark[zs] + (x_start - z1) * darkLen;

					for (int x = x_start; x < x_end; x++)
					{
						mmaxx = mmaxx + mmaxLen;
						lightx = lightx + lightLen;
						darkx = darkx + darkLen;

						ptrbyte[pos2] = (byte)((mmaxx * 0xFF) + 0.5);
						ptrbyte[pos1] = (byte)((lightx * 0xFF) + 0.5);
						ptrbyte[pos0] = (byte)((darkx * 0xFF) + 0.5);

						Buffer.BlockCopy(ptrbyte, 0, ptrint[y], x * 4, 4);
					}
				}
			}
		}



		//rendering functions
		internal static void NavigateActivity(MivaFen.Rendering.Core.GraphicShading shading, PdfRenderingSurface bitmap, PdfMatrix matrix, int alpha, int paintOperator)
		{
			var invshadingMatrix = GetInverseShadingMatrix(shading, matrix);
			if (invshadingMatrix == null)
				return;

			var domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray ?? new MivaFen.Core.Cos.PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
				return;

			double x0 = domain.GetElementAsNumber(0);
			double x1 = domain.GetElementAsNumber(1);
			double y0 = domain.GetElementAsNumber(2);
			double y1 = domain.GetElementAsNumber(3);

			var width = bitmap.Width;
			var height = bitmap.Height;

			double[] res = new double[2];
			double[] rgb;

			byte[] color = new byte[4];
			color[3] = (byte)alpha;

			if (bitmap is PdfIntRenderingSurface)
			{
				var ptrint = (bitmap as PdfIntRenderingSurface).Bitmap;
				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						double xx = x, yy = y;
						invshadingMatrix.TransformPoint(ref xx, ref yy);
						if (xx < x0 || xx > x1 || yy < y0 || yy > y1)
							continue;

						res[0] = xx;
						res[1] = yy;

						rgb = shading.CalculateColor(res);

						//convert to rgb
						shading.ColorSpace.ConvertToRgb(rgb, 0, color, 0, paintOperator);

						ptrint[(y * width) + x] = (alpha << 24) + (color[0] << 16) + (color[1] << 8) + (color[2]);
					}
				}
			}
			else if (bitmap is PdfByteRenderingSurface)
			{
				var ptrbyte = (bitmap as PdfByteRenderingSurface).Bitmap;
				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						double xx = x, yy = y;
						invshadingMatrix.TransformPoint(ref xx, ref yy);
						if (xx < x0 || xx > x1 || yy < y0 || yy > y1)
							continue;

						res[0] = xx;
						res[1] = yy;

						rgb = shading.CalculateColor(res);

						//convert to rgb
						shading.ColorSpace.ConvertToRgb(rgb, 0, color, 0, paintOperator);

						Buffer.BlockCopy(color, 0, ptrbyte, ((y * width) + x) * 4, 4);
					}
				}
			}
		}
		internal static void AllocateTextFile(MivaFen.Rendering.Core.GraphicShading shading, PdfRenderingSurface bitmap, PdfMatrix matrix, int alpha, int paintOperator)
		{
			var coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
			if (coords == null || coords.Length < 4)
				return;

			double Ax = coords.GetElementAsNumber(0);
			double Ay = coords.GetElementAsNumber(1);
			double Bx = coords.GetElementAsNumber(2);
			double By = coords.GetElementAsNumber(3);

			double t0 = 0, t1 = 1;
			var domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}
			var width = bitmap.Width;
			var height = bitmap.Height;

			double dx = Bx - Ax, dy = By - Ay;
			double denom = dx * dx + dy * dy;

			var invshadingMatrix = new PdfMatrix(matrix);
			invshadingMatrix.Invert();


			Array ptr = null;

			int pos0 = 0, pos1 = 0, pos2 = 0, pos3 = 0;
			if (bitmap is PdfIntRenderingSurface)
			{
				ptr = (bitmap as PdfIntRenderingSurface).Bitmap;

				pos3 = 3; pos0 = 2; pos1 = 1; pos2 = 0;
			}
			else if (bitmap is PdfByteRenderingSurface)
			{
				pos0 = 0; pos1 = 1; pos2 = 2; pos3 = 3;
				ptr = (bitmap as PdfByteRenderingSurface).Bitmap;
			}

			if (ptr != null)
			{
				//calc color vec
				int vecLen = NUM256;

				//set array size for double[]
				double[] inputs = new double[1];
				double[] outputs;

				byte[] colorvec = new byte[256 * 4];

				byte[] RGB = new byte[3];
				for (int i = 0; i < vecLen; i++)
				{
					inputs[0] = (t1 - t0) * i / 256.0 + t0;
					outputs = shading.CalculateColor(inputs);

					shading.ColorSpace.ConvertToRgb(outputs, 0, RGB, 0, paintOperator);
					colorvec[(4 * i) + pos3] = (byte)alpha;

					colorvec[(4 * i) + pos0] = RGB[0];
					colorvec[(4 * i) + pos1] = RGB[1];
					colorvec[(4 * i) + pos2] = RGB[2];
				}

				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						double xx = x, yy = y;
						invshadingMatrix.TransformPoint(ref xx, ref yy);

						int pos = (int)(((xx - Ax) * dx + (yy - Ay) * dy) / denom * 255.0);

						if (pos < 0)
						{
							if (shading.Extend[0] == false)
								continue;

							pos = 0;
						}
						else if (pos >= vecLen)
						{
							if (shading.Extend[1] == false)
								continue;

							pos = 255;
						}

						Buffer.BlockCopy(colorvec, pos * 4, ptr, ((y * width) + x) * 4, 4);
					}
				}
			}
		}

		internal static void DeleteCommand(MivaFen.Rendering.Core.GraphicShading shading, PdfRenderingSurface bitmap, PdfMatrix matrix, int alpha, int paintOperator)
		{
			var coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
			if (coords == null || coords.Length < 6)
				return;

			double Ax = coords.GetElementAsNumber(0);
			double Ay = coords.GetElementAsNumber(1);
			double Ar = coords.GetElementAsNumber(2);
			double Bx = coords.GetElementAsNumber(3);
			double By = coords.GetElementAsNumber(4);
			double Br = coords.GetElementAsNumber(5);

			double t0 = 0, t1 = 1;
			var domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}
			double denom = (Bx - Ax) * (Bx - Ax) + (By - Ay) * (By - Ay) - (Br - Ar) * (Br - Ar);

			var width = bitmap.Width;
			var height = bitmap.Height;

			var invshadingMatrix = new PdfMatrix(matrix);
			invshadingMatrix.Invert();

			bool degenerating = false;
			if (Ar > Br)
			{
				var temp = (int)Math.Sqrt((Bx - Ax) * (Bx - Ax) + (By - Ay) * (By - Ay));
				if (temp < Ar - Br)
					degenerating = true;
			}

			Array ptr = null;

			int pos0 = 0, pos1 = 0, pos2 = 0, pos3 = 0;
			if (bitmap is PdfIntRenderingSurface)
			{
				ptr = (bitmap as PdfIntRenderingSurface).Bitmap;

				pos3 = 3; pos0 = 2; pos1 = 1; pos2 = 0;
			}
			else if (bitmap is PdfByteRenderingSurface)
			{
				pos0 = 0; pos1 = 1; pos2 = 2; pos3 = 3;
				ptr = (bitmap as PdfByteRenderingSurface).Bitmap;
			}

			if (ptr != null)
			{
				//calc color vec
				int vecLen = NUM256;

				//set array size for double[]
				double[] inputs = new double[1];
				double[] outputs;

				byte[] colorvec = new byte[256 * 4];

				byte[] RGB = new byte[3];
				for (int i = 0; i < vecLen; i++)
				{
					inputs[0] = (t1 - t0) * i / 256.0 + t0;
					outputs = shading.CalculateColor(inputs);

					shading.ColorSpace.ConvertToRgb(outputs, 0, RGB, 0, paintOperator);
					colorvec[(4 * i) + pos3] = (byte)alpha;

					colorvec[(4 * i) + pos0] = RGB[0];
					colorvec[(4 * i) + pos1] = RGB[1];
					colorvec[(4 * i) + pos2] = RGB[2];
				}

				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						double xx = x, yy = y;
						invshadingMatrix.TransformPoint(ref xx, ref yy);

						double B = -2 * ((xx - Ax) * (Bx - Ax) + (yy - Ay) * (By - Ay) + Ar * (Br - Ar));
						double C = (xx - Ax) * (xx - Ax) + (yy - Ay) * (yy - Ay) - Ar * Ar;

						double s = 0;
						if (denom == 0)
						{
							s = -C / B;
						}
						else
						{
							double dev = B * B - 4 * denom * C;
							if (dev < 0)
							{
								continue;
							}

							double dis = Math.Sqrt(dev);
							double s1, s2;
							if (denom > 0)
							{
								s1 = (-B - dis) / (2 * denom);
								s2 = (-B + dis) / (2 * denom);
							}
							else
							{
								s2 = (-B - dis) / (2 * denom);
								s1 = (-B + dis) / (2 * denom);
							}

							if (degenerating)
							{
								if (s1 >= 0 || shading.Extend[0])
									s = s1;
								else
									s = s2;
							}
							else
							{
								if (s2 <= 1 || shading.Extend[1])
									s = s2;
								else
									s = s1;
							}

							if (Ar + s * (Br - Ar) < 0)
								continue;
						}


						int pos = (int)(s * 255.0);
						if (pos < 0)
						{
							if (shading.Extend[0] == false)
								continue;

							pos = 0;
						}

						if (pos >= vecLen)
						{
							if (shading.Extend[1] == false)
								continue;

							pos = 255;
						}

						Buffer.BlockCopy(colorvec, pos * 4, ptr, ((y * width) + x) * 4, 4);
					}
				}
			}
		}

		internal static void PrintXmlFile(MivaFen.Rendering.Core.GraphicShading shading, PdfRenderingSurface bitmap, PdfMatrix matrix, int alpha, int paintOperator)
		{
			var decoder = new LineService();
			if (!decoder.AddPlugin(shading))
				return;

			var points = new ToolbarResolver[] { new ToolbarResolver(), new ToolbarResolver(), new ToolbarResolver() };

			while (!decoder.RegisterDirectory)
			{
				var C = new ToolbarResolver();

				int rt = decoder.PublishMenuItem(C, matrix, paintOperator);

				if (rt == 0)
				{
					//first
					points[0] = C;

					for (int j = 1; j < 3; j++)
						decoder.PublishMenuItem(points[j], matrix, paintOperator);
				}
				else
				{
					//swap
					if (rt == 1)
						points[0] = points[1];

					points[1] = points[2];
					points[2] = C;
				}

				EnableToolbox(bitmap, alpha, points);
			}
		}

		internal static void NavigateComponent(MivaFen.Rendering.Core.GraphicShading shading, PdfRenderingSurface bitmap, PdfMatrix matrix, int alpha, int paintOperator)
		{
			var vpr = (int)shading.CosShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.VerticesPerRow, 0);
			if (vpr < 2 || vpr > int.MaxValue / 2)
				return;

			var decoder = new LineService();
			if (!decoder.AddPlugin(shading))
				return;

			var points = new ToolbarResolver[vpr * 2];

			for (int i = 0; i < points.Length; i++)
				points[i] = new ToolbarResolver();
			bool rt = decoder.SelectStream(points, 0, vpr, matrix, paintOperator);

			if (rt == false)
				return;

			int x0 = 0;
			while (true)
			{
				int x1 = x0 * vpr;
				int x2 = (1 - x0) * vpr;

				// next row
				rt = decoder.SelectStream(points, x2, vpr, matrix, paintOperator);

				if (rt == false)
					break;

				// a row
				var filled = new ToolbarResolver[3];
				for (int j = 1; j < vpr; j++)
				{
					filled[0] = points[x1 + j];
					filled[1] = points[x2 + j - 1];
					filled[2] = points[x1 + j - 1];
					EnableToolbox(bitmap, alpha, filled);

					filled[2] = points[x2 + j];
					EnableToolbox(bitmap, alpha, filled);
				}

				x0 = 1 - x0;
			}
		}

		static void EnableToolbox(PdfRenderingSurface bitmap, int alpha, ToolbarResolver[] P)
		{
			double v0 = P[0].fontAvailable, v1 = P[0].fontAvailable;// min/max
			for (int i = 1; i < 3; i++)
			{
				if (v0 > P[i].fontAvailable)
					v0 = P[i].fontAvailable;

				if (v1 < P[i].fontAvailable)
					v1 = P[i].fontAvailable;
			}

			if (v0 == v1)
				return;

			int y0 = (int)Math.Floor(v0);
			int y1 = (int)Math.Ceiling(v1);

			if (y0 < 0)
				y0 = 0;


			var xlen = bitmap.Width;
			var ylen = bitmap.Height;


			byte[] ptrbyte = new byte[4];

			double[] xx = new double[3];

			double[] light = new double[3];
			double[] dark = new double[3];
			double[] mmax = new double[3];

			//set alpha
			Array ptrARGB = null;
			int pos0 = 0, pos1 = 0, pos2 = 0, pos3 = 0;
			if (bitmap is PdfIntRenderingSurface)
			{
				ptrARGB = (bitmap as PdfIntRenderingSurface).Bitmap;
				pos3 = 3; pos2 = 2; pos1 = 1; pos0 = 0;
			}
			else if (bitmap is PdfByteRenderingSurface)
			{
				pos0 = 2; pos1 = 1; pos2 = 0; pos3 = 3;
				ptrARGB = (bitmap as PdfByteRenderingSurface).Bitmap;
			}

			ptrbyte[pos3] = (byte)alpha;

			if (y1 >= ylen)
				y1 = ylen - 1;

			// y0 ... y1
			int len;
			for (int y = y0; y <= y1; y++)
			{
				int z0 = 0;
				for (int i = 0; i < 3; i++)
				{
					int j = (i + 1) % 3;

					if (IntersectEdge(y, P[i].messageAvailable, P[i].fontAvailable, P[j].messageAvailable, P[j].fontAvailable, ref xx[z0]))
					{
						light[z0] = P[i].nameSet + (P[j].nameSet - P[i].nameSet) * (y - P[i].fontAvailable) / (P[j].fontAvailable - P[i].fontAvailable);
						dark[z0] = P[i].handlerPosition + (P[j].handlerPosition - P[i].handlerPosition) * (y - P[i].fontAvailable) / (P[j].fontAvailable - P[i].fontAvailable);
						mmax[z0] = P[i].rootPath + (P[j].rootPath - P[i].rootPath) * (y - P[i].fontAvailable) / (P[j].fontAvailable - P[i].fontAvailable);
						++z0;
					}

				}

				if (z0 == 2)
				{
					int z1, z2, zs, ze;
					//between a pair of path
					if (xx[0] < xx[1])
					{
						z1 = (int)Math.Floor(xx[0]);
						z2 = (int)Math.Ceiling(xx[1]);

						zs = 0;
						ze = 1;
					}
					else
					{

						z1 = (int)Math.Floor(xx[1]);
						z2 = (int)Math.Ceiling(xx[0]);

						zs = 1;
						ze = 0;
					}

					int x_start = z1;
					int x_end = z2;

					if (x_start < 0)
					{
						x_start = 0;
					}
					if (x_end > xlen)
					{
						x_end = xlen;
					}

					len = z2 - z1;
					double mmaxLen = (mmax[ze] - mmax[zs]) / len;
					double lightLen = (light[ze] - light[zs]) / len;
					double darkLen = (dark[ze] - dark[zs]) / len;
					double mmaxx = mmax[zs] + (x_start - z1) * mmaxLen; //a+n*d
					double lightx = light[zs] + (x_start - z1) * lightLen;
					double darkx = dark[zs] + (x_start - z1) * darkLen;


					for (int x = x_start; x < x_end; x++)
					{
						mmaxx = mmaxx + mmaxLen;
						lightx = lightx + lightLen;
						darkx = darkx + darkLen;

						ptrbyte[pos2] = (byte)((mmaxx * 0xFF) + 0.5);
						ptrbyte[pos1] = (byte)((lightx * 0xFF) + 0.5);
						ptrbyte[pos0] = (byte)((darkx * 0xFF) + 0.5);

						Buffer.BlockCopy(ptrbyte, 0, ptrARGB, ((y * xlen) + x) * 4, 4);
					}
				}
			}
		}
	}
}
