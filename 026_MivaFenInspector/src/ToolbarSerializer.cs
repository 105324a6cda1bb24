using System;
using System.ComponentModel;
using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Provides a fixed-capacity stream over a byte array.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ToolbarSerializer : ClientScope
    {
        byte[] data;
        long position;

        /// <summary>
        /// Initializes a new instance with the specified capacity.
        /// </summary>
        public ToolbarSerializer(int capacity)
        {
            data = new byte[capacity];
            position = 0;
        }

        /// <summary>
        /// Initializes a new instance based on a specified byte array.
        /// </summary>
        public ToolbarSerializer(byte[] bytes)
        {
            data = bytes;
            position = 0;
        }

        /// <summary>
        /// Gets an array of the current stream.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public byte[] HideDeployment
        { 
            get 
            { 
                return data; 
            } 
        }

        /// <summary>
        /// Gets the length.
        /// </summary>
        public override long Length
        {
            get { return data.Length; }
        }

        /// <summary>
        /// Gets or sets the current position.
        /// </summary>
        public override long Position
        {
            get
            {
                return position;
            }
            set
            {
                // Values past the end are clamped to the length; negative values are not clamped
                // here.
                position = value <= data.Length ? value : data.Length;
            }
        }

        public override bool CanRead
        {
            get { return true; }
        }

        public override bool CanWrite
        {
            get { return true; }
        }

        public override bool CanSeek
        {
            get { return true; }
        }

        /// <summary>
        /// Reads bytes from the stream and writes them in a byte array, starting at a particular offset.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            // Returns 0 at the end, which callers take as end of stream.
            if (data.Length == 0 || position == data.Length)
            {
                return 0;
            }
            else
            {
                // Reads at most what remains; with 10 bytes, position 7 and count 5, 3 bytes are
                // copied.
                int available = (int)Math.Min(data.Length - position, count);
                System.Buffer.BlockCopy(data, (int)position, buffer, offset, available);
                position += available;
                return available;
            }
        }

        public override int ReadByte()
        {
            if (position == data.Length)
            {
                return -1;
            }
            else
            {
                return data[position++];
            }
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            // Writes never grow the array; bytes beyond capacity are dropped without error, so a
            // write can store fewer bytes than requested.
            int written = (int)Math.Min(data.Length - position, count);

            if (written <= 0)
            {
                return;
            }

            System.Buffer.BlockCopy(buffer, offset, data, (int)position, written);

            position += written;
        }

        public override void WriteByte(byte value)
        {
            // A byte written at the end is discarded silently.
            if (position < data.Length)
            {
                data[position++] = value;
            }
        }

        /// <summary>
        /// Sets the length of the stream.
        /// </summary>
        public override void SetLength(long value)
        {
            if (value != data.Length)
            {
                // Resizing truncates or pads with zeros, and a position past the new end is
                // clamped to it.
                byte[] resized = new byte[value];
                int copyLength = Math.Min(data.Length, resized.Length);

                System.Buffer.BlockCopy(data, 0, resized, 0, copyLength);

                data = resized;

                if (position > data.Length)
                {
                    position = data.Length;
                }
            }
        }

        public override void Flush()
        {
        }

        /// <summary>
        /// Sets the position in the stream to be next written or read.
        /// </summary>
        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                    position = offset;
                    break;
                case SeekOrigin.Current:
                    position += offset;
                    break;
                case SeekOrigin.End:
                    // From the end, a negative offset moves backward, as in Stream.Seek.
                    position = data.Length + offset;
                    break;
            }

            // The result is clamped to between 0 and the length rather than throwing.
            if(position < 0)
            {
                position = 0;
            }

            if (position > data.Length)
            {
                position = data.Length;
            }

            return position;
        }

        /// <summary>
        /// Gets the value of the next byte of the stream without updating the current position.
        /// </summary>
        public override int Peek()
        {
            if (position == data.Length)
            {
                return -1;
            }
            else
            {
                return data[position];
            }
        }

        /// <summary>
        /// Writes the contents of this stream to another.
        /// </summary>
        public override void WriteTo(Stream stream)
        {
            stream.Write(data, 0, data.Length);
        }

        public override ClientScope ShowMenu()
        {
            // The clone shares the same array, so writes through either stream are visible in
            // both.
            ToolbarSerializer clone = new ToolbarSerializer(data);
            clone.position = 0;
            return clone;
        }

        public override byte[] NavigateFunction()
        {
            return data;
        }

    }
}
