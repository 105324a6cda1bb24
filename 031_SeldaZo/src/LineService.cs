/*
 * Rasterizes shading descriptions read from a GraphicShading's COS dictionary into pixel bitmaps,
 * with one overload per surface shape: strip surfaces whose rows are int or byte arrays, and a
 * flat PdfRenderingSurface that is tested for its int or byte form. BatchBuildTemplate samples a
 * two-input colour function over a Domain rectangle. CloneSelection and NavigateMemory map each
 * pixel to a parameter t along an axis or between two circles and look its colour up in a
 * ShadingSteps-entry table built once per call. UnregisterBuilder and DisablePackage pull mesh
 * vertices from a DatabaseFactory and hand each triangle to AllocateAction, which fills it row by
 * row using UncheckActivity for edge crossings. Each method writes only the pixels it finds
 * covered and leaves the rest of the bitmap as it was.
 */
namespace SeldaZo
{
    using System;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;

    /// <summary>
    /// Holds only static methods and one constant, so nothing is shared between calls; every call
    /// builds its own lookup table, colour buffers and vertex objects.
    /// </summary>
    internal class LineService
    {
        /// <summary>
        /// Number of entries in the colour lookup tables of the axial and radial paths; each entry
        /// is 4 bytes, so a table is 1024 bytes, and a shading parameter t selects entry (int)(t *
        /// 255).
        /// </summary>
        internal const int ShadingSteps = 256;

        /// <summary>
        /// Builds the matrix that takes a device pixel back into the shading's own space: the
        /// device transform is inverted, the shading's optional Matrix entry is inverted, and the
        /// two inverses are combined with Multiply(matrix, true). When Matrix is absent or not an
        /// array, the default-constructed PdfMatrix is used in its place.
        /// </summary>
        private static PdfMatrix CloseTeltanex(GraphicShading self, PdfMatrix transform)
        {
            PdfMatrix shadingMatrix = new PdfMatrix();
            PdfCosArray matrixArray = self.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (matrixArray != null)
            {
                // Elements 0 to 5 are passed positionally to the six-number PdfMatrix constructor.
                shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
            }

            // Invert is applied to freshly constructed matrices built from transform and
            // shadingMatrix, never to transform itself.
            PdfMatrix patternMatrix = new PdfMatrix(transform);
            patternMatrix.Invert();
            PdfMatrix matrix = new PdfMatrix(shadingMatrix);
            matrix.Invert();
            patternMatrix.Multiply(matrix, true);
            return patternMatrix;
        }

        /// <summary>
        /// Finds where the edge from (x1, y1) to (x2, y2) crosses the row y = scanLine, writes that
        /// x into intersection and returns true; it returns false, leaving intersection unchanged,
        /// when there is no single crossing. The y range test is inclusive at both ends, so a row
        /// through an endpoint is a hit for every edge meeting there.
        /// </summary>
        private static bool UncheckActivity(int scanLine, double x1, double y1, double x2, double y2, ref double intersection)
        {
            // A horizontal edge has no single crossing point, and the interpolation below would
            // divide by zero.
            if (y1 == y2)
            {
                return false;
            }

            // The range test is written for both edge directions, so the order of the endpoints
            // does not matter.
            if (y1 < y2)
            {
                if ((scanLine < y1) || (scanLine > y2))
                {
                    return false;
                }
            }
            else
            {
                if ((scanLine < y2) || (scanLine > y1))
                {
                    return false;
                }
            }

            // Linear interpolation along the edge: for (2, 0) to (6, 8) and scanLine 5, x = 2 + 4
            // * 5 / 8 = 4.5.
            intersection = x1 + (((x2 - x1) * (scanLine - y1)) / (y2 - y1));

            return true;
        }

        /// <summary>
        /// Fills an int-row strip surface from a shading whose colour is a function of two inputs:
        /// each pixel position (i, j) is taken back into shading space with CloseTeltanex, and if
        /// it lands inside the Domain rectangle [xmin xmax ymin ymax] the pair (x, y) is passed to
        /// CalculateColor and converted to RGB. Pixels outside the rectangle are not written.
        /// </summary>
        internal static void BatchBuildTemplate(GraphicShading self, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int opacity, int conversionOptions)
        {
            PdfMatrix pattern = CloseTeltanex(self, transform);

            if (pattern == null)
            {
                return;
            }

            // Domain must hold four numbers; with fewer, or with no array, nothing is drawn.
            PdfCosArray domainArray = self.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domainArray == null || domainArray.Length < 4)
            {
                return;
            }

            double axial1 = domainArray.GetElementAsNumber(0);
            double axial2 = domainArray.GetElementAsNumber(1);
            double axial3 = domainArray.GetElementAsNumber(2);
            double axial4 = domainArray.GetElementAsNumber(3);

            int axis1 = surface.Width;
            int axis4 = surface.Height;

            // color and rgb are allocated once and reused for every pixel, so CalculateColor and
            // ConvertToRgb are handed the same buffers each time.
            double[] color = new double[2];
            double[] components;

            byte[] rgb = new byte[4];
            rgb[3] = (byte)opacity;

            int[][] image = surface.Bitmap;
            // j walks rows and i walks columns; surface.Bitmap is indexed [row][column].
            for (int j = 0; j < axis4; j++)
            {
                for (int i = 0; i < axis1; i++)
                {
                    double x = i;
                    double y = j;
                    // Maps the device pixel into shading space in place; from here x and y are
                    // Domain coordinates.
                    pattern.TransformPoint(ref x, ref y);
                    if ((x >= axial1) && (x <= axial2) && (y >= axial3) && (y <= axial4))
                    {
                        color[0] = x;
                        color[1] = y;
                        // The function input is the shading-space point itself; ConvertToRgb then
                        // fills rgb[0], rgb[1] and rgb[2], read below as red, green and blue.
                        components = self.CalculateColor(color);
                        self.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionOptions);
                        // Packs alpha, red, green and blue from high byte to low: opacity 255 and
                        // rgb (255, 128, 0) give the bit pattern 0xFFFF8000. Shifting 255 left by
                        // 24 sets the sign bit, so fully opaque pixels are negative ints.
                        image[j][i] = (opacity << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                    }
                }
            }
        }

        /// <summary>
        /// Same sampling as the int-row overload, but each pixel takes four bytes in its row, and
        /// rgb is copied as it stands: the three converted bytes in ConvertToRgb order, then
        /// opacity.
        /// </summary>
        internal static void BatchBuildTemplate(GraphicShading self, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int opacity, int conversionOptions)
        {
            PdfMatrix pattern = CloseTeltanex(self, transform);

            if (pattern == null)
            {
                return;
            }

            PdfCosArray domainArray = self.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domainArray == null || domainArray.Length < 4)
            {
                return;
            }

            double axial1 = domainArray.GetElementAsNumber(0);
            double axial2 = domainArray.GetElementAsNumber(1);
            double axial3 = domainArray.GetElementAsNumber(2);
            double axial4 = domainArray.GetElementAsNumber(3);

            int axis1 = surface.Width;
            int axis4 = surface.Height;

            double[] color = new double[2];
            double[] components;
            byte[] rgb = new byte[4];
            // The fourth byte carries opacity and is copied together with the three colour bytes
            // for every written pixel.
            rgb[3] = (byte)opacity;

            byte[][] image = surface.Bitmap;
            for (int j = 0; j < axis4; j++)
            {
                for (int i = 0; i < axis1; i++)
                {
                    double x = i;
                    double y = j;
                    pattern.TransformPoint(ref x, ref y);
                    if ((x >= axial1) && (x <= axial2) && (y >= axial3) && (y <= axial4))
                    {
                        color[0] = x;
                        color[1] = y;
                        components = self.CalculateColor(color);
                        self.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionOptions);
                        // Byte offset i * 4 selects column i in a row that stores four bytes per
                        // pixel.
                        Buffer.BlockCopy(rgb, 0, image[j], (i * 4), 4);
                    }
                }
            }
        }

        /// <summary>
        /// Draws an axial gradient: Coords [x0 y0 x1 y1] give the axis, every pixel is projected
        /// onto it, and the colour for that position is looked up in a precomputed table. Extend[0]
        /// and Extend[1] decide whether pixels before the start or past the end take the end colour
        /// or are left untouched.
        /// </summary>
        internal static void CloneSelection(GraphicShading self, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int opacity, int conversionOptions)
        {
            PdfCosArray coordsArray = self.CosShading[PdfNames.Coords] as PdfCosArray;
            // Fewer than four coordinates give no axis, and nothing is drawn.
            if (coordsArray == null || coordsArray.Length < 4)
            {
                return;
            }

            double axial1 = coordsArray.GetElementAsNumber(0);
            double axial2 = coordsArray.GetElementAsNumber(1);
            double axial3 = coordsArray.GetElementAsNumber(2);
            double axial4 = coordsArray.GetElementAsNumber(3);

            double t1 = 0;
            double t2 = 1;
            // Domain is optional here; when absent or shorter than two entries the table spans
            // function inputs 0 to 1.
            PdfCosArray domainArray = self.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domainArray != null)
            {
                if (domainArray.Length > 1)
                {
                    t1 = domainArray.GetElementAsNumber(0);
                    t2 = domainArray.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            double dx = axial3 - axial1;
            double dy = axial4 - axial2;
            // Squared axis length, the divisor that normalises the projection below to 0 at the
            // first point and 1 at the second.
            double d2 = (dx * dx) + (dy * dy);

            // Only the device transform is inverted here; unlike BatchBuildTemplate, no shading
            // Matrix entry is applied, so Coords are taken in the space that transform maps from.
            PdfMatrix matrix = new PdfMatrix(transform);
            matrix.Invert();

            PdfStripRenderingSurface<int> site = surface;
            int[][] image = site.Bitmap;

            // Byte positions within a 4-byte pixel; the order B, G, R, A reads back as 0xAARRGGBB
            // when copied into an int on a little-endian machine, matching the packing in
            // BatchBuildTemplate.
            int blue = 0;
            int green = 1;
            int red = 2;
            int alpha = 3;
            double[] color = new double[1];
            double[] components;

            // Lookup table of ShadingSteps entries, 4 bytes each, filled before the pixel loop so
            // each pixel costs one index computation and one copy rather than a function
            // evaluation and a colour conversion.
            byte[] shadingBuffer = new byte[4 * ShadingSteps];
            byte[] rgb = new byte[3];
            for (int i = 0; i < ShadingSteps; i++)
            {
                // Entry i uses input t1 + (t2 - t1) * i / 256: with Domain 0 to 1, entry 128 is
                // the colour at 0.5 and entry 255 the colour at about 0.996.
                color[0] = (((t2 - t1) * i) / 256.0) + t1;
                components = self.CalculateColor(color);
                self.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionOptions);
                shadingBuffer[4 * i + alpha] = (byte)opacity;
                shadingBuffer[4 * i + red] = rgb[0];
                shadingBuffer[4 * i + green] = rgb[1];
                shadingBuffer[4 * i + blue] = rgb[2];
            }

            for (int j = 0; j < height; j++)
            {
                for (int i = 0; i < width; i++)
                {
                    double x = i;
                    double y = j;
                    matrix.TransformPoint(ref x, ref y);
                    // Projects the pixel onto the axis, ((p - p0) . d) / |d|^2, and scales it to a
                    // table index. With axis (0, 0) to (100, 0), the point (50, 20) gives 0.5 and
                    // index (int)127.5 = 127. The cast truncates toward zero, so projections
                    // between -1/255 and 0 also give index 0 without consulting Extend.
                    int index = (int)(((((x - axial1) * dx) + ((y - axial2) * dy)) / d2) * 255);
                    // Before the start of the axis: painted with entry 0 only when Extend[0] is
                    // set, otherwise the pixel keeps its existing value.
                    if (index < 0)
                    {
                        if (!self.Extend[0])
                        {
                            continue;
                        }

                        index = 0;
                    }
                    else if (index >= ShadingSteps)
                    {
                        if (!self.Extend[1])
                        {
                            continue;
                        }

                        index = 255;
                    }

                    // Copies one 4-byte entry into the row; for an int[] row the byte offset i * 4
                    // is exactly element i.
                    Buffer.BlockCopy(shadingBuffer, index * 4, image[j], i * 4, 4);
                }
            }
        }

        /// <summary>
        /// Same axial algorithm as the int-row overload, writing four bytes per pixel into byte
        /// rows.
        /// </summary>
        internal static void CloneSelection(GraphicShading self, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int opacity, int conversionOptions)
        {
            PdfCosArray coordsArray = self.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coordsArray == null || coordsArray.Length < 4)
            {
                return;
            }

            double axial1 = coordsArray.GetElementAsNumber(0);
            double axial2 = coordsArray.GetElementAsNumber(1);
            double axial3 = coordsArray.GetElementAsNumber(2);
            double axial4 = coordsArray.GetElementAsNumber(3);

            double t1 = 0;
            double t2 = 1;
            PdfCosArray domainArray = self.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domainArray != null)
            {
                if (domainArray.Length > 1)
                {
                    t1 = domainArray.GetElementAsNumber(0);
                    t2 = domainArray.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            double dx = axial3 - axial1;
            double dy = axial4 - axial2;
            double d2 = (dx * dx) + (dy * dy);

            PdfMatrix matrix = new PdfMatrix(transform);
            matrix.Invert();

            int blue = 0;
            int green = 1;
            int red = 2;
            int alpha = 3;

            byte[][] image = surface.Bitmap;

            double[] color = new double[1];
            double[] components;

            byte[] shadingBuffer = new byte[4 * ShadingSteps];
            byte[] rgb = new byte[3];

            for (int i = 0; i < ShadingSteps; i++)
            {
                color[0] = (((t2 - t1) * i) / 256.0) + t1;
                components = self.CalculateColor(color);
                self.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionOptions);
                // The three converted components land at byte offsets 0, 1 and 2 in the order
                // ConvertToRgb returns them, with opacity at offset 3.
                shadingBuffer[(4 * i) + alpha] = (byte)opacity;
                shadingBuffer[(4 * i) + blue] = rgb[0];
                shadingBuffer[(4 * i) + green] = rgb[1];
                shadingBuffer[(4 * i) + red] = rgb[2];
            }

            for (int j = 0; j < height; j++)
            {
                for (int i = 0; i < width; i++)
                {
                    double x = i;
                    double y = j;
                    matrix.TransformPoint(ref x, ref y);
                    int index = (int)(((((x - axial1) * dx) + ((y - axial2) * dy)) / d2) * 255);
                    if (index < 0)
                    {
                        if (!self.Extend[0])
                        {
                            continue;
                        }

                        index = 0;
                    }
                    else if (index >= ShadingSteps)
                    {
                        if (!self.Extend[1])
                        {
                            continue;
                        }

                        index = 255;
                    }

                    Buffer.BlockCopy(shadingBuffer, index * 4, image[j], i * 4, 4);
                }
            }
        }

        /// <summary>
        /// Draws a radial gradient between two circles, Coords [x0 y0 r0 x1 y1 r1]. For each pixel
        /// p it finds t such that p lies on the circle with centre c0 + t(c1 - c0) and radius r0 +
        /// t(r1 - r0), then colours it from the same table as the axial path. Squaring |p - c(t)| =
        /// r(t) gives the quadratic dr t^2 + b t + c = 0 solved below.
        /// </summary>
        internal static void NavigateMemory(GraphicShading self, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int opacity, int conversionOptions)
        {
            PdfCosArray coordsArray = self.CosShading[PdfNames.Coords] as PdfCosArray;
            // Six coordinates are required; with fewer nothing is drawn.
            if (coordsArray == null || coordsArray.Length < 6)
            {
                return;
            }

            double cx1 = coordsArray.GetElementAsNumber(0);
            double cy1 = coordsArray.GetElementAsNumber(1);
            double radius1 = coordsArray.GetElementAsNumber(2);
            double cx2 = coordsArray.GetElementAsNumber(3);
            double cy2 = coordsArray.GetElementAsNumber(4);
            double radius2 = coordsArray.GetElementAsNumber(5);

            double t1 = 0;
            double t2 = 1;
            PdfCosArray domainArray = self.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domainArray != null)
            {
                if (domainArray.Length > 1)
                {
                    t1 = domainArray.GetElementAsNumber(0);
                    t2 = domainArray.GetElementAsNumber(1);
                }
            }

            // Leading coefficient of the quadratic, |c0 - c1|^2 - (r0 - r1)^2; it is zero exactly
            // when the centre distance equals the radius difference, and the equation then becomes
            // linear.
            double dr = (cx1 - cx2) * (cx1 - cx2) + (cy1 - cy2) * (cy1 - cy2) - (radius1 - radius2) * (radius1 - radius2);

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix matrix = new PdfMatrix(transform);
            matrix.Invert();

            // swap is set when the first circle is larger and the second lies inside it, that is,
            // the centre distance (truncated to an int) is less than r0 - r1; root selection below
            // then prefers the smaller root.
            bool swap = false;
            if (radius1 > radius2)
            {
                int tmpR = (int)Math.Sqrt((cx1 - cx2) * (cx1 - cx2) + (cy1 - cy2) * (cy1 - cy2));
                if (tmpR < radius1 - radius2)
                {
                    swap = true;
                }
            }

            PdfStripRenderingSurface<int> surface2 = surface;
            int[][] image = surface2.Bitmap;

            int blue = 0;
            int green = 1;
            int red = 2;
            int alpha = 3;
            double[] color = new double[1];
            double[] components;
            byte[] shadingBuffer = new byte[4 * ShadingSteps];
            byte[] value = new byte[3];
            // Same table layout as the axial path: entry i holds the colour for t1 + (t2 - t1) * i
            // / 256, alpha at offset 3.
            for (int i = 0; i < ShadingSteps; i++)
            {
                color[0] = (((t2 - t1) * i) / 256.0) + t1;
                components = self.CalculateColor(color);
                self.ColorSpace.ConvertToRgb(components, 0, value, 0, conversionOptions);
                shadingBuffer[4 * i + alpha] = (byte)opacity;
                shadingBuffer[4 * i + red] = value[0];
                shadingBuffer[4 * i + green] = value[1];
                shadingBuffer[4 * i + blue] = value[2];
            }

            for (int j = 0; j < height; j++)
            {
                for (int i = 0; i < width; i++)
                {
                    double x = i;
                    double y = j;
                    matrix.TransformPoint(ref x, ref y);
                    double t;
                    // Linear and constant coefficients for this pixel: b = -2((p - c0) . (c1 - c0)
                    // + r0 (r1 - r0)) and c = |p - c0|^2 - r0^2.
                    double b = -2 * ((x - cx1) * (cx2 - cx1) + (y - cy1) * (cy2 - cy1) + radius1 * (radius2 - radius1));
                    double c = (x - cx1) * (x - cx1) + (y - cy1) * (y - cy1) - radius1 * radius1;
                    // Linear case: t = -c / b; no radius check follows on this branch.
                    if (dr == 0)
                    {
                        t = -c / b;
                    }
                    else
                    {
                        // A negative discriminant means no circle of the family passes through
                        // this pixel, so it is left untouched.
                        double e = b * b - 4 * dr * c;
                        if (e < 0)
                        {
                            continue;
                        }

                        double sqrtE = Math.Sqrt(e);
                        double t0;
                        double t1Root;
                        // The roots are ordered so that t1Root is always the larger one: dividing
                        // by a negative dr flips which of -b - sqrtE and -b + sqrtE gives the
                        // bigger value.
                        if (dr > 0)
                        {
                            t0 = (-b - sqrtE) / (2 * dr);
                            t1Root = (-b + sqrtE) / (2 * dr);
                        }
                        else
                        {
                            t1Root = (-b - sqrtE) / (2 * dr);
                            t0 = (-b + sqrtE) / (2 * dr);
                        }

                        // With swap set, the smaller root is used unless it is below 0 and
                        // Extend[0] is off; otherwise the larger root is used unless it is above 1
                        // and Extend[1] is off.
                        if (swap)
                        {
                            if ((t0 < 0) && !self.Extend[0])
                            {
                                t = t1Root;
                            }
                            else
                            {
                                t = t0;
                            }
                        }
                        else
                        {
                            if ((t1Root > 1) && !self.Extend[1])
                            {
                                t = t0;
                            }
                            else
                            {
                                t = t1Root;
                            }
                        }

                        // A t whose interpolated radius is negative has no real circle, so the
                        // pixel is skipped.
                        if (radius1 + t * (radius2 - radius1) < 0)
                        {
                            continue;
                        }
                    }

                    // Worked case: concentric circles at (0, 0) with radii 0 and 100 and pixel
                    // (50, 0) give dr = -10000, b = 0, c = 2500, e = 1e8, sqrtE = 1e4, so t1Root =
                    // 0.5 and t0 = -0.5; t = 0.5, radius 50, index (int)127.5 = 127.
                    int index = (int)(t * 255);
                    if (index < 0)
                    {
                        if (!self.Extend[0])
                        {
                            continue;
                        }

                        index = 0;
                    }

                    // Past the table end: painted with the last entry, ShadingSteps - 1, only when
                    // Extend[1] is set; a pixel already clamped to 0 above cannot reach this
                    // branch.
                    if (index >= ShadingSteps)
                    {
                        if (!self.Extend[1])
                        {
                            continue;
                        }

                        index = ShadingSteps - 1;
                    }

                    // Copies the 4-byte table entry to column i of row j.
                    Buffer.BlockCopy(shadingBuffer, index * 4, image[j], i * 4, 4);
                }
            }
        }

        /// <summary>
        /// Same radial algorithm as the int-row overload; the channel offsets put the converted
        /// components at bytes 0, 1 and 2 in ConvertToRgb order with opacity at byte 3.
        /// </summary>
        internal static void NavigateMemory(GraphicShading self, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int opacity, int conversionOptions)
        {
            PdfCosArray coordsArray = self.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coordsArray == null || coordsArray.Length < 6)
            {
                return;
            }

            double cx1 = coordsArray.GetElementAsNumber(0);
            double cy1 = coordsArray.GetElementAsNumber(1);
            double radius1 = coordsArray.GetElementAsNumber(2);
            double cx2 = coordsArray.GetElementAsNumber(3);
            double cy2 = coordsArray.GetElementAsNumber(4);
            double radius2 = coordsArray.GetElementAsNumber(5);

            double t1 = 0;
            double t2 = 1;
            PdfCosArray domainArray = self.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domainArray != null)
            {
                if (domainArray.Length > 1)
                {
                    t1 = domainArray.GetElementAsNumber(0);
                    t2 = domainArray.GetElementAsNumber(1);
                }
            }

            double dr = (cx1 - cx2) * (cx1 - cx2) + (cy1 - cy2) * (cy1 - cy2) - (radius1 - radius2) * (radius1 - radius2);

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix matrix = new PdfMatrix(transform);
            matrix.Invert();

            bool swap = false;
            if (radius1 > radius2)
            {
                int tmpR = (int)Math.Sqrt((cx1 - cx2) * (cx1 - cx2) + (cy1 - cy2) * (cy1 - cy2));
                if (tmpR < radius1 - radius2)
                {
                    swap = true;
                }
            }

            int blue = 2;
            int green = 1;
            int red = 0;
            int alpha = 3;

            byte[][] image = surface.Bitmap;

            double[] color = new double[1];
            double[] components;

            byte[] shadingBuffer = new byte[4 * ShadingSteps];
            byte[] value = new byte[3];
            for (int i = 0; i < ShadingSteps; i++)
            {
                color[0] = (((t2 - t1) * i) / 256.0) + t1;
                components = self.CalculateColor(color);
                self.ColorSpace.ConvertToRgb(components, 0, value, 0, conversionOptions);
                shadingBuffer[(4 * i) + alpha] = (byte)opacity;
                shadingBuffer[(4 * i) + red] = value[0];
                shadingBuffer[(4 * i) + green] = value[1];
                shadingBuffer[(4 * i) + blue] = value[2];
            }

            for (int j = 0; j < height; j++)
            {
                for (int i = 0; i < width; i++)
                {
                    double x = i;
                    double y = j;
                    matrix.TransformPoint(ref x, ref y);
                    double t;
                    double b = -2 * ((x - cx1) * (cx2 - cx1) + (y - cy1) * (cy2 - cy1) + radius1 * (radius2 - radius1));
                    double c = (x - cx1) * (x - cx1) + (y - cy1) * (y - cy1) - radius1 * radius1;
                    if (dr == 0)
                    {
                        t = -c / b;
                    }
                    else
                    {
                        double e = b * b - 4 * dr * c;
                        if (e < 0)
                        {
                            continue;
                        }

                        double sqrtE = Math.Sqrt(e);
                        double t0;
                        double t1Root;
                        if (dr > 0)
                        {
                            t0 = (-b - sqrtE) / (2 * dr);
                            t1Root = (-b + sqrtE) / (2 * dr);
                        }
                        else
                        {
                            t1Root = (-b - sqrtE) / (2 * dr);
                            t0 = (-b + sqrtE) / (2 * dr);
                        }

                        if (swap)
                        {
                            if ((t0 < 0) && !self.Extend[0])
                            {
                                t = t1Root;
                            }
                            else
                            {
                                t = t0;
                            }
                        }
                        else
                        {
                            if ((t1Root > 1) && !self.Extend[1])
                            {
                                t = t0;
                            }
                            else
                            {
                                t = t1Root;
                            }
                        }

                        if (radius1 + t * (radius2 - radius1) < 0)
                        {
                            continue;
                        }
                    }

                    int index = (int)(t * 255);
                    if (index < 0)
                    {
                        if (!self.Extend[0])
                        {
                            continue;
                        }

                        index = 0;
                    }

                    if (index >= ShadingSteps)
                    {
                        if (!self.Extend[1])
                        {
                            continue;
                        }

                        index = ShadingSteps - 1;
                    }

                    Buffer.BlockCopy(shadingBuffer, index * 4, image[j], i * 4, 4);
                }
            }
        }

        /// <summary>
        /// Draws a free-form triangle mesh: the DatabaseFactory is prepared from the shading by
        /// BatchBuildProject, then vertices are read one at a time with AttachAssistant until
        /// AddPackage turns true, and one triangle is drawn per loop pass. The value
        /// AttachAssistant returns decides how the new vertex combines with the previous triangle.
        /// </summary>
        internal static void UnregisterBuilder(GraphicShading self, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int opacity, int conversionOptions)
        {
            DatabaseFactory dbPageFactory = new DatabaseFactory();
            // If the factory cannot be prepared from this shading, nothing is drawn.
            if (!dbPageFactory.BatchBuildProject(self))
            {
                return;
            }

            TreeNodeAttribute line1 = new TreeNodeAttribute();
            TreeNodeAttribute line2 = new TreeNodeAttribute();
            TreeNodeAttribute line3 = new TreeNodeAttribute();

            // The three objects here serve as read targets whenever a fresh triangle starts, so
            // the array both holds the current triangle and supplies vertex objects to overwrite.
            TreeNodeAttribute[] triangle = new TreeNodeAttribute[3] { line1, line2, line3 };

            while (!dbPageFactory.AddPackage)
            {
                TreeNodeAttribute tmp = new TreeNodeAttribute();
                int retVal = dbPageFactory.AttachAssistant(tmp, transform, conversionOptions);
                // Result 0: tmp becomes the first vertex and the next two vertices are read
                // straight into the objects already at triangle[1] and triangle[2], overwriting
                // them.
                if (retVal == 0)
                {
                    triangle[0] = tmp;
                    for (int i = 1; i < 3; i++)
                    {
                        retVal = dbPageFactory.AttachAssistant(triangle[i], transform, conversionOptions);
                    }
                }
                else
                {
                    // Result 1 keeps the previous triangle's last two vertices; any other non-zero
                    // result keeps triangle[0] and the previous last vertex. Either way tmp
                    // becomes the third vertex, so after (A, B, C) a vertex D read with result 1
                    // gives (B, C, D), and with another non-zero result (A, C, D).
                    if (retVal == 1)
                    {
                        triangle[0] = triangle[1];
                    }

                    triangle[1] = triangle[2];
                    triangle[2] = tmp;
                }

                // Drawn after every pass, including one that has just read a fresh triangle's
                // three vertices.
                AllocateAction(surface, opacity, triangle);
            }
        }

        /// <summary>
        /// Same mesh walk as the int-row overload, drawing into byte rows.
        /// </summary>
        internal static void UnregisterBuilder(GraphicShading self, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int opacity, int conversionOptions)
        {
            DatabaseFactory dbPageFactory = new DatabaseFactory();
            if (!dbPageFactory.BatchBuildProject(self))
            {
                return;
            }

            TreeNodeAttribute line1 = new TreeNodeAttribute();
            TreeNodeAttribute line2 = new TreeNodeAttribute();
            TreeNodeAttribute line3 = new TreeNodeAttribute();

            TreeNodeAttribute[] triangle = new TreeNodeAttribute[3] { line1, line2, line3 };

            while (!dbPageFactory.AddPackage)
            {
                TreeNodeAttribute tmp = new TreeNodeAttribute();
                int retVal = dbPageFactory.AttachAssistant(tmp, transform, conversionOptions);
                if (retVal == 0)
                {
                    triangle[0] = tmp;
                    for (int i = 1; i < 3; i++)
                    {
                        dbPageFactory.AttachAssistant(triangle[i], transform, conversionOptions);
                    }
                }
                else
                {
                    if (retVal == 1)
                    {
                        triangle[0] = triangle[1];
                    }

                    triangle[1] = triangle[2];
                    triangle[2] = tmp;
                }

                AllocateAction(surface, opacity, triangle);
            }
        }

        /// <summary>
        /// Draws a lattice mesh: vertices arrive a row at a time, VerticesPerRow per row, and each
        /// pair of adjacent rows is cut into two triangles per cell. Only two rows are held, in one
        /// array of 2 * VerticesPerRow vertices whose halves alternate between the previous row and
        /// the row being read.
        /// </summary>
        internal static void DisablePackage(GraphicShading self, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int opacity, int conversionOptions)
        {
            int verticesPerRow = (int)self.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            // At least two vertices per row are needed to form a cell; a missing entry reads as 0
            // and also draws nothing.
            if (verticesPerRow < 2)
            {
                return;
            }

            DatabaseFactory dbPageFactory = new DatabaseFactory();
            if (!dbPageFactory.BatchBuildProject(self))
            {
                return;
            }

            TreeNodeAttribute[] treeNodes = new TreeNodeAttribute[verticesPerRow * 2];
            for (int i = 0; i < treeNodes.Length; i++)
            {
                treeNodes[i] = new TreeNodeAttribute();
            }

            // Reads the first row into the lower half; if it cannot be read, nothing is drawn.
            if (!dbPageFactory.AttachFunction(treeNodes, 0, verticesPerRow, transform, conversionOptions))
            {
                return;
            }

            int row = 0;
            // Ends only when AttachFunction cannot read a further row.
            for (; ;)
            {
                // offset0 is the half holding the row already read and offset1 the half about to
                // be overwritten: row 0 gives offsets 0 and n, row 1 gives n and 0.
                int offset0 = row * verticesPerRow;
                int offset1 = (1 - row) * verticesPerRow;
                if (!dbPageFactory.AttachFunction(treeNodes, offset1, verticesPerRow, transform, conversionOptions))
                {
                    return;
                }

                TreeNodeAttribute[] triangle = new TreeNodeAttribute[3];
                // For cell i, with previous row v and new row w, the triangles are (v[i], w[i-1],
                // v[i-1]) and (v[i], w[i-1], w[i]), splitting the cell along v[i] to w[i-1]; with
                // three vertices per row each row pair yields four triangles.
                for (int i = 1; i < verticesPerRow; i++)
                {
                    triangle[0] = treeNodes[offset0 + i];
                    triangle[1] = treeNodes[offset1 + i - 1];
                    triangle[2] = treeNodes[offset0 + i - 1];
                    AllocateAction(surface, opacity, triangle);
                    // Only the third vertex changes, so the two triangles share the diagonal edge.
                    triangle[2] = treeNodes[offset1 + i];
                    AllocateAction(surface, opacity, triangle);
                }

                // The row just read becomes the previous row, and the other half is reused for the
                // next read.
                row = 1 - row;
            }
        }

        /// <summary>
        /// Same lattice walk as the int-row overload, drawing into byte rows.
        /// </summary>
        internal static void DisablePackage(GraphicShading self, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int opacity, int conversionOptions)
        {
            int verticesPerRow = (int)self.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2)
            {
                return;
            }

            DatabaseFactory dbPageFactory = new DatabaseFactory();
            if (!dbPageFactory.BatchBuildProject(self))
            {
                return;
            }

            TreeNodeAttribute[] treeNodes = new TreeNodeAttribute[verticesPerRow * 2];
            for (int i = 0; i < treeNodes.Length; i++)
            {
                treeNodes[i] = new TreeNodeAttribute();
            }

            if (!dbPageFactory.AttachFunction(treeNodes, 0, verticesPerRow, transform, conversionOptions))
            {
                return;
            }

            int row = 0;
            for (; ;)
            {
                int offset0 = row * verticesPerRow;
                int offset1 = (1 - row) * verticesPerRow;
                if (!dbPageFactory.AttachFunction(treeNodes, offset1, verticesPerRow, transform, conversionOptions))
                {
                    return;
                }

                TreeNodeAttribute[] triangle = new TreeNodeAttribute[3];
                for (int i = 1; i < verticesPerRow; i++)
                {
                    triangle[0] = treeNodes[offset0 + i];
                    triangle[1] = treeNodes[offset1 + i - 1];
                    triangle[2] = treeNodes[offset0 + i - 1];
                    AllocateAction(surface, opacity, triangle);
                    triangle[2] = treeNodes[offset1 + i];
                    AllocateAction(surface, opacity, triangle);
                }

                row = 1 - row;
            }
        }

        /// <summary>
        /// Fills one triangle with colours blended across it: for each covered row the edge
        /// crossings come from UncheckActivity, each crossing takes a colour interpolated along its
        /// edge, and the span between two crossings is filled with colours interpolated across it.
        /// activeNode is used as a vertex's y, dataPosition as its x, and previousVersion,
        /// firstUserData and syncObjectHeader as its red, green and blue, scaled by 255 when
        /// written; coordinates are compared directly with pixel rows and columns.
        /// </summary>
        private static void AllocateAction(PdfStripRenderingSurface<int> surface, int opacity, TreeNodeAttribute[] vertices)
        {
            double yCoorMin = vertices[0].activeNode;
            double yCoorMax = vertices[0].activeNode;
            for (int i = 1; i < 3; i++)
            {
                if (yCoorMin > vertices[i].activeNode)
                {
                    yCoorMin = vertices[i].activeNode;
                }

                if (yCoorMax < vertices[i].activeNode)
                {
                    yCoorMax = vertices[i].activeNode;
                }
            }

            // A triangle whose vertices share one y covers no area on any row, so nothing is
            // drawn.
            if (yCoorMin == yCoorMax)
            {
                return;
            }

            // The row range is widened outward with Floor and Ceiling, then clipped to the
            // surface: y values 2.4 and 7.6 visit rows 2 through 8.
            int yMin = (int)Math.Floor(yCoorMin);
            int yMax = (int)Math.Ceiling(yCoorMax);
            if (yMin < 0)
            {
                yMin = 0;
            }

            int width = surface.Width;
            int height = surface.Height;

            byte[] buffer = new byte[4];
            double[] xCoorArray = new double[3];
            double[] greenValues = new double[3];
            double[] redValues = new double[3];
            double[] blueValues = new double[3];

            int blue = 0;
            int green = 1;
            int red = 2;
            int alpha = 3;

            int[][] g2 = surface.Bitmap;

            buffer[alpha] = (byte)opacity;

            // Clipping the last row at height - 1 keeps i a valid index into g2.
            if (yMax >= height)
            {
                yMax = height - 1;
            }

            for (int i = yMin; i <= yMax; i++)
            {
                // coorCounter counts the edges crossing this row; xCoorArray has room for three
                // because a row through a vertex is matched by both edges meeting there.
                int coorCounter = 0;
                for (int j = 0; j < 3; j++)
                {
                    TreeNodeAttribute treeNodeAttribute1 = vertices[j];
                    TreeNodeAttribute treeNodeAttribute2 = vertices[(j + 1) % 3];

                    if (!UncheckActivity(i, treeNodeAttribute1.dataPosition, treeNodeAttribute1.activeNode, treeNodeAttribute2.dataPosition, treeNodeAttribute2.activeNode, ref xCoorArray[coorCounter]))
                    {
                        continue;
                    }

                    // The colour at a crossing uses the same fraction (i - y1) / (y2 - y1) as its
                    // x position, so colour varies linearly along each edge.
                    redValues[coorCounter] = treeNodeAttribute1.previousVersion + (((treeNodeAttribute2.previousVersion - treeNodeAttribute1.previousVersion) * (i - treeNodeAttribute1.activeNode)) / (treeNodeAttribute2.activeNode - treeNodeAttribute1.activeNode));
                    greenValues[coorCounter] = treeNodeAttribute1.firstUserData + (((treeNodeAttribute2.firstUserData - treeNodeAttribute1.firstUserData) * (i - treeNodeAttribute1.activeNode)) / (treeNodeAttribute2.activeNode - treeNodeAttribute1.activeNode));
                    blueValues[coorCounter] = treeNodeAttribute1.syncObjectHeader + (((treeNodeAttribute2.syncObjectHeader - treeNodeAttribute1.syncObjectHeader) * (i - treeNodeAttribute1.activeNode)) / (treeNodeAttribute2.activeNode - treeNodeAttribute1.activeNode));
                    coorCounter++;
                }

                // Only rows with exactly two crossings are filled.
                if (coorCounter == 2)
                {
                    int xStart;
                    int xEnd;
                    int left;
                    int right;
                    // The crossing with the smaller x becomes the left end, and left and right
                    // select the matching colours.
                    if (xCoorArray[0] < xCoorArray[1])
                    {
                        xStart = (int)Math.Floor(xCoorArray[0]);
                        xEnd = (int)Math.Ceiling(xCoorArray[1]);
                        left = 0;
                        right = 1;
                    }
                    else
                    {
                        xStart = (int)Math.Floor(xCoorArray[1]);
                        xEnd = (int)Math.Ceiling(xCoorArray[0]);
                        left = 1;
                        right = 0;
                    }

                    int startX = xStart;
                    int endX = xEnd;

                    // Clipping changes where filling starts and stops but not xStart and xEnd, so
                    // the per-pixel step still spans the whole unclipped span.
                    if (startX < 0)
                    {
                        startX = 0;
                    }

                    if (endX > width)
                    {
                        endX = width;
                    }

                    // Per-pixel colour step over the unclipped width: a left crossing at x 2.3
                    // with red 0 and a right one at x 6.7 with red 1 give xStart 2, xEnd 7 and
                    // redStep 0.2.
                    double redStep = (redValues[right] - redValues[left]) / (xEnd - xStart);
                    double greenStep = (greenValues[right] - greenValues[left]) / (xEnd - xStart);
                    double blueStep = (blueValues[right] - blueValues[left]) / (xEnd - xStart);
                    // The starting value is advanced by the pixels clipped off on the left, so
                    // colours stay where they would be without clipping.
                    double redValue = redValues[left] + ((startX - xStart) * redStep);
                    double greenValue = greenValues[left] + ((startX - xStart) * greenStep);
                    double blueValue = blueValues[left] + ((startX - xStart) * blueStep);

                    for (int k = startX; k < endX; k++)
                    {
                        // The value is advanced before it is written, so in the example above
                        // pixels 2 to 6 get red 0.2, 0.4, 0.6, 0.8 and 1.0.
                        redValue += redStep;
                        greenValue += greenStep;
                        blueValue += blueStep;
                        // Scales 0 to 1 up to 0 to 255 and rounds half up by adding 0.5 before the
                        // truncating cast: 0.5 gives 127.5 + 0.5 = 128.
                        buffer[red] = (byte)((redValue * 255) + 0.5);
                        buffer[green] = (byte)((greenValue * 255) + 0.5);
                        buffer[blue] = (byte)((blueValue * 255) + 0.5);

                        // Writes the 4-byte pixel; for an int row byte offset k * 4 is element k,
                        // and the B, G, R, A byte order reads as 0xAARRGGBB on a little-endian
                        // machine.
                        Buffer.BlockCopy(buffer, 0, g2[i], k * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Same triangle fill as the int-row overload; here red, green and blue go to bytes 0, 1
        /// and 2 and opacity to byte 3 of each pixel in a byte row.
        /// </summary>
        private static void AllocateAction(PdfStripRenderingSurface<byte> surface, int opacity, TreeNodeAttribute[] vertices)
        {
            double yCoorMin = vertices[0].activeNode;
            double yCoorMax = vertices[0].activeNode;
            for (int i = 1; i < 3; i++)
            {
                if (yCoorMin > vertices[i].activeNode)
                {
                    yCoorMin = vertices[i].activeNode;
                }

                if (yCoorMax < vertices[i].activeNode)
                {
                    yCoorMax = vertices[i].activeNode;
                }
            }

            if (yCoorMin == yCoorMax)
            {
                return;
            }

            int yMin = (int)Math.Floor(yCoorMin);
            int yMax = (int)Math.Ceiling(yCoorMax);
            if (yMin < 0)
            {
                yMin = 0;
            }

            int width = surface.Width;
            int height = surface.Height;

            byte[] buffer = new byte[4];
            double[] xCoorArray = new double[3];
            double[] greenValues = new double[3];
            double[] redValues = new double[3];
            double[] blueValues = new double[3];

            int blue = 2;
            int green = 1;
            int red = 0;
            int alpha = 3;

            byte[][] g2 = surface.Bitmap;

            buffer[alpha] = (byte)opacity;

            if (yMax >= height)
            {
                yMax = height - 1;
            }

            for (int i = yMin; i <= yMax; i++)
            {
                int coorCounter = 0;
                for (int j = 0; j < 3; j++)
                {
                    TreeNodeAttribute treeNodeAttribute1 = vertices[j];
                    TreeNodeAttribute treeNodeAttribute2 = vertices[(j + 1) % 3];

                    if (!UncheckActivity(i, treeNodeAttribute1.dataPosition, treeNodeAttribute1.activeNode, treeNodeAttribute2.dataPosition, treeNodeAttribute2.activeNode, ref xCoorArray[coorCounter]))
                    {
                        continue;
                    }

                    redValues[coorCounter] = treeNodeAttribute1.previousVersion + (((treeNodeAttribute2.previousVersion - treeNodeAttribute1.previousVersion) * (i - treeNodeAttribute1.activeNode)) / (treeNodeAttribute2.activeNode - treeNodeAttribute1.activeNode));
                    greenValues[coorCounter] = treeNodeAttribute1.firstUserData + (((treeNodeAttribute2.firstUserData - treeNodeAttribute1.firstUserData) * (i - treeNodeAttribute1.activeNode)) / (treeNodeAttribute2.activeNode - treeNodeAttribute1.activeNode));
                    blueValues[coorCounter] = treeNodeAttribute1.syncObjectHeader + (((treeNodeAttribute2.syncObjectHeader - treeNodeAttribute1.syncObjectHeader) * (i - treeNodeAttribute1.activeNode)) / (treeNodeAttribute2.activeNode - treeNodeAttribute1.activeNode));
                    coorCounter++;
                }

                if (coorCounter == 2)
                {
                    int xStart;
                    int xEnd;
                    int left;
                    int right;
                    if (xCoorArray[0] < xCoorArray[1])
                    {
                        xStart = (int)Math.Floor(xCoorArray[0]);
                        xEnd = (int)Math.Ceiling(xCoorArray[1]);
                        left = 0;
                        right = 1;
                    }
                    else
                    {
                        xStart = (int)Math.Floor(xCoorArray[1]);
                        xEnd = (int)Math.Ceiling(xCoorArray[0]);
                        left = 1;
                        right = 0;
                    }

                    int startX = xStart;
                    int endX = xEnd;

                    if (startX < 0)
                    {
                        startX = 0;
                    }

                    if (endX > width)
                    {
                        endX = width;
                    }

                    double redStep = (redValues[right] - redValues[left]) / (xEnd - xStart);
                    double greenStep = (greenValues[right] - greenValues[left]) / (xEnd - xStart);
                    double blueStep = (blueValues[right] - blueValues[left]) / (xEnd - xStart);
                    double redValue = redValues[left] + ((startX - xStart) * redStep);
                    double greenValue = greenValues[left] + ((startX - xStart) * greenStep);
                    double blueValue = blueValues[left] + ((startX - xStart) * blueStep);

                    for (int k = startX; k < endX; k++)
                    {
                        redValue += redStep;
                        greenValue += greenStep;
                        blueValue += blueStep;
                        buffer[red] = (byte)((redValue * 255) + 0.5);
                        buffer[green] = (byte)((greenValue * 255) + 0.5);
                        buffer[blue] = (byte)((blueValue * 255) + 0.5);

                        Buffer.BlockCopy(buffer, 0, g2[i], k * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Flat-bitmap form of the two-input function sampling: the surface is tested first as a
        /// PdfIntRenderingSurface, then as a PdfByteRenderingSurface, and pixels are addressed in a
        /// single array at row-major index j * width + i. A surface of neither type receives no
        /// pixels.
        /// </summary>
        internal static void BatchBuildTemplate(GraphicShading self, PdfRenderingSurface surface, PdfMatrix transform, int opacity, int conversionOptions)
        {
            PdfMatrix pattern = CloseTeltanex(self, transform);

            if (pattern == null)
            {
                return;
            }

            PdfCosArray domainArray = self.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domainArray == null || domainArray.Length < 4)
            {
                return;
            }

            double axial1 = domainArray.GetElementAsNumber(0);
            double axial2 = domainArray.GetElementAsNumber(1);
            double axial3 = domainArray.GetElementAsNumber(2);
            double axial4 = domainArray.GetElementAsNumber(3);

            int axis1 = surface.Width;
            int axis4 = surface.Height;

            double[] color = new double[2];
            double[] components;

            byte[] rgb = new byte[4];
            rgb[3] = (byte)opacity;

            var surfaceAsInt = surface as PdfIntRenderingSurface;

            if (surfaceAsInt != null)
            {
                int[] image = surfaceAsInt.Bitmap;
                for (int j = 0; j < axis4; j++)
                {
                    for (int i = 0; i < axis1; i++)
                    {
                        double x = i;
                        double y = j;
                        pattern.TransformPoint(ref x, ref y);
                        if ((x >= axial1) && (x <= axial2) && (y >= axial3) && (y <= axial4))
                        {
                            color[0] = x;
                            color[1] = y;
                            components = self.CalculateColor(color);
                            self.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionOptions);
                            // Row j starts at element j * axis1; the packed value is built as in
                            // the strip overload.
                            image[(j * axis1) + i] = (opacity << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                        }
                    }
                }

                // Returning here keeps an int surface from reaching the byte test below.
                return;
            }

            var surfaceAsByte = surface as PdfByteRenderingSurface;
            if (surfaceAsByte != null)
            {
                byte[] image = surfaceAsByte.Bitmap;
                for (int j = 0; j < axis4; j++)
                {
                    for (int i = 0; i < axis1; i++)
                    {
                        double x = i;
                        double y = j;
                        pattern.TransformPoint(ref x, ref y);
                        if ((x >= axial1) && (x <= axial2) && (y >= axial3) && (y <= axial4))
                        {
                            color[0] = x;
                            color[1] = y;
                            components = self.CalculateColor(color);
                            self.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionOptions);
                            // The byte offset is the pixel index times four, and the opacity byte
                            // in rgb[3] travels with the colour.
                            Buffer.BlockCopy(rgb, 0, image, (j * axis1 + i) * 4, 4);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Flat-bitmap form of the axial gradient. The surface type chooses both the bitmap and the
        /// channel order, B, G, R, A for int surfaces and R, G, B, A for byte surfaces; for any
        /// other surface image stays null and nothing is drawn.
        /// </summary>
        internal static void CloneSelection(GraphicShading self, PdfRenderingSurface surface, PdfMatrix transform, int opacity, int conversionOptions)
        {
            PdfCosArray coordsArray = self.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coordsArray == null || coordsArray.Length < 4)
            {
                return;
            }

            double axial1 = coordsArray.GetElementAsNumber(0);
            double axial2 = coordsArray.GetElementAsNumber(1);
            double axial3 = coordsArray.GetElementAsNumber(2);
            double axial4 = coordsArray.GetElementAsNumber(3);

            double t1 = 0;
            double t2 = 1;
            PdfCosArray domainArray = self.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domainArray != null)
            {
                if (domainArray.Length > 1)
                {
                    t1 = domainArray.GetElementAsNumber(0);
                    t2 = domainArray.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            double dx = axial3 - axial1;
            double dy = axial4 - axial2;
            double d2 = (dx * dx) + (dy * dy);

            PdfMatrix matrix = new PdfMatrix(transform);
            matrix.Invert();

            // Typed as Array so one code path serves both int[] and byte[] bitmaps;
            // Buffer.BlockCopy addresses either by byte offset.
            Array image = null;
            int red = 0;
            int green = 0;
            int blue = 0;
            int alpha = 0;

            var surfaceAsInt = surface as PdfIntRenderingSurface;

            if (surfaceAsInt != null)
            {
                image = surfaceAsInt.Bitmap;
                alpha = 3;
                red = 2;
                green = 1;
                blue = 0;
            }
            else
            {
                var surfaceAsByte = surface as PdfByteRenderingSurface;
                if (surfaceAsByte != null)
                {
                    red = 0;
                    green = 1;
                    blue = 2;
                    alpha = 3;
                    image = surfaceAsByte.Bitmap;
                }
            }

            // Everything below runs only for one of the two recognised surface types.
            if (image != null)
            {
                double[] color = new double[1];
                double[] components;
                byte[] shadingBuffer = new byte[4 * ShadingSteps];
                byte[] rgb = new byte[3];
                for (int i = 0; i < ShadingSteps; i++)
                {
                    color[0] = (((t2 - t1) * i) / 256.0) + t1;
                    components = self.CalculateColor(color);
                    self.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionOptions);
                    shadingBuffer[(4 * i) + alpha] = (byte)opacity;
                    shadingBuffer[(4 * i) + red] = rgb[0];
                    shadingBuffer[(4 * i) + green] = rgb[1];
                    shadingBuffer[(4 * i) + blue] = rgb[2];
                }

                for (int j = 0; j < height; j++)
                {
                    for (int i = 0; i < width; i++)
                    {
                        double x = i;
                        double y = j;
                        // Same mapping, projection and Extend handling as the strip overloads;
                        // only the destination addressing differs.
                        matrix.TransformPoint(ref x, ref y);
                        int index = (int)(((((x - axial1) * dx) + ((y - axial2) * dy)) / d2) * 255);
                        if (index < 0)
                        {
                            if (!self.Extend[0])
                            {
                                continue;
                            }

                            index = 0;
                        }
                        else if (index >= ShadingSteps)
                        {
                            if (!self.Extend[1])
                            {
                                continue;
                            }

                            index = 255;
                        }

                        // Byte offset of pixel (i, j) in the flat bitmap is (j * width + i) * 4,
                        // which is element j * width + i of an int[] bitmap.
                        Buffer.BlockCopy(shadingBuffer, index * 4, image, (j * width + i) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Flat-bitmap form of the radial gradient; root selection, Extend handling and table
        /// lookup match the strip overloads, and only the bitmap and channel order depend on the
        /// surface type.
        /// </summary>
        internal static void NavigateMemory(GraphicShading self, PdfRenderingSurface surface, PdfMatrix transform, int opacity, int conversionOptions)
        {
            PdfCosArray coordsArray = self.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coordsArray == null || coordsArray.Length < 6)
            {
                return;
            }

            double cx1 = coordsArray.GetElementAsNumber(0);
            double cy1 = coordsArray.GetElementAsNumber(1);
            double radius1 = coordsArray.GetElementAsNumber(2);
            double cx2 = coordsArray.GetElementAsNumber(3);
            double cy2 = coordsArray.GetElementAsNumber(4);
            double radius2 = coordsArray.GetElementAsNumber(5);

            double t1 = 0;
            double t2 = 1;
            PdfCosArray domainArray = self.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domainArray != null)
            {
                if (domainArray.Length > 1)
                {
                    t1 = domainArray.GetElementAsNumber(0);
                    t2 = domainArray.GetElementAsNumber(1);
                }
            }

            double dr = (cx1 - cx2) * (cx1 - cx2) + (cy1 - cy2) * (cy1 - cy2) - (radius1 - radius2) * (radius1 - radius2);

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix matrix = new PdfMatrix(transform);
            matrix.Invert();

            bool swap = false;
            if (radius1 > radius2)
            {
                int tmpR = (int)Math.Sqrt((cx1 - cx2) * (cx1 - cx2) + (cy1 - cy2) * (cy1 - cy2));
                if (tmpR < radius1 - radius2)
                {
                    swap = true;
                }
            }

            Array image = null;
            int red = 0;
            int green = 0;
            int blue = 0;
            int alpha = 0;

            var surfaceAsInt = surface as PdfIntRenderingSurface;

            if (surfaceAsInt != null)
            {
                image = surfaceAsInt.Bitmap;
                alpha = 3;
                red = 2;
                green = 1;
                blue = 0;
            }
            else
            {
                var surfaceAsByte = surface as PdfByteRenderingSurface;
                if (surfaceAsByte != null)
                {
                    red = 0;
                    green = 1;
                    blue = 2;
                    alpha = 3;
                    image = surfaceAsByte.Bitmap;
                }
            }

            if (image != null)
            {
                double[] color = new double[1];
                double[] components;
                byte[] shadingBuffer = new byte[4 * ShadingSteps];
                byte[] value = new byte[3];
                for (int i = 0; i < ShadingSteps; i++)
                {
                    color[0] = (((t2 - t1) * i) / 256.0) + t1;
                    components = self.CalculateColor(color);
                    self.ColorSpace.ConvertToRgb(components, 0, value, 0, conversionOptions);
                    shadingBuffer[(4 * i) + alpha] = (byte)opacity;
                    shadingBuffer[(4 * i) + red] = value[0];
                    shadingBuffer[(4 * i) + green] = value[1];
                    shadingBuffer[(4 * i) + blue] = value[2];
                }

                for (int j = 0; j < height; j++)
                {
                    for (int i = 0; i < width; i++)
                    {
                        double x = i;
                        double y = j;
                        // From here each pixel goes through the same quadratic, root choice and
                        // radius check as in the strip overloads.
                        matrix.TransformPoint(ref x, ref y);
                        double t;
                        double b = -2 * ((x - cx1) * (cx2 - cx1) + (y - cy1) * (cy2 - cy1) + radius1 * (radius2 - radius1));
                        double c = (x - cx1) * (x - cx1) + (y - cy1) * (y - cy1) - radius1 * radius1;
                        if (dr == 0)
                        {
                            t = -c / b;
                        }
                        else
                        {
                            double e = b * b - 4 * dr * c;
                            if (e < 0)
                            {
                                continue;
                            }

                            double sqrtE = Math.Sqrt(e);
                            double t0;
                            double t1Root;
                            if (dr > 0)
                            {
                                t0 = (-b - sqrtE) / (2 * dr);
                                t1Root = (-b + sqrtE) / (2 * dr);
                            }
                            else
                            {
                                t1Root = (-b - sqrtE) / (2 * dr);
                                t0 = (-b + sqrtE) / (2 * dr);
                            }

                            if (swap)
                            {
                                if ((t0 < 0) && !self.Extend[0])
                                {
                                    t = t1Root;
                                }
                                else
                                {
                                    t = t0;
                                }
                            }
                            else
                            {
                                if ((t1Root > 1) && !self.Extend[1])
                                {
                                    t = t0;
                                }
                                else
                                {
                                    t = t1Root;
                                }
                            }

                            if (radius1 + t * (radius2 - radius1) < 0)
                            {
                                continue;
                            }
                        }

                        int index = (int)(t * 255);
                        if (index < 0)
                        {
                            if (!self.Extend[0])
                            {
                                continue;
                            }

                            index = 0;
                        }

                        if (index >= ShadingSteps)
                        {
                            if (!self.Extend[1])
                            {
                                continue;
                            }

                            index = 255;
                        }

                        // Same flat addressing as the axial form: four bytes per pixel, row-major.
                        Buffer.BlockCopy(shadingBuffer, index * 4, image, (j * width + i) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Flat-bitmap form of the free-form mesh walk; vertex reading and triangle assembly match
        /// the strip overloads, and the flat AllocateAction does the drawing.
        /// </summary>
        internal static void UnregisterBuilder(GraphicShading self, PdfRenderingSurface surface, PdfMatrix transform, int opacity, int conversionOptions)
        {
            DatabaseFactory dbPageFactory = new DatabaseFactory();
            if (!dbPageFactory.BatchBuildProject(self))
            {
                return;
            }

            TreeNodeAttribute line1 = new TreeNodeAttribute();
            TreeNodeAttribute line2 = new TreeNodeAttribute();
            TreeNodeAttribute line3 = new TreeNodeAttribute();

            TreeNodeAttribute[] triangle = new TreeNodeAttribute[3] { line1, line2, line3 };

            while (!dbPageFactory.AddPackage)
            {
                TreeNodeAttribute tmp = new TreeNodeAttribute();
                int retVal = dbPageFactory.AttachAssistant(tmp, transform, conversionOptions);
                if (retVal == 0)
                {
                    triangle[0] = tmp;
                    for (int i = 1; i < 3; i++)
                    {
                        dbPageFactory.AttachAssistant(triangle[i], transform, conversionOptions);
                    }
                }
                else
                {
                    if (retVal == 1)
                    {
                        triangle[0] = triangle[1];
                    }

                    triangle[1] = triangle[2];
                    triangle[2] = tmp;
                }

                AllocateAction(surface, opacity, triangle);
            }
        }

        /// <summary>
        /// Flat-bitmap form of the lattice walk; row buffering and the two triangles per cell match
        /// the strip overloads.
        /// </summary>
        internal static void DisablePackage(GraphicShading self, PdfRenderingSurface surface, PdfMatrix transform, int opacity, int conversionOptions)
        {
            int verticesPerRow = (int)self.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2)
            {
                return;
            }

            DatabaseFactory dbPageFactory = new DatabaseFactory();
            if (!dbPageFactory.BatchBuildProject(self))
            {
                return;
            }

            TreeNodeAttribute[] treeNodes = new TreeNodeAttribute[verticesPerRow * 2];
            for (int i = 0; i < treeNodes.Length; i++)
            {
                treeNodes[i] = new TreeNodeAttribute();
            }

            if (!dbPageFactory.AttachFunction(treeNodes, 0, verticesPerRow, transform, conversionOptions))
            {
                return;
            }

            int row = 0;
            for (; ;)
            {
                int offset0 = row * verticesPerRow;
                int offset1 = (1 - row) * verticesPerRow;
                if (!dbPageFactory.AttachFunction(treeNodes, offset1, verticesPerRow, transform, conversionOptions))
                {
                    return;
                }

                TreeNodeAttribute[] triangle = new TreeNodeAttribute[3];
                for (int i = 1; i < verticesPerRow; i++)
                {
                    triangle[0] = treeNodes[offset0 + i];
                    triangle[1] = treeNodes[offset1 + i - 1];
                    triangle[2] = treeNodes[offset0 + i - 1];
                    AllocateAction(surface, opacity, triangle);
                    triangle[2] = treeNodes[offset1 + i];
                    AllocateAction(surface, opacity, triangle);
                }

                row = 1 - row;
            }
        }

        /// <summary>
        /// Flat-bitmap form of the triangle fill; the channel order comes from the surface type as
        /// in the other flat methods, and pixel (k, i) goes to byte offset (i * width + k) * 4.
        /// </summary>
        private static void AllocateAction(PdfRenderingSurface surface, int opacity, TreeNodeAttribute[] vertices)
        {
            double yCoorMin = vertices[0].activeNode;
            double yCoorMax = vertices[0].activeNode;
            for (int i = 1; i < 3; i++)
            {
                if (yCoorMin > vertices[i].activeNode)
                {
                    yCoorMin = vertices[i].activeNode;
                }

                if (yCoorMax < vertices[i].activeNode)
                {
                    yCoorMax = vertices[i].activeNode;
                }
            }

            if (yCoorMin == yCoorMax)
            {
                return;
            }

            int yMin = (int)Math.Floor(yCoorMin);
            int yMax = (int)Math.Ceiling(yCoorMax);
            if (yMin < 0)
            {
                yMin = 0;
            }

            int width = surface.Width;
            int height = surface.Height;

            byte[] buffer = new byte[4];
            double[] xCoorArray = new double[3];
            double[] greenValues = new double[3];
            double[] redValues = new double[3];
            double[] blueValues = new double[3];

            Array image = null;
            int blue = 0;
            int green = 0;
            int red = 0;
            int alpha = 0;

            var surfaceAsInt = surface as PdfIntRenderingSurface;

            if (surfaceAsInt != null)
            {
                image = surfaceAsInt.Bitmap;
                alpha = 3;
                blue = 0;
                green = 1;
                red = 2;
            }
            else
            {
                var surfaceAsByte = surface as PdfByteRenderingSurface;
                if (surfaceAsByte != null)
                {
                    blue = 2;
                    green = 1;
                    red = 0;
                    alpha = 3;
                    image = surfaceAsByte.Bitmap;
                }
            }

            // Set only after the surface test, since alpha starts at 0 and gets its position
            // there.
            buffer[alpha] = (byte)opacity;

            if (yMax >= height)
            {
                yMax = height - 1;
            }

            for (int i = yMin; i <= yMax; i++)
            {
                int coorCounter = 0;
                for (int j = 0; j < 3; j++)
                {
                    TreeNodeAttribute treeNodeAttribute1 = vertices[j];
                    TreeNodeAttribute treeNodeAttribute2 = vertices[(j + 1) % 3];

                    if (!UncheckActivity(i, treeNodeAttribute1.dataPosition, treeNodeAttribute1.activeNode, treeNodeAttribute2.dataPosition, treeNodeAttribute2.activeNode, ref xCoorArray[coorCounter]))
                    {
                        continue;
                    }

                    redValues[coorCounter] = treeNodeAttribute1.previousVersion + (((treeNodeAttribute2.previousVersion - treeNodeAttribute1.previousVersion) * (i - treeNodeAttribute1.activeNode)) / (treeNodeAttribute2.activeNode - treeNodeAttribute1.activeNode));
                    greenValues[coorCounter] = treeNodeAttribute1.firstUserData + (((treeNodeAttribute2.firstUserData - treeNodeAttribute1.firstUserData) * (i - treeNodeAttribute1.activeNode)) / (treeNodeAttribute2.activeNode - treeNodeAttribute1.activeNode));
                    blueValues[coorCounter] = treeNodeAttribute1.syncObjectHeader + (((treeNodeAttribute2.syncObjectHeader - treeNodeAttribute1.syncObjectHeader) * (i - treeNodeAttribute1.activeNode)) / (treeNodeAttribute2.activeNode - treeNodeAttribute1.activeNode));
                    coorCounter++;
                }

                if (coorCounter == 2)
                {
                    int xStart;
                    int xEnd;
                    int left;
                    int right;
                    if (xCoorArray[0] < xCoorArray[1])
                    {
                        xStart = (int)Math.Floor(xCoorArray[0]);
                        xEnd = (int)Math.Ceiling(xCoorArray[1]);
                        left = 0;
                        right = 1;
                    }
                    else
                    {
                        xStart = (int)Math.Floor(xCoorArray[1]);
                        xEnd = (int)Math.Ceiling(xCoorArray[0]);
                        left = 1;
                        right = 0;
                    }

                    int startX = xStart;
                    int endX = xEnd;

                    if (startX < 0)
                    {
                        startX = 0;
                    }

                    if (endX > width)
                    {
                        endX = width;
                    }

                    double redStep = (redValues[right] - redValues[left]) / (xEnd - xStart);
                    double greenStep = (greenValues[right] - greenValues[left]) / (xEnd - xStart);
                    double blueStep = (blueValues[right] - blueValues[left]) / (xEnd - xStart);
                    double redValue = redValues[left] + ((startX - xStart) * redStep);
                    double greenValue = greenValues[left] + ((startX - xStart) * greenStep);
                    double blueValue = blueValues[left] + ((startX - xStart) * blueStep);

                    for (int k = startX; k < endX; k++)
                    {
                        redValue += redStep;
                        greenValue += greenStep;
                        blueValue += blueStep;
                        buffer[red] = (byte)((redValue * 255) + 0.5);
                        buffer[green] = (byte)((greenValue * 255) + 0.5);
                        buffer[blue] = (byte)((blueValue * 255) + 0.5);

                        // Row i, column k of the flat bitmap lies (i * width + k) * 4 bytes from
                        // the start.
                        Buffer.BlockCopy(buffer, 0, image, (i * width + k) * 4, 4);
                    }
                }
            }
        }
    }
}
