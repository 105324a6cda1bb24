/*
 * Builds integer weight tables from filter curves and writes rasterized coverage or generated
 * colours into several kinds of pixel store. CommandManager sizes its short table from a filter's
 * radius and fills it symmetrically from the filter's weight function. It can then rebalance each
 * column until the column adds up to a fixed total. The SurfaceRenderer subclasses either blend
 * spans, rows and rectangles into packed, per-row or one-element-per-pixel images through a shared
 * BlendCompositor, or copy coverage bytes straight into mask images. PdfScanLineRenderer rewinds
 * the rasterizer, resets the scan to the outline's horizontal bounds, and hands each swept line to
 * a renderer, optionally after a PdfSpanGenerator has filled its Colors array. The last four
 * classes read per-pixel values from packed or one-byte-per-pixel sample rows.
 */
using System;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Keeps a table of short weights laid out as rows of a fixed stride. ReduceDialog sets how
    /// much of the table is live and JoinEmulator fills it, while callers read the row count
    /// through ExitAssistant and the table through EditSymbol.
    /// </summary>
    internal class CommandManager
    {
        internal const int lineAvailable = 14;
        internal const int managerInitialized = 16384;
        internal const int activeMessage = 16383;
        internal const int lastPropStore = 8;
        internal const int childVariable = 256;
        internal const int messageCollection = 255;
        private double support;
        /// <summary>
        /// Row count for the live region, set by ReduceDialog; the loops in AttachNetwork and
        /// JoinEmulator are bounded by it or by a shift of it.
        /// </summary>
        private uint size;
        private int offset;
        /// <summary>
        /// Only ever grown, so the array can be longer than the live region, and entries past that
        /// region keep values from earlier, larger fills.
        /// </summary>
        private short[] weights;

        internal CommandManager()
        {
            // Starts with a preallocated table so that small radii never force ReduceDialog to
            // reallocate.
            weights = new short[PaneManagerContextEditor.SaveLine(46641)];
        }

        internal uint ExitAssistant
        {
            get { return size; }
        }

        /// <summary>
        /// Returns the field itself rather than a copy, so callers see every later refill and
        /// normalization.
        /// </summary>
        internal short[] EditSymbol
        {
            get { return weights; }
        }

        /// <summary>
        /// Rebalances the table column by column so that each column's rows reach a fixed total,
        /// then rebuilds the mirrored half. For each column the rows are summed, and the inner loop
        /// ends only when that sum exactly equals the target. Otherwise every entry is rescaled by
        /// target/sum with a rounding offset, the remaining error is measured, and a fixed step is
        /// added to entries picked alternately on either side of the middle row. The column is then
        /// summed again and the loop repeats.
        /// </summary>
        internal void AttachNetwork()
        {
            int toggle = PaneManagerContextEditor.SaveLine(46425);
            for (uint column = (uint)PaneManagerContextEditor.SaveLine(46429); column < (uint)PaneManagerContextEditor.SaveLine(46557); column += (uint)PaneManagerContextEditor.SaveLine(46553))
            {
                for (; ; )
                {
                    // Column total over the live rows, read with the same row stride that later
                    // writes use.
                    int sum = PaneManagerContextEditor.SaveLine(46433);
                    for (uint row = (uint)PaneManagerContextEditor.SaveLine(46437); row < size; row += (uint)PaneManagerContextEditor.SaveLine(46445))
                        sum += weights[(int)row * PaneManagerContextEditor.SaveLine(46441) + (int)column];
                    // Exact equality is the only exit, so a column is left alone once its total
                    // matches the target.
                    if (sum == PaneManagerContextEditor.SaveLine(46449))
                        break;
                    // Scale that would bring the total to the target; because each product is
                    // truncated to short afterwards, the new total can still miss by a few units.
                    double factor = PaneManagerContextEditor.AttachDrive(46453) / sum;
                    sum = PaneManagerContextEditor.SaveLine(46461);
                    for (uint row = (uint)PaneManagerContextEditor.SaveLine(46465); row < size; row += (uint)PaneManagerContextEditor.SaveLine(46485))
                        sum += weights[(int)row * PaneManagerContextEditor.SaveLine(46469) + (int)column] =
                            (short)(weights[(int)row * PaneManagerContextEditor.SaveLine(46473) + (int)column] * factor + PaneManagerContextEditor.AttachDrive(46477));
                    // After this subtraction sum holds the signed residual between the rounded
                    // total and the target.
                    sum -= PaneManagerContextEditor.SaveLine(46489);
                    // The size and sign of the correction step depend on which side of a threshold
                    // the residual lies.
                    int step = sum > PaneManagerContextEditor.SaveLine(46493) ? PaneManagerContextEditor.SaveLine(46501) : PaneManagerContextEditor.SaveLine(46497);
                    // An empty table or a zero residual selects the alternate pass count for the
                    // correction loop.
                    int count = !(size == 0u || sum == 0) ? PaneManagerContextEditor.SaveLine(46509) : PaneManagerContextEditor.SaveLine(46505);
                    for (uint j = (uint)PaneManagerContextEditor.SaveLine(46513); j < count; j += (uint)PaneManagerContextEditor.SaveLine(46549))
                    {
                        // Flipping toggle on every pass alternates between an index above and an
                        // index below the midpoint row (size divided by a constant), and the
                        // distance grows with j.
                        toggle ^= PaneManagerContextEditor.SaveLine(46517);
                        uint index = toggle != 0
                            ? size / (uint)PaneManagerContextEditor.SaveLine(46529) + j / (uint)PaneManagerContextEditor.SaveLine(46533)
                            : size / (uint)PaneManagerContextEditor.SaveLine(46521) - j / (uint)PaneManagerContextEditor.SaveLine(46525);
                        int value = weights[(int)index * PaneManagerContextEditor.SaveLine(46537) + (int)column];
                        // Only entries below the limit are changed, and sum is updated along with
                        // each change so it tracks the column's running total.
                        if (value < PaneManagerContextEditor.SaveLine(46541))
                        {
                            weights[(int)index * PaneManagerContextEditor.SaveLine(46545) + (int)column] += (short)step;
                            sum += step;
                        }
                    }
                }
            }
            // Each entry at center+k is overwritten with the one at center−k, so the upper half
            // becomes a mirror of the lower half after normalization.
            uint center = size << PaneManagerContextEditor.SaveLine(46561);
            for (uint k = (uint)PaneManagerContextEditor.SaveLine(46565); k < center; k += (uint)PaneManagerContextEditor.SaveLine(46569))
                weights[(int)(center + k)] = weights[(int)(center - k)];
            // The entry just below the shifted size is copied into a fixed slot, so that slot
            // always carries the same value as the table's final entry.
            uint last = (size << PaneManagerContextEditor.SaveLine(46573)) - (uint)PaneManagerContextEditor.SaveLine(46577);
            weights[PaneManagerContextEditor.SaveLine(46581)] = weights[(int)last];
        }

        /// <summary>
        /// Size is the radius rounded up, times a scale factor. A radius of 2.1 therefore produces
        /// the same size as 3.0, since both round up to 3. The array is reallocated only when the
        /// required length exceeds the current one.
        /// </summary>
        internal void ReduceDialog(double radius)
        {
            support = radius;
            size = (uint)Math.Ceiling(radius) * (uint)PaneManagerContextEditor.SaveLine(46585);
            // offset is derived from the new size, so it is recomputed on every call, right after
            // size.
            offset = -((int)(size / (uint)PaneManagerContextEditor.SaveLine(46589)) - PaneManagerContextEditor.SaveLine(46593));
            uint length = size << PaneManagerContextEditor.SaveLine(46597);
            if (length > weights.Length)
                weights = new short[(int)length];
        }

        /// <summary>
        /// Sizes the table from filter.SaveLine, then evaluates filter.NavigateXmlFile at each
        /// offset k from the center and writes the scaled, truncated result to both center+k and
        /// center−k. The table is therefore symmetric before normalization. With normalize false,
        /// the raw values stay and column totals can differ from the target.
        /// </summary>
        internal void JoinEmulator(ReferenceType filter, bool normalize = true)
        {
            double radius = filter.SaveLine;
            ReduceDialog(radius);
            uint center = size << PaneManagerContextEditor.SaveLine(46601);
            for (uint k = (uint)PaneManagerContextEditor.SaveLine(46605); k < center; k += (uint)PaneManagerContextEditor.SaveLine(46625))
            {
                // Offsets from the center are turned into filter positions by dividing by a fixed
                // scale, so consecutive k values step through fractions of one unit of the
                // filter's radius.
                double position = k / PaneManagerContextEditor.AttachDrive(46609);
                double value = filter.NavigateXmlFile(position);
                // Both mirrored slots get the same value, and the cast to short drops the
                // fractional part of the scaled weight.
                weights[(int)(center + k)] = weights[(int)(center - k)] = (short)(value * PaneManagerContextEditor.AttachDrive(46617));
            }
            uint last = (size << PaneManagerContextEditor.SaveLine(46629)) - (uint)PaneManagerContextEditor.SaveLine(46633);
            // Same final-slot copy as at the end of AttachNetwork, done here so the raw table is
            // consistent even when normalization is skipped.
            weights[PaneManagerContextEditor.SaveLine(46637)] = weights[(int)last];
            if (normalize)
                AttachNetwork();
        }
    }

    /// <summary>
    /// Base filter shape: SaveLine returns the radius held in lineAvailable, which stays zero
    /// unless a subclass constructor sets it, and NavigateXmlFile maps a position to a weight. The
    /// base returns the position unchanged.
    /// </summary>
    internal class ReferenceType
    {
        protected double lineAvailable;

        public ReferenceType()
        {
        }

        internal double SaveLine
        {
            get { return lineAvailable; }
        }

        internal virtual double NavigateXmlFile(double position)
        {
            return position;
        }
    }

    /// <summary>
    /// Weight falls linearly with position, computed as a constant minus the position; the
    /// constructor sets the radius used by CommandManager.ReduceDialog.
    /// </summary>
    internal class FileService : ReferenceType
    {
        internal FileService()
        {
            lineAvailable = PaneManagerContextEditor.AttachDrive(46653);
        }

        internal override double NavigateXmlFile(double position)
        {
            return PaneManagerContextEditor.AttachDrive(46645) - position;
        }
    }

    /// <summary>
    /// Weight is a signed combination of four cube terms of shifted positions. Cube returns a fixed
    /// value at or below a threshold, so each term only starts to vary once its shifted position
    /// passes the threshold, which gives a piecewise cubic curve.
    /// </summary>
    internal class DeviceDesigner : ReferenceType
    {
        internal DeviceDesigner()
        {
            lineAvailable = PaneManagerContextEditor.AttachDrive(46733);
        }

        internal override double NavigateXmlFile(double position)
        {
            return PaneManagerContextEditor.AttachDrive(46661) * (Cube(position + PaneManagerContextEditor.AttachDrive(46669))
                - PaneManagerContextEditor.AttachDrive(46677) * Cube(position + PaneManagerContextEditor.AttachDrive(46685))
                + PaneManagerContextEditor.AttachDrive(46693) * Cube(position)
                - PaneManagerContextEditor.AttachDrive(46701) * Cube(position - PaneManagerContextEditor.AttachDrive(46709)));
        }

        private double Cube(double position)
        {
            return position <= PaneManagerContextEditor.AttachDrive(46717) ? PaneManagerContextEditor.AttachDrive(46725) : position * position * position;
        }
    }

    /// <summary>
    /// Blends into the byte array of a ControlHelper where each pixel takes several bytes. Every
    /// offset is ((y − lockMap.managerInitialized) × SelectIcon + (x − lockMap.lineAvailable))
    /// times a per-pixel multiplier, so coordinates are relative to the origin recorded in the
    /// image's lockMap.
    /// </summary>
    internal class RgbSurfaceRenderer : SurfaceRenderer
    {
        private ControlHelper image;
        /// <summary>
        /// Scratch row reused by every BlendRow call; its fixed length bounds how many pixels a
        /// single call can unpack.
        /// </summary>
        private byte[] buffer;
        private const int BufferLength = 16384;

        internal RgbSurfaceRenderer(ControlHelper target)
        {
            image = target;
            buffer = new byte[PaneManagerContextEditor.SaveLine(46385)];
        }

        internal override void RenderScanline(ScanLine scan)
        {
            int line = scan.Y;
            int last = scan.SpanCount();
            // The loop runs while the index has not passed the last run returned by SpanCount.
            // An empty scan line skips the loop entirely.
            for (int index = PaneManagerContextEditor.SaveLine(46257); (index > last ? 1 : 0) == PaneManagerContextEditor.SaveLine(46269); index += PaneManagerContextEditor.SaveLine(46265))
            {
                ScanlineSpan run = scan.Spans[index];
                // scan.Color is blended over run.length pixels, with per-pixel coverage read from
                // scan.Covers starting at this run's coverOffset.
                blender.BlendRgb(image.TestOutline, ((line - image.lockMap.managerInitialized) * image.SelectIcon +
                    (run.x - image.lockMap.lineAvailable)) * PaneManagerContextEditor.SaveLine(46261),
                    run.length, scan.Color, scan.Covers, run.coverOffset);
            }
        }

        /// <summary>
        /// Unpacks each packed int colour into separate bytes by shifting and masking, writing the
        /// components in interleaved order into the scratch buffer. It then blends the whole run
        /// with one BlendRgb call that uses the caller's alpha bytes as coverage.
        /// </summary>
        internal override void BlendRow(int x, int y, int count,
            int[] values, int valueOffset, byte[] alpha, int alphaOffset)
        {
            for (int t = PaneManagerContextEditor.SaveLine(46273); t < count; t += PaneManagerContextEditor.SaveLine(46333))
            {
                buffer[PaneManagerContextEditor.SaveLine(46277) * t + PaneManagerContextEditor.SaveLine(46281)] = (byte)(values[valueOffset + t] >> PaneManagerContextEditor.SaveLine(46285) & PaneManagerContextEditor.SaveLine(46289));
                buffer[PaneManagerContextEditor.SaveLine(46293) * t] = (byte)(values[valueOffset + t] >> PaneManagerContextEditor.SaveLine(46297) & PaneManagerContextEditor.SaveLine(46301));
                buffer[PaneManagerContextEditor.SaveLine(46305) * t + PaneManagerContextEditor.SaveLine(46309)] = (byte)(values[valueOffset + t] >> PaneManagerContextEditor.SaveLine(46313) & PaneManagerContextEditor.SaveLine(46317));
                buffer[PaneManagerContextEditor.SaveLine(46321) * t + PaneManagerContextEditor.SaveLine(46325)] = (byte)(values[valueOffset + t] & PaneManagerContextEditor.SaveLine(46329));
            }
            blender.BlendRgb(image.TestOutline, ((y - image.lockMap.managerInitialized) * image.SelectIcon
                + (x - image.lockMap.lineAvailable)) * PaneManagerContextEditor.SaveLine(46337), count, buffer,
                0, alpha, alphaOffset);
        }

        /// <summary>
        /// Copies a rectangle from another ControlHelper row by row. Source and target offsets each
        /// subtract their own lockMap origin and use their own stride, so the two images can differ
        /// in origin and width.
        /// </summary>
        internal override void DrawSurface(FormAttribute source, int sourceX, int sourceY, int width, int height,
            int targetX, int targetY, MenuItemTable mask, int maskOffset)
        {
            // The as-cast yields null when source is not a ControlHelper, so callers must pass the
            // matching image type.
            byte[] sourceData = (source as ControlHelper).TestOutline;
            int maskStart = sourceX;
            int maskStride = source.SelectIcon;
            byte[] maskData;
            // With no mask, a single row as wide as the source is filled with one constant
            // coverage value, and maskStart and maskStride are replaced with fixed values used to
            // index that row.
            if (mask == null)
            {
                maskOffset = PaneManagerContextEditor.SaveLine(46345);
                maskStart = PaneManagerContextEditor.SaveLine(46349);
                maskStride = PaneManagerContextEditor.SaveLine(46353);
                maskData = new byte[source.SelectIcon];
                for (int x = PaneManagerContextEditor.SaveLine(46357); x < source.SelectIcon; x += PaneManagerContextEditor.SaveLine(46365))
                    maskData[x] = (byte)PaneManagerContextEditor.SaveLine(46361);
            }
            else
            {
                // A supplied mask must be an ImageSet; it is indexed with the source's stride and
                // sourceX, so the mask is expected to share the source's geometry.
                maskData = (mask as ImageSet).TestOutline;
            }
            for (int row = PaneManagerContextEditor.SaveLine(46369); row < height; row += PaneManagerContextEditor.SaveLine(46381))
            {
                blender.BlendRgb(image.TestOutline, ((row + targetY - image.lockMap.managerInitialized) * image.SelectIcon
                    + (targetX - image.lockMap.lineAvailable)) * PaneManagerContextEditor.SaveLine(46373), width, sourceData,
                    ((row + sourceY - source.lockMap.managerInitialized) * source.SelectIcon + (sourceX - source.lockMap.lineAvailable)) * PaneManagerContextEditor.SaveLine(46377),
                    maskData, row * maskStride + maskStart);
            }
        }
    }

    /// <summary>
    /// This is the base target for row writes. It has no effect by default, and GetMaskSurface
    /// returns null when the target carries no mask image.
    /// </summary>
    internal class SurfaceRenderer
    {
        /// <summary>
        /// Compositor used by all the subclasses for blending; it is not set here, so it has to be
        /// assigned before any render call reaches a blending subclass.
        /// </summary>
        internal BlendCompositor blender;

        public SurfaceRenderer()
        {
        }

        internal virtual void RenderScanline(ScanLine scan)
        {
        }

        internal virtual void BlendRow(int x, int y, int count,
            int[] values, int valueOffset, byte[] alpha, int alphaOffset)
        {
        }

        internal virtual void DrawSurface(FormAttribute source, int sourceX, int sourceY, int width, int height,
            int targetX, int targetY, MenuItemTable mask, int maskOffset)
        {
        }

        internal virtual MenuItemTable GetMaskSurface()
        {
            return null;
        }

        internal virtual int SetShape(int value)
        {
            return value;
        }
    }

    /// <summary>
    /// Same origin-relative addressing as RgbSurfaceRenderer, but over an int array with one
    /// element per pixel. Offsets are therefore not multiplied, and BlendRow passes the packed
    /// values straight through without a scratch buffer.
    /// </summary>
    internal class ArgbSurfaceRenderer : SurfaceRenderer
    {
        private ControlSerializer image;

        internal ArgbSurfaceRenderer(ControlSerializer target)
        {
            image = target;
        }

        internal override void RenderScanline(ScanLine scan)
        {
            int line = scan.Y;
            int last = scan.SpanCount();
            for (int index = PaneManagerContextEditor.SaveLine(46049); (index > last ? 1 : 0) == PaneManagerContextEditor.SaveLine(46057); index += PaneManagerContextEditor.SaveLine(46053))
            {
                ScanlineSpan run = scan.Spans[index];
                blender.BlendRgba(image.TestOutline, (line - image.lockMap.managerInitialized) * image.SelectIcon +
                    (run.x - image.lockMap.lineAvailable), run.length, scan.Color,
                    scan.Covers, run.coverOffset);
            }
        }

        internal override void BlendRow(int x, int y, int count,
            int[] values, int valueOffset, byte[] alpha, int alphaOffset)
        {
            blender.BlendRgba(image.TestOutline, (y - image.lockMap.managerInitialized) * image.SelectIcon +
                (x - image.lockMap.lineAvailable), count, values, valueOffset, alpha, alphaOffset);
        }

        internal override void DrawSurface(FormAttribute source, int sourceX, int sourceY, int width, int height,
            int targetX, int targetY, MenuItemTable mask, int maskOffset)
        {
            // The as-cast yields null unless source is a ControlSerializer, so source and target
            // must be of the same image kind.
            int[] sourceData = (source as ControlSerializer).TestOutline;
            int maskStart = sourceX;
            int maskStride = source.SelectIcon;
            byte[] maskData;
            if (mask == null)
            {
                maskOffset = PaneManagerContextEditor.SaveLine(46061);
                maskStart = PaneManagerContextEditor.SaveLine(46065);
                maskStride = PaneManagerContextEditor.SaveLine(46069);
                maskData = new byte[source.SelectIcon];
                for (int x = PaneManagerContextEditor.SaveLine(46073); x < source.SelectIcon; x += PaneManagerContextEditor.SaveLine(46081))
                    maskData[x] = (byte)PaneManagerContextEditor.SaveLine(46077);
            }
            else
            {
                maskData = (mask as ImageSet).TestOutline;
            }
            for (int row = PaneManagerContextEditor.SaveLine(46085); row < height; row += PaneManagerContextEditor.SaveLine(46089))
            {
                // Unlike the RGB version, the source offset adds sourceX directly instead of
                // scaling a parenthesized sum, because each pixel is one int.
                blender.BlendRgba(image.TestOutline, (row + targetY - image.lockMap.managerInitialized) * image.SelectIcon +
                    (targetX - image.lockMap.lineAvailable), width, sourceData,
                    (row + sourceY - source.lockMap.managerInitialized) * source.SelectIcon + sourceX - source.lockMap.lineAvailable,
                    maskData, row * maskStride + maskStart);
            }
        }
    }

    /// <summary>
    /// Copies rasterized coverage byte for byte into an ImageSet, so the image ends up holding the
    /// shape's coverage rather than blended colour. GetMaskSurface exposes that image so it can
    /// later serve as the mask argument of DrawSurface.
    /// </summary>
    internal class MaskSurfaceRenderer : SurfaceRenderer
    {
        private ImageSet image;

        internal MaskSurfaceRenderer(ImageSet target)
        {
            image = target;
        }

        internal override MenuItemTable GetMaskSurface()
        {
            return image;
        }

        internal override void RenderScanline(ScanLine scan)
        {
            int line = scan.Y;
            int last = scan.SpanCount();
            for (int index = PaneManagerContextEditor.SaveLine(46093); (index > last ? 1 : 0) == PaneManagerContextEditor.SaveLine(46101); index += PaneManagerContextEditor.SaveLine(46097))
            {
                ScanlineSpan run = scan.Spans[index];
                // BlockCopy counts bytes; both covers and the mask hold one byte per pixel, so
                // run.length bytes cover exactly run.length pixels.
                Buffer.BlockCopy(scan.Covers, run.coverOffset, image.TestOutline,
                    (line - image.lockMap.managerInitialized) * image.SelectIcon + (run.x - image.lockMap.lineAvailable),
                    run.length);
            }
        }
    }

    /// <summary>
    /// Targets a jagged byte array with one array per scan line. y picks the row array after
    /// subtracting lockMap.managerInitialized, and only x contributes to the offset within it.
    /// </summary>
    internal class StripRgbSurfaceRenderer : SurfaceRenderer
    {
        private DiskSet<byte> planes;
        private byte[] buffer;
        private const int BufferLength = 65536;

        internal StripRgbSurfaceRenderer(DiskSet<byte> target)
        {
            planes = target;
            // Scratch row shared by BlendRow calls, sized larger than the packed RGB renderer's
            // buffer.
            buffer = new byte[PaneManagerContextEditor.SaveLine(46253)];
        }

        internal override void RenderScanline(ScanLine scan)
        {
            int line = scan.Y;
            int last = scan.SpanCount();
            for (int index = PaneManagerContextEditor.SaveLine(46105); (index > last ? 1 : 0) == PaneManagerContextEditor.SaveLine(46117); index += PaneManagerContextEditor.SaveLine(46113))
            {
                ScanlineSpan run = scan.Spans[index];
                blender.BlendRgb(planes.TestOutline[line - planes.lockMap.managerInitialized],
                    (run.x - planes.lockMap.lineAvailable) * PaneManagerContextEditor.SaveLine(46109),
                    run.length, scan.Color, scan.Covers, run.coverOffset);
            }
        }

        internal override void BlendRow(int x, int y, int count,
            int[] values, int valueOffset, byte[] alpha, int alphaOffset)
        {
            for (int t = PaneManagerContextEditor.SaveLine(46121); t < count; t += PaneManagerContextEditor.SaveLine(46181))
            {
                buffer[PaneManagerContextEditor.SaveLine(46125) * t + PaneManagerContextEditor.SaveLine(46129)] = (byte)(values[valueOffset + t] >> PaneManagerContextEditor.SaveLine(46133) & PaneManagerContextEditor.SaveLine(46137));
                buffer[PaneManagerContextEditor.SaveLine(46141) * t] = (byte)(values[valueOffset + t] >> PaneManagerContextEditor.SaveLine(46145) & PaneManagerContextEditor.SaveLine(46149));
                buffer[PaneManagerContextEditor.SaveLine(46153) * t + PaneManagerContextEditor.SaveLine(46157)] = (byte)(values[valueOffset + t] >> PaneManagerContextEditor.SaveLine(46161) & PaneManagerContextEditor.SaveLine(46165));
                buffer[PaneManagerContextEditor.SaveLine(46169) * t + PaneManagerContextEditor.SaveLine(46173)] = (byte)(values[valueOffset + t] & PaneManagerContextEditor.SaveLine(46177));
            }
            blender.BlendRgb(planes.TestOutline[y - planes.lockMap.managerInitialized],
                (x - planes.lockMap.lineAvailable) * PaneManagerContextEditor.SaveLine(46185), count, buffer,
                0, alpha, alphaOffset);
        }

        internal override void DrawSurface(FormAttribute source, int sourceX, int sourceY, int width, int height,
            int targetX, int targetY, MenuItemTable mask, int maskOffset)
        {
            // The as-cast requires a DiskSet<byte> source; each source row is a separate array
            // indexed by row + sourceY minus the source origin.
            byte[][] sourceData = (source as DiskSet<byte>).TestOutline;
            int maskStart = sourceX;
            int maskStride = PaneManagerContextEditor.SaveLine(46193);
            byte[][] maskData;
            if (mask == null)
            {
                maskOffset = PaneManagerContextEditor.SaveLine(46197);
                maskStart = PaneManagerContextEditor.SaveLine(46201);
                // With no mask, a small array of row arrays is built and one of its rows is filled
                // with constant coverage as wide as the source, replacing the per-row mask data.
                maskData = new byte[PaneManagerContextEditor.SaveLine(46205)][];
                maskData[PaneManagerContextEditor.SaveLine(46209)] = new byte[source.SelectIcon];
                for (int x = PaneManagerContextEditor.SaveLine(46213); x < maskData[PaneManagerContextEditor.SaveLine(46229)].Length; x += PaneManagerContextEditor.SaveLine(46225))
                    maskData[PaneManagerContextEditor.SaveLine(46217)][x] = (byte)PaneManagerContextEditor.SaveLine(46221);
            }
            else
            {
                // A supplied mask must be a PaneDesigner, and the stride is switched so that row ×
                // maskStride selects that mask's row array.
                maskStride = PaneManagerContextEditor.SaveLine(46233);
                maskData = (mask as PaneDesigner).TestOutline;
            }
            for (int row = PaneManagerContextEditor.SaveLine(46237); row < height; row += PaneManagerContextEditor.SaveLine(46249))
            {
                blender.BlendRgb(planes.TestOutline[row + targetY - planes.lockMap.managerInitialized],
                    (targetX - planes.lockMap.lineAvailable) * PaneManagerContextEditor.SaveLine(46241), width,
                    sourceData[row + sourceY - source.lockMap.managerInitialized], (sourceX - source.lockMap.lineAvailable) * PaneManagerContextEditor.SaveLine(46245),
                    maskData[row * maskStride], maskStart);
            }
        }
    }

    /// <summary>
    /// Connects a rasterizer, a reused ScanLine, a target renderer and optionally a span generator.
    /// Colors is the scratch array that Generate fills and BlendRow reads, so it must hold the
    /// widest span starting from the offset both calls use.
    /// </summary>
    internal class PdfScanLineRenderer
    {
        internal int[] Colors;

        internal PdfScanLineRenderer(int[] values)
        {
            Colors = values;
        }

        /// <summary>
        /// Solid fill path: the renderer's own RenderScanline applies the scan's single colour, and
        /// flag is forwarded to SweepScanLine unchanged.
        /// </summary>
        internal void RenderSolid(PdfRasterizer rasterizer, ScanLine scan, SurfaceRenderer target,
            bool flag)
        {
            // Nothing is drawn unless RewindScanLines succeeds. A scan is then set up for the
            // rasterizer's bounds before rows are pulled.
            if (rasterizer.RewindScanLines())
            {
                scan.Reset(rasterizer.outline.minX, rasterizer.outline.maxX, null);
                // Each scan line from SweepScanLine is handed to the target before the next one is
                // fetched, because the same scan object is reused.
                while (rasterizer.SweepScanLine(scan, flag))
                    target.RenderScanline(scan);
            }
        }

        /// <summary>
        /// Generated fill path: same rewind and sweep as RenderSolid, but with a fixed sweep flag,
        /// and each line's colours come from the generator through RenderSpans.
        /// </summary>
        internal void Render(PdfRasterizer rasterizer, ScanLine scan, SurfaceRenderer target,
            PdfSpanGenerator generator)
        {
            if (rasterizer.RewindScanLines())
            {
                scan.Reset(rasterizer.outline.minX, rasterizer.outline.maxX, null);
                // Prepare runs once per fill, before the first line is produced.
                generator.Prepare();
                while (rasterizer.SweepScanLine(scan, PaneManagerContextEditor.SaveLine(46389) != 0))
                    RenderSpans(scan, target, generator);
            }
        }

        /// <summary>
        /// Walks the spans of one line; each span's colours are produced and blended before the
        /// next span overwrites Colors.
        /// </summary>
        internal void RenderSpans(ScanLine scan, SurfaceRenderer target, PdfSpanGenerator generator)
        {
            int line = scan.Y;
            for (int last = scan.SpanCount(), index = PaneManagerContextEditor.SaveLine(46393); (index > last ? 1 : 0) == PaneManagerContextEditor.SaveLine(46409); index += PaneManagerContextEditor.SaveLine(46405))
            {
                // The values array is filled for this run first and then written, so
                // Generate must complete before BlendRow reads the array.
                generator.Generate(Colors, PaneManagerContextEditor.SaveLine(46397), scan.Spans[index].x,
                    line, scan.Spans[index].length);
                target.BlendRow(scan.Spans[index].x, line, scan.Spans[index].length,
                    Colors, PaneManagerContextEditor.SaveLine(46401), scan.Covers, scan.Spans[index].coverOffset);
            }
        }
    }

    internal class StripMaskSurfaceRenderer : SurfaceRenderer
    {
        private PaneDesigner image;

        internal StripMaskSurfaceRenderer(PaneDesigner target)
        {
            image = target;
        }

        internal override MenuItemTable GetMaskSurface()
        {
            return image;
        }

        internal override void RenderScanline(ScanLine scan)
        {
            int line = scan.Y;
            int last = scan.SpanCount();
            for (int index = PaneManagerContextEditor.SaveLine(46413); (index > last ? 1 : 0) == PaneManagerContextEditor.SaveLine(46421); index += PaneManagerContextEditor.SaveLine(46417))
            {
                ScanlineSpan run = scan.Spans[index];
                Buffer.BlockCopy(scan.Covers, run.coverOffset, image.TestOutline[line - image.lockMap.managerInitialized],
                    run.x - image.lockMap.lineAvailable, run.length);
            }
        }
    }

    /// <summary>
    /// Base colour generator whose Prepare and Generate do nothing. A bare instance leaves Colors
    /// untouched, so BlendRow then blends whatever values the array already held.
    /// </summary>
    internal class PdfSpanGenerator
    {
        protected const int lineAvailable = 256;
        protected const int managerInitialized = 8;
        protected const int activeMessage = 255;
        protected SpanInterpolator interpolator;
        protected StubDictionary source;
        protected int messageCollection;
        protected int activeManager;
        protected double addressAvailable;
        protected double lockMap;
        protected int rootUri;
        protected byte currentName;

        internal PdfSpanGenerator(StubDictionary info, SpanInterpolator table, byte mode)
        {
            source = info;
            interpolator = table;
            currentName = mode;
            // Both double fields and both int fields start from shared constants, so derived
            // generators begin from the same state.
            addressAvailable = lockMap = PaneManagerContextEditor.AttachDrive(46741);
            messageCollection = activeManager = PaneManagerContextEditor.SaveLine(46749);
        }

        internal SpanInterpolator Interpolator
        {
            get { return interpolator; }
            set { interpolator = value; }
        }

        internal StubDictionary Source
        {
            get { return source; }
        }

        internal virtual void Prepare()
        {
        }

        /// <summary>
        /// Subclasses write count values into values from offset onward for pixels starting at (x,
        /// y) on row y.
        /// </summary>
        internal virtual void Generate(int[] values, int offset, int x, int y, int count)
        {
        }
    }

    /// <summary>
    /// Reads per-pixel values packed several to a byte. bitsPerValue comes from
    /// info.DetachRegistry, and valuesPerByte is a constant divided by it. Each bit depth the
    /// switch handles gets its own mask and a byte count per row computed from info.SaveAspect,
    /// while any other depth gets only a mask.
    /// </summary>
    internal class DomainDictionary : XmlFileInfo
    {
        private int mask;
        private int valuesPerByte;
        private int rowLength;
        private int bitsPerValue;

        internal DomainDictionary(StubDictionary info, SpanInterpolator table,
            byte[] data, byte mode)
            : base(info, table, data, mode)
        {
            rootUri = PaneManagerContextEditor.SaveLine(46765);
            bitsPerValue = info.DetachRegistry;
            valuesPerByte = PaneManagerContextEditor.SaveLine(46769) / bitsPerValue;
            switch (bitsPerValue - PaneManagerContextEditor.SaveLine(46773))
            {
                case 0:
                    mask = PaneManagerContextEditor.SaveLine(46777);
                    rowLength = (info.SaveAspect + PaneManagerContextEditor.SaveLine(46781)) / PaneManagerContextEditor.SaveLine(46785);
                    break;
                case 1:
                    mask = PaneManagerContextEditor.SaveLine(46789);
                    rowLength = (info.SaveAspect + PaneManagerContextEditor.SaveLine(46793)) / PaneManagerContextEditor.SaveLine(46797);
                    break;
                case 3:
                    mask = PaneManagerContextEditor.SaveLine(46801);
                    rowLength = (info.SaveAspect + PaneManagerContextEditor.SaveLine(46805)) / PaneManagerContextEditor.SaveLine(46809);
                    break;
                default:
                    mask = PaneManagerContextEditor.SaveLine(46813);
                    break;
            }
        }

        /// <summary>
        /// Byte index is y × rowLength + x / valuesPerByte, and position is x % valuesPerByte
        /// within that byte. The shift drops by bitsPerValue as position rises, so lower x values
        /// come from higher bits. For example, x = valuesPerByte + 1 reads the second byte of the
        /// row at position 1, one field below position 0.
        /// </summary>
        internal override int SelectProcess(int x, int y)
        {
            // The sample rows come from a fixed entry of the source's ClearResource table, not
            // from the data array passed to the constructor.
            byte[] row = (source.DetachVector as CommandQueue).ClearResource[PaneManagerContextEditor.SaveLine(46753)];
            int index = y * rowLength + x / valuesPerByte;
            int position = x % valuesPerByte;
            int shift = (valuesPerByte - PaneManagerContextEditor.SaveLine(46757) - position) * bitsPerValue;
            return row[index] >> (shift & PaneManagerContextEditor.SaveLine(46761)) & mask;
        }
    }

    /// <summary>
    /// Same packed-value decoding as DomainDictionary, built on ContextScope instead of
    /// XmlFileInfo.
    /// </summary>
    internal class DeviceEditor : ContextScope
    {
        private int mask;
        private int valuesPerByte;
        private int rowLength;
        private int bitsPerValue;

        internal DeviceEditor(StubDictionary info, SpanInterpolator table,
            byte[] data, byte mode)
            : base(info, table, data, mode)
        {
            rootUri = PaneManagerContextEditor.SaveLine(46829);
            bitsPerValue = info.DetachRegistry;
            valuesPerByte = PaneManagerContextEditor.SaveLine(46833) / bitsPerValue;
            switch (bitsPerValue - PaneManagerContextEditor.SaveLine(46837))
            {
                case 0:
                    mask = PaneManagerContextEditor.SaveLine(46841);
                    rowLength = (info.SaveAspect + PaneManagerContextEditor.SaveLine(46845)) / PaneManagerContextEditor.SaveLine(46849);
                    break;
                case 1:
                    mask = PaneManagerContextEditor.SaveLine(46853);
                    rowLength = (info.SaveAspect + PaneManagerContextEditor.SaveLine(46857)) / PaneManagerContextEditor.SaveLine(46861);
                    break;
                case 3:
                    mask = PaneManagerContextEditor.SaveLine(46865);
                    rowLength = (info.SaveAspect + PaneManagerContextEditor.SaveLine(46869)) / PaneManagerContextEditor.SaveLine(46873);
                    break;
                default:
                    mask = PaneManagerContextEditor.SaveLine(46877);
                    break;
            }
        }

        /// <summary>
        /// Same arithmetic as DomainDictionary.SelectProcess: locate the byte by row length and
        /// values per byte, then shift and mask out the field for x.
        /// </summary>
        internal override int SelectProcess(int x, int y)
        {
            byte[] row = (source.DetachVector as CommandQueue).ClearResource[PaneManagerContextEditor.SaveLine(46817)];
            int index = y * rowLength + x / valuesPerByte;
            int position = x % valuesPerByte;
            int shift = (valuesPerByte - PaneManagerContextEditor.SaveLine(46821) - position) * bitsPerValue;
            return row[index] >> (shift & PaneManagerContextEditor.SaveLine(46825)) & mask;
        }
    }

    /// <summary>
    /// One byte per pixel: the value is read at y × source.SaveAspect + x from a fixed entry of
    /// ClearResource, with no unpacking.
    /// </summary>
    internal class Editor : XmlFileInfo
    {
        internal Editor(StubDictionary info, SpanInterpolator table, byte mode)
            : base(info, table, info.ViewVector, mode)
        {
            rootUri = PaneManagerContextEditor.SaveLine(46885);
        }

        internal override int SelectProcess(int x, int y)
        {
            byte[] row = (source.DetachVector as CommandQueue).ClearResource[PaneManagerContextEditor.SaveLine(46881)];
            return row[y * source.SaveAspect + x];
        }
    }

    /// <summary>
    /// Same one-byte-per-pixel lookup as Editor, built on ContextScope.
    /// </summary>
    internal class FileQueue : ContextScope
    {
        internal FileQueue(StubDictionary info, SpanInterpolator table, byte mode)
            : base(info, table, info.ViewVector, mode)
        {
            rootUri = PaneManagerContextEditor.SaveLine(46893);
        }

        internal override int SelectProcess(int x, int y)
        {
            byte[] row = (source.DetachVector as CommandQueue).ClearResource[PaneManagerContextEditor.SaveLine(46889)];
            return row[y * source.SaveAspect + x];
        }
    }
}
