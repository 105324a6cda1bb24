/*
 * Rasterizes Gouraud-shaded triangle meshes onto strip surfaces, where each row is its own int or
 * byte array, and each routine has one copy per element type. RebuildStore and ExtractReference
 * both pull transformed vertices from a DeploymentTree reader prepared by GenerateResource. Each
 * triangle of three IconHelper vertices they assemble is handed to DrawTriangle. RebuildStore
 * builds triangles one vertex at a time, steered by a flag returned with each vertex, while
 * ExtractReference reads whole rows of VerticesPerRow vertices and joins each pair of adjacent
 * rows into a strip of triangles. DrawTriangle fills a triangle row by row through IntersectEdge,
 * interpolating three color channels down the edges and then across each span, and writes 4-byte
 * pixels with the caller's alpha.
 */
using System;

namespace Mivoza.Graphics.Wpf.Aurora
{
	partial class SolutionEditor
	{
		// reconstructs vertex stream for free form gouraud shading
		internal static void RebuildStore(Pdf.Rendering.Core.GraphicShading shading, Pdf.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, Pdf.Graphics.PdfMatrix matrix, int alpha, int outputColorProfile)
		{
			// GenerateResource has to succeed before any JoinPage call; when it fails the surface
			// is left untouched.
			DeploymentTree dataReader = new DeploymentTree();

			if (!dataReader.GenerateResource(shading))
			{
				return;
			}

			// All three slots are filled up front, so the shifting branch below never reads a null
			// slot, even if the first flag is not 0.
			IconHelper[] vertex = new IconHelper[3] { new IconHelper(), new IconHelper(), new IconHelper() };

			while (!dataReader.CloneOptions)
			{
				// A fresh vertex object is made on each pass because the slots hold references
				// that get shifted between positions. Reading into a reused object would also
				// change a vertex that another slot still holds.
				IconHelper tmpVertex = new IconHelper();
				int returned = dataReader.JoinPage(tmpVertex, matrix, outputColorProfile);

				// Flag 0 starts an unconnected triangle. This vertex becomes the first corner, and
				// the next two vertices are read straight into slots 1 and 2; the flags returned
				// for those two are not used.
				if (returned == 0)
				{
					vertex[0] = tmpVertex;
					for (int i = 1; i < 3; i++)
					{
						int val = dataReader.JoinPage(vertex[i], matrix, outputColorProfile);
					}
				}
				else
				{
					// Flag 1 drops slot 0 and any other flag drops slot 1, so the new triangle
					// shares an edge with the previous one. Example: after A, B, C, vertex D with
					// flag 1 gives B, C, D, and with flag 2 gives A, C, D.
					if (returned == 1)
					{
						vertex[0] = vertex[1];
					}
					vertex[1] = vertex[2];
					vertex[2] = tmpVertex;
				}
				// draw only valid vertexes
				DrawTriangle(surface, alpha, vertex);
			}
		}
		// reconstructs vertex stream for free form gouraud shading
		internal static void RebuildStore(Pdf.Rendering.Core.GraphicShading shading, Pdf.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, Pdf.Graphics.PdfMatrix matrix, int alpha, int outputColorProfile)
		{
			// Same assembly as the int overload; only the surface element type differs, and with
			// it the DrawTriangle overload that is chosen.
			DeploymentTree dataReader = new DeploymentTree();

			if (!dataReader.GenerateResource(shading))
			{
				return;
			}

			IconHelper[] vertex = new IconHelper[3] { new IconHelper(), new IconHelper(), new IconHelper() };

			while (!dataReader.CloneOptions)
			{
				// A new object per pass again keeps shifted slots from sharing one vertex.
				IconHelper tmpVertex = new IconHelper();
				int returned = dataReader.JoinPage(tmpVertex, matrix, outputColorProfile);

				if (returned == 0)
				{
					vertex[0] = tmpVertex;
					for (int i = 1; i < 3; i++)
					{
						int val = dataReader.JoinPage(vertex[i], matrix, outputColorProfile);
					}
				}
				else
				{
					if (returned == 1)
					{
						vertex[0] = vertex[1];
					}
					vertex[1] = vertex[2];
					vertex[2] = tmpVertex;
				}
				// draw only valid vertexes
				DrawTriangle(surface, alpha, vertex);
			}
		}

		// reconstructs vertex stream for lattice form gouraud triangles
		internal static void ExtractReference(Pdf.Rendering.Core.GraphicShading shading, Pdf.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, Pdf.Graphics.PdfMatrix matrix, int alpha, int outputColorProfile)
		{
			// A missing VerticesPerRow entry yields the default 0, which the range check rejects.
			// The upper bound keeps verMuch * 2 from overflowing int.
			int verMuch = (int)shading.CosShading.GetKeyValueAsNumber(Pdf.Core.PdfNames.VerticesPerRow, 0);

			// check for valid value
			if (verMuch < 2 || verMuch > int.MaxValue / 2)
			{
				return;
			}

			DeploymentTree dataReader = new DeploymentTree();

			// check if decode array is correct
			if (!dataReader.GenerateResource(shading))
			{
				return;
			}

			// Two row buffers of verMuch vertices sit back to back. Example: verMuch 4 gives 8
			// slots, with the rows starting at 0 and 4.
			IconHelper[] vertex = new IconHelper[verMuch * 2];

			for (int i = 0; i < vertex.Length; i++)
			{
				vertex[i] = new IconHelper();
			}

			// read first row
			if (!dataReader.ListPane(vertex, 0, verMuch, matrix, outputColorProfile))
			{
				return;
			}

			// cur and prev row indexes
			int curRow = 0;
			// Each pass reads the next row into the half that does not hold the last completed
			// row, draws the strip between the two rows, then swaps halves. The loop exits only
			// when ListPane returns false.
			while (true)
			{
				// prepare indexes and read data if possible
				int rowN = curRow * verMuch;
				// prevRow indexes the half that the next ListPane call overwrites; rowN indexes
				// the row read one pass earlier.
				int prevRow = (1 - curRow) * verMuch;

				if (!dataReader.ListPane(vertex, prevRow, verMuch, matrix, outputColorProfile))
				{
					return;
				}

				IconHelper[] build = new IconHelper[3];

				// Each column step splits the cell between columns i-1 and i of the two rows into
				// two triangles along the diagonal from rowN+i to prevRow+i-1. Example: verMuch 3
				// gives 4 triangles per row pair.
				for (int i = 1; i < verMuch; i++)
				{
					// process first triangle afterwards second
					build[0] = vertex[rowN + i];
                    build[1] = vertex[prevRow + i - 1];
                    build[2] = vertex[rowN + (i - 1)];
                    DrawTriangle(surface, alpha, build);
                    // The second triangle keeps the diagonal in slots 0 and 1 and swaps only its
                    // third corner. This works because DrawTriangle reads the array at once and
                    // keeps no reference to it.
                    build[2] = vertex[prevRow + i];
                    DrawTriangle(surface, alpha, build);
				}
                // circulate index to create switch
				curRow = 1 - curRow;
			}
		}

		// reconstructs vertex stream for lattice form gouraud triangles
		internal static void ExtractReference(Pdf.Rendering.Core.GraphicShading shading, Pdf.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, Pdf.Graphics.PdfMatrix matrix, int alpha, int outputColorProfile)
		{
			// Same row-pair walk as the int overload, drawing through the byte DrawTriangle.
			int verMuch = (int)shading.CosShading.GetKeyValueAsNumber(Pdf.Core.PdfNames.VerticesPerRow, 0);

			// check for valid value
			if (verMuch < 2 || verMuch > int.MaxValue / 2)
			{
				return;
			}

			DeploymentTree dataReader = new DeploymentTree();

			// check if decode array is correct
			if (!dataReader.GenerateResource(shading))
			{
				return;
			}

			IconHelper[] vertex = new IconHelper[verMuch * 2];

			for (int i = 0; i < vertex.Length; i++)
			{
				vertex[i] = new IconHelper();
			}

			// read first row
			if (!dataReader.ListPane(vertex, 0, verMuch, matrix, outputColorProfile))
			{
				return;
			}

			// cur and prev row indexes
			int curRow = 0;
			while (true)
			{
				// prepare indexes and read data if possible
				int rowN = curRow * verMuch;
				int prevRow = (1 - curRow) * verMuch;

				// Overwriting this half is safe because the triangles from the previous pass have
				// already been drawn.
				if (!dataReader.ListPane(vertex, prevRow, verMuch, matrix, outputColorProfile))
				{
					return;
				}

				IconHelper[] build = new IconHelper[3];

				for (int i = 1; i < verMuch; i++)
				{
					// process first triangle afterwards second
					build[0] = vertex[rowN + i];
                    build[1] = vertex[prevRow + i - 1];
                    build[2] = vertex[rowN + (i - 1)];
                    DrawTriangle(surface, alpha, build);
                    build[2] = vertex[prevRow + i];
                    DrawTriangle(surface, alpha, build);
				}
                // circulate index to create switch
                curRow = 1 - curRow;
			}
		}

		/// <summary>
		/// Fills one triangle on an int strip surface. keywordsDisposed and activeName are passed
		/// to IntersectEdge as each corner's y and x. filterID, cancelCollection and
		/// handlerCollection are interpolated as three color channels, which are scaled by 255 and
		/// rounded, so 0..1 maps to 0..255.
		/// </summary>
		private static void DrawTriangle(Pdf.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> store, int oCannonAlpha, IconHelper[] coords)
		{
			double yMin = coords[0].keywordsDisposed;
			double yMax = coords[0].keywordsDisposed;

			for (int i = 1; i < 3; i++)
			{
				if (yMin > coords[i].keywordsDisposed)
				{
					yMin = coords[i].keywordsDisposed;
				}

				if (yMax < coords[i].keywordsDisposed)
				{
					yMax = coords[i].keywordsDisposed;
				}
			}

			// When all corners share one y the triangle has no height and can yield no crossings,
			// so it is skipped.
			if (yMin == yMax)
			{
				return;
			}

			// Rows are widened outward with floor and ceil, then clipped to 0 and height - 1.
			// Example: y from 2.3 to 7.6 visits rows 2 through 8.
			int iyMin = (int)Math.Floor(yMin);
			int iyMax = (int)Math.Ceiling(yMax);

			if (iyMin < 0)
			{
				iyMin = 0;
			}

			int width = store.Width;
			int height = store.Height;

			byte[] pixel = new byte[4];
			double[] xp = new double[3];
			double[] rp = new double[3];
			double[] gp = new double[3];
			double[] bp = new double[3];

			// Position of each channel in a 4-byte pixel: red goes to byte 2, green to byte 1,
			// blue to byte 0 and alpha to byte 3. On a little-endian machine each int therefore
			// reads 0xAARRGGBB.
			int a = 2;
            int r = 1;
            int g = 0;
            int b = 3;

			int[][] bitmap = store.Bitmap;
			// Alpha is set once because every pixel of the triangle shares it; only the three
			// color bytes change per pixel.
			pixel[b] = (byte)oCannonAlpha;

			if (iyMax >= height)
			{
				iyMax = height - 1;
			}

			for (int y = iyMin; y <= iyMax; y++)
			{
				// coord numbers
				int g1 = 0;

				// xp has room for one crossing per edge. Spans are drawn only when exactly two
				// edges hit.
				for (int i = 0; i < 3; i++)
				{
					IconHelper cIndex = coords[i];
					IconHelper nIndex = coords[(i + 1) % 3];

					// The color at each crossing is interpolated along the same edge with the same
					// y fraction as its x. The divisor cannot be zero because IntersectEdge
					// rejects horizontal edges.
					if (IntersectEdge(y, cIndex.activeName, cIndex.keywordsDisposed, nIndex.activeName, nIndex.keywordsDisposed, ref xp[g1]))
					{
						rp[g1] = cIndex.filterID + (nIndex.filterID - cIndex.filterID) * (y - cIndex.keywordsDisposed) / (nIndex.keywordsDisposed - cIndex.keywordsDisposed);
						gp[g1] = cIndex.cancelCollection + (nIndex.cancelCollection - cIndex.cancelCollection) * (y - cIndex.keywordsDisposed) / (nIndex.keywordsDisposed - cIndex.keywordsDisposed);
						bp[g1] = cIndex.handlerCollection + (nIndex.handlerCollection - cIndex.handlerCollection) * (y - cIndex.keywordsDisposed) / (nIndex.keywordsDisposed - cIndex.keywordsDisposed);
						g1++;
					}
				}

				if (g1 == 2)
				{
					int xMin, xMax, c0, c1;

					// The crossings are ordered left to right, and c0 and c1 record which
					// interpolated color belongs to each end.
					if (xp[0] < xp[1])
					{
						xMin = (int)Math.Floor(xp[0]);
						xMax = (int)Math.Ceiling(xp[1]);
						c0 = 0;
						c1 = 1;
					}
					else
					{
						xMin = (int)Math.Floor(xp[1]);
						xMax = (int)Math.Ceiling(xp[0]);
						c0 = 1;
						c1 = 0;
					}

					int ixMin = xMin;
					int ixMax = xMax;

					if (ixMin < 0)
					{
						ixMin = 0;
					}

					if (ixMax > width)
					{
						ixMax = width;
					}

					// Steps are spread over the unclipped span, so clipping at x = 0 only skips
					// ahead by ixMin - xMin steps. When xMin equals xMax the loop below does not
					// run, so the infinite or NaN step is never used.
					double deltaR = (rp[c1] - rp[c0]) / (xMax - xMin);
					double deltaG = (gp[c1] - gp[c0]) / (xMax - xMin);
					double deltaB = (bp[c1] - bp[c0]) / (xMax - xMin);

					double curR = rp[c0] + ((ixMin - xMin) * deltaR);
					double curG = gp[c0] + ((ixMin - xMin) * deltaG);
					double curB = bp[c0] + ((ixMin - xMin) * deltaB);

					// Channels advance before each write. Example: xMin 10, xMax 14 and red from 0
					// to 1 give deltaR 0.25, so pixels 10 to 13 get 0.25, 0.5, 0.75 and 1.0.
					for (int x = ixMin; x < ixMax; x++)
					{
						curR += deltaR;
						curG += deltaG;
						curB += deltaB;
						pixel[a] = (byte)(curR * 255 + 0.5);
						pixel[r] = (byte)(curG * 255 + 0.5);
						pixel[g] = (byte)(curB * 255 + 0.5);

						// The byte offset x * 4 in the int row array addresses element x.
						Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
					}
				}

			}
		}
		/// <summary>
		/// Byte-surface twin of the int overload: the same fill writes four bytes per pixel into
		/// each byte row.
		/// </summary>
		private static void DrawTriangle(Pdf.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> store, int oCannonAlpha, IconHelper[] coords)
		{
			double yMin = coords[0].keywordsDisposed;
			double yMax = coords[0].keywordsDisposed;

			for (int i = 1; i < 3; i++)
			{
				if (yMin > coords[i].keywordsDisposed)
				{
					yMin = coords[i].keywordsDisposed;
				}

				if (yMax < coords[i].keywordsDisposed)
				{
					yMax = coords[i].keywordsDisposed;
				}
			}

			if (yMin == yMax)
			{
				return;
			}

			int iyMin = (int)Math.Floor(yMin);
			int iyMax = (int)Math.Ceiling(yMax);

			if (iyMin < 0)
			{
				iyMin = 0;
			}

			int width = store.Width;
			int height = store.Height;

			byte[] pixel = new byte[4];
			double[] xp = new double[3];
			double[] rp = new double[3];
			double[] gp = new double[3];
			double[] bp = new double[3];

			// Here red goes to byte 0, green to byte 1, blue to byte 2 and alpha to byte 3, giving
			// R, G, B, A order.
			int a = 0;
            int r = 1;
            int g = 2;
            int b = 3;

			byte[][] bitmap = store.Bitmap;
			pixel[b] = (byte)oCannonAlpha;

			if (iyMax >= height)
			{
				iyMax = height - 1;
			}

			for (int y = iyMin; y <= iyMax; y++)
			{
				// coord numbers
				int g1 = 0;

				for (int i = 0; i < 3; i++)
				{
					IconHelper cIndex = coords[i];
					IconHelper nIndex = coords[(i + 1) % 3];

					if (IntersectEdge(y, cIndex.activeName, cIndex.keywordsDisposed, nIndex.activeName, nIndex.keywordsDisposed, ref xp[g1]))
					{
						rp[g1] = cIndex.filterID + (nIndex.filterID - cIndex.filterID) * (y - cIndex.keywordsDisposed) / (nIndex.keywordsDisposed - cIndex.keywordsDisposed);
						gp[g1] = cIndex.cancelCollection + (nIndex.cancelCollection - cIndex.cancelCollection) * (y - cIndex.keywordsDisposed) / (nIndex.keywordsDisposed - cIndex.keywordsDisposed);
						bp[g1] = cIndex.handlerCollection + (nIndex.handlerCollection - cIndex.handlerCollection) * (y - cIndex.keywordsDisposed) / (nIndex.keywordsDisposed - cIndex.keywordsDisposed);
						g1++;
					}
				}

				// Only a row with exactly two crossings draws a span. A row through the topmost
				// corner gets none, because each edge leaves out its upper end.
				if (g1 == 2)
				{
					int xMin, xMax, c0, c1;

					if (xp[0] < xp[1])
					{
						xMin = (int)Math.Floor(xp[0]);
						xMax = (int)Math.Ceiling(xp[1]);
						c0 = 0;
						c1 = 1;
					}
					else
					{
						xMin = (int)Math.Floor(xp[1]);
						xMax = (int)Math.Ceiling(xp[0]);
						c0 = 1;
						c1 = 0;
					}

					int ixMin = xMin;
					int ixMax = xMax;

					if (ixMin < 0)
					{
						ixMin = 0;
					}

					if (ixMax > width)
					{
						ixMax = width;
					}

					double deltaR = (rp[c1] - rp[c0]) / (xMax - xMin);
					double deltaG = (gp[c1] - gp[c0]) / (xMax - xMin);
					double deltaB = (bp[c1] - bp[c0]) / (xMax - xMin);

					double curR = rp[c0] + ((ixMin - xMin) * deltaR);
					double curG = gp[c0] + ((ixMin - xMin) * deltaG);
					double curB = bp[c0] + ((ixMin - xMin) * deltaB);

					for (int x = ixMin; x < ixMax; x++)
					{
						curR += deltaR;
						curG += deltaG;
						curB += deltaB;
						pixel[a] = (byte)(curR * 255 + 0.5);
						pixel[r] = (byte)(curG * 255 + 0.5);
						pixel[g] = (byte)(curB * 255 + 0.5);

						// Offset x * 4 is the first of pixel x's four bytes in row y.
						Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
					}
				}

			}
		}
	}
}
