using System;
using System.ComponentModel;
using System.IO;

namespace MivaFen.Core
{
    /// <summary>
    /// Image data stream stored in strips.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PdfImageStream : PdfStream
    {
        /// <summary>
        /// Size of a single strip in bytes.
        /// </summary>
        private int m_stripSize;

        /// <summary>
        /// Number of rows in a strip.
        /// </summary>
        private int m_height;

        /// <summary>
        /// Image data strips.
        /// </summary>
        private byte[][] m_strips;

        /// <summary>
        /// Stream length.
        /// </summary>
        private long m_length;

        /// <summary>
        /// Current position in the stream.
        /// </summary>
        private long m_position;

        /// <summary>
        /// Image stream constructor.
        /// </summary>
        /// <param name="stride">Row size in bytes.</param>
        /// <param name="height">Number of rows.</param>
        public PdfImageStream(int stride, int height)
        {
            // One strip holds stride * height bytes. For example, stride 400 and height 50 give
            // 20000. The product is computed in int.
            m_stripSize = stride * height;
            m_height = height;
            m_strips = new byte[1][];
            // This constructor always creates exactly one strip, so Length equals one strip size.
            for (int i = 0; i < 1; i++)
            {
                m_strips[i] = new byte[m_stripSize];
            }

            m_position = 0;
            m_length = m_stripSize;
        }

        /// <summary>
        /// Image stream copy constructor.
        /// </summary>
        /// <param name="source">Source stream.</param>
        internal PdfImageStream(PdfImageStream source)
        {
            m_stripSize = source.m_stripSize;
            m_height = source.m_height;
            // The strip arrays are shared, not copied, so writes through the copy change the
            // source. Only the position starts fresh at 0.
            m_strips = source.m_strips;
            m_position = 0;
            m_length = source.Length;
        }

        /// <summary>
        /// Gets the image data strips.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public byte[][] Strips => m_strips;

        /// <summary>
        /// Gets the length.
        /// </summary>
        public override long Length => m_length;

        /// <summary>
        /// Sets the image data strips.
        /// </summary>
        /// <param name="stride">Row size in bytes.</param>
        /// <param name="height">Number of rows in a strip.</param>
        /// <param name="strips">Image data strips.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetStrips(int stride, int height, byte[][] strips)
        {
            // Offsets are found by dividing by stride * height, so every strip except the last
            // must hold exactly that many bytes. Length is the sum of the real strip sizes. For
            // example, three strips of 1000 and one of 400 give 3400.
            m_stripSize = stride * height;
            m_height = height;
            m_strips = strips;
            m_position = 0;
            m_length = 0;
            foreach (byte[] strip in strips)
            {
                m_length += strip.Length;
            }
        }

        /// <summary>
        /// Gets or sets the position in the stream.
        /// </summary>
        public override long Position
        {
            get
            {
                return m_position;
            }

            set
            {
                // While the length is 0, setting Position has no effect.
                if (m_length > 0)
                {
                    m_position = (value > m_length ? m_length : value);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether it is possible to read stream.
        /// </summary>
        public override bool CanRead => true;

        /// <summary>
        /// Gets a value indicating whether it is possible to write to stream.
        /// </summary>
        public override bool CanWrite => true;

        /// <summary>
        /// Gets a value indicating whether it is possible to seek in stream.
        /// </summary>
        public override bool CanSeek => true;

        /// <summary>
        /// Reads a sequence of bytes from the stream starting at the current position.
        /// </summary>
        /// <param name="buffer">A byte buffer, where the data from the stream will be written.</param>
        /// <param name="offset">A zero-based byte offset in buffer to write the data.</param>
        /// <param name="count">Number of bytes to read.</param>
        /// <returns>Number of bytes read.</returns>
        public override int Read(byte[] buffer, int offset, int count)
        {
            if (m_length == 0 || m_position == m_length)
            {
                return 0;
            }

            // For example, with a strip size of 1000, position 2350 maps to strip 2, offset 350.
            int stripIndex = (int)(m_position / m_stripSize);
            int stripOffset = (int)(m_position - stripIndex * m_stripSize);
            // The count is bounded by Length, not by the strips' capacity. Bytes beyond Length are
            // never read.
            int readLength = (int)Math.Min(m_length - m_position, count);
            if (readLength <= m_stripSize - stripOffset)
            {
                Array.Copy(m_strips[stripIndex], stripOffset, buffer, offset, readLength);
            }
            else
            {
                // The read crosses a strip boundary: the rest of the current strip is copied
                // first, then whole strips, and the last chunk may be partial. For example, with a
                // strip size of 1000, position 2350 and 1200 bytes, 650 come from strip 2 and 550
                // from strip 3.
                Array.Copy(m_strips[stripIndex], stripOffset, buffer, offset, m_stripSize - stripOffset);
                offset += m_stripSize - stripOffset;
                stripIndex++;
                int remaining = readLength - (m_stripSize - stripOffset);
                while (remaining > 0)
                {
                    int chunk = Math.Min(remaining, m_stripSize);
                    Array.Copy(m_strips[stripIndex], 0, buffer, offset, chunk);
                    offset += chunk;
                    stripIndex++;
                    remaining -= chunk;
                }
            }

            m_position += readLength;
            return readLength;
        }

        /// <summary>
        /// Reads a byte from the stream.
        /// </summary>
        /// <returns>The byte cast to an Int32, or -1 if at the end of the stream.</returns>
        public override int ReadByte()
        {
            if (m_position == m_length)
            {
                return -1;
            }

            int stripIndex = (int)(m_position / m_stripSize);
            int stripOffset = (int)(m_position - stripIndex * m_stripSize);
            m_position++;
            return m_strips[stripIndex][stripOffset];
        }

        /// <summary>
        /// Writes data into the stream starting from the current position.
        /// </summary>
        /// <param name="buffer">A byte buffer, where the data will be writen from.</param>
        /// <param name="offset">A zero-based byte offset in buffer to start writing the data.</param>
        /// <param name="count">Number of bytes to write.</param>
        public override void Write(byte[] buffer, int offset, int count)
        {
            // The write limit is the total strip capacity, not Length. For example, one 1000-byte
            // strip at position 900 accepts 300 bytes as 100. Write never changes Length.
            long capacity = GetCapacity();
            if (m_position + count > capacity)
            {
                count = (int)(capacity - m_position);
            }

            if (count <= 0)
            {
                return;
            }

            int stripIndex = (int)(m_position / m_stripSize);
            int stripOffset = (int)(m_position - stripIndex * m_stripSize);
            if (count <= m_stripSize - stripOffset)
            {
                Array.Copy(buffer, offset, m_strips[stripIndex], stripOffset, count);
            }
            else
            {
                Array.Copy(buffer, offset, m_strips[stripIndex], stripOffset, m_stripSize - stripOffset);
                offset += m_stripSize - stripOffset;
                stripIndex++;
                int remaining = count - (m_stripSize - stripOffset);
                while (remaining > 0)
                {
                    int chunk = Math.Min(remaining, m_stripSize);
                    Array.Copy(buffer, offset, m_strips[stripIndex], 0, chunk);
                    offset += chunk;
                    stripIndex++;
                    remaining -= chunk;
                }
            }

            m_position += count;
        }

        /// <summary>
        /// Writes a byte into the stream.
        /// </summary>
        /// <param name="value">A byte to write.</param>
        public override void WriteByte(byte value)
        {
            // Bytes beyond the strips' total capacity are dropped.
            if (m_position < GetCapacity())
            {
                int stripIndex = (int)(m_position / m_stripSize);
                int stripOffset = (int)(m_position - stripIndex * m_stripSize);
                m_strips[stripIndex][stripOffset] = value;
            }

            m_position++;
        }

        /// <summary>
        /// Sets the stream length.
        /// </summary>
        /// <param name="value">Specifies the length to set.</param>
        public override void SetLength(long value)
        {
            // Only the reported length changes; the strips are not resized. Read, ToArray and
            // CopyTo index strips up to this value, so it must not exceed the total strip size.
            m_length = value;
        }

        /// <summary>
        /// Clears all buffers for this stream and causes any buffered data to be written.
        /// </summary>
        public override void Flush()
        {
        }

        /// <summary>
        /// Sets the current position of the stream to the given value.
        /// </summary>
        /// <param name="offset">The point relative to origin from where to obtain new position.</param>
        /// <param name="origin">Specifies the beginning, the end or the current position as a 
        /// reference point for offset.</param>
        /// <returns>The new position within the stream.</returns>
        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin: m_position = offset; break;
                case SeekOrigin.Current: m_position += offset; break;
                // SeekOrigin.End adds offset to Length. The result is clamped to 0 through Length.
                case SeekOrigin.End: m_position = m_length + offset; break;
            }

            if (m_position < 0)
            {
                m_position = 0;
            }

            if (m_position > m_length)
            {
                m_position = m_length;
            }

            return m_position;
        }

        /// <summary>
        /// Returns the next available byte without advancing the position within the stream.
        /// </summary>
        /// <returns>The byte cast to an Int32, or -1 if at the end of the stream.</returns>
        public override int Peek()
        {
            if (m_position == m_length)
            {
                return -1;
            }

            int stripIndex = (int)(m_position / m_stripSize);
            int stripOffset = (int)(m_position - stripIndex * m_stripSize);
            return m_strips[stripIndex][stripOffset];
        }

        /// <summary>
        /// Writes all the strips to a given stream.
        /// </summary>
        /// <param name="stream">A given target stream.</param>
        public override void WriteTo(Stream stream)
        {
            // Every strip is written whole, whatever Length or the position is.
            foreach (byte[] strip in m_strips)
            {
                stream.Write(strip, 0, strip.Length);
            }
        }

        /// <summary>
        /// Clones the stream.
        /// </summary>
        /// <returns>New PdfStream instance.</returns>
        public override PdfStream Clone()
        {
            // The clone shares the strip arrays with this stream.
            PdfImageStream clonedStream = new PdfImageStream(this);
            return clonedStream;
        }

        /// <summary>
        /// Copies the content of a source stream into this stream.
        /// </summary>
        /// <param name="source">Source stream.</param>
        internal void CopyFrom(Stream source)
        {
            // The source is copied in 64 KiB chunks through Write. Copying starts at the current
            // position, is truncated at strip capacity, and leaves Length unchanged.
            byte[] buffer = new byte[65536];
            int bytesRead = source.Read(buffer, 0, buffer.Length);
            while (bytesRead > 0)
            {
                Write(buffer, 0, bytesRead);
                bytesRead = source.Read(buffer, 0, buffer.Length);
            }
        }

        /// <summary>
        /// Fills the strips from the current position to their end with the given value.
        /// </summary>
        /// <param name="value">Fill value.</param>
        internal void Fill(byte value)
        {
            // Pads from the current position to the end of the last strip and leaves the position
            // there. For example, after 700 bytes in a 1000-byte strip, 300 bytes are filled.
            long capacity = GetCapacity();
            while (m_position < capacity)
            {
                int stripIndex = (int)(m_position / m_stripSize);
                int stripOffset = (int)(m_position - stripIndex * m_stripSize);
                m_strips[stripIndex][stripOffset] = value;
                m_position++;
            }
        }

        /// <summary>
        /// Gets the total size of all strips in bytes.
        /// </summary>
        /// <returns>Sum of the strip lengths.</returns>
        private long GetCapacity()
        {
            long capacity = 0;
            foreach (byte[] strip in m_strips)
            {
                capacity += strip.Length;
            }

            return capacity;
        }

        /// <summary>
        /// Gets bytes from the stream.
        /// </summary>
        /// <returns>A byte array with the stream content.</returns>
        public override byte[] ToArray()
        {
            // Returns a new array of Length bytes, copied strip by strip, so it does not share
            // storage with the strips.
            byte[] data = new byte[m_length];
            int dataOffset = 0;
            int stripIndex = 0;
            long remaining = m_length;
            while (remaining > 0)
            {
                int chunk = (int)Math.Min(remaining, m_stripSize);
                Array.Copy(m_strips[stripIndex], 0, data, dataOffset, chunk);
                dataOffset += chunk;
                remaining -= chunk;
                stripIndex++;
            }

            return data;
        }

        /// <summary>
        /// Copies the stream content into the given array, as much as it can hold.
        /// </summary>
        /// <param name="target">Target array.</param>
        internal void CopyTo(byte[] target)
        {
            int targetOffset = 0;
            int stripIndex = 0;
            // Copies from the start of the data, not from the position, and stops at whichever is
            // shorter, Length or the target. The position is not changed.
            long remaining = Math.Min(m_length, target.Length);
            while (remaining > 0)
            {
                int chunk = (int)Math.Min(remaining, m_stripSize);
                Array.Copy(m_strips[stripIndex], 0, target, targetOffset, chunk);
                targetOffset += chunk;
                remaining -= chunk;
                stripIndex++;
            }
        }

        /// <summary>
        /// Reads a line, including its end of line marker, into the given buffer.
        /// </summary>
        /// <param name="line">Buffer that receives the line bytes.</param>
        /// <returns>Number of bytes read.</returns>
        internal int ReadLine(byte[] line)
        {
            int count = 0;
            // A line ends after 10, after 13, or after 13 followed by 10, and the end bytes are
            // counted and stored. The buffer must hold the longest line plus its end bytes. At the
            // end of the stream this returns 0.
            int value = ReadByte();
            while (value != -1)
            {
                line[count++] = (byte)value;
                if (value == 13)
                {
                    value = Peek();
                    if (value == 10)
                    {
                        value = ReadByte();
                        line[count++] = (byte)value;
                    }

                    // After a 13, the value is forced to 10 so the loop ends whether or not a 10
                    // followed. A byte other than 10 is only peeked and stays unread.
                    value = 10;
                }

                if (value == 10)
                {
                    break;
                }

                value = ReadByte();
            }

            return count;
        }
    }
}
