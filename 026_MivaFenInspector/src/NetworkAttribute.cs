using System;
using System.IO;
using System.Linq;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Provides fast in-memory Stream that uses array of 32-bit integers as storage instead of byte[] array.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class NetworkAttribute : MemoryTree
    {
        /// <summary>
        /// Backing storage; every int supplies 4 bytes of stream content.
        /// </summary>
        private int[] data;

        private long position;

        /// <summary>
        /// Initializes a new instance of the NetworkAttribute class.
        /// </summary>
        /// <param name="length">Length of underlying storage in 32-bit integers.</param>
        public NetworkAttribute(int length)
        {
            this.data = new int[length];
            this.position = 0;
        }


        /// <summary>
        /// Initializes a new instance of the NetworkAttribute class.
        /// </summary>
        /// <param name="data">The array that is used as storage by the stream.</param>
        public NetworkAttribute(int[] data)
        {
            this.data = data;
            this.position = 0;
        }


        /// <summary>
        /// Returns the backing array itself, so changes made through it are visible to the stream.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int[] NavigateIcon
        {
            get
            {
                return this.data;
            }
        }


        /// <summary>
        /// Gets the length of the stream in bytes.
        /// </summary>
        public override long Length
        {
            get
            {
                // Length is in bytes, 4 per int. Example: 3 ints give a length of 12.
                return this.data.Length * 4;
            }
        }

        private const int addressSet = 4;

        /// <summary>
        /// Gets/Sets the storage position.
        /// </summary>
        public override long Position
        {
            get
            {
                return this.position;
            }
            set
            {
                // Only the upper bound is clamped. A value past the end is set to Length, and
                // negative values are stored as given.
                this.position = value <= this.data.Length * addressSet ? value : this.data.Length * addressSet;
            }
        }

        /// <summary>
        /// Indicate that this stream supports reading.
        /// </summary>
        public override bool CanRead
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Indicate that this stream supports writing.
        /// </summary>
        public override bool CanWrite
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Indicate that this stream supports Seek operations.
        /// </summary>
        public override bool CanSeek
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Reads a sequence of bytes from the stream and advances the position within the stream by the number of bytes read.
        /// </summary>
        /// <param name="buffer">An array of bytes. When this method returns, the buffer contains the specified byte array with the values between offset and (offset + count - 1) replaced by the bytes read from the current source.</param>
        /// <param name="offset">The zero-based byte offset in buffer at which to begin storing the data read from the current stream.</param>
        /// <param name="count">The maximum number of bytes to be read from the current stream.</param>
        /// <returns>The total number of bytes written into the buffer, or -1 if the storage is empty or the end of the stream has been reached.</returns>
        public override int Read(byte[] buffer, int offset, int count)
        {
            // End of data and empty storage both return -1, not 0, so callers must test for -1.
            if ((this.data.Length == 0) || (this.position == (this.data.Length * addressSet)))
            {
                return -1;
            }

            // The byte count is bounded by the bytes remaining. Example: with 2 ints (8 bytes),
            // position 5 and count 10, 3 bytes are copied.
            int countToEnd = (int)Math.Min(this.data.Length * addressSet - this.position, count);

            Buffer.BlockCopy(this.data, (int)this.position, buffer, offset, countToEnd);

            this.position += countToEnd;

            return countToEnd;

        }

        /// <summary>
        /// Reads a value from the stream and advances the position within the stream by one, or returns -1 if at the end of the stream.
        /// </summary>
        /// <returns>The value at the current position, or -1 if at the end of the stream.</returns>
        public override int ReadByte()
        {

            if (this.position == (this.data.Length * addressSet))
            {
                return -1;
            }
            else
            {
                return Buffer.GetByte(this.data, (int)this.position++);
            }

        }

        /// <summary>
        /// Has no effect.
        /// </summary>
        /// <param name="buffer">The buffer to write data from.</param>
        /// <param name="offset">The zero-based byte offset in buffer from which to begin copying bytes to the stream.</param>
        /// <param name="count">The maximum number of bytes to write.</param>
        public override void Write(byte[] buffer, int offset, int count)
        {
        }

        /// <summary>
        /// Has no effect.
        /// </summary>
        /// <param name="value">The value to write.</param>
        public override void WriteByte(byte value)
        {
        }

        /// <summary>
        /// Has no effect.
        /// </summary>
        public override void SetLength(long value)
        {
        }

        /// <summary>
        /// Has no effect.
        /// </summary>
        public override void Flush()
        {
        }

        /// <summary>
        /// Sets the position within the current stream.
        /// </summary>
        /// <param name="offset">A byte offset relative to the origin parameter.</param>
        /// <param name="origin">A value of type SeekOrigin indicating the reference point used to obtain the new position.</param>
        /// <returns>The new position within the current stream.</returns>
        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                    this.position = offset;
                    break;
                case SeekOrigin.Current:
                    this.position += offset;
                    break;
                case SeekOrigin.End:
                    // With End as the origin the offset is added, so a negative offset moves
                    // back from the end.
                    this.position = (this.data.Length * addressSet) + offset;
                    break;
            }

            // After any seek the position is clamped into the range 0 to Length.
            if (this.position < 0)
            {
                this.position = 0;
            }

            if (this.position > (this.data.Length * addressSet))
            {
                this.position = this.data.Length * addressSet;
            }

            return this.position;
        }

        /// <summary>
        /// Returns a next value to read from stream without current position changing.
        /// </summary>
        /// <returns>Next value to read from stream or -1 if end of stream.</returns>
        public override int Peek()
        {

            if (this.position == (this.data.Length * addressSet))
            {
                return -1;
            }
            else
            {
                return Buffer.GetByte(this.data, (int)this.position);
            }

        }

        /// <summary>
        /// Has no effect.
        /// </summary>
        /// <param name="stream">Stream to write.</param>
        public override void WriteTo(Stream stream)
        {
        }

        /// <summary>
        /// Initializes new memory tree instance sharing the same storage.
        /// </summary>
        /// <returns>New MemoryTree instance.</returns>
        public override MemoryTree GenerateResource()
        {
            // The new instance shares the same int array, so writes to the array are visible to
            // both instances. Each instance keeps its own position, starting at 0.
            NetworkAttribute resource = new NetworkAttribute(this.data);

            resource.position = 0;

            return resource;
        }

    }

}
