/*
 * Presents two byte ranges of a base stream as one forward-only, read-only stream. The ranges
 * array holds start and length pairs, {start1, length1, start2, length2}. Read serves bytes from
 * the current pair and switches to the next when the first runs out, while FormatActivity reads
 * both ranges at once into a single array. Position always reports 0 and Seek does nothing, so
 * only OpenPackage can restart reading.
 */
using System;
using System.IO;

namespace MivaFen.Mono
{
    internal class PathResolver : Stream
    {
        #region Fields

        private Stream baseStream;

        private long[] ranges;

        private int rangeIndex;

        #endregion Fields

        #region Constructors and Destructors

        internal PathResolver(Stream baseStream, long[] ranges)
        {
            if (ranges == null)
            {
                throw new ArgumentNullException(EmulatorEventArgs.EditComponent(141076));
            }

            if (ranges.Length != 4)
            {
                throw new ArgumentOutOfRangeException(EmulatorEventArgs.EditComponent(141135));
            }

            this.baseStream = baseStream;
            this.ranges = ranges;
            this.rangeIndex = 0;

            // Moves the base stream to the start of the first range, so the base stream must be
            // seekable.
            baseStream.Position = ranges[this.rangeIndex];
        }

        #endregion Constructors and Destructors

        #region Properties

        public override long Length
        {
            get
            {
                // Ranges {0, 100, 200, 50} give a length of 150.
                return this.ranges[1] + this.ranges[3];
            }
        }

        public override bool CanRead
        {
            get
            {
                return true;
            }
        }

        public override bool CanSeek
        {
            get
            {
                return false;
            }
        }

        public override bool CanWrite
        {
            get
            {
                return false;
            }
        }

        public override long Position
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }



        #endregion Properties

        #region Public Methods and Operators

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Both pairs are consumed, so report end of stream.
            if (this.rangeIndex >= this.ranges.Length / 2)
            {
                return 0;
            }

            // Bytes left in the current range, measured from the base stream's position and capped
            // at count.
            int readCount = (int)Math.Min(this.ranges[2 * this.rangeIndex] + this.ranges[2 * this.rangeIndex + 1] - this.baseStream.Position, count);

            int got = this.baseStream.Read(buffer, offset, readCount);

            offset += got;

            int readResult = got;

            // Moves on only when the current range was fully delivered and the caller still wants
            // more; with ranges {0, 100, 200, 50}, position 90 and count 20, ten bytes come from
            // the first range, then the base seeks to 200 and ten more are read, returning 20.
            if (got == readCount && readCount < count)
            {
                this.rangeIndex++;

                if (this.rangeIndex < this.ranges.Length / 2)
                {
                    this.baseStream.Position = this.ranges[2 * this.rangeIndex];

                    readCount = (int)Math.Min(this.ranges[2 * this.rangeIndex] + this.ranges[2 * this.rangeIndex + 1] - this.baseStream.Position, count - readCount);

                    int r = this.baseStream.Read(buffer, offset, readCount);

                    readResult += r;
                }
            }

            return readResult;
        }

        #endregion Public Methods and Operators

        #region Methods
        internal byte[] FormatActivity()
        {
            // Reads the base stream directly and leaves it after the second range without touching
            // rangeIndex, so OpenPackage is needed before using Read again.
            byte[] bytes = new byte[this.ranges[1] + this.ranges[3]];

            long pos = this.baseStream.Seek(this.ranges[0], SeekOrigin.Begin);

            // Offsets and lengths are cast to int, so each range must fit in an int.
            this.ReadFully(bytes, 0, (int)this.ranges[1]);
            this.baseStream.Seek(this.ranges[2], SeekOrigin.Begin);

            this.ReadFully(bytes, (int)this.ranges[1], (int)this.ranges[3]);

            return bytes;
        }

        private void ReadFully(byte[] buffer, int offset, int count)
        {
            while (count > 0)
            {
                int n = this.baseStream.Read(buffer, offset, count);
                if (n <= 0)
                {
                    throw new EndOfStreamException();
                }

                offset += n;
                count -= n;
            }
        }

        internal void OpenPackage()
        {
            this.rangeIndex = 0;
            this.baseStream.Position = this.ranges[this.rangeIndex];
        }



        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            return -1;
        }

        public override void SetLength(long value)
        {
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
        }

        #endregion Methods
    }
}
