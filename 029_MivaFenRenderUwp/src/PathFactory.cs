/*
 * Rasterizes PDF shadings into pixel buffers, one pixel at a time, for three kinds of target:
 * strip surfaces of int, strip surfaces of byte, and whole PdfRenderingSurface objects that are
 * tested at run time for being an int or a byte surface. Function-based shadings evaluate the
 * shading function at every pixel after mapping the pixel back through inverted matrices. Axial
 * and radial shadings first fill a table of SampleCount colours over the Domain, then map each
 * pixel to a table index, honouring the Extend flags. Triangle and lattice meshes read vertices
 * through DockingPaneConverter and pass each triangle to FillTriangle, which fills it row by row
 * with IntersectScanLine and linearly interpolated colours. Int targets receive pixels whose bytes
 * are B, G, R, A in memory (0xAARRGGBB as a little-endian int), while byte targets receive R, G,
 * B, A.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class PathFactory
    {
        /// <summary>
        /// Size of the colour table that axial and radial shading build. A pixel's shading
        /// parameter is scaled by SampleCount - 1, which is 255, so valid table indices run from 0
        /// to 255 and each entry takes 4 bytes.
        /// </summary>
        internal const int SampleCount = 256;

        // Get the matrix that maps device space back into shading space
        private static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix matrix)
        {
            // Starts from a default-constructed matrix, which is kept when the shading dictionary
            // has no usable Matrix array.
            var result = new PdfMatrix();
            // The 'as' cast returns null both for a missing Matrix entry and for any value that is
            // not an array, so both cases fall back to the default.
            var matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (matrixArray != null)
            {
                // Elements 0 to 5 become the six matrix coefficients in array order.
                result = new PdfMatrix(matrixArray.GetElementAsNumber(0),
                    matrixArray.GetElementAsNumber(1),
                    matrixArray.GetElementAsNumber(2),
                    matrixArray.GetElementAsNumber(3),
                    matrixArray.GetElementAsNumber(4),
                    matrixArray.GetElementAsNumber(5));
            }
            // Invert is called for its effect on the matrix it is called on, since its return
            // value is not used. Here it is applied to a matrix built from the caller's device
            // matrix.
            var inverseShadingSet = new PdfMatrix(matrix);
            inverseShadingSet.Invert();
            // The shading's own matrix is inverted the same way, so that the result can map user
            // space onward into shading space.
            var inverseShadingMatrix = new PdfMatrix(result);
            inverseShadingMatrix.Invert();
            // Folding both inverses into one matrix lets the per-pixel loops in JoinBookmark reach
            // shading coordinates with a single TransformPoint call per pixel instead of two.
            inverseShadingSet.Multiply(inverseShadingMatrix, true);
            return inverseShadingSet;
        }

        /// <summary>
        /// Finds where the horizontal row at integer y crosses the segment (x0,y0)-(x1,y1), writes
        /// the crossing into x and returns true. When it returns false, x is not written. The
        /// covered range is half-open: it includes the lower y end and excludes the upper one. A
        /// vertex shared by two triangle edges is therefore counted only once, so a covered row
        /// meets exactly two edges in FillTriangle.
        /// </summary>
        private static bool IntersectScanLine(int y, double x0, double y0, double x1, double y1, ref double x)
        {
            // Ignore zero span element
            if (y0 == y1)
            {
                // Horizontal edges produce no crossing. Skipping them also keeps the interpolation
                // below from dividing by zero.
                return false;
            }

            // Return false if no intersection
            if (y0 < y1)
            {
                // An edge with increasing y covers rows from y0 up to, but not including, y1.
                if (y < y0 || y >= y1)
                {
                    return false;
                }
            }
            else
            {
                // An edge stored in the opposite direction uses the same half-open rule with its
                // ends swapped, so the result does not depend on vertex order.
                if (y < y1 || y >= y0)
                {
                    return false;
                }
            }

            // Interpolate X value
            x = x0 + (x1 - x0) * (y - y0) / (y1 - y0);
            // Example: for the edge (10,0) to (20,10) at y = 5, x = 10 + 10 * 5 / 10 = 15.
            return true;
        }

        // Draw function based shading
        internal static void JoinBookmark(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            // Every pixel of the strip is mapped back into shading space. It is skipped when it
            // lands outside the Domain rectangle; otherwise it is coloured by evaluating the
            // shading at that point. Skipped pixels keep whatever the surface already held.
            var bitmap = surface.Bitmap;
            var inverseMatrix = GetInverseShadingMatrix(shading, matrix);
            if (inverseMatrix == null)
            {
                return;
            }

            // Without a Domain entry the rectangle [0 1 0 1] is used, read as xmin, xmax, ymin,
            // ymax. A Domain with fewer than four numbers draws nothing at all.
            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }

            double x0 = domain.GetElementAsNumber(0);
            double x1 = domain.GetElementAsNumber(1);
            double y0 = domain.GetElementAsNumber(2);
            double y1 = domain.GetElementAsNumber(3);

            int bitWidth = surface.Width;
            int bitHeight = surface.Height;

            var point = new double[2];
            // One buffer is reused for every pixel. Its first three bytes are the red, green and
            // blue that the packing below reads, and its fourth byte is preset to alpha.
            byte[] result = {0, 0, 0, (byte)alpha};

            for (int row = 0; row < bitHeight; row++)
            {
                for (int column = 0; column < bitWidth; column++)
                {
                    double x = column;
                    double y = row;

                    // The pixel is sampled at its integer column and row. TransformPoint
                    // overwrites x and y in place with the shading-space position.
                    inverseMatrix.TransformPoint(ref x, ref y);

                    // The range test is inclusive, so a point lying exactly on the Domain border
                    // is still evaluated.
                    if (x < x0 || x > x1 || y < y0 || y > y1)
                    {
                        continue;
                    }

                    point[0] = x;
                    point[1] = y;

                    // The two shading-space coordinates form the input point for CalculateColor.
                    // The components it returns are converted to 8-bit RGB in the next step.
                    double[] color = shading.CalculateColor(point);

                    shading.ColorSpace.ConvertToRgb(color, 0, result, 0, conversionMode);

                    // Packs the pixel as 0xAARRGGBB. For example, alpha 255 with RGB (16, 32, 64)
                    // gives 0xFF102040. The strip bitmap is an array of row arrays, so the row and
                    // column are indexed separately.
                    bitmap[row][column] = (alpha << 24) + (result[0] << 16) + (result[1] << 8) + (result[2]);
                }
            }
        }

        // Draw function based shading
        internal static void JoinBookmark(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            // Same per-pixel evaluation as the int strip overload, except that each pixel is
            // stored as four bytes inside its row array rather than as one packed int.
            var bitmap = surface.Bitmap;
            var inverseMatrix = GetInverseShadingMatrix(shading, matrix);
            if (inverseMatrix == null)
            {
                return;
            }

            // The Domain fallback and the four-number minimum are the same as in the int overload.
            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }

            double x0 = domain.GetElementAsNumber(0);
            double x1 = domain.GetElementAsNumber(1);
            double y0 = domain.GetElementAsNumber(2);
            double y1 = domain.GetElementAsNumber(3);

            int bitWidth = surface.Width;
            int bitHeight = surface.Height;

            var point = new double[2];
            // Byte 3 is set to alpha once, here, and this method never assigns it again. Each
            // copied pixel therefore ends with the alpha passed in.
            byte[] result = { 0, 0, 0, (byte)alpha };

            for (int row = 0; row < bitHeight; row++)
            {
                for (int column = 0; column < bitWidth; column++)
                {
                    double x = column;
                    double y = row;

                    // Each pixel is mapped through the combined inverse, so one call reaches
                    // shading space.
                    inverseMatrix.TransformPoint(ref x, ref y);

                    if (x < x0 || x > x1 || y < y0 || y > y1)
                    {
                        continue;
                    }

                    point[0] = x;
                    point[1] = y;

                    var color = shading.CalculateColor(point);

                    shading.ColorSpace.ConvertToRgb(color, 0, result, 0, conversionMode);

                    // column * 4 is the pixel's byte offset within its row. The bytes are written
                    // in the order R, G, B, alpha.
                    Buffer.BlockCopy(result, 0, bitmap[row], column * 4, 4);
                }
            }
        }

        // Draw axial shading
        internal static void CloseSolution(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            // Axial shading needs the two end points of its axis. A missing Coords entry, or one
            // with fewer than four numbers, draws nothing.
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            // The parameter range defaults to 0..1. It is replaced only when Domain holds at least
            // two numbers.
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

            int bitWidth = surface.Width;
            int bitHeight = surface.Height;

            // d is the squared length of the axis. A pixel's parameter is its projection onto the
            // axis divided by d, which gives 0 at the start point and 1 at the end point.
            var distX = x1 - x0;
            var distY = y1 - y0;
            var d = distX * distX + distY * distY;

            // Only the device matrix is inverted here, so each pixel maps back into the space in
            // which Coords are given.
            var inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();

            var bitmap = surface.Bitmap;

            // Channel positions inside each 4-byte table entry are B, G, R, A. As a little-endian
            // int this reads as 0xAARRGGBB, the same packing the function-based int path produces.
            const int aIndex = 3;
            const int rIndex = 2;
            const int gIndex = 1;
            const int bIndex = 0;

            var point = new[] { 0.0 };

            // The colour table is computed once per call, so the per-pixel loop only copies 4
            // bytes for each pixel.
            byte[] result = new byte[SampleCount * 4];
            byte[] colorBuffer = new byte[3];
            for (int i = 0; i < SampleCount; i++)
            {
                // Sample i is taken at t0 + (t1 - t0) * i / 256. With Domain 0..1, entry 0 is t =
                // 0 and entry 255 is t = 255/256.
                point[0] = (t1 - t0) * i / SampleCount + t0;
                var color = shading.CalculateColor(point);
                shading.ColorSpace.ConvertToRgb(color, 0, colorBuffer, 0, conversionMode);
                result[4 * i + aIndex] = (byte)alpha;
                result[4 * i + rIndex] = colorBuffer[0];
                result[4 * i + gIndex] = colorBuffer[1];
                result[4 * i + bIndex] = colorBuffer[2];
            }

            for (int row = 0; row < bitHeight; row++)
            {
                for (int column = 0; column < bitWidth; column++)
                {
                    // Get shading position
                    double x2 = column;
                    double y2 = row;
                    inverseMatrix.TransformPoint(ref x2, ref y2);
                    // The projection is scaled to the table range and truncated toward zero. With
                    // Coords 0 0 100 0, a pixel that maps to (50, y) gives 50 * 100 / 10000 = 0.5,
                    // times 255 = 127.5, so it uses entry 127.
                    int offset = (int)(((x2 - x0) * distX + (y2 - y0) * distY) / d * (SampleCount - 1));

                    // Check extend
                    if (offset < 0)
                    {
                        // Before the start point the pixel is left untouched unless Extend[0] is
                        // set. In that case it takes the colour of the first table entry.
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        offset = 0;
                    }
                    else if (offset >= SampleCount)
                    {
                        // Past the end of the table the same rule applies with Extend[1] and the
                        // last entry. An offset of exactly 255, reached for t from 1 up to just
                        // under 256/255, is still inside the table and is drawn without consulting
                        // Extend.
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        offset = SampleCount - 1;
                    }

                    // Copy to bitmap
                    Buffer.BlockCopy(result, offset * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        // Draw axial shading
        internal static void CloseSolution(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            // Same axial algorithm as the int strip overload. Only the byte order inside each
            // table entry differs.
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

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

            int bitWidth = surface.Width;
            int bitHeight = surface.Height;

            var distX = x1 - x0;
            var distY = y1 - y0;
            // The squared axis length is the divisor of every pixel's projection.
            var d = distX * distX + distY * distY;

            var inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();

            // Byte targets store R, G, B, A, so the table entries are laid out in that order and
            // copied straight into the row.
            const int rIndex = 0;
            const int gIndex = 1;
            const int bIndex = 2;
            const int aIndex = 3;

            var bitmap = surface.Bitmap;

            var point = new[] { 0.0 };

            byte[] result = new byte[SampleCount * 4];
            byte[] colorBuffer = new byte[3];
            for (int i = 0; i < SampleCount; i++)
            {
                // The table is sampled the same way as for the int overload, so both targets show
                // the same colours for the same shading.
                point[0] = (t1 - t0) * i / SampleCount + t0;
                var color = shading.CalculateColor(point);
                shading.ColorSpace.ConvertToRgb(color, 0, colorBuffer, 0, conversionMode);
                result[4 * i + aIndex] = (byte)alpha;
                result[4 * i + rIndex] = colorBuffer[0];
                result[4 * i + gIndex] = colorBuffer[1];
                result[4 * i + bIndex] = colorBuffer[2];
            }

            for (int row = 0; row < bitHeight; row++)
            {
                for (int column = 0; column < bitWidth; column++)
                {
                    double x2 = column;
                    double y2 = row;
                    inverseMatrix.TransformPoint(ref x2, ref y2);
                    // Pixels before the start point give negative offsets, and pixels beyond the
                    // end give offsets of 256 or more. Both cases are resolved by the Extend
                    // checks that follow.
                    int offset = (int)(((x2 - x0) * distX + (y2 - y0) * distY) / d * (SampleCount - 1));
                    if (offset < 0)
                    {
                        // A negative offset is drawn with entry 0 only when Extend[0] is set.
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        offset = 0;
                    }
                    else if (offset >= SampleCount)
                    {
                        // An offset past the table is drawn with entry 255 only when Extend[1] is
                        // set.
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        offset = SampleCount - 1;
                    }

                    // Copy to bitmap
                    Buffer.BlockCopy(result, offset * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        // Draw radial shading
        internal static void CloneCommand(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            // Radial shading needs two circles, given as x0 y0 r0 x1 y1 r1. Coords with fewer than
            // six numbers draws nothing.
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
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

            // A pixel p lies on the circle with centre c0 + s*(c1 - c0) and radius r0 + s*(r1 -
            // r0). Squaring and expanding this condition gives a*s^2 + b*s + c = 0. The
            // coefficient a = |c1 - c0|^2 - (r1 - r0)^2 does not depend on the pixel, so it is
            // computed once.
            var a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int bitWidth = surface.Width;
            int bitHeight = surface.Height;

            var inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();

            // extendInside is set when the start circle is larger and fully encloses the end
            // circle. That changes which root is preferred below.
            bool extendInside = false;
            // Check extending
            if (r0 > r1)
            {
                // The enclosure test compares the centre distance with r0 - r1. Example: circles
                // (0,0,100) and (10,0,20) have centre distance 10, which is less than 80, so
                // extendInside is true.
                if (Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    extendInside = true;
                }
            }

            // Int target layout: bytes B, G, R, A, matching the axial int table.
            const int rIndex = 2;
            const int gIndex = 1;
            const int bIndex = 0;
            const int aIndex = 3;

            var bitmap = surface.Bitmap;

            var point = new[] { 0.0 };

            byte[] result = new byte[SampleCount * 4];
            byte[] colorBuffer = new byte[3];
            for (int i = 0; i < SampleCount; i++)
            {
                // The table is sampled over the Domain exactly as in the axial case. It is indexed
                // by the root s found per pixel.
                point[0] = (t1 - t0) * i / SampleCount + t0;
                var color = shading.CalculateColor(point);
                shading.ColorSpace.ConvertToRgb(color, 0, colorBuffer, 0, conversionMode);
                result[4 * i + aIndex] = (byte)alpha;
                result[4 * i + rIndex] = colorBuffer[0];
                result[4 * i + gIndex] = colorBuffer[1];
                result[4 * i + bIndex] = colorBuffer[2];
            }

            for (int row = 0; row < bitHeight; row++)
            {
                for (int column = 0; column < bitWidth; column++)
                {
                    // Get shading position
                    double cX = column;
                    double cY = row;
                    inverseMatrix.TransformPoint(ref cX, ref cY);
                    // These are the pixel-dependent coefficients: b = -2*((p - c0)·(c1 - c0) +
                    // r0*(r1 - r0)) and c = |p - c0|^2 - r0^2.
                    double b = -2 * ((cX - x0) * (x1 - x0) + (cY - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double c = (cX - x0) * (cX - x0) + (cY - y0) * (cY - y0) - r0 * r0;
                    double s;
                    // Calculate S
                    if (a == 0)
                    {
                        // When a is zero the equation is linear, and its single root is used
                        // directly. This branch does not reach the negative-radius test below.
                        s = -c / b;
                    }
                    else
                    {
                        // A negative discriminant means no circle in the family passes through
                        // this pixel, so the pixel is left untouched.
                        double fac4acalc = b * b - 4 * a * c;
                        if (fac4acalc < 0)
                        {
                            continue;
                        }
                        double sqrtCalc = Math.Sqrt(fac4acalc);
                        double calc1, calc2;
                        // Dividing by a negative a reverses the order of the two roots. The
                        // branches swap their assignments so that calc1 is always the smaller root
                        // and calc2 the larger.
                        if (a > 0)
                        {
                            calc1 = (-b - sqrtCalc) / (2 * a);
                            calc2 = (-b + sqrtCalc) / (2 * a);
                        }
                        else
                        {
                            calc2 = (-b - sqrtCalc) / (2 * a);
                            calc1 = (-b + sqrtCalc) / (2 * a);
                        }

                        // When the start circle encloses the end circle, the smaller root is used
                        // if it is not before the start or if Extend[0] permits it. Otherwise the
                        // larger root is used if it is not past the end or if Extend[1] permits
                        // it. The other root is the fallback in each case.
                        if (extendInside)
                        {
                            if (calc1 >= 0 || shading.Extend[0])
                            {
                                s = calc1;
                            }
                            else
                            {
                                s = calc2;
                            }
                        }
                        else
                        {
                            if (calc2 <= 1 || shading.Extend[1])
                            {
                                s = calc2;
                            }
                            else
                            {
                                s = calc1;
                            }
                        }

                        // Invalid points
                        if (r0 + s * (r1 - r0) < 0)
                        {
                            // A root whose interpolated radius is negative describes no real
                            // circle, so the pixel is skipped.
                            continue;
                        }
                    }

                    // Worked example: both centres at (0,0), r0 = 0, r1 = 100, pixel at (50,0).
                    // Then a = -10000, b = 0, c = 2500, the discriminant is 1e8 and the roots are
                    // -0.5 and 0.5. calc2 = 0.5 is within 1, so s = 0.5, the radius is 50 and the
                    // offset is 127.
                    int offset = (int)(s * (SampleCount - 1));

                    // Check extend
                    if (offset < 0)
                    {
                        // A root before the start circle is drawn in the first table colour only
                        // when Extend[0] is set.
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        offset = 0;
                    }
                    // This is a separate if rather than an else, but it cannot fire after the
                    // branch above, because that branch leaves the offset at 0.
                    if (offset >= SampleCount)
                    {
                        // A root beyond the end circle is drawn in the last table colour only when
                        // Extend[1] is set.
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        offset = SampleCount - 1;
                    }

                    // Copy to bitmap
                    Buffer.BlockCopy(result, offset * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        // Draw radial shading
        internal static void CloneCommand(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            // Same radial algorithm as the int strip overload, writing R, G, B, A bytes into each
            // row array.
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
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

            // aX is the same pixel-independent quadratic coefficient as a in the int strip
            // overload.
            var aX = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int bitWidth = surface.Width;
            int bitHeight = surface.Height;

            var inverseShadingMatrix = new PdfMatrix(matrix);
            inverseShadingMatrix.Invert();

            // extendInside becomes true only when r0 exceeds r1 and the end circle lies wholly
            // inside the start circle.
            bool extendInside = false;
            // Check extending
            if (r0 > r1)
            {
                if (Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    extendInside = true;
                }
            }

            // Byte layout R, G, B, A, so table entries can be copied into the row unchanged.
            const int rIndex = 0;
            const int gIndex = 1;
            const int bIndex = 2;
            const int aIndex = 3;

            var bitmap = surface.Bitmap;

            var point = new[] { 0.0 };

            byte[] result = new byte[SampleCount * 4];
            byte[] colorBuffer = new byte[3];
            for (int i = 0; i < SampleCount; i++)
            {
                point[0] = (t1 - t0) * i / SampleCount + t0;
                var color = shading.CalculateColor(point);
                shading.ColorSpace.ConvertToRgb(color, 0, colorBuffer, 0, conversionMode);
                result[4 * i + aIndex] = (byte)alpha;
                result[4 * i + rIndex] = colorBuffer[0];
                result[4 * i + gIndex] = colorBuffer[1];
                result[4 * i + bIndex] = colorBuffer[2];
            }

            for (int row = 0; row < bitHeight; row++)
            {
                for (int column = 0; column < bitWidth; column++)
                {
                    // Get shading position
                    double cX = column;
                    double cY = row;
                    // Each pixel is mapped back into the space of the Coords circles before the
                    // quadratic is solved.
                    inverseShadingMatrix.TransformPoint(ref cX, ref cY);
                    double b = -2 * ((cX - x0) * (x1 - x0) + (cY - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double c = (cX - x0) * (cX - x0) + (cY - y0) * (cY - y0) - r0 * r0;
                    double s;
                    // Calculate S
                    if (aX == 0)
                    {
                        // The linear case keeps whatever value the division gives. The Extend
                        // checks below then decide whether it is drawn.
                        s = -c / b;
                    }
                    else
                    {
                        // The discriminant decides whether any circle of the family reaches the
                        // pixel.
                        double fac4acalc = b * b - 4 * aX * c;
                        if (fac4acalc < 0)
                        {
                            continue;
                        }
                        double sqrtCalc = Math.Sqrt(fac4acalc);
                        double calc1, calc2;
                        // calc1 ends up as the smaller root whatever the sign of aX.
                        if (aX > 0)
                        {
                            calc1 = (-b - sqrtCalc) / (2 * aX);
                            calc2 = (-b + sqrtCalc) / (2 * aX);
                        }
                        else
                        {
                            calc2 = (-b - sqrtCalc) / (2 * aX);
                            calc1 = (-b + sqrtCalc) / (2 * aX);
                        }

                        // The root is chosen by the same rule as in the int strip overload, so
                        // both targets resolve overlapping circles the same way.
                        if (extendInside)
                        {
                            if (calc1 >= 0 || shading.Extend[0])
                            {
                                s = calc1;
                            }
                            else
                            {
                                s = calc2;
                            }
                        }
                        else
                        {
                            if (calc2 <= 1 || shading.Extend[1])
                            {
                                s = calc2;
                            }
                            else
                            {
                                s = calc1;
                            }
                        }

                        // Invalid points
                        if (r0 + s * (r1 - r0) < 0)
                        {
                            // Pixels whose chosen circle would have a negative radius are skipped.
                            continue;
                        }
                    }

                    // s is scaled by 255 and truncated toward zero. For example, s = 0.25 gives
                    // offset 63.
                    int offset = (int)(s * (SampleCount - 1));
                    if (offset < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        offset = 0;
                    }
                    // Offsets of 256 or more fall back to entry 255 only when Extend[1] is set.
                    if (offset >= SampleCount)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        offset = SampleCount - 1;
                    }

                    // Copy to bitmap
                    Buffer.BlockCopy(result, offset * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        // Draw triangle field
        internal static void JoinDomain(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            // A false result from DisposeContext ends the call before any vertex is read.
            var tmpHelper = new DockingPaneConverter();
            if (!tmpHelper.DisposeContext(shading))
            {
                return;
            }

            // info holds the three vertices of the current triangle. DeleteMenuItem fills the
            // ComponentConverter passed to it and returns that vertex's flag.
            var info = new[] { new ComponentConverter(), new ComponentConverter(), new ComponentConverter() };

            // Vertices are read until RemoveDockingPane becomes true. Each pass reads one flagged
            // vertex, or three for flag 0, and then draws one triangle.
            while (!tmpHelper.RemoveDockingPane)
            {
                var tmpInfo = new ComponentConverter();
                int flag = tmpHelper.DeleteMenuItem(tmpInfo, matrix, conversionMode);

                // Flag 0 starts a fresh triangle from this vertex and the next two read. The flags
                // returned for those two are ignored.
                if (flag == 0)
                {
                    info[0] = tmpInfo;
                    for (int i = 1; i < 3; i++)
                    {
                        tmpHelper.DeleteMenuItem(info[i], matrix, conversionMode);
                    }
                }
                else
                {
                    // Flag 1 builds the next triangle from the last two vertices plus the new one.
                    // Any other nonzero flag keeps vertex 0, shifts the old vertex 2 into slot 1,
                    // and adds the new vertex.
                    if (flag == 1)
                    {
                        info[0] = info[1];
                    }
                    info[1] = info[2];
                    info[2] = tmpInfo;
                }

                // Each triangle is drawn as soon as it is complete, so later triangles paint over
                // earlier ones where they overlap.
                FillTriangle(surface, alpha, info);
            }
        }

        internal static void JoinDomain(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            // Same vertex handling as the int overload. Only the FillTriangle overload that
            // receives the triangles differs.
            var tmpHelper = new DockingPaneConverter();
            if (!tmpHelper.DisposeContext(shading))
            {
                return;
            }

            var info = new[] { new ComponentConverter(), new ComponentConverter(), new ComponentConverter() };

            while (!tmpHelper.RemoveDockingPane)
            {
                var tmpInfo = new ComponentConverter();
                // The returned flag decides how the new vertex combines with the vertices kept in
                // info.
                int flag = tmpHelper.DeleteMenuItem(tmpInfo, matrix, conversionMode);

                if (flag == 0)
                {
                    // With flag 0 the two following vertices are read directly into slots 1 and 2.
                    info[0] = tmpInfo;
                    for (int i = 1; i < 3; i++)
                    {
                        tmpHelper.DeleteMenuItem(info[i], matrix, conversionMode);
                    }
                }
                else
                {
                    // For flag 1 the old vertex 1 becomes vertex 0. Otherwise vertex 0 is kept.
                    if (flag == 1)
                    {
                        info[0] = info[1];
                    }
                    info[1] = info[2];
                    info[2] = tmpInfo;
                }

                // Each triangle is filled into the byte strip immediately.
                FillTriangle(surface, alpha, info);
            }
        }

        // Draw lattice/mesh field
        internal static void PrintDeployment(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            // VerticesPerRow defaults to 0 when absent. Fewer than two vertices per row cannot
            // form a cell, so nothing is drawn.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2)
            {
                return;
            }

            var tmpHelper = new DockingPaneConverter();
            if (!tmpHelper.DisposeContext(shading))
            {
                return;
            }

            // Two rows of vertices share one array: slots 0..n-1 and n..2n-1 take turns as the
            // current row and the next row.
            var info = new ComponentConverter[verticesPerRow * 2];
            for (int i = 0; i < info.Length; i++)
            {
                info[i] = new ComponentConverter();
            }

            // RegisterClient fills verticesPerRow vertices starting at the given slot and returns
            // a success flag. If the first row fails, nothing is drawn.
            if (!tmpHelper.RegisterClient(info, 0, verticesPerRow, matrix, conversionMode))
            {
                return;
            }

            int flag = 0;
            // The loop has no other exit. It ends only when RegisterClient fails to supply another
            // row.
            while (true)
            {
                // flag alternates between 0 and 1, so the row just read becomes the current row on
                // the next pass without any copying. With n = 3, the first pass reads into slots
                // 3..5 and the second into slots 0..2.
                int currentOffset = flag * verticesPerRow;
                int nextOffset = (1 - flag) * verticesPerRow;

                if (!tmpHelper.RegisterClient(info, nextOffset, verticesPerRow, matrix, conversionMode))
                {
                    return;
                }

                // Each cell between columns j-1 and j of two adjacent rows is split along the
                // diagonal from current j to next j-1 into two triangles.
                var subInfo = new ComponentConverter[3];
                for (int j = 1; j < verticesPerRow; j++)
                {
                    subInfo[0] = info[currentOffset + j];
                    subInfo[1] = info[nextOffset + j - 1];
                    subInfo[2] = info[currentOffset + j - 1];
                    FillTriangle(surface, alpha, subInfo);

                    // Only slot 2 changes for the second triangle. FillTriangle reads the array
                    // without keeping it, so the same three-slot array can be reused.
                    subInfo[2] = info[nextOffset + j];
                    FillTriangle(surface, alpha, subInfo);
                }

                flag = 1 - flag;
            }
        }

        // Draw lattice/mesh field
        internal static void PrintDeployment(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            // Same lattice walk as the int overload, drawing into a byte strip.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2)
            {
                return;
            }

            var tmpHelper = new DockingPaneConverter();
            if (!tmpHelper.DisposeContext(shading))
            {
                return;
            }

            // The array holds two rows, 2 * verticesPerRow vertices in all, each slot
            // pre-allocated for RegisterClient to fill.
            var info = new ComponentConverter[verticesPerRow * 2];
            for (int i = 0; i < info.Length; i++)
            {
                info[i] = new ComponentConverter();
            }

            if (!tmpHelper.RegisterClient(info, 0, verticesPerRow, matrix, conversionMode))
            {
                return;
            }

            int flag = 0;
            while (true)
            {
                int currentOffset = flag * verticesPerRow;
                int nextOffset = (1 - flag) * verticesPerRow;

                // Reading the next row into the slots not in use keeps the current row intact for
                // triangulation.
                if (!tmpHelper.RegisterClient(info, nextOffset, verticesPerRow, matrix, conversionMode))
                {
                    return;
                }

                var subInfo = new ComponentConverter[3];
                for (int j = 1; j < verticesPerRow; j++)
                {
                    // The first triangle of the cell uses current j, next j-1 and current j-1.
                    subInfo[0] = info[currentOffset + j];
                    subInfo[1] = info[nextOffset + j - 1];
                    subInfo[2] = info[currentOffset + j - 1];
                    FillTriangle(surface, alpha, subInfo);

                    subInfo[2] = info[nextOffset + j];
                    FillTriangle(surface, alpha, subInfo);
                }

                // The row just read becomes the current row for the next pass.
                flag = 1 - flag;
            }
        }

        /// <summary>
        /// Fills one triangle row by row. firstCancel serves as each vertex's y and lockInstance as
        /// its x, since these are the edge end points passed to IntersectScanLine. childSession,
        /// versionList and parentColor are interpolated linearly along the edges and then across
        /// each row as red, green and blue in the 0..1 range.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, ComponentConverter[] info)
        {
            // Find vertical extent
            double top = info[0].firstCancel, bot = info[0].firstCancel;
            for (int index = 1; index < 3; index++)
            {
                if (top > info[index].firstCancel)
                {
                    top = info[index].firstCancel;
                }

                if (bot < info[index].firstCancel)
                {
                    bot = info[index].firstCancel;
                }
            }
            // A triangle whose vertices all share one y has no rows to fill.
            if (top == bot)
            {
                return;
            }

            // Rows run from floor(top) to ceil(bot), clipped to the surface. Rows that touch the
            // triangle only at its extremes find fewer than two crossings and are skipped below.
            int y0 = (int)Math.Floor(top);
            int y1 = (int)Math.Ceiling(bot);
            if (y0 < 0)
            {
                y0 = 0;
            }
            int bitWidth = surface.Width;
            int bitHeight = surface.Height;

            var result = new byte[4];

            var edgeX = new double[3];
            var edgeC0 = new double[3];
            var edgeC1 = new double[3];
            var edgeC2 = new double[3];
            // Int target: bytes B, G, R, A, matching the axial and radial tables.
            int off0, off1, rIndex = 2, gIndex = 1, bIndex = 0, aIndex = 3;
            var bitmap = surface.Bitmap;
            result[aIndex] = (byte)alpha;
            // Rows past the bottom of the strip are dropped. If y0 is beyond the last row, the
            // loop body never runs.
            if (y1 >= bitHeight)
            {
                y1 = bitHeight - 1;
            }
            for (int row = y0; row <= y1; row++)
            {
                int edgeCount = 0;
                for (int count = 0; count < 3; count++)
                {
                    var v0 = info[count];
                    var v1 = info[(count + 1) % 3];
                    // Each of the three edges is tested in vertex order, wrapping from vertex 2
                    // back to vertex 0. edgeCount collects the crossings.
                    if (IntersectScanLine(row, v0.lockInstance, v0.firstCancel, v1.lockInstance, v1.firstCancel, ref edgeX[edgeCount]))
                    {
                        // Colour components use the same fraction along the edge as the x
                        // crossing, so each crossing carries the colour of the point where the row
                        // meets the edge.
                        edgeC0[edgeCount] = v0.childSession + (v1.childSession - v0.childSession) * (row - v0.firstCancel) / (v1.firstCancel - v0.firstCancel);
                        edgeC1[edgeCount] = v0.versionList + (v1.versionList - v0.versionList) * (row - v0.firstCancel) / (v1.firstCancel - v0.firstCancel);
                        edgeC2[edgeCount] = v0.parentColor + (v1.parentColor - v0.parentColor) * (row - v0.firstCancel) / (v1.firstCancel - v0.firstCancel);
                        edgeCount++;
                    }
                }

                // Only a row with exactly two crossings is filled.
                if (edgeCount == 2)
                {
                    int x0, x1;
                    // The crossings are ordered left to right. off0 and off1 record which
                    // crossing's colours belong to the left end.
                    if (edgeX[0] < edgeX[1])
                    {
                        x0 = (int)Math.Floor(edgeX[0]);
                        x1 = (int)Math.Ceiling(edgeX[1]);
                        off0 = 0;
                        off1 = 1;
                    }
                    else
                    {
                        x0 = (int)Math.Floor(edgeX[1]);
                        x1 = (int)Math.Ceiling(edgeX[0]);
                        off0 = 1;
                        off1 = 0;
                    }

                    // The span is clipped to the surface width. end is exclusive.
                    int start = x0;
                    int end = x1;
                    if (start < 0)
                    {
                        start = 0;
                    }
                    if (end > bitWidth)
                    {
                        end = bitWidth;
                    }

                    // This is the per-column colour step across the span. When the span is clipped
                    // on the left, the starting colour is advanced by the skipped columns, so
                    // clipping does not shift the gradient. For example, x0 = -3 with step 0.1 and
                    // start 0 gives a starting colour of c + 0.3.
                    double dM1 = (edgeC0[off1] - edgeC0[off0]) / (x1 - x0);
                    double dN1 = (edgeC1[off1] - edgeC1[off0]) / (x1 - x0);
                    double dE1 = (edgeC2[off1] - edgeC2[off0]) / (x1 - x0);
                    double m1 = edgeC0[off0] + (start - x0) * dM1;
                    double n1 = edgeC1[off0] + (start - x0) * dN1;
                    double e1 = edgeC2[off0] + (start - x0) * dE1;
                    // Each component is advanced before it is written, then scaled from 0..1 to
                    // 0..255. Adding 0.5 before truncation rounds to the nearest value, so 0.5
                    // becomes 128.
                    for (int column = start; column < end; column++)
                    {
                        m1 += dM1;
                        n1 += dN1;
                        e1 += dE1;

                        result[rIndex] = (byte)(m1 * 255 + 0.5);
                        result[gIndex] = (byte)(n1 * 255 + 0.5);
                        result[bIndex] = (byte)(e1 * 255 + 0.5);
                        // column * 4 is a byte offset, because Buffer.BlockCopy counts bytes even
                        // when the destination row is an int array.
                        Buffer.BlockCopy(result, 0, bitmap[row], column * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Same scanline fill as the int strip overload, but writing R, G, B, A bytes into each row
        /// array.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, ComponentConverter[] info)
        {
            // Find vertical extent
            double top = info[0].firstCancel, bot = info[0].firstCancel;
            for (int index = 1; index < 3; index++)
            {
                if (top > info[index].firstCancel)
                {
                    top = info[index].firstCancel;
                }

                if (bot < info[index].firstCancel)
                {
                    bot = info[index].firstCancel;
                }
            }
            if (top == bot)
            {
                return;
            }

            // Floor and ceiling widen the row range to whole pixels that cover the triangle's
            // vertical extent.
            int y0 = (int)Math.Floor(top);
            int y1 = (int)Math.Ceiling(bot);
            if (y0 < 0)
            {
                y0 = 0;
            }
            int bitWidth = surface.Width;
            int bitHeight = surface.Height;

            var result = new byte[4];

            var edgeX = new double[3];
            var edgeC0 = new double[3];
            var edgeC1 = new double[3];
            var edgeC2 = new double[3];
            // Byte target layout: R at 0, G at 1, B at 2, alpha at 3.
            int off0, off1, rIndex = 0, gIndex = 1, bIndex = 2, aIndex = 3;
            var bitmap = surface.Bitmap;
            result[aIndex] = (byte)alpha;
            if (y1 >= bitHeight)
            {
                y1 = bitHeight - 1;
            }
            for (int row = y0; row <= y1; row++)
            {
                int edgeCount = 0;
                for (int count = 0; count < 3; count++)
                {
                    var v0 = info[count];
                    var v1 = info[(count + 1) % 3];
                    // The crossing x is written into the next free slot of edgeX.
                    if (IntersectScanLine(row, v0.lockInstance, v0.firstCancel, v1.lockInstance, v1.firstCancel, ref edgeX[edgeCount]))
                    {
                        edgeC0[edgeCount] = v0.childSession + (v1.childSession - v0.childSession) * (row - v0.firstCancel) / (v1.firstCancel - v0.firstCancel);
                        edgeC1[edgeCount] = v0.versionList + (v1.versionList - v0.versionList) * (row - v0.firstCancel) / (v1.firstCancel - v0.firstCancel);
                        edgeC2[edgeCount] = v0.parentColor + (v1.parentColor - v0.parentColor) * (row - v0.firstCancel) / (v1.firstCancel - v0.firstCancel);
                        edgeCount++;
                    }
                }

                // Rows with fewer than two crossings are left untouched.
                if (edgeCount == 2)
                {
                    int x0, x1;
                    if (edgeX[0] < edgeX[1])
                    {
                        x0 = (int)Math.Floor(edgeX[0]);
                        x1 = (int)Math.Ceiling(edgeX[1]);
                        off0 = 0;
                        off1 = 1;
                    }
                    else
                    {
                        x0 = (int)Math.Floor(edgeX[1]);
                        x1 = (int)Math.Ceiling(edgeX[0]);
                        off0 = 1;
                        off1 = 0;
                    }

                    int start = x0;
                    int end = x1;
                    if (start < 0)
                    {
                        start = 0;
                    }
                    if (end > bitWidth)
                    {
                        end = bitWidth;
                    }

                    // The colour step divides by the unclipped span width x1 - x0.
                    double dM1 = (edgeC0[off1] - edgeC0[off0]) / (x1 - x0);
                    double dN1 = (edgeC1[off1] - edgeC1[off0]) / (x1 - x0);
                    double dE1 = (edgeC2[off1] - edgeC2[off0]) / (x1 - x0);
                    double m1 = edgeC0[off0] + (start - x0) * dM1;
                    double n1 = edgeC1[off0] + (start - x0) * dN1;
                    double e1 = edgeC2[off0] + (start - x0) * dE1;
                    for (int column = start; column < end; column++)
                    {
                        m1 += dM1;
                        n1 += dN1;
                        e1 += dE1;

                        // The components are converted from 0..1 to rounded bytes.
                        result[rIndex] = (byte)(m1 * 255 + 0.5);
                        result[gIndex] = (byte)(n1 * 255 + 0.5);
                        result[bIndex] = (byte)(e1 * 255 + 0.5);
                        // The four bytes go to the pixel's position column * 4 in the row.
                        Buffer.BlockCopy(result, 0, bitmap[row], column * 4, 4);
                    }
                }
            }
        }

        // Draw function based shading
        internal static void JoinBookmark(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            // Full-surface variant. The bitmap is one flat buffer addressed as row * Width +
            // column, and the concrete surface type decides the pixel format.
            var inverseMatrix = GetInverseShadingMatrix(shading, matrix);
            if (inverseMatrix == null)
            {
                return;
            }

            // Domain handling matches the strip overloads: [0 1 0 1] when absent, and nothing is
            // drawn if it has fewer than four numbers.
            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }

            double x0 = domain.GetElementAsNumber(0);
            double x1 = domain.GetElementAsNumber(1);
            double y0 = domain.GetElementAsNumber(2);
            double y1 = domain.GetElementAsNumber(3);

            int bitWidth = surface.Width;
            int bitHeight = surface.Height;

            var point = new double[2];
            byte[] result = {0, 0, 0, (byte) alpha};
            // An int surface receives packed 0xAARRGGBB ints. The byte branch below runs only when
            // the surface is not an int surface.
            var intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                var buffer = intSurface.Bitmap;
                for (int row = 0; row < bitHeight; row++)
                {
                    for (int column = 0; column < bitWidth; column++)
                    {
                        double x = column;
                        double y = row;

                        inverseMatrix.TransformPoint(ref x, ref y);

                        if (x < x0 || x > x1 || y < y0 || y > y1)
                        {
                            continue;
                        }

                        point[0] = x;
                        point[1] = y;

                        double[] color = shading.CalculateColor(point);

                        shading.ColorSpace.ConvertToRgb(color, 0, result, 0, conversionMode);

                        // Example index: with Width 100, pixel (column 5, row 2) is element 205.
                        buffer[row * bitWidth + column] = (alpha << 24) + (result[0] << 16) + (result[1] << 8) + (result[2]);
                    }
                }
                // Returning here keeps the byte branch from running for an int surface.
                return;
            }

            // A surface of neither type has no pixels written.
            var byteSurface = surface as PdfByteRenderingSurface;
            if (byteSurface != null)
            {
                var buffer = byteSurface.Bitmap;
                for (int row = 0; row < bitHeight; row++)
                {
                    for (int column = 0; column < bitWidth; column++)
                    {
                        double x = column;
                        double y = row;

                        inverseMatrix.TransformPoint(ref x, ref y);

                        if (x < x0 || x > x1 || y < y0 || y > y1)
                        {
                            continue;
                        }

                        point[0] = x;
                        point[1] = y;

                        var color = shading.CalculateColor(point);

                        shading.ColorSpace.ConvertToRgb(color, 0, result, 0, conversionMode);

                        // The byte offset is four times the pixel index, so pixel 205 starts at
                        // byte 820.
                        Buffer.BlockCopy(result, 0, buffer, (row * bitWidth + column)*4, 4);
                    }
                }
                return;
            }
        }

        // Draw axial shading
        internal static void CloseSolution(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            // Full-surface axial shading, resolving the pixel format once and then sharing one
            // table build and one pixel loop.
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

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

            int bitWidth = surface.Width;
            int bitHeight = surface.Height;

            var distX = x1 - x0;
            var distY = y1 - y0;
            var d = distX * distX + distY * distY;

            var inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();

            // Holding the buffer as Array lets one Buffer.BlockCopy call serve both int[] and
            // byte[], since BlockCopy works in bytes on any primitive array.
            Array bitmap = null;
            int rInd=0, gInd=0, bInd=0, aInd=0;
            var intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                bitmap = intSurface.Bitmap;
                aInd = 3;
                rInd = 2;
                gInd = 1;
                bInd = 0;
            }
            else
            {
                var byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    rInd = 0;
                    gInd = 1;
                    bInd = 2;
                    aInd = 3;
                    bitmap = byteSurface.Bitmap;
                }
            }
            // bitmap stays null for other surface types, and then nothing is drawn.
            if (bitmap != null)
            {
                var point = new[] {0.0};

                byte[] result = new byte[SampleCount*4];
                byte[] colorBuffer = new byte[3];
                for (int i = 0; i < SampleCount; i++)
                {
                    // Entry i is at t0 + (t1 - t0) * i / 256, the same sampling the strip
                    // overloads use.
                    point[0] = (t1 - t0)*i/SampleCount + t0;
                    var color = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(color, 0, colorBuffer, 0, conversionMode);
                    result[4*i + aInd] = (byte) alpha;
                    result[4*i + rInd] = colorBuffer[0];
                    result[4*i + gInd] = colorBuffer[1];
                    result[4*i + bInd] = colorBuffer[2];
                }

                for (int row = 0; row < bitHeight; row++)
                {
                    for (int column = 0; column < bitWidth; column++)
                    {
                        // Get shading position
                        double x2 = column;
                        double y2 = row;
                        inverseMatrix.TransformPoint(ref x2, ref y2);
                        // Same projection onto the axis, scaled to 0..255 and truncated toward
                        // zero.
                        int offset = (int)(((x2 - x0)*distX + (y2 - y0)*distY)/d*(SampleCount - 1));

                        // Check extend
                        if (offset < 0)
                        {
                            // The Extend flags decide whether pixels before the start or past the
                            // end take the end colours or are skipped.
                            if (!shading.Extend[0])
                            {
                                continue;
                            }

                            offset = 0;
                        }
                        else if (offset >= SampleCount)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }

                            offset = SampleCount - 1;
                        }

                        // Copy to bitmap
                        Buffer.BlockCopy(result, offset*4, bitmap, (row*bitWidth + column)*4, 4);
                    }
                }
            }
        }

        // Draw radial shading
        internal static void CloneCommand(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            // Full-surface radial shading. It solves the same per-pixel quadratic as the strip
            // overloads and copies from the same kind of table.
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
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

            // aX depends only on the two circles, so it is computed once for all pixels.
            var aX = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int bitWidth = surface.Width;
            int bitHeight = surface.Height;

            var inverseShadingMatrix = new PdfMatrix(matrix);
            inverseShadingMatrix.Invert();

            // extendInside is set when the start circle encloses the end circle, which makes the
            // smaller root preferred.
            bool extendInside = false;
            // Check extending
            if (r0 > r1)
            {
                if (Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    extendInside = true;
                }
            }
            // The int surface uses B, G, R, A bytes and the byte surface uses R, G, B, A. A null
            // bitmap skips drawing entirely.
            Array bitmap = null;
            int rInd = 0, gInd = 0, bInd = 0, aInd = 0;
            var intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                bitmap = intSurface.Bitmap;
                aInd = 3;
                rInd = 2;
                gInd = 1;
                bInd = 0;
            }
            else
            {
                var byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    rInd = 0;
                    gInd = 1;
                    bInd = 2;
                    aInd = 3;
                    bitmap = byteSurface.Bitmap;
                }
            }
            if (bitmap != null)
            {
                var point = new[] {0.0};

                byte[] result = new byte[SampleCount*4];
                byte[] colorBuffer = new byte[3];
                for (int i = 0; i < SampleCount; i++)
                {
                    point[0] = (t1 - t0)*i/SampleCount + t0;
                    var color = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(color, 0, colorBuffer, 0, conversionMode);
                    result[4*i + aInd] = (byte) alpha;
                    result[4*i + rInd] = colorBuffer[0];
                    result[4*i + gInd] = colorBuffer[1];
                    result[4*i + bInd] = colorBuffer[2];
                }

                for (int row = 0; row < bitHeight; row++)
                {
                    for (int column = 0; column < bitWidth; column++)
                    {
                        // Get shading position
                        double cX = column;
                        double cY = row;
                        inverseShadingMatrix.TransformPoint(ref cX, ref cY);
                        // b and c depend on the pixel's position relative to the first circle.
                        double b = -2*((cX - x0)*(x1 - x0) + (cY - y0)*(y1 - y0) + r0*(r1 - r0));
                        double c = (cX - x0)*(cX - x0) + (cY - y0)*(cY - y0) - r0*r0;
                        double s;
                        // Calculate S
                        if (aX == 0)
                        {
                            s = -c/b;
                        }
                        else
                        {
                            // A negative discriminant means no circle passes through the pixel.
                            double fac4acalc = b*b - 4*aX*c;
                            if (fac4acalc < 0)
                            {
                                continue;
                            }
                            double sqrtCalc = Math.Sqrt(fac4acalc);
                            double calc1, calc2;
                            // The root order is normalised so that calc1 is the smaller root.
                            if (aX > 0)
                            {
                                calc1 = (-b - sqrtCalc)/(2*aX);
                                calc2 = (-b + sqrtCalc)/(2*aX);
                            }
                            else
                            {
                                calc2 = (-b - sqrtCalc)/(2*aX);
                                calc1 = (-b + sqrtCalc)/(2*aX);
                            }

                            // With an enclosing start circle the smaller root is tried first;
                            // otherwise the larger root is tried first.
                            if (extendInside)
                            {
                                if (calc1 >= 0 || shading.Extend[0])
                                {
                                    s = calc1;
                                }
                                else
                                {
                                    s = calc2;
                                }
                            }
                            else
                            {
                                if (calc2 <= 1 || shading.Extend[1])
                                {
                                    s = calc2;
                                }
                                else
                                {
                                    s = calc1;
                                }
                            }

                            // Invalid points
                            if (r0 + s*(r1 - r0) < 0)
                            {
                                continue;
                            }
                        }

                        // 255 equals SampleCount - 1, the same scale the strip overloads use. For
                        // example, s = 1 gives entry 255.
                        int offset = (int)(s*255);
                        if (offset < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }

                            offset = 0;
                        }
                        // Offsets of 256 or more are clamped to entry 255 when Extend[1] is set,
                        // and skipped otherwise.
                        if (offset >= SampleCount)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }

                            offset = SampleCount - 1;
                        }

                        // Copy to bitmap
                        Buffer.BlockCopy(result, offset*4, bitmap, (row*bitWidth + column)*4, 4);
                    }
                }
            }
        }

        // Draw triangle field
        internal static void JoinDomain(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            // Full-surface triangle mesh. The vertex stream is walked exactly as in the strip
            // overloads, and triangles go to the untyped FillTriangle.
            var tmpHelper = new DockingPaneConverter();
            if (!tmpHelper.DisposeContext(shading))
            {
                return;
            }

            var info = new[] { new ComponentConverter(), new ComponentConverter(), new ComponentConverter() };

            while (!tmpHelper.RemoveDockingPane)
            {
                var tmpInfo = new ComponentConverter();
                int flag = tmpHelper.DeleteMenuItem(tmpInfo, matrix, conversionMode);
                // Flag 0 reads two more vertices to complete a fresh triangle. Other flags reuse
                // two vertices from the previous triangle.
                if (flag == 0)
                {
                    info[0] = tmpInfo;
                    for (int i = 1; i < 3; i++)
                    {
                        tmpHelper.DeleteMenuItem(info[i], matrix, conversionMode);
                    }
                }
                else
                {
                    if (flag == 1)
                    {
                        info[0] = info[1];
                    }
                    info[1] = info[2];
                    info[2] = tmpInfo;
                }
                // Each completed triangle is drawn before the next vertex is read.
                FillTriangle(surface, alpha, info);
            }
        }
        // Draw lattice/mesh field
        internal static void PrintDeployment(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
        {
            // Full-surface lattice mesh. A row count below two draws nothing.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2)
            {
                return;
            }

            var tmpHelper = new DockingPaneConverter();
            if (!tmpHelper.DisposeContext(shading))
            {
                return;
            }

            // Two rows of vertex slots, swapped by offset rather than by copying.
            var info = new ComponentConverter[verticesPerRow * 2];
            for (int i = 0; i < info.Length; i++)
            {
                info[i] = new ComponentConverter();
            }

            if (!tmpHelper.RegisterClient(info, 0, verticesPerRow, matrix, conversionMode))
            {
                return;
            }
            int flag = 0;
            while (true)
            {
                int currentOffset = flag * verticesPerRow;
                int nextOffset = (1 - flag) * verticesPerRow;

                // The loop ends when no further row can be read.
                if (!tmpHelper.RegisterClient(info, nextOffset, verticesPerRow, matrix, conversionMode))
                {
                    return;
                }

                var subInfo = new ComponentConverter[3];
                for (int j = 1; j < verticesPerRow; j++)
                {
                    // Each cell yields two triangles that share the diagonal from current j to
                    // next j-1.
                    subInfo[0] = info[currentOffset + j];
                    subInfo[1] = info[nextOffset + j - 1];
                    subInfo[2] = info[currentOffset + j - 1];
                    FillTriangle(surface, alpha, subInfo);

                    subInfo[2] = info[nextOffset + j];
                    FillTriangle(surface, alpha, subInfo);
                }

                flag = 1 - flag;
            }
        }
        /// <summary>
        /// Full-surface scanline fill. It picks the byte layout from the surface type, then fills
        /// rows the same way as the strip overloads, writing into one flat buffer.
        /// </summary>
        private static void FillTriangle(PdfRenderingSurface surface, int alpha, ComponentConverter[] info)
        {
            // Find vertical extent
            double top = info[0].firstCancel, bot = info[0].firstCancel;
            for (int index = 1; index < 3; index++)
            {
                if (top > info[index].firstCancel)
                {
                    top = info[index].firstCancel;
                }

                if (bot < info[index].firstCancel)
                {
                    bot = info[index].firstCancel;
                }
            }
            // A zero-height triangle is skipped before any buffer work is done.
            if (top == bot)
            {
                return;
            }

            // The row range is widened to whole pixels and clipped to the top of the surface.
            int y0 = (int)Math.Floor(top);
            int y1 = (int)Math.Ceiling(bot);
            if (y0 < 0)
            {
                y0 = 0;
            }
            int bitWidth = surface.Width;
            int bitHeight = surface.Height;

            var result = new byte[4];


            var edgeX = new double[3];
            var edgeC0 = new double[3];
            var edgeC1 = new double[3];
            var edgeC2 = new double[3];
            // The channel indices start at 0 and are set once the surface type is known.
            int off0, off1, rIndex = 0, gIndex = 0, bIndex = 0, aIndex = 0;
            Array bitmap = null;
            var intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                bitmap = intSurface.Bitmap;
                aIndex = 3;
                rIndex = 2;
                gIndex = 1;
                bIndex = 0;
            }
            else
            {
                var byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    rIndex = 0;
                    gIndex = 1;
                    bIndex = 2;
                    aIndex = 3;
                    bitmap = byteSurface.Bitmap;
                }
            }
            // Alpha is written once. Only the colour bytes change from pixel to pixel.
            result[aIndex] = (byte)alpha;
            if (y1 >= bitHeight)
            {
                y1 = bitHeight - 1;
            }
            for (int row = y0; row <= y1; row++)
            {
                int edgeCount = 0;
                for (int count = 0; count < 3; count++)
                {
                    var v0 = info[count];
                    var v1 = info[(count + 1) % 3];
                    // The same half-open crossing test as the strip overloads, one test per edge.
                    if (IntersectScanLine(row, v0.lockInstance, v0.firstCancel, v1.lockInstance, v1.firstCancel, ref edgeX[edgeCount]))
                    {
                        edgeC0[edgeCount] = v0.childSession + (v1.childSession - v0.childSession) * (row - v0.firstCancel) / (v1.firstCancel - v0.firstCancel);
                        edgeC1[edgeCount] = v0.versionList + (v1.versionList - v0.versionList) * (row - v0.firstCancel) / (v1.firstCancel - v0.firstCancel);
                        edgeC2[edgeCount] = v0.parentColor + (v1.parentColor - v0.parentColor) * (row - v0.firstCancel) / (v1.firstCancel - v0.firstCancel);
                        edgeCount++;
                    }
                }

                // A row is filled only when exactly two edges cross it.
                if (edgeCount == 2)
                {
                    int x0, x1;
                    if (edgeX[0] < edgeX[1])
                    {
                        x0 = (int)Math.Floor(edgeX[0]);
                        x1 = (int)Math.Ceiling(edgeX[1]);
                        off0 = 0;
                        off1 = 1;
                    }
                    else
                    {
                        x0 = (int)Math.Floor(edgeX[1]);
                        x1 = (int)Math.Ceiling(edgeX[0]);
                        off0 = 1;
                        off1 = 0;
                    }

                    int start = x0;
                    int end = x1;
                    if (start < 0)
                    {
                        start = 0;
                    }
                    if (end > bitWidth)
                    {
                        end = bitWidth;
                    }

                    // The colour steps are taken over the unclipped span, so left clipping keeps
                    // the gradient aligned.
                    double dM1 = (edgeC0[off1] - edgeC0[off0]) / (x1 - x0);
                    double dN1 = (edgeC1[off1] - edgeC1[off0]) / (x1 - x0);
                    double dE1 = (edgeC2[off1] - edgeC2[off0]) / (x1 - x0);
                    double m1 = edgeC0[off0] + (start - x0) * dM1;
                    double n1 = edgeC1[off0] + (start - x0) * dN1;
                    double e1 = edgeC2[off0] + (start - x0) * dE1;
                    for (int column = start; column < end; column++)
                    {
                        m1 += dM1;
                        n1 += dN1;
                        e1 += dE1;

                        result[rIndex] = (byte)(m1 * 255 + 0.5);
                        result[gIndex] = (byte)(n1 * 255 + 0.5);
                        result[bIndex] = (byte)(e1 * 255 + 0.5);
                        // The byte offset (row * Width + column) * 4 addresses the pixel in both
                        // int[] and byte[] buffers.
                        Buffer.BlockCopy(result, 0, bitmap, (row * bitWidth + column) * 4, 4);
                    }
                }
            }
        }
    }
}
