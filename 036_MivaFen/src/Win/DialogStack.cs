/*
 * Presents two byte ranges of an underlying stream, each given as a start and length pair, as one
 * forward-only, read-only stream. The constructor and CloneStore place the base stream at the
 * first range's start. Read then consumes that range and steps into the second when it runs out,
 * keeping its progress in the base stream's position plus a range index. SearchQueue copies both
 * ranges into one array and restores the base position afterward.
 */
using System;
using System.IO;

namespace MivaFen.Win
{
    internal class DialogStack : Stream
    {


        #region Construction

        /// <summary>
        /// The array holds first start, first length, second start and second length, and any other
        /// size throws; a null stream fails when its position is set.
        /// </summary>
        internal DialogStack(System.IO.Stream stream, long[] ranges)
        {
            if (ranges == null)
                throw new ArgumentNullException("ranges");

            if (ranges.Length != 4)
                throw new ArgumentOutOfRangeException("ranges");

            this.baseStream = stream;
            this.ranges = ranges;
            this.rangeIndex = 0;
            stream.Position = ranges[rangeIndex];
        }

        #endregion

        #region Methods

        /// <summary>
        /// Rewinds to the first range so the ranges can be read again from the start.
        /// </summary>
        internal void CloneStore()
        {
            this.rangeIndex = 0;
            this.baseStream.Position = this.ranges[this.rangeIndex];
        }

        #endregion

        #region Properties

        public override long Length
        {
            get
            {
                // Sum of the two range lengths; bytes between the ranges are not counted.
                return ranges[1] + ranges[3];
            }
        }

        #endregion

        #region Override read - write - seek etc methodes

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
            get
            {
                // Progress lives in the base stream, so this reports zero and ignores assignment.
                return 0;
            }
            set
            {
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (rangeIndex >= ranges.Length / 2)
                return 0;

            // Bytes left in the current range, capped at the request; with ranges 0,100,200,50,
            // the base stream at 90 and count 20, this gives 10.
            int amount = (int)Math.Min(ranges[2 * rangeIndex] + ranges[2 * rangeIndex + 1] - baseStream.Position, count);
            int amountRead = baseStream.Read(buffer, offset, amount);
            offset += amountRead;

            int result = amountRead;
            // A complete read that still falls short of the request moves to the next range;
            // continuing the example, it seeks to 200, reads the other 10 and returns 20.
            if (amountRead == amount && amount < count)
            {
                rangeIndex += 1;
                if (rangeIndex < ranges.Length / 2)
                {
                    baseStream.Position = ranges[2 * rangeIndex];
                    amount = (int)Math.Min(ranges[2 * rangeIndex] + ranges[2 * rangeIndex + 1] - baseStream.Position, count - amount);
                    amountRead = baseStream.Read(buffer, offset, amount);
                    result += amountRead;
                }
         
            }
            return result;
        }

        internal byte[] SearchQueue()
        {
            byte[] b = new byte[ranges[1] + ranges[3]];
            long savedPosition = baseStream.Position;

            // The first part is read from offset zero of the base stream rather than from the
            // first range's start.
            long result = baseStream.Seek(0, SeekOrigin.Begin);

            ReadAll(b, 0, (int)this.ranges[1]);

            long result2 = baseStream.Seek(this.ranges[2], SeekOrigin.Begin);

            ReadAll(b, (int)this.ranges[1], (int)this.ranges[3]);

            // Restoring the position lets a Read in progress continue where it left off.
            baseStream.Position = savedPosition;
            return b;
        }

        private void ReadAll(byte[] b, int offset, int count)
        {
            // A single Read may return fewer bytes than asked, hence the loop; it stops at end of
            // stream, leaving the rest of the array zero.
            while (count > 0)
            {
                int n = baseStream.Read(b, offset, count);
                if (n <= 0)
                    break;
                offset += n;
                count -= n;
            }
        }

        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            // Seeking is unsupported, so this returns -1 without moving.
            return -1;
        }

        public override void SetLength(long value)
        {
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
        }

        #endregion

        #region Fields

        System.IO.Stream baseStream;
        long[] ranges;
        int rangeIndex;

        #endregion

    }
}
