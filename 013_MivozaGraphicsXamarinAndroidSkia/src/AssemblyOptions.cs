/*
 * Rasterises shaded fills into bitmaps, with one routine per shading kind and per surface layout.
 * Pixel-sampled kinds map each device pixel back through an inverted matrix and take a colour from
 * the shading: ExitTreeNode samples a two-coordinate domain, ProcessVector works along an axis and
 * RemoveVector between two circles, the last two through a 256-entry palette built first. Mesh
 * kinds (ViewServer, SearchImage) read vertices through an AspectContext and pass each triangle to
 * FillTriangle, which scan-converts it with IntersectScanline and interpolates vertex colours.
 * Every routine has three overloads: strip surfaces with int rows, strip surfaces with byte rows,
 * and whole surfaces chosen at run time. No state is kept between calls.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    /// <summary>
    /// Every member is static, so no instance or shared state is involved; callers choose the
    /// overload whose surface parameter matches their bitmap layout.
    /// </summary>
    internal class AssemblyOptions
    {
        internal const int handlerID = 256;

        /// <summary>
        /// Builds the matrix that takes a device pixel back into the shading's own coordinate
        /// space. It inverts the device transform, then folds in the inverse of the shading
        /// dictionary's Matrix entry, so one TransformPoint call per pixel yields domain
        /// coordinates.
        /// </summary>
        private static PdfMatrix GetShadingInverseMatrix(GraphicShading shading, PdfMatrix transform)
        {
            // When the dictionary has no Matrix array, this default-constructed matrix stands in
            // for it.
            PdfMatrix shadingMatrix = new PdfMatrix();
            // The "as" cast yields null both for a missing key and for a value of another type,
            // and the two cases are treated alike.
            PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (matrixArray != null)
            {
                // The six numbers are read in array order and passed straight to the six-argument
                // constructor.
                shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
            }
            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();
            PdfMatrix shadingInverse = new PdfMatrix(shadingMatrix);
            shadingInverse.Invert();
            // Combines the inverted device transform with the inverted shading matrix into the
            // single pixel-to-domain mapping that is returned.
            inverse.Multiply(shadingInverse, true);
            return inverse;
        }

        /// <summary>
        /// Tests whether the edge from (x0,y0) to (x1,y1) crosses scanline y and, if so, writes the
        /// crossing's x through the ref parameter; on a false return x is left as it was. Example:
        /// for the edge (0,0)-(10,10) and y = 5 it returns true with x = 0 + 10 * 5 / 10 = 5.
        /// </summary>
        private static bool IntersectScanline(int y, double x0, double y0, double x1, double y1, ref double x)
        {
            // A horizontal edge never yields a crossing; returning here also keeps the division
            // below from dividing by zero.
            if (y0 == y1)
            {
                return false;
            }
            if (y0 < y1)
            {
                // The range is half-open, taking the lower end and excluding the upper, in either
                // edge direction. Where two edges of a triangle meet at a vertex, a scanline
                // through that vertex is counted on only one of them, which keeps FillTriangle's
                // two-crossing test working.
                if (y < y0 || y >= y1)
                {
                    return false;
                }
            }
            else if (y < y1 || y >= y0)
            {
                return false;
            }
            // Linear interpolation along the edge; with y0 = 2, y1 = 6, x0 = 0, x1 = 8 and y = 4
            // it gives x = 0 + 8 * 2 / 4 = 4.
            x = x0 + (x1 - x0) * (y - y0) / (y1 - y0);
            return true;
        }

        /// <summary>
        /// Fills an int strip surface from a shading whose colour depends on two domain
        /// coordinates. Every pixel is mapped back through GetShadingInverseMatrix; pixels landing
        /// inside the Domain rectangle get the shading's colour packed as ARGB, and the rest are
        /// left unchanged.
        /// </summary>
        internal static void ExitTreeNode(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix,
            int alpha, int renderingIntent)
        {
            PdfMatrix inverseMatrix = GetShadingInverseMatrix(shading, matrix);
            if (inverseMatrix == null)
            {
                return;
            }
            // With no Domain array the unit square [0,1] by [0,1] is used.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            // A Domain with fewer than four numbers cannot describe the rectangle, so nothing is
            // drawn.
            if (domain.Length < 4)
            {
                return;
            }
            // Domain is read as xMin, xMax, yMin, yMax in that order.
            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);
            int width = surface.Width;
            int height = surface.Height;
            double[] point = new double[2];
            byte[] rgba = new byte[4];
            // Only the colour bytes change per pixel, so alpha is stored once before the loop; the
            // byte cast keeps the low eight bits of alpha.
            rgba[3] = (byte)alpha;
            // Strip surfaces hold one array per row, so pixels are addressed as bitmap[y][x].
            int[][] bitmap = surface.Bitmap;
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double px = x;
                    double py = y;
                    // Pixel coordinates are taken at the integer corner (x, y), not at the pixel
                    // centre.
                    inverseMatrix.TransformPoint(ref px, ref py);
                    // The bounds are inclusive, so a point exactly on a domain edge is still
                    // painted; pixels outside the rectangle keep whatever the surface already
                    // held.
                    if (!(px < xMin) && !(px > xMax) && !(py < yMin) && !(py > yMax))
                    {
                        point[0] = px;
                        point[1] = py;
                        // The two-number point array is reused for every pixel, and the shading
                        // computes colour components from it, which ConvertToRgb then turns into
                        // bytes in rgba.
                        double[] color = shading.CalculateColor(point);
                        shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, renderingIntent);
                        // Packs alpha, red, green and blue into one int from high byte to low;
                        // alpha 255 with RGB (255, 0, 0) gives 0xFFFF0000.
                        bitmap[y][x] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                    }
                }
            }
        }

        /// <summary>
        /// Same domain-sampled fill as the int strip overload, but each row is a byte array holding
        /// four bytes per pixel in R, G, B, A order.
        /// </summary>
        internal static void ExitTreeNode(GraphicShading shading, PdfStripRenderingSurface<byte> surface,
            PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfMatrix inverseMatrix = GetShadingInverseMatrix(shading, matrix);
            if (inverseMatrix == null)
            {
                return;
            }
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }
            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);
            int width = surface.Width;
            int height = surface.Height;
            double[] point = new double[2];
            byte[] rgba = new byte[4];
            // Byte 3 of the scratch array holds alpha for the whole call, so each BlockCopy below
            // writes a complete RGBA pixel.
            rgba[3] = (byte)alpha;
            byte[][] bitmap = surface.Bitmap;
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double px = x;
                    double py = y;
                    inverseMatrix.TransformPoint(ref px, ref py);
                    if (!(px < xMin) && !(px > xMax) && !(py < yMin) && !(py > yMax))
                    {
                        point[0] = px;
                        point[1] = py;
                        double[] color = shading.CalculateColor(point);
                        shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, renderingIntent);
                        // Buffer.BlockCopy offsets are in bytes, so x * 4 addresses pixel x; the
                        // bytes go in rgba order, giving R, G, B, A.
                        Buffer.BlockCopy(rgba, 0, bitmap[y], x * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Fills an int strip surface with a colour ramp along the axis from (x0,y0) to (x1,y1).
        /// The shading is sampled once into a 256-entry palette; each pixel is then projected onto
        /// the axis to get a parameter t, turned into a palette index, and copied in. Pixels before
        /// the start or past the end are painted only when the matching Extend flag is set.
        /// </summary>
        internal static void ProcessVector(GraphicShading shading, PdfStripRenderingSurface<int> surface,
            PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // An axis needs four coordinates; with a missing or shorter Coords array nothing is
            // drawn.
            if (coords == null || coords.Length < 4)
            {
                return;
            }
            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);
            double t0 = 0.0;
            double t1 = 1.0;
            // Domain gives the range of the parameter passed to the colour function; without at
            // least two numbers it defaults to 0..1.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                t0 = domain.GetElementAsNumber(0);
                t1 = domain.GetElementAsNumber(1);
            }
            int width = surface.Width;
            int height = surface.Height;
            double dx = x1 - x0;
            double dy = y1 - y0;
            // Squared axis length, used to normalise the projection so that t is 0 at (x0,y0) and
            // 1 at (x1,y1).
            double lengthSquared = dx * dx + dy * dy;
            // The device matrix is inverted so that device pixels map back into shading space;
            // unlike ExitTreeNode, the shading's own Matrix entry is not applied here.
            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();
            int[][] bitmap = surface.Bitmap;
            // For int rows the palette bytes are laid out B, G, R, A, which a little-endian int
            // reads as 0xAARRGGBB, the same packing used in ExitTreeNode.
            int alphaIndex = 3;
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            double[] input = new double[1];
            // 256 entries of four bytes each; precomputing them means the colour function and the
            // colour conversion run 256 times rather than once per pixel.
            byte[] palette = new byte[1024];
            byte[] rgb = new byte[3];
            for (int k = 0; k < 256; k++)
            {
                // Entry k samples the domain at t0 + (t1 - t0) * k / 256; with the default 0..1
                // domain, entry 64 samples 0.25.
                input[0] = (t1 - t0) * k / 256.0 + t0;
                double[] color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                palette[4 * k + alphaIndex] = (byte)alpha;
                palette[4 * k + redIndex] = rgb[0];
                palette[4 * k + greenIndex] = rgb[1];
                palette[4 * k + blueIndex] = rgb[2];
            }
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double px = x;
                    double py = y;
                    inverseMatrix.TransformPoint(ref px, ref py);
                    // Scalar projection of the pixel onto the axis divided by the squared length.
                    // Example: with the axis from (0,0) to (100,0), a pixel mapping to (25, 7)
                    // gives t = 25 * 100 / 10000 = 0.25.
                    double t = ((px - x0) * dx + (py - y0) * dy) / lengthSquared;
                    // t = 0.25 gives index 63. The cast truncates toward zero, so a t just below 0
                    // still lands on index 0, and only t of at least 256/255 reaches the upper
                    // branch.
                    int index = (int)(t * 255.0);
                    // Before the start of the axis the pixel is skipped unless Extend[0] is set,
                    // in which case it takes the first palette colour.
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        index = 0;
                    }
                    else if (index >= 256)
                    {
                        // Past the end the pixel is skipped unless Extend[1] is set, in which case
                        // it takes the last palette colour.
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        index = 255;
                    }
                    // Copies the four-byte palette entry into the int row; BlockCopy counts bytes,
                    // so x * 4 is the start of int x.
                    Buffer.BlockCopy(palette, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Same axial ramp as the int strip overload, written into byte rows; only the palette byte
        /// order differs.
        /// </summary>
        internal static void ProcessVector(GraphicShading shading, PdfStripRenderingSurface<byte> surface,
            PdfMatrix matrix, int alpha, int renderingIntent)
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
            double t0 = 0.0;
            double t1 = 1.0;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                t0 = domain.GetElementAsNumber(0);
                t1 = domain.GetElementAsNumber(1);
            }
            int width = surface.Width;
            int height = surface.Height;
            double dx = x1 - x0;
            double dy = y1 - y0;
            double lengthSquared = dx * dx + dy * dy;
            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();
            // Byte rows store R, G, B, A, so the palette is laid out in that order and entries can
            // be copied unchanged.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;
            double[] input = new double[1];
            byte[] palette = new byte[1024];
            byte[] rgb = new byte[3];
            for (int k = 0; k < 256; k++)
            {
                // Sampling matches the int overload, so both layouts show identical colours for
                // the same t.
                input[0] = (t1 - t0) * k / 256.0 + t0;
                double[] color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                palette[4 * k + alphaIndex] = (byte)alpha;
                palette[4 * k + redIndex] = rgb[0];
                palette[4 * k + greenIndex] = rgb[1];
                palette[4 * k + blueIndex] = rgb[2];
            }
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double px = x;
                    double py = y;
                    inverseMatrix.TransformPoint(ref px, ref py);
                    double t = ((px - x0) * dx + (py - y0) * dy) / lengthSquared;
                    int index = (int)(t * 255.0);
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        index = 0;
                    }
                    else if (index >= 256)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        index = 255;
                    }
                    // Each pixel takes four bytes, so x * 4 is its first byte within the row.
                    Buffer.BlockCopy(palette, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Fills an int strip surface with a ramp between two circles, (x0,y0,r0) at t = 0 and
        /// (x1,y1,r1) at t = 1. For each pixel it solves for the t whose interpolated circle passes
        /// through that pixel, chooses one root by the Extend flags, and copies the matching
        /// palette colour. Pixels no circle reaches are left unchanged.
        /// </summary>
        internal static void RemoveVector(GraphicShading shading, PdfStripRenderingSurface<int> surface,
            PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Two circles need six numbers: centre and radius of the start, then of the end.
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
            double t0 = 0.0;
            double t1 = 1.0;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                t0 = domain.GetElementAsNumber(0);
                t1 = domain.GetElementAsNumber(1);
            }
            // The pixel lies on the circle for parameter t when |p - c(t)|^2 = r(t)^2, where c(t)
            // = c0 + t(c1 - c0) and r(t) = r0 + t(r1 - r0). Expanding gives quadA t^2 + quadB t +
            // quadC = 0, and quadA is the only coefficient that does not depend on the pixel, so
            // it is computed once.
            double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) -
                           (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();
            // Marks the case where the larger start circle encloses the end circle, which changes
            // which root is taken below. Example: r0 = 10, r1 = 2 and centres 3 apart give 3 < 8,
            // so the flag is set.
            bool startContainsEnd = false;
            if (r0 > r1)
            {
                // The distance is cut to an integer before it is compared.
                int centerDistance = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
                if (centerDistance < r0 - r1)
                {
                    startContainsEnd = true;
                }
            }
            // Int rows use the same B, G, R, A palette order as the axial overload.
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;
            int[][] bitmap = surface.Bitmap;
            double[] input = new double[1];
            byte[] palette = new byte[1024];
            byte[] rgb = new byte[3];
            // The palette is built exactly as in the axial case, so index k corresponds to t near
            // k / 255.
            for (int k = 0; k < 256; k++)
            {
                input[0] = (t1 - t0) * k / 256.0 + t0;
                double[] color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                palette[4 * k + alphaIndex] = (byte)alpha;
                palette[4 * k + redIndex] = rgb[0];
                palette[4 * k + greenIndex] = rgb[1];
                palette[4 * k + blueIndex] = rgb[2];
            }
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double px = x;
                    double py = y;
                    inverseMatrix.TransformPoint(ref px, ref py);
                    // Linear coefficient, -2 times ((p - c0)·(c1 - c0) + r0(r1 - r0)); it is the
                    // only one besides quadC that changes with the pixel.
                    double quadB = -2.0 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) +
                                            r0 * (r1 - r0));
                    // Constant term |p - c0|^2 - r0^2, which is zero when the pixel lies on the
                    // start circle.
                    double quadC = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;
                    double t;
                    // When quadA is zero the equation is linear, quadB t + quadC = 0, so t comes
                    // straight from it and the root selection and radius test below are not
                    // applied.
                    if (quadA == 0.0)
                    {
                        t = -quadC / quadB;
                    }
                    else
                    {
                        // A negative discriminant means no circle in the family passes through the
                        // pixel, so it is left unpainted.
                        double discriminant = quadB * quadB - 4.0 * quadA * quadC;
                        if (discriminant < 0.0)
                        {
                            continue;
                        }
                        double root = Math.Sqrt(discriminant);
                        double tLow;
                        double tHigh;
                        // Dividing by a negative 2 * quadA reverses the order of the two roots, so
                        // the formulas are swapped to keep tLow at most tHigh. Concentric example:
                        // centres (0,0), r0 = 0, r1 = 10 give quadA = -100; pixel (5,0) gives
                        // quadB = 0 and quadC = 25, root 100, so tHigh = 0.5 and tLow = -0.5.
                        if (quadA > 0.0)
                        {
                            tLow = (-quadB - root) / (2.0 * quadA);
                            tHigh = (-quadB + root) / (2.0 * quadA);
                        }
                        else
                        {
                            tHigh = (-quadB - root) / (2.0 * quadA);
                            tLow = (-quadB + root) / (2.0 * quadA);
                        }
                        // When the start circle encloses the end, the smaller root is used if it
                        // is not negative or Extend[0] allows extension before the start;
                        // otherwise the larger root is used.
                        if (startContainsEnd)
                        {
                            if (tLow >= 0.0 || shading.Extend[0])
                            {
                                t = tLow;
                            }
                            else
                            {
                                t = tHigh;
                            }
                        }
                        else if (tHigh <= 1.0 || shading.Extend[1])
                        {
                            // In other cases the larger root is preferred, so circles further
                            // along the ramp cover earlier ones; the smaller root is used only
                            // when tHigh lies past 1 and Extend[1] is off. In the concentric
                            // example tHigh = 0.5 is chosen.
                            t = tHigh;
                        }
                        else
                        {
                            t = tLow;
                        }
                        // A root that gives a negative radius does not describe a real circle, so
                        // the pixel is skipped.
                        if (r0 + t * (r1 - r0) < 0.0)
                        {
                            continue;
                        }
                    }
                    // In the concentric example t = 0.5 gives index (int)127.5 = 127.
                    int index = (int)(t * 255.0);
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        index = 0;
                    }
                    // This is a separate test rather than an else-if, but a negative index was
                    // already clamped to 0, so at most one clamp changes it.
                    if (index >= 256)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        index = 255;
                    }
                    // The palette entry goes to byte offset x * 4, which is int x in the row.
                    Buffer.BlockCopy(palette, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-row twin of the int strip radial fill: the root solving, root selection and Extend
        /// handling are identical, and the palette is laid out R, G, B, A.
        /// </summary>
        internal static void RemoveVector(GraphicShading shading, PdfStripRenderingSurface<byte> surface,
            PdfMatrix matrix, int alpha, int renderingIntent)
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
            double t0 = 0.0;
            double t1 = 1.0;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                t0 = domain.GetElementAsNumber(0);
                t1 = domain.GetElementAsNumber(1);
            }
            double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) -
                           (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();
            bool startContainsEnd = false;
            if (r0 > r1)
            {
                int centerDistance = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
                if (centerDistance < r0 - r1)
                {
                    startContainsEnd = true;
                }
            }
            // R, G, B, A order matches how byte rows store pixels, so palette entries are copied
            // unchanged.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;
            double[] input = new double[1];
            byte[] palette = new byte[1024];
            byte[] rgb = new byte[3];
            for (int k = 0; k < 256; k++)
            {
                input[0] = (t1 - t0) * k / 256.0 + t0;
                double[] color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                palette[4 * k + alphaIndex] = (byte)alpha;
                palette[4 * k + redIndex] = rgb[0];
                palette[4 * k + greenIndex] = rgb[1];
                palette[4 * k + blueIndex] = rgb[2];
            }
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double px = x;
                    double py = y;
                    inverseMatrix.TransformPoint(ref px, ref py);
                    // Coefficients are recomputed per pixel from its shading-space position, as in
                    // the int overload.
                    double quadB = -2.0 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) +
                                            r0 * (r1 - r0));
                    double quadC = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;
                    double t;
                    if (quadA == 0.0)
                    {
                        t = -quadC / quadB;
                    }
                    else
                    {
                        double discriminant = quadB * quadB - 4.0 * quadA * quadC;
                        if (discriminant < 0.0)
                        {
                            continue;
                        }
                        double root = Math.Sqrt(discriminant);
                        double tLow;
                        double tHigh;
                        if (quadA > 0.0)
                        {
                            tLow = (-quadB - root) / (2.0 * quadA);
                            tHigh = (-quadB + root) / (2.0 * quadA);
                        }
                        else
                        {
                            tHigh = (-quadB - root) / (2.0 * quadA);
                            tLow = (-quadB + root) / (2.0 * quadA);
                        }
                        // Root selection is the same as in the int overload, so both layouts pick
                        // the same t for a given pixel.
                        if (startContainsEnd)
                        {
                            if (tLow >= 0.0 || shading.Extend[0])
                            {
                                t = tLow;
                            }
                            else
                            {
                                t = tHigh;
                            }
                        }
                        else if (tHigh <= 1.0 || shading.Extend[1])
                        {
                            t = tHigh;
                        }
                        else
                        {
                            t = tLow;
                        }
                        if (r0 + t * (r1 - r0) < 0.0)
                        {
                            continue;
                        }
                    }
                    int index = (int)(t * 255.0);
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        index = 0;
                    }
                    if (index >= 256)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        index = 255;
                    }
                    // Four-byte copy of the chosen palette entry into the row at pixel x.
                    Buffer.BlockCopy(palette, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Fills an int strip surface from a mesh of triangles read one vertex at a time through an
        /// AspectContext. The edge flag returned with each vertex decides whether a fresh triangle
        /// starts or the new vertex joins two from the previous triangle; every resulting triangle
        /// is passed to FillTriangle. The loop ends when the reader's ToggleDisk becomes true.
        /// </summary>
        internal static void ViewServer(GraphicShading shading, PdfStripRenderingSurface<int> surface,
            PdfMatrix matrix, int alpha, int renderingIntent)
        {
            AspectContext meshReader = new AspectContext();
            // If the reader cannot be prepared from this shading, nothing is drawn.
            if (!meshReader.BatchBuildPane(shading))
            {
                return;
            }
            // Three placeholder vertices so that the slots exist before the first triangle is
            // read.
            TeltanexSite[] triangle = new TeltanexSite[]
            {
                new TeltanexSite(),
                new TeltanexSite(),
                new TeltanexSite()
            };
            while (!meshReader.ToggleDisk)
            {
                // A new vertex object is made each time, so a slot kept from the previous triangle
                // is never overwritten by this read.
                TeltanexSite vertex = new TeltanexSite();
                // FreeDomain fills the given vertex and returns its edge flag; it receives the
                // device matrix and rendering intent, and FillTriangle uses vertex positions
                // directly as pixels.
                int edgeFlag = meshReader.FreeDomain(vertex, matrix, renderingIntent);
                if (edgeFlag == 0)
                {
                    // Flag 0 starts an independent triangle: this vertex becomes the first corner
                    // and the next two reads fill the other two slots.
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        meshReader.FreeDomain(triangle[i], matrix, renderingIntent);
                    }
                }
                else
                {
                    // Flag 1 keeps the previous triangle's last two vertices, and any other flag
                    // keeps its first and last; either way the new vertex becomes the third
                    // corner. Example: after triangle (A, B, C), a vertex D with flag 1 gives (B,
                    // C, D), and with flag 2 gives (A, C, D).
                    if (edgeFlag == 1)
                    {
                        triangle[0] = triangle[1];
                    }
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }
                // Each triangle is painted as soon as it is complete; later triangles overwrite
                // earlier ones where they overlap.
                FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Byte-row twin of the triangle-mesh fill; reading and edge-flag handling are identical,
        /// and only FillTriangle's byte layout differs.
        /// </summary>
        internal static void ViewServer(GraphicShading shading, PdfStripRenderingSurface<byte> surface,
            PdfMatrix matrix, int alpha, int renderingIntent)
        {
            AspectContext meshReader = new AspectContext();
            if (!meshReader.BatchBuildPane(shading))
            {
                return;
            }
            TeltanexSite[] triangle = new TeltanexSite[]
            {
                new TeltanexSite(),
                new TeltanexSite(),
                new TeltanexSite()
            };
            while (!meshReader.ToggleDisk)
            {
                TeltanexSite vertex = new TeltanexSite();
                int edgeFlag = meshReader.FreeDomain(vertex, matrix, renderingIntent);
                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        meshReader.FreeDomain(triangle[i], matrix, renderingIntent);
                    }
                }
                else
                {
                    // Same reuse rule: flag 1 drops the oldest vertex, and other non-zero flags
                    // keep the first vertex and drop the middle one.
                    if (edgeFlag == 1)
                    {
                        triangle[0] = triangle[1];
                    }
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }
                FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Fills an int strip surface from a mesh given as rows of vertices. Two row buffers are
        /// alternated: after the first row is read, each further row is read into the other buffer,
        /// and every pair of neighbouring columns between the two rows is split into two triangles
        /// for FillTriangle. Drawing stops when RemoveFunction cannot supply another full row.
        /// </summary>
        internal static void SearchImage(GraphicShading shading, PdfStripRenderingSurface<int> surface,
            PdfMatrix matrix, int alpha, int renderingIntent)
        {
            // The row length comes from the VerticesPerRow entry; a missing entry reads as 0 and
            // is rejected by the check below.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            // At least two vertices are needed to form a cell, and the upper bound keeps
            // verticesPerRow * 2 from overflowing int when the buffers are sized.
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }
            AspectContext meshReader = new AspectContext();
            if (!meshReader.BatchBuildPane(shading))
            {
                return;
            }
            // Room for two rows side by side: slots 0 to verticesPerRow - 1 and verticesPerRow to
            // 2 * verticesPerRow - 1. With 3 vertices per row the array holds 6.
            TeltanexSite[] rows = new TeltanexSite[verticesPerRow * 2];
            for (int i = 0; i < rows.Length; i++)
            {
                rows[i] = new TeltanexSite();
            }
            // The first row goes into the first buffer; if even that cannot be read, nothing is
            // drawn.
            if (!meshReader.RemoveFunction(rows, 0, verticesPerRow, matrix, renderingIntent))
            {
                return;
            }
            int rowSlot = 0;
            while (true)
            {
                // rowSlot flips between 0 and 1, so the two buffers take turns as the current and
                // the next row without copying. With 3 vertices per row and rowSlot 0, currentRow
                // is 0 and nextRow is 3; after the flip they swap.
                int currentRow = rowSlot * verticesPerRow;
                int nextRow = (1 - rowSlot) * verticesPerRow;
                // A failed read of the next row is the normal end of the mesh.
                if (!meshReader.RemoveFunction(rows, nextRow, verticesPerRow, matrix, renderingIntent))
                {
                    break;
                }
                TeltanexSite[] triangle = new TeltanexSite[3];
                for (int j = 1; j < verticesPerRow; j++)
                {
                    // Each cell between columns j - 1 and j is split along the diagonal from
                    // current j to next j - 1. With 3 vertices per row and j = 1, the triangles
                    // are rows[1], rows[3], rows[0] and rows[1], rows[3], rows[4].
                    triangle[0] = rows[currentRow + j];
                    triangle[1] = rows[nextRow + j - 1];
                    triangle[2] = rows[currentRow + j - 1];
                    FillTriangle(surface, alpha, triangle);
                    // The same array is reused for the second triangle by replacing only its third
                    // corner; FillTriangle only reads the vertices, so this is unaffected by the
                    // first call.
                    triangle[2] = rows[nextRow + j];
                    FillTriangle(surface, alpha, triangle);
                }
                // The row just read becomes the current row, and its old buffer is refilled on the
                // next pass.
                rowSlot = 1 - rowSlot;
            }
        }

        /// <summary>
        /// Byte-row twin of the row-mesh fill, with identical buffer alternation and triangle
        /// splitting.
        /// </summary>
        internal static void SearchImage(GraphicShading shading, PdfStripRenderingSurface<byte> surface,
            PdfMatrix matrix, int alpha, int renderingIntent)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }
            AspectContext meshReader = new AspectContext();
            if (!meshReader.BatchBuildPane(shading))
            {
                return;
            }
            // Two row buffers of verticesPerRow each, allocated once and refilled in turn.
            TeltanexSite[] rows = new TeltanexSite[verticesPerRow * 2];
            for (int i = 0; i < rows.Length; i++)
            {
                rows[i] = new TeltanexSite();
            }
            if (!meshReader.RemoveFunction(rows, 0, verticesPerRow, matrix, renderingIntent))
            {
                return;
            }
            int rowSlot = 0;
            while (true)
            {
                int currentRow = rowSlot * verticesPerRow;
                int nextRow = (1 - rowSlot) * verticesPerRow;
                // Reading into the buffer not in use keeps the current row intact while the new
                // one is loaded.
                if (!meshReader.RemoveFunction(rows, nextRow, verticesPerRow, matrix, renderingIntent))
                {
                    break;
                }
                TeltanexSite[] triangle = new TeltanexSite[3];
                for (int j = 1; j < verticesPerRow; j++)
                {
                    triangle[0] = rows[currentRow + j];
                    triangle[1] = rows[nextRow + j - 1];
                    triangle[2] = rows[currentRow + j - 1];
                    FillTriangle(surface, alpha, triangle);
                    triangle[2] = rows[nextRow + j];
                    FillTriangle(surface, alpha, triangle);
                }
                rowSlot = 1 - rowSlot;
            }
        }

        /// <summary>
        /// Scan-converts one triangle into an int strip surface with colour interpolated from its
        /// corners. Corner y is taken from wrapperHandle, x from handlerID, and red, green and blue
        /// from previousReason, fontHeader and pathCount, read as fractions in 0..1. For each row,
        /// the two edge crossings and their colours are found with IntersectScanline, and then the
        /// span between them is filled left to right.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, TeltanexSite[] vertices)
        {
            // The triangle's vertical extent limits which scanlines are visited.
            double minY = vertices[0].wrapperHandle;
            double maxY = vertices[0].wrapperHandle;
            for (int v = 1; v < 3; v++)
            {
                if (minY > vertices[v].wrapperHandle)
                {
                    minY = vertices[v].wrapperHandle;
                }
                if (maxY < vertices[v].wrapperHandle)
                {
                    maxY = vertices[v].wrapperHandle;
                }
            }
            // A triangle with all corners on one row has no area; IntersectScanline would also
            // report no crossings for it.
            if (minY == maxY)
            {
                return;
            }
            // Floor and ceiling widen the range to whole rows; the start is clamped at 0 and the
            // end at height - 1 below, so rows outside the surface are never touched.
            int startRow = (int)Math.Floor(minY);
            int endRow = (int)Math.Ceiling(maxY);
            if (startRow < 0)
            {
                startRow = 0;
            }
            int width = surface.Width;
            int height = surface.Height;
            // Scratch pixel reused for every write; its alpha byte is set once, and only the
            // colour bytes change per pixel.
            byte[] pixel = new byte[4];
            // Three slots, although a filled row needs two crossings, because xs[count] is passed
            // by ref for every edge, including the third edge when count is already 2.
            double[] xs = new double[3];
            double[] reds = new double[3];
            double[] greens = new double[3];
            double[] blues = new double[3];
            // Int rows take bytes in B, G, R, A order, matching the packed ARGB layout.
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;
            int[][] bitmap = surface.Bitmap;
            pixel[alphaIndex] = (byte)alpha;
            if (endRow >= height)
            {
                endRow = height - 1;
            }
            // endRow is inclusive, and the clamp above keeps it below height.
            for (int y = startRow; y <= endRow; y++)
            {
                int count = 0;
                for (int e = 0; e < 3; e++)
                {
                    TeltanexSite start = vertices[e];
                    TeltanexSite end = vertices[(e + 1) % 3];
                    // Edges run 0-1, 1-2 and 2-0; the crossing x lands in xs[count] only when the
                    // edge spans this row.
                    bool intersects = IntersectScanline(y, start.handlerID, start.wrapperHandle, end.handlerID,
                        end.wrapperHandle, ref xs[count]);
                    if (intersects)
                    {
                        // Each colour channel is interpolated along the edge by the same fraction
                        // (y - start y) / (end y - start y) used for x; the divisor is non-zero
                        // because IntersectScanline rejects horizontal edges.
                        reds[count] = start.previousReason + (end.previousReason - start.previousReason) *
                            (y - start.wrapperHandle) / (end.wrapperHandle - start.wrapperHandle);
                        greens[count] = start.fontHeader + (end.fontHeader - start.fontHeader) *
                            (y - start.wrapperHandle) / (end.wrapperHandle - start.wrapperHandle);
                        blues[count] = start.pathCount + (end.pathCount - start.pathCount) *
                            (y - start.wrapperHandle) / (end.wrapperHandle - start.wrapperHandle);
                        count++;
                    }
                }
                // Because the edge ranges are half-open, a row inside the triangle normally meets
                // exactly two edges; rows with another count are skipped.
                if (count == 2)
                {
                    int left;
                    int right;
                    int leftIndex;
                    int rightIndex;
                    // The crossings are ordered so the span runs left to right, and the colour
                    // indices follow the same order. The span widens to whole pixels: crossings at
                    // 2.4 and 7.6 give left 2 and right 8.
                    if (xs[0] < xs[1])
                    {
                        left = (int)Math.Floor(xs[0]);
                        right = (int)Math.Ceiling(xs[1]);
                        leftIndex = 0;
                        rightIndex = 1;
                    }
                    else
                    {
                        left = (int)Math.Floor(xs[1]);
                        right = (int)Math.Ceiling(xs[0]);
                        leftIndex = 1;
                        rightIndex = 0;
                    }
                    int startX = left;
                    int endX = right;
                    // The span is clipped to the surface; endX is exclusive, so clamping it to
                    // width keeps x within 0..width - 1.
                    if (startX < 0)
                    {
                        startX = 0;
                    }
                    if (endX > width)
                    {
                        endX = width;
                    }
                    // Per-pixel colour increments across the unclipped span, so clipping does not
                    // change the gradient.
                    double redStep = (reds[rightIndex] - reds[leftIndex]) / (right - left);
                    double greenStep = (greens[rightIndex] - greens[leftIndex]) / (right - left);
                    double blueStep = (blues[rightIndex] - blues[leftIndex]) / (right - left);
                    // When the left end was clipped, the starting colour is advanced by the number
                    // of skipped pixels; left = -3 clipped to 0 moves it three steps.
                    double red = reds[leftIndex] + (startX - left) * redStep;
                    double green = greens[leftIndex] + (startX - left) * greenStep;
                    double blue = blues[leftIndex] + (startX - left) * blueStep;
                    for (int x = startX; x < endX; x++)
                    {
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;
                        // Scales a 0..1 channel to a byte with rounding: 0.5 gives (byte)128.0 =
                        // 128.
                        pixel[redIndex] = (byte)(red * 255.0 + 0.5);
                        pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
                        pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
                        // The pixel's four bytes go to byte offset x * 4, which is int x in the
                        // row.
                        Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Byte-row twin of the int strip triangle fill; scan conversion and interpolation are
        /// identical, and pixels are written R, G, B, A.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha,
            TeltanexSite[] vertices)
        {
            double minY = vertices[0].wrapperHandle;
            double maxY = vertices[0].wrapperHandle;
            for (int v = 1; v < 3; v++)
            {
                if (minY > vertices[v].wrapperHandle)
                {
                    minY = vertices[v].wrapperHandle;
                }
                if (maxY < vertices[v].wrapperHandle)
                {
                    maxY = vertices[v].wrapperHandle;
                }
            }
            if (minY == maxY)
            {
                return;
            }
            int startRow = (int)Math.Floor(minY);
            int endRow = (int)Math.Ceiling(maxY);
            if (startRow < 0)
            {
                startRow = 0;
            }
            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];
            double[] xs = new double[3];
            double[] reds = new double[3];
            double[] greens = new double[3];
            double[] blues = new double[3];
            // Byte rows take the four bytes in R, G, B, A order, so the scratch pixel is built
            // that way.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;
            pixel[alphaIndex] = (byte)alpha;
            if (endRow >= height)
            {
                endRow = height - 1;
            }
            for (int y = startRow; y <= endRow; y++)
            {
                int count = 0;
                for (int e = 0; e < 3; e++)
                {
                    TeltanexSite start = vertices[e];
                    TeltanexSite end = vertices[(e + 1) % 3];
                    bool intersects = IntersectScanline(y, start.handlerID, start.wrapperHandle, end.handlerID,
                        end.wrapperHandle, ref xs[count]);
                    if (intersects)
                    {
                        reds[count] = start.previousReason + (end.previousReason - start.previousReason) *
                            (y - start.wrapperHandle) / (end.wrapperHandle - start.wrapperHandle);
                        greens[count] = start.fontHeader + (end.fontHeader - start.fontHeader) *
                            (y - start.wrapperHandle) / (end.wrapperHandle - start.wrapperHandle);
                        blues[count] = start.pathCount + (end.pathCount - start.pathCount) *
                            (y - start.wrapperHandle) / (end.wrapperHandle - start.wrapperHandle);
                        count++;
                    }
                }
                // Exactly two crossings give a span; the half-open edge ranges keep a shared
                // vertex from adding a third crossing.
                if (count == 2)
                {
                    int left;
                    int right;
                    int leftIndex;
                    int rightIndex;
                    if (xs[0] < xs[1])
                    {
                        left = (int)Math.Floor(xs[0]);
                        right = (int)Math.Ceiling(xs[1]);
                        leftIndex = 0;
                        rightIndex = 1;
                    }
                    else
                    {
                        left = (int)Math.Floor(xs[1]);
                        right = (int)Math.Ceiling(xs[0]);
                        leftIndex = 1;
                        rightIndex = 0;
                    }
                    int startX = left;
                    int endX = right;
                    if (startX < 0)
                    {
                        startX = 0;
                    }
                    if (endX > width)
                    {
                        endX = width;
                    }
                    // right - left is at least one here because left is a floor and right a
                    // ceiling of ordered crossings, unless both crossings fall on the same whole
                    // number.
                    double redStep = (reds[rightIndex] - reds[leftIndex]) / (right - left);
                    double greenStep = (greens[rightIndex] - greens[leftIndex]) / (right - left);
                    double blueStep = (blues[rightIndex] - blues[leftIndex]) / (right - left);
                    double red = reds[leftIndex] + (startX - left) * redStep;
                    double green = greens[leftIndex] + (startX - left) * greenStep;
                    double blue = blues[leftIndex] + (startX - left) * blueStep;
                    for (int x = startX; x < endX; x++)
                    {
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;
                        pixel[redIndex] = (byte)(red * 255.0 + 0.5);
                        pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
                        pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
                        // BlockCopy puts the four scratch bytes at the pixel's position within the
                        // byte row.
                        Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Domain-sampled fill for a whole-surface bitmap, whose type is checked at run time. Int
        /// bitmaps get packed ARGB and byte bitmaps get R, G, B, A. The bitmap is one flat array,
        /// so pixel (x, y) is at y * width + x; a surface of any other type is left untouched.
        /// </summary>
        internal static void ExitTreeNode(GraphicShading shading, PdfRenderingSurface surface,
            PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfMatrix inverseMatrix = GetShadingInverseMatrix(shading, matrix);
            if (inverseMatrix == null)
            {
                return;
            }
            // Same defaults as the strip overloads: the unit square when Domain is absent, and no
            // drawing when it has fewer than four numbers.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }
            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);
            int width = surface.Width;
            int height = surface.Height;
            double[] point = new double[2];
            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;
            // The int layout is tried first; a surface that is neither int nor byte gets no pixels
            // written.
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                int[] bitmap = intSurface.Bitmap;
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double px = x;
                        double py = y;
                        inverseMatrix.TransformPoint(ref px, ref py);
                        if (!(px < xMin) && !(px > xMax) && !(py < yMin) && !(py > yMax))
                        {
                            point[0] = px;
                            point[1] = py;
                            double[] color = shading.CalculateColor(point);
                            shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, renderingIntent);
                            // Row-major index into the flat bitmap; with width 100, pixel (3, 2)
                            // is element 203.
                            bitmap[y * width + x] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                        }
                    }
                }
                // Returning here keeps the byte branch from also running.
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
                        double px = x;
                        double py = y;
                        inverseMatrix.TransformPoint(ref px, ref py);
                        if (!(px < xMin) && !(px > xMax) && !(py < yMin) && !(py > yMax))
                        {
                            point[0] = px;
                            point[1] = py;
                            double[] color = shading.CalculateColor(point);
                            shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, renderingIntent);
                            // In the flat byte bitmap each pixel takes four bytes, so (y * width +
                            // x) * 4 is its first byte.
                            Buffer.BlockCopy(rgba, 0, bitmap, (y * width + x) * 4, 4);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Axial ramp for a whole-surface bitmap. The palette byte order is chosen from the surface
        /// type, after which the projection, palette lookup and Extend handling are the same as in
        /// the strip overloads.
        /// </summary>
        internal static void ProcessVector(GraphicShading shading, PdfRenderingSurface surface,
            PdfMatrix matrix, int alpha, int renderingIntent)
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
            double t0 = 0.0;
            double t1 = 1.0;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                t0 = domain.GetElementAsNumber(0);
                t1 = domain.GetElementAsNumber(1);
            }
            int width = surface.Width;
            int height = surface.Height;
            double dx = x1 - x0;
            double dy = y1 - y0;
            double lengthSquared = dx * dx + dy * dy;
            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();
            // The bitmap is held as a plain Array so one Buffer.BlockCopy call serves both int and
            // byte arrays.
            Array bitmap = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;
            // Each surface type sets its own palette byte order: B, G, R, A for int, R, G, B, A
            // for byte.
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                bitmap = intSurface.Bitmap;
                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;
                    bitmap = byteSurface.Bitmap;
                }
            }
            // A surface of neither known type leaves bitmap null, and the whole fill is skipped.
            if (bitmap != null)
            {
                double[] input = new double[1];
                byte[] palette = new byte[1024];
                byte[] rgb = new byte[3];
                for (int k = 0; k < 256; k++)
                {
                    input[0] = (t1 - t0) * k / 256.0 + t0;
                    double[] color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                    palette[4 * k + alphaIndex] = (byte)alpha;
                    palette[4 * k + redIndex] = rgb[0];
                    palette[4 * k + greenIndex] = rgb[1];
                    palette[4 * k + blueIndex] = rgb[2];
                }
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double px = x;
                        double py = y;
                        inverseMatrix.TransformPoint(ref px, ref py);
                        double t = ((px - x0) * dx + (py - y0) * dy) / lengthSquared;
                        // Index mapping as in the strip overloads: t = 0.25 gives 63, and
                        // truncation maps a slightly negative t to 0.
                        int index = (int)(t * 255.0);
                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            index = 0;
                        }
                        else if (index >= 256)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            index = 255;
                        }
                        // Buffer.BlockCopy works on bytes for either array type, so (y * width +
                        // x) * 4 addresses the pixel in both int and byte bitmaps.
                        Buffer.BlockCopy(palette, index * 4, bitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Radial fill for a whole-surface bitmap, selecting the palette layout by surface type.
        /// The per-pixel quadratic, root selection and Extend rules match the strip overloads.
        /// </summary>
        internal static void RemoveVector(GraphicShading shading, PdfRenderingSurface surface,
            PdfMatrix matrix, int alpha, int renderingIntent)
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
            double t0 = 0.0;
            double t1 = 1.0;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                t0 = domain.GetElementAsNumber(0);
                t1 = domain.GetElementAsNumber(1);
            }
            double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) -
                           (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();
            bool startContainsEnd = false;
            if (r0 > r1)
            {
                int centerDistance = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
                if (centerDistance < r0 - r1)
                {
                    startContainsEnd = true;
                }
            }
            // As in the axial overload, bitmap stays null for an unknown surface type and the fill
            // is skipped.
            Array bitmap = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                bitmap = intSurface.Bitmap;
                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;
                    bitmap = byteSurface.Bitmap;
                }
            }
            // The palette is built only when there is a bitmap to receive it.
            if (bitmap != null)
            {
                double[] input = new double[1];
                byte[] palette = new byte[1024];
                byte[] rgb = new byte[3];
                for (int k = 0; k < 256; k++)
                {
                    input[0] = (t1 - t0) * k / 256.0 + t0;
                    double[] color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                    palette[4 * k + alphaIndex] = (byte)alpha;
                    palette[4 * k + redIndex] = rgb[0];
                    palette[4 * k + greenIndex] = rgb[1];
                    palette[4 * k + blueIndex] = rgb[2];
                }
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double px = x;
                        double py = y;
                        inverseMatrix.TransformPoint(ref px, ref py);
                        double quadB = -2.0 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) +
                                                r0 * (r1 - r0));
                        double quadC = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;
                        double t;
                        // The linear case, where the circles grow as fast as their centres
                        // separate, bypasses the discriminant and root choice.
                        if (quadA == 0.0)
                        {
                            t = -quadC / quadB;
                        }
                        else
                        {
                            double discriminant = quadB * quadB - 4.0 * quadA * quadC;
                            if (discriminant < 0.0)
                            {
                                continue;
                            }
                            double root = Math.Sqrt(discriminant);
                            double tLow;
                            double tHigh;
                            if (quadA > 0.0)
                            {
                                tLow = (-quadB - root) / (2.0 * quadA);
                                tHigh = (-quadB + root) / (2.0 * quadA);
                            }
                            else
                            {
                                tHigh = (-quadB - root) / (2.0 * quadA);
                                tLow = (-quadB + root) / (2.0 * quadA);
                            }
                            // Same root selection as the strip overloads: the enclosing-start case
                            // favours the smaller root, and otherwise the larger root wins unless
                            // it passes 1 without Extend[1].
                            if (startContainsEnd)
                            {
                                if (tLow >= 0.0 || shading.Extend[0])
                                {
                                    t = tLow;
                                }
                                else
                                {
                                    t = tHigh;
                                }
                            }
                            else if (tHigh <= 1.0 || shading.Extend[1])
                            {
                                t = tHigh;
                            }
                            else
                            {
                                t = tLow;
                            }
                            if (r0 + t * (r1 - r0) < 0.0)
                            {
                                continue;
                            }
                        }
                        int index = (int)(t * 255.0);
                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            index = 0;
                        }
                        if (index >= 256)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            index = 255;
                        }
                        // Byte offset into the flat bitmap; it works for both int and byte arrays
                        // because BlockCopy counts bytes.
                        Buffer.BlockCopy(palette, index * 4, bitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Triangle-mesh fill for a whole-surface bitmap, with the same vertex reading and
        /// edge-flag handling as the strip overloads; the layout is resolved inside FillTriangle
        /// for each triangle.
        /// </summary>
        internal static void ViewServer(GraphicShading shading, PdfRenderingSurface surface,
            PdfMatrix matrix, int alpha, int renderingIntent)
        {
            AspectContext meshReader = new AspectContext();
            if (!meshReader.BatchBuildPane(shading))
            {
                return;
            }
            TeltanexSite[] triangle = new TeltanexSite[]
            {
                new TeltanexSite(),
                new TeltanexSite(),
                new TeltanexSite()
            };
            while (!meshReader.ToggleDisk)
            {
                TeltanexSite vertex = new TeltanexSite();
                int edgeFlag = meshReader.FreeDomain(vertex, matrix, renderingIntent);
                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        meshReader.FreeDomain(triangle[i], matrix, renderingIntent);
                    }
                }
                else
                {
                    if (edgeFlag == 1)
                    {
                        triangle[0] = triangle[1];
                    }
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }
                // Each completed triangle is painted at once, using the flat-bitmap FillTriangle.
                FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Row-mesh fill for a whole-surface bitmap, with the same two-buffer row alternation and
        /// two-triangle cell split as the strip overloads.
        /// </summary>
        internal static void SearchImage(GraphicShading shading, PdfRenderingSurface surface,
            PdfMatrix matrix, int alpha, int renderingIntent)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }
            AspectContext meshReader = new AspectContext();
            if (!meshReader.BatchBuildPane(shading))
            {
                return;
            }
            // Two row buffers side by side, sized after the overflow check above.
            TeltanexSite[] rows = new TeltanexSite[verticesPerRow * 2];
            for (int i = 0; i < rows.Length; i++)
            {
                rows[i] = new TeltanexSite();
            }
            if (!meshReader.RemoveFunction(rows, 0, verticesPerRow, matrix, renderingIntent))
            {
                return;
            }
            int rowSlot = 0;
            while (true)
            {
                int currentRow = rowSlot * verticesPerRow;
                int nextRow = (1 - rowSlot) * verticesPerRow;
                if (!meshReader.RemoveFunction(rows, nextRow, verticesPerRow, matrix, renderingIntent))
                {
                    break;
                }
                TeltanexSite[] triangle = new TeltanexSite[3];
                // Each cell between neighbouring columns becomes two triangles sharing the
                // diagonal from current j to next j - 1.
                for (int j = 1; j < verticesPerRow; j++)
                {
                    triangle[0] = rows[currentRow + j];
                    triangle[1] = rows[nextRow + j - 1];
                    triangle[2] = rows[currentRow + j - 1];
                    FillTriangle(surface, alpha, triangle);
                    triangle[2] = rows[nextRow + j];
                    FillTriangle(surface, alpha, triangle);
                }
                rowSlot = 1 - rowSlot;
            }
        }

        /// <summary>
        /// Triangle scan conversion for a whole-surface bitmap, choosing the byte order from the
        /// surface type and writing into the flat array at row-major offsets. Otherwise it matches
        /// the strip overloads: clamped row range, two crossings per row, and colours interpolated
        /// along edges and then across the span.
        /// </summary>
        private static void FillTriangle(PdfRenderingSurface surface, int alpha,
            TeltanexSite[] vertices)
        {
            double minY = vertices[0].wrapperHandle;
            double maxY = vertices[0].wrapperHandle;
            for (int v = 1; v < 3; v++)
            {
                if (minY > vertices[v].wrapperHandle)
                {
                    minY = vertices[v].wrapperHandle;
                }
                if (maxY < vertices[v].wrapperHandle)
                {
                    maxY = vertices[v].wrapperHandle;
                }
            }
            if (minY == maxY)
            {
                return;
            }
            int startRow = (int)Math.Floor(minY);
            int endRow = (int)Math.Ceiling(maxY);
            if (startRow < 0)
            {
                startRow = 0;
            }
            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];
            double[] xs = new double[3];
            double[] reds = new double[3];
            double[] greens = new double[3];
            double[] blues = new double[3];
            // The layout is resolved on every call, so a triangle mesh repeats this type check for
            // each triangle.
            Array bitmap = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                bitmap = intSurface.Bitmap;
                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;
                    bitmap = byteSurface.Bitmap;
                }
            }
            // Alpha goes into the byte chosen for the surface layout and stays fixed for every
            // pixel of the triangle.
            pixel[alphaIndex] = (byte)alpha;
            if (endRow >= height)
            {
                endRow = height - 1;
            }
            for (int y = startRow; y <= endRow; y++)
            {
                int count = 0;
                for (int e = 0; e < 3; e++)
                {
                    TeltanexSite start = vertices[e];
                    TeltanexSite end = vertices[(e + 1) % 3];
                    bool intersects = IntersectScanline(y, start.handlerID, start.wrapperHandle, end.handlerID,
                        end.wrapperHandle, ref xs[count]);
                    if (intersects)
                    {
                        reds[count] = start.previousReason + (end.previousReason - start.previousReason) *
                            (y - start.wrapperHandle) / (end.wrapperHandle - start.wrapperHandle);
                        greens[count] = start.fontHeader + (end.fontHeader - start.fontHeader) *
                            (y - start.wrapperHandle) / (end.wrapperHandle - start.wrapperHandle);
                        blues[count] = start.pathCount + (end.pathCount - start.pathCount) *
                            (y - start.wrapperHandle) / (end.wrapperHandle - start.wrapperHandle);
                        count++;
                    }
                }
                // A span is filled only when the row meets exactly two edges.
                if (count == 2)
                {
                    int left;
                    int right;
                    int leftIndex;
                    int rightIndex;
                    if (xs[0] < xs[1])
                    {
                        left = (int)Math.Floor(xs[0]);
                        right = (int)Math.Ceiling(xs[1]);
                        leftIndex = 0;
                        rightIndex = 1;
                    }
                    else
                    {
                        left = (int)Math.Floor(xs[1]);
                        right = (int)Math.Ceiling(xs[0]);
                        leftIndex = 1;
                        rightIndex = 0;
                    }
                    int startX = left;
                    int endX = right;
                    if (startX < 0)
                    {
                        startX = 0;
                    }
                    if (endX > width)
                    {
                        endX = width;
                    }
                    double redStep = (reds[rightIndex] - reds[leftIndex]) / (right - left);
                    double greenStep = (greens[rightIndex] - greens[leftIndex]) / (right - left);
                    double blueStep = (blues[rightIndex] - blues[leftIndex]) / (right - left);
                    double red = reds[leftIndex] + (startX - left) * redStep;
                    double green = greens[leftIndex] + (startX - left) * greenStep;
                    double blue = blues[leftIndex] + (startX - left) * blueStep;
                    for (int x = startX; x < endX; x++)
                    {
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;
                        pixel[redIndex] = (byte)(red * 255.0 + 0.5);
                        pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
                        pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
                        // Flat-bitmap byte offset: with width 100, pixel (3, 2) starts at byte 812
                        // in either array type.
                        Buffer.BlockCopy(pixel, 0, bitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }
    }
}
