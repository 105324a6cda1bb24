/*
 * Paints PDF shadings into pixel buffers. It handles a function over a rectangle (BatchBuildIcon),
 * gradients along an axis (HideDockingPane) or between two circles (ReduceDisk), and triangle
 * meshes read free-form (RegisterStub) or as a lattice (AddIcon). Each kind has overloads for
 * strip surfaces of int rows, strip surfaces of byte rows, and a flat PdfRenderingSurface whose
 * bitmap type is tested at run time. The non-mesh painters map every device pixel back through an
 * inverted matrix, and the two gradients first sample the shading function into a 256-entry colour
 * table. Mesh painters read vertices through a ViewLoader and scan-convert each triangle in
 * BatchBuildEmulator.
 */
using System;

namespace Mivoza.Graphics.Uwp.Skia
{
    /// <summary>
    /// Holds only static painters and one constant, and every call allocates its own tables and
    /// scratch arrays, so no state is carried from one call to the next. Raw pixel bytes go to int
    /// bitmaps as B, G, R, A and to byte bitmaps as R, G, B, A. On a little-endian machine the int
    /// order packs each int as alpha, red, green, blue from the top byte down.
    /// </summary>
    internal class DeploymentEventArgs
    {
        #region Static Methods

        /// <summary>
        /// Number of entries in the colour table that HideDockingPane and ReduceDisk build before
        /// painting. Each entry takes 4 bytes, so the table is 1024 bytes and valid indices run
        /// from 0 to 255. This constant is separate from the ConfigTable field of the same name,
        /// which BatchBuildEmulator passes to UpdateImage as a vertex x coordinate.
        /// </summary>
        internal const int logCollection = 256;

        /// <summary>
        /// Builds the matrix that the function-based painters use to take a device pixel into the
        /// shading's own space. It is the inverse of the rendering matrix combined with the inverse
        /// of the shading dictionary's Matrix entry. Both inverses are taken on new PdfMatrix
        /// objects, and the combined matrix is returned.
        /// </summary>
        private static MivaFen.Graphics.PdfMatrix RegisterContext(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Graphics.PdfMatrix matrix)
        {
            // Kept as built by the parameterless constructor when the shading has no Matrix entry,
            // or when that entry is not an array.
            MivaFen.Graphics.PdfMatrix shadingMatrix = new MivaFen.Graphics.PdfMatrix();

            MivaFen.Core.Cos.PdfCosArray matrixArray =
               shading.CosShading[MivaFen.Core.PdfNames.Matrix] as MivaFen.Core.Cos.PdfCosArray;
            if (matrixArray != null)
            {
                shadingMatrix = new MivaFen.Graphics.PdfMatrix(matrixArray.GetElementAsNumber(0),
                                                                matrixArray.GetElementAsNumber(1),
                                                                matrixArray.GetElementAsNumber(2),
                                                                matrixArray.GetElementAsNumber(3),
                                                                matrixArray.GetElementAsNumber(4),
                                                                matrixArray.GetElementAsNumber(5));
            }

            // Invert is called on a new PdfMatrix built from matrix, not on the argument itself.
            MivaFen.Graphics.PdfMatrix contextMatrix = new MivaFen.Graphics.PdfMatrix(matrix);
            contextMatrix.Invert();

            MivaFen.Graphics.PdfMatrix inverseShadingMatrix = new MivaFen.Graphics.PdfMatrix(shadingMatrix);
            inverseShadingMatrix.Invert();

            // Folds the inverted shading matrix into the inverted rendering matrix, so one
            // TransformPoint call per pixel takes device coordinates all the way into shading
            // space.
            contextMatrix.Multiply(inverseShadingMatrix, true);

            return contextMatrix;
        }

        /// <summary>
        /// Intersects one triangle edge with the horizontal line y = scanLine and writes the
        /// crossing point into x. It returns false when the edge is horizontal, which also keeps
        /// the division below from dividing by zero. It also returns false when the scan line lies
        /// outside the edge's vertical span. Only the end point with the smaller y counts as
        /// inside. For example, an edge from (0,0) to (10,20) on scan line 5 gives
        /// x = 0 + 10 * 5 / 20 = 2.5.
        /// </summary>
        private static bool UpdateImage(int scanLine, double x0, double y0, double x1, double y1, ref double x)
        {
            if (y0 == y1)
            {
                return false;
            }

            // The interval test is half-open in y whichever way the edge runs. Where two edges
            // meet at a vertex whose y lies between the other two, one edge ends there and the
            // other starts there. A scan line through that vertex is therefore counted by exactly
            // one of them, and BatchBuildEmulator still sees two crossings.
            if (y0 < y1)
            {
                if (scanLine < y0 || scanLine >= y1)
                {
                    return false;
                }
            }
            else
            {
                if (scanLine < y1 || scanLine >= y0)
                {
                    return false;
                }
            }

            // Interpolates from (x0, y0) by the fraction (scanLine - y0) / (y1 - y0), so the end
            // points need no swapping when the edge runs upward.
            x = x0 + (x1 - x0) * (scanLine - y0) / (y1 - y0);
            return true;
        }

        /// <summary>
        /// Reads count lattice vertices through loader into a ConfigTable array and returns it, or
        /// returns null as soon as a read fails. The array starts at no more than 64 entries and
        /// doubles after each successful read until it reaches count, so memory grows only as reads
        /// succeed. For count 300 the sizes are 64, 128, 256 and then 300, with reads of 64, 64,
        /// 128 and 44 entries.
        /// </summary>
        private static ConfigTable[] ReadLatticeRows(ViewLoader loader, int count, MivaFen.Graphics.PdfMatrix shadingMatrix, int blendMode)
        {
            ConfigTable[] vertices = new ConfigTable[Math.Min(count, 64)];
            int read = 0;
            while (true)
            {
                // Only slots from read onward get new objects. Array.Resize keeps the ones already
                // filled and leaves the new tail null, and this loop replaces those nulls.
                for (int i = read; i < vertices.Length; i++)
                {
                    vertices[i] = new ConfigTable();
                }
                // ShowPackage is asked for vertices.Length - read entries starting at index read.
                // A false result drops everything read so far and makes the caller paint nothing.
                if (loader.ShowPackage(vertices, read, vertices.Length - read, shadingMatrix, blendMode) == false) return null;
                read = vertices.Length;
                if (read == count) return vertices;
                // 2L keeps the doubling in long arithmetic, so it cannot overflow int before
                // Math.Min caps it at count, which fits an int.
                Array.Resize(ref vertices, (int)Math.Min(count, 2L * read));
            }
        }

        /// <summary>
        /// Function-based shading on an int strip surface. Every pixel is mapped into shading
        /// space, tested against the Domain rectangle and coloured by the shading function. The
        /// Domain entry holds four numbers, xmin xmax ymin ymax, [0 1 0 1] when missing; a shorter
        /// array paints nothing. Pixels outside the rectangle keep whatever the buffer already held.
        /// </summary>
        internal static void BatchBuildIcon(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int blendMode)
        {
            // contextMatrix takes a pixel's column and row into shading space through both the
            // rendering matrix and the shading's Matrix entry.
            MivaFen.Graphics.PdfMatrix contextMatrix = RegisterContext(shading, matrix);

            if (contextMatrix == null) return;

            MivaFen.Core.Cos.PdfCosArray domain =
               shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray ?? new MivaFen.Core.Cos.PdfCosArray(0, 1, 0, 1);

            if (domain.Length < 4) return;

            double xmin = domain.GetElementAsNumber(0);
            double xmax = domain.GetElementAsNumber(1);
            double ymin = domain.GetElementAsNumber(2);
            double ymax = domain.GetElementAsNumber(3);

            int width = (surface as MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface).Width;
            int height = (surface as MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface).Height;

            double[] domainPoint = new double[2];
            double[] domainValue;

            // The alpha byte is set once. Inside the loop only ConvertToRgb writes to this buffer,
            // and the packing below reads its first three bytes as red, green and blue.
            byte[] colorBytes = new byte[4];
            colorBytes[3] = (byte)alpha;

            int[][] bitmap = surface.Bitmap;

            for (int row = 0; row < height; row++) //in y direction
            {
                for (int column = 0; column < width; column++) //in x direction
                {
                    double x = column;
                    double y = row;
                    // TransformPoint rewrites x and y in place through the ref parameters, turning
                    // the pixel position into a point in shading space.
                    contextMatrix.TransformPoint(ref x, ref y);

                    // The Domain test is inclusive on all four sides, so a pixel that maps exactly
                    // onto xmax or ymax still gets a colour.
                    if (x < xmin || x > xmax || y < ymin || y > ymax)
                    {
                        continue;
                    }

                    domainPoint[0] = x;
                    domainPoint[1] = y;

                    // The shading function is called once per painted pixel with the two-number
                    // point. Nothing is cached between pixels, unlike the colour table used by the
                    // gradient painters.
                    domainValue = shading.CalculateColor(domainPoint);

                    shading.ColorSpace.ConvertToRgb(domainValue, 0, colorBytes, 0, blendMode);

                    // Packs alpha and the three colour bytes into one int from the top byte down.
                    // For alpha 255 and colour bytes 16, 32, 48 the bit pattern is FF102030 in
                    // hex. Shifting 255 left by 24 gives a negative int that still holds that
                    // pattern.
                    bitmap[row][column] = (alpha << 24) + (colorBytes[0] << 16) + (colorBytes[1] << 8) + colorBytes[2];
                }
            }
        }

        /// <summary>
        /// Function-based shading on a byte strip surface. The mapping, Domain test and skipping
        /// match the int overload, but each row holds 4 bytes per pixel and the colour goes in as
        /// R, G, B, A bytes.
        /// </summary>
        internal static void BatchBuildIcon(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int blendMode)
        {
            MivaFen.Graphics.PdfMatrix contextMatrix = RegisterContext(shading, matrix);

            if (contextMatrix == null) return;

            MivaFen.Core.Cos.PdfCosArray domain =
              shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray ?? new MivaFen.Core.Cos.PdfCosArray(0, 1, 0, 1);

            if (domain.Length < 4) return;

            double xmin = domain.GetElementAsNumber(0);
            double xmax = domain.GetElementAsNumber(1);
            double ymin = domain.GetElementAsNumber(2);
            double ymax = domain.GetElementAsNumber(3);

            int width = (surface as MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface).Width;
            int height = (surface as MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface).Height;

            double[] domainPoint = new double[2];
            double[] domainValue;

            // Byte 3 holds alpha for the whole call, so every copied pixel gets the same alpha.
            // The conversion refills the colour bytes in front of it for each pixel.
            byte[] colorBytes = new byte[4];
            colorBytes[3] = (byte)alpha;

            byte[][] bitmap = surface.Bitmap;

            for (int row = 0; row < height; row++) //in y direction
            {
                for (int column = 0; column < width; column++) //in x direction
                {
                    double x = column;
                    double y = row;
                    contextMatrix.TransformPoint(ref x, ref y);

                    if (x < xmin || x > xmax || y < ymin || y > ymax)
                    {
                        continue;
                    }

                    domainPoint[0] = x;
                    domainPoint[1] = y;

                    domainValue = shading.CalculateColor(domainPoint);

                    shading.ColorSpace.ConvertToRgb(domainValue, 0, colorBytes, 0, blendMode);

                    // Copies the four bytes to the row at byte offset column * 4, so column 10
                    // starts at byte 40.
                    Buffer.BlockCopy(colorBytes, 0, bitmap[row], column * 4, 4);
                }
            }
        }

        /// <summary>
        /// Linear gradient on an int strip surface. Coords holds the axis start (x0, y0) and end
        /// (x1, y1), and each pixel is projected onto that axis. The fraction along the axis picks
        /// one of logCollection precomputed colours. Pixels before the start or past the end get
        /// the end colour only when the matching Extend flag is set; otherwise they are left
        /// untouched.
        /// </summary>
        internal static void HideDockingPane(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int blendMode)
        {
            MivaFen.Core.Cos.PdfCosArray coords =
               shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;

            // A missing Coords array, or one with fewer than four numbers, paints nothing.
            if (coords == null || coords.Length < 4) return;

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            // tmin and tmax bound the values given to the shading function. They stay [0 1] when
            // Domain is missing, is not an array, or has fewer than two numbers.
            double tmin = 0;
            double tmax = 1;
            MivaFen.Core.Cos.PdfCosArray domain =
               shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    tmin = domain.GetElementAsNumber(0);
                    tmax = domain.GetElementAsNumber(1);
                }
            }

            int width = (surface as MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface).Width;
            int height = (surface as MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface).Height;

            // d2 is the squared length of the axis and the denominator of the projection below.
            // For an axis from (0,0) to (100,0), d2 is 10000.
            double dx = x1 - x0;
            double dy = y1 - y0;
            double d2 = dx * dx + dy * dy;

            MivaFen.Graphics.PdfMatrix contextMatrix = new MivaFen.Graphics.PdfMatrix(matrix);
            contextMatrix.Invert();

            int[][] bitmap = surface.Bitmap;

            // With these offsets each table entry is laid out B, G, R, A. Copied byte for byte
            // into an int, that puts alpha in the top byte on a little-endian machine, the same
            // packing BatchBuildIcon writes as a whole int.
            int offset0 = 3;
            int offset1 = 2;
            int offset2 = 1;
            int offset3 = 0;

            double[] d = new double[1];
            double[] v;

            // sampledColors holds logCollection entries of 4 bytes each. c receives the three
            // colour bytes from the conversion for one entry at a time.
            byte[] sampledColors = new byte[DeploymentEventArgs.logCollection * 4];
            byte[] c = new byte[3];

            for (int i = 0; i < DeploymentEventArgs.logCollection; i++)
            {
                // Entry i is sampled at tmin + (tmax - tmin) * i / 256. With Domain [0 1], entry
                // 128 is the colour at 0.5 and the last entry, 255, is taken at 255/256.
                d[0] = (tmax - tmin) * i / DeploymentEventArgs.logCollection + tmin;
                v = shading.CalculateColor(d);

                shading.ColorSpace.ConvertToRgb(v, 0, c, 0, blendMode);

                sampledColors[i * 4 + offset0] = (byte)alpha;
                sampledColors[i * 4 + offset1] = c[0];
                sampledColors[i * 4 + offset2] = c[1];
                sampledColors[i * 4 + offset3] = c[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double px = x;
                    double py = y;
                    contextMatrix.TransformPoint(ref px, ref py);

                    // The projection of the pixel onto the axis, divided by d2, gives its fraction
                    // along the axis: 0 at (x0, y0) and 1 at (x1, y1). Times 255 and truncated, it
                    // becomes the table index. With the axis (0,0) to (100,0), a pixel mapped to
                    // (50, 20) gives 50 * 100 / 10000 = 0.5, and 0.5 * 255 = 127.5 truncates to
                    // 127.
                    int colorIndex = (int)(((px - x0) * dx + (py - y0) * dy) / d2 * (DeploymentEventArgs.logCollection - 1));

                    // Before the start, Extend[0] decides between skipping the pixel and clamping
                    // to entry 0. Past the table, the same choice uses Extend[1] and the last
                    // entry.
                    if (colorIndex < 0)
                    {
                        if (shading.Extend[0] == false) continue;
                        colorIndex = 0;
                    }
                    else
                    {
                        if (colorIndex >= DeploymentEventArgs.logCollection)
                        {
                            if (shading.Extend[1] == false) continue;
                            colorIndex = DeploymentEventArgs.logCollection - 1;
                        }
                    }

                    // BlockCopy counts in bytes for both arrays, so byte offset x * 4 in the int
                    // row lands on column x.
                    Buffer.BlockCopy(sampledColors, colorIndex * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Linear gradient on a byte strip surface. The axis projection, table and Extend handling
        /// follow the int overload. Here the table is laid out R, G, B, A, so each entry can be
        /// copied straight to bytes x * 4 through x * 4 + 3 of the row.
        /// </summary>
        internal static void HideDockingPane(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int blendMode)
        {
            MivaFen.Core.Cos.PdfCosArray coords =
               shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;

            if (coords == null || coords.Length < 4) return;

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            double tmin = 0;
            double tmax = 1;
            MivaFen.Core.Cos.PdfCosArray domain =
               shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    tmin = domain.GetElementAsNumber(0);
                    tmax = domain.GetElementAsNumber(1);
                }
            }

            int width = (surface as MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface).Width;
            int height = (surface as MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface).Height;

            double dx = x1 - x0;
            double dy = y1 - y0;
            double d2 = dx * dx + dy * dy;

            MivaFen.Graphics.PdfMatrix contextMatrix = new MivaFen.Graphics.PdfMatrix(matrix);
            contextMatrix.Invert();

            int offset0 = 0;
            int offset1 = 1;
            int offset2 = 2;
            int offset3 = 3;

            byte[][] bitmap = surface.Bitmap;

            double[] d = new double[1];
            double[] v;

            byte[] sampledColors = new byte[DeploymentEventArgs.logCollection * 4];
            byte[] c = new byte[3];

            for (int i = 0; i < DeploymentEventArgs.logCollection; i++)
            {
                // Same sampling as the int overload: entry i takes the function value at tmin +
                // (tmax - tmin) * i / logCollection.
                d[0] = (tmax - tmin) * i / DeploymentEventArgs.logCollection + tmin;
                v = shading.CalculateColor(d);

                shading.ColorSpace.ConvertToRgb(v, 0, c, 0, blendMode);

                // Alpha goes to byte 3 of each entry, and the three colour bytes go to bytes 0, 1
                // and 2.
                sampledColors[i * 4 + offset3] = (byte)alpha;
                sampledColors[i * 4 + offset0] = c[0];
                sampledColors[i * 4 + offset1] = c[1];
                sampledColors[i * 4 + offset2] = c[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double px = x;
                    double py = y;
                    contextMatrix.TransformPoint(ref px, ref py);

                    // Fraction along the axis times 255, truncated. A negative fraction means the
                    // pixel lies before (x0, y0) in the direction of the axis.
                    int colorIndex = (int)(((px - x0) * dx + (py - y0) * dy) / d2 * (DeploymentEventArgs.logCollection - 1));

                    // Extend[0] decides whether pixels before the start are skipped or take entry
                    // 0, and Extend[1] does the same past the end with the last entry.
                    if (colorIndex < 0)
                    {
                        if (shading.Extend[0] == false) continue;
                        colorIndex = 0;
                    }
                    else
                    {
                        if (colorIndex >= DeploymentEventArgs.logCollection)
                        {
                            if (shading.Extend[1] == false) continue;
                            colorIndex = DeploymentEventArgs.logCollection - 1;
                        }
                    }

                    // Copies one 4-byte table entry to the pixel at byte x * 4 of row y.
                    Buffer.BlockCopy(sampledColors, colorIndex * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Radial gradient on an int strip surface. Coords gives a start circle (x0, y0, r0) and an
        /// end circle (x1, y1, r1). For each pixel the code solves for the t at which the circle
        /// with interpolated centre and radius passes through the pixel, then picks the table entry
        /// for t. Pixels with no usable t are left as they were.
        /// </summary>
        internal static void ReduceDisk(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int blendMode)
        {
            MivaFen.Core.Cos.PdfCosArray coords =
               shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;

            // A missing Coords array, or one with fewer than six numbers, paints nothing.
            if (coords == null || coords.Length < 6) return;

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);

            double tmin = 0;
            double tmax = 1;
            MivaFen.Core.Cos.PdfCosArray domain =
                shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    tmin = domain.GetElementAsNumber(0);
                    tmax = domain.GetElementAsNumber(1);
                }
            }

            // a is the t-squared coefficient of |p - c(t)|^2 = r(t)^2, where c(t) = c0 + t(c1 -
            // c0) and r(t) = r0 + t(r1 - r0). It depends only on the two circles, so it is
            // computed once. For concentric circles with r0 = 0 and r1 = 10, a = 0 - 100 = -100.
            double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = (surface as MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface).Width;
            int height = (surface as MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface).Height;

            MivaFen.Graphics.PdfMatrix contextMatrix = new MivaFen.Graphics.PdfMatrix(matrix);
            contextMatrix.Invert();

            // Set when r0 > r1 and the end circle lies wholly inside the start circle, that is,
            // when the centre distance is less than r0 - r1. For circles (0,0,10) and (2,0,3),
            // distance 2 is below 7, so the flag is set.
            bool isOuterCircleInsideInnerCircle = false;
            if (r0 > r1)
            {
                if (Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    isOuterCircleInsideInnerCircle = true;
                }
            }

            // Table entries are laid out B, G, R, A, the same byte order the int overload of
            // HideDockingPane uses.
            int offset0 = 2;
            int offset1 = 1;
            int offset2 = 0;
            int offset3 = 3;

            int[][] bitmap = surface.Bitmap;

            double[] d = new double[1];
            double[] v;

            byte[] sampledColors = new byte[DeploymentEventArgs.logCollection * 4];
            byte[] c = new byte[3];

            for (int i = 0; i < DeploymentEventArgs.logCollection; i++)
            {
                // Entry i samples the shading function at tmin + (tmax - tmin) * i /
                // logCollection, as in the linear painters.
                d[0] = (tmax - tmin) * i / DeploymentEventArgs.logCollection + tmin;
                v = shading.CalculateColor(d);

                shading.ColorSpace.ConvertToRgb(v, 0, c, 0, blendMode);

                sampledColors[i * 4 + offset3] = (byte)alpha;
                sampledColors[i * 4 + offset0] = c[0];
                sampledColors[i * 4 + offset1] = c[1];
                sampledColors[i * 4 + offset2] = c[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double px = x;
                    double py = y;
                    contextMatrix.TransformPoint(ref px, ref py);

                    // b and c2 are the t coefficient and the constant of the same equation for
                    // this pixel p: b = -2((p - c0)·(c1 - c0) + r0(r1 - r0)) and c2 = |p - c0|^2 -
                    // r0^2.
                    double b = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));

                    double c2 = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;

                    double t;

                    // With a at zero the equation loses its squared term and is solved as b t + c2
                    // = 0.
                    if (a == 0)
                    {
                        t = -c2 / b;
                    }
                    else
                    {
                        // A negative discriminant means no interpolated circle passes through the
                        // pixel, so the pixel is left untouched.
                        double det = b * b - 4 * a * c2;
                        if (det < 0) continue; //we are outside of the circle

                        double sqrt = Math.Sqrt(det);
                        double t0;
                        double t1;
                        // Dividing by a negative 2a reverses the order of the roots. The swap
                        // keeps t0 as the smaller root and t1 as the larger one in both branches.
                        if (a > 0)
                        {
                            t0 = (-b - sqrt) / (2 * a);
                            t1 = (-b + sqrt) / (2 * a);
                        }
                        else
                        {
                            t1 = (-b - sqrt) / (2 * a);
                            t0 = (-b + sqrt) / (2 * a);
                        }

                        // When the end circle lies inside the start circle, the smaller root t0 is
                        // used if it is not negative or Extend[0] is set, and t1 otherwise. In
                        // every other layout the larger root t1 is preferred when it is at most 1
                        // or Extend[1] is set; otherwise the code falls back to t0.
                        if (isOuterCircleInsideInnerCircle == true)
                        {
                            if (t0 >= 0 || shading.Extend[0] == true)
                            {
                                t = t0;
                            }
                            else
                            {
                                t = t1;
                            }
                        }
                        else
                        {
                            // Take concentric circles (0,0,0) and (0,0,10) and a pixel at (5,0): a
                            // = -100, b = 0, c2 = 25, the discriminant is 10000 and its square
                            // root is 100. That gives t1 = 0.5 and t0 = -0.5, and t1 is chosen
                            // because it is at most 1.
                            if (t1 <= 1 || shading.Extend[1] == true)
                            {
                                t = t1;
                            }
                            else
                            {
                                t = t0;
                            }
                        }

                        // A root whose interpolated radius r0 + t(r1 - r0) is negative is
                        // rejected. In the example above the radius at t = 0.5 is 5, so the pixel
                        // is kept.
                        if (r0 + t * (r1 - r0) < 0) continue; //we are at the other side of the cone
                    }

                    // t times 255, truncated, so t = 0.5 gives index 127. Negative t falls back to
                    // entry 0 only with Extend[0], and an index past the table falls back to entry
                    // 255 only with Extend[1].
                    int colorIndex = (int)(t * (DeploymentEventArgs.logCollection - 1));
                    if (colorIndex < 0)
                    {
                        if (shading.Extend[0] == false) continue;
                        colorIndex = 0;
                    }
                    if (colorIndex >= DeploymentEventArgs.logCollection)
                    {
                        if (shading.Extend[1] == false) continue;
                        colorIndex = DeploymentEventArgs.logCollection - 1;
                    }

                    // Copies one table entry into the int at column x of row y. BlockCopy offsets
                    // are in bytes.
                    Buffer.BlockCopy(sampledColors, colorIndex * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Radial gradient on a byte strip surface. The circle equation, root choice and Extend
        /// rules follow the int overload; only the R, G, B, A table layout and the byte rows
        /// differ.
        /// </summary>
        internal static void ReduceDisk(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int blendMode)
        {
            MivaFen.Core.Cos.PdfCosArray coords =
               shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;

            if (coords == null || coords.Length < 6) return;

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);

            double tmin = 0;
            double tmax = 1;
            MivaFen.Core.Cos.PdfCosArray domain =
                shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    tmin = domain.GetElementAsNumber(0);
                    tmax = domain.GetElementAsNumber(1);
                }
            }

            // Same t-squared coefficient as the int overload, fixed for the whole call because it
            // depends only on Coords.
            double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = (surface as MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface).Width;
            int height = (surface as MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface).Height;

            MivaFen.Graphics.PdfMatrix contextMatrix = new MivaFen.Graphics.PdfMatrix(matrix);
            contextMatrix.Invert();

            // Set only when r0 > r1 and the centre distance is below r0 - r1. It switches the root
            // preference below from the larger root to the smaller one.
            bool isOuterCircleInsideInnerCircle = false;
            if (r0 > r1)
            {
                if (Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    isOuterCircleInsideInnerCircle = true;
                }
            }

            int offset0 = 0;
            int offset1 = 1;
            int offset2 = 2;
            int offset3 = 3;

            byte[][] bitmap = surface.Bitmap;

            double[] d = new double[1];
            double[] v;

            byte[] sampledColors = new byte[DeploymentEventArgs.logCollection * 4];
            byte[] c = new byte[3];

            for (int i = 0; i < DeploymentEventArgs.logCollection; i++)
            {
                d[0] = (tmax - tmin) * i / DeploymentEventArgs.logCollection + tmin;
                v = shading.CalculateColor(d);

                shading.ColorSpace.ConvertToRgb(v, 0, c, 0, blendMode);

                // Alpha sits in byte 3 of every entry, and red, green and blue sit in bytes 0 to
                // 2.
                sampledColors[i * 4 + offset3] = (byte)alpha;
                sampledColors[i * 4 + offset0] = c[0];
                sampledColors[i * 4 + offset1] = c[1];
                sampledColors[i * 4 + offset2] = c[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double px = x;
                    double py = y;
                    contextMatrix.TransformPoint(ref px, ref py);

                    double b = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));

                    double c2 = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;

                    double t;

                    if (a == 0)
                    {
                        t = -c2 / b;
                    }
                    else
                    {
                        // A negative discriminant leaves the pixel as it was, since no circle of
                        // the family passes through it.
                        double det = b * b - 4 * a * c2;
                        if (det < 0) continue; //we are outside of the circle

                        double sqrt = Math.Sqrt(det);
                        double t0;
                        double t1;
                        // The branches keep t0 as the smaller root and t1 as the larger one
                        // whichever sign a has.
                        if (a > 0)
                        {
                            t0 = (-b - sqrt) / (2 * a);
                            t1 = (-b + sqrt) / (2 * a);
                        }
                        else
                        {
                            t1 = (-b - sqrt) / (2 * a);
                            t0 = (-b + sqrt) / (2 * a);
                        }

                        // Smaller root first when the end circle is nested inside the start
                        // circle, larger root first otherwise, each subject to the matching Extend
                        // flag.
                        if (isOuterCircleInsideInnerCircle == true)
                        {
                            if (t0 >= 0 || shading.Extend[0] == true)
                            {
                                t = t0;
                            }
                            else
                            {
                                t = t1;
                            }
                        }
                        else
                        {
                            if (t1 <= 1 || shading.Extend[1] == true)
                            {
                                t = t1;
                            }
                            else
                            {
                                t = t0;
                            }
                        }

                        // Roots that give a negative interpolated radius are dropped.
                        if (r0 + t * (r1 - r0) < 0) continue; //we are at the other side of the cone
                    }

                    // Index is t * 255 truncated. The same Extend clamping as the other gradient
                    // painters applies at both ends.
                    int colorIndex = (int)(t * (DeploymentEventArgs.logCollection - 1));
                    if (colorIndex < 0)
                    {
                        if (shading.Extend[0] == false) continue;
                        colorIndex = 0;
                    }
                    if (colorIndex >= DeploymentEventArgs.logCollection)
                    {
                        if (shading.Extend[1] == false) continue;
                        colorIndex = DeploymentEventArgs.logCollection - 1;
                    }

                    // Four table bytes go to bytes x * 4 through x * 4 + 3 of row y.
                    Buffer.BlockCopy(sampledColors, colorIndex * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Free-form triangle mesh on an int strip surface. Each pass hands ListCommand a new
        /// ConfigTable and uses the int it returns to decide how that vertex joins the triangle
        /// kept in configurations, then paints that triangle. BatchBuildEmulator uses vertex
        /// positions as device pixels, so shadingMatrix only reaches the ViewLoader calls.
        /// </summary>
        internal static void RegisterStub(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix shadingMatrix, int alpha, int blendMode)
        {
            ViewLoader commandResult = new ViewLoader();
            // A false result from SelectIcon ends the call before the loop, so nothing is painted.
            if (!commandResult.SelectIcon(shading)) return;

            // configurations holds the three vertices of the triangle to paint. It starts with
            // three fresh objects.
            ConfigTable[] configurations = { new ConfigTable(), new ConfigTable(), new ConfigTable() };

            // The loop runs until OpenFunction becomes true. This method never sets it, so only
            // the ViewLoader calls can end the loop.
            while (commandResult.OpenFunction == false)
            {
                ConfigTable configuration = new ConfigTable();

                int configurationResult = commandResult.ListCommand(configuration, shadingMatrix, blendMode);

                // Result 0 starts a new triangle. The new vertex goes to slot 0, and ListCommand
                // is then called for slots 1 and 2 with the objects already there, ignoring its
                // result.
                if (configurationResult == 0)
                {
                    configurations[0] = configuration;
                    for (int i = 1; i < 3; i++)
                    {
                        commandResult.ListCommand(configurations[i], shadingMatrix, blendMode);
                    }
                }
                else
                {
                    // Any other result keeps one earlier vertex. Result 1 keeps the last two,
                    // moving slot 1 to slot 0, while any other value keeps slot 0. Either way slot
                    // 2 moves to slot 1 and the new vertex takes slot 2. After vertices A, B, C,
                    // result 1 with D paints B, C, D, and result 2 paints A, C, D.
                    if (configurationResult == 1)
                    {
                        configurations[0] = configurations[1];
                    }
                    configurations[1] = configurations[2];
                    configurations[2] = configuration;
                }

                // The triangle is painted on every pass, so each vertex after a starting triple
                // adds one triangle.
                BatchBuildEmulator(surface, alpha, configurations);
            }
        }

        /// <summary>
        /// Free-form triangle mesh on a byte strip surface. Vertex reading and the 0, 1, other rule
        /// for building each triangle match the int overload; only the painter overload differs.
        /// </summary>
        internal static void RegisterStub(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix shadingMatrix, int alpha, int blendMode)
        {
            ViewLoader commandResult = new ViewLoader();
            if (!commandResult.SelectIcon(shading)) return;

            ConfigTable[] configurations = { new ConfigTable(), new ConfigTable(), new ConfigTable() };

            while (commandResult.OpenFunction == false)
            {
                ConfigTable configuration = new ConfigTable();

                // The returned int selects between starting a new triangle and reusing earlier
                // vertices, exactly as in the int overload.
                int configurationResult = commandResult.ListCommand(configuration, shadingMatrix, blendMode);

                if (configurationResult == 0)
                {
                    configurations[0] = configuration;
                    for (int i = 1; i < 3; i++)
                    {
                        commandResult.ListCommand(configurations[i], shadingMatrix, blendMode);
                    }
                }
                else
                {
                    if (configurationResult == 1)
                    {
                        configurations[0] = configurations[1];
                    }
                    configurations[1] = configurations[2];
                    configurations[2] = configuration;
                }

                // Paints the current triangle into the byte rows after every vertex.
                BatchBuildEmulator(surface, alpha, configurations);
            }
        }

        /// <summary>
        /// Lattice mesh on an int strip surface. Vertices come in rows of VerticesPerRow. The
        /// buffer holds two rows, and their roles swap on every pass through flag. Each pass
        /// splits every cell between the two rows into two triangles and then refills the half
        /// named currentRow. The loop only ends when a row can no longer be read.
        /// </summary>
        internal static void AddIcon(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix shadingMatrix, int alpha, int blendMode)
        {
            // A missing VerticesPerRow gives 0, which the next check rejects.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.VerticesPerRow, 0);
            // At least two vertices per row are needed to form a cell. The upper limit keeps
            // verticesPerRow * 2 from overflowing int.
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2) return;

            ViewLoader commandResult = new ViewLoader();
            if (!commandResult.SelectIcon(shading)) return;

            // Reads the first two rows, 2 * verticesPerRow vertices, into one array. The first row
            // fills indices 0 to n - 1 and the second fills n to 2n - 1.
            ConfigTable[] configurations = ReadLatticeRows(commandResult, verticesPerRow * 2, shadingMatrix, blendMode);
            if (configurations == null) return;

            int flag = 0;
            int currentRow, lastRow;

            while (true) //per row
            {
                // With flag 0, currentRow starts at 0 and lastRow at verticesPerRow; with flag 1
                // they swap. For verticesPerRow 3, indices 0 to 2 and 3 to 5 hold the two rows.
                currentRow = flag * verticesPerRow;
                lastRow = (1 - flag) * verticesPerRow;

                ConfigTable[] triangle = new ConfigTable[3];

                // For column i, the cell between columns i - 1 and i is split along the diagonal
                // from currentRow + i to lastRow + i - 1. The first triangle takes currentRow + i
                // - 1 as its third corner and the second takes lastRow + i. With 3 vertices per
                // row that is 2 cells and 4 triangles per pass.
                for (int i = 1; i < verticesPerRow; i++)
                {
                    triangle[0] = configurations[currentRow + i];
                    triangle[1] = configurations[lastRow + i - 1];
                    triangle[2] = configurations[currentRow + i - 1];
                    BatchBuildEmulator(surface, alpha, triangle);

                    triangle[2] = configurations[lastRow + i];
                    BatchBuildEmulator(surface, alpha, triangle);
                }

                // The next row overwrites the half at currentRow, which always holds the older of
                // the two rows. After the flip the new row sits at lastRow, and the strip just
                // painted is no longer held.
                if (commandResult.ShowPackage(configurations, currentRow, verticesPerRow, shadingMatrix, blendMode) == false) return;

                flag = 1 - flag;
            }
        }

        /// <summary>
        /// Lattice mesh on a byte strip surface. Row reading, the two-row buffer and the split of
        /// each cell into two triangles follow the int overload, and triangles go to the byte-row
        /// BatchBuildEmulator.
        /// </summary>
        internal static void AddIcon(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix shadingMatrix, int alpha, int blendMode)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2) return;

            ViewLoader commandResult = new ViewLoader();
            if (!commandResult.SelectIcon(shading)) return;

            ConfigTable[] configurations = ReadLatticeRows(commandResult, verticesPerRow * 2, shadingMatrix, blendMode);
            if (configurations == null) return;

            int flag = 0;
            int currentRow, lastRow;

            while (true) //per row
            {
                currentRow = flag * verticesPerRow;
                lastRow = (1 - flag) * verticesPerRow;

                // triangle is reused for both triangles of each cell, and only slot 2 changes
                // between the two paints.
                ConfigTable[] triangle = new ConfigTable[3];

                for (int i = 1; i < verticesPerRow; i++)
                {
                    triangle[0] = configurations[currentRow + i];
                    triangle[1] = configurations[lastRow + i - 1];
                    triangle[2] = configurations[currentRow + i - 1];
                    BatchBuildEmulator(surface, alpha, triangle);

                    triangle[2] = configurations[lastRow + i];
                    BatchBuildEmulator(surface, alpha, triangle);
                }

                // A false read ends the mesh. Strips between rows read so far have already been
                // painted.
                if (commandResult.ShowPackage(configurations, currentRow, verticesPerRow, shadingMatrix, blendMode) == false) return;

                flag = 1 - flag;
            }
        }

        /// <summary>
        /// Scan-converts one triangle into an int strip surface with linear colour interpolation.
        /// On each vertex, childUrl is the y position and logCollection the x position, in device
        /// pixels. keywordsEnabled, addressList and nameInstance are three colour values,
        /// interpolated along the edges and then across each scan line, and written as red, green
        /// and blue. Alpha is the same for the whole triangle.
        /// </summary>
        private static void BatchBuildEmulator(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, int alpha, ConfigTable[] vertices)
        {
            // The y extent of the three vertices bounds the scan lines to visit.
            double verticalBoundMin = vertices[0].childUrl;

            double verticalBoundMax = vertices[0].childUrl;

            for (int i = 1; i < 3; i++)
            {
                if (verticalBoundMin > vertices[i].childUrl)
                {
                    verticalBoundMin = vertices[i].childUrl;
                }

                if (verticalBoundMax < vertices[i].childUrl)
                {
                    verticalBoundMax = vertices[i].childUrl;
                }
            }

            // A triangle whose three vertices share one y covers no scan line and is skipped.
            if (verticalBoundMin == verticalBoundMax) return;

            int minScanLine = (int)Math.Floor(verticalBoundMin);

            int maxScanLine = (int)Math.Ceiling(verticalBoundMax);

            // Lines above the surface are skipped by starting at 0, and lines below are cut off at
            // height - 1 further down. If the whole triangle lies outside, the loop does not run.
            if (minScanLine < 0) minScanLine = 0;

            int width = (surface as MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface).Width;
            int height = (surface as MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface).Height;

            byte[] color = new byte[4];

            // Slots are filled in edge order. verticalValue takes the x of each crossing, and the
            // other three arrays take the colour values there.
            double[] verticalValue = new double[3];
            double[] horizontalBoundMin = new double[3];
            double[] horizontalBoundMax = new double[3];
            double[] horizontalValueMin = new double[3];

            int offsetR = 2;
            int offsetG = 1;
            int offsetB = 0;
            int offsetAlpha = 3;

            int[][] bitmap = surface.Bitmap;

            // Alpha is written once, and the loop only overwrites the three colour bytes.
            color[offsetAlpha] = (byte)alpha;

            if (maxScanLine >= height)
            {
                maxScanLine = height - 1;
            }

            for (int scanLine = minScanLine; scanLine <= maxScanLine; scanLine++)
            {
                int activeRow = 0;

                // Walks edges 0-1, 1-2 and 2-0. Every edge that spans this scan line adds its x
                // crossing and its three colour values at the next free slot.
                for (int i = 0; i < 3; i++)
                {
                    ConfigTable activeEntryBefore = vertices[i];
                    ConfigTable activeEntryAfter = vertices[(i + 1) % 3];

                    if (UpdateImage(scanLine, activeEntryBefore.logCollection, activeEntryBefore.childUrl, activeEntryAfter.logCollection, activeEntryAfter.childUrl, ref verticalValue[activeRow]))
                    {
                        // The colour values use the same fraction of the edge that UpdateImage
                        // uses for x, (scanLine - y_before) / (y_after - y_before). UpdateImage
                        // has already returned true, so the edge is not horizontal and the divisor
                        // is not zero.
                        horizontalBoundMin[activeRow] = activeEntryBefore.keywordsEnabled + (activeEntryAfter.keywordsEnabled - activeEntryBefore.keywordsEnabled) * (scanLine - activeEntryBefore.childUrl) / (activeEntryAfter.childUrl - activeEntryBefore.childUrl);
                        horizontalBoundMax[activeRow] = activeEntryBefore.addressList + (activeEntryAfter.addressList - activeEntryBefore.addressList) * (scanLine - activeEntryBefore.childUrl) / (activeEntryAfter.childUrl - activeEntryBefore.childUrl);
                        horizontalValueMin[activeRow] = activeEntryBefore.nameInstance + (activeEntryAfter.nameInstance - activeEntryBefore.nameInstance) * (scanLine - activeEntryBefore.childUrl) / (activeEntryAfter.childUrl - activeEntryBefore.childUrl);
                        activeRow++;
                    }
                }

                // Only lines that cross exactly two edges are painted.
                if (activeRow == 2)
                {
                    int xmin, xmax, verticalValueMin, verticalValueMax;
                    // Orders the two crossings left to right. verticalValueMin and
                    // verticalValueMax are the slot indices of the left and right crossing, not x
                    // values. Floor and ceiling widen the span to whole pixels, so crossings at
                    // 3.2 and 7.5 give xmin 3 and xmax 8.
                    if (verticalValue[0] < verticalValue[1])
                    {
                        xmin = (int)Math.Floor(verticalValue[0]);
                        xmax = (int)Math.Ceiling(verticalValue[1]);
                        verticalValueMin = 0;
                        verticalValueMax = 1;
                    }
                    else
                    {
                        xmin = (int)Math.Floor(verticalValue[1]);
                        xmax = (int)Math.Ceiling(verticalValue[0]);
                        verticalValueMin = 1;
                        verticalValueMax = 0;
                    }

                    int x0 = xmin;
                    int x1 = xmax;

                    // Clips the span to columns 0 through width - 1. x1 is exclusive, so capping
                    // it at width keeps the last column.
                    if (x0 < 0)
                    {
                        x0 = 0;
                    }
                    if (x1 > width)
                    {
                        x1 = width;
                    }

                    // Per-pixel colour steps are taken over the unclipped span xmax - xmin, so
                    // clipping the left edge does not change the gradient. When xmax equals xmin
                    // the steps are not finite, but x0 is then not below x1 and the loop writes
                    // nothing.
                    double horizontalBoundMinSlope = (horizontalBoundMin[verticalValueMax] - horizontalBoundMin[verticalValueMin]) / (xmax - xmin);
                    double horizontalBoundMaxSlope = (horizontalBoundMax[verticalValueMax] - horizontalBoundMax[verticalValueMin]) / (xmax - xmin);
                    double horizontalValueMinSlope = (horizontalValueMin[verticalValueMax] - horizontalValueMin[verticalValueMin]) / (xmax - xmin);

                    // Starting values are moved forward by (x0 - xmin) steps when the span was
                    // clipped at 0. With xmin -4 and x0 0, the start is four steps past the left
                    // crossing.
                    double horizontalBoundMinValue = horizontalBoundMin[verticalValueMin] + (x0 - xmin) * horizontalBoundMinSlope;
                    double horizontalBoundMaxValue = horizontalBoundMax[verticalValueMin] + (x0 - xmin) * horizontalBoundMaxSlope;
                    double horizontalValueMinValue = horizontalValueMin[verticalValueMin] + (x0 - xmin) * horizontalValueMinSlope;

                    for (int x = x0; x < x1; x++)
                    {
                        horizontalBoundMinValue += horizontalBoundMinSlope;
                        horizontalBoundMaxValue += horizontalBoundMaxSlope;
                        horizontalValueMinValue += horizontalValueMinSlope;
                        // Scales each value to 0 to 255 with rounding: 0.5 * 255 + 0.5 = 128, and
                        // 1.0 gives 255.5, which becomes 255.
                        color[offsetR] = (byte)(horizontalBoundMinValue * 255 + 0.5);
                        color[offsetG] = (byte)(horizontalBoundMaxValue * 255 + 0.5);
                        color[offsetB] = (byte)(horizontalValueMinValue * 255 + 0.5);

                        // Copies the colour bytes to the int at column x of row scanLine. As B, G,
                        // R, A bytes they form one int with alpha on top on a little-endian
                        // machine.
                        Buffer.BlockCopy(color, 0, bitmap[scanLine], x * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Scan-converts one triangle into a byte strip surface. Edge crossings, colour
        /// interpolation and clipping match the int overload. The colour bytes are in R, G, B, A
        /// order, and each pixel takes bytes x * 4 through x * 4 + 3 of its row.
        /// </summary>
        private static void BatchBuildEmulator(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, int alpha, ConfigTable[] vertices)
        {
            double verticalBoundMin = vertices[0].childUrl;

            double verticalBoundMax = vertices[0].childUrl;

            for (int i = 1; i < 3; i++)
            {
                if (verticalBoundMin > vertices[i].childUrl)
                {
                    verticalBoundMin = vertices[i].childUrl;
                }

                if (verticalBoundMax < vertices[i].childUrl)
                {
                    verticalBoundMax = vertices[i].childUrl;
                }
            }

            // A triangle with no height covers no scan line.
            if (verticalBoundMin == verticalBoundMax) return;

            // Whole scan lines run from the floor of the lowest y to the ceiling of the highest,
            // clipped to 0 here and to height - 1 further down.
            int minScanLine = (int)Math.Floor(verticalBoundMin);
            int maxScanLine = (int)Math.Ceiling(verticalBoundMax);

            if (minScanLine < 0) minScanLine = 0;

            int width = (surface as MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface).Width;
            int height = (surface as MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface).Height;

            byte[] color = new byte[4];

            double[] verticalValue = new double[3];
            double[] horizontalBoundMin = new double[3];
            double[] horizontalBoundMax = new double[3];
            double[] horizontalValueMin = new double[3];

            int offsetR = 0;
            int offsetG = 1;
            int offsetB = 2;
            int offsetAlpha = 3;

            byte[][] bitmap = surface.Bitmap;

            color[offsetAlpha] = (byte)alpha;

            if (maxScanLine >= height)
            {
                maxScanLine = height - 1;
            }

            for (int scanLine = minScanLine; scanLine <= maxScanLine; scanLine++)
            {
                int activeRow = 0;

                // Each edge that spans the scan line adds one crossing: its x and its three colour
                // values at that height.
                for (int i = 0; i < 3; i++)
                {
                    ConfigTable activeEntryBefore = vertices[i];
                    ConfigTable activeEntryAfter = vertices[(i + 1) % 3];

                    if (UpdateImage(scanLine, activeEntryBefore.logCollection, activeEntryBefore.childUrl, activeEntryAfter.logCollection, activeEntryAfter.childUrl, ref verticalValue[activeRow]))
                    {
                        horizontalBoundMin[activeRow] = activeEntryBefore.keywordsEnabled + (activeEntryAfter.keywordsEnabled - activeEntryBefore.keywordsEnabled) * (scanLine - activeEntryBefore.childUrl) / (activeEntryAfter.childUrl - activeEntryBefore.childUrl);
                        horizontalBoundMax[activeRow] = activeEntryBefore.addressList + (activeEntryAfter.addressList - activeEntryBefore.addressList) * (scanLine - activeEntryBefore.childUrl) / (activeEntryAfter.childUrl - activeEntryBefore.childUrl);
                        horizontalValueMin[activeRow] = activeEntryBefore.nameInstance + (activeEntryAfter.nameInstance - activeEntryBefore.nameInstance) * (scanLine - activeEntryBefore.childUrl) / (activeEntryAfter.childUrl - activeEntryBefore.childUrl);
                        activeRow++;
                    }
                }

                if (activeRow == 2)
                {
                    int xmin, xmax, verticalValueMin, verticalValueMax;
                    // The slot with the smaller x becomes the left end of the span, and its x is
                    // floored while the right end's x is ceiled.
                    if (verticalValue[0] < verticalValue[1])
                    {
                        xmin = (int)Math.Floor(verticalValue[0]);
                        xmax = (int)Math.Ceiling(verticalValue[1]);
                        verticalValueMin = 0;
                        verticalValueMax = 1;
                    }
                    else
                    {
                        xmin = (int)Math.Floor(verticalValue[1]);
                        xmax = (int)Math.Ceiling(verticalValue[0]);
                        verticalValueMin = 1;
                        verticalValueMax = 0;
                    }

                    int x0 = xmin;
                    int x1 = xmax;

                    // x0 and x1 are the clipped span, while xmin and xmax stay unclipped for the
                    // slope computation.
                    if (x0 < 0)
                    {
                        x0 = 0;
                    }
                    if (x1 > width)
                    {
                        x1 = width;
                    }

                    // Colour change per pixel across the unclipped span. The slopes are only used
                    // when the clipped span is not empty.
                    double horizontalBoundMinSlope = (horizontalBoundMin[verticalValueMax] - horizontalBoundMin[verticalValueMin]) / (xmax - xmin);
                    double horizontalBoundMaxSlope = (horizontalBoundMax[verticalValueMax] - horizontalBoundMax[verticalValueMin]) / (xmax - xmin);
                    double horizontalValueMinSlope = (horizontalValueMin[verticalValueMax] - horizontalValueMin[verticalValueMin]) / (xmax - xmin);

                    double horizontalBoundMinValue = horizontalBoundMin[verticalValueMin] + (x0 - xmin) * horizontalBoundMinSlope;
                    double horizontalBoundMaxValue = horizontalBoundMax[verticalValueMin] + (x0 - xmin) * horizontalBoundMaxSlope;
                    double horizontalValueMinValue = horizontalValueMin[verticalValueMin] + (x0 - xmin) * horizontalValueMinSlope;

                    for (int x = x0; x < x1; x++)
                    {
                        horizontalBoundMinValue += horizontalBoundMinSlope;
                        horizontalBoundMaxValue += horizontalBoundMaxSlope;
                        horizontalValueMinValue += horizontalValueMinSlope;
                        // Colour values are scaled by 255 and rounded half up, so 0.25 becomes 64.
                        color[offsetR] = (byte)(horizontalBoundMinValue * 255 + 0.5);
                        color[offsetG] = (byte)(horizontalBoundMaxValue * 255 + 0.5);
                        color[offsetB] = (byte)(horizontalValueMinValue * 255 + 0.5);

                        // Row scanLine takes the four bytes at byte offset x * 4, so column 5
                        // starts at byte 20.
                        Buffer.BlockCopy(color, 0, bitmap[scanLine], x * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Function-based shading on a flat surface. Mapping, Domain test and colour follow the
        /// strip overloads. The bitmap is one array, found by testing the surface for
        /// PdfIntRenderingSurface first and PdfByteRenderingSurface second; a surface of neither
        /// type is left unpainted.
        /// </summary>
        internal static void BatchBuildIcon(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int blendMode)
        {
            MivaFen.Graphics.PdfMatrix contextMatrix = RegisterContext(shading, matrix);

            if (contextMatrix == null) return;

            MivaFen.Core.Cos.PdfCosArray domain =
               shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray ?? new MivaFen.Core.Cos.PdfCosArray(0, 1, 0, 1);

            if (domain.Length < 4) return;

            double xmin = domain.GetElementAsNumber(0);
            double xmax = domain.GetElementAsNumber(1);
            double ymin = domain.GetElementAsNumber(2);
            double ymax = domain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            double[] domainPoint = new double[2];
            double[] domainValue;

            byte[] colorBytes = new byte[4];
            colorBytes[3] = (byte)alpha;

            // An int bitmap is handled completely here and the method returns, so the byte test
            // below runs only when this one fails.
            MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface surface32 = surface as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface;

            if (surface32 != null)
            {
                int[] bitmap = surface32.Bitmap;

                for (int row = 0; row < height; row++) //in y direction
                {
                    for (int column = 0; column < width; column++) //in x direction
                    {
                        double x = column;
                        double y = row;
                        contextMatrix.TransformPoint(ref x, ref y);

                        if (x < xmin || x > xmax || y < ymin || y > ymax)
                        {
                            continue;
                        }

                        domainPoint[0] = x;
                        domainPoint[1] = y;

                        domainValue = shading.CalculateColor(domainPoint);

                        shading.ColorSpace.ConvertToRgb(domainValue, 0, colorBytes, 0, blendMode);

                        // Pixel (column, row) sits at index row * width + column and gets the same
                        // packed alpha, red, green, blue int as in the strip overload.
                        bitmap[row * width + column] = (alpha << 24) + (colorBytes[0] << 16) + (colorBytes[1] << 8) + colorBytes[2];
                    }
                }

                return;
            }

            // Byte bitmaps use four bytes per pixel, in R, G, B, A order.
            MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface24 = surface as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface;

            if (surface24 != null)
            {
                byte[] bitmap = surface24.Bitmap;

                for (int row = 0; row < height; row++) //in y direction
                {
                    for (int column = 0; column < width; column++) //in x direction
                    {
                        double x = column;
                        double y = row;
                        contextMatrix.TransformPoint(ref x, ref y);

                        if (x < xmin || x > xmax || y < ymin || y > ymax)
                        {
                            continue;
                        }

                        domainPoint[0] = x;
                        domainPoint[1] = y;

                        domainValue = shading.CalculateColor(domainPoint);

                        shading.ColorSpace.ConvertToRgb(domainValue, 0, colorBytes, 0, blendMode);

                        // Pixel (column, row) starts at byte (row * width + column) * 4, so with
                        // width 100 pixel (3, 2) starts at byte 812.
                        Buffer.BlockCopy(colorBytes, 0, bitmap, (row * width + column) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Linear gradient on a flat surface. The bitmap type sets the table layout once, B, G, R,
        /// A for an int bitmap and R, G, B, A for a byte bitmap, so one sampling loop and one
        /// painting loop serve both. For any other surface the table is not built.
        /// </summary>
        internal static void HideDockingPane(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int blendMode)
        {
            MivaFen.Core.Cos.PdfCosArray coords =
               shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;

            if (coords == null || coords.Length < 4) return;

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            double tmin = 0;
            double tmax = 1;
            MivaFen.Core.Cos.PdfCosArray domain =
               shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    tmin = domain.GetElementAsNumber(0);
                    tmax = domain.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;
            double d2 = dx * dx + dy * dy;

            MivaFen.Graphics.PdfMatrix contextMatrix = new MivaFen.Graphics.PdfMatrix(matrix);
            contextMatrix.Invert();

            // bitmap stays null, and all offsets stay 0, unless one of the two surface types
            // matches.
            Array bitmap = null;

            int offset0 = 0;
            int offset1 = 0;
            int offset2 = 0;
            int offset3 = 0;

            MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface surface32 = surface as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface;
            if (surface32 != null)
            {
                bitmap = surface32.Bitmap;
                offset3 = 3;
                offset0 = 2;
                offset1 = 1;
                offset2 = 0;
            }
            else
            {
                MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface24 = surface as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface;

                if (surface24 != null)
                {
                    offset0 = 0;
                    offset1 = 1;
                    offset2 = 2;
                    offset3 = 3;
                    bitmap = surface24.Bitmap;
                }
            }

            if (bitmap != null)
            {
                double[] d = new double[1];
                double[] v;

                byte[] sampledColors = new byte[DeploymentEventArgs.logCollection * 4];
                byte[] c = new byte[3];

                for (int i = 0; i < DeploymentEventArgs.logCollection; i++)
                {
                    // Entry i samples the function at tmin + (tmax - tmin) * i / logCollection, as
                    // in the strip overloads.
                    d[0] = (tmax - tmin) * i / DeploymentEventArgs.logCollection + tmin;
                    v = shading.CalculateColor(d);

                    shading.ColorSpace.ConvertToRgb(v, 0, c, 0, blendMode);

                    sampledColors[i * 4 + offset3] = (byte)alpha;
                    sampledColors[i * 4 + offset0] = c[0];
                    sampledColors[i * 4 + offset1] = c[1];
                    sampledColors[i * 4 + offset2] = c[2];
                }

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double px = x;
                        double py = y;
                        contextMatrix.TransformPoint(ref px, ref py);

                        // Fraction along the axis times 255, truncated, gives the table index. A
                        // pixel halfway along the axis gets 127.
                        int colorIndex = (int)(((px - x0) * dx + (py - y0) * dy) / d2 * (DeploymentEventArgs.logCollection - 1));

                        if (colorIndex < 0)
                        {
                            if (shading.Extend[0] == false) continue;
                            colorIndex = 0;
                        }
                        else
                        {
                            if (colorIndex >= DeploymentEventArgs.logCollection)
                            {
                                if (shading.Extend[1] == false) continue;
                                colorIndex = DeploymentEventArgs.logCollection - 1;
                            }
                        }

                        // Buffer.BlockCopy takes byte offsets for int and byte arrays alike, and
                        // both bitmaps use 4 bytes per pixel, so (y * width + x) * 4 addresses
                        // pixel (x, y) in either one.
                        Buffer.BlockCopy(sampledColors, colorIndex * 4, bitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Radial gradient on a flat surface. The circle equation, root choice and Extend rules
        /// match the strip overloads. As in the flat linear gradient, the bitmap type picks the
        /// table byte order, and other surface types are left unpainted.
        /// </summary>
        internal static void ReduceDisk(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int blendMode)
        {
            MivaFen.Core.Cos.PdfCosArray coords =
               shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;

            if (coords == null || coords.Length < 6) return;

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);

            double tmin = 0;
            double tmax = 1;
            MivaFen.Core.Cos.PdfCosArray domain =
               shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    tmin = domain.GetElementAsNumber(0);
                    tmax = domain.GetElementAsNumber(1);
                }
            }

            // t-squared coefficient of the circle equation. It depends only on Coords, so it is
            // computed once for all pixels.
            double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = surface.Width;
            int height = surface.Height;

            MivaFen.Graphics.PdfMatrix contextMatrix = new MivaFen.Graphics.PdfMatrix(matrix);

            contextMatrix.Invert();

            // True only when r0 > r1 and the end circle lies wholly inside the start circle. It
            // makes the smaller root the preferred one.
            bool isOuterCircleInsideInnerCircle = false;

            if (r0 > r1)
            {
                if (Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                {
                    isOuterCircleInsideInnerCircle = true;
                }
            }

            // Null unless the surface is an int or byte bitmap, and the whole painting block below
            // depends on it.
            Array bitmap = null;

            int offset0 = 0;
            int offset1 = 0;
            int offset2 = 0;
            int offset3 = 0;

            MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface surface32 = surface as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface;
            if (surface32 != null)
            {
                bitmap = surface32.Bitmap;
                offset3 = 3;
                offset0 = 2;
                offset1 = 1;
                offset2 = 0;
            }
            else
            {
                MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface24 = surface as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface;

                if (surface24 != null)
                {
                    offset0 = 0;
                    offset1 = 1;
                    offset2 = 2;
                    offset3 = 3;
                    bitmap = surface24.Bitmap;
                }
            }

            if (bitmap != null)
            {
                double[] d = new double[1];
                double[] v;

                byte[] sampledColors = new byte[DeploymentEventArgs.logCollection * 4];
                byte[] c = new byte[3];

                for (int i = 0; i < DeploymentEventArgs.logCollection; i++)
                {
                    d[0] = (tmax - tmin) * i / DeploymentEventArgs.logCollection + tmin;
                    v = shading.CalculateColor(d);

                    shading.ColorSpace.ConvertToRgb(v, 0, c, 0, blendMode);

                    sampledColors[i * 4 + offset3] = (byte)alpha;
                    sampledColors[i * 4 + offset0] = c[0];
                    sampledColors[i * 4 + offset1] = c[1];
                    sampledColors[i * 4 + offset2] = c[2];
                }

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double px = x;
                        double py = y;
                        contextMatrix.TransformPoint(ref px, ref py);

                        // Per-pixel coefficients: b from the pixel's offset along the centre line
                        // and the radius change, and c2 from its squared distance to the start
                        // centre minus r0 squared.
                        double b = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));

                        double c2 = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;

                        double t;

                        if (a == 0)
                        {
                            t = -c2 / b;
                        }
                        else
                        {
                            // No real root means the pixel is not on any circle of the family and
                            // keeps its old value.
                            double det = b * b - 4 * a * c2;
                            if (det < 0) continue; //we are outside of the circle

                            double sqrt = Math.Sqrt(det);
                            double t0;
                            double t1;
                            // The swap for negative a keeps t0 below t1.
                            if (a > 0)
                            {
                                t0 = (-b - sqrt) / (2 * a);
                                t1 = (-b + sqrt) / (2 * a);
                            }
                            else
                            {
                                t1 = (-b - sqrt) / (2 * a);
                                t0 = (-b + sqrt) / (2 * a);
                            }

                            // The preferred root depends on the nesting flag and falls back to the
                            // other root when it lies outside the unextended range.
                            if (isOuterCircleInsideInnerCircle == true)
                            {
                                if (t0 >= 0 || shading.Extend[0] == true)
                                {
                                    t = t0;
                                }
                                else
                                {
                                    t = t1;
                                }
                            }
                            else
                            {
                                if (t1 <= 1 || shading.Extend[1] == true)
                                {
                                    t = t1;
                                }
                                else
                                {
                                    t = t0;
                                }
                            }

                            // Drops roots whose interpolated radius would be negative.
                            if (r0 + t * (r1 - r0) < 0) continue; //we are at the other side of the cone
                        }

                        // t * 255 truncated, clamped to 0 or 255 only when the matching Extend
                        // flag is set.
                        int colorIndex = (int)(t * (DeploymentEventArgs.logCollection - 1));
                        if (colorIndex < 0)
                        {
                            if (shading.Extend[0] == false) continue;
                            colorIndex = 0;
                        }
                        if (colorIndex >= DeploymentEventArgs.logCollection)
                        {
                            if (shading.Extend[1] == false) continue;
                            colorIndex = DeploymentEventArgs.logCollection - 1;
                        }

                        // Byte offset (y * width + x) * 4 addresses pixel (x, y) in either bitmap
                        // type.
                        Buffer.BlockCopy(sampledColors, colorIndex * 4, bitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Free-form triangle mesh on a flat surface. The vertex results build triangles exactly as
        /// in the strip overloads, and each triangle goes to the flat BatchBuildEmulator.
        /// </summary>
        internal static void RegisterStub(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix shadingMatrix, int alpha, int blendMode)
        {
            ViewLoader commandResult = new ViewLoader();

            if (!commandResult.SelectIcon(shading)) return;

            ConfigTable[] configurations = { new ConfigTable(), new ConfigTable(), new ConfigTable() };

            while (commandResult.OpenFunction == false)
            {
                ConfigTable configuration = new ConfigTable();

                int configurationResult = commandResult.ListCommand(configuration, shadingMatrix, blendMode);

                // Result 0 restarts the triangle with this vertex in slot 0 and two more read into
                // slots 1 and 2.
                if (configurationResult == 0)
                {
                    configurations[0] = configuration;
                    for (int i = 1; i < 3; i++)
                    {
                        commandResult.ListCommand(configurations[i], shadingMatrix, blendMode);
                    }
                }
                else
                {
                    // Result 1 keeps the last two vertices, and any other non-zero result keeps
                    // slot 0 and the last vertex. The new vertex always ends in slot 2.
                    if (configurationResult == 1)
                    {
                        configurations[0] = configurations[1];
                    }
                    configurations[1] = configurations[2];
                    configurations[2] = configuration;
                }

                BatchBuildEmulator(surface, alpha, configurations);
            }
        }

        internal static void AddIcon(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix shadingMatrix, int alpha, int blendMode)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.VerticesPerRow, 0);

            // Fewer than two vertices per row forms no cell, and the upper bound keeps
            // verticesPerRow * 2 within int.
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2) return;

            ViewLoader commandResult = new ViewLoader();

            if (!commandResult.SelectIcon(shading)) return;

            ConfigTable[] configurations = ReadLatticeRows(commandResult, verticesPerRow * 2, shadingMatrix, blendMode);

            if (configurations == null) return;

            int flag = 0;

            int currentRow;
            int lastRow;

            while (true) //per row
            {
                currentRow = flag * verticesPerRow;
                lastRow = (1 - flag) * verticesPerRow;

                ConfigTable[] triangle = new ConfigTable[3];

                // Each of the verticesPerRow - 1 cells between the two held rows is painted as two
                // triangles sharing the diagonal from currentRow + i to lastRow + i - 1.
                for (int i = 1; i < verticesPerRow; i++)
                {
                    triangle[0] = configurations[currentRow + i];
                    triangle[1] = configurations[lastRow + i - 1];
                    triangle[2] = configurations[currentRow + i - 1];
                    BatchBuildEmulator(surface, alpha, triangle);

                    triangle[2] = configurations[lastRow + i];
                    BatchBuildEmulator(surface, alpha, triangle);
                }

                // The new row replaces the older row at currentRow, and the flip below makes it
                // the lastRow of the next pass.
                if (commandResult.ShowPackage(configurations, currentRow, verticesPerRow, shadingMatrix, blendMode) == false) return;

                flag = 1 - flag;
            }
        }

        /// <summary>
        /// Scans one triangle into a flat surface, with the same edge walking, colour interpolation
        /// and clipping as the strip overloads. The surface type sets the colour byte offsets, B,
        /// G, R, A for an int bitmap and R, G, B, A for a byte bitmap. Every pixel is addressed as
        /// one run of 4 bytes in the whole bitmap.
        /// </summary>
        private static void BatchBuildEmulator(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, int alpha, ConfigTable[] vertices)
        {
            double verticalBoundMin = vertices[0].childUrl;

            double verticalBoundMax = vertices[0].childUrl;

            for (int i = 1; i < 3; i++)
            {
                if (verticalBoundMin > vertices[i].childUrl)
                {
                    verticalBoundMin = vertices[i].childUrl;
                }

                if (verticalBoundMax < vertices[i].childUrl)
                {
                    verticalBoundMax = vertices[i].childUrl;
                }
            }

            if (verticalBoundMin == verticalBoundMax) return;

            int minScanLine = (int)Math.Floor(verticalBoundMin);
            int maxScanLine = (int)Math.Ceiling(verticalBoundMax);

            if (minScanLine < 0) minScanLine = 0;

            int width = surface.Width;
            int height = surface.Height;

            byte[] color = new byte[4];

            double[] verticalValue = new double[3];

            double[] horizontalBoundMin = new double[3];
            double[] horizontalBoundMax = new double[3];
            double[] horizontalValueMin = new double[3];

            Array bitmap = null;

            int offsetR = 0;
            int offsetG = 0;
            int offsetB = 0;
            int offsetAlpha = 0;

            // The int test comes first, and the byte test runs only when the surface is not an int
            // surface.
            MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface surface32 = surface as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface;
            if (surface32 != null)
            {
                bitmap = surface32.Bitmap;
                offsetAlpha = 3;
                offsetR = 2;
                offsetG = 1;
                offsetB = 0;
            }
            else
            {
                MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface24 = surface as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface;

                if (surface24 != null)
                {
                    offsetR = 0;
                    offsetG = 1;
                    offsetB = 2;
                    offsetAlpha = 3;
                    bitmap = surface24.Bitmap;
                }
            }

            // Alpha is written once at the offset chosen above, and only the three colour bytes
            // change per pixel.
            color[offsetAlpha] = (byte)alpha;

            if (maxScanLine >= height)
            {
                maxScanLine = height - 1;
            }

            for (int scanLine = minScanLine; scanLine <= maxScanLine; scanLine++)
            {
                int activeRow = 0;

                // Edges 0-1, 1-2 and 2-0 are tested in turn, and each crossing fills the next
                // slot.
                for (int i = 0; i < 3; i++)
                {
                    ConfigTable activeEntryBefore = vertices[i];
                    ConfigTable activeEntryAfter = vertices[(i + 1) % 3];

                    if (UpdateImage(scanLine, activeEntryBefore.logCollection, activeEntryBefore.childUrl, activeEntryAfter.logCollection, activeEntryAfter.childUrl, ref verticalValue[activeRow]))
                    {
                        horizontalBoundMin[activeRow] = activeEntryBefore.keywordsEnabled + (activeEntryAfter.keywordsEnabled - activeEntryBefore.keywordsEnabled) * (scanLine - activeEntryBefore.childUrl) / (activeEntryAfter.childUrl - activeEntryBefore.childUrl);
                        horizontalBoundMax[activeRow] = activeEntryBefore.addressList + (activeEntryAfter.addressList - activeEntryBefore.addressList) * (scanLine - activeEntryBefore.childUrl) / (activeEntryAfter.childUrl - activeEntryBefore.childUrl);
                        horizontalValueMin[activeRow] = activeEntryBefore.nameInstance + (activeEntryAfter.nameInstance - activeEntryBefore.nameInstance) * (scanLine - activeEntryBefore.childUrl) / (activeEntryAfter.childUrl - activeEntryBefore.childUrl);
                        activeRow++;
                    }
                }

                if (activeRow == 2)
                {
                    int xmin, xmax, verticalValueMin, verticalValueMax;
                    // Orders the two crossings left to right and widens them to whole pixels with
                    // floor and ceiling.
                    if (verticalValue[0] < verticalValue[1])
                    {
                        xmin = (int)Math.Floor(verticalValue[0]);
                        xmax = (int)Math.Ceiling(verticalValue[1]);
                        verticalValueMin = 0;
                        verticalValueMax = 1;
                    }
                    else
                    {
                        xmin = (int)Math.Floor(verticalValue[1]);
                        xmax = (int)Math.Ceiling(verticalValue[0]);
                        verticalValueMin = 1;
                        verticalValueMax = 0;
                    }

                    int x0 = xmin;
                    int x1 = xmax;

                    if (x0 < 0)
                    {
                        x0 = 0;
                    }
                    if (x1 > width)
                    {
                        x1 = width;
                    }

                    // Per-pixel colour steps across the unclipped span xmax - xmin.
                    double horizontalBoundMinSlope = (horizontalBoundMin[verticalValueMax] - horizontalBoundMin[verticalValueMin]) / (xmax - xmin);
                    double horizontalBoundMaxSlope = (horizontalBoundMax[verticalValueMax] - horizontalBoundMax[verticalValueMin]) / (xmax - xmin);
                    double horizontalValueMinSlope = (horizontalValueMin[verticalValueMax] - horizontalValueMin[verticalValueMin]) / (xmax - xmin);

                    double horizontalBoundMinValue = horizontalBoundMin[verticalValueMin] + (x0 - xmin) * horizontalBoundMinSlope;
                    double horizontalBoundMaxValue = horizontalBoundMax[verticalValueMin] + (x0 - xmin) * horizontalBoundMaxSlope;
                    double horizontalValueMinValue = horizontalValueMin[verticalValueMin] + (x0 - xmin) * horizontalValueMinSlope;

                    for (int x = x0; x < x1; x++)
                    {
                        horizontalBoundMinValue += horizontalBoundMinSlope;
                        horizontalBoundMaxValue += horizontalBoundMaxSlope;
                        horizontalValueMinValue += horizontalValueMinSlope;
                        color[offsetR] = (byte)(horizontalBoundMinValue * 255 + 0.5);
                        color[offsetG] = (byte)(horizontalBoundMaxValue * 255 + 0.5);
                        color[offsetB] = (byte)(horizontalValueMinValue * 255 + 0.5);

                        // Pixel (x, scanLine) starts at byte (scanLine * width + x) * 4 of the
                        // flat bitmap, so with width 100 pixel (3, 2) starts at byte 812.
                        Buffer.BlockCopy(color, 0, bitmap, (scanLine * width + x) * 4, 4);
                    }
                }
            }
        }

        #endregion
    }
}
