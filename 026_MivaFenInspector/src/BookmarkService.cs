/*
 * Hands out the packed 1-bit buffer of a MemoryDesigner through successive Read calls, advancing
 * currentOffset until inputSize bytes have been returned.
 */
using System;

namespace MivaFen.Inspector
{
    internal class BookmarkService:ConditionEditor
    {
        internal BookmarkService(MemoryDesigner source) : base(source)
        {
            // Padded row bytes times height: width 10 and height 3 give 2 * 3 = 6 bytes.
            this.inputSize = (source.imageWidth + 7) / 8 * source.imageHeight;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Returns 0 both for an empty image and once every byte has been read.
            if (inputSize == 0 || currentOffset == inputSize)
            {
                return 0;
            }

            int actuallyRead = (int)Math.Min(inputSize - currentOffset, count);

            MemoryDesigner designer = this.source as MemoryDesigner;
            System.Array.Copy(designer.RemoveToolbar, (int)currentOffset, buffer, offset, actuallyRead);
            currentOffset += actuallyRead;
            return actuallyRead;
        }        
    }
}
