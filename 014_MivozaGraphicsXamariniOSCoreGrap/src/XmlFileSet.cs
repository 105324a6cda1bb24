using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    /// <summary>
    /// Renders shading fills into strip surfaces (jagged rows, one array per row) and into flat
    /// surfaces (one array for the whole bitmap). Each shading kind has an int-pixel overload, a
    /// byte-pixel overload and a flat-surface overload, and the three bodies match apart from how a
    /// pixel is addressed and the order of its channels.
    /// </summary>
    internal class XmlFileSet
    {
        /// <summary>
        /// Number of precomputed colours per axial or radial gradient. Table slots run from 0 to
        /// 255, so any parameter that scales to 256 or more counts as past the end.
        /// </summary>
        internal const int ColorTableSize = 256;

        /// <summary>
        /// Builds the matrix that maps a device pixel back into shading space. It inverts the
        /// device transform and the shading's own Matrix and combines them, so each pixel can be
        /// looked up in the shading's Domain.
        /// </summary>
        static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix transform)
        {
            // With no Matrix entry this stays at its default value and only the inverted device
            // transform applies.
            PdfMatrix shadingMatrix = new PdfMatrix();

            PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (matrixArray != null)
            {
                shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
            }

            // Copies are inverted so that the caller's transform is left unchanged.
            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();

            PdfMatrix inverseShading = new PdfMatrix(shadingMatrix);
            inverseShading.Invert();

            inverse.Multiply(inverseShading, true);

            return inverse;
        }

        /// <summary>
        /// Finds where the horizontal line y = scanline crosses the segment (x0,y0)-(x1,y1) and
        /// returns false when it does not. Both ends of the y range count as crossings, so a
        /// scanline that passes exactly through a vertex meets both edges joined there. For
        /// example, edge (0,0)-(10,10) on scanline 4 gives x = 4.
        /// </summary>
        static bool IntersectEdge(int scanline, double x0, double y0, double x1, double y1, ref double x)
        {
            // A horizontal edge would make the division below divide by zero, and the other two
            // edges already bound the span, so it is treated as no crossing.
            if (y0 == y1)
            {
                return false;
            }

            // The ends may come in either order, so the range test uses whichever y is smaller as
            // the low bound.
            if (y0 < y1)
            {
                if (scanline < y0 || scanline > y1)
                {
                    return false;
                }
            }
            else
            {
                if (scanline < y1 || scanline > y0)
                {
                    return false;
                }
            }

            // Linear interpolation along the edge. The same fraction (scanline - y0) / (y1 - y0)
            // is used by the callers to blend the colour channels.
            x = x0 + (x1 - x0) * (scanline - y0) / (y1 - y0);

            return true;
        }

        /// <summary>
        /// Makes room for 'count' lattice vertices, two rows, and reads the first row, count / 2
        /// of them; the caller reads each next row into the other half. Returns null as soon as
        /// the reader fails, so callers never see a partly filled row.
        /// </summary>
        static AssistantEventArgs[] ReadLatticeRows(MemoryEventArgs reader, int count, PdfMatrix transform, int conversionFlags)
        {
            // Starts with at most 256 slots and doubles the array as vertices arrive, so a huge
            // declared count does not allocate everything up front. For example, count 1000 grows
            // 256 -> 512 -> 1000.
            AssistantEventArgs[] rows = new AssistantEventArgs[Math.Min(count, 256)];
            int filled = 0;

            while (filled < count)
            {
                if (filled == rows.Length)
                {
                    // The product is taken in long so that doubling cannot overflow before it is
                    // capped at count.
                    Array.Resize(ref rows, (int)Math.Min((long)rows.Length * 2, count));
                }

                // Only the slots added by the last resize are new objects. Earlier slots keep the
                // vertices already read.
                for (int i = filled; i < rows.Length; i++)
                {
                    rows[i] = new AssistantEventArgs();
                }

                if (filled < count / 2 && !reader.SplitToolbar(rows, filled, Math.Min(rows.Length, count / 2) - filled, transform, conversionFlags))
                {
                    return null;
                }

                // Every slot up to rows.Length now holds an object (the first row read, blank slots
                // past it), so the next pass resizes or the loop ends.
                filled = rows.Length;
            }

            return rows;
        }

        /// <summary>
        /// Function-based shading on a strip surface of packed int pixels. Each device pixel is
        /// mapped into shading space, and only pixels that land inside Domain [xMin xMax yMin yMax]
        /// are written. All other pixels keep their earlier contents.
        /// </summary>
        internal static void BuildXmlFile(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionFlags)
        {
            PdfMatrix matrix = GetInverseShadingMatrix(shading, transform);
            if (matrix == null)
            {
                return;
            }

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            // Domain must hold four numbers; a missing Domain is [0 1 0 1]. With fewer, nothing is
            // painted.
            if (domain.Length < 4)
            {
                return;
            }

            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            double[] point = new double[2];
            double[] color;
            byte[] rgb = new byte[4];
            // Slot 3 carries alpha, so the byte overload can copy all four bytes in one block.
            rgb[3] = (byte)alpha;

            int[][] bitmap = surface.Bitmap;

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;
                    matrix.TransformPoint(ref x, ref y);

                    // Points outside the Domain rectangle are skipped, not clamped, so the shading
                    // never extends past its Domain.
                    if (x < xMin || x > xMax || y < yMin || y > yMax)
                    {
                        continue;
                    }

                    point[0] = x;
                    point[1] = y;
                    color = shading.CalculateColor(point);

                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);

                    // Packs the pixel as alpha, red, green, blue from the high byte down. For
                    // example, alpha 255 and RGB (10, 20, 30) give 0xFF0A141E.
                    bitmap[row][column] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                }
            }
        }

        /// <summary>
        /// Function-based shading on a strip surface of bytes, four bytes per pixel in R, G, B, A
        /// order.
        /// </summary>
        internal static void BuildXmlFile(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionFlags)
        {
            PdfMatrix matrix = GetInverseShadingMatrix(shading, transform);
            if (matrix == null)
            {
                return;
            }

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }

            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            double[] point = new double[2];
            double[] color;
            byte[] rgb = new byte[4];
            rgb[3] = (byte)alpha;

            byte[][] bitmap = surface.Bitmap;

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;
                    matrix.TransformPoint(ref x, ref y);

                    if (x < xMin || x > xMax || y < yMin || y > yMax)
                    {
                        continue;
                    }

                    point[0] = x;
                    point[1] = y;
                    color = shading.CalculateColor(point);

                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);

                    // Copies R, G, B and the alpha stored in rgb[3] in one block. The pixel's byte
                    // offset is column * 4 within its row.
                    System.Buffer.BlockCopy(rgb, 0, bitmap[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// Axial (linear) gradient on a strip surface of int pixels. Each pixel is projected onto
        /// the axis from (x0,y0) to (x1,y1), and its position along that axis picks a colour from a
        /// 256-entry table.
        /// </summary>
        internal static void UnregisterActivator(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionFlags)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Coords must hold x0 y0 x1 y1. With fewer, nothing is painted.
            if (coords == null || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            // Domain defaults to [0 1] and is used only when it has at least two entries.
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

            double dx = x1 - x0;
            double dy = y1 - y0;
            // Squared axis length, which turns the dot product below into a fraction of the axis.
            // If the two axis points coincide this is zero, and the division then yields infinity
            // or NaN, not an exception.
            double lengthSquared = dx * dx + dy * dy;

            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();

            int[][] bitmap = surface.Bitmap;

            // Byte slots in the table for an int pixel: B, G, R, A in memory. Copied as four
            // bytes, this gives the value 0xAARRGGBB on a little-endian host, the same packing the
            // function-based overload builds with shifts.
            int alphaIndex = 3;
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            double[] parameter = new double[1];
            double[] color;
            byte[] colorTable = new byte[ColorTableSize * 4];
            byte[] rgb = new byte[3];
            for (int index = 0; index < ColorTableSize; index++)
            {
                // Table entry i samples the function at domainStart + (domainEnd - domainStart) *
                // i / 256. The last entry, 255, therefore sits at 255/256 of the domain. For
                // example, with Domain [0 1], entry 128 samples 0.5.
                parameter[0] = (domainEnd - domainStart) * index / 256 + domainStart;

                color = shading.CalculateColor(parameter);

                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);

                colorTable[4 * index + alphaIndex] = (byte)alpha;
                colorTable[4 * index + redIndex] = rgb[0];
                colorTable[4 * index + greenIndex] = rgb[1];
                colorTable[4 * index + blueIndex] = rgb[2];
            }

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;
                    inverse.TransformPoint(ref x, ref y);

                    // Projection onto the axis, scaled to 0..255. For example, with the axis from
                    // (0,0) to (100,0), a pixel that maps to x = 50 gets 0.5 * 255 = 127. The int
                    // cast truncates toward zero, so fractions just below 0 still give index 0.
                    int tableIndex = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255);

                    // Before the axis start, the pixel gets the first colour only when Extend[0]
                    // is set. Otherwise it is left unpainted.
                    if (tableIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        tableIndex = 0;
                    }
                    else if (tableIndex >= ColorTableSize)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        tableIndex = 255;
                    }

                    // Copies one whole table entry into the pixel. On the int row, byte offset
                    // column * 4 is exactly pixel number 'column'.
                    System.Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// Axial gradient on a strip surface of bytes. The body matches the int overload, but the
        /// table is laid out R, G, B, A to match the byte pixel order.
        /// </summary>
        internal static void UnregisterActivator(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionFlags)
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

            double dx = x1 - x0;
            double dy = y1 - y0;
            double lengthSquared = dx * dx + dy * dy;

            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();

            // Byte surfaces store R, G, B, A in memory order, so the table entries are written in
            // that order.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;

            double[] parameter = new double[1];
            double[] color;
            byte[] colorTable = new byte[ColorTableSize * 4];
            byte[] rgb = new byte[3];
            for (int index = 0; index < ColorTableSize; index++)
            {
                parameter[0] = (domainEnd - domainStart) * index / 256 + domainStart;

                color = shading.CalculateColor(parameter);

                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);

                colorTable[4 * index + alphaIndex] = (byte)alpha;
                colorTable[4 * index + redIndex] = rgb[0];
                colorTable[4 * index + greenIndex] = rgb[1];
                colorTable[4 * index + blueIndex] = rgb[2];
            }

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;
                    inverse.TransformPoint(ref x, ref y);

                    int tableIndex = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255);

                    if (tableIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        tableIndex = 0;
                    }
                    else if (tableIndex >= ColorTableSize)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        tableIndex = 255;
                    }

                    System.Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// Radial gradient on a strip surface of int pixels. For each pixel it solves for the
        /// parameter t of the circle with centre c(t) = c0 + t(c1 - c0) and radius r(t) = r0 + t(r1
        /// - r0) that passes through the pixel. That gives the quadratic A t^2 + B t + C = 0 whose
        /// coefficients are built below.
        /// </summary>
        internal static void ToggleServer(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionFlags)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Coords must hold x0 y0 r0 x1 y1 r1. With fewer, nothing is painted.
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

            // A depends only on the two circles, so it is computed once. A is zero when the
            // distance between the centres equals the difference of the radii, and the equation
            // then becomes linear.
            double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();

            // Set when the end circle lies wholly inside the start circle. In that case the
            // smaller root is preferred, so that the inner circles are drawn toward the start.
            bool startContainsEnd = false;

            if (r0 > r1)
            {
                // The distance between centres is truncated to an integer before it is compared
                // with r0 - r1.
                var distance = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));

                if (distance < r0 - r1)
                {
                    startContainsEnd = true;
                }
            }

            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;
            int[][] bitmap = surface.Bitmap;


            double[] parameter = new double[1];
            double[] color;
            byte[] colorTable = new byte[ColorTableSize * 4];
            byte[] rgb = new byte[3];
            for (int index = 0; index < ColorTableSize; index++)
            {
                parameter[0] = (domainEnd - domainStart) * index / 256 + domainStart;

                color = shading.CalculateColor(parameter);

                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);

                colorTable[4 * index + alphaIndex] = (byte)alpha;
                colorTable[4 * index + redIndex] = rgb[0];
                colorTable[4 * index + greenIndex] = rgb[1];
                colorTable[4 * index + blueIndex] = rgb[2];
            }

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;
                    inverse.TransformPoint(ref x, ref y);

                    // B and C depend on the pixel. C is the squared distance from the pixel to c0
                    // minus r0^2.
                    double quadraticB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double quadraticC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

                    double t;

                    // Linear case: t = -C / B. When B is also zero this yields an infinity or NaN
                    // in place of an exception.
                    if (quadraticA == 0)
                    {
                        t = -quadraticC / quadraticB;
                    }
                    else
                    {
                        // A negative discriminant means no circle in the family passes through
                        // this pixel, so it stays unpainted.
                        double discriminant = quadraticB * quadraticB - 4 * quadraticA * quadraticC;

                        if (discriminant < 0)
                        {
                            continue;
                        }

                        // Example: c0 = c1 = (0,0), r0 = 0, r1 = 100, and a pixel at distance 50.
                        // This gives A = -10000, B = 0, C = 2500, discriminant 1e8, root 10000, so
                        // the roots are 0.5 and -0.5 and t = 0.5.
                        double root = Math.Sqrt(discriminant);

                        double lowRoot;
                        double highRoot;

                        // When A is negative, dividing by 2A reverses the order of the roots. The
                        // swap keeps lowRoot <= highRoot in both cases.
                        if (quadraticA > 0)
                        {
                            lowRoot = (-quadraticB - root) / (2 * quadraticA);
                            highRoot = (-quadraticB + root) / (2 * quadraticA);
                        }
                        else
                        {
                            highRoot = (-quadraticB - root) / (2 * quadraticA);
                            lowRoot = (-quadraticB + root) / (2 * quadraticA);
                        }

                        if (startContainsEnd)
                        {
                            if (lowRoot >= 0 || shading.Extend[0])
                            {
                                t = lowRoot;
                            }
                            else
                            {
                                t = highRoot;
                            }
                        }
                        else
                        {
                            // Otherwise the larger root is preferred, because circles later in t
                            // are drawn over earlier ones. It falls back to the smaller root only
                            // when the larger one lies past 1 and Extend[1] is off.
                            if (highRoot <= 1 || shading.Extend[1])
                            {
                                t = highRoot;
                            }
                            else
                            {
                                t = lowRoot;
                            }
                        }

                        // A circle with negative radius does not exist, so a pixel that would need
                        // one stays unpainted.
                        if (r0 + t * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    // Maps t in [0,1] onto table slots 0..255, the same scaling the axial gradient
                    // uses. For example, t = 0.5 gives 127.
                    int tableIndex = (int)(t * 255);

                    if (tableIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        tableIndex = 0;
                    }

                    // This test is separate from the one above and not an else-branch. An index
                    // already clamped to 0 simply fails it.
                    if (tableIndex >= ColorTableSize)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        tableIndex = 255;
                    }

                    System.Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// Radial gradient on a strip surface of bytes. The body matches the int overload, with the
        /// table in R, G, B, A order.
        /// </summary>
        internal static void ToggleServer(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionFlags)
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

            double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();

            bool startContainsEnd = false;

            if (r0 > r1)
            {
                var distance = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));

                if (distance < r0 - r1)
                {
                    startContainsEnd = true;
                }
            }

            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;


            double[] parameter = new double[1];
            double[] color;
            byte[] colorTable = new byte[ColorTableSize * 4];
            byte[] rgb = new byte[3];
            for (int index = 0; index < ColorTableSize; index++)
            {
                parameter[0] = (domainEnd - domainStart) * index / 256 + domainStart;

                color = shading.CalculateColor(parameter);

                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);

                colorTable[4 * index + alphaIndex] = (byte)alpha;
                colorTable[4 * index + redIndex] = rgb[0];
                colorTable[4 * index + greenIndex] = rgb[1];
                colorTable[4 * index + blueIndex] = rgb[2];
            }

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;
                    inverse.TransformPoint(ref x, ref y);

                    double quadraticB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double quadraticC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

                    double t;

                    if (quadraticA == 0)
                    {
                        t = -quadraticC / quadraticB;
                    }
                    else
                    {
                        double discriminant = quadraticB * quadraticB - 4 * quadraticA * quadraticC;

                        if (discriminant < 0)
                        {
                            continue;
                        }

                        double root = Math.Sqrt(discriminant);

                        double lowRoot;
                        double highRoot;

                        if (quadraticA > 0)
                        {
                            lowRoot = (-quadraticB - root) / (2 * quadraticA);
                            highRoot = (-quadraticB + root) / (2 * quadraticA);
                        }
                        else
                        {
                            highRoot = (-quadraticB - root) / (2 * quadraticA);
                            lowRoot = (-quadraticB + root) / (2 * quadraticA);
                        }

                        if (startContainsEnd)
                        {
                            if (lowRoot >= 0 || shading.Extend[0])
                            {
                                t = lowRoot;
                            }
                            else
                            {
                                t = highRoot;
                            }
                        }
                        else
                        {
                            if (highRoot <= 1 || shading.Extend[1])
                            {
                                t = highRoot;
                            }
                            else
                            {
                                t = lowRoot;
                            }
                        }

                        if (r0 + t * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    int tableIndex = (int)(t * 255);

                    if (tableIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        tableIndex = 0;
                    }

                    if (tableIndex >= ColorTableSize)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        tableIndex = 255;
                    }

                    System.Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// Free-form triangle mesh on a strip surface of int pixels. Each vertex the reader yields
        /// carries a flag. Flag 0 starts a new triangle from it and the next two vertices. Any
        /// other flag reuses two earlier vertices and adds this one. A triangle is filled after
        /// every vertex read, until the reader reports ConnectCondition.
        /// </summary>
        internal static void BatchBuildTreeNode(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionFlags)
        {
            MemoryEventArgs reader = new MemoryEventArgs();
            if (!reader.InsertPartition(shading))
            {
                return;
            }

            // Seeded with empty vertices so the shifts in the else-branch always have something to
            // move, even if the first flag is not 0.
            AssistantEventArgs[] triangle = new[] { new AssistantEventArgs(), new AssistantEventArgs(), new AssistantEventArgs() };

            while (!reader.ConnectCondition)
            {
                AssistantEventArgs vertex = new AssistantEventArgs();

                // The flag decides which earlier vertices the new triangle shares.
                int flag = reader.NavigateForm(vertex, transform, conversionFlags);
                if (flag == 0)
                {
                    triangle[0] = vertex;

                    // The two vertices that complete a new triangle are read straight into slots 1
                    // and 2. Their own flags are read but not used.
                    for (int i = 1; i < 3; i++)
                    {
                        flag = reader.NavigateForm(triangle[i], transform, conversionFlags);
                    }
                }
                else
                {
                    // Flag 1 keeps the previous triangle's last two vertices. Any other nonzero
                    // flag keeps slot 0 and the previous last vertex, which fans the triangles
                    // around slot 0.
                    if (flag == 1)
                    {
                        triangle[0] = triangle[1];
                    }

                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                // FillTriangle only reads the vertices. Fresh vertex objects are made for each
                // step, so a later shift never changes a vertex that is still in use.
                FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Free-form triangle mesh on a strip surface of bytes. It uses the same vertex-sharing
        /// rules as the int overload.
        /// </summary>
        internal static void BatchBuildTreeNode(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionFlags)
        {
            MemoryEventArgs reader = new MemoryEventArgs();
            if (!reader.InsertPartition(shading))
            {
                return;
            }

            AssistantEventArgs[] triangle = new[] { new AssistantEventArgs(), new AssistantEventArgs(), new AssistantEventArgs() };

            while (!reader.ConnectCondition)
            {
                AssistantEventArgs vertex = new AssistantEventArgs();

                int flag = reader.NavigateForm(vertex, transform, conversionFlags);
                if (flag == 0)
                {
                    triangle[0] = vertex;

                    for (int i = 1; i < 3; i++)
                    {
                        flag = reader.NavigateForm(triangle[i], transform, conversionFlags);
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

                FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Lattice-form mesh on a strip surface of int pixels. Vertices arrive row by row,
        /// VerticesPerRow at a time. Each pair of neighbouring rows is split into quads, and each
        /// quad into two triangles.
        /// </summary>
        internal static void LoadComponent(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionFlags)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            // At least two vertices per row are needed to form a quad. The upper bound keeps
            // verticesPerRow * 2 below int overflow.
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            MemoryEventArgs reader = new MemoryEventArgs();

            if (!reader.InsertPartition(shading))
            {
                return;
            }

            // Holds two rows in one array: slots 0..n-1 and n..2n-1, where n is verticesPerRow.
            AssistantEventArgs[] rows = ReadLatticeRows(reader, verticesPerRow * 2, transform, conversionFlags);

            if (rows == null)
            {
                return;
            }

            int current = 0;
            int currentStart, nextStart;
            // The loop has no other exit. It ends only when the reader can no longer supply a full
            // row.
            while (true)
            {
                // The two halves swap roles each pass. The row just drawn from becomes the slot
                // that the next row is read into, so only two rows are ever held.
                currentStart = current * verticesPerRow;
                nextStart = (1 - current) * verticesPerRow;

                // Reads the next row over the half that is no longer needed.
                if (!reader.SplitToolbar(rows, nextStart, verticesPerRow, transform, conversionFlags))
                {
                    return;
                }

                AssistantEventArgs[] triangle = new AssistantEventArgs[3];

                // For column i, the quad (i-1, i) between the two rows is drawn as two triangles
                // that share the edge from current[i] to next[i-1].
                for (int i = 1; i < verticesPerRow; i++)
                {
                    triangle[0] = rows[currentStart + i];
                    triangle[1] = rows[nextStart + i - 1];
                    triangle[2] = rows[currentStart + i - 1];
                    FillTriangle(surface, alpha, triangle);

                    // The second triangle reuses slots 0 and 1 and swaps in next[i] as its third
                    // vertex.
                    triangle[2] = rows[nextStart + i];
                    FillTriangle(surface, alpha, triangle);
                }

                // The row just read becomes the current row for the next pass.
                current = 1 - current;
            }
        }

        /// <summary>
        /// Lattice-form mesh on a strip surface of bytes. It uses the same row pairing as the int
        /// overload.
        /// </summary>
        internal static void LoadComponent(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionFlags)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            MemoryEventArgs reader = new MemoryEventArgs();

            if (!reader.InsertPartition(shading))
            {
                return;
            }

            AssistantEventArgs[] rows = ReadLatticeRows(reader, verticesPerRow * 2, transform, conversionFlags);

            if (rows == null)
            {
                return;
            }

            int current = 0;
            int currentStart, nextStart;
            while (true)
            {
                currentStart = current * verticesPerRow;
                nextStart = (1 - current) * verticesPerRow;

                if (!reader.SplitToolbar(rows, nextStart, verticesPerRow, transform, conversionFlags))
                {
                    return;
                }

                AssistantEventArgs[] triangle = new AssistantEventArgs[3];

                for (int i = 1; i < verticesPerRow; i++)
                {
                    triangle[0] = rows[currentStart + i];
                    triangle[1] = rows[nextStart + i - 1];
                    triangle[2] = rows[currentStart + i - 1];
                    FillTriangle(surface, alpha, triangle);

                    triangle[2] = rows[nextStart + i];
                    FillTriangle(surface, alpha, triangle);
                }

                current = 1 - current;
            }
        }

        /// <summary>
        /// Scanline fill of one Gouraud-shaded triangle on an int strip surface. Each vertex's
        /// idLength is used as y and its messageHandle as x. fontPosition, previousCancel and
        /// childWrapper are interpolated as red, green and blue in the 0..1 range, first down each
        /// edge and then across each span.
        /// </summary>
        static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, AssistantEventArgs[] vertices)
        {
            double minY = vertices[0].idLength;
            double maxY = vertices[0].idLength;

            for (int i = 1; i < 3; i++)
            {
                if (minY > vertices[i].idLength)
                {
                    minY = vertices[i].idLength;
                }

                if (maxY < vertices[i].idLength)
                {
                    maxY = vertices[i].idLength;
                }
            }

            // A triangle with no height covers no scanline, and it would make the edge
            // interpolation divide by zero.
            if (minY == maxY)
            {
                return;
            }

            int firstRow, lastRow;

            // Rows are widened outward with floor and ceiling, then clamped to the surface.
            firstRow = (int)Math.Floor(minY);

            lastRow = (int)Math.Ceiling(maxY);

            if (firstRow < 0)
            {
                firstRow = 0;
            }

            int width = surface.Width;
            int height = surface.Height;

            byte[] pixel = new byte[4];
            double[] edgeX, edgeRed, edgeGreen, edgeBlue;
            edgeX = new double[3];
            edgeRed = new double[3];
            edgeGreen = new double[3];
            edgeBlue = new double[3];

            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;

            int[][] bitmap = surface.Bitmap;

            pixel[alphaIndex] = (byte)alpha;

            // Rows past the bottom of the surface are dropped. If the whole triangle lies below
            // the surface, the loop does not run.
            if (lastRow >= height)
            {
                lastRow = height - 1;
            }

            for (int row = firstRow; row <= lastRow; row++)
            {
                int count = 0;

                for (int edge = 0; edge < 3; edge++)
                {
                    AssistantEventArgs start = vertices[edge];
                    AssistantEventArgs end = vertices[(edge + 1) % 3];

                    // edgeX, edgeRed, edgeGreen and edgeBlue are filled in the same slot 'count',
                    // so each crossing keeps its x together with the colour at that point.
                    if (IntersectEdge(row, start.messageHandle, start.idLength, end.messageHandle, end.idLength, ref edgeX[count]))
                    {
                        edgeRed[count] = start.fontPosition + (end.fontPosition - start.fontPosition) * (row - start.idLength) / (end.idLength - start.idLength);
                        edgeGreen[count] = start.previousCancel + (end.previousCancel - start.previousCancel) * (row - start.idLength) / (end.idLength - start.idLength);
                        edgeBlue[count] = start.childWrapper + (end.childWrapper - start.childWrapper) * (row - start.idLength) / (end.idLength - start.idLength);
                        count++;
                    }
                }

                // Only rows where exactly two edges cross are drawn. Rows with any other count
                // draw nothing.
                if (count == 2)
                {
                    int left, right;
                    int leftEdge, rightEdge;

                    // Sorts the two crossings so that the span runs left to right and each colour
                    // endpoint stays with its own x.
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

                    double redStep, greenStep, blueStep, red;

                    int startColumn, endColumn;
                    startColumn = left;
                    endColumn = right;

                    if (startColumn < 0)
                    {
                        startColumn = 0;
                    }

                    // endColumn is exclusive, so it is clamped to width and not to width - 1.
                    if (endColumn > width)
                    {
                        endColumn = width;
                    }

                    // The per-pixel colour step is measured over the unclamped span. After
                    // clipping at the left edge, the start colour is advanced by the clipped
                    // amount, so the gradient stays the same.
                    redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
                    greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
                    blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);
                    red = edgeRed[leftEdge] + (startColumn - left) * redStep;
                    double green = edgeGreen[leftEdge] + (startColumn - left) * greenStep;
                    double blue = edgeBlue[leftEdge] + (startColumn - left) * blueStep;

                    for (int column = startColumn; column < endColumn; column++)
                    {
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;

                        // Channels run from 0..1 and are rounded to the nearest byte. For example,
                        // 0.5 gives 128.
                        pixel[redIndex] = (byte)(red * 255 + 0.5);

                        pixel[greenIndex] = (byte)(green * 255 + 0.5);
                        pixel[blueIndex] = (byte)(blue * 255 + 0.5);

                        // Copies the four pixel bytes (B, G, R, A in memory) into pixel 'column'
                        // of the int row.
                        System.Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Scanline fill of one shaded triangle on a byte strip surface. It matches the int
        /// overload, with pixels stored in R, G, B, A order.
        /// </summary>
        static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, AssistantEventArgs[] vertices)
        {
            double minY = vertices[0].idLength;
            double maxY = vertices[0].idLength;

            for (int i = 1; i < 3; i++)
            {
                if (minY > vertices[i].idLength)
                {
                    minY = vertices[i].idLength;
                }

                if (maxY < vertices[i].idLength)
                {
                    maxY = vertices[i].idLength;
                }
            }

            if (minY == maxY)
            {
                return;
            }

            int firstRow, lastRow;

            firstRow = (int)Math.Floor(minY);

            lastRow = (int)Math.Ceiling(maxY);

            if (firstRow < 0)
            {
                firstRow = 0;
            }

            int width = surface.Width;
            int height = surface.Height;

            byte[] pixel = new byte[4];
            double[] edgeX, edgeRed, edgeGreen, edgeBlue;
            edgeX = new double[3];
            edgeRed = new double[3];
            edgeGreen = new double[3];
            edgeBlue = new double[3];

            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;

            byte[][] bitmap = surface.Bitmap;

            pixel[alphaIndex] = (byte)alpha;

            if (lastRow >= height)
            {
                lastRow = height - 1;
            }

            for (int row = firstRow; row <= lastRow; row++)
            {
                int count = 0;

                for (int edge = 0; edge < 3; edge++)
                {
                    AssistantEventArgs start = vertices[edge];
                    AssistantEventArgs end = vertices[(edge + 1) % 3];

                    if (IntersectEdge(row, start.messageHandle, start.idLength, end.messageHandle, end.idLength, ref edgeX[count]))
                    {
                        edgeRed[count] = start.fontPosition + (end.fontPosition - start.fontPosition) * (row - start.idLength) / (end.idLength - start.idLength);
                        edgeGreen[count] = start.previousCancel + (end.previousCancel - start.previousCancel) * (row - start.idLength) / (end.idLength - start.idLength);
                        edgeBlue[count] = start.childWrapper + (end.childWrapper - start.childWrapper) * (row - start.idLength) / (end.idLength - start.idLength);
                        count++;
                    }
                }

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

                    double redStep, greenStep, blueStep, red;

                    int startColumn, endColumn;
                    startColumn = left;
                    endColumn = right;

                    if (startColumn < 0)
                    {
                        startColumn = 0;
                    }

                    if (endColumn > width)
                    {
                        endColumn = width;
                    }

                    redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
                    greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
                    blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);
                    red = edgeRed[leftEdge] + (startColumn - left) * redStep;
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

                        System.Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Function-based shading on a flat surface. It checks for the int surface first, then the
        /// byte surface. On any other surface type nothing is painted.
        /// </summary>
        internal static void BuildXmlFile(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionFlags)
        {
            PdfMatrix matrix = GetInverseShadingMatrix(shading, transform);
            if (matrix == null)
            {
                return;
            }

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }

            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            double[] point = new double[2];
            double[] color;
            byte[] rgb = new byte[4];
            rgb[3] = (byte)alpha;

            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                var bitmap = intSurface.Bitmap;

                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double x = column;
                        double y = row;
                        matrix.TransformPoint(ref x, ref y);

                        if (x < xMin || x > xMax || y < yMin || y > yMax)
                        {
                            continue;
                        }

                        point[0] = x;
                        point[1] = y;
                        color = shading.CalculateColor(point);

                        shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);

                        // A flat bitmap is addressed row-major, at row * width + column.
                        bitmap[row * width + column] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                    }
                }

                // The int surface is finished, so the byte check below is skipped.
                return;
            }

            PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
            if (byteSurface != null)
            {
                var bitmap = byteSurface.Bitmap;

                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double x = column;
                        double y = row;
                        matrix.TransformPoint(ref x, ref y);

                        if (x < xMin || x > xMax || y < yMin || y > yMax)
                        {
                            continue;
                        }

                        point[0] = x;
                        point[1] = y;
                        color = shading.CalculateColor(point);

                        shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);

                        // In the flat byte array each pixel starts at (row * width + column) * 4.
                        System.Buffer.BlockCopy(rgb, 0, bitmap, (row * width + column) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Axial gradient on a flat surface. It picks the channel order and bitmap from the
        /// concrete surface type. Any other surface type leaves the bitmap null, and nothing is
        /// painted.
        /// </summary>
        internal static void UnregisterActivator(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionFlags)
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

            double dx = x1 - x0;
            double dy = y1 - y0;
            double lengthSquared = dx * dx + dy * dy;

            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();

            // Held as an Array so that one BlockCopy call serves both the int and the byte bitmap.
            // BlockCopy offsets are in bytes for either element type.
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
                double[] parameter = new double[1];
                double[] color;
                byte[] colorTable = new byte[ColorTableSize * 4];
                byte[] rgb = new byte[3];
                for (int index = 0; index < ColorTableSize; index++)
                {
                    parameter[0] = (domainEnd - domainStart) * index / 256 + domainStart;

                    color = shading.CalculateColor(parameter);

                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);

                    colorTable[4 * index + alphaIndex] = (byte)alpha;
                    colorTable[4 * index + redIndex] = rgb[0];
                    colorTable[4 * index + greenIndex] = rgb[1];
                    colorTable[4 * index + blueIndex] = rgb[2];
                }

                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double x = column;
                        double y = row;
                        inverse.TransformPoint(ref x, ref y);

                        int tableIndex = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255);

                        if (tableIndex < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }

                            tableIndex = 0;
                        }
                        else if (tableIndex >= ColorTableSize)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }

                            tableIndex = 255;
                        }

                        // The byte offset (row * width + column) * 4 addresses the same pixel in
                        // the int array and in the byte array.
                        System.Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap, (row * width + column) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Radial gradient on a flat surface. It solves the same quadratic as the strip overloads
        /// and chooses the bitmap and channel order as the flat axial overload does.
        /// </summary>
        internal static void ToggleServer(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionFlags)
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

            double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();

            bool startContainsEnd = false;

            if (r0 > r1)
            {
                var distance = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));

                if (distance < r0 - r1)
                {
                    startContainsEnd = true;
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

            if (bitmap != null)
            {
                double[] parameter = new double[1];
                double[] color;
                byte[] colorTable = new byte[ColorTableSize * 4];
                byte[] rgb = new byte[3];
                for (int index = 0; index < ColorTableSize; index++)
                {
                    parameter[0] = (domainEnd - domainStart) * index / 256 + domainStart;

                    color = shading.CalculateColor(parameter);

                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);

                    colorTable[4 * index + alphaIndex] = (byte)alpha;
                    colorTable[4 * index + redIndex] = rgb[0];
                    colorTable[4 * index + greenIndex] = rgb[1];
                    colorTable[4 * index + blueIndex] = rgb[2];
                }

                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double x = column;
                        double y = row;
                        inverse.TransformPoint(ref x, ref y);

                        double quadraticB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double quadraticC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

                        double t;

                        if (quadraticA == 0)
                        {
                            t = -quadraticC / quadraticB;
                        }
                        else
                        {
                            double discriminant = quadraticB * quadraticB - 4 * quadraticA * quadraticC;

                            if (discriminant < 0)
                            {
                                continue;
                            }

                            double root = Math.Sqrt(discriminant);

                            double lowRoot;
                            double highRoot;

                            if (quadraticA > 0)
                            {
                                lowRoot = (-quadraticB - root) / (2 * quadraticA);
                                highRoot = (-quadraticB + root) / (2 * quadraticA);
                            }
                            else
                            {
                                highRoot = (-quadraticB - root) / (2 * quadraticA);
                                lowRoot = (-quadraticB + root) / (2 * quadraticA);
                            }

                            if (startContainsEnd)
                            {
                                if (lowRoot >= 0 || shading.Extend[0])
                                {
                                    t = lowRoot;
                                }
                                else
                                {
                                    t = highRoot;
                                }
                            }
                            else
                            {
                                if (highRoot <= 1 || shading.Extend[1])
                                {
                                    t = highRoot;
                                }
                                else
                                {
                                    t = lowRoot;
                                }
                            }

                            if (r0 + t * (r1 - r0) < 0)
                            {
                                continue;
                            }
                        }

                        int tableIndex = (int)(t * 255);

                        if (tableIndex < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }

                            tableIndex = 0;
                        }

                        if (tableIndex >= ColorTableSize)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }

                            tableIndex = 255;
                        }

                        System.Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap, (row * width + column) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Free-form triangle mesh on a flat surface. It uses the same vertex-sharing rules as the
        /// strip overloads.
        /// </summary>
        internal static void BatchBuildTreeNode(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionFlags)
        {
            MemoryEventArgs reader = new MemoryEventArgs();
            if (!reader.InsertPartition(shading))
            {
                return;
            }

            AssistantEventArgs[] triangle = new[] { new AssistantEventArgs(), new AssistantEventArgs(), new AssistantEventArgs() };

            while (!reader.ConnectCondition)
            {
                AssistantEventArgs vertex = new AssistantEventArgs();

                int flag = reader.NavigateForm(vertex, transform, conversionFlags);
                if (flag == 0)
                {
                    triangle[0] = vertex;

                    for (int i = 1; i < 3; i++)
                    {
                        flag = reader.NavigateForm(triangle[i], transform, conversionFlags);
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

                FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Lattice-form mesh on a flat surface. It uses the same row pairing as the strip
        /// overloads.
        /// </summary>
        internal static void LoadComponent(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionFlags)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            MemoryEventArgs reader = new MemoryEventArgs();

            if (!reader.InsertPartition(shading))
            {
                return;
            }

            AssistantEventArgs[] rows = ReadLatticeRows(reader, verticesPerRow * 2, transform, conversionFlags);

            if (rows == null)
            {
                return;
            }

            int current = 0;
            int currentStart, nextStart;
            while (true)
            {
                currentStart = current * verticesPerRow;
                nextStart = (1 - current) * verticesPerRow;

                if (!reader.SplitToolbar(rows, nextStart, verticesPerRow, transform, conversionFlags))
                {
                    return;
                }

                AssistantEventArgs[] triangle = new AssistantEventArgs[3];

                for (int i = 1; i < verticesPerRow; i++)
                {
                    triangle[0] = rows[currentStart + i];
                    triangle[1] = rows[nextStart + i - 1];
                    triangle[2] = rows[currentStart + i - 1];
                    FillTriangle(surface, alpha, triangle);

                    triangle[2] = rows[nextStart + i];
                    FillTriangle(surface, alpha, triangle);
                }

                current = 1 - current;
            }
        }

        /// <summary>
        /// Scanline fill of one shaded triangle on a flat surface. The channel order is chosen from
        /// the concrete surface type. Pixels land at byte offset (row * width + column) * 4,
        /// whether the bitmap holds ints or bytes.
        /// </summary>
        static void FillTriangle(PdfRenderingSurface surface, int alpha, AssistantEventArgs[] vertices)
        {
            double minY = vertices[0].idLength;
            double maxY = vertices[0].idLength;

            for (int i = 1; i < 3; i++)
            {
                if (minY > vertices[i].idLength)
                {
                    minY = vertices[i].idLength;
                }

                if (maxY < vertices[i].idLength)
                {
                    maxY = vertices[i].idLength;
                }
            }

            if (minY == maxY)
            {
                return;
            }

            int firstRow, lastRow;

            firstRow = (int)Math.Floor(minY);

            lastRow = (int)Math.Ceiling(maxY);

            if (firstRow < 0)
            {
                firstRow = 0;
            }

            int width = surface.Width;
            int height = surface.Height;

            byte[] pixel = new byte[4];
            double[] edgeX, edgeRed, edgeGreen, edgeBlue;
            edgeX = new double[3];
            edgeRed = new double[3];
            edgeGreen = new double[3];
            edgeBlue = new double[3];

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

            // Alpha is set once for the whole triangle. Each pixel then overwrites only the colour
            // bytes.
            pixel[alphaIndex] = (byte)alpha;

            if (lastRow >= height)
            {
                lastRow = height - 1;
            }

            for (int row = firstRow; row <= lastRow; row++)
            {
                int count = 0;

                for (int edge = 0; edge < 3; edge++)
                {
                    AssistantEventArgs start = vertices[edge];
                    AssistantEventArgs end = vertices[(edge + 1) % 3];

                    if (IntersectEdge(row, start.messageHandle, start.idLength, end.messageHandle, end.idLength, ref edgeX[count]))
                    {
                        edgeRed[count] = start.fontPosition + (end.fontPosition - start.fontPosition) * (row - start.idLength) / (end.idLength - start.idLength);
                        edgeGreen[count] = start.previousCancel + (end.previousCancel - start.previousCancel) * (row - start.idLength) / (end.idLength - start.idLength);
                        edgeBlue[count] = start.childWrapper + (end.childWrapper - start.childWrapper) * (row - start.idLength) / (end.idLength - start.idLength);
                        count++;
                    }
                }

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

                    double redStep, greenStep, blueStep, red;

                    int startColumn, endColumn;
                    startColumn = left;
                    endColumn = right;

                    if (startColumn < 0)
                    {
                        startColumn = 0;
                    }

                    if (endColumn > width)
                    {
                        endColumn = width;
                    }

                    redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
                    greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
                    blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);
                    red = edgeRed[leftEdge] + (startColumn - left) * redStep;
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

                        System.Buffer.BlockCopy(pixel, 0, bitmap, (row * width + column) * 4, 4);
                    }
                }
            }
        }
    }
}
