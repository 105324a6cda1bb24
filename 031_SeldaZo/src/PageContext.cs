/*
 * Rasterizes PDF shading dictionaries into pixel buffers. One family evaluates a two-input
 * function at every pixel inside its Domain. Two families build a 256-entry colour table and index
 * it by each pixel's position along an axis or between two circles. The mesh readers pull vertices
 * through DeviceScope and fill each triangle with PublishConnection, a scanline filler that
 * interpolates three colour values linearly. Every pixel is mapped back from device space by
 * inverting Ctm, and each kind has three overloads: row-jagged int strips, row-jagged byte strips,
 * and a flat PdfRenderingSurface whose bitmap type is chosen at run time.
 */
using System;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    /// <summary>
    /// Holds only static helpers; the instance constructor creates an object with no state, and
    /// callers use the internal static entry points directly.
    /// </summary>
    internal class PageContext
    {
        /// <summary>
        /// Size of the colour lookup tables built by ConnectStub and ViewIcon. A shading parameter
        /// s becomes an index through (int)(s * 255), so s from 0 to 1 lands on entries 0 to 255;
        /// each table holds N * 4 bytes, four per entry.
        /// </summary>
        internal const int N = 256;

        public PageContext()
        {
        }

        // Calculates and returns matrix as if DomainMatrix alwasy is exist.
        static PdfMatrix CopyFunction(GraphicShading Shading, PdfMatrix Ctm)
        {
            // Starts from a default PdfMatrix and replaces it only when the shading dictionary
            // carries a Matrix array, taking its first six numbers in order.
            PdfMatrix originMatrix = new PdfMatrix();

            PdfCosArray matrix;
            matrix = Shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (matrix != null)
                originMatrix = new PdfMatrix(matrix.GetElementAsNumber(0), matrix.GetElementAsNumber(1), matrix.GetElementAsNumber(2), matrix.GetElementAsNumber(3), matrix.GetElementAsNumber(4), matrix.GetElementAsNumber(5));

            // Inverts Ctm and the shading matrix and multiplies the two inverses, giving the
            // mapping from a device pixel back to the function's domain coordinates that
            // EnableControl applies to every pixel.
            PdfMatrix targetMatrix = new PdfMatrix(Ctm);
            targetMatrix.Invert();
            PdfMatrix originMatrix2 = new PdfMatrix(originMatrix);
            originMatrix2.Invert();
            targetMatrix.Multiply(originMatrix2, true);

            return targetMatrix;
        }

        /// <summary>
        /// Finds where the edge from (q, z1) to (q1, z2) crosses row Z. It returns false for a
        /// horizontal edge or when Z lies outside the edge's span of rows, and both end rows count
        /// as inside. The crossing is linear: for the edge (10, 0) to (20, 10) and Z = 5, q2 = 10 +
        /// (20 - 10) * (5 - 0) / (10 - 0) = 15. q2 is written only when true is returned, which
        /// lets PublishConnection fill its crossing slots in order.
        /// </summary>
        static bool ReplacePartition(int Z, double q, double z1, double q1, double z2, ref double q2)
        {
            // A horizontal edge would divide by zero below, and the other two edges of the
            // triangle already bound that row.
            if (z1 == z2)
                return false;

            // The edge may run upward or downward, so the range test puts the two end rows in
            // order first.
            if (z1 < z2)
            {
                if (Z < z1 || Z > z2)
                    return false;
            }
            else
            {
                if (Z < z2 || Z > z1)
                    return false;
            }

            q2 = q + (q1 - q) * (Z - z1) / (z2 - z1);
            return true;
        }
        /// <summary>
        /// Fills a strip of packed int pixels from a shading whose function takes a two-number
        /// point. Each pixel's integer coordinates are mapped through the matrix from CopyFunction,
        /// and only points inside the Domain rectangle are coloured, so every other pixel keeps its
        /// previous value. Each in-range pixel costs one function evaluation and one colour
        /// conversion.
        /// </summary>
        internal static void EnableControl(GraphicShading Shading, PdfStripRenderingSurface<int> RS, PdfMatrix Ctm, int Alpha, int version)
        {
            PdfMatrix _targetMatrix = CopyFunction(Shading, Ctm);
            if (_targetMatrix == null)
                return;

            PdfCosArray domain;
            // Domain defaults to the unit square [0 1 0 1] when absent, and a Domain with fewer
            // than four numbers draws nothing. Its entries are read as x minimum, x maximum, y
            // minimum and y maximum.
            domain = Shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
                return;

            double q =  domain.GetElementAsNumber(0);
            double z =  domain.GetElementAsNumber(1);
            double q1 = domain.GetElementAsNumber(2);
            double z1 = domain.GetElementAsNumber(3);

            var width =  RS.Width;
            var height = RS.Height;

            // The scratch buffers are allocated once and reused for every pixel: the two-number
            // input point and the colour bytes.
            double[] _falloff = new double[2];
            double[] _edge;
            byte[] _color = new byte[4];

            // Byte 3 is preset to Alpha. This int overload packs Alpha directly into the pixel
            // value instead of reading the byte back.
            _color[3] = (byte)Alpha;

            var Bitmap = RS.Bitmap;
            for (int R = 0; R < height; R++)
            {
                for (int q0 = 0; q0 < width; q0++)
                {
                    double dq = q0;
                    double rq = R;
                    // Pixel coordinates are used as whole numbers with no half-pixel offset, and
                    // the matrix turns them into domain coordinates in place.
                    _targetMatrix.TransformPoint(ref dq, ref rq);

                    // The test is inclusive, so a point exactly on the Domain boundary is drawn.
                    // For Domain [0 1 0 1], a point mapping to (1, 0.5) is drawn and one mapping
                    // to (1.01, 0.5) is not.
                    if (!(dq < q || dq > z || rq < q1 || rq > z1))
                    {

                        _falloff[0] = dq;
                        _falloff[1] = rq;

                        _edge = Shading.CalculateColor(_falloff);
                        Shading.ColorSpace.ConvertToRgb(_edge, 0, _color, 0, version);
                        // Puts Alpha in the top byte, with converted bytes 0, 1 and 2 in bits
                        // 16-23, 8-15 and 0-7. Bitmap[R] is one row of the strip.
                        Bitmap[R][q0] = (Alpha << 24) + (_color[0] << 16) + (_color[1] << 8) + _color[2];
                    }
                }
            }
        }
        /// <summary>
        /// Uses the same per-pixel evaluation as the int strip overload, but each pixel is four
        /// consecutive bytes within its row.
        /// </summary>
        internal static void EnableControl(GraphicShading Shading, PdfStripRenderingSurface<byte> RS, PdfMatrix Ctm, int Alpha, int version)
        {
            PdfMatrix _targetMatrix = CopyFunction(Shading, Ctm);
            if (_targetMatrix == null)
                return;

            PdfCosArray domain;

            domain = Shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
                return;

            double q =  domain.GetElementAsNumber(0);
            double z = domain.GetElementAsNumber(1);
            double q1 = domain.GetElementAsNumber(2);
            double z1 = domain.GetElementAsNumber(3);

            var width = RS.Width;
            var height = RS.Height;

            double[] _falloff = new double[2];
            double[] _edge;
            byte[] _color = new byte[4];

            _color[3] = (byte)Alpha;

            var Bitmap = RS.Bitmap;
            for (int R = 0; R < height; R++)
            {
                for (int q0 = 0; q0 < width; q0++)
                {
                    double dq = q0;
                    double rq = R;
                    _targetMatrix.TransformPoint(ref dq, ref rq);

                    if (!(dq < q || dq > z || rq < q1 || rq > z1))
                    {
                        _falloff[0] = dq;
                        _falloff[1] = rq;

                        _edge = Shading.CalculateColor(_falloff);
                        Shading.ColorSpace.ConvertToRgb(_edge, 0, _color, 0, version);
                        // Copies all four bytes of _color, including byte 3 set to Alpha before
                        // the loop, to the pixel at byte offset q0 * 4 of row R.
                        Buffer.BlockCopy(_color, 0, Bitmap[R], q0 * 4, 4);
                    }
                }
            }
        }
        /// <summary>
        /// Draws an axial gradient. Coords gives the axis from (q, z) to (q1, z1), each pixel's
        /// position is projected onto that axis, and the resulting parameter picks one of N
        /// precomputed colours. Missing Coords, or fewer than four numbers, draws nothing.
        /// </summary>
        internal static void ConnectStub(GraphicShading Shading, PdfStripRenderingSurface<int> RS, PdfMatrix Ctm, int Alpha, int version)
        {
            PdfCosArray coords;
            coords = Shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
                return;

            double q = coords.GetElementAsNumber(0);
            double z = coords.GetElementAsNumber(1);
            double q1 = coords.GetElementAsNumber(2);
            double z1 = coords.GetElementAsNumber(3);

            // The function's input range defaults to 0 to 1. A Domain with fewer than two numbers
            // is ignored and the default kept.
            double t0 = 0;
            double t1 = 1;
            PdfCosArray domain;

            domain = Shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            int RSWidth = RS.Width;
            int RSHeight = RS.Height;

            // dk is the squared axis length, so the projection below needs no square root.
            double dqd = (q1 - q);
            double dqr = (z1 - z);
            double dk = dqd * dqd + dqr * dqr;

            // The inverse of Ctm maps device pixels back into shading space, where Coords is
            // defined.
            PdfMatrix targetMatrix = new PdfMatrix(Ctm);
            targetMatrix.Invert();

            var p = RS.Bitmap;

            // These are byte positions within one int pixel. The first converted byte goes to
            // position 2, the second to 1, the third to 0 and Alpha to 3. On little-endian
            // hardware this matches the (Alpha << 24) + (byte0 << 16) + (byte1 << 8) + byte2
            // packing used by EnableControl.
            const int a = 3;
            const int R = 2;
            const int g = 1;
            const int b = 0;

            double[] t = new double[1];
            double[] fct;
            byte[] _colors = new byte[N * 4];
            byte[] color = new byte[3];
            // Samples the function N times across the Domain, with entry T evaluated at t = t0 +
            // (t1 - t0) * T / 256. With Domain [0 1], entry 128 is evaluated at 0.5 and entry 255
            // at 255 / 256. Building the table once replaces a function call and a conversion per
            // pixel with a four-byte copy.
            for (int T = 0; T < N; T++)
            {
                t[0] = (t1 - t0) * T / (N) + t0;
                fct = Shading.CalculateColor(t);
                Shading.ColorSpace.ConvertToRgb(fct, 0, color, 0, version);

                _colors[4 * T + a] = (byte)Alpha;
                _colors[4 * T + R] = color[0];
                _colors[4 * T + g] = color[1];
                _colors[4 * T + b] = color[2];
            }

            for (int uq = 0; uq < RSHeight; uq++)
            {
                for (int x = 0; x < RSWidth; x++)
                {
                    double dx = x;
                    double dq = uq;
                    targetMatrix.TransformPoint(ref dx, ref dq);

                    // Projects the point onto the axis as s = ((p - start) · axis) / |axis|²,
                    // which is 0 at the start point and 1 at the end, then scales by 255 and
                    // truncates. For an axis from (0, 0) to (100, 0) and a point at (50, 30), s =
                    // 5000 / 10000 = 0.5 and the index is 127. The perpendicular offset has no
                    // effect.
                    int falloff = (int)((((dx - q) * dqd + (dq - z) * dqr) / dk) * 255);

                    // Points before the start get the first colour only if Extend[0] is set;
                    // otherwise they are left untouched. Past the table end, Extend[1] decides the
                    // same way and clamps to the last entry.
                    if (falloff < 0)
                    {
                        if (!Shading.Extend[0])
                            continue;
                        falloff = 0;
                    }
                    else if (falloff >= N)
                    {
                        if (!Shading.Extend[1])
                            continue;
                        falloff = N - 1;
                    }

                    // Copies the four bytes of table entry falloff into the pixel's int in row uq.
                    // BlockCopy offsets count bytes, so x * 4 addresses the int at index x.
                    Buffer.BlockCopy(_colors, falloff * 4, p[uq], x * 4, 4);

                }
            }
        }
        /// <summary>
        /// Byte-strip form of the axial gradient. It uses the same projection and table, with the
        /// three converted bytes at positions 0 to 2 of each pixel and Alpha at 3.
        /// </summary>
        internal static void ConnectStub(GraphicShading Shading, PdfStripRenderingSurface<byte> RS, PdfMatrix Ctm, int Alpha, int version)
        {
            PdfCosArray coords;
            coords = Shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
                return;

            double q = coords.GetElementAsNumber(0);
            double z = coords.GetElementAsNumber(1);
            double q1 = coords.GetElementAsNumber(2);
            double z1 = coords.GetElementAsNumber(3);

            double t0 = 0;
            double t1 = 1;
            PdfCosArray domain;

            domain = Shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            int RSWidth = RS.Width;
            int RSHeight = RS.Height;

            double dqd = (q1 - q);
            double dqr = (z1 - z);
            double dk = dqd * dqd + dqr * dqr;

            PdfMatrix targetMatrix = new PdfMatrix(Ctm);
            targetMatrix.Invert();

            var Bitmap = RS.Bitmap;

            const int b = 0;
            const int g = 1;
            const int R = 2;
            const int a = 3;

            double[] t = new double[1];
            double[] fct;
            byte[] _colors = new byte[N * 4];
            byte[] color = new byte[3];
            for (int T = 0; T < N; T++)
            {
                t[0] = (t1 - t0) * T / (N) + t0;
                fct = Shading.CalculateColor(t);
                Shading.ColorSpace.ConvertToRgb(fct, 0, color, 0, version);

                _colors[4 * T + a] = (byte)Alpha;
                _colors[4 * T + b] = color[0];
                _colors[4 * T + g] = color[1];
                _colors[4 * T + R] = color[2];
            }

            for (int uq = 0; uq < RSHeight; uq++)
            {
                for (int x = 0; x < RSWidth; x++)
                {
                    double dx = x;
                    double dq = uq;
                    targetMatrix.TransformPoint(ref dx, ref dq);

                    int falloff = (int)((((dx - q) * dqd + (dq - z) * dqr) / dk) * 255);

                    if (falloff < 0)
                    {
                        if (!Shading.Extend[0])
                            continue;
                        falloff = 0;
                    }
                    else if (falloff >= N)
                    {
                        if (!Shading.Extend[1])
                            continue;
                        falloff = N - 1;
                    }

                    // Row uq holds four bytes per pixel, so pixel x starts at byte x * 4.
                    Buffer.BlockCopy(_colors, falloff * 4, Bitmap[uq], x * 4, 4);

                }
            }
        }
        /// <summary>
        /// Draws a radial gradient between a start circle (q, z, radius r1) and an end circle (q2,
        /// z2, radius r2). For each pixel it solves for the parameter s at which the interpolated
        /// circle passes through the pixel; that circle is centred at start + s * (end - start)
        /// with radius r1 + s * (r2 - r1). The result indexes the same kind of N-entry colour table
        /// as ConnectStub. Coords with fewer than six numbers draws nothing.
        /// </summary>
        internal static void ViewIcon(GraphicShading Shading, PdfStripRenderingSurface<int> RS, PdfMatrix Ctm, int Alpha, int version)
        {
            PdfCosArray coords;

            coords = Shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6)
                return;

            double q = coords.GetElementAsNumber(0);
            double z = coords.GetElementAsNumber(1);
            double r1 = coords.GetElementAsNumber(2);
            double q2 = coords.GetElementAsNumber(3);
            double z2 = coords.GetElementAsNumber(4);
            double r2 = coords.GetElementAsNumber(5);

            double t0 = 0;
            double t1 = 1;
            PdfCosArray domain;

            domain = Shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            // This is the quadratic coefficient of s: the squared distance between the centres
            // minus the squared radius difference. It is zero when the centre distance equals the
            // radius difference, and the equation then becomes linear.
            double dnodeU = (q - q2) * (q - q2) + (z - z2) * (z - z2) - (r1 - r2) * (r1 - r2);

            int RSWidth = RS.Width;
            int RSHeight = RS.Height;

            PdfMatrix targetMatrix = new PdfMatrix(Ctm);
            targetMatrix.Invert();

            var p = RS.Bitmap;

            // _end is set when the end circle is smaller and lies inside the start circle. The
            // test truncates the centre distance to a whole number and checks it is less than r1 -
            // r2. In that layout the smaller root is preferred below; otherwise the larger one is.
            bool _end = false;
            if (r1 > r2)
            {
                if ((int)Math.Sqrt((q - q2) * (q - q2) + (z - z2) * (z - z2)) < (r1 - r2))
                {
                    _end = true;
                }
            }
            const int a = 3;
            const int R = 2;
            const int g = 1;
            const int b = 0;
            double[] t = new double[1];
            double[] fct;
            byte[] _colors = new byte[N * 4];
            byte[] color = new byte[3];
            for (int T = 0; T < N; T++)
            {
                // Builds the same table as ConnectStub: entry T holds the colour at t0 + (t1 - t0)
                // * T / 256.
                t[0] = (t1 - t0) * T / N + t0;
                fct = Shading.CalculateColor(t);
                Shading.ColorSpace.ConvertToRgb(fct, 0, color, 0, version);

                _colors[4 * T + a] = (byte)Alpha;
                _colors[4 * T + R] = color[0];
                _colors[4 * T + g] = color[1];
                _colors[4 * T + b] = color[2];
            }

            for (int uq = 0; uq < RSHeight; uq++)
            {
                for (int x = 0; x < RSWidth; x++)
                {
                    double dx = x;
                    double dq = uq;
                    targetMatrix.TransformPoint(ref dx, ref dq);

                    // dq3 and dq4 are the linear and constant coefficients of A·s² + B·s + C = 0,
                    // with A = dnodeU. They come from expanding |p - centre(s)|² = radius(s)².
                    // Example: start circle at (0, 0) with radius 0, end circle at (0, 0) with
                    // radius 100, point (50, 0), giving A = -10000, B = 0 and C = 2500.
                    double dq3 = -2 * ((dx - q) * (q2 - q) + (dq - z) * (z2 - z) + r1 * (r2 - r1));
                    double dq4 = (dx - q) * (dx - q) + (dq - z) * (dq - z) - r1 * r1;

                    double __q;
                    // With no quadratic term, the single root is -C / B.
                    if (dnodeU == 0)
                        __q = -dq4 / dq3;
                    else
                    {
                        // A negative discriminant means no circle in the family passes through the
                        // point, so the pixel is left untouched. Continuing the example, 0 - 4 *
                        // (-10000) * 2500 = 100000000, whose square root is 10000.
                        double _z = dq3 * dq3 - 4 * dnodeU * dq4;
                        if (_z < 0)
                            continue;
                        double _q = Math.Sqrt(_z);
                        double _f, _fT;
                        // The two branches keep _fT as the larger root and _f as the smaller
                        // whatever the sign of dnodeU, because dividing by a negative 2 * dnodeU
                        // reverses the order. In the example dnodeU < 0, so _fT = (0 - 10000) /
                        // (-20000) = 0.5 and _f = -0.5.
                        if (dnodeU > 0)
                        {
                            _f = (-dq3 - _q) / (2 * dnodeU);
                            _fT = (-dq3 + _q) / (2 * dnodeU);
                        }
                        else
                        {
                            _fT = (-dq3 - _q) / (2 * dnodeU);
                            _f = (-dq3 + _q) / (2 * dnodeU);
                        }
                        // Normally takes the larger parameter, falling back to the smaller when
                        // the larger is past 1 and Extend[1] is off. When _end is set, it takes
                        // the smaller parameter, falling back to the larger when the smaller is
                        // below 0 and Extend[0] is off. The example takes 0.5.
                        if (_end)
                        {
                            if (_f < 0 && !Shading.Extend[0])
                                __q = _fT;
                            else
                                __q = _f;
                        }
                        else
                        {
                            if (_fT > 1 && !Shading.Extend[1])
                                __q = _f;
                            else
                                __q = _fT;
                        }
                        // A parameter whose interpolated radius is negative gives no real circle,
                        // so the pixel is skipped. In the example 0 + 0.5 * 100 = 50 passes.
                        if (r1 + __q * (r2 - r1) < 0)
                            continue;
                    }

                    // Scales the parameter to a table index; the example gives (int)(0.5 * 255) =
                    // 127. Out-of-range indexes follow Extend as in ConnectStub, with values past
                    // the end clamped to 255, the last entry.
                    int falloff = (int)(__q * 255);
                    if (falloff < 0)
                    {
                        if (!Shading.Extend[0])
                            continue;
                        falloff = 0;
                    }
                    if (falloff >= N)
                    {
                        if (!Shading.Extend[1])
                            continue;
                        falloff = 255;
                    }

                    Buffer.BlockCopy(_colors, falloff * 4, p[uq], x * 4, 4);
                }

            }
        }
        /// <summary>
        /// Byte-strip form of the radial gradient with the same root selection. The table stores
        /// the three converted bytes at positions 0 to 2 and Alpha at 3.
        /// </summary>
        internal static void ViewIcon(GraphicShading Shading, PdfStripRenderingSurface<byte> RS, PdfMatrix Ctm, int Alpha, int version)
        {
            PdfCosArray coords;

            coords = Shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6)
                return;

            double q = coords.GetElementAsNumber(0);
            double z = coords.GetElementAsNumber(1);
            double r1 = coords.GetElementAsNumber(2);
            double q2 = coords.GetElementAsNumber(3);
            double z2 = coords.GetElementAsNumber(4);
            double r2 = coords.GetElementAsNumber(5);

            double t0 = 0;
            double t1 = 1;
            PdfCosArray domain;

            domain = Shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            double dnodeU = (q - q2) * (q - q2) + (z - z2) * (z - z2) - (r1 - r2) * (r1 - r2);

            int RSWidth = RS.Width;
            int RSHeight = RS.Height;

            PdfMatrix targetMatrix = new PdfMatrix(Ctm);
            targetMatrix.Invert();

            var p = RS.Bitmap;

            bool _end = false;
            if (r1 > r2)
            {
                if ((int)(Math.Sqrt((q - q2) * (q - q2) + (z - z2) * (z - z2))) < (r1 - r2))
                {
                    _end = true;
                }
            }

            const int a = 3;
            const int R = 2;
            const int g = 1;
            const int b = 0;

            double[] t = new double[1];
            double[] fct;
            byte[] _colors = new byte[N * 4];
            byte[] color = new byte[3];
            for (int T = 0; T < N; T++)
            {
                t[0] = (t1 - t0) * T / N + t0;
                fct = Shading.CalculateColor(t);
                Shading.ColorSpace.ConvertToRgb(fct, 0, color, 0, version);

                _colors[4 * T + a] = (byte)Alpha;
                _colors[4 * T + b] = color[0];
                _colors[4 * T + g] = color[1];
                _colors[4 * T + R] = color[2];
            }

            for (int uq = 0; uq < RSHeight; uq++)
            {
                for (int x = 0; x < RSWidth; x++)
                {
                    double dx = x;
                    double dq = uq;
                    targetMatrix.TransformPoint(ref dx, ref dq);

                    double dq3 = -2 * ((dx - q) * (q2 - q) + (dq - z) * (z2 - z) + r1 * (r2 - r1));
                    double dq4 = (dx - q) * (dx - q) + (dq - z) * (dq - z) - r1 * r1;

                    double __q;

                    if (dnodeU == 0)
                        __q = -dq4 / dq3;
                    else
                    {
                        double _z = dq3 * dq3 - 4 * dnodeU * dq4;
                        if (_z < 0)
                            continue;
                        double _q = Math.Sqrt(_z);
                        double _f, _fT;
                        if (dnodeU > 0)
                        {
                            _f = (-dq3 - _q) / (2 * dnodeU);
                            _fT = (-dq3 + _q) / (2 * dnodeU);
                        }
                        else
                        {
                            _fT = (-dq3 - _q) / (2 * dnodeU);
                            _f = (-dq3 + _q) / (2 * dnodeU);
                        }
                        if (_end)
                        {
                            if (_f < 0 && !Shading.Extend[0])
                                __q = _fT;
                            else
                                __q = _f;
                        }
                        else
                        {
                            if (_fT > 1 && !Shading.Extend[1])
                                __q = _f;
                            else
                                __q = _fT;
                        }
                        if (r1 + __q * (r2 - r1) < 0)
                            continue;
                    }

                    int falloff = (int)(__q * 255);
                    if (falloff < 0)
                    {
                        if (!Shading.Extend[0])
                            continue;
                        falloff = 0;
                    }
                    if (falloff >= N)
                    {
                        if (!Shading.Extend[1])
                            continue;
                        falloff = 255;
                    }

                    Buffer.BlockCopy(_colors, falloff * 4, p[uq], x * 4, 4);
                }

            }
        }

        /// <summary>
        /// Draws a free-form triangle mesh. ChangePage prepares DeviceScope from the shading, and a
        /// false result ends the method. Each AllocateBitmap call then fills one vertex and returns
        /// its flag. The loop runs until SortStub becomes true, drawing one triangle per pass.
        /// </summary>
        internal static void TestCondition(GraphicShading Shading, PdfStripRenderingSurface<int> RS, PdfMatrix Ctm, int Alpha, int version)
        {
            DeviceScope dt = new DeviceScope();

            if (!dt.ChangePage(Shading))
                return;

            // Three vertex slots hold the current triangle and are rearranged as each new vertex
            // arrives.
            SolutionLayout[] vertices = new SolutionLayout[3] { new SolutionLayout(), new SolutionLayout(), new SolutionLayout() };

            while (!dt.SortStub)
            {
                SolutionLayout vector = new SolutionLayout();

                // Flag 0 starts a new triangle: this vertex plus two more read straight away into
                // slots 1 and 2. Flag 1 keeps the last two vertices, giving (v1, v2, new), and any
                // other flag keeps the first and last, giving (v0, v2, new). After triangle (A, B,
                // C), a vertex D with flag 1 gives (B, C, D) and with flag 2 gives (A, C, D).
                int _s = dt.AllocateBitmap(vector, Ctm, version);
                if (_s == 0)
                {
                    vertices[0] = vector;
                    for (int uq = 1; uq < 3; uq++)
                        dt.AllocateBitmap(vertices[uq], Ctm, version);
                }
                else
                {
                    if (_s == 1)
                        vertices[0] = vertices[1];
                    vertices[1] = vertices[2];
                    vertices[2] = vector;
                }
                // The assembled triangle is drawn immediately, because the slots are rearranged
                // again on the next vertex.
                PublishConnection(RS, Alpha, vertices);
            }
        }
        /// <summary>
        /// Byte-strip twin of the int mesh reader; only the PublishConnection overload it calls
        /// differs.
        /// </summary>
        internal static void TestCondition(GraphicShading Shading, PdfStripRenderingSurface<byte> RS, PdfMatrix Ctm, int Alpha, int version)
        {
            DeviceScope dt = new DeviceScope();

            if (!dt.ChangePage(Shading))
                return;

            SolutionLayout[] vertices = new SolutionLayout[3] { new SolutionLayout(), new SolutionLayout(), new SolutionLayout() };

            while (!dt.SortStub)
            {
                SolutionLayout vector = new SolutionLayout();

                int _s = dt.AllocateBitmap(vector, Ctm, version);
                if (_s == 0)
                {
                    vertices[0] = vector;
                    for (int uq = 1; uq < 3; uq++)
                        dt.AllocateBitmap(vertices[uq], Ctm, version);
                }
                else
                {
                    if (_s == 1)
                        vertices[0] = vertices[1];
                    vertices[1] = vertices[2];
                    vertices[2] = vector;
                }
                PublishConnection(RS, Alpha, vertices);
            }
        }
        /// <summary>
        /// Draws a lattice mesh. VerticesPerRow vertices are read per row, and each pair of
        /// neighbouring rows is split into two triangles per column gap. Fewer than two vertices
        /// per row, or a failed ChangePage, draws nothing, and drawing stops once TestVector
        /// returns false.
        /// </summary>
        internal static void FindStub(GraphicShading Shading, PdfStripRenderingSurface<int> RS, PdfMatrix Ctm, int Alpha, int version)
        {
            int _s = (int)Shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (_s < 2)
                return;

            DeviceScope dt = new DeviceScope();
            if (!dt.ChangePage(Shading))
                return;

            // Two rows of storage are used alternately: one half holds the previous row and the
            // other receives the next. With _s = 3, the halves are indexes 0-2 and 3-5.
            SolutionLayout[] vertices = new SolutionLayout[_s * 2];
            for (int uq = 0; uq < vertices.Length; uq++)
                vertices[uq] = new SolutionLayout();

            // Reads the first row into the lower half before any triangle can be formed.
            if (!dt.TestVector(vertices, 0, _s, Ctm, version))
                return;

            int IQ = 0;

            while (true)
            {
                // IQ1 is the start of the previous row and IQ0 is where the next row is read, so
                // each read overwrites the row no longer needed. With _s = 3, the first pass has
                // the previous row at 0 and the new row at 3; after IQ flips, the previous row is
                // at 3 and the new one at 0.
                int IQ1 = IQ * _s;
                int IQ0 = (1 - IQ) * _s;

                // A false result ends the mesh, and the row being read is never paired with the
                // previous one.
                if (!dt.TestVector(vertices, IQ0, _s, Ctm, version))
                    return;

                SolutionLayout[] vv = new SolutionLayout[3];

                // Each column gap becomes triangles (prev[uq], next[uq - 1], prev[uq - 1]) and
                // (prev[uq], next[uq - 1], next[uq]). vv can be reused because PublishConnection
                // reads the three vertices only during the call.
                for (int uq = 1; uq < _s; uq++)
                {
                    vv[0] = vertices[IQ1 + uq];
                    vv[1] = vertices[IQ0 + uq - 1];
                    vv[2] = vertices[IQ1 + uq - 1];

                    PublishConnection(RS, Alpha, vv);

                    vv[2] = vertices[IQ0 + uq];

                    PublishConnection(RS, Alpha, vv);
                }

                IQ = 1 - IQ;
            }
        }
        /// <summary>
        /// Byte-strip twin of the int lattice reader.
        /// </summary>
        internal static void FindStub(GraphicShading Shading, PdfStripRenderingSurface<byte> RS, PdfMatrix Ctm, int Alpha, int version)
        {
            int _s = (int)Shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (_s < 2)
                return;

            DeviceScope dt = new DeviceScope();
            if (!dt.ChangePage(Shading))
                return;

            SolutionLayout[] vertices = new SolutionLayout[_s * 2];
            for (int uq = 0; uq < vertices.Length; uq++)
                vertices[uq] = new SolutionLayout();

            if (!dt.TestVector(vertices, 0, _s, Ctm, version))
                return;

            int IQ = 0;

            while (true)
            {
                int IQ1 = IQ * _s;
                int IQ0 = (1 - IQ) * _s;

                if (!dt.TestVector(vertices, IQ0, _s, Ctm, version))
                    return;

                SolutionLayout[] vv = new SolutionLayout[3];

                for (int uq = 1; uq < _s; uq++)
                {
                    vv[0] = vertices[IQ1 + uq];
                    vv[1] = vertices[IQ0 + uq - 1];
                    vv[2] = vertices[IQ1 + uq - 1];

                    PublishConnection(RS, Alpha, vv);

                    vv[2] = vertices[IQ0 + uq];

                    PublishConnection(RS, Alpha, vv);
                }

                IQ = 1 - IQ;
            }
        }
        /// <summary>
        /// Fills one triangle by scanlines with linear colour shading. For each row between the
        /// lowest and highest vertex, it finds where two edges cross the row and interpolates x and
        /// three colour values along those edges, then steps the colours across the span. Each
        /// SolutionLayout supplies previousName as the x coordinate, nextLog as the row, and
        /// versionList, lockAvailable and lockInstance as the colour values. These values are
        /// scaled by 255 and rounded when written.
        /// </summary>
        static void PublishConnection(PdfStripRenderingSurface<int> page, int Alpha, SolutionLayout[] vertices)
        {
            double falloffU, vU;

            falloffU = vertices[0].nextLog;
            vU = vertices[0].nextLog;

            for (int uq = 1; uq < 3; uq++)
            {
                if (falloffU > vertices[uq].nextLog)
                    falloffU = vertices[uq].nextLog;
                if (vU < vertices[uq].nextLog)
                    vU = vertices[uq].nextLog;
            }
            // A triangle whose vertices all lie on one row covers no area and is skipped.
            if (falloffU == vU)
                return;
            // The row range is widened to whole rows with floor and ceiling, then clipped to 0 and
            // height - 1, so parts off the surface cost nothing.
            int _falloffU = (int)Math.Floor(falloffU);
            int vU_ = (int)Math.Ceiling(vU);
            if (_falloffU < 0)
                _falloffU = 0;
            int height = page.Height;

            byte[] _edges = new byte[4];

            double[] p = new double[3];
            double[] p2 = new double[3];
            double[] p3 = new double[3];
            double[] p4 = new double[3];
            // These are byte positions in each int pixel: first colour value to 2, second to 1,
            // third to 0 and Alpha to 3. On little-endian hardware this matches the int packing
            // used by EnableControl.
            const int a = 2;
            const int R = 1;
            const int g = 0;
            const int b = 3;

            var Bitmap = page.Bitmap;
            _edges[b] = (byte)Alpha;
            if (vU_ >= height)
                vU_ = height - 1;
            int p_;
            for (int uq = _falloffU; uq <= vU_; uq++)
            {
                p_ = 0;

                for (int uq2 = 0; uq2 < 3; uq2++)
                {
                    SolutionLayout vt = vertices[uq2];
                    SolutionLayout vt2 = vertices[(uq2 + 1) % 3];

                    // Each of the three edges is tried against this row. Crossings are stored in
                    // order in slots 0 to 2, with the three colour values interpolated by the same
                    // fraction along the edge. For an edge from row 0 to row 10 and uq = 5, each
                    // value is halfway between its two vertices.
                    if (ReplacePartition(uq, vt.previousName, vt.nextLog, vt2.previousName, vt2.nextLog, ref p[p_]))
                    {
                        p2[p_] = vt.versionList + (vt2.versionList - vt.versionList) * (uq - vt.nextLog) / (vt2.nextLog - vt.nextLog);
                        p3[p_] = vt.lockAvailable + (vt2.lockAvailable - vt.lockAvailable) * (uq - vt.nextLog) / (vt2.nextLog - vt.nextLog);
                        p4[p_] = vt.lockInstance + (vt2.lockInstance - vt.lockInstance) * (uq - vt.nextLog) / (vt2.nextLog - vt.nextLog);
                        p_++;
                    }
                }

                // A span is filled only when exactly two crossings were recorded.
                if (p_ == 2)
                {
                    int _q, _q2, _i, _i2;

                    // Orders the two crossings left to right and remembers which slot holds each,
                    // so colours come from the matching end. The span runs from the floor of the
                    // left x up to, but not including, the ceiling of the right x.
                    if (p[0] < p[1])
                    {
                        _q = (int)Math.Floor(p[0]);
                        _q2 = (int)Math.Ceiling(p[1]);
                        _i = 0;
                        _i2 = 1;
                    }
                    else
                    {
                        _q = (int)Math.Floor(p[1]);
                        _q2 = (int)Math.Ceiling(p[0]);
                        _i = 1;
                        _i2 = 0;
                    }


                    int _width = page.Width;
                    int __q = _q;
                    int __q2 = _q2;

                    // Clips the span to the surface width but keeps the unclipped ends for the
                    // step size, so a clipped span keeps the same colour slope.
                    if (__q < 0)
                        __q = 0;
                    if (__q2 > _width)
                        __q2 = _width;

                    double _p, _p2, _p3;

                    // These are per-pixel colour steps over the unclipped span. For crossings at x
                    // = 10.2 and 19.7 the span is 10 to 20, so each value changes by a tenth of
                    // its difference per pixel.
                    _p = (p2[_i2] - p2[_i]) / (_q2 - _q);
                    _p2 = (p3[_i2] - p3[_i]) / (_q2 - _q);
                    _p3 = (p4[_i2] - p4[_i]) / (_q2 - _q);

                    // Starting values are advanced by the number of pixels cut off on the left, so
                    // a span starting at -5 and clipped to 0 begins five steps in.
                    double __p = p2[_i] + (__q - _q) * _p;
                    double __p2 = p3[_i] + (__q - _q) * _p2;
                    double __p3 = p4[_i] + (__q - _q) * _p3;

                    for (int v = __q; v < __q2; v++)
                    {
                        __p += _p;
                        __p2 += _p2;
                        __p3 += _p3;

                        // Adding 0.5 before the byte cast rounds a non-negative value to the
                        // nearest integer; 0.5 * 255 + 0.5 = 128.
                        _edges[a] = (byte)(__p * 255 + 0.5);
                        _edges[R] = (byte)(__p2 * 255 + 0.5);
                        _edges[g] = (byte)(__p3 * 255 + 0.5);

                        // Writes the pixel's four bytes into row uq, where byte offset v * 4
                        // addresses int index v.
                        Buffer.BlockCopy(_edges, 0, Bitmap[uq], v * 4, 4);
                    }

                }
            }
        }
        /// <summary>
        /// Byte-strip twin of the triangle filler. Colour values go to byte positions 0, 1 and 2
        /// and Alpha to 3.
        /// </summary>
        static void PublishConnection(PdfStripRenderingSurface<byte> page, int Alpha, SolutionLayout[] vertices)
        {
            double falloffU, vU;

            falloffU = vertices[0].nextLog;
            vU = vertices[0].nextLog;

            for (int uq = 1; uq < 3; uq++)
            {
                if (falloffU > vertices[uq].nextLog)
                    falloffU = vertices[uq].nextLog;
                if (vU < vertices[uq].nextLog)
                    vU = vertices[uq].nextLog;
            }
            if (falloffU == vU)
                return;
            int _falloffU = (int)Math.Floor(falloffU);
            int vU_ = (int)Math.Ceiling(vU);
            if (_falloffU < 0)
                _falloffU = 0;
            int height = page.Height;

            byte[] _edges = new byte[4];

            double[] p = new double[3];
            double[] p2 = new double[3];
            double[] p3 = new double[3];
            double[] p4 = new double[3];
            const int a = 0;
            const int R = 1;
            const int g = 2;
            const int b = 3;

            var Bitmap = page.Bitmap;
            _edges[b] = (byte)Alpha;
            if (vU_ >= height)
                vU_ = height - 1;
            int p_;
            for (int uq = _falloffU; uq <= vU_; uq++)
            {
                p_ = 0;

                for (int uq2 = 0; uq2 < 3; uq2++)
                {
                    SolutionLayout vt = vertices[uq2];
                    SolutionLayout vt2 = vertices[(uq2 + 1) % 3];

                    if (ReplacePartition(uq, vt.previousName, vt.nextLog, vt2.previousName, vt2.nextLog, ref p[p_]))
                    {
                        p2[p_] = vt.versionList + (vt2.versionList - vt.versionList) * (uq - vt.nextLog) / (vt2.nextLog - vt.nextLog);
                        p3[p_] = vt.lockAvailable + (vt2.lockAvailable - vt.lockAvailable) * (uq - vt.nextLog) / (vt2.nextLog - vt.nextLog);
                        p4[p_] = vt.lockInstance + (vt2.lockInstance - vt.lockInstance) * (uq - vt.nextLog) / (vt2.nextLog - vt.nextLog);
                        p_++;
                    }
                }

                if (p_ == 2)
                {
                    int _q, _q2, _i, _i2;

                    if (p[0] < p[1])
                    {
                        _q = (int)Math.Floor(p[0]);
                        _q2 = (int)Math.Ceiling(p[1]);
                        _i = 0;
                        _i2 = 1;
                    }
                    else
                    {
                        _q = (int)Math.Floor(p[1]);
                        _q2 = (int)Math.Ceiling(p[0]);
                        _i = 1;
                        _i2 = 0;
                    }


                    int _width = page.Width;
                    int __q = _q;
                    int __q2 = _q2;

                    if (__q < 0)
                        __q = 0;
                    if (__q2 > _width)
                        __q2 = _width;

                    double _p, _p2, _p3;

                    _p = (p2[_i2] - p2[_i]) / (_q2 - _q);
                    _p2 = (p3[_i2] - p3[_i]) / (_q2 - _q);
                    _p3 = (p4[_i2] - p4[_i]) / (_q2 - _q);

                    double __p = p2[_i] + (__q - _q) * _p;
                    double __p2 = p3[_i] + (__q - _q) * _p2;
                    double __p3 = p4[_i] + (__q - _q) * _p3;

                    for (int v = __q; v < __q2; v++)
                    {
                        __p += _p;
                        __p2 += _p2;
                        __p3 += _p3;

                        _edges[a] = (byte)(__p * 255 + 0.5);
                        _edges[R] = (byte)(__p2 * 255 + 0.5);
                        _edges[g] = (byte)(__p3 * 255 + 0.5);

                        Buffer.BlockCopy(_edges, 0, Bitmap[uq], v * 4, 4);
                    }

                }
            }
        }

        /// <summary>
        /// Whole-surface form of the function-based fill. The bitmap is one flat row-major array
        /// chosen by the surface's run-time type. A surface that is neither PdfIntRenderingSurface
        /// nor PdfByteRenderingSurface is left unchanged.
        /// </summary>
        internal static void EnableControl(GraphicShading Shading, PdfRenderingSurface RS, PdfMatrix Ctm, int Alpha, int version)
        {
            PdfMatrix _targetMatrix = CopyFunction(Shading, Ctm);
            if (_targetMatrix == null)
                return;

            PdfCosArray domain;

            domain = Shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
                return;

            double q =  domain.GetElementAsNumber(0);
            double z =  domain.GetElementAsNumber(1);
            double q1 = domain.GetElementAsNumber(2);
            double z1 = domain.GetElementAsNumber(3);

            var width =  RS.Width;
            var height = RS.Height;

            double[] _falloff = new double[2];
            double[] _edge;
            byte[] _color = new byte[4];

            _color[3] = (byte)Alpha;

            PdfIntRenderingSurface intRenderingSurface;
            byte[] g;
            int[] b;

            // The int bitmap is tried first. Each branch repeats the strip loop but indexes the
            // flat array.
            intRenderingSurface = RS as PdfIntRenderingSurface;
            if (intRenderingSurface != null)
            {
                b = intRenderingSurface.Bitmap;
                for (int R = 0; R < height; R++)
                {
                    for (int q0 = 0; q0 < width; q0++)
                    {
                        double dq = q0;
                        double rq = R;
                        _targetMatrix.TransformPoint(ref dq, ref rq);

                        if (!(dq < q || dq > z || rq < q1 || rq > z1))
                        {

                            _falloff[0] = dq;
                            _falloff[1] = rq;

                            _edge = Shading.CalculateColor(_falloff);
                            Shading.ColorSpace.ConvertToRgb(_edge, 0, _color, 0, version);
                            // Flat index R * width + q0 addresses the same pixel that
                            // Bitmap[R][q0] does in the strip form.
                            b[R * width + q0] = (Alpha << 24) + (_color[0] << 16) + (_color[1] << 8) + _color[2];
                        }
                    }
                }
            }
            else
            {
                PdfByteRenderingSurface byteRenderingSurface = RS as PdfByteRenderingSurface;
                if (byteRenderingSurface != null)
                {
                    g = byteRenderingSurface.Bitmap;
                    for (int R = 0; R < height; R++)
                    {
                        for (int q0 = 0; q0 < width; q0++)
                        {
                            double dq = q0;
                            double rq = R;
                            _targetMatrix.TransformPoint(ref dq, ref rq);

                            if (!(dq < q || dq > z || rq < q1 || rq > z1))
                            {
                                _falloff[0] = dq;
                                _falloff[1] = rq;

                                _edge = Shading.CalculateColor(_falloff);
                                Shading.ColorSpace.ConvertToRgb(_edge, 0, _color, 0, version);
                                // Byte offset (R * width + q0) * 4, for four bytes per pixel in
                                // the flat byte bitmap.
                                Buffer.BlockCopy(_color, 0, g, (R * width + q0) * 4, 4);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Whole-surface axial gradient. Byte positions are set by bitmap type: for int the three
        /// converted bytes go to positions 2, 1 and 0, for bytes to 0, 1 and 2, with Alpha at 3 in
        /// both.
        /// </summary>
        internal static void ConnectStub(GraphicShading Shading, PdfRenderingSurface RS, PdfMatrix Ctm, int Alpha, int version)
        {
            PdfCosArray coords;
            coords = Shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
                return;

            double q = coords.GetElementAsNumber(0);
            double z = coords.GetElementAsNumber(1);
            double q1 = coords.GetElementAsNumber(2);
            double z1 = coords.GetElementAsNumber(3);

            double t0 = 0;
            double t1 = 1;
            PdfCosArray domain;

            domain = Shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            int RSWidth = RS.Width;
            int RSHeight = RS.Height;

            double dqd = (q1 - q);
            double dqr = (z1 - z);
            double dk = dqd * dqd + dqr * dqr;

            PdfMatrix targetMatrix = new PdfMatrix(Ctm);
            targetMatrix.Invert();

            // p is typed as Array so that one BlockCopy call serves both int and byte bitmaps. It
            // stays null for any other surface type, and then nothing is drawn.
            Array p = null;

            int g = 0;
            int b = 0;
            int R = 0;
            int a = 0;

            PdfIntRenderingSurface intRenderingSurface;
            intRenderingSurface = RS as PdfIntRenderingSurface;

            if (intRenderingSurface != null)
            {
                p = intRenderingSurface.Bitmap;

                a = 3;
                g = 2;
                b = 1;
                R = 0;
            }
            else
            {
                PdfByteRenderingSurface byteRenderingSurface = RS as PdfByteRenderingSurface;
                if (byteRenderingSurface != null)
                {

                    g = 0;
                    b = 1;
                    R = 2;
                    a = 3;

                    p = byteRenderingSurface.Bitmap;
                }

            }

            if (p != null)
            {
                double[] t = new double[1];
                double[] fct;

                byte[] _colors = new byte[N * 4];
                byte[] color = new byte[3];

                for (int T = 0; T < N; T++)
                {
                    t[0] = (t1 - t0) * T / (N) + t0;
                    fct = Shading.CalculateColor(t);
                    Shading.ColorSpace.ConvertToRgb(fct, 0, color, 0, version);

                    _colors[4 * T + a] = (byte)Alpha;
                    _colors[4 * T + g] = color[0];
                    _colors[4 * T + b] = color[1];
                    _colors[4 * T + R] = color[2];
                }

                for (int uq = 0; uq < RSHeight; uq++)
                {
                    for (int x = 0; x < RSWidth; x++)
                    {
                        double dx = x;
                        double dq = uq;
                        targetMatrix.TransformPoint(ref dx, ref dq);

                        int falloff = (int)((((dx - q) * dqd + (dq - z) * dqr) / dk) * 255);

                        if (falloff < 0)
                        {
                            if (!Shading.Extend[0])
                                continue;
                            falloff = 0;
                        }
                        else if (falloff >= N)
                        {
                            if (!Shading.Extend[1])
                                continue;
                            falloff = N - 1;
                        }

                        // BlockCopy measures offsets in bytes for both array types, so (uq *
                        // RSWidth + x) * 4 is the pixel's start in either bitmap.
                        Buffer.BlockCopy(_colors, falloff * 4, p, (uq * RSWidth + x) * 4, 4);
                    }
                }
            }

        }
        /// <summary>
        /// Whole-surface radial gradient with the same root selection as the strip forms. The
        /// bitmap and byte positions are chosen by surface type as in ConnectStub.
        /// </summary>
        internal static void ViewIcon(GraphicShading Shading, PdfRenderingSurface RS, PdfMatrix Ctm, int Alpha, int version)
        {
            PdfCosArray coords;

            coords = Shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6)
                return;

            double q = coords.GetElementAsNumber(0);
            double z = coords.GetElementAsNumber(1);
            double r1 = coords.GetElementAsNumber(2);
            double q2 = coords.GetElementAsNumber(3);
            double z2 = coords.GetElementAsNumber(4);
            double r2 = coords.GetElementAsNumber(5);

            double t0 = 0;
            double t1 = 1;
            PdfCosArray domain;

            domain = Shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            double dnodeU = (q - q2) * (q - q2) + (z - z2) * (z - z2) - (r1 - r2) * (r1 - r2);

            int RSWidth = RS.Width;
            int RSHeight = RS.Height;

            PdfMatrix targetMatrix = new PdfMatrix(Ctm);
            targetMatrix.Invert();

            Array p = null;

            int g = 0;
            int b = 0;
            int R = 0;
            int a = 0;

            PdfIntRenderingSurface intRenderingSurface;
            intRenderingSurface = RS as PdfIntRenderingSurface;

            if (intRenderingSurface != null)
            {
                p = intRenderingSurface.Bitmap;

                a = 3;
                g = 2;
                b = 1;
                R = 0;
            }
            else
            {
                PdfByteRenderingSurface byteRenderingSurface = RS as PdfByteRenderingSurface;
                if (byteRenderingSurface != null)
                {
                    g = 0;
                    b = 1;
                    R = 2;
                    a = 3;

                    p = byteRenderingSurface.Bitmap;
                }
            }

            // Table building and pixel work happen only when a supported bitmap was found.
            if (p != null)
            {
                bool _end = false;
                if (r1 > r2)
                {
                    if ((int)Math.Sqrt((q - q2) * (q - q2) + (z - z2) * (z - z2)) < (r1 - r2))
                    {
                        _end = true;
                    }
                }
                double[] t = new double[1];
                double[] fct;
                byte[] _colors = new byte[N * 4];
                byte[] color = new byte[3];
                for (int T = 0; T < N; T++)
                {
                    t[0] = (t1 - t0) * T / N + t0;
                    fct = Shading.CalculateColor(t);
                    Shading.ColorSpace.ConvertToRgb(fct, 0, color, 0, version);

                    _colors[4 * T + a] = (byte)Alpha;
                    _colors[4 * T + g] = color[0];
                    _colors[4 * T + b] = color[1];
                    _colors[4 * T + R] = color[2];
                }

                for (int uq = 0; uq < RSHeight; uq++)
                {
                    for (int x = 0; x < RSWidth; x++)
                    {
                        double dx = x;
                        double dq = uq;
                        targetMatrix.TransformPoint(ref dx, ref dq);

                        double dq3 = -2 * ((dx - q) * (q2 - q) + (dq - z) * (z2 - z) + r1 * (r2 - r1));
                        double dq4 = (dx - q) * (dx - q) + (dq - z) * (dq - z) - r1 * r1;

                        double __q;

                        if (dnodeU == 0)
                            __q = -dq4 / dq3;
                        else
                        {
                            double _z = dq3 * dq3 - 4 * dnodeU * dq4;
                            if (_z < 0)
                                continue;
                            double _q = Math.Sqrt(_z);
                            double _f, _fT;
                            if (dnodeU > 0)
                            {
                                _f = (-dq3 - _q) / (2 * dnodeU);
                                _fT = (-dq3 + _q) / (2 * dnodeU);
                            }
                            else
                            {
                                _fT = (-dq3 - _q) / (2 * dnodeU);
                                _f = (-dq3 + _q) / (2 * dnodeU);
                            }
                            if (_end)
                            {
                                if (_f < 0 && !Shading.Extend[0])
                                    __q = _fT;
                                else
                                    __q = _f;
                            }
                            else
                            {
                                if (_fT > 1 && !Shading.Extend[1])
                                    __q = _f;
                                else
                                    __q = _fT;
                            }
                            if (r1 + __q * (r2 - r1) < 0)
                                continue;
                        }

                        int falloff = (int)(__q * 255);
                        if (falloff < 0)
                        {
                            if (!Shading.Extend[0])
                                continue;
                            falloff = 0;
                        }
                        if (falloff >= N)
                        {
                            if (!Shading.Extend[1])
                                continue;
                            falloff = 255;
                        }

                        Buffer.BlockCopy(_colors, falloff * 4, p, (uq * RSWidth + x) * 4, 4);
                    }

                }
            }
        }

        /// <summary>
        /// Whole-surface form of the free-form mesh reader, applying the same vertex reuse rules
        /// and drawing through the flat-bitmap PublishConnection.
        /// </summary>
        internal static void TestCondition(GraphicShading Shading, PdfRenderingSurface RS, PdfMatrix Ctm, int Alpha, int version)
        {
            DeviceScope dt = new DeviceScope();

            if (!dt.ChangePage(Shading))
                return;

            SolutionLayout[] vertices = new SolutionLayout[3] { new SolutionLayout(), new SolutionLayout(), new SolutionLayout() };

            while (!dt.SortStub)
            {
                SolutionLayout vector = new SolutionLayout();

                int _s = dt.AllocateBitmap(vector, Ctm, version);
                if (_s == 0)
                {
                    vertices[0] = vector;
                    for (int uq = 1; uq < 3; uq++)
                        _s = dt.AllocateBitmap(vertices[uq], Ctm, version);
                }
                else
                {
                    if (_s == 1)
                        vertices[0] = vertices[1];
                    vertices[1] = vertices[2];
                    vertices[2] = vector;
                }
                PublishConnection(RS, Alpha, vertices);
            }
        }


        /// <summary>
        /// Whole-surface form of the lattice reader, with the same two-row alternation and two
        /// triangles per column gap.
        /// </summary>
        internal static void FindStub(GraphicShading Shading, PdfRenderingSurface RS, PdfMatrix Ctm, int Alpha, int version)
        {
            int _s = (int)Shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (_s < 2)
                return;

            DeviceScope dt = new DeviceScope();
            if (!dt.ChangePage(Shading))
                return;

            SolutionLayout[] vertices = new SolutionLayout[_s * 2];
            for (int uq = 0; uq < vertices.Length; uq++)
                vertices[uq] = new SolutionLayout();

            if (!dt.TestVector(vertices, 0, _s, Ctm, version))
                return;

            int IQ = 0;
            while (true)
            {
                int IQ1 = IQ * _s;
                int IQ0 = (1 - IQ) * _s;

                if (!dt.TestVector(vertices, IQ0, _s, Ctm, version))
                    return;

                SolutionLayout[] vv = new SolutionLayout[3];

                for (int uq = 1; uq < _s; uq++)
                {
                    vv[0] = vertices[IQ1 + uq];
                    vv[1] = vertices[IQ0 + uq - 1];
                    vv[2] = vertices[IQ1 + uq - 1];

                    PublishConnection(RS, Alpha, vv);

                    vv[2] = vertices[IQ0 + uq];

                    PublishConnection(RS, Alpha, vv);
                }

                IQ = 1 - IQ;
            }
        }

        /// <summary>
        /// Whole-surface triangle filler. It follows the same scanline and interpolation steps as
        /// the strip forms, writing into the flat bitmap at byte offset (row * width + x) * 4.
        /// </summary>
        static void PublishConnection(PdfRenderingSurface page, int Alpha, SolutionLayout[] vertices)
        {
            double falloffU, vU;

            falloffU = vertices[0].nextLog;
            vU = vertices[0].nextLog;

            for (int uq = 1; uq < 3; uq++)
            {
                if (falloffU > vertices[uq].nextLog)
                    falloffU = vertices[uq].nextLog;
                if (vU < vertices[uq].nextLog)
                    vU = vertices[uq].nextLog;
            }
            if (falloffU == vU)
                return;
            int _falloffU = (int)Math.Floor(falloffU);
            int vU_ = (int)Math.Ceiling(vU);
            if (_falloffU < 0)
                _falloffU = 0;
            int height = page.Height;

            int width = page.Width;

            byte[] _edges = new byte[4];

            double[] p = new double[3];
            double[] p2 = new double[3];
            double[] p3 = new double[3];
            double[] p4 = new double[3];

            Array bitmap = null;

            int a = 0;
            int R = 0;
            int g = 0;
            int b = 0;

            PdfIntRenderingSurface intRenderingSurface = page as PdfIntRenderingSurface;
            if (intRenderingSurface != null)
            {
                bitmap = intRenderingSurface.Bitmap;

                // For an int bitmap, colour values go to byte positions 2, 1 and 0 with Alpha at
                // 3. For a byte bitmap, they go to 0, 1 and 2 with Alpha at 3.
                b = 3;
                a = 2;
                R = 1;
                g = 0;
            }
            else
            {
                PdfByteRenderingSurface byteRenderingSurface = page as PdfByteRenderingSurface;
                if (byteRenderingSurface != null)
                {
                    a = 0;
                    R = 1;
                    g = 2;
                    b = 3;

                    bitmap = byteRenderingSurface.Bitmap;
                }
            }

            _edges[b] = (byte)Alpha;
            if (vU_ >= height)
                vU_ = height - 1;
            int p_;
            for (int uq = _falloffU; uq <= vU_; uq++)
            {
                p_ = 0;

                for (int uq2 = 0; uq2 < 3; uq2++)
                {
                    SolutionLayout vt = vertices[uq2];
                    SolutionLayout vt2 = vertices[(uq2 + 1) % 3];

                    if (ReplacePartition(uq, vt.previousName, vt.nextLog, vt2.previousName, vt2.nextLog, ref p[p_]))
                    {
                        p2[p_] = vt.versionList + (vt2.versionList - vt.versionList) * (uq - vt.nextLog) / (vt2.nextLog - vt.nextLog);
                        p3[p_] = vt.lockAvailable + (vt2.lockAvailable - vt.lockAvailable) * (uq - vt.nextLog) / (vt2.nextLog - vt.nextLog);
                        p4[p_] = vt.lockInstance + (vt2.lockInstance - vt.lockInstance) * (uq - vt.nextLog) / (vt2.nextLog - vt.nextLog);
                        p_++;
                    }
                }

                if (p_ == 2)
                {
                    int _q, _q2, _i, _i2;

                    if (p[0] < p[1])
                    {
                        _q = (int)Math.Floor(p[0]);
                        _q2 = (int)Math.Ceiling(p[1]);
                        _i = 0;
                        _i2 = 1;
                    }
                    else
                    {
                        _q = (int)Math.Floor(p[1]);
                        _q2 = (int)Math.Ceiling(p[0]);
                        _i = 1;
                        _i2 = 0;
                    }


                    int __q = _q;
                    int __q2 = _q2;

                    if (__q < 0)
                        __q = 0;
                    if (__q2 > width)
                        __q2 = width;

                    double _p, _p2, _p3;

                    _p = (p2[_i2] - p2[_i]) / (_q2 - _q);
                    _p2 = (p3[_i2] - p3[_i]) / (_q2 - _q);
                    _p3 = (p4[_i2] - p4[_i]) / (_q2 - _q);

                    double __p = p2[_i] + (__q - _q) * _p;
                    double __p2 = p3[_i] + (__q - _q) * _p2;
                    double __p3 = p4[_i] + (__q - _q) * _p3;

                    for (int v = __q; v < __q2; v++)
                    {
                        __p += _p;
                        __p2 += _p2;
                        __p3 += _p3;

                        _edges[a] = (byte)(__p * 255 + 0.5);
                        _edges[R] = (byte)(__p2 * 255 + 0.5);
                        _edges[g] = (byte)(__p3 * 255 + 0.5);

                        // Row uq starts uq * width pixels into the flat array, and multiplying by
                        // four gives the byte offset BlockCopy expects.
                        Buffer.BlockCopy(_edges, 0, bitmap, (uq * width + v) * 4, 4);
                    }

                }
            }
        }
    }
}
