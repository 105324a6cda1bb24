/*
 * Rasterizes shading fills into three buffer kinds: DiskSet<int> and DiskSet<byte>, each with one
 * array per row, and FormAttribute, whose pixels sit in one flat int[] (ControlSerializer) or
 * byte[] (ControlHelper). Function fills map every pixel through a transform built from the page
 * and shading matrices, skip points outside a domain box and turn the shading's output into colour
 * bytes. Axial fills sample the colour once per level into a lookup table, then copy entries
 * chosen by each pixel's projection onto an axis. Mesh fills read ShadingVertex objects through
 * MeshShadingReader and hand triangles to FillTriangle, which intersects rows with edges via
 * IntersectEdge and interpolates colour across spans.
 */
using System;
namespace MivaFen.Inspector
{
    /// <summary>
    /// Apart from the empty instance constructor, every method here is static and gets all of its
    /// state through its parameters, so calls share nothing.
    /// </summary>
    class ShadingRasterizer
    {
        internal const int lineAvailable = 256;
        /// <summary>
        /// Has no work to do; nothing in the class reads instance state.
        /// </summary>
        public ShadingRasterizer()
        {
        }
        /// <summary>
        /// Combines the caller's matrix with the shading's own matrix so that the function fills
        /// can map pixel positions through one object. Both are built as new ActionEventArgs
        /// objects and given HidePartition before DetachStore is called on the page one with the
        /// shading one as argument; the result is what the function fills pass pixels through with
        /// CopyMethod.
        /// </summary>
        private static ActionEventArgs GetInverseShadingMatrix(ActionDictionary shading, ActionEventArgs matrix)
        {
            // Starts from the parameterless ActionEventArgs, so a shading without a matrix entry
            // still goes through the same combination below.
            ActionEventArgs shadingMatrix = new ActionEventArgs();
            // The as-cast yields null both when the key is absent and when the entry is not a
            // SolutionList; either case keeps the default matrix.
            SolutionList matrixValues = shading.CopyLine[SelectionLoader.cancelEnabled] as SolutionList;
            if (matrixValues != null)
            {
                // Takes six values through BatchBuildNetwork at SaveLine-given indices, in the
                // order the six-argument ActionEventArgs constructor receives them.
                shadingMatrix = new ActionEventArgs(matrixValues.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2673716)), matrixValues.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2673720)), matrixValues.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2673724)), matrixValues.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2673728)), matrixValues.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2673732)), matrixValues.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2673736)));
            }
            // Works on a new object built from matrix rather than calling HidePartition on the
            // caller's instance.
            ActionEventArgs transform = new ActionEventArgs(matrix);
            transform.HidePartition();
            // The shading matrix gets the same HidePartition treatment before the combination, so
            // both operands are in the same form when DetachStore runs.
            ActionEventArgs shadingInverse = new ActionEventArgs(shadingMatrix);
            shadingInverse.HidePartition();
            // Passes shadingInverse to transform.DetachStore with a SaveLine value tested against
            // zero as the flag, and returns transform as that call left it; swapping receiver and
            // argument would change which matrix is combined into which.
            transform.DetachStore(shadingInverse, PaneManagerContextEditor.SaveLine(2673740) != 0);
            return transform;
        }
        /// <summary>
        /// Finds where the horizontal line y = row crosses the segment from (startX, startY) to
        /// (endX, endY), writing crossingX only when row lies inside the segment's Y range. Every
        /// return value is a SaveLine value tested against zero, so the bool a caller sees is
        /// decided by those entries rather than by a literal true or false.
        /// </summary>
        private static bool IntersectEdge(int row, double startX, double startY, double endX, double endY, ref double crossingX)
        {
            // Horizontal segments are settled here, before any arithmetic, so the division on the
            // crossing line never has endY - startY equal to zero.
            if (startY == endY)
            {
                return PaneManagerContextEditor.SaveLine(2673744) != 0;
            }
            else
            {
                // The two branches order the Y bounds so the same range test works for segments
                // drawn downward as well as upward; only the bounds swap, the crossing formula is
                // shared.
                if (startY < endY)
                {
                    // Casting to byte keeps only the low byte of the SaveLine value before the
                    // zero test. When row is below startY that value decides; otherwise row above
                    // endY takes the early return.
                    if ((byte)(row < startY ? PaneManagerContextEditor.SaveLine(2673748) : row > endY ? 1 : 0) != 0)
                    {
                        return PaneManagerContextEditor.SaveLine(2673752) != 0;
                    }
                }
                else
                {
                    // Mirror of the test above for a segment whose startY is the larger end: endY
                    // is the lower bound and startY the upper.
                    if ((byte)(row < endY ? PaneManagerContextEditor.SaveLine(2673756) : row > startY ? 1 : 0) != 0)
                    {
                        return PaneManagerContextEditor.SaveLine(2673760) != 0;
                    }
                }
                // Linear interpolation along the segment. Example: start (0, 0), end (10, 4), row
                // 2 gives 0 + 10 * 2 / 4 = 5; the same segment given as start (10, 4), end (0, 0)
                // gives 10 + (-10) * (-2) / (-4) = 5, so direction does not change the result.
                crossingX = startX + (endX - startX) * (row - startY) / (endY - startY);
                // Reached only after crossingX has been written, so a caller reading its edgeX
                // slot after this path sees the new crossing.
                return PaneManagerContextEditor.SaveLine(2673764) != 0;
            }
        }
        /// <summary>
        /// Paints a function-based fill into a DiskSet&lt;int&gt;: maps each pixel position
        /// (column, row) through the combined transform, skips points outside the domain box,
        /// evaluates shading.EditBuilder there and packs the resulting colour bytes with alpha into
        /// one int per pixel. Pixels outside the domain are never written, so they keep whatever
        /// the buffer already held.
        /// </summary>
        internal static void RenderFunctionShading(ActionDictionary shading, DiskSet<int> image, ActionEventArgs matrix, int alpha, int colorOptions)
        {
            // Built once per call, not per pixel; every pixel reuses it through CopyMethod.
            ActionEventArgs transform = GetInverseShadingMatrix(shading, matrix);
            if (transform == null)
            {
                return;
            }
            // The entry under SelectionLoader.syncObjectCollection supplies the four bounds xMin,
            // xMax, yMin and yMax tested for every pixel.
            SolutionList domain = shading.CopyLine[SelectionLoader.syncObjectCollection] as SolutionList;
            // For a null domain the SaveLine value alone decides the early return; otherwise the
            // call returns when OpenQueue is below a SaveLine value. The conditional's result is
            // cast to byte before the zero test.
            if ((byte)(domain == null ? PaneManagerContextEditor.SaveLine(2673772) : domain.OpenQueue < PaneManagerContextEditor.SaveLine(2673768) ? 1 : 0) != 0)
            {
                return;
            }
            // Read as xMin, xMax, yMin, yMax from SaveLine-given indices; the per-pixel test below
            // treats each pair as a range whose ends count as inside.
            double xMin = domain.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2673776));
            double xMax = domain.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2673780));
            double yMin = domain.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2673784));
            double yMax = domain.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2673788));
            // SelectIcon and SaveDevice serve as width and height for the loop bounds and are read
            // once before the loops.
            int width = image.SelectIcon;
            int height = image.SaveDevice;
            // input and color are allocated once and overwritten for every painted pixel instead
            // of being allocated per pixel.
            double[] input = new double[PaneManagerContextEditor.SaveLine(2673792)];
            byte[] color = new byte[PaneManagerContextEditor.SaveLine(2673796)];
            // Stored once before the loops rather than per pixel, so every pixel of this fill
            // carries the same alpha.
            color[PaneManagerContextEditor.SaveLine(2673800)] = (byte)alpha;
            // Indexed as rows[row][column], one int per pixel.
            int[][] rows = image.TestOutline;
            // Start and step of both loops come from SaveLine; the loops stop at height and width.
            for (int row = PaneManagerContextEditor.SaveLine(2673804); row < height; row += PaneManagerContextEditor.SaveLine(2673860))
            {
                int column = PaneManagerContextEditor.SaveLine(2673808);
                while (column < width)
                {
                    // The pixel's integer position is copied into x and y so CopyMethod can
                    // overwrite them in place with the mapped point.
                    double x = column;
                    double y = row;
                    transform.CopyMethod(ref x, ref y);
                    // If x < xMin, x > xMax or y < yMin the skip is decided by a SaveLine value;
                    // otherwise the pixel is skipped exactly when y > yMax. So with yMax 1, a
                    // mapped y of 1 is painted and 1.01 is skipped.
                    if ((byte)(!(!(x < xMin) && !(x > xMax) && !(y < yMin)) ? PaneManagerContextEditor.SaveLine(2673812) : y > yMax ? 1 : 0) != 0)
                    {
                        // The column has to advance before continue; without it the while loop
                        // would test the same pixel forever.
                        column += PaneManagerContextEditor.SaveLine(2673856);
                        continue;
                    }
                    // The mapped point, not the pixel position, is what the shading function
                    // receives.
                    input[PaneManagerContextEditor.SaveLine(2673816)] = x;
                    input[PaneManagerContextEditor.SaveLine(2673820)] = y;
                    // EditBuilder turns the point into the components handed to AddAssembly on the
                    // next line.
                    double[] components = shading.EditBuilder(input);
                    // AddAssembly receives the components and the color array, with colorOptions
                    // passed through; the packing below reads color, so this call is what puts the
                    // pixel's colour there.
                    shading.DetachStore.AddAssembly(components, PaneManagerContextEditor.SaveLine(2673824), color, PaneManagerContextEditor.SaveLine(2673828), colorOptions);
                    // Builds the pixel as alpha plus three colour bytes, each shifted by a
                    // SaveLine amount and added together.
                    rows[row][column] = (alpha << PaneManagerContextEditor.SaveLine(2673832)) + (color[PaneManagerContextEditor.SaveLine(2673836)] << PaneManagerContextEditor.SaveLine(2673840)) + (color[PaneManagerContextEditor.SaveLine(2673844)] << PaneManagerContextEditor.SaveLine(2673848)) + color[PaneManagerContextEditor.SaveLine(2673852)];
                    column += PaneManagerContextEditor.SaveLine(2673856);
                }
            }
        }
        /// <summary>
        /// Same walk as the DiskSet&lt;int&gt; overload, but each painted pixel copies bytes out of
        /// color into the pixel's byte row instead of packing an int.
        /// </summary>
        internal static void RenderFunctionShading(ActionDictionary shading, DiskSet<byte> image, ActionEventArgs matrix, int alpha, int colorOptions)
        {
            ActionEventArgs transform = GetInverseShadingMatrix(shading, matrix);
            if (transform == null)
            {
                return;
            }
            SolutionList domain = shading.CopyLine[SelectionLoader.syncObjectCollection] as SolutionList;
            if ((byte)(domain == null ? PaneManagerContextEditor.SaveLine(2673868) : domain.OpenQueue < PaneManagerContextEditor.SaveLine(2673864) ? 1 : 0) != 0)
            {
                return;
            }
            double xMin = domain.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2673872));
            double xMax = domain.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2673876));
            double yMin = domain.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2673880));
            double yMax = domain.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2673884));
            int width = image.SelectIcon;
            int height = image.SaveDevice;
            double[] input = new double[PaneManagerContextEditor.SaveLine(2673888)];
            byte[] color = new byte[PaneManagerContextEditor.SaveLine(2673892)];
            color[PaneManagerContextEditor.SaveLine(2673896)] = (byte)alpha;
            // Each row is a byte array, so one pixel occupies a SaveLine-given number of bytes in
            // it.
            byte[][] rows = image.TestOutline;
            for (int row = PaneManagerContextEditor.SaveLine(2673900); row < height; row += PaneManagerContextEditor.SaveLine(2673944))
            {
                int column = PaneManagerContextEditor.SaveLine(2673904);
                while (column < width)
                {
                    double x = column;
                    double y = row;
                    transform.CopyMethod(ref x, ref y);
                    if ((byte)(!(!(x < xMin) && !(x > xMax) && !(y < yMin)) ? PaneManagerContextEditor.SaveLine(2673908) : y > yMax ? 1 : 0) != 0)
                    {
                        column += PaneManagerContextEditor.SaveLine(2673940);
                        continue;
                    }
                    input[PaneManagerContextEditor.SaveLine(2673912)] = x;
                    input[PaneManagerContextEditor.SaveLine(2673916)] = y;
                    double[] components = shading.EditBuilder(input);
                    shading.DetachStore.AddAssembly(components, PaneManagerContextEditor.SaveLine(2673920), color, PaneManagerContextEditor.SaveLine(2673924), colorOptions);
                    // BlockCopy counts offsets and length in bytes, so the destination start is
                    // column times the per-pixel byte count.
                    System.Buffer.BlockCopy(color, PaneManagerContextEditor.SaveLine(2673928), rows[row], column * PaneManagerContextEditor.SaveLine(2673932), PaneManagerContextEditor.SaveLine(2673936));
                    column += PaneManagerContextEditor.SaveLine(2673940);
                }
            }
        }
        /// <summary>
        /// Paints a gradient along the axis from (x0, y0) to (x1, y1) into a DiskSet&lt;int&gt;.
        /// The colour function is sampled once per level into table, then each pixel is projected
        /// onto the axis and copies the entry for its level; indexes outside the table's range are
        /// either skipped or replaced by a SaveLine index, depending on shading.DisposeGroup.
        /// </summary>
        internal static void RenderAxialShading(ActionDictionary shading, DiskSet<int> image, ActionEventArgs matrix, int alpha, int colorOptions)
        {
            // Four coordinates come from the entry under SelectionLoader.versionCount; a missing
            // or non-SolutionList entry gives null.
            SolutionList coords = shading.CopyLine[SelectionLoader.versionCount] as SolutionList;
            // Null coords leave the decision to a SaveLine value; otherwise OpenQueue below a
            // SaveLine value ends the call before the coordinate reads.
            if ((byte)(coords == null ? PaneManagerContextEditor.SaveLine(2673952) : coords.OpenQueue < PaneManagerContextEditor.SaveLine(2673948) ? 1 : 0) != 0)
            {
                return;
            }
            double x0 = coords.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2673956));
            double y0 = coords.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2673960));
            double x1 = coords.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2673964));
            double y1 = coords.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2673968));
            // Default parameter range used when the domain check below does not pass; AttachDrive
            // supplies both values.
            double t0 = PaneManagerContextEditor.AttachDrive(2673972);
            double t1 = PaneManagerContextEditor.AttachDrive(2673980);
            SolutionList domain = shading.CopyLine[SelectionLoader.syncObjectCollection] as SolutionList;
            // The test here is OpenQueue greater than a SaveLine value, the opposite sense to the
            // coords check; when it passes, the domain's two entries replace t0 and t1.
            if ((byte)(domain == null ? PaneManagerContextEditor.SaveLine(2673992) : domain.OpenQueue > PaneManagerContextEditor.SaveLine(2673988) ? 1 : 0) != 0)
            {
                t0 = domain.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2673996));
                t1 = domain.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2674000));
            }
            int width = image.SelectIcon;
            int height = image.SaveDevice;
            // dx, dy and lengthSquared are fixed for the call. If both ends coincide,
            // lengthSquared is zero and t below becomes infinite or NaN, and casting such a double
            // to int in C# gives an unspecified value.
            double dx = x1 - x0;
            double dy = y1 - y0;
            double lengthSquared = dx * dx + dy * dy;
            // Only the page matrix is inverted here. This kind of fill does not go through
            // GetInverseShadingMatrix.
            ActionEventArgs inverse = new ActionEventArgs(matrix);
            inverse.HidePartition();
            int[][] rows = image.TestOutline;
            // Byte positions of each channel within one table entry. Because the destination is an
            // int row written by BlockCopy, these offsets also decide which byte of each int
            // receives which channel.
            int alphaOffset = PaneManagerContextEditor.SaveLine(2674004);
            int redOffset = PaneManagerContextEditor.SaveLine(2674008);
            int greenOffset = PaneManagerContextEditor.SaveLine(2674012);
            int blueOffset = PaneManagerContextEditor.SaveLine(2674016);
            double[] input = new double[PaneManagerContextEditor.SaveLine(2674020)];
            // table holds one entry per level, each a SaveLine-given number of bytes; color is
            // scratch space reused for every level.
            byte[] table = new byte[PaneManagerContextEditor.SaveLine(2674024)];
            byte[] color = new byte[PaneManagerContextEditor.SaveLine(2674028)];
            // Precomputes the colours: the shading function runs once per level here instead of
            // once per pixel, which turns the pixel loop into a plain copy.
            for (int level = PaneManagerContextEditor.SaveLine(2674032); level < PaneManagerContextEditor.SaveLine(2674088); level += PaneManagerContextEditor.SaveLine(2674084))
            {
                // Maps level linearly from t0 toward t1: level 0 gives t0 and a level equal to the
                // AttachDrive divisor gives t1. Example: t0 2, t1 6, level at half the divisor
                // gives 4 * 0.5 + 2 = 4.
                input[PaneManagerContextEditor.SaveLine(2674036)] = (t1 - t0) * level / PaneManagerContextEditor.AttachDrive(2674040) + t0;
                double[] components = shading.EditBuilder(input);
                shading.DetachStore.AddAssembly(components, PaneManagerContextEditor.SaveLine(2674048), color, PaneManagerContextEditor.SaveLine(2674052), colorOptions);
                // The entry for level starts at level times the entry size; alpha goes at
                // alphaOffset and the three colour bytes from color at the other offsets.
                table[PaneManagerContextEditor.SaveLine(2674056) * level + alphaOffset] = (byte)alpha;
                table[PaneManagerContextEditor.SaveLine(2674060) * level + redOffset] = color[PaneManagerContextEditor.SaveLine(2674064)];
                table[PaneManagerContextEditor.SaveLine(2674068) * level + greenOffset] = color[PaneManagerContextEditor.SaveLine(2674072)];
                table[PaneManagerContextEditor.SaveLine(2674076) * level + blueOffset] = color[PaneManagerContextEditor.SaveLine(2674080)];
            }
            // Every pixel in the image is visited, one int array per row.
            for (int row = PaneManagerContextEditor.SaveLine(2674092); row < height; row += PaneManagerContextEditor.SaveLine(2674160))
            {
                int column = PaneManagerContextEditor.SaveLine(2674096);
                while (column < width)
                {
                    double x = column;
                    double y = row;
                    inverse.CopyMethod(ref x, ref y);
                    // Projects the mapped point onto the axis as a fraction of its length: 0 at
                    // (x0, y0), 1 at (x1, y1). Example: axis (0, 0) to (10, 0), point (2.5, 7)
                    // gives (2.5 * 10 + 7 * 0) / 100 = 0.25; the perpendicular offset 7 has no
                    // effect.
                    double t = ((x - x0) * dx + (y - y0) * dy) / lengthSquared;
                    // Scales t into a level index; the cast truncates toward zero, so a product of
                    // -0.5 becomes index 0 and only products at or below -1 come out negative.
                    int index = (int)(t * PaneManagerContextEditor.AttachDrive(2674100));
                    // paint stays true unless an out-of-range index meets a DisposeGroup entry
                    // that turns it off.
                    bool paint = true;
                    // For an index below this SaveLine bound, shading.DisposeGroup at a SaveLine
                    // index decides whether the pixel is skipped or given a substitute index.
                    if (index < PaneManagerContextEditor.SaveLine(2674108))
                    {
                        if ((shading.DisposeGroup[PaneManagerContextEditor.SaveLine(2674112)] ? 1 : 0) == PaneManagerContextEditor.SaveLine(2674116))
                            paint = false;
                        else
                            index = PaneManagerContextEditor.SaveLine(2674120);
                    }
                    else if ((index < PaneManagerContextEditor.SaveLine(2674124) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2674128))
                    {
                        // The enclosing else-if compares index with a second SaveLine bound; here
                        // a second DisposeGroup entry decides between skipping and a substitute
                        // index.
                        if ((shading.DisposeGroup[PaneManagerContextEditor.SaveLine(2674132)] ? 1 : 0) == PaneManagerContextEditor.SaveLine(2674136))
                            paint = false;
                        else
                            index = PaneManagerContextEditor.SaveLine(2674140);
                    }
                    if (paint)
                    {
                        // Copies one entry from table into the pixel; both offsets are in bytes,
                        // the source at index times the entry size and the destination at column
                        // times the pixel size.
                        System.Buffer.BlockCopy(table, index * PaneManagerContextEditor.SaveLine(2674144), rows[row], column * PaneManagerContextEditor.SaveLine(2674148), PaneManagerContextEditor.SaveLine(2674152));
                    }
                    // Advanced on both the painted and skipped paths, since this loop uses no
                    // continue.
                    column += PaneManagerContextEditor.SaveLine(2674156);
                }
            }
        }
        /// <summary>
        /// Byte-row counterpart of the int axial fill: identical table build and projection, with
        /// the entries copied into byte rows.
        /// </summary>
        internal static void RenderAxialShading(ActionDictionary shading, DiskSet<byte> image, ActionEventArgs matrix, int alpha, int colorOptions)
        {
            SolutionList coords = shading.CopyLine[SelectionLoader.versionCount] as SolutionList;
            if ((byte)(coords == null ? PaneManagerContextEditor.SaveLine(2674168) : coords.OpenQueue < PaneManagerContextEditor.SaveLine(2674164) ? 1 : 0) != 0)
            {
                return;
            }
            double x0 = coords.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2674172));
            double y0 = coords.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2674176));
            double x1 = coords.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2674180));
            double y1 = coords.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2674184));
            double t0 = PaneManagerContextEditor.AttachDrive(2674188);
            double t1 = PaneManagerContextEditor.AttachDrive(2674196);
            SolutionList domain = shading.CopyLine[SelectionLoader.syncObjectCollection] as SolutionList;
            if ((byte)(domain == null ? PaneManagerContextEditor.SaveLine(2674208) : domain.OpenQueue > PaneManagerContextEditor.SaveLine(2674204) ? 1 : 0) != 0)
            {
                t0 = domain.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2674212));
                t1 = domain.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2674216));
            }
            int width = image.SelectIcon;
            int height = image.SaveDevice;
            double dx = x1 - x0;
            double dy = y1 - y0;
            double lengthSquared = dx * dx + dy * dy;
            ActionEventArgs inverse = new ActionEventArgs(matrix);
            inverse.HidePartition();
            // These offsets come from their own SaveLine entries, separate from the int
            // overload's, so the two buffer kinds can lay channels out differently.
            int redOffset = PaneManagerContextEditor.SaveLine(2674220);
            int greenOffset = PaneManagerContextEditor.SaveLine(2674224);
            int blueOffset = PaneManagerContextEditor.SaveLine(2674228);
            int alphaOffset = PaneManagerContextEditor.SaveLine(2674232);
            byte[][] rows = image.TestOutline;
            double[] input = new double[PaneManagerContextEditor.SaveLine(2674236)];
            byte[] table = new byte[PaneManagerContextEditor.SaveLine(2674240)];
            byte[] color = new byte[PaneManagerContextEditor.SaveLine(2674244)];
            // One colour evaluation per level, as in the int overload; the table is complete
            // before any pixel is touched.
            for (int level = PaneManagerContextEditor.SaveLine(2674248); level < PaneManagerContextEditor.SaveLine(2674304); level += PaneManagerContextEditor.SaveLine(2674300))
            {
                input[PaneManagerContextEditor.SaveLine(2674252)] = (t1 - t0) * level / PaneManagerContextEditor.AttachDrive(2674256) + t0;
                double[] components = shading.EditBuilder(input);
                shading.DetachStore.AddAssembly(components, PaneManagerContextEditor.SaveLine(2674264), color, PaneManagerContextEditor.SaveLine(2674268), colorOptions);
                table[PaneManagerContextEditor.SaveLine(2674272) * level + alphaOffset] = (byte)alpha;
                table[PaneManagerContextEditor.SaveLine(2674276) * level + redOffset] = color[PaneManagerContextEditor.SaveLine(2674280)];
                table[PaneManagerContextEditor.SaveLine(2674284) * level + greenOffset] = color[PaneManagerContextEditor.SaveLine(2674288)];
                table[PaneManagerContextEditor.SaveLine(2674292) * level + blueOffset] = color[PaneManagerContextEditor.SaveLine(2674296)];
            }
            for (int row = PaneManagerContextEditor.SaveLine(2674308); row < height; row += PaneManagerContextEditor.SaveLine(2674376))
            {
                int column = PaneManagerContextEditor.SaveLine(2674312);
                while (column < width)
                {
                    double x = column;
                    double y = row;
                    inverse.CopyMethod(ref x, ref y);
                    // Same projection onto the axis as the int overload, where the worked example
                    // is.
                    double t = ((x - x0) * dx + (y - y0) * dy) / lengthSquared;
                    int index = (int)(t * PaneManagerContextEditor.AttachDrive(2674316));
                    bool paint = true;
                    // Out-of-range handling matches the int overload: DisposeGroup entries choose
                    // between skipping the pixel and a substitute index.
                    if (index < PaneManagerContextEditor.SaveLine(2674324))
                    {
                        if ((shading.DisposeGroup[PaneManagerContextEditor.SaveLine(2674328)] ? 1 : 0) == PaneManagerContextEditor.SaveLine(2674332))
                            paint = false;
                        else
                            index = PaneManagerContextEditor.SaveLine(2674336);
                    }
                    else if ((index < PaneManagerContextEditor.SaveLine(2674340) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2674344))
                    {
                        if ((shading.DisposeGroup[PaneManagerContextEditor.SaveLine(2674348)] ? 1 : 0) == PaneManagerContextEditor.SaveLine(2674352))
                            paint = false;
                        else
                            index = PaneManagerContextEditor.SaveLine(2674356);
                    }
                    if (paint)
                    {
                        // A skipped pixel keeps its previous bytes, since nothing is written for
                        // it.
                        System.Buffer.BlockCopy(table, index * PaneManagerContextEditor.SaveLine(2674360), rows[row], column * PaneManagerContextEditor.SaveLine(2674364), PaneManagerContextEditor.SaveLine(2674368));
                    }
                    column += PaneManagerContextEditor.SaveLine(2674372);
                }
            }
        }
        /// <summary>
        /// Draws a free-form triangle mesh into a DiskSet&lt;int&gt;: vertices arrive one at a time
        /// from MeshShadingReader, each with a flag whose value selects how the triangle array is
        /// updated, and each pass of the loop ends with one FillTriangle call.
        /// </summary>
        internal static void RenderFreeFormMesh(ActionDictionary shading, DiskSet<int> image, ActionEventArgs matrix, int alpha, int colorOptions)
        {
            // Reader state lives only for this call.
            MeshShadingReader reader = new MeshShadingReader();
            // If Init's result, as 0 or 1, equals a SaveLine value, nothing is drawn.
            if ((reader.Init(shading) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2675068))
            {
                return;
            }
            // The slots are filled with objects at the start so that reading a new triangle can
            // fill existing ShadingVertex objects in place.
            ShadingVertex[] triangle = new ShadingVertex[PaneManagerContextEditor.SaveLine(2675072)];
            triangle[PaneManagerContextEditor.SaveLine(2675076)] = new ShadingVertex();
            triangle[PaneManagerContextEditor.SaveLine(2675080)] = new ShadingVertex();
            triangle[PaneManagerContextEditor.SaveLine(2675084)] = new ShadingVertex();
            // ReplaceTextFile is re-read each pass, so the reader's state after the last read
            // decides whether the loop continues.
            while ((reader.ReplaceTextFile ? 1 : 0) == PaneManagerContextEditor.SaveLine(2675132))
            {
                // A fresh vertex per pass is needed because this object may be stored in a
                // triangle slot; reusing one object would let later reads change vertices already
                // kept in earlier slots.
                ShadingVertex vertex = new ShadingVertex();
                // flag is compared with SaveLine values below; matrix and colorOptions are handed
                // to the reader for every vertex.
                int flag = reader.ReadVertexWithFlag(vertex, matrix, colorOptions);
                // On this flag the new vertex takes one slot and the remaining slots are read in
                // place.
                if (flag == PaneManagerContextEditor.SaveLine(2675088))
                {
                    triangle[PaneManagerContextEditor.SaveLine(2675092)] = vertex;
                    for (int i = PaneManagerContextEditor.SaveLine(2675096); i < PaneManagerContextEditor.SaveLine(2675104); i += PaneManagerContextEditor.SaveLine(2675100))
                    {
                        // Reads into the ShadingVertex objects already in the slots, and its flag
                        // result is discarded. Slots hold references, so if a reuse pass left two
                        // slots sharing one object, this read changes both.
                        reader.ReadVertexWithFlag(triangle[i], matrix, colorOptions);
                    }
                }
                else
                {
                    // Reuse path: when flag also equals this second SaveLine value, one slot is
                    // copied into another before the copy below.
                    if (flag == PaneManagerContextEditor.SaveLine(2675108))
                    {
                        triangle[PaneManagerContextEditor.SaveLine(2675112)] = triangle[PaneManagerContextEditor.SaveLine(2675116)];
                    }
                    // Another slot-to-slot copy; these copy references, so slots can end up
                    // sharing ShadingVertex objects.
                    triangle[PaneManagerContextEditor.SaveLine(2675120)] = triangle[PaneManagerContextEditor.SaveLine(2675124)];
                    // The newly read vertex takes a slot on this path too, so every pass
                    // contributes the vertex it read.
                    triangle[PaneManagerContextEditor.SaveLine(2675128)] = vertex;
                }
                // Called once per pass with whatever the slots hold after the update.
                FillTriangle(image, alpha, triangle);
            }
        }
        /// <summary>
        /// Byte-row counterpart of the free-form mesh: the reading and slot updates are identical;
        /// only the FillTriangle overload differs.
        /// </summary>
        internal static void RenderFreeFormMesh(ActionDictionary shading, DiskSet<byte> image, ActionEventArgs matrix, int alpha, int colorOptions)
        {
            MeshShadingReader reader = new MeshShadingReader();
            if ((reader.Init(shading) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2675136))
            {
                return;
            }
            ShadingVertex[] triangle = new ShadingVertex[PaneManagerContextEditor.SaveLine(2675140)];
            triangle[PaneManagerContextEditor.SaveLine(2675144)] = new ShadingVertex();
            triangle[PaneManagerContextEditor.SaveLine(2675148)] = new ShadingVertex();
            triangle[PaneManagerContextEditor.SaveLine(2675152)] = new ShadingVertex();
            while ((reader.ReplaceTextFile ? 1 : 0) == PaneManagerContextEditor.SaveLine(2675200))
            {
                ShadingVertex vertex = new ShadingVertex();
                int flag = reader.ReadVertexWithFlag(vertex, matrix, colorOptions);
                if (flag == PaneManagerContextEditor.SaveLine(2675156))
                {
                    triangle[PaneManagerContextEditor.SaveLine(2675160)] = vertex;
                    for (int i = PaneManagerContextEditor.SaveLine(2675164); i < PaneManagerContextEditor.SaveLine(2675172); i += PaneManagerContextEditor.SaveLine(2675168))
                    {
                        // Fills the existing slot objects in place, as in the int overload,
                        // ignoring the returned flag.
                        reader.ReadVertexWithFlag(triangle[i], matrix, colorOptions);
                    }
                }
                else
                {
                    if (flag == PaneManagerContextEditor.SaveLine(2675176))
                    {
                        triangle[PaneManagerContextEditor.SaveLine(2675180)] = triangle[PaneManagerContextEditor.SaveLine(2675184)];
                    }
                    triangle[PaneManagerContextEditor.SaveLine(2675188)] = triangle[PaneManagerContextEditor.SaveLine(2675192)];
                    triangle[PaneManagerContextEditor.SaveLine(2675196)] = vertex;
                }
                // Overload resolution on DiskSet<byte> picks the byte-row FillTriangle.
                FillTriangle(image, alpha, triangle);
            }
        }
        /// <summary>
        /// Draws a lattice mesh into a DiskSet&lt;int&gt;: vertices come a whole row at a time,
        /// consecutive rows alternate between two regions of one buffer, and each column pairing
        /// between the previous and the next row is drawn as two triangles.
        /// </summary>
        internal static void RenderLatticeMesh(ActionDictionary shading, DiskSet<int> image, ActionEventArgs matrix, int alpha, int colorOptions)
        {
            // Row length comes from the dictionary under SelectionLoader.parentSession, with an
            // AttachDrive default, and is truncated to int, so 3.9 would become 3.
            int verticesPerRow = (int)shading.CopyLine.SaveStub(SelectionLoader.parentSession, PaneManagerContextEditor.AttachDrive(2675204));
            // Rows shorter than a SaveLine value end the call before any reading.
            if (verticesPerRow < PaneManagerContextEditor.SaveLine(2675212))
            {
                return;
            }
            MeshShadingReader reader = new MeshShadingReader();
            if ((reader.Init(shading) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2675216))
            {
                return;
            }
            // Sized in whole rows, so each region starts at a multiple of verticesPerRow.
            ShadingVertex[] vertices = new ShadingVertex[verticesPerRow * PaneManagerContextEditor.SaveLine(2675220)];
            int i = PaneManagerContextEditor.SaveLine(2675224);
            // Every slot gets its own object so ReadVertices can fill them in place.
            for (; i < vertices.Length; i += PaneManagerContextEditor.SaveLine(2675228))
            {
                vertices[i] = new ShadingVertex();
            }
            // The first read fills the first row from the buffer's start. If that read fails,
            // nothing is drawn.
            if ((reader.ReadVertices(vertices, PaneManagerContextEditor.SaveLine(2675232), verticesPerRow, matrix, colorOptions) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2675236))
            {
                return;
            }
            // current selects the region holding the older row; it and the other region swap roles
            // each pass.
            int current = PaneManagerContextEditor.SaveLine(2675240);
            // Ends only through the return below, when reading the next row fails the SaveLine
            // check; rows are drawn pair by pair until then.
            while (true)
            {
                // previousStart is the region read last time; nextStart is the other region, about
                // to be overwritten. Since current = K - current applied twice gives current back
                // for any K, the two regions simply alternate.
                int previousStart = current * verticesPerRow;
                int nextStart = (PaneManagerContextEditor.SaveLine(2675244) - current) * verticesPerRow;
                // Reading into the other region leaves the previous row intact for the triangles
                // built below.
                if ((reader.ReadVertices(vertices, nextStart, verticesPerRow, matrix, colorOptions) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2675248))
                {
                    return;
                }
                // The same array serves both triangles of a pairing and every column of this pass;
                // FillTriangle only reads it.
                ShadingVertex[] triangle = new ShadingVertex[PaneManagerContextEditor.SaveLine(2675252)];
                // Column start and step come from SaveLine; each column pairs with an earlier
                // column a SaveLine offset back in both rows.
                for (int column = PaneManagerContextEditor.SaveLine(2675256); column < verticesPerRow; column += PaneManagerContextEditor.SaveLine(2675284))
                {
                    // First triangle: this column in the previous row, the earlier column in the
                    // next row, and the earlier column in the previous row.
                    triangle[PaneManagerContextEditor.SaveLine(2675260)] = vertices[previousStart + column];
                    triangle[PaneManagerContextEditor.SaveLine(2675264)] = vertices[nextStart + column - PaneManagerContextEditor.SaveLine(2675268)];
                    triangle[PaneManagerContextEditor.SaveLine(2675272)] = vertices[previousStart + column - PaneManagerContextEditor.SaveLine(2675276)];
                    FillTriangle(image, alpha, triangle);
                    // The second triangle replaces one slot with this column's vertex in the next
                    // row and keeps the rest, so both triangles use vertices from the same column
                    // pairing.
                    triangle[PaneManagerContextEditor.SaveLine(2675280)] = vertices[nextStart + column];
                    FillTriangle(image, alpha, triangle);
                }
                // Swaps which region counts as previous, so the row just read becomes the previous
                // row next pass.
                current = PaneManagerContextEditor.SaveLine(2675288) - current;
            }
        }
        /// <summary>
        /// Byte-row counterpart of the lattice mesh; row reading and the alternating regions are
        /// the same.
        /// </summary>
        internal static void RenderLatticeMesh(ActionDictionary shading, DiskSet<byte> image, ActionEventArgs matrix, int alpha, int colorOptions)
        {
            int verticesPerRow = (int)shading.CopyLine.SaveStub(SelectionLoader.parentSession, PaneManagerContextEditor.AttachDrive(2675296));
            if (verticesPerRow < PaneManagerContextEditor.SaveLine(2675304))
            {
                return;
            }
            MeshShadingReader reader = new MeshShadingReader();
            if ((reader.Init(shading) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2675308))
            {
                return;
            }
            ShadingVertex[] vertices = new ShadingVertex[verticesPerRow * PaneManagerContextEditor.SaveLine(2675312)];
            int i = PaneManagerContextEditor.SaveLine(2675316);
            for (; i < vertices.Length; i += PaneManagerContextEditor.SaveLine(2675320))
            {
                vertices[i] = new ShadingVertex();
            }
            if ((reader.ReadVertices(vertices, PaneManagerContextEditor.SaveLine(2675324), verticesPerRow, matrix, colorOptions) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2675328))
            {
                return;
            }
            int current = PaneManagerContextEditor.SaveLine(2675332);
            while (true)
            {
                int previousStart = current * verticesPerRow;
                int nextStart = (PaneManagerContextEditor.SaveLine(2675336) - current) * verticesPerRow;
                if ((reader.ReadVertices(vertices, nextStart, verticesPerRow, matrix, colorOptions) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2675340))
                {
                    return;
                }
                ShadingVertex[] triangle = new ShadingVertex[PaneManagerContextEditor.SaveLine(2675344)];
                for (int column = PaneManagerContextEditor.SaveLine(2675348); column < verticesPerRow; column += PaneManagerContextEditor.SaveLine(2675376))
                {
                    triangle[PaneManagerContextEditor.SaveLine(2675352)] = vertices[previousStart + column];
                    triangle[PaneManagerContextEditor.SaveLine(2675356)] = vertices[nextStart + column - PaneManagerContextEditor.SaveLine(2675360)];
                    triangle[PaneManagerContextEditor.SaveLine(2675364)] = vertices[previousStart + column - PaneManagerContextEditor.SaveLine(2675368)];
                    FillTriangle(image, alpha, triangle);
                    triangle[PaneManagerContextEditor.SaveLine(2675372)] = vertices[nextStart + column];
                    FillTriangle(image, alpha, triangle);
                }
                // Same region swap as the int overload.
                current = PaneManagerContextEditor.SaveLine(2675380) - current;
            }
        }
        /// <summary>
        /// Scan-fills one triangle into a DiskSet&lt;int&gt;. For each row between the triangle's
        /// lowest and highest Y it collects edge crossings with their interpolated colours, orders
        /// two of them into a left and right end, and writes interpolated colours across that span.
        /// The triangle array is only read, so callers can pass the same array again with one slot
        /// changed.
        /// </summary>
        private static void FillTriangle(DiskSet<int> image, int alpha, ShadingVertex[] triangle)
        {
            // minY and maxY start from SaveLine-indexed slots and are widened by the loop over the
            // others.
            double minY = triangle[PaneManagerContextEditor.SaveLine(2675388)].Y;
            double maxY = triangle[PaneManagerContextEditor.SaveLine(2675392)].Y;
            for (int i = PaneManagerContextEditor.SaveLine(2675396); i < PaneManagerContextEditor.SaveLine(2675404); i += PaneManagerContextEditor.SaveLine(2675400))
            {
                if (minY > triangle[i].Y)
                {
                    minY = triangle[i].Y;
                }
                if (maxY < triangle[i].Y)
                {
                    maxY = triangle[i].Y;
                }
            }
            // A triangle with no height has no rows to fill, so it returns before any allocation.
            if (minY == maxY)
            {
                return;
            }
            // Rows cover the triangle's full extent: minY 2.3 and maxY 7.8 give rows 2 through 8.
            int firstRow = (int)System.Math.Floor(minY);
            int lastRow = (int)System.Math.Ceiling(maxY);
            // firstRow is raised to a SaveLine value when it falls below it, clipping the top of
            // the triangle.
            if (firstRow < PaneManagerContextEditor.SaveLine(2675408))
            {
                firstRow = PaneManagerContextEditor.SaveLine(2675412);
            }
            int width = image.SelectIcon;
            int height = image.SaveDevice;
            // Scratch arrays allocated once per triangle: pixel is the byte pattern copied into
            // each pixel, and the four double arrays hold one value per crossing found on the
            // current row.
            byte[] pixel = new byte[PaneManagerContextEditor.SaveLine(2675416)];
            double[] edgeX = new double[PaneManagerContextEditor.SaveLine(2675420)];
            double[] firstComponent = new double[PaneManagerContextEditor.SaveLine(2675424)];
            double[] secondComponent = new double[PaneManagerContextEditor.SaveLine(2675428)];
            double[] thirdComponent = new double[PaneManagerContextEditor.SaveLine(2675432)];
            int redOffset = PaneManagerContextEditor.SaveLine(2675436);
            int greenOffset = PaneManagerContextEditor.SaveLine(2675440);
            int blueOffset = PaneManagerContextEditor.SaveLine(2675444);
            int alphaOffset = PaneManagerContextEditor.SaveLine(2675448);
            int[][] rows = image.TestOutline;
            // The alpha byte is set once per triangle; only the colour bytes change per pixel.
            pixel[alphaOffset] = (byte)alpha;
            // lastRow is pulled to height less a SaveLine value when this comparison matches the
            // SaveLine entry.
            if ((lastRow < height ? 1 : 0) == PaneManagerContextEditor.SaveLine(2675452))
            {
                lastRow = height - PaneManagerContextEditor.SaveLine(2675456);
            }
            int row = firstRow;
            // Each pass compares row > lastRow, as 0 or 1, with a SaveLine value.
            while ((row > lastRow ? 1 : 0) == PaneManagerContextEditor.SaveLine(2675616))
            {
                // count starts fresh each row; it is both the number of crossings so far and the
                // slot the next crossing is written to.
                int count = PaneManagerContextEditor.SaveLine(2675460);
                int edge = PaneManagerContextEditor.SaveLine(2675464);
                while (edge < PaneManagerContextEditor.SaveLine(2675488))
                {
                    ShadingVertex start = triangle[edge];
                    // The modulo keeps the end index inside the triangle array, wrapping past its
                    // end back to the start.
                    ShadingVertex end = triangle[(edge + PaneManagerContextEditor.SaveLine(2675468)) % PaneManagerContextEditor.SaveLine(2675472)];
                    // edgeX[count] is passed by reference, so a crossing lands straight in the
                    // next free slot; an edge that does not count leaves count unchanged, and its
                    // slot is reused by the next edge.
                    bool crosses = IntersectEdge(row, start.X, start.Y, end.X, end.Y, ref edgeX[count]);
                    if ((crosses ? 1 : 0) == PaneManagerContextEditor.SaveLine(2675476))
                    {
                        edge += PaneManagerContextEditor.SaveLine(2675484);
                        continue;
                    }
                    // Colours are interpolated along the edge by the same ratio as the crossing X.
                    // Example: start.Y 0, end.Y 4, start.Red 0, end.Red 1, row 1 gives a first
                    // component of 0.25.
                    firstComponent[count] = start.Red + (end.Red - start.Red) * (row - start.Y) / (end.Y - start.Y);
                    secondComponent[count] = start.Green + (end.Green - start.Green) * (row - start.Y) / (end.Y - start.Y);
                    thirdComponent[count] = start.Blue + (end.Blue - start.Blue) * (row - start.Y) / (end.Y - start.Y);
                    count += PaneManagerContextEditor.SaveLine(2675480);
                    edge += PaneManagerContextEditor.SaveLine(2675484);
                }
                // Rows whose crossing count matches this SaveLine check are skipped before a span
                // is built.
                if ((count == PaneManagerContextEditor.SaveLine(2675492) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2675496))
                {
                    row += PaneManagerContextEditor.SaveLine(2675612);
                    continue;
                }
                int left, right, leftIndex, rightIndex;
                // Orders two crossings so left is the smaller X; leftIndex and rightIndex remember
                // which crossing's colours belong to each end.
                if (edgeX[PaneManagerContextEditor.SaveLine(2675500)] < edgeX[PaneManagerContextEditor.SaveLine(2675504)])
                {
                    // Floor on the left and ceiling on the right widen the span to whole pixels:
                    // crossings 2.4 and 5.6 give columns 2 to 6.
                    left = (int)System.Math.Floor(edgeX[PaneManagerContextEditor.SaveLine(2675508)]);
                    right = (int)System.Math.Ceiling(edgeX[PaneManagerContextEditor.SaveLine(2675512)]);
                    leftIndex = PaneManagerContextEditor.SaveLine(2675516);
                    rightIndex = PaneManagerContextEditor.SaveLine(2675520);
                }
                else
                {
                    left = (int)System.Math.Floor(edgeX[PaneManagerContextEditor.SaveLine(2675524)]);
                    right = (int)System.Math.Ceiling(edgeX[PaneManagerContextEditor.SaveLine(2675528)]);
                    leftIndex = PaneManagerContextEditor.SaveLine(2675532);
                    rightIndex = PaneManagerContextEditor.SaveLine(2675536);
                }
                // The span is clipped: startColumn is raised to a SaveLine bound and endColumn is
                // capped at width, while left and right keep the unclipped ends for the colour
                // steps.
                int startColumn = left;
                int endColumn = right;
                if (startColumn < PaneManagerContextEditor.SaveLine(2675540))
                {
                    startColumn = PaneManagerContextEditor.SaveLine(2675544);
                }
                if (endColumn > width)
                {
                    endColumn = width;
                }
                // Per-pixel change of each component across the unclipped span. Example:
                // components 0 and 1 with left 2 and right 6 give a step of 0.25. If right equals
                // left the step is infinite or NaN, but then startColumn is at least left and
                // endColumn at most right, so the column loop does not run.
                double firstStep = (firstComponent[rightIndex] - firstComponent[leftIndex]) / (right - left);
                double secondStep = (secondComponent[rightIndex] - secondComponent[leftIndex]) / (right - left);
                double thirdStep = (thirdComponent[rightIndex] - thirdComponent[leftIndex]) / (right - left);
                // Starts each component where the clipped start column lies on the unclipped span:
                // a start moved 3 columns right of left begins 3 steps along.
                double firstValue = firstComponent[leftIndex] + (startColumn - left) * firstStep;
                double secondValue = secondComponent[leftIndex] + (startColumn - left) * secondStep;
                double thirdValue = thirdComponent[leftIndex] + (startColumn - left) * thirdStep;
                // endColumn is exclusive, so a span capped at width stops at the last column.
                for (int column = startColumn; column < endColumn; column += PaneManagerContextEditor.SaveLine(2675608))
                {
                    firstValue += firstStep;
                    secondValue += secondStep;
                    thirdValue += thirdStep;
                    // Each component is scaled and offset by AttachDrive values and cast to byte,
                    // which truncates toward zero.
                    pixel[redOffset] = (byte)(firstValue * PaneManagerContextEditor.AttachDrive(2675548) + PaneManagerContextEditor.AttachDrive(2675556));
                    pixel[greenOffset] = (byte)(secondValue * PaneManagerContextEditor.AttachDrive(2675564) + PaneManagerContextEditor.AttachDrive(2675572));
                    pixel[blueOffset] = (byte)(thirdValue * PaneManagerContextEditor.AttachDrive(2675580) + PaneManagerContextEditor.AttachDrive(2675588));
                    // BlockCopy offsets are in bytes even though the row is an int array, so the
                    // channel offsets decide which byte inside each int holds which channel.
                    System.Buffer.BlockCopy(pixel, PaneManagerContextEditor.SaveLine(2675596), rows[row], column * PaneManagerContextEditor.SaveLine(2675600), PaneManagerContextEditor.SaveLine(2675604));
                }
                row += PaneManagerContextEditor.SaveLine(2675612);
            }
        }
        /// <summary>
        /// Byte-row counterpart of the scan fill; the row, crossing and span logic is the same,
        /// only the destination type differs.
        /// </summary>
        private static void FillTriangle(DiskSet<byte> image, int alpha, ShadingVertex[] triangle)
        {
            double minY = triangle[PaneManagerContextEditor.SaveLine(2675620)].Y;
            double maxY = triangle[PaneManagerContextEditor.SaveLine(2675624)].Y;
            for (int i = PaneManagerContextEditor.SaveLine(2675628); i < PaneManagerContextEditor.SaveLine(2675636); i += PaneManagerContextEditor.SaveLine(2675632))
            {
                if (minY > triangle[i].Y)
                {
                    minY = triangle[i].Y;
                }
                if (maxY < triangle[i].Y)
                {
                    maxY = triangle[i].Y;
                }
            }
            if (minY == maxY)
            {
                return;
            }
            int firstRow = (int)System.Math.Floor(minY);
            int lastRow = (int)System.Math.Ceiling(maxY);
            if (firstRow < PaneManagerContextEditor.SaveLine(2675640))
            {
                firstRow = PaneManagerContextEditor.SaveLine(2675644);
            }
            int width = image.SelectIcon;
            int height = image.SaveDevice;
            byte[] pixel = new byte[PaneManagerContextEditor.SaveLine(2675648)];
            double[] edgeX = new double[PaneManagerContextEditor.SaveLine(2675652)];
            double[] firstComponent = new double[PaneManagerContextEditor.SaveLine(2675656)];
            double[] secondComponent = new double[PaneManagerContextEditor.SaveLine(2675660)];
            double[] thirdComponent = new double[PaneManagerContextEditor.SaveLine(2675664)];
            int redOffset = PaneManagerContextEditor.SaveLine(2675668);
            int greenOffset = PaneManagerContextEditor.SaveLine(2675672);
            int blueOffset = PaneManagerContextEditor.SaveLine(2675676);
            int alphaOffset = PaneManagerContextEditor.SaveLine(2675680);
            // Rows are byte arrays here, each pixel a SaveLine-given run of bytes.
            byte[][] rows = image.TestOutline;
            pixel[alphaOffset] = (byte)alpha;
            if ((lastRow < height ? 1 : 0) == PaneManagerContextEditor.SaveLine(2675684))
            {
                lastRow = height - PaneManagerContextEditor.SaveLine(2675688);
            }
            int row = firstRow;
            while ((row > lastRow ? 1 : 0) == PaneManagerContextEditor.SaveLine(2675848))
            {
                int count = PaneManagerContextEditor.SaveLine(2675692);
                int edge = PaneManagerContextEditor.SaveLine(2675696);
                while (edge < PaneManagerContextEditor.SaveLine(2675720))
                {
                    ShadingVertex start = triangle[edge];
                    ShadingVertex end = triangle[(edge + PaneManagerContextEditor.SaveLine(2675700)) % PaneManagerContextEditor.SaveLine(2675704)];
                    bool crosses = IntersectEdge(row, start.X, start.Y, end.X, end.Y, ref edgeX[count]);
                    if ((crosses ? 1 : 0) == PaneManagerContextEditor.SaveLine(2675708))
                    {
                        edge += PaneManagerContextEditor.SaveLine(2675716);
                        continue;
                    }
                    firstComponent[count] = start.Red + (end.Red - start.Red) * (row - start.Y) / (end.Y - start.Y);
                    secondComponent[count] = start.Green + (end.Green - start.Green) * (row - start.Y) / (end.Y - start.Y);
                    thirdComponent[count] = start.Blue + (end.Blue - start.Blue) * (row - start.Y) / (end.Y - start.Y);
                    count += PaneManagerContextEditor.SaveLine(2675712);
                    edge += PaneManagerContextEditor.SaveLine(2675716);
                }
                if ((count == PaneManagerContextEditor.SaveLine(2675724) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2675728))
                {
                    row += PaneManagerContextEditor.SaveLine(2675844);
                    continue;
                }
                int left, right, leftIndex, rightIndex;
                if (edgeX[PaneManagerContextEditor.SaveLine(2675732)] < edgeX[PaneManagerContextEditor.SaveLine(2675736)])
                {
                    left = (int)System.Math.Floor(edgeX[PaneManagerContextEditor.SaveLine(2675740)]);
                    right = (int)System.Math.Ceiling(edgeX[PaneManagerContextEditor.SaveLine(2675744)]);
                    leftIndex = PaneManagerContextEditor.SaveLine(2675748);
                    rightIndex = PaneManagerContextEditor.SaveLine(2675752);
                }
                else
                {
                    left = (int)System.Math.Floor(edgeX[PaneManagerContextEditor.SaveLine(2675756)]);
                    right = (int)System.Math.Ceiling(edgeX[PaneManagerContextEditor.SaveLine(2675760)]);
                    leftIndex = PaneManagerContextEditor.SaveLine(2675764);
                    rightIndex = PaneManagerContextEditor.SaveLine(2675768);
                }
                int startColumn = left;
                int endColumn = right;
                if (startColumn < PaneManagerContextEditor.SaveLine(2675772))
                {
                    startColumn = PaneManagerContextEditor.SaveLine(2675776);
                }
                if (endColumn > width)
                {
                    endColumn = width;
                }
                double firstStep = (firstComponent[rightIndex] - firstComponent[leftIndex]) / (right - left);
                double secondStep = (secondComponent[rightIndex] - secondComponent[leftIndex]) / (right - left);
                double thirdStep = (thirdComponent[rightIndex] - thirdComponent[leftIndex]) / (right - left);
                double firstValue = firstComponent[leftIndex] + (startColumn - left) * firstStep;
                double secondValue = secondComponent[leftIndex] + (startColumn - left) * secondStep;
                double thirdValue = thirdComponent[leftIndex] + (startColumn - left) * thirdStep;
                for (int column = startColumn; column < endColumn; column += PaneManagerContextEditor.SaveLine(2675840))
                {
                    firstValue += firstStep;
                    secondValue += secondStep;
                    thirdValue += thirdStep;
                    pixel[redOffset] = (byte)(firstValue * PaneManagerContextEditor.AttachDrive(2675780) + PaneManagerContextEditor.AttachDrive(2675788));
                    pixel[greenOffset] = (byte)(secondValue * PaneManagerContextEditor.AttachDrive(2675796) + PaneManagerContextEditor.AttachDrive(2675804));
                    pixel[blueOffset] = (byte)(thirdValue * PaneManagerContextEditor.AttachDrive(2675812) + PaneManagerContextEditor.AttachDrive(2675820));
                    // The destination start is column times the per-pixel byte count, since
                    // BlockCopy works in bytes.
                    System.Buffer.BlockCopy(pixel, PaneManagerContextEditor.SaveLine(2675828), rows[row], column * PaneManagerContextEditor.SaveLine(2675832), PaneManagerContextEditor.SaveLine(2675836));
                }
                row += PaneManagerContextEditor.SaveLine(2675844);
            }
        }
        /// <summary>
        /// Function fill for a FormAttribute, whose pixels sit in one flat array. The pixel walk
        /// matches the DiskSet overloads, but the destination is chosen at run time: a
        /// ControlSerializer gives an int[] written with packed ints, a ControlHelper gives a
        /// byte[] written with BlockCopy, and any other FormAttribute gets no pixel writes.
        /// </summary>
        internal static void RenderFunctionShading(ActionDictionary shading, FormAttribute image, ActionEventArgs matrix, int alpha, int colorOptions)
        {
            ActionEventArgs transform = GetInverseShadingMatrix(shading, matrix);
            if (transform == null)
            {
                return;
            }
            SolutionList domain = shading.CopyLine[SelectionLoader.syncObjectCollection] as SolutionList;
            if ((byte)(domain == null ? PaneManagerContextEditor.SaveLine(2675856) : domain.OpenQueue < PaneManagerContextEditor.SaveLine(2675852) ? 1 : 0) != 0)
            {
                return;
            }
            double xMin = domain.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2675860));
            double xMax = domain.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2675864));
            double yMin = domain.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2675868));
            double yMax = domain.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2675872));
            int width = image.SelectIcon;
            int height = image.SaveDevice;
            double[] input = new double[PaneManagerContextEditor.SaveLine(2675876)];
            byte[] color = new byte[PaneManagerContextEditor.SaveLine(2675880)];
            color[PaneManagerContextEditor.SaveLine(2675884)] = (byte)alpha;
            // The as-cast decides the destination layout; the ControlHelper test is only made when
            // this one fails.
            ControlSerializer serializer = image as ControlSerializer;
            if (serializer != null)
            {
                // One array for the whole image, so a pixel lives at row * width + column: in a
                // 100-wide image, column 5 of row 2 is element 205.
                int[] pixels = serializer.TestOutline;
                for (int row = PaneManagerContextEditor.SaveLine(2675888); row < height; row += PaneManagerContextEditor.SaveLine(2675944))
                {
                    int column = PaneManagerContextEditor.SaveLine(2675892);
                    while (column < width)
                    {
                        double x = column;
                        double y = row;
                        transform.CopyMethod(ref x, ref y);
                        if ((byte)(!(!(x < xMin) && !(x > xMax) && !(y < yMin)) ? PaneManagerContextEditor.SaveLine(2675896) : y > yMax ? 1 : 0) != 0)
                        {
                            column += PaneManagerContextEditor.SaveLine(2675940);
                            continue;
                        }
                        input[PaneManagerContextEditor.SaveLine(2675900)] = x;
                        input[PaneManagerContextEditor.SaveLine(2675904)] = y;
                        double[] components = shading.EditBuilder(input);
                        shading.DetachStore.AddAssembly(components, PaneManagerContextEditor.SaveLine(2675908), color, PaneManagerContextEditor.SaveLine(2675912), colorOptions);
                        // Same packing as the DiskSet<int> overload, written into the flat array.
                        pixels[row * width + column] = (alpha << PaneManagerContextEditor.SaveLine(2675916)) + (color[PaneManagerContextEditor.SaveLine(2675920)] << PaneManagerContextEditor.SaveLine(2675924)) + (color[PaneManagerContextEditor.SaveLine(2675928)] << PaneManagerContextEditor.SaveLine(2675932)) + color[PaneManagerContextEditor.SaveLine(2675936)];
                        column += PaneManagerContextEditor.SaveLine(2675940);
                    }
                }
            }
            else
            {
                // Byte-array fallback; if image is neither kind, the method ends without writing a
                // pixel.
                ControlHelper helper = image as ControlHelper;
                if (helper != null)
                {
                    byte[] pixels = helper.TestOutline;
                    for (int row = PaneManagerContextEditor.SaveLine(2675948); row < height; row += PaneManagerContextEditor.SaveLine(2675992))
                    {
                        int column = PaneManagerContextEditor.SaveLine(2675952);
                        while (column < width)
                        {
                            double x = column;
                            double y = row;
                            transform.CopyMethod(ref x, ref y);
                            if ((byte)(!(!(x < xMin) && !(x > xMax) && !(y < yMin)) ? PaneManagerContextEditor.SaveLine(2675956) : y > yMax ? 1 : 0) != 0)
                            {
                                column += PaneManagerContextEditor.SaveLine(2675988);
                                continue;
                            }
                            input[PaneManagerContextEditor.SaveLine(2675960)] = x;
                            input[PaneManagerContextEditor.SaveLine(2675964)] = y;
                            double[] components = shading.EditBuilder(input);
                            shading.DetachStore.AddAssembly(components, PaneManagerContextEditor.SaveLine(2675968), color, PaneManagerContextEditor.SaveLine(2675972), colorOptions);
                            // The flat pixel index is multiplied by the per-pixel byte count
                            // because BlockCopy offsets are in bytes; in a 100-wide image, pixel
                            // (5, 2) starts at 205 times that count.
                            System.Buffer.BlockCopy(color, PaneManagerContextEditor.SaveLine(2675976), pixels, (row * width + column) * PaneManagerContextEditor.SaveLine(2675980), PaneManagerContextEditor.SaveLine(2675984));
                            column += PaneManagerContextEditor.SaveLine(2675988);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Axial fill for a FormAttribute: the same table and projection as the DiskSet overloads,
        /// with the channel offsets and destination array picked by the image's run-time type. If
        /// image is neither ControlSerializer nor ControlHelper, pixels stays null and the method
        /// returns without evaluating the shading.
        /// </summary>
        internal static void RenderAxialShading(ActionDictionary shading, FormAttribute image, ActionEventArgs matrix, int alpha, int colorOptions)
        {
            SolutionList coords = shading.CopyLine[SelectionLoader.versionCount] as SolutionList;
            if ((byte)(coords == null ? PaneManagerContextEditor.SaveLine(2676000) : coords.OpenQueue < PaneManagerContextEditor.SaveLine(2675996) ? 1 : 0) != 0)
            {
                return;
            }
            double x0 = coords.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2676004));
            double y0 = coords.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2676008));
            double x1 = coords.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2676012));
            double y1 = coords.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2676016));
            double t0 = PaneManagerContextEditor.AttachDrive(2676020);
            double t1 = PaneManagerContextEditor.AttachDrive(2676028);
            SolutionList domain = shading.CopyLine[SelectionLoader.syncObjectCollection] as SolutionList;
            if ((byte)(domain == null ? PaneManagerContextEditor.SaveLine(2676040) : domain.OpenQueue > PaneManagerContextEditor.SaveLine(2676036) ? 1 : 0) != 0)
            {
                t0 = domain.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2676044));
                t1 = domain.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2676048));
            }
            int width = image.SelectIcon;
            int height = image.SaveDevice;
            double dx = x1 - x0;
            double dy = y1 - y0;
            double lengthSquared = dx * dx + dy * dy;
            ActionEventArgs inverse = new ActionEventArgs(matrix);
            inverse.HidePartition();
            // System.Array lets one variable hold either the int[] or the byte[]; Buffer.BlockCopy
            // accepts both.
            System.Array pixels = null;
            int redOffset = PaneManagerContextEditor.SaveLine(2676052);
            int greenOffset = PaneManagerContextEditor.SaveLine(2676056);
            int blueOffset = PaneManagerContextEditor.SaveLine(2676060);
            int alphaOffset = PaneManagerContextEditor.SaveLine(2676064);
            // The int-array branch sets its own offsets, apart from the byte-array ones, because
            // BlockCopy places bytes inside each int by position.
            ControlSerializer serializer = image as ControlSerializer;
            if (serializer != null)
            {
                pixels = serializer.TestOutline;
                alphaOffset = PaneManagerContextEditor.SaveLine(2676068);
                redOffset = PaneManagerContextEditor.SaveLine(2676072);
                greenOffset = PaneManagerContextEditor.SaveLine(2676076);
                blueOffset = PaneManagerContextEditor.SaveLine(2676080);
            }
            else
            {
                ControlHelper helper = image as ControlHelper;
                if (helper != null)
                {
                    redOffset = PaneManagerContextEditor.SaveLine(2676084);
                    greenOffset = PaneManagerContextEditor.SaveLine(2676088);
                    blueOffset = PaneManagerContextEditor.SaveLine(2676092);
                    alphaOffset = PaneManagerContextEditor.SaveLine(2676096);
                    pixels = helper.TestOutline;
                }
            }
            // Both the table build and the pixel walk sit behind this test, so an unsupported
            // image costs no shading evaluations.
            if (pixels != null)
            {
                double[] input = new double[PaneManagerContextEditor.SaveLine(2676100)];
                byte[] table = new byte[PaneManagerContextEditor.SaveLine(2676104)];
                byte[] color = new byte[PaneManagerContextEditor.SaveLine(2676108)];
                // Table build identical to the DiskSet overloads, using whichever offsets the
                // branch above chose.
                for (int level = PaneManagerContextEditor.SaveLine(2676112); level < PaneManagerContextEditor.SaveLine(2676168); level += PaneManagerContextEditor.SaveLine(2676164))
                {
                    input[PaneManagerContextEditor.SaveLine(2676116)] = (t1 - t0) * level / PaneManagerContextEditor.AttachDrive(2676120) + t0;
                    double[] components = shading.EditBuilder(input);
                    shading.DetachStore.AddAssembly(components, PaneManagerContextEditor.SaveLine(2676128), color, PaneManagerContextEditor.SaveLine(2676132), colorOptions);
                    table[PaneManagerContextEditor.SaveLine(2676136) * level + alphaOffset] = (byte)alpha;
                    table[PaneManagerContextEditor.SaveLine(2676140) * level + redOffset] = color[PaneManagerContextEditor.SaveLine(2676144)];
                    table[PaneManagerContextEditor.SaveLine(2676148) * level + greenOffset] = color[PaneManagerContextEditor.SaveLine(2676152)];
                    table[PaneManagerContextEditor.SaveLine(2676156) * level + blueOffset] = color[PaneManagerContextEditor.SaveLine(2676160)];
                }
                for (int row = PaneManagerContextEditor.SaveLine(2676172); row < height; row += PaneManagerContextEditor.SaveLine(2676240))
                {
                    int column = PaneManagerContextEditor.SaveLine(2676176);
                    while (column < width)
                    {
                        double x = column;
                        double y = row;
                        inverse.CopyMethod(ref x, ref y);
                        // Projection of the mapped point onto the axis, as in the DiskSet
                        // overloads.
                        double t = ((x - x0) * dx + (y - y0) * dy) / lengthSquared;
                        int index = (int)(t * PaneManagerContextEditor.AttachDrive(2676180));
                        bool paint = true;
                        if (index < PaneManagerContextEditor.SaveLine(2676188))
                        {
                            if ((shading.DisposeGroup[PaneManagerContextEditor.SaveLine(2676192)] ? 1 : 0) == PaneManagerContextEditor.SaveLine(2676196))
                                paint = false;
                            else
                                index = PaneManagerContextEditor.SaveLine(2676200);
                        }
                        else if ((index < PaneManagerContextEditor.SaveLine(2676204) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2676208))
                        {
                            if ((shading.DisposeGroup[PaneManagerContextEditor.SaveLine(2676212)] ? 1 : 0) == PaneManagerContextEditor.SaveLine(2676216))
                                paint = false;
                            else
                                index = PaneManagerContextEditor.SaveLine(2676220);
                        }
                        if (paint)
                        {
                            // The destination offset is the flat pixel index times the pixel size,
                            // in bytes, for either array type.
                            System.Buffer.BlockCopy(table, index * PaneManagerContextEditor.SaveLine(2676224), pixels, (row * width + column) * PaneManagerContextEditor.SaveLine(2676228), PaneManagerContextEditor.SaveLine(2676232));
                        }
                        column += PaneManagerContextEditor.SaveLine(2676236);
                    }
                }
            }
        }
        /// <summary>
        /// Radial gradient (the kind between the axial gradient and the triangle meshes in the
        /// callers' switch), one overload per buffer kind like the other fills. The colour table
        /// size, its entry layout and the channel offsets of every buffer kind are hidden-table
        /// values here, as in the other fills, so these throw that the table is not shipped.
        /// </summary>
        internal static void RenderRadialShading(ActionDictionary shading, DiskSet<int> image, ActionEventArgs matrix, int alpha, int colorOptions)
        {
            throw HiddenTable.NotShipped();
        }
        internal static void RenderRadialShading(ActionDictionary shading, DiskSet<byte> image, ActionEventArgs matrix, int alpha, int colorOptions)
        {
            throw HiddenTable.NotShipped();
        }
        internal static void RenderRadialShading(ActionDictionary shading, FormAttribute image, ActionEventArgs matrix, int alpha, int colorOptions)
        {
            throw HiddenTable.NotShipped();
        }
        /// <summary>
        /// Free-form mesh for a FormAttribute; reading and slot handling match the DiskSet
        /// overloads, and the buffer kind is resolved inside FillTriangle.
        /// </summary>
        internal static void RenderFreeFormMesh(ActionDictionary shading, FormAttribute image, ActionEventArgs matrix, int alpha, int colorOptions)
        {
            MeshShadingReader reader = new MeshShadingReader();
            if ((reader.Init(shading) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2676620))
            {
                return;
            }
            ShadingVertex[] triangle = new ShadingVertex[PaneManagerContextEditor.SaveLine(2676624)];
            triangle[PaneManagerContextEditor.SaveLine(2676628)] = new ShadingVertex();
            triangle[PaneManagerContextEditor.SaveLine(2676632)] = new ShadingVertex();
            triangle[PaneManagerContextEditor.SaveLine(2676636)] = new ShadingVertex();
            while ((reader.ReplaceTextFile ? 1 : 0) == PaneManagerContextEditor.SaveLine(2676684))
            {
                // A new object per pass, so a vertex stored in a slot is not overwritten by the
                // next read.
                ShadingVertex vertex = new ShadingVertex();
                int flag = reader.ReadVertexWithFlag(vertex, matrix, colorOptions);
                if (flag == PaneManagerContextEditor.SaveLine(2676640))
                {
                    triangle[PaneManagerContextEditor.SaveLine(2676644)] = vertex;
                    for (int i = PaneManagerContextEditor.SaveLine(2676648); i < PaneManagerContextEditor.SaveLine(2676656); i += PaneManagerContextEditor.SaveLine(2676652))
                    {
                        reader.ReadVertexWithFlag(triangle[i], matrix, colorOptions);
                    }
                }
                else
                {
                    if (flag == PaneManagerContextEditor.SaveLine(2676660))
                    {
                        triangle[PaneManagerContextEditor.SaveLine(2676664)] = triangle[PaneManagerContextEditor.SaveLine(2676668)];
                    }
                    triangle[PaneManagerContextEditor.SaveLine(2676672)] = triangle[PaneManagerContextEditor.SaveLine(2676676)];
                    triangle[PaneManagerContextEditor.SaveLine(2676680)] = vertex;
                }
                // Resolves to the FormAttribute FillTriangle, which picks the array on every call.
                FillTriangle(image, alpha, triangle);
            }
        }
        /// <summary>
        /// Lattice mesh for a FormAttribute, with the same alternating row regions and two
        /// triangles per column pairing as the DiskSet overloads.
        /// </summary>
        internal static void RenderLatticeMesh(ActionDictionary shading, FormAttribute image, ActionEventArgs matrix, int alpha, int colorOptions)
        {
            int verticesPerRow = (int)shading.CopyLine.SaveStub(SelectionLoader.parentSession, PaneManagerContextEditor.AttachDrive(2676688));
            if (verticesPerRow < PaneManagerContextEditor.SaveLine(2676696))
            {
                return;
            }
            MeshShadingReader reader = new MeshShadingReader();
            if ((reader.Init(shading) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2676700))
            {
                return;
            }
            ShadingVertex[] vertices = new ShadingVertex[verticesPerRow * PaneManagerContextEditor.SaveLine(2676704)];
            int i = PaneManagerContextEditor.SaveLine(2676708);
            for (; i < vertices.Length; i += PaneManagerContextEditor.SaveLine(2676712))
            {
                vertices[i] = new ShadingVertex();
            }
            if ((reader.ReadVertices(vertices, PaneManagerContextEditor.SaveLine(2676716), verticesPerRow, matrix, colorOptions) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2676720))
            {
                return;
            }
            int current = PaneManagerContextEditor.SaveLine(2676724);
            // Leaves only when ReadVertices fails the SaveLine check, as in the other lattice
            // overloads.
            while (true)
            {
                int previousStart = current * verticesPerRow;
                int nextStart = (PaneManagerContextEditor.SaveLine(2676728) - current) * verticesPerRow;
                if ((reader.ReadVertices(vertices, nextStart, verticesPerRow, matrix, colorOptions) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2676732))
                {
                    return;
                }
                ShadingVertex[] triangle = new ShadingVertex[PaneManagerContextEditor.SaveLine(2676736)];
                for (int column = PaneManagerContextEditor.SaveLine(2676740); column < verticesPerRow; column += PaneManagerContextEditor.SaveLine(2676768))
                {
                    triangle[PaneManagerContextEditor.SaveLine(2676744)] = vertices[previousStart + column];
                    triangle[PaneManagerContextEditor.SaveLine(2676748)] = vertices[nextStart + column - PaneManagerContextEditor.SaveLine(2676752)];
                    triangle[PaneManagerContextEditor.SaveLine(2676756)] = vertices[previousStart + column - PaneManagerContextEditor.SaveLine(2676760)];
                    FillTriangle(image, alpha, triangle);
                    triangle[PaneManagerContextEditor.SaveLine(2676764)] = vertices[nextStart + column];
                    FillTriangle(image, alpha, triangle);
                }
                current = PaneManagerContextEditor.SaveLine(2676772) - current;
            }
        }
        /// <summary>
        /// Scan fill for a FormAttribute: picks the flat int[] or byte[] and its channel offsets by
        /// the image's run-time type on every call, then fills rows and spans as the DiskSet
        /// overloads do, addressing pixels at row * width + column.
        /// </summary>
        private static void FillTriangle(FormAttribute image, int alpha, ShadingVertex[] triangle)
        {
            double minY = triangle[PaneManagerContextEditor.SaveLine(2676780)].Y;
            double maxY = triangle[PaneManagerContextEditor.SaveLine(2676784)].Y;
            for (int i = PaneManagerContextEditor.SaveLine(2676788); i < PaneManagerContextEditor.SaveLine(2676796); i += PaneManagerContextEditor.SaveLine(2676792))
            {
                if (minY > triangle[i].Y)
                {
                    minY = triangle[i].Y;
                }
                if (maxY < triangle[i].Y)
                {
                    maxY = triangle[i].Y;
                }
            }
            if (minY == maxY)
            {
                return;
            }
            int firstRow = (int)System.Math.Floor(minY);
            int lastRow = (int)System.Math.Ceiling(maxY);
            if (firstRow < PaneManagerContextEditor.SaveLine(2676800))
            {
                firstRow = PaneManagerContextEditor.SaveLine(2676804);
            }
            int width = image.SelectIcon;
            int height = image.SaveDevice;
            byte[] pixel = new byte[PaneManagerContextEditor.SaveLine(2676808)];
            double[] edgeX = new double[PaneManagerContextEditor.SaveLine(2676812)];
            double[] firstComponent = new double[PaneManagerContextEditor.SaveLine(2676816)];
            double[] secondComponent = new double[PaneManagerContextEditor.SaveLine(2676820)];
            double[] thirdComponent = new double[PaneManagerContextEditor.SaveLine(2676824)];
            // Stays null when image is neither ControlSerializer nor ControlHelper;
            // Buffer.BlockCopy then throws ArgumentNullException at the first painted pixel.
            System.Array pixels = null;
            int redOffset = PaneManagerContextEditor.SaveLine(2676828);
            int greenOffset = PaneManagerContextEditor.SaveLine(2676832);
            int blueOffset = PaneManagerContextEditor.SaveLine(2676836);
            int alphaOffset = PaneManagerContextEditor.SaveLine(2676840);
            // The type test runs once per triangle, since FillTriangle is called once per
            // triangle.
            ControlSerializer serializer = image as ControlSerializer;
            ControlHelper helper;
            if (serializer != null)
            {
                pixels = serializer.TestOutline;
                alphaOffset = PaneManagerContextEditor.SaveLine(2676844);
                redOffset = PaneManagerContextEditor.SaveLine(2676848);
                greenOffset = PaneManagerContextEditor.SaveLine(2676852);
                blueOffset = PaneManagerContextEditor.SaveLine(2676856);
            }
            else
            {
                helper = image as ControlHelper;
                if (helper != null)
                {
                    redOffset = PaneManagerContextEditor.SaveLine(2676860);
                    greenOffset = PaneManagerContextEditor.SaveLine(2676864);
                    blueOffset = PaneManagerContextEditor.SaveLine(2676868);
                    alphaOffset = PaneManagerContextEditor.SaveLine(2676872);
                    pixels = helper.TestOutline;
                }
            }
            // Must follow the branch above, because alphaOffset is only final once the buffer kind
            // is known; moving it earlier would write alpha at the default offset.
            pixel[alphaOffset] = (byte)alpha;
            if ((lastRow < height ? 1 : 0) == PaneManagerContextEditor.SaveLine(2676876))
            {
                lastRow = height - PaneManagerContextEditor.SaveLine(2676880);
            }
            int row = firstRow;
            while ((row > lastRow ? 1 : 0) == PaneManagerContextEditor.SaveLine(2677040))
            {
                int count = PaneManagerContextEditor.SaveLine(2676884);
                int edge = PaneManagerContextEditor.SaveLine(2676888);
                while (edge < PaneManagerContextEditor.SaveLine(2676912))
                {
                    ShadingVertex start = triangle[edge];
                    ShadingVertex end = triangle[(edge + PaneManagerContextEditor.SaveLine(2676892)) % PaneManagerContextEditor.SaveLine(2676896)];
                    bool crosses = IntersectEdge(row, start.X, start.Y, end.X, end.Y, ref edgeX[count]);
                    if ((crosses ? 1 : 0) == PaneManagerContextEditor.SaveLine(2676900))
                    {
                        edge += PaneManagerContextEditor.SaveLine(2676908);
                        continue;
                    }
                    firstComponent[count] = start.Red + (end.Red - start.Red) * (row - start.Y) / (end.Y - start.Y);
                    secondComponent[count] = start.Green + (end.Green - start.Green) * (row - start.Y) / (end.Y - start.Y);
                    thirdComponent[count] = start.Blue + (end.Blue - start.Blue) * (row - start.Y) / (end.Y - start.Y);
                    count += PaneManagerContextEditor.SaveLine(2676904);
                    edge += PaneManagerContextEditor.SaveLine(2676908);
                }
                if ((count == PaneManagerContextEditor.SaveLine(2676916) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2676920))
                {
                    row += PaneManagerContextEditor.SaveLine(2677036);
                    continue;
                }
                int left, right, leftIndex, rightIndex;
                if (edgeX[PaneManagerContextEditor.SaveLine(2676924)] < edgeX[PaneManagerContextEditor.SaveLine(2676928)])
                {
                    left = (int)System.Math.Floor(edgeX[PaneManagerContextEditor.SaveLine(2676932)]);
                    right = (int)System.Math.Ceiling(edgeX[PaneManagerContextEditor.SaveLine(2676936)]);
                    leftIndex = PaneManagerContextEditor.SaveLine(2676940);
                    rightIndex = PaneManagerContextEditor.SaveLine(2676944);
                }
                else
                {
                    left = (int)System.Math.Floor(edgeX[PaneManagerContextEditor.SaveLine(2676948)]);
                    right = (int)System.Math.Ceiling(edgeX[PaneManagerContextEditor.SaveLine(2676952)]);
                    leftIndex = PaneManagerContextEditor.SaveLine(2676956);
                    rightIndex = PaneManagerContextEditor.SaveLine(2676960);
                }
                int startColumn = left;
                int endColumn = right;
                if (startColumn < PaneManagerContextEditor.SaveLine(2676964))
                {
                    startColumn = PaneManagerContextEditor.SaveLine(2676968);
                }
                if (endColumn > width)
                {
                    endColumn = width;
                }
                double firstStep = (firstComponent[rightIndex] - firstComponent[leftIndex]) / (right - left);
                double secondStep = (secondComponent[rightIndex] - secondComponent[leftIndex]) / (right - left);
                double thirdStep = (thirdComponent[rightIndex] - thirdComponent[leftIndex]) / (right - left);
                double firstValue = firstComponent[leftIndex] + (startColumn - left) * firstStep;
                double secondValue = secondComponent[leftIndex] + (startColumn - left) * secondStep;
                double thirdValue = thirdComponent[leftIndex] + (startColumn - left) * thirdStep;
                for (int column = startColumn; column < endColumn; column += PaneManagerContextEditor.SaveLine(2677032))
                {
                    firstValue += firstStep;
                    secondValue += secondStep;
                    thirdValue += thirdStep;
                    pixel[redOffset] = (byte)(firstValue * PaneManagerContextEditor.AttachDrive(2676972) + PaneManagerContextEditor.AttachDrive(2676980));
                    pixel[greenOffset] = (byte)(secondValue * PaneManagerContextEditor.AttachDrive(2676988) + PaneManagerContextEditor.AttachDrive(2676996));
                    pixel[blueOffset] = (byte)(thirdValue * PaneManagerContextEditor.AttachDrive(2677004) + PaneManagerContextEditor.AttachDrive(2677012));
                    // Byte offset into the flat array: the pixel index row * width + column times
                    // the pixel size.
                    System.Buffer.BlockCopy(pixel, PaneManagerContextEditor.SaveLine(2677020), pixels, (row * width + column) * PaneManagerContextEditor.SaveLine(2677024), PaneManagerContextEditor.SaveLine(2677028));
                }
                row += PaneManagerContextEditor.SaveLine(2677036);
            }
        }
    }
}
