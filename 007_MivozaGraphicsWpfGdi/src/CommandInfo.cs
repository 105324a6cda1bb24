/*
 * Rasterizes PDF shading dictionaries into pixel buffers, either by evaluating every device pixel
 * or by scan-converting mesh triangles. Each shading form has three overloads that differ only in
 * the target: a strip surface of int rows, a strip surface of byte rows, and a flat
 * PdfRenderingSurface that is type-tested for an int or byte bitmap. SortOutline maps pixels back
 * through GetInverseShadingMatrix and evaluates the shading at each one. FindView and
 * EnableNetwork precompute a 256-entry color table and index it with an axial or radial parameter.
 * TestAssembly and LoadDomain read vertices through ConditionService and pass each triangle to
 * FillTriangle, which uses IntersectEdge and linear color interpolation. Int targets get bytes in
 * B, G, R, A order and byte targets in R, G, B, A order.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System;


namespace Mivoza.Graphics.Wpf.Gdi
{
    /// <summary>
    /// Holds only static routines and one constant and keeps no state between calls, so every
    /// overload can be called on its own and in any order.
    /// </summary>
    internal class CommandInfo
    {

        #region Fields

        /// <summary>
        /// Number of entries in the color tables of the axial and radial fills. Each entry takes 4
        /// bytes, which is why those tables are 1024 bytes long and why projected indices are
        /// limited to 0..255.
        /// </summary>
        internal const int userDataAvailable = 256;

        #endregion Fields


        #region Methods

        /// <summary>
        /// Builds the matrix that maps a device pixel back into the shading's own space. It inverts
        /// the device matrix that was passed in, inverts the shading's Matrix entry, and combines
        /// the two with Multiply. The inversions run on new PdfMatrix instances built from the
        /// inputs, and the method always returns a matrix.
        /// </summary>
        private static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix matrix)
        {
            PdfMatrix shadingMatrix = new PdfMatrix();
            // The Matrix entry is optional. When it is absent or not an array, the
            // default-constructed matrix from the line above is kept.
            PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (matrixArray != null)
            {
                // Reads the six numbers at positions 0 to 5 of the array, in order, into the
                // shading matrix.
                shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
            }
            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();
            PdfMatrix inverseShadingMatrix = new PdfMatrix(shadingMatrix);
            inverseShadingMatrix.Invert();
            inverseMatrix.Multiply(inverseShadingMatrix, true);
            return inverseMatrix;
        }

        /// <summary>
        /// Finds where the scanline at integer y crosses the segment from (startX, startY) to
        /// (endX, endY), writes that point into x, and returns true. Both endpoints count as
        /// crossings. Example: the segment (0,0) to (10,20) at y 5 gives x = 0 + 10*5/20 = 2.5.
        /// </summary>
        private static bool IntersectEdge(int y, double startX, double startY, double endX, double endY, ref double x)
        {
            // Horizontal segments always return false and leave x unchanged. This also means the
            // division below never has a zero divisor.
            if (startY == endY)
            {
                return false;
            }
            // The range test is written separately for each direction, so the endpoints may arrive
            // in either vertical order. The bounds are inclusive.
            if (startY < endY)
            {
                if (y < startY || y > endY)
                {
                    return false;
                }
            }
            else if (y < endY || y > startY)
            {
                return false;
            }
            // Linear interpolation along the edge. The ratio (y - startY)/(endY - startY) lies in
            // 0..1 because of the range test above.
            x = startX + (endX - startX) * (y - startY) / (endY - startY);
            return true;
        }

        /// <summary>
        /// Fills a function-style shading into a strip surface whose Bitmap holds one int array per
        /// row. Each pixel is mapped back through the inverse shading matrix. Pixels that land
        /// inside the Domain rectangle take their color from shading.CalculateColor, and pixels
        /// outside it are left as they were. Every covered pixel costs one CalculateColor call and
        /// one ConvertToRgb call, since no table is used.
        /// </summary>
        internal static void SortOutline(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorParameter)
        {
            PdfMatrix inverseMatrix = GetInverseShadingMatrix(shading, matrix);
            if (inverseMatrix == null)
            {
                return;
            }
            // Domain must hold at least four numbers, read as x minimum, x maximum, y minimum and
            // y maximum. With fewer, nothing is drawn, because this fill has no default range.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain == null || domain.Length < 4)
            {
                return;
            }
            double minX = domain.GetElementAsNumber(0);
            double maxX = domain.GetElementAsNumber(1);
            double minY = domain.GetElementAsNumber(2);
            double maxY = domain.GetElementAsNumber(3);
            int width = surface.Width;
            int height = surface.Height;
            // point and rgba are reused for every pixel, so nothing is allocated per pixel.
            // rgba[3] is set once and holds alpha for the whole fill.
            double[] point = new double[2];
            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;
            // bitmap[row] is one row's int array, with one int per pixel.
            int[][] bitmap = surface.Bitmap;
            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;
                    // The integer column and row serve as device coordinates and are transformed
                    // in place into shading space.
                    inverseMatrix.TransformPoint(ref x, ref y);
                    // The negated comparisons make the bounds inclusive, so a point lying exactly
                    // on a Domain edge is drawn.
                    if (!(x < minX) && !(x > maxX) && !(y < minY) && !(y > maxY))
                    {
                        point[0] = x;
                        point[1] = y;
                        double[] color = shading.CalculateColor(point);
                        shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorParameter);
                        // Packs alpha, red, green and blue into one int as 0xAARRGGBB. Example:
                        // alpha 128 and RGB (255, 0, 16) give 0x80FF0010. Only the first three
                        // bytes of rgba are read here; alpha comes from the parameter.
                        bitmap[row][column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                    }
                }
            }
        }

        /// <summary>
        /// Byte-row overload of the function-style fill. The mapping and domain test are the same,
        /// but each row is a byte array with four bytes per pixel in R, G, B, A order.
        /// </summary>
        internal static void SortOutline(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorParameter)
        {
            PdfMatrix inverseMatrix = GetInverseShadingMatrix(shading, matrix);
            if (inverseMatrix == null)
            {
                return;
            }
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain == null || domain.Length < 4)
            {
                return;
            }
            double minX = domain.GetElementAsNumber(0);
            double maxX = domain.GetElementAsNumber(1);
            double minY = domain.GetElementAsNumber(2);
            double maxY = domain.GetElementAsNumber(3);
            int width = surface.Width;
            int height = surface.Height;
            double[] point = new double[2];
            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;
            // Jagged array: bitmap[row] is one row's bytes, four per pixel.
            byte[][] bitmap = surface.Bitmap;
            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;
                    inverseMatrix.TransformPoint(ref x, ref y);
                    if (!(x < minX) && !(x > maxX) && !(y < minY) && !(y > maxY))
                    {
                        point[0] = x;
                        point[1] = y;
                        double[] color = shading.CalculateColor(point);
                        shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorParameter);
                        // Copies the four bytes of rgba to byte offset column * 4 in this row, so
                        // the alpha stored in rgba[3] before the loop goes out with every pixel.
                        Buffer.BlockCopy(rgba, 0, bitmap[row], column * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Fills an axial shading into int rows. Each pixel is mapped back through the inverted
        /// device matrix and projected onto the axis from (startX, startY) to (endX, endY). That
        /// projection, scaled to 0..255, picks an entry in a 256-entry color table built once per
        /// call. Pixels before the start or past the end are skipped unless the matching Extend
        /// flag is set.
        /// </summary>
        internal static void FindView(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorParameter)
        {
            // Coords needs at least four numbers: start x, start y, end x, end y. With fewer, the
            // method returns without drawing.
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }
            double startX = coords.GetElementAsNumber(0);
            double startY = coords.GetElementAsNumber(1);
            double endX = coords.GetElementAsNumber(2);
            double endY = coords.GetElementAsNumber(3);
            // Domain defaults to 0..1 when it is absent or has fewer than two entries. It only
            // sets which shading parameters the table samples, not which pixels are drawn.
            double domainStart = 0;
            double domainEnd = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                domainStart = domain.GetElementAsNumber(0);
                domainEnd = domain.GetElementAsNumber(1);
            }
            int width = surface.Width;
            int height = surface.Height;
            // deltaX and deltaY give the axis direction. lengthSquared normalises the dot product
            // below, so the start point projects to 0 and the end point to 1.
            double deltaX = endX - startX;
            double deltaY = endY - startY;
            double lengthSquared = deltaX * deltaX + deltaY * deltaY;
            // The inverse here comes from the device matrix alone, not through
            // GetInverseShadingMatrix.
            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();
            int[][] bitmap = surface.Bitmap;
            // Byte slots inside each 4-byte table entry. With blue, green, red, alpha order, an
            // entry copied into an int on a little-endian machine reads 0xAARRGGBB, the same
            // packing SortOutline writes.
            int alphaIndex = 3;
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            double[] domainValue = new double[1];
            // 256 entries of 4 bytes each. A whole entry is copied into the bitmap, so each pixel
            // costs one BlockCopy instead of a color evaluation.
            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];
            for (int i = 0; i < userDataAvailable; i++)
            {
                // Entry i samples the domain at domainStart + (domainEnd - domainStart) * i / 256.
                // With the default 0..1 domain, entry 128 samples 0.5 and entry 255 samples
                // 255/256, about 0.996.
                domainValue[0] = (domainEnd - domainStart) * i / 256 + domainStart;
                double[] color = shading.CalculateColor(domainValue);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorParameter);
                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = rgb[0];
                colorTable[4 * i + greenIndex] = rgb[1];
                colorTable[4 * i + blueIndex] = rgb[2];
            }
            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;
                    inverseMatrix.TransformPoint(ref x, ref y);
                    // Projects the pixel onto the axis and scales by 255, with the cast truncating
                    // toward zero. Example: axis (0,0) to (100,0) and a pixel mapping to (50, 7)
                    // give (50*100 + 7*0) / 10000 * 255 = 127.5, so index 127. Because of
                    // truncation, projections between -1/255 and 0 still give index 0.
                    int index = (int)(((x - startX) * deltaX + (y - startY) * deltaY) / lengthSquared * 255);
                    // Extend[0] decides whether pixels before the start point take the first table
                    // entry or are left untouched. Extend[1] does the same past the end, using
                    // entry 255.
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        index = 0;
                    }
                    else if (index >= userDataAvailable)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        index = 255;
                    }
                    // Copies one 4-byte table entry into the int row. BlockCopy counts bytes, so
                    // the destination offset is column * 4 even though the array holds ints.
                    Buffer.BlockCopy(colorTable, index * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-row overload of the axial fill. Geometry and Extend handling match the int
        /// overload; only the byte order inside each table entry differs.
        /// </summary>
        internal static void FindView(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorParameter)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }
            double startX = coords.GetElementAsNumber(0);
            double startY = coords.GetElementAsNumber(1);
            double endX = coords.GetElementAsNumber(2);
            double endY = coords.GetElementAsNumber(3);
            double domainStart = 0;
            double domainEnd = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                domainStart = domain.GetElementAsNumber(0);
                domainEnd = domain.GetElementAsNumber(1);
            }
            int width = surface.Width;
            int height = surface.Height;
            double deltaX = endX - startX;
            double deltaY = endY - startY;
            double lengthSquared = deltaX * deltaX + deltaY * deltaY;
            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();
            // Byte rows take the components in R, G, B, A order, matching the byte-row function
            // fill.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;
            double[] domainValue = new double[1];
            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];
            for (int i = 0; i < userDataAvailable; i++)
            {
                // The same sampling as the int overload, so both overloads produce identical
                // colors for a given shading.
                domainValue[0] = (domainEnd - domainStart) * i / 256 + domainStart;
                double[] color = shading.CalculateColor(domainValue);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorParameter);
                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = rgb[0];
                colorTable[4 * i + greenIndex] = rgb[1];
                colorTable[4 * i + blueIndex] = rgb[2];
            }
            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;
                    inverseMatrix.TransformPoint(ref x, ref y);
                    // Projection onto the axis, truncated into a table index as in the int
                    // overload.
                    int index = (int)(((x - startX) * deltaX + (y - startY) * deltaY) / lengthSquared * 255);
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        index = 0;
                    }
                    else if (index >= userDataAvailable)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        index = 255;
                    }
                    // The destination offset column * 4 addresses the pixel's four bytes in this
                    // row.
                    Buffer.BlockCopy(colorTable, index * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// Fills a radial shading into int rows. For each pixel it solves for the parameter t at
        /// which the pixel lies on the circle with centre start + t*(end - start) and radius
        /// startRadius + t*(endRadius - startRadius). t scaled by 255 then indexes a 256-entry
        /// color table, as in the axial fill. Pixels with no real solution, or whose chosen
        /// solution has a negative radius, stay untouched.
        /// </summary>
        internal static void EnableNetwork(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorParameter)
        {
            // Coords must supply six numbers: start centre x and y, start radius, then end centre
            // x and y, end radius. With fewer, nothing is drawn.
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6)
            {
                return;
            }
            double startX = coords.GetElementAsNumber(0);
            double startY = coords.GetElementAsNumber(1);
            double startRadius = coords.GetElementAsNumber(2);
            double endX = coords.GetElementAsNumber(3);
            double endY = coords.GetElementAsNumber(4);
            double endRadius = coords.GetElementAsNumber(5);
            double domainStart = 0;
            double domainEnd = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                domainStart = domain.GetElementAsNumber(0);
                domainEnd = domain.GetElementAsNumber(1);
            }
            // Leading coefficient of the quadratic in t: the squared distance between the centres
            // minus the squared radius difference. It does not depend on the pixel, so it is
            // computed once. It is zero when the centre distance equals the radius difference, and
            // the pixel loop then solves a linear equation instead.
            double quadraticA = (startX - endX) * (startX - endX) + (startY - endY) * (startY - endY) - (startRadius - endRadius) * (startRadius - endRadius);
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();
            bool startContainsEnd = false;
            // True when the start circle is larger and the end circle lies inside it, judged by
            // truncating the centre distance to an integer. Example: start radius 50 at (0,0) and
            // end radius 10 at (20,0) give distance 20 < 40, so it is true. The flag decides which
            // root is preferred below.
            if (startRadius > endRadius && (int)Math.Sqrt((startX - endX) * (startX - endX) + (startY - endY) * (startY - endY)) < startRadius - endRadius)
            {
                startContainsEnd = true;
            }
            // B, G, R, A slot order for int rows, as in the axial fill.
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;
            int[][] bitmap = surface.Bitmap;
            double[] domainValue = new double[1];
            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];
            // Builds the same 256-entry table as the axial fill, sampling the domain at i/256
            // steps.
            for (int i = 0; i < userDataAvailable; i++)
            {
                domainValue[0] = (domainEnd - domainStart) * i / 256 + domainStart;
                double[] color = shading.CalculateColor(domainValue);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorParameter);
                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = rgb[0];
                colorTable[4 * i + greenIndex] = rgb[1];
                colorTable[4 * i + blueIndex] = rgb[2];
            }
            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;
                    inverseMatrix.TransformPoint(ref x, ref y);
                    // B and C of the quadratic A t^2 + B t + C = 0. They come from expanding |p -
                    // start - t*(end - start)|^2 = (startRadius + t*(endRadius - startRadius))^2
                    // for the transformed pixel p.
                    double quadraticB = -2 * ((x - startX) * (endX - startX) + (y - startY) * (endY - startY) + startRadius * (endRadius - startRadius));
                    double quadraticC = (x - startX) * (x - startX) + (y - startY) * (y - startY) - startRadius * startRadius;
                    double parameter;
                    int index;
                    // Worked case: both centres at (0,0) with radii 0 and 100 give A = -10000.
                    // Pixel (50,0) gives B = 0 and C = 2500, so the discriminant is 1e8 and its
                    // root 10000. The roots are -0.5 and 0.5; the larger one, 0.5, passes the
                    // radius test (radius 50) and gives index 127.
                    if (quadraticA != 0)
                    {
                        // A negative discriminant means no circle in the family passes through the
                        // pixel, so it is left unpainted.
                        double discriminant = quadraticB * quadraticB - 4 * quadraticA * quadraticC;
                        if (discriminant < 0)
                        {
                            continue;
                        }
                        double root = Math.Sqrt(discriminant);
                        double lowParameter;
                        double highParameter;
                        // Dividing by a negative A reverses the order of the two roots. The
                        // assignments swap so that lowParameter <= highParameter in both branches.
                        if (quadraticA <= 0)
                        {
                            highParameter = (-quadraticB - root) / (2 * quadraticA);
                            lowParameter = (-quadraticB + root) / (2 * quadraticA);
                        }
                        else
                        {
                            lowParameter = (-quadraticB - root) / (2 * quadraticA);
                            highParameter = (-quadraticB + root) / (2 * quadraticA);
                        }
                        // When the end circle sits inside the start circle, the lower root is used
                        // unless it falls before the start and Extend[0] is off. Otherwise the
                        // higher root is preferred, and the lower root is used only when the
                        // higher one is past the end and Extend[1] is off.
                        if (startContainsEnd)
                        {
                            if (lowParameter >= 0 || shading.Extend[0])
                            {
                                parameter = lowParameter;
                            }
                            else
                            {
                                parameter = highParameter;
                            }
                        }
                        else if (highParameter <= 1 || shading.Extend[1])
                        {
                            parameter = highParameter;
                        }
                        else
                        {
                            parameter = lowParameter;
                        }
                        // No circle exists with a negative radius at the chosen t, so the pixel is
                        // skipped.
                        if (startRadius + parameter * (endRadius - startRadius) < 0)
                        {
                            continue;
                        }
                    }
                    else
                    {
                        // With A equal to zero the equation is linear, B t + C = 0, so t = -C/B.
                        // Example: start (0,0) radius 0 and end (100,0) radius 100 give A = 0.
                        // Pixel (50,0) then gives B = -10000 and C = 2500, so t = 0.25 and index
                        // 63.
                        parameter = -quadraticC / quadraticB;
                    }
                    // Scaling by 255 maps t = 0 to entry 0 and t = 1 to entry 255. Truncation
                    // toward zero also sends t in (-1/255, 0) to entry 0.
                    index = (int)(parameter * 255);
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        index = 0;
                    }
                    // This is a separate if rather than else-if. It cannot fire after index was
                    // set to 0 above, so the outcome matches the axial fill.
                    if (index >= userDataAvailable)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        index = 255;
                    }
                    // Copies the chosen table entry as four bytes to byte offset column * 4 of the
                    // int row.
                    Buffer.BlockCopy(colorTable, index * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-row overload of the radial fill. The quadratic, root choice and Extend handling are
        /// the same; only the table's byte order (R, G, B, A) differs.
        /// </summary>
        internal static void EnableNetwork(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorParameter)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6)
            {
                return;
            }
            double startX = coords.GetElementAsNumber(0);
            double startY = coords.GetElementAsNumber(1);
            double startRadius = coords.GetElementAsNumber(2);
            double endX = coords.GetElementAsNumber(3);
            double endY = coords.GetElementAsNumber(4);
            double endRadius = coords.GetElementAsNumber(5);
            double domainStart = 0;
            double domainEnd = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                domainStart = domain.GetElementAsNumber(0);
                domainEnd = domain.GetElementAsNumber(1);
            }
            double quadraticA = (startX - endX) * (startX - endX) + (startY - endY) * (startY - endY) - (startRadius - endRadius) * (startRadius - endRadius);
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();
            bool startContainsEnd = false;
            // Same containment test as the int overload: the start radius must exceed the end
            // radius by more than the truncated centre distance.
            if (startRadius > endRadius && (int)Math.Sqrt((startX - endX) * (startX - endX) + (startY - endY) * (startY - endY)) < startRadius - endRadius)
            {
                startContainsEnd = true;
            }
            // R, G, B, A slots for byte rows.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;
            double[] domainValue = new double[1];
            byte[] colorTable = new byte[1024];
            byte[] rgb = new byte[3];
            for (int i = 0; i < userDataAvailable; i++)
            {
                domainValue[0] = (domainEnd - domainStart) * i / 256 + domainStart;
                double[] color = shading.CalculateColor(domainValue);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorParameter);
                colorTable[4 * i + alphaIndex] = (byte)alpha;
                colorTable[4 * i + redIndex] = rgb[0];
                colorTable[4 * i + greenIndex] = rgb[1];
                colorTable[4 * i + blueIndex] = rgb[2];
            }
            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;
                    inverseMatrix.TransformPoint(ref x, ref y);
                    double quadraticB = -2 * ((x - startX) * (endX - startX) + (y - startY) * (endY - startY) + startRadius * (endRadius - startRadius));
                    double quadraticC = (x - startX) * (x - startX) + (y - startY) * (y - startY) - startRadius * startRadius;
                    double parameter;
                    int index;
                    if (quadraticA != 0)
                    {
                        double discriminant = quadraticB * quadraticB - 4 * quadraticA * quadraticC;
                        if (discriminant < 0)
                        {
                            continue;
                        }
                        double root = Math.Sqrt(discriminant);
                        double lowParameter;
                        double highParameter;
                        // Keeps lowParameter <= highParameter whatever the sign of A.
                        if (quadraticA <= 0)
                        {
                            highParameter = (-quadraticB - root) / (2 * quadraticA);
                            lowParameter = (-quadraticB + root) / (2 * quadraticA);
                        }
                        else
                        {
                            lowParameter = (-quadraticB - root) / (2 * quadraticA);
                            highParameter = (-quadraticB + root) / (2 * quadraticA);
                        }
                        if (startContainsEnd)
                        {
                            if (lowParameter >= 0 || shading.Extend[0])
                            {
                                parameter = lowParameter;
                            }
                            else
                            {
                                parameter = highParameter;
                            }
                        }
                        else if (highParameter <= 1 || shading.Extend[1])
                        {
                            parameter = highParameter;
                        }
                        else
                        {
                            parameter = lowParameter;
                        }
                        // A negative radius at the chosen t means no circle covers this pixel.
                        if (startRadius + parameter * (endRadius - startRadius) < 0)
                        {
                            continue;
                        }
                    }
                    else
                    {
                        // Linear case, used when the centre distance equals the radius difference.
                        parameter = -quadraticC / quadraticB;
                    }
                    index = (int)(parameter * 255);
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        index = 0;
                    }
                    if (index >= userDataAvailable)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        index = 255;
                    }
                    // Four bytes per pixel, so column * 4 is the pixel's offset in this byte row.
                    Buffer.BlockCopy(colorTable, index * 4, bitmap[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// Draws a free-form triangle mesh into int rows. ConditionService is first prepared with
        /// PrintPage; if that returns false, nothing is drawn. Each SortAction call then reads one
        /// vertex and returns a flag that decides how the vertex joins the current triangle. A
        /// triangle is filled after every vertex, so triangles are drawn in stream order and later
        /// ones overwrite earlier ones where they overlap.
        /// </summary>
        internal static void TestAssembly(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorParameter)
        {
            ConditionService reader = new ConditionService();
            if (!reader.PrintPage(shading))
            {
                return;
            }
            // Starts with three fresh vertices, so triangle always holds three non-null entries
            // for the shifts below and for FillTriangle.
            BuilderFactory[] triangle = new BuilderFactory[] { new BuilderFactory(), new BuilderFactory(), new BuilderFactory() };
            // The loop runs while reader.SortEditor is false and has no other exit.
            while (!reader.SortEditor)
            {
                BuilderFactory vertex = new BuilderFactory();
                int edgeFlag = reader.SortAction(vertex, matrix, colorParameter);
                // Flag 0 starts a new triangle. The vertex just read becomes corner 0, and two
                // more vertices are read into the existing slots 1 and 2. The flags those two
                // reads return are not used.
                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        reader.SortAction(triangle[i], matrix, colorParameter);
                    }
                }
                else
                {
                    // Any non-zero flag shares an edge with the previous triangle. Flag 1 keeps
                    // corners 1 and 2 and drops corner 0; any other non-zero flag keeps corners 0
                    // and 2 and drops corner 1. Example: after (a, b, c), flag 1 with vertex d
                    // gives (b, c, d), and flag 2 gives (a, c, d).
                    if (edgeFlag == 1)
                    {
                        triangle[0] = triangle[1];
                    }
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }
                // Every vertex read leads to a fill, including the one that starts a triangle with
                // flag 0.
                FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Byte-row overload of the free-form mesh fill. Vertex handling is the same; only
        /// FillTriangle's byte order differs.
        /// </summary>
        internal static void TestAssembly(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorParameter)
        {
            ConditionService reader = new ConditionService();
            if (!reader.PrintPage(shading))
            {
                return;
            }
            // Same three starting slots as the int overload, so every shift below sees non-null
            // entries.
            BuilderFactory[] triangle = new BuilderFactory[] { new BuilderFactory(), new BuilderFactory(), new BuilderFactory() };
            while (!reader.SortEditor)
            {
                BuilderFactory vertex = new BuilderFactory();
                // The flag read with each vertex picks among a new triangle, dropping corner 0, or
                // dropping corner 1.
                int edgeFlag = reader.SortAction(vertex, matrix, colorParameter);
                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        reader.SortAction(triangle[i], matrix, colorParameter);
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
        /// Draws a lattice mesh into int rows. Vertices arrive one row at a time through
        /// ReplaceBuilder, and each pair of consecutive rows is split into two triangles per cell
        /// that are passed to FillTriangle.
        /// </summary>
        internal static void LoadDomain(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorParameter)
        {
            // VerticesPerRow defaults to 0 when absent. Fewer than two vertices per row cannot
            // form a cell, so nothing is drawn.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (verticesPerRow < 2)
            {
                return;
            }
            ConditionService reader = new ConditionService();
            if (!reader.PrintPage(shading))
            {
                return;
            }
            // Room for exactly two rows. Example: 3 vertices per row gives 6 slots, one row in
            // 0..2 and the other in 3..5.
            BuilderFactory[] vertices = new BuilderFactory[verticesPerRow * 2];
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new BuilderFactory();
            }
            // Reads the first row into the slots from 0 onward. If it cannot be read, nothing is
            // drawn.
            if (!reader.ReplaceBuilder(vertices, 0, verticesPerRow, matrix, colorParameter))
            {
                return;
            }
            // There is no loop condition; the only exit is ReplaceBuilder returning false.
            // rowSwitch alternates 0, 1, 0, ..., so the row just read becomes the previous row on
            // the next pass without copying vertices. With 3 per row, pass one reads into 3..5
            // with 0..2 as previous, and pass two reads into 0..2 with 3..5 as previous.
            for (int rowSwitch = 0; ; rowSwitch = 1 - rowSwitch)
            {
                int previousRowStart = rowSwitch * verticesPerRow;
                int currentRowStart = (1 - rowSwitch) * verticesPerRow;
                if (!reader.ReplaceBuilder(vertices, currentRowStart, verticesPerRow, matrix, colorParameter))
                {
                    return;
                }
                BuilderFactory[] triangle = new BuilderFactory[3];
                // Each cell between columns k-1 and k becomes two triangles sharing the diagonal
                // from previous[k] to current[k-1]: the first uses previous[k-1], the second
                // current[k]. Each pass fills 2 * (verticesPerRow - 1) triangles.
                for (int k = 1; k < verticesPerRow; k++)
                {
                    triangle[0] = vertices[previousRowStart + k];
                    triangle[1] = vertices[currentRowStart + k - 1];
                    triangle[2] = vertices[previousRowStart + k - 1];
                    FillTriangle(surface, alpha, triangle);
                    // Only corner 2 changes; corners 0 and 1 already hold the shared diagonal.
                    triangle[2] = vertices[currentRowStart + k];
                    FillTriangle(surface, alpha, triangle);
                }
            }
        }

        /// <summary>
        /// Byte-row overload of the lattice fill. Row buffering and cell splitting are the same as
        /// in the int overload.
        /// </summary>
        internal static void LoadDomain(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorParameter)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (verticesPerRow < 2)
            {
                return;
            }
            ConditionService reader = new ConditionService();
            if (!reader.PrintPage(shading))
            {
                return;
            }
            // Two rows of slots, reused alternately for the whole mesh.
            BuilderFactory[] vertices = new BuilderFactory[verticesPerRow * 2];
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new BuilderFactory();
            }
            if (!reader.ReplaceBuilder(vertices, 0, verticesPerRow, matrix, colorParameter))
            {
                return;
            }
            // Exits only when ReplaceBuilder cannot supply another row.
            for (int rowSwitch = 0; ; rowSwitch = 1 - rowSwitch)
            {
                int previousRowStart = rowSwitch * verticesPerRow;
                int currentRowStart = (1 - rowSwitch) * verticesPerRow;
                if (!reader.ReplaceBuilder(vertices, currentRowStart, verticesPerRow, matrix, colorParameter))
                {
                    return;
                }
                BuilderFactory[] triangle = new BuilderFactory[3];
                // Same split of each cell into two triangles along the previous[k] to current[k-1]
                // diagonal.
                for (int k = 1; k < verticesPerRow; k++)
                {
                    triangle[0] = vertices[previousRowStart + k];
                    triangle[1] = vertices[currentRowStart + k - 1];
                    triangle[2] = vertices[previousRowStart + k - 1];
                    FillTriangle(surface, alpha, triangle);
                    triangle[2] = vertices[currentRowStart + k];
                    FillTriangle(surface, alpha, triangle);
                }
            }
        }

        /// <summary>
        /// Scan-converts one triangle into int rows with Gouraud-style shading. On each scanline it
        /// finds the edges crossed, interpolates x and the red, green and blue components along
        /// them, then steps the color linearly across the span. Each vertex supplies
        /// userDataAvailable as x, userDataInitialized as y, and valuesAvailable, colorHandle and
        /// timerDisposed as red, green and blue in 0..1, scaled to bytes at the end.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, BuilderFactory[] vertices)
        {
            // The triangle's vertical extent decides which rows are visited.
            double minY = vertices[0].userDataInitialized;
            double maxY = vertices[0].userDataInitialized;
            for (int i = 1; i < 3; i++)
            {
                if (minY > vertices[i].userDataInitialized)
                {
                    minY = vertices[i].userDataInitialized;
                }
                if (maxY < vertices[i].userDataInitialized)
                {
                    maxY = vertices[i].userDataInitialized;
                }
            }
            // A triangle whose corners all lie on one horizontal line has no area to fill.
            if (minY == maxY)
            {
                return;
            }
            // Rows run from floor(minY) to ceil(maxY), clipped to 0 and height - 1. Example:
            // corner y values 2.3, 7.8 and 5.0 visit rows 2 through 8.
            int startRow = (int)Math.Floor(minY);
            int endRow = (int)Math.Ceiling(maxY);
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
            // B, G, R, A slots, so an int pixel reads 0xAARRGGBB on a little-endian machine.
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;
            int[][] bitmap = surface.Bitmap;
            pixel[alphaIndex] = (byte)alpha;
            if (endRow >= height)
            {
                endRow = height - 1;
            }
            // Each row is treated as the integer scanline y = row when passed to IntersectEdge.
            for (int row = startRow; row <= endRow; row++)
            {
                int count = 0;
                // Edges are walked 0-1, 1-2, 2-0. edgeX and the color arrays have room for three
                // crossings, one per edge.
                for (int i = 0; i < 3; i++)
                {
                    BuilderFactory start = vertices[i];
                    BuilderFactory end = vertices[(i + 1) % 3];
                    if (IntersectEdge(row, start.userDataAvailable, start.userDataInitialized, end.userDataAvailable, end.userDataInitialized, ref edgeX[count]))
                    {
                        // The color at the crossing uses the same ratio IntersectEdge used for x,
                        // so x and color stay consistent along the edge. The divisor is non-zero
                        // because IntersectEdge has already rejected horizontal edges.
                        edgeRed[count] = start.valuesAvailable + (end.valuesAvailable - start.valuesAvailable) * (row - start.userDataInitialized) / (end.userDataInitialized - start.userDataInitialized);
                        edgeGreen[count] = start.colorHandle + (end.colorHandle - start.colorHandle) * (row - start.userDataInitialized) / (end.userDataInitialized - start.userDataInitialized);
                        edgeBlue[count] = start.timerDisposed + (end.timerDisposed - start.timerDisposed) * (row - start.userDataInitialized) / (end.userDataInitialized - start.userDataInitialized);
                        count++;
                    }
                }
                // Only rows crossed by exactly two edges get a span.
                if (count == 2)
                {
                    int left;
                    int right;
                    int leftIndex;
                    int rightIndex;
                    // Orders the two crossings so the span runs left to right, and records which
                    // crossing's colors belong to each side. left is rounded down and right up, so
                    // the span covers every column the edges touch. Example: crossings at 3.4 and
                    // 7.2 give left 3 and right 8.
                    if (edgeX[0] < edgeX[1])
                    {
                        left = (int)Math.Floor(edgeX[0]);
                        right = (int)Math.Ceiling(edgeX[1]);
                        leftIndex = 0;
                        rightIndex = 1;
                    }
                    else
                    {
                        left = (int)Math.Floor(edgeX[1]);
                        right = (int)Math.Ceiling(edgeX[0]);
                        leftIndex = 1;
                        rightIndex = 0;
                    }
                    int firstColumn = left;
                    int lastColumn = right;
                    // Columns are clipped to the row. lastColumn is exclusive, so it is capped at
                    // width.
                    if (firstColumn < 0)
                    {
                        firstColumn = 0;
                    }
                    if (lastColumn > width)
                    {
                        lastColumn = width;
                    }
                    // Per-column increments use the unclipped span width (right - left), so
                    // clipping does not change the gradient.
                    double redStep = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (right - left);
                    double greenStep = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (right - left);
                    double blueStep = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (right - left);
                    // The starting colors are advanced by the number of columns clipped off on the
                    // left, keeping the gradient aligned with the unclipped span.
                    double red = edgeRed[leftIndex] + (firstColumn - left) * redStep;
                    double green = edgeGreen[leftIndex] + (firstColumn - left) * greenStep;
                    double blue = edgeBlue[leftIndex] + (firstColumn - left) * blueStep;
                    for (int column = firstColumn; column < lastColumn; column++)
                    {
                        // The step is added before each write, so column firstColumn gets the left
                        // color plus one step. Example: red 0 at the left and 1 at the right over
                        // 4 columns gives steps of 0.25 and byte values 64, 128, 191, 255.
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;
                        // Scales a 0..1 component to 0..255 and rounds by adding 0.5 before the
                        // cast truncates.
                        pixel[redIndex] = (byte)(red * 255 + 0.5);
                        pixel[greenIndex] = (byte)(green * 255 + 0.5);
                        pixel[blueIndex] = (byte)(blue * 255 + 0.5);
                        // Writes the four pixel bytes at byte offset column * 4 of the int row.
                        Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Byte-row overload of FillTriangle. The scanline and interpolation steps are identical,
        /// writing R, G, B, A bytes into each row's byte array.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, BuilderFactory[] vertices)
        {
            double minY = vertices[0].userDataInitialized;
            double maxY = vertices[0].userDataInitialized;
            for (int i = 1; i < 3; i++)
            {
                if (minY > vertices[i].userDataInitialized)
                {
                    minY = vertices[i].userDataInitialized;
                }
                if (maxY < vertices[i].userDataInitialized)
                {
                    maxY = vertices[i].userDataInitialized;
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
            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];
            // R, G, B, A slots for byte rows.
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
            // Rows are the clipped range from floor(minY) to ceil(maxY), as in the int overload.
            for (int row = startRow; row <= endRow; row++)
            {
                int count = 0;
                for (int i = 0; i < 3; i++)
                {
                    BuilderFactory start = vertices[i];
                    BuilderFactory end = vertices[(i + 1) % 3];
                    // Records a crossing and its interpolated color only for edges whose vertical
                    // range contains this row.
                    if (IntersectEdge(row, start.userDataAvailable, start.userDataInitialized, end.userDataAvailable, end.userDataInitialized, ref edgeX[count]))
                    {
                        edgeRed[count] = start.valuesAvailable + (end.valuesAvailable - start.valuesAvailable) * (row - start.userDataInitialized) / (end.userDataInitialized - start.userDataInitialized);
                        edgeGreen[count] = start.colorHandle + (end.colorHandle - start.colorHandle) * (row - start.userDataInitialized) / (end.userDataInitialized - start.userDataInitialized);
                        edgeBlue[count] = start.timerDisposed + (end.timerDisposed - start.timerDisposed) * (row - start.userDataInitialized) / (end.userDataInitialized - start.userDataInitialized);
                        count++;
                    }
                }
                // A span is drawn only when exactly two edges were crossed on this row.
                if (count == 2)
                {
                    int left;
                    int right;
                    int leftIndex;
                    int rightIndex;
                    if (edgeX[0] < edgeX[1])
                    {
                        left = (int)Math.Floor(edgeX[0]);
                        right = (int)Math.Ceiling(edgeX[1]);
                        leftIndex = 0;
                        rightIndex = 1;
                    }
                    else
                    {
                        left = (int)Math.Floor(edgeX[1]);
                        right = (int)Math.Ceiling(edgeX[0]);
                        leftIndex = 1;
                        rightIndex = 0;
                    }
                    int firstColumn = left;
                    int lastColumn = right;
                    if (firstColumn < 0)
                    {
                        firstColumn = 0;
                    }
                    if (lastColumn > width)
                    {
                        lastColumn = width;
                    }
                    // The increments span the unclipped width so the gradient is unchanged by
                    // clipping at the row edges.
                    double redStep = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (right - left);
                    double greenStep = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (right - left);
                    double blueStep = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (right - left);
                    double red = edgeRed[leftIndex] + (firstColumn - left) * redStep;
                    double green = edgeGreen[leftIndex] + (firstColumn - left) * greenStep;
                    double blue = edgeBlue[leftIndex] + (firstColumn - left) * blueStep;
                    // Writes columns firstColumn up to lastColumn - 1, four bytes each.
                    for (int column = firstColumn; column < lastColumn; column++)
                    {
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;
                        pixel[redIndex] = (byte)(red * 255 + 0.5);
                        pixel[greenIndex] = (byte)(green * 255 + 0.5);
                        pixel[blueIndex] = (byte)(blue * 255 + 0.5);
                        Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Function-style fill for a surface with one flat bitmap instead of row arrays. It tries
        /// PdfIntRenderingSurface first, then PdfByteRenderingSurface; a surface of neither type is
        /// left unchanged. Pixel (row, column) sits at index row * width + column for ints, or at
        /// byte offset four times that for bytes.
        /// </summary>
        internal static void SortOutline(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorParameter)
        {
            PdfMatrix inverseMatrix = GetInverseShadingMatrix(shading, matrix);
            if (inverseMatrix == null)
            {
                return;
            }
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain == null || domain.Length < 4)
            {
                return;
            }
            double minX = domain.GetElementAsNumber(0);
            double maxX = domain.GetElementAsNumber(1);
            double minY = domain.GetElementAsNumber(2);
            double maxY = domain.GetElementAsNumber(3);
            int width = surface.Width;
            int height = surface.Height;
            double[] point = new double[2];
            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;
            // Picks the int bitmap path when the surface is an int surface; the byte path runs
            // only otherwise.
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                int[] bitmap = intSurface.Bitmap;
                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double x = column;
                        double y = row;
                        inverseMatrix.TransformPoint(ref x, ref y);
                        if (!(x < minX) && !(x > maxX) && !(y < minY) && !(y > maxY))
                        {
                            point[0] = x;
                            point[1] = y;
                            double[] color = shading.CalculateColor(point);
                            shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorParameter);
                            // Same 0xAARRGGBB packing as the int-row overload, stored at the flat
                            // index row * width + column.
                            bitmap[row * width + column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                        }
                    }
                }
            }
            else
            {
                // Byte bitmap path: each pixel takes four bytes in R, G, B, A order.
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    byte[] bitmap = byteSurface.Bitmap;
                    for (int row = 0; row < height; row++)
                    {
                        for (int column = 0; column < width; column++)
                        {
                            double x = column;
                            double y = row;
                            inverseMatrix.TransformPoint(ref x, ref y);
                            if (!(x < minX) && !(x > maxX) && !(y < minY) && !(y > maxY))
                            {
                                point[0] = x;
                                point[1] = y;
                                double[] color = shading.CalculateColor(point);
                                shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorParameter);
                                // Four bytes per pixel, so the byte offset is (row * width +
                                // column) * 4.
                                Buffer.BlockCopy(rgba, 0, bitmap, (row * width + column) * 4, 4);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Axial fill for a flat-bitmap surface. bitmap is typed as Array so one BlockCopy call can
        /// target either an int[] or a byte[]. The slot order is chosen to match the bitmap type
        /// found.
        /// </summary>
        internal static void FindView(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorParameter)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }
            double startX = coords.GetElementAsNumber(0);
            double startY = coords.GetElementAsNumber(1);
            double endX = coords.GetElementAsNumber(2);
            double endY = coords.GetElementAsNumber(3);
            double domainStart = 0;
            double domainEnd = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                domainStart = domain.GetElementAsNumber(0);
                domainEnd = domain.GetElementAsNumber(1);
            }
            int width = surface.Width;
            int height = surface.Height;
            double deltaX = endX - startX;
            double deltaY = endY - startY;
            double lengthSquared = deltaX * deltaX + deltaY * deltaY;
            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();
            // Stays null, and nothing is drawn, when the surface is neither an int nor a byte
            // surface.
            Array bitmap = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;
            // Int bitmaps get B, G, R, A slots and byte bitmaps R, G, B, A, matching the strip
            // overloads.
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
            // The table is built and pixels are walked only when a supported bitmap was found.
            if (bitmap != null)
            {
                double[] domainValue = new double[1];
                byte[] colorTable = new byte[1024];
                byte[] rgb = new byte[3];
                for (int i = 0; i < userDataAvailable; i++)
                {
                    domainValue[0] = (domainEnd - domainStart) * i / 256 + domainStart;
                    double[] color = shading.CalculateColor(domainValue);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorParameter);
                    colorTable[4 * i + alphaIndex] = (byte)alpha;
                    colorTable[4 * i + redIndex] = rgb[0];
                    colorTable[4 * i + greenIndex] = rgb[1];
                    colorTable[4 * i + blueIndex] = rgb[2];
                }
                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double x = column;
                        double y = row;
                        inverseMatrix.TransformPoint(ref x, ref y);
                        // Same axis projection and truncation as the strip overloads.
                        int index = (int)(((x - startX) * deltaX + (y - startY) * deltaY) / lengthSquared * 255);
                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            index = 0;
                        }
                        else if (index >= userDataAvailable)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            index = 255;
                        }
                        // BlockCopy offsets count bytes for both int[] and byte[], so (row * width
                        // + column) * 4 addresses the pixel either way.
                        Buffer.BlockCopy(colorTable, index * 4, bitmap, (row * width + column) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Radial fill for a flat-bitmap surface. Root finding and Extend rules match the strip
        /// overloads, and the bitmap type is selected as in the flat axial fill.
        /// </summary>
        internal static void EnableNetwork(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorParameter)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6)
            {
                return;
            }
            double startX = coords.GetElementAsNumber(0);
            double startY = coords.GetElementAsNumber(1);
            double startRadius = coords.GetElementAsNumber(2);
            double endX = coords.GetElementAsNumber(3);
            double endY = coords.GetElementAsNumber(4);
            double endRadius = coords.GetElementAsNumber(5);
            double domainStart = 0;
            double domainEnd = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                domainStart = domain.GetElementAsNumber(0);
                domainEnd = domain.GetElementAsNumber(1);
            }
            double quadraticA = (startX - endX) * (startX - endX) + (startY - endY) * (startY - endY) - (startRadius - endRadius) * (startRadius - endRadius);
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();
            bool startContainsEnd = false;
            if (startRadius > endRadius && (int)Math.Sqrt((startX - endX) * (startX - endX) + (startY - endY) * (startY - endY)) < startRadius - endRadius)
            {
                startContainsEnd = true;
            }
            // Stays null when the surface type is not recognised, and the fill is then skipped.
            Array bitmap = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;
            // Slot order follows the bitmap type: B, G, R, A for ints and R, G, B, A for bytes.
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
            // Nothing below runs without a supported bitmap.
            if (bitmap != null)
            {
                double[] domainValue = new double[1];
                byte[] colorTable = new byte[1024];
                byte[] rgb = new byte[3];
                for (int i = 0; i < userDataAvailable; i++)
                {
                    domainValue[0] = (domainEnd - domainStart) * i / 256 + domainStart;
                    double[] color = shading.CalculateColor(domainValue);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorParameter);
                    colorTable[4 * i + alphaIndex] = (byte)alpha;
                    colorTable[4 * i + redIndex] = rgb[0];
                    colorTable[4 * i + greenIndex] = rgb[1];
                    colorTable[4 * i + blueIndex] = rgb[2];
                }
                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double x = column;
                        double y = row;
                        inverseMatrix.TransformPoint(ref x, ref y);
                        double quadraticB = -2 * ((x - startX) * (endX - startX) + (y - startY) * (endY - startY) + startRadius * (endRadius - startRadius));
                        double quadraticC = (x - startX) * (x - startX) + (y - startY) * (y - startY) - startRadius * startRadius;
                        double parameter;
                        int index;
                        // Same quadratic and root selection as the strip overloads, including the
                        // linear branch when A is zero.
                        if (quadraticA != 0)
                        {
                            double discriminant = quadraticB * quadraticB - 4 * quadraticA * quadraticC;
                            if (discriminant < 0)
                            {
                                continue;
                            }
                            double root = Math.Sqrt(discriminant);
                            double lowParameter;
                            double highParameter;
                            if (quadraticA <= 0)
                            {
                                highParameter = (-quadraticB - root) / (2 * quadraticA);
                                lowParameter = (-quadraticB + root) / (2 * quadraticA);
                            }
                            else
                            {
                                lowParameter = (-quadraticB - root) / (2 * quadraticA);
                                highParameter = (-quadraticB + root) / (2 * quadraticA);
                            }
                            if (startContainsEnd)
                            {
                                if (lowParameter >= 0 || shading.Extend[0])
                                {
                                    parameter = lowParameter;
                                }
                                else
                                {
                                    parameter = highParameter;
                                }
                            }
                            else if (highParameter <= 1 || shading.Extend[1])
                            {
                                parameter = highParameter;
                            }
                            else
                            {
                                parameter = lowParameter;
                            }
                            if (startRadius + parameter * (endRadius - startRadius) < 0)
                            {
                                continue;
                            }
                        }
                        else
                        {
                            parameter = -quadraticC / quadraticB;
                        }
                        index = (int)(parameter * 255);
                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            index = 0;
                        }
                        if (index >= userDataAvailable)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            index = 255;
                        }
                        // A byte offset that is valid for both int[] and byte[] bitmaps.
                        Buffer.BlockCopy(colorTable, index * 4, bitmap, (row * width + column) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Free-form mesh fill for a flat-bitmap surface. Vertex reading and edge-flag handling
        /// match the strip overloads; the flat FillTriangle selects the bitmap type.
        /// </summary>
        internal static void TestAssembly(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorParameter)
        {
            ConditionService reader = new ConditionService();
            if (!reader.PrintPage(shading))
            {
                return;
            }
            // Three non-null starting vertices, as in the strip overloads.
            BuilderFactory[] triangle = new BuilderFactory[] { new BuilderFactory(), new BuilderFactory(), new BuilderFactory() };
            while (!reader.SortEditor)
            {
                BuilderFactory vertex = new BuilderFactory();
                int edgeFlag = reader.SortAction(vertex, matrix, colorParameter);
                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        reader.SortAction(triangle[i], matrix, colorParameter);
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
        /// Lattice mesh fill for a flat-bitmap surface. Two-row buffering and triangle splitting
        /// match the strip overloads.
        /// </summary>
        internal static void LoadDomain(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorParameter)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (verticesPerRow < 2)
            {
                return;
            }
            ConditionService reader = new ConditionService();
            if (!reader.PrintPage(shading))
            {
                return;
            }
            BuilderFactory[] vertices = new BuilderFactory[verticesPerRow * 2];
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new BuilderFactory();
            }
            if (!reader.ReplaceBuilder(vertices, 0, verticesPerRow, matrix, colorParameter))
            {
                return;
            }
            // Alternates the two row buffers until ReplaceBuilder returns false.
            for (int rowSwitch = 0; ; rowSwitch = 1 - rowSwitch)
            {
                int previousRowStart = rowSwitch * verticesPerRow;
                int currentRowStart = (1 - rowSwitch) * verticesPerRow;
                if (!reader.ReplaceBuilder(vertices, currentRowStart, verticesPerRow, matrix, colorParameter))
                {
                    return;
                }
                BuilderFactory[] triangle = new BuilderFactory[3];
                for (int k = 1; k < verticesPerRow; k++)
                {
                    triangle[0] = vertices[previousRowStart + k];
                    triangle[1] = vertices[currentRowStart + k - 1];
                    triangle[2] = vertices[previousRowStart + k - 1];
                    FillTriangle(surface, alpha, triangle);
                    triangle[2] = vertices[currentRowStart + k];
                    FillTriangle(surface, alpha, triangle);
                }
            }
        }

        /// <summary>
        /// FillTriangle for a flat-bitmap surface. It detects an int or byte bitmap as the other
        /// flat fills do, then runs the same scanline steps, addressing pixels at byte offset (row
        /// * width + column) * 4.
        /// </summary>
        private static void FillTriangle(PdfRenderingSurface surface, int alpha, BuilderFactory[] vertices)
        {
            double minY = vertices[0].userDataInitialized;
            double maxY = vertices[0].userDataInitialized;
            for (int i = 1; i < 3; i++)
            {
                if (minY > vertices[i].userDataInitialized)
                {
                    minY = vertices[i].userDataInitialized;
                }
                if (maxY < vertices[i].userDataInitialized)
                {
                    maxY = vertices[i].userDataInitialized;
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
            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];
            // Typed as Array so the BlockCopy below accepts an int[] or a byte[].
            Array bitmap = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;
            // Slot order is chosen per bitmap type, matching the strip overloads.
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
            // The alpha byte is set once and carried with every pixel copied below.
            pixel[alphaIndex] = (byte)alpha;
            if (endRow >= height)
            {
                endRow = height - 1;
            }
            for (int row = startRow; row <= endRow; row++)
            {
                int count = 0;
                for (int i = 0; i < 3; i++)
                {
                    BuilderFactory start = vertices[i];
                    BuilderFactory end = vertices[(i + 1) % 3];
                    if (IntersectEdge(row, start.userDataAvailable, start.userDataInitialized, end.userDataAvailable, end.userDataInitialized, ref edgeX[count]))
                    {
                        edgeRed[count] = start.valuesAvailable + (end.valuesAvailable - start.valuesAvailable) * (row - start.userDataInitialized) / (end.userDataInitialized - start.userDataInitialized);
                        edgeGreen[count] = start.colorHandle + (end.colorHandle - start.colorHandle) * (row - start.userDataInitialized) / (end.userDataInitialized - start.userDataInitialized);
                        edgeBlue[count] = start.timerDisposed + (end.timerDisposed - start.timerDisposed) * (row - start.userDataInitialized) / (end.userDataInitialized - start.userDataInitialized);
                        count++;
                    }
                }
                // Draws only rows crossed by exactly two edges.
                if (count == 2)
                {
                    int left;
                    int right;
                    int leftIndex;
                    int rightIndex;
                    if (edgeX[0] < edgeX[1])
                    {
                        left = (int)Math.Floor(edgeX[0]);
                        right = (int)Math.Ceiling(edgeX[1]);
                        leftIndex = 0;
                        rightIndex = 1;
                    }
                    else
                    {
                        left = (int)Math.Floor(edgeX[1]);
                        right = (int)Math.Ceiling(edgeX[0]);
                        leftIndex = 1;
                        rightIndex = 0;
                    }
                    int firstColumn = left;
                    int lastColumn = right;
                    if (firstColumn < 0)
                    {
                        firstColumn = 0;
                    }
                    if (lastColumn > width)
                    {
                        lastColumn = width;
                    }
                    double redStep = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (right - left);
                    double greenStep = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (right - left);
                    double blueStep = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (right - left);
                    double red = edgeRed[leftIndex] + (firstColumn - left) * redStep;
                    double green = edgeGreen[leftIndex] + (firstColumn - left) * greenStep;
                    double blue = edgeBlue[leftIndex] + (firstColumn - left) * blueStep;
                    for (int column = firstColumn; column < lastColumn; column++)
                    {
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;
                        pixel[redIndex] = (byte)(red * 255 + 0.5);
                        pixel[greenIndex] = (byte)(green * 255 + 0.5);
                        pixel[blueIndex] = (byte)(blue * 255 + 0.5);
                        // Writes one pixel into the flat bitmap. The offset counts bytes whether
                        // the bitmap is int[] or byte[].
                        Buffer.BlockCopy(pixel, 0, bitmap, (row * width + column) * 4, 4);
                    }
                }
            }
        }


        #endregion Methods

    }
}
