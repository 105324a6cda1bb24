using System;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    internal class ReferenceSettings
    {
        /// <summary>
        /// Size of the 1-D color lookup tables used by the axial and radial paths.
        /// </summary>
        internal const int activeContainer = 256;

        /// <summary>
        /// Builds the map from device pixels to the shading's own space. It inverts the
        /// user-to-device matrix, then applies the inverse of the shading's /Matrix. When /Matrix
        /// is absent, the default-constructed matrix is used. Both inverses are taken on copies, so
        /// the caller's matrix is not altered.
        /// </summary>
        private static PdfMatrix GetPixelToShadingMatrix(GraphicShading shading, PdfMatrix matrix)
        {
            var shadingMatrix = new PdfMatrix();
            var matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (matrixArray != null)
                shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
            var result = new PdfMatrix(matrix);
            result.Invert();
            var m = new PdfMatrix(shadingMatrix);
            m.Invert();
            result.Multiply(m, true);
            return result;
        }

        /// <summary>
        /// Finds where the edge from (x0, y0) to (x1, y1) crosses scanline y, with the lower
        /// endpoint included and the upper one not. For example, the edge from (0, 0) to (10, 20)
        /// at y = 5 gives x = 2.5. Horizontal edges return false, so they never contribute a span
        /// boundary.
        /// </summary>
        private static bool TryGetEdgeX(int y, double x0, double y0, double x1, double y1, ref double x)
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
        /// Reads the first row one vertex at a time into a buffer of 2·verticesPerRow entries; the
        /// loop reads each next row into the other half. Returns null as soon as a read fails, so a
        /// short stream yields no lattice at all.
        /// </summary>
        private static ToolboxOptions[] ReadLatticeRows(OutlineTable reader, int verticesPerRow, PdfMatrix matrix, int renderingIntent)
        {
            var vertexCount = 2L * verticesPerRow;
            var vertices = new List<ToolboxOptions>();
            var vertex = new ToolboxOptions[1];
            while (vertices.Count < vertexCount)
            {
                vertex[0] = new ToolboxOptions();
                if (vertices.Count < verticesPerRow && !reader.UncheckControl(vertex, 0, 1, matrix, renderingIntent)) return null;
                vertices.Add(vertex[0]);
            }
            return vertices.ToArray();
        }

        /// <summary>
        /// Function-based shading: every device pixel is mapped into shading space and evaluated
        /// directly, without a lookup table. Pixels whose mapped point falls outside /Domain [xmin
        /// xmax ymin ymax] are left as they are.
        /// </summary>
        internal static void ProcessTeltanex(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            var m = GetPixelToShadingMatrix(shading, matrix);
            if (m == null) return;
            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            // A missing /Domain reads as [0 1 0 1]; one with fewer than four numbers draws nothing.
            if (domain.Length < 4) return;
            var xMin = domain.GetElementAsNumber(0);
            var xMax = domain.GetElementAsNumber(1);
            var yMin = domain.GetElementAsNumber(2);
            var yMax = domain.GetElementAsNumber(3);
            var width = surface.Width;
            var height = surface.Height;
            var point = new double[2];
            var rgba = new byte[4];
            // Alpha is fixed for the whole shading, so the alpha byte is set once. Color
            // conversion writes only the first three bytes of the rgba array.
            rgba[3] = (byte)alpha;
            var rows = surface.Bitmap;
            for (var y = 0; y < height; ++y)
            {
                for (var x = 0; x < width; ++x)
                {
                    double sx = x, sy = y;
                    m.TransformPoint(ref sx, ref sy);
                    if (sx < xMin || sx > xMax || sy < yMin || sy > yMax) continue;
                    point[0] = sx;
                    point[1] = sy;
                    var components = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, renderingIntent);
                    // Packs the pixel as ARGB into one int: alpha in the top byte, then red, green
                    // and blue.
                    rows[y][x] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                }
            }
        }

        /// <summary>
        /// Function-based shading on a byte strip surface. Color conversion fills R, G and B
        /// directly in rgba, so each pixel is copied as is.
        /// </summary>
        internal static void ProcessTeltanex(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            var m = GetPixelToShadingMatrix(shading, matrix);
            if (m == null) return;
            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4) return;
            var xMin = domain.GetElementAsNumber(0);
            var xMax = domain.GetElementAsNumber(1);
            var yMin = domain.GetElementAsNumber(2);
            var yMax = domain.GetElementAsNumber(3);
            var width = surface.Width;
            var height = surface.Height;
            var point = new double[2];
            var rgba = new byte[4];
            rgba[3] = (byte)alpha;
            var rows = surface.Bitmap;
            for (var y = 0; y < height; ++y)
            {
                for (var x = 0; x < width; ++x)
                {
                    double sx = x, sy = y;
                    m.TransformPoint(ref sx, ref sy);
                    if (sx < xMin || sx > xMax || sy < yMin || sy > yMax) continue;
                    point[0] = sx;
                    point[1] = sy;
                    var components = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, renderingIntent);
                    // Byte strips store pixels as R, G, B, A, four bytes per pixel starting at x·4
                    // in row y.
                    Buffer.BlockCopy(rgba, 0, rows[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Axial shading on a strip surface whose rows are int arrays.
        /// </summary>
        internal static void RemoveLine(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            // An axial shading needs /Coords [x0 y0 x1 y1]. With fewer than four numbers, nothing
            // is drawn.
            if (coords == null || coords.Length < 4) return;
            var x0 = coords.GetElementAsNumber(0);
            var y0 = coords.GetElementAsNumber(1);
            var x1 = coords.GetElementAsNumber(2);
            var y1 = coords.GetElementAsNumber(3);
            // The default parameter range 0 to 1 is kept unless /Domain has at least two numbers.
            double t0 = 0, t1 = 1;
            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }
            var width = surface.Width;
            var height = surface.Height;
            var dx = x1 - x0;
            var dy = y1 - y0;
            var lengthSquared = dx * dx + dy * dy;
            // Only the device-to-user inverse is applied here. Any /Matrix on the shading is not
            // used by this path.
            var m = new PdfMatrix(matrix);
            m.Invert();
            var rows = surface.Bitmap;
            // These offsets lay out each entry as B, G, R, A. On a little-endian machine,
            // BlockCopy of those four bytes into an int pixel produces the value 0xAARRGGBB. This
            // is the same packing that the function-based path builds arithmetically.
            const int alphaIndex = 3;
            const int redIndex = 2;
            const int greenIndex = 1;
            const int blueIndex = 0;
            var t = new double[1];
            // There is one four-byte entry per table slot. activeContainer must stay 256, because
            // the loops below and the clamp to 255 assume that size.
            var colorTable = new byte[ReferenceSettings.activeContainer * 4];
            var rgb = new byte[3];
            for (var i = 0; i < 256; ++i)
            {
                // Entry i holds the color at t0 + (t1 − t0)·i/256. For example, with a domain of 0
                // to 1, entry 128 samples t = 0.5. The table is filled once, so the per-pixel loop
                // does no function evaluation or color conversion.
                t[0] = (t1 - t0) * i / 256d + t0;
                var components = shading.CalculateColor(t);
                shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, renderingIntent);
                var offset = i * 4;
                colorTable[offset + alphaIndex] = (byte)alpha;
                colorTable[offset + redIndex] = rgb[0];
                colorTable[offset + greenIndex] = rgb[1];
                colorTable[offset + blueIndex] = rgb[2];
            }

            for (var y = 0; y < height; ++y)
            {
                for (var x = 0; x < width; ++x)
                {
                    double sx = x, sy = y;
                    m.TransformPoint(ref sx, ref sy);
                    // This projects the pixel onto the axis and takes the fraction of the axis
                    // length. For example, with coords (0, 0, 100, 0), a point at x = 50 gives
                    // 50·100 / 10000 · 255 = 127. A zero-length axis makes lengthSquared zero, and
                    // the division then yields NaN or an infinity instead of throwing.
                    var index = (int)(((sx - x0) * dx + (sy - y0) * dy) / lengthSquared * 255);
                    // Pixels before the start or past the end of the axis are either clamped to
                    // the first or last table entry or skipped entirely, depending on Extend[0]
                    // and Extend[1].
                    if (index < 0)
                    {
                        if (!shading.Extend[0]) continue;
                        index = 0;
                    }
                    else if (index >= 256)
                    {
                        if (!shading.Extend[1]) continue;
                        index = 255;
                    }
                    Buffer.BlockCopy(colorTable, index * 4, rows[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Axial shading on a byte strip surface. This is identical to the int variant apart from
        /// the byte order within each table entry.
        /// </summary>
        internal static void RemoveLine(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4) return;
            var x0 = coords.GetElementAsNumber(0);
            var y0 = coords.GetElementAsNumber(1);
            var x1 = coords.GetElementAsNumber(2);
            var y1 = coords.GetElementAsNumber(3);
            double t0 = 0, t1 = 1;
            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }
            var width = surface.Width;
            var height = surface.Height;
            var dx = x1 - x0;
            var dy = y1 - y0;
            var lengthSquared = dx * dx + dy * dy;
            var m = new PdfMatrix(matrix);
            m.Invert();
            // Byte surfaces store each pixel as R, G, B, A, so the entry order differs from the
            // int surface variant.
            const int redIndex = 0;
            const int greenIndex = 1;
            const int blueIndex = 2;
            const int alphaIndex = 3;
            var rows = surface.Bitmap;
            var t = new double[1];
            var colorTable = new byte[ReferenceSettings.activeContainer * 4];
            var rgb = new byte[3];
            for (var i = 0; i < 256; ++i)
            {
                t[0] = (t1 - t0) * i / 256d + t0;
                var components = shading.CalculateColor(t);
                shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, renderingIntent);
                var offset = i * 4;
                colorTable[offset + alphaIndex] = (byte)alpha;
                colorTable[offset + redIndex] = rgb[0];
                colorTable[offset + greenIndex] = rgb[1];
                colorTable[offset + blueIndex] = rgb[2];
            }

            for (var y = 0; y < height; ++y)
            {
                for (var x = 0; x < width; ++x)
                {
                    double sx = x, sy = y;
                    m.TransformPoint(ref sx, ref sy);
                    var index = (int)(((sx - x0) * dx + (sy - y0) * dy) / lengthSquared * 255);
                    if (index < 0)
                    {
                        if (!shading.Extend[0]) continue;
                        index = 0;
                    }
                    else if (index >= 256)
                    {
                        if (!shading.Extend[1]) continue;
                        index = 255;
                    }
                    Buffer.BlockCopy(colorTable, index * 4, rows[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Radial shading on a strip surface whose rows are int arrays. /Coords must supply x0, y0,
        /// r0, x1, y1 and r1.
        /// </summary>
        internal static void UnregisterLine(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6) return;
            var x0 = coords.GetElementAsNumber(0);
            var y0 = coords.GetElementAsNumber(1);
            var r0 = coords.GetElementAsNumber(2);
            var x1 = coords.GetElementAsNumber(3);
            var y1 = coords.GetElementAsNumber(4);
            var r1 = coords.GetElementAsNumber(5);
            double t0 = 0, t1 = 1;
            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                t0 = domain.GetElementAsNumber(0);
                t1 = domain.GetElementAsNumber(1);
            }
            var quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            var width = surface.Width;
            var height = surface.Height;
            var m = new PdfMatrix(matrix);
            m.Invert();
            var endCircleInside = false;
            // The end circle counts as inside the start circle when the distance between the
            // centers, truncated to an integer, is less than r0 − r1. For example, centers 3.9
            // apart truncate to 3, which is less than a radius difference of 4.
            if (r0 > r1 && (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                endCircleInside = true;
            const int redIndex = 2;
            const int greenIndex = 1;
            const int blueIndex = 0;
            const int alphaIndex = 3;
            var rows = surface.Bitmap;
            var t = new double[1];
            var colorTable = new byte[ReferenceSettings.activeContainer * 4];
            var rgb = new byte[3];
            for (var i = 0; i < 256; ++i)
            {
                t[0] = (t1 - t0) * i / 256d + t0;
                var components = shading.CalculateColor(t);
                shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, renderingIntent);
                var offset = i * 4;
                colorTable[offset + alphaIndex] = (byte)alpha;
                colorTable[offset + redIndex] = rgb[0];
                colorTable[offset + greenIndex] = rgb[1];
                colorTable[offset + blueIndex] = rgb[2];
            }

            for (var y = 0; y < height; ++y)
            {
                for (var x = 0; x < width; ++x)
                {
                    double sx = x, sy = y;
                    m.TransformPoint(ref sx, ref sy);
                    // The radial color parameter s solves A·s² + B·s + C = 0. This equation comes
                    // from asking when point p lies on the circle with center p0 + s·(p1 − p0) and
                    // radius r0 + s·(r1 − r0). Here A = |p1 − p0|² − (r1 − r0)², which depends
                    // only on the coordinates and so is computed once. B and C depend on the
                    // pixel.
                    var quadB = -2 * ((sx - x0) * (x1 - x0) + (sy - y0) * (y1 - y0) + r0 * (r1 - r0));
                    var quadC = (sx - x0) * (sx - x0) + (sy - y0) * (sy - y0) - r0 * r0;
                    double s;
                    // When A is zero the equation is linear, so s = −C / B. If B is also zero, the
                    // division yields an infinity or NaN instead of throwing, and the table-index
                    // checks below decide what is drawn.
                    if (quadA == 0.0)
                    {
                        s = -quadC / quadB;
                    }
                    else
                    {
                        var discriminant = quadB * quadB - 4.0 * quadA * quadC;
                        // A negative discriminant means no circle in the family passes through
                        // this pixel, so it stays unpainted.
                        if (discriminant < 0) continue;
                        var root = Math.Sqrt(discriminant);
                        double sLow, sHigh;
                        // The roots are ordered so that sLow ≤ sHigh whatever the sign of A,
                        // because dividing by a negative 2A swaps which root is larger.
                        if (quadA > 0.0)
                        {
                            sLow = (-quadB - root) / (2.0 * quadA);
                            sHigh = (-quadB + root) / (2.0 * quadA);
                        }
                        else
                        {
                            sHigh = (-quadB - root) / (2.0 * quadA);
                            sLow = (-quadB + root) / (2.0 * quadA);
                        }

                        // Normally the larger root is used, so circles with a greater s paint over
                        // earlier ones. The smaller root is used only when the larger one lies
                        // past 1 and the end is not extended. When the end circle lies wholly
                        // inside the start circle, the preference flips: the smaller root is kept
                        // unless it is below 0 and the start is not extended.
                        if (endCircleInside)
                            s = sLow >= 0 || shading.Extend[0] ? sLow : sHigh;
                        else
                            s = sHigh <= 1 || shading.Extend[1] ? sHigh : sLow;
                        // A negative interpolated radius has no circle through this pixel, so the
                        // pixel is left untouched.
                        if (r0 + s * (r1 - r0) < 0.0) continue;
                    }

                    // s is scaled by 255 and truncated toward zero, so s = 0.5 gives index 127.
                    // Any s between −1/255 and 0 truncates to 0 and takes the first entry without
                    // consulting Extend[0]. s = 1 gives 255, the last entry.
                    var index = (int)(s * 255);
                    if (index < 0)
                    {
                        if (!shading.Extend[0]) continue;
                        index = 0;
                    }

                    if (index >= 256)
                    {
                        if (!shading.Extend[1]) continue;
                        index = 255;
                    }

                    Buffer.BlockCopy(colorTable, index * 4, rows[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Radial shading on a byte strip surface. This is identical to the int variant apart from
        /// the byte order within each table entry.
        /// </summary>
        internal static void UnregisterLine(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6) return;
            var x0 = coords.GetElementAsNumber(0);
            var y0 = coords.GetElementAsNumber(1);
            var r0 = coords.GetElementAsNumber(2);
            var x1 = coords.GetElementAsNumber(3);
            var y1 = coords.GetElementAsNumber(4);
            var r1 = coords.GetElementAsNumber(5);
            double t0 = 0, t1 = 1;
            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }
            var quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            var width = surface.Width;
            var height = surface.Height;
            var m = new PdfMatrix(matrix);
            m.Invert();
            var endCircleInside = false;
            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                    endCircleInside = true;
            }

            const int redIndex = 0;
            const int greenIndex = 1;
            const int blueIndex = 2;
            const int alphaIndex = 3;
            var rows = surface.Bitmap;
            var t = new double[1];
            var colorTable = new byte[ReferenceSettings.activeContainer * 4];
            var rgb = new byte[3];
            for (var i = 0; i < 256; ++i)
            {
                t[0] = (t1 - t0) * i / 256d + t0;
                var components = shading.CalculateColor(t);
                shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, renderingIntent);
                var offset = i * 4;
                colorTable[offset + alphaIndex] = (byte)alpha;
                colorTable[offset + redIndex] = rgb[0];
                colorTable[offset + greenIndex] = rgb[1];
                colorTable[offset + blueIndex] = rgb[2];
            }

            for (var y = 0; y < height; ++y)
            {
                for (var x = 0; x < width; ++x)
                {
                    double sx = x, sy = y;
                    m.TransformPoint(ref sx, ref sy);
                    var quadB = -2 * ((sx - x0) * (x1 - x0) + (sy - y0) * (y1 - y0) + r0 * (r1 - r0));
                    var quadC = (sx - x0) * (sx - x0) + (sy - y0) * (sy - y0) - r0 * r0;
                    double s;
                    if (quadA == 0.0)
                    {
                        s = -quadC / quadB;
                    }
                    else
                    {
                        var discriminant = quadB * quadB - 4.0 * quadA * quadC;
                        if (discriminant < 0) continue;
                        var root = Math.Sqrt(discriminant);
                        double sLow, sHigh;
                        if (quadA > 0.0)
                        {
                            sLow = (-quadB - root) / (2.0 * quadA);
                            sHigh = (-quadB + root) / (2.0 * quadA);
                        }
                        else
                        {
                            sHigh = (-quadB - root) / (2.0 * quadA);
                            sLow = (-quadB + root) / (2.0 * quadA);
                        }

                        if (endCircleInside)
                            s = sLow >= 0 || shading.Extend[0] ? sLow : sHigh;
                        else
                            s = sHigh <= 1 || shading.Extend[1] ? sHigh : sLow;
                        if (r0 + s * (r1 - r0) < 0.0) continue;
                    }

                    var index = (int)(s * 255);
                    if (index < 0)
                    {
                        if (!shading.Extend[0]) continue;
                        index = 0;
                    }

                    if (index >= 256)
                    {
                        if (!shading.Extend[1]) continue;
                        index = 255;
                    }

                    Buffer.BlockCopy(colorTable, index * 4, rows[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Free-form triangle mesh. The edge flag of each vertex decides how a triangle is formed.
        /// Flag 0 starts a new triangle from this vertex plus two more read straight after it. Flag
        /// 1 reuses the last two vertices. Any other flag reuses the first and last vertices. Each
        /// triangle is filled as soon as it is complete.
        /// </summary>
        internal static void BatchBuildOutline(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            var reader = new OutlineTable();
            // If the reader cannot be prepared from this shading, nothing is drawn.
            if (!reader.CleanFile(shading)) return;
            var triangle = new[]
            {
                new ToolboxOptions(),
                new ToolboxOptions(),
                new ToolboxOptions()
            };
            while (!reader.RebuildTreeNode)
            {
                var vertex = new ToolboxOptions();
                var edgeFlag = reader.UpdateStore(vertex, matrix, renderingIntent);
                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;
                    // The two extra vertices are read into the existing slot objects. Their flags
                    // are ignored.
                    for (var i = 1; i < 3; ++i)
                        reader.UpdateStore(triangle[i], matrix, renderingIntent);
                }
                else
                {
                    if (edgeFlag == 1) triangle[0] = triangle[1];
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                ReferenceSettings.FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Free-form triangle mesh on a byte strip surface. It uses the same edge-flag rules as the
        /// int variant.
        /// </summary>
        internal static void BatchBuildOutline(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            var reader = new OutlineTable();
            if (!reader.CleanFile(shading)) return;
            var triangle = new[]
            {
                new ToolboxOptions(),
                new ToolboxOptions(),
                new ToolboxOptions()
            };
            while (!reader.RebuildTreeNode)
            {
                var vertex = new ToolboxOptions();
                var edgeFlag = reader.UpdateStore(vertex, matrix, renderingIntent);
                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;
                    for (var i = 1; i < 3; ++i)
                        reader.UpdateStore(triangle[i], matrix, renderingIntent);
                }
                else
                {
                    if (edgeFlag == 1) triangle[0] = triangle[1];
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                ReferenceSettings.FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Lattice mesh. Rows of verticesPerRow vertices are read into a two-row buffer that is
        /// used alternately. Each new row is joined to the previous one as a strip of triangle
        /// pairs. Reading stops at the first row that cannot be read in full.
        /// </summary>
        internal static void IncreasePartition(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            var verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            // A lattice needs at least two vertices per row to form any cell. A missing
            // /VerticesPerRow reads as 0 and draws nothing.
            if (verticesPerRow < 2) return;
            var reader = new OutlineTable();
            if (!reader.CleanFile(shading)) return;
            var vertices = ReadLatticeRows(reader, verticesPerRow, matrix, renderingIntent);
            if (vertices == null) return;
            var currentRow = 0;
            while (true)
            {
                var previousOffset = currentRow * verticesPerRow;
                // The two halves of the buffer swap roles on each pass. For example, with 4
                // vertices per row, the offsets go 0/4, then 4/0, then 0/4 again, so no row is
                // copied.
                var nextOffset = (1 - currentRow) * verticesPerRow;
                if (!reader.UncheckControl(vertices, nextOffset, verticesPerRow, matrix, renderingIntent)) break;
                // FillTriangle only reads the array, so reusing it across both triangles of a cell
                // is fine.
                var triangle = new ToolboxOptions[3];
                for (var i = 1; i < verticesPerRow; ++i)
                {
                    // Each cell between columns i − 1 and i is split along the diagonal from
                    // previous[i] to next[i − 1]. Two triangles result: one with previous[i − 1]
                    // and one with next[i].
                    triangle[0] = vertices[previousOffset + i];
                    triangle[1] = vertices[nextOffset + i - 1];
                    triangle[2] = vertices[previousOffset + i - 1];
                    ReferenceSettings.FillTriangle(surface, alpha, triangle);
                    triangle[2] = vertices[nextOffset + i];
                    ReferenceSettings.FillTriangle(surface, alpha, triangle);
                }

                currentRow = 1 - currentRow;
            }
        }

        /// <summary>
        /// Lattice mesh on a byte strip surface. It uses the same two-row buffer scheme as the int
        /// variant.
        /// </summary>
        internal static void IncreasePartition(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            var verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (verticesPerRow < 2) return;
            var reader = new OutlineTable();
            if (!reader.CleanFile(shading)) return;
            var vertices = ReadLatticeRows(reader, verticesPerRow, matrix, renderingIntent);
            if (vertices == null) return;
            var currentRow = 0;
            while (true)
            {
                var previousOffset = currentRow * verticesPerRow;
                var nextOffset = (1 - currentRow) * verticesPerRow;
                if (!reader.UncheckControl(vertices, nextOffset, verticesPerRow, matrix, renderingIntent)) break;
                var triangle = new ToolboxOptions[3];
                for (var i = 1; i < verticesPerRow; ++i)
                {
                    triangle[0] = vertices[previousOffset + i];
                    triangle[1] = vertices[nextOffset + i - 1];
                    triangle[2] = vertices[previousOffset + i - 1];
                    ReferenceSettings.FillTriangle(surface, alpha, triangle);
                    triangle[2] = vertices[nextOffset + i];
                    ReferenceSettings.FillTriangle(surface, alpha, triangle);
                }

                currentRow = 1 - currentRow;
            }
        }

        /// <summary>
        /// Fills a triangle by scanlines on an int strip surface. The vertex fields used here are:
        /// activeContainer is device x, versionToken is device y, and activeWrapper, keywordsLength
        /// and colorHandle are the color components in 0 to 1. The color is interpolated linearly
        /// along the edges and then across each span.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, ToolboxOptions[] triangle)
        {
            var yMin = triangle[0].versionToken;
            var yMax = triangle[0].versionToken;
            for (var index = 1; index < 3; ++index)
            {
                if (yMin > triangle[index].versionToken)
                    yMin = triangle[index].versionToken;
                if (yMax < triangle[index].versionToken)
                    yMax = triangle[index].versionToken;
            }

            // A triangle with no height covers no scanline, and skipping it avoids dividing by
            // zero when interpolating along its edges.
            if (yMin == yMax) return;
            var firstRow = (int)Math.Floor(yMin);
            var lastRow = (int)Math.Ceiling(yMax);
            // Rows are clamped to 0 through height − 1, so triangles partly off the strip are
            // drawn only where they overlap it.
            var startRow = firstRow >= 0 ? firstRow : 0;
            var width = surface.Width;
            var height = surface.Height;
            var pixel = new byte[4];
            var edgeX = new double[3];
            var edgeRed = new double[3];
            var edgeGreen = new double[3];
            var edgeBlue = new double[3];
            const int redIndex = 2;
            const int greenIndex = 1;
            const int blueIndex = 0;
            const int alphaIndex = 3;
            var rows = surface.Bitmap;
            pixel[alphaIndex] = (byte)alpha;
            if (lastRow >= height) lastRow = height - 1;
            for (var y = startRow; y <= lastRow; ++y)
            {
                var count = 0;
                for (var edge = 0; edge < 3; ++edge)
                {
                    var start = triangle[edge];
                    var end = triangle[(edge + 1) % 3];
                    if (!ReferenceSettings.TryGetEdgeX(y, start.activeContainer, start.versionToken, end.activeContainer, end.versionToken, ref edgeX[count])) continue;
                    edgeRed[count] = start.activeWrapper + (end.activeWrapper - start.activeWrapper) * (y - start.versionToken) / (end.versionToken - start.versionToken);
                    edgeGreen[count] = start.keywordsLength + (end.keywordsLength - start.keywordsLength) * (y - start.versionToken) / (end.versionToken - start.versionToken);
                    edgeBlue[count] = start.colorHandle + (end.colorHandle - start.colorHandle) * (y - start.versionToken) / (end.versionToken - start.versionToken);
                    ++count;
                }

                // Only rows crossed by exactly two edges are filled.
                if (count != 2) continue;
                int left, right, leftEdge, rightEdge;
                if (edgeX[0] < edgeX[1])
                {
                    left = (int)Math.Floor(edgeX[0]);
                    right = (int)Math.Ceiling(edgeX[1]);
                    leftEdge = 0;
                    rightEdge = 1;
                }
                else
                {
                    left = (int)Math.Floor(edgeX[1]);
                    right = (int)Math.Ceiling(edgeX[0]);
                    leftEdge = 1;
                    rightEdge = 0;
                }

                // Spans are clipped to 0 through width. The starting color is advanced by (xStart
                // − left) steps, so clipping does not shift the gradient.
                var xStart = left;
                var xEnd = right;
                if (xStart < 0) xStart = 0;
                if (xEnd > width) xEnd = width;
                // Colors are stepped per pixel across the unclipped span width.
                var redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
                var greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
                var blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);
                var red = edgeRed[leftEdge] + (xStart - left) * redStep;
                var green = edgeGreen[leftEdge] + (xStart - left) * greenStep;
                var blue = edgeBlue[leftEdge] + (xStart - left) * blueStep;
                for (var x = xStart; x < xEnd; ++x)
                {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;
                    // Components are assumed to lie between 0 and 1, and are scaled and rounded.
                    // For example, 0.5 gives 128. Values outside that range wrap when cast to
                    // byte.
                    pixel[redIndex] = (byte)(red * 255.0 + 0.5);
                    pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
                    pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
                    Buffer.BlockCopy(pixel, 0, rows[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Scanline triangle fill for a byte strip surface, writing pixels in R, G, B, A order.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, ToolboxOptions[] triangle)
        {
            var yMin = triangle[0].versionToken;
            var yMax = triangle[0].versionToken;
            for (var index = 1; index < 3; ++index)
            {
                if (yMin > triangle[index].versionToken)
                    yMin = triangle[index].versionToken;
                if (yMax < triangle[index].versionToken)
                    yMax = triangle[index].versionToken;
            }

            if (yMin == yMax) return;
            var firstRow = (int)Math.Floor(yMin);
            var lastRow = (int)Math.Ceiling(yMax);
            var startRow = firstRow >= 0 ? firstRow : 0;
            var width = surface.Width;
            var height = surface.Height;
            var pixel = new byte[4];
            var edgeX = new double[3];
            var edgeRed = new double[3];
            var edgeGreen = new double[3];
            var edgeBlue = new double[3];
            const int redIndex = 0;
            const int greenIndex = 1;
            const int blueIndex = 2;
            const int alphaIndex = 3;
            var rows = surface.Bitmap;
            pixel[alphaIndex] = (byte)alpha;
            if (lastRow >= height) lastRow = height - 1;
            for (var y = startRow; y <= lastRow; ++y)
            {
                var count = 0;
                for (var edge = 0; edge < 3; ++edge)
                {
                    var start = triangle[edge];
                    var end = triangle[(edge + 1) % 3];
                    if (!ReferenceSettings.TryGetEdgeX(y, start.activeContainer, start.versionToken, end.activeContainer, end.versionToken, ref edgeX[count])) continue;
                    edgeRed[count] = start.activeWrapper + (end.activeWrapper - start.activeWrapper) * (y - start.versionToken) / (end.versionToken - start.versionToken);
                    edgeGreen[count] = start.keywordsLength + (end.keywordsLength - start.keywordsLength) * (y - start.versionToken) / (end.versionToken - start.versionToken);
                    edgeBlue[count] = start.colorHandle + (end.colorHandle - start.colorHandle) * (y - start.versionToken) / (end.versionToken - start.versionToken);
                    ++count;
                }

                if (count != 2) continue;
                int left, right, leftEdge, rightEdge;
                if (edgeX[0] < edgeX[1])
                {
                    left = (int)Math.Floor(edgeX[0]);
                    right = (int)Math.Ceiling(edgeX[1]);
                    leftEdge = 0;
                    rightEdge = 1;
                }
                else
                {
                    left = (int)Math.Floor(edgeX[1]);
                    right = (int)Math.Ceiling(edgeX[0]);
                    leftEdge = 1;
                    rightEdge = 0;
                }

                var xStart = left;
                var xEnd = right;
                if (xStart < 0) xStart = 0;
                if (xEnd > width) xEnd = width;
                var redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
                var greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
                var blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);
                var red = edgeRed[leftEdge] + (xStart - left) * redStep;
                var green = edgeGreen[leftEdge] + (xStart - left) * greenStep;
                var blue = edgeBlue[leftEdge] + (xStart - left) * blueStep;
                for (var x = xStart; x < xEnd; ++x)
                {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;
                    pixel[redIndex] = (byte)(red * 255.0 + 0.5);
                    pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
                    pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
                    Buffer.BlockCopy(pixel, 0, rows[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Function-based shading on a whole-page surface, addressed as a single flat array with
        /// pixel (x, y) at y·width + x. Only int and byte surfaces are handled. Any other surface
        /// type draws nothing.
        /// </summary>
        internal static void ProcessTeltanex(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            var m = ReferenceSettings.GetPixelToShadingMatrix(shading, matrix);
            if (m == null)
                return;
            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
                return;
            var xMin = domain.GetElementAsNumber(0);
            var xMax = domain.GetElementAsNumber(1);
            var yMin = domain.GetElementAsNumber(2);
            var yMax = domain.GetElementAsNumber(3);
            var width = surface.Width;
            var height = surface.Height;
            var point = new double[2];
            var rgba = new byte[4];
            rgba[3] = (byte)alpha;
            var intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                var pixels = intSurface.Bitmap;
                for (var y = 0; y < height; ++y)
                {
                    for (var x = 0; x < width; ++x)
                    {
                        double sx = x, sy = y;
                        m.TransformPoint(ref sx, ref sy);
                        if (sx < xMin || sx > xMax || (sy < yMin || sy > yMax))
                            continue;
                        point[0] = sx;
                        point[1] = sy;
                        var components = shading.CalculateColor(point);
                        shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, renderingIntent);
                        pixels[y * width + x] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                    }
                }
            }
            else
            {
                var byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface == null)
                    return;
                var pixels = byteSurface.Bitmap;
                for (var y = 0; y < height; ++y)
                {
                    for (var x = 0; x < width; ++x)
                    {
                        double sx = x, sy = y;
                        m.TransformPoint(ref sx, ref sy);
                        if (sx < xMin || sx > xMax || (sy < yMin || sy > yMax))
                            continue;
                        point[0] = sx;
                        point[1] = sy;
                        var components = shading.CalculateColor(point);
                        shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, renderingIntent);
                        Buffer.BlockCopy(rgba, 0, pixels, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Axial shading on a whole-page surface. The channel order is chosen from the surface
        /// type, and other surface types return before the table is built.
        /// </summary>
        internal static void RemoveLine(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
                return;
            var x0 = coords.GetElementAsNumber(0);
            var y0 = coords.GetElementAsNumber(1);
            var x1 = coords.GetElementAsNumber(2);
            var y1 = coords.GetElementAsNumber(3);
            double t0 = 0, t1 = 1;
            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }
            var width = surface.Width;
            var height = surface.Height;
            var dx = x1 - x0;
            var dy = y1 - y0;
            var lengthSquared = dx * dx + dy * dy;
            var m = new PdfMatrix(matrix);
            m.Invert();
            Array pixels = null;
            var redIndex = 0;
            var greenIndex = 0;
            var blueIndex = 0;
            var alphaIndex = 0;
            var intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                pixels = intSurface.Bitmap;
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
                    pixels = byteSurface.Bitmap;
                }
            }

            // An unrecognised surface type leaves pixels null, so the method exits before doing
            // any work.
            if (pixels == null)
                return;
            var t = new double[1];
            var colorTable = new byte[ReferenceSettings.activeContainer * 4];
            var rgb = new byte[3];
            for (var index = 0; index < 256; ++index)
            {
                t[0] = (t1 - t0) * index / 256.0 + t0;
                var components = shading.CalculateColor(t);
                shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, renderingIntent);
                var offset = index * 4;
                colorTable[offset + alphaIndex] = (byte)alpha;
                colorTable[offset + redIndex] = rgb[0];
                colorTable[offset + greenIndex] = rgb[1];
                colorTable[offset + blueIndex] = rgb[2];
            }

            for (var y = 0; y < height; ++y)
            {
                for (var x = 0; x < width; ++x)
                {
                    double sx = x, sy = y;
                    m.TransformPoint(ref sx, ref sy);
                    var index = (int)(((sx - x0) * dx + (sy - y0) * dy) / lengthSquared * 255);
                    if (index < 0)
                    {
                        if (!shading.Extend[0])
                            continue;
                        index = 0;
                    }
                    else if (index >= 256)
                    {
                        if (!shading.Extend[1])
                            continue;
                        index = 255;
                    }

                    // The destination offset is in bytes: (y·width + x)·4. For an int array, this
                    // addresses the same pixel as index y·width + x.
                    Buffer.BlockCopy(colorTable, index * 4, pixels, (y * width + x) * 4, 4);
                }
            }
        }

        /// <summary>
        /// Radial shading on a whole-page surface. It uses the same root selection as the strip
        /// variants, with the channel order taken from the surface type.
        /// </summary>
        internal static void UnregisterLine(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6)
                return;
            var x0 = coords.GetElementAsNumber(0);
            var y0 = coords.GetElementAsNumber(1);
            var r0 = coords.GetElementAsNumber(2);
            var x1 = coords.GetElementAsNumber(3);
            var y1 = coords.GetElementAsNumber(4);
            var r1 = coords.GetElementAsNumber(5);
            double t0 = 0, t1 = 1;
            var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                t0 = domain.GetElementAsNumber(0);
                t1 = domain.GetElementAsNumber(1);
            }

            var quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            var width = surface.Width;
            var height = surface.Height;
            var m = new PdfMatrix(matrix);
            m.Invert();
            var endCircleInside = false;
            if (r0 > r1)
            {
                if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
                    endCircleInside = true;
            }

            Array pixels = null;
            var redIndex = 0;
            var greenIndex = 0;
            var blueIndex = 0;
            var alphaIndex = 0;
            var intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                pixels = intSurface.Bitmap;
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
                    pixels = byteSurface.Bitmap;
                }
            }

            if (pixels == null)
                return;
            var t = new double[1];
            var colorTable = new byte[ReferenceSettings.activeContainer * 4];
            var rgb = new byte[3];
            for (var index = 0; index < 256; ++index)
            {
                t[0] = (t1 - t0) * index / 256.0 + t0;
                var components = shading.CalculateColor(t);
                shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, renderingIntent);
                var offset = index * 4;
                colorTable[offset + alphaIndex] = (byte)alpha;
                colorTable[offset + redIndex] = rgb[0];
                colorTable[offset + greenIndex] = rgb[1];
                colorTable[offset + blueIndex] = rgb[2];
            }

            for (var y = 0; y < height; ++y)
            {
                for (var x = 0; x < width; ++x)
                {
                    double sx = x, sy = y;
                    m.TransformPoint(ref sx, ref sy);
                    var quadB = -2 * ((sx - x0) * (x1 - x0) + (sy - y0) * (y1 - y0) + r0 * (r1 - r0));
                    var quadC = (sx - x0) * (sx - x0) + (sy - y0) * (sy - y0) - r0 * r0;
                    double s;
                    if (quadA == 0.0)
                    {
                        s = -quadC / quadB;
                    }
                    else
                    {
                        var discriminant = quadB * quadB - 4.0 * quadA * quadC;
                        if (discriminant < 0.0)
                            continue;
                        var root = Math.Sqrt(discriminant);
                        double sLow, sHigh;
                        if (quadA > 0.0)
                        {
                            sLow = (-quadB - root) / (2.0 * quadA);
                            sHigh = (-quadB + root) / (2.0 * quadA);
                        }
                        else
                        {
                            sHigh = (-quadB - root) / (2.0 * quadA);
                            sLow = (-quadB + root) / (2.0 * quadA);
                        }

                        if (endCircleInside)
                            s = sLow >= 0 || shading.Extend[0] ? sLow : sHigh;
                        else
                            s = sHigh <= 1 || shading.Extend[1] ? sHigh : sLow;
                        if (r0 + s * (r1 - r0) < 0.0)
                            continue;
                    }

                    // As with the strip variants, s = 1 maps to the last entry, 255.
                    var tableIndex = (int)(s * 255);
                    if (tableIndex < 0)
                    {
                        if (!shading.Extend[0])
                            continue;
                        tableIndex = 0;
                    }

                    if (tableIndex >= 256)
                    {
                        if (!shading.Extend[1])
                            continue;
                        tableIndex = 255;
                    }

                    Buffer.BlockCopy(colorTable, tableIndex * 4, pixels, (y * width + x) * 4, 4);
                }
            }
        }

        /// <summary>
        /// Free-form triangle mesh on a whole-page surface. It uses the same edge-flag rules as the
        /// strip variants.
        /// </summary>
        internal static void BatchBuildOutline(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            var reader = new OutlineTable();
            if (!reader.CleanFile(shading))
                return;
            var triangle = new[]
            {
                new ToolboxOptions(),
                new ToolboxOptions(),
                new ToolboxOptions()
            };
            while (!reader.RebuildTreeNode)
            {
                var vertex = new ToolboxOptions();
                var edgeFlag = reader.UpdateStore(vertex, matrix, renderingIntent);
                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;
                    for (var i = 1; i < 3; ++i)
                    {
                        reader.UpdateStore(triangle[i], matrix, renderingIntent);
                    }
                }
                else
                {
                    if (edgeFlag == 1)
                        triangle[0] = triangle[1];
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                ReferenceSettings.FillTriangle(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Lattice mesh on a whole-page surface. It uses the same alternating two-row buffer as the
        /// strip variants.
        /// </summary>
        internal static void IncreasePartition(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
        {
            var verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (verticesPerRow < 2)
                return;
            var reader = new OutlineTable();
            if (!reader.CleanFile(shading))
                return;
            var vertices = ReadLatticeRows(reader, verticesPerRow, matrix, renderingIntent);
            if (vertices == null)
                return;
            var currentRow = 0;
            int previousOffset;
            int nextOffset;
            while (true)
            {
                previousOffset = currentRow * verticesPerRow;
                nextOffset = (1 - currentRow) * verticesPerRow;
                if (reader.UncheckControl(vertices, nextOffset, verticesPerRow, matrix, renderingIntent))
                {
                    var triangle = new ToolboxOptions[3];
                    for (var i = 1; i < verticesPerRow; ++i)
                    {
                        triangle[0] = vertices[previousOffset + i];
                        triangle[1] = vertices[nextOffset + i - 1];
                        triangle[2] = vertices[previousOffset + i - 1];
                        ReferenceSettings.FillTriangle(surface, alpha, triangle);
                        triangle[2] = vertices[nextOffset + i];
                        ReferenceSettings.FillTriangle(surface, alpha, triangle);
                    }

                    currentRow = 1 - currentRow;
                }
                else
                    break;
            }
        }

        /// <summary>
        /// Scanline triangle fill for a whole-page surface. The channel offsets and the flat pixel
        /// array are chosen from the surface type.
        /// </summary>
        private static void FillTriangle(PdfRenderingSurface surface, int alpha, ToolboxOptions[] triangle)
        {
            var yMin = triangle[0].versionToken;
            var yMax = triangle[0].versionToken;
            for (var index = 1; index < 3; ++index)
            {
                if (yMin > triangle[index].versionToken)
                    yMin = triangle[index].versionToken;
                if (yMax < triangle[index].versionToken)
                    yMax = triangle[index].versionToken;
            }

            if (yMin == yMax)
                return;
            var firstRow = (int)Math.Floor(yMin);
            var lastRow = (int)Math.Ceiling(yMax);
            var startRow = firstRow >= 0 ? firstRow : 0;
            var width = surface.Width;
            var height = surface.Height;
            var pixel = new byte[4];
            var edgeX = new double[3];
            var edgeRed = new double[3];
            var edgeGreen = new double[3];
            var edgeBlue = new double[3];
            Array pixels = null;
            var redIndex = 0;
            var greenIndex = 0;
            var blueIndex = 0;
            var alphaIndex = 0;
            var intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                pixels = intSurface.Bitmap;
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
                    pixels = byteSurface.Bitmap;
                }
            }

            // If the surface is neither int nor byte, pixels stays null and the write below fails
            // on the first span.
            pixel[alphaIndex] = (byte)alpha;
            if (lastRow >= height)
                lastRow = height - 1;
            for (var y = startRow; y <= lastRow; ++y)
            {
                var count = 0;
                for (var edge = 0; edge < 3; ++edge)
                {
                    var start = triangle[edge];
                    var end = triangle[(edge + 1) % 3];
                    if (!ReferenceSettings.TryGetEdgeX(y, start.activeContainer, start.versionToken, end.activeContainer, end.versionToken, ref edgeX[count]))
                        continue;
                    edgeRed[count] = start.activeWrapper + (end.activeWrapper - start.activeWrapper) * (y - start.versionToken) / (end.versionToken - start.versionToken);
                    edgeGreen[count] = start.keywordsLength + (end.keywordsLength - start.keywordsLength) * (y - start.versionToken) / (end.versionToken - start.versionToken);
                    edgeBlue[count] = start.colorHandle + (end.colorHandle - start.colorHandle) * (y - start.versionToken) / (end.versionToken - start.versionToken);
                    ++count;
                }

                if (count != 2)
                    continue;
                int left, right, leftEdge, rightEdge;
                if (edgeX[0] < edgeX[1])
                {
                    left = (int)Math.Floor(edgeX[0]);
                    right = (int)Math.Ceiling(edgeX[1]);
                    leftEdge = 0;
                    rightEdge = 1;
                }
                else
                {
                    left = (int)Math.Floor(edgeX[1]);
                    right = (int)Math.Ceiling(edgeX[0]);
                    leftEdge = 1;
                    rightEdge = 0;
                }

                var xStart = left;
                var xEnd = right;
                if (xStart < 0) xStart = 0;
                if (xEnd > width) xEnd = width;
                var redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
                var greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
                var blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);
                var red = edgeRed[leftEdge] + (xStart - left) * redStep;
                var green = edgeGreen[leftEdge] + (xStart - left) * greenStep;
                var blue = edgeBlue[leftEdge] + (xStart - left) * blueStep;
                for (var x = xStart; x < xEnd; ++x)
                {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;
                    pixel[redIndex] = (byte)(red * 255.0 + 0.5);
                    pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
                    pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
                    // The flat buffer is addressed in bytes as (y·width + x)·4, for both int and
                    // byte surfaces.
                    Buffer.BlockCopy(pixel, 0, pixels, (y * width + x) * 4, 4);
                }
            }
        }
    }
}
