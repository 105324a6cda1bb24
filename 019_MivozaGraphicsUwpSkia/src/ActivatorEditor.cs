using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Uwp.Skia
{
	/// <summary>
	/// Holds only static draw routines and no mutable static state, so every call works solely on
	/// its own arguments.
	/// </summary>
	internal class ActivatorEditor
	{
		/// <summary>
		/// 256 serves as the size of the colour tables built by the axial and radial methods, as
		/// the first index past their last entry when clamping, and as the largest chunk
		/// ReadVertices requests at once.
		/// </summary>
		internal const int previousKeywords = 256;

		/// <summary>
		/// Builds the matrix that takes a device pixel back into the coordinates in which the
		/// shading's Domain is given. It reads the shading's optional Matrix entry as six numbers;
		/// when that entry is absent, the default-constructed PdfMatrix is used. Inversion is done
		/// on instances constructed from matrix and shadingMatrix.
		/// </summary>
		private static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix matrix)
		{
			PdfMatrix shadingMatrix = new PdfMatrix();
			PdfCosArray shadingMatrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
			if (shadingMatrixArray != null)
			{
				shadingMatrix = new PdfMatrix(
					shadingMatrixArray.GetElementAsNumber(0), 
					shadingMatrixArray.GetElementAsNumber(1), 
					shadingMatrixArray.GetElementAsNumber(2), 
					shadingMatrixArray.GetElementAsNumber(3),
					shadingMatrixArray.GetElementAsNumber(4),
					shadingMatrixArray.GetElementAsNumber(5));
			}

			// The inverse device matrix is combined with the inverse shading matrix through
			// Multiply with the flag set to true; ResolveTemplate applies the product to each
			// pixel before comparing the result against Domain.
			PdfMatrix revertedMatrix = new PdfMatrix(matrix);
			revertedMatrix.Invert();
			PdfMatrix resShadingMatrix = new PdfMatrix(shadingMatrix);
			resShadingMatrix.Invert();
			revertedMatrix.Multiply(resShadingMatrix, true);
			return revertedMatrix;
		}

		/// <summary>
		/// Finds where scanline y crosses the edge (x0,y0)-(x1,y1) and writes that x into x.
		/// Horizontal edges return false, so they never count as a crossing. The end with the
		/// smaller y is inclusive and the other is not, so a scanline through the middle vertex
		/// hits only one of the edges that meet there.
		/// </summary>
		private static bool IntersectEdge(int y, double x0, double y0, double x1, double y1, ref double x)
		{
			if (y0 == y1) return false;
			if (y0 < y1)
			{
				if (y < y0 || y >= y1)
				    return false;
			}
			else
			{
				if (y < y1 || y >= y0)
				    return false;
			}

			// Linear interpolation along the edge: for the edge (0,0)-(10,10) and y = 4, x = 0 +
			// 10 * 4 / 10 = 4. The early returns above guarantee y1 - y0 is not zero here.
			x = x0 + (x1 - x0) * (y - y0) / (y1 - y0);
			return true;
		}

		/// <summary>
		/// Reads total vertices from provider into one array in chunks of at most previousKeywords
		/// (256), passing each chunk to ViewPath together with the matrix and elc. It returns null
		/// when any ViewPath call returns false, so a caller gets either every requested vertex or
		/// nothing.
		/// </summary>
		private static NetworkOptions[] ReadVertices(ProjectToken provider, long total, PdfMatrix matrix, int elc)
		{
			// A count above int.MaxValue could not be held in one array, so it is rejected before
			// any read.
			if (total > int.MaxValue) return null;
			List<NetworkOptions> read = new List<NetworkOptions>();
			while (read.Count < total)
			{
				// For total = 600 the chunks are 256, 256 and 88; the Min keeps the last chunk
				// from reading past total.
				int n = (int) Math.Min(ActivatorEditor.previousKeywords, total - read.Count);
				NetworkOptions[] chunk = new NetworkOptions[n];
				// Each slot gets its own NetworkOptions instance before ViewPath sees the chunk,
				// so no index is null and no two indices share an object.
				for (int i = 0; i < n; i++)
					chunk[i] = new NetworkOptions();
				if (!provider.ViewPath(chunk, 0, n, matrix, elc)) return null;
				read.AddRange(chunk);
			}
			return read.ToArray();
		}

        /// <summary>
        /// Draws a shading whose colour is computed directly from the point. Every pixel of the
        /// surface is mapped into shading space by the matrix from GetInverseShadingMatrix. If it
        /// lands inside Domain, its colour is calculated, converted to RGB and written as one
        /// packed int into row y. Cost is one CalculateColor call per covered pixel.
        /// </summary>
        internal static void ResolveTemplate(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int defaultAlpha, int elc)
        {
            PdfMatrix revertedMatrix = GetInverseShadingMatrix(shading, matrix);
            if (revertedMatrix == null) return;

	        // An absent Domain defaults to the unit square [0 1 0 1]; one with fewer than four
	        // numbers makes the method draw nothing.
	        PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
	        if (domain.Length < 4) return;

	        double xMin = domain.GetElementAsNumber(0);
	        double xMax = domain.GetElementAsNumber(1);
	        double yMin = domain.GetElementAsNumber(2);
	        double yMax = domain.GetElementAsNumber(3);

	        int width = ((PdfRenderingSurface) surface).Width;
	        int height = ((PdfRenderingSurface) surface).Height;

	        double[] x = new double[2];
	        double[] c;
	        byte[] pcolor = new byte[4];
	        pcolor[3] = (byte) defaultAlpha;
	        // The strip surface's bitmap is an array of rows, indexed [y][x].
	        int[][] bitmap = surface.Bitmap;

            // Pixels are sampled at their integer coordinates, not offset by half a pixel.
            for(int y = 0; y < height; y++)
            {
                for(int x1 = 0; x1 < width; x1++)
                {
                    double xr = x1;
                    double yr = y;
                    revertedMatrix.TransformPoint(ref xr, ref yr);
                    // Points outside the Domain rectangle leave the pixel untouched; the bounds
                    // are inclusive, so a point exactly on xMax still gets a colour.
                    if (xr < xMin || xr > xMax || yr < yMin || yr > yMax) continue;

                    x[0] = xr;
                    x[1] = yr;
                    // x is reused as the two-number input for every pixel; ConvertToRgb writes the
                    // result into pcolor from index 0, and pcolor[0], [1] and [2] are then read as
                    // red, green and blue.
                    c = shading.CalculateColor(x);
                    shading.ColorSpace.ConvertToRgb(c, 0, pcolor, 0, elc);
                    
                    // Packs A, R, G, B from the high byte down: with defaultAlpha 255 and RGB
                    // (255, 128, 0) the value is 0xFFFF8000, which is negative as an int because
                    // alpha reaches the sign bit, yet the addition still yields that bit pattern.
                    bitmap[y][x1] = (defaultAlpha << 24) + (pcolor[0] << 16) + (pcolor[1] << 8) + pcolor[2];
                }
            }
        }

        /// <summary>
        /// Same mapping and Domain test as the int-row overload, but each covered pixel is written
        /// as four bytes, R, G, B and then alpha, at byte offset x1 * 4 of its row.
        /// </summary>
        internal static void ResolveTemplate(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int defaultAlpha, int elc)
        {
	        PdfMatrix revertedMatrix = GetInverseShadingMatrix(shading, matrix);

	        if (revertedMatrix == null) return;

	        PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
	        if (domain.Length < 4) return;

	        double xMin = domain.GetElementAsNumber(0);
	        double xMax = domain.GetElementAsNumber(1);
	        double yMin = domain.GetElementAsNumber(2);
	        double yMax = domain.GetElementAsNumber(3);

	        int width = ((PdfRenderingSurface) surface).Width;
	        int height = ((PdfRenderingSurface) surface).Height;

	        double[] x = new double[2];
	        double[] c;
	        byte[] pcolor = new byte[4];
	        // Alpha is stored once, before the loops; every block copy below takes all four bytes
	        // of pcolor, including this one.
	        pcolor[3] = (byte) defaultAlpha;

	        byte[][] bitmap = surface.Bitmap;

	        for(int y = 0; y < height; y++)
	        {
	            for(int x1 = 0; x1 < width; x1++)
	            {
	                double xr = x1;
	                double yr = y;
	                revertedMatrix.TransformPoint(ref xr, ref yr);
	                if (xr < xMin || xr > xMax || yr < yMin || yr > yMax) continue;

	                x[0] = xr;
	                x[1] = yr;
	                c = shading.CalculateColor(x);
	                shading.ColorSpace.ConvertToRgb(c, 0, pcolor, 0, elc);

	                // Buffer.BlockCopy counts in bytes, so x1 * 4 is the first of pixel x1's four
	                // bytes.
	                Buffer.BlockCopy(pcolor, 0, bitmap[y], x1*4, 4);
                }
            }
        }

        /// <summary>
        /// Draws a colour that varies along the axis from (x0, y0) to (x1, y1) given in Coords. The
        /// colour is sampled over Domain into a 256-entry table. Each pixel is then mapped back
        /// through the inverted device matrix and projected onto the axis to get a table index, and
        /// that entry is copied into the int row. Extend decides whether pixels before the start or
        /// past the end take the first or last entry or are skipped.
        /// </summary>
        internal static void CleanPane(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int defaultAlpha, int elc)
        {
	        PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
	        if (coords == null) return;
	        // Coords needs at least four numbers; an absent or shorter array draws nothing.
	        if (coords.Length < 4) return;

	        double x0 = coords.GetElementAsNumber(0);
	        double y0 = coords.GetElementAsNumber(1);
	        double x1 = coords.GetElementAsNumber(2);
	        double y1 = coords.GetElementAsNumber(3);

	        // Domain defaults to [0 1]; a Domain with fewer than two numbers keeps that default.
	        double ds = 0, de = 1;
	        PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
	        if (domain != null)
	        {
	            if (domain.Length > 1)
	            {
	                ds = domain.GetElementAsNumber(0);
	                de = domain.GetElementAsNumber(1);
	            }
	        }

	        int width = ((PdfRenderingSurface) surface).Width;
	        int height = ((PdfRenderingSurface) surface).Height;

	        double dx = x1 - x0;
	        double dy = y1 - y0;
	        // d is the squared axis length; dividing the dot product by it makes the start point
	        // give 0 and the end point 1 before scaling by 255.
	        double d = dx*dx + dy*dy;

	        // Only the device matrix is inverted here; unlike ResolveTemplate, this method does
	        // not read the shading's Matrix entry.
	        PdfMatrix revertedMatrix = new PdfMatrix(matrix);
	        revertedMatrix.Invert();

	        int[][] pixmap = surface.Bitmap;

	        const int count = ActivatorEditor.previousKeywords;

	        double[] x = new double[1];
	        double[] c;

	        byte[] color = new byte[count*4];
	        byte[] crgb = new byte[3];

	        for (int i = 0; i < count; i++)
	        {
	            // Entry i is sampled at t = ds + (de - ds) * i / 256, so with Domain [0 1] entry
	            // 128 gets t = 0.5 and the last entry, 255, gets t = 0.99609375 rather than de
	            // itself.
	            x[0] = (de - ds) * i / 256.0 + ds;
	            c = shading.CalculateColor(x);
	            shading.ColorSpace.ConvertToRgb(c, 0, crgb, 0, elc);
	            // The int overload stores each entry as B, G, R, A, which a block copy into an int
	            // row lays out as an ARGB value on a little-endian machine.
	            color[4 * i + 3] = (byte)defaultAlpha;
	            color[4 * i + 2] = crgb[0];
	            color[4 * i + 1] = crgb[1];
	            color[4 * i + 0] = crgb[2];
	        }

	        for (int y = 0; y < height; y++)
	        {
	            for (int px = 0; px < width; px++)
	            {
	                double xp = (double) px;
	                double yp = (double) y;
	                revertedMatrix.TransformPoint(ref xp, ref yp);
	                // Projection scaled to 0..255 and truncated: for an axis from (0,0) to
	                // (100,0), a point with xp = 50 gives 50 * 100 / 10000 * 255 = 127.5, so s =
	                // 127. Truncation goes toward zero, so values between -1 and 0 become 0 and
	                // count as inside, and t from 1 up to just under 256/255 truncates to 255 and
	                // stays in range without needing Extend.
	                int s = (int) (((xp - x0)*dx + (yp - y0)*dy)/d*255);
	                // Before the start, Extend[0] makes the pixel take entry 0 and otherwise it is
	                // skipped; past the end, Extend[1] works the same way with entry 255.
	                if (s < 0)
	                {
	                    if (!shading.Extend[0]) continue;
	                    s = 0;
	                }
	                else if (s >= ActivatorEditor.previousKeywords)
	                {
	                    if (!shading.Extend[1]) continue;
	                    s = 255;
	                }

	                // Copies the four table bytes of entry s onto the four bytes of pixel px.
	                Buffer.BlockCopy(color, s*4, pixmap[y], px*4, 4);
	            }
	        }
        }

        /// <summary>
        /// Same axial drawing as the int-row overload, but targeting byte rows; only the byte order
        /// in the table differs.
        /// </summary>
        internal static void CleanPane(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int defaultAlpha, int elc)
        {
	        PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
	        if (coords == null) return;
	        if (coords.Length < 4) return;

	        double x0 = coords.GetElementAsNumber(0);
	        double y0 = coords.GetElementAsNumber(1);
	        double x1 = coords.GetElementAsNumber(2);
	        double y1 = coords.GetElementAsNumber(3);

	        double ds = 0, de = 1;
	        PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
	        if (domain != null)
	        {
	            if (domain.Length > 1)
	            {
	                ds = domain.GetElementAsNumber(0);
	                de = domain.GetElementAsNumber(1);
	            }
	        }

	        int width = ((PdfRenderingSurface) surface).Width;
	        int height = ((PdfRenderingSurface) surface).Height;

	        double dx = x1 - x0;
	        double dy = y1 - y0;
	        double d = dx * dx + dy * dy;

	        PdfMatrix revertedMatrix = new PdfMatrix(matrix);
	        revertedMatrix.Invert();

	        const int count = ActivatorEditor.previousKeywords;

	        double[] x = new double[1];
	        double[] c;

	        byte[] color = new byte[count*4];
	        byte[] crgb = new byte[3];

	        for (int i = 0; i < count; i++)
	        {
	            x[0] = (de - ds) * i / 256.0 + ds;
	            c = shading.CalculateColor(x);
	            shading.ColorSpace.ConvertToRgb(c, 0, crgb, 0, elc);
	            color[4 * i + 3] = (byte)defaultAlpha;
	            // Byte targets store each table entry in R, G, B, A order.
	            color[4 * i + 0] = crgb[0];
	            color[4 * i + 1] = crgb[1];
	            color[4 * i + 2] = crgb[2];
	        }

	        byte[][] picture = surface.Bitmap;

	        for (int y = 0; y < height; y++)
	        {
	            for (int px = 0; px < width; px++)
	            {
	                double xp = (double)px;
	                double yp = (double)y;
	                revertedMatrix.TransformPoint(ref xp, ref yp);
	                int s = (int)(((xp - x0) * dx + (yp - y0) * dy) / d * 255);
	                if (s < 0)
	                {
	                    if (!shading.Extend[0]) continue;
	                    s = 0;
	                }
	                else if (s >= ActivatorEditor.previousKeywords)
	                {
	                    if (!shading.Extend[1]) continue;
	                    s = 255;
	                }

	                Buffer.BlockCopy(color, s * 4, picture[y], px * 4, 4);
	            }
	        }
        }

        /// <summary>
        /// Draws a colour that varies between a start circle (x0, y0, r0) and an end circle (x1,
        /// y1, r1) taken from Coords. For each pixel it solves for the parameter s of the circle
        /// whose centre is centre0 + s * (centre1 - centre0) and whose radius is r0 + s * (r1 - r0)
        /// and that passes through the point. It picks one root according to Extend and the
        /// circles' layout, then uses s * 255 as the index into a 256-entry colour table sampled
        /// over Domain.
        /// </summary>
        internal static void RegisterConnection(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int defaultAlpha, int elc)
        {
	        PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
	        if (coords == null) return;
	        // Coords needs six numbers; an absent or shorter array draws nothing.
	        if (coords.Length < 6) return;

	        double x0 = coords.GetElementAsNumber(0);
	        double y0 = coords.GetElementAsNumber(1);
	        double r0 = coords.GetElementAsNumber(2);
	        double x1 = coords.GetElementAsNumber(3);
	        double y1 = coords.GetElementAsNumber(4);
	        double r1 = coords.GetElementAsNumber(5);

	        double ds = 0,
	               de = 1;
	        PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
	        if (domain != null)
	        {
	            if (domain.Length > 1)
	            {
	                ds = domain.GetElementAsNumber(0);
	                de = domain.GetElementAsNumber(1);
	            }
	        }

	        // d is the quadratic's leading coefficient, |centre1 - centre0|^2 - (r1 - r0)^2; it is
	        // zero when the distance between the centres equals the difference of the radii.
	        double d = (x0 - x1)*(x0 - x1) + (y0 - y1)*(y0 - y1) - (r0 - r1)*(r0 - r1);

	        int width = ((PdfRenderingSurface) surface).Width;
	        int height = ((PdfRenderingSurface) surface).Height;

	        PdfMatrix revertedMatrix = new PdfMatrix(matrix);
	        revertedMatrix.Invert();

	        // True when the start circle strictly contains the end circle. In that case the
	        // smaller root is preferred.
	        bool monoCircle = false;
	        if (r0 > r1)
	        {
	            // Example: centres (0,0) and (10,0) with r0 = 50 and r1 = 20 give a distance of
	            // 10, which is below 30, so monoCircle is set.
	            if (Math.Sqrt((x0 - x1)*(x0 - x1) + (y0 - y1)*(y0 - y1)) < r0 - r1)
	                monoCircle = true;
	        }

	        int[][] pixmap = surface.Bitmap;
	        const int count = ActivatorEditor.previousKeywords;

	        double[] x = new double[1];
	        double[] c;
	        byte[] color = new byte[count*4];
	        byte[] crgb = new byte[3];
	        for (int i = 0; i < count; i++)
	        {
	            x[0] = (de - ds) * i / 256.0 + ds;
	            c = shading.CalculateColor(x);
	            shading.ColorSpace.ConvertToRgb(c, 0, crgb, 0, elc);
	            color[4 * i + 3] = (byte)defaultAlpha;
	            color[4 * i + 2] = crgb[0];
	            color[4 * i + 1] = crgb[1];
	            color[4 * i + 0] = crgb[2];
	        }

	        for (int y = 0; y < height; y++)
	        {
	            for (int px = 0; px < width; px++)
	            {
	                double xp = (double) px;
	                double yp = (double) y;

	                revertedMatrix.TransformPoint(ref xp, ref yp);
	                // Expanding |p - c(s)|^2 = r(s)^2 gives d*s^2 + pb*s + pc = 0, with pb = -2 *
	                // ((p - centre0)·(centre1 - centre0) + r0 * (r1 - r0)) and pc = |p -
	                // centre0|^2 - r0^2.
	                double pb = -2*((xp - x0)*(x1 - x0) + (yp - y0)*(y1 - y0) + r0*(r1 - r0));
	                double pc = (xp - x0)*(xp - x0) + (yp - y0)*(yp - y0) - r0*r0;

	                double s;
	                if (d == 0)
	                {
	                    // With d zero the equation is linear, and its single root is taken
	                    // directly; this branch does not apply the negative-radius test further
	                    // down.
	                    s = -pc/pb;
	                }
	                else
	                {
	                    double part1 = pb*pb - 4*d*pc;
	                    // A negative discriminant means no circle of the family passes through the
	                    // point, so the pixel is left unchanged.
	                    if (part1 < 0) continue;
	                    double part2 = Math.Sqrt(part1);

	                    double s1, s2;
	                    // Dividing by a negative 2 * d reverses the order of the two roots, so the
	                    // assignments swap to keep s1 as the smaller root and s2 as the larger in
	                    // both branches.
	                    if (d > 0)
	                    {
	                        s1 = (-pb - part2)/(2*d);
	                        s2 = (-pb + part2)/(2*d);
	                    }
	                    else
	                    {
	                        s2 = (-pb - part2)/(2*d);
	                        s1 = (-pb + part2)/(2*d);
	                    }

	                    // When monoCircle is set, s1 is used unless it is negative and there is no
	                    // start extension. Otherwise s2 is used unless it is past 1 and there is
	                    // no end extension, in which case s1 is used.
	                    if (monoCircle)
	                    {
	                        if (s1 < 0 && !shading.Extend[0])
	                            s = s2;
	                        else
	                            s = s1;
	                    }
	                    else
	                    {
	                        if (s2 > 1 && !shading.Extend[1])
	                            s = s1;
	                        else
	                            s = s2;
	                    }

	                    // A root whose circle would have a negative radius describes no real
	                    // circle, so the pixel is skipped.
	                    if (r0 + s*(r1 - r0) < 0) continue;
	                }

	                // Example: both centres at (0,0), r0 = 0, r1 = 100, point (50,0): d = -10000,
	                // pb = 0, pc = 2500, the roots are -0.5 and 0.5, s = 0.5 with radius 50, so k
	                // = 127. The clamping below follows the same Extend rules as the axial case.
	                int k = (int) (s*255);
	                if (k < 0)
	                {
	                    if (!shading.Extend[0]) continue;
	                    k = 0;
	                }
	                if (k >= ActivatorEditor.previousKeywords)
	                {
	                    if (!shading.Extend[1]) continue;
	                    k = 255;
	                }

	                Buffer.BlockCopy(color, k*4, pixmap[y], px*4, 4);
	            }
	        }
        }

        /// <summary>
        /// Same radial drawing as the int-row overload, writing to byte rows and storing the table
        /// in R, G, B, A order.
        /// </summary>
        internal static void RegisterConnection(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int defaultAlpha, int elc)
        {
	        PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
	        if (coords == null) return;
	        if (coords.Length < 6) return;

	        double x0 = coords.GetElementAsNumber(0);
	        double y0 = coords.GetElementAsNumber(1);
	        double r0 = coords.GetElementAsNumber(2);
	        double x1 = coords.GetElementAsNumber(3);
	        double y1 = coords.GetElementAsNumber(4);
	        double r1 = coords.GetElementAsNumber(5);

	        double ds = 0,
	               de = 1;
	        PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
	        if (domain != null)
	        {
	            if (domain.Length > 1)
	            {
	                ds = domain.GetElementAsNumber(0);
	                de = domain.GetElementAsNumber(1);
	            }
	        }

	        double d = (x0 - x1)*(x0 - x1) + (y0 - y1)*(y0 - y1) - (r0 - r1)*(r0 - r1);

	        int width = ((PdfRenderingSurface) surface).Width;
	        int height = ((PdfRenderingSurface) surface).Height;

	        PdfMatrix revertedMatrix = new PdfMatrix(matrix);
	        revertedMatrix.Invert();

	        bool monoCircle = false;
	        if (r0 > r1)
	        {
	            if (Math.Sqrt((x0 - x1)*(x0 - x1) + (y0 - y1)*(y0 - y1)) < r0 - r1)
	                monoCircle = true;
	        }

	        const int count = ActivatorEditor.previousKeywords;

	        double[] x = new double[1];
	        double[] c;
	        byte[] color = new byte[count*4];
	        byte[] crgb = new byte[3];
	        for (int i = 0; i < count; i++)
	        {
	            x[0] = (de - ds) * i / 256.0 + ds;
	            c = shading.CalculateColor(x);
	            shading.ColorSpace.ConvertToRgb(c, 0, crgb, 0, elc);
	            color[4 * i + 3] = (byte)defaultAlpha;
	            color[4 * i + 0] = crgb[0];
	            color[4 * i + 1] = crgb[1];
	            color[4 * i + 2] = crgb[2];
	        }

	        byte[][] pixmap = surface.Bitmap;

	        for (int y = 0; y < height; y++)
	        {
	            for (int px = 0; px < width; px++)
	            {
	                double xp = (double) px;
	                double yp = (double) y;

	                revertedMatrix.TransformPoint(ref xp, ref yp);
	                double pb = -2*((xp - x0)*(x1 - x0) + (yp - y0)*(y1 - y0) + r0*(r1 - r0));
	                double pc = (xp - x0)*(xp - x0) + (yp - y0)*(yp - y0) - r0*r0;

	                double s;
	                if (d == 0)
	                {
	                    s = -pc/pb;
	                }
	                else
	                {
	                    double part1 = pb*pb - 4*d*pc;
	                    if (part1 < 0) continue;
	                    double part2 = Math.Sqrt(part1);

	                    double s1, s2;
	                    if (d > 0)
	                    {
	                        s1 = (-pb - part2)/(2*d);
	                        s2 = (-pb + part2)/(2*d);
	                    }
	                    else
	                    {
	                        s2 = (-pb - part2)/(2*d);
	                        s1 = (-pb + part2)/(2*d);
	                    }

	                    if (monoCircle)
	                    {
	                        if (s1 < 0 && !shading.Extend[0])
	                            s = s2;
	                        else
	                            s = s1;
	                    }
	                    else
	                    {
	                        if (s2 > 1 && !shading.Extend[1])
	                            s = s1;
	                        else
	                            s = s2;
	                    }

	                    if (r0 + s*(r1 - r0) < 0) continue;
	                }

	                int k = (int) (s*255);
	                if (k < 0)
	                {
	                    if (!shading.Extend[0]) continue;
	                    k = 0;
	                }
	                if (k >= ActivatorEditor.previousKeywords)
	                {
	                    if (!shading.Extend[1]) continue;
	                    k = 255;
	                }

	                Buffer.BlockCopy(color, k*4, pixmap[y], px*4, 4);
	            }
	        }
        }


        /// <summary>
        /// Draws a triangle mesh whose vertices are read one at a time from a ProjectToken set up
        /// from the shading. Each read returns a flag: 0 starts a new triangle with this vertex and
        /// the next two, and any other value forms a triangle from the new vertex and two vertices
        /// of the previous triangle. Every triangle is filled by FillTriangle as soon as it is
        /// complete, so only three vertices are held.
        /// </summary>
        internal static void BuildTeltanex(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int defaultAlpha, int elc)
        {
            ProjectToken provider = new ProjectToken();
            // If ResolvePage returns false the shading is not drawn at all.
            if (!provider.ResolvePage(shading)) return;

	        NetworkOptions[] verts = {new NetworkOptions(), new NetworkOptions(), new NetworkOptions()};
	        // Reading continues until the provider's HideEditor becomes true; the loop has no
	        // other exit.
	        while (!provider.HideEditor)
            {
                // A fresh object is used on each pass, because verts still holds references to the
                // previous triangle's vertices, and those are carried into the next triangle.
                NetworkOptions v = new NetworkOptions();
                int r = provider.DisableView(v, matrix, elc);
                if (r == 0)
                {
                    verts[0] = v;
                    for (int i = 1; i < 3; i++)
                    {
                        // For flag 0 the next two vertices are read into the existing verts[1] and
                        // verts[2] objects, and the values returned by these two reads are not
                        // examined.
                        provider.DisableView(verts[i], matrix, elc);
                    }
                }
                else
                {
                    // Flag 1 keeps the previous triangle's second and third vertices, and any
                    // other non-zero flag keeps its first and third. For example, after triangle
                    // A, B, C, flag 1 with D gives B, C, D and flag 2 with D gives A, C, D.
                    if (r == 1)
                    {
                        verts[0] = verts[1];
                    }
                    verts[1] = verts[2];
                    verts[2] = v;
                }

                ActivatorEditor.FillTriangle(surface, defaultAlpha, verts);
            }
        }

        /// <summary>
        /// Same mesh reading as the int-row overload, filling triangles on a byte-row surface.
        /// </summary>
        internal static void BuildTeltanex(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int defaultAlpha, int elc)
        {
            ProjectToken provider = new ProjectToken();
            if (!provider.ResolvePage(shading)) return;

            NetworkOptions[] verts = {new NetworkOptions(), new NetworkOptions(), new NetworkOptions()};
            while (!provider.HideEditor)
            {
                NetworkOptions v = new NetworkOptions();
                int r = provider.DisableView(v, matrix, elc);
                if (r == 0)
                {
                    verts[0] = v;
                    for (int i = 1; i < 3; i++)
                    {
                        provider.DisableView(verts[i], matrix, elc);
                    }
                }
                else
                {
                    if (r == 1)
                    {
                        verts[0] = verts[1];
                    }
                    verts[1] = verts[2];
                    verts[2] = v;
                }

                ActivatorEditor.FillTriangle(surface, defaultAlpha, verts);
            }
        }

        /// <summary>
        /// Draws a mesh given as rows of VerticesPerRow vertices: each pair of consecutive rows is
        /// split into quads, and every quad into two triangles. Only two rows are kept in vertices
        /// at a time. After a band is drawn, the older row's slots are refilled with the next row,
        /// and drawing stops when that read returns false.
        /// </summary>
        internal static void DeleteClient(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int defaultAlpha, int elc)
        {
			int verticesPerRow = (int) shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			// Fewer than two vertices per row cannot form a quad, so nothing is drawn; an absent
			// entry reads as the default 0 and ends here too.
			if(verticesPerRow < 2) return;

			ProjectToken provider = new ProjectToken();
			if (!provider.ResolvePage(shading)) return;

			// The first two rows are read together; 2L keeps the product in long, so ReadVertices
			// can reject a count above int.MaxValue instead of receiving an overflowed int.
			NetworkOptions[] vertices = ActivatorEditor.ReadVertices(provider, 2L * verticesPerRow, matrix, elc);
	        if(vertices == null)return;

	        for(int i = 0;;)
			{
				// On the first pass ib selects slots 0 to n-1, which hold the first row read, and
				// ibc selects slots n to 2n-1, which hold the second; after each swap ib again
				// points at the older of the two rows held.
				int ib = i*verticesPerRow;
				// ibc is the other row buffer; ib is refilled by the next read once drawn. i swaps
				// between 0 and 1 each pass.
				int ibc = (1 - i)*verticesPerRow;

	            NetworkOptions[] verts = new NetworkOptions[3];
	            // With VerticesPerRow = 3 there are two quads per band, at j = 1 and j = 2, so
	            // four triangles are filled.
	            for(int j = 1; j < verticesPerRow; j ++)
	            {
	                // The first triangle takes the older row at j and j - 1 and the newer row at j
	                // - 1. The second replaces its last vertex with the newer row at j, so the two
	                // share the diagonal from older[j] to newer[j-1].
	                verts[0] = vertices[ib + j];
	                verts[1] = vertices[ibc + j - 1];
	                verts[2] = vertices[ib + j - 1];
	                ActivatorEditor.FillTriangle(surface, defaultAlpha, verts);

	                verts[2] = vertices[ibc + j];
	                ActivatorEditor.FillTriangle(surface, defaultAlpha, verts);
	            }
	            // The older row, already drawn against the newer one, is overwritten with the next
	            // row; a false return ends the method, and the loop has no other exit.
	            if(!provider.ViewPath(vertices, ib, verticesPerRow, matrix, elc))return;
	            i = 1 - i;
	        }
        }

        /// <summary>
        /// Same lattice drawing as the int-row overload, filling triangles on a byte-row surface.
        /// </summary>
        internal static void DeleteClient(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int defaultAlpha, int elc)
        {
			int verticesPerRow = (int) shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if(verticesPerRow < 2) return;

			ProjectToken provider = new ProjectToken();
			if(!provider.ResolvePage(shading)) return;

			NetworkOptions[] vertices = ActivatorEditor.ReadVertices(provider, 2L * verticesPerRow, matrix, elc);
	        if(vertices == null) return;

	        for(int i = 0;;)
			{
				int ib = i*verticesPerRow;
				int ibc = (1 - i)*verticesPerRow;

	            NetworkOptions[] verts = new NetworkOptions[3];
	            for(int j = 1; j < verticesPerRow; j++)
	            {
	                verts[0] = vertices[ib + j];
	                verts[1] = vertices[ibc + j - 1];
	                verts[2] = vertices[ib + j - 1];
	                ActivatorEditor.FillTriangle(surface, defaultAlpha, verts);

	                verts[2] = vertices[ibc + j];
	                ActivatorEditor.FillTriangle(surface, defaultAlpha, verts);
	            }
	            if(!provider.ViewPath(vertices, ib, verticesPerRow, matrix, elc)) return;
	            i = 1 - i;
	        }
		}

        /// <summary>
        /// Fills one triangle on an int-row surface with colours interpolated linearly from its
        /// vertices. Each vertex's previousKeywords and timerHandle serve as its x and y. Its
        /// handlerLength, nextCategory and queryID serve as red, green and blue, scaled by 255 when
        /// written, so 1 maps to 255. For each scanline it finds the edge crossings with
        /// IntersectEdge, interpolates the colour at them, then steps the colour across the span
        /// between them.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int defaultAlpha, NetworkOptions[] verts)
        {
	        double yMin = verts[0].timerHandle;
	        double yMax = verts[0].timerHandle;
	        for (int i = 1; i < 3; i++)
	        {
	            if (yMin > verts[i].timerHandle)
	                yMin = verts[i].timerHandle;
	            if (yMax < verts[i].timerHandle)
	                yMax = verts[i].timerHandle;
	        }

	        // A triangle with all three vertices at the same y covers no scanline and is skipped.
	        if (yMin == yMax) return;

	        // Rows run from floor(yMin) to ceil(yMax), clipped to the surface: y from 2.4 to 7.6
	        // gives rows 2 to 8, and IntersectEdge then rejects rows 2 and 8 because no edge's
	        // half-open range covers them.
	        int sl = (int) Math.Floor(yMin);
	        int sr = (int) Math.Ceiling(yMax);
	        if (sl < 0)
	            sl = 0;

	        int width = ((PdfRenderingSurface) surface).Width;
	        int height = ((PdfRenderingSurface) surface).Height;

	        byte[] pictColor = new byte[4];

	        double[] x = new double[3];
	        double[] r = new double[3];
	        double[] g = new double[3];
	        double[] b = new double[3];

	        // Byte positions within the four-byte pixel, blue first and alpha last, which a block
	        // copy into an int row turns into an ARGB value on a little-endian machine.
	        const int offsetA = 3;
	        const int offsetR = 2;
	        const int offsetG = 1;
	        const int offsetB = 0;

	        int[][] picture = surface.Bitmap;

	        pictColor[offsetA] = (byte) defaultAlpha;

	        // Rows are also clipped at the bottom of the surface; a triangle lying entirely below
	        // it leaves sl greater than sr, and the loop does not run.
	        if (sr >= height)
	            sr = height - 1;

	        for (int y = sl; y <= sr; y++)
	        {
	            // Counts edges crossing this scanline.
	            int c = 0;
	            // Edges are taken as vertex 0 to 1, 1 to 2 and 2 to 0; x, r, g and b have three
	            // slots, one per edge.
	            for (int i = 0; i < 3; i++)
	            {
	                NetworkOptions verticeA = verts[i];
	                NetworkOptions verticeB = verts[(i + 1)%3];

	                if (ActivatorEditor.IntersectEdge(y, verticeA.previousKeywords, verticeA.timerHandle, verticeB.previousKeywords,
	                    verticeB.timerHandle, ref x[c]))
	                {
	                    // The colour at a crossing is interpolated by the same fraction of the
	                    // edge's height as x: for an edge from y = 0 with red 0 to y = 10 with red
	                    // 1, row 4 gets red 0.4. IntersectEdge has already excluded horizontal
	                    // edges, so the divisor is not zero.
	                    r[c] = verticeA.handlerLength + (verticeB.handlerLength - verticeA.handlerLength)*(y - verticeA.timerHandle)/
	                           (verticeB.timerHandle - verticeA.timerHandle);
	                    g[c] = verticeA.nextCategory + (verticeB.nextCategory - verticeA.nextCategory)*(y - verticeA.timerHandle)/
	                           (verticeB.timerHandle - verticeA.timerHandle);
	                    b[c] = verticeA.queryID + (verticeB.queryID - verticeA.queryID) * (y - verticeA.timerHandle)/
	                           (verticeB.timerHandle - verticeA.timerHandle);
	                    c++;
	                }
	            }

	            // Only scanlines with exactly two crossings are filled.
	            if (c == 2)
	            {
	                int sll, sll2;
	                int x0, x1;
	                int i0, i1;

	                // Orders the two crossings so that x0 and x1 index the left and the right one.
	                // sll is the left crossing rounded down and sll2 the right one rounded up, so
	                // partly covered pixels at both ends are included.
	                if (x[0] < x[1])
	                {
	                    sll = (int) Math.Floor(x[0]);
	                    sll2 = (int) Math.Ceiling(x[1]);
	                    x0 = 0;
	                    x1 = 1;
	                }
	                else
	                {
	                    sll = (int) Math.Floor(x[1]);
	                    sll2 = (int) Math.Ceiling(x[0]);
	                    x0 = 1;
	                    x1 = 0;
	                }

	                // The span is clipped to the surface, so pixels left of 0 and from width
	                // onward are not written.
	                i0 = sll;
	                i1 = sll2;
	                if (i0 < 0)
	                    i0 = 0;
	                if (i1 > width)
	                    i1 = width;

	                // The per-pixel colour step spans the unclipped width. When sll equals sll2
	                // the step is not finite, but i0 is then not below i1, so no pixel is written.
	                double mr = (r[x1] - r[x0])/(sll2 - sll);
	                double mg = (g[x1] - g[x0])/(sll2 - sll);
	                double mb = (b[x1] - b[x0])/(sll2 - sll);

	                // The starting colour is advanced past any pixels clipped on the left, so the
	                // visible part keeps the same gradient.
	                double tr = r[x0] + (i0 - sll)*mr;
	                double tg = g[x0] + (i0 - sll)*mg;
	                double tb = b[x0] + (i0 - sll)*mb;

	                // The step is added before each write, so the first pixel gets one step past
	                // the left colour and, when the right end is not clipped, the last pixel gets
	                // the right colour. Crossings at 2.3 and 5.7 with red 0 and 1 give sll = 2,
	                // sll2 = 6 and a step of 0.25, so pixels 2 to 5 get red bytes 64, 128, 191 and
	                // 255.
	                for (int xx = i0; xx < i1; xx++)
	                {
	                    tr += mr;
	                    tg += mg;
	                    tb += mb;
	                    // Adding 0.5 before the cast rounds to the nearest byte, for example 0.5 *
	                    // 255 + 0.5 = 128.
	                    pictColor[offsetR] = (byte) (tr*255 + 0.5);
	                    pictColor[offsetG] = (byte) (tg*255 + 0.5);
	                    pictColor[offsetB] = (byte) (tb*255 + 0.5);

	                    // The four bytes land on pixel xx of row y, because the block copy offset
	                    // is in bytes.
	                    Buffer.BlockCopy(pictColor, 0, picture[y], xx*4, 4);
	                }
	            }
	        }
        }

        /// <summary>
        /// Same scan conversion as the int-row FillTriangle, but the four bytes are written in R,
        /// G, B, A order into a byte row.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int defaultAlpha, NetworkOptions[] verts)
        {
	        double yMin = verts[0].timerHandle;
	        double yMax = verts[0].timerHandle;
	        for (int i = 1; i < 3; i++)
	        {
	            if (yMin > verts[i].timerHandle)
	                yMin = verts[i].timerHandle;
	            if (yMax < verts[i].timerHandle)
	                yMax = verts[i].timerHandle;
	        }

	        if (yMin == yMax) return;

	        int sl = (int) Math.Floor(yMin);
	        int sr = (int) Math.Ceiling(yMax);
	        if (sl < 0)
	            sl = 0;

	        int width = ((PdfRenderingSurface) surface).Width;
	        int height = ((PdfRenderingSurface) surface).Height;

	        byte[] pictColor = new byte[4];

	        double[] x = new double[3];
	        double[] r = new double[3];
	        double[] g = new double[3];
	        double[] b = new double[3];

	        // Byte positions for byte rows: red first, alpha last.
	        const int offsetR = 0;
	        const int offsetG = 1;
	        const int offsetB = 2;
            const int offsetA = 3;

	        byte[][] picture = surface.Bitmap;
            
	        pictColor[offsetA] = (byte) defaultAlpha;

	        if (sr >= height)
	            sr = height - 1;
            
	        for (int y = sl; y <= sr; y++)
	        {
	            int c = 0;
	            for (int i = 0; i < 3; i++)
	            {
	                NetworkOptions verticeA = verts[i];
	                NetworkOptions verticeB = verts[(i + 1)%3];

	                if (ActivatorEditor.IntersectEdge(y, verticeA.previousKeywords, verticeA.timerHandle, verticeB.previousKeywords,
	                    verticeB.timerHandle, ref x[c]))
	                {
	                    r[c] = verticeA.handlerLength + (verticeB.handlerLength - verticeA.handlerLength)*(y - verticeA.timerHandle)/
	                           (verticeB.timerHandle - verticeA.timerHandle);
	                    g[c] = verticeA.nextCategory + (verticeB.nextCategory - verticeA.nextCategory)*(y - verticeA.timerHandle)/
	                           (verticeB.timerHandle - verticeA.timerHandle);
	                    b[c] = verticeA.queryID + (verticeB.queryID - verticeA.queryID) * (y - verticeA.timerHandle)/
	                           (verticeB.timerHandle - verticeA.timerHandle);
	                    c++;
	                }
	            }

	            if (c == 2)
	            {
	                int sll, sll2;
	                int x0, x1;
	                int i0, i1;

	                if (x[0] < x[1])
	                {
	                    sll = (int) Math.Floor(x[0]);
	                    sll2 = (int) Math.Ceiling(x[1]);
	                    x0 = 0;
	                    x1 = 1;
	                }
	                else
	                {
	                    sll = (int) Math.Floor(x[1]);
	                    sll2 = (int) Math.Ceiling(x[0]);
	                    x0 = 1;
	                    x1 = 0;
	                }

	                i0 = sll;
	                i1 = sll2;
	                if (i0 < 0)
	                    i0 = 0;
	                if (i1 > width)
	                    i1 = width;

	                double mr = (r[x1] - r[x0])/(sll2 - sll);
	                double mg = (g[x1] - g[x0])/(sll2 - sll);
	                double mb = (b[x1] - b[x0])/(sll2 - sll);

	                double tr = r[x0] + (i0 - sll)*mr;
	                double tg = g[x0] + (i0 - sll)*mg;
	                double tb = b[x0] + (i0 - sll)*mb;

	                for (int xx = i0; xx < i1; xx++)
	                {
	                    tr += mr;
	                    tg += mg;
	                    tb += mb;
	                    pictColor[offsetR] = (byte) (tr*255 + 0.5);
	                    pictColor[offsetG] = (byte) (tg*255 + 0.5);
	                    pictColor[offsetB] = (byte) (tb*255 + 0.5);

	                    Buffer.BlockCopy(pictColor, 0, picture[y], xx * 4, 4);
	                }
	            }
	        }
        }

        /// <summary>
        /// General-surface form of the point-based shading, with the same mapping, Domain test and
        /// colour calculation. Each pixel is then written into whichever flat bitmap the surface
        /// has, at pixel index y * width + x1. A surface that is neither an int nor a byte surface
        /// receives nothing, although colours are still calculated for it.
        /// </summary>
        internal static void ResolveTemplate(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int defaultAlpha, int elc)
        {
	        PdfMatrix revertedMatrix = GetInverseShadingMatrix(shading, matrix);

	        if (revertedMatrix == null) return;

	        PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
	        if (domain.Length < 4) return;

	        double xMin = domain.GetElementAsNumber(0);
	        double xMax = domain.GetElementAsNumber(1);
	        double yMin = domain.GetElementAsNumber(2);
	        double yMax = domain.GetElementAsNumber(3);

	        int width = surface.Width;
	        int height = surface.Height;

	        double[] x = new double[2];
	        double[] c;
	        byte[] pcolor = new byte[4];
	        pcolor[3] = (byte) defaultAlpha;

	        for (int y = 0; y < height; y++)
	        {
	            for (int x1 = 0; x1 < width; x1++)
	            {
	                double xr = x1;
	                double yr = y;
	                revertedMatrix.TransformPoint(ref xr, ref yr);
	                if (xr < xMin || xr > xMax || yr < yMin || yr > yMax) continue;

	                x[0] = xr;
	                x[1] = yr;
	                c = shading.CalculateColor(x);
	                shading.ColorSpace.ConvertToRgb(c, 0, pcolor, 0, elc);

	                // The surface type is tested again for every pixel; both bitmap kinds hold the
	                // image as one array, row after row.
	                PdfIntRenderingSurface int32Surface = surface as PdfIntRenderingSurface;
	                if (int32Surface != null)
	                {
	                    int[] pix = int32Surface.Bitmap;
	                    // Same ARGB packing as the int-row overload.
	                    pix[y*width + x1] = (defaultAlpha << 24) + (pcolor[0] << 16) + (pcolor[1] << 8) + pcolor[2];
	                }
	                else
	                {
	                    PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
	                    if (byteSurface != null)
	                    {
	                        byte[] pix = byteSurface.Bitmap;
	                        // Byte bitmaps hold four bytes per pixel, so the pixel index is
	                        // multiplied by 4 to get the byte offset.
	                        Buffer.BlockCopy(pcolor, 0, pix, (y*width + x1)*4, 4);
	                    }
	                }
	            }
	        }
        }

        /// <summary>
        /// General-surface form of the axial shading. The table's byte order is chosen from the
        /// surface type, and pixels are copied into the flat bitmap at byte offset (y * width + px)
        /// * 4.
        /// </summary>
        internal static void CleanPane(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int defaultAlpha, int elc)
        {
	        PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
	        if (coords == null) return;
	        if (coords.Length < 4) return;

	        double x0 = coords.GetElementAsNumber(0);
	        double y0 = coords.GetElementAsNumber(1);
	        double x1 = coords.GetElementAsNumber(2);
	        double y1 = coords.GetElementAsNumber(3);

	        double ds = 0, de = 1;
	        PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
	        if (domain != null)
	        {
				if(domain.Length > 1)
				{
					ds = domain.GetElementAsNumber(0);
					de = domain.GetElementAsNumber(1);
				}
	        }

	        int width = surface.Width;
	        int height = surface.Height;

			double dx = x1 - x0;
			double dy = y1 - y0;
			double d = dx * dx + dy * dy;

			PdfMatrix revertedMatrix = new PdfMatrix(matrix);
			revertedMatrix.Invert();

	        // offsetA, offsetR and offsetG hold the byte positions for crgb[0], crgb[1] and
	        // crgb[2], and alf holds the one for alpha: 2, 1, 0 and 3 for int bitmaps, giving B,
	        // G, R, A in memory, and 0, 1, 2 and 3 for byte bitmaps, giving R, G, B, A.
	        Array bitmap = null;
	        int offsetA = 0;
	        int offsetR = 0;
	        int offsetG = 0;
	        int alf = 0;
	        PdfIntRenderingSurface int32Surface = surface as PdfIntRenderingSurface;
	        if (int32Surface != null)
	        {
	            bitmap = int32Surface.Bitmap;
	            alf = 3;
	            offsetA = 2;
	            offsetR = 1;
	            offsetG = 0;
	        }
	        else
	        {
	            PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
	            if (byteSurface != null)
	            {
	                offsetA = 0;
	                offsetR = 1;
	                offsetG = 2;
	                alf = 3;
	                bitmap = byteSurface.Bitmap;
	            }
	        }

	        // bitmap stays null only when the surface is neither kind, and then the method ends
	        // without drawing.
	        if (bitmap != null)
	        {
	            double[] x = new double[1];
	            double[] c;

	            byte[] color = new byte[ActivatorEditor.previousKeywords*4];
	            byte[] crgb = new byte[3];

	            for (int i = 0; i < ActivatorEditor.previousKeywords; i++)
	            {
	                x[0] = (de - ds)*i/256.0 + ds;
	                c = shading.CalculateColor(x);
	                shading.ColorSpace.ConvertToRgb(c, 0, crgb, 0, elc);
	                color[4*i + alf] = (byte) defaultAlpha;
	                color[4*i + offsetA] = crgb[0];
	                color[4*i + offsetR] = crgb[1];
	                color[4*i + offsetG] = crgb[2];
	            }

	            for (int y = 0; y < height; y++)
	            {
	                for (int px = 0; px < width; px++)
	                {
	                    double xp = px;
	                    double yp = y;
	                    revertedMatrix.TransformPoint(ref xp, ref yp);
	                    // Same index computation and Extend handling as the strip overloads.
	                    int s = (int) (((xp - x0)*dx + (yp - y0)*dy)/d*255);
	                    if (s < 0)
	                    {
	                        if (!shading.Extend[0]) continue;
	                        s = 0;
	                    }
	                    else if (s >= ActivatorEditor.previousKeywords)
	                    {
	                        if (!shading.Extend[1]) continue;
	                        s = 255;
	                    }

	                    // Buffer.BlockCopy accepts the int or byte array through Array and counts
	                    // in bytes, so one call serves both bitmap kinds.
	                    Buffer.BlockCopy(color, s*4, bitmap, (y*width + px)*4, 4);
	                }
	            }
	        }
        }

        /// <summary>
        /// General-surface form of the radial shading: root selection as in the strip overloads,
        /// table layout and output as in the general axial method.
        /// </summary>
        internal static void RegisterConnection(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int defaultAlpha, int elc)
        {
	        PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
	        if (coords == null) return;
	        if (coords.Length < 6) return;

	        double x0 = coords.GetElementAsNumber(0);
	        double y0 = coords.GetElementAsNumber(1);
	        double r0 = coords.GetElementAsNumber(2);
	        double x1 = coords.GetElementAsNumber(3);
	        double y1 = coords.GetElementAsNumber(4);
	        double r1 = coords.GetElementAsNumber(5);

	        double ds = 0,
	               de = 1;
	        PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
	        if (domain != null)
	        {
	            if (domain.Length > 1)
	            {
	                ds = domain.GetElementAsNumber(0);
	                de = domain.GetElementAsNumber(1);
	            }
	        }

	        double d = (x0 - x1)*(x0 - x1) + (y0 - y1)*(y0 - y1) - (r0 - r1)*(r0 - r1);

	        int width = surface.Width;
	        int height = surface.Height;

	        PdfMatrix revertedMatrix = new PdfMatrix(matrix);
	        revertedMatrix.Invert();

	        bool monoCircle = false;
	        if (r0 > r1)
	        {
	            if (Math.Sqrt((x0 - x1)*(x0 - x1) + (y0 - y1)*(y0 - y1)) < r0 - r1)
	                monoCircle = true;
	        }

	        Array bitmap = null;
	        int offsetA = 0;
	        int offsetR = 0;
	        int offsetG = 0;
	        int alf = 0;
	        PdfIntRenderingSurface int32Surface = surface as PdfIntRenderingSurface;
	        if (int32Surface != null)
	        {
	            bitmap = int32Surface.Bitmap;
	            alf = 3;
	            offsetA = 2;
	            offsetR = 1;
	            offsetG = 0;
	        }
	        else
	        {
	            PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
	            if (byteSurface != null)
	            {
	                offsetA = 0;
	                offsetR = 1;
	                offsetG = 2;
	                alf = 3;
	                bitmap = byteSurface.Bitmap;
	            }
	        }

	        if (bitmap != null)
	        {

	            double[] x = new double[1];
	            double[] c;
	            // 1024 bytes is previousKeywords (256) entries of four bytes each.
	            byte[] color = new byte[1024];
	            byte[] crgb = new byte[3];
	            for (int i = 0; i < ActivatorEditor.previousKeywords; i++)
	            {
	                x[0] = (de - ds)*i/256.0 + ds;
	                c = shading.CalculateColor(x);
	                shading.ColorSpace.ConvertToRgb(c, 0, crgb, 0, elc);
	                color[4*i + alf] = (byte) defaultAlpha;
	                color[4*i + offsetA] = crgb[0];
	                color[4*i + offsetR] = crgb[1];
	                color[4*i + offsetG] = crgb[2];
	            }

	            for (int y = 0; y < height; y++)
	            {
	                for (int px = 0; px < width; px++)
	                {
	                    double xp = px;
	                    double yp = y;

	                    revertedMatrix.TransformPoint(ref xp, ref yp);
	                    double pb = -2*((xp - x0)*(x1 - x0) + (yp - y0)*(y1 - y0) + r0*(r1 - r0));
	                    double pc = (xp - x0)*(xp - x0) + (yp - y0)*(yp - y0) - r0*r0;

	                    double s;
	                    if (d == 0)
	                    {
	                        s = -pc/pb;
	                    }
	                    else
	                    {
	                        double part1 = pb*pb - 4*d*pc;
	                        if (part1 < 0) continue;
	                        double part2 = Math.Sqrt(part1);

	                        double s1, s2;
	                        if (d > 0)
	                        {
	                            s1 = (-pb - part2)/(2*d);
	                            s2 = (-pb + part2)/(2*d);
	                        }
	                        else
	                        {
	                            s2 = (-pb - part2)/(2*d);
	                            s1 = (-pb + part2)/(2*d);
	                        }

	                        if (monoCircle)
	                        {
	                            if (s1 < 0 && !shading.Extend[0])
	                                s = s2;
	                            else
	                                s = s1;
	                        }
	                        else
	                        {
	                            if (s2 > 1 && !shading.Extend[1])
	                                s = s1;
	                            else
	                                s = s2;
	                        }

	                        if (r0 + s*(r1 - r0) < 0) continue;
	                    }

	                    int k = (int) (s*255);
	                    if (k < 0)
	                    {
	                        if (!shading.Extend[0]) continue;
	                        k = 0;
	                    }
	                    if (k >= ActivatorEditor.previousKeywords)
	                    {
	                        if (!shading.Extend[1]) continue;
	                        k = 255;
	                    }

	                    Buffer.BlockCopy(color, k*4, bitmap, (y*width + px)*4, 4);
	                }
	            }
	        }
        }

        /// <summary>
        /// General-surface form of the streamed triangle mesh; each triangle goes to the general
        /// FillTriangle.
        /// </summary>
        internal static void BuildTeltanex(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int defaultAlpha, int elc)
        {
            ProjectToken provider = new ProjectToken();
            if (!provider.ResolvePage(shading)) return;

            NetworkOptions[] verts = {new NetworkOptions(), new NetworkOptions(), new NetworkOptions()};
			while(!provider.HideEditor)
			{
				NetworkOptions v = new NetworkOptions();
				int r = provider.DisableView(v, matrix, elc);
				if(r == 0)
				{
					verts[0] = v;
					for(int i = 1; i < 3; i++)
					{
						provider.DisableView(verts[i], matrix, elc);
					}
				}
				else
				{
					if(r == 1)
					{
						verts[0] = verts[1];
					}
					verts[1] = verts[2];
					verts[2] = v;
				}

                ActivatorEditor.FillTriangle(surface, defaultAlpha, verts);
			}
        }

        /// <summary>
        /// General-surface form of the row-based mesh, with the same two-row buffer and refill
        /// order as the strip overloads.
        /// </summary>
        internal static void DeleteClient(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int defaultAlpha, int elc)
        {
			int verticesPerRow = (int) shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if(verticesPerRow < 2) return;

			ProjectToken provider = new ProjectToken();
			if (!provider.ResolvePage(shading)) return;

			NetworkOptions[] vertices = ActivatorEditor.ReadVertices(provider, 2L * verticesPerRow, matrix, elc);
	        if(vertices == null)return;

	        for(int i = 0;;)
			{
				int ib = i*verticesPerRow;
				int ibc = (1 - i)*verticesPerRow;

	            NetworkOptions[] verts = new NetworkOptions[3];
	            for(int j = 1; j < verticesPerRow; j ++)
	            {
	                verts[0] = vertices[ib + j];
	                verts[1] = vertices[ibc + j - 1];
	                verts[2] = vertices[ib + j - 1];
	                ActivatorEditor.FillTriangle(surface, defaultAlpha, verts);

	                verts[2] = vertices[ibc + j];
	                ActivatorEditor.FillTriangle(surface, defaultAlpha, verts);
	            }
	            if(!provider.ViewPath(vertices, ib, verticesPerRow, matrix, elc))return;
	            i = 1 - i;
	        }
        }

        /// <summary>
        /// General-surface form of FillTriangle; the scan conversion and colour stepping match the
        /// strip versions, while the byte layout and the flat bitmap are chosen from the surface
        /// type.
        /// </summary>
        private static void FillTriangle(PdfRenderingSurface surface, int defaultAlpha, NetworkOptions[] verts)
        {
	        double yMin = verts[0].timerHandle;
	        double yMax = verts[0].timerHandle;
	        for (int i = 1; i < 3; i++)
	        {
	            if (yMin > verts[i].timerHandle)
	                yMin = verts[i].timerHandle;
	            if (yMax < verts[i].timerHandle)
	                yMax = verts[i].timerHandle;
	        }

	        if (yMin == yMax) return;

	        int sl = (int) Math.Floor(yMin);
	        int sr = (int) Math.Ceiling(yMax);
	        if (sl < 0)
	            sl = 0;

	        int width = surface.Width;
	        int height = surface.Height;

	        byte[] pictColor = new byte[4];

	        double[] x = new double[3];
	        double[] r = new double[3];
	        double[] g = new double[3];
	        double[] b = new double[3];

	        Array picture = null;
	        int offsetA = 0;
	        int offsetR = 0;
	        int offsetG = 0;
	        int offsetB = 0;

	        // Int bitmaps take B, G, R, A and byte bitmaps take R, G, B, A, matching the other
	        // writers in this class.
	        PdfIntRenderingSurface int32Surface = surface as PdfIntRenderingSurface;
	        if (int32Surface != null)
	        {
	            picture = int32Surface.Bitmap;
	            offsetA = 3;
	            offsetR = 2;
	            offsetG = 1;
	            offsetB = 0;
	        }
	        else
	        {
	            PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
	            if (byteSurface != null)
	            {
	                offsetR = 0;
	                offsetG = 1;
	                offsetB = 2;
	                offsetA = 3;
	                picture = byteSurface.Bitmap;
	            }
	        }

	        pictColor[offsetA] = (byte) defaultAlpha;

	        if (sr >= height)
	            sr = height - 1;

	        for (int y = sl; y <= sr; y++)
	        {
	            int c = 0;
	            for (int i = 0; i < 3; i++)
	            {
	                NetworkOptions verticeA = verts[i];
	                NetworkOptions verticeB = verts[(i + 1)%3];

	                if (ActivatorEditor.IntersectEdge(y, verticeA.previousKeywords, verticeA.timerHandle, verticeB.previousKeywords,
	                    verticeB.timerHandle, ref x[c]))
	                {
	                    r[c] = verticeA.handlerLength + (verticeB.handlerLength - verticeA.handlerLength)*(y - verticeA.timerHandle)/
	                           (verticeB.timerHandle - verticeA.timerHandle);
	                    g[c] = verticeA.nextCategory + (verticeB.nextCategory - verticeA.nextCategory)*(y - verticeA.timerHandle)/
	                           (verticeB.timerHandle - verticeA.timerHandle);
	                    b[c] = verticeA.queryID + (verticeB.queryID - verticeA.queryID) * (y - verticeA.timerHandle)/
	                           (verticeB.timerHandle - verticeA.timerHandle);
	                    c++;
	                }
	            }

	            if (c == 2)
	            {
	                int sll, sll2;
	                int x0, x1;
	                int i0, i1;

	                if (x[0] < x[1])
	                {
	                    sll = (int) Math.Floor(x[0]);
	                    sll2 = (int) Math.Ceiling(x[1]);
	                    x0 = 0;
	                    x1 = 1;
	                }
	                else
	                {
	                    sll = (int) Math.Floor(x[1]);
	                    sll2 = (int) Math.Ceiling(x[0]);
	                    x0 = 1;
	                    x1 = 0;
	                }

	                i0 = sll;
	                i1 = sll2;
	                if (i0 < 0)
	                    i0 = 0;
	                if (i1 > width)
	                    i1 = width;

	                double mr = (r[x1] - r[x0])/(sll2 - sll);
	                double mg = (g[x1] - g[x0])/(sll2 - sll);
	                double mb = (b[x1] - b[x0])/(sll2 - sll);

	                double tr = r[x0] + (i0 - sll)*mr;
	                double tg = g[x0] + (i0 - sll)*mg;
	                double tb = b[x0] + (i0 - sll)*mb;

	                for (int xx = i0; xx < i1; xx++)
	                {
	                    tr += mr;
	                    tg += mg;
	                    tb += mb;
	                    pictColor[offsetR] = (byte) (tr*255 + 0.5);
	                    pictColor[offsetG] = (byte) (tg*255 + 0.5);
	                    pictColor[offsetB] = (byte) (tb*255 + 0.5);
	                    // Pixel (xx, y) starts at byte (y * width + xx) * 4 in either bitmap kind.
	                    Buffer.BlockCopy(pictColor, 0, picture, (y*width + xx)*4, 4);
	                }
	            }
	        }
        }
	}
}
