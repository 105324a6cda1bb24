/*
 * Rasterizes PDF shading dictionaries into bitmaps, with one entry point per shading kind:
 * OpenPackage evaluates a function-based shading at every pixel, ShowSymbol and CleanResource fill
 * axial and radial gradients from a 256-entry color cache, and FreeConnection and ClearDeployment
 * read mesh vertices and pass each triangle to FormatStub. Each kind comes in three overloads:
 * strip surfaces with one int array per row, strip surfaces with one byte array per row, and a
 * general PdfRenderingSurface whose single flat int or byte buffer is picked by a type test. Every
 * entry point maps each device pixel (column j, row i) back into shading space through an inverted
 * transform before it looks up a color. Int surfaces get colors packed as alpha, red, green, blue
 * from high byte to low byte, and byte surfaces get red, green, blue, alpha in that order. Pixels
 * outside the shading, or beyond an end that is not extended, are never written, so whatever the
 * surface already held stays visible.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    /// <summary>
    /// Has only static members and keeps no state between calls; every call allocates its own
    /// scratch arrays and color cache, so calls share no data.
    /// </summary>
    internal class SymbolDesigner
    {
        /// <summary>
        /// Builds the matrix the function-based OpenPackage overloads use to take a device pixel
        /// back into the coordinate space of the shading's Domain. It reads the optional six-number
        /// Matrix entry of the shading dictionary, inverts both that matrix and the device
        /// transform, and multiplies the two inverses. The result lets one TransformPoint call per
        /// pixel apply both mappings.
        /// </summary>
        private static PdfMatrix SearchPackage(GraphicShading shading, PdfMatrix transform)
        {
            // Used unchanged when the shading dictionary gives no Matrix array.
            PdfMatrix? matrix = new PdfMatrix();
            // If the Matrix entry is not an array, the cast yields null and the default matrix
            // above is kept.
            PdfCosArray? array = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (array != null)
            {
                // The six elements are taken in the a, b, c, d, e, f order of a PDF transformation
                // matrix.
                matrix = new PdfMatrix(array.GetElementAsNumber(0), array.GetElementAsNumber(1), array.GetElementAsNumber(2), array.GetElementAsNumber(3), array.GetElementAsNumber(4), array.GetElementAsNumber(5));
            }

            // The inversions are done on new PdfMatrix instances built from the inputs, not on the
            // arguments themselves.
            PdfMatrix result = new PdfMatrix(transform);
            result.Invert();
            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();
            // Combines the two inverses into a single matrix, so each pixel is transformed once
            // rather than twice.
            result.Multiply(inverseMatrix, true);
            return result;
        }

        /// <summary>
        /// Finds where the edge from (x1, y1) to (x2, y2) crosses the horizontal line y = scanline.
        /// It writes the crossing into x and returns true only when the scanline lies inside the
        /// edge's vertical span, ends included; otherwise x is left as it was. For example, the
        /// edge (0, 0) to (10, 10) at scanline 4 gives x = 0 + 10 * 4 / 10 = 4, while scanline 11
        /// returns false.
        /// </summary>
        private static bool OrderActivity(int scanline, double x1, double y1, double x2, double y2, ref double x)
        {
            // A horizontal edge never yields a single crossing point, and rejecting it here keeps
            // the division below from having a zero denominator.
            if (y1 == y2)
            {
                return false;
            }

            // The span test depends on which end is higher, so an edge accepts the same scanlines
            // whichever way round its end points are given.
            if (y1 < y2)
            {
                if (scanline < y1 || scanline > y2)
                {
                    return false;
                }
            }
            else if (scanline < y2 || scanline > y1)
            {
                return false;
            }

            // Linear interpolation along the edge at the fraction (scanline - y1) / (y2 - y1),
            // which lies between 0 and 1 after the checks above.
            x = x1 + (x2 - x1) * (scanline - y1) / (y2 - y1);
            return true;
        }

        /// <summary>
        /// Paints a function-based shading into an int strip surface by evaluating the shading
        /// function once for every pixel, with no color cache. Domain holds xmin, xmax, ymin and
        /// ymax in shading space. Pixels whose mapped point falls outside that box keep their
        /// current value, and if Domain has fewer than four numbers, nothing is drawn.
        /// </summary>
        internal static void OpenPackage(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionOption)
        {
            PdfMatrix shadingMatrix = SearchPackage(shading, transform);
            if (shadingMatrix == null) return;

            // All four Domain bounds are required; if the entry is missing, is not an array, or is
            // too short, the method returns before touching the surface.
            if (!(shading.CosShading[PdfNames.Domain] is PdfCosArray array) || array.Length < 4) return;

            double xMin = array.GetElementAsNumber(0);
            double xMax = array.GetElementAsNumber(1);
            double yMin = array.GetElementAsNumber(2);
            double yMax = array.GetElementAsNumber(3);
            int bitmapWidth = surface.Width;
            int bitmapHeight = surface.Height;
            // Reused for every pixel so the loop does not allocate; CalculateColor receives the
            // mapped point as its two inputs.
            double[] parameters = new double[2];
            byte[] rgbColor = new byte[4];
            rgbColor[3] = (byte)alpha;
            var bitmap = surface.Bitmap;
            for (int i = 0; i < bitmapHeight; i++)
            {
                for (int j = 0; j < bitmapWidth; j++)
                {
                    double x = j, y = i;
                    // The pixel's whole-number column and row are used as the point, with no
                    // half-pixel offset.
                    shadingMatrix.TransformPoint(ref x, ref y);
                    // The bounds are inclusive, so a point exactly on the Domain border is still
                    // shaded.
                    if (x >= xMin && x <= xMax && y >= yMin && y <= yMax)
                    {
                        parameters[0] = x;
                        parameters[1] = y;
                        double[] colorValue = shading.CalculateColor(parameters);
                        shading.ColorSpace.ConvertToRgb(colorValue, 0, rgbColor, 0, conversionOption);
                        // Packs the pixel as alpha, red, green, blue from high byte to low byte:
                        // alpha 255 with color (255, 128, 0) gives the bit pattern FF FF 80 00.
                        bitmap[i][j] = (alpha << 24) + (rgbColor[0] << 16) + (rgbColor[1] << 8) + rgbColor[2];
                    }
                }
            }
        }

        /// <summary>
        /// Same per-pixel function-based shading as the int strip overload, except that each pixel
        /// is four bytes in red, green, blue, alpha order inside the row array bitmap[i].
        /// </summary>
        internal static void OpenPackage(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionOption)
        {
            PdfMatrix shadingMatrix = SearchPackage(shading, transform);
            if (shadingMatrix == null) return;

            if (!(shading.CosShading[PdfNames.Domain] is PdfCosArray array) || array.Length < 4) return;

            double xMin = array.GetElementAsNumber(0);
            double xMax = array.GetElementAsNumber(1);
            double yMin = array.GetElementAsNumber(2);
            double yMax = array.GetElementAsNumber(3);
            int bitmapWidth = surface.Width;
            int bitmapHeight = surface.Height;
            double[] parameters = new double[2];
            byte[] rgbColor = new byte[4];
            // Set once before the loop, so every copied pixel carries the same alpha in its fourth
            // byte.
            rgbColor[3] = (byte)alpha;
            var bitmap = surface.Bitmap;
            for (int i = 0; i < bitmapHeight; i++)
            {
                for (int j = 0; j < bitmapWidth; j++)
                {
                    double x = j, y = i;
                    shadingMatrix.TransformPoint(ref x, ref y);
                    if (x >= xMin && x <= xMax && y >= yMin && y <= yMax)
                    {
                        parameters[0] = x;
                        parameters[1] = y;
                        double[] colorValue = shading.CalculateColor(parameters);
                        shading.ColorSpace.ConvertToRgb(colorValue, 0, rgbColor, 0, conversionOption);
                        // Copies all four bytes of rgbColor, the converted color plus the alpha
                        // set earlier, to byte offset j * 4 of row i.
                        System.Buffer.BlockCopy(rgbColor, 0, bitmap[i], j * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Number of gradient colors precomputed by the axial and radial painters. A computed index
        /// at or above this value lies past the cache and is either skipped or clamped to the last
        /// entry.
        /// </summary>
        internal const int CacheSize = 256;
        /// <summary>
        /// Paints an axial gradient into an int strip surface. It reads the start and end points
        /// from Coords and the parameter range from Domain (0 to 1 by default), then samples the
        /// shading function at 256 evenly spaced parameters into colorBytes. For each pixel it
        /// projects the mapped point onto the start-to-end axis and copies the matching cached
        /// color. If Coords holds fewer than four numbers, nothing is drawn.
        /// </summary>
        internal static void ShowSymbol(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionOption)
        {
            PdfCosArray? cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (cosCoords == null || cosCoords.Length < 4) return;
            double startX = cosCoords.GetElementAsNumber(0);
            double startY = cosCoords.GetElementAsNumber(1);
            double endX = cosCoords.GetElementAsNumber(2);
            double endY = cosCoords.GetElementAsNumber(3);

            double tMin = 0;
            double tMax = 1;
            PdfCosArray? cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosDomain != null)
            {
                // If Domain has one element or none, the default range of 0 to 1 is kept.
                if (cosDomain.Length > 1)
                {
                    tMin = cosDomain.GetElementAsNumber(0);
                    tMax = cosDomain.GetElementAsNumber(1);
                }
            }

            int bitmapWidth = surface.Width;
            int bitmapHeight = surface.Height;
            double xLength = endX - startX;
            double yLength = endY - startY;
            // Squared length of the axis; dividing the dot product by it gives the fraction along
            // the axis without taking a square root.
            double length = (xLength * xLength) + (yLength * yLength);
            // Inverting the device transform lets each pixel be mapped back into the space where
            // Coords is defined.
            PdfMatrix? imageMatrix = new PdfMatrix(transform);
            imageMatrix.Invert();

            double[] tValue = new double[1];
            double[] colorValue;
            // Four bytes per cached color, so one block copy moves a finished pixel.
            byte[] colorBytes = new byte[256 * 4];
            byte[] rgbColor = new byte[3];
            // Calculate shading cache colors by gradient
            for (int i = 0; i < 256; i++)
            {
                // Entry i samples the parameter tMin + (tMax - tMin) * i / 256; with the default
                // range, entry 0 samples 0 and entry 255 samples 255 / 256, about 0.996.
                tValue[0] = ((tMax - tMin) * i / 256) + tMin;
                colorValue = shading.CalculateColor(tValue);
                shading.ColorSpace.ConvertToRgb(colorValue, 0, rgbColor, 0, conversionOption);
                // Stored as blue, green, red, alpha, so a block copy into an int row forms the
                // same alpha-red-green-blue value as OpenPackage's shift packing on little-endian
                // hardware.
                colorBytes[4 * i + 3] = (byte)alpha;
                colorBytes[4 * i + 2] = rgbColor[0];
                colorBytes[4 * i + 1] = rgbColor[1];
                colorBytes[4 * i + 0] = rgbColor[2];
            }

            double x, y;
            int tPos;
            var bitmap = surface.Bitmap;
            for (int i = 0; i < bitmapHeight; i++)
            {
                for (int j = 0; j < bitmapWidth; j++)
                {
                    // Map pixel position into shading space
                    x = j;
                    y = i;
                    imageMatrix.TransformPoint(ref x, ref y);
                    // Projects the mapped point onto the axis and scales the result to 0..255.
                    // With start (0, 0), end (100, 0) and a mapped point at x = 50, this gives 50
                    // * 100 / 10000 * 255 = 127.5, truncated to 127. The int cast truncates toward
                    // zero, so small negative values such as -0.5 still become index 0.
                    tPos = (int)((((x - startX) * xLength) + ((y - startY) * yLength)) / length * 255);
                    // A point before the start is skipped, leaving the pixel as it was, unless
                    // Extend[0] asks for extension; in that case it takes the first cached color.
                    if (tPos < 0)
                    {
                        if (shading.Extend[0] == false)
                        {
                            continue;
                        }
                        tPos = 0;
                    }
                    else if (tPos >= CacheSize)
                    {
                        // A point past the end is treated the same way, with Extend[1] choosing
                        // between leaving the pixel and using the last cached color.
                        if (shading.Extend[1] == false)
                        {
                            continue;
                        }
                        tPos = (int)(CacheSize - 1);
                    }
                    // Copy color data from shading cache
                    System.Buffer.BlockCopy(colorBytes, tPos * 4, bitmap[i], j * 4, 4);
                }
            }
        }

        /// <summary>
        /// Same axial gradient as the int strip overload, but the cache holds colors in red, green,
        /// blue, alpha order to match the four-byte pixels of each byte row.
        /// </summary>
        internal static void ShowSymbol(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionOption)
        {
            // Get shading coordinates
            PdfCosArray? cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (cosCoords == null || cosCoords.Length < 4) return;
            double startX = cosCoords.GetElementAsNumber(0);
            double startY = cosCoords.GetElementAsNumber(1);
            double endX = cosCoords.GetElementAsNumber(2);
            double endY = cosCoords.GetElementAsNumber(3);

            // Get shading domain (range of sample argument)
            double tMin = 0;
            double tMax = 1;
            PdfCosArray? cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            // Domain needs at least two numbers to replace the default range.
            if (cosDomain != null && cosDomain.Length > 1)
            {
                tMin = cosDomain.GetElementAsNumber(0);
                tMax = cosDomain.GetElementAsNumber(1);
            }

            int bitmapWidth = surface.Width;
            int bitmapHeight = surface.Height;
            double xLength = endX - startX;
            double yLength = endY - startY;
            // Zero only when the start and end points coincide, which leaves the axis without a
            // direction.
            double length = (xLength * xLength) + (yLength * yLength);
            PdfMatrix? imageMatrix = new PdfMatrix(transform);
            imageMatrix.Invert();

            // Byte offsets of each channel within a four-byte pixel on this surface.
            int redPos = 0, greenPos = 1, bluePos = 2, alphaPos = 3;
            byte[][] bitmap = surface.Bitmap;

            double[] tValue = new double[1];
            double[] colorValue;
            byte[] colorBytes = new byte[256 * 4];
            byte[] rgbColor = new byte[3];
            // Calculate shading cache colors by gradient
            for (int i = 0; i < 256; i++)
            {
                // Entry i covers parameter tMin + (tMax - tMin) * i / 256; with Domain [0 2],
                // entry 128 samples exactly 1.
                tValue[0] = ((tMax - tMin) * i / 256) + tMin;
                colorValue = shading.CalculateColor(tValue);
                shading.ColorSpace.ConvertToRgb(colorValue, 0, rgbColor, 0, conversionOption);
                colorBytes[4 * i + alphaPos] = (byte)alpha;
                colorBytes[4 * i + redPos] = rgbColor[0];
                colorBytes[4 * i + greenPos] = rgbColor[1];
                colorBytes[4 * i + bluePos] = rgbColor[2];
            }

            double x, y;
            int tPos;

            for (int i = 0; i < bitmapHeight; i++)
            {
                for (int j = 0; j < bitmapWidth; j++)
                {
                    // Map pixel position into shading space
                    x = j;
                    y = i;
                    imageMatrix.TransformPoint(ref x, ref y);
                    // Dot product of the pixel's offset from the start point with the axis,
                    // divided by the squared axis length: 0 at the start point, 1 at the end
                    // point, then multiplied by 255.
                    tPos = (int)((((x - startX) * xLength) + ((y - startY) * yLength)) / length * 255);
                    // A negative index means the point lies before the start point along the axis.
                    if (tPos < 0)
                    {
                        if (shading.Extend[0] == false)
                        {
                            continue;
                        }
                        tPos = 0;
                    }
                    else if (tPos >= CacheSize)
                    {
                        if (shading.Extend[1] == false)
                        {
                            continue;
                        }
                        // Clamps to the last cache entry, index 255.
                        tPos = (int)(CacheSize - 1);
                    }
                    // Copy color data from shading cache
                    System.Buffer.BlockCopy(colorBytes, tPos * 4, bitmap[i], j * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints a radial gradient into an int strip surface. For each pixel it solves a quadratic
        /// for the parameter t at which the pixel lies on the circle interpolated between the start
        /// circle and the end circle, chooses one root under the extend rules, and copies the
        /// cached color at t * 255. If Coords holds fewer than six numbers, nothing is drawn.
        /// </summary>
        internal static void CleanResource(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionOption)
        {
            // Get shading coordinates
            PdfCosArray? cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Coords must supply a center and a radius for each of the two circles.
            if (cosCoords == null || cosCoords.Length < 6) return;
            double startCenterX = cosCoords.GetElementAsNumber(0);
            double startCenterY = cosCoords.GetElementAsNumber(1);
            double startRadius = cosCoords.GetElementAsNumber(2);
            double endCenterX = cosCoords.GetElementAsNumber(3);
            double endCenterY = cosCoords.GetElementAsNumber(4);
            double endRadius = cosCoords.GetElementAsNumber(5);

            // Get shading domain (range of t value)
            double tMin = 0;
            double tMax = 1;
            PdfCosArray? cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosDomain != null)
            {
                if (cosDomain.Length > 1)
                {
                    tMin = cosDomain.GetElementAsNumber(0);
                    tMax = cosDomain.GetElementAsNumber(1);
                }
            }

            // Quadratic coefficient A = |c1 - c0|^2 - (r1 - r0)^2 of the circle equation |p -
            // c(t)|^2 = r(t)^2, where the center c(t) and the radius r(t) move linearly from the
            // start circle to the end circle. A does not depend on the pixel, so it is computed
            // once.
            double radiusDiff = (startCenterX - endCenterX) * (startCenterX - endCenterX) + (startCenterY - endCenterY) * (startCenterY - endCenterY)
                 - (startRadius - endRadius) * (startRadius - endRadius);

            int bitmapWidth = surface.Width;
            int bitmapHeight = surface.Height;
            PdfMatrix? imageMatrix = new PdfMatrix(transform);
            imageMatrix.Invert();
            // True when the start circle is larger and the end circle lies inside it; in that case
            // a different root is preferred below.
            bool extend = false;
            if (startRadius > endRadius)
            {
                // The center distance is truncated to a whole number before the comparison. For
                // example, a start circle at (0, 0) with radius 10 and an end circle at (2, 0)
                // with radius 3 give distance 2, which is below 10 - 3 = 7, so extend becomes
                // true.
                if (((int)Math.Sqrt((startCenterX - endCenterX) * (startCenterX - endCenterX) + (startCenterY - endCenterY) * (startCenterY - endCenterY))) < startRadius - endRadius)
                {
                    extend = true;
                }
            }

            // Blue, green, red, alpha byte order, so the block copy builds an alpha-red-green-blue
            // int on little-endian hardware, as in the axial int strip overload.
            int redPos = 2, greenPos = 1, bluePos = 0, alphaPos = 3;
            var bitmap = surface.Bitmap;

            double[] tValue = new double[1];
            double[] colorValue;
            byte[] colorBytes = new byte[256 * 4];
            byte[] rgbColor = new byte[3];
            // Calculate shading cache colors by gradient
            for (int i = 0; i < 256; i++)
            {
                // Unlike the axial overloads, the pixel loop indexes this cache with t * 255 and
                // never rescales by tMin and tMax, so Domain only decides which parameters are
                // sampled.
                tValue[0] = ((tMax - tMin) * i / 256) + tMin;
                colorValue = shading.CalculateColor(tValue);
                shading.ColorSpace.ConvertToRgb(colorValue, 0, rgbColor, 0, conversionOption);
                colorBytes[4 * i + alphaPos] = (byte)alpha;
                colorBytes[4 * i + redPos] = rgbColor[0];
                colorBytes[4 * i + greenPos] = rgbColor[1];
                colorBytes[4 * i + bluePos] = rgbColor[2];
            }

            double x, y;
            double B, C, Det;
            double rt;
            int tPos;

            for (int i = 0; i < bitmapHeight; i++)
            {
                for (int j = 0; j < bitmapWidth; j++)
                {
                    // Map pixel position into shading space
                    x = j;
                    y = i;
                    imageMatrix.TransformPoint(ref x, ref y);

                    // Linear coefficient B = -2 * ((p - c0) . (c1 - c0) + r0 * (r1 - r0)) for the
                    // mapped pixel p.
                    B = -2 * ((x - startCenterX) * (endCenterX - startCenterX) + (y - startCenterY) * (endCenterY - startCenterY) + startRadius * (endRadius - startRadius));
                    // Constant term C = |p - c0|^2 - r0^2, which is negative when p lies inside
                    // the start circle.
                    C = ((x - startCenterX) * (x - startCenterX)) + ((y - startCenterY) * (y - startCenterY)) - (startRadius * startRadius);

                    // When A is zero, the equation becomes linear, B * t + C = 0, and has a single
                    // root.
                    if (radiusDiff == 0)
                    {
                        // One node
                        rt = -C / B;
                    }
                    else
                    {
                        // Two nodes
                        Det = (B * B) - (4 * radiusDiff * C);
                        // A negative discriminant means no circle of the family passes through the
                        // pixel, so the pixel keeps its current value.
                        if (Det < 0)
                        {
                            continue;
                        }

                        // Concentric example: c0 = c1 = (0, 0), r0 = 0 and r1 = 100 give A =
                        // -10000. The pixel that maps to (50, 0) has B = 0 and C = 2500, so Det =
                        // 4 * 10000 * 2500 = 100000000, whose square root is 10000, and the roots
                        // are -0.5 and 0.5.
                        double Det2 = Math.Sqrt(Det);
                        double rt1, rt2;
                        // Dividing by a negative A reverses the order of the two roots, so the
                        // branches are arranged to keep rt1 as the smaller root and rt2 as the
                        // larger.
                        if (radiusDiff > 0)
                        {
                            rt1 = (-B - Det2) / (2 * (radiusDiff));
                            rt2 = (-B + Det2) / (2 * (radiusDiff));
                        }
                        else
                        {
                            rt2 = (-B - Det2) / (2 * (radiusDiff));
                            rt1 = (-B + Det2) / (2 * (radiusDiff));
                        }

                        // When the end circle sits inside a larger start circle, the smaller root
                        // is used, and the larger one only when the smaller falls before the start
                        // while Extend[0] is off.
                        if (extend == true)
                        {
                            // Include root of bigger circle
                            if (rt1 < 0 && shading.Extend[0] == false)
                            {
                                rt = rt2;
                            }
                            else
                            {
                                rt = rt1;
                            }
                        }
                        else
                        {
                            // Exclude root of bigger circle
                            if (rt2 > 1 && shading.Extend[1] == false)
                            {
                                // In the other layouts the larger root is used, unless it lies
                                // past the end while Extend[1] is off, in which case the smaller
                                // root is used here.
                                rt = rt1;
                            }
                            else
                            {
                                rt = rt2;
                            }
                        }

                        // The chosen t must give a non-negative radius r0 + t * (r1 - r0). In the
                        // concentric example, t = 0.5 gives radius 50 and passes, while a root
                        // with a negative radius leaves the pixel unchanged.
                        if (startRadius + (rt * (endRadius - startRadius)) < 0)
                        {
                            continue;
                        }
                    }

                    // t is 0 on the start circle and 1 on the end circle, so t = 0.5 gives index
                    // 127.
                    tPos = (int)(rt * 255);
                    // These are two separate checks; after clamping to 0, the second check cannot
                    // fire.
                    if (tPos < 0)
                    {
                        if (shading.Extend[0] == false)
                        {
                            continue;
                        }
                        tPos = 0;
                    }
                    if (tPos >= CacheSize)
                    {
                        if (shading.Extend[1] == false)
                        {
                            continue;
                        }
                        // Equal to CacheSize - 1, the last cached color.
                        tPos = 255;
                    }

                    // Copy color data from shading cache
                    System.Buffer.BlockCopy(colorBytes, tPos * 4, bitmap[i], j * 4, 4);
                }
            }
        }

        /// <summary>
        /// Same radial gradient as the int strip overload, writing red, green, blue, alpha bytes
        /// into each byte row.
        /// </summary>
        internal static void CleanResource(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionOption)
        {
            // Get shading coordinates
            PdfCosArray? cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (cosCoords == null || cosCoords.Length < 6) return;
            double startCenterX = cosCoords.GetElementAsNumber(0);
            double startCenterY = cosCoords.GetElementAsNumber(1);
            double startRadius = cosCoords.GetElementAsNumber(2);
            double endCenterX = cosCoords.GetElementAsNumber(3);
            double endCenterY = cosCoords.GetElementAsNumber(4);
            double endRadius = cosCoords.GetElementAsNumber(5);

            // Get shading domain (range of t value)
            double tMin = 0;
            double tMax = 1;
            PdfCosArray? cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosDomain != null)
            {
                if (cosDomain.Length > 1)
                {
                    tMin = cosDomain.GetElementAsNumber(0);
                    tMax = cosDomain.GetElementAsNumber(1);
                }
            }

            // A is shared by every pixel. For two circles with the same center and different radii
            // it is negative, for example -(r1 - r0)^2.
            double radiusDiff = (startCenterX - endCenterX) * (startCenterX - endCenterX) + (startCenterY - endCenterY) * (startCenterY - endCenterY)
                 - (startRadius - endRadius) * (startRadius - endRadius);

            int bitmapWidth = surface.Width;
            int bitmapHeight = surface.Height;
            PdfMatrix? imageMatrix = new PdfMatrix(transform);
            imageMatrix.Invert();
            // Decides whether the smaller or the larger root is normally used for every pixel of
            // this shading.
            bool extend = false;
            if (startRadius > endRadius)
            {
                if (((int)Math.Sqrt((startCenterX - endCenterX) * (startCenterX - endCenterX) + (startCenterY - endCenterY) * (startCenterY - endCenterY))) < startRadius - endRadius)
                {
                    extend = true;
                }
            }

            // Red, green, blue, alpha order to match the byte rows of this surface.
            int redPos = 0, greenPos = 1, bluePos = 2, alphaPos = 3;
            var bitmap = surface.Bitmap;

            double[] tValue = new double[1];
            double[] colorValue;
            byte[] colorBytes = new byte[256 * 4];
            byte[] rgbColor = new byte[3];
            // Calculate shading cache colors by gradient
            for (int i = 0; i < 256; i++)
            {
                tValue[0] = ((tMax - tMin) * i / 256) + tMin;
                colorValue = shading.CalculateColor(tValue);
                shading.ColorSpace.ConvertToRgb(colorValue, 0, rgbColor, 0, conversionOption);
                colorBytes[4 * i + alphaPos] = (byte)alpha;
                colorBytes[4 * i + redPos] = rgbColor[0];
                colorBytes[4 * i + greenPos] = rgbColor[1];
                colorBytes[4 * i + bluePos] = rgbColor[2];
            }

            double x, y;
            double B, C, Det;
            double rt;
            int tPos;

            for (int i = 0; i < bitmapHeight; i++)
            {
                for (int j = 0; j < bitmapWidth; j++)
                {
                    // Map pixel position into shading space
                    x = j;
                    y = i;
                    imageMatrix.TransformPoint(ref x, ref y);

                    B = -2 * ((x - startCenterX) * (endCenterX - startCenterX) + (y - startCenterY) * (endCenterY - startCenterY) + startRadius * (endRadius - startRadius));
                    C = ((x - startCenterX) * (x - startCenterX)) + ((y - startCenterY) * (y - startCenterY)) - (startRadius * startRadius);

                    // A comparison with exactly zero: only circle pairs whose center gap equals
                    // their radius difference take the linear path.
                    if (radiusDiff == 0)
                    {
                        // One node
                        rt = -C / B;
                    }
                    else
                    {
                        // Two nodes
                        Det = (B * B) - (4 * radiusDiff * C);
                        // Points that no interpolated circle reaches are skipped.
                        if (Det < 0)
                        {
                            continue;
                        }

                        double Det2 = Math.Sqrt(Det);
                        double rt1, rt2;
                        // The two roots are stored smallest first whatever the sign of A, so the
                        // choice below can reason about rt1 < 0 and rt2 > 1.
                        if (radiusDiff > 0)
                        {
                            rt1 = (-B - Det2) / (2 * (radiusDiff));
                            rt2 = (-B + Det2) / (2 * (radiusDiff));
                        }
                        else
                        {
                            rt2 = (-B - Det2) / (2 * (radiusDiff));
                            rt1 = (-B + Det2) / (2 * (radiusDiff));
                        }

                        // The choice depends on whether the end circle lies inside a larger start
                        // circle; the flag was set once, before the loops.
                        if (extend == true)
                        {
                            // Include root of bigger circle
                            if (rt1 < 0 && shading.Extend[0] == false)
                            {
                                rt = rt2;
                            }
                            else
                            {
                                rt = rt1;
                            }
                        }
                        else
                        {
                            // Exclude root of bigger circle
                            if (rt2 > 1 && shading.Extend[1] == false)
                            {
                                rt = rt1;
                            }
                            else
                            {
                                rt = rt2;
                            }
                        }

                        // A root whose circle radius would be negative does not correspond to a
                        // drawable circle, so the pixel stays unchanged.
                        if (startRadius + (rt * (endRadius - startRadius)) < 0)
                        {
                            continue;
                        }
                    }

                    // The root is scaled straight into the 256-entry cache; for example, t = 0.9
                    // gives index 229.
                    tPos = (int)(rt * 255);
                    if (tPos < 0)
                    {
                        if (shading.Extend[0] == false)
                        {
                            continue;
                        }
                        tPos = 0;
                    }
                    if (tPos >= CacheSize)
                    {
                        if (shading.Extend[1] == false)
                        {
                            continue;
                        }
                        tPos = 255;
                    }

                    // Copy color data from shading cache
                    System.Buffer.BlockCopy(colorBytes, tPos * 4, bitmap[i], j * 4, 4);
                }
            }
        }

        /// <summary>
        /// Draws a free-form triangle mesh. A vertex reader is prepared with PrintProcess; each
        /// RemoveServer call then fills one DiskCollection with a vertex, using the device
        /// transform and conversion option, and returns that vertex's flag. Each new vertex
        /// completes a triangle that FormatStub fills. If PrintProcess returns false, nothing is
        /// drawn.
        /// </summary>
        internal static void FreeConnection(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionOption)
        {
            CommandEventArgs vertexReader = new CommandEventArgs();
            if (!vertexReader.PrintProcess(shading)) return;
            // Holds the three corners of the current triangle between loop passes.
            DiskCollection[] pair = [new DiskCollection(), new DiskCollection(), new DiskCollection()];
            while (!vertexReader.FormatPane)
            {
                DiskCollection collection = new DiskCollection();
                int flag = vertexReader.RemoveServer(collection, transform, conversionOption);
                // Flag 0 starts a new triangle: this vertex becomes the first corner, and the next
                // two vertices are read straight into the existing pair[1] and pair[2] objects.
                // The flags returned by those two reads are ignored.
                if (flag == 0)
                {
                    pair[0] = collection;
                    for (int i = 1; i < 3; i++)
                    {
                        vertexReader.RemoveServer(pair[i], transform, conversionOption);
                    }
                }
                else
                {
                    // Flag 1 keeps the previous triangle's last two corners and adds the new
                    // vertex; any other non-zero flag keeps the first and last corners. For
                    // previous corners a, b, c and a new vertex d, flag 1 gives (b, c, d) and flag
                    // 2 gives (a, c, d).
                    if (flag == 1)
                    {
                        pair[0] = pair[1];
                    }
                    pair[1] = pair[2];
                    pair[2] = collection;
                }
                // One triangle is drawn per pass, including each triangle that shares an edge with
                // the one before it.
                FormatStub(surface, alpha, pair);
            }
        }

        /// <summary>
        /// Same free-form mesh walk as the int strip overload; the only difference is that
        /// FormatStub for byte strips is chosen.
        /// </summary>
        internal static void FreeConnection(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionOption)
        {
            CommandEventArgs vertexReader = new CommandEventArgs();
            if (!vertexReader.PrintProcess(shading)) return;
            DiskCollection[] pair = [new DiskCollection(), new DiskCollection(), new DiskCollection()];
            while (!vertexReader.FormatPane)
            {
                DiskCollection collection = new DiskCollection();
                int flag = vertexReader.RemoveServer(collection, transform, conversionOption);
                if (flag == 0)
                {
                    // A fresh object, so the corners of the previous triangle are not changed
                    // through shared references.
                    pair[0] = collection;
                    for (int i = 1; i < 3; i++)
                    {
                        // These objects are overwritten in place; the previous triangle has
                        // already been drawn, so nothing still needs their old values.
                        vertexReader.RemoveServer(pair[i], transform, conversionOption);
                    }
                }
                else
                {
                    if (flag == 1)
                    {
                        pair[0] = pair[1];
                    }
                    // pair[2] always receives the newest vertex, so the next flag of 1 or 2 builds
                    // on it.
                    pair[1] = pair[2];
                    pair[2] = collection;
                }
                FormatStub(surface, alpha, pair);
            }
        }

        /// <summary>
        /// Draws a lattice mesh. CloneBuilder reads VerticesPerRow vertices at a time into one half
        /// of a two-row buffer, and each pair of neighbouring rows is split into two triangles per
        /// cell, which are passed to FormatStub. Reading stops when CloneBuilder returns false, so
        /// the number of rows is whatever the vertex data supplies.
        /// </summary>
        internal static void ClearDeployment(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionOption)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            // A row needs at least two vertices to form a cell; if VerticesPerRow is missing, the
            // value is 0 and nothing is drawn.
            if (verticesPerRow < 2) return;
            CommandEventArgs vertexReader = new CommandEventArgs();
            if (!vertexReader.PrintProcess(shading)) return;
            // Two rows of storage: indexes 0 to verticesPerRow - 1 and verticesPerRow to 2 *
            // verticesPerRow - 1, used in turn as the previous row and the current row.
            DiskCollection[] currentRowVertices = new DiskCollection[verticesPerRow * 2];
            for (int k = 0; k < currentRowVertices.Length; k++)
            {
                currentRowVertices[k] = new DiskCollection();
            }
            // The first row only fills the buffer; without it there is no previous row to pair
            // with.
            if (!vertexReader.CloneBuilder(currentRowVertices, 0, verticesPerRow, transform, conversionOption)) return;

            int curRow = 0;
            int preStart, curStart;
            while (true)
            {
                // curRow picks the half that holds the previous row, and the new row is read into
                // the other half, overwriting the row from two steps back. With verticesPerRow =
                // 3, the first pass reads into 3..5 and pairs it with 0..2, and the next pass
                // reads into 0..2 and pairs it with 3..5.
                preStart = curRow * verticesPerRow;
                curStart = (1 - curRow) * verticesPerRow;
                if (!vertexReader.CloneBuilder(currentRowVertices, curStart, verticesPerRow, transform, conversionOption))
                {
                    break;
                }
                DiskCollection[] triangular = new DiskCollection[3];
                // Each cell between columns col - 1 and col of the two rows gives two triangles
                // that share the diagonal from the previous row's vertex col to the current row's
                // vertex col - 1.
                for (int col = 1; col < verticesPerRow; col++)
                {
                    // Format lower-left triangular
                    triangular[0] = currentRowVertices[preStart + col];
                    triangular[1] = currentRowVertices[curStart + col - 1];
                    triangular[2] = currentRowVertices[preStart + col - 1];
                    FormatStub(surface, alpha, triangular);

                    // Format upper-right triangular
                    triangular[2] = currentRowVertices[curStart + col];
                    // Only the third corner changes, so the second triangle reuses the array, with
                    // the shared diagonal in slots 0 and 1.
                    FormatStub(surface, alpha, triangular);
                }
                // Swaps the roles of the two halves for the next row.
                curRow = 1 - curRow;
            }
        }

        /// <summary>
        /// Same lattice walk as the int strip overload, drawing through the FormatStub overload for
        /// byte strips.
        /// </summary>
        internal static void ClearDeployment(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionOption)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2) return;
            CommandEventArgs vertexReader = new CommandEventArgs();
            if (!vertexReader.PrintProcess(shading)) return;
            DiskCollection[] currentRowVertices = new DiskCollection[verticesPerRow * 2];
            for (int k = 0; k < currentRowVertices.Length; k++)
            {
                currentRowVertices[k] = new DiskCollection();
            }
            // Any vertex failure while reading the first row ends the call before a single
            // triangle is drawn.
            if (!vertexReader.CloneBuilder(currentRowVertices, 0, verticesPerRow, transform, conversionOption)) return;

            int curRow = 0;
            int preStart, curStart;
            while (true)
            {
                preStart = curRow * verticesPerRow;
                curStart = (1 - curRow) * verticesPerRow;
                // A failed read of a later row ends the loop; rows already drawn stay on the
                // surface.
                if (!vertexReader.CloneBuilder(currentRowVertices, curStart, verticesPerRow, transform, conversionOption))
                {
                    break;
                }
                DiskCollection[] triangular = new DiskCollection[3];
                // A row of n vertices gives n - 1 cells, so verticesPerRow = 4 draws six triangles
                // per row pair.
                for (int col = 1; col < verticesPerRow; col++)
                {
                    // Format lower-left triangular
                    triangular[0] = currentRowVertices[preStart + col];
                    triangular[1] = currentRowVertices[curStart + col - 1];
                    triangular[2] = currentRowVertices[preStart + col - 1];
                    FormatStub(surface, alpha, triangular);

                    // Format upper-right triangular
                    triangular[2] = currentRowVertices[curStart + col];
                    FormatStub(surface, alpha, triangular);
                }
                curRow = 1 - curRow;
            }
        }

        /// <summary>
        /// Fills one triangle, with colors interpolated from its three vertices. For each
        /// whole-number scanline between the lowest and the highest vertex, it finds where two
        /// edges cross the scanline, interpolates the three color components along those edges, and
        /// then steps linearly across the row writing pixels. urlPosition is used as the vertex x
        /// and filterEnabled as its y; rootReason, versionID and keywordsInstance hold the color
        /// components as fractions that are multiplied by 255 on output.
        /// </summary>
        private static void FormatStub(PdfStripRenderingSurface<int> surface, int alpha, DiskCollection[] vertices)
        {
            // The vertical extent of the triangle, found from the three vertex y values.
            double minScanLine = vertices[0].filterEnabled;
            double maxScanLine = vertices[0].filterEnabled;
            for (int i = 1; i < 3; i++)
            {
                if (minScanLine > vertices[i].filterEnabled)
                {
                    minScanLine = vertices[i].filterEnabled;
                }
                if (maxScanLine < vertices[i].filterEnabled)
                {
                    maxScanLine = vertices[i].filterEnabled;
                }
            }

            // A triangle whose vertices all share one y has no height and draws nothing.
            if (minScanLine == maxScanLine) return;

            int minScanLineInt = (int)Math.Floor(minScanLine);
            int maxScanLineInt = (int)Math.Ceiling(maxScanLine);
            // Rows are clipped to the surface, the top to 0 here and the bottom to height - 1
            // below, so a triangle entirely above or below the surface gives an empty row range.
            if (minScanLineInt < 0) minScanLineInt = 0;

            int width = surface.Width;
            int height = surface.Height;
            byte[] rgbColor = new byte[4];
            double[] x = new double[3];
            double[] y1 = new double[3], y2 = new double[3], y3 = new double[3];
            // Channel byte offsets for the int surface: the first color component goes to byte 2,
            // the second to byte 1, the third to byte 0, and alpha to byte 3.
            int posX0 = 2, posY0 = 1, posZ0 = 0, posAlpha = 3;

            var bitmap = surface.Bitmap;
            rgbColor[posAlpha] = (byte)alpha;
            if (maxScanLineInt >= height) maxScanLineInt = height - 1;
            for (int scanline = minScanLineInt; scanline <= maxScanLineInt; scanline++)
            {
                // Find intersection point of line and triangular
                int count = 0;
                for (int i = 0; i < 3; i++)
                {
                    DiskCollection u = vertices[i];
                    DiskCollection v = vertices[(i + 1) % 3];
                    // Only edges that span this scanline report a crossing, and the three
                    // components are interpolated at the same fraction of the edge as x.
                    if (OrderActivity(scanline, u.urlPosition, u.filterEnabled, v.urlPosition, v.filterEnabled, ref x[count]))
                    {
                        // The fraction is (scanline - u.y) / (v.y - u.y); v.y differs from u.y
                        // here because OrderActivity rejects horizontal edges.
                        y1[count] = u.rootReason + ((v.rootReason - u.rootReason) * (scanline - u.filterEnabled) / (v.filterEnabled - u.filterEnabled));
                        y2[count] = u.versionID + ((v.versionID - u.versionID) * (scanline - u.filterEnabled) / (v.filterEnabled - u.filterEnabled));
                        y3[count] = u.keywordsInstance + ((v.keywordsInstance - u.keywordsInstance) * (scanline - u.filterEnabled) / (v.filterEnabled - u.filterEnabled));
                        count++;
                    }
                }
                // Only rows with exactly two edge crossings are filled; with any other count the
                // row is left untouched.
                if (count != 2)
                {
                    // No intersection
                    continue;
                }

                // Find left, right intersection
                int xLeftInt, xRightInt;
                int posLeft, posRight;
                // The crossing with the smaller x is the left end, and floor and ceiling widen the
                // span to whole pixels: crossings at 2.3 and 7.6 give the span 2 to 8.
                if (x[0] < x[1])
                {
                    xLeftInt = (int)Math.Floor(x[0]);
                    xRightInt = (int)Math.Ceiling(x[1]);
                    posLeft = 0;
                    posRight = 1;
                }
                else
                {
                    xLeftInt = (int)Math.Floor(x[1]);
                    xRightInt = (int)Math.Ceiling(x[0]);
                    posLeft = 1;
                    posRight = 0;
                }

                int drawLeft = xLeftInt;
                int drawRight = xRightInt;
                if (drawLeft < 0) drawLeft = 0;
                // The clamp applies only to drawing; the color slope below still uses the
                // unclamped span, so the colors stay tied to the triangle's real width when it is
                // cut off at a border.
                if (drawRight > width) drawRight = width;

                // Calculate color gradient data
                double dy1 = (y1[posRight] - y1[posLeft]) / (xRightInt - xLeftInt);
                // Color step per pixel across the span: components 0.2 and 0.8 over the span 2 to
                // 8 add 0.1 per step. When both crossings round to the same whole pixel the width
                // is zero, but then drawLeft is not below drawRight and no pixel is written.
                double dy2 = (y2[posRight] - y2[posLeft]) / (xRightInt - xLeftInt);
                double dy3 = (y3[posRight] - y3[posLeft]) / (xRightInt - xLeftInt);

                // Starting values at drawLeft: the value at the left end plus one step for each
                // pixel clipped off at the left border.
                double py = y1[posLeft] + ((drawLeft - xLeftInt) * dy1);
                double pu = y2[posLeft] + ((drawLeft - xLeftInt) * dy2);
                double pv = y3[posLeft] + ((drawLeft - xLeftInt) * dy3);

                for (int px0 = drawLeft; px0 < drawRight; px0++)
                {
                    py += dy1;
                    pu += dy2;
                    pv += dy3;
                    // Rounds each component fraction to the nearest byte value: 0.5 * 255 + 0.5 =
                    // 128.
                    rgbColor[posX0] = (byte)((py * 255) + 0.5);
                    rgbColor[posY0] = (byte)((pu * 255) + 0.5);
                    rgbColor[posZ0] = (byte)((pv * 255) + 0.5);
                    // Copies blue, green, red and alpha into the int row at byte offset px0 * 4,
                    // which forms the packed pixel value on little-endian hardware.
                    System.Buffer.BlockCopy(rgbColor, 0, bitmap[scanline], px0 * 4, 4); // 4 byte per pixel
                }
            }
        }

        /// <summary>
        /// Same triangle fill as the int strip overload, except that the first color component is
        /// written to byte 0, so the byte rows hold red, green, blue, alpha.
        /// </summary>
        private static void FormatStub(PdfStripRenderingSurface<byte> surface, int alpha, DiskCollection[] vertices)
        {
            double minScanLine = vertices[0].filterEnabled;
            double maxScanLine = vertices[0].filterEnabled;
            for (int i = 1; i < 3; i++)
            {
                if (minScanLine > vertices[i].filterEnabled)
                {
                    minScanLine = vertices[i].filterEnabled;
                }
                if (maxScanLine < vertices[i].filterEnabled)
                {
                    maxScanLine = vertices[i].filterEnabled;
                }
            }

            // The three vertices lie on one horizontal line, so there is no area to fill.
            if (minScanLine == maxScanLine) return;

            int minScanLineInt = (int)Math.Floor(minScanLine);
            int maxScanLineInt = (int)Math.Ceiling(maxScanLine);
            // Only the top is clipped here; the bottom is clipped once the surface height is
            // known.
            if (minScanLineInt < 0) minScanLineInt = 0;

            int width = surface.Width;
            int height = surface.Height;
            byte[] rgbColor = new byte[4];
            double[] x = new double[3];
            double[] y1 = new double[3], y2 = new double[3], y3 = new double[3];
            // Red, green, blue, alpha byte positions for this surface.
            int posX0 = 0, posY0 = 1, posZ0 = 2, posAlpha = 3;

            var bitmap = surface.Bitmap;
            rgbColor[posAlpha] = (byte)alpha;
            // Rows below the surface are never visited.
            if (maxScanLineInt >= height) maxScanLineInt = height - 1;
            for (int scanline = minScanLineInt; scanline <= maxScanLineInt; scanline++)
            {
                // Find intersection point of line and triangular
                int count = 0;
                for (int i = 0; i < 3; i++)
                {
                    DiskCollection u = vertices[i];
                    DiskCollection v = vertices[(i + 1) % 3];
                    if (OrderActivity(scanline, u.urlPosition, u.filterEnabled, v.urlPosition, v.filterEnabled, ref x[count]))
                    {
                        y1[count] = u.rootReason + ((v.rootReason - u.rootReason) * (scanline - u.filterEnabled) / (v.filterEnabled - u.filterEnabled));
                        y2[count] = u.versionID + ((v.versionID - u.versionID) * (scanline - u.filterEnabled) / (v.filterEnabled - u.filterEnabled));
                        y3[count] = u.keywordsInstance + ((v.keywordsInstance - u.keywordsInstance) * (scanline - u.filterEnabled) / (v.filterEnabled - u.filterEnabled));
                        count++;
                    }
                }
                // A scanline that meets the triangle must cross exactly two edges to give a left
                // and a right end.
                if (count != 2)
                {
                    // No intersection
                    continue;
                }

                // Find left, right intersection
                int xLeftInt, xRightInt;
                int posLeft, posRight;
                // The crossings can come out in either order depending on which edges are hit
                // first, so they are sorted here.
                if (x[0] < x[1])
                {
                    xLeftInt = (int)Math.Floor(x[0]);
                    xRightInt = (int)Math.Ceiling(x[1]);
                    posLeft = 0;
                    posRight = 1;
                }
                else
                {
                    xLeftInt = (int)Math.Floor(x[1]);
                    xRightInt = (int)Math.Ceiling(x[0]);
                    posLeft = 1;
                    posRight = 0;
                }

                int drawLeft = xLeftInt;
                int drawRight = xRightInt;
                if (drawLeft < 0) drawLeft = 0;
                // drawRight is exclusive, so clamping it to width keeps the last column written at
                // width - 1.
                if (drawRight > width) drawRight = width;

                // Calculate color gradient data
                double dy1 = (y1[posRight] - y1[posLeft]) / (xRightInt - xLeftInt);
                double dy2 = (y2[posRight] - y2[posLeft]) / (xRightInt - xLeftInt);
                double dy3 = (y3[posRight] - y3[posLeft]) / (xRightInt - xLeftInt);

                double py = y1[posLeft] + ((drawLeft - xLeftInt) * dy1);
                double pu = y2[posLeft] + ((drawLeft - xLeftInt) * dy2);
                double pv = y3[posLeft] + ((drawLeft - xLeftInt) * dy3);

                for (int px0 = drawLeft; px0 < drawRight; px0++)
                {
                    py += dy1;
                    pu += dy2;
                    pv += dy3;
                    // Each component is scaled from a fraction to a byte and rounded by adding 0.5
                    // before truncation.
                    rgbColor[posX0] = (byte)((py * 255) + 0.5);
                    rgbColor[posY0] = (byte)((pu * 255) + 0.5);
                    rgbColor[posZ0] = (byte)((pv * 255) + 0.5);
                    System.Buffer.BlockCopy(rgbColor, 0, bitmap[scanline], px0 * 4, 4); // 4 byte per pixel
                }
            }
        }

        /// <summary>
        /// Function-based shading for a surface whose bitmap is a single flat array for the whole
        /// image. An int surface receives one packed alpha-red-green-blue value per pixel at index
        /// i * width + j, and a byte surface receives four bytes at (i * width + j) * 4. A surface
        /// of any other type is left untouched.
        /// </summary>
        internal static void OpenPackage(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionOption)
        {
            PdfMatrix shadingMatrix = SearchPackage(shading, transform);
            if (shadingMatrix == null) return;

            // As in the strip overloads, all four Domain bounds are needed before any pixel is
            // visited.
            if (!(shading.CosShading[PdfNames.Domain] is PdfCosArray array) || array.Length < 4) return;

            double xMin = array.GetElementAsNumber(0);
            double xMax = array.GetElementAsNumber(1);
            double yMin = array.GetElementAsNumber(2);
            double yMax = array.GetElementAsNumber(3);
            int bitmapWidth = surface.Width;
            int bitmapHeight = surface.Height;
            double[] parameters = new double[2];
            byte[] rgbColor = new byte[4];

            // Alpha for bitmap depth 32 bit
            rgbColor[3] = (byte)alpha;

            // The surface type decides the pixel format; the two branches differ only in how a
            // color is stored.
            if (surface is PdfIntRenderingSurface intRS)
            {
                var bitmap = intRS.Bitmap;
                for (int i = 0; i < bitmapHeight; i++)
                {
                    for (int j = 0; j < bitmapWidth; j++)
                    {
                        double x = j, y = i;
                        shadingMatrix.TransformPoint(ref x, ref y);
                        // Only change within shading border
                        if (x >= xMin && x <= xMax && y >= yMin && y <= yMax)
                        {
                            parameters[0] = x;
                            parameters[1] = y;
                            double[] colorValue = shading.CalculateColor(parameters);
                            shading.ColorSpace.ConvertToRgb(colorValue, 0, rgbColor, 0, conversionOption);
                            // Row-major flat index: with width 100, the pixel at row 2, column 5
                            // is element 205.
                            bitmap[i * bitmapWidth + j] = (alpha << 24) + (rgbColor[0] << 16) + (rgbColor[1] << 8) + rgbColor[2];
                        }
                    }
                }
            }
            else if (surface is PdfByteRenderingSurface byteRS)
            {
                byte[] bitmap = byteRS.Bitmap;
                for (int i = 0; i < bitmapHeight; i++)
                {
                    for (int j = 0; j < bitmapWidth; j++)
                    {
                        double x = j, y = i;
                        shadingMatrix.TransformPoint(ref x, ref y);
                        if (x >= xMin && x <= xMax && y >= yMin && y <= yMax)
                        {
                            parameters[0] = x;
                            parameters[1] = y;
                            double[] colorValue = shading.CalculateColor(parameters);
                            shading.ColorSpace.ConvertToRgb(colorValue, 0, rgbColor, 0, conversionOption);
                            // The byte offset is four times the pixel index, so pixel 205 starts
                            // at byte 820.
                            System.Buffer.BlockCopy(rgbColor, 0, bitmap, (i * bitmapWidth + j) * 4, 4);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Axial gradient for a flat-bitmap surface. The type test picks both the buffer and the
        /// channel order of the cache, so a single copy routine serves int and byte bitmaps. When
        /// the surface is neither type, buffer stays null and nothing is computed or drawn.
        /// </summary>
        internal static void ShowSymbol(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionOption)
        {
            // Get shading coordinates
            PdfCosArray? cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (cosCoords == null || cosCoords.Length < 4) return;
            double startX = cosCoords.GetElementAsNumber(0);
            double startY = cosCoords.GetElementAsNumber(1);
            double endX = cosCoords.GetElementAsNumber(2);
            double endY = cosCoords.GetElementAsNumber(3);

            // Get shading domain (range of sample argument)
            double tMin = 0;
            double tMax = 1;
            PdfCosArray? cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            // If Domain has fewer than two numbers, the range stays at 0 to 1.
            if (cosDomain != null && cosDomain.Length > 1)
            {
                tMin = cosDomain.GetElementAsNumber(0);
                tMax = cosDomain.GetElementAsNumber(1);
            }

            int bitmapWidth = surface.Width;
            int bitmapHeight = surface.Height;
            double xLength = endX - startX;
            double yLength = endY - startY;
            double length = (xLength * xLength) + (yLength * yLength);
            PdfMatrix? imageMatrix = new PdfMatrix(transform);
            imageMatrix.Invert();

            // Typed as Array so Buffer.BlockCopy can accept either an int[] or a byte[]; the copy
            // offsets are in bytes for both.
            Array buffer = null;
            int posX0 = 0, posY0 = 0, posZ0 = 0, posAlpha = 0;
            if (surface is PdfIntRenderingSurface intRS)
            {
                buffer = intRS.Bitmap;
                // The int surface takes blue, green, red, alpha in memory order, matching the
                // packing used by the flat OpenPackage overload on little-endian hardware.
                posAlpha = 3;
                posX0 = 2;
                posY0 = 1;
                posZ0 = 0;
            }
            else if (surface is PdfByteRenderingSurface byteRS)
            {
                // The byte surface takes red, green, blue, alpha.
                posX0 = 0;
                posY0 = 1;
                posZ0 = 2;
                posAlpha = 3;
                buffer = byteRS.Bitmap;
            }
            // The cache is built only when there is a buffer to draw into, so a surface of another
            // type costs no shading-function calls.
            if (buffer != null)
            {
                double[] tValue = new double[1];
                double[] colorValue;
                byte[] colorBytes = new byte[256 * 4];
                byte[] rgbColor = new byte[3];
                // Calculate shading cache colors by gradient
                for (int i = 0; i < 256; i++)
                {
                    // The same 256 samples as the strip overloads: entry i samples tMin + (tMax -
                    // tMin) * i / 256.
                    tValue[0] = ((tMax - tMin) * i / 256) + tMin;
                    colorValue = shading.CalculateColor(tValue);
                    shading.ColorSpace.ConvertToRgb(colorValue, 0, rgbColor, 0, conversionOption);
                    colorBytes[4 * i + posAlpha] = (byte)alpha;
                    colorBytes[4 * i + posX0] = rgbColor[0];
                    colorBytes[4 * i + posY0] = rgbColor[1];
                    colorBytes[4 * i + posZ0] = rgbColor[2];
                }

                double x, y;
                int tPos;
                for (int i = 0; i < bitmapHeight; i++)
                {
                    for (int j = 0; j < bitmapWidth; j++)
                    {
                        // Map pixel position into shading space
                        x = j;
                        y = i;
                        imageMatrix.TransformPoint(ref x, ref y);
                        // Negative before the start point and 255 or more past the end point,
                        // before the Extend checks below.
                        tPos = (int)((((x - startX) * xLength) + ((y - startY) * yLength)) / length * 255);
                        if (tPos < 0)
                        {
                            if (shading.Extend[0] == false)
                            {
                                continue;
                            }
                            // The first cached color extends the start color over every point
                            // before the start.
                            tPos = 0;
                        }
                        else if (tPos >= CacheSize)
                        {
                            if (shading.Extend[1] == false)
                            {
                                continue;
                            }
                            // The last cached color extends the end color over every point past
                            // the end.
                            tPos = (int)(CacheSize - 1);
                        }
                        // Copy color data from shading cache
                        System.Buffer.BlockCopy(colorBytes, tPos * 4, buffer, (i * bitmapWidth + j) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Radial gradient for a flat-bitmap surface. It uses the same root solving and root choice
        /// as the strip overloads and the same type-driven channel order as the flat axial
        /// overload.
        /// </summary>
        internal static void CleanResource(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionOption)
        {
            // Get shading coordinates
            PdfCosArray? cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Six numbers are needed: x, y and radius for the start circle, then for the end
            // circle.
            if (cosCoords == null || cosCoords.Length < 6) return;
            double startCenterX = cosCoords.GetElementAsNumber(0);
            double startCenterY = cosCoords.GetElementAsNumber(1);
            double startRadius = cosCoords.GetElementAsNumber(2);
            double endCenterX = cosCoords.GetElementAsNumber(3);
            double endCenterY = cosCoords.GetElementAsNumber(4);
            double endRadius = cosCoords.GetElementAsNumber(5);

            // Get shading domain (range of t value)
            double tMin = 0;
            double tMax = 1;
            PdfCosArray? cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosDomain != null)
            {
                if (cosDomain.Length > 1)
                {
                    tMin = cosDomain.GetElementAsNumber(0);
                    tMax = cosDomain.GetElementAsNumber(1);
                }
            }

            // A is positive when the centers are farther apart than the radii differ, negative
            // when they are closer, and zero when the two are equal, which makes the per-pixel
            // equation linear.
            double radiusDiff = ((startCenterX - endCenterX) * (startCenterX - endCenterX)) + ((startCenterY - endCenterY) * (startCenterY - endCenterY))
                 - ((startRadius - endRadius) * (startRadius - endRadius));

            int bitmapWidth = surface.Width;
            int bitmapHeight = surface.Height;
            PdfMatrix? imageMatrix = new PdfMatrix(transform);
            imageMatrix.Invert();
            // Depends only on the two circles, so the preferred root is the same for every pixel.
            bool extend = false;
            if (startRadius > endRadius)
            {
                if (((int)Math.Sqrt((startCenterX - endCenterX) * (startCenterX - endCenterX) + (startCenterY - endCenterY) * (startCenterY - endCenterY))) < startRadius - endRadius)
                {
                    extend = true;
                }
            }

            // Stays null for a surface that is neither an int nor a byte surface, in which case
            // the whole drawing block is skipped.
            Array buffer = null;
            int posX0 = 0, posY0 = 0, posZ0 = 0, posAlpha = 0;
            if (surface is PdfIntRenderingSurface intRS)
            {
                buffer = intRS.Bitmap;
                posAlpha = 3;
                posX0 = 2;
                posY0 = 1;
                posZ0 = 0;
            }
            else if (surface is PdfByteRenderingSurface byteRS)
            {
                posX0 = 0;
                posY0 = 1;
                posZ0 = 2;
                posAlpha = 3;
                buffer = byteRS.Bitmap;
            }
            if (buffer != null)
            {
                double[] tValue = new double[1];
                double[] colorValue;
                byte[] colorBytes = new byte[256 * 4];
                byte[] rgbColor = new byte[3];
                // Calculate shading cache colors by gradient
                for (int i = 0; i < 256; i++)
                {
                    // The domain only decides which parameters fill the cache; the pixel loop
                    // indexes the cache with t * 255.
                    tValue[0] = ((tMax - tMin) * i / 256) + tMin;
                    colorValue = shading.CalculateColor(tValue);
                    shading.ColorSpace.ConvertToRgb(colorValue, 0, rgbColor, 0, conversionOption);
                    colorBytes[4 * i + posAlpha] = (byte)alpha;
                    colorBytes[4 * i + posX0] = rgbColor[0];
                    colorBytes[4 * i + posY0] = rgbColor[1];
                    colorBytes[4 * i + posZ0] = rgbColor[2];
                }

                double x, y;
                double B, C, Det;
                double rt;
                int tPos;
                for (int i = 0; i < bitmapHeight; i++)
                {
                    for (int j = 0; j < bitmapWidth; j++)
                    {
                        // Map pixel position into shading space
                        x = j;
                        y = i;
                        imageMatrix.TransformPoint(ref x, ref y);

                        // B and C depend on the mapped pixel and are recomputed for each one,
                        // while A is shared.
                        B = -2 * ((x - startCenterX) * (endCenterX - startCenterX) + (y - startCenterY) * (endCenterY - startCenterY) + startRadius * (endRadius - startRadius));
                        C = ((x - startCenterX) * (x - startCenterX)) + ((y - startCenterY) * (y - startCenterY)) - (startRadius * startRadius);

                        if (radiusDiff == 0)
                        {
                            // One node
                            rt = -C / B;
                        }
                        else
                        {
                            // Two nodes
                            Det = (B * B) - (4 * radiusDiff * C);
                            // A negative discriminant means the pixel lies on none of the
                            // interpolated circles.
                            if (Det < 0)
                            {
                                continue;
                            }

                            double Det2 = Math.Sqrt(Det);
                            double rt1, rt2;
                            // Dividing by a negative A reverses the order of the roots; both
                            // branches leave rt1 as the smaller root.
                            if (radiusDiff > 0)
                            {
                                rt1 = (-B - Det2) / (2 * (radiusDiff));
                                rt2 = (-B + Det2) / (2 * (radiusDiff));
                            }
                            else
                            {
                                rt2 = (-B - Det2) / (2 * (radiusDiff));
                                rt1 = (-B + Det2) / (2 * (radiusDiff));
                            }

                            // The root choice depends on whether the end circle lies inside a
                            // larger start circle.
                            if (extend == true)
                            {
                                // Include root of bigger circle
                                if (rt1 < 0 && shading.Extend[0] == false)
                                {
                                    rt = rt2;
                                }
                                else
                                {
                                    rt = rt1;
                                }
                            }
                            else
                            {
                                // Exclude root of bigger circle
                                if (rt2 > 1 && shading.Extend[1] == false)
                                {
                                    rt = rt1;
                                }
                                else
                                {
                                    rt = rt2;
                                }
                            }

                            // A root that would give a circle with a negative radius leaves the
                            // pixel unchanged.
                            if (startRadius + (rt * (endRadius - startRadius)) < 0)
                            {
                                continue;
                            }
                        }

                        // Truncates toward zero, so a t just below 0, such as -0.002, still lands
                        // on index 0 without Extend[0] being checked.
                        tPos = (int)(rt * 255);
                        if (tPos < 0)
                        {
                            if (shading.Extend[0] == false)
                            {
                                continue;
                            }
                            tPos = 0;
                        }
                        if (tPos >= CacheSize)
                        {
                            if (shading.Extend[1] == false)
                            {
                                continue;
                            }
                            // Same as CacheSize - 1, the last cached color.
                            tPos = 255;
                        }

                        // Copy color data from shading cache
                        System.Buffer.BlockCopy(colorBytes, tPos * 4, buffer, (i * bitmapWidth + j) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Free-form mesh walk for a flat-bitmap surface, with the same vertex and flag handling as
        /// the strip overloads; only the FormatStub target differs.
        /// </summary>
        internal static void FreeConnection(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionOption)
        {
            CommandEventArgs vertexReader = new CommandEventArgs();
            if (!vertexReader.PrintProcess(shading))
                return;

            DiskCollection[] pair = [new DiskCollection(), new DiskCollection(), new DiskCollection()];
            while (!vertexReader.FormatPane)
            {
                DiskCollection collection = new DiskCollection();
                int flag = vertexReader.RemoveServer(collection, transform, conversionOption);
                // Flag 0 starts a fresh triangle from this vertex and the next two vertices read.
                if (flag == 0)
                {
                    pair[0] = collection;
                    for (int i = 1; i < 3; i++)
                    {
                        vertexReader.RemoveServer(pair[i], transform, conversionOption);
                    }
                }
                else
                {
                    // A non-zero flag reuses two earlier corners: flag 1 keeps the last two, and
                    // any other flag keeps the first and the last.
                    if (flag == 1)
                    {
                        pair[0] = pair[1];
                    }
                    pair[1] = pair[2];
                    pair[2] = collection;
                }
                // Draws the triangle formed by the three current corners.
                FormatStub(surface, alpha, pair);
            }
        }

        /// <summary>
        /// Lattice mesh walk for a flat-bitmap surface, with the same two-row buffering and two
        /// triangles per cell as the strip overloads.
        /// </summary>
        internal static void ClearDeployment(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionOption)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            // Fewer than two vertices per row cannot form a cell.
            if (verticesPerRow < 2) return;
            CommandEventArgs vertexReader = new CommandEventArgs();
            if (!vertexReader.PrintProcess(shading)) return;
            DiskCollection[] currentRowVertices = new DiskCollection[verticesPerRow * 2];
            for (int k = 0; k < currentRowVertices.Length; k++)
            {
                currentRowVertices[k] = new DiskCollection();
            }
            // The first row fills the buffer; if it cannot be read completely, nothing is drawn.
            if (!vertexReader.CloneBuilder(currentRowVertices, 0, verticesPerRow, transform, conversionOption)) return;

            int curRow = 0;
            int preStart, curStart;
            while (true)
            {
                preStart = curRow * verticesPerRow;
                // The half that does not hold the previous row receives the new row.
                curStart = (1 - curRow) * verticesPerRow;
                if (!vertexReader.CloneBuilder(currentRowVertices, curStart, verticesPerRow, transform, conversionOption))
                {
                    break;
                }
                DiskCollection[] triangular = new DiskCollection[3];
                for (int col = 1; col < verticesPerRow; col++)
                {
                    // Format lower-left triangular
                    triangular[0] = currentRowVertices[preStart + col];
                    triangular[1] = currentRowVertices[curStart + col - 1];
                    triangular[2] = currentRowVertices[preStart + col - 1];
                    // Lower-left triangle of the cell: previous row col, current row col - 1,
                    // previous row col - 1.
                    FormatStub(surface, alpha, triangular);

                    // Format upper-right triangular
                    triangular[2] = currentRowVertices[curStart + col];
                    // Upper-right triangle of the cell: the same diagonal with current row col as
                    // the third corner.
                    FormatStub(surface, alpha, triangular);
                }
                curRow = 1 - curRow;
            }
        }

        /// <summary>
        /// Triangle fill for a flat-bitmap surface. The channel order and the buffer come from the
        /// same type test as the flat axial and radial overloads, and each pixel is written at byte
        /// offset (scanline * width + px0) * 4.
        /// </summary>
        private static void FormatStub(PdfRenderingSurface surface, int alpha, DiskCollection[] vertices)
        {
            double minScanLine = vertices[0].filterEnabled;
            double maxScanLine = vertices[0].filterEnabled;
            for (int i = 1; i < 3; i++)
            {
                if (minScanLine > vertices[i].filterEnabled)
                {
                    minScanLine = vertices[i].filterEnabled;
                }
                if (maxScanLine < vertices[i].filterEnabled)
                {
                    maxScanLine = vertices[i].filterEnabled;
                }
            }

            // If all three vertices share one y value, the triangle has no height.
            if (minScanLine == maxScanLine)
            {
                return;
            }

            int minScanLineInt = (int)Math.Floor(minScanLine);
            int maxScanLineInt = (int)Math.Ceiling(maxScanLine);
            // Clips the first row to the top of the surface.
            if (minScanLineInt < 0)
            {
                minScanLineInt = 0;
            }
            int width = surface.Width;
            int height = surface.Height;
            byte[] rgbColor = new byte[4];
            double[] x = new double[3];
            double[] y1 = new double[3];
            double[] y2 = new double[3];
            double[] y3 = new double[3];
            Array buffer = null;
            int posX0 = 0, posY0 = 0, posZ0 = 0, posAlpha = 0;
            if (surface is PdfIntRenderingSurface intRS)
            {
                buffer = intRS.Bitmap;
                posAlpha = 3;
                posX0 = 2;
                posY0 = 1;
                posZ0 = 0;
            }
            else if (surface is PdfByteRenderingSurface byteRS)
            {
                posX0 = 0;
                posY0 = 1;
                posZ0 = 2;
                posAlpha = 3;
                buffer = byteRS.Bitmap;
            }
            // Alpha is fixed for the whole triangle; its byte position depends on the surface type
            // chosen above.
            rgbColor[posAlpha] = (byte)alpha;
            // Clips the last row to the bottom of the surface.
            if (maxScanLineInt >= height)
            {
                maxScanLineInt = height - 1;
            }
            for (int scanline = minScanLineInt; scanline <= maxScanLineInt; scanline++)
            {
                // Find intersection point of line and triangular
                int count = 0;
                for (int i = 0; i < 3; i++)
                {
                    DiskCollection u = vertices[i];
                    DiskCollection v = vertices[(i + 1) % 3];
                    // Each edge that spans the scanline adds one crossing, together with its
                    // interpolated color components.
                    if (OrderActivity(scanline, u.urlPosition, u.filterEnabled, v.urlPosition, v.filterEnabled, ref x[count]))
                    {
                        y1[count] = u.rootReason + ((v.rootReason - u.rootReason) * (scanline - u.filterEnabled) / (v.filterEnabled - u.filterEnabled));
                        y2[count] = u.versionID + ((v.versionID - u.versionID) * (scanline - u.filterEnabled) / (v.filterEnabled - u.filterEnabled));
                        y3[count] = u.keywordsInstance + ((v.keywordsInstance - u.keywordsInstance) * (scanline - u.filterEnabled) / (v.filterEnabled - u.filterEnabled));
                        count++;
                    }
                }
                // A row is drawn only when it has exactly two crossings, a left end and a right
                // end.
                if (count != 2)
                {
                    // No intersection
                    continue;
                }

                // Find left, right intersection
                int xLeftInt, xRightInt;
                int posLeft, posRight;
                // Puts the crossing with the smaller x on the left and rounds outward to whole
                // pixels.
                if (x[0] < x[1])
                {
                    xLeftInt = (int)Math.Floor(x[0]);
                    xRightInt = (int)Math.Ceiling(x[1]);
                    posLeft = 0;
                    posRight = 1;
                }
                else
                {
                    xLeftInt = (int)Math.Floor(x[1]);
                    xRightInt = (int)Math.Ceiling(x[0]);
                    posLeft = 1;
                    posRight = 0;
                }
                int drawLeft = xLeftInt;
                int drawRight = xRightInt;
                if (drawLeft < 0)
                {
                    drawLeft = 0;
                }
                if (drawRight > width)
                {
                    drawRight = width;
                }
                // Calculate color gradient data
                double dy1 = (y1[posRight] - y1[posLeft]) / (xRightInt - xLeftInt);
                // The step uses the unclamped span, so clipping at the left or right border does
                // not stretch the colors.
                double dy2 = (y2[posRight] - y2[posLeft]) / (xRightInt - xLeftInt);
                double dy3 = (y3[posRight] - y3[posLeft]) / (xRightInt - xLeftInt);

                // Skips the color forward by one step for each pixel clipped off at the left
                // border.
                double py = y1[posLeft] + ((drawLeft - xLeftInt) * dy1);
                double pu = y2[posLeft] + ((drawLeft - xLeftInt) * dy2);
                double pv = y3[posLeft] + ((drawLeft - xLeftInt) * dy3);

                for (int px0 = drawLeft; px0 < drawRight; px0++)
                {
                    py += dy1;
                    pu += dy2;
                    pv += dy3;
                    // The first component goes to the byte picked by posX0: 2 on int surfaces and
                    // 0 on byte surfaces.
                    rgbColor[posX0] = (byte)((py * 255) + 0.5);
                    rgbColor[posY0] = (byte)((pu * 255) + 0.5);
                    rgbColor[posZ0] = (byte)((pv * 255) + 0.5);
                    // With width 100, scanline 3 and column 7, the pixel starts at byte (300 + 7)
                    // * 4 = 1228.
                    System.Buffer.BlockCopy(rgbColor, 0, buffer, (scanline * width + px0) * 4, 4); // 4 byte per pixel
                }
            }
        }
    }
}
