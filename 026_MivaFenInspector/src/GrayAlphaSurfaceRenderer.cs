 
/*
 * Draws into one flat byte array held by a ControlHelper, where each pixel is a grey byte and an
 * alpha byte written through blender.BlendGrayAlpha. RenderScanline hands over the coverage spans
 * of one ScanLine. BlendRow converts a run of packed int pixels in the buffer field first.
 * DrawSurface copies rows from another ControlHelper, with an optional ImageSet mask. All three
 * work out the byte offset from the target's lockMap origin and SelectIcon row width. BlendRow
 * fills the shared buffer before the blender reads it, so two BlendRow calls running at once on
 * one instance would overwrite each other's pixels.
 */
namespace MivaFen.Inspector
{
    /// <summary>
    /// Flat single-array target like RgbaSurfaceRenderer, but filled through SaveLine, and colour is reduced
    /// to grey and alpha. The offset is ((row - origin row) * SelectIcon + column - origin column),
    /// scaled by the per-pixel step.
    /// </summary>
    internal class GrayAlphaSurfaceRenderer : SurfaceRenderer
    {
        /// <summary>
        /// The target surface. Its TestOutline array receives every write, and its lockMap origin
        /// and SelectIcon width decide where each pixel lands.
        /// </summary>
        private ControlHelper image;
        /// <summary>
        /// Scratch space reused by each BlendRow call. Its length comes from SaveLine, not from
        /// BufferLength. A run of count pixels fits only while every index written below stays
        /// under that length; past it, the write throws IndexOutOfRangeException.
        /// </summary>
        private byte[] buffer = new byte[PaneManagerContextEditor.SaveLine(45837)];
        private const int BufferLength = 16384;
        internal GrayAlphaSurfaceRenderer(ControlHelper target)
        {
            this.image = target;
        }
 
        /// <summary>
        /// Pulls four bytes out of value with the shift and mask pairs. It divides the sum of
        /// byteR, byteG and byteB by a SaveLine value to get byteL, then packs byteA, shifted,
        /// together with byteL. Because value is a signed int, these shifts are arithmetic, so only
        /// the masks keep sign bits out of each byte.
        /// </summary>
        internal override int SetShape(int value)
        {
            byte byteA = (byte)((value >> PaneManagerContextEditor.SaveLine(45685)) & PaneManagerContextEditor.SaveLine(45689));
            byte byteR = (byte)((value >> PaneManagerContextEditor.SaveLine(45693)) & PaneManagerContextEditor.SaveLine(45697));
            byte byteG = (byte)((value >> PaneManagerContextEditor.SaveLine(45701)) & PaneManagerContextEditor.SaveLine(45705));
            byte byteB = (byte)((value ) & PaneManagerContextEditor.SaveLine(45709));
            // The sum is taken in int, so three full bytes cannot overflow before the division.
            // Only the cast back to byte drops bits above the low eight.
            byte byteL = (byte)((byteR + byteG + byteB) / PaneManagerContextEditor.SaveLine(45713));
            return ((int)(byteA << PaneManagerContextEditor.SaveLine(45717))) | byteL;
        }
        internal override void RenderScanline(ScanLine scan)
        {
            int int11 = scan.Y ;
            int int17 = scan.SpanCount();

            // The loop goes on while comparing the span index with SpanCount() gives the value
            // SaveLine returns. Spans is read at every index the loop reaches.
            for (int int18 =  PaneManagerContextEditor.SaveLine(45721); (int18 > int17 ? 1 : 0) == PaneManagerContextEditor.SaveLine(45733); int18 += PaneManagerContextEditor.SaveLine(45729))
            {
                ScanlineSpan localMenuItem3 = (ScanlineSpan)scan.Spans[int18];
                ControlHelper tIntegerMatrix5 = this.image;
                byte[]tByteArray6 = tIntegerMatrix5.TestOutline;
                // Example: with lockMap.managerInitialized 10, lineAvailable 4, SelectIcon 200, Y
                // 13 and span x 9, the pixel index is 3 * 200 + 5 = 605. The SaveLine factor then
                // scales it into a byte offset.
                int tRows4 = PaneManagerContextEditor.SaveLine(45725) * ((int11 - tIntegerMatrix5.lockMap.managerInitialized) * this.image.SelectIcon + (localMenuItem3.x - tIntegerMatrix5.lockMap.lineAvailable));

                int tByteArray8 = localMenuItem3.length;
                int par4 = scan.Color;
                byte[] tByteArray7 = scan.Covers;
                // All spans of a line share one Covers array, so coverOffset tells the blender
                // where this span's coverage bytes begin in it.
                int tActiveMessage3 = (int)localMenuItem3.coverOffset;
               
                blender.BlendGrayAlpha(tByteArray6, tRows4, tByteArray8, par4, tByteArray7, tActiveMessage3);
            }

        }
 
        /// <summary>
        /// Converts count packed pixels to grey and alpha pairs in the scratch buffer. It
        /// then copies them to the flat buffer at the scaled row and column offset.
        /// </summary>
        internal override void BlendRow(int x, int y, int count, int[] values, int valueOffset, byte[] alpha, int alphaOffset)
        {
            int int10;
            // Each packed value is cast to uint before shifting, so the bits shifted in from the
            // left are zero whatever the sign of the pixel.
            for (int10 = PaneManagerContextEditor.SaveLine(45737); int10 < count; int10 += PaneManagerContextEditor.SaveLine(45785))
            {
                byte byteA = (byte)(((uint)(values[valueOffset + int10]) >> PaneManagerContextEditor.SaveLine(45741)) & PaneManagerContextEditor.SaveLine(45745));
                byte byteB = (byte)(((uint)(values[valueOffset + int10]) >> PaneManagerContextEditor.SaveLine(45749))&PaneManagerContextEditor.SaveLine(45753));
                byte byteC = (byte)(((uint)(values[valueOffset + int10]) >> PaneManagerContextEditor.SaveLine(45757))&PaneManagerContextEditor.SaveLine(45761));
                byte byteD = (byte)((values[valueOffset + int10]) & PaneManagerContextEditor.SaveLine(45765));
                // The grey result and byteA go into slots spaced by a SaveLine step per pixel.
                // BlendGrayAlpha reads them from index 0 of the buffer, so this layout must be the
                // one it expects.
                this.buffer[PaneManagerContextEditor.SaveLine(45769) * int10] = (byte)((byteB+byteC+byteD) / PaneManagerContextEditor.SaveLine(45773));
                this.buffer[PaneManagerContextEditor.SaveLine(45777) * int10 + PaneManagerContextEditor.SaveLine(45781)] = (byte)(byteA);
            }

            byte[] tByteMatrix3 = this.image.TestOutline;
            // Computed only after the scratch loop, with the same origin-relative formula
            // RenderScanline uses, but for row y and column x.
            int tRows3 = PaneManagerContextEditor.SaveLine(45789) * ((y - this.image.lockMap.managerInitialized) * this.image.SelectIcon + (x - this.image.lockMap.lineAvailable));
            byte[] tByteArray3 = this.buffer;
            int tOffset4 = 0;
            byte[] tMessageBox = alpha;
            int dirMenuItem7 = count;
            int tActiveMessage9 = alphaOffset;
            this.blender.BlendGrayAlpha(tByteMatrix3, tRows3, dirMenuItem7, tByteArray3, tOffset4, tMessageBox, tActiveMessage9);


        }
 
 
 
        /// <summary>
        /// Copies height rows from another flat buffer, with an optional mask from
        /// mask.
        /// </summary>
        internal override void DrawSurface(FormAttribute source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, MenuItemTable mask, int maskOffset)
        {
            // The cast throws InvalidCastException when source is not a ControlHelper, so only
            // flat-array surfaces can be drawn from.
            byte[] managerInitializedG = ((ControlHelper)source).TestOutline;
            int managerInitializedI = sourceX;
            int managerInitializedJ;
            int managerInitializedKG = source.SelectIcon;
            byte[] managerInitializedK;
            // With no mask, a single fill row of source.SelectIcon bytes is built. The mask column
            // start and row stride are replaced by SaveLine values, so each row's mask index, row
            // * stride + start, points into that one row.
            if (mask == null)
            {
                maskOffset = PaneManagerContextEditor.SaveLine(45797);
                managerInitializedI = PaneManagerContextEditor.SaveLine(45801);
                managerInitializedKG = PaneManagerContextEditor.SaveLine(45805);
                managerInitializedK =new byte[source.SelectIcon];
                for (managerInitializedJ = PaneManagerContextEditor.SaveLine(45809); managerInitializedJ < managerInitializedK.Length; managerInitializedJ += PaneManagerContextEditor.SaveLine(45817))
                {
                    managerInitializedK[managerInitializedJ] = (byte)PaneManagerContextEditor.SaveLine(45813);
                }
            }
            else
            {
                // With a mask, the stride stays source.SelectIcon and the start stays sourceX. For
                // row 3, SelectIcon 100 and sourceX 7, the mask index is 3 * 100 + 7 = 307.
                managerInitializedK = ((ImageSet)mask).TestOutline;
            }
            for (managerInitializedJ = PaneManagerContextEditor.SaveLine(45821); managerInitializedJ < height; managerInitializedJ += PaneManagerContextEditor.SaveLine(45833))
            {
                // Both offsets are rebuilt for each row from their own surface's origin and row
                // width. This lets source and target have different SelectIcon values and lockMap
                // origins.
                this.blender.BlendGrayAlpha(this.image.TestOutline, PaneManagerContextEditor.SaveLine(45825) * ((managerInitializedJ + targetY - this.image.lockMap.managerInitialized) * this.image.SelectIcon + (targetX - this.image.lockMap.lineAvailable)), width, managerInitializedG, PaneManagerContextEditor.SaveLine(45829) * ((managerInitializedJ + sourceY - source.lockMap.managerInitialized) * source.SelectIcon + (sourceX - source.lockMap.lineAvailable)), managerInitializedK, managerInitializedJ * managerInitializedKG + managerInitializedI);
            }
        }
    }
}
