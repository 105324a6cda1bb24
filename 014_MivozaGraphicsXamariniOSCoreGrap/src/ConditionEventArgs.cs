using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    class ConditionEventArgs
    {
        /// <summary>
        /// Number of entries in the sampled colour table used by the axial and radial shadings; the
        /// index arithmetic assumes 256 (values 0..255).
        /// </summary>
        internal const int COLOR_COUNT = 256;

        /// <summary>
        /// Function-based shading on an int strip: each pixel is mapped into the domain and its
        /// colour is evaluated straight from the shading function. Pixels outside the Domain
        /// rectangle are left as they are.
        /// </summary>
        static internal void SaveMenu(GraphicShading gs, PdfStripRenderingSurface<int> bitmap, PdfMatrix inverseMatrix, int alpha, int quality)
        {
            PdfMatrix shadingMatrix = TestAction(gs, inverseMatrix);
            if (shadingMatrix == null) return;
            PdfCosArray array = gs.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (array.Length < 4) return;
            double domainX0 = array.GetElementAsNumber(0);
            double domainX1 = array.GetElementAsNumber(1);
            double domainY0 = array.GetElementAsNumber(2);
            double domainY1 = array.GetElementAsNumber(3);

            int width = bitmap.Width;
            int height = bitmap.Height;

            double[] components = new double[2];
            double[] rgb;
            byte[] rgbPixel = new byte[4];
            rgbPixel[3] = (byte)alpha;

            int[][] bitmapData = bitmap.Bitmap;

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double sx = (double)x;
                    double sy = (double)y;
                    shadingMatrix.TransformPoint(ref sx, ref sy);
                    // The Domain is ordered [xmin xmax ymin ymax]; a point on the border counts as
                    // inside.
                    if (sx < domainX0 || sx > domainX1 || sy < domainY0 || sy > domainY1) continue;
                    components[0] = sx;
                    components[1] = sy;
                    rgb = gs.CalculateColor(components);
                    gs.ColorSpace.ConvertToRgb(rgb, 0, rgbPixel, 0, quality);
                    // The pixel is packed as ARGB in one int: the alpha from the caller in the
                    // high byte, then R, G, B.
                    bitmapData[y][x] = (alpha << 24) + (rgbPixel[0] << 16) + (rgbPixel[1] << 8) + rgbPixel[2];
                }
            }
        }

        /// <summary>
        /// Function-based shading on a byte strip: each pixel's colour is written as four bytes in
        /// the order ConvertToRgb leaves them, with the alpha preset in byte 3.
        /// </summary>
        static internal void SaveMenu(GraphicShading gs, PdfStripRenderingSurface<byte> bitmap, PdfMatrix inverseMatrix, int alpha, int quality)
        {
            PdfMatrix shadingMatrix = TestAction(gs, inverseMatrix);
            if (shadingMatrix == null) return;
            PdfCosArray array = gs.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (array.Length < 4) return;
            double domainX0 = array.GetElementAsNumber(0);
            double domainX1 = array.GetElementAsNumber(1);
            double domainY0 = array.GetElementAsNumber(2);
            double domainY1 = array.GetElementAsNumber(3);

            int width = bitmap.Width;
            int height = bitmap.Height;

            double[] components = new double[2];
            double[] rgb;
            byte[] rgbaPixel = new byte[4];
            rgbaPixel[3] = (byte)alpha;

            byte[][] bitmapData = bitmap.Bitmap;

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double sx = (double)x;
                    double sy = (double)y;
                    shadingMatrix.TransformPoint(ref sx, ref sy);
                    if (sx < domainX0 || sx > domainX1 || sy < domainY0 || sy > domainY1) continue;
                    components[0] = sx;
                    components[1] = sy;
                    rgb = gs.CalculateColor(components);
                    gs.ColorSpace.ConvertToRgb(rgb, 0, rgbaPixel, 0, quality);
                    // Copies R, G, B and the preset alpha byte to this pixel's slot in the row.
                    Buffer.BlockCopy(rgbaPixel, 0, bitmapData[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Builds the matrix that maps device pixels back into the shading's domain space. The
        /// device-to-user matrix is inverted and then combined with the inverse of the shading's
        /// own Matrix entry, which is the identity when that entry is missing. The Matrix entry is
        /// read as six numbers without checking how long the array is.
        /// </summary>
        static private PdfMatrix TestAction(GraphicShading gs, PdfMatrix inverseMatrix)
        {
            PdfMatrix shadingMatrix = new PdfMatrix();
            PdfCosArray array = gs.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (array != null)
            {
                shadingMatrix = new PdfMatrix(array.GetElementAsNumber(0), array.GetElementAsNumber(1),
                    array.GetElementAsNumber(2), array.GetElementAsNumber(3), array.GetElementAsNumber(4),
                    array.GetElementAsNumber(5));
            }
            PdfMatrix resultMatrix = new PdfMatrix(inverseMatrix);
            resultMatrix.Invert();
            PdfMatrix inverseShadingMatrix = new PdfMatrix(shadingMatrix);
            inverseShadingMatrix.Invert();
            resultMatrix.Multiply(inverseShadingMatrix, true);
            return resultMatrix;
        }

        /// <summary>
        /// Finds where the edge from (x0,y0) to (x1,y1) crosses scanline y, with the lower end row
        /// included and the upper one left out. Horizontal edges give no crossing, which also stops
        /// the division by zero below. For example, the edge (0,0)-(10,10) crosses row 4 at x = 4.
        /// </summary>
        static private bool EnableDialog(int y, double x0, double y0, double x1, double y1, ref double x)
        {
            if (y0 == y1) return false;
            if (y0 < y1)
            {
                if (y < y0 || y >= y1) return false;
            }
            else if (y < y1 || y >= y0) return false;

            x = x0 + (x1 - x0) * (y - y0) / (y1 - y0);
            return true;
        }

        /// <summary>
        /// Axial shading on an int strip. The shading function is sampled once into a 256-entry
        /// colour table, and each pixel then looks up its colour from its projection onto the axis.
        /// </summary>
        static internal void RemoveProject(GraphicShading gs, PdfStripRenderingSurface<int> bitmap, PdfMatrix inverseMatrix, int alpha, int quality)
        {
            
            PdfCosArray array = gs.CosShading[PdfNames.Coords] as PdfCosArray;
            if (array == null || array.Length < 4) return;

            double x0 = array.GetElementAsNumber(0);
            double y0 = array.GetElementAsNumber(1);
            double x1 = array.GetElementAsNumber(2);
            double y1 = array.GetElementAsNumber(3);

            double t0 = 0.0;
            double t1 = 1.0;

            array = gs.CosShading[PdfNames.Domain] as PdfCosArray;
            if (array != null)
            {
                if (array.Length > 1)
                {
                    t0 = array.GetElementAsNumber(0);
                    t1 = array.GetElementAsNumber(1);
                }
            }

            int width = bitmap.Width;
            int height = bitmap.Height;

            // dl is the squared length of the axis. When both end points are equal it is 0 and the
            // projection divides by zero.
            double dx = x1 - x0;
            double dy = y1 - y0;
            double dl = dx * dx + dy * dy;

            PdfMatrix shadingMatrix = new PdfMatrix(inverseMatrix);
            shadingMatrix.Invert();

            int[][] bitmapData = bitmap.Bitmap;

            // The int layout stores each pixel as BGRA in memory, so the table bytes are laid out
            // to match.
            int alphaIndex = 3;
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;

            double[] components = new double[1];
            double[] componentsRgb;

            byte[] rgbaPixelsLine = new byte[COLOR_COUNT * 4];

            byte[] rgbPixel = new byte[3];

            for (int colorNumber = 0; colorNumber < COLOR_COUNT; colorNumber++)
            {
                // The table spans the domain [t0, t1): entry 255 samples t0 + 255/256 of the
                // range, never exactly t1.
                components[0] = ((t1 - t0) * (double)colorNumber) / (double)COLOR_COUNT + t0;
                componentsRgb = gs.CalculateColor(components);
                gs.ColorSpace.ConvertToRgb(componentsRgb, 0, rgbPixel, 0, quality);
                rgbaPixelsLine[(colorNumber * 4) + alphaIndex] = (byte)alpha;
                rgbaPixelsLine[(colorNumber * 4) + redIndex] = rgbPixel[0];
                rgbaPixelsLine[(colorNumber * 4) + greenIndex] = rgbPixel[1];
                rgbaPixelsLine[(colorNumber * 4) + blueIndex] = rgbPixel[2];
            }

            int t;

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double sx = (double)x;
                    double sy = (double)y;
                    shadingMatrix.TransformPoint(ref sx, ref sy);
                    // Projects the point onto the axis and scales to a table index: 0 at the start
                    // point, 255 at the end point. For example, the midpoint gives (int)(0.5*255)
                    // = 127.
                    t = (int)((((sx - x0) * dx + (sy - y0) * dy) / dl) * 255.0);
                    // Points before the start are painted only if Extend[0] is set, and then with
                    // the first colour; points past the end likewise use Extend[1] and the last
                    // colour. Otherwise the pixel is left untouched.
                    if (t < 0)
                    {
                        if (!gs.Extend[0]) continue;
                        t = 0;
                    }
                    else if (t >= COLOR_COUNT)
                    {
                        if (!gs.Extend[1]) continue;
                        t = 255;
                    }

                    Buffer.BlockCopy(rgbaPixelsLine, t * 4, bitmapData[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Axial shading on a byte strip; identical to the int version except that the table is in
        /// RGBA byte order.
        /// </summary>
        static internal void RemoveProject(GraphicShading gs, PdfStripRenderingSurface<byte> bitmap, PdfMatrix inverseMatrix, int alpha, int quality)
        {

            PdfCosArray array = gs.CosShading[PdfNames.Coords] as PdfCosArray;
            if (array == null || array.Length < 4) return;

            double x0 = array.GetElementAsNumber(0);
            double y0 = array.GetElementAsNumber(1);
            double x1 = array.GetElementAsNumber(2);
            double y1 = array.GetElementAsNumber(3);

            double t0 = 0.0;
            double t1 = 1.0;

            array = gs.CosShading[PdfNames.Domain] as PdfCosArray;
            if (array != null)
            {
                if (array.Length > 1)
                {
                    t0 = array.GetElementAsNumber(0);
                    t1 = array.GetElementAsNumber(1);
                }
            }

            int width = bitmap.Width;
            int height = bitmap.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;
            double dl = dx * dx + dy * dy;

            PdfMatrix shadingMatrix = new PdfMatrix(inverseMatrix);
            shadingMatrix.Invert();

            byte[][] bitmapData = bitmap.Bitmap;

            int alphaIndex = 3;
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;

            double[] components = new double[1];
            double[] componentsRgb;

            byte[] rgbaPixelsLine = new byte[COLOR_COUNT * 4];
            byte[] rgbPixel = new byte[3];

            for (int colorNumber = 0; colorNumber < COLOR_COUNT; colorNumber++)
            {
                components[0] = ((t1 - t0) * (double)colorNumber) / (double)COLOR_COUNT + t0;
                componentsRgb = gs.CalculateColor(components);
                gs.ColorSpace.ConvertToRgb(componentsRgb, 0, rgbPixel, 0, quality);
                rgbaPixelsLine[(colorNumber * 4) + alphaIndex] = (byte)alpha;
                rgbaPixelsLine[(colorNumber * 4) + redIndex] = rgbPixel[0];
                rgbaPixelsLine[(colorNumber * 4) + greenIndex] = rgbPixel[1];
                rgbaPixelsLine[(colorNumber * 4) + blueIndex] = rgbPixel[2];
            }

            int t;

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double sx = (double)x;
                    double sy = (double)y;
                    shadingMatrix.TransformPoint(ref sx, ref sy);
                    t = (int)((((sx - x0) * dx + (sy - y0) * dy) / dl) * 255.0);
                    if (t < 0)
                    {
                        if (!gs.Extend[0]) continue;
                        t = 0;
                    }
                    else if (t >= COLOR_COUNT)
                    {
                        if (!gs.Extend[1]) continue;
                        t = 255;
                    }

                    Buffer.BlockCopy(rgbaPixelsLine, t * 4, bitmapData[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Radial shading on an int strip. For each pixel it solves for the parameter t of the
        /// circle, interpolated between (x0,y0,r0) and (x1,y1,r1), that passes through the point:
        /// a*t^2 + b*t + c = 0.
        /// </summary>
        static internal void ShowAssembly(GraphicShading gs, PdfStripRenderingSurface<int> bitmap, PdfMatrix inverseMatrix, int alpha, int quality)
        {
            PdfCosArray array = gs.CosShading[PdfNames.Coords] as PdfCosArray;
            if (array == null || array.Length < 6) return;

            double x0 = array.GetElementAsNumber(0);
            double y0 = array.GetElementAsNumber(1);
            double r0 = array.GetElementAsNumber(2);
            double x1 = array.GetElementAsNumber(3);
            double y1 = array.GetElementAsNumber(4);
            double r1 = array.GetElementAsNumber(5);

            double t0 = 0.0;
            double t1 = 1.0;

            array = gs.CosShading[PdfNames.Domain] as PdfCosArray;
            if (array != null)
            {
                if (array.Length > 1)
                {
                    t0 = array.GetElementAsNumber(0);
                    t1 = array.GetElementAsNumber(1);
                }
            }

            // a is the squared centre distance minus the squared radius difference. It is the same
            // for every pixel, so it is computed once.
            double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = bitmap.Width;
            int height = bitmap.Height;

            PdfMatrix shadingMatrix = new PdfMatrix(inverseMatrix);
            shadingMatrix.Invert();

            bool extended = false;

            // extended is set when the end circle lies wholly inside the larger start circle. The
            // centre distance is truncated to an int before it is compared.
            if (r0 > r1)
            {
                int dist = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
                if (dist < (r0 - r1)) extended = true;
            }

            int[][] bitmapData = bitmap.Bitmap;

            int alphaIndex = 3;
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;

            double[] components = new double[1];
            double[] componentsRgb;

            byte[] rgbaPixelsLine = new byte[COLOR_COUNT * 4];

            byte[] rgbPixel = new byte[3];

            for (int colorNumber = 0; colorNumber < COLOR_COUNT; colorNumber++)
            {
                components[0] = ((t1 - t0) * (double)colorNumber) / (double)COLOR_COUNT + t0;
                componentsRgb = gs.CalculateColor(components);
                gs.ColorSpace.ConvertToRgb(componentsRgb, 0, rgbPixel, 0, quality);
                rgbaPixelsLine[(colorNumber * 4) + alphaIndex] = (byte)alpha;
                rgbaPixelsLine[(colorNumber * 4) + redIndex] = rgbPixel[0];
                rgbaPixelsLine[(colorNumber * 4) + greenIndex] = rgbPixel[1];
                rgbaPixelsLine[(colorNumber * 4) + blueIndex] = rgbPixel[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double sx = (double)x;
                    double sy = (double)y;
                    shadingMatrix.TransformPoint(ref sx, ref sy);

                    double b = -2.0 * ((sx - x0) * (x1 - x0) + (sy - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double c = (sx - x0) * (sx - x0) + (sy - y0) * (sy - y0) - r0 * r0;

                    double t;
                    // With a equal to 0 the equation is linear and has a single root.
                    if (a == 0)
                    {
                        t = -c / b;
                    }
                    else
                    {
                        double discriminant = b * b - 4.0 * a * c;
                        // A negative discriminant means no circle of the family passes through
                        // this point, so the pixel is not painted.
                        if (discriminant < 0) continue;
                        double dSqrt = Math.Sqrt(discriminant);
                        double t0n;
                        double t1n;
                        // t1n is always the larger root, whatever the sign of a, so that later
                        // circles cover earlier ones.
                        if (a > 0)
                        {
                            t0n = (-b - dSqrt) / (2.0 * a);
                            t1n = (-b + dSqrt) / (2.0 * a);
                        }
                        else
                        {
                            t1n = (-b - dSqrt) / (2.0 * a);
                            t0n = (-b + dSqrt) / (2.0 * a);
                        }
                        // The larger root is preferred unless it falls past 1 without Extend[1];
                        // in the nested-circle case the smaller root is used instead, subject to
                        // Extend[0].
                        if (extended)
                        {
                            if (t0n >= 0 || gs.Extend[0]) t = t0n;
                            else t = t1n;
                        }
                        else
                        {
                            if (t1n <= 1.0 || gs.Extend[1]) t = t1n;
                            else t = t0n;
                        }
                        // A circle with a negative radius is not drawn.
                        if (r0 + t * (r1 - r0) < 0) continue;
                    }

                    // Maps t in 0..1 to a table index; the same extend rules as the axial shading
                    // apply.
                    int tRounded = (int)(t * 255.0);
                    if (tRounded < 0)
                    {
                        if (!gs.Extend[0]) continue;
                        tRounded = 0;
                    }
                    if (tRounded >= COLOR_COUNT)
                    {
                        if (!gs.Extend[1]) continue;
                        tRounded = 255;
                    }

                    Buffer.BlockCopy(rgbaPixelsLine, tRounded * 4, bitmapData[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Radial shading on a byte strip; same root solving as the int version, with the table in
        /// RGBA order.
        /// </summary>
        static internal void ShowAssembly(GraphicShading gs, PdfStripRenderingSurface<byte> bitmap, PdfMatrix inverseMatrix, int alpha, int quality)
        {
            PdfCosArray array = gs.CosShading[PdfNames.Coords] as PdfCosArray;
            if (array == null || array.Length < 6) return;

            double x0 = array.GetElementAsNumber(0);
            double y0 = array.GetElementAsNumber(1);
            double r0 = array.GetElementAsNumber(2);
            double x1 = array.GetElementAsNumber(3);
            double y1 = array.GetElementAsNumber(4);
            double r1 = array.GetElementAsNumber(5);

            double t0 = 0.0;
            double t1 = 1.0;

            array = gs.CosShading[PdfNames.Domain] as PdfCosArray;
            if (array != null)
            {
                if (array.Length > 1)
                {
                    t0 = array.GetElementAsNumber(0);
                    t1 = array.GetElementAsNumber(1);
                }
            }
            double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = bitmap.Width;
            int height = bitmap.Height;

            PdfMatrix shadingMatrix = new PdfMatrix(inverseMatrix);
            shadingMatrix.Invert();

            bool extended = false;

            if (r0 > r1)
            {
                int dist = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
                if (dist < (r0 - r1)) extended = true;
            }

            byte[][] bitmapData = bitmap.Bitmap;

            int alphaIndex = 3;
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;

            double[] components = new double[1];
            double[] componentsRgb;

            byte[] rgbaPixelsLine = new byte[COLOR_COUNT * 4];

            byte[] rgbPixel = new byte[3];

            for (int colorNumber = 0; colorNumber < COLOR_COUNT; colorNumber++)
            {
                components[0] = ((t1 - t0) * (double)colorNumber) / (double)COLOR_COUNT + t0;
                componentsRgb = gs.CalculateColor(components);
                gs.ColorSpace.ConvertToRgb(componentsRgb, 0, rgbPixel, 0, quality);
                rgbaPixelsLine[(colorNumber * 4) + alphaIndex] = (byte)alpha;
                rgbaPixelsLine[(colorNumber * 4) + redIndex] = rgbPixel[0];
                rgbaPixelsLine[(colorNumber * 4) + greenIndex] = rgbPixel[1];
                rgbaPixelsLine[(colorNumber * 4) + blueIndex] = rgbPixel[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double sx = (double)x;
                    double sy = (double)y;
                    shadingMatrix.TransformPoint(ref sx, ref sy);

                    double b = -2.0 * ((sx - x0) * (x1 - x0) + (sy - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double c = (sx - x0) * (sx - x0) + (sy - y0) * (sy - y0) - r0 * r0;

                    double t;
                    if (a == 0)
                    {
                        t = -c / b;
                    }
                    else
                    {
                        double discriminant = b * b - 4.0 * a * c;
                        if (discriminant < 0) continue;
                        double dSqrt = Math.Sqrt(discriminant);
                        double t0n;
                        double t1n;
                        if (a > 0)
                        {
                            t0n = (-b - dSqrt) / (2.0 * a);
                            t1n = (-b + dSqrt) / (2.0 * a);
                        }
                        else
                        {
                            t1n = (-b - dSqrt) / (2.0 * a);
                            t0n = (-b + dSqrt) / (2.0 * a);
                        }
                        if (extended)
                        {
                            if (t0n >= 0 || gs.Extend[0]) t = t0n;
                            else t = t1n;
                        }
                        else
                        {
                            if (t1n <= 1.0 || gs.Extend[1]) t = t1n;
                            else t = t0n;
                        }
                        if (r0 + t * (r1 - r0) < 0) continue;
                    }

                    int tRounded = (int)(t * 255.0);
                    if (tRounded < 0)
                    {
                        if (!gs.Extend[0]) continue;
                        tRounded = 0;
                    }
                    if (tRounded >= COLOR_COUNT)
                    {
                        if (!gs.Extend[1]) continue;
                        tRounded = 255;
                    }

                    Buffer.BlockCopy(rgbaPixelsLine, tRounded * 4, bitmapData[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Free-form triangle mesh on an int strip. Vertices are read one at a time; edge flag 0
        /// starts a new triangle and reads two more vertices, while flags 1 and 2 reuse two
        /// vertices of the previous triangle.
        /// </summary>
        static internal void BatchBuildActivator(GraphicShading gs, PdfStripRenderingSurface<int> bitmap, PdfMatrix inverseMatrix, int alpha, int quality)
        {
            AssistantSite iterator = new AssistantSite();
            if (!iterator.QuoteDockingPane(gs))
                return;

            BitmapSettings[] colorsTriangle = { new BitmapSettings(), new BitmapSettings(), new BitmapSettings() };

            while (!iterator.ToggleDatabase)
            {
                BitmapSettings vertex = new BitmapSettings();
                int edge = iterator.UncheckPlugin(vertex, inverseMatrix, quality);

                if (edge == 0)
                {
                    colorsTriangle[0] = vertex;
                    for (int n = 1; n < 3; n++)
                        iterator.UncheckPlugin(colorsTriangle[n], inverseMatrix, quality);
                }
                else
                {
                    // Flag 1 keeps the previous triangle's edge v1-v2; flag 2 keeps v0-v2. In both
                    // cases the new vertex becomes the third.
                    if (edge == 1) colorsTriangle[0] = colorsTriangle[1];
                    colorsTriangle[1] = colorsTriangle[2];
                    colorsTriangle[2] = vertex;
                }

                ChangeIcon(bitmap, alpha, colorsTriangle);
            }
            return;
        }

        static internal void BatchBuildActivator(GraphicShading gs, PdfStripRenderingSurface<byte> bitmap, PdfMatrix inverseMatrix, int alpha, int quality)
        {
            AssistantSite iterator = new AssistantSite();
            if (!iterator.QuoteDockingPane(gs))
                return;

            BitmapSettings[] colorsTriangle = { new BitmapSettings(), new BitmapSettings(), new BitmapSettings() };

            while (!iterator.ToggleDatabase)
            {
                BitmapSettings vertex = new BitmapSettings();
                int edge = iterator.UncheckPlugin(vertex, inverseMatrix, quality);

                if (edge == 0)
                {
                    colorsTriangle[0] = vertex;
                    for (int n = 1; n < 3; n++)
                        iterator.UncheckPlugin(colorsTriangle[n], inverseMatrix, quality);
                }
                else
                {
                    if (edge == 1) colorsTriangle[0] = colorsTriangle[1];
                    colorsTriangle[1] = colorsTriangle[2];
                    colorsTriangle[2] = vertex;
                }
                ChangeIcon(bitmap, alpha, colorsTriangle);
            }
            return;
        }

        /// <summary>
        /// Lattice mesh on an int strip. Two rows of verticesPerRow vertices are held in a ring
        /// buffer of two rows, and each pair of rows is split into two triangles per cell.
        /// </summary>
        static internal void EnableComponent(GraphicShading gs, PdfStripRenderingSurface<int> bitmap, PdfMatrix inverseMatrix, int alpha, int quality)
        {
            int verticesPerRow = (int)gs.CosShading.GetKeyValueAsNumber
                (PdfNames.VerticesPerRow, 0);

            // At least two vertices per row are needed to form a cell; the upper bound keeps 2 *
            // verticesPerRow from overflowing.
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2) return;

            AssistantSite iterator = new AssistantSite();
            if (!iterator.QuoteDockingPane(gs))
                return;

            BitmapSettings[] verticesFlow = new BitmapSettings
                [2 * verticesPerRow];
            for (int n = 0; n < verticesFlow.Length; n++)
                verticesFlow[n] = new BitmapSettings();

            // The first fill reads the first row.
            if (!iterator.DeployTreeNode(verticesFlow, 0, verticesPerRow, inverseMatrix, quality))
                return;

            int start1, start2;
            BitmapSettings[] colorsTriangle = new BitmapSettings[3];

            int rowNumber = 0;

            while (true)
            {
                start1 = rowNumber * verticesPerRow;
                // start1 is the older row and start2 is the row about to be overwritten with the
                // next row read. Each pass swaps their roles so no vertices are copied.
                start2 = (1 - rowNumber) * verticesPerRow;

                // The loop ends only when no further row can be read.
                if (!iterator.DeployTreeNode(verticesFlow, start2, verticesPerRow, inverseMatrix, quality)) return;

                for (int column = 1; column < verticesPerRow; column++)
                {
                    colorsTriangle[0] = verticesFlow[start1 + column];
                    colorsTriangle[1] = verticesFlow[start2 + column - 1];
                    colorsTriangle[2] = verticesFlow[start1 + column - 1];
                    ChangeIcon(bitmap, alpha, colorsTriangle);

                    colorsTriangle[2] = verticesFlow[start2 + column];
                    ChangeIcon(bitmap, alpha, colorsTriangle);
                }

                rowNumber = 1 - rowNumber;
            }
        }

        static internal void EnableComponent(GraphicShading gs, PdfStripRenderingSurface<byte> bitmap, PdfMatrix inverseMatrix, int alpha, int quality)
        {
            int verticesPerRow = (int)gs.CosShading.GetKeyValueAsNumber
                (PdfNames.VerticesPerRow, 0);

            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2) return;

            AssistantSite iterator = new AssistantSite();
            if (!iterator.QuoteDockingPane(gs))
                return;

            BitmapSettings[] verticesFlow = new BitmapSettings
                [2 * verticesPerRow];
            for (int n = 0; n < verticesFlow.Length; n++)
                verticesFlow[n] = new BitmapSettings();

            if (!iterator.DeployTreeNode(verticesFlow, 0, verticesPerRow, inverseMatrix, quality))
                return;

            int start1, start2;
            BitmapSettings[] colorsTriangle = new BitmapSettings[3];

            int rowNumber = 0;

            while (true)
            {
                start1 = rowNumber * verticesPerRow;
                start2 = (1 - rowNumber) * verticesPerRow;

                if (!iterator.DeployTreeNode(verticesFlow, start2, verticesPerRow, inverseMatrix, quality)) return;

                for (int column = 1; column < verticesPerRow; column++)
                {
                    colorsTriangle[0] = verticesFlow[start1 + column];
                    colorsTriangle[1] = verticesFlow[start2 + column - 1];
                    colorsTriangle[2] = verticesFlow[start1 + column - 1];
                    ChangeIcon(bitmap, alpha, colorsTriangle);

                    colorsTriangle[2] = verticesFlow[start2 + column];
                    ChangeIcon(bitmap, alpha, colorsTriangle);
                }

                rowNumber = 1 - rowNumber;
            }
        }

        /// <summary>
        /// Int-strip version of the triangle fill. Each int holds one pixel, and its four bytes are
        /// written in BGRA order through Buffer.BlockCopy, which copies by byte offset, so each row
        /// is addressed with x * 4.
        /// </summary>
        static private void ChangeIcon(PdfStripRenderingSurface<int> bitmap, int alpha, BitmapSettings[] vertices)
        {
            double minY = vertices[0].previousCancel;
            double maxY = vertices[0].previousCancel;

            for (int n = 1; n < 3; n++)
            {
                if (minY > vertices[n].previousCancel)
                    minY = vertices[n].previousCancel;
                if (maxY < vertices[n].previousCancel)
                    maxY = vertices[n].previousCancel;
            }

            if (minY == maxY) return;

            int minYInt = (int)Math.Floor(minY);
            int maxYInt = (int)Math.Ceiling(maxY);

            if (minYInt < 0)
                minYInt = 0;

            int width = bitmap.Width;
            int height = bitmap.Height;

            byte[] bitmapPixel = new byte[4];

            double[] findGap = new double[3];
            double[] colorsR = new double[3];
            double[] colorsG = new double[3];
            double[] colorsB = new double[3];

            int xMin, xMax, vertexMin, vertexMax;
            double timesR, timesG, timesB, currentR, currentG, currentB;
            int gapX1, gapX2;

            const int BLUE_COLOR_INDEX = 0;
            const int GREEN_COLOR_INDEX = 1;
            const int RED_COLOR_INDEX = 2;
            const int ALPHA_COLOR_INDEX = 3;

            int[][] bitmapData = bitmap.Bitmap;
            bitmapPixel[ALPHA_COLOR_INDEX] = (byte)alpha;

            if (maxYInt >= height) maxYInt = height - 1;

            for (int y = minYInt; y <= maxYInt; y++)
            {
                int count = 0;
                for (int a = 0; a < 3; a++)
                {
                    BitmapSettings vertexA = vertices[a];
                    BitmapSettings vertexB = vertices[(a + 1) % 3];

                    if (ConditionEventArgs.EnableDialog(y, vertexA.versionAvailable, vertexA.previousCancel, vertexB.versionAvailable, vertexB.previousCancel, ref findGap[count]))
                    {
                        colorsR[count] = vertexA.valuesID + (vertexB.valuesID - vertexA.valuesID) *
                            (y - vertexA.previousCancel) / (vertexB.previousCancel - vertexA.previousCancel);
                        colorsG[count] = vertexA.addressAvailable + (vertexB.addressAvailable - vertexA.addressAvailable) *
                            (y - vertexA.previousCancel) / (vertexB.previousCancel - vertexA.previousCancel);
                        colorsB[count] = vertexA.currentCaption + (vertexB.currentCaption - vertexA.currentCaption) *
                            (y - vertexA.previousCancel) / (vertexB.previousCancel - vertexA.previousCancel);

                        count++;
                    }
                }

                // Only rows crossed by exactly two edges are filled.
                if (count != 2) continue;

                if (findGap[0] < findGap[1])
                {
                    xMin = (int)Math.Floor(findGap[0]);
                    xMax = (int)Math.Ceiling(findGap[1]);
                    vertexMin = 0;
                    vertexMax = 1;
                }
                else
                {
                    xMin = (int)Math.Floor(findGap[1]);
                    xMax = (int)Math.Ceiling(findGap[0]);
                    vertexMin = 1;
                    vertexMax = 0;
                }

                gapX1 = xMin;
                gapX2 = xMax;
                if (gapX1 < 0) gapX1 = 0;
                if (gapX2 > width) gapX2 = width;
                // The colour step is taken from the unclipped span width, so clipping the span
                // does not change the gradient.
                timesR = (colorsR[vertexMax] - colorsR[vertexMin]) / (xMax - xMin);
                timesG = (colorsG[vertexMax] - colorsG[vertexMin]) / (xMax - xMin);
                timesB = (colorsB[vertexMax] - colorsB[vertexMin]) / (xMax - xMin);
                currentR = colorsR[vertexMin] + (gapX1 - xMin) * timesR;
                currentG = colorsG[vertexMin] + (gapX1 - xMin) * timesG;
                currentB = colorsB[vertexMin] + (gapX1 - xMin) * timesB;

                for (int x = gapX1; x < gapX2; x++)
                {
                    currentR += timesR;
                    currentG += timesG;
                    currentB += timesB;
                    bitmapPixel[RED_COLOR_INDEX] = (byte)(currentR * 255.0 + 0.5);
                    bitmapPixel[GREEN_COLOR_INDEX] = (byte)(currentG * 255.0 + 0.5);
                    bitmapPixel[BLUE_COLOR_INDEX] = (byte)(currentB * 255.0 + 0.5);
                    Buffer.BlockCopy(bitmapPixel, 0, bitmapData[y], x * 4, 4);
                }
            }
            return;
        }

        /// <summary>
        /// Byte-strip version of the triangle fill. Rows are separate byte arrays in RGBA order,
        /// four bytes per pixel.
        /// </summary>
        static private void ChangeIcon(PdfStripRenderingSurface<byte> bitmap, int alpha, BitmapSettings[] vertices)
        {
            double minY = vertices[0].previousCancel;
            double maxY = vertices[0].previousCancel;

            for (int n = 1; n < 3; n++)
            {
                if (minY > vertices[n].previousCancel)
                    minY = vertices[n].previousCancel;
                if (maxY < vertices[n].previousCancel)
                    maxY = vertices[n].previousCancel;
            }

            if (minY == maxY) return;

            int minYInt = (int)Math.Floor(minY);
            int maxYInt = (int)Math.Ceiling(maxY);

            if (minYInt < 0)
                minYInt = 0;

            int width = bitmap.Width;
            int height = bitmap.Height;

            byte[] bitmapPixel = new byte[4];

            double[] findGap = new double[3];
            double[] colorsR = new double[3];
            double[] colorsG = new double[3];
            double[] colorsB = new double[3];

            int xMin, xMax, vertexMin, vertexMax;
            double timesR, timesG, timesB, currentR, currentG, currentB;
            int gapX1, gapX2;

            const int RED_COLOR_INDEX = 0;
            const int GREEN_COLOR_INDEX = 1;
            const int BLUE_COLOR_INDEX = 2;
            const int ALPHA_COLOR_INDEX = 3;

            byte[][] bitmapData = bitmap.Bitmap;
            bitmapPixel[ALPHA_COLOR_INDEX] = (byte)alpha;

            if (maxYInt >= height)
                maxYInt = height - 1;
            for (int y = minYInt; y <= maxYInt; y++)
            {
                int count = 0;
                for (int a = 0; a < 3; a++)
                {
                    BitmapSettings vertexA = vertices[a];
                    BitmapSettings vertexB = vertices[(a + 1) % 3];

                    if (ConditionEventArgs.EnableDialog(y, vertexA.versionAvailable, vertexA.previousCancel, vertexB.versionAvailable, vertexB.previousCancel, ref findGap[count]))
                    {
                        colorsR[count] = vertexA.valuesID + (vertexB.valuesID - vertexA.valuesID) *
                            (y - vertexA.previousCancel) / (vertexB.previousCancel - vertexA.previousCancel);
                        colorsG[count] = vertexA.addressAvailable + (vertexB.addressAvailable - vertexA.addressAvailable) *
                            (y - vertexA.previousCancel) / (vertexB.previousCancel - vertexA.previousCancel);
                        colorsB[count] = vertexA.currentCaption + (vertexB.currentCaption - vertexA.currentCaption) *
                            (y - vertexA.previousCancel) / (vertexB.previousCancel - vertexA.previousCancel);

                        count++;
                    }
                }

                // Only rows crossed by exactly two edges are filled.
                if (count != 2) continue;

                if (findGap[0] < findGap[1])
                {
                    xMin = (int)Math.Floor(findGap[0]);
                    xMax = (int)Math.Ceiling(findGap[1]);
                    vertexMin = 0;
                    vertexMax = 1;
                }
                else
                {
                    xMin = (int)Math.Floor(findGap[1]);
                    xMax = (int)Math.Ceiling(findGap[0]);
                    vertexMin = 1;
                    vertexMax = 0;
                }

                gapX1 = xMin;
                gapX2 = xMax;
                if (gapX1 < 0) gapX1 = 0;
                if (gapX2 > width) gapX2 = width;
                timesR = (colorsR[vertexMax] - colorsR[vertexMin]) / (xMax - xMin);
                timesG = (colorsG[vertexMax] - colorsG[vertexMin]) / (xMax - xMin);
                timesB = (colorsB[vertexMax] - colorsB[vertexMin]) / (xMax - xMin);
                currentR = colorsR[vertexMin] + (gapX1 - xMin) * timesR;
                currentG = colorsG[vertexMin] + (gapX1 - xMin) * timesG;
                currentB = colorsB[vertexMin] + (gapX1 - xMin) * timesB;

                for (int x = gapX1; x < gapX2; x++)
                {
                    currentR += timesR;
                    currentG += timesG;
                    currentB += timesB;
                    bitmapPixel[RED_COLOR_INDEX] = (byte)(currentR * 255.0 + 0.5);
                    bitmapPixel[GREEN_COLOR_INDEX] = (byte)(currentG * 255.0 + 0.5);
                    bitmapPixel[BLUE_COLOR_INDEX] = (byte)(currentB * 255.0 + 0.5);
                    Buffer.BlockCopy(bitmapPixel, 0, bitmapData[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Function-based shading on a whole, non-strip surface. The surface is a single flat array
        /// addressed with y * width + x, and only int and byte surfaces are written.
        /// </summary>
        static internal void SaveMenu(GraphicShading gs, PdfRenderingSurface bitmap, PdfMatrix inverseMatrix, int alpha, int quality)
        {
            PdfMatrix shadingMatrix = TestAction(gs, inverseMatrix);
            if (shadingMatrix == null) return;
            PdfCosArray array = gs.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (array.Length < 4) return;
            double domainX0 = array.GetElementAsNumber(0);
            double domainX1 = array.GetElementAsNumber(1);
            double domainY0 = array.GetElementAsNumber(2);
            double domainY1 = array.GetElementAsNumber(3);

            int width = bitmap.Width;
            int height = bitmap.Height;

            double[] components = new double[2];
            double[] rgb;
            byte[] rgbPixel = new byte[4];
            rgbPixel[3] = (byte)alpha;

            PdfIntRenderingSurface intSurface = bitmap as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                int[] bitmapData = intSurface.Bitmap;
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double sx = (double)x;
                        double sy = (double)y;
                        shadingMatrix.TransformPoint(ref sx, ref sy);
                        if (sx < domainX0 || sx > domainX1 || sy < domainY0 || sy > domainY1) continue;
                        components[0] = sx;
                        components[1] = sy;
                        rgb = gs.CalculateColor(components);
                        gs.ColorSpace.ConvertToRgb(rgb, 0, rgbPixel, 0, quality);
                        bitmapData[y * width + x] = (alpha << 24) + (rgbPixel[0] << 16) + (rgbPixel[1] << 8) + rgbPixel[2];
                    }
                }
                return;
            }

            PdfByteRenderingSurface byteSurface = bitmap as PdfByteRenderingSurface;
            if (byteSurface != null)
            {
                byte[] bitmapData = byteSurface.Bitmap;
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double sx = (double)x;
                        double sy = (double)y;
                        shadingMatrix.TransformPoint(ref sx, ref sy);
                        if (sx < domainX0 || sx > domainX1 || sy < domainY0 || sy > domainY1) continue;
                        components[0] = sx;
                        components[1] = sy;
                        rgb = gs.CalculateColor(components);
                        gs.ColorSpace.ConvertToRgb(rgb, 0, rgbPixel, 0, quality);
                        Buffer.BlockCopy(rgbPixel, 0, bitmapData, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Axial shading on a whole surface; the channel order follows the surface type, and any
        /// other surface type is left unpainted.
        /// </summary>
        static internal void RemoveProject(GraphicShading gs, PdfRenderingSurface bitmap, PdfMatrix inverseMatrix, int alpha, int quality)
        {
            PdfCosArray array = gs.CosShading[PdfNames.Coords] as PdfCosArray;
            if (array == null || array.Length < 4) return;

            double x0 = array.GetElementAsNumber(0);
            double y0 = array.GetElementAsNumber(1);
            double x1 = array.GetElementAsNumber(2);
            double y1 = array.GetElementAsNumber(3);

            double t0 = 0.0;
            double t1 = 1.0;

            array = gs.CosShading[PdfNames.Domain] as PdfCosArray;
            if (array != null)
            {
                if (array.Length > 1)
                {
                    t0 = array.GetElementAsNumber(0);
                    t1 = array.GetElementAsNumber(1);
                }
            }

            int width = bitmap.Width;
            int height = bitmap.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;
            double dl = dx * dx + dy * dy;

            PdfMatrix shadingMatrix = new PdfMatrix(inverseMatrix);
            shadingMatrix.Invert();

            Array bitmapArray = null;
            int alphaIndex = 0;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;

            PdfIntRenderingSurface intSurface = bitmap as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                bitmapArray = intSurface.Bitmap;
                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            }
            else
            {
                PdfByteRenderingSurface byteSurface = bitmap as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;
                    bitmapArray = byteSurface.Bitmap;
                }
            }

            if (bitmapArray != null)
            {
                double[] components = new double[1];
                double[] componentsRgb;

                byte[] rgbaPixelsLine = new byte[COLOR_COUNT * 4];

                byte[] rgbPixel = new byte[3];

                for (int colorNumber = 0; colorNumber < COLOR_COUNT; colorNumber++)
                {
                    components[0] = ((t1 - t0) * (double)colorNumber) / (double)COLOR_COUNT + t0;
                    componentsRgb = gs.CalculateColor(components);
                    gs.ColorSpace.ConvertToRgb(componentsRgb, 0, rgbPixel, 0, quality);
                    rgbaPixelsLine[(colorNumber * 4) + alphaIndex] = (byte)alpha;
                    rgbaPixelsLine[(colorNumber * 4) + redIndex] = rgbPixel[0];
                    rgbaPixelsLine[(colorNumber * 4) + greenIndex] = rgbPixel[1];
                    rgbaPixelsLine[(colorNumber * 4) + blueIndex] = rgbPixel[2];
                }

                int t;

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double sx = (double)x;
                        double sy = (double)y;
                        shadingMatrix.TransformPoint(ref sx, ref sy);
                        t = (int)((((sx - x0) * dx + (sy - y0) * dy) / dl) * 255.0);
                        if (t < 0)
                        {
                            if (!gs.Extend[0]) continue;
                            t = 0;
                        }
                        else if (t >= COLOR_COUNT)
                        {
                            if (!gs.Extend[1]) continue;
                            t = 255;
                        }
                        // The offset is in bytes, four per pixel, for both the int and the byte
                        // arrays.
                        Buffer.BlockCopy(rgbaPixelsLine, t * 4, bitmapArray, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Radial shading on a whole surface; same root selection and extend rules as the strip
        /// versions.
        /// </summary>
        static internal void ShowAssembly(GraphicShading gs, PdfRenderingSurface bitmap, PdfMatrix inverseMatrix, int alpha, int quality)
        {
            PdfCosArray array = gs.CosShading[PdfNames.Coords] as PdfCosArray;
            if (array == null || array.Length < 6) return;

            double x0 = array.GetElementAsNumber(0);
            double y0 = array.GetElementAsNumber(1);
            double r0 = array.GetElementAsNumber(2);
            double x1 = array.GetElementAsNumber(3);
            double y1 = array.GetElementAsNumber(4);
            double r1 = array.GetElementAsNumber(5);

            double t0 = 0.0;
            double t1 = 1.0;

            array = gs.CosShading[PdfNames.Domain] as PdfCosArray;
            if (array != null)
            {
                if (array.Length > 1)
                {
                    t0 = array.GetElementAsNumber(0);
                    t1 = array.GetElementAsNumber(1);
                }
            }

            double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int width = bitmap.Width;
            int height = bitmap.Height;

            PdfMatrix shadingMatrix = new PdfMatrix(inverseMatrix);
            shadingMatrix.Invert();

            bool extended = false;

            if (r0 > r1)
            {
                int dist = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
                if (dist < (r0 - r1)) extended = true;
            }

            Array bitmapArray = null;
            int alphaIndex = 0;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;

            PdfIntRenderingSurface intSurface = bitmap as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                bitmapArray = intSurface.Bitmap;
                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            }
            else
            {
                PdfByteRenderingSurface byteSurface = bitmap as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;
                    bitmapArray = byteSurface.Bitmap;
                }
            }

            if (bitmapArray != null)
            {
                double[] components = new double[1];
                double[] componentsRgb;

                byte[] rgbaPixelsLine = new byte[COLOR_COUNT * 4];

                byte[] rgbPixel = new byte[3];

                for (int colorNumber = 0; colorNumber < COLOR_COUNT; colorNumber++)
                {
                    components[0] = ((t1 - t0) * (double)colorNumber) / (double)COLOR_COUNT + t0;
                    componentsRgb = gs.CalculateColor(components);
                    gs.ColorSpace.ConvertToRgb(componentsRgb, 0, rgbPixel, 0, quality);
                    rgbaPixelsLine[(colorNumber * 4) + alphaIndex] = (byte)alpha;
                    rgbaPixelsLine[(colorNumber * 4) + redIndex] = rgbPixel[0];
                    rgbaPixelsLine[(colorNumber * 4) + greenIndex] = rgbPixel[1];
                    rgbaPixelsLine[(colorNumber * 4) + blueIndex] = rgbPixel[2];
                }

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double sx = (double)x;
                        double sy = (double)y;
                        shadingMatrix.TransformPoint(ref sx, ref sy);

                        double b = -2.0 * ((sx - x0) * (x1 - x0) + (sy - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double c = (sx - x0) * (sx - x0) + (sy - y0) * (sy - y0) - r0 * r0;

                        double t;
                        if (a == 0)
                        {
                            t = -c / b;
                        }
                        else
                        {
                            double discriminant = b * b - 4.0 * a * c;
                            if (discriminant < 0) continue;
                            double dSqrt = Math.Sqrt(discriminant);
                            double t0n;
                            double t1n;
                            if (a > 0)
                            {
                                t0n = (-b - dSqrt) / (2.0 * a);
                                t1n = (-b + dSqrt) / (2.0 * a);
                            }
                            else
                            {
                                t1n = (-b - dSqrt) / (2.0 * a);
                                t0n = (-b + dSqrt) / (2.0 * a);
                            }
                            if (extended)
                            {
                                if (t0n >= 0 || gs.Extend[0]) t = t0n;
                                else t = t1n;
                            }
                            else
                            {
                                if (t1n <= 1.0 || gs.Extend[1]) t = t1n;
                                else t = t0n;
                            }
                            if (r0 + t * (r1 - r0) < 0) continue;
                        }

                        int tRounded = (int)(t * 255.0);
                        if (tRounded < 0)
                        {
                            if (!gs.Extend[0]) continue;
                            tRounded = 0;
                        }
                        if (tRounded >= COLOR_COUNT)
                        {
                            if (!gs.Extend[1]) continue;
                            tRounded = 255;
                        }
                        Buffer.BlockCopy(rgbaPixelsLine, tRounded * 4, bitmapArray, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Free-form triangle mesh on a whole surface; the vertex-sharing rules are the same as in
        /// the strip versions.
        /// </summary>
        static internal void BatchBuildActivator(GraphicShading gs, PdfRenderingSurface bitmap, PdfMatrix inverseMatrix, int alpha, int quality)
        {
            AssistantSite iterator = new AssistantSite();
            if (!iterator.QuoteDockingPane(gs))
                return;

            BitmapSettings[] colorsTriangle = { new BitmapSettings(), new BitmapSettings(), new BitmapSettings() };

            while (!iterator.ToggleDatabase)
            {
                BitmapSettings vertex = new BitmapSettings();
                int edge = iterator.UncheckPlugin(vertex, inverseMatrix, quality);

                if (edge == 0)
                {
                    colorsTriangle[0] = vertex;
                    for (int n = 1; n < 3; n++)
                        iterator.UncheckPlugin(colorsTriangle[n], inverseMatrix, quality);
                }
                else
                {
                    if (edge == 1) colorsTriangle[0] = colorsTriangle[1];
                    colorsTriangle[1] = colorsTriangle[2];
                    colorsTriangle[2] = vertex;
                }

                ChangeIcon(bitmap, alpha, colorsTriangle);
            }
            return;
        }

        /// <summary>
        /// Lattice mesh on a whole surface, using the same two-row ring buffer.
        /// </summary>
        static internal void EnableComponent(GraphicShading gs, PdfRenderingSurface bitmap, PdfMatrix inverseMatrix, int alpha, int quality)
        {
            int verticesPerRow = (int)gs.CosShading.GetKeyValueAsNumber
                (PdfNames.VerticesPerRow, 0);

            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2) return;

            AssistantSite iterator = new AssistantSite();
            if (!iterator.QuoteDockingPane(gs))
                return;

            BitmapSettings[] verticesFlow = new BitmapSettings
                [2 * verticesPerRow];
            for (int n = 0; n < verticesFlow.Length; n++)
                verticesFlow[n] = new BitmapSettings();

            if (!iterator.DeployTreeNode(verticesFlow, 0, verticesPerRow, inverseMatrix, quality))
                return;

            int start1, start2;
            BitmapSettings[] colorsTriangle = new BitmapSettings[3];

            int rowNumber = 0;

            while (true)
            {
                start1 = rowNumber * verticesPerRow;
                start2 = (1 - rowNumber) * verticesPerRow;

                if (!iterator.DeployTreeNode(verticesFlow, start2, verticesPerRow, inverseMatrix, quality)) return;

                for (int column = 1; column < verticesPerRow; column++)
                {
                    colorsTriangle[0] = verticesFlow[start1 + column];
                    colorsTriangle[1] = verticesFlow[start2 + column - 1];
                    colorsTriangle[2] = verticesFlow[start1 + column - 1];
                    ChangeIcon(bitmap, alpha, colorsTriangle);

                    colorsTriangle[2] = verticesFlow[start2 + column];
                    ChangeIcon(bitmap, alpha, colorsTriangle);
                }

                rowNumber = 1 - rowNumber;
            }
        }

        /// <summary>
        /// Scanline-fills one triangle on a whole surface, linearly interpolating RGB from the
        /// vertices (previousCancel is the device y, versionAvailable the device x,
        /// valuesID/addressAvailable/currentCaption the colour components in 0..1). The per-surface
        /// byte indexes put the int layout as BGRA and the byte layout as RGBA. A triangle with all
        /// three vertices on one row is skipped.
        /// </summary>
        static private void ChangeIcon(PdfRenderingSurface bitmap, int alpha, BitmapSettings[] vertices)
        {
            double minY = vertices[0].previousCancel;
            double maxY = vertices[0].previousCancel;

            for (int n = 1; n < 3; n++)
            {
                if (minY > vertices[n].previousCancel)
                    minY = vertices[n].previousCancel;
                if (maxY < vertices[n].previousCancel)
                    maxY = vertices[n].previousCancel;
            }

            if (minY == maxY) return;

            int minYInt = (int)Math.Floor(minY);
            int maxYInt = (int)Math.Ceiling(maxY);

            if (minYInt < 0)
                minYInt = 0;

            int width = bitmap.Width;
            int height = bitmap.Height;

            byte[] bitmapPixel = new byte[4];

            double[] findGap = new double[3];
            double[] colorsR = new double[3];
            double[] colorsG = new double[3];
            double[] colorsB = new double[3];

            int xMin, xMax, vertexMin, vertexMax;
            double timesR, timesG, timesB, currentR, currentG, currentB;
            int gapX1, gapX2;

            Array bitmapArray = null;
            int alphaIndex = 0;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;

            PdfIntRenderingSurface intSurface = bitmap as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                bitmapArray = intSurface.Bitmap;
                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            }
            else
            {
                PdfByteRenderingSurface byteSurface = bitmap as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;
                    bitmapArray = byteSurface.Bitmap;
                }
            }

            // Alpha is written once; only the colour bytes change inside the loop. If the surface
            // is neither int nor byte, bitmapArray stays null and every index stays 0, so all four
            // channel writes land on one byte.
            bitmapPixel[alphaIndex] = (byte)alpha;

            // Clamping the bottom row stops the fill from writing past the last scanline; the top
            // row was clamped to 0 above.
            if (maxYInt >= height) maxYInt = height - 1;

            for (int y = minYInt; y <= maxYInt; y++)
            {
                int count = 0;
                // Each of the three edges is tested against this row; an edge that spans the row
                // yields one crossing x and the colour interpolated at that height along the edge.
                for (int a = 0; a < 3; a++)
                {
                    BitmapSettings vertexA = vertices[a];
                    BitmapSettings vertexB = vertices[(a + 1) % 3];
                    if (!ConditionEventArgs.EnableDialog(y, vertexA.versionAvailable, vertexA.previousCancel,
                            vertexB.versionAvailable,
                            vertexB.previousCancel,
                            ref findGap[count]))
                        continue;
                    colorsR[count] = vertexA.valuesID + (vertexB.valuesID - vertexA.valuesID)*
                                     (y - vertexA.previousCancel)/(vertexB.previousCancel - vertexA.previousCancel);
                    colorsG[count] = vertexA.addressAvailable + (vertexB.addressAvailable - vertexA.addressAvailable)*
                                     (y - vertexA.previousCancel)/(vertexB.previousCancel - vertexA.previousCancel);
                    colorsB[count] = vertexA.currentCaption + (vertexB.currentCaption - vertexA.currentCaption)*
                                     (y - vertexA.previousCancel)/(vertexB.previousCancel - vertexA.previousCancel);

                    count++;
                }

                // A row is filled only when exactly two edges cross it.
                if (count != 2) continue;

                // Order the two crossings left to right, and remember which crossing's colour
                // belongs to which end of the span.
                if (findGap[0] < findGap[1])
                {
                    xMin = (int)Math.Floor(findGap[0]);
                    xMax = (int)Math.Ceiling(findGap[1]);
                    vertexMin = 0;
                    vertexMax = 1;
                }
                else
                {
                    xMin = (int)Math.Floor(findGap[1]);
                    xMax = (int)Math.Ceiling(findGap[0]);
                    vertexMin = 1;
                    vertexMax = 0;
                }

                gapX1 = xMin;
                gapX2 = xMax;
                if (gapX1 < 0) gapX1 = 0;
                if (gapX2 > width) gapX2 = width;
                // The colour steps are worked out over the unclipped span, so the colour at each
                // pixel does not depend on where the surface edge cuts the span. For example,
                // colours 0 and 1 across xMin 10, xMax 20 step by 0.1 per pixel.
                timesR = (colorsR[vertexMax] - colorsR[vertexMin])/(xMax - xMin);
                timesG = (colorsG[vertexMax] - colorsG[vertexMin])/(xMax - xMin);
                timesB = (colorsB[vertexMax] - colorsB[vertexMin])/(xMax - xMin);
                // Move the starting colour forward by the part of the span cut off on the left, so
                // clipping does not shift the gradient.
                currentR = colorsR[vertexMin] + (gapX1 - xMin)*timesR;
                currentG = colorsG[vertexMin] + (gapX1 - xMin)*timesG;
                currentB = colorsB[vertexMin] + (gapX1 - xMin)*timesB;

                // The colour is stepped before it is stored, so the first pixel already gets one
                // step added and the last pixel reaches the far end's colour.
                for (int x = gapX1; x < gapX2; x++)
                {
                    currentR += timesR;
                    currentG += timesG;
                    currentB += timesB;
                    // Channels are in 0..1 and are rounded to the nearest byte: 0.5 becomes 128.
                    bitmapPixel[redIndex] = (byte)(currentR*255.0 + 0.5);
                    bitmapPixel[greenIndex] = (byte)(currentG*255.0 + 0.5);
                    bitmapPixel[blueIndex] = (byte)(currentB*255.0 + 0.5);
                    Buffer.BlockCopy(bitmapPixel, 0, bitmapArray, (y*width + x)*4, 4);
                }
            }
            return;
        }
    }
}
