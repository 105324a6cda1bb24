/*
 * Rasterises PDF shading dictionaries into bitmap surfaces, with one method family per shading
 * kind. ClearPath samples a function-based shading at each pixel. CloseProject and FormatNetwork
 * fill axial and radial gradients from a 256-entry colour palette. AttachStream and EditOptions
 * decode free-form and lattice triangle meshes and hand each triangle to FillTriangle. Every
 * family has three overloads: jagged int rows, jagged byte rows, and a flat PdfRenderingSurface
 * whose int-or-byte layout is chosen at run time. Each method maps device pixels back into shading
 * space through an inverted matrix, stamps the same alpha argument on every pixel it writes, and
 * leaves pixels outside the shading as they were.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace Mivoza.Graphics.Win.Aurora
{
    /// <summary>
    /// Holds no fields besides the palette-size constant; every method allocates its own scratch
    /// buffers and palette per call.
    /// </summary>
    class FunctionFactory
    {
        /// <summary>
        /// Number of palette entries used by the axial and radial fillers. A parameter s maps to
        /// entry (int)(s * 255), so s = 1 reaches the last entry, and values up to just under
        /// 256/255 still land on it.
        /// </summary>
        internal const int valuesCount = 256;

        /// <summary>
        /// Builds the transform from device pixels to shading space by combining the inverse of
        /// matrix with the inverse of the shading's own Matrix entry, through Multiply with its
        /// second argument true.
        /// </summary>
        static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix matrix)
        {
            // When the shading has no Matrix array, f stays at a PdfMatrix built with no
            // arguments.
            PdfMatrix f = new PdfMatrix();
            PdfCosArray tMatrix = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (tMatrix != null)
            {
                // The Matrix entry is read in order as the six numbers a b c d e f.
                f = new PdfMatrix(tMatrix.GetElementAsNumber(0), tMatrix.GetElementAsNumber(1), tMatrix.GetElementAsNumber(2), tMatrix.GetElementAsNumber(3), tMatrix.GetElementAsNumber(4), tMatrix.GetElementAsNumber(5));
            }

            // Invert acts on this new instance, so the matrix argument object itself is not
            // inverted.
            PdfMatrix absolute = new PdfMatrix(matrix);
            absolute.Invert();

            PdfMatrix shadingMatrix = new PdfMatrix(f);
            shadingMatrix.Invert();

            // The combined result is returned in absolute; shadingMatrix is only an operand.
            absolute.Multiply(shadingMatrix, true);
            return absolute;
        }

        /// <summary>
        /// Finds where the scanline y = row crosses the edge from (x1,y1) to (x2,y2), writing that
        /// x and returning true. The y interval is closed at the lower end and open at the upper,
        /// so a row through a vertex shared by two edges is counted once. Example: edge
        /// (10,0)-(0,10) at row 5 gives x = 10 + (0 - 10) * (5 - 0) / 10 = 5; at row 10 it returns
        /// false.
        /// </summary>
        static bool IntersectEdge(int row, double x1, double y1, double x2, double y2, ref double x)
        {
            // A horizontal edge would divide by zero below, and its end rows are already covered
            // by the neighbouring edges.
            if (y1 == y2)
                return false;

            // The bounds are checked against whichever end is lower, so the direction of the edge
            // does not matter.
            if (y1 < y2)
            {
                if (row < y1 || row >= y2)
                    return false;
            }
            else
            {
                if (row < y2 || row >= y1)
                    return false;
            }

            // x is only written on success. FillTriangle passes edgeX[pointCount] and advances
            // pointCount only on true, so a miss leaves that slot free for the next edge.
            x = x1 + (x2 - x1) * (row - y1) / (y2 - y1);
            return true;
        }

        /// <summary>
        /// Fills a function-based shading on a strip surface with int rows. Each pixel is mapped
        /// into shading space and kept only if it lies inside the Domain rectangle [xmin xmax ymin
        /// ymax]. CalculateColor then turns the two coordinates into a colour, which is converted
        /// to RGB with the given rendering intent. The shading function is called once per covered
        /// pixel, with no palette.
        /// </summary>
        internal static void ClearPath(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfMatrix track = GetInverseShadingMatrix(shading, matrix);

            if (track == null)
                return;
            // A missing Domain falls back to the unit square 0..1 by 0..1; an array with fewer
            // than four numbers stops the fill before any pixel is touched.
            PdfCosArray format = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (format.Length < 4)
                return;
            double o1 = format.GetElementAsNumber(0);
            double p1 = format.GetElementAsNumber(1);
            double r1 = format.GetElementAsNumber(2);
            double q1 = format.GetElementAsNumber(3);

            // shadingHeight holds the surface width and w2 its height; the loops walk w2 rows of
            // shadingHeight pixels each.
            int shadingHeight = surface.Width;
            int w2 = surface.Height;

            double[] m1 = new double[2];
            double[] color;

            // Scratch buffer for the converted colour; byte 3 is set to alpha once here and reused
            // for every pixel.
            byte[] rgbValue = new byte[4];
            rgbValue[3] = (byte)alpha;

            int[][] image = surface.Bitmap;

            for (int i2 = 0; i2 < w2; i2++)
            {
                for (int j2 = 0; j2 < shadingHeight; j2++)
                {
                    // The integer column and row are transformed directly, with no half-pixel
                    // offset.
                    double x = j2;
                    double y = i2;
                    track.TransformPoint(ref x, ref y);
                    // Example: with the default Domain, a pixel mapping to (0.5, 1.2) is skipped
                    // because y exceeds 1, so it keeps its previous value.
                    if (x < o1 || x > p1 || y < r1 || y > q1)
                        continue;

                    m1[0] = x;
                    m1[1] = y;
                    color = shading.CalculateColor(m1);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgbValue, 0, renderingIntent);
                    // Packs alpha, then the first, second and third converted bytes as red, green
                    // and blue, from high byte to low; an alpha of 255 gives a negative int, since
                    // bit 31 is set.
                    image[i2][j2] = (alpha << 24) + (rgbValue[0] << 16) + (rgbValue[1] << 8) + rgbValue[2];
                }
            }
        }

        /// <summary>
        /// Same sampling as the int-row overload, but each row is a byte array with four bytes per
        /// pixel, and the converted buffer is copied verbatim in R, G, B, A order.
        /// </summary>
        internal static void ClearPath(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfMatrix track = GetInverseShadingMatrix(shading, matrix);

            if (track == null)
                return;
            PdfCosArray format = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (format.Length < 4)
                return;
            double o1 = format.GetElementAsNumber(0);
            double p1 = format.GetElementAsNumber(1);
            double r1 = format.GetElementAsNumber(2);
            double q1 = format.GetElementAsNumber(3);

            int shadingHeight = surface.Width;
            int w2 = surface.Height;

            double[] m1 = new double[2];
            double[] color;

            byte[] rgbValue = new byte[4];
            rgbValue[3] = (byte)alpha;

            byte[][] image = surface.Bitmap;

            for (int i2 = 0; i2 < w2; i2++)
            {
                for (int j2 = 0; j2 < shadingHeight; j2++)
                {
                    double x = j2;
                    double y = i2;
                    track.TransformPoint(ref x, ref y);
                    if (x < o1 || x > p1 || y < r1 || y > q1)
                        continue;

                    m1[0] = x;
                    m1[1] = y;
                    color = shading.CalculateColor(m1);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgbValue, 0, renderingIntent);
                    // Copies the four scratch bytes to byte offset j2 * 4 of the row, so alpha
                    // lands in the fourth byte of every pixel.
                    Buffer.BlockCopy(rgbValue, 0, image[i2], j2 * 4, 4);
                }
            }
        }

        /// <summary>
        /// Fills an axial gradient along the segment given by Coords (x0 y0 x1 y1). A 256-entry
        /// palette is built first by sampling the shading function across Domain, so CalculateColor
        /// runs 256 times whatever the surface size. Each pixel is then projected onto the axis to
        /// pick an entry. Pixels before the start or past the end are clamped to the first or last
        /// entry when the matching Extend flag is set, and skipped otherwise.
        /// </summary>
        internal static void CloseProject(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfCosArray tCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (tCoords == null || tCoords.Length < 4)
                return;

            double x0 = tCoords.GetElementAsNumber(0);
            double y0 = tCoords.GetElementAsNumber(1);
            double x1 = tCoords.GetElementAsNumber(2);
            double y1 = tCoords.GetElementAsNumber(3);

            double t0 = 0;
            double t1 = 1;
            // Domain defaults to 0..1; an array with a single element is ignored and the defaults
            // stay.
            PdfCosArray tDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (tDomain != null)
            {
                if (tDomain.Length > 1)
                {
                    t0 = tDomain.GetElementAsNumber(0);
                    t1 = tDomain.GetElementAsNumber(1);
                }
            }

            int stripWidth = surface.Width;
            int shadingHeight = surface.Height;

            // (u, v) is the axis vector and w its squared length; projecting a point's offset from
            // (x0,y0) onto the axis and dividing by w gives 0 at the start point and 1 at the end
            // point.
            double u = x1 - x0;
            double v = y1 - y0;
            double w = u * u + v * v;

            PdfMatrix m = new PdfMatrix(matrix);
            m.Invert();

            int[][] image = surface.Bitmap;

            // Byte positions inside one palette entry, blue first and alpha last. Four such bytes
            // copied into an int row read, on a little-endian machine, as alpha, red, green, blue
            // from high byte to low, the same packing ClearPath writes.
            int A = 3; // alpha
            int R = 2; // red
            int G = 1; // green
            int B = 0; // blue

            double[] tValue = new double[1];
            double[] color;
            // Four bytes per entry, laid out by the A, R, G, B offsets above.
            byte[] palette = new byte[4 * valuesCount];
            byte[] colorBytes = new byte[3];

            for (int t = 0; t < valuesCount; t++)
            {
                // Entry t samples t0 + (t1 - t0) * t / 256, so with Domain 0..1 entry 0 is 0 and
                // entry 255 is 255/256.
                tValue[0] = ((t1 - t0) * t / (double)valuesCount + t0);
                color = shading.CalculateColor(tValue);
                shading.ColorSpace.ConvertToRgb(color, 0, colorBytes, 0, renderingIntent);
                palette[4 * t + A] = (byte)alpha;
                palette[4 * t + R] = colorBytes[0];
                palette[4 * t + G] = colorBytes[1];
                palette[4 * t + B] = colorBytes[2];
            }

            for (int i2 = 0; i2 < shadingHeight; i2++) // Y
            {
                for (int j2 = 0; j2 < stripWidth; j2++) // X
                {
                    double x = j2;
                    double y = i2;
                    m.TransformPoint(ref x, ref y);
                    // Projection parameter scaled to the palette. Example: axis (0,0) to (100,0)
                    // and a pixel mapping to (50, 20) gives (50 * 100 + 20 * 0) / 10000 * 255 =
                    // 127.5, truncated to 127; the sideways offset has no effect. The cast
                    // truncates toward zero, so only parameters at or below -1/255 come out
                    // negative.
                    int index = (int)(((x - x0) * u + (y - y0) * v) / w * (valuesCount - 1));
                    // Before the start point, Extend[0] decides between clamping to the first
                    // entry and leaving the pixel as it was.
                    if (index < 0)
                    {
                        if (shading.Extend[0])
                        {
                            index = 0;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else if (index >= valuesCount)
                    {
                        // Past the end point, Extend[1] lets the last entry cover the pixel;
                        // without it the pixel is skipped.
                        if (shading.Extend[1])
                        {
                            index = valuesCount - 1;
                        }
                        else
                        {
                            continue;
                        }
                    }

                    // Buffer.BlockCopy counts bytes, so byte offset j2 * 4 addresses int element
                    // j2 of the row.
                    Buffer.BlockCopy(palette, index * 4, image[i2], j2 * 4, 4);
                }
            }
        }

        /// <summary>
        /// Same axial fill as the int-row overload; only the palette byte order changes to R, G, B,
        /// A, so each entry can be copied straight into a byte row.
        /// </summary>
        internal static void CloseProject(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfCosArray tCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (tCoords == null || tCoords.Length < 4)
                return;

            double x0 = tCoords.GetElementAsNumber(0);
            double y0 = tCoords.GetElementAsNumber(1);
            double x1 = tCoords.GetElementAsNumber(2);
            double y1 = tCoords.GetElementAsNumber(3);

            double t0 = 0;
            double t1 = 1;
            PdfCosArray tDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            // The two Domain checks are joined into one condition here, with the same result as
            // the nested form in the other overloads.
            if (tDomain != null && tDomain.Length > 1)
            {
                t0 = tDomain.GetElementAsNumber(0);
                t1 = tDomain.GetElementAsNumber(1);
            }

            int stripWidth = surface.Width;
            int shadingHeight = surface.Height;

            double u = x1 - x0;
            double v = y1 - y0;
            double w = u * u + v * v;

            PdfMatrix m = new PdfMatrix(matrix);
            m.Invert();

            // Red first and alpha last, matching the byte-row layout the byte ClearPath overload
            // produces.
            int R = 0; // red
            int G = 1; // green
            int B = 2; // blue
            int A = 3; // alpha

            byte[][] image = surface.Bitmap;

            double[] tValue = new double[1];
            double[] color;
            byte[] palette = new byte[4 * valuesCount];
            byte[] colorBytes = new byte[3];

            for (int t = 0; t < valuesCount; t++)
            {
                tValue[0] = ((t1 - t0) * t / (double)valuesCount + t0);
                color = shading.CalculateColor(tValue);
                shading.ColorSpace.ConvertToRgb(color, 0, colorBytes, 0, renderingIntent);
                palette[4 * t + A] = (byte)alpha;
                palette[4 * t + R] = colorBytes[0];
                palette[4 * t + G] = colorBytes[1];
                palette[4 * t + B] = colorBytes[2];

            }

            // Every pixel of the strip is mapped back through the inverted matrix and projected
            // exactly as in the int-row overload.
            for (int i2 = 0; i2 < shadingHeight; i2++) // Y
            {
                for (int j2 = 0; j2 < stripWidth; j2++) // X
                {
                    double x = j2;
                    double y = i2;
                    m.TransformPoint(ref x, ref y);
                    int index = (int)(((x - x0) * u + (y - y0) * v) / w * (valuesCount - 1));
                    if (index < 0)
                    {
                        if (shading.Extend[0])
                        {
                            index = 0;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else if (index >= valuesCount)
                    {
                        if (shading.Extend[1])
                        {
                            index = valuesCount - 1;
                        }
                        else
                        {
                            continue;
                        }
                    }

                    // Four bytes per pixel, at byte offset j2 * 4 of the row.
                    Buffer.BlockCopy(palette, index * 4, image[i2], j2 * 4, 4);
                }
            }
        }

        /// <summary>
        /// Fills a radial gradient between a start circle (x0, y0, r0) and an end circle (x1, y1,
        /// r1) taken from Coords. For each pixel it solves for the parameter s at which the circle
        /// with centre (x0,y0) + s * (x1 - x0, y1 - y0) and radius r0 + s * (r1 - r0) passes
        /// through the pixel. It then picks one of the two roots and maps s to a 256-entry palette.
        /// Extend decides what happens to pixels whose s falls outside 0..1.
        /// </summary>
        internal static void FormatNetwork(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfCosArray tCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (tCoords == null || tCoords.Length < 6)
                return;

            double x0 = tCoords.GetElementAsNumber(0);
            double y0 = tCoords.GetElementAsNumber(1);
            double r0 = tCoords.GetElementAsNumber(2);
            double x1 = tCoords.GetElementAsNumber(3);
            double y1 = tCoords.GetElementAsNumber(4);
            double r1 = tCoords.GetElementAsNumber(5);

            double t0 = 0;
            double t1 = 1;
            PdfCosArray tDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (tDomain != null)
            {
                if (tDomain.Length > 1)
                {
                    t0 = tDomain.GetElementAsNumber(0);
                    t1 = tDomain.GetElementAsNumber(1);
                }
            }

            // Quadratic coefficient of |p - c(s)|^2 = r(s)^2: squared centre distance minus
            // squared radius change. It is the same for every pixel, and it is zero when the
            // centre distance equals the radius difference.
            double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int stripWidth = surface.Width; // areaWidth
            int shadingHeight = surface.Height; // areaHeight

            PdfMatrix m = new PdfMatrix(matrix);
            m.Invert();

            // flag marks an end circle lying inside a larger start circle: r0 > r1 and the centre
            // distance, truncated to an int, is below r0 - r1. Example: centres 3 apart with r0 =
            // 10 and r1 = 5 gives 3 < 5, so flag is true.
            bool flag = false;
            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    flag = true;
                }
            }

            // Int-row byte order inside an entry, the same as in the axial filler.
            int R = 2; // red
            int G = 1; // green
            int B = 0; // blue
            int A = 3; // alpha

            int[][] image = surface.Bitmap;

            double[] tValue = new double[1];
            double[] color;
            byte[] palette = new byte[4 * valuesCount];
            byte[] colorBytes = new byte[3];

            for (int t = 0; t < valuesCount; t++)
            {
                tValue[0] = ((t1 - t0) * t / (double)valuesCount + t0);
                color = shading.CalculateColor(tValue);
                shading.ColorSpace.ConvertToRgb(color, 0, colorBytes, 0, renderingIntent);
                palette[4 * t + A] = (byte)alpha;
                palette[4 * t + R] = colorBytes[0];
                palette[4 * t + G] = colorBytes[1];
                palette[4 * t + B] = colorBytes[2];
            }

            for (int i2 = 0; i2 < shadingHeight; i2++)
            {
                for (int j2 = 0; j2 < stripWidth; j2++)
                {
                    double x = j2;
                    double y = i2;
                    m.TransformPoint(ref x, ref y);
                    // b and c complete a * s^2 + b * s + c = 0 for this pixel: b = -2(d · (p1 -
                    // p0) + r0(r1 - r0)) and c = |d|^2 - r0^2, with d the pixel's offset from the
                    // start centre.
                    double b = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double c = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
                    double s;
                    int index;
                    // With a zero the equation is linear, so s = -c / b, and this path skips both
                    // the root choice and the negative-radius test below.
                    if (a == 0)
                    {
                        s = -c / b;
                    }
                    else
                    {
                        // A negative discriminant means no circle of the family passes through the
                        // point, so the pixel is left unpainted.
                        double z = b * b - 4 * a * c;
                        if (z < 0)
                            continue;
                        double sz = Math.Sqrt(z);
                        double s1, s2;
                        // Dividing by a negative 2a reverses the order of the roots, so the
                        // branches swap assignments to keep s1 the smaller root and s2 the larger.
                        // Example: concentric circles with r0 = 0 and r1 = 10 and a pixel at
                        // distance 5 give a = -100, b = 0, c = 25, z = 10000, s1 = -0.5 and s2 =
                        // 0.5.
                        if (a > 0)
                        {
                            s1 = (-b - sz) / (2 * a);
                            s2 = (-b + sz) / (2 * a);
                        }
                        else
                        {
                            s2 = (-b - sz) / (2 * a);
                            s1 = (-b + sz) / (2 * a);
                        }

                        // For a nested end circle, the smaller root is used if it is not before
                        // the start or Extend[0] is set, and the larger root otherwise. In every
                        // other case the larger root is used if it is not past the end or
                        // Extend[1] is set, with the smaller root as fallback. In the concentric
                        // example flag is false and s2 = 0.5 is within 1, so s = 0.5.
                        if (flag)
                        {
                            if (s1 >= 0 || shading.Extend[0])
                            {
                                s = s1;
                            }
                            else
                            {
                                s = s2;
                            }
                        }
                        else
                        {
                            if (s2 <= 1 || shading.Extend[1])
                            {
                                s = s2;
                            }
                            else
                            {
                                s = s1;
                            }
                        }

                        // A negative interpolated radius has no circle, so the pixel is skipped;
                        // in the example the radius is 0 + 0.5 * 10 = 5.
                        if (r0 + s * (r1 - r0) < 0)
                            continue;
                    }

                    // s maps to a palette entry with the same truncation and Extend handling as
                    // the axial filler, so s = 0.5 gives entry 127.
                    index = (int)(s * (valuesCount - 1));
                    if (index < 0)
                    {
                        if (shading.Extend[0])
                        {
                            index = 0;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else if (index >= valuesCount)
                    {
                        if (shading.Extend[1])
                        {
                            index = valuesCount - 1;
                        }
                        else
                        {
                            continue;
                        }
                    }

                    // Writes the chosen four-byte entry as one int of the row.
                    Buffer.BlockCopy(palette, index * 4, image[i2], j2 * 4, 4);
                }
            }
        }

        /// <summary>
        /// Radial fill with the same maths as the int-row overload; the palette is laid out R, G,
        /// B, A for byte rows, and the nested-circle test is written as a single condition.
        /// </summary>
        internal static void FormatNetwork(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfCosArray tCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (tCoords == null || tCoords.Length < 6)
                return;

            double x0 = tCoords.GetElementAsNumber(0);
            double y0 = tCoords.GetElementAsNumber(1);
            double r0 = tCoords.GetElementAsNumber(2);
            double x1 = tCoords.GetElementAsNumber(3);
            double y1 = tCoords.GetElementAsNumber(4);
            double r1 = tCoords.GetElementAsNumber(5);

            double t0 = 0;
            double t1 = 1;
            PdfCosArray tDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (tDomain != null)
            {
                if (tDomain.Length > 1)
                {
                    t0 = tDomain.GetElementAsNumber(0);
                    t1 = tDomain.GetElementAsNumber(1);
                }
            }

            double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int stripWidth = surface.Width; // areaWidth
            int shadingHeight = surface.Height; // areaHeight

            PdfMatrix m = new PdfMatrix(matrix);
            m.Invert();

            bool flag = false;
            if (r0 > r1 && (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
            {
                flag = true;
            }

            // Byte-row order, with red at offset 0 and alpha at offset 3 of each entry.
            int R = 0; // red
            int G = 1; // green
            int B = 2; // blue
            int A = 3; // alpha

            byte[][] image = surface.Bitmap;

            double[] tValue = new double[1];
            double[] color;
            byte[] palette = new byte[4 * valuesCount];
            byte[] colorBytes = new byte[3];

            for (int t = 0; t < valuesCount; t++)
            {
                tValue[0] = ((t1 - t0) * t / (double)valuesCount + t0);
                color = shading.CalculateColor(tValue);
                shading.ColorSpace.ConvertToRgb(color, 0, colorBytes, 0, renderingIntent);
                palette[4 * t + A] = (byte)alpha;
                palette[4 * t + R] = colorBytes[0];
                palette[4 * t + G] = colorBytes[1];
                palette[4 * t + B] = colorBytes[2];
            }

            for (int i2 = 0; i2 < shadingHeight; i2++)
            {
                for (int j2 = 0; j2 < stripWidth; j2++)
                {
                    double x = j2;
                    double y = i2;
                    m.TransformPoint(ref x, ref y);
                    double b = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double c = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
                    double s;
                    int index;
                    if (a == 0)
                    {
                        s = -c / b;
                    }
                    else
                    {
                        double z = b * b - 4 * a * c;
                        if (z < 0)
                            continue;
                        double sz = Math.Sqrt(z);
                        double s1, s2;
                        if (a > 0)
                        {
                            s1 = (-b - sz) / (2 * a);
                            s2 = (-b + sz) / (2 * a);
                        }
                        else
                        {
                            s2 = (-b - sz) / (2 * a);
                            s1 = (-b + sz) / (2 * a);
                        }

                        if (flag)
                        {
                            if (s1 >= 0 || shading.Extend[0])
                            {
                                s = s1;
                            }
                            else
                            {
                                s = s2;
                            }
                        }
                        else
                        {
                            if (s2 <= 1 || shading.Extend[1])
                            {
                                s = s2;
                            }
                            else
                            {
                                s = s1;
                            }
                        }

                        // Roots with a negative radius are rejected here as in the int-row
                        // overload.
                        if (r0 + s * (r1 - r0) < 0)
                            continue;
                    }

                    index = (int)(s * (valuesCount - 1));
                    if (index < 0)
                    {
                        if (shading.Extend[0])
                        {
                            index = 0;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else if (index >= valuesCount)
                    {
                        if (shading.Extend[1])
                        {
                            index = valuesCount - 1;
                        }
                        else
                        {
                            continue;
                        }
                    }

                    // Copies the four-byte entry to byte offset j2 * 4 of the row.
                    Buffer.BlockCopy(palette, index * 4, image[i2], j2 * 4, 4);
                }
            }
        }

        /// <summary>
        /// Draws a free-form triangle mesh. FileFactory is bound to the shading, then vertices are
        /// read one at a time with their edge flags until DisconnectImage is set. Each loop pass
        /// passes one triangle to FillTriangle. The points array holds the current triangle and is
        /// rearranged according to the flag.
        /// </summary>
        internal static void AttachStream(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            FileFactory reader = new FileFactory();
            // If AttachBuilder reports failure, nothing is drawn.
            if (!reader.AttachBuilder(shading))
                return;

            // prepare three points
            FileProvider[] points = new FileProvider[] { new FileProvider(), new FileProvider(), new FileProvider() };

            while (!reader.DisconnectImage)
            {
                FileProvider vertex = new FileProvider();
                // ResolveSelection fills vertex from the stream, using matrix and the rendering
                // intent, and returns its edge flag.
                int edgeFlag = reader.ResolveSelection(vertex, matrix, renderingIntent);
                // Flag 0 starts an independent triangle: this vertex plus the next two read from
                // the stream into the point objects already held in slots 1 and 2.
                if (edgeFlag == 0)
                {
                    points[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        reader.ResolveSelection(points[i], matrix, renderingIntent);
                    }
                }
                else if (edgeFlag == 1)
                {
                    // Flag 1 builds the new triangle on the edge between the previous second and
                    // third vertices: the slots shift down and the new vertex takes slot 2.
                    points[0] = points[1];
                    points[1] = points[2];
                    points[2] = vertex;
                }
                else
                {
                    // Any other flag keeps slot 0 and the previous third vertex, so successive
                    // triangles fan around the same first vertex.
                    points[1] = points[2];
                    points[2] = vertex;
                }

                // join points
                FillTriangle(surface, alpha, points);
            }
        }

        /// <summary>
        /// Same free-form mesh decoding as the int-row overload, drawing through the byte-row
        /// FillTriangle.
        /// </summary>
        internal static void AttachStream(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            FileFactory reader = new FileFactory();
            if (!reader.AttachBuilder(shading))
                return;

            // prepare three points
            FileProvider[] points = new FileProvider[] { new FileProvider(), new FileProvider(), new FileProvider() };

            while (!reader.DisconnectImage)
            {
                FileProvider vertex = new FileProvider();
                // Edge flag handling below matches the int-row overload exactly.
                int edgeFlag = reader.ResolveSelection(vertex, matrix, renderingIntent);
                if (edgeFlag == 0)
                {
                    points[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        reader.ResolveSelection(points[i], matrix, renderingIntent);
                    }
                }
                else if (edgeFlag == 1)
                {
                    points[0] = points[1];
                    points[1] = points[2];
                    points[2] = vertex;
                }
                else
                {
                    points[1] = points[2];
                    points[2] = vertex;
                }

                // join points
                FillTriangle(surface, alpha, points);
            }
        }

        /// <summary>
        /// Draws a lattice-form mesh whose rows each hold VerticesPerRow vertices. Two rows are
        /// kept in points at a time, the previous row and the one just read. Each cell between them
        /// is split into two triangles for FillTriangle. Rows are read until ClearTemplate returns
        /// false, which is the only way out of the loop.
        /// </summary>
        internal static void EditOptions(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            // Fewer than two vertices per row leaves no cell to fill; a missing entry reads as 0
            // and also stops here.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2)
                return;

            FileFactory reader = new FileFactory();
            if (!reader.AttachBuilder(shading))
                return;

            // Two banks of verticesPerRow slots: bank 0 starts at index 0 and bank 1 at
            // verticesPerRow.
            FileProvider[] points = new FileProvider[verticesPerRow * 2];

            for (int i = 0; i < points.Length; i++)
            {
                points[i] = new FileProvider();
            }

            // first row
            if (!reader.ClearTemplate(points, 0, verticesPerRow, matrix, renderingIntent))
                return;

            // bank says which half holds the previous row; flipping it after each pass turns the
            // row just read into the previous row without copying. Example with verticesPerRow =
            // 3: the first pass reads into slots 3..5 and pairs them with 0..2, and the next reads
            // into 0..2 and pairs them with 3..5.
            int bank = 0;
            int oldRowStart;
            int newRowStart;
            while (true)
            {
                oldRowStart = bank * verticesPerRow;
                newRowStart = (1 - bank) * verticesPerRow;

                // new row
                if (!reader.ClearTemplate(points, newRowStart, verticesPerRow, matrix, renderingIntent))
                    return;

                // Reused for every triangle in the row, since FillTriangle only reads the three
                // references.
                FileProvider[] triangle = new FileProvider[3];

                // For column j the cell spans old j-1, old j, new j-1 and new j. The first
                // triangle is old j, new j-1, old j-1, and the second swaps old j-1 for new j, so
                // both share the diagonal from old j to new j-1. A row of 3 vertices yields 4
                // triangles for each pair of rows.
                for (int j = 1; j < verticesPerRow; j++)
                {
                    triangle[0] = points[oldRowStart + j];
                    triangle[1] = points[newRowStart + j - 1];
                    triangle[2] = points[oldRowStart + j - 1];

                    FillTriangle(surface, alpha, triangle);
                    triangle[2] = points[newRowStart + j];
                    FillTriangle(surface, alpha, triangle);
                }

                bank = 1 - bank;
            }
        }

        /// <summary>
        /// Lattice decoding identical to the int-row overload, writing through the byte-row
        /// FillTriangle.
        /// </summary>
        internal static void EditOptions(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2)
                return;

            FileFactory reader = new FileFactory();
            if (!reader.AttachBuilder(shading))
                return;

            FileProvider[] points = new FileProvider[verticesPerRow * 2];
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = new FileProvider();
            }

            // first row
            if (!reader.ClearTemplate(points, 0, verticesPerRow, matrix, renderingIntent))
                return;

            // Bank alternation as in the int-row overload: the halves of points swap roles after
            // each row.
            int bank = 0;
            int oldRowStart;
            int newRowStart;
            while (true)
            {
                oldRowStart = bank * verticesPerRow;
                newRowStart = (1 - bank) * verticesPerRow;

                // new row
                if (!reader.ClearTemplate(points, newRowStart, verticesPerRow, matrix, renderingIntent))
                    return;

                FileProvider[] triangle = new FileProvider[3];

                for (int j = 1; j < verticesPerRow; j++)
                {
                    triangle[0] = points[oldRowStart + j];
                    triangle[1] = points[newRowStart + j - 1];
                    triangle[2] = points[oldRowStart + j - 1];
                    FillTriangle(surface, alpha, triangle);
                    triangle[2] = points[newRowStart + j];
                    FillTriangle(surface, alpha, triangle);
                }

                bank = 1 - bank;
            }
        }

        /// <summary>
        /// Scan-converts one Gouraud-shaded triangle into int rows. Each vertex supplies x in
        /// valuesCount, y in handlerCollection, and three colour components in userDataLength,
        /// keywordsID and lastCaption. For every scanline, IntersectEdge finds the two crossing
        /// edges, and the colours are interpolated down those edges and then linearly across the
        /// span between them. Components are scaled by 255 and rounded into bytes.
        /// </summary>
        static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, FileProvider[] vertices)
        {
            // Vertical extent of the triangle; a triangle whose vertices share one y covers no
            // scanline and is dropped.
            double yRangeStart = vertices[0].handlerCollection;
            double yRangeEnd = vertices[0].handlerCollection;
            for (int v = 1; v < 3; v++)
            {
                if (yRangeStart > vertices[v].handlerCollection)
                {
                    yRangeStart = vertices[v].handlerCollection;
                }
                if (yRangeEnd < vertices[v].handlerCollection)
                {
                    yRangeEnd = vertices[v].handlerCollection;
                }
            }

            if (yRangeStart == yRangeEnd)
                return;

            // Rows run from the floor of the lowest y to the ceiling of the highest, clipped to 0
            // here and to the last surface row below.
            int yStart = (int)Math.Floor(yRangeStart);
            int yEnd = (int)Math.Ceiling(yRangeEnd);
            if (yStart < 0)
            {
                yStart = 0;
            }

            // shadingHeight holds the surface width and bounds each span; w2 holds the height and
            // bounds the rows.
            int shadingHeight = surface.Width;
            int w2 = surface.Height;

            byte[] rgbValue = new byte[4];
            // Room for up to three crossings per row, each with its x and three interpolated
            // components; only rows with exactly two are drawn.
            double[] edgeX = new double[3];
            double[] edgeC1 = new double[3];
            double[] edgeC2 = new double[3];
            double[] edgeC3 = new double[3];

            int[][] image = surface.Bitmap;

            rgbValue[3] = (byte)alpha;

            if (yEnd >= w2)
                yEnd = w2 - 1;

            int row, i;
            // Example: for vertices (0,0), (10,0), (0,10) at row 5, the top edge is horizontal and
            // skipped, the slanted edge gives x = 5, and the left edge gives x = 0. At row 10 both
            // remaining edges exclude their upper end, so that row gets no crossings.
            for (row = yStart; row <= yEnd; row++)
            {
                int pointCount = 0;
                for (i = 0; i < 3; i++)
                {
                    FileProvider current = vertices[i];
                    FileProvider next = vertices[(i + 1) % 3];
                    if (IntersectEdge(row, current.valuesCount, current.handlerCollection, next.valuesCount, next.handlerCollection, ref edgeX[pointCount]))
                    {
                        // Each component is interpolated along the edge by the same fraction of
                        // its y range that IntersectEdge used for x.
                        edgeC1[pointCount] = current.userDataLength + (next.userDataLength - current.userDataLength) * (row - current.handlerCollection) / (next.handlerCollection - current.handlerCollection);
                        edgeC2[pointCount] = current.keywordsID + (next.keywordsID - current.keywordsID) * (row - current.handlerCollection) / (next.handlerCollection - current.handlerCollection);
                        edgeC3[pointCount] = current.lastCaption + (next.lastCaption - current.lastCaption) * (row - current.handlerCollection) / (next.handlerCollection - current.handlerCollection);
                        pointCount++;
                    }
                }

                // Rows outside the triangle's half-open y range give no crossings and are skipped,
                // as are rows with any other count.
                if (pointCount != 2)
                    continue;

                int pointIndex1;
                int pointIndex2;
                int ind1, ind2;

                // Orders the two crossings left to right and widens the span outward to whole
                // pixels. In the row-5 example edgeX is {5, 0}, so ind1 = 0, ind2 = 5, and
                // pointIndex1 is 1, the left edge.
                if (edgeX[0] < edgeX[1])
                {
                    ind1 = (int)Math.Floor(edgeX[0]);
                    ind2 = (int)Math.Ceiling(edgeX[1]);
                    pointIndex1 = 0;
                    pointIndex2 = 1;
                }
                else
                {
                    ind1 = (int)Math.Floor(edgeX[1]);
                    ind2 = (int)Math.Ceiling(edgeX[0]);
                    pointIndex1 = 1;
                    pointIndex2 = 0;
                }

                int x_start = ind1;
                int x_end = ind2;
                // Clipping changes only which pixels are walked, not ind1 and ind2, so the colour
                // slope across the span is the same when part of it is off the surface.
                if (x_start < 0)
                {
                    x_start = 0;
                }
                if (x_end > shadingHeight)
                {
                    x_end = shadingHeight;
                }

                // Change of each component per pixel over the full unclipped span. When both
                // crossings sit on the same integer x, ind1 equals ind2, the span holds no pixels
                // and the loop below does not run.
                double deltaX = (edgeC1[pointIndex2] - edgeC1[pointIndex1]) / (ind2 - ind1);
                double deltaL = (edgeC2[pointIndex2] - edgeC2[pointIndex1]) / (ind2 - ind1);
                double deltaC = (edgeC3[pointIndex2] - edgeC3[pointIndex1]) / (ind2 - ind1);

                // Starting values are advanced by the number of pixels clipped off the left, so
                // colours continue from where the unclipped span would be.
                double curL = edgeC1[pointIndex1] + (x_start - ind1) * deltaX;
                double curA = edgeC2[pointIndex1] + (x_start - ind1) * deltaL;
                double curB = edgeC3[pointIndex1] + (x_start - ind1) * deltaC;

                for (int j = x_start; j < x_end; j++)
                {
                    // Each component advances by one pixel's step before the pixel is written.
                    curL += deltaX;
                    curA += deltaL;
                    curB += deltaC;
                    // A component of 0.5 becomes (byte)(0.5 * 255 + 0.5) = 128. The first
                    // component goes to byte 2 and the third to byte 0, so in the int they read as
                    // red, green, blue from high byte to low.
                    rgbValue[2] = (byte)(curL * 255 + 0.5);
                    rgbValue[1] = (byte)(curA * 255 + 0.5);
                    rgbValue[0] = (byte)(curB * 255 + 0.5);

                    // One pixel is four bytes, so byte offset j * 4 writes int element j of the
                    // row.
                    Buffer.BlockCopy(rgbValue, 0, image[row], j * 4, 4);
                }
            }
        }


        /// <summary>
        /// Same scan conversion as the int-row overload, with components stored in bytes 0, 1 and 2
        /// of each four-byte pixel and alpha in byte 3.
        /// </summary>
        static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, FileProvider[] vertices)
        {
            double yRangeStart = vertices[0].handlerCollection;
            double yRangeEnd = vertices[0].handlerCollection;
            for (int v = 1; v < 3; v++)
            {
                if (yRangeStart > vertices[v].handlerCollection)
                {
                    yRangeStart = vertices[v].handlerCollection;
                }
                if (yRangeEnd < vertices[v].handlerCollection)
                {
                    yRangeEnd = vertices[v].handlerCollection;
                }
            }

            if (yRangeStart == yRangeEnd)
                return;

            int yStart = (int)Math.Floor(yRangeStart);
            int yEnd = (int)Math.Ceiling(yRangeEnd);
            if (yStart < 0)
            {
                yStart = 0;
            }

            int shadingHeight = surface.Width;
            int w2 = surface.Height;

            byte[] rgbValue = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeC1 = new double[3];
            double[] edgeC2 = new double[3];
            double[] edgeC3 = new double[3];

            byte[][] image = surface.Bitmap;

            rgbValue[3] = (byte)alpha;

            if (yEnd >= w2)
                yEnd = w2 - 1;

            int row, i;
            for (row = yStart; row <= yEnd; row++)
            {
                int pointCount = 0;
                for (i = 0; i < 3; i++)
                {
                    FileProvider current = vertices[i];
                    FileProvider next = vertices[(i + 1) % 3];
                    if (IntersectEdge(row, current.valuesCount, current.handlerCollection, next.valuesCount, next.handlerCollection, ref edgeX[pointCount]))
                    {
                        edgeC1[pointCount] = current.userDataLength + (next.userDataLength - current.userDataLength) * (row - current.handlerCollection) / (next.handlerCollection - current.handlerCollection);
                        edgeC2[pointCount] = current.keywordsID + (next.keywordsID - current.keywordsID) * (row - current.handlerCollection) / (next.handlerCollection - current.handlerCollection);
                        edgeC3[pointCount] = current.lastCaption + (next.lastCaption - current.lastCaption) * (row - current.handlerCollection) / (next.handlerCollection - current.handlerCollection);
                        pointCount++;
                    }
                }

                if (pointCount != 2)
                    continue;

                int pointIndex1;
                int pointIndex2;
                int ind1, ind2;

                if (edgeX[0] < edgeX[1])
                {
                    ind1 = (int)Math.Floor(edgeX[0]);
                    ind2 = (int)Math.Ceiling(edgeX[1]);
                    pointIndex1 = 0;
                    pointIndex2 = 1;
                }
                else
                {
                    ind1 = (int)Math.Floor(edgeX[1]);
                    ind2 = (int)Math.Ceiling(edgeX[0]);
                    pointIndex1 = 1;
                    pointIndex2 = 0;
                }

                int x_start = ind1;
                int x_end = ind2;
                if (x_start < 0)
                {
                    x_start = 0;
                }
                if (x_end > shadingHeight)
                {
                    x_end = shadingHeight;
                }

                double deltaX = (edgeC1[pointIndex2] - edgeC1[pointIndex1]) / (ind2 - ind1);
                double deltaL = (edgeC2[pointIndex2] - edgeC2[pointIndex1]) / (ind2 - ind1);
                double deltaC = (edgeC3[pointIndex2] - edgeC3[pointIndex1]) / (ind2 - ind1);

                double curL = edgeC1[pointIndex1] + (x_start - ind1) * deltaX;
                double curA = edgeC2[pointIndex1] + (x_start - ind1) * deltaL;
                double curB = edgeC3[pointIndex1] + (x_start - ind1) * deltaC;

                for (int j = x_start; j < x_end; j++)
                {
                    curL += deltaX;
                    curA += deltaL;
                    curB += deltaC;
                    // The first component goes to byte 0, giving the R, G, B, A order of byte
                    // rows.
                    rgbValue[0] = (byte)(curL * 255 + 0.5);
                    rgbValue[1] = (byte)(curA * 255 + 0.5);
                    rgbValue[2] = (byte)(curB * 255 + 0.5);

                    Buffer.BlockCopy(rgbValue, 0, image[row], j * 4, 4);
                }
            }
        }

        /// <summary>
        /// Function-based fill for a surface whose bitmap is a single flat array. It tests at run
        /// time whether that array holds ints or bytes and writes with the matching layout. For a
        /// surface of neither kind, the Domain is still read but no pixel is written.
        /// </summary>
        internal static void ClearPath(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfMatrix track = GetInverseShadingMatrix(shading, matrix);

            if (track == null)
                return;
            // Domain default and the four-number requirement match the strip overloads.
            PdfCosArray format = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (format.Length < 4)
                return;
            double o1 = format.GetElementAsNumber(0);
            double p1 = format.GetElementAsNumber(1);
            double r1 = format.GetElementAsNumber(2);
            double q1 = format.GetElementAsNumber(3);

            // The row stride in the flat array is shadingHeight, which holds the surface width.
            int shadingHeight = surface.Width;
            int w2 = surface.Height;

            double[] m1 = new double[2];
            double[] color;

            byte[] rgbValue = new byte[4];
            rgbValue[3] = (byte)alpha;

            // The int layout is tried first, and the byte layout only if the surface is not an int
            // surface.
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;

            if (intSurface != null)
            {
                int[] image = intSurface.Bitmap;
                for (int i2 = 0; i2 < w2; i2++)
                {
                    for (int j2 = 0; j2 < shadingHeight; j2++)
                    {
                        double x = j2;
                        double y = i2;
                        track.TransformPoint(ref x, ref y);
                        if (x < o1 || x > p1 || y < r1 || y > q1)
                            continue;

                        m1[0] = x;
                        m1[1] = y;
                        color = shading.CalculateColor(m1);
                        shading.ColorSpace.ConvertToRgb(color, 0, rgbValue, 0, renderingIntent);
                        // Row i2 starts at element i2 * shadingHeight; the packing matches the
                        // int-row overload.
                        image[i2 * shadingHeight + j2] = (alpha << 24) + (rgbValue[0] << 16) + (rgbValue[1] << 8) + rgbValue[2];
                    }
                }
            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;

                if (byteSurface != null)
                {
                    byte[] image = byteSurface.Bitmap;

                    for (int i2 = 0; i2 < w2; i2++)
                    {
                        for (int j2 = 0; j2 < shadingHeight; j2++)
                        {
                            double x = j2;
                            double y = i2;
                            track.TransformPoint(ref x, ref y);
                            if (x < o1 || x > p1 || y < r1 || y > q1)
                                continue;

                            m1[0] = x;
                            m1[1] = y;
                            color = shading.CalculateColor(m1);
                            shading.ColorSpace.ConvertToRgb(color, 0, rgbValue, 0, renderingIntent);
                            // Byte offset is four times the pixel index; for example, column 2 of
                            // row 3 on a 10-wide surface lands at (3 * 10 + 2) * 4 = 128.
                            Buffer.BlockCopy(rgbValue, 0, image, (i2 * shadingHeight + j2) * 4, 4);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Axial fill for a flat-array surface. The palette byte order is chosen from the actual
        /// bitmap type before the palette is built, so one copy loop serves both int and byte
        /// bitmaps. If the bitmap is neither kind, nothing is drawn and the shading function is
        /// never called.
        /// </summary>
        internal static void CloseProject(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfCosArray tCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (tCoords == null || tCoords.Length < 4)
                return;

            double x0 = tCoords.GetElementAsNumber(0);
            double y0 = tCoords.GetElementAsNumber(1);
            double x1 = tCoords.GetElementAsNumber(2);
            double y1 = tCoords.GetElementAsNumber(3);

            double t0 = 0;
            double t1 = 1;
            PdfCosArray tDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (tDomain != null)
            {
                if (tDomain.Length > 1)
                {
                    t0 = tDomain.GetElementAsNumber(0);
                    t1 = tDomain.GetElementAsNumber(1);
                }
            }

            int stripWidth = surface.Width;
            int shadingHeight = surface.Height;

            double u = x1 - x0;
            double v = y1 - y0;
            double w = u * u + v * v;

            PdfMatrix m = new PdfMatrix(matrix);
            m.Invert();


            // image stays null, and the zero offsets go unused, when the surface is neither int
            // nor byte.
            Array image = null;
            int R = 0; // red
            int G = 0; // green
            int B = 0; // blue
            int A = 0; // alpha

            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                image = intSurface.Bitmap;
                A = 3; // alpha
                R = 2; // red
                G = 1; // green
                B = 0; // blue
            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    R = 0; // red
                    G = 1; // green
                    B = 2; // blue
                    A = 3; // alpha
                    image = byteSurface.Bitmap;
                }
            }

            if (image != null)
            {
                double[] tValue = new double[1];
                double[] color;
                byte[] palette = new byte[4 * valuesCount];
                byte[] colorBytes = new byte[3];

                for (int t = 0; t < valuesCount; t++)
                {
                    // Palette sampling matches the jagged overloads: entry t is t0 + (t1 - t0) * t
                    // / 256.
                    tValue[0] = ((t1 - t0) * t / (double)valuesCount + t0);
                    color = shading.CalculateColor(tValue);
                    shading.ColorSpace.ConvertToRgb(color, 0, colorBytes, 0, renderingIntent);
                    palette[4 * t + A] = (byte)alpha;
                    palette[4 * t + R] = colorBytes[0];
                    palette[4 * t + G] = colorBytes[1];
                    palette[4 * t + B] = colorBytes[2];
                }

                for (int i2 = 0; i2 < shadingHeight; i2++) // Y
                {
                    for (int j2 = 0; j2 < stripWidth; j2++) // X
                    {
                        double x = j2;
                        double y = i2;
                        m.TransformPoint(ref x, ref y);
                        // Projection onto the axis and scaling to 0..255, as in the jagged
                        // overloads.
                        int index = (int)(((x - x0) * u + (y - y0) * v) / w * (valuesCount - 1));
                        if (index < 0)
                        {
                            if (shading.Extend[0])
                            {
                                index = 0;
                            }
                            else
                            {
                                continue;
                            }
                        }
                        else if (index >= valuesCount)
                        {
                            if (shading.Extend[1])
                            {
                                index = valuesCount - 1;
                            }
                            else
                            {
                                continue;
                            }
                        }

                        // Buffer.BlockCopy addresses bytes for both array types, so the same
                        // offset (row * width + column) * 4 picks the pixel in an int or byte
                        // bitmap.
                        Buffer.BlockCopy(palette, index * 4, image, (i2 * stripWidth + j2) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Radial fill for a flat-array surface, with the same root selection as the jagged
        /// overloads and the int-or-byte layout chosen at run time, as in the flat axial filler.
        /// </summary>
        internal static void FormatNetwork(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfCosArray tCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (tCoords == null || tCoords.Length < 6)
                return;

            double x0 = tCoords.GetElementAsNumber(0);
            double y0 = tCoords.GetElementAsNumber(1);
            double r0 = tCoords.GetElementAsNumber(2);
            double x1 = tCoords.GetElementAsNumber(3);
            double y1 = tCoords.GetElementAsNumber(4);
            double r1 = tCoords.GetElementAsNumber(5);

            double t0 = 0;
            double t1 = 1;
            PdfCosArray tDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (tDomain != null)
            {
                if (tDomain.Length > 1)
                {
                    t0 = tDomain.GetElementAsNumber(0);
                    t1 = tDomain.GetElementAsNumber(1);
                }
            }

            // Depends only on Coords, so it is computed once before the surface type is examined.
            double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int stripWidth = surface.Width; // areaWidth
            int shadingHeight = surface.Height; // areaHeight

            PdfMatrix m = new PdfMatrix(matrix);
            m.Invert();

            bool flag = false;
            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    flag = true;
                }
            }


            // Offsets stay zero and image null when the surface is neither int nor byte, which
            // skips the whole fill below.
            Array image = null;
            int R = 0; // red
            int G = 0; // green
            int B = 0; // blue
            int A = 0; // alpha

            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                image = intSurface.Bitmap;
                A = 3; // alpha
                R = 2; // red
                G = 1; // green
                B = 0; // blue
            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    R = 0; // red
                    G = 1; // green
                    B = 2; // blue
                    A = 3; // alpha
                    image = byteSurface.Bitmap;
                }
            }

            if (image != null)
            {
                double[] tValue = new double[1];
                double[] color;
                byte[] palette = new byte[4 * valuesCount];
                byte[] colorBytes = new byte[3];

                for (int t = 0; t < valuesCount; t++)
                {
                    tValue[0] = ((t1 - t0) * t / (double)valuesCount + t0);
                    color = shading.CalculateColor(tValue);
                    shading.ColorSpace.ConvertToRgb(color, 0, colorBytes, 0, renderingIntent);
                    palette[4 * t + A] = (byte)alpha;
                    palette[4 * t + R] = colorBytes[0];
                    palette[4 * t + G] = colorBytes[1];
                    palette[4 * t + B] = colorBytes[2];

                }

                for (int i2 = 0; i2 < shadingHeight; i2++)
                {
                    for (int j2 = 0; j2 < stripWidth; j2++)
                    {
                        double x = j2;
                        double y = i2;
                        m.TransformPoint(ref x, ref y);
                        double b = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double c = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
                        double s;
                        int index;
                        if (a == 0)
                        {
                            s = -c / b;
                        }
                        else
                        {
                            double z = b * b - 4 * a * c;
                            if (z < 0)
                                continue;
                            double sz = Math.Sqrt(z);
                            double s1, s2;
                            if (a > 0)
                            {
                                s1 = (-b - sz) / (2 * a);
                                s2 = (-b + sz) / (2 * a);
                            }
                            else
                            {
                                s2 = (-b - sz) / (2 * a);
                                s1 = (-b + sz) / (2 * a);
                            }

                            if (flag)
                            {
                                if (s1 >= 0 || shading.Extend[0])
                                {
                                    s = s1;
                                }
                                else
                                {
                                    s = s2;
                                }
                            }
                            else
                            {
                                if (s2 <= 1 || shading.Extend[1])
                                {
                                    s = s2;
                                }
                                else
                                {
                                    s = s1;
                                }
                            }

                            if (r0 + s * (r1 - r0) < 0)
                                continue;
                        }

                        // The palette index, truncation and Extend handling are the same as in the
                        // axial filler.
                        index = (int)(s * (valuesCount - 1));
                        if (index < 0)
                        {
                            if (shading.Extend[0])
                            {
                                index = 0;
                            }
                            else
                            {
                                continue;
                            }
                        }
                        else if (index >= valuesCount)
                        {
                            if (shading.Extend[1])
                            {
                                index = valuesCount - 1;
                            }
                            else
                            {
                                continue;
                            }
                        }

                        // Same flat byte offset as the axial filler, with stripWidth as the row
                        // length.
                        Buffer.BlockCopy(palette, index * 4, image, (i2 * stripWidth + j2) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Free-form mesh decoding as in the jagged overloads, drawing through the flat-surface
        /// FillTriangle.
        /// </summary>
        internal static void AttachStream(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            FileFactory reader = new FileFactory();
            if (!reader.AttachBuilder(shading))
                return;

            // prepare three points
            FileProvider[] points = new FileProvider[] { new FileProvider(), new FileProvider(), new FileProvider() };

            while (!reader.DisconnectImage)
            {
                FileProvider vertex = new FileProvider();
                int edgeFlag = reader.ResolveSelection(vertex, matrix, renderingIntent);
                if (edgeFlag == 0)
                {
                    points[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        reader.ResolveSelection(points[i], matrix, renderingIntent);
                    }
                }
                else if (edgeFlag == 1)
                {
                    points[0] = points[1];
                    points[1] = points[2];
                    points[2] = vertex;
                }
                else
                {
                    points[1] = points[2];
                    points[2] = vertex;
                }

                // join points
                FillTriangle(surface, alpha, points);
            }
        }

        /// <summary>
        /// Lattice mesh decoding as in the jagged overloads, drawing through the flat-surface
        /// FillTriangle.
        /// </summary>
        internal static void EditOptions(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2)
                return;

            FileFactory reader = new FileFactory();
            if (!reader.AttachBuilder(shading))
                return;

            FileProvider[] points = new FileProvider[verticesPerRow * 2];
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = new FileProvider();
            }

            // first row
            if (!reader.ClearTemplate(points, 0, verticesPerRow, matrix, renderingIntent))
                return;

            int bank = 0;
            int oldRowStart;
            int newRowStart;
            while (true)
            {
                oldRowStart = bank * verticesPerRow;
                newRowStart = (1 - bank) * verticesPerRow;

                // new row
                if (!reader.ClearTemplate(points, newRowStart, verticesPerRow, matrix, renderingIntent))
                    return;

                FileProvider[] triangle = new FileProvider[3];

                for (int j = 1; j < verticesPerRow; j++)
                {
                    triangle[0] = points[oldRowStart + j];
                    triangle[1] = points[newRowStart + j - 1];
                    triangle[2] = points[oldRowStart + j - 1];
                    FillTriangle(surface, alpha, triangle);
                    triangle[2] = points[newRowStart + j];
                    FillTriangle(surface, alpha, triangle);
                }

                bank = 1 - bank;
            }
        }

        /// <summary>
        /// Scan conversion as in the jagged overloads, but the byte positions of the components and
        /// alpha are chosen from the bitmap type, and pixels are addressed by row * width + column
        /// in the flat array.
        /// </summary>
        static void FillTriangle(PdfRenderingSurface surface, int alpha, FileProvider[] vertices)
        {
            double yRangeStart = vertices[0].handlerCollection;
            double yRangeEnd = vertices[0].handlerCollection;
            for (int v = 1; v < 3; v++)
            {
                if (yRangeStart > vertices[v].handlerCollection)
                {
                    yRangeStart = vertices[v].handlerCollection;
                }
                if (yRangeEnd < vertices[v].handlerCollection)
                {
                    yRangeEnd = vertices[v].handlerCollection;
                }
            }

            if (yRangeStart == yRangeEnd)
                return;

            int yStart = (int)Math.Floor(yRangeStart);
            int yEnd = (int)Math.Ceiling(yRangeEnd);
            if (yStart < 0)
            {
                yStart = 0;
            }

            int shadingHeight = surface.Width;
            int w2 = surface.Height;

            byte[] rgbValue = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeC1 = new double[3];
            double[] edgeC2 = new double[3];
            double[] edgeC3 = new double[3];

            Array image = null;
            int R = 0; // red
            int G = 0; // green
            int B = 0; // blue
            int A = 0; // alpha

            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                image = intSurface.Bitmap;
                A = 3; // alpha
                R = 2; // red
                G = 1; // green
                B = 0; // blue
            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    R = 0; // red
                    G = 1; // green
                    B = 2; // blue
                    A = 3; // alpha
                    image = byteSurface.Bitmap;
                }
            }

            // Alpha is placed once at the offset for the detected layout, which is byte 3 for both
            // int and byte bitmaps.
            rgbValue[A] = (byte)alpha;

            if (yEnd >= w2)
                yEnd = w2 - 1;

            int row, i;
            for (row = yStart; row <= yEnd; row++)
            {
                int pointCount = 0;
                for (i = 0; i < 3; i++)
                {
                    FileProvider current = vertices[i];
                    FileProvider next = vertices[(i + 1) % 3];
                    if (IntersectEdge(row, current.valuesCount, current.handlerCollection, next.valuesCount, next.handlerCollection, ref edgeX[pointCount]))
                    {
                        edgeC1[pointCount] = current.userDataLength + (next.userDataLength - current.userDataLength) * (row - current.handlerCollection) / (next.handlerCollection - current.handlerCollection);
                        edgeC2[pointCount] = current.keywordsID + (next.keywordsID - current.keywordsID) * (row - current.handlerCollection) / (next.handlerCollection - current.handlerCollection);
                        edgeC3[pointCount] = current.lastCaption + (next.lastCaption - current.lastCaption) * (row - current.handlerCollection) / (next.handlerCollection - current.handlerCollection);
                        pointCount++;
                    }
                }

                if (pointCount != 2)
                    continue;

                int pointIndex1;
                int pointIndex2;
                int ind1, ind2;

                if (edgeX[0] < edgeX[1])
                {
                    ind1 = (int)Math.Floor(edgeX[0]);
                    ind2 = (int)Math.Ceiling(edgeX[1]);
                    pointIndex1 = 0;
                    pointIndex2 = 1;
                }
                else
                {
                    ind1 = (int)Math.Floor(edgeX[1]);
                    ind2 = (int)Math.Ceiling(edgeX[0]);
                    pointIndex1 = 1;
                    pointIndex2 = 0;
                }

                int x_start = ind1;
                int x_end = ind2;
                if (x_start < 0)
                {
                    x_start = 0;
                }
                if (x_end > shadingHeight)
                {
                    x_end = shadingHeight;
                }

                double deltaX = (edgeC1[pointIndex2] - edgeC1[pointIndex1]) / (ind2 - ind1);
                double deltaL = (edgeC2[pointIndex2] - edgeC2[pointIndex1]) / (ind2 - ind1);
                double deltaC = (edgeC3[pointIndex2] - edgeC3[pointIndex1]) / (ind2 - ind1);

                double curL = edgeC1[pointIndex1] + (x_start - ind1) * deltaX;
                double curA = edgeC2[pointIndex1] + (x_start - ind1) * deltaL;
                double curB = edgeC3[pointIndex1] + (x_start - ind1) * deltaC;

                for (int j = x_start; j < x_end; j++)
                {
                    curL += deltaX;
                    curA += deltaL;
                    curB += deltaC;
                    // The R, G and B offsets route the first component to red in either layout.
                    rgbValue[R] = (byte)(curL * 255 + 0.5);
                    rgbValue[G] = (byte)(curA * 255 + 0.5);
                    rgbValue[B] = (byte)(curB * 255 + 0.5);
                    // Byte offset (row * shadingHeight + j) * 4, with shadingHeight holding the
                    // surface width.
                    Buffer.BlockCopy(rgbValue, 0, image, (row * shadingHeight + j) * 4, 4);
                }
            }
        }
    }
}
