/*
 * Rasterizes PDF shadings directly into pixel buffers. Function-based shadings are sampled per
 * pixel (DisconnectPage). Axial and radial gradients look colours up in a 256-entry table
 * (ListVector, ConnectDomain). Free-form and lattice triangle meshes (DisconnectServer,
 * CloneImage) decode vertices through a PaneQueue and paint each triangle with FillTriangle. Every
 * entry point has three overloads: a strip surface with int rows, a strip surface with byte rows,
 * and a flat PdfRenderingSurface backed by either an int or a byte array. Each maps device pixels
 * back through an inverted matrix, computes a colour and writes alpha plus RGB, leaving pixels
 * outside the shading untouched.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System;
using System.Collections.Generic;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    /// <summary>
    /// Holds only static methods and one constant, with no instance state shared between calls, so
    /// the entry points can be called in any order.
    /// </summary>
    internal class PackageManager
    {
        /// <summary>
        /// Number of entries in the colour tables built by ListVector and ConnectDomain, so valid
        /// indices run 0 to 255; the radial code scales t by 255, which is this value minus one.
        /// </summary>
        internal const int containerToken = 256;

        /// <summary>
        /// Builds the transform from device pixels back to shading space by inverting both the
        /// rendering matrix and the shading's own Matrix entry and multiplying the two inverses.
        /// Only the function-based DisconnectPage overloads use it; the gradient overloads invert
        /// the rendering matrix alone.
        /// </summary>
        private static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix matrix)
        {
            PdfMatrix shadingMatrix = new PdfMatrix();

            // When the shading dictionary has no Matrix array, the default-constructed PdfMatrix
            // is kept; otherwise elements 0 to 5 become the six coefficients in order.
            PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (matrixArray != null)
            {
                shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2),
                matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
            }

            // Invert is called on new PdfMatrix instances built from the inputs, not on the matrix
            // object passed in by the caller.
            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();

            PdfMatrix inverseShadingMatrix = new PdfMatrix(shadingMatrix);
            inverseShadingMatrix.Invert();

            // The product of the two inverses is accumulated in inverseMatrix, which is what the
            // method returns.
            inverseMatrix.Multiply(inverseShadingMatrix, true);

            return inverseMatrix;
        }

        /// <summary>
        /// Finds where the horizontal scanline at integer y crosses the edge from (x0, y0) to (x1,
        /// y1), writes that x into x and returns true. Returns false, leaving x unchanged, for a
        /// horizontal edge or when y lies outside the edge's vertical span.
        /// </summary>
        private static bool IntersectEdge(int y, double x0, double y0,
                                         double x1, double y1, ref double x)
        {
            // A horizontal edge never counts as a crossing, which also keeps the division below
            // from having a zero denominator.
            if (y0 == y1)
            {
                return false;
            }

            // The span is half-open whichever way the edge runs: it includes the smaller y end and
            // excludes the larger. A vertex shared by two edges is therefore counted once, so a
            // row through a triangle normally gets exactly two crossings, and the row at exactly
            // the largest vertex y gets none.
            if (y0 < y1)
            {
                if (y < y0 || y >= y1)
                {
                    return false;
                }
            }
            else
            {
                if (y < y1 || y >= y0)
                {
                    return false;
                }
            }

            // Linear interpolation along the edge. Example: the edge (2, 0) to (10, 8) at y = 4
            // gives x = 2 + 8 * 4 / 8 = 6.
            x = x0 + (x1 - x0) * (y - y0) / (y1 - y0);
            return true;
        }

        /// <summary>
        /// Prepares the two-row vertex buffer for the lattice overloads of CloneImage. Returns 2 *
        /// verticesPerRow entries: the first verticesPerRow are read from reader, and the rest are
        /// blank ToolbarScope objects that CloneImage fills later. Returns null if the size would
        /// exceed int.MaxValue or any read fails.
        /// </summary>
        private static ToolbarScope[] ReadFirstRows(PaneQueue reader, int verticesPerRow, PdfMatrix matrix, int renderingIntent)
        {
            // Computed in long so a huge VerticesPerRow cannot overflow when doubled. For example,
            // 1,500,000,000 gives 3,000,000,000, which is rejected instead of wrapping to a
            // negative count.
            long count = (long)verticesPerRow * 2;
            if (count > int.MaxValue)
            {
                return null;
            }

            List<ToolbarScope> rows = new List<ToolbarScope>();
            // A one-slot array is used because RebuildNetwork takes an array, an offset and a
            // count; a new ToolbarScope is placed in it on every pass, so each appended entry is a
            // separate object.
            ToolbarScope[] vertex = new ToolbarScope[1];
            for (long i = 0; i < count; i++)
            {
                vertex[0] = new ToolbarScope();
                // Only the first row is read here. For i >= verticesPerRow the && short-circuits
                // past RebuildNetwork and a blank vertex is appended; with verticesPerRow = 3,
                // indices 0 to 2 hold read vertices and 3 to 5 are placeholders.
                if (i < verticesPerRow && !reader.RebuildNetwork(vertex, 0, 1, matrix, renderingIntent))
                {
                    return null;
                }
                rows.Add(vertex[0]);
            }

            return rows.ToArray();
        }

        /// <summary>
        /// Paints a function-based shading onto a strip surface with int rows. Each pixel is mapped
        /// into shading space and skipped if it falls outside the Domain rectangle; otherwise it is
        /// coloured by evaluating the shading at that point. Skipped pixels keep whatever the
        /// bitmap already held.
        /// </summary>
        internal static void DisconnectPage(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfMatrix inverseMatrix = GetInverseShadingMatrix(shading, matrix);
            if (inverseMatrix == null)
            {
                return;
            }

            // Without a Domain array the unit square [0, 1] x [0, 1] is used, while a Domain array
            // with fewer than four numbers draws nothing. The entries are read as xMin, xMax,
            // yMin, yMax.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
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
            // The rgba buffer is allocated once and reused for every pixel; only its alpha byte is
            // fixed here.
            rgba[3] = (byte)alpha;

            int[][] bitmap = surface.Bitmap;

            for (int row = 0; row < height; row++)
            {
                for (int col = 0; col < width; col++)
                {
                    // The integer column and row are transformed as they are, with no half-pixel
                    // offset, so pixel (0, 0) samples the point that device (0, 0) maps to.
                    double x = col;
                    double y = row;
                    inverseMatrix.TransformPoint(ref x, ref y);
                    // The bounds are inclusive, so a point exactly on the Domain edge is still
                    // shaded.
                    if (x < xMin ||
                        x > xMax ||
                        y < yMin ||
                        y > yMax)
                    {
                        continue;
                    }

                    input[0] = x;
                    input[1] = y;

                    // CalculateColor receives the two shading-space coordinates, and ConvertToRgb
                    // turns the resulting components into red, green and blue bytes starting at
                    // rgba[0].
                    color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0,
                      rgba, 0, renderingIntent);

                    // Packs alpha into the top byte, then red, green and blue; alpha comes from
                    // the parameter directly, so rgba[3] plays no part on this path. Example:
                    // alpha 255 with RGB (16, 32, 48) gives 0xFF102030.
                    bitmap[row][col] = (alpha << 24) + (rgba[0] << 16) +
                        (rgba[1] << 8) + rgba[2];
                }
            }
        }

        /// <summary>
        /// Same algorithm as the int-row overload, but each row is a byte array holding four bytes
        /// per pixel in R, G, B, A order.
        /// </summary>
        internal static void DisconnectPage(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfMatrix inverseMatrix = GetInverseShadingMatrix(shading, matrix);
            if (inverseMatrix == null)
            {
                return;
            }

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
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
            rgba[3] = (byte)alpha;

            byte[][] bitmap = surface.Bitmap;

            for (int row = 0; row < height; row++)
            {
                for (int col = 0; col < width; col++)
                {
                    double x = col;
                    double y = row;
                    inverseMatrix.TransformPoint(ref x, ref y);
                    if (x < xMin ||
                        x > xMax ||
                        y < yMin ||
                        y > yMax)
                    {
                        continue;
                    }

                    input[0] = x;
                    input[1] = y;

                    color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0,
                      rgba, 0, renderingIntent);

                    // Copies the four rgba bytes (red, green, blue and the alpha set before the
                    // loop) to byte offset col * 4 of the row.
                    System.Buffer.BlockCopy(rgba, 0, bitmap[row], col * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints an axial gradient onto a strip surface with int rows. The shading is first
        /// sampled 256 times across its Domain into a colour table. Each pixel is then projected
        /// onto the axis from (x0, y0) to (x1, y1) to get t, which selects a table entry. Pixels
        /// before the start or past the end take the end colour only when the matching Extend flag
        /// is set.
        /// </summary>
        internal static void ListVector(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            // Coords must hold at least four numbers, the axis start and end points; otherwise
            // nothing is drawn.
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }
            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            // Domain defaults to [0, 1], and a Domain array with fewer than two entries also
            // leaves these defaults in place.
            double domainStart = 0;
            double domainEnd = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;
            // The squared axis length normalizes the projection so that t is 0 at the start point
            // and 1 at the end point.
            double lengthSquared = dx * dx + dy * dy;

            // Only the rendering matrix is inverted here; unlike DisconnectPage, this path does
            // not apply the shading's Matrix entry.
            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();

            int[][] bitmap = surface.Bitmap;
            // Byte position of each channel inside one int pixel as seen by Buffer.BlockCopy. On a
            // little-endian platform blue is byte 0 and alpha byte 3, which matches the
            // alpha-red-green-blue packing of int pixels.
            int alphaIndex = 3;
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;

            double[] input = new double[1];
            double[] color;

            // Four bytes per entry, stored in the pixel's own byte order so an entry can be
            // block-copied straight into the bitmap.
            byte[] colorTable = new byte[containerToken * 4];
            byte[] rgb = new byte[3];

            for (int i = 0; i < containerToken; i++)
            {
                // Entry i samples the Domain at fraction i / 256, so the last entry stops one step
                // short of domainEnd. With Domain [0, 1], entry 128 uses 0.5 and entry 255 uses
                // 0.99609375.
                input[0] = (domainEnd - domainStart) * i / (double)containerToken + domainStart;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0,
                  rgb, 0, renderingIntent);

                colorTable[i * 4 + alphaIndex] = (byte)alpha;
                colorTable[i * 4 + redIndex] = rgb[0];
                colorTable[i * 4 + greenIndex] = rgb[1];
                colorTable[i * 4 + blueIndex] = rgb[2];
            }

            for (int row = 0; row < height; row++)
            {
                for (int col = 0; col < width; col++)
                {
                    double x = col;
                    double y = row;
                    inverseMatrix.TransformPoint(ref x, ref y);

                    // Scalar projection of the pixel onto the axis, divided by the squared length.
                    // Example: with the axis (0, 0) to (100, 0) and a pixel mapping to (25, 10), t
                    // = 25 * 100 / 10000 = 0.25 and the index is (int)(0.25 * 255) = 63.
                    double t = ((x - x0) * dx + (y - y0) * dy) / lengthSquared;
                    // The cast truncates toward zero, so the index goes negative only once t * 255
                    // reaches -1 or below.
                    int index = (int)(t * (containerToken - 1));

                    // Points before the start are skipped unless Extend[0] is set, in which case
                    // they take the first table colour; the else branch treats points past the end
                    // the same way, using Extend[1] and the last colour.
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        index = 0;
                    }
                    else if (index >= containerToken)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        index = (containerToken - 1);
                    }

                    // Buffer.BlockCopy counts in bytes even for an int row, so col * 4 is the byte
                    // offset of int pixel col; all four bytes of the entry, alpha included,
                    // overwrite that pixel.
                    System.Buffer.BlockCopy(colorTable, index * 4, bitmap[row], col * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-row counterpart of the int-row axial overload; the algorithm is the same and only
        /// the channel order of the table differs.
        /// </summary>
        internal static void ListVector(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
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

            double dx = x1 - x0;
            double dy = y1 - y0;
            double lengthSquared = dx * dx + dy * dy;

            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();

            // Byte rows store pixels as R, G, B, A, so the table is filled in that order instead
            // of the blue-first order used for int pixels.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;

            byte[][] bitmap = surface.Bitmap;

            double[] input = new double[1];
            double[] color;
            byte[] colorTable = new byte[containerToken * 4];
            byte[] rgb = new byte[3];

            for (int i = 0; i < containerToken; i++)
            {
                input[0] = (domainEnd - domainStart) * i / (double)containerToken + domainStart;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0,
                  rgb, 0, renderingIntent);

                colorTable[i * 4 + alphaIndex] = (byte)alpha;

                colorTable[i * 4 + redIndex] = rgb[0];
                colorTable[i * 4 + greenIndex] = rgb[1];
                colorTable[i * 4 + blueIndex] = rgb[2];
            }

            for (int row = 0; row < height; row++)
            {
                for (int col = 0; col < width; col++)
                {
                    double x = col;
                    double y = row;
                    inverseMatrix.TransformPoint(ref x, ref y);

                    // Same projection as the int-row overload: t is 0 at the axis start and 1 at
                    // its end, and it is scaled to a table index by 255.
                    double t = ((x - x0) * dx + (y - y0) * dy) / lengthSquared;
                    int index = (int)(t * (containerToken - 1));

                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        index = 0;
                    }
                    else if (index >= containerToken)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        index = (containerToken - 1);
                    }

                    // Writes the four-byte table entry at byte offset col * 4 of this byte row.
                    System.Buffer.BlockCopy(colorTable, index * 4, bitmap[row], col * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints one triangle with Gouraud shading onto an int-row strip surface. Each vertex
        /// gives containerToken as x, lastUserData as y, and lockHeader, firstKeywords and
        /// previousQuery as red, green and blue in the range 0 to 1. For every row, colours are
        /// interpolated along the two crossed edges and then across the span between them.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, ToolbarScope[] vertices)
        {
            // Finds the triangle's vertical extent so that only the rows it can touch are scanned.
            double minY = vertices[0].lastUserData;
            double maxY = vertices[0].lastUserData;
            for (int i = 1; i < 3; i++)
            {
                if (minY > vertices[i].lastUserData)
                {
                    minY = vertices[i].lastUserData;
                }

                if (maxY < vertices[i].lastUserData)
                {
                    maxY = vertices[i].lastUserData;
                }
            }

            // A triangle whose three vertices share one y covers no row and is skipped.
            if (minY == maxY)
            {
                return;
            }

            // Rows are widened outward to whole pixels and clipped to the surface: the first row
            // is at least 0 here, and the last row is at most height - 1 below.
            int firstRow = (int)System.Math.Floor(minY);
            int lastRow = (int)System.Math.Ceiling(maxY);
            if (firstRow < 0)
            {
                firstRow = 0;
            }

            int width = surface.Width;
            int height = surface.Height;

            byte[] pixel = new byte[4];

            // One slot per edge, although a row that gets painted records only two crossings.
            double[] crossX = new double[3];
            double[] red = new double[3];
            double[] green = new double[3];
            double[] blue = new double[3];

            // Byte order of an int pixel for Buffer.BlockCopy, with blue at byte 0 and alpha at
            // byte 3, as in the int-row gradient overloads.
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;

            int[][] bitmap = surface.Bitmap;

            // Alpha is the same for the whole triangle, so it is stored once and only the colour
            // bytes change from column to column.
            pixel[alphaIndex] = (byte)alpha;

            if (lastRow >= height)
            {
                lastRow = height - 1;
            }

            for (int row = firstRow; row <= lastRow; row++)
            {
                int crossings = 0;
                // The edges run from vertex 0 to 1, 1 to 2 and 2 to 0; the modulo wraps the last
                // edge back to the first vertex.
                for (int edge = 0; edge < 3; edge++)
                {
                    ToolbarScope start = vertices[edge];
                    ToolbarScope end = vertices[(edge + 1) % 3];

                    // The crossing x is written straight into the next free slot, which keeps
                    // crossX, red, green and blue aligned by crossing number.
                    bool crosses = IntersectEdge(row, start.containerToken, start.lastUserData, end.containerToken,
                        end.lastUserData, ref crossX[crossings]);
                    if (crosses)
                    {
                        // Each channel is interpolated along the crossed edge by how far the row
                        // lies between the edge's two y values. Example: red 0 at y 0 and red 1 at
                        // y 10 gives 0.4 at row 4. The denominator is never zero because
                        // IntersectEdge rejects horizontal edges.
                        red[crossings] = start.lockHeader + (end.lockHeader - start.lockHeader) *
                            (row - start.lastUserData) / (end.lastUserData - start.lastUserData);

                        green[crossings] = start.firstKeywords + (end.firstKeywords - start.firstKeywords) *
                            (row - start.lastUserData) / (end.lastUserData - start.lastUserData);

                        blue[crossings] = start.previousQuery + (end.previousQuery - start.previousQuery) *
                            (row - start.lastUserData) / (end.lastUserData - start.lastUserData);
                        crossings++;
                    }
                }

                // Rows with any count other than two are skipped, for example the row at exactly
                // the largest vertex y, where the half-open test finds no crossings.
                if (crossings != 2)
                {// just in case, but we expect pair of points located on an edges crossing the line
                    continue;
                }

                int left;
                int right;
                int first;
                int second;
                // Orders the crossings left to right and records which colour set belongs to each
                // end. left is rounded down and right rounded up, so partly covered end pixels are
                // included; crossings at 3.4 and 7.2 give left 3 and right 8.
                if (crossX[0] < crossX[1])
                {// make xLeft <= xRight
                    left = (int)System.Math.Floor(crossX[0]);
                    right = (int)System.Math.Ceiling(crossX[1]);
                    first = 0;
                    second = 1;
                }
                else
                {
                    left = (int)System.Math.Floor(crossX[1]);
                    right = (int)System.Math.Ceiling(crossX[0]);
                    first = 1;
                    second = 0;
                }

                int startX = left;
                int endX = right;

                // Clips the span to the surface so columns start at 0 or later and stop before
                // width; left and right keep their unclipped values so the colour steps stay tied
                // to the full span.
                if (startX < 0)
                {
                    startX = 0;
                }

                if (endX > width)
                {
                    endX = width;
                }

                // Colour change per column across the full unclipped span. Example: red going from
                // 0 to 1 between left 3 and right 8 gives a step of 0.2. When left equals right
                // the span is empty and the loop below does not run.
                double redStep = (red[second] - red[first]) / (right - left);
                double greenStep = (green[second] - green[first]) / (right - left);
                double blueStep = (blue[second] - blue[first]) / (right - left);

                // If the span was clipped on the left, the starting colour is advanced by the
                // number of skipped columns, so visible pixels get the same colours they would
                // have had without clipping.
                double currentRed = red[first] + (startX - left) * redStep;
                double currentGreen = green[first] + (startX - left) * greenStep;
                double currentBlue = blue[first] + (startX - left) * blueStep;

                // Each column first advances the colours by one step and then writes the pixel;
                // endX is exclusive.
                for (int col = startX; col < endX; col++)
                {
                    currentRed += redStep;
                    currentGreen += greenStep;
                    currentBlue += blueStep;

                    // Converts each channel from the 0 to 1 range to a byte with rounding; for
                    // example 0.5 becomes (byte)(0.5 * 255 + 0.5) = 128.
                    pixel[redIndex] = (byte)(currentRed * 255 + 0.5);
                    pixel[greenIndex] = (byte)(currentGreen * 255 + 0.5);
                    pixel[blueIndex] = (byte)(currentBlue * 255 + 0.5);

                    // Copies the four pixel bytes to byte offset col * 4, which in an int row is
                    // the int pixel at col.
                    System.Buffer.BlockCopy(pixel, 0,
                      bitmap[row], col * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-row counterpart of the int-row FillTriangle; the scanline and interpolation steps
        /// are the same, but pixels are stored as R, G, B, A.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, ToolbarScope[] vertices)
        {
            double minY = vertices[0].lastUserData;
            double maxY = vertices[0].lastUserData;
            for (int i = 1; i < 3; i++)
            {
                if (minY > vertices[i].lastUserData)
                {
                    minY = vertices[i].lastUserData;
                }

                if (maxY < vertices[i].lastUserData)
                {
                    maxY = vertices[i].lastUserData;
                }
            }

            if (minY == maxY)
            {
                return;
            }

            int firstRow = (int)System.Math.Floor(minY);
            int lastRow = (int)System.Math.Ceiling(maxY);
            if (firstRow < 0)
            {
                firstRow = 0;
            }

            int width = surface.Width;
            int height = surface.Height;

            byte[] pixel = new byte[4];

            double[] crossX = new double[3];
            double[] red = new double[3];
            double[] green = new double[3];
            double[] blue = new double[3];

            // Byte rows use R, G, B, A order, unlike the blue-first byte order inside int pixels.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;

            byte[][] bitmap = surface.Bitmap;

            pixel[alphaIndex] = (byte)alpha;

            if (lastRow >= height)
            {
                lastRow = height - 1;
            }

            for (int row = firstRow; row <= lastRow; row++)
            {
                int crossings = 0;
                for (int edge = 0; edge < 3; edge++)
                {
                    ToolbarScope start = vertices[edge];
                    ToolbarScope end = vertices[(edge + 1) % 3];

                    // Edge crossings and their colours are found exactly as in the int-row
                    // overload, with one slot per crossing.
                    bool crosses = IntersectEdge(row, start.containerToken, start.lastUserData, end.containerToken,
                        end.lastUserData, ref crossX[crossings]);
                    if (crosses)
                    {
                        red[crossings] = start.lockHeader + (end.lockHeader - start.lockHeader) *
                            (row - start.lastUserData) / (end.lastUserData - start.lastUserData);

                        green[crossings] = start.firstKeywords + (end.firstKeywords - start.firstKeywords) *
                            (row - start.lastUserData) / (end.lastUserData - start.lastUserData);

                        blue[crossings] = start.previousQuery + (end.previousQuery - start.previousQuery) *
                            (row - start.lastUserData) / (end.lastUserData - start.lastUserData);

                        crossings++;
                    }
                }

                if (crossings != 2)
                {// just in case, but we expect pair of points located on an edges crossing the line
                    continue;
                }

                int left;
                int right;
                int first;
                int second;
                if (crossX[0] < crossX[1])
                {// make xLeft <= xRight
                    left = (int)System.Math.Floor(crossX[0]);
                    right = (int)System.Math.Ceiling(crossX[1]);
                    first = 0;
                    second = 1;
                }
                else
                {
                    left = (int)System.Math.Floor(crossX[1]);
                    right = (int)System.Math.Ceiling(crossX[0]);
                    first = 1;
                    second = 0;
                }

                // Span clipping and the colour steps follow the int-row overload: steps use the
                // unclipped left and right, and the start colour is advanced past any clipped
                // columns.
                int startX = left;
                int endX = right;

                if (startX < 0)
                {
                    startX = 0;
                }

                if (endX > width)
                {
                    endX = width;
                }

                double redStep = (red[second] - red[first]) / (right - left);
                double greenStep = (green[second] - green[first]) / (right - left);
                double blueStep = (blue[second] - blue[first]) / (right - left);

                double currentRed = red[first] + (startX - left) * redStep;
                double currentGreen = green[first] + (startX - left) * greenStep;
                double currentBlue = blue[first] + (startX - left) * blueStep;

                for (int col = startX; col < endX; col++)
                {
                    currentRed += redStep;
                    currentGreen += greenStep;
                    currentBlue += blueStep;

                    pixel[redIndex] = (byte)(currentRed * 255 + 0.5);
                    pixel[greenIndex] = (byte)(currentGreen * 255 + 0.5);
                    pixel[blueIndex] = (byte)(currentBlue * 255 + 0.5);

                    // Writes the four bytes at byte offset col * 4 within this row.
                    System.Buffer.BlockCopy(pixel, 0,
                      bitmap[row], col * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints a radial gradient between the start circle (x0, y0, r0) and the end circle (x1,
        /// y1, r1) onto an int-row strip surface. For each pixel it solves a quadratic for the t of
        /// the circle passing through that point. It picks a root from the circles' layout and the
        /// Extend flags, then looks up the colour in a 256-entry table sampled over the Domain.
        /// </summary>
        internal static void ConnectDomain(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Coords must hold six numbers, read as x0, y0, r0, x1, y1, r1; with fewer, nothing is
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

            double domainStart = 0;
            double domainEnd = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }
            // Leading coefficient of the quadratic in t that places the pixel on the circle with
            // centre c0 + t (c1 - c0) and radius r0 + t (r1 - r0). It is the squared centre
            // distance minus the squared radius difference and depends only on the circles.
            // Example: concentric circles with radii 0 and 100 give 0 - 10000 = -10000.
            double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();

            // Set when the end circle lies entirely inside a larger start circle; this changes
            // which root is preferred below.
            bool endCircleInside = false;

            if (r0 > r1)
            {
                // The cast truncates the centre distance to an integer before comparing it with r0
                // - r1. Example: centres 2 apart with radii 10 and 3 give 2 < 7, so the flag is
                // set.
                int centerDistance = (int)System.Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
                if (centerDistance < r0 - r1)
                {
                    endCircleInside = true;
                }
            }

            // Int pixel byte order for the colour table, blue first and alpha last, as in the
            // int-row axial overload.
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;

            int[][] bitmap = surface.Bitmap;

            double[] input = new double[1];
            double[] color;
            byte[] colorTable;
            byte[] rgb;

            colorTable = new byte[containerToken * 4];
            rgb = new byte[3];

            // Same table construction as ListVector: entry i samples the Domain at i / 256 of its
            // length.
            for (int i = 0; i < containerToken; i++)
            {
                input[0] = (domainEnd - domainStart) * i / (double)containerToken + domainStart;

                color = shading.CalculateColor(input);

                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0,
                  renderingIntent);

                colorTable[i * 4 + alphaIndex] = (byte)alpha;

                colorTable[i * 4 + redIndex] = rgb[0];
                colorTable[i * 4 + greenIndex] = rgb[1];
                colorTable[i * 4 + blueIndex] = rgb[2];
            }

            for (int row = 0; row < height; row++)
            {
                for (int col = 0; col < width; col++)
                {
                    double x = col;
                    double y = row;

                    // Only the rendering matrix is inverted; the shading's Matrix entry is not
                    // applied on this path.
                    inverseMatrix.TransformPoint(ref x, ref y);

                    // Linear coefficient: -2 times the sum of the dot product of the pixel's
                    // offset from c0 with the centre offset and r0 times the radius change. In the
                    // concentric example, a pixel at (50, 0) gives 0.
                    double quadB = -2.0 * ((x - x0) * (x1 - x0) +
                      (y - y0) * (y1 - y0) + r0 * (r1 - r0));

                    // Constant term: the squared distance from the pixel to c0 minus r0 squared.
                    // In the concentric example, a pixel at (50, 0) gives 2500.
                    double quadC = (x - x0) * (x - x0) +
                      (y - y0) * (y - y0) - r0 * r0;

                    double t;
                    // When the leading coefficient is zero the equation is linear, B t + C = 0,
                    // and its single root is used without the root choice or the negative-radius
                    // check below.
                    if (quadA == 0)
                    {
                        t = -quadC / quadB;
                    }
                    else
                    {
                        // Concentric example: 0 - 4 * (-10000) * 2500 = 100,000,000, so the root
                        // is 10000.
                        double discriminant = quadB * quadB - 4.0 * quadA * quadC;

                        // No real root means no circle of the family passes through the pixel, so
                        // it stays untouched.
                        if (discriminant < 0)
                        {
                            continue;
                        }

                        double root = System.Math.Sqrt(discriminant);
                        double lowerT;
                        double upperT;

                        // Dividing by a negative quadA reverses the order of the two formulas, and
                        // the swap keeps lowerT <= upperT in both branches. Concentric example
                        // (quadA < 0): upperT = -10000 / -20000 = 0.5 and lowerT = 10000 / -20000
                        // = -0.5.
                        if (quadA > 0)
                        {
                            lowerT = (-quadB - root) / (2.0 * quadA);
                            upperT = (-quadB + root) / (2.0 * quadA);
                        }
                        else
                        {
                            upperT = (-quadB - root) / (2.0 * quadA);
                            lowerT = (-quadB + root) / (2.0 * quadA);
                        }

                        // With the end circle nested inside the start circle, the smaller root is
                        // preferred; the larger one is used only when the smaller is negative and
                        // Extend[0] is not set.
                        if (endCircleInside)
                        {
                            if (lowerT >= 0 || shading.Extend[0])
                            {
                                t = lowerT;
                            }
                            else
                            {
                                t = upperT;
                            }
                        }
                        else
                        {
                            // Otherwise the larger root is preferred, falling back to the smaller
                            // one when the larger lies past 1 and Extend[1] is not set; in the
                            // concentric example upperT = 0.5 is taken.
                            if (upperT <= 1 || shading.Extend[1])
                            {
                                t = upperT;
                            }
                            else
                            {
                                t = lowerT;
                            }
                        }

                        // A root with a negative interpolated radius matches no drawable circle,
                        // so the pixel is skipped; in the concentric example the radius is 0 + 0.5
                        // * 100 = 50, which passes.
                        if (r0 + t * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    // t is scaled by 255, the last table index, and truncated, so t = 0.5 gives
                    // index 127. Out-of-range indices are then skipped or clamped according to
                    // Extend, as in the axial gradient.
                    int index = (int)(t * 255);
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        index = 0;
                    }

                    if (index >= containerToken)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        index = containerToken - 1;
                    }

                    // Copies the four-byte table entry to the int pixel at col; the offset is
                    // given in bytes.
                    System.Buffer.BlockCopy(colorTable, index * 4,
                      bitmap[row], col * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte-row counterpart of the int-row radial overload; the quadratic, root choice and
        /// Extend handling are the same, and only the table's channel order differs.
        /// </summary>
        internal static void ConnectDomain(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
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

            double domainStart = 0;
            double domainEnd = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                domainStart = domain.GetElementAsNumber(0);
                domainEnd = domain.GetElementAsNumber(1);
            }

            double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();

            bool endCircleInside = false;
            if (r0 > r1)
            {
                int centerDistance = (int)System.Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
                if (centerDistance < r0 - r1)
                {
                    endCircleInside = true;
                }
            }

            // R, G, B, A order for byte rows.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;

            byte[][] bitmap = surface.Bitmap;

            double[] input = new double[1];
            double[] color;
            byte[] colorTable;
            byte[] rgb;

            colorTable = new byte[containerToken * 4];
            rgb = new byte[3];

            for (int i = 0; i < containerToken; i++)
            {
                input[0] = (domainEnd - domainStart) * i / (double)containerToken + domainStart;

                color = shading.CalculateColor(input);

                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0,
                  renderingIntent);

                colorTable[i * 4 + alphaIndex] = (byte)alpha;

                colorTable[i * 4 + redIndex] = rgb[0];
                colorTable[i * 4 + greenIndex] = rgb[1];
                colorTable[i * 4 + blueIndex] = rgb[2];
            }

            for (int row = 0; row < height; row++)
            {
                for (int col = 0; col < width; col++)
                {
                    double x = col;
                    double y = row;

                    inverseMatrix.TransformPoint(ref x, ref y);

                    // B and C change with each pixel while A depends only on the circles; the
                    // int-row overload traces the concentric example through all three.
                    double quadB = -2.0 * ((x - x0) * (x1 - x0) +
                      (y - y0) * (y1 - y0) + r0 * (r1 - r0));

                    double quadC = (x - x0) * (x - x0) +
                      (y - y0) * (y - y0) - r0 * r0;

                    double t;
                    if (quadA == 0)
                    {
                        t = -quadC / quadB;
                    }
                    else
                    {
                        double discriminant = quadB * quadB - 4.0 * quadA * quadC;

                        if (discriminant < 0)
                        {
                            continue;
                        }

                        double root = System.Math.Sqrt(discriminant);
                        double lowerT;
                        double upperT;

                        if (quadA > 0)
                        {
                            lowerT = (-quadB - root) / (2.0 * quadA);
                            upperT = (-quadB + root) / (2.0 * quadA);
                        }
                        else
                        {
                            upperT = (-quadB - root) / (2.0 * quadA);
                            lowerT = (-quadB + root) / (2.0 * quadA);
                        }

                        // Root preference follows the int-row overload: the smaller root for a
                        // nested end circle and the larger root otherwise, each with its Extend
                        // fallback.
                        if (endCircleInside)
                        {
                            if (lowerT >= 0 || shading.Extend[0])
                            {
                                t = lowerT;
                            }
                            else
                            {
                                t = upperT;
                            }
                        }
                        else
                        {
                            if (upperT <= 1 || shading.Extend[1])
                            {
                                t = upperT;
                            }
                            else
                            {
                                t = lowerT;
                            }
                        }

                        if (r0 + t * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    // The index is t * 255 truncated, then clamped or skipped according to Extend
                    // before the copy.
                    int index = (int)(t * 255);
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        index = 0;
                    }

                    if (index >= containerToken)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        index = containerToken - 1;
                    }

                    // Byte offset col * 4 within this byte row.
                    System.Buffer.BlockCopy(colorTable, index * 4,
                      bitmap[row], col * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints a free-form triangle mesh onto an int-row strip surface. A PaneQueue prepared
        /// from the shading decodes vertices one at a time. Each vertex's edge flag either starts a
        /// new triangle, which takes two more vertices, or joins the vertex to two vertices of the
        /// previous triangle. Every assembled triangle goes straight to FillTriangle.
        /// </summary>
        internal static void DisconnectServer(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PaneQueue reader = new PaneQueue();
            // If the reader cannot be prepared from this shading, nothing is drawn.
            if (!reader.QuoteForm(shading))
            {
                return;
            }

            // Starts with three blank vertices so that a nonzero flag on the very first vertex
            // still has objects to shift.
            ToolbarScope[] triangle = new ToolbarScope[] { new ToolbarScope(), new ToolbarScope(), new ToolbarScope() };

            // Decoding continues until the reader's FormatDeployment property reports true; the
            // loop has no count of its own.
            while (!reader.FormatDeployment)
            {
                ToolbarScope vertex = new ToolbarScope();
                // Each pass reads one vertex together with its flag, and the flag decides how the
                // triangle is assembled.
                int edgeFlag = reader.NavigateAssembly(vertex, matrix, renderingIntent);
                // Flag 0 starts a new triangle: this vertex plus the next two, which are read into
                // slots 1 and 2 with their flags ignored.
                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        reader.NavigateAssembly(triangle[i], matrix, renderingIntent);
                    }
                }
                else
                {
                    // Flag 1 keeps slots 1 and 2 of the previous triangle, and any other nonzero
                    // flag keeps slots 0 and 2; either way the new vertex becomes slot 2. Example:
                    // after (A, B, C), flag 1 with D gives (B, C, D) and flag 2 gives (A, C, D).
                    if (edgeFlag == 1)
                    {
                        triangle[0] = triangle[1];
                    }

                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                // Each triangle is painted as soon as it is assembled, so triangles are drawn in
                // stream order and later ones overwrite earlier ones where they overlap.
                FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Byte-row counterpart of the int-row free-form mesh overload; decoding and triangle
        /// assembly are the same, and only FillTriangle's pixel layout differs.
        /// </summary>
        internal static void DisconnectServer(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PaneQueue reader = new PaneQueue();
            if (!reader.QuoteForm(shading))
            {
                return;
            }

            ToolbarScope[] triangle = new ToolbarScope[] { new ToolbarScope(), new ToolbarScope(), new ToolbarScope() };

            while (!reader.FormatDeployment)
            {
                ToolbarScope vertex = new ToolbarScope();
                int edgeFlag = reader.NavigateAssembly(vertex, matrix, renderingIntent);
                // Same edge-flag rules as the int-row overload: 0 starts a new triangle, 1 keeps
                // slots 1 and 2, and other values keep slots 0 and 2.
                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        reader.NavigateAssembly(triangle[i], matrix, renderingIntent);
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
        /// Paints a lattice-form mesh onto an int-row strip surface. Vertices arrive row by row,
        /// VerticesPerRow at a time. Two consecutive rows share one buffer whose halves swap roles
        /// after every row. Each pair of adjacent columns between the two rows is painted as two
        /// triangles.
        /// </summary>
        internal static void CloneImage(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            // VerticesPerRow defaults to 0 when absent; fewer than two vertices per row cannot
            // form a cell, so nothing is drawn.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (verticesPerRow < 2)
            {
                return;
            }

            PaneQueue reader = new PaneQueue();
            if (!reader.QuoteForm(shading))
            {
                return;
            }

            // Reads the first row into the first half of the buffer; the second half holds
            // placeholders for the next row.
            ToolbarScope[] rows = ReadFirstRows(reader, verticesPerRow, matrix, renderingIntent);
            if (rows == null)
            {
                return;
            }

            // currentRow alternates between 0 and 1 and selects which half of rows holds the upper
            // row. Example with verticesPerRow 3: the first pass has top at index 0 and bottom at
            // 3, and the second has top at 3 and bottom at 0.
            int currentRow = 0;
            int topStart;
            int bottomStart;
            while (true)
            {
                // topStart points at the row read most recently before this pass, and bottomStart
                // at the half the next row overwrites.
                topStart = currentRow * verticesPerRow;
                bottomStart = (1 - currentRow) * verticesPerRow;

                // This is the only exit from the loop: when no further full row can be read,
                // drawing stops and the triangles already painted remain.
                if (!reader.RebuildNetwork(rows, bottomStart, verticesPerRow, matrix, renderingIntent))
                {
                    return;
                }

                ToolbarScope[] triangle = new ToolbarScope[3];

                // The cell between columns i - 1 and i is split along the diagonal from top[i] to
                // bottom[i - 1]. It is painted first as (top[i], bottom[i - 1], top[i - 1]) and
                // then with bottom[i] in the last slot. With 3 vertices per row this paints 4
                // triangles per row pair.
                for (int i = 1; i < verticesPerRow; i++)
                {
                    triangle[0] = rows[topStart + i];
                    triangle[1] = rows[bottomStart + i - 1];
                    triangle[2] = rows[topStart + i - 1];

                    FillTriangle(surface, alpha, triangle);

                    triangle[2] = rows[bottomStart + i];

                    FillTriangle(surface, alpha, triangle);
                }

                // Flips the halves so the row just read becomes the top row and the older row's
                // slots receive the next one.
                currentRow = 1 - currentRow;
            }
        }

        /// <summary>
        /// Byte-row counterpart of the int-row lattice overload, with the same two-row buffer and
        /// triangle split.
        /// </summary>
        internal static void CloneImage(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (verticesPerRow < 2)
            {
                return;
            }

            PaneQueue reader = new PaneQueue();
            if (!reader.QuoteForm(shading))
            {
                return;
            }

            ToolbarScope[] rows = ReadFirstRows(reader, verticesPerRow, matrix, renderingIntent);
            if (rows == null)
            {
                return;
            }

            int currentRow = 0;
            int topStart;
            int bottomStart;
            while (true)
            {
                topStart = currentRow * verticesPerRow;
                bottomStart = (1 - currentRow) * verticesPerRow;

                // Stops when the next full row cannot be read; this is the only way out of the
                // loop.
                if (!reader.RebuildNetwork(rows, bottomStart, verticesPerRow, matrix, renderingIntent))
                {
                    return;
                }

                ToolbarScope[] triangle = new ToolbarScope[3];

                for (int i = 1; i < verticesPerRow; i++)
                {
                    triangle[0] = rows[topStart + i];
                    triangle[1] = rows[bottomStart + i - 1];
                    triangle[2] = rows[topStart + i - 1];

                    FillTriangle(surface, alpha, triangle);

                    triangle[2] = rows[bottomStart + i];

                    FillTriangle(surface, alpha, triangle);
                }

                currentRow = 1 - currentRow;
            }
        }

        /// <summary>
        /// Function-based shading for a flat surface whose bitmap is one array indexed by row *
        /// width + col. The surface is tested for the int and byte subtypes. Each branch runs the
        /// same domain test and function evaluation as the strip overloads, and a surface of
        /// neither type receives nothing.
        /// </summary>
        internal static void DisconnectPage(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfMatrix inverseMatrix = GetInverseShadingMatrix(shading, matrix);
            if (inverseMatrix == null)
            {
                return;
            }

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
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
            rgba[3] = (byte)alpha;

            // Int-backed surface: one int per pixel, packed alpha, red, green, blue; the method
            // returns after this branch.
            var intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                int[] intBitmap = intSurface.Bitmap;
                for (int row = 0; row < height; row++)
                {
                    for (int col = 0; col < width; col++)
                    {
                        double x = col;
                        double y = row;
                        inverseMatrix.TransformPoint(ref x, ref y);
                        if (x < xMin ||
                            x > xMax ||
                            y < yMin ||
                            y > yMax)
                        {
                            continue;
                        }

                        input[0] = x;
                        input[1] = y;

                        color = shading.CalculateColor(input);
                        shading.ColorSpace.ConvertToRgb(color, 0,
                          rgba, 0, renderingIntent);

                        // Row-major index into the flat array, with the same packing as the
                        // int-row strip overload.
                        intBitmap[row * width + col] = (alpha << 24) +
                          (rgba[0] << 16) +
                          (rgba[1] << 8) +
                          rgba[2];
                    }
                }
                return;
            }

            // Byte-backed surface: four bytes per pixel in R, G, B, A order.
            var byteSurface = surface as PdfByteRenderingSurface;
            if (byteSurface != null)
            {
                byte[] byteBitmap = byteSurface.Bitmap;
                for (int row = 0; row < height; row++)
                {
                    for (int col = 0; col < width; col++)
                    {
                        double x = col;
                        double y = row;
                        inverseMatrix.TransformPoint(ref x, ref y);
                        if (x < xMin ||
                            x > xMax ||
                            y < yMin ||
                            y > yMax)
                        {
                            continue;
                        }

                        input[0] = x;
                        input[1] = y;

                        color = shading.CalculateColor(input);
                        shading.ColorSpace.ConvertToRgb(color, 0,
                          rgba, 0, renderingIntent);

                        // The pixel's byte offset is its row-major index times four.
                        System.Buffer.BlockCopy(rgba, 0,
                          byteBitmap, (row * width + col) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Axial gradient for a flat surface. The subtype test only picks the bitmap and the
        /// channel order. The table and projection steps then match the strip overloads, and
        /// nothing is drawn when the surface is neither int nor byte backed.
        /// </summary>
        internal static void ListVector(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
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

            double domainStart = 0;
            double domainEnd = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;
            double lengthSquared = dx * dx + dy * dy;

            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();

            // Held as System.Array so that one BlockCopy call serves both int and byte bitmaps.
            System.Array bitmap = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;

            // Int pixels: blue at byte 0 through alpha at byte 3 within each int.
            var intSurface = surface as PdfIntRenderingSurface;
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
                // Byte pixels: R, G, B, A.
                var byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;
                    bitmap = byteSurface.Bitmap;
                }
            }

            // bitmap stays null only for a surface of neither subtype, and then all work is
            // skipped, including building the table.
            if (bitmap != null)
            {
                double[] input = new double[1];
                double[] color;
                byte[] colorTable = new byte[containerToken * 4];
                byte[] rgb = new byte[3];

                for (int i = 0; i < containerToken; i++)
                {
                    input[0] = (domainEnd - domainStart) * i / (double)containerToken + domainStart;
                    color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0,
                      rgb, 0, renderingIntent);

                    colorTable[i * 4 + alphaIndex] = (byte)alpha;

                    colorTable[i * 4 + redIndex] = rgb[0];
                    colorTable[i * 4 + greenIndex] = rgb[1];
                    colorTable[i * 4 + blueIndex] = rgb[2];
                }

                for (int row = 0; row < height; row++)
                {
                    for (int col = 0; col < width; col++)
                    {
                        double x = col;
                        double y = row;
                        inverseMatrix.TransformPoint(ref x, ref y);

                        // Same axis projection as the strip overloads, with t 0 at the start point
                        // and 1 at the end.
                        double t = ((x - x0) * dx + (y - y0) * dy) / lengthSquared;
                        int index = (int)(t * (containerToken - 1));

                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            index = 0;
                        }
                        else
                            if (index >= containerToken)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            index = (containerToken - 1);
                        }

                        // Byte offset (row * width + col) * 4 addresses the pixel in either bitmap
                        // type, because an int pixel is four bytes.
                        System.Buffer.BlockCopy(colorTable, index * 4,
                          bitmap, (row * width + col) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Radial gradient for a flat surface. It uses the same quadratic and root choice as the
        /// strip overloads, with the channel order and bitmap taken from the surface subtype. A
        /// surface of neither subtype is left unchanged.
        /// </summary>
        internal static void ConnectDomain(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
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

            double domainStart = 0;
            double domainEnd = 1;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }
            // The leading coefficient is fixed for the whole shading; when it is zero the
            // per-pixel equation is linear.
            double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();

            bool endCircleInside = false;

            // Nested end-circle test, truncating the centre distance as the strip overloads do.
            if (r0 > r1)
            {
                int centerDistance = (int)System.Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
                if (centerDistance < r0 - r1)
                {
                    endCircleInside = true;
                }
            }

            // Typed as System.Array so that one BlockCopy serves both int and byte bitmaps.
            System.Array bitmap = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;

            var intSurface = surface as PdfIntRenderingSurface;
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
                var byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;

                    bitmap = byteSurface.Bitmap;
                }
            }

            // The table is built and pixels are processed only when a bitmap was found.
            if (bitmap != null)
            {
                double[] input = new double[1];
                double[] color;
                byte[] colorTable = new byte[containerToken * 4];
                byte[] rgb = new byte[3];

                for (int i = 0; i < containerToken; i++)
                {
                    input[0] = (domainEnd - domainStart) * i / (double)containerToken + domainStart;

                    color = shading.CalculateColor(input);

                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0,
                      renderingIntent);

                    colorTable[i * 4 + alphaIndex] = (byte)alpha;

                    colorTable[i * 4 + redIndex] = rgb[0];
                    colorTable[i * 4 + greenIndex] = rgb[1];
                    colorTable[i * 4 + blueIndex] = rgb[2];
                }

                for (int row = 0; row < height; row++)
                {
                    for (int col = 0; col < width; col++)
                    {
                        double x = col;
                        double y = row;

                        inverseMatrix.TransformPoint(ref x, ref y);

                        double quadB = -2.0 * ((x - x0) * (x1 - x0) +
                          (y - y0) * (y1 - y0) + r0 * (r1 - r0));

                        double quadC = (x - x0) * (x - x0) +
                          (y - y0) * (y - y0) - r0 * r0;

                        // t comes from the linear root when quadA is zero and from the chosen
                        // quadratic root otherwise; pixels with no real root or a negative radius
                        // are skipped.
                        double t;
                        if (quadA == 0)
                        {
                            t = -quadC / quadB;
                        }
                        else
                        {
                            double discriminant = quadB * quadB - 4.0 * quadA * quadC;

                            if (discriminant < 0)
                            {
                                continue;
                            }

                            double root = System.Math.Sqrt(discriminant);
                            double lowerT;
                            double upperT;

                            if (quadA > 0)
                            {
                                lowerT = (-quadB - root) / (2.0 * quadA);
                                upperT = (-quadB + root) / (2.0 * quadA);
                            }
                            else
                            {
                                upperT = (-quadB - root) / (2.0 * quadA);
                                lowerT = (-quadB + root) / (2.0 * quadA);
                            }

                            if (endCircleInside)
                            {
                                if (lowerT >= 0 || shading.Extend[0])
                                {
                                    t = lowerT;
                                }
                                else
                                {
                                    t = upperT;
                                }
                            }
                            else
                            {
                                if (upperT <= 1 || shading.Extend[1])
                                {
                                    t = upperT;
                                }
                                else
                                {
                                    t = lowerT;
                                }
                            }

                            if (r0 + t * (r1 - r0) < 0)
                            {
                                continue;
                            }
                        }

                        // The truncated value of t * 255 becomes the table index, and out-of-range
                        // values follow the Extend flags.
                        int index = (int)(t * 255);
                        if (index < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            index = 0;
                        }

                        if (index >= containerToken)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            index = containerToken - 1;
                        }

                        // Row-major byte offset, valid for both int and byte bitmaps.
                        System.Buffer.BlockCopy(colorTable, index * 4,
                          bitmap, (row * width + col) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Free-form triangle mesh for a flat surface. Decoding and edge-flag handling match the
        /// strip overloads, and each triangle goes to the flat FillTriangle.
        /// </summary>
        internal static void DisconnectServer(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PaneQueue reader = new PaneQueue();
            if (!reader.QuoteForm(shading))
            {
                return;
            }

            ToolbarScope[] triangle = new ToolbarScope[] { new ToolbarScope(), new ToolbarScope(), new ToolbarScope() };

            while (!reader.FormatDeployment)
            {
                ToolbarScope vertex = new ToolbarScope();
                int edgeFlag = reader.NavigateAssembly(vertex, matrix, renderingIntent);
                // Flag 0 starts a new triangle with two more vertices, 1 keeps slots 1 and 2, and
                // other values keep slots 0 and 2.
                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        reader.NavigateAssembly(triangle[i], matrix, renderingIntent);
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
        /// Lattice-form mesh for a flat surface, using the same two-row buffer, half swap and
        /// two-triangles-per-cell split as the strip overloads.
        /// </summary>
        internal static void CloneImage(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (verticesPerRow < 2)
            {
                return;
            }

            PaneQueue reader = new PaneQueue();
            if (!reader.QuoteForm(shading))
            {
                return;
            }

            ToolbarScope[] rows = ReadFirstRows(reader, verticesPerRow, matrix, renderingIntent);
            if (rows == null)
            {
                return;
            }

            int currentRow = 0;
            int topStart;
            int bottomStart;
            while (true)
            {
                topStart = currentRow * verticesPerRow;
                bottomStart = (1 - currentRow) * verticesPerRow;

                // The loop ends only when a full row can no longer be read.
                if (!reader.RebuildNetwork(rows, bottomStart, verticesPerRow, matrix, renderingIntent))
                {
                    return;
                }

                ToolbarScope[] triangle = new ToolbarScope[3];

                // Splits each cell into two triangles along the diagonal from top[i] to bottom[i -
                // 1].
                for (int i = 1; i < verticesPerRow; i++)
                {
                    triangle[0] = rows[topStart + i];
                    triangle[1] = rows[bottomStart + i - 1];
                    triangle[2] = rows[topStart + i - 1];

                    FillTriangle(surface, alpha, triangle);

                    triangle[2] = rows[bottomStart + i];

                    FillTriangle(surface, alpha, triangle);
                }

                currentRow = 1 - currentRow;
            }
        }

        /// <summary>
        /// Gouraud triangle fill for a flat surface. Scanline crossings and colour interpolation
        /// match the strip overloads. The subtype test picks the bitmap and the channel order, and
        /// pixels are addressed by row-major byte offset.
        /// </summary>
        private static void FillTriangle(PdfRenderingSurface surface, int alpha, ToolbarScope[] vertices)
        {
            double minY = vertices[0].lastUserData;
            double maxY = vertices[0].lastUserData;
            for (int i = 1; i < 3; i++)
            {
                if (minY > vertices[i].lastUserData)
                {
                    minY = vertices[i].lastUserData;
                }

                if (maxY < vertices[i].lastUserData)
                {
                    maxY = vertices[i].lastUserData;
                }
            }

            if (minY == maxY)
            {
                return;
            }

            int firstRow = (int)System.Math.Floor(minY);
            int lastRow = (int)System.Math.Ceiling(maxY);
            if (firstRow < 0)
            {
                firstRow = 0;
            }

            int width = surface.Width;
            int height = surface.Height;

            byte[] pixel = new byte[4];

            double[] crossX = new double[3];
            double[] red = new double[3];
            double[] green = new double[3];
            double[] blue = new double[3];

            // Typed as System.Array so that the single BlockCopy below writes into either bitmap
            // type.
            System.Array bitmap = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;

            var intSurface = surface as PdfIntRenderingSurface;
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
                var byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;

                    bitmap = byteSurface.Bitmap;
                }
            }
            // Alpha is written once, before any row is scanned; both subtypes place it at byte 3.
            pixel[alphaIndex] = (byte)alpha;

            if (lastRow >= height)
            {
                lastRow = height - 1;
            }

            for (int row = firstRow; row <= lastRow; row++)
            {
                int crossings = 0;
                for (int edge = 0; edge < 3; edge++)
                {
                    ToolbarScope start = vertices[edge];
                    ToolbarScope end = vertices[(edge + 1) % 3];

                    // Edge crossings and per-edge colours follow the strip overloads, with one
                    // slot per crossing.
                    bool crosses = IntersectEdge(row, start.containerToken, start.lastUserData, end.containerToken,
                        end.lastUserData, ref crossX[crossings]);
                    if (crosses)
                    {
                        red[crossings] = start.lockHeader + (end.lockHeader - start.lockHeader) *
                            (row - start.lastUserData) / (end.lastUserData - start.lastUserData);

                        green[crossings] = start.firstKeywords + (end.firstKeywords - start.firstKeywords) *
                            (row - start.lastUserData) / (end.lastUserData - start.lastUserData);

                        blue[crossings] = start.previousQuery + (end.previousQuery - start.previousQuery) *
                            (row - start.lastUserData) / (end.lastUserData - start.lastUserData);
                        crossings++;
                    }
                }

                if (crossings != 2)
                {// just in case, but we expect pair of points located on an edges crossing the line
                    continue;
                }

                int left;
                int right;
                int first;
                int second;
                if (crossX[0] < crossX[1])
                {// make xLeft <= xRight
                    left = (int)System.Math.Floor(crossX[0]);
                    right = (int)System.Math.Ceiling(crossX[1]);
                    first = 0;
                    second = 1;
                }
                else
                {
                    left = (int)System.Math.Floor(crossX[1]);
                    right = (int)System.Math.Ceiling(crossX[0]);
                    first = 1;
                    second = 0;
                }

                int startX = left;
                int endX = right;

                if (startX < 0)
                {
                    startX = 0;
                }

                if (endX > width)
                {
                    endX = width;
                }

                // The steps use the unclipped span, so a row clipped at the surface edge keeps the
                // same colours it would have had unclipped.
                double redStep = (red[second] - red[first]) / (right - left);
                double greenStep = (green[second] - green[first]) / (right - left);
                double blueStep = (blue[second] - blue[first]) / (right - left);

                double currentRed = red[first] + (startX - left) * redStep;
                double currentGreen = green[first] + (startX - left) * greenStep;
                double currentBlue = blue[first] + (startX - left) * blueStep;

                for (int col = startX; col < endX; col++)
                {
                    currentRed += redStep;
                    currentGreen += greenStep;
                    currentBlue += blueStep;

                    pixel[redIndex] = (byte)(currentRed * 255 + 0.5);
                    pixel[greenIndex] = (byte)(currentGreen * 255 + 0.5);
                    pixel[blueIndex] = (byte)(currentBlue * 255 + 0.5);

                    // Byte offset (row * width + col) * 4 selects the pixel in either the int or
                    // the byte bitmap.
                    System.Buffer.BlockCopy(pixel, 0, bitmap, (row * width + col) * 4, 4);
                }
            }
        }
    }
}
