/*
 * Rasterizes PDF shadings into 32-bit pixel bitmaps, either by sampling every output pixel or by
 * filling triangles scanline by scanline. Each shading kind has three overloads that differ only
 * in the target: a strip surface with int rows, a strip surface with byte rows, and a general
 * surface that is cast to a flat int or byte bitmap. Pixels are mapped back to shading space by
 * inverting the supplied rendering matrix. Colors come from the shading's CalculateColor and
 * ColorSpace.ConvertToRgb, and the caller's alpha (idCount) is placed in each pixel's alpha byte.
 * Axial and radial fills first build a 256-entry color table, while mesh fills pull vertices from
 * a PluginContext and pass each triangle to LoadConfig, which uses RegisterDeployment to find edge
 * crossings.
 */
using System;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    internal class NodeSite
    {
        /// <summary>
        /// Number of entries in the color lookup tables built by the axial and radial fills; each
        /// entry holds four bytes. The loops write it as NodeSite.activeNames because every
        /// method's first parameter has the same name and hides the constant.
        /// </summary>
        internal const int activeNames = 256;

        /// <summary>
        /// Builds the matrix that takes a device pixel to a point in the shading's own coordinate
        /// space, where the function-based fill tests Domain. The shading's Matrix array supplies
        /// six numbers when present; otherwise the default PdfMatrix is used. The rendering matrix
        /// and the shading matrix are each inverted, and the two inverses are combined by Multiply
        /// with its flag set.
        /// </summary>
        private static MivaFen.Graphics.PdfMatrix UncheckBookmark(MivaFen.Rendering.Core.GraphicShading activeNames, MivaFen.Graphics.PdfMatrix colorHeader)
        {
            MivaFen.Graphics.PdfMatrix shadingMatrix = new MivaFen.Graphics.PdfMatrix();

            // The as cast gives null when the Matrix entry is not an array, and shadingMatrix then
            // keeps its default value.
            MivaFen.Core.Cos.PdfCosArray matrixArray = activeNames.CosShading[MivaFen.Core.PdfNames.Matrix] as MivaFen.Core.Cos.PdfCosArray;

            if (matrixArray != null)
            {
                // Entries 0 to 5 are taken in the PDF matrix order a, b, c, d, e, f.
                shadingMatrix = new MivaFen.Graphics.PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
            }

            // Inverting the rendering matrix turns a device pixel back into the user-space point
            // that was drawn there.
            MivaFen.Graphics.PdfMatrix renderingMatrix = new MivaFen.Graphics.PdfMatrix(colorHeader);
            renderingMatrix.Invert();

            // Inverting the shading matrix then carries that user-space point into shading space,
            // the space in which Domain is expressed.
            MivaFen.Graphics.PdfMatrix matrix = new MivaFen.Graphics.PdfMatrix(shadingMatrix);
            matrix.Invert();

            renderingMatrix.Multiply(matrix, true);
            return renderingMatrix;
        }

        /// <summary>
        /// Intersects one triangle edge with the integer row activeNames and writes the edge's x at
        /// that row into logInitialized. The edge runs from (colorHeader, versionSet) to (idCount,
        /// previousKeywords), so versionSet and previousKeywords are the endpoint y values. It
        /// returns false and leaves logInitialized unchanged when the edge is horizontal or the row
        /// lies outside the edge's y range. Both ends of that range count as inside. Example: edge
        /// (10, 0) to (20, 10) at row 5 gives 10 + (20 - 10) * (5 - 0) / (10 - 0) = 15.
        /// </summary>
        private static bool RegisterDeployment(int activeNames, double colorHeader, double versionSet, double idCount, double previousKeywords, ref double logInitialized)
        {
            // A horizontal edge cannot be crossed at a single x and would divide by zero below, so
            // it reports no hit.
            if (versionSet == previousKeywords)
                return false;

            // The range test is written for both edge directions, so callers need not sort the
            // endpoints by y.
            if (versionSet < previousKeywords)
            {
                if (activeNames < versionSet || activeNames > previousKeywords)
                    return false;
            }
            else
            {
                if (activeNames < previousKeywords || activeNames > versionSet)
                    return false;
            }

            // Linear interpolation by the fraction of the way from the first endpoint's y to the
            // second's. The int row is promoted to double, so the result keeps its fractional
            // part.
            logInitialized = (colorHeader + (idCount - colorHeader) * (activeNames - versionSet) / (previousKeywords - versionSet));
            return true;
        }

        /// <summary>
        /// Paints a function-based shading into a strip surface with one int per pixel. Each pixel
        /// (k, j) is mapped through the matrix from UncheckBookmark. A pixel that lands outside the
        /// Domain rectangle is skipped; otherwise it is colored by evaluating the shading function
        /// at the mapped point. idCount is the alpha, and previousKeywords is passed unchanged to
        /// ConvertToRgb.
        /// </summary>
        internal static void SplitPlugin(MivaFen.Rendering.Core.GraphicShading activeNames, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> colorHeader, MivaFen.Graphics.PdfMatrix versionSet, int idCount, int previousKeywords)
        {
            MivaFen.Graphics.PdfMatrix toShading = UncheckBookmark(activeNames, versionSet);
            if (toShading == null)
                return;

            // Domain is read as [xMin xMax yMin yMax]. When the entry is absent or is not an
            // array, the unit square 0 1 0 1 is used.
            MivaFen.Core.Cos.PdfCosArray domain = activeNames.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray ?? new MivaFen.Core.Cos.PdfCosArray(0, 1, 0, 1);

            // A Domain with fewer than four numbers cannot bound both axes, so nothing is painted.
            if (domain.Length < 4)
                return;

            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);

            int width = colorHeader.Width;
            int height = colorHeader.Height;

            double[] input = new double[2];
            double[] components;
            byte[] rgba = new byte[4];
            rgba[3] = (byte)idCount;

            int[][] bitmap = colorHeader.Bitmap;

            for (int j = 0; j < height; j++)
            {
                for (int k = 0; k < width; k++)
                {
                    // The pixel's integer corner is sampled, not its center. TransformPoint
                    // replaces x and y with the shading-space point.
                    double x = k;
                    double y = j;

                    toShading.TransformPoint(ref x, ref y);

                    // Each bound is inclusive, so a point exactly on the Domain edge is painted.
                    // Points outside leave the existing pixel as it was.
                    if (x < xMin)
                        continue;
                    if (x > xMax)
                        continue;
                    if (y < yMin)
                        continue;
                    if (y > yMax)
                        continue;

                    input[0] = x;
                    input[1] = y;

                    // The function receives the two shading-space coordinates as inputs and
                    // returns components in the shading's color space, which ConvertToRgb turns
                    // into red, green and blue bytes.
                    components = activeNames.CalculateColor(input);
                    activeNames.ColorSpace.ConvertToRgb(components, 0, rgba, 0, previousKeywords);
                    // Packs the pixel as 0xAARRGGBB, with idCount in the top byte followed by red,
                    // green and blue. Example: idCount 255 with rgb (16, 32, 48) gives 0xFF102030.
                    bitmap[j][k] = (idCount << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                }
            }
        }

        /// <summary>
        /// Same sampling and Domain test as the int-row overload, but each pixel is four bytes in a
        /// byte row, stored as red, green, blue, alpha.
        /// </summary>
        internal static void SplitPlugin(MivaFen.Rendering.Core.GraphicShading activeNames, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> colorHeader, MivaFen.Graphics.PdfMatrix versionSet, int idCount, int previousKeywords)
        {
            MivaFen.Graphics.PdfMatrix toShading = UncheckBookmark(activeNames, versionSet);

            if (toShading == null)
                return;

            MivaFen.Core.Cos.PdfCosArray domain = activeNames.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray ?? new MivaFen.Core.Cos.PdfCosArray(0, 1, 0, 1);

            if (domain.Length < 4)
                return;

            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);

            int width = colorHeader.Width;
            int height = colorHeader.Height;

            double[] input = new double[2];
            double[] components;
            byte[] rgba = new byte[4];
            // The fourth of the four bytes copied for each pixel, so the alpha travels with every
            // block copy below.
            rgba[3] = (byte)idCount;

            byte[][] bitmap = colorHeader.Bitmap;

            for (int j = 0; j < height; j++)
            {
                for (int k = 0; k < width; k++)
                {
                    double x = k;
                    double y = j;

                    toShading.TransformPoint(ref x, ref y);

                    if (x < xMin)
                        continue;
                    if (x > xMax)
                        continue;
                    if (y < yMin)
                        continue;
                    if (y > yMax)
                        continue;

                    input[0] = x;
                    input[1] = y;

                    components = activeNames.CalculateColor(input);

                    activeNames.ColorSpace.ConvertToRgb(components, 0, rgba, 0, previousKeywords);

                    // Copies the red, green and blue bytes together with the alpha byte to byte
                    // offset k * 4 of row j.
                    System.Buffer.BlockCopy(rgba, 0, bitmap[j], k * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints an axial shading into an int-row strip. Coords gives the axis from (x0, y0) to
        /// (x1, y1), and Domain gives the parameter range t0..t1 passed to the function (0..1 by
        /// default). The function is sampled once into a 256-entry table. Each pixel is then
        /// projected onto the axis and its table entry copied, so the function is not called per
        /// pixel. Extend[0] and Extend[1] decide whether pixels before the start or past the end
        /// get the end colors or are left untouched.
        /// </summary>
        internal static void RebuildMethod(MivaFen.Rendering.Core.GraphicShading activeNames, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> colorHeader, MivaFen.Graphics.PdfMatrix versionSet, int idCount, int previousKeywords)
        {
            MivaFen.Core.Cos.PdfCosArray coords = activeNames.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;

            // Four numbers are needed for the two axis endpoints; otherwise nothing is drawn.
            if (coords == null || coords.Length < 4)
                return;

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);
            double t0 = 0.0;
            double t1 = 1.0;

            MivaFen.Core.Cos.PdfCosArray domain = activeNames.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;

            // Only two Domain entries are read. A shorter or missing array keeps t0 = 0 and t1 =
            // 1.
            if (domain != null && domain.Length > 1)
            {
                t0 = domain.GetElementAsNumber(0);
                t1 = domain.GetElementAsNumber(1);
            }

            int width = colorHeader.Width;
            int height = colorHeader.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;
            // Squared axis length, the divisor that turns the dot product below into a fraction of
            // the axis.
            double lengthSquared = dx * dx + dy * dy;

            // The inverse rendering matrix maps each device pixel to the space in which Coords is
            // given.
            MivaFen.Graphics.PdfMatrix inverse = new MivaFen.Graphics.PdfMatrix(versionSet);
            inverse.Invert();

            int[][] bitmap = colorHeader.Bitmap;

            // Byte positions inside each 4-byte table entry. Because int rows are filled by byte
            // copies, alpha at byte 3 and red, green and blue at bytes 2, 1 and 0 read back as
            // 0xAARRGGBB on a little-endian machine. This is the same value the function-based
            // fill packs arithmetically.
            int offset2 = 3;
            int offset3 = 2;
            int offset4 = 1;
            int offset5 = 0;

            double[] input = new double[1];
            double[] components;

            byte[] linear = new byte[256 * 4];
            byte[] rgb;

            for (int i = 0; i < NodeSite.activeNames; i++)
            {
                // Entry i samples t = t0 + (t1 - t0) * i / 256. Entry 0 is therefore t0 and entry
                // 255 falls just short of t1; with Domain 0..1, entry 128 samples 0.5.
                input[0] = (t1 - t0) * i / 256.0 + t0;

                components = activeNames.CalculateColor(input);

                // A new three-byte buffer for each entry receives the red, green and blue result.
                rgb = new byte[3];
                activeNames.ColorSpace.ConvertToRgb(components, 0, rgb, 0, previousKeywords);

                linear[4 * i + offset2] = (byte)idCount;
                linear[4 * i + offset3] = rgb[0];
                linear[4 * i + offset4] = rgb[1];
                linear[4 * i + offset5] = rgb[2];
            }

            for (int j = 0; j < height; j++)
            {
                for (int k = 0; k < width; k++)
                {
                    double x = k;
                    double y = j;

                    // x and y become the pixel's position in the space of the axis coordinates.
                    inverse.TransformPoint(ref x, ref y);

                    // Projects the point onto the axis: the dot product with (dx, dy), divided by
                    // the squared length, is 0 at the start point and 1 at the end. The fraction
                    // is then scaled by 255 and truncated toward zero. Example: axis (0, 0) to
                    // (100, 0) and point (50, 10) give 5000 / 10000 = 0.5, which becomes index
                    // 127. Because of the truncation, fractions down to about -1/255 still give
                    // index 0.
                    int index = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255.0);

                    // Before the start of the axis, the pixel gets entry 0 only when Extend[0] is
                    // set; otherwise it keeps its old value.
                    if (index < 0)
                    {
                        if (!activeNames.Extend[0])
                            continue;

                        index = 0;
                    }
                    else if (index >= 256)
                    {
                        // An index of 256 or more needs a fraction of at least 256/255. Fractions
                        // from 1 up to that value therefore still take entry 255 without checking
                        // Extend[1].
                        if (!activeNames.Extend[1])
                            continue;

                        index = 255;
                    }

                    // Copies the four table bytes to byte offset k * 4 of row j, which in an int
                    // row is exactly element k.
                    System.Buffer.BlockCopy(linear, index * 4, bitmap[j], k * 4, 4);
                }
            }
        }

        /// <summary>
        /// Axial fill for byte-row strips. It matches the int-row version except that table entries
        /// are laid out red, green, blue, alpha to follow the surface's byte order.
        /// </summary>
        internal static void RebuildMethod(MivaFen.Rendering.Core.GraphicShading activeNames, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> colorHeader, MivaFen.Graphics.PdfMatrix versionSet, int idCount, int previousKeywords)
        {
            MivaFen.Core.Cos.PdfCosArray coords = activeNames.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;

            if (coords == null || coords.Length < 4)
                return;

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);
            double t0 = 0.0;
            double t1 = 1.0;

            MivaFen.Core.Cos.PdfCosArray domain = activeNames.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            int width = colorHeader.Width;
            int height = colorHeader.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;
            double lengthSquared = dx * dx + dy * dy;

            MivaFen.Graphics.PdfMatrix inverse = new MivaFen.Graphics.PdfMatrix(versionSet);
            inverse.Invert();

            // Byte surfaces store each pixel as red, green, blue, alpha in that order, so the
            // table uses that layout directly.
            int offset1 = 0;
            int offset2 = 1;
            int offset3 = 2;
            int offset4 = 3;

            byte[][] bitmap = colorHeader.Bitmap;

            double[] input = new double[1];
            double[] components;

            byte[] linear = new byte[256 * 4];
            byte[] rgb;

            for (int i = 0; i < NodeSite.activeNames; i++)
            {
                // Same 256-step sampling of t0..t1 as the int-row table.
                input[0] = (t1 - t0) * i / 256.0 + t0;

                components = activeNames.CalculateColor(input);

                rgb = new byte[3];
                activeNames.ColorSpace.ConvertToRgb(components, 0, rgb, 0, previousKeywords);

                linear[4 * i + offset4] = (byte)idCount;
                linear[4 * i + offset1] = rgb[0];
                linear[4 * i + offset2] = rgb[1];
                linear[4 * i + offset3] = rgb[2];
            }

            for (int j = 0; j < height; j++)
            {
                for (int k = 0; k < width; k++)
                {
                    double x = k;
                    double y = j;

                    inverse.TransformPoint(ref x, ref y);

                    // Projection onto the axis as a fraction, scaled by 255 and truncated, exactly
                    // as in the int-row version.
                    int index = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255.0);

                    if (index < 0)
                    {
                        if (!activeNames.Extend[0])
                            continue;

                        index = 0;
                    }
                    else if (index >= 256)
                    {
                        if (!activeNames.Extend[1])
                            continue;

                        index = 255;
                    }

                    // Byte rows hold four bytes per pixel, so pixel k starts at byte k * 4.
                    System.Buffer.BlockCopy(linear, index * 4, bitmap[j], k * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints a radial shading between a start circle (x0, y0, r0) and an end circle (x1, y1,
        /// r1) into an int-row strip. For each pixel it solves for the parameter t at which the
        /// pixel lies on the circle interpolated between the two. It picks one of the two roots
        /// using the Extend flags, then copies the matching entry of a 256-entry color table.
        /// Pixels with no real solution, or whose chosen circle has a negative radius, are left
        /// untouched.
        /// </summary>
        internal static void ChangeBitmap(MivaFen.Rendering.Core.GraphicShading activeNames, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> colorHeader, MivaFen.Graphics.PdfMatrix versionSet, int idCount, int previousKeywords)
        {
            MivaFen.Core.Cos.PdfCosArray coords = activeNames.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;

            // Six numbers are required: both centers and both radii.
            if (coords == null || coords.Length < 6)
                return;

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);
            double t0 = 0.0;
            double t1 = 1.0;

            MivaFen.Core.Cos.PdfCosArray domain = activeNames.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            // Leading coefficient of the quadratic in t that comes from |p - c(t)|² = r(t)², where
            // c(t) = c0 + t(c1 - c0) and r(t) = r0 + t(r1 - r0). It does not depend on the pixel,
            // so it is computed once; a value of zero makes the equation linear.
            double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            
            int width = colorHeader.Width;
            int height = colorHeader.Height;

            MivaFen.Graphics.PdfMatrix inverse = new MivaFen.Graphics.PdfMatrix(versionSet);
            inverse.Invert();

            // Set when the end circle is smaller than the start circle and lies inside it, that
            // is, when the center distance is below r0 - r1. The distance is truncated to an int
            // before the comparison. When set, the lower root is preferred below.
            bool bExtendOutSmall = false;

            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < (r0 - r1))
                    bExtendOutSmall = true;
            }
            
            // Alpha at byte 3 and red, green and blue at bytes 2, 1 and 0, the same int layout as
            // the axial table.
            int offset2 = 2;
            int offset3 = 1;
            int offset4 = 0;
            int offset5 = 3;

            int[][] bitmap = colorHeader.Bitmap;

            double[] input = new double[1];
            double[] components;

            byte[] linear = new byte[256 * 4];
            byte[] rgb;

            for (int i = 0; i < NodeSite.activeNames; i++)
            {
                // The table covers Domain t0..t1 in 256 steps, as in the axial fill.
                input[0] = (t1 - t0) * i / 256.0 + t0;

                components = activeNames.CalculateColor(input);
                rgb = new byte[3];
                activeNames.ColorSpace.ConvertToRgb(components, 0, rgb, 0, previousKeywords);

                linear[4 * i + offset5] = (byte)idCount;
                linear[4 * i + offset2] = rgb[0];
                linear[4 * i + offset3] = rgb[1];
                linear[4 * i + offset4] = rgb[2];
            }

            double t;
            int index;

            for (int j = 0; j < height; j++)
            {
                for (int k = 0; k < width; k++)
                {
                    double x = k;
                    double y = j;

                    inverse.TransformPoint(ref x, ref y);
                    
                    // Linear coefficient b and constant c of a t² + b t + c = 0 for this pixel.
                    double b = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double c = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

                    // When a is zero the quadratic collapses to b t + c = 0.
                    if (a == 0.0)
                    {
                        t = -c / b;
                    }
                    else
                    {
                        double d = b * b - 4.0 * a * c;

                        // A negative discriminant means no interpolated circle passes through the
                        // pixel, so the pixel stays unpainted.
                        if (d < 0.0)
                            continue;

                        double root = Math.Sqrt(d);
                        double tLow;
                        double tHigh;

                        // Ordering the roots by the sign of a keeps tLow at or below tHigh,
                        // because dividing by a negative 2a reverses their order.
                        if (a > 0.0)
                        {
                            tLow = (-b - root) / (2.0 * a);
                            tHigh = (-b + root) / (2.0 * a);
                        }
                        else
                        {
                            tHigh = (-b - root) / (2.0 * a);
                            tLow = (-b + root) / (2.0 * a);
                        }

                        // For a nested end circle, the lower root is taken unless it lies before
                        // the start and Extend[0] is off. Otherwise the higher root is taken
                        // unless it lies past the end and Extend[1] is off. Example: c0 = c1 = (0,
                        // 0), r0 = 0, r1 = 100 and pixel (50, 0) give a = -10000, b = 0 and c =
                        // 2500. The roots are -0.5 and 0.5, so t = 0.5.
                        if (bExtendOutSmall)
                        {
                            if (tLow >= 0.0 || activeNames.Extend[0])
                                t = tLow;
                            else
                                t = tHigh;
                        }
                        else
                        {
                            if (tHigh <= 1.0 || activeNames.Extend[1])
                                t = tHigh;
                            else
                                t = tLow;
                        }

                        // Rejects a root at which the interpolated radius r0 + t(r1 - r0) is
                        // negative.
                        if (r0 + t * (r1 - r0) < 0.0)
                            continue;
                    }

                    // t is scaled by 255 and truncated; in the example above, t = 0.5 gives index
                    // 127.
                    index = (int)(t * 255.0);

                    // Below the start, the index is clamped to entry 0 only when Extend[0] is set;
                    // otherwise the pixel is skipped.
                    if (index < 0)
                    {
                        if (!activeNames.Extend[0])
                            continue;

                        index = 0;
                    }

                    // Past the end, the index is clamped to entry 255 only when Extend[1] is set;
                    // otherwise the pixel is skipped.
                    if (index >= 256)
                    {
                        if (!activeNames.Extend[1])
                            continue;

                        index = 255;
                    }

                    // Copies the 4-byte entry into element k of int row j.
                    System.Buffer.BlockCopy(linear, index * 4, bitmap[j], k * 4, 4);
                }
            }
        }

        /// <summary>
        /// Radial fill for byte-row strips. It uses the same root solving and Extend handling as
        /// the int-row version, with table entries stored as red, green, blue, alpha.
        /// </summary>
        internal static void ChangeBitmap(MivaFen.Rendering.Core.GraphicShading activeNames, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> colorHeader, MivaFen.Graphics.PdfMatrix versionSet, int idCount, int previousKeywords)
        {
            MivaFen.Core.Cos.PdfCosArray coords = activeNames.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;

            if (coords == null || coords.Length < 6)
                return;

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);

            double t0 = 0.0;
            double t1 = 1.0;
            MivaFen.Core.Cos.PdfCosArray domain = activeNames.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            // Quadratic coefficient that does not depend on the pixel; a value of zero selects the
            // linear solve below.
            double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = colorHeader.Width;
            int height = colorHeader.Height;

            MivaFen.Graphics.PdfMatrix inverse = new MivaFen.Graphics.PdfMatrix(versionSet);
            inverse.Invert();

            // True when the end circle is smaller and nested inside the start circle, that is,
            // when the truncated center distance is below r0 - r1.
            bool bExtendOutSmall = false;

            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < (r0 - r1))
                    bExtendOutSmall = true;
            }

            // The byte order red, green, blue, alpha matches the byte surface layout.
            int offset1 = 0;
            int offset2 = 1;
            int offset3 = 2;
            int offset4 = 3;

            byte[][] bitmap = colorHeader.Bitmap;

            double[] input = new double[1];
            double[] components;

            byte[] linear = new byte[256 * 4];
            byte[] rgb;

            for (int i = 0; i < NodeSite.activeNames; i++)
            {
                input[0] = (t1 - t0) * i / 256.0 + t0;

                components = activeNames.CalculateColor(input);
                rgb = new byte[3];
                activeNames.ColorSpace.ConvertToRgb(components, 0, rgb, 0, previousKeywords);

                linear[4 * i + offset4] = (byte)idCount;
                linear[4 * i + offset1] = rgb[0];
                linear[4 * i + offset2] = rgb[1];
                linear[4 * i + offset3] = rgb[2];
            }

            double t;
            int index;

            for (int j = 0; j < height; j++)
            {
                for (int k = 0; k < width; k++)
                {
                    double x = k;
                    double y = j;

                    inverse.TransformPoint(ref x, ref y);

                    // Per-pixel coefficients of a t² + b t + c = 0.
                    double b = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double c = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

                    if (a == 0.0)
                    {
                        t = -c / b;
                    }
                    else
                    {
                        double d = b * b - 4.0 * a * c;

                        // A negative discriminant means no circle passes through this pixel.
                        if (d < 0.0)
                            continue;

                        double root = Math.Sqrt(d);
                        double tLow;
                        double tHigh;

                        if (a > 0.0)
                        {
                            tLow = (-b - root) / (2.0 * a);
                            tHigh = (-b + root) / (2.0 * a);
                        }
                        else
                        {
                            tHigh = (-b - root) / (2.0 * a);
                            tLow = (-b + root) / (2.0 * a);
                        }

                        // Root choice as in the int-row version: the lower root first when the end
                        // circle is nested, the higher root otherwise, each falling back to the
                        // other root when out of range and not extended.
                        if (bExtendOutSmall)
                        {
                            if (tLow >= 0.0 || activeNames.Extend[0])
                                t = tLow;
                            else
                                t = tHigh;
                        }
                        else
                        {
                            if (tHigh <= 1.0 || activeNames.Extend[1])
                                t = tHigh;
                            else
                                t = tLow;
                        }

                        // Drops the pixel if the chosen circle's radius would be negative.
                        if (r0 + t * (r1 - r0) < 0.0)
                            continue;
                    }

                    index = (int)(t * 255.0);

                    if (index < 0)
                    {
                        if (!activeNames.Extend[0])
                            continue;

                        index = 0;
                    }

                    if (index >= 256)
                    {
                        if (!activeNames.Extend[1])
                            continue;

                        index = 255;
                    }

                    // Pixel k of byte row j starts at byte k * 4.
                    System.Buffer.BlockCopy(linear, index * 4, bitmap[j], k * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints a free-form triangle mesh shading into an int-row strip.
        /// PluginContext.InsertServer prepares the shading. Each ToggleAssembly call then fills one
        /// vertex, given the rendering matrix and previousKeywords, and returns that vertex's flag.
        /// Flag 0 starts a new triangle and reads two more vertices. Flag 1 forms a triangle from
        /// the previous triangle's last two vertices and the new one. Any other flag keeps the
        /// first vertex and the previous last vertex. Each triangle is filled by LoadConfig until
        /// the context reports ExitQueue.
        /// </summary>
        internal static void DetachVector(MivaFen.Rendering.Core.GraphicShading activeNames, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> colorHeader, MivaFen.Graphics.PdfMatrix versionSet, int idCount, int previousKeywords)
        {
            PluginContext processor = new PluginContext();

            if (!processor.InsertServer(activeNames))
                return;

            // Three separate instances are needed because, after a flag 0 vertex, ToggleAssembly
            // fills vertices[1] and vertices[2] in place. Sharing one object would make two
            // corners identical.
            SelectionQueue[] vertices = new SelectionQueue[3]
            {
                new SelectionQueue(),
                new SelectionQueue(),
                new SelectionQueue()
            };

            while (!processor.ExitQueue)
            {
                // A new object is created for each read because the vertex is stored into the
                // array and must not be overwritten by the next read.
                SelectionQueue vertex = new SelectionQueue();

                int flag = processor.ToggleAssembly(vertex, versionSet, previousKeywords);

                if (flag == 0)
                {
                    vertices[0] = vertex;

                    // Reads the second and third corners of the new triangle into the objects
                    // already in the array.
                    for (int i = 1; i < 3; i++)
                    {
                        processor.ToggleAssembly(vertices[i], versionSet, previousKeywords);
                    }
                }
                else
                {
                    // Flag 1 slides the window: the oldest corner is dropped and the last two are
                    // kept. Any other nonzero flag keeps vertices[0] as a shared fan corner.
                    if (flag == 1)
                        vertices[0] = vertices[1];

                    vertices[1] = vertices[2];
                    vertices[2] = vertex;
                }
                // Draws after every vertex read. A flag 0 start followed by n vertices with flags
                // 1 or 2 therefore yields n + 1 triangles.
                LoadConfig(colorHeader, idCount, vertices);
            }
        }

        /// <summary>
        /// Same free-form mesh walk as the int-row overload; only the LoadConfig overload it calls
        /// differs, and that overload writes red, green, blue, alpha bytes.
        /// </summary>
        internal static void DetachVector(MivaFen.Rendering.Core.GraphicShading activeNames, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> colorHeader, MivaFen.Graphics.PdfMatrix versionSet, int idCount, int previousKeywords)
        {
            PluginContext processor = new PluginContext();

            if (!processor.InsertServer(activeNames))
                return;

            // Three distinct objects, because a flag 0 vertex makes ToggleAssembly fill two of
            // them in place.
            SelectionQueue[] vertices = new SelectionQueue[3]
            {
                new SelectionQueue(),
                new SelectionQueue(),
                new SelectionQueue()
            };

            while (!processor.ExitQueue)
            {
                SelectionQueue vertex = new SelectionQueue();

                // Reads one vertex and returns its edge flag.
                int flag = processor.ToggleAssembly(vertex, versionSet, previousKeywords);

                if (flag == 0)
                {
                    vertices[0] = vertex;

                    for (int i = 1; i < 3; i++)
                    {
                        processor.ToggleAssembly(vertices[i], versionSet, previousKeywords);
                    }
                }
                else
                {
                    if (flag == 1)
                        vertices[0] = vertices[1];

                    vertices[1] = vertices[2];
                    vertices[2] = vertex;
                }
                // Fills the current triangle in the byte-row strip.
                LoadConfig(colorHeader, idCount, vertices);
            }
        }

        /// <summary>
        /// Paints a lattice-form mesh shading into an int-row strip. PluginContext.ClearPath
        /// delivers vertices one row at a time, VerticesPerRow at a time, into a buffer that holds
        /// two rows. Each pair of adjacent rows is split into two triangles per cell and filled
        /// with LoadConfig. The method returns when ClearPath returns false.
        /// </summary>
        internal static void CheckEmulator(MivaFen.Rendering.Core.GraphicShading activeNames, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> colorHeader, MivaFen.Graphics.PdfMatrix versionSet, int idCount, int previousKeywords)
        {
            double rowCount = activeNames.CosShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.VerticesPerRow, 0.0);

            // A missing VerticesPerRow reads as 0 and is rejected, since a cell needs at least two
            // vertices per row. NaN is tested explicitly because comparisons with NaN are always
            // false. The upper bound keeps verticesPerRow * 2 from overflowing. A non-integer
            // value such as 3.7 is truncated to 3.
            if (double.IsNaN(rowCount) || rowCount < 2 || rowCount > int.MaxValue / 2)
                return;

            int verticesPerRow = (int)rowCount;

            var processor = new PluginContext();

            if (!processor.InsertServer(activeNames))
                return;

            // Two rows of slots, indices 0..n-1 and n..2n-1, which are reused alternately.
            var vertices = new SelectionQueue[verticesPerRow * 2];

            for (int i = 0; i < vertices.Length; i++)
                vertices[i] = new SelectionQueue();

            // The first row goes into slots 0..n-1; without it there is nothing to pair.
            if (!processor.ClearPath(vertices, 0, verticesPerRow, versionSet, previousKeywords))
                return;

            // Toggles between 0 and 1 to swap the roles of the two halves of the buffer.
            int numPrev = 0;

            while (true)
            {
                int curOffset, prevOffset;
                // The row read last stays in the curOffset slots, and the next row is read into
                // the other half, the prevOffset slots, overwriting the older row. Example with 3
                // per row: the first pass pairs slots 0..2 with the newly read 3..5, and the next
                // pass pairs 3..5 with a new row in 0..2.
                if (numPrev == 0)
                {
                    curOffset = 0;
                    prevOffset = verticesPerRow;
                }
                else
                {
                    curOffset = verticesPerRow;
                    prevOffset = 0;
                }

                // The loop's only exit: ClearPath returning false ends the shading.
                if (!processor.ClearPath(vertices, prevOffset, verticesPerRow, versionSet, previousKeywords))
                    return;

                var newVertices = new SelectionQueue[3];
                // Each cell between columns j - 1 and j becomes two triangles that share the
                // diagonal from the earlier row's vertex j to the newer row's vertex j - 1. For 3
                // per row in slots 0..5 this draws triangles (1, 3, 0), (1, 3, 4), (2, 4, 1) and
                // (2, 4, 5).
                for (int j = 1; j < verticesPerRow; j++)
                {
                    newVertices[0] = vertices[curOffset + j];
                    newVertices[1] = vertices[prevOffset + j - 1];
                    newVertices[2] = vertices[curOffset + j - 1];
                    LoadConfig(colorHeader, idCount, newVertices);

                    // Only the third corner changes. LoadConfig reads the array only during the
                    // call, so one array serves both triangles.
                    newVertices[2] = vertices[prevOffset + j];
                    LoadConfig(colorHeader, idCount, newVertices);
                }

                // The newly read row becomes the earlier row for the next pass.
                numPrev = 1 - numPrev;
            }
        }

        /// <summary>
        /// Lattice mesh walk identical to the int-row overload, drawing through the byte-row
        /// LoadConfig.
        /// </summary>
        internal static void CheckEmulator(MivaFen.Rendering.Core.GraphicShading activeNames, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> colorHeader, MivaFen.Graphics.PdfMatrix versionSet, int idCount, int previousKeywords)
        {
            double rowCount = activeNames.CosShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.VerticesPerRow, 0.0);

            if (double.IsNaN(rowCount) || rowCount < 2 || rowCount > int.MaxValue / 2)
                return;

            int verticesPerRow = (int)rowCount;

            var processor = new PluginContext();

            if (!processor.InsertServer(activeNames))
                return;

            // Two rows of slots, filled alternately by ClearPath.
            var vertices = new SelectionQueue[verticesPerRow * 2];

            for (int i = 0; i < vertices.Length; i++)
                vertices[i] = new SelectionQueue();

            if (!processor.ClearPath(vertices, 0, verticesPerRow, versionSet, previousKeywords))
                return;

            int numPrev = 0;

            while (true)
            {
                int curOffset, prevOffset;
                if (numPrev == 0)
                {
                    curOffset = 0;
                    prevOffset = verticesPerRow;
                }
                else
                {
                    curOffset = verticesPerRow;
                    prevOffset = 0;
                }

                // Reads the next row into the half that held the older row; a false result ends
                // the walk.
                if (!processor.ClearPath(vertices, prevOffset, verticesPerRow, versionSet, previousKeywords))
                    return;

                var newVertices = new SelectionQueue[3];
                for (int j = 1; j < verticesPerRow; j++)
                {
                    // First triangle of the cell: the earlier row's j and j - 1 with the newer
                    // row's j - 1.
                    newVertices[0] = vertices[curOffset + j];
                    newVertices[1] = vertices[prevOffset + j - 1];
                    newVertices[2] = vertices[curOffset + j - 1];
                    LoadConfig(colorHeader, idCount, newVertices);

                    newVertices[2] = vertices[prevOffset + j];
                    LoadConfig(colorHeader, idCount, newVertices);
                }

                numPrev = 1 - numPrev;
            }
        }

        /// <summary>
        /// Fills one triangle with Gouraud shading on an int-row strip. Each SelectionQueue vertex
        /// supplies x in activeNames, y in colorHeader, and three color components in versionSet,
        /// idCount and previousKeywords, which are scaled by 255 when written. The int parameter
        /// colorHeader is the alpha. For each integer row the triangle covers, RegisterDeployment
        /// finds where two edges cross the row. The components are interpolated along those edges
        /// and then across the span between them.
        /// </summary>
        private static void LoadConfig(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> activeNames, int colorHeader, SelectionQueue[] versionSet)
        {
            // z1 and z2 track the smallest and largest vertex y.
            double z1 = versionSet[0].colorHeader;
            double z2 = versionSet[0].colorHeader;

            for (int i = 1; i < 3; i++)
            {
                if (z1 > versionSet[i].colorHeader)
                    z1 = versionSet[i].colorHeader;

                if (z2 < versionSet[i].colorHeader)
                    z2 = versionSet[i].colorHeader;
            }

            // A triangle with all three vertices at the same y has no rows to fill.
            if (z1 == z2)
                return;

            // Rows run from the floor of the top y to the ceiling of the bottom y, clamped to the
            // surface. A row the triangle only touches fails the two-crossing test below.
            int yStart = (int)Math.Floor(z1);
            int yEnd = (int)Math.Ceiling(z2);

            if (yStart < 0)
                yStart = 0;

            int width = activeNames.Width;
            int height = activeNames.Height;

            byte[] pixel = new byte[4];

            double[] edgeX = new double[3];
            double[] edgeC0 = new double[3];
            double[] edgeC1 = new double[3];
            double[] edgeC2 = new double[3];

            // Alpha at byte 3, red at 2, green at 1 and blue at 0: the little-endian byte image of
            // 0xAARRGGBB used by the other int fills.
            int offset2 = 2;
            int offset3 = 1;
            int offset4 = 0;
            int offset5 = 3;

            int[][] bitmap = activeNames.Bitmap;
            
            // The alpha is the same for the whole triangle, so it is stored once.
            pixel[offset5] = (byte)colorHeader;

            // The row bound is inclusive, so the last valid row is height - 1.
            if (yEnd >= height)
                yEnd = height - 1;

            for (int j = yStart; j <= yEnd; j++)
            {
                int count = 0;
                for (int k = 0; k < 3; k++)
                {
                    SelectionQueue vertex = versionSet[k];

                    SelectionQueue vertex2 = versionSet[(k + 1) % 3];

                    // Edge k runs from vertex k to vertex (k + 1) % 3, and its x at row j goes
                    // into the next free slot of edgeX.
                    if (RegisterDeployment(j, vertex.activeNames, vertex.colorHeader,
                                        vertex2.activeNames, vertex2.colorHeader, ref edgeX[count]))
                    {
                        // Each component is interpolated along the edge by the same y fraction
                        // RegisterDeployment used, so color and x stay in step. This runs only for
                        // edges RegisterDeployment accepted, which excludes horizontal edges, so
                        // the divisor is never zero. Example: a component of 0 at y 0 and 1 at y
                        // 10 gives 0.5 at row 5.
                        edgeC0[count] = vertex.versionSet + (vertex2.versionSet
                                            - vertex.versionSet) * (j - vertex.colorHeader) / (vertex2.colorHeader - vertex.colorHeader);

                        edgeC1[count] = vertex.idCount + (vertex2.idCount
                                            - vertex.idCount) * (j - vertex.colorHeader) / (vertex2.colorHeader - vertex.colorHeader);

                        edgeC2[count] = vertex.previousKeywords + (vertex2.previousKeywords
                                            - vertex.previousKeywords) * (j - vertex.colorHeader) / (vertex2.colorHeader - vertex.colorHeader);

                        count++;
                    }
                }

                // Exactly two crossings bound a span, and zero means the row misses the triangle.
                // Three crossings occur when the row passes exactly through the vertex whose y
                // lies between the other two; this triangle then paints nothing on that row.
                if (count != 2)
                    continue;

                int xLeft;
                int xRight;
                int left;
                int right;

                // Orders the two crossings so the span runs left to right. Floor and ceiling widen
                // the span to whole pixels.
                if (edgeX[0] < edgeX[1])
                {
                    xLeft = (int)Math.Floor(edgeX[0]);
                    xRight = (int)Math.Ceiling(edgeX[1]);
                    left = 0;
                    right = 1;
                }
                else
                {
                    xLeft = (int)Math.Floor(edgeX[1]);
                    xRight = (int)Math.Ceiling(edgeX[0]);
                    left = 1;
                    right = 0;
                }

                int xStart = xLeft;

                int xEnd = xRight;

                // Clipping to the surface changes only where writing starts and stops. The steps
                // below use the unclipped span, so colors stay where they would be without
                // clipping.
                if (xStart < 0)
                    xStart = 0;

                if (xEnd > width)
                    xEnd = width;

                // Per-pixel change of each component across the unclipped span. If xLeft equals
                // xRight the step is not finite, but the span is then empty and the loop below
                // never runs.
                double step0 = (edgeC0[right] - edgeC0[left]) / (xRight - xLeft);

                double step1 = (edgeC1[right] - edgeC1[left]) / (xRight - xLeft);

                double step2 = (edgeC2[right] - edgeC2[left]) / (xRight - xLeft);

                // The starting value is advanced past the pixels cut off at the left edge.
                // Example: xLeft = -4 and step 0.1 give c0 = edgeC0[left] + 0.4 at xStart = 0.
                double c0 = edgeC0[left] + (xStart - xLeft) * step0;

                double c1 = edgeC1[left] + (xStart - xLeft) * step1;

                double c2 = edgeC2[left] + (xStart - xLeft) * step2;

                for (int l = xStart; l < xEnd; l++)
                {
                    // The components advance before each write, so the first painted pixel takes
                    // the value one step in from the left crossing.
                    c0 += step0;
                    c1 += step1;
                    c2 += step2;

                    // Scaled to 0..255 and rounded half up; for example, 0.5 becomes 127.5 + 0.5 =
                    // 128.
                    pixel[offset2] = (byte)(c0 * 255.0 + 0.5);
                    pixel[offset3] = (byte)(c1 * 255.0 + 0.5);
                    pixel[offset4] = (byte)(c2 * 255.0 + 0.5);

                    // Four bytes into element l of int row j.
                    System.Buffer.BlockCopy(pixel, 0, bitmap[j], l * 4, 4);
                }
            }
        }

        /// <summary>
        /// Gouraud triangle fill for byte-row strips. It uses the same scanline walk and
        /// interpolation as the int-row version and writes each pixel as red, green, blue, alpha
        /// bytes.
        /// </summary>
        private static void LoadConfig(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> activeNames, int colorHeader, SelectionQueue[] versionSet)
        {
            double z1 = versionSet[0].colorHeader;
            double z2 = versionSet[0].colorHeader;

            for (int i = 1; i < 3; i++)
            {
                if (z1 > versionSet[i].colorHeader)
                    z1 = versionSet[i].colorHeader;

                if (z2 < versionSet[i].colorHeader)
                    z2 = versionSet[i].colorHeader;
            }

            if (z1 == z2)
                return;

            int yStart = (int)Math.Floor(z1);
            int yEnd = (int)Math.Ceiling(z2);

            if (yStart < 0)
                yStart = 0;

            int width = activeNames.Width;
            int height = activeNames.Height;

            byte[] pixel = new byte[4];

            double[] edgeX = new double[3];
            double[] edgeC0 = new double[3];
            double[] edgeC1 = new double[3];
            double[] edgeC2 = new double[3];

            // Red, green and blue at bytes 0 to 2 and alpha at byte 3.
            int offset1 = 0;
            int offset2 = 1;
            int offset3 = 2;
            int offset5 = 3;

            byte[][] bitmap = activeNames.Bitmap;
            
            pixel[offset5] = (byte)colorHeader;

            // Row bound is inclusive, so the last valid row is height - 1.
            if (yEnd >= height)
                yEnd = height - 1;

            for (int j = yStart; j <= yEnd; j++)
            {
                int count = 0;
                for (int k = 0; k < 3; k++)
                {
                    SelectionQueue vertex = versionSet[k];

                    SelectionQueue vertex2 = versionSet[(k + 1) % 3];

                    // Edge crossing and component interpolation follow the int-row version.
                    if (RegisterDeployment(j, vertex.activeNames, vertex.colorHeader,
                                        vertex2.activeNames, vertex2.colorHeader, ref edgeX[count]))
                    {
                        edgeC0[count] = vertex.versionSet + (vertex2.versionSet
                                            - vertex.versionSet) * (j - vertex.colorHeader) / (vertex2.colorHeader - vertex.colorHeader);

                        edgeC1[count] = vertex.idCount + (vertex2.idCount
                                            - vertex.idCount) * (j - vertex.colorHeader) / (vertex2.colorHeader - vertex.colorHeader);

                        edgeC2[count] = vertex.previousKeywords + (vertex2.previousKeywords
                                            - vertex.previousKeywords) * (j - vertex.colorHeader) / (vertex2.colorHeader - vertex.colorHeader);

                        count++;
                    }
                }

                // Only rows with exactly two crossings have a span to fill.
                if (count != 2)
                    continue;

                int xLeft;
                int xRight;
                int left;
                int right;

                if (edgeX[0] < edgeX[1])
                {
                    xLeft = (int)Math.Floor(edgeX[0]);
                    xRight = (int)Math.Ceiling(edgeX[1]);
                    left = 0;
                    right = 1;
                }
                else
                {
                    xLeft = (int)Math.Floor(edgeX[1]);
                    xRight = (int)Math.Ceiling(edgeX[0]);
                    left = 1;
                    right = 0;
                }

                int xStart = xLeft;

                int xEnd = xRight;

                if (xStart < 0)
                    xStart = 0;

                // xEnd is exclusive, so clamping it to width stops at the last pixel of the row.
                if (xEnd > width)
                    xEnd = width;

                double step0 = (edgeC0[right] - edgeC0[left]) / (xRight - xLeft);

                double step1 = (edgeC1[right] - edgeC1[left]) / (xRight - xLeft);

                double step2 = (edgeC2[right] - edgeC2[left]) / (xRight - xLeft);

                double c0 = edgeC0[left] + (xStart - xLeft) * step0;

                double c1 = edgeC1[left] + (xStart - xLeft) * step1;

                double c2 = edgeC2[left] + (xStart - xLeft) * step2;

                for (int l = xStart; l < xEnd; l++)
                {
                    c0 += step0;
                    c1 += step1;
                    c2 += step2;

                    // Components are scaled to 0..255 with half-up rounding.
                    pixel[offset1] = (byte)(c0 * 255.0 + 0.5);
                    pixel[offset2] = (byte)(c1 * 255.0 + 0.5);
                    pixel[offset3] = (byte)(c2 * 255.0 + 0.5);

                    // Pixel l of byte row j starts at byte l * 4.
                    System.Buffer.BlockCopy(pixel, 0, bitmap[j], l * 4, 4);
                }
            }
        }

        /// <summary>
        /// Function-based fill for a surface given only as PdfRenderingSurface. The surface is
        /// tried first as a PdfIntRenderingSurface and then as a PdfByteRenderingSurface, each
        /// having one flat bitmap in which pixel (column, row) sits at row * width + column. A
        /// surface of any other type gets no drawing. Sampling, the Domain test and color packing
        /// follow the strip overloads.
        /// </summary>
        internal static void SplitPlugin(MivaFen.Rendering.Core.GraphicShading activeNames, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface colorHeader, MivaFen.Graphics.PdfMatrix versionSet, int idCount, int previousKeywords)
        {
            MivaFen.Graphics.PdfMatrix toShading = UncheckBookmark(activeNames, versionSet);

            if (toShading == null)
                return;

            MivaFen.Core.Cos.PdfCosArray domain = activeNames.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray ?? new MivaFen.Core.Cos.PdfCosArray(0, 1, 0, 1);

            if (domain.Length < 4)
                return;

            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);

            int width = colorHeader.Width;
            int height = colorHeader.Height;

            double[] input = new double[2];
            double[] components;
            byte[] rgba = new byte[4];
            rgba[3] = (byte)idCount;

            int i;
            int j;
            double x;
            double y;

            // The as cast yields null for any other surface type, which moves on to the byte test.
            MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface intSurface = colorHeader as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface;

            if (intSurface != null)
            {
                int[] intBitmap = intSurface.Bitmap;

                // Here i is the row and j the column, the reverse of the strip overloads' naming.
                for (i = 0; i < height; i++)
                {
                    for (j = 0; j < width; j++)
                    {
                        x = j;
                        y = i;

                        toShading.TransformPoint(ref x, ref y);

                        if (x < xMin)
                            continue;
                        if (x > xMax)
                            continue;
                        if (y < yMin)
                            continue;
                        if (y > yMax)
                            continue;

                        input[0] = x;
                        input[1] = y;

                        components = activeNames.CalculateColor(input);
                        activeNames.ColorSpace.ConvertToRgb(components, 0, rgba, 0, previousKeywords);

                        // Same 0xAARRGGBB packing as the int-strip overload, stored at the flat
                        // index.
                        intBitmap[i * width + j] = (idCount << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                    }
                }

                return;
            }

            // Reached only when the surface is not an int surface.
            MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface byteSurface = colorHeader as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface;

            if (byteSurface != null)
            {
                byte[] byteBitmap = byteSurface.Bitmap;

                for (i = 0; i < height; i++)
                {
                    for (j = 0; j < width; j++)
                    {
                        x = j;
                        y = i;

                        toShading.TransformPoint(ref x, ref y);

                        if (x < xMin)
                            continue;
                        if (x > xMax)
                            continue;
                        if (y < yMin)
                            continue;
                        if (y > yMax)
                            continue;

                        input[0] = x;
                        input[1] = y;

                        components = activeNames.CalculateColor(input);
                        activeNames.ColorSpace.ConvertToRgb(components, 0, rgba, 0, previousKeywords);

                        // The pixel's byte offset is four times its flat index.
                        System.Buffer.BlockCopy(rgba, 0, byteBitmap, (i * width + j) * 4, 4);
                    }
                }

                return;
            }
        }

        /// <summary>
        /// Axial fill for a general surface. The concrete bitmap is held as System.Array so that
        /// one Buffer.BlockCopy path serves both int[] and byte[]. Offsets are in bytes either way,
        /// and the table layout chosen here decides how bytes map to channels. When the surface is
        /// neither int nor byte, bitmap stays null and nothing is drawn, not even the table.
        /// </summary>
        internal static void RebuildMethod(MivaFen.Rendering.Core.GraphicShading activeNames, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface colorHeader, MivaFen.Graphics.PdfMatrix versionSet, int idCount, int previousKeywords)
        {
            MivaFen.Core.Cos.PdfCosArray coords = activeNames.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;

            if (coords == null || coords.Length < 4)
                return;

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);
            double t0 = 0.0;
            double t1 = 1.0;

            MivaFen.Core.Cos.PdfCosArray domain = activeNames.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            int width = colorHeader.Width;
            int height = colorHeader.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;
            double lengthSquared = dx * dx + dy * dy;

            MivaFen.Graphics.PdfMatrix inverse = new MivaFen.Graphics.PdfMatrix(versionSet);
            inverse.Invert();

            // Stays null unless one of the two casts below succeeds.
            System.Array bitmap = null;

            int offset1 = 0;
            int offset2 = 0;
            int offset3 = 0;
            int offset4 = 0;

            MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface intSurface = colorHeader as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface;

            if (intSurface != null)
            {
                bitmap = intSurface.Bitmap;

                // For the int bitmap: alpha at byte 3 and red, green and blue at bytes 2, 1 and 0,
                // which reads as 0xAARRGGBB on little-endian.
                offset4 = 3;
                offset1 = 2;
                offset2 = 1;
                offset3 = 0;
            }
            else
            {
                MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface byteSurface = colorHeader as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface;

                if (byteSurface != null)
                {
                    // For the byte bitmap: red, green, blue, alpha in order.
                    offset1 = 0;
                    offset2 = 1;
                    offset3 = 2;
                    offset4 = 3;

                    bitmap = byteSurface.Bitmap;
                }
            }

            // Skips table building and painting when the surface type was not recognized.
            if (bitmap != null)
            {
                double[] input = new double[1];
                double[] components;

                byte[] linear = new byte[256 * 4];
                byte[] rgb;

                for (int i = 0; i < NodeSite.activeNames; i++)
                {
                    // Same 256-step sampling of t0..t1 as the strip versions.
                    input[0] = (t1 - t0) * i / 256.0 + t0;

                    components = activeNames.CalculateColor(input);

                    rgb = new byte[3];
                    activeNames.ColorSpace.ConvertToRgb(components, 0, rgb, 0, previousKeywords);

                    linear[4 * i + offset4] = (byte)idCount;
                    linear[4 * i + offset1] = rgb[0];
                    linear[4 * i + offset2] = rgb[1];
                    linear[4 * i + offset3] = rgb[2];
                }

                for (int j = 0; j < height; j++)
                {
                    for (int k = 0; k < width; k++)
                    {
                        double x = k;
                        double y = j;

                        inverse.TransformPoint(ref x, ref y);

                        // Projection onto the axis as a fraction, scaled by 255 and truncated
                        // toward zero.
                        int index = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255.0);

                        if (index < 0)
                        {
                            if (!activeNames.Extend[0])
                                continue;

                            index = 0;
                        }
                        else if (index >= 256)
                        {
                            if (!activeNames.Extend[1])
                                continue;

                            index = 255;
                        }

                        // The flat pixel index times four is the byte offset for both bitmap
                        // types.
                        System.Buffer.BlockCopy(linear, index * 4, bitmap, (j * width + k) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Radial fill for a general surface. It combines the root solving and Extend handling of
        /// the strip overloads with the int-or-byte flat bitmap selection of the general axial
        /// fill.
        /// </summary>
        internal static void ChangeBitmap(MivaFen.Rendering.Core.GraphicShading activeNames, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface colorHeader, MivaFen.Graphics.PdfMatrix versionSet, int idCount, int previousKeywords)
        {
            MivaFen.Core.Cos.PdfCosArray coords = activeNames.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;

            if (coords == null || coords.Length < 6)
                return;

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);

            double t0 = 0.0;
            double t1 = 1.0;
            MivaFen.Core.Cos.PdfCosArray domain = activeNames.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            
            int width = colorHeader.Width;
            int height = colorHeader.Height;

            MivaFen.Graphics.PdfMatrix inverse = new MivaFen.Graphics.PdfMatrix(versionSet);
            inverse.Invert();

            bool bExtendOutSmall = false;

            // Nested end circle test, as in the strip overloads: the truncated center distance is
            // compared with r0 - r1.
            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < (r0 - r1))
                    bExtendOutSmall = true;
            }

            System.Array bitmap = null;

            int offset1 = 0;
            int offset2 = 0;
            int offset3 = 0;
            int offset4 = 0;

            MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface intSurface = colorHeader as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface;

            if (intSurface != null)
            {
                bitmap = intSurface.Bitmap;

                // Int layout with alpha at byte 3 and red, green and blue at bytes 2, 1 and 0.
                offset4 = 3;
                offset1 = 2;
                offset2 = 1;
                offset3 = 0;
            }
            else
            {
                MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface byteSurface = colorHeader as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface;

                if (byteSurface != null)
                {
                    // Byte layout red, green, blue, alpha.
                    offset1 = 0;
                    offset2 = 1;
                    offset3 = 2;
                    offset4 = 3;

                    bitmap = byteSurface.Bitmap;
                }
            }

            // Nothing is drawn when neither surface cast succeeded.
            if (bitmap != null)
            {
                double[] input = new double[1];
                double[] components;

                byte[] linear = new byte[256 * 4];
                byte[] rgb;

                for (int i = 0; i < NodeSite.activeNames; i++)
                {
                    input[0] = (t1 - t0) * i / 256.0 + t0;

                    components = activeNames.CalculateColor(input);
                    rgb = new byte[3];
                    activeNames.ColorSpace.ConvertToRgb(components, 0, rgb, 0, previousKeywords);

                    linear[4 * i + offset4] = (byte)idCount;
                    linear[4 * i + offset1] = rgb[0];
                    linear[4 * i + offset2] = rgb[1];
                    linear[4 * i + offset3] = rgb[2];
                }

                double t;
                int index;

                for (int j = 0; j < height; j++)
                {
                    for (int k = 0; k < width; k++)
                    {
                        double x = k;
                        double y = j;

                        inverse.TransformPoint(ref x, ref y);

                        double b = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double c = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

                        // Linear case when a is zero.
                        if (a == 0.0)
                        {
                            t = -c / b;
                        }
                        else
                        {
                            double d = b * b - 4.0 * a * c;

                            if (d < 0.0)
                                continue;

                            double root = Math.Sqrt(d);
                            double tLow;
                            double tHigh;

                            if (a > 0.0)
                            {
                                tLow = (-b - root) / (2.0 * a);
                                tHigh = (-b + root) / (2.0 * a);
                            }
                            else
                            {
                                tHigh = (-b - root) / (2.0 * a);
                                tLow = (-b + root) / (2.0 * a);
                            }

                            // Root selection by nesting and Extend flags, as in the strip
                            // overloads.
                            if (bExtendOutSmall)
                            {
                                if (tLow >= 0.0 || activeNames.Extend[0])
                                    t = tLow;
                                else
                                    t = tHigh;
                            }
                            else
                            {
                                if (tHigh <= 1.0 || activeNames.Extend[1])
                                    t = tHigh;
                                else
                                    t = tLow;
                            }

                            if (r0 + t * (r1 - r0) < 0.0)
                                continue;
                        }

                        index = (int)(t * 255.0);

                        if (index < 0)
                        {
                            if (!activeNames.Extend[0])
                                continue;

                            index = 0;
                        }

                        if (index >= 256)
                        {
                            if (!activeNames.Extend[1])
                                continue;

                            index = 255;
                        }

                        // Byte offset (j * width + k) * 4 into the flat bitmap.
                        System.Buffer.BlockCopy(linear, index * 4, bitmap, (j * width + k) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Free-form mesh walk as in the strip overloads, drawing each triangle through the
        /// general-surface LoadConfig.
        /// </summary>
        internal static void DetachVector(MivaFen.Rendering.Core.GraphicShading activeNames, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface colorHeader, MivaFen.Graphics.PdfMatrix versionSet, int idCount, int previousKeywords)
        {
            PluginContext processor = new PluginContext();

            // A false result from InsertServer leaves the surface untouched.
            if (!processor.InsertServer(activeNames))
                return;

            SelectionQueue[] vertices = new SelectionQueue[3]
            {
                new SelectionQueue(),
                new SelectionQueue(),
                new SelectionQueue()
            };

            while (!processor.ExitQueue)
            {
                SelectionQueue vertex = new SelectionQueue();

                int flag = processor.ToggleAssembly(vertex, versionSet, previousKeywords);

                if (flag == 0)
                {
                    vertices[0] = vertex;

                    for (int i = 1; i < 3; i++)
                    {
                        processor.ToggleAssembly(vertices[i], versionSet, previousKeywords);
                    }
                }
                else
                {
                    if (flag == 1)
                        vertices[0] = vertices[1];

                    vertices[1] = vertices[2];
                    vertices[2] = vertex;
                }
                LoadConfig(colorHeader, idCount, vertices);
            }
        }

        /// <summary>
        /// Lattice mesh walk as in the strip overloads, drawing each cell's two triangles through
        /// the general-surface LoadConfig.
        /// </summary>
        internal static void CheckEmulator(MivaFen.Rendering.Core.GraphicShading activeNames, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface colorHeader, MivaFen.Graphics.PdfMatrix versionSet, int idCount, int previousKeywords)
        {
            double rowCount = activeNames.CosShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.VerticesPerRow, 0.0);

            // Rejects a missing, NaN, too small or overflow-prone VerticesPerRow before any vertex
            // is read.
            if (double.IsNaN(rowCount) || rowCount < 2 || rowCount > int.MaxValue / 2)
                return;

            int verticesPerRow = (int)rowCount;

            var processor = new PluginContext();

            if (!processor.InsertServer(activeNames))
                return;

            var vertices = new SelectionQueue[verticesPerRow * 2];

            for (int i = 0; i < vertices.Length; i++)
                vertices[i] = new SelectionQueue();

            if (!processor.ClearPath(vertices, 0, verticesPerRow, versionSet, previousKeywords))
                return;

            int numPrev = 0;

            while (true)
            {
                int curOffset, prevOffset;
                if (numPrev == 0)
                {
                    curOffset = 0;
                    prevOffset = verticesPerRow;
                }
                else
                {
                    curOffset = verticesPerRow;
                    prevOffset = 0;
                }

                if (!processor.ClearPath(vertices, prevOffset, verticesPerRow, versionSet, previousKeywords))
                    return;

                var newVertices = new SelectionQueue[3];
                for (int j = 1; j < verticesPerRow; j++)
                {
                    newVertices[0] = vertices[curOffset + j];
                    newVertices[1] = vertices[prevOffset + j - 1];
                    newVertices[2] = vertices[curOffset + j - 1];
                    LoadConfig(colorHeader, idCount, newVertices);

                    newVertices[2] = vertices[prevOffset + j];
                    LoadConfig(colorHeader, idCount, newVertices);
                }

                numPrev = 1 - numPrev;
            }
        }

        /// <summary>
        /// Gouraud triangle fill for a general surface. It picks the int or byte flat bitmap and
        /// its channel layout as the general axial fill does. It then runs the same scanline walk
        /// and interpolation as the strip versions, writing at byte offset (j * width + l) * 4.
        /// </summary>
        private static void LoadConfig(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface activeNames, int colorHeader, SelectionQueue[] versionSet)
        {
            double z1 = versionSet[0].colorHeader;
            double z2 = versionSet[0].colorHeader;

            for (int i = 1; i < 3; i++)
            {
                if (z1 > versionSet[i].colorHeader)
                    z1 = versionSet[i].colorHeader;

                if (z2 < versionSet[i].colorHeader)
                    z2 = versionSet[i].colorHeader;
            }

            if (z1 == z2)
                return;

            int yStart = (int)Math.Floor(z1);
            int yEnd = (int)Math.Ceiling(z2);

            if (yStart < 0)
                yStart = 0;

            // Also clamped below at 0. A triangle lying wholly above the surface then visits only
            // row 0, where no edge crosses, so nothing is drawn.
            if (yEnd < 0)
                yEnd = 0;

            int width = activeNames.Width;
            int height = activeNames.Height;

            byte[] pixel = new byte[4];

            double[] edgeX = new double[3];
            double[] edgeC0 = new double[3];
            double[] edgeC1 = new double[3];
            double[] edgeC2 = new double[3];

            // Held as System.Array so that one BlockCopy call writes into either bitmap type.
            System.Array bitmap = null;

            int offset1 = 0;
            int offset2 = 0;
            int offset3 = 0;
            int offset4 = 0;

            MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface intSurface = activeNames as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface;

            if (intSurface != null)
            {
                bitmap = intSurface.Bitmap;

                offset4 = 3;
                offset1 = 2;
                offset2 = 1;
                offset3 = 0;
            }
            else
            {
                MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface byteSurface = activeNames as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface;

                if (byteSurface != null)
                {
                    offset1 = 0;
                    offset2 = 1;
                    offset3 = 2;
                    offset4 = 3;

                    bitmap = byteSurface.Bitmap;
                }
            }

            // The alpha byte goes into the position chosen for the detected layout.
            pixel[offset4] = (byte)colorHeader;

            if (yEnd >= height)
                yEnd = height - 1;

            for (int j = yStart; j <= yEnd; j++)
            {
                int count = 0;
                for (int k = 0; k < 3; k++)
                {
                    SelectionQueue vertex = versionSet[k];

                    SelectionQueue vertex2 = versionSet[(k + 1) % 3];

                    // The edge from vertex k to vertex (k + 1) % 3 is intersected with row j, with
                    // components interpolated by the same y fraction.
                    if (RegisterDeployment(j, vertex.activeNames, vertex.colorHeader,
                                        vertex2.activeNames, vertex2.colorHeader, ref edgeX[count]))
                    {
                        edgeC0[count] = vertex.versionSet + (vertex2.versionSet
                                            - vertex.versionSet) * (j - vertex.colorHeader) / (vertex2.colorHeader - vertex.colorHeader);

                        edgeC1[count] = vertex.idCount + (vertex2.idCount
                                            - vertex.idCount) * (j - vertex.colorHeader) / (vertex2.colorHeader - vertex.colorHeader);

                        edgeC2[count] = vertex.previousKeywords + (vertex2.previousKeywords
                                            - vertex.previousKeywords) * (j - vertex.colorHeader) / (vertex2.colorHeader - vertex.colorHeader);

                        count++;
                    }
                }

                // Rows without exactly two crossings are skipped.
                if (count != 2)
                    continue;

                int xLeft;
                int xRight;
                int left;
                int right;

                if (edgeX[0] < edgeX[1])
                {
                    xLeft = (int)Math.Floor(edgeX[0]);
                    xRight = (int)Math.Ceiling(edgeX[1]);
                    left = 0;
                    right = 1;
                }
                else
                {
                    xLeft = (int)Math.Floor(edgeX[1]);
                    xRight = (int)Math.Ceiling(edgeX[0]);
                    left = 1;
                    right = 0;
                }

                int xStart = xLeft;

                int xEnd = xRight;

                if (xStart < 0)
                    xStart = 0;

                // xEnd is exclusive, so clamping it to width keeps writes inside the row.
                if (xEnd > width)
                    xEnd = width;

                double step0 = (edgeC0[right] - edgeC0[left]) / (xRight - xLeft);

                double step1 = (edgeC1[right] - edgeC1[left]) / (xRight - xLeft);

                double step2 = (edgeC2[right] - edgeC2[left]) / (xRight - xLeft);

                double c0 = edgeC0[left] + (xStart - xLeft) * step0;

                double c1 = edgeC1[left] + (xStart - xLeft) * step1;

                double c2 = edgeC2[left] + (xStart - xLeft) * step2;

                for (int l = xStart; l < xEnd; l++)
                {
                    c0 += step0;
                    c1 += step1;
                    c2 += step2;

                    // Components are scaled to 0..255 and rounded half up into the layout's
                    // channel bytes.
                    pixel[offset1] = (byte)(c0 * 255.0 + 0.5);
                    pixel[offset2] = (byte)(c1 * 255.0 + 0.5);
                    pixel[offset3] = (byte)(c2 * 255.0 + 0.5);

                    // Row j starts at flat index j * width, so pixel l is at byte (j * width + l)
                    // * 4.
                    System.Buffer.BlockCopy(pixel, 0, bitmap, (j * width + l) * 4, 4);
                }
            }
        }
    }
}
