/*
 * Rasterises colour shadings straight into a pixel surface, computing each covered pixel's colour
 * from shading dictionary entries (/Domain, /Matrix, /Coords, /Extend, /VerticesPerRow) and the
 * shading's colour space. ExtractControl evaluates the shading for every pixel inside its domain.
 * CleanAssembly and SearchDirectory first build a lookup table of lockID colours over the domain,
 * then map each pixel to a table index. ExitAspect and FreeFunction read mesh vertices through a
 * StreamToken and hand each triangle to FillTriangle, which fills it one scanline at a time. Every
 * routine has three overloads: row-based int and byte strip surfaces, and a flat
 * PdfRenderingSurface.
 */
using System;

using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    /// <summary>
    /// Stateless holder of static fill routines; callers pass the shading, the target surface, the
    /// page matrix mapping shading space to device pixels, an alpha byte and the colour-conversion
    /// options.
    /// </summary>
    internal class MenuItemHelper
    {
        /// <summary>
        /// Size of the precomputed colour tables in the axial and radial fills: entry i is the
        /// colour at parameter i/lockID of the domain, and a pixel's parameter t picks entry
        /// (int)(t * (lockID - 1)), so valid indices run from 0 to 255.
        /// </summary>
        internal const int lockID = 256;

        /// <summary>
        /// Builds the matrix that takes a device pixel back into the shading's own coordinate
        /// space, where /Domain is defined. It undoes the page matrix and then the optional shading
        /// /Matrix, which is the order ExtractControl needs when it transforms pixel centres and
        /// compares them with the domain bounds.
        /// </summary>
        static PdfMatrix GetShadingMatrix(GraphicShading shading, PdfMatrix matrix)
        {
            PdfMatrix shadingMatrix = new PdfMatrix();

            // /Matrix is optional; when it is absent the default-constructed matrix built just
            // above is used unchanged.
            PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (matrixArray != null)
            {
                shadingMatrix = new PdfMatrix(
                    matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1),
                    matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3),
                    matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
            }

            // The page matrix is copied before inverting, so the caller's matrix object is never
            // changed.
            PdfMatrix pageMatrix = new PdfMatrix(matrix);
            pageMatrix.Invert();

            // The shading matrix maps shading space into user space, so its inverse is needed to
            // go from user space back into shading space.
            shadingMatrix.Invert();

            // Combines the two inverses into one matrix, so each pixel costs a single
            // TransformPoint call instead of two.
            PdfMatrix precalculatedMatrix = new PdfMatrix(pageMatrix);
            precalculatedMatrix.Multiply(shadingMatrix, true);

            return precalculatedMatrix;
        }

        /// <summary>
        /// Finds where scanline y crosses the edge (x1,y1)-(x2,y2) and writes that x through the
        /// ref parameter; x is written only when the method returns true. FillTriangle calls it for
        /// each of the three triangle edges to find the left and right ends of a span.
        /// </summary>
        static bool IntersectEdge(int y, double x1, double y1, double x2, double y2, ref double x)
        {
            // A horizontal edge never crosses a scanline at a single point, and skipping it also
            // avoids dividing by y2 - y1 = 0 below.
            if (y1 == y2)
            {
                return false;
            }

            // The test is half-open: the lower end of the edge is included and the upper end is
            // not. At a vertex shared by two edges, exactly one of them counts the crossing, so a
            // scanline normally gets two hits per triangle rather than three.
            if (y1 < y2)
            {
                if (y < y1 || y >= y2)
                {
                    return false;
                }
            }
            else
            {
                if (y < y2 || y >= y1)
                {
                    return false;
                }
            }

            // Linear interpolation along the edge. For example, edge (0,0)-(10,20) at y = 5 gives
            // x = 0 + 10 * 5 / 20 = 2.5.
            x = x1 + ((x2 - x1) * (y - y1) / (y2 - y1));

            return true;
        }

        /// <summary>
        /// Function-based shading on a strip surface of int rows: every pixel is mapped into
        /// shading space, and if it falls inside the /Domain rectangle the shading is evaluated
        /// there. Pixels outside the domain are left as they were. No caching is done, so
        /// CalculateColor runs once per covered pixel.
        /// </summary>
        internal static void ExtractControl(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfMatrix shadingMatrix = GetShadingMatrix(shading, matrix);
            if (shadingMatrix == null)
            {
                return;
            }

            // /Domain defaults to the unit square [0 1 0 1] when absent. A present but short array
            // makes the whole fill do nothing.
            PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domainArray.Length < 4)
            {
                return;
            }

            double xdomain1 = domainArray.GetElementAsNumber(0);
            double xdomain2 = domainArray.GetElementAsNumber(1);
            double ydomain1 = domainArray.GetElementAsNumber(2);
            double ydomain2 = domainArray.GetElementAsNumber(3);

            int pageWidth = surface.Width;
            int pageHeight = surface.Height;

            double[] coords = new double[2];
            double[] colorArray;

            byte[] pixel = new byte[4];
            // Alpha is the same for every pixel, so it is stored once before the loop; the colour
            // conversion fills the first three bytes of pixel, which are the bytes read back
            // below.
            pixel[3] = (byte)alpha;

            int[][] bitmap = surface.Bitmap;

            // Pixels are addressed by integer (x, y) before transformation; the loop covers the
            // full surface width and height, not just the shaded area.
            for (int y = 0; y < pageHeight; y++)
            {
                for (int x = 0; x < pageWidth; x++)
                {
                    double xp = x;
                    double yp = y;
                    shadingMatrix.TransformPoint(ref xp, ref yp);

                    // Points outside the domain rectangle are skipped, so the shading only paints
                    // the region its domain covers and the existing background shows elsewhere.
                    if (xp < xdomain1 || xp > xdomain2 || yp < ydomain1 || yp > ydomain2)
                    {
                        continue;
                    }

                    coords[0] = xp;
                    coords[1] = yp;

                    // coords is reused for every pixel, so CalculateColor receives the current
                    // point in shading space as a two-element array.
                    colorArray = shading.CalculateColor(coords);
                    shading.ColorSpace.ConvertToRgb(colorArray, 0, pixel, 0, colorOptions);

                    // Packs alpha and RGB into one int as A<<24 | R<<16 | G<<8 | B. For example,
                    // alpha 255 with RGB (16, 32, 48) gives the bytes FF 10 20 30.
                    bitmap[y][x] = (alpha << 24) + (pixel[0] << 16) + (pixel[1] << 8) + pixel[2];
                }
            }
        }

        /// <summary>
        /// Same per-pixel evaluation as the int overload above, but each row is a byte array
        /// holding four bytes per pixel in the order R, G, B, A.
        /// </summary>
        internal static void ExtractControl(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfMatrix shadingMatrix = GetShadingMatrix(shading, matrix);
            if (shadingMatrix == null)
            {
                return;
            }

            PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domainArray.Length < 4)
            {
                return;
            }

            double xdomain1 = domainArray.GetElementAsNumber(0);
            double xdomain2 = domainArray.GetElementAsNumber(1);
            double ydomain1 = domainArray.GetElementAsNumber(2);
            double ydomain2 = domainArray.GetElementAsNumber(3);

            int pageWidth = surface.Width;
            int pageHeight = surface.Height;

            double[] coords = new double[2];
            double[] colorArray;

            byte[] pixel = new byte[4];
            // Byte 3 of each four-byte pixel carries alpha, which matches the byte order the other
            // byte-surface fills in this class write.
            pixel[3] = (byte)alpha;

            byte[][] bitmap = surface.Bitmap;

            for (int y = 0; y < pageHeight; y++)
            {
                for (int x = 0; x < pageWidth; x++)
                {
                    double xp = x;
                    double yp = y;
                    shadingMatrix.TransformPoint(ref xp, ref yp);

                    if (xp < xdomain1 || xp > xdomain2 || yp < ydomain1 || yp > ydomain2)
                    {
                        continue;
                    }

                    coords[0] = xp;
                    coords[1] = yp;

                    colorArray = shading.CalculateColor(coords);
                    shading.ColorSpace.ConvertToRgb(colorArray, 0, pixel, 0, colorOptions);

                    // Copies the four bytes R, G, B, A to byte offset x * 4 of row y.
                    Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Axial shading on an int strip surface. It builds a colour table of lockID entries across
        /// the domain, then projects each pixel onto the axis from (xc1,yc1) to (xc2,yc2) to get a
        /// parameter t, where 0 is the start point and 1 is the end. Values of t outside 0 to 1 are
        /// drawn with the end colours only when the matching /Extend flag is set.
        /// </summary>
        internal static void CleanAssembly(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            // /Coords must hold at least x0 y0 x1 y1; otherwise nothing is drawn.
            PdfCosArray coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coordsArray == null || coordsArray.Length < 4)
            {
                return;
            }

            double xc1 = coordsArray.GetElementAsNumber(0);
            double yc1 = coordsArray.GetElementAsNumber(1);
            double xc2 = coordsArray.GetElementAsNumber(2);
            double yc2 = coordsArray.GetElementAsNumber(3);

            // The parameter domain defaults to [0 1] and is replaced only when /Domain has at
            // least two entries.
            double xdomain1 = 0;
            double xdomain2 = 1;

            PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domainArray != null)
            {
                if (domainArray.Length > 1)
                {
                    xdomain1 = domainArray.GetElementAsNumber(0);
                    xdomain2 = domainArray.GetElementAsNumber(1);
                }
            }

            int pageWidth = surface.Width;
            int pageHeight = surface.Height;

            // d is the squared length of the axis, the denominator when projecting pixels onto it
            // below.
            double dx = xc2 - xc1;
            double dy = yc2 - yc1;
            double d = dx * dx + dy * dy;

            // Inverse of the page matrix, so device pixels can be mapped back into the space where
            // /Coords is given. Unlike ExtractControl, the shading /Matrix is not applied here.
            PdfMatrix combinedMatrix = new PdfMatrix(matrix);
            combinedMatrix.Invert();

            int[][] bitmap = surface.Bitmap;

            // Byte slots inside a table entry. With 3 for alpha and 2, 1, 0 for R, G, B, copying
            // the four bytes into an int element with Buffer.BlockCopy gives the same A<<24 |
            // R<<16 | G<<8 | B value as ExtractControl on a little-endian machine.
            int shift3 = 3;
            int shift2 = 2;
            int shift1 = 1;
            int shift0 = 0;

            double[] argsColors = new double[1];
            double[] colorArray;
            // Four bytes per table entry, so an entry can be copied straight into the bitmap with
            // one BlockCopy.
            byte[] componentArray = new byte[4 * lockID];
            byte[] pixel = new byte[3];

            for (int i = 0; i < lockID; i++)
            {
                // Samples the domain at even steps. With the default domain [0 1], entry 128 is
                // evaluated at 0.5 and the last entry, 255, at 255/256 rather than exactly 1.
                argsColors[0] = (xdomain2 - xdomain1) * i / lockID + xdomain1;

                colorArray = shading.CalculateColor(argsColors);
                shading.ColorSpace.ConvertToRgb(colorArray, 0, pixel, 0, colorOptions);

                // The table's alpha byte is written once per entry, so every pixel copied from the
                // table carries the caller's alpha.
                componentArray[4 * i + shift3] = (byte)alpha;
                componentArray[4 * i + shift2] = pixel[0];
                componentArray[4 * i + shift1] = pixel[1];
                componentArray[4 * i + shift0] = pixel[2];
            }

            for (int a = 0; a < pageHeight; a++)
            {
                for (int b = 0; b < pageWidth; b++)
                {
                    double xpc = b;
                    double ypc = a;
                    combinedMatrix.TransformPoint(ref xpc, ref ypc);

                    // Projects the pixel onto the axis as ((p - c1) · (c2 - c1)) / |c2 - c1|². For
                    // example, with an axis from (0,0) to (100,0), the point (25,10) gives t =
                    // 2500 / 10000 = 0.25.
                    double t = ((xpc - xc1) * dx + (ypc - yc1) * dy) / d;

                    // Maps t to a table slot; t = 0.25 gives (int)(0.25 * 255) = 63. The cast
                    // truncates toward zero, so any t from 0 up to 1/255 lands in slot 0.
                    int index = (int)(t * (lockID - 1));

                    // A negative index lies before the start point: the pixel is skipped unless
                    // /Extend[0] is set, in which case it takes the first colour.
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        index = 0;
                    }
                    else if (index >= lockID)
                    {
                        // An index of 256 or more needs t of at least 256/255. Such a pixel lies
                        // past the end point and is kept, with the last colour, only when
                        // /Extend[1] is set.
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        index = (lockID - 1);
                    }

                    // Copies one four-byte table entry into element b of row a; BlockCopy offsets
                    // are in bytes, hence b * 4.
                    Buffer.BlockCopy(componentArray, index * 4, bitmap[a], b * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte strip surface version of the axial fill above. The table entries are laid out R, G,
        /// B, A so they can be copied into the byte rows unchanged.
        /// </summary>
        internal static void CleanAssembly(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coordsArray == null || coordsArray.Length < 4)
            {
                return;
            }

            double xc1 = coordsArray.GetElementAsNumber(0);
            double yc1 = coordsArray.GetElementAsNumber(1);
            double xc2 = coordsArray.GetElementAsNumber(2);
            double yc2 = coordsArray.GetElementAsNumber(3);

            double xdomain1 = 0;
            double xdomain2 = 1;

            PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domainArray != null)
            {
                if (domainArray.Length > 1)
                {
                    xdomain1 = domainArray.GetElementAsNumber(0);
                    xdomain2 = domainArray.GetElementAsNumber(1);
                }
            }

            int pageWidth = surface.Width;
            int pageHeight = surface.Height;

            double dx = xc2 - xc1;
            double dy = yc2 - yc1;
            double d = dx * dx + dy * dy;

            PdfMatrix combinedMatrix = new PdfMatrix(matrix);
            combinedMatrix.Invert();

            // Byte slots inside a table entry: 0, 1 and 2 take R, G and B, and 3 takes alpha.
            int shift0 = 0;
            int shift1 = 1;
            int shift2 = 2;
            int shift3 = 3;

            byte[][] bitmap = surface.Bitmap;

            double[] argsColors = new double[1];
            double[] colorArray;
            byte[] componentArray = new byte[4 * lockID];
            byte[] pixel = new byte[3];

            for (int i = 0; i < lockID; i++)
            {
                argsColors[0] = (xdomain2 - xdomain1) * i / lockID + xdomain1;

                colorArray = shading.CalculateColor(argsColors);
                shading.ColorSpace.ConvertToRgb(colorArray, 0, pixel, 0, colorOptions);

                componentArray[4 * i + shift3] = (byte)alpha;
                componentArray[4 * i + shift0] = pixel[0];
                componentArray[4 * i + shift1] = pixel[1];
                componentArray[4 * i + shift2] = pixel[2];
            }

            for (int a = 0; a < pageHeight; a++)
            {
                for (int b = 0; b < pageWidth; b++)
                {
                    double xpc = b;
                    double ypc = a;
                    combinedMatrix.TransformPoint(ref xpc, ref ypc);

                    double t = ((xpc - xc1) * dx + (ypc - yc1) * dy) / d;

                    int index = (int)(t * (lockID - 1));

                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        index = 0;
                    }
                    else if (index >= lockID)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        index = (lockID - 1);
                    }

                    Buffer.BlockCopy(componentArray, index * 4, bitmap[a], b * 4, 4);
                }
            }
        }

        /// <summary>
        /// Radial shading on an int strip surface. For each pixel it solves for the parameter s at
        /// which the interpolated circle, centred at c1 + s(c2 - c1) with radius r1 + s(r2 - r1),
        /// passes through the pixel, prefers the larger root, and then looks up the colour table
        /// the same way as the axial fill.
        /// </summary>
        internal static void SearchDirectory(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // /Coords must hold x0 y0 r0 x1 y1 r1; otherwise nothing is drawn.
            if (coordsArray == null || coordsArray.Length < 6)
            {
                return;
            }

            double xc1 = coordsArray.GetElementAsNumber(0);
            double yc1 = coordsArray.GetElementAsNumber(1);
            double rc1 = coordsArray.GetElementAsNumber(2);
            double xc2 = coordsArray.GetElementAsNumber(3);
            double yc2 = coordsArray.GetElementAsNumber(4);
            double rc2 = coordsArray.GetElementAsNumber(5);

            double xdomain1 = 0;
            double xdomain2 = 1;

            PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domainArray != null && domainArray.Length > 1)
            {
                xdomain1 = domainArray.GetElementAsNumber(0);
                xdomain2 = domainArray.GetElementAsNumber(1);
            }

            // The quadratic's leading coefficient, |c1 - c2|² - (r1 - r2)². When it is zero the
            // equation is linear; its sign decides which root formula gives the larger value.
            double xx2 = (xc1 - xc2) * (xc1 - xc2) + (yc1 - yc2) * (yc1 - yc2) - (rc1 - rc2) * (rc1 - rc2);

            int pageWidth = surface.Width;
            int pageHeight = surface.Height;

            PdfMatrix combinedMatrix = new PdfMatrix(matrix);
            combinedMatrix.Invert();

            // extRadius is set when the start circle is larger and encloses the end circle. The
            // centre distance is truncated to an int before the comparison. In that case the
            // smaller root is preferred below.
            bool extRadius = false;
            if (rc1 > rc2)
            {
                int length = (int)Math.Sqrt((xc1 - xc2) * (xc1 - xc2) + (yc1 - yc2) * (yc1 - yc2));
                if (length < rc1 - rc2)
                {
                    extRadius = true;
                }
            }

            // Byte slots inside a table entry, laid out as in the int axial fill so that BlockCopy
            // produces A<<24 | R<<16 | G<<8 | B.
            int shift2 = 2;
            int shift1 = 1;
            int shift0 = 0;
            int shift3 = 3;

            int[][] bitmap = surface.Bitmap;

            double[] argsColors = new double[1];
            double[] colorArray;
            byte[] componentArray = new byte[4 * lockID];
            byte[] pixel = new byte[3];

            for (int i = 0; i < lockID; i++)
            {
                // Same even sampling of the domain as the axial table: lockID colours from
                // xdomain1 up to one step before xdomain2.
                argsColors[0] = (xdomain2 - xdomain1) * i / lockID + xdomain1;

                colorArray = shading.CalculateColor(argsColors);
                shading.ColorSpace.ConvertToRgb(colorArray, 0, pixel, 0, colorOptions);

                componentArray[4 * i + shift3] = (byte)alpha;
                componentArray[4 * i + shift2] = pixel[0];
                componentArray[4 * i + shift1] = pixel[1];
                componentArray[4 * i + shift0] = pixel[2];
            }

            for (int a = 0; a < pageHeight; a++)
            {
                for (int b = 0; b < pageWidth; b++)
                {
                    double xpc = b;
                    double ypc = a;
                    combinedMatrix.TransformPoint(ref xpc, ref ypc);

                    // Expanding |p - c(s)|² = r(s)² gives xx2·s² + gradientAb·s + gradientAc = 0,
                    // where gradientAb = -2((p - c1)·(c2 - c1) + r1(r2 - r1)) and gradientAc = |p
                    // - c1|² - r1².
                    double gradientAb = -2 * ((xpc - xc1) * (xc2 - xc1) + (ypc - yc1) * (yc2 - yc1) + rc1 * (rc2 - rc1));
                    double gradientAc = (xpc - xc1) * (xpc - xc1) + (ypc - yc1) * (ypc - yc1) - rc1 * rc1;

                    double v;

                    // With a zero leading coefficient the equation is linear, so the single root
                    // is -gradientAc / gradientAb.
                    if (xx2 == 0)
                    {
                        v = -gradientAc / gradientAb;
                    }
                    else
                    {
                        // A negative discriminant means no circle in the family passes through
                        // this pixel, so it is left untouched.
                        double discriminant = gradientAb * gradientAb - 4 * xx2 * gradientAc;
                        if (discriminant < 0)
                        {
                            continue;
                        }

                        double sqrtDiscriminant = Math.Sqrt(discriminant);
                        double v1;
                        double v2;

                        // After this branch v1 is always the smaller root and v2 the larger.
                        // Dividing by a negative 2·xx2 reverses their order, hence the swap.
                        // Example: concentric circles at (0,0) with r1 = 0 and r2 = 100, and pixel
                        // (50,0), give xx2 = -10000 and roots -0.5 and 0.5.
                        if (xx2 > 0)
                        {
                            v1 = (-gradientAb - sqrtDiscriminant) / (2 * xx2);
                            v2 = (-gradientAb + sqrtDiscriminant) / (2 * xx2);
                        }
                        else
                        {
                            v2 = (-gradientAb - sqrtDiscriminant) / (2 * xx2);
                            v1 = (-gradientAb + sqrtDiscriminant) / (2 * xx2);
                        }

                        // When the start circle encloses the end circle, the smaller root is used
                        // if it lies in range or /Extend[0] allows it; otherwise the larger root
                        // is used.
                        if (extRadius)
                        {
                            if (v1 >= 0 || shading.Extend[0])
                            {
                                v = v1;
                            }
                            else
                            {
                                v = v2;
                            }
                        }
                        else if (v2 <= 1 || shading.Extend[1])
                        {
                            // Otherwise the larger root is used when it is at most 1 or /Extend[1]
                            // allows it, and the smaller root only as a fallback. In the
                            // concentric example this picks s = 0.5.
                            v = v2;
                        }
                        else
                        {
                            v = v1;
                        }

                        // A negative interpolated radius means the root is not a real circle; the
                        // pixel is skipped.
                        if (rc1 + v * (rc2 - rc1) < 0)
                        {
                            continue;
                        }
                    }

                    // Maps s to a table slot; s = 0.5 gives (int)(0.5 * 255) = 127.
                    int index = (int)(v * (lockID - 1));

                    // Out-of-range parameters follow the /Extend flags as in the axial fill. These
                    // two tests are separate ifs, but a negative index is already set to 0 by the
                    // first, so the second cannot also fire for it.
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        index = 0;
                    }

                    if (index >= lockID)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        index = (lockID - 1);
                    }

                    // Copies the four-byte table entry into int element b of row a.
                    Buffer.BlockCopy(componentArray, index * 4, bitmap[a], b * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte strip surface version of the radial fill above, with table entries stored R, G, B,
        /// A to match the byte rows.
        /// </summary>
        internal static void SearchDirectory(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coordsArray == null || coordsArray.Length < 6)
            {
                return;
            }

            double xc1 = coordsArray.GetElementAsNumber(0);
            double yc1 = coordsArray.GetElementAsNumber(1);
            double rc1 = coordsArray.GetElementAsNumber(2);
            double xc2 = coordsArray.GetElementAsNumber(3);
            double yc2 = coordsArray.GetElementAsNumber(4);
            double rc2 = coordsArray.GetElementAsNumber(5);

            double xdomain1 = 0;
            double xdomain2 = 1;

            PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domainArray != null)
            {
                if (domainArray.Length > 1)
                {
                    xdomain1 = domainArray.GetElementAsNumber(0);
                    xdomain2 = domainArray.GetElementAsNumber(1);
                }
            }

            double xx2 = (xc1 - xc2) * (xc1 - xc2) + (yc1 - yc2) * (yc1 - yc2) - (rc1 - rc2) * (rc1 - rc2);

            int pageWidth = surface.Width;
            int pageHeight = surface.Height;

            PdfMatrix combinedMatrix = new PdfMatrix(matrix);
            combinedMatrix.Invert();

            bool extRadius = false;
            if (rc1 > rc2)
            {
                int length = (int)Math.Sqrt((xc1 - xc2) * (xc1 - xc2) + (yc1 - yc2) * (yc1 - yc2));
                if (length < rc1 - rc2)
                {
                    extRadius = true;
                }
            }

            // Byte slots: 0, 1 and 2 take R, G and B, and 3 takes alpha.
            int shift0 = 0;
            int shift1 = 1;
            int shift2 = 2;
            int shift3 = 3;

            byte[][] bitmap = surface.Bitmap;

            double[] argsColors = new double[1];
            double[] colorArray;
            byte[] componentArray = new byte[4 * lockID];
            byte[] pixel = new byte[3];

            for (int i = 0; i < lockID; i++)
            {
                argsColors[0] = (xdomain2 - xdomain1) * i / lockID + xdomain1;

                colorArray = shading.CalculateColor(argsColors);
                shading.ColorSpace.ConvertToRgb(colorArray, 0, pixel, 0, colorOptions);

                componentArray[4 * i + shift3] = (byte)alpha;
                componentArray[4 * i + shift0] = pixel[0];
                componentArray[4 * i + shift1] = pixel[1];
                componentArray[4 * i + shift2] = pixel[2];
            }

            for (int a = 0; a < pageHeight; a++)
            {
                for (int b = 0; b < pageWidth; b++)
                {
                    double xpc = b;
                    double ypc = a;
                    combinedMatrix.TransformPoint(ref xpc, ref ypc);

                    double gradientAb = -2 * ((xpc - xc1) * (xc2 - xc1) + (ypc - yc1) * (yc2 - yc1) + rc1 * (rc2 - rc1));
                    double gradientAc = (xpc - xc1) * (xpc - xc1) + (ypc - yc1) * (ypc - yc1) - rc1 * rc1;

                    double v;

                    if (xx2 == 0)
                    {
                        v = -gradientAc / gradientAb;
                    }
                    else
                    {
                        double discriminant = gradientAb * gradientAb - 4 * xx2 * gradientAc;
                        if (discriminant < 0)
                        {
                            continue;
                        }

                        double sqrtDiscriminant = Math.Sqrt(discriminant);
                        double v1;
                        double v2;

                        if (xx2 > 0)
                        {
                            v1 = (-gradientAb - sqrtDiscriminant) / (2 * xx2);
                            v2 = (-gradientAb + sqrtDiscriminant) / (2 * xx2);
                        }
                        else
                        {
                            v2 = (-gradientAb - sqrtDiscriminant) / (2 * xx2);
                            v1 = (-gradientAb + sqrtDiscriminant) / (2 * xx2);
                        }

                        if (extRadius)
                        {
                            if (v1 >= 0 || shading.Extend[0])
                            {
                                v = v1;
                            }
                            else
                            {
                                v = v2;
                            }
                        }
                        else if (v2 <= 1 || shading.Extend[1])
                        {
                            v = v2;
                        }
                        else
                        {
                            v = v1;
                        }

                        if (rc1 + v * (rc2 - rc1) < 0)
                        {
                            continue;
                        }
                    }

                    int index = (int)(v * (lockID - 1));

                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        index = 0;
                    }

                    if (index >= lockID)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        index = (lockID - 1);
                    }

                    Buffer.BlockCopy(componentArray, index * 4, bitmap[a], b * 4, 4);
                }
            }
        }

        /// <summary>
        /// Free-form triangle mesh on an int strip surface. A StreamToken is prepared from the
        /// shading and then read one vertex at a time. The value returned with each vertex decides
        /// whether it starts a new triangle or is combined with the previous ones. Each completed
        /// triangle goes to FillTriangle.
        /// </summary>
        internal static void ExitAspect(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            StreamToken streamToken = new StreamToken();
            // If the StreamToken cannot be set up from this shading, nothing is drawn.
            if (!streamToken.ReduceActivity(shading))
            {
                return;
            }

            // A sliding window holding the last three vertices; it is filled before any triangle
            // is drawn, because the first read must return 0.
            GroupType[] groups = new GroupType[3];
            for (int i = 0; i < 3; i++)
            {
                groups[i] = new GroupType();
            }

            // Reading continues until IncreaseTreeNode reports the stream is used up.
            while (!streamToken.IncreaseTreeNode)
            {
                GroupType pair = new GroupType();
                // pair is handed to ReplaceToolbar and then used as a vertex; the returned value
                // chooses how it joins the window.
                int response = streamToken.ReplaceToolbar(pair, matrix, colorOptions);

                // A result of 0 starts a new triangle: this vertex becomes the first corner, and
                // the next two reads fill the other two window slots in place. Their own return
                // values are not checked.
                if (response == 0)
                {
                    groups[0] = pair;
                    for (int j = 1; j < 3; j++)
                    {
                        streamToken.ReplaceToolbar(groups[j], matrix, colorOptions);
                    }
                }
                else
                {
                    // Other results reuse two earlier vertices and shift the new one in as the
                    // third corner. With 1 the window slides to (previous 2nd, previous 3rd, new);
                    // with any other value the first corner is kept, giving (previous 1st,
                    // previous 3rd, new).
                    if (response == 1)
                    {
                        groups[0] = groups[1];
                    }

                    groups[1] = groups[2];
                    groups[2] = pair;
                }

                // One triangle is drawn per vertex read, including the window after a new triangle
                // has been started.
                FillTriangle(surface, alpha, groups);
            }
        }

        /// <summary>
        /// Byte strip surface version of the free-form mesh fill above; it differs only in the
        /// FillTriangle overload it calls.
        /// </summary>
        internal static void ExitAspect(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            StreamToken streamToken = new StreamToken();
            if (!streamToken.ReduceActivity(shading))
            {
                return;
            }

            GroupType[] groups = new GroupType[3];
            for (int i = 0; i < 3; i++)
            {
                groups[i] = new GroupType();
            }

            while (!streamToken.IncreaseTreeNode)
            {
                GroupType pair = new GroupType();
                int response = streamToken.ReplaceToolbar(pair, matrix, colorOptions);

                if (response == 0)
                {
                    groups[0] = pair;
                    for (int j = 1; j < 3; j++)
                    {
                        streamToken.ReplaceToolbar(groups[j], matrix, colorOptions);
                    }
                }
                else
                {
                    if (response == 1)
                    {
                        groups[0] = groups[1];
                    }

                    groups[1] = groups[2];
                    groups[2] = pair;
                }

                FillTriangle(surface, alpha, groups);
            }
        }

        /// <summary>
        /// Lattice-form mesh on an int strip surface. Vertices arrive row by row, vertexPerRow per
        /// row. Two rows are kept in one array used as a double buffer, and each pair of adjacent
        /// rows is split into two triangles per cell and drawn. The loop ends when a row can no
        /// longer be read.
        /// </summary>
        internal static void FreeFunction(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            int vertexPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            // At least two vertices per row are needed to form a cell. The upper bound keeps
            // vertexPerRow * 2 from overflowing the array size.
            if (vertexPerRow < 2 || vertexPerRow > int.MaxValue / 2)
            {
                return;
            }

            StreamToken streamToken = new StreamToken();
            if (!streamToken.ReduceActivity(shading))
            {
                return;
            }

            // Slots 0 to vertexPerRow - 1 hold one row and the rest the other; which half is the
            // older row alternates through q.
            GroupType[] groups = new GroupType[vertexPerRow * 2];
            for (int i = 0; i < groups.Length; i++)
            {
                groups[i] = new GroupType();
            }

            // The first row is read into the lower half before the loop, so every loop pass has a
            // previous row to pair with.
            if (!streamToken.DisableComponent(groups, 0, vertexPerRow, matrix, colorOptions))
            {
                return;
            }

            // q chooses which half holds the previous row: a is its start index and b is the half
            // that the next row is read into.
            int q = 0;
            while (true)
            {
                int a = q * vertexPerRow;
                int b = (1 - q) * vertexPerRow;

                // Reading a new row is the loop's only exit; drawing stops as soon as a full row
                // cannot be read.
                if (!streamToken.DisableComponent(groups, b, vertexPerRow, matrix, colorOptions))
                {
                    return;
                }

                // The triangle buffer is reused for both triangles in each cell; FillTriangle only
                // reads from it.
                GroupType[] groups0 = new GroupType[3];

                // Column i splits the cell between columns i-1 and i into two triangles. Example
                // with vertexPerRow = 3 and q = 0: slots 0–2 hold the previous row and slots 3–5
                // the new one; column 1 draws (1,3,0) and then (1,3,4).
                for (int i = 1; i < vertexPerRow; i++)
                {
                    groups0[0] = groups[a + i];
                    groups0[1] = groups[b + i - 1];
                    groups0[2] = groups[a + i - 1];
                    FillTriangle(surface, alpha, groups0);

                    // The second triangle keeps the shared diagonal from a+i to b+i-1 and swaps
                    // only its third corner.
                    groups0[2] = groups[b + i];
                    FillTriangle(surface, alpha, groups0);
                }

                // The row just read becomes the previous row, so the next row overwrites the older
                // half.
                q = 1 - q;
            }
        }

        /// <summary>
        /// Byte strip surface version of the lattice mesh fill above; it differs only in the
        /// FillTriangle overload it calls.
        /// </summary>
        internal static void FreeFunction(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            int vertexPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (vertexPerRow < 2 || vertexPerRow > int.MaxValue / 2)
            {
                return;
            }

            StreamToken streamToken = new StreamToken();
            if (!streamToken.ReduceActivity(shading))
            {
                return;
            }

            GroupType[] groups = new GroupType[vertexPerRow * 2];
            for (int i = 0; i < groups.Length; i++)
            {
                groups[i] = new GroupType();
            }

            if (!streamToken.DisableComponent(groups, 0, vertexPerRow, matrix, colorOptions))
            {
                return;
            }

            int q = 0;
            while (true)
            {
                int a = q * vertexPerRow;
                int b = (1 - q) * vertexPerRow;

                if (!streamToken.DisableComponent(groups, b, vertexPerRow, matrix, colorOptions))
                {
                    return;
                }

                GroupType[] groups0 = new GroupType[3];

                for (int i = 1; i < vertexPerRow; i++)
                {
                    groups0[0] = groups[a + i];
                    groups0[1] = groups[b + i - 1];
                    groups0[2] = groups[a + i - 1];
                    FillTriangle(surface, alpha, groups0);

                    groups0[2] = groups[b + i];
                    FillTriangle(surface, alpha, groups0);
                }

                q = 1 - q;
            }
        }

        /// <summary>
        /// Gouraud-fills one triangle on an int strip surface. Each vertex gives lockID as x,
        /// pathHeader as y, and lastUri, nextSyncObject and propStoreInitialized as three colour
        /// values. These values are scaled by 255 and written as R, G and B. The triangle is
        /// scanned row by row, and the colours are interpolated first along the edges and then
        /// across each span.
        /// </summary>
        static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, GroupType[] triangle)
        {
            // Finds the triangle's vertical extent from the vertices' pathHeader values.
            double minY = triangle[0].pathHeader;
            double maxY = triangle[0].pathHeader;

            for (int i = 1; i < 3; i++)
            {
                if (minY > triangle[i].pathHeader)
                {
                    minY = triangle[i].pathHeader;
                }

                if (maxY < triangle[i].pathHeader)
                {
                    maxY = triangle[i].pathHeader;
                }
            }

            // A triangle with all corners on one row has no height and covers no scanlines, so
            // nothing is drawn.
            if (minY == maxY)
            {
                return;
            }

            // The row range is widened outward to whole pixels and then clamped to the surface.
            // Rows the triangle does not actually cross get fewer than two edge hits and are
            // skipped below.
            int startRow = (int)Math.Floor(minY);
            int endRow = (int)Math.Ceiling(maxY);

            if (startRow < 0)
            {
                startRow = 0;
            }

            int pageWidth = surface.Width;
            int pageHeight = surface.Height;

            byte[] pixel = new byte[4];
            double[] order = new double[3];
            double[] u0 = new double[3];
            double[] v0 = new double[3];
            double[] w0 = new double[3];

            // Byte slots for the pixel: u goes to byte 2, v to 1, w to 0 and alpha to 3. On a
            // little-endian machine BlockCopy into an int element then gives A<<24 | u<<16 | v<<8
            // | w, the same packing as the colour tables.
            int shift2 = 2;
            int shift1 = 1;
            int shift0 = 0;
            int shift3 = 3;

            int[][] bitmap = surface.Bitmap;

            // Alpha never changes inside a triangle, so it is set once and each BlockCopy below
            // carries it.
            pixel[shift3] = (byte)alpha;

            if (endRow >= pageHeight)
            {
                endRow = pageHeight - 1;
            }

            for (int y = startRow; y <= endRow; y++)
            {
                // count holds how many edges this scanline crosses; each hit stores its x in order
                // and the colour at that point in u0, v0 and w0.
                int count = 0;

                for (int i = 0; i < 3; i++)
                {
                    GroupType pos1 = triangle[i];
                    GroupType pos2 = triangle[(i + 1) % 3];

                    // order[count] is written only on a hit, so the slots fill in the order the
                    // edges are found.
                    bool ok = IntersectEdge(y, pos1.lockID, pos1.pathHeader, pos2.lockID, pos2.pathHeader, ref order[count]);

                    if (ok)
                    {
                        // Interpolates the three colour values along the edge at this scanline,
                        // with the same ratio (y - y1)/(y2 - y1) that IntersectEdge uses for x.
                        u0[count] = pos1.lastUri + (pos2.lastUri - pos1.lastUri) * (y - pos1.pathHeader) / (pos2.pathHeader - pos1.pathHeader);
                        v0[count] = pos1.nextSyncObject + (pos2.nextSyncObject - pos1.nextSyncObject) * (y - pos1.pathHeader) / (pos2.pathHeader - pos1.pathHeader);
                        w0[count] = pos1.propStoreInitialized + (pos2.propStoreInitialized - pos1.propStoreInitialized) * (y - pos1.pathHeader) / (pos2.pathHeader - pos1.pathHeader);
                        count += 1;
                    }
                }

                // Only a scanline that crosses exactly two edges forms a span; rows with fewer
                // hits draw nothing.
                if (count == 2)
                {
                    int order0;
                    int order1;
                    int first;
                    int second;

                    // Sorts the two crossings so that first is the left end. The span is widened
                    // to whole pixels: crossings at 2.3 and 7.6 give order0 = 2 and order1 = 8.
                    if (order[0] < order[1])
                    {
                        order0 = (int)Math.Floor(order[0]);
                        order1 = (int)Math.Ceiling(order[1]);
                        first = 0;
                        second = 1;
                    }
                    else
                    {
                        order0 = (int)Math.Floor(order[1]);
                        order1 = (int)Math.Ceiling(order[0]);
                        first = 1;
                        second = 0;
                    }

                    // The span is clipped to the surface width, but order0 and order1 are kept so
                    // the colour gradient stays the same after clipping.
                    int x1 = order0;
                    int x2 = order1;

                    if (x1 < 0)
                    {
                        x1 = 0;
                    }

                    if (x2 > pageWidth)
                    {
                        x2 = pageWidth;
                    }

                    // Per-pixel colour step across the whole unclipped span; with order0 = 2 and
                    // order1 = 8 the difference between the ends is split into six steps.
                    double du = (u0[second] - u0[first]) / (order1 - order0);
                    double dv = (v0[second] - v0[first]) / (order1 - order0);
                    double dw = (w0[second] - w0[first]) / (order1 - order0);

                    // Starts the colour at the clipped left edge by advancing from the span's true
                    // start. If x1 was clipped from -3 up to 0, this adds three steps.
                    double u = u0[first] + (x1 - order0) * du;
                    double v = v0[first] + (x1 - order0) * dv;
                    double w = w0[first] + (x1 - order0) * dw;

                    for (int x = x1; x < x2; x++)
                    {
                        u += du;
                        v += dv;
                        w += dw;

                        // Colour values are taken to run from 0 to 1 and are rounded to the
                        // nearest byte by adding 0.5 before truncating.
                        pixel[shift2] = (byte)(u * 255 + 0.5);
                        pixel[shift1] = (byte)(v * 255 + 0.5);
                        pixel[shift0] = (byte)(w * 255 + 0.5);

                        // Writes the four bytes into int element x of row y.
                        Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Byte strip surface version of the triangle fill above. It computes the same spans and
        /// colours but writes them in R, G, B, A order.
        /// </summary>
        static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, GroupType[] triangle)
        {
            double minY = triangle[0].pathHeader;
            double maxY = triangle[0].pathHeader;

            for (int i = 1; i < 3; i++)
            {
                if (minY > triangle[i].pathHeader)
                {
                    minY = triangle[i].pathHeader;
                }

                if (maxY < triangle[i].pathHeader)
                {
                    maxY = triangle[i].pathHeader;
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

            int pageWidth = surface.Width;
            int pageHeight = surface.Height;

            byte[] pixel = new byte[4];
            double[] order = new double[3];
            double[] u0 = new double[3];
            double[] v0 = new double[3];
            double[] w0 = new double[3];

            // Byte slots: u goes to byte 0, v to 1, w to 2 and alpha to 3.
            int shift0 = 0;
            int shift1 = 1;
            int shift2 = 2;
            int shift3 = 3;

            byte[][] bitmap = surface.Bitmap;

            pixel[shift3] = (byte)alpha;

            if (endRow >= pageHeight)
            {
                endRow = pageHeight - 1;
            }

            for (int y = startRow; y <= endRow; y++)
            {
                int count = 0;

                for (int i = 0; i < 3; i++)
                {
                    GroupType pos1 = triangle[i];
                    GroupType pos2 = triangle[(i + 1) % 3];

                    bool ok = IntersectEdge(y, pos1.lockID, pos1.pathHeader, pos2.lockID, pos2.pathHeader, ref order[count]);

                    if (ok)
                    {
                        u0[count] = pos1.lastUri + (pos2.lastUri - pos1.lastUri) * (y - pos1.pathHeader) / (pos2.pathHeader - pos1.pathHeader);
                        v0[count] = pos1.nextSyncObject + (pos2.nextSyncObject - pos1.nextSyncObject) * (y - pos1.pathHeader) / (pos2.pathHeader - pos1.pathHeader);
                        w0[count] = pos1.propStoreInitialized + (pos2.propStoreInitialized - pos1.propStoreInitialized) * (y - pos1.pathHeader) / (pos2.pathHeader - pos1.pathHeader);
                        count += 1;
                    }
                }

                if (count == 2)
                {
                    int order0;
                    int order1;
                    int first;
                    int second;

                    if (order[0] < order[1])
                    {
                        order0 = (int)Math.Floor(order[0]);
                        order1 = (int)Math.Ceiling(order[1]);
                        first = 0;
                        second = 1;
                    }
                    else
                    {
                        order0 = (int)Math.Floor(order[1]);
                        order1 = (int)Math.Ceiling(order[0]);
                        first = 1;
                        second = 0;
                    }

                    int x1 = order0;
                    int x2 = order1;

                    if (x1 < 0)
                    {
                        x1 = 0;
                    }

                    if (x2 > pageWidth)
                    {
                        x2 = pageWidth;
                    }

                    double du = (u0[second] - u0[first]) / (order1 - order0);
                    double dv = (v0[second] - v0[first]) / (order1 - order0);
                    double dw = (w0[second] - w0[first]) / (order1 - order0);

                    double u = u0[first] + (x1 - order0) * du;
                    double v = v0[first] + (x1 - order0) * dv;
                    double w = w0[first] + (x1 - order0) * dw;

                    for (int x = x1; x < x2; x++)
                    {
                        u += du;
                        v += dv;
                        w += dw;

                        pixel[shift0] = (byte)(u * 255 + 0.5);
                        pixel[shift1] = (byte)(v * 255 + 0.5);
                        pixel[shift2] = (byte)(w * 255 + 0.5);

                        Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Function-based shading on a flat PdfRenderingSurface. It uses the same domain test and
        /// per-pixel evaluation as the strip overloads, but it checks the concrete surface type and
        /// indexes one array for the whole image. Surfaces that are neither the int nor the byte
        /// kind get nothing drawn.
        /// </summary>
        internal static void ExtractControl(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfMatrix shadingMatrix = GetShadingMatrix(shading, matrix);
            if (shadingMatrix == null)
            {
                return;
            }

            PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domainArray.Length < 4)
            {
                return;
            }

            double xdomain1 = domainArray.GetElementAsNumber(0);
            double xdomain2 = domainArray.GetElementAsNumber(1);
            double ydomain1 = domainArray.GetElementAsNumber(2);
            double ydomain2 = domainArray.GetElementAsNumber(3);

            int pageWidth = surface.Width;
            int pageHeight = surface.Height;

            double[] coords = new double[2];
            double[] colorArray;

            byte[] pixel = new byte[4];
            pixel[3] = (byte)alpha;

            // An int surface stores one packed pixel per element, row after row, so pixel (x, y)
            // is element y * pageWidth + x.
            PdfIntRenderingSurface surface1 = surface as PdfIntRenderingSurface;
            if (surface1 != null)
            {
                int[] surfaceBitmap = surface1.Bitmap;
                for (int y = 0; y < pageHeight; y++)
                {
                    for (int x = 0; x < pageWidth; x++)
                    {
                        double xp = x;
                        double yp = y;
                        shadingMatrix.TransformPoint(ref xp, ref yp);

                        if (xp < xdomain1 || xp > xdomain2 || yp < ydomain1 || yp > ydomain2)
                        {
                            continue;
                        }

                        coords[0] = xp;
                        coords[1] = yp;

                        colorArray = shading.CalculateColor(coords);
                        shading.ColorSpace.ConvertToRgb(colorArray, 0, pixel, 0, colorOptions);

                        // Same A<<24 | R<<16 | G<<8 | B packing as the int strip overload.
                        surfaceBitmap[y * pageWidth + x] = (alpha << 24) + (pixel[0] << 16) + (pixel[1] << 8) + pixel[2];
                    }
                }
                // Returns so a surface that is the int kind is never also checked as the byte
                // kind.
                return;
            }

            PdfByteRenderingSurface surface2 = surface as PdfByteRenderingSurface;
            if (surface2 != null)
            {
                byte[] surfaceBitmap = surface2.Bitmap;
                for (int y = 0; y < pageHeight; y++)
                {
                    for (int x = 0; x < pageWidth; x++)
                    {
                        double xp = x;
                        double yp = y;
                        shadingMatrix.TransformPoint(ref xp, ref yp);

                        if (xp < xdomain1 || xp > xdomain2 || yp < ydomain1 || yp > ydomain2)
                        {
                            continue;
                        }

                        coords[0] = xp;
                        coords[1] = yp;

                        colorArray = shading.CalculateColor(coords);
                        shading.ColorSpace.ConvertToRgb(colorArray, 0, pixel, 0, colorOptions);

                        // On a byte surface each pixel takes four bytes, so its offset is (y *
                        // pageWidth + x) * 4.
                        Buffer.BlockCopy(pixel, 0, surfaceBitmap, (y * pageWidth + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Axial fill on a flat PdfRenderingSurface: the same table and projection as the strip
        /// overloads, with the byte layout chosen from the surface's concrete type.
        /// </summary>
        internal static void CleanAssembly(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coordsArray == null || coordsArray.Length < 4)
            {
                return;
            }

            double xc1 = coordsArray.GetElementAsNumber(0);
            double yc1 = coordsArray.GetElementAsNumber(1);
            double xc2 = coordsArray.GetElementAsNumber(2);
            double yc2 = coordsArray.GetElementAsNumber(3);

            double xdomain1 = 0;
            double xdomain2 = 1;

            PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domainArray != null)
            {
                if (domainArray.Length > 1)
                {
                    xdomain1 = domainArray.GetElementAsNumber(0);
                    xdomain2 = domainArray.GetElementAsNumber(1);
                }
            }

            int pageWidth = surface.Width;
            int pageHeight = surface.Height;

            double dx = xc2 - xc1;
            double dy = yc2 - yc1;
            double d = dx * dx + dy * dy;

            PdfMatrix combinedMatrix = new PdfMatrix(matrix);
            combinedMatrix.Invert();

            // surfaceBitmap is typed as Array so that one BlockCopy call can write to either the
            // int array or the byte array; its offsets are always counted in bytes.
            Array surfaceBitmap = null;
            int shift3 = 0, shift2 = 0, shift1 = 0, shift0 = 0;

            PdfIntRenderingSurface surface1 = surface as PdfIntRenderingSurface;
            if (surface1 != null)
            {
                surfaceBitmap = surface1.Bitmap;
                // Int surface layout: alpha goes to byte 3, R to 2, G to 1 and B to 0, matching
                // A<<24 | R<<16 | G<<8 | B on a little-endian machine.
                shift3 = 3; shift0 = 2; shift1 = 1; shift2 = 0;
            }
            else
            {
                PdfByteRenderingSurface surface2 = surface as PdfByteRenderingSurface;
                if (surface2 != null)
                {
                    // Byte surface layout: R, G, B, A at bytes 0 to 3.
                    shift0 = 0; shift1 = 1; shift2 = 2; shift3 = 3;
                    surfaceBitmap = surface2.Bitmap;
                }
            }

            // With any other surface type, surfaceBitmap stays null and nothing is drawn.
            if (surfaceBitmap != null)
            {
                double[] argsColors = new double[1];
                double[] colorArray;
                byte[] componentArray = new byte[4 * lockID];
                byte[] pixel = new byte[3];

                for (int i = 0; i < lockID; i++)
                {
                    argsColors[0] = (xdomain2 - xdomain1) * i / lockID + xdomain1;

                    colorArray = shading.CalculateColor(argsColors);
                    shading.ColorSpace.ConvertToRgb(colorArray, 0, pixel, 0, colorOptions);

                    componentArray[4 * i + shift3] = (byte)alpha;
                    componentArray[4 * i + shift0] = pixel[0];
                    componentArray[4 * i + shift1] = pixel[1];
                    componentArray[4 * i + shift2] = pixel[2];
                }

                for (int a = 0; a < pageHeight; a++)
                {
                    for (int b = 0; b < pageWidth; b++)
                    {
                        double xpc = b;
                        double ypc = a;
                        combinedMatrix.TransformPoint(ref xpc, ref ypc);

                        double t = ((xpc - xc1) * dx + (ypc - yc1) * dy) / d;

                        int index = (int)(t * (lockID - 1));

                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            index = 0;
                        }
                        else if (index >= lockID)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            index = (lockID - 1);
                        }

                        // Pixel (b, a) begins at byte (a * pageWidth + b) * 4 for both surface
                        // types, because an int element is also four bytes.
                        Buffer.BlockCopy(componentArray, index * 4, surfaceBitmap, (a * pageWidth + b) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Radial fill on a flat PdfRenderingSurface, with the same quadratic solution and root
        /// choice as the strip overloads; the table's byte layout follows the surface type.
        /// </summary>
        internal static void SearchDirectory(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coordsArray == null || coordsArray.Length < 6)
            {
                return;
            }

            double xc1 = coordsArray.GetElementAsNumber(0);
            double yc1 = coordsArray.GetElementAsNumber(1);
            double rc1 = coordsArray.GetElementAsNumber(2);
            double xc2 = coordsArray.GetElementAsNumber(3);
            double yc2 = coordsArray.GetElementAsNumber(4);
            double rc2 = coordsArray.GetElementAsNumber(5);

            double xdomain1 = 0;
            double xdomain2 = 1;

            PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domainArray != null && domainArray.Length > 1)
            {
                xdomain1 = domainArray.GetElementAsNumber(0);
                xdomain2 = domainArray.GetElementAsNumber(1);
            }

            double xx2 = (xc1 - xc2) * (xc1 - xc2) + (yc1 - yc2) * (yc1 - yc2) - (rc1 - rc2) * (rc1 - rc2);

            int pageWidth = surface.Width;
            int pageHeight = surface.Height;

            PdfMatrix combinedMatrix = new PdfMatrix(matrix);
            combinedMatrix.Invert();

            bool extRadius = false;
            if (rc1 > rc2)
            {
                int length = (int)Math.Sqrt((xc1 - xc2) * (xc1 - xc2) + (yc1 - yc2) * (yc1 - yc2));
                if (length < rc1 - rc2)
                {
                    extRadius = true;
                }
            }

            // Slot variables start at 0 and are set only for a known surface type; the
            // surfaceBitmap check below keeps unknown types from drawing.
            int shift2 = 0, shift1 = 0, shift0 = 0, shift3 = 0;
            Array surfaceBitmap = null;

            PdfIntRenderingSurface surface1 = surface as PdfIntRenderingSurface;
            if (surface1 != null)
            {
                surfaceBitmap = surface1.Bitmap;
                // Int layout: R (pixel[0]) goes to byte 2, G to 1, B to 0 and alpha to 3.
                shift3 = 3; shift2 = 2; shift1 = 1; shift0 = 0;
            }
            else
            {
                PdfByteRenderingSurface surface2 = surface as PdfByteRenderingSurface;
                if (surface2 != null)
                {
                    // Byte layout: R goes to byte 0, G to 1, B to 2 and alpha to 3.
                    shift2 = 0; shift1 = 1; shift0 = 2; shift3 = 3;
                    surfaceBitmap = surface2.Bitmap;
                }
            }

            if (surfaceBitmap != null)
            {
                double[] argsColors = new double[1];
                double[] colorArray;
                byte[] componentArray = new byte[4 * lockID];
                byte[] pixel = new byte[3];

                for (int i = 0; i < lockID; i++)
                {
                    argsColors[0] = (xdomain2 - xdomain1) * i / lockID + xdomain1;

                    colorArray = shading.CalculateColor(argsColors);
                    shading.ColorSpace.ConvertToRgb(colorArray, 0, pixel, 0, colorOptions);

                    componentArray[4 * i + shift3] = (byte)alpha;
                    componentArray[4 * i + shift2] = pixel[0];
                    componentArray[4 * i + shift1] = pixel[1];
                    componentArray[4 * i + shift0] = pixel[2];
                }

                for (int a = 0; a < pageHeight; a++)
                {
                    for (int b = 0; b < pageWidth; b++)
                    {
                        double xpc = b;
                        double ypc = a;
                        combinedMatrix.TransformPoint(ref xpc, ref ypc);

                        double gradientAb = -2 * ((xpc - xc1) * (xc2 - xc1) + (ypc - yc1) * (yc2 - yc1) + rc1 * (rc2 - rc1));
                        double gradientAc = (xpc - xc1) * (xpc - xc1) + (ypc - yc1) * (ypc - yc1) - rc1 * rc1;

                        double v;

                        if (xx2 == 0)
                        {
                            v = -gradientAc / gradientAb;
                        }
                        else
                        {
                            double discriminant = gradientAb * gradientAb - 4 * xx2 * gradientAc;
                            if (discriminant < 0)
                            {
                                continue;
                            }

                            double sqrtDiscriminant = Math.Sqrt(discriminant);
                            double v1;
                            double v2;

                            if (xx2 > 0)
                            {
                                v1 = (-gradientAb - sqrtDiscriminant) / (2 * xx2);
                                v2 = (-gradientAb + sqrtDiscriminant) / (2 * xx2);
                            }
                            else
                            {
                                v2 = (-gradientAb - sqrtDiscriminant) / (2 * xx2);
                                v1 = (-gradientAb + sqrtDiscriminant) / (2 * xx2);
                            }

                            if (extRadius)
                            {
                                if (v1 >= 0 || shading.Extend[0])
                                {
                                    v = v1;
                                }
                                else
                                {
                                    v = v2;
                                }
                            }
                            else if (v2 <= 1 || shading.Extend[1])
                            {
                                v = v2;
                            }
                            else
                            {
                                v = v1;
                            }

                            if (rc1 + v * (rc2 - rc1) < 0)
                            {
                                continue;
                            }
                        }

                        int index = (int)(v * (lockID - 1));

                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            index = 0;
                        }

                        if (index >= lockID)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            index = (lockID - 1);
                        }

                        // Copies the table entry to byte offset (a * pageWidth + b) * 4, which is
                        // one element per pixel on an int surface.
                        Buffer.BlockCopy(componentArray, index * 4, surfaceBitmap, (a * pageWidth + b) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Free-form triangle mesh on a flat PdfRenderingSurface. It uses the same vertex window
        /// and return value handling as the strip overloads, and calls the flat FillTriangle.
        /// </summary>
        internal static void ExitAspect(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            StreamToken streamToken = new StreamToken();
            if (!streamToken.ReduceActivity(shading))
            {
                return;
            }

            GroupType[] groups = new GroupType[3];
            for (int i = 0; i < 3; i++)
            {
                groups[i] = new GroupType();
            }

            while (!streamToken.IncreaseTreeNode)
            {
                GroupType pair = new GroupType();
                int response = streamToken.ReplaceToolbar(pair, matrix, colorOptions);

                if (response == 0)
                {
                    groups[0] = pair;
                    for (int j = 1; j < 3; j++)
                    {
                        streamToken.ReplaceToolbar(groups[j], matrix, colorOptions);
                    }
                }
                else
                {
                    if (response == 1)
                    {
                        groups[0] = groups[1];
                    }

                    groups[1] = groups[2];
                    groups[2] = pair;
                }

                FillTriangle(surface, alpha, groups);
            }
        }

        /// <summary>
        /// Lattice-form mesh on a flat PdfRenderingSurface. It uses the same two-row double buffer
        /// and two triangles per cell as the strip overloads, and calls the flat FillTriangle.
        /// </summary>
        internal static void FreeFunction(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            int vertexPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (vertexPerRow < 2 || vertexPerRow > int.MaxValue / 2)
            {
                return;
            }

            StreamToken streamToken = new StreamToken();
            if (!streamToken.ReduceActivity(shading))
            {
                return;
            }

            GroupType[] groups = new GroupType[vertexPerRow * 2];
            for (int i = 0; i < groups.Length; i++)
            {
                groups[i] = new GroupType();
            }

            if (!streamToken.DisableComponent(groups, 0, vertexPerRow, matrix, colorOptions))
            {
                return;
            }

            int q = 0;
            while (true)
            {
                int a = q * vertexPerRow;
                int b = (1 - q) * vertexPerRow;

                if (!streamToken.DisableComponent(groups, b, vertexPerRow, matrix, colorOptions))
                {
                    return;
                }

                GroupType[] groups0 = new GroupType[3];

                for (int i = 1; i < vertexPerRow; i++)
                {
                    groups0[0] = groups[a + i];
                    groups0[1] = groups[b + i - 1];
                    groups0[2] = groups[a + i - 1];
                    FillTriangle(surface, alpha, groups0);

                    groups0[2] = groups[b + i];
                    FillTriangle(surface, alpha, groups0);
                }

                q = 1 - q;
            }
        }

        /// <summary>
        /// Gouraud triangle fill on a flat PdfRenderingSurface. The scanline and interpolation
        /// steps match the strip overloads; only the byte layout and the addressing (y * pageWidth
        /// + x) * 4 differ.
        /// </summary>
        static void FillTriangle(PdfRenderingSurface surface, int alpha, GroupType[] triangle)
        {
            double minY = triangle[0].pathHeader;
            double maxY = triangle[0].pathHeader;

            for (int i = 1; i < 3; i++)
            {
                if (minY > triangle[i].pathHeader)
                {
                    minY = triangle[i].pathHeader;
                }

                if (maxY < triangle[i].pathHeader)
                {
                    maxY = triangle[i].pathHeader;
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

            int pageWidth = surface.Width;
            int pageHeight = surface.Height;

            byte[] pixel = new byte[4];
            double[] order = new double[3];
            double[] u0 = new double[3];
            double[] v0 = new double[3];
            double[] w0 = new double[3];

            // Both the layout and the target array are taken from the concrete surface type before
            // any rows are scanned.
            Array surfaceBitmap = null;
            int shift2var = 0, shift1var = 0, shift0var = 0, shift3var = 0;

            PdfIntRenderingSurface surface1 = surface as PdfIntRenderingSurface;
            if (surface1 != null)
            {
                // Int layout: u goes to byte 2, v to 1, w to 0 and alpha to 3, giving A<<24 |
                // u<<16 | v<<8 | w on a little-endian machine.
                shift3var = 3; shift2var = 2; shift1var = 1; shift0var = 0;
                surfaceBitmap = surface1.Bitmap;
            }
            else
            {
                PdfByteRenderingSurface surface2 = surface as PdfByteRenderingSurface;
                if (surface2 != null)
                {
                    // Byte layout: u goes to byte 0, v to 1, w to 2 and alpha to 3.
                    shift2var = 0; shift1var = 1; shift0var = 2; shift3var = 3;
                    surfaceBitmap = surface2.Bitmap;
                }
            }

            pixel[shift3var] = (byte)alpha;

            if (endRow >= pageHeight)
            {
                endRow = pageHeight - 1;
            }

            for (int y = startRow; y <= endRow; y++)
            {
                int count = 0;

                for (int i = 0; i < 3; i++)
                {
                    GroupType pos1 = triangle[i];
                    GroupType pos2 = triangle[(i + 1) % 3];

                    bool ok = IntersectEdge(y, pos1.lockID, pos1.pathHeader, pos2.lockID, pos2.pathHeader, ref order[count]);

                    if (ok)
                    {
                        u0[count] = pos1.lastUri + (pos2.lastUri - pos1.lastUri) * (y - pos1.pathHeader) / (pos2.pathHeader - pos1.pathHeader);
                        v0[count] = pos1.nextSyncObject + (pos2.nextSyncObject - pos1.nextSyncObject) * (y - pos1.pathHeader) / (pos2.pathHeader - pos1.pathHeader);
                        w0[count] = pos1.propStoreInitialized + (pos2.propStoreInitialized - pos1.propStoreInitialized) * (y - pos1.pathHeader) / (pos2.pathHeader - pos1.pathHeader);
                        count += 1;
                    }
                }

                if (count == 2)
                {
                    int order0;
                    int order1;
                    int first;
                    int second;

                    if (order[0] < order[1])
                    {
                        order0 = (int)Math.Floor(order[0]);
                        order1 = (int)Math.Ceiling(order[1]);
                        first = 0;
                        second = 1;
                    }
                    else
                    {
                        order0 = (int)Math.Floor(order[1]);
                        order1 = (int)Math.Ceiling(order[0]);
                        first = 1;
                        second = 0;
                    }

                    int x1 = order0;
                    int x2 = order1;

                    if (x1 < 0)
                    {
                        x1 = 0;
                    }

                    if (x2 > pageWidth)
                    {
                        x2 = pageWidth;
                    }

                    double du = (u0[second] - u0[first]) / (order1 - order0);
                    double dv = (v0[second] - v0[first]) / (order1 - order0);
                    double dw = (w0[second] - w0[first]) / (order1 - order0);

                    double u = u0[first] + (x1 - order0) * du;
                    double v = v0[first] + (x1 - order0) * dv;
                    double w = w0[first] + (x1 - order0) * dw;

                    for (int x = x1; x < x2; x++)
                    {
                        u += du;
                        v += dv;
                        w += dw;

                        pixel[shift2var] = (byte)(u * 255 + 0.5);
                        pixel[shift1var] = (byte)(v * 255 + 0.5);
                        pixel[shift0var] = (byte)(w * 255 + 0.5);

                        // Writes the four bytes of pixel (x, y) at byte offset (y * pageWidth + x)
                        // * 4, which works for both surface types.
                        Buffer.BlockCopy(pixel, 0, surfaceBitmap, (y * pageWidth + x) * 4, 4);
                    }
                }
            }
        }
    }
}
