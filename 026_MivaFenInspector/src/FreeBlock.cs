/*
 * Keeps one free range as a start position and a length, and exposes the length to the LinkedNode
 * base through ValueMax. Callers shrink it from either end with TrimStart and TrimEnd, move it
 * with SetStart, or cut a span out of it with AlterCache. AlterCache may keep a head piece here
 * and hand a tail piece to the parent as a new block.
 */
using System;

namespace MivaFen.Inspector
{
    internal sealed class FreeBlock : LinkedNode
    {
        private long blockLength;
        private long blockStart;

        public FreeBlock(long start, long length)
        {
            blockStart = start;
            blockLength = length;
        }

        public long Start
        {
            get { return blockStart; }
        }

        public override long ValueMax
        {
            get { return blockLength; }
        }

        public void SetStart(long start)
        {
            blockStart = start;
        }

        /// <summary>
        /// Shortens the range from the end and leaves Start where it is; a count equal to the
        /// length leaves an empty block.
        /// </summary>
        public void TrimEnd(
            long count)
        {
            if (count > blockLength)
            {
                throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(536));
            }

            blockLength -= count;
        }

        /// <summary>
        /// Moves the start forward and shortens the block by the same count, so the end stays put:
        /// start 100, length 50, TrimStart(20) gives start 120, length 30, still ending at 150.
        /// </summary>
        public void TrimStart(long count)
        {
            if (count > blockLength)
            {
                throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(536));
            }

            blockStart += count;
            blockLength -= count;
        }

        /// <summary>
        /// Offset is relative to Start, and the cut span must lie inside the block, so an offset
        /// equal to the length passes both checks only when size is zero.
        /// </summary>
        public override void AlterCache(long offset, long size)
        {
            if (offset > blockLength)
            {
                throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(547));
            }

            if (offset + size > blockLength)
            {
                throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(536));
            }

            // Example: start 100, length 50, AlterCache(10, 5) gives a head of 10 at 100 and a
            // tail of 50 - 5 - 10 = 35 at 115; which pieces survive depends on the stored values
            // read through SaveLine.
            var headLength = offset;
            var headStart = blockStart;
            var tailLength = blockLength - size - headLength;
            var tailStart = blockStart + offset + size;
            // When both pieces are kept, this block shrinks to the head and the tail goes to
            // parent as a new block. Otherwise only one piece survives.
            if (headLength > PaneManagerContextEditor.SaveLine(456)
                ? tailLength > PaneManagerContextEditor.SaveLine(460)
                : PaneManagerContextEditor.SaveLine(464) != 0)
            {
                blockStart = headStart;
                blockLength = headLength;
                this.parent.AddAfter(this, new FreeBlock(tailStart, tailLength));
            }
            else if (headLength > PaneManagerContextEditor.SaveLine(468))
            {
                blockStart = headStart;
                blockLength = headLength;
            }
            else
            {
                blockStart = tailStart;
                blockLength = tailLength;
            }
        }
    }
}
