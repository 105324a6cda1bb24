 
/*
 * Draws into a SymbolFactory whose TestOutline is an array of byte rows. Each pixel is a grey byte
 * and an alpha byte written through blender.BlendGrayAlpha. Rows are picked by y minus
 * lockMap.managerInitialized. Columns are x minus lockMap.lineAvailable, multiplied by a SaveLine
 * step per pixel. BlendRow converts packed ints into the shared buffer first, so overlapping calls
 * on one instance would mix their pixels. DrawSurface copies rows from another SymbolFactory, with
 * an optional PaneDesigner mask.
 */
namespace MivaFen.Inspector
{
    internal class StripGrayAlphaSurfaceRenderer : SurfaceRenderer
    {
        /// <summary>
        /// The target. Its row array and lockMap origin locate every write.
        /// </summary>
        private SymbolFactory image;
        /// <summary>
        /// Scratch space for BlendRow, sized by SaveLine rather than by BufferLength. A count that
        /// would index past it throws IndexOutOfRangeException.
        /// </summary>
        private byte[] buffer = new byte[PaneManagerContextEditor.SaveLine(45517)];
        private const int BufferLength = 65536;
        internal StripGrayAlphaSurfaceRenderer(SymbolFactory target)
        {
            this.image = target;
        }
 
        /// <summary>
        /// Extracts byteA, byteR, byteG and byteB with shift and mask pairs. It divides the colour
        /// sum by a SaveLine value to get byteL and returns byteA shifted up, ORed with byteL. The
        /// shifts are arithmetic on a signed int, so the masks keep sign bits out.
        /// </summary>
        internal override int SetShape(int value)
        {
            byte byteA = (byte)((value >> PaneManagerContextEditor.SaveLine(45345)) & PaneManagerContextEditor.SaveLine(45349));
            byte byteR = (byte)((value >> PaneManagerContextEditor.SaveLine(45353)) & PaneManagerContextEditor.SaveLine(45357));
            byte byteG = (byte)((value >> PaneManagerContextEditor.SaveLine(45361)) & PaneManagerContextEditor.SaveLine(45365));
            byte byteB = (byte)((value ) & PaneManagerContextEditor.SaveLine(45369));
            // The three bytes are summed as an int, so no byte overflow happens before the
            // division. The cast keeps the low eight bits of the result.
            byte byteL = (byte)((byteR + byteG + byteB) / PaneManagerContextEditor.SaveLine(45373));
            return ((int)(byteA << PaneManagerContextEditor.SaveLine(45377))) | byteL;
        }
        internal override void RenderScanline(ScanLine scan)
        {
            int int20 = scan.Y;
            int int26 = scan.SpanCount();
 
            // Runs while comparing the span index with SpanCount() gives the SaveLine value.
            for (int int27 = PaneManagerContextEditor.SaveLine(45381); (int27 > int26 ? 1 : 0) == PaneManagerContextEditor.SaveLine(45393); int27 += PaneManagerContextEditor.SaveLine(45389))
            {
                ScanlineSpan localMenuItem3 = (ScanlineSpan)scan.Spans[int27];
                int int12 = int20 - this.image.lockMap.managerInitialized;

                byte[][] string18 = this.image.TestOutline;
                // The whole row array is chosen first, so the offset below only has to cover the
                // column.
                byte[] string16 = string18[int12];
                int int16 = PaneManagerContextEditor.SaveLine(45385);
                int int17 = localMenuItem3.x - this.image.lockMap.lineAvailable;
                // Example: span x 25 with lineAvailable 5 is pixel 20 of the row. The SaveLine
                // step int16 then turns it into a byte offset.
                int int18 = int17 * int16;
                int string21 = localMenuItem3.length;
                int string22 = scan.Color;

                byte[]  string15 = scan.Covers;
                // Covers is shared by every span of the line. coverOffset says where this span's
                // coverage bytes begin.
                int int19 = localMenuItem3.coverOffset;
                blender.BlendGrayAlpha(string16, int18, string21, string22, string15, int19);

            }
 
        }
 
        internal override void BlendRow(int x, int y, int count, int[] values, int valueOffset, byte[] alpha, int alphaOffset)
        {
            int int8;
            // Each value is cast to uint before shifting, so the bits shifted in from the left are
            // zero.
            for (int8 = PaneManagerContextEditor.SaveLine(45397); int8 < count; int8 += PaneManagerContextEditor.SaveLine(45445))
            {
                byte byteA = (byte)(((uint)(values[valueOffset + int8])>> PaneManagerContextEditor.SaveLine(45401)) & PaneManagerContextEditor.SaveLine(45405));
                byte byteB = (byte)(((uint)(values[valueOffset + int8])>>PaneManagerContextEditor.SaveLine(45409)) & PaneManagerContextEditor.SaveLine(45413));
                byte byteC = (byte)(((uint)(values[valueOffset + int8])>>PaneManagerContextEditor.SaveLine(45417)) & PaneManagerContextEditor.SaveLine(45421));
                byte byteD = (byte)((values[valueOffset + int8]) & PaneManagerContextEditor.SaveLine(45425));
                // The grey result and byteA fill slots spaced by a SaveLine step per pixel. The
                // blender reads the buffer from index 0 in the same layout.
                this.buffer[PaneManagerContextEditor.SaveLine(45429) * int8] = (byte)((byteB+byteC+byteD) / PaneManagerContextEditor.SaveLine(45433));
                this.buffer[PaneManagerContextEditor.SaveLine(45437) * int8 + PaneManagerContextEditor.SaveLine(45441)] = (byte)(byteA);
            }

            byte[][] allDella2 = this.image.TestOutline;
            int cInt4 = y - this.image.lockMap.managerInitialized;
            byte[] all3 = allDella2[cInt4];
            // Example: x 12 with lineAvailable 2 is pixel 10. The SaveLine factor turns that into
            // the byte offset within row y.
            int int3 = PaneManagerContextEditor.SaveLine(45449) * (x - this.image.lockMap.lineAvailable);
            byte[] byteArray2 = this.buffer;
            // The source index is zero, because the scratch buffer is filled from its start.
            int int5 = 0;
            byte[] tMessageBox = alpha;
            int dirMenuItem7 = count;
            int tActiveMessage9 = alphaOffset;
            this.blender.BlendGrayAlpha(all3, int3, dirMenuItem7, byteArray2, int5, tMessageBox, tActiveMessage9);
        }
 
 
 
        /// <summary>
        /// Copies height rows from another row-array buffer. When mask is
        /// supplied, each row uses the mask row at the same index.
        /// </summary>
        internal override void DrawSurface(FormAttribute source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, MenuItemTable mask, int maskOffset)
        {
            // Throws InvalidCastException unless source is a SymbolFactory.
            byte[][] allU0ED2 = ((SymbolFactory)source).TestOutline;
            int activ2K = sourceX;
            // Step between mask rows. Copy row j reads mask row allU666O[j * int11].
            int int11 = PaneManagerContextEditor.SaveLine(45457);
            byte[][] allU666O;
            int iakte;
            // With no mask, a jagged array with a SaveLine count of rows is made, and one row of
            // source.SelectIcon bytes is filled with a SaveLine value. activ2K then replaces
            // sourceX as the mask column start.
            if (mask == null)
            {
                maskOffset = PaneManagerContextEditor.SaveLine(45461);
                activ2K = PaneManagerContextEditor.SaveLine(45465);
                allU666O = new byte[PaneManagerContextEditor.SaveLine(45469)][];
                allU666O[PaneManagerContextEditor.SaveLine(45473)] = new byte[source.SelectIcon];
                iakte = PaneManagerContextEditor.SaveLine(45477);
                for (; iakte < allU666O[PaneManagerContextEditor.SaveLine(45493)].Length; iakte += PaneManagerContextEditor.SaveLine(45489))

                {
                    allU666O[PaneManagerContextEditor.SaveLine(45481)][iakte] = (byte)PaneManagerContextEditor.SaveLine(45485);
                }
            }
            else
            {
                // With a PaneDesigner mask, the row step takes another SaveLine value, and activ2K
                // keeps sourceX.
                int11 = PaneManagerContextEditor.SaveLine(45497);
                allU666O = ((PaneDesigner)mask).TestOutline;
            }

            // The target row array is read once before the loop and indexed per copied row.
            byte[][] allU666 = this.image.TestOutline;
            for (int iakte2 = PaneManagerContextEditor.SaveLine(45501); iakte2 < height; iakte2 = iakte2 + PaneManagerContextEditor.SaveLine(45513))
            {
                // The destination row comes from targetY and the source row from
                // sourceY, each made relative to its own lockMap. Mask columns start at
                // activ2K, which is the source column unless the fill row replaced it.
                this.blender.BlendGrayAlpha(allU666[iakte2 + targetY - this.image.lockMap.managerInitialized], PaneManagerContextEditor.SaveLine(45505) * (targetX - this.image.lockMap.lineAvailable), width, allU0ED2[iakte2 + sourceY - source.lockMap.managerInitialized], PaneManagerContextEditor.SaveLine(45509) * (sourceX - source.lockMap.lineAvailable), allU666O[iakte2 * int11], activ2K);


            }

        }
    }
}
