/*
 * Rasterizes PDF shadings pixel by pixel into 32-bit bitmaps, with one overload for strip surfaces
 * with int rows, one for strip surfaces with byte rows, and one for regular surfaces with a single
 * flat array, for each shading family. Function-based shadings map every device pixel back through
 * the inverted device transform and shading Matrix and evaluate the shading there. Axial and
 * radial shadings first build a 256-entry color table over the Domain, then solve a position
 * parameter for each pixel and copy the matching entry. Triangle meshes are read through
 * TeltanexOptions, which must first be bound with RebuildDirectory, either vertex by vertex with a
 * flag or row by row for lattices, and each triangle goes to FillTriangle, which uses
 * IntersectEdge per row and interpolates vertex colors. Pixels outside a Domain, past a
 * non-extended end, or outside every triangle keep their previous value.
 */
using System; 
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;


namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
	/// Renders PDF shadings onto rendering surfaces.
	/// </summary>
	/// <remarks>
	/// Supports function-based, axial and radial shadings as well as free-form and lattice-form triangle meshes,
	/// both for strip rendering surfaces and for regular rendering surfaces.
	/// </remarks>
    internal class QueueLayout
    {

        /// <summary>
        /// Size of the axial and radial color tables: 0x100 is 256 entries of four bytes, which
        /// fills the 1024-byte buffers. It is also the fract value from which a pixel counts as
        /// past the end of the axis. Since a table entry starts at fract*4, any fract of 256 or
        /// more must be clamped to 255 or skipped before the copy.
        /// </summary>
        internal const int parentReason = 0x100;
		
        
        /// <summary>
        /// Nothing is set up here: every method of the class is static and keeps its working data
        /// in locals.
        /// </summary>
        public QueueLayout()
        {
        }

        /// <summary>
        /// Builds the mapping from device pixel coordinates to the shading's own space by inverting
        /// the device transform and combining it with the inverse of the optional Matrix entry, so
        /// UpdateEmulator can evaluate the shading function directly at each pixel and test the
        /// result against Domain. The inversion is done on a new matrix built from transform, not
        /// on transform itself.
        /// </summary>
        private static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix transform)
        {
            var shadingMatrix = new PdfMatrix();
            // Matrix is optional; when present its elements 0 to 5 are passed in order to the
            // constructor, otherwise the default-constructed matrix is the one inverted below.
            var matrix = shading.CosShading[PdfNames.Matrix] as PdfCosArray;

            if (matrix != null)
            {
                shadingMatrix = new PdfMatrix(matrix.GetElementAsNumber(0),
                    matrix.GetElementAsNumber(1), matrix.GetElementAsNumber(2),
                    matrix.GetElementAsNumber(3), matrix.GetElementAsNumber(4),
                    matrix.GetElementAsNumber(5));
            }

            var result = new PdfMatrix(transform);
            result.Invert();

            var inverseShading = new PdfMatrix(shadingMatrix);
            inverseShading.Invert();

            // The result must take device points into shading space. The boolean passed to
            // Multiply controls how the two inverses are combined, and for matrices that do not
            // commute a different order gives a different mapping.
            result.Multiply(inverseShading, true);
            return result;
        }

        /// <summary>
        /// Returns true when the horizontal line at the whole-number y touches the edge, counting
        /// both endpoints as inside, and writes the crossing into x. For the edge (0,0)-(10,4) and
        /// y = 2 it gives x = 0 + 10*2/4 = 5. Horizontal edges return false, which also keeps
        /// FillTriangle's color interpolation from dividing by a zero edge height.
        /// </summary>
        private static bool IntersectEdge(int y, double x0, double y0, double x1,
            double y1, ref double x)
        {
            // find an intersection of the edge with the horizontal line at the given y and interpolate x from the start and end points
            // horizontal line y. Edge start = x0, y0, end = x1, y1
            if (y0 == y1)
            {
                return false;
            }

            // Edges may run upward or downward, so the inclusive range test is made against the
            // lower and the upper of y0 and y1 in two separate branches.
            if (y0 < y1)
            {
                if (y < y0 || y > y1) // interval doesn't contain point
                {
                    return false;
                }
            }
            else if (y < y1 || y > y0) // interval doesn't contain point
            {
                return false;
            }

            // x moves by the same fraction of the way from x0 to x1 as y does from y0 to y1; on
            // every false return x keeps the value it had.
            x = x0 + (x1 - x0)*(y - y0)/
                              (y1 - y0);
            return true;
        }

        /// <summary>
        /// Function-based shading for strip surfaces with int rows. Every pixel is mapped into
        /// shading space, tested against Domain, evaluated through the shading function and its
        /// color space, and stored as one packed int in row y, column x.
        /// </summary>
        internal static void UpdateEmulator(GraphicShading shading, PdfStripRenderingSurface<int> surface,
            PdfMatrix transform, int alpha, int renderingIntent)
        {
			 PdfMatrix matrix = GetInverseShadingMatrix(shading, transform);
            if (matrix == null)
                return;
			
			// Domain lists xmin, xmax, ymin, ymax; when it is absent the unit square 0..1 by 0..1
			// is used, and a Domain with fewer than four numbers stops rendering before any pixel
			// is touched.
			PdfCosArray cosArray = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			
			if (cosArray.Length < 4)
                return;
			
			var xMin = cosArray.GetElementAsNumber(0);
			var xMax = cosArray.GetElementAsNumber(1);
			var yMin = cosArray.GetElementAsNumber(2);
			var yMax = cosArray.GetElementAsNumber(3);
			int width = surface.Width;
			int height = surface.Height;
			// The input array and color bytes are allocated once and reused for every pixel of the
			// surface.
			var values = new double[2];
			double[] vaulesCalculated;
			byte[] colorsRgba = new byte[4];
			colorsRgba[3] = (byte)alpha;
			var bitmap = surface.Bitmap;

			for (int y = 0; y < height; y++)
			{
                for (int x = 0; x < width; x++)
				{
					double xt = x;
					double yt = y;
					// Maps the pixel's whole-number coordinates into shading space; a pixel
					// landing at (0.5, 1.2) with the default Domain is skipped, since 1.2 exceeds
					// ymax 1, and keeps its old value.
					matrix.TransformPoint(ref xt, ref yt);
					// check whether a point belongs to a domain
					if (xt < xMin || xt > xMax || yt < yMin || yt > yMax)
						continue;
					values[0] = xt;
					values[1] = yt;
                    // CalculateColor returns the color-space components at the point, and
                    // ConvertToRgb writes them as bytes into colorsRgba, read back here as red,
                    // green and blue at indices 0 to 2.
                    vaulesCalculated = shading.CalculateColor(values);
                    shading.ColorSpace.ConvertToRgb(vaulesCalculated, 0, colorsRgba, 0, renderingIntent);
					// Packs alpha, red, green, blue from the high byte to the low; alpha 255 with
					// color (16, 32, 48) gives 0xFF102030. The alpha argument is used directly,
					// not colorsRgba[3].
					bitmap[y][x] = ((alpha << 0x18) + (colorsRgba[0] << 0x10) + (colorsRgba[1] << 8) + (colorsRgba[2]));
				}
			}
        }

        /// <summary>
        /// Same mapping and Domain test as the int overload, but each pixel is written as four
        /// bytes R, G, B, A into its row array, so a row spans width*4 bytes.
        /// </summary>
        internal static void UpdateEmulator(GraphicShading shading,
            PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int renderingIntent)
        {
            PdfMatrix matrix = GetInverseShadingMatrix(shading, transform);
            if (matrix == null)
                return;

            var cosArray = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (cosArray.Length < 4)
                return;

            var xMin = cosArray.GetElementAsNumber(0);
            var xMax = cosArray.GetElementAsNumber(1);
            var yMin = cosArray.GetElementAsNumber(2);
            var yMax = cosArray.GetElementAsNumber(3);

            var width = surface.Width;
            var height = surface.Height;

            var values = new double[2];
            double[] valuesCalc;
            var colorsRgba = new byte[4];
            // Index 3 carries the alpha and goes out with every four-byte copy below, so it is set
            // once here and never changes inside the loops.
            colorsRgba[3] = (byte) alpha;
            var imageBits = surface.Bitmap;

            for (var y = 0; y < height; y++)
            {
                for (var x = 0; x < width; x++)
                {
                    double xt = x;
                    double yt = y;
                    matrix.TransformPoint(ref xt, ref yt);

                    // check whether a point belongs to a domain
                    if (xt < xMin || xt > xMax || yt < yMin || yt > yMax)
                        continue;

                    values[0] = xt;
                    values[1] = yt;
                    valuesCalc = shading.CalculateColor(values);
                    shading.ColorSpace.ConvertToRgb(valuesCalc, 0, colorsRgba, 0, renderingIntent);
					// Buffer.BlockCopy counts offsets in bytes, so column x starts at byte x*4 of
					// row y.
					Buffer.BlockCopy(colorsRgba, 0, imageBits[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Axial shading for strip surfaces with int rows. The 256 colors along the axis are
        /// computed once; then each pixel is projected onto the line from p0 to p1 and the entry
        /// for its position is copied in. Beyond either end a pixel takes the end color only when
        /// the matching Extend flag is set, and otherwise keeps its old value.
        /// </summary>
        internal static void ToggleBitmap(GraphicShading shading, PdfStripRenderingSurface<int> surface,
            PdfMatrix transform, int alpha, int renderingIntent)
        {
			// Coords must hold at least four numbers, read as x0, y0, x1, y1; if Coords is absent
			// or shorter nothing is drawn.
			PdfCosArray cosArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (cosArray == null)
                return;
			
			if (cosArray.Length < 4)
                return;
			
			
			var p0X = cosArray.GetElementAsNumber(0);
			var p0Y = cosArray.GetElementAsNumber(1);
			var p1X = cosArray.GetElementAsNumber(2);
			var p1Y = cosArray.GetElementAsNumber(3);
			// Calc axis t from domain
			double t0 = 0.0, t1 = 1.0;
			// Domain is optional here: when it has at least two numbers they replace the default
			// range 0 to 1, and an absent or shorter Domain leaves the defaults.
			cosArray = shading.CosShading[PdfNames.Domain] as PdfCosArray; 
			
			if (cosArray?.Length > 1)
			{
				t0 = cosArray.GetElementAsNumber(0);
				t1 = cosArray.GetElementAsNumber(1);
			}
			
			int width = surface.Width;
			int height = surface.Height;
			
			var dx = p1X - p0X;
			var dy = p1Y - p0Y;
			// dist is the squared axis length, so dividing the dot product of (pixel - p0) and the
			// axis by it gives the position along the axis, 0 at p0 and 1 at p1, with no square
			// root.
			var dist = dx*dx + dy*dy;

			var newTransform = new PdfMatrix(transform);
			// Only the device transform is inverted here; no shading Matrix is applied on the
			// axial path.
			newTransform.Invert();
			var bitmap = surface.Bitmap;
			// 256 gradient colors, 4 bytes each
			var colorsBuffer = new byte[1024];
			var colorsRgb = new byte[3];
			// color index in buffer from exact color in gradient
			int offsetA = 3, offsetR = 2, offsetG = 1, offsetB = 0;

			var vs = new Double[1];
			double[] colorsFromGrad;

			// Entry i fills bytes 4i to 4i+3 using the offsets above. For int rows the byte order
			// B, G, R, A means that on a little-endian platform each entry, read as an int,
			// matches the alpha, red, green, blue packing that UpdateEmulator writes.
			for (var i = 0; i < QueueLayout.parentReason; i++)
			{
				// Entry i samples the parameter at t0 + (t1 - t0)*i/256, so with Domain 0 to 1
				// entry 128 is 0.5 and the last entry, 255, is 255/256 rather than t1 itself.
				vs[0] = (t1 - t0)*i/(256) + t0;
				colorsFromGrad = shading.CalculateColor(vs);
				shading.ColorSpace.ConvertToRgb(colorsFromGrad, 0, colorsRgb, 0, renderingIntent);
				colorsBuffer[4*i + offsetA] = (byte) alpha;
				colorsBuffer[4*i + offsetR] = colorsRgb[0];
				colorsBuffer[4*i + offsetG] = colorsRgb[1];
				colorsBuffer[4*i + offsetB] = colorsRgb[2];
			}

			for (var y = 0; y < height; y++)
			{
				for (var x = 0; x < width; x++)
				{
					double xt = x;
					double yt = y;
					newTransform.TransformPoint(ref xt, ref yt);
					// calc fraction
					var fract = (int) ((((xt - p0X) * dx) + ((yt - p0Y) * dy)) / dist * 255.0);

					// fract is the axis position times 255, cut toward zero by the int cast: a
					// pixel at the midpoint gives 127, one at p1 gives 255, and a position just
					// below 0, above -1/255, also becomes 0. Only values below 0 or at 256 and
					// above fall outside the table.
					if (fract < 0)
					{
						// Before p0 the pixel takes entry 0 only when Extend[0] is set; otherwise
						// it is skipped and the row keeps its old value.
						if (!shading.Extend[0])
							continue;
						fract = 0;
					}
					else if (fract >= QueueLayout.parentReason)
					{
						// A position of 1.1 gives fract 280; such pixels past p1 take entry 255
						// only when Extend[1] is set and are skipped otherwise.
						if (!shading.Extend[1])
							continue;
						fract = 255;
					}
					// Copies the four prebuilt bytes of the entry straight into the row; both
					// offsets are byte counts, which is why the int row is addressed at x*4.
					Buffer.BlockCopy(colorsBuffer, fract*4, bitmap[y], x * 4, 4);
				}
			}
        }

        /// <summary>
        /// Axial renderer for strip surfaces with byte rows; the projection and clamping match the
        /// int overload, and only the table entry layout differs.
        /// </summary>
        internal static void ToggleBitmap(GraphicShading shading, PdfStripRenderingSurface<byte> surface,
            PdfMatrix transform, int alpha, int renderingIntent)
        {
            PdfCosArray cosArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (cosArray == null)
                return;

            if (cosArray.Length < 4)
                return;

            var p0X = cosArray.GetElementAsNumber(0);
            var p0Y = cosArray.GetElementAsNumber(1);
            var p1X = cosArray.GetElementAsNumber(2);
            var p1Y = cosArray.GetElementAsNumber(3);

            // Calc axis t from domain
            double t0 = 0.0, t1 = 1.0;
            cosArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (cosArray?.Length > 1)
            {
                t0 = cosArray.GetElementAsNumber(0);
                t1 = cosArray.GetElementAsNumber(1);
            }

            var width = surface.Width;
            var height = surface.Height;

            var dx = p1X - p0X;
            var dy = p1Y - p0Y;
            var dist = dx*dx + dy*dy;

            var newTransform = new PdfMatrix(transform);
            newTransform.Invert();

            // 256 gradient colors, 4 bytes each
            var colorsBuffer = new byte[1024];
            var colorsRgb = new byte[3];

            // color index in buffer from exact color in gradient
            int offsetR, offsetG, offsetB, offsetA;
            var vs = new Double[1];
            double[] colorsFromGrad;
            // R, G, B, A order, so the four table bytes land in a byte row in the same order as
            // the function-based byte renderer writes them.
            offsetR = 0;
            offsetG = 1;
            offsetB = 2;
            offsetA = 3;
            var imageBits = surface.Bitmap;

            for (var i = 0; i < QueueLayout.parentReason; i++)
            {
                vs[0] = (t1 - t0)*i/(256) + t0;
                colorsFromGrad = shading.CalculateColor(vs);
                shading.ColorSpace.ConvertToRgb(colorsFromGrad, 0, colorsRgb, 0, renderingIntent);
                colorsBuffer[4*i + offsetA] = (byte) alpha;
                colorsBuffer[4*i + offsetR] = colorsRgb[0];
                colorsBuffer[4*i + offsetG] = colorsRgb[1];
                colorsBuffer[4*i + offsetB] = colorsRgb[2];
            }

            for (var y = 0; y < height; y++)
            {
                for (var x = 0; x < width; x++)
                {
                    double xt = x;
                    double yt = y;
                    newTransform.TransformPoint(ref xt, ref yt);
                    // calc fraction
                    var fract = (int)((((xt - p0X) * dx) + ((yt - p0Y) * dy)) / dist * 255.0);

                    // Same rule as the int overload: below 0 needs Extend[0], 256 or more needs
                    // Extend[1], and otherwise the pixel is skipped.
                    if (fract < 0)
                    {
                        if (!shading.Extend[0])
                            continue;
                        fract = 0;
                    }
                    else if (fract >= QueueLayout.parentReason)
                    {
                        if (!shading.Extend[1])
                            continue;
                        fract = 255;
                    }

                    Buffer.BlockCopy(colorsBuffer, fract * 4, imageBits[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Radial shading for strip surfaces with int rows. For each pixel it solves for the
        /// parameter s of the circle, interpolated between the start circle (x0, y0, r0) and the
        /// end circle (x1, y1, r1), that passes through the pixel, and then copies the table entry
        /// for s as the axial renderer does.
        /// </summary>
        internal static void ViewDockingPane(GraphicShading shading,
            PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int renderingIntent)
        {
			PdfCosArray values = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			
			if (values == null)
                return;
			
			// Coords needs six numbers; an absent or shorter array leaves the surface unchanged.
			if (values.Length < 6)
                return;
				
			// x0, y0, r0, x1, y1, r1
			double x0 = values.GetElementAsNumber(0);
			double y0 = values.GetElementAsNumber(1);
			double r0 = values.GetElementAsNumber(2);
			double x1 = values.GetElementAsNumber(3);
			double y1 = values.GetElementAsNumber(4);
			double r1 = values.GetElementAsNumber(5);

			double t0 = 0.0, t1 = 1.0;

            values = shading.CosShading[PdfNames.Domain] as PdfCosArray; // calc axis t from domain

            if (values?.Length > 1)
            {
                t0 = values.GetElementAsNumber(0);
                t1 = values.GetElementAsNumber(1);
            }
			
			// denom is the s-squared coefficient of the quadratic |p - c(s)|^2 = r(s)^2, where
			// c(s) = c0 + s(c1 - c0) and r(s) = r0 + s(r1 - r0): the squared center distance minus
			// the squared radius change. It is zero when the center distance equals the radius
			// change, which makes the equation linear.
			var denom = (x0 - x1)*(x0 - x1) + (y0 - y1)*(y0 - y1) - (r0 - r1)*(r0 - r1);
			var width = surface.Width;
            var height = surface.Height;
            var newTransform = new PdfMatrix(transform);
            newTransform.Invert();
			var flag = false;
			
			// flag is set when the end circle is smaller and the center distance, truncated to an
			// int, is less than r0 - r1, so the end circle lies inside the start circle; it
			// changes which root is preferred below. Centers 3 apart with r0 = 10 and r1 = 5 give
			// 3 < 5, so flag is true.
			if (r0 > r1)
				if ((int)Math.Sqrt((x0 - x1)*(x0 - x1) + (y0 - y1)*(y0 - y1)) < r0 - r1)
					flag = true;
			
			// color index in buffer from exact color in gradient
			int offsetA = 3, offsetR = 2, offsetG = 1, offsetB = 0;
			var bitmap = surface.Bitmap;
			var vs = new Double[1];
			double[] colorsFromGrad;
			// 256 gradient colors, 4 bytes each
			var colorsBuffer = new byte[1024];
			var colorsRgb = new byte[3];

			// The table is built exactly as in the axial renderer, with the B, G, R, A entry
			// layout used for int rows.
			for (var i = 0; i < QueueLayout.parentReason; i++)
			{
				vs[0] = ((t1 - t0) * i / (256) + t0); // should be the same as in 'color' instruction
				colorsFromGrad = shading.CalculateColor(vs);
				shading.ColorSpace.ConvertToRgb(colorsFromGrad, 0, colorsRgb, 0, renderingIntent);
				colorsBuffer[4*i + offsetA] = (byte) alpha;
				colorsBuffer[4*i + offsetR] = colorsRgb[0];
				colorsBuffer[4*i + offsetG] = colorsRgb[1];
				colorsBuffer[4*i + offsetB] = colorsRgb[2];
			}

			for (var y = 0; y < height; y++)
			{
				for (var x = 0; x < width; x++)
				{
					double xt = x;
					double yt = y;
					newTransform.TransformPoint(ref xt, ref yt);
					// lld is the linear coefficient -2((p - c0)·(c1 - c0) + r0(r1 - r0)) and c the
					// constant |p - c0|^2 - r0^2 of the same quadratic; both depend on the pixel
					// and are recomputed for each one.
					var lld = -2.0*((xt - x0) * (x1 - x0) + (yt - y0) * (y1 - y0) + r0 * (r1 - r0));
					var c = (xt - x0) * (xt - x0) + (yt - y0) * (yt - y0) - r0 * r0;
					double s;
					double sa;
					double sb;
					
					if (denom == 0.0)
					{
						// With denom zero the equation is linear and s comes straight from -c/lld;
						// this path applies no radius test.
						s = -c / lld;
					}
					else
					{
						// A negative discriminant means no circle of the family passes through the
						// pixel, so the pixel is left untouched.
						var discriminant = lld * lld - 4.0 * denom * c;
						if (discriminant < 0.0)
							continue;
						var sqsD = Math.Sqrt(discriminant);

						// The two branches swap roles so that sa is always the smaller root and sb
						// the larger, whatever the sign of denom.
						if (denom > 0)
						{
							sa = (-lld - sqsD) / (2.0 * denom);
							sb = (-lld + sqsD) / (2.0 * denom);
						} else
						{
							sb = (-lld - sqsD) / (2.0 * denom);
							sa = (-lld + sqsD) / (2.0 * denom);
						}

						// Without flag the larger root is taken while it is at most 1 or Extend[1]
						// is set; with flag the smaller root is taken while it is not negative or
						// Extend[0] is set. Example: concentric circles at the origin with r0 = 0
						// and r1 = 10 give denom = -100; a pixel 5 away has lld = 0, c = 25,
						// discriminant 10000, so sb = 0.5, sa = -0.5, and s = 0.5.
						if (flag)
							if (sa >= 0.0 || shading.Extend[0])
								s = sa;
							else
								s = sb;
						else if (sb <= 1.0 || shading.Extend[1])
                            s = sb;
						else
                            s = sa;

						// A circle with a negative radius at s does not exist, so such pixels are
						// skipped rather than colored.
						if (r0 + s*(r1 - r0) < 0.0)
							continue;
					}

					// s becomes a table index as in the axial renderer; in the example above s =
					// 0.5 gives entry 127.
					var fract = (int)(s * 255);

					if (fract < 0)
					{
						if (!shading.Extend[0])
							continue;
						fract = 0;
					}

					// This test is a separate if, not an else-if, but after fract is clamped to 0
					// above it cannot fire, so the result matches the axial renderer.
					if (fract >= QueueLayout.parentReason)
					{
						if (!shading.Extend[1])
							continue;
						fract = 255;
					}
					Buffer.BlockCopy(colorsBuffer, fract * 4, bitmap[y], x * 4, 4);
				}
			}
        }

        /// <summary>
        /// Radial renderer for strip surfaces with byte rows; the root solving and choice match the
        /// int overload, and only the table layout is R, G, B, A.
        /// </summary>
        internal static void ViewDockingPane(GraphicShading shading,
            PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int renderingIntent)
        {
            var values = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (values == null)
                return;

            if (values.Length < 6)
                return;

			double x0 = values.GetElementAsNumber(0);
			double y0 = values.GetElementAsNumber(1);
			double r0 = values.GetElementAsNumber(2);
			double x1 = values.GetElementAsNumber(3);
			double y1 = values.GetElementAsNumber(4);
			double r1 = values.GetElementAsNumber(5);

            double t0 = 0.0, t1 = 1.0;

            values = shading.CosShading[PdfNames.Domain] as PdfCosArray; 
			
			if (values != null)
            {
                if (values.Length > 1)
                {
                    t0 = values.GetElementAsNumber(0);
                    t1 = values.GetElementAsNumber(1);
                }
            }

            var denom = (x0 - x1)*(x0 - x1) + (y0 - y1)*(y0 - y1) - (r0 - r1)*(r0 - r1);

            var width = surface.Width;
            var height = surface.Height;

            var newTransform = new PdfMatrix(transform);
            newTransform.Invert();

            var flag = false;
            if (r0 > r1)
                if ((int) Math.Sqrt((x0 - x1)*(x0 - x1) + (y0 - y1)*(y0 - y1)) < r0 - r1)
                    flag = true;

            // color index in buffer from exact color in gradient
            int offsetR = 0, offsetG = 1, offsetB = 2, offsetA = 3;
            var imageBits = surface.Bitmap;
            var vs = new Double[1];
            double[] colorsFromGrad;

            // 256 gradient colors, 4 bytes each
            var colorsBuffer = new byte[1024];
            var colorsRgb = new byte[3];

            // Entries are laid out R, G, B, A here, matching byte rows.
            for (var i = 0; i < QueueLayout.parentReason; i++)
            {
                vs[0] = ((t1 - t0)*i/(256) + t0); // should be the same as in 'color' instruction
                colorsFromGrad = shading.CalculateColor(vs);
                shading.ColorSpace.ConvertToRgb(colorsFromGrad, 0, colorsRgb, 0, renderingIntent);
                colorsBuffer[4*i + offsetA] = (byte) alpha;
                colorsBuffer[4*i + offsetR] = colorsRgb[0];
                colorsBuffer[4*i + offsetG] = colorsRgb[1];
                colorsBuffer[4*i + offsetB] = colorsRgb[2];
            }

            for (var y = 0; y < height; y++)
            {
                for (var x = 0; x < width; x++)
                {
                    double xt = x;
                    double yt = y;
                    newTransform.TransformPoint(ref xt, ref yt);
                    var lld = -2.0*((xt - x0)*(x1 - x0) + (yt - y0)*(y1 - y0) + r0*(r1 - r0));
                    var c = (xt - x0)*(xt - x0) + (yt - y0)*(yt - y0) - r0*r0;
                    double s;

                    if (denom == 0.0)
                    {
                        s = -c/lld;
                    }
                    else
                    {
                        var discriminant = lld*lld - 4.0*denom*c;

                        if (discriminant < 0.0)
                            continue;
						
						var sqsD = Math.Sqrt(discriminant);
						
                        double sa;
                        double sb;

                        if (denom > 0)
                        {
                            sa = (-lld - sqsD)/(2.0*denom);
                            sb = (-lld + sqsD)/(2.0*denom);
                        }
                        else
                        {
                            sb = (-lld - sqsD)/(2.0*denom);
                            sa = (-lld + sqsD)/(2.0*denom);
                        }

                        // Same root choice as the int overload: with flag the smaller root is
                        // preferred, otherwise the larger one, each subject to its Extend flag.
                        if (flag)
							if (sa >= 0.0 || shading.Extend[0])
								s = sa;
							else
								s = sb;
						else if (sb <= 1.0 || shading.Extend[1])
                            s = sb;
						else
                            s = sa;
						
                        if (r0 + s*(r1 - r0) < 0.0)
                            continue;
                    }
					
                    var fract = (int) (s * 255);

                    if (fract < 0)
                    {
                        if (!shading.Extend[0])
                            continue;
                        fract = 0;
                    }
					
                    if (fract >= QueueLayout.parentReason)
                    {
                        if (!shading.Extend[1])
                            continue;
                        fract = 255;
                    }
					
                    Buffer.BlockCopy(colorsBuffer, fract * 4, imageBits[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Free-form triangle mesh for strip surfaces with int rows. TeltanexOptions is bound to
        /// the shading with RebuildDirectory, then CleanDialog is called repeatedly until OpenFile
        /// turns true, and after each call the three-vertex window is drawn with FillTriangle. If
        /// RebuildDirectory returns false nothing is read or drawn.
        /// </summary>
        internal static void FormatEditor(GraphicShading shading, PdfStripRenderingSurface<int> surface,
            PdfMatrix transform, int alpha, int renderingIntent)
        {
			var fPainter = new TeltanexOptions();
			if (!fPainter.RebuildDirectory(shading))
				return;
			
			// The window of three vertices; slots are replaced by reference, so one vertex object
			// can sit in more than one slot at a time.
			var valuesStacks = new[] { new OptionsStack(), new OptionsStack(), new OptionsStack() };
			while (!fPainter.OpenFile)
			{
				var vStack = new OptionsStack();
				
				// The returned flag decides how the new vertex joins the window: 0 starts a fresh
				// triangle, 1 keeps the last two vertices, and any other value keeps the first and
				// the last.
				var errFlag = fPainter.CleanDialog(vStack, transform, renderingIntent);
				
				if (errFlag == 0)
				{
					// For flag 0 the new vertex becomes slot 0 and CleanDialog is also invoked on
					// the objects in slots 1 and 2 before drawing; the flags those two calls
					// return are ignored.
					valuesStacks[0] = vStack;
					for (var i = 1; i < 3; i++)
						fPainter.CleanDialog(valuesStacks[i], transform, renderingIntent);
				}
				else
				{
					// Flag 1 shifts the window down by one, giving the triangle (old slot 1, old
					// slot 2, new); any other nonzero flag keeps slot 0 and gives (old slot 0, old
					// slot 2, new).
					if (errFlag == 1)
						valuesStacks[0] = valuesStacks[1];
					
					valuesStacks[1] = valuesStacks[2];
					valuesStacks[2] = vStack;
				}
				// FillTriangle is called once per pass of the loop, after the window has been
				// updated.
				FillTriangle(surface, alpha, valuesStacks);
			}
        }

        /// <summary>
        /// Same reading loop and window update as the int overload, drawing into a strip surface
        /// with byte rows.
        /// </summary>
        internal static void FormatEditor(GraphicShading shading, PdfStripRenderingSurface<byte> surface,
            PdfMatrix transform, int alpha, int renderingIntent)
        {
            var fPainter = new TeltanexOptions();

            if (!fPainter.RebuildDirectory(shading))
                return;

            var vStack = new[] { new OptionsStack(), new OptionsStack(), new OptionsStack() };

            while (!fPainter.OpenFile)
            {
                var valuesStack = new OptionsStack();

                var errFlag = fPainter.CleanDialog(valuesStack, transform, renderingIntent);

                if (errFlag == 0)
                {
                    vStack[0] = valuesStack;
                    for (var i = 1; i < 3; i++)
                        fPainter.CleanDialog(vStack[i], transform, renderingIntent);
                }
                else
                {
                    if (errFlag == 1)
                        vStack[0] = vStack[1];
                    vStack[1] = vStack[2];
                    vStack[2] = valuesStack;
                }
                FillTriangle(surface, alpha, vStack);
            }
        }

        /// <summary>
        /// Lattice mesh for strip surfaces with int rows. Rows of VerticesPerRow vertices are read
        /// alternately into the two halves of one array, and each pair of consecutive rows is cut
        /// into two triangles per cell. The loop has no other exit than ProcessCondition returning
        /// false for a row.
        /// </summary>
        internal static void DetachVector(GraphicShading shading, PdfStripRenderingSurface<int> surface,
            PdfMatrix transform, int alpha, int renderingIntent)
        {
            // VerticesPerRow defaults to 0 when absent, which fails the check; the upper bound
            // int.MaxValue/2 keeps the doubled array length below int overflow.
            var verticesPerRow = shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (!(verticesPerRow >= 2 && verticesPerRow <= int.MaxValue / 2))
                return;

            var fPainter = new TeltanexOptions();

            if (!fPainter.RebuildDirectory(shading))
                return;

            // Twice VerticesPerRow slots: one half holds the previous row and the other receives
            // the next one, so no rows are copied; with 3 vertices per row, slots 0 to 2 and 3 to
            // 5 take turns.
            var vs = new OptionsStack[(int)verticesPerRow * 2];

            for (var i = 0; i < vs.Length; i++)
                vs[i] = new OptionsStack();

            // The first row is read into slots starting at 0 before any cell can be drawn; if this
            // read fails nothing is drawn.
            if (!fPainter.ProcessCondition(vs, 0, (int)verticesPerRow, transform, renderingIntent))
                return;
			
			var currAddress = 0;
			int addressOld, address;

			while (true)
            {
                // currAddress names the half holding the last row read; with 3 vertices per row
                // and currAddress 0, addressOld is 0 and the next row goes into slots 3 to 5.
                addressOld = currAddress*(int)verticesPerRow;
                address = (1 - currAddress)*(int)verticesPerRow;
				
                if (!fPainter.ProcessCondition(vs, address, (int)verticesPerRow, transform, renderingIntent))
                    return;
					
					var valuesStack = new OptionsStack[3];
					
					// Each cell between columns i-1 and i yields the triangles (old i, new i-1,
					// old i-1) and (old i, new i-1, new i); for 3 vertices per row the first pass
					// draws slots 1,3,0 and 1,3,4, then 2,4,1 and 2,4,5.
					for (var i = 1; i < (int)verticesPerRow; i++)
					{
						valuesStack[0] = vs[addressOld + i];
						valuesStack[1] = vs[address + i - 1];
						valuesStack[2] = vs[addressOld + i - 1];
						
						FillTriangle(surface, alpha, valuesStack);
						// Slot 2 is reassigned only after FillTriangle has returned, so one
						// three-element array serves both triangles of the cell.
						valuesStack[2] = vs[address + i];
						
						FillTriangle(surface, alpha, valuesStack);
					}
					
                    // Swaps halves, so the row just read becomes the old row and the next read
                    // overwrites the row that was old in this pass.
                    currAddress = 1 - currAddress;
				}
        }

        /// <summary>
        /// Same row alternation and cell splitting as the int overload, drawing into a strip
        /// surface with byte rows.
        /// </summary>
        internal static void DetachVector(GraphicShading shading, PdfStripRenderingSurface<byte> surface,
            PdfMatrix transform, int alpha, int renderingIntent)
        {
            var verticesPerRow = shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (!(verticesPerRow >= 2 && verticesPerRow <= int.MaxValue / 2))
                return;

            var fPainter = new TeltanexOptions();

            if (!fPainter.RebuildDirectory(shading))
                return;

            var vs = new OptionsStack[(int) verticesPerRow*2];

            for (var i = 0; i < vs.Length; i++)
                vs[i] = new OptionsStack();

            if (!fPainter.ProcessCondition(vs, 0, (int) verticesPerRow, transform, renderingIntent))
                return;

            var currAddress = 0;

            while (true)
            {
                var addressOld = currAddress*(int) verticesPerRow;
                var address = (1 - currAddress)*(int) verticesPerRow;

                if (!fPainter.ProcessCondition(vs, address, (int) verticesPerRow, transform, renderingIntent))
                    return;

                var valuesStack = new OptionsStack[3];

                for (var i = 1; i < (int) verticesPerRow; i++)
                {
                    valuesStack[0] = vs[addressOld + i];
                    valuesStack[1] = vs[address + i - 1];
                    valuesStack[2] = vs[addressOld + i - 1];
                    FillTriangle(surface, alpha, valuesStack);
                    valuesStack[2] = vs[address + i];
                    FillTriangle(surface, alpha, valuesStack);
                }

                currAddress = 1 - currAddress;
            }
        }

        /// <summary>
        /// Scan-converts one triangle into a strip surface with int rows, interpolating color along
        /// the edges and then across each row. sessionEnabled and parentReason of each OptionsStack
        /// serve as the vertex's y and x in device pixels, and activeAddress, childCaption and
        /// lineInitialized as its red, green and blue, taken as fractions since each is scaled by
        /// 255 when written.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, OptionsStack[] vertices)
        {
			// Calc Y Boundary
			double minY = vertices[0].sessionEnabled, maxY = vertices[0].sessionEnabled;
			
			for (var i = 1; i < 3; i++)
			{
				if (minY > vertices[i].sessionEnabled)
					minY = vertices[i].sessionEnabled;
					
				if (maxY < vertices[i].sessionEnabled)
					maxY = vertices[i].sessionEnabled;
			}

			// All three vertices on one y means no height, so nothing is drawn.
			if (minY == maxY)
				return;
			
			// Rows run from floor(minY) to ceil(maxY), clipped to 0 and height - 1; for vertex y
			// values 2.3 and 7.6 rows 2 to 8 are tested, and rows the triangle does not reach fall
			// out at the crossing count.
			int min = (int)Math.Floor(minY);
			int max = (int)Math.Ceiling(maxY);
			
			if (min < 0)
				min = 0;
			
			int width = surface.Width;
			int height = surface.Height;

			// color index in buffer from exact color in gradient
			int offsetA = 3;
			int offsetR = 2;
			int offsetG = 1;
			int offsetB = 0;
			var colorBuffer = new byte[4];
			// Sized for three hits, because a row passing exactly through the middle vertex meets
			// all three edges; such a row fails the test for exactly two and is skipped.
			var crosses = new double[3];
			var reds = new double[3];
			var greens = new double[3];
			var blues = new double[3];
			var bitmap = surface.Bitmap;
			// Alpha is placed once; only the three color bytes change from pixel to pixel.
			colorBuffer[offsetA] = (byte)alpha;

			if (max >= height)
				max = height - 1;

			int ind;
			OptionsStack start, end;
			int minInterval, maxInterval;
			double dRed, dGreen, dBlue;
			int ind1;
			double r, g, b;
			for (var yCoord = min; yCoord <= max; yCoord++)
            {
				ind = 0;
				for (var listItem = 0; listItem < 3; listItem++)
				{	
					start = vertices[listItem]; end = vertices[(listItem + 1)%3];
					// Each edge hit also interpolates the vertex colors at this row with the same
					// fraction used for x; the divisor end y minus start y is nonzero because
					// IntersectEdge refuses horizontal edges.
					if (IntersectEdge(yCoord, start.parentReason, start.sessionEnabled,
                      end.parentReason, end.sessionEnabled, ref crosses[ind]))
					{
						reds[ind] = start.activeAddress + (end.activeAddress - start.activeAddress) *
						            (yCoord - start.sessionEnabled) / (end.sessionEnabled - start.sessionEnabled);
						greens[ind] = start.childCaption + (end.childCaption - start.childCaption) *
						            (yCoord - start.sessionEnabled) / (end.sessionEnabled - start.sessionEnabled);
						blues[ind] = start.lineInitialized + (end.lineInitialized - start.lineInitialized) *
						            (yCoord - start.sessionEnabled) / (end.sessionEnabled - start.sessionEnabled);
						ind++;
					}
				}		
				if (ind != 2) // skip odd number of crosses cause there's error in some ect
					continue;
				
				// Orders the two hits so ind names the left end and ind1 the right, widening to
				// whole pixels by flooring the left x and ceiling the right: crossings 3.4 and 8.2
				// give columns 3 up to, but not including, 9.
				if (crosses[0] < crosses[1]) // detect intervals on horizontal line
				{
					minInterval = (int)Math.Floor(crosses[0]);
					maxInterval = (int)Math.Ceiling(crosses[1]);
					ind = 0; ind1 = 1;
				}
				else
				{
					minInterval = (int)Math.Floor(crosses[1]);
					maxInterval = (int)Math.Ceiling(crosses[0]);
					ind = 1; ind1 = 0;
				}
				
				// we have an interval - it's need to be filled with colors
				
				// crop intervals to window
				int xsi = minInterval, xsa = maxInterval;
				// Clipping only narrows the columns written; the color steps use the unclipped
				// span and the start color is advanced by xsi - minInterval steps, so a span cut
				// at the left edge continues its gradient instead of restarting.
				if (xsi < 0) 
					xsi = 0;
					
				if (xsa > width) 
					xsa = width;

				// deltas of the color components along the interval
				dRed = (reds[ind1] - reds[ind]) / (maxInterval - minInterval);
				dGreen = (greens[ind1] - greens[ind]) / (maxInterval - minInterval);
				dBlue = (blues[ind1] - blues[ind]) / (maxInterval - minInterval);
				
				// r,g,b are actual colors that fill the interval - we fill the pixels 
				// by these color and recalculate them at each pixel cycle via deltas
				r = reds[ind] + (xsi-minInterval) * dRed;
				g = greens[ind] + (xsi-minInterval) * dGreen;
				b = blues[ind] + (xsi-minInterval) * dBlue;
				
				// Writes columns xsi to xsa - 1; when both crossings round to the same whole
				// column, xsi is not below xsa and no pixel is written.
				for (var xCoord = xsi; xCoord < xsa; xCoord++)
                {
					// The step is added before each write, so the column k places after
					// minInterval gets the color k + 1 steps along; reds 0 and 1 over a span of 4
					// columns give 0.25, 0.5, 0.75 and 1.0.
					r += dRed; g += dGreen; b += dBlue;

					// Components go from 0..1 to 0..255 and are rounded by adding 0.5 before the
					// cast: 0.5 becomes 128.
					colorBuffer[offsetR] = (byte)(r * 255.0 + 0.5);
					colorBuffer[offsetG] = (byte)(g * 255.0 + 0.5);
					colorBuffer[offsetB] = (byte)(b * 255.0 + 0.5);
					
					// Column xCoord starts at byte xCoord*4 of the row, since BlockCopy counts
					// bytes.
					Buffer.BlockCopy(colorBuffer, 0, bitmap[yCoord], xCoord * 4, 4);
				}
			}
        }

        /// <summary>
        /// Same scan conversion as the int overload, writing bytes R, G, B, A per pixel into each
        /// row array.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, OptionsStack[] vertices)
        {
            double minY = vertices[0].sessionEnabled, maxY = vertices[0].sessionEnabled;

            for (var i = 1; i < 3; i++)
            {
                if (minY > vertices[i].sessionEnabled)
                    minY = vertices[i].sessionEnabled;

                if (maxY < vertices[i].sessionEnabled)
                    maxY = vertices[i].sessionEnabled;
            }

            // A triangle with no height draws nothing.
            if (minY == maxY)
                return;

            int min = (int)Math.Floor(minY);
            int max = (int)Math.Ceiling(maxY);

            if (min < 0)
                min = 0;

            var width = surface.Width;
            var height = surface.Height;

            // color index in buffer from exact color in gradient
            var offsetR = 0;
            var offsetG = 1;
            var offsetB = 2;
            var offsetA = 3;
            var colorBuffer = new byte[4];
            var crosses = new double[3];
            var reds = new double[3];
            var greens = new double[3];
            var blues = new double[3];
            var imageBits = surface.Bitmap;
            colorBuffer[offsetA] = (byte)alpha;

            if (max >= height)
                max = height - 1;

            for (var yCoord = min; yCoord <= max; yCoord++)
            {
                var ind = 0;
                for (var listItem = 0; listItem < 3; listItem++)
                {
                    var start = vertices[listItem];
                    var end = vertices[(listItem + 1) % 3];

                    // Edge colors are interpolated at this row with the edge's own y fraction;
                    // horizontal edges never reach here, so the divisor is nonzero.
                    if (IntersectEdge(yCoord, start.parentReason, start.sessionEnabled,
                      end.parentReason, end.sessionEnabled, ref crosses[ind]))
                    {
                        reds[ind] = start.activeAddress + (end.activeAddress - start.activeAddress) *
                                    (yCoord - start.sessionEnabled) /
                                    (end.sessionEnabled - start.sessionEnabled);
                        greens[ind] = start.childCaption + (end.childCaption - start.childCaption) *
                                    (yCoord - start.sessionEnabled) /
                                    (end.sessionEnabled - start.sessionEnabled);
                        blues[ind] = start.lineInitialized + (end.lineInitialized - start.lineInitialized) *
                                    (yCoord - start.sessionEnabled) /
                                    (end.sessionEnabled - start.sessionEnabled);
                        ind++;
                    }
				}
                // Rows with anything other than two edge hits are left as they are.
                if (ind != 2) // skip odd number of crosses cause there's error in some ect
                    continue;

                int minInterval, maxInterval;
                int ind1;

                // Left and right ends are ordered and widened to whole pixel columns as in the int
                // overload.
                if (crosses[0] < crosses[1]) // detect intervals on horizontal line
                {
                    minInterval = (int)Math.Floor(crosses[0]);
                    maxInterval = (int)Math.Ceiling(crosses[1]);
                    ind = 0;
                    ind1 = 1;
                }
                else
                {
                    minInterval = (int)Math.Floor(crosses[1]);
                    maxInterval = (int)Math.Ceiling(crosses[0]);
                    ind = 1;
                    ind1 = 0;
                }

                // we have an interval - it's need to be filled with colors

                // crop interval to window
                int xsi = minInterval, xsa = maxInterval;
                // Clipping only limits the columns written; the color steps still follow the
                // unclipped span.
                if (xsi < 0)
                    xsi = 0;

                if (xsa > width)
                    xsa = width;

                // deltas of the color components along the interval
                var dRed = (reds[ind1] - reds[ind]) / (double)(maxInterval - minInterval);
                var dGreen = (greens[ind1] - greens[ind]) / (double)(maxInterval - minInterval);
                var dBlue = (blues[ind1] - blues[ind]) / (double)(maxInterval - minInterval);

                // r,g,b are actual colors that fill the interval - we fill the pixels 
                // by these color and recalculate them at each pixel cycle via deltas
                var r = reds[ind] + (double)(xsi - minInterval) * dRed;
                var g = greens[ind] + (double)(xsi - minInterval) * dGreen;
                var b = blues[ind] + (double)(xsi - minInterval) * dBlue;

                for (var xCoord = xsi; xCoord < xsa; xCoord++)
                {
                    // The step is added before each write, as in the int overload.
                    r += dRed;
                    g += dGreen;
                    b += dBlue;

                    colorBuffer[offsetR] = (byte)(r * 255.0 + 0.5);
                    colorBuffer[offsetG] = (byte)(g * 255.0 + 0.5);
                    colorBuffer[offsetB] = (byte)(b * 255.0 + 0.5);

                    // Row bytes are addressed at xCoord*4 because each pixel takes four bytes.
                    Buffer.BlockCopy(colorBuffer, 0, imageBits[yCoord], xCoord * 4, 4);
                }
			}
        }
		// IMAGE PROCESSING FOR REGULAR PDF RENDERING SURFACES
				
		internal static void UpdateEmulator(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int renderingIntent)
        {
            // Function-based shading for regular surfaces, whose bitmap is one flat array indexed
            // y*width + x. The surface is tried as an int surface, then as a byte surface, and one
            // that is neither gets nothing drawn.
            PdfMatrix matrix = GetInverseShadingMatrix(shading, transform);
            if (matrix == null)
                return;

            var cosArray = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (cosArray.Length < 4)
                return;

            var xMin = cosArray.GetElementAsNumber(0);
            var xMax = cosArray.GetElementAsNumber(1);
            var yMin = cosArray.GetElementAsNumber(2);
            var yMax = cosArray.GetElementAsNumber(3);

            var width = surface.Width;
            var height = surface.Height;

            var values = new double[2];
            double[] valuesCalc;
            var colorsRgba = new byte[4];
            colorsRgba[3] = (byte)alpha;

            // Int surfaces get the same packed alpha, red, green, blue value as the strip version
            // at index y*width + x; for width 100, pixel (5, 2) is element 205.
            var asInt = surface as PdfIntRenderingSurface;
            if (asInt != null)
            {
                var bitmap = asInt.Bitmap;
                for (var y = 0; y < height; y++)
                {
                    for (var x = 0; x < width; x++)
                    {
                        double xt = x;
                        double yt = y;
                        matrix.TransformPoint(ref xt, ref yt);

                        // check whether a point belongs to a domain
                        if (xt < xMin || xt > xMax || yt < yMin || yt > yMax)
                            continue;

                        values[0] = xt;
                        values[1] = yt;
                        valuesCalc = shading.CalculateColor(values);
                        shading.ColorSpace.ConvertToRgb(valuesCalc, 0, colorsRgba, 0, renderingIntent);
                        bitmap[y * width + x] = (alpha << 0x18) + (colorsRgba[0] << 16) + (colorsRgba[1] << 8) +
                                                (colorsRgba[2]);
                    }
                }
                return;
            }

            var asByte = surface as PdfByteRenderingSurface;
            if (asByte != null)
            {
                var imageBits = asByte.Bitmap;
                for (var y = 0; y < height; y++)
                {
                    for (var x = 0; x < width; x++)
                    {
                        double xt = x;
                        double yt = y;
                        matrix.TransformPoint(ref xt, ref yt);

                        // check whether a point belongs to a domain
                        if (xt < xMin || xt > xMax || yt < yMin || yt > yMax)
                            continue;

                        values[0] = xt;
                        values[1] = yt;
                        valuesCalc = shading.CalculateColor(values);
                        shading.ColorSpace.ConvertToRgb(valuesCalc, 0, colorsRgba, 0, renderingIntent);
                        // Byte surfaces take four bytes per pixel, so pixel (x, y) starts at byte
                        // (y*width + x)*4 of the flat array.
                        Buffer.BlockCopy(colorsRgba, 0, imageBits, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Axial shading for regular surfaces; the surface type decides the table's byte order and
        /// the target array, and if the surface is neither an int nor a byte surface no table is
        /// built and nothing is drawn.
        /// </summary>
        internal static void ToggleBitmap(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int renderingIntent)
        {
            PdfCosArray cosArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (cosArray == null)
                return;

            if (cosArray.Length < 4)
                return;

            var p0X = cosArray.GetElementAsNumber(0);
            var p0Y = cosArray.GetElementAsNumber(1);
            var p1X = cosArray.GetElementAsNumber(2);
            var p1Y = cosArray.GetElementAsNumber(3);

            // Calc axis t from domain
			double t0 = 0.0, t1 = 1.0;

            cosArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosArray != null)
            {
                if (cosArray.Length > 1)
                {
                    t0 = cosArray.GetElementAsNumber(0);
                    t1 = cosArray.GetElementAsNumber(1);
                }
            }

            var width = surface.Width;
            var height = surface.Height;

            var dx = p1X - p0X;
            var dy = p1Y - p0Y;
            var dist = dx * dx + dy * dy;

            var newTransform = new PdfMatrix(transform);
            newTransform.Invert();

            // color index in buffer from exact color in gradient
            var offsetR = 0;
            var offsetG = 0;
            var offsetB = 0;
            var offsetA = 0;

            // Held as System.Array so one BlockCopy call can target either an int array or a byte
            // array; offsets are in bytes for both.
            System.Array imageBits = null;

            var asInt = surface as PdfIntRenderingSurface;
            if (asInt != null)
            {
                imageBits = asInt.Bitmap;
                offsetA = 3;
                offsetR = 2;
                offsetG = 1;
                offsetB = 0;
            }
            else
            {
                var asByte = surface as PdfByteRenderingSurface;
                if (asByte != null)
                {
                    offsetR = 0;
                    offsetG = 1;
                    offsetB = 2;
                    offsetA = 3;
                    imageBits = asByte.Bitmap;
                }
            }

            // The table, projection and clamping below match the strip overloads; only the
            // destination addressing differs.
            if (imageBits != null)
            {
                // 256 gradient colors, 4 bytes each
                var colorsBuffer = new byte[1024];
                var colorsRgb = new byte[3];

                var vs = new Double[1];
                double[] colorsFromGrad;
                for (var i = 0; i < QueueLayout.parentReason; i++)
                {
                    vs[0] = (t1 - t0) * i / (256) + t0;
                    colorsFromGrad = shading.CalculateColor(vs);
                    shading.ColorSpace.ConvertToRgb(colorsFromGrad, 0, colorsRgb, 0, renderingIntent);
                    colorsBuffer[4 * i + offsetA] = (byte)alpha;
                    colorsBuffer[4 * i + offsetR] = colorsRgb[0];
                    colorsBuffer[4 * i + offsetG] = colorsRgb[1];
                    colorsBuffer[4 * i + offsetB] = colorsRgb[2];
                }

                for (var y = 0; y < height; y++)
                {
                    for (var x = 0; x < width; x++)
                    {
                        double xt = x;
                        double yt = y;
                        newTransform.TransformPoint(ref xt, ref yt);
                        // calc fraction
                        var fract = (int)((((xt - p0X) * dx) + ((yt - p0Y) * dy)) / dist * 255.0);

                        if (fract < 0)
                        {
                            if (!shading.Extend[0])
                                continue;
                            fract = 0;
                        }
                        else if (fract >= QueueLayout.parentReason)
                        {
                            if (!shading.Extend[1])
                                continue;
                            fract = 255;
                        }
                        // The flat index times four gives the byte offset of pixel (x, y) in
                        // either array type.
                        Buffer.BlockCopy(colorsBuffer, fract * 4, imageBits, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Radial shading for regular surfaces, with the same quadratic, root choice and clamping
        /// as the strip overloads, and the table layout chosen by surface type.
        /// </summary>
        internal static void ViewDockingPane(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int renderingIntent)
        {
            var values = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (values == null)
                return;

            if (values.Length < 6)
                return;

            double x0 = values.GetElementAsNumber(0);
            double y0 = values.GetElementAsNumber(1);
            double r0 = values.GetElementAsNumber(2);
            double x1 = values.GetElementAsNumber(3);
            double y1 = values.GetElementAsNumber(4);
            double r1 = values.GetElementAsNumber(5);

            double t0 = 0.0, t1 = 1.0;

            values = shading.CosShading[PdfNames.Domain] as PdfCosArray; // calc axis t from domain

            if (values != null)
            {
                if (values.Length > 1)
                {
                    t0 = values.GetElementAsNumber(0);
                    t1 = values.GetElementAsNumber(1);
                }
            }

            // Same s-squared coefficient as the strip overloads; zero selects the linear solution
            // per pixel.
            var denom = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            var width = surface.Width;
            var height = surface.Height;

            var newTransform = new PdfMatrix(transform);
            newTransform.Invert();

            var flag = false;
            // Same test as the strip overloads for the end circle lying inside the start circle,
            // written as one condition.
            if (r0 > r1 && (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
            {
                flag = true;
            }

            // color index in buffer from exact color in gradient
            var offsetR = 0;
            var offsetG = 0;
            var offsetB = 0;
            var offsetA = 0;

            Array imageBits = null;

            var asInt = surface as PdfIntRenderingSurface;
            if (asInt != null)
            {
                imageBits = asInt.Bitmap;
                offsetA = 3;
                offsetR = 2;
                offsetG = 1;
                offsetB = 0;
            }
            else
            {
                var asByte = surface as PdfByteRenderingSurface;
                if (asByte != null)
                {
                    offsetR = 0;
                    offsetG = 1;
                    offsetB = 2;
                    offsetA = 3;
                    imageBits = asByte.Bitmap;
                }
            }

            if (imageBits != null)
            {
                // 256 gradient colors, 4 bytes each
                var colorsBuffer = new byte[1024];
                var colorsRgb = new byte[3];
                var vs = new Double[1];
                double[] colorsFromGrad;

                for (var i = 0; i < QueueLayout.parentReason; i++)
                {
                    vs[0] = ((t1 - t0) * i / (256) + t0); // should be the same as in 'color' instruction
                    colorsFromGrad = shading.CalculateColor(vs);
                    shading.ColorSpace.ConvertToRgb(colorsFromGrad, 0, colorsRgb, 0, renderingIntent);
                    colorsBuffer[4 * i + offsetA] = (byte)alpha;
                    colorsBuffer[4 * i + offsetR] = colorsRgb[0];
                    colorsBuffer[4 * i + offsetG] = colorsRgb[1];
                    colorsBuffer[4 * i + offsetB] = colorsRgb[2];
                }

                for (var y = 0; y < height; y++)
                {
                    for (var x = 0; x < width; x++)
                    {
                        double xt = x;
                        double yt = y;
                        newTransform.TransformPoint(ref xt, ref yt);
                        // Linear and constant coefficients of the quadratic for this pixel, as in
                        // the strip overloads.
                        var lld = -2.0 * ((xt - x0) * (x1 - x0) + (yt - y0) * (y1 - y0) + r0 * (r1 - r0));
                        var c = (xt - x0) * (xt - x0) + (yt - y0) * (yt - y0) - r0 * r0;
                        double s;

                        if (denom == 0.0)
                        {
                            s = -c / lld;
                        }
                        else
                        {
                            var discriminant = lld * lld - 4.0 * denom * c;

                            if (discriminant < 0.0)
                                continue;

                            var sqsD = Math.Sqrt(discriminant);

                            double sa;
                            double sb;
                            if (denom > 0)
                            {
                                sa = (-lld - sqsD) / (2.0 * denom);
                                sb = (-lld + sqsD) / (2.0 * denom);
                            }
                            else
                            {
                                sb = (-lld - sqsD) / (2.0 * denom);
                                sa = (-lld + sqsD) / (2.0 * denom);
                            }

                            // Root choice as in the strip overloads: with flag the smaller root is
                            // preferred, otherwise the larger, each subject to its Extend flag.
                            if (flag)
                                if (sa >= 0.0 || shading.Extend[0])
                                    s = sa;
                                else
                                    s = sb;
                            else if (sb <= 1.0 || shading.Extend[1])
                                s = sb;
                            else
                                s = sa;

                            if (r0 + s * (r1 - r0) < 0.0)
                                continue;
                        }

                        // s is turned into a table index and clamped or skipped at either end
                        // exactly as in the strip overloads.
                        var fract = (int)(s * 255);

                        if (fract < 0)
                        {
                            if (!shading.Extend[0])
                                continue;
                            fract = 0;
                        }

                        if (fract >= QueueLayout.parentReason)
                        {
                            if (!shading.Extend[1])
                                continue;
                            fract = 255;
                        }

                        Buffer.BlockCopy(colorsBuffer, fract * 4, imageBits, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Free-form triangle mesh for regular surfaces, with the same reading loop and flag-driven
        /// window update as the strip overloads.
        /// </summary>
        internal static void FormatEditor(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int renderingIntent)
        {
            var fPainter = new TeltanexOptions();
            if (!fPainter.RebuildDirectory(shading))
                return;

            var vStack = new[] { new OptionsStack(), new OptionsStack(), new OptionsStack() };

            while (!fPainter.OpenFile)
            {
                var valuesStack = new OptionsStack();

                var errFlag = fPainter.CleanDialog(valuesStack, transform, renderingIntent);

                if (errFlag == 0)
                {
                    vStack[0] = valuesStack;
                    for (var i = 1; i < 3; i++)
                        fPainter.CleanDialog(vStack[i], transform, renderingIntent);
                }
                else
                {
                    if (errFlag == 1)
                        vStack[0] = vStack[1];
                    vStack[1] = vStack[2];
                    vStack[2] = valuesStack;
                }
                FillTriangle(surface, alpha, vStack);
            }
        }

        /// <summary>
        /// Lattice mesh for regular surfaces, with the same alternating row halves and two
        /// triangles per cell as the strip overloads.
        /// </summary>
        internal static void DetachVector(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int renderingIntent)
        {
            var verticesPerRow = shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (!(verticesPerRow >= 2 && verticesPerRow <= int.MaxValue / 2))
                return;

            var fPainter = new TeltanexOptions();
            if (!fPainter.RebuildDirectory(shading))
                return;

            // Two halves of VerticesPerRow slots each, taking turns as the old row and the new
            // row.
            var vs = new OptionsStack[(int)verticesPerRow * 2];

            for (var i = 0; i < vs.Length; i++)
                vs[i] = new OptionsStack();

            if (!fPainter.ProcessCondition(vs, 0, (int)verticesPerRow, transform, renderingIntent))
                return;


            var currAddress = 0;

            while (true)
            {
                var addressOld = currAddress * (int)verticesPerRow;
                var address = (1 - currAddress) * (int)verticesPerRow;

                if (!fPainter.ProcessCondition(vs, address, (int)verticesPerRow, transform, renderingIntent))
                    return;
                var valuesStack = new OptionsStack[3];

                // Cell triangles are (old i, new i-1, old i-1) and (old i, new i-1, new i), as in
                // the strip overloads.
                for (var i = 1; i < (int)verticesPerRow; i++)
                {
                    valuesStack[0] = vs[addressOld + i];
                    valuesStack[1] = vs[address + i - 1];
                    valuesStack[2] = vs[addressOld + i - 1];

                    FillTriangle(surface, alpha, valuesStack);
                    valuesStack[2] = vs[address + i];

                    FillTriangle(surface, alpha, valuesStack);
                }

                currAddress = 1 - currAddress;
            }
        }

        /// <summary>
        /// Same scan conversion as the strip overloads but into a flat bitmap, with the byte order
        /// set by surface type: B, G, R, A for int surfaces and R, G, B, A for byte surfaces.
        /// </summary>
        private static void FillTriangle(PdfRenderingSurface surface, int alpha, OptionsStack[] vertices)
        {
			// Calc Y Boundary
			double minY = vertices[0].sessionEnabled, maxY = vertices[0].sessionEnabled;
			
            for (var i = 1; i < 3; i++)
            {
                if (minY > vertices[i].sessionEnabled)
                    minY = vertices[i].sessionEnabled;
					
                if (maxY < vertices[i].sessionEnabled)
                    maxY = vertices[i].sessionEnabled;
			}

			// A triangle with no height draws nothing.
			if (minY == maxY)
				return;
			
			
			int min = (int)Math.Floor(minY);
			int max = (int)Math.Ceiling(maxY);
			
			if (min < 0)
				min = 0;
			
			int width = surface.Width;
            int height = surface.Height;

            // color index in buffer from exact color in gradient
            var offsetR = 0;
			var offsetG = 0;
			var offsetB = 0;
			var offsetA = 0;
			var colorBuffer = new byte[4];
			var crosses = new double[3];
			var reds = new double[3];
			var greens = new double[3];
			var blues = new double[3];
			System.Array imageBits = null;
			
			// The surface type fixes both the destination array and where each color byte sits
			// within a pixel.
			var asInt = surface as PdfIntRenderingSurface;
			if (asInt != null)
			{
				imageBits = asInt.Bitmap;
				offsetA = 3;
				offsetR = 2;
				offsetG = 1;
				offsetB = 0;
			}
			else
			{
				var asByte = surface as PdfByteRenderingSurface;
				if (asByte != null)
				{
					offsetR = 0;
					offsetG = 1;
					offsetB = 2;
					offsetA = 3;
					imageBits = asByte.Bitmap;
				}
			}

			// Alpha can only be placed once the surface type has fixed offsetA.
			colorBuffer[offsetA] = (byte)alpha;

			if (max >= height)
				max = height - 1;

			int ind;
			OptionsStack start, end;
			int minInterval, maxInterval;
			double dRed, dGreen, dBlue;
			int ind1;
			double r, g, b;
			for (var yCoord = min; yCoord <= max; yCoord++)
			{
				ind = 0;
				for (var listItem = 0; listItem < 3; listItem++)
				{	
					start = vertices[listItem]; end = vertices[(listItem + 1)%3];
					if (IntersectEdge(yCoord, start.parentReason, start.sessionEnabled,
					  end.parentReason, end.sessionEnabled, ref crosses[ind]))
					{
						reds[ind] = start.activeAddress + (end.activeAddress - start.activeAddress) *
									(yCoord - start.sessionEnabled) / (end.sessionEnabled - start.sessionEnabled);
						greens[ind] = start.childCaption + (end.childCaption - start.childCaption) *
									(yCoord - start.sessionEnabled) / (end.sessionEnabled - start.sessionEnabled);
						blues[ind] = start.lineInitialized + (end.lineInitialized - start.lineInitialized) *
									(yCoord - start.sessionEnabled) / (end.sessionEnabled - start.sessionEnabled);
						ind++;
					}
				}		
         
				// Rows with anything other than two edge hits are left as they are.
				if (ind != 2) // skip odd number of crosses cause there's error in some ect
					continue;
				
				if (crosses[0] < crosses[1]) // detect intervals on horizontal line
				{
					minInterval = (int)Math.Floor(crosses[0]);
					maxInterval = (int)Math.Ceiling(crosses[1]);
					ind = 0; ind1 = 1;
				}
				else
				{
					minInterval = (int)Math.Floor(crosses[1]);
					maxInterval = (int)Math.Ceiling(crosses[0]);
					ind = 1; ind1 = 0;
				}
				
				// we have an interval - it's need to be filled with colors
				
				// crop intervals to window
				int xsi = minInterval, xsa = maxInterval;
				if (xsi < 0) 
					xsi = 0;
					
				if (xsa > width) 
					xsa = width;

				// deltas of the color components along the interval
				dRed = (reds[ind1] - reds[ind]) / (double)(maxInterval-minInterval);
				dGreen = (greens[ind1] - greens[ind]) / (double)(maxInterval - minInterval);
				dBlue = (blues[ind1] - blues[ind]) / (double)(maxInterval - minInterval);
				
				// r,g,b are actual colors that fill the interval - we fill the pixels 
				// by these color and recalculate them at each pixel cycle via deltas
				r = reds[ind] + (double)(xsi-minInterval) * dRed;
				g = greens[ind] + (double)(xsi-minInterval) * dGreen;
				b = blues[ind] + (double)(xsi-minInterval) * dBlue;
				
				for (var xCoord = xsi; xCoord < xsa; xCoord++)
				{
					// The step is added before each write, as in the strip overloads.
					r += dRed; g += dGreen; b += dBlue;

					colorBuffer[offsetR] = (byte)(r * 255.0 + 0.5);
					colorBuffer[offsetG] = (byte)(g * 255.0 + 0.5);
					colorBuffer[offsetB] = (byte)(b * 255.0 + 0.5);
					// Writes the pixel at byte (yCoord*width + xCoord)*4 of the flat array, which
					// holds for both int and byte bitmaps.
					Buffer.BlockCopy(colorBuffer, 0, imageBits, (yCoord * width + xCoord) * 4, 4);
				}
			}
        }
    }
}
