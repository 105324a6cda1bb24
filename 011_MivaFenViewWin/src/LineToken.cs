/*
 * Wraps a text markup annotation; TestPartition always returns 0, and for highlight markup
 * ConnectImage rewrites every cached bitmap in place. Each ConditionList is handled row by row: a
 * row of RegisterDeployment ints is copied out of unmanaged memory at
 * OrderDisk.UnregisterPartition, masked, and copied back.
 */
namespace MivaFen.View.Win
{
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using MivaFen.View.Annotations;

    internal class LineToken : FileStream
    {
        internal LineToken(PdfVisualTextMarkupAnnotation visualAnnotation, ToolboxAttribute viewWin)
            : base(visualAnnotation, viewWin)
        {
        }

        #region Overrides

        protected override int TestPartition()
        {
            return 0;
        }

        protected override void ConnectImage(IEnumerable<ConditionList> entCache)
        {
            if ((previousContainer.Annotation as MivaFen.Annotations.PdfTextMarkupAnnotation).TextMarkupType == MivaFen.Annotations.PdfTextMarkupAnnotationType.Highlight)
            {
                foreach (ConditionList builderCache in entCache)
                {
                    int[] lineCount = new int[builderCache.RegisterDeployment];

                    for (int addr = 0; addr < builderCache.OrderBitmap; addr++)
                    {
                        // Row offset is addr times RegisterDeployment times 4 bytes, so rows are
                        // read as tightly packed with no padding.
                        Marshal.Copy(builderCache.OrderDisk.UnregisterPartition + addr * builderCache.RegisterDeployment * sizeof(int), lineCount, 0, builderCache.RegisterDeployment);

                        for (int count = 0; count < builderCache.RegisterDeployment; count++)
                        {
                            // Keeps the low three bytes and only bit 0x40 of the top byte, so a
                            // top byte of 0xFF becomes 0x40 and one of 0x80 becomes 0x00.
                            lineCount[count] &= (64 << 24) | (255 << 16) | (255 << 8) | 255;
                        }

                        Marshal.Copy(lineCount, 0, builderCache.OrderDisk.UnregisterPartition + addr * builderCache.RegisterDeployment * sizeof(int), builderCache.RegisterDeployment);
                    }
                }
            }
        }

        #endregion
    }
}
