/*
 * Rasterizes PDF shading dictionaries into 32-bit pixel buffers. Function-based shadings are
 * sampled once per pixel. Axial and radial shadings look up a 256-entry colour palette built once
 * per call. Triangle and lattice meshes are read vertex by vertex and filled with interpolated
 * colour. Each painter has three overloads: strip surfaces whose bitmap is one array per row (int
 * or byte), and a general surface holding a single int or byte array. Int targets receive bytes in
 * blue, green, red, alpha order; byte targets receive red, green, blue, alpha.
 */
namespace Mivoza.Graphics.Win.Aurora
{
    using System;
    using MivaFen;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;
    using MivaFen.Rendering;
    using MivaFen.Rendering.RenderingSurfaces;
    using MivaFen.Rendering.Core;

    /// <summary>
    /// Every member is static and keeps nothing between calls. Each painter allocates its own
    /// palette, vertex and pixel buffers, so only the shading, surface and matrix passed in connect
    /// one call to the next.
    /// </summary>
    internal class DeploymentContext
    {
        /// <summary>
        /// Number of palette entries used by the axial and radial painters. At four bytes per entry
        /// the palette is 1024 bytes, and a projected position is scaled by 255 and clamped into
        /// 0..255 before it indexes the palette.
        /// </summary>
        internal const int dataSet = 256;

        /// <summary>
        /// Builds the device-to-shading transform for function-based shadings by combining the
        /// inverse of the given matrix with the inverse of the shading's Matrix entry. When there
        /// is no Matrix entry, the default-constructed PdfMatrix is inverted in its place. Invert
        /// is called on new PdfMatrix objects built from the arguments, not on the arguments
        /// themselves.
        /// </summary>
        private static PdfMatrix ComputeInverseMatrix(GraphicShading shading, PdfMatrix matrix)
        {
            PdfMatrix shadingMatrix = new PdfMatrix();
            // The `as` cast yields null for a missing entry or one that is not an array, so either
            // case falls back to the default matrix. The six numbers are read in order as a b c d
            // e f.
            PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (matrixArray != null)
            {
                shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
            }
            PdfMatrix result = new PdfMatrix(matrix);
            result.Invert();
            PdfMatrix inverseShading = new PdfMatrix(shadingMatrix);
            inverseShading.Invert();
            // With both inverses combined, the pixel loops reach shading coordinates, where Domain
            // is tested, with a single TransformPoint call per pixel.
            result.Multiply(inverseShading, true);
            return result;
        }

        /// <summary>
        /// Finds where scan row `row` crosses the edge from (startX, startY) to (endX, endY). On a
        /// hit it stores the x in intersectionX and returns true. Example: for the edge (0,0) to
        /// (4,8) at row 2, x = 0 + 4*2/8 = 1. At row 8 it returns false because the end with the
        /// larger y is excluded.
        /// </summary>
        private static bool IntersectEdge(int row, double startX, double startY, double endX, double endY, ref double intersectionX)
        {
            // A horizontal edge never counts as a crossing. This also keeps the interpolation
            // below from dividing by a zero height.
            if (startY == endY)
            {
                return false;
            }
            // Both orientations test the same half-open range from the smaller y up to, but not
            // including, the larger y. The result therefore does not depend on which end of the
            // edge is listed first.
            if (startY < endY)
            {
                // Only the endpoint of smaller y is inclusive, so a row passing exactly through
                // the middle vertex hits just one of the two edges that share it.
                if (row < startY || row >= endY)
                {
                    return false;
                }
            }
            else if (row < endY || row >= startY)
            {
                return false;
            }
            // Linear interpolation along the edge. intersectionX is left untouched when false is
            // returned, so callers may read it only after a true result.
            intersectionX = startX + (endX - startX) * (row - startY) / (endY - startY);
            return true;
        }

        /// <summary>
        /// Paints a function-based shading onto a strip surface of packed int pixels. Each device
        /// pixel is mapped through the combined inverse into shading space. Only points inside the
        /// Domain rectangle are evaluated with CalculateColor and converted to RGB; pixels outside
        /// keep whatever value they already had. The function runs once per painted pixel, so cost
        /// grows with the painted area.
        /// </summary>
        internal static void ReduceNetwork(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingFlags)
        {
            PdfMatrix inverse = ComputeInverseMatrix(shading, matrix);
            if (inverse == null)
            {
                return;
            }
            // The ?? fallback covers both a missing Domain and a Domain that is not an array,
            // since the cast yields null in both cases.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            // Domain must supply xmin, xmax, ymin, ymax; a missing Domain is [0 1 0 1]. With fewer
            // than four numbers nothing is painted.
            if (domain.Length < 4)
            {
                return;
            }
            // Domain is read as xmin, xmax, ymin, ymax. minY and maxY here are shading-space
            // bounds, not surface rows.
            double minX = domain.GetElementAsNumber(0);
            double maxX = domain.GetElementAsNumber(1);
            double minY = domain.GetElementAsNumber(2);
            double maxY = domain.GetElementAsNumber(3);
            int width = surface.Width;
            int height = surface.Height;
            // input, color and rgb are allocated once and reused for every pixel. rgb[3] is set to
            // alpha once, before the loops.
            double[] input = new double[2];
            double[] color;
            byte[] rgb = new byte[4];
            rgb[3] = (byte)alpha;
            int[][] bitmap = surface.Bitmap;
            // Rows and columns are used directly as device coordinates, so each pixel is sampled
            // at its integer corner rather than at its centre.
            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;
                    inverse.TransformPoint(ref x, ref y);
                    // The bounds are inclusive, so a point exactly on xmin, xmax, ymin or ymax is
                    // painted. Example: with Domain [0 1 0 1], the point (1, 0.5) passes and
                    // (1.0001, 0.5) does not.
                    if (!(x < minX) && !(x > maxX) && !(y < minY) && !(y > maxY))
                    {
                        input[0] = x;
                        input[1] = y;
                        color = shading.CalculateColor(input);
                        shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingFlags);
                        // Alpha goes into bits 24 to 31, then red, green and blue below it, giving
                        // the int 0xAARRGGBB. rgb[3] plays no part in this packing.
                        bitmap[row][column] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                    }
                }
            }
        }

        /// <summary>
        /// Function-based shading onto a strip surface of byte rows. Each pixel takes four bytes in
        /// red, green, blue, alpha order. The sampling and Domain test match the int strip
        /// overload.
        /// </summary>
        internal static void ReduceNetwork(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingFlags)
        {
            PdfMatrix inverse = ComputeInverseMatrix(shading, matrix);
            if (inverse == null)
            {
                return;
            }
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }
            double minX = domain.GetElementAsNumber(0);
            double maxX = domain.GetElementAsNumber(1);
            double minY = domain.GetElementAsNumber(2);
            double maxY = domain.GetElementAsNumber(3);
            int width = surface.Width;
            int height = surface.Height;
            double[] input = new double[2];
            double[] color;
            byte[] rgb = new byte[4];
            // Because rgb[3] holds alpha for the whole call, each four-byte copy below writes
            // colour and alpha together.
            rgb[3] = (byte)alpha;
            byte[][] bitmap = surface.Bitmap;
            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;
                    inverse.TransformPoint(ref x, ref y);
                    if (!(x < minX) && !(x > maxX) && !(y < minY) && !(y > maxY))
                    {
                        input[0] = x;
                        input[1] = y;
                        color = shading.CalculateColor(input);
                        shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingFlags);
                        // BlockCopy offsets are in bytes, so column 5 starts at byte 20 of its
                        // row.
                        Buffer.BlockCopy(rgb, 0, bitmap[row], column * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Paints an axial shading onto a strip surface of ints. Coords gives an axis from (x0, y0)
        /// to (x1, y1). Each pixel is mapped into shading space and projected onto that axis, and
        /// the resulting position selects one of 256 precomputed palette colours. Positions before
        /// the start or past the end take the end colours only when the matching Extend flag is
        /// set; otherwise the pixel is left alone.
        /// </summary>
        internal static void DisconnectComponent(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingFlags)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Nothing is painted when Coords is missing, is not an array, or holds fewer than four
            // numbers.
            if (coords == null || coords.Length < 4)
            {
                return;
            }
            double startX = coords.GetElementAsNumber(0);
            double startY = coords.GetElementAsNumber(1);
            double endX = coords.GetElementAsNumber(2);
            double endY = coords.GetElementAsNumber(3);
            double domainStart = 0;
            double domainEnd = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            // A Domain with at least two numbers sets the parameter range; only its first two
            // entries are read. A shorter Domain, or none at all, keeps the range 0..1.
            if (domain != null && domain.Length > 1)
            {
                domainStart = domain.GetElementAsNumber(0);
                domainEnd = domain.GetElementAsNumber(1);
            }
            int width = surface.Width;
            int height = surface.Height;
            double dx = endX - startX;
            double dy = endY - startY;
            // Dividing the dot product below by lengthSquared turns it into a fraction of the axis
            // length without needing a square root.
            double lengthSquared = dx * dx + dy * dy;
            // Only the given matrix is inverted here. Unlike the function-based painter, the
            // shading's own Matrix entry is not read.
            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();
            int[][] bitmap = surface.Bitmap;
            // Byte positions inside each four-byte palette entry. With blue first and alpha last,
            // a copied entry reads as the int 0xAARRGGBB on a little-endian machine. That is the
            // same value ReduceNetwork builds by shifting.
            int alphaIndex = 3;
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            double[] input = new double[1];
            double[] color;
            byte[] palette = new byte[1024];
            byte[] rgb = new byte[3];
            // Builds the palette once per call. Entry i samples the function at domainStart +
            // (domainEnd - domainStart) * i / 256. With the range 0..1, entry 0 samples 0, entry
            // 128 samples 0.5, and entry 255 samples about 0.996.
            for (int index = 0; index < dataSet; index++)
            {
                input[0] = (domainEnd - domainStart) * index / 256 + domainStart;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingFlags);
                palette[4 * index + alphaIndex] = (byte)alpha;
                palette[4 * index + redIndex] = rgb[0];
                palette[4 * index + greenIndex] = rgb[1];
                palette[4 * index + blueIndex] = rgb[2];
            }
            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;
                    inverse.TransformPoint(ref x, ref y);
                    // Projects the pixel onto the axis, scales the result to 0..255 and truncates
                    // toward zero. Example: for the axis (0,0) to (100,0), a pixel mapped to
                    // (50,10) gives 50*100/10000*255 = 127.5, so entry 127. A projection slightly
                    // below zero, such as -0.5/255, truncates to 0 and is painted even without
                    // Extend.
                    int paletteIndex = (int)(((x - startX) * dx + (y - startY) * dy) / lengthSquared * 255);
                    // Before the start of the axis, the pixel is skipped unless Extend[0] is set,
                    // in which case it takes the first palette entry.
                    if (paletteIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        paletteIndex = 0;
                    }
                    else if (paletteIndex >= dataSet)
                    {
                        // This branch is reached only for indices of 256 and above. Extend[1]
                        // decides whether the pixel takes the last entry, 255, or is skipped.
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        paletteIndex = 255;
                    }
                    // Copies one four-byte palette entry into the int row. Because the offset is
                    // in bytes, column 5 begins at byte 20, which is element 5 of the int array.
                    Buffer.BlockCopy(palette, paletteIndex * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// Axial shading onto a strip surface of byte rows. It works like the int strip overload,
        /// except that palette entries are laid out red, green, blue, alpha to match byte pixels.
        /// </summary>
        internal static void DisconnectComponent(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingFlags)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }
            double startX = coords.GetElementAsNumber(0);
            double startY = coords.GetElementAsNumber(1);
            double endX = coords.GetElementAsNumber(2);
            double endY = coords.GetElementAsNumber(3);
            double domainStart = 0;
            double domainEnd = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            // A Domain with a single element is ignored, and the default range 0..1 is kept.
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }
            int width = surface.Width;
            int height = surface.Height;
            double dx = endX - startX;
            double dy = endY - startY;
            double lengthSquared = dx * dx + dy * dy;
            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();
            // Byte order for byte surfaces: red first and alpha last, in contrast to the
            // blue-first order used for int surfaces.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;
            double[] input = new double[1];
            double[] color;
            byte[] palette = new byte[1024];
            byte[] rgb = new byte[3];
            for (int index = 0; index < dataSet; index++)
            {
                input[0] = (domainEnd - domainStart) * index / 256 + domainStart;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingFlags);
                palette[4 * index + alphaIndex] = (byte)alpha;
                palette[4 * index + redIndex] = rgb[0];
                palette[4 * index + greenIndex] = rgb[1];
                palette[4 * index + blueIndex] = rgb[2];
            }
            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;
                    inverse.TransformPoint(ref x, ref y);
                    // The Extend checks below clamp this palette index, not the colour itself.
                    // Every painted pixel therefore takes one of the 256 palette colours.
                    int paletteIndex = (int)(((x - startX) * dx + (y - startY) * dy) / lengthSquared * 255);
                    if (paletteIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        paletteIndex = 0;
                    }
                    else if (paletteIndex >= dataSet)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        paletteIndex = 255;
                    }
                    // Writes four bytes at byte offset column * 4 of the row, which is exactly one
                    // byte pixel.
                    Buffer.BlockCopy(palette, paletteIndex * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints a radial shading onto a strip surface of ints. Coords gives a start circle (x0,
        /// y0, r0) and an end circle (x1, y1, r1). For each pixel the code solves for the parameter
        /// s at which the circle interpolated between the two passes through the pixel, then looks
        /// up s scaled to 0..255 in a 256-entry palette. Pixels with no real solution, a negative
        /// interpolated radius, or s outside 0..1 without the matching Extend flag are left
        /// unpainted.
        /// </summary>
        internal static void AllocateRegistry(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingFlags)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Nothing is painted when Coords is missing, is not an array, or holds fewer than six
            // numbers.
            if (coords == null || coords.Length < 6)
            {
                return;
            }
            double startX = coords.GetElementAsNumber(0);
            double startY = coords.GetElementAsNumber(1);
            double startRadius = coords.GetElementAsNumber(2);
            double endX = coords.GetElementAsNumber(3);
            double endY = coords.GetElementAsNumber(4);
            double endRadius = coords.GetElementAsNumber(5);
            double domainStart = 0;
            double domainEnd = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                domainStart = domain.GetElementAsNumber(0);
                domainEnd = domain.GetElementAsNumber(1);
            }
            // quadA is the s-squared coefficient of |p - c(s)|^2 = r(s)^2, where the centre c(s)
            // and radius r(s) move linearly from the start circle to the end circle. It equals the
            // squared centre distance minus the squared radius difference. It does not depend on
            // the pixel, so it is computed once. Example: centres (0,0) and (10,0) with radii 0
            // and 10 give 100 - 100 = 0, which is the linear case below.
            double quadA = (startX - endX) * (startX - endX) + (startY - endY) * (startY - endY) - (startRadius - endRadius) * (startRadius - endRadius);
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();
            // Set when the end circle lies wholly inside the start circle. The centre distance is
            // truncated to an integer before the comparison. Example: centres 3.9 apart give 3,
            // and with radii 10 and 6 the test 3 < 4 holds.
            bool startContainsEnd = false;
            if (startRadius > endRadius)
            {
                if ((int)Math.Sqrt((startX - endX) * (startX - endX) + (startY - endY) * (startY - endY)) < startRadius - endRadius)
                {
                    startContainsEnd = true;
                }
            }
            // Palette byte layout for int pixels, blue first, as in the axial painter.
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;
            int[][] bitmap = surface.Bitmap;
            double[] input = new double[1];
            double[] color;
            byte[] palette = new byte[1024];
            byte[] rgb = new byte[3];
            // The palette is sampled exactly as in the axial painter: entry i corresponds to
            // domainStart plus i/256 of the range.
            for (int index = 0; index < dataSet; index++)
            {
                input[0] = (domainEnd - domainStart) * index / 256 + domainStart;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingFlags);
                palette[4 * index + alphaIndex] = (byte)alpha;
                palette[4 * index + redIndex] = rgb[0];
                palette[4 * index + greenIndex] = rgb[1];
                palette[4 * index + blueIndex] = rgb[2];
            }
            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;
                    inverse.TransformPoint(ref x, ref y);
                    // quadB and quadC complete the quadratic for this pixel. quadB = -2[(p -
                    // c0)·(c1 - c0) + r0(r1 - r0)] and quadC = |p - c0|^2 - r0^2.
                    double quadB = -2 * ((x - startX) * (endX - startX) + (y - startY) * (endY - startY) + startRadius * (endRadius - startRadius));
                    double quadC = (x - startX) * (x - startX) + (y - startY) * (y - startY) - startRadius * startRadius;
                    double position;
                    int paletteIndex;
                    // When quadA is 0 the s-squared terms cancel and the equation is linear, so s
                    // = -quadC / quadB. This path goes straight to the palette lookup.
                    if (quadA == 0)
                    {
                        position = -quadC / quadB;
                    }
                    else
                    {
                        // A negative discriminant means no interpolated circle passes through the
                        // pixel, so the pixel keeps its old value.
                        double discriminant = quadB * quadB - 4 * quadA * quadC;
                        if (discriminant < 0)
                        {
                            continue;
                        }
                        double root = Math.Sqrt(discriminant);
                        double lower, upper;
                        // Dividing by a negative 2 * quadA reverses the order of the two roots.
                        // The assignments are swapped in that case so that lower <= upper holds
                        // either way.
                        if (quadA > 0)
                        {
                            lower = (-quadB - root) / (2 * quadA);
                            upper = (-quadB + root) / (2 * quadA);
                        }
                        else
                        {
                            upper = (-quadB - root) / (2 * quadA);
                            lower = (-quadB + root) / (2 * quadA);
                        }
                        // When the end circle sits inside the start circle, the smaller root is
                        // taken if it is non-negative or Extend[0] allows positions before the
                        // start. Otherwise the larger root is used.
                        if (startContainsEnd)
                        {
                            if (lower >= 0 || shading.Extend[0])
                            {
                                position = lower;
                            }
                            else
                            {
                                position = upper;
                            }
                        }
                        else if (upper <= 1 || shading.Extend[1])
                        {
                            // In every other layout the larger root is preferred, so circles for
                            // larger s cover those for smaller s. The smaller root is used only
                            // when the larger one exceeds 1 and Extend[1] is off.
                            position = upper;
                        }
                        else
                        {
                            position = lower;
                        }
                        // The chosen root must give a non-negative radius r0 + s(r1 - r0);
                        // otherwise the pixel is skipped. Example: r0 = 5, r1 = 1 and s = 2 give 5
                        // - 8 = -3, so the pixel is skipped.
                        if (startRadius + position * (endRadius - startRadius) < 0)
                        {
                            continue;
                        }
                    }
                    // s is scaled by 255 and truncated toward zero, then clamped under the same
                    // Extend rules as in the axial painter. Example: s = 0.5 gives 127.
                    paletteIndex = (int)(position * 255);
                    if (paletteIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        paletteIndex = 0;
                    }
                    // This is a separate if rather than else-if. After a clamp to 0 the test is
                    // false, so the result matches the axial painter.
                    if (paletteIndex >= dataSet)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        paletteIndex = 255;
                    }
                    // Writes one palette entry as a single int element of the row.
                    Buffer.BlockCopy(palette, paletteIndex * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// Radial shading onto a strip surface of byte rows. It matches the int strip overload
        /// except that palette entries are in red, green, blue, alpha order.
        /// </summary>
        internal static void AllocateRegistry(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingFlags)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6)
            {
                return;
            }
            double startX = coords.GetElementAsNumber(0);
            double startY = coords.GetElementAsNumber(1);
            double startRadius = coords.GetElementAsNumber(2);
            double endX = coords.GetElementAsNumber(3);
            double endY = coords.GetElementAsNumber(4);
            double endRadius = coords.GetElementAsNumber(5);
            double domainStart = 0;
            double domainEnd = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                domainStart = domain.GetElementAsNumber(0);
                domainEnd = domain.GetElementAsNumber(1);
            }
            double quadA = (startX - endX) * (startX - endX) + (startY - endY) * (startY - endY) - (startRadius - endRadius) * (startRadius - endRadius);
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();
            bool startContainsEnd = false;
            // The same containment test as the int overloads, with both conditions joined into
            // one.
            if (startRadius > endRadius && (int)Math.Sqrt((startX - endX) * (startX - endX) + (startY - endY) * (startY - endY)) < startRadius - endRadius)
            {
                startContainsEnd = true;
            }
            // Byte order for byte surfaces, red first.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;
            double[] input = new double[1];
            double[] color;
            byte[] palette = new byte[1024];
            byte[] rgb = new byte[3];
            for (int index = 0; index < dataSet; index++)
            {
                input[0] = (domainEnd - domainStart) * index / 256 + domainStart;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingFlags);
                palette[4 * index + alphaIndex] = (byte)alpha;
                palette[4 * index + redIndex] = rgb[0];
                palette[4 * index + greenIndex] = rgb[1];
                palette[4 * index + blueIndex] = rgb[2];
            }
            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;
                    inverse.TransformPoint(ref x, ref y);
                    double quadB = -2 * ((x - startX) * (endX - startX) + (y - startY) * (endY - startY) + startRadius * (endRadius - startRadius));
                    double quadC = (x - startX) * (x - startX) + (y - startY) * (y - startY) - startRadius * startRadius;
                    double position;
                    int paletteIndex;
                    if (quadA == 0)
                    {
                        position = -quadC / quadB;
                    }
                    else
                    {
                        double discriminant = quadB * quadB - 4 * quadA * quadC;
                        if (discriminant < 0)
                        {
                            continue;
                        }
                        double root = Math.Sqrt(discriminant);
                        double lower, upper;
                        if (quadA > 0)
                        {
                            lower = (-quadB - root) / (2 * quadA);
                            upper = (-quadB + root) / (2 * quadA);
                        }
                        else
                        {
                            upper = (-quadB - root) / (2 * quadA);
                            lower = (-quadB + root) / (2 * quadA);
                        }
                        if (startContainsEnd)
                        {
                            if (lower >= 0 || shading.Extend[0])
                            {
                                position = lower;
                            }
                            else
                            {
                                position = upper;
                            }
                        }
                        else if (upper <= 1 || shading.Extend[1])
                        {
                            position = upper;
                        }
                        else
                        {
                            position = lower;
                        }
                        if (startRadius + position * (endRadius - startRadius) < 0)
                        {
                            continue;
                        }
                    }
                    // The palette index comes from the chosen s; the clamping below follows the
                    // same Extend rules as the int overload.
                    paletteIndex = (int)(position * 255);
                    if (paletteIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        paletteIndex = 0;
                    }
                    if (paletteIndex >= dataSet)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        paletteIndex = 255;
                    }
                    // Writes four bytes at byte offset column * 4, which is one pixel of the byte
                    // row.
                    Buffer.BlockCopy(palette, paletteIndex * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints a free-form triangle mesh onto a strip surface of ints. UpdateMenuItem prepares
        /// ActivitySerializer from the shading. After that, each RegisterPage call fills one vertex
        /// and returns its edge flag, until BuildTreeNode becomes true. The flag decides how the
        /// next triangle is assembled from the previous one, and each assembled triangle is filled
        /// by FillTriangle.
        /// </summary>
        internal static void LoadRegistry(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingFlags)
        {
            ActivitySerializer reader = new ActivitySerializer();
            // If the reader cannot be set up from this shading, nothing is painted.
            if (!reader.UpdateMenuItem(shading))
            {
                return;
            }
            // Three placeholder vertices ensure that the array holds no null corners. If the first
            // flag read is not 0, the first triangle is built partly from these placeholders.
            MenuItemHelper[] triangle = new MenuItemHelper[3] { new MenuItemHelper(), new MenuItemHelper(), new MenuItemHelper() };
            while (!reader.BuildTreeNode)
            {
                MenuItemHelper vertex = new MenuItemHelper();
                // RegisterPage fills the fresh vertex, using matrix and renderingFlags, and
                // returns the edge flag that is tested below.
                int flag = reader.RegisterPage(vertex, matrix, renderingFlags);
                // Flag 0 starts a new triangle. The new vertex becomes the first corner, and the
                // next two vertices are read into the existing second and third corner objects.
                // These can be reused because the previous triangle has already been filled.
                if (flag == 0)
                {
                    triangle[0] = vertex;
                    for (int index = 1; index < 3; index++)
                    {
                        reader.RegisterPage(triangle[index], matrix, renderingFlags);
                    }
                }
                else
                {
                    // Flag 1 keeps the last two corners; any other non-zero flag keeps the first
                    // and the last. Example: after triangle (A, B, C) and a new vertex D, flag 1
                    // gives (B, C, D) and flag 2 gives (A, C, D).
                    if (flag == 1)
                    {
                        triangle[0] = triangle[1];
                    }
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }
                // One fill per loop pass, whether the triangle was started fresh or extended from
                // the previous one.
                FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Triangle mesh onto a strip surface of byte rows. The vertex reading is the same as in
        /// the int strip overload; only the FillTriangle overload differs.
        /// </summary>
        internal static void LoadRegistry(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingFlags)
        {
            ActivitySerializer reader = new ActivitySerializer();
            if (!reader.UpdateMenuItem(shading))
            {
                return;
            }
            MenuItemHelper[] triangle = new MenuItemHelper[3] { new MenuItemHelper(), new MenuItemHelper(), new MenuItemHelper() };
            while (!reader.BuildTreeNode)
            {
                MenuItemHelper vertex = new MenuItemHelper();
                int flag = reader.RegisterPage(vertex, matrix, renderingFlags);
                if (flag == 0)
                {
                    triangle[0] = vertex;
                    for (int index = 1; index < 3; index++)
                    {
                        reader.RegisterPage(triangle[index], matrix, renderingFlags);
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
                // Each triangle is filled into byte rows with red, green, blue, alpha pixels.
                FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Paints a lattice-form mesh onto a strip surface of ints. VerticesPerRow gives the row
        /// length. Rows are read one at a time into a two-row buffer, and each pair of consecutive
        /// rows is cut into quads of two triangles each, which FillTriangle fills. Reading stops at
        /// the first row that cannot be read in full.
        /// </summary>
        internal static void AddOutline(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingFlags)
        {
            // A missing VerticesPerRow reads as 0, and the value is truncated to an int. Fewer
            // than two vertices per row paints nothing, since no quad can be formed.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2)
            {
                return;
            }
            ActivitySerializer reader = new ActivitySerializer();
            if (!reader.UpdateMenuItem(shading))
            {
                return;
            }
            // Holds two rows of vertices. The halves take turns as the current row and the next
            // row, so memory stays at 2 * VerticesPerRow however many rows the stream holds.
            MenuItemHelper[] vertices = new MenuItemHelper[verticesPerRow * 2];
            for (int index = 0; index < vertices.Length; index++)
            {
                vertices[index] = new MenuItemHelper();
            }
            // The first read fills the first half with the first row. If the stream holds no full
            // row, nothing is painted.
            if (!reader.DeleteOptions(vertices, 0, verticesPerRow, matrix, renderingFlags))
            {
                return;
            }
            // currentRow is 0 or 1 and names the half that holds the row already read.
            int currentRow = 0;
            while (true)
            {
                // Example with 3 vertices per row: when currentRow is 0, the current row sits at
                // 0..2 and the next row is read into 3..5. When currentRow is 1, the roles swap.
                int currentStart = currentRow * verticesPerRow;
                int nextStart = (1 - currentRow) * verticesPerRow;
                // The loop ends only here, when the next full row cannot be read.
                if (!reader.DeleteOptions(vertices, nextStart, verticesPerRow, matrix, renderingFlags))
                {
                    return;
                }
                MenuItemHelper[] triangle = new MenuItemHelper[3];
                // Each column step covers one quad between the two rows. With 3 per row and
                // currentRow 0, column 1 fills (v1, v3, v0) then (v1, v3, v4), and column 2 fills
                // (v2, v4, v1) then (v2, v4, v5). That gives 2 * (3 - 1) = 4 triangles per row
                // pair.
                for (int column = 1; column < verticesPerRow; column++)
                {
                    triangle[0] = vertices[currentStart + column];
                    triangle[1] = vertices[nextStart + column - 1];
                    triangle[2] = vertices[currentStart + column - 1];
                    FillTriangle(surface, alpha, triangle);
                    // Only the third corner changes, so the two triangles share the diagonal from
                    // the current row's column to the next row's previous column.
                    triangle[2] = vertices[nextStart + column];
                    FillTriangle(surface, alpha, triangle);
                }
                // The row just read becomes the current row, and the older half is overwritten by
                // the next read.
                currentRow = 1 - currentRow;
            }
        }

        /// <summary>
        /// Lattice mesh onto a strip surface of byte rows. The row buffering and quad splitting
        /// match the int strip overload.
        /// </summary>
        internal static void AddOutline(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingFlags)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2)
            {
                return;
            }
            ActivitySerializer reader = new ActivitySerializer();
            if (!reader.UpdateMenuItem(shading))
            {
                return;
            }
            MenuItemHelper[] vertices = new MenuItemHelper[verticesPerRow * 2];
            for (int index = 0; index < vertices.Length; index++)
            {
                vertices[index] = new MenuItemHelper();
            }
            if (!reader.DeleteOptions(vertices, 0, verticesPerRow, matrix, renderingFlags))
            {
                return;
            }
            int currentRow = 0;
            while (true)
            {
                int currentStart = currentRow * verticesPerRow;
                int nextStart = (1 - currentRow) * verticesPerRow;
                if (!reader.DeleteOptions(vertices, nextStart, verticesPerRow, matrix, renderingFlags))
                {
                    return;
                }
                MenuItemHelper[] triangle = new MenuItemHelper[3];
                for (int column = 1; column < verticesPerRow; column++)
                {
                    triangle[0] = vertices[currentStart + column];
                    triangle[1] = vertices[nextStart + column - 1];
                    triangle[2] = vertices[currentStart + column - 1];
                    FillTriangle(surface, alpha, triangle);
                    triangle[2] = vertices[nextStart + column];
                    FillTriangle(surface, alpha, triangle);
                }
                // Swapping halves after each row pair keeps the most recent row as the top of the
                // next strip of quads.
                currentRow = 1 - currentRow;
            }
        }

        /// <summary>
        /// Scan-converts one triangle onto a strip surface of ints, interpolating colour across it.
        /// For each row in the triangle's vertical extent, it finds the edge crossings with
        /// IntersectEdge and interpolates vertex colours along those edges. It then steps the
        /// colour linearly across the span between the two crossings. Vertex colours are read as
        /// values in 0..1 and scaled to bytes; alpha is the same for every pixel.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, MenuItemHelper[] triangle)
        {
            // The vertical extent comes from keywordsList, which serves as each vertex's y.
            // dataSet serves as x, and lineList, valuesHandle and previousQuery serve as red,
            // green and blue.
            double minY = triangle[0].keywordsList;
            double maxY = triangle[0].keywordsList;
            for (int index = 1; index < 3; index++)
            {
                if (minY > triangle[index].keywordsList)
                {
                    minY = triangle[index].keywordsList;
                }
                if (maxY < triangle[index].keywordsList)
                {
                    maxY = triangle[index].keywordsList;
                }
            }
            // A triangle whose three vertices share one y covers no row and is skipped.
            if (minY == maxY)
            {
                return;
            }
            // Rows run from floor(minY) to ceil(maxY), clamped to the surface; a row with no
            // crossing paints nothing. Example: y from 2.3 to 7.6 gives rows 2 through 8.
            int firstRow = (int)Math.Floor(minY);
            int lastRow = (int)Math.Ceiling(maxY);
            if (firstRow < 0)
            {
                firstRow = 0;
            }
            int width = surface.Width;
            int height = surface.Height;
            // pixel is reused for every write; only its three colour bytes change inside the loop.
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];
            // Int pixel layout, blue first, matching the palette order used by the axial and
            // radial painters.
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;
            int[][] bitmap = surface.Bitmap;
            pixel[alphaIndex] = (byte)alpha;
            // Clamping to height - 1 keeps the row index inside the bitmap. firstRow was already
            // clamped to 0 above.
            if (lastRow >= height)
            {
                lastRow = height - 1;
            }
            for (int row = firstRow; row <= lastRow; row++)
            {
                int count = 0;
                // Edges are taken in vertex order: 0 to 1, 1 to 2, then 2 to 0. count advances
                // only on a hit, so the crossings fill slots 0 and 1 first.
                for (int index = 0; index < 3; index++)
                {
                    MenuItemHelper start = triangle[index];
                    MenuItemHelper end = triangle[(index + 1) % 3];
                    if (IntersectEdge(row, start.dataSet, start.keywordsList, end.dataSet, end.keywordsList, ref edgeX[count]))
                    {
                        // The colour at a crossing uses the same fraction of the edge as its x.
                        // The denominator cannot be zero here, because IntersectEdge returns false
                        // for horizontal edges. Example: red 0 at y 0 and red 1 at y 8 give red
                        // 0.25 at row 2.
                        edgeRed[count] = start.lineList + (end.lineList - start.lineList) * (row - start.keywordsList) / (end.keywordsList - start.keywordsList);
                        edgeGreen[count] = start.valuesHandle + (end.valuesHandle - start.valuesHandle) * (row - start.keywordsList) / (end.keywordsList - start.keywordsList);
                        edgeBlue[count] = start.previousQuery + (end.previousQuery - start.previousQuery) * (row - start.keywordsList) / (end.keywordsList - start.keywordsList);
                        count++;
                    }
                }
                // Only rows with exactly two crossings are filled. A row through a vertex is
                // counted once, as each edge leaves out its end of larger y.
                if (count == 2)
                {
                    int left, right;
                    int leftEdge, rightEdge;
                    // Orders the two crossings so the span runs left to right, and records which
                    // slot holds each end's colour. left is rounded down and right is rounded up,
                    // widening the span to whole pixels.
                    if (edgeX[0] < edgeX[1])
                    {
                        left = (int)Math.Floor(edgeX[0]);
                        right = (int)Math.Ceiling(edgeX[1]);
                        leftEdge = 0;
                        rightEdge = 1;
                    }
                    else
                    {
                        left = (int)Math.Floor(edgeX[1]);
                        right = (int)Math.Ceiling(edgeX[0]);
                        leftEdge = 1;
                        rightEdge = 0;
                    }
                    // The span is clamped to the surface columns, and endColumn is exclusive.
                    int startColumn = left;
                    int endColumn = right;
                    if (startColumn < 0)
                    {
                        startColumn = 0;
                    }
                    if (endColumn > width)
                    {
                        endColumn = width;
                    }
                    // The colour steps use the unclamped width right - left, and the start colour
                    // is advanced past any columns clipped on the left. Clipping therefore does
                    // not shift the gradient. Example: with left = -4, right = 6 and red going
                    // from 0 to 1, the step is 0.1 and red at column 0 starts from 0.4.
                    double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
                    double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
                    double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);
                    double red = edgeRed[leftEdge] + (startColumn - left) * redStep;
                    double green = edgeGreen[leftEdge] + (startColumn - left) * greenStep;
                    double blue = edgeBlue[leftEdge] + (startColumn - left) * blueStep;
                    for (int column = startColumn; column < endColumn; column++)
                    {
                        // Each channel moves by one step before the write, so in the example above
                        // column 0 is written with red 0.5.
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;
                        // A component in 0..1 becomes a byte by multiplying by 255 and adding 0.5
                        // before truncation. Example: 0.5 gives 128.
                        pixel[redIndex] = (byte)(red * 255 + 0.5);
                        pixel[greenIndex] = (byte)(green * 255 + 0.5);
                        pixel[blueIndex] = (byte)(blue * 255 + 0.5);
                        // The four bytes at byte offset column * 4 form one int element of the
                        // row.
                        Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Scan-converts one triangle onto a strip surface of byte rows. It follows the int strip
        /// overload step for step, but writes pixels in red, green, blue, alpha order.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, MenuItemHelper[] triangle)
        {
            double minY = triangle[0].keywordsList;
            double maxY = triangle[0].keywordsList;
            for (int index = 1; index < 3; index++)
            {
                if (minY > triangle[index].keywordsList)
                {
                    minY = triangle[index].keywordsList;
                }
                if (maxY < triangle[index].keywordsList)
                {
                    maxY = triangle[index].keywordsList;
                }
            }
            // A triangle with no vertical extent paints nothing.
            if (minY == maxY)
            {
                return;
            }
            int firstRow = (int)Math.Floor(minY);
            int lastRow = (int)Math.Ceiling(maxY);
            if (firstRow < 0)
            {
                firstRow = 0;
            }
            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];
            // Byte pixel layout, red first.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;
            pixel[alphaIndex] = (byte)alpha;
            // Keeps the last row inside the surface; the first row was clamped to 0 above.
            if (lastRow >= height)
            {
                lastRow = height - 1;
            }
            for (int row = firstRow; row <= lastRow; row++)
            {
                int count = 0;
                for (int index = 0; index < 3; index++)
                {
                    MenuItemHelper start = triangle[index];
                    MenuItemHelper end = triangle[(index + 1) % 3];
                    // Collects the edge crossings for this row in vertex order, storing them in
                    // slots 0 and 1 first.
                    if (IntersectEdge(row, start.dataSet, start.keywordsList, end.dataSet, end.keywordsList, ref edgeX[count]))
                    {
                        edgeRed[count] = start.lineList + (end.lineList - start.lineList) * (row - start.keywordsList) / (end.keywordsList - start.keywordsList);
                        edgeGreen[count] = start.valuesHandle + (end.valuesHandle - start.valuesHandle) * (row - start.keywordsList) / (end.keywordsList - start.keywordsList);
                        edgeBlue[count] = start.previousQuery + (end.previousQuery - start.previousQuery) * (row - start.keywordsList) / (end.keywordsList - start.keywordsList);
                        count++;
                    }
                }
                // The same two-crossing rule as the int overload applies here.
                if (count == 2)
                {
                    int left, right;
                    int leftEdge, rightEdge;
                    if (edgeX[0] < edgeX[1])
                    {
                        left = (int)Math.Floor(edgeX[0]);
                        right = (int)Math.Ceiling(edgeX[1]);
                        leftEdge = 0;
                        rightEdge = 1;
                    }
                    else
                    {
                        left = (int)Math.Floor(edgeX[1]);
                        right = (int)Math.Ceiling(edgeX[0]);
                        leftEdge = 1;
                        rightEdge = 0;
                    }
                    int startColumn = left;
                    int endColumn = right;
                    if (startColumn < 0)
                    {
                        startColumn = 0;
                    }
                    if (endColumn > width)
                    {
                        endColumn = width;
                    }
                    // The steps use the unclamped span width, so a span clipped at column 0 keeps
                    // its gradient.
                    double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
                    double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
                    double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);
                    double red = edgeRed[leftEdge] + (startColumn - left) * redStep;
                    double green = edgeGreen[leftEdge] + (startColumn - left) * greenStep;
                    double blue = edgeBlue[leftEdge] + (startColumn - left) * blueStep;
                    for (int column = startColumn; column < endColumn; column++)
                    {
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;
                        pixel[redIndex] = (byte)(red * 255 + 0.5);
                        pixel[greenIndex] = (byte)(green * 255 + 0.5);
                        pixel[blueIndex] = (byte)(blue * 255 + 0.5);
                        // The byte offset column * 4 addresses the four bytes of one pixel in the
                        // row.
                        Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Paints a function-based shading onto a surface that holds the whole image in one
        /// row-major array. An int surface receives packed 0xAARRGGBB values and a byte surface
        /// four bytes per pixel. A surface of any other type is left untouched. The per-pixel
        /// sampling and the inclusive Domain test match the strip overloads.
        /// </summary>
        internal static void ReduceNetwork(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingFlags)
        {
            PdfMatrix inverse = ComputeInverseMatrix(shading, matrix);
            if (inverse == null)
            {
                return;
            }
            // As in the strip overloads, a missing Domain or one that is not an array becomes [0 1
            // 0 1].
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }
            double minX = domain.GetElementAsNumber(0);
            double maxX = domain.GetElementAsNumber(1);
            double minY = domain.GetElementAsNumber(2);
            double maxY = domain.GetElementAsNumber(3);
            int width = surface.Width;
            int height = surface.Height;
            double[] input = new double[2];
            double[] color;
            byte[] rgb = new byte[4];
            rgb[3] = (byte)alpha;
            // The int case is tried first and returns when it is done, so a surface is painted at
            // most once.
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                int[] bitmap = intSurface.Bitmap;
                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double x = column;
                        double y = row;
                        inverse.TransformPoint(ref x, ref y);
                        if (!(x < minX) && !(x > maxX) && !(y < minY) && !(y > maxY))
                        {
                            input[0] = x;
                            input[1] = y;
                            color = shading.CalculateColor(input);
                            shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingFlags);
                            // Pixels are stored row after row, so (row, column) is element row *
                            // width + column. Example: width 100, row 2, column 5 is element 205.
                            bitmap[row * width + column] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                        }
                    }
                }
                return;
            }
            // Reached only when the surface is not an int surface.
            PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
            if (byteSurface != null)
            {
                byte[] bitmap = byteSurface.Bitmap;
                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double x = column;
                        double y = row;
                        inverse.TransformPoint(ref x, ref y);
                        if (!(x < minX) && !(x > maxX) && !(y < minY) && !(y > maxY))
                        {
                            input[0] = x;
                            input[1] = y;
                            color = shading.CalculateColor(input);
                            shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingFlags);
                            // The byte offset is four times the pixel index. Example: row 2,
                            // column 5 of a 100-wide surface starts at byte 820.
                            Buffer.BlockCopy(rgb, 0, bitmap, (row * width + column) * 4, 4);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Axial shading onto a single-array int or byte surface. The surface type decides both the
        /// target array and the byte order of palette entries. If the surface is neither type,
        /// bitmap stays null and nothing is painted. The projection, palette and Extend handling
        /// match the strip overloads.
        /// </summary>
        internal static void DisconnectComponent(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingFlags)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }
            double startX = coords.GetElementAsNumber(0);
            double startY = coords.GetElementAsNumber(1);
            double endX = coords.GetElementAsNumber(2);
            double endY = coords.GetElementAsNumber(3);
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
            int width = surface.Width;
            int height = surface.Height;
            double dx = endX - startX;
            double dy = endY - startY;
            double lengthSquared = dx * dx + dy * dy;
            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();
            // Declared as Array so that one BlockCopy call can serve both int[] and byte[]
            // targets, since BlockCopy addresses both in bytes.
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
            // A surface that is neither int nor byte skips the palette build and the pixel loops
            // entirely.
            if (bitmap != null)
            {
                double[] input = new double[1];
                double[] color;
                byte[] palette = new byte[1024];
                byte[] rgb = new byte[3];
                for (int index = 0; index < dataSet; index++)
                {
                    input[0] = (domainEnd - domainStart) * index / 256 + domainStart;
                    color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingFlags);
                    palette[4 * index + alphaIndex] = (byte)alpha;
                    palette[4 * index + redIndex] = rgb[0];
                    palette[4 * index + greenIndex] = rgb[1];
                    palette[4 * index + blueIndex] = rgb[2];
                }
                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double x = column;
                        double y = row;
                        inverse.TransformPoint(ref x, ref y);
                        // Projects the pixel onto the axis and scales the position to a palette
                        // index, truncating toward zero.
                        int paletteIndex = (int)(((x - startX) * dx + (y - startY) * dy) / lengthSquared * 255);
                        if (paletteIndex < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            paletteIndex = 0;
                        }
                        else if (paletteIndex >= dataSet)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            paletteIndex = 255;
                        }
                        // (row * width + column) * 4 is a byte offset that works for both array
                        // types: four bytes are one int element or one byte pixel.
                        Buffer.BlockCopy(palette, paletteIndex * 4, bitmap, (row * width + column) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Radial shading onto a single-array int or byte surface. The surface type chooses the
        /// array and the palette byte order; any other type paints nothing. Root selection, the
        /// negative-radius skip and the Extend clamps match the strip overloads.
        /// </summary>
        internal static void AllocateRegistry(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingFlags)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6)
            {
                return;
            }
            double startX = coords.GetElementAsNumber(0);
            double startY = coords.GetElementAsNumber(1);
            double startRadius = coords.GetElementAsNumber(2);
            double endX = coords.GetElementAsNumber(3);
            double endY = coords.GetElementAsNumber(4);
            double endRadius = coords.GetElementAsNumber(5);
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
            // The s-squared coefficient, computed once for the whole surface because it depends
            // only on the two circles.
            double quadA = (startX - endX) * (startX - endX) + (startY - endY) * (startY - endY) - (startRadius - endRadius) * (startRadius - endRadius);
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();
            // Set when the end circle lies wholly inside the start circle, using a truncated
            // centre distance; it steers the root choice below.
            bool startContainsEnd = false;
            if (startRadius > endRadius)
            {
                if ((int)Math.Sqrt((startX - endX) * (startX - endX) + (startY - endY) * (startY - endY)) < startRadius - endRadius)
                {
                    startContainsEnd = true;
                }
            }
            // As in the axial painter, bitmap stays null for an unknown surface type, and the
            // guard below then skips all painting.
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
            if (bitmap != null)
            {
                double[] input = new double[1];
                double[] color;
                byte[] palette = new byte[1024];
                byte[] rgb = new byte[3];
                for (int index = 0; index < dataSet; index++)
                {
                    input[0] = (domainEnd - domainStart) * index / 256 + domainStart;
                    color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingFlags);
                    palette[4 * index + alphaIndex] = (byte)alpha;
                    palette[4 * index + redIndex] = rgb[0];
                    palette[4 * index + greenIndex] = rgb[1];
                    palette[4 * index + blueIndex] = rgb[2];
                }
                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double x = column;
                        double y = row;
                        inverse.TransformPoint(ref x, ref y);
                        double quadB = -2 * ((x - startX) * (endX - startX) + (y - startY) * (endY - startY) + startRadius * (endRadius - startRadius));
                        double quadC = (x - startX) * (x - startX) + (y - startY) * (y - startY) - startRadius * startRadius;
                        double position;
                        int paletteIndex;
                        // A zero coefficient leaves a linear equation with the single solution s =
                        // -quadC / quadB.
                        if (quadA == 0)
                        {
                            position = -quadC / quadB;
                        }
                        else
                        {
                            double discriminant = quadB * quadB - 4 * quadA * quadC;
                            if (discriminant < 0)
                            {
                                continue;
                            }
                            double root = Math.Sqrt(discriminant);
                            double lower, upper;
                            if (quadA > 0)
                            {
                                lower = (-quadB - root) / (2 * quadA);
                                upper = (-quadB + root) / (2 * quadA);
                            }
                            else
                            {
                                upper = (-quadB - root) / (2 * quadA);
                                lower = (-quadB + root) / (2 * quadA);
                            }
                            // Root choice follows the same containment and Extend rules as the
                            // strip overloads.
                            if (startContainsEnd)
                            {
                                if (lower >= 0 || shading.Extend[0])
                                {
                                    position = lower;
                                }
                                else
                                {
                                    position = upper;
                                }
                            }
                            else if (upper <= 1 || shading.Extend[1])
                            {
                                position = upper;
                            }
                            else
                            {
                                position = lower;
                            }
                            // The pixel is skipped when the chosen root gives a negative
                            // interpolated radius.
                            if (startRadius + position * (endRadius - startRadius) < 0)
                            {
                                continue;
                            }
                        }
                        paletteIndex = (int)(position * 255);
                        if (paletteIndex < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            paletteIndex = 0;
                        }
                        if (paletteIndex >= dataSet)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            paletteIndex = 255;
                        }
                        // The byte offset is the row-major pixel index times four, valid for both
                        // int and byte arrays.
                        Buffer.BlockCopy(palette, paletteIndex * 4, bitmap, (row * width + column) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Free-form triangle mesh onto a single-array surface. The vertex reading and edge-flag
        /// assembly match the strip overloads; the general FillTriangle picks the array by surface
        /// type.
        /// </summary>
        internal static void LoadRegistry(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingFlags)
        {
            ActivitySerializer reader = new ActivitySerializer();
            if (!reader.UpdateMenuItem(shading))
            {
                return;
            }
            MenuItemHelper[] triangle = new MenuItemHelper[3] { new MenuItemHelper(), new MenuItemHelper(), new MenuItemHelper() };
            while (!reader.BuildTreeNode)
            {
                MenuItemHelper vertex = new MenuItemHelper();
                int flag = reader.RegisterPage(vertex, matrix, renderingFlags);
                if (flag == 0)
                {
                    triangle[0] = vertex;
                    for (int index = 1; index < 3; index++)
                    {
                        reader.RegisterPage(triangle[index], matrix, renderingFlags);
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
                // One fill per loop pass, for both fresh and extended triangles.
                FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Lattice mesh onto a single-array surface. The two-row buffer, quad splitting and
        /// stopping rule match the strip overloads.
        /// </summary>
        internal static void AddOutline(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingFlags)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2)
            {
                return;
            }
            ActivitySerializer reader = new ActivitySerializer();
            if (!reader.UpdateMenuItem(shading))
            {
                return;
            }
            MenuItemHelper[] vertices = new MenuItemHelper[verticesPerRow * 2];
            for (int index = 0; index < vertices.Length; index++)
            {
                vertices[index] = new MenuItemHelper();
            }
            // Nothing is painted when the first row cannot be read in full.
            if (!reader.DeleteOptions(vertices, 0, verticesPerRow, matrix, renderingFlags))
            {
                return;
            }
            int currentRow = 0;
            while (true)
            {
                int currentStart = currentRow * verticesPerRow;
                int nextStart = (1 - currentRow) * verticesPerRow;
                if (!reader.DeleteOptions(vertices, nextStart, verticesPerRow, matrix, renderingFlags))
                {
                    return;
                }
                MenuItemHelper[] triangle = new MenuItemHelper[3];
                for (int column = 1; column < verticesPerRow; column++)
                {
                    triangle[0] = vertices[currentStart + column];
                    triangle[1] = vertices[nextStart + column - 1];
                    triangle[2] = vertices[currentStart + column - 1];
                    FillTriangle(surface, alpha, triangle);
                    triangle[2] = vertices[nextStart + column];
                    FillTriangle(surface, alpha, triangle);
                }
                // The row just read becomes the current row for the next strip of quads.
                currentRow = 1 - currentRow;
            }
        }

        /// <summary>
        /// Scan-converts one triangle onto a single row-major array. The surface type chooses the
        /// array and the byte order; the edge crossing and colour stepping match the strip
        /// overloads.
        /// </summary>
        private static void FillTriangle(PdfRenderingSurface surface, int alpha, MenuItemHelper[] triangle)
        {
            double minY = triangle[0].keywordsList;
            double maxY = triangle[0].keywordsList;
            for (int index = 1; index < 3; index++)
            {
                if (minY > triangle[index].keywordsList)
                {
                    minY = triangle[index].keywordsList;
                }
                if (maxY < triangle[index].keywordsList)
                {
                    maxY = triangle[index].keywordsList;
                }
            }
            if (minY == maxY)
            {
                return;
            }
            int firstRow = (int)Math.Floor(minY);
            int lastRow = (int)Math.Ceiling(maxY);
            if (firstRow < 0)
            {
                firstRow = 0;
            }
            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];
            // As in the other general painters, Array lets one BlockCopy call write into either an
            // int[] or a byte[] bitmap.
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
            // Alpha is written into whichever byte the surface type assigned to it, before any row
            // is scanned.
            pixel[alphaIndex] = (byte)alpha;
            if (lastRow >= height)
            {
                lastRow = height - 1;
            }
            for (int row = firstRow; row <= lastRow; row++)
            {
                int count = 0;
                for (int index = 0; index < 3; index++)
                {
                    MenuItemHelper start = triangle[index];
                    MenuItemHelper end = triangle[(index + 1) % 3];
                    if (IntersectEdge(row, start.dataSet, start.keywordsList, end.dataSet, end.keywordsList, ref edgeX[count]))
                    {
                        edgeRed[count] = start.lineList + (end.lineList - start.lineList) * (row - start.keywordsList) / (end.keywordsList - start.keywordsList);
                        edgeGreen[count] = start.valuesHandle + (end.valuesHandle - start.valuesHandle) * (row - start.keywordsList) / (end.keywordsList - start.keywordsList);
                        edgeBlue[count] = start.previousQuery + (end.previousQuery - start.previousQuery) * (row - start.keywordsList) / (end.keywordsList - start.keywordsList);
                        count++;
                    }
                }
                // Only rows with exactly two crossings are filled, as in the strip overloads.
                if (count == 2)
                {
                    int left, right;
                    int leftEdge, rightEdge;
                    if (edgeX[0] < edgeX[1])
                    {
                        left = (int)Math.Floor(edgeX[0]);
                        right = (int)Math.Ceiling(edgeX[1]);
                        leftEdge = 0;
                        rightEdge = 1;
                    }
                    else
                    {
                        left = (int)Math.Floor(edgeX[1]);
                        right = (int)Math.Ceiling(edgeX[0]);
                        leftEdge = 1;
                        rightEdge = 0;
                    }
                    int startColumn = left;
                    int endColumn = right;
                    if (startColumn < 0)
                    {
                        startColumn = 0;
                    }
                    if (endColumn > width)
                    {
                        endColumn = width;
                    }
                    // The steps use the unclamped span width, so clipping at the left edge keeps
                    // the gradient in place.
                    double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
                    double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
                    double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);
                    double red = edgeRed[leftEdge] + (startColumn - left) * redStep;
                    double green = edgeGreen[leftEdge] + (startColumn - left) * greenStep;
                    double blue = edgeBlue[leftEdge] + (startColumn - left) * blueStep;
                    for (int column = startColumn; column < endColumn; column++)
                    {
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;
                        pixel[redIndex] = (byte)(red * 255 + 0.5);
                        pixel[greenIndex] = (byte)(green * 255 + 0.5);
                        pixel[blueIndex] = (byte)(blue * 255 + 0.5);
                        // Row-major byte offset: (row * width + column) * 4 addresses one pixel in
                        // either array type.
                        Buffer.BlockCopy(pixel, 0, bitmap, (row * width + column) * 4, 4);
                    }
                }
            }
        }
    }
}
