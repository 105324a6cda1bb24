/*
 * Presents two byte ranges of a seekable stream as one forward-only read stream. The constructor
 * checks the four-element offset array and moves the underlying stream to the first range. Read
 * drains the current range and then continues from the second, carrying a cursor in currentSegment
 * and in the underlying stream's position, which both Read and SortBookmark move. ConnectOptions
 * rewinds that cursor. SortBookmark copies both ranges into one array by absolute seeks. Position,
 * Seek, Write and SetLength report or change nothing.
 */
using System;
using System.IO;

namespace MivaFen.Wpf
{
    // Read-only stream that joins two segments of an underlying stream
    internal class PluginConverter : Stream
    {
        // The underlying stream that holds both segments
        Stream originalStream;

        // Offsets and lengths of the two segments:
        //array0: The first segment start
        //array1: First segment length
        //array2: Second segment start
        //array3: Second segment length
        long[] segmentOffsets;

        // Index of the segment being read
        int currentSegment;

        internal PluginConverter(Stream originalStream, long[] constructOffsets)
        {
            // The offset array is checked for null and for exactly four entries; originalStream
            // itself is not checked.
            if (constructOffsets == null)
            {
                throw new ArgumentNullException(CommanselneNoer.TestPartition(141996));
            }

            if (constructOffsets.Length != 4)
            {
                throw new ArgumentOutOfRangeException(CommanselneNoer.TestPartition(142055));
            }

            this.originalStream = originalStream;
            this.segmentOffsets = constructOffsets;
            this.currentSegment = 0;
            // Construction already moves the underlying stream, so it must support setting
            // Position.
            originalStream.Position = constructOffsets[currentSegment];
        }

        /// <summary>
        /// Restarts reading at the first range; needed before reading again after SortBookmark,
        /// which leaves the underlying stream past the ranges it copied.
        /// </summary>
        internal void ConnectOptions()
        {
            this.currentSegment = 0;
            originalStream.Position = segmentOffsets[currentSegment];
        }

        #region overwritten

        public override long Length
        {
            // With offsets {0, 100, 200, 50}, Length is 100 + 50 = 150.
            get { return this.segmentOffsets[1] + this.segmentOffsets[3]; }
        }

        public override bool CanRead
        {
            get { return true; }
        }

        public override bool CanSeek
        {
            get { return false; }
        }

        public override bool CanWrite
        {
            get { return false; }
        }

        public override long Position
        {
            get { return 0; }
            set { }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Length / 2 is two ranges; once both are done, Read returns 0 to signal the end.
            if (currentSegment >= this.segmentOffsets.Length / 2)
            {
                return 0;
            }

            // Bytes left in this range are start + length minus the current position, capped at
            // count: range 0..100 at position 40 with count 100 gives 60.
            int len = (int)Math.Min(this.segmentOffsets[2 * currentSegment] + this.segmentOffsets[2 * currentSegment + 1] - originalStream.Position, count);
            int read = originalStream.Read(buffer, offset, len);
            offset += read;
            int total = read;

            // The next range is entered only when the whole remainder was read and the caller
            // asked for more, so one call crosses at most one boundary. Continuing the example, 60
            // bytes are read, the stream jumps to 200, and min(200 + 50 − 200, 40) = 40 more bytes
            // make a total of 100.
            if (read == len && len < count)
            {
                currentSegment++;

                if (currentSegment < this.segmentOffsets.Length / 2)
                {
                    originalStream.Position = segmentOffsets[2 * currentSegment];
                    len = (int)Math.Min(this.segmentOffsets[2 * currentSegment] + this.segmentOffsets[2 * currentSegment + 1] - originalStream.Position, count - len);
                    int num = originalStream.Read(buffer, offset, len);
                    total += num;
                }
            }

            return total;
        }

        internal byte[] SortBookmark()
        {
            // The first range is read from offset zero, and the second range is placed directly
            // after it; lengths 100 and 50 give a 150-byte array.
            byte[] result = new byte[segmentOffsets[1] + segmentOffsets[3]];
            long position = this.originalStream.Seek(0, SeekOrigin.Begin);
            this.originalStream.Read(result, 0, (int)this.segmentOffsets[1]);
            this.originalStream.Seek(segmentOffsets[2], SeekOrigin.Begin);
            int count = this.originalStream.Read(result, (int)this.segmentOffsets[1], (int)this.segmentOffsets[3]);

            return result;
        }

        public override void Flush() { }

        public override long Seek(long offset, SeekOrigin origin)
        {
            // Seeking is refused: -1 is returned and nothing moves.
            return -1;
        }

        public override void SetLength(long value) { }

        public override void Write(byte[] buffer, int offset, int count) { }

        #endregion
    }

}
