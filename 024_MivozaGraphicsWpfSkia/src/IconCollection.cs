/*
 * Rasterizes shading dictionaries onto rendering surfaces, one pixel or one triangle at a time.
 * Each kind of shading has three overloads: one for strip surfaces with int rows, one for strip
 * surfaces with byte rows, and one for a flat surface holding either an int or a byte bitmap.
 * FreeBuilder evaluates a two-input shading at every pixel through the matrix from
 * GetDeviceToShadingMatrix. LoadDisk (axial) and CleanDevice (radial) first build a
 * ColorCount-entry color table over Domain, then index it by a per-pixel gradient parameter;
 * DetachVector and CloneCondition pull vertices through StoreResolver and pass triangles to
 * FillTriangle, which scans edges with IntersectScanline and interpolates colors. Pixels outside
 * the shaded shape are never written, so earlier surface content stays visible there.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Wpf.Skia
{
    /// <summary>
    /// Holds only static methods and one constant, so nothing is shared between calls and they may
    /// run in any order; every method reads the shading and writes only the target surface it is
    /// given.
    /// </summary>
    class IconCollection
    {
        /// <summary>
        /// Size of the gradient lookup tables built by LoadDisk and CleanDevice; the pixel
        /// parameter is scaled by 255, the last valid index, so 0 maps to the first entry and 1 to
        /// the last.
        /// </summary>
        internal const int ColorCount = 256;

        /// <summary>
        /// Paints a two-input shading onto int rows, one 0xAARRGGBB value per pixel. Each pixel's
        /// integer coordinates (j, i) go through the device-to-shading matrix and are kept only
        /// when they fall inside the Domain rectangle. The kept point is evaluated with
        /// CalculateColor, converted to RGB with the given rendering intent and packed into the
        /// row.
        /// </summary>
        internal static void FreeBuilder(GraphicShading shading, PdfStripRenderingSurface<int> target, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            // Maps device pixels back into shading space; it combines the inverse of matrix with
            // the inverse of the shading's own Matrix entry.
            var processor = GetDeviceToShadingMatrix(shading, matrix);

            if (processor == null)
            {
                return;
            }

            // Domain is read as [xmin xmax ymin ymax]. When the entry is missing or is not an
            // array, the `as` cast yields null and the unit square [0 1 0 1] is used.
            var cosObject = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            // A Domain with fewer than four numbers gives no rectangle to test against, so the
            // whole shading is skipped.
            if (cosObject.Length < 4)
            {
                return;
            }

            double xmin = cosObject.GetElementAsNumber(0);
            double xmax = cosObject.GetElementAsNumber(1);
            double ymin = cosObject.GetElementAsNumber(2);
            double ymax = cosObject.GetElementAsNumber(3);

            int risis = ((PdfRenderingSurface)target).Width;
            int surface = ((PdfRenderingSurface)target).Height;
            double[] tempPc = new double[2];
            double[] colorTemp;
            byte[] pixelAttr = new byte[4];
            // Alpha lives in byte 3 and is set once here, before any pixel is converted, so every
            // pixel carries the same alpha.
            pixelAttr[3] = (byte)alpha;

            int[][] bmp = target.Bitmap;

            for (int i = 0; i < surface; i++)
            {
                for (int j = 0; j < risis; j++)
                {
                    double tx = j;
                    double ty = i;

                    // The integer coordinates themselves are transformed, so each sample is taken
                    // at the pixel's corner and not at its center.
                    processor.TransformPoint(ref tx, ref ty);

                    // Points outside the Domain rectangle leave the pixel untouched. The bounds
                    // are inclusive, so a point exactly on xmax or ymax is still painted.
                    if (tx < xmin || tx > xmax || ty < ymin || ty > ymax)
                    {
                        continue;
                    }

                    tempPc[0] = tx;
                    tempPc[1] = ty;

                    // tempPc is one two-element buffer reused for every pixel, so the loop
                    // allocates nothing per call to CalculateColor.
                    colorTemp = shading.CalculateColor(tempPc);
                    shading.ColorSpace.ConvertToRgb(colorTemp, 0, pixelAttr, 0, renderingIntent);

                    // Packs the channels from the top byte down as alpha, red, green, blue.
                    // Example: alpha 255 with RGB (10, 20, 30) gives 0xFF0A141E.
                    bmp[i][j] = (alpha << 24) + (pixelAttr[0] << 16) + (pixelAttr[1] << 8) + (pixelAttr[2]);
                }
            }
        }

        /// <summary>
        /// Same sampling as the int-row overload. Here each row is a byte array with four bytes per
        /// pixel, in the R, G, B, A order that pixelAttr already has.
        /// </summary>
        internal static void FreeBuilder(GraphicShading shading, PdfStripRenderingSurface<byte> target, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            var processor = GetDeviceToShadingMatrix(shading, matrix);

            if (processor == null)
            {
                return;
            }

            var cosObject = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (cosObject.Length < 4)
            {
                return;
            }

            double xmin = cosObject.GetElementAsNumber(0);
            double xmax = cosObject.GetElementAsNumber(1);
            double ymin = cosObject.GetElementAsNumber(2);
            double ymax = cosObject.GetElementAsNumber(3);

            int risis = ((PdfRenderingSurface)target).Width;
            int surface = ((PdfRenderingSurface)target).Height;
            double[] tempPc = new double[2];
            double[] colorTemp;
            byte[] pixelAttr = new byte[4];
            pixelAttr[3] = (byte)alpha;

            byte[][] bmp = target.Bitmap;

            for (int i = 0; i < surface; i++)
            {
                for (int j = 0; j < risis; j++)
                {
                    double tx = j;
                    double ty = i;

                    processor.TransformPoint(ref tx, ref ty);

                    if (tx < xmin || tx > xmax || ty < ymin || ty > ymax)
                    {
                        continue;
                    }

                    tempPc[0] = tx;
                    tempPc[1] = ty;

                    colorTemp = shading.CalculateColor(tempPc);
                    shading.ColorSpace.ConvertToRgb(colorTemp, 0, pixelAttr, 0, renderingIntent);

                    // Copies the four bytes of pixelAttr unchanged to byte offset j*4 of row i, so
                    // the stored order is R, G, B, A.
                    System.Buffer.BlockCopy(pixelAttr, 0, bmp[i], j * 4, 4);
                }
            }
        }

        /// <summary>
        /// Flat-surface version, in which the whole bitmap is one array in row-major order.
        /// Painting happens only for a PdfIntRenderingSurface or a PdfByteRenderingSurface; any
        /// other surface type returns before a single pixel is evaluated.
        /// </summary>
        internal static void FreeBuilder(GraphicShading shading, PdfRenderingSurface target, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            var processor = GetDeviceToShadingMatrix(shading, matrix);

            if (processor == null)
            {
                return;
            }

            var cosObject = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (cosObject.Length < 4)
            {
                return;
            }

            double xmin = cosObject.GetElementAsNumber(0);
            double xmax = cosObject.GetElementAsNumber(1);
            double ymin = cosObject.GetElementAsNumber(2);
            double ymax = cosObject.GetElementAsNumber(3);

            int width = target.Width;
            int height = target.Height;
            double[] tempPc = new double[2];
            double[] colorTemp;
            byte[] pixelAttr = new byte[4];
            pixelAttr[3] = (byte)alpha;

            // Both casts are tried up front. When neither succeeds, the check below ends the
            // method before any pixel is evaluated.
            var intSurface = target as PdfIntRenderingSurface;
            var byteSurface = target as PdfByteRenderingSurface;

            if (intSurface == null && byteSurface == null)
            {
                return;
            }

            // Exactly one of intBitmap and byteBitmap is non-null from here on, and the write
            // inside the loop branches on intBitmap to pick the matching packing.
            int[] intBitmap = intSurface != null ? intSurface.Bitmap : null;
            byte[] byteBitmap = intSurface == null ? byteSurface.Bitmap : null;

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    double tx = j;
                    double ty = i;

                    processor.TransformPoint(ref tx, ref ty);

                    if (tx < xmin || tx > xmax || ty < ymin || ty > ymax)
                    {
                        continue;
                    }

                    tempPc[0] = tx;
                    tempPc[1] = ty;

                    colorTemp = shading.CalculateColor(tempPc);
                    shading.ColorSpace.ConvertToRgb(colorTemp, 0, pixelAttr, 0, renderingIntent);

                    if (intBitmap != null)
                    {
                        // One int per pixel, so pixel (j, i) sits at element i*width+j and is
                        // packed the same way as in the int-row overload.
                        intBitmap[i * width + j] = (alpha << 24) + (pixelAttr[0] << 16) + (pixelAttr[1] << 8) + (pixelAttr[2]);
                    }
                    else
                    {
                        // Buffer.BlockCopy counts offsets in bytes, which is why the row-major
                        // index is multiplied by 4 for the R, G, B, A bytes of each pixel.
                        System.Buffer.BlockCopy(pixelAttr, 0, byteBitmap, (i * width + j) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Paints an axial gradient between the Coords points (x0, y0) and (x1, y1) onto int rows.
        /// First, colors are evaluated at ColorCount evenly spaced parameters across Domain and
        /// stored in a table. Each pixel is then projected onto the axis and its table entry is
        /// copied. Extend[0] and Extend[1] decide whether pixels before the start or past the end
        /// are clamped to the first or last entry, or left untouched.
        /// </summary>
        internal static void LoadDisk(GraphicShading shading, PdfStripRenderingSurface<int> target, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            var cosObject = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            // Without at least four coordinates there is no axis, so nothing is painted.
            if (cosObject == null || cosObject.Length < 4)
            {
                return;
            }

            double tempX0 = cosObject.GetElementAsNumber(0);
            double tempY0 = cosObject.GetElementAsNumber(1);
            double tempX1 = cosObject.GetElementAsNumber(2);
            double tempY1 = cosObject.GetElementAsNumber(3);

            // Domain defaults to [0 1], and a Domain array with fewer than two entries keeps that
            // default.
            double tMin = 0;
            double tMax = 1;

            var cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (cosDomain != null && cosDomain.Length > 1)
            {
                tMin = cosDomain.GetElementAsNumber(0);
                tMax = cosDomain.GetElementAsNumber(1);
            }

            int surface = ((PdfRenderingSurface)target).Width;
            int hight = ((PdfRenderingSurface)target).Height;
            double dx = tempX1 - tempX0;
            double dy = tempY1 - tempY0;
            // Squared axis length. Dividing the dot product by it expresses a point's position as
            // a fraction of the axis, with 0 at the start point and 1 at the end point.
            double d2 = dx * dx + dy * dy;

            // The inverse is built on a new PdfMatrix constructed from matrix. It maps device
            // pixels into shading space, where Coords are given.
            var procMatrix = new PdfMatrix(matrix);
            procMatrix.Invert();

            const int odd = ColorCount;
            int[][] bmp = target.Bitmap;
            // The table is laid out B, G, R, A. A four-byte BlockCopy of an entry into an int
            // element therefore reads back as 0xAARRGGBB on a little-endian machine, the packing
            // FreeBuilder builds arithmetically.
            int indexA = 3;
            int indexR = 2;
            int indexG = 1;
            int indexB = 0;
            double[] tempPc = new double[1];
            double[] colorTemp;
            byte[] clrs = new byte[odd * 4];
            byte[] pixelTemp = new byte[3];

            for (int i = 0; i < odd; i++)
            {
                // Entry i samples t = tMin + (tMax - tMin)*i/256. For Domain [0 1], entry 0 is 0,
                // entry 128 is 0.5 and entry 255 is about 0.996.
                tempPc[0] = (tMax - tMin) * i / (double)odd + tMin;
                colorTemp = shading.CalculateColor(tempPc);
                shading.ColorSpace.ConvertToRgb(colorTemp, 0, pixelTemp, 0, renderingIntent);

                clrs[4 * i + indexA] = (byte)alpha;
                clrs[4 * i + indexR] = pixelTemp[0];
                clrs[4 * i + indexG] = pixelTemp[1];
                clrs[4 * i + indexB] = pixelTemp[2];
            }

            for (int i = 0; i < hight; i++)
            {
                for (int j = 0; j < surface; j++)
                {
                    double x = j;
                    double y = i;

                    procMatrix.TransformPoint(ref x, ref y);

                    // Projects the point onto the axis, scales the fraction by 255 and truncates
                    // toward zero. Example: for an axis from (0,0) to (100,0), a point at x = 50
                    // gives 0.5, then 127.5, then index 127. A point at x = -10 gives -25.5, then
                    // index -25.
                    int index = (int)(((x - tempX0) * dx + (y - tempY0) * dy) / d2 * (odd - 1.0));

                    // Before the start of the axis: with Extend[0] set the pixel takes the first
                    // entry, otherwise it is left as it was.
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        index = 0;
                    }
                    else if (index >= odd)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        index = odd - 1;
                    }

                    // Offset j*4 is a byte offset, so the four table bytes fill exactly element j
                    // of the int row.
                    System.Buffer.BlockCopy(clrs, index * 4, bmp[i], j * 4, 4);
                }
            }
        }

        /// <summary>
        /// Axial gradient onto byte rows, using the same projection and Extend handling as the
        /// int-row overload. The table is stored in R, G, B, A order so that an entry copies
        /// straight into the four bytes of one pixel.
        /// </summary>
        internal static void LoadDisk(GraphicShading shading, PdfStripRenderingSurface<byte> target, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            var cosObject = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (cosObject == null || cosObject.Length < 4)
            {
                return;
            }

            double tempX0 = cosObject.GetElementAsNumber(0);
            double tempY0 = cosObject.GetElementAsNumber(1);
            double tempX1 = cosObject.GetElementAsNumber(2);
            double tempY1 = cosObject.GetElementAsNumber(3);

            double tMin = 0;
            double tMax = 1;

            var cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosDomain != null)
            {
                if (cosDomain.Length > 1)
                {
                    tMin = cosDomain.GetElementAsNumber(0);
                    tMax = cosDomain.GetElementAsNumber(1);
                }
            }

            int surface = ((PdfRenderingSurface)target).Width;
            int hight = ((PdfRenderingSurface)target).Height;
            double dx = tempX1 - tempX0;
            double dy = tempY1 - tempY0;
            double d2 = dx * dx + dy * dy;

            var procMatrix = new PdfMatrix(matrix);
            procMatrix.Invert();

            // R, G, B, A order, the same layout the byte-row FreeBuilder writes.
            int indexA = 3;
            int indexR = 0;
            int indexG = 1;
            int indexB = 2;

            const int odd = ColorCount;
            byte[][] bmp = target.Bitmap;
            double[] tempPc = new double[1];
            double[] colorTemp;
            byte[] clrs = new byte[odd * 4];
            byte[] pixelTemp = new byte[3];

            for (int i = 0; i < odd; i++)
            {
                tempPc[0] = (tMax - tMin) * i / (double)odd + tMin;
                colorTemp = shading.CalculateColor(tempPc);
                shading.ColorSpace.ConvertToRgb(colorTemp, 0, pixelTemp, 0, renderingIntent);

                clrs[4 * i + indexA] = (byte)alpha;
                clrs[4 * i + indexR] = pixelTemp[0];
                clrs[4 * i + indexG] = pixelTemp[1];
                clrs[4 * i + indexB] = pixelTemp[2];
            }

            for (int i = 0; i < hight; i++)
            {
                for (int j = 0; j < surface; j++)
                {
                    double x = j;
                    double y = i;

                    procMatrix.TransformPoint(ref x, ref y);

                    // Index 0 corresponds to the start point and 255 to the end point; values
                    // outside 0..255 are dealt with by the Extend tests below.
                    int index = (int)(((x - tempX0) * dx + (y - tempY0) * dy) / d2 * (odd - 1.0));

                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        index = 0;
                    }
                    else if (index >= odd)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        index = odd - 1;
                    }

                    // On a byte row, j*4 is the first of the pixel's four bytes.
                    System.Buffer.BlockCopy(clrs, index * 4, bmp[i], j * 4, 4);
                }
            }
        }

        /// <summary>
        /// Axial gradient on a flat surface. The bitmap is held as System.Array so that one
        /// BlockCopy call serves both int and byte backing, and the channel order of the table is
        /// chosen to match that backing.
        /// </summary>
        internal static void LoadDisk(GraphicShading shading, PdfRenderingSurface target, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            var cosObject = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (cosObject == null || cosObject.Length < 4)
            {
                return;
            }

            double tempX0 = cosObject.GetElementAsNumber(0);
            double tempY0 = cosObject.GetElementAsNumber(1);
            double tempX1 = cosObject.GetElementAsNumber(2);
            double tempY1 = cosObject.GetElementAsNumber(3);

            double tMin = 0;
            double tMax = 1;

            var cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (cosDomain != null && cosDomain.Length > 1)
            {
                tMin = cosDomain.GetElementAsNumber(0);
                tMax = cosDomain.GetElementAsNumber(1);
            }

            int width = target.Width;
            int height = target.Height;
            double dx = tempX1 - tempX0;
            double dy = tempY1 - tempY0;
            double d2 = dx * dx + dy * dy;

            var procMatrix = new PdfMatrix(matrix);
            procMatrix.Invert();

            // The channel positions stay at 0 until a supported backing type sets them: B, G, R, A
            // for int bitmaps and R, G, B, A for byte bitmaps.
            Array bmp = null;
            int indexR = 0;
            int indexG = 0;
            int indexB = 0;
            int indexA = 0;

            var intSurface = target as PdfIntRenderingSurface;

            if (intSurface != null)
            {
                bmp = intSurface.Bitmap;
                indexA = 3;
                indexR = 2;
                indexG = 1;
                indexB = 0;
            }
            else
            {
                var byteSurface = target as PdfByteRenderingSurface;

                if (byteSurface != null)
                {
                    indexR = 0;
                    indexG = 1;
                    indexB = 2;
                    indexA = 3;
                    bmp = byteSurface.Bitmap;
                }
            }

            // An unsupported surface type leaves bmp null. The method returns here, before
            // building the table, so no CalculateColor call is made.
            if (bmp == null)
            {
                return;
            }

            const int odd = ColorCount;
            double[] tempPc = new double[1];
            double[] colorTemp;
            byte[] clrs = new byte[odd * 4];
            byte[] pixelTemp = new byte[3];

            for (int i = 0; i < odd; i++)
            {
                tempPc[0] = (tMax - tMin) * i / (double)odd + tMin;
                colorTemp = shading.CalculateColor(tempPc);
                shading.ColorSpace.ConvertToRgb(colorTemp, 0, pixelTemp, 0, renderingIntent);

                clrs[4 * i + indexA] = (byte)alpha;
                clrs[4 * i + indexR] = pixelTemp[0];
                clrs[4 * i + indexG] = pixelTemp[1];
                clrs[4 * i + indexB] = pixelTemp[2];
            }

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    double x = j;
                    double y = i;

                    procMatrix.TransformPoint(ref x, ref y);

                    int index = (int)(((x - tempX0) * dx + (y - tempY0) * dy) / d2 * (odd - 1.0));

                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        index = 0;
                    }
                    else if (index >= odd)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        index = odd - 1;
                    }

                    // Because BlockCopy offsets are in bytes, (i*width+j)*4 addresses pixel (j, i)
                    // in an int[] (one element per pixel) and in a byte[] (four elements per
                    // pixel) alike.
                    System.Buffer.BlockCopy(clrs, index * 4, bmp, (i * width + j) * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints a radial gradient between circle (x0, y0, r0) and circle (x1, y1, r1), read from
        /// the six Coords numbers, onto int rows. For each pixel it solves for the t at which the
        /// point lies on the circle whose center moves linearly from c0 to c1 and whose radius is
        /// r0 + t*dr. It then picks one root by Extend and by how the circles are placed. Finally
        /// it looks t up in a ColorCount-entry table built over Domain, the same way LoadDisk
        /// builds its table.
        /// </summary>
        internal static void CleanDevice(GraphicShading shading, PdfStripRenderingSurface<int> target, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            var cosObject = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            // Both circles need six numbers; with fewer, nothing is painted.
            if (cosObject == null || cosObject.Length < 6)
            {
                return;
            }

            double tempX0 = cosObject.GetElementAsNumber(0);
            double tempY0 = cosObject.GetElementAsNumber(1);
            double tempR0 = cosObject.GetElementAsNumber(2);
            double tempX1 = cosObject.GetElementAsNumber(3);
            double tempY1 = cosObject.GetElementAsNumber(4);
            double tempR1 = cosObject.GetElementAsNumber(5);

            double tMin = 0;
            double tMax = 1;

            var cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (cosDomain != null && cosDomain.Length > 1)
            {
                tMin = cosDomain.GetElementAsNumber(0);
                tMax = cosDomain.GetElementAsNumber(1);
            }

            double dr = tempR1 - tempR0;
            double dx = tempX1 - tempX0;
            double dy = tempY1 - tempY0;
            // Quadratic coefficient a = |c1 - c0|² - dr², the same for every pixel. It is zero
            // when the center distance equals |r1 - r0|, and the equation then becomes linear.
            double a = dx * dx + dy * dy - dr * dr;

            int surface = ((PdfRenderingSurface)target).Width;
            int hight = ((PdfRenderingSurface)target).Height;
            var codeQual = new PdfMatrix(matrix);
            codeQual.Invert();
            // Set when the second circle is the smaller one and lies inside the first, that is,
            // when the center distance truncated to an int is below r0 - r1. In that case the
            // smaller root is preferred below.
            bool endSecondCircle = false;

            if (tempR0 > tempR1)
            {
                double d = Math.Sqrt((tempX0 - tempX1) * (tempX0 - tempX1) + (tempY0 - tempY1) * (tempY0 - tempY1));

                // Example: r0 = 100, r1 = 20 and centers 30 apart. Since 30 < 80 the flag is set;
                // with centers 90 apart it stays false.
                if ((int)d < (tempR0 - tempR1))
                {
                    endSecondCircle = true;
                }
            }

            const int odd = ColorCount;
            int indexA = 3;
            int indexR = 2;
            int indexG = 1;
            int indexB = 0;
            int[][] bmp = target.Bitmap;
            double[] tempPc = new double[1];
            double[] colorTemp;
            byte[] clrs = new byte[odd * 4];
            byte[] pixelTemp = new byte[3];

            for (int i = 0; i < odd; i++)
            {
                // Entry i holds the color at tMin + (tMax - tMin)*i/256, so the pixel parameter t
                // in [0, 1] maps onto the Domain.
                tempPc[0] = (tMax - tMin) * i / (double)odd + tMin;
                colorTemp = shading.CalculateColor(tempPc);
                shading.ColorSpace.ConvertToRgb(colorTemp, 0, pixelTemp, 0, renderingIntent);

                clrs[4 * i + indexA] = (byte)alpha;
                clrs[4 * i + indexR] = pixelTemp[0];
                clrs[4 * i + indexG] = pixelTemp[1];
                clrs[4 * i + indexB] = pixelTemp[2];
            }

            for (int i = 0; i < hight; i++)
            {
                for (int j = 0; j < surface; j++)
                {
                    double x = j;
                    double y = i;

                    codeQual.TransformPoint(ref x, ref y);

                    // From |p - center(t)|² = radius(t)² expanded as a*t² + d_2*t + c = 0: d_2 is
                    // the linear coefficient (it already includes the factor -2) and c is the
                    // constant term.
                    double d_2 = -2 * ((x - tempX0) * (tempX1 - tempX0) + (y - tempY0) * (tempY1 - tempY0) + tempR0 * dr);
                    double c = (x - tempX0) * (x - tempX0) + (y - tempY0) * (y - tempY0) - tempR0 * tempR0;
                    double index;

                    // With a = 0 the equation is linear and t = -c/d_2. This branch skips both the
                    // discriminant test and the negative-radius test.
                    if (a == 0)
                    {
                        index = -(c / d_2);
                    }
                    else
                    {
                        // A negative discriminant means no circle of the family passes through
                        // this point, so the pixel stays untouched.
                        double delta = d_2 * d_2 - 4 * a * c;

                        if (delta < 0)
                        {
                            continue;
                        }

                        // Example: both centers at (0,0), r0 = 0, r1 = 100, pixel at (50,0). Then
                        // a = -10000, d_2 = 0, c = 2500, delta = 1e8 and the square root is 1e4,
                        // giving roots 0.5 and -0.5. maxDelta = 0.5 is chosen, the radius is 50
                        // and the index is 127.
                        double deltaSign = Math.Sqrt(delta);
                        double maxDelta;
                        double minDelta;

                        // Dividing by a negative a reverses the order of the two roots, so the
                        // assignments swap to keep minDelta less than or equal to maxDelta.
                        if (a > 0)
                        {
                            minDelta = (-d_2 - deltaSign) / (2 * a);
                            maxDelta = (-d_2 + deltaSign) / (2 * a);
                        }
                        else
                        {
                            maxDelta = (-d_2 - deltaSign) / (2 * a);
                            minDelta = (-d_2 + deltaSign) / (2 * a);
                        }

                        // When the second circle lies inside the first, the smaller root wins if
                        // it is nonnegative or the start is extended. Otherwise the larger root
                        // wins if it is at most 1 or the end is extended; failing that, the other
                        // root is used.
                        if (endSecondCircle)
                        {
                            if (minDelta >= 0 || shading.Extend[0])
                            {
                                index = minDelta;
                            }
                            else
                            {
                                index = maxDelta;
                            }
                        }
                        else
                        {
                            if (maxDelta <= 1 || shading.Extend[1])
                            {
                                index = maxDelta;
                            }
                            else
                            {
                                index = minDelta;
                            }
                        }

                        // A root whose interpolated radius is negative corresponds to no real
                        // circle, so the pixel is skipped.
                        if (tempR0 + index * dr < 0)
                        {
                            continue;
                        }
                    }

                    // Scales t to a table index, with 0 mapping to 0 and 1 mapping to 255; the
                    // cast truncates toward zero.
                    int ind = (int)(index * 255);

                    if (ind < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        ind = 0;
                    }

                    // An index of 256 or more lies beyond the end circle; it is clamped to the
                    // last entry, 255, only when Extend[1] is set.
                    if (ind >= odd)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        ind = 255;
                    }

                    // Copies the B, G, R, A entry into element j of the int row.
                    System.Buffer.BlockCopy(clrs, ind * 4, bmp[i], j * 4, 4);
                }
            }
        }

        /// <summary>
        /// Radial gradient onto byte rows. Root solving and root selection match the int-row
        /// overload; only the table's R, G, B, A order and the byte-row target differ.
        /// </summary>
        internal static void CleanDevice(GraphicShading shading, PdfStripRenderingSurface<byte> target, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            var cosObject = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (cosObject == null || cosObject.Length < 6)
            {
                return;
            }

            double tempX0 = cosObject.GetElementAsNumber(0);
            double tempY0 = cosObject.GetElementAsNumber(1);
            double tempR0 = cosObject.GetElementAsNumber(2);
            double tempX1 = cosObject.GetElementAsNumber(3);
            double tempY1 = cosObject.GetElementAsNumber(4);
            double tempR1 = cosObject.GetElementAsNumber(5);

            double tMin = 0;
            double tMax = 1;

            var cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (cosDomain != null && cosDomain.Length > 1)
            {
                tMin = cosDomain.GetElementAsNumber(0);
                tMax = cosDomain.GetElementAsNumber(1);
            }

            double dr = tempR1 - tempR0;
            double dx = tempX1 - tempX0;
            double dy = tempY1 - tempY0;
            // Constant part of the quadratic, shared by every pixel of the surface.
            double a = dx * dx + dy * dy - dr * dr;

            int surface = ((PdfRenderingSurface)target).Width;
            int hight = ((PdfRenderingSurface)target).Height;
            var codeQual = new PdfMatrix(matrix);
            codeQual.Invert();
            bool endSecondCircle = false;

            if (tempR0 > tempR1)
            {
                double d = Math.Sqrt((tempX0 - tempX1) * (tempX0 - tempX1) + (tempY0 - tempY1) * (tempY0 - tempY1));

                if ((int)d < (tempR0 - tempR1))
                {
                    endSecondCircle = true;
                }
            }

            const int odd = ColorCount;
            int indexA = 3;
            int indexR = 0;
            int indexG = 1;
            int indexB = 2;
            // Rows are byte arrays, four bytes per pixel.
            byte[][] bmp = target.Bitmap;
            double[] tempPc = new double[1];
            double[] colorTemp;
            byte[] clrs = new byte[odd * 4];
            byte[] pixelTemp = new byte[3];

            for (int i = 0; i < odd; i++)
            {
                tempPc[0] = (tMax - tMin) * i / (double)odd + tMin;
                colorTemp = shading.CalculateColor(tempPc);
                shading.ColorSpace.ConvertToRgb(colorTemp, 0, pixelTemp, 0, renderingIntent);

                clrs[4 * i + indexA] = (byte)alpha;
                clrs[4 * i + indexR] = pixelTemp[0];
                clrs[4 * i + indexG] = pixelTemp[1];
                clrs[4 * i + indexB] = pixelTemp[2];
            }

            for (int i = 0; i < hight; i++)
            {
                for (int j = 0; j < surface; j++)
                {
                    double x = j;
                    double y = i;

                    codeQual.TransformPoint(ref x, ref y);

                    double d_2 = -2 * ((x - tempX0) * (tempX1 - tempX0) + (y - tempY0) * (tempY1 - tempY0) + tempR0 * dr);
                    double c = (x - tempX0) * (x - tempX0) + (y - tempY0) * (y - tempY0) - tempR0 * tempR0;
                    double index;

                    if (a == 0)
                    {
                        index = -(c / d_2);
                    }
                    else
                    {
                        double delta = d_2 * d_2 - 4 * a * c;

                        if (delta < 0)
                        {
                            continue;
                        }

                        double deltaSign = Math.Sqrt(delta);
                        double maxDelta;
                        double minDelta;

                        if (a > 0)
                        {
                            minDelta = (-d_2 - deltaSign) / (2 * a);
                            maxDelta = (-d_2 + deltaSign) / (2 * a);
                        }
                        else
                        {
                            maxDelta = (-d_2 - deltaSign) / (2 * a);
                            minDelta = (-d_2 + deltaSign) / (2 * a);
                        }

                        // The choice of root depends only on endSecondCircle and the Extend flags;
                        // the pixel's table index comes from that root alone.
                        if (endSecondCircle)
                        {
                            if (minDelta >= 0 || shading.Extend[0])
                            {
                                index = minDelta;
                            }
                            else
                            {
                                index = maxDelta;
                            }
                        }
                        else
                        {
                            if (maxDelta <= 1 || shading.Extend[1])
                            {
                                index = maxDelta;
                            }
                            else
                            {
                                index = minDelta;
                            }
                        }

                        // Skipped pixels keep whatever the surface held before.
                        if (tempR0 + index * dr < 0)
                        {
                            continue;
                        }
                    }

                    int ind = (int)(index * 255);

                    if (ind < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        ind = 0;
                    }

                    if (ind >= odd)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        ind = 255;
                    }

                    // Byte offset j*4 is the start of pixel j in this byte row.
                    System.Buffer.BlockCopy(clrs, ind * 4, bmp[i], j * 4, 4);
                }
            }
        }

        /// <summary>
        /// Radial gradient on a flat surface. It selects int or byte backing and channel order the
        /// same way the flat LoadDisk does, and writes each pixel with a byte-offset BlockCopy.
        /// </summary>
        internal static void CleanDevice(GraphicShading shading, PdfRenderingSurface target, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            var cosObject = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (cosObject == null || cosObject.Length < 6)
            {
                return;
            }

            double tempX0 = cosObject.GetElementAsNumber(0);
            double tempY0 = cosObject.GetElementAsNumber(1);
            double tempR0 = cosObject.GetElementAsNumber(2);
            double tempX1 = cosObject.GetElementAsNumber(3);
            double tempY1 = cosObject.GetElementAsNumber(4);
            double tempR1 = cosObject.GetElementAsNumber(5);

            double tMin = 0;
            double tMax = 1;

            var cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (cosDomain != null && cosDomain.Length > 1)
            {
                tMin = cosDomain.GetElementAsNumber(0);
                tMax = cosDomain.GetElementAsNumber(1);
            }

            double dr = tempR1 - tempR0;
            double dx = tempX1 - tempX0;
            double dy = tempY1 - tempY0;
            double a = dx * dx + dy * dy - dr * dr;

            int width = target.Width;
            int height = target.Height;
            // Maps device pixels into the shading space in which both circles are defined.
            var inverse = new PdfMatrix(matrix);
            inverse.Invert();
            bool endSecondCircle = false;

            if (tempR0 > tempR1)
            {
                double d = Math.Sqrt((tempX0 - tempX1) * (tempX0 - tempX1) + (tempY0 - tempY1) * (tempY0 - tempY1));

                if ((int)d < (tempR0 - tempR1))
                {
                    endSecondCircle = true;
                }
            }

            Array bmp = null;
            int indexR = 0;
            int indexG = 0;
            int indexB = 0;
            int indexA = 0;

            var intSurface = target as PdfIntRenderingSurface;

            if (intSurface != null)
            {
                bmp = intSurface.Bitmap;
                indexA = 3;
                indexR = 2;
                indexG = 1;
                indexB = 0;
            }
            else
            {
                var byteSurface = target as PdfByteRenderingSurface;

                if (byteSurface != null)
                {
                    indexR = 0;
                    indexG = 1;
                    indexB = 2;
                    indexA = 3;
                    bmp = byteSurface.Bitmap;
                }
            }

            // An unsupported surface type returns here, before the table is built.
            if (bmp == null)
            {
                return;
            }

            const int odd = ColorCount;
            double[] tempPc = new double[1];
            double[] colorTemp;
            byte[] clrs = new byte[odd * 4];
            byte[] pixelTemp = new byte[3];

            for (int i = 0; i < odd; i++)
            {
                tempPc[0] = (tMax - tMin) * i / (double)odd + tMin;
                colorTemp = shading.CalculateColor(tempPc);
                shading.ColorSpace.ConvertToRgb(colorTemp, 0, pixelTemp, 0, renderingIntent);

                clrs[4 * i + indexA] = (byte)alpha;
                clrs[4 * i + indexR] = pixelTemp[0];
                clrs[4 * i + indexG] = pixelTemp[1];
                clrs[4 * i + indexB] = pixelTemp[2];
            }

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    double x = j;
                    double y = i;

                    inverse.TransformPoint(ref x, ref y);

                    double d_2 = -2 * ((x - tempX0) * (tempX1 - tempX0) + (y - tempY0) * (tempY1 - tempY0) + tempR0 * dr);
                    double c = (x - tempX0) * (x - tempX0) + (y - tempY0) * (y - tempY0) - tempR0 * tempR0;
                    double index;

                    if (a == 0)
                    {
                        index = -(c / d_2);
                    }
                    else
                    {
                        double delta = d_2 * d_2 - 4 * a * c;

                        if (delta < 0)
                        {
                            continue;
                        }

                        double deltaSign = Math.Sqrt(delta);
                        double maxDelta;
                        double minDelta;

                        if (a > 0)
                        {
                            minDelta = (-d_2 - deltaSign) / (2 * a);
                            maxDelta = (-d_2 + deltaSign) / (2 * a);
                        }
                        else
                        {
                            maxDelta = (-d_2 - deltaSign) / (2 * a);
                            minDelta = (-d_2 + deltaSign) / (2 * a);
                        }

                        if (endSecondCircle)
                        {
                            if (minDelta >= 0 || shading.Extend[0])
                            {
                                index = minDelta;
                            }
                            else
                            {
                                index = maxDelta;
                            }
                        }
                        else
                        {
                            if (maxDelta <= 1 || shading.Extend[1])
                            {
                                index = maxDelta;
                            }
                            else
                            {
                                index = minDelta;
                            }
                        }

                        if (tempR0 + index * dr < 0)
                        {
                            continue;
                        }
                    }

                    // The cast truncates toward zero, so t = 0.5 gives index 127.
                    int ind = (int)(index * 255);

                    if (ind < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        ind = 0;
                    }

                    if (ind >= odd)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        ind = 255;
                    }

                    // The byte offset (i*width+j)*4 reaches pixel (j, i) in either kind of backing
                    // array.
                    System.Buffer.BlockCopy(clrs, ind * 4, bmp, (i * width + j) * 4, 4);
                }
            }
        }

        /// <summary>
        /// Draws a triangle mesh whose vertices are read from the shading through StoreResolver.
        /// tempTeltanexs holds the three vertices of the current triangle. After each new vertex,
        /// the value returned by RegisterPlugin decides which earlier vertices the new one joins,
        /// and every resulting triangle is filled on int rows by FillTriangle.
        /// </summary>
        internal static void DetachVector(GraphicShading shading, PdfStripRenderingSurface<int> target, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            var traceEnv = new StoreResolver();

            // If InsertServer rejects the shading, nothing is drawn.
            if (!traceEnv.InsertServer(shading))
            {
                return;
            }

            TeltanexResolver[] tempTeltanexs = { new TeltanexResolver(), new TeltanexResolver(), new TeltanexResolver() };
            TeltanexResolver tempTeltanex0, tempTeltanex;
            int a;

            // Reading continues until DisableStore becomes true. Each pass reads at least one
            // vertex and fills exactly one triangle.
            while (!traceEnv.DisableStore)
            {
                tempTeltanex = new TeltanexResolver();
                a = traceEnv.RegisterPlugin(tempTeltanex, matrix, renderingIntent);

                // A result of 0 starts a fresh triangle. The new vertex goes to slot 0, and two
                // more vertices are read into the objects already in slots 1 and 2.
                if (a == 0)
                {
                    tempTeltanexs[0] = tempTeltanex;
                    tempTeltanex0 = tempTeltanexs[1];
                    a = traceEnv.RegisterPlugin(tempTeltanex0, matrix, renderingIntent);
                    tempTeltanexs[1] = tempTeltanex0;
                    tempTeltanex0 = tempTeltanexs[2];
                    a = traceEnv.RegisterPlugin(tempTeltanex0, matrix, renderingIntent);
                    tempTeltanexs[2] = tempTeltanex0;
                }
                else
                {
                    // Any other result makes the new vertex slot 2 and moves the old slot 2 to
                    // slot 1. With result 1, slot 0 takes the old slot 1, giving (old1, old2,
                    // new); otherwise slot 0 stays, giving (old0, old2, new). Example: after A, B,
                    // C, vertex D with result 1 gives (B, C, D), and with result 2 it gives (A, C,
                    // D).
                    if (a == 1)
                    {
                        tempTeltanexs[0] = tempTeltanexs[1];
                    }

                    tempTeltanexs[1] = tempTeltanexs[2];
                    tempTeltanexs[2] = tempTeltanex;
                }

                // Fills the triangle now held in the three slots.
                FillTriangle(target, alpha, tempTeltanexs);
            }
        }

        /// <summary>
        /// Same vertex handling as the int-row overload. The only difference is the FillTriangle
        /// overload it calls, which writes byte rows in R, G, B, A order.
        /// </summary>
        internal static void DetachVector(GraphicShading shading, PdfStripRenderingSurface<byte> target, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            var traceEnv = new StoreResolver();

            if (!traceEnv.InsertServer(shading))
            {
                return;
            }

            TeltanexResolver[] tempTeltanexs = { new TeltanexResolver(), new TeltanexResolver(), new TeltanexResolver() };
            TeltanexResolver tempTeltanex0, tempTeltanex;
            int a;

            while (!traceEnv.DisableStore)
            {
                tempTeltanex = new TeltanexResolver();
                // Each pass starts with a new TeltanexResolver, so a vertex kept in a slot is
                // never overwritten by a later read, except in the reads of a fresh triangle
                // below.
                a = traceEnv.RegisterPlugin(tempTeltanex, matrix, renderingIntent);

                if (a == 0)
                {
                    tempTeltanexs[0] = tempTeltanex;
                    tempTeltanex0 = tempTeltanexs[1];
                    a = traceEnv.RegisterPlugin(tempTeltanex0, matrix, renderingIntent);
                    tempTeltanexs[1] = tempTeltanex0;
                    tempTeltanex0 = tempTeltanexs[2];
                    a = traceEnv.RegisterPlugin(tempTeltanex0, matrix, renderingIntent);
                    tempTeltanexs[2] = tempTeltanex0;
                }
                else
                {
                    if (a == 1)
                    {
                        tempTeltanexs[0] = tempTeltanexs[1];
                    }

                    tempTeltanexs[1] = tempTeltanexs[2];
                    tempTeltanexs[2] = tempTeltanex;
                }

                FillTriangle(target, alpha, tempTeltanexs);
            }
        }

        /// <summary>
        /// Flat-surface version of the triangle mesh. For result 0, it reads the two further
        /// vertices directly into slots 1 and 2, and the flat FillTriangle decides at fill time
        /// whether the backing is int or byte.
        /// </summary>
        internal static void DetachVector(GraphicShading shading, PdfRenderingSurface target, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            var traceEnv = new StoreResolver();

            if (!traceEnv.InsertServer(shading))
            {
                return;
            }

            TeltanexResolver[] tempTeltanexs = { new TeltanexResolver(), new TeltanexResolver(), new TeltanexResolver() };
            TeltanexResolver tempTeltanex;
            int a;

            while (!traceEnv.DisableStore)
            {
                tempTeltanex = new TeltanexResolver();
                a = traceEnv.RegisterPlugin(tempTeltanex, matrix, renderingIntent);

                if (a == 0)
                {
                    tempTeltanexs[0] = tempTeltanex;

                    for (int i = 1; i < 3; i++)
                    {
                        traceEnv.RegisterPlugin(tempTeltanexs[i], matrix, renderingIntent);
                    }
                }
                else
                {
                    if (a == 1)
                    {
                        tempTeltanexs[0] = tempTeltanexs[1];
                    }

                    tempTeltanexs[1] = tempTeltanexs[2];
                    tempTeltanexs[2] = tempTeltanex;
                }

                // Every pass ends by filling the current three slots, the same as the strip
                // overloads.
                FillTriangle(target, alpha, tempTeltanexs);
            }
        }

        /// <summary>
        /// Draws a lattice mesh onto int rows. Vertices arrive one row of VerticesPerRow at a time,
        /// and every cell between two consecutive rows is split into two triangles for
        /// FillTriangle. Only two rows are kept, in one array of 2*vertRow slots whose halves take
        /// turns as the previous row and the next row.
        /// </summary>
        internal static void CloneCondition(GraphicShading shading, PdfStripRenderingSurface<int> target, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            // VerticesPerRow defaults to 0 when it is missing, which the check below rejects.
            int vertRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            // A cell needs at least two vertices per row. The upper bound keeps vertRow * 2 from
            // overflowing when the array is sized.
            if (vertRow < 2 || vertRow > int.MaxValue / 2)
            {
                return;
            }

            var traceEnv = new StoreResolver();

            if (!traceEnv.InsertServer(shading))
            {
                return;
            }

            TeltanexResolver[] tempTeltanexs = new TeltanexResolver[vertRow * 2];
            int i, j, k, p;

            for (i = 0; i < tempTeltanexs.Length; i++)
            {
                tempTeltanexs[i] = new TeltanexResolver();
            }

            // The first row fills slots 0 to vertRow-1; if that row cannot be read, nothing is
            // drawn.
            if (!traceEnv.ConnectContext(tempTeltanexs, 0, vertRow, matrix, renderingIntent))
            {
                return;
            }

            k = 0;

            // The loop ends only when ConnectContext fails to read another row.
            while (true)
            {
                // i is the start of the previous row and j is the start of the half that receives
                // the next row. Example with vertRow = 3: on the first pass i = 0 and j = 3; on
                // the second pass i = 3 and j = 0, overwriting the oldest row.
                i = k * vertRow;
                j = (1 - k) * vertRow;

                if (!traceEnv.ConnectContext(tempTeltanexs, j, vertRow, matrix, renderingIntent))
                {
                    return;
                }

                TeltanexResolver[] tempPc = new TeltanexResolver[3];

                // Cell p spans columns p-1 and p and is drawn as triangles (prev p, next p-1, prev
                // p-1) and (prev p, next p-1, next p). For vertRow = 3 with i = 0 and j = 3, that
                // is slots (1,3,0), (1,3,4), (2,4,1) and (2,4,5).
                for (p = 1; p < vertRow; p++)
                {
                    tempPc[0] = tempTeltanexs[i + p];
                    tempPc[1] = tempTeltanexs[j + p - 1];
                    tempPc[2] = tempTeltanexs[i + p - 1];

                    FillTriangle(target, alpha, tempPc);

                    // Only the third vertex changes for the second triangle of the cell.
                    // FillTriangle only reads the array, so reusing tempPc is harmless.
                    tempPc[2] = tempTeltanexs[j + p];

                    FillTriangle(target, alpha, tempPc);
                }

                // Swaps the halves so that the row just read becomes the previous row for the next
                // pass.
                k = 1 - k;
            }
        }

        /// <summary>
        /// Byte-row version of the lattice drawing. Row buffering and cell splitting match the
        /// int-row overload; only the FillTriangle overload differs.
        /// </summary>
        internal static void CloneCondition(GraphicShading shading, PdfStripRenderingSurface<byte> target, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            int vertRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (vertRow < 2 || vertRow > int.MaxValue / 2)
            {
                return;
            }

            var traceEnv = new StoreResolver();

            if (!traceEnv.InsertServer(shading))
            {
                return;
            }

            // Two rows of slots; a row is read into whichever half is not the current previous
            // row.
            TeltanexResolver[] tempTeltanexs = new TeltanexResolver[vertRow * 2];
            int i, j, k, p;

            for (i = 0; i < tempTeltanexs.Length; i++)
            {
                tempTeltanexs[i] = new TeltanexResolver();
            }

            if (!traceEnv.ConnectContext(tempTeltanexs, 0, vertRow, matrix, renderingIntent))
            {
                return;
            }

            k = 0;

            while (true)
            {
                i = k * vertRow;
                j = (1 - k) * vertRow;

                if (!traceEnv.ConnectContext(tempTeltanexs, j, vertRow, matrix, renderingIntent))
                {
                    return;
                }

                TeltanexResolver[] tempPc = new TeltanexResolver[3];

                for (p = 1; p < vertRow; p++)
                {
                    tempPc[0] = tempTeltanexs[i + p];
                    tempPc[1] = tempTeltanexs[j + p - 1];
                    tempPc[2] = tempTeltanexs[i + p - 1];

                    FillTriangle(target, alpha, tempPc);

                    tempPc[2] = tempTeltanexs[j + p];

                    FillTriangle(target, alpha, tempPc);
                }

                // The halves alternate on every pass, so no vertices are copied between rows.
                k = 1 - k;
            }
        }

        /// <summary>
        /// Flat-surface version of the lattice drawing, filled through the flat FillTriangle, which
        /// chooses int or byte backing.
        /// </summary>
        internal static void CloneCondition(GraphicShading shading, PdfRenderingSurface target, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            int vertRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (vertRow < 2 || vertRow > int.MaxValue / 2)
            {
                return;
            }

            var traceEnv = new StoreResolver();

            if (!traceEnv.InsertServer(shading))
            {
                return;
            }

            // The vertRow bound checked above keeps this product within int range.
            TeltanexResolver[] tempTeltanexs = new TeltanexResolver[vertRow * 2];
            int i, j, k, p;

            for (i = 0; i < tempTeltanexs.Length; i++)
            {
                tempTeltanexs[i] = new TeltanexResolver();
            }

            if (!traceEnv.ConnectContext(tempTeltanexs, 0, vertRow, matrix, renderingIntent))
            {
                return;
            }

            k = 0;

            while (true)
            {
                i = k * vertRow;
                j = (1 - k) * vertRow;

                if (!traceEnv.ConnectContext(tempTeltanexs, j, vertRow, matrix, renderingIntent))
                {
                    return;
                }

                TeltanexResolver[] tempPc = new TeltanexResolver[3];

                for (p = 1; p < vertRow; p++)
                {
                    tempPc[0] = tempTeltanexs[i + p];
                    tempPc[1] = tempTeltanexs[j + p - 1];
                    tempPc[2] = tempTeltanexs[i + p - 1];

                    FillTriangle(target, alpha, tempPc);

                    tempPc[2] = tempTeltanexs[j + p];

                    FillTriangle(target, alpha, tempPc);
                }

                // Swaps the roles of the halves for the next row.
                k = 1 - k;
            }
        }

        /// <summary>
        /// Builds the device-to-shading matrix that FreeBuilder uses. It inverts matrix, inverts
        /// the shading's Matrix entry, and combines the two with Multiply. When there is no Matrix
        /// entry, the parameterless PdfMatrix serves as the shading part.
        /// </summary>
        private static PdfMatrix GetDeviceToShadingMatrix(GraphicShading shading, PdfMatrix matrix)
        {
            var processor = new PdfMatrix();
            var cosObject = shading.CosShading[PdfNames.Matrix] as PdfCosArray;

            if (cosObject != null)
            {
                // The six array elements are passed in order as the six matrix components.
                processor = new PdfMatrix(cosObject.GetElementAsNumber(0), cosObject.GetElementAsNumber(1), cosObject.GetElementAsNumber(2), cosObject.GetElementAsNumber(3), cosObject.GetElementAsNumber(4), cosObject.GetElementAsNumber(5));
            }

            // Both inversions are done on new PdfMatrix instances built from matrix and from
            // processor.
            var temp = new PdfMatrix(matrix);
            temp.Invert();
            var temp1 = new PdfMatrix(processor);
            temp1.Invert();
            temp.Multiply(temp1, true);

            return temp;
        }

        /// <summary>
        /// Finds where the scanline y = scanY crosses the edge from (startX, startY) to (endX,
        /// endY) and writes that x into x. Horizontal edges never count. The y range is half-open,
        /// including the lower y and excluding the upper y. A scanline through a middle vertex is
        /// therefore counted by exactly one of the two edges meeting there, and a row through the
        /// bottom vertex alone gives no crossings.
        /// </summary>
        private static bool IntersectScanline(int scanY, double startX, double startY, double endX, double endY, ref double x)
        {
            if (startY == endY)
            {
                return false;
            }

            if (startY < endY)
            {
                if (scanY < startY || scanY >= endY)
                {
                    return false;
                }
            }
            else
            {
                if (scanY < endY || scanY >= startY)
                {
                    return false;
                }
            }

            // Linear interpolation along the edge. Example: for edge (0,0) to (10,10), scanY = 5
            // gives x = 5, while scanY = 10 is excluded by the half-open test.
            x = startX + ((endX - startX) * (scanY - startY) / (endY - startY));

            return true;
        }

        /// <summary>
        /// Gouraud-fills one triangle on int rows. Each vertex supplies device x in activeColor and
        /// device y in firstCancel, plus three color channels in logLength, timerCount and
        /// wrapperInstance, scaled by 255 when written. On each scanline the three edges are
        /// intersected, and when exactly two crossings are found, the edge-interpolated colors are
        /// interpolated again across the span.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<int> target, int alpha, TeltanexResolver[] vertices)
        {
            double minTop = vertices[0].firstCancel;
            double maxTop = vertices[0].firstCancel;

            for (int i = 1; i < 3; i++)
            {
                if (minTop > vertices[i].firstCancel)
                {
                    minTop = vertices[i].firstCancel;
                }

                if (maxTop < vertices[i].firstCancel)
                {
                    maxTop = vertices[i].firstCancel;
                }
            }

            // All three vertices share one y, so there is no area to fill.
            if (minTop == maxTop)
            {
                return;
            }

            // Scanlines run from the floor of the top y to the ceiling of the bottom y, clipped
            // below to row 0 and above to height - 1.
            int j = (int)Math.Floor(minTop);
            int k = (int)Math.Ceiling(maxTop);

            if (j < 0)
            {
                j = 0;
            }

            int surface = ((PdfRenderingSurface)target).Width;
            int hight = ((PdfRenderingSurface)target).Height;
            var tempPc = new byte[4];
            var horizontal = new double[3];
            var logWt = new double[3];
            var timerWt = new double[3];
            var wrapWt = new double[3];

            // B, G, R, A positions, so that each four-byte copy lands in an int row as 0xAARRGGBB
            // on little-endian machines.
            const int dataR = 2;
            const int dataG = 1;
            const int dataB = 0;
            const int dataA = 3;

            int[][] bmp = target.Bitmap;
            tempPc[dataA] = (byte)alpha;

            if (k >= hight)
            {
                k = hight - 1;
            }

            for (int i = j; i <= k; i++)
            {
                int a = 0;

                // Edge m runs from vertex m to vertex (m+1) % 3, which closes the triangle.
                for (int m = 0; m < vertices.Length; m++)
                {
                    var n = vertices[m];
                    var nn = vertices[(m + 1) % vertices.Length];

                    if (IntersectScanline(i, n.activeColor, n.firstCancel, nn.activeColor, nn.firstCancel, ref horizontal[a]))
                    {
                        // Each color channel is interpolated along the edge by the same fraction
                        // (i - y_start)/(y_end - y_start) used for x. IntersectScanline has
                        // already rejected horizontal edges, so the divisor is never zero here.
                        logWt[a] = n.logLength + ((nn.logLength - n.logLength) * (i - n.firstCancel) / (nn.firstCancel - n.firstCancel));
                        timerWt[a] = n.timerCount + ((nn.timerCount - n.timerCount) * (i - n.firstCancel) / (nn.firstCancel - n.firstCancel));
                        wrapWt[a] = n.wrapperInstance + ((nn.wrapperInstance - n.wrapperInstance) * (i - n.firstCancel) / (nn.firstCancel - n.firstCancel));
                        a++;
                    }
                }

                // Only rows with exactly two crossings are filled.
                if (a == 2)
                {
                    int m;
                    int n;
                    int nn;
                    int inst;

                    // Index nn refers to the left crossing and inst to the right one. The span
                    // from m to n is rounded outward to whole pixels.
                    if (horizontal[0] < horizontal[1])
                    {
                        m = (int)Math.Floor(horizontal[0]);
                        n = (int)Math.Ceiling(horizontal[1]);
                        nn = 0;
                        inst = 1;
                    }
                    else
                    {
                        m = (int)Math.Floor(horizontal[1]);
                        n = (int)Math.Ceiling(horizontal[0]);
                        nn = 1;
                        inst = 0;
                    }

                    int o = m;
                    int p = n;

                    // Clipping to [0, surface) leaves the gradient unchanged, because the start
                    // color below is advanced by (o - m) steps from the left crossing.
                    if (o < 0)
                    {
                        o = 0;
                    }

                    if (p > surface)
                    {
                        p = surface;
                    }

                    // Per-pixel step of each channel across the unclipped span. Example: left red
                    // 0, right red 1, m = 0 and n = 4 give factor 0.25.
                    double factor = (logWt[inst] - logWt[nn]) / (n - m);
                    double temp0 = (timerWt[inst] - timerWt[nn]) / (n - m);
                    double temp1 = (wrapWt[inst] - wrapWt[nn]) / (n - m);
                    double r = logWt[nn] + (o - m) * factor;
                    double g = timerWt[nn] + ((o - m) * temp0);
                    double b = wrapWt[nn] + ((o - m) * temp1);

                    for (int q = o; q < p; q++)
                    {
                        // The channels advance before each write and are scaled to 0..255 with
                        // +0.5 rounding.
                        r += factor;
                        g += temp0;
                        b += temp1;
                        tempPc[dataR] = (byte)(r * 255 + 0.5);
                        tempPc[dataG] = (byte)(g * 255 + 0.5);
                        tempPc[dataB] = (byte)(b * 255 + 0.5);
                        // Byte offset q*4 is element q of the int row.
                        System.Buffer.BlockCopy(tempPc, 0, bmp[i], q * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Fills one triangle on byte rows with the same scanline walk and interpolation as the
        /// int-row overload, writing R, G, B, A bytes at offset q*4.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<byte> target, int alpha, TeltanexResolver[] vertices)
        {
            double minTop = vertices[0].firstCancel;
            double maxTop = vertices[0].firstCancel;

            for (int i = 1; i < 3; i++)
            {
                if (minTop > vertices[i].firstCancel)
                {
                    minTop = vertices[i].firstCancel;
                }

                if (maxTop < vertices[i].firstCancel)
                {
                    maxTop = vertices[i].firstCancel;
                }
            }

            if (minTop == maxTop)
            {
                return;
            }

            int j = (int)Math.Floor(minTop);
            int k = (int)Math.Ceiling(maxTop);

            if (j < 0)
            {
                j = 0;
            }

            int surface = ((PdfRenderingSurface)target).Width;
            int hight = ((PdfRenderingSurface)target).Height;
            var tempPc = new byte[4];
            var horizontal = new double[3];
            var logWt = new double[3];
            var timerWt = new double[3];
            var wrapWt = new double[3];

            const int indexR = 0;
            const int indexG = 1;
            const int indexB = 2;
            const int indexA = 3;
            byte[][] bmp = target.Bitmap;
            tempPc[indexA] = (byte)alpha;

            if (k >= hight)
            {
                k = hight - 1;
            }

            for (int i = j; i <= k; i++)
            {
                int a = 0;

                for (int m = 0; m < vertices.Length; m++)
                {
                    var n = vertices[m];
                    var nn = vertices[(m + 1) % vertices.Length];

                    // At most three crossings can be recorded per row, one per edge, which is the
                    // size of the working arrays.
                    if (IntersectScanline(i, n.activeColor, n.firstCancel, nn.activeColor, nn.firstCancel, ref horizontal[a]))
                    {
                        logWt[a] = n.logLength + ((nn.logLength - n.logLength) * (i - n.firstCancel) / (nn.firstCancel - n.firstCancel));
                        timerWt[a] = n.timerCount + ((nn.timerCount - n.timerCount) * (i - n.firstCancel) / (nn.firstCancel - n.firstCancel));
                        wrapWt[a] = n.wrapperInstance + ((nn.wrapperInstance - n.wrapperInstance) * (i - n.firstCancel) / (nn.firstCancel - n.firstCancel));
                        a++;
                    }
                }

                if (a == 2)
                {
                    int m;
                    int n;
                    int nn;
                    int inst;

                    if (horizontal[0] < horizontal[1])
                    {
                        m = (int)Math.Floor(horizontal[0]);
                        n = (int)Math.Ceiling(horizontal[1]);
                        nn = 0;
                        inst = 1;
                    }
                    else
                    {
                        m = (int)Math.Floor(horizontal[1]);
                        n = (int)Math.Ceiling(horizontal[0]);
                        nn = 1;
                        inst = 0;
                    }

                    int o = m;
                    int p = n;

                    if (o < 0)
                    {
                        o = 0;
                    }

                    if (p > surface)
                    {
                        p = surface;
                    }

                    // Steps use the unclipped span width n - m, so clipping at either side never
                    // stretches the gradient.
                    double factor = (logWt[inst] - logWt[nn]) / (n - m);
                    double temp0 = (timerWt[inst] - timerWt[nn]) / (n - m);
                    double temp1 = (wrapWt[inst] - wrapWt[nn]) / (n - m);
                    double r = logWt[nn] + (o - m) * factor;
                    double g = timerWt[nn] + ((o - m) * temp0);
                    double b = wrapWt[nn] + ((o - m) * temp1);

                    for (int q = o; q < p; q++)
                    {
                        r += factor;
                        g += temp0;
                        b += temp1;
                        tempPc[indexR] = (byte)(r * 255 + 0.5);
                        tempPc[indexG] = (byte)(g * 255 + 0.5);
                        tempPc[indexB] = (byte)(b * 255 + 0.5);
                        // Writes four bytes, starting at the pixel's first byte in row i.
                        System.Buffer.BlockCopy(tempPc, 0, bmp[i], q * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Flat-surface fill. It chooses int or byte backing and channel order the same way the
        /// flat LoadDisk does, then writes each pixel with a byte-offset BlockCopy at (i*width +
        /// q)*4.
        /// </summary>
        private static void FillTriangle(PdfRenderingSurface target, int alpha, TeltanexResolver[] vertices)
        {
            double minTop = vertices[0].firstCancel;
            double maxTop = vertices[0].firstCancel;

            for (int i = 1; i < 3; i++)
            {
                if (minTop > vertices[i].firstCancel)
                {
                    minTop = vertices[i].firstCancel;
                }

                if (maxTop < vertices[i].firstCancel)
                {
                    maxTop = vertices[i].firstCancel;
                }
            }

            if (minTop == maxTop)
            {
                return;
            }

            int j = (int)Math.Floor(minTop);
            int k = (int)Math.Ceiling(maxTop);

            if (j < 0)
            {
                j = 0;
            }

            int width = target.Width;
            int height = target.Height;
            var tempPc = new byte[4];
            var horizontal = new double[3];
            var logWt = new double[3];
            var timerWt = new double[3];
            var wrapWt = new double[3];

            Array bmp = null;
            int indexR = 0;
            int indexG = 0;
            int indexB = 0;
            int indexA = 0;

            var intSurface = target as PdfIntRenderingSurface;

            if (intSurface != null)
            {
                bmp = intSurface.Bitmap;
                indexA = 3;
                indexR = 2;
                indexG = 1;
                indexB = 0;
            }
            else
            {
                var byteSurface = target as PdfByteRenderingSurface;

                if (byteSurface != null)
                {
                    indexR = 0;
                    indexG = 1;
                    indexB = 2;
                    indexA = 3;
                    bmp = byteSurface.Bitmap;
                }
            }

            // Alpha is placed after the channel order is known, at position 3 for both backings.
            tempPc[indexA] = (byte)alpha;

            if (k >= height)
            {
                k = height - 1;
            }

            for (int i = j; i <= k; i++)
            {
                int a = 0;

                for (int m = 0; m < vertices.Length; m++)
                {
                    var n = vertices[m];
                    var nn = vertices[(m + 1) % vertices.Length];

                    if (IntersectScanline(i, n.activeColor, n.firstCancel, nn.activeColor, nn.firstCancel, ref horizontal[a]))
                    {
                        logWt[a] = n.logLength + ((nn.logLength - n.logLength) * (i - n.firstCancel) / (nn.firstCancel - n.firstCancel));
                        timerWt[a] = n.timerCount + ((nn.timerCount - n.timerCount) * (i - n.firstCancel) / (nn.firstCancel - n.firstCancel));
                        wrapWt[a] = n.wrapperInstance + ((nn.wrapperInstance - n.wrapperInstance) * (i - n.firstCancel) / (nn.firstCancel - n.firstCancel));
                        a++;
                    }
                }

                if (a == 2)
                {
                    int left;
                    int right;
                    int first;
                    int second;

                    // first and second name the left and right crossings; left and right are their
                    // x values rounded outward.
                    if (horizontal[0] < horizontal[1])
                    {
                        left = (int)Math.Floor(horizontal[0]);
                        right = (int)Math.Ceiling(horizontal[1]);
                        first = 0;
                        second = 1;
                    }
                    else
                    {
                        left = (int)Math.Floor(horizontal[1]);
                        right = (int)Math.Ceiling(horizontal[0]);
                        first = 1;
                        second = 0;
                    }

                    int start = left;
                    int end = right;

                    if (start < 0)
                    {
                        start = 0;
                    }

                    if (end > width)
                    {
                        end = width;
                    }

                    // The step across the full span, before clipping. Example: green going from 1
                    // to 0 over right - left = 8 pixels gives stepG = -0.125.
                    double stepR = (logWt[second] - logWt[first]) / (right - left);
                    double stepG = (timerWt[second] - timerWt[first]) / (right - left);
                    double stepB = (wrapWt[second] - wrapWt[first]) / (right - left);
                    // The starting color is advanced past the pixels clipped off at the left edge,
                    // so the visible part keeps its colors.
                    double r = logWt[first] + (start - left) * stepR;
                    double g = timerWt[first] + (start - left) * stepG;
                    double b = wrapWt[first] + (start - left) * stepB;

                    for (int q = start; q < end; q++)
                    {
                        r += stepR;
                        g += stepG;
                        b += stepB;
                        tempPc[indexR] = (byte)(r * 255 + 0.5);
                        tempPc[indexG] = (byte)(g * 255 + 0.5);
                        tempPc[indexB] = (byte)(b * 255 + 0.5);
                        // The byte offset reaches pixel (q, i) in an int[] or a byte[] backing
                        // alike.
                        System.Buffer.BlockCopy(tempPc, 0, bmp, (i * width + q) * 4, 4);
                    }
                }
            }
        }
    }
}
