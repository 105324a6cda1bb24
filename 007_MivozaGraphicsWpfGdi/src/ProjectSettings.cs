/*
 * Rasterizes PDF shading dictionaries into 32-bit pixel buffers. Function-based shadings are
 * evaluated at each pixel. Axial and radial shadings map each pixel to a parameter and look its
 * color up in a 256-entry table. Free-form and lattice triangle meshes are read vertex by vertex
 * and Gouraud-filled by FillTriangle. Every kind has three overloads, for int-row strip surfaces,
 * byte-row strip surfaces and flat PdfRenderingSurface buffers; these repeat the same math and
 * differ only in pixel addressing and byte order. Each pixel is first mapped back into shading
 * space through an inverted matrix, calls share no state beyond the table-size constant, and only
 * pixels the shading covers are written.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Contours;
using MivaFen.Rendering.Colors;
using MivaFen.Graphics;


namespace Mivoza.Graphics.Wpf.Gdi
{
    /// <summary>
    /// Methods for drawing shadings
    /// </summary>
    internal class ProjectSettings
    {
        /// <summary>
        /// Number of entries in the color lookup tables of the axial and radial fills, each entry
        /// taking four bytes. The code also uses the literals 256.0 and 255 next to it, so changing
        /// this value alone would make the sampling step and the clamp to the last entry disagree
        /// with the table size.
        /// </summary>
        internal const int uriInitialized = 256;

        /// <summary>
        /// Fills a radial shading into an int-per-pixel strip surface. For each pixel it solves for
        /// the parameter s of the circle, interpolated between the start circle (x0,y0,r0) and end
        /// circle (x1,y1,r1), that passes through the pixel. It picks one root according to the
        /// Extend flags and copies the matching color table entry into the row. Pixels with no
        /// usable s are skipped, so whatever the surface already held stays visible there.
        /// </summary>
        internal static void SelectDatabase(GraphicShading shading, PdfStripRenderingSurface<int> renderingSurface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            //get Coords
            PdfCosArray Coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Coords must hold at least six numbers, x0 y0 r0 x1 y1 r1; with a missing or shorter
            // array nothing is drawn.
            if (Coords == null || Coords.Length < 6) return;

            double x0 = Coords.GetElementAsNumber(0);
            double y0 = Coords.GetElementAsNumber(1);
            double r0 = Coords.GetElementAsNumber(2);
            double x1 = Coords.GetElementAsNumber(3);
            double y1 = Coords.GetElementAsNumber(4);
            double r1 = Coords.GetElementAsNumber(5);

            // The color function input runs from t0 to t1; when Domain is absent or has fewer than
            // two entries the range stays 0 to 1.
            double t0 = 0.0;
            double t1 = 1.0;
            PdfCosArray Domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (Domain != null)
                if (Domain.Length > 1)
                {
                    t0 = Domain.GetElementAsNumber(0);
                    t1 = Domain.GetElementAsNumber(1);
                }

            //a = (x(1) - x(0))^2 + (y(1) - y(0))^2 - (r(1) - r(0))^2
            double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = renderingSurface.Width;
            int height = renderingSurface.Height;
            // The inverse of matrix takes a device pixel position back into the space where Coords
            // are expressed, so the circle equations below work in shading coordinates.
            PdfMatrix InvMatrix = new PdfMatrix(matrix);
            InvMatrix.Invert();



            //detect degenerated case when beginning circle contains the end circle (sqrt((x(1) - x(0))^2 + (y(1) - y(0))^2) < r(0) - r(1))
            bool d = false;
            // Only a shrinking circle can contain the end circle. The center distance is truncated
            // to an int before the test: with r0=10, r1=7 and a distance of 3.9, (int)3.9 = 3 is
            // not below 3, so d stays false, while a distance of 2.9 gives 2 < 3 and sets it.
            if (r0 > r1)
            {
                double len = Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
                if ((int)(len) < r0 - r1)
                    d = true;
            }

            // Each element of Bitmap is one pixel row of the strip with one int per pixel, indexed
            // by j from 0 to height-1.
            int[][] Bitmap = renderingSurface.Bitmap;
            double[] tt = new double[1];
            double[] clr;


            // Color lookup table of 256 four-byte entries, built once so that the per-pixel loop
            // only copies bytes instead of evaluating the shading function and converting color
            // every time.
            byte[] t = new byte[ProjectSettings.uriInitialized * 4];
            byte[] rgb = new byte[3];
            for (int i = 0; i < ProjectSettings.uriInitialized; i++)
            {
                // Entry i samples the function at t0 + (t1 - t0) * i / 256. With the default
                // range, entry 128 uses 0.5 and entry 255 uses 255/256, about 0.996, so t1 itself
                // is never sampled.
                tt[0] = ((t1 - t0) * i) / 256.0 + t0;
                clr = shading.CalculateColor(tt);
                // ConvertToRgb fills the three bytes of rgb with red, green and blue; the same
                // buffer is reused for every entry.
                shading.ColorSpace.ConvertToRgb(clr, 0, rgb, 0, renderingIntent);

                // Bytes are stored as blue, green, red, alpha at offsets 0 to 3, so an entry
                // copied into an int on a little-endian machine reads as 0xAARRGGBB, the layout
                // DisposeMemory builds with shifts.
                t[4 * i + 3] = (byte)alpha;
                t[4 * i + 2] = rgb[0];
                t[4 * i + 1] = rgb[1];
                t[4 * i + 0] = rgb[2];
            }

            for (int j = 0; j < height; j++)
                for (int i = 0; i < width; i++)
                {
                    // Pixels are sampled at their integer coordinates, not at pixel centers.
                    double x = i;
                    double y = j;
                    // Maps the pixel into shading coordinates so it can be compared with Coords
                    // directly.
                    InvMatrix.TransformPoint(ref x, ref y);

                    // Requiring the pixel to lie on the circle with center p0 + s(p1 - p0) and
                    // radius r0 + s(r1 - r0) gives a*s*s + co*s + c = 0. Here co and c are the
                    // linear and constant coefficients for this pixel, while a is the same for
                    // every pixel.
                    double co = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double c = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

                    double s;
                    // When a is zero the equation is linear. For example, p0=(0,0), r0=0,
                    // p1=(10,0), r1=10 gives a = 100 - 100 = 0. The pixel (5,0) then gives c = 25
                    // and co = -2*(50) = -100, so s = 0.25, the circle centered at (2.5,0) with
                    // radius 2.5.
                    if (a == 0)
                        s = -c / co;
                    else
                    {
                        //get solution of equation s*s*a+s*co+c>=0  
                        //detect degenerated case when s monotonously depends on x;y for any filled area 
                        //(solution of equation s*s*a+s*co+c>=0 always exists if a>0 and positive solution of equation s*s*a+s*co+c==0 always exists if a<0)
                        double D = co * co - 4 * a * c;
                        // A negative discriminant means no circle of the family passes through
                        // this pixel, so the pixel is left as it was.
                        if (D < 0)
                            continue;

                        // Outside the contained-circle case, the larger root wins whenever it is
                        // at most 1 or the end is extended, so later circles cover earlier ones.
                        // The radius check at the end then drops any s whose circle would have a
                        // negative radius.
                        double sqd = Math.Sqrt(D);
                        double x1x;
                        double x2x;
                        // Both branches leave x1x as the smaller root and x2x as the larger one;
                        // when a < 0 the divisor 2a is negative, so adding sqd gives the smaller
                        // value.
                        if (a > 0)
                        {
                            x1x = (-co - sqd) / (2 * a);
                            x2x = (-co + sqd) / (2 * a);
                        }
                        else
                        {
                            x1x = (-co + sqd) / (2 * a);
                            x2x = (-co - sqd) / (2 * a);
                        }

                        //region of points where s<0 is colored for degenerated case
                        if (d)
                        {
                            // When the start circle contains the end circle, the smaller root is
                            // kept as long as it is non-negative or the start is extended;
                            // otherwise the larger root is used.
                            if (x1x >= 0 || shading.Extend[0])
                                s = x1x;
                            else
                                s = x2x;
                        }
                        else

                            //region of points where s>1 is colored
                            if (x2x <= 1 || shading.Extend[1])
                            s = x2x;
                        else
                            s = x1x;

                        //'Viewing Radius' characteristic (spot of light dies attached to a circle of constant size)
                        if (r0 + s * (r1 - r0) < 0)
                            continue;

                    }

                    // s is scaled to a table index and truncated toward zero: s = 0.5 gives 127
                    // and s = 1 gives 255. Any s between -1/255 and 0 also gives 0, so such pixels
                    // are painted even when the start is not extended.
                    int m = (int)(s * 255);
                    // Below the start the pixel takes the first table color only when Extend[0] is
                    // set; otherwise it is skipped.
                    if (m < 0)
                        if (shading.Extend[0])
                        {
                            m = 0;
                        }
                        else
                            continue;

                    // Past the end, from about s = 1.004 where the index reaches 256, the pixel
                    // takes the last table color only when Extend[1] is set.
                    if (m >= ProjectSettings.uriInitialized)
                        if (shading.Extend[1])
                        {
                            m = 255;
                        }
                        else
                            continue;

                    // BlockCopy offsets count bytes, so i * 4 addresses int element i of row j,
                    // and the four bytes of entry m land in exactly that pixel.
                    Buffer.BlockCopy(t,m * 4, Bitmap[j],i * 4, 4);
                }
        }

        /// <summary>
        /// Byte-row strip version of the radial fill. The math and skipping rules match the int
        /// overload, but each row is a byte array with four bytes per pixel, and the table stores
        /// red, green, blue, alpha in that order.
        /// </summary>
        internal static void SelectDatabase(GraphicShading shading, PdfStripRenderingSurface<byte> renderingSurface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            //get Coords
            PdfCosArray Coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (Coords == null || Coords.Length < 6) return;

            double x0 = Coords.GetElementAsNumber(0);
            double y0 = Coords.GetElementAsNumber(1);
            double r0 = Coords.GetElementAsNumber(2);
            double x1 = Coords.GetElementAsNumber(3);
            double y1 = Coords.GetElementAsNumber(4);
            double r1 = Coords.GetElementAsNumber(5);

            double t0 = 0.0;
            double t1 = 1.0;
            PdfCosArray Domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (Domain != null)
                if (Domain.Length > 1)
                {
                    t0 = Domain.GetElementAsNumber(0);
                    t1 = Domain.GetElementAsNumber(1);
                }

            //a = (x(1) - x(0))^2 + (y(1) - y(0))^2 - (r(1) - r(0))^2
            double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = renderingSurface.Width;
            int height = renderingSurface.Height;
            PdfMatrix InvMatrix = new PdfMatrix(matrix);
            InvMatrix.Invert();

            //detect degenerated case when beginning circle contains the end circle (sqrt((x(1) - x(0))^2 + (y(1) - y(0))^2) < r(0) - r(1))
            bool d = false;
            if (r0 > r1)
            {
                double len = Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
                if ((int)(len) < r0 - r1)
                    d = true;
            }

            // Each row is a byte array holding width * 4 bytes.
            byte[][] Bitmap = renderingSurface.Bitmap;
            double[] tt = new double[1];
            double[] clr;


            byte[] t = new byte[ProjectSettings.uriInitialized * 4];
            byte[] rgb = new byte[3];
            for (int i = 0; i < ProjectSettings.uriInitialized; i++)
            {
                tt[0] = ((t1 - t0) * i) / 256.0 + t0;
                clr = shading.CalculateColor(tt);
                shading.ColorSpace.ConvertToRgb(clr, 0, rgb, 0, renderingIntent);

                // Entries are laid out red, green, blue, alpha, the same byte order the
                // function-based fill copies into byte surfaces.
                t[4 * i + 3] = (byte)alpha;
                t[4 * i + 0] = rgb[0];
                t[4 * i + 1] = rgb[1];
                t[4 * i + 2] = rgb[2];
            }

            for (int j = 0; j < height; j++)
                for (int i = 0; i < width; i++)
                {
                    double x = i;
                    double y = j;
                    // From here on the per-pixel work is identical to the int overload; only the
                    // destination array type differs.
                    InvMatrix.TransformPoint(ref x, ref y);

                    double co = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double c = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

                    double s;
                    if (a == 0)
                        s = -c / co;
                    else
                    {
                        //get solution of equation s*s*a+s*co+c>=0  
                        //detect degenerated case when s monotonously depends on x;y for any filled area 
                        //(solution of equation s*s*a+s*co+c>=0 always exists if a>0 and positive solution of equation s*s*a+s*co+c==0 always exists if a<0)
                        double D = co * co - 4 * a * c;
                        if (D < 0)
                            continue;

                        double sqd = Math.Sqrt(D);
                        double x1x;
                        double x2x;
                        if (a > 0)
                        {
                            x1x = (-co - sqd) / (2 * a);
                            x2x = (-co + sqd) / (2 * a);
                        }
                        else
                        {
                            x1x = (-co + sqd) / (2 * a);
                            x2x = (-co - sqd) / (2 * a);
                        }

                        //region of points where s<0 is colored for degenerated case
                        if (d)
                        {
                            // Degenerate case: the smaller root is kept if it is at least 0 or
                            // Extend[0] allows negative s.
                            if (x1x >= 0 || shading.Extend[0])
                                s = x1x;
                            else
                                s = x2x;
                        }
                        else

                            //region of points where s>1 is colored
                            if (x2x <= 1 || shading.Extend[1])
                            s = x2x;
                        else
                            s = x1x;

                        //'Viewing Radius' characteristic (spot of light dies attached to a circle of constant size)
                        if (r0 + s * (r1 - r0) < 0)
                            continue;

                    }

                    // Truncating s * 255 picks the table entry; the two checks below clamp or skip
                    // indexes outside 0 to 255.
                    int m = (int)(s * 255);
                    if (m < 0)
                        if (shading.Extend[0])
                        {
                            m = 0;
                        }
                        else
                            continue;

                    if (m >= ProjectSettings.uriInitialized)
                        if (shading.Extend[1])
                        {
                            m = 255;
                        }
                        else
                            continue;

                    // Copies one four-byte entry to byte offset i * 4 of row j, which is the first
                    // byte of pixel i.
                    Buffer.BlockCopy(t, m * 4, Bitmap[j], i * 4, 4);
                }
        }

        /// <summary>
        /// Fills a function-based shading into an int-per-pixel strip surface. Each pixel is mapped
        /// into the shading's own coordinate space. If it falls inside the rectangle given by
        /// Domain, the function is evaluated at that point and the converted color is stored.
        /// Pixels outside the rectangle are left untouched. No lookup table is used because the
        /// color depends on two inputs.
        /// </summary>
        internal static void DisposeMemory(GraphicShading shading, PdfStripRenderingSurface<int> renderingSurface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            // Combines the inverse of the device matrix with the inverse of the shading's Matrix
            // entry, so one transform takes a pixel straight to domain coordinates.
            PdfMatrix mt = GetInverseShadingMatrix(shading, matrix);
            if (mt == null) return;

            PdfCosArray Domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            // Domain must hold four numbers, laid out as xmin, xmax, ymin, ymax; with fewer,
            // nothing is drawn.
            if (Domain == null || Domain.Length < 4) return;

            // Even indexes give the minimum corner and odd indexes the maximum: for Domain [0 2 0
            // 1], x runs from 0 to 2 and y from 0 to 1.
            double x0 = Domain.GetElementAsNumber(0);
            double y0 = Domain.GetElementAsNumber(2);
            double x1 = Domain.GetElementAsNumber(1);
            double y1 = Domain.GetElementAsNumber(3);

            int width = renderingSurface.Width;
            int height = renderingSurface.Height;

            double[] pt = new double[2];
            double[] clr;

            // c receives red, green and blue from the conversion in its first three bytes. c[3] is
            // preset to alpha, although this overload packs alpha from the argument instead.
            byte[] c = new byte[4];
            c[3] = (byte)alpha;


            int[][] Bitmap = renderingSurface.Bitmap;
            for (int j = 0; j < height; j++)
                for (int i = 0; i < width; i++)
                {
                    double x = i;
                    double y = j;

                    mt.TransformPoint(ref x, ref y);

                    // Both bounds are inclusive, so a point exactly on the rectangle edge is
                    // painted; points outside are skipped.
                    if (x >= x0 && x <= x1 && y >= y0 && y <= y1)
                    {
                        pt[0] = x;
                        pt[1] = y;
                        // The function receives the two shading coordinates as its input vector.
                        clr = shading.CalculateColor(pt);

                        shading.ColorSpace.ConvertToRgb(clr, 0, c, 0, renderingIntent);
                        // Packs the pixel as 0xAARRGGBB: alpha 255 with red 10, green 20 and blue
                        // 30 gives 0xFF0A141E. For alpha of 128 or more the int is negative, which
                        // only reflects its top bit.
                        Bitmap[j][i] = (alpha << 24) + (c[0] << 16) + (c[1] << 8) + (c[2]);
                    }
                }
        }

        /// <summary>
        /// Byte-row strip version of the function-based fill; it copies the four bytes of c, which
        /// are red, green, blue and then the preset alpha, straight into the row.
        /// </summary>
        internal static void DisposeMemory(GraphicShading shading, PdfStripRenderingSurface<byte> renderingSurface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfMatrix mt = GetInverseShadingMatrix(shading, matrix);
            if (mt == null) return;

            PdfCosArray Domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (Domain == null || Domain.Length < 4) return;

            double x0 = Domain.GetElementAsNumber(0);
            double y0 = Domain.GetElementAsNumber(2);
            double x1 = Domain.GetElementAsNumber(1);
            double y1 = Domain.GetElementAsNumber(3);

            int width = renderingSurface.Width;
            int height = renderingSurface.Height;

            double[] pt = new double[2];
            double[] clr;

            byte[] c = new byte[4];
            c[3] = (byte)alpha;


            byte[][] Bitmap = renderingSurface.Bitmap;
            for (int j = 0; j < height; j++)
                for (int i = 0; i < width; i++)
                {
                    double x = i;
                    double y = j;

                    mt.TransformPoint(ref x, ref y);

                    if (x >= x0 && x <= x1 && y >= y0 && y <= y1)
                    {
                        pt[0] = x;
                        pt[1] = y;
                        clr = shading.CalculateColor(pt);

                        shading.ColorSpace.ConvertToRgb(clr, 0, c, 0, renderingIntent);
                        // Byte offset i * 4 of row j is the first byte of pixel i.
                        Buffer.BlockCopy(c, 0, Bitmap[j], i * 4, 4);
                    }
                }
        }

        /// <summary>
        /// Fills an axial shading into an int-per-pixel strip surface. Each pixel is projected onto
        /// the axis from (x0,y0) to (x1,y1), and the projection fraction selects one of 256
        /// precomputed colors. The Extend flags decide whether pixels before the start or past the
        /// end get the end colors or are skipped.
        /// </summary>
        internal static void CloseDomain(GraphicShading shading, PdfStripRenderingSurface<int> renderingSurface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfCosArray Coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // Coords must hold x0, y0, x1, y1; with a shorter or missing array nothing is drawn.
            if (Coords == null || Coords.Length < 4) return;

            double x0 = Coords.GetElementAsNumber(0);
            double y0 = Coords.GetElementAsNumber(1);
            double x1 = Coords.GetElementAsNumber(2);
            double y1 = Coords.GetElementAsNumber(3);

            double t0 = 0.0;
            double t1 = 1.0;

            PdfCosArray Domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (Domain != null)
                if (Domain.Length > 1)
                {
                    t0 = Domain.GetElementAsNumber(0);
                    t1 = Domain.GetElementAsNumber(1);
                }

            int width = renderingSurface.Width;
            int height = renderingSurface.Height;

            double xdiff = x1 - x0;
            double ydiff = y1 - y0;
            // d is the squared axis length, which turns the dot product below into a fraction of
            // the axis; coinciding end points make it zero.
            double d = xdiff * xdiff + ydiff * ydiff;

            PdfMatrix InvMatrix = new PdfMatrix(matrix);
            InvMatrix.Invert();

            int[][] Bitmap = renderingSurface.Bitmap;
            // These offsets put red at byte 2, green at 1, blue at 0 and alpha at 3 of each entry,
            // so a copied entry reads as 0xAARRGGBB on a little-endian machine.
            int i4 = 3;
            int i1 = 2;
            int i2 = 1;
            int i3 = 0;

            double[] tt = new double[1];
            double[] clr;
            byte[] t = new byte[ProjectSettings.uriInitialized * 4];
            byte[] c = new byte[3];
            for (int i = 0; i < ProjectSettings.uriInitialized; i++)
            {
                // Same sampling as the radial fill: entry i uses t0 + (t1 - t0) * i / 256.
                tt[0] = ((t1 - t0) * i) / 256.0 + t0;
                clr = shading.CalculateColor(tt);
                shading.ColorSpace.ConvertToRgb(clr, 0, c, 0, renderingIntent);

                t[4 * i + i4] = (byte)alpha;
                t[4 * i + i1] = c[0];
                t[4 * i + i2] = c[1];
                t[4 * i + i3] = c[2];
            }


            for (int j = 0; j < height; j++)
                for (int i = 0; i < width; i++)
                {
                    double x = i;
                    double y = j;

                    InvMatrix.TransformPoint(ref x, ref y);

                    // The fraction along the axis is the dot product of the pixel offset with the
                    // axis, divided by the squared length, then scaled to 0..255 and truncated.
                    // With the axis (0,0) to (100,0), a point at (50,20) gives 5000 / 10000 = 0.5,
                    // so m = 127. Lines perpendicular to the axis share one color.
                    int m = (int)(((x - x0) * xdiff + (y - y0) * ydiff) / d * 255);

                    // Before the start the first color is used only when Extend[0] is set.
                    if (m < 0)
                        if (shading.Extend[0])
                        {
                            m = 0;
                        }
                        else
                            continue;

                    // An index of 256 or more lies past the end of the axis and gets the last
                    // color only when Extend[1] is set.
                    if (m >= ProjectSettings.uriInitialized)
                        if (shading.Extend[1])
                        {
                            m = 255;
                        }
                        else
                            continue;

                    // Copies table entry m into int element i of row j, since BlockCopy offsets
                    // are in bytes.
                    Buffer.BlockCopy(t, m * 4, Bitmap[j], i * 4, 4);
                }
        }

        /// <summary>
        /// Byte-row strip version of the axial fill; everything matches the int overload except the
        /// table's byte order and the row type.
        /// </summary>
        internal static void CloseDomain(GraphicShading shading, PdfStripRenderingSurface<byte> renderingSurface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfCosArray Coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (Coords == null || Coords.Length < 4) return;

            double x0 = Coords.GetElementAsNumber(0);
            double y0 = Coords.GetElementAsNumber(1);
            double x1 = Coords.GetElementAsNumber(2);
            double y1 = Coords.GetElementAsNumber(3);

            double t0 = 0.0;
            double t1 = 1.0;

            PdfCosArray Domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (Domain != null)
                if (Domain.Length > 1)
                {
                    t0 = Domain.GetElementAsNumber(0);
                    t1 = Domain.GetElementAsNumber(1);
                }

            int width = renderingSurface.Width;
            int height = renderingSurface.Height;

            double xdiff = x1 - x0;
            double ydiff = y1 - y0;
            double d = xdiff * xdiff + ydiff * ydiff;

            PdfMatrix InvMatrix = new PdfMatrix(matrix);
            InvMatrix.Invert();


            // Red, green, blue, alpha in natural byte order, as the byte surfaces use.
            int i1 = 0;
            int i2 = 1;
            int i3 = 2;
            int i4 = 3;

            byte[][] Bitmap = renderingSurface.Bitmap;
            double[] tt = new double[1];
            double[] clr;

            byte[] t = new byte[ProjectSettings.uriInitialized * 4];
            byte[] c = new byte[3];
            for (int i = 0; i < ProjectSettings.uriInitialized; i++)
            {
                tt[0] = ((t1 - t0) * i) / 256.0 + t0;
                clr = shading.CalculateColor(tt);
                shading.ColorSpace.ConvertToRgb(clr, 0, c, 0, renderingIntent);

                t[4 * i + i4] = (byte)alpha;
                t[4 * i + i1] = c[0];
                t[4 * i + i2] = c[1];
                t[4 * i + i3] = c[2];
            }


            for (int j = 0; j < height; j++)
                for (int i = 0; i < width; i++)
                {
                    double x = i;
                    double y = j;

                    InvMatrix.TransformPoint(ref x, ref y);

                    // Same projection as the int overload: a fraction of 0 maps to index 0 and a
                    // fraction of 1 to 255.
                    int m = (int)(((x - x0) * xdiff + (y - y0) * ydiff) / d * 255);

                    if (m < 0)
                        if (shading.Extend[0])
                        {
                            m = 0;
                        }
                        else
                            continue;

                    if (m >= ProjectSettings.uriInitialized)
                        if (shading.Extend[1])
                        {
                            m = 255;
                        }
                        else
                            continue;

                    Buffer.BlockCopy(t, m * 4, Bitmap[j], i * 4, 4);
                }
        }

        /// <summary>
        /// Fills a lattice-form mesh shading into an int strip surface. Rows of VerticesPerRow
        /// vertices are read one after another into a two-row buffer. Each pair of consecutive rows
        /// is split into cells of two triangles, which FillTriangle paints with interpolated
        /// colors. The method returns when a row can no longer be read.
        /// </summary>
        internal static void QuoteEmulator(GraphicShading shading, PdfStripRenderingSurface<int> renderingSurface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            // A row needs at least two vertices to form any cell; a missing entry reads as 0 and
            // stops here.
            int VerticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (VerticesPerRow < 2) return;

            Memory gShadingMemory = new Memory();
            // If UnregisterTemplate reports failure for this shading, no vertex is read and
            // nothing is drawn.
            if (!gShadingMemory.UnregisterTemplate(shading)) return;


            //stripes of triangles
            StreamTable[] points = new StreamTable[VerticesPerRow * 2];
            // Two rows of vertex objects: indexes 0 to VerticesPerRow-1 hold one row and the rest
            // hold the other, and the objects are reused for every row pair.
            for (int i = 0; i < points.Length; i++)
                points[i] = new StreamTable();

            // Reads the first row into the first half before the loop, since every cell needs an
            // earlier row to pair with.
            if (!gShadingMemory.DeleteFunction(points, 0, VerticesPerRow, matrix, renderingIntent)) return;

            // position toggles between 0 and 1 and tells which half holds the older row.
            int position = 0;
            while (true)
            {
                // For VerticesPerRow = 3, the first pass has currentNode 0 and reads into indexes
                // 3 to 5; the next pass has currentNode 3 and reads into 0 to 2.
                int currentNode = position * VerticesPerRow;
                int previousNode = (1 - position) * VerticesPerRow;

                // The next row is read into the half named previousNode, overwriting the row used
                // two passes ago, while currentNode still holds the row read before it. The loop
                // has no other exit, so it ends only when a read fails.
                if (!gShadingMemory.DeleteFunction(points, previousNode, VerticesPerRow, matrix, renderingIntent)) return;

                StreamTable[] trp = new StreamTable[3];

                // Cell i spans columns i-1 and i of both rows; for VerticesPerRow = 3 there are
                // two cells and four triangles per row pair.
                for (int i = 1; i < VerticesPerRow; i++)
                {

                    //first triangle: curRow[i], preRow[i-1], curRow[i-1]
                    trp[0] = points[currentNode + i];
                    trp[1] = points[previousNode + i - 1];
                    trp[2] = points[currentNode + i - 1];
                    FillTriangle(renderingSurface, alpha, trp);

                    //second triangle: curRow[i], preRow[i-1], preRow[i]
                    trp[2] = points[previousNode + i];
                    // Only the third vertex changes, so the two triangles share the diagonal
                    // between entries currentNode + i and previousNode + i - 1 and together cover
                    // the whole cell.
                    FillTriangle(renderingSurface, alpha, trp);
                }
                // The row just read becomes the older row of the next pass.
                position = 1 - position;
            }
        }

        /// <summary>
        /// Byte-row strip version of the lattice fill; only the row layout and the FillTriangle
        /// overload differ.
        /// </summary>
        internal static void QuoteEmulator(GraphicShading shading, PdfStripRenderingSurface<byte> renderingSurface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            int VerticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (VerticesPerRow < 2) return;

            Memory gShadingMemory = new Memory();
            if (!gShadingMemory.UnregisterTemplate(shading)) return;

            //stripes of triangles
            StreamTable[] points = new StreamTable[VerticesPerRow * 2];

            for (int i = 0; i < points.Length; i++)
                points[i] = new StreamTable();

            if (!gShadingMemory.DeleteFunction(points, 0, VerticesPerRow, matrix, renderingIntent)) return;

            int position = 0;

            while (true)
            {
                //swap rows
                int currentNode = position * VerticesPerRow;
                int previousNode = (1 - position) * VerticesPerRow;

                // Reading into the other half keeps the older row intact for this pass; a failed
                // read ends the method.
                if (!gShadingMemory.DeleteFunction(points, previousNode, VerticesPerRow, matrix, renderingIntent)) return;

                StreamTable[] trp = new StreamTable[3];

                for (int i = 1; i < VerticesPerRow; i++)
                {

                    //first triangle: curRow[i], preRow[i-1], curRow[i-1]
                    trp[0] = points[currentNode + i];
                    trp[1] = points[previousNode + i - 1];
                    trp[2] = points[currentNode + i - 1];
                    FillTriangle(renderingSurface, alpha, trp);


                    //second triangle: curRow[i], preRow[i-1], preRow[i]
                    trp[2] = points[previousNode + i];
                    FillTriangle(renderingSurface, alpha, trp);
                }

                position = 1 - position;
            }
        }

        /// <summary>
        /// Fills a free-form triangle mesh shading into an int strip surface. Vertices arrive one
        /// at a time with a flag. Flag 0 starts a new triangle from three fresh vertices. Other
        /// flags form a triangle from the new vertex and two vertices of the previous triangle, so
        /// strips and fans are painted without repeating shared vertices.
        /// </summary>
        internal static void PublishPartition(GraphicShading shading, PdfStripRenderingSurface<int> renderingSurface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            Memory gShadingMemory = new Memory();

            if (!gShadingMemory.UnregisterTemplate(shading)) return;


            // The triangle slots are filled in advance so that a first flag of 1 or 2 still has
            // objects to shift.
            StreamTable[] trp = new StreamTable[3] { new StreamTable(), new StreamTable(), new StreamTable() };

            // Reading continues until JoinToolbar becomes true, and one triangle is painted per
            // pass.
            while (!gShadingMemory.JoinToolbar)
            {
                StreamTable pt = new StreamTable();
                // The return value is the vertex's flag. Each pass reads into a fresh object
                // because the slots keep references to earlier vertices.
                int i = gShadingMemory.UncheckAssembly(pt, matrix, renderingIntent);
                if (i == 0)
                {
                    // Flag 0: the new vertex becomes the first corner and the next two reads fill
                    // the other slots in place; their flags are not used.
                    trp[0] = pt;
                    for (int ii = 1; ii < 3; ii++)
                    {
                        i = gShadingMemory.UncheckAssembly(trp[ii], matrix, renderingIntent);
                    }
                }
                else
                {
                    // Flag 1 keeps the last two corners: with corners A, B, C and new vertex D,
                    // the triangle becomes B, C, D.
                    if (i == 1)
                    {
                        trp[0] = trp[1];
                    }

                    // Any other flag keeps the first corner instead: A, B, C with D becomes A, C,
                    // D.
                    trp[1] = trp[2];
                    trp[2] = pt;
                }

                // One triangle is painted per pass, whichever flag started it.
                FillTriangle(renderingSurface, alpha, trp);
            }
        }

        /// <summary>
        /// Byte-row strip version of the free-form mesh fill, with the same flag handling as the
        /// int overload.
        /// </summary>
        internal static void PublishPartition(GraphicShading shading, PdfStripRenderingSurface<byte> renderingSurface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            Memory gShadingMemory = new Memory();

            if (!gShadingMemory.UnregisterTemplate(shading)) return;


            StreamTable[] trp = new StreamTable[3] { new StreamTable(), new StreamTable(), new StreamTable() };

            while (!gShadingMemory.JoinToolbar)
            {
                var points = new StreamTable();
                int i = gShadingMemory.UncheckAssembly(points, matrix, renderingIntent);
                if (i == 0)
                {
                    trp[0] = points;
                    for (int ii = 1; ii < 3; ii++)
                    {
                        // The two corner reads write into the existing slot objects, which
                        // belonged to triangles that are already painted.
                        var position = gShadingMemory.UncheckAssembly(trp[ii], matrix, renderingIntent);
                    }
                }
                else
                {
                    if (i == 1)
                    {
                        trp[0] = trp[1];
                    }

                    trp[1] = trp[2];
                    trp[2] = points;
                }

                FillTriangle(renderingSurface, alpha, trp);
            }
        }

        /// <summary>
        /// Paints one triangle with Gouraud shading into an int strip surface. For each pixel row
        /// it finds where the row crosses the triangle's edges and interpolates the three color
        /// components along those edges, then linearly across the span between the two crossings.
        /// Vertices give x in uriInitialized, y in generatorDisposed and color components in
        /// childVersion, previousCaption and activeSession, which are scaled by 255 when written.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<int> renderingSurface, int alpha, StreamTable[] vertices)
        {
            double ymin = vertices[0].generatorDisposed;
            double ymax = vertices[0].generatorDisposed;
            for (int i = 1; i < 3; i++)
            {
                if (ymin > vertices[i].generatorDisposed)
                    ymin = vertices[i].generatorDisposed;
                if (ymax < vertices[i].generatorDisposed)
                    ymax = vertices[i].generatorDisposed;
            }

            // A triangle with all corners at one y has no area; returning here also avoids
            // dividing by a zero edge height.
            if (ymin == ymax) return;

            // The row range is widened to whole pixels and clipped to the surface: ymin -2.3 and
            // ymax 5.2 become rows 0 to 6 on a surface taller than seven rows.
            int iymin = (int)Math.Floor(ymin);
            int iymax = (int)Math.Ceiling(ymax);
            if (iymin < 0)
                iymin = 0;

            int width = renderingSurface.Width;

            int height = renderingSurface.Height;

            byte[] bt = new byte[4];

            double[] x = new double[3];
            double[] c = new double[3];
            double[] m = new double[3];
            double[] y = new double[3];

            // These byte positions put red at 2, green at 1, blue at 0 and alpha at 3, the same
            // int layout as the lookup tables of the axial and radial fills.
            int i1 = 2;
            int i2 = 1;
            int i3 = 0;
            int i4 = 3;

            int[][] BitmapA = renderingSurface.Bitmap;

            // Alpha is constant for the whole triangle, so it is written once.
            bt[i4] = (byte)alpha;

            if (iymax >= height)
                iymax = height - 1;
            // Rows are inclusive at both ends; a row exactly at a vertex's y counts as crossing
            // both edges that meet there.
            for (int itmp = iymin; itmp <= iymax; itmp++)
            {
                int k = 0;
                for (int l = 0; l < 3; l++)
                {
                    //For some reasons pixel can intersect triangle sides twice, the code below tries to resolve the issue by checking number of intersections
                    //(nevertheless two intersections that resides on the same side of a triangle is not an issue because with gourad color interpolation 

                    StreamTable a = vertices[l];
                    StreamTable b = vertices[(l + 1) % (3)];
                    // Each edge the row crosses adds its x to x[k]; the edge starting at vertex 2
                    // wraps back to vertex 0.
                    if (IntersectEdge(itmp, a.uriInitialized, a.generatorDisposed, b.uriInitialized, b.generatorDisposed, ref x[k]))
                    {
                        // Components are interpolated by the same fraction along the edge as the
                        // crossing x, so a row halfway down an edge gets the color halfway between
                        // that edge's ends.
                        c[k] = a.childVersion + (((b.childVersion - a.childVersion) * (itmp - a.generatorDisposed)) / ((b.generatorDisposed - a.generatorDisposed)));
                        m[k] = a.previousCaption + (((b.previousCaption - a.previousCaption) * (itmp - a.generatorDisposed)) / ((b.generatorDisposed - a.generatorDisposed)));
                        y[k] = a.activeSession + (((b.activeSession - a.activeSession) * (itmp - a.generatorDisposed)) / ((b.generatorDisposed - a.generatorDisposed)));
                        k++;
                    }
                }

                // Only a row with exactly two crossings is filled. A row through a vertex that is
                // neither the top nor the bottom one meets both of its edges and the opposite
                // edge, giving three, and is left unpainted.
                if (k == 2)
                {
                    int ixmin;
                    int ixmax;
                    int n1, n2;
                    // Orders the two crossings left to right and remembers which color belongs to
                    // each end.
                    if (x[0] < x[1])
                    {
                        ixmin = (int)Math.Floor(x[0]);
                        ixmax = (int)Math.Ceiling(x[1]);
                        n1 = 0;
                        n2 = 1;
                    }
                    else
                    {
                        ixmin = (int)Math.Floor(x[1]);
                        ixmax = (int)Math.Ceiling(x[0]);
                        n1 = 1;
                        n2 = 0;
                    }

                    int iixmin = ixmin;
                    int iixmax = ixmax;
                    if (iixmin < 0) iixmin = 0;
                    // The span is clipped to the surface, but the unclipped ends are kept for the
                    // color step, so colors stay right on a partly visible span.
                    if (iixmax > width) iixmax = width;

                    // Per-pixel color step across the span: with ixmin 10, ixmax 14 and a
                    // component going from 0 to 1, the step is 0.25. When both ends fall on the
                    // same integer the span is empty and the loop below never runs.
                    double dxdiff = (c[n2] - c[n1]) / (ixmax - ixmin);
                    double dydiff = (m[n2] - m[n1]) / (ixmax - ixmin);
                    double dzdiff = (y[n2] - y[n1]) / (ixmax - ixmin);


                    // Starts from the left end's color, advanced by the clipped-away pixels: if
                    // ixmin is -2, the start moves two steps in.
                    double xdiff = (c[n1] + (iixmin - ixmin) * dxdiff);
                    double ydiff = (m[n1] + (iixmin - ixmin) * dydiff);
                    double zdiff = (y[n1] + (iixmin - ixmin) * dzdiff);

                    for (int iix = iixmin; iix < iixmax; iix++)
                    {
                        // The step is added before writing, so in the example above pixels 10 to
                        // 13 get 0.25, 0.5, 0.75 and 1.0.
                        xdiff += dxdiff;
                        ydiff += dydiff;
                        zdiff += dzdiff;

                        // Adding 0.5 rounds to the nearest byte value: 0.5 * 255 + 0.5 = 128.
                        bt[i1] = (byte)(xdiff * 255 + 0.5);
                        bt[i2] = (byte)(ydiff * 255 + 0.5);
                        bt[i3] = (byte)(zdiff * 255 + 0.5);

                        // Byte offset iix * 4 in row itmp is int element iix.
                        Buffer.BlockCopy(bt, 0, BitmapA[itmp], iix * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Byte-row strip version of FillTriangle; only the byte order and the row type differ from
        /// the int overload.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<byte> renderingSurface, int alpha, StreamTable[] vertices)
        {
            double ymin = vertices[0].generatorDisposed;
            double ymax = vertices[0].generatorDisposed;
            for (int i = 1; i < 3; i++)
            {
                if (ymin > vertices[i].generatorDisposed)
                    ymin = vertices[i].generatorDisposed;
                if (ymax < vertices[i].generatorDisposed)
                    ymax = vertices[i].generatorDisposed;
            }

            if (ymin == ymax) return;

            int iymin = (int)Math.Floor(ymin);
            int iymax = (int)Math.Ceiling(ymax);
            if (iymin < 0)
                iymin = 0;

            int width = renderingSurface.Width;
            int height = renderingSurface.Height;

            byte[] bt = new byte[4];

            double[] x = new double[3];
            double[] c = new double[3];
            double[] m = new double[3];
            double[] y = new double[3];


            // Natural red, green, blue, alpha order for byte rows.
            int i1 = 0;
            int i2 = 1;
            int i3 = 2;
            int i4 = 3;


            byte[][] BitmapA = renderingSurface.Bitmap;

            bt[i4] = (byte)alpha;

            if (iymax >= height)
                iymax = height - 1;
            for (int itmp = iymin; itmp <= iymax; itmp++)
            {
                int k = 0;
                for (int l = 0; l < 3; l++)
                {
                    //For some reasons pixel can intersect triangle sides twice, the code below tries to resolve the issue by checking number of intersections
                    //(nevertheless two intersections that resides on the same side of a triangle is not an issue because with gourad color interpolation 

                    StreamTable a = vertices[l];
                    StreamTable b = vertices[(l + 1) % (3)];
                    if (IntersectEdge(itmp, a.uriInitialized, a.generatorDisposed, b.uriInitialized, b.generatorDisposed, ref x[k]))
                    {
                        c[k] = a.childVersion + (((b.childVersion - a.childVersion) * (itmp - a.generatorDisposed)) / ((b.generatorDisposed - a.generatorDisposed)));
                        m[k] = a.previousCaption + (((b.previousCaption - a.previousCaption) * (itmp - a.generatorDisposed)) / ((b.generatorDisposed - a.generatorDisposed)));
                        y[k] = a.activeSession + (((b.activeSession - a.activeSession) * (itmp - a.generatorDisposed)) / ((b.generatorDisposed - a.generatorDisposed)));
                        k++;
                    }
                }

                if (k == 2)
                {
                    int ixmin;
                    int ixmax;
                    int n1, n2;
                    if (x[0] < x[1])
                    {
                        ixmin = (int)Math.Floor(x[0]);
                        ixmax = (int)Math.Ceiling(x[1]);
                        n1 = 0;
                        n2 = 1;
                    }
                    else
                    {
                        ixmin = (int)Math.Floor(x[1]);
                        ixmax = (int)Math.Ceiling(x[0]);
                        n1 = 1;
                        n2 = 0;
                    }

                    int iixmin = ixmin;
                    int iixmax = ixmax;
                    if (iixmin < 0) iixmin = 0;
                    if (iixmax > width) iixmax = width;

                    double dxdiff = (c[n2] - c[n1]) / (ixmax - ixmin);
                    double dydiff = (m[n2] - m[n1]) / (ixmax - ixmin);
                    double dzdiff = (y[n2] - y[n1]) / (ixmax - ixmin);


                    double xdiff = (c[n1] + (iixmin - ixmin) * dxdiff);
                    double ydiff = (m[n1] + (iixmin - ixmin) * dydiff);
                    double zdiff = (y[n1] + (iixmin - ixmin) * dzdiff);

                    for (int iix = iixmin; iix < iixmax; iix++)
                    {
                        xdiff += dxdiff;
                        ydiff += dydiff;
                        zdiff += dzdiff;

                        bt[i1] = (byte)(xdiff * 255 + 0.5);
                        bt[i2] = (byte)(ydiff * 255 + 0.5);
                        bt[i3] = (byte)(zdiff * 255 + 0.5);

                        // Byte offset iix * 4 of row itmp is the first byte of pixel iix.
                        Buffer.BlockCopy(bt, 0, BitmapA[itmp], iix * 4, 4);
                    }
                }
            }
        }


        /// <summary>
        /// Function-based fill for a flat surface. It uses the same domain test and function
        /// evaluation as the strip overloads and writes either packed ints or four bytes, depending
        /// on the concrete surface type. A surface that is neither an int nor a byte surface gets
        /// nothing drawn.
        /// </summary>
        internal static void DisposeMemory(GraphicShading shading, PdfRenderingSurface renderingSurface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfMatrix mt = GetInverseShadingMatrix(shading, matrix);
            if (mt == null) return;

            PdfCosArray Domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (Domain == null || Domain.Length < 4) return;

            double x0 = Domain.GetElementAsNumber(0);
            double y0 = Domain.GetElementAsNumber(2);
            double x1 = Domain.GetElementAsNumber(1);
            double y1 = Domain.GetElementAsNumber(3);

            int width = renderingSurface.Width;
            int height = renderingSurface.Height;

            double[] pt = new double[2];
            double[] clr;

            byte[] c = new byte[4];
            c[3] = (byte)alpha;



            // The int surface holds the whole image in one array, one int per pixel.
            PdfIntRenderingSurface surface = renderingSurface as PdfIntRenderingSurface;
            if (surface != null)
            {
                int[] Bitmap = surface.Bitmap;
                for (int j = 0; j < height; j++)
                    for (int i = 0; i < width; i++)
                    {
                        double x = i;
                        double y = j;

                        mt.TransformPoint(ref x, ref y);

                        if (x >= x0 && x <= x1 && y >= y0 && y <= y1)
                        {
                            pt[0] = x;
                            pt[1] = y;
                            clr = shading.CalculateColor(pt);

                            shading.ColorSpace.ConvertToRgb(clr, 0, c, 0, renderingIntent);
                            // Row-major index: pixel (i, j) sits at j * width + i, so (3, 2) in a
                            // 10-pixel-wide image is at 23.
                            Bitmap[j * width + i] = (alpha << 24) + (c[0] << 16) + (c[1] << 8) + (c[2]);
                        }
                    }
            }
            else
            {
                // The byte surface stores four bytes per pixel in one array.
                PdfByteRenderingSurface surfaceB = renderingSurface as PdfByteRenderingSurface;
                if (surfaceB != null)
                {
                    byte[] Bitmap = surfaceB.Bitmap;
                    for (int j = 0; j < height; j++)
                        for (int i = 0; i < width; i++)
                        {
                            double x = i;
                            double y = j;

                            mt.TransformPoint(ref x, ref y);

                            if (x >= x0 && x <= x1 && y >= y0 && y <= y1)
                            {
                                pt[0] = x;
                                pt[1] = y;
                                clr = shading.CalculateColor(pt);

                                shading.ColorSpace.ConvertToRgb(clr, 0, c, 0, renderingIntent);
                                // The byte offset is four times the pixel index, so pixel 23
                                // starts at byte 92.
                                Buffer.BlockCopy(c, 0, Bitmap, (j * width + i) * 4, 4);
                            }
                        }
                }
            }
        }

        /// <summary>
        /// Builds the transform from device pixels to function domain coordinates by combining the
        /// inverse of the device matrix with the inverse of the shading's Matrix entry. When Matrix
        /// is absent, the default-constructed matrix is inverted instead.
        /// </summary>
        private static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix transform)
        {
            var matrix = new PdfMatrix();
            // Matrix, when present, is read as six numbers passed in order to the matrix
            // constructor.
            var array = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (array != null)
            {
                matrix = new PdfMatrix(array.GetElementAsNumber(0), array.GetElementAsNumber(1), array.GetElementAsNumber(2), array.GetElementAsNumber(3), array.GetElementAsNumber(4), array.GetElementAsNumber(5));
            }

            // Both matrices are inverted before they are combined, because the fill loops go from
            // pixel to shading space rather than the other way.
            var ctm = new PdfMatrix(transform);
            ctm.Invert();
            var inverted = new PdfMatrix(matrix);
            inverted.Invert();
            // The order of this product decides which inverse a pixel goes through first; for
            // non-commuting matrices, swapping the operands changes the result.
            ctm.Multiply(inverted, true);
            return ctm;
        }

        /// <summary>
        /// Tests whether scan row y crosses the edge from (xa, ya) to (xb, yb) and, if so, stores
        /// the crossing x; on false, x is left unchanged. Both end points count as on the edge, and
        /// horizontal edges never match, which keeps the division below from hitting zero.
        /// </summary>
        private static bool IntersectEdge(int y, double xa, double ya, double xb, double yb, ref double x)
        {
            if (ya == yb)
            {
                return false;
            }
            else if (ya < yb)
            {
                // When ya < yb the row must lie between them inclusive; the else branch tests the
                // same range for an edge running the other way.
                if (y < ya || y > yb)
                {
                    return false;
                }
            }
            else if (y < yb || y > ya)
                return false;

            // Linear interpolation along the edge: from (0,0) to (10,20), row 5 gives x = 0 + 10 *
            // 5 / 20 = 2.5.
            x = xa + ((xb - xa) * (y - ya)) / ((yb - ya));
            return true;
        }

        /// <summary>
        /// Radial fill for a flat surface. It uses the same equation and root choice as the strip
        /// overloads. The concrete surface type chooses the byte layout of the lookup table, and
        /// each pixel is copied to the row-major position j * width + i.
        /// </summary>
        internal static void SelectDatabase(GraphicShading shading, PdfRenderingSurface renderingSurface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            //get Coords
            PdfCosArray Coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (Coords == null || Coords.Length < 6) return;

            double x0 = Coords.GetElementAsNumber(0);
            double y0 = Coords.GetElementAsNumber(1);
            double r0 = Coords.GetElementAsNumber(2);
            double x1 = Coords.GetElementAsNumber(3);
            double y1 = Coords.GetElementAsNumber(4);
            double r1 = Coords.GetElementAsNumber(5);

            double t0 = 0.0;
            double t1 = 1.0;
            PdfCosArray Domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (Domain != null)
                if (Domain.Length > 1)
                {
                    t0 = Domain.GetElementAsNumber(0);
                    t1 = Domain.GetElementAsNumber(1);
                }

            //a = (x(1) - x(0))^2 + (y(1) - y(0))^2 - (r(1) - r(0))^2
            double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = renderingSurface.Width;
            int height = renderingSurface.Height;
            PdfMatrix InvMatrix = new PdfMatrix(matrix);
            InvMatrix.Invert();



            //detect degenerated case when beginning circle contains the end circle (sqrt((x(1) - x(0))^2 + (y(1) - y(0))^2) < r(0) - r(1))
            bool d = false;
            if (r0 > r1)
            {
                double len = Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
                if ((int)(len) < r0 - r1)
                    d = true;
            }

            // System.Array lets one BlockCopy call serve both int[] and byte[] buffers, because
            // BlockCopy works on byte offsets of any primitive array.
            System.Array BitmapA = null;
            int i1 = 0;
            int i2 = 0;
            int i3 = 0;
            int i4 = 0;

            // An int surface gets the blue, green, red, alpha byte layout; a byte surface gets
            // red, green, blue, alpha.
            PdfIntRenderingSurface surface = renderingSurface as PdfIntRenderingSurface;
            if (surface != null)
            {
                BitmapA = surface.Bitmap;
                i4 = 3;
                i1 = 2;
                i2 = 1;
                i3 = 0;
            }
            else
            {
                PdfByteRenderingSurface surfaceb = renderingSurface as PdfByteRenderingSurface;
                if (surfaceb != null)
                {
                    i1 = 0;
                    i2 = 1;
                    i3 = 2;
                    i4 = 3;
                    BitmapA = surfaceb.Bitmap;
                }
            }


            // When the surface is neither kind, no table is built and nothing is drawn.
            if (BitmapA!=null)
            {
                double[] tt = new double[1];
                double[] clr;


                byte[] t = new byte[ProjectSettings.uriInitialized * 4];
                byte[] rgb = new byte[3];
                for (int i = 0; i < ProjectSettings.uriInitialized; i++)
                {
                    tt[0] = ((t1 - t0) * i) / 256.0 + t0;
                    clr = shading.CalculateColor(tt);
                    shading.ColorSpace.ConvertToRgb(clr, 0, rgb, 0, renderingIntent);

                    t[4 * i + i4] = (byte)alpha;
                    t[4 * i + i1] = rgb[0];
                    t[4 * i + i2] = rgb[1];
                    t[4 * i + i3] = rgb[2];
                }

                for (int j = 0; j < height; j++)
                    for (int i = 0; i < width; i++)
                    {
                        double x = i;
                        double y = j;
                        InvMatrix.TransformPoint(ref x, ref y);

                        double co = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double c = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

                        double s;
                        if (a == 0)
                            s = -c / co;
                        else
                        {
                            //get solution of equation s*s*a+s*co+c>=0  
                            //detect degenerated case when s monotonously depends on x;y for any filled area 
                            //(solution of equation s*s*a+s*co+c>=0 always exists if a>0 and positive solution of equation s*s*a+s*co+c==0 always exists if a<0)
                            double D = co * co - 4 * a * c;
                            if (D < 0)
                                continue;

                            double sqd = Math.Sqrt(D);
                            double x1x;
                            double x2x;
                            if (a > 0)
                            {
                                x1x = (-co - sqd) / (2 * a);
                                x2x = (-co + sqd) / (2 * a);
                            }
                            else
                            {
                                x1x = (-co + sqd) / (2 * a);
                                x2x = (-co - sqd) / (2 * a);
                            }

                            //region of points where s<0 is colored for degenerated case
                            if (d)
                            {
                                if (x1x >= 0 || shading.Extend[0])
                                    s = x1x;
                                else
                                    s = x2x;
                            }
                            else

                                //region of points where s>1 is colored
                                if (x2x <= 1 || shading.Extend[1])
                                s = x2x;
                            else
                                s = x1x;

                            //'Viewing Radius' characteristic (spot of light dies attached to a circle of constant size)
                            if (r0 + s * (r1 - r0) < 0)
                                continue;
                        }

                        int m = (int)(s * 255);
                        if (m < 0)
                            if (shading.Extend[0])
                            {
                                m = 0;
                            }
                            else
                                continue;

                        if (m >= ProjectSettings.uriInitialized)
                            if (shading.Extend[1])
                            {
                                m = 255;
                            }
                            else
                                continue;

                        // Byte offset (j * width + i) * 4 addresses int element j * width + i in
                        // an int buffer and the first byte of that pixel in a byte buffer.
                        Buffer.BlockCopy(t, m * 4, BitmapA, (j * width + i) * 4, 4);
                    }
            }
        }

        /// <summary>
        /// Axial fill for a flat surface. The projection and Extend handling match the strip
        /// overloads, and the concrete surface type picks the table's byte layout.
        /// </summary>
        internal static void CloseDomain(GraphicShading shading, PdfRenderingSurface renderingSurface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            PdfCosArray Coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (Coords == null || Coords.Length < 4) return;

            double x0 = Coords.GetElementAsNumber(0);
            double y0 = Coords.GetElementAsNumber(1);
            double x1 = Coords.GetElementAsNumber(2);
            double y1 = Coords.GetElementAsNumber(3);

            double t0 = 0.0;
            double t1 = 1.0;

            PdfCosArray Domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (Domain != null)
                if (Domain.Length > 1)
                {
                    t0 = Domain.GetElementAsNumber(0);
                    t1 = Domain.GetElementAsNumber(1);
                }

            int width = renderingSurface.Width;
            int height = renderingSurface.Height;

            double xdiff = x1 - x0;
            double ydiff = y1 - y0;
            double d = xdiff * xdiff + ydiff * ydiff;

            PdfMatrix InvMatrix = new PdfMatrix(matrix);
            InvMatrix.Invert();

            System.Array BitmapA = null;
            int i1 = 0;
            int i2 = 0;
            int i3 = 0;
            int i4 = 0;

            PdfIntRenderingSurface surface = renderingSurface as PdfIntRenderingSurface;
            if (surface != null)
            {
                BitmapA = surface.Bitmap;
                i4 = 3;
                i1 = 2;
                i2 = 1;
                i3 = 0;
            }
            else
            {
                PdfByteRenderingSurface surfaceb = renderingSurface as PdfByteRenderingSurface;
                if (surfaceb != null)
                {
                    i1 = 0;
                    i2 = 1;
                    i3 = 2;
                    i4 = 3;
                    BitmapA = surfaceb.Bitmap;
                }
            }

            // Surfaces of any other type are skipped entirely.
            if (BitmapA!=null)
            {
                double[] tt = new double[1];
                double[] clr;


                byte[] t = new byte[ProjectSettings.uriInitialized * 4];
                byte[] c = new byte[3];
                for (int i = 0; i < ProjectSettings.uriInitialized; i++)
                {
                    tt[0] = ((t1 - t0) * i) / 256.0 + t0;
                    clr = shading.CalculateColor(tt);
                    shading.ColorSpace.ConvertToRgb(clr, 0, c, 0, renderingIntent);

                    t[4 * i + i4] = (byte)alpha;
                    t[4 * i + i1] = c[0];
                    t[4 * i + i2] = c[1];
                    t[4 * i + i3] = c[2];
                }

                for (int j = 0; j < height; j++)
                    for (int i = 0; i < width; i++)
                    {
                        double x = i;
                        double y = j;

                        InvMatrix.TransformPoint(ref x, ref y);

                        int m = (int)(((x - x0) * xdiff + (y - y0) * ydiff) / d * 255);

                        if (m < 0)
                            if (shading.Extend[0])
                            {
                                m = 0;
                            }
                            else
                                continue;

                        if (m >= ProjectSettings.uriInitialized)
                            if (shading.Extend[1])
                            {
                                m = 255;
                            }
                            else
                                continue;

                        // Writes the chosen entry to pixel j * width + i of the flat buffer.
                        Buffer.BlockCopy(t, m * 4, BitmapA, (j * width + i) * 4, 4);
                    }
            }
        }

        /// <summary>
        /// Free-form mesh fill for a flat surface, with the same vertex-flag handling as the strip
        /// overloads; the flat FillTriangle overload dispatches on the surface type.
        /// </summary>
        internal static void PublishPartition(GraphicShading shading, PdfRenderingSurface renderingSurface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            Memory gShadingMemory = new Memory();

            if (!gShadingMemory.UnregisterTemplate(shading)) return;


            StreamTable[] trp = new StreamTable[3] { new StreamTable(), new StreamTable(), new StreamTable() };

            while (!gShadingMemory.JoinToolbar)
            {
                StreamTable pt = new StreamTable();
                int i = gShadingMemory.UncheckAssembly(pt, matrix, renderingIntent);
                if (i == 0)
                {
                    trp[0] = pt;
                    for (int ii = 1; ii < 3; ii++)
                    {
                        i = gShadingMemory.UncheckAssembly(trp[ii], matrix, renderingIntent);
                    }
                }
                else
                {
                    if (i == 1)
                    {
                        trp[0] = trp[1];
                    }

                    trp[1] = trp[2];
                    trp[2] = pt;
                }

                FillTriangle(renderingSurface, alpha, trp);
            }
        }


        /// <summary>
        /// Lattice mesh fill for a flat surface; the two-row buffer and the splitting of each cell
        /// into two triangles are the same as in the strip overloads.
        /// </summary>
        internal static void QuoteEmulator(GraphicShading shading, PdfRenderingSurface renderingSurface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            int VerticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (VerticesPerRow < 2) return;

            Memory gShadingMemory = new Memory();
            if (!gShadingMemory.UnregisterTemplate(shading)) return;


            //stripes of triangles
            StreamTable[] points = new StreamTable[VerticesPerRow * 2];
            for (int i = 0; i < points.Length; i++)
                points[i] = new StreamTable();

            if (!gShadingMemory.DeleteFunction(points, 0, VerticesPerRow, matrix, renderingIntent)) return;

            int position = 0;
            while (true)
            {
                int currentNode = position * VerticesPerRow;
                // The two halves swap roles every pass, so only indexes change and no vertex is
                // moved between halves.
                int previousNode = (1 - position) * VerticesPerRow;

                if (!gShadingMemory.DeleteFunction(points, previousNode, VerticesPerRow, matrix, renderingIntent)) return;

                StreamTable[] trp = new StreamTable[3];
                for (int i = 1; i < VerticesPerRow; i++)
                {

                    //first triangle: curRow[i], preRow[i-1], curRow[i-1]
                    trp[0] = points[currentNode + i];
                    trp[1] = points[previousNode + i - 1];
                    trp[2] = points[currentNode + i - 1];
                    FillTriangle(renderingSurface, alpha, trp);

                    //second triangle: curRow[i], preRow[i-1], preRow[i]
                    trp[2] = points[previousNode + i];
                    FillTriangle(renderingSurface, alpha, trp);
                }
                position = 1 - position;
            }
        }

        /// <summary>
        /// Flat-surface FillTriangle. The scanline and interpolation logic is the same as in the
        /// strip overloads, and the buffer and byte positions are chosen by the concrete surface
        /// type.
        /// </summary>
        private static void FillTriangle(PdfRenderingSurface renderingSurface, int alpha, StreamTable[] vertices)
        {
            double ymin = vertices[0].generatorDisposed;
            double ymax = vertices[0].generatorDisposed;
            for (int i = 1; i < 3; i++)
            {
                if (ymin > vertices[i].generatorDisposed)
                    ymin = vertices[i].generatorDisposed;
                if (ymax < vertices[i].generatorDisposed)
                    ymax = vertices[i].generatorDisposed;
            }

            if (ymin == ymax) return;

            int iymin = (int)Math.Floor(ymin);
            int iymax = (int)Math.Ceiling(ymax);
            if (iymin < 0)
                iymin = 0;

            int width = renderingSurface.Width;

            int height = renderingSurface.Height;

            byte[] bt = new byte[4];

            double[] x = new double[3];
            double[] c = new double[3];
            double[] m = new double[3];
            double[] y = new double[3];

            System.Array BitmapA = null;
            int i1 = 0;
            int i2 = 0;
            int i3 = 0;
            int i4 = 0;

            // Chooses byte positions per surface type: int pixels keep blue at byte 0, while byte
            // pixels keep red there.
            PdfIntRenderingSurface surface = renderingSurface as PdfIntRenderingSurface;
            if (surface != null)
            {
                BitmapA = surface.Bitmap;
                i4 = 3;
                i1 = 2;
                i2 = 1;
                i3 = 0;
            }
            else
            {
                PdfByteRenderingSurface surfaceb = renderingSurface as PdfByteRenderingSurface;
                if (surfaceb != null)
                {
                    i1 = 0;
                    i2 = 1;
                    i3 = 2;
                    i4 = 3;
                    BitmapA = surfaceb.Bitmap;
                }
            }


            bt[i4] = (byte)alpha;

            if (iymax >= height)
                iymax = height - 1;
            for (int itmp = iymin; itmp <= iymax; itmp++)
            {
                int k = 0;
                for (int l = 0; l < 3; l++)
                {
                    //For some reasons pixel can intersect triangle sides twice, the code below tries to resolve the issue by checking number of intersections
                    //(nevertheless two intersections that resides on the same side of a triangle is not an issue because with gourad color interpolation 

                    StreamTable a = vertices[l];
                    StreamTable b = vertices[(l + 1) % (3)];
                    if (IntersectEdge(itmp, a.uriInitialized, a.generatorDisposed, b.uriInitialized, b.generatorDisposed, ref x[k]))
                    {
                        c[k] = a.childVersion + (((b.childVersion - a.childVersion) * (itmp - a.generatorDisposed)) / ((b.generatorDisposed - a.generatorDisposed)));
                        m[k] = a.previousCaption + (((b.previousCaption - a.previousCaption) * (itmp - a.generatorDisposed)) / ((b.generatorDisposed - a.generatorDisposed)));
                        y[k] = a.activeSession + (((b.activeSession - a.activeSession) * (itmp - a.generatorDisposed)) / ((b.generatorDisposed - a.generatorDisposed)));
                        k++;
                    }
                }

                if (k == 2)
                {
                    int ixmin;
                    int ixmax;
                    int n1, n2;
                    if (x[0] < x[1])
                    {
                        ixmin = (int)Math.Floor(x[0]);
                        ixmax = (int)Math.Ceiling(x[1]);
                        n1 = 0;
                        n2 = 1;
                    }
                    else
                    {
                        ixmin = (int)Math.Floor(x[1]);
                        ixmax = (int)Math.Ceiling(x[0]);
                        n1 = 1;
                        n2 = 0;
                    }

                    int iixmin = ixmin;
                    int iixmax = ixmax;
                    if (iixmin < 0) iixmin = 0;
                    if (iixmax > width) iixmax = width;

                    double dxdiff = (c[n2] - c[n1]) / (ixmax - ixmin);
                    double dydiff = (m[n2] - m[n1]) / (ixmax - ixmin);
                    double dzdiff = (y[n2] - y[n1]) / (ixmax - ixmin);


                    double xdiff = (c[n1] + (iixmin - ixmin) * dxdiff);
                    double ydiff = (m[n1] + (iixmin - ixmin) * dydiff);
                    double zdiff = (y[n1] + (iixmin - ixmin) * dzdiff);

                    for (int iix = iixmin; iix < iixmax; iix++)
                    {
                        xdiff += dxdiff;
                        ydiff += dydiff;
                        zdiff += dzdiff;

                        bt[i1] = (byte)(xdiff * 255 + 0.5);
                        bt[i2] = (byte)(ydiff * 255 + 0.5);
                        bt[i3] = (byte)(zdiff * 255 + 0.5);

                        // Row-major byte offset of pixel (iix, itmp) in the flat buffer, four
                        // bytes per pixel.
                        Buffer.BlockCopy(bt, 0, BitmapA, (itmp * width + iix) * 4, 4);
                    }
                }
            }
        }
    }
}
