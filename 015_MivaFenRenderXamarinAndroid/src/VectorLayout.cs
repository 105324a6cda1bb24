/*
 * Paints PDF shadings straight into a rendering surface's bitmap, using a fixed alpha byte.
 * QuoteStub evaluates a two-input function over a rectangular domain, and AllocateToolbox and
 * QuoteTreeNode draw axial and radial gradients from a 256-entry colour table. These three map
 * each device pixel back into shading space through the inverted pathList matrix.
 * PublishDeployment and DeployMenuItem instead read mesh vertices through ReferenceService with
 * pathList and hand each triangle to ReduceSymbol, which fills it row by row using
 * RegisterResource for edge crossings. Only int and byte surfaces are painted, and pixels outside
 * the shading keep their earlier colour.
 */
using System;
using System.Linq;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	// Axial and radial shading type 2,3
	internal class VectorLayout
	{
		/// <summary>
		/// Entry count of the gradient colour tables; at four bytes per entry a table is 1024
		/// bytes.
		/// </summary>
		internal const int fontCache = 256;

		/// <summary>
		/// Fills every pixel whose shading-space position lies inside the four-value Domain with
		/// Functions[0] evaluated there; variable is the alpha byte of each painted pixel.
		/// </summary>
		internal static void QuoteStub(GraphicShading fontCache, PdfRenderingSurface lastHandler, PdfMatrix pathList, int variable)
		{
			PdfCosArray a;
			int i;
			int j;
			double b;
			double c;
			double d;
			double e;	// domain values
			PdfMatrix f;	// matrix
			double[] g = new double[2];
			// h[0..2] receive the colour from ConvertToRgb and h[3] keeps the alpha, the R, G, B,
			// A order the byte surface stores.
			byte[] h = new byte[] { 0, 0, 0, (byte)variable };
			double[] domain = null;

			a = fontCache.CosShading[PdfNames.Domain] as PdfCosArray;
			if (a == null || a.Length < 4)
				return; // invalid domain

			b = a.GetElementAsNumber(0);    // min x
			c = a.GetElementAsNumber(1);    // max x
			d = a.GetElementAsNumber(2);    // min y
			e = a.GetElementAsNumber(3);    // max y

			f = new PdfMatrix();    // define Identity matrix
			a = fontCache.CosShading[PdfNames.Matrix] as PdfCosArray;
			if (a != null)
				f = new PdfMatrix(a.GetElementAsNumber(0), a.GetElementAsNumber(1), a.GetElementAsNumber(2), a.GetElementAsNumber(3), a.GetElementAsNumber(4), a.GetElementAsNumber(5));

			// calculate the transformation matrix from device to shading coordinate system
			PdfMatrix l = new PdfMatrix(pathList);
			l.Invert();
			PdfMatrix i32 = new PdfMatrix(f);
			i32.Invert();
			l.Multiply(i32, true);

			i = lastHandler.Width;
			j = lastHandler.Height;

			PdfIntRenderingSurface integerSurface = lastHandler as PdfIntRenderingSurface;
			if (integerSurface != null)
			{
				int[] bitmap = integerSurface.Bitmap;
				for (int m = 0; m < j; ++m)
				{
					for (int n = 0; n < i; ++n)
					{
						float dx1 = n;
						float dy1 = m;
						l.TransformPoint(ref dx1, ref dy1);
						// Pixels outside the domain rectangle are skipped and keep their earlier
						// colour.
						if (dx1 < b || dx1 > c || dy1 < d || dy1 > e)
							continue;

						g[0] = dx1;
						g[1] = dy1;
						domain = fontCache.Functions[0].Calculate(g);
						fontCache.ColorSpace.ConvertToRgb(domain, 0, h, 0);
						// Int pixels are packed as alpha in the top byte, then R, G, B.
						bitmap[m * i + n] = (variable << 24) + (h[0] << 16) + (h[1] << 8) + h[2];
					}
				}
				return;
			}

			PdfByteRenderingSurface byteSurface = lastHandler as PdfByteRenderingSurface;
			if (byteSurface != null)
			{
				byte[] bitmap = byteSurface.Bitmap;
				for (int m = 0; m < j; ++m)
				{
					for (int n = 0; n < i; ++n)
					{
						float dx1 = n;
						float dy1 = m;
						l.TransformPoint(ref dx1, ref dy1);
						if (dx1 < b || dx1 > c || dy1 < d || dy1 > e)
							continue;

						g[0] = dx1;
						g[1] = dy1;
						domain = fontCache.Functions[0].Calculate(g);
						fontCache.ColorSpace.ConvertToRgb(domain, 0, h, 0);
						System.Buffer.BlockCopy(h, 0, bitmap, (m * i + n) * 4, 4);
					}
				}
			}
		}


		/// <summary>
		/// Axial gradient: projects each pixel onto the line from (x0, y0) to (x1, y1) in Coords
		/// and colours it from a table sampled over Domain (default 0..1); Extend decides whether
		/// pixels before the start or past the end are painted.
		/// </summary>
		internal static void AllocateToolbox(GraphicShading fontCache, PdfRenderingSurface lastHandler, PdfMatrix pathList, int variable)
		{
			PdfCosArray a;
			byte[] lookup = new byte[1024];
			int i;
			int j;
			int k;
			int pixelIndex;

			a = fontCache.CosShading[PdfNames.Coords] as PdfCosArray;
			if (a == null || a.Length < 4)
				return;

			double b = a.GetElementAsNumber(0);    // x0
			double c = a.GetElementAsNumber(1);    // y0
			double d = a.GetElementAsNumber(2);    // x1
			double e = a.GetElementAsNumber(3);    // y1

			double f = 0;   // min t
			double g = 1;   // max t

			a = fontCache.CosShading[PdfNames.Domain] as PdfCosArray;
			if (a != null)
				if (a.Length > 1)
				{
					f = a.GetElementAsNumber(0);
					g = a.GetElementAsNumber(1);
				}
			i = lastHandler.Width;
			j = lastHandler.Height;

			double h = d - b;
			double l = e - c;
			// m is the squared axis length, which normalises the projection below.
			double m = h * h + l * l;

			PdfMatrix n = new PdfMatrix(pathList);
			n.Invert();

			System.Array o = null;
			int p = 0;
			int q = 0;
			int r = 0;
			int s = 0;

			PdfIntRenderingSurface integerSurface = lastHandler as PdfIntRenderingSurface;
			if (integerSurface != null)
			{
				o = integerSurface.Bitmap;
				// The int table is stored B, G, R, A in byte order, so on a little-endian platform
				// each copied entry reads as an int with alpha on top; byte surfaces keep R, G, B,
				// A.
				s = 3;
				p = 2;
				q = 1;
				r = 0;
			}
			else
			{
				PdfByteRenderingSurface byteSurface = lastHandler as PdfByteRenderingSurface;
				if (byteSurface != null)
				{
					p = 0;
					q = 1;
					r = 2;
					s = 3;
					o = byteSurface.Bitmap;
				}
			}

			if (o != null)
			{
				double[] t = new double[1];
				double[] table;
				byte[] u = new byte[3];
				for (k = 0; k < VectorLayout.fontCache; ++k)
				{
					// Entry k samples the function at t = f + (g - f) * k / 256; with Domain 0..1,
					// entry 128 holds the colour at t = 0.5.
					t[0] = (g - f) * k / 256.0 + f;
					table = fontCache.Functions[0].Calculate(t);
					fontCache.ColorSpace.ConvertToRgb(table, 0, u, 0);
					// ignoring alpha; also storing the same value for all alpha channel values
					lookup[4 * k + s] = (byte)variable;
					lookup[4 * k + p] = u[0];
					lookup[4 * k + q] = u[1];
					lookup[4 * k + r] = u[2];
				}

				for (int rowIndex = 0; rowIndex < j; ++rowIndex)
				{
					for (int pixelColumnIndex = 0; pixelColumnIndex < i; ++pixelColumnIndex)
					{
						float x = pixelColumnIndex;
						float y = rowIndex;

						n.TransformPoint(ref x, ref y);

						// v is 0 at the start point and 1 at the end; the axis midpoint gives v =
						// 0.5 and table entry 127.
						double v = ((x - b) * h + (y - c) * l) / m;

						// The cast truncates toward zero, so v between -1/255 and 0 still lands on
						// entry 0 without needing Extend.
						int w = (int)(v * 255);

						// Before the start the pixel is skipped unless Extend[0] is set, then it
						// takes entry 0; past the end Extend[1] does the same with entry 255.
						if (w < 0)
						{
							if (!fontCache.Extend[0])
								continue;
							w = 0;
						}
						else if (w >= VectorLayout.fontCache)
						{
							if (!fontCache.Extend[1])
								continue;
							w = 255;
						}

						pixelIndex = rowIndex * i + pixelColumnIndex;
						// BlockCopy counts bytes, so the same offset works for int and byte
						// bitmaps.
						System.Buffer.BlockCopy(lookup, w * 4, o, pixelIndex * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Radial gradient between circles (x0, y0, r0) and (x1, y1, r1) in Coords: each pixel is
		/// solved for the t whose interpolated circle passes through it, then coloured from a table
		/// built like the axial one.
		/// </summary>
		internal static void QuoteTreeNode(GraphicShading fontCache, PdfRenderingSurface lastHandler, PdfMatrix pathList, int variable)
		{
			PdfCosArray a;
			int i;
			int j;
			int k;
			int pixelIndex;

			a = fontCache.CosShading[PdfNames.Coords] as PdfCosArray;
			if (a == null || a.Length < 6)
				return;

			double b = a.GetElementAsNumber(0);    // x0
			double c = a.GetElementAsNumber(1);    // y0
			double d = a.GetElementAsNumber(2);    // r0
			double e = a.GetElementAsNumber(3);    // x1
			double h = a.GetElementAsNumber(4);    // y1
			double l = a.GetElementAsNumber(5);    // r1

			double m = 0;   // min t
			double n = 1;   // max t

			a = fontCache.CosShading[PdfNames.Domain] as PdfCosArray;
			if (a != null)
				if (a.Length > 1)
				{
					m = a.GetElementAsNumber(0);
					n = a.GetElementAsNumber(1);
				}

			// o is the t² coefficient of |p - c(t)|² = r(t)², with centre and radius moving
			// linearly from the first circle to the second; ac and ad below are the per-pixel
			// linear and constant terms.
			double o = (b - e) * (b - e) + (c - h) * (c - h) - (d - l) * (d - l);

			i = lastHandler.Width;
			j = lastHandler.Height;

			PdfMatrix p = new PdfMatrix(pathList);
			p.Invert();

			bool q = false;
			// q marks the second circle lying inside the first; the centre distance is truncated
			// first, so 2.9 is compared as 2.
			if (d > l)
			{
				int r = (int)Math.Sqrt((b - e) * (b - e) + (c - h) * (c - h));
				if (r < d - l)
					q = true;
			}

			System.Array s = null;
			int t = 0;
			int u = 0;
			int v = 0;
			int w = 0;

			PdfIntRenderingSurface integerSurface = lastHandler as PdfIntRenderingSurface;
			if (integerSurface != null)
			{
				s = integerSurface.Bitmap;
				w = 3;
				t = 2;
				u = 1;
				v = 0;
			}
			else
			{
				PdfByteRenderingSurface byteSurface = lastHandler as PdfByteRenderingSurface;
				if (byteSurface != null)
				{
					t = 0;
					u = 1;
					v = 2;
					w = 3;
					s = byteSurface.Bitmap;
				}
			}

			if (s != null)
			{
				double[] x = new double[1];
				double[] table;
				byte[] y = new byte[1024];
				byte[] aa = new byte[3];
				for (k = 0; k < VectorLayout.fontCache; ++k)
				{
					x[0] = (n - m) * k / 256.0 + m;
					table = fontCache.Functions[0].Calculate(x);
					fontCache.ColorSpace.ConvertToRgb(table, 0, aa, 0);

					// ignoring alpha; also storing the same value for all alpha channel values
					y[4 * k + w] = (byte)variable;

					y[4 * k + t] = aa[0];
					y[4 * k + u] = aa[1];
					y[4 * k + v] = aa[2];
				}

				for (int rowIndex = 0; rowIndex < j; ++rowIndex)
				{
					for (int pixelColumnIndex = 0; pixelColumnIndex < i; ++pixelColumnIndex)
					{
						float z = pixelColumnIndex;
						float ab = rowIndex;

						p.TransformPoint(ref z, ref ab);

						double ac = -2 * ((z - b) * (e - b) + (ab - c) * (h - c) + d * (l - d));
						double ad = (z - b) * (z - b) + (ab - c) * (ab - c) - d * d;

						double ae;
						if (o == 0)     // its not a quadratic equation, but two linear equations
							ae = -ad / ac;
						else
						{
							double af = ac * ac - 4 * o * ad;
							// A negative discriminant means no circle passes through the pixel, so
							// it stays unpainted.
							if (af < 0)
								continue;
							double ag = Math.Sqrt(af);
							double ah, ai;

							// The roots are ordered so ah is the smaller and ai the larger
							// whatever the sign of o.
							if (o > 0)
							{
								ah = (-ac - ag) / (2 * o);
								ai = (-ac + ag) / (2 * o);
							}
							else
							{
								ai = (-ac - ag) / (2 * o);
								ah = (-ac + ag) / (2 * o);
							}
							// Nested circles prefer the smaller root unless it is below 0 without
							// Extend[0]; otherwise the larger root is preferred unless it is above
							// 1 without Extend[1].
							if (q)
							{
								if (ah >= 0 || fontCache.Extend[0])
									ae = ah;
								else
									ae = ai;
							}
							else if (ai <= 1 || fontCache.Extend[1])
								ae = ai;
							else
								ae = ah;

							// A negative radius at the chosen t has no circle, so the pixel is
							// skipped.
							if (d + ae * (l - d) < 0)
								continue;
						}

						// From here the table lookup and Extend handling match the axial routine.
						int aj = (int)(ae * 255);

						if (aj < 0)
						{
							if (!fontCache.Extend[0])
								continue;

							aj = 0;
						}

						if (aj >= VectorLayout.fontCache)
						{
							if (!fontCache.Extend[1])
								continue;
							aj = 255;
						}

						pixelIndex = rowIndex * i + pixelColumnIndex;
						System.Buffer.BlockCopy(y, aj * 4, s, pixelIndex * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Free-form triangle mesh: each vertex after the first triangle joins two earlier ones
		/// into a new triangle, and every triangle is drawn once complete.
		/// </summary>
		internal static void PublishDeployment(GraphicShading fontCache, PdfRenderingSurface lastHandler, PdfMatrix pathList, int variable)
		{
			ReferenceService a = new ReferenceService();
			if (!a.JoinTemplate(fontCache))
				return;

			SymbolDictionary[] b = new SymbolDictionary[3] { new SymbolDictionary(), new SymbolDictionary(), new SymbolDictionary() };

			while (!a.QuoteDialog)
			{
				SymbolDictionary c = new SymbolDictionary();
				int d = a.RemoveProcess(c, pathList);
				// 0 starts a fresh triangle from c and the next two vertices; 1 keeps the last two
				// (b[1], b[2], c); any other value keeps the first and last (b[0], b[2], c).
				if (d == 0)
				{
					b[0] = c;
					for (int j = 1; j < 3; ++j)
					{
						int h = a.RemoveProcess(b[j], pathList);
					}
				}
				else
				{
					if (d == 1)
					{
						b[0] = b[1];
					}

					b[1] = b[2];
					b[2] = c;
				}
				ReduceSymbol(lastHandler, variable, b);
			}
		}

		/// <summary>
		/// Lattice mesh: rows of VerticesPerRow vertices, two held at once, with each pair of
		/// neighbouring columns split into two triangles.
		/// </summary>
		internal static void DeployMenuItem(GraphicShading fontCache, PdfRenderingSurface lastHandler, PdfMatrix pathList, int variable)
		{
			int i = (int)fontCache.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			// A missing VerticesPerRow reads as 0; under two vertices per row no cell can form.
			if (i < 2)
				return;

			ReferenceService a = new ReferenceService();
			if (!a.JoinTemplate(fontCache))
				return;

			SymbolDictionary[] b = new SymbolDictionary[i * 2];
			int j;
			int d;
			int l;
			for (j = 0; j < b.Length; ++j)
				b[j] = new SymbolDictionary();

			if (!a.QuoteXmlFile(b, 0, b.Length, pathList))
				return;

			j = 0;

			while (true)
			{
				// d is the older row and is refilled after drawing; with VerticesPerRow 3 the
				// first pass draws (b[1], b[3], b[0]), (b[1], b[3], b[4]), (b[2], b[4], b[1]) and
				// (b[2], b[4], b[5]).
				d = j * i;
				l = (1 - j) * i;

				SymbolDictionary[] m = new SymbolDictionary[3];
				for (int n = 1; n < i; ++n)
				{
					m[0] = b[d + n];
					m[1] = b[l + n - 1];
					m[2] = b[d + n - 1];
					ReduceSymbol(lastHandler, variable, m);
					m[2] = b[l + n];
					ReduceSymbol(lastHandler, variable, m);
				}

				if (!a.QuoteXmlFile(b, d, i, pathList))
					return;

				j = 1 - j;
			}
		}

		/// <summary>
		/// Crossing of row fontCache with the edge (lastHandler, pathList) to (variable,
		/// versionHandle), x before y; horizontal edges and rows outside the edge's y range return
		/// false. The edge (0, 0) to (10, 10) crosses row 4 at x = 4.
		/// </summary>
		private static bool RegisterResource(int fontCache, double lastHandler, double pathList, double variable, double versionHandle, ref double generatorSet)
		{
			if (pathList == versionHandle)
				return false;

			if (pathList < versionHandle)
			{
				if (fontCache < pathList || fontCache > versionHandle)
					return false;
			}
			else if (fontCache < versionHandle || fontCache > pathList)
				return false;

			generatorSet = lastHandler + (variable - lastHandler) * (fontCache - pathList) / (versionHandle - pathList);
			return true;
		}


		/// <summary>
		/// Fills one triangle with colours interpolated from its vertices: a vertex's lastHandler
		/// field is its row, fontCache its column, and pathList, variable, versionHandle are 0..1
		/// colour components; the lastHandler parameter is the alpha byte.
		/// </summary>
		private static void ReduceSymbol(PdfRenderingSurface fontCache, int lastHandler, SymbolDictionary[] pathList)
		{
			double m = pathList[0].lastHandler;
			double n = pathList[0].lastHandler;
			int o;
			int p;
			int q;
			int r;
			byte[] t;

			int x;
			double[] y;
			double[] aa;
			double[] ab;
			double[] ac;
			int ad;
			int ae;
			int af;
			double ag;
			double ah;
			double ai;
			double aj;
			double ak;
			double al;
			System.Array am;
			int an;
			int ao;
			int ap;
			int aq;

			for (int s = 1; s < 3; ++s)
			{
				if (m > pathList[s].lastHandler)
					m = pathList[s].lastHandler;
				if (n < pathList[s].lastHandler)
					n = pathList[s].lastHandler;
			}
			if (m == n)
				return; // fast exit for triangle of zero width

			// Rows are clamped to 0 and, below, to Height - 1.
			o = (int)Math.Floor(m);
			p = (int)Math.Ceiling(n);
			if (o < 0)
				o = 0;

			q = fontCache.Width;
			r = fontCache.Height;
			t = new byte[4];

			y = new double[3];
			aa = new double[3];
			ab = new double[3];
			ac = new double[3];

			am = null;
			an = 0;
			ao = 0;
			ap = 0;
			aq = 0;

			PdfIntRenderingSurface integerSurface = fontCache as PdfIntRenderingSurface;
			if (integerSurface != null)
			{
				am = integerSurface.Bitmap;
				aq = 3;
				an = 2;
				ao = 1;
				ap = 0;
			}
			else
			{
				PdfByteRenderingSurface byteSurface = fontCache as PdfByteRenderingSurface;
				if (byteSurface != null)
				{
					an = 0;
					ao = 1;
					ap = 2;
					aq = 3;
					am = byteSurface.Bitmap;
				}
			}

			// Alpha is the same for every pixel, so it is written into t once.
			t[aq] = (byte)lastHandler;
			if (p >= r) p = r - 1;

			for (int rowIndex = o; rowIndex <= p; ++rowIndex)
			{
				x = 0;

				// Each edge spanning the row records its crossing x in y and the colour at that
				// row in aa, ab and ac.
				for (int k = 0; k < 3; ++k)
				{
					SymbolDictionary patch1 = pathList[k];
					SymbolDictionary patch2 = pathList[(k + 1) % 3];
					if (RegisterResource(rowIndex, patch1.fontCache, patch1.lastHandler, patch2.fontCache, patch2.lastHandler, ref y[x]))
					{
						aa[x] = patch1.pathList + (patch2.pathList - patch1.pathList) * (rowIndex - patch1.lastHandler) / (patch2.lastHandler - patch1.lastHandler);
						ab[x] = patch1.variable + (patch2.variable - patch1.variable) * (rowIndex - patch1.lastHandler) / (patch2.lastHandler - patch1.lastHandler);
						ac[x] = patch1.versionHandle + (patch2.versionHandle - patch1.versionHandle) * (rowIndex - patch1.lastHandler) / (patch2.lastHandler - patch1.lastHandler);
						++x;
					}
				}

				// Only rows with exactly two crossings are filled.
				if (x == 2)
				{
					// af is the left crossing and j the right; crossings 7.6 and 2.3 give ad = 2,
					// ae = 8, af = 1.
					if (y[0] < y[1])
					{
						ad = (int)Math.Floor(y[0]);
						ae = (int)Math.Ceiling(y[1]);
						af = 0;
					}
					else
					{
						ad = (int)Math.Floor(y[1]);
						ae = (int)Math.Ceiling(y[0]);
						af = 1;
					}

					int j = 1 - af;

					int aw = ad;
					int ax = ae;
					if (aw < 0) aw = 0;
					if (ax > q) ax = q;

					// Steps use the unclamped span, and a span clipped at the left starts (aw -
					// ad) steps in, so colours stay aligned with the triangle.
					ag = (aa[j] - aa[af]) / (ae - ad);
					ah = (ab[j] - ab[af]) / (ae - ad);
					ai = (ac[j] - ac[af]) / (ae - ad);

					aj = aa[af] + (aw - ad) * ag;
					ak = ab[af] + (aw - ad) * ah;
					al = ac[af] + (aw - ad) * ai;

					for (int z = aw; z < ax; ++z)
					{
						aj += ag;
						ak += ah;
						al += ai;

						t[an] = (byte)(aj * 255 + 0.5);
						t[ao] = (byte)(ak * 255 + 0.5);
						t[ap] = (byte)(al * 255 + 0.5);

						int ay = rowIndex * q + z;
						System.Buffer.BlockCopy(t, 0, am, ay * 4, 4);
					}
				}
			}
		}
	}
}
