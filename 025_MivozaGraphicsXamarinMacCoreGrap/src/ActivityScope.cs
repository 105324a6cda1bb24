/*
 * Draws PDF shadings into pixel surfaces, with one overload per surface kind: int rows, byte rows,
 * or a single flat array backed by either ints or bytes. CheckResource evaluates the shading's
 * color at every pixel inside its Domain rectangle. NavigateStub and RebuildVector sample the
 * color function once into a 256-entry table and index it with a parameter solved per pixel, along
 * an axis or between two circles. SaveDrive and SaveAddin read vertex records through an
 * XmlFileType, group them into triangles and pass each triangle to RegisterNetwork, which
 * scan-fills it using CheckNode for edge crossings. Every path maps device pixels back through the
 * inverted messageList matrix, takes alpha from versionHandle and passes lineMap to
 * ColorSpace.ConvertToRgb.
 */
using System;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.ColorSpace;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    /// <summary>
    /// All members are static and the constructor sets nothing, so every call gets its data only
    /// through its parameters and the constant below.
    /// </summary>
    class ActivityScope
    {
        /// <summary>
        /// Number of entries in the color tables built by NavigateStub and RebuildVector; each
        /// entry holds four bytes, so a table is 1024 bytes. Methods whose first parameter is also
        /// named logPosition reach this constant as ActivityScope.logPosition, because the
        /// parameter hides it.
        /// </summary>
        internal const int logPosition = 256;

        public ActivityScope()
        {
        }

        /// <summary>
        /// Builds the matrix that takes a device pixel back into the shading's own coordinate
        /// space. It reads the shading's optional six-number Matrix entry, inverts both that matrix
        /// and lineCollection, and combines the two inverses with Multiply(…, true). If the Matrix
        /// entry is absent or not an array, a default-constructed PdfMatrix takes its place. Invert
        /// is only called on new PdfMatrix instances built from the inputs, never on lineCollection
        /// itself.
        /// </summary>
        static PdfMatrix UncheckRegistry(GraphicShading logPosition, PdfMatrix lineCollection)
        {
            PdfMatrix vShadingMatrix = new PdfMatrix();
            // The as cast treats a Matrix entry of any non-array type the same as a missing entry.
            PdfCosArray vMatrixArray = logPosition.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (vMatrixArray != null)
                vShadingMatrix = new PdfMatrix(vMatrixArray.GetElementAsNumber(0), vMatrixArray.GetElementAsNumber(1), vMatrixArray.GetElementAsNumber(2), vMatrixArray.GetElementAsNumber(3), vMatrixArray.GetElementAsNumber(4), vMatrixArray.GetElementAsNumber(5));
            PdfMatrix vMatrix = new PdfMatrix(lineCollection);
            // Both inversions must happen before Multiply, because the product has to undo the
            // caller's matrix and the shading's Matrix rather than apply them.
            vMatrix.Invert();
            PdfMatrix vInverse = new PdfMatrix(vShadingMatrix);
            vInverse.Invert();
            vMatrix.Multiply(vInverse, true);
            return vMatrix;
        }

        /// <summary>
        /// Finds where the horizontal row logPosition crosses the edge from (lineCollection,
        /// messageList) to (versionHandle, lineMap), writes the x of the crossing to
        /// sessionAvailable and returns true. The row must lie in the half-open span [lower y,
        /// upper y), so a row at an edge's upper end does not count. For example, row 5 on the edge
        /// (0,0)-(10,10) gives x = 0 + 10·5/10 = 5, while row 10 on the same edge returns false.
        /// </summary>
        static bool CheckNode(int logPosition, double lineCollection, double messageList, double versionHandle, double lineMap, ref double sessionAvailable)
        {
            // A horizontal edge has no single crossing point and would divide by zero in the
            // interpolation, so it never reports a hit.
            if (messageList == lineMap)
                return false;

            // Both branches apply the same half-open test and differ only in which end is lower,
            // so an edge gives the same result whichever direction it is listed in.
            if (messageList < lineMap)
            {
                if (logPosition < messageList || logPosition >= lineMap)
                    return false;
            }
            else
            {
                if (logPosition < lineMap || logPosition >= messageList)
                    return false;
            }

            // Interpolates x linearly by the fraction of the way from messageList to lineMap. When
            // the method returns false, sessionAvailable is left unchanged.
            sessionAvailable = lineCollection + (versionHandle - lineCollection) * (logPosition - messageList) / (lineMap - messageList);
            return true;
        }

        /// <summary>
        /// Fills an int-per-pixel row surface from a shading whose color is a direct function of a
        /// 2-D point. Each pixel's column and row are mapped through UncheckRegistry's matrix.
        /// Pixels that land outside the Domain rectangle keep their old value; the rest get
        /// CalculateColor at the mapped point, converted to RGB by the shading's color space. No
        /// lookup table is used, so CalculateColor and ConvertToRgb run once for every covered
        /// pixel.
        /// </summary>
        internal static void CheckResource(GraphicShading logPosition, PdfStripRenderingSurface<int> lineCollection, PdfMatrix messageList, int versionHandle, int lineMap)
        {
            PdfMatrix vLocalMatrix = UncheckRegistry(logPosition, messageList);
            if (vLocalMatrix == null)
                return;

            // Domain is read as [xmin xmax ymin ymax] and defaults to the unit square. A Domain
            // with fewer than four numbers stops the method before any pixel is touched.
            var lm = logPosition.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (lm.Length < 4)
                return;

            double vXMin = lm.GetElementAsNumber(0);
            double vXMax = lm.GetElementAsNumber(1);
            double vYMin = lm.GetElementAsNumber(2);
            double vYMax = lm.GetElementAsNumber(3);
            int vWidth = lineCollection.Width;
            int vHeight = lineCollection.Height;
            double[] vPoint = new double[2];
            // vRgba is reused for every pixel: ConvertToRgb fills its first three bytes, and index
            // 3 carries the alpha set on the next line.
            byte[] vRgba = new byte[4];
            vRgba[3] = (byte)versionHandle;
            int[][] vBitmap = lineCollection.Bitmap;
            for (int vRow = 0; vRow < vHeight; vRow++)
            {
                for (int vCol = 0; vCol < vWidth; vCol++)
                {
                    double vX = vCol;
                    double vY = vRow;
                    // TransformPoint overwrites vX and vY in place, which is why they are reset
                    // from the loop indices on every iteration.
                    vLocalMatrix.TransformPoint(ref vX, ref vY);
                    // The bounds test is inclusive, so a point exactly on a Domain edge is still
                    // colored.
                    if (vX < vXMin || vX > vXMax || vY < vYMin || vY > vYMax)
                        continue;
                    vPoint[0] = vX;
                    vPoint[1] = vY;
                    double[] vColor = logPosition.CalculateColor(vPoint);
                    logPosition.ColorSpace.ConvertToRgb(vColor, 0, vRgba, 0, lineMap);
                    // Packs alpha into bits 24–31 and the three converted bytes below it; with
                    // alpha 255 and bytes 10, 20 and 30 the value is 0xFF0A141E. Alpha here comes
                    // from versionHandle, not from vRgba[3].
                    vBitmap[vRow][vCol] = (((versionHandle << 24) + (vRgba[0] << 16)) + (vRgba[1] << 8)) + vRgba[2];
                }
            }
        }

        /// <summary>
        /// Same per-pixel evaluation as the int overload, but each row is a byte array with four
        /// bytes per pixel. The four bytes of vRgba are copied unchanged: the three converted
        /// components in order, then alpha.
        /// </summary>
        internal static void CheckResource(GraphicShading logPosition, PdfStripRenderingSurface<byte> lineCollection, PdfMatrix messageList, int versionHandle, int lineMap)
        {
            PdfMatrix vLocalMatrix = UncheckRegistry(logPosition, messageList);
            if (vLocalMatrix == null)
                return;

            var lm = logPosition.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (lm.Length < 4)
                return;

            double vXMin = lm.GetElementAsNumber(0);
            double vXMax = lm.GetElementAsNumber(1);
            double vYMin = lm.GetElementAsNumber(2);
            double vYMax = lm.GetElementAsNumber(3);
            int vWidth = lineCollection.Width;
            int vHeight = lineCollection.Height;
            double[] vPoint = new double[2];
            byte[] vRgba = new byte[4];
            vRgba[3] = (byte)versionHandle;
            byte[][] vBitmap = lineCollection.Bitmap;
            for (int vRow = 0; vRow < vHeight; vRow++)
            {
                for (int vCol = 0; vCol < vWidth; vCol++)
                {
                    double vX = vCol;
                    double vY = vRow;
                    vLocalMatrix.TransformPoint(ref vX, ref vY);
                    if (vX < vXMin || vX > vXMax || vY < vYMin || vY > vYMax)
                        continue;
                    vPoint[0] = vX;
                    vPoint[1] = vY;
                    double[] vColor = logPosition.CalculateColor(vPoint);
                    logPosition.ColorSpace.ConvertToRgb(vColor, 0, vRgba, 0, lineMap);
                    // Buffer.BlockCopy counts bytes, so column vCol starts at byte vCol * 4;
                    // column 3 starts at byte 12.
                    Buffer.BlockCopy(vRgba, 0, vBitmap[vRow], vCol * 4, 4);
                }
            }
        }

        /// <summary>
        /// Draws an axial shading. Coords gives the start point (x0, y0) and end point (x1, y1),
        /// and each pixel takes the color at its projection onto that axis. The color function is
        /// sampled once into a 256-entry table spanning Domain (default 0 to 1), so the work per
        /// pixel is one transform, one dot product and one four-byte copy. Extend[0] and Extend[1]
        /// decide whether pixels before the start or past the end are painted with the first or
        /// last entry or left untouched.
        /// </summary>
        internal static void NavigateStub(GraphicShading logPosition, PdfStripRenderingSurface<int> lineCollection, PdfMatrix messageList, int versionHandle, int lineMap)
        {
            PdfCosArray vCoords = logPosition.CosShading[PdfNames.Coords] as PdfCosArray;
            if (vCoords == null || vCoords.Length < 4)
                return;

            double x0 = vCoords.GetElementAsNumber(0);
            double y0 = vCoords.GetElementAsNumber(1);
            double x1 = vCoords.GetElementAsNumber(2);
            double y1 = vCoords.GetElementAsNumber(3);
            double v0 = 0.0;
            double v1 = 1.0;
            PdfCosArray lm = logPosition.CosShading[PdfNames.Domain] as PdfCosArray;
            // A Domain with one element or none keeps the default range of 0 to 1.
            if (lm != null)
            {
                if (lm.Length > 1)
                {
                    v0 = lm.GetElementAsNumber(0);
                    v1 = lm.GetElementAsNumber(1);
                }
            }

            int width = lineCollection.Width;
            int height = lineCollection.Height;
            double dx = x1 - x0;
            double dy = y1 - y0;
            // dsq is the squared length of the axis, so dividing the dot product by it gives 0 at
            // the start point and 1 at the end point.
            double dsq = dx * dx + dy * dy;
            PdfMatrix matrix = new PdfMatrix(messageList);
            // The inverse maps device pixels back into the space that Coords are expressed in.
            // This path applies only messageList, not the shading's own Matrix entry.
            matrix.Invert();
            int[][] messages = lineCollection.Bitmap;
            // Each table entry is laid out the way an int pixel sits in memory: alpha in byte 3,
            // the first converted component in byte 2, the second in byte 1 and the third in byte
            // 0. Read as a little-endian int, this matches the packing CheckResource uses.
            int A = 3;
            int R = 2;
            int G = 1;
            int B = 0;

            double[] vec = new double[1];
            double[] cv;
            byte[] cr = new byte[ActivityScope.logPosition * 4];
            byte[] bc = new byte[3];
            for (int i = 0; i < ActivityScope.logPosition; i++)
            {
                // Entry i samples Domain at the fraction i/256, so the last entry, 255, stands for
                // 255/256 of the way along rather than the very end. With Domain [0 1], entry 128
                // samples 0.5.
                vec[0] = (v1 - v0) * i / 256.0 + v0;
                cv = logPosition.CalculateColor(vec);
                logPosition.ColorSpace.ConvertToRgb(cv, 0, bc, 0, lineMap);
                cr[4 * i + A] = (byte)versionHandle;
                cr[4 * i + R] = bc[0];
                cr[4 * i + G] = bc[1];
                cr[4 * i + B] = bc[2];
            }

            for (int j = 0; j < height; j++)
            {
                for (int i = 0; i < width; i++)
                {
                    double x = i;
                    double y = j;
                    matrix.TransformPoint(ref x, ref y);

                    // Projects the mapped point onto the axis and scales the result to 0..255,
                    // truncating toward zero. With axis (0,0)-(100,0), a point mapped to (50,20)
                    // gives 5000/10000·255 = 127.5, so ci is 127; a point at (-10,0) gives -25 and
                    // lies before the start. Because the cast truncates, a fraction between -1/255
                    // and 0 still becomes entry 0 without checking Extend[0].
                    int ci = (int)(((x - x0) * dx + (y - y0) * dy) / dsq * 255.0);
                    if (ci < 0)
                    {
                        if (!logPosition.Extend[0])
                            continue;
                        ci = 0;
                    }
                    else if (ci >= ActivityScope.logPosition)
                    {
                        if (!logPosition.Extend[1])
                            continue;
                        ci = 255;
                    }

                    // BlockCopy counts bytes even though the row is an int[], so pixel i starts at
                    // byte i*4 and the four table bytes become that pixel's int.
                    Buffer.BlockCopy(cr, ci * 4, messages[j], i * 4, 4);
                }
            }
        }

        /// <summary>
        /// Axial shading for byte rows. The per-pixel projection is the same as in the int
        /// overload. The table is laid out so the three converted components sit in bytes 0, 1 and
        /// 2 and alpha in byte 3, matching the byte order CheckResource copies for byte surfaces.
        /// </summary>
        internal static void NavigateStub(GraphicShading logPosition, PdfStripRenderingSurface<byte> lineCollection, PdfMatrix messageList, int versionHandle, int lineMap)
        {
            PdfCosArray vCoords = logPosition.CosShading[PdfNames.Coords] as PdfCosArray;
            if (vCoords == null || vCoords.Length < 4)
                return;

            double x0 = vCoords.GetElementAsNumber(0);
            double y0 = vCoords.GetElementAsNumber(1);
            double x1 = vCoords.GetElementAsNumber(2);
            double y1 = vCoords.GetElementAsNumber(3);
            double v0 = 0.0;
            double v1 = 1.0;
            PdfCosArray lm = logPosition.CosShading[PdfNames.Domain] as PdfCosArray;
            if (lm != null)
            {
                if (lm.Length > 1)
                {
                    v0 = lm.GetElementAsNumber(0);
                    v1 = lm.GetElementAsNumber(1);
                }
            }

            int width = lineCollection.Width;
            int height = lineCollection.Height;
            double dx = x1 - x0;
            double dy = y1 - y0;
            double dsq = dx * dx + dy * dy;
            PdfMatrix matrix = new PdfMatrix(messageList);
            matrix.Invert();
            // The index names differ from the int overload, but the result is that bc[0] goes to
            // byte 0, bc[1] to byte 1 and bc[2] to byte 2 of each entry.
            int B = 0;
            int G = 1;
            int R = 2;
            int A = 3;
            byte[][] messages = lineCollection.Bitmap;

            double[] vec = new double[1];
            double[] cv;
            byte[] cr = new byte[ActivityScope.logPosition * 4];
            byte[] bc = new byte[3];
            for (int i = 0; i < ActivityScope.logPosition; i++)
            {
                vec[0] = (v1 - v0) * i / 256.0 + v0;
                cv = logPosition.CalculateColor(vec);
                logPosition.ColorSpace.ConvertToRgb(cv, 0, bc, 0, lineMap);
                cr[4 * i + A] = (byte)versionHandle;
                cr[4 * i + B] = bc[0];
                cr[4 * i + G] = bc[1];
                cr[4 * i + R] = bc[2];
            }

            for (int j = 0; j < height; j++)
            {
                for (int i = 0; i < width; i++)
                {
                    double x = i;
                    double y = j;
                    matrix.TransformPoint(ref x, ref y);
                    
                    int ci = (int)(((x - x0) * dx + (y - y0) * dy) / dsq * 255.0);
                    // A pixel off either end of the axis is skipped unless the matching Extend
                    // flag is set; if it is, the pixel takes entry 0 or entry 255.
                    if (ci < 0)
                    {
                        if (!logPosition.Extend[0])
                            continue;
                        ci = 0;
                    }
                    else if (ci >= ActivityScope.logPosition)
                    {
                        if (!logPosition.Extend[1])
                            continue;
                        ci = 255;
                    }
                    
                    // Row j is a byte array, so pixel i occupies bytes i*4 through i*4+3.
                    Buffer.BlockCopy(cr, ci * 4, messages[j], i * 4, 4);
                }
            }
        }

        /// <summary>
        /// Draws a radial shading between the circles (x0, y0, r0) and (x1, y1, r1) from Coords.
        /// For each pixel it solves for t such that the pixel lies on the circle whose center and
        /// radius are interpolated at t. This expands to the quadratic a·t² + dl·t + m = 0. The
        /// chosen t indexes the same kind of 256-entry table the axial path uses, and Extend
        /// decides whether t below 0 or above 1 is painted. Coords with fewer than six numbers
        /// draws nothing.
        /// </summary>
        internal static void RebuildVector(GraphicShading logPosition, PdfStripRenderingSurface<int> lineCollection, PdfMatrix messageList, int versionHandle, int lineMap)
        {
            PdfCosArray vCoords = logPosition.CosShading[PdfNames.Coords] as PdfCosArray;
            if (vCoords == null || vCoords.Length < 6)
                return;

            double x0 = vCoords.GetElementAsNumber(0);
            double y0 = vCoords.GetElementAsNumber(1);
            double r0 = vCoords.GetElementAsNumber(2);
            double x1 = vCoords.GetElementAsNumber(3);
            double y1 = vCoords.GetElementAsNumber(4);
            double r1 = vCoords.GetElementAsNumber(5);
            double v0 = 0.0;
            double v1 = 1.0;
            PdfCosArray lm = logPosition.CosShading[PdfNames.Domain] as PdfCosArray;
            if (lm != null)
            {
                if (lm.Length > 1)
                {
                    v0 = lm.GetElementAsNumber(0);
                    v1 = lm.GetElementAsNumber(1);
                }
            }

            // a is the squared distance between the centers minus the squared difference of the
            // radii. It is the t² coefficient and does not depend on the pixel, so it is computed
            // once. When a is 0, the quadratic reduces to a linear equation.
            double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = lineCollection.Width;
            int height = lineCollection.Height;
            PdfMatrix matrix = new PdfMatrix(messageList);
            matrix.Invert();
            bool flag = false;
            // flag is set when the end circle lies inside the start circle: r0 > r1 and the center
            // distance, truncated to an int, is below r0 - r1. For example, r0 100, r1 10 and
            // centers 20 apart set it, because 20 < 90.
            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                    flag = true;
            }

            // The int table layout here matches the axial int overload: the first converted
            // component goes to byte 2 and alpha to byte 3.
            int R = 2;
            int G = 1;
            int B = 0;
            int A = 3;
            int[][] messages = lineCollection.Bitmap;

            double[] vec = new double[1];
            double[] cv;
            byte[] cr = new byte[ActivityScope.logPosition * 4];
            byte[] bc = new byte[3];
            for (int i = 0; i < ActivityScope.logPosition; i++)
            {
                vec[0] = (v1 - v0) * i / 256.0 + v0;
                cv = logPosition.CalculateColor(vec);
                logPosition.ColorSpace.ConvertToRgb(cv, 0, bc, 0, lineMap);
                cr[4 * i + A] = (byte)versionHandle;
                cr[4 * i + R] = bc[0];
                cr[4 * i + G] = bc[1];
                cr[4 * i + B] = bc[2];
            }

            for (int j = 0; j < height; j++)
            {
                for (int i = 0; i < width; i++)
                {
                    double x = i;
                    double y = j;
                    matrix.TransformPoint(ref x, ref y);
                    // dl and m are the t coefficient and the constant term for this pixel, with
                    // the pixel measured from the start center.
                    double dl = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double m = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
                    double t;
                    int ci;
                    // When a is zero there is a single solution, t = -m / dl, and the
                    // negative-radius check further down is not applied to it.
                    if (a == 0.0)
                    {
                        t = -m / dl;
                    }
                    else
                    {
                        // A negative discriminant means no interpolated circle passes through the
                        // pixel, so the pixel keeps its old value.
                        double dt = dl * dl - 4.0 * a * m;
                        if (dt < 0.0)
                            continue;

                        double q = Math.Sqrt(dt);
                        double ta;
                        double tb;
                        // ta always ends up as the smaller root and tb as the larger: dividing by
                        // a negative 2a reverses the order of the two numerators, so the
                        // assignments swap.
                        if (a > 0)
                        {
                            ta = (-dl - q) / (2.0 * a);
                            tb = (-dl + q) / (2.0 * a);
                        }
                        else
                        {
                            tb = (-dl - q) / (2.0 * a);
                            ta = (-dl + q) / (2.0 * a);
                        }

                        // Example with concentric circles at (0,0), r0 0 and r1 100: a = -10000. A
                        // pixel mapped to (30,40) gives dl 0 and m 2500, so the discriminant is
                        // 1e8 and q is 10000, which makes tb 0.5 and ta -0.5. flag is false and tb
                        // ≤ 1, so t = 0.5; the radius there is 50 and ci is 127.
                        if (flag)
                        {
                            if (ta >= 0.0 || logPosition.Extend[0])
                                t = ta;
                            else
                                t = tb;
                        }
                        else
                        {
                            // Without flag, the larger root wins if it is at most 1 or Extend[1]
                            // allows going past the end; otherwise the smaller root is taken
                            // without a range check of its own, and the clamp below still applies.
                            if (tb <= 1.0 || logPosition.Extend[1])
                                t = tb;
                            else
                                t = ta;
                        }

                        // A root whose interpolated radius is negative describes no real circle,
                        // so the pixel is skipped.
                        if (r0 + t * (r1 - r0) < 0.0)
                            continue;
                    }

                    // t of 1 gives ci 255, the last entry. t of 1.01 gives 257, which becomes 255
                    // only if Extend[1] is set.
                    ci = (int)(t * 255.0);
                    if (ci < 0)
                    {
                        if (!logPosition.Extend[0])
                            continue;
                        ci = 0;
                    }
                    if (ci >= ActivityScope.logPosition)
                    {
                        if (!logPosition.Extend[1])
                            continue;
                        ci = 255;
                    }

                    Buffer.BlockCopy(cr, ci * 4, messages[j], i * 4, 4);
                }
            }
        }

        /// <summary>
        /// Radial shading for byte rows. Root selection and clipping are the same as in the int
        /// overload; only the table's byte order differs.
        /// </summary>
        internal static void RebuildVector(GraphicShading logPosition, PdfStripRenderingSurface<byte> lineCollection, PdfMatrix messageList, int versionHandle, int lineMap)
        {
            PdfCosArray vCoords = logPosition.CosShading[PdfNames.Coords] as PdfCosArray;
            if (vCoords == null || vCoords.Length < 6)
                return;

            double x0 = vCoords.GetElementAsNumber(0);
            double y0 = vCoords.GetElementAsNumber(1);
            double r0 = vCoords.GetElementAsNumber(2);
            double x1 = vCoords.GetElementAsNumber(3);
            double y1 = vCoords.GetElementAsNumber(4);
            double r1 = vCoords.GetElementAsNumber(5);
            double v0 = 0.0;
            double v1 = 1.0;
            PdfCosArray lm = logPosition.CosShading[PdfNames.Domain] as PdfCosArray;
            if (lm != null)
            {
                if (lm.Length > 1)
                {
                    v0 = lm.GetElementAsNumber(0);
                    v1 = lm.GetElementAsNumber(1);
                }
            }

            double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = lineCollection.Width;
            int height = lineCollection.Height;
            PdfMatrix matrix = new PdfMatrix(messageList);
            matrix.Invert();
            bool flag = false;
            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                    flag = true;
            }

            // R, G and B at bytes 0, 1 and 2 put bc[0], bc[1] and bc[2] in that order, the same
            // layout as the byte axial overload.
            int R = 0;
            int G = 1;
            int B = 2;
            int A = 3;
            byte[][] messages = lineCollection.Bitmap;

            double[] vec = new double[1];
            double[] cv;
            byte[] cr = new byte[ActivityScope.logPosition * 4];
            byte[] bc = new byte[3];
            for (int i = 0; i < ActivityScope.logPosition; i++)
            {
                vec[0] = (v1 - v0) * i / 256.0 + v0;
                cv = logPosition.CalculateColor(vec);
                logPosition.ColorSpace.ConvertToRgb(cv, 0, bc, 0, lineMap);
                cr[4 * i + A] = (byte)versionHandle;
                cr[4 * i + R] = bc[0];
                cr[4 * i + G] = bc[1];
                cr[4 * i + B] = bc[2];
            }

            for (int j = 0; j < height; j++)
            {
                for (int i = 0; i < width; i++)
                {
                    double x = i;
                    double y = j;
                    matrix.TransformPoint(ref x, ref y);
                    double dl = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double m = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
                    double t;
                    int ci;
                    if (a == 0.0)
                    {
                        t = -m / dl;
                    }
                    else
                    {
                        // A pixel with a negative discriminant lies in no interpolated circle and
                        // keeps whatever it held before.
                        double dt = dl * dl - 4.0 * a * m;
                        if (dt < 0.0)
                            continue;

                        double q = Math.Sqrt(dt);
                        double ta;
                        double tb;
                        if (a > 0)
                        {
                            ta = (-dl - q) / (2.0 * a);
                            tb = (-dl + q) / (2.0 * a);
                        }
                        else
                        {
                            tb = (-dl - q) / (2.0 * a);
                            ta = (-dl + q) / (2.0 * a);
                        }

                        // With flag set, the smaller root wins if it is non-negative or Extend[0]
                        // allows going before the start; otherwise the larger root is used.
                        if (flag)
                        {
                            if (ta >= 0.0 || logPosition.Extend[0])
                                t = ta;
                            else
                                t = tb;
                        }
                        else
                        {
                            if (tb <= 1.0 || logPosition.Extend[1])
                                t = tb;
                            else
                                t = ta;
                        }

                        if (r0 + t * (r1 - r0) < 0.0)
                            continue;
                    }

                    // t is scaled to a table index exactly as in the int overload, and the same
                    // Extend-based clamp follows.
                    ci = (int)(t * 255.0);
                    if (ci < 0)
                    {
                        if (!logPosition.Extend[0])
                            continue;
                        ci = 0;
                    }
                    if (ci >= ActivityScope.logPosition)
                    {
                        if (!logPosition.Extend[1])
                            continue;
                        ci = 255;
                    }

                    // Pixel i of byte row j starts at byte i*4.
                    Buffer.BlockCopy(cr, ci * 4, messages[j], i * 4, 4);
                }
            }
        }

        /// <summary>
        /// Draws a shading given as a stream of triangle vertices. SplitToolbar prepares
        /// vFilterCollection from the shading, and a false result draws nothing. Each
        /// DisableTeltanex call, given messageList and lineMap, fills one vertex record and returns
        /// a code that decides how that vertex joins the current triangle. After every vertex the
        /// three current corners are scan-filled by RegisterNetwork, until ResolveRegistry becomes
        /// true.
        /// </summary>
        internal static void SaveDrive(GraphicShading logPosition, PdfStripRenderingSurface<int> lineCollection, PdfMatrix messageList, int versionHandle, int lineMap)
        {
            XmlFileType vFilterCollection = new XmlFileType();
            if (!vFilterCollection.SplitToolbar(logPosition))
                return;

            // Starting with three fresh records gives the shifts below objects to move even if the
            // first code read is not 0.
            DatabaseManager[] vVertices = new DatabaseManager[3];
            for (int i = 0; i < vVertices.Length; i++)
                vVertices[i] = new DatabaseManager();

            while (!vFilterCollection.ResolveRegistry)
            {
                DatabaseManager vTriangle = new DatabaseManager();
                // Code 0 starts a new triangle: the vertex just read becomes corner 0, and two
                // more vertices are read straight into the existing records 1 and 2. The codes
                // those two reads return are ignored.
                int vCode = vFilterCollection.DisableTeltanex(vTriangle, messageList, lineMap);
                if (vCode == 0)
                {
                    vVertices[0] = vTriangle;
                    for (int i = 1; i < 3; i++)
                        vFilterCollection.DisableTeltanex(vVertices[i], messageList, lineMap);
                }
                else
                {
                    // Code 1 drops corner 0 and keeps corners 1 and 2, so the new triangle shares
                    // the previous triangle's last edge: after A B C, a code-1 vertex D gives B C
                    // D. Any other code keeps corner 0 and drops corner 1, so D gives A C D.
                    if (vCode == 1)
                        vVertices[0] = vVertices[1];
                    vVertices[1] = vVertices[2];
                    vVertices[2] = vTriangle;
                }

                // A triangle is drawn after every vertex read in the loop; for code 0 that happens
                // once its two companion vertices have also been read.
                RegisterNetwork(lineCollection, versionHandle, vVertices);
            }
        }

        /// <summary>
        /// Byte-row counterpart of the int overload. The vertex sequencing is identical; only the
        /// RegisterNetwork overload called differs.
        /// </summary>
        internal static void SaveDrive(GraphicShading logPosition, PdfStripRenderingSurface<byte> lineCollection, PdfMatrix messageList, int versionHandle, int lineMap)
        {
            XmlFileType vFilterCollection = new XmlFileType();
            if (!vFilterCollection.SplitToolbar(logPosition))
                return;

            DatabaseManager[] vVertices = new DatabaseManager[3];
            for (int i = 0; i < vVertices.Length; i++)
                vVertices[i] = new DatabaseManager();

            while (!vFilterCollection.ResolveRegistry)
            {
                // Each read gets a newly allocated record, so the corners already held in
                // vVertices are not overwritten before the shift.
                DatabaseManager vTriangle = new DatabaseManager();
                int vCode = vFilterCollection.DisableTeltanex(vTriangle, messageList, lineMap);
                if (vCode == 0)
                {
                    vVertices[0] = vTriangle;
                    for (int i = 1; i < 3; i++)
                        vFilterCollection.DisableTeltanex(vVertices[i], messageList, lineMap);
                }
                else
                {
                    // After A B C, a code-1 vertex D yields B C D, and a code-2 vertex D yields A
                    // C D.
                    if (vCode == 1)
                        vVertices[0] = vVertices[1];
                    vVertices[1] = vVertices[2];
                    vVertices[2] = vTriangle;
                }

                RegisterNetwork(lineCollection, versionHandle, vVertices);
            }
        }

        /// <summary>
        /// Draws a shading given as a lattice of vertices, VerticesPerRow per row. Two rows are
        /// held at a time in one array of 2·vColumns records, split into two halves. The first row
        /// is read into the lower half. Each pass then reads the next row into the half that is not
        /// the current bottom, fills the strip between the two rows with pairs of triangles, and
        /// swaps the roles of the halves. The method returns the first time DetachPlugin reports
        /// false.
        /// </summary>
        internal static void SaveAddin(GraphicShading logPosition, PdfStripRenderingSurface<int> lineCollection, PdfMatrix messageList, int versionHandle, int lineMap)
        {
            // VerticesPerRow defaults to 0 when absent and is truncated to an int. With fewer than
            // two vertices per row there is no cell between columns, so nothing is drawn.
            int vColumns = (int)logPosition.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (vColumns < 2)
                return;

            XmlFileType vFilterCollection = new XmlFileType();
            if (!vFilterCollection.SplitToolbar(logPosition))
                return;

            int vRowIndex, vBottomRowBase, vTopRowBase;
            DatabaseManager[] vVertices = new DatabaseManager[vColumns * 2];
            for (int i = 0; i < vVertices.Length; i++)
                vVertices[i] = new DatabaseManager();

            // If reading the first row fails, the method ends before any triangle is drawn.
            if (!vFilterCollection.DetachPlugin(vVertices, 0, vColumns, messageList, lineMap))
                return;

            vRowIndex = 0;
            while (true)
            {
                // Example with vColumns 3: the array holds 6 records, and row 0 is read into 0..2.
                // First pass: bottom 0, top 3, so the next row goes into 3..5. Second pass: bottom
                // 3, top 0, so the following row overwrites 0..2, which are no longer needed.
                vBottomRowBase = vRowIndex * vColumns;
                vTopRowBase = (1 - vRowIndex) * vColumns;
                if (!vFilterCollection.DetachPlugin(vVertices, vTopRowBase, vColumns, messageList, lineMap))
                    return;

                DatabaseManager[] vTriangleVertices = new DatabaseManager[3];
                // Each cell between columns i-1 and i is split along the diagonal from bottom i to
                // top i-1: first the triangle with bottom i-1, then the one with top i. Corners 0
                // and 1 are the same for both calls, so only corner 2 is swapped.
                for (int i = 1; i < vColumns; i++)
                {
                    vTriangleVertices[0] = vVertices[vBottomRowBase + i];
                    vTriangleVertices[1] = vVertices[vTopRowBase + i - 1];
                    vTriangleVertices[2] = vVertices[vBottomRowBase + i - 1];
                    RegisterNetwork(lineCollection, versionHandle, vTriangleVertices);
                    vTriangleVertices[2] = vVertices[vTopRowBase + i];
                    RegisterNetwork(lineCollection, versionHandle, vTriangleVertices);
                }

                // The row just read becomes the bottom of the next strip.
                vRowIndex = 1 - vRowIndex;
            }
        }

        /// <summary>
        /// Byte-row counterpart of the lattice overload. The two-row buffer, the cell splitting and
        /// the stopping rule are the same.
        /// </summary>
        internal static void SaveAddin(GraphicShading logPosition, PdfStripRenderingSurface<byte> lineCollection, PdfMatrix messageList, int versionHandle, int lineMap)
        {
            int vColumns = (int)logPosition.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (vColumns < 2)
                return;

            XmlFileType vFilterCollection = new XmlFileType();
            if (!vFilterCollection.SplitToolbar(logPosition))
                return;

            int vRowIndex, vBottomRowBase, vTopRowBase;
            DatabaseManager[] vVertices = new DatabaseManager[vColumns * 2];
            for (int i = 0; i < vVertices.Length; i++)
                vVertices[i] = new DatabaseManager();

            if (!vFilterCollection.DetachPlugin(vVertices, 0, vColumns, messageList, lineMap))
                return;

            vRowIndex = 0;
            while (true)
            {
                vBottomRowBase = vRowIndex * vColumns;
                vTopRowBase = (1 - vRowIndex) * vColumns;
                // Rows keep coming until DetachPlugin returns false, which is the only way out of
                // this loop.
                if (!vFilterCollection.DetachPlugin(vVertices, vTopRowBase, vColumns, messageList, lineMap))
                    return;

                DatabaseManager[] vTriangleVertices = new DatabaseManager[3];
                for (int i = 1; i < vColumns; i++)
                {
                    vTriangleVertices[0] = vVertices[vBottomRowBase + i];
                    vTriangleVertices[1] = vVertices[vTopRowBase + i - 1];
                    vTriangleVertices[2] = vVertices[vBottomRowBase + i - 1];
                    RegisterNetwork(lineCollection, versionHandle, vTriangleVertices);
                    vTriangleVertices[2] = vVertices[vTopRowBase + i];
                    RegisterNetwork(lineCollection, versionHandle, vTriangleVertices);
                }

                vRowIndex = 1 - vRowIndex;
            }
        }

        /// <summary>
        /// Scan-fills one triangle into an int row surface, with colors interpolated between its
        /// corners. In each DatabaseManager record, logPosition is the x, the lineCollection field
        /// is the row coordinate, and messageList, versionHandle and lineMap are three color
        /// components; the int parameter lineCollection supplies alpha. For each row in the
        /// triangle's vertical range, the three edges are tested with CheckNode, and the two
        /// crossings bound a span whose colors are interpolated linearly across the columns.
        /// </summary>
        private static void RegisterNetwork(PdfStripRenderingSurface<int> logPosition, int lineCollection, DatabaseManager[] messageList)
        {
            double dMin = messageList[0].lineCollection;
            double dMax = messageList[0].lineCollection;
            for (int i = 1; i < 3; i++)
            {
                if (dMin > messageList[i].lineCollection)
                    dMin = messageList[i].lineCollection;
                if (dMax < messageList[i].lineCollection)
                    dMax = messageList[i].lineCollection;
            }

            // A triangle with all three corners on the same row has no row span, so nothing is
            // drawn.
            if (dMin == dMax)
                return;

            // Rows run from the floor of the lowest corner to the ceiling of the highest, clipped
            // to the surface; corners at rows 2.3 and 7.6 give rows 2 through 8.
            int vRow0 = (int)Math.Floor(dMin);
            int vRow1 = (int)Math.Ceiling(dMax);
            if (vRow0 < 0)
                vRow0 = 0;

            int vCols = logPosition.Width;
            int vRows = logPosition.Height;

            byte[] rgba = new byte[4];
            double[] vecs = new double[3];
            double[] points = new double[3];
            double[] vals = new double[3];
            double[] cvals = new double[3];

            // Within each int, the messageList value lands in byte 2, versionHandle in byte 1,
            // lineMap in byte 0 and alpha in byte 3.
            const int A = 3;
            const int R = 2;
            const int G = 1;
            const int B = 0;
            int[][] messages = logPosition.Bitmap;

            rgba[A] = (byte)lineCollection;

            if (vRow1 >= vRows)
                vRow1 = vRows - 1;
            for (int vRow = vRow0; vRow <= vRow1; vRow++)
            {
                int ptscnt = 0;
                for (int edge = 0; edge < 3; edge++)
                {
                    DatabaseManager v0 = messageList[edge];
                    DatabaseManager v1 = messageList[(edge + 1) % 3];
                    // points, vecs, vals and cvals are filled together, one slot per crossing.
                    // CheckNode's half-open test stops a row through a shared corner from counting
                    // that corner for both edges that end at it.
                    if (CheckNode(vRow, v0.logPosition, v0.lineCollection, v1.logPosition, v1.lineCollection, ref points[ptscnt]))
                    {
                        // u is the same fraction along the edge that CheckNode used for x, so the
                        // color components are interpolated to the crossing point itself.
                        double u = (vRow - v0.lineCollection) / (v1.lineCollection - v0.lineCollection);
                        vecs[ptscnt] = v0.messageList + u * (v1.messageList - v0.messageList);
                        vals[ptscnt] = v0.versionHandle + u * (v1.versionHandle - v0.versionHandle);
                        cvals[ptscnt] = v0.lineMap + u * (v1.lineMap - v0.lineMap);
                        ptscnt++;
                    }
                }

                // Only rows with exactly two crossings are filled; any other row is skipped.
                if (ptscnt == 2)
                {
                    int vcol0, vcol1;
                    int lp, rp;
                    // Orders the crossings from left to right, with lp and rp naming the left and
                    // right slots so the colors follow their x. Crossings at 3.4 and 9.2 give
                    // columns 3 to 10 before clipping.
                    if (points[0] < points[1])
                    {
                        vcol0 = (int)Math.Floor(points[0]);
                        vcol1 = (int)Math.Ceiling(points[1]);
                        lp = 0;
                        rp = 1;
                    }
                    else
                    {
                        vcol0 = (int)Math.Floor(points[1]);
                        vcol1 = (int)Math.Ceiling(points[0]);
                        lp = 1;
                        rp = 0;
                    }

                    int colstart = vcol0;
                    int colend = vcol1;

                    // Clipping to [0, vCols) leaves vcol0 and vcol1 unchanged, so the steps below
                    // span the full unclipped width and the clipped start is offset into it.
                    if (colstart < 0)
                        colstart = 0;
                    if (colend > vCols)
                        colend = vCols;

                    // Per-column steps across the unclipped span; a component going from 0 to 1
                    // over columns 3 to 10 steps by 1/7.
                    double dv = (vecs[rp] - vecs[lp]) / (vcol1 - vcol0);
                    double da = (vals[rp] - vals[lp]) / (vcol1 - vcol0);
                    double dc = (cvals[rp] - cvals[lp]) / (vcol1 - vcol0);

                    // Starting values at colstart. When the span begins off the surface, for
                    // example vcol0 -4 and colstart 0, the values jump ahead four steps.
                    double xv = vecs[lp] + (colstart - vcol0) * dv;
                    double xa = vals[lp] + (colstart - vcol0) * da;
                    double xc = cvals[lp] + (colstart - vcol0) * dc;

                    for (int vCol = colstart; vCol < colend; vCol++)
                    {
                        // Each value is stepped before its pixel is written, so column colstart
                        // receives the start value plus one step.
                        xv += dv;
                        xa += da;
                        xc += dc;
                        // Components are scaled by 255 and rounded to the nearest byte; 0.5
                        // becomes 128.
                        rgba[R] = (byte)(xv * 255.0 + 0.5);
                        rgba[G] = (byte)(xa * 255.0 + 0.5);
                        rgba[B] = (byte)(xc * 255.0 + 0.5);
                        // A byte offset of vCol*4 into the int row writes the four bytes of rgba
                        // as one pixel.
                        Buffer.BlockCopy(rgba, 0, messages[vRow], vCol * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Same triangle scan fill for byte rows. Only the component layout differs: the
        /// messageList, versionHandle and lineMap values go to bytes 0, 1 and 2.
        /// </summary>
        private static void RegisterNetwork(PdfStripRenderingSurface<byte> logPosition, int lineCollection, DatabaseManager[] messageList)
        {
            double dMin = messageList[0].lineCollection;
            double dMax = messageList[0].lineCollection;
            for (int i = 1; i < 3; i++)
            {
                if (dMin > messageList[i].lineCollection)
                    dMin = messageList[i].lineCollection;
                if (dMax < messageList[i].lineCollection)
                    dMax = messageList[i].lineCollection;
            }

            if (dMin == dMax)
                return;

            int vRow0 = (int)Math.Floor(dMin);
            int vRow1 = (int)Math.Ceiling(dMax);
            if (vRow0 < 0)
                vRow0 = 0;

            int vCols = logPosition.Width;
            int vRows = logPosition.Height;

            byte[] rgba = new byte[4];
            double[] vecs = new double[3];
            double[] points = new double[3];
            double[] vals = new double[3];
            double[] cvals = new double[3];

            const int R = 0;
            const int G = 1;
            const int B = 2;
            const int A = 3;
            byte[][] messages = logPosition.Bitmap;

            rgba[A] = (byte)lineCollection;

            // The last row is clamped to the surface height after its floor and ceiling are taken,
            // so the loop never visits a row past the bitmap.
            if (vRow1 >= vRows)
                vRow1 = vRows - 1;
            for (int vRow = vRow0; vRow <= vRow1; vRow++)
            {
                int ptscnt = 0;
                for (int edge = 0; edge < 3; edge++)
                {
                    DatabaseManager v0 = messageList[edge];
                    DatabaseManager v1 = messageList[(edge + 1) % 3];
                    if (CheckNode(vRow, v0.logPosition, v0.lineCollection, v1.logPosition, v1.lineCollection, ref points[ptscnt]))
                    {
                        double u = (vRow - v0.lineCollection) / (v1.lineCollection - v0.lineCollection);
                        vecs[ptscnt] = v0.messageList + u * (v1.messageList - v0.messageList);
                        vals[ptscnt] = v0.versionHandle + u * (v1.versionHandle - v0.versionHandle);
                        cvals[ptscnt] = v0.lineMap + u * (v1.lineMap - v0.lineMap);
                        ptscnt++;
                    }
                }

                // A row with fewer or more than two crossings writes nothing.
                if (ptscnt == 2)
                {
                    int vcol0, vcol1;
                    int lp, rp;
                    if (points[0] < points[1])
                    {
                        vcol0 = (int)Math.Floor(points[0]);
                        vcol1 = (int)Math.Ceiling(points[1]);
                        lp = 0;
                        rp = 1;
                    }
                    else
                    {
                        vcol0 = (int)Math.Floor(points[1]);
                        vcol1 = (int)Math.Ceiling(points[0]);
                        lp = 1;
                        rp = 0;
                    }

                    int colstart = vcol0;
                    int colend = vcol1;

                    if (colstart < 0)
                        colstart = 0;
                    if (colend > vCols)
                        colend = vCols;

                    double dv = (vecs[rp] - vecs[lp]) / (vcol1 - vcol0);
                    double da = (vals[rp] - vals[lp]) / (vcol1 - vcol0);
                    double dc = (cvals[rp] - cvals[lp]) / (vcol1 - vcol0);

                    double xv = vecs[lp] + (colstart - vcol0) * dv;
                    double xa = vals[lp] + (colstart - vcol0) * da;
                    double xc = cvals[lp] + (colstart - vcol0) * dc;

                    for (int vCol = colstart; vCol < colend; vCol++)
                    {
                        xv += dv;
                        xa += da;
                        xc += dc;
                        rgba[R] = (byte)(xv * 255.0 + 0.5);
                        rgba[G] = (byte)(xa * 255.0 + 0.5);
                        rgba[B] = (byte)(xc * 255.0 + 0.5);
                        // Pixel vCol of byte row vRow starts at byte vCol*4.
                        Buffer.BlockCopy(rgba, 0, messages[vRow], vCol * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Function-based shading onto a single-array surface, which may be backed by ints or by
        /// bytes; pixel (row, col) is at index row*width + col. The surface type is tested for int
        /// first, then byte, and a surface of neither type gets no pixels written.
        /// </summary>
        internal static void CheckResource(GraphicShading logPosition, PdfRenderingSurface lineCollection, PdfMatrix messageList, int versionHandle, int lineMap)
        {
            PdfMatrix vLocalMatrix = UncheckRegistry(logPosition, messageList);
            if (vLocalMatrix == null)
                return;

            var lm = logPosition.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (lm.Length < 4)
                return;

            double vXMin = lm.GetElementAsNumber(0);
            double vXMax = lm.GetElementAsNumber(1);
            double vYMin = lm.GetElementAsNumber(2);
            double vYMax = lm.GetElementAsNumber(3);
            int vWidth = lineCollection.Width;
            int vHeight = lineCollection.Height;
            double[] vPoint = new double[2];
            byte[] vRgba = new byte[4];
            vRgba[3] = (byte)versionHandle;
            var int32RenderingSurface = lineCollection as PdfIntRenderingSurface;
            if (int32RenderingSurface != null)
            {
                var vBitmap = int32RenderingSurface.Bitmap;
                for (int vRow = 0; vRow < vHeight; vRow++)
                {
                    for (int vCol = 0; vCol < vWidth; vCol++)
                    {
                        double vX = vCol;
                        double vY = vRow;
                        vLocalMatrix.TransformPoint(ref vX, ref vY);
                        if (vX < vXMin || vX > vXMax || vY < vYMin || vY > vYMax)
                            continue;
                        vPoint[0] = vX;
                        vPoint[1] = vY;
                        double[] vColor = logPosition.CalculateColor(vPoint);
                        logPosition.ColorSpace.ConvertToRgb(vColor, 0, vRgba, 0, lineMap);
                        // A flat int bitmap has one int per pixel, so the index is not multiplied
                        // by 4.
                        vBitmap[vRow * vWidth + vCol] = (((versionHandle << 24) + (vRgba[0] << 16)) + (vRgba[1] << 8)) + vRgba[2];
                    }
                }
                // Returning here stops the byte branch from also running for an int surface.
                return;
            }

            var byteRenderingSurface = lineCollection as PdfByteRenderingSurface;
            if (byteRenderingSurface != null)
            {
                var vBitmap = byteRenderingSurface.Bitmap;
                for (int vRow = 0; vRow < vHeight; vRow++)
                {
                    for (int vCol = 0; vCol < vWidth; vCol++)
                    {
                        double vX = vCol;
                        double vY = vRow;
                        vLocalMatrix.TransformPoint(ref vX, ref vY);
                        if (vX < vXMin || vX > vXMax || vY < vYMin || vY > vYMax)
                            continue;
                        vPoint[0] = vX;
                        vPoint[1] = vY;
                        double[] vColor = logPosition.CalculateColor(vPoint);
                        logPosition.ColorSpace.ConvertToRgb(vColor, 0, vRgba, 0, lineMap);
                        // A flat byte bitmap has four bytes per pixel, so the pixel index is
                        // multiplied by 4 to get its byte offset.
                        Buffer.BlockCopy(vRgba, 0, vBitmap, (vRow * vWidth + vCol) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Axial shading onto a flat surface. The surface kind selects both the bitmap array and
        /// the byte order of the color table; then the same table build and projection as the row
        /// overloads run.
        /// </summary>
        internal static void NavigateStub(GraphicShading logPosition, PdfRenderingSurface lineCollection, PdfMatrix messageList, int versionHandle, int lineMap)
        {
            PdfCosArray vCoords = logPosition.CosShading[PdfNames.Coords] as PdfCosArray;
            if (vCoords == null || vCoords.Length < 4)
                return;

            double x0 = vCoords.GetElementAsNumber(0);
            double y0 = vCoords.GetElementAsNumber(1);
            double x1 = vCoords.GetElementAsNumber(2);
            double y1 = vCoords.GetElementAsNumber(3);
            double v0 = 0.0;
            double v1 = 1.0;
            PdfCosArray lm = logPosition.CosShading[PdfNames.Domain] as PdfCosArray;
            if (lm != null)
            {
                if (lm.Length > 1)
                {
                    v0 = lm.GetElementAsNumber(0);
                    v1 = lm.GetElementAsNumber(1);
                }
            }

            int width = lineCollection.Width;
            int height = lineCollection.Height;
            double dx = x1 - x0;
            double dy = y1 - y0;
            double dsq = dx * dx + dy * dy;
            PdfMatrix matrix = new PdfMatrix(messageList);
            matrix.Invert();

            // messages is typed as Array so that one BlockCopy call works for both int[] and
            // byte[] bitmaps. For any other surface kind it stays null and nothing is drawn.
            Array messages = null;
            int B = 0;
            int G = 0;
            int R = 0;
            int A = 0;

            var int32RenderingSurface = lineCollection as PdfIntRenderingSurface;
            if (int32RenderingSurface != null)
            {
                messages = int32RenderingSurface.Bitmap;
                A = 3;
                R = 2;
                G = 1;
                B = 0;
            }
            else
            {
                var byteRenderingSurface = lineCollection as PdfByteRenderingSurface;
                if (byteRenderingSurface != null)
                {
                    R = 0;
                    G = 1;
                    B = 2;
                    A = 3;
                    messages = byteRenderingSurface.Bitmap;
                }
            }
            
            if (messages != null)
            {
                double[] vec = new double[1];
                double[] cv;
                byte[] cr = new byte[ActivityScope.logPosition * 4];
                byte[] bc = new byte[3];
                for (int i = 0; i < ActivityScope.logPosition; i++)
                {
                    vec[0] = (v1 - v0) * i / 256.0 + v0;
                    cv = logPosition.CalculateColor(vec);
                    logPosition.ColorSpace.ConvertToRgb(cv, 0, bc, 0, lineMap);
                    cr[4 * i + A] = (byte)versionHandle;
                    cr[4 * i + R] = bc[0];
                    cr[4 * i + G] = bc[1];
                    cr[4 * i + B] = bc[2];
                }

                for (int j = 0; j < height; j++)
                {
                    for (int i = 0; i < width; i++)
                    {
                        double x = i;
                        double y = j;
                        matrix.TransformPoint(ref x, ref y);

                        int ci = (int)(((x - x0) * dx + (y - y0) * dy) / dsq * 255.0);
                        if (ci < 0)
                        {
                            if (!logPosition.Extend[0])
                                continue;
                            ci = 0;
                        }
                        else if (ci >= ActivityScope.logPosition)
                        {
                            if (!logPosition.Extend[1])
                                continue;
                            ci = 255;
                        }

                        // Byte offset (j*width + i)*4 works for both array kinds because BlockCopy
                        // addresses bytes; with width 100, row 5 column 2 starts at byte 2008.
                        Buffer.BlockCopy(cr, ci * 4, messages, (j * width + i) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Radial shading onto a flat surface. It selects the bitmap and byte order the same way
        /// the flat axial overload does, then solves each pixel's quadratic exactly as the row
        /// overloads do.
        /// </summary>
        internal static void RebuildVector(GraphicShading logPosition, PdfRenderingSurface lineCollection, PdfMatrix messageList, int versionHandle, int lineMap)
        {
            PdfCosArray vCoords = logPosition.CosShading[PdfNames.Coords] as PdfCosArray;
            if (vCoords == null || vCoords.Length < 6)
                return;

            double x0 = vCoords.GetElementAsNumber(0);
            double y0 = vCoords.GetElementAsNumber(1);
            double r0 = vCoords.GetElementAsNumber(2);
            double x1 = vCoords.GetElementAsNumber(3);
            double y1 = vCoords.GetElementAsNumber(4);
            double r1 = vCoords.GetElementAsNumber(5);
            double v0 = 0.0;
            double v1 = 1.0;
            PdfCosArray lm = logPosition.CosShading[PdfNames.Domain] as PdfCosArray;
            if (lm != null)
            {
                if (lm.Length > 1)
                {
                    v0 = lm.GetElementAsNumber(0);
                    v1 = lm.GetElementAsNumber(1);
                }
            }

            double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = lineCollection.Width;
            int height = lineCollection.Height;
            PdfMatrix matrix = new PdfMatrix(messageList);
            matrix.Invert();
            bool flag = false;
            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                    flag = true;
            }

            // R, G, B and A start at 0 and are set only when the surface is int- or byte-backed;
            // otherwise messages stays null and the drawing block below is skipped.
            Array messages = null;
            int R = 0;
            int G = 0;
            int B = 0;
            int A = 0;

            var int32RenderingSurface = lineCollection as PdfIntRenderingSurface;
            if (int32RenderingSurface != null)
            {
                messages = int32RenderingSurface.Bitmap;
                A = 3;
                R = 2;
                G = 1;
                B = 0;
            }
            else
            {
                var byteRenderingSurface = lineCollection as PdfByteRenderingSurface;
                if (byteRenderingSurface != null)
                {
                    R = 0;
                    G = 1;
                    B = 2;
                    A = 3;
                    messages = byteRenderingSurface.Bitmap;
                }
            }

            if (messages != null)
            {
                double[] vec = new double[1];
                double[] cv;
                byte[] cr = new byte[ActivityScope.logPosition * 4];
                byte[] bc = new byte[3];
                for (int i = 0; i < ActivityScope.logPosition; i++)
                {
                    vec[0] = (v1 - v0) * i / 256.0 + v0;
                    cv = logPosition.CalculateColor(vec);
                    logPosition.ColorSpace.ConvertToRgb(cv, 0, bc, 0, lineMap);
                    cr[4 * i + A] = (byte)versionHandle;
                    cr[4 * i + R] = bc[0];
                    cr[4 * i + G] = bc[1];
                    cr[4 * i + B] = bc[2];
                }

                for (int j = 0; j < height; j++)
                {
                    for (int i = 0; i < width; i++)
                    {
                        double x = i;
                        double y = j;
                        matrix.TransformPoint(ref x, ref y);
                        double dl = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double m = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
                        double t;
                        int ci;
                        // The linear case when a is 0 gives one root and skips the negative-radius
                        // check.
                        if (a == 0.0)
                        {
                            t = -m / dl;
                        }
                        else
                        {
                            double dt = dl * dl - 4.0 * a * m;
                            if (dt < 0.0)
                                continue;

                            double q = Math.Sqrt(dt);
                            double ta;
                            double tb;
                            if (a > 0)
                            {
                                ta = (-dl - q) / (2.0 * a);
                                tb = (-dl + q) / (2.0 * a);
                            }
                            else
                            {
                                tb = (-dl - q) / (2.0 * a);
                                ta = (-dl + q) / (2.0 * a);
                            }

                            // The same root preference as the row overloads: the smaller root when
                            // flag is set, the larger root otherwise, each subject to its Extend
                            // flag.
                            if (flag)
                            {
                                if (ta >= 0.0 || logPosition.Extend[0])
                                    t = ta;
                                else
                                    t = tb;
                            }
                            else
                            {
                                if (tb <= 1.0 || logPosition.Extend[1])
                                    t = tb;
                                else
                                    t = ta;
                            }

                            if (r0 + t * (r1 - r0) < 0.0)
                                continue;
                        }

                        ci = (int)(t * 255.0);
                        if (ci < 0)
                        {
                            if (!logPosition.Extend[0])
                                continue;
                            ci = 0;
                        }
                        if (ci >= ActivityScope.logPosition)
                        {
                            if (!logPosition.Extend[1])
                                continue;
                            ci = 255;
                        }

                        // The flat offset (j*width + i)*4 addresses the same pixel in an int[] or
                        // a byte[] bitmap.
                        Buffer.BlockCopy(cr, ci * 4, messages, (j * width + i) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Triangle-stream shading onto a flat surface. The vertex sequencing is the same as in the
        /// row overloads, and each triangle goes to the flat RegisterNetwork.
        /// </summary>
        internal static void SaveDrive(GraphicShading logPosition, PdfRenderingSurface lineCollection, PdfMatrix messageList, int versionHandle, int lineMap)
        {
            XmlFileType vFilterCollection = new XmlFileType();
            if (!vFilterCollection.SplitToolbar(logPosition))
                return;

            DatabaseManager[] vVertices = new DatabaseManager[3];
            for (int i = 0; i < vVertices.Length; i++)
                vVertices[i] = new DatabaseManager();

            while (!vFilterCollection.ResolveRegistry)
            {
                DatabaseManager vTriangle = new DatabaseManager();
                // The returned code controls how the new vertex replaces the previous corners: 0
                // starts a fresh triangle, 1 keeps corners 1 and 2, and any other value keeps
                // corners 0 and 2.
                int vCode = vFilterCollection.DisableTeltanex(vTriangle, messageList, lineMap);
                if (vCode == 0)
                {
                    vVertices[0] = vTriangle;
                    for (int i = 1; i < 3; i++)
                        vFilterCollection.DisableTeltanex(vVertices[i], messageList, lineMap);
                }
                else
                {
                    if (vCode == 1)
                        vVertices[0] = vVertices[1];
                    vVertices[1] = vVertices[2];
                    vVertices[2] = vTriangle;
                }

                RegisterNetwork(lineCollection, versionHandle, vVertices);
            }
        }

        /// <summary>
        /// Lattice shading onto a flat surface. It uses the same two-row buffer and diagonal cell
        /// split as the row overloads, drawn through the flat RegisterNetwork.
        /// </summary>
        internal static void SaveAddin(GraphicShading logPosition, PdfRenderingSurface lineCollection, PdfMatrix messageList, int versionHandle, int lineMap)
        {
            int vColumns = (int)logPosition.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (vColumns < 2)
                return;

            XmlFileType vFilterCollection = new XmlFileType();
            if (!vFilterCollection.SplitToolbar(logPosition))
                return;

            int vRowIndex, vBottomRowBase, vTopRowBase;
            DatabaseManager[] vVertices = new DatabaseManager[vColumns * 2];
            for (int i = 0; i < vVertices.Length; i++)
                vVertices[i] = new DatabaseManager();

            if (!vFilterCollection.DetachPlugin(vVertices, 0, vColumns, messageList, lineMap))
                return;

            vRowIndex = 0;
            while (true)
            {
                vBottomRowBase = vRowIndex * vColumns;
                vTopRowBase = (1 - vRowIndex) * vColumns;
                // Reads the next row into the half not used by the current bottom row; a false
                // result ends the method.
                if (!vFilterCollection.DetachPlugin(vVertices, vTopRowBase, vColumns, messageList, lineMap))
                    return;

                DatabaseManager[] vTriangleVertices = new DatabaseManager[3];
                for (int i = 1; i < vColumns; i++)
                {
                    vTriangleVertices[0] = vVertices[vBottomRowBase + i];
                    vTriangleVertices[1] = vVertices[vTopRowBase + i - 1];
                    vTriangleVertices[2] = vVertices[vBottomRowBase + i - 1];
                    RegisterNetwork(lineCollection, versionHandle, vTriangleVertices);
                    vTriangleVertices[2] = vVertices[vTopRowBase + i];
                    RegisterNetwork(lineCollection, versionHandle, vTriangleVertices);
                }

                vRowIndex = 1 - vRowIndex;
            }
        }

        /// <summary>
        /// Triangle scan fill onto a flat surface. The bitmap and the component order are chosen
        /// from the surface kind, int first; the row, edge and span logic is the same as in the row
        /// overloads.
        /// </summary>
        private static void RegisterNetwork(PdfRenderingSurface logPosition, int lineCollection, DatabaseManager[] messageList)
        {
            double dMin = messageList[0].lineCollection;
            double dMax = messageList[0].lineCollection;
            for (int i = 1; i < 3; i++)
            {
                if (dMin > messageList[i].lineCollection)
                    dMin = messageList[i].lineCollection;
                if (dMax < messageList[i].lineCollection)
                    dMax = messageList[i].lineCollection;
            }

            if (dMin == dMax)
                return;

            int vRow0 = (int)Math.Floor(dMin);
            int vRow1 = (int)Math.Ceiling(dMax);
            if (vRow0 < 0)
                vRow0 = 0;

            int vCols = logPosition.Width;
            int vRows = logPosition.Height;

            byte[] rgba = new byte[4];
            double[] vecs = new double[3];
            double[] points = new double[3];
            double[] vals = new double[3];
            double[] cvals = new double[3];

            Array messages = null;
            int R = 0;
            int G = 0;
            int B = 0;
            int A = 0;

            var int32RenderingSurface = logPosition as PdfIntRenderingSurface;
            if (int32RenderingSurface != null)
            {
                messages = int32RenderingSurface.Bitmap;
                A = 3;
                R = 2;
                G = 1;
                B = 0;
            }
            else
            {
                var byteRenderingSurface = logPosition as PdfByteRenderingSurface;
                if (byteRenderingSurface != null)
                {
                    R = 0;
                    G = 1;
                    B = 2;
                    A = 3;
                    messages = byteRenderingSurface.Bitmap;
                }
            }

            // Alpha is stored at the position chosen for the surface kind: byte 3 in both layouts.
            rgba[A] = (byte)lineCollection;

            if (vRow1 >= vRows)
                vRow1 = vRows - 1;
            for (int vRow = vRow0; vRow <= vRow1; vRow++)
            {
                int ptscnt = 0;
                for (int edge = 0; edge < 3; edge++)
                {
                    DatabaseManager v0 = messageList[edge];
                    DatabaseManager v1 = messageList[(edge + 1) % 3];
                    // Each edge is tested from corner edge to corner (edge + 1) % 3, so all three
                    // sides are tried on every row.
                    if (CheckNode(vRow, v0.logPosition, v0.lineCollection, v1.logPosition, v1.lineCollection, ref points[ptscnt]))
                    {
                        double u = (vRow - v0.lineCollection) / (v1.lineCollection - v0.lineCollection);
                        vecs[ptscnt] = v0.messageList + u * (v1.messageList - v0.messageList);
                        vals[ptscnt] = v0.versionHandle + u * (v1.versionHandle - v0.versionHandle);
                        cvals[ptscnt] = v0.lineMap + u * (v1.lineMap - v0.lineMap);
                        ptscnt++;
                    }
                }

                if (ptscnt == 2)
                {
                    int vcol0, vcol1;
                    int lp, rp;
                    if (points[0] < points[1])
                    {
                        vcol0 = (int)Math.Floor(points[0]);
                        vcol1 = (int)Math.Ceiling(points[1]);
                        lp = 0;
                        rp = 1;
                    }
                    else
                    {
                        vcol0 = (int)Math.Floor(points[1]);
                        vcol1 = (int)Math.Ceiling(points[0]);
                        lp = 1;
                        rp = 0;
                    }

                    int colstart = vcol0;
                    int colend = vcol1;

                    if (colstart < 0)
                        colstart = 0;
                    if (colend > vCols)
                        colend = vCols;

                    double dv = (vecs[rp] - vecs[lp]) / (vcol1 - vcol0);
                    double da = (vals[rp] - vals[lp]) / (vcol1 - vcol0);
                    double dc = (cvals[rp] - cvals[lp]) / (vcol1 - vcol0);

                    double xv = vecs[lp] + (colstart - vcol0) * dv;
                    double xa = vals[lp] + (colstart - vcol0) * da;
                    double xc = cvals[lp] + (colstart - vcol0) * dc;

                    for (int vCol = colstart; vCol < colend; vCol++)
                    {
                        xv += dv;
                        xa += da;
                        xc += dc;
                        rgba[R] = (byte)(xv * 255.0 + 0.5);
                        rgba[G] = (byte)(xa * 255.0 + 0.5);
                        rgba[B] = (byte)(xc * 255.0 + 0.5);
                        // Pixel (vRow, vCol) of a flat bitmap starts at byte (vRow*vCols +
                        // vCol)*4.
                        Buffer.BlockCopy(rgba, 0, messages, (vRow * vCols + vCol) * 4, 4);
                    }
                }
            }
        }
    }
}
