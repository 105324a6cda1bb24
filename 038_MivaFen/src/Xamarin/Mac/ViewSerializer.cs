/*
 * Presents two byte ranges of another stream as one read-only stream that can only be read
 * forward. byteRanges must hold four values, read as {start0, length0, start1, length1}, and
 * rangeIndex tracks which pair Read is serving. The constructor and PrintStore move the source to
 * the first start, while Attach copies both ranges into one array.
 */
using System.IO;

namespace MivaFen.Xamarin.Mac
{
    internal class ViewSerializer : Stream
    {
        private Stream sourceStream;
        private long[] byteRanges;
        private int rangeIndex;

        internal ViewSerializer(Stream sourceStream, long[] byteRanges)
        {
            if (byteRanges == null)
            {
                throw new System.ArgumentNullException(ActionProvider.InsertToolbox(141444));
            }

            if (byteRanges.Length != 4)
            {
                throw new System.ArgumentOutOfRangeException(ActionProvider.InsertToolbox(141503));
            }

            this.sourceStream = sourceStream;
            this.byteRanges = byteRanges;

            rangeIndex = 0;
            sourceStream.Position = byteRanges[rangeIndex];
        }

        internal void PrintStore()
        {
            rangeIndex = 0;
            sourceStream.Position = byteRanges[rangeIndex];
        }

        public override long Length
        {
            get
            {
                // This is the sum of the two range lengths; for {0, 100, 200, 50} it is 150.
                return byteRanges[1] + byteRanges[3];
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

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Once both pairs are used up (index 2), every later call reports end of stream.
            if (rangeIndex >= byteRanges.Length / 2)
            {
                return 0;
            }

            int length = (int)System.Math.Min(byteRanges[2 * rangeIndex] + byteRanges[2 * rangeIndex + 1] - sourceStream.Position, count);
            sourceStream.Read(buffer, offset, length);

            offset += length;

            int cExtra = length;

            // A short first read means the current range ran out, so the rest of count comes from
            // the next range, and one call crosses at most one boundary. With {0, 100, 200, 50} at
            // position 0 and count 120, 100 bytes come from the first range, then the source jumps
            // to 200 and 20 more are read, returning 120.
            if (length < count)
            {
                rangeIndex++;

                if (rangeIndex < byteRanges.Length / 2)
                {
                    sourceStream.Position = byteRanges[2 * rangeIndex];
                    length = (int)System.Math.Min(byteRanges[2 * rangeIndex] + byteRanges[2 * rangeIndex + 1] - sourceStream.Position, count - length);
                    int bytesRead = sourceStream.Read(buffer, offset, length);

                    cExtra += length;
                }
            }

            return cExtra;
        }

        internal byte[] Attach()
        {
            // The array gets byteRanges[1] bytes read from the source's start, then byteRanges[3]
            // bytes from offset byteRanges[2] placed right after them. It seeks the source itself
            // and leaves rangeIndex unchanged.
            byte[] buffer = new byte[byteRanges[1] + byteRanges[3]];

            long result = sourceStream.Seek(0, SeekOrigin.Begin);
            int readBytes = sourceStream.Read(buffer, 0, (int)byteRanges[1]);
            result = sourceStream.Seek(byteRanges[2], SeekOrigin.Begin);

            int readBytes2 = sourceStream.Read(buffer, (int)byteRanges[1], (int)byteRanges[3]);

            return buffer;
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
    }
}
