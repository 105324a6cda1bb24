/*
 * Rasterises PDF shadings into pixel buffers: function-based, axial, radial, free-form triangle
 * mesh and lattice mesh. There are two families. The strip routines write into surfaces whose rows
 * are separate int or byte arrays. The whole-surface routines write into one flat array and pick
 * int or byte handling from the concrete surface type. Every routine takes device pixels back into
 * shading space through the inverse of the given matrix. Axial and radial shadings look colours up
 * in a 256-entry table built once per call. Mesh shadings read vertices through a ClientAttribute,
 * which must first pass TestTeltanex, and hand each triangle to FillTriangle for interpolated scan
 * conversion.
 */
using System;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Win.Aurora
{
    // rendering services
    internal class AddinService
    {
        /// <summary>
        /// Number of entries in every precomputed axial and radial colour table. Each entry takes
        /// four bytes, which is why those tables are 1024 bytes long, and 255 is the highest index
        /// a pixel can use.
        /// </summary>
        internal const int windowInstance = 256;

        #region stripe comp
        #region global functions

        // transformation from device space to shading space
        static PdfMatrix GetShadingTransform(GraphicShading shading, PdfMatrix matrix)
        {
            // Without a usable Matrix entry in the shading dictionary, this default-constructed
            // PdfMatrix serves as the shading matrix.
            PdfMatrix shadingMatrix = new PdfMatrix();
            // The "as" cast yields null both when Matrix is missing and when it is not an array,
            // so a wrongly typed entry is treated like a missing one.
            PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (matrixArray != null)
                shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
            PdfMatrix transform = new PdfMatrix(matrix);
            // Invert is applied to a matrix newly constructed from the device matrix, not to the
            // argument object.
            transform.Invert();
            PdfMatrix inverseShadingMatrix = new PdfMatrix(shadingMatrix);
            inverseShadingMatrix.Invert();
            // Combines the inverted device matrix with the inverted shading matrix, so a single
            // TransformPoint call per pixel maps a device pixel into the space in which Domain and
            // the shading function are defined.
            transform.Multiply(inverseShadingMatrix, true);
            return transform;
        }

        // x coordinate where the given row crosses the edge (x1, y1) - (x2, y2), if the row lies within the edge
        static bool IntersectEdge(int row, double x1, double y1, double x2, double y2, ref double x)
        {
            // A horizontal edge gives no crossing of its own; its end points are covered by the
            // two neighbouring edges. Returning here also keeps the division below from dividing
            // by zero.
            if (y1 == y2)
                return false;
            // Rows are matched on a half-open range from the lower y up to, but not including, the
            // upper y. A row passing exactly through a vertex shared by two edges is then counted
            // on only one of them, so a scanline still finds two crossings rather than three.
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
            // Linear interpolation along the edge, valid whichever end is higher. For edge
            // (0,0)-(10,20) and row 5: x = 0 + 10 * 5 / 20 = 2.5.
            x = x1 + (x2 - x1) * (row - y1) / (y2 - y1);
            return true;
        }
        #endregion

        #region strip processing
        #region functionbased

        /// <summary>
        /// Paints a function-based shading into a strip with int rows. Each device pixel is mapped
        /// into shading space, and pixels outside the Domain rectangle keep their current value.
        /// The others get the shading function's colour at that point, converted to RGB and packed
        /// with the given alpha.
        /// </summary>
        internal static void SelectFunction(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorMode)
        {
            PdfMatrix function = GetShadingTransform(shading, matrix);
            if (function == null)
                return;
            // A missing Domain means the unit square, 0..1 in both x and y.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            // Fewer than four numbers cannot supply xMin, xMax, yMin and yMax, so nothing is
            // drawn.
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
            // Allocated once and reused for every pixel, so the inner loop allocates only what
            // CalculateColor returns.
            double[] point = new double[2];
            double[] color;
            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;
            int[][] bitmap = surface.Bitmap;

            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; ++x)
                {
                    double px = x;
                    double py = y;
                    // The integer pixel coordinates themselves are transformed, with no half-pixel
                    // offset.
                    function.TransformPoint(ref px, ref py);
                    // The bounds are inclusive, so a point lying exactly on xMax or yMax is still
                    // shaded. Points outside leave the bitmap untouched.
                    if (px < xMin || px > xMax || py < yMin || py > yMax)
                        continue;
                    point[0] = px;
                    point[1] = py;
                    // CalculateColor receives the two shading-space coordinates; ConvertToRgb then
                    // writes the RGB bytes from index 0 of rgba.
                    color = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorMode);

                    // Packs alpha into bits 24-31, red into 16-23, green into 8-15 and blue into
                    // 0-7. For example, alpha 255 with red 255, green 128 and blue 0 gives the bit
                    // pattern FFFF8000.
                    bitmap[y][x] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                }
            }
        }

        /// <summary>
        /// Same mapping as the int-row variant. Here each pixel occupies four consecutive bytes of
        /// a byte row, in red, green, blue, alpha order.
        /// </summary>
        internal static void SelectFunction(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorMode)
        {
            PdfMatrix function = GetShadingTransform(shading, matrix);
            if (function == null)
                return;
            // Same unit-square default for a missing Domain as in the int-row variant.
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
            byte[] rgba = new byte[4];
            // Set once before the loop and carried out with every pixel copied below.
            rgba[3] = (byte)alpha;
            byte[][] bitmap = surface.Bitmap;

            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; ++x)
                {
                    double px = x;
                    double py = y;
                    // Maps the pixel with the combined device-to-shading transform from
                    // GetShadingTransform.
                    function.TransformPoint(ref px, ref py);
                    if (px < xMin || px > xMax || py < yMin || py > yMax)
                        continue;
                    point[0] = px;
                    point[1] = py;
                    color = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorMode);
                    // Byte offset x * 4 addresses pixel x of row y. All four bytes are copied, so
                    // the alpha byte goes out together with the colour.
                    Buffer.BlockCopy(rgba, 0, bitmap[y], x * 4, 4);
                }
            }
        }
        #endregion

        #region axialbased

        /// <summary>
        /// Processes axial stripe based stripe
        /// </summary>
        internal static void DisconnectAspect(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorMode)
        {
            // Coords holds the axis start (px1, py1) and end (px2, py2). Without four numbers
            // there is no axis, and nothing is drawn.
            PdfCosArray data = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (data == null || data.Length < 4)
            {
                return;
            }
            double px1 = data.GetElementAsNumber(0);
            double py1 = data.GetElementAsNumber(1);
            double px2 = data.GetElementAsNumber(2);
            double py2 = data.GetElementAsNumber(3);

            // The parameter range defaults to 0..1 when Domain is missing or holds fewer than two
            // numbers.
            double functionResult1 = 0;
            double functionResult2 = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                functionResult1 = domain.GetElementAsNumber(0);
                functionResult2 = domain.GetElementAsNumber(1);
            }
            int width = surface.Width;
            int height = surface.Height;
            double dx = px2 - px1;
            double dy = py2 - py1;
            // The squared axis length is the divisor that turns the dot product below into a
            // fraction of the axis: 0 at the start point and 1 at the end point.
            double lengthSquared = dx * dx  + dy * dy;
            PdfMatrix inverse = new PdfMatrix(matrix);
            // Device pixels are taken back to shading space with the inverse of matrix.
            inverse.Invert();
            int[][] bitmap = surface.Bitmap;
            // Int rows get their table bytes in blue, green, red, alpha order. When four bytes are
            // copied into an int element on a little-endian machine, the value then reads as alpha
            // in the high byte and blue in the low byte, the same packing the function-based
            // routine builds arithmetically.
            int alphaIndex = 3;
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            double[] parameter = new double[1];
            double[] color;
            // 256 entries of four bytes each, one per windowInstance step.
            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];
            // Precomputes colours, so the shading function runs 256 times instead of once per
            // pixel. Entry i is for parameter d0 + (d1 - d0) * i / 256. With Domain 0..1, entry
            // 128 is for 0.5 and the last entry, 255, is for about 0.996.
            for (int i = 0; i < windowInstance; i++)
            {
                // this value may be between functionResult1 and functionResult2
                parameter[0] = (functionResult2 - functionResult1) * i / ((double)windowInstance) + functionResult1; 
                color = shading.CalculateColor(parameter);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorMode);
                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = rgb[0];
                colorTable[4 * i + greenIndex] = rgb[1];
                colorTable[4 * i + blueIndex] = rgb[2];
            }

            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; ++x)
                {
                    double px = x;
                    double py = y;
                    inverse.TransformPoint(ref px, ref py);
                    // Projects the pixel onto the axis. With axis (0,0)-(100,0), a pixel at
                    // shading point (50, 30) gives 50 * 100 / 10000 = 0.5; times 255 that is
                    // 127.5, which the cast truncates toward zero to 127.
                    int index = (int)((((px - px1) * dx + (py - py1) * dy) / lengthSquared) * 255);
                    // Before the axis start: drawn with the first table colour only when Extend[0]
                    // is set, otherwise left untouched.
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                            continue;
                        index = 0;
                    }
                    else if (index >= windowInstance)
                    {
                        // Past the table end: clamped to the last entry when Extend[1] is set,
                        // otherwise the pixel is skipped.
                        if (!shading.Extend[1])
                            continue;
                        index = windowInstance - 1;
                    }
                    // Copies the four prepared bytes straight into the row at byte offset x * 4.
                    // On an int row that offset is element x.
                    Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Processes axial stripe based stripe
        /// </summary>
        internal static void DisconnectAspect(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorMode)
        {
            // Twin of the int-row axial routine. Only the channel order in the colour table and
            // the row type differ.
            PdfCosArray data = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (data == null || data.Length < 4)
            {
                return;
            }
            double px1 = data.GetElementAsNumber(0);
            double py1 = data.GetElementAsNumber(1);
            double px2 = data.GetElementAsNumber(2);
            double py2 = data.GetElementAsNumber(3);

            double functionResult1 = 0;
            double functionResult2 = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                functionResult1 = domain.GetElementAsNumber(0);
                functionResult2 = domain.GetElementAsNumber(1);
            }
            int width = surface.Width;
            int height = surface.Height;
            double dx = px2 - px1;
            double dy = py2 - py1;
            double lengthSquared = dx * dx + dy * dy;
            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();
            // Byte rows store red, green, blue, alpha in that order, so the table is built in the
            // same order and copied unchanged.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;
            double[] parameter = new double[1];
            double[] color;
            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];

            // Same table as the int-row variant: 256 parameter steps across Domain.
            for (int i = 0; i < windowInstance; ++i)
            {
                // this value may be between functionResult1 and functionResult2
                parameter[0] = (functionResult2 - functionResult1) * i / ((double)windowInstance) + functionResult1;
                color = shading.CalculateColor(parameter);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorMode);
                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = rgb[0];
                colorTable[4 * i + greenIndex] = rgb[1];
                colorTable[4 * i + blueIndex] = rgb[2];
            }

            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; ++x)
                {
                    double px = x;
                    double py = y;
                    inverse.TransformPoint(ref px, ref py);
                    // Same projection as the int-row variant. A pixel exactly at the axis end
                    // point gives index 255.
                    int index = (int)((((px - px1) * dx + (py - py1) * dy) / lengthSquared) * 255);
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                            continue;
                        index = 0;
                    }
                    else if (index >= windowInstance)
                    {
                        if (!shading.Extend[1])
                            continue;
                        index = windowInstance - 1;
                    }
                    // Four bytes per pixel, starting at byte x * 4 of the row.
                    Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }
        #endregion
        #region radialbased

        /// <summary>
        /// Paints a radial shading between the start circle (x0, y0, r0) and the end circle (x1,
        /// y1, r1). For each pixel it solves for the parameter s of the circle passing through that
        /// pixel, chooses one of the two roots, and looks its colour up in a 256-entry table.
        /// </summary>
        internal static void DisposeSelection(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Six numbers are needed: a centre and a radius for each circle. Otherwise nothing is
            // drawn.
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

            double functionResult1 = 0;
            double functionResult2 = 1;
            // Domain only sets the parameter range of the colour table; a missing or short Domain
            // leaves it at 0..1.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    functionResult1 = domain.GetElementAsNumber(0);
                    functionResult2 = domain.GetElementAsNumber(1);
                }
            }
            // The circle at parameter s has centre c0 + s*(c1 - c0) and radius r0 + s*(r1 - r0).
            // Requiring the pixel to lie on it gives a*s^2 + b*s + c = 0. This is a: the squared
            // centre distance minus the squared radius change. It does not depend on the pixel, so
            // it is computed once.
            double qa = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();

            // True when the end circle lies inside the start circle, that is, when the centre
            // distance is smaller than r0 - r1. It decides which root is preferred below.
            bool startContainsEnd = false;
            if (r0 > r1)
            {
                // The distance is truncated to an integer before the comparison. For example, a
                // distance of 5.9 becomes 5, which is not below r0 - r1 = 5.
                if ((int)System.Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    startContainsEnd = true;
                }
            }

            // Int-row channel order, as in the axial routine, so a four-byte copy forms the packed
            // pixel.
            int redIndex = 2; 
            int greenIndex = 1; 
            int blueIndex = 0;
            int alphaIndex = 3;
            int[][] bitmap = surface.Bitmap;
            double[] parameter = new double[1];
            double[] color;
            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];

            // Entry i holds the colour for parameter d0 + (d1 - d0) * i / 256, as in the axial
            // table.
            for (int i = 0; i < windowInstance; ++i)
            {
                // this value may be between functionResult1 and functionResult2
                parameter[0] = ((functionResult2 - functionResult1) * i) / ((double)windowInstance) + functionResult1;
                color = shading.CalculateColor(parameter);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorMode);
                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = rgb[0];
                colorTable[4 * i + greenIndex] = rgb[1];
                colorTable[4 * i + blueIndex] = rgb[2];
            }

            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; ++x)
                {
                    double px = x;
                    double py = y;
                    inverse.TransformPoint(ref px, ref py);

                    // This is b: -2 times the pixel's offset from the start centre dotted with the
                    // centre displacement, plus r0 times the radius change.
                    double qb = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
                    // This is c: the squared distance from the start centre minus r0 squared. It
                    // is negative inside the start circle.
                    double qc = ((px - x0) * (px - x0)) + ((py - y0) * (py - y0)) - (r0 * r0);

                    double s;
                    // With a equal to zero the s^2 term drops out and the equation is linear, with
                    // the single solution -c / b.
                    if (qa == 0) // a = 0
                    {
                        s = -qc / qb;
                    }
                    else
                    {
                        // A negative discriminant means no circle of the family passes through the
                        // pixel, so the pixel stays untouched.
                        double discriminant = (qb * qb) - 4 * qa * qc;
                        if (discriminant < 0)
                        {
                            continue;
                        }
                        double root = System.Math.Sqrt(discriminant);
                        double sLow;
                        double sHigh;
                        // Dividing by a negative a swaps which formula gives the smaller root, so
                        // the two branches keep sLow <= sHigh. Example with concentric circles at
                        // the origin, r0 = 0 and r1 = 100, and a pixel at distance 50: a = -10000,
                        // b = 0, c = 2500, root = 10000, so sHigh = 0.5 and sLow = -0.5.
                        if (qa > 0)
                        {
                            sLow = (-qb - root) / (2 * qa);
                            sHigh = (-qb + root) / (2 * qa);
                        }
                        else
                        {
                            sHigh = (-qb - root) / (2 * qa);
                            sLow = (-qb + root) / (2 * qa);
                        }
                        
                        // When the end circle lies inside the start circle, the smaller root is
                        // used. It falls back to the larger root only when the smaller one lies
                        // before the start and Extend[0] is off.
                        if (startContainsEnd)
                        {
                            if (sLow < 0 && !shading.Extend[0])
                            {
                                s = sHigh;
                            }
                            else
                            {
                                s = sLow;
                            }
                        }
                        else
                        {
                            // Otherwise the larger root is used, falling back to the smaller one
                            // when the larger lies past the end and Extend[1] is off. In the
                            // example above, sHigh = 0.5 is kept.
                            if (sHigh > 1 && !shading.Extend[1])
                            {
                                s = sLow;
                            }
                            else
                            {
                                s = sHigh;
                            }
                        }
                        // A negative interpolated radius describes no real circle, so such a pixel
                        // is skipped.
                        if (r0 + s * (r1 - r0) < 0)
                            continue;
                    }
                    // Maps s from 0..1 onto indexes 0..255. In the example, s = 0.5 gives 127.
                    int index = (int)(s * (windowInstance - 1));

                    // Same extend rules as the axial routine. Below 0, entry 0 is used only with
                    // Extend[0]; at 256 or more, entry 255 is used only with Extend[1].
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                            continue;
                        index = 0;
                    }
                    if (index >= windowInstance)
                    {
                        if (!shading.Extend[1])
                            continue;
                        index = windowInstance - 1;
                    }
                    // Copies the table entry into the row at byte offset x * 4.
                    Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Twin of the int-row radial routine. It writes four-byte red, green, blue, alpha pixels
        /// into byte rows.
        /// </summary>
        internal static void DisposeSelection(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorMode)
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

            double functionResult1 = 0;
            double functionResult2 = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    functionResult1 = domain.GetElementAsNumber(0);
                    functionResult2 = domain.GetElementAsNumber(1);
                }
            }
            // Same pixel-independent a coefficient as in the int-row variant.
            double qa = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();

            bool startContainsEnd = false;
            // The same containment test as the int-row variant, written as one condition,
            // including the integer truncation of the centre distance.
            if (r0 > r1 && (int)System.Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
            {
                startContainsEnd = true;
            }

            // Byte-row order: red, green, blue, alpha.
            int redIndex = 0; 
            int greenIndex = 1; 
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;
            double[] parameter = new double[1];
            double[] color;
            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];

            for (int i = 0; i < windowInstance; ++i)
            {
                // this value may be between functionResult1 and functionResult2
                parameter[0] = ((functionResult2 - functionResult1) * i) / ((double)windowInstance) + functionResult1;
                color = shading.CalculateColor(parameter);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorMode);
                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = rgb[0];
                colorTable[4 * i + greenIndex] = rgb[1];
                colorTable[4 * i + blueIndex] = rgb[2];
            }

            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; ++x)
                {
                    double px = x;
                    double py = y;
                    inverse.TransformPoint(ref px, ref py);

                    // b and c of the quadratic depend on the pixel, so they are recomputed for
                    // every pixel.
                    double qb = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double qc = ((px - x0) * (px - x0)) + ((py - y0) * (py - y0)) - (r0 * r0);

                    double s;
                    if (qa == 0) // a = 0
                    {
                        // Linear case, as in the int-row variant.
                        s = -qc / qb;
                    }
                    else
                    {
                        double discriminant = (qb * qb) - 4 * qa * qc;
                        if (discriminant < 0)
                        {
                            continue;
                        }
                        // The same root ordering and root choice as in the int-row variant follow.
                        double root = System.Math.Sqrt(discriminant);
                        double sLow;
                        double sHigh;
                        if (qa > 0)
                        {
                            sLow = (-qb - root) / (2 * qa);
                            sHigh = (-qb + root) / (2 * qa);
                        }
                        else
                        {
                            sHigh = (-qb - root) / (2 * qa);
                            sLow = (-qb + root) / (2 * qa);
                        }
                        
                        if (startContainsEnd)
                        {
                            if (sLow < 0 && !shading.Extend[0])
                            {
                                s = sHigh;
                            }
                            else
                            {
                                s = sLow;
                            }
                        }
                        else
                        {
                            if (sHigh > 1 && !shading.Extend[1])
                            {
                                s = sLow;
                            }
                            else
                            {
                                s = sHigh;
                            }
                        }
                        // Pixels whose chosen circle has a negative radius are skipped.
                        if (r0 + s * (r1 - r0) < 0)
                            continue;
                    }
                    // s = 1 gives 255, the last table entry.
                    int index = (int)(s * (windowInstance - 1));

                    // Out-of-range indexes are clamped only where the matching Extend flag is set.
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                            continue;
                        index = 0;
                    }
                    if (index >= windowInstance)
                    {
                        if (!shading.Extend[1])
                            continue;
                        index = windowInstance - 1;
                    }
                    // Four bytes per pixel at byte offset x * 4.
                    Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }
        #endregion
        #region surfacebased
        /// <summary>
        /// Processes component surface based stripe
        /// </summary>
        internal static void SelectComponent(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorMode)
        {

            // The ClientAttribute instance supplies the mesh vertices. TestTeltanex must succeed
            // on the shading before any vertex is read, otherwise nothing is drawn.
            ClientAttribute reader = new ClientAttribute();
            if (!reader.TestTeltanex(shading))
                return;
            // Starts with three vertex objects. A flag of zero fills the last two of them in
            // place, so the slots must already hold objects.
            SelectionOptions[] triangle = new SelectionOptions[] { new SelectionOptions(), new SelectionOptions(), new SelectionOptions() };
            // Repeats until the reader's ToggleNetwork becomes true. Each pass reads one vertex
            // with its flag and draws one triangle.
            while (!reader.ToggleNetwork)
            {
                SelectionOptions vertex = new SelectionOptions();

                // SearchVector fills vertex, receiving matrix and colorMode, and returns the value
                // this code treats as the vertex's flag.
                int flag = reader.SearchVector(vertex, matrix, colorMode);
                // Flag 0 starts a new triangle. This vertex becomes the first corner, and two more
                // vertices are read into the other two slots.
                if (flag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {

                        reader.SearchVector(triangle[i], matrix, colorMode);
                    }
                }
                else
                {
                    // Flag 1 keeps the previous triangle's second and third corners, so the new
                    // triangle shares that edge. For example, corners (A, B, C) and new vertex D
                    // give (B, C, D).
                    if (flag == 1)
                        triangle[0] = triangle[1];
                    // Any other non-zero flag keeps the first and third corners: (A, B, C) with D
                    // gives (A, C, D).
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }
                // Each triangle is scan-converted as soon as it is complete, so later triangles
                // overwrite earlier ones where they overlap.
                FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Processes component surface based stripe
        /// </summary>
        internal static void SelectComponent(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorMode)
        {
            // Same vertex reading and triangle sharing as the int-row variant, drawing into byte
            // rows.
            ClientAttribute reader = new ClientAttribute();
            if (!reader.TestTeltanex(shading))
                return;
            SelectionOptions[] triangle = new SelectionOptions[] { new SelectionOptions(), new SelectionOptions(), new SelectionOptions() };
            // Stops once ToggleNetwork reports true.
            while (!reader.ToggleNetwork)
            {
                SelectionOptions vertex = new SelectionOptions();

                int flag = reader.SearchVector(vertex, matrix, colorMode);
                // Flag 0 reads a complete new triangle.
                if (flag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {

                        reader.SearchVector(triangle[i], matrix, colorMode);
                    }
                }
                else
                {
                    // Flag 1 shares the last edge; other flags share the first and last corners.
                    if (flag == 1)
                        triangle[0] = triangle[1];
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }
                // Draws each triangle immediately, in reading order.
                FillTriangle(surface, alpha, triangle);
            }
        }
        #endregion

        #region lattice
        /// <summary>
        /// Processes lattice-based strip
        /// </summary>
        internal static void Register(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorMode)
        {
            // The lattice row length comes from VerticesPerRow, defaulting to 0. Fewer than two
            // vertices per row cannot form a cell, so nothing is drawn.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2)
                return;

            // The reader must pass TestTeltanex before FindRegistry is called.
            ClientAttribute reader = new ClientAttribute();
            if (!reader.TestTeltanex(shading))
                return;

            // Holds two rows of vertices, slots 0..n-1 and n..2n-1, which take turns as the
            // previous and the current row.
            SelectionOptions[] vertices = new SelectionOptions[verticesPerRow * 2];
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new SelectionOptions();
            }
            // The first row goes into slots 0..n-1. If it cannot be read, nothing is drawn.
            if (!reader.FindRegistry(vertices, 0, verticesPerRow, matrix, colorMode))
                return;
            // With toggle 0 the previous row lives in the first half. It flips after every row, so
            // each new row overwrites the row before the previous one, which is no longer needed.
            int toggle = 0;
            while (true)
            {
                int previousRow = toggle * verticesPerRow;
                int currentRow = (1 - toggle) * verticesPerRow;
                // Reading stops, and the whole shading ends, as soon as a row cannot be read. This
                // is the only way out of the loop.
                if (!reader.FindRegistry(vertices, currentRow, verticesPerRow, matrix, colorMode))
                    return;

                SelectionOptions[] triangle = new SelectionOptions[3];
                // Splits each cell between columns column-1 and column into two triangles along
                // the diagonal from previous[column] to current[column-1]. With 3 vertices per row
                // and toggle 0, column 1 draws (v1, v3, v0) and then (v1, v3, v4).
                for (int column = 1; column < verticesPerRow; column++)
                {
                    triangle[0] = vertices[previousRow + column];
                    triangle[1] = vertices[currentRow + column - 1];
                    triangle[2] = vertices[previousRow + column - 1];
                    FillTriangle(surface, alpha, triangle);
                    // Reuses the same array, replacing only the third corner, to form the cell's
                    // second triangle.
                    triangle[2] = vertices[currentRow + column];
                    FillTriangle(surface, alpha, triangle);
                }
                // After the first pass, previousRow becomes n and currentRow becomes 0.
                toggle = 1 - toggle;
            }
        }

        /// <summary>
        /// Processes lattice-based strip
        /// </summary>
        internal static void Register(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorMode)
        {
            // Same row length rule as the int-row variant: at least two vertices per row.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2)
                return;

            ClientAttribute reader = new ClientAttribute();
            if (!reader.TestTeltanex(shading))
                return;

            // Two alternating rows of n vertex objects each.
            SelectionOptions[] vertices = new SelectionOptions[verticesPerRow * 2];
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new SelectionOptions();
            }
            if (!reader.FindRegistry(vertices, 0, verticesPerRow, matrix, colorMode))
                return;
            // Ping-pong index: 0 or 1 picks which half holds the previous row.
            int toggle = 0;
            while (true)
            {
                int previousRow = toggle * verticesPerRow;
                int currentRow = (1 - toggle) * verticesPerRow;
                // The loop ends only when a row cannot be read.
                if (!reader.FindRegistry(vertices, currentRow, verticesPerRow, matrix, colorMode))
                    return;

                SelectionOptions[] triangle = new SelectionOptions[3];
                // Two triangles per cell, sharing the diagonal from previous[column] to
                // current[column-1].
                for (int column = 1; column < verticesPerRow; column++)
                {
                    triangle[0] = vertices[previousRow + column];
                    triangle[1] = vertices[currentRow + column - 1];
                    triangle[2] = vertices[previousRow + column - 1];
                    FillTriangle(surface, alpha, triangle);
                    triangle[2] = vertices[currentRow + column];
                    FillTriangle(surface, alpha, triangle);
                }
                // Swaps the roles of the two halves for the next row.
                toggle = 1 - toggle;
            }
        }

        /// <summary>
        /// Draws stripe formed by triangle of colors
        /// </summary>
        /// <param name="triangle">Triangle</param>
        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, SelectionOptions[] triangle)
        {
            // caption serves as each vertex's y and windowInstance as its x, as passed to
            // IntersectEdge. This loop finds the triangle's lowest y (minY) and highest y (y2).
            double minY = triangle[0].caption, y2 = triangle[0].caption;
            for (int i = 1; i < 3; i++)
            {
                if (minY > triangle[i].caption)
                    minY = triangle[i].caption;
                if (y2 < triangle[i].caption)
                    y2 = triangle[i].caption;
            }
            // A triangle with all corners at one y has no height and is not drawn. This also
            // ensures the y differences used as divisors below are non-zero for any edge that is
            // used.
            if (minY == y2)
                return;

            // Rows run from the floor of the lowest y to the ceiling of the highest. For example,
            // y from 2.3 to 7.6 gives rows 2..8. Rows above the bitmap are cut at 0, rows below it
            // at height - 1.
            int firstRow = (int)System.Math.Floor(minY);
            int lastRow = (int)System.Math.Ceiling(y2);
            if (firstRow < 0)
                firstRow = 0;

            int width = surface.Width;
            int height = surface.Height;
            byte[] rgba = new byte[4];
            // Holds up to three edge crossings per row, each with its interpolated colour. Only
            // rows with exactly two crossings are filled.
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];
            // Int-row channel order, so a four-byte copy yields the packed ARGB int on a
            // little-endian machine.
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;
            int[][] bitmap = surface.Bitmap;
            rgba[alphaIndex] = (byte)alpha;

            if (lastRow >= height)
                lastRow = height - 1;
            for (int row = firstRow; row <= lastRow; row++)
            {
                int count = 0;
                // Walks the edges (0,1), (1,2) and (2,0).
                for (int k = 0; k < 3; k++)
                {
                    SelectionOptions v1 = triangle[k];
                    SelectionOptions v2 = triangle[(k + 1) % 3];
                    if (IntersectEdge(row, v1.windowInstance, v1.caption, v2.windowInstance, v2.caption, ref edgeX[count]))
                    {
                        // Colour along the edge uses the same fraction as x, with
                        // previousKeywords, sessionInstance and captionCollection taken as red,
                        // green and blue. The divisor cannot be zero, because IntersectEdge
                        // returns true only when the two end y values differ.
                        edgeRed[count] = v1.previousKeywords + (v2.previousKeywords - v1.previousKeywords) * (row - v1.caption) / (v2.caption - v1.caption);
                        edgeGreen[count] = v1.sessionInstance + (v2.sessionInstance - v1.sessionInstance) * (row - v1.caption) / (v2.caption - v1.caption);
                        edgeBlue[count] = v1.captionCollection + (v2.captionCollection - v1.captionCollection) * (row - v1.caption) / (v2.caption - v1.caption);
                        count++;
                    }
                }
                // Under the half-open row rule, a row inside the triangle meets exactly two edges.
                // A row at the topmost y meets none and is skipped.
                if (count == 2)
                {
                    int left, right, leftIndex, rightIndex;

                    // Orders the two crossings so the span runs left to right. leftIndex and
                    // rightIndex keep each colour with its own crossing.
                    if (edgeX[0] < edgeX[1])
                    {
                        // Widens the span outward to whole pixels: crossings at 3.2 and 8.7 give
                        // left 3 and right 9.
                        left = (int)System.Math.Floor(edgeX[0]);
                        right = (int)System.Math.Ceiling(edgeX[1]);
                        leftIndex = 0;
                        rightIndex = 1;
                    }
                    else
                    {
                        left = (int)System.Math.Floor(edgeX[1]);
                        right = (int)System.Math.Ceiling(edgeX[0]);
                        leftIndex = 1;
                        rightIndex = 0;
                    }
                    int start = left;
                    int end = right;
                    // Clips the span to the bitmap. end is exclusive, so it may equal width.
                    if (start < 0)
                        start = 0;
                    if (end > width)
                        end = width;
                    // The per-pixel step is computed over the unclipped span, so clipping does not
                    // change the gradient. When right equals left the step is infinite or NaN, but
                    // start is then not below end and the loop below runs zero times.
                    double stepRed = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (right - left);
                    double stepGreen = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (right - left);
                    double stepBlue = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (right - left);
                    // The starting colour includes the steps skipped by left clipping. For
                    // example, left = -4 with start 0 advances four steps.
                    double red = edgeRed[leftIndex] + (start - left) * stepRed;
                    double green = edgeGreen[leftIndex] + (start - left) * stepGreen;
                    double blue = edgeBlue[leftIndex] + (start - left) * stepBlue;
                    for (int x = start; x < end; ++x)
                    {
                        // The colour advances before each write, so the first written pixel
                        // already carries one step.
                        red = red + stepRed;
                        green = green + stepGreen;
                        blue = blue + stepBlue;
                        // Channel values are taken as 0..1 fractions, scaled to 0..255 and rounded
                        // by adding 0.5 before the cast. For example, 0.5 gives 127.5 + 0.5 = 128.
                        rgba[redIndex] = (byte)(red * 255 + 0.5);
                        rgba[greenIndex] = (byte)(green * 255 + 0.5);
                        rgba[blueIndex] = (byte)(blue * 255 + 0.5);
                        // Byte offset x * 4 in the row, which on an int row is element x.
                        Buffer.BlockCopy( rgba,0,bitmap[row],x*4,4);
                    }
                }
            }
        }

        /// <summary>
        /// Draws stripe formed by triangle of colors
        /// </summary>
        /// <param name="triangle">Triangle</param>
        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, SelectionOptions[] triangle)
        {
            // Same scan conversion as the int-row variant, with the lowest y in minY and the
            // highest in y2.
            double minY = triangle[0].caption, y2 = triangle[0].caption;
            for (int i = 1; i < 3; i++)
            {
                if (minY > triangle[i].caption)
                    minY = triangle[i].caption;
                if (y2 < triangle[i].caption)
                    y2 = triangle[i].caption;
            }
            // A flat triangle is skipped, which also rules out zero y differences for the edges
            // used.
            if (minY == y2)
                return;

            // Floor of the lowest y to ceiling of the highest, with the top clipped to row 0.
            int firstRow = (int)System.Math.Floor(minY);
            int lastRow = (int)System.Math.Ceiling(y2);
            if (firstRow < 0)
                firstRow = 0;

            int width = surface.Width;
            int height = surface.Height;
            byte[] rgba = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];
            // Byte-row order: red, green, blue, alpha.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;
            rgba[alphaIndex] = (byte)alpha;

            // The bottom row is clipped to height - 1.
            if (lastRow >= height)
                lastRow = height - 1;
            for (int row = firstRow; row <= lastRow; row++)
            {
                int count = 0;
                for (int k = 0; k < 3; k++)
                {
                    SelectionOptions v1 = triangle[k];
                    SelectionOptions v2 = triangle[(k + 1) % 3];
                    // Collects crossings of this row with each edge, using the half-open rule in
                    // IntersectEdge.
                    if (IntersectEdge(row, v1.windowInstance, v1.caption, v2.windowInstance, v2.caption, ref edgeX[count]))
                    {
                        edgeRed[count] = v1.previousKeywords + (v2.previousKeywords - v1.previousKeywords) * (row - v1.caption) / (v2.caption - v1.caption);
                        edgeGreen[count] = v1.sessionInstance + (v2.sessionInstance - v1.sessionInstance) * (row - v1.caption) / (v2.caption - v1.caption);
                        edgeBlue[count] = v1.captionCollection + (v2.captionCollection - v1.captionCollection) * (row - v1.caption) / (v2.caption - v1.caption);
                        count++;
                    }
                }
                // Only rows with exactly two crossings are filled.
                if (count == 2)
                {
                    int left, right, leftIndex, rightIndex;

                    if (edgeX[0] < edgeX[1])
                    {
                        left = (int)System.Math.Floor(edgeX[0]);
                        right = (int)System.Math.Ceiling(edgeX[1]);
                        leftIndex = 0;
                        rightIndex = 1;
                    }
                    else
                    {
                        left = (int)System.Math.Floor(edgeX[1]);
                        right = (int)System.Math.Ceiling(edgeX[0]);
                        leftIndex = 1;
                        rightIndex = 0;
                    }
                    // Clipping is applied after the colour span is known, so the colour step stays
                    // tied to the full span.
                    int start = left;
                    int end = right;
                    if (start < 0)
                        start = 0;
                    if (end > width)
                        end = width;
                    double stepRed = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (right - left);
                    double stepGreen = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (right - left);
                    double stepBlue = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (right - left);
                    double red = edgeRed[leftIndex] + (start - left) * stepRed;
                    double green = edgeGreen[leftIndex] + (start - left) * stepGreen;
                    double blue = edgeBlue[leftIndex] + (start - left) * stepBlue;
                    for (int x = start; x < end; ++x)
                    {
                        // Each pixel's colour is advanced by one step before it is written.
                        red = red + stepRed;
                        green = green + stepGreen;
                        blue = blue + stepBlue;
                        // Fractions in 0..1 become bytes 0..255, rounded by the added 0.5.
                        rgba[redIndex] = (byte)(red * 255 + 0.5);
                        rgba[greenIndex] = (byte)(green * 255 + 0.5);
                        rgba[blueIndex] = (byte)(blue * 255 + 0.5);
                        // Four bytes per pixel at offset x * 4 of the row.
                        Buffer.BlockCopy( rgba,0,bitmap[row],x*4,4);
                    }
                }
            }
        }
        #endregion
        #endregion
        #endregion
        #region boundary comp
        #region functionbased

        /// <summary>
        /// Whole-surface version of the function-based routine. The bitmap is one flat array with
        /// width pixels per row, and the concrete surface type decides whether it is treated as
        /// ints or bytes.
        /// </summary>
        internal static void SelectFunction(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorMode)
        {
            PdfMatrix function = GetShadingTransform(shading, matrix);
            if (function == null)
                return;
            // Unit-square default for a missing Domain, as in the strip routines.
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
            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;
            // Int surfaces are tried first; their pixels are packed arithmetically into ints, as
            // in the strip routine.
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                int[] intBitmap = intSurface.Bitmap;
                for (int y = 0; y < height; ++y)
                {
                    for (int x = 0; x < width; ++x)
                    {
                        double px = x;
                        double py = y;
                        // Same device-to-shading mapping for each pixel as the strip routines.
                        function.TransformPoint(ref px, ref py);
                        if (px < xMin || px > xMax || py < yMin || py > yMax)
                            continue;
                        point[0] = px;
                        point[1] = py;
                        color = shading.CalculateColor(point);
                        shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorMode);

                        // Pixel (x, y) is element y * width + x of the flat array.
                        intBitmap[y * width + x] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                    }
                }
                // Returns so the byte path below is not also run.
                return;
            }
            // Surfaces that are neither int nor byte surfaces are left unchanged.
            PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
            if (byteSurface != null)
            {
                byte[] byteBitmap = byteSurface.Bitmap;
                for (int y = 0; y < height; ++y)
                {
                    for (int x = 0; x < width; ++x)
                    {
                        double px = x;
                        double py = y;
                        function.TransformPoint(ref px, ref py);
                        if (px < xMin || px > xMax || py < yMin || py > yMax)
                            continue;
                        point[0] = px;
                        point[1] = py;
                        color = shading.CalculateColor(point);
                        shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorMode);
                        // Each pixel has four bytes, so its byte offset is (y * width + x) * 4.
                        Buffer.BlockCopy(rgba, 0, byteBitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }
        #endregion
        #region axialbased
        
        /// <summary>
        /// Whole-surface axial routine, using the same projection and table lookup as the strip
        /// versions but writing into a flat array.
        /// </summary>
        internal static void DisconnectAspect(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorMode)
        {
            PdfCosArray data = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (data == null || data.Length < 4)
            {
                return;
            }
            double px1 = data.GetElementAsNumber(0);
            double py1 = data.GetElementAsNumber(1);
            double px2 = data.GetElementAsNumber(2);
            double py2 = data.GetElementAsNumber(3);

            double functionResult1 = 0;
            double functionResult2 = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            // The table parameter range is 0..1 unless Domain has at least two numbers.
            if (domain != null && domain.Length > 1)
            {
                functionResult1 = domain.GetElementAsNumber(0);
                functionResult2 = domain.GetElementAsNumber(1);
            }
            int width = surface.Width;
            int height = surface.Height;
            double dx = px2 - px1;
            double dy = py2 - py1;
            double lengthSquared = dx * dx  + dy * dy;
            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();
            // Stays null for surfaces that are neither int nor byte, in which case the routine
            // draws nothing.
            System.Array bitmap = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                bitmap = intSurface.Bitmap;
                // Int surfaces use blue, green, red, alpha byte order, matching the packed ARGB
                // int on a little-endian machine.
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
                    // Byte surfaces store red, green, blue, alpha.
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
                byte[] colorTable = new byte[1024];
                byte[] rgb = new byte[3];
                // Builds 256 entries across the Domain, as in the strip versions.
                for (int i = 0; i < windowInstance; i++)
                {
                    // this value may be between functionResult1 and functionResult2
                    parameter[0] = (functionResult2 - functionResult1) * i / ((double)windowInstance) + functionResult1; 
                    color = shading.CalculateColor(parameter);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorMode);
                    colorTable[4 * i + alphaIndex] = (byte)alpha;
                    colorTable[4 * i + redIndex] = rgb[0];
                    colorTable[4 * i + greenIndex] = rgb[1];
                    colorTable[4 * i + blueIndex] = rgb[2];
                }

                for (int y = 0; y < height; ++y)
                {
                    for (int x = 0; x < width; ++x)
                    {
                        double px = x;
                        double py = y;
                        inverse.TransformPoint(ref px, ref py);
                        // Fraction along the axis times 255, truncated toward zero.
                        int index = (int)((((px - px1) * dx + (py - py1) * dy) / lengthSquared) * 255);
                        // Pixels before the start are drawn only with Extend[0], using entry 0.
                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                                continue;
                            index = 0;
                        }
                        else if (index >= windowInstance)
                        {
                            // Pixels past the end are drawn only with Extend[1], using entry 255.
                            if (!shading.Extend[1])
                                continue;
                            index = windowInstance - 1;
                        }
                        // Buffer.BlockCopy counts in bytes for either array type, so (y * width +
                        // x) * 4 addresses pixel (x, y) both as one int element and as four bytes.
                        Buffer.BlockCopy(colorTable, index*4, bitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }
        #endregion
        #region radialbased

        /// <summary>
        /// Whole-surface radial routine. It uses the same quadratic in s and the same root choice
        /// as the strip versions, writing into a flat array.
        /// </summary>
        internal static void DisposeSelection(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorMode)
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

            double functionResult1 = 0;
            double functionResult2 = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    functionResult1 = domain.GetElementAsNumber(0);
                    functionResult2 = domain.GetElementAsNumber(1);
                }
            }
            // The a coefficient depends only on the two circles, so it is computed once for all
            // pixels.
            double qa = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();

            // Set when the end circle lies inside the start circle, using the truncated centre
            // distance.
            bool startContainsEnd = false;
            if (r0 > r1)
            {
                if ((int)System.Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    startContainsEnd = true;
                }
            }

            // Stays null for unrecognised surface types, which makes the routine draw nothing.
            System.Array bitmap = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                // Int surfaces: blue, green, red, alpha byte order.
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
                    // Byte surfaces: red, green, blue, alpha.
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
                byte[] colorTable = new byte[1024];
                byte[] rgb = new byte[3];
                // 256 table entries, entry i for d0 + (d1 - d0) * i / 256.
                for (int i = 0; i < windowInstance; i++)
                {
                    // this value may be between functionResult1 and functionResult2
                    parameter[0] = ((functionResult2 - functionResult1) * i) / ((double)windowInstance) + functionResult1;
                    color = shading.CalculateColor(parameter);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorMode);
                    colorTable[4 * i + alphaIndex] = (byte)alpha;
                    colorTable[4 * i + redIndex] = rgb[0];
                    colorTable[4 * i + greenIndex] = rgb[1];
                    colorTable[4 * i + blueIndex] = rgb[2];
                }

                for (int y = 0; y < height; ++y)
                {
                    for (int x = 0; x < width; ++x)
                    {
                        double px = x;
                        double py = y;
                        inverse.TransformPoint(ref px, ref py);

                        // b and c are recomputed per pixel from its shading-space position.
                        double qb = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double qc = ((px - x0) * (px - x0)) + ((py - y0) * (py - y0)) - (r0 * r0);

                        double s;
                        // Linear case: s = -c / b.
                        if (qa == 0) // a = 0
                        {
                            s = -qc / qb;
                        }
                        else
                        {
                            // Pixels with no real root stay untouched.
                            double discriminant = (qb * qb) - 4 * qa * qc;
                            if (discriminant < 0)
                            {
                                continue;
                            }
                            double root = System.Math.Sqrt(discriminant);
                            double sLow;
                            double sHigh;
                            // Keeps sLow <= sHigh whatever the sign of a.
                            if (qa > 0)
                            {
                                sLow = (-qb - root) / (2 * qa);
                                sHigh = (-qb + root) / (2 * qa);
                            }
                            else
                            {
                                sHigh = (-qb - root) / (2 * qa);
                                sLow = (-qb + root) / (2 * qa);
                            }
                        
                            // Containment decides which root is preferred, with the Extend flags
                            // deciding the fallback.
                            if (startContainsEnd)
                            {
                                if (sLow < 0 && !shading.Extend[0])
                                {
                                    s = sHigh;
                                }
                                else
                                {
                                    s = sLow;
                                }
                            }
                            else
                            {
                                if (sHigh > 1 && !shading.Extend[1])
                                {
                                    s = sLow;
                                }
                                else
                                {
                                    s = sHigh;
                                }
                            }
                            // A negative radius at the chosen s means the pixel is skipped.
                            if (r0 + s * (r1 - r0) < 0)
                                continue;
                        }
                        // 255 equals windowInstance - 1, so s = 1 maps to the last table entry, as
                        // in the strip versions.
                        int index = (int)(s * 255);

                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                                continue;
                            index = 0;
                        }
                        // Indexes beyond the table are clamped only when Extend[1] is set.
                        if (index >= windowInstance)
                        {
                            if (!shading.Extend[1])
                                continue;
                            index = windowInstance - 1;
                        }
                        // Byte offset (y * width + x) * 4 works for both the int and the byte flat
                        // array.
                        Buffer.BlockCopy(colorTable, index * 4, bitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }
        #endregion
        #region surfacebased
        /// <summary>
        /// Processes component surface based stripe
        /// </summary>
        internal static void SelectComponent(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorMode)
        {

            // TestTeltanex must succeed before the reader can supply vertices.
            ClientAttribute reader = new ClientAttribute();
            if (!reader.TestTeltanex(shading))
                return;
            SelectionOptions[] triangle = new SelectionOptions[] { new SelectionOptions(), new SelectionOptions(), new SelectionOptions() };
            // Each pass reads one vertex and its flag, then draws one triangle.
            while (!reader.ToggleNetwork)
            {
                SelectionOptions vertex = new SelectionOptions();

                // The value returned by SearchVector selects how the triangle is formed.
                int flag = reader.SearchVector(vertex, matrix, colorMode);
                if (flag == 0)
                {
                    // A new triangle starts with this vertex; the next two reads fill the existing
                    // objects in slots 1 and 2.
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {

                        reader.SearchVector(triangle[i], matrix, colorMode);
                    }
                }
                else
                {
                    // Flag 1 shares the previous second and third corners; other flags share the
                    // first and third.
                    if (flag == 1)
                        triangle[0] = triangle[1];
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }
                // The whole-surface FillTriangle handles the int or byte layout itself.
                FillTriangle(surface, alpha, triangle);
            }
        }

        #endregion
        #region lattice
        /// <summary>
        /// Processes lattice-based strip
        /// </summary>
        internal static void Register(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorMode)
        {
            // Row length of the lattice, defaulting to 0 when VerticesPerRow is absent.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            
            if (verticesPerRow < 2)
                return;

            ClientAttribute reader = new ClientAttribute();
            if (!reader.TestTeltanex(shading))
                return;

            // Two alternating rows of vertex objects, each verticesPerRow long.
            SelectionOptions[] vertices = new SelectionOptions[verticesPerRow * 2];
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new SelectionOptions();
            }
            // The first row goes into slots 0..n-1. If it cannot be read, nothing is drawn.
            if (!reader.FindRegistry(vertices, 0, verticesPerRow, matrix, colorMode))
                return;
            // 0 or 1, choosing which half of vertices holds the previous row.
            int toggle = 0;
            while (true)
            {
                int previousRow = toggle * verticesPerRow;
                int currentRow = (1 - toggle) * verticesPerRow;
                // The only exit: the loop stops when a row cannot be read.
                if (!reader.FindRegistry(vertices, currentRow, verticesPerRow, matrix, colorMode))
                    return;

                SelectionOptions[] triangle = new SelectionOptions[3];
                // Two triangles per cell, split along the diagonal from previous[column] to
                // current[column-1].
                for (int column = 1; column < verticesPerRow; column++)
                {
                    triangle[0] = vertices[previousRow + column];
                    triangle[1] = vertices[currentRow + column - 1];
                    triangle[2] = vertices[previousRow + column - 1];
                    FillTriangle(surface, alpha, triangle);
                    triangle[2] = vertices[currentRow + column];
                    FillTriangle(surface, alpha, triangle);
                }
                // The just-read row becomes the previous row for the next pass.
                toggle = 1 - toggle;
            }
        }

        /// <summary>
        /// Draws stripe formed by triangle of colors
        /// </summary>
        /// <param name="triangle">Triangle</param>
        private static void FillTriangle(PdfRenderingSurface surface, int alpha, SelectionOptions[] triangle)
        {
            // caption is treated as y and windowInstance as x. This finds the lowest and highest
            // corner y.
            double minY = triangle[0].caption, y2 = triangle[0].caption;
            for (int i = 1; i < 3; i++)
            {
                if (minY > triangle[i].caption)
                    minY = triangle[i].caption;
                if (y2 < triangle[i].caption)
                    y2 = triangle[i].caption;
            }
            // Flat triangles are skipped, which keeps the divisors of the edge interpolation
            // non-zero.
            if (minY == y2)
                return;

            // Row range from floor of the lowest y to ceiling of the highest, clipped to the
            // surface below.
            int firstRow = (int)System.Math.Floor(minY);
            int lastRow = (int)System.Math.Ceiling(y2);
            if (firstRow < 0)
                firstRow = 0;

            int width = surface.Width;
            int height = surface.Height;
            byte[] rgba = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];

            // The surface type chooses the flat array and the byte order of each pixel.
            System.Array bitmap = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;

            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                // Int surfaces: blue, green, red, alpha, matching the packed ARGB int on a
                // little-endian machine.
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
                    // Byte surfaces: red, green, blue, alpha.
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2; 
                    alphaIndex = 3;
                    bitmap = byteSurface.Bitmap;
                }
            }
            // Alpha goes into byte slot 3 in both layouts and stays there for every pixel of the
            // triangle.
            rgba[alphaIndex] = (byte)alpha;

            if (lastRow >= height)
                lastRow = height - 1;
            // Scanlines are clipped to the surface height.
            for (int row = firstRow; row <= lastRow; row++)
            {
                int count = 0;
                // Edge crossings with their interpolated colours are gathered for this row, using
                // the half-open rule in IntersectEdge.
                for (int k = 0; k < 3; k++)
                {
                    SelectionOptions v1 = triangle[k];
                    SelectionOptions v2 = triangle[(k + 1) % 3];
                    if (IntersectEdge(row, v1.windowInstance, v1.caption, v2.windowInstance, v2.caption, ref edgeX[count]))
                    {
                        edgeRed[count] = v1.previousKeywords + (v2.previousKeywords - v1.previousKeywords) * (row - v1.caption) / (v2.caption - v1.caption);
                        edgeGreen[count] = v1.sessionInstance + (v2.sessionInstance - v1.sessionInstance) * (row - v1.caption) / (v2.caption - v1.caption);
                        edgeBlue[count] = v1.captionCollection + (v2.captionCollection - v1.captionCollection) * (row - v1.caption) / (v2.caption - v1.caption);
                        count++;
                    }
                }
                // Only rows meeting exactly two edges are filled.
                if (count == 2)
                {
                    int left, right, leftIndex, rightIndex;

                    // Orders crossings left to right, widening the span to whole pixels.
                    if (edgeX[0] < edgeX[1])
                    {
                        left = (int)System.Math.Floor(edgeX[0]);
                        right = (int)System.Math.Ceiling(edgeX[1]);
                        leftIndex = 0;
                        rightIndex = 1;
                    }
                    else
                    {
                        left = (int)System.Math.Floor(edgeX[1]);
                        right = (int)System.Math.Ceiling(edgeX[0]);
                        leftIndex = 1;
                        rightIndex = 0;
                    }
                    // Clipping to 0..width happens after the colour steps are tied to the full
                    // span.
                    int start = left;
                    int end = right;
                    if (start < 0)
                        start = 0;
                    if (end > width)
                        end = width;
                    // The per-pixel step is taken over the unclipped span. A zero-width span
                    // writes no pixels.
                    double stepRed = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (right - left);
                    double stepGreen = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (right - left);
                    double stepBlue = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (right - left);
                    // Starting colours skip ahead by the pixels clipped off on the left.
                    double red = edgeRed[leftIndex] + (start - left) * stepRed;
                    double green = edgeGreen[leftIndex] + (start - left) * stepGreen;
                    double blue = edgeBlue[leftIndex] + (start - left) * stepBlue;
                    for (int x = start; x < end; ++x)
                    {
                        // Colours advance before each write.
                        red = red + stepRed;
                        green = green + stepGreen;
                        blue = blue + stepBlue;
                        // Fractions in 0..1 are scaled to 0..255 and rounded with +0.5.
                        rgba[redIndex] = (byte)(red * 255 + 0.5);
                        rgba[greenIndex] = (byte)(green * 255 + 0.5);
                        rgba[blueIndex] = (byte)(blue * 255 + 0.5);
                        // Byte offset (row * width + x) * 4 addresses the pixel in either flat
                        // array type.
                        Buffer.BlockCopy(rgba, 0, bitmap, (row * width + x) * 4, 4);
                    }
                }
            }
        }
        #endregion
        #endregion
    }
}
