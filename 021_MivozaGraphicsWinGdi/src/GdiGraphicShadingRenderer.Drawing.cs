/*
 * Paints PDF shadings into pixel bitmaps by computing a color for each device pixel. There are
 * three families of overloads: strip surfaces whose bitmap is an array of int rows, strip surfaces
 * with byte rows, and whole surfaces holding one flat int or byte array, chosen by a type test.
 * Function-based shadings map every pixel back through the inverted matrices and evaluate the
 * shading function there. Axial and radial shadings first fill a 256-entry color table across the
 * Domain, then turn each pixel into a table index and apply Extend. Free-form and lattice meshes
 * are read vertex by vertex through EmulatorFactory, and each triangle is painted by FillTriangle,
 * which calls GetHitValue for every row. Nothing is shared between calls, and pixels outside a
 * shading are left as they were.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Win.Gdi
{
    /// <summary>
    /// Only static members, so one instance is never shared. Int surfaces store each pixel's bytes
    /// as blue, green, red, alpha; byte surfaces store them as red, green, blue, alpha.
    /// </summary>
    internal class GdiGraphicShadingRenderer
    {
        /// <summary>
        /// Number of entries in the axial and radial color tables; each entry takes four bytes. The
        /// strip overloads write the same 256 inline, and their index math (scale by 255, clamp to
        /// 0..255) relies on this size.
        /// </summary>
        internal const int ColorTableSize = 256;

        /// <summary>
        /// Builds the matrix that takes a device pixel back into shading space. It inverts the
        /// passed matrix and the shading's own Matrix entry, then multiplies the two inverses; the
        /// scatter-plot methods send each pixel through the result before testing it against
        /// Domain.
        /// </summary>
        private static PdfMatrix GetShadingMatrix(GraphicShading graphicShad, PdfMatrix matrix)
        {
            // Used as-is when the shading dictionary has no Matrix entry, or has one that is not
            // an array.
            PdfMatrix shadingMatrix = new PdfMatrix();
            PdfCosArray cosMatrix = graphicShad.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (cosMatrix != null)
            {
                // Elements 0 to 5 are passed in order as the six numbers of an affine matrix.
                shadingMatrix = new PdfMatrix(
                    cosMatrix.GetElementAsNumber(0),
                    cosMatrix.GetElementAsNumber(1),
                    cosMatrix.GetElementAsNumber(2),
                    cosMatrix.GetElementAsNumber(3),
                    cosMatrix.GetElementAsNumber(4),
                    cosMatrix.GetElementAsNumber(5));
            }

            PdfMatrix result = new PdfMatrix(matrix);
            result.Invert();
            PdfMatrix shadingMatrixInverted = new PdfMatrix(shadingMatrix);
            shadingMatrixInverted.Invert();
            // The true argument picks the multiplication order defined by PdfMatrix. Swapping the
            // order would give a different mapping whenever both matrices are non-trivial.
            result.Multiply(shadingMatrixInverted, true);

            return result;
        }

        /// <summary>
        /// Finds where a triangle edge crosses a pixel row. It returns true and sets hitX only when
        /// the row lies in the half-open span [lower y, upper y) of the edge; otherwise hitX is
        /// left unchanged. Example: edge (0,0) to (10,10) at row 5 gives hitX = 5, and row 10 gives
        /// false.
        /// </summary>
        private static bool GetHitValue(int row, double startX, double startY, double endX, double endY, ref double hitX)
        {
            // A horizontal edge never crosses a row at a single x, and skipping it also avoids
            // dividing by zero below.
            if (startY == endY)
            {
                return false;
            }

            // The upper end is excluded so a vertex shared by two edges is counted for only one of
            // them. With vertex ys 0, 5 and 10, row 5 matches the 5-to-10 edge but not the 0-to-5
            // edge, so the row still gets exactly two hits.
            if (startY < endY)
            {
                if (row < startY || row >= endY)
                {
                    return false;
                }
            }
            else if (row < endY || row >= startY)
            {
                return false;
            }

            // Linear interpolation by the row's fraction along the edge. Example: start (2,4), end
            // (8,10), row 7 gives 2 + 6*3/6 = 5.
            hitX = startX + (endX - startX) * (row - startY) / (endY - startY);
            return true;
        }

        /// <summary>
        /// Function-based shading onto an int-row strip. It evaluates the shading function once per
        /// pixel, so the cost grows with width times height times the cost of the function, unlike
        /// the table lookups used for axial and radial shadings.
        /// </summary>
        internal static void CalculateScatterPlotColor(GraphicShading graphicShad, PdfStripRenderingSurface<int> renderingSurface, PdfMatrix matrix,
            int opacity, int colorComponentsCount)
        {
            PdfMatrix shadingMatrix = GetShadingMatrix(graphicShad, matrix);

            if (shadingMatrix == null)
            {
                return;
            }

            // Without a Domain entry the shading covers the unit square [0 1 0 1].
            PdfCosArray cosShadingDomain = graphicShad.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            // A Domain shorter than four numbers paints nothing.
            if (cosShadingDomain.Length < 4)
            {
                return;
            }

            // Domain is read as xmin, xmax, ymin, ymax.
            double dXMin = cosShadingDomain.GetElementAsNumber(0);
            double dXMax = cosShadingDomain.GetElementAsNumber(1);
            double dYMin = cosShadingDomain.GetElementAsNumber(2);
            double dYMax = cosShadingDomain.GetElementAsNumber(3);

            int width = renderingSurface.Width;
            int height = renderingSurface.Height;

            // These buffers are allocated once and reused for every pixel. Each pixel overwrites
            // points and color fully before they are read.
            double[] points = new double[2];
            double[] rgba;
            byte[] color = new byte[4];
            // Sets alpha in byte 3. This path packs alpha from opacity directly, but the
            // byte-strip and flat-byte paths copy this byte.
            color[3] = (byte)opacity;
            int[][] bitmap = renderingSurface.Bitmap;

            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; ++x)
                {
                    double dX = x;
                    double dY = y;

                    // Pixel centers are not used: the integer corner (x, y) is mapped.
                    shadingMatrix.TransformPoint(ref dX, ref dY);

                    // The bounds are inclusive. A point mapped exactly onto xmax is still painted,
                    // and anything outside keeps its previous pixel.
                    if (dX < dXMin || dX > dXMax || dY < dYMin || dY > dYMax)
                    {
                        continue;
                    }

                    points[0] = dX;
                    points[1] = dY;

                    // The function gets the two shading-space coordinates as input. Its output
                    // components are handed to the color space for conversion.
                    rgba = graphicShad.CalculateColor(points);
                    graphicShad.ColorSpace.ConvertToRgb(rgba, 0, color, 0, colorComponentsCount);

                    // Packs alpha, red, green, blue into one int from high byte to low byte.
                    // Example: opacity 255 with r=255, g=128, b=0 gives 0xFFFF8000.
                    bitmap[y][x] = (opacity << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
                }
            }
        }

        /// <summary>
        /// Same per-pixel evaluation as the int-row overload, but each row here is a byte array
        /// with four bytes per pixel.
        /// </summary>
        internal static void CalculateScatterPlotColor(GraphicShading graphicShad, PdfStripRenderingSurface<byte> renderingSurface,
            PdfMatrix matrix, int opacity, int colorComponentsCount)
        {
            PdfMatrix shadingMatrix = GetShadingMatrix(graphicShad, matrix);

            if (shadingMatrix == null)
            {
                return;
            }

            PdfCosArray cosShadingDomain = graphicShad.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (cosShadingDomain.Length < 4)
            {
                return;
            }

            double dXMin = cosShadingDomain.GetElementAsNumber(0);
            double dXMax = cosShadingDomain.GetElementAsNumber(1);
            double dYMin = cosShadingDomain.GetElementAsNumber(2);
            double dYMax = cosShadingDomain.GetElementAsNumber(3);

            int width = renderingSurface.Width;
            int height = renderingSurface.Height;

            double[] points = new double[2];
            double[] rgba;
            byte[] color = new byte[4];
            color[3] = (byte)opacity;
            // Each row is indexed separately, so a strip row can be written without knowing where
            // the strip sits in the full image.
            byte[][] bitmap = renderingSurface.Bitmap;

            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; ++x)
                {
                    double dX = x;
                    double dY = y;

                    shadingMatrix.TransformPoint(ref dX, ref dY);

                    if (dX < dXMin || dX > dXMax || dY < dYMin || dY > dYMax)
                    {
                        continue;
                    }

                    points[0] = dX;
                    points[1] = dY;

                    rgba = graphicShad.CalculateColor(points);
                    graphicShad.ColorSpace.ConvertToRgb(rgba, 0, color, 0, colorComponentsCount);

                    // Copies red, green and blue from ConvertToRgb plus the opacity set above into
                    // bytes x*4 to x*4+3 of the row.
                    Buffer.BlockCopy(color, 0, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Axial shading onto an int-row strip. It projects each pixel onto the segment from
        /// (x0,y0) to (x1,y1) to get a parameter t, where 0 is the start point and 1 is the end
        /// point, then looks t up in a 256-color table built from the shading function.
        /// </summary>
        internal static void ShadingSweptArea(GraphicShading graphicShad, PdfStripRenderingSurface<int> renderingSurface,
            PdfMatrix matrix, int opacity, int colorComponentsCount)
        {
            PdfCosArray cosShadingCoords = graphicShad.CosShading[PdfNames.Coords] as PdfCosArray;

            // Coords must hold x0 y0 x1 y1; with fewer entries nothing is painted.
            if (cosShadingCoords == null || cosShadingCoords.Length < 4)
            {
                return;
            }

            double dx1 = cosShadingCoords.GetElementAsNumber(0);
            double dy1 = cosShadingCoords.GetElementAsNumber(1);
            double dx2 = cosShadingCoords.GetElementAsNumber(2);
            double dy2 = cosShadingCoords.GetElementAsNumber(3);

            double divisionMainStepValueMin = 0;
            double divisionMainStepValueMax = 1;

            // Domain gives the function input that t = 0 and t = 1 stand for. Without a Domain
            // entry, 0 and 1 are used as is.
            PdfCosArray cosShadingDomain = graphicShad.CosShading[PdfNames.Domain] as PdfCosArray;

            if (cosShadingDomain != null)
            {
                // A Domain with fewer than two numbers is ignored and the 0..1 default stays.
                if (cosShadingDomain.Length > 1)
                {
                    divisionMainStepValueMin = cosShadingDomain.GetElementAsNumber(0);
                    divisionMainStepValueMax = cosShadingDomain.GetElementAsNumber(1);
                }
            }

            int width = renderingSurface.Width;
            int height = renderingSurface.Height;

            double dxStep = dx2 - dx1;
            double dyStep = dy2 - dy1;
            // Squared length of the axis. The projection below divides by it, so t is a plain
            // fraction of the axis rather than a distance.
            double divisionMainStepValue = dxStep * dxStep + dyStep * dyStep;
            // Maps device pixels back into shading space. The shading Matrix entry is not applied
            // here, unlike in the function-based path.
            PdfMatrix currMatrixInvert = new PdfMatrix(matrix);
            currMatrixInvert.Invert();
            int[][] bitmap = renderingSurface.Bitmap;


            // Byte positions in one table entry that make each int in the row read as alpha, red,
            // green, blue on a little-endian machine.
            byte alphaIndex = 3;
            byte redIndex = 2;
            byte greenIndex = 1;
            byte blueIndex = 0;

            double[] rgbaPoints = new double[1];
            double[] rgbaResult;
            // The table holds four bytes per entry in the same order as the surface, so one block
            // copy per pixel is enough.
            byte[] shadingMainStepColors = new byte[256 * 4];

            byte[] colorResult = new byte[3];
            for (int i = 0; i < 256; ++i)
            {
                // Entry i samples the Domain at min + (max - min) * i / 256. With Domain 0..1,
                // entry 128 uses 0.5 and entry 255 uses 255/256, about 0.996.
                rgbaPoints[0] = (divisionMainStepValueMax - divisionMainStepValueMin) * i / 256f +
                           divisionMainStepValueMin;
                rgbaResult = graphicShad.CalculateColor(rgbaPoints);
                graphicShad.ColorSpace.ConvertToRgb(rgbaResult, 0, colorResult, 0, colorComponentsCount);

                shadingMainStepColors[4 * i + alphaIndex] = (byte)opacity;
                shadingMainStepColors[4 * i + redIndex] = colorResult[0];
                shadingMainStepColors[4 * i + greenIndex] = colorResult[1];
                shadingMainStepColors[4 * i + blueIndex] = colorResult[2];
            }

            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; ++x)
                {
                    double dx = x, dy = y;
                    currMatrixInvert.TransformPoint(ref dx, ref dy);

                    // t is the dot product of (p - p0) with the axis divided by the squared axis
                    // length, then scaled by 255. Example: axis (0,0) to (100,0), mapped point
                    // (50,7): 50*100/10000 = 0.5, times 255 gives 127.5, truncated to 127.
                    int renderingMainStepValue = (int)(((dx - dx1) * dxStep + (dy - dy1) * dyStep) /
                                                       divisionMainStepValue * 255f);

                    // The int cast truncates toward zero, so a scaled value of -0.6 becomes 0 and
                    // is painted as the first entry. Only values of -1 or less reach this branch.
                    if (renderingMainStepValue < 0)
                    {
                        // Without Extend[0], points before the start of the axis stay unpainted;
                        // with it, they take the first color.
                        if (graphicShad.Extend[0] == false)
                        {
                            continue;
                        }
                        else
                        {
                            renderingMainStepValue = 0;
                        }
                    }
                    else if (renderingMainStepValue >= 256)
                    {
                        // Past the end of the axis, Extend[1] chooses between leaving the pixel
                        // alone and repeating the last color.
                        if (graphicShad.Extend[1] == false)
                        {
                            continue;
                        }
                        else
                        {
                            renderingMainStepValue = 255;
                        }
                    }

                    

                    // BlockCopy offsets are in bytes, so x*4 in an int row lands on element x.
                    Buffer.BlockCopy(shadingMainStepColors, renderingMainStepValue * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Axial shading onto a byte-row strip. The math and the Extend handling match the int-row
        /// overload; only the byte order of each table entry differs.
        /// </summary>
        internal static void ShadingSweptArea(GraphicShading graphicShad, PdfStripRenderingSurface<byte> renderingSurface,
            PdfMatrix matrix, int opacity, int colorComponentsCount)
        {
            PdfCosArray cosShadingCoords = graphicShad.CosShading[PdfNames.Coords] as PdfCosArray;

            if (cosShadingCoords == null || cosShadingCoords.Length < 4)
            {
                return;
            }

            double dx1 = cosShadingCoords.GetElementAsNumber(0);
            double dy1 = cosShadingCoords.GetElementAsNumber(1);
            double dx2 = cosShadingCoords.GetElementAsNumber(2);
            double dy2 = cosShadingCoords.GetElementAsNumber(3);

            double divisionMainStepValueMin = 0;
            double divisionMainStepValueMax = 1;

            PdfCosArray cosShadingDomain = graphicShad.CosShading[PdfNames.Domain] as PdfCosArray;

            if (cosShadingDomain != null)
            {
                if (cosShadingDomain.Length > 1)
                {
                    divisionMainStepValueMin = cosShadingDomain.GetElementAsNumber(0);
                    divisionMainStepValueMax = cosShadingDomain.GetElementAsNumber(1);
                }
            }

            int width = renderingSurface.Width;
            int height = renderingSurface.Height;

            double dxStep = dx2 - dx1;
            double dyStep = dy2 - dy1;
            double divisionMainStepValue = dxStep * dxStep + dyStep * dyStep;
            PdfMatrix currMatrixInvert = new PdfMatrix(matrix);
            currMatrixInvert.Invert();

            // Byte rows are stored red, green, blue, alpha, so the table entries are laid out in
            // that order.
            int alphaIndex = 3;
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            byte[][] bitmap = renderingSurface.Bitmap;


            double[] rgbaPoints = new double[1];
            double[] rgbaResult;
            byte[] shadingMainStepColors = new byte[256 * 4];
            byte[] colorResult = new byte[3];
            for (int i = 0; i < 256; ++i)
            {
                // Each table entry is one function sample. The function is called 256 times per
                // shading here, however large the strip is.
                rgbaPoints[0] = (divisionMainStepValueMax - divisionMainStepValueMin) * i / 256f +
                           divisionMainStepValueMin;

                rgbaResult = graphicShad.CalculateColor(rgbaPoints);
                graphicShad.ColorSpace.ConvertToRgb(rgbaResult, 0, colorResult, 0, colorComponentsCount);

                shadingMainStepColors[4 * i + alphaIndex] = (byte)opacity;
                shadingMainStepColors[4 * i + redIndex] = colorResult[0];
                shadingMainStepColors[4 * i + greenIndex] = colorResult[1];
                shadingMainStepColors[4 * i + blueIndex] = colorResult[2];
            }

            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; ++x)
                {
                    double dx = x, dy = y;
                    currMatrixInvert.TransformPoint(ref dx, ref dy);

                    // Projection of the mapped pixel onto the axis, scaled to a table index.
                    // Pixels on a line perpendicular to the axis all get the same index.
                    int renderingMainStepValue = (int)(((dx - dx1) * dxStep + (dy - dy1) * dyStep) /
                                                       divisionMainStepValue * 255f);

                    if (renderingMainStepValue < 0)
                    {
                        if (graphicShad.Extend[0] == false)
                        {
                            continue;
                        }
                        else
                        {
                            renderingMainStepValue = 0;
                        }
                    }
                    else if (renderingMainStepValue >= 256)
                    {
                        if (graphicShad.Extend[1] == false)
                        {
                            continue;
                        }
                        else
                        {
                            renderingMainStepValue = 255;
                        }
                    }



                    // Four bytes of the chosen entry go to bytes x*4 to x*4+3 of row y.
                    Buffer.BlockCopy(shadingMainStepColors, renderingMainStepValue * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Radial shading onto an int-row strip. For each pixel it finds the parameter s of the
        /// circle that passes through it, where the center moves from (x0,y0) to (x1,y1) and the
        /// radius from r0 to r1 as s goes from 0 to 1. Then s is looked up in a 256-color table.
        /// </summary>
        internal static void ShadingConeArea(GraphicShading graphicShad, PdfStripRenderingSurface<int> renderingSurface,
            PdfMatrix matrix, int opacity, int colorComponentsCount)
        {
            PdfCosArray cosShadingCoords = graphicShad.CosShading[PdfNames.Coords] as PdfCosArray;
            // Coords must hold x0 y0 r0 x1 y1 r1; with fewer entries nothing is painted.
            if (cosShadingCoords == null || cosShadingCoords.Length < 6)
            {
                return;
            }

            double dx1 = cosShadingCoords.GetElementAsNumber(0);
            double dy1 = cosShadingCoords.GetElementAsNumber(1);
            double dr1 = cosShadingCoords.GetElementAsNumber(2);
            double dx2 = cosShadingCoords.GetElementAsNumber(3);
            double dy2 = cosShadingCoords.GetElementAsNumber(4);
            double dr2 = cosShadingCoords.GetElementAsNumber(5);

            double divisionMainStepValueMin = 0;
            double divisionMainStepValueMax = 1;

            PdfCosArray cosShadingDomain = graphicShad.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosShadingDomain != null)
            {
                if (cosShadingDomain.Length > 1)
                {
                    divisionMainStepValueMin = cosShadingDomain.GetElementAsNumber(0);
                    divisionMainStepValueMax = cosShadingDomain.GetElementAsNumber(1);
                }
            }

            // Coefficient a of the quadratic a*s^2 + b*s + c = 0 that a pixel on the circle at s
            // must satisfy: the squared center distance minus the squared radius change. It is
            // zero when the radius changes exactly as fast as the center moves.
            double divisionMainStepValue = (dx1 - dx2) * (dx1 - dx2) + (dy1 - dy2) * (dy1 - dy2) -
                                           (dr1 - dr2) *
                                           (dr1 - dr2);

            int width = renderingSurface.Width;
            int height = renderingSurface.Height;

            PdfMatrix currMatrixInvert = new PdfMatrix(matrix);
            currMatrixInvert.Invert();

            // Set when the end circle lies inside the start circle (r0 > r1 and center distance <
            // r0 - r1). In that case the smaller root is preferred below instead of the larger
            // one.
            bool calculateShading = false;

            if (dr1 > dr2)
            {
                // The center distance is truncated to an integer before the test. Example:
                // distance 2.9 with r0 - r1 = 2.5 is tested as 2 < 2.5, so the flag is set.
                if ((int)(Math.Sqrt((dx1 - dx2) * (dx1 - dx2) + (dy1 - dy2) * (dy1 - dy2))) < dr1 - dr2)
                {
                    calculateShading = true;
                }
            }

            // Entry byte order that makes each row element read as alpha, red, green, blue on a
            // little-endian machine.
            int alphaIndex = 3;
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int[][] bitmap = renderingSurface.Bitmap;


            double[] rgbaPoints = new double[1];
            double[] rgbaResult;
            byte[] shadingMainStepColors = new byte[256 * 4];
            for (int i = 0; i < 256; ++i)
            {
                rgbaPoints[0] = (divisionMainStepValueMax - divisionMainStepValueMin) * i / 256f + divisionMainStepValueMin;
                rgbaResult = graphicShad.CalculateColor(rgbaPoints);

                // A fresh three-byte buffer per entry; ConvertToRgb fills it before the bytes are
                // copied into the table.
                byte[] colorResult = new byte[3];


                graphicShad.ColorSpace.ConvertToRgb(rgbaResult, 0, colorResult, 0, colorComponentsCount);

                shadingMainStepColors[4 * i + alphaIndex] = (byte)opacity;
                shadingMainStepColors[4 * i + redIndex] = colorResult[0];
                shadingMainStepColors[4 * i + greenIndex] = colorResult[1];
                shadingMainStepColors[4 * i + blueIndex] = colorResult[2];
            }

            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; ++x)
                {
                    double dx = x, dy = y;
                    currMatrixInvert.TransformPoint(ref dx, ref dy);

                    // Coefficient b: -2 times the dot product of (p - p0) with the center step,
                    // plus r0 times the radius step.
                    double renderingMainStepValue = (-2 * ((dx - dx1) * (dx2 - dx1) + (dy - dy1) * (dy2 - dy1) + dr1 * (dr2 - dr1)));
                    // Coefficient c: squared distance from the start center minus r0 squared. It
                    // is negative when the pixel lies inside the start circle.
                    double renderingMainStepValue2 = (dx - dx1) * (dx - dx1) + (dy - dy1) * (dy - dy1) - dr1 * dr1;
                    double resultValue;

                    // With a = 0 the equation is linear, so s = -c/b. The root choice and the
                    // negative-radius test below are skipped in this case.
                    if (divisionMainStepValue == 0)
                    {
                        resultValue = (-renderingMainStepValue2 / renderingMainStepValue);
                    }
                    else
                    {
                        // Discriminant. A negative value means no circle in the family passes
                        // through the pixel, so it stays unpainted.
                        double t1 = renderingMainStepValue * renderingMainStepValue - 4 * divisionMainStepValue * renderingMainStepValue2;
                        if (t1 < 0)
                        {
                            continue;
                        }

                        double t2 = Math.Sqrt(t1);
                        double s1;
                        double s2;

                        // The two formulas swap when a is negative, so s1 is always the smaller
                        // root. Example: p0=(0,0), r0=0, p1=(0,0), r1=100, pixel (50,0): a =
                        // -10000, b = 0, c = 2500, t2 = 10000, giving s1 = -0.5 and s2 = 0.5.
                        if (divisionMainStepValue > 0)
                        {
                            s1 = (-renderingMainStepValue - t2) / (2 * divisionMainStepValue);
                            s2 = (-renderingMainStepValue + t2) / (2 * divisionMainStepValue);
                        }
                        else
                        {
                            s1 = (-renderingMainStepValue + t2) / (2 * divisionMainStepValue);
                            s2 = (-renderingMainStepValue - t2) / (2 * divisionMainStepValue);
                        }

                        // For a nested end circle, the smaller root is used unless it lies before
                        // 0 without Extend[0]. Otherwise the larger root is used unless it lies
                        // past 1 without Extend[1]. In the example above s2 = 0.5 is kept.
                        if (calculateShading)
                        {
                            if (s1 < 0 && !graphicShad.Extend[0])
                            {
                                resultValue = s2;
                            }
                            else
                            {
                                resultValue = s1;
                            }
                        }
                        else
                        {
                            if (s2 > 1 && !graphicShad.Extend[1])
                            {
                                resultValue = s1;
                            }
                            else
                            {
                                resultValue = s2;
                            }
                        }


                        // A circle with negative radius does not exist. Example: r0 = 10, r1 = -10
                        // at s = 0.8 gives radius -6, so the pixel is skipped.
                        if (dr1 + resultValue * (dr2 - dr1) < 0)
                        {
                            continue;
                        }
                    }

                    // Scales s to a table index by truncation. In the example s = 0.5 gives 127.
                    int renderingMainStepValueLast = (int)(resultValue * 255f);
                    if (renderingMainStepValueLast < 0)
                    {
                        if (graphicShad.Extend[0] == false)
                        {
                            continue;
                        }
                        else
                        {
                            renderingMainStepValueLast = 0;
                        }
                    }

                    // This is a separate test rather than an else branch; after clamping to 0, the
                    // value can no longer pass it.
                    if (renderingMainStepValueLast >= 256)
                    {
                        if (graphicShad.Extend[1] == false)
                        {
                            continue;
                        }
                        else
                        {
                            renderingMainStepValueLast = 255;
                        }
                    }

                    // Copies the entry's four bytes to element x of the int row.
                    Buffer.BlockCopy(shadingMainStepColors, renderingMainStepValueLast * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Radial shading onto a byte-row strip. Coefficients, root order and Extend handling are
        /// the same as in the int-row overload; only the byte layout of each table entry differs.
        /// </summary>
        internal static void ShadingConeArea(GraphicShading graphicShad, PdfStripRenderingSurface<byte> renderingSurface,
            PdfMatrix matrix, int opacity, int colorComponentsCount)
        {
            PdfCosArray cosShadingCoords = graphicShad.CosShading[PdfNames.Coords] as PdfCosArray;
            if (cosShadingCoords == null || cosShadingCoords.Length < 6)
            {
                return;
            }

            double dx1 = cosShadingCoords.GetElementAsNumber(0);
            double dy1 = cosShadingCoords.GetElementAsNumber(1);
            double dr1 = cosShadingCoords.GetElementAsNumber(2);
            double dx2 = cosShadingCoords.GetElementAsNumber(3);
            double dy2 = cosShadingCoords.GetElementAsNumber(4);
            double dr2 = cosShadingCoords.GetElementAsNumber(5);

            double divisionMainStepValueMin = 0;
            double divisionMainStepValueMax = 1;

            PdfCosArray cosShadingDomain = graphicShad.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosShadingDomain != null)
            {
                if (cosShadingDomain.Length > 1)
                {
                    divisionMainStepValueMin = cosShadingDomain.GetElementAsNumber(0);
                    divisionMainStepValueMax = cosShadingDomain.GetElementAsNumber(1);
                }
            }

            double divisionMainStepValue = (dx1 - dx2) * (dx1 - dx2) + (dy1 - dy2) * (dy1 - dy2) -
                                           (dr1 - dr2) *
                                           (dr1 - dr2);

            int width = renderingSurface.Width;
            int height = renderingSurface.Height;

            PdfMatrix currMatrixInvert = new PdfMatrix(matrix);
            currMatrixInvert.Invert();

            bool calculateShading = false;

            if (dr1 > dr2)
            {
                if ((int)(Math.Sqrt((dx1 - dx2) * (dx1 - dx2) + (dy1 - dy2) * (dy1 - dy2))) < dr1 - dr2)
                {
                    calculateShading = true;
                }
            }

            // Byte rows take red, green, blue, alpha in that order.
            int alphaIndex = 3;
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;

            byte[][] bitmap = renderingSurface.Bitmap;


            double[] rgbaPoints = new double[1];
            double[] rgbaResult;
            byte[] shadingMainStepColors = new byte[256 * 4];
            for (int i = 0; i < 256; ++i)
            {
                // Samples the Domain at 256 evenly spaced points starting at its minimum. The last
                // sample falls one step short of the maximum.
                rgbaPoints[0] = (divisionMainStepValueMax - divisionMainStepValueMin) * i / 256f + divisionMainStepValueMin;
                rgbaResult = graphicShad.CalculateColor(rgbaPoints);

                byte[] colorResult = new byte[3];


                graphicShad.ColorSpace.ConvertToRgb(rgbaResult, 0, colorResult, 0, colorComponentsCount);

                shadingMainStepColors[4 * i + alphaIndex] = (byte)opacity;
                shadingMainStepColors[4 * i + redIndex] = colorResult[0];
                shadingMainStepColors[4 * i + greenIndex] = colorResult[1];
                shadingMainStepColors[4 * i + blueIndex] = colorResult[2];
            }

            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; ++x)
                {
                    double dx = x, dy = y;
                    currMatrixInvert.TransformPoint(ref dx, ref dy);

                    double renderingMainStepValue = (-2 * ((dx - dx1) * (dx2 - dx1) + (dy - dy1) * (dy2 - dy1) + dr1 * (dr2 - dr1)));
                    double renderingMainStepValue2 = (dx - dx1) * (dx - dx1) + (dy - dy1) * (dy - dy1) - dr1 * dr1;
                    double resultValue;

                    // a equals zero exactly only when the squared center distance and the squared
                    // radius change cancel out, for example centers 3 apart and radii 0 and 3.
                    if (divisionMainStepValue == 0)
                    {
                        resultValue = (-renderingMainStepValue2 / renderingMainStepValue);
                    }
                    else
                    {
                        // b squared minus 4ac, the usual discriminant. It decides whether any
                        // circle of the family reaches this pixel.
                        double t1 = renderingMainStepValue * renderingMainStepValue - 4 * divisionMainStepValue * renderingMainStepValue2;
                        if (t1 < 0)
                        {
                            continue;
                        }

                        double t2 = Math.Sqrt(t1);
                        double s1;
                        double s2;

                        if (divisionMainStepValue > 0)
                        {
                            s1 = (-renderingMainStepValue - t2) / (2 * divisionMainStepValue);
                            s2 = (-renderingMainStepValue + t2) / (2 * divisionMainStepValue);
                        }
                        else
                        {
                            s1 = (-renderingMainStepValue + t2) / (2 * divisionMainStepValue);
                            s2 = (-renderingMainStepValue - t2) / (2 * divisionMainStepValue);
                        }

                        // Picks between the two circles through the pixel. The choice depends on
                        // whether the end circle is nested inside the start circle and on the
                        // Extend flags for the side where a root falls outside 0..1.
                        if (calculateShading)
                        {
                            if (s1 < 0 && !graphicShad.Extend[0])
                            {
                                resultValue = s2;
                            }
                            else
                            {
                                resultValue = s1;
                            }
                        }
                        else
                        {
                            if (s2 > 1 && !graphicShad.Extend[1])
                            {
                                resultValue = s1;
                            }
                            else
                            {
                                resultValue = s2;
                            }
                        }


                        // Rejects the chosen root when the interpolated radius is below zero, even
                        // if Extend allows the parameter itself.
                        if (dr1 + resultValue * (dr2 - dr1) < 0)
                        {
                            continue;
                        }
                    }

                    // Values of s from 0 up to just below 256/255 become indexes 0 to 255.
                    // Anything at or above 256/255 is handled by the Extend[1] test.
                    int renderingMainStepValueLast = (int)(resultValue * 255f);
                    if (renderingMainStepValueLast < 0)
                    {
                        if (graphicShad.Extend[0] == false)
                        {
                            continue;
                        }
                        else
                        {
                            renderingMainStepValueLast = 0;
                        }
                    }

                    if (renderingMainStepValueLast >= 256)
                    {
                        if (graphicShad.Extend[1] == false)
                        {
                            continue;
                        }
                        else
                        {
                            renderingMainStepValueLast = 255;
                        }
                    }

                    // Copies the entry to bytes x*4 to x*4+3 of row y.
                    Buffer.BlockCopy(shadingMainStepColors, renderingMainStepValueLast * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Free-form triangle mesh onto an int-row strip. Vertices are read one at a time; each
        /// read either starts a new triangle or reuses two vertices of the previous one, and every
        /// resulting triangle is painted with colors interpolated from its vertices.
        /// </summary>
        internal static void ShadingFreeFormMesh(GraphicShading graphicShad, PdfStripRenderingSurface<int> renderingSurface,
            PdfMatrix matrix, int opacity, int colorComponentsCount)
        {
            EmulatorFactory meshReader = new EmulatorFactory();
            // When the reader can't be set up for this shading, nothing is painted.
            if (!meshReader.ConnectActivator(graphicShad))
            {
                return;
            }

            // Holds the current triangle. These starting vertices are replaced before any triangle
            // is painted, because the first flag read is expected to be 0.
            PackageOptions[] triangle = new PackageOptions[] { new PackageOptions(), new PackageOptions(), new PackageOptions() };
            // Runs until the reader reports through FindDirectory that the mesh is used up.
            while (!meshReader.FindDirectory)
            {
                // A fresh vertex object each time, so the triangle slots that still refer to
                // earlier vertices are not overwritten.
                PackageOptions vertex = new PackageOptions();
                // The returned flag decides how this vertex joins the triangle.
                int edgeFlag = meshReader.DetachCondition(vertex, matrix, colorComponentsCount);
                // Flag 0 starts a new triangle with this vertex. The next two vertices are read
                // straight into slots 1 and 2, and their flags are not used.
                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; ++i)
                    {
                        meshReader.DetachCondition(triangle[i], matrix, colorComponentsCount);
                    }
                }
                else
                {
                    // Flag 1 keeps the previous triangle's last two vertices. Any other non-zero
                    // flag keeps its first and last vertices. In both cases the new vertex becomes
                    // slot 2.
                    if (edgeFlag == 1)
                    {
                        triangle[0] = triangle[1];
                    }

                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                // Every read vertex results in one painted triangle, including those that reuse
                // earlier vertices.
                FillTriangle(renderingSurface, opacity, triangle);
            }
        }

        /// <summary>
        /// Byte-row version of the free-form mesh reader. Vertex reading and triangle reuse are the
        /// same; only the FillTriangle overload that writes the pixels differs.
        /// </summary>
        internal static void ShadingFreeFormMesh(GraphicShading graphicShad, PdfStripRenderingSurface<byte> renderingSurface,
            PdfMatrix matrix, int opacity, int colorComponentsCount)
        {
            EmulatorFactory meshReader = new EmulatorFactory();
            if (!meshReader.ConnectActivator(graphicShad))
            {
                return;
            }

            PackageOptions[] triangle = new PackageOptions[] { new PackageOptions(), new PackageOptions(), new PackageOptions() };
            while (!meshReader.FindDirectory)
            {
                PackageOptions vertex = new PackageOptions();
                // The flag returned with each vertex steers how the triangle slots are reused.
                int edgeFlag = meshReader.DetachCondition(vertex, matrix, colorComponentsCount);
                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; ++i)
                    {
                        meshReader.DetachCondition(triangle[i], matrix, colorComponentsCount);
                    }
                }
                else
                {
                    // For flag 1, the old slot 1 moves to slot 0. For the other non-zero flags,
                    // slot 0 stays.
                    if (edgeFlag == 1)
                    {
                        triangle[0] = triangle[1];
                    }

                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                // Painted into the byte rows with the red, green, blue, alpha layout.
                FillTriangle(renderingSurface, opacity, triangle);
            }
        }

        /// <summary>
        /// Lattice mesh onto an int-row strip. Rows of VerticesPerRow vertices are read one after
        /// another; each pair of neighboring rows is cut into quads, and every quad is split into
        /// two triangles.
        /// </summary>
        internal static void ShadingLatticeFormMesh(GraphicShading graphicShad, PdfStripRenderingSurface<int> renderingSurface,
            PdfMatrix matrix, int opacity, int colorComponentsCount)
        {
            int verticesPerRow = (int)graphicShad.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            // At least two vertices per row are needed to form a cell. The upper bound keeps
            // verticesPerRow * 2 below int overflow.
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            EmulatorFactory meshReader = new EmulatorFactory();
            if (!meshReader.ConnectActivator(graphicShad))
            {
                return;
            }

            // Two rows of storage used as a ring: one half holds the current row, the other
            // receives the next.
            PackageOptions[] vertices = new PackageOptions[verticesPerRow * 2];
            for (int i = 0; i < vertices.Length; ++i)
            {
                vertices[i] = new PackageOptions();
            }

            // Reads the first row into slots 0 to verticesPerRow-1. If it can't be read, nothing
            // is painted.
            if (!meshReader.UnregisterEditor(vertices, 0, verticesPerRow, matrix, colorComponentsCount))
            {
                return;
            }

            // currentRow is 0 or 1 and selects which half of vertices holds the row already read.
            int currentRow = 0;
            while (true)
            {
                int currentOffset = currentRow * verticesPerRow;
                // The other half of the buffer. Example with 3 per row: while currentRow is 0 the
                // next row goes to slots 3 to 5, and while it is 1 it goes to slots 0 to 2.
                int nextOffset = (1 - currentRow) * verticesPerRow;
                // The loop has no other exit: it ends when a row can no longer be read. Triangles
                // painted before that point stay in the bitmap.
                if (!meshReader.UnregisterEditor(vertices, nextOffset, verticesPerRow, matrix, colorComponentsCount))
                {
                    return;
                }

                PackageOptions[] triangle = new PackageOptions[3];
                for (int i = 1; i < verticesPerRow; ++i)
                {
                    // Cell between columns i-1 and i. The first triangle is current i, next i-1,
                    // current i-1; the second replaces its third corner with next i. Together they
                    // share the diagonal from current i to next i-1.
                    triangle[0] = vertices[currentOffset + i];
                    triangle[1] = vertices[nextOffset + i - 1];
                    triangle[2] = vertices[currentOffset + i - 1];
                    FillTriangle(renderingSurface, opacity, triangle);
                    triangle[2] = vertices[nextOffset + i];
                    FillTriangle(renderingSurface, opacity, triangle);
                }

                // The row just read becomes the current row, so its vertices are reused for the
                // next cell row without being read again.
                currentRow = 1 - currentRow;
            }
        }

        /// <summary>
        /// Byte-row version of the lattice mesh; it reads rows and splits cells in the same way.
        /// </summary>
        internal static void ShadingLatticeFormMesh(GraphicShading graphicShad, PdfStripRenderingSurface<byte> renderingSurface,
            PdfMatrix matrix, int opacity, int colorComponentsCount)
        {
            int verticesPerRow = (int)graphicShad.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            // Rejects a missing VerticesPerRow, which defaults to 0, as well as sizes whose
            // doubled buffer would overflow.
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            EmulatorFactory meshReader = new EmulatorFactory();
            if (!meshReader.ConnectActivator(graphicShad))
            {
                return;
            }

            PackageOptions[] vertices = new PackageOptions[verticesPerRow * 2];
            for (int i = 0; i < vertices.Length; ++i)
            {
                vertices[i] = new PackageOptions();
            }

            // The first row must be read before the loop, because each pass needs a finished row
            // to pair with the new one.
            if (!meshReader.UnregisterEditor(vertices, 0, verticesPerRow, matrix, colorComponentsCount))
            {
                return;
            }

            int currentRow = 0;
            while (true)
            {
                int currentOffset = currentRow * verticesPerRow;
                int nextOffset = (1 - currentRow) * verticesPerRow;
                if (!meshReader.UnregisterEditor(vertices, nextOffset, verticesPerRow, matrix, colorComponentsCount))
                {
                    return;
                }

                // The triangle array is reused for both halves of a cell. FillTriangle only reads
                // it, so replacing slot 2 between the calls is enough.
                PackageOptions[] triangle = new PackageOptions[3];
                for (int i = 1; i < verticesPerRow; ++i)
                {
                    triangle[0] = vertices[currentOffset + i];
                    triangle[1] = vertices[nextOffset + i - 1];
                    triangle[2] = vertices[currentOffset + i - 1];
                    FillTriangle(renderingSurface, opacity, triangle);
                    triangle[2] = vertices[nextOffset + i];
                    FillTriangle(renderingSurface, opacity, triangle);
                }

                // Flips 0 to 1 and 1 to 0, so both halves of the buffer take turns as the newly
                // read row.
                currentRow = 1 - currentRow;
            }
        }

        /// <summary>
        /// Scan-converts one triangle into int rows with Gouraud shading. For each pixel row it
        /// finds where the triangle's edges cross, interpolates the vertex colors to those two
        /// crossings, and then steps the color linearly across the span. Vertex field rootVariable
        /// is used as y, nodeDisposed as x, and lockEnabled, nextLog, childGenerator as red, green,
        /// blue in 0..1.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<int> renderingSurface, int opacity, PackageOptions[] triangle)
        {
            double minY = triangle[0].rootVariable;
            double maxY = triangle[0].rootVariable;
            for (int i = 1; i < 3; ++i)
            {
                if (minY > triangle[i].rootVariable)
                {
                    minY = triangle[i].rootVariable;
                }

                if (maxY < triangle[i].rootVariable)
                {
                    maxY = triangle[i].rootVariable;
                }
            }

            // A triangle whose vertices all share one y has no area, and no edge would give a
            // crossing.
            if (minY == maxY)
            {
                return;
            }

            // Rows from floor(min y) through ceil(max y), clamped to the surface. For example, ys
            // 2.3 and 7.6 give rows 2 through 8.
            int startRow = (int)Math.Floor(minY);
            int endRow = (int)Math.Ceiling(maxY);
            if (startRow < 0)
            {
                startRow = 0;
            }

            int width = renderingSurface.Width;
            int height = renderingSurface.Height;

            byte[] color = new byte[4];
            // Size three so a third crossing can be stored without running past the array. Only
            // rows with exactly two crossings are filled.
            double[] hitX = new double[3];
            double[] hitRed = new double[3];
            double[] hitGreen = new double[3];
            double[] hitBlue = new double[3];

            // Byte order within one int so the pixel reads as alpha, red, green, blue on a
            // little-endian machine.
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;
            int[][] bitmap = renderingSurface.Bitmap;

            // Alpha is constant for the whole triangle, so it is set once outside the loops.
            color[alphaIndex] = (byte)opacity;
            if (endRow >= height)
            {
                endRow = height - 1;
            }

            for (int row = startRow; row <= endRow; ++row)
            {
                int hitCount = 0;
                // Edges are taken as vertex 0 to 1, 1 to 2 and 2 to 0.
                for (int edge = 0; edge < 3; ++edge)
                {
                    PackageOptions start = triangle[edge];
                    PackageOptions end = triangle[(edge + 1) % 3];
                    if (GetHitValue(row, start.nodeDisposed, start.rootVariable, end.nodeDisposed, end.rootVariable, ref hitX[hitCount]))
                    {
                        // Each color channel is interpolated along the edge with the same fraction
                        // GetHitValue used for x. The divisor is not zero because horizontal edges
                        // never get here.
                        hitRed[hitCount] = start.lockEnabled + (end.lockEnabled - start.lockEnabled) * (row - start.rootVariable) / (end.rootVariable - start.rootVariable);
                        hitGreen[hitCount] = start.nextLog + (end.nextLog - start.nextLog) * (row - start.rootVariable) / (end.rootVariable - start.rootVariable);
                        hitBlue[hitCount] = start.childGenerator + (end.childGenerator - start.childGenerator) * (row - start.rootVariable) / (end.rootVariable - start.rootVariable);
                        hitCount++;
                    }
                }

                if (hitCount == 2)
                {
                    int left, right, leftHit, rightHit;
                    // Sorts the two crossings so the span runs left to right; leftHit and rightHit
                    // remember which color goes with which side.
                    if (hitX[0] < hitX[1])
                    {
                        // The span is widened to whole pixels. Example: crossings at 3.4 and 9.2
                        // give left 3, right 10, and columns 3 through 9 are written.
                        left = (int)Math.Floor(hitX[0]);
                        right = (int)Math.Ceiling(hitX[1]);
                        leftHit = 0;
                        rightHit = 1;
                    }
                    else
                    {
                        left = (int)Math.Floor(hitX[1]);
                        right = (int)Math.Ceiling(hitX[0]);
                        leftHit = 1;
                        rightHit = 0;
                    }

                    int startColumn = left;
                    int endColumn = right;
                    if (startColumn < 0)
                    {
                        startColumn = 0;
                    }

                    // endColumn is exclusive, so clamping it to width keeps the last write at
                    // column width-1.
                    if (endColumn > width)
                    {
                        endColumn = width;
                    }

                    // Color change per column across the widened span. When left equals right the
                    // steps are not finite, but then the column loop runs zero times.
                    double redStep = (hitRed[rightHit] - hitRed[leftHit]) / (right - left);
                    double greenStep = (hitGreen[rightHit] - hitGreen[leftHit]) / (right - left);
                    double blueStep = (hitBlue[rightHit] - hitBlue[leftHit]) / (right - left);
                    // Starts from the left crossing's color and moves ahead by the columns clipped
                    // away on the left, so clipping does not shift the gradient.
                    double red = hitRed[leftHit] + (startColumn - left) * redStep;
                    double green = hitGreen[leftHit] + (startColumn - left) * greenStep;
                    double blue = hitBlue[leftHit] + (startColumn - left) * blueStep;

                    for (int column = startColumn; column < endColumn; ++column)
                    {
                        // The step is added before the write, so column c gets the left color plus
                        // (c - left + 1) steps.
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;
                        // Converts 0..1 to a byte with rounding. Example: 0.5 * 255 + 0.5 = 128.0,
                        // stored as 128.
                        color[redIndex] = (byte)(red * 255 + 0.5);
                        color[greenIndex] = (byte)(green * 255 + 0.5);
                        color[blueIndex] = (byte)(blue * 255 + 0.5);
                        // Four bytes go to element column of the int row; the byte offset is
                        // column*4.
                        Buffer.BlockCopy(color, 0, bitmap[row], column * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Byte-row counterpart of the int FillTriangle. Crossing search, color interpolation and
        /// span stepping are the same, but each pixel is written as red, green, blue, alpha bytes.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<byte> renderingSurface, int opacity, PackageOptions[] triangle)
        {
            double minY = triangle[0].rootVariable;
            double maxY = triangle[0].rootVariable;
            for (int i = 1; i < 3; ++i)
            {
                if (minY > triangle[i].rootVariable)
                {
                    minY = triangle[i].rootVariable;
                }

                if (maxY < triangle[i].rootVariable)
                {
                    maxY = triangle[i].rootVariable;
                }
            }

            // A flat triangle would give no crossings on any row, so it is skipped early.
            if (minY == maxY)
            {
                return;
            }

            int startRow = (int)Math.Floor(minY);
            // ceil on the top y can go past the last row; the clamp against height below keeps the
            // row index valid.
            int endRow = (int)Math.Ceiling(maxY);
            if (startRow < 0)
            {
                startRow = 0;
            }

            int width = renderingSurface.Width;
            int height = renderingSurface.Height;

            byte[] color = new byte[4];
            double[] hitX = new double[3];
            double[] hitRed = new double[3];
            double[] hitGreen = new double[3];
            double[] hitBlue = new double[3];

            // Byte rows hold red in byte 0 and alpha in byte 3 of each pixel.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = renderingSurface.Bitmap;

            color[alphaIndex] = (byte)opacity;
            // Rows past the bottom of the strip are dropped, so a triangle that reaches beyond the
            // strip is clipped.
            if (endRow >= height)
            {
                endRow = height - 1;
            }

            for (int row = startRow; row <= endRow; ++row)
            {
                int hitCount = 0;
                for (int edge = 0; edge < 3; ++edge)
                {
                    PackageOptions start = triangle[edge];
                    PackageOptions end = triangle[(edge + 1) % 3];
                    // Vertex x and y are passed in the order GetHitValue expects: start x, start
                    // y, end x, end y.
                    if (GetHitValue(row, start.nodeDisposed, start.rootVariable, end.nodeDisposed, end.rootVariable, ref hitX[hitCount]))
                    {
                        hitRed[hitCount] = start.lockEnabled + (end.lockEnabled - start.lockEnabled) * (row - start.rootVariable) / (end.rootVariable - start.rootVariable);
                        hitGreen[hitCount] = start.nextLog + (end.nextLog - start.nextLog) * (row - start.rootVariable) / (end.rootVariable - start.rootVariable);
                        hitBlue[hitCount] = start.childGenerator + (end.childGenerator - start.childGenerator) * (row - start.rootVariable) / (end.rootVariable - start.rootVariable);
                        hitCount++;
                    }
                }

                // Rows that meet just one edge, such as a row touching only a vertex, are left
                // unpainted.
                if (hitCount == 2)
                {
                    int left, right, leftHit, rightHit;
                    if (hitX[0] < hitX[1])
                    {
                        left = (int)Math.Floor(hitX[0]);
                        right = (int)Math.Ceiling(hitX[1]);
                        leftHit = 0;
                        rightHit = 1;
                    }
                    else
                    {
                        left = (int)Math.Floor(hitX[1]);
                        right = (int)Math.Ceiling(hitX[0]);
                        leftHit = 1;
                        rightHit = 0;
                    }

                    int startColumn = left;
                    int endColumn = right;
                    if (startColumn < 0)
                    {
                        startColumn = 0;
                    }

                    if (endColumn > width)
                    {
                        endColumn = width;
                    }

                    // Steps are computed over the unclipped span so the gradient stays tied to the
                    // true crossings.
                    double redStep = (hitRed[rightHit] - hitRed[leftHit]) / (right - left);
                    double greenStep = (hitGreen[rightHit] - hitGreen[leftHit]) / (right - left);
                    double blueStep = (hitBlue[rightHit] - hitBlue[leftHit]) / (right - left);
                    double red = hitRed[leftHit] + (startColumn - left) * redStep;
                    double green = hitGreen[leftHit] + (startColumn - left) * greenStep;
                    double blue = hitBlue[leftHit] + (startColumn - left) * blueStep;

                    for (int column = startColumn; column < endColumn; ++column)
                    {
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;
                        color[redIndex] = (byte)(red * 255 + 0.5);
                        color[greenIndex] = (byte)(green * 255 + 0.5);
                        color[blueIndex] = (byte)(blue * 255 + 0.5);
                        // Writes bytes column*4 to column*4+3 of the row.
                        Buffer.BlockCopy(color, 0, bitmap[row], column * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Function-based shading for a surface holding one flat bitmap. Pixel (x, y) sits at index
        /// y*width + x. It evaluates the function per pixel and writes according to whether the
        /// surface is the int or the byte kind; any other surface kind is left unchanged.
        /// </summary>
        internal static void CalculateScatterPlotColor(GraphicShading graphicShad, PdfRenderingSurface renderingSurface,
            PdfMatrix matrix, int opacity, int colorComponentsCount)
        {
            PdfMatrix shadingMatrix = GetShadingMatrix(graphicShad, matrix);

            if (shadingMatrix == null)
            {
                return;
            }

            // Defaults to the unit square when Domain is missing; a Domain with fewer than four
            // numbers paints nothing.
            PdfCosArray cosShadingDomain = graphicShad.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (cosShadingDomain.Length < 4)
            {
                return;
            }

            double dXMin = cosShadingDomain.GetElementAsNumber(0);
            double dXMax = cosShadingDomain.GetElementAsNumber(1);
            double dYMin = cosShadingDomain.GetElementAsNumber(2);
            double dYMax = cosShadingDomain.GetElementAsNumber(3);

            int width = renderingSurface.Width;
            int height = renderingSurface.Height;

            double[] points = new double[2];
            double[] rgba;
            byte[] color = new byte[4];
            // Only the byte path uses this alpha byte; the int path shifts opacity directly.
            color[3] = (byte)opacity;

            // The int surface is checked first and handled completely, so the byte path below runs
            // only for surfaces that are not the int kind.
            PdfIntRenderingSurface intSurface = renderingSurface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                int[] intBitmap = intSurface.Bitmap;
                for (int y = 0; y < height; ++y)
                {
                    for (int x = 0; x < width; ++x)
                    {
                        double dX = x;
                        double dY = y;

                        shadingMatrix.TransformPoint(ref dX, ref dY);

                        // Pixels outside the inclusive Domain rectangle keep their previous value.
                        if (dX < dXMin || dX > dXMax || dY < dYMin || dY > dYMax)
                        {
                            continue;
                        }

                        points[0] = dX;
                        points[1] = dY;

                        rgba = graphicShad.CalculateColor(points);
                        graphicShad.ColorSpace.ConvertToRgb(rgba, 0, color, 0, colorComponentsCount);

                        // Packs alpha, red, green, blue from high byte to low byte, the same
                        // packing as the int-row strip version.
                        intBitmap[y * width + x] = (opacity << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
                    }
                }

                return;
            }

            // Byte surfaces store four bytes per pixel in one array, red first and alpha last.
            PdfByteRenderingSurface byteSurface = renderingSurface as PdfByteRenderingSurface;
            if (byteSurface != null)
            {
                byte[] byteBitmap = byteSurface.Bitmap;
                for (int y = 0; y < height; ++y)
                {
                    for (int x = 0; x < width; ++x)
                    {
                        double dX = x;
                        double dY = y;

                        shadingMatrix.TransformPoint(ref dX, ref dY);

                        if (dX < dXMin || dX > dXMax || dY < dYMin || dY > dYMax)
                        {
                            continue;
                        }

                        points[0] = dX;
                        points[1] = dY;

                        rgba = graphicShad.CalculateColor(points);
                        graphicShad.ColorSpace.ConvertToRgb(rgba, 0, color, 0, colorComponentsCount);

                        // The byte offset is four times the pixel's flat index.
                        Buffer.BlockCopy(color, 0, byteBitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Axial shading for a flat-bitmap surface. Projection, table building and Extend handling
        /// match the strip versions. The bitmap and the byte order come from a type test, and the
        /// table is sized by ColorTableSize.
        /// </summary>
        internal static void ShadingSweptArea(GraphicShading graphicShad, PdfRenderingSurface renderingSurface,
            PdfMatrix matrix, int opacity, int colorComponentsCount)
        {
            PdfCosArray cosShadingCoords = graphicShad.CosShading[PdfNames.Coords] as PdfCosArray;

            if (cosShadingCoords == null || cosShadingCoords.Length < 4)
            {
                return;
            }

            double dx1 = cosShadingCoords.GetElementAsNumber(0);
            double dy1 = cosShadingCoords.GetElementAsNumber(1);
            double dx2 = cosShadingCoords.GetElementAsNumber(2);
            double dy2 = cosShadingCoords.GetElementAsNumber(3);

            double divisionMainStepValueMin = 0;
            double divisionMainStepValueMax = 1;

            PdfCosArray cosShadingDomain = graphicShad.CosShading[PdfNames.Domain] as PdfCosArray;

            if (cosShadingDomain != null)
            {
                if (cosShadingDomain.Length > 1)
                {
                    divisionMainStepValueMin = cosShadingDomain.GetElementAsNumber(0);
                    divisionMainStepValueMax = cosShadingDomain.GetElementAsNumber(1);
                }
            }

            int width = renderingSurface.Width;
            int height = renderingSurface.Height;

            double dxStep = dx2 - dx1;
            double dyStep = dy2 - dy1;
            double divisionMainStepValue = dxStep * dxStep + dyStep * dyStep;
            PdfMatrix currMatrixInvert = new PdfMatrix(matrix);
            currMatrixInvert.Invert();

            // Typed as Array so one Buffer.BlockCopy call can serve either the int[] or the byte[]
            // bitmap.
            Array bitmap = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;

            // Int surfaces use blue, green, red, alpha byte order so each int reads as alpha, red,
            // green, blue on a little-endian machine.
            PdfIntRenderingSurface intSurface = renderingSurface as PdfIntRenderingSurface;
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
                // Byte surfaces use red, green, blue, alpha byte order.
                PdfByteRenderingSurface byteSurface = renderingSurface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;
                    bitmap = byteSurface.Bitmap;
                }
            }

            // A surface of any other kind leaves bitmap null, and nothing is painted.
            if (bitmap != null)
            {
                double[] rgbaPoints = new double[1];
                double[] rgbaResult;
                byte[] shadingMainStepColors = new byte[ColorTableSize * 4];
                byte[] colorResult = new byte[3];
                for (int i = 0; i < ColorTableSize; ++i)
                {
                    // Entry i stands for the input min + (max - min) * i / 256. Division here is
                    // in double, whereas the strip versions divide by a float constant.
                    rgbaPoints[0] = (divisionMainStepValueMax - divisionMainStepValueMin) * i / 256d +
                               divisionMainStepValueMin;
                    rgbaResult = graphicShad.CalculateColor(rgbaPoints);
                    graphicShad.ColorSpace.ConvertToRgb(rgbaResult, 0, colorResult, 0, colorComponentsCount);

                    shadingMainStepColors[4 * i + alphaIndex] = (byte)opacity;
                    shadingMainStepColors[4 * i + redIndex] = colorResult[0];
                    shadingMainStepColors[4 * i + greenIndex] = colorResult[1];
                    shadingMainStepColors[4 * i + blueIndex] = colorResult[2];
                }

                for (int y = 0; y < height; ++y)
                {
                    for (int x = 0; x < width; ++x)
                    {
                        double dx = x, dy = y;
                        currMatrixInvert.TransformPoint(ref dx, ref dy);

                        // t scaled to 0..255 by truncation. Example: axis (10,0) to (30,0) and
                        // mapped x = 25 give 15*20/400 = 0.75, times 255 is 191.25, so index 191.
                        int renderingMainStepValue = (int)(((dx - dx1) * dxStep + (dy - dy1) * dyStep) /
                                                           divisionMainStepValue * 255d);

                        // Negative indexes mean the point lies before the axis start. Extend[0]
                        // decides whether it is skipped or given the first color.
                        if (renderingMainStepValue < 0)
                        {
                            if (!graphicShad.Extend[0])
                            {
                                continue;
                            }

                            renderingMainStepValue = 0;
                        }
                        else if (renderingMainStepValue >= ColorTableSize)
                        {
                            if (!graphicShad.Extend[1])
                            {
                                continue;
                            }

                            renderingMainStepValue = 255;
                        }

                        // The destination offset is in bytes, (y*width + x)*4, which works for
                        // both the int and the byte bitmap.
                        Buffer.BlockCopy(shadingMainStepColors, renderingMainStepValue * 4, bitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Radial shading for a flat-bitmap surface. It uses the same quadratic in s, the same root
        /// choice and the same 256-entry table as the strip versions, and picks the bitmap and byte
        /// order by surface type.
        /// </summary>
        internal static void ShadingConeArea(GraphicShading graphicShad, PdfRenderingSurface renderingSurface,
            PdfMatrix matrix, int opacity, int colorComponentsCount)
        {
            PdfCosArray cosShadingCoords = graphicShad.CosShading[PdfNames.Coords] as PdfCosArray;
            if (cosShadingCoords == null || cosShadingCoords.Length < 6)
            {
                return;
            }

            double dx1 = cosShadingCoords.GetElementAsNumber(0);
            double dy1 = cosShadingCoords.GetElementAsNumber(1);
            double dr1 = cosShadingCoords.GetElementAsNumber(2);
            double dx2 = cosShadingCoords.GetElementAsNumber(3);
            double dy2 = cosShadingCoords.GetElementAsNumber(4);
            double dr2 = cosShadingCoords.GetElementAsNumber(5);

            double divisionMainStepValueMin = 0;
            double divisionMainStepValueMax = 1;

            PdfCosArray cosShadingDomain = graphicShad.CosShading[PdfNames.Domain] as PdfCosArray;
            if (cosShadingDomain != null)
            {
                if (cosShadingDomain.Length > 1)
                {
                    divisionMainStepValueMin = cosShadingDomain.GetElementAsNumber(0);
                    divisionMainStepValueMax = cosShadingDomain.GetElementAsNumber(1);
                }
            }

            // Quadratic coefficient a, which is constant for the whole shading. Only b and c
            // change from pixel to pixel.
            double divisionMainStepValue = (dx1 - dx2) * (dx1 - dx2) + (dy1 - dy2) * (dy1 - dy2) -
                                           (dr1 - dr2) *
                                           (dr1 - dr2);

            int width = renderingSurface.Width;
            int height = renderingSurface.Height;

            PdfMatrix currMatrixInvert = new PdfMatrix(matrix);
            currMatrixInvert.Invert();

            bool calculateShading = false;

            // Only a shrinking radius can put the end circle inside the start circle; the nested
            // test runs only then.
            if (dr1 > dr2)
            {
                if ((int)(Math.Sqrt((dx1 - dx2) * (dx1 - dx2) + (dy1 - dy2) * (dy1 - dy2))) < dr1 - dr2)
                {
                    calculateShading = true;
                }
            }

            // Set from the surface type below. It stays null for other surface kinds, and then
            // nothing is painted.
            Array bitmap = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;

            PdfIntRenderingSurface intSurface = renderingSurface as PdfIntRenderingSurface;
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
                PdfByteRenderingSurface byteSurface = renderingSurface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;
                    bitmap = byteSurface.Bitmap;
                }
            }

            // The table is built only when there is a bitmap to write into.
            if (bitmap != null)
            {
                double[] rgbaPoints = new double[1];
                double[] rgbaResult;
                byte[] shadingMainStepColors = new byte[ColorTableSize * 4];
                byte[] colorResult = new byte[3];
                for (int i = 0; i < ColorTableSize; ++i)
                {
                    // Samples the shading function at 256 points of the Domain, from min up to one
                    // step below max.
                    rgbaPoints[0] = (divisionMainStepValueMax - divisionMainStepValueMin) * i / 256d + divisionMainStepValueMin;
                    rgbaResult = graphicShad.CalculateColor(rgbaPoints);
                    graphicShad.ColorSpace.ConvertToRgb(rgbaResult, 0, colorResult, 0, colorComponentsCount);

                    shadingMainStepColors[4 * i + alphaIndex] = (byte)opacity;
                    shadingMainStepColors[4 * i + redIndex] = colorResult[0];
                    shadingMainStepColors[4 * i + greenIndex] = colorResult[1];
                    shadingMainStepColors[4 * i + blueIndex] = colorResult[2];
                }

                for (int y = 0; y < height; ++y)
                {
                    for (int x = 0; x < width; ++x)
                    {
                        double dx = x, dy = y;
                        currMatrixInvert.TransformPoint(ref dx, ref dy);

                        // Linear coefficient b, which changes with the pixel position.
                        double renderingMainStepValue = (-2 * ((dx - dx1) * (dx2 - dx1) + (dy - dy1) * (dy2 - dy1) + dr1 * (dr2 - dr1)));
                        // Constant term c, the pixel's squared distance from the start center
                        // minus r0 squared.
                        double renderingMainStepValue2 = (dx - dx1) * (dx - dx1) + (dy - dy1) * (dy - dy1) - dr1 * dr1;
                        double resultValue;

                        if (divisionMainStepValue == 0)
                        {
                            // Linear solution when the quadratic term vanishes.
                            resultValue = (-renderingMainStepValue2 / renderingMainStepValue);
                        }
                        else
                        {
                            // A negative discriminant means no circle reaches this pixel, and the
                            // pixel is left as it was.
                            double t1 = renderingMainStepValue * renderingMainStepValue - 4 * divisionMainStepValue * renderingMainStepValue2;
                            if (t1 < 0)
                            {
                                continue;
                            }

                            double t2 = Math.Sqrt(t1);
                            double s1;
                            double s2;

                            // Both branches leave s1 as the smaller root and s2 as the larger,
                            // whatever the sign of a.
                            if (divisionMainStepValue > 0)
                            {
                                s1 = (-renderingMainStepValue - t2) / (2 * divisionMainStepValue);
                                s2 = (-renderingMainStepValue + t2) / (2 * divisionMainStepValue);
                            }
                            else
                            {
                                s1 = (-renderingMainStepValue + t2) / (2 * divisionMainStepValue);
                                s2 = (-renderingMainStepValue - t2) / (2 * divisionMainStepValue);
                            }

                            // A nested end circle prefers the smaller root; otherwise the larger
                            // root is preferred. A root outside 0..1 is dropped for the other one
                            // unless the matching Extend flag allows it. This is the same choice
                            // the strip versions make, with the conditions written the other way
                            // round.
                            if (calculateShading)
                            {
                                if (s1 >= 0 || graphicShad.Extend[0])
                                {
                                    resultValue = s1;
                                }
                                else
                                {
                                    resultValue = s2;
                                }
                            }
                            else if (s2 <= 1 || graphicShad.Extend[1])
                            {
                                resultValue = s2;
                            }
                            else
                            {
                                resultValue = s1;
                            }

                            // Skips the pixel when the chosen circle's radius r0 + s*(r1 - r0) is
                            // below zero.
                            if (dr1 + resultValue * (dr2 - dr1) < 0)
                            {
                                continue;
                            }
                        }

                        // Example: s = 0.25 gives 63.75, truncated to index 63.
                        int renderingMainStepValueLast = (int)(resultValue * 255d);
                        if (renderingMainStepValueLast < 0)
                        {
                            if (!graphicShad.Extend[0])
                            {
                                continue;
                            }

                            renderingMainStepValueLast = 0;
                        }

                        // Tested after the lower clamp and not as an else branch; a value clamped
                        // to 0 cannot reach it.
                        if (renderingMainStepValueLast >= ColorTableSize)
                        {
                            if (!graphicShad.Extend[1])
                            {
                                continue;
                            }

                            renderingMainStepValueLast = 255;
                        }

                        // Copies one table entry to the pixel's flat byte offset, for either kind
                        // of bitmap.
                        Buffer.BlockCopy(shadingMainStepColors, renderingMainStepValueLast * 4, bitmap, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Free-form triangle mesh for a flat-bitmap surface. Vertex reading and triangle reuse
        /// follow the strip versions, and each triangle goes to the flat FillTriangle overload.
        /// </summary>
        internal static void ShadingFreeFormMesh(GraphicShading graphicShad, PdfRenderingSurface renderingSurface,
            PdfMatrix matrix, int opacity, int colorComponentsCount)
        {
            EmulatorFactory meshReader = new EmulatorFactory();
            if (!meshReader.ConnectActivator(graphicShad))
            {
                return;
            }

            // Three starting slots so slots 1 and 2 can be filled in place when a flag-0 vertex
            // starts a triangle.
            PackageOptions[] triangle = new PackageOptions[] { new PackageOptions(), new PackageOptions(), new PackageOptions() };
            while (!meshReader.FindDirectory)
            {
                PackageOptions vertex = new PackageOptions();
                int edgeFlag = meshReader.DetachCondition(vertex, matrix, colorComponentsCount);
                // Flag 0 means this vertex starts a new triangle and two more vertices follow.
                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; ++i)
                    {
                        meshReader.DetachCondition(triangle[i], matrix, colorComponentsCount);
                    }
                }
                else
                {
                    // Only flag 1 moves slot 1 to slot 0; other non-zero flags keep slot 0 as it
                    // was.
                    if (edgeFlag == 1)
                    {
                        triangle[0] = triangle[1];
                    }

                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                // Painted once per vertex read, with the triangle as it stands after the update.
                FillTriangle(renderingSurface, opacity, triangle);
            }
        }

        /// <summary>
        /// Lattice mesh for a flat-bitmap surface. Rows are read into a two-row buffer and each
        /// cell is painted as two triangles through the flat FillTriangle overload.
        /// </summary>
        internal static void ShadingLatticeFormMesh(GraphicShading graphicShad, PdfRenderingSurface renderingSurface,
            PdfMatrix matrix, int opacity, int colorComponentsCount)
        {
            // A missing VerticesPerRow gives 0, which the check below rejects.
            int verticesPerRow = (int)graphicShad.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            EmulatorFactory meshReader = new EmulatorFactory();
            if (!meshReader.ConnectActivator(graphicShad))
            {
                return;
            }

            // Room for exactly two rows, the one already read and the one being read.
            PackageOptions[] vertices = new PackageOptions[verticesPerRow * 2];
            for (int i = 0; i < vertices.Length; ++i)
            {
                vertices[i] = new PackageOptions();
            }

            if (!meshReader.UnregisterEditor(vertices, 0, verticesPerRow, matrix, colorComponentsCount))
            {
                return;
            }

            int currentRow = 0;
            while (true)
            {
                // Start index of the row read on the previous pass; the row read on this pass goes
                // to the other half.
                int currentOffset = currentRow * verticesPerRow;
                int nextOffset = (1 - currentRow) * verticesPerRow;
                if (!meshReader.UnregisterEditor(vertices, nextOffset, verticesPerRow, matrix, colorComponentsCount))
                {
                    return;
                }

                PackageOptions[] triangle = new PackageOptions[3];
                // A row of n vertices gives n-1 cells and 2*(n-1) triangles per pair of rows.
                for (int i = 1; i < verticesPerRow; ++i)
                {
                    triangle[0] = vertices[currentOffset + i];
                    triangle[1] = vertices[nextOffset + i - 1];
                    triangle[2] = vertices[currentOffset + i - 1];
                    FillTriangle(renderingSurface, opacity, triangle);
                    // The second triangle of the cell shares its first two corners with the first
                    // triangle and takes next i as its third corner.
                    triangle[2] = vertices[nextOffset + i];
                    FillTriangle(renderingSurface, opacity, triangle);
                }

                currentRow = 1 - currentRow;
            }
        }

        /// <summary>
        /// Flat-bitmap counterpart of FillTriangle. Rows, crossings and color stepping match the
        /// strip versions. The bitmap and byte order are chosen by surface type, and each pixel is
        /// written at offset (row*width + column)*4.
        /// </summary>
        private static void FillTriangle(PdfRenderingSurface renderingSurface, int opacity, PackageOptions[] triangle)
        {
            double minY = triangle[0].rootVariable;
            double maxY = triangle[0].rootVariable;
            for (int i = 1; i < 3; ++i)
            {
                if (minY > triangle[i].rootVariable)
                {
                    minY = triangle[i].rootVariable;
                }

                if (maxY < triangle[i].rootVariable)
                {
                    maxY = triangle[i].rootVariable;
                }
            }

            if (minY == maxY)
            {
                return;
            }

            // Rows run from floor of the lowest vertex y to ceil of the highest, clamped to 0 and
            // height-1.
            int startRow = (int)Math.Floor(minY);
            int endRow = (int)Math.Ceiling(maxY);
            if (startRow < 0)
            {
                startRow = 0;
            }

            int width = renderingSurface.Width;
            int height = renderingSurface.Height;

            byte[] color = new byte[4];
            double[] hitX = new double[3];
            double[] hitRed = new double[3];
            double[] hitGreen = new double[3];
            double[] hitBlue = new double[3];

            // Typed as Array so the same BlockCopy call writes into either the int[] or the byte[]
            // bitmap.
            Array bitmap = null;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;

            // Int surfaces take bytes blue, green, red, alpha; byte surfaces take red, green,
            // blue, alpha.
            PdfIntRenderingSurface intSurface = renderingSurface as PdfIntRenderingSurface;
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
                PdfByteRenderingSurface byteSurface = renderingSurface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;
                    bitmap = byteSurface.Bitmap;
                }
            }

            // Alpha stays fixed across the triangle and is written with every pixel.
            color[alphaIndex] = (byte)opacity;
            if (endRow >= height)
            {
                endRow = height - 1;
            }

            for (int row = startRow; row <= endRow; ++row)
            {
                int hitCount = 0;
                for (int edge = 0; edge < 3; ++edge)
                {
                    PackageOptions start = triangle[edge];
                    PackageOptions end = triangle[(edge + 1) % 3];
                    // Only edges whose half-open y span contains the row give a crossing, so a
                    // typical row gets exactly two.
                    if (GetHitValue(row, start.nodeDisposed, start.rootVariable, end.nodeDisposed, end.rootVariable, ref hitX[hitCount]))
                    {
                        // Each channel is interpolated at the same fraction of the edge as the
                        // crossing x.
                        hitRed[hitCount] = start.lockEnabled + (end.lockEnabled - start.lockEnabled) * (row - start.rootVariable) / (end.rootVariable - start.rootVariable);
                        hitGreen[hitCount] = start.nextLog + (end.nextLog - start.nextLog) * (row - start.rootVariable) / (end.rootVariable - start.rootVariable);
                        hitBlue[hitCount] = start.childGenerator + (end.childGenerator - start.childGenerator) * (row - start.rootVariable) / (end.rootVariable - start.rootVariable);
                        hitCount++;
                    }
                }

                if (hitCount == 2)
                {
                    int left, right, leftHit, rightHit;
                    // The crossing with the smaller x becomes the left end; its color starts the
                    // span.
                    if (hitX[0] < hitX[1])
                    {
                        left = (int)Math.Floor(hitX[0]);
                        right = (int)Math.Ceiling(hitX[1]);
                        leftHit = 0;
                        rightHit = 1;
                    }
                    else
                    {
                        left = (int)Math.Floor(hitX[1]);
                        right = (int)Math.Ceiling(hitX[0]);
                        leftHit = 1;
                        rightHit = 0;
                    }

                    int startColumn = left;
                    int endColumn = right;
                    if (startColumn < 0)
                    {
                        startColumn = 0;
                    }

                    if (endColumn > width)
                    {
                        endColumn = width;
                    }

                    // Per-column color step over the span from floor of the left crossing to ceil
                    // of the right crossing.
                    double redStep = (hitRed[rightHit] - hitRed[leftHit]) / (right - left);
                    double greenStep = (hitGreen[rightHit] - hitGreen[leftHit]) / (right - left);
                    double blueStep = (hitBlue[rightHit] - hitBlue[leftHit]) / (right - left);
                    // Starting color moved ahead by any columns clipped off at the left edge of
                    // the surface.
                    double red = hitRed[leftHit] + (startColumn - left) * redStep;
                    double green = hitGreen[leftHit] + (startColumn - left) * greenStep;
                    double blue = hitBlue[leftHit] + (startColumn - left) * blueStep;

                    for (int column = startColumn; column < endColumn; ++column)
                    {
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;
                        // Example: red 0.2 gives 0.2 * 255 + 0.5 = 51.5, stored as 51.
                        color[redIndex] = (byte)(red * 255 + 0.5);
                        color[greenIndex] = (byte)(green * 255 + 0.5);
                        color[blueIndex] = (byte)(blue * 255 + 0.5);
                        // Flat byte offset of the pixel. It addresses one int element on an int
                        // surface, or four bytes on a byte surface.
                        Buffer.BlockCopy(color, 0, bitmap, (row * width + column) * 4, 4);
                    }
                }
            }
        }
    }
}
