namespace Mivoza.Graphics.Uwp.Skia
{
    using System;
    using MivaFen;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;

    /// <summary>
    /// Renders function based, axial, radial and mesh shadings on rendering surfaces.
    /// </summary>
    internal class ActionTable
    {
        internal const int Depth = 256;

        /// <summary>
        /// Builds the map from device pixels back into the shading's own space: the inverse of the
        /// rendering matrix, combined with the inverse of the shading's Matrix entry.
        /// </summary>
        private static PdfMatrix GetInverseMatrix(GraphicShading shading, PdfMatrix matrix)
        {
            // With no Matrix entry this default matrix stands in, so only the rendering matrix is
            // inverted.
            PdfMatrix sm = new PdfMatrix();
            PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;

            if (matrixArray != null)
            {
                sm = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
            }

            PdfMatrix result = new PdfMatrix(matrix);
            result.Invert(); // inverse

            PdfMatrix smt = new PdfMatrix(sm);
            smt.Invert();

            // The order matters because matrix products do not commute: the device-to-user step
            // comes first, then user-to-shading space.
            result.Multiply(smt, true);

            return result;
        }

        /// <summary>
        /// Finds where the edge from (x0, y0) to (x1, y1) crosses scanline y and writes that X into
        /// t. For example, the edge (0, 0)-(10, 10) at y = 5 gives t = 5.
        /// </summary>
        private static bool GetT(int y, double x0, double y0, double x1, double y1, ref double t)
        {
            // A horizontal edge has no single crossing point, and skipping it here keeps the
            // division below from dividing by zero.
            if (y0 == y1)
            {
                return false;
            }

            // The end row with the smaller y counts as inside and the other does not, so a scanline
            // through the middle vertex is reported by only one of the edges that meet there.
            if (y0 < y1 && (y < y0 || y >= y1))
            {
                return false;
            }
            
            if (y0 > y1 && (y < y1 || y >= y0))
            {
                return false;
            }

            t = x0 + (x1 - x0) * (y - y0) / (y1 - y0);
            return true;
        }

        /// <summary>
        /// Decodes the first two mesh rows (2 × verticesPerRow vertices) into one buffer. It
        /// returns null if that count does not fit in an int or if any decode fails.
        /// </summary>
        private static ResourceStream[] DecodeLeadingRows(DialogEditor meshDecoder, int verticesPerRow, PdfMatrix matrix, int channels)
        {
            // The count is computed in long so a huge VerticesPerRow cannot wrap around before the
            // check below.
            long total = (long)verticesPerRow * 2;
            if (total > int.MaxValue)
            {
                return null;
            }

            // The buffer grows with the vertices actually decoded, so its size follows the mesh data.
            ResourceStream[] buffer = new ResourceStream[(int)Math.Min(total, 1024)];
            // The count of vertices already filled; each pass only decodes into the slots after
            // it.
            int decoded = 0;
            while (true)
            {
                // Only the newly added slots get fresh objects, so vertices decoded earlier are
                // kept.
                for (int i = decoded; i < buffer.Length; i++)
                {
                    buffer[i] = new ResourceStream();
                }

                if (!meshDecoder.DecodeBatchData(buffer, decoded, buffer.Length - decoded, matrix, channels))
                {
                    return null;
                }

                decoded = buffer.Length;
                if (decoded >= total)
                {
                    return buffer;
                }

                // The buffer doubles, capped at the total. For verticesPerRow = 1000 the total is
                // 2000: the first pass fills 1024 slots, then the buffer grows to 2000.
                Array.Resize(ref buffer, (int)Math.Min(total, (long)buffer.Length * 2));
            }
        }

        /// <summary>
        /// Function-based shading on an int strip surface. Each pixel is mapped into shading space
        /// and coloured only if it falls inside the Domain rectangle.
        /// </summary>
        internal static void RenderShading(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int color, int channels)
        {
            PdfMatrix inverseMatrix = GetInverseMatrix(shading, matrix);

            if (inverseMatrix == null)
            {
                return;
            }

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            // Domain is read as xmin, xmax, ymin, ymax, so fewer than four numbers means nothing
            // is drawn.
            if (domain.Length < 4)
            {
                return;
            }

            double domainLeft = domain.GetElementAsNumber(0);
            double domainRight = domain.GetElementAsNumber(1);
            double domainBottom = domain.GetElementAsNumber(2);
            double domainTop = domain.GetElementAsNumber(3);

            int surfaceWidth = surface.Width;
            int surfaceHeight = surface.Height;

            double[] point = new double[2];
            double[] currentColor;
            byte[] colorStream = new byte[4];
            colorStream[3] = (byte)color;

            int[][] bitmapArray = surface.Bitmap;
            for (int y = 0; y < surfaceHeight; y++)
            {
                for (int x = 0; x < surfaceWidth; x++)
                {
                    double userX = x;
                    double userY = y;

                    inverseMatrix.TransformPoint(ref userX, ref userY);

                    // Pixels outside the Domain are left untouched rather than painted.
                    if (userX < domainLeft || userX > domainRight || userY < domainBottom || userY > domainTop)
                    {
                        continue;
                    }

                    point[0] = userX;
                    point[1] = userY;

                    currentColor = shading.CalculateColor(point);

                    shading.ColorSpace.ConvertToRgb(currentColor, 0, colorStream, 0, channels);

                    // Packs alpha into the top byte, then red, green and blue, giving one ARGB int
                    // per pixel.
                    bitmapArray[y][x] = color << 24 | colorStream[0] << 16 | colorStream[1] << 8 | colorStream[2];
                }
            }
        }

        /// <summary>
        /// Function-based shading on a byte strip surface, using four bytes per pixel.
        /// </summary>
        internal static void RenderShading(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int color, int channels)
        {
            PdfMatrix inverseMatrix = GetInverseMatrix(shading, matrix);

            if (inverseMatrix == null)
            {
                return;
            }

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (domain.Length < 4)
            {
                return;
            }

            double domainLeft = domain.GetElementAsNumber(0);
            double domainRight = domain.GetElementAsNumber(1);
            double domainBottom = domain.GetElementAsNumber(2);
            double domainTop = domain.GetElementAsNumber(3);

            int surfaceWidth = surface.Width;
            int surfaceHeight = surface.Height;

            double[] point = new double[2];
            double[] currentColor;
            byte[] colorStream = new byte[4];
            colorStream[3] = (byte)color;

            byte[][] bitmapArray = surface.Bitmap;

            for (int y = 0; y < surfaceHeight; y++)
            {
                for (int x = 0; x < surfaceWidth; x++)
                {
                    double userX = x;
                    double userY = y;

                    inverseMatrix.TransformPoint(ref userX, ref userY);

                    if (userX < domainLeft || userX > domainRight || userY < domainBottom || userY > domainTop)
                    {
                        continue;
                    }

                    point[0] = userX;
                    point[1] = userY;

                    currentColor = shading.CalculateColor(point);

                    shading.ColorSpace.ConvertToRgb(currentColor, 0, colorStream, 0, channels);

                    // Copies the converted colour bytes in order, with the alpha value in the
                    // fourth byte.
                    Buffer.BlockCopy(colorStream, 0, bitmapArray[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Axial shading on an int strip surface. Colours come from a 256-entry table indexed by
        /// where the pixel projects onto the axis.
        /// </summary>
        internal static void RenderTypeTwoShading(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int color, int channels)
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

            // Without a usable Domain, t runs from 0 to 1.
            double t0 = 0;
            double t1 = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            int surfaceWidth = surface.Width;
            int surfaceHeight = surface.Height;

            double width = x1 - x0;
            double height = y1 - y0;
            // This is the squared axis length. If both Coords points are the same it is zero, and
            // the index below comes from a division by zero.
            double denominator = width * width + height * height;

            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert(); // inverse

            int[][] bitmapArray = surface.Bitmap;

            // These are byte offsets inside one 4-byte table entry. With r at 2 and b at 0, a
            // little-endian int read back from the entry is ARGB.
            int azn = 3;
            int r = 2;
            int g = 1;
            int b = 0;

            double[] point = new double[1];
            double[] currentColor;
            byte[] colorNodes = new byte[Depth * 4];
            byte[] colorStream = new byte[3];

            // Samples the shading function once per table entry. Entry i takes t = t0 + (t1 - t0)
            // · i / 256, so the last entry stops one step short of t1.
            for (int i = 0; i < Depth; i++)
            {
                point[0] = (t1 - t0) * i / Depth + t0;
                currentColor = shading.CalculateColor(point);
                shading.ColorSpace.ConvertToRgb(currentColor, 0, colorStream, 0, channels);
                colorNodes[i * 4 + azn] = (byte)color;
                colorNodes[i * 4 + r] = colorStream[0];
                colorNodes[i * 4 + g] = colorStream[1];
                colorNodes[i * 4 + b] = colorStream[2];
            }

            for (int y = 0; y < surfaceHeight; y++)
            {
                for (int x = 0; x < surfaceWidth; x++)
                {
                    double userX = x;
                    double userY = y;

                    inverseMatrix.TransformPoint(ref userX, ref userY);

                    // Projects the pixel onto the axis and scales the result to 0..255. For Coords
                    // (0, 0)-(100, 0), a user point at x = 50 gives 0.5 × 255 = 127.
                    int index = (int)(((userX - x0) * width + (userY - y0) * height) / denominator * 255);

                    if (index < 0)
                    {
                        // Before the axis start, Extend[0] decides whether the first colour is
                        // repeated or the pixel is skipped.
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        
                        index = 0;
                    }
                    else if (index >= Depth)
                    {
                        // Past the axis end, Extend[1] decides whether the last colour is repeated
                        // or the pixel is skipped.
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        index = 255;
                    }

                    // Copies 4 bytes per pixel into the int row, so the byte offset is x × 4.
                    Buffer.BlockCopy(colorNodes, index * 4, bitmapArray[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Axial shading on a byte strip surface. It is the same as the int version except for the
        /// order of the table bytes.
        /// </summary>
        internal static void RenderTypeTwoShading(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int color, int channels)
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

            double t0 = 0;
            double t1 = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            int surfaceWidth = surface.Width;
            int surfaceHeight = surface.Height;

            double width = x1 - x0;
            double height = y1 - y0;
            double denominator = width * width + height * height;

            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert(); // inverse

            // This byte order stores red, green, blue and alpha in the layout the byte surface
            // uses.
            int b = 0;
            int g = 1;
            int r = 2;
            int azn = 3;

            byte[][] bitmapArray = surface.Bitmap;

            double[] point = new double[1];
            double[] currentColor;
            byte[] colorNodes = new byte[Depth * 4];
            byte[] colorStream = new byte[3];

            for (int i = 0; i < Depth; i++)
            {
                point[0] = (t1 - t0) * i / Depth + t0;
                currentColor = shading.CalculateColor(point);
                shading.ColorSpace.ConvertToRgb(currentColor, 0, colorStream, 0, channels);
                colorNodes[i * 4 + azn] = (byte)color;
                colorNodes[i * 4 + b] = colorStream[0];
                colorNodes[i * 4 + g] = colorStream[1];
                colorNodes[i * 4 + r] = colorStream[2];
            }

            for (int y = 0; y < surfaceHeight; y++)
            {
                for (int x = 0; x < surfaceWidth; x++)
                {
                    double userX = x;
                    double userY = y;

                    inverseMatrix.TransformPoint(ref userX, ref userY);

                    int index = (int)(((userX - x0) * width + (userY - y0) * height) / denominator * 255);

                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        index = 0;
                    }
                    else if (index >= Depth)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        index = 255;
                    }

                    Buffer.BlockCopy(colorNodes, index * 4, bitmapArray[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Radial shading on an int strip surface. Each pixel solves for the parameter t of the
        /// circle that passes through it.
        /// </summary>
        internal static void RenderTypeThreeShading(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int color, int channels)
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

            double t0 = 0;
            double t1 = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null && domain.Length > 1)
            {
                t0 = domain.GetElementAsNumber(0);
                t1 = domain.GetElementAsNumber(1);
            }

            // This is the quadratic's leading coefficient: the squared distance between the
            // centres minus the squared difference of the radii. It is zero when one circle just
            // touches the other from inside, and then the equation becomes linear.
            double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int surfaceWidth = surface.Width;
            int surfaceHeight = surface.Height;

            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert(); // inverse

            // Marks the case where the start circle is larger than the end circle and fully
            // encloses its centre. Then the smaller root is preferred, so the larger start circles
            // stay on top.
            bool startPointSmaller = false;
            if (r0 > r1)
            {
                if (Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    startPointSmaller = true;
                }
            }

            // These are byte offsets inside one table entry; the layout is the same as in the
            // axial int version.
            int azn = 3;
            int r = 2;
            int g = 1;
            int b = 0;

            int[][] bitmapArray = surface.Bitmap;

            double[] point = new double[1];
            double[] currentColor;
            byte[] colorNodes = new byte[Depth * 4];
            byte[] colorStream = new byte[3];
            for (int i = 0; i < Depth; i++)
            {
                point[0] = (t1 - t0) * i / Depth + t0;
                currentColor = shading.CalculateColor(point);
                shading.ColorSpace.ConvertToRgb(currentColor, 0, colorStream, 0, channels);
                colorNodes[i * 4 + azn] = (byte)color;
                colorNodes[i * 4 + r] = colorStream[0];
                colorNodes[i * 4 + g] = colorStream[1];
                colorNodes[i * 4 + b] = colorStream[2];
            }

            for (int y = 0; y < surfaceHeight; y++)
            {
                for (int x = 0; x < surfaceWidth; x++)
                {
                    double userX = x;
                    double userY = y;

                    inverseMatrix.TransformPoint(ref userX, ref userY);

                    // u and c are the linear and constant terms of a·t² + u·t + c = 0. The
                    // equation holds where the pixel lies on the circle with centre and radius
                    // interpolated at t.
                    double u = -2 * ((userX - x0) * (x1 - x0) + (userY - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double c = (userX - x0) * (userX - x0) + (userY - y0) * (userY - y0) - r0 * r0;

                    double t;

                    if (a == 0)
                    {
                        // With a zero leading coefficient the root is -c/u. If u is also zero this
                        // produces an infinity or NaN, and the cast to int below turns that into
                        // some index value.
                        t = -c / u;
                    }
                    else
                    {
                        double delta = u * u - 4 * a * c;

                        // A negative discriminant means no circle of the family passes through
                        // this pixel, so it stays unpainted.
                        if (delta < 0)
                        {
                            continue;
                        }

                        double s = Math.Sqrt(delta);

                        double min, max;

                        // Dividing by a negative a swaps the order of the two roots, so min and
                        // max are assigned the other way round.
                        if (a > 0)
                        {
                            min = (-u - s) / (2 * a);
                            max = (-u + s) / (2 * a);
                        }
                        else
                        {
                            max = (-u - s) / (2 * a);
                            min = (-u + s) / (2 * a);
                        }

                        if (startPointSmaller)
                        {
                            // When the start encloses the end, the smaller root is used unless it
                            // lies before the start and Extend[0] is off; then the other root is
                            // taken.
                            if (min < 0 && !shading.Extend[0])
                            {
                                t = max;
                            }
                            else
                            {
                                t = min;
                            }
                        }
                        else
                        {
                            // Otherwise the larger root wins, since later circles paint over
                            // earlier ones, unless it lies past the end and Extend[1] is off.
                            if (max > 1 && !shading.Extend[1])
                            {
                                t = min;
                            }
                            else
                            {
                                t = max;
                            }
                        }

                        // A circle whose radius would be negative at this t does not exist, so the
                        // pixel is skipped.
                        if (r0 + t * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    // t is in 0..1 across the circles, so multiplying by 255 gives a table entry.
                    // For example, t = 0.5 gives entry 127.
                    int index = (int)(t * 255);

                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        index = 0;
                    }

                    // This is a separate if and not an else: a huge t cast to int can still need
                    // clamping after the negative check.
                    if (index >= Depth)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        index = 255;
                    }

                    Buffer.BlockCopy(colorNodes, index * 4, bitmapArray[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Radial shading on a byte strip surface. It matches the int version except for the order
        /// of the table bytes.
        /// </summary>
        internal static void RenderTypeThreeShading(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int color, int channels)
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

            double t0 = 0;
            double t1 = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int surfaceWidth = surface.Width;
            int surfaceHeight = surface.Height;

            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert(); // inverse

            bool startPointSmaller = false;
            if (r0 > r1)
            {
                if (Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    startPointSmaller = true;
                }
            }

            int b = 0;
            int g = 1;
            int r = 2;
            int azn = 3;

            byte[][] bitmapArray = surface.Bitmap;
            
            double[] point = new double[1];
            double[] currentColor;
            byte[] colorNodes = new byte[Depth * 4];
            byte[] colorStream = new byte[3];

            for (int i = 0; i < Depth; i++)
            {
                point[0] = (t1 - t0) * i / Depth + t0;
                currentColor = shading.CalculateColor(point);
                shading.ColorSpace.ConvertToRgb(currentColor, 0, colorStream, 0, channels);
                colorNodes[i * 4 + azn] = (byte)color;
                colorNodes[i * 4 + b] = colorStream[0];
                colorNodes[i * 4 + g] = colorStream[1];
                colorNodes[i * 4 + r] = colorStream[2];
            }

            for (int y = 0; y < surfaceHeight; y++)
            {
                for (int x = 0; x < surfaceWidth; x++)
                {
                    double userX = x;
                    double userY = y;

                    inverseMatrix.TransformPoint(ref userX, ref userY);

                    double u = -2 * ((userX - x0) * (x1 - x0) + (userY - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double c = (userX - x0) * (userX - x0) + (userY - y0) * (userY - y0) - r0 * r0;

                    double t;

                    if (a == 0)
                    {
                        t = -c / u;
                    }
                    else
                    {
                        double delta = u * u - 4 * a * c;

                        if (delta < 0)
                        {
                            continue;
                        }

                        double s = Math.Sqrt(delta);

                        double min, max;

                        if (a > 0)
                        {
                            min = (-u - s) / (2 * a);
                            max = (-u + s) / (2 * a);
                        }
                        else
                        {
                            max = (-u - s) / (2 * a);
                            min = (-u + s) / (2 * a);
                        }

                        if (startPointSmaller)
                        {
                            if (min < 0 && !shading.Extend[0])
                            {
                                t = max;
                            }
                            else
                            {
                                t = min;
                            }
                        }
                        else
                        {
                            if (max > 1 && !shading.Extend[1])
                            {
                                t = min;
                            }
                            else
                            {
                                t = max;
                            }
                        }

                        if (r0 + t * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    int index = (int)(t * 255);

                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }

                        index = 0;
                    }

                    if (index >= Depth)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        index = 255;
                    }

                    Buffer.BlockCopy(colorNodes, index * 4, bitmapArray[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Free-form and lattice triangle meshes on an int strip surface. The triangle is rebuilt
        /// vertex by vertex until the decoder reports completion.
        /// </summary>
        internal static void RenderTypeFourAndFiveShading(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int color, int channels)
        {
            DialogEditor meshDecoder = new DialogEditor();

            if (!meshDecoder.SetParameters(shading))
            {
                return;
            }

            ResourceStream[] vertexList = new ResourceStream[3];
            for (int i = 0; i < 3; i++)
            {
                vertexList[i] = new ResourceStream();
            }

            while (!meshDecoder.DecodeCompleted)
            {
                ResourceStream vertex = new ResourceStream();

                // The result code decides how the new vertex joins the mesh. 0 starts a new
                // triangle, 1 drops the oldest vertex, and any other value keeps vertexList[0] so
                // that triangles share it.
                int getVertexResult = meshDecoder.GetVertex(vertex, matrix, channels);

                if (getVertexResult == 0)
                {
                    // full triangle
                    vertexList[0] = vertex;
                    // A new triangle needs two more vertices. Their result codes are read into r
                    // but not checked.
                    for (int i = 1; i < 3; i++)
                    {
                        int r = meshDecoder.GetVertex(vertexList[i], matrix, channels);
                    }
                }
                else
                {
                    if (getVertexResult == 1)
                    {
                        // The vertex order is shifted so the new triangle is (old 1, old 2, new).
                        vertexList[0] = vertexList[1];
                    }

                    // When result 1 does not apply, vertexList[0] stays fixed, so the new triangle
                    // is (old 0, old 2, new).
                    vertexList[1] = vertexList[2];
                    vertexList[2] = vertex;
                }

                // A triangle is drawn after every vertex, including the one that starts from the
                // three blank vertices created above.
                RenderStream(surface, color, vertexList);
            }
        }

        /// <summary>
        /// Triangle meshes on a byte strip surface. It behaves the same way as the int version.
        /// </summary>
        internal static void RenderTypeFourAndFiveShading(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int color, int channels)
        {
            DialogEditor meshDecoder = new DialogEditor();

            if (!meshDecoder.SetParameters(shading))
            {
                return;
            }

            ResourceStream[] vertexList = new ResourceStream[3];
            for (int i = 0; i < 3; i++)
            {
                vertexList[i] = new ResourceStream();
            }

            while (!meshDecoder.DecodeCompleted)
            {
                ResourceStream vertex = new ResourceStream();

                int getVertexResult = meshDecoder.GetVertex(vertex, matrix, channels);

                if (getVertexResult == 0)
                {
                    // full triangle
                    vertexList[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        int r = meshDecoder.GetVertex(vertexList[i], matrix, channels);
                    }
                }
                else
                {
                    if (getVertexResult == 1)
                    {
                        vertexList[0] = vertexList[1];
                    }

                    vertexList[1] = vertexList[2];
                    vertexList[2] = vertex;
                }

                RenderStream(surface, color, vertexList);
            }
        }

        /// <summary>
        /// Lattice meshes on an int strip surface. Each grid cell between two rows becomes two
        /// triangles.
        /// </summary>
        internal static void RenderTypeSixAndSevenShading(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int color, int channels)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            // At least two vertices per row are needed to form a single cell.
            if (verticesPerRow < 2)
            {
                return;
            }

            DialogEditor meshDecoder = new DialogEditor();
            if (!meshDecoder.SetParameters(shading))
            {
                return;
            }

            ResourceStream[] buffer = DecodeLeadingRows(meshDecoder, verticesPerRow, matrix, channels);
            if (buffer == null)
            {
                return;
            }

            // primary chooses which half of the buffer holds the previous row (secondary); the
            // other half (dominant) receives the next row.
            int primary = 0;
            bool leading = true;
            while (true)
            {
                // For verticesPerRow = 3, primary 0 gives secondary = 0 and dominant = 3, and
                // primary 1 swaps them.
                int secondary = primary * verticesPerRow;
                int dominant = (1 - primary) * verticesPerRow;

                // The loop ends only when a row can no longer be decoded. That is how the end of
                // the mesh data stops rendering.
                if (!leading && !meshDecoder.DecodeBatchData(buffer, dominant, verticesPerRow, matrix, channels))
                {
                    return;
                }

                leading = false;

                ResourceStream[] vertexList = new ResourceStream[3];

                // Each cell i splits into the triangles (top i, bottom i-1, top i-1) and (top i,
                // bottom i-1, bottom i). With 3 vertices per row that makes 2 cells and 4
                // triangles.
                for (int i = 1; i < verticesPerRow; i++)
                {
                    vertexList[0] = buffer[secondary + i];
                    vertexList[1] = buffer[dominant + i - 1];
                    vertexList[2] = buffer[secondary + i - 1];

                    RenderStream(surface, color, vertexList);

                    // The second triangle reuses two vertices of the first, so only the third one
                    // is replaced.
                    vertexList[2] = buffer[dominant + i];
                    RenderStream(surface, color, vertexList);
                }

                // Swapping halves makes the row just decoded the previous row for the next pass
                // without copying any vertices.
                primary = 1 - primary;
            }
        }

        /// <summary>
        /// Lattice meshes on a byte strip surface. It behaves the same way as the int version.
        /// </summary>
        internal static void RenderTypeSixAndSevenShading(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int color, int channels)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2)
            {
                return;
            }

            DialogEditor meshDecoder = new DialogEditor();
            if (!meshDecoder.SetParameters(shading))
            {
                return;
            }

            ResourceStream[] buffer = DecodeLeadingRows(meshDecoder, verticesPerRow, matrix, channels);
            if (buffer == null)
            {
                return;
            }

            int primary = 0;
            bool leading = true;
            while (true)
            {
                int secondary = primary * verticesPerRow;
                int dominant = (1 - primary) * verticesPerRow;

                if (!leading && !meshDecoder.DecodeBatchData(buffer, dominant, verticesPerRow, matrix, channels))
                {
                    return;
                }

                leading = false;

                ResourceStream[] vertexList = new ResourceStream[3];

                for (int i = 1; i < verticesPerRow; i++)
                {
                    vertexList[0] = buffer[secondary + i];
                    vertexList[1] = buffer[dominant + i - 1];
                    vertexList[2] = buffer[secondary + i - 1];

                    RenderStream(surface, color, vertexList);

                    vertexList[2] = buffer[dominant + i];
                    RenderStream(surface, color, vertexList);
                }

                primary = 1 - primary;
            }
        }

        /// <summary>
        /// Fills one triangle scanline by scanline on an int strip surface. Colours are
        /// interpolated linearly along each edge and then across the span between two edges.
        /// </summary>
        private static void RenderStream(PdfStripRenderingSurface<int> surface, int color, ResourceStream[] vertexList)
        {
            double minY = vertexList[0].Y;
            double maxY = vertexList[0].Y;

            for (int i = 1; i < 3; i++)
            {
                if (minY > vertexList[i].Y)
                {
                    minY = vertexList[i].Y;
                }

                if (maxY < vertexList[i].Y)
                {
                    maxY = vertexList[i].Y;
                }
            }

            // A triangle with no height covers no scanlines and would divide by zero below.
            if (minY == maxY)
            {
                return;
            }

            int yTop = (int)Math.Floor(minY);
            int yBottom = (int)Math.Ceiling(maxY);

            // Rows above the surface are clipped here, and rows below are clipped further down, so
            // every row index used is in range.
            if (yTop < 0)
            {
                yTop = 0;
            }

            int surfaceWidth = surface.Width;
            int surfaceHeight = surface.Height;

            byte[] colorStream = new byte[4];
            colorStream[3] = (byte)color;

            double[] yValue = new double[3];
            double[] currentR = new double[3];
            double[] currentG = new double[3];
            double[] currentB = new double[3];

            // These are byte offsets into colorStream. With alpha at 3 and blue at 0, the 4 bytes
            // copied into an int read as ARGB on little-endian hardware.
            int azn = 3;
            int r = 2;
            int g = 1;
            int b = 0;

            if (yBottom >= surfaceHeight)
            {
                yBottom = surfaceHeight - 1;
            }

            int[][] bitmapArray = surface.Bitmap;
            for (int y = yTop; y <= yBottom; y++)
            {
                int edgeCount = 0;

                for (int i = 0; i < 3; i++)
                {
                    ResourceStream vertex0 = vertexList[i];
                    ResourceStream vertex1 = vertexList[(i + 1) % 3];

                    if (GetT(y, vertex0.X, vertex0.Y, vertex1.X, vertex1.Y, ref yValue[edgeCount]))
                    {
                        // Vertex colours are in 0..1 and are weighted by how far the row lies
                        // along the edge. For Red 0 to 1 from Y 0 to 10, row 5 gives 0.5.
                        currentR[edgeCount] = vertex0.Red + (vertex1.Red - vertex0.Red) * (y - vertex0.Y) / (vertex1.Y - vertex0.Y);
                        currentG[edgeCount] = vertex0.Green + (vertex1.Green - vertex0.Green) * (y - vertex0.Y) / (vertex1.Y - vertex0.Y);
                        currentB[edgeCount] = vertex0.Blue + (vertex1.Blue - vertex0.Blue) * (y - vertex0.Y) / (vertex1.Y - vertex0.Y);
                        edgeCount++;
                    }
                }

                // Only rows that cross exactly two edges have a span.
                if (edgeCount != 2)
                {
                    continue;
                }

                int t1, t2;
                int first, second;
                // The span runs from the smaller crossing X to the larger one, and the matching
                // edge colours are reordered to follow.
                if (yValue[0] < yValue[1])
                {
                    t1 = (int)Math.Floor(yValue[0]);
                    t2 = (int)Math.Ceiling(yValue[1]);
                    first = 0;
                    second = 1;
                }
                else
                {
                    t1 = (int)Math.Floor(yValue[1]);
                    t2 = (int)Math.Ceiling(yValue[0]);
                    first = 1;
                    second = 0;
                }

                int startx = t1;
                int endx = t2;
                // The span is clipped to the surface width, while t1 and t2 keep the unclipped
                // ends so the colour steps stay the same.
                if (startx < 0)
                {
                    startx = 0;
                }
                if (endx > surfaceWidth)
                {
                    endx = surfaceWidth;
                }

                // If both crossings round to the same column, t2 - t1 is zero; the loop below then
                // draws nothing because endx equals startx.
                double incR = (currentR[second] - currentR[first]) / (t2 - t1);
                double incG = (currentG[second] - currentG[first]) / (t2 - t1);
                double incB = (currentB[second] - currentB[first]) / (t2 - t1);
                // Starting from the clipped startx keeps the colour correct even when the span
                // begins left of the surface.
                double curR = currentR[first] + (startx - t1) * incR;
                double curG = currentG[first] + (startx - t1) * incG;
                double curB = currentB[first] + (startx - t1) * incB;
                
                for (int x = startx; x < endx; x++)
                {
                    // The colours are advanced before each pixel is written.
                    curR += incR;
                    curG += incG;
                    curB += incB;

                    // Adding 0.5 rounds to the nearest byte, for example 0.5 × 255 + 0.5 = 128.
                    colorStream[r] = (byte)(curR * 255 + 0.5);
                    colorStream[g] = (byte)(curG * 255 + 0.5);
                    colorStream[b] = (byte)(curB * 255 + 0.5);

                    Buffer.BlockCopy(colorStream, 0, bitmapArray[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Fills one triangle on a byte strip surface. It is the same as the int version except for
        /// the byte order.
        /// </summary>
        private static void RenderStream(PdfStripRenderingSurface<byte> surface, int color, ResourceStream[] vertexList)
        {
            double minY = vertexList[0].Y;
            double maxY = vertexList[0].Y;

            for (int i = 1; i < 3; i++)
            {
                if (minY > vertexList[i].Y)
                {
                    minY = vertexList[i].Y;
                }

                if (maxY < vertexList[i].Y)
                {
                    maxY = vertexList[i].Y;
                }
            }

            if (minY == maxY)
            {
                return;
            }

            int yTop = (int)Math.Floor(minY);
            int yBottom = (int)Math.Ceiling(maxY);

            if (yTop < 0)
            {
                yTop = 0;
            }

            int surfaceWidth = surface.Width;
            int surfaceHeight = surface.Height;

            byte[] colorStream = new byte[4];
            colorStream[3] = (byte)color;

            double[] yValue = new double[3];
            double[] currentR = new double[3];
            double[] currentG = new double[3];
            double[] currentB = new double[3];

            // The byte surface stores red, green, blue and alpha in this order.
            int r = 0;
            int g = 1;
            int b = 2;
            int azn = 3;

            if (yBottom >= surfaceHeight)
            {
                yBottom = surfaceHeight - 1;
            }

            byte[][] bitmapArray = surface.Bitmap;
            for (int y = yTop; y <= yBottom; y++)
            {
                int edgeCount = 0;

                for (int i = 0; i < 3; i++)
                {
                    ResourceStream vertex0 = vertexList[i];
                    ResourceStream vertex1 = vertexList[(i + 1) % 3];

                    if (GetT(y, vertex0.X, vertex0.Y, vertex1.X, vertex1.Y, ref yValue[edgeCount]))
                    {
                        currentR[edgeCount] = vertex0.Red + (vertex1.Red - vertex0.Red) * (y - vertex0.Y) / (vertex1.Y - vertex0.Y);
                        currentG[edgeCount] = vertex0.Green + (vertex1.Green - vertex0.Green) * (y - vertex0.Y) / (vertex1.Y - vertex0.Y);
                        currentB[edgeCount] = vertex0.Blue + (vertex1.Blue - vertex0.Blue) * (y - vertex0.Y) / (vertex1.Y - vertex0.Y);
                        edgeCount++;
                    }
                }

                if (edgeCount != 2)
                {
                    continue;
                }

                int t1, t2;
                int first, second;

                if (yValue[0] < yValue[1])
                {
                    t1 = (int)Math.Floor(yValue[0]);
                    t2 = (int)Math.Ceiling(yValue[1]);
                    first = 0;
                    second = 1;
                }
                else
                {
                    t1 = (int)Math.Floor(yValue[1]);
                    t2 = (int)Math.Ceiling(yValue[0]);
                    first = 1;
                    second = 0;
                }

                int startx = t1;
                int endx = t2;

                if (startx < 0)
                {
                    startx = 0;
                }

                if (endx > surfaceWidth)
                {
                    endx = surfaceWidth;
                }

                double incR = (currentR[second] - currentR[first]) / (t2 - t1);
                double incG = (currentG[second] - currentG[first]) / (t2 - t1);
                double incB = (currentB[second] - currentB[first]) / (t2 - t1);
                double curR = currentR[first] + (startx - t1) * incR;
                double curG = currentG[first] + (startx - t1) * incG;
                double curB = currentB[first] + (startx - t1) * incB;

                for (int x = startx; x < endx; x++)
                {
                    curR += incR;
                    curG += incG;
                    curB += incB;

                    colorStream[r] = (byte)(curR * 255 + 0.5);
                    colorStream[g] = (byte)(curG * 255 + 0.5);
                    colorStream[b] = (byte)(curB * 255 + 0.5);

                    Buffer.BlockCopy(colorStream, 0, bitmapArray[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Function-based shading on a flat surface. Pixels are addressed as y × width + x, and
        /// only int and byte surfaces are drawn.
        /// </summary>
        internal static void RenderShading(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int color, int channels)
        {
            PdfMatrix inverseMatrix = GetInverseMatrix(shading, matrix);

            if (inverseMatrix == null)
            {
                return;
            }

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (domain.Length < 4)
            {
                return;
            }

            double domainLeft = domain.GetElementAsNumber(0);
            double domainRight = domain.GetElementAsNumber(1);
            double domainBottom = domain.GetElementAsNumber(2);
            double domainTop = domain.GetElementAsNumber(3);

            int surfaceWidth = surface.Width;
            int surfaceHeight = surface.Height;

            double[] point = new double[2];
            double[] currentColor;
            byte[] colorStream = new byte[4];
            colorStream[3] = (byte)color;

            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                int[] bitmapArray = intSurface.Bitmap;
                for (int y = 0; y < surfaceHeight; y++)
                {
                    for (int x = 0; x < surfaceWidth; x++)
                    {
                        double userX = x;
                        double userY = y;

                        inverseMatrix.TransformPoint(ref userX, ref userY);

                        if (userX < domainLeft || userX > domainRight || userY < domainBottom || userY > domainTop)
                        {
                            continue;
                        }

                        point[0] = userX;
                        point[1] = userY;

                        currentColor = shading.CalculateColor(point);

                        shading.ColorSpace.ConvertToRgb(currentColor, 0, colorStream, 0, channels);

                        // The flat int bitmap holds one ARGB value per pixel at index y × width +
                        // x.
                        bitmapArray[y * surfaceWidth + x] = color << 24 | colorStream[0] << 16 | colorStream[1] << 8 | colorStream[2];
                    }
                }

                return;
            }

            PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
            if (byteSurface != null)
            {
                byte[] bitmapArray = byteSurface.Bitmap;
                for (int y = 0; y < surfaceHeight; y++)
                {
                    for (int x = 0; x < surfaceWidth; x++)
                    {
                        double userX = x;
                        double userY = y;

                        inverseMatrix.TransformPoint(ref userX, ref userY);

                        if (userX < domainLeft || userX > domainRight || userY < domainBottom || userY > domainTop)
                        {
                            continue;
                        }

                        point[0] = userX;
                        point[1] = userY;

                        currentColor = shading.CalculateColor(point);

                        shading.ColorSpace.ConvertToRgb(currentColor, 0, colorStream, 0, channels);

                        // The flat byte bitmap holds 4 bytes per pixel, so pixel (x, y) starts at
                        // byte (y × width + x) × 4.
                        Buffer.BlockCopy(colorStream, 0, bitmapArray, (y * surfaceWidth + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Axial shading on a flat surface. The byte order of the table entries follows the surface
        /// type.
        /// </summary>
        internal static void RenderTypeTwoShading(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int color, int channels)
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

            double t0 = 0;
            double t1 = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            int surfaceWidth = surface.Width;
            int surfaceHeight = surface.Height;

            double width = x1 - x0;
            double height = y1 - y0;
            double denominator = width * width + height * height;

            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert(); // inverse
            
            // A surface that is neither int nor byte leaves this null, and nothing is drawn.
            Array bitmapArray = null;
            int b = 0;
            int g = 0;
            int r = 0;
            int azn = 0;
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                bitmapArray = intSurface.Bitmap;
                azn = 3;
                r = 2;
                g = 1;
                b = 0;
            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    r = 0;
                    g = 1;
                    b = 2;
                    azn = 3;
                    bitmapArray = byteSurface.Bitmap;
                }
            }

            if (bitmapArray != null)
            {
                double[] point = new double[1];
                double[] currentColor;
                byte[] colorNodes = new byte[Depth * 4];
                byte[] colorStream = new byte[3];
                for (int i = 0; i < Depth; i++)
                {
                    point[0] = (t1 - t0) * i / Depth + t0;
                    currentColor = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(currentColor, 0, colorStream, 0, channels);
                    colorNodes[i * 4 + azn] = (byte)color;
                    colorNodes[i * 4 + r] = colorStream[0];
                    colorNodes[i * 4 + g] = colorStream[1];
                    colorNodes[i * 4 + b] = colorStream[2];
                }

                for (int y = 0; y < surfaceHeight; y++)
                {
                    for (int x = 0; x < surfaceWidth; x++)
                    {
                        double userX = x;
                        double userY = y;

                        inverseMatrix.TransformPoint(ref userX, ref userY);

                        int index = (int)(((userX - x0) * width + (userY - y0) * height) / denominator * 255);

                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }

                            index = 0;
                        }
                        else if (index >= Depth)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }

                            index = 255;
                        }

                        // Buffer.BlockCopy takes byte offsets for both array kinds, so the same
                        // copy works on the int and the byte bitmap.
                        Buffer.BlockCopy(colorNodes, index * 4, bitmapArray, (y * surfaceWidth + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Radial shading on a flat surface, using the same root choice as the strip versions.
        /// </summary>
        internal static void RenderTypeThreeShading(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int color, int channels)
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

            double t0 = 0;
            double t1 = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int surfaceWidth = surface.Width;
            int surfaceHeight = surface.Height;

            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert(); // inverse

            bool startPointSmaller = false;
            if (r0 > r1)
            {
                if (Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    startPointSmaller = true;
                }
            }

            // A surface that is neither int nor byte leaves this null, and nothing is drawn.
            Array bitmapArray = null;
            int b = 0;
            int g = 0;
            int r = 0;
            int azn = 0;
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                bitmapArray = intSurface.Bitmap;
                azn = 3;
                r = 2;
                g = 1;
                b = 0;
            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    r = 0;
                    g = 1;
                    b = 2;
                    azn = 3;
                    bitmapArray = byteSurface.Bitmap;
                }
            }

            if (bitmapArray != null)
            {
                double[] point = new double[1];
                double[] currentColor;
                byte[] colorNodes = new byte[Depth * 4];
                byte[] colorStream = new byte[3];

                for (int i = 0; i < Depth; i++)
                {
                    point[0] = (t1 - t0) * i / Depth + t0;
                    currentColor = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(currentColor, 0, colorStream, 0, channels);
                    colorNodes[i * 4 + azn] = (byte)color;
                    colorNodes[i * 4 + r] = colorStream[0];
                    colorNodes[i * 4 + g] = colorStream[1];
                    colorNodes[i * 4 + b] = colorStream[2];
                }

                for (int y = 0; y < surfaceHeight; y++)
                {
                    for (int x = 0; x < surfaceWidth; x++)
                    {
                        double userX = x;
                        double userY = y;

                        inverseMatrix.TransformPoint(ref userX, ref userY);

                        double u = -2 * ((userX - x0) * (x1 - x0) + (userY - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double c = (userX - x0) * (userX - x0) + (userY - y0) * (userY - y0) - r0 * r0;

                        double t;

                        if (a == 0)
                        {
                            t = -c / u;
                        }
                        else
                        {
                            double delta = u * u - 4 * a * c;

                            if (delta < 0)
                            {
                                continue;
                            }

                            double s = Math.Sqrt(delta);

                            double min, max;

                            if (a > 0)
                            {
                                min = (-u - s) / (2 * a);
                                max = (-u + s) / (2 * a);
                            }
                            else
                            {
                                max = (-u - s) / (2 * a);
                                min = (-u + s) / (2 * a);
                            }

                            if (startPointSmaller)
                            {
                                if (min < 0 && !shading.Extend[0])
                                {
                                    t = max;
                                }
                                else
                                {
                                    t = min;
                                }
                            }
                            else
                            {
                                if (max > 1 && !shading.Extend[1])
                                {
                                    t = min;
                                }
                                else
                                {
                                    t = max;
                                }
                            }

                            if (r0 + t * (r1 - r0) < 0)
                            {
                                continue;
                            }
                        }

                        int index = (int)(t * 255);

                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }

                            index = 0;
                        }

                        if (index >= Depth)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }

                            index = 255;
                        }

                        Buffer.BlockCopy(colorNodes, index * 4, bitmapArray, (y * surfaceWidth + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Triangle meshes on a flat surface, using the same vertex chaining as the strip versions.
        /// </summary>
        internal static void RenderTypeFourAndFiveShading(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int color, int channels)
        {
            DialogEditor meshDecoder = new DialogEditor();

            if (!meshDecoder.SetParameters(shading))
            {
                return;
            }

            ResourceStream[] vertexList = new ResourceStream[3];
            for (int i = 0; i < 3; i++)
            {
                vertexList[i] = new ResourceStream();
            }

            while (!meshDecoder.DecodeCompleted)
            {
                ResourceStream vertex = new ResourceStream();

                int getVertexResult = meshDecoder.GetVertex(vertex, matrix, channels);

                if (getVertexResult == 0)
                {
                    // full triangle
                    vertexList[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        int r = meshDecoder.GetVertex(vertexList[i], matrix, channels);
                    }
                }
                else
                {
                    if (getVertexResult == 1)
                    {
                        vertexList[0] = vertexList[1];
                    }

                    vertexList[1] = vertexList[2];
                    vertexList[2] = vertex;
                }

                RenderStream(surface, color, vertexList);
            }
        }

        /// <summary>
        /// Lattice meshes on a flat surface, using the same two-row buffer as the strip versions.
        /// </summary>
        internal static void RenderTypeSixAndSevenShading(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int color, int channels)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2)
            {
                return;
            }

            DialogEditor meshDecoder = new DialogEditor();
            if (!meshDecoder.SetParameters(shading))
            {
                return;
            }

            ResourceStream[] buffer = DecodeLeadingRows(meshDecoder, verticesPerRow, matrix, channels);
            if (buffer == null)
            {
                return;
            }

            int primary = 0;
            bool leading = true;
            while (true)
            {
                int secondary = primary * verticesPerRow;
                int dominant = (1 - primary) * verticesPerRow;

                if (!leading && !meshDecoder.DecodeBatchData(buffer, dominant, verticesPerRow, matrix, channels))
                {
                    return;
                }

                leading = false;

                ResourceStream[] vertexList = new ResourceStream[3];

                for (int i = 1; i < verticesPerRow; i++)
                {
                    vertexList[0] = buffer[secondary + i];
                    vertexList[1] = buffer[dominant + i - 1];
                    vertexList[2] = buffer[secondary + i - 1];

                    RenderStream(surface, color, vertexList);

                    vertexList[2] = buffer[dominant + i];
                    RenderStream(surface, color, vertexList);
                }

                primary = 1 - primary;
            }
        }

        /// <summary>
        /// Fills one triangle on a flat surface. The byte order follows the surface type.
        /// </summary>
        private static void RenderStream(PdfRenderingSurface surface, int color, ResourceStream[] vertexList)
        {
            double minY = vertexList[0].Y;
            double maxY = vertexList[0].Y;

            for (int i = 1; i < 3; i++)
            {
                if (minY > vertexList[i].Y)
                {
                    minY = vertexList[i].Y;
                }

                if (maxY < vertexList[i].Y)
                {
                    maxY = vertexList[i].Y;
                }
            }

            if (minY == maxY)
            {
                return;
            }

            int yTop = (int)Math.Floor(minY);
            int yBottom = (int)Math.Ceiling(maxY);

            if (yTop < 0)
            {
                yTop = 0;
            }

            int surfaceWidth = surface.Width;
            int surfaceHeight = surface.Height;

            byte[] colorStream = new byte[4];

            double[] yValue = new double[3];
            double[] currentR = new double[3];
            double[] currentG = new double[3];
            double[] currentB = new double[3];

            Array bitmapArray = null;
            int b = 0;
            int g = 0;
            int r = 0;
            int azn = 0;
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                bitmapArray = intSurface.Bitmap;
                azn = 3;
                r = 2;
                g = 1;
                b = 0;
            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    r = 0;
                    g = 1;
                    b = 2;
                    azn = 3;
                    bitmapArray = byteSurface.Bitmap;
                }
            }

            // Alpha is set only after the surface type is known, because its byte offset depends
            // on that type.
            colorStream[azn] = (byte)color;

            if (yBottom >= surfaceHeight)
            {
                yBottom = surfaceHeight - 1;
            }

            for (int y = yTop; y <= yBottom; y++)
            {
                int edgeCount = 0;

                for (int i = 0; i < 3; i++)
                {
                    ResourceStream vertex0 = vertexList[i];
                    ResourceStream vertex1 = vertexList[(i + 1) % 3];

                    if (GetT(y, vertex0.X, vertex0.Y, vertex1.X, vertex1.Y, ref yValue[edgeCount]))
                    {
                        currentR[edgeCount] = vertex0.Red + (vertex1.Red - vertex0.Red) * (y - vertex0.Y) / (vertex1.Y - vertex0.Y);
                        currentG[edgeCount] = vertex0.Green + (vertex1.Green - vertex0.Green) * (y - vertex0.Y) / (vertex1.Y - vertex0.Y);
                        currentB[edgeCount] = vertex0.Blue + (vertex1.Blue - vertex0.Blue) * (y - vertex0.Y) / (vertex1.Y - vertex0.Y);
                        edgeCount++;
                    }
                }

                if (edgeCount != 2)
                {
                    continue;
                }

                int t1, t2;
                int first, second;

                if (yValue[0] < yValue[1])
                {
                    t1 = (int)Math.Floor(yValue[0]);
                    t2 = (int)Math.Ceiling(yValue[1]);
                    first = 0;
                    second = 1;
                }
                else
                {
                    t1 = (int)Math.Floor(yValue[1]);
                    t2 = (int)Math.Ceiling(yValue[0]);
                    first = 1;
                    second = 0;
                }

                int startx = t1;
                int endx = t2;

                if (startx < 0)
                {
                    startx = 0;
                }

                if (endx > surfaceWidth)
                {
                    endx = surfaceWidth;
                }

                double incR = (currentR[second] - currentR[first]) / (t2 - t1);
                double incG = (currentG[second] - currentG[first]) / (t2 - t1);
                double incB = (currentB[second] - currentB[first]) / (t2 - t1);
                double curR = currentR[first] + (startx - t1) * incR;
                double curG = currentG[first] + (startx - t1) * incG;
                double curB = currentB[first] + (startx - t1) * incB;

                for (int x = startx; x < endx; x++)
                {
                    curR += incR;
                    curG += incG;
                    curB += incB;

                    colorStream[r] = (byte)(curR * 255 + 0.5);
                    colorStream[g] = (byte)(curG * 255 + 0.5);
                    colorStream[b] = (byte)(curB * 255 + 0.5);

                    // Pixel (x, y) starts at byte (y × width + x) × 4 in both bitmap kinds.
                    Buffer.BlockCopy(colorStream, 0, bitmapArray, (y * surfaceWidth + x) * 4, 4);
                }
            }
        }
    }
}
