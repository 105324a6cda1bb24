using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Every member is static and every working buffer is a local, so calls for different surfaces
    /// share no state and need no set-up call first.
    /// </summary>
    internal class PartitionSerializer
    {
        internal const int namesAvailable = 256;
        /// <summary>
        /// Builds the matrix that takes a device pixel to a point in the shading's own coordinate
        /// space, where Domain is expressed: it inverts the device transform, inverts the shading's
        /// Matrix, and combines the two with Multiply. The three UpdateXmlFile overloads are its
        /// only callers.
        /// </summary>
        private static PdfMatrix GetShadingInverseMatrix(GraphicShading shading, PdfMatrix transform)
        {
            PdfMatrix shadingMatrix = new PdfMatrix();
            // When the Matrix entry is absent or is not an array, the default-constructed matrix
            // is kept and only the inverted device transform has an effect.
            PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (matrixArray != null)
            {
                // The six array elements are taken in order as the matrix's six constructor
                // arguments; an array shorter than six is not checked here.
                shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
            }
            // Inverting the device transform brings a pixel back to user space; the inverted
            // shading matrix then carries it on into shading space.
            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();
            PdfMatrix shadingInverse = new PdfMatrix(shadingMatrix);
            shadingInverse.Invert();
            inverse.Multiply(shadingInverse, true);
            return inverse;
        }
        /// <summary>
        /// Finds where the horizontal line at the given scanline crosses the edge from (startX,
        /// startY) to (endX, endY), writing the crossing into intersectionX and returning true;
        /// intersectionX is left unchanged when it returns false. Both end rows count as hits, so a
        /// scanline through a vertex is reported for each of the two edges meeting there.
        /// </summary>
        private static bool IntersectScanline(int scanline, double startX, double startY, double endX, double endY, ref double intersectionX)
        {
            // A horizontal edge never counts as a crossing. Because of this the interpolation
            // below and the color interpolation in FillTriangle never divide by a zero height.
            if (startY == endY)
            {
                return false;
            }
            // The endpoints may come in either vertical order, so the range test is written once
            // for a rising edge and once for a falling one.
            if (startY < endY)
            {
                if (scanline < startY || scanline > endY)
                {
                    return false;
                }
            }
            else if (scanline < endY || scanline > startY)
            {
                return false;
            }
            // Linear interpolation along the edge. For the edge (0,0) to (10,20) at scanline 5: 0
            // + 10 * (5 - 0) / 20 = 2.5.
            intersectionX = startX + (endX - startX) * (scanline - startY) / (endY - startY);
            return true;
        }
        /// <summary>
        /// Paints a function shading onto a strip surface with int rows. Every pixel is mapped into
        /// shading space; pixels that land inside the Domain rectangle are colored by evaluating
        /// the shading's function at that point and converting the result to RGB, and all other
        /// pixels are left as they were.
        /// </summary>
        internal static void UpdateXmlFile(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int renderingIntent)
        {
            PdfMatrix inverse = GetShadingInverseMatrix(shading, transform);
            if (inverse == null)
            {
                return;
            }
            // Domain holds xmin, xmax, ymin, ymax; when it is missing the unit square [0 1 0 1] is
            // used. A Domain with fewer than four numbers draws nothing.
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
            // The input and rgb buffers are allocated once and reused for every pixel, so no
            // memory is allocated per pixel except the color array CalculateColor returns.
            double[] input = new double[2];
            byte[] rgb = new byte[4];
            rgb[3] = (byte)alpha;
            int[][] bitmap = surface.Bitmap;
            // The loop covers the whole surface; nothing restricts it to the shading's bounding
            // box, so the cost is one matrix transform per pixel.
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double pointX = x;
                    double pointY = y;
                    // The pixel's integer corner, not its center, is what gets mapped into shading
                    // space.
                    inverse.TransformPoint(ref pointX, ref pointY);
                    // The comparisons are negated, so points lying exactly on the Domain edges
                    // count as inside. Example: Domain [0 1 0 1] and a mapped point (1.0, 0.5) is
                    // painted, while (1.01, 0.5) is skipped.
                    if (!(pointX < minX) && !(pointX > maxX) && !(pointY < minY) && !(pointY > maxY))
                    {
                        input[0] = pointX;
                        input[1] = pointY;
                        // The function takes two inputs here, the mapped x and y, unlike the axial
                        // and radial methods that pass a single parameter t.
                        double[] color = shading.CalculateColor(input);
                        shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                        // Packs the pixel as ARGB in one int. Example: alpha 255 and rgb (255,
                        // 128, 0) give 0xFFFF8000; with alpha above 127 the int is negative, and
                        // the sign bit is just the top bit of alpha.
                        bitmap[y][x] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                    }
                }
            }
        }
        /// <summary>
        /// Same function-shading pass as the int-row overload, but each row of the strip is a byte
        /// array holding four bytes per pixel.
        /// </summary>
        internal static void UpdateXmlFile(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int renderingIntent)
        {
            PdfMatrix inverse = GetShadingInverseMatrix(shading, transform);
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
            byte[] rgb = new byte[4];
            // The fourth byte holds alpha for the whole pass, so each four-byte copy below writes
            // red, green, blue, alpha; the conversion in the loop fills only the color bytes in
            // front of it, as the three-byte buffers in the other methods show.
            rgb[3] = (byte)alpha;
            byte[][] bitmap = surface.Bitmap;
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double pointX = x;
                    double pointY = y;
                    inverse.TransformPoint(ref pointX, ref pointY);
                    if (!(pointX < minX) && !(pointX > maxX) && !(pointY < minY) && !(pointY > maxY))
                    {
                        input[0] = pointX;
                        input[1] = pointY;
                        double[] color = shading.CalculateColor(input);
                        shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                        // Pixel x starts at byte x * 4 of row y. Example: x = 10 writes bytes 40
                        // to 43.
                        System.Buffer.BlockCopy(rgb, 0, bitmap[y], x * 4, 4);
                    }
                }
            }
        }
        /// <summary>
        /// Paints an axial gradient onto a strip surface with int rows. The shading is sampled once
        /// into a 256-entry palette over its Domain; each pixel is then projected onto the line
        /// from (x0, y0) to (x1, y1) and takes the palette entry for its position along that line,
        /// with Extend deciding what happens before the start and past the end.
        /// </summary>
        internal static void OpenToolbar(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int renderingIntent)
        {
            // Coords must hold at least x0, y0, x1, y1; otherwise nothing is drawn.
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }
            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);
            // t0 and t1 default to 0 and 1 and are replaced only when Domain has at least two
            // numbers.
            double t0 = 0.0;
            double t1 = 1.0;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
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
            // Squared length of the axis, used to normalize the projection so that the start point
            // maps to 0 and the end point to 1.
            double lengthSquared = dx * dx + dy * dy;
            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();
            int[][] bitmap = surface.Bitmap;
            // With these offsets a palette entry reads blue, green, red, alpha, which on a
            // little-endian machine is the int 0xAARRGGBB that the int-row surfaces hold.
            int alphaIndex = 3;
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            double[] input = new double[1];
            // 256 entries of 4 bytes; entry i starts at byte 4 * i, so one pixel is one four-byte
            // block copy out of it.
            byte[] palette = new byte[1024];
            byte[] rgb = new byte[3];
            for (int i = 0; i < 256; i++)
            {
                // Entry i samples the shading at t0 + (t1 - t0) * i / 256. With Domain [0 1],
                // entry 128 samples 0.5 and entry 255 samples about 0.996.
                input[0] = (t1 - t0) * i / 256.0 + t0;
                double[] color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                palette[4 * i + alphaIndex] = (byte)alpha;
                palette[4 * i + redIndex] = rgb[0];
                palette[4 * i + greenIndex] = rgb[1];
                palette[4 * i + blueIndex] = rgb[2];
            }
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double pointX = x;
                    double pointY = y;
                    // The inverse of the device transform takes the pixel into shading space,
                    // where Coords are given; unlike the function shading, the shading's own
                    // Matrix is not applied here.
                    inverse.TransformPoint(ref pointX, ref pointY);
                    // Dot product of the pixel offset with the axis, divided by the squared length
                    // and scaled to 0..255. Example: axis (0,0) to (100,0) and point (50, 7): 50 *
                    // 100 / 10000 * 255 = 127.5, cast to 127. The cast truncates toward zero, so a
                    // point just before the start with a scaled value above -1 still gets index 0.
                    int index = (int)(((pointX - x0) * dx + (pointY - y0) * dy) / lengthSquared * 255.0);
                    // Before the start point the pixel is painted with entry 0 only when Extend[0]
                    // is set; otherwise it is skipped. Example: point (-10, 0) on the axis above
                    // gives -25.5, cast to -25.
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
                    // Buffer.BlockCopy counts in bytes even for an int array, so offset x * 4
                    // addresses pixel x and the four palette bytes fill exactly one int.
                    System.Buffer.BlockCopy(palette, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }
        /// <summary>
        /// Axial gradient for a strip surface with byte rows; the projection, palette and Extend
        /// handling match the int-row overload, only the byte order of the palette entries differs.
        /// </summary>
        internal static void OpenToolbar(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int renderingIntent)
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
            double lengthSquared = dx * dx + dy * dy;
            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();
            // Byte rows store red, green, blue, alpha in memory order, so each palette entry is
            // laid out in that order.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;
            double[] input = new double[1];
            byte[] palette = new byte[1024];
            byte[] rgb = new byte[3];
            for (int i = 0; i < 256; i++)
            {
                // Example with Domain [2 4]: entry 64 samples 2 + 2 * 64 / 256 = 2.5, and entry 0
                // samples 2.
                input[0] = (t1 - t0) * i / 256.0 + t0;
                double[] color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                palette[4 * i + alphaIndex] = (byte)alpha;
                palette[4 * i + redIndex] = rgb[0];
                palette[4 * i + greenIndex] = rgb[1];
                palette[4 * i + blueIndex] = rgb[2];
            }
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double pointX = x;
                    double pointY = y;
                    inverse.TransformPoint(ref pointX, ref pointY);
                    // Example for a diagonal axis (0,0) to (10,10), where lengthSquared is 200:
                    // point (10, 0) gives (10 * 10 + 0 * 10) / 200 * 255 = 127.5, cast to 127, the
                    // same as the midpoint (5, 5), since both lie on the same line perpendicular
                    // to the axis.
                    int index = (int)(((pointX - x0) * dx + (pointY - y0) * dy) / lengthSquared * 255.0);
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
                    // Copies one red, green, blue, alpha block from the palette to byte offset x *
                    // 4 of the row.
                    System.Buffer.BlockCopy(palette, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }
        /// <summary>
        /// Paints a radial gradient onto a strip surface with int rows. For each pixel it solves
        /// for the parameter t of the circle, interpolated between the start and end circles, that
        /// passes through the pixel, picks one root according to the circle layout and Extend, and
        /// copies the matching palette entry.
        /// </summary>
        internal static void ChangePlugin(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int renderingIntent)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Coords must hold x0, y0, r0, x1, y1, r1; a shorter array draws nothing.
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
            // A pixel p lies on the circle at t when |p - c0 - t * (c1 - c0)| = r0 + t * (r1 -
            // r0). Squaring gives A t^2 + B t + C = 0 with A = |c1 - c0|^2 - (r1 - r0)^2; A
            // depends only on the circles, so it is computed once here.
            double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();
            // Set when the end circle lies wholly inside the start circle, that is when the
            // distance between the centers is smaller than r0 - r1. Example: c0 (0,0) r0 100 and
            // c1 (10,0) r1 20 give distance 10, below 80, so the flag is set.
            bool endInsideStart = false;
            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    endInsideStart = true;
                }
            }
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;
            int[][] bitmap = surface.Bitmap;
            double[] input = new double[1];
            byte[] palette = new byte[1024];
            // The palette is filled once per call with colors sampled over Domain; the per-pixel
            // work below only chooses an entry.
            byte[] rgb = new byte[3];
            for (int i = 0; i < 256; i++)
            {
                input[0] = (t1 - t0) * i / 256.0 + t0;
                double[] color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                palette[4 * i + alphaIndex] = (byte)alpha;
                palette[4 * i + redIndex] = rgb[0];
                palette[4 * i + greenIndex] = rgb[1];
                palette[4 * i + blueIndex] = rgb[2];
            }
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double pointX = x;
                    double pointY = y;
                    inverse.TransformPoint(ref pointX, ref pointY);
                    // B and C are the per-pixel coefficients of the quadratic: B = -2 * ((p - c0)
                    // . (c1 - c0) + r0 * (r1 - r0)) and C = |p - c0|^2 - r0^2.
                    double quadraticB = -2.0 * ((pointX - x0) * (x1 - x0) + (pointY - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double quadraticC = (pointX - x0) * (pointX - x0) + (pointY - y0) * (pointY - y0) - r0 * r0;
                    double t;
                    // When A is exactly zero the equation is linear, so B t + C = 0 gives t
                    // directly and none of the root selection or negative-radius checks below
                    // apply.
                    if (quadraticA == 0.0)
                    {
                        t = -quadraticC / quadraticB;
                    }
                    else
                    {
                        double discriminant = quadraticB * quadraticB - 4.0 * quadraticA * quadraticC;
                        // A negative discriminant means no circle of the family passes through
                        // this pixel, so it is left unpainted.
                        if (discriminant < 0.0)
                        {
                            continue;
                        }
                        double root = Math.Sqrt(discriminant);
                        double lowerT;
                        double upperT;
                        // Dividing by 2A flips the order of the two roots when A is negative, so
                        // the roots are assigned so that lowerT is never above upperT.
                        if (quadraticA > 0.0)
                        {
                            lowerT = (-quadraticB - root) / (2.0 * quadraticA);
                            upperT = (-quadraticB + root) / (2.0 * quadraticA);
                        }
                        else
                        {
                            upperT = (-quadraticB - root) / (2.0 * quadraticA);
                            lowerT = (-quadraticB + root) / (2.0 * quadraticA);
                        }
                        // When the end circle is inside the start circle, the smaller root is
                        // taken if it is not negative or if Extend[0] is set, and the larger root
                        // otherwise.
                        if (endInsideStart)
                        {
                            if (lowerT >= 0.0 || shading.Extend[0])
                            {
                                t = lowerT;
                            }
                            else
                            {
                                t = upperT;
                            }
                        }
                        else if (upperT <= 1.0 || shading.Extend[1])
                        {
                            t = upperT;
                        }
                        else
                        {
                            t = lowerT;
                        }
                        // The chosen circle must have a radius of zero or more; a pixel reached
                        // only by a circle with negative radius is skipped.
                        if (r0 + t * (r1 - r0) < 0.0)
                        {
                            continue;
                        }
                    }
                    // t is scaled by 255 straight into a palette index; the Domain was already
                    // applied when the palette was built. Example: c0 = c1 = (0,0), r0 0, r1 100
                    // and pixel (50, 0) give A = -10000, B = 0, C = 2500, roots 0.5 and -0.5, t =
                    // 0.5, radius 50, index 127.
                    int index = (int)(t * 255.0);
                    // t below 0 uses entry 0 only with Extend[0], and t giving an index of 256 or
                    // more uses entry 255 only with Extend[1]; otherwise the pixel is skipped.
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
                    // One four-byte block copy writes the whole int pixel, in the blue, green,
                    // red, alpha order set above.
                    System.Buffer.BlockCopy(palette, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }
        /// <summary>
        /// Radial gradient for a strip surface with byte rows; the root solving and selection match
        /// the int-row overload, and only the byte layout of the palette differs.
        /// </summary>
        internal static void ChangePlugin(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int renderingIntent)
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
            // Example with c0 (0,0) r0 10 and c1 (100,0) r1 50: A = 10000 - 1600 = 8400, which is
            // positive, so in this case (-B - root) / (2A) is the smaller root.
            double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();
            // Example where the flag stays clear: c0 (0,0) r0 30 and c1 (50,0) r1 10 give distance
            // 50, which is not below 20.
            bool endInsideStart = false;
            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    endInsideStart = true;
                }
            }
            // Byte rows take red first, so each palette entry is red, green, blue, alpha.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;
            double[] input = new double[1];
            byte[] palette = new byte[1024];
            byte[] rgb = new byte[3];
            for (int i = 0; i < 256; i++)
            {
                input[0] = (t1 - t0) * i / 256.0 + t0;
                double[] color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                palette[4 * i + alphaIndex] = (byte)alpha;
                palette[4 * i + redIndex] = rgb[0];
                palette[4 * i + greenIndex] = rgb[1];
                palette[4 * i + blueIndex] = rgb[2];
            }
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double pointX = x;
                    double pointY = y;
                    inverse.TransformPoint(ref pointX, ref pointY);
                    double quadraticB = -2.0 * ((pointX - x0) * (x1 - x0) + (pointY - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double quadraticC = (pointX - x0) * (pointX - x0) + (pointY - y0) * (pointY - y0) - r0 * r0;
                    double t;
                    if (quadraticA == 0.0)
                    {
                        // Example of the linear case: c0 (0,0) r0 0 and c1 (10,0) r1 10 give A =
                        // 100 - 100 = 0; pixel (5, 5) gives B = -100 and C = 50, so t = 0.5, a
                        // circle of radius 5 centered at (5,0) passing through (5,5).
                        t = -quadraticC / quadraticB;
                    }
                    else
                    {
                        double discriminant = quadraticB * quadraticB - 4.0 * quadraticA * quadraticC;
                        if (discriminant < 0.0)
                        {
                            continue;
                        }
                        double root = Math.Sqrt(discriminant);
                        double lowerT;
                        double upperT;
                        if (quadraticA > 0.0)
                        {
                            lowerT = (-quadraticB - root) / (2.0 * quadraticA);
                            upperT = (-quadraticB + root) / (2.0 * quadraticA);
                        }
                        else
                        {
                            upperT = (-quadraticB - root) / (2.0 * quadraticA);
                            lowerT = (-quadraticB + root) / (2.0 * quadraticA);
                        }
                        if (endInsideStart)
                        {
                            if (lowerT >= 0.0 || shading.Extend[0])
                            {
                                t = lowerT;
                            }
                            else
                            {
                                t = upperT;
                            }
                        }
                        else if (upperT <= 1.0 || shading.Extend[1])
                        {
                            t = upperT;
                        }
                        else
                        {
                            t = lowerT;
                        }
                        if (r0 + t * (r1 - r0) < 0.0)
                        {
                            continue;
                        }
                    }
                    // t of 1 gives index 255, and t of 1.004 or more reaches 256 and then depends
                    // on Extend[1].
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
                    // Copies the chosen entry to byte offset x * 4 of row y.
                    System.Buffer.BlockCopy(palette, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }
        /// <summary>
        /// Paints a free-form triangle mesh onto a strip surface with int rows. An ActivatorOptions
        /// reader bound to the shading supplies vertices one at a time, each with an edge flag that
        /// says whether it starts a new triangle or extends the previous one, and every triangle
        /// formed is filled at once with FillTriangle.
        /// </summary>
        internal static void RegisterMethod(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int renderingIntent)
        {
            // When ResolveStore returns false for the shading, nothing is drawn.
            ActivatorOptions reader = new ActivatorOptions();
            if (!reader.ResolveStore(shading))
            {
                return;
            }
            // Holds the current triangle; its three slots are filled in place or re-pointed as
            // vertices arrive.
            PathContext[] triangle = new PathContext[]
			{
				new PathContext(),
				new PathContext(),
				new PathContext()
			};
            // Runs until reader.SortServer is true; each pass handles one vertex and fills exactly
            // one triangle.
            while (!reader.SortServer)
            {
                PathContext vertex = new PathContext();
                // AttachDevice fills the new PathContext as the next vertex, using transform and
                // renderingIntent, and returns the vertex's edge flag.
                int edgeFlag = reader.AttachDevice(vertex, transform, renderingIntent);
                // Flag 0 starts a fresh triangle: this vertex becomes the first corner and the
                // next two vertices are read in place into the other two slots. Writing into those
                // slots is harmless because the triangle that used them has already been filled.
                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        reader.AttachDevice(triangle[i], transform, renderingIntent);
                    }
                }
                else
                {
                    // Flag 1 builds the next triangle on the last two vertices (dropping the first
                    // corner); any other non-zero flag keeps the first corner and drops the
                    // second. Either way the newest vertex becomes the third corner. Example:
                    // after triangle A B C, flag 1 with D gives B C D and flag 2 gives A C D.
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
        /// Free-form mesh for a strip surface with byte rows; the vertex reading and triangle
        /// forming match the int-row overload and only the FillTriangle overload differs.
        /// </summary>
        internal static void RegisterMethod(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int renderingIntent)
        {
            ActivatorOptions reader = new ActivatorOptions();
            if (!reader.ResolveStore(shading))
            {
                return;
            }
            PathContext[] triangle = new PathContext[]
			{
				new PathContext(),
				new PathContext(),
				new PathContext()
			};
            while (!reader.SortServer)
            {
                PathContext vertex = new PathContext();
                // The flag decides whether the vertex starts a new triangle (0) or shares an edge
                // with the previous one.
                int edgeFlag = reader.AttachDevice(vertex, transform, renderingIntent);
                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        reader.AttachDevice(triangle[i], transform, renderingIntent);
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
                // FillTriangle receives the same three-slot array each time and keeps no reference
                // to it.
                FillTriangle(surface, alpha, triangle);
            }
        }
        /// <summary>
        /// Paints a lattice mesh onto a strip surface with int rows. VerticesPerRow fixes the row
        /// width; vertex rows are read in turn into a two-row buffer, and every pair of neighboring
        /// rows is split into two triangles per cell, each filled with FillTriangle.
        /// </summary>
        internal static void Delete(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int renderingIntent)
        {
            // VerticesPerRow defaults to 0 and any value below 2 draws nothing, since a row needs
            // two vertices to form a cell.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (verticesPerRow < 2)
            {
                return;
            }
            ActivatorOptions reader = new ActivatorOptions();
            if (!reader.ResolveStore(shading))
            {
                return;
            }
            // Space for two rows only: the row read last and the row being read now. Example:
            // VerticesPerRow 3 gives six slots, row A at 0 to 2 and row B at 3 to 5.
            PathContext[] rows = new PathContext[verticesPerRow * 2];
            for (int i = 0; i < rows.Length; i++)
            {
                rows[i] = new PathContext();
            }
            // When not even one row can be read, the method returns without drawing.
            if (!reader.ExitSolution(rows, 0, verticesPerRow, transform, renderingIntent))
            {
                return;
            }
            int currentRow = 0;
            int previousStart;
            int nextStart;
            while (true)
            {
                // The two halves swap roles after each row. With VerticesPerRow 3: the first pass
                // reads into 3 to 5 and draws against 0 to 2, the second pass reads into 0 to 2
                // and draws against 3 to 5.
                previousStart = currentRow * verticesPerRow;
                nextStart = (1 - currentRow) * verticesPerRow;
                // The loop ends when ExitSolution cannot supply another full row; only rows read
                // before that are drawn.
                if (!reader.ExitSolution(rows, nextStart, verticesPerRow, transform, renderingIntent))
                {
                    break;
                }
                PathContext[] triangle = new PathContext[3];
                // Cell j has corners previous row j - 1 and j and next row j - 1 and j; it is cut
                // along the diagonal from previous j to next j - 1 into two triangles.
                for (int j = 1; j < verticesPerRow; j++)
                {
                    triangle[0] = rows[previousStart + j];
                    triangle[1] = rows[nextStart + j - 1];
                    triangle[2] = rows[previousStart + j - 1];
                    FillTriangle(surface, alpha, triangle);
                    // Only the third corner changes, so the second triangle shares the diagonal
                    // with the first.
                    triangle[2] = rows[nextStart + j];
                    FillTriangle(surface, alpha, triangle);
                }
                // The row just read becomes the previous row, and the next read overwrites the
                // older half.
                currentRow = 1 - currentRow;
            }
        }
        /// <summary>
        /// Lattice mesh for a strip surface with byte rows; the row buffering and cell splitting
        /// match the int-row overload.
        /// </summary>
        internal static void Delete(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int renderingIntent)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (verticesPerRow < 2)
            {
                return;
            }
            ActivatorOptions reader = new ActivatorOptions();
            if (!reader.ResolveStore(shading))
            {
                return;
            }
            // Each slot is allocated once and later rows are written into the same objects, so the
            // number of allocations depends on VerticesPerRow and not on the number of rows.
            PathContext[] rows = new PathContext[verticesPerRow * 2];
            for (int i = 0; i < rows.Length; i++)
            {
                rows[i] = new PathContext();
            }
            if (!reader.ExitSolution(rows, 0, verticesPerRow, transform, renderingIntent))
            {
                return;
            }
            int currentRow = 0;
            int previousStart;
            int nextStart;
            while (true)
            {
                previousStart = currentRow * verticesPerRow;
                nextStart = (1 - currentRow) * verticesPerRow;
                if (!reader.ExitSolution(rows, nextStart, verticesPerRow, transform, renderingIntent))
                {
                    break;
                }
                PathContext[] triangle = new PathContext[3];
                // A row of n vertices gives n - 1 cells and 2 * (n - 1) triangles; with 3 vertices
                // per row, 4 triangles per pair of rows.
                for (int j = 1; j < verticesPerRow; j++)
                {
                    triangle[0] = rows[previousStart + j];
                    triangle[1] = rows[nextStart + j - 1];
                    triangle[2] = rows[previousStart + j - 1];
                    FillTriangle(surface, alpha, triangle);
                    triangle[2] = rows[nextStart + j];
                    FillTriangle(surface, alpha, triangle);
                }
                currentRow = 1 - currentRow;
            }
        }
        /// <summary>
        /// Fills one triangle on a strip surface with int rows, interpolating color across it. In
        /// PathContext the code uses captionCache as y, namesAvailable as x, and namesID, outputMap
        /// and activeKeywords as red, green and blue on a 0 to 1 scale. Each scanline is
        /// intersected with all three edges, the colors at the crossings are interpolated along the
        /// edges, and the span between the two crossings is filled with colors interpolated between
        /// them.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, PathContext[] vertices)
        {
            // Finds the triangle's vertical extent from the three y values.
            double minY = vertices[0].captionCache;
            double maxY = vertices[0].captionCache;
            for (int i = 1; i < 3; i++)
            {
                if (minY > vertices[i].captionCache)
                {
                    minY = vertices[i].captionCache;
                }
                if (maxY < vertices[i].captionCache)
                {
                    maxY = vertices[i].captionCache;
                }
            }
            // A triangle whose three vertices share one y covers no scanline, so it is skipped.
            if (minY == maxY)
            {
                return;
            }
            // The row range is widened outward to whole rows and clipped to 0 at the top; the
            // bottom is clipped further down, once the surface height is known.
            int startY = (int)Math.Floor(minY);
            int endY = (int)Math.Ceiling(maxY);
            if (startY < 0)
            {
                startY = 0;
            }
            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];
            // Three slots because the loop below writes one entry per edge that hits the row; a
            // row through a vertex can produce three hits.
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;
            int[][] bitmap = surface.Bitmap;
            pixel[alphaIndex] = (byte)alpha;
            // Rows past the last surface row are not visited. Example: maxY 130.2 on a 100-row
            // strip gives endY 131, cut to 99.
            if (endY >= height)
            {
                endY = height - 1;
            }
            for (int y = startY; y <= endY; y++)
            {
                // count is also the slot that the next crossing is written into.
                int count = 0;
                for (int k = 0; k < 3; k++)
                {
                    PathContext start = vertices[k];
                    PathContext end = vertices[(k + 1) % 3];
                    if (IntersectScanline(y, start.namesAvailable, start.captionCache, end.namesAvailable, end.captionCache, ref edgeX[count]))
                    {
                        // Each color component is interpolated along the edge at the same fraction
                        // as x. Example: an edge from y 0 red 0 to y 10 red 1 gives red 0.3 at row
                        // 3; the division is safe because IntersectScanline rejects horizontal
                        // edges.
                        edgeRed[count] = start.namesID + (end.namesID - start.namesID) * (y - start.captionCache) / (end.captionCache - start.captionCache);
                        edgeGreen[count] = start.outputMap + (end.outputMap - start.outputMap) * (y - start.captionCache) / (end.captionCache - start.captionCache);
                        edgeBlue[count] = start.activeKeywords + (end.activeKeywords - start.activeKeywords) * (y - start.captionCache) / (end.captionCache - start.captionCache);
                        count++;
                    }
                }
                // Only rows with exactly two crossings are filled.
                if (count == 2)
                {
                    int left;
                    int right;
                    int first;
                    int second;
                    // Orders the two crossings so that first is the left one; left is rounded down
                    // and right rounded up, so the span covers every pixel the crossings touch.
                    if (edgeX[0] < edgeX[1])
                    {
                        left = (int)Math.Floor(edgeX[0]);
                        right = (int)Math.Ceiling(edgeX[1]);
                        first = 0;
                        second = 1;
                    }
                    else
                    {
                        left = (int)Math.Floor(edgeX[1]);
                        right = (int)Math.Ceiling(edgeX[0]);
                        first = 1;
                        second = 0;
                    }
                    int startX = left;
                    int endX = right;
                    // The span is clipped to columns 0 to width - 1; the loop bound endX is
                    // exclusive.
                    if (startX < 0)
                    {
                        startX = 0;
                    }
                    if (endX > width)
                    {
                        endX = width;
                    }
                    // Steps are measured over the unclipped span, so clipping shifts the starting
                    // color but does not change the gradient. When left equals right the loop
                    // below never runs, so that step is never used.
                    double redStep = (edgeRed[second] - edgeRed[first]) / (double)(right - left);
                    double greenStep = (edgeGreen[second] - edgeGreen[first]) / (double)(right - left);
                    double blueStep = (edgeBlue[second] - edgeBlue[first]) / (double)(right - left);
                    // When the span begins left of the surface, the color starts (startX - left)
                    // steps into the span. Example: left -4 and startX 0 start red at
                    // edgeRed[first] + 4 * redStep.
                    double red = edgeRed[first] + (double)(startX - left) * redStep;
                    double green = edgeGreen[first] + (double)(startX - left) * greenStep;
                    double blue = edgeBlue[first] + (double)(startX - left) * blueStep;
                    for (int x = startX; x < endX; x++)
                    {
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;
                        // Components in 0 to 1 become bytes rounded to nearest. Example: 0.5 * 255
                        // + 0.5 = 128.0, giving 128.
                        pixel[redIndex] = (byte)(red * 255.0 + 0.5);
                        pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
                        pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
                        // The four-byte pixel holds blue, green, red, alpha and lands on int x of
                        // row y.
                        System.Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
                    }
                }
            }
        }
        /// <summary>
        /// Triangle fill for a strip surface with byte rows; scanning and interpolation match the
        /// int-row overload, and only the byte order of the pixel and the row type differ.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, PathContext[] vertices)
        {
            double minY = vertices[0].captionCache;
            double maxY = vertices[0].captionCache;
            for (int i = 1; i < 3; i++)
            {
                if (minY > vertices[i].captionCache)
                {
                    minY = vertices[i].captionCache;
                }
                if (maxY < vertices[i].captionCache)
                {
                    maxY = vertices[i].captionCache;
                }
            }
            if (minY == maxY)
            {
                return;
            }
            int startY = (int)Math.Floor(minY);
            int endY = (int)Math.Ceiling(maxY);
            if (startY < 0)
            {
                startY = 0;
            }
            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];
            // Byte rows take red first, so the pixel buffer is red, green, blue, alpha.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;
            // Alpha is written once; the loop below only changes the three color bytes.
            pixel[alphaIndex] = (byte)alpha;
            if (endY >= height)
            {
                endY = height - 1;
            }
            for (int y = startY; y <= endY; y++)
            {
                int count = 0;
                for (int k = 0; k < 3; k++)
                {
                    PathContext start = vertices[k];
                    PathContext end = vertices[(k + 1) % 3];
                    // The crossing is written into the next free slot only when the edge hits this
                    // row, which keeps the hits packed at the front of the arrays.
                    if (IntersectScanline(y, start.namesAvailable, start.captionCache, end.namesAvailable, end.captionCache, ref edgeX[count]))
                    {
                        edgeRed[count] = start.namesID + (end.namesID - start.namesID) * (y - start.captionCache) / (end.captionCache - start.captionCache);
                        edgeGreen[count] = start.outputMap + (end.outputMap - start.outputMap) * (y - start.captionCache) / (end.captionCache - start.captionCache);
                        edgeBlue[count] = start.activeKeywords + (end.activeKeywords - start.activeKeywords) * (y - start.captionCache) / (end.captionCache - start.captionCache);
                        count++;
                    }
                }
                if (count == 2)
                {
                    int left;
                    int right;
                    int first;
                    int second;
                    if (edgeX[0] < edgeX[1])
                    {
                        left = (int)Math.Floor(edgeX[0]);
                        right = (int)Math.Ceiling(edgeX[1]);
                        first = 0;
                        second = 1;
                    }
                    else
                    {
                        left = (int)Math.Floor(edgeX[1]);
                        right = (int)Math.Ceiling(edgeX[0]);
                        first = 1;
                        second = 0;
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
                    // Example: crossings at x 2.3 and 7.6 give left 2 and right 8, so the color
                    // changes by one sixth of the difference per pixel.
                    double redStep = (edgeRed[second] - edgeRed[first]) / (double)(right - left);
                    double greenStep = (edgeGreen[second] - edgeGreen[first]) / (double)(right - left);
                    double blueStep = (edgeBlue[second] - edgeBlue[first]) / (double)(right - left);
                    double red = edgeRed[first] + (double)(startX - left) * redStep;
                    double green = edgeGreen[first] + (double)(startX - left) * greenStep;
                    double blue = edgeBlue[first] + (double)(startX - left) * blueStep;
                    for (int x = startX; x < endX; x++)
                    {
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;
                        pixel[redIndex] = (byte)(red * 255.0 + 0.5);
                        pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
                        pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
                        // Writes the four bytes at offset x * 4 of the byte row.
                        System.Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
                    }
                }
            }
        }
        /// <summary>
        /// Function shading for a surface that holds one flat bitmap. The same Domain test and
        /// color evaluation as the strip overloads are used; the surface is tested for the int and
        /// byte kinds in turn, and any other kind is left untouched.
        /// </summary>
        internal static void UpdateXmlFile(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int renderingIntent)
        {
            PdfMatrix inverse = GetShadingInverseMatrix(shading, transform);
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
            byte[] rgb = new byte[4];
            rgb[3] = (byte)alpha;
            // Int surface: the whole image is one int array, row after row, so pixel (x, y) is
            // element y * width + x.
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                int[] bitmap = intSurface.Bitmap;
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double pointX = x;
                        double pointY = y;
                        inverse.TransformPoint(ref pointX, ref pointY);
                        if (!(pointX < minX) && !(pointX > maxX) && !(pointY < minY) && !(pointY > maxY))
                        {
                            input[0] = pointX;
                            input[1] = pointY;
                            double[] color = shading.CalculateColor(input);
                            shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                            // Same ARGB packing as the strip version. Example: width 200 and pixel
                            // (5, 3) write element 605.
                            bitmap[y * width + x] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                        }
                    }
                }
                // Returning here keeps the byte test below from running for an int surface.
                return;
            }
            // Byte surface: four bytes per pixel in one flat array, red, green, blue, alpha.
            PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
            if (byteSurface != null)
            {
                byte[] byteBitmap = byteSurface.Bitmap;
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double pointX = x;
                        double pointY = y;
                        inverse.TransformPoint(ref pointX, ref pointY);
                        if (!(pointX < minX) && !(pointX > maxX) && !(pointY < minY) && !(pointY > maxY))
                        {
                            input[0] = pointX;
                            input[1] = pointY;
                            double[] color = shading.CalculateColor(input);
                            shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                            // Example: width 200 and pixel (5, 3) write bytes 2420 to 2423.
                            System.Buffer.BlockCopy(rgb, 0, byteBitmap, (y * width + x) * 4, 4);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Axial gradient for a surface that holds one flat bitmap. It picks the int or byte array
        /// and the matching byte order by type test, then runs the same palette and projection pass
        /// as the strip overloads.
        /// </summary>
        internal static void OpenToolbar(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int renderingIntent)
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
            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();
            // bitmap is typed as Array so that one Buffer.BlockCopy call can serve both the int
            // and the byte array; BlockCopy counts offsets in bytes either way.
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
            // When the surface is neither kind, no palette is built and nothing is drawn.
            if (bitmap != null)
            {
                double[] input = new double[1];
                byte[] palette = new byte[1024];
                byte[] rgb = new byte[3];
                for (int i = 0; i < 256; i++)
                {
                    input[0] = (t1 - t0) * i / 256.0 + t0;
                    double[] color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                    palette[4 * i + alphaIndex] = (byte)alpha;
                    palette[4 * i + redIndex] = rgb[0];
                    palette[4 * i + greenIndex] = rgb[1];
                    palette[4 * i + blueIndex] = rgb[2];
                }
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double pointX = x;
                        double pointY = y;
                        inverse.TransformPoint(ref pointX, ref pointY);
                        // Example with the axis (0,0) to (0,200) and pixel (30, 200): (0 * 0 + 200
                        // * 200) / 40000 * 255 = 255, the last entry; any pixel below y 200.8
                        // stays within the palette without Extend[1].
                        int index = (int)(((pointX - x0) * dx + (pointY - y0) * dy) / lengthSquared * 255.0);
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
                        // Byte offset (y * width + x) * 4 is pixel (x, y) in both layouts, since
                        // an int is four bytes.
                        System.Buffer.BlockCopy(palette, index * 4, bitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }
        /// <summary>
        /// Radial gradient for a surface that holds one flat bitmap. The array and byte order are
        /// chosen by type test, then the same quadratic solving and root selection as the strip
        /// overloads fill each pixel.
        /// </summary>
        internal static void ChangePlugin(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int renderingIntent)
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
            double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();
            bool endInsideStart = false;
            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    endInsideStart = true;
                }
            }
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
            // Nothing is drawn when the surface is neither the int nor the byte kind.
            if (bitmap != null)
            {
                double[] input = new double[1];
                byte[] palette = new byte[1024];
                byte[] rgb = new byte[3];
                for (int i = 0; i < 256; i++)
                {
                    input[0] = (t1 - t0) * i / 256.0 + t0;
                    double[] color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
                    palette[4 * i + alphaIndex] = (byte)alpha;
                    palette[4 * i + redIndex] = rgb[0];
                    palette[4 * i + greenIndex] = rgb[1];
                    palette[4 * i + blueIndex] = rgb[2];
                }
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double pointX = x;
                        double pointY = y;
                        inverse.TransformPoint(ref pointX, ref pointY);
                        double quadraticB = -2.0 * ((pointX - x0) * (x1 - x0) + (pointY - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double quadraticC = (pointX - x0) * (pointX - x0) + (pointY - y0) * (pointY - y0) - r0 * r0;
                        double t;
                        if (quadraticA == 0.0)
                        {
                            // If B is also zero here the division yields an infinite or undefined
                            // t rather than an exception, since this is floating-point division.
                            t = -quadraticC / quadraticB;
                        }
                        else
                        {
                            double discriminant = quadraticB * quadraticB - 4.0 * quadraticA * quadraticC;
                            if (discriminant < 0.0)
                            {
                                continue;
                            }
                            double root = Math.Sqrt(discriminant);
                            double lowerT;
                            double upperT;
                            if (quadraticA > 0.0)
                            {
                                lowerT = (-quadraticB - root) / (2.0 * quadraticA);
                                upperT = (-quadraticB + root) / (2.0 * quadraticA);
                            }
                            else
                            {
                                upperT = (-quadraticB - root) / (2.0 * quadraticA);
                                lowerT = (-quadraticB + root) / (2.0 * quadraticA);
                            }
                            if (endInsideStart)
                            {
                                if (lowerT >= 0.0 || shading.Extend[0])
                                {
                                    t = lowerT;
                                }
                                else
                                {
                                    t = upperT;
                                }
                            }
                            else if (upperT <= 1.0 || shading.Extend[1])
                            {
                                t = upperT;
                            }
                            else
                            {
                                t = lowerT;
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
                        // Writes one palette entry at byte offset (y * width + x) * 4.
                        System.Buffer.BlockCopy(palette, index * 4, bitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }
        /// <summary>
        /// Free-form mesh for a surface that holds one flat bitmap; the vertex reading and
        /// edge-flag handling match the strip overloads, and the triangles go to the flat-bitmap
        /// FillTriangle.
        /// </summary>
        internal static void RegisterMethod(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int renderingIntent)
        {
            ActivatorOptions reader = new ActivatorOptions();
            if (!reader.ResolveStore(shading))
            {
                return;
            }
            PathContext[] triangle = new PathContext[]
			{
				new PathContext(),
				new PathContext(),
				new PathContext()
			};
            while (!reader.SortServer)
            {
                PathContext vertex = new PathContext();
                // The returned flag controls the triangle forming: 0 reads a fresh triangle, 1
                // keeps the last two vertices, and any other value keeps the first and the last.
                int edgeFlag = reader.AttachDevice(vertex, transform, renderingIntent);
                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        reader.AttachDevice(triangle[i], transform, renderingIntent);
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
                FillTriangle(surface, alpha, triangle);
            }
        }
        /// <summary>
        /// Lattice mesh for a surface that holds one flat bitmap; rows alternate in a two-row
        /// buffer and each cell gives two triangles, as in the strip overloads.
        /// </summary>
        internal static void Delete(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int renderingIntent)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (verticesPerRow < 2)
            {
                return;
            }
            ActivatorOptions reader = new ActivatorOptions();
            if (!reader.ResolveStore(shading))
            {
                return;
            }
            PathContext[] rows = new PathContext[verticesPerRow * 2];
            for (int i = 0; i < rows.Length; i++)
            {
                rows[i] = new PathContext();
            }
            if (!reader.ExitSolution(rows, 0, verticesPerRow, transform, renderingIntent))
            {
                return;
            }
            int currentRow = 0;
            int previousStart;
            int nextStart;
            while (true)
            {
                previousStart = currentRow * verticesPerRow;
                nextStart = (1 - currentRow) * verticesPerRow;
                // Each successful read completes a new row and fills the band of cells between it
                // and the previous row.
                if (!reader.ExitSolution(rows, nextStart, verticesPerRow, transform, renderingIntent))
                {
                    break;
                }
                PathContext[] triangle = new PathContext[3];
                for (int j = 1; j < verticesPerRow; j++)
                {
                    triangle[0] = rows[previousStart + j];
                    triangle[1] = rows[nextStart + j - 1];
                    triangle[2] = rows[previousStart + j - 1];
                    FillTriangle(surface, alpha, triangle);
                    triangle[2] = rows[nextStart + j];
                    FillTriangle(surface, alpha, triangle);
                }
                currentRow = 1 - currentRow;
            }
        }
        /// <summary>
        /// Triangle fill for a surface that holds one flat bitmap. The array and byte order are
        /// chosen by type test, then the same scanline walk and color interpolation as the strip
        /// overloads write pixels at byte offset (y * width + x) * 4.
        /// </summary>
        private static void FillTriangle(PdfRenderingSurface surface, int alpha, PathContext[] vertices)
        {
            double minY = vertices[0].captionCache;
            double maxY = vertices[0].captionCache;
            for (int i = 1; i < 3; i++)
            {
                if (minY > vertices[i].captionCache)
                {
                    minY = vertices[i].captionCache;
                }
                if (maxY < vertices[i].captionCache)
                {
                    maxY = vertices[i].captionCache;
                }
            }
            if (minY == maxY)
            {
                return;
            }
            int startY = (int)Math.Floor(minY);
            int endY = (int)Math.Ceiling(maxY);
            if (startY < 0)
            {
                startY = 0;
            }
            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];
            // The int kind gets blue, green, red, alpha bytes and the byte kind red, green, blue,
            // alpha, so one pixel buffer serves both through the four index variables.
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
            // The index variables must be set before this line, which is why the type tests come
            // first.
            pixel[alphaIndex] = (byte)alpha;
            if (endY >= height)
            {
                endY = height - 1;
            }
            for (int y = startY; y <= endY; y++)
            {
                int count = 0;
                for (int k = 0; k < 3; k++)
                {
                    PathContext start = vertices[k];
                    PathContext end = vertices[(k + 1) % 3];
                    if (IntersectScanline(y, start.namesAvailable, start.captionCache, end.namesAvailable, end.captionCache, ref edgeX[count]))
                    {
                        edgeRed[count] = start.namesID + (end.namesID - start.namesID) * (y - start.captionCache) / (end.captionCache - start.captionCache);
                        edgeGreen[count] = start.outputMap + (end.outputMap - start.outputMap) * (y - start.captionCache) / (end.captionCache - start.captionCache);
                        edgeBlue[count] = start.activeKeywords + (end.activeKeywords - start.activeKeywords) * (y - start.captionCache) / (end.captionCache - start.captionCache);
                        count++;
                    }
                }
                if (count == 2)
                {
                    int left;
                    int right;
                    int first;
                    int second;
                    if (edgeX[0] < edgeX[1])
                    {
                        left = (int)Math.Floor(edgeX[0]);
                        right = (int)Math.Ceiling(edgeX[1]);
                        first = 0;
                        second = 1;
                    }
                    else
                    {
                        left = (int)Math.Floor(edgeX[1]);
                        right = (int)Math.Ceiling(edgeX[0]);
                        first = 1;
                        second = 0;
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
                    double redStep = (edgeRed[second] - edgeRed[first]) / (double)(right - left);
                    double greenStep = (edgeGreen[second] - edgeGreen[first]) / (double)(right - left);
                    double blueStep = (edgeBlue[second] - edgeBlue[first]) / (double)(right - left);
                    double red = edgeRed[first] + (double)(startX - left) * redStep;
                    double green = edgeGreen[first] + (double)(startX - left) * greenStep;
                    double blue = edgeBlue[first] + (double)(startX - left) * blueStep;
                    for (int x = startX; x < endX; x++)
                    {
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;
                        pixel[redIndex] = (byte)(red * 255.0 + 0.5);
                        pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
                        pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
                        // The flat offset (y * width + x) * 4 places the pixel in either layout;
                        // startX and endX were clipped to the row, so a write never spills into
                        // the next row.
                        System.Buffer.BlockCopy(pixel, 0, bitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }
    }
}
