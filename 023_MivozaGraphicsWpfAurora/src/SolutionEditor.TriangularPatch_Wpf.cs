/*
 * Gives the same Gouraud mesh fill for surfaces that keep the whole image in one flat array
 * instead of per-row arrays. RebuildStore and ExtractReference assemble triangles from the
 * DeploymentTree reader in the same way as the strip versions and pass each one to DrawTriangle.
 * DrawTriangle chooses the backing array and pixel byte order by testing whether the surface is a
 * PdfIntRenderingSurface or a PdfByteRenderingSurface, then fills the triangle scanline by
 * scanline.
 */
using System;

namespace Mivoza.Graphics.Wpf.Aurora
{
    partial class SolutionEditor
	{
		// reconstructs vertex stream for free form gouraud shading
		internal static void RebuildStore(Pdf.Rendering.Core.GraphicShading shading, Pdf.Rendering.RenderingSurfaces.PdfRenderingSurface surface, Pdf.Graphics.PdfMatrix matrix, int alpha, int outputColorProfile)
		{
			// GenerateResource prepares the reader and must succeed before JoinPage is called.
			DeploymentTree dataReader = new DeploymentTree();

			if (!dataReader.GenerateResource(shading))
			{
				return;
			}

			IconHelper[] vertex = new IconHelper[3] { new IconHelper(), new IconHelper(), new IconHelper() };

			while (!dataReader.CloneOptions)
			{
				// A new object per pass keeps the shifted slots from referring to the same vertex.
				IconHelper tmpVertex = new IconHelper();
				int returned = dataReader.JoinPage(tmpVertex, matrix, outputColorProfile);

				// Flag 0 begins a new triangle from three fresh vertices. Flags 1 and 2 slide the
				// window by one vertex, dropping slot 0 or slot 1 respectively.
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
		internal static void ExtractReference(Pdf.Rendering.Core.GraphicShading shading, Pdf.Rendering.RenderingSurfaces.PdfRenderingSurface surface, Pdf.Graphics.PdfMatrix matrix, int alpha, int outputColorProfile)
		{
			// The range check rejects a missing entry, which defaults to 0, and any count whose
			// doubled buffer size would overflow.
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

			// Two rows of verMuch vertices alternate between the first and second halves of this
			// array.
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

				// The loop exits only when ListPane returns false; the row it replaces has already
				// been drawn against its neighbor.
				if (!dataReader.ListPane(vertex, prevRow, verMuch, matrix, outputColorProfile))
				{
					return;
				}

				IconHelper[] build = new IconHelper[3];

				// For verMuch columns each row pair yields 2 * (verMuch - 1) triangles, split
				// along the diagonal from rowN+i to prevRow+i-1.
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
		/// Fills one triangle with edge-interpolated colors into a flat 32-bit bitmap, where pixel
		/// (x, y) starts at byte (y * width + x) * 4.
		/// </summary>
		private static void DrawTriangle(Pdf.Rendering.RenderingSurfaces.PdfRenderingSurface store, int oCannonAlpha, IconHelper[] coords)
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

			// The type test below picks both the backing array and the byte order. For an int
			// surface red lands in byte 2, green in byte 1, blue in byte 0 and alpha in byte 3;
			// for a byte surface the order is red, green, blue, alpha.
			Array bitmap = null;

			int rCoord = 0;
			int gCoord = 0;
			int bCoord = 0;
			int aCoord = 0;

			// find correct bitmap indexing
			Pdf.Rendering.RenderingSurfaces.PdfIntRenderingSurface colored_32_bitmap = store as Pdf.Rendering.RenderingSurfaces.PdfIntRenderingSurface;
			if (colored_32_bitmap != null)
			{
				bitmap = colored_32_bitmap.Bitmap;
				aCoord = 3;
				rCoord = 2;
				gCoord = 1;
				bCoord = 0;
			}
			else
			{
				Pdf.Rendering.RenderingSurfaces.PdfByteRenderingSurface renderingSurface = store as Pdf.Rendering.RenderingSurfaces.PdfByteRenderingSurface;

				if (renderingSurface != null)
				{
					rCoord = 0;
					gCoord = 1;
					bCoord = 2;
					aCoord = 3;
					bitmap = renderingSurface.Bitmap;
				}
			}

			// Alpha is written once because it is the same for every pixel of the triangle.
			pixel[aCoord] = (byte)oCannonAlpha;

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

				// Only a row with exactly two crossings draws. A row through the topmost corner
				// gets none, since each edge leaves out its upper end.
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

					// Steps span the unclipped width, and the start values skip ixMin - xMin
					// steps, so clipping at x = 0 does not shift the gradient.
					double deltaR = (rp[c1] - rp[c0]) / (xMax - xMin);
					double deltaG = (gp[c1] - gp[c0]) / (xMax - xMin);
					double deltaB = (bp[c1] - bp[c0]) / (xMax - xMin);

					double curR = rp[c0] + ((ixMin - xMin) * deltaR);
					double curG = gp[c0] + ((ixMin - xMin) * deltaG);
					double curB = bp[c0] + ((ixMin - xMin) * deltaB);

					// Each channel advances before it is written, then is scaled by 255 and
					// rounded to a byte.
					for (int x = ixMin; x < ixMax; x++)
					{
						curR += deltaR;
						curG += deltaG;
						curB += deltaB;
						pixel[rCoord] = (byte)(curR * 255 + 0.5);
						pixel[gCoord] = (byte)(curG * 255 + 0.5);
						pixel[bCoord] = (byte)(curB * 255 + 0.5);

						// change only 4 bytes (change one pixel, 32bpp)
						Buffer.BlockCopy(pixel, 0, bitmap, (y * width + x) * 4, 4);
					}
				}

			}
		}
	}
}
