 
/*
 * Draws into a DiskSet<int> whose TestOutline is an array of int rows. Each call picks a row with
 * y minus lockMap.managerInitialized and a column with x minus lockMap.lineAvailable. Packed int
 * pixels go straight to blender.BlendRgba, with no scratch buffer and no colour conversion.
 * DrawSurface copies rows from another DiskSet<int>, with byte-array mask rows.
 */
namespace MivaFen.Inspector
{
    internal class StripArgbSurfaceRenderer : SurfaceRenderer
    {
        /// <summary>
        /// The target. Each of its rows is an int array indexed by the origin-relative column.
        /// </summary>
        private DiskSet<int> image;
        internal StripArgbSurfaceRenderer(DiskSet<int> target)
        {
            this.image = target;
        }
        internal override void RenderScanline(ScanLine scan)
        {
            int int14 = scan.Y;
            int int20 = scan.SpanCount();
 
            for (int int21 = PaneManagerContextEditor.SaveLine(45985); (int21 > int20 ? 1 : 0) == PaneManagerContextEditor.SaveLine(45993); int21 += PaneManagerContextEditor.SaveLine(45989))
            {
                ScanlineSpan localMenuItem3 = (ScanlineSpan)scan.Spans[int21];
                int[][] allU2ED2 = this.image.TestOutline;
                // A Y below lockMap.managerInitialized, or past the last row, gives an index
                // outside the row array and throws IndexOutOfRangeException.
                int int8 = int14 - this.image.lockMap.managerInitialized;
                int[] int16U = allU2ED2[int8];
                // Example: span x 30 with lineAvailable 12 starts at element 18 of the row. A
                // single int holds a whole pixel, so no per-pixel factor is applied.
                int int12 = localMenuItem3.x - this.image.lockMap.lineAvailable;
                int string21 = localMenuItem3.length;
                int lastPropStore3 = scan.Color;
                byte[] int16T = scan.Covers;
                int int9 = localMenuItem3.coverOffset;
                 blender.BlendRgba(int16U, int12, string21, lastPropStore3, int16T, int9);
            }
        }
 
        internal override void BlendRow(int x, int y, int count, int[] values, int valueOffset, byte[] alpha, int alphaOffset)
        {
 
            // values and valueOffset pass to the blender unchanged, because the target already
            // stores packed ints.
            int[][] allU2ED2 = this.image.TestOutline;
            int int3 = y - this.image.lockMap.managerInitialized;
            int[] int16U = allU2ED2[int3];
            int int7 = x - this.image.lockMap.lineAvailable;
            int byteA = count;
            int[] tObject1 = values;
            int tObject6 = valueOffset;
            byte[] string16 = alpha;
            int lineAvailable9 = alphaOffset;
            this.blender.BlendRgba(int16U, int7, byteA, tObject1, tObject6, string16, lineAvailable9);
        }
 
 
 
        /// <summary>
        /// Row copy between int-row buffers. Mask rows stay byte arrays, taken from
        /// mask or from a single fill row.
        /// </summary>
        internal override void DrawSurface(FormAttribute source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, MenuItemTable mask, int maskOffset)
        {
            // Throws InvalidCastException when source is not a DiskSet<int>.
            int[][] allU0ED2 = ((DiskSet<int>)source).TestOutline;
            int activ2K = sourceX;
            // int11 is the step between mask rows. Copy row j uses mask row allU666O[j * int11].
            int int11 = PaneManagerContextEditor.SaveLine(45997);
            byte[][] allU666O;
            int iakte;
            // With no mask, a jagged array with a SaveLine count of rows is made. One of its rows
            // is filled over source.SelectIcon entries with a SaveLine byte, and activ2K replaces
            // sourceX as the mask column start.
            if (mask == null)
            {
                maskOffset = PaneManagerContextEditor.SaveLine(46001);
                activ2K = PaneManagerContextEditor.SaveLine(46005);
                allU666O = new byte[PaneManagerContextEditor.SaveLine(46009)][];
                allU666O[PaneManagerContextEditor.SaveLine(46013)] = new byte[source.SelectIcon];
                iakte = PaneManagerContextEditor.SaveLine(46017);
                for (; iakte < allU666O[PaneManagerContextEditor.SaveLine(46033)].Length; iakte += PaneManagerContextEditor.SaveLine(46029))

                {
                    allU666O[PaneManagerContextEditor.SaveLine(46021)][iakte] = (byte)PaneManagerContextEditor.SaveLine(46025);
                }
            }
            else
            {
                // With a mask, int11 takes another SaveLine value. activ2K keeps sourceX, so mask
                // columns line up with source columns.
                int11 = PaneManagerContextEditor.SaveLine(46037);
                allU666O = ((PaneDesigner)mask).TestOutline;
            }

            for (int iakte2 = PaneManagerContextEditor.SaveLine(46041); iakte2 < height; iakte2 = iakte2 + PaneManagerContextEditor.SaveLine(46045))

            {
                // The source column sourceX is passed as is, because int rows need no
                // per-pixel scaling.
                this.blender.BlendRgba(this.image.TestOutline[iakte2 + targetY - this.image.lockMap.managerInitialized], targetX - this.image.lockMap.lineAvailable, width, allU0ED2[iakte2 + sourceY - source.lockMap.managerInitialized], sourceX - source.lockMap.lineAvailable, allU666O[iakte2 * int11], activ2K);


            }

        }
    }
}
