/*
 * Rasterizes PDF shadings straight into pixel buffers: a two-input function shading (CloseIcon),
 * an axial gradient between two points (JoinMemory), a radial gradient between two circles
 * (CopyAssistant), and two kinds of Gouraud triangle mesh (GenerateTeltanex and ChangeVector).
 * Each family has three overloads: strip surfaces of packed int pixels, strip surfaces of bytes,
 * and flat single-array surfaces that are tested at run time for the int or byte kind. Every
 * gradient maps each device pixel back into shading space through an inverted transform, then
 * either evaluates a colour or looks one up in a 256-entry table sampled once per call. The mesh
 * methods pull vertices from an ImageTable reader and pass each triangle to FillTriangle, which
 * scan-fills it row by row using GetEdgeIntersection. Int surfaces get bytes in B, G, R, A order,
 * byte surfaces get R, G, B, A, and every pixel written carries the caller's alpha.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Stateless holder of static fillers; nothing is cached between calls, so each call rebuilds
    /// its inverse matrix and colour table from the shading it is given.
    /// </summary>
    internal class ActivityLayout
    {
        /// <summary>
        /// Number of entries in each colour lookup table built by the axial and radial fillers; at
        /// four bytes per entry that is the 1024 bytes those tables allocate. It is also the first
        /// out-of-range table index, since valid indices run from 0 to 255.
        /// </summary>
        internal const int addressDisposed = 256;

        #region Methods

        /// <summary>
        /// Builds the mapping that the function-shading fillers apply to integer pixel coordinates
        /// before comparing the result with Domain. It inverts a PdfMatrix built from the caller's
        /// transform and another built from the shading dictionary's optional six-number Matrix,
        /// then combines the two inverses, so the result must take device space back into the space
        /// Domain is written in.
        /// </summary>
        static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix transform)
        {
            var shadingMatrix = new PdfMatrix();

            // If Matrix is missing or is not an array, shadingMatrix stays the default-constructed
            // PdfMatrix.
            PdfCosArray cosMatrix = shading.CosShading[PdfNames.Matrix] as PdfCosArray;

            if (cosMatrix != null)
            {
                // Creates the matrix from the array
                shadingMatrix = new PdfMatrix(cosMatrix.GetElementAsNumber(0),
                    cosMatrix.GetElementAsNumber(1),
                    cosMatrix.GetElementAsNumber(2),
                    cosMatrix.GetElementAsNumber(3),
                    cosMatrix.GetElementAsNumber(4),
                    cosMatrix.GetElementAsNumber(5));
            }

            PdfMatrix inverseTransform = new PdfMatrix(transform);

            inverseTransform.Invert();

            PdfMatrix inverseShading = new PdfMatrix(shadingMatrix);

            inverseShading.Invert();

            // The operand order of this product matters. Matrix products do not commute, so
            // swapping the two inverses would undo the transform and the shading matrix in the
            // wrong sequence whenever either one translates, rotates or scales unevenly.
            inverseTransform.Multiply(inverseShading, true);

            return inverseTransform;
        }

        /// <summary>
        /// Finds where the scanline y = row crosses the edge from (x1, y1) to (x2, y2), and writes
        /// x only when it returns true. An edge covers rows from its smaller y, inclusive, to its
        /// larger y, exclusive. That way a vertex shared by two edges is counted once, and a row at
        /// a triangle's largest y crosses nothing. Example: the edge (10, 0) to (0, 10) at row 5
        /// gives x = 5, while row 10 returns false.
        /// </summary>
        static bool GetEdgeIntersection(int row, double x1, double y1, double x2, double y2, ref double x)
        {
            // A horizontal edge never meets a scanline at a single point, so it is skipped; this
            // also keeps the division below away from zero.
            if (y1 == y2)
            {
                return false;
            }

            // Edges can run either way, so the half-open test is made against whichever end has
            // the smaller y. This rule is what lets FillTriangle expect exactly two crossings on
            // each row inside a triangle.
            if (y1 < y2)
            {
                if (row < y1 || row >= y2)
                {
                    return false;
                }
            }
            else
            {
                if (row < y2 || row >= y1)
                {
                    return false;
                }
            }

            // Linear interpolation of x by how far row lies between y1 and y2; the int row is
            // promoted to double. For (10, 0) to (0, 10) at row 5: 10 + (0 - 10) * 5 / 10 = 5.
            x = x1 + (x2 - x1) * (row - y1) / (y2 - y1);

            return true;
        }

        /// <summary>
        /// Fills a function-based shading on an int strip surface. Each pixel is mapped into
        /// shading space; pixels that land outside Domain are left untouched, and the rest get the
        /// shading function's colour converted to RGB. No lookup table is used because the colour
        /// depends on two coordinates, so CalculateColor runs once for every covered pixel.
        /// </summary>
        internal static void CloseIcon(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionOption)
        {
            PdfMatrix inverse = GetInverseShadingMatrix(shading, transform);

            if (inverse == null)
            {
                return;
            }

            // Domain is read as xmin, xmax, ymin, ymax; without one, the unit square 0..1 by 0..1
            // is used.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            // A Domain with fewer than four numbers draws nothing.
            if (domain.Length < 4)
            {
                return;
            }

            double xMin = domain.GetElementAsNumber(0);

            double xMax = domain.GetElementAsNumber(1);

            double yMin = domain.GetElementAsNumber(2);

            double yMax = domain.GetElementAsNumber(3);

            var width = surface.Width;

            var height = surface.Height;

            // A single input buffer shared by all pixels; it is overwritten before each
            // CalculateColor call, so no array is allocated per pixel.
            double[] point = new double[2];

            double[] color;

            // Only index 3 is set here, once. The colour bytes are refilled for every pixel by the
            // conversion call, and the alpha written out comes from the alpha argument.
            byte[] rgba = new byte[4];

            // Fill the alpha channel
            rgba[3] = (byte)alpha;

            // Strip surfaces expose one array per row, so pixel (x, y) is bitmap[y][x].
            var bitmap = surface.Bitmap;

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    // Pixels are sampled at their integer coordinates, not at x + 0.5, before
                    // being mapped back through the inverse.
                    var pointX = (double)x;
                    var pointY = (double)y;

                    // Transform
                    inverse.TransformPoint(ref pointX, ref pointY);

                    // Outside
                    if (pointX < xMin || pointX > xMax || pointY < yMin || pointY > yMax)
                    {
                        // The Domain test is inclusive, so a point exactly on a boundary is still
                        // painted.
                        continue;
                    }

                    point[0] = pointX;
                    point[1] = pointY;

                    // color holds as many components as the shading's colour space has;
                    // ConvertToRgb turns them into red, green and blue bytes at the start of rgba.
                    color = shading.CalculateColor(point);

                    shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionOption);

                    // Packs the pixel as 0xAARRGGBB. For example, alpha 255 with red 0x10, green
                    // 0x20 and blue 0x30 gives 0xFF102030.
                    bitmap[y][x] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                }
            }
        }

        /// <summary>
        /// The same function-shading fill as the int strip overload, for byte strip surfaces whose
        /// rows hold four bytes per pixel.
        /// </summary>
        internal static void CloseIcon(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionOption)
        {
            PdfMatrix inverse = GetInverseShadingMatrix(shading, transform);

            if (inverse == null)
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

            var width = surface.Width;

            var height = surface.Height;

            double[] point = new double[2];

            double[] color;

            byte[] rgba = new byte[4];

            // Fill the alpha channel
            rgba[3] = (byte)alpha;

            // Here bitmap[y] is a byte row, and pixel x starts at byte x * 4.
            var bitmap = surface.Bitmap;

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    // Integer pixel coordinates, mapped back exactly as in the int overload.
                    var pointX = (double)x;
                    var pointY = (double)y;

                    // Transform
                    inverse.TransformPoint(ref pointX, ref pointY);

                    // Outside
                    if (pointX < xMin || pointX > xMax || pointY < yMin || pointY > yMax)
                    {
                        // Points outside the inclusive Domain rectangle keep whatever the surface
                        // already held.
                        continue;
                    }

                    point[0] = pointX;
                    point[1] = pointY;

                    color = shading.CalculateColor(point);

                    shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionOption);

                    // rgba is copied as it stands, so byte rows store pixels in R, G, B, A order.
                    System.Buffer.BlockCopy(rgba, 0, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Fills an axial gradient. Coords gives the axis from (x0, y0) to (x1, y1). Each pixel is
        /// projected onto that axis to get the fraction of the axis it lies at, and that fraction
        /// picks one of 256 precomputed colours. Extend[0] and Extend[1] decide whether pixels
        /// before the start or past the end get the end colours or stay untouched.
        /// </summary>
        internal static void JoinMemory(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionOption)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            // Four numbers are required; a missing or short Coords array draws nothing.
            if (coords == null || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            // Domain maps the axis fraction 0..1 onto the colour function's input range. Only its
            // first two numbers are read, and without them 0 and 1 are used.
            double domainStart = 0;
            double domainEnd = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            var width = surface.Width;
            var height = surface.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;

            // The squared axis length divides the dot product below to give a fraction of the
            // axis: 0 at (x0, y0) and 1 at (x1, y1).
            double lengthSquared = dx * dx + dy * dy;

            // Only the transform is inverted here, so Coords is read in the space that the
            // transform maps from. The Matrix entry handled by GetInverseShadingMatrix is not
            // applied on this path.
            PdfMatrix inverse = new PdfMatrix(transform);

            inverse.Invert();

            var bitmap = surface.Bitmap;

            // Table entries are laid out B, G, R, A. Copied as raw bytes into an int pixel on a
            // little-endian machine, they read as 0xAARRGGBB, the same packing CloseIcon writes.
            int alphaIndex = 3;
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;

            double[] position = new double[1];

            double[] color;

            // 256 entries of four bytes each.
            byte[] colorTable = new byte[1024];

            byte[] rgb = new byte[3];

            for (int index = 0; index < ActivityLayout.addressDisposed; index++)
            {
                // Entry index samples the function at domainStart + (domainEnd - domainStart) *
                // index / 256. With the default 0..1 Domain, entry 0 samples 0, entry 128 samples
                // 0.5 and entry 255 samples about 0.996, so the end value itself is never sampled.
                position[0] = (domainEnd - domainStart) * index / (double)ActivityLayout.addressDisposed + domainStart;
                color = shading.CalculateColor(position);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOption);

                colorTable[4 * index + alphaIndex] = (byte)alpha;
                colorTable[4 * index + redIndex] = rgb[0];
                colorTable[4 * index + greenIndex] = rgb[1];
                colorTable[4 * index + blueIndex] = rgb[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    var pointX = (double)x;
                    var pointY = (double)y;

                    inverse.TransformPoint(ref pointX, ref pointY);

                    // Project the point to the axis
                    int i = (int)(((pointX - x0) * dx + (pointY - y0) * dy) / lengthSquared * 255);

                    // i is the projection fraction times 255, truncated toward zero. A pixel
                    // halfway along the axis gives 127.5, so entry 127. Fractions between -1/255
                    // and 0 truncate to 0 and are painted without consulting Extend[0]. Fractions
                    // up to just under 256/255 still land on entry 255.
                    if (i < 0)
                    {
                        // Before the start of the axis, the pixel is painted with the first entry
                        // only when Extend[0] is set; otherwise it is left as it was.
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        i = 0;
                    }
                    else if (i >= ActivityLayout.addressDisposed)
                    {
                        // Past the end of the axis, the pixel is clamped to the last entry only
                        // when Extend[1] is set.
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        i = 255;
                    }

                    // Buffer.BlockCopy counts in bytes, so offset x * 4 in the int row lands on
                    // pixel x.
                    System.Buffer.BlockCopy(colorTable, i * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// The byte-surface form of the axial fill. Only the table byte order differs, R, G, B, A,
        /// matching the other byte fillers.
        /// </summary>
        internal static void JoinMemory(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionOption)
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

            double domainStart = 0;
            double domainEnd = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            var width = surface.Width;
            var height = surface.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;

            double lengthSquared = dx * dx + dy * dy;

            PdfMatrix inverse = new PdfMatrix(transform);

            inverse.Invert();

            // R, G, B, A, so each table entry can be copied into a byte row unchanged.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;

            var bitmap = surface.Bitmap;

            double[] position = new double[1];

            double[] color;

            byte[] colorTable = new byte[1024];

            byte[] rgb = new byte[3];

            // The table is built once per call, so the colour function runs 256 times however
            // large the surface is.
            for (int index = 0; index < ActivityLayout.addressDisposed; index++)
            {
                position[0] = (domainEnd - domainStart) * index / (double)ActivityLayout.addressDisposed + domainStart;
                color = shading.CalculateColor(position);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOption);

                colorTable[4 * index + alphaIndex] = (byte)alpha;
                colorTable[4 * index + redIndex] = rgb[0];
                colorTable[4 * index + greenIndex] = rgb[1];
                colorTable[4 * index + blueIndex] = rgb[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    var pointX = (double)x;
                    var pointY = (double)y;

                    inverse.TransformPoint(ref pointX, ref pointY);

                    // Project the point to the axis
                    int i = (int)(((pointX - x0) * dx + (pointY - y0) * dy) / lengthSquared * 255);

                    // The same truncation and Extend handling as the int overload: entries 0 and
                    // 255 are the clamps, and any index of 256 or more counts as past the end.
                    if (i < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        i = 0;
                    }
                    else if (i >= ActivityLayout.addressDisposed)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        i = 255;
                    }

                    // Byte rows hold four bytes per pixel, so x * 4 is the first byte of pixel x.
                    System.Buffer.BlockCopy(colorTable, i * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Fills a radial gradient between a start circle (x0, y0, r0) and an end circle (x1, y1,
        /// r1). For each pixel it solves for the t whose interpolated circle passes through that
        /// pixel. That circle has centre c0 + t(c1 - c0) and radius r0 + t(r1 - r0), which leads to
        /// quadA t^2 + quadB t + quadC = 0. When two circles pass through a pixel, one root is
        /// chosen using the Extend flags and the startContainsEnd case. t then selects a table
        /// entry as in the axial fill.
        /// </summary>
        internal static void CopyAssistant(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionOption)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            // Six numbers are required; otherwise nothing is drawn.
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

            double domainStart = 0;
            double domainEnd = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null && domain.Length > 1)
            {
                domainStart = domain.GetElementAsNumber(0);
                domainEnd = domain.GetElementAsNumber(1);
            }

            // The leading coefficient, |c1 - c0|^2 - (r1 - r0)^2, is fixed for the whole shading.
            // It is zero when the centre moves exactly as far as the radius grows, for example c0
            // = (0, 0), r0 = 0, c1 = (10, 0), r1 = 10.
            double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            var width = surface.Width;
            var height = surface.Height;

            PdfMatrix inverse = new PdfMatrix(transform);

            inverse.Invert();

            // Special case concentric circles radii behavior
            bool startContainsEnd = false;

            // Set when the end circle lies inside the start circle, that is, when the centre
            // distance truncated to an int is less than r0 - r1. For example, c0 = (0, 0), r0 =
            // 10, c1 = (2, 0), r1 = 5 gives 2 < 5. Because of the truncation, a distance of 2.9
            // against r0 - r1 = 2.5 also counts.
            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    startContainsEnd = true;
                }
            }

            // B, G, R, A order for int pixels, as in the int axial fill.
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;

            var bitmap = surface.Bitmap;

            double[] position = new double[1];

            double[] color;

            byte[] colorTable = new byte[1024];

            byte[] rgb = new byte[3];

            // Samples the colour function 256 times across Domain, exactly as the axial fill does.
            for (int index = 0; index < ActivityLayout.addressDisposed; index++)
            {
                position[0] = (domainEnd - domainStart) * index / (double)ActivityLayout.addressDisposed + domainStart;
                color = shading.CalculateColor(position);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOption);

                colorTable[4 * index + alphaIndex] = (byte)alpha;
                colorTable[4 * index + redIndex] = rgb[0];
                colorTable[4 * index + greenIndex] = rgb[1];
                colorTable[4 * index + blueIndex] = rgb[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    var pointX = (double)x;
                    var pointY = (double)y;

                    inverse.TransformPoint(ref pointX, ref pointY);

                    // quadB = -2((p - c0)·(c1 - c0) + r0(r1 - r0)) and quadC = |p - c0|^2 - r0^2,
                    // where p is the pixel in shading space; both change from pixel to pixel.
                    double quadB = -2 * ((pointX - x0) * (x1 - x0) + (pointY - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double quadC = (pointX - x0) * (pointX - x0) + (pointY - y0) * (pointY - y0) - r0 * r0;

                    double t;

                    int index;

                    // With quadA zero the equation is linear. With the example circles above,
                    // pixel (5, 0) gives quadB = -100 and quadC = 25, so t = 0.25. That circle has
                    // centre (2.5, 0) and radius 2.5, which reaches (5, 0).
                    if (quadA == 0)
                    {
                        // Linear case
                        t = -quadC / quadB;
                    }
                    else
                    {
                        // A negative discriminant means no interpolated circle passes through the
                        // pixel, so the pixel stays unpainted.
                        double discriminant = quadB * quadB - 4 * quadA * quadC;

                        if (discriminant < 0)
                        {
                            continue;
                        }

                        var root = Math.Sqrt(discriminant);
                        double tLow, tHigh;

                        // Dividing by a negative quadA reverses the order of the roots, so the
                        // assignments swap to keep tLow <= tHigh. Example: concentric circles c0 =
                        // c1 = (0, 0) with r0 = 0 and r1 = 10 give quadA = -100. Pixel (5, 0) then
                        // has quadB = 0, quadC = 25 and root 100, so tHigh = 0.5 and tLow = -0.5.
                        if (quadA > 0)
                        {
                            tLow = (-quadB - root) / (2 * quadA);
                            tHigh = (-quadB + root) / (2 * quadA);
                        }
                        else
                        {
                            tHigh = (-quadB - root) / (2 * quadA);
                            tLow = (-quadB + root) / (2 * quadA);
                        }

                        // The larger t normally wins, because later circles cover earlier ones. If
                        // it lies past 1 with Extend[1] off, the smaller root is used instead.
                        // When the end circle sits inside the start circle, the preference flips:
                        // the smaller root is kept if it is not negative or Extend[0] is on. In
                        // the concentric example, tHigh = 0.5 is taken, giving entry 127.
                        if (startContainsEnd)
                        {
                            if (tLow >= 0 || shading.Extend[0])
                            {
                                t = tLow;
                            }
                            else
                            {
                                t = tHigh;
                            }
                        }
                        else if (tHigh <= 1 || shading.Extend[1])
                        {
                            t = tHigh;
                        }
                        else
                        {
                            t = tLow;
                        }

                        // A root whose circle would have a negative radius does not count, so the
                        // pixel is skipped.
                        if (r0 + t * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    // t is scaled by 255 and truncated toward zero, as in the axial fill, so t =
                    // 0.25 gives entry 63.
                    index = (int)(t * 255);

                    // Before the start circle, the pixel is clamped to entry 0 only when Extend[0]
                    // is set.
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

                    // Past the end circle, the pixel is clamped to entry 255 only when Extend[1]
                    // is set; t must reach 256/255 to land here.
                    if (index >= ActivityLayout.addressDisposed)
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

                    // Byte offset x * 4 into the int row addresses pixel x.
                    System.Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// The byte-surface form of the radial fill. The arithmetic is identical; only the table
        /// byte order, R, G, B, A, differs.
        /// </summary>
        internal static void CopyAssistant(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionOption)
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

            double domainStart = 0;
            double domainEnd = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            var width = surface.Width;

            var height = surface.Height;

            PdfMatrix inverse = new PdfMatrix(transform);

            inverse.Invert();

            // Special case concentric circles radii behavior
            bool startContainsEnd = false;

            // The same end-inside-start test as the int overload, including the int truncation of
            // the centre distance, written as a single condition.
            if (r0 > r1 && (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
            {
                startContainsEnd = true;
            }

            // R, G, B, A order for byte rows.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;

            var bitmap = surface.Bitmap;

            double[] position = new double[1];

            double[] color;

            byte[] colorTable = new byte[1024];

            byte[] rgb = new byte[3];

            for (int index = 0; index < ActivityLayout.addressDisposed; index++)
            {
                position[0] = (domainEnd - domainStart) * index / (double)ActivityLayout.addressDisposed + domainStart;
                color = shading.CalculateColor(position);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOption);

                colorTable[4 * index + alphaIndex] = (byte)alpha;
                colorTable[4 * index + redIndex] = rgb[0];
                colorTable[4 * index + greenIndex] = rgb[1];
                colorTable[4 * index + blueIndex] = rgb[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    var pointX = (double)x;
                    var pointY = (double)y;

                    inverse.TransformPoint(ref pointX, ref pointY);

                    // The per-pixel coefficients of the circle equation; quadA stays the value
                    // computed once above.
                    double quadB = -2 * ((pointX - x0) * (x1 - x0) + (pointY - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double quadC = (pointX - x0) * (pointX - x0) + (pointY - y0) * (pointY - y0) - r0 * r0;

                    double t;

                    int index;

                    // Linear case, reached when the centre moves exactly as fast as the radius
                    // changes.
                    if (quadA == 0)
                    {
                        // Linear case
                        t = -quadC / quadB;
                    }
                    else
                    {
                        // A negative discriminant leaves the pixel untouched.
                        double discriminant = quadB * quadB - 4 * quadA * quadC;

                        if (discriminant < 0)
                        {
                            continue;
                        }

                        var root = Math.Sqrt(discriminant);
                        double tLow, tHigh;

                        // These assignments keep tLow <= tHigh whatever the sign of quadA.
                        if (quadA > 0)
                        {
                            tLow = (-quadB - root) / (2 * quadA);
                            tHigh = (-quadB + root) / (2 * quadA);
                        }
                        else
                        {
                            tHigh = (-quadB - root) / (2 * quadA);
                            tLow = (-quadB + root) / (2 * quadA);
                        }

                        // Root choice follows the same Extend and containment rules as the int
                        // overload.
                        if (startContainsEnd)
                        {
                            if (tLow >= 0 || shading.Extend[0])
                            {
                                t = tLow;
                            }
                            else
                            {
                                t = tHigh;
                            }
                        }
                        else if (tHigh <= 1 || shading.Extend[1])
                        {
                            t = tHigh;
                        }
                        else
                        {
                            t = tLow;
                        }

                        // Circles with a negative radius are not drawn.
                        if (r0 + t * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    // Maps t onto the 256-entry table; truncation sends t = 0.5 to entry 127.
                    index = (int)(t * 255);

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

                    // Indices of 256 or more are past the end circle and are painted only with
                    // Extend[1].
                    if (index >= ActivityLayout.addressDisposed)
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

                    // Four bytes per pixel in the byte row.
                    System.Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Draws a free-form triangle mesh. Once the reader is prepared from the shading, each
        /// vertex read returns a flag. A flag of 0 starts a new triangle from that vertex and the
        /// next two read. Any other flag forms a triangle from the new vertex and two vertices of
        /// the previous triangle. Each triangle is filled as soon as it is complete, and the loop
        /// runs until the reader reports CloseActivity.
        /// </summary>
        internal static void GenerateTeltanex(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionOption)
        {
            // Build triangles
            ImageTable reader = new ImageTable();

            // If the reader cannot be prepared from the shading, nothing is drawn.
            if (!reader.IncreaseProcess(shading))
            {
                return;
            }

            // Three distinct vertex objects, so the first flag-0 triangle can read its second and
            // third vertices into them.
            ViewSite[] triangle = new ViewSite[3] { new ViewSite(), new ViewSite(), new ViewSite() };

            while (!reader.CloseActivity)
            {
                // A fresh object is needed for each read. Flags 1 and 2 shift references between
                // slots, and reusing one object would make two slots the same vertex once a later
                // read overwrote it.
                ViewSite vertex = new ViewSite();

                int flag = reader.ProcessTemplate(vertex, transform, conversionOption);

                if (flag == 0)
                {
                    triangle[0] = vertex;

                    // The two extra reads fill the existing slot objects in place, and their flags
                    // are ignored. These slots never share an object with triangle[0], which was
                    // just given the fresh vertex.
                    for (int i = 1; i < 3; i++)
                    {
                        reader.ProcessTemplate(triangle[i], transform, conversionOption);
                    }
                }
                else
                {
                    // Flag 1 keeps the previous second and third vertices; any other nonzero flag
                    // keeps the first and third. For example, after triangle A, B, C, flag 1 with
                    // D gives B, C, D, and flag 2 with D gives A, C, D.
                    if (flag == 1)
                    {
                        triangle[0] = triangle[1];
                    }

                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                // Fills on every pass, whether the read started a new triangle or extended the
                // previous one.
                FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// The byte-surface form of the free-form mesh; vertex handling is identical, and only
        /// FillTriangle's output byte order differs.
        /// </summary>
        internal static void GenerateTeltanex(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionOption)
        {
            // Build triangles
            ImageTable reader = new ImageTable();

            if (!reader.IncreaseProcess(shading))
            {
                return;
            }

            // Three separate starting objects, as in the int overload.
            ViewSite[] triangle = new ViewSite[3] { new ViewSite(), new ViewSite(), new ViewSite() };

            while (!reader.CloseActivity)
            {
                // One new vertex per read, so the slot shifts below never alias two slots.
                ViewSite vertex = new ViewSite();

                int flag = reader.ProcessTemplate(vertex, transform, conversionOption);

                if (flag == 0)
                {
                    triangle[0] = vertex;

                    for (int i = 1; i < 3; i++)
                    {
                        reader.ProcessTemplate(triangle[i], transform, conversionOption);
                    }
                }
                else
                {
                    if (flag == 1)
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
        /// Draws a lattice mesh: vertices arrive row by row, VerticesPerRow to a row, and each pair
        /// of neighbouring rows is split into two triangles per column gap. Only two rows are kept,
        /// in the two halves of one array whose roles swap after each pair, so memory does not grow
        /// with the mesh's height.
        /// </summary>
        internal static void ChangeVector(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionOption)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            // Fewer than two vertices per row form no cell. The upper bound keeps verticesPerRow *
            // 2 from overflowing int.
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            // Build the rows list
            ImageTable reader = new ImageTable();

            // Create rows of vertex - decode values
            if (!reader.IncreaseProcess(shading))
            {
                return;
            }

            // The first half and the second half hold one row each; which half is current
            // alternates.
            ViewSite[] rows = new ViewSite[verticesPerRow * 2];

            for (int i = 0; i < rows.Length; i++)
            {
                rows[i] = new ViewSite();
            }

            // Read the first row
            if (!reader.ListPane(rows, 0, verticesPerRow, transform, conversionOption))
            {
                return;
            }

            // current is 0 or 1 and selects the half that holds the row already read.
            int current = 0;

            // The loop ends only when ListPane reports failure, so a mesh whose second row cannot
            // be read draws nothing.
            while (true)
            {
                // With three vertices per row, the first pass has currentRow = 0 and nextRow = 3.
                // The next pass swaps them to 3 and 0, so the new row overwrites the one no longer
                // needed.
                int currentRow = current * verticesPerRow;
                int nextRow = (1 - current) * verticesPerRow;

                // Read the next row
                if (!reader.ListPane(rows, nextRow, verticesPerRow, transform, conversionOption))
                {
                    return;
                }

                // Build triangles
                ViewSite[] triangle = new ViewSite[3];

                // For column c, the cell's corners are current c-1 and c, and next c-1 and c. The
                // first triangle uses current c, next c-1 and current c-1; the second swaps
                // current c-1 for next c. Three vertices per row give two cells, so four triangles
                // per row pair.
                for (int column = 1; column < verticesPerRow; column++)
                {
                    triangle[0] = rows[currentRow + column];
                    triangle[1] = rows[nextRow + column - 1];
                    triangle[2] = rows[currentRow + column - 1];

                    FillTriangle(surface, alpha, triangle);

                    // Only the third corner changes, so the diagonal from current c to next c-1 is
                    // shared by both triangles.
                    triangle[2] = rows[nextRow + column];

                    FillTriangle(surface, alpha, triangle);
                }

                // Swaps the halves so the row just read becomes the current row.
                current = 1 - current;
            }
        }

        /// <summary>
        /// The byte-surface form of the lattice mesh, with the same two-row buffer and triangle
        /// split.
        /// </summary>
        internal static void ChangeVector(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionOption)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            // Build the rows list
            ImageTable reader = new ImageTable();

            // Create rows of vertex - decode values
            if (!reader.IncreaseProcess(shading))
            {
                return;
            }

            // Room for exactly two rows; the overflow guard above keeps this size valid.
            ViewSite[] rows = new ViewSite[verticesPerRow * 2];

            for (int i = 0; i < rows.Length; i++)
            {
                rows[i] = new ViewSite();
            }

            // Read the first row
            if (!reader.ListPane(rows, 0, verticesPerRow, transform, conversionOption))
            {
                return;
            }

            int current = 0;

            while (true)
            {
                int currentRow = current * verticesPerRow;
                // The half that the next row is read into, always the opposite of currentRow.
                int nextRow = (1 - current) * verticesPerRow;

                // Read the next row
                if (!reader.ListPane(rows, nextRow, verticesPerRow, transform, conversionOption))
                {
                    return;
                }

                ViewSite[] triangle = new ViewSite[3];

                // The same two triangles per column gap as the int overload.
                for (int column = 1; column < verticesPerRow; column++)
                {
                    triangle[0] = rows[currentRow + column];
                    triangle[1] = rows[nextRow + column - 1];
                    triangle[2] = rows[currentRow + column - 1];

                    FillTriangle(surface, alpha, triangle);

                    triangle[2] = rows[nextRow + column];

                    FillTriangle(surface, alpha, triangle);
                }

                current = 1 - current;
            }
        }

        /// <summary>
        /// Scan-fills one Gouraud triangle on an int strip surface. For each row between the lowest
        /// and highest vertex y, it finds the two edge crossings and interpolates colour to each
        /// crossing along its edge. It then steps colour linearly across the row. Vertices use
        /// parentSession as y, addressDisposed as x, and urlDisposed, categoryPosition and
        /// addressLength as red, green and blue in the 0..1 range.
        /// </summary>
        static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, ViewSite[] vertices)
        {
            double minY = vertices[0].parentSession;
            double maxY = vertices[0].parentSession;

            for (int i = 1; i < 3; i++)
            {
                // Find the min/max y
                if (minY > vertices[i].parentSession)
                {
                    minY = vertices[i].parentSession;
                }

                if (maxY < vertices[i].parentSession)
                {
                    maxY = vertices[i].parentSession;
                }
            }

            // A triangle whose three vertices share one y has no height and is skipped.
            if (minY == maxY)
            {
                return;
            }

            // Flooring and ceiling cover every row the triangle can touch. Negative rows are
            // clipped just below, and rows past the bottom of the surface are clipped further on.
            var firstRow = (int)Math.Floor(minY);
            var lastRow = (int)Math.Ceiling(maxY);

            if (firstRow < 0)
            {
                firstRow = 0;
            }

            var width = surface.Width;
            var height = surface.Height;
            // B, G, R, A, so the four bytes read as 0xAARRGGBB in an int pixel on a little-endian
            // machine.
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;

            var bitmap = surface.Bitmap;

            // Up to three crossings can be recorded, but only rows with exactly two are filled.
            double[] spanX = new double[3];

            double[] spanRed = new double[3];

            double[] spanGreen = new double[3];

            double[] spanBlue = new double[3];

            byte[] pixel = new byte[4];

            // Fill the alpha channel
            pixel[alphaIndex] = (byte)alpha;

            // Clips to the last row of the surface.
            if (lastRow >= height)
            {
                lastRow = height - 1;
            }

            double redStep;
            double greenStep;
            double blueStep;
            double red;
            double green;
            double blue;

            // For all valid rows
            for (int row = firstRow; row <= lastRow; row++)
            {
                // Crossings found on this row so far; it also indexes the span arrays.
                int count = 0;

                // Check the edges
                for (int edge = 0; edge < 3; edge++)
                {
                    // Edges run 0-1, 1-2 and 2-0.
                    var start = vertices[edge];
                    var end = vertices[(edge + 1) % 3];

                    // When the edge crosses this row, the crossing's x goes into spanX[count] and
                    // its colour is interpolated by the same fraction along the edge.
                    if (GetEdgeIntersection(row, start.addressDisposed, start.parentSession, end.addressDisposed, end.parentSession, ref spanX[count]))
                    {
                        // Example: an edge from (10, 0) with red 0 to (0, 10) with red 1, at row
                        // 5, gives x = 5 and red = 0 + 1 * 5 / 10 = 0.5. The denominator cannot be
                        // zero, because GetEdgeIntersection already rejected horizontal edges.
                        spanRed[count] =
                            start.urlDisposed +
                            (end.urlDisposed - start.urlDisposed) * (row - start.parentSession) / (end.parentSession - start.parentSession);

                        spanGreen[count] =
                            start.categoryPosition +
                            (end.categoryPosition - start.categoryPosition) * (row - start.parentSession) / (end.parentSession - start.parentSession);

                        spanBlue[count] =
                            start.addressLength +
                            (end.addressLength - start.addressLength) * (row - start.parentSession) / (end.parentSession - start.parentSession);

                        count++;
                    }
                }

                // Only scan-fill full spans
                if (count != 2)
                {
                    // Rows crossed by fewer than two edges, such as the row at the largest vertex
                    // y, are skipped. Example: for vertices (0, 0), (10, 0), (0, 10) at row 5,
                    // edge 0-1 is horizontal, edge 1-2 gives x = 5 and edge 2-0 gives x = 0, so
                    // count is 2. Row 10 has no crossings.
                    continue;
                }

                int startX;
                int endX;
                int left;
                int right;

                // Orders the two crossings so left and right index the spans by x. In the row 5
                // example spanX is 5 then 0, so startX = 0, endX = 5, left = 1 and right = 0.
                if (spanX[0] < spanX[1])
                {
                    startX = (int)Math.Floor(spanX[0]);
                    endX = (int)Math.Ceiling(spanX[1]);

                    left = 0;
                    right = 1;
                }
                else
                {
                    startX = (int)Math.Floor(spanX[1]);
                    endX = (int)Math.Ceiling(spanX[0]);

                    left = 1;
                    right = 0;
                }

                // fromX and toX are the clipped range actually written. startX and endX stay
                // unclipped so the colour steps still match the full span.
                int fromX = startX;
                int toX = endX;

                if (fromX < 0)
                {
                    fromX = 0;
                }

                // toX is exclusive, so clamping it to width stops at the last column.
                if (toX > width)
                {
                    toX = width;
                }

                // Calculate color deltas per column
                redStep = (spanRed[right] - spanRed[left]) / (endX - startX);

                // The colour change per column across the unclipped span; the red step above is
                // computed the same way.
                greenStep = (spanGreen[right] - spanGreen[left]) / (endX - startX);

                blueStep = (spanBlue[right] - spanBlue[left]) / (endX - startX);

                // Clip and inset into the slot
                red = spanRed[left] + (fromX - startX) * redStep;
                // The starting colours are advanced past any columns clipped off on the left, so a
                // clipped span keeps the same gradient.
                green = spanGreen[left] + (fromX - startX) * greenStep;
                blue = spanBlue[left] + (fromX - startX) * blueStep;

                // Colour is stepped before each write, so pixel x gets the colour for column x +
                // 1. The last pixel, endX - 1, therefore gets exactly the right crossing's colour,
                // and the left crossing's colour is not itself written.
                for (int x = fromX; x < toX; x++)
                {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;

                    // Channels in 0..1 are scaled to bytes with rounding; 0.5 becomes 128.0, so
                    // 128.
                    pixel[redIndex] = (byte)(red * 255 + 0.5);
                    pixel[greenIndex] = (byte)(green * 255 + 0.5);
                    pixel[blueIndex] = (byte)(blue * 255 + 0.5);

                    // The byte offset x * 4 into the int row addresses pixel x.
                    System.Buffer.BlockCopy(pixel, 0, bitmap[row], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// The byte-strip form of FillTriangle; the scan logic is identical, with output in R, G,
        /// B, A order.
        /// </summary>
        static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, ViewSite[] vertices)
        {
            double minY = vertices[0].parentSession;
            double maxY = vertices[0].parentSession;

            for (int i = 1; i < 3; i++)
            {
                // Find the min/max y
                if (minY > vertices[i].parentSession)
                {
                    minY = vertices[i].parentSession;
                }

                if (maxY < vertices[i].parentSession)
                {
                    maxY = vertices[i].parentSession;
                }
            }

            if (minY == maxY)
            {
                return;
            }

            var firstRow = (int)Math.Floor(minY);
            var lastRow = (int)Math.Ceiling(maxY);

            if (firstRow < 0)
            {
                firstRow = 0;
            }

            var width = surface.Width;
            var height = surface.Height;

            // R, G, B, A order for byte rows.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;

            var bitmap = surface.Bitmap;

            double[] spanX = new double[3];

            double[] spanRed = new double[3];

            double[] spanGreen = new double[3];

            double[] spanBlue = new double[3];

            byte[] pixel = new byte[4];

            // Fill the alpha channel
            pixel[alphaIndex] = (byte)alpha;

            if (lastRow >= height)
            {
                lastRow = height - 1;
            }

            double redStep;
            double greenStep;
            double blueStep;
            double red;
            double green;
            double blue;

            // For all valid rows
            for (int row = firstRow; row <= lastRow; row++)
            {
                int count = 0;

                // Check the edges
                for (int edge = 0; edge < 3; edge++)
                {
                    var start = vertices[edge];
                    var end = vertices[(edge + 1) % 3];

                    // Same half-open edge test and per-edge colour interpolation as the int
                    // overload.
                    if (GetEdgeIntersection(row, start.addressDisposed, start.parentSession, end.addressDisposed, end.parentSession, ref spanX[count]))
                    {
                        spanRed[count] =
                            start.urlDisposed +
                            (end.urlDisposed - start.urlDisposed) * (row - start.parentSession) / (end.parentSession - start.parentSession);

                        spanGreen[count] =
                            start.categoryPosition +
                            (end.categoryPosition - start.categoryPosition) * (row - start.parentSession) / (end.parentSession - start.parentSession);

                        spanBlue[count] =
                            start.addressLength +
                            (end.addressLength - start.addressLength) * (row - start.parentSession) / (end.parentSession - start.parentSession);

                        count++;
                    }
                }

                // Only scan-fill full spans
                if (count != 2)
                {
                    // A row without exactly two crossings is left untouched.
                    continue;
                }

                int startX;
                int endX;
                int left;
                int right;

                if (spanX[0] < spanX[1])
                {
                    startX = (int)Math.Floor(spanX[0]);
                    endX = (int)Math.Ceiling(spanX[1]);

                    left = 0;
                    right = 1;
                }
                else
                {
                    startX = (int)Math.Floor(spanX[1]);
                    endX = (int)Math.Ceiling(spanX[0]);

                    left = 1;
                    right = 0;
                }

                // The clipped write range; startX and endX remain the unclipped span used for the
                // colour steps.
                int fromX = startX;
                int toX = endX;

                if (fromX < 0)
                {
                    fromX = 0;
                }

                if (toX > width)
                {
                    toX = width;
                }

                // Calculate color deltas per column
                redStep = (spanRed[right] - spanRed[left]) / (endX - startX);

                greenStep = (spanGreen[right] - spanGreen[left]) / (endX - startX);

                blueStep = (spanBlue[right] - spanBlue[left]) / (endX - startX);

                // Clip and inset into the slot
                red = spanRed[left] + (fromX - startX) * redStep;
                green = spanGreen[left] + (fromX - startX) * greenStep;
                blue = spanBlue[left] + (fromX - startX) * blueStep;

                // Colour is stepped before each write, so the span's right colour lands on its
                // last pixel.
                for (int x = fromX; x < toX; x++)
                {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;

                    // Rounded conversion of 0..1 channels to bytes.
                    pixel[redIndex] = (byte)(red * 255 + 0.5);
                    pixel[greenIndex] = (byte)(green * 255 + 0.5);
                    pixel[blueIndex] = (byte)(blue * 255 + 0.5);

                    // Each byte row holds four bytes per pixel.
                    System.Buffer.BlockCopy(pixel, 0, bitmap[row], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// The function-shading fill for a surface held as one flat array, row after row with width
        /// pixels per row. The surface is tested for the int kind first, then the byte kind; any
        /// other kind gets the domain set up and nothing drawn.
        /// </summary>
        internal static void CloseIcon(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionOption)
        {
            PdfMatrix inverse = GetInverseShadingMatrix(shading, transform);

            if (inverse == null)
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

            var width = surface.Width;

            var height = surface.Height;

            double[] point = new double[2];

            double[] color;

            byte[] rgba = new byte[4];

            // Fill the alpha channel
            rgba[3] = (byte)alpha;

            // The int kind is tried first and returns when done, so the byte branch runs only for
            // surfaces that are not int surfaces.
            var intSurface = surface as PdfIntRenderingSurface;

            if (intSurface != null)
            {
                var bitmap = intSurface.Bitmap;

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        var pointX = (double)x;
                        var pointY = (double)y;

                        // Transform
                        inverse.TransformPoint(ref pointX, ref pointY);

                        // Outside
                        if (pointX < xMin || pointX > xMax || pointY < yMin || pointY > yMax)
                        {
                            continue;
                        }

                        point[0] = pointX;
                        point[1] = pointY;

                        color = shading.CalculateColor(point);

                        shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionOption);

                        // In the flat int array, pixel (x, y) is element y * width + x, packed as
                        // 0xAARRGGBB like the strip overload.
                        bitmap[y * width + x] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                    }
                }

                return;
            }

            // A byte surface stores four bytes per pixel in one flat array.
            var byteSurface = surface as PdfByteRenderingSurface;

            if (byteSurface != null)
            {
                var bitmap = byteSurface.Bitmap;

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        var pointX = (double)x;
                        var pointY = (double)y;

                        // Transform
                        inverse.TransformPoint(ref pointX, ref pointY);

                        // Outside
                        if (pointX < xMin || pointX > xMax || pointY < yMin || pointY > yMax)
                        {
                            continue;
                        }

                        point[0] = pointX;
                        point[1] = pointY;

                        color = shading.CalculateColor(point);

                        shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionOption);

                        // The byte offset of pixel (x, y) is (y * width + x) * 4, with pixels in
                        // R, G, B, A order.
                        System.Buffer.BlockCopy(rgba, 0, bitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// The axial fill for flat surfaces. The byte order and bitmap are chosen by surface kind,
        /// and the rest matches the strip overloads.
        /// </summary>
        internal static void JoinMemory(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionOption)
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

            double domainStart = 0;
            double domainEnd = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            var width = surface.Width;
            var height = surface.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;

            double lengthSquared = dx * dx + dy * dy;

            // As in the strip overloads, only the transform is inverted, and Coords is read in the
            // space it maps from.
            PdfMatrix inverse = new PdfMatrix(transform);

            inverse.Invert();

            // Stays null for a surface that is neither kind, which skips the whole fill below.
            Array bitmap = null;

            int redIndex = 0;

            int greenIndex = 0;

            int blueIndex = 0;

            int alphaIndex = 0;

            // Int surfaces get B, G, R, A table entries and byte surfaces R, G, B, A, so one table
            // layout serves each kind.
            var intSurface = surface as PdfIntRenderingSurface;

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
                var byteSurface = surface as PdfByteRenderingSurface;

                if (byteSurface != null)
                {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;
                    bitmap = byteSurface.Bitmap;
                }
            }

            // The table and per-pixel loop run only when a bitmap was found.
            if (bitmap != null)
            {
                double[] position = new double[1];

                double[] color;

                byte[] colorTable = new byte[1024];

                byte[] rgb = new byte[3];

                // 256 samples across Domain; entry 128 samples the midpoint.
                for (int index = 0; index < ActivityLayout.addressDisposed; index++)
                {
                    position[0] = (domainEnd - domainStart) * index / (double)ActivityLayout.addressDisposed + domainStart;
                    color = shading.CalculateColor(position);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOption);

                    colorTable[4 * index + alphaIndex] = (byte)alpha;
                    colorTable[4 * index + redIndex] = rgb[0];
                    colorTable[4 * index + greenIndex] = rgb[1];
                    colorTable[4 * index + blueIndex] = rgb[2];
                }

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        var pointX = (double)x;
                        var pointY = (double)y;

                        inverse.TransformPoint(ref pointX, ref pointY);

                        // Project the point to the axis
                        int i = (int)(((pointX - x0) * dx + (pointY - y0) * dy) / lengthSquared * 255);

                        // Below the start, Extend[0] decides; at 256 or more, Extend[1] decides.
                        // Entries 0 and 255 are the clamps.
                        if (i < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }

                            i = 0;
                        }
                        else if (i >= ActivityLayout.addressDisposed)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }

                            i = 255;
                        }
                        // BlockCopy takes byte offsets even when bitmap is an int array, so (y *
                        // width + x) * 4 lands on pixel (x, y) for both kinds.
                        System.Buffer.BlockCopy(colorTable, i * 4, bitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// The radial fill for flat surfaces. It has the same quadratic, root choice and Extend
        /// handling as the strip overloads, with the byte order chosen by surface kind.
        /// </summary>
        internal static void CopyAssistant(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionOption)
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

            double domainStart = 0;
            double domainEnd = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null && domain.Length > 1)
            {
                domainStart = domain.GetElementAsNumber(0);
                domainEnd = domain.GetElementAsNumber(1);
            }

            // The same fixed leading coefficient; zero selects the linear case below.
            double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            var width = surface.Width;
            var height = surface.Height;

            PdfMatrix inverse = new PdfMatrix(transform);

            inverse.Invert();

            // Special case concentric circles radii behavior
            bool startContainsEnd = false;

            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    startContainsEnd = true;
                }
            }

            // Null means the surface is neither kind, and nothing is drawn.
            Array bitmap = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;

            var intSurface = surface as PdfIntRenderingSurface;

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
                var byteSurface = surface as PdfByteRenderingSurface;

                if (byteSurface != null)
                {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;

                    bitmap = byteSurface.Bitmap;
                }
            }

            // Everything below runs only for int or byte surfaces.
            if (bitmap != null)
            {
                double[] position = new double[1];

                double[] color;

                byte[] colorTable = new byte[1024];

                byte[] rgb = new byte[3];

                for (int index = 0; index < ActivityLayout.addressDisposed; index++)
                {
                    position[0] = (domainEnd - domainStart) * index / (double)ActivityLayout.addressDisposed + domainStart;
                    color = shading.CalculateColor(position);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOption);

                    colorTable[4 * index + alphaIndex] = (byte)alpha;
                    colorTable[4 * index + redIndex] = rgb[0];
                    colorTable[4 * index + greenIndex] = rgb[1];
                    colorTable[4 * index + blueIndex] = rgb[2];
                }

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        var pointX = (double)x;
                        var pointY = (double)y;

                        inverse.TransformPoint(ref pointX, ref pointY);

                        double quadB = -2 * ((pointX - x0) * (x1 - x0) + (pointY - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double quadC = (pointX - x0) * (pointX - x0) + (pointY - y0) * (pointY - y0) - r0 * r0;

                        double t;

                        int index;

                        // Linear solve when quadA is zero; otherwise the two roots are ordered and
                        // one is chosen.
                        if (quadA == 0)
                        {
                            // Linear case
                            t = -quadC / quadB;
                        }
                        else
                        {
                            double discriminant = quadB * quadB - 4 * quadA * quadC;

                            if (discriminant < 0)
                            {
                                continue;
                            }

                            var root = Math.Sqrt(discriminant);
                            double tLow, tHigh;

                            if (quadA > 0)
                            {
                                tLow = (-quadB - root) / (2 * quadA);
                                tHigh = (-quadB + root) / (2 * quadA);
                            }
                            else
                            {
                                tHigh = (-quadB - root) / (2 * quadA);
                                tLow = (-quadB + root) / (2 * quadA);
                            }

                            // When the end circle is inside the start circle, the smaller root is
                            // preferred; otherwise the larger.
                            if (startContainsEnd)
                            {
                                if (tLow >= 0 || shading.Extend[0])
                                {
                                    t = tLow;
                                }
                                else
                                {
                                    t = tHigh;
                                }
                            }
                            else if (tHigh <= 1 || shading.Extend[1])
                            {
                                t = tHigh;
                            }
                            else
                            {
                                t = tLow;
                            }

                            if (r0 + t * (r1 - r0) < 0)
                            {
                                continue;
                            }
                        }

                        // t = 0.5 gives entry 127; out-of-range indices are clamped only with the
                        // matching Extend flag.
                        index = (int)(t * 255);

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

                        if (index >= ActivityLayout.addressDisposed)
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

                        // Byte offset of pixel (x, y) in the flat array, valid for both the int
                        // and the byte kind.
                        System.Buffer.BlockCopy(colorTable, index * 4, bitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// The free-form mesh for flat surfaces. Vertex reading and flag handling match the strip
        /// overloads, and triangles go to the flat FillTriangle.
        /// </summary>
        internal static void GenerateTeltanex(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionOption)
        {
            // Build triangles
            ImageTable reader = new ImageTable();

            if (!reader.IncreaseProcess(shading))
            {
                return;
            }

            ViewSite[] triangle = new ViewSite[3] { new ViewSite(), new ViewSite(), new ViewSite() };

            while (!reader.CloseActivity)
            {
                ViewSite vertex = new ViewSite();

                // Flag 0 starts a new triangle; flag 1 keeps the previous second and third
                // vertices; any other flag keeps the first and third.
                int flag = reader.ProcessTemplate(vertex, transform, conversionOption);

                if (flag == 0)
                {
                    triangle[0] = vertex;

                    for (int i = 1; i < 3; i++)
                    {
                        reader.ProcessTemplate(triangle[i], transform, conversionOption);
                    }
                }
                else
                {
                    if (flag == 1)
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
        /// The lattice mesh for flat surfaces, using the same two-row buffer and two triangles per
        /// column gap.
        /// </summary>
        internal static void ChangeVector(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionOption)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            // Build the rows list
            ImageTable reader = new ImageTable();

            // Create rows of vertex - decode values
            if (!reader.IncreaseProcess(shading))
            {
                return;
            }

            // Two rows' worth of vertices; the earlier bound check keeps this product from
            // overflowing.
            ViewSite[] rows = new ViewSite[verticesPerRow * 2];

            for (int i = 0; i < rows.Length; i++)
            {
                rows[i] = new ViewSite();
            }

            // Read the first row
            if (!reader.ListPane(rows, 0, verticesPerRow, transform, conversionOption))
            {
                return;
            }

            int current = 0;

            while (true)
            {
                // With four vertices per row, the halves start at 0 and 4 and swap on each pass.
                int currentRow = current * verticesPerRow;
                int nextRow = (1 - current) * verticesPerRow;

                // Read the next row
                if (!reader.ListPane(rows, nextRow, verticesPerRow, transform, conversionOption))
                {
                    return;
                }

                // Build triangles
                ViewSite[] triangle = new ViewSite[3];

                // Each column gap gives two triangles that share the diagonal from current c to
                // next c-1.
                for (int column = 1; column < verticesPerRow; column++)
                {
                    triangle[0] = rows[currentRow + column];
                    triangle[1] = rows[nextRow + column - 1];
                    triangle[2] = rows[currentRow + column - 1];

                    FillTriangle(surface, alpha, triangle);

                    triangle[2] = rows[nextRow + column];

                    FillTriangle(surface, alpha, triangle);
                }

                current = 1 - current;
            }
        }

        /// <summary>
        /// The FillTriangle scan for flat surfaces. It has the same row range, edge crossings and
        /// colour stepping as the strip overloads; pixels are addressed as row * width + x in the
        /// flat array, with the byte order chosen by surface kind.
        /// </summary>
        static void FillTriangle(PdfRenderingSurface surface, int alpha, ViewSite[] vertices)
        {
            double minY = vertices[0].parentSession;
            double maxY = vertices[0].parentSession;

            for (int i = 1; i < 3; i++)
            {
                // Find the min/max y
                if (minY > vertices[i].parentSession)
                {
                    minY = vertices[i].parentSession;
                }

                if (maxY < vertices[i].parentSession)
                {
                    maxY = vertices[i].parentSession;
                }
            }

            if (minY == maxY)
            {
                return;
            }

            var firstRow = (int)Math.Floor(minY);
            var lastRow = (int)Math.Ceiling(maxY);

            if (firstRow < 0)
            {
                firstRow = 0;
            }

            var width = surface.Width;
            var height = surface.Height;

            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;

            double[] spanX = new double[3];

            double[] spanRed = new double[3];

            double[] spanGreen = new double[3];

            double[] spanBlue = new double[3];

            byte[] pixel = new byte[4];

            // Chosen below by surface kind; both kinds are written through byte offsets.
            Array bitmap = null;

            // Int surfaces get B, G, R, A so each pixel reads as 0xAARRGGBB on a little-endian
            // machine; byte surfaces get R, G, B, A.
            var intSurface = surface as PdfIntRenderingSurface;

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
                var byteSurface = surface as PdfByteRenderingSurface;

                if (byteSurface != null)
                {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;

                    bitmap = byteSurface.Bitmap;
                }
            }

            // Fill the alpha channel
            pixel[alphaIndex] = (byte)alpha;

            // Rows are clipped to the surface height; rows above zero were clipped earlier.
            if (lastRow >= height)
            {
                lastRow = height - 1;
            }

            double redStep;
            double greenStep;
            double blueStep;
            double red;
            double green;
            double blue;

            // For all valid rows
            for (int row = firstRow; row <= lastRow; row++)
            {
                int count = 0;

                // Check the edges
                for (int edge = 0; edge < 3; edge++)
                {
                    var start = vertices[edge];
                    var end = vertices[(edge + 1) % 3];

                    // The half-open rule makes exactly two edges cross each row strictly inside
                    // the triangle.
                    if (GetEdgeIntersection(row, start.addressDisposed, start.parentSession, end.addressDisposed, end.parentSession, ref spanX[count]))
                    {
                        spanRed[count] =
                            start.urlDisposed +
                            (end.urlDisposed - start.urlDisposed) * (row - start.parentSession) / (end.parentSession - start.parentSession);

                        spanGreen[count] =
                            start.categoryPosition +
                            (end.categoryPosition - start.categoryPosition) * (row - start.parentSession) / (end.parentSession - start.parentSession);

                        spanBlue[count] =
                            start.addressLength +
                            (end.addressLength - start.addressLength) * (row - start.parentSession) / (end.parentSession - start.parentSession);

                        count++;
                    }
                }

                // Only scan-fill full spans
                if (count != 2)
                {
                    continue;
                }

                int startX;
                int endX;
                int left;
                int right;

                if (spanX[0] < spanX[1])
                {
                    startX = (int)Math.Floor(spanX[0]);
                    endX = (int)Math.Ceiling(spanX[1]);

                    left = 0;
                    right = 1;
                }
                else
                {
                    startX = (int)Math.Floor(spanX[1]);
                    endX = (int)Math.Ceiling(spanX[0]);

                    left = 1;
                    right = 0;
                }

                // Clipped write range; the colour steps still use the unclipped startX and endX.
                int fromX = startX;
                int toX = endX;

                if (fromX < 0)
                {
                    fromX = 0;
                }

                if (toX > width)
                {
                    toX = width;
                }

                // Calculate color deltas per column
                redStep = (spanRed[right] - spanRed[left]) / (endX - startX);

                greenStep = (spanGreen[right] - spanGreen[left]) / (endX - startX);

                blueStep = (spanBlue[right] - spanBlue[left]) / (endX - startX);

                // Clip and inset into the slot
                red = spanRed[left] + (fromX - startX) * redStep;
                green = spanGreen[left] + (fromX - startX) * greenStep;
                blue = spanBlue[left] + (fromX - startX) * blueStep;

                // Stepping before each write puts the right crossing's colour on pixel endX - 1.
                for (int x = fromX; x < toX; x++)
                {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;

                    pixel[redIndex] = (byte)(red * 255 + 0.5);
                    pixel[greenIndex] = (byte)(green * 255 + 0.5);
                    pixel[blueIndex] = (byte)(blue * 255 + 0.5);

                    // Row-major byte offset: pixel (x, row) starts at (row * width + x) * 4 in
                    // either kind of flat array.
                    System.Buffer.BlockCopy(pixel, 0, bitmap, (row * width + x) * 4, 4);
                }
            }
        }
        #endregion
    }
}
