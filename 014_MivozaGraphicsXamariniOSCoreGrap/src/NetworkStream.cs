/*
 * Fills a pixel bitmap with a PDF shading, drawn through one of three surface shapes:
 * row-per-array int strips, row-per-array byte strips, or one flat int or byte array. For
 * function-based, axial and radial shadings, the code visits every pixel. It maps the pixel back
 * through an inverted matrix into shading space and then either evaluates the shading function
 * directly or looks up a 256-entry colour table built beforehand from the Domain. For free-form
 * and lattice triangle meshes, a vertex reader (TeltanexAttribute) supplies vertices, and each
 * assembled triangle goes to ReplaceFile. ReplaceFile scan-converts the triangle with
 * DisconnectForm and Gouraud-interpolates the vertex colours. Pixels outside the shading keep
 * whatever the surface already held.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    /// <summary>
    /// Stateless set of static fillers; the only shared value is the lookup-table size constant, so
    /// calls on different surfaces do not interfere through this class.
    /// </summary>
    internal class NetworkStream
    {
        //used to calculate color
        internal const int nodeInitialized = 256;

        #region TransformationMatrixNodulePerspective

        /// <summary>
        /// Builds the matrix that takes a device pixel back into the shading's own space. The
        /// caller's transform and the shading dictionary's Matrix are each inverted and then
        /// combined. Only the function-based fillers call this; the axial and radial fillers invert
        /// just the caller's matrix.
        /// </summary>
        private static PdfMatrix NavigateProcess(GraphicShading shading, PdfMatrix transform)
        {
            // Kept as constructed when the shading dictionary has no Matrix entry or the entry is
            // not an array.
            PdfMatrix matrix = new PdfMatrix();

            // The `as` cast yields null both for a missing key and for a value of another type,
            // and either case falls through to the default matrix.
            PdfCosArray matrixOfCosShading = shading.CosShading[PdfNames.Matrix] as PdfCosArray;

            if (matrixOfCosShading != null)
            {
                // The six numbers are read in PDF order: a, b, c, d, e, f.
                matrix = new PdfMatrix(matrixOfCosShading.GetElementAsNumber(0),
                                       matrixOfCosShading.GetElementAsNumber(1),
                                       matrixOfCosShading.GetElementAsNumber(2),
                                       matrixOfCosShading.GetElementAsNumber(3),
                                       matrixOfCosShading.GetElementAsNumber(4),
                                       matrixOfCosShading.GetElementAsNumber(5));
            }

            PdfMatrix inverseTransform = new PdfMatrix(transform);

            inverseTransform.Invert();

            PdfMatrix matrixOfShading = new PdfMatrix(matrix);

            matrixOfShading.Invert();

            // The inverted transform is combined with the inverted shading matrix, so a device
            // point passes back through the page transform first and then through the shading
            // matrix.
            inverseTransform.Multiply(matrixOfShading, true);

            return inverseTransform;
        }


        #endregion

        /// <summary>
        /// Tests whether the horizontal scanline at integer y crosses the segment (x1,y1)-(x2,y2),
        /// with both end rows included. On a hit it writes the crossing's x through the ref
        /// parameter and returns true. Example: the segment (0,0)-(10,4) at y = 2 gives x = 0 +
        /// 10·2/4 = 5. When it returns false, x is left unchanged.
        /// </summary>
        private  static bool DisconnectForm(int y, double x1, double y1, double x2, double y2, 
                                            ref double x)
        {
            // A horizontal edge never yields a single crossing, and rejecting it here keeps y2 -
            // y1 non-zero for the division below and for the colour interpolation in ReplaceFile.
            if (y1 == y2)
            {
                return false;
            }
            // The range check is done separately for each edge direction, so vertex order along
            // the edge does not matter.
            if (y1 < y2)
            {
                if (y < y1 || y > y2)
                {
                    return false;
                }
            }
            else
            {
                if (y < y2 || y > y1)
                {
                    return false;
                }
            }

            // Linear interpolation along the edge: the fraction (y - y1)/(y2 - y1) runs from 0 at
            // the first endpoint to 1 at the second.
            x = x1 + (x2 - x1) * (y - y1) / (y2 - y1);
            return true;
        }
        #region internal functions



        /// <summary>
        /// Fills a function-based shading into a surface whose rows are int arrays. Each pixel is
        /// taken back to shading space and skipped if it falls outside the Domain rectangle.
        /// Otherwise the shading function is evaluated at that point, converted to RGB and packed
        /// into one int.
        /// </summary>
        internal static void ResolveServer(GraphicShading shading, PdfStripRenderingSurface<int> surface, 
            PdfMatrix matrix, int alpha, int conversionFlags)
        {
            // Combines the inverted page transform with the inverted shading Matrix, so the Domain
            // test below is made in shading coordinates.
            PdfMatrix inverse = NavigateProcess(shading, matrix);
            if (inverse == null) return;

            PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            // Four domain numbers are required; a missing Domain defaults to [0 1 0 1]. A short
            // one draws nothing.
            if (domainArray.Length < 4) return;
            // Domain is read as xmin, xmax, ymin, ymax, which is the order the rectangle test
            // below relies on.
            double xmin = domainArray.GetElementAsNumber(0);
            double xmax = domainArray.GetElementAsNumber(1);
            double ymin = domainArray.GetElementAsNumber(2);
            double ymax = domainArray.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;
            // These scratch arrays are allocated once and refilled for every pixel, so the
            // per-pixel loop allocates nothing of its own.
            double[] fPoint = new double[2];
            byte[] color = new byte[4];
            // Index 3 holds alpha. ConvertToRgb writes from offset 0, so the three colour bytes
            // come first.
            color[3] = (byte)alpha;
            var array = surface.Bitmap;
            
            double[] tempVar;
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double deviceX = x;
                    double deviceY = y;

                    // Integer pixel coordinates, not pixel centres, are mapped back into shading
                    // space.
                    inverse.TransformPoint(ref deviceX, ref deviceY);

                    // The bounds are inclusive, so a point exactly on the Domain edge is drawn.
                    // Pixels outside are skipped and keep their previous value.
                    if ((deviceX < xmin) ||
                        (deviceX > xmax) ||
                        (deviceY < ymin) ||
                        (deviceY > ymax))
                    {
                        continue;
                    }

                    fPoint[0] = deviceX;
                    fPoint[1] = deviceY;

                    // The function receives a two-element input (x, y) in shading space.
                    tempVar = shading.CalculateColor(fPoint);

                    shading.ColorSpace.ConvertToRgb(tempVar, 0, color, 0, conversionFlags);
                    // Packs alpha, red, green and blue from high byte to low. Example: alpha 255
                    // with RGB (10, 20, 30) gives 0xFF0A141E. An alpha above 127 sets the sign
                    // bit, so the int is negative, which is only a bit pattern here.
                    array[y][x] = (alpha << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
                }
            }
        }

        /// <summary>
        /// Byte-row version of the function-based filler. It does the same mapping, Domain test and
        /// colour evaluation, but stores four bytes per pixel instead of one packed int.
        /// </summary>
        internal static void ResolveServer(GraphicShading shading, PdfStripRenderingSurface<byte> surface, 
            PdfMatrix matrix, int alpha, int conversionFlags)
        {
            PdfMatrix inverse;

            inverse = NavigateProcess(shading, matrix);
            if (inverse == null) return;

            // A missing Domain becomes [0 1 0 1]; an array with fewer than four numbers draws
            // nothing.
            PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (domainArray.Length < 4)
            {
                return;
            }

            double xmin = domainArray.GetElementAsNumber(0);
            double xmax = domainArray.GetElementAsNumber(1);
            double ymin = domainArray.GetElementAsNumber(2);
            double ymax = domainArray.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            double[] fPoint = new double[2];
            byte[] color = new byte[4];

            // Alpha sits in the fourth byte, so the block copy below writes red, green, blue,
            // alpha in that byte order.
            color[3] = (byte)alpha;

            byte[][] array = surface.Bitmap;
            
            double[] tempVar;

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double deviceX = x;
                    double deviceY = y;

                    // The same integer-corner mapping as the int variant, so both surface types
                    // give identical coverage.
                    inverse.TransformPoint(ref deviceX, ref deviceY);

                    if ((deviceX < xmin) ||
                        (deviceX > xmax) ||
                        (deviceY < ymin) ||
                        (deviceY > ymax))
                    {
                        continue;
                    }

                    fPoint[0] = deviceX;
                    fPoint[1] = deviceY;

                    tempVar = shading.CalculateColor(fPoint);

                    shading.ColorSpace.ConvertToRgb(tempVar, 0, color, 0, conversionFlags);

                    // Copies all four bytes of the colour buffer to byte offset x*4 of row y, the
                    // pixel's RGBA slot.
                    Buffer.BlockCopy(color, 0, array[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Fills an axial shading into int rows. Coords gives the axis from (xmin, ymin) to (xmax,
        /// ymax). Each pixel is projected onto that axis to find a fraction t, which selects one of
        /// the 256 precomputed colours. Extend decides whether pixels before the start or past the
        /// end take the end colours or stay untouched.
        /// </summary>
        internal static void EditAspect(GraphicShading shading, PdfStripRenderingSurface<int> surface, 
            PdfMatrix matrix, int alpha, int conversionFlags)
        {
            PdfCosArray coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            // An axis needs four numbers; a missing, non-array or short Coords draws nothing.
            if (coordsArray == null || coordsArray.Length < 4)
            {
                return;
            }

            double xmin = coordsArray.GetElementAsNumber(0);
            double ymin = coordsArray.GetElementAsNumber(1);
            double xmax = coordsArray.GetElementAsNumber(2);
            double ymax = coordsArray.GetElementAsNumber(3);

            // The parameter range defaults to [0 1]. A Domain with fewer than two numbers keeps
            // that default.
            double tmin = 0.0;
            double tmax = 1.0;
            PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domainArray != null)
            {
                if (domainArray.Length > 1)
                {
                    tmin = domainArray.GetElementAsNumber(0);
                    tmax = domainArray.GetElementAsNumber(1);
                }            
            }

            int width = surface.Width;
            int height = surface.Height;

            // (dx, dy) is the axis vector and d its squared length. Dividing a dot product by d
            // gives the point's fraction along the axis directly, with no square root.
            double dx = xmax - xmin;
            double dy = ymax - ymin;
            double d = dx * dx + dy * dy;

            // Only the caller's matrix is inverted here; no shading Matrix is folded in.
            PdfMatrix inverse = new PdfMatrix(matrix);

            inverse.Invert();

            int[][] array = surface.Bitmap;
            // The table stores each entry as B, G, R, A. On a little-endian platform, a block copy
            // of those four bytes into an int gives 0xAARRGGBB, the same packing the
            // function-based int filler builds by shifting.
            int a = 3;
            int r = 2;
            int g = 1;
            int b = 0;

            double[] fPoint = new double[1];
            double[] tempVar;
            // 256 entries of 4 bytes each, 1024 bytes in all, built once per call so the pixel
            // loop only copies.
            byte[] tColors = new byte[NetworkStream.nodeInitialized * 4];
            byte[] rgbColor = new byte[3];

            for (int i = 0; i < NetworkStream.nodeInitialized; i++)
            {
                // Entry i is sampled at t = tmin + (tmax - tmin)·i/256. With the default Domain,
                // entry 128 gets 0.5 and entry 255 gets 0.99609375.
                fPoint[0] = ((tmax - tmin) * i) / (double)256 + tmin;
                tempVar = shading.CalculateColor(fPoint);
                shading.ColorSpace.ConvertToRgb(tempVar, 0, rgbColor, 0,conversionFlags);

                tColors[4*i + a] = (byte)alpha;
                tColors[4*i + r] = rgbColor[0];
                tColors[4*i + g] = rgbColor[1];
                tColors[4*i + b] = rgbColor[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double deviceX = x;
                    double deviceY = y;

                    inverse.TransformPoint(ref deviceX, ref deviceY);

                    // Projects the point onto the axis and scales the result to 0..255, truncating
                    // toward zero. Example: for the axis (0,0)-(100,0) and a pixel that maps to
                    // (50,10), the sum is 50·100 + 10·0 = 5000, and 5000/10000·255 = 127.5, giving
                    // index 127. Because of truncation, a fraction between -1/255 and 0 still
                    // yields index 0 and is drawn without consulting Extend.
                    int index = (int)(((deviceX - xmin) * dx + (deviceY - ymin) * dy) / d * 255.0);

                    // Before the start of the axis, the pixel is skipped unless Extend[0] is set,
                    // in which case it takes the first colour.
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        index = 0;
                    }
                    else
                    {
                        // A fraction of 1 gives exactly 255 and is drawn. Only fractions of
                        // 256/255 or more reach this branch, where Extend[1] chooses between
                        // skipping and the last colour.
                        if (index >= NetworkStream.nodeInitialized)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            index = 255;
                        }
                    }

                    // Buffer.BlockCopy counts in bytes, so offset x*4 in an int row lands on
                    // element x.
                    Buffer.BlockCopy(tColors, index * 4, array[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-row version of the axial filler. The projection, table and Extend handling are the
        /// same; only the byte order of each table entry differs.
        /// </summary>
        internal static void EditAspect(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix,
            int alpha, int conversionFlags)
        {
            PdfCosArray coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coordsArray == null || coordsArray.Length < 4)
            {
                return;
            }

            double xmin = coordsArray.GetElementAsNumber(0);
            double ymin = coordsArray.GetElementAsNumber(1);
            double xmax = coordsArray.GetElementAsNumber(2);
            double ymax = coordsArray.GetElementAsNumber(3);

            double tmin = 0.0;
            double tmax = 1.0;
            PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domainArray != null)
            {
                if (domainArray.Length > 1)
                {
                    tmin = domainArray.GetElementAsNumber(0);
                    tmax = domainArray.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            double dx = xmax - xmin;
            double dy = ymax - ymin;
            double d = dx * dx + dy * dy;

            PdfMatrix inverse = new PdfMatrix(matrix);

            inverse.Invert();

            // Table entries are laid out R, G, B, A to match the byte-row pixel format, unlike the
            // B, G, R, A order used for int rows.
            int a = 3;
            int r = 0;
            int g = 1;
            int b = 2;

            byte[][] array = surface.Bitmap;

            double[] fPoint = new double[1];
            double[] tempVar;
            // The table is sized from the shared constant, so the index clamp to 255 below stays
            // within it.
            byte[] tColors = new byte[NetworkStream.nodeInitialized*4];
            byte[] rgbColor = new byte[3];

            for (int i = 0; i < NetworkStream.nodeInitialized; i++)
            {
                fPoint[0] = ((tmax - tmin) * i) / (double)256 + tmin;
                tempVar = shading.CalculateColor(fPoint);
                shading.ColorSpace.ConvertToRgb(tempVar, 0, rgbColor, 0, conversionFlags);

                tColors[4*i + a] = (byte)alpha;
                tColors[4*i + r] = rgbColor[0];
                tColors[4*i + g] = rgbColor[1];
                tColors[4*i + b] = rgbColor[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double deviceX = x;
                    double deviceY = y;

                    inverse.TransformPoint(ref deviceX, ref deviceY);

                    // Same projection as the int version: the dot product with the axis, divided
                    // by the squared axis length, times 255.
                    int index = (int)(((deviceX - xmin) * dx + (deviceY - ymin) * dy) / d * 255.0);

                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        index = 0;
                    }
                    else
                    {
                        if (index >= NetworkStream.nodeInitialized)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            index = 255;
                        }
                    }

                    // Copies one 4-byte table entry into the pixel's RGBA slot in row y.
                    Buffer.BlockCopy(tColors, index * 4, array[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Fills a radial shading into int rows. Coords gives a start circle (x1, y1, r1) and an
        /// end circle (x2, y2, r2). For each pixel the code solves for the parameter s of the
        /// interpolated circle that passes through the point. It keeps the root that would be
        /// painted last and maps s to a table index as the axial filler does.
        /// </summary>
        internal static void DeleteAddin(GraphicShading shading, PdfStripRenderingSurface<int> surface, 
            PdfMatrix matrix, int alpha, int conversionFlags)
        {
            PdfCosArray coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            // Two circles need six numbers; anything shorter draws nothing.
            if (coordsArray == null || coordsArray.Length < 6)
            {
                return;
            }

            double x1 = coordsArray.GetElementAsNumber(0);
            double y1 = coordsArray.GetElementAsNumber(1);
            double r1 = coordsArray.GetElementAsNumber(2);
            double x2 = coordsArray.GetElementAsNumber(3);
            double y2 = coordsArray.GetElementAsNumber(4);
            double r2 = coordsArray.GetElementAsNumber(5);

            double tmin = 0.0;
            double tmax = 1.0;
            PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domainArray != null)
            {
                if (domainArray.Length > 1)
                {
                    tmin = domainArray.GetElementAsNumber(0);
                    tmax = domainArray.GetElementAsNumber(1);
                }
            }

            // Quadratic coefficient of a·s² + b·s + c = 0, which comes from |p - c(s)|² = r(s)²,
            // with c(s) = c1 + s(c2 - c1) and r(s) = r1 + s(r2 - r1). It depends only on the
            // circles, so it is computed once. It is zero when the centre distance equals |r1 -
            // r2|, which makes the equation linear.
            double a = (x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2) - (r1 - r2) * (r1 - r2);
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix inverse = new PdfMatrix(matrix);

            inverse.Invert();

            bool swap = false;

            // Detects an end circle lying strictly inside a larger start circle. Example: r1 = 50,
            // r2 = 10 and centres 20 apart gives 20 < 40, so swap is set. The distance is
            // truncated toward zero before the comparison, so 39.9 counts as 39.
            if (r1 > r2)
            {
                double dr = r1 - r2;
                double sqrt = (int)Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2));

                if (sqrt < dr)
                {
                    swap = true;
                }
            }
            
            // Byte positions for int rows: B, G, R, A, giving 0xAARRGGBB when copied on a
            // little-endian platform.
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;
            var array = surface.Bitmap;
            
            double[] fPoint = new double[1];
            double[] tempVar;

            byte[] tColors = new byte[NetworkStream.nodeInitialized * 4];
            byte[] rgbColor = new byte[3];

            for (int i = 0; i < NetworkStream.nodeInitialized; i++)
            {
                // The same 256-step sampling of the Domain as the axial filler, so an index of
                // s·255 picks the colour for t = tmin + (tmax - tmin)·index/256.
                fPoint[0] = ((tmax - tmin) * i) / (double)256 + tmin;
                tempVar = shading.CalculateColor(fPoint);
                shading.ColorSpace.ConvertToRgb(tempVar, 0, rgbColor, 0, conversionFlags);

                tColors[4*i + alphaIndex] = (byte)alpha;
                tColors[4*i + redIndex] = rgbColor[0];
                tColors[4*i + greenIndex] = rgbColor[1];
                tColors[4*i + blueIndex] = rgbColor[2];
            }
            

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double deviceX = x;
                    double deviceY = y;

                    inverse.TransformPoint(ref deviceX, ref deviceY);

                    // Per-pixel linear and constant coefficients of the quadratic in s. They
                    // depend on the pixel's position relative to the start circle and on the
                    // centre and radius deltas.
                    double b = -2 * ((deviceX - x1) * (x2 - x1) + (deviceY - y1) * (y2 - y1) + r1 * (r2 - r1));
                    double c = (deviceX - x1) * (deviceX - x1) + (deviceY - y1) * (deviceY - y1) - r1 * r1;
                    double s;

                    int index;

                    // In the linear case s = -c/b. This path skips both the root selection and the
                    // negative-radius check below.
                    if (a == 0)
                    {
                        s = -c / b;
                    }
                    else
                    {
                        // A negative discriminant means no interpolated circle passes through this
                        // pixel, so it is left untouched.
                        double discriminant = b * b - 4 * a * c;
                        if (discriminant < 0)
                        {
                            continue;
                        }

                        double sqrt = Math.Sqrt(discriminant);
                        double s0;
                        double s1;

                        // Orders the roots so that s0 ≤ s1 whatever the sign of a, because
                        // dividing by a negative 2a reverses their order. Example: concentric
                        // circles of radius 0 and 100 with a pixel at distance 50 give a = -10000,
                        // b = 0, c = 2500 and a square root of 10000, so s1 = 0.5 and s0 = -0.5.
                        if (a > 0)
                        {
                            s0 = (-b - sqrt) / (2 * a);
                            s1 = (-b + sqrt) / (2 * a);
                        }
                        else
                        {
                            s1 = (-b - sqrt) / (2 * a);
                            s0 = (-b + sqrt) / (2 * a);
                        }

                        // By default the larger root s1 wins, because later circles cover earlier
                        // ones. It falls back to s0 only when s1 lies past 1 and the end is not
                        // extended. When swap is set, the preference is reversed: s0 is kept
                        // unless it lies before 0 and the start is not extended.
                        if (swap)
                        {
                            if (s0 < 0 && !shading.Extend[0])
                            {
                                s = s1;
                            }
                            else
                                s = s0;
                        }
                        else
                        {
                            if (s1 > 1 && !shading.Extend[1])
                            {
                                s = s0;
                            }
                            else
                                s = s1;
                        }

                        // A circle with a negative radius at the chosen s does not exist, so the
                        // pixel is skipped.
                        if (r1 + s * (r2 - r1) < 0)
                        {
                            continue;
                        }
                    }

                    // Scales s to a table index, truncating toward zero. In the concentric
                    // example, s = 0.5 gives 127.
                    index = (int)(s * 255.0);

                    // Below 0, the pixel is dropped unless Extend[0] is set, in which case the
                    // first colour is used.
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        index = 0;
                    }

                    // At 256 and above, the pixel is dropped unless Extend[1] is set, in which
                    // case the last colour is used. This is a separate test, but after the first
                    // clamp the index cannot be both negative and too large.
                    if (index >= NetworkStream.nodeInitialized)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        index = 255;
                    }

                    Buffer.BlockCopy(tColors, index * 4, array[y], x * 4, 4);
                }
            }
        }
        /// <summary>
        /// Byte-row version of the radial filler. It solves the same equations, with diffTotal as
        /// the quadratic coefficient and R, G, B, A table order.
        /// </summary>
        internal static void DeleteAddin(GraphicShading shading, PdfStripRenderingSurface<byte> surface, 
            PdfMatrix matrix, int alpha, int conversionFlags)
        {
            PdfCosArray coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coordsArray == null || coordsArray.Length < 6)
            {
                return;
            }

            double x1 = coordsArray.GetElementAsNumber(0);
            double y1 = coordsArray.GetElementAsNumber(1);
            double r1 = coordsArray.GetElementAsNumber(2);
            double x2 = coordsArray.GetElementAsNumber(3);
            double y2 = coordsArray.GetElementAsNumber(4);
            double r2 = coordsArray.GetElementAsNumber(5);

            double tmin = 0.0;
            double tmax = 1.0;
            PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domainArray != null && domainArray.Length > 1)
            {
                tmin = domainArray.GetElementAsNumber(0);
                tmax = domainArray.GetElementAsNumber(1);
            }

            // Same value as the int variant's a: the squared centre distance minus the squared
            // radius difference.
            double diffTotal = (x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2) - (r1 - r2) * (r1 - r2);

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix inverse = new PdfMatrix(matrix);

            inverse.Invert();

            // Same condition as the int variant's swap: r1 > r2 and a truncated centre distance
            // smaller than r1 - r2.
            bool swap = (r1 > r2) && ((int)Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2)) < r1 - r2);

            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;

            byte[][] array = surface.Bitmap;
            
            double[] fPoint = new double[1];
            double[] tempVar;

            // 1024-byte table of R, G, B, A entries, filled once before the pixel loop.
            byte[] oIntColor = new byte[NetworkStream.nodeInitialized * 4];
            byte[] rgbColor = new byte[3];

            for (int i = 0; i < NetworkStream.nodeInitialized; i++)
            {
                fPoint[0] = ((tmax - tmin) * i) / (double)256 + tmin;
                tempVar = shading.CalculateColor(fPoint);
                shading.ColorSpace.ConvertToRgb(tempVar, 0, rgbColor, 0, conversionFlags);

                oIntColor[4*i + alphaIndex] = (byte)alpha;
                oIntColor[4*i + redIndex] = rgbColor[0];
                oIntColor[4*i + greenIndex] = rgbColor[1];
                oIntColor[4*i + blueIndex] = rgbColor[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double deviceX = x;
                    double deviceY = y;

                    inverse.TransformPoint(ref deviceX, ref deviceY);

                    double b = -2 * ((deviceX - x1) * (x2 - x1) + (deviceY - y1) * (y2 - y1) + r1 * (r2 - r1));
                    double c = (deviceX - x1) * (deviceX - x1) + (deviceY - y1) * (deviceY - y1) - r1 * r1;
                    double s;

                    // An exact zero coefficient reduces the quadratic to a linear equation in s.
                    if (diffTotal == 0)
                    {
                        s = -c / b;
                    }
                    else
                    {
                        double discriminant = b * b - 4 * diffTotal * c;

                        if (discriminant < 0)
                        {
                            continue;
                        }

                        double sqrt = Math.Sqrt(discriminant);
                        double s0;
                        double s1;

                        // As in the int variant, the roots are ordered so that s0 is never greater
                        // than s1.
                        if (diffTotal > 0)
                        {
                            s0 = (-b - sqrt) / (2 * diffTotal);
                            s1 = (-b + sqrt) / (2 * diffTotal);
                        }
                        else
                        {
                            s1 = (-b - sqrt) / (2 * diffTotal);
                            s0 = (-b + sqrt) / (2 * diffTotal);
                        }

                        if (swap)
                        {
                            // A swapped pair prefers the smaller root, falling back to s1 only if
                            // s0 lies before 0 and the start is not extended.
                            s = s0 < 0 && !shading.Extend[0] ? s1 : s0;
                        }
                        else
                        {
                            // Otherwise the larger root is preferred, falling back to s0 only if
                            // s1 lies past 1 and the end is not extended.
                            s = s1 > 1 && !shading.Extend[1] ? s0 : s1;
                        }

                        if (r1 + s * (r2 - r1) < 0)
                        {
                            continue;
                        }
                    }

                    // The same s-to-index mapping and Extend clamping as the int version, so both
                    // surface types agree pixel for pixel.
                    int index = (int)(s * 255.0);

                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        index = 0;
                    }

                    if (index >= NetworkStream.nodeInitialized)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        index = 255;
                    }

                    // Copies the chosen 4-byte entry to the pixel's RGBA slot in row y.
                    Buffer.BlockCopy(oIntColor, index * 4, array[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Draws a free-form triangle mesh into int rows. OrderForm must accept the shading; then
        /// vertices are read one at a time until PrintControl turns true. The flag returned with
        /// each vertex decides how it joins the previous triangle. After every read, the current
        /// three vertices are rasterised by ReplaceFile.
        /// </summary>
        internal static void BuildPage(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix,
            int alpha, int conversionFlags)
        {
            TeltanexAttribute sourceBlock = new TeltanexAttribute();

            // If the reader does not accept the shading, nothing is drawn.
            if (!sourceBlock.OrderForm(shading)) return;

            // Starts with three fresh vertices, so a non-zero flag on the very first read still
            // has entries to shift.
            ProjectList[] triangle = new ProjectList[3]{new ProjectList(), new ProjectList(), new ProjectList()};

            while (!sourceBlock.PrintControl)
            {
                ProjectList vertex = new ProjectList();

                int flag = sourceBlock.NavigateForm(vertex, matrix, conversionFlags);

                // Flag 0 starts a new triangle: this vertex plus the next two read from the stream
                // into the existing slot objects.
                if (flag == 0)
                {
                    triangle[0] = vertex;

                    for (int i = 1; i < 3; i++)
                    {
                        int q = sourceBlock.NavigateForm(triangle[i], matrix, conversionFlags);
                    }
                }
                else
                {
                    // Flag 1 drops the oldest vertex: with previous A, B, C and new D, the
                    // triangle becomes B, C, D. Any other non-zero flag keeps the first vertex: A,
                    // C, D.
                    if (flag == 1)
                    {
                        triangle[0] = triangle[1];
                    }

                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                // Draws once per loop pass, whether the pass read one vertex or three.
                ReplaceFile(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Byte-row version of the free-form mesh filler. It has the same reading loop and flag
        /// handling and only differs in which ReplaceFile overload draws each triangle.
        /// </summary>
        internal static void BuildPage(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, 
            int alpha, int conversionFlags)
        {
            TeltanexAttribute sourceBlock = new TeltanexAttribute();

            if (!sourceBlock.OrderForm(shading)) return;

            ProjectList[] triangle = new ProjectList[3]{new ProjectList(), new ProjectList(), new ProjectList()};

            while (!sourceBlock.PrintControl)
            {
                ProjectList vertex = new ProjectList();

                int flag = sourceBlock.NavigateForm(vertex, matrix, conversionFlags);

                // Flag 0 refills all three slots: this vertex goes to slot 0, and two more reads
                // fill slots 1 and 2.
                if (flag == 0)
                {
                    triangle[0] = vertex;

                    for (int i = 1; i < 3; i++)
                    {
                        int q = sourceBlock.NavigateForm(triangle[i], matrix, conversionFlags);
                    }
                }
                else
                {
                    // Flag 1 shares the edge from the previous second and third vertices; any
                    // other non-zero flag shares the edge from the first and third.
                    if (flag == 1)
                    {
                        triangle[0] = triangle[1];
                    }
                    
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                ReplaceFile(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Draws a lattice mesh into int rows. VerticesPerRow sets the row length and defaults to 0
        /// when absent. Two rows are kept in one array used alternately. After each new row is
        /// read, every cell between it and the previous row is split into two triangles.
        /// </summary>
        internal static void SplitBookmark(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix,
            int alpha, int conversionFlags)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            // A row needs at least two vertices to form a cell. The upper bound keeps
            // verticesPerRow * 2 from overflowing int when the buffer is sized.
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            TeltanexAttribute sourceBlock = new TeltanexAttribute();

            if (!sourceBlock.OrderForm(shading)) return;

            // Holds two rows: indices 0..n-1 and n..2n-1.
            ProjectList[] triangles = new ProjectList[verticesPerRow*2];

            for (int i = 0; i < triangles.Length; i++)
            {
                triangles[i] = new ProjectList();
            }

            // Fills the first half before the loop. A short or unreadable stream ends the fill.
            if (!sourceBlock.InsertWindow(triangles, 0, verticesPerRow, matrix, conversionFlags))
            {
                return;
            }

            // row names the half holding the previous row. i1 is the start of that half, and i2 is
            // the start of the half the next row is read into. Example with 3 vertices per row:
            // the first pass reads into 3..5 and pairs it with 0..2; the second pass reads into
            // 0..2 and pairs it with 3..5.
            int row = 0;
            // The loop has no other exit; it ends when InsertWindow cannot fill a full row.
            while (true)
            {
                int i1 = row*verticesPerRow;
                int i2 = (1 - row)*verticesPerRow;

                if (!sourceBlock.InsertWindow(triangles, i2, verticesPerRow, matrix, conversionFlags))
                {
                    return;
                }

                // Cell i lies between previous-row vertices i-1 and i and new-row vertices i-1 and
                // i. It is drawn as (prev i, new i-1, prev i-1) and then (prev i, new i-1, new i).
                // Example with 3 per row on the first pass, i = 1: (t1, t3, t0) and (t1, t3, t4).
                ProjectList[] tempVar = new ProjectList[3];
                for (int i = 1; i < verticesPerRow; i++)
                {
                    tempVar[0] = triangles[i1 + i];
                    tempVar[1] = triangles[i2 + i - 1];
                    tempVar[2] = triangles[i1 + i - 1];
                    ReplaceFile(surface, alpha, tempVar);
                    tempVar[2] = triangles[i2 + i];
                    ReplaceFile(surface, alpha, tempVar);
                }
                // Flips the halves, so the row just read becomes the previous row and the older
                // one is overwritten next.
                row = 1 - row;
            }
        }

        /// <summary>
        /// Byte-row version of the lattice filler, with the same row ping-pong and cell split.
        /// </summary>
        internal static void SplitBookmark(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix,
            int alpha, int conversionFlags)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            TeltanexAttribute sourceBlock = new TeltanexAttribute();

            if (!sourceBlock.OrderForm(shading)) return;

            ProjectList[] triangles = new ProjectList[verticesPerRow * 2];

            for (int i = 0; i < triangles.Length; i++)
            {
                triangles[i] = new ProjectList();
            }

            // Reads the first row into the lower half; if the stream cannot supply it, nothing is
            // drawn.
            if (!sourceBlock.InsertWindow(triangles, 0, verticesPerRow, matrix, conversionFlags))
            {
                return;
            }

            int row = 0;
            while (true)
            {
                int i1 = row * verticesPerRow;
                int i2 = (1 - row) * verticesPerRow;

                if (!sourceBlock.InsertWindow(triangles, i2, verticesPerRow, matrix, conversionFlags))
                {
                    return;
                }

                ProjectList[] tempVar = new ProjectList[3];
                // Two triangles per cell, sharing the diagonal from previous-row vertex i to
                // new-row vertex i-1.
                for (int i = 1; i < verticesPerRow; i++)
                {
                    tempVar[0] = triangles[i1 + i];
                    tempVar[1] = triangles[i2 + i - 1];
                    tempVar[2] = triangles[i1 + i - 1];
                    ReplaceFile(surface, alpha, tempVar);
                    tempVar[2] = triangles[i2 + i];
                    ReplaceFile(surface, alpha, tempVar);
                }
                row = 1 - row;
            }
        }

        /// <summary>
        /// Rasterises one Gouraud-shaded triangle into int rows. The fields nodeInitialized and
        /// nextData are used as each vertex's x and y. childId, sessionLength and containerSet are
        /// the colour channels, treated as fractions that are scaled to 0..255 on write. For each
        /// scanline the code finds where the edges cross it, interpolates colour down those edges,
        /// then steps colour across the span between them.
        /// </summary>
        private static void ReplaceFile(PdfStripRenderingSurface<int> surface, int alpha, ProjectList[] triangle)
        {
            double yMin = triangle[0].nextData;
            double yMax = triangle[0].nextData;
            for (int i = 1; i < 3; i++)
            {
                if (yMin > triangle[i].nextData)
                {
                    yMin = triangle[i].nextData;
                }
                if (yMax < triangle[i].nextData)
                {
                    yMax = triangle[i].nextData;
                }
            }

            // A triangle with no height covers no scanline, and returning here also avoids
            // division by zero in the edge interpolation.
            if (yMin == yMax)
            {
                return;
            }

            // Rows run from floor of the top to ceiling of the bottom. They are then clipped to 0
            // and height - 1.
            int ymini = (int)Math.Floor(yMin);
            int ymaxi = (int)Math.Ceiling(yMax);

            if (ymini < 0)
            {
                ymini = 0;
            }

            int width = surface.Width;
            int height = surface.Height;

            byte[] intColor = new byte[4];
            double[] redValues = new double[3];
            double[] greenValues = new double[3];
            double[] blueValues = new double[3];
            double[] xIntersections = new double[3];

            // Byte positions B, G, R, A, so the 4-byte copy into an int row gives 0xAARRGGBB on a
            // little-endian platform.
            int r = 2;
            int g = 1;
            int b = 0;
            int a = 3;

            var array = surface.Bitmap;
            intColor[a] = (byte)alpha;

            if (ymaxi >= height)
            {
                ymaxi = height - 1;
            }

            for (int y = ymini; y <= ymaxi; y++)
            {
                int i1 = 0;
                // Walks the edges 0-1, 1-2 and 2-0. Each edge that crosses the row stores its x
                // and its interpolated colour at the next free slot i1.
                for (int i = 0; i < 3; i++)
                {
                    ProjectList p1 = triangle[i];
                    ProjectList p2 = triangle[(i + 1) % 3];

                    if (DisconnectForm(y, p1.nodeInitialized, p1.nextData, p2.nodeInitialized, p2.nextData, ref xIntersections[i1]))
                    {
                        // Uses the same fraction (y - y1)/(y2 - y1) as the crossing itself, so the
                        // colour matches the point where the edge meets the row. The denominator
                        // is non-zero because horizontal edges were rejected.
                        redValues[i1] = p1.childId + (p2.childId - p1.childId) * (y - p1.nextData) / (p2.nextData - p1.nextData);
                        greenValues[i1] = p1.sessionLength + (p2.sessionLength - p1.sessionLength) * (y - p1.nextData) / (p2.nextData - p1.nextData);
                        blueValues[i1] = p1.containerSet + (p2.containerSet - p1.containerSet) * (y - p1.nextData) / (p2.nextData - p1.nextData);
                        i1++;
                    }
                }

                // Only rows with exactly two crossings are filled. When y passes exactly through a
                // vertex between the top and bottom, both edges meeting there count it, giving
                // three crossings, and that row is not filled.
                if (i1 == 2)
                {
                    int isg1, isg2;
                    int swap1, swap2;

                    // Puts the two crossings in left-to-right order. swap1 and swap2 record which
                    // slot holds the left and the right colour.
                    if (xIntersections[0] < xIntersections[1])
                    {
                        isg1 = (int)(Math.Floor(xIntersections[0]));
                        isg2 = (int)(Math.Ceiling(xIntersections[1]));
                        swap1 = 0;
                        swap2 = 1;
                    }
                    else
                    {
                        isg1 = (int)(Math.Floor(xIntersections[1]));
                        isg2 = (int)(Math.Ceiling(xIntersections[0]));
                        swap1 = 1;
                        swap2 = 0;
                    }

                    // The span runs from floor of the left crossing up to, but not including,
                    // ceiling of the right, clipped to [0, width). If clipping leaves minX ≥ maxX,
                    // the fill loop does not run.
                    int minX = isg1;
                    int maxX = isg2;

                    if (minX < 0)
                    {
                        minX = 0;
                    }
                    if (maxX > width)
                    {
                        maxX = width;
                    }
                    // Colour change per pixel across the unclipped span. When both crossings round
                    // to the same integer, the divisor is 0, but the span is then empty, so no
                    // pixel uses these values.
                    double dx = (redValues[swap2] - redValues[swap1]) / (isg2 - isg1);
                    double dy = (greenValues[swap2] - greenValues[swap1]) / (isg2 - isg1);
                    double da = (blueValues[swap2] - blueValues[swap1]) / (isg2 - isg1);

                    // Advances the start colour past pixels cut off on the left. Example: isg1 =
                    // -5 clipped to minX = 0 starts five steps into the span.
                    double ix = redValues[swap1] + (minX - isg1) * dx;
                    double iy = greenValues[swap1] + (minX - isg1) * dy;
                    double ia = blueValues[swap1] + (minX - isg1) * da;

                    for (int x = minX; x < maxX; x++)
                    {
                        ix += dx;
                        iy += dy;
                        ia += da;

                        // Converts a 0..1 channel to a byte with rounding; for example 0.5 gives
                        // 0.5·255 + 0.5 = 128.
                        intColor[r] = (byte)(ix*255.0 + 0.5);
                        intColor[g] = (byte)(iy*255.0 + 0.5);
                        intColor[b] = (byte)(ia*255.0 + 0.5);

                        // The byte offset x*4 in an int row is element x, so exactly one pixel is
                        // written.
                        Buffer.BlockCopy(intColor, 0, array[y], x * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Byte-row version of the triangle rasteriser. The scanline and colour interpolation are
        /// the same; only the channel byte order differs.
        /// </summary>
        private static void ReplaceFile(PdfStripRenderingSurface<byte> surface, int alpha, ProjectList[] triangle)
        {
            double yMin = triangle[0].nextData;
            double yMax = triangle[0].nextData;
            for (int i = 1; i < 3; i++)
            {
                if (yMin > triangle[i].nextData)
                {
                    yMin = triangle[i].nextData;
                }
                if (yMax < triangle[i].nextData)
                {
                    yMax = triangle[i].nextData;
                }
            }

            if (yMin == yMax)
            {
                return;
            }

            int ymini = (int)Math.Floor(yMin);
            int ymaxi = (int)Math.Ceiling(yMax);

            if (ymini < 0)
            {
                ymini = 0;
            }
            
            int width = surface.Width;
            int height = surface.Height;

            byte[] intColor = new byte[4];
            double[] redValues = new double[3];
            double[] greenValues = new double[3];
            double[] blueValues = new double[3];
            double[] xIntersections = new double[3];

            // Byte positions R, G, B, A for byte rows.
            int r = 0;
            int g = 1;
            int b = 2;
            int a = 3;

            var array = surface.Bitmap;
            intColor[a] = (byte)alpha;

            // Clips the bottom row to the last row of the surface, so row indexing stays in range.
            if (ymaxi >= height)
            {
                ymaxi = height - 1;
            }

            for (int y = ymini; y <= ymaxi; y++)
            {
                int i1 = 0;
                for (int i = 0; i < 3; i++)
                {
                    ProjectList p1 = triangle[i];
                    ProjectList p2 = triangle[(i + 1) % 3];

                    // Edge crossing test, with the vertex x and y fields passed in the order
                    // DisconnectForm expects: x1, y1, x2, y2.
                    if (DisconnectForm(y, p1.nodeInitialized, p1.nextData, p2.nodeInitialized, p2.nextData, ref xIntersections[i1]))
                    {
                        redValues[i1] = p1.childId + (p2.childId - p1.childId) * (y - p1.nextData) / (p2.nextData - p1.nextData);
                        greenValues[i1] = p1.sessionLength + (p2.sessionLength - p1.sessionLength) * (y - p1.nextData) / (p2.nextData - p1.nextData);
                        blueValues[i1] = p1.containerSet + (p2.containerSet - p1.containerSet) * (y - p1.nextData) / (p2.nextData - p1.nextData);
                        i1++;
                    }
                }

                // As in the int version, only a clean two-crossing row is filled.
                if (i1 == 2)
                {
                    int isg1, isg2;
                    int swap1, swap2;

                    if (xIntersections[0] < xIntersections[1])
                    {
                        isg1 = (int)(Math.Floor(xIntersections[0]));
                        isg2 = (int)(Math.Ceiling(xIntersections[1]));
                        swap1 = 0;
                        swap2 = 1;
                    }
                    else
                    {
                        isg1 = (int)(Math.Floor(xIntersections[1]));
                        isg2 = (int)(Math.Ceiling(xIntersections[0]));
                        swap1 = 1;
                        swap2 = 0;
                    }

                    int minX = isg1;
                    int maxX = isg2;

                    if (minX < 0)
                    {
                        minX = 0;
                    }
                    // The right edge is clipped to width, and the loop bound is exclusive, so the
                    // last written pixel is width - 1.
                    if (maxX > width)
                    {
                        maxX = width;
                    }
                    double dx = (redValues[swap2] - redValues[swap1]) / (isg2 - isg1);
                    double dy = (greenValues[swap2] - greenValues[swap1]) / (isg2 - isg1);
                    double da = (blueValues[swap2] - blueValues[swap1]) / (isg2 - isg1);

                    double ix = redValues[swap1] + (minX - isg1) * dx;
                    double iy = greenValues[swap1] + (minX - isg1) * dy;
                    double ia = blueValues[swap1] + (minX - isg1) * da;

                    for (int x = minX; x < maxX; x++)
                    {
                        ix += dx;
                        iy += dy;
                        ia += da;

                        intColor[r] = (byte)(ix*255.0 + 0.5);
                        intColor[g] = (byte)(iy*255.0 + 0.5);
                        intColor[b] = (byte)(ia*255.0 + 0.5);

                        // Writes R, G, B, A at byte offset x*4 of row y.
                        Buffer.BlockCopy(intColor, 0, array[y], x * 4, 4);
                    }
                }
            }
        }

        #endregion

        #region generic_functions

        /// <summary>
        /// Function-based filler for a flat surface, whose bitmap is one array in row-major order.
        /// It tests whether the surface is the int or the byte kind and runs the matching loop. A
        /// surface of neither kind is left untouched.
        /// </summary>
        internal static void ResolveServer(GraphicShading shading, PdfRenderingSurface surface, 
            PdfMatrix matrix, int alpha, int conversionFlags)
        {
            PdfMatrix inverse = NavigateProcess(shading, matrix);
            if (inverse == null) return;

            // As in the strip versions, a missing Domain defaults to [0 1 0 1].
            PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (domainArray.Length < 4)
            {
                return;
            }

            double xmin = domainArray.GetElementAsNumber(0);
            double xmax = domainArray.GetElementAsNumber(1);
            double ymin = domainArray.GetElementAsNumber(2);
            double ymax = domainArray.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            double[] fPoint = new double[2];
            byte[] color = new byte[4];

            color[3] = (byte)alpha;

            double[] tempVar;

            // The type test picks the pixel format: one packed int per pixel or four bytes per
            // pixel.
            var intData = surface as PdfIntRenderingSurface;

            if (intData != null)
            {
                int[] array = intData.Bitmap;

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double deviceX = x;
                        double deviceY = y;

                        inverse.TransformPoint(ref deviceX, ref deviceY);

                        if ((deviceX < xmin) ||
                            (deviceX > xmax) ||
                            (deviceY < ymin) ||
                            (deviceY > ymax))
                        {
                            continue;
                        }

                        fPoint[0] = deviceX;
                        fPoint[1] = deviceY;

                        tempVar = shading.CalculateColor(fPoint);

                        shading.ColorSpace.ConvertToRgb(tempVar, 0, color, 0, conversionFlags);
                        // Flat row-major index: pixel (3, 2) on a surface 100 wide is element 203.
                        array[y * width + x] = (alpha << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
                    }
                }
            }
            else
            {
                var byteData = surface as PdfByteRenderingSurface;

                if (byteData != null)
                {
                    byte[] array = byteData.Bitmap;

                    for (int y = 0; y < height; y++)
                    {
                        for (int x = 0; x < width; x++)
                        {
                            double deviceX = x;
                            double deviceY = y;

                            inverse.TransformPoint(ref deviceX, ref deviceY);

                            if ((deviceX < xmin) ||
                                (deviceX > xmax) ||
                                (deviceY < ymin) ||
                                (deviceY > ymax))
                            {
                                continue;
                            }

                            fPoint[0] = deviceX;
                            fPoint[1] = deviceY;

                            tempVar = shading.CalculateColor(fPoint);

                            shading.ColorSpace.ConvertToRgb(tempVar, 0, color, 0, conversionFlags);

                            // Byte offset of the pixel's four bytes: (2·100 + 3)·4 = 812 for pixel
                            // (3, 2) on a surface 100 wide.
                            Buffer.BlockCopy(color, 0, array, (y * width + x) * 4, 4);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Axial filler for a flat surface. The bitmap is held as a plain Array, so one
        /// Buffer.BlockCopy call serves both int and byte bitmaps; only the table's channel order
        /// changes between them.
        /// </summary>
        internal static void EditAspect(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix,
            int alpha, int conversionFlags)
        {
            PdfCosArray coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coordsArray == null || coordsArray.Length < 4)
            {
                return;
            }

            double xmin = coordsArray.GetElementAsNumber(0);
            double ymin = coordsArray.GetElementAsNumber(1);
            double xmax = coordsArray.GetElementAsNumber(2);
            double ymax = coordsArray.GetElementAsNumber(3);

            double tmin = 0.0;
            double tmax = 1.0;
            PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domainArray != null)
            {
                if (domainArray.Length > 1)
                {
                    tmin = domainArray.GetElementAsNumber(0);
                    tmax = domainArray.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            double dx = xmax - xmin;
            double dy = ymax - ymin;
            // Squared axis length, used to turn the dot product into a fraction along the axis.
            double d = dx * dx + dy * dy;

            PdfMatrix inverse = new PdfMatrix(matrix);

            inverse.Invert();

            // Stays null when the surface is neither an int nor a byte surface, which skips all
            // drawing below.
            Array array = null;

            int r = 0;
            int g = 0;
            int b = 0;
            int a = 0;

            var intData = surface as PdfIntRenderingSurface;

            if (intData != null)
            {
                array = intData.Bitmap; // int[]
                // B, G, R, A for int pixels, so the copied bytes form 0xAARRGGBB on a
                // little-endian platform.
                a = 3;
                r = 2;
                g = 1;
                b = 0;
            }
            else
            {
                var byteData = surface as PdfByteRenderingSurface;

                if (byteData != null)
                {
                    // R, G, B, A for byte pixels.
                    r = 0;
                    g = 1;
                    b = 2;
                    a = 3;
                    array = byteData.Bitmap; // byte[]
                }
            }

            if (array != null)
            {
                double[] fPoint = new double[1];
                double[] tempVar;

                byte[] tColors = new byte[NetworkStream.nodeInitialized * 4];
                byte[] rgbColor = new byte[3];

                for (int i = 0; i < NetworkStream.nodeInitialized; i++)
                {
                    // Same 256-step sampling as the strip versions, with t = tmin + (tmax -
                    // tmin)·i/256.
                    fPoint[0] = ((tmax - tmin) * i) / (double)256 + tmin;
                    tempVar = shading.CalculateColor(fPoint);
                    shading.ColorSpace.ConvertToRgb(tempVar, 0, rgbColor, 0, conversionFlags);

                    tColors[4*i + a] = (byte)alpha;
                    tColors[4*i + r] = rgbColor[0];
                    tColors[4*i + g] = rgbColor[1];
                    tColors[4*i + b] = rgbColor[2];
                }

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double deviceX = x;
                        double deviceY = y;

                        inverse.TransformPoint(ref deviceX, ref deviceY);

                        // Projection onto the axis scaled to 0..255, truncated toward zero, so
                        // small negative fractions still land on 0.
                        int index = (int)(((deviceX - xmin) * dx + (deviceY - ymin) * dy) / d * 255.0);

                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            index = 0;
                        }
                        else
                        {
                            if (index >= NetworkStream.nodeInitialized)
                            {
                                if (!shading.Extend[1])
                                {
                                    continue;
                                }
                                index = 255;
                            }
                        }

                        // The byte offset (y·width + x)·4 addresses the pixel in both an int[] and
                        // a byte[], since both use four bytes per pixel.
                        Buffer.BlockCopy(tColors, index * 4, array, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Radial filler for a flat surface. It solves the same quadratic as the strip versions,
        /// and a plain Array holds either bitmap type so one copy call writes the pixel.
        /// </summary>
        internal static void DeleteAddin(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix,
            int alpha, int conversionFlags)
        {
            PdfCosArray coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coordsArray == null || coordsArray.Length < 6)
            {
                return;
            }

            double x1 = coordsArray.GetElementAsNumber(0);
            double y1 = coordsArray.GetElementAsNumber(1);
            double r1 = coordsArray.GetElementAsNumber(2);
            double x2 = coordsArray.GetElementAsNumber(3);
            double y2 = coordsArray.GetElementAsNumber(4);
            double r2 = coordsArray.GetElementAsNumber(5);

            double tmin = 0.0;
            double tmax = 1.0;
            PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domainArray != null)
            {
                if (domainArray.Length > 1)
                {
                    tmin = domainArray.GetElementAsNumber(0);
                    tmax = domainArray.GetElementAsNumber(1);
                }
            }

            // Quadratic coefficient shared by every pixel; zero makes the per-pixel equation
            // linear.
            double a = (x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2) - (r1 - r2) * (r1 - r2);
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix inverse = new PdfMatrix(matrix);

            inverse.Invert();

            bool swap = false;

            // Sets swap when the truncated centre distance is below r1 - r2, which reverses which
            // root is preferred below.
            if (r1 > r2)
            {
                double dr = r1 - r2;
                double sqrt = (int)Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2));

                if (sqrt < dr)
                {
                    swap = true;
                }
            }

            // Null unless the surface is one of the two known kinds, in which case nothing is
            // drawn.
            Array array = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;

            var intData = surface as PdfIntRenderingSurface;

            if (intData != null)
            {
                array = intData.Bitmap; // int[]
                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            }
            else
            {
                var byteData = surface as PdfByteRenderingSurface;

                if (byteData != null)
                {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;
                    array = byteData.Bitmap; // byte[]
                }
            }

            if (array != null)
            {
                double[] fPoint = new double[1];
                double[] tempVar;

                byte[] oIntColor = new byte[NetworkStream.nodeInitialized * 4];
                byte[] rgbColor = new byte[3];

                for (int i = 0; i < NetworkStream.nodeInitialized; i++)
                {
                    fPoint[0] = ((tmax - tmin) * i) / (double)256 + tmin;
                    tempVar = shading.CalculateColor(fPoint);
                    shading.ColorSpace.ConvertToRgb(tempVar, 0, rgbColor, 0,conversionFlags);

                    oIntColor[4*i + alphaIndex] = (byte)alpha;
                    oIntColor[4*i + redIndex] = rgbColor[0];
                    oIntColor[4*i + greenIndex] = rgbColor[1];
                    oIntColor[4*i + blueIndex] = rgbColor[2];
                }

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double deviceX = x;
                        double deviceY = y;

                        inverse.TransformPoint(ref deviceX, ref deviceY);

                        double b = -2 * ((deviceX - x1) * (x2 - x1) + (deviceY - y1) * (y2 - y1) + r1 * (r2 - r1));
                        double c = (deviceX - x1) * (deviceX - x1) + (deviceY - y1) * (deviceY - y1) - r1 * r1;
                        double s;

                        // Linear case: s = -c/b, used without the negative-radius check.
                        if (a == 0)
                        {
                            s = -c / b;
                        }
                        else
                        {
                            double discriminant = b * b - 4 * a * c;

                            if (discriminant < 0)
                            {
                                continue;
                            }

                            double sqrt = Math.Sqrt(discriminant);
                            double s0;
                            double s1;

                            // Root ordering that keeps s0 ≤ s1 for either sign of a.
                            if (a > 0)
                            {
                                s0 = (-b - sqrt) / (2 * a);
                                s1 = (-b + sqrt) / (2 * a);
                            }
                            else
                            {
                                s1 = (-b - sqrt) / (2 * a);
                                s0 = (-b + sqrt) / (2 * a);
                            }

                            // Root choice: with swap, the smaller root unless it lies before 0
                            // without Extend[0]; otherwise, the larger root unless it lies past 1
                            // without Extend[1].
                            if (swap)
                            {
                                s = s0 < 0 && !shading.Extend[0] ? s1 : s0;
                            }
                            else
                            {
                                s = s1 > 1 && !shading.Extend[1] ? s0 : s1;
                            }

                            if (r1 + s * (r2 - r1) < 0)
                            {
                                continue;
                            }
                        }

                        // Maps s to the table index; values outside 0..255 are clamped or skipped
                        // by Extend below.
                        int index = (int)(s*255.0);

                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            index = 0;
                        }

                        if (index >= NetworkStream.nodeInitialized)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            index = 255;
                        }
                        
                        // Writes one 4-byte table entry at the pixel's flat byte offset.
                        Buffer.BlockCopy(oIntColor, index * 4, array, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Free-form mesh filler for a flat surface. Its loop and flag rules match the strip
        /// versions, and it draws through the flat-surface ReplaceFile.
        /// </summary>
        internal static void BuildPage(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix,
            int alpha, int conversionFlags)
        {
            TeltanexAttribute sourceBlock = new TeltanexAttribute();

            if (!sourceBlock.OrderForm(shading)) return;

            ProjectList[] triangle = new ProjectList[3]{new ProjectList(), new ProjectList(), new ProjectList()};

            while (!sourceBlock.PrintControl)
            {
                ProjectList vertex = new ProjectList();

                int flag = sourceBlock.NavigateForm(vertex, matrix, conversionFlags);

                // Flag 0 refills all three slots from the stream, starting with this vertex.
                if (flag == 0)
                {
                    triangle[0] = vertex;

                    for (int i = 1; i < 3; i++)
                    {
                        int q = sourceBlock.NavigateForm(triangle[i], matrix, conversionFlags);
                    }
                }
                else
                {
                    // Flag 1 keeps the previous second and third vertices; other non-zero flags
                    // keep the first and third.
                    if (flag == 1)
                    {
                        triangle[0] = triangle[1];
                    }

                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                ReplaceFile(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Lattice mesh filler for a flat surface, using the same two-half row buffer and two
        /// triangles per cell as the strip versions.
        /// </summary>
        internal static void SplitBookmark(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix,
            int alpha, int conversionFlags)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            // Needs at least two vertices per row, and the cap keeps the doubled buffer size
            // within int.
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            TeltanexAttribute sourceBlock = new TeltanexAttribute();

            if (!sourceBlock.OrderForm(shading)) return;

            ProjectList[] triangles = new ProjectList[verticesPerRow * 2];

            for (int i = 0; i < triangles.Length; i++)
            {
                triangles[i] = new ProjectList();
            }

            if (!sourceBlock.InsertWindow(triangles, 0, verticesPerRow, matrix, conversionFlags))
            {
                return;
            }

            int row = 0;
            while (true)
            {
                int i1 = row*verticesPerRow;
                int i2 = (1 - row)*verticesPerRow;

                // Reads the next row into the half not holding the previous row; a short stream
                // ends the fill.
                if (!sourceBlock.InsertWindow(triangles, i2, verticesPerRow, matrix, conversionFlags))
                {
                    return;
                }

                ProjectList[] tempVar = new ProjectList[3];
                // Splits each cell along the diagonal from previous-row vertex i to new-row vertex
                // i-1.
                for (int i = 1; i < verticesPerRow; i++)
                {
                    tempVar[0] = triangles[i1 + i];
                    tempVar[1] = triangles[i2 + i - 1];
                    tempVar[2] = triangles[i1 + i - 1];
                    ReplaceFile(surface, alpha, tempVar);
                    tempVar[2] = triangles[i2 + i];
                    ReplaceFile(surface, alpha, tempVar);
                }
                row = 1 - row;
            }
        }

        /// <summary>
        /// Triangle rasteriser for a flat surface. It uses the same scanline crossing and colour
        /// interpolation as the strip versions and chooses the channel order from the surface type.
        /// </summary>
        private static void ReplaceFile(PdfRenderingSurface surface, int alpha, ProjectList[] triangle)
        {
            double yMin = triangle[0].nextData;
            double yMax = triangle[0].nextData;
            for (int i = 1; i < 3; i++)
            {
                if (yMin > triangle[i].nextData)
                {
                    yMin = triangle[i].nextData;
                }
                if (yMax < triangle[i].nextData)
                {
                    yMax = triangle[i].nextData;
                }
            }

            // A flat triangle covers no scanline, and the edge interpolation would divide by zero.
            if (yMin == yMax)
            {
                return;
            }

            int ymini = (int)Math.Floor(yMin);
            int ymaxi = (int)Math.Ceiling(yMax);

            if (ymini < 0)
            {
                ymini = 0;
            }

            int width = surface.Width;
            int height = surface.Height;

            byte[] intColor = new byte[4];
            double[] redValues = new double[3];
            double[] greenValues = new double[3];
            double[] blueValues = new double[3];
            double[] xIntersections = new double[3];

            Array array = null;

            int r = 0;
            int g = 0;
            int b = 0;
            int a = 0;

            var intData = surface as PdfIntRenderingSurface;

            // Int pixels use B, G, R, A byte positions; byte pixels use R, G, B, A.
            if (intData != null)
            {
                array = intData.Bitmap; // int[]
                a = 3;
                r = 2;
                g = 1;
                b = 0;
            }
            else
            {
                var byteData = surface as PdfByteRenderingSurface;

                if (byteData != null)
                {
                    r = 0;
                    g = 1;
                    b = 2;
                    a = 3;
                    array = byteData.Bitmap; // byte[]
                }
            }

            // Alpha goes at index 3 in both layouts and stays fixed for every pixel of the
            // triangle.
            intColor[a] = (byte)alpha;
            
            // Clips the last scanline to the surface height, so the flat index stays within the
            // bitmap rows.
            if (ymaxi >= height)
            {
                ymaxi = height - 1;
            }
            
            for (int y = ymini; y <= ymaxi; y++)
            {
                int i1 = 0;
                for (int i = 0; i < 3; i++)
                {
                    ProjectList p1 = triangle[i];
                    ProjectList p2 = triangle[(i + 1) % 3];

                    if (DisconnectForm(y, p1.nodeInitialized, p1.nextData, p2.nodeInitialized, p2.nextData, ref xIntersections[i1]))
                    {
                        redValues[i1] = p1.childId + (p2.childId - p1.childId) * (y - p1.nextData) / (p2.nextData - p1.nextData);
                        greenValues[i1] = p1.sessionLength + (p2.sessionLength - p1.sessionLength) * (y - p1.nextData) / (p2.nextData - p1.nextData);
                        blueValues[i1] = p1.containerSet + (p2.containerSet - p1.containerSet) * (y - p1.nextData) / (p2.nextData - p1.nextData);
                        i1++;
                    }
                }

                // Only a row with exactly two edge crossings forms a span to fill.
                if (i1 == 2)
                {
                    int isg1, isg2;
                    int swap1, swap2;

                    if (xIntersections[0] < xIntersections[1])
                    {
                        isg1 = (int)(Math.Floor(xIntersections[0]));
                        isg2 = (int)(Math.Ceiling(xIntersections[1]));
                        swap1 = 0;
                        swap2 = 1;
                    }
                    else
                    {
                        isg1 = (int)(Math.Floor(xIntersections[1]));
                        isg2 = (int)(Math.Ceiling(xIntersections[0]));
                        swap1 = 1;
                        swap2 = 0;
                    }

                    int minX = isg1;
                    int maxX = isg2;

                    if (minX < 0)
                    {
                        minX = 0;
                    }
                    // The right bound is exclusive and clipped to width, so the row's pixels never
                    // spill into the next row of the flat array.
                    if (maxX > width)
                    {
                        maxX = width;
                    }
                    double dx = (redValues[swap2] - redValues[swap1]) / (isg2 - isg1);
                    double dy = (greenValues[swap2] - greenValues[swap1]) / (isg2 - isg1);
                    double da = (blueValues[swap2] - blueValues[swap1]) / (isg2 - isg1);

                    double ix = redValues[swap1] + (minX - isg1) * dx;
                    double iy = greenValues[swap1] + (minX - isg1) * dy;
                    double ia = blueValues[swap1] + (minX - isg1) * da;

                    for (int x = minX; x < maxX; x++)
                    {
                        ix += dx;
                        iy += dy;
                        ia += da;

                        // Rounds each 0..1 channel to the nearest byte value, for example 0.25
                        // gives 64.
                        intColor[r] = (byte)(ix * 255.0 + 0.5);
                        intColor[g] = (byte)(iy * 255.0 + 0.5);
                        intColor[b] = (byte)(ia * 255.0 + 0.5);

                        // Writes four bytes at the pixel's flat byte offset, (y·width + x)·4.
                        Buffer.BlockCopy(intColor, 0, array, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        #endregion
    }
}
