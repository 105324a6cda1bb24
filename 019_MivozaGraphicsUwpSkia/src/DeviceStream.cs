/*
 * Paints shaded fills into a rendering surface's bitmap, one pixel or one triangle at a time,
 * reading its parameters from a PDF shading dictionary (`CosShading`) and its colours from
 * `GraphicShading.CalculateColor` and `ColorSpace.ConvertToRgb`. Each entry point comes in three
 * overloads: strip surfaces whose `Bitmap` is an array of rows (int or byte), and plain
 * `PdfRenderingSurface`s with one flat array, dispatched on `PdfIntRenderingSurface` or
 * `PdfByteRenderingSurface`. `DisconnectProject` maps each pixel back through `LoadDrive` and
 * samples the colour directly. `SaveIcon` and `DeleteNetwork` first fill a 256-entry colour table
 * and then pick an entry per pixel by projection or by solving a circle equation. `NavigateEditor`
 * and `FreeQueue` pull vertices from a `GroupSite` and hand each triangle to `JoinToolbox`, which
 * scan-fills it with interpolated colour. Pixels a method does not cover are left untouched, so
 * these calls paint over whatever the surface already holds.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using System;

namespace Mivoza.Graphics.Uwp.Skia
{
    internal class DeviceStream
    {
        /// <summary>
        /// Number of entries in the colour table built by `SaveIcon` and `DeleteNetwork`; each
        /// entry takes 4 bytes, which is why those tables are 1024 bytes long, and any computed
        /// index at or above this value is either clamped to 255 or skipped.
        /// </summary>
        internal const int activeCategory = 256;

        /// <summary>
        /// Holds no state; every other member is static and takes its surface, matrix and shading
        /// as arguments.
        /// </summary>
        public DeviceStream()
        {
        }

        /// <summary>
        /// Builds the matrix `DisconnectProject` uses to take a device pixel back into the
        /// shading's own coordinate space, where its `Domain` bounds apply. It inverts the caller's
        /// `matrix` and the shading's optional `Matrix` entry separately, then combines the two
        /// inverses with `Multiply`. Every path ends in `return matrixCopy`, so callers always
        /// receive an instance.
        /// </summary>
        private static PdfMatrix LoadDrive(GraphicShading shading, PdfMatrix matrix)
        {
            PdfMatrix transformationMatrix = new PdfMatrix();
            // The shading's `Matrix` entry is read as six numbers, elements 0 through 5, in the
            // order the `PdfMatrix` six-argument constructor takes them; without the entry the
            // default-constructed `PdfMatrix` is used instead.
            if (shading.CosShading[PdfNames.Matrix] is PdfCosArray coords)
            {
                transformationMatrix = new PdfMatrix(coords.GetElementAsNumber(0), coords.GetElementAsNumber(1), coords.GetElementAsNumber(2), coords.GetElementAsNumber(3), coords.GetElementAsNumber(4), coords.GetElementAsNumber(5));
            }
            // `Invert` is called with no result taken, so it is applied to a new `PdfMatrix` built
            // from `matrix` rather than to `matrix` itself; the shading matrix is handled the same
            // way on the next lines.
            PdfMatrix matrixCopy = new PdfMatrix(matrix);
            matrixCopy.Invert();
            PdfMatrix coordsCopy = new PdfMatrix(transformationMatrix);
            coordsCopy.Invert();
            matrixCopy.Multiply(coordsCopy, true);
            return matrixCopy;
        }

        /// <summary>
        /// Finds where the edge from (`x0`,`y0`) to (`x1`,`y1`) crosses scan row `y`, writing the x
        /// value into `x` and returning true only when the row lies within the edge. The range is
        /// half-open, `[low, high)`, so a vertex shared by two edges is counted by only one of
        /// them. For example, with edges (0,0)-(10,10) and (10,10)-(0,20), row 10 is found on the
        /// second edge alone. On false, `x` is never written.
        /// </summary>
        private static bool IncreaseFunction(int y, double x0, double y0, double x1, double y1, ref double x)
        {
            // A horizontal edge never yields a crossing; skipping it here also keeps the division
            // below away from zero.
            if (y0 == y1)
            {
                return false;
            }
            if (y0 < y1)
            {
                // Rising edge: `y1` is the excluded end. The `else` branch below handles falling
                // edges with `y0` as the excluded end, so the same point is kept or dropped no
                // matter which direction the edge is walked.
                if (y < y0 || y >= y1)
                {
                    return false;
                }
            }
            else if (y < y1 || y >= y0)
            {
                return false;
            }
            // Linear interpolation along the edge. Edge (2,0)-(6,8) at row 4 gives 2 + 4·4/8 = 4.
            x = x0 + (x1 - x0) * (y - y0) / (y1 - y0);
            return true;
        }

        /// <summary>
        /// Samples the shading colour at every pixel of an int strip surface. Each pixel (x, y) is
        /// taken through the `LoadDrive` matrix to (sx, sy). If that point lies inside the `Domain`
        /// rectangle, the colour is computed from it and written as one packed int; pixels outside
        /// are left as they were.
        /// </summary>
        internal static void DisconnectProject(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int intent)
        {
            PdfMatrix referenceCopy = LoadDrive(shading, matrix);
            if (referenceCopy == null)
            {
                return;
            }
            // With no `Domain` entry, the unit square 0..1 × 0..1 is used. An entry with fewer
            // than four numbers stops the method before any pixel is written.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }
            double xmin = domain.GetElementAsNumber(0);
            double xmax = domain.GetElementAsNumber(1);
            double ymin = domain.GetElementAsNumber(2);
            double ymax = domain.GetElementAsNumber(3);
            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;
            double[] offset2 = new double[2];
            // `ConvertToRgb` writes into this scratch buffer, and the code then reads index 0, 1
            // and 2 as red, green and blue. Index 3 holds alpha for the byte overloads, which copy
            // all four bytes.
            byte[] pixel = new byte[4];
            pixel[3] = (byte)alpha;
            int[][] bitmap = surface.Bitmap;
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double sx = x;
                    double sy = y;
                    // Pixel coordinates go in as whole numbers (the pixel's corner, not its
                    // centre) and come out in domain space.
                    referenceCopy.TransformPoint(ref sx, ref sy);
                    // The bounds test is inclusive on all four sides, so a point exactly on `xmax`
                    // or `ymax` is still painted.
                    if (!(sx < xmin) && !(sx > xmax) && !(sy < ymin) && !(sy > ymax))
                    {
                        offset2[0] = sx;
                        offset2[1] = sy;
                        // The shading is evaluated on the two-element (sx, sy) pair. `offset2` is
                        // reused for every pixel, so it is refilled before each call.
                        double[] color = shading.CalculateColor(offset2);
                        shading.ColorSpace.ConvertToRgb(color, 0, pixel, 0, intent);
                        // Packs alpha, red, green and blue into one int from the high byte down.
                        // For example, alpha 255, red 16, green 32 and blue 48 give the bit
                        // pattern 0xFF102030.
                        bitmap[y][x] = (alpha << 24) + (pixel[0] << 16) + (pixel[1] << 8) + pixel[2];
                    }
                }
            }
        }

        /// <summary>
        /// Byte strip version of the previous method. The rows are byte arrays with four bytes per
        /// pixel, written in the order red, green, blue, alpha straight from `pixel`.
        /// </summary>
        internal static void DisconnectProject(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int intent)
        {
            PdfMatrix referenceCopy = LoadDrive(shading, matrix);
            if (referenceCopy == null)
            {
                return;
            }
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }
            double xmin = domain.GetElementAsNumber(0);
            double xmax = domain.GetElementAsNumber(1);
            double ymin = domain.GetElementAsNumber(2);
            double ymax = domain.GetElementAsNumber(3);
            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;
            double[] offset2 = new double[2];
            byte[] pixel = new byte[4];
            // Alpha is placed once, outside the loops, because `ConvertToRgb` is only read back at
            // indices 0 to 2, so index 3 keeps this value for every pixel copied.
            pixel[3] = (byte)alpha;
            byte[][] bitmap = surface.Bitmap;
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double sx = x;
                    double sy = y;
                    referenceCopy.TransformPoint(ref sx, ref sy);
                    if (!(sx < xmin) && !(sx > xmax) && !(sy < ymin) && !(sy > ymax))
                    {
                        offset2[0] = sx;
                        offset2[1] = sy;
                        double[] color = shading.CalculateColor(offset2);
                        shading.ColorSpace.ConvertToRgb(color, 0, pixel, 0, intent);
                        // The `Buffer.BlockCopy` offsets count bytes, so pixel x starts at byte
                        // x·4 of its row.
                        Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Axial fill on an int strip surface. The colour runs along the line from (x1,y1) to
        /// (x2,y2) in `Coords`. Colours are precomputed into a 256-entry table over the `Domain`
        /// range. Each pixel is then mapped back through the inverted matrix, projected onto the
        /// axis, and given the table entry for that position. `Extend[0]` and `Extend[1]` decide
        /// whether pixels before the start or past the end are painted with the first or last
        /// entry, or skipped.
        /// </summary>
        internal static void SaveIcon(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int intent)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // A missing `Coords` entry, or one with fewer than four numbers, leaves the surface
            // untouched.
            if (coords == null || coords.Length < 4)
            {
                return;
            }
            double x1 = coords.GetElementAsNumber(0);
            double y1 = coords.GetElementAsNumber(1);
            double x2 = coords.GetElementAsNumber(2);
            double y2 = coords.GetElementAsNumber(3);
            // The domain defaults to 0..1 and is replaced only when `Domain` has at least two
            // entries; extra entries are ignored.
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
            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;
            double dx = x2 - x1;
            double dy = y2 - y1;
            // Squared length of the axis, used to turn the dot product below into a fraction of
            // the axis length: 0 at (x1,y1) and 1 at (x2,y2).
            double lengthSquared = dx * dx + dy * dy;
            // Inverting a new `PdfMatrix` built from `matrix` gives the mapping from a device
            // pixel back to the shading's coordinates.
            PdfMatrix invertedMatrix = new PdfMatrix(matrix);
            invertedMatrix.Invert();
            int[][] bitmap = surface.Bitmap;
            // Channel byte positions inside an int pixel. When the 4 bytes are block-copied into
            // an int, these positions give the same (alpha<<24)+(red<<16)+(green<<8)+blue layout
            // as `DisconnectProject` on a little-endian machine.
            int alphaIndex = 3;
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            double[] input = new double[1];
            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];
            for (int i = 0; i < activeCategory; i++)
            {
                // Entry i samples t0 + (t1 − t0)·i/256. With domain 0..1, entry 128 samples 0.5
                // and the last entry, 255, samples 255/256 ≈ 0.996.
                input[0] = (t1 - t0) * i / 256.0 + t0;
                double[] color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);
                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = rgb[0];
                colorTable[4 * i + greenIndex] = rgb[1];
                colorTable[4 * i + blueIndex] = rgb[2];
            }
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double px = x;
                    double py = y;
                    invertedMatrix.TransformPoint(ref px, ref py);
                    // Projection of the pixel onto the axis, scaled to 0..255 and truncated. For
                    // example, with axis (0,0)-(100,0), the point (50,7) gives 50·100/10000 = 0.5,
                    // times 255 is 127.5, so the index is 127.
                    int index = (int)(((px - x1) * dx + (py - y1) * dy) / lengthSquared * 255.0);
                    // Before the start: drawn with entry 0 only when `Extend[0]` is set, otherwise
                    // the pixel is skipped and keeps its old value.
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        index = 0;
                    }
                    else if (index >= activeCategory)
                    {
                        // Past the end (index 256 or more): clamped to the last entry 255 when
                        // `Extend[1]` is set, otherwise skipped.
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        index = 255;
                    }
                    // Copies the 4-byte table entry into the int row; the destination offset is in
                    // bytes, so x·4 addresses element x.
                    Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte strip version of the axial fill. The maths and the extend rules are the same; only
        /// the byte order of the table entries and the row type differ.
        /// </summary>
        internal static void SaveIcon(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int intent)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }
            double x1 = coords.GetElementAsNumber(0);
            double y1 = coords.GetElementAsNumber(1);
            double x2 = coords.GetElementAsNumber(2);
            double y2 = coords.GetElementAsNumber(3);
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
            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;
            double dx = x2 - x1;
            double dy = y2 - y1;
            double lengthSquared = dx * dx + dy * dy;
            PdfMatrix invertedMatrix = new PdfMatrix(matrix);
            invertedMatrix.Invert();
            // Byte surfaces store red, green, blue, alpha in that order, so the table is filled in
            // the same order that rows are written.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;
            double[] input = new double[1];
            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];
            for (int i = 0; i < activeCategory; i++)
            {
                input[0] = (t1 - t0) * i / 256.0 + t0;
                double[] color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);
                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = rgb[0];
                colorTable[4 * i + greenIndex] = rgb[1];
                colorTable[4 * i + blueIndex] = rgb[2];
            }
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double px = x;
                    double py = y;
                    invertedMatrix.TransformPoint(ref px, ref py);
                    // The same axis projection as above: 0 at the first point of `Coords` and 255
                    // at the second, before truncation toward zero.
                    int index = (int)(((px - x1) * dx + (py - y1) * dy) / lengthSquared * 255.0);
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        index = 0;
                    }
                    else if (index >= activeCategory)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        index = 255;
                    }
                    // Each table entry is exactly one 4-byte pixel, copied to byte offset x·4 of
                    // row y.
                    Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Radial fill on an int strip surface, between circle (cx,cy,r) and circle (cx1,cy1,r1)
        /// from `Coords`. For each pixel it solves for the parameter t at which the interpolated
        /// circle passes through the pixel. When there are two solutions it picks one using the
        /// extend flags, drops solutions that need a negative radius, and looks t up in the same
        /// kind of 256-entry colour table as the axial fill.
        /// </summary>
        internal static void DeleteNetwork(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int intent)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Six numbers are required: the centre and radius of each circle. Anything shorter
            // draws nothing.
            if (coords == null || coords.Length < 6)
            {
                return;
            }
            double cx = coords.GetElementAsNumber(0);
            double cy = coords.GetElementAsNumber(1);
            double r = coords.GetElementAsNumber(2);
            double cx1 = coords.GetElementAsNumber(3);
            double cy1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);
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
            // The t² coefficient of the circle equation, |p − c(t)|² = r(t)², where c(t) = c0 +
            // t·(c1 − c0) and r(t) = r + t·(r1 − r). It depends only on the circles, so it is
            // computed once. It is zero when the centre distance equals the radius difference.
            double quadA = (cx - cx1) * (cx - cx1) + (cy - cy1) * (cy - cy1) - (r - r1) * (r - r1);
            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;
            PdfMatrix invertedMatrix = new PdfMatrix(matrix);
            invertedMatrix.Invert();
            bool innerCircle = false;
            // True when the second circle lies strictly inside the first. The first test requires
            // the first circle to be the larger one; the second checks that the distance between
            // centres is less than r − r1. This case switches which root is preferred below.
            if (r > r1 && Math.Sqrt((cx - cx1) * (cx - cx1) + (cy - cy1) * (cy - cy1)) < r - r1)
            {
                innerCircle = true;
            }
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;
            int[][] bitmap = surface.Bitmap;
            double[] input = new double[1];
            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];
            for (int i = 0; i < activeCategory; i++)
            {
                input[0] = (t1 - t0) * i / 256.0 + t0;
                double[] color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);
                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = rgb[0];
                colorTable[4 * i + greenIndex] = rgb[1];
                colorTable[4 * i + blueIndex] = rgb[2];
            }
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double px = x;
                    double py = y;
                    invertedMatrix.TransformPoint(ref px, ref py);
                    // The t¹ and t⁰ coefficients for this pixel. For example, with both centres at
                    // the origin, r = 0 and r1 = 10: quadA = −100, and the pixel (5,0) gives quadB
                    // = 0 and quadC = 25. The discriminant is 10000, the root is 100, tHigh = 0.5
                    // and tLow = −0.5. The chosen t is 0.5 (radius 5), which maps to index 127.
                    double quadB = -2.0 * ((px - cx) * (cx1 - cx) + (py - cy) * (cy1 - cy) + r * (r1 - r));
                    double quadC = (px - cx) * (px - cx) + (py - cy) * (py - cy) - r * r;
                    double t;
                    // When quadA is zero the equation is linear, t = −quadC / quadB. This path
                    // skips the root choice and the negative-radius test.
                    if (quadA == 0.0)
                    {
                        t = (0.0 - quadC) / quadB;
                    }
                    else
                    {
                        double discriminant = quadB * quadB - 4.0 * quadA * quadC;
                        // No real root means no interpolated circle passes through this pixel, so
                        // the pixel is left unchanged.
                        if (discriminant < 0.0)
                        {
                            continue;
                        }
                        double root = Math.Sqrt(discriminant);
                        double tLow;
                        double tHigh;
                        // The two branches swap the formulas so that `tHigh` is always the larger
                        // root and `tLow` the smaller, whatever the sign of `quadA`.
                        if (quadA > 0.0)
                        {
                            tLow = (0.0 - quadB - root) / (2.0 * quadA);
                            tHigh = (0.0 - quadB + root) / (2.0 * quadA);
                        }
                        else
                        {
                            tHigh = (0.0 - quadB - root) / (2.0 * quadA);
                            tLow = (0.0 - quadB + root) / (2.0 * quadA);
                        }
                        // With the second circle inside the first, the smaller root is used if it
                        // is non-negative or `Extend[0]` allows it; otherwise the larger one is
                        // used. In every other case the larger root is used if it is at most 1 or
                        // `Extend[1]` allows it; otherwise the smaller one is used.
                        if (innerCircle)
                        {
                            if (tLow >= 0.0 || shading.Extend[0])
                            {
                                t = tLow;
                            }
                            else
                            {
                                t = tHigh;
                            }
                        }
                        else if (tHigh <= 1.0 || shading.Extend[1])
                        {
                            t = tHigh;
                        }
                        else
                        {
                            t = tLow;
                        }
                        // A root that needs a negative circle radius does not describe a real
                        // circle, so the pixel is skipped.
                        if (r + t * (r1 - r) < 0.0)
                        {
                            continue;
                        }
                    }
                    // t is scaled straight to 0..255 here. Unlike the table, this ignores the
                    // `Domain` values, so t = 1 selects entry 255 whatever t0 and t1 are.
                    int index = (int)(t * 255.0);
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        index = 0;
                    }
                    // This is a separate `if`, not an `else if`, so after the negative case has
                    // been clamped to 0 the upper check runs again and simply passes.
                    if (index >= activeCategory)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        index = 255;
                    }
                    Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte strip version of the radial fill. It solves the same equation with the same root
        /// choice; only the channel order and the row type differ.
        /// </summary>
        internal static void DeleteNetwork(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int intent)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6)
            {
                return;
            }
            double cx = coords.GetElementAsNumber(0);
            double cy = coords.GetElementAsNumber(1);
            double r = coords.GetElementAsNumber(2);
            double cx1 = coords.GetElementAsNumber(3);
            double cy1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);
            double t0 = 0.0;
            double t1 = 1.0;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            // Same rule as the int overload, written as a single condition: `Domain` replaces 0..1
            // only when it has at least two entries.
            if (domain != null && domain.Length > 1)
            {
                t0 = domain.GetElementAsNumber(0);
                t1 = domain.GetElementAsNumber(1);
            }
            double quadA = (cx - cx1) * (cx - cx1) + (cy - cy1) * (cy - cy1) - (r - r1) * (r - r1);
            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;
            PdfMatrix invertedMatrix = new PdfMatrix(matrix);
            invertedMatrix.Invert();
            bool innerCircle = false;
            if (r > r1)
            {
                if (Math.Sqrt((cx - cx1) * (cx - cx1) + (cy - cy1) * (cy - cy1)) < r - r1)
                {
                    innerCircle = true;
                }
            }
            // Channel order for byte rows: red, green, blue, alpha.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;
            double[] input = new double[1];
            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];
            for (int i = 0; i < activeCategory; i++)
            {
                input[0] = (t1 - t0) * i / 256.0 + t0;
                double[] color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);
                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = rgb[0];
                colorTable[4 * i + greenIndex] = rgb[1];
                colorTable[4 * i + blueIndex] = rgb[2];
            }
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double px = x;
                    double py = y;
                    invertedMatrix.TransformPoint(ref px, ref py);
                    double quadB = -2.0 * ((px - cx) * (cx1 - cx) + (py - cy) * (cy1 - cy) + r * (r1 - r));
                    double quadC = (px - cx) * (px - cx) + (py - cy) * (py - cy) - r * r;
                    double t;
                    if (quadA == 0.0)
                    {
                        t = (0.0 - quadC) / quadB;
                    }
                    else
                    {
                        // The quadratic is solved exactly as in the int strip overload. A negative
                        // discriminant leaves the pixel unchanged.
                        double discriminant = quadB * quadB - 4.0 * quadA * quadC;
                        if (discriminant < 0.0)
                        {
                            continue;
                        }
                        double root = Math.Sqrt(discriminant);
                        double tLow;
                        double tHigh;
                        if (quadA > 0.0)
                        {
                            tLow = (0.0 - quadB - root) / (2.0 * quadA);
                            tHigh = (0.0 - quadB + root) / (2.0 * quadA);
                        }
                        else
                        {
                            tHigh = (0.0 - quadB - root) / (2.0 * quadA);
                            tLow = (0.0 - quadB + root) / (2.0 * quadA);
                        }
                        if (innerCircle)
                        {
                            if (tLow >= 0.0 || shading.Extend[0])
                            {
                                t = tLow;
                            }
                            else
                            {
                                t = tHigh;
                            }
                        }
                        else if (tHigh <= 1.0 || shading.Extend[1])
                        {
                            t = tHigh;
                        }
                        else
                        {
                            t = tLow;
                        }
                        // The radius at the chosen t is r + t·(r1 − r). With r = 0 and r1 = 10, t
                        // = −0.5 would need radius −5, so that pixel is skipped.
                        if (r + t * (r1 - r) < 0.0)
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
                    if (index >= activeCategory)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        index = 255;
                    }
                    // Writes the 4-byte entry at byte offset x·4 of row y.
                    Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Triangle-mesh fill on an int strip surface. `GroupSite` supplies one vertex per call
        /// together with a flag. Flag 0 starts a new triangle and reads two more vertices. Flag 1
        /// keeps the last two vertices, and any other flag keeps the first and last, each joined by
        /// the new vertex. Every triangle formed this way is drawn right away by `JoinToolbox`.
        /// </summary>
        internal static void NavigateEditor(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int intent)
        {
            GroupSite groupSite = new GroupSite();
            // If `BatchBuildComponent` rejects the shading, nothing is read or drawn.
            if (!groupSite.BatchBuildComponent(shading))
            {
                return;
            }
            // The three slots start as fresh `QueueLoader` objects so that the first step can
            // shift or overwrite them safely.
            QueueLoader[] triangle = new QueueLoader[3]
            {
                new QueueLoader(),
                new QueueLoader(),
                new QueueLoader()
            };
            // Runs until `groupSite` reports `QuoteResource`. Each pass reads exactly one flagged
            // vertex and then draws one triangle.
            while (!groupSite.QuoteResource)
            {
                QueueLoader vertex = new QueueLoader();
                int edgeFlag = groupSite.UpdateFile(vertex, matrix, intent);
                // Flag 0: the new vertex is the first corner, and the next two reads are written
                // into the `QueueLoader` objects already in slots 1 and 2. Their flag results are
                // not checked.
                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        groupSite.UpdateFile(triangle[i], matrix, intent);
                    }
                }
                else
                {
                    // Flag 1 drops the old first corner and keeps the old second and third. Any
                    // other flag keeps the old first and third. In both cases the new vertex
                    // becomes the third corner.
                    if (edgeFlag == 1)
                    {
                        triangle[0] = triangle[1];
                    }
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }
                JoinToolbox(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Byte strip version of the triangle-mesh fill. It reads vertices the same way; only the
        /// `JoinToolbox` overload it calls differs.
        /// </summary>
        internal static void NavigateEditor(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int intent)
        {
            GroupSite groupSite = new GroupSite();
            if (!groupSite.BatchBuildComponent(shading))
            {
                return;
            }
            QueueLoader[] triangle = new QueueLoader[3]
            {
                new QueueLoader(),
                new QueueLoader(),
                new QueueLoader()
            };
            while (!groupSite.QuoteResource)
            {
                QueueLoader vertex = new QueueLoader();
                // The returned flag decides how the vertex joins the previous triangle, as in the
                // int overload.
                int edgeFlag = groupSite.UpdateFile(vertex, matrix, intent);
                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        groupSite.UpdateFile(triangle[i], matrix, intent);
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
                JoinToolbox(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Lattice-mesh fill on an int strip surface. `GroupSite` delivers the mesh a row of
        /// `VerticesPerRow` vertices at a time. Two rows are kept in one buffer, and each pair of
        /// neighbouring columns between them is split into two triangles for `JoinToolbox`. Reading
        /// stops at the first row `SelectFile` cannot fill.
        /// </summary>
        internal static void FreeQueue(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int intent)
        {
            // `VerticesPerRow` is truncated to an int (3.7 becomes 3). At least two vertices are
            // needed to form a cell. The upper bound keeps `verticesPerRow * 2` below the int
            // overflow limit.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }
            GroupSite groupSite = new GroupSite();
            if (!groupSite.BatchBuildComponent(shading))
            {
                return;
            }
            // A two-row ring buffer: one half holds the current row and the other half receives
            // the next one. The halves swap roles each pass.
            QueueLoader[] vertices = new QueueLoader[verticesPerRow * 2];
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new QueueLoader();
            }
            // If the first row cannot be read, the method returns without drawing.
            if (!groupSite.SelectFile(vertices, 0, verticesPerRow, matrix, intent))
            {
                return;
            }
            int row = 0;
            while (true)
            {
                // Offsets of the two halves. `current` holds the row already read, and `next` is
                // overwritten by the row read now, so the row before `current` is lost once drawn.
                int current = row * verticesPerRow;
                int next = (1 - row) * verticesPerRow;
                if (!groupSite.SelectFile(vertices, next, verticesPerRow, matrix, intent))
                {
                    break;
                }
                QueueLoader[] triangle = new QueueLoader[3];
                // Each cell yields two triangles. With three vertices per row, slots 0..2 as the
                // current row and 3..5 as the next, j = 1 draws (1,3,0) and (1,3,4), and j = 2
                // draws (2,4,1) and (2,4,5).
                for (int j = 1; j < verticesPerRow; j++)
                {
                    triangle[0] = vertices[current + j];
                    triangle[1] = vertices[next + j - 1];
                    triangle[2] = vertices[current + j - 1];
                    JoinToolbox(surface, alpha, triangle);
                    triangle[2] = vertices[next + j];
                    JoinToolbox(surface, alpha, triangle);
                }
                // The row just read becomes the current row for the next pass.
                row = 1 - row;
            }
        }

        /// <summary>
        /// Byte strip version of the lattice fill. Row buffering and triangle order are the same.
        /// </summary>
        internal static void FreeQueue(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int intent)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }
            GroupSite groupSite = new GroupSite();
            if (!groupSite.BatchBuildComponent(shading))
            {
                return;
            }
            QueueLoader[] vertices = new QueueLoader[verticesPerRow * 2];
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new QueueLoader();
            }
            if (!groupSite.SelectFile(vertices, 0, verticesPerRow, matrix, intent))
            {
                return;
            }
            int row = 0;
            while (true)
            {
                int current = row * verticesPerRow;
                int next = (1 - row) * verticesPerRow;
                // A row that cannot be filled ends the mesh; cells already drawn stay on the
                // surface.
                if (!groupSite.SelectFile(vertices, next, verticesPerRow, matrix, intent))
                {
                    break;
                }
                QueueLoader[] triangle = new QueueLoader[3];
                for (int j = 1; j < verticesPerRow; j++)
                {
                    triangle[0] = vertices[current + j];
                    triangle[1] = vertices[next + j - 1];
                    triangle[2] = vertices[current + j - 1];
                    JoinToolbox(surface, alpha, triangle);
                    triangle[2] = vertices[next + j];
                    JoinToolbox(surface, alpha, triangle);
                }
                row = 1 - row;
            }
        }

        /// <summary>
        /// Scan-fills one triangle on an int strip surface. The code uses each vertex's
        /// `activeCategory` and `nextLine` as its x and y position and `manager`, `idToken` and
        /// `userDataToken` as red, green and blue in the 0..1 range. For each row it finds where
        /// two edges cross, interpolates colour down those edges, and then interpolates across the
        /// span between them.
        /// </summary>
        private static void JoinToolbox(PdfStripRenderingSurface<int> surface, int alpha, QueueLoader[] vertices)
        {
            // Finds the vertical extent of the triangle from the three `nextLine` values.
            double minY = vertices[0].nextLine;
            double maxY = vertices[0].nextLine;
            for (int i = 1; i < 3; i++)
            {
                if (minY > vertices[i].nextLine)
                {
                    minY = vertices[i].nextLine;
                }
                if (maxY < vertices[i].nextLine)
                {
                    maxY = vertices[i].nextLine;
                }
            }
            // A triangle with zero height covers no row, and every one of its edges would be
            // horizontal, so it is skipped.
            if (minY == maxY)
            {
                return;
            }
            // Rows run from floor(minY) to ceil(maxY), clipped to 0..height−1. A triangle wholly
            // outside the surface gives an empty loop.
            int startY = (int)Math.Floor(minY);
            int endY = (int)Math.Ceiling(maxY);
            if (startY < 0)
            {
                startY = 0;
            }
            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];
            // Byte positions within an int pixel, matching the packed alpha-red-green-blue layout
            // used by the int fills above.
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;
            int[][] bitmap = surface.Bitmap;
            pixel[alphaIndex] = (byte)alpha;
            if (endY >= height)
            {
                endY = height - 1;
            }
            for (int y = startY; y <= endY; y++)
            {
                int count = 0;
                // Each edge is tried against the row. `count` moves up only on a hit, so the
                // crossings fill `edgeX` from index 0 and a miss leaves its slot to be reused.
                for (int edge = 0; edge < 3; edge++)
                {
                    QueueLoader from = vertices[edge];
                    QueueLoader to = vertices[(edge + 1) % 3];
                    if (IncreaseFunction(y, from.activeCategory, from.nextLine, to.activeCategory, to.nextLine, ref edgeX[count]))
                    {
                        // Colour at the crossing, interpolated by how far the row lies between the
                        // edge's end `nextLine` values. For example, an edge with red 0.2 at y = 0
                        // and 0.6 at y = 10 gives 0.4 at row 5. `IncreaseFunction` has already
                        // ruled out a zero height.
                        edgeRed[count] = from.manager + (to.manager - from.manager) * (y - from.nextLine) / (to.nextLine - from.nextLine);
                        edgeGreen[count] = from.idToken + (to.idToken - from.idToken) * (y - from.nextLine) / (to.nextLine - from.nextLine);
                        edgeBlue[count] = from.userDataToken + (to.userDataToken - from.userDataToken) * (y - from.nextLine) / (to.nextLine - from.nextLine);
                        count++;
                    }
                }
                // Only rows crossed by exactly two edges are filled. Thanks to the half-open rule,
                // this is the normal case inside the triangle's height.
                if (count != 2)
                {
                    continue;
                }
                int spanStart;
                int spanEnd;
                int left;
                int right;
                // Orders the two crossings so that `left` and `right` point at the colours of the
                // smaller and larger x. The span is widened outward to whole pixels with floor and
                // ceiling.
                if (edgeX[0] < edgeX[1])
                {
                    spanStart = (int)Math.Floor(edgeX[0]);
                    spanEnd = (int)Math.Ceiling(edgeX[1]);
                    left = 0;
                    right = 1;
                }
                else
                {
                    spanStart = (int)Math.Floor(edgeX[1]);
                    spanEnd = (int)Math.Ceiling(edgeX[0]);
                    left = 1;
                    right = 0;
                }
                int xStart = spanStart;
                int xEnd = spanEnd;
                // The span is clipped to the surface. The colour step below still uses the
                // unclipped span, so clipping does not stretch the gradient.
                if (xStart < 0)
                {
                    xStart = 0;
                }
                if (xEnd > width)
                {
                    xEnd = width;
                }
                // Colour change per pixel across the full span. If both crossings round to the
                // same whole number the span is zero-width and the loop below writes nothing.
                double stepRed = (edgeRed[right] - edgeRed[left]) / (double)(spanEnd - spanStart);
                double stepGreen = (edgeGreen[right] - edgeGreen[left]) / (double)(spanEnd - spanStart);
                double stepBlue = (edgeBlue[right] - edgeBlue[left]) / (double)(spanEnd - spanStart);
                // Starts the colour at the clipped left edge by moving `xStart − spanStart` steps
                // in from the unclipped start.
                double red = edgeRed[left] + (double)(xStart - spanStart) * stepRed;
                double green = edgeGreen[left] + (double)(xStart - spanStart) * stepGreen;
                double blue = edgeBlue[left] + (double)(xStart - spanStart) * stepBlue;
                for (int x = xStart; x < xEnd; x++)
                {
                    // The running colour is advanced before each write.
                    red += stepRed;
                    green += stepGreen;
                    blue += stepBlue;
                    // Turns 0..1 channel values into bytes with rounding: 0.5 gives 128.
                    pixel[redIndex] = (byte)(red * 255.0 + 0.5);
                    pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
                    pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
                    // Copies the assembled pixel to byte offset x·4 of the int row.
                    Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte strip version of the triangle scan fill. Edge, span and colour interpolation are
        /// the same; only the byte order and the row type differ.
        /// </summary>
        private static void JoinToolbox(PdfStripRenderingSurface<byte> surface, int alpha, QueueLoader[] vertices)
        {
            double minY = vertices[0].nextLine;
            double maxY = vertices[0].nextLine;
            for (int i = 1; i < 3; i++)
            {
                if (minY > vertices[i].nextLine)
                {
                    minY = vertices[i].nextLine;
                }
                if (maxY < vertices[i].nextLine)
                {
                    maxY = vertices[i].nextLine;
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
            int width = ((PdfRenderingSurface)surface).Width;
            int height = ((PdfRenderingSurface)surface).Height;
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];
            // Byte rows store red, green, blue, alpha in that order.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;
            pixel[alphaIndex] = (byte)alpha;
            if (endY >= height)
            {
                endY = height - 1;
            }
            for (int y = startY; y <= endY; y++)
            {
                int count = 0;
                for (int edge = 0; edge < 3; edge++)
                {
                    QueueLoader from = vertices[edge];
                    QueueLoader to = vertices[(edge + 1) % 3];
                    if (IncreaseFunction(y, from.activeCategory, from.nextLine, to.activeCategory, to.nextLine, ref edgeX[count]))
                    {
                        edgeRed[count] = from.manager + (to.manager - from.manager) * (y - from.nextLine) / (to.nextLine - from.nextLine);
                        edgeGreen[count] = from.idToken + (to.idToken - from.idToken) * (y - from.nextLine) / (to.nextLine - from.nextLine);
                        edgeBlue[count] = from.userDataToken + (to.userDataToken - from.userDataToken) * (y - from.nextLine) / (to.nextLine - from.nextLine);
                        count++;
                    }
                }
                // Rows not crossed by exactly two edges are skipped, as in the int overload.
                if (count != 2)
                {
                    continue;
                }
                int spanStart;
                int spanEnd;
                int left;
                int right;
                if (edgeX[0] < edgeX[1])
                {
                    spanStart = (int)Math.Floor(edgeX[0]);
                    spanEnd = (int)Math.Ceiling(edgeX[1]);
                    left = 0;
                    right = 1;
                }
                else
                {
                    spanStart = (int)Math.Floor(edgeX[1]);
                    spanEnd = (int)Math.Ceiling(edgeX[0]);
                    left = 1;
                    right = 0;
                }
                int xStart = spanStart;
                int xEnd = spanEnd;
                if (xStart < 0)
                {
                    xStart = 0;
                }
                if (xEnd > width)
                {
                    xEnd = width;
                }
                double stepRed = (edgeRed[right] - edgeRed[left]) / (double)(spanEnd - spanStart);
                double stepGreen = (edgeGreen[right] - edgeGreen[left]) / (double)(spanEnd - spanStart);
                double stepBlue = (edgeBlue[right] - edgeBlue[left]) / (double)(spanEnd - spanStart);
                double red = edgeRed[left] + (double)(xStart - spanStart) * stepRed;
                double green = edgeGreen[left] + (double)(xStart - spanStart) * stepGreen;
                double blue = edgeBlue[left] + (double)(xStart - spanStart) * stepBlue;
                for (int x = xStart; x < xEnd; x++)
                {
                    red += stepRed;
                    green += stepGreen;
                    blue += stepBlue;
                    pixel[redIndex] = (byte)(red * 255.0 + 0.5);
                    pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
                    pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
                    // Writes the pixel at byte offset x·4 of the byte row.
                    Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Flat-surface version of the domain-sampling fill. Rows are not separate arrays: pixel
        /// (x, y) sits at element y·width + x, and the pixel format comes from the surface's
        /// concrete type. A surface that is neither a `PdfIntRenderingSurface` nor a
        /// `PdfByteRenderingSurface` is left untouched.
        /// </summary>
        internal static void DisconnectProject(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int intent)
        {
            PdfMatrix referenceCopy = LoadDrive(shading, matrix);
            if (referenceCopy == null)
            {
                return;
            }
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }
            double xmin = domain.GetElementAsNumber(0);
            double xmax = domain.GetElementAsNumber(1);
            double ymin = domain.GetElementAsNumber(2);
            double ymax = domain.GetElementAsNumber(3);
            int width = surface.Width;
            int height = surface.Height;
            double[] offset2 = new double[2];
            byte[] pixel = new byte[4];
            pixel[3] = (byte)alpha;
            // Int surfaces get the packed alpha-red-green-blue value, as in the int strip
            // overload.
            if (surface is PdfIntRenderingSurface pdfIntRenderingSurface)
            {
                int[] bitmap = pdfIntRenderingSurface.Bitmap;
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double sx = x;
                        double sy = y;
                        referenceCopy.TransformPoint(ref sx, ref sy);
                        if (!(sx < xmin) && !(sx > xmax) && !(sy < ymin) && !(sy > ymax))
                        {
                            offset2[0] = sx;
                            offset2[1] = sy;
                            double[] color = shading.CalculateColor(offset2);
                            shading.ColorSpace.ConvertToRgb(color, 0, pixel, 0, intent);
                            // Row-major flat index. In a 100-pixel-wide surface, pixel (3, 2) is
                            // element 203.
                            bitmap[y * width + x] = (alpha << 24) + (pixel[0] << 16) + (pixel[1] << 8) + pixel[2];
                        }
                    }
                }
                return;
            }
            // Neither recognised surface type: nothing is drawn.
            if (!(surface is PdfByteRenderingSurface pdfByteRenderingSurface))
            {
                return;
            }
            byte[] byteBitmap = pdfByteRenderingSurface.Bitmap;
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double sx = x;
                    double sy = y;
                    referenceCopy.TransformPoint(ref sx, ref sy);
                    if (!(sx < xmin) && !(sx > xmax) && !(sy < ymin) && !(sy > ymax))
                    {
                        offset2[0] = sx;
                        offset2[1] = sy;
                        double[] color = shading.CalculateColor(offset2);
                        shading.ColorSpace.ConvertToRgb(color, 0, pixel, 0, intent);
                        // Byte surfaces hold four bytes per pixel, so the byte offset is (y·width
                        // + x)·4.
                        Buffer.BlockCopy(pixel, 0, byteBitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Flat-surface version of the axial fill. It keeps a single `Array` reference and chooses
        /// the channel positions by surface type, so one table-building and copy loop serves both
        /// int and byte surfaces.
        /// </summary>
        internal static void SaveIcon(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int intent)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }
            double x1 = coords.GetElementAsNumber(0);
            double y1 = coords.GetElementAsNumber(1);
            double x2 = coords.GetElementAsNumber(2);
            double y2 = coords.GetElementAsNumber(3);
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
            double dx = x2 - x1;
            double dy = y2 - y1;
            double lengthSquared = dx * dx + dy * dy;
            PdfMatrix invertedMatrix = new PdfMatrix(matrix);
            invertedMatrix.Invert();
            // Stays null for any other surface type, which skips all drawing further down.
            Array bitmap = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;
            // Int surfaces use the packed alpha-red-green-blue positions; byte surfaces use red,
            // green, blue, alpha.
            if (surface is PdfIntRenderingSurface pdfIntRenderingSurface)
            {
                bitmap = pdfIntRenderingSurface.Bitmap;
                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            }
            else if (surface is PdfByteRenderingSurface pdfByteRenderingSurface)
            {
                redIndex = 0;
                greenIndex = 1;
                blueIndex = 2;
                alphaIndex = 3;
                bitmap = pdfByteRenderingSurface.Bitmap;
            }
            if (bitmap != null)
            {
                double[] input = new double[1];
                byte[] colorTable = new byte[1024];
                byte[] rgb = new byte[3];
                for (int i = 0; i < activeCategory; i++)
                {
                    // Table sampling matches the strip overloads: entry i is at t0 + (t1 −
                    // t0)·i/256.
                    input[0] = (t1 - t0) * i / 256.0 + t0;
                    double[] color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);
                    colorTable[4 * i + alphaIndex] = (byte)alpha;
                    colorTable[4 * i + redIndex] = rgb[0];
                    colorTable[4 * i + greenIndex] = rgb[1];
                    colorTable[4 * i + blueIndex] = rgb[2];
                }
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double px = x;
                        double py = y;
                        invertedMatrix.TransformPoint(ref px, ref py);
                        // Axis projection scaled to 0..255, exactly as in the strip overloads.
                        int index = (int)(((px - x1) * dx + (py - y1) * dy) / lengthSquared * 255.0);
                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            index = 0;
                        }
                        else if (index >= activeCategory)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            index = 255;
                        }
                        // `Buffer.BlockCopy` takes either primitive array through `Array`. The
                        // offset (y·width + x)·4 is in bytes and addresses one pixel in both the
                        // int and the byte layout.
                        Buffer.BlockCopy(colorTable, index * 4, bitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Flat-surface version of the radial fill. It solves the same circle equation and root
        /// choice as the strip overloads and writes through one `Array` with channel positions
        /// chosen by surface type.
        /// </summary>
        internal static void DeleteNetwork(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int intent)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6)
            {
                return;
            }
            double cx = coords.GetElementAsNumber(0);
            double cy = coords.GetElementAsNumber(1);
            double r = coords.GetElementAsNumber(2);
            double cx1 = coords.GetElementAsNumber(3);
            double cy1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);
            double t0 = 0.0;
            double t1 = 1.0;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                t0 = domain.GetElementAsNumber(0);
                t1 = domain.GetElementAsNumber(1);
            }
            double quadA = (cx - cx1) * (cx - cx1) + (cy - cy1) * (cy - cy1) - (r - r1) * (r - r1);
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix invertedMatrix = new PdfMatrix(matrix);
            invertedMatrix.Invert();
            bool innerCircle = false;
            // The second circle nested inside the first makes the root choice prefer the smaller
            // root.
            if (r > r1 && Math.Sqrt((cx - cx1) * (cx - cx1) + (cy - cy1) * (cy - cy1)) < r - r1)
            {
                innerCircle = true;
            }
            Array bitmap = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;
            if (surface is PdfIntRenderingSurface pdfIntRenderingSurface)
            {
                bitmap = pdfIntRenderingSurface.Bitmap;
                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            }
            else if (surface is PdfByteRenderingSurface pdfByteRenderingSurface)
            {
                redIndex = 0;
                greenIndex = 1;
                blueIndex = 2;
                alphaIndex = 3;
                bitmap = pdfByteRenderingSurface.Bitmap;
            }
            // Without a recognised surface type nothing is computed, not even the colour table.
            if (bitmap != null)
            {
                double[] input = new double[1];
                byte[] colorTable = new byte[1024];
                byte[] rgb = new byte[3];
                for (int i = 0; i < activeCategory; i++)
                {
                    input[0] = (t1 - t0) * i / 256.0 + t0;
                    double[] color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);
                    colorTable[4 * i + alphaIndex] = (byte)alpha;
                    colorTable[4 * i + redIndex] = rgb[0];
                    colorTable[4 * i + greenIndex] = rgb[1];
                    colorTable[4 * i + blueIndex] = rgb[2];
                }
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double px = x;
                        double py = y;
                        invertedMatrix.TransformPoint(ref px, ref py);
                        double quadB = -2.0 * ((px - cx) * (cx1 - cx) + (py - cy) * (cy1 - cy) + r * (r1 - r));
                        double quadC = (px - cx) * (px - cx) + (py - cy) * (py - cy) - r * r;
                        double t;
                        // Linear case when the two circles make `quadA` zero; see the strip
                        // overloads for the full root selection.
                        if (quadA == 0.0)
                        {
                            t = (0.0 - quadC) / quadB;
                        }
                        else
                        {
                            double discriminant = quadB * quadB - 4.0 * quadA * quadC;
                            if (discriminant < 0.0)
                            {
                                continue;
                            }
                            double root = Math.Sqrt(discriminant);
                            double tLow;
                            double tHigh;
                            if (quadA > 0.0)
                            {
                                tLow = (0.0 - quadB - root) / (2.0 * quadA);
                                tHigh = (0.0 - quadB + root) / (2.0 * quadA);
                            }
                            else
                            {
                                tHigh = (0.0 - quadB - root) / (2.0 * quadA);
                                tLow = (0.0 - quadB + root) / (2.0 * quadA);
                            }
                            if (innerCircle)
                            {
                                if (tLow >= 0.0 || shading.Extend[0])
                                {
                                    t = tLow;
                                }
                                else
                                {
                                    t = tHigh;
                                }
                            }
                            else if (tHigh <= 1.0 || shading.Extend[1])
                            {
                                t = tHigh;
                            }
                            else
                            {
                                t = tLow;
                            }
                            if (r + t * (r1 - r) < 0.0)
                            {
                                continue;
                            }
                        }
                        // Maps t from 0..1 onto table entries 0..255. Out-of-range values are
                        // clamped or skipped by the extend flags.
                        int index = (int)(t * 255.0);
                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            index = 0;
                        }
                        if (index >= activeCategory)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            index = 255;
                        }
                        // Byte offset of the pixel in the flat bitmap, which is valid for both int
                        // and byte arrays.
                        Buffer.BlockCopy(colorTable, index * 4, bitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Flat-surface version of the triangle-mesh fill. It reads vertices and flags exactly as
        /// the strip overloads do and draws through the flat `JoinToolbox`.
        /// </summary>
        internal static void NavigateEditor(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int intent)
        {
            GroupSite groupSite = new GroupSite();
            if (!groupSite.BatchBuildComponent(shading))
            {
                return;
            }
            QueueLoader[] triangle = new QueueLoader[3]
            {
                new QueueLoader(),
                new QueueLoader(),
                new QueueLoader()
            };
            while (!groupSite.QuoteResource)
            {
                QueueLoader vertex = new QueueLoader();
                // Flag 0 starts a new triangle. Flag 1 and other flags join the new vertex to two
                // of the previous triangle's corners.
                int edgeFlag = groupSite.UpdateFile(vertex, matrix, intent);
                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        groupSite.UpdateFile(triangle[i], matrix, intent);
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
                JoinToolbox(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Flat-surface version of the lattice fill, using the same two-row ring buffer and two
        /// triangles per cell.
        /// </summary>
        internal static void FreeQueue(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int intent)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }
            GroupSite groupSite = new GroupSite();
            if (!groupSite.BatchBuildComponent(shading))
            {
                return;
            }
            QueueLoader[] vertices = new QueueLoader[verticesPerRow * 2];
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new QueueLoader();
            }
            if (!groupSite.SelectFile(vertices, 0, verticesPerRow, matrix, intent))
            {
                return;
            }
            int row = 0;
            while (true)
            {
                int current = row * verticesPerRow;
                int next = (1 - row) * verticesPerRow;
                // Stops at the first row `SelectFile` cannot fill.
                if (!groupSite.SelectFile(vertices, next, verticesPerRow, matrix, intent))
                {
                    break;
                }
                QueueLoader[] triangle = new QueueLoader[3];
                for (int j = 1; j < verticesPerRow; j++)
                {
                    triangle[0] = vertices[current + j];
                    triangle[1] = vertices[next + j - 1];
                    triangle[2] = vertices[current + j - 1];
                    JoinToolbox(surface, alpha, triangle);
                    triangle[2] = vertices[next + j];
                    JoinToolbox(surface, alpha, triangle);
                }
                row = 1 - row;
            }
        }

        /// <summary>
        /// Flat-surface version of the triangle scan fill. It picks the bitmap and channel
        /// positions by surface type and writes each pixel at flat byte offset (y·width + x)·4.
        /// </summary>
        private static void JoinToolbox(PdfRenderingSurface surface, int alpha, QueueLoader[] vertices)
        {
            double minY = vertices[0].nextLine;
            double maxY = vertices[0].nextLine;
            for (int i = 1; i < 3; i++)
            {
                if (minY > vertices[i].nextLine)
                {
                    minY = vertices[i].nextLine;
                }
                if (maxY < vertices[i].nextLine)
                {
                    maxY = vertices[i].nextLine;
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
            // Channel positions start at 0 and are set only for the two recognised surface types.
            Array bitmap = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;
            if (surface is PdfIntRenderingSurface pdfIntRenderingSurface)
            {
                bitmap = pdfIntRenderingSurface.Bitmap;
                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            }
            else if (surface is PdfByteRenderingSurface pdfByteRenderingSurface)
            {
                redIndex = 0;
                greenIndex = 1;
                blueIndex = 2;
                alphaIndex = 3;
                bitmap = pdfByteRenderingSurface.Bitmap;
            }
            // Alpha is set once, since only the colour bytes change from pixel to pixel.
            pixel[alphaIndex] = (byte)alpha;
            if (endY >= height)
            {
                endY = height - 1;
            }
            for (int y = startY; y <= endY; y++)
            {
                int count = 0;
                for (int edge = 0; edge < 3; edge++)
                {
                    QueueLoader from = vertices[edge];
                    QueueLoader to = vertices[(edge + 1) % 3];
                    if (IncreaseFunction(y, from.activeCategory, from.nextLine, to.activeCategory, to.nextLine, ref edgeX[count]))
                    {
                        edgeRed[count] = from.manager + (to.manager - from.manager) * (y - from.nextLine) / (to.nextLine - from.nextLine);
                        edgeGreen[count] = from.idToken + (to.idToken - from.idToken) * (y - from.nextLine) / (to.nextLine - from.nextLine);
                        edgeBlue[count] = from.userDataToken + (to.userDataToken - from.userDataToken) * (y - from.nextLine) / (to.nextLine - from.nextLine);
                        count++;
                    }
                }
                // Needs exactly two edge crossings on the row, as in the strip overloads.
                if (count != 2)
                {
                    continue;
                }
                int spanStart;
                int spanEnd;
                int left;
                int right;
                if (edgeX[0] < edgeX[1])
                {
                    spanStart = (int)Math.Floor(edgeX[0]);
                    spanEnd = (int)Math.Ceiling(edgeX[1]);
                    left = 0;
                    right = 1;
                }
                else
                {
                    spanStart = (int)Math.Floor(edgeX[1]);
                    spanEnd = (int)Math.Ceiling(edgeX[0]);
                    left = 1;
                    right = 0;
                }
                int xStart = spanStart;
                int xEnd = spanEnd;
                if (xStart < 0)
                {
                    xStart = 0;
                }
                if (xEnd > width)
                {
                    xEnd = width;
                }
                // Colour steps use the unclipped span so that clipping at the surface edges does
                // not shift the gradient.
                double stepRed = (edgeRed[right] - edgeRed[left]) / (double)(spanEnd - spanStart);
                double stepGreen = (edgeGreen[right] - edgeGreen[left]) / (double)(spanEnd - spanStart);
                double stepBlue = (edgeBlue[right] - edgeBlue[left]) / (double)(spanEnd - spanStart);
                double red = edgeRed[left] + (double)(xStart - spanStart) * stepRed;
                double green = edgeGreen[left] + (double)(xStart - spanStart) * stepGreen;
                double blue = edgeBlue[left] + (double)(xStart - spanStart) * stepBlue;
                for (int x = xStart; x < xEnd; x++)
                {
                    red += stepRed;
                    green += stepGreen;
                    blue += stepBlue;
                    pixel[redIndex] = (byte)(red * 255.0 + 0.5);
                    pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
                    pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
                    // Copies the 4-byte pixel into the flat bitmap. The byte offset lands on
                    // element y·width + x for int arrays, and on that pixel's first byte for byte
                    // arrays.
                    Buffer.BlockCopy(pixel, 0, bitmap, (y * width + x) * 4, 4);
                }
            }
        }
    }
}
