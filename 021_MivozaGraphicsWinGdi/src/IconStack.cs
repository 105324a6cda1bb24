/*
 * Rasterizes shadings into pixel buffers in three ways: function-based shadings are sampled pixel
 * by pixel inside their Domain rectangle, axial and radial shadings pick colors from a 256-entry
 * lookup table, and free-form and lattice triangle meshes are scan-converted with colors
 * interpolated across each triangle. Every public entry point comes in three overloads: strip
 * surfaces with int rows, strip surfaces with byte rows, and a flat surface whose Bitmap is one
 * int[] or byte[]. The function, axial and radial fills invert the given matrix and map each pixel
 * back into shading space. The mesh fills read vertices through a PackageDictionary once
 * DisableIcon accepts the shading, and pass each triangle to FillTriangle, which calls
 * IntersectEdge for every scanline. Int targets receive bytes in B, G, R, A order and byte targets
 * in R, G, B, A order, always with the caller's alpha.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Win.Gdi
{
    /// <summary>
    /// Only static rasterizers live here, with no instance state. Each call works from its
    /// arguments and the shading's dictionary, and the overloads of one method differ only in how
    /// they lay pixels out in the target.
    /// </summary>
    internal class IconStack
    {
        /// <summary>
        /// The number of entries in the axial and radial color tables. Each table is 4 * 256 = 1024
        /// bytes, and a computed index at or above this value counts as past the end of the axis.
        /// </summary>
        internal const int userDataCount = 256;




        /// <summary>
        /// Builds the mapping from device pixels to shading space for function-based fills. It
        /// inverts both the drawing transform and the shading's Matrix entry, or the
        /// default-constructed matrix when that entry is absent, and multiplies the two inverses.
        /// FindDomain feeds each pixel through the result with TransformPoint, so the point comes
        /// out in the space that Domain is written in.
        /// </summary>
        static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix transform)
        {
            PdfMatrix matrix = new PdfMatrix();
            // A Matrix value that is not an array fails the 'as' cast and leaves the default
            // matrix in place. When the value is an array, elements 0 to 5 are read as the six
            // matrix numbers.
            PdfCosArray opt = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (opt != null)
            {
                matrix = new PdfMatrix(
                    opt.GetElementAsNumber(0),
                    opt.GetElementAsNumber(1),
                    opt.GetElementAsNumber(2),
                    opt.GetElementAsNumber(3),
                    opt.GetElementAsNumber(4),
                    opt.GetElementAsNumber(5));
            }
            // Inversion is done on new PdfMatrix objects built from the arguments, not on the
            // transform argument itself.
            PdfMatrix dstMatrix = new PdfMatrix(transform);
            dstMatrix.Invert();
            PdfMatrix shMatrix = new PdfMatrix(matrix);
            shMatrix.Invert();
            dstMatrix.Multiply(shMatrix, true);
            return dstMatrix;
        }

        /// <summary>
        /// Finds where the horizontal line at scanY crosses the edge from start to end, writing the
        /// crossing into intersectX only when it returns true. The lower end row counts as inside
        /// and the upper one does not, so a scanline through a shared vertex meets only one of the
        /// edges that touch it.
        /// </summary>
        static bool IntersectEdge(int scanY, double startX, double startY, double endX, double endY, ref double intersectX)
        {
            // A horizontal edge cannot cross a scanline at a single point. Rejecting it here also
            // keeps endY - startY from being zero in the division below.
            if (startY == endY)
                return false;

            // Both branches test the same half-open span [lower y, upper y), whichever way the
            // edge runs, so swapping start and end gives the same answer.
            if (startY < endY)
            {
                if (scanY < startY || scanY >= endY)
                    return false;
            }
            else
            {
                if (scanY < endY || scanY >= startY)
                    return false;
            }

            // Linear interpolation along the edge. For example, start (0,0), end (10,4) and scanY
            // 2 give 0 + 10 * 2 / 4 = 5. The range check above keeps the fraction in [0, 1), so
            // the crossing lies between the x values of the two endpoints.
            intersectX = startX + (endX - startX) * (scanY - startY) / (endY - startY);
            return true;
        }





        /// <summary>
        /// Fills the pixels of an int-row strip whose back-mapped position falls inside the
        /// shading's Domain rectangle. Pixels outside it are not written, so whatever they held
        /// before stays. Every pixel inside costs one CalculateColor call and one ConvertToRgb
        /// call.
        /// </summary>
        internal static void FindDomain(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            // The mapping is computed once per call and reused for every pixel of the strip.
            PdfMatrix previous_transform = GetInverseShadingMatrix(shading, matrix);
            if (previous_transform == null)
                return;

            // Domain is read as [xmin xmax ymin ymax]. A missing entry, or one that is not an
            // array, falls back to the unit square. An array with fewer than four numbers ends the
            // fill without drawing anything.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
                return;

            double min_x = domain.GetElementAsNumber(0);
            double max_x = domain.GetElementAsNumber(1);
            double min_y = domain.GetElementAsNumber(2);
            double max_y = domain.GetElementAsNumber(3);

            int stripWidth = surface.Width;
            int stripHeight = surface.Height;
            // These buffers are allocated once and reused for every pixel. The coordinates array
            // carries the two-input point passed to CalculateColor.
            double[] coordinates = new double[2];
            double[] color;
            byte[] pixel = new byte[4];
            pixel[3] = (byte)alpha;
            int[][] scan = surface.Bitmap;
            for (int y = 0; y < stripHeight; y++)
            {
                for(int x = 0; x < stripWidth; x++)
                {
                    // Integer pixel indices are used directly as device coordinates, so each pixel
                    // is sampled at its top-left corner rather than its centre.
                    double orig_x = x;
                    double orig_y = y;
                    previous_transform.TransformPoint(ref orig_x, ref orig_y);
                    // The bounds are inclusive, so a point exactly on xmax or ymax is still
                    // painted.
                    if (orig_x < min_x || orig_x > max_x || orig_y < min_y || orig_y > max_y)
                        continue;
                    coordinates[0] = orig_x;
                    coordinates[1] = orig_y;
                    color = shading.CalculateColor(coordinates);
                    shading.ColorSpace.ConvertToRgb(color, 0, pixel, 0, colorOptions);
                    // Packs one int with alpha in bits 24 to 31 and red, green and blue below it.
                    // For example, alpha 255 with RGB (16, 32, 64) gives 0xFF102040. That value is
                    // negative as an int but carries the intended bit pattern.
                    scan[y][x] = (alpha << 24) + (pixel[0] << 16) + (pixel[1] << 8) + pixel[2];
                }
            }
        }

        /// <summary>
        /// Byte-row version of FindDomain, with the same mapping and domain test. Each pixel is
        /// stored as four consecutive bytes R, G, B, A at offset x * 4 in its row.
        /// </summary>
        internal static void FindDomain(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfMatrix previous_transform = GetInverseShadingMatrix(shading, matrix);
            if (previous_transform == null)
                return;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
                return;

            double min_x = domain.GetElementAsNumber(0);
            double max_x = domain.GetElementAsNumber(1);
            double min_y = domain.GetElementAsNumber(2);
            double max_y = domain.GetElementAsNumber(3);

            int stripWidth = surface.Width;
            int stripHeight = surface.Height;
            double[] coordinates = new double[2];
            double[] color;
            byte[] pixel = new byte[4];
            // Alpha is set only once, here, in the fourth byte of the buffer. The four-byte copy
            // below carries it along with the three color bytes.
            pixel[3] = (byte)alpha;
            byte[][] scan = surface.Bitmap;
            for (int y = 0; y < stripHeight; y++)
            {
                for (int x = 0; x < stripWidth; x++)
                {
                    double orig_x = x;
                    double orig_y = y;
                    previous_transform.TransformPoint(ref orig_x, ref orig_y);
                    if (orig_x < min_x || orig_x > max_x || orig_y < min_y || orig_y > max_y)
                        continue;
                    coordinates[0] = orig_x;
                    coordinates[1] = orig_y;
                    color = shading.CalculateColor(coordinates);
                    shading.ColorSpace.ConvertToRgb(color, 0, pixel, 0, colorOptions);
                    // Buffer.BlockCopy offsets count bytes, so x * 4 points at the x-th pixel of a
                    // row that stores four bytes per pixel.
                    System.Buffer.BlockCopy(pixel, 0, scan[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints an axial shading between the two points given in Coords as [x0 y0 x1 y1]. Colors
        /// are first computed into a 256-entry table. Each pixel is then projected onto the axis,
        /// and the projection selects a table entry. Extend decides whether pixels before the start
        /// or past the end take the end colors or are left untouched. A Coords array with fewer
        /// than four numbers aborts without drawing.
        /// </summary>
        internal static void GenerateAssistant(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
                return;
            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);
            // Without a Domain array of at least two numbers, the parameter runs over [0, 1]. Only
            // the first two elements of Domain are read.
            double min_t = 0, max_t = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                min_t = domain.GetElementAsNumber(0);
                max_t = domain.GetElementAsNumber(1);
            }
            int stripWidth = surface.Width;
            int stripHeight = surface.Height;
            double dx = x1 - x0;
            double dy = y1 - y0;
            // The squared length of the axis. Dividing by it normalises the projection so that the
            // start point maps to 0 and the end point to 255.
            double dd = dx * dx + dy * dy;

            // Only the drawing transform is inverted here, unlike FindDomain. The shading's Matrix
            // entry plays no part, and Coords are compared directly with the back-mapped pixel.
            PdfMatrix tmpMatrix = new PdfMatrix(matrix);
            tmpMatrix.Invert();
            int[][] scan = surface.Bitmap;
            // Byte positions inside each 4-byte table entry, in B, G, R, A memory order. With
            // little-endian int storage this matches FindDomain's packing: copying four bytes into
            // one int puts alpha in the high byte and red in bits 16 to 23.
            int index_A = 3;
            int index_R = 2;
            int index_G = 1;
            int index_B = 0;
            double[] t_array = new double[1];
            double[] color;
            byte[] shadingColors = new byte[1024];
            byte[] pixel = new byte[3];
            // Fills the table. Entry c samples the shading function at t = min_t + (max_t - min_t)
            // * c / 256. With Domain [0 1], entry 0 samples t = 0, entry 128 samples 0.5, and
            // entry 255 samples 255/256, about 0.996.
            for (int c = 0; c < userDataCount; c++)
            {
                t_array[0] = (max_t - min_t) * c / 256.0 + min_t;
                color = shading.CalculateColor(t_array);
                shading.ColorSpace.ConvertToRgb(color, 0, pixel, 0, colorOptions);
                shadingColors[4 * c + index_A] = (byte)alpha;
                shadingColors[4 * c + index_R] = pixel[0];
                shadingColors[4 * c + index_G] = pixel[1];
                shadingColors[4 * c + index_B] = pixel[2];
            }
            for (int spot = 0; spot < stripHeight; spot++)
            {
                for(int point = 0; point < stripWidth; point++)
                {
                    double orig_x = point;
                    double orig_y = spot;
                    tmpMatrix.TransformPoint(ref orig_x, ref orig_y);
                    // Projects the pixel onto the axis and scales the result to the range 0 to
                    // 255. For example, the axis (0,0) to (100,0) gives dd = 10000, and a pixel
                    // mapping to (50, 7) gives 50 * 100 / 10000 * 255 = 127.5, truncated to 127.
                    // The perpendicular offset (the 7) plays no part, which is why the color bands
                    // come out straight.
                    int u = (int)(((orig_x - x0) * dx + (orig_y - y0) * dy) / dd * 255);
                    // The cast truncates toward zero, so projections between -1 and 0 land on
                    // entry 0 and count as inside. Only pixels at least 1/255 of the axis length
                    // before the start point reach this branch.
                    if (u < 0)
                    {
                        // Without Extend[0], pixels before the start point are left untouched.
                        // With it, they take the start color.
                        if (!shading.Extend[0])
                            continue;
                        u = 0;
                    }
                    else if (u >= userDataCount)
                    {
                        if (!shading.Extend[1])
                            continue;
                        u = 255;
                    }
                    // Copies one whole four-byte table entry into the pixel. Because BlockCopy
                    // counts bytes whatever the element type, the offset point * 4 lands on
                    // exactly one int.
                    System.Buffer.BlockCopy(shadingColors, u * 4, scan[spot], point * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-row axial fill. It matches the int-row overload except that table entries are laid
        /// out R, G, B, A, so they can be copied straight into a byte row.
        /// </summary>
        internal static void GenerateAssistant(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
                return;
            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);
            double min_t = 0, max_t = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    min_t = domain.GetElementAsNumber(0);
                    max_t = domain.GetElementAsNumber(1);
                }
            }
            int stripWidth = surface.Width;
            int stripHeight = surface.Height;
            double dx = x1 - x0;
            double dy = y1 - y0;
            double dd = dx * dx + dy * dy;

            PdfMatrix tmpMatrix = new PdfMatrix(matrix);
            tmpMatrix.Invert();
            // R, G, B, A order for byte surfaces, in contrast to the B, G, R, A order of the int
            // overload.
            const int index_A = 3;
            const int index_R = 0;
            const int index_G = 1;
            const int index_B = 2;
            byte[][] scan = surface.Bitmap;
            double[] t_array = new double[1];
            double[] color;
            byte[] shadingColors = new byte[1024];
            byte[] pixel = new byte[3];
            for (int c = 0; c < userDataCount; c++)
            {
                t_array[0] = (max_t - min_t) * c / 256.0 + min_t;
                color = shading.CalculateColor(t_array);
                shading.ColorSpace.ConvertToRgb(color, 0, pixel, 0, colorOptions);
                shadingColors[4 * c + index_A] = (byte)alpha;
                shadingColors[4 * c + index_R] = pixel[0];
                shadingColors[4 * c + index_G] = pixel[1];
                shadingColors[4 * c + index_B] = pixel[2];
            }
            for (int spot = 0; spot < stripHeight; spot++)
            {
                for (int point = 0; point < stripWidth; point++)
                {
                    double orig_x = point;
                    double orig_y = spot;
                    tmpMatrix.TransformPoint(ref orig_x, ref orig_y);
                    int u = (int)(((orig_x - x0) * dx + (orig_y - y0) * dy) / dd * 255);
                    if (u < 0)
                    {
                        if (!shading.Extend[0])
                            continue;
                        u = 0;
                    }
                    else if (u >= userDataCount)
                    {
                        if (!shading.Extend[1])
                            continue;
                        u = 255;
                    }
                    System.Buffer.BlockCopy(shadingColors, u * 4, scan[spot], point * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints a radial shading between the circles (x0, y0, r0) and (x1, y1, r1) taken from
        /// Coords. For each pixel it solves for the parameter t at which the pixel lies on the
        /// interpolated circle, with centre c0 + t(c1 - c0) and radius r0 + t(r1 - r0). It then
        /// picks one root and uses t * 255 as the table index. A Coords array with fewer than six
        /// numbers aborts without drawing.
        /// </summary>
        internal static void EditActivity(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6)
                return;
            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);
            double min_t = 0, max_t = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    min_t = domain.GetElementAsNumber(0);
                    max_t = domain.GetElementAsNumber(1);
                }
            }
            // The quadratic coefficient: squared centre distance minus squared radius difference.
            // It is zero when one circle touches the other from inside, or when both circles are
            // identical, and the equation then becomes linear. It is negative when one circle
            // strictly contains the other.
            double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int stripWidth = surface.Width;
            int stripHeight = surface.Height;
            PdfMatrix tmpMatrix = new PdfMatrix(matrix);
            tmpMatrix.Invert();
            // Set only when the start circle is the larger one and the end circle lies inside it.
            // The centre distance is truncated to an integer before the comparison. With r0 = 10
            // and r1 = 8, a distance of 2.9 becomes 2, and 2 < 2 is false, so the flag stays off.
            // With r1 = 5 the test is 2 < 5, and the flag is set.
            bool drawCondition = false;
            if (r0 > r1)
            {
                if ((int)System.Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    drawCondition = true;
                }
            }
            const int index_A = 3;
            const int index_R = 2;
            const int index_G = 1;
            const int index_B = 0;
            int[][] scan = surface.Bitmap;
            double[] t_array = new double[1];
            double[] color;
            byte[] shadingColors = new byte[1024];
            byte[] pixel = new byte[3];
            // The same 256-entry table as in the axial fill, sampled at t = min_t + (max_t -
            // min_t) * c / 256.
            for (int c = 0; c < userDataCount; c++)
            {
                t_array[0] = (max_t - min_t) * c / 256.0 + min_t;
                color = shading.CalculateColor(t_array);
                shading.ColorSpace.ConvertToRgb(color, 0, pixel, 0, colorOptions);
                shadingColors[4 * c + index_A] = (byte)alpha;
                shadingColors[4 * c + index_R] = pixel[0];
                shadingColors[4 * c + index_G] = pixel[1];
                shadingColors[4 * c + index_B] = pixel[2];
            }
            for (int spot = 0; spot < stripHeight; spot++)
            {
                for(int point = 0; point < stripWidth; point++)
                {
                    double orig_x = point;
                    double orig_y = spot;
                    tmpMatrix.TransformPoint(ref orig_x, ref orig_y);
                    // These are the B and C coefficients of a*t^2 + B*t + C = 0. They come from
                    // requiring the pixel's distance from the moving centre to equal the moving
                    // radius. C is the pixel's squared distance from the start centre minus r0^2,
                    // so C is negative for pixels inside the start circle.
                    double value_B = -2 * ((orig_x - x0) * (x1 - x0) + (orig_y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double value_C = (orig_x - x0) * (orig_x - x0) + (orig_y - y0) * (orig_y - y0) - r0 * r0;
                    double computed_t;
                    // With no quadratic term, the single solution is -C / B. This path skips the
                    // negative-radius test that the two-root path applies.
                    if (a == 0)
                    {
                        computed_t = -value_C / value_B;
                    }
                    else
                    {
                        double delta = value_B * value_B - 4 * a * value_C;
                        // A negative discriminant means no interpolated circle passes through the
                        // pixel, so the pixel is left untouched.
                        if (delta < 0)
                        {
                            continue;
                        }
                        double root_delta = System.Math.Sqrt(delta);
                        double root_A;
                        double root_B;
                        // Dividing by a negative a reverses the order of the two roots. Assigning
                        // them the other way round here keeps root_A as the smaller root and
                        // root_B as the larger in both branches.
                        if (a > 0)
                        {
                            root_A = (-value_B - root_delta) / (2 * a);
                            root_B = (-value_B + root_delta) / (2 * a);
                        }
                        else
                        {
                            root_B = (-value_B - root_delta) / (2 * a);
                            root_A = (-value_B + root_delta) / (2 * a);
                        }
                        // When the end circle sits inside a larger start circle, the smaller root
                        // is used if it is non-negative or the start is extended; otherwise the
                        // larger root is used. In every other case the larger root is used unless
                        // it exceeds 1 while Extend[1] is off, and then the smaller root is taken.
                        if (drawCondition)
                        {
                            if (root_A >= 0 || shading.Extend[0])
                                computed_t = root_A;
                            else
                                computed_t = root_B;
                        }
                        else
                        {
                            if (root_B <= 1 || shading.Extend[1])
                                computed_t = root_B;
                            else
                                computed_t = root_A;
                        }
                        // A root whose interpolated radius is negative does not describe a real
                        // circle, so the pixel is skipped. For example, r0 = 10, r1 = 0 and t =
                        // 1.5 give 10 - 15 = -5.
                        if (r0 + computed_t * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }
                    // t is scaled by 255 directly rather than through Domain, so t = 0 picks entry
                    // 0, t = 0.5 picks 127 and t = 1 picks 255.
                    int u = (int)(computed_t * 255);
                    // Indices below zero and indices of 256 or more are checked in separate tests,
                    // each against its own Extend flag. When the flag allows, they are clamped to
                    // the first or the last table entry.
                    if (u < 0)
                    {
                        if (!shading.Extend[0])
                            continue;
                        u = 0;
                    }
                    if (u >= userDataCount)
                    {
                        if (!shading.Extend[1])
                            continue;
                        u = 255;
                    }
                    // The byte offset of the pixel in its int row, since BlockCopy counts bytes.
                    System.Buffer.BlockCopy(shadingColors, u * 4, scan[spot], point * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-row radial fill. Root selection matches the int-row overload, and the table is
        /// built in R, G, B, A order so entries can be copied directly.
        /// </summary>
        internal static void EditActivity(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6)
                return;
            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);
            double min_t = 0, max_t = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    min_t = domain.GetElementAsNumber(0);
                    max_t = domain.GetElementAsNumber(1);
                }
            }
            double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int stripWidth = surface.Width;
            int stripHeight = surface.Height;
            PdfMatrix tmpMatrix = new PdfMatrix(matrix);
            tmpMatrix.Invert();
            bool drawCondition = false;
            if (r0 > r1)
            {
                if ((int)System.Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    drawCondition = true;
                }
            }
            const int index_A = 3;
            const int index_R = 0;
            const int index_G = 1;
            const int index_B = 2;
            byte[][] scan = surface.Bitmap;
            double[] t_array = new double[1];
            double[] color;
            byte[] shadingColors = new byte[1024];
            byte[] pixel = new byte[3];
            for (int c = 0; c < userDataCount; c++)
            {
                t_array[0] = (max_t - min_t) * c / 256.0 + min_t;
                color = shading.CalculateColor(t_array);
                shading.ColorSpace.ConvertToRgb(color, 0, pixel, 0, colorOptions);
                shadingColors[4 * c + index_A] = (byte)alpha;
                shadingColors[4 * c + index_R] = pixel[0];
                shadingColors[4 * c + index_G] = pixel[1];
                shadingColors[4 * c + index_B] = pixel[2];
            }
            for (int spot = 0; spot < stripHeight; spot++)
            {
                for (int point = 0; point < stripWidth; point++)
                {
                    double orig_x = point;
                    double orig_y = spot;
                    tmpMatrix.TransformPoint(ref orig_x, ref orig_y);
                    double value_B = -2 * ((orig_x - x0) * (x1 - x0) + (orig_y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double value_C = (orig_x - x0) * (orig_x - x0) + (orig_y - y0) * (orig_y - y0) - r0 * r0;
                    double computed_t;
                    if (a == 0)
                    {
                        computed_t = -value_C / value_B;
                    }
                    else
                    {
                        double delta = value_B * value_B - 4 * a * value_C;
                        if (delta < 0)
                        {
                            continue;
                        }
                        double root_delta = System.Math.Sqrt(delta);
                        double root_A;
                        double root_B;
                        if (a > 0)
                        {
                            root_A = (-value_B - root_delta) / (2 * a);
                            root_B = (-value_B + root_delta) / (2 * a);
                        }
                        else
                        {
                            root_B = (-value_B - root_delta) / (2 * a);
                            root_A = (-value_B + root_delta) / (2 * a);
                        }
                        if (drawCondition)
                        {
                            if (root_A >= 0 || shading.Extend[0])
                                computed_t = root_A;
                            else
                                computed_t = root_B;
                        }
                        else
                        {
                            if (root_B <= 1 || shading.Extend[1])
                                computed_t = root_B;
                            else
                                computed_t = root_A;
                        }
                        if (r0 + computed_t * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }
                    int u = (int)(computed_t * 255);
                    if (u < 0)
                    {
                        if (!shading.Extend[0])
                            continue;
                        u = 0;
                    }
                    if (u >= userDataCount)
                    {
                        if (!shading.Extend[1])
                            continue;
                        u = 255;
                    }
                    System.Buffer.BlockCopy(shadingColors, u * 4, scan[spot], point * 4, 4);
                }
            }
        }

        /// <summary>
        /// Draws a free-form triangle mesh. Once DisableIcon accepts the shading, vertices are read
        /// one CheckBookmark call at a time until DeleteSolution turns true. Each pass of the loop
        /// completes a triangle, and FillTriangle paints it. A three-slot window holds the current
        /// triangle, so a new vertex can reuse two corners of the previous one.
        /// </summary>
        internal static void GeneratePackage(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PackageDictionary info = new PackageDictionary();
            // A false result here means nothing is drawn for this shading.
            if (!info.DisableIcon(shading))
            {
                return;
            }

            // The three slots start as placeholder vertices, so none is null before the first
            // non-zero code shifts them.
            ConnectionHelper[] screenConfig = new ConnectionHelper[]{ new ConnectionHelper(), new ConnectionHelper(), new ConnectionHelper() };

            while (!info.DeleteSolution)
            {
                // A fresh object for each read keeps the new vertex from sharing an object with
                // the vertices already held in the window.
                ConnectionHelper tmpContext = new ConnectionHelper();
                int check_code = info.CheckBookmark(tmpContext, matrix, colorOptions);
                // Code 0 starts a triangle that is not connected to the previous one. The vertex
                // just read becomes the first corner, and two more reads fill the other two slots
                // in place.
                if (check_code == 0)
                {
                    
                    screenConfig[0] = tmpContext;
                    for (int c = 1; c < 3; c++)
                    {
                        int ret = info.CheckBookmark(screenConfig[c], matrix, colorOptions);
                    }
                }
                else
                {
                    // Code 1 keeps the previous triangle's second and third corners; any other
                    // non-zero code keeps its first and third. Either way the new vertex becomes
                    // the third corner. For example, after (A, B, C) and a new vertex D, code 1
                    // gives (B, C, D) and code 2 gives (A, C, D).
                    if (check_code == 1)
                    {
                        screenConfig[0] = screenConfig[1];
                    }
                    screenConfig[1] = screenConfig[2];
                    screenConfig[2] = tmpContext;
                }
                // Painting happens after every read, so by this point the window holds the
                // triangle just completed.
                FillTriangle(surface, alpha, screenConfig);
            }
        }

        /// <summary>
        /// Byte-row counterpart. Reading and the window logic are the same as in the int overload;
        /// only FillTriangle's pixel layout differs.
        /// </summary>
        internal static void GeneratePackage(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PackageDictionary info = new PackageDictionary();
            if (!info.DisableIcon(shading))
            {
                return;
            }

            ConnectionHelper[] screenConfig = new ConnectionHelper[] { new ConnectionHelper(), new ConnectionHelper(), new ConnectionHelper() };

            while (!info.DeleteSolution)
            {
                ConnectionHelper tmpContext = new ConnectionHelper();
                int check_code = info.CheckBookmark(tmpContext, matrix, colorOptions);
                if (check_code == 0)
                {
                    
                    screenConfig[0] = tmpContext;
                    for (int c = 1; c < 3; c++)
                    {
                        int ret = info.CheckBookmark(screenConfig[c], matrix, colorOptions);
                    }
                }
                else
                {
                    if (check_code == 1)
                    {
                        screenConfig[0] = screenConfig[1];
                    }
                    screenConfig[1] = screenConfig[2];
                    screenConfig[2] = tmpContext;
                }
                FillTriangle(surface, alpha, screenConfig);
            }
        }

        /// <summary>
        /// Draws a lattice-form mesh whose vertices arrive in rows of VerticesPerRow. Two rows are
        /// kept in one array. Each new row is read into the half that does not hold the previous
        /// row, and every pair of neighbouring columns between the two rows becomes two triangles.
        /// Drawing stops at the first RemoveDeployment call that returns false.
        /// </summary>
        internal static void BuildDialog(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            var verticesPerRowValue = shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            // Keeps the later 2 * verticesPerRow array size from overflowing int.
            if (verticesPerRowValue > int.MaxValue / 2)
                return;
            int verticesPerRow = (int)verticesPerRowValue;
            // At least two vertices per row are needed to form a single quad.
            if (verticesPerRow < 2)
                return;

            PackageDictionary info = new PackageDictionary();
            if (!info.DisableIcon(shading))
            {
                return;
            }

            // Both rows sit back to back: indices 0 to n-1 and n to 2n-1, where n is
            // verticesPerRow.
            ConnectionHelper[] vertexes = new ConnectionHelper[2 * verticesPerRow];
            for (int vert = 0; vert < vertexes.Length; vert++)
                vertexes[vert] = new ConnectionHelper();
            // The first read fills only the first row; the loop's first read fills the second.
            if (!info.RemoveDeployment(vertexes, 0, verticesPerRow, matrix, colorOptions))
                return;

            // currentRow selects the half that holds the row already read, and the other half
            // receives the next row. With n = 3 the (older, newer) starting indices go (0, 3),
            // then (3, 0), then (0, 3) again.
            int currentRow = 0;
            while (true)
            {
                int row0 = currentRow * verticesPerRow;
                int row1 = (1 - currentRow) * verticesPerRow;

                if (!info.RemoveDeployment(vertexes, row1, verticesPerRow, matrix, colorOptions))
                    return;

                ConnectionHelper[] screenConfig = new ConnectionHelper[3];
                // Splits the quad with corners row0[c-1], row0[c], row1[c-1] and row1[c] along the
                // diagonal from row0[c] to row1[c-1]. For n = 3 on the first pass, the triangles
                // use indices (1, 3, 0) and (1, 3, 4), then (2, 4, 1) and (2, 4, 5).
                for (int c = 1; c < verticesPerRow; c++)
                {
                    screenConfig[0] = vertexes[row0 + c];
                    screenConfig[1] = vertexes[row1 + c - 1];
                    screenConfig[2] = vertexes[row0 + c - 1];

                    FillTriangle(surface, alpha, screenConfig);

                    // Only the third corner changes, so the second triangle shares the diagonal
                    // with the first.
                    screenConfig[2] = vertexes[row1 + c];

                    FillTriangle(surface, alpha, screenConfig);
                }
                // Swaps the halves, so the row just read becomes the older row on the next pass.
                currentRow = 1 - currentRow;
            }
        }

        /// <summary>
        /// Byte-row lattice fill. Indexing and row swapping match the int overload.
        /// </summary>
        internal static void BuildDialog(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            var verticesPerRowValue = shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRowValue > int.MaxValue / 2)
                return;
            int verticesPerRow = (int)verticesPerRowValue;
            if (verticesPerRow < 2)
                return;

            PackageDictionary info = new PackageDictionary();
            if (!info.DisableIcon(shading))
            {
                return;
            }

            ConnectionHelper[] vertexes = new ConnectionHelper[2 * verticesPerRow];
            for (int vert = 0; vert < vertexes.Length; vert++)
                vertexes[vert] = new ConnectionHelper();
            if (!info.RemoveDeployment(vertexes, 0, verticesPerRow, matrix, colorOptions))
                return;

            int currentRow = 0;
            while (true)
            {
                int row0 = currentRow * verticesPerRow;
                int row1 = (1 - currentRow) * verticesPerRow;

                if (!info.RemoveDeployment(vertexes, row1, verticesPerRow, matrix, colorOptions))
                    return;

                ConnectionHelper[] screenConfig = new ConnectionHelper[3];
                for (int c = 1; c < verticesPerRow; c++)
                {
                    screenConfig[0] = vertexes[row0 + c];
                    screenConfig[1] = vertexes[row1 + c - 1];
                    screenConfig[2] = vertexes[row0 + c - 1];

                    FillTriangle(surface, alpha, screenConfig);

                    screenConfig[2] = vertexes[row1 + c];

                    FillTriangle(surface, alpha, screenConfig);
                }
                currentRow = 1 - currentRow;
            }
        }

        /// <summary>
        /// Scanline-fills one triangle into an int-row strip. Each corner supplies previousUserData
        /// as its y and userDataCount as its x. Its propStoreID, optionsPosition and firstHandler
        /// are interpolated as red, green and blue and scaled by 255 when written.
        /// </summary>
        static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, ConnectionHelper[] triangle)
        {
            // Finds the triangle's vertical extent. If all three corners share one y, the triangle
            // covers no scanline and nothing is drawn.
            double temp_before_value = triangle[0].previousUserData;
            double temp_after_value = triangle[0].previousUserData;
            for (int c = 1; c < 3; c++)
            {
                if (temp_before_value > triangle[c].previousUserData) temp_before_value = triangle[c].previousUserData;
                if (temp_after_value < triangle[c].previousUserData) temp_after_value = triangle[c].previousUserData;
            }
            if (temp_before_value == temp_after_value)
                return;
            // The row range is widened outward with Floor and Ceiling, then clipped to the strip:
            // rows above 0 are dropped here and rows past the bottom just below.
            int whereMinY = (int)System.Math.Floor(temp_before_value);
            int whereMaxY = (int)System.Math.Ceiling(temp_after_value);
            if (whereMinY < 0) whereMinY = 0;
            int whereMinXm;
            int whereMaxXm;
            int stripWidth = surface.Width;
            int stripHeight = surface.Height;
            byte[] pixel = new byte[4];
            // Three slots, although a filled row needs only two. The ref argument evaluates
            // previous_cordsA[limitY] even when IntersectEdge returns false, so index 2 must exist
            // once two crossings have been stored.
            double[] previous_cordsA = new double[3];
            double[] previousConfigA = new double[3];
            double[] parentHandlerA = new double[3];
            double[] nextValueA = new double[3];
            int limitY;
            int minUserConn;
            int maxSessionConf;
            double deltaMinX, deltaMaxX, deltaValue;
            double xComponent, yComponent, zComponent;
            int index_R, index_G, index_B, index_A;
            int[][] scan = surface.Bitmap;
            pixel[3] = (byte)alpha;
            // B, G, R, A byte order within each int, matching FindDomain's packing with
            // little-endian storage.
            index_R = 2;
            index_G = 1;
            index_B = 0;
            index_A = 3;
            // Clipping the last row keeps scan[y] inside the strip.
            if (whereMaxY >= stripHeight)
                whereMaxY = stripHeight - 1;
            for (int y = whereMinY; y <= whereMaxY; y++)
            {
                limitY = 0;
                // Tests the edges (0,1), (1,2) and (2,0). For each crossing, the three color
                // components are interpolated along that edge at the same fraction (y - y1) / (y2
                // - y1) as the x crossing. The division cannot hit zero, because IntersectEdge
                // rejects horizontal edges.
                for (int p = 0; p < 3; p++)
                {
                    ConnectionHelper p1 = triangle[p];
                    ConnectionHelper p2 = triangle[(p + 1) % 3];
                    if (IntersectEdge(y, p1.userDataCount, p1.previousUserData, p2.userDataCount, p2.previousUserData, ref previous_cordsA[limitY]))
                    {
                        // For example, a scanline halfway between an edge's two end rows gives the
                        // average of the two corners' components.
                        previousConfigA[limitY] = p1.propStoreID + (p2.propStoreID - p1.propStoreID) * (y - p1.previousUserData) / (p2.previousUserData - p1.previousUserData);
                        parentHandlerA[limitY] = p1.optionsPosition + (p2.optionsPosition - p1.optionsPosition) * (y - p1.previousUserData) / (p2.previousUserData - p1.previousUserData);
                        nextValueA[limitY] = p1.firstHandler + (p2.firstHandler - p1.firstHandler) * (y - p1.previousUserData) / (p2.previousUserData - p1.previousUserData);
                        limitY++;
                    }
                }
                // Only rows where exactly two edges were crossed are filled.
                if (limitY == 2)
                {
                    // Orders the two crossings left to right. minUserConn and maxSessionConf
                    // record which slot holds the left end and which the right, so colors are read
                    // from the matching ends.
                    if (previous_cordsA[0] < previous_cordsA[1])
                    {
                        whereMinXm = (int)System.Math.Floor(previous_cordsA[0]);
                        whereMaxXm = (int)System.Math.Ceiling(previous_cordsA[1]);
                        minUserConn = 0;
                        maxSessionConf = 1;
                    }
                    else
                    {
                        whereMinXm = (int)System.Math.Floor(previous_cordsA[1]);
                        whereMaxXm = (int)System.Math.Ceiling(previous_cordsA[0]);
                        minUserConn = 1;
                        maxSessionConf = 0;
                    }
                    int minCondition;
                    int maxCondition;

                    // The span is clipped to [0, stripWidth), but the color steps below divide by
                    // the unclipped width, so the gradient matches the full span.
                    minCondition = whereMinXm;
                    maxCondition = whereMaxXm;
                    if (minCondition < 0) minCondition = 0;
                    if (maxCondition > stripWidth) maxCondition = stripWidth;
                    // The per-pixel color step across the span. For example, red 0 at x 10 and red
                    // 1 at x 20 give a step of 0.1. If both crossings round to the same column the
                    // divisor is zero, but the loop below then covers no pixel.
                    deltaMinX = (previousConfigA[maxSessionConf] - previousConfigA[minUserConn]) / (whereMaxXm - whereMinXm);
                    deltaMaxX = (parentHandlerA[maxSessionConf] - parentHandlerA[minUserConn]) / (whereMaxXm - whereMinXm);
                    deltaValue = (nextValueA[maxSessionConf] - nextValueA[minUserConn]) / (whereMaxXm - whereMinXm);
                    // The start values are advanced past the columns clipped off on the left, so a
                    // span that begins at x = -5 starts five steps into its gradient at column 0.
                    xComponent = previousConfigA[minUserConn] + (minCondition - whereMinXm) * deltaMinX;
                    yComponent = parentHandlerA[minUserConn] + (minCondition - whereMinXm) * deltaMaxX;
                    zComponent = nextValueA[minUserConn] + (minCondition - whereMinXm) * deltaValue;
                    // Each value is stepped before it is written, so every column gets the color
                    // one step right of its own position. In the example above, column 10 receives
                    // red 0.1.
                    for (int userNode = minCondition; userNode < maxCondition; userNode++)
                    {
                        xComponent += deltaMinX;
                        yComponent += deltaMaxX;
                        zComponent += deltaValue;
                        // Adding 0.5 before the byte cast rounds to the nearest value; for
                        // example, 0.5 * 255 + 0.5 = 128.0 gives 128.
                        pixel[index_R] = (byte)(xComponent * 255 + 0.5);
                        pixel[index_G] = (byte)(yComponent * 255 + 0.5);
                        pixel[index_B] = (byte)(zComponent * 255 + 0.5);
                        // Writes four bytes at byte offset userNode * 4 of the int row, which is
                        // exactly pixel userNode.
                        System.Buffer.BlockCopy(pixel, 0, scan[y], userNode * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Byte-row counterpart of FillTriangle. Only the row type and the R, G, B, A channel order
        /// differ.
        /// </summary>
        static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, ConnectionHelper[] triangle)
        {
            double temp_before_value = triangle[0].previousUserData;
            double temp_after_value = triangle[0].previousUserData;
            for (int c = 1; c < 3; c++)
            {
                if (temp_before_value > triangle[c].previousUserData) temp_before_value = triangle[c].previousUserData;
                if (temp_after_value < triangle[c].previousUserData) temp_after_value = triangle[c].previousUserData;
            }
            if (temp_before_value == temp_after_value)
                return;
            int whereMinY = (int)System.Math.Floor(temp_before_value);
            int whereMaxY = (int)System.Math.Ceiling(temp_after_value);
            if (whereMinY < 0) whereMinY = 0;
            int whereMinXm;
            int whereMaxXm;
            int stripWidth = surface.Width;
            int stripHeight = surface.Height;
            byte[] pixel = new byte[4];
            double[] previous_cordsA = new double[3];
            double[] previousConfigA = new double[3];
            double[] parentHandlerA = new double[3];
            double[] nextValueA = new double[3];
            int limitY;
            int minUserConn;
            int maxSessionConf;
            double deltaMinX, deltaMaxX, deltaValue;
            double xComponent, yComponent, zComponent;
            int index_R, index_G, index_B, index_A;
            byte[][] scan = surface.Bitmap;
            pixel[3] = (byte)alpha;
            // R, G, B, A order for byte rows.
            index_R = 0;
            index_G = 1;
            index_B = 2;
            index_A = 3;
            if (whereMaxY >= stripHeight)
                whereMaxY = stripHeight - 1;
            for (int y = whereMinY; y <= whereMaxY; y++)
            {
                limitY = 0;
                for (int p = 0; p < 3; p++)
                {
                    ConnectionHelper p1 = triangle[p];
                    ConnectionHelper p2 = triangle[(p + 1) % 3];
                    if (IntersectEdge(y, p1.userDataCount, p1.previousUserData, p2.userDataCount, p2.previousUserData, ref previous_cordsA[limitY]))
                    {
                        previousConfigA[limitY] = p1.propStoreID + (p2.propStoreID - p1.propStoreID) * (y - p1.previousUserData) / (p2.previousUserData - p1.previousUserData);
                        parentHandlerA[limitY] = p1.optionsPosition + (p2.optionsPosition - p1.optionsPosition) * (y - p1.previousUserData) / (p2.previousUserData - p1.previousUserData);
                        nextValueA[limitY] = p1.firstHandler + (p2.firstHandler - p1.firstHandler) * (y - p1.previousUserData) / (p2.previousUserData - p1.previousUserData);
                        limitY++;
                    }
                }
                if (limitY == 2)
                {
                    if (previous_cordsA[0] < previous_cordsA[1])
                    {
                        whereMinXm = (int)System.Math.Floor(previous_cordsA[0]);
                        whereMaxXm = (int)System.Math.Ceiling(previous_cordsA[1]);
                        minUserConn = 0;
                        maxSessionConf = 1;
                    }
                    else
                    {
                        whereMinXm = (int)System.Math.Floor(previous_cordsA[1]);
                        whereMaxXm = (int)System.Math.Ceiling(previous_cordsA[0]);
                        minUserConn = 1;
                        maxSessionConf = 0;
                    }
                    int minCondition;
                    int maxCondition;

                    minCondition = whereMinXm;
                    maxCondition = whereMaxXm;
                    if (minCondition < 0) minCondition = 0;
                    if (maxCondition > stripWidth) maxCondition = stripWidth;
                    deltaMinX = (previousConfigA[maxSessionConf] - previousConfigA[minUserConn]) / (whereMaxXm - whereMinXm);
                    deltaMaxX = (parentHandlerA[maxSessionConf] - parentHandlerA[minUserConn]) / (whereMaxXm - whereMinXm);
                    deltaValue = (nextValueA[maxSessionConf] - nextValueA[minUserConn]) / (whereMaxXm - whereMinXm);
                    xComponent = previousConfigA[minUserConn] + (minCondition - whereMinXm) * deltaMinX;
                    yComponent = parentHandlerA[minUserConn] + (minCondition - whereMinXm) * deltaMaxX;
                    zComponent = nextValueA[minUserConn] + (minCondition - whereMinXm) * deltaValue;
                    for (int userNode = minCondition; userNode < maxCondition; userNode++)
                    {
                        xComponent += deltaMinX;
                        yComponent += deltaMaxX;
                        zComponent += deltaValue;
                        pixel[index_R] = (byte)(xComponent * 255 + 0.5);
                        pixel[index_G] = (byte)(yComponent * 255 + 0.5);
                        pixel[index_B] = (byte)(zComponent * 255 + 0.5);
                        System.Buffer.BlockCopy(pixel, 0, scan[y], userNode * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Flat-surface FindDomain. It dispatches on the concrete surface type and indexes a single
        /// int[] or byte[] bitmap with y * stripWidth + x. A surface of neither type receives no
        /// writes.
        /// </summary>
        internal static void FindDomain(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfMatrix previous_transform = GetInverseShadingMatrix(shading, matrix);
            if (previous_transform == null)
                return;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
                return;

            double min_x = domain.GetElementAsNumber(0);
            double max_x = domain.GetElementAsNumber(1);
            double min_y = domain.GetElementAsNumber(2);
            double max_y = domain.GetElementAsNumber(3);

            int stripWidth = surface.Width;
            int stripHeight = surface.Height;
            double[] coordinates = new double[2];
            double[] color;
            byte[] pixel = new byte[4];
            pixel[3] = (byte)alpha;

            // The int branch packs pixels the same way as the strip overload and then returns, so
            // the byte branch is reached only by other surface types.
            PdfIntRenderingSurface surfaceInt = surface as PdfIntRenderingSurface;
            if (surfaceInt != null)
            {

                int[] scan = surfaceInt.Bitmap;
                for (int y = 0; y < stripHeight; y++)
                {
                    for (int x = 0; x < stripWidth; x++)
                    {
                        double orig_x = x;
                        double orig_y = y;
                        previous_transform.TransformPoint(ref orig_x, ref orig_y);
                        if (orig_x < min_x || orig_x > max_x || orig_y < min_y || orig_y > max_y)
                            continue;
                        coordinates[0] = orig_x;
                        coordinates[1] = orig_y;
                        color = shading.CalculateColor(coordinates);
                        shading.ColorSpace.ConvertToRgb(color, 0, pixel, 0, colorOptions);
                        scan[y * stripWidth + x] = (alpha << 24) + (pixel[0] << 16) + (pixel[1] << 8) + pixel[2];
                    }
                }

                return;
            }

            PdfByteRenderingSurface surfaceBytes = surface as PdfByteRenderingSurface;
            if (surfaceBytes != null)
            {
                byte[] scan = surfaceBytes.Bitmap;
                for (int y = 0; y < stripHeight; y++)
                {
                    for (int x = 0; x < stripWidth; x++)
                    {
                        double orig_x = x;
                        double orig_y = y;
                        previous_transform.TransformPoint(ref orig_x, ref orig_y);
                        if (orig_x < min_x || orig_x > max_x || orig_y < min_y || orig_y > max_y)
                            continue;
                        coordinates[0] = orig_x;
                        coordinates[1] = orig_y;
                        color = shading.CalculateColor(coordinates);
                        shading.ColorSpace.ConvertToRgb(color, 0, pixel, 0, colorOptions);
                        // (y * stripWidth + x) * 4 is the byte offset of the pixel in the flat
                        // byte buffer.
                        System.Buffer.BlockCopy(pixel, 0, scan, (y * stripWidth + x) * 4, 4);
                    }
                }
                return;
            }
        }

        /// <summary>
        /// Flat-surface axial fill. The surface type decides both which bitmap is used and the
        /// channel order of the lookup table, so one BlockCopy call works for int and byte buffers
        /// alike.
        /// </summary>
        internal static void GenerateAssistant(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
                return;
            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);
            double min_t = 0, max_t = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                min_t = domain.GetElementAsNumber(0);
                max_t = domain.GetElementAsNumber(1);
            }
            int stripWidth = surface.Width;
            int stripHeight = surface.Height;
            double dx = x1 - x0;
            double dy = y1 - y0;
            double dd = dx * dx + dy * dy;

            PdfMatrix tmpMatrix = new PdfMatrix(matrix);
            tmpMatrix.Invert();
            // Declared as System.Array so a single BlockCopy call serves both int[] and byte[]. It
            // stays null for any other surface type, and then nothing is drawn.
            System.Array scan = null;
            int index_R = 0, index_G = 0, index_B = 0, index_A = 0;

            PdfIntRenderingSurface surfaceInt = surface as PdfIntRenderingSurface;
            if (surfaceInt != null)
            {
                scan = surfaceInt.Bitmap;
                index_A = 3;
                index_R = 2;
                index_G = 1;
                index_B = 0;
            }
            else
            {
                PdfByteRenderingSurface surfaceBytes = surface as PdfByteRenderingSurface;
                if (surfaceBytes != null)
                {
                    index_R = 0;
                    index_G = 1;
                    index_B = 2;
                    index_A = 3;

                    scan = surfaceBytes.Bitmap;
                }
            }

            if (scan != null)
            {
                double[] t_array = new double[1];
                double[] color;
                byte[] shadingColors = new byte[1024];
                byte[] pixel = new byte[3];
                // Fills the table with the channel order the surface check chose, so each entry is
                // already in the target's byte layout.
                for (int c = 0; c < userDataCount; c++)
                {
                    t_array[0] = (max_t - min_t) * c / 256.0 + min_t;
                    color = shading.CalculateColor(t_array);
                    shading.ColorSpace.ConvertToRgb(color, 0, pixel, 0, colorOptions);
                    shadingColors[4 * c + index_A] = (byte)alpha;
                    shadingColors[4 * c + index_R] = pixel[0];
                    shadingColors[4 * c + index_G] = pixel[1];
                    shadingColors[4 * c + index_B] = pixel[2];
                }
                for (int y = 0; y < stripHeight; y++)
                {
                    for (int x = 0; x < stripWidth; x++)
                    {
                        double orig_x = x;
                        double orig_y = y;
                        tmpMatrix.TransformPoint(ref orig_x, ref orig_y);
                        int u = (int)(((orig_x - x0) * dx + (orig_y - y0) * dy) / dd * 255);
                        if (u < 0)
                        {
                            if (!shading.Extend[0])
                                continue;
                            u = 0;
                        }
                        else if (u >= userDataCount)
                        {
                            if (!shading.Extend[1])
                                continue;
                            u = 255;
                        }

                        // The byte offset of pixel (x, y) in the flat buffer. For int[] storage
                        // four bytes make one element, so the copy lands on element y * stripWidth
                        // + x.
                        System.Buffer.BlockCopy(shadingColors, u * 4, scan, (y * stripWidth + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Flat-surface radial fill. Root selection matches the strip overloads, and the bitmap and
        /// channel order are chosen by surface type, as in the flat axial fill.
        /// </summary>
        internal static void EditActivity(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6)
                return;
            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);
            double min_t = 0, max_t = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    min_t = domain.GetElementAsNumber(0);
                    max_t = domain.GetElementAsNumber(1);
                }
            }
            double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int stripWidth = surface.Width;
            int stripHeight = surface.Height;
            PdfMatrix tmpMatrix = new PdfMatrix(matrix);
            tmpMatrix.Invert();
            bool drawCondition = false;
            if (r0 > r1)
            {
                if ((int)System.Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    drawCondition = true;
                }
            }

            System.Array scan = null;
            int index_R = 0, index_G = 0, index_B = 0, index_A = 0;

            PdfIntRenderingSurface surfaceInt = surface as PdfIntRenderingSurface;
            if (surfaceInt != null)
            {
                scan = surfaceInt.Bitmap;
                index_A = 3;
                index_R = 2;
                index_G = 1;
                index_B = 0;
            }
            else
            {
                PdfByteRenderingSurface surfaceBytes = surface as PdfByteRenderingSurface;
                if (surfaceBytes != null)
                {
                    index_R = 0;
                    index_G = 1;
                    index_B = 2;
                    index_A = 3;

                    scan = surfaceBytes.Bitmap;
                }
            }

            if (scan != null)
            {
                double[] t_array = new double[1];
                double[] color;
                byte[] shadingColors = new byte[1024];
                byte[] pixel = new byte[3];
                for (int c = 0; c < userDataCount; c++)
                {
                    t_array[0] = (max_t - min_t) * c / 256.0 + min_t;
                    color = shading.CalculateColor(t_array);
                    shading.ColorSpace.ConvertToRgb(color, 0, pixel, 0, colorOptions);
                    shadingColors[4 * c + index_A] = (byte)alpha;
                    shadingColors[4 * c + index_R] = pixel[0];
                    shadingColors[4 * c + index_G] = pixel[1];
                    shadingColors[4 * c + index_B] = pixel[2];
                }
                for (int y = 0; y < stripHeight; y++)
                {
                    for (int x = 0; x < stripWidth; x++)
                    {
                        double orig_x = x;
                        double orig_y = y;
                        tmpMatrix.TransformPoint(ref orig_x, ref orig_y);
                        double value_B = -2 * ((orig_x - x0) * (x1 - x0) + (orig_y - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double value_C = (orig_x - x0) * (orig_x - x0) + (orig_y - y0) * (orig_y - y0) - r0 * r0;
                        double computed_t;
                        // The linear and quadratic cases and the root choice behave exactly as in
                        // the strip overloads; only the pixel addressing below differs.
                        if (a == 0)
                        {
                            computed_t = -value_C / value_B;
                        }
                        else
                        {
                            double delta = value_B * value_B - 4 * a * value_C;
                            if (delta < 0)
                            {
                                continue;
                            }
                            double root_delta = System.Math.Sqrt(delta);
                            double root_A;
                            double root_B;
                            if (a > 0)
                            {
                                root_A = (-value_B - root_delta) / (2 * a);
                                root_B = (-value_B + root_delta) / (2 * a);
                            }
                            else
                            {
                                root_B = (-value_B - root_delta) / (2 * a);
                                root_A = (-value_B + root_delta) / (2 * a);
                            }
                            if (drawCondition)
                            {
                                if (root_A >= 0 || shading.Extend[0])
                                    computed_t = root_A;
                                else
                                    computed_t = root_B;
                            }
                            else
                            {
                                if (root_B <= 1 || shading.Extend[1])
                                    computed_t = root_B;
                                else
                                    computed_t = root_A;
                            }
                            if (r0 + computed_t * (r1 - r0) < 0)
                            {
                                continue;
                            }
                        }
                        int u = (int)(computed_t * 255);
                        if (u < 0)
                        {
                            if (!shading.Extend[0])
                                continue;
                            u = 0;
                        }
                        if (u >= userDataCount)
                        {
                            if (!shading.Extend[1])
                                continue;
                            u = 255;
                        }
                        // One four-byte table entry copied to the flat buffer at the pixel's byte
                        // offset, which serves both int and byte storage.
                        System.Buffer.BlockCopy(shadingColors, u * 4, scan, (y * stripWidth + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Flat-surface free-form mesh fill. Vertex reading and the three-slot window work as in
        /// the strip overloads, and each triangle is drawn by the flat FillTriangle.
        /// </summary>
        internal static void GeneratePackage(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PackageDictionary info = new PackageDictionary();
            if (!info.DisableIcon(shading))
            {
                return;
            }

            ConnectionHelper[] screenConfig = new ConnectionHelper[] { new ConnectionHelper(), new ConnectionHelper(), new ConnectionHelper() };

            while (!info.DeleteSolution)
            {
                ConnectionHelper tmpContext = new ConnectionHelper();
                int check_code = info.CheckBookmark(tmpContext, matrix, colorOptions);
                if (check_code == 0)
                {

                    screenConfig[0] = tmpContext;
                    for (int c = 1; c < 3; c++)
                    {
                        int ret = info.CheckBookmark(screenConfig[c], matrix, colorOptions);
                    }
                }
                else
                {
                    if (check_code == 1)
                    {
                        screenConfig[0] = screenConfig[1];
                    }
                    screenConfig[1] = screenConfig[2];
                    screenConfig[2] = tmpContext;
                }
                FillTriangle(surface, alpha, screenConfig);
            }
        }

        /// <summary>
        /// Flat-surface lattice fill. Row buffering and the two triangles per quad match the strip
        /// overloads.
        /// </summary>
        internal static void BuildDialog(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            var verticesPerRowValue = shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRowValue > int.MaxValue / 2)
                return;
            int verticesPerRow = (int)verticesPerRowValue;
            if (verticesPerRow < 2)
                return;

            PackageDictionary info = new PackageDictionary();
            if (!info.DisableIcon(shading))
            {
                return;
            }

            ConnectionHelper[] vertexes = new ConnectionHelper[2 * verticesPerRow];
            for (int vert = 0; vert < vertexes.Length; vert++)
                vertexes[vert] = new ConnectionHelper();
            if (!info.RemoveDeployment(vertexes, 0, verticesPerRow, matrix, colorOptions))
                return;

            int currentRow = 0;
            while (true)
            {
                int row0 = currentRow * verticesPerRow;
                int row1 = (1 - currentRow) * verticesPerRow;

                if (!info.RemoveDeployment(vertexes, row1, verticesPerRow, matrix, colorOptions))
                    return;

                ConnectionHelper[] screenConfig = new ConnectionHelper[3];
                for (int c = 1; c < verticesPerRow; c++)
                {
                    screenConfig[0] = vertexes[row0 + c];
                    screenConfig[1] = vertexes[row1 + c - 1];
                    screenConfig[2] = vertexes[row0 + c - 1];

                    FillTriangle(surface, alpha, screenConfig);

                    screenConfig[2] = vertexes[row1 + c];

                    FillTriangle(surface, alpha, screenConfig);
                }
                currentRow = 1 - currentRow;
            }
        }

        /// <summary>
        /// Flat-surface FillTriangle. It performs the same scanline walk as the strip versions,
        /// chooses the bitmap and channel order by surface type, and addresses pixels as y *
        /// stripWidth + x in one buffer.
        /// </summary>
        private static void FillTriangle(PdfRenderingSurface surface, int alpha, ConnectionHelper[] triangle)
        {
            double temp_before_value = triangle[0].previousUserData;
            double temp_after_value = triangle[0].previousUserData;
            for (int c = 1; c < 3; c++)
            {
                if (temp_before_value > triangle[c].previousUserData) temp_before_value = triangle[c].previousUserData;
                if (temp_after_value < triangle[c].previousUserData) temp_after_value = triangle[c].previousUserData;
            }
            if (temp_before_value == temp_after_value)
                return;
            int whereMinY = (int)System.Math.Floor(temp_before_value);
            int whereMaxY = (int)System.Math.Ceiling(temp_after_value);
            if (whereMinY < 0) whereMinY = 0;
            int whereMinXm;
            int whereMaxXm;
            int stripWidth = surface.Width;
            int stripHeight = surface.Height;
            byte[] pixel = new byte[4];
            double[] previous_cordsA = new double[3];
            double[] previousConfigA = new double[3];
            double[] parentHandlerA = new double[3];
            double[] nextValueA = new double[3];
            int limitY;
            int minUserConn;
            int maxSessionConf;
            double deltaMinX, deltaMaxX, deltaValue;
            double xComponent, yComponent, zComponent;

            System.Array scan = null;
            int index_R = 0, index_G = 0, index_B = 0, index_A = 0;

            PdfIntRenderingSurface surfaceInt = surface as PdfIntRenderingSurface;
            if (surfaceInt != null)
            {
                scan = surfaceInt.Bitmap;
                index_A = 3;
                index_R = 2;
                index_G = 1;
                index_B = 0;
            }
            else
            {
                PdfByteRenderingSurface surfaceBytes = surface as PdfByteRenderingSurface;
                if (surfaceBytes != null)
                {
                    index_R = 0;
                    index_G = 1;
                    index_B = 2;
                    index_A = 3;

                    scan = surfaceBytes.Bitmap;
                }
            }
            // Alpha goes into the fourth byte, which both layouts reserve for it.
            pixel[index_A] = (byte)alpha;
            if (whereMaxY >= stripHeight)
                whereMaxY = stripHeight - 1;
            for (int y = whereMinY; y <= whereMaxY; y++)
            {
                limitY = 0;
                for (int p = 0; p < 3; p++)
                {
                    ConnectionHelper p1 = triangle[p];
                    ConnectionHelper p2 = triangle[(p + 1) % 3];
                    if (IntersectEdge(y, p1.userDataCount, p1.previousUserData, p2.userDataCount, p2.previousUserData, ref previous_cordsA[limitY]))
                    {
                        previousConfigA[limitY] = p1.propStoreID + (p2.propStoreID - p1.propStoreID) * (y - p1.previousUserData) / (p2.previousUserData - p1.previousUserData);
                        parentHandlerA[limitY] = p1.optionsPosition + (p2.optionsPosition - p1.optionsPosition) * (y - p1.previousUserData) / (p2.previousUserData - p1.previousUserData);
                        nextValueA[limitY] = p1.firstHandler + (p2.firstHandler - p1.firstHandler) * (y - p1.previousUserData) / (p2.previousUserData - p1.previousUserData);
                        limitY++;
                    }
                }
                if (limitY == 2)
                {
                    if (previous_cordsA[0] < previous_cordsA[1])
                    {
                        whereMinXm = (int)System.Math.Floor(previous_cordsA[0]);
                        whereMaxXm = (int)System.Math.Ceiling(previous_cordsA[1]);
                        minUserConn = 0;
                        maxSessionConf = 1;
                    }
                    else
                    {
                        whereMinXm = (int)System.Math.Floor(previous_cordsA[1]);
                        whereMaxXm = (int)System.Math.Ceiling(previous_cordsA[0]);
                        minUserConn = 1;
                        maxSessionConf = 0;
                    }
                    int minCondition;
                    int maxCondition;

                    minCondition = whereMinXm;
                    maxCondition = whereMaxXm;
                    if (minCondition < 0) minCondition = 0;
                    if (maxCondition > stripWidth) maxCondition = stripWidth;

                    // As in the strip versions, the steps use the unclipped span width, and a zero
                    // width means the loop below does not run.
                    deltaMinX = (previousConfigA[maxSessionConf] - previousConfigA[minUserConn]) / (whereMaxXm - whereMinXm);
                    deltaMaxX = (parentHandlerA[maxSessionConf] - parentHandlerA[minUserConn]) / (whereMaxXm - whereMinXm);
                    deltaValue = (nextValueA[maxSessionConf] - nextValueA[minUserConn]) / (whereMaxXm - whereMinXm);
                    xComponent = previousConfigA[minUserConn] + (minCondition - whereMinXm) * deltaMinX;
                    yComponent = parentHandlerA[minUserConn] + (minCondition - whereMinXm) * deltaMaxX;
                    zComponent = nextValueA[minUserConn] + (minCondition - whereMinXm) * deltaValue;
                    for (int userNode = minCondition; userNode < maxCondition; userNode++)
                    {
                        xComponent += deltaMinX;
                        yComponent += deltaMaxX;
                        zComponent += deltaValue;
                        pixel[index_R] = (byte)(xComponent * 255 + 0.5);
                        pixel[index_G] = (byte)(yComponent * 255 + 0.5);
                        pixel[index_B] = (byte)(zComponent * 255 + 0.5);
                        // The byte offset into the flat buffer. With int storage, four bytes form
                        // one element, so each copy writes exactly one pixel.
                        System.Buffer.BlockCopy(pixel, 0, scan, (y * stripWidth + userNode) * 4, 4);
                    }
                }
            }
        }
    }
}
