using System;
using System.Linq;
using System.Security.Cryptography;


namespace MivaFen.Win
{
    /// <summary>Represents a stream that reads the concatenated content of two ranges of a stream as if they are one stream.</summary>
    internal class ServerType : System.IO.Stream
    {
        private System.IO.Stream stream;
        private long[] ranges;
        private int rangeIndex;

        /// <summary>Initializes an instance of the <see cref="ServerType"/> class.</summary>
        /// <param name="stream">The stream whose parts are concatenated.</param>
        /// <param name="ranges">Array of ranges specified as offset/length pairs.</param>
        internal ServerType(System.IO.Stream stream, long[] ranges)
        {
            if (ranges == null)
            {
                throw new System.ArgumentNullException(TreeNodeStream.RebuildEmulator(175375));
            }

            // Exactly two offset/length pairs are accepted: the bytes before and after the skipped
            // region.
            if (ranges.Length != 4)
            {
                throw new System.ArgumentOutOfRangeException(TreeNodeStream.RebuildEmulator(175434));
            }

            this.stream = stream;
            this.ranges = ranges;
            this.rangeIndex = 0;

            // Positions the underlying stream at the first range so Read can start without a seek.
            stream.Position = ranges[rangeIndex];
        }

        /// <summary>
        /// Rewinds to the start of the first range so the joined content can be read again.
        /// </summary>
        internal void CopyEmulator()
        {
            rangeIndex = 0;
            stream.Position = ranges[rangeIndex];
        }

        /// <summary>Gets the length of the stream in bytes.</summary>
        public override long Length
        {
            get
            {
                // The joined length is the sum of both range lengths; the gap between them is not
                // counted.
                return ranges[1] + ranges[3];
            }
        }

        /// <summary>Gets a value indicating whether the stream supports reading.</summary>
        public override bool CanRead
        {
            get
            {
                return true;
            }
        }

        /// <summary>Gets a value indicating whether the stream supports seeking.</summary>
        public override bool CanSeek
        {
            get
            {
                return false;
            }
        }

        /// <summary>Gets a value indicating whether the stream supports writing.</summary>
        public override bool CanWrite
        {
            get
            {
                return false;
            }
        }

        /// <summary>Gets or sets the current position.</summary>
        public override long Position
        {
            // Always reports zero, since progress is tracked on the underlying stream.
            get
            {
                return (long)0;
            }

            set
            {
            }
        }

        /// <summary>Reads a sequence of bytes from stream and advances the position in the stream by the number of bytes read.</summary>
        /// <returns>The total number of bytes read into the buffer. This can be less than the number of bytes requested if that many bytes are not currently available or zero if the end of the stream has been reached.</returns>
        /// <param name="buffer">When this method returns, contains the specified byte array with the values between offset and (offset + count - 1) replaced by the bytes read from the current source. </param>
        /// <param name="offset">The byte offset in buffer at which to begin storing the data read from the current stream. </param>
        /// <param name="count">The maximum number of bytes to be read from the current stream. </param>
        public override int Read(byte[] buffer, int offset, int count)
        {
            if (rangeIndex >= (ranges.Length / 2))
                return 0;

            // Bytes left in the current range are its offset plus length minus the underlying
            // position, so this relies on the underlying position not being moved between calls.
            int bytesToRead = (int)Math.Min(ranges[2 * rangeIndex] + ranges[(2 * rangeIndex) + 1] - stream.Position, count);
            // Assumes the underlying Read fills the whole request; its return value is not
            // checked, so a partial read still counts as bytesToRead.
            stream.Read(buffer, offset, bytesToRead);
            offset += bytesToRead;
            int totalRead = bytesToRead;

            // A short first read means the current range ran out, so the rest of the request is
            // taken from the next range in the same call.
            if (bytesToRead < count)
            {
                rangeIndex++;

                if (rangeIndex < (ranges.Length / 2))
                {
                    stream.Position = ranges[2 * rangeIndex];
                    // Right after the seek the position equals the range offset, so this is the
                    // smaller of that range's length and the remaining request. With ranges
                    // {0,100,150,50} and count 120 after 80 bytes were read: 20 from the first
                    // range, then min(50,100)=50.
                    bytesToRead = (int)Math.Min(ranges[2 * rangeIndex] + ranges[2 * rangeIndex + 1] - stream.Position, count - bytesToRead);
                    stream.Read(buffer, offset, bytesToRead);
                    totalRead += bytesToRead;
                }
            }

            return totalRead;
        }

        /// <summary>
        /// Reads both ranges into one array. The first range is read from offset 0, so this assumes
        /// it starts at the beginning of the stream; the combined length must fit in an int.
        /// </summary>
        internal byte[] FormatReference()
        {
            byte[] data = new byte[ranges[1] + ranges[3]];
            stream.Seek((long)0, System.IO.SeekOrigin.Begin);
            stream.Read(data, 0, (int)ranges[1]);
            stream.Seek(ranges[2], System.IO.SeekOrigin.Begin);
            stream.Read(data, (int)ranges[1], (int)ranges[3]);
            return data;
        }

        /// <summary>Clears all the buffers for this steam and causes any buffered data to be written.</summary>
        public override void Flush()
        {
        }

        /// <summary>Seeking is not supported.</summary>
        /// <returns>Always -1.</returns>
        /// <param name="offset">The offset parameter is not used.</param>
        /// <param name="origin">The origin parameter is not used.</param>
        public override long Seek(long offset, System.IO.SeekOrigin origin)
        {
            return -1;
        }

        /// <summary>Setting the length is not supported; does nothing.</summary>
        /// <param name="value">The value parameter is not used.</param>
        public override void SetLength(long value)
        {
        }

        /// <summary>Writing is not supported; does nothing.</summary>
        /// <param name="buffer">The buffer parameter is not used.</param>
        /// <param name="offset">The offset parameter is not used.</param>
        /// <param name="count">The count parameter is not used.</param>
        public override void Write(byte[] buffer, int offset, int count)
        {
        }
    }
}
