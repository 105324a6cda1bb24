/*
 * Rasterizes shadings straight into pixel buffers. Function-based shading samples a two-input
 * color function at every pixel. Axial and radial shading compute a parameter t per pixel and look
 * it up in a 256-entry color table built once per call. Free-form and lattice triangle meshes are
 * filled one triangle at a time, with colors interpolated linearly. Each algorithm comes in three
 * overloads: strip surfaces with int rows, strip surfaces with byte rows, and a flat
 * PdfRenderingSurface whose concrete type picks the pixel layout at run time. Drawn pixels are
 * overwritten rather than blended, and skipped pixels keep what the surface already held.
 */
using Mivoza.Graphics.Xamarin.Android.Skia;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    /// <summary>
    /// Implements shading algorithms.
    /// </summary>
    internal class NodeSite
    {
        #region Fields

        /// <summary>
        /// Number of entries in the color tables built by the axial and radial methods. Each entry
        /// holds four bytes, so a table is 1024 bytes, and t is mapped onto indices 0 to 255.
        /// </summary>
        internal const int reasonCount = 256;

        #endregion

        #region Methods

        /// <summary>
        /// Builds the mapping from device pixels back into shading space. The device transform is
        /// inverted, the shading's Matrix is inverted, and the two are combined by Multiply with
        /// its second argument true. Function-based shading then tests the mapped point against
        /// Domain, so the order of combination decides which space that test runs in.
        /// </summary>
        private static PdfMatrix GetInverseTransform(GraphicShading shading, PdfMatrix transform)
        {
            PdfMatrix alpha = new PdfMatrix();

            // Matrix is optional; when it is absent or not an array, alpha stays a
            // default-constructed PdfMatrix.
            PdfCosArray matrix = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (matrix != null)
            {
                // The six array elements are passed in array order as the six matrix arguments.
                alpha = new PdfMatrix(matrix.GetElementAsNumber(0), matrix.GetElementAsNumber(1), matrix.GetElementAsNumber(2), matrix.GetElementAsNumber(3), matrix.GetElementAsNumber(4), matrix.GetElementAsNumber(5));
            }

            // A new PdfMatrix built from transform is inverted, rather than transform itself.
            PdfMatrix beta = new PdfMatrix(transform);

            beta.Invert();

            PdfMatrix gamma = new PdfMatrix(alpha);

            gamma.Invert();

            // The result is beta, and it is the only matrix returned; alpha and gamma are local.
            beta.Multiply(gamma, true);

            return beta;
        }

        /// <summary>
        /// Finds where the edge from (xa, ya) to (xb, yb) crosses the horizontal line at y, writes
        /// that x into intersection and returns true. The range test includes the lower end and
        /// excludes the upper end, so a vertex shared by two edges is counted once. Example: edge
        /// (0,0)-(10,10) at y = 4 gives 4, and at y = 10 it returns false. When the method returns
        /// false, intersection is left untouched.
        /// </summary>
        private static bool IntersectScanline(int y, double xa, double ya, double xb, double yb, ref double intersection)
        {
            // Horizontal edges never cross a scanline, which also keeps the division below from
            // using a zero divisor.
            if (ya == yb)
                return false;

            // Orders the endpoints so the same half-open rule applies whichever way the edge runs.
            if (ya < yb)
            {
                if ((y < ya) || (y >= yb))
                    return false;
            }
            else
            {
                if ((y < yb) || (y >= ya))
                    return false;
            }

            // Linear interpolation along the edge at the fraction (y - ya) / (yb - ya).
            intersection = xa + ((xb - xa) * (y - ya)) / (yb - ya);

            return true;
        }


        /// <summary>
        /// Implements function-based shading.
        /// </summary>
        internal static void SelectQueue(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int opacity, int renderingIntent)
        {
            // Function-based shading. Each device pixel is mapped back through beta. If it lands
            // inside Domain, its two coordinates go straight into CalculateColor, with no lookup
            // table, so every covered pixel costs one function evaluation.
            PdfMatrix beta = GetInverseTransform(shading, transform);
            if (beta == null)
                return;

            // Domain defaults to [0 1 0 1] when absent. An explicit array with fewer than four
            // numbers stops rendering altogether.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
                return;

            // matrix0 and matrix1 bound the first shading coordinate; matrix2 and matrix3 bound
            // the second.
            double matrix0 = domain.GetElementAsNumber(0);
            double matrix1 = domain.GetElementAsNumber(1);
            double matrix2 = domain.GetElementAsNumber(2);
            double matrix3 = domain.GetElementAsNumber(3);

            // Width and height are read through the base PdfRenderingSurface type.
            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;

            // color is reused as the two-element function input for every pixel.
            double[] color = new double[2];
            double[] data;

            // ConvertToRgb fills argb[0..2] with red, green and blue. argb[3] is set once to
            // opacity.
            byte[] argb = new byte[4];
            argb[3] = (byte)opacity;

            // Strip surfaces expose rows as a jagged array indexed bitmap[row][column].
            int[][] bitmap = surface.Bitmap;

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    // Column j and row i are used as integer coordinates, with no half-pixel
                    // offset.
                    double sample0 = j;
                    double sample1 = i;
                    beta.TransformPoint(ref sample0, ref sample1);

                    // Points outside the Domain rectangle are skipped and keep the existing pixel.
                    // The bounds are inclusive, so a point exactly on matrix1 is still drawn.
                    if ((sample0 < matrix0) || (sample0 > matrix1) || (sample1 < matrix2) || (sample1 > matrix3))
                        continue;

                    color[0] = sample0;
                    color[1] = sample1;

                    // CalculateColor returns the color components that ConvertToRgb then turns
                    // into three bytes under renderingIntent.
                    data = shading.CalculateColor(color);

                    shading.ColorSpace.ConvertToRgb(data, 0, argb, 0, renderingIntent);

                    // Packs the pixel as 0xAARRGGBB; for example, opacity 255 with RGB (255, 128,
                    // 0) gives 0xFFFF8000.
                    bitmap[i][j] = (opacity << 24) + (argb[0] << 16) + (argb[1] << 8) + argb[2];
                }
            }
        }

        internal static void SelectQueue(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int opacity, int renderingIntent)
        {
            // Same sampling as the int overload, but each pixel is four bytes in a byte row,
            // ordered red, green, blue, opacity.
            PdfMatrix beta = GetInverseTransform(shading, transform);
            if (beta == null)
                return;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
                return;

            double matrix0 = domain.GetElementAsNumber(0);
            double matrix1 = domain.GetElementAsNumber(1);
            double matrix2 = domain.GetElementAsNumber(2);
            double matrix3 = domain.GetElementAsNumber(3);

            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;

            double[] color = new double[2];
            double[] data;

            byte[] argb = new byte[4];
            argb[3] = (byte)opacity;

            // Each row is a byte array with four bytes per pixel.
            byte[][] bitmap = surface.Bitmap;

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    double sample0 = j;
                    double sample1 = i;
                    beta.TransformPoint(ref sample0, ref sample1);

                    if ((sample0 < matrix0) || (sample0 > matrix1) || (sample1 < matrix2) || (sample1 > matrix3))
                        continue;

                    color[0] = sample0;
                    color[1] = sample1;

                    data = shading.CalculateColor(color);

                    shading.ColorSpace.ConvertToRgb(data, 0, argb, 0, renderingIntent);

                    // BlockCopy offsets are in bytes, so pixel j starts at j * 4. The copy writes
                    // red, green, blue and then the opacity held in argb[3].
                    Buffer.BlockCopy(argb, 0, bitmap[i], j * 4, 4);
                }
            }
        }


        /// <summary>
        /// Used for Axial shading.
        /// </summary>
        internal static void UpdateDialog(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int opacity, int renderingIntent)
        {
            // Axial shading: Coords gives the axis start (coords0, coords1) and end (coords2,
            // coords3). A missing array, or one with fewer than four numbers, draws nothing.
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if ((coords == null) || (coords.Length < 4))
                return;

            double coords0 = coords.GetElementAsNumber(0);
            double coords1 = coords.GetElementAsNumber(1);
            double coords2 = coords.GetElementAsNumber(2);
            double coords3 = coords.GetElementAsNumber(3);

            // Domain defaults to 0..1. It only rescales the function input while the table is
            // built; t itself runs from 0 at the start point to 1 at the end point.
            double domain0 = 0;
            double domain1 = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domain0 = domain.GetElementAsNumber(0);
                    domain1 = domain.GetElementAsNumber(1);
                }
            }

            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;

            // dx and dy form the axis vector, and invCoordsSpan is its squared length, the divisor
            // that projects each point onto the axis.
            double dx = coords2 - coords0;
            double dy = coords3 - coords1;

            double invCoordsSpan = dx * dx + dy * dy;

            // Pixels go back to shading space through the plain inverse of transform; no Matrix
            // entry is applied here, unlike function-based shading.
            PdfMatrix inverseXform = new PdfMatrix(transform);
            inverseXform.Invert();

            int[][] bitmap = surface.Bitmap;

            // Byte positions inside each table entry. With blue at 0 and alpha at 3, a
            // little-endian int built from the four bytes reads as 0xAARRGGBB, the same packing
            // SelectQueue writes.
            int alpha = 3;
            int red = 2;
            int green = 1;
            int blue = 0;

            double[] input = new double[1];
            double[] colors;

            // Building the table once per call reduces the per-pixel work to a projection and a
            // four-byte copy.
            byte[] colorTable = new byte[4 * NodeSite.reasonCount];

            // ConvertToRgb writes red, green and blue here in that order; opacity goes straight
            // into the table.
            byte[] argb = new byte[3];
            for (int i = 0; i < NodeSite.reasonCount; i++)
            {
                // Entry i samples the function at domain0 + (domain1 - domain0) * i / 256. With
                // Domain [0 1], entry 0 uses 0, entry 128 uses 0.5 and entry 255 uses about 0.996.
                input[0] = (domain1 - domain0) * i / 256.0 + domain0;

                colors = shading.CalculateColor(input);

                shading.ColorSpace.ConvertToRgb(colors, 0, argb, 0, renderingIntent);

                colorTable[4 * i + alpha] = (byte)opacity;
                colorTable[4 * i + red] = argb[0];
                colorTable[4 * i + green] = argb[1];
                colorTable[4 * i + blue] = argb[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double xx = x;
                    double yy = y;

                    inverseXform.TransformPoint(ref xx, ref yy);

                    // Projects the point onto the axis: t = ((p - start) dot axis) / |axis|^2.
                    // Example: for an axis from (0,0) to (100,0), the point x = 50 gives t = 5000
                    // / 10000 = 0.5.
                    double t = ((xx - coords0) * dx + (yy - coords1) * dy) / invCoordsSpan;
                    // The cast truncates toward zero. So t = 0.5 gives 127, t = -0.002 still gives
                    // 0 and is drawn, and t = -0.1 gives -25.
                    int index = (int)(t * 255);

                    // Before the axis start, Extend[0] decides between leaving the pixel untouched
                    // and repeating the first table color.
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                            continue;
                        index = 0;
                    }
                    else if (index >= NodeSite.reasonCount)
                    {
                        // Past the table end, Extend[1] decides between skipping the pixel and
                        // repeating entry 255. Index 255 covers t up to 256/255, so t = 1 itself
                        // falls inside the table.
                        if (!shading.Extend[1])
                            continue;
                        index = 255;
                    }

                    // In an int row, byte offset x * 4 is exactly element x, so one table entry
                    // fills one int.
                    Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        internal static void UpdateDialog(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int opacity, int renderingIntent)
        {
            // Byte-row variant of the axial fill. The geometry and table are identical, but
            // entries are laid out red, green, blue, alpha to match four-byte pixels.
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if ((coords == null) || (coords.Length < 4))
                return;

            double coords0 = coords.GetElementAsNumber(0);
            double coords1 = coords.GetElementAsNumber(1);
            double coords2 = coords.GetElementAsNumber(2);
            double coords3 = coords.GetElementAsNumber(3);

            double domain0 = 0;
            double domain1 = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domain0 = domain.GetElementAsNumber(0);
                    domain1 = domain.GetElementAsNumber(1);
                }
            }

            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;

            // Axis vector from start to end; its squared length below must match the projection
            // formula.
            double dx = coords2 - coords0;
            double dy = coords3 - coords1;

            double invCoordsSpan = dx * dx + dy * dy;

            PdfMatrix inverseXform = new PdfMatrix(transform);
            inverseXform.Invert();

            // Rows are byte arrays holding four bytes per pixel.
            byte[][] bitmap = surface.Bitmap;

            // Table byte order for byte rows: red, green, blue, then alpha, so an entry can be
            // copied into a pixel unchanged.
            int red = 0;
            int green = 1;
            int blue = 2;
            int alpha = 3;

            double[] input = new double[1];
            double[] colors;

            byte[] colorTable = new byte[4 * NodeSite.reasonCount];

            byte[] argb = new byte[3];
            for (int i = 0; i < NodeSite.reasonCount; i++)
            {
                // Sampling points are spread evenly from domain0 in steps of (domain1 - domain0) /
                // 256.
                input[0] = (domain1 - domain0) * i / 256.0 + domain0;

                colors = shading.CalculateColor(input);

                shading.ColorSpace.ConvertToRgb(colors, 0, argb, 0, renderingIntent);

                colorTable[4 * i + alpha] = (byte)opacity;
                colorTable[4 * i + red] = argb[0];
                colorTable[4 * i + green] = argb[1];
                colorTable[4 * i + blue] = argb[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double xx = x;
                    double yy = y;

                    inverseXform.TransformPoint(ref xx, ref yy);

                    // t is 0 when the mapped point projects onto the start point and 1 when it
                    // projects onto the end point; points off the axis share the t of their
                    // projection.
                    double t = ((xx - coords0) * dx + (yy - coords1) * dy) / invCoordsSpan;
                    int index = (int)(t * 255);

                    if (index < 0)
                    {
                        // A negative index means the point lies before the start; without
                        // Extend[0] the pixel keeps its previous contents.
                        if (!shading.Extend[0])
                            continue;
                        index = 0;
                    }
                    else if (index >= NodeSite.reasonCount)
                    {
                        // Indices of 256 and above lie past the end; with Extend[1] they reuse
                        // entry 255.
                        if (!shading.Extend[1])
                            continue;
                        index = 255;
                    }

                    // Pixel x occupies bytes x * 4 to x * 4 + 3 of row y.
                    Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }


        /// <summary>
        /// Used for Radial shading.
        /// </summary>
        internal static void IncreaseRegistry(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int opacity, int renderingIntent)
        {
            // Radial shading gives each pixel the t of an interpolated circle, between circle 0
            // and circle 1, that passes through it, found by solving a quadratic in t. Coords must
            // hold six numbers or nothing is drawn.
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if ((coords == null) || (coords.Length < 6))
                return;

            double coords0 = coords.GetElementAsNumber(0); // center of circle 0 
            double coords1 = coords.GetElementAsNumber(1);
            double coords2 = coords.GetElementAsNumber(2); // radius of circle 0
            double coords3 = coords.GetElementAsNumber(3); // center of circle 1 
            double coords4 = coords.GetElementAsNumber(4);
            double coords5 = coords.GetElementAsNumber(5); // radius of circle 1

            double domain0 = 0;
            double domain1 = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domain0 = domain.GetElementAsNumber(0);
                    domain1 = domain.GetElementAsNumber(1);
                }
            }

            // dr is |c1 - c0|^2 - (r1 - r0)^2, the t^2 coefficient of |p - c(t)|^2 = r(t)^2, where
            // c(t) = c0 + t(c1 - c0) and r(t) = r0 + t(r1 - r0). It depends only on Coords; for
            // example, concentric circles with r0 = 0 and r1 = 10 give dr = 0 - 100 = -100.
            double dr = (coords0 - coords3) * (coords0 - coords3) + (coords1 - coords4) * (coords1 - coords4) - (coords2 - coords5) * (coords2 - coords5); // Quadratic coefficient. 

            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;

            PdfMatrix inverseXform = new PdfMatrix(transform);
            inverseXform.Invert();

            // clip becomes true only when circle 0 is larger and the center distance is below r0 -
            // r1, that is, when circle 1 lies inside circle 0. It switches root selection to
            // prefer the smaller root.
            bool clip = false;

            if (coords2 > coords5)
            {
                // Math.Sqrt gives the center distance, and the int cast truncates it, so 4.9
                // becomes 4 in the comparison below.
                int l = (int)Math.Sqrt((coords0 - coords3) * (coords0 - coords3) + (coords1 - coords4) * (coords1 - coords4));

                if (l < coords2 - coords5)
                    clip = true;
            }

            // Same blue-first byte order as the axial int table, so each entry reads as
            // 0xAARRGGBB.
            int alpha = 3, red = 2, green = 1, blue = 0;
            int[][] bitmap = surface.Bitmap;

            double[] input = new double[1];
            double[] colors;

            byte[] colorTable = new byte[4 * NodeSite.reasonCount];

            byte[] argb = new byte[3];
            for (int i = 0; i < NodeSite.reasonCount; i++)
            {
                // Built exactly as for axial shading: entry i samples the function at domain0 +
                // (domain1 - domain0) * i / 256.
                input[0] = (domain1 - domain0) * i / 256.0 + domain0;

                colors = shading.CalculateColor(input);

                shading.ColorSpace.ConvertToRgb(colors, 0, argb, 0, renderingIntent);

                colorTable[4 * i + alpha] = (byte)opacity;
                colorTable[4 * i + red] = argb[0];
                colorTable[4 * i + green] = argb[1];
                colorTable[4 * i + blue] = argb[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double xx = x;
                    double yy = y;

                    inverseXform.TransformPoint(ref xx, ref yy);

                    // With p as the pixel mapped into shading space, b equals -2((p - c0) dot (c1
                    // - c0) + r0(r1 - r0)), the t coefficient of the same equation.
                    double b = -2.0 * ((xx - coords0) * (coords3 - coords0) + (yy - coords1) * (coords4 - coords1) + coords2 * (coords5 - coords2)); // Linear coefficient.
                    // c equals |p - c0|^2 - r0^2 and is negative when p lies inside circle 0.
                    double c = (xx - coords0) * (xx - coords0) + (yy - coords1) * (yy - coords1) - coords2 * coords2; // Constant term. 

                    double t;

                    // With dr zero the equation degenerates to b t + c = 0, so t = -c / b. The
                    // discriminant and radius checks below are then not applied.
                    if (dr == 0) // dr == 0
                        t = -c / b;
                    else
                    {
                        // A negative discriminant means no interpolated circle passes through the
                        // point, and the pixel is left untouched.
                        double discriminant = b * b - 4 * dr * c;
                        if (discriminant < 0)
                            continue;

                        double sqrtVal = Math.Sqrt(discriminant);

                        double ta, tb;
                        // The two branches ensure ta is always the smaller root and tb the larger,
                        // since dividing by a negative dr reverses the order. Example: concentric
                        // circles with r0 = 0, r1 = 10 and p = (5, 0) give b = 0, c = 25,
                        // discriminant 10000 and square root 100, so tb = -100 / -200 = 0.5 and ta
                        // = 100 / -200 = -0.5.
                        if (dr > 0)
                        {
                            ta = (-b - sqrtVal) / (2.0 * dr);
                            tb = (-b + sqrtVal) / (2.0 * dr);
                        }
                        else
                        {
                            tb = (-b - sqrtVal) / (2.0 * dr);
                            ta = (-b + sqrtVal) / (2.0 * dr);
                        }

                        // With circle 1 inside circle 0, the smaller root is used. It falls back
                        // to tb only when ta is below 0 and Extend[0] is off.
                        if (clip)
                        {
                            if ((ta < 0) && !shading.Extend[0])
                                t = tb;
                            else
                                t = ta;
                        }
                        else
                        {
                            // Otherwise the larger root is used, falling back to ta when tb is
                            // past 1 and Extend[1] is off. In the example, tb = 0.5 is kept.
                            if ((tb > 1) && !shading.Extend[1])
                                t = ta;
                            else
                                t = tb;
                        }

                        // Rejects a t whose interpolated radius r0 + t(r1 - r0) is negative. In
                        // the example, 0 + 0.5 * 10 = 5, so the pixel is drawn.
                        if ((coords2 + t * (coords5 - coords2)) < 0.0)
                            continue;
                    }

                    // Maps t onto the table, so t = 0.5 gives 127. The two range checks below are
                    // separate ifs; once index is set to 0, the second cannot fire.
                    int index = (int)(t * 255);

                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                            continue;
                        index = 0;
                    }

                    // Past t = 256/255 the pixel is skipped unless Extend[1] is set, in which case
                    // entry 255 is repeated.
                    if (index >= NodeSite.reasonCount)
                    {
                        if (!shading.Extend[1])
                            continue;
                        index = 255;
                    }

                    // Byte offset x * 4 in an int row selects element x.
                    Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        internal static void IncreaseRegistry(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int opacity, int renderingIntent)
        {
            // Byte-row variant of the radial fill. Root solving is identical; only the table byte
            // order and the row type differ.
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if ((coords == null) || (coords.Length < 6))
                return;

            double coords0 = coords.GetElementAsNumber(0); // center of circle 0 
            double coords1 = coords.GetElementAsNumber(1);
            double coords2 = coords.GetElementAsNumber(2); // radius of circle 0
            double coords3 = coords.GetElementAsNumber(3); // center of circle 1 
            double coords4 = coords.GetElementAsNumber(4);
            double coords5 = coords.GetElementAsNumber(5); // radius of circle 1

            double domain0 = 0;
            double domain1 = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domain0 = domain.GetElementAsNumber(0);
                    domain1 = domain.GetElementAsNumber(1);
                }
            }

            // Depends only on the two circles, so it stays fixed while b and c change with every
            // pixel.
            double dr = (coords0 - coords3) * (coords0 - coords3) + (coords1 - coords4) * (coords1 - coords4) - (coords2 - coords5) * (coords2 - coords5); // Quadratic coefficient. 

            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;

            PdfMatrix inverseXform = new PdfMatrix(transform);
            inverseXform.Invert();

            bool clip = false;

            // Only a larger circle 0 can contain circle 1, so when coords2 is not greater than
            // coords5, clip stays false.
            if (coords2 > coords5)
            {
                int l = (int)Math.Sqrt((coords0 - coords3) * (coords0 - coords3) + (coords1 - coords4) * (coords1 - coords4));

                if (l < coords2 - coords5)
                    clip = true;
            }

            // Red, green, blue, alpha order matches four-byte pixels in a byte row.
            int red = 0, green = 1, blue = 2, alpha = 3;
            byte[][] bitmap = surface.Bitmap;

            double[] input = new double[1];
            double[] colors;

            byte[] colorTable = new byte[4 * NodeSite.reasonCount];

            byte[] argb = new byte[3];
            for (int i = 0; i < NodeSite.reasonCount; i++)
            {
                input[0] = (domain1 - domain0) * i / 256.0 + domain0;

                colors = shading.CalculateColor(input);

                shading.ColorSpace.ConvertToRgb(colors, 0, argb, 0, renderingIntent);

                colorTable[4 * i + alpha] = (byte)opacity;
                colorTable[4 * i + red] = argb[0];
                colorTable[4 * i + green] = argb[1];
                colorTable[4 * i + blue] = argb[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double xx = x;
                    double yy = y;

                    inverseXform.TransformPoint(ref xx, ref yy);

                    double b = -2.0 * ((xx - coords0) * (coords3 - coords0) + (yy - coords1) * (coords4 - coords1) + coords2 * (coords5 - coords2)); // Linear coefficient.
                    double c = (xx - coords0) * (xx - coords0) + (yy - coords1) * (yy - coords1) - coords2 * coords2; // Constant term. 

                    double t;

                    // Exact comparison; any nonzero dr, however small, takes the quadratic path.
                    if (dr == 0) // dr == 0
                        t = -c / b;
                    else
                    {
                        // The discriminant test uses dr as the t^2 coefficient a in b^2 - 4ac.
                        double discriminant = b * b - 4 * dr * c;
                        if (discriminant < 0)
                            continue;

                        double sqrtVal = Math.Sqrt(discriminant);

                        double ta, tb;
                        // After this step ta holds the smaller root and tb the larger, whatever
                        // the sign of dr.
                        if (dr > 0)
                        {
                            ta = (-b - sqrtVal) / (2.0 * dr);
                            tb = (-b + sqrtVal) / (2.0 * dr);
                        }
                        else
                        {
                            tb = (-b - sqrtVal) / (2.0 * dr);
                            ta = (-b + sqrtVal) / (2.0 * dr);
                        }

                        // Root choice depends on whether circle 1 lies inside circle 0, as
                        // computed once before the loops.
                        if (clip)
                        {
                            if ((ta < 0) && !shading.Extend[0])
                                t = tb;
                            else
                                t = ta;
                        }
                        else
                        {
                            if ((tb > 1) && !shading.Extend[1])
                                t = ta;
                            else
                                t = tb;
                        }

                        // Pixels whose chosen circle would have a negative radius are skipped.
                        if ((coords2 + t * (coords5 - coords2)) < 0.0)
                            continue;
                    }

                    // Index selection and the Extend checks that follow work the same as in the
                    // int variant.
                    int index = (int)(t * 255);

                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                            continue;
                        index = 0;
                    }

                    if (index >= NodeSite.reasonCount)
                    {
                        if (!shading.Extend[1])
                            continue;
                        index = 255;
                    }

                    // Writes the table entry as four consecutive bytes at pixel x.
                    Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }


        /// <summary>
        /// Implements free-form triangle mesh shading.
        /// </summary>
        internal static void BuildDomain(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int opacity, int renderingIntent)
        {
            // Free-form triangle mesh. reader must accept the shading through IncreaseGroup before
            // any vertex is read; if it returns false, nothing is drawn.
            AssistantTree reader = new AssistantTree();
            if (!reader.IncreaseGroup(shading))
                return;

            // q holds the current triangle, and its slots start as new objects so they are never
            // null when vertices are shifted.
            FileStream[] q = new FileStream[3] { new FileStream(), new FileStream(), new FileStream() };

            // Each pass reads one vertex and fills one triangle. The loop ends only when
            // reader.SaveProject becomes true.
            while (!reader.SaveProject)
            {
                FileStream p = new FileStream();

                // The return value is the vertex's edge flag: 0 begins a new triangle, while 1 and
                // other values share an edge with the previous triangle.
                int edge = reader.RegisterResource(p, transform, renderingIntent);
                if (edge == 0)
                {
                    // On flag 0 the new vertex becomes q[0], and two more vertices are read in
                    // place into the existing q[1] and q[2] objects; their flags are ignored.
                    q[0] = p;

                    for (int i = 1; i < 3; i++)
                        reader.RegisterResource(q[i], transform, renderingIntent);
                }
                else
                {
                    // Flag 1 keeps the previous triangle's last two vertices and drops q[0]; any
                    // other flag keeps q[0] and the previous q[2]. Example: after triangle (A, B,
                    // C), flag 1 with D gives (B, C, D), and flag 2 gives (A, C, D).
                    if (edge == 1)
                        q[0] = q[1];
                    q[1] = q[2];
                    q[2] = p;
                }

                // Called after every vertex read, including the three-vertex start of a new
                // triangle.
                FillTriangle(surface, opacity, q);
            }

        }

        internal static void BuildDomain(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int opacity, int renderingIntent)
        {
            // Same vertex-sharing logic as the int overload, filling byte rows instead.
            AssistantTree reader = new AssistantTree();
            if (!reader.IncreaseGroup(shading))
                return;

            FileStream[] q = new FileStream[3] { new FileStream(), new FileStream(), new FileStream() };

            while (!reader.SaveProject)
            {
                FileStream p = new FileStream();

                int edge = reader.RegisterResource(p, transform, renderingIntent);
                if (edge == 0)
                {
                    // A new triangle starts from the vertex just read; the next two reads complete
                    // it.
                    q[0] = p;

                    for (int i = 1; i < 3; i++)
                    {
                        int edge1 = reader.RegisterResource(q[i], transform, renderingIntent);
                    }
                }
                else
                {
                    // The shift order matters: q[1] must be copied into q[0] before q[1] is
                    // overwritten by q[2].
                    if (edge == 1)
                        q[0] = q[1];
                    q[1] = q[2];
                    q[2] = p;
                }

                // One triangle is filled per vertex read, so a strip of n vertices after the first
                // three yields n further triangles.
                FillTriangle(surface, opacity, q);
            }

        }


        /// <summary>
        /// Implements ShadingType.Type5 shading algorithm.
        /// </summary>
        internal static void ListMenuItem(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int opacity, int renderingIntent)
        {
            // Lattice-form mesh: VerticesPerRow defaults to 0 when absent, and values below 2 are
            // rejected because such a row forms no cell.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            // The upper bound keeps verticesPerRow * 2 from overflowing int when q is allocated.
            if ((verticesPerRow < 2) || (verticesPerRow > int.MaxValue / 2))
                return;

            AssistantTree reader = new AssistantTree();
            if (!reader.IncreaseGroup(shading))
                return;

            // q holds two rows side by side, slots 0 to verticesPerRow - 1 and verticesPerRow to 2
            // * verticesPerRow - 1. The two halves take turns as the previous row and the next
            // row.
            FileStream[] q = new FileStream[verticesPerRow * 2];

            for (int i = 0; i < q.Length; i++)
                q[i] = new FileStream();

            // TestIcon fills verticesPerRow vertices starting at the given offset; if the first
            // row fails, nothing is drawn.
            if (!reader.TestIcon(q, 0, verticesPerRow, transform, renderingIntent))
                return;


            // row selects which half holds the previous row: 0 means the lower slots, 1 the upper
            // slots.
            int row = 0;

            // The loop exits only when TestIcon returns false.
            while (true)
            {
                int row0 = row * verticesPerRow;
                int row1 = (1 - row) * verticesPerRow;

                // Reads the next row into the other half, overwriting the row from two passes ago.
                if (!reader.TestIcon(q, row1, verticesPerRow, transform, renderingIntent))
                    return;

                // vtx is reused for both triangles of every cell, and FillTriangle only reads it.
                FileStream[] vtx = new FileStream[3];

                // Each cell between columns k - 1 and k becomes two triangles sharing the diagonal
                // from previous[k] to next[k - 1]. Example with verticesPerRow 3 and row 0: k = 1
                // draws (q1, q3, q0) and (q1, q3, q4), and k = 2 draws (q2, q4, q1) and (q2, q4,
                // q5).
                for (int k = 1; k < verticesPerRow; k++)
                {
                    vtx[0] = q[row0 + k];
                    vtx[1] = q[row1 + k - 1];
                    vtx[2] = q[row0 + k - 1];
                    FillTriangle(surface, opacity, vtx);

                    // Only the third vertex changes, so the second triangle keeps the shared
                    // diagonal.
                    vtx[2] = q[row1 + k];
                    FillTriangle(surface, opacity, vtx);
                }

                // Swaps the halves so the row just read becomes the previous row on the next pass.
                row = 1 - row;
            }
        }

        internal static void ListMenuItem(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int opacity, int renderingIntent)
        {
            // Byte-row variant of the lattice fill; row handling and the triangle split match the
            // int overload.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if ((verticesPerRow < 2) || (verticesPerRow > int.MaxValue / 2))
                return;

            AssistantTree reader = new AssistantTree();

            if (!reader.IncreaseGroup(shading))
                return;

            // Two rows of vertices; the allocation size relies on the overflow bound checked
            // above.
            FileStream[] q = new FileStream[verticesPerRow * 2];

            for (int i = 0; i < q.Length; i++)
                q[i] = new FileStream();

            // The first row goes into the lower half, so row starts at 0 below.
            if (!reader.TestIcon(q, 0, verticesPerRow, transform, renderingIntent))
                return;

            int row = 0;

            while (true)
            {
                // With row = 1, row0 is verticesPerRow and row1 is 0, so the next row overwrites
                // the lower half.
                int row0 = row * verticesPerRow;
                int row1 = (1 - row) * verticesPerRow;

                // A failed read ends drawing, keeping every triangle already filled.
                if (!reader.TestIcon(q, row1, verticesPerRow, transform, renderingIntent))
                    return;

                FileStream[] vtx = new FileStream[3];

                for (int k = 1; k < verticesPerRow; k++)
                {
                    // Vertex order per triangle is previous[k], next[k - 1], then previous[k - 1]
                    // or next[k].
                    vtx[0] = q[row0 + k];
                    vtx[1] = q[row1 + k - 1];
                    vtx[2] = q[row0 + k - 1];
                    FillTriangle(surface, opacity, vtx);

                    vtx[2] = q[row1 + k];
                    FillTriangle(surface, opacity, vtx);
                }

                // Alternates 0 and 1, so no vertices are copied between rows.
                row = 1 - row;
            }
        }


        /// <summary>
        /// Scanline fill with linear color interpolation. Each vertex's nextNames is used as y and
        /// reasonCount as x, as passed to IntersectScanline, while lastCaption, windowEnabled and
        /// lineHeader are interpolated along edges and then across each span into red, green and
        /// blue.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int opacity, FileStream[] vertices)
        {
            double scanlineMin = vertices[0].nextNames;
            double scanlineMax = vertices[0].nextNames;

            for (int i = 1; i < 3; i++)
            {
                if (scanlineMin > vertices[i].nextNames)
                    scanlineMin = vertices[i].nextNames;
                if (scanlineMax < vertices[i].nextNames)
                    scanlineMax = vertices[i].nextNames;
            }
            // A triangle whose vertices all share one y has no height and is not drawn.
            if (scanlineMin == scanlineMax)
                return;

            // Floor and ceiling widen the range to whole scanlines. The top is clamped to 0 here
            // and the bottom to height - 1 further down.
            int y0 = (int)Math.Floor(scanlineMin);
            int y1 = (int)Math.Ceiling(scanlineMax);

            if (y0 < 0)
                y0 = 0;

            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;

            // argb is reused for every pixel; only its color bytes change inside the span loop.
            byte[] argb = new byte[4];

            // q collects the x of each edge crossing on the current scanline, and rx, gx and bx
            // hold the colors there. Three slots cover every edge, though only two crossings are
            // drawn.
            double[] q = new double[3];
            double[] rx = new double[3];
            double[] gx = new double[3];
            double[] bx = new double[3];

            // Blue-first byte order, so the four bytes read as an 0xAARRGGBB int in the row.
            int red = 2, green = 1, blue = 0, alpha = 3;
            int[][] bitmap = surface.Bitmap;
            argb[alpha] = (byte)opacity;

            if (y1 >= height)
                y1 = height - 1;

            // Scanlines are visited at integer y, and edges are intersected exactly at y rather
            // than at pixel centers.
            for (int y = y0; y <= y1; y++)
            {
                // pt counts the crossings found on this scanline and also indexes the next free
                // slot.
                int pt = 0;

                for (int i = 0; i < 3; i++)
                {
                    FileStream vi = vertices[i];
                    // Edges are taken in the order 0-1, 1-2, 2-0.
                    FileStream vj = vertices[(i + 1) % 3];

                    bool lineIntersectsScanline = IntersectScanline(y, vi.reasonCount, vi.nextNames, vj.reasonCount, vj.nextNames, ref q[pt]);
                    if (lineIntersectsScanline)
                    {
                        // Colors are interpolated along the edge at the same fraction (y - y_i) /
                        // (y_j - y_i) as x. IntersectScanline returning true ensures the divisor
                        // is not zero.
                        rx[pt] = vi.lastCaption + (vj.lastCaption - vi.lastCaption) * (y - vi.nextNames) / (vj.nextNames - vi.nextNames);
                        gx[pt] = vi.windowEnabled + (vj.windowEnabled - vi.windowEnabled) * (y - vi.nextNames) / (vj.nextNames - vi.nextNames);
                        bx[pt] = vi.lineHeader + (vj.lineHeader - vi.lineHeader) * (y - vi.nextNames) / (vj.nextNames - vi.nextNames);

                        pt++;
                    }
                }
                // Only scanlines with exactly two crossings are filled. A scanline at the
                // triangle's maximum y finds none, because upper edge ends are excluded.
                if (pt == 2)
                {
                    int x0;
                    int x1;
                    int i0;
                    int i1;

                    // Orders the two crossings left to right and records which color slot belongs
                    // to each end. Example: crossings 7.6 and 2.3 give x0 = 2, x1 = 8, i0 = 1 and
                    // i1 = 0.
                    if (q[0] < q[1])
                    {
                        x0 = (int)Math.Floor(q[0]);
                        x1 = (int)Math.Ceiling(q[1]);
                        i0 = 0;
                        i1 = 1;
                    }
                    else
                    {
                        x0 = (int)Math.Floor(q[1]);
                        x1 = (int)Math.Ceiling(q[0]);
                        i0 = 1;
                        i1 = 0;
                    }

                    // r0 and r1 are the span clipped to the surface. x0 and x1 stay unclipped, so
                    // colors are still measured from the true span start.
                    int r0 = x0, r1 = x1;

                    if (r0 < 0) r0 = 0;
                    if (r1 > width) r1 = width;

                    // Per-pixel color step over the unclipped width; for example, red going from
                    // 0.2 to 0.8 across x0 = 2 to x1 = 8 steps by 0.1.
                    double dr = (rx[i1] - rx[i0]) / (x1 - x0);
                    double dg = (gx[i1] - gx[i0]) / (x1 - x0);
                    double db = (bx[i1] - bx[i0]) / (x1 - x0);

                    // Starts the color at the clipped start, so with x0 = -3 and r0 = 0 three
                    // steps are skipped.
                    double vr = rx[i0] + (r0 - x0) * dr;
                    double vg = gx[i0] + (r0 - x0) * dg;
                    double vb = bx[i0] + (r0 - x0) * db;

                    // r1 is exclusive, so pixels x0 to x1 - 1 are written.
                    for (int x = r0; x < r1; x++)
                    {
                        // The step is added before each write, so pixel r0 gets one step past the
                        // left-edge color. In the example, x = 2 gets 0.3 and x = 7 gets 0.8.
                        vr += dr;
                        vg += dg;
                        vb += db;

                        // Channels scale from 0..1 to 0..255, with +0.5 for rounding, so 0.3 gives
                        // 76.5 + 0.5 = 77.
                        argb[red] = (byte)(vr * 255.0 + 0.5);
                        argb[green] = (byte)(vg * 255.0 + 0.5);
                        argb[blue] = (byte)(vb * 255.0 + 0.5);

                        // Byte offset x * 4 selects int element x of row y.
                        Buffer.BlockCopy(argb, 0, bitmap[y], x * 4, 4);
                    }
                }
            }
        }

        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int opacity, FileStream[] vertices)
        {
            // Byte-row twin of the triangle fill: the same edge walk and color interpolation, with
            // pixels written as red, green, blue, alpha bytes.
            double scanlineMin = vertices[0].nextNames;
            double scanlineMax = vertices[0].nextNames;

            for (int i = 1; i < 3; i++)
            {
                if (scanlineMin > vertices[i].nextNames)
                    scanlineMin = vertices[i].nextNames;
                if (scanlineMax < vertices[i].nextNames)
                    scanlineMax = vertices[i].nextNames;
            }
            // Zero-height triangles draw nothing.
            if (scanlineMin == scanlineMax)
                return;

            // Scanline range from the vertex extremes; clamping to the surface follows.
            int y0 = (int)Math.Floor(scanlineMin);
            int y1 = (int)Math.Ceiling(scanlineMax);

            if (y0 < 0)
                y0 = 0;

            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;

            byte[] argb = new byte[4];

            double[] q = new double[3];
            double[] rx = new double[3];
            double[] gx = new double[3];
            double[] bx = new double[3];

            // Red-first byte order for byte rows; alpha stays at byte 3 and is written once.
            int red = 0, green = 1, blue = 2, alpha = 3;
            byte[][] bitmap = surface.Bitmap;
            argb[alpha] = (byte)opacity;

            // Keeps y1 within the rows of the strip.
            if (y1 >= height)
                y1 = height - 1;

            for (int y = y0; y <= y1; y++)
            {
                int pt = 0;

                for (int i = 0; i < 3; i++)
                {
                    FileStream vi = vertices[i];
                    FileStream vj = vertices[(i + 1) % 3];

                    // Crossing x values are written into q at the slot given by pt, so they fill
                    // in edge order.
                    bool lineIntersectsScanline = IntersectScanline(y, vi.reasonCount, vi.nextNames, vj.reasonCount, vj.nextNames, ref q[pt]);
                    if (lineIntersectsScanline)
                    {
                        rx[pt] = vi.lastCaption + (vj.lastCaption - vi.lastCaption) * (y - vi.nextNames) / (vj.nextNames - vi.nextNames);
                        gx[pt] = vi.windowEnabled + (vj.windowEnabled - vi.windowEnabled) * (y - vi.nextNames) / (vj.nextNames - vi.nextNames);
                        bx[pt] = vi.lineHeader + (vj.lineHeader - vi.lineHeader) * (y - vi.nextNames) / (vj.nextNames - vi.nextNames);

                        pt++;
                    }
                }
                // Two crossings bound the span on this scanline; any other count leaves the line
                // untouched.
                if (pt == 2)
                {
                    int x0;
                    int x1;
                    int i0;
                    int i1;

                    // Either crossing may be the left one, depending on edge order.
                    if (q[0] < q[1])
                    {
                        x0 = (int)Math.Floor(q[0]);
                        x1 = (int)Math.Ceiling(q[1]);
                        i0 = 0;
                        i1 = 1;
                    }
                    else
                    {
                        x0 = (int)Math.Floor(q[1]);
                        x1 = (int)Math.Ceiling(q[0]);
                        i0 = 1;
                        i1 = 0;
                    }

                    int r0 = x0, r1 = x1;

                    if (r0 < 0) r0 = 0;
                    // Clamped to width as an exclusive end, so the last pixel written is width -
                    // 1.
                    if (r1 > width) r1 = width;

                    // The divisor is the unclipped span width, so the color gradient does not
                    // depend on clipping.
                    double dr = (rx[i1] - rx[i0]) / (x1 - x0);
                    double dg = (gx[i1] - gx[i0]) / (x1 - x0);
                    double db = (bx[i1] - bx[i0]) / (x1 - x0);

                    double vr = rx[i0] + (r0 - x0) * dr;
                    double vg = gx[i0] + (r0 - x0) * dg;
                    double vb = bx[i0] + (r0 - x0) * db;

                    for (int x = r0; x < r1; x++)
                    {
                        vr += dr;
                        vg += dg;
                        vb += db;

                        // Each channel is rounded to the nearest byte value.
                        argb[red] = (byte)(vr * 255.0 + 0.5);
                        argb[green] = (byte)(vg * 255.0 + 0.5);
                        argb[blue] = (byte)(vb * 255.0 + 0.5);

                        // Pixel x begins at byte x * 4 of row y and takes red, green, blue and
                        // alpha in order.
                        Buffer.BlockCopy(argb, 0, bitmap[y], x * 4, 4);
                    }
                }
            }
        }

        #region IPdfGraphics for PdfRenderingSurface rendering surface.

        internal static void SelectQueue(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int opacity, int renderingIntent)
        {
            // Function-based shading for surfaces with one flat bitmap. The concrete surface type
            // picks int or byte pixels at run time, and any other type draws nothing.
            PdfMatrix beta = GetInverseTransform(shading, transform);
            if (beta == null)
                return;

            // Same Domain default and length rule as the strip overloads.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
                return;

            double matrix0 = domain.GetElementAsNumber(0);
            double matrix1 = domain.GetElementAsNumber(1);
            double matrix2 = domain.GetElementAsNumber(2);
            double matrix3 = domain.GetElementAsNumber(3);

            // Width also serves as the row stride of the flat bitmap.
            int width = surface.Width;
            int height = surface.Height;

            double[] color = new double[2];
            double[] data;

            byte[] argb = new byte[4];
            argb[3] = (byte)opacity;

            // Tried first; on a match the method returns after the int pass, and the byte branch
            // never runs.
            PdfIntRenderingSurface intRenderingSurface = surface as PdfIntRenderingSurface;

            if (intRenderingSurface != null)
            {
                int[] bitmap = intRenderingSurface.Bitmap;

                for (int i = 0; i < height; i++)
                {
                    for (int j = 0; j < width; j++)
                    {
                        double sample0 = j;
                        double sample1 = i;
                        beta.TransformPoint(ref sample0, ref sample1);

                        if ((sample0 < matrix0) || (sample0 > matrix1) || (sample1 < matrix2) || (sample1 > matrix3))
                            continue;

                        color[0] = sample0;
                        color[1] = sample1;

                        data = shading.CalculateColor(color);

                        shading.ColorSpace.ConvertToRgb(data, 0, argb, 0, renderingIntent);

                        // Row-major index i * width + j in the flat int array, with the same
                        // 0xAARRGGBB packing as the strip variant.
                        bitmap[i * width + j] = (opacity << 24) + (argb[0] << 16) + (argb[1] << 8) + argb[2];
                    }
                }

                return;
            }

            PdfByteRenderingSurface byteRenderingSurface = surface as PdfByteRenderingSurface;

            if (byteRenderingSurface != null)
            {
                // Flat byte array holding four bytes per pixel, row after row.
                byte[] bitmap = byteRenderingSurface.Bitmap;

                for (int i = 0; i < height; i++)
                {
                    for (int j = 0; j < width; j++)
                    {
                        double sample0 = j;
                        double sample1 = i;
                        beta.TransformPoint(ref sample0, ref sample1);

                        if ((sample0 < matrix0) || (sample0 > matrix1) || (sample1 < matrix2) || (sample1 > matrix3))
                            continue;

                        color[0] = sample0;
                        color[1] = sample1;

                        data = shading.CalculateColor(color);

                        shading.ColorSpace.ConvertToRgb(data, 0, argb, 0, renderingIntent);

                        // Byte offset (i * width + j) * 4 places the pixel's red, green, blue and
                        // opacity bytes.
                        Buffer.BlockCopy(argb, 0, bitmap, (i * width + j) * 4, 4);
                    }
                }
            }
        }


        /// <summary>
        /// Used for Axial shading.
        /// </summary>
        internal static void UpdateDialog(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int opacity, int renderingIntent)
        {
            // Axial shading for flat bitmaps. The geometry and lookup table match the strip
            // overloads, and the pixel layout is picked from the concrete surface type.
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if ((coords == null) || (coords.Length < 4))
                return;

            double coords0 = coords.GetElementAsNumber(0);
            double coords1 = coords.GetElementAsNumber(1);
            double coords2 = coords.GetElementAsNumber(2);
            double coords3 = coords.GetElementAsNumber(3);

            double domain0 = 0;
            double domain1 = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domain0 = domain.GetElementAsNumber(0);
                    domain1 = domain.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            // Axis vector; t is measured along it from the start point.
            double dx = coords2 - coords0;
            double dy = coords3 - coords1;

            double invCoordsSpan = dx * dx + dy * dy;

            PdfMatrix inverseXform = new PdfMatrix(transform);
            // Plain inverse of transform; the Matrix entry is not consulted.
            inverseXform.Invert();

            // bitmap is typed as Array so one Buffer.BlockCopy call serves both int[] and byte[]
            // storage. It stays null for other surface types, and then nothing is drawn.
            Array bitmap = null;

            // Channel positions start at 0 and are set together with bitmap, so they only matter
            // once a supported surface is found.
            int alpha = 0;
            int red = 0;
            int green = 0;
            int blue = 0;

            PdfIntRenderingSurface intRenderingSurface = surface as PdfIntRenderingSurface;

            if (intRenderingSurface != null)
            {
                bitmap = intRenderingSurface.Bitmap;

                // Int storage uses blue-first bytes, so each int reads as 0xAARRGGBB.
                alpha = 3;
                red = 2;
                green = 1;
                blue = 0;
            }
            else
            {
                PdfByteRenderingSurface byteRenderingSurface = surface as PdfByteRenderingSurface;

                if (byteRenderingSurface != null)
                {
                    // Byte storage holds red, green, blue, alpha per pixel.
                    red = 0;
                    green = 1;
                    blue = 2;
                    alpha = 3;

                    bitmap = byteRenderingSurface.Bitmap;
                }
            }

            if (bitmap != null)
            {
                double[] input = new double[1];
                double[] colors;

                byte[] colorTable = new byte[4 * NodeSite.reasonCount];

                byte[] argb = new byte[3];
                for (int i = 0; i < NodeSite.reasonCount; i++)
                {
                    // Same sampling as the strip tables: entry i samples domain0 + (domain1 -
                    // domain0) * i / 256.
                    input[0] = (domain1 - domain0) * i / 256.0 + domain0;

                    colors = shading.CalculateColor(input);

                    shading.ColorSpace.ConvertToRgb(colors, 0, argb, 0, renderingIntent);

                    colorTable[4 * i + alpha] = (byte)opacity;
                    colorTable[4 * i + red] = argb[0];
                    colorTable[4 * i + green] = argb[1];
                    colorTable[4 * i + blue] = argb[2];
                }

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double xx = x;
                        double yy = y;

                        inverseXform.TransformPoint(ref xx, ref yy);

                        // Projection onto the axis, divided by its squared length so the end point
                        // maps to 1.
                        double t = ((xx - coords0) * dx + (yy - coords1) * dy) / invCoordsSpan;
                        int index = (int)(t * 255);

                        if (index < 0)
                        {
                            // Without Extend[0], pixels before the start point keep their previous
                            // contents.
                            if (!shading.Extend[0])
                                continue;
                            index = 0;
                        }
                        else if (index >= NodeSite.reasonCount)
                        {
                            // Without Extend[1], pixels past the end keep their previous contents;
                            // with it, entry 255 is repeated.
                            if (!shading.Extend[1])
                                continue;
                            index = 255;
                        }

                        // The flat offset (y * width + x) * 4 in bytes is element y * width + x of
                        // an int array, or the first of four bytes in a byte array.
                        Buffer.BlockCopy(colorTable, index * 4, bitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }


        /// <summary>
        /// Used for Radial shading.
        /// </summary>
        internal static void IncreaseRegistry(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int opacity, int renderingIntent)
        {
            // Radial shading for flat bitmaps. Root solving and table building match the strip
            // overloads, and the pixel layout comes from the concrete surface type.
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if ((coords == null) || (coords.Length < 6))
                return;

            double coords0 = coords.GetElementAsNumber(0); // center of circle 0 
            double coords1 = coords.GetElementAsNumber(1);
            double coords2 = coords.GetElementAsNumber(2); // radius of circle 0
            double coords3 = coords.GetElementAsNumber(3); // center of circle 1 
            double coords4 = coords.GetElementAsNumber(4);
            double coords5 = coords.GetElementAsNumber(5); // radius of circle 1

            double domain0 = 0;
            double domain1 = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domain0 = domain.GetElementAsNumber(0);
                    domain1 = domain.GetElementAsNumber(1);
                }
            }

            // Fixed t^2 coefficient for the whole surface, as in the strip variants.
            double dr = (coords0 - coords3) * (coords0 - coords3) + (coords1 - coords4) * (coords1 - coords4) - (coords2 - coords5) * (coords2 - coords5); // Quadratic coefficient. 

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix inverseXform = new PdfMatrix(transform);
            inverseXform.Invert();

            // clip is true only when circle 1 fits inside circle 0, using the truncated center
            // distance.
            bool clip = false;

            if (coords2 > coords5)
            {
                int l = (int)Math.Sqrt((coords0 - coords3) * (coords0 - coords3) + (coords1 - coords4) * (coords1 - coords4));

                if (l < coords2 - coords5)
                    clip = true;
            }

            // As in the axial flat variant, bitmap stays null for unsupported surfaces and the
            // drawing block is skipped.
            Array bitmap = null;

            int alpha = 0, red = 0, green = 0, blue = 0;

            PdfIntRenderingSurface intRenderingSurface = surface as PdfIntRenderingSurface;

            if (intRenderingSurface != null)
            {
                bitmap = intRenderingSurface.Bitmap;

                alpha = 3;
                red = 2;
                green = 1;
                blue = 0;
            }
            else
            {
                PdfByteRenderingSurface byteRenderingSurface = surface as PdfByteRenderingSurface;

                if (byteRenderingSurface != null)
                {
                    red = 0;
                    green = 1;
                    blue = 2;
                    alpha = 3;

                    bitmap = byteRenderingSurface.Bitmap;
                }
            }

            if (bitmap != null)
            {
                double[] input = new double[1];
                double[] colors;

                byte[] colorTable = new byte[4 * NodeSite.reasonCount];

                byte[] argb = new byte[3];
                for (int i = 0; i < NodeSite.reasonCount; i++)
                {
                    // Entry i of the table corresponds to t = i / 256 of the Domain range.
                    input[0] = (domain1 - domain0) * i / 256.0 + domain0;

                    colors = shading.CalculateColor(input);

                    shading.ColorSpace.ConvertToRgb(colors, 0, argb, 0, renderingIntent);

                    colorTable[4 * i + alpha] = (byte)opacity;
                    colorTable[4 * i + red] = argb[0];
                    colorTable[4 * i + green] = argb[1];
                    colorTable[4 * i + blue] = argb[2];
                }

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double xx = x;
                        double yy = y;

                        inverseXform.TransformPoint(ref xx, ref yy);

                        double b = -2.0 * ((xx - coords0) * (coords3 - coords0) + (yy - coords1) * (coords4 - coords1) + coords2 * (coords5 - coords2)); // Linear coefficient.
                        double c = (xx - coords0) * (xx - coords0) + (yy - coords1) * (yy - coords1) - coords2 * coords2; // Constant term. 

                        double t;

                        // Degenerate linear case: t = -c / b, with no discriminant or radius
                        // check.
                        if (dr == 0) // dr == 0
                            t = -c / b;
                        else
                        {
                            // Points no interpolated circle reaches are left untouched.
                            double discriminant = b * b - 4 * dr * c;
                            if (discriminant < 0)
                                continue;

                            double sqrtVal = Math.Sqrt(discriminant);

                            double ta, tb;
                            // After this step ta is the smaller root and tb the larger.
                            if (dr > 0)
                            {
                                ta = (-b - sqrtVal) / (2.0 * dr);
                                tb = (-b + sqrtVal) / (2.0 * dr);
                            }
                            else
                            {
                                tb = (-b - sqrtVal) / (2.0 * dr);
                                ta = (-b + sqrtVal) / (2.0 * dr);
                            }

                            // Smaller root when circle 1 lies inside circle 0, otherwise larger
                            // root, each subject to the Extend fallback.
                            if (clip)
                            {
                                if ((ta < 0) && !shading.Extend[0])
                                    t = tb;
                                else
                                    t = ta;
                            }
                            else
                            {
                                if ((tb > 1) && !shading.Extend[1])
                                    t = ta;
                                else
                                    t = tb;
                            }

                            // A negative interpolated radius excludes the pixel.
                            if ((coords2 + t * (coords5 - coords2)) < 0.0)
                                continue;
                        }

                        // Table index from t, followed by the same Extend rules at both ends.
                        int index = (int)(t * 255);

                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                                continue;
                            index = 0;
                        }

                        if (index >= NodeSite.reasonCount)
                        {
                            if (!shading.Extend[1])
                                continue;
                            index = 255;
                        }

                        // Writes four bytes at the flat pixel offset, which works for either
                        // storage type.
                        Buffer.BlockCopy(colorTable, index * 4, bitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }


        /// <summary>
        /// Implements free-form triangle mesh shading.
        /// </summary>
        internal static void BuildDomain(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int opacity, int renderingIntent)
        {
            // Free-form triangle mesh on a flat surface; reading and vertex sharing match the
            // strip overloads.
            AssistantTree reader = new AssistantTree();
            if (!reader.IncreaseGroup(shading))
                return;

            FileStream[] q = new FileStream[3] { new FileStream(), new FileStream(), new FileStream() };

            // Runs until reader.SaveProject becomes true, reading one vertex per pass.
            while (!reader.SaveProject)
            {
                FileStream p = new FileStream();

                // Flag 0 starts a new triangle; any other flag reuses two vertices of the previous
                // one.
                int edge = reader.RegisterResource(p, transform, renderingIntent);
                if (edge == 0)
                {
                    q[0] = p;

                    for (int i = 1; i < 3; i++)
                        reader.RegisterResource(q[i], transform, renderingIntent);
                }
                else
                {
                    // Flag 1 drops q[0]; other flags keep it and drop q[1].
                    if (edge == 1)
                        q[0] = q[1];
                    q[1] = q[2];
                    q[2] = p;
                }

                // The flat FillTriangle overload chooses int or byte pixels itself.
                FillTriangle(surface, opacity, q);
            }

        }


        /// <summary>
        /// Implements ShadingType.Type5 shading algorithm.
        /// </summary>
        internal static void ListMenuItem(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int opacity, int renderingIntent)
        {
            // Lattice-form mesh on a flat surface; fewer than two vertices per row draws nothing.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if ((verticesPerRow < 2) || (verticesPerRow > int.MaxValue / 2))
                return;

            AssistantTree reader = new AssistantTree();
            if (!reader.IncreaseGroup(shading))
                return;

            // Two rows of vertices, used alternately as the previous row and the next row.
            FileStream[] q = new FileStream[verticesPerRow * 2];

            for (int i = 0; i < q.Length; i++)
                q[i] = new FileStream();

            // Reads the first row into the lower half before the loop.
            if (!reader.TestIcon(q, 0, verticesPerRow, transform, renderingIntent))
                return;


            int row = 0;

            while (true)
            {
                int row0 = row * verticesPerRow;
                // row1 is always the half not holding the previous row.
                int row1 = (1 - row) * verticesPerRow;

                if (!reader.TestIcon(q, row1, verticesPerRow, transform, renderingIntent))
                    return;

                FileStream[] vtx = new FileStream[3];

                // Two triangles per cell, sharing the diagonal from previous[k] to next[k - 1].
                for (int k = 1; k < verticesPerRow; k++)
                {
                    vtx[0] = q[row0 + k];
                    vtx[1] = q[row1 + k - 1];
                    vtx[2] = q[row0 + k - 1];
                    FillTriangle(surface, opacity, vtx);

                    vtx[2] = q[row1 + k];
                    FillTriangle(surface, opacity, vtx);
                }

                // Swaps the roles of the halves for the next row.
                row = 1 - row;
            }
        }

        /// <summary>
        /// Flat-surface triangle fill. It walks scanlines like the strip versions but picks the
        /// byte layout from the concrete surface type and writes at row-major offsets.
        /// </summary>
        private static void FillTriangle(PdfRenderingSurface surface, int opacity, FileStream[] vertices)
        {
            double scanlineMin = vertices[0].nextNames;
            double scanlineMax = vertices[0].nextNames;

            for (int i = 1; i < 3; i++)
            {
                if (scanlineMin > vertices[i].nextNames)
                    scanlineMin = vertices[i].nextNames;
                if (scanlineMax < vertices[i].nextNames)
                    scanlineMax = vertices[i].nextNames;
            }
            // A triangle with no vertical extent is not drawn.
            if (scanlineMin == scanlineMax)
                return;

            int y0 = (int)Math.Floor(scanlineMin);
            int y1 = (int)Math.Ceiling(scanlineMax);

            // Only the top is clamped here; the bottom is clamped after the surface size is known.
            if (y0 < 0) y0 = 0;

            int width = surface.Width;
            int height = surface.Height;

            byte[] argb = new byte[4];

            double[] q = new double[3];
            double[] rx = new double[3];
            double[] gx = new double[3];
            double[] bx = new double[3];

            // Typed as Array so a single BlockCopy serves int[] and byte[] storage.
            Array bitmap = null;

            int red = 0, green = 0, blue = 0, alpha = 0;

            PdfIntRenderingSurface intRenderingSurface = surface as PdfIntRenderingSurface;

            if (intRenderingSurface != null)
            {
                bitmap = intRenderingSurface.Bitmap;

                alpha = 3;
                red = 2;
                green = 1;
                blue = 0;
            }
            else
            {
                PdfByteRenderingSurface byteRenderingSurface = surface as PdfByteRenderingSurface;

                if (byteRenderingSurface != null)
                {
                    red = 0;
                    green = 1;
                    blue = 2;
                    alpha = 3;

                    bitmap = byteRenderingSurface.Bitmap;
                }
            }

            // Set after the layout is known, because alpha's byte position depends on the surface
            // type.
            argb[alpha] = (byte)opacity;

            // Limits the last scanline to the surface's last row.
            if (y1 >= height) y1 = height - 1;

            for (int y = y0; y <= y1; y++)
            {
                int pt = 0;

                for (int i = 0; i < 3; i++)
                {
                    FileStream vi = vertices[i];
                    FileStream vj = vertices[(i + 1) % 3];

                    bool lineIntersectsScanline = IntersectScanline(y, vi.reasonCount, vi.nextNames, vj.reasonCount, vj.nextNames, ref q[pt]);
                    if (lineIntersectsScanline)
                    {
                        rx[pt] = vi.lastCaption + (vj.lastCaption - vi.lastCaption) * (y - vi.nextNames) / (vj.nextNames - vi.nextNames);
                        gx[pt] = vi.windowEnabled + (vj.windowEnabled - vi.windowEnabled) * (y - vi.nextNames) / (vj.nextNames - vi.nextNames);
                        bx[pt] = vi.lineHeader + (vj.lineHeader - vi.lineHeader) * (y - vi.nextNames) / (vj.nextNames - vi.nextNames);
                        pt++;
                    }
                }
                // Fills only scanlines crossed by exactly two edges.
                if (pt == 2)
                {
                    int x0;
                    int x1;
                    int i0;
                    int i1;

                    if (q[0] < q[1])
                    {
                        x0 = (int)Math.Floor(q[0]);
                        x1 = (int)Math.Ceiling(q[1]);
                        i0 = 0;
                        i1 = 1;
                    }
                    else
                    {
                        x0 = (int)Math.Floor(q[1]);
                        x1 = (int)Math.Ceiling(q[0]);
                        i0 = 1;
                        i1 = 0;
                    }

                    int r0 = x0, r1 = x1;

                    if (r0 < 0) r0 = 0;
                    if (r1 > width) r1 = width;

                    // Color steps are taken over the unclipped span so clipping does not change
                    // the gradient.
                    double dr = (rx[i1] - rx[i0]) / (x1 - x0);
                    double dg = (gx[i1] - gx[i0]) / (x1 - x0);
                    double db = (bx[i1] - bx[i0]) / (x1 - x0);

                    double vr = rx[i0] + (r0 - x0) * dr;
                    double vg = gx[i0] + (r0 - x0) * dg;
                    double vb = bx[i0] + (r0 - x0) * db;

                    for (int x = r0; x < r1; x++)
                    {
                        // Each pixel takes one step before its write, as in the strip variants.
                        vr += dr;
                        vg += dg;
                        vb += db;

                        argb[red] = (byte)(vr * 255.0 + 0.5);
                        argb[green] = (byte)(vg * 255.0 + 0.5);
                        argb[blue] = (byte)(vb * 255.0 + 0.5);

                        // Row-major byte offset (y * width + x) * 4, valid for both int[] and
                        // byte[] bitmaps.
                        Buffer.BlockCopy(argb, 0, bitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        #endregion

        #endregion
    }
}
