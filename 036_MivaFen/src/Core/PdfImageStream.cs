using System;
using System.Linq;
using System.IO;

namespace MivaFen.Core
{
    /// <summary>
    /// Represents a specialized type of stream which performs better while working with large fixed number of bytes.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class PdfImageStream : PdfStream
    {
        private int stripSize;
        private int stripHeight;
        private byte[][] stripData;
        private long dataLength;
        private long dataPosition;

        /// <summary>
        /// Creates a new instance of the PdfImageStream class with the specified stride and height.
        /// </summary>
        /// <param name="stride">Stride of the stream.</param>
        /// <param name="height">Height of the stream.</param>
        public PdfImageStream(int stride, int height)
        {
            // The first constructor makes one strip holding all stride * height bytes, so its
            // length is fixed at that size.
            stripSize = (stride * height);
            stripHeight = height;
            stripData = new byte[1][];

            for (int i = 0; i < 1; i++)
            {
                stripData[i] = new byte[stripSize];
            }

            dataPosition = 0;
            dataLength = stripSize;
        }

        /// <summary>
        /// The copy shares the strip arrays with the source, so writes through either stream show
        /// in both; only the position is separate.
        /// </summary>
        internal PdfImageStream(PdfImageStream source)
        {
            // Strip size is taken from the source, so both single-strip and multi-strip layouts
            // are indexed the same way.
            stripSize = source.stripSize;
            stripHeight = source.stripHeight;
            stripData = source.stripData;
            dataPosition = 0;
            dataLength = source.Length;
        }

        /// <summary>
        /// Strips that make up the stream.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public byte[][] Strips
        {
            get { return stripData; }
        }

        /// <summary>
        /// Retrieves the length of the stream.
        /// This property is mostly used to get the length of the unencoded
        /// data generated while constructing a PDF document.
        /// </summary>
        public override long Length
        {
            get { return dataLength; }
        }

        /// <summary>
        /// Sets the stride, height and strips of the PdfImageStream.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetStrips(int stride, int height, byte[][] strips)
        {
            // Every strip is expected to be stride * height bytes, except that the last may be
            // shorter; reads and writes locate a byte by dividing by this size.
            stripSize = (stride * height);
            stripHeight = height;
            stripData = strips;
            dataPosition = 0;
            // Length is the sum of the strip sizes, so two full strips of 4096 bytes give 8192.
            dataLength = 0;

            foreach (byte[] strip in strips)
            {
                dataLength = dataLength + strip.Length;
            }
        }

        /// <summary>
        /// Gets or sets position of the stream.
        /// </summary>
        public override long Position
        {
            get
            {
                return dataPosition;
            }
            set
            {
                // Setting the position has no effect while the length is zero, and values past the
                // end are clamped to the length.
                if (dataLength > 0)
                {
                    dataPosition = (value > dataLength) ? dataLength : value;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether stream supports reading.
        /// </summary>
        public override bool CanRead
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether stream supports writing.
        /// </summary>
        public override bool CanWrite
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether stream supports seeking.
        /// </summary>
        public override bool CanSeek
        {
            get { return true; }
        }

        /// <summary>
        /// Reads bytes from the buffer from the position to the specific number of bytes.
        /// </summary>
        /// <param name="buffer">Buffer to read bytes into.</param>
        /// <param name="offset">Offset to start reading bytes into.</param>
        /// <param name="count">Maximum number of bytes to read from the buffer.</param>
        /// <returns>The number of bytes read.</returns>
        public override int Read(byte[] buffer, int offset, int count)
        {
            if (dataLength == 0L || dataPosition == dataLength)
            {
                return 0;
            }

            int stripIndex, stripOffset;
            // Example: with a strip size of 1000, position 2500 is strip 2, offset 500.
            stripIndex = (int)(dataPosition / stripSize);
            stripOffset = (int)(dataPosition - (stripIndex * stripSize));

            // A read never goes past Length, even when the strips hold more bytes.
            int bytesToRead = (int)Math.Min((dataLength - dataPosition), count);

            // If the request fits in the current strip one copy is enough; otherwise the rest is
            // taken from whole following strips.
            if (bytesToRead <= stripSize - stripOffset)
            {
                Array.Copy(stripData[stripIndex], stripOffset, buffer, offset, bytesToRead);
            }
            else
            {
                Array.Copy(stripData[stripIndex], stripOffset, buffer, offset, stripSize - stripOffset);
                offset += (stripSize - stripOffset);
                stripIndex++;

                int remaining = bytesToRead - (stripSize - stripOffset);

                while (remaining > 0)
                {
                    int chunk = Math.Min(remaining, stripSize);
                    Array.Copy(stripData[stripIndex], 0, buffer, offset, chunk);
                    offset += chunk;
                    stripIndex++;
                    remaining -= chunk;
                }
            }

            dataPosition = dataPosition + bytesToRead;


            return bytesToRead;
        }

        /// <summary>
        /// Reads a byte from the stream and advances the position within the stream if current position is not at the end of the stream, otherwise does nothing.
        /// </summary>
        /// <returns>The unsigned byte cast to an Int32, or -1 if at the end of the stream.</returns>
        public override int ReadByte()
        {
            if (dataPosition == dataLength)
            {
                return -1;
            }

            int stripIndex, stripOffset;
            stripIndex = (int)(dataPosition / stripSize);
            stripOffset = (int)(dataPosition - (stripIndex * stripSize));

            dataPosition = dataPosition + 1;

            return stripData[stripIndex][stripOffset];
        }

        /// <summary>
        /// Writes a sequence of bytes to the stream in specific location and advances the current position.
        /// </summary>
        /// <param name="buffer">A byte array to write from.</param>
        /// <param name="offset">The zero-based offset in the buffer.</param>
        /// <param name="count">The maximum number of bytes to write.</param>
        public override void Write(byte[] buffer, int offset, int count)
        {
            // Writes are limited by total strip capacity rather than by Length, and do not extend
            // Length.
            if (dataPosition + count > stripData.Length * stripSize)
            {
                count = (int)((stripData.Length * stripSize) - dataPosition);
            }

            if (count <= 0)
            {
                return;
            }

            int stripIndex, stripOffset;
            stripIndex = (int)(dataPosition / stripSize);
            stripOffset = (int)(dataPosition - (stripIndex * stripSize));

            if (count <= stripSize - stripOffset)
            {
                Array.Copy(buffer, offset, stripData[stripIndex], stripOffset, count);
            }
            else
            {
                Array.Copy(buffer, offset, stripData[stripIndex], stripOffset, stripSize - stripOffset);
                offset += (stripSize - stripOffset);
                stripIndex++;

                int remaining = count - (stripSize - stripOffset);

                while (remaining > 0)
                {
                    int chunk = Math.Min(remaining, stripSize);

                    Array.Copy(buffer, offset, stripData[stripIndex], 0, chunk);
                    offset += chunk;
                    stripIndex++;
                    remaining -= chunk;
                }
            }

            dataPosition = dataPosition + count;
        }

        /// <summary>
        /// Writes a byte to the current position in the stream and advances the position within the stream by one byte.
        /// </summary>
        /// <param name="value">A byte to write to the stream.</param>
        public override void WriteByte(byte value)
        {
            // A byte past capacity is dropped, but the position still advances.
            if (dataPosition < stripData.Length * stripSize)
            {
                int dest, position;
                dest = (int)(dataPosition / stripSize);
                position = (int)(dataPosition - (dest * stripSize));

                stripData[dest][position] = value;
            }

            dataPosition = dataPosition + 1;
        }

        /// <summary>
        /// Sets the length of the stream.
        /// </summary>
        /// <param name="value">The desired length of the current stream in bytes.</param>
        public override void SetLength(long value)
        {
            // Only the reported length changes; no strips are added or removed.
            dataLength = value;
        }

        /// <summary>
        /// Flushes the stream. The data is kept in memory, so nothing is done.
        /// </summary>
        public override void Flush()
        {

        }

        /// <summary>
        /// Sets the current position of the stream to the given value.
        /// </summary>
        /// <param name="offset">The point relative to origin from where to obtain the new position.</param>
        /// <param name="origin">Specifies the beginning, the end, or the current position as a reference point for offset, using a value of type SeekOrigin.</param>
        /// <returns>The new position within the stream.</returns>
        public override long Seek(long offset, System.IO.SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                    dataPosition = offset;
                    break;
                case SeekOrigin.Current:
                    dataPosition = dataPosition + offset;
                    break;
                case SeekOrigin.End:
                    // An End origin takes a negative offset backwards from the end, and the result
                    // is then clamped between 0 and Length.
                    dataPosition = dataLength + offset;
                    break;
            }

            if (dataPosition < 0)
            {
                dataPosition = 0;
            }

            if (dataPosition > dataLength)
            {
                dataPosition = dataLength;
            }

            return dataPosition;
        }

        /// <summary>
        /// Reads a byte from the stream and does not advances the position within the stream.
        /// </summary>
        /// <returns>The unsigned byte cast to an Int32, or -1 if at the end of the stream.</returns>
        public override int Peek()
        {
            if (dataPosition == dataLength)
            {
                return -1;
            }

            int stripIndex, stripOffset;
            stripIndex = (int)(dataPosition / stripSize);
            stripOffset = (int)(dataPosition - (stripIndex * stripSize));

            return stripData[stripIndex][stripOffset];
        }

        /// <summary>
        /// Writes the entire stream to the specified stream.
        /// </summary>
        /// <param name="stream">A stream to write to.</param>
        public override void WriteTo(System.IO.Stream stream)
        {
            // Every strip is written in full regardless of Length or Position.
            foreach (byte[] strip in stripData)
            {
                stream.Write(strip, 0, strip.Length);
            }
        }

        /// <summary>
        /// Clones the current stream.
        /// </summary>
        /// <returns>A new stream that shares the strips of the current stream.</returns>
        public override PdfStream Clone()
        {
            return new PdfImageStream(this);
        }

        /// <summary>
        /// Copies the source into the stream in 64 KB blocks from the current position; anything
        /// beyond capacity is dropped.
        /// </summary>
        internal void InsertComponent(System.IO.Stream source)
        {
            byte[] buf = new byte[65536];
            int len = source.Read(buf, 0, buf.Length);

            while (len > 0)
            {
                Write(buf, 0, len);
                len = source.Read(buf, 0, buf.Length);
            }
        }

        /// <summary>
        /// Fills from the current position to the end of capacity with value and leaves the
        /// position there.
        /// </summary>
        internal void AllocateAssistant(byte value)
        {
            for (; dataPosition < stripData.Length * stripSize; dataPosition = dataPosition + 1)
            {
                int dest = (int)(dataPosition / stripSize);
                int position = (int)(dataPosition - (dest * stripSize));

                stripData[dest][position] = value;
            }
        }

        /// <summary>
        /// Converts the whole underlining stream into array of bytes.
        /// </summary>
        /// <returns>An array with the stream data.</returns>
        public override byte[] ToArray()
        {
            byte[] buf = new byte[dataLength];
            int offset = 0;
            int pos = 0;
            long length = dataLength;

            while (length > 0)
            {
                // Each strip contributes at most stripSize bytes, so only the first Length bytes
                // are returned.
                int len = (int)Math.Min(length, stripSize);
                Array.Copy(stripData[pos], 0, buf, offset, len);

                offset += len;
                length -= len;

                pos++;
            }
            return buf;
        }

        internal void ToggleAssistant(byte[] destination)
        {
            int offset = 0;
            int position = 0;
            // Copies at most the smaller of Length and the destination size, starting from the
            // first strip.
            long length = Math.Min(dataLength, destination.Length);

            while (length > 0)
            {
                int len = (int)Math.Min(length, stripSize);

                Array.Copy(stripData[position], 0, destination, offset, len);

                offset += len;
                length -= len;
                position++;
            }
        }

        /// <summary>
        /// Reads one line into line and returns its byte count, including the CR, LF or CR LF
        /// terminator.
        /// </summary>
        internal int OrderTemplate(byte[] line)
        {
            int count = 0;
            int current = ReadByte();

            while (current != -1)
            {
                line[count++] = (byte)current;

                if (current == 13)
                {
                    // After a CR, a following LF is consumed as part of the same terminator, and a
                    // lone CR still ends the line.
                    current = Peek();

                    if (current == 10)
                    {
                        current = ReadByte();
                        line[count++] = (byte)current;
                    }

                    current = 10;
                }
                if (current == 10)
                {
                    break;
                }

                current = ReadByte();
            }

            return count;
        }
    }
}
