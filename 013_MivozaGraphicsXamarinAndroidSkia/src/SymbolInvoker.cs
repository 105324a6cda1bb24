/*
 * Paints PDF-style shadings into pixel buffers: a shading evaluated over a rectangular Domain, a
 * colour ramp along the axis between two points, a colour ramp between two circles, and two kinds
 * of triangle mesh. Each shading has three overloads, one for surfaces made of int rows, one for
 * byte rows and one for flat int or byte surfaces. The axis and circle methods sample the shading
 * into a 256-entry colour table once, then map every device pixel back through the inverted matrix
 * to a parameter and copy the matching table entry. The Domain method evaluates the shading at
 * every pixel instead. The mesh methods pull vertices from a ConfigEditor after NavigatePane
 * accepts the shading and pass each triangle to FillTriangle, which scan-converts it with
 * IntersectEdge and interpolates three per-vertex values into red, green and blue.
 */
using System;

using SkiaSharp;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    /// <summary>
    /// Holds no state: every method is static and all working buffers are locals, so calls on
    /// different surfaces share nothing except the constant below.
    /// </summary>
    internal class SymbolInvoker
    {
        /// <summary>
        /// Number of entries in the colour tables built by the axis and circle methods. Each entry
        /// takes four bytes, which is why those tables are 1024 bytes long.
        /// </summary>
        internal const int activeContainer = 256;

        /// <summary>
        /// Builds the matrix that takes a device pixel first back through the inverse of the page
        /// matrix and then through the inverse of the shading's own Matrix entry. The result lands
        /// in the coordinate space where the shading's Domain is defined. It works on new matrices
        /// built from the inputs rather than on the inputs themselves.
        /// </summary>
        private static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix matrix)
        {
            PdfMatrix shadingMatrix = new PdfMatrix();

            // The Matrix entry is optional. When it is absent or is not an array, shadingMatrix
            // keeps its default-constructed value.
            var cosMatrix = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (cosMatrix != null)
            {
                // The six array elements are taken in order as the six matrix coefficients; an
                // array with fewer than six elements is not length-checked here.
                shadingMatrix = new PdfMatrix(cosMatrix.GetElementAsNumber(0), cosMatrix.GetElementAsNumber(1), cosMatrix.GetElementAsNumber(2), cosMatrix.GetElementAsNumber(3), cosMatrix.GetElementAsNumber(4), cosMatrix.GetElementAsNumber(5));
            }

            PdfMatrix imageMatrix = new PdfMatrix(matrix);

            // The page matrix is inverted first because pixels are mapped from device space back
            // toward user space.
            imageMatrix.Invert();

            PdfMatrix sMatrix = new PdfMatrix(shadingMatrix);

            sMatrix.Invert();

            // Combines the two inverses so that a single TransformPoint per pixel goes straight
            // from device space into shading space.
            imageMatrix.Multiply(sMatrix, true);

            return imageMatrix;
        }

        /// <summary>
        /// Finds where the edge from (x1, y1) to (x2, y2) crosses the horizontal line y = scanline,
        /// writing the crossing to x and returning true. Otherwise it returns false and leaves x
        /// untouched. The span is half-open, with the lower y included and the upper y excluded, so
        /// a vertex shared by two edges is counted once. For example, the edge (0, 0)-(10, 4) at
        /// scanline 2 gives x = 0 + 10 * 2 / 4 = 5.
        /// </summary>
        private static bool IntersectEdge(int scanline, double x1, double y1, double x2, double y2, ref double x)
        {
            // A horizontal edge has no single crossing point and would divide by zero below, so it
            // never counts.
            if (y1 == y2)
            {
                return (false);
            }

            // The test is written separately for each direction so that edges can be given with
            // either endpoint on top.
            if (y1 < y2)
            {
                if (scanline < y1 || scanline >= y2)
                {
                    return (false);
                }
            }
            else if (scanline < y2 || scanline >= y1)
            {
                return (false);
            }

            // Linear interpolation along the edge. Because the checks above guarantee y1 != y2 and
            // the scanline lies between them, the fraction (scanline - y1) / (y2 - y1) is in [0,
            // 1).
            x = x1 + (x2 - x1) * (scanline - y1) / (y2 - y1);

            return (true);
        }

        /// <summary>
        /// Fills an int-row surface by evaluating the shading at every pixel. Each device pixel is
        /// mapped into shading space, skipped when it falls outside the Domain rectangle, and
        /// otherwise given the colour from CalculateColor converted to RGB.
        /// </summary>
        internal static void RegisterNetwork(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfMatrix shadingMatrix = GetInverseShadingMatrix(shading, matrix);
            if (shadingMatrix == null)
            {
                return;
            }

            // When Domain is absent the rectangle [0 1 0 1] is used. A Domain array of any other
            // length still goes through the check below.
            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            // A Domain with fewer than four numbers cannot describe a rectangle, so nothing is
            // drawn.
            if (domain.Length < 4)
            {
                return;
            }

            double x0 = domain.GetElementAsNumber(0);
            double x1 = domain.GetElementAsNumber(1);
            double y0 = domain.GetElementAsNumber(2);
            double y1 = domain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            double[] samples = new double[2];
            double[] gColor;
            byte[] xColor = new byte[4];
            // Every pixel shares the same alpha, so it is stored once before the loops.
            xColor[3] = (byte)alpha;
            int[][] bitmap = surface.Bitmap;
            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; ++x)
                {
                    double gX = x;
                    double gY = y;

                    // The pixel's integer coordinates are mapped, not its centre.
                    shadingMatrix.TransformPoint(ref gX, ref gY);

                    // Pixels outside the Domain are skipped, so whatever the surface already held
                    // there stays visible.
                    if (gX < x0 || gX > x1 || gY < y0 || gY > y1)
                    {
                        continue;
                    }

                    samples[0] = gX;
                    samples[1] = gY;

                    // The shading is called with the two mapped coordinates as its inputs; samples
                    // is reused for every pixel.
                    gColor = shading.CalculateColor(samples);

                    shading.ColorSpace.ConvertToRgb(gColor, 0, xColor, 0, renderingIntent);

                    // Packs alpha, red, green and blue into one int from the high byte down. For
                    // example, alpha 255 with RGB (10, 20, 30) gives 0xFF0A141E.
                    bitmap[y][x] = (alpha << 24) + (xColor[0] << 16) + (xColor[1] << 8) + (xColor[2]);
                }
            }
        }

        /// <summary>
        /// Same per-pixel evaluation as the int-row overload, but each row is a byte array holding
        /// four bytes per pixel in R, G, B, A order.
        /// </summary>
        internal static void RegisterNetwork(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfMatrix shadingMatrix = GetInverseShadingMatrix(shading, matrix);
            if (shadingMatrix == null)
            {
                return;
            }

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }

            double x0 = domain.GetElementAsNumber(0);
            double x1 = domain.GetElementAsNumber(1);
            double y0 = domain.GetElementAsNumber(2);
            double y1 = domain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            double[] samples = new double[2];
            double[] gColor;
            byte[] xColor = new byte[4];
            xColor[3] = (byte)alpha;
            byte[][] bitmap = surface.Bitmap;
            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; ++x)
                {
                    double gX = x;
                    double gY = y;

                    shadingMatrix.TransformPoint(ref gX, ref gY);

                    if (gX < x0 || gX > x1 || gY < y0 || gY > y1)
                    {
                        continue;
                    }

                    samples[0] = gX;
                    samples[1] = gY;

                    gColor = shading.CalculateColor(samples);

                    shading.ColorSpace.ConvertToRgb(gColor, 0, xColor, 0, renderingIntent);

                    // Copies the four bytes of xColor, RGB followed by the alpha stored before the
                    // loop, to byte offset x * 4 in the row.
                    Buffer.BlockCopy(xColor, 0, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Fills an int-row surface with a ramp along the axis from (x0, y0) to (x1, y1). Each
        /// pixel is projected onto the axis and the fraction along it picks one of 256 precomputed
        /// colours. The Extend flags decide whether pixels before the start or past the end are
        /// painted with the end colour or left alone.
        /// </summary>
        internal static void PrintQueue(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            var axialCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Coords must hold the two axis end points; anything shorter leaves the surface
            // unchanged.
            if (axialCoords == null || axialCoords.Length < 4)
            {
                return;
            }

            double x0 = axialCoords.GetElementAsNumber(0);
            double y0 = axialCoords.GetElementAsNumber(1);
            double x1 = axialCoords.GetElementAsNumber(2);
            double y1 = axialCoords.GetElementAsNumber(3);

            double t0 = 0;
            double t1 = 1;

            // Domain is optional and defaults to 0..1. A Domain with a single element is ignored,
            // and only its first two elements are read.
            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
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
            // l is the squared axis length, so dividing the dot product by it gives the fraction
            // along the axis without a square root.
            double l = dx * dx + dy * dy;

            // Only the page matrix is inverted here; unlike the Domain method, no shading Matrix
            // entry is applied.
            PdfMatrix shadingMatrix = new PdfMatrix(matrix);

            shadingMatrix.Invert();

            int[][] bitmap = surface.Bitmap;

            // On a little-endian machine these byte positions make each int read as 0xAARRGGBB,
            // the same packing used by the int RegisterNetwork overload.
            int offsetRed = 2;
            int offsetGreen = 1;
            int offsetBlue = 0;
            int offsetAlpha = 3;

            double[] samples = new double[1];
            double[] gColor;
            // 256 entries of four bytes each.
            byte[] colormap = new byte[1024];
            byte[] xColor = new byte[3];
            for (int i = 0; i < SymbolInvoker.activeContainer; ++i)
            {
                // The table covers [t0, t1) in 256 equal steps. With t0 = 0 and t1 = 1, entry 0
                // samples 0, entry 128 samples 0.5 and entry 255 samples 255/256, about 0.996.
                samples[0] = (t1 - t0) * i / 256 + t0;

                gColor = shading.CalculateColor(samples);

                shading.ColorSpace.ConvertToRgb(gColor, 0, xColor, 0, renderingIntent);

                colormap[4 * i + offsetAlpha] = (byte)alpha;
                colormap[4 * i + offsetRed] = (xColor[0]);
                colormap[4 * i + offsetGreen] = (xColor[1]);
                colormap[4 * i + offsetBlue] = (xColor[2]);
            }

            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; ++x)
                {
                    double gX = x;
                    double gY = y;

                    shadingMatrix.TransformPoint(ref gX, ref gY);

                    // Projects the pixel onto the axis. With the axis from (0, 0) to (100, 0), l =
                    // 10000, so a pixel that maps to (25, 40) gives s = 2500 / 10000 = 0.25 and
                    // index = (int)(0.25 * 255) = 63.
                    double s = ((gX - x0) * dx + (gY - y0) * dy) / l;

                    // The cast truncates toward zero, so s slightly below zero, down to about
                    // -1/255, still gives index 0 and is treated as inside the ramp.
                    int index = (int)(s * 255);

                    if (index < 0)
                    {
                        // Extend[0] decides whether the area before the start point takes the
                        // first colour or is left untouched.
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        else
                        {
                            index = 0;
                        }
                    }
                    else if (index >= SymbolInvoker.activeContainer)
                    {
                        // Extend[1] decides the same for the area past the end point, which then
                        // takes the last table entry.
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        else
                        {
                            index = 255;
                        }
                    }

                    // Copies one four-byte table entry into pixel x; the offsets are byte offsets
                    // because Buffer.BlockCopy counts bytes even for an int array.
                    Buffer.BlockCopy(colormap, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Same axis ramp as the int-row overload, written to byte rows of four bytes per pixel.
        /// </summary>
        internal static void PrintQueue(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            var axialCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (axialCoords == null || axialCoords.Length < 4)
            {
                return;
            }

            double x0 = axialCoords.GetElementAsNumber(0);
            double y0 = axialCoords.GetElementAsNumber(1);
            double x1 = axialCoords.GetElementAsNumber(2);
            double y1 = axialCoords.GetElementAsNumber(3);

            double t0 = 0;
            double t1 = 1;

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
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
            double l = dx * dx + dy * dy;

            PdfMatrix shadingMatrix = new PdfMatrix(matrix);

            shadingMatrix.Invert();

            // Byte rows take R, G, B, A in memory order, unlike the B, G, R, A layout used for int
            // rows.
            int offsetRed = 0;
            int offsetGreen = 1;
            int offsetBlue = 2;
            int offsetAlpha = 3;

            byte[][] bitmap = surface.Bitmap;

            double[] samples = new double[1];
            double[] gColor;
            byte[] colormap = new byte[1024];
            byte[] xColor = new byte[3];
            for (int i = 0; i < SymbolInvoker.activeContainer; ++i)
            {
                samples[0] = (t1 - t0) * i / 256 + t0;

                gColor = shading.CalculateColor(samples);

                shading.ColorSpace.ConvertToRgb(gColor, 0, xColor, 0, renderingIntent);

                colormap[4 * i + offsetAlpha] = (byte)alpha;
                colormap[4 * i + offsetRed] = (xColor[0]);
                colormap[4 * i + offsetGreen] = (xColor[1]);
                colormap[4 * i + offsetBlue] = (xColor[2]);
            }

            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; ++x)
                {
                    double gX = x;
                    double gY = y;

                    shadingMatrix.TransformPoint(ref gX, ref gY);

                    double s = ((gX - x0) * dx + (gY - y0) * dy) / l;

                    int index = (int)(s * 255);

                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        else
                        {
                            index = 0;
                        }
                    }
                    else if (index >= SymbolInvoker.activeContainer)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        else
                        {
                            index = 255;
                        }
                    }

                    // x * 4 is the byte offset of pixel x in a row of four-byte pixels.
                    Buffer.BlockCopy(colormap, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Fills an int-row surface with a ramp between the circle (x0, y0, r0) and the circle (x1,
        /// y1, r1). For each pixel it solves for the parameter s of the interpolated circle passing
        /// through the pixel. It then looks up the matching colour from the same kind of 256-entry
        /// table used by PrintQueue.
        /// </summary>
        internal static void DeletePlugin(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            var radialCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Coords must hold two centres and two radii, six numbers in all; anything shorter
            // leaves the surface unchanged.
            if (radialCoords == null || radialCoords.Length < 6)
            {
                return;
            }

            double x0 = radialCoords.GetElementAsNumber(0);
            double y0 = radialCoords.GetElementAsNumber(1);
            double r0 = radialCoords.GetElementAsNumber(2);

            double x1 = radialCoords.GetElementAsNumber(3);
            double y1 = radialCoords.GetElementAsNumber(4);
            double r1 = radialCoords.GetElementAsNumber(5);

            double starting = 0;
            double ending = 1;

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                starting = domain.GetElementAsNumber(0);
                ending = domain.GetElementAsNumber(1);
            }

            // The s² coefficient of the circle equation: the squared distance between centres
            // minus the squared radius difference. When it is zero the equation is linear in s.
            double dx = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix shadingMatrix = new PdfMatrix(matrix);

            shadingMatrix.Invert();

            bool enlargement = false;

            // Marks the case where the start circle is larger and wholly contains the end circle.
            // In that case the smaller root is preferred below.
            if (r0 > r1)
            {
                // The centre distance is truncated to an int before the comparison, so a distance
                // of 2.9 counts as 2.
                int distance = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));

                if (distance < r0 - r1)
                {
                    enlargement = true;
                }
            }

            int offsetRed = 2;
            int offsetGreen = 1;
            int offsetBlue = 0;
            int offsetAlpha = 3;

            int[][] bitmap = surface.Bitmap;

            double[] samples = new double[1];
            double[] gColor;
            byte[] colormap = new byte[1024];
            byte[] xColor = new byte[3];
            for (int i = 0; i < SymbolInvoker.activeContainer; ++i)
            {
                // Same 256-step sampling of [starting, ending) as the axis method.
                samples[0] = (ending - starting) * i / 256 + starting;

                gColor = shading.CalculateColor(samples);

                shading.ColorSpace.ConvertToRgb(gColor, 0, xColor, 0, renderingIntent);

                colormap[4 * i + offsetAlpha] = (byte)alpha;
                colormap[4 * i + offsetRed] = (xColor[0]);
                colormap[4 * i + offsetGreen] = (xColor[1]);
                colormap[4 * i + offsetBlue] = (xColor[2]);
            }

            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; ++x)
                {
                    double gX = x;
                    double gY = y;

                    shadingMatrix.TransformPoint(ref gX, ref gY);

                    // The pixel p lies on the circle at s when |p - c0 - s(c1 - c0)|² = (r0 + s(r1
                    // - r0))². Expanding gives dx·s² + a·s + b = 0 with these coefficients.
                    double a = -2 * ((gX - x0) * (x1 - x0) + (gY - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double b = (gX - x0) * (gX - x0) + (gY - y0) * (gY - y0) - r0 * r0;

                    double s;
                    // Linear case. If a is also zero, the division yields a non-finite s.
                    if (dx == 0)
                    {
                        s = -b / a;
                    }
                    else
                    {
                        // A negative discriminant means no interpolated circle passes through the
                        // pixel, so it is skipped.
                        double t = a * a - 4 * dx * b;

                        if (t < 0)
                        {
                            continue;
                        }

                        // Worked case: concentric circles at the origin with r0 = 0 and r1 = 10
                        // give dx = -100. The pixel (5, 0) gives a = 0 and b = 25, so t = 10000
                        // and root = 100.
                        double root = Math.Sqrt(t);

                        double s1;
                        double s2;
                        // Dividing by a negative dx flips the order of the roots, so the
                        // assignments swap to keep s1 ≤ s2. In the case above, dx < 0 gives s2 =
                        // 0.5 and s1 = -0.5.
                        if (dx > 0)
                        {
                            s1 = (-a - root) / (2 * dx);
                            s2 = (-a + root) / (2 * dx);
                        }
                        else
                        {
                            s2 = (-a - root) / (2 * dx);
                            s1 = (-a + root) / (2 * dx);
                        }

                        // When the start circle encloses the end circle, the smaller root wins
                        // whenever it is not before the start, or when the start is extended.
                        if (enlargement)
                        {
                            if (s1 >= 0 || shading.Extend [0])
                            {
                                s = s1;
                            }
                            else
                            {
                                s = s2;
                            }
                        }
                        else if (s2 <= 1 || shading.Extend [1])
                        {
                            // Otherwise the larger root wins when it does not pass the end, or
                            // when the end is extended. In the concentric example s = 0.5, radius
                            // 5, index 127.
                            s = s2;
                        }
                        else
                        {
                            // The larger root lies past an unextended end, so the smaller root is
                            // tried instead.
                            s = s1;
                        }

                        // A circle with negative radius does not exist, so pixels reached only
                        // through one are left untouched.
                        if (r0 + s * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    // The same truncation and Extend rules as the axis method turn s into a table
                    // index.
                    int index = (int)(s * 255);

                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        else
                        {
                            index = 0;
                        }
                    }

                    // This is a plain if, not an else-if, but an index already clamped to 0 above
                    // can never reach 256.
                    if (index >= SymbolInvoker.activeContainer)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        else
                        {
                            index = 255;
                        }
                    }

                    // Copies the chosen B, G, R, A entry into pixel x of row y.
                    Buffer.BlockCopy(colormap, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Same circle ramp as the int-row overload, written to byte rows in R, G, B, A order.
        /// </summary>
        internal static void DeletePlugin(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            var radialCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (radialCoords == null || radialCoords.Length < 6)
            {
                return;
            }

            double x0 = radialCoords.GetElementAsNumber(0);
            double y0 = radialCoords.GetElementAsNumber(1);
            double r0 = radialCoords.GetElementAsNumber(2);
            double x1 = radialCoords.GetElementAsNumber(3);
            double y1 = radialCoords.GetElementAsNumber(4);
            double r1 = radialCoords.GetElementAsNumber(5);

            double t0 = 0;
            double t1 = 1;

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            double dx = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix shadingMatrix = new PdfMatrix(matrix);

            shadingMatrix.Invert();

            bool enlargement = false;

            if (r0 > r1)
            {
                int distance = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));

                if (distance < r0 - r1)
                {
                    enlargement = true;
                }
            }

            // R, G, B, A memory order, matching the other byte-row overloads.
            int offsetRed = 0;
            int offsetGreen = 1;
            int offsetBlue = 2;
            int offsetAlpha = 3;

            byte[][] bitmap = surface.Bitmap;

            double[] samples = new double[1];
            double[] gColor;
            byte[] colormap = new byte[1024];
            byte[] xColor = new byte[3];
            for (int i = 0; i < SymbolInvoker.activeContainer; ++i)
            {
                samples[0] = (t1 - t0) * i / 256 + t0;

                gColor = shading.CalculateColor(samples);

                shading.ColorSpace.ConvertToRgb(gColor, 0, xColor, 0, renderingIntent);

                colormap[4 * i + offsetAlpha] = (byte)alpha;
                colormap[4 * i + offsetRed] = (xColor[0]);
                colormap[4 * i + offsetGreen] = (xColor[1]);
                colormap[4 * i + offsetBlue] = (xColor[2]);
            }

            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; ++x)
                {
                    double gX = x;
                    double gY = y;

                    shadingMatrix.TransformPoint(ref gX, ref gY);

                    double a = -2 * ((gX - x0) * (x1 - x0) + (gY - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double b = (gX - x0) * (gX - x0) + (gY - y0) * (gY - y0) - r0 * r0;

                    double s;
                    if (dx == 0)
                    {
                        s = -b / a;
                    }
                    else
                    {
                        double t = a * a - 4 * dx * b;

                        if (t < 0)
                        {
                            continue;
                        }

                        double root = Math.Sqrt(t);

                        double s1;
                        double s2;
                        if (dx > 0)
                        {
                            s1 = (-a - root) / (2 * dx);
                            s2 = (-a + root) / (2 * dx);
                        }
                        else
                        {
                            s2 = (-a - root) / (2 * dx);
                            s1 = (-a + root) / (2 * dx);
                        }

                        if (enlargement)
                        {
                            if (s1 >= 0 || shading.Extend [0])
                            {
                                s = s1;
                            }
                            else
                            {
                                s = s2;
                            }
                        }
                        else if (s2 <= 1 || shading.Extend [1])
                        {
                            s = s2;
                        }
                        else
                        {
                            s = s1;
                        }

                        if (r0 + s * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    int index = (int)(s * 255);

                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        else
                        {
                            index = 0;
                        }
                    }

                    if (index >= SymbolInvoker.activeContainer)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        else
                        {
                            index = 255;
                        }
                    }

                    // Pixel x starts at byte x * 4 of the row.
                    Buffer.BlockCopy(colormap, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Draws a triangle mesh whose vertices arrive one at a time from a ConfigEditor. A flag
        /// returned with each vertex tells whether to start a fresh triangle or to reuse two
        /// vertices of the previous one.
        /// </summary>
        internal static void CheckPartition(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            // NavigatePane must accept the shading before any vertex is read; otherwise nothing is
            // drawn.
            ConfigEditor fastGeometryData = new ConfigEditor();

            if (!fastGeometryData.NavigatePane(shading))
            {
                return;
            }

            // Holds the three corners of the current triangle; they are filled before the first
            // one is drawn.
            ToolboxManager[] arrayOfRenderedPageSets = new ToolboxManager[3] { new ToolboxManager(), new ToolboxManager(), new ToolboxManager() };

            // Runs until the ConfigEditor reports through TestDomain that no data remains.
            while (!fastGeometryData.TestDomain)
            {
                ToolboxManager trianglePointsAndFill = new ToolboxManager();

                // RemoveDisk fills the given vertex object and returns the flag that governs how
                // it joins the mesh.
                int poll = fastGeometryData.RemoveDisk(trianglePointsAndFill, matrix, renderingIntent);

                // Flag 0 starts a new triangle: the vertex just read becomes corner 0, and the
                // next two reads overwrite the objects in slots 1 and 2.
                if (poll == 0)
                {
                    arrayOfRenderedPageSets[0] = trianglePointsAndFill;
                    for (int i = 1; i < 3; ++i)
                    {
                        int result = fastGeometryData.RemoveDisk(arrayOfRenderedPageSets[i], matrix, renderingIntent);
                    }
                }
                else
                {
                    // Flag 1 keeps the previous triangle's last two corners. For example, after
                    // (A, B, C) a new vertex D gives (B, C, D).
                    if (poll == 1)
                    {
                        arrayOfRenderedPageSets[0] = arrayOfRenderedPageSets[1];
                    }

                    // Any other non-zero flag keeps corner 0 and the last corner. After (A, B, C),
                    // a new vertex D then gives (A, C, D).
                    arrayOfRenderedPageSets[1] = arrayOfRenderedPageSets[2];
                    arrayOfRenderedPageSets[2] = trianglePointsAndFill;
                }

                // Exactly one triangle is drawn per loop pass, whatever the flag.
                FillTriangle(surface, alpha, arrayOfRenderedPageSets);
            }
        }

        /// <summary>
        /// Same vertex-by-vertex mesh as the int-row overload, drawn onto byte rows.
        /// </summary>
        internal static void CheckPartition(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            ConfigEditor fastGeometryData = new ConfigEditor();

            if (!fastGeometryData.NavigatePane(shading))
            {
                return;
            }

            ToolboxManager[] arrayOfRenderedPageSets = new ToolboxManager[3] { new ToolboxManager(), new ToolboxManager(), new ToolboxManager() };

            while (!fastGeometryData.TestDomain)
            {
                ToolboxManager trianglePointsAndFill = new ToolboxManager();

                int poll = fastGeometryData.RemoveDisk(trianglePointsAndFill, matrix, renderingIntent);

                if (poll == 0)
                {
                    arrayOfRenderedPageSets[0] = trianglePointsAndFill;
                    for (int i = 1; i < 3; ++i)
                    {
                        int result = fastGeometryData.RemoveDisk(arrayOfRenderedPageSets[i], matrix, renderingIntent);
                    }
                }
                else
                {
                    if (poll == 1)
                    {
                        arrayOfRenderedPageSets[0] = arrayOfRenderedPageSets[1];
                    }

                    arrayOfRenderedPageSets[1] = arrayOfRenderedPageSets[2];
                    arrayOfRenderedPageSets[2] = trianglePointsAndFill;
                }

                FillTriangle(surface, alpha, arrayOfRenderedPageSets);
            }
        }

        /// <summary>
        /// Draws a mesh laid out as rows of gridPoints vertices. Two rows are kept at a time in one
        /// array, and the strip between them is split into pairs of triangles.
        /// </summary>
        internal static void EditDrive(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            int gridPoints = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            // At least two vertices per row are needed to form a quad. The upper bound keeps
            // gridPoints * 2 from overflowing an int.
            if (gridPoints < 2 || gridPoints > int.MaxValue / 2)
            {
                return;
            }

            ConfigEditor fastGeometryData = new ConfigEditor();

            if (!fastGeometryData.NavigatePane(shading))
            {
                return;
            }

            // Two rows of vertices: slots 0..gridPoints-1 and gridPoints..2*gridPoints-1.
            ToolboxManager[] gridPointInformation = new ToolboxManager[gridPoints * 2];

            for (int i = 0; i < gridPointInformation.Length; ++i)
            {
                gridPointInformation[i] = new ToolboxManager();
            }

            // Reads the first row into slots starting at 0; if it cannot be read, nothing is
            // drawn.
            if (!fastGeometryData.FindSolution(gridPointInformation, 0, gridPoints, matrix, renderingIntent))
            {
                return;
            }

            int current = 0;

            // Ends only when FindSolution fails to read another row.
            while (true)
            {
                int upper = current * gridPoints;

                // upper is the row read last time and lower is the slot range for the row about to
                // be read. The two alternate between 0 and gridPoints.
                int lower = (1 - current) * gridPoints;

                if (!fastGeometryData.FindSolution(gridPointInformation, lower, gridPoints, matrix, renderingIntent))
                {
                    return;
                }

                ToolboxManager[] trianglePointsAndFill = new ToolboxManager[3];

                for (int i = 1; i < gridPoints; ++i)
                {
                    // Each quad between columns i-1 and i becomes two triangles. With gridPoints =
                    // 3 on the first pass, upper = 0 and lower = 3. For i = 1 that draws slots (1,
                    // 3, 0) and then (1, 3, 4).
                    trianglePointsAndFill[0] = gridPointInformation[upper + i];
                    trianglePointsAndFill[1] = gridPointInformation[lower + i - 1];
                    trianglePointsAndFill[2] = gridPointInformation[upper + i - 1];

                    FillTriangle(surface, alpha, trianglePointsAndFill);

                    // The second triangle reuses two corners of the first and replaces the third
                    // with the lower row's vertex at column i.
                    trianglePointsAndFill[2] = gridPointInformation[lower + i];

                    FillTriangle(surface, alpha, trianglePointsAndFill);
                }

                // Swaps roles, so the row just read becomes the upper row and the next read
                // overwrites the older one.
                current = 1 - current;
            }
        }

        /// <summary>
        /// Same row-by-row mesh as the int-row overload, drawn onto byte rows.
        /// </summary>
        internal static void EditDrive(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            int gridPoints = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (gridPoints < 2 || gridPoints > int.MaxValue / 2)
            {
                return;
            }

            ConfigEditor fastGeometryData = new ConfigEditor();

            if (!fastGeometryData.NavigatePane(shading))
            {
                return;
            }

            ToolboxManager[] gridPointInformation = new ToolboxManager[gridPoints * 2];

            for (int i = 0; i < gridPointInformation.Length; ++i)
            {
                gridPointInformation[i] = new ToolboxManager();
            }

            if (!fastGeometryData.FindSolution(gridPointInformation, 0, gridPoints, matrix, renderingIntent))
            {
                return;
            }

            int current = 0;

            while (true)
            {
                int upper = current * gridPoints;

                int lower = (1 - current) * gridPoints;

                if (!fastGeometryData.FindSolution(gridPointInformation, lower, gridPoints, matrix, renderingIntent))
                {
                    return;
                }

                ToolboxManager[] trianglePointsAndFill = new ToolboxManager[3];

                for (int i = 1; i < gridPoints; ++i)
                {
                    trianglePointsAndFill[0] = gridPointInformation[upper + i];
                    trianglePointsAndFill[1] = gridPointInformation[lower + i - 1];
                    trianglePointsAndFill[2] = gridPointInformation[upper + i - 1];

                    FillTriangle(surface, alpha, trianglePointsAndFill);

                    trianglePointsAndFill[2] = gridPointInformation[lower + i];

                    FillTriangle(surface, alpha, trianglePointsAndFill);
                }

                current = 1 - current;
            }
        }

        /// <summary>
        /// Scan-converts one triangle onto int rows. categoryInitialized serves as each vertex's
        /// vertical coordinate and activeContainer as its horizontal one. activeWindow,
        /// lastVariable and timerDisposed are interpolated to red, green and blue in the 0..1
        /// range.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, ToolboxManager[] triangle)
        {
            // Despite their names, minX and maxX hold the triangle's vertical extent, taken from
            // categoryInitialized.
            double minX = triangle[0].categoryInitialized;
            double maxX = triangle[0].categoryInitialized;

            for (int i = 1; i < 3; ++i)
            {
                if (minX > triangle[i].categoryInitialized)
                {
                    minX = triangle[i].categoryInitialized;
                }

                if (maxX < triangle[i].categoryInitialized)
                {
                    maxX = triangle[i].categoryInitialized;
                }
            }

            // A triangle with no vertical extent covers no scanline and is skipped.
            if (minX == maxX)
            {
                return;
            }

            // Floor and ceiling round outward so every scanline the triangle touches is visited.
            int ymin = (int)Math.Floor(minX);
            int ymax = (int)Math.Ceiling(maxX);

            // Scanlines above the surface are clipped away.
            if (ymin < 0)
            {
                ymin = 0;
            }

            int width = surface.Width;
            int height = surface.Height;

            byte[] buffer = new byte[4];

            double[] xvertices = new double[3];
            double[] xcoordinates = new double[3];
            double[] ycoordinates = new double[3];
            double[] intensities = new double[3];

            int offsetRed = 2;
            int offsetGreen = 1;
            int offsetBlue = 0;

            int offsetAlpha = 3;

            int[][] bitmap = surface.Bitmap;

            // The alpha byte is the same for the whole triangle, so it is set once.
            buffer[offsetAlpha] = (byte)alpha;

            // Scanlines below the surface are clipped away.
            if (ymax >= height)
            {
                ymax = height - 1;
            }

            for (int y = ymin; y <= ymax; ++y)
            {
                int index = 0;
                for (int v = 0; v < 3; ++v)
                {
                    ToolboxManager ptMin = triangle[v];
                    ToolboxManager ptMax = triangle[(v + 1) % 3];

                    // xvertices[index] is only written when the edge crosses, so a miss leaves
                    // that slot free for the next edge.
                    bool added = IntersectEdge(y, ptMin.activeContainer, ptMin.categoryInitialized, ptMax.activeContainer, ptMax.categoryInitialized, ref xvertices[index]);

                    if (added)
                    {
                        // The same fraction along the edge that gave the crossing is applied to
                        // all three colour values. For an edge from y = 0 to y = 4 at scanline 1,
                        // each value moves a quarter of the way from ptMin to ptMax.
                        xcoordinates[index] = ptMin.activeWindow + (ptMax.activeWindow - ptMin.activeWindow) * (y - ptMin.categoryInitialized) / (ptMax.categoryInitialized - ptMin.categoryInitialized);
                        ycoordinates[index] = ptMin.lastVariable + (ptMax.lastVariable - ptMin.lastVariable) * (y - ptMin.categoryInitialized) / (ptMax.categoryInitialized - ptMin.categoryInitialized);
                        intensities[index] = ptMin.timerDisposed + (ptMax.timerDisposed - ptMin.timerDisposed) * (y - ptMin.categoryInitialized) / (ptMax.categoryInitialized - ptMin.categoryInitialized);
                        ++index;
                    }
                }

                // Only a scanline crossed by exactly two edges has a span to fill.
                if (index == 2)
                {
                    int xmin;
                    int xmax;

                    int result;
                    int result2;

                    // Orders the two crossings so result names the left one and result2 the right
                    // one, for the colour interpolation below.
                    if (xvertices[0] < xvertices[1])
                    {
                        // Rounds the span outward to whole pixels.
                        xmin = (int)Math.Floor(xvertices[0]);
                        xmax = (int)Math.Ceiling(xvertices[1]);

                        result = 0;
                        result2 = 1;
                    }
                    else
                    {
                        xmin = (int)Math.Floor(xvertices[1]);
                        xmax = (int)Math.Ceiling(xvertices[0]);

                        result = 1;
                        result2 = 0;
                    }

                    // Clamped copies bound the loop, while xmin and xmax stay unclamped so the
                    // slopes describe the full span.
                    int min = xmin;
                    int max = xmax;

                    if (min < 0)
                    {
                        min = 0;
                    }

                    if (max > width)
                    {
                        max = width;
                    }

                    // Per-pixel change across the unclamped span. When xmin equals xmax the span
                    // is empty, so the loop never uses the resulting non-finite slopes.
                    double slopex = (xcoordinates[result2] - xcoordinates[result]) / (xmax - xmin);
                    double slopey = (ycoordinates[result2] - ycoordinates[result]) / (xmax - xmin);
                    double slopei = (intensities[result2] - intensities[result]) / (xmax - xmin);

                    // When the span starts left of the surface, the start values are advanced by
                    // the clipped pixel count so the visible part keeps the same gradient.
                    double x = xcoordinates[result] + (min - xmin) * slopex;
                    double curvey = ycoordinates[result] + (min - xmin) * slopey;
                    double curvei = intensities[result] + (min - xmin) * slopei;

                    for (int x1 = min; x1 < max; ++x1)
                    {
                        // The values are stepped before each write, so the first pixel drawn
                        // already carries one step of change.
                        x += slopex;
                        curvey += slopey;
                        curvei += slopei;

                        // Scales 0..1 to 0..255 with rounding; for example, 0.5 gives (byte)128.0
                        // = 128.
                        buffer[offsetRed] = (byte)(x * 255 + 0.5);
                        buffer[offsetGreen] = (byte)(curvey * 255 + 0.5);
                        buffer[offsetBlue] = (byte)(curvei * 255 + 0.5);

                        // Copies the B, G, R, A bytes to pixel x1 of row y.
                        Buffer.BlockCopy(buffer, 0, bitmap[y], x1 * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Same triangle scan conversion as the int-row overload, written to byte rows.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, ToolboxManager[] triangle)
        {
            double minX = triangle[0].categoryInitialized;
            double maxX = triangle[0].categoryInitialized;

            for (int i = 1; i < 3; ++i)
            {
                if (minX > triangle[i].categoryInitialized)
                {
                    minX = triangle[i].categoryInitialized;
                }

                if (maxX < triangle[i].categoryInitialized)
                {
                    maxX = triangle[i].categoryInitialized;
                }
            }

            if (minX == maxX)
            {
                return;
            }

            int ymin = (int)Math.Floor(minX);
            int ymax = (int)Math.Ceiling(maxX);

            if (ymin < 0)
            {
                ymin = 0;
            }

            int width = surface.Width;
            int height = surface.Height;

            byte[] buffer = new byte[4];

            double[] xvertices = new double[3];
            double[] xcoordinates = new double[3];
            double[] ycoordinates = new double[3];
            double[] intensities = new double[3];

            // R, G, B, A memory order for byte rows.
            int offsetRed = 0;
            int offsetGreen = 1;
            int offsetBlue = 2;

            int offsetAlpha = 3;

            byte[][] bitmap = surface.Bitmap;

            buffer[offsetAlpha] = (byte)alpha;

            if (ymax >= height)
            {
                ymax = height - 1;
            }

            for (int y = ymin; y <= ymax; ++y)
            {
                int index = 0;
                for (int v = 0; v < 3; ++v)
                {
                    ToolboxManager ptMin = triangle[v];
                    ToolboxManager ptMax = triangle[(v + 1) % 3];

                    bool added = IntersectEdge(y, ptMin.activeContainer, ptMin.categoryInitialized, ptMax.activeContainer, ptMax.categoryInitialized, ref xvertices[index]);

                    if (added)
                    {
                        xcoordinates[index] = ptMin.activeWindow + (ptMax.activeWindow - ptMin.activeWindow) * (y - ptMin.categoryInitialized) / (ptMax.categoryInitialized - ptMin.categoryInitialized);
                        ycoordinates[index] = ptMin.lastVariable + (ptMax.lastVariable - ptMin.lastVariable) * (y - ptMin.categoryInitialized) / (ptMax.categoryInitialized - ptMin.categoryInitialized);
                        intensities[index] = ptMin.timerDisposed + (ptMax.timerDisposed - ptMin.timerDisposed) * (y - ptMin.categoryInitialized) / (ptMax.categoryInitialized - ptMin.categoryInitialized);
                        ++index;
                    }
                }

                if (index == 2)
                {
                    int xmin;
                    int xmax;

                    int result;
                    int result2;

                    if (xvertices[0] < xvertices[1])
                    {
                        xmin = (int)Math.Floor(xvertices[0]);
                        xmax = (int)Math.Ceiling(xvertices[1]);

                        result = 0;
                        result2 = 1;
                    }
                    else
                    {
                        xmin = (int)Math.Floor(xvertices[1]);
                        xmax = (int)Math.Ceiling(xvertices[0]);

                        result = 1;
                        result2 = 0;
                    }

                    int min = xmin;
                    int max = xmax;

                    if (min < 0)
                    {
                        min = 0;
                    }

                    if (max > width)
                    {
                        max = width;
                    }

                    double slopex = (xcoordinates[result2] - xcoordinates[result]) / (xmax - xmin);
                    double slopey = (ycoordinates[result2] - ycoordinates[result]) / (xmax - xmin);
                    double slopei = (intensities[result2] - intensities[result]) / (xmax - xmin);

                    double x = xcoordinates[result] + (min - xmin) * slopex;
                    double curvey = ycoordinates[result] + (min - xmin) * slopey;
                    double curvei = intensities[result] + (min - xmin) * slopei;

                    for (int x1 = min; x1 < max; ++x1)
                    {
                        x += slopex;
                        curvey += slopey;
                        curvei += slopei;

                        buffer[offsetRed] = (byte)(x * 255 + 0.5);
                        buffer[offsetGreen] = (byte)(curvey * 255 + 0.5);
                        buffer[offsetBlue] = (byte)(curvei * 255 + 0.5);

                        // Pixel x1 starts at byte x1 * 4 of the row.
                        Buffer.BlockCopy(buffer, 0, bitmap[y], x1 * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Domain-based evaluation as in the row overloads, but for a surface whose pixels sit in
        /// one flat array indexed y * width + x.
        /// </summary>
        internal static void RegisterNetwork(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfMatrix shadingMatrix = GetInverseShadingMatrix(shading, matrix);
            if (shadingMatrix == null)
            {
                return;
            }

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }

            double x0 = domain.GetElementAsNumber(0);
            double x1 = domain.GetElementAsNumber(1);
            double y0 = domain.GetElementAsNumber(2);
            double y1 = domain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            double[] samples = new double[2];
            double[] gColor;
            byte[] xColor = new byte[4];
            xColor[3] = (byte)alpha;

            // The surface type picks the pixel format. A surface that is neither the int nor the
            // byte kind is left unchanged.
            PdfIntRenderingSurface rIntRenderingSurface = surface as PdfIntRenderingSurface;
            if (rIntRenderingSurface != null)
            {
                int[] bitmap = rIntRenderingSurface.Bitmap;
                for (int y = 0; y < height; ++y)
                {
                    for (int x = 0; x < width; ++x)
                    {
                        double gX = x;
                        double gY = y;

                        shadingMatrix.TransformPoint(ref gX, ref gY);

                        if (gX < x0 || gX > x1 || gY < y0 || gY > y1)
                        {
                            continue;
                        }

                        samples[0] = gX;
                        samples[1] = gY;

                        gColor = shading.CalculateColor(samples);

                        shading.ColorSpace.ConvertToRgb(gColor, 0, xColor, 0, renderingIntent);

                        // Same ARGB packing as the int-row overload, at flat index y * width + x.
                        bitmap[y * width + x] = (alpha << 24) + (xColor[0] << 16) + (xColor[1] << 8) + (xColor[2]);
                    }
                }

                // Returning here keeps the int surface from also being tested as a byte surface.
                return;
            }

            PdfByteRenderingSurface rByteRenderingSurface = surface as PdfByteRenderingSurface;
            if (rByteRenderingSurface != null)
            {
                byte[] bitmap = rByteRenderingSurface.Bitmap;
                for (int y = 0; y < height; ++y)
                {
                    for (int x = 0; x < width; ++x)
                    {
                        double gX = x;
                        double gY = y;

                        shadingMatrix.TransformPoint(ref gX, ref gY);

                        if (gX < x0 || gX > x1 || gY < y0 || gY > y1)
                        {
                            continue;
                        }

                        samples[0] = gX;
                        samples[1] = gY;

                        gColor = shading.CalculateColor(samples);

                        shading.ColorSpace.ConvertToRgb(gColor, 0, xColor, 0, renderingIntent);

                        // Each pixel takes four bytes, so pixel (x, y) starts at byte (y * width +
                        // x) * 4.
                        Buffer.BlockCopy(xColor, 0, bitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Axis ramp as in the row overloads, written to a flat surface of either pixel type.
        /// </summary>
        internal static void PrintQueue(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            var axialCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (axialCoords == null || axialCoords.Length < 4)
            {
                return;
            }

            double x0 = axialCoords.GetElementAsNumber(0);
            double y0 = axialCoords.GetElementAsNumber(1);
            double x1 = axialCoords.GetElementAsNumber(2);
            double y1 = axialCoords.GetElementAsNumber(3);

            double t0 = 0;
            double t1 = 1;

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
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
            double l = dx * dx + dy * dy;

            PdfMatrix shadingMatrix = new PdfMatrix(matrix);

            shadingMatrix.Invert();

            // Typed as Array so one loop can serve both surface types; Buffer.BlockCopy accepts
            // either primitive array.
            Array bitmap = null;

            int offsetRed = 0;
            int offsetGreen = 0;
            int offsetBlue = 0;

            int offsetAlpha = 0;

            PdfIntRenderingSurface rIntRenderingSurface = surface as PdfIntRenderingSurface;
            if (rIntRenderingSurface != null)
            {
                bitmap = rIntRenderingSurface.Bitmap;

                // An int surface takes B, G, R, A byte order, so each int reads as 0xAARRGGBB on a
                // little-endian machine.
                offsetAlpha = 3;

                offsetRed = 2;
                offsetGreen = 1;
                offsetBlue = 0;
            }
            else
            {
                PdfByteRenderingSurface rByteRenderingSurface = surface as PdfByteRenderingSurface;
                if (rByteRenderingSurface != null)
                {
                    offsetRed = 0;
                    offsetGreen = 1;
                    offsetBlue = 2;

                    offsetAlpha = 3;

                    bitmap = rByteRenderingSurface.Bitmap;
                }
            }

            // A surface of neither known type leaves bitmap null, and nothing is drawn.
            if (bitmap != null)
            {
                double[] samples = new double[1];
                double[] gColor;
                byte[] colormap = new byte[1024];
                byte[] xColor = new byte[3];
                for (int i = 0; i < SymbolInvoker.activeContainer; ++i)
                {
                    samples[0] = (t1 - t0) * i / 256 + t0;

                    gColor = shading.CalculateColor(samples);

                    shading.ColorSpace.ConvertToRgb(gColor, 0, xColor, 0, renderingIntent);

                    colormap[4 * i + offsetAlpha] = (byte)alpha;
                    colormap[4 * i + offsetRed] = (xColor[0]);
                    colormap[4 * i + offsetGreen] = (xColor[1]);
                    colormap[4 * i + offsetBlue] = (xColor[2]);
                }

                for (int y = 0; y < height; ++y)
                {
                    for (int x = 0; x < width; ++x)
                    {
                        double gX = x;
                        double gY = y;

                        shadingMatrix.TransformPoint(ref gX, ref gY);

                        double s = ((gX - x0) * dx + (gY - y0) * dy) / l;

                        int index = (int)(s * 255);

                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            else
                            {
                                index = 0;
                            }
                        }
                        else if (index >= SymbolInvoker.activeContainer)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            else
                            {
                                index = 255;
                            }
                        }

                        // (y * width + x) * 4 is a byte offset, valid for both array types since
                        // every pixel is four bytes.
                        Buffer.BlockCopy(colormap, index * 4, bitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Circle ramp as in the row overloads, written to a flat surface of either pixel type.
        /// </summary>
        internal static void DeletePlugin(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            var radialCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (radialCoords == null || radialCoords.Length < 6)
            {
                return;
            }

            double x0 = radialCoords.GetElementAsNumber(0);
            double y0 = radialCoords.GetElementAsNumber(1);
            double r0 = radialCoords.GetElementAsNumber(2);

            double x1 = radialCoords.GetElementAsNumber(3);
            double y1 = radialCoords.GetElementAsNumber(4);
            double r1 = radialCoords.GetElementAsNumber(5);

            double starting = 0;
            double ending = 1;

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                starting = domain.GetElementAsNumber(0);
                ending = domain.GetElementAsNumber(1);
            }

            double dx = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix shadingMatrix = new PdfMatrix(matrix);

            shadingMatrix.Invert();

            bool enlargement = false;

            if (r0 > r1)
            {
                int distance = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));

                if (distance < r0 - r1)
                {
                    enlargement = true;
                }
            }

            // Chosen by the surface type below, as in the flat PrintQueue.
            Array bitmap = null;

            int offsetRed = 0;
            int offsetGreen = 0;
            int offsetBlue = 0;

            int offsetAlpha = 0;

            PdfIntRenderingSurface rIntRenderingSurface = surface as PdfIntRenderingSurface;
            if (rIntRenderingSurface != null)
            {
                bitmap = rIntRenderingSurface.Bitmap;

                offsetAlpha = 3;

                offsetRed = 2;
                offsetGreen = 1;
                offsetBlue = 0;
            }
            else
            {
                PdfByteRenderingSurface rByteRenderingSurface = surface as PdfByteRenderingSurface;
                if (rByteRenderingSurface != null)
                {
                    offsetRed = 0;
                    offsetGreen = 1;
                    offsetBlue = 2;

                    offsetAlpha = 3;

                    bitmap = rByteRenderingSurface.Bitmap;
                }
            }

            // No colour table is built and no pixel is touched for an unknown surface type.
            if (bitmap != null)
            {
                double[] samples = new double[1];
                double[] gColor;
                byte[] colormap = new byte[1024];
                byte[] xColor = new byte[3];

                for (int i = 0; i < SymbolInvoker.activeContainer; ++i)
                {
                    samples[0] = (ending - starting) * i / 256 + starting;

                    gColor = shading.CalculateColor(samples);

                    shading.ColorSpace.ConvertToRgb(gColor, 0, xColor, 0, renderingIntent);

                    colormap[4 * i + offsetAlpha] = (byte)alpha;
                    colormap[4 * i + offsetRed] = (xColor[0]);
                    colormap[4 * i + offsetGreen] = (xColor[1]);
                    colormap[4 * i + offsetBlue] = (xColor[2]);
                }

                for (int y = 0; y < height; ++y)
                {
                    for (int x = 0; x < width; ++x)
                    {
                        double gX = x;
                        double gY = y;

                        shadingMatrix.TransformPoint(ref gX, ref gY);

                        double a = -2 * ((gX - x0) * (x1 - x0) + (gY - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double b = (gX - x0) * (gX - x0) + (gY - y0) * (gY - y0) - r0 * r0;

                        double s;
                        if (dx == 0)
                        {
                            s = -b / a;
                        }
                        else
                        {
                            double t = a * a - 4 * dx * b;

                            if (t < 0)
                            {
                                continue;
                            }

                            double root = Math.Sqrt(t);

                            double s1;
                            double s2;
                            if (dx > 0)
                            {
                                s1 = (-a - root) / (2 * dx);
                                s2 = (-a + root) / (2 * dx);
                            }
                            else
                            {
                                s2 = (-a - root) / (2 * dx);
                                s1 = (-a + root) / (2 * dx);
                            }

                            if (enlargement)
                            {
                                if (s1 >= 0 || shading.Extend[0])
                                {
                                    s = s1;
                                }
                                else
                                {
                                    s = s2;
                                }
                            }
                            else if (s2 <= 1 || shading.Extend[1])
                            {
                                s = s2;
                            }
                            else
                            {
                                s = s1;
                            }

                            if (r0 + s * (r1 - r0) < 0)
                            {
                                continue;
                            }
                        }

                        int index = (int)(s * 255);

                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            else
                            {
                                index = 0;
                            }
                        }

                        if (index >= SymbolInvoker.activeContainer)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            else
                            {
                                index = 255;
                            }
                        }

                        // Copies the chosen entry to pixel (x, y) of the flat array.
                        Buffer.BlockCopy(colormap, index * 4, bitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Vertex-by-vertex mesh as in the row overloads, drawn onto a flat surface.
        /// </summary>
        internal static void CheckPartition(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            ConfigEditor fastGeometryData = new ConfigEditor();

            if (!fastGeometryData.NavigatePane(shading))
            {
                return;
            }

            ToolboxManager[] arrayOfRenderedPageSets = new ToolboxManager[3] { new ToolboxManager(), new ToolboxManager(), new ToolboxManager() };

            while (!fastGeometryData.TestDomain)
            {
                ToolboxManager trianglePointsAndFill = new ToolboxManager();

                int poll = fastGeometryData.RemoveDisk(trianglePointsAndFill, matrix, renderingIntent);

                if (poll == 0)
                {
                    arrayOfRenderedPageSets[0] = trianglePointsAndFill;
                    for (int i = 1; i < 3; ++i)
                    {
                        int result = fastGeometryData.RemoveDisk(arrayOfRenderedPageSets[i], matrix, renderingIntent);
                    }
                }
                else
                {
                    if (poll == 1)
                    {
                        arrayOfRenderedPageSets[0] = arrayOfRenderedPageSets[1];
                    }

                    arrayOfRenderedPageSets[1] = arrayOfRenderedPageSets[2];
                    arrayOfRenderedPageSets[2] = trianglePointsAndFill;
                }

                FillTriangle(surface, alpha, arrayOfRenderedPageSets);
            }
        }

        /// <summary>
        /// Row-by-row mesh as in the row overloads, drawn onto a flat surface.
        /// </summary>
        internal static void EditDrive(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            int gridPoints = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (gridPoints < 2 || gridPoints > int.MaxValue / 2)
            {
                return;
            }

            ConfigEditor fastGeometryData = new ConfigEditor();

            if (!fastGeometryData.NavigatePane(shading))
            {
                return;
            }

            ToolboxManager[] gridPointInformation = new ToolboxManager[gridPoints * 2];

            for (int i = 0; i < gridPointInformation.Length; ++i)
            {
                gridPointInformation[i] = new ToolboxManager();
            }

            if (!fastGeometryData.FindSolution(gridPointInformation, 0, gridPoints, matrix, renderingIntent))
            {
                return;
            }

            int current = 0;

            while (true)
            {
                int upper = current * gridPoints;

                int lower = (1 - current) * gridPoints;

                if (!fastGeometryData.FindSolution(gridPointInformation, lower, gridPoints, matrix, renderingIntent))
                {
                    return;
                }

                ToolboxManager[] trianglePointsAndFill = new ToolboxManager[3];

                for (int i = 1; i < gridPoints; ++i)
                {
                    trianglePointsAndFill[0] = gridPointInformation[upper + i];
                    trianglePointsAndFill[1] = gridPointInformation[lower + i - 1];
                    trianglePointsAndFill[2] = gridPointInformation[upper + i - 1];

                    FillTriangle(surface, alpha, trianglePointsAndFill);

                    trianglePointsAndFill[2] = gridPointInformation[lower + i];

                    FillTriangle(surface, alpha, trianglePointsAndFill);
                }

                current = 1 - current;
            }
        }

        /// <summary>
        /// Same triangle scan conversion as the row overloads, but the byte order and the flat
        /// array are chosen from the surface type.
        /// </summary>
        private static void FillTriangle(PdfRenderingSurface surface, int alpha, ToolboxManager[] triangle)
        {
            double minX = triangle[0].categoryInitialized;
            double maxX = triangle[0].categoryInitialized;

            for (int i = 1; i < 3; ++i)
            {
                if (minX > triangle[i].categoryInitialized)
                {
                    minX = triangle[i].categoryInitialized;
                }

                if (maxX < triangle[i].categoryInitialized)
                {
                    maxX = triangle[i].categoryInitialized;
                }
            }

            if (minX == maxX)
            {
                return;
            }

            int ymin = (int)Math.Floor(minX);
            int ymax = (int)Math.Ceiling(maxX);

            if (ymin < 0)
            {
                ymin = 0;
            }

            int width = surface.Width;
            int height = surface.Height;

            byte[] buffer = new byte[4];

            double[] xvertices = new double[3];
            double[] xcoordinates = new double[3];
            double[] ycoordinates = new double[3];
            double[] intensities = new double[3];

            // Set below to the int or byte pixel array, with the matching channel offsets.
            Array bitmap = null;

            int offsetRed = 0;
            int offsetGreen = 0;
            int offsetBlue = 0;

            int offsetAlpha = 0;

            PdfIntRenderingSurface rIntRenderingSurface = surface as PdfIntRenderingSurface;
            if (rIntRenderingSurface != null)
            {
                bitmap = rIntRenderingSurface.Bitmap;

                offsetAlpha = 3;

                offsetRed = 2;
                offsetGreen = 1;
                offsetBlue = 0;
            }
            else
            {
                PdfByteRenderingSurface rByteRenderingSurface = surface as PdfByteRenderingSurface;
                if (rByteRenderingSurface != null)
                {
                    offsetRed = 0;
                    offsetGreen = 1;
                    offsetBlue = 2;

                    offsetAlpha = 3;

                    bitmap = rByteRenderingSurface.Bitmap;
                }
            }

            // Alpha is placed at offset 3 for both known surface types.
            buffer[offsetAlpha] = (byte)alpha;

            if (ymax >= height)
            {
                ymax = height - 1;
            }

            for (int y = ymin; y <= ymax; ++y)
            {
                int index = 0;
                for (int v = 0; v < 3; ++v)
                {
                    ToolboxManager ptMin = triangle[v];
                    ToolboxManager ptMax = triangle[(v + 1) % 3];

                    bool added = IntersectEdge(y, ptMin.activeContainer, ptMin.categoryInitialized, ptMax.activeContainer, ptMax.categoryInitialized, ref xvertices[index]);

                    if (added)
                    {
                        xcoordinates[index] = ptMin.activeWindow + (ptMax.activeWindow - ptMin.activeWindow) * (y - ptMin.categoryInitialized) / (ptMax.categoryInitialized - ptMin.categoryInitialized);
                        ycoordinates[index] = ptMin.lastVariable + (ptMax.lastVariable - ptMin.lastVariable) * (y - ptMin.categoryInitialized) / (ptMax.categoryInitialized - ptMin.categoryInitialized);
                        intensities[index] = ptMin.timerDisposed + (ptMax.timerDisposed - ptMin.timerDisposed) * (y - ptMin.categoryInitialized) / (ptMax.categoryInitialized - ptMin.categoryInitialized);
                        ++index;
                    }
                }

                if (index == 2)
                {
                    int xmin;
                    int xmax;

                    int result;
                    int result2;

                    if (xvertices[0] < xvertices[1])
                    {
                        xmin = (int)Math.Floor(xvertices[0]);
                        xmax = (int)Math.Ceiling(xvertices[1]);

                        result = 0;
                        result2 = 1;
                    }
                    else
                    {
                        xmin = (int)Math.Floor(xvertices[1]);
                        xmax = (int)Math.Ceiling(xvertices[0]);

                        result = 1;
                        result2 = 0;
                    }

                    int min = xmin;
                    int max = xmax;

                    if (min < 0)
                    {
                        min = 0;
                    }

                    if (max > width)
                    {
                        max = width;
                    }

                    double slopex = (xcoordinates[result2] - xcoordinates[result]) / (xmax - xmin);
                    double slopey = (ycoordinates[result2] - ycoordinates[result]) / (xmax - xmin);
                    double slopei = (intensities[result2] - intensities[result]) / (xmax - xmin);

                    double x = xcoordinates[result] + (min - xmin) * slopex;
                    double curvey = ycoordinates[result] + (min - xmin) * slopey;
                    double curvei = intensities[result] + (min - xmin) * slopei;

                    for (int x1 = min; x1 < max; ++x1)
                    {
                        x += slopex;
                        curvey += slopey;
                        curvei += slopei;

                        buffer[offsetRed] = (byte)(x * 255 + 0.5);
                        buffer[offsetGreen] = (byte)(curvey * 255 + 0.5);
                        buffer[offsetBlue] = (byte)(curvei * 255 + 0.5);

                        // Pixel (x1, y) of the flat array starts at byte (y * width + x1) * 4.
                        Buffer.BlockCopy(buffer, 0, bitmap, (y * width + x1) * 4, 4);
                    }
                }
            }
        }
    }
}
