/*
 * Paints PDF-style shadings into pixel surfaces. There are five kinds: a function-based kind
 * sampled at every pixel, axial and radial gradients drawn from a 256-entry color palette, and
 * free-form and lattice triangle meshes whose vertices come from a MenuList reader. Each kind has
 * three overloads: one for a surface of int rows, one for byte rows, and one for a whole surface
 * holding a single flat int or byte array. Int pixels carry alpha, red, green and blue from the
 * high byte down; byte pixels are red, green, blue, alpha. Pixels go back into shading space
 * through the inverted device matrix, and colors come from the shading's ColorSpace.ConvertToRgb.
 * Pixels a shading does not cover keep their earlier contents.
 */
namespace SeldaZo
{
    using System;

    /// <summary>
    /// Holds only static rasterizers and one constant. The empty constructor keeps no state, so
    /// every method works solely from its arguments and the shading's dictionary.
    /// </summary>
    internal class StoreInvoker
    {

        /// <summary>
        /// Number of entries in the axial and radial color palettes. Each entry is four bytes,
        /// which is why those palettes are 1024 bytes long and clamped palette indices run from 0
        /// to 255.
        /// </summary>
        internal const int activeName = 256;



        public StoreInvoker()
        {
        }



        /// <summary>
        /// Builds the single matrix that carries a device pixel back into shading space for the
        /// function-based fills. It combines the inverse of the device transform with the inverse
        /// of the dictionary's Matrix entry. Invert is applied to new matrices built from the
        /// inputs rather than to transform itself.
        /// </summary>
        private static MivaFen.Graphics.PdfMatrix GetInverseShadingMatrix(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Graphics.PdfMatrix transform)
        {
            MivaFen.Graphics.PdfMatrix shadingMatrix = new MivaFen.Graphics.PdfMatrix();
            // The cast uses as, so an entry that is not an array leaves matrixArray null, and the
            // default-constructed matrix from the line above stays in use.
            MivaFen.Core.Cos.PdfCosArray matrixArray = shading.CosShading[MivaFen.Core.PdfNames.Matrix] as MivaFen.Core.Cos.PdfCosArray;
            if (matrixArray != null)
            {
                // The first six array elements are passed to the constructor in array order.
                shadingMatrix = new MivaFen.Graphics.PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
            }

            MivaFen.Graphics.PdfMatrix result = new MivaFen.Graphics.PdfMatrix(transform);
            result.Invert();
            MivaFen.Graphics.PdfMatrix inverseShadingMatrix = new MivaFen.Graphics.PdfMatrix(shadingMatrix);
            inverseShadingMatrix.Invert();
            // Both inversions happen before the product is taken. The resulting matrix is what
            // each pixel of LoadImage is run through.
            result.Multiply(inverseShadingMatrix, true);
            return result;
        }



        /// <summary>
        /// Finds where the horizontal line y = scanline crosses the segment from (x0, y0) to (x1,
        /// y1), writes that x into intersectionX and returns true. Both end rows of the segment
        /// count as hits. Example: the edge (0, 0) to (10, 20) on scanline 5 gives 0 + 10 * 5 / 20
        /// = 2.5.
        /// </summary>
        private static bool IntersectEdge(int scanline, double x0, double y0, double x1, double y1, ref double intersectionX)
        {
            // A horizontal edge is never a crossing. Rejecting it here also keeps the divisions by
            // y1 - y0, here and in FillTriangle's color interpolation, away from zero.
            if (y0 == y1)
            {
                return false;
            }

            // The range test is written for both directions so edges can be passed in either
            // vertex order. The smaller y always bounds from below and the larger from above.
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

            // intersectionX is written only on this path, so a false return leaves the caller's
            // slot exactly as it was.
            intersectionX = x0 + (x1 - x0) * (scanline - y0) / (y1 - y0);
            return true;
        }



        /// <summary>
        /// Fills a function-based shading into a surface whose Bitmap is one int array per row.
        /// Each integer pixel coordinate (column, row) goes through the inverse matrix. Points
        /// inside the Domain rectangle get a color from the shading's two-input function, and all
        /// other pixels are left as they were.
        /// </summary>
        internal static void LoadImage(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorOptions)
        {
            MivaFen.Graphics.PdfMatrix inverseMatrix = GetInverseShadingMatrix(shading, matrix);
            if (inverseMatrix == null)
            {
                return;
            }

            // Domain must supply at least four numbers; if it has fewer, or is not an array,
            // nothing is drawn.
            MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
            if (domain == null || domain.Length < 4)
            {
                return;
            }

            // The four Domain numbers are read as the x range and then the y range of the area the
            // function covers.
            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);
            int width = surface.Width;
            int height = surface.Height;
            double[] input = new double[2];
            double[] color;
            // The fourth byte is set to alpha once, ahead of the loop, while the per-pixel
            // conversion writes starting at index 0. In the byte overloads that fourth byte goes
            // out with every pixel copy.
            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;
            int[][] bitmap = surface.Bitmap;
            // Pixels are sampled at their integer coordinates, so column 0, row 0 maps the point
            // (0, 0), not a point half a pixel in.
            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double pointX = column;
                    double pointY = row;
                    inverseMatrix.TransformPoint(ref pointX, ref pointY);
                    // The Domain test is inclusive on all four sides. A pixel mapping outside it
                    // keeps whatever the surface held before.
                    if (pointX < xMin || pointX > xMax || pointY < yMin || pointY > yMax)
                    {
                        continue;
                    }

                    input[0] = pointX;
                    input[1] = pointY;
                    // input is reused for every pixel; slot 0 is the shading-space x and slot 1
                    // the y.
                    color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorOptions);
                    // Packs alpha into the top byte and red, green, blue below it. With alpha 255
                    // and rgb (10, 20, 30) the value is 0xFF0A141E, which as a signed int is
                    // negative.
                    bitmap[row][column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                }
            }
        }



        /// <summary>
        /// Same sampling as the int-row overload, but each row is a byte array holding four bytes
        /// per pixel in red, green, blue, alpha order.
        /// </summary>
        internal static void LoadImage(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorOptions)
        {
            MivaFen.Graphics.PdfMatrix inverseMatrix = GetInverseShadingMatrix(shading, matrix);
            if (inverseMatrix == null)
            {
                return;
            }

            MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
            if (domain == null || domain.Length < 4)
            {
                return;
            }

            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);
            int width = surface.Width;
            int height = surface.Height;
            double[] input = new double[2];
            double[] color;
            // The fourth slot keeps alpha for the whole call; only the first three are refreshed
            // per pixel.
            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;
            byte[][] bitmap = surface.Bitmap;
            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double pointX = column;
                    double pointY = row;
                    inverseMatrix.TransformPoint(ref pointX, ref pointY);
                    // Outside the Domain rectangle the pixel's four bytes are not touched.
                    if (pointX < xMin || pointX > xMax || pointY < yMin || pointY > yMax)
                    {
                        continue;
                    }

                    input[0] = pointX;
                    input[1] = pointY;
                    color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorOptions);
                    // Copies all four bytes of rgba to byte offset column * 4 of this row, so the
                    // alpha set before the loop is written together with the color.
                    System.Buffer.BlockCopy(rgba, 0, bitmap[row], column * 4, 4);
                }
            }
        }



        /// <summary>
        /// Draws an axial gradient along the segment from (x0, y0) to (x1, y1) given by Coords.
        /// Colors for 256 evenly spaced parameter values are computed once into a palette. Each
        /// pixel is then projected onto the segment and copies one palette entry, and the Extend
        /// flags decide what happens before the start and past the end.
        /// </summary>
        internal static void ResolveNode(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorOptions)
        {
            MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
            // Coords needs at least four numbers; otherwise the call returns without drawing.
            if (coords == null || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            // Without a usable Domain the parameter runs from 0 to 1. An array with only one
            // element is ignored as well.
            double t0 = 0;
            double t1 = 1;

            MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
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
            // Squared length of the axis. Dividing the dot product below by it turns the
            // projection into a fraction of the axis: 0 at the start point and 1 at the end point.
            double lengthSquared = dx * dx + dy * dy;
            // Unlike the function-based fill, only the device transform is inverted here; the
            // dictionary's Matrix entry is not consulted.
            MivaFen.Graphics.PdfMatrix inverseMatrix = new MivaFen.Graphics.PdfMatrix(matrix);
            inverseMatrix.Invert();
            int[][] bitmap = surface.Bitmap;
            // These positions lay out each palette entry as blue, green, red, alpha. On a
            // little-endian machine, copying those four bytes into an int gives the same
            // alpha-red-green-blue value that LoadImage builds by shifting.
            int alphaIndex = 3;
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            double[] input = new double[1];
            double[] color;
            byte[] palette = new byte[1024];
            byte[] rgb = new byte[3];
            // Entry index holds the color at t0 + (t1 - t0) * index / 256. With Domain [0, 1],
            // entry 128 is at 0.5 and entry 255 at about 0.996, so t1 itself is never sampled.
            for (int index = 0; index < StoreInvoker.activeName; index++)
            {
                input[0] = (t1 - t0) * index / 256.0 + t0;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
                // Every entry carries the same alpha, so the block copy below writes a complete
                // pixel, opacity included.
                palette[4 * index + alphaIndex] = (byte)alpha;
                palette[4 * index + redIndex] = rgb[0];
                palette[4 * index + greenIndex] = rgb[1];
                palette[4 * index + blueIndex] = rgb[2];
            }

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double pointX = column;
                    double pointY = row;
                    inverseMatrix.TransformPoint(ref pointX, ref pointY);
                    // Projects the point onto the axis, scales the fraction to 255 and truncates
                    // toward zero. With an axis from (0, 0) to (100, 0), the point (50, 7) gives
                    // 0.5 * 255 = 127.5 and index 127.
                    int paletteIndex = (int)(((pointX - x0) * dx + (pointY - y0) * dy) / lengthSquared * 255);
                    // Only fractions of -1/255 or less arrive here, because truncation turns
                    // anything between that and zero into index 0. Such a point is skipped unless
                    // Extend[0] is set, in which case it takes the first entry.
                    if (paletteIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        paletteIndex = 0;
                    }
                    else if (paletteIndex >= StoreInvoker.activeName)
                    {
                        // An index of 256 or more needs a fraction of at least 256/255. Such
                        // points are skipped unless Extend[1] is set, which pins them to entry
                        // 255. A fraction of exactly 1 already lands on 255 without this test.
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        paletteIndex = 255;
                    }

                    // Buffer.BlockCopy counts in bytes, so palette offset paletteIndex * 4 and row
                    // offset column * 4 each address one whole pixel even though the row is an int
                    // array.
                    System.Buffer.BlockCopy(palette, paletteIndex * 4, bitmap[row], column * 4, 4);
                }
            }
        }



        /// <summary>
        /// Byte-row version of the axial fill. The palette is laid out red, green, blue, alpha so
        /// each entry can be copied straight into a row of four bytes per pixel.
        /// </summary>
        internal static void ResolveNode(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorOptions)
        {
            MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            double t0 = 0;
            double t1 = 1;

            MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
            // Both Domain conditions sit in one test here. The defaults 0 and 1 hold unless at
            // least two numbers are present.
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
            MivaFen.Graphics.PdfMatrix inverseMatrix = new MivaFen.Graphics.PdfMatrix(matrix);
            inverseMatrix.Invert();
            // Red, green, blue, alpha byte order, matching what the function-based byte fill
            // writes.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;
            double[] input = new double[1];
            double[] color;
            byte[] palette = new byte[1024];
            byte[] rgb = new byte[3];
            for (int index = 0; index < StoreInvoker.activeName; index++)
            {
                // Same sampling as the int-row palette: 256 steps of (t1 - t0) / 256 starting at
                // t0.
                input[0] = (t1 - t0) * index / 256.0 + t0;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
                palette[4 * index + alphaIndex] = (byte)alpha;
                palette[4 * index + redIndex] = rgb[0];
                palette[4 * index + greenIndex] = rgb[1];
                palette[4 * index + blueIndex] = rgb[2];
            }

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double pointX = column;
                    double pointY = row;
                    inverseMatrix.TransformPoint(ref pointX, ref pointY);
                    // Same projection as the int-row version. Small negative fractions truncate to
                    // 0, and only the Extend flags decide what happens outside 0..255.
                    int paletteIndex = (int)(((pointX - x0) * dx + (pointY - y0) * dy) / lengthSquared * 255);
                    if (paletteIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        paletteIndex = 0;
                    }
                    else if (paletteIndex >= StoreInvoker.activeName)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        paletteIndex = 255;
                    }

                    // One four-byte copy per pixel. Pixels skipped by continue above keep their
                    // previous bytes.
                    System.Buffer.BlockCopy(palette, paletteIndex * 4, bitmap[row], column * 4, 4);
                }
            }
        }



        /// <summary>
        /// Draws a radial gradient between a start circle (x0, y0, r0) and an end circle (x1, y1,
        /// r1) taken from Coords. Centre and radius move linearly with a parameter s. For each
        /// pixel the method solves for the s whose circle passes through it, picks one root, and
        /// copies the palette entry for that s.
        /// </summary>
        internal static void ProcessReference(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorOptions)
        {
            MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
            // Six Coords numbers are required, two centres and two radii; fewer means nothing is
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
            double t0 = 0;
            double t1 = 1;

            MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            // Leading coefficient of the quadratic in s: squared centre distance minus squared
            // radius difference. It does not depend on the pixel, so it is computed once. It is
            // zero when one circle touches the other from inside, for example centres 3 apart with
            // radii 2 and 5.
            double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;
            MivaFen.Graphics.PdfMatrix inverseMatrix = new MivaFen.Graphics.PdfMatrix(matrix);
            inverseMatrix.Invert();
            // secondInsideFirst marks an end circle lying inside the start circle. The centre
            // distance is truncated to int before the test. With r0 = 10 and r1 = 3, a distance of
            // 6.9 counts as inside (6 < 7), while 7.5 does not (7 < 7 is false).
            bool secondInsideFirst = false;
            if (r0 > r1)
            {
                if ((int)System.Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    secondInsideFirst = true;
                }
            }

            // Blue, green, red, alpha positions, as in the axial int-row fill.
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;
            int[][] bitmap = surface.Bitmap;
            double[] input = new double[1];
            double[] color;
            byte[] palette = new byte[1024];
            byte[] rgb = new byte[3];
            // The palette is filled exactly as in the axial fill: 256 entries from t0 up to just
            // below t1.
            for (int index = 0; index < StoreInvoker.activeName; index++)
            {
                input[0] = (t1 - t0) * index / 256.0 + t0;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
                palette[4 * index + alphaIndex] = (byte)alpha;
                palette[4 * index + redIndex] = rgb[0];
                palette[4 * index + greenIndex] = rgb[1];
                palette[4 * index + blueIndex] = rgb[2];
            }

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double pointX = column;
                    double pointY = row;
                    inverseMatrix.TransformPoint(ref pointX, ref pointY);
                    // quadB and quadC come from setting the squared distance between the pixel and
                    // the moving centre equal to the squared moving radius. quadB holds the terms
                    // linear in s and quadC the constant terms.
                    double quadB = -2 * ((pointX - x0) * (x1 - x0) + (pointY - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double quadC = (pointX - x0) * (pointX - x0) + (pointY - y0) * (pointY - y0) - r0 * r0;
                    double position;
                    int paletteIndex;
                    // When quadA is zero the equation is linear and s = -quadC / quadB. This
                    // branch skips the negative-radius test applied to the quadratic case.
                    if (quadA == 0)
                    {
                        position = -quadC / quadB;
                    }
                    else
                    {
                        // A negative discriminant means no circle of the family passes through the
                        // pixel, so it stays unpainted whatever the Extend flags say.
                        double discriminant = quadB * quadB - 4 * quadA * quadC;
                        if (discriminant < 0)
                        {
                            continue;
                        }

                        double root = System.Math.Sqrt(discriminant);
                        double lowRoot;
                        double highRoot;
                        // Dividing by a negative quadA reverses the order of the roots, so the
                        // assignments swap to keep lowRoot no larger than highRoot.
                        if (quadA > 0)
                        {
                            lowRoot = (-quadB - root) / (2 * quadA);
                            highRoot = (-quadB + root) / (2 * quadA);
                        }
                        else
                        {
                            highRoot = (-quadB - root) / (2 * quadA);
                            lowRoot = (-quadB + root) / (2 * quadA);
                        }

                        // By default the larger root is taken; the smaller is used only when the
                        // larger lies beyond 1 and the end is not extended. When the end circle
                        // sits inside the start circle the preference flips: the smaller root is
                        // taken unless it lies below 0 and the start is not extended.
                        if (secondInsideFirst)
                        {
                            if (lowRoot < 0 && !shading.Extend[0])
                            {
                                position = highRoot;
                            }
                            else
                            {
                                position = lowRoot;
                            }
                        }
                        else if (highRoot > 1 && !shading.Extend[1])
                        {
                            position = lowRoot;
                        }
                        else
                        {
                            position = highRoot;
                        }

                        // The circle at position s has radius r0 + s * (r1 - r0). A negative
                        // radius is no circle, so the pixel is skipped.
                        if (r0 + position * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    // Worked case: both centres at (0, 0), r0 = 0, r1 = 100, pixel at (50, 0).
                    // Then quadA = -10000, quadB = 0, quadC = 2500 and the discriminant is 1e8.
                    // With quadA negative, highRoot = 0.5 and lowRoot = -0.5. The larger root is
                    // kept, the radius 50 is not negative, and the index is (int)(0.5 * 255) =
                    // 127.
                    paletteIndex = (int)(position * 255);
                    // The two range checks here are separate ifs. Once a negative index is clamped
                    // to 0, the second test cannot fire.
                    if (paletteIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        paletteIndex = 0;
                    }

                    if (paletteIndex >= StoreInvoker.activeName)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        paletteIndex = 255;
                    }

                    // Byte offsets into an int row, so column * 4 is exactly pixel number column.
                    System.Buffer.BlockCopy(palette, paletteIndex * 4, bitmap[row], column * 4, 4);
                }
            }
        }



        /// <summary>
        /// Byte-row variant of the radial fill: identical root finding, with a red, green, blue,
        /// alpha palette copied into rows of four bytes per pixel.
        /// </summary>
        internal static void ProcessReference(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorOptions)
        {
            MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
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
            double t0 = 0;
            double t1 = 1;

            MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            // Depends only on the two circles, so it is computed once per call rather than per
            // pixel.
            double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;
            MivaFen.Graphics.PdfMatrix inverseMatrix = new MivaFen.Graphics.PdfMatrix(matrix);
            inverseMatrix.Invert();
            bool secondInsideFirst = false;
            if (r0 > r1)
            {
                if ((int)System.Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    secondInsideFirst = true;
                }
            }

            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;
            double[] input = new double[1];
            double[] color;
            byte[] palette = new byte[1024];
            byte[] rgb = new byte[3];
            for (int index = 0; index < StoreInvoker.activeName; index++)
            {
                input[0] = (t1 - t0) * index / 256.0 + t0;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
                palette[4 * index + alphaIndex] = (byte)alpha;
                palette[4 * index + redIndex] = rgb[0];
                palette[4 * index + greenIndex] = rgb[1];
                palette[4 * index + blueIndex] = rgb[2];
            }

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double pointX = column;
                    double pointY = row;
                    inverseMatrix.TransformPoint(ref pointX, ref pointY);
                    // Per-pixel coefficients of the same quadratic in s as the int-row version.
                    double quadB = -2 * ((pointX - x0) * (x1 - x0) + (pointY - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double quadC = (pointX - x0) * (pointX - x0) + (pointY - y0) * (pointY - y0) - r0 * r0;
                    double position;
                    int paletteIndex;
                    if (quadA == 0)
                    {
                        position = -quadC / quadB;
                    }
                    else
                    {
                        // No real root means no circle through this pixel; it keeps its bytes.
                        double discriminant = quadB * quadB - 4 * quadA * quadC;
                        if (discriminant < 0)
                        {
                            continue;
                        }

                        double root = System.Math.Sqrt(discriminant);
                        double lowRoot;
                        double highRoot;
                        if (quadA > 0)
                        {
                            lowRoot = (-quadB - root) / (2 * quadA);
                            highRoot = (-quadB + root) / (2 * quadA);
                        }
                        else
                        {
                            highRoot = (-quadB - root) / (2 * quadA);
                            lowRoot = (-quadB + root) / (2 * quadA);
                        }

                        // Same root choice as the int-row version, driven by secondInsideFirst and
                        // the two Extend flags.
                        if (secondInsideFirst)
                        {
                            if (lowRoot < 0 && !shading.Extend[0])
                            {
                                position = highRoot;
                            }
                            else
                            {
                                position = lowRoot;
                            }
                        }
                        else if (highRoot > 1 && !shading.Extend[1])
                        {
                            position = lowRoot;
                        }
                        else
                        {
                            position = highRoot;
                        }

                        if (r0 + position * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    // position * 255 truncated toward zero; for example s = 0.3 gives 76.5 and
                    // index 76.
                    paletteIndex = (int)(position * 255);
                    if (paletteIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        paletteIndex = 0;
                    }

                    if (paletteIndex >= StoreInvoker.activeName)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        paletteIndex = 255;
                    }

                    // Copies the chosen red, green, blue, alpha entry into the pixel's four bytes.
                    System.Buffer.BlockCopy(palette, paletteIndex * 4, bitmap[row], column * 4, 4);
                }
            }
        }



        /// <summary>
        /// Draws a free-form triangle mesh. Each JoinPage call hands out one vertex together with a
        /// flag. The flag decides whether that vertex starts a new triangle or joins two vertices
        /// of the previous one, and every resulting triangle goes to FillTriangle, which blends the
        /// vertex colors across it.
        /// </summary>
        internal static void RebuildStore(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorOptions)
        {
            MenuList reader = new MenuList();
            // If the reader cannot be set up from the shading, nothing is drawn.
            if (!reader.GenerateResource(shading))
            {
                return;
            }

            // Starts with three distinct vertex objects. The shifts below never let two slots
            // refer to the same object, which matters because a flag-0 triangle refills slots 1
            // and 2 in place.
            EditorSerializer[] triangle = new EditorSerializer[] { new EditorSerializer(), new EditorSerializer(), new EditorSerializer() };
            // Runs until the reader's CloneOptions reports true. Each pass reads at least one
            // vertex and fills one triangle.
            while (!reader.CloneOptions)
            {
                // A fresh object per read, because JoinPage fills the vertex it is given and the
                // previous triangle's vertices are still in the slots.
                EditorSerializer vertex = new EditorSerializer();
                int flag = reader.JoinPage(vertex, matrix, colorOptions);
                // Flag 0 begins an unconnected triangle made of this vertex and the next two
                // reads.
                if (flag == 0)
                {
                    triangle[0] = vertex;
                    for (int index = 1; index < 3; index++)
                    {
                        reader.JoinPage(triangle[index], matrix, colorOptions);
                    }
                }
                else
                {
                    // Flag 1 keeps the previous triangle's last two vertices, giving (old 1, old
                    // 2, new). Any other non-zero flag keeps the first and the last, giving (old
                    // 0, old 2, new). After triangle (A, B, C), a vertex D with flag 1 yields (B,
                    // C, D), and with flag 2 yields (A, C, D).
                    if (flag == 1)
                    {
                        triangle[0] = triangle[1];
                    }

                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                // Every pass ends in a fill, and the slots stay set so the next flag can build on
                // this triangle.
                FillTriangle(surface, alpha, triangle);
            }
        }



        /// <summary>
        /// Byte-row copy of the free-form mesh reader; only the FillTriangle overload it calls
        /// differs.
        /// </summary>
        internal static void RebuildStore(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorOptions)
        {
            MenuList reader = new MenuList();
            if (!reader.GenerateResource(shading))
            {
                return;
            }

            EditorSerializer[] triangle = new EditorSerializer[] { new EditorSerializer(), new EditorSerializer(), new EditorSerializer() };
            // Same vertex chaining as the int-row version: flag 0 reads three vertices, any other
            // flag reads one and shifts.
            while (!reader.CloneOptions)
            {
                EditorSerializer vertex = new EditorSerializer();
                int flag = reader.JoinPage(vertex, matrix, colorOptions);
                if (flag == 0)
                {
                    triangle[0] = vertex;
                    for (int index = 1; index < 3; index++)
                    {
                        reader.JoinPage(triangle[index], matrix, colorOptions);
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
        /// Draws a lattice mesh in which every row holds VerticesPerRow vertices. Two rows live in
        /// one array at a time. Each new row is read into the half not being drawn from, and every
        /// cell between the two rows is split into two triangles.
        /// </summary>
        internal static void ExtractReference(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorOptions)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.VerticesPerRow, 0);
            // At least two vertices per row are needed to form a cell. The upper bound keeps
            // verticesPerRow * 2 from overflowing int. A missing entry reads as 0 and draws
            // nothing.
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            MenuList reader = new MenuList();
            if (!reader.GenerateResource(shading))
            {
                return;
            }

            // With n = verticesPerRow, slots 0..n-1 and n..2n-1 hold the two rows; ListPane fills
            // them in place.
            EditorSerializer[] vertices = new EditorSerializer[verticesPerRow * 2];
            for (int index = 0; index < vertices.Length; index++)
            {
                vertices[index] = new EditorSerializer();
            }

            // The first read fills the first row. If fewer than two rows are available, nothing is
            // drawn.
            if (!reader.ListPane(vertices, 0, verticesPerRow, matrix, colorOptions))
            {
                return;
            }

            // currentRow 0 means the half at offset 0 holds the row already read, so the next row
            // goes into the other half.
            int currentRow = 0;
            while (true)
            {
                int currentOffset = currentRow * verticesPerRow;
                int nextOffset = (1 - currentRow) * verticesPerRow;
                // The next row overwrites the half that held the row before last, which is no
                // longer needed. A failed read is the only way out of the loop.
                if (!reader.ListPane(vertices, nextOffset, verticesPerRow, matrix, colorOptions))
                {
                    return;
                }

                EditorSerializer[] triangle = new EditorSerializer[3];
                // For each column c from 1, the cell with corners cur[c-1], cur[c], next[c-1] and
                // next[c] becomes the triangles (cur[c], next[c-1], cur[c-1]) and (cur[c],
                // next[c-1], next[c]). Both share the diagonal from cur[c] to next[c-1]. With n =
                // 3 on the first band, column 1 gives slots (1, 3, 0) and (1, 3, 4).
                for (int column = 1; column < verticesPerRow; column++)
                {
                    triangle[0] = vertices[currentOffset + column];
                    triangle[1] = vertices[nextOffset + column - 1];
                    triangle[2] = vertices[currentOffset + column - 1];
                    FillTriangle(surface, alpha, triangle);
                    // Only the third slot changes between the two fills; the shared diagonal stays
                    // in slots 0 and 1.
                    triangle[2] = vertices[nextOffset + column];
                    FillTriangle(surface, alpha, triangle);
                }

                // Swapping halves makes the row just read the current one for the next band.
                currentRow = 1 - currentRow;
            }
        }



        /// <summary>
        /// Byte-row lattice fill, using the same two-row buffering as the int-row overload.
        /// </summary>
        internal static void ExtractReference(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorOptions)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            MenuList reader = new MenuList();
            if (!reader.GenerateResource(shading))
            {
                return;
            }

            EditorSerializer[] vertices = new EditorSerializer[verticesPerRow * 2];
            for (int index = 0; index < vertices.Length; index++)
            {
                vertices[index] = new EditorSerializer();
            }

            // The first row goes into the lower half of vertices, at offset 0.
            if (!reader.ListPane(vertices, 0, verticesPerRow, matrix, colorOptions))
            {
                return;
            }

            int currentRow = 0;
            while (true)
            {
                int currentOffset = currentRow * verticesPerRow;
                int nextOffset = (1 - currentRow) * verticesPerRow;
                // Reads into whichever half is not current. A failed read ends the call after the
                // last complete band.
                if (!reader.ListPane(vertices, nextOffset, verticesPerRow, matrix, colorOptions))
                {
                    return;
                }

                EditorSerializer[] triangle = new EditorSerializer[3];
                // Two triangles per cell, sharing the diagonal between the current row's column c
                // and the next row's column c - 1.
                for (int column = 1; column < verticesPerRow; column++)
                {
                    triangle[0] = vertices[currentOffset + column];
                    triangle[1] = vertices[nextOffset + column - 1];
                    triangle[2] = vertices[currentOffset + column - 1];
                    FillTriangle(surface, alpha, triangle);
                    triangle[2] = vertices[nextOffset + column];
                    FillTriangle(surface, alpha, triangle);
                }

                currentRow = 1 - currentRow;
            }
        }



        /// <summary>
        /// Scan-converts one triangle into int rows, blending vertex colors. On each vertex,
        /// activeName is used as x and keywordsDisposed as y. filterID, cancelCollection and
        /// handlerCollection serve as red, green and blue and are scaled by 255 when written. Each
        /// covered row finds where two edges cross it, interpolates color along those edges, then
        /// steps the color linearly across the span.
        /// </summary>
        private static void FillTriangle(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, int alpha, EditorSerializer[] vertices)
        {
            double minY = vertices[0].keywordsDisposed;
            double maxY = vertices[0].keywordsDisposed;

            for (int index = 1; index < 3; index++)
            {
                if (minY > vertices[index].keywordsDisposed)
                {
                    minY = vertices[index].keywordsDisposed;
                }

                if (maxY < vertices[index].keywordsDisposed)
                {
                    maxY = vertices[index].keywordsDisposed;
                }
            }

            // A triangle whose vertices share one y has no rows to fill.
            if (minY == maxY)
            {
                return;
            }

            // Rows run from the floor of the lowest y to the ceiling of the highest. Rows that
            // meet no edge are dropped later by the crossing count.
            int startRow = (int)System.Math.Floor(minY);
            int endRow = (int)System.Math.Ceiling(maxY);
            if (startRow < 0)
            {
                startRow = 0;
            }

            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];
            // Three slots, because a row through a vertex can meet all three edges, since end rows
            // are inclusive in IntersectEdge.
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];
            // Blue, green, red, alpha byte positions, so the copied int reads as
            // alpha-red-green-blue on a little-endian machine, as in the other int fills.
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;
            int[][] bitmap = surface.Bitmap;
            pixel[alphaIndex] = (byte)alpha;
            // endRow is clamped to the last row and startRow was clamped to 0, so the loop touches
            // only existing rows. If the triangle lies wholly above or below the surface, the
            // range is empty.
            if (endRow >= height)
            {
                endRow = height - 1;
            }

            for (int row = startRow; row <= endRow; row++)
            {
                int crossings = 0;
                for (int edge = 0; edge < 3; edge++)
                {
                    EditorSerializer start = vertices[edge];
                    EditorSerializer end = vertices[(edge + 1) % 3];
                    // edgeX[crossings] is passed by reference, so each hit lands in the next free
                    // slot and a miss leaves that slot for the next edge.
                    if (!IntersectEdge(row, start.activeName, start.keywordsDisposed, end.activeName, end.keywordsDisposed, ref edgeX[crossings]))
                    {
                        continue;
                    }

                    // Colors use the same fraction IntersectEdge used for x, (row - y_start) /
                    // (y_end - y_start). Its divisor is not zero, because horizontal edges never
                    // reach this point.
                    edgeRed[crossings] = start.filterID + (end.filterID - start.filterID) * (row - start.keywordsDisposed) / (end.keywordsDisposed - start.keywordsDisposed);
                    edgeGreen[crossings] = start.cancelCollection + (end.cancelCollection - start.cancelCollection) * (row - start.keywordsDisposed) / (end.keywordsDisposed - start.keywordsDisposed);
                    edgeBlue[crossings] = start.handlerCollection + (end.handlerCollection - start.handlerCollection) * (row - start.keywordsDisposed) / (end.keywordsDisposed - start.keywordsDisposed);
                    crossings++;
                }

                // Exactly two crossings make a span. For a triangle with distinct vertex rows, a
                // row passing exactly through the middle vertex counts three hits and is skipped
                // here.
                if (crossings != 2)
                {
                    continue;
                }

                int left;
                int right;
                int leftEdge;
                int rightEdge;
                // The span runs from the floor of the smaller x to the ceiling of the larger.
                // leftEdge and rightEdge record which crossing's colors belong to each end.
                if (edgeX[0] < edgeX[1])
                {
                    left = (int)System.Math.Floor(edgeX[0]);
                    right = (int)System.Math.Ceiling(edgeX[1]);
                    leftEdge = 0;
                    rightEdge = 1;
                }
                else
                {
                    left = (int)System.Math.Floor(edgeX[1]);
                    right = (int)System.Math.Ceiling(edgeX[0]);
                    leftEdge = 1;
                    rightEdge = 0;
                }

                // Columns are clamped to 0 and width, with endColumn exclusive. The steps below
                // still use the unclamped left and right, so a span cut at the left keeps its true
                // color offset.
                int startColumn = left;
                int endColumn = right;
                if (startColumn < 0)
                {
                    startColumn = 0;
                }

                if (endColumn > width)
                {
                    endColumn = width;
                }

                // Per-column color change across the span. When left equals right these divide by
                // zero, but the column range is then empty after clamping, so the values are never
                // used.
                double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
                double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
                double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);
                // Starting colors are the left crossing's colors, advanced by the number of
                // columns cut off at the surface's left edge.
                double red = edgeRed[leftEdge] + (startColumn - left) * redStep;
                double green = edgeGreen[leftEdge] + (startColumn - left) * greenStep;
                double blue = edgeBlue[leftEdge] + (startColumn - left) * blueStep;
                for (int column = startColumn; column < endColumn; column++)
                {
                    // The step is added before each write, so the first column written gets the
                    // color one step past its start. Example: with left 10, right 20 and red going
                    // from 0 to 1, redStep is 0.1, and column 10 is written with 0.1, which
                    // becomes (byte)(0.1 * 255 + 0.5) = 26.
                    red = red + redStep;
                    green = green + greenStep;
                    blue = blue + blueStep;
                    // Adding 0.5 before the cast rounds non-negative values to the nearest byte.
                    pixel[redIndex] = (byte)(red * 255 + 0.5);
                    pixel[greenIndex] = (byte)(green * 255 + 0.5);
                    pixel[blueIndex] = (byte)(blue * 255 + 0.5);
                    // column * 4 is a byte offset, so in an int row it addresses pixel number
                    // column.
                    Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
                }
            }
        }



        /// <summary>
        /// Byte-row version of the triangle fill. Pixels are written red, green, blue, alpha into
        /// the four bytes at column * 4.
        /// </summary>
        private static void FillTriangle(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, int alpha, EditorSerializer[] vertices)
        {
            double minY = vertices[0].keywordsDisposed;
            double maxY = vertices[0].keywordsDisposed;

            for (int index = 1; index < 3; index++)
            {
                if (minY > vertices[index].keywordsDisposed)
                {
                    minY = vertices[index].keywordsDisposed;
                }

                if (maxY < vertices[index].keywordsDisposed)
                {
                    maxY = vertices[index].keywordsDisposed;
                }
            }

            // A flat triangle covers no rows and is ignored.
            if (minY == maxY)
            {
                return;
            }

            int startRow = (int)System.Math.Floor(minY);
            int endRow = (int)System.Math.Ceiling(maxY);
            if (startRow < 0)
            {
                startRow = 0;
            }

            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;
            pixel[alphaIndex] = (byte)alpha;
            if (endRow >= height)
            {
                endRow = height - 1;
            }

            for (int row = startRow; row <= endRow; row++)
            {
                int crossings = 0;
                for (int edge = 0; edge < 3; edge++)
                {
                    EditorSerializer start = vertices[edge];
                    EditorSerializer end = vertices[(edge + 1) % 3];
                    // Each hit fills the next slot of edgeX; misses leave it free for the
                    // following edge.
                    if (!IntersectEdge(row, start.activeName, start.keywordsDisposed, end.activeName, end.keywordsDisposed, ref edgeX[crossings]))
                    {
                        continue;
                    }

                    edgeRed[crossings] = start.filterID + (end.filterID - start.filterID) * (row - start.keywordsDisposed) / (end.keywordsDisposed - start.keywordsDisposed);
                    edgeGreen[crossings] = start.cancelCollection + (end.cancelCollection - start.cancelCollection) * (row - start.keywordsDisposed) / (end.keywordsDisposed - start.keywordsDisposed);
                    edgeBlue[crossings] = start.handlerCollection + (end.handlerCollection - start.handlerCollection) * (row - start.keywordsDisposed) / (end.keywordsDisposed - start.keywordsDisposed);
                    crossings++;
                }

                // Spans need exactly two edge crossings on this row.
                if (crossings != 2)
                {
                    continue;
                }

                int left;
                int right;
                int leftEdge;
                int rightEdge;
                if (edgeX[0] < edgeX[1])
                {
                    left = (int)System.Math.Floor(edgeX[0]);
                    right = (int)System.Math.Ceiling(edgeX[1]);
                    leftEdge = 0;
                    rightEdge = 1;
                }
                else
                {
                    left = (int)System.Math.Floor(edgeX[1]);
                    right = (int)System.Math.Ceiling(edgeX[0]);
                    leftEdge = 1;
                    rightEdge = 0;
                }

                int startColumn = left;
                int endColumn = right;
                if (startColumn < 0)
                {
                    startColumn = 0;
                }

                if (endColumn > width)
                {
                    endColumn = width;
                }

                // A zero-width span gives an empty column loop, so a zero divisor here never
                // reaches a pixel.
                double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
                double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
                double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);
                double red = edgeRed[leftEdge] + (startColumn - left) * redStep;
                double green = edgeGreen[leftEdge] + (startColumn - left) * greenStep;
                double blue = edgeBlue[leftEdge] + (startColumn - left) * blueStep;
                for (int column = startColumn; column < endColumn; column++)
                {
                    // Incremented before the write, as in the int-row fill.
                    red = red + redStep;
                    green = green + greenStep;
                    blue = blue + blueStep;
                    pixel[redIndex] = (byte)(red * 255 + 0.5);
                    pixel[greenIndex] = (byte)(green * 255 + 0.5);
                    pixel[blueIndex] = (byte)(blue * 255 + 0.5);
                    // The pixel's four bytes start at column * 4 in this row.
                    Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
                }
            }
        }



        /// <summary>
        /// Whole-surface form of the function-based fill. The surface is tested for the int kind
        /// and then the byte kind; in both, Bitmap is one flat array in which a pixel's number is
        /// row * width + column. A surface of neither kind is left untouched.
        /// </summary>
        internal static void LoadImage(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorOptions)
        {
            MivaFen.Graphics.PdfMatrix inverseMatrix = GetInverseShadingMatrix(shading, matrix);
            if (inverseMatrix == null)
            {
                return;
            }

            MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
            if (domain == null || domain.Length < 4)
            {
                return;
            }

            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);
            int width = surface.Width;
            int height = surface.Height;
            double[] input = new double[2];
            double[] color;
            byte[] rgba = new byte[4];
            // Alpha sits in the fourth byte for the whole call and only reaches the surface in the
            // byte branch.
            rgba[3] = (byte)alpha;
            MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface intSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface;
            if (intSurface != null)
            {
                int[] intBitmap = intSurface.Bitmap;
                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double pointX = column;
                        double pointY = row;
                        inverseMatrix.TransformPoint(ref pointX, ref pointY);
                        if (pointX < xMin || pointX > xMax || pointY < yMin || pointY > yMax)
                        {
                            continue;
                        }

                        input[0] = pointX;
                        input[1] = pointY;
                        color = shading.CalculateColor(input);
                        shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorOptions);
                        // Pixel number row * width + column in the flat int array, packed the same
                        // way as in the int-row version.
                        intBitmap[row * width + column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                    }
                }
            }
            else
            {
                MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface byteSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    byte[] byteBitmap = byteSurface.Bitmap;
                    for (int row = 0; row < height; row++)
                    {
                        for (int column = 0; column < width; column++)
                        {
                            double pointX = column;
                            double pointY = row;
                            inverseMatrix.TransformPoint(ref pointX, ref pointY);
                            if (pointX < xMin || pointX > xMax || pointY < yMin || pointY > yMax)
                            {
                                continue;
                            }

                            input[0] = pointX;
                            input[1] = pointY;
                            color = shading.CalculateColor(input);
                            shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorOptions);
                            // Byte offset (row * width + column) * 4 points at this pixel's four
                            // bytes in the flat array.
                            Buffer.BlockCopy(rgba, 0, byteBitmap, (row * width + column) * 4, 4);
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Whole-surface axial fill. It picks the byte order and bitmap by surface kind, then runs
        /// the same palette build and projection as the row-based versions.
        /// </summary>
        internal static void ResolveNode(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorOptions)
        {
            MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            double t0 = 0;
            double t1 = 1;

            MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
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
            MivaFen.Graphics.PdfMatrix inverseMatrix = new MivaFen.Graphics.PdfMatrix(matrix);
            inverseMatrix.Invert();
            // For any other surface kind, bitmap stays null and the indices stay 0, and the guard
            // below then skips all drawing.
            Array bitmap = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;

            MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface intSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface;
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
                MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface byteSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;
                    bitmap = byteSurface.Bitmap;
                }
            }

            // The palette build and pixel loop run only when one of the two surface kinds was
            // found.
            if (bitmap != null)
            {
                double[] input = new double[1];
                double[] color;
                byte[] palette = new byte[1024];
                byte[] rgb = new byte[3];
                for (int index = 0; index < StoreInvoker.activeName; index++)
                {
                    input[0] = (t1 - t0) * index / 256.0 + t0;
                    color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
                    palette[4 * index + alphaIndex] = (byte)alpha;
                    palette[4 * index + redIndex] = rgb[0];
                    palette[4 * index + greenIndex] = rgb[1];
                    palette[4 * index + blueIndex] = rgb[2];
                }

                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double pointX = column;
                        double pointY = row;
                        inverseMatrix.TransformPoint(ref pointX, ref pointY);
                        // Fraction of the axis scaled to 255; the axis from (0, 0) to (100, 0)
                        // maps the point (25, 0) to (int)63.75 = 63.
                        int paletteIndex = (int)(((pointX - x0) * dx + (pointY - y0) * dy) / lengthSquared * 255);
                        if (paletteIndex < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }

                            paletteIndex = 0;
                        }
                        else if (paletteIndex >= StoreInvoker.activeName)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }

                            paletteIndex = 255;
                        }

                        // BlockCopy takes the bitmap as a plain Array and counts bytes, so the
                        // offset (row * width + column) * 4 reaches the right pixel in either an
                        // int or a byte array.
                        Buffer.BlockCopy(palette, paletteIndex * 4, bitmap, (row * width + column) * 4, 4);
                    }
                }
            }
        }



        /// <summary>
        /// Whole-surface radial fill. It uses the same circle solving and root choice as the
        /// row-based versions and writes into one flat array chosen by surface kind.
        /// </summary>
        internal static void ProcessReference(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorOptions)
        {
            MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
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
            double t0 = 0;
            double t1 = 1;

            MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            // Shared by every pixel: zero makes the per-pixel equation linear, a sign change flips
            // the root order.
            double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;
            MivaFen.Graphics.PdfMatrix inverseMatrix = new MivaFen.Graphics.PdfMatrix(matrix);
            inverseMatrix.Invert();
            // Same truncated-distance test as the row-based versions for an end circle inside the
            // start circle.
            bool secondInsideFirst = false;
            if (r0 > r1)
            {
                if ((int)System.Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    secondInsideFirst = true;
                }
            }

            // For a surface of neither kind, bitmap remains null and the guard below skips
            // everything.
            Array bitmap = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;
            MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface intSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface;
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
                MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface byteSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface;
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
                double[] input = new double[1];
                double[] color;
                byte[] palette = new byte[1024];
                byte[] rgb = new byte[3];
                for (int index = 0; index < StoreInvoker.activeName; index++)
                {
                    input[0] = (t1 - t0) * index / 256.0 + t0;
                    color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
                    palette[4 * index + alphaIndex] = (byte)alpha;
                    palette[4 * index + redIndex] = rgb[0];
                    palette[4 * index + greenIndex] = rgb[1];
                    palette[4 * index + blueIndex] = rgb[2];
                }

                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double pointX = column;
                        double pointY = row;
                        inverseMatrix.TransformPoint(ref pointX, ref pointY);
                        // Coefficients of the per-pixel quadratic in s, as in the row-based radial
                        // fills.
                        double quadB = -2 * ((pointX - x0) * (x1 - x0) + (pointY - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double quadC = (pointX - x0) * (pointX - x0) + (pointY - y0) * (pointY - y0) - r0 * r0;
                        double position;
                        int paletteIndex;
                        if (quadA == 0)
                        {
                            position = -quadC / quadB;
                        }
                        else
                        {
                            double discriminant = quadB * quadB - 4 * quadA * quadC;
                            if (discriminant < 0)
                            {
                                continue;
                            }

                            double root = System.Math.Sqrt(discriminant);
                            double lowRoot;
                            double highRoot;
                            if (quadA > 0)
                            {
                                lowRoot = (-quadB - root) / (2 * quadA);
                                highRoot = (-quadB + root) / (2 * quadA);
                            }
                            else
                            {
                                highRoot = (-quadB - root) / (2 * quadA);
                                lowRoot = (-quadB + root) / (2 * quadA);
                            }

                            // Root choice as in the row-based versions, driven by
                            // secondInsideFirst and the Extend flags.
                            if (secondInsideFirst)
                            {
                                if (lowRoot < 0 && !shading.Extend[0])
                                {
                                    position = highRoot;
                                }
                                else
                                {
                                    position = lowRoot;
                                }
                            }
                            else if (highRoot > 1 && !shading.Extend[1])
                            {
                                position = lowRoot;
                            }
                            else
                            {
                                position = highRoot;
                            }

                            // Skips positions whose circle would have a negative radius.
                            if (r0 + position * (r1 - r0) < 0)
                            {
                                continue;
                            }
                        }

                        // Scales s to a palette index; s of 1 gives 255 and s of 0.5 gives 127.
                        paletteIndex = (int)(position * 255);
                        if (paletteIndex < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }

                            paletteIndex = 0;
                        }

                        if (paletteIndex >= StoreInvoker.activeName)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }

                            paletteIndex = 255;
                        }

                        // The same byte offset works for the int and the byte bitmap, because each
                        // pixel is four bytes in both.
                        Buffer.BlockCopy(palette, paletteIndex * 4, bitmap, (row * width + column) * 4, 4);
                    }
                }
            }
        }



        /// <summary>
        /// Whole-surface free-form mesh. It reads and chains vertices exactly as the row-based
        /// versions and hands each triangle to the whole-surface FillTriangle.
        /// </summary>
        internal static void RebuildStore(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorOptions)
        {
            MenuList reader = new MenuList();
            if (!reader.GenerateResource(shading))
            {
                return;
            }

            EditorSerializer[] triangle = new EditorSerializer[] { new EditorSerializer(), new EditorSerializer(), new EditorSerializer() };
            while (!reader.CloneOptions)
            {
                EditorSerializer vertex = new EditorSerializer();
                // The flag on each read decides whether this vertex starts a triangle or extends
                // the previous one.
                int flag = reader.JoinPage(vertex, matrix, colorOptions);
                if (flag == 0)
                {
                    triangle[0] = vertex;
                    for (int index = 1; index < 3; index++)
                    {
                        reader.JoinPage(triangle[index], matrix, colorOptions);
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

                // The triangle slots persist into the next pass for the following flag to build
                // on.
                FillTriangle(surface, alpha, triangle);
            }
        }



        /// <summary>
        /// Whole-page version of the lattice mesh. It reads one row first, then one row per band
        /// until a read fails.
        /// </summary>
        internal static void ExtractReference(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorOptions)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            MenuList reader = new MenuList();
            if (!reader.GenerateResource(shading))
            {
                return;
            }

            // Two rows of vertices, each filled in place by ListPane.
            EditorSerializer[] vertices = new EditorSerializer[verticesPerRow * 2];
            for (int index = 0; index < vertices.Length; index++)
            {
                vertices[index] = new EditorSerializer();
            }

            if (!reader.ListPane(vertices, 0, verticesPerRow, matrix, colorOptions))
            {
                return;
            }

            int currentRow = 0;
            while (true)
            {
                int currentOffset = currentRow * verticesPerRow;
                int nextOffset = (1 - currentRow) * verticesPerRow;
                // Alternates halves: each read replaces the row two bands back.
                if (!reader.ListPane(vertices, nextOffset, verticesPerRow, matrix, colorOptions))
                {
                    return;
                }

                EditorSerializer[] triangle = new EditorSerializer[3];
                // Each cell between the two rows is split along the diagonal from current column c
                // to next column c - 1.
                for (int column = 1; column < verticesPerRow; column++)
                {
                    triangle[0] = vertices[currentOffset + column];
                    triangle[1] = vertices[nextOffset + column - 1];
                    triangle[2] = vertices[currentOffset + column - 1];
                    FillTriangle(surface, alpha, triangle);
                    triangle[2] = vertices[nextOffset + column];
                    FillTriangle(surface, alpha, triangle);
                }

                currentRow = 1 - currentRow;
            }
        }



        /// <summary>
        /// Whole-surface triangle fill. It uses the same scanline crossing and color stepping as
        /// the row-based versions and writes into a flat bitmap found by surface kind.
        /// </summary>
        private static void FillTriangle(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, int alpha, EditorSerializer[] vertices)
        {
            double minY = vertices[0].keywordsDisposed;
            double maxY = vertices[0].keywordsDisposed;

            for (int index = 1; index < 3; index++)
            {
                if (minY > vertices[index].keywordsDisposed)
                {
                    minY = vertices[index].keywordsDisposed;
                }

                if (maxY < vertices[index].keywordsDisposed)
                {
                    maxY = vertices[index].keywordsDisposed;
                }
            }

            if (minY == maxY)
            {
                return;
            }

            // Row range from the floor of the lowest y to the ceiling of the highest, before
            // clamping to the surface.
            int startRow = (int)System.Math.Floor(minY);
            int endRow = (int)System.Math.Ceiling(maxY);
            if (startRow < 0)
            {
                startRow = 0;
            }

            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];
            Array bitmap = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;

            MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface intSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface;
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
                MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface byteSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;
                    bitmap = byteSurface.Bitmap;
                }
            }

            // The alpha byte position depends on the surface kind found above.
            pixel[alphaIndex] = (byte)alpha;
            if (endRow >= height)
            {
                endRow = height - 1;
            }

            for (int row = startRow; row <= endRow; row++)
            {
                int crossings = 0;
                for (int edge = 0; edge < 3; edge++)
                {
                    EditorSerializer start = vertices[edge];
                    EditorSerializer end = vertices[(edge + 1) % 3];
                    // Stores each crossing in the next free edgeX slot; rows need exactly two.
                    if (!IntersectEdge(row, start.activeName, start.keywordsDisposed, end.activeName, end.keywordsDisposed, ref edgeX[crossings]))
                    {
                        continue;
                    }

                    // Interpolates color along the edge with the same fraction used for its x.
                    edgeRed[crossings] = start.filterID + (end.filterID - start.filterID) * (row - start.keywordsDisposed) / (end.keywordsDisposed - start.keywordsDisposed);
                    edgeGreen[crossings] = start.cancelCollection + (end.cancelCollection - start.cancelCollection) * (row - start.keywordsDisposed) / (end.keywordsDisposed - start.keywordsDisposed);
                    edgeBlue[crossings] = start.handlerCollection + (end.handlerCollection - start.handlerCollection) * (row - start.keywordsDisposed) / (end.keywordsDisposed - start.keywordsDisposed);
                    crossings++;
                }

                if (crossings != 2)
                {
                    continue;
                }

                int left;
                int right;
                int leftEdge;
                int rightEdge;
                if (edgeX[0] < edgeX[1])
                {
                    left = (int)System.Math.Floor(edgeX[0]);
                    right = (int)System.Math.Ceiling(edgeX[1]);
                    leftEdge = 0;
                    rightEdge = 1;
                }
                else
                {
                    left = (int)System.Math.Floor(edgeX[1]);
                    right = (int)System.Math.Ceiling(edgeX[0]);
                    leftEdge = 1;
                    rightEdge = 0;
                }

                int startColumn = left;
                int endColumn = right;
                if (startColumn < 0)
                {
                    startColumn = 0;
                }

                if (endColumn > width)
                {
                    endColumn = width;
                }

                // A span of zero width leaves the column loop empty, so these steps are then never
                // applied.
                double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
                double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
                double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);
                double red = edgeRed[leftEdge] + (startColumn - left) * redStep;
                double green = edgeGreen[leftEdge] + (startColumn - left) * greenStep;
                double blue = edgeBlue[leftEdge] + (startColumn - left) * blueStep;
                for (int column = startColumn; column < endColumn; column++)
                {
                    red = red + redStep;
                    green = green + greenStep;
                    blue = blue + blueStep;
                    pixel[redIndex] = (byte)(red * 255 + 0.5);
                    pixel[greenIndex] = (byte)(green * 255 + 0.5);
                    pixel[blueIndex] = (byte)(blue * 255 + 0.5);
                    // (row * width + column) * 4 is a byte offset into the flat bitmap, one
                    // four-byte pixel per column.
                    Buffer.BlockCopy(pixel, 0, bitmap, (row * width + column) * 4, 4);
                }
            }
        }
    }
}
