/*
 * Presents two byte ranges of another stream as one read-only, forward-only stream. The
 * four-element array holds start and length pairs: range 0 at indexes 0 and 1, range 1 at indexes
 * 2 and 3. A cursor selects the current range, and Read copies from the underlying stream's own
 * position, moving on to the next range when the current one runs out. CheckPath rewinds to range
 * 0, and GeneratePane returns both ranges joined in one array.
 */
using System;
using System.IO;

namespace MivaFen.Win
{
    internal class RegistryScope : Stream
    {
        private Stream baseRequest;
        /// <summary>
        /// Pairs of start offset and length; the constructor enforces exactly four entries, so
        /// there are always two ranges.
        /// </summary>
        private long[] headVolume;
        /// <summary>
        /// Index of the range being read; a value of headVolume.Length / 2 or more means every
        /// range is used up.
        /// </summary>
        private int baseFile;

        internal RegistryScope(Stream originalCloud, long[] photoStack)
        {
            if (photoStack == null)
            {
                throw new ArgumentNullException(ImageEditor.HideConnection(175375));
            }
            if (photoStack.Length != 4)
            {
                throw new ArgumentOutOfRangeException(ImageEditor.HideConnection(175434));
            }

            this.baseRequest = originalCloud;
            this.headVolume = photoStack;
            this.baseFile = 0;

            // Reading begins at the first range's start, so the underlying stream must accept a
            // Position assignment.
            originalCloud.Position = photoStack[this.baseFile];
        }

        internal void CheckPath()
        {
            this.baseFile = 0;
            this.baseRequest.Position = this.headVolume[this.baseFile];
        }

        public override long Length
        {
            get
            {
                // Sum of the two range lengths; any gap between the ranges is not counted.
                return this.headVolume[1] + this.headVolume[3];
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
                // ignore
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (this.baseFile >= headVolume.Length / 2)
            {
                return 0;
            }

            // Bytes left in the current range, measured from the underlying stream's position and
            // capped at count. Example: ranges (0,100) and (200,50) with the stream at 90 and
            // count 20 give 10.
            int columnCount = (int)Math.Min(this.headVolume[2 * this.baseFile] + this.headVolume[2 * this.baseFile + 1] - this.baseRequest.Position, count);
            this.baseRequest.Read(buffer, offset, columnCount);
            offset += columnCount;
            int resultRead = columnCount;

            // A short first part means the range is used up, so the next range is opened and fills
            // the rest; one call spans at most two ranges. In the example the stream seeks to 200,
            // reads min(50, 10) = 10, and the call returns 20.
            if (columnCount < count)
            {
                this.baseFile++;
                if (this.baseFile < this.headVolume.Length / 2)
                {
                    this.baseRequest.Position = this.headVolume[2 * this.baseFile];
                    columnCount = (int)Math.Min(this.headVolume[2 * this.baseFile] + this.headVolume[2 * this.baseFile + 1] - this.baseRequest.Position, count - columnCount);
                    int dataRead = this.baseRequest.Read(buffer, offset, columnCount);
                    resultRead += columnCount;
                }
            }

            return resultRead;
        }

        internal byte[] GeneratePane()
        {
            // Reads headVolume[1] bytes from offset 0 and headVolume[3] bytes from headVolume[2],
            // placing the second block right after the first; the range cursor is not used.
            byte[] result = new byte[this.headVolume[1] + this.headVolume[3]];

            long oldPosition = this.baseRequest.Seek(0, SeekOrigin.Begin);
            int assistant = this.baseRequest.Read(result, 0, (int)this.headVolume[1]);

            oldPosition = this.baseRequest.Seek(this.headVolume[2], SeekOrigin.Begin);
            this.baseRequest.Read(result, (int)this.headVolume[1], (int)this.headVolume[3]);

            return result;
        }

        public override void Flush()
        {
            // ignore
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            return -1L;
        }

        public override void SetLength(long value)
        {
            // ignore
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            // ignore
        }
    }
}
