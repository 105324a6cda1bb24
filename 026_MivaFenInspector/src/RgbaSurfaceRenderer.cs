 
namespace MivaFen.Inspector
{
    /// <summary>
    /// Fills spans and copies rows into a single flat byte buffer. Row r, column c of the target
    /// starts at (r - lockMap.managerInitialized) * SelectIcon + (c - lockMap.lineAvailable),
    /// scaled by a per-pixel step.
    /// </summary>
    internal class RgbaSurfaceRenderer : SurfaceRenderer
    {
        private ControlHelper image;
        /// <summary>
        /// Scratch buffer for one unpacked span in EditConfig. A span longer than this buffer can
        /// hold throws IndexOutOfRangeException on the write.
        /// </summary>
        private byte[] buffer = new byte[PaneManagerContextEditor.SaveLine(45341)];
        private const int BufferLength = 32768;
        internal RgbaSurfaceRenderer(ControlHelper target)
        {
            this.image = target;
        }
         
        /// <summary>
        /// Fills every span of the current scan line from the span list. Each span brings its own
        /// start column, coverage bytes and length. The colour data comes from the shared
        /// Color and Covers of the scan line.
        /// </summary>
        internal override void RenderScanline(ScanLine scan)
        {
            int int19 = scan.Y;
            int int20 = scan.SpanCount();

            // The loop runs from the first span index up to the count from SpanCount(). It stops
            // as soon as the comparison result no longer matches the value from SaveLine, so no
            // span past the count is read.
            for (int int21 = PaneManagerContextEditor.SaveLine(45213); (int21 > int20 ? 1 : 0) == PaneManagerContextEditor.SaveLine(45225); int21 += PaneManagerContextEditor.SaveLine(45221))
            {
                ScanlineSpan localMenuItem3 = (ScanlineSpan)scan.Spans[int21];
                ControlHelper tIntegerMatrix5 = this.image;
                byte[]tByteArray6 = tIntegerMatrix5.TestOutline;
                // Coordinates are absolute, and the buffer starts at lockMap. The origin is
                // subtracted first, so a row or column before the origin gives a negative offset
                // and throws.
                int tInt10 = int19 - tIntegerMatrix5.lockMap.managerInitialized;
                int tRows4 = tInt10 * this.image.SelectIcon;
                int tinyOffset5 = localMenuItem3.x - tIntegerMatrix5.lockMap.lineAvailable;
                // Example: row 12, origin row 10, stride 100, column 7, origin column 3 gives 2 *
                // 100 + 4 = 204, which is then scaled by the per-pixel step.
                int tOffset3 = ( tRows4 + tinyOffset5) * PaneManagerContextEditor.SaveLine(45217);
                int tByteArray8 = localMenuItem3.length;
                int par4 = scan.Color;
                byte[] tByteArray7 = scan.Covers;
                int tActiveMessage3 = (int)localMenuItem3.coverOffset;
                blender.BlendRgba(tByteArray6, tOffset3, tByteArray8, par4, tByteArray7, tActiveMessage3);
            }
        }
 
        /// <summary>
        /// Copies count packed int pixels, starting at values[valueOffset], into
        /// the target at (x, y). They are first split into separate
        /// bytes in the scratch buffer.
        /// </summary>
        internal override void BlendRow(int x, int y, int count, int[] values, int valueOffset, byte[] alpha, int alphaOffset)
        {
            
            int int14;
            // Each packed int becomes a group of bytes in the scratch buffer. The shift and mask
            // pairs pick which part of the int lands in which byte slot. The byte order written
            // here must match the order BlendRgba expects.
            for (int14 = PaneManagerContextEditor.SaveLine(45229); int14 < count; int14 += PaneManagerContextEditor.SaveLine(45289))
            {
                this.buffer[PaneManagerContextEditor.SaveLine(45233) * int14 + PaneManagerContextEditor.SaveLine(45237)] = (byte)(((uint)values[valueOffset + int14] >> PaneManagerContextEditor.SaveLine(45241)) & PaneManagerContextEditor.SaveLine(45245));
                this.buffer[PaneManagerContextEditor.SaveLine(45249) * int14 ] = (byte)(((uint)values[valueOffset + int14] >> PaneManagerContextEditor.SaveLine(45253)) & PaneManagerContextEditor.SaveLine(45257));
                this.buffer[PaneManagerContextEditor.SaveLine(45261) * int14 + PaneManagerContextEditor.SaveLine(45265)] = (byte)(((uint)values[valueOffset + int14] >> PaneManagerContextEditor.SaveLine(45269)) & PaneManagerContextEditor.SaveLine(45273));
                // The last channel needs no shift, only a mask. Unlike the lines above, it is not
                // cast to uint, which makes no difference once masked.
                this.buffer[PaneManagerContextEditor.SaveLine(45277) * int14 + PaneManagerContextEditor.SaveLine(45281)] = (byte)((values[valueOffset + int14] ) & PaneManagerContextEditor.SaveLine(45285));
            }
            // The scratch buffer is read from the start of the copied span, because the source
            // index was already applied while unpacking.
            this.blender.BlendRgba(this.image.TestOutline, PaneManagerContextEditor.SaveLine(45293) * ((y - this.image.lockMap.managerInitialized) * this.image.SelectIcon + (x - this.image.lockMap.lineAvailable)), count, this.buffer, 0, alpha, alphaOffset);
        }      
        /// <summary>
        /// Copies a block of height rows from another buffer of the same kind. When
        /// mask is supplied, each row is combined with a mask row from it.
        /// </summary>
        internal override void DrawSurface(FormAttribute source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, MenuItemTable mask, int maskOffset)
        {
            byte[] managerInitializedG = ((ControlHelper)source).TestOutline;
            int managerInitializedI = sourceX;
            int managerInitializedJ;
            int managerInitializedKG = source.SelectIcon;
            byte[] managerInitializedK;
            // With no mask, a single row filled with one value is built. The step and start are
            // replaced so that every source row reads this same row.
            if (mask == null)
            {
                maskOffset = PaneManagerContextEditor.SaveLine(45301);
                managerInitializedI = PaneManagerContextEditor.SaveLine(45305);
                managerInitializedKG = PaneManagerContextEditor.SaveLine(45309);
                // The row is as wide as the source stride. Any column the copy can reach therefore
                // exists in it.
                managerInitializedK =new byte[source.SelectIcon];
                for (managerInitializedJ = PaneManagerContextEditor.SaveLine(45313); managerInitializedJ < managerInitializedK.Length; managerInitializedJ += PaneManagerContextEditor.SaveLine(45321))
                {
                    managerInitializedK[managerInitializedJ] = (byte)PaneManagerContextEditor.SaveLine(45317);
                }
            }

            else
            {
                managerInitializedK = ((ImageSet)mask).TestOutline;
            }
            // Each row takes its destination offset from targetY plus the row index, and its
            // source offset from sourceY plus the row index. Both are relative to their own
            // buffer's lockMap origin and stride.
            for (managerInitializedJ = PaneManagerContextEditor.SaveLine(45325); managerInitializedJ < height; managerInitializedJ += PaneManagerContextEditor.SaveLine(45337))
            {
                this.blender.BlendRgba(this.image.TestOutline, PaneManagerContextEditor.SaveLine(45329) * ((managerInitializedJ + targetY - this.image.lockMap.managerInitialized) * this.image.SelectIcon + (targetX - this.image.lockMap.lineAvailable)), width, managerInitializedG, PaneManagerContextEditor.SaveLine(45333) * ((managerInitializedJ + sourceY - source.lockMap.managerInitialized) * source.SelectIcon + (sourceX - source.lockMap.lineAvailable)), managerInitializedK, managerInitializedJ * managerInitializedKG + managerInitializedI);
            }
        }
    }}
