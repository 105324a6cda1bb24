 
/*
 * Draws into one flat byte array held by a ControlHelper, with each pixel reduced to grey through
 * blender.BlendGray. RenderScanline passes coverage spans, and BlendRow converts packed int pixels
 * in the buffer field before handing them on. DrawSurface copies rows from another ControlHelper,
 * with an optional ImageSet mask. Target offsets are the row relative to
 * lockMap.managerInitialized, times SelectIcon, plus the column relative to lockMap.lineAvailable.
 * No per-pixel factor is applied on the target side.
 */
namespace MivaFen.Inspector
{
    internal class GraySurfaceRenderer : SurfaceRenderer
    {
        /// <summary>
        /// The surface written to. Its lockMap origin and SelectIcon width turn each (x, y) into an
        /// index of TestOutline.
        /// </summary>
        private ControlHelper image;
        /// <summary>
        /// Scratch space refilled by every BlendRow call. Its length comes from SaveLine, and a
        /// count large enough to index past it throws IndexOutOfRangeException in the conversion
        /// loop.
        /// </summary>
        private byte[] buffer = new byte[PaneManagerContextEditor.SaveLine(45981)];
        private const int BufferLength = 16384;
        internal GraySurfaceRenderer(ControlHelper target)
        {
            this.image = target;
        }
 
        /// <summary>
        /// Splits value into byteA, byteR, byteG and byteB with shift and mask pairs, then divides
        /// the colour sum by a SaveLine value to get byteL. It returns byteA shifted back up, ORed
        /// with byteL. The shifts act on a signed int, so the masks alone keep sign bits out.
        /// </summary>
        internal override int SetShape(int value)
        {
            byte byteA = (byte)((value >> PaneManagerContextEditor.SaveLine(45841)) & PaneManagerContextEditor.SaveLine(45845));
            byte byteR = (byte)((value >> PaneManagerContextEditor.SaveLine(45849)) & PaneManagerContextEditor.SaveLine(45853));
            byte byteG = (byte)((value >> PaneManagerContextEditor.SaveLine(45857)) & PaneManagerContextEditor.SaveLine(45861));
            byte byteB = (byte)((value) & PaneManagerContextEditor.SaveLine(45865));
            // Adding three bytes gives an int, so the sum cannot wrap before the division. The
            // cast to byte keeps only the low eight bits of the quotient.
            byte byteL = (byte)((byteR + byteG + byteB) / PaneManagerContextEditor.SaveLine(45869));
            return ((int)(byteA << PaneManagerContextEditor.SaveLine(45873))) | byteL;
        }
        internal override void RenderScanline(ScanLine scan)
        {
            int int10 = scan.Y;
            int int16 = scan.SpanCount();

            // The loop continues while comparing the span index with SpanCount() yields the value
            // SaveLine returns.
            for (int int17 = PaneManagerContextEditor.SaveLine(45877); (int17 > int16 ? 1 : 0) == PaneManagerContextEditor.SaveLine(45885); int17 += PaneManagerContextEditor.SaveLine(45881))
            {
                ScanlineSpan localMenuItem3 = (ScanlineSpan)scan.Spans[int17];
                ControlHelper tIntegerMatrix5 = this.image;
                byte[]tByteMatrix7 = tIntegerMatrix5.TestOutline;
                int tInt10 = int10 - tIntegerMatrix5.lockMap.managerInitialized;
                int tRows4 = tInt10 * this.image.SelectIcon;
                int tinyOffset5 = localMenuItem3.x - tIntegerMatrix5.lockMap.lineAvailable;
                // Example: Y 20 with origin row 15, SelectIcon 64, and span x 10 with origin
                // column 2 give 5 * 64 + 8 = 328. That value is used directly as the index into
                // TestOutline.
                int tOffset3 = tRows4 + tinyOffset5;
                int tByteArray8 = localMenuItem3.length;
                int par4 = scan.Color;
                byte[] tByteArray7 = scan.Covers;
                // Spans of one line share scan.Covers, and coverOffset marks where this span's
                // coverage starts.
                int tActiveMessage3 = (int)localMenuItem3.coverOffset;
                blender.BlendGray(tByteMatrix7, tOffset3, tByteArray8, par4, tByteArray7, tActiveMessage3);
            }

        }
 
        internal override void BlendRow(int x, int y, int count, int[] values, int valueOffset, byte[] alpha, int alphaOffset)
        {
            int int7;
            // Packed values are cast to uint before each shift, so the high bits shifted in are
            // zero even for negative ints.
            for (int7 = PaneManagerContextEditor.SaveLine(45889); int7 < count; int7 += PaneManagerContextEditor.SaveLine(45937))
            {
                byte byteA = (byte)(((uint)(values[valueOffset + int7]) >> PaneManagerContextEditor.SaveLine(45893))&PaneManagerContextEditor.SaveLine(45897));
                byte byteB = (byte)(((uint)(values[valueOffset + int7])>>PaneManagerContextEditor.SaveLine(45901))&PaneManagerContextEditor.SaveLine(45905));
                byte byteC = (byte)(((uint)(values[valueOffset + int7]) >>PaneManagerContextEditor.SaveLine(45909))&PaneManagerContextEditor.SaveLine(45913));
                byte byteD = (byte)((values[valueOffset + int7]) &PaneManagerContextEditor.SaveLine(45917));
                // Grey and byteA are stored per pixel at slots spaced by a SaveLine step.
                // BlendGray reads the buffer from index 0 in that same layout.
                this.buffer[PaneManagerContextEditor.SaveLine(45921) * int7] = (byte)((byteB + byteC + byteD) / PaneManagerContextEditor.SaveLine(45925));
                this.buffer[PaneManagerContextEditor.SaveLine(45929) * int7 + PaneManagerContextEditor.SaveLine(45933)] = (byte)(byteA);
            }

            byte[] tByteMatrix2 = this.image.TestOutline;
            int tInt5 = y - this.image.lockMap.managerInitialized;
            int tRows2 = tInt5 * this.image.SelectIcon;
            int tinyOffset3 = x - this.image.lockMap.lineAvailable;
            // The destination offset is unscaled, and the scratch index below is zero, because the
            // scratch buffer is filled from its start.
            int tOffset2 = tRows2 + tinyOffset3;
            byte[] tByteArray2 = this.buffer;
            int tOffset3 = 0;
            byte[] tMessageBox = alpha;
            int tByteArray4 = count;
            int tActiveMessage9 = alphaOffset;
            this.blender.BlendGray(tByteMatrix2, tOffset2, tByteArray4, tByteArray2, tOffset3, tMessageBox, tActiveMessage9);
        }
 
 
 
        internal override void DrawSurface(FormAttribute source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, MenuItemTable mask, int maskOffset)
        {
            // Throws InvalidCastException when source is not a ControlHelper.
            byte[] managerInitializedG = ((ControlHelper)source).TestOutline;
            int managerInitializedI = sourceX;
            int managerInitializedJ;
            int managerInitializedKG = source.SelectIcon;
            byte[] managerInitializedK;
            // With no mask, a fill row of source.SelectIcon bytes stands in. The mask start and
            // row stride take SaveLine values, so row * stride + start stays inside that single
            // row.
            if (mask == null)
            {
                maskOffset = PaneManagerContextEditor.SaveLine(45945);
                managerInitializedI = PaneManagerContextEditor.SaveLine(45949);
                managerInitializedKG = PaneManagerContextEditor.SaveLine(45953);
                managerInitializedK =new byte[source.SelectIcon];
                // The bound source.SelectIcon equals the length of the array just allocated, so
                // every byte of the fill row is set.
                for (managerInitializedJ = PaneManagerContextEditor.SaveLine(45957); managerInitializedJ < source.SelectIcon; managerInitializedJ += PaneManagerContextEditor.SaveLine(45965))
                {
                    managerInitializedK[managerInitializedJ] = (byte)PaneManagerContextEditor.SaveLine(45961);
                }
            }
            else
            {
                // With a mask, the stride is source.SelectIcon and the start is sourceX. For row
                // 2, SelectIcon 50 and sourceX 4, the mask index is 2 * 50 + 4 = 104.
                managerInitializedK = ((ImageSet)mask).TestOutline;
            }
            for (managerInitializedJ = PaneManagerContextEditor.SaveLine(45969); managerInitializedJ < height; managerInitializedJ += PaneManagerContextEditor.SaveLine(45977))
            {
                // The target offset is the unscaled pixel index, as in the other methods here. The
                // source offset is multiplied by a SaveLine factor, and both are rebuilt for each
                // row from their own origins.
                this.blender.BlendGray(this.image.TestOutline, (managerInitializedJ + targetY - this.image.lockMap.managerInitialized) * this.image.SelectIcon + (targetX - this.image.lockMap.lineAvailable), width, managerInitializedG, PaneManagerContextEditor.SaveLine(45973) * ((managerInitializedJ + sourceY - source.lockMap.managerInitialized) * source.SelectIcon + (sourceX - source.lockMap.lineAvailable)), managerInitializedK, managerInitializedJ * managerInitializedKG + managerInitializedI);
            }
        }
    }
}
