/*
 * Read-only stream over a black-and-white strip surface whose packed 1-bit rows are separate byte
 * arrays, presented as one continuous byte sequence. ConnectSymbol is the row length in bytes that
 * maps a position to a row and a column. It must be set to a nonzero value before Read is called.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class PartitionFactory : DatabaseTree
    {
        int _renderRepeatCount;

        internal PartitionFactory(PdfBlackWhiteStripRenderingSurface renderingSurface)
            : base(renderingSurface)
        {
            // The total length is whole bytes per row times rows: width 20 and height 4 gives 3 *
            // 4 = 12.
            this.rootTimer = ((renderingSurface.Width + 7) / 8) * renderingSurface.Height;
        }

        internal int ConnectSymbol
        {
            get
            {
                return this._renderRepeatCount;
            }
            set
            {
                this._renderRepeatCount = value;
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (this.rootTimer == 0 || this.nodeInstance == this.rootTimer)
            {
                return 0;
            }
            int totalReadCount = (int)System.Math.Min(this.rootTimer - this.nodeInstance, count);
            byte[][] bitmap = (childFont as PdfBlackWhiteStripRenderingSurface).Bitmap;

            // With 10-byte rows, position 25 maps to row 2, byte 5.
            int currentLine = (int)(this.nodeInstance / this._renderRepeatCount);
            int currentLineOffset = (int)(this.nodeInstance % this._renderRepeatCount);
            // The position is advanced up front; the loop below works only from the local row and
            // column.
            this.nodeInstance += totalReadCount;

            int loadMethod;
            int remainingCount = totalReadCount;
            while (remainingCount > 0)
            {
                // Each pass copies the rest of the current row or what is left to read, whichever
                // is smaller, then moves to the start of the next row.
                loadMethod = System.Math.Min(remainingCount, this._renderRepeatCount - currentLineOffset);
                System.Array.Copy(bitmap[currentLine], currentLineOffset, buffer, offset, loadMethod);
                // On the last row the whole remaining row length is subtracted, which can take the
                // count below zero; that also ends the loop.
                remainingCount -= (this._renderRepeatCount - currentLineOffset);
                currentLine++;
                currentLineOffset = 0;
                offset += loadMethod;
            }

            return totalReadCount;
        }
    }
}
