/*
 * Paints PDF shadings (function-based, axial, radial, free-form triangle mesh and lattice mesh)
 * into raster surfaces by working out a colour for each covered pixel. Each kind of shading has
 * three overloads with the same maths: one for strip surfaces of int rows, one for strip surfaces
 * of byte rows, and one for a plain PdfRenderingSurface that picks between a flat int or a flat
 * byte bitmap at run time. Function-based, axial and radial shadings walk every pixel, map it back
 * through the inverted matrix into shading space and look up or compute a colour. Axial and radial
 * first fill a 256-entry table of four-byte pixels. The two mesh kinds read vertices through a
 * DialogSerializer, group them into triangles and pass each triangle to the matching FillTriangle
 * overload. FillTriangle uses IntersectScanLine to find each row's span and interpolates three
 * per-vertex values across it.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Uwp.Skia
{
    /// <summary>
    /// Holds only static members, so callers use it without an instance. The overload for a given
    /// surface type must be chosen at compile time, except in the PdfRenderingSurface overloads,
    /// which test the surface type themselves.
    /// </summary>
    internal class TemplateResolver
    {
        /// <summary>
        /// Equals the colour table size that the axial and radial methods use, although each of
        /// those methods declares its own local constant with the same value.
        /// </summary>
        internal const int lockInstance = 256;



        /// <summary>
        /// Builds the matrix that JoinBookmark applies to each pixel position before comparing the
        /// result with the Domain rectangle. Callers therefore use the product as a mapping from
        /// surface pixels into the shading's own coordinate space. Both inputs are inverted and
        /// then combined with Multiply, passing true.
        /// </summary>
        private static PdfMatrix GetShadingTransform(GraphicShading shading, PdfMatrix matrix)
        {
            PdfMatrix _shadingMatrix = new PdfMatrix();

            // The optional Matrix entry is used only when it is an array. Its first six elements
            // are read in order as the six matrix coefficients. Otherwise the default-constructed
            // PdfMatrix set up above is kept.
            PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (matrixArray != null)
            {
                _shadingMatrix = new PdfMatrix(
                    matrixArray.GetElementAsNumber(0),
                    matrixArray.GetElementAsNumber(1),
                    matrixArray.GetElementAsNumber(2),
                    matrixArray.GetElementAsNumber(3),
                    matrixArray.GetElementAsNumber(4),
                    matrixArray.GetElementAsNumber(5));
            }


            // Invert works in place, so it is called on a new PdfMatrix built from the argument
            // rather than on the argument itself.
            PdfMatrix _matrix = new PdfMatrix(matrix);
            _matrix.Invert();
            // The shading matrix is inverted through a second new PdfMatrix in the same way before
            // the two are multiplied.
            PdfMatrix _shadingMatrixInversion = new PdfMatrix(_shadingMatrix);
            _shadingMatrixInversion.Invert();
            _matrix.Multiply(_shadingMatrixInversion, true);

            return _matrix;
        }

        /// <summary>
        /// Tests whether the edge from (x1,y1) to (x2,y2) crosses pixel row scanLine. If it does,
        /// the method writes the crossing's x to intersectionX and returns true; on false,
        /// intersectionX is never written. FillTriangle calls it once for each of a triangle's
        /// three edges and expects exactly two hits on a row that crosses the triangle.
        /// </summary>
        private static bool IntersectScanLine(int scanLine, double x1, double y1, double x2, double y2, ref double intersectionX)
        {
            // A horizontal edge adds no crossing. This also keeps the division at the end from
            // having a zero divisor.
            if (y1 == y2)
            {
                return false;
            }

            // The row range is half-open: the lower y end counts and the upper y end does not. A
            // row through a vertex therefore hits once where one edge ends and the next begins,
            // and twice at the lowest vertex, where both edges start. At the highest vertex
            // neither edge counts it. Either way a row yields zero or two crossings.
            if (y1 < y2)
            {
                if (scanLine < y1 || scanLine >= y2)
                {
                    return false;
                }
            }
            else
            {
                if (scanLine < y2 || scanLine >= y1)
                {
                    return false;
                }
            }

            // Linear interpolation along the edge. For example, an edge from (0,0) to (10,20)
            // meets row 5 at x = 0 + 10 * 5 / 20 = 2.5.
            intersectionX = x1 + (x2 - x1) * (scanLine - y1) / (y2 - y1);
            return true;
        }




        /// <summary>
        /// Renders a function-based shading into a strip surface whose rows are int arrays. Each
        /// pixel position goes through GetShadingTransform's matrix. Positions that land inside the
        /// Domain rectangle are coloured by the shading's function, and all other pixels keep their
        /// existing value.
        /// </summary>
        internal static void JoinBookmark(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorFlags)
        {

            PdfMatrix _matrix = GetShadingTransform(shading, matrix);
            if (_matrix == null)
            {
                return;
            }


            // When Domain is absent or not an array, the unit square [0 1 0 1] is used.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            // A Domain with fewer than four numbers cannot describe a rectangle, so nothing is
            // drawn.
            if (domain.Length < 4)
            {
                return;
            }

            // Domain is ordered as xmin, xmax, ymin, ymax. That is why the second element is read
            // as x2 and the third as y1.
            var x1 = domain.GetElementAsNumber(0);
            var x2 = domain.GetElementAsNumber(1);
            var y1 = domain.GetElementAsNumber(2);
            var y2 = domain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;
            double[] _decodeValues = new double[2];
            double[] _colorComponents;

            // Scratch buffer reused for every pixel. ConvertToRgb writes red, green and blue into
            // the first three bytes, and the fourth byte is set to alpha once, before the loop.
            byte[] _pixelBuffer = new byte[4];

            _pixelBuffer[3] = (byte)alpha;

            // Each row of the strip is a separate int array, indexed first by row and then by
            // column.
            int[][] _bitmap = surface.Bitmap;



            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    // The integer pixel corner is transformed, not the pixel centre.
                    // TransformPoint overwrites x and y in place, which is why fresh copies are
                    // made on each pass.
                    double x = j;
                    double y = i;
                    _matrix.TransformPoint(ref x, ref y);

                    // The bounds are inclusive. With the default unit domain and an identity
                    // transform, only pixels (0,0), (1,0), (0,1) and (1,1) pass.
                    if (x < x1 || x > x2 || y < y1 || y > y2)
                    {
                        continue;
                    }

                    // The transformed point becomes the two-value input to the shading's colour
                    // function. The array is reused across pixels and overwritten each time.
                    _decodeValues[0] = x;
                    _decodeValues[1] = y;
                    _colorComponents = shading.CalculateColor(_decodeValues);
                    shading.ColorSpace.ConvertToRgb(_colorComponents, 0, _pixelBuffer, 0, colorFlags);
                    // Packs the pixel as alpha, red, green, blue from the high byte down. For
                    // example, alpha 255 with RGB (16,32,48) gives 0xFF102030.
                    _bitmap[i][j] = (alpha << 24) + (_pixelBuffer[0] << 16) + (_pixelBuffer[1] << 8) + (_pixelBuffer[2]);
                }
            }
        }

        /// <summary>
        /// Same as the int-row overload above. The only difference is the write: each pixel's four
        /// bytes go into a byte row at offset j * 4.
        /// </summary>
        internal static void JoinBookmark(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorFlags)
        {

            PdfMatrix _matrix = GetShadingTransform(shading, matrix);
            if (_matrix == null)
            {
                return;
            }


            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }

            var x1 = domain.GetElementAsNumber(0);
            var x2 = domain.GetElementAsNumber(1);
            var y1 = domain.GetElementAsNumber(2);
            var y2 = domain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;
            double[] _decodeValues = new double[2];
            double[] _colorComponents;

            byte[] _pixelBuffer = new byte[4];

            _pixelBuffer[3] = (byte)alpha;

            byte[][] _bitmap = surface.Bitmap;



            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    double x = j;
                    double y = i;
                    _matrix.TransformPoint(ref x, ref y);

                    if (x < x1 || x > x2 || y < y1 || y > y2)
                    {
                        continue;
                    }

                    _decodeValues[0] = x;
                    _decodeValues[1] = y;
                    _colorComponents = shading.CalculateColor(_decodeValues);
                    shading.ColorSpace.ConvertToRgb(_colorComponents, 0, _pixelBuffer, 0, colorFlags);
                    // The scratch buffer is already in red, green, blue, alpha order, so it is
                    // copied as-is into the row.
                    Buffer.BlockCopy(_pixelBuffer, 0, _bitmap[i], j * 4, 4);
                }
            }
        }

        /// <summary>
        /// Renders an axial shading into an int-row strip surface. A colour table is built once
        /// over the Domain. Each pixel is then projected onto the line between the two Coords
        /// points to pick a table entry. The Extend flags decide what happens beyond either end.
        /// </summary>
        internal static void CloseSolution(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorFlags)
        {
            // Coords must be an array of at least four numbers: the start point x1, y1 and the end
            // point x2, y2. Otherwise the method returns without drawing.
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords == null || coords.Length < 4)
            {
                return;
            }

            var x1 = coords.GetElementAsNumber(0);
            var y1 = coords.GetElementAsNumber(1);
            var x2 = coords.GetElementAsNumber(2);
            var y2 = coords.GetElementAsNumber(3);


            // The parameter range for the colour function defaults to 0..1. It is replaced only
            // when Domain is an array with at least two elements.
            double domainStart = 0.0;
            double domainEnd = 1.0;
            PdfCosArray _domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (_domain != null)
            {
                if (_domain.Length > 1)
                {
                    domainStart = _domain.GetElementAsNumber(0);
                    domainEnd = _domain.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            // dx and dy give the axis direction, and d2 is its squared length. For example, from
            // (0,0) to (100,0), d2 is 10000.
            double dx = x2 - x1;
            double dy = y2 - y1;
            double d2 = dx * dx + dy * dy;

            // Unlike the function-based path, only the surface matrix is inverted here. The Coords
            // are compared directly against the result.
            PdfMatrix _matrix = new PdfMatrix(matrix);
            _matrix.Invert();



            int[][] _bitmap = surface.Bitmap;

            // Number of table entries. It also fixes the scale of the index computed for each
            // pixel.
            const int _shadingResolution = 256;

            // These byte positions fill each four-byte table entry as blue, green, red, alpha.
            // Copied into an int on a little-endian machine, that reads as 0xAARRGGBB, the same
            // packing JoinBookmark builds by shifting.
            int offsetA = 3;
            int offsetR = 2;
            int offsetG = 1;
            int offsetB = 0;

            double[] _fakeArray = new double[1];
            double[] _colorsArray;

            // Colour table with four bytes per entry, computed once so the per-pixel loop does no
            // colour-function calls.
            byte[] _buffer = new byte[_shadingResolution * 4];
            byte[] _colorBuffer = new byte[3];
            for (int i = 0; i < _shadingResolution; i++)
            {
                // Entry i samples domainStart + (domainEnd - domainStart) * i / 256. With Domain
                // 0..1, entry 128 samples 0.5 and entry 255 samples 255/256.
                _fakeArray[0] = (domainEnd - domainStart) * i / (double)_shadingResolution + domainStart;
                _colorsArray = shading.CalculateColor(_fakeArray);
                shading.ColorSpace.ConvertToRgb(_colorsArray, 0, _colorBuffer, 0, colorFlags);
                _buffer[4 * i + offsetA] = (byte)alpha;
                _buffer[4 * i + offsetR] = _colorBuffer[0];
                _buffer[4 * i + offsetG] = _colorBuffer[1];
                _buffer[4 * i + offsetB] = _colorBuffer[2];
            }


            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    double x = j;
                    double y = i;
                    _matrix.TransformPoint(ref x, ref y);

                    // Projects the point onto the axis and scales by 255. With the axis from (0,0)
                    // to (100,0), a point at (50,10) gives 50*100/10000 = 0.5, and 0.5*255 = 127.5
                    // truncates to 127.
                    int index = (int)((((x - x1) * dx) + ((y - y1) * dy)) / d2 * (_shadingResolution - 1.0));
                    // Points before the start are clamped to the first entry only when Extend[0]
                    // is set. Otherwise they are skipped and the pixel keeps its old value.
                    // Extend[1] does the same for the far end.
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        index = 0;
                    }
                    else if (index >= _shadingResolution)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        index = _shadingResolution - 1;
                    }

                    // Copies one table entry's four bytes into the int row. Buffer.BlockCopy
                    // counts in bytes, so column j starts at byte j * 4.
                    Buffer.BlockCopy(_buffer, index * 4, _bitmap[i], j * 4, 4);
                }
            }
        }

        /// <summary>
        /// Same as the int-row axial overload, but it writes into byte rows with the table stored
        /// in red, green, blue, alpha order.
        /// </summary>
        internal static void CloseSolution(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorFlags)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords == null || coords.Length < 4)
            {
                return;
            }

            var x1 = coords.GetElementAsNumber(0);
            var y1 = coords.GetElementAsNumber(1);
            var x2 = coords.GetElementAsNumber(2);
            var y2 = coords.GetElementAsNumber(3);


            double domainStart = 0.0;
            double domainEnd = 1.0;
            PdfCosArray _domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (_domain != null)
            {
                if (_domain.Length > 1)
                {
                    domainStart = _domain.GetElementAsNumber(0);
                    domainEnd = _domain.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            double dx = x2 - x1;
            double dy = y2 - y1;
            double d2 = dx * dx + dy * dy;

            PdfMatrix _matrix = new PdfMatrix(matrix);
            _matrix.Invert();


            // Byte surfaces store each pixel as red, green, blue, alpha. The table entries are
            // laid out that way so they can be copied straight into the row.
            int offsetR = 0;
            int offsetG = 1;
            int offsetB = 2;
            int offsetA = 3;

            byte[][] _bitmap = surface.Bitmap;

            const int _shadingResolution = 256;

            double[] _fakeArray = new double[1];
            double[] _colorsArray;

            byte[] _buffer = new byte[_shadingResolution * 4];
            byte[] _colorBuffer = new byte[3];
            for (int i = 0; i < _shadingResolution; i++)
            {
                _fakeArray[0] = (domainEnd - domainStart) * i / (double)_shadingResolution + domainStart;
                _colorsArray = shading.CalculateColor(_fakeArray);
                shading.ColorSpace.ConvertToRgb(_colorsArray, 0, _colorBuffer, 0, colorFlags);
                _buffer[4 * i + offsetA] = (byte)alpha;
                _buffer[4 * i + offsetR] = _colorBuffer[0];
                _buffer[4 * i + offsetG] = _colorBuffer[1];
                _buffer[4 * i + offsetB] = _colorBuffer[2];
            }


            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    double x = j;
                    double y = i;
                    _matrix.TransformPoint(ref x, ref y);

                    // Same projection as in the int-row overload. An index above 255 can only come
                    // from a point past the end point, and it is handled by Extend[1].
                    int index = (int)((((x - x1) * dx) + ((y - y1) * dy)) / d2 * (_shadingResolution - 1.0));
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        index = 0;
                    }
                    else if (index >= _shadingResolution)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        index = _shadingResolution - 1;
                    }

                    Buffer.BlockCopy(_buffer, index * 4, _bitmap[i], j * 4, 4);
                }
            }
        }

        /// <summary>
        /// Renders a radial shading into an int-row strip surface. For each pixel it finds the
        /// parameter s of a circle, interpolated between the start and end circles, that passes
        /// through the point. It uses s to index the 256-entry colour table and uses the Extend
        /// flags for s outside 0..1.
        /// </summary>
        internal static void CloneCommand(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorFlags)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            // Coords must hold six numbers: the start circle x1, y1, r1 and the end circle x2, y2,
            // r2.
            if (coords == null || coords.Length < 6)
            {
                return;
            }

            var x1 = coords.GetElementAsNumber(0);
            var y1 = coords.GetElementAsNumber(1);
            var r1 = coords.GetElementAsNumber(2);
            var x2 = coords.GetElementAsNumber(3);
            var y2 = coords.GetElementAsNumber(4);
            var r2 = coords.GetElementAsNumber(5);


            double domainStart = 0.0;
            double domainEnd = 1.0;
            PdfCosArray _domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (_domain != null)
            {
                if (_domain.Length > 1)
                {
                    domainStart = _domain.GetElementAsNumber(0);
                    domainEnd = _domain.GetElementAsNumber(1);
                }
            }

            // Setting |p - c(s)|^2 = r(s)^2, with c(s) = c1 + s(c2 - c1) and r(s) = r1 + s(r2 -
            // r1), gives a quadratic a*s^2 + b*s + c = 0 in s. Its leading coefficient depends
            // only on the circles, so it is computed once. Concentric circles with r1 = 0 and r2 =
            // 100 give a = -10000.
            double a = (x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2) - (r1 - r2) * (r1 - r2);

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix _matrix = new PdfMatrix(matrix);
            _matrix.Invert();


            // Set when the end circle lies wholly inside a larger start circle, that is, when the
            // distance between centres is less than r1 - r2. Root selection below then prefers the
            // smaller root instead of the larger one.
            bool _extendStartCircle = false;
            if (r1 > r2)
            {
                if (Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2)) < r1 - r2)
                {
                    _extendStartCircle = true;
                }
            }

            int[][] _bitmap = surface.Bitmap;

            const int _shadingResolution = 256;


            int offsetA = 3;
            int offsetR = 2;
            int offsetG = 1;
            int offsetB = 0;

            double[] _fakeArray = new double[1];
            double[] _colorsArray;

            // Builds the same colour table as the axial path, with blue, green, red, alpha byte
            // order for int rows.
            byte[] _buffer = new byte[_shadingResolution * 4];
            byte[] colorBuffer = new byte[3];
            for (int i = 0; i < _shadingResolution; i++)
            {
                _fakeArray[0] = (domainEnd - domainStart) * i / (double)_shadingResolution + domainStart;
                _colorsArray = shading.CalculateColor(_fakeArray);
                shading.ColorSpace.ConvertToRgb(_colorsArray, 0, colorBuffer, 0, colorFlags);
                _buffer[4 * i + offsetA] = (byte)alpha;
                _buffer[4 * i + offsetR] = colorBuffer[0];
                _buffer[4 * i + offsetG] = colorBuffer[1];
                _buffer[4 * i + offsetB] = colorBuffer[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double _x = x;
                    double _y = y;
                    _matrix.TransformPoint(ref _x, ref _y);

                    // The per-pixel terms of the quadratic, taken relative to the start centre.
                    // For the concentric example above, the point (50,0) gives b = 0 and c = 2500.
                    double b = -2 * ((_x - x1) * (x2 - x1) + (_y - y1) * (y2 - y1) + r1 * (r2 - r1));
                    double c = (_x - x1) * (_x - x1) + (_y - y1) * (_y - y1) - r1 * r1;


                    double s;
                    int index;

                    // When a is zero the equation is linear and s is -c/b. This branch skips the
                    // discriminant and the negative-radius test.
                    if (a == 0)
                    {
                        s = -c / b;
                    }
                    else
                    {
                        // A negative discriminant means no circle in the family passes through the
                        // point, so the pixel is left untouched.
                        double d = b * b - 4 * a * c;
                        if (d < 0)
                        {
                            continue;
                        }

                        double sqrt_d = Math.Sqrt(d);
                        double s0, s1;
                        // The roots are ordered so that s0 <= s1 whatever the sign of a. For the
                        // example, d = 4*10000*2500 = 1e8, so s1 = 0.5 and s0 = -0.5.
                        if (a > 0)
                        {
                            s0 = (-b - sqrt_d) / (2 * a);
                            s1 = (-b + sqrt_d) / (2 * a);
                        }
                        else
                        {
                            s1 = (-b - sqrt_d) / (2 * a);
                            s0 = (-b + sqrt_d) / (2 * a);
                        }

                        // Normally the larger root wins, because a later circle is drawn over
                        // earlier ones. The smaller root is used only when s1 lies past 1 and
                        // Extend[1] is off. In the nested case the preference is reversed: the
                        // smaller root is kept if it is non-negative or Extend[0] is on.
                        if (_extendStartCircle)
                        {
                            if (s0 >= 0 || shading.Extend[0])
                            {
                                s = s0;
                            }
                            else
                            {
                                s = s1;
                            }
                        }
                        else
                        {
                            if (s1 <= 1 || shading.Extend[1])
                            {
                                s = s1;
                            }
                            else
                            {
                                s = s0;
                            }
                        }

                        // A parameter whose interpolated radius is negative does not describe a
                        // real circle, so the pixel is skipped. In the example, r = 0 + 0.5 * 100
                        // = 50 passes.
                        if (r1 + s * (r2 - r1) < 0)
                        {
                            continue;

                        }
                    }
                    // Scales s directly by 255 and ignores the Domain, which only shapes the
                    // table. s = 0.5 gives index 127.
                    index = (int)(s * 255.0);

                    // Unlike the axial path, the two range checks are not chained with else. An
                    // index that starts below 0 becomes 0, so the second check cannot fire after
                    // it.
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        index = 0;
                    }
                    if (index >= _shadingResolution)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        index = _shadingResolution - 1;
                    }

                    // Row y and column x are the surface's own pixel coordinates, so the entry
                    // goes to byte x * 4 of row y.
                    Buffer.BlockCopy(_buffer, index * 4, _bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Same as the int-row radial overload, but the table is in red, green, blue, alpha order
        /// and is copied into byte rows.
        /// </summary>
        internal static void CloneCommand(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorFlags)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords == null || coords.Length < 6)
            {
                return;
            }

            var x1 = coords.GetElementAsNumber(0);
            var y1 = coords.GetElementAsNumber(1);
            var r1 = coords.GetElementAsNumber(2);
            var x2 = coords.GetElementAsNumber(3);
            var y2 = coords.GetElementAsNumber(4);
            var r2 = coords.GetElementAsNumber(5);


            double domainStart = 0.0;
            double domainEnd = 1.0;
            PdfCosArray _domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (_domain != null)
            {
                if (_domain.Length > 1)
                {
                    domainStart = _domain.GetElementAsNumber(0);
                    domainEnd = _domain.GetElementAsNumber(1);
                }
            }

            double a = (x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2) - (r1 - r2) * (r1 - r2);

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix _matrix = new PdfMatrix(matrix);
            _matrix.Invert();


            bool _extendStartCircle = false;
            // The nested-circle test from the int-row overload, here written as a single
            // condition. It yields the same flag.
            if (r1 > r2 && Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2)) < r1 - r2)
            {
                _extendStartCircle = true;
            }


            // Byte surfaces store pixels as red, green, blue, alpha, so the table is built in that
            // order.
            int offsetR = 0;
            int offsetG = 1;
            int offsetB = 2;
            int offsetA = 3;

            byte[][] _bitmap = surface.Bitmap;

            const int _shadingResolution = 256;

            double[] _fakeArray = new double[1];
            double[] _colorsArray;

            byte[] _buffer = new byte[_shadingResolution * 4];
            byte[] colorBuffer = new byte[3];
            for (int i = 0; i < _shadingResolution; i++)
            {
                _fakeArray[0] = (domainEnd - domainStart) * i / (double)_shadingResolution + domainStart;
                _colorsArray = shading.CalculateColor(_fakeArray);
                shading.ColorSpace.ConvertToRgb(_colorsArray, 0, colorBuffer, 0, colorFlags);
                _buffer[4 * i + offsetA] = (byte)alpha;
                _buffer[4 * i + offsetR] = colorBuffer[0];
                _buffer[4 * i + offsetG] = colorBuffer[1];
                _buffer[4 * i + offsetB] = colorBuffer[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double _x = x;
                    double _y = y;
                    // TransformPoint overwrites _x and _y in place with the position in shading
                    // space, so the loop counters x and y stay usable for the write.
                    _matrix.TransformPoint(ref _x, ref _y);

                    double b = -2 * ((_x - x1) * (x2 - x1) + (_y - y1) * (y2 - y1) + r1 * (r2 - r1));
                    double c = (_x - x1) * (_x - x1) + (_y - y1) * (_y - y1) - r1 * r1;


                    double s;
                    int index;

                    if (a == 0)
                    {
                        s = -c / b;
                    }
                    else
                    {
                        double d = b * b - 4 * a * c;
                        if (d < 0)
                        {
                            continue;
                        }

                        double sqrt_d = Math.Sqrt(d);
                        double s0, s1;
                        if (a > 0)
                        {
                            s0 = (-b - sqrt_d) / (2 * a);
                            s1 = (-b + sqrt_d) / (2 * a);
                        }
                        else
                        {
                            s1 = (-b - sqrt_d) / (2 * a);
                            s0 = (-b + sqrt_d) / (2 * a);
                        }

                        if (_extendStartCircle)
                        {
                            if (s0 >= 0 || shading.Extend[0])
                            {
                                s = s0;
                            }
                            else
                            {
                                s = s1;
                            }
                        }
                        else
                        {
                            if (s1 <= 1 || shading.Extend[1])
                            {
                                s = s1;
                            }
                            else
                            {
                                s = s0;
                            }
                        }

                        if (r1 + s * (r2 - r1) < 0)
                        {
                            continue;

                        }
                    }
                    // With the concentric example, s = 1 gives 255, the last entry. Anything
                    // beyond gives 256 or more, which the Extend[1] check then handles.
                    index = (int)(s * 255.0);

                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        index = 0;
                    }
                    if (index >= _shadingResolution)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        index = _shadingResolution - 1;
                    }

                    Buffer.BlockCopy(_buffer, index * 4, _bitmap[y], x * 4, 4);

                }
            }
        }

        /// <summary>
        /// Renders a free-form triangle mesh into an int-row strip surface. A DialogSerializer
        /// reads vertices one at a time, and each vertex comes with a flag that says how it joins
        /// the previous triangle. Every completed triangle is painted at once by FillTriangle.
        /// </summary>
        internal static void JoinDomain(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorFlags)
        {
            DialogSerializer _meshReader = new DialogSerializer();
            // The reader is prepared from the shading. If that fails, nothing is drawn.
            if (!_meshReader.DisposeContext(shading))
            {
                return;
            }

            // Holds the current triangle. The three starting objects give a vertex that arrives
            // with a non-zero flag, before any flag-0 vertex, something to join.
            TreeNodeConverter[] _triangleVertices = { new TreeNodeConverter(), new TreeNodeConverter(), new TreeNodeConverter() };

            // Reading continues until the reader reports RemoveDockingPane as true.
            while (!_meshReader.RemoveDockingPane)
            {
                TreeNodeConverter triangleVertex = new TreeNodeConverter();
                // The matrix and colorFlags go to the reader, not to FillTriangle. FillTriangle
                // uses each vertex's coordinates and colour values exactly as they arrive.
                int _flag = _meshReader.DeleteMenuItem(triangleVertex, matrix, colorFlags);
                // Flag 0 starts a new triangle: this vertex becomes the first corner, and the next
                // two vertices are read straight into the other two slots.
                if (_flag == 0)
                {
                    _triangleVertices[0] = triangleVertex;
                    for (int i = 1; i < 3; i++)
                    {
                        int ret = _meshReader.DeleteMenuItem(_triangleVertices[i], matrix, colorFlags);
                    }
                }
                else if (_flag == 1)
                {
                    // Flag 1 keeps the edge between the second and third corners and adds the new
                    // vertex as the third corner. It shifts (A,B,C) to (B,C,new).
                    _triangleVertices[0] = _triangleVertices[1];
                    _triangleVertices[1] = _triangleVertices[2];
                    _triangleVertices[2] = triangleVertex;
                }
                else
                {
                    // Any other flag keeps the first corner and the third, and turns (A,B,C) into
                    // (A,C,new).
                    _triangleVertices[1] = _triangleVertices[2];
                    _triangleVertices[2] = triangleVertex;
                }

                // The triangle is painted on every pass, including the one that follows a flag-0
                // read.
                FillTriangle(surface, alpha, _triangleVertices);
            }
        }

        /// <summary>
        /// Same triangle-mesh walk as the int-row overload, but it paints through the byte-row
        /// FillTriangle.
        /// </summary>
        internal static void JoinDomain(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorFlags)
        {
            DialogSerializer _meshReader = new DialogSerializer();
            if (!_meshReader.DisposeContext(shading))
            {
                return;
            }

            TreeNodeConverter[] _triangleVertices = { new TreeNodeConverter(), new TreeNodeConverter(), new TreeNodeConverter() };

            while (!_meshReader.RemoveDockingPane)
            {
                TreeNodeConverter triangleVertex = new TreeNodeConverter();
                int _flag = _meshReader.DeleteMenuItem(triangleVertex, matrix, colorFlags);
                if (_flag == 0)
                {
                    _triangleVertices[0] = triangleVertex;
                    for (int i = 1; i < 3; i++)
                    {
                        int ret = _meshReader.DeleteMenuItem(_triangleVertices[i], matrix, colorFlags);
                    }
                }
                else if (_flag == 1)
                {
                    _triangleVertices[0] = _triangleVertices[1];
                    _triangleVertices[1] = _triangleVertices[2];
                    _triangleVertices[2] = triangleVertex;
                }
                else
                {
                    _triangleVertices[1] = _triangleVertices[2];
                    _triangleVertices[2] = triangleVertex;
                }

                FillTriangle(surface, alpha, _triangleVertices);
            }
        }

        /// <summary>
        /// Renders a lattice mesh into an int-row strip surface. Vertices arrive one row at a time,
        /// and each pair of neighbouring rows is split into two triangles per column gap.
        /// </summary>
        internal static void PrintDeployment(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorFlags)
        {
            // VerticesPerRow defaults to 0 when absent. A row needs at least two vertices to make
            // any triangle, and the upper bound keeps the doubled array size below int overflow.
            var _verticesInRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (_verticesInRow < 2 || _verticesInRow > int.MaxValue / 2)
            {
                return;
            }

            DialogSerializer _meshReader = new DialogSerializer();
            if (!_meshReader.DisposeContext(shading))
            {
                return;
            }


            // Two rows' worth of slots. The current row and the incoming row use the two halves in
            // turn, so memory stays at 2 * VerticesPerRow whatever the row count.
            TreeNodeConverter[] _vertices = new TreeNodeConverter[_verticesInRow * 2];

            for (int i = 0; i < _vertices.Length; i++)
            {
                _vertices[i] = new TreeNodeConverter();
            }

            // The first row goes into the lower half. If it cannot be read, nothing is drawn.
            if (!_meshReader.RegisterClient(_vertices, 0, _verticesInRow, matrix, colorFlags))
            {
                return;
            }


            int currentRowOffset = 0;

            while (true)
            {
                // otherRowOffset is the start of the row read last time, and nextRowOffset is the
                // half that the new row will overwrite. With 3 vertices per row, the first pass
                // gives 0 and 3, and the second gives 3 and 0.
                int otherRowOffset = currentRowOffset * _verticesInRow;
                int nextRowOffset = (1 - currentRowOffset) * _verticesInRow;
                // The loop ends when RegisterClient cannot supply another full row. That is also
                // how a lattice with only one row ends up drawing nothing.
                if (!_meshReader.RegisterClient(_vertices, nextRowOffset, _verticesInRow, matrix, colorFlags))
                {
                    break;
                }

                TreeNodeConverter[] _triangleVertices = new TreeNodeConverter[3];
                // Each gap between columns i-1 and i gives a quad, split along the diagonal from
                // the previous row's column i to the new row's column i-1. With 3 per row and rows
                // at 0..2 and 3..5, the triangles are (1,3,0), (1,3,4), (2,4,1) and (2,4,5).
                for (int i = 1; i < _verticesInRow; i++)
                {
                    _triangleVertices[0] = _vertices[otherRowOffset + i];
                    _triangleVertices[1] = _vertices[nextRowOffset + i - 1];
                    _triangleVertices[2] = _vertices[otherRowOffset + i - 1];
                    FillTriangle(surface, alpha, _triangleVertices);
                    _triangleVertices[2] = _vertices[nextRowOffset + i];
                    FillTriangle(surface, alpha, _triangleVertices);
                }

                // Swaps the roles of the halves, so the next row overwrites the one that is no
                // longer needed.
                currentRowOffset = 1 - currentRowOffset;
            }
        }

        /// <summary>
        /// Same lattice walk as the int-row overload, but it draws through the byte-row
        /// FillTriangle.
        /// </summary>
        internal static void PrintDeployment(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorFlags)
        {
            var _verticesInRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (_verticesInRow < 2 || _verticesInRow > int.MaxValue / 2)
            {
                return;
            }

            DialogSerializer _meshReader = new DialogSerializer();
            if (!_meshReader.DisposeContext(shading))
            {
                return;
            }


            TreeNodeConverter[] _vertices = new TreeNodeConverter[_verticesInRow * 2];

            for (int i = 0; i < _vertices.Length; i++)
            {
                _vertices[i] = new TreeNodeConverter();
            }

            if (!_meshReader.RegisterClient(_vertices, 0, _verticesInRow, matrix, colorFlags))
            {
                return;
            }


            int currentRowOffset = 0;

            while (true)
            {
                int otherRowOffset = currentRowOffset * _verticesInRow;
                int nextRowOffset = (1 - currentRowOffset) * _verticesInRow;
                if (!_meshReader.RegisterClient(_vertices, nextRowOffset, _verticesInRow, matrix, colorFlags))
                {
                    break;
                }

                TreeNodeConverter[] _triangleVertices = new TreeNodeConverter[3];
                for (int i = 1; i < _verticesInRow; i++)
                {
                    _triangleVertices[0] = _vertices[otherRowOffset + i];
                    _triangleVertices[1] = _vertices[nextRowOffset + i - 1];
                    _triangleVertices[2] = _vertices[otherRowOffset + i - 1];
                    FillTriangle(surface, alpha, _triangleVertices);
                    _triangleVertices[2] = _vertices[nextRowOffset + i];
                    FillTriangle(surface, alpha, _triangleVertices);
                }

                currentRowOffset = 1 - currentRowOffset;
            }
        }

        /// <summary>
        /// Scan-converts one triangle into an int-row strip surface. It reads each vertex's
        /// lockInstance as x and firstCancel as y. For every pixel row it finds the two edge
        /// crossings and interpolates parentColor, versionList and childSession between them into
        /// the bytes named red, green and blue.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, TreeNodeConverter[] vertices)
        {
            // Finds the vertical extent of the triangle from the three y values.
            double _minY = vertices[0].firstCancel;
            double _maxY = vertices[0].firstCancel;
            for (int j = 1; j < 3; j++)
            {
                if (_minY > vertices[j].firstCancel)
                {
                    _minY = vertices[j].firstCancel;
                }
                if (_maxY < vertices[j].firstCancel)
                {
                    _maxY = vertices[j].firstCancel;
                }
            }

            // empty y range indicates that triangle is too thin to draw
            if (_minY == _maxY)
            {
                return;
            }

            // Rounds the extent outward to whole rows. A triangle spanning y 2.3 to 7.6 is scanned
            // on rows 2 through 8, and then clipped to the surface.
            int _iminY = (int)Math.Floor(_minY);
            int _imaxY = (int)Math.Ceiling(_maxY);

            // Rows above the surface are skipped by starting at 0.
            if (_iminY < 0)
            {
                _iminY = 0;
            }

            int width = surface.Width;
            int height = surface.Height;


            byte[] _pixelBuffer = new byte[4];
            double[] _intersections = new double[3];
            double[] _intersectionValues = new double[3];
            double[] _intersectionFakeValues = new double[3];
            double[] _intersectionColors = new double[3];
            int[][] _bitmap = surface.Bitmap;

            const int offsetB = 2;
            const int offsetG = 1;
            const int offsetR = 0;
            const int offsetA = 3;

            _pixelBuffer[offsetA] = (byte)alpha;
            // The last row is clipped to height - 1, so the loop never indexes past the bitmap's
            // rows.
            if (_imaxY >= height)
            {
                _imaxY = height - 1;
            }
            for (int y = _iminY; y <= _imaxY; y++)
            {
                // Counts the edges that cross this row. By the half-open rule in
                // IntersectScanLine, that is zero or two.
                int pos = 0;
                for (int i = 0; i < 3; i++)
                {
                    TreeNodeConverter firstVertex = vertices[i];
                    TreeNodeConverter secondVertex = vertices[(i + 1) % 3];

                    // Edge i runs from vertex i to vertex i+1, wrapping from the third vertex back
                    // to the first, so all three edges are tested.
                    if (IntersectScanLine(y, firstVertex.lockInstance, firstVertex.firstCancel, secondVertex.lockInstance, secondVertex.firstCancel, ref _intersections[pos]))
                    {
                        // Each value is interpolated along the edge by the same fraction that
                        // placed the crossing. Halfway up an edge whose ends carry 0.2 and 0.6,
                        // the result is 0.4.
                        _intersectionValues[pos] = firstVertex.childSession + (secondVertex.childSession - firstVertex.childSession) * (y - firstVertex.firstCancel) / (secondVertex.firstCancel - firstVertex.firstCancel);
                        _intersectionFakeValues[pos] = firstVertex.versionList + (secondVertex.versionList - firstVertex.versionList) * (y - firstVertex.firstCancel) / (secondVertex.firstCancel - firstVertex.firstCancel);
                        _intersectionColors[pos] = firstVertex.parentColor + (secondVertex.parentColor - firstVertex.parentColor) * (y - firstVertex.firstCancel) / (secondVertex.firstCancel - firstVertex.firstCancel);

                        pos++;
                    }
                }

                // Rows with no crossings are left alone.
                if (pos == 2)
                {
                    int _imin, _imax;
                    int _k1, _k2;
                    // Sorts the two crossings so _k1 is the left one. The span is widened to whole
                    // pixels: crossings at 3.4 and 9.2 give columns 3 up to 10.
                    if (_intersections[0] < _intersections[1])
                    {
                        _imin = (int)Math.Floor(_intersections[0]);
                        _imax = (int)Math.Ceiling(_intersections[1]);
                        _k1 = 0;
                        _k2 = 1;
                    }
                    else
                    {
                        _imin = (int)Math.Floor(_intersections[1]);
                        _imax = (int)Math.Ceiling(_intersections[0]);
                        _k1 = 1;
                        _k2 = 0;
                    }

                    // Only the written range is clipped to 0..width. The unclipped _imin and _imax
                    // are kept so that the step sizes still reflect the full span.
                    int locallImin = _imin, locallImax = _imax;
                    if (locallImin < 0)
                    {
                        locallImin = 0;
                    }
                    if (locallImax > width)
                    {
                        locallImax = width;
                    }


                    // Per-pixel increments across the unclipped span. For example, going from 0.0
                    // to 1.0 over 10 columns steps 0.1.
                    double _rStep = (_intersectionColors[_k2] - _intersectionColors[_k1]) / (_imax - _imin);
                    double _gStep = (_intersectionFakeValues[_k2] - _intersectionFakeValues[_k1]) / (_imax - _imin);
                    double _bStep = (_intersectionValues[_k2] - _intersectionValues[_k1]) / (_imax - _imin);

                    // When the span starts left of the surface, the start values are advanced by
                    // the clipped columns. A left edge at -4 with 0.1 steps begins column 0 at 0.4
                    // above the left value.
                    double _r = _intersectionColors[_k1] + (locallImin - _imin) * _rStep;
                    double _g = _intersectionFakeValues[_k1] + (locallImin - _imin) * _gStep;
                    double _b = _intersectionValues[_k1] + (locallImin - _imin) * _bStep;

                    // Columns run up to, but not including, the clipped right end.
                    for (int x = locallImin; x < locallImax; x++)
                    {
                        _r += _rStep;
                        _g += _gStep;
                        _b += _bStep;

                        // Maps a component in 0..1 to a byte, rounding to nearest: 0.5 * 255 + 0.5
                        // = 128.
                        _pixelBuffer[offsetR] = (byte)(_r * 255.0 + 0.5);
                        _pixelBuffer[offsetG] = (byte)(_g * 255.0 + 0.5);
                        _pixelBuffer[offsetB] = (byte)(_b * 255.0 + 0.5);

                        // Copies the four bytes into the int row at byte offset x * 4. Alpha sits
                        // in the slot set once before the row loop.
                        Buffer.BlockCopy(_pixelBuffer, 0, _bitmap[y], x * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// The same scan conversion as the int-row FillTriangle, writing into byte rows with the
        /// byte positions given by its own offset constants.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, TreeNodeConverter[] vertices)
        {
            double _minY = vertices[0].firstCancel;
            double _maxY = vertices[0].firstCancel;
            for (int j = 1; j < 3; j++)
            {
                if (_minY > vertices[j].firstCancel)
                {
                    _minY = vertices[j].firstCancel;
                }
                if (_maxY < vertices[j].firstCancel)
                {
                    _maxY = vertices[j].firstCancel;
                }
            }

            // empty y range indicates that triangle is too thin to draw
            if (_minY == _maxY)
            {
                return;
            }

            int _iminY = (int)Math.Floor(_minY);
            int _imaxY = (int)Math.Ceiling(_maxY);

            if (_iminY < 0)
            {
                _iminY = 0;
            }

            int width = surface.Width;
            int height = surface.Height;


            byte[] _pixelBuffer = new byte[4];
            double[] _intersections = new double[3];
            double[] _intersectionValues = new double[3];
            double[] _intersectionFakeValues = new double[3];
            double[] _intersectionColors = new double[3];
            byte[][] _bitmap = surface.Bitmap;

            const int offsetB = 0;
            const int offsetG = 1;
            const int offsetR = 2;
            const int offsetA = 3;

            // Alpha is written once. The per-pixel loop only changes the three colour slots.
            _pixelBuffer[offsetA] = (byte)alpha;
            if (_imaxY >= height)
            {
                _imaxY = height - 1;
            }
            for (int y = _iminY; y <= _imaxY; y++)
            {
                int pos = 0;
                for (int i = 0; i < 3; i++)
                {
                    TreeNodeConverter firstVertex = vertices[i];
                    TreeNodeConverter secondVertex = vertices[(i + 1) % 3];

                    if (IntersectScanLine(y, firstVertex.lockInstance, firstVertex.firstCancel, secondVertex.lockInstance, secondVertex.firstCancel, ref _intersections[pos]))
                    {
                        _intersectionValues[pos] = firstVertex.childSession + (secondVertex.childSession - firstVertex.childSession) * (y - firstVertex.firstCancel) / (secondVertex.firstCancel - firstVertex.firstCancel);
                        _intersectionFakeValues[pos] = firstVertex.versionList + (secondVertex.versionList - firstVertex.versionList) * (y - firstVertex.firstCancel) / (secondVertex.firstCancel - firstVertex.firstCancel);
                        _intersectionColors[pos] = firstVertex.parentColor + (secondVertex.parentColor - firstVertex.parentColor) * (y - firstVertex.firstCancel) / (secondVertex.firstCancel - firstVertex.firstCancel);

                        pos++;
                    }
                }

                if (pos == 2)
                {
                    int _imin, _imax;
                    int _k1, _k2;
                    if (_intersections[0] < _intersections[1])
                    {
                        _imin = (int)Math.Floor(_intersections[0]);
                        _imax = (int)Math.Ceiling(_intersections[1]);
                        _k1 = 0;
                        _k2 = 1;
                    }
                    else
                    {
                        _imin = (int)Math.Floor(_intersections[1]);
                        _imax = (int)Math.Ceiling(_intersections[0]);
                        _k1 = 1;
                        _k2 = 0;
                    }

                    int locallImin = _imin, locallImax = _imax;
                    if (locallImin < 0)
                    {
                        locallImin = 0;
                    }
                    if (locallImax > width)
                    {
                        locallImax = width;
                    }


                    double _rStep = (_intersectionColors[_k2] - _intersectionColors[_k1]) / (_imax - _imin);
                    double _gStep = (_intersectionFakeValues[_k2] - _intersectionFakeValues[_k1]) / (_imax - _imin);
                    double _bStep = (_intersectionValues[_k2] - _intersectionValues[_k1]) / (_imax - _imin);

                    double _r = _intersectionColors[_k1] + (locallImin - _imin) * _rStep;
                    double _g = _intersectionFakeValues[_k1] + (locallImin - _imin) * _gStep;
                    double _b = _intersectionValues[_k1] + (locallImin - _imin) * _bStep;

                    for (int x = locallImin; x < locallImax; x++)
                    {
                        _r += _rStep;
                        _g += _gStep;
                        _b += _bStep;

                        _pixelBuffer[offsetR] = (byte)(_r * 255.0 + 0.5);
                        _pixelBuffer[offsetG] = (byte)(_g * 255.0 + 0.5);
                        _pixelBuffer[offsetB] = (byte)(_b * 255.0 + 0.5);
                        Buffer.BlockCopy(_pixelBuffer, 0, _bitmap[y], x * 4, 4);
                    }
                }
            }
        }



        /// <summary>
        /// Function-based shading for a plain PdfRenderingSurface. It works like the strip
        /// overloads but writes into one flat row-major bitmap, chosen by testing whether the
        /// surface is an int or a byte surface. For any other surface type nothing is written.
        /// </summary>
        internal static void JoinBookmark(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorFlags)
        {

            PdfMatrix _matrix = GetShadingTransform(shading, matrix);
            if (_matrix == null)
            {
                return;
            }

            // The same Domain handling as the strip overloads: the unit square by default, and no
            // drawing with fewer than four numbers.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }

            var x1 = domain.GetElementAsNumber(0);
            var x2 = domain.GetElementAsNumber(1);
            var y1 = domain.GetElementAsNumber(2);
            var y2 = domain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;
            double[] _decodeValues = new double[2];
            double[] _colorComponents;

            byte[] _pixelBuffer = new byte[4];

            _pixelBuffer[3] = (byte)alpha;

            if (surface is PdfIntRenderingSurface)
            {
                // A flat int bitmap holds one int per pixel, row after row.
                int[] _bitmap = (surface as PdfIntRenderingSurface).Bitmap;

                for (int i = 0; i < height; i++)
                {
                    for (int j = 0; j < width; j++)
                    {
                        double x = j;
                        double y = i;
                        _matrix.TransformPoint(ref x, ref y);

                        if (x < x1 || x > x2 || y < y1 || y > y2)
                        {
                            continue;
                        }

                        _decodeValues[0] = x;
                        _decodeValues[1] = y;
                        _colorComponents = shading.CalculateColor(_decodeValues);
                        shading.ColorSpace.ConvertToRgb(_colorComponents, 0, _pixelBuffer, 0, colorFlags);
                        // Row i starts at i * width. Pixel (j,i) on a 100-wide surface is element
                        // i*100 + j, packed as alpha, red, green, blue from the high byte.
                        _bitmap[i * width + j] = (alpha << 24) + (_pixelBuffer[0] << 16) + (_pixelBuffer[1] << 8) + (_pixelBuffer[2]);
                    }
                }
            }
            else if (surface is PdfByteRenderingSurface)
            {
                // A flat byte bitmap holds four bytes per pixel, row after row.
                byte[] _bitmap = (surface as PdfByteRenderingSurface).Bitmap;

                for (int i = 0; i < height; i++)
                {
                    for (int j = 0; j < width; j++)
                    {
                        double x = j;
                        double y = i;
                        _matrix.TransformPoint(ref x, ref y);

                        if (x < x1 || x > x2 || y < y1 || y > y2)
                        {
                            continue;
                        }

                        _decodeValues[0] = x;
                        _decodeValues[1] = y;
                        _colorComponents = shading.CalculateColor(_decodeValues);
                        shading.ColorSpace.ConvertToRgb(_colorComponents, 0, _pixelBuffer, 0, colorFlags);

                        // The byte offset is the pixel index times four, so pixel (j,i) on a
                        // 100-wide surface starts at byte (i*100 + j)*4.
                        Buffer.BlockCopy(_pixelBuffer, 0, _bitmap, (i * width + j) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Axial shading for a plain PdfRenderingSurface. It uses the same projection and colour
        /// table as the strip overloads, with the table byte order chosen from the surface type and
        /// the writes going into a flat bitmap.
        /// </summary>
        internal static void CloseSolution(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorFlags)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords == null || coords.Length < 4)
            {
                return;
            }

            var x1 = coords.GetElementAsNumber(0);
            var y1 = coords.GetElementAsNumber(1);
            var x2 = coords.GetElementAsNumber(2);
            var y2 = coords.GetElementAsNumber(3);


            double domainStart = 0.0;
            double domainEnd = 1.0;
            PdfCosArray _domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (_domain != null)
            {
                if (_domain.Length > 1)
                {
                    domainStart = _domain.GetElementAsNumber(0);
                    domainEnd = _domain.GetElementAsNumber(1);
                }
            }


            int width = surface.Width;
            int height = surface.Height;

            double dx = x2 - x1;
            double dy = y2 - y1;
            double d2 = dx * dx + dy * dy;

            PdfMatrix _matrix = new PdfMatrix(matrix);
            _matrix.Invert();


            // Typed as System.Array so the same Buffer.BlockCopy call serves both the int and the
            // byte bitmap. It stays null for other surface types.
            System.Array _bitmap = null;
            int offsetR = 0;
            int offsetG = 0;
            int offsetB = 0;
            int offsetA = 0;

            if (surface is PdfIntRenderingSurface)
            {
                // Int surfaces take the table in blue, green, red, alpha byte order, as in the
                // int-row strip overload.
                _bitmap = (surface as PdfIntRenderingSurface).Bitmap;

                offsetA = 3;
                offsetR = 2;
                offsetG = 1;
                offsetB = 0;
            }
            else if (surface is PdfByteRenderingSurface)
            {
                // Byte surfaces take the table in red, green, blue, alpha order.
                offsetR = 0;
                offsetG = 1;
                offsetB = 2;
                offsetA = 3;

                _bitmap = (surface as PdfByteRenderingSurface).Bitmap;
            }


            // Only a recognised surface gets the table built and the pixels walked. For any other
            // surface the method ends without drawing.
            if (_bitmap != null)
            {
                const int _shadingResolution = 256;
                double[] _fakeArray = new double[1];
                double[] _colorsArray;

                byte[] _buffer = new byte[_shadingResolution * 4];
                byte[] _colorBuffer = new byte[3];
                for (int i = 0; i < _shadingResolution; i++)
                {
                    _fakeArray[0] = (domainEnd - domainStart) * i / (double)_shadingResolution + domainStart;
                    _colorsArray = shading.CalculateColor(_fakeArray);
                    shading.ColorSpace.ConvertToRgb(_colorsArray, 0, _colorBuffer, 0, colorFlags);
                    _buffer[4 * i + offsetA] = (byte)alpha;
                    _buffer[4 * i + offsetR] = _colorBuffer[0];
                    _buffer[4 * i + offsetG] = _colorBuffer[1];
                    _buffer[4 * i + offsetB] = _colorBuffer[2];
                }


                for (int i = 0; i < height; i++)
                {
                    for (int j = 0; j < width; j++)
                    {
                        double x = j;
                        double y = i;
                        _matrix.TransformPoint(ref x, ref y);

                        int index = (int)((((x - x1) * dx) + ((y - y1) * dy)) / d2 * (_shadingResolution - 1.0));
                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }

                            index = 0;
                        }
                        else if (index >= _shadingResolution)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }

                            index = _shadingResolution - 1;
                        }

                        // Because BlockCopy counts bytes for both array kinds, the flat pixel
                        // index times four addresses pixel (j,i) in either bitmap.
                        Buffer.BlockCopy(_buffer, index * 4, _bitmap, (i * width + j) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Radial shading for a plain PdfRenderingSurface. It solves the same per-pixel quadratic
        /// as the strip overloads and picks table byte order and bitmap from the surface type.
        /// Nothing is drawn for a surface that is neither an int nor a byte surface.
        /// </summary>
        internal static void CloneCommand(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorFlags)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords == null || coords.Length < 6)
            {
                return;
            }

            var x1 = coords.GetElementAsNumber(0);
            var y1 = coords.GetElementAsNumber(1);
            var r1 = coords.GetElementAsNumber(2);
            var x2 = coords.GetElementAsNumber(3);
            var y2 = coords.GetElementAsNumber(4);
            var r2 = coords.GetElementAsNumber(5);


            double domainStart = 0.0;
            double domainEnd = 1.0;
            PdfCosArray _domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (_domain != null)
            {
                if (_domain.Length > 1)
                {
                    domainStart = _domain.GetElementAsNumber(0);
                    domainEnd = _domain.GetElementAsNumber(1);
                }
            }

            // The leading coefficient of the circle equation. It is zero when the radii change
            // exactly as fast as the centres move apart, and that case falls into the linear
            // branch below.
            double a = (x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2) - (r1 - r2) * (r1 - r2);

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix _matrix = new PdfMatrix(matrix);
            _matrix.Invert();


            bool _extendStartCircle = false;
            if (r1 > r2)
            {
                if (Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2)) < r1 - r2)
                {
                    _extendStartCircle = true;
                }
            }


            // The bitmap and byte order are chosen as in the axial overload for this surface type.
            System.Array _bitmap = null;
            int offsetR = 0;
            int offsetG = 0;
            int offsetB = 0;
            int offsetA = 0;

            if (surface is PdfIntRenderingSurface)
            {
                _bitmap = (surface as PdfIntRenderingSurface).Bitmap;

                offsetA = 3;
                offsetR = 2;
                offsetG = 1;
                offsetB = 0;
            }
            else if (surface is PdfByteRenderingSurface)
            {
                offsetR = 0;
                offsetG = 1;
                offsetB = 2;
                offsetA = 3;

                _bitmap = (surface as PdfByteRenderingSurface).Bitmap;
            }

            // Without a recognised bitmap, the table and the pixel walk are skipped.
            if (_bitmap != null)
            {

                const int _shadingResolution = 256;

                double[] _fakeArray = new double[1];
                double[] _colorsArray;

                byte[] _buffer = new byte[_shadingResolution * 4];
                byte[] colorBuffer = new byte[3];
                for (int i = 0; i < _shadingResolution; i++)
                {
                    _fakeArray[0] = (domainEnd - domainStart) * i / (double)_shadingResolution + domainStart;
                    _colorsArray = shading.CalculateColor(_fakeArray);
                    shading.ColorSpace.ConvertToRgb(_colorsArray, 0, colorBuffer, 0, colorFlags);
                    _buffer[4 * i + offsetA] = (byte)alpha;
                    _buffer[4 * i + offsetR] = colorBuffer[0];
                    _buffer[4 * i + offsetG] = colorBuffer[1];
                    _buffer[4 * i + offsetB] = colorBuffer[2];
                }

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double _x = x;
                        double _y = y;
                        _matrix.TransformPoint(ref _x, ref _y);

                        // The per-pixel b and c of the circle quadratic, relative to the start
                        // centre, matching the strip overloads.
                        double b = -2 * ((_x - x1) * (x2 - x1) + (_y - y1) * (y2 - y1) + r1 * (r2 - r1));
                        double c = (_x - x1) * (_x - x1) + (_y - y1) * (_y - y1) - r1 * r1;


                        double s;
                        int index;

                        if (a == 0)
                        {
                            s = -c / b;
                        }
                        else
                        {
                            double d = b * b - 4 * a * c;
                            if (d < 0)
                            {
                                continue;
                            }

                            double sqrt_d = Math.Sqrt(d);
                            double s0, s1;
                            if (a > 0)
                            {
                                s0 = (-b - sqrt_d) / (2 * a);
                                s1 = (-b + sqrt_d) / (2 * a);
                            }
                            else
                            {
                                s1 = (-b - sqrt_d) / (2 * a);
                                s0 = (-b + sqrt_d) / (2 * a);
                            }

                            // Uses the same root choice as the strip overloads: the later circle
                            // by default, and the earlier one for a nested start circle or past
                            // the end without Extend[1].
                            if (_extendStartCircle)
                            {
                                if (s0 >= 0 || shading.Extend[0])
                                {
                                    s = s0;
                                }
                                else
                                {
                                    s = s1;
                                }
                            }
                            else
                            {
                                if (s1 <= 1 || shading.Extend[1])
                                {
                                    s = s1;
                                }
                                else
                                {
                                    s = s0;
                                }
                            }

                            if (r1 + s * (r2 - r1) < 0)
                            {
                                continue;

                            }
                        }
                        // The parameter s goes straight to a table index by scaling with 255, and
                        // the range checks that follow clamp it or skip the pixel according to
                        // Extend.
                        index = (int)(s * 255.0);
                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            index = 0;
                        }
                        if (index >= _shadingResolution)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            index = _shadingResolution - 1;
                        }

                        // Writes to the flat bitmap at byte (y * width + x) * 4.
                        Buffer.BlockCopy(_buffer, index * 4, _bitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Triangle-mesh shading for a plain PdfRenderingSurface. The vertex reading and the flag
        /// handling match the strip overloads. Only the FillTriangle overload it calls differs.
        /// </summary>
        internal static void JoinDomain(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorFlags)
        {
            DialogSerializer _meshReader = new DialogSerializer();
            if (!_meshReader.DisposeContext(shading))
            {
                return;
            }

            TreeNodeConverter[] _triangleVertices = { new TreeNodeConverter(), new TreeNodeConverter(), new TreeNodeConverter() };

            while (!_meshReader.RemoveDockingPane)
            {
                TreeNodeConverter triangleVertex = new TreeNodeConverter();
                // As in the strip overloads, the flag decides whether this vertex starts a new
                // triangle or extends the previous one through a shared edge.
                int _flag = _meshReader.DeleteMenuItem(triangleVertex, matrix, colorFlags);
                if (_flag == 0)
                {
                    _triangleVertices[0] = triangleVertex;
                    for (int i = 1; i < 3; i++)
                    {
                        int ret = _meshReader.DeleteMenuItem(_triangleVertices[i], matrix, colorFlags);
                    }
                }
                else if (_flag == 1)
                {
                    _triangleVertices[0] = _triangleVertices[1];
                    _triangleVertices[1] = _triangleVertices[2];
                    _triangleVertices[2] = triangleVertex;
                }
                else
                {
                    _triangleVertices[1] = _triangleVertices[2];
                    _triangleVertices[2] = triangleVertex;
                }

                // Goes to the overload that chooses the bitmap and byte order from the surface
                // type.
                FillTriangle(surface, alpha, _triangleVertices);
            }
        }

        /// <summary>
        /// Lattice-mesh shading for a plain PdfRenderingSurface. It keeps the same two-row buffer
        /// and two triangles per column gap as the strip overloads.
        /// </summary>
        internal static void PrintDeployment(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorFlags)
        {
            // The same row-size limits as the strip overloads: at least two vertices per row, and
            // few enough that doubling the count cannot overflow.
            var _verticesInRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (_verticesInRow < 2 || _verticesInRow > int.MaxValue / 2)
            {
                return;
            }

            DialogSerializer _meshReader = new DialogSerializer();
            if (!_meshReader.DisposeContext(shading))
            {
                return;
            }


            TreeNodeConverter[] _vertices = new TreeNodeConverter[_verticesInRow * 2];

            for (int i = 0; i < _vertices.Length; i++)
            {
                _vertices[i] = new TreeNodeConverter();
            }

            if (!_meshReader.RegisterClient(_vertices, 0, _verticesInRow, matrix, colorFlags))
            {
                return;
            }


            int currentRowOffset = 0;

            while (true)
            {
                int otherRowOffset = currentRowOffset * _verticesInRow;
                int nextRowOffset = (1 - currentRowOffset) * _verticesInRow;
                // Each new row replaces the half not used by the previous row. The walk ends when
                // no full row can be read.
                if (!_meshReader.RegisterClient(_vertices, nextRowOffset, _verticesInRow, matrix, colorFlags))
                {
                    break;
                }

                TreeNodeConverter[] _triangleVertices = new TreeNodeConverter[3];
                for (int i = 1; i < _verticesInRow; i++)
                {
                    // The quad between columns i-1 and i is drawn as two triangles that share the
                    // diagonal from the previous row's column i to the new row's column i-1.
                    _triangleVertices[0] = _vertices[otherRowOffset + i];
                    _triangleVertices[1] = _vertices[nextRowOffset + i - 1];
                    _triangleVertices[2] = _vertices[otherRowOffset + i - 1];
                    FillTriangle(surface, alpha, _triangleVertices);
                    _triangleVertices[2] = _vertices[nextRowOffset + i];
                    FillTriangle(surface, alpha, _triangleVertices);
                }

                currentRowOffset = 1 - currentRowOffset;
            }
        }



        /// <summary>
        /// Scan-converts one triangle into a plain PdfRenderingSurface. It uses the same row-by-row
        /// edge crossing and span interpolation as the strip overloads, and writes into the flat
        /// bitmap of an int or a byte surface.
        /// </summary>
        private static void FillTriangle(PdfRenderingSurface surface, int alpha, TreeNodeConverter[] vertices)
        {
            double _minY = vertices[0].firstCancel;
            double _maxY = vertices[0].firstCancel;
            for (int j = 1; j < 3; j++)
            {
                if (_minY > vertices[j].firstCancel)
                {
                    _minY = vertices[j].firstCancel;
                }
                if (_maxY < vertices[j].firstCancel)
                {
                    _maxY = vertices[j].firstCancel;
                }
            }

            // empty y range indicates that triangle is too thin to draw
            if (_minY == _maxY)
            {
                return;
            }

            // Like the strip overloads, rows are rounded outward, then clipped to 0 at the top and
            // to height - 1 at the bottom.
            int _iminY = (int)Math.Floor(_minY);
            int _imaxY = (int)Math.Ceiling(_maxY);

            if (_iminY < 0)
            {
                _iminY = 0;
            }

            int width = surface.Width;
            int height = surface.Height;


            byte[] _pixelBuffer = new byte[4];
            double[] _intersections = new double[3];
            double[] _intersectionValues = new double[3];
            double[] _intersectionFakeValues = new double[3];
            double[] _intersectionColors = new double[3];

            // Holds whichever flat bitmap the surface type provides. The offset variables set just
            // below pick which byte of each pixel gets each colour.
            System.Array _bitmap = null;
            int offsetB = 0;
            int offsetG = 0;
            int offsetR = 0;
            int offsetA = 0;

            if (surface is PdfIntRenderingSurface)
            {
                _bitmap = (surface as PdfIntRenderingSurface).Bitmap;

                offsetA = 3;
                offsetB = 2;
                offsetG = 1;
                offsetR = 0;
            }
            else if (surface is PdfByteRenderingSurface)
            {
                offsetB = 0;
                offsetG = 1;
                offsetR = 2;
                offsetA = 3;

                _bitmap = (surface as PdfByteRenderingSurface).Bitmap;
            }

            // Alpha goes into its slot once. The colour slots are rewritten for each pixel.
            _pixelBuffer[offsetA] = (byte)alpha;

            if (_imaxY >= height)
            {
                _imaxY = height - 1;
            }
            for (int y = _iminY; y <= _imaxY; y++)
            {
                int pos = 0;
                for (int i = 0; i < 3; i++)
                {
                    TreeNodeConverter firstVertex = vertices[i];
                    TreeNodeConverter secondVertex = vertices[(i + 1) % 3];

                    // An edge counts for this row only when it passes the half-open test in
                    // IntersectScanLine. Its x and interpolated values are stored at the next free
                    // position.
                    if (IntersectScanLine(y, firstVertex.lockInstance, firstVertex.firstCancel, secondVertex.lockInstance, secondVertex.firstCancel, ref _intersections[pos]))
                    {
                        _intersectionValues[pos] = firstVertex.childSession + (secondVertex.childSession - firstVertex.childSession) * (y - firstVertex.firstCancel) / (secondVertex.firstCancel - firstVertex.firstCancel);
                        _intersectionFakeValues[pos] = firstVertex.versionList + (secondVertex.versionList - firstVertex.versionList) * (y - firstVertex.firstCancel) / (secondVertex.firstCancel - firstVertex.firstCancel);
                        _intersectionColors[pos] = firstVertex.parentColor + (secondVertex.parentColor - firstVertex.parentColor) * (y - firstVertex.firstCancel) / (secondVertex.firstCancel - firstVertex.firstCancel);

                        pos++;
                    }
                }

                if (pos == 2)
                {
                    int _imin, _imax;
                    int _k1, _k2;
                    // Orders the two crossings left to right, and widens them to whole columns
                    // with floor on the left and ceiling on the right.
                    if (_intersections[0] < _intersections[1])
                    {
                        _imin = (int)Math.Floor(_intersections[0]);
                        _imax = (int)Math.Ceiling(_intersections[1]);
                        _k1 = 0;
                        _k2 = 1;
                    }
                    else
                    {
                        _imin = (int)Math.Floor(_intersections[1]);
                        _imax = (int)Math.Ceiling(_intersections[0]);
                        _k1 = 1;
                        _k2 = 0;
                    }

                    int locallImin = _imin, locallImax = _imax;
                    if (locallImin < 0)
                    {
                        locallImin = 0;
                    }
                    if (locallImax > width)
                    {
                        locallImax = width;
                    }


                    // Steps are taken over the unclipped span, so clipping at the surface edge
                    // does not stretch the colours.
                    double _rStep = (_intersectionColors[_k2] - _intersectionColors[_k1]) / (_imax - _imin);
                    double _gStep = (_intersectionFakeValues[_k2] - _intersectionFakeValues[_k1]) / (_imax - _imin);
                    double _bStep = (_intersectionValues[_k2] - _intersectionValues[_k1]) / (_imax - _imin);

                    double _r = _intersectionColors[_k1] + (locallImin - _imin) * _rStep;
                    double _g = _intersectionFakeValues[_k1] + (locallImin - _imin) * _gStep;
                    double _b = _intersectionValues[_k1] + (locallImin - _imin) * _bStep;

                    for (int x = locallImin; x < locallImax; x++)
                    {
                        _r += _rStep;
                        _g += _gStep;
                        _b += _bStep;

                        _pixelBuffer[offsetR] = (byte)(_r * 255.0 + 0.5);
                        _pixelBuffer[offsetG] = (byte)(_g * 255.0 + 0.5);
                        _pixelBuffer[offsetB] = (byte)(_b * 255.0 + 0.5);

                        // Row y of the flat bitmap starts at pixel y * width, so column x begins
                        // at byte (y * width + x) * 4.
                        Buffer.BlockCopy(_pixelBuffer, 0, _bitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }




    }
}
