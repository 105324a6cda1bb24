using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;
using MivaFen;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    class CommandStack
    {
        internal const int ColorTableSize = 256;

        /// <summary>
        /// Builds the matrix that takes a device pixel back to the shading's own coordinate space.
        /// It inverts the rendering transform, then applies the inverse of the shading's optional
        /// Matrix entry. With no Matrix entry the second step uses the identity, so only the device
        /// transform is undone. Both inversions assume the matrices are invertible.
        /// </summary>
        static PdfMatrix GetShadingMatrix(GraphicShading shading, PdfMatrix transform)
        {
            // Starts as the identity, so a shading without a Matrix entry leaves coordinates
            // unchanged here.
            var xforminsToColin = new PdfMatrix();
            var matrix = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (matrix != null)
            {
                // The six numbers are the a b c d e f entries of the shading Matrix, in PDF order.
                xforminsToColin = new PdfMatrix(matrix.GetElementAsNumber(0), matrix.GetElementAsNumber(1), matrix.GetElementAsNumber(2), matrix.GetElementAsNumber(3), matrix.GetElementAsNumber(4), matrix.GetElementAsNumber(5));
            }
            var colinToXformin = new PdfMatrix(transform);
            colinToXformin.Invert();
            var xformoutToXformin = new PdfMatrix(xforminsToColin);
            xformoutToXformin.Invert();
            // The order matters. A pixel is first taken out of device space, then out of the
            // shading Matrix, which gives the coordinates the shading function expects.
            colinToXformin.Multiply(xformoutToXformin, true);

            return colinToXformin;
        }

        /// <summary>
        /// Finds where the horizontal row scanLine crosses the edge from (startX, startY) to (endX,
        /// endY), whichever way the edge points. The row test includes the lower endpoint and
        /// leaves out the upper one, so a row through a middle vertex matches only one of the two
        /// edges that meet there. Callers use only rows that produce exactly two crossings.
        /// </summary>
        static bool IntersectEdge(int scanLine, double startX, double startY, double endX, double endY, ref double intersectionX)
        {
            // Horizontal edges are skipped. They have no single crossing point, and the
            // interpolation below would divide by zero.
            if (startY == endY)
                return false;
            if (startY < endY)
            {
                if ((scanLine < startY) || (scanLine >= endY))
                    return false;
            }
            else
            {
                if ((scanLine < endY) || (scanLine >= startY))
                    return false;
            }

            // Linear interpolation along the edge. Example: an edge from (0,0) to (10,20) on row 5
            // gives 0 + 10 * 5 / 20 = 2.5.
            intersectionX = startX + ((endX - startX) * (scanLine - startY)) / (endY - startY);
            return true;
        }

        /// <summary>
        /// Function-based fill for strip surfaces with 32-bit integer pixels. Every pixel is mapped
        /// back into shading space and evaluated on its own, with no colour table, because the
        /// colour depends on both coordinates. Pixels that map outside the Domain rectangle are
        /// left untouched.
        /// </summary>
        internal static void RenderShading(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            var matrix = GetShadingMatrix(shading, transform);
            if (matrix == null)
                return;

            // Domain holds xmin, xmax, ymin, ymax here, not a pair. Fewer than four numbers means
            // nothing is drawn.
            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
                return;
            var x0 = domain.GetElementAsNumber(0);
            var x1 = domain.GetElementAsNumber(1);
            var y0 = domain.GetElementAsNumber(2);
            var y1 = domain.GetElementAsNumber(3);
            var width = surface.Width;
            var height = surface.Height;

            var colins = new double[2];
            double[] values;
            // Byte 3 holds alpha and keeps it for every pixel, because the conversion writes its
            // colour starting at offset 0.
            var rgb = new byte[] { 0, 0, 0, (byte)alpha };
            var bitmap = surface.Bitmap;
            for (var y=0; y<height; y++)
            {
                for (var x=0; x<width; x++)
                {
                    double xmod = x;
                    double ymod = y;
                    matrix.TransformPoint(ref xmod, ref ymod);
                    if ((xmod < x0) || (xmod > x1) || (ymod < y0) || (ymod > y1))
                        continue;

                    colins[0] = xmod;
                    colins[1] = ymod;
                    values = shading.CalculateColor(colins);
                    shading.ColorSpace.ConvertToRgb(values, 0, rgb, 0, colorOptions);
                    // Packs the pixel as 0xAARRGGBB. Example: alpha 255 with RGB 255, 0, 0 gives
                    // 0xFFFF0000.
                    bitmap[y][x] = (alpha << 24) + (rgb [0] << 16) + (rgb[1] << 8) + rgb[2];
                }
            }		
        }

        /// <summary>
        /// The same function-based fill for byte surfaces. Each pixel takes four bytes in R, G, B,
        /// A order, copied straight from the conversion buffer.
        /// </summary>
        internal static void RenderShading(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            var matrix = GetShadingMatrix(shading, transform);
            if (matrix == null)
                return;

            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
                return;
            var x0 = domain.GetElementAsNumber(0);
            var x1 = domain.GetElementAsNumber(1);
            var y0 = domain.GetElementAsNumber(2);
            var y1 = domain.GetElementAsNumber(3);
            var width = surface.Width;
            var height = surface.Height;

            var colins = new double[2];
            double[] values;
            var rgb = new byte[] { 0, 0, 0, (byte)alpha };
            var bitmap = surface.Bitmap;
            for (var y=0; y<height; y++)
            {
                for (var x=0; x<width; x++)
                {
                    double xmod = x;
                    double ymod = y;
                    matrix.TransformPoint(ref xmod, ref ymod);
                    if ((xmod < x0) || (xmod > x1) || (ymod < y0) || (ymod > y1))
                        continue;

                    colins[0] = xmod;
                    colins[1] = ymod;
                    values = shading.CalculateColor(colins);
                    shading.ColorSpace.ConvertToRgb(values, 0, rgb, 0, colorOptions);
                    
                    // x * 4 is a byte offset, because every pixel in the row takes four bytes.
                    Buffer.BlockCopy(rgb, 0, bitmap[y], x * 4, 4);
                }
            }		
        }

        /// <summary>
        /// Axial (linear) fill for strip surfaces with integer pixels. Each device pixel is
        /// projected onto the axis from (x0,y0) to (x1,y1). That gives a 0..255 index into a
        /// 256-entry colour table, which is built once so the shading function runs 256 times
        /// rather than once per pixel.
        /// </summary>
        internal static void RenderAxialShading(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if ((coords == null) || (coords.Length < 4))
                return;

            var x0 = coords.GetElementAsNumber(0);
            var y0 = coords.GetElementAsNumber(1);
            var x1 = coords.GetElementAsNumber(2);
            var y1 = coords.GetElementAsNumber(3);
            // The default parameter range is 0 to 1 when Domain is missing or has fewer than two
            // numbers.
            var t0 = 0.0;
            var t1 = 1.0;

            var domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domainArray != null)
            {

                if (domainArray.Length > 1)
                {
                    t0 = domainArray.GetElementAsNumber(0);
                    t1 = domainArray.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;
            var deltaX = x1 - x0;
            var deltaY = y1 - y0;
            // This is the squared axis length, which is the divisor of the projection. A
            // zero-length axis (the same start and end point) makes it zero.
            var delta = deltaX * deltaX + deltaY * deltaY;
            var matrix = new PdfMatrix(transform);
            matrix.Invert();

            var bitmap = surface.Bitmap;
            // With BGRA byte offsets, a little-endian int such as the ones on iOS reads each
            // four-byte table entry as 0xAARRGGBB. That is the same layout the function-based fill
            // writes into integer surfaces.
            const int offsetA = 3;
            const int offsetR = 2;
            const int offsetG = 1;
            const int offsetB = 0;

            var colins = new double[1];
            double[] values;
            // ColorTableSize entries of four bytes each, 256 * 4 = 1024.
            var colorTable = new byte[1024];
            var rgb = new byte[] { 0, 0, 0 };
            
            for (var index=0; index<ColorTableSize; index++)
            {
                // Entry i samples the parameter at t0 + (t1 - t0) * i / 256. Example: with Domain
                // 0..1, entry 128 samples 0.5.
                colins[0] = (((t1 - t0) * index) / 256.0) + t0;
                values = shading.CalculateColor(colins);
                shading.ColorSpace.ConvertToRgb(values, 0, rgb, 0, colorOptions);
                colorTable[4 * index + offsetA] = (byte)alpha;
                colorTable[4 * index + offsetR] = rgb[0];
                colorTable[4 * index + offsetG] = rgb[1];
                colorTable[4 * index + offsetB] = rgb[2];
            }

            for (var y=0; y<height; y++)
            {
                for (var x=0; x<width; x++)
                {
                    double xcoord = x;
                    double ycoord = y;
                    matrix.TransformPoint(ref xcoord, ref ycoord);
                    // The projection of the pixel onto the axis, as a fraction of the axis length,
                    // scaled to the table. Example: an axis from (0,0) to (100,0) and a pixel
                    // mapping to x = 50 gives 2500 / 10000 * 255 = 127.
                    var range = (int)((((xcoord - x0) * deltaX) + ((ycoord - y0) * deltaY)) / delta * 255);

                    // Before the start point, the pixel is skipped unless Extend[0] is set, in
                    // which case the first colour is repeated. Past the end, Extend[1] decides in
                    // the same way and the last colour is repeated.
                    if (range < 0)
                    {
                        if (!shading.Extend[0])
                            continue;
                        range = 0;
                    }
                    else if (range >= ColorTableSize)
                    {
                        if (!shading.Extend[1])
                            continue;
                        range = 255;
                    }

                    // Buffer.BlockCopy counts bytes even on an int array, so x * 4 lands on
                    // element x of the row.
                    Buffer.BlockCopy(colorTable, range * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Axial fill for byte surfaces. It matches the integer version except that the table
        /// entries are stored in R, G, B, A order.
        /// </summary>
        internal static void RenderAxialShading(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if ((coords == null) || (coords.Length < 4))
                return;

            var x0 = coords.GetElementAsNumber(0);
            var y0 = coords.GetElementAsNumber(1);
            var x1 = coords.GetElementAsNumber(2);
            var y1 = coords.GetElementAsNumber(3);
            var t0 = 0.0;
            var t1 = 1.0;

            var domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domainArray != null)
            {

                if (domainArray.Length > 1)
                {
                    t0 = domainArray.GetElementAsNumber(0);
                    t1 = domainArray.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;
            var deltaX = x1 - x0;
            var deltaY = y1 - y0;
            var delta = deltaX * deltaX + deltaY * deltaY;
            var matrix = new PdfMatrix(transform);
            matrix.Invert();

            var bitmap = surface.Bitmap;
            const int offsetR = 0;
            const int offsetG = 1;
            const int offsetB = 2;
            const int offsetA = 3;
            
            var colins = new double[1];
            double[] values;
            var colorTable = new byte[1024];
            var rgb = new byte[] { 0, 0, 0 };
            
            for (var index=0; index<ColorTableSize; index++)
            {
                colins[0] = (((t1 - t0) * index) / 256.0) + t0;
                values = shading.CalculateColor(colins);
                shading.ColorSpace.ConvertToRgb(values, 0, rgb, 0, colorOptions);
                colorTable[4 * index + offsetR] = rgb[0];
                colorTable[4 * index + offsetG] = rgb[1];
                colorTable[4 * index + offsetB] = rgb[2];
                colorTable[4 * index + offsetA] = (byte)alpha;
            }

            for (var y=0; y<height; y++)
            {
                for (var x=0; x<width; x++)
                {
                    double xcoord = x;
                    double ycoord = y;
                    matrix.TransformPoint(ref xcoord, ref ycoord);
                    var range = (int)((((xcoord - x0) * deltaX) + ((ycoord - y0) * deltaY)) / delta * 255);

                    if (range < 0)
                    {
                        if (!shading.Extend[0])
                            continue;
                        range = 0;
                    }
                    else if (range >= ColorTableSize)
                    {
                        if (!shading.Extend[1])
                            continue;
                        range = 255;
                    }

                    Buffer.BlockCopy(colorTable, range * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Radial fill for strip surfaces with integer pixels. For each pixel it solves for the
        /// parameter s at which the circle whose centre and radius are interpolated between
        /// (cx0,cy0,r0) and (cx1,cy1,r1) passes through the pixel. That is the quadratic deltaR*s^2
        /// + b*s + c = 0.
        /// </summary>
        internal static void RenderRadialShading(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if ((coords == null) || (coords.Length < 6))
                return;

            var cx0 = coords.GetElementAsNumber(0);
            var cy0 = coords.GetElementAsNumber(1);
            var r0 = coords.GetElementAsNumber(2);
            var cx1 = coords.GetElementAsNumber(3);
            var cy1 = coords.GetElementAsNumber(4);
            var r1 = coords.GetElementAsNumber(5);
            var t0 = 0.0;
            var t1 = 1.0;

            var domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domainArray != null)
            {
                if (domainArray.Length > 1)
                {
                    t0 = domainArray.GetElementAsNumber(0);
                    t1 = domainArray.GetElementAsNumber(1);
                }
            }

            // The quadratic coefficient: the squared distance between the centres minus the
            // squared difference of the radii. When it is zero the equation becomes linear.
            var deltaR = (cx0 - cx1) * (cx0 - cx1) + (cy0 - cy1) * (cy0 - cy1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;

            var matrix = new PdfMatrix(transform);
            matrix.Invert();

            var containsEnd = false;
            // True when the end circle lies inside a larger start circle. Example: both centres at
            // (0,0) with r0 = 10 and r1 = 5 gives a distance of 0, which is less than 5. In that
            // case the smaller root is preferred below. The distance is truncated to an integer
            // before the comparison.
            if ((r0 > r1) && ((int)Math.Sqrt((cx0 - cx1) * (cx0 - cx1) + (cy0 - cy1) * (cy0 - cy1)) < r0 - r1))
                containsEnd = true;

            const int offsetR = 2;
            const int offsetG = 1;
            const int offsetB = 0;
            const int offsetA = 3;

            var bitmap = surface.Bitmap;

            var colins = new double[1];
            double[] values;
            var colorTable = new byte[1024];
            var rgb = new byte[] { 0, 0, 0 };
            
            for (var index=0; index<ColorTableSize; index++)
            {
                // Entry i samples the parameter at t0 + (t1 - t0) * i / 256, as in the axial fill.
                // t1 - t0 is a double, so this division is not integer division.
                colins[0] = ((t1 - t0) * index) / 256 + t0;
                values = shading.CalculateColor(colins);
                shading.ColorSpace.ConvertToRgb(values, 0, rgb, 0, colorOptions);
                colorTable[4 * index + offsetA] = (byte)alpha;
                colorTable[4 * index + offsetR] = rgb[0];
                colorTable[4 * index + offsetG] = rgb[1];
                colorTable[4 * index + offsetB] = rgb[2];
            }

            for (var y=0; y<height; y++)
            {
                for (var x=0; x<width; x++)
                {
                    double xcoord = x;
                    double ycoord = y;
                    matrix.TransformPoint(ref xcoord, ref ycoord);

                    // b and c are the linear and constant terms of the quadratic for this pixel,
                    // measured from the start circle.
                    var b = -2 * ((xcoord - cx0) * (cx1 - cx0) + (ycoord - cy0) * (cy1 - cy0) + r0 * (r1 - r0));
                    var c = (xcoord - cx0) * (xcoord - cx0) + (ycoord - cy0) * (ycoord - cy0) - r0 * r0;

                    double range;
                    if (deltaR == 0)
                    {
                        // The linear case gives a single root. If b is also zero, the double
                        // division yields infinity or NaN rather than throwing.
                        range = -c / b;
                    }
                    else
                    {
                        var delta = b * b - 4 * deltaR * c;
                        // A negative discriminant means no interpolated circle passes through this
                        // pixel, so it stays unpainted.
                        if (delta < 0)
                            continue;

                        var d = Math.Sqrt(delta);
                        double range0;
                        double range1;
                        // The roots are named so that range0 <= range1 whatever the sign of
                        // deltaR. When deltaR is negative, dividing by it reverses their order, so
                        // the assignment is swapped.
                        if (deltaR > 0)
                        {
                            range0 = (-b - d) / (2 * deltaR);
                            range1 = (-b + d) / (2 * deltaR);
                        }
                        else
                        {
                            range1 = (-b - d) / (2 * deltaR);
                            range0 = (-b + d) / (2 * deltaR);
                        }

                        // The larger root normally wins, because later circles are painted over
                        // earlier ones. If it falls past 1 and the end is not extended, the
                        // smaller root is used. When the end circle sits inside the start circle
                        // the preference is reversed, and the larger root is used only if the
                        // smaller one is before 0 and the start is not extended.
                        if (containsEnd)
                        {
                            if ((range0 < 0) && (!shading.Extend[0]))
                                range = range1;
                            else
                                range = range0;
                        }
                        else
                        {
                            if ((range1 > 1) && (!shading.Extend[1]))
                                range = range0;
                            else
                                range = range1;
                        }

                        // A negative interpolated radius is not a real circle, so the pixel is
                        // skipped.
                        if ((r0 + range * (r1 - r0)) < 0)
                            continue;
                    }

                    // The 0..1 parameter is scaled to the 256-entry table. Example: s = 0.5 gives
                    // entry 127.
                    var rangeI = (int)(range * 255);
                    if (rangeI < 0)
                    {
                        if (!shading.Extend[0])
                            continue;
                        rangeI = 0;
                    }

                    // Not an else branch, but it cannot fire once rangeI has been clamped to 0
                    // above.
                    if (rangeI >= ColorTableSize)
                    {
                        if (!shading.Extend[1])
                            continue;
                        rangeI = 255;
                    }

                    Buffer.BlockCopy(colorTable, rangeI * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Radial fill for byte surfaces. It matches the integer version except for the R, G, B, A
        /// table order.
        /// </summary>
        internal static void RenderRadialShading(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if ((coords == null) || (coords.Length < 6))
                return;

            var cx0 = coords.GetElementAsNumber(0);
            var cy0 = coords.GetElementAsNumber(1);
            var r0 = coords.GetElementAsNumber(2);
            var cx1 = coords.GetElementAsNumber(3);
            var cy1 = coords.GetElementAsNumber(4);
            var r1 = coords.GetElementAsNumber(5);
            var t0 = 0.0;
            var t1 = 1.0;

            var domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domainArray != null)
            {
                if (domainArray.Length > 1)
                {
                    t0 = domainArray.GetElementAsNumber(0);
                    t1 = domainArray.GetElementAsNumber(1);
                }
            }

            var deltaR = (cx0 - cx1) * (cx0 - cx1) + (cy0 - cy1) * (cy0 - cy1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;

            var matrix = new PdfMatrix(transform);
            matrix.Invert();

            var containsEnd = false;
            if (r0 > r1)
            {
                if ((int)Math.Sqrt((cx0 - cx1) * (cx0 - cx1) + (cy0 - cy1) * (cy0 - cy1)) < r0 - r1)
                    containsEnd = true;
            }

            const int offsetR =0;
            const int offsetG = 1;
            const int offsetB = 2;
            const int offsetA = 3;

            var bitmap = surface.Bitmap;

            var colins = new double[1];
            double[] values;
            var colorTable = new byte[1024];
            var rgb = new byte[] { 0, 0, 0 };
            
            for (var index=0; index<ColorTableSize; index++)
            {
                colins[0] = ((t1 - t0) * index) / 256 + t0;
                values = shading.CalculateColor(colins);
                shading.ColorSpace.ConvertToRgb(values, 0, rgb, 0, colorOptions);
                colorTable[4 * index + offsetR] = rgb[0];
                colorTable[4 * index + offsetG] = rgb[1];
                colorTable[4 * index + offsetB] = rgb[2];
                colorTable[4 * index + offsetA] = (byte)alpha;
            }

            for (var y=0; y<height; y++)
            {
                for (var x=0; x<width; x++)
                {
                    double xcoord = x;
                    double ycoord = y;
                    matrix.TransformPoint(ref xcoord, ref ycoord);

                    var b = -2 * ((xcoord - cx0) * (cx1 - cx0) + (ycoord - cy0) * (cy1 - cy0) + r0 * (r1 - r0));
                    var c = (xcoord - cx0) * (xcoord - cx0) + (ycoord - cy0) * (ycoord - cy0) - r0 * r0;

                    double range;
                    if (deltaR == 0)
                    {
                        range = -c / b;
                    }
                    else
                    {
                        var delta = b * b - 4 * deltaR * c;
                        if (delta < 0)
                            continue;

                        var d = Math.Sqrt(delta);
                        double range0;
                        double range1;
                        if (deltaR > 0)
                        {
                            range0 = (-b - d) / (2 * deltaR);
                            range1 = (-b + d) / (2 * deltaR);
                        }
                        else
                        {
                            range1 = (-b - d) / (2 * deltaR);
                            range0 = (-b + d) / (2 * deltaR);
                        }

                        if (containsEnd)
                        {
                            if ((range0 < 0) && (!shading.Extend[0]))
                                range = range1;
                            else
                                range = range0;
                        }
                        else
                        {
                            if ((range1 > 1) && (!shading.Extend[1]))
                                range = range0;
                            else
                                range = range1;
                        }

                        if ((r0 + range * (r1 - r0)) < 0)
                            continue;
                    }

                    var rangeI = (int)(range * 255);
                    if (rangeI < 0)
                    {
                        if (!shading.Extend[0])
                            continue;
                        rangeI = 0;
                    }

                    if (rangeI >= ColorTableSize)
                    {
                        if (!shading.Extend[1])
                            continue;
                        rangeI = 255;
                    }

                    Buffer.BlockCopy(colorTable, rangeI * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Function-based fill for whole-page surfaces, which are one flat buffer. The pixel at (x,
        /// y) is at y * width + x, and the surface type chosen below decides between packed ints
        /// and four bytes per pixel. Other surface types are left untouched.
        /// </summary>
        internal static void RenderShading(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            var matrix = GetShadingMatrix(shading, transform);
            if (matrix == null)
                return;


            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
                return;
            var x0 = domain.GetElementAsNumber(0);
            var x1 = domain.GetElementAsNumber(1);
            var y0 = domain.GetElementAsNumber(2);
            var y1 = domain.GetElementAsNumber(3);

            var width = surface.Width;
            var height = surface.Height;

            var colins = new double[2];
            double[] values;
            var rgb = new byte[] { 0, 0, 0, (byte)alpha };

            var intRenderingSurface = surface as PdfIntRenderingSurface;
            if (intRenderingSurface != null)
            {
                var bitmap = intRenderingSurface.Bitmap;
                for (var y = 0; y < height; y++)
                {
                    for (var x = 0; x < width; x++)
                    {
                        double xmod = x;
                        double ymod = y;
                        matrix.TransformPoint(ref xmod, ref ymod);
                        if ((xmod < x0) || (xmod > x1) || (ymod < y0) || (ymod > y1))
                            continue;

                        colins[0] = xmod;
                        colins[1] = ymod;
                        values = shading.CalculateColor(colins);
                        shading.ColorSpace.ConvertToRgb(values, 0, rgb, 0, colorOptions);
                        // Packed as 0xAARRGGBB in the row-major buffer.
                        bitmap[y*width+x] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                    }
                }
                return;
            }

            var byteRenderingSurface = surface as PdfByteRenderingSurface;
            if (byteRenderingSurface != null)
            {

            var bitmap = byteRenderingSurface.Bitmap;
            for (var y = 0; y < height; y++)
            {
                for (var x = 0; x < width; x++)
                {
                    double xmod = x;
                    double ymod = y;
                    matrix.TransformPoint(ref xmod, ref ymod);
                    if ((xmod < x0) || (xmod > x1) || (ymod < y0) || (ymod > y1))
                        continue;

                    colins[0] = xmod;
                    colins[1] = ymod;
                    values = shading.CalculateColor(colins);
                    shading.ColorSpace.ConvertToRgb(values, 0, rgb, 0, colorOptions);

                    // The byte offset is (y * width + x) * 4. Example: with width 100, pixel (3,
                    // 2) starts at byte 812.
                    Buffer.BlockCopy(rgb, 0, bitmap, (y * width + x) * 4, 4);
                }
            }
                
            }
        }

        /// <summary>
        /// Axial fill for whole-page surfaces. The byte order of the colour table follows the
        /// surface type: B, G, R, A for integer buffers and R, G, B, A for byte buffers.
        /// </summary>
        internal static void RenderAxialShading(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if ((coords == null) || (coords.Length < 4))
                return;

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);
            double t0 = 0.0;
            double t1 = 1.0;

            var domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domainArray != null)
            {

                if (domainArray.Length > 1)
                {
                    t0 = domainArray.GetElementAsNumber(0);
                    t1 = domainArray.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;
			double deltaX = x1 - x0;
            double deltaY = y1 - y0;
			var delta = deltaX * deltaX + deltaY * deltaY;
            var matrix = new PdfMatrix(transform);
            matrix.Invert();

            // Stays null for surface types other than these two, and then nothing is drawn.
            Array bitmap = null;
            var offsetR = 0;
            var offsetG = 0;
            var offsetB = 0;
            var offsetA = 0;
            var intRenderingSurface = surface as PdfIntRenderingSurface;
            if (intRenderingSurface != null)
            {
                bitmap = intRenderingSurface.Bitmap;
                offsetA = 3;
                offsetR = 2;
                offsetG = 1;
                offsetB = 0;
            }
            else
            {
                var byteRenderingSurface = surface as PdfByteRenderingSurface;
                if (byteRenderingSurface != null)
                {
                    offsetR = 0;
                    offsetG = 1;
                    offsetB = 2;
                    offsetA = 3;
                    bitmap = byteRenderingSurface.Bitmap;
                }
            }

            if (bitmap != null)
            {
                var colins = new double[1];
                double[] values;
                var colorTable = new byte[1024];
                var rgb = new byte[] {0, 0, 0};
                for (var index = 0; index < ColorTableSize; index++)
                {
                    colins[0] = (t1 - t0) * index / 256.0 + t0;
                    values = shading.CalculateColor(colins);
                    shading.ColorSpace.ConvertToRgb(values, 0, rgb, 0, colorOptions);
                    colorTable[4*index + offsetA] = (byte) alpha;
                    colorTable[4*index + offsetR] = rgb[0];
                    colorTable[4*index + offsetG] = rgb[1];
                    colorTable[4*index + offsetB] = rgb[2];
                }

                for (var y = 0; y < height; y++)
                {
                    for (var x = 0; x < width; x++)
                    {
                        double xcoord = x;
                        double ycoord = y;
                        matrix.TransformPoint(ref xcoord, ref ycoord);
                        var range = (int) (((xcoord - x0)*deltaX + (ycoord - y0)*deltaY)/delta*255);

                        if (range < 0)
                        {
                            if (!shading.Extend[0])
                                continue;
                            range = 0;
                        }
                        else if (range >= ColorTableSize)
                        {
                            if (!shading.Extend[1])
                                continue;
                            range = 255;
                        }

                        // Each table entry is four bytes, so copying it into either buffer type is
                        // one BlockCopy at byte offset (y * width + x) * 4.
                        Buffer.BlockCopy(colorTable, range*4, bitmap, (y*width+x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Radial fill for whole-page surfaces. It solves the same circle quadratic and applies the
        /// same root choice as the strip versions, and writes into the flat buffer.
        /// </summary>
        internal static void RenderRadialShading(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if ((coords == null) || (coords.Length < 6))
                return;

            var cx0 = coords.GetElementAsNumber(0);
            var cy0 = coords.GetElementAsNumber(1);
            var r0 = coords.GetElementAsNumber(2);
            var cx1 = coords.GetElementAsNumber(3);
            var cy1 = coords.GetElementAsNumber(4);
            var r1 = coords.GetElementAsNumber(5);
            var t0 = 0.0;
            var t1 = 1.0;

            var domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domainArray != null)
            {
                if (domainArray.Length > 1)
                {
                    t0 = domainArray.GetElementAsNumber(0);
                    t1 = domainArray.GetElementAsNumber(1);
                }
            }

            var deltaR = (cx0 - cx1) * (cx0 - cx1) + (cy0 - cy1) * (cy0 - cy1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;

            var matrix = new PdfMatrix(transform);
            matrix.Invert();

            var containsEnd = false;
            if (r0 > r1)
            {
                if ((int)Math.Sqrt((cx0 - cx1) * (cx0 - cx1) + (cy0 - cy1) * (cy0 - cy1)) < r0 - r1)
                    containsEnd = true;
            }
            var offsetR = 0;
            var offsetG = 0;
            var offsetB = 0;
            var offsetA = 0;
            Array bitmap = null;
            
            var intRenderingSurface = surface as PdfIntRenderingSurface;
            if (intRenderingSurface != null)
            {
                bitmap = intRenderingSurface.Bitmap;
                offsetA = 3;
                offsetR = 2;
                offsetG = 1;
                offsetB = 0;
            }
            else
            {
                var byteRenderingSurface = surface as PdfByteRenderingSurface;
                if (byteRenderingSurface != null)
                {
                    offsetR = 0;
                    offsetG = 1;
                    offsetB = 2;
                    offsetA = 3;
                    bitmap = byteRenderingSurface.Bitmap;
                }
            }

            // Any surface other than the integer or byte layouts is left untouched.
            if (bitmap == null)
                return;

            var colins = new double[1];
            double[] values;
            var colorTable = new byte[1024];
            var rgb = new byte[] { 0, 0, 0 };

            for (var index = 0; index < ColorTableSize; index++)
            {
                colins[0] = (t1 - t0) * index / 256 + t0;
                values = shading.CalculateColor(colins);
                shading.ColorSpace.ConvertToRgb(values, 0, rgb, 0, colorOptions);
                colorTable[4 * index + offsetA] = (byte)alpha;
                colorTable[4 * index + offsetR] = rgb[0];
                colorTable[4 * index + offsetG] = rgb[1];
                colorTable[4 * index + offsetB] = rgb[2];
            }

            for (var y = 0; y < height; y++)
            {
                for (var x = 0; x < width; x++)
                {
                    double xcoord = x;
                    double ycoord = y;
                    matrix.TransformPoint(ref xcoord, ref ycoord);

                    var b = -2 * ((xcoord - cx0) * (cx1 - cx0) + (ycoord - cy0) * (cy1 - cy0) + r0 * (r1 - r0));
                    var c = (xcoord - cx0) * (xcoord - cx0) + (ycoord - cy0) * (ycoord - cy0) - r0 * r0;

                    double range;
                    if (deltaR == 0)
                    {
                        range = -c / b;
                    }
                    else
                    {
                        var delta = b*b - 4*deltaR*c;
                        if (delta < 0)
                            continue;

                        var d = Math.Sqrt(delta);
                        double range0;
                        double range1;
                        if (deltaR > 0)
                        {
                            range0 = (-b - d)/(2*deltaR);
                            range1 = (-b + d)/(2*deltaR);
                        }
                        else
                        {
                            range1 = (-b - d)/(2*deltaR);
                            range0 = (-b + d)/(2*deltaR);
                        }

                        if (containsEnd)
                        {
                            if ((range0 < 0) && (!shading.Extend[0]))
                                range = range1;
                            else
                                range = range0;
                        }
                        else
                        {
                            if ((range1 > 1) && (!shading.Extend[1]))
                                range = range0;
                            else
                                range = range1;
                        }

                        if ((r0 + range*(r1 - r0)) < 0)
                            continue;
                    }

                    var rangeI = (int) (range*255);
                    if (rangeI < 0)
                    {
                        if (!shading.Extend[0])
                            continue;
                        rangeI = 0;
                    }

                    if (rangeI >= ColorTableSize)
                    {
                        if (!shading.Extend[1])
                            continue;
                        rangeI = 255;
                    }

                    Buffer.BlockCopy(colorTable, rangeI*4, bitmap, (y*width+x) * 4, 4);
                }
            }
        }

        /// <summary>
        /// Free-form triangle mesh for strip surfaces with integer pixels. The edge flag of each
        /// vertex read decides how it forms the next triangle with earlier vertices, following PDF
        /// type 4 shading. Every triangle is filled as soon as it is complete.
        /// </summary>
        internal static void RenderFreeFormMesh(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            var stream = new DiskStream();
            if (!stream.CleanQueue(shading))
                return;

            var triangle = new[] { new PageCollection(), new PageCollection(), new PageCollection() };
            while (!stream.AddMethod)
            {
                // A new object for every vertex read, because the triangle array keeps references.
                // Reusing one object would change vertices that are still part of the current
                // triangle.
                var vertex = new PageCollection();
                var flag = stream.DisposePane(vertex, transform, colorOptions);
                // Flag 0 starts a new triangle, and the next two vertices are read to complete it.
                if (flag == 0)
                {
                    triangle[0] = vertex;
                    for (var index = 1; index < 3; index++)
                    {
                        stream.DisposePane(triangle[index], transform, colorOptions);
                    }
                }
                else
                {
                    // Flag 1 keeps the edge from the last two vertices, giving (v1, v2, new). Flag
                    // 2 keeps the first vertex, giving (v0, v2, new).
                    if (flag == 1)
                        triangle[0] = triangle[1];
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                FillTriangle(surface, alpha, triangle);

            }

        }

        /// <summary>
        /// Free-form triangle mesh for byte surfaces, with the same edge-flag handling.
        /// </summary>
        internal static void RenderFreeFormMesh(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            var stream = new DiskStream();
            if (!stream.CleanQueue(shading))
                return;

            var triangle = new[] { new PageCollection(), new PageCollection(), new PageCollection() };
            while (!stream.AddMethod)
            {
                var vertex = new PageCollection();
                var flag = stream.DisposePane(vertex, transform, colorOptions);
                if (flag == 0)
                {
                    triangle[0] = vertex;
                    for (var index = 1; index < 3; index++)
                    {
                        stream.DisposePane(triangle[index], transform, colorOptions);
                    }
                }
                else
                {
                    if (flag == 1)
                        triangle[0] = triangle[1];
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                FillTriangle(surface, alpha, triangle);

            }

        }

        /// <summary>
        /// Lattice mesh for strip surfaces with integer pixels. VerticesPerRow vertices make up
        /// each row, and two rows are kept in a buffer of 2 * columns vertices.
        /// </summary>
        internal static void RenderLatticeMesh(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            var columns = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            // With fewer than two vertices per row there are no cells, so nothing is drawn.
            if (columns < 2)
                return;

            var stream = new DiskStream();
            if (!stream.CleanQueue(shading))
                return;

            var vertices = new PageCollection[columns * 2];
            for (var i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new PageCollection();
            }
            if (!stream.RebuildContext(vertices, 0, columns, transform, colorOptions))
                return;

            var row = 0;
            // The loop ends only when RebuildContext reports failure, which happens when a row
            // cannot be read.
            while (true)
            {
                var currentOffset = row * columns;
                // The two halves of the buffer swap roles each pass. row is 0 or 1, so offsets
                // alternate between 0 and columns.
                var nextOffset = (1 - row) * columns;
                if (!stream.RebuildContext(vertices, nextOffset, columns, transform, colorOptions))
                    return;
                var triangle = new PageCollection[3];
                // Each cell between neighbouring columns of the two rows is split into two
                // triangles that share the diagonal between the current row at column and the next
                // row at column - 1.
                for (var column = 1; column < columns; column++)
                {
                    triangle[0] = vertices[currentOffset + column];
                    triangle[1] = vertices[nextOffset + column - 1];
                    triangle[2] = vertices[currentOffset + column - 1];
                    FillTriangle(surface, alpha, triangle);

                    triangle[2] = vertices[nextOffset + column];
                    FillTriangle(surface, alpha, triangle);
                }

                row = 1 - row;
            }
        }

        /// <summary>
        /// Lattice mesh for byte surfaces, with the same two-row alternation.
        /// </summary>
        internal static void RenderLatticeMesh(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            var columns = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (columns < 2)
                return;

            var stream = new DiskStream();
            if (!stream.CleanQueue(shading))
                return;

            var vertices = new PageCollection[columns * 2];
            for (var i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new PageCollection();
            }
            if (!stream.RebuildContext(vertices, 0, columns, transform, colorOptions))
                return;

            var row = 0;
            while (true)
            {
                var currentOffset = row * columns;
                var nextOffset = (1 - row) * columns;
                if (!stream.RebuildContext(vertices, nextOffset, columns, transform, colorOptions))
                    return;
                var triangle = new PageCollection[3];
                for (var column = 1; column < columns; column++)
                {
                    triangle[0] = vertices[currentOffset + column];
                    triangle[1] = vertices[nextOffset + column - 1];
                    triangle[2] = vertices[currentOffset + column - 1];
                    FillTriangle(surface, alpha, triangle);

                    triangle[2] = vertices[nextOffset + column];
                    FillTriangle(surface, alpha, triangle);
                }

                row = 1 - row;
            }
        }

        /// <summary>
        /// Fills a triangle by Gouraud shading on an integer strip surface. For every row it finds
        /// the two crossing points with the edges and interpolates the vertex colours along those
        /// edges, then across the span between them. The vertex colours are in 0..1 and are written
        /// as bytes.
        /// </summary>
        static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, PageCollection[] triangle)
        {
            var y0 = triangle[0].firstColor;
            var y1 = triangle[0].firstColor;
            for (var i=1; i<3; i++)
            {
                if (y0 > triangle[i].firstColor)
                    y0 = triangle[i].firstColor;
                if (y1 < triangle[i].firstColor)
                    y1 = triangle[i].firstColor;
            }

            // A triangle with no height covers no row. Returning here also keeps the edge
            // divisions away from zero.
            if (y0 == y1)
                return;

            // Rows are clamped to the surface height. Rows with too few crossings are skipped
            // further down.
            var firstRow = (int)Math.Floor(y0);
            var lastRow = (int) Math.Ceiling(y1);
            if (firstRow < 0)
                firstRow = 0;
            var width = surface.Width;
            var height = surface.Height;

            var rgb = new byte[] { 0, 0, 0, 0 };
            var xs = new double[3];
            var reds = new double[3];
            var greens = new double[3];
            var blues = new double[3];
            const int offsetR = 2;
            const int offsetG = 1;
            const int offsetB = 0;
            const int offsetA = 3;
            var bitmap = surface.Bitmap;
            rgb[offsetA] = (byte)alpha;

            if (lastRow >= height)
                lastRow = height - 1;
            for (var y= firstRow; y<=lastRow; y++)
            {
                var count = 0;
                for (var edge=0; edge<3; edge++)
                {
                    var start = triangle[edge];
                    var end = triangle[(edge + 1) % 3];
                    if (IntersectEdge(y, start.previousMessage, start.firstColor, end.previousMessage, end.firstColor, ref xs[count]))
                    {
                        // Colour is interpolated along the edge with the same fraction used for x,
                        // so the crossing point and its colour stay in step. IntersectEdge has
                        // already ruled out horizontal edges, so the divisor is not zero here.
                        reds[count] = start.generatorList + ((end.generatorList - start.generatorList) * (y - start.firstColor) / (end.firstColor - start.firstColor));
                        greens[count] = start.queryInstance + ((end.queryInstance - start.queryInstance) * (y - start.firstColor) / (end.firstColor - start.firstColor));
                        blues[count] = start.nextCategory + ((end.nextCategory - start.nextCategory) * (y - start.firstColor) / (end.firstColor - start.firstColor));
                        count ++;
                    }
                }

                // Rows that do not produce exactly two crossings are skipped.
                if (count != 2)
                    continue;

                double x0;
                double x1;
                int leftIndex;
                int rightIndex;
                if (xs[0] < xs[1])
                {
                    // The span is widened to whole pixels, floor on the left and ceiling on the
                    // right. The colour step is measured over that widened span.
                    x0 = Math.Floor(xs[0]);
                    x1 = Math.Ceiling(xs[1]);
                    leftIndex = 0;
                    rightIndex = 1;
                }
                else
                {
                    x0 = Math.Floor(xs[1]);
                    x1 = Math.Ceiling(xs[0]);
                    leftIndex = 1;
                    rightIndex = 0;
                }

                int left = (int) x0;
                int right = (int) x1;
                // Clamping to the surface keeps the colour position in step: (left - x0) advances
                // the start colour by the number of pixels clipped on the left.
                if (left < 0)
                    left = 0;
                if (right > width)
                    right = width;

                var redStep = (reds[rightIndex] - reds[leftIndex]) / (x1 - x0);
                var greenStep = (greens[rightIndex] - greens[leftIndex]) / (x1 - x0);
                var blueStep = (blues[rightIndex] - blues[leftIndex]) / (x1 - x0);
                var red = reds[leftIndex] + ((left - x0) * redStep);
                var green = greens[leftIndex] + ((left - x0) * greenStep);
                var blue = blues[leftIndex] + ((left - x0) * blueStep);
                

                for (var x=left; x<right; x++)
                {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;
                    // A 0..1 channel is scaled and rounded to a byte. Example: 0.5 * 255 + 0.5 =
                    // 128.
                    rgb[offsetR] = (byte) (red * 255 + 0.5);
                    rgb[offsetG] = (byte) (green * 255 + 0.5);
                    rgb[offsetB] = (byte) (blue * 255 + 0.5);
                    Buffer.BlockCopy(rgb, 0, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Gouraud triangle fill for byte strip surfaces. It matches the integer version with R, G,
        /// B, A byte order.
        /// </summary>
        static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, PageCollection[] triangle)
        {
            var y0 = triangle[0].firstColor;
            var y1 = triangle[0].firstColor;
            for (var i=1; i<3; i++)
            {
                if (y0 > triangle[i].firstColor)
                    y0 = triangle[i].firstColor;
                if (y1 < triangle[i].firstColor)
                    y1 = triangle[i].firstColor;
            }

            if (y0 == y1)
                return;

            var firstRow = (int)Math.Floor(y0);
            var lastRow = (int) Math.Ceiling(y1);
            if (firstRow < 0)
                firstRow = 0;
            var width = surface.Width;
            var height = surface.Height;

            var rgb = new byte[] { 0, 0, 0, 0 };
            var xs = new double[3];
            var reds = new double[3];
            var greens = new double[3];
            var blues = new double[3];
            const int offsetR = 0;
            const int offsetG = 1;
            const int offsetB = 2;
            const int offsetA = 3;
            var bitmap = surface.Bitmap;
            rgb[offsetA] = (byte)alpha;

            if (lastRow >= height)
                lastRow = height - 1;
            for (var y= firstRow; y<=lastRow; y++)
            {
                var count = 0;
                for (var edge=0; edge<3; edge++)
                {
                    var start = triangle[edge];
                    var end = triangle[(edge + 1) % 3];
                    if (IntersectEdge(y, start.previousMessage, start.firstColor, end.previousMessage, end.firstColor, ref xs[count]))
                    {
                        reds[count] = start.generatorList + ((end.generatorList - start.generatorList) * (y - start.firstColor) / (end.firstColor - start.firstColor));
                        greens[count] = start.queryInstance + ((end.queryInstance - start.queryInstance) * (y - start.firstColor) / (end.firstColor - start.firstColor));
                        blues[count] = start.nextCategory + ((end.nextCategory - start.nextCategory) * (y - start.firstColor) / (end.firstColor - start.firstColor));
                        count ++;
                    }
                }

                if (count != 2)
                    continue;

                double x0;
                double x1;
                int leftIndex;
                int rightIndex;
                if (xs[0] < xs[1])
                {
                    x0 = Math.Floor(xs[0]);
                    x1 = Math.Ceiling(xs[1]);
                    leftIndex = 0;
                    rightIndex = 1;
                }
                else
                {
                    x0 = Math.Floor(xs[1]);
                    x1 = Math.Ceiling(xs[0]);
                    leftIndex = 1;
                    rightIndex = 0;
                }

                int left = (int) x0;
                int right = (int) x1;
                if (left < 0)
                    left = 0;
                if (right > width)
                    right = width;

                var redStep = (reds[rightIndex] - reds[leftIndex]) / (x1 - x0);
                var greenStep = (greens[rightIndex] - greens[leftIndex]) / (x1 - x0);
                var blueStep = (blues[rightIndex] - blues[leftIndex]) / (x1 - x0);
                var red = reds[leftIndex] + ((left - x0) * redStep);
                var green = greens[leftIndex] + ((left - x0) * greenStep);
                var blue = blues[leftIndex] + ((left - x0) * blueStep);
                

                for (var x=left; x<right; x++)
                {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;
                    rgb[offsetR] = (byte) (red * 255 + 0.5);
                    rgb[offsetG] = (byte) (green * 255 + 0.5);
                    rgb[offsetB] = (byte) (blue * 255 + 0.5);
                    Buffer.BlockCopy(rgb, 0, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Free-form triangle mesh for whole-page surfaces, with the same edge-flag rules as the
        /// strip versions.
        /// </summary>
        internal static void RenderFreeFormMesh(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            var stream = new DiskStream();
            if (!stream.CleanQueue(shading))
                return;

            var triangle = new[] { new PageCollection(), new PageCollection(), new PageCollection() };
            while (!stream.AddMethod)
            {
                var vertex = new PageCollection();
                var flag = stream.DisposePane(vertex, transform, colorOptions);
                if (flag == 0)
                {
                    triangle[0] = vertex;
                    for (var index = 1; index < 3; index++)
                    {
                        stream.DisposePane(triangle[index], transform, colorOptions);
                    }
                }
                else
                {
                    if (flag == 1)
                        triangle[0] = triangle[1];
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                FillTriangle(surface, alpha, triangle);

            }

        }

        /// <summary>
        /// Lattice mesh for whole-page surfaces, using the same alternating two-row buffer and
        /// diagonal split.
        /// </summary>
        internal static void RenderLatticeMesh(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorOptions)
        {
            var columns = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (columns < 2)
                return;

            var stream = new DiskStream();
            if (!stream.CleanQueue(shading))
                return;

            var vertices = new PageCollection[columns * 2];
            for (var i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new PageCollection();
            }
            if (!stream.RebuildContext(vertices, 0, columns, transform, colorOptions))
                return;

            var row = 0;
            while (true)
            {
                var currentOffset = row * columns;
                var nextOffset = (1 - row) * columns;
                if (!stream.RebuildContext(vertices, nextOffset, columns, transform, colorOptions))
                    return;
                var triangle = new PageCollection[3];
                for (var column = 1; column < columns; column++)
                {
                    triangle[0] = vertices[currentOffset + column];
                    triangle[1] = vertices[nextOffset + column - 1];
                    triangle[2] = vertices[currentOffset + column - 1];
                    FillTriangle(surface, alpha, triangle);

                    triangle[2] = vertices[nextOffset + column];
                    FillTriangle(surface, alpha, triangle);
                }

                row = 1 - row;
            }
        }

        /// <summary>
        /// Gouraud triangle fill for whole-page surfaces. The byte order follows the surface type,
        /// and pixels are written at byte offset (y * width + x) * 4.
        /// </summary>
        static void FillTriangle(PdfRenderingSurface surface, int alpha, PageCollection[] triangle)
        {
            var y0 = triangle[0].firstColor;
            var y1 = triangle[0].firstColor;
            for (var i = 1; i < 3; i++)
            {
                if (y0 > triangle[i].firstColor)
                    y0 = triangle[i].firstColor;
                if (y1 < triangle[i].firstColor)
                    y1 = triangle[i].firstColor;
            }

            if (y0 == y1)
                return;

            var firstRow = (int)Math.Floor(y0);
            var lastRow = (int)Math.Ceiling(y1);
            if (firstRow < 0)
                firstRow = 0;
            var width = surface.Width;
            var height = surface.Height;

            var rgb = new byte[] { 0, 0, 0, 0 };
            var xs = new double[3];
            var reds = new double[3];
            var greens = new double[3];
            var blues = new double[3];
            Array bitmap = null;
            var offsetR = 0;
            var offsetG = 0;
            var offsetB = 0;
            var offsetA = 0;

            var intRenderingSurface = surface as PdfIntRenderingSurface;
            if (intRenderingSurface != null)
            {
                bitmap = intRenderingSurface.Bitmap;
                offsetR = 2;
                offsetG = 1;
                offsetB = 0;
                offsetA = 3;
            }
            else
            {
                var byteRenderingSurface = surface as PdfByteRenderingSurface;
                if (byteRenderingSurface != null)
                {
                    offsetR = 0;
                    offsetG = 1;
                    offsetB = 2;
                    offsetA = 3;
                    bitmap = byteRenderingSurface.Bitmap;
                }
            }

            // Alpha is stored once. Only the colour bytes change from pixel to pixel.
            rgb[offsetA] = (byte)alpha;

            if (lastRow >= height)
                lastRow = height - 1;
            for (var y = firstRow; y <= lastRow; y++)
            {
                var count = 0;
                for (var edge = 0; edge < 3; edge++)
                {
                    var start = triangle[edge];
                    var end = triangle[(edge + 1) % 3];
                    if (IntersectEdge(y, start.previousMessage, start.firstColor, end.previousMessage, end.firstColor, ref xs[count]))
                    {
                        reds[count] = start.generatorList + ((end.generatorList - start.generatorList) * (y - start.firstColor) / (end.firstColor - start.firstColor));
                        greens[count] = start.queryInstance + ((end.queryInstance - start.queryInstance) * (y - start.firstColor) / (end.firstColor - start.firstColor));
                        blues[count] = start.nextCategory + ((end.nextCategory - start.nextCategory) * (y - start.firstColor) / (end.firstColor - start.firstColor));
                        count++;
                    }
                }

                if (count != 2)
                    continue;

                double x0;
                double x1;
                int leftIndex;
                int rightIndex;
                if (xs[0] < xs[1])
                {
                    x0 = Math.Floor(xs[0]);
                    x1 = Math.Ceiling(xs[1]);
                    leftIndex = 0;
                    rightIndex = 1;
                }
                else
                {
                    x0 = Math.Floor(xs[1]);
                    x1 = Math.Ceiling(xs[0]);
                    leftIndex = 1;
                    rightIndex = 0;
                }

                int left = (int)x0;
                int right = (int)x1;
                if (left < 0)
                    left = 0;
                if (right > width)
                    right = width;

                var redStep = (reds[rightIndex] - reds[leftIndex]) / (x1 - x0);
                var greenStep = (greens[rightIndex] - greens[leftIndex]) / (x1 - x0);
                var blueStep = (blues[rightIndex] - blues[leftIndex]) / (x1 - x0);
                var red = reds[leftIndex] + ((left - x0) * redStep);
                var green = greens[leftIndex] + ((left - x0) * greenStep);
                var blue = blues[leftIndex] + ((left - x0) * blueStep);


                for (var x = left; x < right; x++)
                {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;
                    rgb[offsetR] = (byte)(red * 255 + 0.5);
                    rgb[offsetG] = (byte)(green * 255 + 0.5);
                    rgb[offsetB] = (byte)(blue * 255 + 0.5);
                    Buffer.BlockCopy(rgb, 0, bitmap, (y * width + x) * 4, 4);
                }
            }
        }
    }

}
