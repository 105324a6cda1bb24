/*
 * Rasterises shading dictionaries into pixel buffers: every entry point takes a shading, a target
 * surface, the shading-to-device matrix, an alpha byte and colour conversion options, and writes
 * pixels in place. The sampled shadings (function-based, axial, radial) visit every device pixel,
 * map it back into shading space through an inverted matrix and pick a colour. Axial and radial
 * fills first build a colour table of activeManager entries from CalculateColor and ConvertToRgb,
 * so the per-pixel work is only index arithmetic. Triangle meshes are read vertex by vertex
 * through DatabaseAttribute, and each triangle is scan-converted by FillTriangle, which finds its
 * edges with IntersectScanline. Each algorithm exists for strip surfaces whose Bitmap is an array
 * of int rows or of byte rows, and for a flat PdfRenderingSurface that is tested at run time for
 * its int or byte form. Int pixels hold 0xAARRGGBB and byte pixels hold R, G, B, A; pixels a
 * shading does not cover are skipped, never cleared.
 */
namespace Mivoza.Graphics.Win.Aurora
{
    using System;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;


    /// <summary>
    /// Holds only static rasterising routines and the table size constant; the overloads of each
    /// routine differ only in how they reach the pixel memory of the surface they are given.
    /// </summary>
    internal class PartitionSite
    {
        #region Constructor
        /// <summary>
        /// Nothing is initialised here; every other member is static, so an instance carries no
        /// state.
        /// </summary>
        public PartitionSite()
            : base()
        {
        }
        #endregion //Constructor
        #region Methods
        /// <summary>
        /// Number of entries in the colour lookup tables built by the axial and radial fills; a
        /// shading parameter is quantised to an index from 0 to activeManager - 1. A larger value
        /// gives finer colour steps at the cost of more CalculateColor calls per fill.
        /// </summary>
        internal const int activeManager = 256;

        #region FunctionBasedShading

        /// <summary>
        /// Builds the matrix that function-based shading applies to each device pixel: the inverse
        /// of the device transform combined with the inverse of the shading's own Matrix entry. The
        /// result takes a pixel position into the coordinate space where the Domain rectangle and
        /// the shading function are defined.
        /// </summary>
        private static PdfMatrix GetShadingMatrix(GraphicShading shading, PdfMatrix transform)
        {
            // Used as constructed by new PdfMatrix() when the shading dictionary has no Matrix
            // array.
            PdfMatrix _matrix = new PdfMatrix();
            // The as cast turns a missing entry, or one that is not an array, into null, so it is
            // silently ignored.
            PdfCosArray _matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (_matrixArray != null)
            {
                //pattern matrix
                _matrix = new PdfMatrix(_matrixArray.GetElementAsNumber(0), _matrixArray.GetElementAsNumber(1), _matrixArray.GetElementAsNumber(2), _matrixArray.GetElementAsNumber(3), _matrixArray.GetElementAsNumber(4), _matrixArray.GetElementAsNumber(5));
            }

            //result matrix
            PdfMatrix _finalMatrix = new PdfMatrix(transform);
            // Inverting turns the mapping used for drawing into one that takes a pixel back toward
            // shading coordinates.
            _finalMatrix.Invert();
            PdfMatrix _inverseMatrix = new PdfMatrix(_matrix);
            _inverseMatrix.Invert();
            // Folds both inverses into one matrix, so OrderProject needs a single TransformPoint
            // call per pixel instead of two.
            _finalMatrix.Multiply(_inverseMatrix, true);
            return _finalMatrix;
        }

        /// <summary>
        /// Finds where the edge from (x1,y1) to (x2,y2) crosses the horizontal line y = scanline,
        /// writes that x into intersection and returns true; on false, intersection is left
        /// untouched. An edge covers the half-open range from its lower y up to, but not including,
        /// its upper y. A vertex shared by two edges is therefore counted once, and a closed
        /// triangle always yields zero or two crossings per scanline.
        /// </summary>
        private static bool IntersectScanline(int scanline, double x1, double y1, double x2, double y2, ref double intersection)
        {
            double _c1;
            double _c2;
            double _colorDivision;

            // Horizontal edges are rejected. This also keeps the divisions by y2 - y1 here, and by
            // p2.dataPosition - p1.dataPosition in FillTriangle, away from zero.
            if (y1 == y2)
            {
                return false;
            }

            // Edge runs toward larger y; the scanline must lie in [y1, y2).
            if (y1 < y2)
            {
                if (scanline < y1 || scanline >= y2)
                {
                    return false;
                }

                _c1 = x1;
                _c2 = x2;

                _colorDivision = scanline - y1;
                // Linear interpolation along the edge: for (0,0) to (10,20) and scanline 5, 0 + 10
                // * 5 / 20 gives 2.5.
                intersection = _c1 + (_c2 - _c1) * (_colorDivision) / (y2 - y1);

            }
            else
            {
                // Edge runs toward smaller y; the valid range is [y2, y1), under the same
                // half-open rule.
                if (scanline < y2 || scanline >= y1)
                {
                    return false;
                }

                _c1 = x1;
                _c2 = x2;

                _colorDivision = scanline - y1;
                // The formula holds in this direction too, because the numerator and y2 - y1 are
                // both negative: for (10,20) to (0,0) and scanline 5, 10 + (-10) * (5 - 20) / (0 -
                // 20) gives 10 - 7.5 = 2.5, the same as the other direction.
                intersection = _c1 + (_c2 - _c1) * (_colorDivision) / (y2 - y1);
            }
            return true;
        }

        /// <summary>
        /// Paints a function-based shading onto a strip surface of int rows by evaluating the
        /// shading function once per pixel. Each pixel is mapped into shading space and tested
        /// against the Domain rectangle. When inside, it is coloured through CalculateColor and
        /// ConvertToRgb. There is no lookup table, so the cost is one function evaluation per
        /// covered pixel.
        /// </summary>
        internal static void OrderProject(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            //pattern matrix
            PdfMatrix _finalMatrix = GetShadingMatrix(shading, matrix);
            if (_finalMatrix == null)
            {
                return;
            }
            //domain
            PdfCosArray _parentRun = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (_parentRun.Length < 4)
            {
                return;
            }

            double _minX = _parentRun.GetElementAsNumber(0);
            double _maxX = _parentRun.GetElementAsNumber(1);
            double _minY = _parentRun.GetElementAsNumber(2);
            double _maxY = _parentRun.GetElementAsNumber(3);

            // Every pixel of the surface is visited; coverage is decided per pixel by the Domain
            // test, not by a bounding box.
            int _width = surface.Width;
            int _height = surface.Height;

            // Scratch buffers are allocated once and reused for every pixel; _dataBuffer carries
            // the two shading coordinates into CalculateColor.
            double[] _dataBuffer = new double[2];
            double[] _resultColor;
            byte[] _colorBuffer = new byte[4];
            // ConvertToRgb fills bytes 0 to 2, so byte 3 keeps the alpha for the whole fill.
            _colorBuffer[3] = (byte)alpha;

            // Rows are separate arrays, so a pixel is addressed as row y, element x.
            int[][] _bitmap = surface.Bitmap;
            for (int _y = 0; _y < _height; _y++)
            {
                for (int _x = 0; _x < _width; _x++)
                {
                    double _fractionX = _x;
                    double _fractionY = _y;
                    // The integer corner (x, y) of each pixel is transformed, not its centre.
                    _finalMatrix.TransformPoint(ref _fractionX, ref _fractionY);

                    // Points outside the Domain rectangle leave the existing pixel as it was; the
                    // bounds are inclusive at both ends.
                    if (_fractionX < _minX || _fractionX > _maxX || _fractionY < _minY || _fractionY > _maxY)
                    {
                        continue;
                    }

                    _dataBuffer[0] = _fractionX;
                    _dataBuffer[1] = _fractionY;
                    // CalculateColor returns components in the shading's colour space, and
                    // ConvertToRgb turns them into three bytes using colorOptions.
                    _resultColor = shading.CalculateColor(_dataBuffer);
                    shading.ColorSpace.ConvertToRgb(_resultColor, 0, _colorBuffer, 0, colorOptions);
                    // Packs 0xAARRGGBB from the alpha argument and the converted bytes. For alpha
                    // 255 and RGB 255, 128, 0, the sum is -16777216 + 16711680 + 32768 = -32768,
                    // which is 0xFFFF8000 as an int.
                    _bitmap[_y][_x] = (alpha << 24) + (_colorBuffer[0] << 16) + (_colorBuffer[1] << 8) + _colorBuffer[2];
                }
            }
        }

        /// <summary>
        /// Samples exactly as the int-row overload does, but stores each pixel as four bytes R, G,
        /// B, A at byte offset x * 4 of its row.
        /// </summary>
        internal static void OrderProject(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            //pattern matrix
            PdfMatrix _finalMatrix = GetShadingMatrix(shading, matrix);
            if (_finalMatrix == null)
            {
                return;
            }
            //domain
            PdfCosArray _parentRun = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (_parentRun.Length < 4)
            {
                return;
            }

            double _minX = _parentRun.GetElementAsNumber(0);
            double _maxX = _parentRun.GetElementAsNumber(1);
            double _minY = _parentRun.GetElementAsNumber(2);
            double _maxY = _parentRun.GetElementAsNumber(3);

            int _width = surface.Width;
            int _height = surface.Height;

            double[] _dataBuffer = new double[2];
            double[] _resultColor;
            byte[] _colorBuffer = new byte[4];
            _colorBuffer[3] = (byte)alpha;

            byte[][] _bitmap = surface.Bitmap;
            for (int _y = 0; _y < _height; _y++)
            {
                for (int _x = 0; _x < _width; _x++)
                {
                    double _fractionX = _x;
                    double _fractionY = _y;
                    // Pixel corner mapping and the inclusive Domain test match the int-row
                    // overload.
                    _finalMatrix.TransformPoint(ref _fractionX, ref _fractionY);

                    if (_fractionX < _minX || _fractionX > _maxX || _fractionY < _minY || _fractionY > _maxY)
                    {
                        continue;
                    }

                    _dataBuffer[0] = _fractionX;
                    _dataBuffer[1] = _fractionY;
                    _resultColor = shading.CalculateColor(_dataBuffer);
                    shading.ColorSpace.ConvertToRgb(_resultColor, 0, _colorBuffer, 0, colorOptions);
                    // Copies the converted colour and the preset alpha straight from _colorBuffer,
                    // so the byte order produced by ConvertToRgb becomes the byte order on the
                    // surface.
                    Buffer.BlockCopy(_colorBuffer, 0, _bitmap[_y], _x * 4, 4);
                }
            }
        }
        
        #endregion //FunctionBasedShading

        #region AxialShading

        /// <summary>
        /// Paints an axial shading onto int rows. Each pixel is projected onto the Coords axis from
        /// (x0,y0) to (x1,y1), and the resulting parameter selects one of activeManager precomputed
        /// colours. Extend decides whether pixels before the start or beyond the end take the end
        /// colours or are skipped.
        /// </summary>
        internal static void IncreaseStream(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray _coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // An axis needs four numbers; with fewer, or with no array, nothing is drawn.
            if (_coords == null || _coords.Length < 4)
            {
                return;
            }

            double _dx1 = _coords.GetElementAsNumber(0);
            double _dy1 = _coords.GetElementAsNumber(1);
            double _dx2 = _coords.GetElementAsNumber(2);
            double _dy2 = _coords.GetElementAsNumber(3);

            double _t0 = 0;
            double _t1 = 1;
            // Domain gives the range t0..t1 fed to the shading function and defaults to 0..1; an
            // array with a single element is ignored and the default stays.
            PdfCosArray _domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (_domain != null)
            {
                if (_domain.Length > 1)
                {
                    _t0 = _domain.GetElementAsNumber(0);
                    _t1 = _domain.GetElementAsNumber(1);
                }
            }

            int _width = surface.Width;
            int _height = surface.Height;

            double dyx = _dx2 - _dx1;
            double dyy = _dy2 - _dy1;
            // Squared axis length, used to normalise the projection so that the axis start maps to
            // 0 and the axis end to 1 before scaling.
            double dd = dyx * dyx + dyy * dyy;

            PdfMatrix _finalMatrix = new PdfMatrix(matrix);
            // Only the device matrix is inverted here; unlike the function-based fill, no shading
            // Matrix entry is applied.
            _finalMatrix.Invert();

            int[][] _bitmap = surface.Bitmap;

            const int epsilon = activeManager;
            // Position of each channel inside a four-byte table entry. The order B, G, R, A makes
            // a copied entry read as the int 0xAARRGGBB on a little-endian machine, the same value
            // the function-based fill packs by shifting.
            const int aBufferIndex = 3;
            const int rBufferIndex = 2;
            const int gBufferIndex = 1;
            const int bBufferIndex = 0;

            double[] _dataBuffer = new double[1];
            double[] _valueBuffer;
            // Lookup table of activeManager entries of four bytes each, laid out exactly like
            // pixels of the target row, so one block copy fills a pixel.
            byte[] _shadingBuffer = new byte[epsilon * 4];
            byte[] _rgbBuffer = new byte[3];

            for (int _index = 0; _index < epsilon; _index++)
            {
                // Entry i samples the shading at t0 + (t1 - t0) * i / activeManager. With the
                // default domain, entry 0 is t = 0, entry 128 is 0.5 and the last entry, 255, is
                // about 0.996.
                _dataBuffer[0] = (_t1 - _t0) * _index / (double)epsilon + _t0;
                // Each entry costs one function evaluation and one colour conversion, paid once
                // per fill rather than once per pixel.
                _valueBuffer = shading.CalculateColor(_dataBuffer);
                shading.ColorSpace.ConvertToRgb(_valueBuffer, 0, _rgbBuffer, 0, colorOptions);
                _shadingBuffer[4 * _index + (aBufferIndex)] = (byte)alpha;
                _shadingBuffer[4 * _index + (rBufferIndex)] = _rgbBuffer[0];
                _shadingBuffer[4 * _index + (gBufferIndex)] = _rgbBuffer[1];
                _shadingBuffer[4 * _index + (bBufferIndex)] = _rgbBuffer[2];
            }

            int _x;
            int _y;
            double _fractionX;
            double _fractionY;
            int _shadingIndex;

            for (_y = 0; _y < _height; _y++)
            {
                for (_x = 0; _x < _width; _x++)
                {
                    _fractionX = _x;
                    _fractionY = _y;
                    // The pixel corner is taken into shading space before it is projected onto the
                    // axis.
                    _finalMatrix.TransformPoint(ref _fractionX, ref _fractionY);
                    // Projects the pixel onto the axis and scales by activeManager - 1. Example:
                    // axis (0,0) to (100,0) and a pixel mapping to (50,10) give (50 * 100 + 10 *
                    // 0) / 10000 = 0.5, times 255 = 127.5, truncated to index 127. The cast
                    // truncates toward zero, so projections between -1/255 and 0 still land on
                    // entry 0.
                    _shadingIndex = (int)((((_fractionX - _dx1) * dyx + (_fractionY - _dy1) * dyy) / dd) * (epsilon - 1));

                    // Before the axis start: Extend[0] clamps to the first colour; otherwise the
                    // pixel is skipped.
                    if (_shadingIndex < 0)
                    {
                        if (shading.Extend[0])
                        {
                            _shadingIndex = 0;
                        }
                        else
                        {
                            continue;
                        }
                    }

                    // Past the last entry: Extend[1] clamps to the last colour; otherwise the
                    // pixel is skipped. Both range checks must run before the copy, which reads
                    // four bytes at _shadingIndex * 4 of the table.
                    if (_shadingIndex >= epsilon)
                    {
                        if (shading.Extend[1])
                        {
                            _shadingIndex = (epsilon - 1);
                        }
                        else
                        {
                            continue;
                        }
                    }

                    // Byte offsets on both sides: _shadingIndex * 4 into the table, and x * 4 into
                    // the int row, which is where element x starts.
                    Buffer.BlockCopy(_shadingBuffer, _shadingIndex * 4, _bitmap[_y], _x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Axial fill for byte rows; projection and clamping are unchanged, only the table layout
        /// switches to R, G, B, A to match byte pixels.
        /// </summary>
        internal static void IncreaseStream(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray _coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (_coords == null || _coords.Length < 4)
            {
                return;
            }

            double _dx1 = _coords.GetElementAsNumber(0);
            double _dy1 = _coords.GetElementAsNumber(1);
            double _dx2 = _coords.GetElementAsNumber(2);
            double _dy2 = _coords.GetElementAsNumber(3);

            double _t0 = 0;
            double _t1 = 1;
            PdfCosArray _domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (_domain != null)
            {
                if (_domain.Length > 1)
                {
                    _t0 = _domain.GetElementAsNumber(0);
                    _t1 = _domain.GetElementAsNumber(1);
                }
            }

            int _width = surface.Width;
            int _height = surface.Height;

            double dyx = _dx2 - _dx1;
            double dyy = _dy2 - _dy1;
            double dd = dyx * dyx + dyy * dyy;

            PdfMatrix _finalMatrix = new PdfMatrix(matrix);
            _finalMatrix.Invert();

            byte[][] _bitmap = surface.Bitmap;

            const int epsilon = activeManager;
            // Byte pixels store R, G, B, A in that order, so table entries are laid out the same
            // way and can be copied unchanged.
            const int rBufferIndex = 0;
            const int gBufferIndex = 1;
            const int bBufferIndex = 2;
            const int aBufferIndex = 3;

            double[] _dataBuffer = new double[1];
            double[] _valueBuffer;
            byte[] _shadingBuffer = new byte[epsilon * 4];
            byte[] _rgbBuffer = new byte[3];

            for (int _index = 0; _index < epsilon; _index++)
            {
                _dataBuffer[0] = (_t1 - _t0) * _index / (double)epsilon + _t0;
                _valueBuffer = shading.CalculateColor(_dataBuffer);
                shading.ColorSpace.ConvertToRgb(_valueBuffer, 0, _rgbBuffer, 0, colorOptions);
                _shadingBuffer[4 * _index + (aBufferIndex)] = (byte)alpha;
                _shadingBuffer[4 * _index + (rBufferIndex)] = _rgbBuffer[0];
                _shadingBuffer[4 * _index + (gBufferIndex)] = _rgbBuffer[1];
                _shadingBuffer[4 * _index + (bBufferIndex)] = _rgbBuffer[2];
            }

            int _x;
            int _y;
            double _fractionX;
            double _fractionY;
            int _shadingIndex;

            for (_y = 0; _y < _height; _y++)
            {
                for (_x = 0; _x < _width; _x++)
                {
                    _fractionX = _x;
                    _fractionY = _y;
                    _finalMatrix.TransformPoint(ref _fractionX, ref _fractionY);
                    // An index from 0 to activeManager - 1 picks a table entry, using the same
                    // projection as the int-row overload.
                    _shadingIndex = (int)((((_fractionX - _dx1) * dyx + (_fractionY - _dy1) * dyy) / dd) * (epsilon - 1));

                    if (_shadingIndex < 0)
                    {
                        if (shading.Extend[0])
                        {
                            _shadingIndex = 0;
                        }
                        else
                        {
                            continue;
                        }
                    }

                    if (_shadingIndex >= epsilon)
                    {
                        if (shading.Extend[1])
                        {
                            _shadingIndex = (epsilon - 1);
                        }
                        else
                        {
                            continue;
                        }

                    }

                    // Copies one four-byte entry to pixel x of the byte row.
                    Buffer.BlockCopy(_shadingBuffer, _shadingIndex * 4, _bitmap[_y], _x * 4, 4);
                }
            }
        }

        #endregion //AxialShading

        #region RadialShading

        /// <summary>
        /// Paints a radial shading onto int rows. For each pixel it solves for the parameter t
        /// whose circle passes through the pixel, where the centre moves from (x0,y0) to (x1,y1)
        /// and the radius from r0 to r1 as t goes from 0 to 1. One root is chosen according to
        /// Extend and the circle arrangement, and t is mapped into the shared colour table.
        /// </summary>
        internal static void AttachOutline(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray _coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Six numbers are needed; with fewer, nothing is drawn.
            if (_coords == null || _coords.Length < 6)
            {
                return;
            }

            // Start circle centre and radius, then end circle centre and radius.
            double _centerX0 = _coords.GetElementAsNumber(0);
            double _centerY0 = _coords.GetElementAsNumber(1);
            double _radius0 = _coords.GetElementAsNumber(2);
            double _centerX1 = _coords.GetElementAsNumber(3);
            double _centerY1 = _coords.GetElementAsNumber(4);
            double _radius1 = _coords.GetElementAsNumber(5);

            double _t0 = 0;
            double _t1 = 1;
            PdfCosArray _domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (_domain != null)
            {
                if (_domain.Length > 1)
                {
                    _t0 = _domain.GetElementAsNumber(0);
                    _t1 = _domain.GetElementAsNumber(1);
                }
            }

            // Leading coefficient of the quadratic in t obtained from |p - c(t)|^2 = r(t)^2: the
            // squared centre distance minus the squared radius difference. It is zero when the
            // centre distance equals the radius difference, and then the equation becomes linear.
            double dd = (_centerX0 - _centerX1) * (_centerX0 - _centerX1) + (_centerY0 - _centerY1) * (_centerY0 - _centerY1) - (_radius0 - _radius1) * (_radius0 - _radius1);
            int _width = surface.Width;
            int _height = surface.Height;

            PdfMatrix _finalMatrix = new PdfMatrix(matrix);
            // Pixels are mapped back into shading space with the inverse of the device matrix, as
            // in the axial fill.
            _finalMatrix.Invert();

            //behaviors for case of small circles
            bool _extendCircle = false;
            // _extendCircle is set when the end circle is smaller and lies inside the start
            // circle; the smaller root is then preferred. Example: centres (0,0) and (3,4), radii
            // 10 and 2: the distance 5 is less than 8, so it is set. The distance is truncated to
            // an int before the comparison.
            if (_radius0 > _radius1)
            {
                if ((int)Math.Sqrt((_centerX0 - _centerX1) * (_centerX0 - _centerX1) + (_centerY0 - _centerY1) * (_centerY0 - _centerY1)) < _radius0 - _radius1)
                {
                    _extendCircle = true;
                }
            }

            int[][] _bitmap = surface.Bitmap;

            // Table construction is the same as in the axial fill, with entries in B, G, R, A
            // order for int rows.
            const int epsilon = activeManager;
            const int aBufferIndex = 3;
            const int rBufferIndex = 2;
            const int gBufferIndex = 1;
            const int bBufferIndex = 0;

            double[] _dataBuffer = new double[1];
            double[] _valueBuffer;
            byte[] _shadingBuffer = new byte[epsilon * 4];
            byte[] _rgbBuffer = new byte[3];

            // Entry i holds the colour for t0 + (t1 - t0) * i / activeManager.
            for (int _index = 0; _index < epsilon; _index++)
            {
                _dataBuffer[0] = (_t1 - _t0) * _index / (double)epsilon + _t0;
                _valueBuffer = shading.CalculateColor(_dataBuffer);
                shading.ColorSpace.ConvertToRgb(_valueBuffer, 0, _rgbBuffer, 0, colorOptions);
                _shadingBuffer[4 * _index + (aBufferIndex)] = (byte)alpha;
                _shadingBuffer[4 * _index + (rBufferIndex)] = _rgbBuffer[0];
                _shadingBuffer[4 * _index + (gBufferIndex)] = _rgbBuffer[1];
                _shadingBuffer[4 * _index + (bBufferIndex)] = _rgbBuffer[2];
            }

            int _x;
            int _y;
            double _fractionX;
            double _fractionY;
            double _w;
            int _shadingIndex;
            double b;
            double delta;
            double sqrtDelta;
            double _w1;
            double _w2;

            for (_y = 0; _y < _height; _y++)
            {
                for (_x = 0; _x < _width; _x++)
                {
                    _fractionX = _x;
                    _fractionY = _y;
                    _finalMatrix.TransformPoint(ref _fractionX, ref _fractionY);

                    // Linear coefficient of the quadratic: -2 times ((p - c0) dot (c1 - c0) + r0 *
                    // (r1 - r0)).
                    b = -2 * ((_fractionX - _centerX0) * (_centerX1 - _centerX0) + (_fractionY - _centerY0) * (_centerY1 - _centerY0) + _radius0 * (_radius1 - _radius0));

                    // Constant term |p - c0|^2 - r0^2; the same variable is reused for the
                    // discriminant in the quadratic branch.
                    delta = (_fractionX - _centerX0) * (_fractionX - _centerX0) + (_fractionY - _centerY0) * (_fractionY - _centerY0) - _radius0 * _radius0;
                    // With a zero leading coefficient the equation is b * t + c = 0, with the
                    // single root -c / b. This branch goes straight to quantisation without the
                    // negative-radius check made in the quadratic case.
                    if (dd == 0)
                    {
                        _w = -delta / b;
                    }
                    else
                    {
                        // Discriminant b^2 - 4ac. A negative value means no circle of the family
                        // passes through this point, so the pixel is left as it was.
                        delta = b * b - 4 * dd * delta;
                        if (delta < 0)
                        {
                            continue;
                        }

                        sqrtDelta = Math.Sqrt(delta);
                        // The roots are ordered so that _w1 is never larger than _w2; dividing by
                        // a negative 2 * dd reverses their order, hence the swapped assignments in
                        // the other branch.
                        if (dd > 0)
                        {
                            _w1 = (-b - sqrtDelta) / (2 * dd);
                            _w2 = (-b + sqrtDelta) / (2 * dd);
                        }
                        else
                        {
                            // Example: c0 = c1 = (0,0), r0 = 0, r1 = 100 and a pixel mapping to
                            // (50,0) give dd = -10000, b = 0, a constant term of 2500 and a
                            // discriminant of 100000000, whose root is 10000. So _w2 = -10000 /
                            // -20000 = 0.5 and _w1 = 10000 / -20000 = -0.5.
                            _w2 = (-b - sqrtDelta) / (2 * dd);
                            _w1 = (-b + sqrtDelta) / (2 * dd);
                        }

                        // When the end circle is inside the start circle, the smaller root is used
                        // unless it is negative while Extend[0] is off; then the larger one is
                        // used.
                        if (_extendCircle)
                        {
                            if (_w1 < 0 && !shading.Extend[0])
                            {
                                _w = _w2;
                            }
                            else
                            {
                                _w = _w1;
                            }

                        }
                        else if (_w2 > 1 && !shading.Extend[1])
                        {
                            // Otherwise the larger root is used; it gives way to the smaller root
                            // only when it lies past 1 while Extend[1] is off.
                            _w = _w1;
                        }
                        else
                        {
                            _w = _w2;
                        }

                        // A negative interpolated radius r0 + t * (r1 - r0) belongs to no circle,
                        // so such a root leaves the pixel untouched. In the example above, t = 0.5
                        // gives radius 50 and passes.
                        if (_radius0 + _w * (_radius1 - _radius0) < 0)
                        {
                            continue;
                        }
                    }

                    // Same quantisation as the axial fill: t = 0.5 becomes index 127. Values of t
                    // just below 0, down to -1/255, truncate to 0 and are painted without
                    // consulting Extend[0].
                    _shadingIndex = (int)(_w * (epsilon - 1));

                    // The Extend flags then clamp or skip the remaining out-of-range indices,
                    // exactly as in the axial fill.
                    if (_shadingIndex < 0)
                    {
                        if (shading.Extend[0])
                        {
                            _shadingIndex = 0;
                        }
                        else
                        {
                            continue;
                        }
                    }

                    if (_shadingIndex >= epsilon)
                    {
                        if (shading.Extend[1])
                        {
                            _shadingIndex = (epsilon - 1);
                        }
                        else
                        {
                            continue;
                        }

                    }
                    // Writes one table entry at byte offset x * 4 of the int row.
                    Buffer.BlockCopy(_shadingBuffer, _shadingIndex * 4, _bitmap[_y], _x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Radial fill for byte rows; coefficients, root choice and clamping are unchanged, only
        /// the table uses R, G, B, A.
        /// </summary>
        internal static void AttachOutline(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray _coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (_coords == null || _coords.Length < 6)
            {
                return;
            }

            double _centerX0 = _coords.GetElementAsNumber(0);
            double _centerY0 = _coords.GetElementAsNumber(1);
            double _radius0 = _coords.GetElementAsNumber(2);
            double _centerX1 = _coords.GetElementAsNumber(3);
            double _centerY1 = _coords.GetElementAsNumber(4);
            double _radius1 = _coords.GetElementAsNumber(5);

            double _t0 = 0;
            double _t1 = 1;
            PdfCosArray _domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (_domain != null)
            {
                if (_domain.Length > 1)
                {
                    _t0 = _domain.GetElementAsNumber(0);
                    _t1 = _domain.GetElementAsNumber(1);
                }
            }

            // Zero leading coefficient selects the linear solution below, as in the int-row
            // overload.
            double dd = (_centerX0 - _centerX1) * (_centerX0 - _centerX1) + (_centerY0 - _centerY1) * (_centerY0 - _centerY1) - (_radius0 - _radius1) * (_radius0 - _radius1);
            int _width = surface.Width;
            int _height = surface.Height;

            PdfMatrix _finalMatrix = new PdfMatrix(matrix);
            _finalMatrix.Invert();

            //behaviors for case of small circles
            bool _extendCircle = false;
            if (_radius0 > _radius1)
            {
                if ((int)Math.Sqrt((_centerX0 - _centerX1) * (_centerX0 - _centerX1) + (_centerY0 - _centerY1) * (_centerY0 - _centerY1)) < _radius0 - _radius1)
                {
                    _extendCircle = true;
                }
            }

            // Channel positions for byte pixels, fixed before the table is built.
            const int rBufferIndex = 0;
            const int gBufferIndex = 1;
            const int bBufferIndex = 2;
            const int aBufferIndex = 3;

            byte[][] _bitmap = surface.Bitmap;

            const int epsilon = activeManager;

            double[] _dataBuffer = new double[1];
            double[] _valueBuffer;
            byte[] _shadingBuffer = new byte[epsilon * 4];
            byte[] _rgbBuffer = new byte[3];

            for (int _index = 0; _index < epsilon; _index++)
            {
                _dataBuffer[0] = (_t1 - _t0) * _index / (double)epsilon + _t0;
                _valueBuffer = shading.CalculateColor(_dataBuffer);
                shading.ColorSpace.ConvertToRgb(_valueBuffer, 0, _rgbBuffer, 0, colorOptions);
                _shadingBuffer[4 * _index + (aBufferIndex)] = (byte)alpha;
                _shadingBuffer[4 * _index + (rBufferIndex)] = _rgbBuffer[0];
                _shadingBuffer[4 * _index + (gBufferIndex)] = _rgbBuffer[1];
                _shadingBuffer[4 * _index + (bBufferIndex)] = _rgbBuffer[2];
            }

            int _x;
            int _y;
            double _fractionX;
            double _fractionY;
            double _w;
            int _shadingIndex;
            double b;
            double delta;
            double sqrtDelta;
            double _w1;
            double _w2;

            for (_y = 0; _y < _height; _y++)
            {
                for (_x = 0; _x < _width; _x++)
                {
                    _fractionX = _x;
                    _fractionY = _y;
                    _finalMatrix.TransformPoint(ref _fractionX, ref _fractionY);

                    // Coefficients, root ordering and root choice follow the int-row overload step
                    // for step.
                    b = -2 * ((_fractionX - _centerX0) * (_centerX1 - _centerX0) + (_fractionY - _centerY0) * (_centerY1 - _centerY0) + _radius0 * (_radius1 - _radius0));

                    delta = (_fractionX - _centerX0) * (_fractionX - _centerX0) + (_fractionY - _centerY0) * (_fractionY - _centerY0) - _radius0 * _radius0;
                    if (dd == 0)
                    {
                        _w = -delta / b;
                    }
                    else
                    {
                        delta = b * b - 4 * dd * delta;
                        if (delta < 0)
                        {
                            continue;
                        }

                        sqrtDelta = Math.Sqrt(delta);
                        if (dd > 0)
                        {
                            _w1 = (-b - sqrtDelta) / (2 * dd);
                            _w2 = (-b + sqrtDelta) / (2 * dd);
                        }
                        else
                        {
                            _w2 = (-b - sqrtDelta) / (2 * dd);
                            _w1 = (-b + sqrtDelta) / (2 * dd);
                        }

                        if (_extendCircle)
                        {
                            if (_w1 < 0 && !shading.Extend[0])
                            {
                                _w = _w2;
                            }
                            else
                            {
                                _w = _w1;
                            }

                        }
                        else if (_w2 > 1 && !shading.Extend[1])
                        {
                            _w = _w1;
                        }
                        else
                        {
                            _w = _w2;
                        }

                        if (_radius0 + _w * (_radius1 - _radius0) < 0)
                        {
                            continue;
                        }
                    }

                    _shadingIndex = (int)(_w * (epsilon - 1));

                    if (_shadingIndex < 0)
                    {
                        if (shading.Extend[0])
                        {
                            _shadingIndex = 0;
                        }
                        else
                        {
                            continue;
                        }
                    }

                    if (_shadingIndex >= epsilon)
                    {
                        if (shading.Extend[1])
                        {
                            _shadingIndex = (epsilon - 1);
                        }
                        else
                        {
                            continue;
                        }

                    }
                    // Writes one R, G, B, A entry at byte offset x * 4 of the byte row.
                    Buffer.BlockCopy(_shadingBuffer, _shadingIndex * 4, _bitmap[_y], _x * 4, 4);
                }
            }
        }

        #endregion //RadialShading

        #region FreeFormGouraudShadedTriangleMeshes

        /// <summary>
        /// Draws a free-form triangle mesh onto int rows. DatabaseAttribute is prepared from the
        /// shading by EnableProject. Each ExtractAction call then reads the next vertex into an
        /// OutlineList, using matrix and colorOptions, and returns how that vertex joins the
        /// previous triangle. The three-slot window is refreshed and the resulting triangle is
        /// filled after every vertex.
        /// </summary>
        internal static void BuildPage(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            // Mesh reader; EnableProject has to succeed before any vertex is read.
            DatabaseAttribute _functionShading = new DatabaseAttribute();
            //invalid or not supported
            if (!_functionShading.EnableProject(shading))
            {
                return;
            }

            // Sliding window holding the three vertices of the current triangle.
            OutlineList[] _triangles = new OutlineList[] { new OutlineList(), new OutlineList(), new OutlineList() };

            // RebuildNetwork is tested once at the top of each pass, so the reader's state after
            // the last ExtractAction decides whether another vertex is read.
            while (!_functionShading.RebuildNetwork)
            {
                // Each vertex needs its own object because the window shifts references. Reusing
                // one object would make slots alias each other, and a later read would overwrite a
                // vertex still in use.
                OutlineList _newTriangle = new OutlineList();
                int _extractResult = _functionShading.ExtractAction(_newTriangle, matrix, colorOptions);
                // Result 0 starts an independent triangle: this vertex becomes slot 0, and the
                // next two vertices are read straight into the objects in slots 1 and 2, which are
                // distinct from it.
                if (_extractResult == 0)
                {
                    _triangles[0] = _newTriangle;
                    for (int _i = 1; _i < 3; _i++)
                    {
                        _functionShading.ExtractAction(_triangles[_i], matrix, colorOptions);
                    }
                }
                else
                {
                    // Result 1 keeps the previous slots 1 and 2 as the new triangle's first two
                    // vertices; any other non-zero result keeps slots 0 and 2. Example: after
                    // triangle (A, B, C) and new vertex D, result 1 gives (B, C, D) and result 2
                    // gives (A, C, D).
                    if (_extractResult == 1)
                    {
                        _triangles[0] = _triangles[1];
                    }

                    // In both cases slot 2 moves into slot 1, and the new vertex closes the
                    // triangle in slot 2.
                    _triangles[1] = _triangles[2];
                    _triangles[2] = _newTriangle;
                }

                // A triangle is filled after every vertex, so FillTriangle runs once per mesh
                // triangle; it reads the vertices in cyclic order, so their order within the
                // window does not matter.
                FillTriangle(surface, alpha, _triangles);
            }
        }

        /// <summary>
        /// Free-form mesh fill for byte rows; vertex handling matches the int-row overload, and
        /// only FillTriangle's pixel layout differs.
        /// </summary>
        internal static void BuildPage(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            DatabaseAttribute _functionShading = new DatabaseAttribute();
            //invalid or not supported
            if (!_functionShading.EnableProject(shading))
            {
                return;
            }

            OutlineList[] _triangles = new OutlineList[] { new OutlineList(), new OutlineList(), new OutlineList() };

            while (!_functionShading.RebuildNetwork)
            {
                OutlineList _newTriangle = new OutlineList();
                // The return value steers the window update exactly as in the int-row overload.
                int _extractResult = _functionShading.ExtractAction(_newTriangle, matrix, colorOptions);
                if (_extractResult == 0)
                {
                    _triangles[0] = _newTriangle;
                    for (int _i = 1; _i < 3; _i++)
                    {
                        _functionShading.ExtractAction(_triangles[_i], matrix, colorOptions);
                    }
                }
                else
                {
                    if (_extractResult == 1)
                    {
                        _triangles[0] = _triangles[1];
                    }

                    _triangles[1] = _triangles[2];
                    _triangles[2] = _newTriangle;
                }

                // Fills the current window into the byte rows.
                FillTriangle(surface, alpha, _triangles);
            }
        }

        #endregion //FreeFormGouraudShadedTriangleMeshes

        #region LatticeFormGouraudShadedTriangleMeshes
        /// <summary>
        /// Draws a lattice-form triangle mesh onto int rows. Vertices arrive row by row through
        /// HideActivator, VerticesPerRow at a time. Two consecutive rows are kept, and every pair
        /// of neighbouring columns between them is split into two triangles for FillTriangle. The
        /// loop ends when HideActivator reports that it could not supply a row.
        /// </summary>
        internal static void SplitContext(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            // VerticesPerRow defaults to 0, so a missing entry fails the check below. At least two
            // vertices per row are needed to form a cell, and the upper limit keeps
            // _verticesPerRow * 2 from overflowing int when the row buffer is sized.
            int _verticesPerRow = (int)(shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0));
            //invalid mesh
            if (_verticesPerRow < 2 || _verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            // Mesh reader, prepared by EnableProject before any row is read.
            DatabaseAttribute _coonsShading = new DatabaseAttribute();
            //invalid or not supported
            if (!_coonsShading.EnableProject(shading))
            {
                return;
            }

            //rows are alternate
            OutlineList[] _triangles = new OutlineList[(_verticesPerRow * 2)];

            // Every slot holds an OutlineList before HideActivator first receives the array.
            for (int _index = 0; _index < _triangles.Length; _index++)
            {
                _triangles[_index] = new OutlineList();
            }

            // Reads the first row into slots 0 to VerticesPerRow - 1. A false result means not
            // even one row was supplied, and nothing is drawn.
            if (!_coonsShading.HideActivator(_triangles, 0, _verticesPerRow, matrix, colorOptions))
            {
                return;
            }

            //even index is even column, odd index is odd column
            int _currentColumn = 0;
            int _currentRow;
            int _nextRow;
            //reference triangles for this context
            OutlineList[] _referenceTriangle;

            while (true)
            {
                // _currentColumn selects which half of _triangles holds the most recent row.
                // _currentRow and _nextRow are the start offsets of that half and of the other
                // half, which receives the next row.
                _currentRow = _currentColumn * _verticesPerRow;
                _nextRow = (1 - _currentColumn) * _verticesPerRow;
                // Reads the next row over the older half. A false result ends the fill, after
                // every pair of rows read so far has been drawn.
                if (!_coonsShading.HideActivator(_triangles, _nextRow, _verticesPerRow, matrix, colorOptions))
                {
                    return;
                }

                _referenceTriangle = new OutlineList[3];
                // Each pass covers the cell between columns i - 1 and i of the two rows. Example:
                // 3 vertices per row, current row at offsets 0..2 and next row at 3..5. Pass i = 1
                // draws (1, 3, 0) and (1, 3, 4); pass i = 2 draws (2, 4, 1) and (2, 4, 5).
                for (int _index = 1; _index < _verticesPerRow; _index++)
                {
                    _referenceTriangle[0] = _triangles[_currentRow + _index];
                    _referenceTriangle[1] = _triangles[_nextRow + _index - 1];
                    _referenceTriangle[2] = _triangles[_currentRow + _index - 1];

                    FillTriangle(surface, alpha, _referenceTriangle);

                    // Only the third vertex changes, so the second triangle shares the diagonal
                    // from column i of the current row to column i - 1 of the next row with the
                    // first.
                    _referenceTriangle[2] = _triangles[_nextRow + _index];

                    FillTriangle(surface, alpha, _referenceTriangle);
                }

                // The row just read becomes the current row, and the next read overwrites the
                // older one.
                _currentColumn = 1 - _currentColumn;
            }
        }

        /// <summary>
        /// Lattice mesh fill for byte rows; row pairing and triangle order match the int-row
        /// overload.
        /// </summary>
        internal static void SplitContext(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            int _verticesPerRow = (int)(shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0));
            //invalid mesh
            if (_verticesPerRow < 2 || _verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            DatabaseAttribute _coonsShading = new DatabaseAttribute();
            //invalid or not supported
            if (!_coonsShading.EnableProject(shading))
            {
                return;
            }

            //rows are alternate
            OutlineList[] _triangles = new OutlineList[(_verticesPerRow * 2)];

            for (int _index = 0; _index < _triangles.Length; _index++)
            {
                _triangles[_index] = new OutlineList();
            }

            if (!_coonsShading.HideActivator(_triangles, 0, _verticesPerRow, matrix, colorOptions))
            {
                return;
            }

            //even index is even column, odd index is odd column
            int _currentColumn = 0;
            int _currentRow;
            int _nextRow;
            //reference triangles for this context
            OutlineList[] _referenceTriangle;

            while (true)
            {
                _currentRow = _currentColumn * _verticesPerRow;
                _nextRow = (1 - _currentColumn) * _verticesPerRow;
                // The half not holding the current row receives the next row; false ends the fill.
                if (!_coonsShading.HideActivator(_triangles, _nextRow, _verticesPerRow, matrix, colorOptions))
                {
                    return;
                }

                _referenceTriangle = new OutlineList[3];
                for (int _index = 1; _index < _verticesPerRow; _index++)
                {
                    _referenceTriangle[0] = _triangles[_currentRow + _index];
                    _referenceTriangle[1] = _triangles[_nextRow + _index - 1];
                    _referenceTriangle[2] = _triangles[_currentRow + _index - 1];

                    FillTriangle(surface, alpha, _referenceTriangle);

                    _referenceTriangle[2] = _triangles[_nextRow + _index];

                    FillTriangle(surface, alpha, _referenceTriangle);
                }

                _currentColumn = 1 - _currentColumn;
            }
        }

        /// <summary>
        /// Scan-converts one triangle into int rows with Gouraud colour interpolation. Each vertex
        /// supplies x through activeManager, y through dataPosition and three colour components
        /// through nextFilter, managerToken and parentVersion. For every covered row, the two edge
        /// crossings from IntersectScanline give a span; colours are interpolated along the edges
        /// to the span ends and then stepped across the span. Rows and columns outside the surface
        /// are clipped.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, OutlineList[] triangle)
        {
            // Despite their names, after the loop _maxY holds the smallest vertex y and _minY the
            // largest.
            double _maxY = triangle[0].dataPosition;
            double _minY = triangle[0].dataPosition;

            for (int index = 1; index < 3; index++)
            {
                if (_maxY > triangle[index].dataPosition)
                {
                    _maxY = triangle[index].dataPosition;
                }

                if (_minY < triangle[index].dataPosition)
                {
                    _minY = triangle[index].dataPosition;
                }
            }

            // A triangle whose vertices all share one y has no area to fill.
            if (_maxY == _minY)
            {
                return;
            }

            // Rows from the floor of the smallest y to the ceiling of the largest are scanned:
            // vertex ys 2.3, 5 and 7.8 give rows 2 to 8 before clipping.
            int _yFrom = (int)(Math.Floor(_maxY));
            int _yTo = (int)(Math.Ceiling(_minY));
            if (_yFrom < 0)
            {
                _yFrom = 0;
            }

            int _width = surface.Width;
            int _height = surface.Height;

            byte[] _colorBuffer = new byte[4];
            double[] _shadingData = new double[3];
            double[] _shadingR = new double[3];
            double[] _shadingG = new double[3];
            double[] _shadingB = new double[3];
            const int bBufferIndex = 0;
            const int gBufferIndex = 1;
            const int rBufferIndex = 2;
            const int aBufferIndex = 3;
            int[][] _bitmap = surface.Bitmap;
            // Alpha is fixed for the whole triangle; only the colour bytes change per pixel.
            _colorBuffer[aBufferIndex] = (byte)alpha;
            // Rows past the bottom edge are clipped here; rows above the top were clipped by the
            // _yFrom check.
            if (_yTo >= _height)
            {
                _yTo = _height - 1;
            }

            // Rows are inclusive at both ends, unlike the columns of a span.
            for (int _currentRow = _yFrom; _currentRow <= _yTo; _currentRow++)
            {

                // Counts the edges crossing this row. Under the half-open edge rule the count ends
                // at 0 or 2, so only indices 0 and 1 of the three-slot arrays are written.
                int _indexHelper = 0;
                for (int _index = 0; _index < 3; _index++)
                {
                    var p1 = triangle[_index];
                    var p2 = triangle[((_index + 1) % 3)];

                    // Edges are visited as 0-1, 1-2 and 2-0, so every edge is tested once whatever
                    // the vertex order.
                    if (IntersectScanline(_currentRow, p1.activeManager, p1.dataPosition, p2.activeManager, p2.dataPosition, ref _shadingData[_indexHelper]))
                    {
                        // Colour at the crossing uses the same fraction (row - y1) / (y2 - y1) as
                        // the x position; the denominator is non-zero because IntersectScanline
                        // already rejected horizontal edges. Example: components 0 and 1 at ys 0
                        // and 10 give 0.4 on row 4.
                        _shadingR[_indexHelper] = p1.nextFilter + (p2.nextFilter - p1.nextFilter) * (_currentRow - p1.dataPosition) / (p2.dataPosition - p1.dataPosition);
                        _shadingG[_indexHelper] = p1.managerToken + (p2.managerToken - p1.managerToken) * (_currentRow - p1.dataPosition) / (p2.dataPosition - p1.dataPosition);
                        _shadingB[_indexHelper] = p1.parentVersion + (p2.parentVersion - p1.parentVersion) * (_currentRow - p1.dataPosition) / (p2.dataPosition - p1.dataPosition);
                        _indexHelper++;
                    }
                }

                // Rows that do not meet the triangle are skipped.
                if (_indexHelper == 2)
                {
                    int _fromX;
                    int _toX;
                    int _leftIndex;
                    int _rightIndex;

                    //left,right
                    if (_shadingData[0] < _shadingData[1])
                    {
                        // The span is widened outward to the floor of the left crossing and the
                        // ceiling of the right. Crossings 3.2 and 7.6 give _fromX 3 and _toX 8,
                        // written as columns 3 up to but not including 8.
                        _fromX = (int)(Math.Floor(_shadingData[0])); //from x
                        _toX = (int)(Math.Ceiling(_shadingData[1])); //to x
                        _leftIndex = 0;
                        _rightIndex = 1;
                    }
                    else
                    {
                        _fromX = (int)(Math.Floor(_shadingData[1])); //from x
                        _toX = (int)(Math.Ceiling(_shadingData[0])); //to x
                        _leftIndex = 1;
                        _rightIndex = 0;
                    }

                    // _fromX and _toX stay unclipped because the colour step is based on the full
                    // span width.
                    int _leftPoint = _fromX;
                    int _rightPoint = _toX;

                    if (_leftPoint < 0)
                    {
                        _leftPoint = 0;
                    }

                    if (_rightPoint > _width)
                    {
                        _rightPoint = _width;
                    }

                    // Per-pixel colour increment across the full, unclipped span.
                    double _deltaR = (_shadingR[_rightIndex] - _shadingR[_leftIndex]) / (_toX - _fromX);
                    double _deltaG = (_shadingG[_rightIndex] - _shadingG[_leftIndex]) / (_toX - _fromX);
                    double _deltaB = (_shadingB[_rightIndex] - _shadingB[_leftIndex]) / (_toX - _fromX);

                    // The starting colour is advanced by the number of columns clipped away on the
                    // left, so a span starting at -5 begins five steps in at column 0.
                    double _currentR = _shadingR[_leftIndex] + (_leftPoint - _fromX) * _deltaR;
                    double _currentG = _shadingG[_leftIndex] + (_leftPoint - _fromX) * _deltaG;
                    double _currentB = _shadingB[_leftIndex] + (_leftPoint - _fromX) * _deltaB;

                    // Colours are stepped incrementally rather than recomputed per pixel; each
                    // value is advanced before it is written.
                    for (int _x = _leftPoint; _x < _rightPoint; _x++)
                    {
                        _currentR = _currentR + _deltaR;
                        _currentG = _currentG + _deltaG;
                        _currentB = _currentB + _deltaB;

                        // Components are treated as fractions of 1 and rounded to bytes: 0.5
                        // becomes 128.0, cast to 128.
                        _colorBuffer[rBufferIndex] = (byte)((_currentR * 255) + 0.5d);
                        _colorBuffer[gBufferIndex] = (byte)((_currentG * 255) + 0.5d);
                        _colorBuffer[bBufferIndex] = (byte)((_currentB * 255) + 0.5d);

                        // B, G, R, A bytes at byte offset x * 4 of the row, matching the int
                        // layout the other fills use.
                        Buffer.BlockCopy(_colorBuffer, 0, _bitmap[_currentRow], _x * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Scan-converts one triangle into byte rows; interpolation and clipping are unchanged, and
        /// only the channel order becomes R, G, B, A.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, OutlineList[] triangle)
        {
            // As in the int-row overload, _maxY ends as the smallest vertex y and _minY as the
            // largest.
            double _maxY = triangle[0].dataPosition;
            double _minY = triangle[0].dataPosition;

            for (int index = 1; index < 3; index++)
            {
                if (_maxY > triangle[index].dataPosition)
                {
                    _maxY = triangle[index].dataPosition;
                }

                if (_minY < triangle[index].dataPosition)
                {
                    _minY = triangle[index].dataPosition;
                }
            }

            if (_maxY == _minY)
            {
                return;
            }

            int _yFrom = (int)(Math.Floor(_maxY));
            int _yTo = (int)(Math.Ceiling(_minY));
            if (_yFrom < 0)
            {
                _yFrom = 0;
            }

            int _width = surface.Width;
            int _height = surface.Height;

            byte[] _colorBuffer = new byte[4];
            double[] _shadingData = new double[3];
            double[] _shadingR = new double[3];
            double[] _shadingG = new double[3];
            double[] _shadingB = new double[3];

            // Byte pixels take the colour bytes in R, G, B, A order.
            const int rBufferIndex = 0;
            const int gBufferIndex = 1;
            const int bBufferIndex = 2;
            const int aBufferIndex = 3;

            byte[][] _bitmap = surface.Bitmap;
            _colorBuffer[aBufferIndex] = (byte)alpha;
            if (_yTo >= _height)
            {
                _yTo = _height - 1;
            }

            for (int _currentRow = _yFrom; _currentRow <= _yTo; _currentRow++)
            {

                int _indexHelper = 0;
                for (int _index = 0; _index < 3; _index++)
                {
                    var p1 = triangle[_index];
                    var p2 = triangle[((_index + 1) % 3)];

                    // Edge crossings and edge colours are found as in the int-row overload.
                    if (IntersectScanline(_currentRow, p1.activeManager, p1.dataPosition, p2.activeManager, p2.dataPosition, ref _shadingData[_indexHelper]))
                    {
                        _shadingR[_indexHelper] = p1.nextFilter + (p2.nextFilter - p1.nextFilter) * (_currentRow - p1.dataPosition) / (p2.dataPosition - p1.dataPosition);
                        _shadingG[_indexHelper] = p1.managerToken + (p2.managerToken - p1.managerToken) * (_currentRow - p1.dataPosition) / (p2.dataPosition - p1.dataPosition);
                        _shadingB[_indexHelper] = p1.parentVersion + (p2.parentVersion - p1.parentVersion) * (_currentRow - p1.dataPosition) / (p2.dataPosition - p1.dataPosition);
                        _indexHelper++;
                    }
                }

                if (_indexHelper == 2)
                {
                    int _fromX;
                    int _toX;
                    int _leftIndex;
                    int _rightIndex;

                    //left,right
                    if (_shadingData[0] < _shadingData[1])
                    {
                        _fromX = (int)(Math.Floor(_shadingData[0])); //from x
                        _toX = (int)(Math.Ceiling(_shadingData[1])); //to x
                        _leftIndex = 0;
                        _rightIndex = 1;
                    }
                    else
                    {
                        _fromX = (int)(Math.Floor(_shadingData[1])); //from x
                        _toX = (int)(Math.Ceiling(_shadingData[0])); //to x
                        _leftIndex = 1;
                        _rightIndex = 0;
                    }

                    int _leftPoint = _fromX;
                    int _rightPoint = _toX;

                    if (_leftPoint < 0)
                    {
                        _leftPoint = 0;
                    }

                    if (_rightPoint > _width)
                    {
                        _rightPoint = _width;
                    }

                    double _deltaR = (_shadingR[_rightIndex] - _shadingR[_leftIndex]) / (_toX - _fromX);
                    double _deltaG = (_shadingG[_rightIndex] - _shadingG[_leftIndex]) / (_toX - _fromX);
                    double _deltaB = (_shadingB[_rightIndex] - _shadingB[_leftIndex]) / (_toX - _fromX);

                    double _currentR = _shadingR[_leftIndex] + (_leftPoint - _fromX) * _deltaR;
                    double _currentG = _shadingG[_leftIndex] + (_leftPoint - _fromX) * _deltaG;
                    double _currentB = _shadingB[_leftIndex] + (_leftPoint - _fromX) * _deltaB;

                    for (int _x = _leftPoint; _x < _rightPoint; _x++)
                    {
                        _currentR = _currentR + _deltaR;
                        _currentG = _currentG + _deltaG;
                        _currentB = _currentB + _deltaB;

                        _colorBuffer[rBufferIndex] = (byte)((_currentR * 255) + 0.5d);
                        _colorBuffer[gBufferIndex] = (byte)((_currentG * 255) + 0.5d);
                        _colorBuffer[bBufferIndex] = (byte)((_currentB * 255) + 0.5d);

                        // Writes four bytes at offset x * 4 of the byte row.
                        Buffer.BlockCopy(_colorBuffer, 0, _bitmap[_currentRow], _x * 4, 4);
                    }
                }
            }
        }
        #endregion //LatticeFormGouraudShadedTriangleMeshes








        #region FunctionBasedShading

        /// <summary>
        /// Function-based fill for a surface that is not split into rows. The surface is tested for
        /// its int form first and then for its byte form, and pixel (x, y) lives at y * width + x
        /// in the single Bitmap array. A surface of neither kind is left untouched.
        /// </summary>
        internal static void OrderProject(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            //pattern matrix
            PdfMatrix _finalMatrix = GetShadingMatrix(shading, matrix);
            if (_finalMatrix == null)
            {
                return;
            }
            //domain
            PdfCosArray _parentRun = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (_parentRun.Length < 4)
            {
                return;
            }

            double _minX = _parentRun.GetElementAsNumber(0);
            double _maxX = _parentRun.GetElementAsNumber(1);
            double _minY = _parentRun.GetElementAsNumber(2);
            double _maxY = _parentRun.GetElementAsNumber(3);

            int _width = surface.Width;
            int _height = surface.Height;

            double[] _dataBuffer = new double[2];
            double[] _resultColor;
            byte[] _colorBuffer = new byte[4];
            _colorBuffer[3] = (byte)alpha;

            // Int form: one packed 0xAARRGGBB value per array element.
            PdfIntRenderingSurface _int32Surface = surface as PdfIntRenderingSurface;
            if (_int32Surface != null)
            {
                int[] _bitmap = _int32Surface.Bitmap;
                for (int _y = 0; _y < _height; _y++)
                {
                    for (int _x = 0; _x < _width; _x++)
                    {
                        double _fractionX = _x;
                        double _fractionY = _y;
                        // Both branches use the same pixel mapping and Domain test as the strip
                        // overloads; only the store differs.
                        _finalMatrix.TransformPoint(ref _fractionX, ref _fractionY);

                        if (_fractionX < _minX || _fractionX > _maxX || _fractionY < _minY || _fractionY > _maxY)
                        {
                            continue;
                        }

                        _dataBuffer[0] = _fractionX;
                        _dataBuffer[1] = _fractionY;
                        _resultColor = shading.CalculateColor(_dataBuffer);
                        shading.ColorSpace.ConvertToRgb(_resultColor, 0, _colorBuffer, 0, colorOptions);
                        // Same packing as the strip overload, indexed into the flat array.
                        _bitmap[_y * _width + _x] = (alpha << 24) + (_colorBuffer[0] << 16) + (_colorBuffer[1] << 8) + _colorBuffer[2];
                    }
                }

            }
            else
            {
                // Byte form: four bytes per pixel.
                PdfByteRenderingSurface _byteSurface = surface as PdfByteRenderingSurface;
                if (_byteSurface != null)
                {
                    byte[] _bitmap = _byteSurface.Bitmap;
                    for (int _y = 0; _y < _height; _y++)
                    {
                        for (int _x = 0; _x < _width; _x++)
                        {
                            double _fractionX = _x;
                            double _fractionY = _y;
                            _finalMatrix.TransformPoint(ref _fractionX, ref _fractionY);

                            if (_fractionX < _minX || _fractionX > _maxX || _fractionY < _minY || _fractionY > _maxY)
                            {
                                continue;
                            }

                            _dataBuffer[0] = _fractionX;
                            _dataBuffer[1] = _fractionY;
                            _resultColor = shading.CalculateColor(_dataBuffer);
                            shading.ColorSpace.ConvertToRgb(_resultColor, 0, _colorBuffer, 0, colorOptions);
                            // The pixel's byte offset is four times its element index.
                            Buffer.BlockCopy(_colorBuffer, 0, _bitmap, (_y * _width + _x) * 4, 4);
                        }
                    }
                }
            }
        }
        #endregion

        #region AxialShading

        /// <summary>
        /// Axial fill for a flat surface. The table's channel order is chosen from the surface
        /// type, and the shared fill loop writes through the untyped Array with Buffer.BlockCopy,
        /// which accepts both int and byte arrays.
        /// </summary>
        internal static void IncreaseStream(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray _coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (_coords == null || _coords.Length < 4)
            {
                return;
            }

            double _dx1 = _coords.GetElementAsNumber(0);
            double _dy1 = _coords.GetElementAsNumber(1);
            double _dx2 = _coords.GetElementAsNumber(2);
            double _dy2 = _coords.GetElementAsNumber(3);

            double _t0 = 0;
            double _t1 = 1;
            PdfCosArray _domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (_domain != null)
            {
                if (_domain.Length > 1)
                {
                    _t0 = _domain.GetElementAsNumber(0);
                    _t1 = _domain.GetElementAsNumber(1);
                }
            }

            int _width = surface.Width;
            int _height = surface.Height;

            double dyx = _dx2 - _dx1;
            double dyy = _dy2 - _dy1;
            double dd = dyx * dyx + dyy * dyy;

            PdfMatrix _finalMatrix = new PdfMatrix(matrix);
            _finalMatrix.Invert();

            // Stays null when the surface is neither int nor byte; the whole fill, including the
            // colour table, is then skipped.
            Array _bitmapShouldBe = null;
            int _bBufferIndex = 0;
            int _gBufferIndex = 0;
            int _rBufferIndex = 0;
            int _aBufferIndex = 0;

            // Int surfaces take B, G, R, A table entries, so copied bytes form 0xAARRGGBB values
            // on a little-endian machine.
            PdfIntRenderingSurface int32DataPosition = surface as PdfIntRenderingSurface;
            if (int32DataPosition != null)
            {
                _bitmapShouldBe = int32DataPosition.Bitmap;
                _aBufferIndex = 3;
                _rBufferIndex = 2;
                _gBufferIndex = 1;
                _bBufferIndex = 0;
            }
            else
            {
                // Byte surfaces take R, G, B, A table entries.
                PdfByteRenderingSurface bytesDataPosition = surface as PdfByteRenderingSurface;
                if (bytesDataPosition != null)
                {
                    _rBufferIndex = 0;
                    _gBufferIndex = 1;
                    _bBufferIndex = 2;
                    _aBufferIndex = 3;
                    _bitmapShouldBe = bytesDataPosition.Bitmap;
                }
            }

            // Table construction, projection and clamping match the strip overloads.
            if (_bitmapShouldBe != null)
            {
                const int epsilon = activeManager;

                double[] _dataBuffer = new double[1];
                double[] _valueBuffer;
                byte[] _shadingBuffer = new byte[epsilon * 4];
                byte[] _rgbBuffer = new byte[3];

                for (int _index = 0; _index < epsilon; _index++)
                {
                    _dataBuffer[0] = (_t1 - _t0) * _index / (double)epsilon + _t0;
                    _valueBuffer = shading.CalculateColor(_dataBuffer);
                    shading.ColorSpace.ConvertToRgb(_valueBuffer, 0, _rgbBuffer, 0, colorOptions);
                    _shadingBuffer[4 * _index + (_aBufferIndex)] = (byte)alpha;
                    _shadingBuffer[4 * _index + (_rBufferIndex)] = _rgbBuffer[0];
                    _shadingBuffer[4 * _index + (_gBufferIndex)] = _rgbBuffer[1];
                    _shadingBuffer[4 * _index + (_bBufferIndex)] = _rgbBuffer[2];
                }

                int _x;
                int _y;
                double _fractionX;
                double _fractionY;
                int _shadingIndex;

                for (_y = 0; _y < _height; _y++)
                {
                    for (_x = 0; _x < _width; _x++)
                    {
                        _fractionX = _x;
                        _fractionY = _y;
                        _finalMatrix.TransformPoint(ref _fractionX, ref _fractionY);
                        _shadingIndex = (int)((((_fractionX - _dx1) * dyx + (_fractionY - _dy1) * dyy) / dd) * (epsilon - 1));

                        if (_shadingIndex < 0)
                        {
                            if (shading.Extend[0])
                            {
                                _shadingIndex = 0;
                            }
                            else
                            {
                                continue;
                            }
                        }

                        if (_shadingIndex >= epsilon)
                        {
                            if (shading.Extend[1])
                            {
                                _shadingIndex = (epsilon - 1);
                            }
                            else
                            {
                                continue;
                            }

                        }

                        // (_y * _width + _x) * 4 is a byte offset for either array type: element
                        // index times four bytes per pixel.
                        Buffer.BlockCopy(_shadingBuffer, _shadingIndex * 4, _bitmapShouldBe, (_y * _width + _x) * 4, 4);
                    }
                }
            }
        }
        #endregion

        #region RadialShading

        /// <summary>
        /// Radial fill for a flat surface, combining the root selection of the strip overloads with
        /// the surface-type dispatch of the flat axial fill.
        /// </summary>
        internal static void AttachOutline(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray _coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (_coords == null || _coords.Length < 6)
            {
                return;
            }

            double _centerX0 = _coords.GetElementAsNumber(0);
            double _centerY0 = _coords.GetElementAsNumber(1);
            double _radius0 = _coords.GetElementAsNumber(2);
            double _centerX1 = _coords.GetElementAsNumber(3);
            double _centerY1 = _coords.GetElementAsNumber(4);
            double _radius1 = _coords.GetElementAsNumber(5);

            double _t0 = 0;
            double _t1 = 1;
            PdfCosArray _domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (_domain != null)
            {
                if (_domain.Length > 1)
                {
                    _t0 = _domain.GetElementAsNumber(0);
                    _t1 = _domain.GetElementAsNumber(1);
                }
            }

            // Zero selects the linear solution; otherwise the quadratic is solved per pixel.
            double dd = (_centerX0 - _centerX1) * (_centerX0 - _centerX1) + (_centerY0 - _centerY1) * (_centerY0 - _centerY1) - (_radius0 - _radius1) * (_radius0 - _radius1);
            int _width = surface.Width;
            int _height = surface.Height;

            PdfMatrix _finalMatrix = new PdfMatrix(matrix);
            _finalMatrix.Invert();

            //behaviors for case of small circles
            bool _extendCircle = false;
            if (_radius0 > _radius1)
            {
                if ((int)Math.Sqrt((_centerX0 - _centerX1) * (_centerX0 - _centerX1) + (_centerY0 - _centerY1) * (_centerY0 - _centerY1)) < _radius0 - _radius1)
                {
                    _extendCircle = true;
                }
            }

            // Stays null for an unsupported surface, in which case no table is built and nothing
            // is drawn.
            Array _bitmapShouldBe = null;
            int _bBufferIndex = 0;
            int _gBufferIndex = 0;
            int _rBufferIndex = 0;
            int _aBufferIndex = 0;

            PdfIntRenderingSurface int32DataPosition = surface as PdfIntRenderingSurface;
            if (int32DataPosition != null)
            {
                _bitmapShouldBe = int32DataPosition.Bitmap;
                _aBufferIndex = 3;
                _rBufferIndex = 2;
                _gBufferIndex = 1;
                _bBufferIndex = 0;
            }
            else
            {
                PdfByteRenderingSurface bytesDataPosition = surface as PdfByteRenderingSurface;
                if (bytesDataPosition != null)
                {
                    _rBufferIndex = 0;
                    _gBufferIndex = 1;
                    _bBufferIndex = 2;
                    _aBufferIndex = 3;
                    _bitmapShouldBe = bytesDataPosition.Bitmap;
                }
            }

            // Everything below assumes the channel positions were set together with the bitmap.
            if (_bitmapShouldBe != null)
            {
                const int epsilon = activeManager;

                double[] _dataBuffer = new double[1];
                double[] _valueBuffer;
                byte[] _shadingBuffer = new byte[epsilon * 4];
                byte[] _rgbBuffer = new byte[3];

                for (int _index = 0; _index < epsilon; _index++)
                {
                    _dataBuffer[0] = (_t1 - _t0) * _index / (double)epsilon + _t0;
                    _valueBuffer = shading.CalculateColor(_dataBuffer);
                    shading.ColorSpace.ConvertToRgb(_valueBuffer, 0, _rgbBuffer, 0, colorOptions);
                    _shadingBuffer[4 * _index + (_aBufferIndex)] = (byte)alpha;
                    _shadingBuffer[4 * _index + (_rBufferIndex)] = _rgbBuffer[0];
                    _shadingBuffer[4 * _index + (_gBufferIndex)] = _rgbBuffer[1];
                    _shadingBuffer[4 * _index + (_bBufferIndex)] = _rgbBuffer[2];
                }

                int _x;
                int _y;
                double _fractionX;
                double _fractionY;
                double _w;
                int _shadingIndex;
                double b;
                double delta;
                double sqrtDelta;
                double _w1;
                double _w2;

                for (_y = 0; _y < _height; _y++)
                {
                    for (_x = 0; _x < _width; _x++)
                    {
                        _fractionX = _x;
                        _fractionY = _y;
                        // Root computation and choice from here on match the strip overloads.
                        _finalMatrix.TransformPoint(ref _fractionX, ref _fractionY);

                        b = -2 * ((_fractionX - _centerX0) * (_centerX1 - _centerX0) + (_fractionY - _centerY0) * (_centerY1 - _centerY0) + _radius0 * (_radius1 - _radius0));

                        delta = (_fractionX - _centerX0) * (_fractionX - _centerX0) + (_fractionY - _centerY0) * (_fractionY - _centerY0) - _radius0 * _radius0;
                        if (dd == 0)
                        {
                            _w = -delta / b;
                        }
                        else
                        {
                            delta = b * b - 4 * dd * delta;
                            if (delta < 0)
                            {
                                continue;
                            }

                            sqrtDelta = Math.Sqrt(delta);
                            if (dd > 0)
                            {
                                _w1 = (-b - sqrtDelta) / (2 * dd);
                                _w2 = (-b + sqrtDelta) / (2 * dd);
                            }
                            else
                            {
                                _w2 = (-b - sqrtDelta) / (2 * dd);
                                _w1 = (-b + sqrtDelta) / (2 * dd);
                            }

                            if (_extendCircle)
                            {
                                if (_w1 < 0 && !shading.Extend[0])
                                {
                                    _w = _w2;
                                }
                                else
                                {
                                    _w = _w1;
                                }

                            }
                            else if (_w2 > 1 && !shading.Extend[1])
                            {
                                _w = _w1;
                            }
                            else
                            {
                                _w = _w2;
                            }

                            if (_radius0 + _w * (_radius1 - _radius0) < 0)
                            {
                                continue;
                            }
                        }

                        _shadingIndex = (int)(_w * (epsilon - 1));

                        if (_shadingIndex < 0)
                        {
                            if (shading.Extend[0])
                            {
                                _shadingIndex = 0;
                            }
                            else
                            {
                                continue;
                            }
                        }

                        if (_shadingIndex >= epsilon)
                        {
                            if (shading.Extend[1])
                            {
                                _shadingIndex = (epsilon - 1);
                            }
                            else
                            {
                                continue;
                            }

                        }
                        // Writes to the flat bitmap at the pixel's byte offset; the same
                        // arithmetic serves int and byte arrays.
                        Buffer.BlockCopy(_shadingBuffer, _shadingIndex * 4, _bitmapShouldBe, (_y * _width + _x) * 4, 4);
                    }
                }

            }
        }
        #endregion




        #region FreeFormGouraudShadedTriangleMeshes

        /// <summary>
        /// Free-form mesh fill for a flat surface; vertex reading matches the strip overloads, and
        /// FillTriangle picks the pixel layout.
        /// </summary>
        internal static void BuildPage(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            DatabaseAttribute _functionShading = new DatabaseAttribute();
            //invalid or not supported
            if (!_functionShading.EnableProject(shading))
            {
                return;
            }

            OutlineList[] _triangles = new OutlineList[] { new OutlineList(), new OutlineList(), new OutlineList() };

            // The window updates from the ExtractAction result exactly as in the strip overloads.
            while (!_functionShading.RebuildNetwork)
            {
                OutlineList _newTriangle = new OutlineList();
                int _extractResult = _functionShading.ExtractAction(_newTriangle, matrix, colorOptions);
                if (_extractResult == 0)
                {
                    _triangles[0] = _newTriangle;
                    for (int _i = 1; _i < 3; _i++)
                    {
                        _functionShading.ExtractAction(_triangles[_i], matrix, colorOptions);
                    }
                }
                else
                {
                    if (_extractResult == 1)
                    {
                        _triangles[0] = _triangles[1];
                    }

                    _triangles[1] = _triangles[2];
                    _triangles[2] = _newTriangle;
                }

                FillTriangle(surface, alpha, _triangles);
            }
        }
        #endregion

        #region LatticeFormGouraudShadedTriangleMeshes
        /// <summary>
        /// Lattice mesh fill for a flat surface; row pairing and triangle order match the strip
        /// overloads.
        /// </summary>
        internal static void SplitContext(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            int _verticesPerRow = (int)(shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0));
            //invalid mesh
            if (_verticesPerRow < 2 || _verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            DatabaseAttribute _coonsShading = new DatabaseAttribute();
            //invalid or not supported
            if (!_coonsShading.EnableProject(shading))
            {
                return;
            }

            //rows are alternate
            OutlineList[] _triangles = new OutlineList[(_verticesPerRow * 2)];

            for (int _index = 0; _index < _triangles.Length; _index++)
            {
                _triangles[_index] = new OutlineList();
            }

            if (!_coonsShading.HideActivator(_triangles, 0, _verticesPerRow, matrix, colorOptions))
            {
                return;
            }

            //even index is even column, odd index is odd column
            int _currentColumn = 0;
            int _currentRow;
            int _nextRow;
            //reference triangles for this context
            OutlineList[] _referenceTriangle;

            while (true)
            {
                _currentRow = _currentColumn * _verticesPerRow;
                _nextRow = (1 - _currentColumn) * _verticesPerRow;
                // A false result ends the fill after all complete row pairs have been drawn.
                if (!_coonsShading.HideActivator(_triangles, _nextRow, _verticesPerRow, matrix, colorOptions))
                {
                    return;
                }

                _referenceTriangle = new OutlineList[3];
                for (int _index = 1; _index < _verticesPerRow; _index++)
                {
                    _referenceTriangle[0] = _triangles[_currentRow + _index];
                    _referenceTriangle[1] = _triangles[_nextRow + _index - 1];
                    _referenceTriangle[2] = _triangles[_currentRow + _index - 1];

                    FillTriangle(surface, alpha, _referenceTriangle);

                    _referenceTriangle[2] = _triangles[_nextRow + _index];

                    FillTriangle(surface, alpha, _referenceTriangle);
                }

                _currentColumn = 1 - _currentColumn;
            }
        }

        /// <summary>
        /// FillTriangle for a flat surface. Scan conversion is the same as for strip surfaces, but
        /// the channel positions and the target array come from the surface type, and each pixel is
        /// written at byte offset (row * width + x) * 4.
        /// </summary>
        private static void FillTriangle(PdfRenderingSurface surface, int alpha, OutlineList[] triangle)
        {
            double _maxY = triangle[0].dataPosition;
            double _minY = triangle[0].dataPosition;

            for (int index = 1; index < 3; index++)
            {
                if (_maxY > triangle[index].dataPosition)
                {
                    _maxY = triangle[index].dataPosition;
                }

                if (_minY < triangle[index].dataPosition)
                {
                    _minY = triangle[index].dataPosition;
                }
            }

            if (_maxY == _minY)
            {
                return;
            }

            int _yFrom = (int)(Math.Floor(_maxY));
            int _yTo = (int)(Math.Ceiling(_minY));
            if (_yFrom < 0)
            {
                _yFrom = 0;
            }

            int _width = surface.Width;
            int _height = surface.Height;

            byte[] _colorBuffer = new byte[4];
            double[] _shadingData = new double[3];
            double[] _shadingR = new double[3];
            double[] _shadingG = new double[3];
            double[] _shadingB = new double[3];
            int _bBufferIndex = 0;
            int _gBufferIndex = 0;
            int _rBufferIndex = 0;
            int _aBufferIndex = 0;

            // Receives the int or byte bitmap from the type tests below.
            Array _bitmapShouldBe = null;

            PdfIntRenderingSurface int32DataPosition = surface as PdfIntRenderingSurface;
            if (int32DataPosition != null)
            {
                _bitmapShouldBe = int32DataPosition.Bitmap;
                _aBufferIndex = 3;
                _rBufferIndex = 2;
                _gBufferIndex = 1;
                _bBufferIndex = 0;
            }
            else
            {
                PdfByteRenderingSurface bytesDataPosition = surface as PdfByteRenderingSurface;
                if (bytesDataPosition != null)
                {
                    _rBufferIndex = 0;
                    _gBufferIndex = 1;
                    _bBufferIndex = 2;
                    _aBufferIndex = 3;
                    _bitmapShouldBe = bytesDataPosition.Bitmap;
                }
            }

            // Alpha goes into channel position 3, which is the same in both supported layouts.
            _colorBuffer[_aBufferIndex] = (byte)alpha;
            if (_yTo >= _height)
            {
                _yTo = _height - 1;
            }

            for (int _currentRow = _yFrom; _currentRow <= _yTo; _currentRow++)
            {

                int _indexHelper = 0;
                for (int _index = 0; _index < 3; _index++)
                {
                    var p1 = triangle[_index];
                    var p2 = triangle[((_index + 1) % 3)];

                    // Crossings and edge colours are found as in the strip overloads.
                    if (IntersectScanline(_currentRow, p1.activeManager, p1.dataPosition, p2.activeManager, p2.dataPosition, ref _shadingData[_indexHelper]))
                    {
                        _shadingR[_indexHelper] = p1.nextFilter + (p2.nextFilter - p1.nextFilter) * (_currentRow - p1.dataPosition) / (p2.dataPosition - p1.dataPosition);
                        _shadingG[_indexHelper] = p1.managerToken + (p2.managerToken - p1.managerToken) * (_currentRow - p1.dataPosition) / (p2.dataPosition - p1.dataPosition);
                        _shadingB[_indexHelper] = p1.parentVersion + (p2.parentVersion - p1.parentVersion) * (_currentRow - p1.dataPosition) / (p2.dataPosition - p1.dataPosition);
                        _indexHelper++;
                    }
                }

                if (_indexHelper == 2)
                {
                    int _fromX;
                    int _toX;
                    int _leftIndex;
                    int _rightIndex;

                    //left,right
                    if (_shadingData[0] < _shadingData[1])
                    {
                        _fromX = (int)(Math.Floor(_shadingData[0])); //from x
                        _toX = (int)(Math.Ceiling(_shadingData[1])); //to x
                        _leftIndex = 0;
                        _rightIndex = 1;
                    }
                    else
                    {
                        _fromX = (int)(Math.Floor(_shadingData[1])); //from x
                        _toX = (int)(Math.Ceiling(_shadingData[0])); //to x
                        _leftIndex = 1;
                        _rightIndex = 0;
                    }

                    int _leftPoint = _fromX;
                    int _rightPoint = _toX;

                    if (_leftPoint < 0)
                    {
                        _leftPoint = 0;
                    }

                    if (_rightPoint > _width)
                    {
                        _rightPoint = _width;
                    }

                    double _deltaR = (_shadingR[_rightIndex] - _shadingR[_leftIndex]) / (_toX - _fromX);
                    double _deltaG = (_shadingG[_rightIndex] - _shadingG[_leftIndex]) / (_toX - _fromX);
                    double _deltaB = (_shadingB[_rightIndex] - _shadingB[_leftIndex]) / (_toX - _fromX);

                    double _currentR = _shadingR[_leftIndex] + (_leftPoint - _fromX) * _deltaR;
                    double _currentG = _shadingG[_leftIndex] + (_leftPoint - _fromX) * _deltaG;
                    double _currentB = _shadingB[_leftIndex] + (_leftPoint - _fromX) * _deltaB;

                    for (int _x = _leftPoint; _x < _rightPoint; _x++)
                    {
                        _currentR = _currentR + _deltaR;
                        _currentG = _currentG + _deltaG;
                        _currentB = _currentB + _deltaB;

                        _colorBuffer[_rBufferIndex] = (byte)((_currentR * 255) + 0.5d);
                        _colorBuffer[_gBufferIndex] = (byte)((_currentG * 255) + 0.5d);
                        _colorBuffer[_bBufferIndex] = (byte)((_currentB * 255) + 0.5d);

                        // One block copy serves both array types because the offset is counted in
                        // bytes.
                        Buffer.BlockCopy(_colorBuffer, 0, _bitmapShouldBe, (_currentRow * _width + _x) * 4, 4);
                    }

                }
            }
        }
        #endregion

        #endregion
    }
}
