 
/*
 * Draws into a PaneDesigner whose TestOutline is an array of byte rows, one grey byte per pixel,
 * through blender.BlendGray. RenderScanline and BlendRow pick the row with y minus
 * lockMap.managerInitialized and use x minus lockMap.lineAvailable as the column. BlendRow first
 * turns packed ints into the buffer field. DrawSurface reads its source as a SymbolFactory, and
 * only the source column is multiplied by a SaveLine step.
 */
namespace MivaFen.Inspector
{
    internal class StripGraySurfaceRenderer : SurfaceRenderer
    {
        /// <summary>
        /// The target. Its rows are indexed directly by the origin-relative column.
        /// </summary>
        private PaneDesigner image;
        /// <summary>
        /// Scratch space for BlendRow, with its length from SaveLine. A count that would index past
        /// it throws IndexOutOfRangeException.
        /// </summary>
        private byte[] buffer = new byte[PaneManagerContextEditor.SaveLine(45681)];
        private const int BufferLength = 65536;
        internal StripGraySurfaceRenderer(PaneDesigner target)
        {
            this.image = target;
        }
 
        /// <summary>
        /// Splits value into byteA, byteR, byteG and byteB with shift and mask pairs, divides the
        /// colour sum by a SaveLine value to get byteL, and returns byteA shifted up, ORed with
        /// byteL. The signed shifts are arithmetic, so the masks keep sign bits out.
        /// </summary>
        internal override int SetShape(int value)
        {
            byte byteA = (byte)((value >> PaneManagerContextEditor.SaveLine(45521)) & PaneManagerContextEditor.SaveLine(45525));
            byte byteR = (byte)((value >> PaneManagerContextEditor.SaveLine(45529)) & PaneManagerContextEditor.SaveLine(45533));
            byte byteG = (byte)((value >> PaneManagerContextEditor.SaveLine(45537)) & PaneManagerContextEditor.SaveLine(45541));
            byte byteB = (byte)((value) & PaneManagerContextEditor.SaveLine(45545));
            // The sum is an int, so it cannot wrap before dividing. The cast keeps the low eight
            // bits.
            byte byteL = (byte)((byteR + byteG + byteB) / PaneManagerContextEditor.SaveLine(45549));
            return ((int)(byteA << PaneManagerContextEditor.SaveLine(45553))) | byteL;
        }
        /// <summary>
        /// Span fill for one scan line. The row array is chosen from Y relative to
        /// lockMap. Each span's start column is made relative to the origin column without scaling.
        /// </summary>
        internal override void RenderScanline(ScanLine scan)
        {
            int int11 = scan.Y;
            int int17 = scan.SpanCount();
 
            // Continues while comparing the span index with SpanCount() gives the SaveLine value.
            for (int int18 = PaneManagerContextEditor.SaveLine(45557); (int18 > int17 ? 1 : 0) == PaneManagerContextEditor.SaveLine(45565); int18 += PaneManagerContextEditor.SaveLine(45561))
            {
                ScanlineSpan localMenuItem3 = (ScanlineSpan)scan.Spans[int18];
                byte[][] allU666 = this.image.TestOutline;
                // Example: Y 40 with lockMap.managerInitialized 32 selects row array 8. A Y
                // outside the rows throws IndexOutOfRangeException.
                byte[] allU2 = allU666[int11 - this.image.lockMap.managerInitialized];
                int int3 = localMenuItem3.x - this.image.lockMap.lineAvailable;
                int byteArray2 = localMenuItem3.length;
                int byteArray3 = scan.Color;
                byte[] double2 = scan.Covers;
                // coverOffset locates this span's coverage inside the Covers array shared by the
                // whole line.
                int int4 = localMenuItem3.coverOffset;
                 blender.BlendGray(allU2, int3, byteArray2, byteArray3, double2, int4);
            }

        }
 
        /// <summary>
        /// Unpacks count packed pixels into grey and alpha pairs. It then copies them into
        /// one destination row at the unscaled column x - lockMap.lineAvailable.
        /// </summary>
        internal override void BlendRow(int x, int y, int count, int[] values, int valueOffset, byte[] alpha, int alphaOffset)
        {
            int int5;
            // Values are cast to uint before shifting, so the bits shifted in are zero for
            // negative ints too.
            for (int5 = PaneManagerContextEditor.SaveLine(45569); int5 < count; int5 += PaneManagerContextEditor.SaveLine(45617))
            {
                byte byteA = (byte)(((uint)(values[valueOffset + int5]) >>PaneManagerContextEditor.SaveLine(45573)) & PaneManagerContextEditor.SaveLine(45577));
                byte byteB = (byte )(((uint)(values[valueOffset + int5]) >> PaneManagerContextEditor.SaveLine(45581)) & PaneManagerContextEditor.SaveLine(45585));
                byte byteC = (byte)(((uint)(values[valueOffset + int5]) >> PaneManagerContextEditor.SaveLine(45589)) & PaneManagerContextEditor.SaveLine(45593));
                byte byteD = (byte )((values[valueOffset + int5]) & PaneManagerContextEditor.SaveLine(45597));
                // Grey and byteA are stored per pixel at slots spaced by a SaveLine step, and the
                // blender reads them from index 0.
                this.buffer[PaneManagerContextEditor.SaveLine(45601) * int5] = (byte)((byteB+byteC+byteD) / PaneManagerContextEditor.SaveLine(45605));
                this.buffer[PaneManagerContextEditor.SaveLine(45609) * int5 + PaneManagerContextEditor.SaveLine(45613)] = (byte)(byteA);
            }

            byte[][] allDella2 = this.image.TestOutline;
            int cInt4 = y - this.image.lockMap.managerInitialized;
            byte[] all3 = allDella2[cInt4];
            // Example: x 15 with lineAvailable 3 starts the write at byte 12 of row y.
            int int3 = x - this.image.lockMap.lineAvailable;
            byte[] byteArray2 = this.buffer;
            // The scratch-buffer index is zero, because the buffer is filled from its start. The
            // destination column is not scaled, which differs from StripGrayAlphaSurfaceRenderer.
            int int6 = 0;
            byte[] tMessageBox = alpha;
            int dirMenuItem7 = count;
            int tActiveMessage9 = alphaOffset;
            this.blender.BlendGray(all3, int3, dirMenuItem7, byteArray2, int6, tMessageBox, tActiveMessage9);
        }
 
 
 
        internal override void DrawSurface(FormAttribute source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, MenuItemTable mask, int maskOffset)
        {
            // Throws InvalidCastException unless source is a SymbolFactory, even though the target
            // itself is a PaneDesigner.
            byte[][] allU0ED2 = ((SymbolFactory)source).TestOutline;
            int activ2K = sourceX;
            // Step between mask rows. Copy row j uses mask row allU666O[j * int11].
            int int11 = PaneManagerContextEditor.SaveLine(45625);
            byte[][] allU666O;
            int iakte;
            // With no mask, a jagged array with a SaveLine count of rows is made, and one row of
            // source.SelectIcon bytes is filled with a SaveLine value. activ2K becomes the
            // SaveLine column start.
            if (mask == null)
            {
                maskOffset = PaneManagerContextEditor.SaveLine(45629);
                activ2K = PaneManagerContextEditor.SaveLine(45633);
                allU666O = new byte[PaneManagerContextEditor.SaveLine(45637)][];
                allU666O[PaneManagerContextEditor.SaveLine(45641)] = new byte[source.SelectIcon];
                iakte = PaneManagerContextEditor.SaveLine(45645);
                for (; iakte < allU666O[PaneManagerContextEditor.SaveLine(45661)].Length; iakte += PaneManagerContextEditor.SaveLine(45657))

                {
                    allU666O[PaneManagerContextEditor.SaveLine(45649)][iakte] = (byte)PaneManagerContextEditor.SaveLine(45653);
                }
            }
            else
            {
                // With a PaneDesigner mask, the row step takes another SaveLine value, and activ2K
                // keeps sourceX, so mask columns follow source columns.
                int11 = PaneManagerContextEditor.SaveLine(45665);
                allU666O = ((PaneDesigner)mask).TestOutline;
            }

            byte[][] allU666 = this.image.TestOutline;
            for (int iakte2 = PaneManagerContextEditor.SaveLine(45669); iakte2 < height; iakte2 = iakte2 + PaneManagerContextEditor.SaveLine(45677))
            {
                // The target column is used unscaled and the source column is multiplied by a
                // SaveLine factor. Rows on both sides are rebuilt per copy row from their own
                // lockMap origins.
                this.blender.BlendGray(allU666[iakte2 + targetY - this.image.lockMap.managerInitialized], targetX - this.image.lockMap.lineAvailable, width, allU0ED2[iakte2 + sourceY - source.lockMap.managerInitialized], PaneManagerContextEditor.SaveLine(45673) * (sourceX - source.lockMap.lineAvailable), allU666O[iakte2 * int11], activ2K);


            }

        }
    }
}
